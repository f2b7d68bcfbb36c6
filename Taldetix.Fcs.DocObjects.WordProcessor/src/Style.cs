using System;
using System.Runtime.InteropServices;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Represents a style definition within a document.
	/// </summary>
	public class Style
	{
		#region Enums

		/// <summary>
		/// Defines style visibility.
		/// </summary>
		public enum StyleVisibility
		{
			/// <summary>
			/// Zero is Visible, so styles are visible unless a filter marks them otherwise.
			/// </summary>
			Visible = 0,
			SemiHidden = 1,
			Hidden = 2
		}

		/// <summary>
		/// Defines type of a style.
		/// </summary>
		public enum StyleTypes
		{
			/// <summary>
			/// Zero is Paragraph, so a new Style counts as a paragraph style by default.
			/// </summary>
			Paragraph = 0,
			Character = 1,
			Section = 2,
			Table = 3,
			TableRow = 4
		}

		/// <summary>
		/// Defines email special style type.
		/// </summary>
		public enum EmailSpecialStyles
		{
			None = 0,
			Personal = 1,
			Compose = 2,
			Reply = 3
		}
		#endregion

		#region Private fields
		private Style.StyleTypes type;
		private bool additive_character_style;
		/// <summary>
		/// The string IDs below and the integer indexes further down describe the same links;
		/// nothing here keeps the two in sync.
		/// </summary>
		private string parent_style_id;
		private string next_paragraph_style_id;
		private bool auto_update;
		private Style.StyleVisibility visibility;
		private string linked_style_id;
		private bool locked;
		private int rev_seq_id;
		private string name;
		private Style.EmailSpecialStyles email_style_type;
		private string id;
		private bool is_default;
		/// <summary>
		/// The index fields default to zero, which cannot be told apart from a real index 0, so
		/// callers must know whether they were set.
		/// </summary>
		private int style_index;
		private int parent_index;
		private int next_paragraph_index;
		private int linked_style_index;
		private int ui_priority;
		/// <summary>
		/// Stays null until assigned; readers must null-check it.
		/// </summary>
		private FCSFormatting formatting;
		/// <summary>
		/// Only meaningful for table-type styles; other style types leave it null unless a caller
		/// sets it.
		/// </summary>
		private TableProperties table_properties;
		#endregion

		/// <summary>
		/// Constructs a Style object.
		/// </summary>
		public Style() : base() { }

		#region Properties

		/// <summary>
		/// Gets or sets the type of a style.
		/// </summary>
		/// <value>One of the <see cref="StyleTypes"/> values.</value>
		public Style.StyleTypes Type
		{
			get { return this.type; }
			set { this.type = value; }
		}

		/// <summary>
		/// Gets or sets the flag affecting characters in a document to which the style applies.
		/// </summary>
		/// <value>True if this style is an additive character style, false otherwise.</value>
		public bool AdditiveCharacterStyle
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.additive_character_style; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.additive_character_style = value; }
		}

		/// <summary>
		/// Gets or sets the ID of the parent style.
		/// </summary>
		/// <value>A string containing the ID of the parent style.</value>
		public string ParentStyleId
		{
			get { return this.parent_style_id; }
			set { this.parent_style_id = value; }
		}

		/// <summary>
		/// Gets or sets the ID of the style to apply to a new paragraph when a new
		/// paragraph is added to the document. 
		/// </summary>
		/// <value>A string containing the ID of the next paragraph style.</value>
		public string NextParagraphStyleId
		{
			get { return this.next_paragraph_style_id; }
			set { this.next_paragraph_style_id = value; }
		}

		/// <summary>
		/// Gets or sets the flag determining whether or not the style will be automatically
		/// updated. 
		/// </summary>
		/// <value>True if the style is automatically updated, false otherwise.</value>
		public bool AutoUpdate
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.auto_update; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.auto_update = value; }
		}

		/// <summary>
		/// Gets or sets style visibility.
		/// </summary>
		/// <value>One of the <see cref="StyleVisibility"/> values.</value>
		public Style.StyleVisibility Visibility
		{
			get { return this.visibility; }
			set { this.visibility = value; }
		}

		/// <summary>
		/// Gets or sets the ID of a character style that is linked to this paragraph style.
		/// </summary>
		/// <value>A string containing the ID of a linked style.</value>
		public string LinkedStyleId
		{
			get { return this.linked_style_id; }
			set { this.linked_style_id = value; }
		}

		/// <summary>
		/// Gets or sets the flag determining whether or not it is more difficult to change
		/// certain properties of the style. 
		/// </summary>
		/// <value>True if changing style properties is more difficult than normal, false otherwise.</value>
		public bool Locked
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.locked; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.locked = value; }
		}

		/// <summary>
		/// Gets or sets the revision sequence ID. 
		/// </summary>
		/// <value>An integer representing the revision sequence ID.</value>
		public int RevisionSequenceId
		{
			get { return this.rev_seq_id; }
			set { this.rev_seq_id = value; }
		}

		/// <summary>
		/// Gets or sets the name of the style used in a style prompt. 
		/// </summary>
		/// <value>A string containing the best style match.</value>
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// Gets or sets the e-mail special style type (e.g. compose, reply). 
		/// </summary>
		/// <value>One of the <see cref="EmailSpecialStyles"/> values.</value>
		public Style.EmailSpecialStyles EmailStyleType
		{
			get { return this.email_style_type; }
			set { this.email_style_type = value; }
		}

		/// <summary>
		/// Gets or sets the unique ID of a style that is defined in another document
		/// to be mapped to this style.
		/// </summary>
		/// <value>A string containing the ID of the best match in another document.</value>
		public string Id
		{
			get { return this.id; }
			set { this.id = value; }
		}

		/// <summary>
		/// Gets or sets the flag determining whether or not the style will create a run
		/// or paragraph if a character or paragraph style is applied to a text that
		/// has no basic formatting. 
		/// </summary>
		/// <value>True if the style will create a run or a paragraph, false otherwise.</value>
		public bool Default
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.is_default; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.is_default = value; }
		}

		/// <summary>
		/// Gets or sets the style index.
		/// </summary>
		/// <value>An integer representing the style index.</value>
		public int StyleIndex
		{
			get { return this.style_index; }
			set { this.style_index = value; }
		}

		/// <summary>
		/// Gets or sets the parent style index.
		/// </summary>
		/// <value>An integer representing the parent style index.</value>
		public int ParentStyleIndex
		{
			get { return this.parent_index; }
			set { this.parent_index = value; }
		}

		/// <summary>
		/// Gets or sets the paragraph index.
		/// </summary>
		/// <value>An integer representing the paragraph index.</value>
		public int NextParagraphStyleIndex
		{
			get { return this.next_paragraph_index; }
			set { this.next_paragraph_index = value; }
		}

		/// <summary>
		/// Gets or sets the linked style index.
		/// </summary>
		/// <value>An integer representing the linked style index.</value>
		public int LinkedStyleIndex
		{
			get { return this.linked_style_index; }
			set { this.linked_style_index = value; }
		}

		/// <summary>
		/// Gets or sets sorting order utilized in setting up the style's position
		/// in a style gallery.
		/// </summary>
		/// <value>An integer representing the UI priority of the style.</value>
		public int UIPriority
		{
			get { return this.ui_priority; }
			set { this.ui_priority = value; }
		}

		/// <summary>
		/// Gets or sets formatting of the style.
		/// </summary>
		/// <value>A <see cref="Taldetix.Fcs.DocObjects.WordProcessor.FCSFormatting"/> object containing
		/// style formatting.</value>
		public FCSFormatting FCSFormatting
		{
			get { return this.formatting; }
			set { this.formatting = value; }
		}

		/// <summary>
		/// Gets or sets table properties.
		/// </summary>
		/// <value>A <see cref="TableProperties"/> object containing table properties.</value>
		public TableProperties TableProperties
		{
			get { return this.table_properties; }
			set { this.table_properties = value; }
		}
		#endregion
	}
}
