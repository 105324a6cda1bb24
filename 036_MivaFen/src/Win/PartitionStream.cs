/*
 * Orders text blocks for a left-to-right base direction. Left-to-right chunks are appended in
 * arrival order, while each run of consecutive right-to-left chunks is reversed within its place,
 * using the inherited lastFont, urlHandle and previousNode state.
 */
namespace MivaFen.Win
{
    internal class PartitionStream : PluginOptions
    {
        internal PartitionStream()
            : base()
        {

        }

        internal override void FindComponent(Graphics.FormattedContent.PdfFormattedBlock tag)
        {
            var chunk = tag as Graphics.FormattedContent.PdfFormattedTextBlock;

            if (chunk != null && chunk.AttachStream.Count > 0)
            {
                if (chunk.AttachStream[0].IncreaseSelection == Graphics.Text.PdfTextDirection.LeftToRight)
                {
                    lastFont.Add(chunk);
                }
                else if (urlHandle == null || urlHandle.AttachStream[0].IncreaseSelection == Graphics.Text.PdfTextDirection.LeftToRight)
                {
                    lastFont.Add(chunk);
                    previousNode = lastFont.Count - 1;
                }
                else
                {
                    // Example: A (LTR), X (RTL) and Y (RTL) give [A], then [A, X] with
                    // previousNode 1, then Y at index 1 for [A, Y, X].
                    lastFont.Insert(previousNode, chunk);
                }

                urlHandle = chunk;
            }
            else
            {
                lastFont.Add(tag);
            }
        }

        internal override PluginOptions ReduceGroup()
        {
            return new PartitionStream();
        }
    }
}
