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

            string page = Pages("")[0];

            Assert.Equal("z", GroupOf(page, "Zebra"));
            Assert.Null(GroupOf(page, "Keysafe"));
        }

        [Fact]
        public void ListModeFromOptionsShowsAllFieldsOrCaptionsAlone()
        {
            string[] pages = Pages("tap options\ntap show all\nback\ntap options\ntap show title only\nback\n");

            Assert.Contains("\n    My Bank  Joe Bloggs  4567\n", pages[3]);
            Assert.Contains("\n    My Bank\n", pages[6]);
        }
    }
}
