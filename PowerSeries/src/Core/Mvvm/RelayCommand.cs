using System;
using System.Windows.Input;

namespace PowerSeries.Core.Mvvm
{
    /// <summary>
    /// Command that relays Execute and CanExecute to delegates taking the command parameter.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Predicate<T> canExecute;

        /// <summary>
        /// Creates a command that can always execute.
        /// </summary>
        public RelayCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Creates a command that can execute when <paramref name="canExecute"/> allows it.
        /// </summary>
        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Raised when WPF suggests that the command's ability to execute may have changed.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Asks the CanExecute delegate, if any.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(Convert(parameter));
        }

        /// <summary>
        /// Runs the Execute delegate with the parameter.
        /// </summary>
        public void Execute(object parameter)
        {
            execute(Convert(parameter));
        }

        private static T Convert(object parameter)
        {
            if (parameter == null || parameter is T)
            {
                return (T)parameter;
            }
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum)
            {
                return (T)Enum.Parse(target, parameter.ToString());
            }
            return (T)System.Convert.ChangeType(parameter, target, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Command whose delegates take the parameter as an object.
    /// </summary>
    public class RelayCommand : RelayCommand<object>
    {
        /// <summary>
        /// Creates a command that can always execute.
        /// </summary>
        public RelayCommand(Action<object> execute)
            : base(execute)
        {
        }

        /// <summary>
        /// Creates a command that can execute when <paramref name="canExecute"/> allows it.
        /// </summary>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
            : base(execute, canExecute)
        {
        }
    }
}
