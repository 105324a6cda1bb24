/*
 * Keeps the setup for handling TIFF strip data: the compression kind, image width and height, rows
 * per strip, the strip byte arrays and a flags value. The constructor stores these, clears
 * variableInstance and works out firstVersion from the width. The remaining fields are declared
 * here and hold default values until assigned.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal partial class ConfigInvoker
    {
        #region Constructors

        /// <summary>
        /// Stores the strips list by reference, so later changes made through the caller's list are
        /// visible through reasonHeader.
        /// </summary>
        internal ConfigInvoker(Imaging.Tiff.TiffCompression compression, int width, int height, int rowsPerStrip, List<byte[]> strips, int flags)
        {
            this.managerPosition = compression;
            this.handlerHeader = width;
            this.timerID = height;
            this.uriMap = rowsPerStrip;
            this.reasonHeader = strips;
            this.messageToken = flags;

            variableInstance = false;

            // Divides width by eight, rounding up. A width of 10 gives (10 + 7) / 8 = 2, a width
            // of 16 also gives 2, and a width of 0 gives 0.
            this.firstVersion = (width + 7) / 8;
        }

        #endregion Constructors

        #region Private fields

        private int handlerHeader;

        private int timerID;

        private int uriMap;

        private List<byte[]> reasonHeader;

        private int messageToken;

        private int firstVersion;

        private byte[] outputInstance;

        private bool variableInstance;

        #endregion Private fields

        #region Private constants

        private const int currentLine = 1;

        /// <summary>
        /// These byte constants take the consecutive values 0 through 12, ending at childHandler.
        /// </summary>
        private const byte rootLog = 0;

        private const byte lastOutput = 1;

        private const byte rootUserData = 2;

        private const byte urlList = 3;

        private const byte urlHeader = 4;

        private const byte uriHeader = 5;

        private const byte rootGenerator = 6;

        private const byte firstPath = 7;

        private const byte namesMap = 8;

        private const byte sessionDisposed = 9;

        private const byte logCollection = 10;

        private const byte userDataHeader = 11;

        private const byte childHandler = 12;

        #endregion Private constants

        #region Private state fields

        /// <summary>
        /// None of these state fields is set by the constructor, so ints start at zero and arrays
        /// at null.
        /// </summary>
        private int childLock;

        private int windowHandle;

        private int currentKeywords;

        private int[] nameSet;

        private int userDataCollection;

        private int filterDisposed;

        private int childCategory;

        private int rootKeywords;

        private int activeLine;

        private int propStoreMap;

        private int rootSession;

        private byte[] nameDisposed;

        private int session;

        /// <summary>
        /// This one is an exception, since the constructor assigns it from the compression
        /// argument.
        /// </summary>
        private Imaging.Tiff.TiffCompression managerPosition;

        private int generatorPosition;

        private int dataPosition;

        private byte[] firstSession;

        #endregion Private state fields
    }
}
