/*
 * Checks the plain and generic flow commands as WPF commands: executing raises Process, passing
 * the parameter in the generic case, and setting IsEnabled to false makes CanExecute false while
 * raising CanExecuteChanged and then a PropertyChanged for IsEnabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using ebcpatterns.wpf;
using Xunit;

namespace Tests.ebcpatterns
{
    public class FlowCommandTests
    {
        [Fact]
        public void Execute_raises_Process_with_the_parameter_for_the_generic_command()
        {
            var plain = new FlowCommand();
            int calls = 0;
            plain.Process += () => calls++;
            plain.Execute(null);

            var typed = new FlowCommand<string>();
            string received = null;
            typed.Process += message => received = message;
            typed.Execute("message");

            Assert.Equal(1, calls);
            Assert.Equal("message", received);
        }

        [Fact]
        public void Disabling_makes_CanExecute_false_and_raises_both_changes()
        {
            var plain = new FlowCommand();
            AssertDisabling(plain, () => plain.IsEnabled = false);
            var typed = new FlowCommand<int>();
            AssertDisabling(typed, () => typed.IsEnabled = false);
        }

        /// <summary>
        /// Constrained to both interfaces, so one check serves both command types.
        /// </summary>
        static void AssertDisabling<T>(T command, Action disable) where T : ICommand, INotifyPropertyChanged
        {
            var raised = new List<string>();
            command.CanExecuteChanged += (sender, e) => raised.Add("CanExecuteChanged");
            command.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);
            Assert.True(command.CanExecute(null));

            disable();

            Assert.False(command.CanExecute(null));
            // The order matters: CanExecuteChanged must come before the property change, and each
            // is raised exactly once.
            Assert.Equal(new[] { "CanExecuteChanged", "IsEnabled" }, raised);
        }
    }
}
