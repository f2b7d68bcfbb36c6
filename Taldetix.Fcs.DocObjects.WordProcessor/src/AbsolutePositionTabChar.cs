/*
 * Holds the three settings of an absolute-position tab character and merges them from another
 * instance. Apply overwrites all three settings. ApplyDefault fills in only the settings still at
 * their enum's first member, which is where a new instance starts. Construct supplies a blank
 * instance for callers that work through IApplyable.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	[Serializable]
	public class AbsolutePositionTabChar : IApplyable
	{
		[Serializable]
		public enum TabAlignment
		{
			Left,
			Centre,
			Right
		}

		[Serializable]
		public enum LeaderChar
		{
			None,
			Dot,
			Hyphen,
			MiddleDot,
			UnderScore
		}

		[Serializable]
		public enum RelativePos
		{
			Indent,
			Margin
		}

		public TabAlignment Alignment;

		public LeaderChar Leader;

		public RelativePos RelativeTo;

		public override void Apply(IApplyable otherObject)
		{
			// An argument of another type, or null, fails the pattern match and leaves this object
			// unchanged.
			if (otherObject is AbsolutePositionTabChar absolutePositionTabChar)
			{
				Alignment = absolutePositionTabChar.Alignment;
				Leader = absolutePositionTabChar.Leader;
				RelativeTo = absolutePositionTabChar.RelativeTo;
			}
		}

		public override void ApplyDefault(IApplyable defaultValues)
		{
			if (defaultValues is AbsolutePositionTabChar absolutePositionTabChar)
			{
				// Left, None and Indent are each the zero member of their enum, so they count as
				// unset. With Alignment Left and a default of Right, Alignment becomes Right, but
				// a Right here stays Right. An explicitly chosen Left cannot be told apart from
				// unset and is also replaced.
				if (Alignment == TabAlignment.Left)
				{
					Alignment = absolutePositionTabChar.Alignment;
				}
				if (Leader == LeaderChar.None)
				{
					Leader = absolutePositionTabChar.Leader;
				}
				if (RelativeTo == RelativePos.Indent)
				{
					RelativeTo = absolutePositionTabChar.RelativeTo;
				}
			}
		}

		public override IApplyable Construct()
		{
			return new AbsolutePositionTabChar();
		}
	}
}
