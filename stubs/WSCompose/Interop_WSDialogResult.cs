// Stand-in for the Interop.WSCompose interop assembly: canonical copy of the compositor's COM interface/enum (same GUID as the embedded copy in Taldetix.Fcs.Base).
namespace Interop.WSCompose
{
    /// <summary>
    /// The answer passed to SetDialogResult. No value is used.
    /// </summary>
    
    public enum WSDialogResult
    {
    }
}
