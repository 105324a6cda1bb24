using System.Collections.Generic;
using MivaFen.Imaging;
using MivaFen.Imaging.Tiff;


namespace MivaFen.Uwp
{
    internal partial class BuilderLayout
    {
        /// <summary>
        /// The format parameter of the PDF filter.
        /// </summary>
        private int versionID;

        /// <summary>
        /// The columns parameter of the PDF filter.
        /// </summary>
        private int lastData;

        /// <summary>
        /// The colors parameter of the PDF filter.
        /// </summary>
        private int colorInitialized;

        /// <summary>
        /// The source encoded line data.
        /// </summary>
        private List<byte[]> reasonHeader;

        /// <summary>
        /// The source bit offset.
        /// </summary>
        private int currentData;

        /// <summary>
        /// Byte count derived in the constructor from the second constructor argument, rounded up
        /// to whole bytes.
        /// </summary>
        private int pathInstance;

        /// <summary>
        /// The first line of pixels.
        /// </summary>
        private byte[] firstOptions;

        /// <summary>
        /// Indicates whether user data is available.
        /// </summary>
        private bool userDataAvailable;

        private const int childContainer = 1;

        private const byte variable = 0;

        private const byte addressInitialized = 1;

        private const byte categoryCollection = 2;

        private const byte nextVersion = 3;

        private const byte childUri = 4;

        private const byte wrapperToken = 5;

        private const byte uriInstance = 6;

        private const byte timerToken = 7;

        private const byte handlerCollection = 8;

        private const byte activeNode = 9;

        private const byte syncObjectInitialized = 10;
        private const byte linePosition = 11;

        private const byte childPropStore = 12;

        /// <summary>
        /// The source read offset.
        /// </summary>
        private int nodeCollection;

        /// <summary>
        /// The amount of unused bits.
        /// </summary>
        private int idCount;

        /// <summary>
        /// The row counter.
        /// </summary>
        private int reason;

        private int[] messageInstance;

        /// <summary>
        /// The target write offset.
        /// </summary>
        private int currentCaption;

        private int currentGenerator;

        /// <summary>
        /// The progressive row number.
        /// </summary>
        private int userDataHandle;

        /// <summary>
        /// The progressive pixel group number.
        /// </summary>
        private int propStoreCount;

        /// <summary>
        /// The amount of extra samples.
        /// </summary>
        private int outputMap;

        /// <summary>
        /// The temporary sample value.
        /// </summary>
        private int cancelInstance;

        /// <summary>
        /// The number of remaining samples.
        /// </summary>
        private int logLength;

        private byte[] optionsID;

        /// <summary>
        /// The target bit offset.
        /// </summary>
        private int currentNode;

        /// <summary>
        /// The compression of the image.
        /// </summary>
        private TiffCompression uriList;

        /// <summary>
        /// The initial row offset of the progressive pass.
        /// </summary>
        private int valuesCollection;

        /// <summary>
        /// The initial column offset of the progressive pass.
        /// </summary>
        private int firstFont;

        /// <summary>
        /// The RGB lookup table
        /// </summary>
        private byte[] outputDisposed;

        /// <summary>
        /// Constructor parameters do not line up with the fields of the same name: the first sets
        /// the compression, the second the format, the third the columns, the fourth the colors,
        /// the fifth the line data and the sixth the source bit offset.
        /// </summary>
        internal BuilderLayout(TiffCompression versionID, int lastData, int colorInitialized, int reasonHeader, List<byte[]> currentData, int pathInstance)
        {
            this.uriList = versionID;
            this.versionID = lastData;
            this.lastData = colorInitialized;
            this.colorInitialized = reasonHeader;
            // The caller's list is stored by reference, so later changes to it are seen here.
            this.reasonHeader = currentData;
            this.currentData = pathInstance;
            // Starts with no user data, so it must be set before anything relies on it.
            this.userDataAvailable = false;
            // Ceiling division turns a bit count into whole bytes, so a partly filled last byte
            // still counts. For example, 12 gives (12 + 7) / 8 = 2, 16 gives 2, 17 gives 3 and 0
            // gives 0. A negative argument gives a result that truncates toward zero.
            this.pathInstance = (lastData + 7) / 8;
        }
    }
}
