/*
 * Checks each drawer menu item after sign-in, against the shared in-process backend and its seed
 * data. Earnings, recharge, network and referral tests build users with children through
 * App.WithChildren. Several tests then go offline to check that a failing call gives the
 * "Something went wrong" toast and leaves the app running.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace BubbleTea.Tests
{
    public class DrawerTests
    {
        /// <summary>
        /// Prefix of the store page that both the task rows and rate-us open.
        /// </summary>
        const string StoreLink = "https://play.google.com/store/apps/details?id=";

        [Fact]
        public void NotificationsListsTheNotes()
        {
            // Leaving for tasks and coming back shows that Notification reloads its list.
            var screen = App.SignedIn(out _).Run("menu task", "menu home");
            Assert.Contains("== Notification ==", screen);
            // Rows are numbered from 0, so "2:" is the third seeded note.
            Assert.Contains("2: Recharge requests are paid within 24 hours.", screen);
        }

        [Fact]
        public void TasksAreNumberedAndATapOpensTheStorePageOfThatRowsApp()
        {
            var phone = App.SignedIn(out _);
            var screen = phone.Command("menu task");
            // Row indexes start at 0 while the titles count from 1.
            Assert.Contains("0: Task - 1", screen);
            Assert.Contains("1: Task - 2", screen);
            Assert.Contains("opened: android.intent.action.VIEW " + StoreLink + "com.example.news", phone.Command("tap lstnotification 1"));
        }

        [Fact]
        public void EarningsCountTheReferralsAndShowTheBanner()
        {
            // The backend pays RewardPerReferral for each direct child and subtracts the amounts
            // of the user's appeals. Two children and nothing withdrawn are expected to give 20
            // total, 20 remaining and 0 used.
            var screen = App.WithChildren(out _, App.NewMobile(), App.NewMobile()).Command("menu earning");
            Assert.Contains("Emtotal: 20", screen);
            Assert.Contains("EmRemain: 20", screen);
            Assert.Contains("EmUsed: 0", screen);
            Assert.Contains("banner ad: FB-BANNER-0001", screen);
        }

        [Fact]
        public void ChatSendsAMessageAndKeepsItInTheHistory()
        {
            var phone = App.SignedIn(out _);
            phone.Command("menu Chat");
            // With the message box empty, a send adds no row.
            Assert.DoesNotContain("0: ", phone.Command("tap btnSend"));
            // The backend stamps lines as "dd-MM-yyyy hh:mm tt" in the invariant culture, and the
            // row shows only the time part, as in 03:07 PM.
            Assert.Matches(@"0: Hello admin \| \d\d:\d\d [AP]M", phone.Run("type txtmessage Hello admin", "tap btnSend"));
            // The line is still there after leaving and reopening, so it came back from
            // ChatHistory.
            Assert.Contains("0: Hello admin", phone.Run("menu home", "menu Chat"));
            Assert.Contains("toast: Something went wrong", phone.Run("type txtmessage Hi", "offline", "tap btnSend"));
            Assert.Contains("toast: Something went wrong", phone.Command("menu Chat"));
            Assert.True(phone.Running);
        }

        [Fact]
        public void RechargeRefusesAnEmptyAmountAndOneAboveTheBalanceAndCountsOneWithinIt()
        {
            // One child gives half the two-child total of 20, a balance of 10.
            var phone = App.WithChildren(out string mobile, App.NewMobile());
            Assert.Contains("number: " + mobile, phone.Command("menu Recharge"));
            Assert.Contains("toast: Please insert Amount", phone.Command("tap btnReferral"));
            // 11 is above the balance of 10, so the backend refuses it.
            Assert.Contains("toast: Insufficient balance.", phone.Run("type txtAmount 11", "tap btnReferral"));
            // 4 fits in 10, so the backend stores it as an appeal, and EmUsed becomes 4.
            Assert.Contains("toast: Recharge request received.", phone.Run("type txtAmount 4", "tap btnReferral"));
            Assert.Contains("EmUsed: 4", phone.Command("menu earning"));
            Assert.Contains("toast: Something went wrong", phone.Run("menu Recharge", "offline", "type txtAmount 1", "tap btnReferral"));
            Assert.True(phone.Running);
        }

        [Fact]
        public void RechargeHistoryListsTheRequests()
        {
            var phone = App.WithChildren(out string mobile, App.NewMobile());
            phone.Run("menu Recharge", "type txtAmount 7", "tap btnReferral");
            // The backend stores the mobile as the appeal's number and IsGiven as "false", shown
            // as Pending. The date at the end varies, so it is left out of the match.
            Assert.Contains($"0: ₹ 7 | {mobile} | Pending | ", phone.Command("menu RechargeHistory"));
            Assert.Contains("toast: Something went wrong", phone.Run("offline", "menu RechargeHistory"));
            Assert.True(phone.Running);
        }

        [Fact]
        public void MyNetworkListsTheDirectReferrals()
        {
            string first = App.NewMobile(), second = App.NewMobile();
            var screen = App.WithChildren(out _, first, second).Command("menu Network");
            // The backend numbers users 1001 plus the count so far on the server that all tests
            // share, so ids are matched as any digits. Neither child has children of its own,
            // hence the 0.
            Assert.Matches($@"0: \d+ \| User{first} \| 0", screen);
            Assert.Matches($@"1: \d+ \| User{second} \| 0", screen);
        }

        [Fact]
        public void UpdateReferralSavesANewCodeThatShareThenCarries()
        {
            // Gives another user the code "R" plus their mobile, so that code is already held.
            App.WithChildren(out string other);
            var phone = App.WithChildren(out string mobile);
            // WithChildren saved "R" plus this mobile, and the edit field shows it.
            Assert.Contains($"editrefer: [R{mobile}]", phone.Command("menu UpdateReferal"));
            Assert.Contains("toast: Please insert referalcode", phone.Run("type editrefer", "tap btnreferal"));
            // The backend refuses a code that another user already holds.
            Assert.Contains("toast: This referal code is already taken.", phone.Run("type editrefer R" + other, "tap btnreferal"));
            Assert.Contains("toast: Referal code updated.", phone.Run("type editrefer N" + mobile, "tap btnreferal"));
            Assert.Contains($"referral code= N{mobile} ", phone.Command("menu share"));
            Assert.Contains("toast: Something went wrong", phone.Run("menu UpdateReferal", "offline", "tap btnreferal"));
            Assert.True(phone.Running);
        }

        [Fact]
        public void RateUsOpensTheStoreLinkWithThePackageName()
        {
            Assert.Contains("opened: android.intent.action.VIEW " + StoreLink + "com.bubbletea.app", App.SignedIn(out _).Command("menu rateus"));
        }

        [Fact]
        public void ShareCarriesTheSavedReferralCodeAndTheStoreLink()
        {
            var phone = App.SignedIn(out _);
            // Reads whatever code the backend made at sign-up ("BT" plus hex) from the edit field.
            var code = Regex.Match(phone.Command("menu UpdateReferal"), @"editrefer: \[(\w+)\]").Groups[1].Value;
            var screen = phone.Command("menu share");
            Assert.Contains("-> android.intent.action.SEND text/plain [subject: BubbleTea]", screen);
            Assert.Contains($"referral code= {code} and get Free mobile Recharge Download app:{StoreLink}com.bubbletea.app]", screen);
        }

        [Fact]
        public void SignOutShowsSignInAndTheNextStartAsksForItAgain()
        {
            var folder = Directory.CreateTempSubdirectory("bubbletea").FullName;
            Assert.Contains("== Login ==", App.SignedIn(out _, dataFolder: folder).Command("menu signout"));
            // Restarting on the same data folder after signing out lands on Login, unlike a
            // restart while still signed in.
            App.Start(out string screen, folder);
            Assert.Contains("== Login ==", screen);
        }

        [Fact]
        public void BackAsksBeforeClosingTheApp()
        {
            var phone = App.SignedIn(out _);
            Assert.Contains("dialog:\n  yes: Yes\n  no: No", phone.Command("back"));
            Assert.DoesNotContain("dialog:", phone.Command("tap no"));
            Assert.True(phone.Running);
            // After a "no", a second back followed by "yes" closes the app.
            phone.Run("back", "tap yes");
            Assert.False(phone.Running);
        }
    }
}
