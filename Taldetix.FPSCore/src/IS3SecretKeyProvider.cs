namespace Taldetix.FPSCore.Classes
{
    /// <summary>
    /// Supplies the key that encrypted source URLs are decrypted with.
    /// </summary>
    public interface IS3SecretKeyProvider
    {
        string SecretKey { get; }
    }
}
