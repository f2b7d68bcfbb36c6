using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// This class encapsulates information related to style modifications
	/// that reflects the document restriction options.
	///	</summary>
	public class StyleRestrictions
	{
		#region Enums

		/// <summary>
		/// Defines restriction default behaviour.
		/// </summary>
		public enum DefaultBehaviours
		{
			/// <summary>
			/// Zero is AllowedByDefault, so a new restriction allows changes unless a filter sets
			/// otherwise.
			/// </summary>
			AllowedByDefault = 0,
			DisallowedByDefault = 1
		}

		#endregion

		#region Private fields

		/// <summary>
		/// False by default, so the rest of the restriction settings have no effect until this is
		/// turned on.
		/// </summary>
		private bool enabled;
		private StyleRestrictions.DefaultBehaviours defaultBehaviour;
		/// <summary>
		/// Zero by default; this class does not check it against the number of excepted names.
		/// </summary>
		private int maxAffectedStyleNumber;
		/// <summary>
		/// Created in the constructor and never replaced, so ExceptedStyleNames is never null;
		/// duplicate names are not rejected.
		/// </summary>
		private Collection<string> m_exceptedStyleNames;

		#endregion

		/// <summary>
		/// Constructs an empty StyleRestrictions.
		/// </summary>
		public StyleRestrictions()
			: base()
		{
			this.m_exceptedStyleNames = new Collection<string>();
		}

		#region Properties

		/// <summary>
		/// Gets or sets whether the restriction is enabled.
		/// </summary>
		/// <value>True if the restrictions are enabled, false otherwise.</value>
		public bool Enabled
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.enabled; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { this.enabled = value; }
		}

		/// <summary>
		/// Gets or sets the restriction default behaviour.
		/// </summary>
		/// <value>One of the <see cref="DefaultBehaviours"/> values.</value>
		public StyleRestrictions.DefaultBehaviours DefaultBehaviour
		{
			get { return this.defaultBehaviour; }
			set { this.defaultBehaviour = value; }
		}

		/// <summary>
		/// Gets or sets max limit of styles which could be affected.
		/// </summary>
		/// <value>An integer representing the max limit of affected styles.</value>
		public int MaxAffectedStyleNumber
		{
			get { return this.maxAffectedStyleNumber; }
			set { this.maxAffectedStyleNumber = value; }
		}

		/// <summary>
		/// Gets the list of excepted style names.
		/// </summary>
		/// <value>A collection of strings. The names of excepted styles.</value>
		public Collection<string> ExceptedStyleNames
		{
			get { return this.m_exceptedStyleNames; }
		}
		#endregion
	}
}
