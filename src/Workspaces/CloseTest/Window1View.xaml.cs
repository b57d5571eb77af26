/*
 * Keeps menus from taking keyboard focus and, while a menu is open, forwards routed commands to
 * the element that held focus in another top-level window. Entering menu mode records the focused
 * element, and Window_CanExecute and Window_Executed then re-run a command against that element
 * when it sits in a different window. A window message hook answers mouse-activation requests so
 * clicks do not activate this window. Because focus stays where it was, the recorded element
 * remains the command target.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Diagnostics;
using System.Windows.Interop;

namespace CloseTest
{
    public partial class Window1View : Window
    {
        /// <summary>
        /// Set when menu mode starts and cleared when a submenu closes after menu mode has ended;
        /// null means commands are handled by this window as usual.
        /// </summary>
        private FrameworkElement _ItemWithFocusBeforeMenuMode = null;
        
        public Window1View()
        {
            InitializeComponent();
            // Same defaults App sets: acquire HWND focus in menu mode and do not automatically
            // restore keyboard focus.
            HwndSource.DefaultAcquireHwndFocusInMenuMode = true;
            Keyboard.DefaultRestoreFocusMode = RestoreFocusMode.None;
            // Subscribed on InputManager.Current rather than on a control, so these fire whenever
            // menu mode starts or ends, not only for this window's menu.
            InputManager.Current.EnterMenuMode += new EventHandler(InputManager_EnterMenuMode);
            InputManager.Current.LeaveMenuMode += new EventHandler(InputManager_LeaveMenuMode);
        }
        
        /// <summary>
        /// Marking the event handled cancels the focus change, so clicking the menu leaves keyboard
        /// focus on the previous element.
        /// </summary>
        private void Menu_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Clearing only outside menu mode keeps the recorded element while the user moves between
        /// nested submenus.
        /// </summary>
        private void MenuItem_SubmenuClosed(object sender, RoutedEventArgs e)
        {
            if (!InputManager.Current.IsInMenuMode)
                _ItemWithFocusBeforeMenuMode = null;
        }

        private void InputManager_EnterMenuMode(object sender, EventArgs e)
        {
            Debug.WriteLine("Enter Menu Mode. KF = {0}", Keyboard.FocusedElement);
            _ItemWithFocusBeforeMenuMode = Keyboard.FocusedElement as FrameworkElement;
        }

        private void InputManager_LeaveMenuMode(object sender, EventArgs e)
        {
            Debug.WriteLine("Leave Menu Mode. KF = {0}", Keyboard.FocusedElement);
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            HwndSourceHook hook = new HwndSourceHook(FilterMessage);
            HwndSource hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            hwndSource.AddHook(hook);
        }

        /// <summary>
        /// Only WM_MOUSEACTIVATE is handled; every other message returns zero with handled left
        /// false, so WPF processes it normally.
        /// </summary>
        IntPtr FilterMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case 0x0021: // WM_MOUSEACTIVATE
                    handled = true;
                    // Cast through int first so the pointer's low 32 bits keep their pattern; for
                    // example lParam 0x00020001 gives low 1 and high 2.
                    uint longParam = (uint)(int)lParam;
                    UInt16 low = LOWORD(longParam);
                    UInt16 high = HIWORD(longParam);
                    Debug.WriteLine("Low = {0}. High = {1}", low, high);
                    return new IntPtr(3); // MA_NOACTIVATE: do not activate the window.
            }
            return IntPtr.Zero;
        }

        private UInt16 LOWORD(UInt32 l)
        {
            return (UInt16)(l);
        }
        private UInt16 HIWORD(UInt32 l)
        {
            return (UInt16)((l >> 16) & 0xFFFF);
        }

        #region Window Command handling (to simulate main window commands going to main window)
        
        /// <summary>
        /// Only claims CanExecute when the remembered element lives in another window and the
        /// command can run there; otherwise the event is left for normal routing.
        /// </summary>
        private void Window_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Debug.WriteLine("Can Execute.");
            if( null != _ItemWithFocusBeforeMenuMode)
            {
                Window parentWindow = GetTopLevelWindow(_ItemWithFocusBeforeMenuMode);
                if( parentWindow != this)
                {
                    RoutedCommand command = e.Command as RoutedCommand;
                    if (null != parentWindow && parentWindow != this)
                    {
                        bool res = command.CanExecute(e.Parameter, _ItemWithFocusBeforeMenuMode);
                        if( res )
                        {
                            Debug.WriteLine("Command CanExec is true for remote window.");
                            e.CanExecute = true;
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-checks CanExecute against the remembered element before executing, then marks the
        /// event handled so routing stops here.
        /// </summary>
        private void Window_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Debug.WriteLine("Executed Command.");
            if( null != _ItemWithFocusBeforeMenuMode)
            {
                Window parentWindow = GetTopLevelWindow(_ItemWithFocusBeforeMenuMode);
                if (null != parentWindow && parentWindow != this)
                {
                    RoutedCommand command = e.Command as RoutedCommand;
                    if (null != command)
                    {
                        bool res = command.CanExecute(e.Parameter, _ItemWithFocusBeforeMenuMode);
                        if (res)
                        {
                            Debug.WriteLine("Executing command against other window.");
                            command.Execute(e.Parameter, _ItemWithFocusBeforeMenuMode);
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks visual parents starting from the element's parent until it finds a Window; returns
        /// null if the top of the tree is reached without one.
        /// </summary>
        private Window GetTopLevelWindow(Visual element)
        {
            Window parent = null;
            DependencyObject depObject = VisualTreeHelper.GetParent(element);
            for( parent = depObject as Window; null == parent && null != depObject; depObject = VisualTreeHelper.GetParent(depObject), parent = depObject as Window)
            {
                // Keep looking
            }
            return parent;
        }
        #endregion // Window Command handling


        #region Custom Command
        /// <summary>
        /// Shows a message box to signal that the command ran in this window.
        /// </summary>
        private void Close_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MessageBox.Show("Close Executed on Main Window.");
        }

        private void Close_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        #endregion // Custom Command
    }
}
