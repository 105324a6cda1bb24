/*
 * Reads the region from nodeToken up to managerCount as consecutive 4-byte records into a list
 * during construction. Callers then read one record by index: a masked value from bytes 0–1, and
 * bytes 2 and 3 separately.
 */
namespace MivaFen.Xamarin.Mac
{
    internal sealed class ResourceEventArgs : ContextSerializer
    {
        private readonly System.Collections.Generic.List<object> _bufferCollection = new System.Collections.Generic.List<object>(10);

        static ResourceEventArgs()
        {
            variableCollection = 1668112752;
        }

        internal ResourceEventArgs(TemplateStream stream, int offset)
            : base(stream, offset)
        {
            QuoteImage();
        }

        internal int CopyToolbar { get; private set; }

        internal int OpenView(int bufferOffset)
        {
            // An index outside the list throws ArgumentOutOfRangeException from the list indexer;
            // the value is masked to 0..65535.
            return (MenuSet.DetachConnection((byte[]) _bufferCollection[bufferOffset], 0) & 65535);
        }

        internal short UnregisterXmlFile(int bufferOffset)
        {
            return (short) (((byte[]) _bufferCollection[bufferOffset])[2] & 255);
        }

        internal short RebuildIcon(int bufferOffset)
        {
            return (short) (((byte[]) _bufferCollection[bufferOffset])[3] & 255);
        }

        internal void QuoteImage()
        {
            // Integer division, e.g. a 40-byte region gives 10 records.
            CopyToolbar = (managerCount - nodeToken)/4;
            windowLength.RebuildIcon(nodeToken);
            for (var i = nodeToken; i < managerCount; i += 4)
            {
                var item = new byte[4];
                windowLength.DisposeXmlFile(item, 0, 4);
                _bufferCollection.Add(item);
            }
        }
    }
}
