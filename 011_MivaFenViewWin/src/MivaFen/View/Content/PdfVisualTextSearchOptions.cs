using System;

namespace MivaFen.View.Content
{
    /// <summary>
    /// Specified text search options.
    /// </summary>
    [Flags]
    public enum PdfVisualTextSearchOptions
    {
        /// <summary>
        /// Search for text ignoring case.
        /// </summary>
        CaseInsensitiveSearch = 0,
        /// <summary>
        /// Search for case sensitive text. 
        /// </summary>
        CaseSensitiveSearch = 1,
        /// <summary>
        /// Search for text ignoring accents.
        /// </summary>
        AccentInsensitiveSearch = 2,
        /// <summary>
        /// Search for accent sensitive text. 
        /// </summary>
        AccentSensitiveSearch = 4,
        /// <summary>
        /// Search for whole word.
        /// </summary>
        WholeWordSearch = 8,
        /// <summary>
        /// Search for specified regular expression.
        /// </summary>
        RegExSearch = 16,
        /// <summary>
        /// Ignores new line.
        /// </summary>
        IgnoreNewLineSpace = 32,
    }
}
