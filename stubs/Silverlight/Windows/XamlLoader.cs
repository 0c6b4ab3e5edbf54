// Stand-in for Silverlight's XAML parser (Application.LoadComponent): builds the tree of stand-in objects from a XAML
// document onto a component: attributes with type conversion, property elements, content, attached properties, x:Name,
// x:Key, event handlers on the component, {Binding ...}, {StaticResource ...} and {x:Null}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }
    }

    internal static class XamlLoader
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly string[] PresentationNamespaces = { "System.Windows", "System.Windows.Controls", "System.Windows.Controls.Primitives",
            "System.Windows.Media", "System.Windows.Documents", "System.Windows.Media.Imaging", "System.Windows.Data",
            "System.Windows.Media.Animation" };
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        sealed class Context
        {
            public object Component;
            public readonly List<object> Stack = new List<object>();
        }

        #region loading
        /// <summary>Applies the root element of a XAML document to the component, building everything under it.</summary>
        public static void Load(object component, XElement root)
        {
            foreach (var name in component.GetType().Assembly.GetReferencedAssemblies())
            {
                try { Assembly.Load(name); } catch (Exception) { }
            }
            var ctx = new Context { Component = component };
            ctx.Stack.Add(component);
            Fill(component, root, ctx);
        }

        static object Build(XElement el, Context ctx)
        {
            Type type = ResolveType(el.Name.Namespace, el.Name.LocalName);
            if (type == null) throw new XamlParseException("Unknown XAML element type " + el.Name);
            object obj = Activator.CreateInstance(type);
            ctx.Stack.Add(obj);
            Fill(obj, el, ctx);
            ctx.Stack.RemoveAt(ctx.Stack.Count - 1);
            return obj;
        }

        static void Fill(object obj, XElement el, Context ctx)
        {
            foreach (var attr in el.Attributes())
            {
                if (attr.IsNamespaceDeclaration) continue;
                XNamespace ns = attr.Name.Namespace;
                string name = attr.Name.LocalName;
                if (ns == X)
                {
                    // x:Name only copies the text into the object's own string Name property when
                    // it has one. Unlike Silverlight, nothing is registered in a name scope. Other
                    // x: attributes such as x:Class or x:Uid are skipped without effect.
                    if (name == "Name" && MemberType(obj.GetType(), "Name") == typeof(string)) SetMember(obj, "Name", attr.Value);
                    continue;
                }
                int dot = name.IndexOf('.');
                if (dot > 0)
                {
                    Type owner = ResolveType(ns == XNamespace.None ? el.GetDefaultNamespace() : ns, name.Substring(0, dot));
                    if (owner == null) throw new XamlParseException("Unknown type of attached property " + name);
                    string prop = name.Substring(dot + 1);
                    SetAttached(obj, owner, prop, AttributeValue(attr.Value, AttachedType(owner, prop), ctx));
                    continue;
                }
                if (ns != XNamespace.None) continue;
                var evt = obj.GetType().GetEvent(name);
                if (evt != null)
                {
                    AddHandler(obj, evt, attr.Value, ctx.Component);
                    continue;
                }
                Type memberType = MemberType(obj.GetType(), name);
                if (memberType == null) throw new XamlParseException("Unknown member " + name + " on " + obj.GetType().Name);
                object value = AttributeValue(attr.Value, memberType, ctx);
                if (value is Binding binding && !typeof(Binding).IsAssignableFrom(memberType))
                {
                    if (obj is FrameworkElement fe) fe.SetBinding(name, binding);
                    continue;
                }
                SetConverted(obj, name, value, memberType);
            }

            foreach (var node in el.Nodes())
            {
                if (node is XText text)
                {
                    if (!string.IsNullOrWhiteSpace(text.Value)) AddContent(obj, text.Value.Trim(), null);
                    continue;
                }
                if (!(node is XElement child)) continue;
                string local = child.Name.LocalName;
                int dot = local.IndexOf('.');
                if (dot < 0)
                {
                    AddContent(obj, Build(child, ctx), (string)child.Attribute(X + "Key"));
                    continue;
                }
                string prop = local.Substring(dot + 1);
                var items = child.Elements().Select(c => new KeyValuePair<string, object>((string)c.Attribute(X + "Key"), Build(c, ctx))).ToList();
                if (!child.HasElements && !string.IsNullOrWhiteSpace(child.Value)) items.Add(new KeyValuePair<string, object>(null, child.Value.Trim()));
                Type memberType = MemberType(obj.GetType(), prop);
                if (memberType == null)
                {
                    Type owner = ResolveType(child.Name.Namespace, local.Substring(0, dot));
                    if (owner == null || items.Count != 1) throw new XamlParseException("Unknown property element " + local);
                    SetAttached(obj, owner, prop, items[0].Value);
                    continue;
                }
                object existing = GetMember(obj, prop);
                if (items.Count == 1 && memberType.IsInstanceOfType(items[0].Value) && !(existing is IList) && !(existing is IDictionary))
                    SetConverted(obj, prop, items[0].Value, memberType);
                else if (existing is IDictionary dict && !(items.Count == 1 && items[0].Value is IDictionary))
                    foreach (var kv in items) dict[Key(kv)] = kv.Value;
                else if (existing is IList list && !(items.Count == 1 && memberType.IsInstanceOfType(items[0].Value) && items[0].Value is IList))
                    foreach (var kv in items) list.Add(kv.Value);
                else if (items.Count == 1)
                    SetConverted(obj, prop, items[0].Value, memberType);
                else
                    throw new XamlParseException("Property element " + local + " takes one value");
            }
        }

        static object Key(KeyValuePair<string, object> kv)
        {
            if (kv.Key != null) return kv.Key;
            throw new XamlParseException("A resource has no x:Key: " + kv.Value);
        }

        static void AddContent(object obj, object item, string key)
        {
            if (obj is IDictionary dict)
            {
                dict[Key(new KeyValuePair<string, object>(key, item))] = item;
                return;
            }
            var cp = (ContentPropertyAttribute)Attribute.GetCustomAttribute(obj.GetType(), typeof(ContentPropertyAttribute), true);
            if (cp == null)
            {
                if (obj is IList l) { l.Add(item); return; }
                throw new XamlParseException(obj.GetType().Name + " takes no content");
            }
            object existing = GetMember(obj, cp.Name);
            if (existing is IList list && !(existing is string)) list.Add(item);
            else SetConverted(obj, cp.Name, item, MemberType(obj.GetType(), cp.Name));
        }

        static void AddHandler(object obj, EventInfo evt, string methodName, object component)
        {
            MethodInfo method = null;
            for (Type t = component.GetType(); t != null && method == null; t = t.BaseType)
                method = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == 2);
            if (method == null) throw new XamlParseException("No handler method " + methodName + " on " + component.GetType().Name);
            evt.AddEventHandler(obj, Delegate.CreateDelegate(evt.EventHandlerType, component, method));
        }

        static object AttributeValue(string text, Type type, Context ctx)
        {
            if (text.StartsWith("{}")) return text.Substring(2);
            if (text.StartsWith("{")) return Extension(text, ctx);
            return text;
        }
        #endregion

        #region markup extensions
        static object Extension(string text, Context ctx)
        {
            string body = text.Trim().Substring(1, text.Trim().Length - 2).Trim();
            int sp = body.IndexOfAny(new[] { ' ', '\t', '\r', '\n' });
            string name = sp < 0 ? body : body.Substring(0, sp);
            var positional = new List<string>();
            var named = new Dictionary<string, string>();
            if (sp >= 0)
            {
                foreach (var part in SplitTopLevel(body.Substring(sp + 1)))
                {
                    int eq = IndexOfTopLevel(part, '=');
                    if (eq < 0) positional.Add(Unquote(part));
                    else named[part.Substring(0, eq).Trim()] = Unquote(part.Substring(eq + 1));
                }
            }
            switch (name)
            {
                case "Binding":
                    var b = new Binding(positional.Count > 0 ? positional[0] : null);
                    foreach (var kv in named)
                    {
                        object v = kv.Value.StartsWith("{") ? Extension(kv.Value, ctx) : kv.Value;
                        // Only Path, Mode, Converter, Source and ElementName are applied. Any
                        // other named Binding parameter is dropped without error, for example
                        // ConverterParameter, RelativeSource or StringFormat. Silverlight applies
                        // those parameters.
                        switch (kv.Key)
                        {
                            case "Path": b.Path = new PropertyPath((string)v); break;
                            case "Mode": b.Mode = (BindingMode)Enum.Parse(typeof(BindingMode), (string)v, true); break;
                            case "Converter": b.Converter = (IValueConverter)v; break;
                            case "Source": b.Source = v; break;
                            case "ElementName": b.ElementName = (string)v; break;
                        }
                    }
                    return b;
                case "StaticResource":
                    return FindResource(positional.Count > 0 ? positional[0] : named["ResourceKey"], ctx);
                case "x:Null":
                    return null;
                // TemplateBinding gives null in this stub, so a value-type property ends up with
                // its default instance through TryConvert. Silverlight instead ties the property
                // to the matching property of the templated parent.
                case "TemplateBinding":
                    return null;
                default:
                    throw new XamlParseException("Unknown markup extension " + name);
            }
        }

        static object FindResource(string key, Context ctx)
        {
            for (int i = ctx.Stack.Count - 1; i >= 0; i--)
            {
                ResourceDictionary rd = ctx.Stack[i] is FrameworkElement fe ? fe.Resources : ctx.Stack[i] is Application app ? app.Resources : ctx.Stack[i] as ResourceDictionary;
                if (rd != null && rd.TryGetValue(key, out var v)) return v;
            }
            for (var fe = (ctx.Component as FrameworkElement)?.Parent; fe != null; fe = fe.Parent)
                if (fe.Resources.TryGetValue(key, out var v)) return v;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var r)) return r;
            throw new XamlParseException("StaticResource not found: " + key);
        }

        static List<string> SplitTopLevel(string s)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            bool quote = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\'') quote = !quote;
                else if (!quote && c == '{') depth++;
                else if (!quote && c == '}') depth--;
                else if (!quote && depth == 0 && c == ',') { parts.Add(s.Substring(start, i - start).Trim()); start = i + 1; }
            }
            parts.Add(s.Substring(start).Trim());
            return parts.Where(p => p.Length > 0).ToList();
        }

        static int IndexOfTopLevel(string s, char ch)
        {
            int depth = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '{') depth++;
                else if (s[i] == '}') depth--;
                else if (depth == 0 && s[i] == ch) return i;
            }
            return -1;
        }

        static string Unquote(string s)
        {
            s = s.Trim();
            return s.Length >= 2 && s[0] == '\'' && s[s.Length - 1] == '\'' ? s.Substring(1, s.Length - 2) : s;
        }
        #endregion

        #region types and members
        internal static Type ResolveType(XNamespace ns, string name)
        {
            string key = ns.NamespaceName + "|" + name;
            lock (typeCache)
            {
                if (typeCache.TryGetValue(key, out var cached)) return cached;
            }
            Type found = null;
            string uri = ns.NamespaceName;
            if (uri.StartsWith("clr-namespace:"))
            {
                string[] parts = uri.Substring("clr-namespace:".Length).Split(';');
                found = FindType(parts[0] + "." + name);
                string asm = parts.Skip(1).Where(p => p.StartsWith("assembly=")).Select(p => p.Substring(9)).FirstOrDefault();
                if (found == null && asm != null)
                {
                    try { found = Assembly.Load(asm).GetType(parts[0] + "." + name); } catch (Exception) { }
                }
            }
            else
            {
                foreach (var n in PresentationNamespaces)
                    if ((found = FindType(n + "." + name)) != null) break;
            }
            if (found != null) lock (typeCache) typeCache[key] = found;
            return found;
        }

        static Type FindType(string fullName)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                var t = asm.GetType(fullName);
                if (t != null) return t;
            }
            return null;
        }

        static PropertyInfo FindProperty(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0) return p;
            }
            return null;
        }

        static Type MemberType(Type type, string name)
        {
            var p = FindProperty(type, name);
            if (p != null) return p.PropertyType;
            var dp = DependencyProperty.Find(type, name);
            if (dp != null) return dp.PropertyType;
            var f = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
            return f == null ? null : f.FieldType;
        }

        static Type AttachedType(Type owner, string prop)
        {
            var m = owner.GetMethod("Set" + prop, BindingFlags.Public | BindingFlags.Static);
            if (m != null && m.GetParameters().Length == 2) return m.GetParameters()[1].ParameterType;
            var f = owner.GetField(prop + "Property", BindingFlags.Public | BindingFlags.Static);
            return f != null && f.GetValue(null) is DependencyProperty dp ? dp.PropertyType : typeof(object);
        }

        static void SetAttached(object obj, Type owner, string prop, object value)
        {
            Type type = AttachedType(owner, prop);
            object converted;
            if (!TryConvert(value, type, out converted)) throw new XamlParseException("Cannot convert '" + value + "' to " + type.Name + " for " + owner.Name + "." + prop);
            var m = owner.GetMethod("Set" + prop, BindingFlags.Public | BindingFlags.Static);
            if (m != null && m.GetParameters().Length == 2) { m.Invoke(null, new[] { obj, converted }); return; }
            var f = owner.GetField(prop + "Property", BindingFlags.Public | BindingFlags.Static);
            if (f != null && obj is DependencyObject d) d.SetValue((DependencyProperty)f.GetValue(null), converted);
            else throw new XamlParseException("Unknown attached property " + owner.Name + "." + prop);
        }

        static void SetConverted(object obj, string name, object value, Type type)
        {
            object converted;
            if (!TryConvert(value, type, out converted)) throw new XamlParseException("Cannot convert '" + value + "' to " + type.Name + " for " + obj.GetType().Name + "." + name);
            SetMember(obj, name, converted);
        }

        /// <summary>Sets a CLR property, else a DependencyProperty, else a public field; a value that is not of the member's type is converted.</summary>
        internal static void SetMember(object target, string name, object value)
        {
            var p = FindProperty(target.GetType(), name);
            if (p != null && p.CanWrite)
            {
                object converted;
                if (!TryConvert(value, p.PropertyType, out converted)) throw new XamlParseException("Cannot convert '" + value + "' to " + p.PropertyType.Name + " for " + name);
                p.SetValue(target, converted);
                return;
            }
            var dp = DependencyProperty.Find(target.GetType(), name);
            if (dp != null && target is DependencyObject d)
            {
                object converted;
                if (!TryConvert(value, dp.PropertyType, out converted)) throw new XamlParseException("Cannot convert '" + value + "' to " + dp.PropertyType.Name + " for " + name);
                d.SetValue(dp, converted);
                return;
            }
            var f = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
            if (f != null) { f.SetValue(target, value); return; }
            throw new XamlParseException("Cannot set " + name + " on " + target.GetType().Name);
        }

        internal static object GetMember(object target, string name)
        {
            var p = FindProperty(target.GetType(), name);
            if (p != null && p.CanRead) return p.GetValue(target);
            var dp = DependencyProperty.Find(target.GetType(), name);
            if (dp != null && target is DependencyObject d) return d.GetValue(dp);
            var f = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
            return f == null ? null : f.GetValue(target);
        }
        #endregion

        #region conversion
        /// <summary>Converts a value (often a XAML string or typed text) to a type; false when it cannot.</summary>
        internal static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            if (type == null || type == typeof(object)) return true;
            Type under = Nullable.GetUnderlyingType(type);
            if (value == null)
            {
                if (type.IsValueType && under == null) result = Activator.CreateInstance(type);
                return true;
            }
            if (type.IsInstanceOfType(value)) return true;
            if (under != null)
            {
                if (value is string s0 && s0.Length == 0) { result = null; return true; }
                type = under;
            }
            try
            {
                if (type == typeof(string)) { result = Convert.ToString(value, CultureInfo.CurrentCulture); return true; }
                if (value is string s) { result = FromString(s.Trim(), type); return true; }
                if (type.IsEnum) { result = Enum.ToObject(type, value); return true; }
                if (value is Color c && typeof(Brush).IsAssignableFrom(type)) { result = new SolidColorBrush(c); return true; }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) { result = Convert.ChangeType(value, type, CultureInfo.CurrentCulture); return true; }
            }
            catch (Exception) { }
            result = null;
            return false;
        }

        static object FromString(string s, Type type)
        {
            var inv = CultureInfo.InvariantCulture;
            if (type.IsEnum) return Enum.Parse(type, s, true);
            if (type == typeof(bool)) return bool.Parse(s);
            if (type == typeof(double) || type == typeof(float))
            {
                if (s.Equals("Auto", StringComparison.OrdinalIgnoreCase)) return Convert.ChangeType(double.NaN, type);
                return Convert.ChangeType(double.Parse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture), type);
            }
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(s, type, CultureInfo.CurrentCulture);
            if (type == typeof(Thickness))
            {
                var n = Numbers(s);
                return n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1], n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]);
            }
            // Only the first number is used, for all four corners. Silverlight reads either one
            // value or four, so "1,2,3,4" gives four different corners there but a uniform radius
            // of 1 here.
            if (type == typeof(CornerRadius)) return new CornerRadius(Numbers(s)[0]);
            if (type == typeof(GridLength))
            {
                if (s.Equals("Auto", StringComparison.OrdinalIgnoreCase)) return GridLength.Auto;
                if (s.EndsWith("*")) return new GridLength(s.Length == 1 ? 1 : double.Parse(s.TrimEnd('*'), inv), GridUnitType.Star);
                return new GridLength(double.Parse(s, inv));
            }
            if (type == typeof(Point)) { var n = Numbers(s); return new Point(n[0], n[1]); }
            if (type == typeof(Color)) return ParseColor(s);
            if (typeof(Brush).IsAssignableFrom(type)) return new SolidColorBrush(ParseColor(s));
            if (type == typeof(FontWeight)) return typeof(FontWeights).GetProperty(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase).GetValue(null);
            if (type == typeof(FontFamily)) return new FontFamily(s);
            if (type == typeof(Uri)) return new Uri(s, UriKind.RelativeOrAbsolute);
            if (type == typeof(Type))
            {
                // Any prefix before the colon is dropped, and the name is always looked up in the
                // presentation namespaces. A type written as "local:MyControl" from a
                // clr-namespace is therefore not found here and yields null. Silverlight resolves
                // the prefix to its mapped namespace.
                int colon = s.IndexOf(':');
                return ResolveType("http://schemas.microsoft.com/winfx/2006/xaml/presentation", colon < 0 ? s : s.Substring(colon + 1));
            }
            throw new FormatException("No conversion from string to " + type.Name);
        }

        static double[] Numbers(string s)
        {
            return s.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        }

        internal static Color ParseColor(string s)
        {
            if (s.StartsWith("#"))
            {
                string h = s.Substring(1);
                if (h.Length == 3 || h.Length == 4) h = string.Concat(h.Select(c => new string(c, 2)));
                if (h.Length == 6) h = "FF" + h;
                uint v = uint.Parse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                return Color.FromArgb((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            }
            var known = System.Drawing.Color.FromName(s);
            if (!known.IsKnownColor) throw new FormatException("Unknown colour " + s);
            return Color.FromArgb(known.A, known.R, known.G, known.B);
        }
        #endregion
    }
}
