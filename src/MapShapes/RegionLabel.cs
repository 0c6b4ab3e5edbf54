using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using PelvoZa.libSvBingMapsMultiShape;
using PelvoZa.libSvOpenDistricts.Criteria;
using PelvoZa.ServiceConn.DistrBldrSvcRef;


namespace PelvoZa.libSvOpenDistricts.MapShapes
{
    /// <summary>
    /// A RegionLabel renders text based on dataUID and various renderIDs
    /// This class assumes a Canvas Layout.
    /// </summary>
    public class RegionLabel : RegionLabelBase
    {

        public const string CriteriaSubscriberName = "RegionLabel";
        private string _criteriaDatasetName = "";
        private ObservableCollection<CriteriaDatasetDTO> _datasetCritieraList;
        private int _selectedDatasetCriteriaIndex = -1;

        public string criteriaDatasetName
        {
            get { return this._criteriaDatasetName; }
            set
            {
                if (this._criteriaDatasetName != value)
                {
                    this._criteriaDatasetName = value;
                    NotifyPropertyChanged("criteriaDatasetName");
                    RaiseRegionLabelDataChanged();
                }
            }
        }
        public ObservableCollection<CriteriaDatasetDTO> datasetCriteriaList
        {
            get { return this._datasetCritieraList; }
            set
            {
                if (this._datasetCritieraList != value)
                {
                    this._datasetCritieraList= value;
                    NotifyPropertyChanged("datasetCriteriaList");
                }
            }
        }

        public int selectedDatasetCriteriaIndex
        {
            get { return this._selectedDatasetCriteriaIndex; }
            set
            {
                // Update it count BEFORE!!!! you slam the value as sometimes the values in the middle move around.
                if ((this.selectedDatasetCriteriaIndex >= 0) && (this.selectedDatasetCriteriaIndex < this.datasetCriteriaList.Count)) {
                    this.datasetCriteriaList[this.selectedDatasetCriteriaIndex].isSelected = false;
                }

                this._selectedDatasetCriteriaIndex = value;

                // Update it count AFTER!!! you slam the value as sometimes the values in the middle move around.
                if ((this.selectedDatasetCriteriaIndex >= 0) && (this.selectedDatasetCriteriaIndex < this.datasetCriteriaList.Count))
                {
                    this.datasetCriteriaList[this.selectedDatasetCriteriaIndex].isSelected = true;
                }

                // Tell the Criteria_Manager what our selected Display Criteria Index is.
                CriteriaDatasetManager.UpdateSubscriberDisplayCriteriaIndex(CriteriaSubscriberName, selectedDatasetCriteriaIndex);

                NotifyPropertyChanged("selectedDatasetCriteriaIndex");
                // When UIController.Functional.cs DistrictPlanView_PropertyChanged gets this,it redraws everything
                RaiseRegionLabelDataChanged();
            }
        }

        public RegionLabel() : base()
        {
            LoadCriteriaDataset("Census Only");
        }

        public void LoadCriteriaDataset(string newCriteriaDatasetName)
        {
            if (this.criteriaDatasetName != newCriteriaDatasetName) {
                this.criteriaDatasetName = newCriteriaDatasetName;
                this.datasetCriteriaList = CriteriaDatasetManager.Subscribe(newCriteriaDatasetName, CriteriaSubscriberName);
            }
        }

        public override UIElement BuildLabel(bool showName, string regionName, List<RegionDataDTO> regionDataList)
        {


            

            string name = string.Empty;
            if (true == showName)
            {
                name = regionName;
            }

            List<string> regionDataLabeList = new List<string>();
            int regionDataForMathUse = 0;

            //To give a durring-formation-of-app-crash-free environment, where datasetCriteriaList constantly builds and rebuilds criteria lists, only evaluate if our indexes are in bounds.
            if ((0 <= selectedDatasetCriteriaIndex) & (selectedDatasetCriteriaIndex < datasetCriteriaList.Count))
            {
                if (CriteriaDataset.EvaluateCriteria(regionDataList, datasetCriteriaList[selectedDatasetCriteriaIndex], false, out regionDataForMathUse))
                {
                    if ((selectedDatasetCriteriaIndex >= 0) & (selectedDatasetCriteriaIndex <= datasetCriteriaList.Count))
                    {
                        regionDataLabeList.Add(regionDataForMathUse.ToString());
                    }
                }
            }

            return GetRegionLabelShape(name, regionDataLabeList);
        }


    }
}
