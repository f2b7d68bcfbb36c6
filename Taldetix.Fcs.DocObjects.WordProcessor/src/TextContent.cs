/*
 * A content element of type WPtext that holds a string, stored exactly as passed, with null
 * allowed. Anyone can read Content, but only subclasses can change it, which BreakCharacter relies
 * on to swap its break character. The class also defines 35 char constants naming special
 * characters. Their code points run consecutively, one apart, in declaration order from
 * CurrentDateCharacter through ZeroWidthNonJoiner.
 */
using System;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	[Serializable]
	public class TextContent : ContentElement
	{
		/// <summary>
		/// These are compile-time constants, so their values are copied into every assembly that
		/// uses them, and changing one requires rebuilding those assemblies.
		/// </summary>
		public const char CurrentDateCharacter = '\uF870';

		public const char CurrentDateInLongFormat = '\uF871';

		public const char CurrentDateInAbbreviatedFormat = '\uF872';

		public const char CurrentTime = '\uF873';

		public const char CurrentPageNumber = '\uF874';

		public const char CurrentSectionNumber = '\uF875';

		public const char AutomaticFootnoteReference = '\uF876';

		public const char RequiredPageBreak = '\uF877';

		public const char RequiredColumnBreak = '\uF878';

		public const char RequiredLineBreak = '\uF879';

		public const char RequiredLineBreakClearLeft = '\uF87A';

		public const char RequiredLineBreakClearRight = '\uF87B';

		public const char RequiredLineBreakClearAll = '\uF87C';

		public const char NonRequiredPageBreak = '\uF87D';

		public const char NonRequiredColumnBreak = '\uF87E';

		public const char NonRequiredLineBreak = '\uF87F';

		public const char EmDash = '\uF880';

		public const char EnDash = '\uF881';

		public const char EmSpace = '\uF882';

		public const char EnSpace = '\uF883';

		public const char QuarterEmSpace = '\uF884';

		public const char BulletCharacter = '\uF885';

		public const char LeftSingleQuote = '\uF886';

		public const char RightSingleQuote = '\uF887';

		public const char LeftDoubleQuote = '\uF888';

		public const char RightDoubleQuote = '\uF889';

		public const char FormulaCharacter = '\uF88A';

		public const char NonbreakingSpace = '\uF88B';

		public const char OptionalHyphen = '\uF88C';

		public const char NonbreakingHyphen = '\uF88D';

		public const char SubEntryInIndex = '\uF88E';

		public const char ZeroWidthBreakOpportunity = '\uF88F';

		public const char ZeroWidthNonBreakOpportunity = '\uF890';

		public const char ZeroWidthJoiner = '\uF891';

		public const char ZeroWidthNonJoiner = '\uF892';

		private string m_content;

		public string Content
		{
			get
			{
				return m_content;
			}
			// Protected, so outside code cannot alter the text after construction except through
			// subclass methods.
			protected set
			{
				m_content = value;
			}
		}

		public TextContent(string content)
			: base(DocElementTypes.WPtext)
		{
			m_content = content;
		}
	}
}
