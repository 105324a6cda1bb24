/*
 * Gathers formatted blocks and orders text blocks by the direction of their first run. A run of
 * consecutive non-right-to-left text blocks keeps its inner order, while right-to-left text blocks
 * are reversed. ExitDockingPane places blocks as they arrive, and CheckGroup drops empty text
 * blocks up to the first non-empty one. AddPlugin builds a new ordered collection by walking the
 * stored list backwards. FindXmlFile gives an empty instance of the same kind.
 */
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
    internal class IconLoader : SolutionStack
    {
        internal IconLoader()
        {

        }

        internal override void ExitDockingPane(PdfFormattedBlock keywordsSet)
        {
            PdfFormattedTextBlock node = keywordsSet as PdfFormattedTextBlock;

            if (node != null)
            {
                if (node.AllocateBookmark.Count > 0)
                {
                    if (node.AllocateBookmark[0].DisconnectMenuItem == PdfTextDirection.RightToLeft)
                    {
                        // Example: adding A and B (not right-to-left) and then C (right-to-left)
                        // gives [A], then [A, B] with handlerSet 2, then [C, A, B].
                        this.keywordsSet.Insert(0, node);
                    }
                    else if (rootCancel == null || rootCancel.AllocateBookmark[0].DisconnectMenuItem == PdfTextDirection.RightToLeft)
                    {
                        this.keywordsSet.Insert(0, node);
                        // The previous block ended a run or there was none, so a new run starts at
                        // the front. handlerSet marks the slot just after it.
                        handlerSet = 1;
                    }
                    else
                    {
                        this.keywordsSet.Insert(handlerSet, node);

                        handlerSet++;
                    }

                    // Only text blocks with runs become rootCancel, so blocks appended at the end
                    // never break a run.
                    rootCancel = node;

                    return;
                }
            }

            // Non-text blocks and text blocks with no runs are appended. They leave handlerSet and
            // rootCancel unchanged.
            this.keywordsSet.Add(keywordsSet);
        }

        internal override void CheckGroup()
        {
            PdfFormattedTextBlock node;

            for (int i = 0; i < keywordsSet.Count; i++)
            {
                node = keywordsSet[i] as PdfFormattedTextBlock;
                if (node != null)
                {
                    node.SplitTreeNode(new char[] { ' ', '\r', '\n', '\t' });
                    // The scan stops at the first text block whose Text is non-empty after the
                    // split. Empty text blocks before it are removed, except one at index 0.
                    if (node.Text != "")
                    { break; }
                    else if (i > 0)
                    {
                        keywordsSet.RemoveAt(i);
                        // Steps back so the element that shifted into this index is still checked.
                        i--;
                    }
                }
            }
        }

        internal override SolutionStack FindXmlFile()
        {
            return new IconLoader();
        }

        internal override PdfFormattedBlockCollection AddPlugin()
        {
            PdfFormattedBlockCollection blocks = new PdfFormattedBlockCollection();

            PdfFormattedTextBlock node = null;
            int pos = 0;

            // Example: a stored list of A and B (not right-to-left) then C (right-to-left) gives
            // [C], then [C, B] with pos 1. A is then inserted at pos, giving [C, A, B], so the run
            // keeps its order.
            for (int i = keywordsSet.Count - 1; i >= 0; i--)
            {
                PdfFormattedTextBlock tbNode = keywordsSet[i] as PdfFormattedTextBlock;

                if (tbNode != null && tbNode.AllocateBookmark.Count > 0)
                {
                    if (tbNode.AllocateBookmark[0].DisconnectMenuItem == PdfTextDirection.RightToLeft)
                    {
                        blocks.Add(tbNode);
                    }
                    else if (node == null || node.AllocateBookmark[0].DisconnectMenuItem == PdfTextDirection.RightToLeft)
                    {
                        blocks.Add(tbNode);

                        pos = blocks.Count - 1;
                    }
                    else
                    {
                        blocks.Insert(pos, tbNode);
                    }

                    node = tbNode;
                    continue;
                }

                // Other blocks are appended and leave node and pos unchanged.
                blocks.Add(keywordsSet[i]);
            }

            return blocks;
        }
    }
}
