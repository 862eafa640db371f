/*
 * Patient record that parses a raw acquisition frame into a DataCellCollection of evenly timed
 * samples and keeps the header's atmospheric pressure. Both parsers read a 15-byte header for
 * start time and pressure, then split the remaining bytes into 4-byte samples, each stored as its
 * own PatientAcquisitionData. InitializeUnique takes samples from byte 16 at 12-second spacing;
 * InitializeUniqueEx takes them from byte 32 at timeSlot seconds.
 */
using System;
using CALDERIA.Trend.Data;

namespace CALDERIA.Trend.Data
{
    public class PatientAcquisitionData : PatientDataWithDataCell<DataCellCollection>, IPatient, IDataCell
    {
        private byte _id = 0;
        private int _atmospress = 0;
        public byte ID
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// 大气压力，PaCO2计算要用    KPA，从网络上下来有可能是0
        /// </summary>
        public int AtmosPress
        {
            get { return _atmospress; }
            set { _atmospress = value; }
        }


        public PatientAcquisitionData() : base() { }
        /// <summary>
        /// 创建一个病人
        /// </summary>
        /// <param name="id">病人ID</param>
        /// <param name="data">病人数据</param>
        public PatientAcquisitionData(byte id, DataCellCollection data)
            : base()
        {
            this.ID = id;
            this.DataCellList = data;
        }

        /// <summary>
        /// The count is read and written through CellImpl, not taken from DataCellList.
        /// </summary>
        public int CellCount
        {
            get
            {
                return CellImpl.CellCount.Value;
            }
            set
            {
                this.CellImpl.CellCount = value;
            }
        }

        public override void InitializeUnique(byte[] frame)
        {
            byte[] unique = new byte[15];//病人唯一性表示，总共有15个字节
            Array.Copy(frame, unique, 15);

            // Byte 15 is skipped; a frame shorter than 16 bytes gives a negative length here and
            // throws.
            byte[] patientData = new byte[frame.Length - 16];
            Array.Copy(frame, 16, patientData, 0, frame.Length - 16);

            // Header bytes 4 to 9 are years after 2000, month, day, hour, minute and second;
            // out-of-range values make the DateTime constructor throw.
            DateTime dt = new DateTime(2000 + unique[4], unique[5], unique[6], unique[7], unique[8], unique[9]);
            // Big-endian 16-bit value: bytes 0x01 and 0x2C give 300.
            AtmosPress = unique[10] * 256 + unique[11];
            // Integer division drops a partial sample: 42 data bytes give 10 samples and 2 unread
            // bytes.
            DataCell[] da = new DataCell[patientData.Length / 4];
            for (int i = 0; i < (patientData.Length / 4); i++)
            {
                DataCell dc = new PatientAcquisitionData();
                // Sample 5 is stamped 60 seconds after the header time.
                dc.AcqTime = dt.AddSeconds(i * 12);

                dc.EtCO2 = patientData[i * 4];
                dc.RR = patientData[i * 4 + 1];
                // The low 7 bits of byte 2 give SpO2, e.g. 0xE2 gives 98; its top bit is PR's
                // bit 8, so 0xE2 and 70 give a PR of 326.
                dc.SPO2 = patientData[i * 4 + 2] & 0x7F;
                dc.PR = ((patientData[i * 4 + 2] & 0x80) << 1) + (patientData[i * 4 + 3]);

                da[i] = dc;
            }
            DataCellList = new DataCellCollection(da);
        }

        public override void InitializeUniqueEx(byte[] frame, int timeSlot)
        {
            byte[] unique = new byte[15];//病人唯一性表示，总共有15个字节
            Array.Copy(frame, unique, 15);

            // Samples start at byte 32 here, so frames shorter than 32 bytes throw.
            byte[] patientData = new byte[frame.Length - 32];
            Array.Copy(frame, 32, patientData, 0, frame.Length - 32);

            DateTime dt = new DateTime(2000 + unique[4], unique[5], unique[6], unique[7], unique[8], unique[9]);
            AtmosPress = unique[10] * 256 + unique[11];
            DataCell[] da = new DataCell[patientData.Length / 4];
            for (int i = 0; i < (patientData.Length / 4); i++)
            {
                DataCell dc = new PatientAcquisitionData();
                // With timeSlot 4, sample 3 is stamped 12 seconds after the header time; timeSlot
                // 0 gives every sample the same time.
                dc.AcqTime = dt.AddSeconds(i * timeSlot);

                dc.EtCO2 = patientData[i * 4];
                dc.RR = patientData[i * 4 + 1];
                dc.SPO2 = patientData[i * 4 + 2] & 0x7F;
                dc.PR = ((patientData[i * 4 + 2] & 0x80) << 1) + (patientData[i * 4 + 3]);

                da[i] = dc;
            }
            DataCellList = new DataCellCollection(da);
        }
    }
}
