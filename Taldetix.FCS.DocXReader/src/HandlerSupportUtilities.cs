/*
 * Static helpers that turn parsed word-processing properties into resolved values: colours from
 * hex strings and theme entries, unstyled borders and empty cell margins filled from a style, and
 * shape style, coordinate and inset strings turned into ShapeProperties fields and ShapeProperty
 * items. Each colour is resolved in two steps, UpdateColorDefinitionRGB first and
 * ResolveThemeColorData second, so a matching theme entry overrides the literal hex value. Shape
 * style text goes from ResolveShapeStyleString to ResolveParameter, which sends each "name:value"
 * pair to a Resolve* helper, with lengths converted by ResolvePosition. The shape helpers only
 * append to shapeProps.Items, so a repeated key adds a repeated item. The class keeps no state
 * between calls.
 */
using System;
using System.Globalization;

using Taldetix.Fcs.Base;
using Taldetix.Fcs.DocObjects.WordProcessor;

namespace Taldetix.Fcs.DocXReader
{
	/// <summary>
	/// Utility functions for resolving colour, border, cell and shape properties.
	/// </summary>
	internal class HandlerSupportUtilities
	{
		/// <summary>
		/// Splits RGBColor into three hex byte pairs and stores them in Red, Green and Blue,
		/// leaving the definition untouched when RGBColor is null or empty. For example "1F4E79"
		/// gives Red 31, Green 78 and Blue 121. A string shorter than six characters throws from
		/// Substring, non-hex digits throw FormatException, and characters past the sixth are
		/// ignored.
		/// </summary>
		public static void UpdateColorDefinitionRGB(ColorDefinition in_cd, bool isForeground)
		{
			if (!String.IsNullOrEmpty(in_cd.RGBColor))
			{
				if (in_cd.RGBColor == "auto")
				{
					// valid MS Word auto behavior
					// replaces color value with black for foregrounds and white for backgrounds
					if (isForeground)
					{
						in_cd.RGBColor = "000000";
					}
					else
					{
						in_cd.RGBColor = "FFFFFF";
					}
				}

				// By this point "auto" has already been written back as a real hex string, so it
				// is parsed like any other value.
				string red = in_cd.RGBColor.Substring(0, 2);
				string green = in_cd.RGBColor.Substring(2, 2);
				string blue = in_cd.RGBColor.Substring(4, 2);

				in_cd.Red = byte.Parse(red, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				in_cd.Green = byte.Parse(green, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				in_cd.Blue = byte.Parse(blue, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Looks up in_cd.ThemeName in the context's theme table by exact, case-sensitive string
		/// equality. With indexOnly only ColourTableIndex is copied; otherwise the RGB string and
		/// its components are copied too, overwriting whatever UpdateColorDefinitionRGB produced. A
		/// null context, a missing theme table, an empty ThemeName or no matching entry leaves
		/// in_cd unchanged.
		/// </summary>
		public static void ResolveThemeColorData(ParsingContext context, ColorDefinition in_cd, bool indexOnly)
		{
			if (
				   (context != null)
				&& (context.ThemeTable != null)
				&& (!String.IsNullOrEmpty(in_cd.ThemeName))
			)
			{
				// The first matching entry wins, so later entries with the same theme name are
				// never read.
				foreach (ColorDefinition colour in context.ThemeTable.Colors)
				{
					if (in_cd.ThemeName == colour.ThemeName)
					{ // found a theme colour matching the reference
						if (indexOnly)
						{	// only want the colour table index
							in_cd.ColourTableIndex = colour.ColourTableIndex;
							return;
						}

						// copy the colour information from this theme table record
						// to the colour definition being resolved
						in_cd.ColourTableIndex = colour.ColourTableIndex;
						// The string and the three byte components are copied together so they
						// stay consistent with each other.
						in_cd.RGBColor = colour.RGBColor;
						in_cd.Red = colour.Red;
						in_cd.Green = colour.Green;
						in_cd.Blue = colour.Blue;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Fills in sides from the style only where the target already has that side with no style (NotSet or
		/// None) and the source side has a real style. Null sides are never created, and explicit
		/// target borders are never overwritten.
		/// </summary>
		public static void SetBorderProperties(BorderDefinition bordersSource, BorderDefinition bordersTarget)
		{
			// Every side follows the same test: the source side must exist with a style above
			// None, and the target side must already exist with a style at or below None. A
			// missing target side is therefore never created, and a target side that already has a
			// style is left alone. The two diagonal sides are not copied here.
			if ((bordersSource.Top != null) && (bordersSource.Top.BorderLineStyle > Border.BorderStyle.None))
			{
				if ((bordersTarget.Top != null) && (bordersTarget.Top.BorderLineStyle <= Border.BorderStyle.None))
				{
					SetBorderProperties(bordersSource.Top, bordersTarget.Top);
				}
			}
			if ((bordersSource.Left != null) && (bordersSource.Left.BorderLineStyle > Border.BorderStyle.None))
			{
				if ((bordersTarget.Left != null) && (bordersTarget.Left.BorderLineStyle <= Border.BorderStyle.None))
				{
					SetBorderProperties(bordersSource.Left, bordersTarget.Left);
				}
			}
			if ((bordersSource.Bottom != null) && (bordersSource.Bottom.BorderLineStyle > Border.BorderStyle.None))
			{
				if ((bordersTarget.Bottom != null) && (bordersTarget.Bottom.BorderLineStyle <= Border.BorderStyle.None))
				{
					SetBorderProperties(bordersSource.Bottom, bordersTarget.Bottom);
				}
			}
			if ((bordersSource.Right != null) && (bordersSource.Right.BorderLineStyle > Border.BorderStyle.None))
			{
				if ((bordersTarget.Right != null) && (bordersTarget.Right.BorderLineStyle <= Border.BorderStyle.None))
				{
					SetBorderProperties(bordersSource.Right, bordersTarget.Right);
				}
			}
			if ((bordersSource.VerticalInside != null) && (bordersSource.VerticalInside.BorderLineStyle > Border.BorderStyle.None))
			{
				if ((bordersTarget.VerticalInside != null) && (bordersTarget.VerticalInside.BorderLineStyle <= Border.BorderStyle.None))
				{
					SetBorderProperties(bordersSource.VerticalInside, bordersTarget.VerticalInside);
				}
			}
			if ((bordersSource.HorizontalInside != null) && (bordersSource.HorizontalInside.BorderLineStyle > Border.BorderStyle.None))
			{
				if ((bordersTarget.HorizontalInside != null) && (bordersTarget.HorizontalInside.BorderLineStyle <= Border.BorderStyle.None))
				{
					SetBorderProperties(bordersSource.HorizontalInside, bordersTarget.HorizontalInside);
				}
			}

			// Between, BorderBar and Box use the same rule as the four edges and the inside lines
			// above.
			if ((bordersSource.Between != null) && (bordersSource.Between.BorderLineStyle > Border.BorderStyle.None))
			{
				if ((bordersTarget.Between != null) && (bordersTarget.Between.BorderLineStyle <= Border.BorderStyle.None))
				{
					SetBorderProperties(bordersSource.Between, bordersTarget.Between);
				}
			}
			if ((bordersSource.BorderBar != null) && (bordersSource.BorderBar.BorderLineStyle > Border.BorderStyle.None))
			{
				if ((bordersTarget.BorderBar != null) && (bordersTarget.BorderBar.BorderLineStyle <= Border.BorderStyle.None))
				{
					SetBorderProperties(bordersSource.BorderBar, bordersTarget.BorderBar);
				}
			}
			if ((bordersSource.Box != null) && (bordersSource.Box.BorderLineStyle > Border.BorderStyle.None))
			{
				if ((bordersTarget.Box != null) && (bordersTarget.Box.BorderLineStyle <= Border.BorderStyle.None))
				{
					SetBorderProperties(bordersSource.Box, bordersTarget.Box);
				}
			}
		}

		/// <summary>
		/// Copies line style, pen width, colour and spacing from one side to another. The colour
		/// goes through IApplyable.Apply on the target's own ColorInfo, so the target keeps its
		/// ColorInfo object, which must therefore be non-null. The public overload calls this one
		/// with Border arguments.
		/// </summary>
		static void SetBorderProperties(Border source, Border target)
		{
			target.BorderLineStyle = source.BorderLineStyle;
			target.PenWidth = source.PenWidth;
			((IApplyable)target.ColorInfo).Apply(source.ColorInfo);
			target.Space = source.Space;
		}

		/// <summary>
		/// Resolves the colour of each of the eleven sides that exists and has ColorInfo, first
		/// parsing its hex value and then applying any theme match, so theme data wins. Every side
		/// counts as a foreground, so "auto" becomes black.
		/// </summary>
		public static void ResolveBorderColourProperties(
			ParsingContext context,
			BorderDefinition borders)
		{
			// resolve border colour info.
			if (borders.Top != null && borders.Top.ColorInfo != null)
			{
				HandlerSupportUtilities.UpdateColorDefinitionRGB(borders.Top.ColorInfo, true);
				HandlerSupportUtilities.ResolveThemeColorData(context, borders.Top.ColorInfo, false);
			}
			if (borders.Left != null && borders.Left.ColorInfo != null)
			{
				HandlerSupportUtilities.UpdateColorDefinitionRGB(borders.Left.ColorInfo, true);
				HandlerSupportUtilities.ResolveThemeColorData(context, borders.Left.ColorInfo, false);
			}
			if (borders.Bottom != null && borders.Bottom.ColorInfo != null)
			{
				HandlerSupportUtilities.UpdateColorDefinitionRGB(borders.Bottom.ColorInfo, true);
				HandlerSupportUtilities.ResolveThemeColorData(context, borders.Bottom.ColorInfo, false);
			}
			if (borders.Right != null && borders.Right.ColorInfo != null)
			{
				HandlerSupportUtilities.UpdateColorDefinitionRGB(borders.Right.ColorInfo, true);
				HandlerSupportUtilities.ResolveThemeColorData(context, borders.Right.ColorInfo, false);
			}
			if (borders.BorderBar != null && borders.BorderBar.ColorInfo != null)
			{
				HandlerSupportUtilities.UpdateColorDefinitionRGB(borders.BorderBar.ColorInfo, true);
				HandlerSupportUtilities.ResolveThemeColorData(context, borders.BorderBar.ColorInfo, false);
			}
			if (borders.Box != null && borders.Box.ColorInfo != null)
			{
				HandlerSupportUtilities.UpdateColorDefinitionRGB(borders.Box.ColorInfo, true);
				HandlerSupportUtilities.ResolveThemeColorData(context, borders.Box.ColorInfo, false);
			}
			if (borders.Between != null && borders.Between.ColorInfo != null)
			{
				HandlerSupportUtilities.UpdateColorDefinitionRGB(borders.Between.ColorInfo, true);
				HandlerSupportUtilities.ResolveThemeColorData(context, borders.Between.ColorInfo, false);
			}
			if (borders.VerticalInside != null && borders.VerticalInside.ColorInfo != null)
			{
				HandlerSupportUtilities.UpdateColorDefinitionRGB(borders.VerticalInside.ColorInfo, true);
				HandlerSupportUtilities.ResolveThemeColorData(context, borders.VerticalInside.ColorInfo, false);
			}
			if (borders.HorizontalInside != null && borders.HorizontalInside.ColorInfo != null)
			{
				HandlerSupportUtilities.UpdateColorDefinitionRGB(borders.HorizontalInside.ColorInfo, true);
				HandlerSupportUtilities.ResolveThemeColorData(context, borders.HorizontalInside.ColorInfo, false);
			}
			if (borders.TopLeftToBottomRight != null && borders.TopLeftToBottomRight.ColorInfo != null)
			{
				HandlerSupportUtilities.UpdateColorDefinitionRGB(borders.TopLeftToBottomRight.ColorInfo, true);
				HandlerSupportUtilities.ResolveThemeColorData(context, borders.TopLeftToBottomRight.ColorInfo, false);
			}
			if (borders.TopRightToBottomLeft != null && borders.TopRightToBottomLeft.ColorInfo != null)
			{
				HandlerSupportUtilities.UpdateColorDefinitionRGB(borders.TopRightToBottomLeft.ColorInfo, true);
				HandlerSupportUtilities.ResolveThemeColorData(context, borders.TopRightToBottomLeft.ColorInfo, false);
			}
		}

		/// <summary>
		/// Fills each target cell margin that is zero or negative from the style's margins,
		/// creating the target margins object first if it is missing. The style's InternalMargins
		/// must be non-null whenever any target side needs filling. The two derived values are then
		/// always recomputed from the final target margins.
		/// </summary>
		public static void SetInternalCellBorders(CellFormatting styleCellFormatting, CellFormatting targetCellFormatting)
		{
			if (targetCellFormatting.InternalMargins == null)
				targetCellFormatting.InternalMargins = new CellInternalMargins();
			if (targetCellFormatting.InternalMargins.Top <= 0)
				targetCellFormatting.InternalMargins.Top = styleCellFormatting.InternalMargins.Top;
			if (targetCellFormatting.InternalMargins.Left <= 0)
				targetCellFormatting.InternalMargins.Left = styleCellFormatting.InternalMargins.Left;
			if (targetCellFormatting.InternalMargins.Bottom <= 0)
				targetCellFormatting.InternalMargins.Bottom = styleCellFormatting.InternalMargins.Bottom;
			if (targetCellFormatting.InternalMargins.Right <= 0)
				targetCellFormatting.InternalMargins.Right = styleCellFormatting.InternalMargins.Right;

			// Integer division truncates, so Left 100 and Right 115 give 215 / 2 = 107 for
			// HalfSpaceBetweenCells, and TableEdgeToColumnPosition becomes -100.
			int spaceBetweenCells = targetCellFormatting.InternalMargins.Left + targetCellFormatting.InternalMargins.Right;
			targetCellFormatting.InternalMargins.HalfSpaceBetweenCells = spaceBetweenCells / 2;
			targetCellFormatting.InternalMargins.TableEdgeToColumnPosition = 0 - targetCellFormatting.InternalMargins.Left;
		}

		/// <summary>
		/// The pattern colour is resolved as a foreground ("auto" becomes black) and the fill
		/// colour as a background ("auto" becomes white). A colour whose values are all defaults is
		/// skipped. Both colour objects must be non-null.
		/// </summary>
		public static void ResolveShading(ParsingContext context, ShadingDefinition target)
		{
			if (!target.PatternColor.IsAllDefaults())
			{
				UpdateColorDefinitionRGB(target.PatternColor, true);
				ResolveThemeColorData(context, target.PatternColor, false);
			}
			if (!target.FillColor.IsAllDefaults())
			{
				UpdateColorDefinitionRGB(target.FillColor, false);
				ResolveThemeColorData(context, target.FillColor, false);
			}
		}


		// shape and/or shape property processing support utils
		public static void ResolveShapeStyleString(string shapeStyleDescription, ShapeProperties shapeProps)
		{
			// Null or empty style text adds nothing to shapeProps.
			if (string.IsNullOrEmpty(shapeStyleDescription))
				return;

			// "position:absolute;margin-left:10pt;z-index:2" gives three pairs. A trailing ';'
			// leaves an empty segment, which becomes the name "" and matches no case. Whitespace
			// is not trimmed, so " top" would not match "top".
			string[] styleParameters = shapeStyleDescription.Split(';');

			for (int i = 0; i < styleParameters.Length; i++)
			{
				string[] styleValues = styleParameters[i].Split(':');
				ResolveParameter(styleValues, shapeProps);
			}
		}

		/// <summary>
		/// Gathers every digit anywhere in id, in order, and parses the result as one number, so
		/// "ab12c3" gives 123. Null, empty or digit-free input returns -1, and a digit run too long
		/// for Int32 throws OverflowException.
		/// </summary>
		public static int ParseShapeId(string id)
		{
			if (string.IsNullOrEmpty(id))
				return -1;

			string digits = "";
			foreach (char c in id)
			{
				if (char.IsDigit(c))
					digits += c.ToString();
			}
			if (string.IsNullOrEmpty(digits))
				return -1;
			else
				return Int32.Parse(digits);
		}

		/// <summary>
		/// Only the exact string "202" sets IsTextBox; any other value leaves IsTextBox as it was
		/// rather than clearing it.
		/// </summary>
		public static void ResolveShapeType(ShapeProperties properties)
		{
			if (properties.ShapeType == "202")
				properties.IsTextBox = true;
		}

		/// <summary>
		/// Drops the first nine characters and returns the rest; input of exactly nine characters
		/// gives "", and shorter input throws ArgumentOutOfRangeException. Null or empty input
		/// returns "".
		/// </summary>
		public static string ParseShapeType(string type)
		{
			if (string.IsNullOrEmpty(type))
				return "";

			return type.Remove(0, 9);
		}

		/// <summary>
		/// parameter[0] is the property name and parameter[1] its value. Unknown names are ignored.
		/// A name written without a colon gives a one-element array, which works for names that
		/// only break but throws IndexOutOfRangeException for any name that reads parameter[1].
		/// </summary>
		public static void ResolveParameter(string[] parameter, ShapeProperties shapeProps)
		{
			switch (parameter[0])
			{
				case "flip":
					ResolveFlipDirection(parameter[1], shapeProps);
					break;

				case "height":
					// The height is stored in BottomPosition as converted, with no TopPosition
					// added to it.
					shapeProps.BottomPosition = ResolvePosition(parameter[1], ShapeProperties.RtfMeasurementUnits.Twips);
					break;

				// Both names assign the same field, so whichever appears later in the style string
				// wins.
				case "left":
				case "margin-left":
					shapeProps.LeftPosition = ResolvePosition(parameter[1], ShapeProperties.RtfMeasurementUnits.Twips);
					break;

				case "margin-bottom":
					break;

				case "margin-right":
					break;

				case "mso-height-percent":
					// The value must be a whole number, since a fraction or a unit suffix makes
					// Int32.Parse throw.
					ShapeProperty heightProp = new ShapeProperty(ShapeProperty.PropertyType.PctHeight, Int32.Parse(parameter[1]));
					shapeProps.Items.Add(heightProp);
					break;

				case "mso-height-relative":
					ResolveRelativeHeight(parameter[1], shapeProps);
					break;

				case "mso-position-horizontal":
					ResolvePositionHorizontal(parameter[1], shapeProps);
					break;

				case "mso-position-horizontal-relative":
					ResolveRelPosHorizontal(parameter[1], shapeProps);
					break;

				case "mso-position-vertical":
					ResolvePositionVertical(parameter[1], shapeProps);
					break;

				case "mso-position-vertical-relative":
					ResolveRelPosVertical(parameter[1], shapeProps);
					break;

				case "mso-width-percent":
					ShapeProperty widthProp = new ShapeProperty(ShapeProperty.PropertyType.PctWidth, Int32.Parse(parameter[1]));
					shapeProps.Items.Add(widthProp);
					break;

				case "mso-width-relative":
					ResolveRelativeWidth(parameter[1], shapeProps);
					break;

				case "mso-wrap-distance-bottom":
					break;

				case "mso-wrap-distance-left":
					break;

				case "mso-wrap-distance-right":
					break;

				case "mso-wrap-distance-top":
					break;

				case "mso-wrap-edited":
					break;

				case "mso-wrap-style":
					ResolveWrapStyle(parameter[1], shapeProps);
					break;

				case "position":
					ResolveElementPosition(parameter[1], shapeProps);
					break;

				case "rotation":
					break;

				case "margin-top":
				case "top":
					shapeProps.TopPosition = ResolvePosition(parameter[1], ShapeProperties.RtfMeasurementUnits.Twips);
					break;

				case "visibility":
					break;

				case "width":
					// Like height, the width is stored in RightPosition as converted, with no
					// LeftPosition added.
					shapeProps.RightPosition = ResolvePosition(parameter[1], ShapeProperties.RtfMeasurementUnits.Twips);
					break;

				case "z-index":
					// A positive order places the shape in front and records it as a ZIndex item,
					// so "3" gives NoneTxInFront plus ZIndex 3. Zero or a negative order such as
					// "-5" places it behind and adds no item. Because this sets WrappingType
					// directly, it replaces any value set earlier.
					int order = Int32.Parse(parameter[1]);
					if (order > 0)
					{
						shapeProps.WrappingType = ShapeProperties.WrappingTypes.NoneTxInFront;
						ShapeProperty proptyOrder = new ShapeProperty(ShapeProperty.PropertyType.ZIndex, order);
						shapeProps.Items.Add(proptyOrder);
					}
					else
						shapeProps.WrappingType = ShapeProperties.WrappingTypes.NoneTxBehind;
					break;

				case "direction":
					break;

				case "layout-flow":
					break;

				case "mso-direction-alt":
					break;

				case "mso-fit-shape-to-text":
					ShapeProperty fitToTextProp;

					// Only the exact value "t" counts as true; anything else, "true" included,
					// adds a false item.
					if (parameter[1] == "t")
						fitToTextProp = new ShapeProperty(ShapeProperty.PropertyType.FitShapeToText, true);
					else
						fitToTextProp = new ShapeProperty(ShapeProperty.PropertyType.FitShapeToText, false);

					shapeProps.Items.Add(fitToTextProp);
					break;

				case "mso-fit-text-to-shape":
					break;

				case "mso-layout-flow-alt":
					break;

				case "mso-next-textbox":
					break;

				case "mso-rotate":
					break;

				case "mso-text-scale":
					break;

				case "v-text-anchor":
					ResolveVTextAnchorPosition(parameter[1], shapeProps);
					break;


				// Not needed - font attributes
				case "font":
				case "font-family":
				case "font-size":
				case "font-style":
				case "font-variant":
				case "font-weight":
				case "mso-text-shadow":
				case "text-decoration":
					break;

				// Not needed - vertical attributes
				case "v-rotate-letters":
				case "v-same-letter-heights":
				case "v-text-align":
				case "v-text-kern":
				case "v-text-reverse":
				case "v-text-spacing-mode":
				case "v-text-spacing":
					break;
			}


		}

		/// <summary>
		/// Adds GroupLeft and GroupTop from the origin, with missing parts defaulting to 0. When a
		/// size is given it also adds GroupRight and GroupBottom as origin plus size, so origin
		/// "-10,20" with size "100,50" gives -10, 20, 90 and 70. An empty origin returns before the
		/// size is read, so no group items are added at all.
		/// </summary>
		public static void ResolveCoordinates(string coordOrigin, string coordSize, ShapeProperties shapeProps)
		{
			if (string.IsNullOrEmpty(coordOrigin))
				return;

			string[] origin = GetParameters(',', coordOrigin);

			int originX = 0;
			int originY = 0;

			if (origin.Length > 0)
				originX = Int32.Parse(origin[0]);
			if (origin.Length > 1)
				originY = Int32.Parse(origin[1]);

			ShapeProperty originProp = new ShapeProperty(ShapeProperty.PropertyType.GroupLeft, originX);
			shapeProps.Items.Add(originProp);
			originProp = new ShapeProperty(ShapeProperty.PropertyType.GroupTop, originY);
			shapeProps.Items.Add(originProp);

			if (string.IsNullOrEmpty(coordSize))
				return;

			string[] size = GetParameters(',', coordSize);

			// The size must have at least two comma-separated parts, or indexing size[1] throws.
			int sizeX = Int32.Parse(size[0]);
			sizeX += originX;
			int sizeY = Int32.Parse(size[1]);
			sizeY += originY;

			originProp = new ShapeProperty(ShapeProperty.PropertyType.GroupRight, sizeX);
			shapeProps.Items.Add(originProp);
			originProp = new ShapeProperty(ShapeProperty.PropertyType.GroupBottom, sizeY);
			shapeProps.Items.Add(originProp);
		}

		/// <summary>
		/// Reads up to four comma-separated insets in left, top, right, bottom order and converts
		/// each to EMU, adding one item per part present. "0.1in,0.05in" adds DxTextLeft 91440 and
		/// DyTextTop 45720. An empty part such as the middle of "0.1in,,0.1in" becomes -1 through
		/// ResolvePosition.
		/// </summary>
		public static void ResolveInset(string insetString, ShapeProperties shapeProps)
		{
			if (string.IsNullOrEmpty(insetString))
				return;

			string[] insets = GetParameters(',', insetString);

			int valid = insets.Length;
			if (valid > 0)
			{
				int position = ResolvePosition(insets[0], ShapeProperties.RtfMeasurementUnits.EMU);
				ShapeProperty leftTextBoxMarginProp = new ShapeProperty(ShapeProperty.PropertyType.DxTextLeft, position);
				shapeProps.Items.Add(leftTextBoxMarginProp);
			}

			if (valid > 1)
			{
				int position = ResolvePosition(insets[1], ShapeProperties.RtfMeasurementUnits.EMU);
				ShapeProperty topTextBoxMarginProp = new ShapeProperty(ShapeProperty.PropertyType.DyTextTop, position);
				shapeProps.Items.Add(topTextBoxMarginProp);
			}

			if (valid > 2)
			{
				int position = ResolvePosition(insets[2], ShapeProperties.RtfMeasurementUnits.EMU);
				ShapeProperty rightTextBoxMarginProp = new ShapeProperty(ShapeProperty.PropertyType.DxTextRight, position);
				shapeProps.Items.Add(rightTextBoxMarginProp);
			}

			if (valid > 3)
			{
				int position = ResolvePosition(insets[3], ShapeProperties.RtfMeasurementUnits.EMU);
				ShapeProperty bottomTextBoxMarginProp = new ShapeProperty(ShapeProperty.PropertyType.DyTextBottom, position);
				shapeProps.Items.Add(bottomTextBoxMarginProp);
			}
		}

		/// <summary>
		/// "x" adds FlipH, "y" adds FlipV, and "xy" or "yx" adds both. Any other value adds
		/// nothing.
		/// </summary>
		static void ResolveFlipDirection(string flip, ShapeProperties shapeProps)
		{
			switch (flip)
			{
				case "x":
					ShapeProperty flipProp = new ShapeProperty(ShapeProperty.PropertyType.FlipH, true);
					shapeProps.Items.Add(flipProp);
					break;

				case "y":
					ShapeProperty rotateProp = new ShapeProperty(ShapeProperty.PropertyType.FlipV, true);
					shapeProps.Items.Add(rotateProp);
					break;

				case "xy":
				case "yx":
					// These assignments reuse the locals declared in the earlier case sections,
					// which share the scope of the switch block.
					flipProp = new ShapeProperty(ShapeProperty.PropertyType.FlipH, true);
					shapeProps.Items.Add(flipProp);
					rotateProp = new ShapeProperty(ShapeProperty.PropertyType.FlipV, true);
					shapeProps.Items.Add(rotateProp);
					break;
			}
		}

		/// <summary>
		/// An unrecognised keyword leaves ElementPosition unchanged.
		/// </summary>
		static void ResolveElementPosition(string position, ShapeProperties shapeProps)
		{
			switch (position)
			{
				case "absolute":
					shapeProps.ElementPosition = ShapeProperties.PositionType.Absolute;
					break;

				case "static":
					shapeProps.ElementPosition = ShapeProperties.PositionType.Static;
					break;

				case "relative":
					shapeProps.ElementPosition = ShapeProperties.PositionType.Relative;
					break;
			}
		}

		/// <summary>
		/// Vertical codes run in the order absolute, top, center, bottom, inside, outside, giving 0
		/// to 5, as ShapeProperty.VAlignment numbers them. Unknown keywords add no item.
		/// </summary>
		static void ResolvePositionVertical(string position, ShapeProperties shapeProps)
		{
			switch (position)
			{
				case "absolute":
					ShapeProperty absProp = new ShapeProperty(ShapeProperty.PropertyType.PosV, 0);
					shapeProps.Items.Add(absProp);
					break;

				case "top":
					ShapeProperty topProp = new ShapeProperty(ShapeProperty.PropertyType.PosV, 1);
					shapeProps.Items.Add(topProp);
					break;

				case "center":
					ShapeProperty ctrProp = new ShapeProperty(ShapeProperty.PropertyType.PosV, 2);
					shapeProps.Items.Add(ctrProp);
					break;

				case "bottom":
					ShapeProperty bottomProp = new ShapeProperty(ShapeProperty.PropertyType.PosV, 3);
					shapeProps.Items.Add(bottomProp);
					break;

				case "inside":
					ShapeProperty insideProp = new ShapeProperty(ShapeProperty.PropertyType.PosV, 4);
					shapeProps.Items.Add(insideProp);
					break;

				case "outside":
					ShapeProperty outsideProp = new ShapeProperty(ShapeProperty.PropertyType.PosV, 5);
					shapeProps.Items.Add(outsideProp);
					break;
			}
		}

		/// <summary>
		/// Horizontal codes follow the same numbering as the vertical ones, with left and right in
		/// place of top and bottom: absolute 0, left 1, center 2, right 3, inside 4, outside 5.
		/// Unknown keywords add no item.
		/// </summary>
		static void ResolvePositionHorizontal(string position, ShapeProperties shapeProps)
		{
			switch (position)
			{
				case "absolute":
					ShapeProperty absProp = new ShapeProperty(
						ShapeProperty.PropertyType.PosH,
						0);
					shapeProps.Items.Add(absProp);
					break;

				case "left":
					ShapeProperty leftProp = new ShapeProperty(
						ShapeProperty.PropertyType.PosH,
						1);
					shapeProps.Items.Add(leftProp);
					break;

				case "center":
					ShapeProperty ctrProp = new ShapeProperty(
						ShapeProperty.PropertyType.PosH,
						2);
					shapeProps.Items.Add(ctrProp);
					break;

				case "right":
					ShapeProperty rightProp = new ShapeProperty(
						ShapeProperty.PropertyType.PosH,
						3);
					shapeProps.Items.Add(rightProp);
					break;

				case "inside":
					ShapeProperty insideProp = new ShapeProperty(
						ShapeProperty.PropertyType.PosH,
						4);
					shapeProps.Items.Add(insideProp);
					break;

				case "outside":
					ShapeProperty outsideProp = new ShapeProperty(
						ShapeProperty.PropertyType.PosH,
						5);
					shapeProps.Items.Add(outsideProp);
					break;
			}
		}

		/// <summary>
		/// Only "none" maps to Wrap.None; every other value, including an empty one, adds Square.
		/// </summary>
		static void ResolveWrapStyle(string style, ShapeProperties shapeProps)
		{
			if (style == "none")
			{
				ShapeProperty wrapStyle = new ShapeProperty(
					ShapeProperty.PropertyType.WrapText,
					(int)ShapeProperties.Wrap.None);
				shapeProps.Items.Add(wrapStyle);
			}
			else
			{
				ShapeProperty wrapStyle = new ShapeProperty(
					ShapeProperty.PropertyType.WrapText,
					(int)ShapeProperties.Wrap.Square);
				shapeProps.Items.Add(wrapStyle);
			}
		}

		/// <summary>
		/// Each baseline variant maps to the same anchor as its plain form. An unrecognised value
		/// adds no item.
		/// </summary>
		static void ResolveVTextAnchorPosition(string position, ShapeProperties shapeProps)
		{
			switch (position)
			{
				case "top":
				case "top-baseline":
					ShapeProperty topProp = new ShapeProperty(
						ShapeProperty.PropertyType.AnchorText,
						(int)ShapeProperties.AnchorText.Top);
					shapeProps.Items.Add(topProp);
					break;

				case "middle":
					ShapeProperty middleProp = new ShapeProperty(
						ShapeProperty.PropertyType.AnchorText,
						(int)ShapeProperties.AnchorText.Middle);
					shapeProps.Items.Add(middleProp);
					break;

				case "bottom":
				case "bottom-baseline":
					ShapeProperty bottomProp = new ShapeProperty(
						ShapeProperty.PropertyType.AnchorText,
						(int)ShapeProperties.AnchorText.Bottom);
					shapeProps.Items.Add(bottomProp);
					break;

				case "top-center":
				case "top-center-baseline":
					ShapeProperty topCenterProp = new ShapeProperty(
						ShapeProperty.PropertyType.AnchorText,
						(int)ShapeProperties.AnchorText.TopCenter);
					shapeProps.Items.Add(topCenterProp);
					break;

				case "middle-center":
					ShapeProperty middleCenterProp = new ShapeProperty(
						ShapeProperty.PropertyType.AnchorText,
						(int)ShapeProperties.AnchorText.MiddleCenter);
					shapeProps.Items.Add(middleCenterProp);
					break;

				case "bottom-center":
				case "bottom-center-baseline":
					ShapeProperty bottomCenterProp = new ShapeProperty(
						ShapeProperty.PropertyType.AnchorText,
						(int)ShapeProperties.AnchorText.BottomCenter);
					shapeProps.Items.Add(bottomCenterProp);
					break;
			}
		}

		static void ResolveRelPosVertical(string position, ShapeProperties shapeProps)
		{
			switch (position)
			{
				case "margin":
					ShapeProperty textProp = new ShapeProperty(ShapeProperty.PropertyType.PosRelV, 0);
					shapeProps.Items.Add(textProp);
					break;

				case "page":
					ShapeProperty marginProp = new ShapeProperty(ShapeProperty.PropertyType.PosRelV, 1);
					shapeProps.Items.Add(marginProp);
					break;

				case "text":
					ShapeProperty pageProp = new ShapeProperty(ShapeProperty.PropertyType.PosRelV, 2);
					shapeProps.Items.Add(pageProp);
					break;

				case "line":
					ShapeProperty lineProp = new ShapeProperty(ShapeProperty.PropertyType.PosRelV, 3);
					shapeProps.Items.Add(lineProp);
					break;
			}
		}

		/// <summary>
		/// Same codes as the vertical case except that "char" takes code 3; unknown keywords add
		/// nothing.
		/// </summary>
		static void ResolveRelPosHorizontal(string position, ShapeProperties shapeProps)
		{
			switch (position)
			{
				case "margin":
					ShapeProperty textProp = new ShapeProperty(ShapeProperty.PropertyType.PosRelH, 0);
					shapeProps.Items.Add(textProp);
					break;

				case "page":
					ShapeProperty marginProp = new ShapeProperty(ShapeProperty.PropertyType.PosRelH, 1);
					shapeProps.Items.Add(marginProp);
					break;

				case "text":
					ShapeProperty pageProp = new ShapeProperty(ShapeProperty.PropertyType.PosRelH, 2);
					shapeProps.Items.Add(pageProp);
					break;

				case "char":
					ShapeProperty lineProp = new ShapeProperty(ShapeProperty.PropertyType.PosRelH, 3);
					shapeProps.Items.Add(lineProp);
					break;
			}
		}

		/// <summary>
		/// Any value not listed, including an empty one, falls to Page, so each call adds exactly
		/// one SizeRelH item.
		/// </summary>
		static void ResolveRelativeWidth(string relWidth, ShapeProperties shapeProps)
		{
			switch (relWidth)
			{
				case "margin":
					ShapeProperty margProp = new ShapeProperty(
						ShapeProperty.PropertyType.SizeRelH,
						(int)ShapeProperties.WidthRelativeTo.Margin);
					shapeProps.Items.Add(margProp);
					break;

				case "outer-margin-area":
					ShapeProperty outerMargProp = new ShapeProperty(
						ShapeProperty.PropertyType.SizeRelH,
						(int)ShapeProperties.WidthRelativeTo.OuterMarginArea);
					shapeProps.Items.Add(outerMargProp);
					break;

				case "left-margin-area":
					ShapeProperty leftMargProp = new ShapeProperty(
						ShapeProperty.PropertyType.SizeRelH,
						(int)ShapeProperties.WidthRelativeTo.LeftMarginArea);
					shapeProps.Items.Add(leftMargProp);
					break;

				case "inner-margin-area":
					ShapeProperty innerMargProp = new ShapeProperty(
						ShapeProperty.PropertyType.SizeRelH,
						(int)ShapeProperties.WidthRelativeTo.InnerMarginArea);
					shapeProps.Items.Add(innerMargProp);
					break;

				case "right-margin-area":
					ShapeProperty rightMargProp = new ShapeProperty(
						ShapeProperty.PropertyType.SizeRelH,
						(int)ShapeProperties.WidthRelativeTo.RightMarginArea);
					shapeProps.Items.Add(rightMargProp);
					break;

				default:
					ShapeProperty pageProp = new ShapeProperty(
						ShapeProperty.PropertyType.SizeRelH,
						(int)ShapeProperties.WidthRelativeTo.Page);
					shapeProps.Items.Add(pageProp);
					break;
			}
		}

		/// <summary>
		/// As with width, any value not listed falls to Page, so each call adds exactly one
		/// SizeRelV item.
		/// </summary>
		static void ResolveRelativeHeight(string relHeight, ShapeProperties shapeProps)
		{
			switch (relHeight)
			{
				case "margin":
					ShapeProperty margProp = new ShapeProperty(
						ShapeProperty.PropertyType.SizeRelV,
						(int)ShapeProperties.HeightRelativeTo.Margin);
					shapeProps.Items.Add(margProp);
					break;

				case "outer-margin-area":
					ShapeProperty outerMargProp = new ShapeProperty(
						ShapeProperty.PropertyType.SizeRelV,
						(int)ShapeProperties.HeightRelativeTo.OuterMarginArea);
					shapeProps.Items.Add(outerMargProp);
					break;

				case "top-margin-area":
					ShapeProperty topMargProp = new ShapeProperty(
						ShapeProperty.PropertyType.SizeRelV,
						(int)ShapeProperties.HeightRelativeTo.TopMarginArea);
					shapeProps.Items.Add(topMargProp);
					break;

				case "inner-margin-area":
					ShapeProperty innerMargProp = new ShapeProperty(
						ShapeProperty.PropertyType.SizeRelV,
						(int)ShapeProperties.HeightRelativeTo.InnerMarginArea);
					shapeProps.Items.Add(innerMargProp);
					break;

				case "bottom-margin-area":
					ShapeProperty bottomMargProp = new ShapeProperty(
						ShapeProperty.PropertyType.SizeRelV,
						(int)ShapeProperties.HeightRelativeTo.BottomMarginArea);
					shapeProps.Items.Add(bottomMargProp);
					break;

				default:
					ShapeProperty pageProp = new ShapeProperty(
						ShapeProperty.PropertyType.SizeRelV,
						(int)ShapeProperties.HeightRelativeTo.Page);
					shapeProps.Items.Add(pageProp);
					break;
			}
		}

		/// <summary>
		/// Converts a CSS-style length into the requested unit and returns -1 for "auto", null or
		/// empty input. Values without a two-letter unit suffix, and px, pc, em
		/// and ex values, are parsed as plain numbers with no scaling. Parsing uses the invariant
		/// culture, and malformed numbers throw.
		/// </summary>
		static int ResolvePosition(string position, ShapeProperties.RtfMeasurementUnits rtfUnits)
		{
			// string.Compare accepts null, so null input reaches the IsNullOrEmpty test and
			// returns -1 instead of throwing.
			if ((string.Compare(position, "auto") == 0) || string.IsNullOrEmpty(position))
				return -1;
			if (
					position.EndsWith("cm") || position.EndsWith("mm") || position.EndsWith("pt")
				 || position.EndsWith("pc") || position.EndsWith("px") || position.EndsWith("em")
				 || position.EndsWith("ex")|| position.EndsWith("in")
			   )
			{
				// The suffix is the last two characters and the number is everything before them,
				// so "12.5pt" splits into "pt" and "12.5".
				string suffix = position.Substring(position.Length - 2);
				string number = position.Remove(position.Length - 2);

				switch (suffix)
				{
					case "pt":
						// Points scale by 20 to twips and by 12700 to EMU, so "12.5pt" gives 250
						// twips or 158750 EMU. Any other unit returns the truncated point value.
						// The decimal-to-int cast truncates toward zero and throws
						// OverflowException if the result is out of range.
						decimal ptPos = Decimal.Parse(number, CultureInfo.InvariantCulture);
						if (rtfUnits == ShapeProperties.RtfMeasurementUnits.Twips)
							return (int)(ptPos * 20);
						else if (rtfUnits == ShapeProperties.RtfMeasurementUnits.EMU)
							return (int)(ptPos * 12700);
						else
							return (int)ptPos;

					// Inches and centimetres allow fractions and are truncated after scaling. "2in"
					// becomes 2880 twips or 1828800 EMU.
					case "in":
						decimal inPos = Decimal.Parse(number, CultureInfo.InvariantCulture);
						if (rtfUnits == ShapeProperties.RtfMeasurementUnits.Twips)
							return (int)(inPos * 1440);
						else if (rtfUnits == ShapeProperties.RtfMeasurementUnits.EMU)
							return (int)(inPos * 914400);
						else
							return (int)inPos;

					case "cm":
						// "2.54cm" gives 1440.18, truncated to 1440 twips, or exactly 914400 EMU.
						decimal cmPos = Decimal.Parse(number, CultureInfo.InvariantCulture);
						if (rtfUnits == ShapeProperties.RtfMeasurementUnits.Twips)
							return (int)(cmPos * 567);
						else if (rtfUnits == ShapeProperties.RtfMeasurementUnits.EMU)
							return (int)(cmPos * 360000);
						else
							return (int)cmPos;

					case "mm":
						// "10mm" gives 567 twips or 360000 EMU; the fractional twip factor means
						// most inputs are truncated.
						decimal mmPos = Decimal.Parse(number, CultureInfo.InvariantCulture);
						if (rtfUnits == ShapeProperties.RtfMeasurementUnits.Twips)
							return (int)(mmPos * 56.7m);
						else if (rtfUnits == ShapeProperties.RtfMeasurementUnits.EMU)
							return (int)(mmPos * 36000);
						else
							return (int)mmPos;

					default:
						// For pc, px, em and ex the suffix is dropped and no scaling is applied,
						// so "96px" returns 96 for every target unit.
						return (int)Decimal.Parse(number, CultureInfo.InvariantCulture);
				}
			}

			// A bare number such as "720" or "-5" is returned as it is for every unit; an
			// unrecognised suffix such as "%" makes Decimal.Parse throw.
			return (int)Decimal.Parse(position, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Empty parts are kept, so "a,,b" gives three entries with an empty middle one; callers
		/// depend on this to keep positions aligned.
		/// </summary>
		static string[] GetParameters(char separator, string attrValue)
		{
			return attrValue.Split(separator);
		}
	}
}
