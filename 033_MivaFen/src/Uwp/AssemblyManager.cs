/*
 * Groups a run of formatted text blocks into one unit, reporting their joined text and summed
 * width, and splits the run at a maximum width. UpdateFile takes whole blocks while they fit and
 * asks the first block that overflows to split itself at the remaining width. The remainder of
 * that block and every later block go into a second group. ListFile exposes the list itself rather
 * than a copy, so the groups made by UpdateFile hold the same block objects as this one.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.FormattedContent;


namespace MivaFen.Uwp
{
  internal class AssemblyManager : PdfFormattedBlock
  {
    #region private fields

    private List<PdfFormattedTextBlock> blocks;

    #endregion // private fields


    #region constructors


    /// <summary>
    /// 
    /// </summary>
    internal AssemblyManager() : base()
    {
      this.blocks = new List<PdfFormattedTextBlock>();
    }


    #endregion // constructors


    #region internal properties


    /// <summary>
    /// 
    /// </summary>
    internal List<PdfFormattedTextBlock> ListFile
    {
      get { return this.blocks; }
    }


    /// <summary>
    /// 
    /// </summary>
    internal string SearchAddin
    {
      get
      {
        string ret = "";

        // A single block returns its text directly; an empty list falls through the loop and
        // yields "".
        if (this.blocks.Count == 1)
        {
          ret = this.blocks[0].Text;
        }
        else
        {
          for (int i = 0; i < this.blocks.Count; i++)
          {
            ret += this.blocks[i].Text;
          }
        }

        return ret;
      }
    }


    #endregion // internal properties


    #region internal methods


    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    internal override double SplitTemplate
    {
      get
      {
        double ret = 0;

        for (int i = 0; i < this.blocks.Count; i++)
        {
          // The widths add up to 0 for an empty list.
          ret += this.blocks[i].SplitTemplate;
        }

        return ret;
      }
    }


    /// <summary>
    /// 
    /// </summary>
    /// <param name="maxWidth"></param>
    /// <returns></returns>
    internal AssemblyManager[] UpdateFile(double maxWidth)
    {
      AssemblyManager first = new AssemblyManager();
      AssemblyManager second = new AssemblyManager();

      int i = 0;
      double width = 0;

      // The <= keeps a block that exactly fills maxWidth in the first group. With widths 30, 40
      // and 50 and maxWidth 100, the blocks of width 30 and 40 are taken (total 70), and the loop
      // stops at i = 2 because 70 + 50 = 120 exceeds 100.
      while (i < this.blocks.Count && (width + this.blocks[i].SplitTemplate) <= maxWidth)
      {
        first.ListFile.Add(this.blocks[i]);
        width += this.blocks[i].SplitTemplate;
        i++;
      }

      if (i < this.blocks.Count)
      {
        // The room left over, 100 - 70 = 30 in that example, is handed to the overflowing block so
        // that it can split itself.
        double wrapWidth = (double)(maxWidth - width);
        PdfFormattedTextBlock[] textBlocks = this.blocks[i].UpdateFile(wrapWidth);

        // A null first piece means nothing of the block fitted, so the first group gains nothing
        // from it.
        if (textBlocks[0] != null)
        {
          first.ListFile.Add(textBlocks[0]);
        }

        if (textBlocks.Length > 1)
        {
          second.ListFile.Add(textBlocks[1]);
        }

        // Skips the block that was just split, since its pieces are already placed.
        i++;

        while (i < this.blocks.Count)
        {
          second.ListFile.Add(this.blocks[i]);
          i++;
        }

        // Two groups are returned only when something spilled over. A split with no second piece
        // and no later blocks falls through to the single-group result.
        if (second.ListFile.Count > 0)
        {
          AssemblyManager[] retArray = new AssemblyManager[2] { first, second };
          return retArray;
        }
      }

      // Reached when every block fits whole, or when the split left nothing for a second group.
      return new AssemblyManager[] { first };
    }


    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      return this.SearchAddin;
    }


    #endregion // internal methods
  }
}
