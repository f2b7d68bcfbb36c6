/*
 * Names one file extension a class handles, and a class may carry several. InstanceFactory
 * lowercases the value and drops a leading dot before comparing, so ".PDF" matches "pdf".
 */
using System;

namespace Taldetix.Fcs.Base
{
    /// <summary>
    /// Taggin every DLL integrating with FCS.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class ExtensionImplementedAttribute : Attribute
    {
        private string m_sExtension;

        public ExtensionImplementedAttribute(string extension)
        {
            m_sExtension = extension;
        }

        public string Extension
        {
            get { return m_sExtension; }
        }
    }
}
