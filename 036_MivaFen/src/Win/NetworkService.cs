/*
 * Turns one run of text in a given font and direction into measured pieces, then into drawable
 * elements. The constructor rewrites the string and splits it into direction parts when the helper
 * check asks for it. It then measures each part with the font, filling two index-aligned lists.
 * RemoveContext walks those lists to emit one PartitionHelper per glyph metric. BuildSelection and
 * QuoteRegistry trim entries from either end, and UncheckConfig sums the stored glyph widths and
 * scales them by the font settings.
 */
namespace MivaFen.Win
{
  using System;
  using System.Collections.Generic;
  using MivaFen;
  using MivaFen.Graphics;
  using MivaFen.Graphics.Text;

  /// <summary>
  /// Represents PDF text element that is a word, diacritic or special character.
  /// </summary>
  class NetworkService : MenuAttribute
  {
    /// <summary>
    /// A text part and its measured metrics sit at the same index in these two lists. Every removal
    /// drops from both lists so they stay aligned.
    /// </summary>
    List<TreeNodeCollection> tempCounter;
    List<ProjectHelper> lightenerClicked;

    internal NetworkService(string previousMessage, PdfFont wrapperInitialized, PdfTextDirection fontCollection)
      : base(previousMessage, wrapperInitialized)
    {
      windowCollection = fontCollection;

      // split text according language peculiarities
      string text = previousMessage.Replace(TreeNodeStream.RebuildEmulator(81807), TreeNodeStream.RebuildEmulator(23853)).Replace(TreeNodeStream.RebuildEmulator(72035), string.Empty).Replace(TreeNodeStream.RebuildEmulator(26514), TreeNodeStream.RebuildEmulator(81812));
      List<LineLayout> rtlSplittedParts = null;
      int[] leftToRightParts = FormTable.ReplaceReference(text);
      // When this check fails, the whole text becomes a single left-to-right part holding the
      // converted values unchanged.
      if (Method.RebuildEmulator(leftToRightParts))
      {
        PathContext result = PathContext.AllocatePartition(leftToRightParts, fontCollection == PdfTextDirection.RightToLeft ? DomainLoader.RightToLeft : DomainLoader.LeftToRight);
        int lastIndex = Method.CopyEmulator(result);
        rtlSplittedParts = Method.ReplaceReference(result, fontCollection);
      }
      else
      {
        LineLayout splittedPart = new LineLayout();
        splittedPart.fontCollection = PdfTextDirection.LeftToRight;
        splittedPart.handlerDisposed = leftToRightParts;
        rtlSplittedParts = new List<LineLayout>();
        rtlSplittedParts.Add(splittedPart);
      }

      // The font must be a PdfUnicodeTrueTypeFont, or this cast throws InvalidCastException.
      PdfUnicodeTrueTypeFont pdfFont = (PdfUnicodeTrueTypeFont)wrapperInitialized;
      this.lightenerClicked = new List<ProjectHelper>();
      SolutionDesigner parser = new SolutionDesigner();
      this.tempCounter = BookmarkSite.AllocateTextFile(rtlSplittedParts);

      // catch metrics
      for (int splittedPartIndex = 0; splittedPartIndex < this.tempCounter.Count; splittedPartIndex++)
      {
        // Each part is measured with its own CopyEmulator values, so the metric at index i
        // describes tempCounter[i].
        ProjectHelper metrix = parser.AllocateTextFile(this.tempCounter[splittedPartIndex].ReplaceReference, pdfFont, this.tempCounter[splittedPartIndex].CopyEmulator.wrapperInitialized, this.tempCounter[splittedPartIndex].CopyEmulator.FormatReference);
        this.lightenerClicked.Add(metrix);
      }

      handlerDisposed = WindowEventArgs.handlerDisposed;

    }

    internal override List<MenuAttribute> RemoveContext()
    {
      // create contained elements
      List<MenuAttribute> result = new List<MenuAttribute>();
      int tkenIndex = 0;
      while (tkenIndex < this.tempCounter.Count)
      {
        // Metrics are matched to tokens in order. Entries flagged BatchBuildWindow get a fixed
        // string and do not consume a token, while every other entry consumes the next token. The
        // token count must therefore equal the number of unflagged entries.
        List<ProjectHelper> glyphesMetrixes = this.lightenerClicked[tkenIndex].InsertDisk();
        TreeNodeCollection splittedPart = this.tempCounter[tkenIndex];
        string[] tokens = splittedPart.FormatReference();


        // invert tokens order if necessary
        if (splittedPart.CopyEmulator.wrapperInitialized == SelectionContext.fontCollection)
        {
          string[] invertedTokens = new string[tokens.Length];
          for (int i = tokens.Length - 1; i >= 0; i--)
            invertedTokens[tokens.Length - i - 1] = tokens[i];
          tokens = invertedTokens;
        }


        int realTokenIndex = 0;
        int glyphIndex = 0;
        while (glyphIndex < glyphesMetrixes.Count)
        {
          PartitionHelper textElement;
          if (glyphesMetrixes[glyphIndex].BatchBuildWindow)
          {
            textElement = new PartitionHelper(glyphesMetrixes[glyphIndex].RemoveContext[0] == 32 ? TreeNodeStream.RebuildEmulator(18305) : TreeNodeStream.RebuildEmulator(23853), glyphesMetrixes[glyphIndex], captionEnabled);
            // The metric's first value picks both the fixed text and the InsertDisk kind, which
            // the trimming and line splitting code later inspects.
            textElement.InsertDisk = glyphesMetrixes[glyphIndex].RemoveContext[0] == 32 ? WindowEventArgs.carouselshow : WindowEventArgs.wrapperInitialized;
          }
          else
          {
            textElement = new PartitionHelper(tokens[realTokenIndex], glyphesMetrixes[glyphIndex], captionEnabled);
            ++realTokenIndex;
          }
          if (splittedPart.CopyEmulator.wrapperInitialized == SelectionContext.wrapperInitialized)
            textElement.ViewVector = PdfTextDirection.LeftToRight;
          else
            textElement.ViewVector = PdfTextDirection.RightToLeft;

          result.Add(textElement);
          ++glyphIndex;
        }
        ++tkenIndex;
      }

      return result;
    }

    internal override void BuildSelection(char[] previousMessage)
    {
      // Drops leading entries whose metric holds exactly one nonzero value, stopping at the first
      // entry that does not. An empty list also ends the loop.
      while (this.lightenerClicked.Count > 0)
      {
        if (this.lightenerClicked[0].RemoveContext.Length != 1 || this.lightenerClicked[0].RemoveContext[0] == 0)
          break;
        else
        {
          this.lightenerClicked.RemoveAt(0);
          this.tempCounter.RemoveAt(0);
        }
      }
    }

    internal override void QuoteRegistry(char[] previousMessage)
    {
      // Same trim as BuildSelection, but working from the end of both lists.
      while (this.lightenerClicked.Count > 0)
      {
        if (this.lightenerClicked[this.lightenerClicked.Count - 1].RemoveContext.Length != 1 || this.lightenerClicked[this.lightenerClicked.Count - 1].RemoveContext[0] == 0)
          break;
        else
        {
          this.lightenerClicked.RemoveAt(this.lightenerClicked.Count - 1);
          this.tempCounter.RemoveAt(this.tempCounter.Count - 1);
        }
      }
    }

    internal override double UncheckConfig(bool previousMessage)
    {
      double width = 0;
      PdfUnicodeTrueTypeFont ttFont = (PdfUnicodeTrueTypeFont)this.captionEnabled;
      // Example: SearchDisk 2048, summed widths 1024, Size 12 and HorizontalScaling 100 give 1024
      // × 1000/2048 = 500, then × 12/1000 = 6, then × 100/100 = 6.
      double unitsPerEm = 1000.0 / ttFont.SearchDisk;
      int glyphWithIndex = 0;
      while (glyphWithIndex < this.lightenerClicked.Count)
      {
        width += this.lightenerClicked[glyphWithIndex].TestEditor;
        ++glyphWithIndex;
      }

      return width * unitsPerEm * this.captionEnabled.Size / 1000 * this.captionEnabled.HorizontalScaling / 100;
    }
  }
}
