/*
 * Starts a phone and takes it offline. Denying READ_PHONE_STATE then gives a toast and asks again,
 * while allowing it shows the login screen with the no-connection toast.
 */
using Xunit;

namespace BubbleTea.Tests
{
    public class StartTests
    {
        [Fact]
        public void OfflineStartAsksForThePhonePermissionUntilAllowedThenShowsSignIn()
        {
            var phone = App.Start(out string screen);
            Assert.Contains("permission? android.permission.READ_PHONE_STATE", screen);
            phone.Command("offline");

            screen = phone.Command("deny");
            Assert.Contains("toast: Allow require permission first", screen);
            Assert.Contains("permission? android.permission.READ_PHONE_STATE", screen);

            screen = phone.Command("allow");
            Assert.Contains("== Login ==", screen);
            Assert.Contains("toast: Please check your internet connection first", screen);
            Assert.DoesNotContain("permission?", screen);
        }
    }
}
