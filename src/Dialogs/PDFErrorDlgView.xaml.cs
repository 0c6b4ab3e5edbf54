/*
 * Code-behind for the PDF error dialog view; it only loads the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    public partial class PDFErrorDlgView : UserControl
    {
        #region Constructor
        public PDFErrorDlgView() {
            InitializeComponent();
        }

        #endregion
    }
}
