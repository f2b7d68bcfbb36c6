namespace Taldetix.FPSCore.Classes
{
    /// <summary>
    /// Host facts the processors need: where temp files go, and whether a path is a test document.
    /// </summary>
    public interface IEnvironment
    {
        string GetTempPath();
        bool IsTestPath(string path);
    }
}
