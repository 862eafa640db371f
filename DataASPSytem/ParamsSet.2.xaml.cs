/*
 * Settings window for the hospital name. The constructor shows Common.HospitalName in textBox4
 * and, once the native window exists, removes the maximize button through Win32 style calls.
 * button1_Click saves the edited text with Common.SetConfig under the key HospitalName. On success
 * it launches DataASPSytem.exe from the application's base directory and shuts down the running
 * application; on failure it only shows a message. The cancel button just closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.Generic;


namespace DataASPSytem
{
    public partial class ParamsSet : Window
    {

    

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hwnd, int nIndex);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hMenu, int nIndex, int dwNewLong);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);
        /// <summary>
        /// 禁止使用最大化按钮
        /// </summary>
        private void DisableMaxmizebox(bool isDisable)
        {
            int GWL_STYLE = -16;
            int WS_MAXIMIZEBOX = 0x10000;
            int WS_MINIMIZEBOX = 0x20000;
            int SWP_NOSIZE = 0x0001;
            int SWP_NOMOVE = 0x0002;
            int SWP_FRAMECHANGED = 0x0020;
            IntPtr _windowHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            // Reads the window's current style bits; -16 is the GWL_STYLE index for the standard
            // style word.
            int val = GetWindowLong(_windowHandle, GWL_STYLE);
            if (isDisable)
            {
                // Clears only the maximize bit; the minimize bit keeps whatever value it already
                // had.
                val &= ~WS_MAXIMIZEBOX; //禁止使用最大化按钮
            }
            else
            {
                // Re-enabling also sets the minimize bit, so both buttons end up shown.
                val |= WS_MINIMIZEBOX;
                val |= WS_MAXIMIZEBOX; //使用最大化按钮
            }
            SetWindowLong(_windowHandle, GWL_STYLE, val);
            // Frame style changes are only redrawn after SWP_FRAMECHANGED; NOSIZE and NOMOVE make
            // Windows ignore the zero position and size arguments.
            SetWindowPos(_windowHandle, IntPtr.Zero, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_FRAMECHANGED);
        }


        public ParamsSet()
        {
            InitializeComponent();



            this.textBox4.Text = Common.HospitalName;

            // The window has no handle until its source is initialized.
            this.SourceInitialized += (s, e) => this.DisableMaxmizebox(true);

            
        }

        private void btnCannel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSet_Click(object sender, RoutedEventArgs e)
        {

        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
           
            List<string> keylist = new List<string>();
            keylist.Add("HospitalName");

            // Values pair with keylist by index, so both lists must keep the same order and
            // length.
            List<string> Valuelist = new List<string>();
            Valuelist.Add(this.textBox4.Text );

            if (Common.SetConfig(keylist, Valuelist))
            {
                System.Windows.MessageBox.Show("Hospital Name setup succeed!");




                System.Diagnostics.Process newProcess = new System.Diagnostics.Process();
                newProcess.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "DataASPSytem.exe";
                newProcess.StartInfo.UseShellExecute = false;
                newProcess.Start();

                // Shutdown comes after Start, so a new copy is already launched when this instance
                // ends.
                Application.Current.Shutdown();


                

            }
            else
            {
                System.Windows.MessageBox.Show("Hospital Name setup failed!");
            }
        }
    }
}
