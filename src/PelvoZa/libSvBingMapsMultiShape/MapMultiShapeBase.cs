using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Maps.MapControl;

namespace PelvoZa.libSvBingMapsMultiShape
{
    /// <summary>
    /// A map shape of several rings (polygons and their holes) drawn as one element, so that it
    /// has one fill, one stroke and one set of mouse events.
    /// </summary>
    public abstract class MapMultiShapeBase : Control
    {
        protected MapMultiShapeBase()
        {
            Vertices = new List<LocationCollection>();
        }

        #region properties
        /// <summary>The rings of the shape, one LocationCollection per ring.</summary>
        public List<LocationCollection> Vertices { get; set; }

        public Brush Fill { get; set; }

        public Brush Stroke { get; set; }

        public double StrokeThickness { get; set; }
        #endregion

        public override string DescribeForHost()
        {
            int ringCount = Vertices == null ? 0 : Vertices.Count;
            int pointCount = Vertices == null ? 0 : Vertices.Where(r => r != null).Sum(r => r.Count);
            return GetType().Name + " " + Name + ": " + ringCount + " ring(s), " + pointCount + " point(s), fill "
                + (Fill == null ? "none" : Fill.ToString());
        }
    }

    /// <summary>
    /// A multi-shape whose rings are polygons (outer rings and holes).
    /// </summary>
    public class MapMultiPolygon : MapMultiShapeBase
    {
    }

    /// <summary>
    /// A multi-shape read from a geometry collection (e.g. a KML MultiGeometry).
    /// </summary>
    public class MapMultiGeometry : MapMultiShapeBase
    {
    }
}
