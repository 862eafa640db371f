/*
 * Window code-behind whose constructor only builds the content declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataASPSytem
{
    /// <summary>
    /// Window3.xaml 的交互逻辑
    /// </summary>
    public partial class Window3 : Window
    {
        public Window3()
        {
            InitializeComponent();
        }
    }
}
