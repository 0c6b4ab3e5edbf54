/*
 * Holds one cell's number for the summary grid, where a column binds either intValue or floatValue
 * according to its value type.
 */
using System;
using System.ComponentModel;

namespace PelvoZa.libSvOpenDistricts.SummaryDataGrid
{
    /// <summary>
    /// The value of one cell of the summary datagrid, an integer or a float as its column's valueType says
    /// </summary>
    public class SummaryDataGridRowValue : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private int _intValue = 0;
        private float _floatValue = 0;

        public SummaryDataGridRowValue()
        {
        }

        /// <summary>
        /// Each constructor sets one field and the other stays 0, so a cell built from an int reads
        /// 0 through floatValue, and the reverse.
        /// </summary>
        public SummaryDataGridRowValue(int intValue)
        {
            this._intValue = intValue;
        }

        public SummaryDataGridRowValue(float floatValue)
        {
            this._floatValue = floatValue;
        }

        public int intValue
        {
            get { return this._intValue; }
            set
            {
                if (this._intValue != value)
                {
                    this._intValue = value;
                    NotifyPropertyChanged("intValue");
                }
            }
        }

        /// <summary>
        /// Read-only: only the float constructor sets it, so it never raises PropertyChanged and a
        /// changed float needs a new object.
        /// </summary>
        public float floatValue
        {
            get { return this._floatValue; }
        }
    }
}
