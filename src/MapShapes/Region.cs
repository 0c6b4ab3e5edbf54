/*
 * Wraps one map region: its polygon shape on a Bing Maps layer, a label placed at its center, and
 * a list of data rows that drive both the label and the fill. The injected fill and label builders
 * raise change events that make the region rebuild its fill or label. Dispose detaches those
 * handlers and takes the shape and label off the layer. Static mouse handlers wired onto each
 * shape recover the region from the shape's Tag, change its stroke on enter and leave, and
 * re-raise class-wide events with the region as sender. Callers must assign layer and details
 * before any fill, label or selection work runs, since those methods read them without checks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Microsoft.Maps.MapControl;
using PelvoZa.libSvBingMapsMultiShape;
using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.MapShapes
{
    public class Region : System.IDisposable
    {
        /// <summary>
        /// These class-wide events are shared by all regions, and subscribers receive the Region as
        /// sender, not the shape.
        /// </summary>
        public static event RegionMouseEnterEventHandler RegionMouseEnter;
        public static event RegionMouseLeaveEventHander RegionMouseLeave;
        public static event RegionMouseLeftButtonUpEventHandler RegionMouseLeftButtonUp;

        /// <summary>
        /// The shape's Tag must hold its Region or the cast throws; the stroke is highlighted
        /// before subscribers are notified.
        /// </summary>
        public static void RegionShapeMouseEnterHandler(object sender, MouseEventArgs args)
        {
            MapMultiShapeBase shape = (MapMultiShapeBase)sender;
            Region region = (Region)shape.Tag;

            region.Select();

            RegionMouseEnter(region, args);
        }

        /// <summary>
        /// The shape's Tag has to be set to its Region before these handlers fire, because each one
        /// casts the Tag back to a Region.
        /// </summary>
        public static void AddShapeEventHandlers(MapMultiShapeBase baseShape)
        {
            baseShape.MouseEnter += new MouseEventHandler(RegionShapeMouseEnterHandler);
            baseShape.MouseLeave += new MouseEventHandler(RegionShapeMouseLeaveHandler);
            baseShape.MouseLeftButtonUp += new MouseButtonEventHandler(RegionShapeMouseLeftButtonUpHandler);
        }

        public static void RegionShapeMouseLeaveHandler(object sender, MouseEventArgs args)
        {
            MapMultiShapeBase shape = (MapMultiShapeBase)sender;
            Region region = (Region)shape.Tag;

            // Restoring the unselected stroke keeps the hover highlight only while the pointer is
            // over the shape.
            region.Unselect();

            RegionMouseLeave(region, args);
        }

        public static void RegionShapeMouseLeftButtonUpHandler(object sender, MouseButtonEventArgs args)
        {
            MapMultiShapeBase shape = (MapMultiShapeBase)sender;
            Region region = (Region)shape.Tag;

            RegionMouseLeftButtonUp(region, args);
        }
    
        public int regionID;

        private Location centerLocation;
        private MapLayer myBingMapLayer;
        /// <summary>
        /// The constructor fills this with an empty placeholder polygon, and AddShape swaps in the
        /// real shape.
        /// </summary>
        public MapMultiShapeBase regionShape = null;

        public MapShapeLayer layer = null;
        public RegionDetails details = null;

        /// <summary>
        /// The current label element on the map layer; it is replaced as a whole rather than
        /// updated in place.
        /// </summary>
        UIElement labelShape = null;            
        private RegionLabelBase regionLabel = null;
        private RegionFillBase regionFill = null;
        /// <summary>
        /// ReplaceData refills this same list instance, so outside references to it see the new
        /// rows.
        /// </summary>
        public List<RegionDataDTO> dataList;

        private string name_;
        public string name
        {
            get
            {
                return name_; 
            }
            set
            {
                name_ = value;
            }
        }

        private BoundingBoxDTO boundingBox_;
        public BoundingBoxDTO boundingBox
        {
            get
            { 
                return boundingBox_; 
            }
            set
            {
                boundingBox_ = value;
            }
        }

        public Region(int regionID, string name, MapLayer myBingMapLayer, Location centerLocation, BoundingBoxDTO boundingBox, RegionLabelBase regionLabel, RegionFillBase regionFill)
        {
            this.regionID = regionID;
            this.name = name;
            this.myBingMapLayer = myBingMapLayer;
            this.centerLocation = centerLocation;
            this.boundingBox = boundingBox;
            this.regionLabel = regionLabel;
            this.regionFill = regionFill;            
            this.regionShape = new MapMultiPolygon();

            dataList = new List<RegionDataDTO>();

            // Until Dispose unsubscribes, any change in the shared fill or label rules redraws
            // this region.
            SubscribeEvents();
        }

        public void Dispose()
        {
            // Handlers are removed first so the fill and label objects stop calling into a region
            // being torn down; removal with a new delegate works because delegates compare equal
            // by target and method.
            UnsubscribeEvents();
            RemoveRegion();
            RemoveLabelShape();
        }

        private void SubscribeEvents()
        {
            regionFill.RegionFillConditionsChanged += new RegionFillConditionsChangedEventHandler(OnRegionFillConditionsChanged);
            regionLabel.RegionLabelConditionsChanged += new RegionLabelConditionsChangedDataEventHandler(OnRegionLabelConditionsChanged);            
        }

        private void UnsubscribeEvents()
        {
            regionFill.RegionFillConditionsChanged -= new RegionFillConditionsChangedEventHandler(OnRegionFillConditionsChanged);
            regionLabel.RegionLabelConditionsChanged -= new RegionLabelConditionsChangedDataEventHandler(OnRegionLabelConditionsChanged);            
        }

        private void OnRegionFillConditionsChanged(object sender, EventArgs args)
        {
            ReplaceFillColor();
        }

        private void OnRegionLabelConditionsChanged(object sender, EventArgs args)
        {
            ReplaceLabelShape();
        }

        /// <summary>
        /// Region 12 prints as "12", so lists show the ID rather than the name.
        /// </summary>
        public override string ToString()
        {
            return regionID.ToString();
        }

        public void Hide()
        {
            if (null != regionShape) regionShape.Visibility = Visibility.Collapsed;
            if (null != labelShape) labelShape.Visibility = Visibility.Collapsed;            
        }

        public void Show()
        {
            if (null != regionShape) regionShape.Visibility = Visibility.Visible;            
            // The label is rebuilt rather than just unhidden; ReplaceLabelShape shows it because
            // the shape is now visible.
            ReplaceLabelShape();
        }

        public void Select()
        {
            if (null != regionShape)
            {
            // Stroke settings come from details, so details must be assigned before the pointer
            // first enters the shape.
            regionShape.Stroke = this.details.selected.stroke;
            regionShape.StrokeThickness = this.details.selected.strokeThickness;
            }
        }

        public void Unselect()
        {
            if (null != regionShape)
            {
            regionShape.Stroke = this.details.unselected.stroke;
            regionShape.StrokeThickness = this.details.unselected.strokeThickness;
        }
        }

        internal void AddShape(MapMultiShapeBase iRegionShape)
        {
            // The constructor's placeholder polygon lets this check pass on the first call; if
            // regionShape were null, the new shape would be ignored.
            if (null != regionShape)
            {
                this.regionShape = iRegionShape;
                this.regionShape.BorderBrush = this.details.unselected.stroke;
                // New shapes start hidden until Show is called.
                this.regionShape.Visibility = Visibility.Collapsed;

                this.myBingMapLayer.Children.Add(regionShape);
                ReplaceFillColor();
            }           
        }

        public void ReplaceData(List<RegionDataDTO> regionDataList)
        {
            // A null list leaves the old data and drawing untouched, while an empty list clears
            // the data and redraws with nothing.
            if (null != regionDataList)
            {
                dataList.Clear();
                dataList.AddRange(regionDataList);
                ReplaceLabelShape();
                ReplaceFillColor();
            }
        }

        private void RemoveRegion()
        {
            this.myBingMapLayer.Children.Remove(regionShape);
        }

        private void RemoveLabelShape()
        {
            this.myBingMapLayer.Children.Remove(labelShape);
        }

        public void ReplaceLabelShape()
        {
            RemoveLabelShape();

            // The old label is removed first so each region keeps at most one label on the layer;
            // if the builder returns null, no label is shown.
            this.labelShape = this.regionLabel.BuildLabel(this.layer.showRegionNames, this.name, this.dataList);

            if (null != labelShape)
            {
                // The label follows the shape's visibility, so a hidden region gets a hidden
                // label.
                this.labelShape.Visibility = Visibility.Collapsed;

                if (this.regionShape.Visibility == Visibility.Visible)
                {
                    this.labelShape.Visibility = Visibility.Visible;
                }

                this.myBingMapLayer.AddChild(this.labelShape, this.centerLocation, PositionOrigin.Center);
            }
        }

        public void ReplaceFillColor()
        {
            // With showFill off, the shape gets a transparent brush instead of a computed color.
            this.regionShape.Fill = layer.showFill ? regionFill.GetRegionFillColorBrush(regionID, dataList) : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
        }
    }
}
