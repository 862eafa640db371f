/*
 * A chart window that dismisses itself on a mouse press. A press on the chart hides the window and
 * limits resizing to minimize, and a MouseDown that reaches the window's handler closes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DataASPSytem
{
    /// <summary>
    /// ShowChart.xaml 的交互逻辑
    /// </summary>
    public partial class ShowChart : Window
    {
        public ShowChart()
        {
            InitializeComponent();
        }

        private void xamChart1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            this.ResizeMode = System.Windows.ResizeMode.CanMinimize;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}
