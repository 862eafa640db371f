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
        /// Builds port settings from text. Baud rate and data bits that are not numbers stay 9600
        /// and 8. Parity text that matches no case leaves PortParity at Parity.None, and a null
        /// parity string throws.
        /// </summary>
        public SerialPortInfo(string port, string baudrate, string databit, string stopbit, string paritybit)
        {
            this.PortName = port;
            int db;
            if (!int.TryParse(databit, out db)) db = 8;
            float sb = 1f;
            bool sbNumber = float.TryParse(stopbit, out sb);
            int br;
            if (!int.TryParse(baudrate, out br)) br = 9600;
            this.BaudRate = br;


            this.StopBit = (StopBits)(int)sb;

            // Stop bits are matched after formatting to one decimal: "1" gives "1.0" and One,
            // "1.5" gives OnePointFive, and "2" gives "2.0" and Two. Text that is no number is
            // matched by its name, ignoring case, as the stop-bit list shows it ("OnePointFive");
            // empty text keeps One. Any other value gives None.
            string sbt = sbNumber ? sb.ToString("f1") : (stopbit ?? string.Empty).ToLower();
            switch (sbt)
            {
                case "1.0":
                case "one":
                case "":
                    this.StopBit = StopBits.One;
                    break;
                case "1.5":
                case "onepointfive":
                    this.StopBit = StopBits.OnePointFive;
                    break;
                case "2.0":
                case "two":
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
                    this.PortParity = Parity.None;
                    break;
                case "odd":
                    this.PortParity = Parity.Odd;
                    break;
                case "even":
                    this.PortParity = Parity.Even;
                    break;
                case "mark":
                    this.PortParity = Parity.Mark;
                    break;
                case "space":
                    this.PortParity = Parity.Space;
                    break;
                default:
                    break;
            }


        }


        public string PortName { get; set; }
        public Parity PortParity { get; set; }
        public StopBits StopBit { get; set; }
        public int DataBits { get; set; }
        public int BaudRate { get; set; }
    }
}
