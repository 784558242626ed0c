// Stand-in for System.Windows.Controls of the Silverlight runtime on Windows Phone 7, which no
// registry serves: only the controls and members that src/ and its .xaml files use.
using System;
using System.Collections.Generic;
using System.Windows;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public bool IsEnabled { get; set; }

        public Control()
        {
            IsEnabled = true;
        }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class Panel : FrameworkElement
    {
        public IList<UIElement> Children { get; private set; }

        public Panel()
        {
            Children = new List<UIElement>();
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class TextBox : Control
    {
        string text = "";

        public event TextChangedEventHandler TextChanged;

        public string Text
        {
            get { return text; }
            set
            {
                if (text == value) return;
                text = value;
                if (TextChanged != null) TextChanged(this, new TextChangedEventArgs());
            }
        }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void PerformClick()
        {
            if (Click != null) Click(this, new RoutedEventArgs());
        }
    }

    public class RadioButton : ContentControl
    {
        bool? isChecked = false;

        public string GroupName { get; set; }
        public event RoutedEventHandler Checked;

        /// <summary>
        /// Setting true here leaves the other buttons of the group checked, unlike Silverlight,
        /// which unchecks them.
        /// </summary>
        public bool? IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                if (value == true && Checked != null) Checked(this, new RoutedEventArgs());
            }
        }
    }

    public class TextChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    /// <summary>
    /// Unlike Silverlight's, these args carry no AddedItems or RemovedItems, so a handler learns
    /// the new choice only from SelectedItem.
    /// </summary>
    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
