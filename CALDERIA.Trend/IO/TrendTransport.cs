using System;
using System.Collections.Generic;
using System.IO;

namespace CALDERIA.Trend.IO
{
    /// <summary>
    /// Writes requests to a stream resource and reads framed answers from it.
    /// </summary>
    public class TrendTransport : IDisposable
    {
        private readonly IStreamResource _streamResource;

        public TrendTransport(IStreamResource streamResource)
        {
            _streamResource = streamResource;
        }

        public IStreamResource StreamResource
        {
            get { return _streamResource; }
        }

        public virtual void Write(byte[] request)
        {
            _streamResource.Write(request, 0, request.Length);
        }

        /// <summary>
        /// Skips bytes up to the start code, then keeps bytes through the end code. A read that
        /// gets no byte in time throws as the resource does.
        /// </summary>
        public byte[] ReadFrame(byte startCode, byte endCode)
        {
            List<byte> frame = new List<byte>();
            byte[] one = new byte[1];
            while (true)
            {
                if (_streamResource.Read(one, 0, 1) == 0)
                    throw new IOException("The stream ended before the end code.");
                if (frame.Count == 0 && one[0] != startCode)
                    continue;
                frame.Add(one[0]);
                if (frame.Count > 1 && one[0] == endCode)
                    return frame.ToArray();
            }
        }

        public void Dispose()
        {
            _streamResource.Dispose();
        }
    }
}
