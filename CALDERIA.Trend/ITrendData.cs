/*
 * Trend message contract: start and end codes, full frame and protocol data unit, filled by
 * Initialize.
 */
namespace CALDERIA.Trend
{
    public interface ITrendData
    {
        byte StartCode { get; set; }

        byte[] MessageFrame { get; }

        byte[] ProtocolDataUnit { get; }

        byte EndCode { get; set; }

        void Initialize(byte[] frame);
    }
}
