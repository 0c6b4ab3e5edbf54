// Stand-in for Silverlight's item controls (ItemsControl, ListBox, ComboBox in System.Windows.dll; the SDK's DataGrid in
// System.Windows.Controls.Data.dll): items from Items or ItemsSource (following INotifyCollectionChanged), selection, columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

namespace System.Windows.Controls
{
    public class ItemCollection : ObservableCollection<object> { }

    [ContentProperty("Items")]
    public class ItemsControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ItemsControl));
        bool syncing;

        public ItemsControl()
        {
            Items = new ItemCollection();
            Items.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null) foreach (var o in e.OldItems) Orphan(this, o);
                if (e.NewItems != null) foreach (var o in e.NewItems) Adopt(this, o);
                if (!syncing) OnItemsChanged();
            };
        }

        public ItemCollection Items { get; private set; }
        public IEnumerable ItemsSource { get { return (IEnumerable)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
        public string DisplayMemberPath { get; set; }
        public override IEnumerable<UIElement> LogicalChildren { get { return Items.OfType<UIElement>(); } }

        /// <summary>The text the user sees for an item: its content, its DisplayMemberPath value, or its ToString().</summary>
        public string GetDisplayText(object item)
        {
            if (item is ContentControl cc) item = cc.Content;
            else if (item is TextBlock tb) item = tb.Text;
            else if (!string.IsNullOrEmpty(DisplayMemberPath)) item = BindingExpression.Evaluate(item, DisplayMemberPath);
            return item == null ? "" : Convert.ToString(item, CultureInfo.CurrentCulture);
        }

        protected virtual void OnItemsChanged() { }

        protected override void OnPropertyChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnPropertyChanged(dp, oldValue, newValue);
            if (dp != ItemsSourceProperty) return;
            if (oldValue is INotifyCollectionChanged o) o.CollectionChanged -= OnSourceChanged;
            if (newValue is INotifyCollectionChanged n) n.CollectionChanged += OnSourceChanged;
            OnSourceChanged(this, null);
        }

        void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (syncing) return;
            syncing = true;
            try
            {
                // Items are cleared and refilled from ItemsSource in this stub, so entries added
                // to Items by hand are dropped. Silverlight instead throws when ItemsSource is set
                // while Items already holds entries of its own.
                Items.Clear();
                if (ItemsSource != null) foreach (var item in ItemsSource.Cast<object>().ToList()) Items.Add(item);
            }
            finally { syncing = false; }
            OnItemsChanged();
        }
    }

    public class ListBoxItem : ContentControl { }
    public class ComboBoxItem : ListBoxItem { }

    public class ListBox : Selector { }

    public class ComboBox : Selector { }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems) { RemovedItems = removedItems; AddedItems = addedItems; }
        public IList AddedItems { get; private set; }
        public IList RemovedItems { get; private set; }
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    #region DataGrid
    public struct DataGridLength
    {
        public DataGridLength(double value) : this() { Value = value; }
        public double Value { get; private set; }
        public bool IsAuto { get; private set; }
        public bool IsStar { get; private set; }
        public static DataGridLength Auto { get { return new DataGridLength(1) { IsAuto = true }; } }

        public static DataGridLength Parse(string s)
        {
            if (s.Equals("Auto", StringComparison.OrdinalIgnoreCase)) return Auto;
            if (s.EndsWith("*")) return new DataGridLength(s.Length == 1 ? 1 : double.Parse(s.TrimEnd('*'), CultureInfo.InvariantCulture)) { IsStar = true };
            return new DataGridLength(double.Parse(s, CultureInfo.InvariantCulture));
        }
    }

    public abstract class DataGridColumn : DependencyObject
    {
        public object Header { get; set; }
        public DataGridLength Width { get; set; } = DataGridLength.Auto;
        public bool IsReadOnly { get; set; }
        public Visibility Visibility { get; set; }

        /// <summary>The text of this column's cell for a row item.</summary>
        public virtual string GetCellText(object item) { return ""; }
    }

    public abstract class DataGridBoundColumn : DataGridColumn
    {
        public Binding Binding { get; set; }

        public override string GetCellText(object item)
        {
            if (Binding == null) return "";
            object v = BindingExpression.Evaluate(item, Binding.Path == null ? null : Binding.Path.Path);
            if (Binding.Converter != null) v = Binding.Converter.Convert(v, typeof(string), null, CultureInfo.CurrentCulture);
            return v == null ? "" : Convert.ToString(v, CultureInfo.CurrentCulture);
        }
    }

    public class DataGridTextColumn : DataGridBoundColumn
    {
        public double FontSize { get; set; }
        public FontWeight FontWeight { get; set; }
    }

    /// <summary>A grid of rows (ItemsSource) by columns; it only holds them (the host prints them).</summary>
    public class DataGrid : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(DataGrid));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(DataGrid));
        public ObservableCollection<DataGridColumn> Columns { get; } = new ObservableCollection<DataGridColumn>();
        public IEnumerable ItemsSource { get { return (IEnumerable)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
        public int FrozenColumnCount { get; set; }
        public bool AutoGenerateColumns { get; set; } = true;
        public bool IsReadOnly { get; set; }
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>The columns shown: the declared ones, or (AutoGenerateColumns) one per public property of the items.</summary>
        public IList<DataGridColumn> EffectiveColumns()
        {
            // Any declared column stops generation in this stub. Silverlight's DataGrid, with
            // AutoGenerateColumns left true, adds the generated columns after the declared ones.
            if (Columns.Count > 0 || !AutoGenerateColumns || ItemsSource == null) return Columns.Where(c => c.Visibility == Visibility.Visible).ToList();
            var first = ItemsSource.Cast<object>().FirstOrDefault();
            if (first == null) return new List<DataGridColumn>();
            return first.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0)
                .Select(p => (DataGridColumn)new DataGridTextColumn { Header = p.Name, Binding = new Binding(p.Name) }).ToList();
        }

        protected override void OnPropertyChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnPropertyChanged(dp, oldValue, newValue);
            if (dp == SelectedItemProperty)
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(oldValue == null ? new object[0] : new[] { oldValue }, newValue == null ? new object[0] : new[] { newValue }));
        }
    }
    #endregion
}

namespace System.Windows.Controls.Primitives
{
    /// <summary>An ItemsControl with one selected item (SelectedItem and SelectedIndex kept in step, two-way bindable).</summary>
    public class Selector : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(Selector));
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register("SelectedIndex", typeof(int), typeof(Selector), -1);
        bool syncing;

        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
        public int SelectedIndex { get { return (int)GetValue(SelectedIndexProperty); } set { SetValue(SelectedIndexProperty, value); } }
        public event SelectionChangedEventHandler SelectionChanged;

        protected override void OnItemsChanged()
        {
            if (syncing) return;
            object item = SelectedItem;
            if (item == null)
            {
                // an index set before the items arrived selects its item once they are there
                if (SelectedIndex >= 0 && SelectedIndex < Items.Count) SelectedItem = Items[SelectedIndex];
                return;
            }
            int index = Items.IndexOf(item);
            if (index < 0 && SelectedIndex >= 0) SelectedItem = null;
            else Sync(() => SelectedIndex = index);
        }

        protected override void OnPropertyChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnPropertyChanged(dp, oldValue, newValue);
            if (syncing) return;
            object removed;
            if (dp == SelectedItemProperty)
            {
                removed = oldValue;
                Sync(() => SelectedIndex = newValue == null ? -1 : Items.IndexOf(newValue));
            }
            else if (dp == SelectedIndexProperty)
            {
                int i = (int)newValue;
                removed = SelectedItem;
                Sync(() => SelectedItem = i >= 0 && i < Items.Count ? Items[i] : null);
            }
            else return;
            object added = SelectedItem;
            if (Equals(removed, added)) return;
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(removed == null ? new object[0] : new[] { removed }, added == null ? new object[0] : new[] { added }));
        }

        void Sync(Action a)
        {
            syncing = true;
            try { a(); }
            finally { syncing = false; }
        }
    }
}
