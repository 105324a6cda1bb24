/*
 * Orders formatted blocks by text direction as they arrive, and later produces a second ordering
 * by walking that list backwards. SplitAddin files each text block according to the direction of
 * its first EditSolution entry, using nodeInstance to remember the previous text block and
 * syncObjectList as the insertion point for the current left-to-right run. Blocks that are not
 * text, or that have no EditSolution entries, are simply appended. ShowIcon trims whitespace from
 * leading fragments, and ConnectVector hands out a fresh, empty instance of the same kind.
 */
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    internal class BitmapLayout
        : StubContext
    {
        internal BitmapLayout()
        { }

        internal override void SplitAddin(PdfFormattedBlock block)
        {
            PdfFormattedTextBlock textBlock = block as PdfFormattedTextBlock;

            if (textBlock != null && textBlock.EditSolution.Count > 0)
            {
                // A right-to-left block always goes to the front, so such blocks end up reversed:
                // R1 then R2 gives [R2, R1].
                if (textBlock.EditSolution[0].OpenStream == PdfTextDirection.RightToLeft)
                {
                    this.generator.Insert(0, textBlock);
                }
                else
                {
                    // This branch starts a new left-to-right run at the front, either at the very
                    // start or right after a right-to-left block. Later blocks in the same run go
                    // in after it, so a run keeps its own order. For example, [R2, R1] plus L1 and
                    // L2 gives [L1, L2, R2, R1].
                    if (nodeInstance == null || nodeInstance.EditSolution[0].OpenStream == PdfTextDirection.RightToLeft)
                    {
                        this.generator.Insert(0, textBlock);
                        syncObjectList = 1;
                    }
                    else
                    {
                        this.generator.Insert(syncObjectList, textBlock);
                        syncObjectList++;
                    }
                }
                // Only text blocks with entries update this marker, so a non-text block between
                // two left-to-right blocks does not break the run.
                nodeInstance = textBlock;
            }
            else
            {
                this.generator.Add(block);
            }
        }

        internal override void ShowIcon()
        {
            for (int i = 0; i < this.generator.Count; i++)
            {
                PdfFormattedTextBlock fragment = this.generator[i] as PdfFormattedTextBlock;
                if (fragment != null)
                {
                    // Fragments are trimmed in place, which changes the blocks held in the list.
                    fragment.CleanPath(' ', '\r', '\n', '\t');

                    if (fragment.Text == "")
                    {
                        // An emptied fragment is removed unless it is the first entry. The loop
                        // stops at the first fragment that still has text, so only leading
                        // fragments are affected.
                        if (i > 0)
                            this.generator.RemoveAt(i);
                    }
                    else
                        break;
                }
            }
        }

        internal override StubContext ConnectVector()
        {
            return new BitmapLayout();
        }

        /// <summary>
        /// Builds a new collection in reverse order, without changing generator. Right-to-left
        /// blocks are appended. The first left-to-right block after a right-to-left one is appended
        /// and its position saved. Each further block of that run is inserted at the saved
        /// position, which flips the run back. For example, [L1, L2, R2, R1] becomes [R1, R2, L1,
        /// L2].
        /// </summary>
        internal override PdfFormattedBlockCollection HideCommand()
        {
            PdfFormattedBlockCollection list = new PdfFormattedBlockCollection();

            PdfFormattedTextBlock textBlock = null;
            int ltrInsertIndex = 0;

            for (int i = this.generator.Count - 1; i >= 0; i--)
            {
                PdfFormattedTextBlock fragment = this.generator[i] as PdfFormattedTextBlock;

                if (fragment != null && fragment.EditSolution.Count > 0)
                {
                    if (fragment.EditSolution[0].OpenStream == PdfTextDirection.RightToLeft)
                    {
                        list.Add(fragment);
                    }
                    else
                    {
                        if (textBlock == null || textBlock.EditSolution[0].OpenStream == PdfTextDirection.RightToLeft)
                        {
                            list.Add(fragment);
                            ltrInsertIndex = list.Count - 1;
                        }
                        else
                        {
                            list.Insert(ltrInsertIndex, fragment);
                        }
                    }
                    textBlock = fragment;
                }
                else
                {
                    list.Add(this.generator[i]);
                }
            }
            return list;
        }
    }
}
