// Stand-in for the Aspose.Words licence class: no licence file is ever accepted, so SetLicense always refuses.
using System;
using System.IO;

namespace Aspose.Words
{
    public class License
    {
        public void SetLicense(string licenseName)
        {
            throw new InvalidOperationException($"Cannot find license '{licenseName}'.");
        }

        public void SetLicense(Stream stream)
        {
            throw new InvalidOperationException("The license is not valid for this product.");
        }
    }
}
