using System.Windows.Input;

using GalaSoft.MvvmLight.Command;

namespace CloseTest
{
    public class Window1ViewModel : ViewModelBase
    {
        public Window1ViewModel()
        {
        }

        /// <summary>
        /// Returns this so construction and start can be chained, as in a using statement.
        /// </summary>
        public Window1ViewModel Start()
        {
            return this;
        }

        #region OpenWindow2Command
        RelayCommand _openWindow2Command;
        public ICommand OpenWindow2Command
        {
            get
            {
                // Created on first read and then reused, so every binding gets the same command
                // instance.
                if (_openWindow2Command == null)
                    _openWindow2Command = new RelayCommand(() => this.OpenWindow2(), () => this.CanOpenWindow2());
                return _openWindow2Command;
            }
        }
        public void OpenWindow2()
        {
            // Create the window.
            var w = new Window2View();

            // Create the ViewModel.
            // The method is doing the actual creation and starting the view model.
            using (var vm = new Window2ViewModel())
            {
                vm.Start();

                // When the ViewModel asks to be closed,
                // attempt to close the window. Don't worry though
                // if the user has already closed it.
                vm.RequestClose += w.Close;

                // Hand each key press of the window to the ViewModel's close command,
                // before the text box can take it, as a command source would.
                w.PreviewKeyDown += (s, e) =>
                {
                    // The KeyEventArgs goes in as the command parameter, so the command itself
                    // decides which keys close the window.
                    if (vm.CloseWindow2Command.CanExecute(e))
                        vm.CloseWindow2Command.Execute(e);
                };

                // Create binding. We chose to do it here in order to leave view layer totally ignorant of the ViewModel.
                w.DataContext = vm;


                // Finally show the window.
                w.Show();
            }
        }

        /// <summary>
        /// Always true, so the command never disables its sources.
        /// </summary>
        public bool CanOpenWindow2()
        {
            return true;
        }
        #endregion // OpenWindow2Command

    }
}
