/*
 * Marker that makes InstanceFactory accept the marked class for the '*' extension.
 */
using System;

namespace Taldetix.Fcs.Base
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class DefaultConverterAttribute : Attribute
    {
        public DefaultConverterAttribute()
        {
        }
    }
}
