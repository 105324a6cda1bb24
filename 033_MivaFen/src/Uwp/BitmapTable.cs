/*
 * A line variant whose CheckEmulator orders text blocks by a value read from the first entry of
 * each block's OpenMemory. Blocks where that value is 0 are appended. A run of consecutive blocks
 * with a nonzero value is stored in reverse order, starting at the position where the run began.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;


namespace MivaFen.Uwp
{
  /// <summary>
  /// 
  /// </summary>
  internal class BitmapTable : DockingPaneTree
  {
    #region constructors


    /// <summary>
    /// 
    /// </summary>
    internal BitmapTable()
      : base()
    {
    }


    #endregion // constructors


    #region internal methods


    /// <summary>
    /// 
    /// </summary>
    /// <param name="block"></param>
    internal override void CheckEmulator(PdfFormattedBlock block)
    {
      PdfFormattedTextBlock textBlock = block as PdfFormattedTextBlock;

      if (textBlock != null)
      {
        if (textBlock.OpenMemory.Count > 0)
        {
          if (textBlock.OpenMemory[0].BatchBuildComponent == 0)
          {
            this.blocks.Add(textBlock);
          }
          else if (this.lastTextBlock == null || this.lastTextBlock.OpenMemory[0].BatchBuildComponent == 0)
          {
            this.blocks.Add(textBlock);
            this.insertIndex = this.blocks.Count - 1;
          }
          else
          {
            this.blocks.Insert(this.insertIndex, textBlock);
          }

          this.lastTextBlock = textBlock;

          return;
        }
      }

      // Non-text blocks, and text blocks with an empty OpenMemory, are appended and leave
      // lastTextBlock unchanged.
      this.blocks.Add(block);
    }


    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    internal override DockingPaneTree DeployAddin()
    {
      // Returning this type means lines created from this one keep the same ordering.
      return new BitmapTable();
    }


    #endregion // internal methods
  }
}
