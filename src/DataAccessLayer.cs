/*
 * Holds the vault as a caption-keyed dictionary of VaultEntry objects and moves it to and from one
 * XML string stored under the MasterKey application setting. Loading runs GetSetting, then
 * XElement.Parse, then LoadVaultFromXML, which rebuilds the dictionary through Add and then writes
 * the vault straight back to storage. Add and Delete change only the in-memory dictionary, and
 * nothing is persisted until SaveVaultToIsolatedStorage runs. Pages reach a shared instance
 * through App.DAL, and its flags (trial mode, list layout, reload needed, resume) carry state
 * between them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using XElementHelpers;
using System.IO.IsolatedStorage;

namespace PhoneAppLLS
{
    public class DataAccessLayer
    {
        /// <summary>
        /// Written into every saved vault by SaveVaultToXML, whatever FileVersion was read on load.
        /// </summary>
        public const string FileCurrentVersion = "2.4";
        /// <summary>
        /// Maximum entry count while IsTrial is set; the main page's add button refuses once the
        /// count reaches it.
        /// </summary>
        public const int IsTrialLimit = 5;

        #region fields

        /// <summary>
        /// Version text read from the loaded XML, or empty when the FileVersion element is absent.
        /// </summary>
        public string FileVersion { get; set; }
        public bool VaultExists { get; set; }
        public bool ResumeFromDeactivation { get; set; }
        public bool IsTrial { get; set; }

        /// <summary>
        /// Set whenever a caption is inserted or deleted and cleared by the list page after it
        /// rebuilds; an in-place update in Add leaves it untouched.
        /// </summary>
        public bool ListReloadRequired { get; set; }
        public bool ListShowAll { get; set; }
        /// <summary>
        /// Keyed by caption. SortEntries rebuilds it so insertion follows sorted key order, which
        /// Get(int) relies on when it indexes the values.
        /// </summary>
        public Dictionary<string, VaultEntry> VaultEntries { get; set; }

        #endregion

        #region constructor

        public DataAccessLayer()
        {
            Reset();
        }

        #endregion

        #region public  methods

        /// <summary>
        /// Clears the resume flag and the entries, then reloads from storage; IsTrial, ListShowAll
        /// and ListReloadRequired keep their values.
        /// </summary>
        public void Reset()
        {
            ResumeFromDeactivation = false;
            VaultEntries = new Dictionary<string, VaultEntry>();
            VaultExists = false;

            LoadSettingsFromIsolatedStorage();
        }

        /// <summary>
        /// A missing or empty MasterKey setting counts as no vault; any non-empty text counts,
        /// without being parsed.
        /// </summary>
        public bool TestVaultExists()
        {
            string MasterKey = GetSetting("MasterKey");
            this.VaultExists = (MasterKey == "" ? false : true);

            return this.VaultExists;
        }

        public void LoadSettingsFromIsolatedStorage()
        {
            try
            {
                LoadVaultFromIsolatedStorage();
            }

            catch
            {
                throw;
            }
        }

        /// <summary>
        /// An empty setting yields an empty dictionary with VaultExists false. A non-empty one that
        /// is not valid XML makes XElement.Parse throw, and the exception goes on to the caller.
        /// </summary>
        public void LoadVaultFromIsolatedStorage()
        {
            try
            {
                this.VaultEntries = new Dictionary<string, VaultEntry>();

                string MasterKey = GetSetting("MasterKey");

                if (MasterKey != "")
                {
                    XElement vault = XElement.Parse(MasterKey);
                    LoadVaultFromXML(vault);
                    this.VaultExists = true;
                }
                else
                {
                    this.VaultExists = false;
                }
            }

            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Expects a root holding FileVersion and a Vault element of Entry children. A missing
        /// Vault element or a failing entry sets VaultExists false and rethrows, leaving any
        /// entries added before the failure in the dictionary. On success the vault is saved back,
        /// so the stored copy is restamped with FileCurrentVersion.
        /// </summary>
        public bool LoadVaultFromXML(XElement Vault)
        {
            try
            {
                VaultEntries = new Dictionary<string, VaultEntry>();

                FileVersion = Vault.Element("FileVersion").ToStringNull();

                foreach (XElement item in Vault.Element("Vault").Elements("Entry"))
                {
                    VaultEntry vi = new VaultEntry();

                    vi.LoadEntryXML(item);
                    // Going through Add means a duplicate caption in the XML updates the earlier
                    // entry instead of throwing.
                    Add(vi);
                }

                SaveVaultToIsolatedStorage();
                this.VaultExists = true;
            }
            catch
            {
                this.VaultExists = false;
                throw;
            }

            return true;
        }

        /// <summary>
        /// TryGetValue leaves Value null when the name is absent; that and a stored null both
        /// become an empty string.
        /// </summary>
        private string GetSetting(string Name)
        {
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            string Value = "";
            settings.TryGetValue<string>(Name, out Value);

            if (Value == null) Value = "";

            return Value;
        }

        public void SaveVaultToIsolatedStorage()
        {
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            // Clearing first removes every other application setting, so after saving the vault
            // XML is the only one left.
            settings.Clear();

            settings["MasterKey"] = SaveVaultToXML().ToString();

            settings.Save();
        }

        /// <summary>
        /// Builds a MasterKey root holding FileVersion and a Vault element with one child per entry
        /// in dictionary order, each child coming from VaultEntry.SaveEntryXML.
        /// </summary>
        public XElement SaveVaultToXML()
        {
            XElement head = new XElement("MasterKey");
            head.Add(new XElement("FileVersion", FileCurrentVersion));
            XElement vault = new XElement("Vault");
            head.Add(vault);

            try
            {
                foreach (VaultEntry item in VaultEntries.Values)
                {
                    vault.Add(item.SaveEntryXML());
                }
            }
            catch
            {
                throw;
            }

            return head;
        }

        /// <summary>
        /// Returns true when an entry is inserted or changed and false when the caption exists with
        /// identical Password, Identity and OtherInfo. For example, adding caption A with password
        /// 1 while A holds password 2 copies the three fields onto the stored A object, keeps its
        /// position and returns true. An empty caption throws.
        /// </summary>
        public bool Add(VaultEntry Entry)
        {
            try
            {
                if (Entry.Caption == "")
                {
                    throw new Exception("caption cannot be empty");
                }

                VaultEntry t;

                VaultEntries.TryGetValue(Entry.Caption, out t);

                if (t == null)
                {
                    VaultEntries.Add(Entry.Caption, Entry);
                    // Resorting on every insert keeps Get(int) indexes matching the sorted list.
                    SortEntries();
                    this.ListReloadRequired = true;
                }
                else
                {
                    if (t.Password == Entry.Password &&
                        t.Identity == Entry.Identity &&
                        t.OtherInfo == Entry.OtherInfo)
                    {
                        return false;       // nothing changed
                    }

                    t.Password = Entry.Password;
                    t.Identity = Entry.Identity;
                    t.OtherInfo = Entry.OtherInfo;
                }
            }
            catch
            {
                throw;
            }

            return true;
        }

        /// <summary>
        /// Copies the keys, sorts them with the default string comparison, and inserts them into a
        /// fresh dictionary in that order.
        /// </summary>
        public void SortEntries()
        {
            try
            {
                string[] keys = new string[this.VaultEntries.Keys.Count];
                this.VaultEntries.Keys.CopyTo(keys, 0);
                List<string> keyList = new List<string>(keys);
                keyList.Sort();

                Dictionary<string, VaultEntry> newDict = new Dictionary<string, VaultEntry>();
                VaultEntry t;
                foreach (string key in keyList)
                {
                    this.VaultEntries.TryGetValue(key, out t);
                    newDict.Add(key, t);
                }

                this.VaultEntries = newDict;
            }
            catch
            {
                throw;
            }
        }
        
        /// <summary>
        /// Applies the same caption rule as Add without touching the dictionary; it throws rather
        /// than returning false.
        /// </summary>
        public bool Validate(VaultEntry Entry)
        {
            try
            {
                if(Entry.Caption == "")
                {
                    throw new Exception("Caption cannot be empty");
                }
                return true;
            }

            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Throws with the key in the message when it is not present. The remaining entries are not
        /// resorted.
        /// </summary>
        public void Delete(string Key)
        {
            try
            {
                VaultEntry t;
                VaultEntries.TryGetValue(Key, out t);

                if (t == null) throw new Exception(string.Format("Cannot find: {0}", Key));

                VaultEntries.Remove(Key);

                this.ListReloadRequired = true;
            }

            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns null for an unknown key, otherwise the result of Clone on the stored entry.
        /// </summary>
        public VaultEntry Get(string Key)
        {
            try
            {
                VaultEntry t;
                VaultEntries.TryGetValue(Key, out t);

                if (t == null) return null;

                return t.Clone();
            }

            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Indexes the values in dictionary enumeration order; out-of-range indexes, including
        /// negative ones, return null rather than throwing.
        /// </summary>
        public VaultEntry Get(int Index)
        {
            try
            {
                VaultEntry[] entries = new VaultEntry[this.VaultEntries.Count];
                this.VaultEntries.Values.CopyTo(entries, 0);

                if (Index < VaultEntries.Count && Index >= 0)
                {
                    return entries[Index].Clone();
                }

                return null;
            }

            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Does nothing once a vault exists. Otherwise it seeds sample entries, four in trial mode
        /// or 4 + 20 + 5 + 2 = 31 in full mode, then saves. Reset and the load after it rebuild the
        /// dictionary from the saved XML; IsTrial survives because Reset does not clear it.
        /// </summary>
        public void TestVault(string Password, string Salt, bool Trail)
        {
            if (!this.VaultExists)
            {
                this.VaultExists = true;
                this.IsTrial = Trail;

                Add(new VaultEntry("My Bank", "Joe Bloggs", "4567", ""));
                Add(new VaultEntry("Tesco Online", "jsample@mail.example", "SamplePass1", ""));
                Add(new VaultEntry("Keysafe", "", "SamplePass3", ""));
                Add(new VaultEntry("SharePoint Admin on server7.example", "sampleadmin", "SamplePass2", ""));

                if(!Trail)
                {
                    for (int i = 0; i < 20; ++i)
                    {
                        Add(new VaultEntry(string.Format("Test {0}", i), "", "SamplePass2", ""));
                    }

                    for (int i = 0; i < 5; ++i)
                    {
                        Add(new VaultEntry(string.Format("Windows {0}", i), "", "SamplePass2", ""));
                    }

                    Add(new VaultEntry("Batter", "2 eggs n flour", "SamplePass2", "beat together"));
                    Add(new VaultEntry("Butter", "Dorset pride", "butter", "makes a good cake"));
                }

                SaveVaultToIsolatedStorage();
                Reset();
                LoadVaultFromIsolatedStorage();
            }
        }
        #endregion
    }
}
