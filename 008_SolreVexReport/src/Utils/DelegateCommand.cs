using System;
using System.Windows.Input;

namespace SolreVex.Report.Utils
{
    /// <summary>
    /// Command that runs an action and asks a function whether it may run. The parameter is not
    /// used. Without a can-execute function the command can always run. Bound controls ask
    /// CanExecute again whenever the CommandManager suggests a requery (focus change, input), so
    /// the answer follows the state of the report without explicit notification.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public DelegateCommand(Action execute)
            : this(execute, null)
        {
        }

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// The CommandManager keeps only weak references to these handlers.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (canExecute != null)
                {
                    CommandManager.RequerySuggested += value;
                }
            }
            remove
            {
                if (canExecute != null)
                {
                    CommandManager.RequerySuggested -= value;
                }
            }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute();
        }

        public void Execute(object parameter)
        {
            execute();
        }
    }
}
