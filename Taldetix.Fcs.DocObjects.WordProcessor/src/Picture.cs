using System.Collections.ObjectModel;
using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
	/// <summary>
	/// Picture Element
	/// </summary>
	public class Picture : Fcs.Base.ContentElement
	{
		#region Public Enums

		/// <summary>
		/// Picture Types
		/// </summary>
		public enum PictureTypes
		{
			/// <summary>
			/// Windows Enhanced Metafile
			/// </summary>
			EnhancedMetafile,
			/// <summary>
			/// PNG
			/// </summary>
			Png,
			/// <summary>
			/// JPEG
			/// </summary>
			Jpeg,
			/// <summary>
			/// Macintosh QuickDraw/PICT
			/// </summary>
			MacQuickDraw,
			/// <summary>
			/// Device-independent bitmap
			/// </summary>
			DeviceIndependentBitmap,
			/// <summary>
			/// Device-dependent bitmap
			/// </summary>
			DeviceDependentBitmap,
			/// <summary>
			/// Windows Metafile
			/// </summary>
			WindowsMetafile,
			/// <summary>
			/// OS/2 metafile
			/// </summary>
			OS2Metafile
		}


		/// <summary>
		/// Windows metafile mapping modes
		/// </summary>
		public enum WindowsMetafileMappingModes
		{
			/// <summary>
			/// MM_TEXT
			/// </summary>
			Text,	
			/// <summary>	
			/// MM_LOMETRIC
			/// </summary>
			Lometric,
			/// <summary>	
			/// MM_HIMETRIC
			/// </summary>
			Himetric,	
			/// <summary>	
			/// MM_LOENGLISH
			/// </summary>
			Loenglish,
			/// <summary>
			/// MM_HIENGLISH
			/// </summary>
			Hienglish,	
			/// <summary>	
			/// MM_TWIPS
			/// </summary>
			Twips,		
			/// <summary>	
			/// MM_ISOTROPIC
			/// </summary>
			Isotropic,
			/// <summary>
			/// MM_ANISOTROPIC
			/// </summary>
			Anisotropic	
		}


		/// <summary>
		/// OS/2 Metafile Types
		/// </summary>
		public enum OS2MetafileTypes
		{
			/// <summary>
			/// MAPMODE_ARBITRARY
			/// </summary>
			Arbitrary,	
			/// <summary>	
			/// MAPMODE_PELS
			/// </summary>
			Pels,
			/// <summary>
			/// MAPMODE_LOMETRIC
			/// </summary>
			Lometric,	
			/// <summary>
			/// MAPMODE_HIMETRIC
			/// </summary>
			Himetric,	
			/// <summary>
			/// MAPMODE_LOENGLISH
			/// </summary>
			Loenglish,	
			/// <summary>	
			/// MAPMODE_HIENGLISH
			/// </summary>
			Hienglish,	
			/// <summary>	
			/// MAPMODE_TWIPS
			/// </summary>
			Twips		
		}

		#endregion

		/// <summary>
		/// Shading and border are held by reference and start null.
		/// </summary>
		private ShadingDefinition m_ShadingReference;
		private BorderDefinition m_BorderReference;
		/// <summary>
		/// Defaults to EnhancedMetafile, the first member, until set.
		/// </summary>
		private PictureTypes m_PictureType;
		/// <summary>
		/// The three bitmap fields start at zero; nothing here checks them against PictureType.
		/// </summary>
		private int m_iBitmapBitsPerPixel;
		private int m_iBitmapColorPlanes;
		private int m_iBitmapBytesPerRasterLine;
		/// <summary>
		/// Each mapping-mode field is relevant only for its own metafile type, but both are always
		/// stored.
		/// </summary>
		private WindowsMetafileMappingModes m_WindowsMetafileMappingMode;
		private OS2MetafileTypes m_OS2MetafileType;
		/// <summary>
		/// Source size is in pixels, while layout size is in twips, so the two cannot be compared
		/// without converting.
		/// </summary>
		private int m_iSourceWidth;		//Source image width in pixels
		private int m_iSourceHeight;	//Source image height in pixels
		private int m_iLayoutWidth;		//Width to use for layout in twips
		private int m_iLayoutHeight;	//Height to use for layout in twips
		/// <summary>
		/// Zero until set; no default scale is filled in here.
		/// </summary>
		private int m_iHorizontalScaling;
		private int m_iVerticalScaling;
		private bool m_bFitFrame;
		private Collection<ShapeProperty> m_PictureProperties;
		private bool m_WordArt;
		/// <summary>
		/// Crop values start at zero, meaning no crop, and their units are not fixed here.
		/// </summary>
		private int m_cropTop;
		private int m_cropBottom;
		private int m_cropLeft;
		private int m_cropRight;
		private bool m_MetafileContainsBitmap;
		private int m_MetafileBitmapBitsPerPixel;
		/// <summary>
		/// Zero until set, so any division by this value needs a guard.
		/// </summary>
		private int m_MetafileUnitsPerInch;
		/// <summary>
		/// Null until assigned; uniqueness is not checked here.
		/// </summary>
		private string m_sUniqueIdentifier;
		private int m_iTagId;
		/// <summary>
		/// Raw image bytes stored one element at a time in insertion order.
		/// </summary>
		private Collection<byte> m_PictureData;

		/// <summary>
		/// Constructor
		/// </summary>
		public Picture() 
            : base(DocElementTypes.WPpicture)
		{
			// Both collections are created here, so PictureData and PictureProperties are never
			// null.
			m_PictureData = new Collection<byte>();
			m_PictureProperties = new Collection<ShapeProperty>();
		}


		/// <summary>
		/// Gets or sets Shading reference.
		/// </summary>
		public ShadingDefinition Shading
		{
			get
			{
				return m_ShadingReference;
			}
			set
			{
				m_ShadingReference = value;
			}
		}


		/// <summary>
		/// Gets or sets Border reference.
		/// </summary>
		public BorderDefinition Border
		{
			get
			{
				return m_BorderReference;
			}
			set
			{
				m_BorderReference = value;
			}
		}


		/// <summary>
		/// Gets or sets the picture type.
		/// </summary>
		public PictureTypes PictureType
		{
			get
			{
				return m_PictureType;
			}
			set
			{
				m_PictureType = value;
			}
		}


		/// <summary>
		/// Gets or sets the bitmap's bits per pixel.
		/// </summary>
		public int BitmapBitsPerPixel
		{
			get
			{
				return m_iBitmapBitsPerPixel;
			}
			set
			{
				m_iBitmapBitsPerPixel = value;
			}
		}


		/// <summary>
		/// Gets or sets the bitmap's color planes.
		/// </summary>
		public int BitmapColorPlanes
		{
			get
			{
				return m_iBitmapColorPlanes;
			}
			set
			{
				m_iBitmapColorPlanes = value;
			}
		}


		/// <summary>
		/// Gets or sets the bitmap's bytes per raster line.
		/// </summary>
		public int BitmapBytesPerRasterLine
		{
			get
			{
				return m_iBitmapBytesPerRasterLine;
			}
			set
			{
				m_iBitmapBytesPerRasterLine = value;
			}
		}


		/// <summary>
		/// Gets or sets the Windows meta file mapping mode.
		/// </summary>
		public WindowsMetafileMappingModes WindowsMetafileMappingMode
		{
			get
			{
				return m_WindowsMetafileMappingMode;
			}
			set
			{
				m_WindowsMetafileMappingMode = value;
			}
		}


		/// <summary>
		/// Gets or sets the OS/2 meta file type.
		/// </summary>
		public OS2MetafileTypes OS2MetafileType
		{
			get
			{
				return m_OS2MetafileType;
			}
			set
			{
				m_OS2MetafileType = value;
			}
		}


		/// <summary>
		/// Gets or sets source width.
		/// </summary>
		public int SourceWidth
		{
			get
			{
				return m_iSourceWidth;
			}
			set
			{
				m_iSourceWidth = value;
			}
		}


		/// <summary>
		/// Gets or sets source height.
		/// </summary>
		public int SourceHeight
		{
			get
			{
				return m_iSourceHeight;
			}
			set
			{
				m_iSourceHeight = value;
			}
		}


		/// <summary>
		/// Gets or sets layout width.
		/// </summary>
		public int LayoutWidth
		{
			get
			{
				return m_iLayoutWidth;
			}
			set
			{
				m_iLayoutWidth = value;
			}
		}


		/// <summary>
		/// Gets or sets layout height.
		/// </summary>
		public int LayoutHeight
		{
			get
			{
				return m_iLayoutHeight;
			}
			set
			{
				m_iLayoutHeight = value;
			}
		}


		/// <summary>
		/// Gets or sets horizontal scaling.
		/// </summary>
		public int HorizontalScaling
		{
			get
			{
				return m_iHorizontalScaling;
			}
			set
			{
				m_iHorizontalScaling = value;
			}
		}


		/// <summary>
		/// Gets or sets Vertical scaling.
		/// </summary>
		public int VerticalScaling
		{
			get
			{
				return m_iVerticalScaling;
			}
			set
			{
				m_iVerticalScaling = value;
			}
		}


		/// <summary>
		/// Gets or sets fit frame.
		/// </summary>
		public bool FitFrame
		{
			get
			{
				return m_bFitFrame;
			}
			set
			{
				m_bFitFrame = value;
			}
		}


		/// <summary>
		/// Gets a collection of picture properties.
		/// </summary>
		public Collection<ShapeProperty> PictureProperties
		{
			get { return m_PictureProperties; }
		}


		/// <summary>
		/// Gets or sets if this is a word art(drawing object).
		/// </summary>
		public bool WordArt
		{
			get
			{
				return m_WordArt;
			}
			set
			{
				m_WordArt = value;
			}
		}


		/// <summary>
		/// Gets or sets crop top.
		/// </summary>
		public int CropTop
		{
			get
			{
				return m_cropTop;
			}
			set
			{
				m_cropTop = value;
			}
		}


		/// <summary>
		/// Gets or sets crop bottom.
		/// </summary>
		public int CropBottom
		{
			get
			{
				return m_cropBottom;
			}
			set
			{
				m_cropBottom = value;
			}
		}


		/// <summary>
		/// Gets or sets crop left.
		/// </summary>
		public int CropLeft
		{
			get
			{
				return m_cropLeft;
			}
			set
			{
				m_cropLeft = value;
			}
		}


		/// <summary>
		/// Gets or sets crop right.
		/// </summary>
		public int CropRight
		{
			get
			{
				return m_cropRight;
			}
			set
			{
				m_cropRight = value;
			}
		}

		/// <summary>
		/// Gets or sets if the metafile contains a bitmap.
		/// </summary>
		public bool MetafileContainsBitmap
		{
			get
			{
				return m_MetafileContainsBitmap;
			}
			set
			{
				m_MetafileContainsBitmap = value;
			}
		}


		/// <summary>
		/// Gets or sets the metafile bitmaps bits per pixel.
		/// </summary>
		public int MetafileBitmapBitsPerPixel
		{
			get
			{
				return m_MetafileBitmapBitsPerPixel;
			}
			set
			{
				m_MetafileBitmapBitsPerPixel = value;
			}
		}


		/// <summary>
		/// Gets or sets the metafile units per inch.
		/// </summary>
		public int UnitsPerInch
		{
			get
			{
				return m_MetafileUnitsPerInch;
			}
			set
			{
				m_MetafileUnitsPerInch = value;
			}
		}


		/// <summary>
		/// Gets or sets picture's unique identifier.
		/// </summary>
		public string UniqueIdentifier
		{
			get
			{
				return m_sUniqueIdentifier;
			}
			set
			{
				m_sUniqueIdentifier = value;
			}
		}


		/// <summary>
		/// Gets or sets the picture tag id for identification purposes.
		/// </summary>
		public int TagId
		{
			get
			{
				return m_iTagId;
			}
			set
			{
				m_iTagId = value;
			}
		}


		/// <summary>
		/// Gets a collection containing the bytes of the actual picture.
		/// </summary>
		public Collection<byte> PictureData
		{
			// Read-only reference; callers append bytes to it directly.
			get { return m_PictureData; }
		}
	}
}
