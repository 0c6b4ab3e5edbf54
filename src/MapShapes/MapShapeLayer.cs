/*
 * Manages one layer of region shapes on a Bing Maps control. It holds the layer's settings
 * (colour, zoom range, visibility, role flags, region styling) and raises change notifications for
 * binding, along with the Region objects currently loaded. Visibility and zoom-range setters call
 * ActivateLayer, which shows or hides every region. For predefined-region layers it also asks
 * ServiceDAL for the region IDs in the current view. SaveRegionsInView reconciles that answer with
 * what is loaded and returns the IDs still to download. LoadRegions turns downloaded MapRegionDTOs
 * into Region objects with shapes, and LoadRegionsData hands each region its data rows. Fill and
 * label criteria events re-request data through RefreshDataInView.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Maps.MapControl;
using Microsoft.Maps.MapControl.Core;
using PelvoZa.libSvBingMapsMultiShape;
using PelvoZa.libSvUtilities.CustomColors;
using PelvoZa.libSvOpenDistricts.DataService;
using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.MapShapes
{
    public class MapShapeLayer : INotifyPropertyChanged
    {
        #region State

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        internal void NotifyPropertyChanged(string propertyName)
        {
            // The null check is needed because raising the event with no subscribers would throw,
            // as happens during construction.
            if (null != this.PropertyChanged) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        private Map myBingMap = null;
        private MapLayer myBingMapLayer = null;

        private ServiceDAL serviceDAL;

        /// <summary>
        /// Read straight from the map on each access, so no change notification is raised when the
        /// user zooms.
        /// </summary>
        public double zoomLevel
        {
            get { return myBingMap.ZoomLevel; }
        }

        private List<Region> _layerRegionList;

        public List<Region> layerRegionList
        {
            get { return _layerRegionList; }
            set
            {
                _layerRegionList = value;
            }
        }
        /// <summary>
        /// Returns a new list on every access, in layerRegionList order. RemoveRegions can
        /// therefore iterate it while RemoveRegion shrinks layerRegionList.
        /// </summary>
        public List<int> layerRegionIDList
        {
            get
            {
                List<int> idList = new List<int>();
                foreach (Region rgn in layerRegionList)
                {
                    idList.Add(rgn.regionID);
                }
                return idList;
            }
        }

        private int _layerID;
        public int layerID { get { return _layerID; } }

        private string _layerName;
        public string layerName { get { return _layerName; } }

        private string _layerAbbr;
        public string layerAbbr { get { return _layerAbbr; } }

        private string _shapeType;
        public string shapeType { get { return _shapeType; } }

        private SolidColorBrush _lineStroke;
        public SolidColorBrush lineStroke { get { return _lineStroke; } }

        private bool _showFill = false;
        public bool showFill
        {
            get { return _showFill; }
            set
            {
                // No equality check, so every assignment repaints the fill of all loaded regions.
                _showFill = value;
                this.ReplaceFillColor();
                NotifyPropertyChanged("showFill");
            }
        }

        private bool _getShapesRequestPending = false;
        public bool getShapesRequestPending
        {
            get { return _getShapesRequestPending; }
            set
            {
                _getShapesRequestPending = value;
                NotifyPropertyChanged("getShapesRequestPending");
            }
        }

        private int _SelectedShapeIndex;
        public int SelectedShapeIndex
        {
            get { return _SelectedShapeIndex; }
            set
            {
                _SelectedShapeIndex = value;
                NotifyPropertyChanged("SelectedShapeIndex");
            }
        }


        private string _layerColor;
        public string layerColor
        {
            get { return _layerColor; }
            set
            {
                _layerColor = value;
                // The brush is derived from the named colour string. lineStroke has no setter, so
                // its notification is raised here instead.
                _lineStroke = PelvoZa.libSvUtilities.CustomColors.NamedColors.ConvertStringToColor(value);
                NotifyPropertyChanged("layerColor");
                NotifyPropertyChanged("lineStroke");
                NotifyPropertyChanged("SelectedColorIndex");
            }
        }

        private int _SelectedColorIndex;
        public int SelectedColorIndex
        {
            get { return _SelectedColorIndex; }
            set
            {
                _SelectedColorIndex = value;
                NotifyPropertyChanged("SelectedColorIndex");
            }
        }

        private double _minZoomLevel;
        public double minZoomLevel
        {
            get { return _minZoomLevel; }
            set
            {
                _minZoomLevel = value;
                NotifyPropertyChanged("minZoomLevel");
                NotifyPropertyChanged("inZoomRange");
                // Changing either zoom bound re-evaluates visibility at once and may issue a new
                // region request for the current view.
                this.ActivateLayer();
            }
        }

        private double _maxZoomLevel;
        public double maxZoomLevel
        {
            get { return _maxZoomLevel; }
            set
            {
                _maxZoomLevel = value;
                NotifyPropertyChanged("maxZoomLevel");
                NotifyPropertyChanged("inZoomRange");
                this.ActivateLayer();
            }
        }

        private bool _predefinedRegions;
        public bool predefinedRegions
        {
            get { return _predefinedRegions; }
            set
            {
                _predefinedRegions = value;
                NotifyPropertyChanged("predefinedRegions");
            }
        }

        private bool _isConfigLayer;
        public bool isConfigLayer
        {
            get { return _isConfigLayer; }
            set
            {
                _isConfigLayer = value;
                NotifyPropertyChanged("isConfigLayer");
            }
        }
        private bool _isBuildLayer;
        public bool isBuildLayer
        {
            get { return _isBuildLayer; }
            set
            {
                _isBuildLayer = value;
                NotifyPropertyChanged("isBuildLayer");
            }
        }
        private bool _isDisplayLayer;
        public bool isDisplayLayer
        {
            get { return _isDisplayLayer; }
            set
            {
                _isDisplayLayer = value;
                NotifyPropertyChanged("isDisplayLayer");
            }
        }

        private int _displayOrder;
        public int displayOrder
        {
            get { return _displayOrder; }
            set
            {
                _displayOrder = value;
                NotifyPropertyChanged("displayOrder");
            }
        }

        private bool _showTooltip = false;
        public bool showTooltip
        {
            get { return _showTooltip; }
            set { _showTooltip = value; }
        }
        
        private int _shapeCount;
        public int shapeCount
        {
            get { return _shapeCount; }
            set
            {
                _shapeCount = value;
                NotifyPropertyChanged("shapeCount");
            }
        }

        private RegionDetails _regionDetails;
        public RegionDetails regionDetails
        {
            get { return _regionDetails; }
            set
            {
                _regionDetails = value;
                NotifyPropertyChanged("regionDetails");
            }
        }

        private ObservableCollection<LayerDataMinMaxItem> _layerDataMinMaxList;
        public ObservableCollection<LayerDataMinMaxItem> layerDataMinMaxList
        {
            get { return _layerDataMinMaxList; }
            set
            {
                _layerDataMinMaxList = value;
                NotifyPropertyChanged("layerDataMinMaxList");
            }
        }

        private bool _showLayer;
        public bool showLayer
        {
            get { return _showLayer; }
            set
            {
                // The guard means only a real change triggers ActivateLayer and a possible service
                // request.
                if (value != _showLayer)
                {
                    _showLayer = value;
                    NotifyPropertyChanged("showLayer");
                    this.ActivateLayer();
                }
            }
        }

        private bool _showRegionNames;
        public bool showRegionNames
        {
            get { return _showRegionNames; }
            set
            {
                // Labels are rebuilt only when the flag actually changes.
                if (value != _showRegionNames)
                {
                    _showRegionNames = value;
                    NotifyPropertyChanged("showRegionNames");
                    this.ReplaceLabels();
                }
            }
        }

        public bool inZoomRange
        {
            get
            {
                // Both bounds are inclusive. Example: with min 5 and max 10, zoom levels 5 and 10
                // are both in range and 10.5 is not.
                return (minZoomLevel <= myBingMap.ZoomLevel && myBingMap.ZoomLevel <= this.maxZoomLevel);
            }
        }

        public bool isVisible
        {
            get
            {
                return (showLayer && inZoomRange);
            }
        }

        /// <summary>
        /// The region IDs last reported in view and the zoom level at which they were recorded.
        /// SaveRegionsInView uses them to decide whether loaded shapes can be kept. The level
        /// starts at 0, so the first reconciliation at any other zoom removes everything loaded.
        /// </summary>
        List<int> regionIDsInView = new List<int>();
        double RegionIDsInViewZoomLevel = 0;

        #endregion

        public MapShapeLayer(
            ServiceDAL iServiceDAL,
            Map iMyMap,
            LayerDTO layerData,
            enuMLayerAddLocation addLocation,
            bool showTooltip,
            RegionLabelBase regionLabel,
            RegionFillBase regionFill
        )
        {
            serviceDAL = iServiceDAL;
            myBingMap = iMyMap;

            this.regionLabel = regionLabel;
            this.regionFill = regionFill;
            // The layer subscribes to both objects, so a change in fill criteria or label data
            // leads to a data refresh for this layer.
            regionFill.RegionFillCriteriaChanged += new RegionFillCriteriaChangedEventHandler(this.onRegionFillCriteriaChanged);
            regionLabel.RegionLabelDataChanged += new RegionLabelDataChangedEventHandler(this.onRegionLabelDataChanged);

            myBingMapLayer = new MapLayer();
            // Index 0 of the map's children is drawn beneath the other layers, while appending
            // draws on top of them.
            if (addLocation == enuMLayerAddLocation.bottom)
            {
                myBingMap.Children.Insert(0, myBingMapLayer);
            }
            else
            {
                myBingMap.Children.Add(myBingMapLayer);
            }

            // The list must exist before the setters below, because showFill and the zoom setters
            // iterate it through ReplaceFillColor and HideLayer.
            layerRegionList = new List<Region>();
            _layerID = layerData.layerid;
            _shapeType = layerData.layername;
            _layerName = layerData.layername;
            _layerAbbr = layerData.layerabbr;

            _isConfigLayer = layerData.isConfigLayer;
            _isBuildLayer = layerData.isBuildLayer;
            _isDisplayLayer = layerData.isDisplayLayer;
            _displayOrder = layerData.displayOrder;
            // The showLayer and showRegionNames setters do nothing here because the fields already
            // default to false. Since showLayer is false, ActivateLayer, called from the zoom
            // setters, only hides the empty region list.
            showLayer = false;
            showRegionNames = false;
            showFill = false;
            layerColor = layerData.defaultstrokecolor;
            minZoomLevel = layerData.zoommin;
            maxZoomLevel = layerData.zoommax;
            // Writes the field directly, so no SelectedShapeIndex notification is raised. -1 means
            // no shape is selected.
            this._SelectedShapeIndex = -1;
            this.showTooltip = showTooltip;

            // Default styling of blue for unselected and orange for selected outlines, both 1 unit
            // thick. LoadRegions applies it when no per-region details are passed.
            this.SetRegionDetails(
                1,
                new SolidColorBrush(Colors.Blue),
                1,
                new SolidColorBrush(Colors.Orange)
            );

        }

        internal void SetRegionDetails(
            double unselectedStrokeThickness,
            SolidColorBrush unselectedStrokeColor,
            double selectedStrokeThickness,
            SolidColorBrush selectedStrokeColor
        )
        {
            // A new RegionDetails object replaces the old one. Regions already loaded keep their
            // reference to the previous object, so only regions loaded later get the new styling.
            regionDetails = new RegionDetails();

            regionDetails.selected = new RegionDetail();
            regionDetails.selected.stroke = selectedStrokeColor;
            regionDetails.selected.strokeThickness = selectedStrokeThickness;

            regionDetails.unselected = new RegionDetail();
            regionDetails.unselected.stroke = unselectedStrokeColor;
            regionDetails.unselected.strokeThickness = unselectedStrokeThickness;
        }

        public void HideLayer()
        {

            foreach (Region rgn in this.layerRegionList)
            {
                rgn.Hide();
            }
        }

        public void ShowLayer()
        {
            // With showLayer off this leaves regions as they are. ActivateLayer is the path that
            // hides them in that case.
            if (showLayer) //apply showLayer filter
            {
                if (inZoomRange) //apply inZoomRange filter
                {
                    foreach (Region rgn in this.layerRegionList)
                    {
                        rgn.Show();
                    }
                }
                else
                {
                    this.HideLayer();
                }
            }
        }

        public void ActivateLayer()
        {
            if (_showLayer)
            {
                // Out of zoom range, regions are hidden but stay loaded, and no region request is
                // made.
                if (inZoomRange)
                {
                    this.ShowLayer();
                    if (predefinedRegions)
                    {
                        // The pending flag is raised before the service request is issued.
                        getShapesRequestPending = true;
                        // this call will call Layer.SaveRegionsInView and determine which regions
                        // to download, 
                        serviceDAL.GetRegionIDsInView(layerID, myBingMap.BoundingRectangle);
                    }
                }
                else
                {
                    this.HideLayer();
                }
            }
            else
            {
                this.HideLayer();
            }
        }

        // bypass the setters to just replace only the Label element (see below)
        public void ReplaceLabels()
        {
            foreach (Region rgn in this.layerRegionList)
            {
                rgn.ReplaceLabelShape();
            }
        }
        // bypass the setters to just replace only the pushpin fill color (see below)
        public void ReplaceFillColor()
        {
            foreach (Region rgn in this.layerRegionList)
            {
                rgn.ReplaceFillColor();
            }
        }

        public bool IsRegionInView(BoundingBoxDTO regionBoundingBox)
        {
            // A box that is missing or lacks either corner is treated as out of view.
            if (regionBoundingBox == null || regionBoundingBox.northWest == null || regionBoundingBox.southEast == null) 
                return false;

            // The region is out of view only if it lies wholly north, south, east or west of the
            // map rectangle, so edges that touch count as in view. Example: if the map's North is
            // 40 and the region's southEast latitude is 41, the region is wholly north and the
            // method returns false.
            if (
                regionBoundingBox.southEast.latitude > myBingMap.BoundingRectangle.North ||
                regionBoundingBox.northWest.latitude < myBingMap.BoundingRectangle.South ||
                regionBoundingBox.northWest.longitude > myBingMap.BoundingRectangle.East ||
                regionBoundingBox.southEast.longitude < myBingMap.BoundingRectangle.West
            )
            {
                return false;
            }
            else
                return true;
        }

        private RegionLabelBase regionLabel;
        private RegionFillBase regionFill;

        public void onRegionFillCriteriaChanged(System.Object sender, EventArgs args)
        {
            RefreshDataInView();
        }
        public void onRegionLabelDataChanged(System.Object sender, EventArgs args)
        {
            RefreshDataInView();
        }

        public void RefreshDataInView()
        {
            // Only visible, predefined-region layers refresh. The request covers all loaded region
            // IDs, not regionIDsInView.
            if (isVisible)
            {
                if (predefinedRegions)
                {
                    this.serviceDAL.GetRegionListData(this.layerID, this.layerRegionIDList);
                }
            }
        }

        public List<int> SaveRegionsInView(List<int> regionIDsInViewList)
        {
            List<int> regionIDsToRemove = new List<int>();

            // Exact comparison of doubles: any change in zoom since the last reconciliation
            // discards every loaded region. The loaded IDs are then all returned for download
            // again.
            if (RegionIDsInViewZoomLevel != myBingMap.ZoomLevel)
            {
                regionIDsToRemove = layerRegionIDList;
            }
            else
            {
                // At the same zoom only regions that left the view are dropped. Example: loaded
                // {1,2,3} with {2,3,4} in view removes 1 and returns {4}. After a zoom change, all
                // three are removed and {2,3,4} is returned.
                regionIDsToRemove = layerRegionIDList.Except(regionIDsInViewList).ToList();
            }

            regionIDsInView = regionIDsInViewList;
            RegionIDsInViewZoomLevel = myBingMap.ZoomLevel;

            this.RemoveRegions(regionIDsToRemove);

            // return the ID's of the regions to download, that are not in the current layer
            return regionIDsInView.Except(layerRegionIDList).ToList();
        }

        public void ClearRegions()
        {
            //remove all currently-loaded shapes
            this.RemoveRegions(layerRegionIDList);
        }

        private void RemoveRegions(List<int> regionIDsToRemove)
        {
            foreach (int regionIDToRemove in regionIDsToRemove)
            {
                RemoveRegion(regionIDToRemove);
            }
        }

        internal void RemoveRegion(int regionIDToRemove)
        {
            // only 1 region should meet this criteria, but just in case...
            IEnumerable<Region> rgnsToBeRemoved =
                from r in layerRegionList
                where r.regionID == regionIDToRemove
                select r;

            // The matches are copied first because removing from layerRegionList while the LINQ
            // query still enumerates it would throw an InvalidOperationException. Each removed
            // region is then disposed.
            var delList = new List<Region>();
            foreach (Region rgn in rgnsToBeRemoved)
            {
                delList.Add(rgn);
            }
            foreach (Region rgn in delList)
            {
                layerRegionList.Remove(rgn);
                rgn.Dispose();
            }
        }

        public void LoadRegions(List<MapRegionDTO> regionList, List<RegionDetails> regionDetailList, RegionLabelBase regionLabel)
        {
            // regionDetailList is optional. When given, it must have one entry per region, paired
            // by index.
            if (regionDetailList != null)
            {
                if (regionList.Count != regionDetailList.Count)
                    throw new Exception("regionList and regionDetailList don't match in LoadRegions");
            }
            for (int i = 0; i < regionList.Count; i++)
            {
                // convert the MapRegionDTO to the "Region" class
                MapRegionDTO mr = regionList[i];
                // The flat corner coordinates of the DTO are rebuilt into a BoundingBoxDTO for the
                // Region and for IsRegionInView checks.
                BoundingBoxDTO mrBoundingBox = new BoundingBoxDTO();
                mrBoundingBox.northWest = new PointDTO();
                mrBoundingBox.northWest.latitude = mr.northWestLat;
                mrBoundingBox.northWest.longitude = mr.northWestLng;
                mrBoundingBox.southEast = new PointDTO();
                mrBoundingBox.southEast.latitude = mr.southEastLat;
                mrBoundingBox.southEast.longitude = mr.southEastLng;

                Region rgn = new Region(
                    mr.regionID,
                    mr.name,
                    myBingMapLayer,
                    new Location(mr.centerLatY, mr.centerLngX),
                    mrBoundingBox,
                    regionLabel,
                    this.regionFill
                );
                // The back-reference and the empty data list are set before the shape is attached.
                // rgn.details must be set before AddMapShapeToRegion, which reads its unselected
                // stroke.
                rgn.layer = this;
                rgn.dataList = new List<RegionDataDTO>();
                if (regionDetailList == null)
                    rgn.details = regionDetails;
                else
                    rgn.details = regionDetailList[i];

                // A region without a map shape is still added to the list, just with no shape
                // drawn.
                AddMapShapeToRegion(rgn, mr.mapMultiShape, mrBoundingBox, showTooltip);
                layerRegionList.Add(rgn);

            }
            // Applies the current visibility and zoom filters to all regions, including the ones
            // just added.
            ShowLayer();
        }
        private static void AddMapShapeToRegion(Region region, MapMultiShapeBase mapShape, BoundingBoxDTO boundingBox, bool showTooltip)
        {
            if (mapShape != null)
            {
                //Tag = Region object, which is used in the event handlers
                mapShape.Tag = region; 

                mapShape.Stroke = region.details.unselected.stroke;
                mapShape.StrokeThickness = region.details.unselected.strokeThickness;

                Region.AddShapeEventHandlers(mapShape);

                // AddShape must run before the tooltip step, which reads region.regionShape.
                region.AddShape(mapShape);
                region.boundingBox = boundingBox;
            
                if (showTooltip)
                {
                    AddToolTip(region.regionShape, region.regionID.ToString());
                }

            }

        }

        /// <summary>
        /// Puts the text in bold inside a stack panel as the shape's tooltip. A null shape is
        /// ignored.
        /// </summary>
        public static void AddToolTip(MapMultiShapeBase shp, string ttText)
        {
            if (shp != null)
            {
                StackPanel tipStack = new StackPanel();
                TextBlock tip = new TextBlock();
                tip.FontWeight = FontWeights.Bold;
                tip.Text = ttText;
                tipStack.Children.Add(tip);

                ToolTipService.SetToolTip(shp, tipStack);
            }

        }

        public void LoadRegionsData(
            ObservableCollection<RegionDataDTO> regionsDataList
        )
        {
            // Layer-wide aggregation by the fill object runs once before any region gets its own
            // rows. A null list skips both aggregation and region updates.
            if (regionsDataList != null)
            {
                regionFill.AggregateLayerData(layerID, regionsDataList);
            }

            foreach (Region currentRegion in layerRegionList)
            {
                if (regionsDataList != null)
                {
                    // first, copy just the data that this region needs
                    List<RegionDataDTO> dataForThisRegion = regionsDataList
                        .Where(rgn => rgn.regionID == currentRegion.regionID)
                        .ToList();

                    // if there is no data for this layer/region, shouldn't replace the data
                    if (dataForThisRegion.Count() > 0)
                    {
                        // Each region receives only the rows that match its regionID.
                        currentRegion.ReplaceData(dataForThisRegion);
                    }
                }
            }
        }

        /// <summary>
        /// bottom inserts the layer at index 0 of the map's children, and top appends it.
        /// </summary>
        public enum enuMLayerAddLocation
        {
            top = 0,
            bottom = 1
        }
    }
}
