/*
 * Supplies fixed configuration to the document-processing library through ISettings. Every
 * timeout, size limit and flag is a constant. File locations come from mapping
 * application-relative paths onto the web host's disk, and temporary files go to the system temp
 * directory. Thumbnail mode, cache bypass and file URLs are off, and background work is disabled.
 */
using System;
using System.IO;
using System.Net.Http;
using FPSBase.Interfaces;

namespace CompareProxy.FPSSupport
{
    internal class Settings : ISettings
    {
        public string MapPath(string source) => System.Web.Hosting.HostingEnvironment.MapPath(source);
        public string BinPath => MapPath("~/bin");
        public bool ThumbnailMode => false;
        public bool NoCache => false;
        public TimeSpan AsposeLoadTimeLimit => TimeSpan.FromSeconds(30);
        public TimeSpan BackgroundRenderingDelay => TimeSpan.FromSeconds(30);
        public TimeSpan AsposeConvertTimeLimit => TimeSpan.FromSeconds(30);
        public TimeSpan AsposeRenderTimeLimit => TimeSpan.FromSeconds(30);
        public int ThumbnailMaxSizePixels => 300;
        public int XpdfPageInfoTimeOut => 30000;
        public int XpdfConvertTimeOut => 30000;
        public string TempPath => Path.GetTempPath();
        public TimeSpan AsposeInfoTimeLimit => TimeSpan.FromSeconds(30);
        public TimeSpan AsposeAppendTimeLimit => TimeSpan.FromSeconds(30);
        public int ImageMagickIdentifyTimeOut => 30000;
        public int ImageMagickConvertTimeOut => 30000;
        public int ThumbnailVideoDelaySeconds => 30;
        public TimeSpan ThumbnailVideoGenerateTimeLimit => TimeSpan.FromSeconds(30);
        /// <summary>
        /// 256 MiB, or 268,435,456 bytes; the product stays within int range and is widened to
        /// long.
        /// </summary>
        public long SourceFileMaxSizeBytes => 256 * 1024 * 1024;
        public string FilesPath => MapPath("~/App_Data/Files");
        public string PerfLogPath => MapPath("~/App_Data/Perflogs");
        public bool AllowFileURLs => false;

        public string ThumbnailDefaultImageLocation => "";

        public TimeSpan ThumbnailSpritingTimeLimit => TimeSpan.FromSeconds(30);

        /// <summary>
        /// 256 KiB, or 262,144 bytes.
        /// </summary>
        public int MaximumPNGSizeBytes => 256 * 1024;
        public bool DisableBackground => true;
    }
}
