/*
 * Holds the settings of one document comparison and converts them between three forms: a key=value
 * rendering-set string, JSON, and calls on the compositor's option and highlight-style interfaces.
 * The static constructor reflects once over the class's properties. Their OptionId attributes
 * build case-insensitive key maps and string parsers, their CompositorOptionId attributes build a
 * list of actions that push values to the compositor, and a property lacking the required markers
 * stops type initialization with an exception. An instance is filled by Parse,
 * LoadRenderingOptions or JSON, then handed to Configure, which sends plain options first and
 * highlight styles second. PostProcessOptions derives dependent values such as legend flags,
 * highlight colours and move and font-change styles; it runs in the constructor, after
 * LoadRenderingOptions and at the start of Configure, so direct assignments to derived properties
 * do not last.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using Interop.WSCompose;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using OptIds = Interop.WSCompose.OptIds;

namespace Taldetix.FCS.Base
{
    /// <summary>
    /// Mutable holder for one comparison's settings. The five static collections below are written
    /// only during type initialization and are then shared by every instance.
    /// </summary>
    public class CompareOptions
    {
        /// <summary>
        /// Maps a lowercased rendering-set key to a property name. Each OptionId property
        /// contributes its RenderingSetEntry, its own name (unless that equals the entry ignoring
        /// case) and every alternate entry, so LoadRenderingOptions can match any of these
        /// spellings in any case.
        /// </summary>
        private static readonly Dictionary<string, string> _forwardMap;
        /// <summary>
        /// Maps a property name to the lowercased first key added for it, which is its
        /// RenderingSetEntry. ToString uses it to choose and sort the properties it writes.
        /// </summary>
        private static readonly Dictionary<string, string> _reverseMap;
        /// <summary>
        /// Holds the same first key with its declared casing; ToString writes it as the key text,
        /// so output keys look exactly as declared in the attribute.
        /// </summary>
        private static readonly Dictionary<string, string> _rawReverseMap;
        /// <summary>
        /// Maps a property name to an action that parses a string value and assigns it to that
        /// property. Properties whose names start with TER get no entry, so a rendering string
        /// cannot set them.
        /// </summary>
        private static readonly Dictionary<string, Action<CompareOptions, string>> _setters;
        /// <summary>
        /// Holds one action per property that has CompositorOptionId and lacks
        /// DoNotSetOnCompositor. Configure runs them in the order reflection listed the properties,
        /// and each action reads the property's current value.
        /// </summary>
        private static readonly List<Action<IWSCompOpts, CompareOptions>> _compositorSetters;

        /// <summary>
        /// 0xffffffff does not fit in an int, so every int use of it goes through an unchecked cast
        /// that yields -1. That -1 acts as a marker colour: FromBgr maps it to Color.FromArgb(-1),
        /// and Format writes it back as "-1". SetOption(bool) also reuses this value as the
        /// encoding of true.
        /// </summary>
        private const uint WS_COLOUR_AUTO = 0xffffffff;
        /// <summary>
        /// The colour constants pack red in the low byte, green in the middle byte and blue in the
        /// high byte, which is the layout FromBgr unpacks. For example, WS_COLOUR_RED 0x0000ff
        /// gives r=255, and WS_COLOUR_BLUE 0xff0000 gives b=255.
        /// </summary>
        private const int WS_COLOUR_WHITE = 0xffffff;
        private const int WS_COLOUR_GREY_10 = 0xe5e5e5;
        private const int WS_COLOUR_GREY_20 = 0xcccccc;
        private const int WS_COLOUR_GREY_30 = 0xb2b2b2;
        private const int WS_COLOUR_GREY_40 = 0x999999;
        private const int WS_COLOUR_GREY_50 = 0x7f7f7f;
        private const int WS_COLOUR_GREY_60 = 0x666666;
        private const int WS_COLOUR_GREY_70 = 0x4c4c4c;
        private const int WS_COLOUR_GREY_80 = 0x333333;
        private const int WS_COLOUR_GREY_90 = 0x191919;
        private const int WS_COLOUR_BLACK = 0;
        private const int WS_COLOUR_DARK_RED = 0x000080;
        private const int WS_COLOUR_DARK_GREEN = 0x008000;
        private const int WS_COLOUR_DARK_YELLOW = 0x008080;
        private const int WS_COLOUR_DARK_BLUE = 0x800000;
        private const int WS_COLOUR_DARK_MAGENTA = 0x800080;
        private const int WS_COLOUR_DARK_CYAN = 0x808000;
        private const int WS_COLOUR_LIGHT_GREY = 0xc0c0c0;
        private const int WS_COLOUR_MEDIUM_GREY = 0x808080;
        private const int WS_COLOUR_RED = 0x0000ff;
        private const int WS_COLOUR_GREEN = 0x00c000;
        private const int WS_COLOUR_YELLOW = 0x00ffff;
        private const int WS_COLOUR_BLUE = 0xff0000;
        private const int WS_COLOUR_MAGENTA = 0xff00ff;
        private const int WS_COLOUR_CYAN = 0xffff00;
        private const int WS_COLOUR_PALE_RED = 0xccccff;
        private const int WS_COLOUR_PALE_GREEN = 0xccc0cc;
        private const int WS_COLOUR_PALE_YELLOW = 0xccffff;
        private const int WS_COLOUR_PALE_BLUE = 0xffcccc;
        private const int WS_COLOUR_PALE_MAGENTA = 0xffccff;
        private const int WS_COLOUR_PALE_CYAN = 0xffffcc;
        private const int WS_TABLE_CHANGE_CHANGEWITHCHARS = 0;
        private const int WS_TABLE_CHANGE_CHANGEWITHOUTCHARS = 1;
        private const int WS_TABLE_CHANGE_ORIGINALANDMODIFIED = 2;
        private const int WS_TABLE_CHANGE_MODIFIEDONLY = 3;
        /// <summary>
        /// Default for ComparisonProgramName, which Configure sends to the compositor as a string
        /// option.
        /// </summary>
        private const string WS_DEF_PROGRAM_NAME = "Taldetix";
        private const string WS_DEF_OPTION_NAME = "Taldetix Collaboration Rendering Set";
        private const bool WS_DEF_FADE_OLD_CHANGES_WRITE = false;
        private const bool WS_DEF_ACCEPT_CHANGES_READ = false;
        private const bool WS_DEF_ACCEPT_OLD_CHANGES_WRITE = false;
        private const bool WS_DEF_SHOW_MOVED_DELETIONS = false;
        private const bool WS_DEF_SHOW_INFO_TABLES = false;
        private const bool WS_DEF_SHOW_STATISTICS = false;
        private const bool WS_DEF_SHOW_LEGEND = false;
        private const bool WS_DEF_SHOW_SUMMARY = false;
        private const bool WS_DEF_TABLES_AT_START = false;
        private const bool WS_DEF_NARROW_TABLES_TO_TEXT = false;
        private const bool WS_DEF_USE_DELCHAR_FOR_MOVES = false;
        private const bool WS_DEF_CHANGENUM_BEFORE_CHANGE = false;
        private const bool WS_DEF_MARKERS_IN_CELLS = false;
        private const bool WS_DEF_FORMATCHANGES_AS_INSDEL = false;
        private const bool WS_DEF_ALT_LISTNUM_CHANGES = false;
        private const char WS_DEF_DELETION_CHARACTER = '\0';
        private const bool WS_DEF_HIGHLIGHT_WHITESPACE_CHANGES = true;
        private const bool WS_DEF_HIGHLIGHT_PARAGRAPH_CHANGES = false;
        private const bool WS_DEF_NUMBER_CHANGES = false;
        private const bool WS_DEF_MOVES_AS_INSERT_DELETE = false;
        private const bool WS_DEF_COMPRESS_DELETIONS = false;
        private const bool WS_DEF_IGNORE_FORMAT_CHANGES = true;
        private const bool WS_DEF_SHOW_PAR_STYLECHANGES = false;
        private const bool WS_DEF_SHOW_CHAR_STYLECHANGES = false;
        private const bool WS_DEF_COMPARE_TABLE_CONTENTS = true;
        private const bool WS_DEF_SHOW_MODIFY_TABLE_ONLY = false;
        private const bool WS_DEF_SUPPRESSHIGHLIGHT = false;
        private const bool WS_DEF_SHOW_LISTNUM_CHANGES = false;
        private const bool WS_DEF_IGNORE_TEXTBOXES = false;
        private const bool WS_DEF_IGNORE_TABLES = false;
        private const bool WS_DEF_IGNORE_FIELDCODES = false;
        private const int WS_DEF_CELL_INSERT_COLOUR = 0xffcccc;
        private const int WS_DEF_CELL_DELETE_COLOUR = 0xccccff;
        private const int WS_DEF_CELL_MOVE_COLOUR = 0xccc0cc;
        private const int WS_DEF_CELL_MERGE_COLOUR = 0xccffff;
        private const int WS_DEF_CELL_PAD_COLOUR = 0xc0c0c0;
        private const bool WS_DEF_ENABLE_COMPARE_REDLINE = false;
        private const bool WS_DEF_USE_DV_FOOTER = false;
        private const bool WS_DEF_COMPARE_HEADERFOOTERS = true;
        private const bool WS_DEF_COMPARE_CHARACTERLEVEL = false;
        private const bool WS_DEF_COMPARE_FOOTNOTES = true;
        private const bool WS_DEF_IGNORE_DV_SUMMARY_READ = false;
        private const bool WS_DEF_IGNORE_IMAGES_READ = false;
        private const bool WS_DEF_IGNORE_OLE_READ = false;
        private const bool WS_DEF_COMPARE_IMAGES = false;
        private const bool WS_DEF_TALDETIX_COMPARISON = true;
        private const bool WS_DEF_REDUCED_REDLINE_ENABLE = false;
        private const int WS_DEF_REDUCED_REDLINE_MIN_CONTEXT = 50;
        private const int WS_DEF_REDUCED_REDLINE_MAX_CONTEXT = 200;
        private const bool WS_DEF_REDUCED_REDLINE_ALWAYS_INCLUDE_PREPARA = false;
        private const int WS_DEF_REDUCED_TABLE_CONTEXT_ROW_COUNT = 10;
        private const TextHighlightStyles WS_DEF_INS_STYLE_FORMAT = TextHighlightStyles.DoubleUnderline;
        private const int WS_DEF_INS_STYLE_OPEN_BRACE = 0;
        private const int WS_DEF_INS_STYLE_CLOSE_BRACE = 0;
        private const int WS_DEF_INS_STYLE_FORE_COLOR = WS_COLOUR_BLUE;

        /// <summary>
        /// unchecked is required because the uint 0xffffffff lies outside the int range; the
        /// constant's value is -1.
        /// </summary>
        private const int WS_DEF_INS_STYLE_BACK_COLOR = unchecked((int)WS_COLOUR_AUTO);
        private const int WS_DEF_INS_STYLE_HIGH_COLOR = unchecked((int)WS_COLOUR_AUTO);
        private const TextHighlightStyles WS_DEF_DEL_STYLE_FORMAT = TextHighlightStyles.Strikethrough;
        private const int WS_DEF_DEL_STYLE_OPEN_BRACE = 0;
        private const int WS_DEF_DEL_STYLE_CLOSE_BRACE = 0;
        private const int WS_DEF_DEL_STYLE_FORE_COLOR = WS_COLOUR_RED;

        private const int WS_DEF_DEL_STYLE_BACK_COLOR = unchecked((int)WS_COLOUR_AUTO);
        private const int WS_DEF_DEL_STYLE_HIGH_COLOR = unchecked((int)WS_COLOUR_AUTO);
        private const int WS_DEF_COMMENT_STYLE_FORMAT = 0 /* no styling */;
        private const int WS_DEF_COMMENT_STYLE_OPEN_BRACE = 0;
        private const int WS_DEF_COMMENT_STYLE_CLOSE_BRACE = 0;
        private const int WS_DEF_COMMENT_STYLE_FORE_COLOR = WS_COLOUR_BLACK;
        private const int WS_DEF_COMMENT_STYLE_BACK_COLOR = WS_COLOUR_YELLOW;
        private const int WS_DEF_COMMENT_STYLE_HIGH_COLOR = unchecked((int)WS_COLOUR_AUTO);
        private const TextHighlightStyles WS_DEF_MVD_STYLE_FORMAT = TextHighlightStyles.Strikethrough;
        private const int WS_DEF_MVD_STYLE_OPEN_BRACE = 0;
        private const int WS_DEF_MVD_STYLE_CLOSE_BRACE = 0;
        private const int WS_DEF_MVD_STYLE_FORE_COLOR = WS_COLOUR_GREEN;

        private const int WS_DEF_MVD_STYLE_BACK_COLOR = unchecked((int)WS_COLOUR_AUTO);
        private const int WS_DEF_MVD_STYLE_HIGH_COLOR = unchecked((int)WS_COLOUR_AUTO);
        private const TextHighlightStyles WS_DEF_MVI_STYLE_FORMAT = TextHighlightStyles.DoubleUnderline;
        private const int WS_DEF_MVI_STYLE_OPEN_BRACE = 0;
        private const int WS_DEF_MVI_STYLE_CLOSE_BRACE = 0;
        private const int WS_DEF_MVI_STYLE_FORE_COLOR = WS_COLOUR_GREEN;

        private const int WS_DEF_MVI_STYLE_BACK_COLOR = unchecked((int)WS_COLOUR_AUTO);
        private const int WS_DEF_MVI_STYLE_HIGH_COLOR = unchecked((int)WS_COLOUR_AUTO);
        private const int WS_DEF_FMT_STYLE_FORMAT = 0 /* no styling */;
        private const int WS_DEF_FMT_STYLE_OPEN_BRACE = 0;
        private const int WS_DEF_FMT_STYLE_CLOSE_BRACE = 0;
        private const int WS_DEF_FMT_STYLE_FORE_COLOR = WS_COLOUR_DARK_YELLOW;

        private const int WS_DEF_FMT_STYLE_BACK_COLOR = unchecked((int)WS_COLOUR_AUTO);
        private const int WS_DEF_FMT_STYLE_HIGH_COLOR = unchecked((int)WS_COLOUR_AUTO);
        /// <summary>
        /// The NU_TYLE constants supply the braces and the background and high colours of the
        /// paragraph-style label in ConfigureHighlightStyles. They also supply the default surround
        /// characters of the StyleChanged properties; both brace values are 0.
        /// </summary>
        private const TextHighlightStyles WS_DEF_NU_TYLE_FORMAT = TextHighlightStyles.Superscript;
        private const int WS_DEF_NU_TYLE_OPEN_BRACE = 0;
        private const int WS_DEF_NU_TYLE_CLOSE_BRACE = 0;
        private const int WS_DEF_NU_TYLE_FORE_COLOR = WS_COLOUR_BLACK;

        private const int WS_DEF_NU_TYLE_BACK_COLOR = unchecked((int)WS_COLOUR_AUTO);
        private const int WS_DEF_NU_TYLE_HIGH_COLOR = unchecked((int)WS_COLOUR_AUTO);
        /// <summary>
        /// Defaults for the insertion highlight properties. In this group and the groups that
        /// follow, the BACKCOLOR constant is also passed as the fixed background argument of
        /// SetHighlightStyle, whatever the matching BackColor property holds.
        /// </summary>
        private const TextHighlightStyles WS_DEF_INSERT_TextDecoration = TextHighlightStyles.DoubleUnderline;
        /// <summary>
        /// A zero surround character is still sent. GetBraceChar turns it into a one-character
        /// string holding NUL, not into an empty string.
        /// </summary>
        private const char WS_DEF_INSERT_OPEN_BRACE = (char)0;
        private const char WS_DEF_INSERT_CLOSE_BRACE = (char)0;
        private const int WS_DEF_INSERT_FORECOLOR = WS_COLOUR_BLUE;

        private const int WS_DEF_INSERT_BACKCOLOR = unchecked((int)WS_COLOUR_AUTO);
        private const int WS_DEF_INSERT_HIGHCOLOR = unchecked((int)WS_COLOUR_AUTO);
        private const TextHighlightStyles WS_DEF_DELETE_TextDecoration = TextHighlightStyles.Strikethrough;
        private const char WS_DEF_DELETE_OPEN_BRACE = (char)0;
        private const char WS_DEF_DELETE_CLOSE_BRACE = (char)0;
        private const int WS_DEF_DELETE_FORECOLOR = WS_COLOUR_RED;

        private const int WS_DEF_DELETE_BACKCOLOR = unchecked((int)WS_COLOUR_AUTO);
        private const int WS_DEF_DELETE_HIGHCOLOR = unchecked((int)WS_COLOUR_AUTO);
        private const TextHighlightStyles WS_DEF_MOVESOURCE_TextDecoration = TextHighlightStyles.Strikethrough;
        private const char WS_DEF_MOVESOURCE_OPEN_BRACE = (char)0;
        private const char WS_DEF_MOVESOURCE_CLOSE_BRACE = (char)0;
        private const int WS_DEF_MOVESOURCE_FORECOLOR = WS_COLOUR_GREEN;

        private const int WS_DEF_MOVESOURCE_BACKCOLOR = unchecked((int)WS_COLOUR_AUTO);
        private const int WS_DEF_MOVESOURCE_HIGHCOLOR = unchecked((int)WS_COLOUR_AUTO);
        private const TextHighlightStyles WS_DEF_MOVEDESTINATION_TextDecoration = TextHighlightStyles.DoubleUnderline;
        private const char WS_DEF_MOVEDESTINATION_OPEN_BRACE = (char)0;
        private const char WS_DEF_MOVEDESTINATION_CLOSE_BRACE = (char)0;
        private const int WS_DEF_MOVEDESTINATION_FORECOLOR = WS_COLOUR_GREEN;

        private const int WS_DEF_MOVEDESTINATION_BACKCOLOR = unchecked((int)WS_COLOUR_AUTO);
        private const int WS_DEF_MOVEDESTINATION_HIGHCOLOR = unchecked((int)WS_COLOUR_AUTO);
        private const int WS_DEF_FORMATCHANGE_TextDecoration = 0;
        private const char WS_DEF_FORMATCHANGE_OPEN_BRACE = (char)0;
        private const char WS_DEF_FORMATCHANGE_CLOSE_BRACE = (char)0;
        private const int WS_DEF_FORMATCHANGE_FORECOLOR = WS_COLOUR_DARK_YELLOW;

        private const int WS_DEF_FORMATCHANGE_BACKCOLOR = unchecked((int)WS_COLOUR_AUTO);
        private const int WS_DEF_FORMATCHANGE_HIGHCOLOR = unchecked((int)WS_COLOUR_AUTO);
        private const TextHighlightStyles WS_DEF_CHANGENUMBER_TextDecoration = TextHighlightStyles.Superscript;
        private const char WS_DEF_CHANGENUMBER_OPEN_BRACE = (char)0;
        private const char WS_DEF_CHANGENUMBER_CLOSE_BRACE = (char)0;
        private const int WS_DEF_CHANGENUMBER_FORECOLOR = WS_COLOUR_BLACK;

        private const int WS_DEF_CHANGENUMBER_BACKCOLOR = unchecked((int)WS_COLOUR_AUTO);
        private const int WS_DEF_CHANGENUMBER_HIGHCOLOR = unchecked((int)WS_COLOUR_AUTO);

        /// <summary>
        /// Runs once, before the type is first used. SetupMapping must run before
        /// SetupOptidMappings, because RegisterOptid looks up each rendering-set entry in
        /// _forwardMap and throws if it is absent. An exception thrown here surfaces as a
        /// TypeInitializationException on every later use of the class. Causes include a missing
        /// marker attribute, an unsupported property type or a duplicate key.
        /// </summary>
        static CompareOptions()
        {
            _forwardMap = new Dictionary<string, string>();
            _reverseMap = new Dictionary<string, string>();
            _rawReverseMap = new Dictionary<string, string>();
            _setters = new Dictionary<string, Action<CompareOptions, string>>();
            _compositorSetters = new List<Action<IWSCompOpts, CompareOptions>>();
            SetupMapping();
            SetupOptidMappings();
        }

        /// <summary>
        /// Validates the compositor markers and registers the compositor setters. Every instance
        /// property, public or not, must carry CompositorOptionId, NoCompositorOptionId or
        /// StyleProperty. A property with CompositorOptionId must also carry OptionId or
        /// NoOptionId. Otherwise an InvalidOperationException naming the property is thrown.
        /// </summary>
        private static void SetupOptidMappings()
        {
			foreach (var prop in typeof(CompareOptions).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var compositorOptionId = prop.GetCustomAttribute<CompositorOptionIdAttribute>();
                if (compositorOptionId != null)
                {
                    // DoNotSetOnCompositor only suppresses the setter. The property is still
                    // checked below, so it still needs OptionId or NoOptionId.
                    if (prop.GetCustomAttribute<DoNotSetOnCompositorAttribute>() == null)
                    {
                        RegisterOptionSetter(prop, compositorOptionId);
                    }

                    var optionId = prop.GetCustomAttribute<OptionIdAttribute>();
                    if (optionId != null)
                    {
                        // Confirms that the entry SetupMapping registered for this property is
                        // present in _forwardMap.
                        RegisterOptid(compositorOptionId.OptId, optionId.RenderingSetEntry);
                    }
                    else if (prop.GetCustomAttribute<NoOptionIdAttribute>() != null)
                    {
                        // Passing false rather than a string makes RegisterOptid skip its check,
                        // because there is no entry to verify.
                        RegisterOptid(compositorOptionId.OptId, false);
                    }
                    else
                    {
                        throw new InvalidOperationException(string.Format("The property {0} has no OptionId or NoOptionId attribute", prop.Name));
                    }
                }
                else if (prop.GetCustomAttribute<NoCompositorOptionIdAttribute>() == null && prop.GetCustomAttribute<StylePropertyAttribute>() == null)
                {
                    // Reached for a property with no compositor marker at all. StyleProperty
                    // counts as a marker because ConfigureHighlightStyles sends those values
                    // instead.
                    throw new InvalidOperationException(string.Format("The property {0} has no CompositorOptionId or NoCompositorOptionId or StyleProperty attribute", prop.Name));
                }
            }
        }

        /// <summary>
        /// Builds one action for the property and appends it to _compositorSetters. The action
        /// reads the property through reflection when Configure runs it, so the value sent is the
        /// instance's current one, not the value at registration. The case is chosen by the simple
        /// name of the property type. Any other type, including an enum such as
        /// TextHighlightStyles, throws NotImplementedException during type initialization.
        /// </summary>
        private static void RegisterOptionSetter(PropertyInfo prop, CompositorOptionIdAttribute optionId)
        {
			switch (prop.PropertyType.Name)
            {
                case nameof(Boolean):
                    // Invert sends the negated value. For example, DetectMoves = true is sent to
                    // OPTID_MOVES_AS_INSERT_DELETE as false, which SetOption(bool) encodes as 0.
                    if (optionId.Invert)
					{
						_compositorSetters.Add((compositor, options) => SetOption(compositor, optionId.OptId, !(bool)prop.GetValue(options)));
					}
					else
					{
						_compositorSetters.Add((compositor, options) => SetOption(compositor, optionId.OptId, (bool)prop.GetValue(options)));
					}
					break;
                case nameof(Char):
					// The boxed value must be unboxed to char before it is widened; casting the
					// boxed char straight to int would throw InvalidCastException. The compositor
					// receives the UTF-16 code, for example 65 for 'A'.
					_compositorSetters.Add((compositor, options) => SetOption(compositor, optionId.OptId, (int)(char)prop.GetValue(options)));
					break;
                case nameof(Int32):
                    _compositorSetters.Add((compositor, options) => SetOption(compositor, optionId.OptId, (int)prop.GetValue(options)));
                    break;
                case nameof(Color): //System.Drawing.Color
					// Colours go through the Color overload of SetOption, which sends the ToBgr
					// integer.
					_compositorSetters.Add((compositor, options) => SetOption(compositor, optionId.OptId, (Color)prop.GetValue(options)));
					break;
                case nameof(String):
                    // Strings bypass SetOption and go straight to SetStringOption; a null property
                    // value is passed on as null.
                    _compositorSetters.Add((compositor, options) => compositor.SetStringOption((int)optionId.OptId, (string)prop.GetValue(options)));
                    break;
                default:
                    throw new NotImplementedException(string.Format("The property type {0} is not handled", prop.PropertyType));
            }
        }

        /// <summary>
        /// Checks that the entry named by a CompositorOptionId property was mapped by SetupMapping,
        /// matching case-insensitively. Only string arguments are checked. Anything else, such as
        /// the false passed for NoOptionId properties, is ignored. A missing entry throws a plain
        /// Exception naming the entry and the OptId.
        /// </summary>
        private static void RegisterOptid(OptIds optid, object oKeyName)
        {
            var keyName = oKeyName as string;
            if (keyName is string s)
            {
                if(!_forwardMap.ContainsKey(s.ToLower()))
                {
                    throw new Exception($"unhandled option {s} with OptId {optid}");
                }
            }
        }

        /// <summary>
        /// First pass of type initialization. For every instance property with OptionId, AddMapping
        /// maps its RenderingSetEntry, its own name and each AlternateRenderingSetEntry to the
        /// property name. A property with neither OptionId nor NoOptionId throws
        /// InvalidOperationException.
        /// </summary>
        private static void SetupMapping()
        {
            foreach (var prop in typeof(CompareOptions).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var optionId = prop.GetCustomAttribute<OptionIdAttribute>();
                if (optionId != null)
                {
                    // The entry is mapped first, so it becomes the property's primary key in
                    // _reverseMap and _rawReverseMap, and therefore the key ToString writes.
                    AddMapping(prop.Name, optionId.RenderingSetEntry);

                    // The property name is added as a second key only when it differs from the
                    // entry ignoring case, because adding an equal key again would make
                    // Dictionary.Add throw. For OriginalDocId, whose entry is OriginalDocId, this
                    // step is skipped.
                    if (prop.Name.ToLower() != optionId.RenderingSetEntry.ToLower())
                    {
                        AddMapping(prop.Name, prop.Name);
                    }

                    // Alternates are extra input keys only; they never replace the primary key
                    // used for output.
                    var alternates = prop.GetCustomAttributes<AlternateRenderingSetEntryAttribute>();
                    foreach (var alternate in alternates)
                    {
                        AddMapping(prop.Name, alternate.Name);
                    }
                }
                else if (prop.GetCustomAttribute<NoOptionIdAttribute>() == null)
                {
                    throw new InvalidOperationException(string.Format("The property {0} has no OptionId or NoOptionId attribute", prop.Name));
                }
            }
        }

        /// <summary>
        /// Registers setKey, lowercased, as an input key for the property internalKey. On the first
        /// call for that property it also records the primary key and builds the string setter.
        /// Keys must be unique across all properties ignoring case: _forwardMap.Add throws
        /// ArgumentException on a repeated key, which aborts type initialization.
        /// </summary>
        private static void AddMapping(string internalKey, string setKey)
        {
            // Keeps the original casing for _rawReverseMap before setKey is lowercased.
            var rawSetKey = setKey;
            setKey = setKey.ToLower();
            _forwardMap.Add(setKey, internalKey);
            // Only the first mapping for a property is kept as its reverse key. Later mappings,
            // the property name and the alternates, are not recorded here.
            if (!_reverseMap.ContainsKey(internalKey))
            {
                _reverseMap.Add(internalKey, setKey);
                _rawReverseMap.Add(internalKey, rawSetKey);
            }
            // A setter is built at most once per property, and never for names that start with
            // TER. As a result, LoadRenderingOptions reports TER keys as unreadable even though
            // they are mapped.
            if (!_setters.ContainsKey(internalKey) && !internalKey.StartsWith("TER"))
            {
                // Looked up by name with the same binding flags SetupMapping used, so internal
                // properties are found too.
                var prop = typeof(CompareOptions).GetProperty(internalKey, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (prop != null)
                {
                    var propType = prop.PropertyType;
                    if (propType == typeof(bool))
                    {
                        var inverted = prop.GetCustomAttribute<InvertedAttribute>() != null;
                        // inverted comes from the Inverted attribute and is XORed with the parsed
                        // value. For CompareTextBoxContent, "Ignore Text Boxes=1" parses to true,
                        // true ^ true is false, so the property becomes false.
                        _setters[internalKey] = (co, s) => prop.SetValue(co, ParseValue(s) ^ inverted);
                    }
                    else if (propType == typeof(int))
                    {
                        // Non-numeric text sets 0, because ParseIntValue returns 0 when parsing
                        // fails.
                        _setters[internalKey] = (co, s) => prop.SetValue(co, ParseIntValue(s));
                    }
                    else if (propType == typeof(TextHighlightStyles))
                    {
                        // Any integer is cast to the enum without a range check; combined flags
                        // arrive as their combined integer value.
                        _setters[internalKey] = (co, s) => prop.SetValue(co, (TextHighlightStyles)ParseIntValue(s));
                    }
                    else if (propType == typeof(System.Drawing.Color))
                    {
                        // Colours are read as a packed integer through FromBgr, and -1 restores
                        // the marker colour Color.FromArgb(-1).
                        _setters[internalKey] = (co, s) => prop.SetValue(co, ParseColorValue(s));
                    }
                    else if (propType == typeof(char))
                    {
                        // The text holds the character code as a decimal integer, for example 65
                        // for 'A'. 0 or unparsable text gives character code 0.
                        _setters[internalKey] = (co, s) => prop.SetValue(co, (char)ParseIntValue(s));
                    }
                    else if (propType == typeof(string))
                    {
                        // The value is stored as given after LoadRenderingOptions trimmed it. It
                        // may be empty but is never null.
                        _setters[internalKey] = (co, s) => prop.SetValue(co, s);
                    }
                    else
                    {
                        // Any other property type carrying OptionId aborts type initialization.
                        throw new NotImplementedException();
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the input format by searching for '{' anywhere in source. If one is present, the
        /// whole string is deserialized as JSON; otherwise it is read as key=value pairs. A null
        /// source throws NullReferenceException from Contains. On the JSON path, the parameterless
        /// constructor runs PostProcessOptions before the JSON values are assigned. Derived values
        /// are therefore brought up to date only by a later Configure or LoadRenderingOptions.
        /// </summary>
        public static CompareOptions Parse(string source)
        {
            if (source.Contains("{"))
            {
                //We expect this to be a JSON string
                return JsonConvert.DeserializeObject<CompareOptions>(source);
            }
            //Else it is a string of the form
            //                      key1=value;key2=value2;...
            var result = new CompareOptions();
            // The new instance starts from the property initializers and the constructor's
            // processing, so keys absent from source keep those defaults.
            result.LoadRenderingOptions(source);
            return result;
        }

        /// <summary>
        /// Both the entry and the alternate are accepted as input keys, but ToString writes only
        /// the entry.
        /// </summary>
        [CompositorOptionId(OptIds.OPTID_SHOW_FILENAMES_IN_STATISTICS)]
        [OptionId("FilenamesInRedlineStats", "Include file names in Redline statistics")]
        [AlternateRenderingSetEntry("Include Filenames In Statistics")]
        public bool ShowFilenamesInStatsTable { get; set; } = true;
        /// <summary>
        /// Sent to the compositor negated, because its option id is marked inverted. When this is
        /// false, PostProcessOptions also gives move source and move destination text the deletion
        /// and insertion styles.
        /// </summary>
        [CompositorOptionId(OptIds.OPTID_MOVES_AS_INSERT_DELETE, true)]
        [OptionId("MovedTextShow", "Show Movements")]
        public bool DetectMoves { get; set; } = true;
        [CompositorOptionId(OptIds.OPTID_COMPARE_TABLE_CONTENTS)]
        [OptionId("TableShowChanges", "Show Table Changes")]
        public bool CompareTablesAtTheCellLevel { get; set; } = true;

        [CompositorOptionId(OptIds.OPTID_COMPARE_HEADERFOOTERS)]
        [OptionId("CompareHeadersFooters", "Compare Headers/Footers")]
        public bool CompareHeaderAndFooters { get; set; } = true;

        /// <summary>
        /// Two separate inversions apply. Configure sends the negation of this value to
        /// OPTID_IGNORE_TEXTBOXES. The Inverted attribute makes the rendering string hold the
        /// opposite value too: loading "Ignore Text Boxes=1" sets this to false, and ToString
        /// writes "Ignore Text Boxes=0" while it is true.
        /// </summary>
        [CompositorOptionId(OptIds.OPTID_IGNORE_TEXTBOXES, true)]
        [Inverted]
        [OptionId("IgnoreTextBoxes", "Ignore Text Boxes", true)]
        public bool CompareTextBoxContent { get; set; } = true;
        /// <summary>
        /// Inverted in the same two ways as CompareTextBoxContent, against OPTID_IGNORE_FIELDCODES
        /// and the Ignore Field Codes key.
        /// </summary>
        [CompositorOptionId(OptIds.OPTID_IGNORE_FIELDCODES, true)]
        [Inverted]
        [OptionId("IgnoreFieldCodes", "Ignore Field Codes", true)]
        public bool DetectChangesToFieldCodes { get; set; } = true;
		[CompositorOptionId(OptIds.OPTID_SHOW_FOOTNOTEENDNOTENUM_CHANGES)]
        [OptionId("DetectFootnoteEndnoteNumberingChanges", "Detect Footnote/Endnote Numbering Changes")]
		public bool DetectNoteNumberingChanges { get; set; } = true;

		[CompositorOptionId(OptIds.OPTID_HIGHLIGHT_WHITESPACE_CHANGES)]
		[AlternateRenderingSetEntry("Highlight Whitespace Changes")]
		[OptionId("HighLightWhitespaceChanges","Show Changes to Spaces")]
		public bool DetectWhitespaceChanges { get; set; } = true;
		[CompositorOptionId(OptIds.OPTID_COMPARE_FOOTNOTES)]
        [OptionId("CompareFootnotes" ,"Compare Footnotes")]
        public bool CompareFootnotes { get; set; } = true;

        /// <summary>
        /// Table cell colours reach the compositor as packed integers through the Color overload of
        /// SetOption. The default comes from FromBgr, so its alpha is 0, and ToString writes it as
        /// the low 24 bits of its ToBgr value.
        /// </summary>
        [CompositorOptionId(OptIds.OPTID_CELL_INSERT_COLOUR)]
        [OptionId("TableInsertColour","Table Cell Inserted Color")]
        [JsonConverter(typeof(ColorConverter))]
        public System.Drawing.Color CellInsertColor { get; set; } = FromBgr(WS_DEF_CELL_INSERT_COLOUR);
        [CompositorOptionId(OptIds.OPTID_CELL_DELETE_COLOUR)]
        [OptionId("TableDeleteColour" , "Table Cell Deleted Color")]
        [JsonConverter(typeof(ColorConverter))]
        public System.Drawing.Color CellDeleteColor { get; set; } = FromBgr(WS_DEF_CELL_DELETE_COLOUR);

        [CompositorOptionId(OptIds.OPTID_CELL_MOVE_COLOUR)]
        [OptionId("TableMoveColour","Table Cell Moved Color")]
        [JsonConverter(typeof(ColorConverter))]
        public System.Drawing.Color CellMoveColor { get; set; } = FromBgr(WS_DEF_CELL_MOVE_COLOUR);
        [CompositorOptionId(OptIds.OPTID_CELL_MERGE_COLOUR)]
        [OptionId("TableMergeColour","Table Cell Merged Color" )]
        [JsonConverter(typeof(ColorConverter))]
        public System.Drawing.Color CellMergeColor { get; set; } = FromBgr(WS_DEF_CELL_MERGE_COLOUR);
        [CompositorOptionId(OptIds.OPTID_CELL_PAD_COLOUR)]
        [OptionId("TablePadColour", "Table Cell Padding Color")]
        [JsonConverter(typeof(ColorConverter))]
        public System.Drawing.Color CellPaddingColor { get; set; } = FromBgr(WS_DEF_CELL_PAD_COLOUR);

        /// <summary>
        /// Style properties carry no compositor option id; ConfigureHighlightStyles converts this
        /// enum through ConvertDVFormatToCompositorFormat. JSON stores the member name, while
        /// ToString writes the integer value.
        /// </summary>
        [OptionId("InsertedTextFormat", "Inserted Text Format")]
        [JsonConverter(typeof(StringEnumConverter))]
        [StyleProperty]
        public TextHighlightStyles Insertion_TextDecoration { get; set; } = WS_DEF_INSERT_TextDecoration;
        [OptionId("InsertedTextColour","Inserted Text Color")]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color InsertionTextColor { get; set; } = FromBgr(WS_DEF_INSERT_FORECOLOR);
        /// <summary>
        /// This value is not sent as the insertion style's background argument. PostProcessOptions
        /// copies it into InsertionHighColor, which ConfigureHighlightStyles passes as the last
        /// colour.
        /// </summary>
        [OptionId("InsertedTextBackgroundColour", "Inserted Text Background")]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color InsertionBackColor { get; set; } = FromBgr(WS_DEF_INSERT_BACKCOLOR);
        /// <summary>
        /// Derived: PostProcessOptions overwrites it from InsertionBackColor on every call. It is
        /// excluded from JSON, and it has no rendering-string key.
        /// </summary>
        [JsonIgnore]
        [NoOptionId]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color InsertionHighColor { get; set; } = FromBgr(WS_DEF_INSERT_HIGHCOLOR);

        /// <summary>
        /// When DetectMoves is false, PostProcessOptions copies this value, along with the other
        /// deletion style values, into the move-source style.
        /// </summary>
        [OptionId("DeletedTextFormat", "Deleted Text Format")]
        [JsonConverter(typeof(StringEnumConverter))]
        [StyleProperty]
        public TextHighlightStyles Deletion_TextDecoration { get; set; } = WS_DEF_DELETE_TextDecoration;
        [OptionId("DeletedTextColour","Deleted Text Color")]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color Deletion_TextColor { get; set; } = FromBgr(WS_DEF_DELETE_FORECOLOR);
        [OptionId("DeletedTextBackgroundColour", "Deleted Text Background")]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color Deletion_BackColor { get; set; } = FromBgr(WS_DEF_DELETE_BACKCOLOR);
        /// <summary>
        /// Derived from Deletion_BackColor in the same way InsertionHighColor is derived from
        /// InsertionBackColor.
        /// </summary>
        [JsonIgnore]
        [NoOptionId]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color Deletion_HighColor { get; set; } = FromBgr(WS_DEF_DELETE_HIGHCOLOR);

        [OptionId("MovedTextFromFormat","Moved Source Text Format")]
        [JsonConverter(typeof(StringEnumConverter))]
        [StyleProperty]
        public TextHighlightStyles MoveSource_TextDecoration { get; set; } = WS_DEF_MOVESOURCE_TextDecoration;
        /// <summary>
        /// This colour also feeds the destination. PostProcessOptions copies the move-source text,
        /// background and high colours over the move-destination ones.
        /// </summary>
        [OptionId("MovedTextColour","Moved Text Color")]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color MoveSource_TextColor { get; set; } = FromBgr(WS_DEF_MOVESOURCE_FORECOLOR);
        [OptionId("MovedTextBackgroundColour", "Moved Text Background")]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color MoveSource_BackColor { get; set; } = FromBgr(WS_DEF_MOVESOURCE_BACKCOLOR);
        /// <summary>
        /// Derived from MoveSource_BackColor, then copied on to MoveDestination_HighColor.
        /// </summary>
        [JsonIgnore]
        [NoOptionId]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color MoveSource_HighColor { get; set; } =  FromBgr(WS_DEF_MOVESOURCE_HIGHCOLOR);

        /// <summary>
        /// When DetectMoves is false, this is replaced by Insertion_TextDecoration.
        /// </summary>
        [OptionId("MovedTextToFormat","Moved Destination Text Format")]
        [JsonConverter(typeof(StringEnumConverter))]
        [StyleProperty]
        public TextHighlightStyles MoveDestination_TextDecoration { get; set; } = WS_DEF_MOVEDESTINATION_TextDecoration;
        /// <summary>
        /// Any value loaded here is replaced by MoveSource_TextColor in PostProcessOptions, so
        /// destination colour settings never reach the compositor.
        /// </summary>
        [OptionId("MovedTextColour","Moved Destination Text Color")]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color MoveDestination_TextColor { get; set; } = FromBgr(WS_DEF_MOVEDESTINATION_FORECOLOR);
        [OptionId("MovedTextBackgroundColour", "Moved Destination Text Background")]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color MoveDestination_BackColor { get; set; } = FromBgr(WS_DEF_MOVEDESTINATION_BACKCOLOR);
        [JsonIgnore]
        [NoOptionId]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color MoveDestination_HighColor { get; set; } = FromBgr(WS_DEF_MOVEDESTINATION_HIGHCOLOR);

        /// <summary>
        /// DetectFontChanges starts false, and the constructor runs PostProcessOptions. By default,
        /// this colour is therefore reset to FromBgr(-1) immediately after the initializer sets it.
        /// The initializer value is not restored if DetectFontChanges is later set to true.
        /// </summary>
        [OptionId("FontChangeTextColour","Font Change Text Color")]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color FormatChange_TextColor { get; set; } = FromBgr(WS_DEF_FORMATCHANGE_FORECOLOR);
        [OptionId("FontChangeTextBackgroundColour", "Font Change Text Background")]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color FormatChange_BackColor { get; set; } = FromBgr(WS_DEF_FORMATCHANGE_BACKCOLOR);
        [JsonIgnore]
        [NoOptionId]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color FormatChange_HighColor { get; set; } = FromBgr(WS_DEF_FORMATCHANGE_HIGHCOLOR);

        [OptionId("ChangeNumberTextFormat", "Change Number Text Format")]
        [JsonConverter(typeof(StringEnumConverter))]
        [StyleProperty]
        public TextHighlightStyles ChangeNumber_TextDecoration { get; set; } = WS_DEF_CHANGENUMBER_TextDecoration;
        [OptionId("ChangeNumberTextColour","Change Number Text Color")]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color ChangeNumber_TextColor { get; set; } = FromBgr(WS_DEF_CHANGENUMBER_FORECOLOR);
        [JsonIgnore]
        [NoOptionId]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color ChangeNumber_BackColor { get; set; } = FromBgr(WS_DEF_CHANGENUMBER_BACKCOLOR);
        [JsonIgnore]
        [NoOptionId]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color ChangeNumber_HighColor { get; set; } = FromBgr(WS_DEF_CHANGENUMBER_HIGHCOLOR);

        /// <summary>
        /// Text colour of the paragraph-style label. The label's decoration comes from
        /// StyleLabel_TextDecoration, and its braces and other colours are fixed constants in
        /// ConfigureHighlightStyles.
        /// </summary>
        [OptionId("StyleChangedLabelColour","Style Changed Label Color")]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color StyleLabel_TextColor { get; set; } = FromBgr(WS_COLOUR_BLACK);

        /// <summary>
        /// The default Outline converts to compositor format 0x0100. This option is read under its
        /// entry or under the alternate "Style Change Format".
        /// </summary>
        [OptionId("StyleChangedFormat","Style Changed Format")]
        [AlternateRenderingSetEntry("Style Change Format")]
        [JsonConverter(typeof(StringEnumConverter))]
        [StyleProperty]
        public TextHighlightStyles StyleChange_TextDecoration { get; set; } = TextHighlightStyles.Outline;

        [OptionId("StyleChangedColour","Style Changed Color")]
        [JsonConverter(typeof(ColorConverter))]
        [AlternateRenderingSetEntry("Style Change Color")]
        [StyleProperty]
        public System.Drawing.Color StyleChange_TextColor { get; set; } = FromBgr(WS_COLOUR_BLACK);
        /// <summary>
        /// Passed as the last colour argument of the paragraph style, the slot the other styles
        /// fill from their high colour.
        /// </summary>
        [OptionId("StyleChangedBackgroundColour", "Style Changed Background")]
        [JsonConverter(typeof(ColorConverter))]
        [StyleProperty]
        public System.Drawing.Color StyleChange_BackColor { get; set; } = FromBgr(WS_COLOUR_WHITE);

        /// <summary>
        /// Sent through SetStringOption. Because LoadRenderingOptions splits on ';', a
        /// rendering-string value for this key cannot contain a semicolon.
        /// </summary>
        [CompositorOptionId(OptIds.OPTID_RENDERING_SET_NAME)]
        [OptionId("CurrentRenderingSet","Rendering Set Name" )]
        public string RenderingSetName { get; set; } = "Unknown";

        /// <summary>
        /// NoCompositorOptionId: kept in rendering strings and JSON, but never sent by Configure.
        /// </summary>
        [NoCompositorOptionId]
        [OptionId("EnableDVBookmarks","Write DV Reference Bookmarks")]
        public bool WriteDVBookmarks { get; set; } = true;

		/// <summary>
		/// Sent to the compositor only. NoOptionId keeps it out of rendering strings and JsonIgnore
		/// keeps it out of JSON, so a loaded instance always holds WS_DEF_PROGRAM_NAME unless code
		/// assigns it.
		/// </summary>
		[CompositorOptionId(OptIds.OPTID_PROGRAM_NAME)]
		[JsonIgnore]
		[NoOptionId]
		public string ComparisonProgramName { get; set; } = WS_DEF_PROGRAM_NAME;


        /// <summary>
        /// Internal option sent only to the compositor. It has no rendering-string key, and because
        /// it is internal it is not serialized to JSON.
        /// </summary>
        [CompositorOptionId(OptIds.OPTID_IGNORE_DELETED_COMMENTS)]
        [NoOptionId]
        internal bool IgnoreDeletedComments { get; set; } = true;

        /// <summary>
        /// Carries a compositor option id only to satisfy validation; DoNotSetOnCompositor keeps
        /// Configure from sending it.
        /// </summary>
        [CompositorOptionId(OptIds.OPTID_DUPLICATED_TEXT_MATCHING)]
        [DoNotSetOnCompositor]
        [NoOptionId]
        internal bool DuplicatedTextMatching { get; set; } = true;
        /// <summary>
        /// Mapped to the Show Hidden Text key, but the TER prefix prevents a setter from being
        /// built, so loading that key logs a read failure. Because it is internal, ToString never
        /// writes it.
        /// </summary>
        [NoCompositorOptionId]
        [OptionId("","Show Hidden Text")]
        internal bool TER_ShowHiddenText { get; set; } = true;

        /// <summary>
        /// Runs PostProcessOptions on the initializer values, so a new instance already has
        /// consistent derived values. With the defaults, this clears the font-change styling,
        /// because DetectFontChanges starts false.
        /// </summary>
        public CompareOptions()
        {
            PostProcessOptions();
        }

        /// <summary>
        /// Finds the property whose OptionIdAttribute.OptionId equals optionId exactly
        /// (case-sensitive) and returns its boxed value, or null when no property matches. If
        /// several properties share the same id, the first one reflection returns wins.
        /// </summary>
        public object GetValueByOptionId(string optionId)
        {
            var prop = GetPropertyWithOptionId(optionId);
            if (prop == null)
            {
                return null;
            }
            // The attribute is read through a second lookup, which returns the same property.
            var optionIdAttribute = GetPropertyWithOptionId(optionId).GetCustomAttribute<OptionIdAttribute>();
            var result = prop.GetValue(this);
            // This flag is the OptionId attribute's own Invert, separate from the Inverted
            // attribute the string setters use. It requires a bool property, because the value is
            // unboxed as bool before being negated.
            if (optionIdAttribute.Invert)
            {
                return !(bool)result;
            }
            return result;
        }

        /// <summary>
        /// Returns the RenderingSetEntry of the property matched as in GetValueByOptionId, or an
        /// empty string when no property matches.
        /// </summary>
        public string GetDescriptionByOptionId(string optionId)
        {
            return GetPropertyWithOptionId(optionId)?.GetCustomAttribute<OptionIdAttribute>().RenderingSetEntry ?? "";
        }

        /// <summary>
        /// Hands the compositor the whole option set as one JSON string, using the same
        /// serialization as ToJson. PostProcessOptions is not run here, so derived values are
        /// whatever the last call left.
        /// </summary>
        public void ConfigureViaRenderingOptions(IWSCompositor3 spCompositor)
        {
            spCompositor.RenderingOptions = JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Configures the specified compositor to use the comparison options.
        /// </summary>
        /// <param name="spCompositor">The compositor.</param>
        public void Configure(IWSCompositor2 spCompositor)
        {
            // Refreshes derived values first, so a JSON-loaded or hand-edited instance sends
            // consistent highlight colours, move styles and legend flags.
            PostProcessOptions();
            // The compositor object must also implement IWSCompOpts; otherwise this cast throws
            // InvalidCastException.
            var compositor = (IWSCompOpts)spCompositor;

            // Plain options are sent before the highlight styles, with one SetOption or
            // SetStringOption call per registered property.
            foreach (var setter in _compositorSetters)
            {
                setter(compositor, this);
            }
            ConfigureHighlightStyles(spCompositor);
        }

        /// <summary>
        /// Applies a rendering-set string to this instance. Semicolons and line breaks both
        /// separate entries, and blank entries are dropped. Keys match any mapped spelling,
        /// ignoring case. Unknown keys, and keys without setters, are written to the trace and
        /// skipped. For example, "Show Movements=0;Ignore Text Boxes=1" sets both DetectMoves and
        /// CompareTextBoxContent to false.
        /// </summary>
        public void LoadRenderingOptions(string options)
        {
            // Treating ';' as a line break lets single-line and multi-line sets go through the
            // same split. As a result, no value can contain ';'.
            options = options.Replace(";", "\r");
            var lines = options.Split(new[] { '\r', '\n' }).Select(x => x.Trim()).Where(x => !string.IsNullOrEmpty(x));
            foreach (var line in lines)
            {
                // With a count of 2, the split happens at the first '=' only. "Rendering Set
                // Name=a=b" gives the key "Rendering Set Name" and the value "a=b".
                var keyValue = line.Split(new[] {'='}, 2);
                // Entries without '=' are skipped without a trace message.
                if (keyValue.Length >= 2)
                {
                    // Whitespace around the key and the value is trimmed, so "Ignore Tables = 1"
                    // reads as the key "Ignore Tables" and the value "1".
                    var key = keyValue[0].Trim();
                    // A key missing from _forwardMap is kept as written. It then finds no setter,
                    // because every property with a setter already has its own name in
                    // _forwardMap, so it is reported in its original form.
                    var internalKey = _forwardMap.ContainsKey(key.ToLower()) ? _forwardMap[key.ToLower()] : key;
                    var value = keyValue[1].Trim();
                    // Setters are keyed by exact property name, which the _forwardMap lookup
                    // supplies.
                    if (_setters.ContainsKey(internalKey))
                    {
                        _setters[internalKey](this, value);
                    }
                    else
                    {
                        // Unknown keys and TER properties both end up here, and loading continues
                        // with the next entry.
                        System.Diagnostics.Trace.WriteLine(string.Format("Failed to read rendering option '{0}'", internalKey));
                    }
                }

            }
            // Recomputes derived values once, after all entries are applied, so the order of keys
            // in the string does not affect the derived results.
            PostProcessOptions();
        }

        /// <summary>
        /// Internal, but it has an OptionId and no TER prefix, so it can be set from a rendering
        /// string and Configure sends it. ToString and JSON never include it.
        /// </summary>
        [CompositorOptionId(OptIds.OPTID_COMPARE_TABLES_AS_ROWS)]
        [OptionId("", "Compare Table as Rows and Cells")]
        internal bool ExperimentalNewTableComparison { get; set; }
        /// <summary>
        /// Reachable from two keys: its entry and "Allow Auto Retry". It defaults to false.
        /// </summary>
        [CompositorOptionId(OptIds.OPTID_ALLOW_FAULT_TOLERANT_COMPARISON)]
		[OptionId("","Enable Fault Tolerant Comparison")]
		[AlternateRenderingSetEntry("Allow Auto Retry")]
		public bool FaultTolerantComparison { get; set; }
        [CompositorOptionId(OptIds.OPTID_IGNORE_NUMBERED_LIST_STYLE)]
		[OptionId("", "Ignore Numbered List Style")]
		public bool IgnoreNumberedListStyle { get; set; }
        /// <summary>
        /// Appears only in rendering strings and JSON; Configure does not send it.
        /// </summary>
        [NoCompositorOptionId]
        [OptionId("", "Single Column Conversion")]
        public bool SingleColumnConversionFromPdf { get; set; }

        [NoCompositorOptionId]
        [OptionId("", "Dont Detect Headers/Footers during Conversion")]
        public bool NoHeadersFootersConversionFromPdf { get; set; }
        /// <summary>
        /// PostProcessOptions forces this to true whenever
        /// IgnoreEmbeddedObjectsAndImagesWhenReadingSourceDocs is true.
        /// </summary>
        [CompositorOptionId(OptIds.OPTID_IGNORE_IMAGES_READ)]
        [OptionId("IgnoreEmbeddedImages","Ignore Images")]
        public bool IgnoreImagesWhenReadingSourceDocs { get; set; }
		[CompositorOptionId(OptIds.OPTID_IGNORE_OLE_READ)]
        [OptionId("IgnoreEmbeddedImages","Ignore Embedded Objects/Images")]
        public bool IgnoreEmbeddedObjectsAndImagesWhenReadingSourceDocs { get; set; }

		/// <summary>
		/// Together with ShowSummary, this decides ShowLegend and ShowInfoTables.
		/// </summary>
		[CompositorOptionId(OptIds.OPTID_SHOW_STATISTICS)]
        [OptionId("IncludeRedlineStats","Include Redline Statistics")]
        public bool ShowStatistics { get; set; } = WS_DEF_SHOW_STATISTICS;

		/// <summary>
		/// Derived in PostProcessOptions, so a value set directly lasts only until the next call.
		/// </summary>
		[CompositorOptionId(OptIds.OPTID_SHOW_LEGEND)]
        [NoOptionId]
        [JsonIgnore]
        public bool ShowLegend { get; set; } = WS_DEF_SHOW_LEGEND;

		[CompositorOptionId(OptIds.OPTID_SHOW_SUMMARY)]
        [OptionId("IncludeRedlineSummary","Include Redline Comparison Summary")]
		public bool ShowSummary { get; set; } = WS_DEF_SHOW_SUMMARY;

		[CompositorOptionId(OptIds.OPTID_TABLES_AT_START)]
        [OptionId("PutRedlineStatsAtDocumentStart","Redline Statistics at Start of Document")]
        public bool InfoTablesAtStart { get; set; } = WS_DEF_TABLES_AT_START;

		/// <summary>
		/// Derived exactly as ShowLegend is, and likewise kept out of rendering strings and JSON.
		/// </summary>
		[CompositorOptionId(OptIds.OPTID_SHOW_INFO_TABLES)]
        [JsonIgnore]
        [NoOptionId]
        public bool ShowInfoTables { get; set; } = WS_DEF_SHOW_INFO_TABLES;

		[CompositorOptionId(OptIds.OPTID_DELETIONSUMMARY)]
        [OptionId("DeletedTextIncludeSummary","Include summary of deletions")]
		[AlternateRenderingSetEntry("Include Deletions Summary")]
		public bool ShowDeletionSummaryTable { get; set; }

		[CompositorOptionId(OptIds.OPTID_SHOW_REDLINE_OPTIONS)]
        [OptionId("ShowRedlineOptions","Include Redline Options Summary")]
		[AlternateRenderingSetEntry("Show Redline Options")]
        public bool ShowRedlineOptionsSummaryTable { get; set; }

        [CompositorOptionId(OptIds.OPTID_SHOW_INPUT_SUMMARY)]
        [JsonIgnore]
        [NoOptionId]
        [DoNotSetOnCompositor]
        public bool ShowInputSummaryTable { get; set; }

		[CompositorOptionId(OptIds.OPTID_SHOW_CHANGES_TO_IMAGES)]
        [OptionId("CompareImages", "Detect Changes to Images")]
        [AlternateRenderingSetEntry("Compare Images")]
		public bool CompareImages { get; set; } = WS_DEF_COMPARE_IMAGES;

		/// <summary>
		/// Has no initializer, so it starts false. It is sent negated as
		/// OPTID_IGNORE_FORMAT_CHANGES. While it is false, PostProcessOptions clears the
		/// format-change highlight style.
		/// </summary>
		[CompositorOptionId(OptIds.OPTID_IGNORE_FORMAT_CHANGES, true)]
        [OptionId("FontChangeShow", "Show Font Changes")]
        public bool DetectFontChanges { get; set; }
		[CompositorOptionId(OptIds.OPTID_NUMBER_CHANGES)]
        [OptionId("ShowChangeNumbers","Show Change Numbering")]
        public bool ShowChangeNumbers { get; set; } = WS_DEF_NUMBER_CHANGES;

		[CompositorOptionId(OptIds.OPTID_CHANGENUM_BEFORE_CHANGE)]
        [OptionId("ShowChangeNumbersBeforeChange","Show Change Numbering before Change")]
		public bool ChangeNumberBeforeChange { get; set; } = WS_DEF_CHANGENUM_BEFORE_CHANGE;

		/// <summary>
		/// Compositor-only flag, kept out of rendering strings and JSON.
		/// </summary>
		[CompositorOptionId(OptIds.OPTID_USE_DELCHAR_FOR_MOVES)]
        [JsonIgnore]
        [NoOptionId]
		public bool UseDeletionCharForMoveSourceText { get; set; } = WS_DEF_USE_DELCHAR_FOR_MOVES;

		[CompositorOptionId(OptIds.OPTID_COMPRESS_DELETIONS)]
        [OptionId("DeletedTextReplaceWithSingleChar","Replace Deleted Text with a Single Character")]
		public bool CompressDeletionsToSingleCharacter { get; set; } = WS_DEF_COMPRESS_DELETIONS;

		[CompositorOptionId(OptIds.OPTID_MARKERS_IN_CELLS)]
        [OptionId("TableShowMarkersInTables","Show Surrounding Chars in Tables")]
		public bool InsertChangeMarkersInCells { get; set; } = WS_DEF_MARKERS_IN_CELLS;

		[CompositorOptionId(OptIds.OPTID_IGNORE_TABLES)]
        [OptionId("IgnoreTables","Ignore Tables")]
        public bool IgnoreChangesInTablesEntirely { get; set; } = WS_DEF_IGNORE_TABLES;

		[CompositorOptionId(OptIds.OPTID_TABLE_SHOWMODIFIEDONLY)]
        [OptionId("TableModifiedOnly","Show only the modified table")]
		[AlternateRenderingSetEntry("Show Modified Table Only")]
		public bool ShowModifiedTableOnly { get; set; } = WS_DEF_SHOW_MODIFY_TABLE_ONLY;

		[CompositorOptionId(OptIds.OPTID_TABLE_SUPPRESSHIGHLIGHT)]
        [OptionId("TableUnmarkedModifiedOnly","Show only the modified table (Unmarked)")]
		[AlternateRenderingSetEntry("Suppress Inserted Highlight")]
		public bool ShowModifiedTableOnlyWithNoHighlighting { get; set; } = WS_DEF_SUPPRESSHIGHLIGHT;

		[CompositorOptionId(OptIds.OPTID_SHOW_LISTNUM_CHANGES)]
        [OptionId("DetectListNumberingChanges","Detect List Numbering Changes")]
        public bool DetectListNumberChanges { get; set; } = WS_DEF_SHOW_LISTNUM_CHANGES;

		[CompositorOptionId(OptIds.OPTID_USE_DV_FOOTER)]
        [OptionId("DisplayCompareFooters","Display Taldetix Compare Footers")]
		[AlternateRenderingSetEntry("Display DeltaView Footers")]
		public bool UseTaldetixComparisonFooter { get; set; } = WS_DEF_USE_DV_FOOTER;

		[CompositorOptionId(OptIds.OPTID_COMPARE_CHARACTERLEVEL)]
        [OptionId("CompareByCharacter","Compare at Character Level")]
        public bool CompareAtCharacterLevel { get; set; } = WS_DEF_COMPARE_CHARACTERLEVEL;
		[CompositorOptionId(OptIds.OPTID_BLACK_AND_WHITE_FOOTERS)]
        [OptionId("BlackAndWhiteFooters","Black And White Footers")]
		public bool MakeFootersBlackAndWhite { get; set; } = false;
		[CompositorOptionId(OptIds.OPTID_BLACK_AND_WHITE_HEADERS)]
        [OptionId("BlackAndWhiteHeaders","Black And White Headers")]
        public bool MakeHeadersBlackAndWhite { get; set; } = false;

		[CompositorOptionId(OptIds.OPTID_COMPARE_FIELD_CONTENTS)]
        [OptionId("CompareFieldContents","Compare field contents as text")]
		[AlternateRenderingSetEntry("Show Changes within Fields")]
		public bool TurnSelectedFieldsToTextToAllowChangesInFieldResultToBeShown { get; set; } = false;

		[CompositorOptionId(OptIds.OPTID_SHOW_CHANGES_TO_COMMENTS)]
        [OptionId("DisplayComments","Display comments in redline")]
		[AlternateRenderingSetEntry("Compare Comments")]
		public bool DetectChangesToComments { get; set; } = WS_DEF_COMPARE_CHARACTERLEVEL;

		/// <summary>
		/// Sent to the compositor as its character code through the Char case of
		/// RegisterOptionSetter. Rendering strings also hold it as a decimal code. The default NUL
		/// character is sent as 0.
		/// </summary>
		[CompositorOptionId(OptIds.OPTID_DELETION_CHARACTER)]
        [JsonConverter(typeof(CharConverter))]
        [OptionId("DeletedTextReplaceChar","Deleted Text Replacement Character")]
        public char DeletionReplacementCharacter { get; set; } = WS_DEF_DELETION_CHARACTER;

		[CompositorOptionId(OptIds.OPTID_HIGHLIGHT_PARAGRAPH_CHANGES)]
        [OptionId("HighLightParagraphChanges","Show Paragraph Changes")]
		[AlternateRenderingSetEntry("Highlight Paragraph Changes")]
		public bool DetectParagraphChanges { get; set; } = WS_DEF_HIGHLIGHT_PARAGRAPH_CHANGES;

		[CompositorOptionId(OptIds.OPTID_SHOW_MOVED_DELETIONS)]
        [OptionId("ShowMovedDeletions","Show Moved Deletions")]
        public bool ShowDeletionsAdjacentToMovesAtTheMoveDestination { get; set; } = WS_DEF_SHOW_MOVED_DELETIONS;

		[CompositorOptionId(OptIds.OPTID_COMPARE_CASEINSENSITIVE)]
        [OptionId("CompareNoCase","Ignore Case Changes")]
		[AlternateRenderingSetEntry("Case Insensitive Comparison")]
		public bool CompareCaseInsensitive { get; set; } = false;
		/// <summary>
		/// Three keys select this option: the entry and both alternates.
		/// </summary>
		[CompositorOptionId(OptIds.OPTID_COMPARE_NUMERICCHARACTERLEVEL)]
        [OptionId("CompareByNumericCharacter","Compare Numbers at Character Level")]
		[AlternateRenderingSetEntry("Compare Numbers at Character Leve")]
		[AlternateRenderingSetEntry("Numeric Character Level Compare")]
		public bool CompareNumbersAtCharacterLevel { get; set; } = false;

		[CompositorOptionId(OptIds.OPTID_RENDER_PAR_STYLECHANGES)]
        [OptionId("ShowParagraphStyleChanges","Show Paragraph Style Changes")]
        [AlternateRenderingSetEntry("Render Par Style Changes")]
        public bool DetectParagraphStyleChanges { get; set; } = WS_DEF_SHOW_PAR_STYLECHANGES;
        [CompositorOptionId(OptIds.OPTID_RENDER_CHAR_STYLECHANGES)]
        [OptionId("ShowCharacterStyleChanges","Show Character Style Changes")]
        [AlternateRenderingSetEntry("Render Char Style Changes")]
        public bool DetectCharacterStyleChanges { get; set; } = WS_DEF_SHOW_CHAR_STYLECHANGES;

		/// <summary>
		/// Has no initializer, so 0 is sent unless a value is loaded; text that is not an integer
		/// also loads as 0. No range is enforced here.
		/// </summary>
		[CompositorOptionId(OptIds.OPTID_PARA_MATCH_THRESHOLD)]
        [OptionId("ParagraphMatchThreshold","Paragraph Matched Text Threshold")]
		public int ParagraphTextMatchThresholdPercent { get; set; }

        /// <summary>
        /// Surround characters reach the compositor as one-character strings through GetBraceChar.
        /// The default NUL character is sent as a string containing NUL, not as an empty string.
        /// </summary>
        [OptionId("InsertedTextSurroundStart","Inserted Text Surrounding Start Character")]
        [JsonConverter(typeof(CharConverter))]
        [StyleProperty]
        public char InsertionSurroundingStartChar { get; set; } = WS_DEF_INSERT_OPEN_BRACE;
        [OptionId("InsertedTextSurroundEnd","Inserted Text Surrounding End Character")]
        [JsonConverter(typeof(CharConverter))]
        [StyleProperty]
        public char InsertionSurroundingEndChar { get; set; } = WS_DEF_INSERT_CLOSE_BRACE;

        [OptionId("DeletedTextSurroundStart", "Deleted Text Surrounding Start Character")]
        [JsonConverter(typeof(CharConverter))]
        [StyleProperty]
        public char Deletion_SurroundingStartChar { get; set; } = WS_DEF_DELETE_OPEN_BRACE;
        [OptionId("DeletedTextSurroundEnd","Deleted Text Surrounding End Character")]
        [JsonConverter(typeof(CharConverter))]
        [StyleProperty]
        public char Deletion_SurroundingEndChar { get; set; } = WS_DEF_DELETE_CLOSE_BRACE;

        [OptionId("MovedTextFromSurroundStart", "Moved Source Text Surrounding Start Character")]
        [JsonConverter(typeof(CharConverter))]
        [StyleProperty]
        public char MoveSource_SurroundingStartChar { get; set; } = WS_DEF_MOVESOURCE_OPEN_BRACE;
        [OptionId("MovedTextFromSurroundEnd", "Moved Source Text Surrounding End Character")]
        [JsonConverter(typeof(CharConverter))]
        [StyleProperty]
        public char MoveSource_SurroundingEndChar { get; set; } = WS_DEF_MOVESOURCE_CLOSE_BRACE;

        [OptionId("MovedTextToSurroundStart", "Moved Destination Text Surrounding Start Character")]
        [JsonConverter(typeof(CharConverter))]
        [StyleProperty]
        public char MoveDestination_SurroundingStartChar { get; set; } = WS_DEF_MOVEDESTINATION_OPEN_BRACE;
        [OptionId("MovedTextToSurroundEnd", "Moved Destination Text Surrounding End Character")]
        [JsonConverter(typeof(CharConverter))]
        [StyleProperty]
        public char MoveDestination_SurroundingEndChar { get; set; } = WS_DEF_MOVEDESTINATION_CLOSE_BRACE;

        /// <summary>
        /// Has neither a key nor JSON form. Only code, or PostProcessOptions resetting it to the
        /// enum's zero value when DetectFontChanges is false, can change it.
        /// </summary>
        [JsonIgnore]
        [NoOptionId]
        [JsonConverter(typeof(StringEnumConverter))]
        [StyleProperty]
        public TextHighlightStyles FormatChange_TextDecoration { get; set; } = WS_DEF_FORMATCHANGE_TextDecoration;
        [OptionId("FontChangeSurroundStart", "Font Change Text Surrounding Start Character")]
        [JsonConverter(typeof(CharConverter))]
        [StyleProperty]
        public char FormatChange_SurroundingStartChar { get; set; } = WS_DEF_FORMATCHANGE_OPEN_BRACE;
        [OptionId("FontChangeSurroundEnd", "Font Change Text Surrounding End Character")]
        [JsonConverter(typeof(CharConverter))]
        [StyleProperty]
        public char FormatChange_SurroundingEndChar { get; set; } = WS_DEF_FORMATCHANGE_CLOSE_BRACE;

        /// <summary>
        /// Fixed change-number surround characters; they cannot be loaded from rendering strings or
        /// JSON.
        /// </summary>
        [JsonIgnore]
        [NoOptionId]
        [JsonConverter(typeof(CharConverter))]
        [StyleProperty]
        public char ChangeNumber_SurroundingStartChar { get; set; } = WS_DEF_CHANGENUMBER_OPEN_BRACE;
        [JsonIgnore]
        [NoOptionId]
        [JsonConverter(typeof(CharConverter))]
        [StyleProperty]
        public char ChangeNumber_SurroundingEndChar { get; set; } = WS_DEF_CHANGENUMBER_CLOSE_BRACE;

        /// <summary>
        /// Has no initializer, so the label decoration is the enum's zero value unless code sets
        /// it.
        /// </summary>
        [JsonIgnore]
        [NoOptionId]
        [JsonConverter(typeof(StringEnumConverter))]
        [StyleProperty]
        public TextHighlightStyles StyleLabel_TextDecoration { get; set; }
        /// <summary>
        /// The defaults come from the NU_TYLE constants, and both are 0.
        /// </summary>
        [OptionId("StyleChangedSurroundStart", "Style Changed Surrounding Start Character")]
        [JsonConverter(typeof(CharConverter))]
        [StyleProperty]
        public char StyleChangedSurroundingStartChar { get; set; } = (char)WS_DEF_NU_TYLE_OPEN_BRACE;
        [OptionId("StyleChangedSurroundEnd", "Style Changed Surrounding End Character")]
        [JsonConverter(typeof(CharConverter))]
        [StyleProperty]
        public char StyleChangedSurroundingEndChar { get; set; } = (char)WS_DEF_NU_TYLE_CLOSE_BRACE;

        /// <summary>
        /// Null by default, and Format returns null for a null value, so ToString omits this key
        /// until a value is set.
        /// </summary>
        [NoCompositorOptionId]
        [OptionId("", "OriginalDocId")]
        public string OriginalDocId { get; set; }
        [NoCompositorOptionId]
        [OptionId("", "ModifiedDocId")]
        public string ModifiedDocId { get; set; }

        [NoCompositorOptionId]
        [OptionId("FieldFlatteningDisabled","Do not flatten any fields to text")]
        public bool DisableFieldFlattening { get; set; } = false;
        [NoCompositorOptionId]
        [OptionId("FlattenIfFields","Flatten IF fields")]
        public bool FlattenIfFields { get; set; } = false;

        /// <summary>
        /// Internal option that Configure sends and its key can set. It starts false because it has
        /// no initializer.
        /// </summary>
        [CompositorOptionId(OptIds.OPTID_TALDETIX_COMPARISON)]
        [OptionId("", "TaldetixComparison")]
        internal bool TaldetixComparison { get; set; }
		[CompositorOptionId(OptIds.OPTID_FADE_OLD_CHANGES_WRITE)]
        [NoOptionId]
        internal bool FadeOldChangesWrite { get; set; } = WS_DEF_FADE_OLD_CHANGES_WRITE;

        /// <summary>
        /// The compositor id here serves validation only; the option is neither sent nor loadable.
        /// </summary>
        [CompositorOptionId(OptIds.OPTID_ACCEPT_CHANGES_READ)]
        [NoOptionId]
        [DoNotSetOnCompositor]
        internal bool AcceptChangesRead { get; set; } = WS_DEF_ACCEPT_CHANGES_READ;

        [CompositorOptionId(OptIds.OPTID_ACCEPT_OLD_CHANGES_WRITE)]
        [NoOptionId]
        internal bool AcceptOldChangesWrite { get; set; } = WS_DEF_ACCEPT_OLD_CHANGES_WRITE;
        [CompositorOptionId(OptIds.OPTID_ENABLE_COMPARE_REDLINE)]
		[NoOptionId]
        internal bool EnableCompareRedline { get; set; } = WS_DEF_ENABLE_COMPARE_REDLINE;

        /// <summary>
        /// An int compositor option kept out of Configure by DoNotSetOnCompositor, and unreachable
        /// from rendering strings or JSON.
        /// </summary>
        [CompositorOptionId(OptIds.OPTID_HWND_FOR_PROGRESS)]
        [DoNotSetOnCompositor]
        [NoOptionId]
        internal int HwndForProgess { get; set; }
        [CompositorOptionId(OptIds.OPTID_MESSAGE_FOR_PROGRESS)]
        [DoNotSetOnCompositor]
        [NoOptionId]
        internal int MessageForProgress { get; set; }
        [CompositorOptionId(OptIds.OPTID_REDUCED_REDLINE_ALWAYS_INCLUDE_PREPARA)]
        [DoNotSetOnCompositor]
        [NoOptionId]
        internal bool ReducedRedlineAlwaysincludePrepara { get; set; } = WS_DEF_REDUCED_REDLINE_ALWAYS_INCLUDE_PREPARA;

        [CompositorOptionId(OptIds.OPTID_REDUCED_TABLE_CONTEXT_ROW_COUNT)]
        [DoNotSetOnCompositor]
        [NoOptionId]
        internal int ReducedContextRowCount { get; set; }

		/// <summary>
		/// Public and mapped, so it appears in ToString and JSON, but Configure never sends it.
		/// </summary>
		[NoCompositorOptionId]
		[OptionId("", "Show Change Bars On Right")]
        public bool ChangeBarsOnRight { get; set; } = false;

		[NoCompositorOptionId]
		[OptionId("", "Show Change Bars On Left")]
        public bool ChangeBarsOnLeft { get; set; } = false;

		/// <summary>
		/// TER-prefixed: mapped to its key but without a setter, and internal, so rendering strings
		/// neither read nor write it.
		/// </summary>
		[NoCompositorOptionId]
		[OptionId("", "Show Change Bars")]
		internal bool TER_ChangeBars { get; set; } = false;

		[NoCompositorOptionId]
		[OptionId("", "Show Line Numbering")]
		internal bool TER_LineNumbering { get; set; } = false;

		[NoCompositorOptionId]
		[OptionId("", "Show Change Numbers in Left Margin")]
		internal bool TER_ChangeNumbersOnLeft { get; set; } = false;

		[NoCompositorOptionId]
		[OptionId("", "Show Change Numbers in Right Margin")]
		internal bool TER_ChangeNumbersOnRight { get; set; } = false;
		/// <summary>
		/// Sent to the compositor by Configure. NoOptionId makes it unloadable from strings, and
		/// because it is internal it is not in JSON.
		/// </summary>
		[CompositorOptionId(OptIds.OPTID_REDUCED_REDLINE_ENABLE)]
		[NoOptionId]
		internal bool ReducedRedline { get; set; } = WS_DEF_REDUCED_REDLINE_ENABLE;
		/// <summary>
		/// Has no initializer, so Configure sends 0 unless code sets a value.
		/// </summary>
		[CompositorOptionId(OptIds.OPTID_REDUCED_REDLINE_MIN_CONTEXT)]
		[NoOptionId]
		internal int ReduceMinContent { get; set; }
		[CompositorOptionId(OptIds.OPTID_REDUCED_REDLINE_MAX_CONTEXT)]
		[NoOptionId]
		internal int ReduceMaxContent { get; set; }
        [CompositorOptionId(OptIds.OPTID_IGNORE_DV_SUMMARY_READ)]
        [NoOptionId]
        internal bool IgnoreDvSummaryRead { get; set; } = WS_DEF_IGNORE_DV_SUMMARY_READ;
        [CompositorOptionId(OptIds.OPTID_NARROW_TABLES_TO_TEXT)]
        [NoOptionId]
        internal bool NarrowTablesToText { get; set; } = WS_DEF_NARROW_TABLES_TO_TEXT;

		[CompositorOptionId(OptIds.OPTID_FORMATCHANGES_AS_INSDEL)]
        [NoOptionId]
        internal bool FormatChagesAsInsDel { get; set; } = WS_DEF_FORMATCHANGES_AS_INSDEL;

		[CompositorOptionId(OptIds.OPTID_ALT_LISTNUM_CHANGES)]
        [NoOptionId]
        internal bool AltListNumChanges { get; set; } = WS_DEF_ALT_LISTNUM_CHANGES;

        /// <summary>
        /// Sends one SetHighlightStyle call per style type. Each call passes the decoration
        /// converted by ConvertDVFormatToCompositorFormat, the start and end surround characters as
        /// one-character strings, the text colour, a fixed background constant and a last colour.
        /// For the insertion, deletion, move and format-change styles, that last colour is the high
        /// colour, which PostProcessOptions has copied from the configured background.
        /// </summary>
        private void ConfigureHighlightStyles(IWSCompositor2 spCompositor)
        {
            spCompositor.SetHighlightStyle((int)Taldetix.FCS.Plugins.Base.v4.StyleTypes.Insertion,
                                           ConvertDVFormatToCompositorFormat(Insertion_TextDecoration),
                                           GetBraceChar(InsertionSurroundingStartChar),
                                           GetBraceChar(InsertionSurroundingEndChar),
                                           InsertionTextColor.ToBgr(),
                                           WS_DEF_INSERT_BACKCOLOR,
                                           InsertionHighColor.ToBgr());
            spCompositor.SetHighlightStyle((int)Taldetix.FCS.Plugins.Base.v4.StyleTypes.Deletion,
                                           ConvertDVFormatToCompositorFormat(Deletion_TextDecoration),
                                           GetBraceChar(Deletion_SurroundingStartChar),
                                           GetBraceChar(Deletion_SurroundingEndChar),
                                           Deletion_TextColor.ToBgr(),
                                           WS_DEF_DELETE_BACKCOLOR,
                                           Deletion_HighColor.ToBgr());
            spCompositor.SetHighlightStyle((int)Taldetix.FCS.Plugins.Base.v4.StyleTypes.MoveSource,
                                           ConvertDVFormatToCompositorFormat(MoveSource_TextDecoration),
                                           GetBraceChar(MoveSource_SurroundingStartChar),
                                           GetBraceChar(MoveSource_SurroundingEndChar),
                                           MoveSource_TextColor.ToBgr(),
                                           WS_DEF_MOVESOURCE_BACKCOLOR,
                                           MoveSource_HighColor.ToBgr());
            spCompositor.SetHighlightStyle((int)Taldetix.FCS.Plugins.Base.v4.StyleTypes.MoveDestination,
                                           ConvertDVFormatToCompositorFormat(MoveDestination_TextDecoration),
                                           GetBraceChar(MoveDestination_SurroundingStartChar),
                                           GetBraceChar(MoveDestination_SurroundingEndChar),
                                           MoveDestination_TextColor.ToBgr(),
                                           WS_DEF_MOVEDESTINATION_BACKCOLOR,
                                           MoveDestination_HighColor.ToBgr());
            spCompositor.SetHighlightStyle((int)Taldetix.FCS.Plugins.Base.v4.StyleTypes.FormatChange,
                                           ConvertDVFormatToCompositorFormat(FormatChange_TextDecoration),
                                           GetBraceChar(FormatChange_SurroundingStartChar),
                                           GetBraceChar(FormatChange_SurroundingEndChar),
                                           FormatChange_TextColor.ToBgr(),
                                           WS_DEF_FORMATCHANGE_BACKCOLOR,
                                           FormatChange_HighColor.ToBgr());
            spCompositor.SetHighlightStyle((int)Taldetix.FCS.Plugins.Base.v4.StyleTypes.ChangeNumber,
                                           ConvertDVFormatToCompositorFormat(ChangeNumber_TextDecoration),
                                           GetBraceChar(ChangeNumber_SurroundingStartChar),
                                           GetBraceChar(ChangeNumber_SurroundingEndChar),
                                           ChangeNumber_TextColor.ToBgr(),
                                           WS_DEF_CHANGENUMBER_BACKCOLOR,
                                           ChangeNumber_HighColor.ToBgr());
            // The paragraph style passes StyleChange_BackColor directly in the last colour slot.
            spCompositor.SetHighlightStyle((int)Taldetix.FCS.Plugins.Base.v4.StyleTypes.ParagraphStyle,
                                           ConvertDVFormatToCompositorFormat(StyleChange_TextDecoration),
                                           GetBraceChar(StyleChangedSurroundingStartChar),
                                           GetBraceChar(StyleChangedSurroundingEndChar),
                                           StyleChange_TextColor.ToBgr(),
                                           WS_DEF_INS_STYLE_BACK_COLOR,
                                           StyleChange_BackColor.ToBgr());
            // The label's surround characters and its background and high colours are fixed
            // constants; only its decoration and text colour come from properties.
            spCompositor.SetHighlightStyle((int)Taldetix.FCS.Plugins.Base.v4.StyleTypes.ParagraphStyleLabel,
                                           ConvertDVFormatToCompositorFormat(StyleLabel_TextDecoration),
                                           GetBraceChar(WS_DEF_NU_TYLE_OPEN_BRACE),
                                           GetBraceChar(WS_DEF_NU_TYLE_CLOSE_BRACE),
                                           StyleLabel_TextColor.ToBgr(),
                                           WS_DEF_NU_TYLE_BACK_COLOR,
                                           WS_DEF_NU_TYLE_HIGH_COLOR);
        }


        /// <summary>
        /// Derives dependent options from the options users set. Running it again gives the same
        /// result. The order of steps matters: high colours are copied before the move-destination
        /// colours, and before the DetectMoves branch reads Deletion_HighColor and
        /// InsertionHighColor.
        /// </summary>
        private void PostProcessOptions()
        {
            // Ignoring embedded objects and images implies ignoring images; the reverse does not
            // hold.
            IgnoreImagesWhenReadingSourceDocs |= IgnoreEmbeddedObjectsAndImagesWhenReadingSourceDocs;
            // ShowLegend and ShowInfoTables are both true exactly when statistics or the summary
            // is shown. For example, ShowStatistics false with ShowSummary true sets both to true.
            ShowLegend = ShowInfoTables = ShowStatistics || ShowSummary;            
            // Each style's high colour, which ConfigureHighlightStyles sends as the last colour,
            // takes the style's configured background.
            InsertionHighColor = InsertionBackColor;
            Deletion_HighColor = Deletion_BackColor;
            FormatChange_HighColor = FormatChange_BackColor;
            MoveSource_HighColor = MoveSource_BackColor;
            // Destination colours always mirror the source colours. MoveDestination_HighColor
            // receives MoveSource_HighColor, which the line above has just set from
            // MoveSource_BackColor.
            MoveDestination_TextColor = MoveSource_TextColor;
            MoveDestination_BackColor = MoveSource_BackColor;
            MoveDestination_HighColor = MoveSource_HighColor;
            // With move detection off, moved text is styled exactly as a deletion at the source
            // and an insertion at the destination. The previous move values are overwritten on
            // this instance and are not restored if DetectMoves is later set to true.
            if (!DetectMoves)
            {
                MoveSource_TextDecoration = Deletion_TextDecoration;
                MoveSource_SurroundingStartChar = Deletion_SurroundingStartChar;
                MoveSource_SurroundingEndChar = Deletion_SurroundingEndChar;
                MoveSource_TextColor = Deletion_TextColor;
                MoveSource_BackColor = Deletion_BackColor;
                MoveSource_HighColor = Deletion_HighColor;
                MoveDestination_TextDecoration = Insertion_TextDecoration;
                MoveDestination_SurroundingStartChar = InsertionSurroundingStartChar;
                MoveDestination_SurroundingEndChar = InsertionSurroundingEndChar;
                MoveDestination_TextColor = InsertionTextColor;
                MoveDestination_BackColor = InsertionBackColor;
                MoveDestination_HighColor = InsertionHighColor;
            }
            // When font changes are not detected, the format-change styling is cleared: no
            // decoration, NUL surround characters, and the -1 marker colour for text, background
            // and high colour.
            if (!DetectFontChanges)
            {
                FormatChange_TextDecoration = 0;
                FormatChange_SurroundingStartChar = '\0';
                FormatChange_SurroundingEndChar = '\0';
                FormatChange_TextColor = FromBgr(unchecked((int)WS_COLOUR_AUTO));
                FormatChange_BackColor = FromBgr(unchecked((int)WS_COLOUR_AUTO));
                FormatChange_HighColor = FromBgr(unchecked((int)WS_COLOUR_AUTO));
            }
        }

        /// <summary>
        /// Scans all instance properties, public and non-public, on every call. It returns the
        /// first property whose OptionIdAttribute.OptionId equals optionId, comparing with ==, so
        /// the match is case-sensitive.
        /// </summary>
        private PropertyInfo GetPropertyWithOptionId(string optionId)
        {
            var props = GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (props == null)
            {
                return null;
            }
            return props
                    .FirstOrDefault(prop => prop.GetCustomAttribute<OptionIdAttribute>()?.OptionId == optionId);
        }

        /// <summary>
        /// Sends a colour as the integer produced by ToBgr.
        /// </summary>
        private static void SetOption(IWSCompOpts pOpts, OptIds optId, System.Drawing.Color color)
        {
            pOpts.SetOption((int)optId, color.ToBgr());
        }

        /// <summary>
        /// Booleans are encoded as -1 for true (WS_COLOUR_AUTO cast to int) and 0 for false
        /// (WS_COLOUR_BLACK).
        /// </summary>
        private static void SetOption(IWSCompOpts pOpts, OptIds optId, bool value)
        {
            pOpts.SetOption((int)optId, value ? unchecked((int)WS_COLOUR_AUTO) : WS_COLOUR_BLACK);
        }

        private static void SetOption(IWSCompOpts pOpts, OptIds optId, int value)
        {
            pOpts.SetOption((int)optId, value);
        }

        /// <summary>
        /// Wraps a character code in a one-character string. Code 0 gives a string holding NUL, not
        /// an empty string.
        /// </summary>
        static string GetBraceChar(int lChar)
        {
            return new string((char)lChar, 1);
        }

        /// <summary>
        /// Same as the int overload, for a char value; a NUL character also yields a one-character
        /// string.
        /// </summary>
        static string GetBraceChar(char lChar)
        {
            return new string(lChar, 1);
        }

        //Converts an enum member of the DV type `TextHighlightStyles` into an integer for the WSCompositor
        static int ConvertDVFormatToCompositorFormat(TextHighlightStyles highlight)
        {
            // Builds the compositor bit mask one flag at a time, so combined styles map to
            // combined bits and flags not tested here contribute nothing. For example, Bold with
            // Italic gives 0x0002 | 0x0080 = 0x0082, provided no other tested flag shares their
            // bits. A value with none of the tested flags gives 0.
            int CompositorFormat = 0 /* no styling */;

            if ((highlight & TextHighlightStyles.Bold) != 0)
            {
                CompositorFormat |= 0x0002 /* FORMAT_BOLD */;
            }

            if ((highlight & TextHighlightStyles.Underline) != 0)
            {
                CompositorFormat |= 0x4000 /* FORMAT_UNDERLINED */;
            }

            if ((highlight & TextHighlightStyles.DoubleUnderline) != 0)
            {
                CompositorFormat |= 0x8000 /* FORMAT_DOUBLEUNDERLINED */;
            }

            if ((highlight & TextHighlightStyles.Italic) != 0)
            {
                CompositorFormat |= 0x0080 /* FORMAT_ITALIC */;
            }

            if ((highlight & TextHighlightStyles.Strikethrough) != 0)
            {
                CompositorFormat |= 0x0800 /* FORMAT_STRIKETHROUGH */;
            }

            if ((highlight & TextHighlightStyles.DoubleStrikethrough) != 0)
            {
                CompositorFormat |= 0x0010 /* FORMAT_DOUBLESTRIKETHROUGH */;
            }

            if ((highlight & TextHighlightStyles.Superscript) != 0)
            {
                CompositorFormat |= 0x2000 /* FORMAT_SUPERSCRIPT */;
            }

            if ((highlight & TextHighlightStyles.Subscript) != 0)
            {
                CompositorFormat |= 0x1000 /* FORMAT_SUBSCRIPT */;
            }

            if ((highlight & TextHighlightStyles.Outline) != 0)
            {
                CompositorFormat |= 0x0100 /* FORMAT_OUTLINE */;
            }

            return CompositorFormat;
        }

        /// <summary>
        /// Parses a flag from rendering-set text. bool.TryParse accepts true and false in any case;
        /// otherwise, any integer other than 0 counts as true. "True" and "1" give true, while "0",
        /// "yes" and an empty value give false.
        /// </summary>
        private static bool ParseValue(string value)
        {
            bool boolValue;
            if (bool.TryParse(value, out boolValue))
            {
                return boolValue;
            }
            int intValue;
            return int.TryParse(value, out intValue) && intValue != 0;
        }

        /// <summary>
        /// Returns 0 for anything int.TryParse rejects, including empty text, decimals and values
        /// outside the int range. For example, "12" gives 12 and "1.5" gives 0.
        /// </summary>
        private static int ParseIntValue(string value)
        {
            int intValue;
            if (!int.TryParse(value, out intValue))
            {
                return 0;
            }

            return intValue;
        }

        /// <summary>
        /// Reads a packed colour integer. Unparsable text becomes 0, which FromBgr turns into a
        /// colour with all components, alpha included, set to 0.
        /// </summary>
        private static System.Drawing.Color ParseColorValue(string value)
        {
            var intValue = ParseIntValue(value);
            return FromBgr(intValue);
        }

        /// <summary>
        /// Unpacks red from the low byte, green from the middle byte and blue from the third byte;
        /// the top byte is dropped and alpha is set to 0. For example, 0x0000ff gives r=255, g=0,
        /// b=0, and 0xccccff gives r=255, g=204, b=204.
        /// </summary>
        private static System.Drawing.Color FromBgr(int intValue)
        {
            // -1 is kept as a distinct marker, Color.FromArgb(-1), whose ToArgb value is -1 again.
            // Format relies on this to write "-1" back out.
            if (intValue == -1) //Default transparency color
            {
                return Color.FromArgb(-1);
            }
            var r = intValue & 0xff;
            var g = (intValue & 0xff00) >> 8;
            var b = (intValue & 0xff0000) >> 16;
            // Alpha 0 keeps every other unpacked colour distinct from the -1 marker, whose alpha
            // is 255.
            return Color.FromArgb(0, r, g, b);
        }

        /// <summary>
        /// Serializes the public properties not marked JsonIgnore, using their declared converters;
        /// internal options are not included.
        /// </summary>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
        /// <summary>
        /// Writes the rendering-set string form, Entry=value;, for every public property that has a
        /// reverse-map key. Properties are sorted by their lowercased primary key. Values come from
        /// Format, and a property whose value formats to null, such as a null string, is left out.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            // GetProperties() without binding flags returns public properties only, so internal
            // options never appear here, even when they are mapped.
            foreach (var prop in GetType().GetProperties().Where(x => _reverseMap.ContainsKey(x.Name)).OrderBy(x => _reverseMap[x.Name]).ToList())
            {
                // Inverted properties are written negated, matching the XOR the string setter
                // applies when reading them back.
                var inverted = prop.GetCustomAttribute<InvertedAttribute>() != null;
                var value = Format(prop.GetValue(this), inverted);
                if (value != null)
                {
                    // The key uses the entry's declared casing from _rawReverseMap.
                    builder.Append($"{_rawReverseMap[prop.Name]}={value};");
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Converts one property value to its rendering-string text, or returns null to omit it.
        /// </summary>
        private static string Format(object value, bool inverted)
        {
            switch (value)
            {
                case null:
                    return null;
                // Booleans become "1" or "0" after optional negation; ParseValue reads both back
                // through its integer fallback.
                case bool boolValue:
                    var result = boolValue;
                    if (inverted)
                    {
                        result = !result;
                    }
                    return result ? "1" : "0";
                // Characters are written as their decimal code, which the char setter parses back.
                case char charValue:
                    return ((int)charValue).ToString();
                case System.Drawing.Color colorValue:
                    // The -1 marker colour is written as "-1". Any other colour is written as its
                    // ToBgr value masked to the low 24 bits, so alpha is not stored.
                    return colorValue.ToArgb() == -1 ? "-1" : (colorValue.ToBgr() & WS_COLOUR_WHITE).ToString();
                case TextHighlightStyles formatValue:
                    // Style flags are written as their integer value rather than as member names,
                    // unlike the JSON form.
                    return ((int)value).ToString();
                default:
                    // Strings and ints are written using ToString as is.
                    return value.ToString();
            }
        }
    }
}
