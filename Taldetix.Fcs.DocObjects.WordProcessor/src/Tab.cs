using System;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Represents the settings for a tab stop within a tab definition in the document styles.
	/// </summary>
    public class Tab
    {
        #region Enums

        /// <summary>
        /// Defines different types of line symbol that form a tab leader.
        /// </summary>
        public enum LeadingSymbols
        {
            /// <summary>
            /// Zero is None, so a new tab has no leader.
            /// </summary>
            None = 0,
            Dots = 1,
            MiddleDots = 2,
            Hyphens = 3,
            Underline = 4,
            Thickline = 5,
            Equals = 6
        }

        /// <summary>
        /// Defines different types of tab stop alignment.
        /// </summary>
        public enum Alignments
        {
            /// <summary>
            /// Zero is Left, so a new tab stop is left-aligned.
            /// </summary>
            Left = 0,
            Center = 1,
            Right = 2,
            Decimal = 3,
            /// <summary>
            /// Clear marks a removal of an inherited tab stop at this position, not a visible stop.
            /// </summary>
            Clear = 4,
            Num = 5,
            Bar = 6
        }
        #endregion



		#region Private fields
        // Position of the tab stop
		private int position;
        // Line symbol that forms a tab leader
		private Tab.LeadingSymbols leading_symbol;
        // Tab stop alignment
		private Tab.Alignments alignment;

		#endregion

        /// <summary>
        /// Constructs a <b>Tab</b> object.
        /// </summary>
        public Tab() : base() { }

		#region Properties

		/// <summary>
		/// Gets or sets the position of the tab stop, in measurement units specified in a document.
		/// </summary>
		/// <value>An <b>int</b> representing the position of the tab stop.</value>
		public int Position
		{
			// No range check, so negative positions are stored as given.
			get { return this.position; }
			set { this.position = value; }
		}

		/// <summary>
		/// Gets or sets a line symbol that forms a tab leader.
		/// </summary>
        /// <value>One of the <see cref="LeadingSymbols"/> values.</value>
		public Tab.LeadingSymbols LeadingSymbol
		{
			get { return this.leading_symbol; }
			set { this.leading_symbol = value; }
		}

		/// <summary>
		/// Gets or sets tab stop alignment.
		/// </summary>
        /// <value>One of the <see cref="Alignments">Alignments</see> value.</value>
		public Tab.Alignments Alignment
		{
			get { return this.alignment; }
			set { this.alignment = value; }
		}
		#endregion
    }
}
