using System;

namespace MivaFen
{
    /// <summary>
    /// Specifies the font style for outline item text.
    /// </summary>
    [Flags]
    public enum PdfOutlineItemVisualStyle
    {
        /// <summary>
        /// Regular is 0 and Bold and Italic are separate bits, so Bold | Italic (3) is valid.
        /// </summary>
        Regular = 0,
        Italic = 1,
        Bold = 2
    }
}
