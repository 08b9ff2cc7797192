/*
 * ICommand that forwards Execute and CanExecute to delegates typed for T.
 */
using System;
using System.Windows.Input;

namespace Helpers
{
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Predicate<T> _canExecute;

        public RelayCommand(Action<T> execute, Predicate<T> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            // A null predicate leaves the command always enabled.
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Re-evaluation is left to WPF's CommandManager, which raises RequerySuggested on
            // input and focus changes; this class has no member to raise it itself.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // A parameter that is not a T, null included, is passed on as default(T), for example
            // 0 for int.
            return _canExecute == null || _canExecute(parameter is T t ? t : default(T));
        }

        public void Execute(object parameter)
        {
            _execute(parameter is T t ? t : default(T));
        }
    }
}
