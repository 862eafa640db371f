/*
 * Chart window driven by mouse presses: pressing the chart hides the window, pressing the window
 * closes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DataASPSytem
{
    /// <summary>
    /// showchart.xaml 的交互逻辑
    /// </summary>
    public partial class ShowChart : Window
    {
        public ShowChart()
        {
            InitializeComponent();
        }

        private void xamChart1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Hiding, unlike Close, leaves the window able to be shown again.
            this.Visibility = Visibility.Hidden;
            this.ResizeMode = ResizeMode.CanMinimize;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

    }
}
