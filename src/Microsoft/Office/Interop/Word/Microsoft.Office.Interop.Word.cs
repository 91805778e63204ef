/*
 * Declares the few Word enums and COM interfaces this code touches, as embedded interop types
 * inside Word's own interop namespace. TypeIdentifier lets the runtime treat each one as
 * equivalent to the same type declared elsewhere. The members of the ComImport interfaces have no
 * bodies; the runtime supplies them and forwards each call to the underlying COM object. Enum
 * values cross COM as plain integers, so every value here must stay identical to Word's numbering.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

#pragma warning disable 1591

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// The Guid and the TypeIdentifier scope and name are what type equivalence matches on, so none
    /// may change. Start is 1 and end is 0, the reverse of declaration order, so a
    /// default(WdCollapseDirection) means end.
    /// </summary>
    [Guid("2DEF3465-D4C4-369B-B91E-68C9711F3A6C"), TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdCollapseDirection")]
    public enum WdCollapseDirection
    {
        wdCollapseStart = 1,
        wdCollapseEnd = 0,
    }

    /// <summary>
    /// The values run from 0 through 9 with no gaps, and rich text is 0, the default value.
    /// </summary>
    [Guid("D837E0A6-EB0E-3F7F-B8BE-9C0F05401CCD"), TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdContentControlType")]
    public enum WdContentControlType
    {
        wdContentControlRichText = 0,
        wdContentControlText = 1,
        wdContentControlPicture = 2,
        wdContentControlComboBox = 3,
        wdContentControlDropdownList = 4,
        wdContentControlBuildingBlockGallery = 5,
        wdContentControlDate = 6,
        wdContentControlGroup = 7,
        wdContentControlCheckBox = 8,
        wdContentControlRepeatingSection = 9,
    }

    /// <summary>
    /// wdFindStop is 0, so a zero-initialised value means stop rather than wrap.
    /// </summary>
    [Guid("AF00A39F-BCAC-333A-9A95-32724B7057C3"), TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdFindWrap")]
    public enum WdFindWrap
    {
        wdFindStop = 0,
        wdFindContinue = 1,
        wdFindAsk = 2,
    }

    /// <summary>
    /// The numbering starts at 1, so default(WdHeaderFooterIndex), which is 0, is not one of the
    /// named values.
    /// </summary>
    [Guid("98E477B0-5AC3-3A32-8B67-108CCA2440E2"), TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdHeaderFooterIndex")]
    public enum WdHeaderFooterIndex
    {
        wdHeaderFooterPrimary = 1,
        wdHeaderFooterFirstPage = 2,
        wdHeaderFooterEvenPages = 3,
    }

    /// <summary>
    /// wdNoProtection is -1 and 0 means revisions only. A check for an unprotected document must
    /// compare against wdNoProtection, never against zero.
    /// </summary>
    [Guid("992D8289-31EF-3821-87EE-F4994C1C6F55"), TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdProtectionType")]
    public enum WdProtectionType
    {
        wdNoProtection = -1,
        wdAllowOnlyRevisions = 0,
        wdAllowOnlyComments = 1,
        wdAllowOnlyFormFields = 2,
        wdAllowOnlyReading = 3,
    }

    /// <summary>
    /// wdNoRevision is 0, so a default value reads as no revision. The values 1 to 21 follow
    /// without gaps.
    /// </summary>
    [Guid("22EE5D98-3D02-3761-AD43-435C8CF763B0"), TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdRevisionType")]
    public enum WdRevisionType
    {
        wdNoRevision = 0,
        wdRevisionInsert = 1,
        wdRevisionDelete = 2,
        wdRevisionProperty = 3,
        wdRevisionParagraphNumber = 4,
        wdRevisionDisplayField = 5,
        wdRevisionReconcile = 6,
        wdRevisionConflict = 7,
        wdRevisionStyle = 8,
        wdRevisionReplace = 9,
        wdRevisionParagraphProperty = 10,
        wdRevisionTableProperty = 11,
        wdRevisionSectionProperty = 12,
        wdRevisionStyleDefinition = 13,
        wdRevisionMovedFrom = 14,
        wdRevisionMovedTo = 15,
        wdRevisionCellInsertion = 16,
        wdRevisionCellDeletion = 17,
        wdRevisionCellMerge = 18,
        wdRevisionCellSplit = 19,
        wdRevisionConflictInsert = 20,
        wdRevisionConflictDelete = 21,
    }

    /// <summary>
    /// Story types start at 1, and each header and footer kind (primary, first page, even pages)
    /// has its own story type.
    /// </summary>
    [Guid("28594D1A-A83A-3372-A275-C1700CFB7D42"), TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdStoryType")]
    public enum WdStoryType
    {
        wdMainTextStory = 1,
        wdFootnotesStory = 2,
        wdEndnotesStory = 3,
        wdCommentsStory = 4,
        wdTextFrameStory = 5,
        wdEvenPagesHeaderStory = 6,
        wdPrimaryHeaderStory = 7,
        wdEvenPagesFooterStory = 8,
        wdPrimaryFooterStory = 9,
        wdFirstPageHeaderStory = 10,
        wdFirstPageFooterStory = 11,
        wdFootnoteSeparatorStory = 12,
        wdFootnoteContinuationSeparatorStory = 13,
        wdFootnoteContinuationNoticeStory = 14,
        wdEndnoteSeparatorStory = 15,
        wdEndnoteContinuationSeparatorStory = 16,
        wdEndnoteContinuationNoticeStory = 17,
    }

    /// <summary>
    /// Separating by paragraphs is 0, so it is the default value.
    /// </summary>
    [Guid("5489D1D3-5B21-36BE-AA09-34FB4AB52058"), TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdTableFieldSeparator")]
    public enum WdTableFieldSeparator
    {
        wdSeparateByParagraphs = 0,
        wdSeparateByTabs = 1,
        wdSeparateByCommas = 2,
        wdSeparateByDefaultListSeparator = 3,
    }

    /// <summary>
    /// Declares only the document members used here. DefaultMember marks Name as the default
    /// member, matching its DispId of 0, the COM identifier for an object's default value.
    /// </summary>
    [ComImport]
    [Guid("0002096B-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    [DefaultMember("Name")]
    public interface _Document
    {
        [DispId(0)]
        string Name
        {
            [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1)]
        Application Application
        {
            [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(15)]
        Sections Sections
        {
            [DispId(15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(16)]
        Paragraphs Paragraphs
        {
            [DispId(16), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(29)]
        string FullName
        {
            [DispId(29), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// The setter lets code mark the document as saved or unsaved without writing it to disk.
        /// </summary>
        [DispId(40)]
        bool Saved
        {
            [DispId(40), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(40), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        /// <summary>
        /// Content is the whole main text story as one Range.
        /// </summary>
        [DispId(41)]
        Range Content
        {
            [DispId(41), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// The active Window is where a native handle can be read, through Hwnd.
        /// </summary>
        [DispId(42)]
        Window ActiveWindow
        {
            [DispId(42), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// StoryRanges reaches every WdStoryType story, including headers and footers that Content
        /// does not cover.
        /// </summary>
        [DispId(56)]
        StoryRanges StoryRanges
        {
            [DispId(56), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// This property is read-only here. Compare it with WdProtectionType.wdNoProtection (-1).
        /// </summary>
        [DispId(60)]
        WdProtectionType ProtectionType
        {
            [DispId(60), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Because it has both get and set, a caller can record the current value, change it around
        /// its own edits, and then restore it.
        /// </summary>
        [DispId(0x13a)]
        bool TrackRevisions
        {
            [DispId(0x13a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(0x13a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        /// <summary>
        /// Start and End are optional by-ref values marshalled as VARIANTs, so callers pass
        /// positions as boxed objects.
        /// </summary>
        [DispId(0x7d0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Range Range([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Start, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object End);
        /// <summary>
        /// Clears the document's undo history.
        /// </summary>
        [DispId(0xfe), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void UndoClear();
    }

    /// <summary>
    /// Declares only Caption and Hwnd. Caption is the default member at DispId 0.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("00020962-0000-0000-C000-000000000046")]
    [DefaultMember("Caption")]
    public interface Window
    {
        [DispId(0)]
        string Caption
        {
            [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// The handle is a 32-bit int and must be converted, for example with new IntPtr(hwnd),
        /// wherever an IntPtr handle is expected.
        /// </summary>
        [DispId(0x27)]
        int Hwnd
        {
            [DispId(0x27), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// Groups edits under one named undo entry. StartCustomRecord opens it and EndCustomRecord
    /// closes it, so each start needs a matching end. IsRecordingCustomRecord tells whether an
    /// entry is open.
    /// </summary>
    [Guid("E598E358-2852-42D4-8775-160BD91B7244")]
    [ComImport]
    [TypeIdentifier]
    public interface UndoRecord
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void StartCustomRecord([In, MarshalAs(UnmanagedType.BStr)] string Name = "");
        
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void EndCustomRecord();
        
        [DispId(3)]
        bool IsRecordingCustomRecord { 
            [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
