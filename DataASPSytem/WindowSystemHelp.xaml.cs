/*
 * A help window whose code only loads the layout that its XAML defines.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataASPSytem
{
    /// <summary>
    /// WindowSystemHelp.xaml 的交互逻辑
    /// </summary>
    public partial class WindowSystemHelp : Window
    {
        public WindowSystemHelp()
        {
            InitializeComponent();
           
        }
    }
}
