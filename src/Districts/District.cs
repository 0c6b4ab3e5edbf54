/*
 * Models one district as a bindable object. Its id, name, selection, lock, hole and contiguity
 * flags raise PropertyChanged when they actually change. The timestamp and the shape members are
 * plain properties that raise nothing. The constructor gives each district an empty
 * MapMultiGeometry, so districtMultiMapShape is not null right after construction. The bounding
 * box, centre point, sub-shape metadata lists and shape DTO stay null until assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PelvoZa.libSvBingMapsMultiShape;
using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.Districts
{
    /// <summary>
    /// One district of a district plan: its state in the district list, its shape and the shape's metadata
    /// </summary>
    public class District : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(String propertyName)
        {
            // Without a handler the change is not reported and no null delegate is invoked.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The setters run here, but no handler can be attached yet, so these first values reach no
        /// listener.
        /// </summary>
        public District(int districtID, string displayName)
        {
            this.districtID = districtID;
            this.displayName = displayName;
            // a district not yet built has an empty shape, which the KML writer and the batch PDF skip
            this.districtMultiMapShape = new MapMultiGeometry();
        }

        #region Members

        private int _districtID;
        public int districtID
        {
            get { return this._districtID; }
            set
            {
                if (this._districtID != value)
                {
                    this._districtID = value;
                    NotifyPropertyChanged("districtID");
                }
            }
        }

        private string _displayName;
        public string displayName
        {
            get { return this._displayName; }
            set
            {
                if (this._displayName != value)
                {
                    this._displayName = value;
                    NotifyPropertyChanged("displayName");
                }
            }
        }

        private bool _isSelected = false;
        public bool isSelected
        {
            get { return this._isSelected; }
            set
            {
                if (this._isSelected != value)
                {
                    this._isSelected = value;
                    NotifyPropertyChanged("isSelected");
                }
            }
        }

        private bool _isLocked = false;
        public bool isLocked
        {
            get { return this._isLocked; }
            set
            {
                if (this._isLocked != value)
                {
                    this._isLocked = value;
                    NotifyPropertyChanged("isLocked");
                }
            }
        }

        private bool _hasHole = false;
        public bool hasHole
        {
            get { return this._hasHole; }
            set
            {
                if (this._hasHole != value)
                {
                    this._hasHole = value;
                    NotifyPropertyChanged("hasHole");
                }
            }
        }

        /// <summary>
        /// Unlike the other flags this starts true, so a new district counts as contiguous until it
        /// is set otherwise.
        /// </summary>
        private bool _isContiguous = true;
        public bool isContiguous
        {
            get { return this._isContiguous; }
            set
            {
                if (this._isContiguous != value)
                {
                    this._isContiguous = value;
                    NotifyPropertyChanged("isContiguous");
                }
            }
        }

        /// <summary>
        /// Holds DateTime's default value until set, and its setter raises no event, so bindings on
        /// it are not told of changes.
        /// </summary>
        private DateTime _lastChangedTimeStamp;
        public DateTime lastChangedTimeStamp
        {
            get { return this._lastChangedTimeStamp; }
            set { this._lastChangedTimeStamp = value; }
        }

        #endregion

        #region Shape

        public BoundingBoxDTO boundingBox { get; set; }
        public PointDTO centerPoint { get; set; }
        /// <summary>
        /// Neither metadata list is set by the constructor, so both are null until assigned.
        /// </summary>
        public List<DistrictSubShapeMetadata> subShapeMetadataList { get; set; }
        public List<DistrictSubShapeMetadata> subShapeHoleMetadataList { get; set; }
        public PelvoZa.libSvDTO.MapMultiShapeDTO mapMultiShapeDTO { get; set; }
        /// <summary>
        /// Any MapMultiShapeBase may be stored here; the constructor starts it as an empty
        /// MapMultiGeometry.
        /// </summary>
        public MapMultiShapeBase districtMultiMapShape { get; set; }

        #endregion
    }
}
