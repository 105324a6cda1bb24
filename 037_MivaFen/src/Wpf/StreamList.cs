/*
 * Resolves an index by wrapping the EmulatorProvider at that position of the text file's
 * FindView.ToggleGroup in a QueueEditor.
 */
namespace MivaFen.Wpf
{
    internal class StreamList : ActivatorAttribute
    {
        private TextFile handlerHeader;
        internal StreamList(TextFile handlerHeader)
        {
            this.reasonHeader = 1;
            this.handlerHeader = handlerHeader;
            this.uriMap = true;
        }

        internal override ServerToken LoadDisk(int handlerHeader)
        {
            return new QueueEditor((EmulatorProvider) this.handlerHeader.FindView.ToggleGroup[handlerHeader]);
        }
    }
}
