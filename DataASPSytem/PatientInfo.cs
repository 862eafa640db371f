using System;

namespace DataASPSytem
{
    /// <summary>
    /// Plain holder for one patient record. ID is the PID as an int, and StartTime and EndTime
    /// bound the recorded data. Weight and Hight carry no unit here.
    /// </summary>
    public class PatientInfo
    {
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// PID
        /// </summary>
        public int    ID { get; set; }

        /// <summary>
        /// 年龄
        /// </summary>
        public int    Age { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }

        /// <summary>
        /// 重量
        /// </summary>
        public float  Weight { get; set; }

        /// <summary>
        /// 身高
        /// </summary>
        public float  Hight { get; set; }

        /// <summary>
        /// 监护仪类型
        /// </summary>
        public int    Type { get; set; }

        /// <summary>
        /// 病房号
        /// </summary>
        public string RoomNum { get; set; }

        /// <summary>
        /// 数据起始时间
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// 数据结束时间
        /// </summary>
        public DateTime EndTime { get; set; }
    }
}
