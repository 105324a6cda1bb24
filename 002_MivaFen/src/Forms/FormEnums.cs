/*
 * Lists form field kinds, check styles, widget visibility, form data export formats, push button
 * highlight modes and icon layouts, and signature lock scopes.
 */
namespace MivaFen.Forms {

    public enum PdfCheckStyle {
        Unknown = 0,
        Check = 1,
        Circle = 2,
        Cross = 3,
        Diamond = 4,
        Square = 5,
        Star = 6,
    }

    public enum PdfFieldType {
        TextBox = 0,
        PushButton = 1,
        CheckBox = 2,
        RadioButton = 3,
        ComboBox = 4,
        ListBox = 5,
        Signature = 6,
        Unknown = 7,
        // Not a field: the free-text annotation, which the viewers edit in place like a text box.
        FreeText = 8,
    }

    /// <summary>
    /// The values are not sequential and VisibleNonPrintable is 0, so an unset visibility reads as
    /// VisibleNonPrintable rather than Visible (4).
    /// </summary>
    public enum PdfFieldWidgetVisibility {
        Visible = 4,
        Hidden = 6,
        VisibleNonPrintable = 0,
        HiddenPrintable = 36,
    }

    public enum PdfFormDataFormat {
        FDF = 0,
        XFDF = 1,
        XML = 2,
    }

    /// <summary>
    /// Uses the same numbers as PdfLinkAnnotationHighlightStyle, so a cast between the two enums
    /// keeps the matching name.
    /// </summary>
    public enum PdfPushButtonHighlightMode {
        None = 0,
        Invert = 1,
        Outline = 2,
        Push = 3,
    }

    public enum PdfPushButtonIconLayout {
        NoIcon = 0,
        IconOnly = 1,
        IconTop = 2,
        IconBottom = 3,
        IconLeft = 4,
        IconRight = 5,
        IconOverlay = 6,
    }

    public enum PdfSignatureLockType {
        All = 0,
        Include = 1,
        Exclude = 2,
    }
}
