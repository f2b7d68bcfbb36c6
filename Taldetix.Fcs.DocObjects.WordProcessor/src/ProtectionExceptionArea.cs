using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Protection Exception Area
	/// </summary>
	public class ProtectionExceptionArea : Fcs.Base.ModifierElement 
	{
		/// <summary>
		/// Created in the constructor and exposed read-only; callers add names in place.
		/// </summary>
		private Collection<string> m_ExceptedUserNames;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="bStart"></param>
        public ProtectionExceptionArea([MarshalAs(UnmanagedType.U1)] bool bStart)
            : base(DocElementTypes.WPprotectionExceptionArea, bStart)
		{
			// Each area starts with no excepted names.
			this.m_ExceptedUserNames = new Collection<string>();
		}


		/// <summary>
		/// gets a collection of excepted username.
		/// </summary>
		public Collection<string> ExceptedUserNames 
		{
			get {return m_ExceptedUserNames;}
		}

	}
}
