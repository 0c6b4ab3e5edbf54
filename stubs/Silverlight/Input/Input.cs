// Stand-in for Silverlight's System.Windows.Input: mouse and key events raised by the host.
using System;

namespace System.Windows.Input
{
    public class MouseEventArgs : RoutedEventArgs
    {
        public MouseEventArgs() { }
        public MouseEventArgs(Point position) { position_ = position; }
        Point position_;
        /// <summary>
        /// Returns the stored point whatever relativeTo is, unlike Silverlight, which measures from
        /// that element (or the plug-in when null).
        /// </summary>
        public Point GetPosition(UIElement relativeTo) { return position_; }
    }

    public class MouseButtonEventArgs : MouseEventArgs
    {
        public MouseButtonEventArgs() { }
        public MouseButtonEventArgs(Point position) : base(position) { }
        public bool Handled { get; set; }
    }

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public enum Key { None, Enter, Escape, Back, Tab, Space, D0, D1, D2, D3, D4, D5, D6, D7, D8, D9, Unknown }

    public class KeyEventArgs : RoutedEventArgs
    {
        public KeyEventArgs() { }
        public KeyEventArgs(Key key) { Key = key; }
        public Key Key { get; private set; }
        public bool Handled { get; set; }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public sealed class Cursor
    {
        internal Cursor(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public static class Cursors
    {
        public static Cursor Arrow { get; } = new Cursor("Arrow");
        public static Cursor Wait { get; } = new Cursor("Wait");
    }
}
