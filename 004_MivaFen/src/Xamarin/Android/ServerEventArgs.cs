/*
 * Records a TIFF compression setting, three integers and a list of byte arrays at construction,
 * and derives a rounded-up byte count from one integer; the partial class also declares thirteen
 * consecutive byte codes and working fields.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
	internal partial class ServerEventArgs
    {
        const int nameEnabled = 1;
		/// <summary>
		/// Consecutive codes from 0 to 12, each distinct and small enough to fit in a byte.
		/// </summary>
		const byte managerHeader = 0;
        const byte previousUrl = 1;
        const byte containerAvailable = 2;
        const byte activeAddress = 3;
        const byte colorSet = 4;
        const byte uriDisposed = 5;
        const byte lineToken = 6;
        const byte rootKeywords = 7;
        const byte rootWindow = 8;
        const byte lineMap = 9;
        const byte rootColor = 10;
        const byte firstLine = 11;
        const byte reasonLength = 12;

        int generatorCache;
        int currentSession;
        int handlerDisposed;
        int nameAvailable;
        int[] managerSet;
        int lineLength;
        int nextUserData;
        int firstWindow;
        int currentName;
        int namesHeader;
        int valuesMap;
        int uriList;
        int dataLength;
        int queryInitialized;
        int propStoreHeader;
        int propStoreInstance;
        byte[] childWrapper;
        byte[] handlerInstance;
        bool childColor;
        int nameInstance;
        Imaging.Tiff.TiffCompression sessionLength;
        int childKeywords;
        List<byte[]> valuesToken;
        int uriAvailable;
        byte[] rootUri;

        /// <summary>
        /// Parameters land in fields with different names: headersList goes to firstWindow,
        /// firstWindow to valuesMap, the uriAvailable list to valuesToken, and the valuesToken
        /// integer to queryInitialized.
        /// </summary>
        internal ServerEventArgs(Imaging.Tiff.TiffCompression headMap, int headersList, int serverMap, int firstWindow, List<byte[]> uriAvailable, int valuesToken)
		{
            this.sessionLength = headMap;
			this.firstWindow = headersList;
			this.currentSession = serverMap;
			this.valuesMap = firstWindow;
			this.valuesToken = uriAvailable;
			this.queryInitialized = valuesToken;
            this.childColor = false;

            // Ceiling division turns a bit count into whole bytes, for example 10 gives 17 / 8 =
            // 2, 16 gives 2, and 0 gives 0.
            this.propStoreHeader = (headersList + 7) / 8;
		}
    }
}
