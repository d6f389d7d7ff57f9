using System;
using System.IO;
using Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BubbleTea.Tests
{
    /// <summary>Starts the app on a new stand-in phone, as the console does.</summary>
    static class App
    {
        static App() => Environment.SetEnvironmentVariable("BUBBLETEA_API_URL", "http://127.0.0.1:9/");

        public static Device Start(out string screen, string dataFolder = null)
        {
            var phone = new Device(dataFolder ?? Directory.CreateTempSubdirectory("bubbletea").FullName);
            screen = phone.Start(typeof(Resource).Assembly);
            return phone;
        }
    }
}
