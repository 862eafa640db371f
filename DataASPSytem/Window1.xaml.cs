/*
 * Prints the window's printArea element: each click handler opens the system print dialog and, if
 * the user confirms, prints that visual as a job titled "Print Test".
 */
using System.Windows;
using System.Windows.Controls;


namespace DataASPSytem
{
    /// <summary>
    /// Window1.xaml 的交互逻辑
    /// </summary>
    public partial class Window1 : Window
    {
        public Window1()
        {
            InitializeComponent();
        }
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();
            bool? isPrint = printDialog.ShowDialog();
            // ShowDialog returns bool?, so comparing with true treats both cancel (false) and null
            // as do-not-print.
            if (isPrint == true)
            {
                printDialog.PrintVisual(printArea, "Print Test");
            }

        }

        private void button1_Click_1(object sender, RoutedEventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();
            bool? isPrint = printDialog.ShowDialog();
            if (isPrint == true)
            {
                printDialog.PrintVisual(printArea, "Print Test");
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }


    }
}
