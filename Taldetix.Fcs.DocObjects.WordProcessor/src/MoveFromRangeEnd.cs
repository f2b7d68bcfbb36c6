using System;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Move From Range End
	/// </summary>
	public class MoveFromRangeEnd : Fcs.Base.ContentElement
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public MoveFromRangeEnd() 
            : base(DocElementTypes.WPmoveFromRangeEnd)
		{
		}
	}
}
