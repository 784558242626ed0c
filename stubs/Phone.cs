// Stand-in for the phone itself (device, shell and touch screen), which cannot run here. It starts
// the App, raises Launching and navigates to /MainPage.xaml, then takes one tap a line from
// standard input and shows the current page as text after each:
//   tap <text>            an app bar button or menu item, a button or radio button by its content,
//                         or a list entry by its caption; a disabled button does nothing
//   type <x:Name> <text>  sets the text of that TextBox
//   back                  goes back; on the first page it closes the app, as the end of input does
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace StandIn
{
    public static class Phone
    {
        static PhoneApplicationFrame frame;

        public static void Main()
        {
            Start();
            Run();
        }

        // Starts the app anew over the settings last saved, and shows its first page.
        public static void Start()
        {
            IsolatedStorageSettings.Reload();
            frame = new PhoneAppLLS.App().RootFrame;
            PhoneApplicationService.Current.RaiseLaunching();
            frame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            Show();
        }

        // Takes taps from standard input until the app closes. An exception out of a handler goes
        // to Application.UnhandledException; unless it is handled there, the app ends.
        public static void Run()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!Do(line.Trim())) break;
                }
                catch (Exception ex)
                {
                    if (Application.Current.RaiseUnhandledException(ex)) continue;
                    Console.WriteLine("unhandled exception, the app ends: " + ex.Message);
                    return;
                }
            }
            PhoneApplicationService.Current.RaiseClosing();
        }

        static bool Do(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 2);
            string text = words.Length > 1 ? words[1] : "";
            var page = (PhoneApplicationPage)frame.Content;
            if (words[0] == "back")
            {
                if (!frame.CanGoBack) return false;
                frame.GoBack();
            }
            else if (words[0] == "tap")
            {
                Tap(page, text);
            }
            else if (words[0] == "type")
            {
                string[] parts = text.Split(new[] { ' ' }, 2);
                TextBox box = Elements(page.Content).OfType<TextBox>().FirstOrDefault(b => b.Name == parts[0]);
                if (box == null) Console.WriteLine("no text box " + parts[0]);
                else box.Text = parts.Length > 1 ? parts[1] : "";
            }
            else
            {
                Console.WriteLine("taps: tap <text>, type <name> <text>, back");
            }
            Show();
            return true;
        }

        static void Tap(PhoneApplicationPage page, string text)
        {
            if (page.ApplicationBar != null)
            {
                foreach (ApplicationBarMenuItem item in page.ApplicationBar.Buttons.Cast<object>().Concat(page.ApplicationBar.MenuItems.Cast<object>()))
                {
                    if (item.Text != text) continue;
                    if (item.IsEnabled) item.PerformClick();
                    return;
                }
            }
            foreach (object element in Elements(page.Content))
            {
                if (element is Button && (string)((Button)element).Content == text)
                {
                    if (((Button)element).IsEnabled) ((Button)element).PerformClick();
                    return;
                }
                if (element is RadioButton && (string)((RadioButton)element).Content == text)
                {
                    foreach (RadioButton radio in Elements(page.Content).OfType<RadioButton>())
                        if (radio.GroupName == ((RadioButton)element).GroupName) radio.IsChecked = radio == element;
                    return;
                }
                var list = element as LongListSelector;
                if (list != null && list.ItemsSource != null)
                {
                    foreach (IEnumerable group in list.ItemsSource)
                        foreach (object item in group)
                            if (Bound(list.ItemTemplate, item).FirstOrDefault() == text)
                            {
                                list.SelectedItem = item;
                                return;
                            }
                }
            }
            Console.WriteLine("nothing to tap: " + text);
        }

        // The page's TextBlocks, TextBoxes, buttons, radio buttons and list, then its app bar.
        static void Show()
        {
            var page = (PhoneApplicationPage)frame.Content;
            Console.WriteLine("---- " + frame.Source);
            foreach (object element in Elements(page.Content))
            {
                if (element is TextBlock) Console.WriteLine(((TextBlock)element).Text);
                if (element is TextBox) Console.WriteLine("{0}: {1}", ((TextBox)element).Name, ((TextBox)element).Text);
                if (element is Button) Console.WriteLine("[{0}]{1}", ((Button)element).Content, ((Button)element).IsEnabled ? "" : " (disabled)");
                if (element is RadioButton) Console.WriteLine("({0}) {1}", ((RadioButton)element).IsChecked == true ? "o" : " ", ((RadioButton)element).Content);
                var list = element as LongListSelector;
                if (list == null || list.ItemsSource == null) continue;
                foreach (IEnumerable group in list.ItemsSource)
                {
                    if (!group.Cast<object>().Any()) continue;
                    Console.WriteLine("  " + string.Join("  ", Bound(list.GroupHeaderTemplate, group)));
                    foreach (object item in group)
                        Console.WriteLine("    " + string.Join("  ", Bound(list.ItemTemplate, item)));
                }
            }
            if (page.ApplicationBar == null) return;
            Console.WriteLine("app bar: " + string.Join("  ", page.ApplicationBar.Buttons.Cast<ApplicationBarMenuItem>()
                .Concat(page.ApplicationBar.MenuItems.Cast<ApplicationBarMenuItem>())
                .Select(b => "[" + b.Text + (b.IsEnabled ? "" : " (disabled)") + "]")));
        }

        static IEnumerable<object> Elements(object element)
        {
            yield return element;
            if (element is Panel)
                foreach (UIElement child in ((Panel)element).Children)
                    foreach (object descendant in Elements(child))
                        yield return descendant;
        }

        // The non-empty values that the template's {Binding Name} attributes take from data.
        static IEnumerable<string> Bound(DataTemplate template, object data)
        {
            foreach (XAttribute attribute in template.Markup.Descendants().Attributes())
            {
                Match binding = Regex.Match(attribute.Value, @"^\{Binding (\w+)\}$");
                if (!binding.Success) continue;
                string value = Convert.ToString(data.GetType().GetProperty(binding.Groups[1].Value).GetValue(data));
                if (value != "") yield return value;
            }
        }
    }
}
