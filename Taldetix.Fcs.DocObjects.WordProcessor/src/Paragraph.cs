using System;
using System.Runtime.InteropServices;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Paragraph Element
	/// </summary>
	public class Paragraph : Fcs.Base.ModifierElement
	{
		/// <summary>
		/// Null until assigned by the code that builds the paragraph.
		/// </summary>
		private FCSFormatting m_ParagraphFormatting;
		/// <summary>
		/// Zero until set; it is an identifier, not an index checked here.
		/// </summary>
		private int m_iRevisionAuthor;
		/// <summary>
		/// Defaults to DateTime.MinValue when no revision time is set.
		/// </summary>
		private DateTime m_ChangeTime;
		/// <summary>
		/// Null unless the paragraph carries earlier formatting.
		/// </summary>
		private FCSFormatting m_OldFormatting;
		/// <summary>
		/// The constructor sets this to true, so a new paragraph reads as having formatting until a
		/// caller clears it.
		/// </summary>
		private bool m_FormattingEncountered;

		/// <summary>
		/// Constructor
		/// </summary>
        public Paragraph([MarshalAs(UnmanagedType.U1)] bool bStart)
            : base(DocElementTypes.WPparagraph, bStart)
		{
			// Set through the property so the paragraph starts with the flag on rather than the
			// default false.
			this.FormattingEncountered = true;
		}


		/// <summary>
		/// Gets or sets paragraph formatting reference.
		/// </summary>
		public FCSFormatting ParagraphFormatting
		{
			get
			{
				return m_ParagraphFormatting;
			}
			set
			{
				m_ParagraphFormatting = value;
			}
		}


		/// <summary>
		/// Gets or sets paragraph revision author identifier.
		/// </summary>
		public int RevisionAuthor
		{
			get
			{
				return m_iRevisionAuthor;
			}
			set
			{
				m_iRevisionAuthor = value;
			}
		}


		/// <summary>
		/// Gets or sets revision change time date.
		/// </summary>
		public DateTime ChangeTime
		{
			get
			{
				return m_ChangeTime;
			}
			set
			{
				m_ChangeTime = value;
			}
		}


		/// <summary>
		/// Gets or sets the old formatting for this paragraph.
		/// </summary>
		public FCSFormatting OldFormatting
		{
			get
			{
				return m_OldFormatting;
			}
			set
			{
				m_OldFormatting = value;
			}
		}


		/// <summary>
		/// Gets or sets the formatting encounterd flag.
		/// </summary>
		public bool FormattingEncountered 
		{
			get
			{
				return m_FormattingEncountered;
			}
			set
			{
				m_FormattingEncountered = value;
			}
		}
	}
}
