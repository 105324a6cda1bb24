/*
 * Reads the 14-byte record that follows the 8-byte header consumed by the base constructor. The
 * record splits into two four-byte values, one value at offset 8, and four single-byte fields.
 */
namespace MivaFen.Xamarin.iOS
{
    internal sealed class BookmarkAttribute : FunctionProvider
    {
        /// <summary>
        /// currentQuery is static in FunctionProvider, so this assignment changes the key that
        /// InsertCommand() uses for every subclass.
        /// </summary>
        static BookmarkAttribute()
        {
            currentQuery = 69686472;
        }

        internal short childGenerator;

        internal short uriID;

        internal long pathCache;
        internal bool lastHandler;
        internal int wrapperCollection;
        internal bool valuesList;
        internal long logHeader;

        internal BookmarkAttribute(BookmarkContext previousOutput, int activeLock) : base(previousOutput, activeLock)
        {
            CloseContext();
        }

        /// <summary>
        /// Seeks to sessionInitialized, which the base constructor sets to the start offset plus 8,
        /// so this call must follow the base constructor. Byte 12 gives true only when it is 0, and
        /// byte 13 only when it is exactly 1.
        /// </summary>
        internal void CloseContext()
        {
            byte[] header = new byte[14];
            colorInitialized.EnableFile(sessionInitialized);
            colorInitialized.SelectDeployment(header, 0, 14);
            pathCache = ActivityCollection.UncheckDevice(header, 0);
            logHeader = ActivityCollection.UncheckDevice(header, 4);
            wrapperCollection = ActivityCollection.AddTeltanex(header, 8);
            childGenerator = (short)(header[10] & 0xFF);
            uriID = (short)(header[11] & 0xFF);
            valuesList = header[12] == 0;
            lastHandler = header[13] == 1;
        }
    }
}
