// Stand-in for the user at the Silverlight plug-in: the host and the tests find elements by x:Name on the screen
// (Application.RootVisual and open ChildWindows), click, type, select, and print the visible screen as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace System.Windows.Automation
{
    public static class UIDriver
    {
        /// <summary>Why the last Click/Type/Select failed.</summary>
        public static string LastError { get; private set; }

        #region finding
        /// <summary>What is on screen: the root visual, then the open ChildWindows (topmost last).</summary>
        public static IEnumerable<UIElement> Roots()
        {
            if (Application.Current != null && Application.Current.RootVisual != null) yield return Application.Current.RootVisual;
            foreach (var w in ChildWindow.OpenWindows) yield return w;
        }

        /// <summary>An element and every element under it.</summary>
        public static IEnumerable<UIElement> Descendants(UIElement root)
        {
            yield return root;
            foreach (var c in root.LogicalChildren.ToList())
                foreach (var d in Descendants(c)) yield return d;
        }

        static IEnumerable<UIElement> Visible(UIElement e)
        {
            if (e.Visibility != Visibility.Visible) yield break;
            yield return e;
            foreach (var c in e.LogicalChildren.ToList())
                foreach (var d in Visible(c)) yield return d;
        }

        /// <summary>The visible element of this x:Name, searched in the topmost open ChildWindow first, then down to the root visual; null if none.</summary>
        public static FrameworkElement Find(string name)
        {
            foreach (var root in Roots().Reverse())
            {
                var found = Visible(root).OfType<FrameworkElement>().FirstOrDefault(e => e.Name == name);
                if (found != null) return found;
            }
            return null;
        }

        static T Find<T>(string name, string what) where T : class
        {
            var e = Find(name);
            if (e == null) { LastError = "No visible element named " + name; return null; }
            if (!(e is T)) { LastError = name + " is a " + e.GetType().Name + ", not " + what; return null; }
            if (e is Control c && !c.IsEnabled) { LastError = name + " is disabled"; return null; }
            return e as T;
        }
        #endregion

        #region actions
        /// <summary>Clicks a button or check box; false (see LastError) when it is missing or disabled.</summary>
        public static bool Click(string name)
        {
            var b = Find<ButtonBase>(name, "a button");
            if (b == null) return false;
            if (b.Command != null && !b.Command.CanExecute(b.CommandParameter)) { LastError = name + " is disabled (its command cannot execute)"; return false; }
            b.RaiseClick();
            return true;
        }

        /// <summary>Types text into a text box: sets Text, raises KeyUp and writes two-way bindings back.</summary>
        public static bool Type(string name, string text)
        {
            var tb = Find<TextBox>(name, "a text box");
            if (tb == null) return false;
            if (tb.IsReadOnly) { LastError = name + " is read-only"; return false; }
            tb.Text = text;
            // Text is set in one step and only a single KeyUp with Key.Unknown follows, whereas
            // real typing in Silverlight raises KeyDown and KeyUp for each key as the text
            // changes.
            tb.RaiseKeyUp(new Input.KeyEventArgs(Input.Key.Unknown));
            var be = tb.GetBindingExpression(TextBox.TextProperty);
            // The source is written at once here, whereas a real Silverlight TextBox updates a
            // two-way Text binding only when it loses focus, by default.
            if (be != null && be.ParentBinding.Mode == BindingMode.TwoWay) be.UpdateSource();
            return true;
        }

        /// <summary>Selects an item of a ComboBox/ListBox (or a DataGrid row) by index or by its display text.</summary>
        public static bool Select(string name, string indexOrText)
        {
            var e = Find<Control>(name, "a list");
            if (e == null) return false;
            IList items = e is Selector s ? (IList)s.Items : e is DataGrid g && g.ItemsSource != null ? g.ItemsSource.Cast<object>().ToList() : null;
            if (items == null) { LastError = name + " is not a list"; return false; }
            Func<object, string> text = o => e is Selector sel ? sel.GetDisplayText(o) : RowText((DataGrid)e, o);
            int index;
            if (!int.TryParse(indexOrText, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
            {
                index = items.Cast<object>().ToList().FindIndex(o => text(o) == indexOrText);
                if (index < 0) index = items.Cast<object>().ToList().FindIndex(o => text(o).StartsWith(indexOrText, StringComparison.OrdinalIgnoreCase));
            }
            if (index < 0 || index >= items.Count) { LastError = name + " has no item " + indexOrText; return false; }
            if (e is Selector sl) sl.SelectedIndex = index;
            else ((DataGrid)e).SelectedItem = items[index];
            return true;
        }
        #endregion

        #region screen print
        /// <summary>The visible screen as text: one line per element (type, x:Name, texts, states), indented by depth.</summary>
        public static string Dump()
        {
            var sb = new StringBuilder();
            foreach (var root in Roots()) Print(sb, root, 0);
            return sb.ToString();
        }

        static void Print(StringBuilder sb, UIElement e, int depth)
        {
            if (e.Visibility != Visibility.Visible) return;
            var fe = e as FrameworkElement;
            string name = fe == null || string.IsNullOrEmpty(fe.Name) ? "" : " " + fe.Name;
            string custom = e.DescribeForHost();
            if (custom != null)
            {
                Line(sb, depth, e.GetType().Name + name + ": " + custom);
                return;
            }
            string detail = Detail(e);
            bool container = depth > 0 && detail == null && name.Length == 0 && (e is Panel || e is Border || e is UserControl || e.GetType() == typeof(ContentControl));
            if (!container) Line(sb, depth, e.GetType().Name + name + (detail == null ? "" : " " + detail));
            if (e is DataGrid grid) { PrintRows(sb, grid, depth + 1); return; }
            if (e is ButtonBase || e is Selector) return;
            foreach (var c in e.LogicalChildren.ToList()) Print(sb, c, container ? depth : depth + 1);
        }

        static void Line(StringBuilder sb, int depth, string text)
        {
            sb.Append(' ', depth * 2).Append(text).Append('\n');
        }

        static string Detail(UIElement e)
        {
            var parts = new List<string>();
            if (e is ChildWindow w) parts.Add("title=" + Quote(Convert.ToString(w.Title, CultureInfo.CurrentCulture)));
            if (e is ToggleButton t) parts.Add(t.IsChecked == true ? "[x]" : t.IsChecked == false ? "[ ]" : "[-]");
            if (e is ButtonBase b) parts.Add(Quote(ContentText(b.Content)));
            else if (e is ContentControl cc && cc.Content != null && !(cc.Content is UIElement) && !(e is ChildWindow)) parts.Add(Quote(ContentText(cc.Content)));
            if (e is TextBlock tb) parts.Add(Quote(tb.Text));
            if (e is TextBox tx) parts.Add("[" + tx.Text + "]" + (tx.IsReadOnly ? " read-only" : ""));
            if (e is Selector s) parts.Add("selected=" + (s.SelectedItem == null ? "none" : Quote(s.GetDisplayText(s.SelectedItem))));
            if (e is ItemsControl ic && (e is Selector || !ic.Items.OfType<UIElement>().Any()))
            {
                var items = ic.Items.Take(30).Select(ic.GetDisplayText).ToList();
                parts.Add("items(" + ic.Items.Count + ")=[" + string.Join(", ", items) + (ic.Items.Count > 30 ? ", ..." : "") + "]");
            }
            if (e is Control c && !c.IsEnabled) parts.Add("(disabled)");
            return parts.Count == 0 ? null : string.Join(" ", parts);
        }

        static string ContentText(object content)
        {
            if (content is UIElement u)
                return string.Join(" ", Descendants(u).Select(d => d is TextBlock tb ? tb.Text : d is ContentControl cc && !(cc.Content is UIElement) ? Convert.ToString(cc.Content, CultureInfo.CurrentCulture) : null).Where(x => !string.IsNullOrEmpty(x)));
            return Convert.ToString(content, CultureInfo.CurrentCulture) ?? "";
        }

        static string Quote(string s) { return "\"" + s + "\""; }

        static void PrintRows(StringBuilder sb, DataGrid grid, int depth)
        {
            var cols = grid.EffectiveColumns();
            Line(sb, depth, "| " + string.Join(" | ", cols.Select(c => ContentText(c.Header))) + " |");
            if (grid.ItemsSource == null) return;
            foreach (var item in grid.ItemsSource)
                Line(sb, depth, (item == grid.SelectedItem ? "> " : "| ") + RowText(grid, item) + " |");
        }

        static string RowText(DataGrid grid, object item)
        {
            return string.Join(" | ", grid.EffectiveColumns().Select(c => c.GetCellText(item)));
        }
        #endregion
    }
}
