using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// This class contains methods for working with table properties.
	/// </summary>
	public class TableProperties : IApplyable
	{
		#region Private fields
		private string table_style;
		private BorderDefinition borders;
		private CellFormatting cell_formatting;
        private FCSFormatting format;
        #endregion

        /// <summary>
        /// The indent of the table.
        /// </summary>
        public OptionalValue<int> Indent;

        /// <summary>
        /// Constructs a <b>TableProperties</b> object.
        /// </summary>
        public TableProperties()
        {
        }

        /// <summary>
        /// Apply the settings from another table defintion. 
        /// </summary>
        /// <param name="otherObject">The other table defintion.</param>
        public override void Apply(IApplyable otherObject)
        {
            // An object of another type or a null makes the as-cast give null, and the method does
            // nothing.
            TableProperties otherTable = otherObject as TableProperties;
            if (otherTable != null)
            {
                // Only a non-empty style overrides this one. For example, applying "" or null
                // keeps the current TableStyle.
                if (otherTable.TableStyle != null && otherTable.TableStyle.Length > 0)
                {
                    this.TableStyle = otherTable.TableStyle;
                }
            }
        }

        /// <summary>
        /// Apply the default settings from another table defintion. 
        /// </summary>
        /// <param name="defaultValues">The other table defintion.</param>
        public override void ApplyDefault(IApplyable defaultValues)
        {
            TableProperties otherTable = defaultValues as TableProperties;
            if (otherTable != null)
            {
                // The default is copied only when this style is empty, so values that were set
                // explicitly win over defaults.
                if (this.TableStyle == null || this.TableStyle.Length == 0)
                {
                    // Copied even when the default is itself null or empty, which leaves this
                    // style empty.
                    this.TableStyle = otherTable.TableStyle;
                }
            }
        }

        /// <summary>
        /// Construct a new, empty TableProperties defintion.
        /// </summary>
        /// <returns>A new TableProperties defintion.</returns>
        public override IApplyable Construct()
        {
            // Returns a fresh object with every field unset, including a default Indent.
            TableProperties newObject = new TableProperties();

            return newObject;
        }

		#region Properties
		/// <summary>
		/// Gets or sets the style applied to the table.
		/// </summary>
		/// <value>The name of the style applied to the table.</value>
		public string TableStyle
		{
			get { return this.table_style; }
			set { this.table_style = value; }
		}

		/// <summary>
		/// Gets or sets the borders applied to the table.
		/// </summary>
		/// <value>A <see cref="BorderDefinition">BorderDefinition</see>
		/// object specifying borders applied to the table.</value>
		public BorderDefinition TableBorders
		{
			get { return this.borders; }
			set { this.borders = value; }
		}

		/// <summary>
		/// Gets or sets the shading applied to the table cells.
		/// </summary>
		/// <value>A <see cref="CellFormatting"/> object specifying the shading
		/// applied to the table cells.</value>
		public CellFormatting CellFormatting
		{
			get { return this.cell_formatting; }
			set { this.cell_formatting = value; }
		}

		/// <summary>
		/// Gets or sets the table formatting properties.
		/// </summary>
		/// <value>A <see cref="Taldetix.Fcs.DocObjects.WordProcessor.FCSFormatting">
		/// FCSFormatting</see> object representing remaining formatting of the table.</value>
		public FCSFormatting TableFormatting
		{
			get { return this.format; }
			set { this.format = value; }
		}
		#endregion
	}
}
