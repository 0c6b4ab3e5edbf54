// Stand-in for Silverlight namespaces that the project's files name in using directives (System.Windows.Ink,
// .Documents, .Media.Animation, .Controls.Data): one plain type each.
using System;
using System.Windows.Markup;

namespace System.Windows.Ink
{
    public class DrawingAttributes
    {
        public Media.Color Color { get; set; }
        public double Width { get; set; } = 3;
        public double Height { get; set; } = 3;
    }
}

namespace System.Windows.Documents
{
    [ContentProperty("Text")]
    public class Run : DependencyObject
    {
        public string Text { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    /// <summary>An animation timeline: nothing moves here, Begin() completes at once.</summary>
    public class Storyboard : DependencyObject
    {
        public event EventHandler Completed;
        public void Begin() { Completed?.Invoke(this, EventArgs.Empty); }
        public void Stop() { }
    }
}

namespace System.Windows.Controls.Data
{
    public enum DataGridSelectionMode { Single, Extended }
}
