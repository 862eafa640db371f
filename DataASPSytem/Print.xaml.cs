/*
 * A window that sets two column headings from a storage mode and a gas type, and prints parts of
 * its own visual tree through the WPF print dialog. Each print button builds a fresh PrintDialog
 * and, once the user confirms, prints one named element: printArea, bgd or qsb. When the window
 * loads, the user32 calls clear the maximize bit from the native window style and then force the
 * frame to be redrawn, so the title bar matches.
 */
using System;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using Echo;

namespace DataASPSytem
{
    /// <summary>
    /// Print.xaml 的交互逻辑
    /// </summary>
    public partial class Print : Window
    {
        /// <summary>
        /// GetWindowLong and SetWindowLong read and write the native style word; DisableMaxmizebox
        /// is the only caller shown.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hwnd, int nIndex);
        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hMenu, int nIndex, int dwNewLong);

        /// <summary>
        /// Called with SWP_FRAMECHANGED so a style change written by SetWindowLong actually shows
        /// on the frame.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        static extern int SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

        public Print()
        {
            InitializeComponent();
        }
        /// <summary>
        /// storageMode 0 and 2 give SpO2 and pulse headings, while 1 puts "N2O(%)" in prTitle and
        /// the agent picked by gasType in spo2Title. For example, mode 1 with gasType 3 gives
        /// "ISO(%)" and "N2O(%)". Any other mode keeps the headings from the XAML.
        /// </summary>
        public Print(int storageMode, int gasType)
        {
            InitializeComponent();
            if (storageMode == 0)
            {
                spo2Title.Content = "SpO2(%)";
                prTitle.Content = "Pulse(bmp)";
            }
            else if (storageMode == 1)
            {
                prTitle.Content = "N2O(%)";
              // A gasType outside 0 to 5 leaves spo2Title as the XAML defines it, while prTitle
              // still becomes N2O.
              if(gasType == 0)
                {
                    spo2Title.Content = "No Agent(%)";
                }
                else if (gasType == 1)
                {
                    spo2Title.Content = "HAL(%)";
                }
                else if (gasType == 2)
                {
                    spo2Title.Content = "ENF(%)";
                }
                else if (gasType == 3)
                {
                    spo2Title.Content = "ISO(%)";
                }
                else if (gasType == 4)
                {
                    spo2Title.Content = "SEV(%)";
                }
                else if (gasType == 5)
                {
                    spo2Title.Content = "DES(%)";
                }
            }
            else if (storageMode == 2)
            {
                spo2Title.Content = "SpO2(%)";
                prTitle.Content = "Pulse(bmp)";
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.PrintDialog pd = new System.Windows.Controls.PrintDialog();

            // ShowDialog returns bool?, so comparing with true skips printing on both cancel
            // (false) and null.
            if (pd.ShowDialog() == true)
            {
                pd.PrintVisual(this.printArea, "Print Test");
            }
        }
        private void button1_Click_1(object sender, RoutedEventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();
            // Any exception from the dialog or from printing is shown in a message box instead of
            // reaching the dispatcher.
            try
            {
                if (printDialog.ShowDialog() == true)
                {
                    DrawingVisual visual = new DrawingVisual();
                    DrawingContext dc = visual.RenderOpen();

                    dc.DrawLine(new Pen(), new System.Windows.Point(0,0), new System.Windows.Point(0,1));
                    dc.Close();

                    printDialog.PrintVisual(this.bgd, "bgd");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.PrintDialog pd = new System.Windows.Controls.PrintDialog();

            pd.ShowDialog();
        }

        private void button3_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.PrintDialog pd = new System.Windows.Controls.PrintDialog();

            if (pd.ShowDialog() == true)
            {
                pd.PrintVisual(this.qsb, "qsb");
            }
        }

        /// <summary>
        /// With isDisable true, only WS_MAXIMIZEBOX is cleared and the minimize bit is kept as it
        /// is. With false, both the maximize and minimize bits are set.
        /// </summary>
        private void DisableMaxmizebox(bool isDisable)
        {
            int GWL_STYLE = -16;
            int WS_MAXIMIZEBOX = 0x00010000;
            int WS_MINIMIZEBOX = 0x00020000;
            //定义nSWP_FRAMECHANGED=0x0020常量 
            int SWP_FRAMECHANGED = 0x0020;
            int SWP_NOMOVE = 0x0002;
            int SWP_NOSIZE = 0x0001;
            // Handle is IntPtr.Zero until the native window exists, so this must run no earlier
            // than Window_Loaded.
            IntPtr wndHandle = new WindowInteropHelper(this).Handle;
            int oldWindowLongValue = GetWindowLong(wndHandle, GWL_STYLE);
            if (isDisable)
            {

                // Example: a style of 0x00CF0000 with ~0x00010000 applied becomes 0x00CE0000.
                oldWindowLongValue &= ~WS_MAXIMIZEBOX;
            }
            else
            {

                oldWindowLongValue |= WS_MAXIMIZEBOX;//应用到变量oldWindowValue（整型）
                oldWindowLongValue |= WS_MINIMIZEBOX;
            }
            SetWindowLong(wndHandle, GWL_STYLE, oldWindowLongValue);
            // The combined flags are 0x0023. NOMOVE and NOSIZE make the zero position and size
            // arguments ignored, and FRAMECHANGED makes Windows recompute the frame from the new
            // style.
            SetWindowPos(wndHandle, IntPtr.Zero, 0, 0, 0, 0, SWP_FRAMECHANGED | SWP_NOMOVE | SWP_NOSIZE);
        }

        /// <summary>
        /// By Loaded the HWND has been created, so the style change has a real handle to act on.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DisableMaxmizebox(true);
        }
    }
}
