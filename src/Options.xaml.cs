/*
 * Options page that switches the list between full and title-only templates and saves the vault on
 * request.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace PhoneAppLLS
{
    public partial class Options : PhoneApplicationPage
    {
        public Options()
        {
            InitializeComponent();
        }

        private void OnShowAll(object sender, RoutedEventArgs e)
        {
            DataAccessLayer DAL = (Application.Current as App).DAL;
            // Setting the reload flag makes the main page rebuild with the new template when it
            // loads again.
            DAL.ListShowAll = true;
            DAL.ListReloadRequired = true;
        }

        private void OnShowTitle(object sender, RoutedEventArgs e)
        {
            DataAccessLayer DAL = (Application.Current as App).DAL;
            DAL.ListShowAll = false;
            DAL.ListReloadRequired = true;
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            DataAccessLayer DAL = (Application.Current as App).DAL;
            // Among these pages, the only place where add, edit and delete changes are written to
            // storage.
            DAL.SaveVaultToIsolatedStorage();
        }
    }
}
