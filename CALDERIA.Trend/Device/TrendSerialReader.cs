using System.IO.Ports;
using CALDERIA.Trend.IO;
using CALDERIA.Trend.IO.SerPort;

namespace CALDERIA.Trend.Device
{
    /// <summary>Reads trend frames from the monitor over a serial line.</summary>
    public class TrendSerialReader : ITrendSerialReader
    {
        private readonly TrendSerialTransport _transport;

        public TrendSerialReader(SerialPort serialPort)
            : this(new SerialPortAdapter(serialPort))
        { }

        public TrendSerialReader(IStreamResource streamResource)
        {
            _transport = new TrendSerialTransport(streamResource);
        }

        public TrendSerialTransport Transport
        {
            get { return _transport; }
        }

        TrendTransport ITrendReader.Transport
        {
            get { return _transport; }
        }

        /// <summary>
        /// Writes the code bytes, then returns the answer from start code through end code.
        /// </summary>
        public byte[] ReadTrendData(byte startCode, byte endCode, byte[] code)
        {
            _transport.Write(code);
            return _transport.ReadFrame(startCode, endCode);
        }

        public void Dispose()
        {
            _transport.Dispose();
        }
    }
}
