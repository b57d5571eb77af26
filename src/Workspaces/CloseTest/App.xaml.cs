using System.Windows;
using System.Windows.Input;

namespace CloseTest
{
    public partial class App : Application
    {
        public App()
        {
            // These defaults are set before any window exists, so every HwndSource created later
            // gets them. Menus take Win32 focus in menu mode, and keyboard focus is not restored
            // on reactivation.
            System.Windows.Interop.HwndSource.DefaultAcquireHwndFocusInMenuMode = true;
            Keyboard.DefaultRestoreFocusMode = RestoreFocusMode.None;
        }
        
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            ShowWindow1();
        }

        /// <summary>
        /// ShowDialog blocks until the window closes, so the view model is disposed only after the
        /// window is gone.
        /// </summary>
        private void ShowWindow1()
        {
            // Create the window.
            var w = new Window1View();

            // Create the ViewModel.
            // The method is doing the actual creation and starting the view model.
            using (var vm = new Window1ViewModel().Start())
            {
                // When the ViewModel asks to be closed,
                // attempt to close the window. Don't worry though
                // if the user has already closed it.
                vm.RequestClose += w.Close;

                // Create binding. We chose to do it here in order to leave view layer totally ignorant of the ViewModel.
                w.DataContext = vm;

                // Finally show the window.
                w.ShowDialog();
            }
        }
    }
}
