/*
 * Converts page label numbering styles to and from their single-letter PDF names, with one
 * extension method for each direction.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	internal static class OptionsHelper
	{
    /// <summary>
    /// Maps Arabic to D, uppercase and lowercase roman to R and r, and uppercase and lowercase
    /// letters to A and a. Any other style, such as None, leaves the result null.
    /// </summary>
    internal static PdfCosName ReduceConnection(this PdfPageLabelNumberStyle numberStyle)
    {
      PdfCosName retrurnValue = null;

      switch (numberStyle)
      {
        case PdfPageLabelNumberStyle.Arabic:
          retrurnValue = PdfNames.D;
          break;

        case PdfPageLabelNumberStyle.UppercaseRoman:
          retrurnValue = PdfNames.R;
          break;

        case PdfPageLabelNumberStyle.LowercaseRoman:
          retrurnValue = PdfNames.r;
          break;

        case PdfPageLabelNumberStyle.UppercaseLetter:
          retrurnValue = PdfNames.A;
          break;

        case PdfPageLabelNumberStyle.LowercaseLetter:
          retrurnValue = PdfNames.a;
          break;
      }

      return retrurnValue;
    }

    /// <summary>
    /// Inverse of ReduceConnection: each of the five names returns its style and any other name
    /// falls back to None, so the five styles round-trip. Equals is called on the constant name
    /// rather than on the argument.
    /// </summary>
    internal static PdfPageLabelNumberStyle DeleteControl(this PdfCosName styleName)
    {
      PdfPageLabelNumberStyle returnValue = PdfPageLabelNumberStyle.None;

      if (PdfNames.D.Equals(styleName))
      {
        returnValue = PdfPageLabelNumberStyle.Arabic;
      }
      else if (PdfNames.R.Equals(styleName))
      {
        returnValue = PdfPageLabelNumberStyle.UppercaseRoman;
      }
      else if (PdfNames.r.Equals(styleName))
      {
        returnValue = PdfPageLabelNumberStyle.LowercaseRoman;
      }
      else if (PdfNames.A.Equals(styleName))
      {
        returnValue = PdfPageLabelNumberStyle.UppercaseLetter;
      }
      else if (PdfNames.a.Equals(styleName))
      {
        returnValue = PdfPageLabelNumberStyle.LowercaseLetter;
      }

      return returnValue;
    }
	}
}
