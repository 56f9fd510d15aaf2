using System.Collections;

namespace UnitySheetsDataTypes
{
    /// <summary>
    /// What every sheet offers over its rows: the row at an index, the row with an id (null for a
    /// missing or empty id), Length, and enumeration that skips empty slots.
    /// </summary>
    public abstract class Sheet<T> : IEnumerable where T : class
    {
        protected abstract T[] rows { get; }

        /// <summary>
        /// The column the string indexer looks a row up by.
        /// </summary>
        protected abstract string idOf(T row);

        public virtual int Length { get { return rows.Length; } }

        public T this[int index] { get { return rows[index]; } }

        public T this[string id]
        {
            get
            {
                if (string.IsNullOrEmpty(id))
                    return null;
                foreach (T row in rows)
                {
                    if (row != null && idOf(row) == id)
                        return row;
                }
                return null;
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (T row in rows)
            {
                if (row != null)
                    yield return row;
            }
        }
    }
}
