/*
 * Keeps eight byte values fixed at construction and exposes them as read-only properties, plus one
 * derived byte computed from the first three.
 */
namespace MivaFen.Win
{
    class PathTableAddinService
    {
        private byte uriHeader;
        private byte keywordsCollection;
        private byte versionToken;
        private byte dataHeader;
        private byte currentCaption;
        private byte namesInstance;
        private byte currentName;
        private byte parentOutput;

        public PathTableAddinService(byte formTitleBox, byte extensionCore, byte extensionAir, byte extensionShare, byte currentOutput,
           byte propStoreInitialized, byte variableInput, byte propSelectedObject)
        {
            // The first two arguments are stored crosswise: the second becomes uriHeader and the
            // first becomes keywordsCollection.
            this.uriHeader = extensionCore;
            this.keywordsCollection = formTitleBox;
            this.versionToken = extensionAir;
            this.dataHeader = extensionShare;
            this.currentCaption = currentOutput;
            this.namesInstance = propStoreInitialized;
            this.currentName = variableInput;
            this.parentOutput = propSelectedObject;
        }

        public byte ChangeIcon { get { return uriHeader; } }

        public byte Unregister { get { return keywordsCollection; } }

        /// <summary>
        /// The multiplication and subtraction run in int, and in an unchecked context the cast
        /// keeps only the low 8 bits. So 20*15-4 = 296 yields 40, and 2*3-10 = -4 yields 252.
        /// </summary>
        public byte ExitImage { get { return (byte)(uriHeader * keywordsCollection - versionToken); } }

        public byte ExtractDrive { get { return versionToken; } }

        public byte Detach { get { return dataHeader; } }

        public byte UnregisterCondition { get { return currentCaption; } }

        public byte DisableToolbar { get { return namesInstance; } }

        public byte ExtractQueue { get { return currentName; } }

        public byte IncreaseStore { get { return parentOutput; } }
    }
}
