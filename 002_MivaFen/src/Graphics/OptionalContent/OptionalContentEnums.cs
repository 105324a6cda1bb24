/*
 * Lists the default, export, print and visibility states of an optional content group, and the
 * policy for combining several groups. Each enum's 0 member (On, ExportWhenVisible,
 * PrintWhenVisible, VisibleWhenOn, AllOn) is its unset value.
 */
namespace MivaFen.Graphics.OptionalContent {

    public enum PdfOptionalContentGroupDefaultState {
        On = 0,
        Off = 1,
        None = 2,
    }

    public enum PdfOptionalContentGroupExportState {
        ExportWhenVisible = 0,
        AlwaysExport = 1,
        NeverExport = 2,
    }

    public enum PdfOptionalContentGroupPrintState {
        PrintWhenVisible = 0,
        AlwaysPrint = 1,
        NeverPrint = 2,
    }

    public enum PdfOptionalContentGroupVisibilityState {
        VisibleWhenOn = 0,
        AlwaysVisible = 1,
        NeverVisible = 2,
    }

    public enum PdfOptionalContentVisibilityPolicy
    {
        AllOn = 0,
        AnyOn = 1,
        AnyOff = 2,
        AllOff = 3,
    }
}
