namespace Interop.WSCompose
{
    /// <summary>
    /// The answer passed to SetDialogResult. No value is used.
    /// </summary>
    public enum WSDialogResult
    {
    }
}
