/*
 * Adapts a parameterless Action to ICommand so it can be bound to WPF controls.
 */
using System;
using System.Windows.Input;

namespace IxdeLio {
    public class DelegateCommand : ICommand {
        readonly Action m_action;
        public event EventHandler CanExecuteChanged {
            // Subscriptions are discarded because CanExecute never changes from true.
            add { }
            remove { }
        }

        public DelegateCommand(Action action) {
            m_action = action;
        }
        public void Execute(object parameter) {
            // The command parameter is ignored.
            m_action();
        }
        public bool CanExecute(object parameter) {
            return true;
        }
    }
}
