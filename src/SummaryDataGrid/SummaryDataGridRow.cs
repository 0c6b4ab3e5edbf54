/*
 * Holds one district's row for the summary grid and tells bindings when its values change. Each
 * setter assigns the value and raises PropertyChanged with the property's name only when the new
 * value differs, so setting an equal value stays silent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PelvoZa.libSvOpenDistricts.SummaryDataGrid
{
    /// <summary>
    /// One district's row of the summary datagrid: valuesList holds one value per column description
    /// (district id, population deviation, then one per criteria of the grid's criteria dataset)
    /// </summary>
    public class SummaryDataGridRow : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// This districtID is separate from the district id cell at valuesList[0], and setting one
        /// doesn't update the other.
        /// </summary>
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

        /// <summary>
        /// targetPopulation has no column of its own, since the grid shows only values from
        /// valuesList.
        /// </summary>
        private int _targetPopulation;
        public int targetPopulation
        {
            get { return this._targetPopulation; }
            set
            {
                if (this._targetPopulation != value)
                {
                    this._targetPopulation = value;
                    NotifyPropertyChanged("targetPopulation");
                }
            }
        }

        private bool _lastChanged;
        public bool lastChanged
        {
            get { return this._lastChanged; }
            set
            {
                if (this._lastChanged != value)
                {
                    this._lastChanged = value;
                    NotifyPropertyChanged("lastChanged");
                }
            }
        }

        private DateTime _lastChangedTimeStamp;
        public DateTime lastChangedTimeStamp
        {
            get { return this._lastChangedTimeStamp; }
            set
            {
                if (this._lastChangedTimeStamp != value)
                {
                    this._lastChangedTimeStamp = value;
                    NotifyPropertyChanged("lastChangedTimeStamp");
                }
            }
        }

        /// <summary>
        /// Starts as an empty list; the grid's columns bind by index into it, so it needs one entry
        /// per column description, in the same order.
        /// </summary>
        private List<SummaryDataGridRowValue> _valuesList = new List<SummaryDataGridRowValue>();
        public List<SummaryDataGridRowValue> valuesList
        {
            get { return this._valuesList; }
            set
            {
                // The comparison is by reference: adding to or editing the current list raises
                // nothing, and only assigning a different list does.
                if (this._valuesList != value)
                {
                    this._valuesList = value;
                    NotifyPropertyChanged("valuesList");
                }
            }
        }
    }
}
