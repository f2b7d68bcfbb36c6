using System;
using System.Runtime.InteropServices;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Represents a single item in <see cref="ShapeProperties"/>. 
	/// </summary>
	public class ShapeProperty
	{
		#region Enums

		/// <summary>
		/// Defines different types of alignment.
        ///</summary>
		public enum VAlignment
		{
			NotSet = 0,
			Top = 1,
			Center = 2,
			Bottom = 3,
			Inside = 4,
			Outside = 5
		}

		/// <summary>
		/// Defines different types of relative position.
		/// </summary>
		public enum VRelativePosition
		{
			Margin = 0,
			Page = 1,
			Paragraph = 2,
			Line = 3
		}
		/// <summary>
		/// Defines different types of alignment.
		/// </summary>
		public enum HAlignment
		{
			NotSet = 0,
			Left = 1,
			Center = 2,
			Right = 3,
			Inside = 4,
			Outside = 5
		}

		/// <summary>
		/// Defines different types of relative position.
		/// </summary>
		public enum HRelativePosition
		{
			Margin = 0,
			Page = 1,
			Column = 2,
			Character = 3
		}

		/// <summary>
		/// The numeric values are stable identifiers; reordering or inserting members changes the
		/// meaning of stored values.
		/// </summary>
		public enum PropertyType
		{
			AllowOverlap = 0,
			AnchorText = 1,
			BehindDocument = 2,
			ChangePage = 3,
			Cxk = 4,
			DyTextBottom = 5,
			DxTextLeft = 6,
			DxTextRight = 7,
			DyTextTop = 8,
			FitShapeToText = 9,
			FlipH = 10,
			FlipV = 11,
			GroupBottom = 12,
			GroupLeft = 13,
			GroupRight = 14,
			GroupTop = 15,
			LayoutInCell = 16,
			LockAspectRatio = 17,
			LockPosition = 18,
			LockRotation = 19,
			LockText = 20,
			NoFillHitTest = 21,
			PctHeight = 22,
			PctHorizPos = 23,
			PctVertPos = 24,
			PctWidth = 25,
			PosH = 26,
			PosRelH = 27,
			PosRelV = 28,
			PosV = 29,
			PreferRelativeResize = 30,
			PseudoInline = 31,
			ShapeWrap = 32,
			SizeRelH = 33,
			SizeRelV = 34,
			ThreeDOK = 35,
			UseShapeAnchor = 36,
			WrapText = 37,
			ZIndex = 38,
			LockSize = 39,
			Locked = 40
		}
	
		#endregion

		#region Private fields

		// Type of the property
		private ShapeProperty.PropertyType dataType;
		// Value of the property
		private PropertyData dataValue;

		#endregion

		/// <summary>
		/// Empty constructor.
		/// </summary>
		private ShapeProperty() { }

		/// <summary>
		/// Constructs a ShapeProperty with specified type and value.
		/// </summary>
		/// <param name="new_type">The type of the property.</param>
		/// <param name="in_value">The value of the property.</param>
		public ShapeProperty(PropertyType new_type, int in_value)
		{
			// Only iData is set here, so bData stays false; the type decides which field a reader
			// should use.
			dataType = new_type;
			PropertyData tmpData = new PropertyData();
			dataValue = tmpData;
			dataValue.iData = in_value;
		}

		/// <summary>
		/// Constructs a ShapeProperty with specified type and value.
		/// </summary>
		/// <param name="new_type">The type of the property.</param>
		/// <param name="in_value">The value of the property.</param>
		public ShapeProperty(PropertyType new_type, [MarshalAs(UnmanagedType.U1)] bool in_value)
		{
			// Only bData is set here, so iData stays zero for boolean properties.
			dataType = new_type;
			PropertyData tmpData = new PropertyData();
			dataValue = tmpData;
			dataValue.bData = in_value;
		}


		#region Properties

		/// <summary>
		/// Gets the type of the shape property.
		/// </summary>
		/// <value>One of the <see cref="ShapeProperty.PropertyType"/> values.</value>
		public PropertyType Type
		{
			get { return dataType; }
		}

		/// <summary>
		/// Gets the value of the shape property.
		/// </summary>
		/// <value>A <see cref="PropertyData"/> object containing the value of the shape property.</value>
		public PropertyData Data
		{
			get { return this.dataValue; }
		}
		#endregion

		#region Private properties

		/// <summary>
		/// Private wrappers over the same fields; they give no outside access, so a property's type
		/// and value are fixed once it is built.
		/// </summary>
		private ShapeProperty.PropertyType m_dataType
		{
			get { return this.dataType; }
			set { this.dataType = value; }
		}

		private PropertyData m_dataValue
		{
			get { return this.dataValue; }
			set { this.dataValue = value; }
		}

		#endregion

	}
}
