/*
 * Registers the program to this machine. On load, the machine code is shown in textBox1. A typed
 * registration code is accepted only if it exactly equals RegistCode computed from textBox1's
 * current text. An accepted code is stored under "SystemRegistCode" through Common.SetConfig.
 * After that, a new DataASPSytem.exe is started from the application's base directory and the
 * running application shuts down. button1 performs the same restart without registering.
 */
using ClassSecurity;
using Echo;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace DataASPSytem
{
    /// <summary>
    /// RegistWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RegistWindow : Window
    {
        public RegistWindow()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process pro = new System.Diagnostics.Process();
            // BaseDirectory ends with a path separator, so plain concatenation yields the full
            // executable path.
            pro.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "DataASPSytem.exe";
            pro.StartInfo.UseShellExecute = false;
            // The new process is started before Shutdown, so it runs on independently while this
            // instance exits.
            pro.Start();
            System.Windows.Application.Current.Shutdown();
            this.Close();
        }
        private void btnRegist_Click(object sender, RoutedEventArgs e)
        {
            string ivStr = textBox1.Text;
            string sercurityCode = textBox2.Text;
            // The expected code is derived from whatever textBox1 holds at click time, not
            // recomputed from MachineCode, and the comparison is case-sensitive.
            string r2 = RegistCode(ivStr);
            if (r2 == sercurityCode)
            {
                List<string> list = new List<string>();
                list.Add("SystemRegistCode");
                List<string> contents = new List<string>();
                contents.Add(sercurityCode);
                // SetConfig pairs keys and values by position, so the one key matches the one
                // code.
                if (Common.SetConfig(list, contents))
                {
                    MessageBox.Show("System register succeeds!");
                    System.Diagnostics.Process pro = new System.Diagnostics.Process();
                    pro.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "DataASPSytem.exe";
                    pro.StartInfo.UseShellExecute = false;
                    pro.Start();
                    System.Windows.Application.Current.Shutdown();
                }
                else
                {
                    MessageBox.Show("System register fails!");
                }
            }
            else
            {
                MessageBox.Show("Register code is error, system register fails!");
            }
        }

        /// <summary>
        /// The code this machine must be registered with: "Admin" encrypted with the machine code
        /// as IV.
        /// </summary>
        public static string RegistCode(string ivStr)
        {
            Security sercurity = new Security();
            sercurity.IV = ivStr;
            sercurity.Key = "CHANGEME";
            return sercurity.Encrypt("Admin");
        }

        /// <summary>
        /// The machine code: the MAC address of the last IP-enabled adapter, each byte inverted, as
        /// hex.
        /// </summary>
        public static string MachineCode()
        {
            string macAddr = string.Empty;
            //(asp-Win32_NetworkAdapterConfiguration,net-NetworkAdapterConfiguration)可配置网络的管理属性
            System.Management.ManagementClass macClass = new System.Management.ManagementClass("Win32_NetworkAdapterConfiguration");
            //返回一组 ManagementObject 对象
            System.Management.ManagementObjectCollection macs = macClass.GetInstances();
            // When several adapters are IP-enabled, the last one enumerated wins; when none is,
            // macAddr stays empty.
            foreach (System.Management.ManagementObject mac in macs)
            {
                if (mac["IPEnabled"].ToString() == "True")
                {
                    macAddr = mac["MacAddress"].ToString();
                }
            }
            macAddr = macAddr.Replace(":", string.Empty);
            byte[] macBytes = EConvert.HexToBytes(macAddr);
            // The result is always six bytes. The loop fills as many bytes as HexToBytes returned,
            // so a shorter input leaves zeros at the end, and more than six would throw
            // IndexOutOfRangeException.
            byte[] macBytes2 = new byte[6];
            for (int i = 0; i < macBytes.Length; i++)
            {
                // Each byte is replaced by 255 minus its value, so 0x00 becomes 0xFF and 0x1A
                // becomes 0xE5.
                macBytes2[i] = (byte)(255-macBytes[i]);
            }
            string r = EConvert.ToHexString(macBytes2);
            // Any spaces in the hex text are removed, so the machine code is one unbroken string.
            return r.Replace(" ", "");
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // Filled on load, so the code the user reads is also the value btnRegist_Click feeds
            // to RegistCode.
            textBox1.Text = MachineCode();
        }
    }
}
