using System.Text;

namespace Taldetix.Document.Services.Compare.Properties
{
    /// <summary>
    /// The two sample documents Ping compares.
    /// </summary>
    internal static class Resources
    {
        internal static byte[] Original => Encoding.ASCII.GetBytes("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Arial;}}\\f0 The quick brown fox jumps over the lazy dog.\\par It was the best of times.\\par}");

        internal static byte[] Modified => Encoding.ASCII.GetBytes("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Arial;}}\\f0 The quick red fox jumps over the sleeping dog.\\par It was the best of times.\\par}");
    }
}
