/*
 * Wraps an execute delegate and an optional predicate as an ICommand, built only through
 * CreateCommand. When the owner implements INotifyPropertyChanged, the constructor subscribes to
 * it, so any property change of the owner raises CanExecuteChanged and bound controls ask
 * CanExecute again.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace PelvoZa.libSvUtilities.Commands
{
    /// <summary>
    /// An ICommand over two delegates. When the owner notifies property changes, every change
    /// re-raises CanExecuteChanged so that bound buttons follow the owner's state.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        #region fields
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;
        #endregion

        #region constructors
        private DelegateCommand(object owner, Action<object> execute, Func<object, bool> canExecute)
        {
            // Only execute is required; a null canExecute makes the command always executable.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
            this.execute = execute;
            this.canExecute = canExecute;

            // An owner that doesn't notify gets no automatic refresh, so RaiseCanExecuteChanged
            // must then be called by hand.
            INotifyPropertyChanged notifyingOwner = owner as INotifyPropertyChanged;
            if (notifyingOwner != null)
            {
                notifyingOwner.PropertyChanged += OwnerPropertyChanged;
            }
        }

        public static DelegateCommand CreateCommand(object owner, Action<object> execute, Func<object, bool> canExecute)
        {
            return new DelegateCommand(owner, execute, canExecute);
        }
        #endregion

        #region ICommand
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            // Checking again here means a direct call while the command is disabled does nothing
            // rather than running execute.
            if (CanExecute(parameter))
            {
                execute(parameter);
            }
        }
        #endregion

        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Ignores which property changed, so every change of the owner triggers a re-query.
        /// </summary>
        private void OwnerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaiseCanExecuteChanged();
        }
    }
}
