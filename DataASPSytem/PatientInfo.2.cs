/*
 * Plain data holder for one patient: text, numeric and time properties, each freely settable, with
 * no checks or defaults beyond the C# ones.
 */
using System;

namespace DataASPSytem
{
    public class PatientInfo
    {

        public string Name { get; set; }

        public int ID { get; set; }
        public int Age { get; set; }
        public string Sex { get; set; }

        public float Weight { get; set; }

        public float Hight { get; set; }

        public int Type { get; set; }

        public string RoomNum { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }



    }
}
