/*
 * Drives the trend path against a SimulatedMonitor: TrendSerialReader sends a request and returns
 * one raw frame through its TrendTransport, PatientDataCellFactory parses the frame into timed
 * samples, and PatientInfoData groups them by patient. Standard frames asserted here are a 0xFE
 * start, a 16-byte header, four bytes per sample and a 0xFF end.
 */
using System;
using System.Linq;
using CALDERIA.Trend.Data;
using CALDERIA.Trend.Device;
using CALDERIA.Trend.IO;
using TrendMonitor;
using Xunit;

namespace DataASPSytem.Tests
{
    public class TrendTests
    {
        private static readonly DateTime Start = new DateTime(2026, 12, 14, 10, 0, 0);
        private static readonly byte[] Request = { 0x55, 0xAA };

        private static byte[] ReadFrame(SimulatedMonitor monitor)
        {
            using (TrendSerialReader reader = new TrendSerialReader(monitor))
            {
                return reader.ReadTrendData(0xFE, 0xFF, Request);
            }
        }

        [Fact]
        public void FrameReadFromTheMonitorParsesIntoSamples()
        {
            // Device 3, patient 7 and type 1 come back as frame bytes 1 to 3, and 400 comes back
            // as the parsed AtmosPress.
            SimulatedMonitor monitor = new SimulatedMonitor(3, 7, 1, Start, 400,
                new byte[] { 38, 12, 0xE2, 70 }, new byte[] { 40, 14, 97, 72 }, new byte[] { 41, 15, 96, 75 });

            byte[] frame = ReadFrame(monitor);
            PatientAcquisitionData data = PatientDataCellFactory.CreatePatientDataCellAcq<PatientAcquisitionData>(frame);

            Assert.Equal(16 + 3 * 4 + 1, frame.Length);
            Assert.Equal(400, data.AtmosPress);
            DataCell[] cells = data.DataCellList.DataCellWorks;
            Assert.Equal(new[] { Start, Start.AddSeconds(12), Start.AddSeconds(24) }, cells.Select(c => c.AcqTime));
            // 0xE2 is 226: the expected SPO2 98 is its low seven bits and the PR 326 is 70 plus
            // 256, so the top bit of that byte is expected to extend PR.
            Assert.Equal(new float[] { 38, 12, 98, 326 }, new[] { cells[0].EtCO2, cells[0].RR, cells[0].SPO2, cells[0].PR });
            Assert.Equal(new float[] { 41, 15, 96, 75 }, new[] { cells[2].EtCO2, cells[2].RR, cells[2].SPO2, cells[2].PR });
        }

        [Fact]
        public void ExtendedFrameHasA32ByteHeaderAndTheGivenSpacing()
        {
            // An extended frame has 32 header bytes, two four-byte samples from index 32 and the
            // 0xFF end code at index 40.
            byte[] frame = new byte[32 + 8 + 1];
            new byte[] { 0xFE, 1, 2, 0, 26, 12, 14, 10, 0, 0, 0x01, 0x90 }.CopyTo(frame, 0);
            new byte[] { 30, 10, 95, 60, 31, 11, 0xE1, 61 }.CopyTo(frame, 32);
            frame[40] = 0xFF;

            // The 60 passed here sets the sample spacing, as the second timestamp shows; 0x01,
            // 0x90 at header bytes 10 and 11 make 400 high byte first, matching AtmosPress.
            PatientAcquisitionData data = PatientDataCellFactory.CreatePatientDataCellAcqEX<PatientAcquisitionData>(frame, 60);

            DataCell[] cells = data.DataCellList.DataCellWorks;
            Assert.Equal(new[] { Start, Start.AddSeconds(60) }, cells.Select(c => c.AcqTime));
            // By the same rule, 0xE1 gives SPO2 97 and PR 61 + 256 = 317.
            Assert.Equal(new float[] { 31, 11, 97, 317 }, new[] { cells[1].EtCO2, cells[1].RR, cells[1].SPO2, cells[1].PR });
            Assert.Equal(400, data.AtmosPress);
        }

        [Fact]
        public void NullOrShortFrameIsRefused()
        {
            Assert.Throws<ArgumentNullException>(() => PatientDataCellFactory.CreatePatientDataCellAcq<PatientAcquisitionData>(null));
            // Ten bytes cannot hold even the 16-byte standard header, so the factory is expected
            // to refuse them.
            Assert.Throws<ArgumentException>(() => PatientDataCellFactory.CreatePatientDataCellAcq<PatientAcquisitionData>(new byte[10]));
        }

        [Fact]
        public void PatientInfoKeepsOnlyAPatientWithSamples()
        {
            byte[] frame = ReadFrame(new SimulatedMonitor(3, 7, 1, Start, 400, new byte[] { 38, 12, 98, 70 }));
            byte[] empty = ReadFrame(new SimulatedMonitor(3, 8, 1, Start, 400));

            PatientInfoData info = new PatientInfoData(frame[1], frame[2].ToString(), frame[3],
                PatientDataCellFactory.CreatePatientDataCellAcq<PatientAcquisitionData>(frame));
            PatientInfoData none = new PatientInfoData(empty[1], empty[2].ToString(), empty[3],
                PatientDataCellFactory.CreatePatientDataCellAcq<PatientAcquisitionData>(empty));

            // The patient byte's decimal text, "7", is the only key, while the frame with no
            // samples adds no entry.
            Assert.Equal(new[] { "7" }, info.DicPatientAcqData.Keys);
            Assert.Equal(3, info.DeviceID);
            Assert.Equal(1, info.PatientType);
            Assert.Empty(none.DicPatientAcqData);
        }

        [Fact]
        public void TransportSkipsToTheStartCodeAndKeepsThroughTheEndCode()
        {
            SimulatedMonitor monitor = new SimulatedMonitor(3, 7, 1, Start, 400, new byte[] { 38, 12, 98, 70 });
            // Two requests and three discarded bytes leave the input partway into the monitor's
            // output, so ReadFrame must skip ahead to the next 0xFE.
            monitor.Write(Request, 0, Request.Length);
            monitor.Write(Request, 0, Request.Length);
            monitor.Read(new byte[3], 0, 3);

            byte[] frame = new TrendTransport(monitor).ReadFrame(0xFE, 0xFF);

            Assert.Equal(new byte[] { 0xFE, 3, 7, 1 }, frame.Take(4));
            Assert.Equal(16 + 4 + 1, frame.Length);
            Assert.Equal(0xFF, frame[frame.Length - 1]);
        }

        [Fact]
        public void ReaderDropsStaleInputAndTimesOutWithNoAnswer()
        {
            // The 20 ms timeout keeps the failing reads short; the request written first leaves
            // stale input that ReadTrendData is expected to drop, returning one 21-byte frame.
            SimulatedMonitor monitor = new SimulatedMonitor(3, 7, 1, Start, 400, new byte[] { 38, 12, 98, 70 }) { ReadTimeout = 20 };
            monitor.Write(Request, 0, Request.Length);

            using (TrendSerialReader reader = new TrendSerialReader(monitor))
            {
                Assert.Equal(16 + 4 + 1, reader.ReadTrendData(0xFE, 0xFF, Request).Length);
                Assert.Throws<TimeoutException>(() => reader.Transport.ReadFrame(0xFE, 0xFF));
                // A request other than Request is expected to get no reply, so the read times out.
                Assert.Throws<TimeoutException>(() => reader.ReadTrendData(0xFE, 0xFF, new byte[] { 0x00 }));
            }
        }
    }
}
