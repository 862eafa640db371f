using System;
using CALDERIA.Trend;
using CALDERIA.Trend.IO;
using CALDERIA.Trend.Data;

namespace CALDERIA.Trend.Device
{
    /// <summary>An interface for trend readers.</summary>
    public interface ITrendReader : IDisposable
    {
        /// <summary>Gets the underlaying transport used for communication.</summary>
        TrendTransport Transport { get; }

        /// <summary>
        /// Reads one frame bounded by the given start and end codes, sending the given code bytes.
        /// </summary>
        byte[] ReadTrendData(byte startCode, byte endCode, byte[] code);
    }
}
