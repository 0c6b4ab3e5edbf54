// Stand-in for Silverlight's System.Windows.Controls (System.Windows.dll and the SDK's System.Windows.Controls.dll):
// panels, content controls, buttons and text as plain objects (nothing is drawn).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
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
            FrameworkElement.Adopt(owner, item);
        }
        protected override void SetItem(int index, UIElement item)
        {
            FrameworkElement.Orphan(owner, this[index]);
            base.SetItem(index, item);
            FrameworkElement.Adopt(owner, item);
        }
        protected override void RemoveItem(int index)
        {
            FrameworkElement.Orphan(owner, this[index]);
            base.RemoveItem(index);
        }
        protected override void ClearItems()
        {
            foreach (var e in this) FrameworkElement.Orphan(owner, e);
            base.ClearItems();
        }
    }

    public class Control : FrameworkElement
    {
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(bool), typeof(Control), true);
        /// <summary>
        /// Background, the border, font and padding members are plain properties in this stub.
        /// Silverlight makes them dependency properties.
        /// </summary>
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public Brush Foreground { get; set; }
        public Thickness BorderThickness { get; set; }
        public Thickness Padding { get; set; }
        public double FontSize { get; set; } = 11;
        public FontFamily FontFamily { get; set; }
        public FontWeight FontWeight { get; set; }
        public bool IsEnabled { get { return (bool)GetValue(IsEnabledProperty); } set { SetValue(IsEnabledProperty, value); } }
    }

    [ContentProperty("Children")]
    public abstract class Panel : FrameworkElement
    {
        protected Panel() { Children = new UIElementCollection(this); }
        public UIElementCollection Children { get; private set; }
        public Brush Background { get; set; }
        public override IEnumerable<UIElement> LogicalChildren { get { return Children; } }
    }

    public enum Orientation { Vertical, Horizontal }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = DependencyProperty.Register("Left", typeof(double), typeof(Canvas), 0.0);
        public static void SetLeft(UIElement element, double length) { element.SetValue(LeftProperty, length); }
    }

    public class RowDefinition : DependencyObject
    {
        public GridLength Height { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    public class ColumnDefinition : DependencyObject
    {
        public GridLength Width { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    public enum GridUnitType { Auto, Pixel, Star }

    public struct GridLength
    {
        public GridLength(double value) : this(value, GridUnitType.Pixel) { }
        public GridLength(double value, GridUnitType type) : this() { Value = value; GridUnitType = type; }
        public double Value { get; set; }
        public GridUnitType GridUnitType { get; set; }
        public static GridLength Auto { get { return new GridLength(1, GridUnitType.Auto); } }
    }

    public class RowDefinitionCollection : Collection<RowDefinition> { }
    public class ColumnDefinitionCollection : Collection<ColumnDefinition> { }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty = DependencyProperty.Register("Row", typeof(int), typeof(Grid), 0);
        public static readonly DependencyProperty ColumnProperty = DependencyProperty.Register("Column", typeof(int), typeof(Grid), 0);
        public RowDefinitionCollection RowDefinitions { get; } = new RowDefinitionCollection();
        public ColumnDefinitionCollection ColumnDefinitions { get; } = new ColumnDefinitionCollection();
        public static void SetRow(UIElement element, int value) { element.SetValue(RowProperty, value); }
    }

    [ContentProperty("Child")]
    public class Border : FrameworkElement
    {
        UIElement child;
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
        public CornerRadius CornerRadius { get; set; }
        public Thickness Padding { get; set; }
        public UIElement Child { get { return child; } set { Orphan(this, child); child = value; Adopt(this, value); } }
        public override IEnumerable<UIElement> LogicalChildren { get { return child == null ? Enumerable.Empty<UIElement>() : new[] { child }; } }
    }

    /// <summary>
    /// Text written as XAML content goes to Text in this stub. In Silverlight the content property
    /// of TextBlock is Inlines, which this stub lacks.
    /// </summary>
    [ContentProperty("Text")]
    public class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBlock), "");
        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; } = 11;
        public FontWeight FontWeight { get; set; }
        public Brush Foreground { get; set; }
        public Thickness Padding { get; set; }
    }

    public class TextChangedEventArgs : RoutedEventArgs { }
    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    public class TextBox : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBox), "");
        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value ?? ""); } }
        public bool IsReadOnly { get; set; }
        public event TextChangedEventHandler TextChanged;

        protected override void OnPropertyChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnPropertyChanged(dp, oldValue, newValue);
            if (dp == TextProperty) TextChanged?.Invoke(this, new TextChangedEventArgs());
        }
    }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(ContentControl));
        public object Content { get { return GetValue(ContentProperty); } set { SetValue(ContentProperty, value); } }

        protected override void OnPropertyChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            if (dp == ContentProperty) { Orphan(this, oldValue); Adopt(this, newValue); }
            base.OnPropertyChanged(dp, oldValue, newValue);
        }

        public override IEnumerable<UIElement> LogicalChildren { get { return Content is UIElement e ? new[] { e } : Enumerable.Empty<UIElement>(); } }
    }

    [ContentProperty("Content")]
    public class UserControl : Control
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(UIElement), typeof(UserControl));
        public UIElement Content { get { return (UIElement)GetValue(ContentProperty); } set { SetValue(ContentProperty, value); } }

        protected override void OnPropertyChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            if (dp == ContentProperty) { Orphan(this, oldValue); Adopt(this, newValue); }
            base.OnPropertyChanged(dp, oldValue, newValue);
        }

        public override IEnumerable<UIElement> LogicalChildren { get { return Content == null ? Enumerable.Empty<UIElement>() : new[] { Content }; } }
    }

    public class Button : ButtonBase { }

    public class CheckBox : ToggleButton { }

    public static class ToolTipService
    {
        public static readonly DependencyProperty ToolTipProperty = DependencyProperty.Register("ToolTip", typeof(object), typeof(ToolTipService));
        public static void SetToolTip(DependencyObject element, object value) { element.SetValue(ToolTipProperty, value); }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(System.Windows.Input.ICommand), typeof(ButtonBase));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(ButtonBase));
        public System.Windows.Input.ICommand Command { get { return (System.Windows.Input.ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }
        public event RoutedEventHandler Click;

        /// <summary>Clicks the button as the user would: Click, then the Command when it can execute.</summary>
        public void RaiseClick() { OnClick(); }

        protected virtual void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(CommandParameter)) cmd.Execute(CommandParameter);
        }

        protected override void OnPropertyChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnPropertyChanged(dp, oldValue, newValue);
            if (dp == CommandProperty)
            {
                if (oldValue is System.Windows.Input.ICommand o) o.CanExecuteChanged -= OnCanExecuteChanged;
                if (newValue is System.Windows.Input.ICommand n) n.CanExecuteChanged += OnCanExecuteChanged;
            }
            if (dp == CommandProperty || dp == CommandParameterProperty) OnCanExecuteChanged(this, EventArgs.Empty);
        }

        void OnCanExecuteChanged(object sender, EventArgs e)
        {
            var cmd = Command;
            if (cmd != null) IsEnabled = cmd.CanExecute(CommandParameter);
        }
    }

    public class ToggleButton : ButtonBase
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(ToggleButton), (bool?)false);
        public bool? IsChecked { get { return (bool?)GetValue(IsCheckedProperty); } set { SetValue(IsCheckedProperty, value); } }

        protected override void OnClick()
        {
            OnToggle();
            base.OnClick();
        }

        /// <summary>
        /// With no IsThreeState here, a checked box always turns to false on click, as Silverlight
        /// does only when IsThreeState is off. A null IsChecked turns to false, as it does there.
        /// </summary>
        protected virtual void OnToggle()
        {
            IsChecked = IsChecked == false;
        }
    }
}
