/*
 * Holds the page number, lower-cased fixing text and size limit for one page image. In thumbnail
 * mode the constructor forces page 1 and caps the size.
 */
namespace Taldetix.FPSCore.Classes.Conversion
{
	using System;

	using FPSBase.Interfaces;

	public class ImagePageRenderParams : IImagePageRenderParams
	{
		public string Fixing { get; set; }
		public int MaxSize { get; set; }
		public int PageNumber { get; set; }

		public bool CacheOnly { get; set; }
		
		public ImagePageRenderParams(ISettings settings, int page, string fixing = "", int size = 0)
		{
			PageNumber = settings.ThumbnailMode ? 1 : page;
			Fixing = fixing.ToLowerInvariant();
			// Math.Min applies the thumbnail cap: a requested size of 800 with a 300-pixel cap
			// gives 300. Outside thumbnail mode the size passes through unchanged.
			MaxSize = settings.ThumbnailMode ? Math.Min(size, settings.ThumbnailMaxSizePixels) : size;
		}

		public override string ToString()
		{
			return $"{PageNumber}-{Fixing}-{MaxSize}";
		}
	}
}
