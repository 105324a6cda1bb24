/*
 * Flags 1 and 2 combine to 3 for both; zero names neither.
 */
using System;

namespace MivaFen.Forms
{
[Flags]
public enum PdfFormDataOptions
{
FormData = 1,
Annotations = 2,
}
}
