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
            pro.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "DataASPSytem.exe";
            pro.StartInfo.UseShellExecute = false;
            pro.Start();
            System.Windows.Application.Current.Shutdown();
            this.Close();
        }
        private void btnRegist_Click(object sender, RoutedEventArgs e)
        {
            string ivStr = textBox1.Text;
            string sercurityCode = textBox2.Text;
            Security sercurity = new Security();
            sercurity.IV = ivStr;
            sercurity.Key = "CHANGEME";
            string r2 = sercurity.Encrypt("Admin");
            if (r2 == sercurityCode)
            {
                List<string> list = new List<string>();
                list.Add("SystemRegistCode");
                List<string> contents = new List<string>();
                contents.Add(sercurityCode);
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

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            string macAddr = string.Empty;
            //(asp-Win32_NetworkAdapterConfiguration,net-NetworkAdapterConfiguration)可配置网络的管理属性
            System.Management.ManagementClass macClass = new System.Management.ManagementClass("Win32_NetworkAdapterConfiguration");
            //返回一组 ManagementObject 对象
            System.Management.ManagementObjectCollection macs = macClass.GetInstances();
            foreach (System.Management.ManagementObject mac in macs)
            {
                if (mac["IPEnabled"].ToString() == "True")
                {
                    macAddr = mac["MacAddress"].ToString();
                }
            }
            macAddr = macAddr.Replace(":", string.Empty);
            Security sercurity = new Security();
            byte[] macBytes = EConvert.HexToBytes(macAddr);
            byte[] macBytes2 = new byte[6];
            for (int i = 0; i < macBytes.Length; i++)
            {
                macBytes2[i] = (byte)(255-macBytes[i]);
            }
            string r = EConvert.ToHexString(macBytes2);
            sercurity.IV = r;
            textBox1.Text = r.Replace(" ", "");
        }
    }
}
