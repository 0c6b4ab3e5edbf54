// Stand-in for the Silverlight browser plug-in's host: creates App, raises Startup, shows the root visual, runs the
// dispatcher, and reads one command a line from standard input (the person at the browser).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Input;
using Microsoft.Maps.MapControl;
using PelvoZa.libSvBingMapsMultiShape;
using PelvoZa.SilverlightOpenDistricts;

namespace SilverlightHost
{
    public static class Host
    {
        public const string Help =
@"Commands (one a line):
  click NAME                    click the button or check box of that x:Name
  type NAME TEXT                type TEXT into the text box of that x:Name
  select NAME ITEM              select ITEM (an index or the item's text) in the list or combo box of that x:Name
  view LAT LON ZOOM             set the map view
  mapclick LAT LON [MAP]        click on the map (or the map of that x:Name, e.g. miniMap) at that point
  lasso LAT LON LAT LON ...     draw a lasso on the map through those points
  hover LAT LON                 move the mouse over the map to that point
  screen                        print the visible screen
  help                          print this list
  quit                          leave
A save or open dialog reads the file's path from the next line (an empty line cancels).";

        static MapMultiShapeBase hovered;

        public static Map map { get { return (Map)UIDriver.Find("mainMap"); } }

        /// <summary>Starts the application as the plug-in does and runs its start-up work.</summary>
        public static App Start()
        {
            App app = new App();
            app.RaiseStartup();
            Pump();
            return app;
        }

        public static void Pump()
        {
            // Queued dispatcher work runs only when this is called: after start-up and after each
            // command. In the Silverlight plug-in, the UI thread's message loop runs that work on
            // its own.
            Deployment.Current.Dispatcher.ProcessQueue();
        }

        /// <summary>Runs one typed command; false when it failed (the reason is printed).</summary>
        public static bool Run(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            bool ok = true;
            switch (words[0].ToLowerInvariant())
            {
                case "click": ok = UIDriver.Click(Rest(words, 1)); break;
                case "type": ok = words.Length > 1 && UIDriver.Type(words[1], Rest(words, 2)); break;
                case "select": ok = words.Length > 2 && UIDriver.Select(words[1], Rest(words, 2)); break;
                case "view": map.SetView(new Location(Number(words[1]), Number(words[2])), Number(words[3])); break;
                case "mapclick": MouseAt(words.Length > 3 ? (Map)UIDriver.Find(words[3]) : map, Points(words)[0], true, true); break;
                case "lasso": Lasso(Points(words)); break;
                case "hover": Hover(Points(words)[0]); break;
                case "screen": Console.WriteLine(UIDriver.Dump()); break;
                case "help": Console.WriteLine(Help); break;
                default: Console.WriteLine("Unknown command: " + words[0]); return false;
            }
            if (!ok) Console.WriteLine("Failed: " + UIDriver.LastError);
            Pump();
            return ok;
        }

        static string Rest(string[] words, int from)
        {
            return string.Join(" ", words.Skip(from));
        }

        static double Number(string s)
        {
            return double.Parse(s, CultureInfo.InvariantCulture);
        }

        static List<Location> Points(string[] words)
        {
            List<Location> points = new List<Location>();
            for (int i = 1; i + 1 < words.Length; i += 2) points.Add(new Location(Number(words[i]), Number(words[i + 1])));
            return points;
        }

        static void MouseAt(Map target, Location location, bool down, bool up)
        {
            Point p = target.LocationToViewportPoint(location);
            if (down) target.RaiseMouseLeftButtonDown(new MouseButtonEventArgs(p));
            if (up)
            {
                // the button comes up on the topmost shape under the mouse, then on the map beneath it
                MapMultiShapeBase shape = ShapeAt(target, location);
                if (shape != null) shape.RaiseMouseLeftButtonUp(new MouseButtonEventArgs(p));
                target.RaiseMouseLeftButtonUp(new MouseButtonEventArgs(p));
            }
        }

        static void Lasso(List<Location> points)
        {
            MouseAt(map, points[0], true, false);
            foreach (Location l in points.Skip(1)) map.RaiseMouseMove(new MouseEventArgs(map.LocationToViewportPoint(l)));
            MouseAt(map, points[points.Count - 1], false, true);
        }

        /// <summary>The mouse leaves the shape it was over and enters the topmost visible shape under the point.</summary>
        static void Hover(Location location)
        {
            Point p = map.LocationToViewportPoint(location);
            map.RaiseMouseMove(new MouseEventArgs(p));
            MapMultiShapeBase shape = ShapeAt(map, location);
            if (shape == hovered) return;
            if (hovered != null) hovered.RaiseMouseLeave(new MouseEventArgs(p));
            hovered = shape;
            if (shape != null) shape.RaiseMouseEnter(new MouseEventArgs(p));
        }

        static MapMultiShapeBase ShapeAt(Map target, Location location)
        {
            return target.Children.OfType<MapLayer>().Where(l => l.Visibility == Visibility.Visible)
                .SelectMany(l => l.Children.OfType<MapMultiShapeBase>())
                .LastOrDefault(s => s.Visibility == Visibility.Visible && Inside(s, location));
        }

        /// <summary>
        /// A point counts as on a shape when an even-odd test on latitude and longitude puts it
        /// inside the vertex rings. Silverlight hit testing works on rendered pixels instead, so
        /// strokes and screen rounding play no part here.
        /// </summary>
        static bool Inside(MapMultiShapeBase shape, Location l)
        {
            bool inside = false;
            foreach (LocationCollection ring in shape.Vertices)
                for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
                    if ((ring[i].Latitude > l.Latitude) != (ring[j].Latitude > l.Latitude) &&
                        l.Longitude < (ring[j].Longitude - ring[i].Longitude) * (l.Latitude - ring[i].Latitude) / (ring[j].Latitude - ring[i].Latitude) + ring[i].Longitude)
                        inside = !inside;
            return inside;
        }
    }

    public static class Program
    {
        public static int Main()
        {
            Host.Start();
            Console.WriteLine(Host.Help);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim().ToLowerInvariant() != "quit")
            {
                try
                {
                    Host.Run(line);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error: " + ex.Message);
                }
            }
            return 0;
        }
    }
}
