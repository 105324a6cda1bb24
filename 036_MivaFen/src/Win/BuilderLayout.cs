using System.Collections.Generic;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Win
{
    internal partial class BuilderLayout
    {
        #region Constants
        /// <summary>
        /// Thirteen byte constants with consecutive, distinct values from 0 to 12, so each name
        /// maps to exactly one code.
        /// </summary>
        private const byte handlerInstance = 0;
        private const byte nameHandle = 1;
        private const byte pathSet = 2;
        private const byte lockEnabled = 3;
        private const byte versionEnabled = 4;
        private const byte userDataCollection = 5;
        private const byte lastManager = 6;
        private const byte sessionPosition = 7;
        private const byte fontInitialized = 8;
        private const byte currentReason = 9;
        private const byte lineHandle = 10;
        private const byte idID = 11;
        private const byte syncObject = 12;

        private const int previousNode = 1;
        #endregion
        private int parentId;
        private TiffCompression versionCache;
        private int lastFont;
        private int lastPath;
        private int queryToken;
        private int messageSet;
        private int[] versionHandle;
        private int cancelList;
        private int nextNames;
        private int wrapperCount;
        private List<byte[]> propStoreHeader;
        private int handlerHandle;
        private int userData;
        private int outputAvailable;
        private int url;
        private int urlPosition;
        private int wrapperMap;
        private int namesCount;
        private byte[] childNames;
        private int windowMap;
        private int valuesEnabled;
        private int addressAvailable;
        private byte[] dataHeader;
        private bool urlHandle;
        private byte[] rootUrl;

        /// <summary>
        /// Each argument goes into a field whose name differs from the parameter's, so match them
        /// by position when changing this signature; the byte list is held by reference, not
        /// copied.
        /// </summary>
        internal BuilderLayout(TiffCompression lastFont, int lastPath, int wrapperCount, int propStoreHeader, List<byte[]> handlerHandle, int wrapperMap)
        {
            versionCache = lastFont;
            // The lastPath argument lands in the lastFont field, and the same argument is reused
            // below to derive wrapperMap.
            this.lastFont = lastPath;
            this.lastPath = wrapperCount;
            this.wrapperCount = propStoreHeader;
            this.propStoreHeader = handlerHandle;
            this.handlerHandle = wrapperMap;

            // Explicitly clears the flag so each new instance starts with it off.
            urlHandle = false;

            // Rounds the lastPath argument up to whole groups of eight: 10 gives (10 + 7) / 8 = 2,
            // 16 gives 23 / 8 = 2, and 17 gives 3.
            this.wrapperMap = (lastPath + 7) / 8;
        }

    }
}
