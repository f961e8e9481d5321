/*
 * Interactivity trigger action that hands the trigger's event argument to the bound Command. It
 * executes the command only when Command is set and CanExecute accepts that same argument. Command
 * is a dependency property so that it can be bound.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Solvano.TypeBrowser
{
    public class EventCommandAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(EventCommandAction));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            if (Command != null && Command.CanExecute(parameter))
            {
                Command.Execute(parameter);
            }
        }
    }
}
