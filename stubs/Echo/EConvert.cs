// Stand-in for the maker's Echo.EConvert (not to be had here): hex text to bytes and back.
using System;
using System.Linq;

namespace Echo
{
    public static class EConvert
    {
        /// <summary>"0A1B" or "0A 1B" gives { 0x0A, 0x1B }.</summary>
        public static byte[] HexToBytes(string hex)
        {
            hex = hex.Replace(" ", string.Empty);
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return bytes;
        }

        /// <summary>Upper-case pairs separated by spaces: "0A 1B".</summary>
        public static string ToHexString(byte[] bytes)
        {
            return string.Join(" ", bytes.Select(b => b.ToString("X2")));
        }
    }
}
