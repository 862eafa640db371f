namespace CALDERIA.Trend.Message
{
    /// <summary>Represents a trend data segment collection message.</summary>
    public interface ITrendDataCollection
    {
        /// <summary>Gets segments as network bytes.</summary>
        byte[] NetworkBytes { get; }

        /// <summary>Gets the number of bytes needed to hold the collection.</summary>
        byte ByteCount { get; }
    }
}
