namespace CALDERIA.Trend.IO.SerPort
{
    /// <summary>
    /// The serial kind of transport: whatever is left in the input buffer is dropped before a
    /// request, so the answer read is the one to that request.
    /// </summary>
    public class TrendSerialTransport : TrendTransport
    {
        public TrendSerialTransport(IStreamResource streamResource)
            : base(streamResource)
        { }

        public override void Write(byte[] request)
        {
            StreamResource.DiscardInBuffer();
            base.Write(request);
        }
    }
}
