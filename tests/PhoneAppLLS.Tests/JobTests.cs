using System.Linq;
using Xunit;

namespace PhoneAppLLS.Tests
{
    public class JobTests : StandInPhone
    {
        [Fact]
        public void StartOpensTheVaultWithTheSampleEntriesGrouped()
        {
            string page = Pages("")[0];

            Assert.Contains("\nvault\n", page);
            Assert.Equal("m", GroupOf(page, "My Bank"));
            Assert.Equal("t", GroupOf(page, "Test 0"));
            Assert.Equal("s", GroupOf(page, "SharePoint Admin on server7.example"));
        }

        [Fact]
        public void SaveInOptionsKeepsTheVaultForTheNextStart()
        {
            Pages("tap add\ntype textBoxCaption Zebra\ntap ok\ntap Keysafe\ntap delete\nok\ntap options\ntap save\n");

            // This second run must see Zebra and no Keysafe, which only the save in options kept.
            string page = Pages("")[0];

            Assert.Equal("z", GroupOf(page, "Zebra"));
            Assert.Null(GroupOf(page, "Keysafe"));
        }

        [Fact]
        public void ListModeFromOptionsShowsAllFieldsOrCaptionsAlone()
        {
            // pages[3] is the vault after the first back, and pages[6] is the vault after the
            // second.
            string[] pages = Pages("tap options\ntap show all\nback\ntap options\ntap show title only\nback\n");

            Assert.Contains("\n    My Bank  Joe Bloggs  4567\n", pages[3]);
            Assert.Contains("\n    My Bank\n", pages[6]);
        }

        [Fact]
        public void AddListsTheEntryUnderItsLetterAndRefusesABlankOrExistingCaption()
        {
            // A blank caption at step 2 and the existing My Bank at step 4 are both refused: each
            // message is on the page that was tapped, pages[1] and pages[3], and the editor stays
            // open.
            string[] pages = Pages("tap add\ntap ok\ntype textBoxCaption My Bank\ntap ok\n" +
                "type textBoxCaption Aardvark\ntype textBoxIdentity ann\ntype textBoxPassword pw\ntype textBoxNote hi\ntap ok\n");

            Assert.Contains("\nnew entry\n", pages[1]);
            Assert.Contains("[message: error] caption cannot be empty", pages[1]);
            Assert.StartsWith("/EditEntry.xaml", pages[2]);
            Assert.Contains("[message] This entry already exists, please either change the caption or edit the original entry", pages[3]);
            Assert.StartsWith("/EditEntry.xaml", pages[4]);
            Assert.Equal("a", GroupOf(pages.Last(), "Aardvark"));
            VaultEntry added = DAL.Get("Aardvark");
            Assert.Equal(new[] { "ann", "pw", "hi" }, new[] { added.Identity, added.Password, added.OtherInfo });
        }

        [Fact]
        public void EditKeepsTheChangeAndRefusesACaptionThatExists()
        {
            // Step 6 renames the entry to the existing Keysafe, which is refused in pages[5]; step
            // 8 renames it to Bank Two and keeps Jane from the first edit.
            string[] pages = Pages("tap My Bank\ntype textBoxIdentity Jane\ntap ok\n" +
                "tap My Bank\ntype textBoxCaption Keysafe\ntap ok\ntype textBoxCaption Bank Two\ntap ok\n");

            Assert.Contains("edit entry\ncaption\ntextBoxCaption: My Bank\nidentity\ntextBoxIdentity: Joe Bloggs\npassword\ntextBoxPassword: 4567\n", pages[1]);
            Assert.Contains("already exists", pages[5]);
            Assert.StartsWith("/EditEntry.xaml", pages[6]);
            Assert.Null(GroupOf(pages.Last(), "My Bank"));
            Assert.Equal("b", GroupOf(pages.Last(), "Bank Two"));
            Assert.Equal("k", GroupOf(pages.Last(), "Keysafe"));
            Assert.Equal("Jane", DAL.Get("Bank Two").Identity);
        }

        [Fact]
        public void DeleteIsOfferedForTheUnchangedCaptionAndAsksFirst()
        {
            // The cancel line answers the delete confirmation, so tap cancel is step 5, and
            // pages[5] still lists Keysafe.
            string[] pages = Pages("tap Keysafe\ntype textBoxCaption Keysafe2\ntype textBoxCaption Keysafe\ntap delete\ncancel\ntap cancel\n" +
                "tap Keysafe\ntap delete\nok\n");

            Assert.Contains("[ok]  [delete]  [cancel]", pages[1]);
            Assert.Contains("[ok]  [delete (disabled)]  [cancel]", pages[2]);
            Assert.Contains("[ok]  [delete]  [cancel]", pages[3]);
            Assert.Equal("k", GroupOf(pages[5], "Keysafe"));
            Assert.Null(GroupOf(pages.Last(), "Keysafe"));

            // With all other entries deleted, the delete for the last one is offered disabled.
            string[] lastOne = Pages("tap Keysafe\n", dal =>
            {
                foreach (string key in dal.VaultEntries.Keys.Where(k => k != "Keysafe").ToList()) dal.Delete(key);
            });

            Assert.Contains("[ok]  [delete (disabled)]  [cancel]", lastOne[1]);
        }

        [Fact]
        public void CancelGoesBackAndLeavesTheEntryAsItWas()
        {
            string[] pages = Pages("tap My Bank\ntype textBoxCaption Other\ntype textBoxPassword 0000\ntap cancel\n");

            Assert.StartsWith("/MainPage.xaml", pages.Last());
            Assert.Null(DAL.Get("Other"));
            Assert.Equal("4567", DAL.Get("My Bank").Password);
        }

        [Fact]
        public void TrialAllowsNoEntryPastFive()
        {
            // Tap add on the vault shows the trial message there, in pages[0], and opens no
            // editor.
            string[] pages = Pages("tap add\n", dal => dal.IsTrial = true);

            Assert.Contains("The Trial version only allows 5 entries.  Please purchase a full version or delete an existing entry", pages[0]);
            Assert.StartsWith("/MainPage.xaml", pages[1]);
        }
    }
}
