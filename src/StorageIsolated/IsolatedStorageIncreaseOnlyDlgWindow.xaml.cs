/*
 * Child window that asks the user to grow isolated storage: OK reserves the byte count given to
 * the constructor and closes with true, while Cancel closes with false and reserves nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace PelvoZa.libSvOpenDistricts.StorageIsolated
{
    public partial class IsolatedStorageIncreaseOnlyDlgWindow : ChildWindow
    {
        public long bytesToReserve = 0;

        public IsolatedStorageIncreaseOnlyDlgWindow(long bytesToReserve)
        {
            InitializeComponent();
            this.bytesToReserve = bytesToReserve;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Space is reserved before DialogResult is set, because setting it closes the window.
            IsolatedStorageManager.ReserveStorageSpace(bytesToReserve);
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
