using System.Windows;
using System.Windows.Controls;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    /// <summary>
    /// Define a UserControl for the batch PDF title and file name root
    /// 
    /// </summary>
    public partial class BatchPdfDlgView : UserControl
    {
        public BatchPdfDlgView()
        {
            InitializeComponent();
        }
    }
}
