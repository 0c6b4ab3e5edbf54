/*
 * Shared base for region fills that holds show and opacity settings plus a 100-step color scale,
 * raises property-change notifications and two events, and turns values into brushes. The
 * showFill, opacity and colorScaleSectionList setters raise RegionFillConditionsChanged, while
 * RegionFillCriteriaChanged is left for derived classes such as RegionFill to raise.
 * GetRegionFillColorBrush returns null and AggregateLayerData does nothing here; RegionFill
 * overrides both. GetRangedFillBrush and GetPercentFillBrush share the same percent-to-alpha
 * conversion.
 */
using PelvoZa.libSvOpenDistricts.Criteria;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvUIControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;

namespace PelvoZa.libSvOpenDistricts.MapShapes
{
    public class RegionFillBase : INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// Defaults show the fill at 50 percent opacity, on the 0..100 scale that the alpha
        /// conversions below expect.
        /// </summary>
        private bool _showFill = true;
        private int _opacity = 50;
        private ObservableCollection<ColorScaleSection> _colorScaleSectionList;
        private SolidColorBrush _colorScaleMinBrush;
        public SolidColorBrush colorScaleMinBrush
        {
            get { return _colorScaleMinBrush; }
            set { _colorScaleMinBrush = value; NotifyPropertyChanged("colorScaleMinBrush"); }
        }
        private SolidColorBrush _colorScaleMaxBrush;
        public SolidColorBrush colorScaleMaxBrush
        {
            get { return _colorScaleMaxBrush; }
            set { _colorScaleMaxBrush = value; NotifyPropertyChanged("colorScaleMaxBrush"); }
        }

        #endregion

        #region notify interfaces

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises nothing when no handler is attached, which is the case while the constructor
        /// runs.
        /// </summary>
        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #region RegionFillConditionChanged
        public event RegionFillConditionsChangedEventHandler RegionFillConditionsChanged;
        /// <summary>
        /// Each call passes a new, empty EventArgs, so handlers learn only that the display
        /// conditions changed and must re-read the properties.
        /// </summary>
        public void RaiseRegionFillConditionsChanged(object sender)
        {
            if (this.RegionFillConditionsChanged != null) { this.RegionFillConditionsChanged(sender, new EventArgs()); }
        }
        #endregion

        #region RegionFillCriteriaChanged
        public event RegionFillCriteriaChangedEventHandler RegionFillCriteriaChanged;
        public void RaiseRegionFillCriteriaChanged(object sender)
        {
            if (this.RegionFillCriteriaChanged != null) { this.RegionFillCriteriaChanged(sender, new EventArgs()); }
        }
        #endregion

        #endregion

        /// <summary>
        /// The base version returns null rather than a transparent brush, so only derived classes
        /// produce real fills.
        /// </summary>
        public virtual SolidColorBrush GetRegionFillColorBrush(int regionID, List<RegionDataDTO> regionData)
        {
            return null;
        }



        public bool showFill
        {
            get { return _showFill; }
            set
            {
                // Notifications and the conditions-changed event fire only when the value actually
                // changes.
                if (_showFill != value)
                {
                    _showFill = value;
                    NotifyPropertyChanged("showFill");
                    RaiseRegionFillConditionsChanged(this);
                }
            }
        }

        public int opacity
        {
            get { return _opacity; }
            set
            {
                if (_opacity != value)
                {
                    _opacity = value;
                    NotifyPropertyChanged("opacity");
                    RaiseRegionFillConditionsChanged(this);
                }
            }
        }

        public virtual void AggregateLayerData(int layerID, ObservableCollection<RegionDataDTO> regionsDataList)
        {
        }

        public ObservableCollection<ColorScaleSection> colorScaleSectionList
        {
            get { return _colorScaleSectionList; }
            set
            {
                if (_colorScaleSectionList != value)
                {
                    _colorScaleSectionList = value;
                    NotifyPropertyChanged("colorScaleSectionList");
                    RaiseRegionFillConditionsChanged(this);
                }

            }
        }
        #region color scale colors
        public RegionFillBase()
        {
            // Min is blue and max is red; these setters notify unconditionally, but no one is
            // subscribed yet.
            colorScaleMaxBrush = new SolidColorBrush(Colors.Red);
            colorScaleMinBrush = new SolidColorBrush(Colors.Blue);
            LoadColorScaleSelectionList();
        }

        private void LoadColorScaleSelectionList()
        {
            colorScaleSectionList = new ObservableCollection<ColorScaleSection>();

            // Builds 100 sections for percents 0 through 99 at full alpha 255, independent of the
            // opacity property, each also given its index i.
            for (int i = 0; i < 100; i++)
            {
                colorScaleSectionList.Add(new ColorScaleSection(
                    new SolidColorBrush(PelvoZa.libSvUtilities.CustomColors.RGB.GetColorFromPercent(255, (double)i))
                    , 2, i));
            }
        }

        internal SolidColorBrush GetRangedFillBrush(bool criteriaConditionMet, int min, int max, int dataValue)
        {
            SolidColorBrush tempBrush = new SolidColorBrush(Colors.Transparent);
            // Maps 0..100 percent opacity to a 0..255 alpha with truncation: 50 gives 127.5, cast
            // to 127, and 100 gives 255.
            Byte opacity100 = (Byte)(opacity / 100.0 * 255);
            if (criteriaConditionMet)
            {
                // Places the value within min..max as a percent: min 10, max 50 and value 30 give
                // 20/40*100 = 50. Values outside the range give results below 0 or above 100, and
                // when max equals min the float division gives infinity or NaN instead of
                // throwing.
                double valPctMax = ((float)dataValue - (float)min) / ((float)max - (float)min) * 100;
                tempBrush = new SolidColorBrush(PelvoZa.libSvUtilities.CustomColors.RGB.GetColorFromPercent(opacity100, valPctMax));

            }
            else
            {
                // Regions that fail the condition are drawn light gray at the same alpha as
                // matching regions.
                tempBrush = new SolidColorBrush(Color.FromArgb(opacity100, 211, 211, 211));
            }
            return tempBrush;
        }

        #endregion
        #region color

        /// <summary>
        /// gets a colorbrush based on a percentage
        /// </summary>
        /// <param name="pct">range between 0 and 100</param>
        /// <returns></returns>
        internal SolidColorBrush GetPercentFillBrush(int pct, int regionOpacity)
        {

            // Uses the regionOpacity argument instead of the opacity property, with the same
            // truncating conversion.
            Byte opacity100 = (Byte)(regionOpacity / 100.0 * 255);
            return new SolidColorBrush(PelvoZa.libSvUtilities.CustomColors.RGB.GetColorFromPercent(opacity100, (double)pct));

        }

        #endregion


    }
}
