using System.Runtime.InteropServices;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Separator
	/// </summary>
	public class Separator : Base.DestinationElement
	{
		#region Public Enums

		/// <summary>
		/// Separator Types
		/// </summary>
		public enum SeparatorTypes
		{
			
			/// <summary>
			/// No separator
			/// </summary>
			NoSeparator,
			/// <summary>
			/// Footnote separator
			/// </summary>
			FootnoteSeparator,
			/// <summary>
			/// Footnote continuation separator
			/// </summary>
			FootnoteContinuationSeparator,
			/// <summary>
			/// Endnote separator
			/// </summary>
			EndnoteSeparator,
			/// <summary>
			/// Endnote continuation separator
			/// </summary>
			EndnoteContinuationSeparator
		}

		#endregion
			
		/// <summary>
		/// Defaults to NoSeparator, the first member, until a type is set.
		/// </summary>
		private SeparatorTypes m_SeparatorType;

		/// <summary>
		/// Constructor
		/// </summary>
		public Separator([MarshalAs(UnmanagedType.U1)] bool bStart)
            : base(DocElementTypes.WPseparator, bStart)
		{
		}


		/// <summary>
		/// Gets or sets the type of this separator.
		/// </summary>
		public SeparatorTypes SeparatorType
		{
			get
			{
				return m_SeparatorType;
			}
			set
			{
				m_SeparatorType = value;
			}
		}
	}
}
