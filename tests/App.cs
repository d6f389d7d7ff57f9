using System;
using System.IO;
using System.Linq;
using Android;
using Microsoft.AspNetCore.Builder;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BubbleTea.Tests
{
    /// <summary>Starts the app on a new stand-in phone, as the console does, against the backend stand-in run in-process.</summary>
    static class App
    {
        static readonly WebApplication Server = Backend.Start(0);
        static long lastMobile = 9000000000;

        static App() => Environment.SetEnvironmentVariable("BUBBLETEA_API_URL", Server.Urls.First() + "/");

        public static string NewMobile() => (++lastMobile).ToString();

        public static Device Start(out string screen, string dataFolder = null)
        {
            var phone = new Device(dataFolder ?? Directory.CreateTempSubdirectory("bubbletea").FullName);
            screen = phone.Start(typeof(Resource).Assembly);
            return phone;
        }

        /// <summary>Runs the commands in turn and returns the last screen.</summary>
        public static string Run(this Device phone, params string[] commands)
        {
            string screen = null;
            foreach (var command in commands) screen = phone.Command(command);
            return screen;
        }

        /// <summary>From the sign-in screen: registers the mobile, with the referral code if given.</summary>
        public static string Register(this Device phone, string mobile, string password = "pw", string referal = "") =>
            phone.Run("tap RegistrationLink", "type FName User" + mobile, "type UserMobileNo " + mobile,
                "type Password " + password, "type CPassword " + password, "type Referal " + referal, "tap Buttn");

        public static string SignIn(this Device phone, string mobile, string password = "pw") =>
            phone.Run("type UserName " + mobile, "type Password " + password, "tap Buttn");

        /// <summary>A new phone with a new user registered and signed in, on the drawer.</summary>
        public static Device SignedIn(out string mobile, string referal = "", string dataFolder = null, string password = "pw")
        {
            var phone = Start(out _, dataFolder);
            phone.Command("allow");
            phone.Register(mobile = NewMobile(), password, referal);
            phone.SignIn(mobile, password);
            return phone;
        }

        /// <summary>A new phone signed in as a new user whose referral code is given to the children registered with it.</summary>
        public static Device WithChildren(out string mobile, params string[] children)
        {
            var phone = SignedIn(out mobile);
            var code = "R" + mobile;
            phone.Run("menu UpdateReferal", "type editrefer " + code, "tap btnreferal", "menu signout");
            foreach (var child in children) phone.Register(child, referal: code);
            phone.SignIn(mobile);
            return phone;
        }
    }
}
