using System;

namespace Taldetix.Fcs.Base
{
    /// <summary>
    /// Tagging every DLL that can be considered as an implementation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class FcsImplementationAttribute : Attribute
    {
        public FcsImplementationAttribute() {}
    }
}
