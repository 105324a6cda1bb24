/*
 * Base line of text elements shared by the left-to-right and right-to-left line types. It measures
 * elements with or without trailing whitespace and draws those between BuildSelection and
 * QuoteRegistry. When a target width is given, it spreads the extra width over the whitespace.
 * Subclasses override insertion, the range bounds and RebuildXmlFile, which returns null here.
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
  /// Represents line of glyphes.
  /// </summary>
  class PartitionTree : PdfTextLine
  {
    protected List<MenuAttribute> previousMessage;
    protected MenuAttribute wrapperInitialized;
    /// <summary>
    /// Insertion point that subclasses use for runs of same-direction elements; it is -1 until one
    /// is set.
    /// </summary>
    protected int fontCollection;

    internal PartitionTree() : base(null)
    {
      this.previousMessage = new List<MenuAttribute>();
      this.wrapperInitialized = null;
      this.fontCollection = -1;
    }

    /// <summary>
    /// Full width including whitespace at both ends, unlike UncheckConfig, which stops before
    /// trailing whitespace.
    /// </summary>
    internal override double TestEditor
    {
      get
      {
        double lineWidth = 0;
        int textElementIndex = 0;
        while (textElementIndex < this.previousMessage.Count)
        {
          lineWidth += this.previousMessage[textElementIndex].UncheckConfig(false);
          ++textElementIndex;
        }

        return lineWidth;
      }
    }

    /// <summary>
    /// True when whitespace (ListMethod) occurs inside the trimmed range, meaning justification has
    /// a gap to widen.
    /// </summary>
    internal override bool BatchBuildWindow
    {
      get
      {
        int endIndex = this.QuoteRegistry;
        for (int elementIndex = this.BuildSelection; elementIndex <= endIndex; elementIndex++)
        {
          if (this.previousMessage[elementIndex].ListMethod)
            return true;
        }

        return false;
      }
    }

    internal virtual int BuildSelection { get { return 0; } }

    internal virtual int QuoteRegistry
    {
      get
      {
        int subElementsEndIndex = this.previousMessage.Count - 1;
        while (subElementsEndIndex >= 0 && this.previousMessage[subElementsEndIndex].ListMethod)
          --subElementsEndIndex;
        return subElementsEndIndex;
      }
    }

    internal override double UncheckConfig
    {
      get
      {
        int endIndex = this.QuoteRegistry;
        while (endIndex >= 0 && this.previousMessage[endIndex].ListMethod)
          --endIndex;
        double textLineWitdh = 0;
        for (int elementIndex = 0; elementIndex <= endIndex; elementIndex++)
        {
          textLineWitdh += this.previousMessage[elementIndex].UncheckConfig(false);
        }

        return textLineWitdh;
      }
    }

    internal virtual PartitionTree RebuildXmlFile()
    {
      return null;
    }

    internal virtual void RemoveContext(MenuAttribute previousMessage)
    {
      this.previousMessage.Add(previousMessage);
    }

    internal override void ClearStub(Stream previousMessage, byte[] wrapperInitialized, byte[] fontCollection, double handlerDisposed)
    {
      double extraWidth = 0;
      int startIndex = this.BuildSelection, endIndex = this.QuoteRegistry;

      // align
      if (handlerDisposed > 0)
      {
        int spaceCount = 0;
        double lineWidth = 0;
        for (int elementIndex = startIndex; elementIndex <= endIndex; elementIndex++)
        {
          // Elements of the kind that forces a new line are neither measured nor drawn.
          if (this.previousMessage[elementIndex].InsertDisk != WindowEventArgs.wrapperInitialized)
          {
            if (this.previousMessage[elementIndex].ListMethod)
              ++spaceCount;
            lineWidth += this.previousMessage[elementIndex].UncheckConfig(true);
          }
        }
        if (spaceCount > 0)
        {
          // Example: target 100, measured width 88 and three whitespace elements give 4 extra per
          // gap. The target is then zeroed so elements draw at natural width. With no whitespace,
          // the target passes to each element unchanged.
          extraWidth = (handlerDisposed - lineWidth) / spaceCount;
          handlerDisposed = 0;
        }
      }

      // draw
      double totalWidth = 0;
      for (int elementIndex = startIndex; elementIndex <= endIndex; elementIndex++)
      {
        if (this.previousMessage[elementIndex].InsertDisk != WindowEventArgs.wrapperInitialized)
        {
          bool textScaling = this.previousMessage[elementIndex].BatchBuildWindow(previousMessage, wrapperInitialized, fontCollection, handlerDisposed);

          totalWidth += this.previousMessage[elementIndex].UncheckConfig(true);

          if (this.previousMessage[elementIndex].ListMethod && extraWidth > 0)
          {
            MemoryInfo.CleanMenuItem(previousMessage, extraWidth, 0);
            totalWidth += extraWidth;
          }
        }
      }

      // Passes the negated sum of everything drawn, gaps included, to the same call used for the
      // gaps.
      MemoryInfo.CleanMenuItem(previousMessage, -totalWidth, 0);
    }
  }
}
