/*
 * A dialog view model holding a target population; its constructor has the base class hook up the
 * change handler, commands and view panel, and each change to targetPopulation is then reported
 * through that handler.
 */
using System.ComponentModel;
using System.Windows.Controls;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    public class DistrictCustomizationDlg : _BaseDlg
    {
        DistrictCustomizationDlgView dlgWindow = new DistrictCustomizationDlgView();

        public DistrictCustomizationDlg(PropertyChangedEventHandler propertyChangedEventHandler, StackPanel childWindowStackPanel)
        {
            InitializeDlgWindow(propertyChangedEventHandler,
                                childWindowStackPanel,
                                dlgWindow);
        }

        private int _targetPopulation = 0;
        public int targetPopulation
        {
            get { return _targetPopulation; }
            set
            {
                // Only a real change raises the notification, so setting the same value again
                // stays silent.
                if (_targetPopulation != value)
                {
                    _targetPopulation = value;
                    NotifyPropertyChanged("targetPopulation");
                }
            }
        }
    }
}
