// Stand-in for Silverlight's data binding (System.Windows.Data in System.Windows.dll and the SDK's PagedCollectionView,
// System.ComponentModel.SortDescription): path bindings on element properties, DataContext inheritance, one-way updates
// from INotifyPropertyChanged, two-way write-back, converters, and a sorted collection view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;

namespace System.Windows.Data
{
    public enum BindingMode { OneWay, OneTime, TwoWay }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public class Binding
    {
        public Binding() { }
        public Binding(string path) { Path = new PropertyPath(path); }

        public PropertyPath Path { get; set; }
        public BindingMode Mode { get; set; } = BindingMode.OneWay;
        public IValueConverter Converter { get; set; }
        public object Source { get; set; }
        public string ElementName { get; set; }
    }

    /// <summary>A binding in force between an element's property and its source path.</summary>
    public class BindingExpression
    {
        readonly FrameworkElement target;
        readonly List<Action> unsubscribe = new List<Action>();
        object leafOwner;
        string leafStep;
        bool updatingTarget;

        internal BindingExpression(FrameworkElement target, string propertyName, Binding binding)
        {
            this.target = target;
            PropertyName = propertyName;
            ParentBinding = binding;
            target.ValueChanged += OnTargetValueChanged;
        }

        public Binding ParentBinding { get; private set; }
        internal string PropertyName { get; private set; }

        void OnTargetValueChanged(DependencyObject o, string name)
        {
            // Every change of the target property writes straight back to the source here, since
            // there is no UpdateSourceTrigger. In Silverlight a TwoWay binding on TextBox.Text
            // waits by default until the box loses focus.
            if (name == PropertyName && !updatingTarget && ParentBinding.Mode == BindingMode.TwoWay) UpdateSource();
        }

        internal void Detach()
        {
            target.ValueChanged -= OnTargetValueChanged;
            Unsubscribe();
        }

        void Unsubscribe()
        {
            foreach (var u in unsubscribe) u();
            unsubscribe.Clear();
        }

        object Source()
        {
            if (ParentBinding.Source != null) return ParentBinding.Source;
            if (ParentBinding.ElementName != null) return target.FindName(ParentBinding.ElementName);
            if (PropertyName == "DataContext") return target.Parent == null ? null : target.Parent.DataContext;
            return target.DataContext;
        }

        /// <summary>Reads the source path again and sets the target property.</summary>
        internal void Refresh()
        {
            Unsubscribe();
            object value = Source();
            leafOwner = null;
            leafStep = null;
            var steps = PathSteps(ParentBinding.Path == null ? null : ParentBinding.Path.Path);
            int i = 0;
            for (; i < steps.Count && value != null; i++)
            {
                if (ParentBinding.Mode != BindingMode.OneTime) Subscribe(value, steps[i]);
                leafOwner = value;
                leafStep = steps[i];
                value = GetStep(value, steps[i]);
            }
            if (i < steps.Count) leafOwner = null;
            SetTarget(value);
        }

        void Subscribe(object o, string step)
        {
            if (o is INotifyPropertyChanged npc && !step.StartsWith("["))
            {
                PropertyChangedEventHandler h = (s, e) => { if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == step) Refresh(); };
                npc.PropertyChanged += h;
                unsubscribe.Add(() => npc.PropertyChanged -= h);
            }
            if (o is DependencyObject d && !step.StartsWith("["))
            {
                Action<DependencyObject, string> h = (s, name) => { if (name == step) Refresh(); };
                d.ValueChanged += h;
                unsubscribe.Add(() => d.ValueChanged -= h);
            }
            if (o is INotifyCollectionChanged ncc && step.StartsWith("["))
            {
                NotifyCollectionChangedEventHandler h = (s, e) => Refresh();
                ncc.CollectionChanged += h;
                unsubscribe.Add(() => ncc.CollectionChanged -= h);
            }
        }

        void SetTarget(object value)
        {
            Type targetType = TargetType();
            if (ParentBinding.Converter != null)
                value = ParentBinding.Converter.Convert(value, targetType, null, CultureInfo.CurrentCulture);
            object converted;
            if (!XamlLoader.TryConvert(value, targetType, out converted)) return;
            updatingTarget = true;
            try { XamlLoader.SetMember(target, PropertyName, converted); }
            finally { updatingTarget = false; }
        }

        Type TargetType()
        {
            var p = target.GetType().GetProperty(PropertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
            if (p != null) return p.PropertyType;
            var dp = DependencyProperty.Find(target.GetType(), PropertyName);
            return dp == null ? typeof(object) : dp.PropertyType;
        }

        /// <summary>Writes the target's value back to the source (converted to the source's type; a failed conversion leaves the source unchanged).</summary>
        public void UpdateSource()
        {
            if (leafOwner == null || leafStep == null) return;
            object value = XamlLoader.GetMember(target, PropertyName);
            Type sourceType;
            PropertyInfo prop = null;
            if (leafStep.StartsWith("["))
                sourceType = typeof(object);
            else
            {
                prop = leafOwner.GetType().GetProperty(leafStep, BindingFlags.Public | BindingFlags.Instance);
                if (prop == null || !prop.CanWrite) return;
                sourceType = prop.PropertyType;
            }
            try
            {
                if (ParentBinding.Converter != null)
                    value = ParentBinding.Converter.ConvertBack(value, sourceType, null, CultureInfo.CurrentCulture);
            }
            catch (Exception) { return; }
            object converted;
            if (!XamlLoader.TryConvert(value, sourceType, out converted)) return;
            if (prop != null)
            {
                if (!Equals(prop.GetValue(leafOwner), converted)) prop.SetValue(leafOwner, converted);
            }
            else if (leafOwner is IList list && int.TryParse(leafStep.Trim('[', ']'), out int i) && i < list.Count)
                list[i] = converted;
        }

        #region path
        /// <summary>Splits "a.b[2].c" into the steps "a", "b", "[2]", "c"; "" and "." give no step.</summary>
        internal static List<string> PathSteps(string path)
        {
            var steps = new List<string>();
            if (string.IsNullOrWhiteSpace(path) || path.Trim() == ".") return steps;
            foreach (var part in path.Trim().Split('.'))
            {
                string p = part.Trim();
                int b = p.IndexOf('[');
                if (b < 0) { if (p.Length > 0) steps.Add(p); continue; }
                if (b > 0) steps.Add(p.Substring(0, b));
                while (b >= 0)
                {
                    int e = p.IndexOf(']', b);
                    steps.Add(p.Substring(b, e - b + 1));
                    b = p.IndexOf('[', e);
                }
            }
            return steps;
        }

        internal static object GetStep(object o, string step)
        {
            if (o == null) return null;
            if (step.StartsWith("["))
            {
                string key = step.Substring(1, step.Length - 2).Trim();
                if (o is IList list && int.TryParse(key, out int i)) return i >= 0 && i < list.Count ? list[i] : null;
                if (o is IDictionary dict) return dict.Contains(key) ? dict[key] : null;
                var indexer = o.GetType().GetProperties().FirstOrDefault(p => p.GetIndexParameters().Length == 1);
                if (indexer == null) return null;
                object arg;
                if (!XamlLoader.TryConvert(key, indexer.GetIndexParameters()[0].ParameterType, out arg)) return null;
                try { return indexer.GetValue(o, new[] { arg }); } catch (TargetInvocationException) { return null; }
            }
            var prop = o.GetType().GetProperty(step, BindingFlags.Public | BindingFlags.Instance);
            if (prop != null && prop.GetIndexParameters().Length == 0) return prop.GetValue(o);
            // Public fields are read as path steps in this stub, while Silverlight bindings
            // resolve only properties.
            var field = o.GetType().GetField(step, BindingFlags.Public | BindingFlags.Instance);
            return field == null ? null : field.GetValue(o);
        }

        /// <summary>The value at a property path of an object (DisplayMemberPath, DataGrid cells, sorting).</summary>
        public static object Evaluate(object o, string path)
        {
            foreach (var step in PathSteps(path)) o = GetStep(o, step);
            return o;
        }
        #endregion
    }

    /// <summary>A view over a collection, sorted by its SortDescriptions; follows the source's changes.</summary>
    public class PagedCollectionView : IEnumerable, INotifyCollectionChanged
    {
        readonly IEnumerable source;
        List<object> view = new List<object>();

        public PagedCollectionView(IEnumerable source)
        {
            this.source = source;
            SortDescriptions = new SortDescriptionCollection();
            SortDescriptions.CollectionChanged += (s, e) => Refresh();
            if (source is INotifyCollectionChanged ncc) ncc.CollectionChanged += (s, e) => Refresh();
            Build();
        }

        public SortDescriptionCollection SortDescriptions { get; private set; }
        public int Count { get { return view.Count; } }
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public void Refresh()
        {
            Build();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Only sorting is applied here, so the view holds every source item. Silverlight's
        /// PagedCollectionView also filters, groups and pages.
        /// </summary>
        void Build()
        {
            IEnumerable<object> items = source.Cast<object>();
            IOrderedEnumerable<object> sorted = null;
            foreach (var sd in SortDescriptions)
            {
                string path = sd.PropertyName;
                Func<object, object> key = o => BindingExpression.Evaluate(o, path);
                bool desc = sd.Direction == ListSortDirection.Descending;
                if (sorted == null) sorted = desc ? items.OrderByDescending(key, ValueComparer.Instance) : items.OrderBy(key, ValueComparer.Instance);
                else sorted = desc ? sorted.ThenByDescending(key, ValueComparer.Instance) : sorted.ThenBy(key, ValueComparer.Instance);
            }
            view = (sorted ?? items).ToList();
        }

        public IEnumerator GetEnumerator() { return view.GetEnumerator(); }

        sealed class ValueComparer : IComparer<object>
        {
            public static readonly ValueComparer Instance = new ValueComparer();
            public int Compare(object a, object b)
            {
                if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
                if (a.GetType() == b.GetType() && a is IComparable ca) return ca.CompareTo(b);
                if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
                return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
            }
            static bool IsNumber(object o) { return o is int || o is long || o is double || o is float || o is decimal || o is short || o is byte || o is uint || o is ulong; }
        }
    }
}

namespace System.ComponentModel
{
    public struct SortDescription
    {
        public SortDescription(string propertyName, ListSortDirection direction) : this()
        {
            PropertyName = propertyName;
            Direction = direction;
        }
        public string PropertyName { get; set; }
        public ListSortDirection Direction { get; set; }
    }

    public class SortDescriptionCollection : ObservableCollection<SortDescription>
    {
    }
}
