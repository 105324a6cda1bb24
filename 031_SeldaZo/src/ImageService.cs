namespace SeldaZo
{
    /// <summary>
    /// Holds only internal fields, so any code in the same assembly reads and writes them directly,
    /// and no invariant ties them together.
    /// </summary>
    internal class ImageService
    {
        /// <summary>
        /// This and the other array fields start as null, so they must be assigned before indexing.
        /// </summary>
        internal double[] dataPosition;
        internal double[] activeNode;
        internal double[] previousVersion;
        internal double[] firstUserData;
        internal double syncObjectHeader;
        internal int parentLock;
        internal int queryCache;
        internal int currentReason;
        internal int pathSet;
        internal double[] reasonHandle;
        internal double[] syncObjectList;
        internal double sessionToken;
        internal double reasonPosition;
        internal int firstName;
        internal int messagePosition;
        internal double versionSet;
        internal int optionsLength;
        internal uint rootWrapper;
        internal int queryInstance;
        internal int lockList;

        /// <summary>
        /// Sets nothing, so every numeric field starts at zero.
        /// </summary>
        internal ImageService()
        {
        }
    }
}
