/*
 * Tests the vault's data layer, saving single entries to settings, alphabetical grouping and the
 * XML value helpers. Every class except the helper tests derives from StandInPhone, whose
 * constructor empties and saves the isolated storage settings. That way, entry slots saved by one
 * test are not seen by the next. The data layer tests build their own DataAccessLayer, while the
 * grouping test goes through the app's DAL.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using XElementHelpers;
using Xunit;

namespace PhoneAppLLS.Tests
{
    public class DataAccessLayerTests : StandInPhone
    {
        [Fact]
        public void AddRefusesAnEmptyCaptionAndUpdatesAnExistingOne()
        {
            var dal = new DataAccessLayer();

            // An empty caption must throw; xUnit's Throws<Exception> demands exactly that type,
            // not a subclass.
            Assert.Throws<Exception>(() => dal.Add(new VaultEntry("", "id", "pw", "")));
            Assert.True(dal.Add(new VaultEntry("a", "id", "pw", "")));
            // Re-adding an identical entry returns false, while a changed password returns true
            // and replaces the stored entry, so the count stays at one.
            Assert.False(dal.Add(new VaultEntry("a", "id", "pw", "")));
            Assert.True(dal.Add(new VaultEntry("a", "id", "new", "")));
            Assert.Equal("new", dal.Get("a").Password);
            Assert.Single(dal.VaultEntries);
        }

        [Fact]
        public void EntriesStaySortedByCaption()
        {
            var dal = new DataAccessLayer();
            // Captions arrive as c, a, b but come back as a, b, c, and Get(1) indexes into that
            // sorted order.
            foreach (string caption in new[] { "c", "a", "b" }) dal.Add(new VaultEntry(caption, "", "", ""));

            Assert.Equal(new[] { "a", "b", "c" }, dal.VaultEntries.Keys);
            Assert.Equal("b", dal.Get(1).Caption);
        }

        [Fact]
        public void GetGivesCopiesAndNullForWhatIsMissingWhichDeleteRefuses()
        {
            var dal = new DataAccessLayer();
            dal.Add(new VaultEntry("a", "id", "pw", ""));
            // Edits made through Get, by caption or by index, must not reach the stored entry, so
            // Get has to hand out copies.
            dal.Get("a").Password = "changed";
            dal.Get(0).Identity = "changed";

            Assert.Equal("pw", dal.VaultEntries["a"].Password);
            Assert.Equal("id", dal.VaultEntries["a"].Identity);
            // A missing caption or an index outside 0 to Count-1 gives null, while Delete of a
            // missing caption throws instead.
            Assert.Null(dal.Get("x"));
            Assert.Null(dal.Get(1));
            Assert.Null(dal.Get(-1));
            Assert.Throws<Exception>(() => dal.Delete("x"));
        }

        [Fact]
        public void VaultXmlRoundTrips()
        {
            var dal = new DataAccessLayer();
            // The note holds XML special characters, so the round trip also shows they are escaped
            // on save and restored on load.
            dal.Add(new VaultEntry("a", "id", "pw", "note <&>"));
            var loaded = new DataAccessLayer();
            loaded.LoadVaultFromXML(dal.SaveVaultToXML());

            VaultEntry entry = loaded.Get("a");
            Assert.Equal("2.4", loaded.FileVersion);
            Assert.Equal(new[] { "a", "id", "pw", "note <&>" }, new[] { entry.Caption, entry.Identity, entry.Password, entry.OtherInfo });
        }
    }

    public class VaultEntryTests : StandInPhone
    {
        [Fact]
        public void SavedEntryLoadsByIndexAndAMissingIndexLeavesNulls()
        {
            // An entry saved under slot 3 is rebuilt from the index alone; unused slot 4 leaves
            // its fields null rather than empty.
            new VaultEntry("a", "id", "pw", "note").SaveEntry(3);

            VaultEntry loaded = new VaultEntry(3), missing = new VaultEntry(4);
            Assert.Equal(new[] { "a", "id", "pw", "note" }, new[] { loaded.Caption, loaded.Identity, loaded.Password, loaded.OtherInfo });
            Assert.Null(missing.Caption);
            Assert.Null(missing.OtherInfo);
        }

        [Theory]
        [InlineData("", "#")]
        [InlineData("7 eleven", "#")]
        [InlineData("\u00c9lan", "#")]
        [InlineData("Bank", "b")]
        public void CaptionGroupIsTheLowerCaseFirstLetterOrHash(string caption, string group)
        {
            Assert.Equal(group, VaultEntry.GetCaptionGroup(new VaultEntry(caption, "", "", "")));
        }

        [Fact]
        public void CompareCaptionsBreaksATieOnIdentity()
        {
            // Equal captions are ordered by identity, "y" before "z"; a differing caption decides
            // alone, even when the identities would order the other way.
            Assert.True(VaultEntry.CompareCaptions(new VaultEntry("a", "y", "", ""), new VaultEntry("a", "z", "", "")) < 0);
            Assert.True(VaultEntry.CompareCaptions(new VaultEntry("b", "a", "", ""), new VaultEntry("a", "z", "", "")) > 0);
        }
    }

    public class GroupTests : StandInPhone
    {
        [Fact]
        public void GroupedVaultHasHashAndAToZWithEachEntryInItsGroup()
        {
            // The new App's vault is cleared before adding through DAL, and the test expects these
            // three entries to be the only ones grouped.
            new App().DAL.VaultEntries.Clear();
            foreach (string caption in new[] { "1st", "apple", "Zoo" }) DAL.Add(new VaultEntry(caption, "", "", ""));

            var grouped = new AGroupedVaultEntry();

            // All 27 groups exist even when empty, so "Zoo" sits at index 26 under "z".
            Assert.Equal("#abcdefghijklmnopqrstuvwxyz", string.Concat(grouped.Select(g => g.Title)));
            Assert.Equal("1st", grouped[0].Single().Caption);
            Assert.Equal("apple", grouped[1].Single().Caption);
            Assert.Equal("Zoo", grouped[26].Single().Caption);
            Assert.Equal(3, grouped.Sum(g => g.Items.Count));
        }

        [Fact]
        public void GroupsAreEqualByTitle()
        {
            var a = new Group<VaultEntry>("a", new VaultEntry[0]);

            // Equality and the hash code depend only on the title; the items are ignored.
            Assert.True(a.Equals(new Group<VaultEntry>("a", new[] { new VaultEntry() })));
            Assert.Equal(a.GetHashCode(), new Group<VaultEntry>("a", new VaultEntry[0]).GetHashCode());
            Assert.False(a.Equals(new Group<VaultEntry>("b", new VaultEntry[0])));
        }
    }

    public class XElementHelpersTests
    {
        [Fact]
        public void MissingOrEmptyValuesGiveTheDefault()
        {
            // Null elements and attributes can be receivers because the helpers are extension
            // methods.
            XElement missing = null, empty = new XElement("e", "");
            XAttribute none = null, blank = new XAttribute("a", "");

            Assert.Equal(0, missing.ToInt0() + empty.ToInt0() + none.ToInt0() + blank.ToInt0());
            Assert.Equal(0, missing.ToDouble0() + empty.ToDouble0());
            Assert.False(missing.ToBool() || empty.ToBool() || none.ToBool() || blank.ToBool());
            // An absent or empty date reads as 1 January 2000.
            Assert.Equal(new DateTime(2000, 1, 1), missing.ToDate());
            Assert.Equal(new DateTime(2000, 1, 1), empty.ToDate());
            Assert.Equal("", missing.ToStringNull() + none.ToStringNull());
        }

        [Fact]
        public void PresentValuesAreConverted()
        {
            Assert.Equal(42, new XElement("e", "42").ToInt0());
            Assert.Equal(42, new XAttribute("a", "42").ToInt0());
            Assert.Equal(1.5, new XElement("e", "1.5").ToDouble0());
            Assert.True(new XElement("e", "true").ToBool());
            Assert.True(new XAttribute("a", "True").ToBool());
            Assert.Equal(new DateTime(2024, 3, 5), new XElement("e", "2024-03-05").ToDate());
            Assert.Equal("x", new XElement("e", "x").ToStringNull());
            Assert.Equal("x", new XAttribute("a", "x").ToStringNull());
        }

        [Fact]
        public void ADecimalPointReadsTheSameUnderACommaCulture()
        {
            CultureInfo machine = CultureInfo.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so getting 1.5 here shows the parse
            // does not follow the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(1.5, new XElement("e", "1.5").ToDouble0());
            }
            finally
            {
                // Restoring the culture in finally keeps a failed assertion from leaving later
                // tests under de-DE.
                CultureInfo.CurrentCulture = machine;
            }
        }
    }
}
