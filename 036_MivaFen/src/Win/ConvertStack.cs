/*
 * DriveStack collects formatted blocks into the inherited list and reorders consecutive styled
 * text blocks that follow default-styled text. It can also create a fresh instance of itself.
 * MenuProvider is a collection of TemplateResolver items whose DetachFunction sums their
 * DisconnectImage values and gives 0 when the collection is empty.
 */
using System.Collections.ObjectModel;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Win
{
  internal class DriveStack : TemplateResolver
  {
    internal DriveStack()
    {
    }

    /// <summary>
    /// Only text blocks with runs are reordered, and parentHandler marks the index where the
    /// current styled sequence began. For example, default A, then styled B, then styled C yields
    /// A, C, B, because C is inserted at B's index.
    /// </summary>
    internal override void QuotePage(PdfFormattedBlock block)
    {
      PdfFormattedTextBlock textBlock = block as PdfFormattedTextBlock;
      if (textBlock != null)
      {
        if (textBlock.SaveIcon.Count > 0)
        {
          if (textBlock.SaveIcon[0].IncreaseTemplate == MivaFen.PdfKnownStyle.None)
          {
            this.valuesCount.Add((PdfFormattedBlock)textBlock);
          }
          else if (this.captionLength == null || this.captionLength.SaveIcon[0].IncreaseTemplate == MivaFen.PdfKnownStyle.None)
          {
            //Previous character sequence had default style
            this.valuesCount.Add((PdfFormattedBlock)textBlock);
            this.parentHandler = this.valuesCount.Count - 1;
          }
          else
          {
            //insert after default style sequence
            this.valuesCount.Insert(this.parentHandler, (PdfFormattedBlock)textBlock);
          }

          this.captionLength = textBlock;

          return;
        }
      }

      // Other blocks are appended without updating captionLength.
      this.valuesCount.Add(block);
    }

    internal override TemplateResolver TestStream()
    {
      return new DriveStack();
    }
  }

  internal class MenuProvider : Collection<TemplateResolver>
  {
    internal MenuProvider()
    {

    }

    internal double DetachFunction
    {
      get
      {
        double width = 0;

        for (int i = 0; i < this.Count; i++)
          width += this[i].DisconnectImage;

        return width;
      }
    }
  }
}
