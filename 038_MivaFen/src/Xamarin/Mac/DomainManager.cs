/*
 * Holds the settings for working through a TIFF image stored as strips: the compression scheme,
 * image width and height, rows per strip, the strip byte arrays and an options value, all taken in
 * by the constructor. The constructor also derives how many bytes one row occupies when pixels are
 * packed one bit each.
 */
namespace MivaFen.Xamarin.Mac
{
    using System.Collections.Generic;
    using MivaFen.Imaging.Tiff;

    internal partial class DomainManager
    {
        private int firstGenerator;
        private int childData;
        private int addressDisposed;
        /// <summary>
        /// Stores a reference to the caller's list of strip buffers, so later changes the caller
        /// makes to that list are seen here.
        /// </summary>
        private List<byte[]> sessionList;
        private int nextOptions;
        private int currentNames;
        private byte[] childManager;
        private bool rootMessage;
        private const int nextVariable = 1;
        private const byte captionID = 0;
        private const byte lineToken = 1;
        private const byte parentOutput = 2;
        private const byte address = 3;
        private const byte rootSession = 4;
        private const byte categoryAvailable = 5;
        private const byte lineCount = 6;
        private const byte windowSet = 7;
        private const byte reasonSet = 8;
        private const byte rootOptions = 9;
        private const byte namesInitialized = 10;
        private const byte firstVersion = 11;
        private const byte filterToken = 12;
        private int rootHandler;
        private int nextReason;
        private int namesList;
        private int[] previousPropStore;
        private int previousVariable;
        private int outputToken;
        private int childWindow;
        private int keywordsMap;
        private int idCount;
        private int currentData;
        private int managerInstance;
        private byte[] previousFont;
        private int handlerHeader;
        private TiffCompression reasonHandle;
        private int syncObjectHeader;
        private int rootLock;
        private byte[] keywordsToken;

        /// <summary>
        /// Arguments are stored without checks; a width of zero yields zero bytes per row.
        /// </summary>
        internal DomainManager(TiffCompression compression, int width, int height, int rowsPerStrip, List<byte[]> strips, int options)
        {
            reasonHandle = compression;
            this.firstGenerator = width;
            this.childData = height;
            this.addressDisposed = rowsPerStrip;
            this.sessionList = strips;
            this.nextOptions = options;
            rootMessage = false;
            // Adding 7 before integer division rounds up to whole bytes: width 10 gives 17/8 = 2,
            // width 16 gives 23/8 = 2, width 17 gives 3.
            this.currentNames = (width + 7) / 8;
        }
    }
}
