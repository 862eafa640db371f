/*
 * Checks how SerialPortInfo turns configuration text into serial settings, and how
 * Common.SetConfig stores settings that Common then reports. The SetConfig test changes Common's
 * static state, so it writes known values back in a finally block.
 */
using System.Collections.Generic;
using System.IO.Ports;
using Xunit;

namespace DataASPSytem.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Stop-bit text is accepted as a number or as the enum name, and parity text in any letter
        /// case; unknown stop-bit text such as "3" or "x" yields StopBits.None.
        /// </summary>
        [Theory]
        [InlineData("1", "none", StopBits.One, Parity.None)]
        [InlineData("1.5", "ODD", StopBits.OnePointFive, Parity.Odd)]
        [InlineData("2", "Even", StopBits.Two, Parity.Even)]
        [InlineData("OnePointFive", "Even", StopBits.OnePointFive, Parity.Even)]
        [InlineData("3", "mark", StopBits.None, Parity.Mark)]
        [InlineData("x", "Space", StopBits.None, Parity.Space)]
        public void SerialPortInfoMatchesStopBitsAndParityText(string stopBit, string parity, StopBits stopBits, Parity expected)
        {
            SerialPortInfo info = new SerialPortInfo("COM3", "19200", "7", stopBit, parity);

            Assert.Equal(stopBits, info.StopBit);
            Assert.Equal(expected, info.PortParity);
            Assert.Equal(19200, info.BaudRate);
            Assert.Equal(7, info.DataBits);
        }

        [Fact]
        public void SerialPortInfoEmptyTextKeepsTheDefaults()
        {
            // Empty text keeps the defaults of 9600 baud, 8 data bits and one stop bit, unlike
            // unknown stop-bit text, which gives None; unknown parity text falls back to None.
            SerialPortInfo info = new SerialPortInfo("COM3", "", "", "", "odd-ish");

            Assert.Equal(Parity.None, info.PortParity);
            Assert.Equal(StopBits.One, info.StopBit);
            Assert.Equal(9600, info.BaudRate);
            Assert.Equal(8, info.DataBits);
        }

        [Fact]
        public void SetConfigWritesSettingsThatCommonThenGives()
        {
            List<string> keys = new List<string> { "HospitalName", "PortName", "BaudRate", "StopBit", "ParityBit" };
            // The serial entries are fixed values, not the ones in force before the test, so the
            // finally block leaves Common with these.
            List<string> before = new List<string> { Common.HospitalName, "COM1", "9600", "1", "None" };
            try
            {
                Assert.True(Common.SetConfig(keys, new List<string> { "General Hospital", "COM4", "19200", "2", "Even" }));

                SerialPortInfo info = Common.serialInfo;
                Assert.Equal("General Hospital", Common.HospitalName);
                Assert.Equal(new object[] { "COM4", 19200, StopBits.Two, Parity.Even }, new object[] { info.PortName, info.BaudRate, info.StopBit, info.PortParity });
                // Two keys with one value are refused with false, and the next assertion shows
                // that no key was applied, not even PortName.
                Assert.False(Common.SetConfig(new List<string> { "PortName", "BaudRate" }, new List<string> { "COM9" }));
                Assert.Equal("COM4", Common.serialInfo.PortName);
            }
            finally
            {
                Common.SetConfig(keys, before);
            }
        }
    }
}
