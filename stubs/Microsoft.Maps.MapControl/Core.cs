// Stand-in for the Bing Maps Silverlight control (Microsoft.Maps.MapControl.Core and .Core.Imagery): the base type of shapes.
using System.Windows.Controls;
using System.Windows.Media;

namespace Microsoft.Maps.MapControl.Core
{
    /// <summary>Base of MapPolyline.</summary>
    public abstract class MapShapeBase : Control
    {
        public LocationCollection Locations { get; set; }
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; }
    }
}

namespace Microsoft.Maps.MapControl.Core.Imagery
{
    public enum MapStyle { Road, Aerial, AerialWithLabels }
}
