/*
 * Code-behind for a ChildWindow with OK and Cancel buttons that set DialogResult to true or false.
 * Its public fields hold file contents plus a destination directory and name for the code that
 * opens it; the window itself never reads them.
 */
using System.Windows;
using System.Windows.Controls;

namespace PelvoZa.libSvOpenDistricts.StorageIsolated
{
    public partial class IsolatedStorageIncreaseDialogWindow : ChildWindow
    {
        public bool isFileDataString = false;
        public string fileDataString = null;
        public byte[] fileData = null;
        public string fileName = "";
        public string fileDirectory = "";

        public IsolatedStorageIncreaseDialogWindow()
        {
            InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
