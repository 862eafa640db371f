using System;

namespace CALDERIA.Trend
{
    /// <summary>Represents a stream resource.</summary>
    public interface IStreamResource : IDisposable
    {
        /// <summary>Gets the infinite timeout value (-1).</summary>
        int InfiniteTimeout { get; }

        /// <summary>Number of milliseconds to wait for a read operation to complete.</summary>
        int ReadTimeout { get; set; }

        /// <summary>Number of milliseconds to wait for a write operation to complete.</summary>
        int WriteTimeout { get; set; }

        /// <summary>Gets or sets an owner to the resource.</summary>
        string Owner { get; set; }

        /// <summary>Discards data from the input buffer.</summary>
        void DiscardInBuffer();

        /// <summary>Reads a sequence of bytes from the current stream, and advances the position.</summary>
        int Read(byte[] buffer, int offset, int count);

        /// <summary>Writes a sequence of bytes to the current stream, and advances the current position.</summary>
        void Write(byte[] buffer, int offset, int count);
    }
}
