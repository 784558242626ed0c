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
    }
}
