/*
 * Plain holder for one sample's acquisition time and four readings, plus a cell collection and two
 * nullable counts. Initialize throws ArgumentNullException for a null frame and sets no property.
 */
using System;
using CALDERIA.Trend.Data;

namespace CALDERIA.Trend.Data
{
    public class DataCellImpl
    {
        public DateTime AcqTime
        { get; set; }

        public float EtCO2
        { get; set; }
        public float RR
        { get; set; }

        public float SPO2
        { get; set; }
        public float PR
        { get; set; }

        public IDataCellCollection CellData
        { get; set; }

        public int? CellCount
        { get; set; }

        public int? NumberOfCells
        { get; set; }

        public void Initialize(byte[] frame)
        {
            if (frame == null)
                throw new ArgumentNullException("frame", "Argument frame cannot be null.");
        }
    }
}
