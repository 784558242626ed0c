// Stand-in for System.Windows.Navigation of the Silverlight runtime on Windows Phone 7, which no
// registry serves: only the members that src/ uses.
using System;
using System.Collections.Generic;
using Microsoft.Phone.Controls;

namespace System.Windows.Navigation
{
    public sealed class NavigationService
    {
        readonly PhoneApplicationFrame frame;

        internal NavigationService(PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source)
        {
            // Navigation here is complete, with the new page shown and its OnNavigatedTo run,
            // before this returns; in Silverlight, Navigate returns first and the page comes
            // later.
            return frame.Navigate(source);
        }

        public void GoBack()
        {
            frame.GoBack();
        }
    }

    public sealed class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; private set; }

        // "type=edit&key=My%20Bank" gives type and key, their values unescaped.
        internal NavigationContext(string query)
        {
            QueryString = new Dictionary<string, string>();
            foreach (string pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                QueryString[Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : "";
            }
        }
    }

    public class NavigationEventArgs : EventArgs
    {
        public object Content { get; private set; }
        public Uri Uri { get; private set; }

        internal NavigationEventArgs(object content, Uri uri)
        {
            Content = content;
            Uri = uri;
        }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public Uri Uri { get; private set; }
        public Exception Exception { get; private set; }
        public bool Handled { get; set; }

        internal NavigationFailedEventArgs(Uri uri, Exception exception)
        {
            Uri = uri;
            Exception = exception;
        }
    }
}
