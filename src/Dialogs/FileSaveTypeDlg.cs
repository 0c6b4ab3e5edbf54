/*
 * Backs the dialog that asks for a district plan's save format. It shows its view at construction,
 * offers the three format choices and holds the chosen one. The choice starts at KMZ, and each
 * real change raises PropertyChanged to the handler attached by InitializeDlgWindow, where the
 * caller can read districtPlanFormatType.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using PelvoZa.libSvOpenDistricts.enumerations;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    /// <summary>
    /// Asks for the format a district plan is saved in
    /// </summary>
    public class FileSaveTypeDlg : _BaseDlg
    {
        #region private vars
        /// <summary>
        /// The view is created together with the dialog, so the constructor can hand it to
        /// InitializeDlgWindow, which shows it at once.
        /// </summary>
        private FileSaveTypeDlgView dlgWindow = new FileSaveTypeDlgView();
        /// <summary>
        /// The same list instance is returned on every read, so a caller that changes it changes
        /// the choices offered.
        /// </summary>
        private List<enumDistrictPlanFormatType> _districtPlanFormatTypeList = new List<enumDistrictPlanFormatType> { enumDistrictPlanFormatType.KMZ, enumDistrictPlanFormatType.DOJ, enumDistrictPlanFormatType.BILL };
        private enumDistrictPlanFormatType _districtPlanFormatType = enumDistrictPlanFormatType.KMZ;
        #endregion

        #region constructors
        public FileSaveTypeDlg(PropertyChangedEventHandler propertyChangedEventHandler, StackPanel childWindowStackPanel)
        {
            InitializeDlgWindow(propertyChangedEventHandler, childWindowStackPanel, dlgWindow);
        }
        #endregion

        #region Properties
        /// <summary>
        /// the formats the plan can be saved in
        /// </summary>
        public List<enumDistrictPlanFormatType> districtPlanFormatTypeList
        {
            get { return _districtPlanFormatTypeList; }
        }

        public enumDistrictPlanFormatType districtPlanFormatType
        {
            get { return _districtPlanFormatType; }
            set
            {
                // Setting the format it already holds raises no event.
                if (_districtPlanFormatType != value)
                {
                    _districtPlanFormatType = value;
                    NotifyPropertyChanged("districtPlanFormatType");
                }
            }
        }
        #endregion
    }
}
