// Stand-in for MvvmLight's GalaSoft.MvvmLight.Command (package MvvmLightLibs, which is not served here):
// RelayCommand and RelayCommand<T> with only the members CloseTest uses, handing on to CommunityToolkit.Mvvm's commands.
using System;
using System.Windows.Input;

namespace GalaSoft.MvvmLight.Command
{
    /// <summary>
    /// Hands ICommand's members on to the CommunityToolkit.Mvvm command that it wraps.
    /// </summary>
    public abstract class ForwardingCommand : ICommand
    {
        private readonly ICommand _command;

        protected ForwardingCommand(ICommand command)
        {
            _command = command;
        }

        public event EventHandler CanExecuteChanged
        {
            add { _command.CanExecuteChanged += value; }
            remove { _command.CanExecuteChanged -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _command.CanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _command.Execute(parameter);
        }
    }

    public class RelayCommand : ForwardingCommand
    {
        /// <summary>
        /// Holds both delegates strongly, unlike MvvmLight, whose RelayCommand keeps them as weak
        /// actions.
        /// </summary>
        public RelayCommand(Action execute, Func<bool> canExecute)
            : base(new CommunityToolkit.Mvvm.Input.RelayCommand(execute, canExecute))
        {
        }
    }

    public class RelayCommand<T> : ForwardingCommand
    {
        public RelayCommand(Action<T> execute, Func<T, bool> canExecute)
            : base(new CommunityToolkit.Mvvm.Input.RelayCommand<T>(execute, new Predicate<T>(canExecute)))
        {
        }
    }
}
