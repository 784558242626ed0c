/*
 * Holds one vault record of four strings and converts it to and from an XML element with Caption,
 * Identity, Password and OtherInfo children. SaveEntry stores that XML as text under the
 * application-settings key "Entry_{Index}", and the Index constructor parses the same key back, so
 * a record round-trips only when both use the same index. GetCaptionGroup and CompareCaptions give
 * a letter group and an ordering for lists of entries.
 */
using System;
using System.IO.IsolatedStorage;
using System.Xml.Linq;
using XElementHelpers;

namespace PhoneAppLLS
{
    public class VaultEntry
    {
        public string Caption { get; set; }
        public string Identity { get; set; }
        public string Password { get; set; }
        public string OtherInfo { get; set; }

        //default constructor
        public VaultEntry()
        {
            Caption = "";
            Identity = "";
            Password = "";
            OtherInfo = "";
        }

        //constructor with preset values
        public VaultEntry(string Caption, string Identity, string Password, string OtherInfo)
        {
            this.Caption = Caption;
            this.Identity = Identity;
            this.Password = Password;
            this.OtherInfo = OtherInfo;
        }

        //constructor using a saved vault entry
        public VaultEntry(int Index)
        {
            IsolatedStorageSettings DataStore = IsolatedStorageSettings.ApplicationSettings;
            string RawValue = "";
            // If the key is absent, TryGetValue leaves RawValue null, and this constructor then
            // leaves all four properties null rather than empty.
            DataStore.TryGetValue<string>(String.Format("Entry_{0}", Index), out RawValue);

            if (RawValue != null)
            {
                // A stored value that is not well-formed XML makes Parse throw here.
                XElement VaultEntry = XElement.Parse(RawValue);
                Caption = VaultEntry.Element("Caption").ToStringNull();
                Identity = VaultEntry.Element("Identity").ToStringNull();
                Password = VaultEntry.Element("Password").ToStringNull();
                OtherInfo = VaultEntry.Element("OtherInfo").ToStringNull();
            }
        }

        //create a clone
        public VaultEntry Clone()
        {
            // Strings are immutable, so copying the four references gives an entry whose later
            // edits do not affect this one.
            VaultEntry CloneEntry = new VaultEntry();
            CloneEntry.Caption = this.Caption;
            CloneEntry.Identity = this.Identity;
            CloneEntry.Password = this.Password;
            CloneEntry.OtherInfo = this.OtherInfo;
            return CloneEntry;
        }

        public XElement SaveEntryXML()
        {
            return new XElement("Entry", new XElement("Caption", Caption),
                new XElement("Identity", Identity), new XElement("Password", Password),
                new XElement("OtherInfo", OtherInfo));
        }

        //loads the XElement for a vaultentry
        public void LoadEntryXML(XElement VaultEntry)
        {
            Caption = VaultEntry.Element("Caption").ToStringNull();
            Identity = VaultEntry.Element("Identity").ToStringNull();
            Password = VaultEntry.Element("Password").ToStringNull();
            OtherInfo = VaultEntry.Element("OtherInfo").ToStringNull();
        }

        //save the current entry
        public void SaveEntry(int Index)
        {
            IsolatedStorageSettings DataStore = IsolatedStorageSettings.ApplicationSettings;
            // Assigning by key replaces any entry already saved at this index.
            DataStore[String.Format("Entry_{0}", Index)] = SaveEntryXML().ToString();
        }

        public static string GetCaptionGroup(VaultEntry Current)
        {
            Char CaptionChar;
            if (String.IsNullOrEmpty(Current.Caption))
            {
                return "#";
            }
            // Only the first character decides the group: "Bank" gives "b", and "2FA" or "Émail"
            // fall outside a to z and give "#".
            CaptionChar = Char.ToLower(Current.Caption[0]);
            if ((CaptionChar < 'a') || (CaptionChar > 'z'))
            {
                CaptionChar = '#';
            }
            return CaptionChar.ToString();
        }
        public static int CompareCaptions(Object obj1, Object obj2)
        {
            VaultEntry Entry1;
            VaultEntry Entry2;
            // Both arguments must be VaultEntry instances, or the cast throws.
            Entry1 = (VaultEntry)obj1;
            Entry2 = (VaultEntry)obj2;
            int Output;

            Output = Entry1.Caption.CompareTo(Entry2.Caption);
            if (Output == 0)
            {
                // Entries with equal captions are ordered by Identity, so two "Mail" entries sort
                // by their user names.
                Output = String.Compare(Entry1.Identity, Entry2.Identity);
            }
            return Output;
        }
    }

    
}
