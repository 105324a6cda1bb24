/*
 * Lists path segment kinds, text search option bits, image formats and save formats, and the kinds
 * of visual object used in content handling.
 */
using System;

namespace MivaFen.Content {

    public enum PdfPathItemType {
        MoveTo = 0,
        LineTo = 1,
        Rectangle = 2,
        CCurveTo = 3,
        VCurveTo = 4,
        YCurveTo = 5,
        CloseSubpath = 6,
    }

    /// <summary>
    /// Options combine by OR; for example, CaseSensitiveSearch | WholeWordSearch is 3.
    /// CaseInsensitiveSearch is 0, meaning no case bit is set, so HasFlag(CaseInsensitiveSearch)
    /// returns true for every value.
    /// </summary>
    [Flags]
    public enum PdfTextSearchOptions {
        CaseInsensitiveSearch = 0,
        CaseSensitiveSearch = 1,
        WholeWordSearch = 2,
        RegExSearch = 4,
        IgnoreNewLineSpace = 8,
    }

    public enum PdfVisualImageFormat {
        Raw = 0,
        Jpeg = 1,
        Jpeg2000 = 2,
    }

    public enum PdfVisualImageSaveFormat {
        Tiff = 0,
        TiffZipCompressed = 1,
        TiffLzwCompressed = 2,
        Png = 3,
        Native = 4,
        Raw = 5,
    }

    public enum PdfVisualObjectType {
        Path = 0,
        Text = 1,
        Image = 2,
        FormXObject = 3,
        Shading = 4,
    }
}
