/*
 * Holds the state of a checkbox form field as plain values: current and default checked flags, an
 * auto-size flag, and a size kept in an OptionalValue of short.
 */
using System.Runtime.InteropServices;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Summary description for FFCheckBox.
	/// </summary>
	public class FFCheckBox
	{
		private bool m_bChecked;
		private bool m_bDefault;
		private bool m_bAutoSize;
		public OptionalValue<short> Size;

		public FFCheckBox()
		{
		}
		public bool Checked
		{
			// U1 makes the bool cross to unmanaged code as one byte instead of the default
			// four-byte form; the other flags here do the same.
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bChecked; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bChecked = value; }
		}
		public bool Default
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bDefault; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bDefault = value; }
		}
		public bool AutoSize
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return m_bAutoSize; }
			[param:MarshalAs(UnmanagedType.U1)]
			set { m_bAutoSize = value; }
		}
	}
}
