/*
 * Base for patient records whose cell collection is stored in the inherited CellImpl's CellData
 * and exposed as the typed DataCellList.
 */
using System;
using CALDERIA.Trend.Data;

namespace CALDERIA.Trend.Data
{
    public abstract class PatientDataWithDataCell<TData> : DataCell
        where TData : IDataCellCollection
    {
        public PatientDataWithDataCell()
            : base()
        { }
        public PatientDataWithDataCell(DateTime acqTime, float etCO2, float rr, float sPO2, float pr)
            : base(acqTime, etCO2, rr, sPO2, pr)
        { }

        public TData DataCellList
        {
            get
            {
                // The cast throws if CellData holds a collection of another type.
                return (TData)this.CellImpl.CellData;
            }
            set
            {
                this.CellImpl.CellData = value;
            }
        }
    }
}
