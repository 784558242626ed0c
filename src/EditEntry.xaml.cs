/*
 * Edit page for a single vault entry, opened with a query string: type=new starts blank, and
 * type=edit loads the entry named by key or by index. On OK it checks the trimmed caption for
 * clashes, removes the old key when an edit renames the entry, and commits through DAL.Add. Delete
 * removes the entry by caption. Both then navigate back, and the list page rebuilds when the
 * insert or delete has raised ListReloadRequired.
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace PhoneAppLLS
{
    public partial class EditEntry : PhoneApplicationPage
    {
        /// <summary>
        /// Values are positions in ApplicationBar.Buttons, so the button order in the page markup
        /// must stay OK then Delete.
        /// </summary>
        enum AppButtons { ButOK, ButDelete };

        /// <summary>
        /// Set true only after a successful save; cancel and delete leave it false.
        /// </summary>
        public bool OK { get; set; }
        private bool IsEdit { get; set; }
        public VaultEntry VaultEntry { get; set; }

        public EditEntry()
        {
            InitializeComponent();
            OK = false;
            IsEdit = false;
            this.VaultEntry = new VaultEntry();
        }

        protected override void OnNavigatedTo(NavigationEventArgs args)
        {
            // After resuming from deactivation the page does not rebuild its state and returns to
            // the previous page.
            if ((Application.Current as App).DAL.ResumeFromDeactivation)
            {
                this.NavigationService.GoBack();
            }
            else
            {
                if (args.Content is EditEntry)
                {
                    var state = NavigationContext.QueryString;

                    if (state.ContainsKey("type"))
                    {
                        // Any type other than edit, or none at all, opens the page for a new
                        // entry.
                        IsEdit = state["type"] == "edit";
                    }

                    this.VaultEntry = new VaultEntry();

                    PageTitle.Text = IsEdit ? "edit entry" : "new entry";

                    var DAL = (Application.Current as App).DAL;

                    if (IsEdit)
                    {
                        if (state.ContainsKey("index"))
                        {
                            // When both index and key are given, the key lookup below runs second
                            // and wins.
                            int index = Convert.ToInt16(state["index"]);
                            this.VaultEntry = DAL.Get(index);
                        }

                        if (state.ContainsKey("key"))
                        {
                            string key = state["key"];
                            this.VaultEntry = DAL.Get(key);
                        }
                    }

                    // Filling the caption box fires textBoxCaption_TextChanged, which sets the
                    // delete button state from the entry just loaded.
                    textBoxCaption.Text = this.VaultEntry.Caption;
                    textBoxIdentity.Text = this.VaultEntry.Identity;
                    textBoxPassword.Text = this.VaultEntry.Password;
                    textBoxNote.Text = this.VaultEntry.OtherInfo;
                }

                base.OnNavigatedTo(args);
            }
        }

        protected override void OnNavigatedFrom(NavigationEventArgs args)
        {
            base.OnNavigatedFrom(args);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                var DAL = (Application.Current as App).DAL;

                // Only the caption is trimmed; the other fields are stored as typed.
                string newcaption = textBoxCaption.Text.Trim();

                if (IsEdit)
                {
                    // A rename must not land on another existing caption, and the old key is
                    // deleted before Add so the entry moves rather than appearing twice.
                    if (this.VaultEntry.Caption != newcaption)
                    {
                        if (DAL.Get(newcaption) != null)
                        {
                            MessageBox.Show("This entry already exists, please either change the caption or edit the original entry");
                            return;
                        }

                        if (this.VaultEntry.Caption != newcaption)
                        {
                            if (DAL.Get(this.VaultEntry.Caption) != null)
                            {
                                DAL.Delete(this.VaultEntry.Caption);
                            }
                        }
                    }
                }
                else
                {
                    // A new entry may not reuse an existing caption.
                    if (DAL.Get(newcaption) != null)
                    {
                        MessageBox.Show("This entry already exists, please either change the caption or edit the original entry");
                        return;
                    }
                }

                this.VaultEntry.Caption = newcaption;
                this.VaultEntry.Identity = textBoxIdentity.Text;
                this.VaultEntry.Password = textBoxPassword.Text;
                this.VaultEntry.OtherInfo = textBoxNote.Text;

                // With an unchanged caption Add copies the fields onto the stored entry; with a
                // new caption it inserts and resorts. An empty caption makes Add throw, and the
                // message is shown by the handler below.
                DAL.Add(this.VaultEntry);

                OK = true;
                this.NavigationService.GoBack();
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "error", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Delete is enabled only when editing, the caption box still matches the loaded caption,
        /// and more than one entry exists, so the text later used as the delete key names a stored
        /// entry.
        /// </summary>
        private void textBoxCaption_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.VaultEntry != null)
            {
                var DAL = (Application.Current as App).DAL;

                bool isok = this.VaultEntry.Caption == textBoxCaption.Text;

                if (!IsEdit || DAL.VaultEntries.Count == 1) isok = false;

                (ApplicationBar.Buttons[(int)AppButtons.ButDelete] as ApplicationBarIconButton).IsEnabled = isok;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            OK = false;
            this.NavigationService.GoBack();
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            try
            {
                var DAL = (Application.Current as App).DAL;

                // Keeps at least one entry in the vault, matching the rule that disables the
                // button.
                if (DAL.VaultEntries.Count() == 1)
                {
                    throw new Exception("there has to be at least one entry in the vault");
                }
                else
                {
                    // The untrimmed box text is used as the key; the enable rule ensures it equals
                    // the loaded caption.
                    string key = this.textBoxCaption.Text;

                    if (MessageBox.Show(string.Format("are you sure you want to delete: {0}?", key),
                            "delete", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        DAL.Delete(key);
                        OK = false;
                        this.NavigationService.GoBack();
                    }
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "error", MessageBoxButton.OK);
            }
        }
    }
}
