/*
 * Builds map labels for districts on top of RegionLabelBase and can append each district's
 * population deviation. Toggling that option or receiving a summary grid data change calls
 * RaiseRegionLabelDataChanged, so listeners can rebuild labels through BuildLabel.
 */
using PelvoZa.libSvOpenDistricts.MapShapes;
using PelvoZa.libSvOpenDistricts.SummaryDataGrid;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using System;
using System.Collections.Generic;
using System.Windows;

namespace PelvoZa.libSvOpenDistricts.Districts
{
    public delegate void DistrictLabelDataChangedEventHandler(object sender, EventArgs e);
    public class DistrictLabel : RegionLabelBase
    {
        private bool _showDistrictsPopDev;
        /// <summary>
        /// Setting it notifies bindings and also raises the label data event, because the label
        /// text depends on it.
        /// </summary>
        public bool showDistrictsPopDev
        {
            get { return _showDistrictsPopDev; }
            set
            {
                if (_showDistrictsPopDev != value)
                {
                    _showDistrictsPopDev = value;
                    NotifyPropertyChanged("showDistrictsPopDev");
                    RaiseRegionLabelDataChanged();
                }
            }
        }

        public DistrictLabel(RegionLabelAppearance appearance,
                                SummaryDataGridManager summaryDataGridManager)
        {
            this.appearance = appearance;
        }

        /// <summary>
        /// Its signature matches SummaryDataGridDataChangedEventHandler; it ignores the args and
        /// only signals that labels need rebuilding.
        /// </summary>
        public void OnSummaryDataGridDataChanged(EventArgs args)
        {
            RaiseRegionLabelDataChanged();
        }

        public override UIElement BuildLabel(bool showName, string regionName,
                                            List<RegionDataDTO> regionDataList)
        {
            List<string> dataList = new List<string>();

            string name = string.Empty;
            if (showName)
            {
                name = regionName;
            }

            if (showDistrictsPopDev)
            {
                // The region name is read as the district ID. A name of "7" adds district 7's
                // deviation, while a non-numeric name or a failed lookup adds the text of
                // Int32.MaxValue instead, so the data list holds zero or one entry.
                try
                {
                    int districtID = -1; // invalid
                    districtID = int.Parse(regionName);
                    dataList.Add(SummaryDataGridManager.GetPopulationDeviation(districtID).ToString());
                }
                catch
                {
                    dataList.Add(Int32.MaxValue.ToString());
                }
            }

            return GetRegionLabelShape(name, dataList);
        }

    }
}
