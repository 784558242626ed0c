using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using StandIn;
using Xunit;

// Tests share Application.Current and the settings, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PhoneAppLLS.Tests
{
    // Each test starts from empty settings and drives the app through the stand-in phone.
    public abstract class StandInPhone
    {
        protected StandInPhone()
        {
            IsolatedStorageSettings.ApplicationSettings.Clear();
            IsolatedStorageSettings.ApplicationSettings.Save();
        }

        protected static DataAccessLayer DAL
        {
            get { return ((App)Application.Current).DAL; }
        }

        // Starts the app, lets setup act on its DAL, then takes the taps; gives each page shown.
        protected static string[] Pages(string taps, Action<DataAccessLayer> setup = null)
        {
            var output = new StringWriter();
            Console.SetIn(new StringReader(taps));
            Console.SetOut(output);
            Phone.Start();
            if (setup != null) setup(DAL);
            Phone.Run();
            return output.ToString().Split(new[] { "---- " }, StringSplitOptions.RemoveEmptyEntries);
        }

        // The group header under which a page lists an entry, or null.
        protected static string GroupOf(string page, string caption)
        {
            string[] lines = page.Split('\n');
            int at = Array.IndexOf(lines, "    " + caption);
            return at < 0 ? null : lines.Take(at).Last(l => l.StartsWith("  ") && !l.StartsWith("    ")).Trim();
        }
    }
}
