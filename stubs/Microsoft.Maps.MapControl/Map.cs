// Stand-in for the Bing Maps Silverlight control (Microsoft.Maps.MapControl): map state and Web Mercator math; renders nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Microsoft.Maps.MapControl.Core;

namespace Microsoft.Maps.MapControl
{
    public class Location
    {
        public Location() { }
        public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public override string ToString() { return Latitude.ToString("F6") + "," + Longitude.ToString("F6"); }
    }

    public class LocationCollection : ObservableCollection<Location>
    {
    }

    public class LocationRect
    {
        public LocationRect() { }
        public LocationRect(double north, double west, double south, double east) { North = north; West = west; South = south; East = east; }
        public LocationRect(Location northwest, Location southeast) : this(northwest.Latitude, northwest.Longitude, southeast.Latitude, southeast.Longitude) { }
        public double North { get; set; }
        public double South { get; set; }
        public double East { get; set; }
        public double West { get; set; }
        public Location Northwest { get { return new Location(North, West); } }
        public Location Southeast { get { return new Location(South, East); } }
        public double Height { get { return North - South; } }
    }

    public struct PositionOrigin
    {
        public PositionOrigin(double x, double y) : this() { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public static readonly PositionOrigin Center = new PositionOrigin(0.5, 0.5);
        public static readonly PositionOrigin TopLeft = new PositionOrigin(0, 0);
    }

    public class MapEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The map: a centre and a zoom level over a fixed viewport, Web Mercator with 256-pixel tiles.
    /// View changes (also from bindings) raise ViewChangeStart/End through the dispatcher, as the
    /// real control raises them after its animation starts.
    /// </summary>
    [ContentProperty("Children")]
    public class Map : Control
    {
        public const double MinZoomLevel = 1;
        public const double MaxZoomLevel = 21;
        const double MaxLatitude = 85.05112878;

        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register("Center", typeof(Location), typeof(Map), new Location(0, 0));
        public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register("ZoomLevel", typeof(double), typeof(Map), MinZoomLevel);

        bool settingView;
        bool viewChangePending;

        public Map()
        {
            Children = new UIElementCollection(this);
            ViewportSize = new Size(1024, 768);
        }

        public event EventHandler<MapEventArgs> ViewChangeStart;
        public event EventHandler<MapEventArgs> ViewChangeEnd;

        public Location Center
        {
            get { return (Location)GetValue(CenterProperty); }
            set { SetValue(CenterProperty, value); }
        }

        public double ZoomLevel
        {
            get { return (double)GetValue(ZoomLevelProperty); }
            set { SetValue(ZoomLevelProperty, value); }
        }

        /// <summary>The viewport in pixels; fixed, as no window sizes it.</summary>
        public Size ViewportSize { get; set; }

        public UIElementCollection Children { get; private set; }

        public override IEnumerable<UIElement> LogicalChildren { get { return Children; } }

        public LocationRect BoundingRectangle
        {
            get
            {
                Location nw = ViewportPointToLocation(new Point(0, 0));
                Location se = ViewportPointToLocation(new Point(ViewportSize.Width, ViewportSize.Height));
                return new LocationRect(nw.Latitude, Math.Max(nw.Longitude, -180), se.Latitude, Math.Min(se.Longitude, 180));
            }
        }

        #region Web Mercator
        double WorldSize(double zoom) { return 256 * Math.Pow(2, zoom); }

        /// <summary>Position on the world map at zoom 0 scale 0..1 (x east, y south).</summary>
        static Point ToUnit(Location location)
        {
            double lat = Math.Max(-MaxLatitude, Math.Min(MaxLatitude, location.Latitude));
            double sinLat = Math.Sin(lat * Math.PI / 180);
            return new Point((location.Longitude + 180) / 360, 0.5 - Math.Log((1 + sinLat) / (1 - sinLat)) / (4 * Math.PI));
        }

        static Location FromUnit(Point unit)
        {
            double lat = 90 - 360 * Math.Atan(Math.Exp((unit.Y - 0.5) * 2 * Math.PI)) / Math.PI;
            return new Location(lat, unit.X * 360 - 180);
        }

        public Point LocationToViewportPoint(Location location)
        {
            double size = WorldSize(ZoomLevel);
            Point c = ToUnit(Center);
            Point p = ToUnit(location);
            return new Point((p.X - c.X) * size + ViewportSize.Width / 2, (p.Y - c.Y) * size + ViewportSize.Height / 2);
        }

        public Location ViewportPointToLocation(Point viewportPoint)
        {
            double size = WorldSize(ZoomLevel);
            Point c = ToUnit(Center);
            return FromUnit(new Point(c.X + (viewportPoint.X - ViewportSize.Width / 2) / size, c.Y + (viewportPoint.Y - ViewportSize.Height / 2) / size));
        }
        #endregion Web Mercator

        #region View changes
        public void SetView(Location center, double zoomLevel)
        {
            settingView = true;
            try
            {
                Center = center;
                ZoomLevel = zoomLevel;
            }
            finally
            {
                settingView = false;
            }
            // The map jumps straight to the new centre and zoom, and ViewChangeStart and
            // ViewChangeEnd are raised back to back on the next dispatcher turn. The real control
            // animates to the new view, raises ViewChangeOnFrame while it moves, and raises
            // ViewChangeEnd only once it stops.
            QueueViewChange();
        }

        /// <summary>Centres the box and takes the largest whole zoom level at which it fits the viewport.</summary>
        public void SetView(LocationRect boundingRectangle)
        {
            Point nw = ToUnit(boundingRectangle.Northwest);
            Point se = ToUnit(boundingRectangle.Southeast);
            double zoom = MaxZoomLevel;
            while (zoom > MinZoomLevel && ((se.X - nw.X) * WorldSize(zoom) > ViewportSize.Width || (se.Y - nw.Y) * WorldSize(zoom) > ViewportSize.Height))
            {
                zoom--;
            }
            SetView(FromUnit(new Point((nw.X + se.X) / 2, (nw.Y + se.Y) / 2)), zoom);
        }

        protected override void OnPropertyChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            if (dp == ZoomLevelProperty && ((double)newValue < MinZoomLevel || (double)newValue > MaxZoomLevel))
            {
                ZoomLevel = Math.Max(MinZoomLevel, Math.Min(MaxZoomLevel, (double)newValue));
                return;
            }
            if ((dp == CenterProperty || dp == ZoomLevelProperty) && !settingView)
            {
                QueueViewChange();
            }
        }

        /// <summary>One Start/End pair per dispatcher turn, however many changes were made in it.</summary>
        void QueueViewChange()
        {
            if (viewChangePending)
            {
                return;
            }
            viewChangePending = true;
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                viewChangePending = false;
                ViewChangeStart?.Invoke(this, new MapEventArgs());
                ViewChangeEnd?.Invoke(this, new MapEventArgs());
            });
        }
        #endregion View changes

        /// <summary>The host prints this line instead of the layers.</summary>
        public override string DescribeForHost() { return Describe(); }

        /// <summary>One line for the host's screen print: the view, then each layer with what it holds.</summary>
        public string Describe()
        {
            LocationRect r = BoundingRectangle;
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("center {0} zoom {1} viewport {2}x{3} bounds N {4:F6} W {5:F6} S {6:F6} E {7:F6}; layers:",
                Center, ZoomLevel, ViewportSize.Width, ViewportSize.Height, r.North, r.West, r.South, r.East);
            foreach (UIElement child in Children)
            {
                sb.Append(' ').Append(child.GetType().Name);
                if (child is Panel panel)
                {
                    sb.Append(' ').Append(panel.Children.Count).Append(" children");
                }
                else if (child is MapTileLayer tiles)
                {
                    sb.Append(' ').Append(tiles.TileSources.Count).Append(" tile sources");
                }
                else if (child is MapShapeBase shape)
                {
                    sb.Append(' ').Append(shape.Locations == null ? 0 : shape.Locations.Count).Append(" locations");
                }
                if (child.Visibility != Visibility.Visible)
                {
                    sb.Append(" (").Append(child.Visibility).Append(')');
                }
                sb.Append(';');
            }
            return sb.ToString();
        }
    }
}
