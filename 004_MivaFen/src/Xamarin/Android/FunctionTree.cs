/*
 * Collects blocks into the inherited list in display order for a left-to-right paragraph:
 * left-to-right runs are appended, while consecutive runs in another direction are stacked in
 * reverse at the index where their group began.
 */
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Android
{
  internal class FunctionTree : DockingPaneFactory
  {
    internal FunctionTree()
    {
    }

    internal override void SplitTextFile(PdfFormattedBlock versionCache)
    {
      PdfFormattedTextBlock pdfFormattedText = versionCache as PdfFormattedTextBlock;
      if (pdfFormattedText != null)
      {
        if (pdfFormattedText.SplitXmlFile.Count > 0)
        {
          if (pdfFormattedText.SplitXmlFile[0].SearchView == PdfTextDirection.LeftToRight)
          {
            base.versionCache.Add(pdfFormattedText);
          }
          else if (reasonHeader == null || reasonHeader.SplitXmlFile[0].SearchView == PdfTextDirection.LeftToRight)
          {
            base.versionCache.Add(pdfFormattedText);
            pathEnabled = base.versionCache.Count - 1;
          }
          else
          {
            // Inserting at the group's first index puts each later run ahead of earlier ones, so
            // LTR A, RTL B, RTL C is stored as A, C, B.
            base.versionCache.Insert(pathEnabled, pdfFormattedText);
          }
          reasonHeader = pdfFormattedText;
          return;
        }
      }

      base.versionCache.Add(versionCache);
    }

    internal override DockingPaneFactory ExtractMethod()
    {
      return new FunctionTree();
    }
  }
}
