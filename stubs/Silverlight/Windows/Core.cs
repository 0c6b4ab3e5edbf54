// Stand-in for Silverlight's System.Windows core types (System.Windows.dll): the element tree base classes and value types.
using System;
using System.Collections.Generic;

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
        public static FontWeight Normal { get { return new FontWeight { weight = 400 }; } }
        public static FontWeight Bold { get { return new FontWeight { weight = 700 }; } }
        public static FontWeight ExtraBold { get { return new FontWeight { weight = 800 }; } }
    }

    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; set; }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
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
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public object Tag { get; set; }
        public object DataContext { get; set; }
        public FrameworkElement Parent { get; internal set; }
        public Thickness Margin { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();
        public event RoutedEventHandler Loaded;
        public void RaiseLoaded() { Loaded?.Invoke(this, new RoutedEventArgs()); }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }
}
