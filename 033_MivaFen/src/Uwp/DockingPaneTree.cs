/*
 * Models one line of formatted blocks within a paragraph: it collects blocks, reports the largest
 * value of two per-block measures and the summed width, and computes where the line starts
 * horizontally. CheckEmulator is the overridable add step and DeployAddin the factory for a fresh
 * line of the same kind. SelectEmulator merges neighbouring blocks that accept each other, and
 * ExtractSelection clears empty text blocks from the end of the line. OrderDevice reads the
 * paragraph held in UpdateFile, so that paragraph must be set before the call.
 */
using System;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Uwp
{
  /// <summary>
  /// 
  /// </summary>
  internal class DockingPaneTree
  {
    #region protected fields


    /// <summary>
    /// 
    /// </summary>
    protected PdfFormattedBlockCollection blocks = null;


    /// <summary>
    /// 
    /// </summary>
    protected PdfFormattedTextBlock lastTextBlock = null;


    /// <summary>
    /// 
    /// </summary>
    protected int insertIndex = -1;


    #endregion // protected fields


    #region private fields


    /// <summary>
    /// 
    /// </summary>
    private bool orderPage = false;


    /// <summary>
    /// 
    /// </summary>
    private bool searchPlugin = false;


    /// <summary>
    /// 
    /// </summary>
    private bool buildActivator = false;


    /// <summary>
    /// 
    /// </summary>
    private PdfFormattedParagraph paragraph = null;


    /// <summary>
    /// 
    /// </summary>
    private double selectFile = 0;


    /// <summary>
    /// 
    /// </summary>
    private double disposeClient = 0;


    #endregion // private fields


    #region constructors


    /// <summary>
    /// 
    /// </summary>
    internal DockingPaneTree()
    {
      // An insertIndex of -1 and a null lastTextBlock mean no run of blocks has started yet;
      // BitmapTable's ordering tests lastTextBlock for null.
      this.blocks = new PdfFormattedBlockCollection();
      this.insertIndex = -1;
      this.lastTextBlock = null;
    }


    #endregion // constructors


    #region internal properties


    /// <summary>
    /// 
    /// </summary>
    internal PdfFormattedBlockCollection SplitTemplate
    {
      // Returns the live collection, so changes made by callers change this line.
      get { return this.blocks; }
    }


    /// <summary>
    /// 
    /// </summary>
    internal double UncheckNetwork
    {
      get
      {
        // Starting from 0 means an empty line reports 0, and negative block values never lower the
        // result below 0.
        double ret = 0;

        for (int i = 0; i < this.blocks.Count; i++)
        {
          ret = Math.Max(ret, this.blocks[i].ExtractSelection);
        }

        return ret;
      }
    }


    /// <summary>
    /// 
    /// </summary>
    internal double QuoteResource
    {
      get
      {
        // Same maximum rule as above: 0 for an empty line, never below 0.
        double ret = 0;

        for (int i = 0; i < this.blocks.Count; i++)
        {
          ret = Math.Max(ret, this.blocks[i].DeployAddin);
        }

        return ret;
      }
    }


    /// <summary>
    /// 
    /// </summary>
    internal double BatchBuildComponent
    {
      get
      {
        // The sum of block widths is the line width that OrderDevice uses for alignment.
        double ret = 0;

        for (int i = 0; i < this.blocks.Count; i++)
        {
          ret += this.blocks[i].SplitTemplate;
        }

        return ret;
      }
    }


    /// <summary>
    /// 
    /// </summary>
    internal bool OrderPage
    {
      get { return this.orderPage; }
      set { this.orderPage = value; }
    }


    /// <summary>
    /// 
    /// </summary>
    internal bool SearchPlugin
    {
      get { return this.searchPlugin; }
      set { this.searchPlugin = value; }
    }


    /// <summary>
    /// 
    /// </summary>
    internal bool BuildActivator
    {
      get { return this.buildActivator; }
      set { this.buildActivator = value; }
    }


    /// <summary>
    /// 
    /// </summary>
    internal PdfFormattedParagraph UpdateFile
    {
      get
      {
        return this.paragraph;
      }
      set
      {
        this.paragraph = value;
      }
    }


    /// <summary>
    /// 
    /// </summary>
    internal double SelectFile
    {
      get { return this.selectFile; }
      set { this.selectFile = value; }
    }


    /// <summary>
    /// 
    /// </summary>
    internal double DisposeClient
    {
      get { return this.disposeClient; }
      set { this.disposeClient = value; }
    }


    #endregion // internal properties


    #region internal methods


    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    internal virtual PdfFormattedBlockCollection CopyImage()
    {
      // Returns the same collection, not a copy.
      return this.blocks;
    }


    /// <summary>
    /// 
    /// </summary>
    /// <param name="line"></param>
    /// <param name="width"></param>
    /// <returns></returns>
    internal static double OrderDevice(DockingPaneTree line, double width)
    {
      // A bullet takes room only when one exists and SearchPlugin is false.
      double bulletWidth = (((line.UpdateFile.Bullet != null) && (!line.SearchPlugin)) ? line.UpdateFile.Bullet.SplitTemplate : 0);

      // Gives the width available for content; for example, width 500 with left indentation 20,
      // right indentation 10 and bullet 15 gives 455.
      double totalPathWidth = (double)(width - line.UpdateFile.LeftIndentation - line.UpdateFile.RightIndentation - bulletWidth);

      double lineStartIndent = (double)(line.UpdateFile.LeftIndentation + bulletWidth);

      // With SearchPlugin true, only a non-negative first-line indent is added. With it false, a
      // negative indent is subtracted, so left 20, bullet 15 and FirstLineIndent -10 start the
      // line at 45.
      if (line.SearchPlugin)
      {
        if (line.UpdateFile.FirstLineIndent >= 0)
        {
          lineStartIndent += (double)line.UpdateFile.FirstLineIndent;
        }
      }

      if (!(line.SearchPlugin))
      {
        if (line.UpdateFile.FirstLineIndent < 0)
        {
          lineStartIndent -= (double)line.UpdateFile.FirstLineIndent;
        }
      }

      // Center adds half of the free space: available width 455 and line width 255 add 100. Right
      // adds all of it (200). Any other alignment adds nothing, and a line wider than the
      // available width gives a negative shift.
      if (line.UpdateFile.HorizontalAlign == PdfStringHorizontalAlign.Center)
      {
        lineStartIndent += ((double)totalPathWidth - (double)line.BatchBuildComponent) / 2;
      }
      else if (line.UpdateFile.HorizontalAlign == PdfStringHorizontalAlign.Right)
      {
        lineStartIndent += (double)totalPathWidth - (double)line.BatchBuildComponent;
      }

      return lineStartIndent;
    }


    /// <summary>
    /// 
    /// </summary>
    /// <param name="block"></param>
    internal virtual void CheckEmulator(PdfFormattedBlock block)
    {
      this.blocks.Add(block);
    }


    /// <summary>
    /// 
    /// </summary>
    internal void SelectEmulator()
    {
      // Each block absorbs the blocks that follow it for as long as it accepts them. RemoveAt
      // moves the next block into index j, so j is not advanced, and Count is read again on every
      // pass; a refused block ends the inner loop.
      for (int i = 0; i < (this.blocks.Count - 1); i++)
      {
        int j = i + 1;

        while (j < this.blocks.Count)
        {
          if (this.blocks[i].BatchBuildComponent(this.blocks[j]))
          {
            this.blocks[i].OrderPage(this.blocks[j]);
            this.blocks.RemoveAt(j);
          }
          else
          {
            break;
          }
        }
      }
    }


    /// <summary>
    /// 
    /// </summary>
    internal virtual void ExtractSelection()
    {
      PdfFormattedTextBlock textBlock = null;

      // Walks back from the end, passing space, carriage return, line feed and tab to SortPackage
      // for each text block. It stops at the first text block whose text is not empty afterwards.
      // Empty text blocks are removed, except one at index 0, and non-text blocks are passed over
      // without being removed.
      for (int i = this.blocks.Count - 1; i >= 0; i--)
      {
        textBlock = this.blocks[i] as PdfFormattedTextBlock;

        if (textBlock != null)
        {
          textBlock.SortPackage(new char[] { ' ', '\r', '\n', '\t' });

          if (!(textBlock.Text == ""))
          {
            break;
          }
          else
          {
            if (i > 0)
            {
              this.blocks.RemoveAt(i);
            }
          }
        }
      }
    }


    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    internal virtual DockingPaneTree DeployAddin()
    {
      // The base factory returns a plain line; BitmapTable overrides it to return its own type.
      return new DockingPaneTree();
    }


    #endregion // internal methods
  }
}
