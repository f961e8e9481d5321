/*
 * Lets a bound WPF control trigger a flow: Execute raises the Process event, with or without the
 * command parameter as message, and CanExecute reports IsEnabled. Setting IsEnabled raises
 * CanExecuteChanged and PropertyChanged, so the control's enabled state and any bindings to
 * IsEnabled refresh.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace ebcpatterns.wpf
{
    public class FlowCommand<TMessage> : ICommand, INotifyPropertyChanged
    {

        #region Public members

        /// <summary>
        /// Both notification events start with an empty handler, so raising them needs no null
        /// check.
        /// </summary>
        public event EventHandler CanExecuteChanged = delegate { };
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// Unlike the notification events, Process starts with no handler, so one must be attached
        /// before Execute runs.
        /// </summary>
        public event Action<TMessage> Process;
        public void Execute(Object parameter)
        {
            // The command parameter must be a TMessage (or null, for a reference type), otherwise
            // the cast throws.
            Process((TMessage)parameter);
        }
        public bool CanExecute(Object parameter)
        {
            return IsEnabled;
        }

        #endregion Public members

        #region Properties

        private bool isEnabled = true;

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                // Both events fire on every assignment, even when the value does not change.
                CanExecuteChanged(this, EventArgs.Empty);
                PropertyChanged(this, new PropertyChangedEventArgs("IsEnabled"));
            }
        }

        #endregion Properties
    }
    public class FlowCommand : ICommand, INotifyPropertyChanged
    {

        #region Public members

        public event EventHandler CanExecuteChanged = delegate { };
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public event Action Process;
        public void Execute(Object parameter)
        {
            // The command parameter is ignored here.
            Process();
        }

        public bool CanExecute(Object parameter)
        {
            return IsEnabled;
        }

        #endregion Public members

        #region Properties

        private bool isEnabled = true;

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                CanExecuteChanged(this, EventArgs.Empty);
                PropertyChanged(this, new PropertyChangedEventArgs("IsEnabled"));
            }
        }

        #endregion Properties
    }
}
