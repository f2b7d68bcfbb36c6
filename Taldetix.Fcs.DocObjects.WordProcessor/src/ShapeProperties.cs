using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	#region Complementary classes

	/// <summary>
	/// This class contains methods for working with shape properties.
	/// </summary>
	public class ShapeProperties
	{
		#region Enums

		/// <summary>
		/// Defines what part of the document a position can be relative to.
		/// </summary>
		public enum PositionalReferences
		{
			/// <summary>Not set.</summary>
			NotSet = 0,
			/// <summary>The position is relative to page boundaries.</summary>
			Page = 1,
			/// <summary>The position is relative to page margins.</summary>
			Margin = 2,
			/// <summary>The position is relative to column boundaries.</summary>
			Column = 3,
			/// <summary>The position is relative to paragraph boundaries.</summary>
			Paragraph = 4
		}

		/// <summary>
		/// Defines possible position settings of the shape within the document.
		/// </summary>
		public enum PositionType
		{
			/// <summary>Not set.</summary>
			NotSet = 0,
			/// <summary>The shape is in the position directly after the previous element
			/// in the level/parent group.</summary>
			Static = 1,
			/// <summary>The shape is positioned such that the exact location of the shape will always be calculated
			/// from the offset values of <b>LeftPosition</b>, <b>TopPosition</b>, <b>RightPosition</b>,
			/// <b>BottomPosition</b>, <b>HorizontalReferencePoint</b>, <b>VerticalReferencePoint</b></summary>
			Absolute = 2,
			/// <summary>The shape is positioned such that the exact location of the shape is relative to
			/// some other element in the parent group.</summary>
			Relative = 3
		}

		/// <summary>
		/// Defines units of measurement used inside RTF.
		/// </summary>
		public enum RtfMeasurementUnits
		{
			/// <summary>Twips.</summary>
			Twips = 0,
			/// <summary>EMU.</summary>
			EMU = 1,
			/// <summary>Int.</summary>
			Int = 2
		}

		/// <summary>
		/// Defines whether text should wrap on the left, right or either side
		/// around the drawn object.
		/// </summary>
		public enum WrappingSides
		{
			/// <summary>Both.</summary>
			Both = 0,
			/// <summary>Left.</summary>
			Left = 1,
			/// <summary>Right.</summary>
			Right = 2,
			/// <summary>Largest.</summary>
			Largest = 3
		}

		
		/// <summary>
		/// Defines types of wrapping that can be applies, specifying how the other text and
		/// paragraphs in the document will be 'filled around' the image.
		/// </summary>
		public enum WrappingTypes
		{
			/// <summary>Not set.</summary>
			NotSet = 0,
			/// <summary>The drawing should not have any wrapping around the bounding box.
			/// The bounding box will exist on top of any document text or elements within the document.</summary>
			NoneTxInFront = 1,
			/// <summary>The drawing should not have any wrapping around the bounding box.
			/// The bounding box will behind the document text.</summary>
			NoneTxBehind = 2,
			/// <summary>Text will wrap on the top and bottom of the drawing, but not on the left or right.</summary>
			TopAndBottom = 3,
			/// <summary>Text will wrap around the bounding box of the drawing.</summary>
			Around = 4,
			/// <summary>All text in the document that occurs near the drawing, will be wrapped along the boundary
			/// of the drawing (including all of the drawings transparent regions).</summary>
			TightlyAround = 5,
			/// <summary>All text in the document that occurs near the drawing, will be wrapped along the boundary
			/// of the drawing (including any transparent regions bounded by the outer edge of the drawing).</summary>
			Through = 6,
			/// <summary>The drawing sits in the line of text like a character.</summary>
			Inline = 7
		}

		/// <summary>
		/// Values of the AnchorText shape property (where text is anchored in a text box).
		/// </summary>
		public enum AnchorText
		{
			Top = 0,
			Middle = 1,
			Bottom = 2,
			TopCenter = 3,
			MiddleCenter = 4,
			BottomCenter = 5
		}

		/// <summary>
		/// Values of the SizeRelH shape property (what a percentage width is relative to).
		/// </summary>
		public enum WidthRelativeTo
		{
			Margin = 0,
			Page = 1,
			LeftMarginArea = 2,
			RightMarginArea = 3,
			InnerMarginArea = 4,
			OuterMarginArea = 5
		}

		/// <summary>
		/// Values of the SizeRelV shape property (what a percentage height is relative to).
		/// </summary>
		public enum HeightRelativeTo
		{
			Margin = 0,
			Page = 1,
			TopMarginArea = 2,
			BottomMarginArea = 3,
			InnerMarginArea = 4,
			OuterMarginArea = 5
		}

		/// <summary>
		/// Values of the WrapText shape property.
		/// </summary>
		public enum Wrap
		{
			Square = 0,
			None = 2
		}

	
		#endregion

		#region Private fields

		/// <summary>
		/// A plain field; the class does not enforce that IDs are unique across shapes.
		/// </summary>
		private int unique_id;
		private string shape_type;
		/// <summary>
		/// Kept apart from Shape.FcsType; nothing here keeps the two in agreement.
		/// </summary>
		private bool is_shape_group;
		private bool is_textbox;
		/// <summary>
		/// The four positions are stored independently, so nothing ensures that left is not greater
		/// than right or that top is not greater than bottom.
		/// </summary>
		private int left_pos;
		private int right_pos;
		private int top_pos;
		private int bottom_pos;
		/// <summary>
		/// The positions above are meaningful as offsets only when this is Absolute; the reference
		/// points below give their origin.
		/// </summary>
		private ShapeProperties.PositionType element_pos;
		private ShapeProperties.PositionalReferences h_pos_ref;
		private ShapeProperties.PositionalReferences v_pos_ref;
		/// <summary>
		/// Zero is NotSet, which differs from every real wrapping choice; compare it with
		/// WrappingSides, where zero means Both.
		/// </summary>
		private ShapeProperties.WrappingTypes wrap_type;
		/// <summary>
		/// Zero is Both, so a new object already reports wrapping on both sides without anything
		/// being set.
		/// </summary>
		private ShapeProperties.WrappingSides wrap_sides;
		/// <summary>
		/// Stored apart from WrappingType, so this flag and NoneTxBehind can disagree unless
		/// callers set both.
		/// </summary>
		private bool behind_text;
		private bool lock_anchor;
		private string style_description;
		private string wrap_coords;
		/// <summary>
		/// Created once in the constructor and exposed only through a getter, so Items is never
		/// null, but it can hold duplicate property types.
		/// </summary>
		private Collection<ShapeProperty> m_Properties;

		#endregion

		/// <summary>
		/// Constructs an empty ShapeProperties.
		/// </summary>
		public ShapeProperties() : base()
		{
			// Must run before any use of Items; the getter hands out this same instance, so
			// callers add items to it directly.
			m_Properties = new Collection<ShapeProperty>();
		}

		#region Properties

		/// <summary>
		/// Gets or sets a unique ID for the shape. 
		/// </summary>
		/// <value>An integer representing the unique ID of the shape.</value>
		public int UniqueId
		{
			get { return this.unique_id; }
			set { this.unique_id = value; }
		}

		/// <summary>
		/// Gets or sets the value that defines what kind of shape, e.g. rounded rectangle, cloud, banner, sun, heart, etc.
		/// </summary>
		/// <value>A string defining the shape.</value>
		public string ShapeType
		{
			get { return this.shape_type; }
			set { this.shape_type = value; }
		}

		/// <summary>
		/// Gets or sets the value specifying whether this drawing is a shape group or not.
		/// </summary>
		/// <value>True of this shape is a group shape.</value>
		public bool IsShapeGroup
		{
			// U1 marshals the bool as a single byte for native callers instead of the default
			// four-byte form.
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.is_shape_group; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.is_shape_group = value; }
		}

		/// <summary>
		/// Gets or sets the value specifying whether this drawing is a textbox or not.
		/// </summary>
		/// <value>True if this drawing is a textbox.</value>
		public bool IsTextBox
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.is_textbox; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.is_textbox = value; }
		}

		/// <summary>
		/// Gets or sets the computed left position.
		/// </summary>
		/// <value>The left positions of a shape.</value>
		public int LeftPosition
		{
			get { return this.left_pos; }
			set { this.left_pos = value; }
		}

		/// <summary>
		/// Gets or sets the computed right position.
		/// </summary>
		/// <value>The right positions of a shape.</value>
		public int RightPosition
		{
			get { return this.right_pos; }
			set { this.right_pos = value; }
		}

		/// <summary>
		/// Gets or sets the computed top position.
		/// </summary>
		/// <value>The top positions of a shape.</value>
		public int TopPosition
		{
			get { return this.top_pos; }
			set { this.top_pos = value; }
		}

		/// <summary>
		/// Gets or sets the computed bottom position.
		/// </summary>
		/// <value>The bottom positions of a shape.</value>
		public int BottomPosition
		{
			get { return this.bottom_pos; }
			set { this.bottom_pos = value; }
		}

		/// <summary>
		/// Gets or sets the setting of the shape within the document.
		/// </summary>
		/// <value>One of the <see cref="ShapeProperties.PositionType">PositionType</see> values.</value>
		public ShapeProperties.PositionType ElementPosition
		{
			get { return this.element_pos; }
			set { this.element_pos = value; }
		}

		/// <summary>
		/// Gets or sets the horizontal reference point.
		/// </summary>
		/// <value>One of the <see cref="ShapeProperties.PositionalReferences">PositionalReferences</see> values.</value>
		public ShapeProperties.PositionalReferences HorizontalReferencePoint
		{
			get { return this.h_pos_ref; }
			set { this.h_pos_ref = value; }
		}

		/// <summary>
		/// Gets or sets the vertical reference point.
		/// </summary>
		/// <value>One of the <see cref="ShapeProperties.PositionalReferences">PositionalReferences</see> values.</value>
		public ShapeProperties.PositionalReferences VerticalReferencePoint
		{
			get { return this.v_pos_ref; }
			set { this.v_pos_ref = value; }
		}

		/// <summary>
		/// Gets or sets the types of wrapping, specifying how the text and
		/// elements in the document will be 'filled around' the drawing.
		/// </summary>
		/// <value>One of the <see cref="ShapeProperties.WrappingTypes">WrappingTypes</see> values.</value>
		public ShapeProperties.WrappingTypes WrappingType
		{
			get { return this.wrap_type; }
			set { this.wrap_type = value; }
		}

		/// <summary>
		/// Gets or sets whether text should wrap on the left, right or both sides around the drawn object.
		/// </summary>
		/// <value>One of the <see cref="ShapeProperties.WrappingSides">WrappingSides</see> values.</value>
		public ShapeProperties.WrappingSides WrappingSide
		{
			get { return this.wrap_sides; }
			set { this.wrap_sides = value; }
		}

		/// <summary>
		/// Gets or sets the value specifying whether the shape should be displayed behind the document text.
		/// </summary>
		/// <value>True if the shape should be displayed below the text.</value>
		public bool ShapeBelowText
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.behind_text; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.behind_text = value; }
		}

		/// <summary>
		/// Gets or sets the value specifying whether the locks apply to the anchor, and prevent the
		/// anchor from being moved.
		/// </summary>
		/// <value>True if the shape anchor is locked.</value>
		public bool LockAnchor
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.lock_anchor; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.lock_anchor = value; }
		}

		/// <summary>
		/// Gets or sets formatting for the shape, e.g. the style in CSS style.
		/// </summary>
		/// <value>A string of formatting data for the shape.</value>
		public string StyleDescription
		{
			get { return this.style_description; }
			set { this.style_description = value; }
		}

		/// <summary>
		/// Gets or sets the coordinates of the outline wrap into a string that is to be
		/// used for wrapping around the drawn object.
		/// </summary>
		/// <value>The coordinates of a 'polygon' to be used when calculating how text wraps
		/// around an object.</value>
		public string WrapCoords
		{
			get { return this.wrap_coords; }
			set { this.wrap_coords = value; }
		}

		/// <summary>
		/// Gets the collection of properties of the shape.
		/// </summary>
		/// <value>A collection of <see cref="ShapeProperty"/> items.</value>
		public Collection<ShapeProperty> Items
		{
			// No setter, so callers cannot replace the list; they can only change its contents.
			get { return this.m_Properties; }
		}

		#endregion

	}

	#endregion
}
