/*
 * Holds one row of a layer info pop up as four bindable values: a brush for the column, a flag
 * that switches its highlight, and two strings. Each setter stores the new value and raises
 * PropertyChanged with its own name only when the value differs from the stored one.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;

namespace PelvoZa.libSvOpenDistricts.LayerInfo
{
    /// <summary>
    /// One item of a layer info pop up: a column (with the brush that highlights it) or a line of text and its data
    /// </summary>
    public class LayerInfoItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Nothing is raised when no handler is attached. The property names are passed as literal
        /// strings, so renaming a property means changing its string too.
        /// </summary>
        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private SolidColorBrush _columnBrush;
        public SolidColorBrush columnBrush
        {
            get { return this._columnBrush; }
            set
            {
                // Brushes compare by reference here, so assigning a different brush object of the
                // same colour still counts as a change and raises the event.
                if (this._columnBrush != value)
                {
                    this._columnBrush = value;
                    NotifyPropertyChanged("columnBrush");
                }
            }
        }

        /// <summary>
        /// Starts null, not empty, so a binding that reads it before any set gets null.
        /// </summary>
        private string _text;
        public string text
        {
            get { return this._text; }
            set
            {
                if (this._text != value)
                {
                    this._text = value;
                    NotifyPropertyChanged("text");
                }
            }
        }

        private string _data;
        public string data
        {
            get { return this._data; }
            set
            {
                if (this._data != value)
                {
                    this._data = value;
                    NotifyPropertyChanged("data");
                }
            }
        }

        /// <summary>
        /// Starts false, so the first set to true raises the event and a set to false raises
        /// nothing.
        /// </summary>
        private bool _highlightColumn;
        public bool highlightColumn
        {
            get { return this._highlightColumn; }
            set
            {
                if (this._highlightColumn != value)
                {
                    this._highlightColumn = value;
                    NotifyPropertyChanged("highlightColumn");
                }
            }
        }
    }
}
