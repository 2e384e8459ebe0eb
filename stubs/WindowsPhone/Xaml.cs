// Stand-in for the phone: builds the element tree of a XAML file into its component at run time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;

namespace WindowsPhone
{
    static class Xaml
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        internal static void Load(object component, Stream stream)
        {
            Dictionary<string, object> names = new Dictionary<string, object>();
            Build(XElement.Load(stream), component, component, names);
            if (component is FrameworkElement root)
                root.Names = names;
        }

        static object Build(XElement x, object o, object component, Dictionary<string, object> names)
        {
            string ns = x.Name.NamespaceName.StartsWith("clr-namespace:") ? x.Name.NamespaceName.Substring(14).Split(';')[0] : "System.Windows.Controls";
            o = o ?? Activator.CreateInstance(typeof(Xaml).Assembly.GetType(ns + "." + x.Name.LocalName));
            Type type = o.GetType();
            // Handlers are wired first, so that IsChecked="True" raises Checked, as on the phone.
            foreach (XAttribute a in x.Attributes().OrderBy(a => type.GetEvent(a.Name.LocalName) == null))
            {
                EventInfo ev = type.GetEvent(a.Name.LocalName);
                PropertyInfo property = type.GetProperty(a.Name.LocalName);
                if (a.Name == X + "Name")
                {
                    names[a.Value] = o;
                    if (o is FrameworkElement element)
                        element.Name = a.Value;
                }
                else if (a.Name.Namespace != XNamespace.None)
                    continue;
                else if (ev != null)
                    ev.AddEventHandler(o, Delegate.CreateDelegate(ev.EventHandlerType, component, a.Value));
                else if (property != null && property.CanWrite && !a.Value.StartsWith("{"))
                {
                    // Values in braces, such as bindings and resource lookups, were passed over
                    // above and stay unset, unlike on the phone.
                    Type t = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    property.SetValue(o, t == typeof(Uri) ? new Uri(a.Value, UriKind.RelativeOrAbsolute) : Convert.ChangeType(a.Value, t, CultureInfo.InvariantCulture));
                }
            }
            foreach (XElement c in x.Elements())
            {
                string[] parts = c.Name.LocalName.Split('.');
                if (parts.Length == 1)
                {
                    object child = Build(c, null, component, names);
                    if (new[] { "Children", "Items", "Buttons" }.Select(n => type.GetProperty(n)?.GetValue(o)).FirstOrDefault(l => l != null) is IList items)
                        items.Add(child);
                    else
                        type.GetProperty("Content").SetValue(o, child);
                    if (child is FrameworkElement element)
                        element.Parent = o;
                    continue;
                }
                PropertyInfo property = type.GetProperty(parts[1]);
                if (property == null)
                    continue;
                // A data template keeps only the paths of its {Binding} attributes, which Host
                // prints per row, and builds no elements.
                if (property.PropertyType == typeof(DataTemplate))
                    property.SetValue(o, new DataTemplate { Paths = c.Descendants().Attributes().Select(a => a.Value).Where(v => v.StartsWith("{Binding ")).Select(v => v.Substring(9).TrimEnd('}')).ToList() });
                else if (property.GetValue(o) is IList list)
                    foreach (XElement item in c.Elements())
                        list.Add(Build(item, null, component, names));
                else
                    property.SetValue(o, Build(c.Elements().First(), null, component, names));
            }
            return o;
        }
    }
}
