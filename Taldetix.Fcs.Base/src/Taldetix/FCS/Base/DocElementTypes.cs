/*
 * Names each kind of document element with a fixed integer code, grouped by document kind in
 * blocks of 1000. Block 1000 holds the word processor document itself, and 1001 onward hold its
 * parts. Block 2000 is the spreadsheet document and block 3000 the presentation document. Because
 * every code is explicit, reordering members does not change any stored or compared number.
 */
using Newtonsoft.Json;

namespace Taldetix.Fcs.Base
{
    public enum DocElementTypes
    {
        /// <summary>
        /// None gets the value 0, so it is what an unassigned DocElementTypes field holds.
        /// </summary>
        None,

        // Word Processor Document (1XXX):
        WordProcessorDocument = 1000,
        WPfontTable = 1001,
        WPcolorTable = 1002,
        WPstyleSheet = 1003,
        WPsection = 1004,
        WPparagraph = 1005,
        WPtable = 1006,
        WPtableRow = 1007,
        WPtableCell = 1008,
        WPheaderFooter = 1009,
        WPshape = 1010,
        WPendNote = 1011,
        WPfootNote = 1012,
        WPtext = 1013,
        WPcharacterFormatting = 1014,
        WPlistInformation = 1015,
        WPparagraphGroupPropertiesTable = 1016,
        WPrevisionAuthorTable = 1017,
        WPrevisionSequenceIdTable = 1018,
        WPdocumentCreationApplicaitonInformation = 1019,
        WPbuiltInProperties = 1020,
        WPcustomProperties = 1021,
        WPdocumentProperty = 1022,
        WPdocumentFormatting = 1023,
        WPlistNumbering = 1024,
        WPtrackedDeletion = 1025,
        WPtrackedInsertion = 1026,
        WPtrackedFormattingChange = 1027,
        WPdocumentVariable = 1028,
        WPprotectionExceptionArea = 1029,
        WPannotationReference = 1030,
        WPannotation = 1031,
        WPfield = 1032,
        WPfieldInstruction = 1033,
        WPfieldResult = 1034,
        WPdataField = 1035,
        WPformField = 1036,
        WPtableOfContentsEntry = 1037,
        WPindexEntry = 1038,
        WPembeddedObject = 1039,
        WPsubDocument = 1040,
        WPnoteReference = 1041,
        WPendnoteRef = 1042,
        WPfootnoteRef = 1043,
        WPseparator = 1044,
        WPspecialCharacter = 1045,
        WPmoveFromRangeStart = 1046,
        WPmoveFromRangeEnd = 1047,
        WPmoveToRangeStart = 1048,
        WPmoveToRangeEnd = 1049,
        WPbookmark = 1050,
        WPtextBox = 1051,
        WPpicture = 1052,
        /// <summary>
        /// Word processor codes run without gaps from 1001 to 1053, so a new word processor member
        /// would take 1054.
        /// </summary>
        WPthemeTable = 1053,

        /// <summary>
        /// Spreadsheet and presentation have only their block roots, with no element members
        /// beneath them.
        /// </summary>
        SpreadSheetDocument = 2000,

        PresentationDocument = 3000
    }
}
