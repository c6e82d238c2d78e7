/*
 * Implements ICommand by forwarding Execute and CanExecute to delegates given at construction, and
 * ties change notification to WPF's CommandManager, so bound controls re-check enablement whenever
 * it suggests a re-query.
 */
using System;
using System.Windows.Input;

namespace TALTANOR.Viewer.XMLCodesViewer
{
    /// <summary>
    /// A command whose sole purpose is to relay its functionality to other objects by invoking delegates.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;
        
        public RelayCommand(Action<object> execute) : this(execute, null)
        {
        }
        
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // The action is required: a null action throws at construction rather than on first
            // use.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
            
            this._execute = execute;
            this._canExecute = canExecute;
        }
        
        public bool CanExecute(object parameter)
        {
            // Without a predicate, the command can always execute.
            return this._canExecute == null || this._canExecute(parameter);
        }
        
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
        
        public void Execute(object parameter)
        {
            this._execute(parameter);
        }
    }
}
