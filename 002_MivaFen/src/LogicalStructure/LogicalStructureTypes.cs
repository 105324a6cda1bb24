/*
 * Declares what structure element content must expose, namely its COS object through a read-only
 * CosContent. Also defines enums for standard artifact kinds, layout attributes, list numbering,
 * print field attributes and table header scope. Each enum numbers its members from 0, so an unset
 * value is always its first member.
 */
namespace MivaFen.LogicalStructure {

    /// <summary>
    /// Implementers supply only a getter, so nothing in the interface lets callers replace the COS
    /// object.
    /// </summary>
    public interface IPdfStructureElementContent {

        MivaFen.Core.Cos.PdfCosObject CosContent { get; }
    }

    /// <summary>
    /// Unknown is 0, so an unset subtype reads as Unknown rather than as any listed artifact
    /// subtype.
    /// </summary>
    public enum PdfStandardArtifactSubtype {
        Unknown = 0,
        Header = 1,
        Footer = 2,
        Watermark = 3,
        PageNum = 4,
        Bates = 5,
        LineNum = 6,
        Redaction = 7,
    }

    public enum PdfStandardArtifactType {
        Pagination = 0,
        Layout = 1,
        Page = 2,
        Inline = 3,
    }

    public enum PdfStandardLayoutBlockAlign {
        Before = 0,
        Middle = 1,
        After = 2,
        Justify = 3,
    }

    public enum PdfStandardLayoutBorderStyle {
        None = 0,
        Hidden = 1,
        Dotted = 2,
        Dashed = 3,
        Solid = 4,
        Double = 5,
        Groove = 6,
        Ridge = 7,
        Inset = 8,
        Outset = 9,
    }

    public enum PdfStandardLayoutInlineAlign {
        Start = 0,
        Center = 1,
        End = 2,
    }

    public enum PdfStandardLayoutPlacement {
        Block = 0,
        Inline = 1,
        Before = 2,
        Start = 3,
        End = 4,
    }

    public enum PdfStandardLayoutRubyAlign {
        Start = 0,
        Center = 1,
        End = 2,
        Justify = 3,
        Distribute = 4,
    }

    public enum PdfStandardLayoutRubyPosition {
        Before = 0,
        After = 1,
        Warichu = 2,
        Inline = 3,
    }

    public enum PdfStandardLayoutTextAlign {
        Start = 0,
        Center = 1,
        End = 2,
        Justify = 3,
    }

    public enum PdfStandardLayoutTextDecorationType {
        None = 0,
        Underline = 1,
        Overline = 2,
        LineThrough = 3,
    }

    public enum PdfStandardLayoutTextPosition {
        Superscript = 0,
        Subscript = 1,
        Normal = 2,
    }

    /// <summary>
    /// Each name gives a primary direction followed by a secondary one. All eight pairings of one
    /// horizontal and one vertical direction are listed.
    /// </summary>
    public enum PdfStandardLayoutWritingMode {
        LeftToRightTopToBottom = 0,
        RightToLeftTopToBottom = 1,
        TopToBottomLeftToRight = 2,
        TopToBottomRightToLeft = 3,
        LeftToRightBottomToTop = 4,
        RightToLeftBottomToTop = 5,
        BottomToTopRightToLeft = 6,
        BottomToTopLeftToRight = 7,
    }

    /// <summary>
    /// The general kinds Unordered (1) and Ordered (5) come before their specific styles, Disc to
    /// Square and Decimal to LowerAlpha. None (0) is the unset value.
    /// </summary>
    public enum PdfStandardListNumbering {
        None = 0,
        Unordered = 1,
        Disc = 2,
        Circle = 3,
        Square = 4,
        Ordered = 5,
        Decimal = 6,
        UpperRoman = 7,
        LowerRoman = 8,
        UpperAlpha = 9,
        LowerAlpha = 10,
    }

    public enum PdfStandardPrintFieldChecked {
        Off = 0,
        On = 1,
        Neutral = 2,
    }

    /// <summary>
    /// NotSet is 0, so an unset role is NotSet, not any control kind.
    /// </summary>
    public enum PdfStandardPrintFieldRole {
        NotSet = 0,
        Radiobutton = 1,
        Checkbox = 2,
        Pushbutton = 3,
        Textbox = 4,
        Listbox = 5,
    }

    public enum PdfStandardTableScope {
        Row = 0,
        Column = 1,
        Both = 2,
    }
}
