using System.IO;
using Xunit;

namespace BubbleTea.Tests
{
    public class AccountTests
    {
        [Fact]
        public void RegisterWithGoodInputShowsTheServersInfoOnSignIn()
        {
            var phone = App.Start(out _);
            // Allowing the phone permission is what moves the app on to the login screen.
            phone.Command("allow");
            var screen = phone.Register(App.NewMobile());
            Assert.Contains("== Login ==", screen);
            Assert.Contains("toast: Registration successful. Please sign in.", screen);
        }

        [Fact]
        public void RegisterRefusesBadInput()
        {
            var phone = App.Start(out _);
            phone.Command("allow");
            var taken = App.NewMobile();
            // Registers this number once so that registering it again at the end must be refused.
            phone.Register(taken);
            Assert.Contains("toast: Mobilenumber is not valid", phone.Register("12ab"));
            // A refusal leaves the form open, so later steps type only the fields they change.
            Assert.Contains("toast: Password is not valid", phone.Run("type UserMobileNo " + App.NewMobile(), "type Password", "tap Buttn"));
            Assert.Contains("toast: Password does not Match", phone.Run("type Password a", "type CPassword b", "tap Buttn"));
            // Register starts by tapping RegistrationLink on the sign-in screen, so back leaves
            // the form first.
            phone.Command("back");
            Assert.Contains("toast: Referal code is not valid", phone.Register(App.NewMobile(), referal: "NOSUCHCODE"));
            phone.Command("back");
            Assert.Contains("toast: Please use another mobile number", phone.Register(taken));
        }

        [Fact]
        public void SignInRefusesEmptyFieldsAndWrongPasswordThenOpensTheDrawerOnNotifications()
        {
            var phone = App.Start(out _);
            Assert.Contains("interstitial ad: FB-INTERSTITIAL-0001", phone.Command("allow"));
            var mobile = App.NewMobile();
            phone.Register(mobile);
            Assert.Contains("toast: Please insert valid username and password", phone.Command("tap Buttn"));
            Assert.Contains("toast: Invalid mobile number or password.", phone.SignIn(mobile, "wrong"));

            // Register typed the default password "pw", so this sign-in succeeds.
            var screen = phone.SignIn(mobile);
            // Register types the first name as "User" plus the mobile, and SignIn replies "Welcome
            // " plus that name.
            Assert.Contains("toast: Welcome User" + mobile, screen);
            Assert.Contains("0: Welcome to BubbleTea!", screen);
            Assert.Contains("menu: home (Notification)", screen);
        }

        [Fact]
        public void SecondStartGoesStraightToTheDrawerThroughAFreshToken()
        {
            var folder = Directory.CreateTempSubdirectory("bubbletea").FullName;
            // The password holds &, +, = and %, which must survive the form body sent to
            // mbApauthTokn.
            var phone = App.SignedIn(out _, dataFolder: folder, password: "p&s+s=%");
            var token = File.ReadAllText(Path.Combine(folder, "tokenBubbleTea.json"));
            Assert.Contains("BubbleTeatoken", token);
            phone.Command("quit");

            App.Start(out string screen, folder);
            Assert.Contains("0: Welcome to BubbleTea!", screen);
            Assert.DoesNotContain("permission?", screen);
            // The backend makes a random token on each grant, so a changed file shows that the
            // second start fetched a new one.
            Assert.NotEqual(token, File.ReadAllText(Path.Combine(folder, "tokenBubbleTea.json")));
        }
    }
}
