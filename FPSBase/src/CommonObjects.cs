using System.Collections.Generic;

namespace FPSBase
{
    public static class CommonObjects
    {
        //filenames that we will treat as office documents (as opposed to images or 3D)
        public static readonly string[] OfficeExtensions = new[] {
            "doc", "docx", "ppt", "pptx", "xls", "xlsx", "rtf", "pdf", "txt", "text", "docm", "pptm", "xlsm", "xltx"
        };

        //Images are handled differently
        public static readonly string[] ImageExtensions = new[] { "jpeg", "jpg", "png" };


        //this variable is manually changed to ensure that when caches are expected to be rebuilt due to architectural changes, this is done - all current caches expire
        //It should be possible to upgrade FPS without the risk of stale caches persisting
        //It should never be a value used by the server - it should be entirely for purposes of protecting the cache file
        public static string CacheAccessGuid = "{E376A7B6-31A7-4E95-855C-AF9BFE4919F3}";

        /// <summary>
        /// This class defines the structure of a JSON message returned to the client in response from /api/page_ratios
        /// </summary>
        public class page_ratios
        {
            /// <summary>
            /// Property names are lower case with underscores because they are serialised straight
            /// into the JSON that clients read, so renaming one changes the wire format.
            /// </summary>
            public CommonObjects.pagination pagination{ get; set; }
            public List<CommonObjects.page_ratio> pages { get; set; }

            /// <summary>
            /// Taken from available_formats as the entry with the highest rating.
            /// </summary>
            public converted_format preferred_format { get; set; }

            public List<converted_format> available_formats { get; set; }
        }

        public class pagination
        {
            public int current_page { get; set; }

            public int total_pages { get; set; }

            public int total_entries { get; set; }
        }

        public class page_ratio
        {
            public int page { get; set; }

            /// <summary>
            /// Taken together with width, this gives the page's proportions, so a client can lay
            /// out a page before it is rendered.
            /// </summary>
            public decimal ratio { get; set; }

            public decimal width { get; set; }
        }

        public class converted_format
        {
            public bool split_by_page { get; set; }

            public string mime_type { get; set; }

            public string url_template { get; set; }

            /// <summary>
            /// A higher rating means a more preferred format. A rating of zero or less is never
            /// sent, because such formats are filtered out.
            /// </summary>
            public int rating { get; set; }

        }

        /// <summary>
        /// This class defines the structure of a JSON message returned to the client in response from /api/pages
        /// </summary>
        public class number_of_pages
        {
            public int number { get; set; }
        }

        public class error_message
        {
            public string error { get; set; }
        }

        /// <summary>
        /// ratio is stored separately from width and height, so a producer must keep all three
        /// consistent.
        /// </summary>
        public class page_dimensions
        {
            public decimal width { get; set; }
            public decimal height { get; set; }
            public decimal ratio { get; set; }
        }
    }
}
