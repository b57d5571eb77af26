using System.Windows;

namespace CloseTest
{
    public partial class Window1View : Window
    {

    }
}
