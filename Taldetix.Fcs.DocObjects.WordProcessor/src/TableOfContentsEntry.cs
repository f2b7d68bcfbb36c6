using System.Runtime.InteropServices;

using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    /// <summary>
    /// Represents a table of contents or index entry.
    /// </summary>
    public class TableOfContentsEntry : ModifierElement
    {
		#region Private fields
        // No page number
        private bool no_page_number;
        // Which table of contents or index includes the entry
        private int table_level;
        // Table number identifier
        private int table_number;
		#endregion

        /// <summary>
        /// Constructs a <b>TableOfContentsEntry</b> object.
        /// </summary>
        /// <param name="bStart">True if the table of contents entry is starting, 
        /// false if the table of contents entry if ending.</param>
        public TableOfContentsEntry([MarshalAs(UnmanagedType.U1)] bool bStart) : base(DocElementTypes.WPtableOfContentsEntry, bStart) { }

        #region Properties
        /// <summary>
        /// Gets or sets the value specifying whether the page number is not included.
        /// </summary>
        /// <value>True if the page number is not to be included, false otherwise.</value>
        public bool NoPageNumber
        {
            // U1 marshals the flag as a single byte for native callers.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.no_page_number; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this.no_page_number = value; }
        }

        /// <summary>
        /// Gets or sets the table of contents or index that includes the entry.
        /// </summary>
        /// <value>An integer representing the level of the table this entry belongs to.</value>
        public int Level
        {
            // Defaults to zero; no range is enforced here.
            get { return this.table_level; }
            set { this.table_level = value; }
        }

        /// <summary>
        /// Gets or sets the table number identifier.
        /// </summary>
        /// <value>An integer representing the table number identifier.</value>
        public int TableNumber
        {
            // Defaults to zero; used together with Level to pick out an entry's table.
            get { return this.table_number; }
            set { this.table_number = value; }
        }
        #endregion
     }
}
