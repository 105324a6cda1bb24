/*
 * Groups text elements that share one line direction and turns them into lines. Nested cursors
 * yield the elements in stored order for left-to-right groups. For right-to-left groups they yield
 * the elements mirrored, with left-to-right runs restored. BuildSelection breaks the elements
 * greedily into lines of a given width, QuoteRegistry puts them all in one line, and the drawing
 * methods pass them in stored order to a plain PartitionTree.
 */
namespace MivaFen.Win
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using MivaFen;
  using MivaFen.Graphics;
  using MivaFen.Graphics.Text;

  /// <summary>
  /// Represents a group of text elements.
  /// </summary>
  class RegistryTable : MemoryLayout
  {

    /// <summary>
    /// Enumerates text elements in line order.
    /// </summary>
    class ServerCollection
    {
      protected List<MenuAttribute> previousMessage;
      /// <summary>
      /// Cursor position; ReplaceReference returns null past the end, which ends the callers'
      /// loops.
      /// </summary>
      protected int wrapperInitialized;

      internal ServerCollection(List<MenuAttribute> previousMessage)
      {
        this.previousMessage = previousMessage;
        this.wrapperInitialized = 0;
      }

      internal virtual MenuAttribute ReplaceReference()
      {
        MenuAttribute textElement = null;
        if (this.wrapperInitialized < this.previousMessage.Count)
          textElement = this.previousMessage[this.wrapperInitialized++];
        return textElement;
      }
    }

    /// <summary>
    /// Helper class simplifies line splitting logic.
    /// </summary>
    class ViewSet : ServerCollection
    {
      internal ViewSet(List<MenuAttribute> textElements)
        : base(textElements)
      { }
    }

    /// <summary>
    /// Helper class simplifies line splitting logic.
    /// </summary>
    class ActivatorLoader : ServerCollection
    {
      internal ActivatorLoader(List<MenuAttribute> textElements)
        : base(textElements)
      {
        // Works on a copy so the group's own list keeps its order, replacing the reference stored
        // by the base constructor.
        this.previousMessage = new List<MenuAttribute>();
        this.previousMessage.AddRange(textElements);
        // Example: R1, L1, L2, R2 reverses to R2, L2, L1, R1. The loop then flips the
        // left-to-right run back, giving R2, L1, L2, R1.
        this.previousMessage.Reverse();
        for (int elementIndex = 0; elementIndex < this.previousMessage.Count; elementIndex++)
        {
          if (this.previousMessage[elementIndex].ViewVector == PdfTextDirection.LeftToRight)
          {
            int startIndex = elementIndex + 1, ltrElementCount = 1;
            while (startIndex < this.previousMessage.Count && this.previousMessage[startIndex].ViewVector == PdfTextDirection.LeftToRight)
            {
              ++startIndex;
              ++ltrElementCount;
            }

            // keep LTR elements left-to-right
            if (ltrElementCount > 1)
              this.previousMessage.Reverse(elementIndex, ltrElementCount);

            // Jumps to the run's last element so the outer increment continues after it.
            elementIndex = elementIndex + ltrElementCount - 1;
          }
        }
      }
    }

    List<MenuAttribute> handlerDisposed;

    /// <summary>
    /// Initializes RegistryTable class.
    /// </summary>
    /// <param name="previousMessage">Text elements.</param>
    /// <param name="wrapperInitialized">Line direction.</param>
    internal RegistryTable(List<MenuAttribute> previousMessage, PdfTextDirection wrapperInitialized)
      : base(string.Empty, null)
    {
      // Only the reference is stored, so adding and trimming change the caller's list.
      this.handlerDisposed = previousMessage;
      this.previousMessage = wrapperInitialized;
    }

    internal List<MenuAttribute> ViewVector { get { return this.handlerDisposed; } }

    internal override void RebuildXmlFile(MenuAttribute previousMessage)
    {
      this.handlerDisposed.Add(previousMessage);
    }

    internal override void FormatReference(char[] previousMessage)
    {
      while (this.handlerDisposed.Count > 0)
      {
        // Removes leading elements of either checked kind and stops at the first other element; an
        // empty list ends the loop.
        if (this.handlerDisposed[0].InsertDisk == WindowEventArgs.carouselshow || this.handlerDisposed[0].InsertDisk == WindowEventArgs.wrapperInitialized)
          this.handlerDisposed.RemoveAt(0);
        else
          break;
      }
    }

    internal override void UnregisterPartition(char[] previousMessage)
    {
      while (this.handlerDisposed.Count > 0)
      {
        if (this.handlerDisposed[this.handlerDisposed.Count - 1].InsertDisk == WindowEventArgs.carouselshow || this.handlerDisposed[this.handlerDisposed.Count - 1].InsertDisk == WindowEventArgs.wrapperInitialized)
          this.handlerDisposed.RemoveAt(this.handlerDisposed.Count - 1);
        else
          break;
      }
    }

    /// <summary>
    /// Calculates width of the text elements.
    /// </summary>
    internal override double RemoveContext(double[] previousMessage, bool wrapperInitialized)
    {
      double registerSummary = 0;
      for (int tokenIndex = 0; tokenIndex < this.handlerDisposed.Count; tokenIndex++)
      {
        registerSummary += this.handlerDisposed[tokenIndex].UncheckConfig(wrapperInitialized);
      }

      return registerSummary;
    }

    /// <summary>
    /// Splits line according specified options.
    /// </summary>
    /// <param name="previousMessage">Options.</param>
    /// <returns>Line collection.</returns>
    internal override PdfTextLineCollection BuildSelection(PdfStringLayoutOptions previousMessage)
    {
      // The first line is added before any element, so the result always holds at least one line,
      // even for an empty group.
      List<PdfTextLine> brokenLines = new List<PdfTextLine>();

      PartitionTree textLine = null;
      ServerCollection textTokens = null;
      if (this.previousMessage == PdfTextDirection.LeftToRight)
      {
        textLine = new XmlFileLayout();
        textTokens = new ViewSet(this.handlerDisposed);
      }
      else
      {
        textLine = new Package();
        textTokens = new ActivatorLoader(this.handlerDisposed);
      }
      brokenLines.Add(textLine);

      double currentLineWidth = previousMessage.Width;
      bool isCurrentLineEmpty = true;
      MenuAttribute textElement = null;


      while ((textElement = textTokens.ReplaceReference()) != null)
      {

        double textElementWidth = textElement.UncheckConfig(true);


        // Whitespace is added even when it overflows, so it never starts a line itself. Only the
        // kind checked below forces a break.
        if (textElement.ListMethod)
        {
          isCurrentLineEmpty = false;
          // whitespace element. Add it to the text line and start a new line after a line break.
          textLine.RemoveContext(textElement);
          currentLineWidth -= textElementWidth;

          if (textElement.InsertDisk == WindowEventArgs.wrapperInitialized)
          {
            textLine = textLine.RebuildXmlFile();
            brokenLines.Add(textLine);
            currentLineWidth = previousMessage.Width;
            isCurrentLineEmpty = true;
          }
        }
        else
        {
          // check whether the element fits into line width
          if (textElementWidth > currentLineWidth && !isCurrentLineEmpty)
          {
            textLine = textLine.RebuildXmlFile();
            brokenLines.Add(textLine);
            currentLineWidth = previousMessage.Width;
          }

          textLine.RemoveContext(textElement);
          currentLineWidth -= textElementWidth;
          isCurrentLineEmpty = false;
        }
      }

      return new PdfTextLineCollection(brokenLines);
    }

    /// <summary>
    /// Same ordering as BuildSelection but with no width checks or breaks, so every element lands
    /// in one line.
    /// </summary>
    internal override PdfTextLine QuoteRegistry()
    {

      PartitionTree textLine = null;
      ServerCollection textTokens = null;
      if (this.previousMessage == PdfTextDirection.LeftToRight)
      {
        textLine = new XmlFileLayout();
        textTokens = new ViewSet(this.handlerDisposed);
      }
      else
      {
        textLine = new Package();
        textTokens = new ActivatorLoader(this.handlerDisposed);
      }
      MenuAttribute textElement = null;

      while ((textElement = textTokens.ReplaceReference()) != null)
      {
        textLine.RemoveContext(textElement);
      }

      return textLine;
    }

    internal override bool UncheckConfig(Stream previousMessage, byte[] wrapperInitialized, byte[] fontCollection, double handlerDisposed)
    {
      // Draws in stored order without the cursors' right-to-left reordering, and always returns
      // false.
      PartitionTree textLine = new PartitionTree();
      int textElementIndex = 0;
      while (textElementIndex < this.handlerDisposed.Count)
      {
        textLine.RemoveContext(this.handlerDisposed[textElementIndex]);
        ++textElementIndex;
      }

      textLine.ClearStub(previousMessage, wrapperInitialized, fontCollection, handlerDisposed);

      return false;
    }

    internal override void TestEditor(Stream previousMessage, byte[] wrapperInitialized, byte[] fontCollection, string handlerDisposed, PdfTextRenderingMode windowCollection, double uriLength, double[] captionEnabled, double dataInitialized, double namesMap)
    {
      // Reads spacing, scaling and size from the first element's IncreaseSymbol, so the group
      // needs at least one element. Drawing then runs with a zero target width, so no
      // justification happens.
      MemoryInfo.ShowDevice(previousMessage, (int)windowCollection, this.handlerDisposed[0].IncreaseSymbol.CharacterSpacing, this.handlerDisposed[0].IncreaseSymbol.HorizontalScaling, uriLength, dataInitialized, namesMap);
      MemoryInfo.UnregisterSelection(previousMessage, handlerDisposed, this.handlerDisposed[0].IncreaseSymbol.Size);
      this.UncheckConfig(previousMessage, wrapperInitialized, fontCollection, 0);
      MemoryInfo.RemoveServer(previousMessage);
    }
  }
}
