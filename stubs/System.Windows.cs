// Stand-in for System.Windows of the Silverlight runtime on Windows Phone 7, which no registry
// serves: only the members that src/ and its .xaml files use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Interop;
using System.Xml.Linq;

namespace System.Windows
{
    public class UIElement
    {
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public ResourceDictionary Resources { get; private set; }
        public event RoutedEventHandler Loaded;

        public FrameworkElement()
        {
            Resources = new ResourceDictionary();
        }

        internal void RaiseLoaded()
        {
            if (Loaded != null) Loaded(this, new RoutedEventArgs());
        }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public class Application
    {
        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public SilverlightHost Host { get; private set; }
        /// <summary>
        /// Silverlight starts each IApplicationService in this list when the app starts; this stub
        /// only keeps the list and calls nothing on its items.
        /// </summary>
        public IList ApplicationLifetimeObjects { get; private set; }
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application()
        {
            Current = this;
            Host = new SilverlightHost();
            ApplicationLifetimeObjects = new List<object>();
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Build(component, XamlLoader.Read(component.GetType().Assembly, resourceLocator.OriginalString), component);
        }

        // Returns whether a handler marked the exception handled; if not, the app ends.
        internal bool RaiseUnhandledException(Exception exception)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(exception);
            if (UnhandledException != null) UnhandledException(this, args);
            return args.Handled;
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; private set; }
        public bool Handled { get; set; }

        public ApplicationUnhandledExceptionEventArgs(Exception exception)
        {
            ExceptionObject = exception;
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    // A template is kept as its markup; the stand-in phone shows it through its {Binding} values.
    public class DataTemplate
    {
        internal XElement Markup { get; set; }
    }

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2 }

    // The message goes to standard output; for OKCancel the user's answer is the next input line.
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine("[message{0}] {1}", caption == "" ? "" : ": " + caption, messageBoxText);
            if (button == MessageBoxButton.OK) return MessageBoxResult.OK;
            Console.WriteLine("(answer ok or cancel)");
            return (Console.ReadLine() ?? "").Trim() == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; private set; }

        public SilverlightHost()
        {
            Settings = new Settings();
        }
    }

    public class Settings
    {
        /// <summary>
        /// Setting this has no effect here; on the phone it shows frame-rate counters on the
        /// screen.
        /// </summary>
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Documents { }
namespace System.Windows.Ink { }
namespace System.Windows.Media.Animation { }
namespace System.Windows.Resources { }
