/*
 * Shared dialog plumbing. InitializeDlgWindow subscribes the caller's handler, builds the OK and
 * Cancel commands, adds the view to a panel and makes this object its data context. Start marks
 * the dialog active and stores a completion callback; either command ends in Done, which clears
 * the active flag, removes the view and invokes the callback with true for OK or false for Cancel.
 * Start must come before OK or Cancel runs, because Done invokes the callback that Start stored.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using PelvoZa.libSvUtilities.Commands;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    public partial class _BaseDlg : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private DelegateCommand _CmdOK;
        public DelegateCommand CmdOK { get { return _CmdOK; } set { _CmdOK = value; } }

        private DelegateCommand _CmdCancel;
        public DelegateCommand CmdCancel { get { return _CmdCancel; } set { _CmdCancel = value; } }

        public void IntializeCommands()
        {
            CmdOK = DelegateCommand.CreateCommand(this, CmdOKExecute, CmdOKCanExecute);
            CmdCancel = DelegateCommand.CreateCommand(this, CmdCancelExecute, CmdCancelCanExecute);
        }

        public void CmdOKExecute(object parameter)
        { Done(true); }

        public void CmdCancelExecute(object parameter)
        { Done(false); }

        public bool CmdCancelCanExecute(object parameter)
        { return true; }

        /// <summary>
        /// Virtual, so a derived dialog can decide when OK is enabled; here it always is.
        /// </summary>
        public virtual bool CmdOKCanExecute(object parameter)
        { return true; }

        internal void InitializeDlgWindow(PropertyChangedEventHandler propertyChangedEventHandler, StackPanel childWindowStackPanel, UserControl dlgWindow)
        {
            // The handler is attached first, so it sees every later change, such as isDlgActive
            // turning true in Start.
            PropertyChanged += propertyChangedEventHandler;
            IntializeCommands();
            childWindowStackPanel.Children.Add(dlgWindow);
            dlgWindow.DataContext = this;
            dlgPanel = childWindowStackPanel;
            dlgView = dlgWindow;
        }

        private StackPanel dlgPanel;
        private UserControl dlgView;

        private bool _isDlgActive = false;

        public bool isDlgActive
        {
            get { return _isDlgActive; }
            set
            {
                if (_isDlgActive != value)
                {
                    _isDlgActive = value;
                    NotifyPropertyChanged("isDlgActive");
                }
            }
        }

        private Action<bool> OnDlgComplete;

        public virtual void Start(Action<bool> OnDlgComplete)
        {
            this.isDlgActive = true;
            this.OnDlgComplete = OnDlgComplete;
        }

        internal void Done(bool result)
        {
            isDlgActive = false;
            // the view leaves the dialog panel before the callback, which may open the next dialog there
            if (null != dlgPanel)
            {
                dlgPanel.Children.Remove(dlgView);
            }
            OnDlgComplete(result);
            // Cleared after the call, so each Start supplies the callback for exactly one
            // completion.
            OnDlgComplete = null;
        }
    }
}
