/*
 * Shows the vault as a grouped list and routes to the edit and options pages. The list is rebuilt
 * only on first load or when the shared ListReloadRequired flag is set, and its item template
 * follows ListShowAll.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Resources;

namespace PhoneAppLLS
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            InitializeComponent();
        }

        private void ShowVault()
        {
            var DAL = (Application.Current as App).DAL;
            longListSelectorVaultEntries.ItemTemplate = (DataTemplate)Resources[DAL.ListShowAll ? "ItemTemplateShowAll" : "ItemTemplateShowTitle"];
            // A fresh AGroupedVaultEntry snapshots the current entries; later changes appear only
            // after another rebuild.
            longListSelectorVaultEntries.ItemsSource = new AGroupedVaultEntry();
            longListSelectorVaultEntries.SelectedItem = null;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            DataAccessLayer DAL = (Application.Current as App).DAL;

            if (DAL.IsTrial)
            {
                // With the limit of 5, a trial vault already holding five or more entries cannot
                // grow; deleting one reopens adding.
                if (DAL.VaultEntries.Count >= DataAccessLayer.IsTrialLimit)
                {
                    MessageBox.Show(
                        string.Format("The Trial version only allows {0} entries.  Please purchase a full version or delete an existing entry",
                        DataAccessLayer.IsTrialLimit));

                    return;
                }
            }

            this.NavigationService.Navigate(new Uri("/EditEntry.xaml?type=new", UriKind.Relative));
        }

        private void buttonOptions_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Options.xaml", UriKind.Relative));
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var DAL = (Application.Current as App).DAL;

            // Nothing is rebuilt while resuming from deactivation.
            if (DAL.ResumeFromDeactivation)
            {
                return;
            }
            else
            {
                if (DAL.ListReloadRequired || longListSelectorVaultEntries.ItemsSource == null)
                {
                    ShowVault();
                    // Cleared only after rebuilding, so a change made while this page was away
                    // triggers one refresh when it loads again.
                    DAL.ListReloadRequired = false;
                }
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var entry = (VaultEntry)longListSelectorVaultEntries.SelectedItem;
            // Clearing the selection below raises this handler again with no item, which returns
            // here.
            if (entry == null) return;

            // Reset selected item to null (no selection)
            longListSelectorVaultEntries.SelectedItem = null;

            // Navigate to the new page
            this.NavigationService.Navigate(new Uri(
                string.Format("/EditEntry.xaml?type=edit&key={0}", Uri.EscapeDataString(entry.Caption)), 
                UriKind.Relative));
        }
    }
}
