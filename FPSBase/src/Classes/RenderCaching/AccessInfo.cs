using System;

namespace FPSBase.Classes.RenderCaching
{
    public class AccessInfo
    {
        /// <param name="location">The full path to the file in the cache</param>
        public AccessInfo(string location)
        {
            Location = location;
        }

        /// <summary>
        /// Not set by the constructor; it stays DateTime.MinValue until assigned.
        /// </summary>
        public DateTime TimeStamp { get; set; }
        public string Location { get; }
    }
}
