/*
 * Second window whose only code-behind behaviour is moving keyboard focus to its text box once
 * loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace CloseTest
{
    public partial class Window2View : Window
    {
        public Window2View()
        {
            InitializeComponent();
        }

        private void Window2_Loaded(object sender, RoutedEventArgs e)
        {
            TestTextBox.Focus();
        }
    }
}
