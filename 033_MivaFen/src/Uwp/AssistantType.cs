/*
 * Holds the state built from a TIFF compression value, several integers and a list of byte arrays.
 * The constructor copies each argument into a field whose name differs from the parameter's,
 * starts idAvailable as false, and derives a byte count from the second argument.
 */
using System.Collections.Generic;

namespace MivaFen.Uwp
{
    internal partial class AssistantType
    {
        private int activeCategory;
        private int nextLine;
        private int manager;
        private List<byte[]> idToken;
        private int userDataToken;
        private int lastReason;
        private byte[] captionMap;
        private bool idAvailable;

        private const int managerHandle = 1;
        /// <summary>
        /// These thirteen byte constants take the distinct values 0 through 12 in order.
        /// </summary>
        private const byte generatorHeader = 0;
        private const byte lockToken = 1;
        private const byte userDataLength = 2;
        private const byte captionLength = 3;
        private const byte messageCount = 4;
        private const byte childOutput = 5;
        private const byte pathID = 6;
        private const byte childCaption = 7;
        private const byte lineCollection = 8;
        private const byte propStoreInstance = 9;
        private const byte nextLock = 10;
        private const byte windowMap = 11;
        private const byte rootCaption = 12;

        private int reasonList;
        private int childMessage;
        private int versionInitialized;
        private int[] nextName;
        private int nodeList;
        private int logLength;
        private int rootNames;
        private int captionDisposed;
        private int previousLine;
        private int queryInstance;
        private int nameHeader;
        private byte[] propStoreEnabled;
        private int nextOutput;
        private Imaging.Tiff.TiffCompression currentTimer;
        private int lastVersion;
        private int activeWindow;
        private byte[] windowCount;

        internal AssistantType(Imaging.Tiff.TiffCompression activeCategory, int nextLine, int manager, int idToken, List<byte[]> userDataToken, int lastReason)
        {
            // The names are shifted, so each argument lands in the field named after the next
            // parameter, and the list goes into idToken.
            this.currentTimer = activeCategory;
            this.activeCategory = nextLine;
            this.nextLine = manager;
            this.manager = idToken;
            this.idToken = userDataToken;
            this.userDataToken = lastReason;
            this.idAvailable = false;
            // This rounds a bit count up to whole bytes using the parameter value, not the field:
            // 10 gives (10+7)/8 = 2, 16 gives 2 and 0 gives 0.
            this.lastReason = (nextLine + 7) / 8;
        }
    }
}
