/*
 * Holds one sample of five values (acquisition time, EtCO2, RR, SPO2 and PR) in a DataCellImpl the
 * cell owns, and every property reads and writes through that object. Initialize and InitializeEx
 * run the impl's own Initialize on the frame before calling the derived class's abstract hook.
 */
using System;

namespace CALDERIA.Trend.Data
{
    /// <summary>
    /// One sample whose values live in the DataCellImpl it wraps. Initialize and InitializeEx
    /// check the frame through CellImpl, then leave the parsing to the derived class.
    /// </summary>
    public abstract class DataCell : IDataCell
    {
        /// <summary>
        /// Created with the cell and never replaced. Values given to the constructor and values set
        /// by Initialize therefore land in the same object.
        /// </summary>
        private readonly DataCellImpl _cellImpl = new DataCellImpl();

        protected DataCell()
        { }

        /// <summary>
        /// Each value goes through its property setter into the impl. No frame is involved, so the
        /// impl's Initialize never runs on this path.
        /// </summary>
        protected DataCell(DateTime acqTime, float etCO2, float rr, float sPO2, float pr)
        {
            AcqTime = acqTime;
            EtCO2 = etCO2;
            RR = rr;
            SPO2 = sPO2;
            PR = pr;
        }

        protected DataCellImpl CellImpl
        {
            get { return _cellImpl; }
        }

        public DateTime AcqTime
        {
            get { return _cellImpl.AcqTime; }
            set { _cellImpl.AcqTime = value; }
        }

        public float EtCO2
        {
            get { return _cellImpl.EtCO2; }
            set { _cellImpl.EtCO2 = value; }
        }

        public float RR
        {
            get { return _cellImpl.RR; }
            set { _cellImpl.RR = value; }
        }

        public float SPO2
        {
            get { return _cellImpl.SPO2; }
            set { _cellImpl.SPO2 = value; }
        }

        public float PR
        {
            get { return _cellImpl.PR; }
            set { _cellImpl.PR = value; }
        }

        public void Initialize(byte[] frame)
        {
            _cellImpl.Initialize(frame);
            InitializeUnique(frame);
        }

        /// <summary>
        /// Only the hook receives timeSlot. The impl's Initialize is given the frame alone, exactly
        /// as in Initialize.
        /// </summary>
        public void InitializeEx(byte[] frame, int timeSlot)
        {
            _cellImpl.Initialize(frame);
            InitializeUniqueEx(frame, timeSlot);
        }

        public abstract void InitializeUnique(byte[] frame);

        public abstract void InitializeUniqueEx(byte[] frame, int timeSlot);
    }
}
