/*
 * Marks an endnote as a destination element of type WPendNote that carries a numeric Id.
 */
using System.Runtime.InteropServices;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
    public class EndNote : DestinationElement
    {
        #region Constructors

        public EndNote ([MarshalAs (UnmanagedType.U1)] bool bStart) : base (DocElementTypes.WPendNote, bStart)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Starts at zero until a caller sets it.
        /// </summary>
        public int Id { get; set;}

        #endregion
    }

}
