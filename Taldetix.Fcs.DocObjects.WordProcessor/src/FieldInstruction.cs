/*
 * Destination element holding a field's instruction, with its contents as a TextContent and a flag
 * telling whether a note reference points to an endnote rather than a footnote.
 */
using Taldetix.Fcs.Base;
using System.Runtime.InteropServices;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Summary description for FieldInstruction.
	/// </summary>
	public class FieldInstruction : DestinationElement
	{
		private bool m_NoteRefIsEndNote;
		private TextContent m_StyledContents;
		/// <summary>
		/// The parameterless form passes true as the start flag, the same as
		/// FieldInstruction(true).
		/// </summary>
		public FieldInstruction():base(DocElementTypes.WPfieldInstruction, true)
		{
		}
		public FieldInstruction([MarshalAs(UnmanagedType.U1)]bool bStart)
			:base(DocElementTypes.WPfieldInstruction, bStart)
		{
		}
		public bool NoteRefIsToEndNote
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_NoteRefIsEndNote; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_NoteRefIsEndNote = value; }
		}
		public TextContent Contents
		{
			get { return m_StyledContents; }
			set { m_StyledContents = value; }
		}
	}
}
