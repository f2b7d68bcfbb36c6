using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Represents a drawing element, such as the <see cref="Shape.FcsShapeType">basic shape</see>, 
	/// <see cref="Textbox"/>, <see cref="Picture"/> in a document.
	/// </summary>
	public class Shape : DocElement
	{
		#region Enums
		/// <summary>
		/// Defines a set of FCS shape types.
		/// </summary>
		public enum FcsShapeType
		{
			NotSet = 0,
			Pict = 1,
			ShapeGroup = 2,
			ShapeType = 3,
			Shape = 4,
			Textbox = 5
		}

		/// <summary>
		/// Defines types of shape group. 
		/// </summary>
		public enum GroupingType
		{
			NotSet = 0,
			BullsEye = 1,
			Canvas = 2,
			Cycle = 3,
			OrgChart = 4,
			Radial = 5,
			Stacked = 6,
			Venn = 7
		}

		/// <summary>
		/// Defines the type of text wrapping.
		/// </summary>
		public enum W10WrapTypes
		{
			/// <summary>Not set.</summary>
			NotSet = 0,
			/// <summary>Text wrapping the around the shape in a rectangle manner.</summary>
			Square = 1
		}
		#endregion

		#region Private fields
		/// <summary>
		/// Defaults to NotSet (zero) until a filter assigns a type, because the constructor sets no
		/// fields.
		/// </summary>
		private FcsShapeType fcs_shape_type;
		/// <summary>
		/// Holds a value only when the shape is a group; for other shape types it stays at NotSet
		/// unless a caller sets it.
		/// </summary>
		private GroupingType grouping_type;
		/// <summary>
		/// Stores the reference as given, so two shapes can share one referenced Shape instance and
		/// edits to it are seen through both.
		/// </summary>
		private Shape ref_shape;
		private Path path_data;
		private Stroke stroke_data;
		private TextBoxContent textbox_content;
		private string style_description;
		private string coordinate_space;
		private string lock_str;
		private string ext_data;
		/// <summary>
		/// Zero means NotSet, so a new shape reports no text wrapping until a filter sets Square.
		/// </summary>
		private W10WrapTypes w10_w_type;
		/// <summary>
		/// Stays null until assigned; callers must check it before reading layout data from the
		/// shape.
		/// </summary>
		private ShapeProperties props;
		#endregion

		/// <summary>
		/// Constructs a Shape object.
		/// </summary>
		public Shape() : base(DocElementTypes.WPshape, false, true, false) { }

		/// <summary>
		/// Constructs the start (true) or end (false) marker of a shape.
		/// </summary>
		public Shape(bool isTraceable) : base(DocElementTypes.WPshape, false, isTraceable, !isTraceable) { }

		#region Properties
		/// <summary>
		/// Gets or sets the FCS type of the shape e.g., Textbox.
		/// </summary>
		/// <value>One of the<see cref="Shape.FcsShapeType"/> values.</value>
		public FcsShapeType FcsType
		{
			// Plain storage with no validation, so any integer cast to FcsShapeType is accepted.
			get { return this.fcs_shape_type; }
			set { this.fcs_shape_type = value; }
		}

		/// <summary>
		/// Gets or sets the type of grouping used to represent the shape group.
		/// Valid only if <see cref="FcsType"/> = <see cref="FcsShapeType">ShapeGroup</see>.
		/// </summary>
		/// <value>One of the <see cref="Shape.GroupingType">GroupingType</see> values.</value>
		public GroupingType EditAs
		{
			// Not tied to FcsType, so setting a grouping type on a shape that is not a group is
			// not rejected here.
			get { return this.grouping_type; }
			set { this.grouping_type = value; }
		}

		/// <summary>
		/// Gets or sets the reference shape.
		/// </summary>
		/// <value>A <see cref="Shape"/> that references an original shape.</value>
		public Shape RefShape
		{
			get { return this.ref_shape; }
			set { this.ref_shape = value; }
		}

		/// <summary>
		/// Gets or sets the polygon data.
		/// </summary>
		/// <value>A <see cref="Path"/> defining the properties of a polygon shape.</value>
		public Path PathData
		{
			get { return this.path_data; }
			set { this.path_data = value; }
		}

		/// <summary>
		/// Gets or sets the border properties.
		/// </summary>
		/// <value>A <see cref="Stroke"/> that specifies the border outlining the shape.</value>
		public Stroke StrokeData
		{
			get { return this.stroke_data; }
			set { this.stroke_data = value; }
		}

		/// <summary>
		/// Gets or sets the contents of the shape.
		/// </summary>
		/// <value>A <see cref="TextBoxContent"/> containing contents of a Textbox shape.</value>
		public TextBoxContent Content
		{
			get { return this.textbox_content; }
			set { this.textbox_content = value; }
		}

		/// <summary>
		/// Gets or sets the format and style of the shape.
		/// </summary>
		/// <value>A string defining the look and style of the shape.</value>
		public string StyleDescription
		{
			get { return this.style_description; }
			set { this.style_description = value; }
		}

		/// <summary>
		/// Gets or sets the coordinate space.
		/// </summary>
		/// <value>A string representing the coordinate space.</value>
		public string CoordinateSpace
		{
			get { return this.coordinate_space; }
			set { this.coordinate_space = value; }
		}

		/// <summary>
		/// Gets or sets the locking properties of the shape.
		/// </summary>
		/// <value>A string representing locking information.</value>
		public string Lock
		{
			get { return this.lock_str; }
			set { this.lock_str = value; }
		}

		/// <summary>
		/// Gets or sets the supplemental data.
		/// </summary>
		/// <value>A string containing supplemental data.</value>
		public string Ext
		{
			get { return this.ext_data; }
			set { this.ext_data = value; }
		}

		/// <summary>
		/// Gets or sets the type of text wrapping around the shape.
		/// </summary>
		/// <value>One of the <see cref="Shape.W10WrapTypes">W10WrapTypes</see> values.</value>
		public W10WrapTypes W10WrapType
		{
			get { return this.w10_w_type; }
			set { this.w10_w_type = value; }
		}

		/// <summary>
		/// Gets or sets the properties of the shape.
		/// </summary>
		/// <value>A <see cref="ShapeProperties"/> object containing the properties of the shape.</value>
		public ShapeProperties Properties
		{
			get { return this.props; }
			set { this.props = value; }
		}
		#endregion
	}
}
