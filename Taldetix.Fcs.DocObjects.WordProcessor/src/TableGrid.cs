using System.Collections.Generic;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    /// <summary>
    /// Represents a grid of row and column information for the associated table.
    /// </summary>
    public class TableGrid
    {
        /// <summary>
        /// The widths of the columns in the grid.
        /// </summary>
        /// <remarks>
        /// Each entry in the list represents the width of each column, in measurement units
        /// specified in a document.
        /// </remarks>
        public List<int> ColumnWidths;

        /// <summary>
        /// Constructs a TableGrid object.
        /// </summary>
        public TableGrid()
        {
            // Created in the constructor, but the field is public and writable, so callers can
            // still set it to null. The list order is the column order, left to right.
            ColumnWidths = new List<int>();
        }
    }
}
