/*
 * Builds its starting state from a TiffCompression value, four integers and a list of byte arrays,
 * and derives one byte count from the second argument. It also declares thirteen byte codes,
 * numbered 0 through 12 with no gaps.
 */
using System.Collections.Generic;
using MivaFen.Imaging.Tiff;
namespace MivaFen.Xamarin.Android
{
    internal partial class NodeEditor
    {
        private const int versionCount = 1;
        private const byte rootSyncObject = 0;
        private const byte activeValues = 1;
        private const byte categoryCollection = 2;
        private const byte urlInstance = 3;
        private const byte generatorMap = 4;
        private const byte lastSyncObject = 5;
        private const byte valuesCollection = 6;
        private const byte logToken = 7;
        private const byte optionsAvailable = 8;
        private const byte timerAvailable = 9;
        private const byte handlerList = 10;
        private const byte sessionCache = 11;
        private const byte cancelCollection = 12;
        private int previousMessage;
        private int nodeCache;
        private int logMap;
        private int[] syncObjectAvailable;
        private int uriPosition;
        private int previousFont;
        private int logLength;
        private int lockCollection;
        private int queryAvailable;
        private int wrapper;
        private int messageList;
        private byte[] firstGenerator;
        private int rootName;
        private int currentWindow;
        private int managerLength;
        private int currentMessage;
        private List<byte[]> caption;
        private int colorSet;
        private int generatorCount;
        private TiffCompression previousSession;
        private int uriToken;
        private int parentOptions;
        private byte[] containerDisposed;
        private byte[] keywords;
        private bool idCollection;
        /// <summary>
        /// Each parameter fills the field named like the parameter before it, so the argument named
        /// managerLength goes into currentWindow, and so on down the list. Callers must go by
        /// position, not by name.
        /// </summary>
        internal NodeEditor(TiffCompression currentWindow, int managerLength, int currentMessage, int caption,
            List<byte[]> colorSet, int generatorCount)
        {
            previousSession = currentWindow;
            this.currentWindow = managerLength;
            this.managerLength = currentMessage;
            this.currentMessage = caption;
            // The list reference itself is kept, so later changes made through the caller's list
            // show up here.
            this.caption = colorSet;
            this.colorSet = generatorCount;
            idCollection = false;
            // This reads the parameter, not the field of the same name, and rounds it up to whole
            // groups of eight: 10 gives (10 + 7) / 8 = 2, and 16 gives 23 / 8 = 2.
            this.generatorCount = (managerLength + 7)/8;
        }
    }
}
