using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Maps.MapControl;

namespace PelvoZa.libSvOpenDistricts.MapTools
{
    /// <summary>
    /// Collects the user's selection on the map: one point in Click mode, the path drawn with the left
    /// button held down in Lasso mode (closed back to its first point).  Done is raised when a selection
    /// is complete; GetWKT gives the last selection as well known text.
    /// </summary>
    public class MapLasso
    {
        #region Events
        public delegate void LassoDoneHandler();
        public event LassoDoneHandler Done;

        private void RaiseDone()
        {
            if (Done != null)
            {
                Done();
            }
        }
        #endregion

        #region private vars
        private Map map;
        private MapLayer lassoLayer = new MapLayer();
        private MapPolyline lassoLine = new MapPolyline();
        private enumLassoMode lassoMode = enumLassoMode.Off;
        private bool isDrawing = false;
        private LocationCollection lassoLocations = new LocationCollection();
        private LocationCollection lastLassoLocations = new LocationCollection();
        #endregion

        #region Constructor
        public MapLasso(Map map)
        {
            this.map = map;

            lassoLine.Stroke = new SolidColorBrush(Colors.Red);
            lassoLine.StrokeThickness = 2;
            lassoLine.Visibility = Visibility.Collapsed;
            lassoLayer.Children.Add(lassoLine);
            map.Children.Add(lassoLayer);

            map.MouseLeftButtonDown += new MouseButtonEventHandler(OnMapMouseLeftButtonDown);
            map.MouseMove += new MouseEventHandler(OnMapMouseMove);
            map.MouseLeftButtonUp += new MouseButtonEventHandler(OnMapMouseLeftButtonUp);
        }
        #endregion

        #region Public
        /// <summary>
        /// sets the mode and drops a selection that is being drawn; the last selection stays for GetWKT and redo
        /// </summary>
        /// <param name="mode"></param>
        public void Reset(enumLassoMode mode)
        {
            lassoMode = mode;
            isDrawing = false;
        }

        public string GetWKT()
        {
            return MapWellKnownText.WktFromLocations(lastLassoLocations);
        }

        public void Hide()
        {
            lassoLine.Visibility = Visibility.Collapsed;
        }

        public bool isLassoActive()
        {
            return (lassoMode != enumLassoMode.Off) && (lastLassoLocations.Count > 0);
        }

        /// <summary>
        /// shows the last selection again and hands it on as a new one
        /// </summary>
        public void RedoLastLasso()
        {
            if (lastLassoLocations.Count > 0)
            {
                ShowLine(lastLassoLocations);
                RaiseDone();
            }
        }
        #endregion

        #region Mouse Events
        private void OnMapMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (lassoMode == enumLassoMode.Lasso)
            {
                e.Handled = true; // the map must not pan while the lasso is drawn
                isDrawing = true;
                lassoLocations = new LocationCollection();
                lassoLocations.Add(GetLocation(e));
                ShowLine(lassoLocations);
            }
        }

        private void OnMapMouseMove(object sender, MouseEventArgs e)
        {
            if (isDrawing)
            {
                AddLocation(GetLocation(e));
            }
        }

        private void OnMapMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (lassoMode == enumLassoMode.Click)
            {
                lastLassoLocations = new LocationCollection();
                lastLassoLocations.Add(GetLocation(e));
                RaiseDone();
            }
            else if (isDrawing)
            {
                isDrawing = false;
                AddLocation(GetLocation(e));
                lassoLocations.Add(lassoLocations[0]); // close the lasso
                lastLassoLocations = lassoLocations;
                RaiseDone();
            }
        }
        #endregion

        #region private
        private Location GetLocation(MouseEventArgs e)
        {
            return map.ViewportPointToLocation(e.GetPosition(map));
        }

        private void AddLocation(Location location)
        {
            Location previous = lassoLocations[lassoLocations.Count - 1];
            if (previous.Latitude != location.Latitude || previous.Longitude != location.Longitude)
            {
                lassoLocations.Add(location);
            }
        }

        private void ShowLine(LocationCollection locations)
        {
            lassoLine.Locations = locations;
            lassoLine.Visibility = Visibility.Visible;
        }
        #endregion
    }
}
