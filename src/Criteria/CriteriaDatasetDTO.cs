/*
 * Holds one criterion of a criteria dataset as a bindable object. Its name, type and source
 * dictionaries are fixed at construction. The query flag, query limits, value range and selection
 * can be set, and each raises PropertyChanged only when the value really changes. The constructor
 * seeds the value range from the criterion type: Percent and TotalDifferenceRelativeMagnitude
 * start at 0 to 100, PercentDifference at -100 to 100, and every other type keeps 0 to 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PelvoZa.libSvOpenDistricts.Criteria
{
    /// <summary>
    /// One criteria of a criteria dataset: how to compute a value from the data dictionaries it names
    /// (Total needs one dictionary, Percent / TotalDifference two, PercentDifference four),
    /// and the query limits a region must meet when it is a query criteria
    /// </summary>
    public class CriteriaDatasetDTO : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(String propertyName)
        {
            // With no handler attached the notification is dropped instead of invoking a null
            // delegate.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion INotifyPropertyChanged Members

        private string _criteriaName;
        private List<CriteriaDictionaryDTO> _dictionaryList;
        private enumCriteriaType _criteriaType;
        /// <summary>
        /// A criterion is not a query criterion until the flag is set, so GetActiveDictionaryIDs
        /// passes over it unless it is the subscriber's displayed criterion.
        /// </summary>
        private bool _isQueryCriteria = false;
        /// <summary>
        /// The query limits default to the whole int range, so until they are narrowed they admit
        /// every int value.
        /// </summary>
        private int _queryMin = Int32.MinValue;
        private int _queryMax = Int32.MaxValue;
        /// <summary>
        /// The value range stays 0 to 0 for Total and TotalDifference; the constructor widens it
        /// only for the three bounded types.
        /// </summary>
        private int _valueMin = 0;
        private int _valueMax = 0;
        private bool _isSelected = false;

        public CriteriaDatasetDTO(string criteriaName, enumCriteriaType criteriaType, List<CriteriaDictionaryDTO> dictionaryList)
        {
            this._criteriaName = criteriaName;
            this._criteriaType = criteriaType;
            this._dictionaryList = dictionaryList;
            // the values CriteriaDataset computes: Percent and TotalDifferenceRelativeMagnitude 0 to 100, PercentDifference -100 to 100
            if (criteriaType == enumCriteriaType.Percent || criteriaType == enumCriteriaType.TotalDifferenceRelativeMagnitude || criteriaType == enumCriteriaType.PercentDifference)
            {
                // Example: PercentDifference gives -100 to 100, while Percent and
                // TotalDifferenceRelativeMagnitude give 0 to 100.
                this._valueMin = (criteriaType == enumCriteriaType.PercentDifference) ? -100 : 0;
                this._valueMax = 100;
            }
        }

        #region Properties

        public string criteriaName
        {
            get { return this._criteriaName; }
        }

        /// <summary>
        /// The field is returned itself, so a caller that edits the list changes this criterion's
        /// dictionaries.
        /// </summary>
        public List<CriteriaDictionaryDTO> dictionaryList
        {
            get { return this._dictionaryList; }
        }

        public enumCriteriaType criteriaType
        {
            get { return this._criteriaType; }
        }

        public bool isQueryCriteria
        {
            get { return this._isQueryCriteria; }
            set
            {
                // Writing the current value again raises no event; the other setters below follow
                // the same rule.
                if (this._isQueryCriteria != value)
                {
                    this._isQueryCriteria = value;
                    NotifyPropertyChanged("isQueryCriteria");
                }
            }
        }

        public int queryMin
        {
            get { return this._queryMin; }
            set
            {
                if (this._queryMin != value)
                {
                    this._queryMin = value;
                    NotifyPropertyChanged("queryMin");
                }
            }
        }

        public int queryMax
        {
            get { return this._queryMax; }
            set
            {
                if (this._queryMax != value)
                {
                    this._queryMax = value;
                    NotifyPropertyChanged("queryMax");
                }
            }
        }

        public int valueMin
        {
            get { return this._valueMin; }
            set
            {
                if (this._valueMin != value)
                {
                    this._valueMin = value;
                    NotifyPropertyChanged("valueMin");
                }
            }
        }

        public int valueMax
        {
            get { return this._valueMax; }
            set
            {
                if (this._valueMax != value)
                {
                    this._valueMax = value;
                    NotifyPropertyChanged("valueMax");
                }
            }
        }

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

        #endregion
    }
}
