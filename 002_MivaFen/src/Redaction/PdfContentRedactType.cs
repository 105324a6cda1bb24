/*
 * Flags choosing which content to redact; Text | Image gives 3, meaning both.
 */
#region Using Directives

using System;

#endregion

namespace MivaFen.Redaction
{
  [Flags]
  public enum PdfContentRedactType
  {
    Text = 1,
    Image = 2
  }
}
