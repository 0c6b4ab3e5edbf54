// Stand-in for Silverlight's System.Windows core types (System.Windows.dll): the element tree base classes and value types.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace System.Windows
{
    public class DependencyProperty
    {
        public string Name { get; private set; }
        public Type PropertyType { get; private set; }
        public Type OwnerType { get; private set; }
        public object DefaultValue { get; private set; }

        static readonly Dictionary<(Type, string), DependencyProperty> registry = new Dictionary<(Type, string), DependencyProperty>();

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, object defaultValue = null)
        {
            if (defaultValue == null && propertyType.IsValueType && Nullable.GetUnderlyingType(propertyType) == null)
                defaultValue = Activator.CreateInstance(propertyType);
            var dp = new DependencyProperty { Name = name, PropertyType = propertyType, OwnerType = ownerType, DefaultValue = defaultValue };
            lock (registry) registry[(ownerType, name)] = dp;
            return dp;
        }

        public static DependencyProperty Find(Type type, string name)
        {
            lock (registry)
            {
                for (Type t = type; t != null; t = t.BaseType)
                    if (registry.TryGetValue((t, name), out var dp)) return dp;
            }
            return null;
        }
    }

    public class DependencyObject
    {
        readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            return values.TryGetValue(dp, out var v) ? v : dp.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            object old = GetValue(dp);
            // The value is stored without checking it against PropertyType, whereas Silverlight
            // rejects a value of the wrong type with an exception.
            values[dp] = value;
            if (!Equals(old, value))
            {
                OnPropertyChanged(dp, old, value);
                RaiseValueChanged(dp.Name);
            }
        }

        /// <summary>Raised when a property of this object changes; bindings listen to it to write TwoWay targets back.</summary>
        public event Action<DependencyObject, string> ValueChanged;

        protected void RaiseValueChanged(string propertyName)
        {
            ValueChanged?.Invoke(this, propertyName);
        }

        public bool HasValue(DependencyProperty dp) { return values.ContainsKey(dp); }

        protected virtual void OnPropertyChanged(DependencyProperty dp, object oldValue, object newValue) { }
    }

    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum MessageBoxResult { None, OK, Cancel, Yes, No }

    public struct Point
    {
        public Point(double x, double y) : this() { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public static bool operator ==(Point a, Point b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Point a, Point b) { return !(a == b); }
        public override bool Equals(object o) { return o is Point p && p == this; }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode(); }
        public override string ToString() { return X + "," + Y; }
    }

    public struct Size
    {
        public Size(double width, double height) : this() { Width = width; Height = height; }
        public double Width { get; set; }
        public double Height { get; set; }
        public override string ToString() { return Width + "," + Height; }
    }

    public struct Rect
    {
        public Rect(double x, double y, double width, double height) : this() { X = x; Y = y; Width = width; Height = height; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Left { get { return X; } }
        public double Top { get { return Y; } }
        public double Right { get { return X + Width; } }
        public double Bottom { get { return Y + Height; } }
        public override string ToString() { return X + "," + Y + "," + Width + "," + Height; }
    }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength) { }
        public Thickness(double left, double top, double right, double bottom) : this() { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public struct CornerRadius
    {
        public CornerRadius(double uniformRadius) : this() { TopLeft = TopRight = BottomLeft = BottomRight = uniformRadius; }
        public double TopLeft { get; set; }
        public double TopRight { get; set; }
        public double BottomLeft { get; set; }
        public double BottomRight { get; set; }
    }

    public struct FontWeight
    {
        internal int weight;
        public override string ToString() { return weight.ToString(); }
    }

    public static class FontWeights
    {
        public static FontWeight Bold { get { return new FontWeight { weight = 700 }; } }
        public static FontWeight ExtraBold { get { return new FontWeight { weight = 800 }; } }
    }

    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; set; }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    /// <summary>A property path of a binding, e.g. "a.b" or "items[2].name".</summary>
    public sealed class PropertyPath
    {
        public PropertyPath(string path) { Path = path; }
        public string Path { get; private set; }
    }

    public class UIElement : DependencyObject
    {
        public static readonly DependencyProperty VisibilityProperty = DependencyProperty.Register("Visibility", typeof(Visibility), typeof(UIElement), Visibility.Visible);
        public Visibility Visibility { get { return (Visibility)GetValue(VisibilityProperty); } set { SetValue(VisibilityProperty, value); } }
        public double Opacity { get; set; } = 1.0;
        public event Input.MouseEventHandler MouseEnter;
        public event Input.MouseEventHandler MouseLeave;
        public event Input.MouseEventHandler MouseMove;
        public event Input.MouseButtonEventHandler MouseLeftButtonUp;
        public event Input.MouseButtonEventHandler MouseLeftButtonDown;
        public event Input.KeyEventHandler KeyUp;

        public void RaiseMouseEnter(Input.MouseEventArgs e) { MouseEnter?.Invoke(this, e); }
        public void RaiseMouseLeave(Input.MouseEventArgs e) { MouseLeave?.Invoke(this, e); }
        public void RaiseMouseMove(Input.MouseEventArgs e) { MouseMove?.Invoke(this, e); }
        public void RaiseMouseLeftButtonDown(Input.MouseButtonEventArgs e) { MouseLeftButtonDown?.Invoke(this, e); }
        public void RaiseMouseLeftButtonUp(Input.MouseButtonEventArgs e) { MouseLeftButtonUp?.Invoke(this, e); }
        public void RaiseKeyUp(Input.KeyEventArgs e) { KeyUp?.Invoke(this, e); }

        /// <summary>The elements under this one (panel children, content, child); the tree walks, FindName, DataContext inheritance and the host's screen print use it.</summary>
        public virtual IEnumerable<UIElement> LogicalChildren { get { return Enumerable.Empty<UIElement>(); } }

        /// <summary>One line the host's screen print shows for this element instead of its subtree (e.g. a map); null = the default print.</summary>
        public virtual string DescribeForHost() { return null; }
    }

    public class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty DataContextProperty = DependencyProperty.Register("DataContext", typeof(object), typeof(FrameworkElement));

        internal readonly List<BindingExpression> bindings = new List<BindingExpression>();

        public string Name { get; set; }
        public object Tag { get; set; }

        /// <summary>The element's own DataContext, else the nearest ancestor's.</summary>
        public object DataContext
        {
            get
            {
                for (FrameworkElement fe = this; fe != null; fe = fe.Parent)
                    if (fe.HasValue(DataContextProperty)) return fe.GetValue(DataContextProperty);
                return null;
            }
            set { SetValue(DataContextProperty, value); }
        }

        public FrameworkElement Parent { get; internal set; }
        public Thickness Margin { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        /// <summary>
        /// Both alignments default to the first enum value here, Left and Top, while Silverlight's
        /// FrameworkElement defaults both to Stretch.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();
        public event RoutedEventHandler Loaded;
        public void RaiseLoaded() { Loaded?.Invoke(this, new RoutedEventArgs()); }

        protected override void OnPropertyChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnPropertyChanged(dp, oldValue, newValue);
            if (dp == DataContextProperty) RefreshBindings(this);
        }

        #region bindings
        public BindingExpression SetBinding(DependencyProperty dp, Binding binding)
        {
            return SetBinding(dp.Name, binding);
        }

        /// <summary>Binds the property of this name (a DependencyProperty or a plain CLR property).</summary>
        public BindingExpression SetBinding(string propertyName, Binding binding)
        {
            bindings.RemoveAll(b => { if (b.PropertyName == propertyName) { b.Detach(); return true; } return false; });
            var be = new BindingExpression(this, propertyName, binding);
            bindings.Add(be);
            be.Refresh();
            return be;
        }

        public BindingExpression GetBindingExpression(DependencyProperty dp)
        {
            return bindings.FirstOrDefault(b => b.PropertyName == dp.Name);
        }

        /// <summary>Re-evaluates the bindings of an element and of the elements under it that inherit its DataContext.</summary>
        internal static void RefreshBindings(FrameworkElement root)
        {
            foreach (var b in root.bindings.ToArray()) b.Refresh();
            foreach (var child in root.LogicalChildren.ToArray())
            {
                if (child is FrameworkElement fe && !(fe.HasValue(DataContextProperty) && !fe.bindings.Any(b => b.PropertyName == "DataContext")))
                    RefreshBindings(fe);
            }
        }

        /// <summary>Makes <paramref name="child"/> (if an element) a child of <paramref name="parent"/> and lets it inherit the DataContext.</summary>
        internal static void Adopt(FrameworkElement parent, object child)
        {
            if (child is FrameworkElement fe)
            {
                fe.Parent = parent;
                RefreshBindings(fe);
                if (parent.IsOnScreen()) RaiseLoadedDeep(fe);
            }
        }

        /// <summary>True when the element is under the root visual or an open ChildWindow.</summary>
        internal bool IsOnScreen()
        {
            FrameworkElement top = this;
            while (top.Parent != null) top = top.Parent;
            return (Application.Current != null && top == Application.Current.RootVisual) || (top is Controls.ChildWindow w && w.IsOpen);
        }

        /// <summary>Raises Loaded on an element that comes on screen and on every element under it.</summary>
        internal static void RaiseLoadedDeep(UIElement e)
        {
            if (e is FrameworkElement fe) fe.RaiseLoaded();
            foreach (var c in e.LogicalChildren.ToArray()) RaiseLoadedDeep(c);
        }

        internal static void Orphan(FrameworkElement parent, object child)
        {
            if (child is FrameworkElement fe && fe.Parent == parent) fe.Parent = null;
        }
        #endregion

        /// <summary>Finds a named element: under this element first, then under each ancestor in turn.</summary>
        public object FindName(string name)
        {
            // Walks the element tree itself, and each ancestor step skips the subtree already
            // searched. Silverlight instead looks the name up in the XAML namescope the element
            // was loaded into, so an element named in code or in another XAML part can be found
            // here but not there.
            FrameworkElement skip = null;
            for (FrameworkElement scope = this; scope != null; skip = scope, scope = scope.Parent)
            {
                var found = FindUnder(scope, name, skip);
                if (found != null) return found;
            }
            return null;
        }

        static FrameworkElement FindUnder(UIElement e, string name, UIElement skip)
        {
            if (e == skip) return null;
            if (e is FrameworkElement fe && fe.Name == name) return fe;
            foreach (var c in e.LogicalChildren)
            {
                var r = FindUnder(c, name, skip);
                if (r != null) return r;
            }
            return null;
        }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }
}

namespace System.Windows.Markup
{
    /// <summary>Names the property that a XAML element's content goes to.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }
}
