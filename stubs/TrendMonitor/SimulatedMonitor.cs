// Stand-in for the capnography monitor (a device, not rebuilt here). When the request 0x55 0xAA is
// written to it, it answers with one trend frame built from what its constructor is given:
// 0xFE, device id, patient id, patient type, year-2000, month, day, hour, minute, second,
// pressure (big-endian), four reserved bytes, 4 bytes a sample, 0xFF. A read with nothing to give
// waits ReadTimeout and throws TimeoutException, as a serial port does.
using System;
using System.Collections.Generic;
using System.Threading;
using CALDERIA.Trend;

namespace TrendMonitor
{
    public class SimulatedMonitor : IStreamResource
    {
        private readonly Queue<byte> _output = new Queue<byte>();
        private readonly byte[] _frame;

        /// <param name="samples">Each sample is EtCO2, RR, SpO2 (low 7 bits; the top bit is PR's bit 8) and PR's low 8 bits.</param>
        public SimulatedMonitor(byte deviceId, byte patientId, byte patientType, DateTime start, int pressure, params byte[][] samples)
        {
            List<byte> frame = new List<byte>
            {
                0xFE, deviceId, patientId, patientType,
                (byte)(start.Year - 2000), (byte)start.Month, (byte)start.Day,
                (byte)start.Hour, (byte)start.Minute, (byte)start.Second,
                (byte)(pressure >> 8), (byte)pressure, 0, 0, 0, 0
            };
            foreach (byte[] sample in samples)
                frame.AddRange(sample);
            frame.Add(0xFF);
            _frame = frame.ToArray();
            ReadTimeout = InfiniteTimeout;
            WriteTimeout = InfiniteTimeout;
        }

        public int InfiniteTimeout
        {
            get { return -1; }
        }

        public int ReadTimeout { get; set; }

        public int WriteTimeout { get; set; }

        public string Owner { get; set; }

        public void DiscardInBuffer()
        {
            _output.Clear();
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            if (_output.Count == 0)
            {
                if (ReadTimeout > 0)
                    Thread.Sleep(ReadTimeout);
                throw new TimeoutException("The operation has timed out.");
            }
            int n = 0;
            while (n < count && _output.Count > 0)
                buffer[offset + n++] = _output.Dequeue();
            return n;
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            if (count == 2 && buffer[offset] == 0x55 && buffer[offset + 1] == 0xAA)
            {
                foreach (byte b in _frame)
                    _output.Enqueue(b);
            }
        }

        public void Dispose()
        {
            _output.Clear();
        }
    }
}
