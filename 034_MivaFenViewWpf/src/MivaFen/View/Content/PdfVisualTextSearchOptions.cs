/*
 * Combinable search flags; case-insensitive is zero, meaning just the absence of the
 * case-sensitive bit.
 */
using System;
namespace MivaFen.View.Content
{
    [Flags]
    public enum PdfVisualTextSearchOptions
    {
        CaseInsensitiveSearch = 0,
        CaseSensitiveSearch = 1,
        AccentInsensitiveSearch = 2,
        AccentSensitiveSearch = 4,
        WholeWordSearch = 8,
        RegExSearch = 16,
        IgnoreNewLineSpace = 32
    }
}
