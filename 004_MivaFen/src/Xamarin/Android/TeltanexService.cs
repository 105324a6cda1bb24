/*
 * Holds a TIFF compression value plus integer and byte-buffer state. The only behavior shown is
 * the constructor, which copies its arguments into fields and derives one count from them.
 */
using System.Collections.Generic;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Xamarin.Android
{
    internal class TeltanexService
    {

        #region Constants private
        private const int valuesMap = 1;

        /// <summary>
        /// Thirteen byte codes numbered 0 through 12 in order. Inside the constructor, parameters
        /// with the same names hide these constants, so the constructor reads its arguments, not
        /// these values.
        /// </summary>
        private const byte activeTimer = 0;
        private const byte managerHandle = 1;
        private const byte rootUrl = 2;
        private const byte categoryCount = 3;
        private const byte lockCache = 4;
        private const byte lockDisposed = 5;
        private const byte userDataDisposed = 6;
        private const byte nextManager = 7;
        private const byte captionList = 8;
        private const byte nameDisposed = 9;
        private const byte childLock = 10;
        private const byte childFilter = 11;
        private const byte colorPosition = 12;

        #endregion

        #region Variables private

        private int lockHeader;
        private int lastVariable;
        private int activeSession;
        private List<byte[]> session;
        private int versionHeader, pathSet, wrapper;
        private int[] activeNames;
        private int dataEnabled, messageCollection, versionSet, containerDisposed, lineAvailable;
        private int fontDisposed, nodeDisposed, activeData, filterCache;
        private int previousPath;
        private TiffCompression nextLog;
        private int addressID, sessionInitialized;
        private byte[] activeReason;
        private byte[] categoryID;
        private byte[] activeUserData;

        private bool wrapperCount;

        #endregion

        #region Initialization internal
        internal TeltanexService(TiffCompression managerHandle, int rootUrl, int categoryCount, int lockCache, List<byte[]> lockDisposed, int userDataDisposed)
        {
              nextLog = managerHandle;

          this.lockHeader = rootUrl;

          this.lastVariable = categoryCount;

          this.activeSession = lockCache;

          // The caller's list reference is stored, not a copy, so later changes the caller makes
          // to that list show through session.
          session = lockDisposed;

          this.containerDisposed = userDataDisposed;

          wrapperCount = false;

          // Divides rootUrl by 8 and rounds up: 10 gives (10 + 7) / 8 = 2, and 16 gives 23 / 8 =
          // 2.
          nodeDisposed = (rootUrl + 7) / 8;
        }
        #endregion
    }
}
