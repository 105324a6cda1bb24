/*
 * Holds a TIFF compression setting and related numeric and buffer state. The constructor stores
 * its arguments, clears addressInstance and derives one rounded-up count from the second argument.
 * All other fields keep their default values after construction.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Wpf
{
    internal partial class DriveSerializer
    {
        private int managerInitialized;
        private int logPosition;
        private int pathHeader;
        private List<byte[]> firstWindow;
        private int lockMap;
        private int generatorDisposed;
        private byte[] nextPath;
        private bool addressInstance;
        private const int filterMap = 1;
        /// <summary>
        /// Thirteen distinct byte codes, numbered 0 through 12.
        /// </summary>
        private const byte nextReason = 0;
        private const byte nextHandler = 1;
        private const byte keywordsList = 2;
        private const byte currentNames = 3;
        private const byte valuesDisposed = 4;
        private const byte caption = 5;
        private const byte pathHandle = 6;
        private const byte lineSet = 7;
        private const byte uriHeader = 8;
        private const byte messageEnabled = 9;
        private const byte handlerPosition = 10;
        private const byte syncObjectList = 11;
        private const byte firstId = 12;
        private int nameMap;
        private int currentNode;
        private int versionEnabled;
        private int[] variableSet;
        private int activeCaption;
        private int variableCache;
        private int namesLength;
        private int queryEnabled;
        private int outputHandle;
        private int nextLog;
        private int reasonToken;
        private byte[] timerHandle;
        private int firstVersion;
        private TiffCompression nameEnabled;
        private int messagePosition;
        private int lineCollection;
        private byte[] propStoreAvailable;

        /// <summary>
        /// Parameter names do not match the fields they fill. nameEnabled takes logPosition, and
        /// each later argument moves one field along, so the lockMap list ends up in firstWindow.
        /// </summary>
        internal DriveSerializer(TiffCompression logPosition, int managerInitialized, int pathHeader, int firstWindow, List<byte[]> lockMap, int generatorDisposed)
        {
            nameEnabled = logPosition;
            this.logPosition = managerInitialized;
            this.managerInitialized = pathHeader;
            this.pathHeader = firstWindow;
            this.firstWindow = lockMap;
            this.lockMap = generatorDisposed;
            addressInstance = false;
            // This divides the managerInitialized argument by eight and rounds up. For example, 12
            // gives (12+7)/8 = 2, 16 gives 2 and 0 gives 0.
            this.generatorDisposed = (managerInitialized + 7) / 8;
        }
    }
}
