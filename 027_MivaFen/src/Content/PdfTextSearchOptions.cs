/*
 * Combinable bit flags; CaseInsensitiveSearch is 0, meaning only that CaseSensitiveSearch is
 * unset.
 */
using System;

namespace MivaFen.Content
{
[Flags]
public enum PdfTextSearchOptions
{
CaseInsensitiveSearch = 0,
CaseSensitiveSearch = 1,
AccentInsensitiveSearch = 2,
AccentSensitiveSearch = 4,
WholeWordSearch = 8,
RegExSearch = 16,
IgnoreNewLineSpace = 32,
}
}
