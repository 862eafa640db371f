/*
 * Lets the user choose serial port settings and saves them to configuration. The constructor fills
 * fixed lists of parity, stop bits, data bits and baud rates. On load, the combo boxes are bound
 * to those lists and to the port names present on the machine, and each box is preselected from
 * Common.serialInfo. On OK, the five box texts are passed through a SerialPortInfo and written
 * with Common.SetConfig. On success the window closes and asks its Main owner to refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DataASPSytem
{
    /// <summary>
    /// SerialPortSet.xaml 的交互逻辑
    /// </summary>
    public partial class SerialPortSet : Window
    {
        /// <summary>
        /// Each list is kept in a public field and also returned by a getter-only property that
        /// hands back that same instance. The constructor adds items through the property, and
        /// Window_Loaded binds the same objects.
        /// </summary>
        public BindingList<Parity> paritys = new BindingList<Parity>();
        public BindingList<Parity> Paritys { get { return paritys; } }

        public BindingList<StopBits> stopBits = new BindingList<StopBits>();
        public BindingList<StopBits> StopBitList { get { return stopBits; } }

        public BindingList<int> dataBits = new BindingList<int>();
        public BindingList<int> DataBits { get { return dataBits; } }

        public BindingList<int> baudRates = new BindingList<int>();
        public BindingList<int> BaudRates { get { return baudRates; } }

        public SerialPortSet()
        {
            InitializeComponent();
           

            //Parity
            Paritys.Add(System.IO.Ports.Parity.Even);
            Paritys.Add(System.IO.Ports.Parity.Mark);
            Paritys.Add(System.IO.Ports.Parity.None);
            Paritys.Add(System.IO.Ports.Parity.Odd);
            Paritys.Add(System.IO.Ports.Parity.Space);
            //StopBits
            StopBitList.Add(System.IO.Ports.StopBits.None);
            StopBitList.Add(System.IO.Ports.StopBits.One);
            StopBitList.Add(System.IO.Ports.StopBits.OnePointFive);
            StopBitList.Add(System.IO.Ports.StopBits.Two);
            //DataBits
            DataBits.Add(5);
            DataBits.Add(6);
            DataBits.Add(7);
            DataBits.Add(8);
            //BaudRates
            BaudRates.Add(9600);
            BaudRates.Add(14400);
            BaudRates.Add(19200);
            BaudRates.Add(38400);
            BaudRates.Add(56000);
            BaudRates.Add(76800);
            BaudRates.Add(115200);
        }

        private void btnCannel_Click(object sender, RoutedEventArgs e) => Close();

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            
            List<string> strport = new List<string>();
            // Only ports present when the window loads are offered, and the list is not rebuilt
            // while the window is open.
            strport.AddRange(System.IO.Ports.SerialPort.GetPortNames());
            comboBoxPort.ItemsSource = strport;

            comboBoxParityBit.ItemsSource = Paritys;
            comboBoxDataBit.ItemsSource = DataBits;
            comboBoxStopBit.ItemsSource = StopBitList;
            comboBoxBaudRate.ItemsSource=BaudRates;

            // The saved name is uppercased to match the entries from GetPortNames, such as "COM3".
            // If that port is absent, no item is selected and the box text stays empty.
            comboBoxPort.SelectedValue = Common.serialInfo.PortName.ToUpper();
            comboBoxParityBit.SelectedValue = Common.serialInfo.PortParity;
            comboBoxDataBit.SelectedValue = Common.serialInfo.DataBits;
            comboBoxStopBit.SelectedValue = Common.serialInfo.StopBit;
            comboBoxBaudRate.SelectedValue = Common.serialInfo.BaudRate;
        }
        private void btnSetOk_Click(object sender, RoutedEventArgs e)
        {
            // Text is the display text of each selection, such as "9600", "Even" or "One", so
            // every setting reaches SerialPortInfo as a string.
            string baudrate = comboBoxBaudRate.Text;
            string parity = comboBoxParityBit.Text;
            string stopbit = comboBoxStopBit.Text;
            string portName = comboBoxPort.Text;
            string databit = comboBoxDataBit.Text;

            // Apart from the port name, the values saved are those read back from this object, not
            // the raw box texts.
            var serialportinfo = new SerialPortInfo(portName, baudrate, databit, stopbit, parity);

            List<string> keys =new List<string>();
            // All five settings, as the settings object reads them, are passed to SetConfig.
            // Keys and values are paired by position, so both lists must stay the same length.
            keys.AddRange(new[] { "PortName", "BaudRate", "DataBit", "StopBit", "ParityBit" });
            // portName is stored exactly as the combo box showed it.
            List<string> values = new List<string>() { portName, serialportinfo.BaudRate.ToString(), serialportinfo.DataBits.ToString(), serialportinfo.StopBit.ToString(), serialportinfo.PortParity.ToString() };

            if (Common.SetConfig(keys, values))
            {
                MessageBox.Show("Serial Port Info setup succeed!");
                // Owner stays reachable after Close, so the refresh can still run after this
                // window has been closed.
                Close();
                if (this.Owner != null)
                {
                    ((Main)this.Owner).Refresh();
                }
            }
            else
                MessageBox.Show("Serial Port Info setup failed!");
        }
    }
}
