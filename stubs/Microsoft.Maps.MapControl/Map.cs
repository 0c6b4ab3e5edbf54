// Stand-in for the Bing Maps Silverlight control (Microsoft.Maps.MapControl): map state and Web Mercator math; renders nothing.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Maps.MapControl
{
    public class Location
    {
        public Location() { }
        public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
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
        public Location Center { get { return new Location((North + South) / 2, (East + West) / 2); } }
        public double Width { get { return East - West; } }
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
}
