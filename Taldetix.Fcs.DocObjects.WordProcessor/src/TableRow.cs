using System;
using System.Runtime.InteropServices;

using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Specifies a single row within a table.
	/// </summary>
	public class TableRow : ModifierElement
	{
		#region Private fields
		private TableRowDefinition format;
		private int revAuthorID;
		/// <summary>
		/// Defaults to DateTime.MinValue until a revision time is set.
		/// </summary>
		private DateTime revISODate;
		/// <summary>
		/// Kept separate from RowFormatting so the formatting before the revision can be written
		/// back out next to the current one.
		/// </summary>
		private TableRowDefinition formatOld;
		#endregion

		/// <summary>
		/// Constructs a TableRow object.
		/// </summary>
		/// <param name="bStart">True if the table element is starting, 
		/// false if the table element if ending.</param>
		public TableRow([MarshalAs(UnmanagedType.U1)] bool bStart)
			: base(DocElementTypes.WPtableRow, bStart)
		{
		}

		#region Properties
		/// <summary>
		/// Gets or sets the formatting and layout properties for a single table row.
		/// </summary>
		/// <value>A <see cref="TableRowDefinition"/> object representing the formatting
		/// and layout properties for a single table row.</value>
		public TableRowDefinition RowFormatting
		{
			get { return this.format; }
			set { this.format = value; }
		}

		/// <summary>
		/// Gets or sets the identification number for a table row revision.
		/// </summary>
		/// <value>An integer representing the identification number for the particular
		/// table row revision.
		/// </value>
		public int RevisionAuthor
		{
			get { return this.revAuthorID; }
			set { this.revAuthorID = value; }
		}

		/// <summary>
		/// Gets or sets the date and time when the table row was revised.
		/// </summary>
		/// <value>A <see cref="DateTime"/> representing the date and time when the table
		/// row was revised.</value>
		public DateTime ChangeTime
		{
			get { return this.revISODate; }
			set { this.revISODate = value; }
		}

		/// <summary>
		/// Gets or sets the formatting and layout properties for a single table row
		/// before it has been revised.
		/// </summary>
		/// <value>A <see cref="TableRowDefinition"/> object representing the formatting
		/// and layout properties for a single table row before it has been revised.</value>
		public TableRowDefinition OldFormatting
		{
			get { return this.formatOld; }
			set { this.formatOld = value; }
		}
		#endregion
	}
}
