namespace Interop.WSCompose
{
    /// <summary>
    /// The compositor's constants module. Only the nested access-mode enum is named (by an alias).
    /// </summary>
    public abstract class WSCompConstants
    {
        [System.Runtime.InteropServices.TypeIdentifier("801656BE-984B-43FB-98C5-D8FF81737581", "Interop.WSCompose.WSCompConstants.WSRTF_FILE_ACCESS_MODE_TYPES")]
        public enum WSRTF_FILE_ACCESS_MODE_TYPES
        {
        }
    }
}
