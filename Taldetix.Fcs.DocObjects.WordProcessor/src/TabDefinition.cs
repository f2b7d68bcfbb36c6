/*
 * Tab-stop list that takes part in IApplyable merging: Apply takes the other object's list when it
 * holds any tabs, and ApplyDefault takes the defaults' list only when this one is null or empty.
 */
using System.Collections.Generic;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Summary description for TabDefinition.
	/// </summary>
	public class TabDefinition : IApplyable
	{
        public List<Tab> Tabs;

		public TabDefinition()
		{
		}

		#region IApplyable Members

		public override void Apply(IApplyable otherObject)
		{
			TabDefinition other = otherObject as TabDefinition;
			if(other != null)
			{
				List<Tab> theirTabs = other.Tabs;
				if(theirTabs != null && theirTabs.Count > 0)
				{
					// The list reference is shared, not copied, so later edits through either
					// object show in both.
					Tabs = other.Tabs;
				}
			}
		}

		public override void ApplyDefault(IApplyable defaultValues)
		{
			TabDefinition defaults = defaultValues as TabDefinition;
			if(defaults != null)
			{
				List<Tab> ourTabs = Tabs;
				if(ourTabs == null || ourTabs.Count == 0)
				{
					Tabs = defaults.Tabs;
				}
			}
		}

		public override IApplyable Construct()
		{
			return new TabDefinition();
		}

		#endregion
	}
}
