/*
 * Reads one fixed 14-byte record at this serializer's start position into the fields below, once,
 * from the constructor, so the fields are filled before any caller sees the object.
 */
namespace MivaFen.Xamarin.Mac
{
    internal sealed class CommanselneNoer : ContextSerializer
    {
        internal short activeUrl;
        internal short namesCount;
        internal long nextWindow;
        internal bool variableCount;
        internal int timerSet;
        internal bool queryList;
        internal long uriToken;

        static CommanselneNoer()
        {
            variableCollection = 69686472;
        }

        internal CommanselneNoer(TemplateStream stream, int offset)
            : base(stream, offset)
        {
            QuoteImage();
        }

        internal void QuoteImage()
        {
            // Layout as read here: multi-byte values at offsets 0, 4 and 8, then one byte each at
            // offsets 10 through 13.
            var buffer = new byte[14];
            windowLength.RebuildIcon(nodeToken);
            windowLength.DisposeXmlFile(buffer, 0, 14);
            nextWindow = MenuSet.PublishPage(buffer, 0);
            uriToken = MenuSet.PublishPage(buffer, 4);
            timerSet = MenuSet.DetachConnection(buffer, 8);
            activeUrl = (short) (buffer[10] & 255);
            namesCount = (short) (buffer[11] & 255);
            // queryList is true only when byte 12 is zero; any nonzero byte makes it false.
            queryList = (buffer[12] != 0 ? 0 : 1) != 0;
            // variableCount needs byte 13 to be exactly 1; values such as 2 or 255 give false.
            variableCount = (buffer[13] == 1 ? 1 : 0) != 0;
        }
    }
}
