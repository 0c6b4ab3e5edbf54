using System.ComponentModel;
using System.Windows.Controls;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    /// <summary>
    /// Asks whether the finished PDF is saved to a file
    /// </summary>
    public class PDFSaveDlg : _BaseDlg
    {
        #region private vars
        private PDFSaveDlgView dlgWindow = new PDFSaveDlgView();
        #endregion

        #region constructors
        public PDFSaveDlg(PropertyChangedEventHandler propertyChangedEventHandler, StackPanel childWindowStackPanel)
        {
            InitializeDlgWindow(propertyChangedEventHandler, childWindowStackPanel, dlgWindow);
        }
        #endregion
    }
}
