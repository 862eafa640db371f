using System;
using CALDERIA.Trend.IO.SerPort;
using CALDERIA.Trend.Data;

namespace CALDERIA.Trend.Device
{
    /// <summary>An interface for serial trend readers.</summary>
    public interface ITrendSerialReader : ITrendReader, IDisposable
    {
        /// <summary>Gets the underlaying transport used for Serial communication.</summary>
        TrendSerialTransport Transport { get; }
    }
}
