using System.Linq;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Numbering Properties
	/// </summary>
	public class NumberingProperties : IApplyable
	{
		/// <summary>
		/// Numbering Level Reference
		/// </summary>
		public OptionalValue<int> NumberingLevelRef;
		/// <summary>
		/// Numbering Definition Reference
		/// </summary>
		public OptionalValue<int> NumberingDefinitionRef;

		/// <summary>
		/// Constructor
		/// </summary>
		public NumberingProperties()
		{
		}



		/// <summary>
		/// By applying an object onto another, the targeted object obtains the contents
		/// of the Apply object only if it is null.
		/// If not null then the target object remains unchanged.
		/// </summary>
		/// <param name="otherObject">The object to apply onto the target(implicit this)</param>
		public override void Apply(IApplyable otherObject)
		{
			// Any other IApplyable type, or null, leaves this object unchanged without error.
			NumberingProperties numProps = otherObject as NumberingProperties;
			if (numProps != null)
			{
				// Each OptionalValue applies on its own, so one reference can take the other's
				// value while the other keeps its own.
				this.NumberingLevelRef.Apply(numProps.NumberingLevelRef);
				this.NumberingDefinitionRef.Apply(numProps.NumberingDefinitionRef);
			}
		}


		/// <summary>
		/// Applies only default values onto the target(this object) so that if non-default
		/// value already exists it remains unchanged.
		/// </summary>
		/// <param name="defaultValues">The object to use as the source of this's default values.</param>
		public override void ApplyDefault(IApplyable defaultValues)
		{
			// A source of another type, or null, is ignored in the same way as in Apply.
			NumberingProperties numProps = defaultValues as NumberingProperties;
			if (numProps != null)
			{
				this.NumberingLevelRef.ApplyDefault(numProps.NumberingLevelRef);
				this.NumberingDefinitionRef.ApplyDefault(numProps.NumberingDefinitionRef);
			}
		}


		/// <summary>
		/// Constructs a new object of the same type as the one calling it.
		/// </summary>
		/// <returns>A new object constructed from a copy of the first calling it.</returns>
		public override IApplyable Construct()
		{
			// Returns an empty instance; no values are copied despite the summary.
			return new NumberingProperties();
		}
	}
}
