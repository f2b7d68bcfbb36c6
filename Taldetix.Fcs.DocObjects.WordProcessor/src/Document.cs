/*
 * Defines the word-processor document as a destination element of type
 * DocElementTypes.WordProcessorDocument.
 */
using System.Runtime.InteropServices;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	public class Document : DestinationElement
	{
        #region Constructors

        /// <summary>
        /// bStart is marshalled as one byte and goes to the base unchanged.
        /// </summary>
        public Document([MarshalAs (UnmanagedType.U1)] bool bStart) : base (DocElementTypes.WordProcessorDocument, bStart)
        {
        }

        #endregion
	}

}
