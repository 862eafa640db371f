using System;
using System.IO.Ports;

namespace DataASPSytem
{
    public class SerialPortInfo
    {
        public SerialPortInfo()
        {


        }

        /// <summary>
        /// Builds port settings from text. Parity text that matches no case leaves PortPrity at
        /// Parity.None, and a null parity string throws.
        /// </summary>
        public SerialPortInfo(string port, string baudrate, string databit, string stopbit, string paritybit)
        {
            this.PortName = port;
            int db = 8;
            int.TryParse(databit, out db);
            float sb = 1f;
            float.TryParse(stopbit, out sb);
            int br = 9600;
            int.TryParse(baudrate, out br);
            this.BaudRate = br;


            this.StopBit = (StopBits)(int)sb;

            // Stop bits are matched after formatting to one decimal: "1" gives "1.0" and One,
            // "1.5" gives OnePointFive, and "2" gives "2.0" and Two. Any other value gives None.
            string sbt = sb.ToString("f1");
            switch (sbt)
            {
                case "1.0":
                    this.StopBit = StopBits.One;
                    break;
                case "1.5":
                    this.StopBit = StopBits.OnePointFive;
                    break;
                case "2.0":
                    this.StopBit = StopBits.Two;
                    break;
                default:
                    this.StopBit = StopBits.None;
                    break;
            }
            this.DataBits = db;
            // Parity text is matched ignoring case, so "Odd" and "ODD" both give Parity.Odd.
            sbt = paritybit.ToLower();
            switch (sbt)
            {
                case "none":
                    this.PortPrity = Parity.None;
                    break;
                case "odd":
                    this.PortPrity = Parity.Odd;
                    break;
                case "even":
                    this.PortPrity = Parity.Even;
                    break;
                case "mark":
                    this.PortPrity = Parity.Mark;
                    break;
                case "space":
                    this.PortPrity = Parity.Space;
                    break;
                default:
                    break;
            }


        }


        public string PortName { get; set; }
        public Parity PortPrity { get; set; }
        public StopBits StopBit { get; set; }
        public int DataBits { get; set; }
        public int BaudRate { get; set; }
    }
}
