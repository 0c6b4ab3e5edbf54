/*
 * Wraps a FileSubmit0AnnounceDlgView in the _BaseDlg dialog setup: the constructor passes the
 * view, a property-change handler and the host StackPanel to InitializeDlgWindow.
 */
using System.ComponentModel;
using System.Windows.Controls;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    public class FileSubmit0AnnounceDlg : _BaseDlg
    {
        private FileSubmit0AnnounceDlgView dlgWindow = new FileSubmit0AnnounceDlgView();

        public FileSubmit0AnnounceDlg(PropertyChangedEventHandler propertyChangedEventHandler, StackPanel childWindowStackPanel)
        {
            InitializeDlgWindow(propertyChangedEventHandler, childWindowStackPanel, dlgWindow);
        }
    }
}
