/*
 * Backs the district-drawing shell as one bindable view model: it holds map view state, the
 * display and build layer lists, modal-dialog gating and every command, and re-publishes its
 * members' changes as its own. Initialize wires the service layer, census geometry, plan types,
 * labels, fills, the district map layer, the plan and the lasso, then asks the server for layers.
 * The shell counts as ready once geometry, plan types and layers have all reported in without
 * error. District edits flow from lasso, shading, cut, paste or undo into the plan, then out as
 * one server shape request per changed district, with districtBuildRequestCount and
 * districtBuildInProgress refusing new edits until every answer is back. Plans come in from local
 * or cloud files as KMZ or DOJ, and maps go out as single PDFs through a save dialog or as a batch
 * queue written to isolated storage one file at a time. The constructor only builds commands, so
 * Initialize must run before any command's CanExecute reads districtPlan.
 */
using System;
using System.ComponentModel;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Browser;

using System.Windows.Printing;
using System.IO;
using System.IO.IsolatedStorage;

using C1.Silverlight.Pdf;

using Microsoft.Maps.MapControl;

using PelvoZa.libSvCommonUtilities;
using PelvoZa.libSvBingMapsMultiShape;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvDTO;
using PelvoZa.libSvKMZ;
using PelvoZa.libSvKMZ.KML;
using PelvoZa.libSvUIControls;
using PelvoZa.libSvUtilities;

using PelvoZa.libSvUtilities.Commands;
using PelvoZa.libSvUtilities.Logging;

using PelvoZa.libSvOpenDistricts;
using PelvoZa.libSvOpenDistricts.Census;
using PelvoZa.libSvOpenDistricts.Criteria;
using PelvoZa.libSvOpenDistricts.Dialogs;
using PelvoZa.libSvOpenDistricts.enumerations;
using PelvoZa.libSvOpenDistricts.DataService;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.MapShapes;
using PelvoZa.libSvOpenDistricts.MapTools;
using PelvoZa.libSvOpenDistricts.PDF;
using PelvoZa.libSvOpenDistricts.StorageIsolated;
using PelvoZa.libSvOpenDistricts.SummaryDataGrid;
using PelvoZa.SilverlightOpenDistricts;


namespace PelvoZa.libSvOpenDistricts.ViewModel
{
    /// <summary>
    /// The one view model for the whole shell. Everything the commands touch (districtPlan,
    /// serviceDAL, mapLasso, the layers) exists only after Initialize has run.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        #region Shell Operations

        public const double maxMapZoomLevel = 20;
        /// <summary>
        /// Isolated-storage folder that OnBatchPDFMapComplete deletes from and writes each batch
        /// PDF into.
        /// </summary>
        private const string IsolatedStorageBatchPDFDirectory = "BatchPDF";
        /// <summary>
        /// OnBatchPDFMapComplete closes the batch once pdfBatchFailureCount exceeds this. With 2,
        /// the first and second failed maps are skipped and the third failure stops the whole
        /// batch.
        /// </summary>
        private const int MaxPDFBatchErrorCount = 2;

        #region Constructor and PropertyChanged
        public ViewModelBase()
        {
            // Commands must exist before the view binds to them, which is why they are built here
            // rather than in Initialize.
            IntializeCommands();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for any name, including names with no backing property here such
        /// as saveRightMenuColumnWidth. It is also how member objects' changes are re-published
        /// through OnMemberPropertyChanged. Does nothing when no one is subscribed.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion Constructor and PropertyChanged

        #region PropertyNotifyUser
        public static event NotifyUserEventHandler NotifyUser = null;
        /// <summary>
        /// Static.  Anybody can call this to yell at the user
        /// </summary>
        /// <param name="message"></param>
        public static void RaiseNotifyUser(string message, Exception ex)
        {
            if (NotifyUser != null)
            {
                NotifyUserEventHandlerArgs args = new NotifyUserEventHandlerArgs(message, ex);
                NotifyUser(args);
            }
        }
        #endregion Property NotifyUser

        #region Property myXamlMainMap
        private Microsoft.Maps.MapControl.Map _myXamlMainMap;
        /// <summary>
        /// Assigned by Initialize before any layer, the district layer or the lasso is built,
        /// because each of those is constructed against this map instance.
        /// </summary>
        public Microsoft.Maps.MapControl.Map myXamlMainMap
        {
            get { return _myXamlMainMap; }
            set
            {
                if (_myXamlMainMap != value)
                {
                    _myXamlMainMap = value;
                    NotifyPropertyChanged("myXamlMainMap");
                }
            }
        }

        #endregion Property myXamlMainMap

        #region Property IsShowEdgesChecked
        private bool _IsShowEdgesChecked;
        public bool IsShowEdgesChecked
        {
            get { return _IsShowEdgesChecked; }
            set
            {
                if (_IsShowEdgesChecked != value)
                {
                    _IsShowEdgesChecked = value;
                    NotifyPropertyChanged("IsShowEdgesChecked");
                }
            }
        }


        #endregion Property IsShowEdgesChecked

        #region Property findStatus
        private string _findStatus;
        public string findStatus
        {
            get { return _findStatus; }
            set
            {
                if (_findStatus != value)
                {
                    _findStatus = value;
                    NotifyPropertyChanged("findStatus");
                }
            }
        }
        #endregion

        #region Property mapStatus
        private string _mapStatus;
        public string mapStatus
        {
            get { return _mapStatus; }
            set
            {
                if (_mapStatus != value)
                {
                    _mapStatus = value;
                    NotifyPropertyChanged("mapStatus");
                }
            }
        }
        #endregion

        #region Property showRoadMap
        private bool _showRoadMap;
        /// <summary>
        /// Switch to show/hide road map
        /// </summary>
        public bool showRoadMap
        {
            get { return _showRoadMap; }
            set
            {
                if (_showRoadMap != value)
                {
                    _showRoadMap = value;
                    NotifyPropertyChanged("showRoadMap");
                }
            }
        }
        #endregion
        #region Property mapCenter
        public Location mapCenterDefault = new Location(28, -84);
        /// <summary>
        /// Initialize and OnMapViewChangeEnd recenter with mapPanControl.mapCenterDefault, and
        /// mapPanControl decides when a view has left the allowed pan limits.
        /// </summary>
        public MapPanControl mapPanControl = new MapPanControl();

        private Location _mapCenter;
        public Location mapCenter
        {
            get { return _mapCenter; }
            set
            {
                if (_mapCenter != value)
                {
                    _mapCenter = value;
                    NotifyPropertyChanged("mapCenter");
                }
            }
        }
        #endregion Property mapCenter

        #region Property mapZoomLevel
        private double _mapZoomLevel;
        public double mapZoomLevel
        {
            get { return _mapZoomLevel; }
            set
            {
                if (_mapZoomLevel != value)
                {
                    _mapZoomLevel = value;
                    NotifyPropertyChanged("mapZoomLevel");
                }
            }
        }
        #endregion Property mapZoomLevel

        #region Property displayMouseLatLon
        /// <summary>
        /// Formats the last mouse position as latitude and longitude with six decimals, for example
        /// 1.500000 / -2.250000. It is an empty string before the mouse has reported a position. It
        /// has no setter; the mapMouseLatLon setter raises this name so bindings refresh.
        /// </summary>
        public string displayMouseLatLon
        {
            get
            {
                if (mapMouseLatLon != null)
                {
                    return mapMouseLatLon.Latitude.ToString("F6") + " / " + mapMouseLatLon.Longitude.ToString("F6");
                }
                return "";
            }
        }


        #endregion Property displayMouseLatLon

        #region Property mapMouseLatLon
        private Location _mapMouseLatLon;
        public Location mapMouseLatLon
        {
            get { return _mapMouseLatLon; }
            set
            {
                if (value != _mapMouseLatLon)
                {
                    _mapMouseLatLon = value;
                    NotifyPropertyChanged("mapMouseLatLon");
                    NotifyPropertyChanged("displayMouseLatLon");
                }
            }
        }
        #endregion Property mapMouseLatLon

        #region Property mapLatLonNW
        private Location _mapLatLonNW;
        public Location mapLatLonNW
        {
            get { return _mapLatLonNW; }
            set
            {
                if (_mapLatLonNW != value)
                {
                    _mapLatLonNW = value;
                    NotifyPropertyChanged("mapLatLonNW");
                }
            }
        }
        #endregion Property mapLatLonNW

        #region Property mapLatLonSE
        private Location _mapLatLonSE;
        public Location mapLatLonSE
        {
            get { return _mapLatLonSE; }
            set
            {
                if (_mapLatLonSE != value)
                {
                    _mapLatLonSE = value;
                    NotifyPropertyChanged("mapLatLonSE");
                }
            }
        }
        #endregion Property mapLatLonSE

        #region Property mapViewPortNW
        private Point _mapViewPortNW;
        public Point mapViewPortNW
        {
            get { return _mapViewPortNW; }
            set
            {
                if (_mapViewPortNW != value)
                {
                    _mapViewPortNW = value;
                    NotifyPropertyChanged("mapViewPortNW");
                }
            }
        }
        #endregion Property mapViewPortNW

        #region Property mapViewPortSE
        private Point _mapViewPortSE;
        public Point mapViewPortSE
        {
            get { return _mapViewPortSE; }
            set
            {
                if (_mapViewPortSE != value)
                {
                    _mapViewPortSE = value;
                    NotifyPropertyChanged("mapViewPortSE");
                }
            }
        }
        #endregion Property mapViewPortSE

        #region Property mapLongitudePerPixel
        /// <summary>
        /// Degrees of longitude per screen pixel, from the corners that OnMapViewChangeEnd records:
        /// the longitude span NW minus SE, divided by the pixel width SE minus NW. With NW
        /// longitude -90, SE longitude -80 and viewport X of 0 and 1000, it gives -10 / 1000 =
        /// -0.01. It returns 0 until both corners are known, and the empty setter lets two-way
        /// bindings attach without changing anything.
        /// </summary>
        public double mapLongitudePerPixel
        {
            get
            {
                if(_mapLatLonNW == null | _mapLatLonSE == null)
                {
                    return 0;
                }
                else
                {
                    double deltaPixels = (this._mapViewPortSE.X - this._mapViewPortNW.X);
                    double deltaDegrees = (this._mapLatLonNW.Longitude - this._mapLatLonSE.Longitude);

                    return deltaDegrees / deltaPixels;
                }
            }
            set { }
        }
        #endregion Property mapLongitudePerPixel

        #region Property mapLatitudePerPixel
        /// <summary>
        /// Same ratio for latitude: NW latitude minus SE latitude over the viewport's pixel height.
        /// With latitudes 30 and 24 and viewport Y of 0 and 600, it gives 6 / 600 = 0.01 degrees
        /// per pixel; it is 0 until both corners are recorded.
        /// </summary>
        public double mapLatitudePerPixel
        {
            get
            {
                if (_mapLatLonNW == null | _mapLatLonSE == null)
                {
                    return 0;
                }
                else
                {
                    double deltaPixels = (this._mapViewPortSE.Y - this._mapViewPortNW.Y);
                    double deltaDegrees = (this._mapLatLonNW.Latitude - this._mapLatLonSE.Latitude);

                    return deltaDegrees / deltaPixels;
                }
            }
            set { }
        }
        #endregion Property mapLatitudePerPixel

        #region Property isEditConfig
        private bool _isEditConfig = false;
        public bool isEditConfig
        {
            get { return _isEditConfig; }
            set
            {
                if (_isEditConfig != value)
                {
                    _isEditConfig = value;
                    NotifyPropertyChanged("isEditConfig");
                }
            }
        }
        #endregion Property isEditConfig

        #region Property mapBackgroundBrush
        private SolidColorBrush _mapBackgroundBrush = new SolidColorBrush(Colors.LightGray);
        public SolidColorBrush mapBackgroundBrush
        {
            get { return _mapBackgroundBrush; }
            set
            {
                if (_mapBackgroundBrush != value)
                {
                    _mapBackgroundBrush = value;
                    NotifyPropertyChanged("mapBackgroundBrush");
                }
            }
        }
        #endregion Property mapBackgroundBrush

        #region Methods SetMapCenter, OnMapViewChangeStart, OnMapViewChangeEnd
        /// <summary>
        /// The parameter is cast with as, so anything that is not a Location, including null, sets
        /// mapCenter to null instead of throwing. A Location becomes the new center the view is
        /// notified about.
        /// </summary>
        public void SetMapCenter(Object parameter)
        {
            try
            {
                mapCenter = parameter as Location;
            }
            catch
            {

            }
        }

        /// <summary>
        /// This method is called by the View when the map is moving
        /// </summary>
        public void OnMapViewChangeStart(Map map)
        {
            // Every display layer and the district layer are hidden for the duration of the move.
            // OnMapViewChangeEnd is what reactivates the display layers and redraws districts, so
            // these two calls work as a pair.
            foreach (MapShapeLayer l in mapLayerList) { 
                l.HideLayer();
            }
           
            districtMapLayer.HideLayer();

        }

        /// <summary>
        /// This method is called by the View after the map has been moved
        /// </summary>
        public void OnMapViewChangeEnd(Map map)
        {
            // Records the new corners in both lat/lon and viewport pixels and republishes the
            // derived per-pixel scales. It pulls the view back to the default center if it has
            // strayed outside the pan limits, then reactivates every display layer. Any failure is
            // logged rather than thrown.
            try
            {
                this.mapLatLonNW = map.BoundingRectangle.Northwest;
                this.mapLatLonSE = map.BoundingRectangle.Southeast;
                // Converting the same corners to viewport points gives the pixel extents that
                // mapLongitudePerPixel and mapLatitudePerPixel divide by.
                this.mapViewPortNW = map.LocationToViewportPoint(map.BoundingRectangle.Northwest);
                this.mapViewPortSE = map.LocationToViewportPoint(map.BoundingRectangle.Southeast);

                // Those two properties are computed and have no setter logic, so their change must
                // be raised by hand once all four corner values are in place.
                this.NotifyPropertyChanged("mapLongitudePerPixel");
                this.NotifyPropertyChanged("mapLatitudePerPixel");

                // When the corners fall outside mapPanControl's limits, the center is reset to its
                // default and the bound view is notified of the new center.
                if (mapPanControl.IsViewOutsideLimits(this.mapLatLonNW, this.mapLatLonSE))
                {
                    this.mapCenter = mapPanControl.mapCenterDefault;
                }
                foreach (MapShapeLayer l in mapLayerList)
                {
                    // Raising inZoomRange makes bindings re-read it for the new zoom. It also
                    // reaches layerPropertyChangedEventHandler, which re-raises
                    // isSelectedBuildLayerHidden, because build layers are the same objects as
                    // these.
                    l.NotifyPropertyChanged("inZoomRange");
                    l.ActivateLayer();
                }

                // isVisible rather than showLayer decides here. A visible district layer has the
                // plan fetch the districts in view; otherwise HideLayer is called again, matching
                // OnMapViewChangeStart.
                if (districtMapLayer.isVisible)
                {
                    districtPlan.GetDistrictsInView();
                }
                else
                {
                    districtMapLayer.HideLayer();
                }
            }
            catch (Exception exc)
            {
                Log.HandleInternalError(exc.Message);
            }
        }

        #endregion Methods SetMapCenter, OnMapViewChangeStart, OnMapViewChangeEnd

        #region Property miniMapZoomLevel
        private double _miniMapZoomLevel = 4;
        public double miniMapZoomLevel
        {
            get { return _miniMapZoomLevel; }
            set
            {
                if (_miniMapZoomLevel != value)
                {
                    _miniMapZoomLevel = value;
                    NotifyPropertyChanged("miniMapZoomLevel");
                }
            }
        }
        #endregion Property miniMapZoomLevel

        #region Property mapLayerList
        /// <summary>
        /// Every display layer in ascending displayOrder. buildLayerList holds a subset of these
        /// same instances, not copies, so a flag changed on one is seen through both lists.
        /// </summary>
        private ObservableCollection<MapShapeLayer> _mapLayerList = new ObservableCollection<MapShapeLayer>();
        public ObservableCollection<MapShapeLayer> mapLayerList
        {
            get { return _mapLayerList; }
            set
            {
                if (_mapLayerList != value)
                {
                    _mapLayerList = value;
                    NotifyPropertyChanged("mapLayerList");
                }
            }
        }
        #endregion Property mapLayerList

        #region Property isSelectedBuildLayerHidden
        /// <summary>
        /// True when there is no usable selection (null list, index below 0 or past the end), or
        /// when the selected build layer is out of zoom range or switched off. With 3 build layers
        /// and index 3 it returns true. CmdBuildShadedCanExecute reads it, and the empty setter
        /// only satisfies bindings.
        /// </summary>
        public bool isSelectedBuildLayerHidden
        {
            get
            {
                if (null == buildLayerList)
                    return true;
                if (buildLayerListSelectedIndex < 0)
                    return true;
                if (buildLayerListSelectedIndex > buildLayerList.Count - 1)
                    return true;

                return !((buildLayerList[buildLayerListSelectedIndex].inZoomRange)
                    & (buildLayerList[buildLayerListSelectedIndex].showLayer));
            }
            set { }
        }
        

        #endregion Property isSelectedBuildLayerHidden

        #region Property buildLayerListSelectedIndex
        /// <summary>
        /// Starts at -1, which isSelectedBuildLayerHidden treats as no selection, until
        /// InitializeLayers selects index 0. Each change also raises isSelectedBuildLayerHidden,
        /// because that value depends on which layer is chosen.
        /// </summary>
        private int _buildLayerListSelectedIndex = -1;
        public int buildLayerListSelectedIndex
        {
            get { return _buildLayerListSelectedIndex; }
            set
            {
                if (_buildLayerListSelectedIndex != value)
                {
                    _buildLayerListSelectedIndex = value;
                    NotifyPropertyChanged("buildLayerListSelectedIndex");
                    NotifyPropertyChanged("isSelectedBuildLayerHidden");

                }
            }
        }
        #endregion Property buildLayerListSelectedIndex

        #region Property buildLayerList
        private ObservableCollection<MapShapeLayer> _buildLayerList = new ObservableCollection<MapShapeLayer>();
        public ObservableCollection<MapShapeLayer> buildLayerList
        {
            get { return _buildLayerList; }
            set
            {
                if (_buildLayerList != value)
                {
                    _buildLayerList = value;
                    NotifyPropertyChanged("buildLayerList");
                }
            }
        }
        #endregion Property buildLayerList

        #region Methods InitializeLayers, layerPropertyChangedEventHandler, ShowLayer

        /// <summary>
        /// Init the collection based on the layer list
        /// 
        /// We keep mapLayerList which contains all the 'display' only layers and 
        /// buildLayerList which contains all the layers on which you can operate the build function (such as lasso)
        /// 
        /// </summary>
        /// <param name="layerList"></param>
        public void InitializeLayers(ObservableCollection<LayerDTO> layerList)
        {
            // Builds a MapShapeLayer for every display LayerDTO in descending displayOrder, then
            // adds them to mapLayerList in ascending order. Each layer is given regionLabel and
            // regionFill, so those must be set before the server's layer list arrives; Initialize
            // creates them before calling GetLayers.
            MapShapeLayer lyr;


            // Now that we have the list, get a list of map layers we will show
            // 
            List<MapShapeLayer> tmpMapLayerList = new List<MapShapeLayer>();
            foreach (LayerDTO lr in from a in layerList where a.isDisplayLayer orderby a.displayOrder descending select a)
            {
                // Each layer shares serviceDAL, the main map, regionLabel and regionFill. Unlike
                // the district layer from createDistrictMapLayer, it is added at top with false,
                // and predefinedRegions is set true.
                lyr = new MapShapeLayer(serviceDAL, this.myXamlMainMap, lr, MapShapeLayer.enuMLayerAddLocation.top, false, regionLabel, regionFill);
                lyr.SetRegionDetails(1,lyr.lineStroke, 3, new SolidColorBrush(Colors.Magenta));
                lyr.predefinedRegions = true; 

                // Subscribing here lets zoom or visibility changes on any layer refresh
                // isSelectedBuildLayerHidden.
                lyr.PropertyChanged += new PropertyChangedEventHandler(layerPropertyChangedEventHandler);
                tmpMapLayerList.Add(lyr);
            }
            
            // The second pass re-sorts ascending: layers with orders 3, 1, 2 are constructed as 3,
            // 2, 1 and listed as 1, 2, 3.
            foreach (MapShapeLayer lr in from a in tmpMapLayerList where a.isDisplayLayer orderby a.displayOrder select a)
            {
                this.mapLayerList.Add(lr);
            }


            // Show the county layer by default
            foreach (MapShapeLayer lr in this.mapLayerList)
            {
                // Layers whose layerAbbr is CTY are switched on; if no layer has that
                // abbreviation, every layer starts hidden.
                if (lr.layerAbbr == "CTY")
                    lr.showLayer = true;
            }


            // Now, load all layers that can be built on into the list that the build combobox will display
            //
            this.buildLayerList = new ObservableCollection<MapShapeLayer>();
            var configLayers = from a in this.mapLayerList where a.isConfigLayer orderby a.displayOrder select a;
            foreach (MapShapeLayer lr in configLayers)
            {
                this.buildLayerList.Add(lr);
            }
            var otherBuildLayers = from a in this.mapLayerList where a.isBuildLayer & (!a.isConfigLayer) orderby a.displayOrder descending select a;
            foreach (MapShapeLayer lr in otherBuildLayers)
            {
                this.buildLayerList.Add(lr);
            }

            // Select the first[0] layer by default
            this.buildLayerListSelectedIndex = 0;
        }

        /// <summary>
        /// Both property names feed isSelectedBuildLayerHidden; any other layer property change is
        /// ignored here.
        /// </summary>
        private void layerPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "inZoomRange")
                this.NotifyPropertyChanged("isSelectedBuildLayerHidden");

            if(e.PropertyName == "showLayer")
                this.NotifyPropertyChanged("isSelectedBuildLayerHidden");
        }


        public void ShowLayer(int layerIndex)
        {
            // layerIndex is a position in mapLayerList, not a layerID. An index outside the
            // collection throws ArgumentOutOfRangeException.
            mapLayerList[layerIndex].showLayer = true;
        }
        #endregion Methods InitializeLayers, layerPropertyChangedEventHandler, ShowLayer

        #region Property isDialogOpen
        private bool _isDialogOpen = false;
        /// <summary>
        /// One flag shared by every dialog-driven command. Their CanExecute methods test it, so
        /// while it is true those commands stay disabled and a second dialog cannot be opened
        /// through them.
        /// </summary>
        public bool isDialogOpen
        {
            get { return _isDialogOpen; }
            set
            {
                if (value != _isDialogOpen)
                {
                    _isDialogOpen = value;
                    NotifyPropertyChanged("isDialogOpen");
                }
            }
        }
        /// <summary>
        /// The command argument is ignored and reservations are not counted. A single ReleaseDialog
        /// clears the flag no matter which command reserved it or how many times.
        /// </summary>
        public void ReserveDialog(DelegateCommand cmd)
        {
            isDialogOpen = true;
        }
        public void ReleaseDialog(DelegateCommand cmd)
        {
            isDialogOpen = false;
        } 
        #endregion

        #region Command CmdMiniMapMouseLeftButtonDown
        private bool CmdMiniMapMouseClickCanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// The parameter, expected to be a Location, becomes the main map's center through
        /// SetMapCenter.
        /// </summary>
        private void CmdMiniMapMouseClickExecute(object parameter)
        {
            SetMapCenter(parameter);
        }
        #endregion Command CmdMiniMapMouseLeftButtonDown


        #region Command CmdBuildUndo
        private bool CmdBuildUndoCanExecute(object parameter)
        {
            // Undo is offered only while the census geometry history reports something to undo.
            // The undo itself runs through BuildDistrictUsing, so it is refused during a build and
            // redraws the changed districts.
            if (this.censusGeometry.history == null || !this.censusGeometry.history.isUndoAvailable)
            {
                return false;
            }
            return true;
        }
        private void CmdBuildUndoExecute(object parameter)
        {
            BuildDistrictUsing(DistrictBuildTypes.Undo);
        }
        #endregion Command CmdUndo

        #region Property isDistrictRenumberDialogActive
        private bool _isDistrictRenumberDialogActive = false;
        /// <summary>
        /// Only the change to true is announced. Setting it back to false stores the value without
        /// notifying, so bindings are not told about the reset.
        /// </summary>
        public bool isDistrictRenumberDialogActive
        {
            get { return _isDistrictRenumberDialogActive; }
            set
            {
                if (_isDistrictRenumberDialogActive != value)
                {
                    _isDistrictRenumberDialogActive = value;
                    if (_isDistrictRenumberDialogActive)
                        NotifyPropertyChanged("isDistrictRenumberDialogActive");
                }
            }
        }
        #endregion Property isDistrictRenumberDialogActive


        #region Property districtPlan
        private DistrictPlan _districtPlan;
        public DistrictPlan districtPlan
        {
            get { return _districtPlan; }
            set
            {
                if (_districtPlan != value)
                {
                    _districtPlan = value;
                    NotifyPropertyChanged("districtPlan");
                }
            }
        }
        #endregion Property districtPlan

        #region Property districtMapLayer
        MapShapeLayer _districtMapLayer;
        public MapShapeLayer districtMapLayer
        {
            get { return _districtMapLayer; }
            set
            {
                if (_districtMapLayer != value)
                {
                    _districtMapLayer = value;
                }
            }
        }

        /// <summary>
        /// Builds the district layer from a hand-made LayerDTO rather than a server one: id -1,
        /// zoom range 1 to 21, not stored in memory, not a graph layer and not a find layer. It
        /// takes districtLabel and districtFill, so Initialize calls it after both exist.
        /// DistrictPlan is constructed afterwards because it is given this layer.
        /// </summary>
        private void createDistrictMapLayer()
        {
            LayerDTO ld = new LayerDTO();
            ld.layerid = -1;
            ld.layername = "Districts";
            ld.defaultstrokecolor = "BLUE";
            ld.defaultfillcolor = "ORANGE";
            ld.zoommin = 1;
            ld.zoommax = 21;
            ld.isStoreInMemory = false;
            ld.isGraphLayer = false;
            ld.isFindLayer = false;
            this.districtMapLayer = new MapShapeLayer(this.serviceDAL, this.myXamlMainMap, ld, MapShapeLayer.enuMLayerAddLocation.bottom, true, districtLabel, districtFill);

            // create with blue lines and blue fill
            this.districtMapLayer.SetRegionDetails(1, new SolidColorBrush(Colors.Blue), 1, new SolidColorBrush(Colors.Blue));
            this.districtMapLayer.showFill = true;
            this.districtMapLayer.predefinedRegions = false;
            this.districtMapLayer.showLayer = true;
            this.districtMapLayer.showRegionNames = true;

            // Turning the district layer on triggers a fetch of the districts in view through
            // OnDistrictMapLayerPropertyChanged.
            this.districtMapLayer.PropertyChanged += new PropertyChangedEventHandler(OnDistrictMapLayerPropertyChanged);
        }

        #endregion Property districtMapLayer


        #region Method OnDistrictMapLayerPropertyChanged
        void OnDistrictMapLayerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only showLayer becoming true matters here; switching the layer off does nothing in
            // this handler.
            if (e.PropertyName == "showLayer")
            {
                if (districtMapLayer.showLayer)
                {
                    this.districtPlan.GetDistrictsInView();
                }
            }
        }
        #endregion Method OnDistrictMapLayerPropertyChanged


        #region Method OnDistrictLabelDataChanged
        /// <summary>
        /// Raised by districtLabel when its label data changes; the district layer is asked to
        /// replace its labels.
        /// </summary>
        void OnDistrictLabelDataChanged(object sender, EventArgs args)
        {
            districtMapLayer.ReplaceLabels();
        }
        #endregion Method OnDistrictLabelDataChanged

        #region Method OnDistrictFillConditionsChanged
        /// <summary>
        /// Raised by districtFill when its fill conditions change; the district layer is asked to
        /// replace its fill colors.
        /// </summary>
        void OnDistrictFillConditionsChanged(object sender, EventArgs args)
        {
            districtMapLayer.ReplaceFillColor();
        }
        #endregion Method OnDistrictFillConditionsChanged




        #region Property isGetUnassignedRegionsVisible
        /// <summary>
        /// Starts true. CmdToolsGetUnassignedRegions only ever sets it to true, and nothing in this
        /// class clears it.
        /// </summary>
        private bool _isGetUnassignedRegionsVisible = true;
        public bool isGetUnassignedRegionsVisible
        {
            get { return _isGetUnassignedRegionsVisible; }
            set
            {
                if (_isGetUnassignedRegionsVisible != value)
                {
                    _isGetUnassignedRegionsVisible = value;
                    NotifyPropertyChanged("isGetUnassignedRegionsVisible");
                }
            }
        } 
        #endregion Property isGetUnassignedRegionsVisible

        #region Command CmdToolsGetUnassignedRegions
        private bool CmdToolsGetUnassignedRegionsCanExecute(object parameter)
        {
            return true;
        }

        private void CmdToolsGetUnassignedRegionsExecute(object parameter)
        {
            this.isGetUnassignedRegionsVisible = true;
        }
        #endregion Command CmdToolsGetUnassignedRegions





        #region Property isRightMenuVisible
        private bool _isRightMenuVisible = true;
        public bool isRightMenuVisible
        {
            get { return _isRightMenuVisible; }
            set
            {
                if (_isRightMenuVisible != value)
                {
                    _isRightMenuVisible = value;
                    NotifyPropertyChanged("isRightMenuVisible");
                    NotifyPropertyChanged("rightMenuCommandLabel");
                }
            }
        }
        /// <summary>
        /// Arrow text for the toggle button: &gt;&gt; while the right menu is open, &lt;&lt; once
        /// it is collapsed. isRightMenuVisible raises this name whenever it flips.
        /// </summary>
        public string rightMenuCommandLabel
        {
            get
            {
                if (isRightMenuVisible)
                {
                    return ">>";
                }
                else
                {
                    return "<<";
                }
            }
        }

        private double _rightMenuColumnWidth = 0;
        /// <summary>
        /// Reports the stored width while the menu is open and 0 while it is collapsed, so a bound
        /// column shrinks to nothing without losing the saved width. Reading it while collapsed
        /// also raises saveRightMenuColumnWidth, a name with no property here, for listeners to
        /// react to. The setter stores any value without notifying.
        /// </summary>
        public double rightMenuColumnWidth
        {
            get 
            { 
                
                if (isRightMenuVisible)
                {
                    return _rightMenuColumnWidth;
                }
                else
                {
                    NotifyPropertyChanged("saveRightMenuColumnWidth");
                    return 0;
                }
            }
            set { _rightMenuColumnWidth = value; }
        }




        #endregion Property isRightMenuVisible

        #region Command CmdToggleShowRightMenu
        private bool CmdToggleShowRightMenuCanExecute(object parameter)
        {
            return true;
        }

        private void CmdToggleShowRightMenuExecute(object parameter)
        {
            // Flips visibility; the isRightMenuVisible setter then raises the label change so the
            // arrow text follows.
            if (isRightMenuVisible)
            {
                isRightMenuVisible = false;
            }
            else
            {
                isRightMenuVisible = true;
            }
        }
        #endregion Command CmdToggleShowRightMenu


        #region Command CmdBatchPDFReportsClose
        private bool CmdReportsBatchPDFCloseCanExecute(object parameter)
        {
            return true;
        }
        private void CmdReportsBatchPDFCloseExecute(object parameter)
        {
            try
            {
                this.BatchPDFClose();
            }
            catch (Exception e)
            {
                Log.HandleException(e);
            }
        } 
        #endregion CmdBatchPDFReportsClose


        #region Property districtPlanBatchPdfDlg
        public BatchPdfDlg batchPdfDlg;
        #endregion Property districtPlanBatchPdfDlg

        #region Command CmdReportsBatchPDF
        private bool CmdReportsBatchPDFCanExecute(object parameter)
        {
            // Batch printing needs at least one district and no open dialog. Both sides of the
            // non-short-circuit & are evaluated, so districtPlan must already exist.
            return (districtPlan.districtCount > 0 & !isDialogOpen);
        }

        private void CmdReportsBatchPDFExecute(object parameter)
        {
            try
            {
                // Reserves the shared dialog slot and opens BatchPdfDlg with the plan name.
                // StartBatchPDFPrint is the callback that receives the dialog's OK or cancel.
                ReserveDialog(CmdReportsBatchPDF);
                batchPdfDlg = new BatchPdfDlg(OnMemberPropertyChanged, DisplayPanelForDialogs, 
                    districtPlan.districtPlanName);
                batchPdfDlg.Start(StartBatchPDFPrint);
            }
            catch (Exception ex)
            {
                Log.NotifyUser("Error starting Batch PDF print : " + ex.Message);
                ReleaseDialog(CmdReportsBatchPDF);
            }
        }
        private void StartBatchPDFPrint(bool result)
        {
            // On OK the batch starts with the dialog's title and a file root whose spaces become
            // underscores. A root of My Plan becomes My_Plan, giving names such as
            // My_Plan_District_001_32x32.pdf. The dialog slot is released in every case, while the
            // batch itself carries on through PDFMapComplete callbacks.
            try
            {
                if (result)
                {
                    this.BatchPDFPrint(batchPdfDlg.title, batchPdfDlg.fileNameRoot.Replace(" ","_"));
                }

            }
            catch (Exception e)
            {
                Log.NotifyUser("Unable to continue Batch PDF : " + e.Message);
            }
            finally
            {
                ReleaseDialog(CmdReportsBatchPDF);
            }
        } 
        #endregion Command CmdReportsBatchPDF


        #region Property isFilePrintActive
        private bool _isFilePrintActive = false;
        public bool isFilePrintActive
        {
            get { return _isFilePrintActive; }
            set
            {
                if (_isFilePrintActive != value)
                {
                    _isFilePrintActive = value;
                    this.NotifyPropertyChanged("isFilePrintActive");
                    // Besides its own change, this raises isPrintMapActive when a map print is
                    // active, so views bound to both refresh together.
                    if(isPrintMapActive)
                    {
                        this.NotifyPropertyChanged("isPrintMapActive");
                    }
                }
            }
        }
        #endregion Property isFilePrintActive

        #region Command CmdFilePrint
        private bool CmdFilePrintCanExecute(object parameter)
        {
            return !isDialogOpen;
        }
        private void CmdFilePrintExecute(object parameter)
        {
            // File print reserves the dialog slot and shows the print options. The slot stays
            // reserved until FilePrintOK or FilePrintCancel releases it.
            ReserveDialog(CmdFilePrint);
            FilePrint();
        }

        public void FilePrint()
        {
            isFilePrintActive = true;
        }
        public void FilePrintOK()
        {
            try
            {
                // OK opens PrintView.aspx, relative to the current page, in a new browser window
                // and closes the options. The dialog slot is released in finally even when
                // navigation throws.
                HtmlPage.Window.Navigate(new Uri("PrintView.aspx", UriKind.Relative), "_blank");
                isFilePrintActive = false;
            }
            catch (Exception exc)
            {
                Log.NotifyUser("Unable to open the print view : " + exc.Message);
                isFilePrintActive = false;
            }
            finally
            {
                ReleaseDialog(CmdFilePrint);
            }
        }
        public void FilePrintCancel()
        {
            isFilePrintActive = false;
            ReleaseDialog(CmdFilePrint);
        }
        #endregion Command CmdFilePrint


        #region Command CmdFilePrintCancel
        private bool CmdFilePrintCancelCanExecute(object parameter)
        {
            return true;
        }
        private void CmdFilePrintCancelExecute(object parameter)
        {
            FilePrintCancel();
        } 
        #endregion Command CmdFilePrintCancel

        #region Command CmdFilePrintOK
        private bool CmdFilePrintOKCanExecute(object parameter)
        {
            return true;
        }

        private void CmdFilePrintOKExecute(object parameter)
        {
            FilePrintOK();
        }
        #endregion Command CmdFilePrintOK



        #region Command CmdBuildCut
        private bool CmdBuildCutCanExecute(object parameter)
        {
            // Cut is enabled by the plan's own rule. The cut itself goes through
            // BuildDistrictUsing, so it is refused while a build is running.
            return this.districtPlan.DistrictCutCanExecute();
        }
        private void CmdBuildCutExecute(object parameter)
        {
            BuildDistrictUsing(DistrictBuildTypes.Cut);
        }

        #endregion Command CmdBuildCut

        #region Property bingShowMapMode
        private string _bingShowMapMode;
        public string bingShowMapMode
        {
            get { return _bingShowMapMode; }
            set
            {
                if (_bingShowMapMode != value)
                {
                    _bingShowMapMode = value;
                    NotifyPropertyChanged("bingShowMapMode");
                }
            }
        }
        #endregion Property bingShowMapMode

        #region Property mapMode
        //keep track of the lasso mode
        //dev notes say mode is used for 'selection' and 'interaction'
        enumMapMode _mapMode = enumMapMode.Explore;
        /// <summary>
        /// Leaving Click mode turns easy-click off. The change notification then reaches
        /// ViewModelPropertyChanged, which resets the lasso to the mode getLassoMode derives from
        /// the new value.
        /// </summary>
        public enumMapMode mapMode
        {
            get { return _mapMode; }
            set
            {
                if (_mapMode != value)
                {
                    _mapMode = value; 
                    if(_mapMode != enumMapMode.Click)
                        this.isEasyClickMode = false;
                    NotifyPropertyChanged("mapMode");
                }
            }
        } 
        #endregion Property MapMode
        #region Property isEasyClickMode
        private bool _isEasyClickMode;
        public bool isEasyClickMode
        {
            get { return _isEasyClickMode; }
            set
            {
                if (_isEasyClickMode != value)
                {
                    _isEasyClickMode = value;
                    NotifyPropertyChanged("isEasyClickMode");
                }
            }
        }

        public void attemptToggleEasyClickMode()
        {
            // Toggles easy-click only in Click mode; from any other mode it forces easy-click off.
            if (mapMode == enumMapMode.Click)
                isEasyClickMode = !isEasyClickMode;
            else
                isEasyClickMode = false;
        }

        #endregion Property isEasyClickMode

        #region Property isFreezeData
        private bool _isFreezeData;
        /// <summary>
        /// While a dialog is open the stored value does not change, but the change is still
        /// announced. A bound toggle therefore re-reads the old value and returns to it.
        /// </summary>
        public bool isFreezeData
        {
            get { return _isFreezeData; }
            set
            {
                if (_isFreezeData != value)
                {
                    if (!isDialogOpen)
                    {
                        _isFreezeData = value;
                    }
                    NotifyPropertyChanged("isFreezeData");
                }
            }
        }

        public void attemptToggleFreezeDataMode()
        {
            isFreezeData = !isFreezeData;
        }
        #endregion Property isFreezeData

        #region Property districtPlanPDFPrintDlg
        public DistrictPlanPrintPdfDlg districtPlanPrintPdfDlg;
        #endregion Property districtPlanPDFPrintDlg

        #region Command CmdReportsDistrictPlanPDF
        private bool CmdReportsDistrictPlanPDFCanExecute(object parameter)
        {
            // Same gate as batch printing: at least one district and no open dialog.
            if (districtPlan.districtCount > 0 & !isDialogOpen)
                return true;
            return false;
        }

        private void CmdReportsDistrictPlanPDFExecute(object parameter)
        {
            try
            {
                // The current view's bounding box is built from the corners OnMapViewChangeEnd
                // last stored and passed to the dialog. DistrictPlanPDFPrint uses it when the user
                // picks the current-view area.
                ReserveDialog(CmdReportsDistrictPlanPDF);
                this.districtPlanPrintPdfDlg = new DistrictPlanPrintPdfDlg(OnMemberPropertyChanged, DisplayPanelForDialogs, 
                    this.districtPlan.districtPlanName, this.districtPlan.districtCount, 
                    new libSvDTO.BoundingBoxDTO(this.mapLatLonNW.Latitude, this.mapLatLonNW.Longitude, this.mapLatLonSE.Latitude, this.mapLatLonSE.Longitude));
                this.districtPlanPrintPdfDlg.Start(CmdReportsDistrictPlanPDFDone);
            }
            catch (Exception ex)
            {
                Log.NotifyUser("Error starting PDF print : " + ex.Message);
                ReleaseDialog(CmdReportsDistrictPlanPDF);
            }
        }
        private void CmdReportsDistrictPlanPDFDone(bool result)
        {
            // On OK, the chosen layout is built through DistrictPlanPDFPrint; the PDF finishes
            // asynchronously and arrives in OnPDFMapComplete. Failures while building the layout
            // are reported to the user, and the dialog slot is released either way.
            try
            {
                if (result)
                {
                    this.DistrictPlanPDFPrint(this.districtPlanPrintPdfDlg.PDFPrintDistricttPlanTitle,
                        this.districtPlanPrintPdfDlg.currentViewBoundingBox,
                        this.districtPlanPrintPdfDlg.selectedPlanPDFPrintPaperSize,
                        this.districtPlanPrintPdfDlg.selectedDistrictPlanPDFPrintMapArea,
                        this.districtPlanPrintPdfDlg.selectedDistrict);
                }
            }
            catch (Exception ex)
            {
                Log.NotifyUser("Unable to write district plan to PDF : " + ex.Message);
            }
            finally
            {
                ReleaseDialog(CmdReportsDistrictPlanPDF);
            }
        } 

        #endregion Command CmdReportsDistrictPlanPDF



        #region Property isOpenStreetMapsVisible
        private bool _isOpenStreetMapVisible = true;
        public bool isOpenStreetMapsVisible
        {
            get { return _isOpenStreetMapVisible; }
            set
            {
                if (_isOpenStreetMapVisible != value)
                {
                    _isOpenStreetMapVisible = value;
                    NotifyPropertyChanged("isOpenStreetMapsVisible");
                    NotifyPropertyChanged("openStreetMapsCommandLabel");
                }
            }
        }
        /// <summary>
        /// Menu text follows visibility: Hide Open Street Map while shown, Show Open Street Map
        /// while hidden. The visibility setter raises this name.
        /// </summary>
        public string openStreetMapsCommandLabel
        {
            get
            {
                if (isOpenStreetMapsVisible)
                {
                    return "Hide Open Street Map";
                }
                else
                {
                    return "Show Open Street Map";
                }
            }
        } 

        #endregion



        #region Command CmdToggleShowOpenStreetMaps
        private bool CmdToggleShowOpenStreetMapsCanExecute(object parameter)
        {
            return true;
        }

        private void CmdToggleShowOpenStreetMapsExecute(object parameter)
        {
            if (isOpenStreetMapsVisible)
            {
                isOpenStreetMapsVisible = false;
            }
            else
            {
                isOpenStreetMapsVisible = true;
            }
        }

        #endregion


        /// <summary>
        /// Holds the cloud file chooser between GetFileInfoCompleted, which fills its file list,
        /// and OnCloudFileSelected, which reads the selection. GetCloudFileCompleted clears it.
        /// </summary>
        FileListDlg fileListDlg = null;

        #region Command CmdFileImportCloud
        private bool CmdFileImportCloudCanExecute(object parameter)
        {
            return (!isDialogOpen);
        }

        /// <summary>
        /// Cloud import is a chain of callbacks: overwrite confirmation when the current plan has
        /// districts, a file-list request, a chooser, a file request, then DistrictPlanLoadFile.
        /// Each step that ends the chain early releases the dialog slot reserved here.
        /// </summary>
        private void CmdFileImportCloudExecute(object parameter)
        {
            // Rechecks isDialogOpen because an ICommand's Execute can be invoked without
            // CanExecute having been consulted.
            if (!isDialogOpen)
            {
                ReserveDialog(CmdFileImportCloud);

                if(districtPlan.districtCount > 0)
                {
                    PlanOverwriteConfirmDlg overwriteDlg = new PlanOverwriteConfirmDlg(OnMemberPropertyChanged, DisplayPanelForDialogs);
                    overwriteDlg.Start(StartFileImportCloud);
                }
                else
                {
                    // With an empty plan there is nothing to overwrite, so the confirmation is
                    // skipped and the chain continues as if the user had agreed.
                    StartFileImportCloud(true);
                }
            }
        }

        private void StartFileImportCloud(bool result)
        {
            if (!result)
            {
                ReleaseDialog(CmdFileImportCloud);
            }
            else
            {
                try
                {
                    // Asks the server for the files listed under CurrentPlans; the answer arrives
                    // in GetFileInfoCompleted.
                    serviceDAL.GetFileInfo("CurrentPlans", GetFileInfoCompleted);
                }
                catch (Exception ex)
                {
                    Log.HandleInternalError("Unable to get file from cloud " + ex.Message);
                    ReleaseDialog(CmdFileImportCloud);
                }
            }
        }

        private void GetFileInfoCompleted(object sender, GetCloudFileInfoCompletedEventArgs args)
        {
            // Checks run in order: transport error first, then a missing result, then an error
            // message from the server. Any of them ends the chain and frees the dialog slot.
            if (Log.HandleException(args.Error))
            {
                ReleaseDialog(CmdFileImportCloud);
                return;
            }
            if (null == args.Result)
            {
                Log.HandleInternalError("Error getting File Info from service ");
                ReleaseDialog(CmdFileImportCloud);
                return;
            }

            if(Log.HandleServerError("GetFileInfoCompleted", args.Result.errorMessage))
            {
                ReleaseDialog(CmdFileImportCloud);
                return;
            }

            // A fresh chooser lists the returned files; its OK or cancel comes back to
            // OnCloudFileSelected.
            fileListDlg = new FileListDlg(OnMemberPropertyChanged, DisplayPanelForDialogs);
            fileListDlg.fileNameList = args.Result.files;
            fileListDlg.Start(OnCloudFileSelected);
        }

        private void OnCloudFileSelected(bool result)
        {
            if (!result)
            {
                ReleaseDialog(CmdFileImportCloud);
                return;
            }

            try
            {
                // OK with nothing selected ends the import quietly, the same as cancel.
                if (null == fileListDlg.selectedFileInfo)
                {
                    ReleaseDialog(CmdFileImportCloud);
                    return;
                }

                serviceDAL.GetFile(fileListDlg.selectedFileInfo, GetCloudFileCompleted);
            }
            catch (Exception ex)
            {
                Log.HandleInternalError("Error getting file from cloud : " + ex.Message);
                ReleaseDialog(CmdFileImportCloud);
            }
        }

        public void GetCloudFileCompleted(object sender, GetCloudFileCompletedEventArgs args)
        {
            try
            {
                // The chooser is dropped first, because its selection is no longer needed once the
                // file request has returned.
                fileListDlg = null;
                if (Log.HandleException(args.Error))
                {
                    ReleaseDialog(CmdFileImportCloud);
                    return;
                }
                if (null == args.Result)
                {
                    Log.HandleServerError("GetCloudFileCompleted", "Unknown Error getting File from Service " );
                    ReleaseDialog(CmdFileImportCloud);
                    return;
                }
                if (Log.HandleServerError("GetCloudFileCompleted", args.Result.errorMessage))
                {
                    ReleaseDialog(CmdFileImportCloud);
                    return;
                }

                if (null == args)
                {
                    Log.HandleInternalError("GetCloudFileCompleted: Unable to load file, invalid file name selected");
                    ReleaseDialog(CmdFileImportCloud); 
                    return;
                }
                try
                {
                    MemoryStream fileDataStream;
                    // isCompressed in the returned file info decides whether the bytes go through
                    // CompressionManager first. Either way, the plan is read from a MemoryStream
                    // over the whole file.
                    if (args.Result.fileInfo.isCompressed)
                    {
                        fileDataStream = new MemoryStream(CompressionManager.DecompressToByteArray(args.Result.fileData));
                    }
                    else
                    {
                        fileDataStream = new MemoryStream(args.Result.fileData);
                    }

                    // get the file name.  Look for '.KMZ' or '.DOJ'
                    String[] tokens = args.Result.fileInfo.fileName.Split('.');
                    // The text after the last dot is passed as the extension, so my.plan.kmz yields
                    // kmz, which DistrictPlanLoadFile uppercases to KMZ. A name with no dot is
                    // skipped without a message.
                    if (tokens.Length > 1)
                    {
                        DistrictPlanLoadFile(fileDataStream, args.Result.fileInfo.fileName, tokens[tokens.Length - 1]);
                    }
                }
                catch (Exception ex)
                {
                    Log.HandleInternalError("GetCloudFileCompleted: Error opening cloud file, " + ex.Message);
                }
                finally
                {
                    ReleaseDialog(CmdFileImportCloud);
                }
            }
            catch
            {
            }
            finally
            {
                ReleaseDialog(CmdFileImportCloud);
            }
        }

        #endregion


        #region Command CmdLockDistrictAll
        private bool CmdBuildLockDistrictAllCanExecute(object parameter)
        {
            return true;
        }

        private void CmdBuildLockDistrictAllExecute(object parameter)
        {
            // Lock-all is decided entirely by the plan, and the command is always enabled.
            districtPlan.ToggleDistrictLockAll();
        } 
        #endregion Command CmdLockDistrictAll

        #region Subscribe PropertyChangedEventHandler for ViewModel

        /// <summary>
        /// Special case: I watch 'mode' property changed event on myself to turn on/off the tool settings, per logic
        /// </summary>
        private void InitializePropertyChangedListener()
        {
            // Listens to its own changes, to regionFill for the shaded command, and to
            // districtPlan for relaying. Initialize calls this only after regionFill and
            // districtPlan exist.
            this.PropertyChanged += new PropertyChangedEventHandler(ViewModelPropertyChanged);
            this.regionFill.PropertyChanged += new PropertyChangedEventHandler(OnRegionFillPropertyChanged);
            this.districtPlan.PropertyChanged += new PropertyChangedEventHandler(this.OnMemberPropertyChanged);
        }

        #endregion

        public void OnRegionFillPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only showFill matters; it changes whether the shaded-build command should be
            // enabled, so its CanExecuteChanged is raised.
            if (e.PropertyName == "showFill")
            {
                this.CmdBuildShaded.RaiseCanExecuteChanged();
            }
        }

        private void OnMemberPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-raises a member's property change under the same name on the view model. A change
            // named X on the plan or a dialog is raised as X here, so bindings written against the
            // view model see it.
            NotifyPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Handle property changed event on myself
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // mapMode changes reset the lasso to the matching lasso mode, and any of the four
            // partial initialization flags re-announces isInitializeComplete. Since districtPlan
            // changes are relayed as this object's own, their names pass through this handler too.
            if (e.PropertyName == "mapMode")
            {
                mapLasso.Reset(this.getLassoMode());
            }

            if (e.PropertyName == "isRegionsDataDictionaryInitializeCompleted" | e.PropertyName == "isCensusGeometryInitializeCompleted" | e.PropertyName == "isDistrictPlanTypesInitializeCompleted" | e.PropertyName == "isLayersInitializeCompleted")
            {
                NotifyPropertyChanged("isInitializeComplete");
            }
        }

        #region Command CmdDistrictConfig

        private bool CmdDistrictConfigCanExecute(object parameter)
        {
            return false;
        }

        private void CmdDistrictConfigExecute(object parameter)
        {

        }
        #endregion Command CmdDistrictConfig

        #region Methods Command DistrictPlan Load Functions

        const string PDFIsolatedStorageDirectory = "BatchPDF";

        /// <summary>
        /// The StackPanel given to Initialize; every dialog in this class is hosted in it.
        /// </summary>
        private StackPanel DisplayPanelForDialogs;
        /// <summary>
        /// Kept between DistrictPlanLoadFile and DistrictPlanLoadDOJAfterInfoDialog, so the
        /// callback can read the plan details the user entered.
        /// </summary>
        public PlanInfoDlg planLoadPlanInfoDlg;
        /// <summary>
        /// The imported file, held open across the plan-info dialog; DistrictPlanLoadDOJFile reads
        /// it and closes it in finally.
        /// </summary>
        private Stream importFileStream = null;

        private void DistrictPlanLoadReset(string planName, string planDescription, int districtCount,
            string planTypeID, string planTypeName)
        {
            // Clears every drawn district shape before resetting the plan, so nothing from the old
            // plan stays on the map; File New uses this after its dialogs.
            this.districtMapLayer.ClearRegions();
            this.districtPlan.InitializeDistrictPlan(planName, planDescription, districtCount,
                 planTypeID, planTypeName);
        }
        private void DistrictPlanLoadFile(Stream fileDataStream, String fileName, String fileExtension)
        {
            // Routes a loaded file by its extension. KMZ is read in one go within this call, DOJ
            // first asks for plan details through PlanInfoDlg, and an unknown type is refused with
            // a message. The user is warned up front because a KMZ load runs synchronously here.
            Log.NotifyUser("There will be a delay while the file loads, please wait");

            // Normalizes both forms that callers pass: .kmz from FileInfo.Extension and kmz from a
            // split file name each become KMZ, since dots turn into spaces that Trim removes.
            string fileType = fileExtension.ToUpper().Replace('.', ' ').Trim();
            if (fileType == enumDistrictPlanFormatType.KMZ.ToString())
            {
                MemoryStream kmlStream = null;
                MemoryStream dojStream = null;
                try
                {
                    // ExtractKML hands back the parsed KML and fills dojStream and kmlStream
                    // through ref; the finally block closes both and the file's stream.
                    kml kmlObj = KMZ.ExtractKML(fileDataStream, ref dojStream, ref kmlStream);

                    // Extract the metadata
                    DistrictPlanInfoDTO dto = DistrictPlanDataContract.ExtractPlanInfo(kmlObj);
                    // Plan name, description, district count and type come from the KML metadata,
                    // so a KMZ needs no plan-info dialog.
                    this.districtPlan.InitializeDistrictPlan(dto.planName, dto.planDescription, dto.districtCount, 
                        dto.planTypeID, dto.planTypeName);
                    districtPlan.districtPlanFileName = Path.GetFileNameWithoutExtension(fileName);
                    // Extract the district assignments
                    using (StreamReader sr = new StreamReader(dojStream))
                    {
                        // District assignments are read from the DOJ part of the archive, using
                        // the district count from the metadata.
                        this.districtPlan.LoadDistrictPlanFromDOJ(sr, dto.districtCount);
                    }

                    // Reload the design map now based on the district assignments
                    this.districtMapLayer.ClearRegions();
                    // Shapes are rebuilt from the KML only after the old regions are cleared.
                    // Locks and visibility are then applied to the loaded districts, so stale
                    // shapes do not remain on the map.
                    DistrictPlanDataContract.ExtractKML(this.districtPlan, kmlObj);
                    this.districtPlan.UpdateDistrictLocks();
                    this.districtPlan.ShowDistricts();

                    // TAKE A SNAPSHOT
                    Snapshot.Save(this.districtPlan.districtPlanName, this.districtPlan.districtPlanTypeName, this.districtPlan.districtCount,
                                    CensusGeometryCondensed.ToCondensedList(this.districtPlan.districtCount));

                    // A snapshot of the condensed assignment lists is saved just before this, and
                    // then every district's summary row is rebuilt from the loaded plan.
                    SummaryDataGridManager.BuildAllDistrictSummaries();
                }
                catch (Exception exc)
                {
                    Log.HandleInternalError("Unable to read KMZ file: " + exc.Message);
                }
                finally
                {
                    if (null != kmlStream)
                    {
                        kmlStream.Close();
                    }
                    if (null != dojStream)
                    {
                        dojStream.Close();
                    }
                    fileDataStream.Close();
                }
            }
            else if (fileType == enumDistrictPlanFormatType.DOJ.ToString())
            {
                // For DOJ the plan details come from the user. The stream is parked in
                // importFileStream while PlanInfoDlg asks for the name, description, district
                // count and type that a KMZ carries in its metadata.
                importFileStream = fileDataStream;
                planLoadPlanInfoDlg = new PlanInfoDlg(OnMemberPropertyChanged, DisplayPanelForDialogs,
                                                        districtPlanTypes);
                planLoadPlanInfoDlg.Start(DistrictPlanLoadDOJAfterInfoDialog);
            }
            else if (fileType == enumDistrictPlanFormatType.ZIP.ToString())
            {
                importFileStream = fileDataStream;
                planLoadPlanInfoDlg = new PlanInfoDlg(OnMemberPropertyChanged, DisplayPanelForDialogs,
                                                        districtPlanTypes);
                planLoadPlanInfoDlg.Start(DistrictPlanLoadZIPFileAfterInfoDialog);
            }
            else
            {
                MessageBox.Show("Sorry, don't know how to import files of type [ " + fileType + "]");
                if(null != fileDataStream)
                {
                    fileDataStream.Close();
                }
            }

        }
        private void DistrictPlanLoadDOJAfterInfoDialog(bool result)
        {
            // On OK the parked stream is loaded with the dialog's answers, on cancel it is closed;
            // the dialog reference is dropped in both cases.
            if(result)
            {
                DistrictPlanLoadDOJFile(
                    planLoadPlanInfoDlg.planName, 
                    planLoadPlanInfoDlg.planDescription, 
                    planLoadPlanInfoDlg.planDistrictCount,
                    planLoadPlanInfoDlg.planTypeID,
                    planLoadPlanInfoDlg.planTypeName);
            }
            else if (null != importFileStream)
            {
                importFileStream.Close();
            }
            planLoadPlanInfoDlg = null;
        }

        private void DistrictPlanLoadZIPFileAfterInfoDialog(bool result)
        {
            try
            {
                if (result)
                {
                    throw new NotImplementedException();
                }
            }
            catch (Exception exc)
            {
                Log.HandleException(exc);
            }
            finally
            {
                if (null != importFileStream)
                {
                    importFileStream.Close();
                }
            }
            planLoadPlanInfoDlg = null;
        }
        
        public void DistrictPlanLoadDOJFile(string planName, string planDescription, int planDistrictCount, string planTypeID, string planTypeName)
        {
            // Loads the parked DOJ stream into a freshly initialized plan, then asks the server
            // for every district's shape through BuildDistrictShapesAll; shapes appear as those
            // requests complete. The stream is closed in finally whether or not loading succeeds.
            try
            {
                // Reached when no file was parked, for example when no DOJ went through
                // DistrictPlanLoadFile first.
                if (null == importFileStream)
                {
                    MessageBox.Show("Sorry, empty file ");
                    return;
                }

                using (StreamReader sr = new StreamReader(importFileStream))
                {
                    if (null == sr)
                    {
                        MessageBox.Show("Sorry, cannot read file ");
                        return;
                    }
                    // The map is cleared before the plan is reset, so regions from the previous
                    // plan do not survive the load.
                    this.districtMapLayer.ClearRegions();
                    this.districtPlan.InitializeDistrictPlan(planName, planDescription, planDistrictCount, planTypeID, planTypeName);
                    this.districtPlan.LoadDistrictPlanFromDOJ(sr, planDistrictCount);
                    this.BuildDistrictShapesAll();
                }
            }
            catch (Exception exc)
            {
                Log.HandleException(exc);
            }
            finally
            {
                if (null != importFileStream)
                {
                    importFileStream.Close();
                }
            }
        }
        #endregion Methods Command File Open Functions


        #region Methods and Instance variables used for building district



        #region Declarations

        #region Property districtBuildInProgress
        private bool _districtBuildInProgress = false;
        /// <summary>
        /// Set by BuildDistrictUsing when a change is under way, and cleared when
        /// districtBuildRequestCount returns to 0. While true, lasso completions and further builds
        /// are refused.
        /// </summary>
        public bool districtBuildInProgress
        {
            get { return _districtBuildInProgress; }
            set
            {
                if (_districtBuildInProgress != value)
                {
                    _districtBuildInProgress = value;
                    NotifyPropertyChanged("districtBuildInProgress");
                }
            }
        }
        #endregion Property districtBuildInProgress
        int _districtBuildRequestCount = 0;
        /// <summary>
        /// Counts outstanding district-shape requests. BuildDistrictShapesChanged and
        /// BuildDistrictShapesAll add one per request, and GetDistrictShapeCompleted removes one
        /// per answer. Any assignment of 0, even when it is already 0, clears
        /// districtBuildInProgress; this is how failed or empty builds unlock the editor.
        /// </summary>
        public int districtBuildRequestCount
        {
            get { return _districtBuildRequestCount; }
            set
            {
                if (_districtBuildRequestCount != value)
                {
                    _districtBuildRequestCount = value;
                    NotifyPropertyChanged("districtBuildRequestCount");
                }
                if (0 == _districtBuildRequestCount)
                {
                    districtBuildInProgress = false;
                }
            }
        }

        #endregion Declarations


        #region enumLassoMode getLassoMode()
        /// <summary>
        /// Helper method to try and shortcut mapMode and determine if the user has set the Lasso mode
        /// </summary>
        /// <returns></returns>
        public enumLassoMode getLassoMode()
        {
            // Maps the map mode onto the lasso: Click to Click, Lasso to Lasso, and every other
            // mode, Explore included, to Off.
            if (this.mapMode == enumMapMode.Click)
                return enumLassoMode.Click;
            else if (this.mapMode == enumMapMode.Lasso)
                return enumLassoMode.Lasso;
            return enumLassoMode.Off;
        }
        #endregion enumLassoMode getLassoMode()


        #region void OnLassoCompleted()
 
        public void OnLassoCompleted()
        {
            // A lasso finished during a build is rejected with a notice instead of being queued,
            // and the lasso is not reset here.
            if(this.districtBuildInProgress)
            {
                Log.NotifyUser("Sorry, a build is in progress.  Please wait");
                return;
            }
            BuildDistrictUsing(DistrictBuildTypes.Lasso);

        }


        public void BuildDistrictUsing(DistrictBuildTypes buildType)
        {
            // Entry point for every district edit. Lasso sends the drawn shape to the server and
            // finishes in GetLassoUogIDsCompleted. Cut, Paste, Undo and Shaded change the plan at
            // once and then request new shapes for the changed districts. While a build is running
            // the request is dropped entirely. For a cut touching districts 2 and 5, two requests
            // go out, the count becomes 2, and the second answer brings it to 0 and unlocks the
            // editor.
            try
            {
                bool updatesArePending = false;
                // A negative count is pulled back to 0, and that assignment also clears
                // districtBuildInProgress.
                if (this.districtBuildRequestCount < 0)
                    this.districtBuildRequestCount = 0;

                if (!this.districtBuildInProgress)
                {
                    bool requestChangesToShow = false;
                    switch (buildType)
                    {
                        case DistrictBuildTypes.Lasso:
                            // Lasso leaves requestChangesToShow false, because its shapes are
                            // rebuilt from its server callback, not here.
                            updatesArePending = GetLassoUogIDs();
                            break;
                        case DistrictBuildTypes.Cut:
                            updatesArePending = this.districtPlan.DistrictCut();
                            if (updatesArePending)
                            {
                                requestChangesToShow = true;
                            }
                            break;
                        case DistrictBuildTypes.Paste:
                            updatesArePending = this.districtPlan.DistrictPaste();
                            if (updatesArePending)
                            {
                                requestChangesToShow = true;
                            }
                            break;
                        case DistrictBuildTypes.Undo:
                            updatesArePending = this.districtPlan.UndoChanges();
                            if (updatesArePending)
                            {
                                requestChangesToShow = true;
                            }
                            break;
                        case DistrictBuildTypes.Shaded:
                            updatesArePending = MoveShadedRegionsToDistrict();
                            if (updatesArePending)
                            {
                                requestChangesToShow = true;
                            }
                            break;
                          default:
                            throw new Exception("Invalid district build type");
                    }

                    if (updatesArePending)
                    {
                        // The flag goes up before any shape request, so a lasso finishing
                        // meanwhile is refused.
                        this.districtBuildInProgress = true;
                        if (requestChangesToShow)
                        {
                            // When the plan reports no changed districts, no request goes out. The
                            // flag is dropped at once instead of waiting for answers that will not
                            // come.
                            if (!BuildDistrictShapesChanged())
                            {
                                this.districtBuildInProgress = false;
                            }
                        }
                    }
                }
                
                // reset lasso after letting user move/etc regardless if build is processing.
                if (updatesArePending & DistrictBuildTypes.Lasso == buildType)
                {
                    mapLasso.Reset(this.getLassoMode());
                }
            }
            catch (Exception exc)
            {
                // On any failure the count is forced to 0, which also clears
                // districtBuildInProgress so the editor is not left locked.
                this.districtBuildRequestCount = 0;
                Log.HandleInternalError("Error building district : " + exc.Message);
            }
        }

        public bool GetLassoUogIDs()
        {
            // Sends the lasso outline as WKT, with the selected build layer's id and the selected
            // district. It returns true at once, so BuildDistrictUsing marks the build as running
            // before the answer arrives. buildLayerListSelectedIndex has to point at a valid
            // layer.
            this.serviceDAL.GetShapeUogIDs(mapLasso.GetWKT(), this.buildLayerList[buildLayerListSelectedIndex].layerID, this.districtPlan.selectedDistrict, GetLassoUogIDsCompleted);
            return true;
        }

        public void GetLassoUogIDsCompleted(object sender, GetShapeUogIDsCompletedEventArgs args)
        {
            bool makeChangesToShapes = false;
            // The lasso is reset first, so it is ready for a new drawing whatever the answer
            // holds.
            mapLasso.Reset(this.getLassoMode());
            try
            {
                // Server error check
                CheckForServerTimeoutGettingLassoUogIDs(args);
                // A transport error is reported before the result is read, a missing result is
                // skipped, and ServiceDAL.IsError covers server errors; only a clean answer is
                // turned into UOG entries.
                if (!Log.HandleException(args.Error) && null != args.Result && !ServiceDAL.IsError("GetShapeUogIDsCompleted",args.Error, args.Result, args.Result.errorMessage))
                {
                    List<UOG> lassoList = new List<UOG>();
                    foreach (int uogID in args.Result.uogidList)
                    {
                        lassoList.Add(new UOG(uogID));
                    }
                    // Selections over 14000 ids are refused with a notice and nothing is moved;
                    // 15000 ids, for example, change no district.
                    if (lassoList.Count > 14000)
                    {
                        Log.NotifyUser("You selected " + lassoList.Count.ToString() + " shapes to add, please limit selection to no more than " + 14000.ToString() + " shapes.");
                    }
                    else
                    {
                        // ScrubUogIDList returns null or a text list of ids it reports as invalid.
                        // A non-empty list is logged as an internal error, and the message tells
                        // the user that the rest of the selection was still added.
                        String invalidIDList = censusGeometry.ScrubUogIDList(lassoList);
                        if (null != invalidIDList)
                        {
                            if (0 != invalidIDList.Length)
                            {
                                String msg = string.Concat("The following geographies were not added to the district ["
                                , invalidIDList, "]", Environment.NewLine, "All other selected geography was  added.", Environment.NewLine,
                                "Please email us at support@districts.example with any information you can about this error.)");
                                Log.HandleInternalError(msg);
                            }
                        }

                        // The target district comes from the server's answer, not from the current
                        // selection. Shapes are requested only when the plan reports that
                        // something moved.
                        if (this.districtPlan.MoveShapesToNewDistrict(args.Result.districtID, lassoList))
                        {
                            makeChangesToShapes = BuildDistrictShapesChanged();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log.HandleInternalError("Problem reassigning elements to district(s): " + exc.Message + " for IDs(" + string.Join(",", args.Result.uogidList));
            }

            // If no shape request went out, including for a refused or failed lasso, the count is
            // reset to 0 so the build started in BuildDistrictUsing is released.
            if (!makeChangesToShapes)
            {
                this.districtBuildRequestCount = 0;
            }
        }

        /// <summary>
        /// Only adds a hint for the user when the server's error text mentions Timeout; whether the
        /// answer counts as an error is decided afterwards by IsError.
        /// </summary>
        private static void CheckForServerTimeoutGettingLassoUogIDs(GetShapeUogIDsCompletedEventArgs args)
        {
            if (null != args && null == args.Error)
            {
                if (null != args.Result)
                {
                    if (args.Result.errorMessage.Contains("Timeout"))
                    {
                        Log.NotifyUser("You got a timeout error, you may be trying to build too many shapes" + Environment.NewLine + "Try selecting a smaller area");
                    }
                }
            }
        }


        public bool MoveShadedRegionsToDistrict()
        {
            // Collects every region of the selected build layer whose fill is not transparent and
            // moves them all into the district at districtSelectedIndex. Each fill must be a
            // SolidColorBrush; any other brush type throws InvalidCastException, which
            // BuildDistrictUsing catches and logs.
            int newDist = this.districtPlan.districtSelectedIndex;
            List<UOG> colorList = new List<UOG>();

            foreach (Region r in buildLayerList[buildLayerListSelectedIndex].layerRegionList)
            {
                if (!((SolidColorBrush)r.regionShape.Fill).Color.Equals(Colors.Transparent))
                {
                    colorList.Add(new UOG(r.regionID));
                }
            }

            return this.districtPlan.MoveShapesToNewDistrict(newDist, colorList);
        }

        /// <summary>
        /// Kick off a request to get all the shapes for the changed districts from the server
        /// 
        /// </summary>
        private bool BuildDistrictShapesChanged()
        {
            // Requests new shapes for every district in changedDistrictsList and returns true when
            // at least one request went out. Condensed lists are indexed by district id, so
            // district 3's request carries entry 3. Each district's drawn region and stored shape
            // are removed first, so the old outline is gone until the new one arrives.
            bool ret = false;
            List<String> tmpCondensedLists = CensusGeometryCondensed.ToCondensedList(this.districtPlan.districtCount);
            if(0 != this.districtPlan.changedDistrictsList.Count)
            {
                // Changed markers are cleared before the loop. BuildChangedDistrictSummaries then
                // rebuilds summary rows for the same districts from the same condensed lists.
                SummaryDataGridManager.ResetAllChangedIndicators();
                foreach (int districtID in this.districtPlan.changedDistrictsList)
                {
                    //clear the plan and map
                    this.districtMapLayer.RemoveRegion(districtID);
                    this.districtPlan.ClearDistrictShape(districtID);

                    // and request the data
                    GetDistrictShape(districtID, tmpCondensedLists[districtID]);
                    this.districtBuildRequestCount++;
                }
                SummaryDataGridManager.BuildChangedDistrictSummaries(this.districtPlan.changedDistrictsList, tmpCondensedLists);
                ret = true;
            }
            return ret;
        }

        
        /// <summary>
        /// Kick off a request to get all the shapes for the districts from the server
        /// 
        /// </summary>
        public void BuildDistrictShapesAll()
        {
            // Starts at district 1, so entry 0 is never requested, and skips districts whose
            // condensed list is empty. Each request raises districtBuildRequestCount, but
            // districtBuildInProgress is not set here.
            List<String> tmpCondensedLists = CensusGeometryCondensed.ToCondensedList(this.districtPlan.districtCount);
            for (int districtID = 1; districtID < tmpCondensedLists.Count; districtID++)
            {
                if (tmpCondensedLists[districtID].Length > 0)
                {
                    GetDistrictShape(districtID, tmpCondensedLists[districtID]);
                    this.districtBuildRequestCount++;
                }
            }
            SummaryDataGridManager.BuildAllDistrictSummaries();
        }

        /// <summary>
        /// Queue a request to the server for the district's polygon
        /// </summary>
        /// <param name="districtID"></param>
        private void GetDistrictShape(int districtID, String condensedDistrictList)
        {
            // The answer goes to GetDistrictShapeCompleted, which undoes the count increment made
            // by the caller.
            serviceDAL.GetDistrictShape(districtID, condensedDistrictList, GetDistrictShapeCompleted);
        }



        public void GetDistrictShapeCompleted(object sender, GetDistrictShapeCompletedEventArgs args)
        {
            // Both counters drop before any check, so a failed answer still counts as finished,
            // and the last answer, good or bad, unlocks the editor. With three districts pending,
            // the third answer brings districtBuildRequestCount to 0 and clears
            // districtBuildInProgress.
            districtBuildRequestCount--;
            serviceDAL.getDistrictShapeRequestCount--;

            if (!Log.HandleException(args.Error) && null != args.Result && !ServiceDAL.IsError("GetDistrictShapeCompleted: District ["+args.Result.districtID.ToString()+"Shape can't be drawn - try adding/removing geography to re-generate district shape  : ", args.Error, args.Result, args.Result.errorMessage))
            {
                DistrictShapeSTO sto = args.Result;

                #region Update the shape

                try
                {
                    // An answer for district 0 is ignored. For any other id, the compressed
                    // multi-shape is decompressed and deserialized, the district's metadata and
                    // shape are replaced, and the new shape is shown.
                    if (CensusGeometryConstants.unassignedDistrictID != sto.districtID)
                    {
                        byte[] uncompressedByteArray = CompressionManager.DecompressToByteArray(sto.mapMultiShapeDTOCompressed);
                        sto.mapMultiShapeDTO = (ServiceConn.DistrBldrSvcRef.MapMultiShapeDTO)SerializationManager.Deserialize(typeof(ServiceConn.DistrBldrSvcRef.MapMultiShapeDTO), uncompressedByteArray);

                        this.districtPlan.UpdateDistrictMetaData(sto);

                        this.districtPlan.UpdateDistrictShape(sto.districtID, MapShapeTools.ConvertServiceDTOtoLibSvDTO(sto.mapMultiShapeDTO));
                        this.districtPlan.ShowNewDistrictShape(sto.districtID);
                    }
                }
                catch (Exception exc)
                {
                    // The district id is reported when the answer object exists, so the failed
                    // district can be identified in the log.
                    String tmpDI = "unknown";
                    if(null != sto)
                    {
                        tmpDI = sto.districtID.ToString(); 
                    }
                    Log.HandleInternalError("Unable to draw new shape for district ["+tmpDI+"] : " + exc.Message);
                }

                #endregion Update the shape
            }

            // After each answer the lasso outline is hidden and the lasso is reset to the current
            // mode.
            mapLasso.Hide();
            mapLasso.Reset(this.getLassoMode());
        }



        #endregion // Methods and Instance variables used for district build


        #endregion

        #region ICommand Objects

        /// <summary>
        /// Each command property below is assigned by IntializeCommands, called from the
        /// constructor, before any view binds to it.
        /// </summary>
        DelegateCommand _cmdBuildLockDistrict;
        public DelegateCommand CmdBuildLockDistrict
        {
            get { return _cmdBuildLockDistrict; }
            set { _cmdBuildLockDistrict = value; }
        }

        DelegateCommand _cmdBuildLockDistrictAll;

        public DelegateCommand CmdBuildLockDistrictAll
        {
            get { return _cmdBuildLockDistrictAll; }
            set { _cmdBuildLockDistrictAll = value; }
        }


        DelegateCommand _cmdBuildRedo;
        public DelegateCommand CmdBuildRedo
        {
            get { return _cmdBuildRedo; }
            set { _cmdBuildRedo = value; }
        }

        DelegateCommand _cmdBuildUndo;
        public DelegateCommand CmdBuildUndo
        {
            get { return _cmdBuildUndo; }
            set { _cmdBuildUndo = value; }
        }

        DelegateCommand _cmdBuildTargetUnassigned;
        public DelegateCommand CmdBuildTargetUnassigned
        {
            get { return _cmdBuildTargetUnassigned; }
            set { _cmdBuildTargetUnassigned = value; }
        }

        DelegateCommand _cmdBuildCut;


        DelegateCommand _cmdBuildCopy;
        public DelegateCommand CmdBuildCut
        {
            get { return _cmdBuildCut; }
            set { _cmdBuildCut = value; }
        }
        public DelegateCommand CmdBuildCopy
        {
            get { return _cmdBuildCopy; }
            set { _cmdBuildCopy = value; }
        }

        DelegateCommand _cmdBuildPaste;
        public DelegateCommand CmdBuildPaste
        {
            get { return _cmdBuildPaste; }
            set { _cmdBuildPaste = value; }
        }


        DelegateCommand _cmdBuildShaded;
        public DelegateCommand CmdBuildShaded
        {
            get { return _cmdBuildShaded; }
            set { _cmdBuildShaded = value; }
        }

        DelegateCommand _cmdConfig;
        public DelegateCommand CmdConfig
        {
            get
            {
                return _cmdConfig;
            }
            set
            {
                _cmdConfig = value;
            }

        }
        DelegateCommand _cmdConfigCancel;
        public DelegateCommand CmdConfigCancel
        {
            get { return _cmdConfigCancel; }
            set { _cmdConfigCancel = value; }
        }
        DelegateCommand _cmdConfigOK;
        public DelegateCommand CmdConfigOK
        {
            get { return _cmdConfigOK; }
            set { _cmdConfigOK = value; }
        }




        DelegateCommand _cmdDistrictRenumber;
        public DelegateCommand CmdDistrictRenumber
        {
            get { return _cmdDistrictRenumber; }
            set { _cmdDistrictRenumber = value; }
        }

        DelegateCommand _cmdDistrictSelect;
        public DelegateCommand CmdDistrictSelect
        {
            get { return _cmdDistrictSelect; }
            set { _cmdDistrictSelect = value; }
        }

        DelegateCommand _cmdDistrictConfig;
        public DelegateCommand CmdDistrictConfig
        {
            get { return _cmdDistrictConfig; }
            set { _cmdDistrictConfig = value; }
        }

        DelegateCommand _cmdFileNew;
        public DelegateCommand CmdFileNew
        {
            get { return _cmdFileNew; }
            set { _cmdFileNew = value; }
        }

        DelegateCommand _cmdFileSave;
        public DelegateCommand CmdFileSave
        {
            get { return _cmdFileSave; }
            set { _cmdFileSave = value; }
        }

        DelegateCommand _cmdFileImport;
        public DelegateCommand CmdFileImport
        {
            get { return _cmdFileImport; }
            set { _cmdFileImport = value; }
        }


        DelegateCommand _cmdFileImportCloud;
        public DelegateCommand CmdFileImportCloud
        {
            get { return _cmdFileImportCloud; }
            set { _cmdFileImportCloud = value; }
        }

        DelegateCommand _cmdFileSubmit;
        public DelegateCommand CmdFileSubmit
        {
            get { return _cmdFileSubmit; }
            set { _cmdFileSubmit = value; }
        }

        DelegateCommand _cmdFilePrint;
        public DelegateCommand CmdFilePrint
        {
            get { return _cmdFilePrint; }
            set { _cmdFilePrint = value; }
        }
        DelegateCommand _cmdFilePrintCancel;
        public DelegateCommand CmdFilePrintCancel
        {
            get { return _cmdFilePrintCancel; }
            set { _cmdFilePrintCancel = value; }
        }
        DelegateCommand _cmdFilePrintOK;
        public DelegateCommand CmdFilePrintOK
        {
            get { return _cmdFilePrintOK; }
            set { _cmdFilePrintOK = value; }
        }


        DelegateCommand _cmdPrintMap;
        public DelegateCommand CmdPrintMap
        {
            get { return _cmdPrintMap; }
            set { _cmdPrintMap = value; }
        }

        DelegateCommand _cmdPrintMapOK;
        public DelegateCommand CmdPrintMapOK
        {
            get { return _cmdPrintMapOK; }
            set { _cmdPrintMapOK = value; }
        }

        DelegateCommand _cmdPrintMapCancel;
        public DelegateCommand CmdPrintMapCancel
        {
            get { return _cmdPrintMapCancel; }
            set { _cmdPrintMapCancel = value; }
        }

        DelegateCommand _cmdReportsBatchPDF;
        public DelegateCommand CmdReportsBatchPDF
        {
            get { return _cmdReportsBatchPDF; }
            set { _cmdReportsBatchPDF = value; }
        }

        DelegateCommand _cmdReportsBatchPDFClose;
        public DelegateCommand CmdReportsBatchPDFClose
        {
            get { return _cmdReportsBatchPDFClose; }
            set { _cmdReportsBatchPDFClose = value; }
        }


        DelegateCommand _cmdReportsDistrictPlanPDF;
        public DelegateCommand CmdReportsDistrictPlanPDF
        {
            get { return _cmdReportsDistrictPlanPDF; }
            set { _cmdReportsDistrictPlanPDF = value; }
        }

        DelegateCommand _cmdReportsDistrictPlanPDFSave;
        public DelegateCommand CmdReportsDistrictPlanPDFSave
        {
            get { return _cmdReportsDistrictPlanPDFSave; }
            set { _cmdReportsDistrictPlanPDFSave = value; }
        }

        DelegateCommand _cmdReportsPDFClose;
        public DelegateCommand CmdReportsPDFCloseViewer
        {
            get { return _cmdReportsPDFClose; }
            set { _cmdReportsPDFClose = value; }
        }

        DelegateCommand _cmdToolsDistance;
        public DelegateCommand CmdToolsDistance
        {
            get { return _cmdToolsDistance; }
            set { _cmdToolsDistance = value; }
        }

        DelegateCommand _cmdToolsGetUnassignedRegions;
        public DelegateCommand CmdToolsGetUnassignedRegions
        {
            get { return _cmdToolsGetUnassignedRegions; }
            set { _cmdToolsGetUnassignedRegions = value; }
        }

        DelegateCommand _cmdToolsGetNonContiguousDistricts;
        public DelegateCommand CmdToolsGetNonContiguousDistricts
        {
            get { return _cmdToolsGetNonContiguousDistricts; }
            set { _cmdToolsGetNonContiguousDistricts = value; }
        }

        DelegateCommand _cmdViewFull;
        public DelegateCommand CmdViewFull
        {
            get { return _cmdViewFull; }
            set { _cmdViewFull = value; }
        }

        DelegateCommand _cmdViewNext;
        public DelegateCommand CmdViewNext
        {
            get { return _cmdViewNext; }
            set { _cmdViewNext = value; }
        }

        DelegateCommand _cmdViewPrev;
        public DelegateCommand CmdViewPrev
        {
            get { return _cmdViewPrev; }
            set { _cmdViewPrev = value; }
        }

        DelegateCommand _cmdToggleShowRightMenu;
        public DelegateCommand CmdToggleShowRightMenu
        {
            get { return _cmdToggleShowRightMenu; }
            set { _cmdToggleShowRightMenu = value; }
        }

        DelegateCommand _cmdToggleShowLeftMenu;
        public DelegateCommand CmdToggleShowLeftMenu
        {
            get { return _cmdToggleShowLeftMenu; }
            set { _cmdToggleShowLeftMenu = value; }
        }

        DelegateCommand _cmdToggleShowBing;
        public DelegateCommand CmdToggleShowBing
        {
            get { return _cmdToggleShowBing; }
            set { _cmdToggleShowBing = value; }
        }

        DelegateCommand _cmdToggleShowOpenStreetMaps;
        public DelegateCommand CmdToggleShowOpenStreetMaps
        {
            get { return _cmdToggleShowOpenStreetMaps; }
            set { _cmdToggleShowOpenStreetMaps = value; }
        }


        DelegateCommand _cmdToggleShowDistrictLayer;
        public DelegateCommand CmdToggleShowDistrictLayer
        {
            get { return _cmdToggleShowDistrictLayer; }
            set { _cmdToggleShowDistrictLayer = value; }
        }

        DelegateCommand _cmdMiniMapMouseClick;
        public DelegateCommand CmdMiniMapMouseClick
        {
            get { return _cmdMiniMapMouseClick; }
            set { _cmdMiniMapMouseClick = value; }
        }

        DelegateCommand _cmdHelpAbout;
        public DelegateCommand CmdHelpAbout
        {
            get { return _cmdHelpAbout; }
            set { _cmdHelpAbout = value; }
        }

        DelegateCommand _cmdHelpAboutOK;
        public DelegateCommand CmdHelpAboutOK
        {
            get { return _cmdHelpAboutOK; }
            set { _cmdHelpAboutOK = value; }
        }

        DelegateCommand _cmdPrefDistrict;
        public DelegateCommand CmdPrefDistrict
        {
            get
            {
                return _cmdPrefDistrict;
            }
            set
            {
                _cmdPrefDistrict = value;
            }

        }


        DelegateCommand _cmdPrefCriteria;
        public DelegateCommand CmdPrefCriteria
        {
            get
            {
                return _cmdPrefCriteria;
            }
            set
            {
                _cmdPrefCriteria = value;
            }

        }

        #endregion

        #region Method IntializeCommands
        public void IntializeCommands()
        {
            // Each command pairs an Execute method with its CanExecute and is created against this
            // view model. CmdFileSave is paired with CmdFileExportCanExecute, the one pair whose
            // names differ.
            CmdBuildLockDistrict = DelegateCommand.CreateCommand(this, CmdBuildLockDistrictExecute, CmdBuildLockDistrictCanExecute);
            CmdBuildLockDistrictAll = DelegateCommand.CreateCommand(this, CmdBuildLockDistrictAllExecute, CmdBuildLockDistrictAllCanExecute);
            CmdBuildRedo = DelegateCommand.CreateCommand(this, CmdBuildRedoExecute, CmdBuildRedoCanExecute);
            CmdBuildUndo = DelegateCommand.CreateCommand(this, CmdBuildUndoExecute, CmdBuildUndoCanExecute);
            CmdBuildTargetUnassigned = DelegateCommand.CreateCommand(this, CmdBuildTargetUnassignedExecute, CmdBuildTargetUnassignedCanExecute);
            CmdDistrictRenumber = DelegateCommand.CreateCommand(this, CmdDistrictRenumberExecute, CmdDistrictRenumberCanExecute);
            CmdDistrictSelect = DelegateCommand.CreateCommand(this, CmdDistrictSelectExecute, CmdDistrictSelectCanExecute);
            CmdDistrictConfig = DelegateCommand.CreateCommand(this, CmdDistrictConfigExecute, CmdDistrictConfigCanExecute);
            CmdBuildCut = DelegateCommand.CreateCommand(this, CmdBuildCutExecute, CmdBuildCutCanExecute);
            CmdBuildCopy = DelegateCommand.CreateCommand(this, CmdBuildCopyExecute, CmdBuildCopyCanExecute);
            CmdBuildPaste = DelegateCommand.CreateCommand(this, CmdBuildPasteExecute, CmdBuildPasteCanExecute);
            CmdBuildShaded = DelegateCommand.CreateCommand(this, CmdBuildShadedExecute, CmdBuildShadedCanExecute);
            CmdFileNew = DelegateCommand.CreateCommand(this, CmdFileNewExecute, CmdFileNewCanExecute);
            CmdFileSave = DelegateCommand.CreateCommand(this, CmdFileSaveExecute, CmdFileExportCanExecute);
            CmdFileImport = DelegateCommand.CreateCommand(this, CmdFileImportExecute, CmdFileImportCanExecute);
            CmdFileImportCloud = DelegateCommand.CreateCommand(this, CmdFileImportCloudExecute, CmdFileImportCloudCanExecute);
            CmdFileSubmit = DelegateCommand.CreateCommand(this, CmdFileSubmitExecute, CmdFileSubmitCanExecute);
            CmdFilePrint = DelegateCommand.CreateCommand(this, CmdFilePrintExecute, CmdFilePrintCanExecute);
            CmdFilePrintCancel = DelegateCommand.CreateCommand(this, CmdFilePrintCancelExecute, CmdFilePrintCancelCanExecute);
            CmdFilePrintOK = DelegateCommand.CreateCommand(this, CmdFilePrintOKExecute, CmdFilePrintOKCanExecute);
            CmdPrintMap = DelegateCommand.CreateCommand(this, CmdPrintMapExecute, CmdPrintMapCanExecute);
            CmdPrintMapOK = DelegateCommand.CreateCommand(this, CmdPrintMapOKExecute, CmdPrintMapOKCanExecute);
            CmdPrintMapCancel = DelegateCommand.CreateCommand(this, CmdPrintMapCancelExecute, CmdPrintMapCancelCanExecute);
            CmdReportsBatchPDF = DelegateCommand.CreateCommand(this, CmdReportsBatchPDFExecute, CmdReportsBatchPDFCanExecute);
            CmdReportsBatchPDFClose = DelegateCommand.CreateCommand(this, CmdReportsBatchPDFCloseExecute, CmdReportsBatchPDFCloseCanExecute);
            CmdReportsDistrictPlanPDF = DelegateCommand.CreateCommand(this, CmdReportsDistrictPlanPDFExecute, CmdReportsDistrictPlanPDFCanExecute);
            CmdReportsDistrictPlanPDFSave = DelegateCommand.CreateCommand(this, CmdReportsDistrictPlanPDFSaveExecute, CmdReportsDistrictPlanPDFSaveCanExecute);
            CmdToolsDistance = DelegateCommand.CreateCommand(this, CmdToolsDistanceExecute, CmdToolsDistanceCanExecute);
            CmdToolsGetUnassignedRegions = DelegateCommand.CreateCommand(this, CmdToolsGetUnassignedRegionsExecute, CmdToolsGetUnassignedRegionsCanExecute);
            CmdToolsGetNonContiguousDistricts = DelegateCommand.CreateCommand(this, CmdToolsGetNonContiguousDistrictsExecute, CmdToolsGetNonContiguousDistrictsCanExecute);
            CmdViewFull = DelegateCommand.CreateCommand(this, CmdViewFullExecute, CmdViewFullCanExecute);
            CmdViewNext = DelegateCommand.CreateCommand(this, CmdViewNextExecute, CmdViewNextCanExecute);
            CmdViewPrev = DelegateCommand.CreateCommand(this, CmdViewPrevExecute, CmdViewPrevCanExecute);
            CmdToggleShowRightMenu = DelegateCommand.CreateCommand(this, CmdToggleShowRightMenuExecute, CmdToggleShowRightMenuCanExecute);
            CmdToggleShowLeftMenu = DelegateCommand.CreateCommand(this, CmdToggleShowLeftMenuExecute, CmdToggleShowLeftMenuCanExecute);
            CmdToggleShowBing = DelegateCommand.CreateCommand(this, CmdToggleShowBingExecute, CmdToggleShowBingCanExecute);
            CmdToggleShowOpenStreetMaps = DelegateCommand.CreateCommand(this, CmdToggleShowOpenStreetMapsExecute, CmdToggleShowOpenStreetMapsCanExecute);
            CmdMiniMapMouseClick = DelegateCommand.CreateCommand(this, CmdMiniMapMouseClickExecute, CmdMiniMapMouseClickCanExecute);
            CmdHelpAbout = DelegateCommand.CreateCommand(this, CmdHelpAboutExecute, CmdHelpAboutCanExecute);
            CmdHelpAboutOK = DelegateCommand.CreateCommand(this, CmdHelpAboutOKExecute, CmdHelpAboutOKCanExecute);
            CmdPrefDistrict = DelegateCommand.CreateCommand(this, CmdPrefDistrictExecute, CmdPrefDistrictCanExecute);
            CmdPrefCriteria = DelegateCommand.CreateCommand(this, CmdPrefCriteriaExecute, CmdPrefCriteriaCanExecute);
        }
        #endregion Method IntializeCommands

        #region CommandMethods

        #region Command CmdPrefDistrict

        private bool CmdPrefDistrictCanExecute(object parameter)
        {
            // Needs a plan with districts, which also keeps the division in CmdPrefDistrictExecute
            // away from zero.
            if (!isDialogOpen & this.districtPlan.districtCount > 0)
                return true;
            return false;
        }

        public DistrictCustomizationDlg districtCustomizationDlg;
        private void CmdPrefDistrictExecute(object parameter)
        {
            ReserveDialog(CmdPrefCriteria);
            districtCustomizationDlg = new DistrictCustomizationDlg(OnMemberPropertyChanged, this.DisplayPanelForDialogs);
            districtCustomizationDlg.Start(CmdPrefDistrictGetDistrictCustomizationDone);
            // The target population is a fixed total divided by the district count using integer
            // division. For 120 districts that is 18801310 / 120 = 156677, with the remainder
            // dropped. It is assigned after Start, once the dialog is already open.
            districtCustomizationDlg.targetPopulation = 18801310 / this.districtPlan.districtCount;
        }

        private void CmdPrefDistrictGetDistrictCustomizationDone(bool result)
        {
            // On OK the dialog's target is pushed to the summary grid; the slot is released either
            // way.
            if(result)
            {
                SummaryDataGridManager.SetTargetPopulation(this.districtCustomizationDlg.targetPopulation);
            }
            ReleaseDialog(CmdPrefDistrict);
        }

        #endregion Command CmdPrefDistrict

        #region Command CmdPrefCriteria

        public PrefCustomizeCriteriaDlg prefCustomizeCriteriaDlg;
        private bool CmdPrefCriteriaCanExecute(object parameter)
        {
            return !isDialogOpen;
        }
        private void CmdPrefCriteriaExecute(object parameter)
        {
            try
            {
                ReserveDialog(CmdPrefCriteria);
                prefCustomizeCriteriaDlg = new PrefCustomizeCriteriaDlg(OnMemberPropertyChanged, DisplayPanelForDialogs);
                prefCustomizeCriteriaDlg.Start(prefCustomizeCriteriaDlgDone);
                // Fills the dialog with every dataset name, plus the dataset that the grid, the
                // labels and the fills each currently use, so the user starts from the present
                // choices.
                prefCustomizeCriteriaDlg.Reset(CriteriaDatasetManager.GetDatasetNames(),
                                                dataGridManager.criteriaDatasetName,
                                                regionLabel.criteriaDatasetName,
                                                regionFill.criteriaDatasetName);
            }
            catch (Exception exc)
            {
                Log.HandleInternalError("Error getting preference " + exc.Message);
            }
        }
        private void prefCustomizeCriteriaDlgDone(bool result)
        {
            if (result)
            {
                try
                {
                    // Each consumer reloads the dataset picked for it. A failure in one stops the
                    // remaining loads and is logged.
                    this.dataGridManager.LoadCriteriaDataset(this.prefCustomizeCriteriaDlg.gridCriteriaDatasetName);
                    this.regionLabel.LoadCriteriaDataset(this.prefCustomizeCriteriaDlg.labelCriteriaDatasetName);
                    this.regionFill.LoadCriteriaDataset(this.prefCustomizeCriteriaDlg.fillCriteriaDatasetName);
                }
                catch (Exception exc)
                {
                    Log.HandleInternalError("Error setting preference " + exc.Message);
                }
            }
            ReleaseDialog(CmdPrefCriteria);
        }
        #endregion Command CmdPrefCriteria

        /// <summary>
        /// Duplicate the current district, but do NOT copy any regions per business rule.
        /// </summary>
        #region Command CmdBuildCopy
        private bool CmdBuildCopyCanExecute(object parameter)
        {
            // Whether copy is possible, and what it does, is decided by the plan. Unlike cut and
            // paste it does not pass through BuildDistrictUsing, so it runs even while a build is
            // in progress.
            return this.districtPlan.DistrictCopyCanExecute();
        }
        private void CmdBuildCopyExecute(object parameter)
        {
            this.districtPlan.DistrictCopy();
        }
        #endregion Command CmdBuildCopy

        #region Property isGetNonContiguousDistrictsVisible
        /// <summary>
        /// Starts true. CmdToolsGetNonContiguousDistricts only ever sets it to true, and nothing in
        /// this class clears it.
        /// </summary>
        private bool _isGetNonContiguousDistrictsVisible = true;
        public bool isGetNonContiguousDistrictsVisible
        {
            get { return _isGetNonContiguousDistrictsVisible; }
            set
            {
                if (_isGetNonContiguousDistrictsVisible != value)
                {
                    _isGetNonContiguousDistrictsVisible = value;
                    NotifyPropertyChanged("isGetNonContiguousDistrictsVisible");
                }
            }
        }
        #endregion Property isMenuVisible

        #region Command CmdToolsGetNonContiguousDistricts
        private bool CmdToolsGetNonContiguousDistrictsCanExecute(object parameter)
        {
            return true;
        }

        private void CmdToolsGetNonContiguousDistrictsExecute(object parameter)
        {
            this.isGetNonContiguousDistrictsVisible = true;
        }
        #endregion Command CmdToolsGetUnassignedRegions



        #region Command File Submit
        private bool CmdFileSubmitCanExecute(object parameter)
        {
            return(!isDialogOpen);
        }

        private void CmdFileSubmitExecute(object parameter)
        {
            // Submit only shows an announcement dialog; its callback releases the slot without
            // acting on the result.
            ReserveDialog(CmdFileSubmit);
            FileSubmit0AnnounceDlg dlg = new FileSubmit0AnnounceDlg(OnMemberPropertyChanged, this.DisplayPanelForDialogs);
            dlg.Start(CmdFileSubmitDone);       
        }
        private void CmdFileSubmitDone(bool result)
        {
            ReleaseDialog(CmdFileSubmit);
        }

        #endregion Command CmdFileSubmit



        #region Property isLeftMenuVisible
        private bool _isLeftMenuVisible = true;
        public bool isLeftMenuVisible
        {
            get { return _isLeftMenuVisible; }
            set
            {
                if (_isLeftMenuVisible != value)
                {
                    _isLeftMenuVisible = value;
                    NotifyPropertyChanged("isLeftMenuVisible");
                    NotifyPropertyChanged("leftMenuCommandLabel");
                }
            }
        }
        /// <summary>
        /// Mirror of the right menu: &lt;&lt; while the left menu is open, &gt;&gt; once it is
        /// collapsed.
        /// </summary>
        public string leftMenuCommandLabel
        {
            get
            {
                if (isLeftMenuVisible)
                {
                    return "<<";
                }
                else
                {
                    return ">>";
                }
            }
        }

        private double _leftMenuColumnWidth = 0;
        /// <summary>
        /// Same scheme as rightMenuColumnWidth: the saved width while open and 0 while collapsed,
        /// with saveLeftMenuColumnWidth raised on each collapsed read.
        /// </summary>
        public double leftMenuColumnWidth
        {
            get
            {

                if (isLeftMenuVisible)
                {
                    return _leftMenuColumnWidth;
                }
                else
                {
                    NotifyPropertyChanged("saveLeftMenuColumnWidth");
                    return 0;
                }
            }
            set { _leftMenuColumnWidth = value; }
        }

        #endregion Property isLeftMenuVisible

        #region Command CmdToggleShowLeftMenu
        private bool CmdToggleShowLeftMenuCanExecute(object parameter)
        {
            return true;
        }

        private void CmdToggleShowLeftMenuExecute(object parameter)
        {
            if (isLeftMenuVisible)
            {
                isLeftMenuVisible = false;
            }
            else
            {
                isLeftMenuVisible = true;
            }
        }
        #endregion Command CmdToggleShowDistrictPlanMenu


        #region Property fileSaveTypeDlg
        FileSaveTypeDlg fileSaveTypeDlg = null;
        #endregion Property fileNewPlanInfoDlg

        #region Command CmdFileSave

        private bool CmdFileExportCanExecute(object parameter)
        {
            // Save needs a plan with districts and no open dialog; this backs CmdFileSave.
            return (districtPlan.districtCount > 0 & !isDialogOpen);
        }

        private void CmdFileSaveExecute(object parameter)
        {
            if(!isDialogOpen)
            {
                // The format chooser's result goes to OnFileSaveGetFormatTypeDone, which frees the
                // dialog slot on every path.
                ReserveDialog(CmdFileSave);
                fileSaveTypeDlg = new FileSaveTypeDlg(OnMemberPropertyChanged, DisplayPanelForDialogs);
                fileSaveTypeDlg.Start(OnFileSaveGetFormatTypeDone);
            }
        }
        private void OnFileSaveGetFormatTypeDone(bool result)
        {
            try
            {
                if (!result)
                {
                    ReleaseDialog(CmdFileImportCloud);
                    return;
                }

                String filterString;
                String defaultExt;
                OutputFileGenerator generatorDelegate;
                // SetupFileExport turns the chosen format into a dialog filter, a default
                // extension and a generator delegate; false stops the save quietly. SaveFileLocal
                // shows the save dialog and writes through that generator, and only its true
                // result brings the completion message.
                if (districtPlan.SetupFileExport(this.fileSaveTypeDlg.districtPlanFormatType, out filterString, out defaultExt, out generatorDelegate))
                {
                    if (LocalFileManager.SaveFileLocal(generatorDelegate, filterString, defaultExt))
                    {
                        MessageBox.Show("File Save Complete");
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Unable to save file : " + exc.Message);
            }
            finally
            {
                ReleaseDialog(CmdFileImportCloud);
            }
        }

        #endregion Command CmdFileSave

        #region Command CmdBuildRedo
        private bool CmdBuildRedoCanExecute(object parameter)
        {
            // Redo is available while the lasso is active, and replays the last lasso drawing.
            return this.mapLasso.isLassoActive();
        }

        private void CmdBuildRedoExecute(object parameter)
        {
            this.mapLasso.RedoLastLasso();
        }
        #endregion Command CmdRedo


        #region Command CmdFileNew
        private bool CmdFileNewCanExecute(object parameter)
        {
            return !isDialogOpen;
        }
        private void CmdFileNewExecute(object parameter)
        {
            // alert the user if they have a plan that they would overwritting - then - clear the plan...
            ReserveDialog(CmdFileNew);
            // Only a plan that has districts needs the overwrite question; otherwise the plan-info
            // step starts straight away.
            if (districtPlan.districtCount > 0)
            {
                PlanOverwriteConfirmDlg overwriteDlg = new PlanOverwriteConfirmDlg(OnMemberPropertyChanged, DisplayPanelForDialogs);
                overwriteDlg.Start(CmdFileNewGetPlanFileInfo);
            }
            else
            {
                CmdFileNewGetPlanFileInfo(true);
            }
        }


        #region Properties FileNew Command
        public PlanInfoDlg fileNewPlanInfoDlg;
        #endregion Properties FileNew Command

        private void CmdFileNewGetPlanFileInfo(bool result)
        {
            if (result)
            {
                // The plan-info dialog offers the loaded plan types. On OK, DistrictPlanLoadReset
                // clears the map and starts an empty plan with the entered details.
                fileNewPlanInfoDlg = new PlanInfoDlg(OnMemberPropertyChanged, DisplayPanelForDialogs, districtPlanTypes);
                fileNewPlanInfoDlg.Start(CmdFileNewGetPlanFileInfoDone);
            }
            else
            {
                ReleaseDialog(CmdFileNew);
            }
        }
        private void CmdFileNewGetPlanFileInfoDone(bool result)
        {
            if (result)
            {
                DistrictPlanLoadReset(fileNewPlanInfoDlg.planName, fileNewPlanInfoDlg.planDescription, fileNewPlanInfoDlg.planDistrictCount,
                    fileNewPlanInfoDlg.planTypeID, fileNewPlanInfoDlg.planTypeName);
            }
            ReleaseDialog(CmdFileNew);
        }

        #endregion Command CmdFileNew

        #region Property RefreshView
        // we aren't using this right now
        public static event EventHandler RefreshView;

        public static void RaiseRefreshView(object sender)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot turn into a null invocation.
            EventHandler refreshview = RefreshView;
            if (refreshview != null)
            {
                refreshview(sender, new EventArgs());
            }
        } 
        #endregion Property RefreshView

        #region Command CmdToolsDistance
        private bool CmdToolsDistanceCanExecute(object parameter)
        {
            return false;
        }

        private void CmdToolsDistanceExecute(object parameter)
        {
            throw new NotImplementedException("Tools Distance Command not implemented");
        }
        #endregion Command CmdToolsDistance

        #region Property isBingVisible
        private bool _isBingVisible = true;
        public bool isBingVisible
        {
            get { return _isBingVisible; }
            set
            {
                if (_isBingVisible != value)
                {
                    _isBingVisible = value;
                    NotifyPropertyChanged("isBingVisible");
                    NotifyPropertyChanged("bingCommandLabel");
                }
            }
        }


        /// <summary>
        /// Menu text follows visibility: Hide Bing while shown, Show Bing while hidden. The
        /// visibility setter raises this name.
        /// </summary>
        public string bingCommandLabel
        {
            get
            {
                if (isBingVisible)
                {
                    return "Hide Bing";
                }
                else
                {
                    return "Show Bing";
                }
            }
        } 

        #endregion

        #region Command CmdToggleShowBing
        private bool CmdToggleShowBingCanExecute(object parameter) 
        {
            return true;
        }

        private void CmdToggleShowBingExecute(object parameter)
        {
            if (isBingVisible)
            {
                isBingVisible = false;
            }
            else
            {
                isBingVisible = true;
            }
        }

        #endregion

        #region Command CmdLockDistrict

        private bool CmdBuildLockDistrictCanExecute(object parameter)
        {
            // Index 0 is the unassigned slot that CmdBuildTargetUnassigned selects, so locking
            // needs a district at index 1 or above.
            return (districtPlan.districtSelectedIndex > 0);

        }

        private void CmdBuildLockDistrictExecute(object parameter)
        {
            districtPlan.ToggleSelectedDistrictLock();
        }

        #endregion Command CmdLockDistrict

        #region Command CmdDistrictAssignUnassigned
        private bool CmdBuildTargetUnassignedCanExecute(object parameter)
        {
            return true;
        }

        private void CmdBuildTargetUnassignedExecute(object parameter)
        {
            // Index 0 is the unassigned slot. The lock command refuses it, and
            // MoveShadedRegionsToDistrict uses this index as its target.
            districtPlan.districtSelectedIndex = 0;
        }
        #endregion Command CmdAssignUnassigned

        #region Command CmdBuildPaste
        private bool CmdBuildPasteCanExecute(object parameter)
        {
            return this.districtPlan.DistrictPasteCanExecute();
        }
        private void CmdBuildPasteExecute(object parameter)
        {
            BuildDistrictUsing(DistrictBuildTypes.Paste);
        }
        #endregion Command CmdBuildPaste

        #region Command CmdBuildShaded
        private bool CmdBuildShadedCanExecute(object parameter)
        {
            // Shaded build needs the region fill shown and the selected build layer visible.
            // OnRegionFillPropertyChanged raises this command's CanExecuteChanged when region fill
            // is toggled.
            if (regionFill.showFill & !isSelectedBuildLayerHidden)
                return true;
            return false;
        }
        private void CmdBuildShadedExecute(object parameter)
        {
            BuildDistrictUsing(DistrictBuildTypes.Shaded);
        }
        #endregion Command CmdBuildShaded


        #region Properties controling visibility of controls/popups/etc

        #region Property isInitializeComplete
        private bool _isInitializeComplete = false;
        /// <summary>
        /// Set by CheckInitializedComplete once every initializer has reported without error. The
        /// name is also re-raised from ViewModelPropertyChanged when any of the partial completion
        /// flags changes.
        /// </summary>
        public bool isInitializeComplete
        {
            get { return _isInitializeComplete; }
            set
            {
                if (_isInitializeComplete != value)
                {
                    _isInitializeComplete = value;
                    NotifyPropertyChanged("isInitializeComplete");
                }
            }
        }

        #endregion Property isInitializeComplete

        #region  Property isLayersInitializeCompleted
        private bool _isLayersInitializeCompleted = false;
        /// <summary>
        /// Set by OnServiceDALGetLayersCompletedEventHandler after the layer lists are built;
        /// CheckInitializedComplete requires it.
        /// </summary>
        public bool isLayersInitializeCompleted
        {
            get { return _isLayersInitializeCompleted; }
            set
            {
                if (_isLayersInitializeCompleted != value)
                {
                    _isLayersInitializeCompleted = value;
                    NotifyPropertyChanged("isLayersInitializeCompleted");
                }
            }
        }
        #endregion Property isLayersInitializeCompleted

        #region  Property isLayersInitializeError
        private bool _isLayersInitializeError = false;
        public bool isLayersInitializeError
        {
            get { return _isLayersInitializeError; }
            set
            {
                if (_isLayersInitializeError != value)
                {
                    _isLayersInitializeError = value;
                    NotifyPropertyChanged("isLayersInitializeError");
                }
            }
        } 
        #endregion Property isLayersInitializeError
        #endregion Properties controling visibility of controls/popups/etc

        #region Properties Services

        #region Property serviceDAL
        ServiceDAL _serviceDAL;

        /// <summary>
        /// Created in Initialize from the relative service address. Layers, geometry, plan types,
        /// datasets, the summary grid and PDF layouts all share this one instance.
        /// </summary>
        public ServiceDAL serviceDAL
        {
            get { return _serviceDAL; }
            set
            {
                if (_serviceDAL != value)
                {
                    _serviceDAL = value;
                    NotifyPropertyChanged("serviceDAL");
                }
            }
        }
        #endregion Property serviceDAL

        #region Property regionLabel
        public RegionLabel _regionLabel;

        public RegionLabel regionLabel
        {
            get { return _regionLabel; }
            set
            {
                _regionLabel = value;
                NotifyPropertyChanged("regionLabel");
            }
        }

        public DistrictLabel _districtLabel;

        public DistrictLabel districtLabel
        {
            get { return _districtLabel; }
            set
            {
                _districtLabel = value;
                NotifyPropertyChanged("districtLabel");
            }
        }

        #endregion Property regionLabel


        #region Property regionFill
        public RegionFill _regionFill;

        public RegionFill regionFill
        {
            get { return _regionFill; }
            set
            {
                _regionFill = value;
                NotifyPropertyChanged("regionFill");
            }
        }

        public DistrictFill _districtFill;

        public DistrictFill districtFill
        {
            get { return _districtFill; }
            set
            {
                _districtFill = value;
                NotifyPropertyChanged("districtFill");
            }
        }

        #endregion Property regionFill


        #region Property criteriaDatasetManager
        public CriteriaDatasetManager _criteriaDatasetManager;
        public CriteriaDatasetManager criteriaDatasetManager
        {
            get { return _criteriaDatasetManager; }
            set
            {
                _criteriaDatasetManager = value;
                NotifyPropertyChanged("criteriaDatasetManager");
            }
        }

        #endregion Property criteriaDatasetManager

        #region Property dataGridManager
        public SummaryDataGridManager _dataGridManager;
        public SummaryDataGridManager dataGridManager
        {
            get { return _dataGridManager; }
            set
            {
                _dataGridManager = value;
                NotifyPropertyChanged("dataGridManager");
            }
        }

        #endregion Property dataGridManager

        #region Property districtPlanTypes
        public DistrictPlanTypes _districtPlanTypes;
        public DistrictPlanTypes districtPlanTypes
        {
            get { return _districtPlanTypes; }
            set
            {
                _districtPlanTypes = value;
                NotifyPropertyChanged("districtPlanTypes");
            }
        }
        #endregion Property districtPlanTypes

        #region Property censusGeometry
        public CensusGeometry _censusGeometry;
        public CensusGeometry censusGeometry
        {
            get { return _censusGeometry; }
            set
            {
                _censusGeometry = value;
                NotifyPropertyChanged("censusGeometry");
            }
        }
        #endregion Property censusGeometry

        /// <summary>
        /// Created in Initialize on the main map and null before then; its Done event drives
        /// OnLassoCompleted.
        /// </summary>
        public MapLasso mapLasso = null;

        /// <summary>
        /// Kept after the first show, so the welcome window appears once.
        /// </summary>
        private Welcome welcomeDlg;

        #endregion Properties Services

        #region Method Intialize
        public void Initialize(Microsoft.Maps.MapControl.Map xamlMap, StackPanel childWindowStackPanel, 
            DataGrid UIDataGridForDistrictSummaries,
            string relativeBasicHttpServiceAddress)
        {
            // Order matters throughout: dialogs and map first, then defaults, the service,
            // geometry, plan types, datasets, grid, labels and fills, the district layer, the
            // plan, listeners, the lasso, service events and finally the layer request. Each
            // object is created after everything it is handed. The service subscriptions are
            // static, so each call to Initialize adds another set of handlers.
            this.DisplayPanelForDialogs = childWindowStackPanel;
            myXamlMainMap = xamlMap;

            // Default the map options
            this.mapCenter = mapPanControl.mapCenterDefault;
            // The main map starts at zoom 7 and the mini-map at zoom 4, with the road map off.
            this.mapZoomLevel = 7;
            this.miniMapZoomLevel = 4;
            this.showRoadMap = false;



            // Build the service object
            this.serviceDAL = new ServiceDAL(relativeBasicHttpServiceAddress);



            // Request the geometry, this way all the UOG IDs can be used to spatially hit the map
            //
            CensusGeometry.CensusGeometryInitialized += new CensusGeometryInitializedEventHandler(this.CheckInitializedComplete);
            // The static completion event is subscribed before the object is constructed, so the
            // handler is already in place when the geometry reports completion; plan types follow
            // the same pattern.
            censusGeometry = new CensusGeometry(this.serviceDAL);

            // Request the district plan types
            //
            DistrictPlanTypes.DistrictPlanTypesInitialized += new DistrictPlanTypesInitializedEventHandler(this.CheckInitializedComplete);
            districtPlanTypes = new DistrictPlanTypes(this.serviceDAL);

            // Instantiate the critearia dataset manager
            criteriaDatasetManager = new CriteriaDatasetManager(this.serviceDAL);

            // Instantiate the data grid business
            dataGridManager = new SummaryDataGridManager(this.serviceDAL, UIDataGridForDistrictSummaries);

            // Build the label
            districtLabel = new DistrictLabel(new RegionLabelAppearance(Colors.Blue, "Arial",Colors.White, 12, "Arial", 
                Colors.Yellow, 11), dataGridManager);
            districtFill = new DistrictFill();
            // Summary grid changes reach districtFill through a static event, so district fill
            // conditions can follow the summary data.
            SummaryDataGridManager.SummaryDataGridDataChanged += new SummaryDataGridDataChangedEventHandler(districtFill.OnSummaryDataGridDataChanged); 

            regionFill = new RegionFill();
            regionLabel = new RegionLabel();
            // districtLabel and districtFill are created above because the district layer is built
            // with them. regionFill and regionLabel are also ready before the layer list arrives.
            createDistrictMapLayer();

            districtLabel.RegionLabelDataChanged += new RegionLabelDataChangedEventHandler(OnDistrictLabelDataChanged);
            districtFill.RegionFillConditionsChanged += new RegionFillConditionsChangedEventHandler(OnDistrictFillConditionsChanged);

            // Instantiate the district plan
            districtPlan = new DistrictPlan(this.districtMapLayer, this.censusGeometry, this.districtLabel, districtFill);

            // Subscribe to property changes on myself and my members
            this.InitializePropertyChangedListener();


            // Instantiate my map lasso business
            //
            mapLasso = new MapLasso(myXamlMainMap);
            // A finished lasso arrives as OnLassoCompleted. The reset puts the lasso in the mode
            // matching the starting mapMode, Explore, which maps to Off.
            mapLasso.Done += new MapLasso.LassoDoneHandler(OnLassoCompleted);
            mapLasso.Reset(getLassoMode());

            // Subscribe to service events
            ServiceDAL.GetLayersCompleted += new ServiceDALGetLayersCompletedEventHandler(OnServiceDALGetLayersCompletedEventHandler);
            // These handlers keep the display layers in step with the server: ids in view, then
            // their shapes, then their data, plus the region data list.
            ServiceDAL.GetRegionDataCompleted += new ServiceDALGetRegionDataCompletedEventHandler(OnServiceDALGetRegionDataCompleted);
            ServiceDAL.GetRegionIDsInViewCompleted += new ServiceDALGetRegionIDsInViewCompletedEventHandler(OnServiceDALGetRegionIDsInViewCompleted);
            ServiceDAL.GetRegionListShapesCompleted += new ServiceDALGetRegionListShapesCompletedEventHandler(OnServiceDALGetRegionListShapesCompleted);
            ServiceDAL.GetRegionListDataCompleted += new ServiceDALGetRegionListDataCompletedEventHandler(OnServiceDALGetRegionListDataCompleted);

            // Request the layer information - aka 'interest boxes' and such. defined in the Webserver/ServiceLayer
            serviceDAL.GetLayers();
        }

        #endregion Method Intialize


        /// <summary>
        /// Called to check and verify all the initializers have been executed, if so display the welcome window
        /// </summary>
        public void CheckInitializedComplete()
        {
            // Called by each initializer as it finishes. Only when geometry, plan types and layers
            // are all complete, and none reported an error, does the shell become ready; the &
            // operator evaluates every term. The welcome window is shown the first time that
            // happens.
            if (censusGeometry.isInitializeComplete
                & !censusGeometry.isInitializeError
                & districtPlanTypes.isInitializeComplete
                & !districtPlanTypes.isInitializeError
                & isLayersInitializeCompleted
                & !isLayersInitializeError)
            {
                this.isInitializeComplete = true;
                this.NotifyPropertyChanged("isInitializeComplete");

                if(null == welcomeDlg)
                {
                    welcomeDlg = new Welcome();
                    welcomeDlg.Show();
                }
            }
        }

        #region Commands for Printing
                #region Property isPrintMapActive
        private bool _isPrintMapActive = false;
        public bool isPrintMapActive
        {
            get { return _isPrintMapActive; }
            set
            {
                if (_isPrintMapActive != value)
                {
                    _isPrintMapActive = value;
                    NotifyPropertyChanged("isPrintMapActive");
                }
            }
        }
        #endregion Property isFilePrintActive

        #region Command CmdPrintMap
        private bool CmdPrintMapCanExecute(object parameter)
        {
            return true;
        }
        private void CmdPrintMapExecute(object parameter)
        {
            PrintMap();
        }

        public void PrintMap()
        {
            // The map-print flow only toggles isPrintMapActive; the printing itself happens in
            // CmdPrintMapOKExecute.
            isPrintMapActive = true;
        }

        public void PrintMapOK()
        {
            isPrintMapActive = false;
        }

        public void PrintMapCancel()
        {
            isPrintMapActive = false;
        }
        #endregion Command CmdFilePrint


        #region Command CmdPrintMapCancel
        private bool CmdPrintMapCancelCanExecute(object parameter)
        {
            return true;
        }
        private void CmdPrintMapCancelExecute(object parameter)
        {
            PrintMapCancel();
        }
        #endregion Command CmdPrintMapCancel

        #region Command CmdPrintMapOK
        private bool CmdPrintMapOKCanExecute(object parameter)
        {
            return true;
        }

        private void CmdPrintMapOKExecute(object parameter)
        {
            // Prints the live main map as a single page. The handler hands the map itself as the
            // page visual, and because HasMorePages is left false, the job ends after one page.
            PrintDocument printDoc = new PrintDocument();
            printDoc.PrintPage += (s, args) =>
            {
                 
                 args.PageVisual = this.myXamlMainMap;
             };

            printDoc.Print("MyDistrictBuilderPrintMap");
            isPrintMapActive = false;
        }
        #endregion Command CmdPrintMapOK
        #endregion Commands for Printing


        #region Command CmdFileImport
        private bool CmdFileImportCanExecute(object parameter)
        {
            return (!isDialogOpen);
        }

        private void CmdFileImportExecute(object parameter)
        {

            ReserveDialog(CmdFileImport);
            // The overwrite confirmation appears only when the current plan has districts.
            if (districtPlan.districtCount > 0)
            {
                PlanOverwriteConfirmDlg overwriteDlg = new PlanOverwriteConfirmDlg(OnMemberPropertyChanged, DisplayPanelForDialogs);
                overwriteDlg.Start(StartFileImportLocal);
            }
            else
            {
                StartFileImportLocal(true);
            }
        }
        
        private void StartFileImportLocal(bool result)
        {
            if (!result)
            {
                ReleaseDialog(CmdFileImport);
                return;
            }
            FileStream fs = null;
            // SetupFileImport supplies the filter for the open dialog. ReadFileLocal returns the
            // chosen file's info and an open stream, and the name and extension go to
            // DistrictPlanLoadFile. The slot is released when this returns, even if the load has
            // just opened a DOJ plan-info dialog.
            try
            {
                String filterString;
                districtPlan.SetupFileImport(out filterString);
                FileInfo selectedFileInfo;
                if (LocalFileManager.ReadFileLocal(filterString, out selectedFileInfo, out fs))
                {
                    if (null != selectedFileInfo)
                    {
                        DistrictPlanLoadFile(fs, Path.GetFileNameWithoutExtension(selectedFileInfo.Name), selectedFileInfo.Extension);
                    }
                }
            }
            catch (Exception exc)
            {
                Log.HandleInternalError("Error loading local file : " + exc.Message);
            }
            finally
            {
                ReleaseDialog(CmdFileImport);
            }
        }
        #endregion Command CmdFileImport

        #region Commands for PDF View

        #region Property isPDFViewVisible
        private bool _isPDFViewVisible = false;
        public bool isPDFViewVisible
        {
            get { return _isPDFViewVisible; }
            set
            {
                if (_isPDFViewVisible != value)
                {
                    _isPDFViewVisible = value;
                    NotifyPropertyChanged("isPDFViewVisible");
                }
            }
        }
        #endregion Property isPDFViewVisible

        #region Property doc
        private HouseMap _doc;
        /// <summary>
        /// The layout currently being generated, shared by single and batch printing. PDFClose
        /// clears it, and OnBatchPDFMapComplete clears it after rendering each file.
        /// </summary>
        public HouseMap doc
        {
            get { return _doc; }
            set
            {
                if (_doc != value)
                {
                    _doc = value;
                    NotifyPropertyChanged("doc");
                }
            }
        }
        #endregion Property doc

        public void PDFOpenViewer()
        {
            // Shows the viewer and subscribes OnPDFMapComplete for the layout that is set next;
            // PDFClose undoes both.
            isPDFViewVisible = true;

            PDFdocEvents.PDFMapComplete += new PDFMapCompleteEventHandler(OnPDFMapComplete);
            ClearMap();
        }
        public void PDFClose()
        {
            isPDFViewVisible = false;
            // Removal with a new delegate works because delegates compare equal by target and
            // method, so the handler added in PDFOpenViewer is the one removed.
            PDFdocEvents.PDFMapComplete -= new PDFMapCompleteEventHandler(OnPDFMapComplete);
            doc = null;
        }

        private void ClearMap()
        {
            C1PdfDocument tmpDoc = new C1PdfDocument();
            MemoryStream outResult = new MemoryStream();
            tmpDoc.Save(outResult);
            outResult.Seek(0, SeekOrigin.Begin);
        }

        #region Public Events

        public void OnPDFMapComplete(object sender, PDFMapCompleteEventArgs args)
        {
            // The viewer is hidden first. A failure closes the viewer and shows the error dialog; a
            // success asks through PDFSaveDlg whether to save, with the answer going to PDFSaveFile.
            isPDFViewVisible = false;
            if (!args.IsSuccess)
            {
                PDFClose();
                ShowPDFErrorDlg();
            }
            else
            {
                PDFSaveDlg saveDlg = new PDFSaveDlg(OnMemberPropertyChanged, DisplayPanelForDialogs);
                saveDlg.Start(PDFSaveFile);
            }
        }

        PDFErrorDlg pdfErrorDlg;
        private void ShowPDFErrorDlg()
        {
            // At most one error dialog at a time; PDFErrorComplete clears the reference so the
            // next failure can show another.
            if (null == pdfErrorDlg)
            {
                pdfErrorDlg = new PDFErrorDlg(OnMemberPropertyChanged, DisplayPanelForDialogs);
                pdfErrorDlg.Start(PDFErrorComplete);
            }
        }
        public void PDFErrorComplete(bool success)
        {
            pdfErrorDlg = null;
        }

        public void PDFSaveFile(bool success)
        {
            // Both answers render the document before closing the viewer, because PDFClose sets
            // doc to null. Only a positive answer goes on to the save dialog and writes the bytes,
            // and save failures are logged.
            byte[] arBytes;
            if (!success)
            {
                arBytes = doc.ToPDF().ToArray();
                PDFClose();
            }
            else
            {
                arBytes = doc.ToPDF().ToArray();
                PDFClose();
                
                try
                {
                    SaveFileDialog dlg = new SaveFileDialog();
                    dlg.Filter = "PDF files (*.pdf)|*.pdf";

                    if (dlg.ShowDialog() == true)
                    {
                        using (Stream stream = dlg.OpenFile())
                        {
                            stream.Write(arBytes, 0, arBytes.Length);
                            stream.Close();
                        }
                    }
                }
                catch (Exception exc)
                {
                    Log.HandleInternalError(String.Format("Unable to save file: {0}", exc.Message));
                }
            }

        }
        #endregion Public Events
        #endregion Commands for File Print View

        #region Methods for district plan batch/individual printing

        internal void DistrictPlanPDFPrint(String title, libSvDTO.BoundingBoxDTO currentViewBoundingBoxLatLon, 
            enumDistrictPlanPDFPrintSizes printSize, enumDistrictPlanPDFPrintMapAreas mapArea,
            int districtID)
        {
            try
            {
                // The viewer is opened before the layout exists, so OnPDFMapComplete is subscribed
                // before the layout is created.
                PDFOpenViewer();

                switch (mapArea)
                {
                    case enumDistrictPlanPDFPrintMapAreas.DISTRICT:
                        doc = new HouseMapLayoutDistrict(new PDF_DAL(this.serviceDAL), printSize, this.districtPlan, title, districtID);
                        break;
                    case enumDistrictPlanPDFPrintMapAreas.STATE:
                        doc = new HouseMapLayoutState(new PDF_DAL(this.serviceDAL), printSize, this.districtPlan, title);
                        break;
                    case enumDistrictPlanPDFPrintMapAreas.CURRENTVIEW:
                        doc = new HouseMapLayoutCurrentView(new PDF_DAL(this.serviceDAL), printSize, this.districtPlan, title, currentViewBoundingBoxLatLon);
                        break;
                    case enumDistrictPlanPDFPrintMapAreas.REGIONAL:
                        // The regional layout reads its region from districtPlanPrintPdfDlg, so
                        // this case depends on that dialog still being assigned.
                        doc = GeneratePDFDocRegional(title, printSize, this.districtPlanPrintPdfDlg.PDFregionListSelectedValue);
                        break;
                    default:
                        throw new Exception("Invalid print area selection, unable to continue printing");
                }
            }
            catch (Exception exc)
            {
                // On failure the viewer is closed and the exception is rethrown to
                // CmdReportsDistrictPlanPDFDone, which reports it.
                PDFClose();
                throw exc;
            }
        }

        private HouseMap GeneratePDFDocRegional(String title,
            enumDistrictPlanPDFPrintSizes printSize, enumHouseMapRegions region)
        {
            // Maps each region value to its layout class, each built with a fresh PDF_DAL over the
            // shared service. An unknown value throws so the caller reports it.
            HouseMap hmRet = null;
            switch (region)
            {
                case enumHouseMapRegions.Northwest:
                    hmRet = new HouseMapLayoutRegionalNorthwest(new PDF_DAL(this.serviceDAL), printSize, this.districtPlan, title);
                    break;
                case enumHouseMapRegions.BigBend:
                    hmRet = new HouseMapLayoutRegionalBigBend(new PDF_DAL(this.serviceDAL), printSize, this.districtPlan, title);
                    break;
                case enumHouseMapRegions.Northeast:
                    hmRet = new HouseMapLayoutRegionalNortheast(new PDF_DAL(this.serviceDAL), printSize, this.districtPlan, title);
                    break;
                case enumHouseMapRegions.CentralNorth:
                    hmRet = new HouseMapLayoutRegionalCentralNorth(new PDF_DAL(this.serviceDAL), printSize, this.districtPlan, title);
                    break;
                case enumHouseMapRegions.CentralSouth:
                    hmRet = new HouseMapLayoutRegionalCentralSouth(new PDF_DAL(this.serviceDAL), printSize, this.districtPlan, title);
                    break;
                case enumHouseMapRegions.Southeast:
                    hmRet = new HouseMapLayoutRegionalSoutheast(new PDF_DAL(this.serviceDAL), printSize, this.districtPlan, title);
                    break;
                case enumHouseMapRegions.South:
                    hmRet = new HouseMapLayoutRegionalSouth(new PDF_DAL(this.serviceDAL), printSize, this.districtPlan, title);
                    break;
                case enumHouseMapRegions.TampaBay:
                    hmRet = new HouseMapLayoutRegionalTampaBay(new PDF_DAL(this.serviceDAL), printSize, this.districtPlan, title);
                    break;
                case enumHouseMapRegions.MiamiDade:
                    hmRet = new HouseMapLayoutRegionalMiamiDade(new PDF_DAL(this.serviceDAL), printSize, this.districtPlan, title);
                    break;
                default:
                    throw new Exception("Invalid print region selection, unable to continue printing");
            }

            return hmRet;
        }

        #endregion Methods for district plan batch/individual printing

        #region Commands for PDF Batch: All districts + all regions

        #region Property PDFBatchCount
        private int _PDFBatchCount = 0;
        /// <summary>
        /// During a batch this is both the number of requests left and, minus one, the index of the
        /// next request in requestList. The queue therefore runs from the end of the list to the
        /// start.
        /// </summary>
        public int PDFBatchCount
        {
            get { return _PDFBatchCount; }
            set
            {
                if (_PDFBatchCount != value)
                {
                    _PDFBatchCount = value;
                    NotifyPropertyChanged("PDFBatchCount");
                }
            }
        } 
        #endregion Property PDFBatchCount

        #region Property PDFBatchFileName
        private string _PDFBatchFileName = "Not Specified";
        public string PDFBatchFileName
        {
            get { return _PDFBatchFileName; }
            set
            {
                if (_PDFBatchFileName != value)
                {
                    _PDFBatchFileName = value;
                    NotifyPropertyChanged("PDFBatchFileName");
                }
            }
        }
        #endregion Property PDFBatchFileName

        #region Property PDFstatusList - store the track of the request queue and if it is waiting for the server to generate report
        /// <summary>
        /// Status lines for the batch, with the newest inserted at the top.
        /// </summary>
        private ObservableCollection<string> _PDFstatusList = new ObservableCollection<string>();
        public ObservableCollection<string> PDFstatusList
        {
            get { return _PDFstatusList; }
            set
            {
                if (_PDFstatusList != value)
                {
                    _PDFstatusList = value;
                    NotifyPropertyChanged("PDFstatusList");
                }
            }
        }
        #endregion Property PDFstatusList

        /// <summary>
        /// The batch queue built by BatchPDFPrint and consumed from its end. pdfBatchFailureCount
        /// counts failed maps within the current batch.
        /// </summary>
        List<HouseMapRequest> requestList = new List<HouseMapRequest>();
        int pdfBatchFailureCount = 0;
        public void BatchPDFClose()
        {
            // Ends a batch: empties the queue, zeroes the count, and unsubscribes through
            // PDFdocEvents.UnsubscribePDFMapComplete.
            requestList.Clear();
            PDFBatchCount = 0;
            PDFdocEvents.UnsubscribePDFMapComplete();
        }


        internal void BatchPDFPrint(String title, String fileRoot)
        {
            try
            {
                // Builds the whole queue up front, then starts the first map. Two passes, 32x32
                // then 8x11, each add one request per district with drawn vertices, nine regional
                // maps and the state map. With 3 drawn districts that is 13 per pass and 26 in
                // all. They are processed last first, so the 8x11 state map comes out first and
                // the first listed district's 32x32 map comes out last.
                pdfBatchFailureCount = 0;
                requestList.Clear();
                PDFstatusList.Clear();
                // Earlier handlers are unsubscribed through PDFdocEvents before the batch handler
                // is added.
                PDFdocEvents.UnsubscribePDFMapComplete();
                PDFdocEvents.PDFMapComplete += new PDFMapCompleteEventHandler(OnBatchPDFMapComplete);
                enumDistrictPlanPDFPrintSizes printSize = enumDistrictPlanPDFPrintSizes._32x32;

                for (int i = 0; i <= 1; i++)
                {
                    if(i != 0)
                    {
                        printSize = enumDistrictPlanPDFPrintSizes._8x11;
                    }
                    // Build the district plans first
                    foreach (District d in this.districtPlan.districtList)
                    {
                        // Districts without vertices have no drawn shape and get no request.
                        if(null != d.districtMultiMapShape && d.districtMultiMapShape.Vertices.Count > 0)
                        {
                            requestList.Add(new HouseMapRequest(enumDistrictPlanPDFPrintMapAreas.DISTRICT, printSize, this.districtPlan, title, 
                                fileRoot + "_District_" + d.districtID.ToString("000") + 
                                printSize.ToString() + ".pdf", d.districtID));
                            PDFBatchCount++;
                        }
                    }
                    // Build the regional plans
                    requestList.Add(new HouseMapRequest(enumDistrictPlanPDFPrintMapAreas.REGIONAL, printSize, 
                                this.districtPlan, title, fileRoot + "_Regional_" + enumHouseMapRegions.Northwest.ToString() + printSize.ToString() + ".pdf",
                                enumHouseMapRegions.Northwest));
                    requestList.Add(new HouseMapRequest(enumDistrictPlanPDFPrintMapAreas.REGIONAL, printSize, 
                                this.districtPlan, title, fileRoot + "_Regional_" + enumHouseMapRegions.BigBend.ToString() + printSize.ToString() + ".pdf",
                                enumHouseMapRegions.BigBend));
                    requestList.Add(new HouseMapRequest(enumDistrictPlanPDFPrintMapAreas.REGIONAL, printSize,
                                this.districtPlan, title, fileRoot + "_Regional_" + enumHouseMapRegions.Northeast.ToString() + printSize.ToString() + ".pdf",
                                enumHouseMapRegions.Northeast));
                    requestList.Add(new HouseMapRequest(enumDistrictPlanPDFPrintMapAreas.REGIONAL, printSize,
                                this.districtPlan, title, fileRoot + "_Regional_" + enumHouseMapRegions.CentralNorth.ToString() + printSize.ToString() + ".pdf",
                                enumHouseMapRegions.CentralNorth));
                    requestList.Add(new HouseMapRequest(enumDistrictPlanPDFPrintMapAreas.REGIONAL, printSize,
                                this.districtPlan, title, fileRoot + "_Regional_" + enumHouseMapRegions.CentralSouth.ToString() + printSize.ToString() + ".pdf",
                                enumHouseMapRegions.CentralSouth));
                    requestList.Add(new HouseMapRequest(enumDistrictPlanPDFPrintMapAreas.REGIONAL, printSize,
                                this.districtPlan, title, fileRoot + "_Regional_" + enumHouseMapRegions.Southeast.ToString() + printSize.ToString() + ".pdf",
                                enumHouseMapRegions.Southeast));
                    requestList.Add(new HouseMapRequest(enumDistrictPlanPDFPrintMapAreas.REGIONAL, printSize,
                                this.districtPlan, title, fileRoot + "_Regional_" + enumHouseMapRegions.South.ToString() + printSize.ToString() + ".pdf",
                                enumHouseMapRegions.South));
                    requestList.Add(new HouseMapRequest(enumDistrictPlanPDFPrintMapAreas.REGIONAL, printSize,
                                this.districtPlan, title, fileRoot + "_Regional_" + enumHouseMapRegions.TampaBay.ToString() + printSize.ToString() + ".pdf",
                                enumHouseMapRegions.TampaBay));
                    requestList.Add(new HouseMapRequest(enumDistrictPlanPDFPrintMapAreas.REGIONAL, printSize,
                                this.districtPlan, title, fileRoot + "_Regional_" + enumHouseMapRegions.MiamiDade.ToString() + printSize.ToString() + ".pdf",
                                enumHouseMapRegions.MiamiDade));
                    // Build the state
                    requestList.Add(new HouseMapRequest(enumDistrictPlanPDFPrintMapAreas.STATE, printSize, this.districtPlan, title, fileRoot + "_State" + printSize.ToString() + ".pdf"));
                    PDFBatchCount++;
                }

                // The increments in the loops are superseded here: the count becomes the full
                // queue length, 26 in the example above.
                PDFBatchCount = requestList.Count;
                BatchPDFStartNextFile();
            }
            catch (Exception exc)
            {
                requestList.Clear();
                throw exc;
            }
        }

        public void IncreaseIsolatedStorage()
        {
            // Asks for 4 MB of isolated storage per request still queued, in decimal megabytes: 26
            // requests ask for 104 M, that is 104,000,000 bytes. The window appears only when free
            // space is below that, and its closing decides whether the batch resumes.
            int reserveAmount = this.PDFBatchCount * 4;
            using (IsolatedStorageFile isf = IsolatedStorageFile.GetUserStoreForSite())
            {
                long actualReserveBytes = reserveAmount * 1000L * 1000L;
                long actualAvailable = isf.AvailableFreeSpace;
                if (actualAvailable < actualReserveBytes)
                {
                    PDFstatusList.Insert(0, "..... Reserving " + reserveAmount.ToString() + "M of isolated storage space");
                    IsolatedStorageIncreaseOnlyDlgWindow w = new IsolatedStorageIncreaseOnlyDlgWindow(actualReserveBytes);
                    w.Show();
                    // Subscribed after Show; the handler removes itself when the window closes.
                    w.Closed += new EventHandler(onIsolatedStorageIncreaseOnlyDlgClosedEventHandler);
                }
                isf.Dispose();
            }
        }
        public void onIsolatedStorageIncreaseOnlyDlgClosedEventHandler(object sender, EventArgs args)
        {
            // a little hackish:  IsolatedStorageDlgWindow is designed to be launched from any window
            // so I have to unsubscribe the handler
            IsolatedStorageIncreaseOnlyDlgWindow w = (IsolatedStorageIncreaseOnlyDlgWindow)sender;
            w.Closed -= new EventHandler(onIsolatedStorageIncreaseOnlyDlgClosedEventHandler);
            // Declining closes the batch. Accepting re-enters OnBatchPDFMapComplete as a success.
            // Since doc was already cleared before the space check, the save is skipped, the count
            // is unchanged, and the same request is generated again.
            if(!w.DialogResult.Value)
            {
                PDFstatusList.Insert(0, "*** Error Reserving isolated storage space");
                Log.NotifyUser("Unable to increase isolated storage - Batch PDF generation will not work");
                this.BatchPDFClose();

            }
            else
            OnBatchPDFMapComplete(this, new PDFMapCompleteEventArgs(true));
        }

        /// <summary>
        /// Handles each finished batch map. A failure is logged and skipped by decrementing the
        /// count, until more than MaxPDFBatchErrorCount failures close the batch. A success renders
        /// the request at index PDFBatchCount - 1, checks isolated-storage space, removes any older
        /// file of that name, saves and decrements. Every path except the space request ends by
        /// starting the next map.
        /// </summary>
        public void OnBatchPDFMapComplete(object sender, PDFMapCompleteEventArgs args)
        {
            // get the PDF byte stream and save to isolated storage
            if (!(null == doc))
            {
                PDFstatusList.Insert(0, "[" + PDFBatchCount + "] ... Map Generation complete");
                if (PDFBatchCount > 0)
                {
                    if (!args.IsSuccess)
                    {
                        PDFstatusList.Insert(0, "[" + PDFBatchCount + "] ............ MAP GENERATION FAILED");
                        ShowPDFErrorDlg();
                        pdfBatchFailureCount++;
                        if (pdfBatchFailureCount > MaxPDFBatchErrorCount)
                        {
                            this.BatchPDFClose();
                        }
                        else
                        {
                            PDFBatchCount--;
                        }
                    }
                    else
                    {
                        // With 26 queued, the count is 26 and this reads requestList[25], the last
                        // entry.
                        HouseMapRequest request = requestList[PDFBatchCount - 1];
                        try
                        {
                            PDFstatusList.Insert(0, "[" + PDFBatchCount + "] .... Attempting save for " + request.filename);
                            MemoryStream byteStream = doc.ToPDF();
                            // doc is cleared before the space check, so a later retry cannot save
                            // an old document and regenerates the map instead.
                            doc = null;

                            // When the rendered file would not fit, the method returns without
                            // decrementing or starting the next map.
                            // onIsolatedStorageIncreaseOnlyDlgClosedEventHandler resumes the batch
                            // if the user grants space.
                            if (!IsolatedStorageManager.CheckStorageSize(byteStream.Length))
                            {
                                PDFstatusList.Insert(0, "[" + PDFBatchCount + "] ***** No space available for " + request.filename + "; requesting space increase");
                                // got to increase size and then resubmit later
                                this.IncreaseIsolatedStorage();
                                return;
                            }
                            try
                            {
                                // Any existing file of that name is removed first. Errors here are
                                // ignored, so a file that does not exist yet does not stop the
                                // save.
                                IsolatedStorageManager.Deletefile(IsolatedStorageBatchPDFDirectory, request.filename);
                            }
                            catch (Exception)
                            {

                            }

                            if (!IsolatedStorageManager.SaveData(byteStream.ToArray(), IsolatedStorageBatchPDFDirectory, request.filename))
                            {
                                Log.NotifyUser("Error writing " + request.filename + " to Isolated Storage");
                                this.BatchPDFClose();
                            }
                            PDFBatchCount--;

                        }
                        catch (Exception exc)
                        {
                            Log.NotifyUser("Error saving file for " + request.filename + "; " + exc.Message);
                            this.BatchPDFClose();
                        }
                    }
                }

            }
           
            this.BatchPDFStartNextFile();
        }

        private void BatchPDFStartNextFile()
        {
            // Creates the layout for the request at index PDFBatchCount - 1. Generation finishes
            // asynchronously and reports through PDFMapComplete to OnBatchPDFMapComplete. A count
            // of 0 or less means the queue is done, and the batch is closed.
            if (PDFBatchCount > 0)
            {
                HouseMapRequest request = requestList[PDFBatchCount - 1];
                // A blank line separates each file's status messages from the previous file's.
                PDFstatusList.Insert(0, " ");
                try
                {
                    switch (request.requestType)
                    {
                        case enumDistrictPlanPDFPrintMapAreas.DISTRICT:
                            PDFstatusList.Insert(0, "[" + PDFBatchCount + "] .. Generating PDF for " + request.filename);
                            doc = new HouseMapLayoutDistrict(new PDF_DAL(this.serviceDAL), request.printSize, this.districtPlan, request.title, request.districtID);
                            break;
                        case enumDistrictPlanPDFPrintMapAreas.STATE:
                            PDFstatusList.Insert(0, "[" + PDFBatchCount + "] .. Generating PDF for " + request.filename);
                            doc = new HouseMapLayoutState(new PDF_DAL(this.serviceDAL), request.printSize, this.districtPlan, request.title);
                            break;
                        case enumDistrictPlanPDFPrintMapAreas.REGIONAL:
                            PDFstatusList.Insert(0, "[" + PDFBatchCount + "] .. Generating PDF for " + request.filename);
                            doc = GeneratePDFDocRegional(request.title, request.printSize, request.region);
                            break;
                        default:
                            PDFstatusList.Insert(0, "[" + PDFBatchCount + "] .. Invalid type for " + request.filename);
                            throw new Exception("Invalid print area selection, unable to continue printing");
                    }
                }
                catch (Exception exc)
                {
                    Log.NotifyUser("Error generating " + request.filename + "; " + exc.Message);
                    this.BatchPDFClose();
                }
            }
            else
            {
                this.BatchPDFClose();
            }
        }

        #endregion Commands for PDF Print


        #region Command CmdReportsDistrictPlanPDFSave
        private bool CmdReportsDistrictPlanPDFSaveCanExecute(object parameter)
        {
            return true;
        }

        private void CmdReportsDistrictPlanPDFSaveExecute(object parameter)
        {
            try
            {
            }
            catch (Exception exc)
            {
                Log.NotifyUser("Error saving PDF file : " + exc.Message);
            }
        }
        #endregion Command CmdReportsDistrictPlanPDFSave

        #region Command CmdViewFull
        private bool CmdViewFullCanExecute(object parameter)
        {
            return false;
        }

        private void CmdViewFullExecute(object parameter)
        {
            throw new NotImplementedException("ViewFull Command not implemented");
        }
        #endregion Command CmdViewFull

        #region Command CmdViewNext
        private bool CmdViewNextCanExecute(object parameter)
        {
            return false;
        }

        private void CmdViewNextExecute(object parameter)
        {
            throw new NotImplementedException("ViewNext Command not implemented");
        }
        #endregion Command CmdViewNext

        #region Command CmdViewPrev
        private bool CmdViewPrevCanExecute(object parameter)
        {
            return false;
        }

        private void CmdViewPrevExecute(object parameter)
        {
            throw new NotImplementedException("ViewPrev Command not implemented");
        }
        #endregion Command CmdViewPrev


        #region Command CmdDistrictRenumber
        private bool CmdDistrictRenumberCanExecute(object parameter)
        {
            // Renumbering needs at least one district; the command only raises
            // isDistrictRenumberDialogActive.
            if (this.districtPlan.districtList.Count > 0)
            {
                return true;
            }
            return false;
        }

        private void CmdDistrictRenumberExecute(object parameter)
        {
            this.isDistrictRenumberDialogActive = true;
        }
        #endregion Command CmdDistrictRenumber


        #region Command CmdDistrictSelect
        private bool CmdDistrictSelectCanExecute(object parameter)
        {
            return true;
        }

        private void CmdDistrictSelectExecute(object parameter)
        {
            // The parameter must be a District. Anything else throws InvalidCastException, and
            // null throws NullReferenceException when districtID is read.
            int districtID = ((District)parameter).districtID;
            this.districtPlan.SetActiveDistrict(districtID);
        }
        #endregion Command CmdDistrictSelect


        #region Properties for GetNonContiguousDistricts

        #region Property regionDataList
        private ObservableCollection<RegionDataNameAndValueDTO> _regionDataList = new ObservableCollection<RegionDataNameAndValueDTO>();
        public ObservableCollection<RegionDataNameAndValueDTO> regionDataList
        {
            get { return _regionDataList; }
            set
            {
                if (_regionDataList != value)
                {
                    _regionDataList = value;
                    NotifyPropertyChanged("regionDataList");
                }
            }
        }
        #endregion Property regionDataList

        #region Property isHelpAboutActive
        private bool _isHelpAboutActive = false;
        public bool isHelpAboutActive
        {
            get { return _isHelpAboutActive; }
            set
            {
                if (_isHelpAboutActive != value)
                {
                    _isHelpAboutActive = value;
                    NotifyPropertyChanged("isHelpAboutActive");
                }
            }
        }
        #endregion Property isHelpAboutActive

        #endregion Properties for GetNonContiguousDistricts

        #region Commands for Help About
        private bool CmdHelpAboutCanExecute(object parameter)
        {
            return true;
        }

        private void CmdHelpAboutExecute(object parameter)
        {
            // Help About is shown by setting this flag and closed by CmdHelpAboutOK clearing it.
            this.isHelpAboutActive = true;
        }

        private bool CmdHelpAboutOKCanExecute(object parameter)
        {
            return true;
        }

        private void CmdHelpAboutOKExecute(object parameter)
        {
            this.isHelpAboutActive = false;
        }
        #endregion Commands for Help About

        #region Events for GetRegionIDsInView
        public void OnServiceDALGetRegionIDsInViewCompleted(RegionIDsSTO sto)
        {
            // Finds the map layer the answer belongs to by layerID. First throws
            // InvalidOperationException when no layer matches.
            MapShapeLayer lyr = mapLayerList.Where(a => a.layerID == sto.layerID).First<MapShapeLayer>();

            if (null == lyr)
            {
                Log.HandleInternalError("OnServiceDALGetRegionIDsInViewCompleted: unable to find returned layerID [" + sto.layerID + "] in known map layers");
                return;
            }

            // The region ids arrive compressed and serialized as a List<int>.
            byte[] uncompressedByteArray = CompressionManager.DecompressToByteArray(sto.compressedRegionIDList);
            List<int> regionIDList = (List<int>)SerializationManager.Deserialize(typeof(List<int>), uncompressedByteArray);

            // The layer's pending-request flag is cleared as soon as its answer arrives.
            lyr.getShapesRequestPending = false;

            // add then in view or outside of view but a 'marked polygon' (selected, belongs to a county, etc)
            List<int> tmpRegionsRequestNeeded = lyr.SaveRegionsInView(regionIDList);
            // SaveRegionsInView returns the ids the layer still needs shapes for. None means the
            // layer is shown as it is; otherwise their shapes are requested at the current zoom.
            if (tmpRegionsRequestNeeded.Count() > 0)
            {
                // More than 2000 missing shapes is logged as an error and nothing is requested, so
                // 2500 ids leave the layer without new shapes.
                if (tmpRegionsRequestNeeded.Count() > 2000)
                {
                    Log.HandleInternalError(lyr.layerName + " zoom level settings would have caused the retrieval of [" + tmpRegionsRequestNeeded.Count.ToString() + "] shapes, which is over the threshold of " + 2000.ToString());
                    return;
                }
                serviceDAL.GetRegionListShapes(myXamlMainMap.ZoomLevel, lyr.layerID, tmpRegionsRequestNeeded);
            }
            else
            {
                lyr.ShowLayer();
            }
        }
        #endregion Events for GetRegionIDsInView

        #region Events for OnServiceDALGetRegionListShapesCompleted
        public void OnServiceDALGetRegionListShapesCompleted(RegionsShapesSTO sto)
        {
            MapShapeLayer lyr = mapLayerList.Where(a => a.layerID == sto.layerID).First<MapShapeLayer>();
            if (null == lyr)
            {
                Log.HandleInternalError("OnServiceDALGetRegionIDsListShapesCompleted: unable to find returned layerID [" + sto.layerID + "] in known map layers");
                return;
            }
            // Shapes arrive compressed and serialized as a list of RegionDTO.
            byte[] uncompressedByteArray = CompressionManager.DecompressToByteArray(sto.compressedRegionList);
            List<ServiceConn.DistrBldrSvcRef.RegionDTO> regionList = (List<ServiceConn.DistrBldrSvcRef.RegionDTO>)SerializationManager.Deserialize(typeof(List<ServiceConn.DistrBldrSvcRef.RegionDTO>), uncompressedByteArray);

            // Each region becomes a MapRegionDTO carrying its built shape, its center point, and
            // its bounding box as NW latitude, NW longitude, SE latitude, SE longitude.
            List<MapRegionDTO> listWork = regionList.Select(rgn => new MapRegionDTO(rgn.regionID, rgn.name, MapShapeTools.BuildShape(rgn.regionID, MapShapeTools.ConvertServiceDTOtoLibSvDTO(rgn.mapMultiShapeDTO)), rgn.centerLngX, rgn.centerLatY,
                                                    rgn.boundingBox.northWest.latitude, 
                rgn.boundingBox.northWest.longitude, 
                rgn.boundingBox.southEast.latitude,
                rgn.boundingBox.southEast.longitude
                )).ToList();
            lyr.LoadRegions(listWork, null, regionLabel);
            List<int> regionIDList = regionList.Select(rgn => rgn.regionID).ToList();
            // Data for exactly the regions just loaded is requested next, completing the ids,
            // shapes and data sequence in OnServiceDALGetRegionListDataCompleted.
            serviceDAL.GetRegionListData(lyr.layerID, regionIDList);
        }
        #endregion Events for OnServiceDALGetRegionListShapesCompleted




        #region Events for GetRegionLisData
        public void OnServiceDALGetRegionListDataCompleted(LayerRegionsDataSTO sto)
        {
            MapShapeLayer lyr = mapLayerList.Where(a => a.layerID == sto.layerID).First<MapShapeLayer>();

            if (null == lyr)
            {
                Log.HandleInternalError("OnServiceDALGetRegionListDataCompleted: unable to find returned layerID [" + sto.layerID + "] in known map layers");
                return;
            }
            lyr.LoadRegionsData(sto.regionsDataList);
        }


        #endregion Events for GetRegionLisData

       
        #endregion CommandMethods

        #region Events for OnServiceDALGetLayersCompletedEventHandler
        public void OnServiceDALGetLayersCompletedEventHandler(LayerSTO sto)
        {
            // Builds both layer lists, then marks layers as done and checks whether the shell is
            // ready. The order matters because CheckInitializedComplete reads
            // isLayersInitializeCompleted.
            this.InitializeLayers(sto.layerList);
            this.isLayersInitializeCompleted = true;
            this.CheckInitializedComplete();
        }

        #endregion Events for OnServiceDALGetLayersCompletedEventHandler

        #region Events for OnServiceDALGetRegionDataCompleted
        public void OnServiceDALGetRegionDataCompleted(RegionDataListSTO sto)
        {
            try
            {
                // The collection is cleared and refilled in place rather than replaced, so
                // bindings to it stay attached. A failure partway leaves it partly filled and is
                // logged.
                this.regionDataList.Clear();
                foreach (RegionDataNameAndValueDTO dto in sto.regionDataList)
                {
                    this.regionDataList.Add(dto);
                }
            }
            catch (Exception exc)
            {
                Log.HandleInternalError("Problem loading region data : " + exc.Message);
            }
        }
        #endregion Events for OnServiceDALGetRegionDataCompleted

        #endregion Shell Operations
    }
}
