// Stand-in for the XAML parser of the Silverlight runtime, which no registry serves: builds a .xaml
// resource onto its component, creating only the element types that the stand-in has.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // The markup of a resource such as "/PhoneAppLLS;component/MainPage.xaml", or null.
        internal static XElement Read(Assembly assembly, string resource)
        {
            using (Stream stream = assembly.GetManifestResourceStream(resource))
            {
                return stream == null ? null : XElement.Load(stream);
            }
        }

        internal static Type ClassOf(Assembly assembly, XElement markup)
        {
            return assembly.GetType((string)markup.Attribute(X + "Class"), true);
        }

        // Sets the element's plain attributes on target, hooks its events to the component's
        // methods, assigns x:Name to the component's field and adds the children.
        internal static void Build(object target, XElement element, object component)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (attribute.Name == X + "Name")
                {
                    FieldInfo field = component.GetType().GetField(attribute.Value, AnyInstance);
                    if (field != null) field.SetValue(component, target);
                    if (target is FrameworkElement) ((FrameworkElement)target).Name = attribute.Value;
                }
                else if (attribute.Name.Namespace != XNamespace.None || name.Contains('.') || attribute.Value.StartsWith("{"))
                {
                    continue;
                }
                else if (type.GetEvent(name) != null)
                {
                    EventInfo info = type.GetEvent(name);
                    MethodInfo handler = component.GetType().GetMethod(attribute.Value, AnyInstance);
                    info.AddEventHandler(target, Delegate.CreateDelegate(info.EventHandlerType, component, handler));
                }
                else if (type.GetProperty(name) != null)
                {
                    PropertyInfo property = type.GetProperty(name);
                    property.SetValue(target, Convert(attribute.Value, property.PropertyType));
                }
            }

            foreach (XElement child in element.Elements())
            {
                // A property element such as ApplicationBar.MenuItems or Resources fills or sets that property.
                bool isProperty = child.Name.LocalName.Contains('.');
                PropertyInfo property = isProperty
                    ? type.GetProperty(child.Name.LocalName.Split('.').Last())
                    : new[] { "Children", "Buttons", "Content" }.Select(n => type.GetProperty(n)).FirstOrDefault(p => p != null);
                if (property == null) continue;

                foreach (XElement item in isProperty ? child.Elements() : new[] { child })
                {
                    object value = Create(item, component);
                    if (value == null) continue;
                    object current = property.GetValue(target);
                    if (current is IList) ((IList)current).Add(value);
                    else if (current is IDictionary) ((IDictionary)current)[(string)item.Attribute(X + "Key")] = value;
                    else property.SetValue(target, value);
                }
            }
        }

        // An element of the default xmlns is looked up in System.Windows.Controls, then in
        // System.Windows; one of xmlns "clr-namespace:N;..." in N. Unknown types give null.
        static object Create(XElement element, object component)
        {
            string xmlns = element.Name.NamespaceName;
            string[] namespaces = xmlns.StartsWith("clr-namespace:")
                ? new[] { xmlns.Substring("clr-namespace:".Length).Split(';')[0] }
                : new[] { "System.Windows.Controls", "System.Windows" };
            Type type = namespaces.Select(n => typeof(XamlLoader).Assembly.GetType(n + "." + element.Name.LocalName)).FirstOrDefault(t => t != null);
            if (type == null) return null;

            object target = Activator.CreateInstance(type);
            if (target is DataTemplate) ((DataTemplate)target).Markup = element;
            else Build(target, element, component);
            return target;
        }

        static object Convert(string value, Type type)
        {
            if (type == typeof(string) || type == typeof(object)) return value;
            if (type == typeof(Uri)) return new Uri(value, UriKind.RelativeOrAbsolute);
            return System.Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }
    }
}
