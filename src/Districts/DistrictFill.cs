/*
 * Chooses the fill brush for each district on the map. With fill off, every district is
 * transparent. With fill on, a district gets either its own color from DistrictColors or, when
 * population-deviation shading is enabled, a brush graded by its deviation as reported by
 * SummaryDataGridManager. Changes to the shading flag, to the shared district colors or to summary
 * data all call RaiseRegionFillConditionsChanged so the map can repaint.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.MapShapes;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.SummaryDataGrid;
using PelvoZa.SilverlightOpenDistricts;

namespace PelvoZa.libSvOpenDistricts.Districts
{
    /// <summary>
    /// Used to draw fill in districts.
    /// This Class is a type of RegionFill used to determine the MultiRegionMapShape's color.
    /// </summary>
    public class DistrictFill : RegionFillBase
    {
        #region private vars
        private bool _showDistrictsPopDevShading;
        private int maxPopulationDeviation = 0;
        private int minPopulationDeviation = 0;
        #endregion

        #region constructors
        public DistrictFill()
        {
            // Each instance subscribes to the static color-change event, so a color change reaches
            // every live DistrictFill.
            DistrictColors.DistrictColorConditionsChanged += new DistrictColorConditionsChangedEventHandler(OnDistrictColorConditionsChanged);
        }
        #endregion

        #region properties
        public bool showDistrictsPopDevShading
        {
            get { return _showDistrictsPopDevShading; }
            set
            {
                if (_showDistrictsPopDevShading != value)
                {
                    _showDistrictsPopDevShading = value;
                    // Toggling the flag switches every district between palette colors and
                    // deviation shading, so a fill-condition change is raised as well as the
                    // property notification.
                    RaiseRegionFillConditionsChanged(this);
                    NotifyPropertyChanged("showDistrictsPopDevShading");
                }
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Returns a transparent brush whenever showFill is false; otherwise districtID drives both
        /// the deviation lookup and the palette color.
        /// </summary>
        public override System.Windows.Media.SolidColorBrush GetRegionFillColorBrush(int districtID, List<RegionDataDTO> regionData)
        {
            SolidColorBrush retVal = new SolidColorBrush(Colors.Transparent);
 
            if (showFill)
            {
                if (showDistrictsPopDevShading)
                {
                    // Bands are tested from largest to smallest and the first match wins. For
                    // example, 1200 falls under > 1000 and gives 80, 700 gives 70, -300 gives 40
                    // and -2000 gives 0. A deviation of 0 or 1 lands in the >= 0 band.
                    int popDeviation = SummaryDataGridManager.GetPopulationDeviation(districtID);
                    int minFillPercentage = 0;
                    
                    // determine minFillPercentage
                    if (popDeviation > 1500)
                    {
                        minFillPercentage = 90;
                    }
                    else if (popDeviation > 1000)
                    {
                        minFillPercentage = 80;
                    }
                    else if (popDeviation > 500)
                    {
                        minFillPercentage = 70;
                    }
                    else if (popDeviation > 100)
                    {
                        minFillPercentage = 100;
                    }
                    else if (popDeviation > 1)
                    {
                        minFillPercentage = 60;
                    }
                    else if (popDeviation >= 0)
                    {
                        minFillPercentage = 50;
                    }
                    else if (popDeviation > -100)
                    {
                        minFillPercentage = 100;
                    }
                    else if (popDeviation > -500)
                    {
                        minFillPercentage = 40;
                    }
                    else if (popDeviation > -1000)
                    {
                        minFillPercentage = 30;
                    }
                    else if (popDeviation > -1500)
                    {
                        minFillPercentage = 20;
                    }
                    else
                    {
                        minFillPercentage = 0;
                    }

                    // The 50 band, meaning a deviation of 0 or 1, is drawn as plain gray. Every
                    // other band goes through GetPercentFillBrush with the shared district
                    // opacity.
                    if (minFillPercentage == 50)
                    {
                        return new SolidColorBrush(Colors.Gray);
                    }
                    else
                    {
                        return GetPercentFillBrush(minFillPercentage, DistrictColors.districtColorsInstance.opacity);
                    }
                }
                else
                {
                    // fill with color per district utilizing color sceme
                    return DistrictColors.GetBrushFromIndex(districtID);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Invoked with no arguments by the static DistrictColors event; it only forwards the
        /// change as a fill-condition change for this instance.
        /// </summary>
        public void OnDistrictColorConditionsChanged()
        {
            // Since all DistrictFill objects share the same color conditions 
            // we simply need to call RaiseRegionFillConditionsChanged once.

            RaiseRegionFillConditionsChanged(this);
        }

        /// <summary>
        /// Forwards any summary data change as a fill change, because deviation shading reads its
        /// numbers from the summary grid. The args are not examined.
        /// </summary>
        public void OnSummaryDataGridDataChanged(System.EventArgs args)
        {
            RaiseRegionFillConditionsChanged(this);
        }
        #endregion
    }
}
