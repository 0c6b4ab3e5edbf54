using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using System.Linq;
using System.ComponentModel;

using PelvoZa.libSvOpenDistricts.Criteria;

namespace PelvoZa.libSvOpenDistricts.SummaryDataGrid
{
    /// <summary>
    /// The description of a column of the datagrid.
    /// </summary>
    public class DataGridColumnDescription : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members
        // for compound objects such as xyzViewModel
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion INotifyPropertyChanged Members

        /// <summary>
        /// Create a DataGridColumnDescription from a criteria description
        /// </summary>
        /// <param name="name"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="criteria"></param>
        public DataGridColumnDescription(string name, string header, string description, DataGridColumnDescriptionValueType valueType,  CriteriaDatasetDTO criteria)
        {
            this.name       = name;
            this.header     = header;
            this.description = description;
            this.valueType  = valueType;
            this.critera    = criteria;
            
        }

        public string name;
        public string header;
        public string description;
        public DataGridColumnDescriptionValueType valueType;
        public CriteriaDatasetDTO critera; 
    }
}
