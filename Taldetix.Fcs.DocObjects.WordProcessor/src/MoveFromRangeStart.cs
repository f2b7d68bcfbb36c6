using System;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Move From Range Start
	/// </summary>
	public class MoveFromRangeStart : Fcs.Base.ContentElement
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public MoveFromRangeStart() 
            : base(DocElementTypes.WPmoveFromRangeStart)
		{
		}
	}
}
