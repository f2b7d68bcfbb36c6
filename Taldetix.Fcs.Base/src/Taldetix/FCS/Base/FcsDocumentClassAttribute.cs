using System;

namespace Taldetix.Fcs.Base
{
    /// <summary>
    /// Tagging assemblies with the classes of document that they support - this
    /// allows us to e.g. have an XPS document that is a UntaggedDocument and not find us
    /// using that as the XPS converter when printing
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class FcsDocumentClassAttribute : Attribute
    {
        private DocumentClasses m_class;

        public FcsDocumentClassAttribute(DocumentClasses supportedDocumentClass)
        {
            m_class = supportedDocumentClass;
        }

        public DocumentClasses SupportedDocumentClass
        {
            get { return m_class; }
        }
    }
}
