/*
 * Packs a Color into an int with red in the lowest byte.
 */
using System.Drawing;

namespace Taldetix.FCS.Base
{
    public static class ExtensionMethods
    {
        public static int ToBgr(this Color color)
        {
            if (color.R == 255 && color.G == 255 && color.B == 255 && color.A == 255)
                return -1;

            // (1,2,3) gives 1 + 512 + 196608 = 197121; alpha is dropped.
            return color.R + (color.G << 8) + (color.B << 16);
        }
    }
}
