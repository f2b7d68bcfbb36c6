using System;

using Taldetix.Fcs.Base;

namespace Taldetix.Fcs.DocObjects.WordProcessor
{
  /// <summary>
  /// An object representing a font.
  /// </summary>
  public class FCSFont
  {
    /// <summary>
    /// Enumeration representing the major font families.
    /// </summary>
    public enum FontFamilies
    {
      /// <summary>
      /// Unknown font family.
      /// </summary>
      Unknown = 0,
      /// <summary>
      /// Roman font family.
      /// </summary>
      Roman = 1,
      /// <summary>
      /// Swiss font family.
      /// </summary>
      Swiss = 2,
      /// <summary>
      /// Modern font family.
      /// </summary>
      Modern = 3,
      /// <summary>
      /// Script font family.
      /// </summary>
      Script = 4,
      /// <summary>
      /// Decorative font family.
      /// </summary>
      Decorative = 5,
      /// <summary>
      /// Technical font family.
      /// </summary>
      Technical = 6,
      /// <summary>
      /// Bidirectional font family.
      /// </summary>
      Bidirectional = 7,
      /// <summary>
      /// Auto font family.
      /// </summary>
      Auto = 8,
    }

    /// <summary>
    /// Enumeration representing the pitches of fonts.
    /// </summary>
    public enum Pitches
    {
      /// <summary>
      /// Default pitch.
      /// </summary>
      Default = 0,
      /// <summary>
      /// Fixed pitch.
      /// </summary>
      Fixed = 1,
      /// <summary>
      /// Variable pitch.
      /// </summary>
      Variable = 2,
    }

    /// <summary>
    /// Enumeration representing the type of fonts.
    /// </summary>
    public enum FontTypes
    {
      /// <summary>
      /// Default type.
      /// </summary>
      Default = 0,
      /// <summary>
      /// TrueType.
      /// </summary>
      TrueType = 1,
    }
    /// <summary>
    /// Constructor.  Sets the unicode ranges to 0.
    /// </summary>
    public FCSFont()
    {
      // Only the unicode ranges and the theme and major/minor flags are set here; every other
      // field keeps the runtime default, so Name, CharSet, AlternateName, FontData and
      // PanoseInformation start as null and Number, CharSetId and CodePage as zero.
      m_UnicodeRangeUsb0 = 0;
      m_UnicodeRangeUsb1 = 0;
      m_UnicodeRangeUsb2 = 0;
      m_UnicodeRangeUsb3 = 0;
      m_UnicodeRangeCsb0 = 0;
      m_UnicodeRangeCsb1 = 0;
      // The five flags are cleared so a new font claims no theme slot and is neither major nor
      // minor until a reader sets them.
      m_HAnsiTheme = false;
      m_EastAsiaTheme = false;
      m_BidiTheme = false;
      m_Major = false;
      m_Minor = false;
    }

    /// <summary>
    /// The current font's number.
    /// </summary>
    public int Number
    {
      get
      {
        // Number is a plain int with no uniqueness check; keeping numbers distinct across a font
        // table is up to whoever fills it.
        return m_Number;
      }
      set
      {
        m_Number = value;
      }
    }

    /// <summary>
    /// The font family of the current font.
    /// </summary>
    public FontFamilies Family
    {
      get
      {
        // An unset family reads as Unknown, because the zero value of FontFamilies is Unknown.
        return m_Family;
      }
      set
      {
        m_Family = value;
      }
    }

    /// <summary>
    /// The current font's character set.
    /// </summary>
    public string CharSet
    {
      get
      {
        // CharSet and CharSetId are stored separately and never kept in step; setting one does not
        // update the other.
        return m_CharSet;
      }
      set
      {
        m_CharSet = value;
      }
    }

    /// <summary>
    /// The current font's character set id.
    /// </summary>
    public int CharSetId
    {
      get
      {
        return m_CharSetId;
      }
      set
      {
        m_CharSetId = value;
      }
    }

    /// <summary>
    /// The current font's pitch.
    /// </summary>
    public Pitches Pitch
    {
      get
      {
        // An unset pitch reads as Default, the zero value of Pitches.
        return m_Pitch;
      }
      set
      {
        m_Pitch = value;
      }
    }

    /// <summary>
    /// The current font's name.
    /// </summary>
    public string Name
    {
      get
      {
        return m_Name;
      }
      set
      {
        m_Name = value;
      }
    }

    /// <summary>
    /// The alternate font's name.
    /// </summary>
    public string AlternateName
    {
      get
      {
        return m_AlternateName;
      }
      set
      {
        m_AlternateName = value;
      }
    }

    /// <summary>
    /// The font substitution that defines how one font should be rendered in a 
    /// display when the original font is unavailable or unable to be packaged 
    /// when the document is exported to an application readable type, such as 
    /// an html document for display in a web browser. 
    /// </summary>
    public EmbeddedFont FontData
    {
      get
      {
        // The embedded font is held by reference, so a caller that changes the returned object
        // changes this font too.
        return m_Font;
      }
      set
      {
        m_Font = value;
      }
    }

    /// <summary>
    /// Property with all the Panose information for a font.
    /// <seealso cref="WordProcessor.PanoseInformation"/>
    /// </summary>
    public PanoseInformation PanoseInformation
    {
      get
      {
        return m_PanoseInformation;
      }
      set
      {
        m_PanoseInformation = value;
      }
    }

    /// <summary>
    /// The current font's type.
    /// </summary>
    public FontTypes Type
    {
      get
      {
        // An unset type reads as Default, the zero value of FontTypes, not TrueType.
        return m_Type;
      }
      set
      {
        m_Type = value;
      }
    }

    /// <summary>
    /// The code page is a number that specifies a character set from the 
    /// ANSI standard, such as "0", "1250", "1252" or "1253". The code page 
    /// is a default that affects the text for which the font attribute is 
    /// applicable.
    /// </summary>
    public short CodePage
    {
      get
      {
        // CodePage is a short, so values above 32767 cannot be stored without wrapping to a
        // negative number.
        return m_CodePage;
      }
      set
      {
        m_CodePage = value;
      }
    }

    /// <summary>
    /// The current font's Major status.
    /// </summary>
    public Boolean Major
    {
      // The U1 marshalling attributes make these Boolean members cross an interop boundary as one
      // byte, not the four-byte default for a Boolean.
      [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return m_Major;
      }
      [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
      set
      {
        m_Major = value;
      }
    }

    /// <summary>
    /// The current font's Minor status.
    /// </summary>
    public Boolean Minor
    {
      [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return m_Minor;
      }
      [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
      set
      {
        m_Minor = value;
      }
    }

    /// <summary>
    /// The current font's HAnsiTheme status.
    /// </summary>
    public Boolean HAnsiTheme
    {
      [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return m_HAnsiTheme;
      }
      [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
      set
      {
        m_HAnsiTheme = value;
      }
    }

    /// <summary>
    /// The current font's EastAsiaTheme status.
    /// </summary>
    public Boolean EastAsiaTheme
    {
      [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return m_EastAsiaTheme;
      }
      [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
      set
      {
        m_EastAsiaTheme = value;
      }
    }

    /// <summary>
    /// The current font's BidiTheme status.
    /// </summary>
    public Boolean BidiTheme
    {
      [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return m_BidiTheme;
      }
      [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
      set
      {
        m_BidiTheme = value;
      }
    }

    /// <summary>
    /// Usb0 unicode range.
    /// </summary>
    public int UnicodeRangeUsb0
    {
      get
      {
        // Each range mask is a signed int, so a mask with its top bit set reads back as a negative
        // number; compare bits, not signs.
        return m_UnicodeRangeUsb0;
      }
      set
      {
        m_UnicodeRangeUsb0 = value;
      }
    }

    /// <summary>
    /// Usb1 unicode range.
    /// </summary>
    public int UnicodeRangeUsb1
    {
      get
      {
        return m_UnicodeRangeUsb1;
      }
      set
      {
        m_UnicodeRangeUsb1 = value;
      }
    }

    /// <summary>
    /// Usb2 unicode range.
    /// </summary>
    public int UnicodeRangeUsb2
    {
      get
      {
        return m_UnicodeRangeUsb2;
      }
      set
      {
        m_UnicodeRangeUsb2 = value;
      }
    }

    /// <summary>
    /// Usb3 unicode range.
    /// </summary>
    public int UnicodeRangeUsb3
    {
      get
      {
        return m_UnicodeRangeUsb3;
      }
      set
      {
        m_UnicodeRangeUsb3 = value;
      }
    }

    /// <summary>
    /// Csb0 unicode range.
    /// </summary>    
    public int UnicodeRangeCsb0
    {
      get
      {
        return m_UnicodeRangeCsb0;
      }
      set
      {
        m_UnicodeRangeCsb0 = value;
      }
    }

    /// <summary>
    /// Csb1 unicode range.
    /// </summary>
    public int UnicodeRangeCsb1
    {
      get
      {
        return m_UnicodeRangeCsb1;
      }
      set
      {
        m_UnicodeRangeCsb1 = value;
      }
    }

    // Variables
    private int m_Number;
    /// <summary>
    /// These fields have no locking; an instance should not be written from more than one thread at
    /// once.
    /// </summary>
    private FontFamilies m_Family;
    private string m_CharSet;
    private int m_CharSetId;
    private Pitches m_Pitch;
    private string m_Name;
    private string m_AlternateName;
    private EmbeddedFont m_Font;
    private PanoseInformation m_PanoseInformation;
    private FontTypes m_Type;
    private short m_CodePage;
    private Boolean m_Major;
    private Boolean m_Minor;
    private Boolean m_HAnsiTheme;
    private Boolean m_EastAsiaTheme;
    private Boolean m_BidiTheme;
    private int m_UnicodeRangeUsb0;
    private int m_UnicodeRangeUsb1;
    private int m_UnicodeRangeUsb2;
    private int m_UnicodeRangeUsb3;
    private int m_UnicodeRangeCsb0;
    private int m_UnicodeRangeCsb1;
  }
}
