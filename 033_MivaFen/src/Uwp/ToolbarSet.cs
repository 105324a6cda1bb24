/*
 * A SolutionStack that adds incoming PdfFormattedBlocks to the inherited keywordsSet list. Most
 * blocks are appended in arrival order. A run of text blocks whose first bookmark has a nonzero
 * DisconnectMenuItem is instead stacked at one remembered position. FindXmlFile hands out a new
 * ToolbarSet.
 */
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Uwp
{
    internal class ToolbarSet : SolutionStack
    {
        #region Constructors

        internal ToolbarSet()
        {
        }

        #endregion Constructors

        #region Internal Methods

        /// <summary>
        /// Handles text blocks with at least one AllocateBookmark. A zero DisconnectMenuItem
        /// appends the block. A nonzero one appends it and records its index in handlerSet when the
        /// previous such block, rootCancel, is absent or had zero; otherwise it is inserted at
        /// handlerSet. Example: for A(1) then B(1), A lands at index n with handlerSet = n, then B
        /// is inserted at n, so B precedes A.
        /// </summary>
        internal override void ExitDockingPane(PdfFormattedBlock keywordsSet)
        {
            PdfFormattedTextBlock newBlock = keywordsSet as PdfFormattedTextBlock;
            if (newBlock != null)
            {
                if (newBlock.AllocateBookmark.Count > 0x00)
                {
                    if (newBlock.AllocateBookmark[0x00].DisconnectMenuItem == 0x00)
                    {
                        this.keywordsSet.Add(newBlock);
                    }
                    else if (rootCancel == null || rootCancel.AllocateBookmark[0x00].DisconnectMenuItem == 0x00)
                    {
                        this.keywordsSet.Add(newBlock);
                        handlerSet = this.keywordsSet.Count - 0x01;
                    }
                    else
                    {
                        this.keywordsSet.Insert(handlerSet, newBlock);
                    }
                    rootCancel = newBlock;
                    return;
                }
            }
            // Any other block, including a text block with no bookmarks, is appended without
            // touching rootCancel or handlerSet.
            this.keywordsSet.Add(keywordsSet);
        }

        internal override SolutionStack FindXmlFile()
        {
            return new ToolbarSet();
        }

        #endregion Internal Methods
    }
}
