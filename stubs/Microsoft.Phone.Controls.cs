// Stand-in for Microsoft.Phone.Controls of the Windows Phone 7 runtime and of its toolkit
// (TransitionFrame, LongListSelector), which no registry serves: only the members that src/ and
// its .xaml files use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : ContentControl
    {
        readonly Stack<KeyValuePair<PhoneApplicationPage, Uri>> backStack = new Stack<KeyValuePair<PhoneApplicationPage, Uri>>();

        public Uri Source { get; private set; }
        public bool CanGoBack { get { return backStack.Count > 0; } }
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        // "/EditEntry.xaml?type=edit&key=..." creates the page of the x:Class of EditEntry.xaml.
        public bool Navigate(Uri source)
        {
            string[] parts = source.OriginalString.Split(new[] { '?' }, 2);
            Assembly assembly = Application.Current.GetType().Assembly;
            XElement markup = XamlLoader.Read(assembly, "/" + assembly.GetName().Name + ";component" + parts[0]);
            if (markup == null)
            {
                if (NavigationFailed != null)
                    NavigationFailed(this, new NavigationFailedEventArgs(source, new InvalidOperationException("No page at " + source)));
                return false;
            }

            var page = (PhoneApplicationPage)Activator.CreateInstance(XamlLoader.ClassOf(assembly, markup));
            page.NavigationService = new NavigationService(this);
            page.NavigationContext = new NavigationContext(parts.Length > 1 ? parts[1] : "");
            if (Content is PhoneApplicationPage)
                backStack.Push(new KeyValuePair<PhoneApplicationPage, Uri>((PhoneApplicationPage)Content, Source));
            Show(page, source);
            return true;
        }

        // Comes back to the same instance of the previous page.
        public void GoBack()
        {
            KeyValuePair<PhoneApplicationPage, Uri> previous = backStack.Pop();
            Show(previous.Key, previous.Value);
        }

        void Show(PhoneApplicationPage page, Uri source)
        {
            var args = new NavigationEventArgs(page, source);
            if (Content is PhoneApplicationPage) ((PhoneApplicationPage)Content).NavigatedFrom(args);
            Content = page;
            Source = source;
            if (Navigated != null) Navigated(this, args);
            page.NavigatedTo(args);
            page.RaiseLoaded();
        }
    }

    /// <summary>
    /// The toolkit's TransitionFrame animates the change from one page to the next; this one adds
    /// nothing and acts as a plain PhoneApplicationFrame.
    /// </summary>
    public class TransitionFrame : PhoneApplicationFrame
    {
    }

    public class PhoneApplicationPage : ContentControl
    {
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; internal set; }
        public ApplicationBar ApplicationBar { get; set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }

        internal void NavigatedFrom(NavigationEventArgs e)
        {
            OnNavigatedFrom(e);
        }
    }

    public class LongListSelector : Control
    {
        object selectedItem;

        public IEnumerable ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public DataTemplate GroupHeaderTemplate { get; set; }
        public event SelectionChangedEventHandler SelectionChanged;

        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (selectedItem == value) return;
                selectedItem = value;
                if (SelectionChanged != null) SelectionChanged(this, new SelectionChangedEventArgs());
            }
        }
    }
}
