using System.Runtime.InteropServices;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Section element.
	/// </summary>
	public class Section : Fcs.Base.ModifierElement
	{

		/// <summary>
		/// Null until assigned.
		/// </summary>
		private SectionFormatting m_SectionFormatting;
		private bool m_bIsFinalSectionInBody;

		/// <summary>
		/// Constructor
		/// </summary>
        public Section([MarshalAs(UnmanagedType.U1)] bool bStart)
            : base(DocElementTypes.WPsection, bStart)
		{
			// Matches the bool default; stated so that only the body's last section is set true by
			// the builder.
			m_bIsFinalSectionInBody = false;
		}


		/// <summary>
		/// Gets or sets the section formatting index.
		/// </summary>
		public SectionFormatting SectionFormatting
		{
			get
			{
				return m_SectionFormatting;
			}
			set
			{
				m_SectionFormatting = value;
			}
		}


		/// <summary>
		/// Gets or sets if this section is the last section in the body of the source
		/// document.
		/// </summary>
		public bool IsFinalSectionInBody
		{
			get
			{
				return m_bIsFinalSectionInBody;
			}
			set
			{
				m_bIsFinalSectionInBody = value;
			}
		}
	}
}
