/*
 * Read-only view of a collection's DataCell array and its count.
 */
using CALDERIA.Trend.Data;

namespace CALDERIA.Trend.Data
{
    public interface IDataCellCollection
    {
        DataCell[] DataCellWorks
        { get; }

        int CellCount
        { get; }
    }
}
