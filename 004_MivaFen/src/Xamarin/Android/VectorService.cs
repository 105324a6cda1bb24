/*
 * Mirrors the left-to-right collector for right-to-left paragraphs. SplitTextFile builds a
 * reversed display order. AttachDatabase drops empty text blocks near the start of that list.
 * RemoveStream walks the list backwards to rebuild the order the runs arrived in.
 */
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Android
{
  internal class VectorService : DockingPaneFactory
  {
    internal VectorService()
    {
    }

    internal override void SplitTextFile(PdfFormattedBlock versionCache)
    {
      PdfFormattedTextBlock pdfFormattedText = versionCache as PdfFormattedTextBlock;
      if (pdfFormattedText != null)
      {
        if (pdfFormattedText.SplitXmlFile.Count > 0)
        {
          if (pdfFormattedText.SplitXmlFile[0].SearchView == PdfTextDirection.RightToLeft)
          {
            base.versionCache.Insert(0, pdfFormattedText);
          }
          else if (reasonHeader == null || reasonHeader.SplitXmlFile[0].SearchView == PdfTextDirection.RightToLeft)
          {
            base.versionCache.Insert(0, pdfFormattedText);
            // A run in another direction after a right-to-left run starts a group at index 0, and
            // later ones go after it so the group keeps its order: RTL A, RTL B, LTR C, LTR D is
            // stored as C, D, B, A.
            pathEnabled = 1;
          }
          else
          {
            base.versionCache.Insert(pathEnabled, pdfFormattedText);
            pathEnabled += 1;
          }
          reasonHeader = pdfFormattedText;
          return;
        }
      }

      base.versionCache.Add(versionCache);
    }

    internal override void AttachDatabase()
    {
      for (int i = 0; i < versionCache.Count; i++)
      {
        PdfFormattedTextBlock pdfFormattedText = versionCache[i] as PdfFormattedTextBlock;
        if (pdfFormattedText != null)
        {
          pdfFormattedText.TestOptions(new char[] { ' ', '\r', '\n', '\t' });
          // Index 0 is never removed, and the scan stops at the first text block whose text is not
          // empty.
          if (pdfFormattedText.Text == "")
          {
            if (i > 0)
              versionCache.RemoveAt(i);
          }
          else
          {
            break;
          }
        }
      }
    }

    internal override DockingPaneFactory ExtractMethod()
    {
      return new VectorService();
    }

    internal override PdfFormattedBlockCollection RemoveStream()
    {
      PdfFormattedBlockCollection items = new PdfFormattedBlockCollection();

      PdfFormattedTextBlock pdfFormattedText = null;
      int num = 0;

      // Reading backwards undoes SplitTextFile: C, D, B, A yields A, B, then D appended at index 2
      // and C inserted before it, giving A, B, C, D.
      for (int i = versionCache.Count - 1; i >= 0; i--)
      {
        PdfFormattedTextBlock pdfFormattedText2 = versionCache[i] as PdfFormattedTextBlock;

        if (pdfFormattedText2 != null && pdfFormattedText2.SplitXmlFile.Count > 0)
        {
          // Text runs without segments are kept in place like other blocks.
          if (pdfFormattedText2.SplitXmlFile[0].SearchView == PdfTextDirection.RightToLeft)
          {
            items.Add(pdfFormattedText2);
          }
          else if (pdfFormattedText == null || pdfFormattedText.SplitXmlFile[0].SearchView == PdfTextDirection.RightToLeft)
          {
            items.Add(pdfFormattedText2);
            num = items.Count - 1;
          }
          else
          {
            items.Insert(num, pdfFormattedText2);
          }

          pdfFormattedText = pdfFormattedText2;
        }
        else
        {
          // Other blocks are added in the reverse of their stored order.
          items.Add(versionCache[i]);
        }
      }

      return items;
    }
  }
}
