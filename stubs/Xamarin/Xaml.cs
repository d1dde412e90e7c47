// Stand-in for Xamarin.Forms' XAML loader (as Xamarin.Forms does without XamlC): builds the elements of an
// embedded .xaml at run time, converts attribute values, and wires x:Name fields, resources, bindings and events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly | AttributeTargets.Module)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { XamlCompilationOptions = xamlCompilationOptions; }

        public XamlCompilationOptions XamlCompilationOptions { get; }
    }

    public static class Extensions
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";

        /// <summary>
        /// Scans every embedded .xaml resource and takes the one whose root x:Class equals the
        /// type's full name, throwing if none matches; Xamarin.Forms finds the resource through
        /// XamlResourceIdAttribute instead.
        /// </summary>
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            foreach (string name in callingType.Assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xaml")))
            {
                using (var reader = new StreamReader(callingType.Assembly.GetManifestResourceStream(name)))
                {
                    var root = XDocument.Parse(reader.ReadToEnd()).Root;
                    if ((string)root.Attribute(X + "Class") == callingType.FullName)
                    {
                        new XamlLoader(view).Fill(view, root);
                        return view;
                    }
                }
            }
            throw new FileNotFoundException("No embedded XAML for " + callingType.FullName);
        }
    }

    internal class XamlLoader
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";
        private readonly object root;

        public XamlLoader(object root) { this.root = root; }

        public void Fill(object target, XElement node)
        {
            foreach (var attribute in node.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name.Namespace == X)
                {
                    if (attribute.Name.LocalName == "Name")
                    {
                        root.GetType().GetField(attribute.Value, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.SetValue(root, target);
                        if (target is Element element)
                            element.StyleId = attribute.Value;
                    }
                    continue;
                }
                SetAttribute(target, node, attribute.Name.LocalName, attribute.Value);
            }
            foreach (var child in node.Elements())
            {
                string local = child.Name.LocalName;
                if (local.Contains('.'))
                    SetPropertyElement(target, local.Substring(local.IndexOf('.') + 1), child);
                else
                    AddContent(target, child);
            }
        }

        private object Create(XElement node)
        {
            Type type = ResolveType(node, node.Name);
            if (type == typeof(DataTemplate))
            {
                var content = node.Elements().Single();
                return new DataTemplate(() => Create(content));
            }
            if (!node.HasElements && !string.IsNullOrWhiteSpace(node.Value))
                return XamlConverter.Convert(node.Value.Trim(), type);
            object instance = Activator.CreateInstance(type);
            Fill(instance, node);
            return instance;
        }

        private void AddContent(object target, XElement child)
        {
            object value = Create(child);
            if (target is ResourceDictionary dictionary)
            {
                dictionary.Add((string)child.Attribute(X + "Key"), value);
                return;
            }
            var contentProperty = target.GetType().GetCustomAttribute<ContentPropertyAttribute>(true);
            SetOrAdd(target, target.GetType().GetProperty(contentProperty.Name), value);
        }

        private void SetPropertyElement(object target, string propertyName, XElement node)
        {
            var property = target.GetType().GetProperty(propertyName);
            foreach (var child in node.Elements())
            {
                object value = Create(child);
                if (property.GetValue(target) is ResourceDictionary dictionary && child.Attribute(X + "Key") != null)
                    dictionary.Add((string)child.Attribute(X + "Key"), value);
                else
                    SetOrAdd(target, property, value);
            }
        }

        private static void SetOrAdd(object target, PropertyInfo property, object value)
        {
            if (property.CanWrite && property.PropertyType.IsInstanceOfType(value))
                property.SetValue(target, value);
            else
                ((IList)property.GetValue(target)).Add(value);
        }

        private void SetAttribute(object target, XElement node, string name, string value)
        {
            if (name.Contains('.'))
            {
                string[] parts = name.Split('.');
                var owner = ResolveType(node, XName.Get(parts[0], node.Name.NamespaceName.StartsWith("clr-namespace:") ? "http://xamarin.com/schemas/2014/forms" : node.Name.NamespaceName));
                var setter = owner.GetMethod("Set" + parts[1], BindingFlags.Static | BindingFlags.Public);
                setter.Invoke(null, new[] { target, XamlConverter.Convert(value, setter.GetParameters()[1].ParameterType) });
                return;
            }
            var eventInfo = target.GetType().GetEvent(name);
            if (eventInfo != null)
            {
                var handler = root.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                eventInfo.AddEventHandler(target, Delegate.CreateDelegate(eventInfo.EventHandlerType, root, handler));
                return;
            }
            var property = target.GetType().GetProperty(name);
            if (property == null)
                throw new InvalidOperationException($"{target.GetType().Name} has no property {name}");
            if (value.StartsWith("{Binding"))
            {
                // Only the text before the first comma becomes the path, so {Binding Name,
                // Mode=TwoWay} binds Name and drops the mode, and {Binding} binds ".";
                // Xamarin.Forms also reads Mode, Converter, Source and the rest.
                string path = value.Substring(8).TrimEnd('}').Split(',')[0].Trim();
                ((Element)target).SetBinding(new BindableProperty(name), path == "" ? "." : path);
            }
            else if (value.StartsWith("{StaticResource "))
            {
                property.SetValue(target, XamlConverter.Convert(FindResource(value.Substring(16).TrimEnd('}').Trim()), property.PropertyType));
            }
            else if (property.PropertyType == typeof(Type))
            {
                property.SetValue(target, ResolveType(node, XName.Get(value, "http://xamarin.com/schemas/2014/forms")));
            }
            else
            {
                // Other markup extensions, such as {DynamicResource ...}, reach the converter as
                // plain text here.
                property.SetValue(target, XamlConverter.Convert(value, property.PropertyType));
            }
        }

        /// <summary>
        /// Checks only the root's resources, then the application's, then those of
        /// Application.Current; Xamarin.Forms also searches each parent element between the node
        /// and the root.
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (root is VisualElement element && element.Resources.TryGetValue(key, out value))
                return value;
            if (root is Application application && application.Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }

        private static Type ResolveType(XElement node, XName name)
        {
            string ns = name.NamespaceName;
            // The assembly part after ';' is dropped and every loaded assembly is searched, where
            // Xamarin.Forms loads the named assembly.
            string clr = ns.StartsWith("clr-namespace:") ? ns.Substring(14).Split(';')[0] : "Xamarin.Forms";
            string fullName = clr + "." + name.LocalName;
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null)
                ?? throw new TypeLoadException("Unknown XAML type " + fullName);
        }
    }

    /// <summary>Turns XAML strings and bound values into the property's type.</summary>
    internal static class XamlConverter
    {
        /// <summary>
        /// These sizes are fixed for every control and platform; Xamarin.Forms asks the platform
        /// for each named size.
        /// </summary>
        private static readonly Dictionary<string, double> NamedSizes = new Dictionary<string, double>
        {
            { "Default", 14 }, { "Micro", 10 }, { "Small", 12 }, { "Medium", 17 }, { "Large", 22 }
        };

        public static object Convert(object value, Type type)
        {
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            if (type == typeof(string))
                return value.ToString();
            if (!(value is string text))
                return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            if (type == typeof(double) && NamedSizes.TryGetValue(text, out double size))
                return size;
            if (type.IsPrimitive)
                return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            if (type == typeof(Color) && text.StartsWith("#"))
                return Color.FromHex(text);
            if (type == typeof(Thickness))
            {
                double[] n = text.Split(',').Select(p => double.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                return n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]);
            }
            if (type == typeof(GridLength))
            {
                if (text == "Auto")
                    return GridLength.Auto;
                if (text.EndsWith("*"))
                    return new GridLength(text == "*" ? 1 : double.Parse(text.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
                return new GridLength(double.Parse(text, CultureInfo.InvariantCulture));
            }
            if (type.IsAssignableFrom(typeof(List<string>)))
                return text.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (type == typeof(BindableProperty))
                return new BindableProperty(text);
            var named = type.GetProperty(text, BindingFlags.Static | BindingFlags.Public | BindingFlags.IgnoreCase);
            if (named != null && named.PropertyType == type)
                return named.GetValue(null);
            var implicitOperator = type.GetMethods(BindingFlags.Static | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters()[0].ParameterType == typeof(string));
            if (implicitOperator != null)
                return implicitOperator.Invoke(null, new object[] { text });
            throw new FormatException($"Cannot convert '{text}' to {type.Name}");
        }
    }
}
