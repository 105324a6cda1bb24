/*
 * Gathers formatted blocks like its base collector, but reorders text blocks by the resolve
 * reference on their first build symbol. Text blocks whose first symbol has a nonzero reference,
 * arriving in a run after another such block, are each inserted at one remembered index, so that
 * run is stored in reverse order.
 */
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Xamarin.iOS
{
    internal class BuilderTree : SelectionEditor
    {
        internal BuilderTree()
        { }

        internal override void AddBlock(PdfFormattedBlock block)
        {
            PdfFormattedTextBlock textBlock = block as PdfFormattedTextBlock;

            if (textBlock != null)
            {
                if (textBlock.BuildSymbol.Count > 0)
                {
                    // A zero reference is always appended; it becomes lastTextBlock, so the next
                    // nonzero block starts a new run.
                    if (textBlock.BuildSymbol[0].ResolveReference == 0)
                        blocks.Add(textBlock);
                    else if (lastTextBlock != null && lastTextBlock.BuildSymbol[0].ResolveReference != 0)
                    {
                        // lastTextIndex is not advanced, so nonzero blocks A, B, C arriving in a
                        // row end up stored as C, B, A.
                        blocks.Insert(lastTextIndex, textBlock);
                    }
                    else
                    {
                        blocks.Add(textBlock);
                        lastTextIndex = blocks.Count - 1;
                    }

                    lastTextBlock = textBlock;

                    return;
                }
            }

            blocks.Add(block);
        }

        internal override SelectionEditor NewFormatter()
        { return new BuilderTree(); }
    }
}
