namespace Interop.WSCompose
{
    /// <summary>
    /// The answer passed to SetDialogResult. No value is used.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifier("801656BE-984B-43FB-98C5-D8FF81737581", "Interop.WSCompose.WSDialogResult")]
    public enum WSDialogResult
    {
    }
}
