/*
 * Orders text blocks for a right-to-left base direction. FindComponent puts each arriving block
 * into the inherited lastFont list so that right-to-left chunks come out reversed, while each run
 * of left-to-right chunks keeps its own order. OpenRegistry walks that list backwards to rebuild
 * the arrival order. urlHandle and previousNode carry state between FindComponent calls.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
    internal class BuilderToken : PluginOptions
    {
        internal BuilderToken()
            : base()
        {

        }

        /// <summary>
        /// Example: A (LTR), B (LTR) and C (RTL) arrive in turn. A goes to index 0 with
        /// previousNode 1, B goes to 1, and C goes to 0, giving [C, A, B].
        /// </summary>
        internal override void FindComponent(Graphics.FormattedContent.PdfFormattedBlock tag)
        {
            var chunk = tag as Graphics.FormattedContent.PdfFormattedTextBlock;

            if(chunk != null && chunk.AttachStream.Count > 0)
            {
                if (chunk.AttachStream[0].IncreaseSelection == PdfTextDirection.RightToLeft)
                {
                    lastFont.Insert(0, chunk);
                }
                else if (urlHandle == null || urlHandle.AttachStream[0].IncreaseSelection == PdfTextDirection.RightToLeft)
                {
                    lastFont.Insert(0, chunk);
                    // previousNode marks the slot just after this chunk, where the next
                    // left-to-right chunk of the same run goes.
                    previousNode = 1;
                }
                else
                {
                    lastFont.Insert(previousNode, chunk);
                    previousNode += 1;
                }

                urlHandle = chunk;
            }
            else
            {
                // Non-text blocks, and text blocks with an empty AttachStream, go to the end and
                // leave urlHandle unchanged.
                lastFont.Add(tag);
            }
        }
       
        /// <summary>
        /// Scans from the front and stops at the first text block whose text is non-empty after
        /// SortControl. Empty text blocks before it are removed, except one at index 0, and
        /// non-text blocks are skipped.
        /// </summary>
        internal override void BatchBuildDatabase()
        {
            for (int i = 0; i < lastFont.Count; ++i)
            {
                var chunk = lastFont[i] as Graphics.FormattedContent.PdfFormattedTextBlock;

                if (chunk != null)
                {
                    chunk.SortControl(new char[] { ' ', '\r', '\n', '\t' });

                    if (chunk.Text == "")
                    {
                        if (i > 0)
                        {
                            lastFont.RemoveAt(i);
                            // Step back so the element shifted into slot i is not skipped.
                            --i;
                        }
                    }
                    else
                    {
                        break;
                    }                   
                }
            }
        }

        internal override PluginOptions ReduceGroup()
        {
            return new BuilderToken();
        }

        /// <summary>
        /// Reverses the ordering from FindComponent. Walking backwards over [C, A, B], B is added
        /// with wordNode 0, A is inserted before it, and C is appended, giving [A, B, C].
        /// </summary>
        internal override Graphics.FormattedContent.PdfFormattedBlockCollection OpenRegistry()
        {
            var list = new Graphics.FormattedContent.PdfFormattedBlockCollection();
            Graphics.FormattedContent.PdfFormattedTextBlock url = null;
            int wordNode = 0;

            for (int i = lastFont.Count - 1; i >= 0; --i)
            {
                var chunk = lastFont[i] as Graphics.FormattedContent.PdfFormattedTextBlock;

                if (chunk != null && chunk.AttachStream.Count > 0)
                {
                    if (chunk.AttachStream[0].IncreaseSelection == PdfTextDirection.RightToLeft)
                    {
                        list.Add(chunk);
                    }
                    else if (url == null || url.AttachStream[0].IncreaseSelection == PdfTextDirection.RightToLeft)
                    {
                        list.Add(chunk);
                        wordNode = list.Count - 1;
                    }
                    else
                    {
                        list.Insert(wordNode, chunk);
                    }

                    url = chunk;
                }
                else
                {
                    list.Add(lastFont[i]);
                }
            }

            return list;
        }
    }
}
