/*
 * Holds settings and working state for a TIFF decoding step. The constructor stores a compression
 * kind, several integer parameters and a list of byte arrays, then derives a byte count from the
 * first integer. All other fields keep their default values after construction.
 */
using System.Collections.Generic;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Xamarin.Mac
{
    internal class DeploymentSettings
    {
        private int addressInstance;
        private int queryHeader;
        private int currentCategory;
        /// <summary>
        /// Assigned in the constructor as a reference, so later changes to the caller's list show
        /// up here too.
        /// </summary>
        private List<byte[]> urlHandle;
        private int lockHeader;
        private int parentManager;
        private byte[] logHandle;
        private bool activeUrl;

        private const int namesCount = 1;
        /// <summary>
        /// These byte constants take the consecutive values 0 through 12.
        /// </summary>
        private const byte nextWindow = 0;
        private const byte variableCount = 1;
        private const byte timerSet = 2;
        private const byte queryList = 3;
        private const byte uriToken = 4;
        private const byte pathPosition = 5;
        private const byte variableCollection = 6;
        private const byte namesToken = 7;
        private const byte managerCount = 8;
        private const byte sessionPosition = 9;
        private const byte nodeToken = 10;
        private const byte windowLength = 11;
        private const byte lockInitialized = 12;
        private int idPosition;

        #region Decode
        private int currentPropStore;
        private int currentQuery;
        private int[] firstLine;
        private int childTimer;
        private int nodeCache;
        private int versionDisposed;
        private int rootFont;
        private int lineSet;
        private int logInitialized;
        private int rootCategory;
        private byte[] nextLine;
        private int messagePosition;
        private TiffCompression firstLog;
        private int firstWrapper;
        private int previousOptions;
        private byte[] wrapperCache;
        #endregion Decode

        #region Constructors
        internal DeploymentSettings(TiffCompression firstLog, int addressInstance, int queryHeader, int currentCategory, List<byte[]> urlHandle, int lockHeader)
        {
            this.firstLog = firstLog;
            this.addressInstance = addressInstance;
            this.queryHeader = queryHeader;
            this.currentCategory = currentCategory;
            this.urlHandle = urlHandle;
            this.lockHeader = lockHeader;

            // Assigning false here matches the bool default and makes the starting state explicit.
            activeUrl = false;

            // Rounds up to whole bytes, giving the number of bytes needed to hold addressInstance
            // bits: 10 gives (10 + 7) / 8 = 2, 16 gives 2, and 0 gives 0.
            parentManager = (addressInstance + 7) / 8;
        }
        #endregion Constructors
    }
}
