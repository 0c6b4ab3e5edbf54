using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PelvoZa.libSvOpenDistricts.Census
{
    public class CensusGeometryHistory : INotifyPropertyChanged
    {
        /// <summary>
        /// From MSDN http://msdn.microsoft.com/en-us/library/system.componentmodel.inotifypropertychanged.aspx
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        // properties which change the change
        private List<CensusGeometryHistoryChange> undoList = new List<CensusGeometryHistoryChange>();
        // observables
        public bool isUndoAvailable
        {
            get
            {
                if (null != undoList)
                    return undoList.Count > 0;
                else
                    return false;
            }
        }
        // end of observables
        public CensusGeometryHistory()
        {
        }
        internal void Reset()
        {
            undoList.Clear();
            NotifyPropertyChanged("isUndoAvailable");
        }

        public void ChangeStarting()
        {
            undoList.Clear();
        }
        public void ChangeComplete()
        {
            NotifyPropertyChanged("isUndoAvailable");
        }

        public void SaveChange(int oldDistrictID, int newDistrictID, int uogID)
        {
            undoList.Add(new CensusGeometryHistoryChange(oldDistrictID, newDistrictID, uogID));
        }

        /// <summary>
        /// Returns a copy of the change list - its main reason for creation is to allow to FinalDB to get a list for saving changes
        /// </summary>
        /// <returns></returns>
        public List<CensusGeometryHistoryChange> GetChangeList()
        {
            List<CensusGeometryHistoryChange> localChangeList = new List<CensusGeometryHistoryChange>();
            foreach (CensusGeometryHistoryChange change in undoList)
            {
                localChangeList.Add(change);
            }
            return localChangeList;
        }
    }
}
