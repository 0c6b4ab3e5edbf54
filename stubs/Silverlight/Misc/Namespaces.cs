// Stand-in for Silverlight namespaces that the project's files name in using directives (System.Windows.Ink,
// .Documents, .Media.Animation, .Controls.Data): one plain type each.
namespace System.Windows.Ink
{
    public class DrawingAttributes
    {
    }
}

namespace System.Windows.Documents
{
    public class Run : DependencyObject
    {
    }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard : DependencyObject
    {
    }
}

namespace System.Windows.Controls.Data
{
    public enum DataGridSelectionMode { Single, Extended }
}
