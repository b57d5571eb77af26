/*
 * View model for the second window, whose command closes it when given an Escape key press;
 * Window1ViewModel feeds it each PreviewKeyDown event as the parameter.
 */
using System.Windows.Input;

using GalaSoft.MvvmLight.Command;

namespace CloseTest
{
    /// <summary>
    /// The ViewModel for the Window 2.
    /// </summary>
    public class Window2ViewModel : ViewModelBase
    {
        public Window2ViewModel()
        {
        }

        public Window2ViewModel Start()
        {
            return this;
        }

        #region CloseWindow2Command
        RelayCommand<KeyEventArgs> _closeWindow2Command;

        public ICommand CloseWindow2Command
        {
            get
            {
                if (_closeWindow2Command == null)
                    _closeWindow2Command = new RelayCommand<KeyEventArgs>(p => this.CloseWindow2(p), p => this.CanCloseWindow2(p));
                return _closeWindow2Command;
            }
        }
        public void CloseWindow2(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                this.Close();
        }

        /// <summary>
        /// Any key other than Escape makes the command unavailable, so the caller skips Execute and
        /// the key passes on to the window.
        /// </summary>
        public bool CanCloseWindow2(KeyEventArgs e)
        {
            return e.Key == Key.Escape;
        }

        #endregion // CloseWindow2Command

    }
}
