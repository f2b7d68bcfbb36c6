using System.Runtime.InteropServices;

using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Specifies a single cell within a table.
	/// </summary>
	public class TableCell : ModifierElement
	{
		#region Private fields
		private CellFormatting format;
        #endregion

        /// <summary>
        /// Constructs a TableCell object.
        /// </summary>
        /// <param name="bStart">True if the table cell is starting, 
        /// false if the table cell if ending.</param>
        public TableCell([MarshalAs(UnmanagedType.U1)] bool bStart) : base(DocElementTypes.WPtableCell, bStart)
        {
            // Created up front so CellFormatting is not null on a new cell; the setter can still
            // store null.
            CellFormatting = new CellFormatting();
        }

		#region Properties
		/// <summary>
		/// Gets or sets the cell formatting and layout properties.
		/// </summary>
		/// <value>A <see cref="Taldetix.Fcs.DocObjects.WordProcessor.CellFormatting">CellFormatting</see>
		/// object representing the cell formatting and layout properties.</value>
		public CellFormatting CellFormatting
		{
			get { return this.format; }
			set { this.format = value; }
		}
		#endregion
	}
}
