/*
 * Gives each dialog one setup step. InitializeDlgWindow attaches the caller's change handler,
 * makes the dialog the view's data context, adds the view to the given panel and shows it.
 */
using System;
using System.Windows;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.MapShapes;
using PelvoZa.libSvOpenDistricts.DataService;
using System.Windows.Controls;
using PelvoZa.SilverlightOpenDistricts;
using System.ComponentModel;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    /// <summary>
    /// Used for defining generic dialog mechanism
    /// </summary>
    public partial class _BaseDlg : INotifyPropertyChanged
    {
        #region constructors;
        /// <summary>
        /// Constructor
        /// </summary>
        public _BaseDlg() { }

        public void InitializeDlgWindow(System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler,
            StackPanel childWindowStackPanel, ChildWindow dlgWindow)
        {
            // Each call adds the handler again, so calling this twice on one dialog delivers every
            // change twice.
            this.PropertyChanged += propertyChangedEventHandler;
            // Setting the data context before Show lets the view's bindings resolve against this
            // dialog when it first appears.
            dlgWindow.DataContext = this;
            childWindowStackPanel.Children.Add(dlgWindow);

            dlgWindow.Show();
        }

        #endregion
    }
}
