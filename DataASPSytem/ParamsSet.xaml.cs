/*
 * Edits the hospital name. The window opens with Common.HospitalName in textBox4, and saving
 * writes the value through Common.SetConfig and, on success, restarts the application. Once the
 * native window exists, its maximize box is removed by changing Win32 style bits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;

namespace DataASPSytem
{
    /// <summary>
    /// ParamsSet.xaml 的交互逻辑
    /// </summary>
    public partial class ParamsSet : Window
    {
        #region 　//最大化按钮是否禁用
        /// <summary>
        /// GWL_STYLE is the index of the window style word; the WS_ values are bits within it, and
        /// the SWP_ values are SetWindowPos flags.
        /// </summary>
        const int GWL_STYLE = -16;
        const int WS_MAXIMIZEBOX = 0x10000;
        const int WS_MINIMIZEBOX = 0x20000;
        const int SWP_NOSIZE = 0x0001;
        const int SWP_NOMOVE = 0x0002;
        const int SWP_FRAMECHANGED = 0x0020;
        [DllImport("user32.dll", SetLastError = true)]
        public static extern int GetWindowLong(IntPtr hwnd, int nIndex);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern int SetWindowLong(IntPtr hMenu, int nIndex, int dwNewLong);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);
        /// <summary>
        /// Reads the style, then either clears the maximize bit or sets both the maximize and
        /// minimize bits, and writes the style back. SetWindowPos with NOMOVE and NOSIZE ignores
        /// the zero position and size, and FRAMECHANGED makes the frame redraw so the button change
        /// appears.
        /// </summary>
        private void DisableMaxmizebox(bool isDisable)
        {
            int wLong;
            IntPtr handle = (new WindowInteropHelper(this)).Handle;
            wLong = GetWindowLong(handle, GWL_STYLE);
            if (isDisable)
            {
                wLong &= ~(WS_MAXIMIZEBOX);
            }
            else
            {
                wLong |= WS_MAXIMIZEBOX;
                wLong |= WS_MINIMIZEBOX;
            }
            SetWindowLong(handle, GWL_STYLE, wLong);
            SetWindowPos(handle, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_FRAMECHANGED);
        }
        #endregion

        public ParamsSet()
        {
            InitializeComponent();
            textBox4.Text = Common.HospitalName;
            // The window has no handle until its source is initialized.
            SourceInitialized += (s, e) => DisableMaxmizebox(true);
        }

        private void btnCannel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// The key list and the value list pair up by index, so HospitalName is stored with the
        /// text box content.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            List<string> keyList = new List<string>();
            keyList.Add("HospitalName");

            List<string> valueList = new List<string>();
            valueList.Add(textBox4.Text);

            if (Common.SetConfig(keyList, valueList))
            {
                MessageBox.Show("Hospital Name setup succeed!");

                // A new instance of DataASPSytem.exe is launched from the application's base
                // directory, and then the running instance shuts down.
                Process process = new Process();
                process.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "DataASPSytem.exe";
                process.StartInfo.UseShellExecute = false;
                process.Start();
                Application.Current.Shutdown();
            }
            else
            {
                MessageBox.Show("Hospital Name setup failed!");
            }
        }
    }
}
