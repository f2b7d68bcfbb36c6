namespace Interop.WSCompose
{
    /// <summary>
    /// The compositor's constants module. Only the nested access-mode enum is named (by an alias).
    /// </summary>
    public abstract class WSCompConstants
    {
        public enum WSRTF_FILE_ACCESS_MODE_TYPES
        {
        }
    }
}
