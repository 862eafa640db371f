/*
 * Wraps a System.IO.Ports.SerialPort as the IStreamResource that the trend transport writes to and
 * reads from. Timeouts, reads, writes, discarding the input buffer and disposal all go straight to
 * the port.
 */
using System.IO.Ports;

namespace CALDERIA.Trend.IO.SerPort
{
    /// <summary>A serial port as a stream resource.</summary>
    public class SerialPortAdapter : IStreamResource
    {
        private readonly SerialPort _serialPort;

        public SerialPortAdapter(SerialPort serialPort)
        {
            _serialPort = serialPort;
        }

        public int InfiniteTimeout
        {
            // SerialPort.InfiniteTimeout is -1, the timeout value that makes a read or write wait
            // without limit.
            get { return SerialPort.InfiniteTimeout; }
        }

        public int ReadTimeout
        {
            get { return _serialPort.ReadTimeout; }
            set { _serialPort.ReadTimeout = value; }
        }

        public int WriteTimeout
        {
            get { return _serialPort.WriteTimeout; }
            set { _serialPort.WriteTimeout = value; }
        }

        /// <summary>
        /// Stored only in this adapter; the port never sees it.
        /// </summary>
        public string Owner { get; set; }

        public void DiscardInBuffer()
        {
            _serialPort.DiscardInBuffer();
        }

        /// <summary>
        /// Returns the number of bytes actually read, which can be fewer than count.
        /// TrendTransport.ReadFrame asks for one byte at a time.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            return _serialPort.Read(buffer, offset, count);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            _serialPort.Write(buffer, offset, count);
        }

        public void Dispose()
        {
            _serialPort.Dispose();
        }
    }
}
