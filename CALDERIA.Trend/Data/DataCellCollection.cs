/*
 * Keeps the samples in a list copied from the constructor's array, so later writes into that array
 * do not reach the collection. Add appends to the end. DataCellWorks builds a new array on each
 * call, so changing the returned array leaves the collection as it was.
 */
using System.Collections;
using System.Collections.Generic;

namespace CALDERIA.Trend.Data
{
    /// <summary>
    /// The samples of one patient, in the order they were added.
    /// </summary>
    public class DataCellCollection : IDataCellCollection, IEnumerable<DataCell>
    {
        private readonly List<DataCell> _cells;

        public DataCellCollection(DataCell[] cells)
        {
            _cells = new List<DataCell>(cells);
        }

        public DataCell[] DataCellWorks
        {
            get { return _cells.ToArray(); }
        }

        public int CellCount
        {
            get { return _cells.Count; }
        }

        public void Add(DataCell cell)
        {
            _cells.Add(cell);
        }

        public IEnumerator<DataCell> GetEnumerator()
        {
            return _cells.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
