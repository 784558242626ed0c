// Stand-in for IsolatedStorageSettings of the Windows Phone 7 runtime, which .NET does not have:
// the app's settings, kept as text in a file of the app's own isolated store, so that what Save
// wrote is there at the next start. The app keeps only strings in it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        const string FileName = "ApplicationSettings.xml";
        static IsolatedStorageSettings applicationSettings;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (applicationSettings == null)
                {
                    applicationSettings = new IsolatedStorageSettings();
                    using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        if (store.FileExists(FileName))
                        {
                            using (Stream stream = store.OpenFile(FileName, FileMode.Open))
                            {
                                foreach (XElement setting in XElement.Load(stream).Elements("Setting"))
                                    applicationSettings.values[(string)setting.Attribute("Key")] = setting.Value;
                            }
                        }
                    }
                }
                return applicationSettings;
            }
        }

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        // A new start of the app reads the file again.
        internal static void Reload()
        {
            applicationSettings = null;
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            object found;
            bool exists = values.TryGetValue(key, out found);
            value = exists ? (T)found : default(T);
            return exists;
        }

        public void Clear()
        {
            values.Clear();
        }

        public void Save()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (Stream stream = store.CreateFile(FileName))
            {
                new XElement("Settings", values.Select(v => new XElement("Setting", new XAttribute("Key", v.Key), v.Value))).Save(stream);
            }
        }
    }
}
