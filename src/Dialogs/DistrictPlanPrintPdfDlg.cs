/*
 * Keeps the state of the PDF print options dialog: plan title, current view bounding box, selected
 * district, map area, paper size and selected region list index. The constructor sets the title
 * and bounding box before InitializeDlgWindow builds the window around a
 * DistrictPlanPrintPdfDlgView. Each setter raises a change notification only when the new value
 * differs from the stored one. PDFregionListSelectedValue is derived rather than stored: it reads
 * the region at PDFregionListSelectedIndex from houseMapRegions.regionList.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using PelvoZa.libSvOpenDistricts.Criteria;
using PelvoZa.ServiceConn.DistrBldrSvcRef;

using PelvoZa.libSvOpenDistricts.Dialogs;
using PelvoZa.libSvOpenDistricts.PDF;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    public class DistrictPlanPrintPdfDlg : _BaseDlg
    {
        /// <summary>
        /// Each dialog object creates its own view at construction, and that view is passed to
        /// InitializeDlgWindow.
        /// </summary>
        DistrictPlanPrintPdfDlgView dlgWindow = new DistrictPlanPrintPdfDlgView();

        private PelvoZa.libSvDTO.BoundingBoxDTO _currentViewBoundingBox;
        private HouseMapRegions _houseMapRegions = new HouseMapRegions();

        /// <summary>
        /// Starts at 0, so the first entry of houseMapRegions.regionList is selected until the
        /// index is changed.
        /// </summary>
        private int _PDFregionListSelectedIndex = 0;
        /// <summary>
        /// Defaults to district 1.
        /// </summary>
        private int _selectedDistrict = 1;

        /// <summary>
        /// Defaults to the STATE map area and the _8x11 paper size until a setter changes them.
        /// </summary>
        private enumDistrictPlanPDFPrintMapAreas _selectedDistrictPlanPDFPrintMapArea = enumDistrictPlanPDFPrintMapAreas.STATE;
        private enumDistrictPlanPDFPrintSizes _selectedPlanPDFPrintPaperSize = enumDistrictPlanPDFPrintSizes._8x11;

        private string _PDFPrintDistricttPlanTitle = "";

        #region Constructors
        /// <summary>
        /// Create the District Plan Print PDF dialog. Build all the controls needed for the dialog.
        /// </summary>
        public DistrictPlanPrintPdfDlg(System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler, StackPanel childWindowStackPanel, string planTitle, int districtCount, PelvoZa.libSvDTO.BoundingBoxDTO currentViewBoundingBox)
        {
            // A null title becomes empty, so PDFPrintDistricttPlanTitle does not hold null after
            // construction.
            if (null == planTitle) planTitle = string.Empty;
            PDFPrintDistricttPlanTitle = planTitle;
            this.currentViewBoundingBox = currentViewBoundingBox;


            // The title and bounding box are assigned above before this call, so the window is
            // built while they already hold the constructor's values.
            InitializeDlgWindow(propertyChangedEventHandler, childWindowStackPanel, dlgWindow);

        }

        #endregion

        #region Properties

        public HouseMapRegions houseMapRegions
        {
            get { return this._houseMapRegions; }
            set
            {
                if (this._houseMapRegions != value)
                {
                    this._houseMapRegions = value;
                    NotifyPropertyChanged("houseMapRegions");
                }
            }
        }

        public int PDFregionListSelectedIndex
        {
            get { return this._PDFregionListSelectedIndex; }
            set
            {
                if (this._PDFregionListSelectedIndex != value)
                {
                    this._PDFregionListSelectedIndex = value;
                    NotifyPropertyChanged("PDFregionListSelectedIndex");
                }
            }
        }

        public enumHouseMapRegions PDFregionListSelectedValue
        {
            get
            {
                // This is recomputed on every read and raises no notification of its own. A change
                // to PDFregionListSelectedIndex or houseMapRegions therefore changes this result
                // without a PropertyChanged event naming this property.
                return this.houseMapRegions.regionList[PDFregionListSelectedIndex].region;
            }
        }

        public PelvoZa.libSvDTO.BoundingBoxDTO currentViewBoundingBox
        {
            get { return this._currentViewBoundingBox; }
            set
            {
                if (this._currentViewBoundingBox != value)
                {
                    this._currentViewBoundingBox = value;
                    NotifyPropertyChanged("currentViewBoundingBox");
                }
            }
        }


        public int selectedDistrict
        {
            get { return this._selectedDistrict; }
            set
            {
                if (this._selectedDistrict != value)
                {
                    this._selectedDistrict = value;
                    NotifyPropertyChanged("selectedDistrict");
                }
            }
        }

        public enumDistrictPlanPDFPrintMapAreas selectedDistrictPlanPDFPrintMapArea
        {
            get { return this._selectedDistrictPlanPDFPrintMapArea; }
            set
            {
                if (this._selectedDistrictPlanPDFPrintMapArea != value)
                {
                    this._selectedDistrictPlanPDFPrintMapArea = value;
                    NotifyPropertyChanged("selectedDistrictPlanPDFPrintMapArea");
                }
            }
        }

        public enumDistrictPlanPDFPrintSizes selectedPlanPDFPrintPaperSize
        {
            get { return this._selectedPlanPDFPrintPaperSize; }
            set
            {
                if (this._selectedPlanPDFPrintPaperSize != value)
                {
                    this._selectedPlanPDFPrintPaperSize = value;
                    NotifyPropertyChanged("selectedPlanPDFPrintPaperSize");
                }
            }
        }


        public string PDFPrintDistricttPlanTitle
        {
            get
            {
                return this._PDFPrintDistricttPlanTitle;
            }
            set
            {
                // Strings compare by value here, so assigning an equal title raises nothing.
                if (this._PDFPrintDistricttPlanTitle != value)
                {
                    this._PDFPrintDistricttPlanTitle = value;
                    NotifyPropertyChanged("PDFPrintDistricttPlanTitle");
                }
            }
        }







        #endregion

    }

}
