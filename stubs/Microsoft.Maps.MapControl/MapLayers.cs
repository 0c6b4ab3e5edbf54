// Stand-in for the Bing Maps Silverlight control (Microsoft.Maps.MapControl): layers, shapes and tile sources; they hold their data and render nothing.
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Microsoft.Maps.MapControl.Core;

namespace Microsoft.Maps.MapControl
{
    /// <summary>A layer of elements placed at locations (attached Position and PositionOrigin).</summary>
    public class MapLayer : Panel
    {
        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register("Position", typeof(Location), typeof(MapLayer));
        public static readonly DependencyProperty PositionOriginProperty = DependencyProperty.Register("PositionOrigin", typeof(PositionOrigin), typeof(MapLayer), PositionOrigin.TopLeft);

        public static void SetPosition(DependencyObject element, Location location) { element.SetValue(PositionProperty, location); }
        public static void SetPositionOrigin(DependencyObject element, PositionOrigin origin) { element.SetValue(PositionOriginProperty, origin); }

        public void AddChild(UIElement element, Location location, PositionOrigin origin)
        {
            SetPosition(element, location);
            SetPositionOrigin(element, origin);
            Children.Add(element);
        }
    }

    public class MapPolyline : MapShapeBase
    {
    }

    public class TileSource
    {
        public TileSource() { }
        public TileSource(string uriFormat) { UriFormat = uriFormat; }

        public string UriFormat { get; set; }

        /// <summary>The tile's address: UriFormat with {quadkey} replaced by the tile's quad key.</summary>
        public virtual Uri GetUri(int x, int y, int zoomLevel)
        {
            if (UriFormat == null)
            {
                return null;
            }
            StringBuilder quadKey = new StringBuilder();
            for (int level = zoomLevel; level > 0; level--)
            {
                int mask = 1 << (level - 1);
                quadKey.Append((char)('0' + ((x & mask) != 0 ? 1 : 0) + ((y & mask) != 0 ? 2 : 0)));
            }
            return new Uri(UriFormat.Replace("{quadkey}", quadKey.ToString()), UriKind.RelativeOrAbsolute);
        }
    }

    public class LocationRectTileSource : TileSource
    {
        /// <summary>
        /// This stub has no bounding rectangle or zoom range, so it limits nothing. The real
        /// LocationRectTileSource supplies tiles only within its bounding rectangle and zoom range.
        /// </summary>
        public LocationRectTileSource() { }
    }

    public class TileSourceCollection : Collection<TileSource>
    {
    }

    [ContentProperty("TileSources")]
    public class MapTileLayer : FrameworkElement
    {
        public TileSourceCollection TileSources { get; } = new TileSourceCollection();
    }
}
