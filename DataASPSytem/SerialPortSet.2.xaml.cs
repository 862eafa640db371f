/*
 * Lets the user choose serial port settings in a dialog and saves them. The window's constructor
 * fills four bindable lists with the offered parity, stop bit, data bit and baud rate values. On
 * load, it binds these lists and the system's current port names to combo boxes and preselects the
 * values held in Common.serialInfo. On OK, the combo box texts go through SerialPortInfo's string
 * constructor to become typed values, which are written through Common.SetConfig as five parallel
 * name/value pairs. On success the dialog closes and calls Refresh on its owner, cast to Main.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using System.IO.Ports;

namespace DataASPSytem
{
    public class SerialPortInfo
    {
        public SerialPortInfo()
        {

        }
        /// <summary>
        /// Turns free text into typed settings and never fails on text it cannot parse. Data bits
        /// fall back to 8 and baud rate to 9600, so "abc" for baud gives 9600.
        /// </summary>
        public SerialPortInfo(string port,string baudrate,string databit,string stopbit, string paritybit)
        {
            PortName = port;
            int dBit;
            if (!int.TryParse(databit, out dBit)) dBit = 8;
            float sBit = 1;
            bool sBitNumber = float.TryParse(stopbit,out sBit);
            int bRate;
            if (!int.TryParse(baudrate, out bRate)) bRate = 9600;
            BaudRate = bRate;
            StopBit = (StopBits)sBit;
            // The stop-bit list gives names such as "OnePointFive"; empty text keeps One.
            string st = sBitNumber ? sBit.ToString("f1") : (stopbit ?? string.Empty).ToLower();
            // A numeric stop text is formatted to one decimal before matching, so "1.5" becomes
            // "1.5" and maps to OnePointFive, and "2" becomes "2.0" and maps to Two. Any text that
            // matches no case, including "None" or "3", gives StopBits.None.
            switch(st)
            {
                case "1.0":
                case "one":
                case "":
                    StopBit = StopBits.One;
                    break;
                case "1.5":
                case "onepointfive":
                    StopBit = StopBits.OnePointFive;
                    break;
                case "2.0":
                case "two":
                    StopBit = StopBits.Two;
                    break;
                default:
                    StopBit = StopBits.None;
                    break;
                     
            }
            DataBits = dBit;
            // Matching ignores case, so "EVEN" gives Parity.Even. Unmatched text leaves PortParity
            // at its default, which is Parity.None because that enum member is zero.
            st = paritybit.ToLower();
            switch(st)
            {
                case "none":
                    PortParity = Parity.None;
                    break;
                case "odd":
                    PortParity = Parity.Odd;
                    break;
                case "even":
                    PortParity = Parity.Even;
                    break;
                case "mark":
                    PortParity = Parity.Mark;
                    break;
                case "space":
                    PortParity = Parity.Space;
                    break;
            }
            
        }
        public string PortName { get; set; }
        public Parity PortParity { get; set; }
        public StopBits StopBit { get; set; }
        public int DataBits { get; set; }//4,5,6,7,8
        public int BaudRate { get; set; }
    }
    /// <summary>
    /// SerialPortSet.xaml 的交互逻辑
    /// </summary>
    public partial class SerialPortSet : Window
    {
        /// <summary>
        /// Each list is exposed both as a public field and as a getter property over the same
        /// instance. The combo boxes bind to the properties.
        /// </summary>
        public BindingList<Parity> paritys = new BindingList<Parity>();
        public BindingList<StopBits> stopBits = new BindingList<StopBits>();
        public BindingList<int> dataBits = new BindingList<int>();
        public BindingList<int> baudRates = new BindingList<int>();
        /// <summary>
        /// The lists are filled here, before Window_Loaded assigns them as ItemsSource, so the
        /// combo boxes open with every choice already present.
        /// </summary>
        public SerialPortSet()
        {
            InitializeComponent();
            Paritys.Add(Parity.Even);
            Paritys.Add(Parity.Mark);
            Paritys.Add(Parity.None);
            Paritys.Add(Parity.Odd);
            Paritys.Add(Parity.Space);

            StopBitList.Add(StopBits.None);
            StopBitList.Add(StopBits.One);
            StopBitList.Add(StopBits.OnePointFive);
            StopBitList.Add(StopBits.Two);

            DataBits.Add(5);
            DataBits.Add(6);
            DataBits.Add(7);
            DataBits.Add(8);

            BaudRates.Add(9600);
            BaudRates.Add(14400);
            BaudRates.Add(19200);
            BaudRates.Add(38400);
            BaudRates.Add(56000);
            BaudRates.Add(76800);
            BaudRates.Add(115200);
        }
        public BindingList<Parity> Paritys
        {
            get { return paritys; }
           
        }
        public BindingList<StopBits> StopBitList
        {
            get { return stopBits; }

        }
        public BindingList<int> DataBits
        {
            get { return dataBits; }

        }
        public BindingList<int> BaudRates
        {
            get { return baudRates; }

        }
        private void btnCannel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Port names are read fresh each time the window loads, so only ports present at that
        /// moment can be chosen.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            List<string> portList = new List<string>();
            portList.AddRange(System.IO.Ports.SerialPort.GetPortNames());
            comboBoxPort.ItemsSource = portList;
            comboBoxParityBit.ItemsSource = Paritys;
            comboBoxDataBit.ItemsSource = DataBits;
            comboBoxStopBit.ItemsSource = StopBitList;
            comboBoxBaudRate.ItemsSource = BaudRates;
            // Selection works by value equality with the list items. If the saved port name,
            // upper-cased, is not among the current ports, or a saved value is not in its list,
            // that combo box simply shows no selection.
            comboBoxPort.SelectedValue = Common.serialInfo.PortName.ToUpper();
            comboBoxParityBit.SelectedValue =Common.serialInfo.PortParity;
            comboBoxDataBit.SelectedValue = Common.serialInfo.DataBits;
            comboBoxStopBit.SelectedValue = Common.serialInfo.StopBit;
            comboBoxBaudRate.SelectedValue = Common.serialInfo.BaudRate;
            
        }

        /// <summary>
        /// Reads the displayed Text of each combo box rather than its SelectedValue. Enum items
        /// therefore arrive as their names, for example "OnePointFive".
        /// </summary>
        private void btnSetOk_Click(object sender, RoutedEventArgs e)
        {
            string baudRate = comboBoxBaudRate.Text;
            string parityBit = comboBoxParityBit.Text;
            string stopBit = comboBoxStopBit.Text;
            string portName = comboBoxPort.Text;
            string dataBit = comboBoxDataBit.Text;
            // Building SerialPortInfo here normalizes the texts before saving. The port name,
            // however, is stored as typed.
            SerialPortInfo port = new SerialPortInfo(portName, baudRate, dataBit, stopBit, parityBit);          
            List<string> contents = new List<string>();
            List<string> types = new List<string>();
            // Keys and values are matched by position, so the two arrays must keep the same order
            // and length.
            types.AddRange(new[] { "PortName", "BaudRate", "DataBit", "StopBit", "ParityBit" });
            // Enum values are saved by name, e.g. StopBits.OnePointFive as "OnePointFive". The
            // constructor's name cases read these names back.
            contents.AddRange(new[] { portName, port.BaudRate.ToString(), port.DataBits.ToString(), port.StopBit.ToString(), port.PortParity.ToString() });
            if(Common.SetConfig(types,contents))
            {
                MessageBox.Show("Serial Port Info setup succeed!");
                this.Close();
                // Refresh runs after Close so the owner reloads the newly saved settings. It is
                // skipped when the dialog was shown without an owner.
                if (this.Owner != null)
                {
                    ((Main)this.Owner).Refresh();
                }
            }
            else
            {
                MessageBox.Show("Serial Port Info setup failed!");
            }
        }
    }
}
