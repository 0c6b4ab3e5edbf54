// Stand-in for Silverlight's System.Windows.Controls (System.Windows.dll and the SDK's System.Windows.Controls.dll).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class UIElementCollection : Collection<UIElement>
    {
        readonly FrameworkElement owner;
        public UIElementCollection(FrameworkElement owner) { this.owner = owner; }
        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            if (item is FrameworkElement fe) fe.Parent = owner;
        }
        protected override void RemoveItem(int index)
        {
            if (this[index] is FrameworkElement fe && fe.Parent == owner) fe.Parent = null;
            base.RemoveItem(index);
        }
    }

    public class Control : FrameworkElement
    {
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public Brush Foreground { get; set; }
        public Thickness BorderThickness { get; set; }
        public Thickness Padding { get; set; }
        public double FontSize { get; set; } = 11;
        public FontFamily FontFamily { get; set; }
        public FontWeight FontWeight { get; set; }
        public bool IsEnabled { get; set; } = true;
    }

    public abstract class Panel : FrameworkElement
    {
        protected Panel() { Children = new UIElementCollection(this); }
        public UIElementCollection Children { get; private set; }
        public Brush Background { get; set; }
    }

    public enum Orientation { Vertical, Horizontal }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class Canvas : Panel
    {
    }

    public class RowDefinition : DependencyObject
    {
        public GridLength Height { get; set; }
    }

    public class ColumnDefinition : DependencyObject
    {
        public GridLength Width { get; set; }
    }

    public struct GridLength
    {
        public GridLength(double value) : this() { Value = value; }
        public double Value { get; set; }
    }

    public class RowDefinitionCollection : Collection<RowDefinition> { }
    public class ColumnDefinitionCollection : Collection<ColumnDefinition> { }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty = DependencyProperty.Register("Row", typeof(int), typeof(Grid), 0);
        public static readonly DependencyProperty ColumnProperty = DependencyProperty.Register("Column", typeof(int), typeof(Grid), 0);
        public static readonly DependencyProperty RowSpanProperty = DependencyProperty.Register("RowSpan", typeof(int), typeof(Grid), 1);
        public static readonly DependencyProperty ColumnSpanProperty = DependencyProperty.Register("ColumnSpan", typeof(int), typeof(Grid), 1);
        public RowDefinitionCollection RowDefinitions { get; } = new RowDefinitionCollection();
        public ColumnDefinitionCollection ColumnDefinitions { get; } = new ColumnDefinitionCollection();
        public static void SetRow(UIElement element, int value) { element.SetValue(RowProperty, value); }
        public static int GetRow(UIElement element) { return (int)element.GetValue(RowProperty); }
        public static void SetColumn(UIElement element, int value) { element.SetValue(ColumnProperty, value); }
        public static int GetColumn(UIElement element) { return (int)element.GetValue(ColumnProperty); }
    }

    public class Border : FrameworkElement
    {
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
        public CornerRadius CornerRadius { get; set; }
        public Thickness Padding { get; set; }
        public UIElement Child { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; } = 11;
        public FontWeight FontWeight { get; set; }
        public Brush Foreground { get; set; }
        public Thickness Padding { get; set; }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public static class ToolTipService
    {
        public static readonly DependencyProperty ToolTipProperty = DependencyProperty.Register("ToolTip", typeof(object), typeof(ToolTipService));
        public static void SetToolTip(DependencyObject element, object value) { element.SetValue(ToolTipProperty, value); }
        public static object GetToolTip(DependencyObject element) { return element.GetValue(ToolTipProperty); }
    }
}
