/*
 * Flags that select what to redact. Text | Image gives 3, which selects both.
 */
using System;
namespace MivaFen.Redaction {
    [Flags]
    public enum PdfContentRedactType
    {
        Text = 1,
        Image = 2,
    }
}
