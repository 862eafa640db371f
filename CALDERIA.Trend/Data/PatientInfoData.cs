/*
 * Groups acquisition records for one device and patient type, keyed by patient ID string. The
 * constructor always sets DeviceID and PatientType, but stores the given record only when its cell
 * collection has at least one cell; otherwise the dictionary stays empty.
 */
using System.Collections.Generic;

namespace CALDERIA.Trend.Data
{
    public class PatientInfoData
    {
        public int DeviceID
        { get; set; }
        public byte PatientType
        { get; set; }
        public Dictionary<string, PatientAcquisitionData> DicPatientAcqData = new Dictionary<string, PatientAcquisitionData>();

       /// <summary>
        /// 构造函数，初始化数据到DicPatientAcqData
        /// </summary>
        /// <param name="deviceId">设备ID</param>
        /// <param name="patientId">病人ID</param>
        /// <param name="type">病人类型</param>
        /// <param name="patientAcqData">病人开始采集干节点到的数据</param>
        public PatientInfoData(int deviceId, string patientId, byte type, PatientAcquisitionData patientAcqData)
        {
            this.DeviceID = deviceId;
            this.PatientType = type;
            // A null record or a null DataCellList throws NullReferenceException here, before
            // anything is added.
            if (patientAcqData.DataCellList.CellCount > 0)//实数据，可以创建
            {
                if (!DicPatientAcqData.ContainsKey(patientId))
                {
                    this.DicPatientAcqData.Add(patientId, patientAcqData);
                }
                else
                {
                    foreach (DataCell dc in patientAcqData.DataCellList)
                    {
                        DicPatientAcqData[patientId].DataCellList.Add(dc);
                    }
                }
            }
        }
    }
}
