namespace MivaFen.Uwp
{
    /// <summary>
    /// This struct holds constants only and no instance state. The constants mix short and int
    /// types, and several names carry the same number, so compare by the constant's name rather
    /// than its value. reasonPosition, filterHeader and currentNode equal 65535. This is above
    /// short.MaxValue (32767), so it needs an int, and it fills exactly the 16 low bits. The
    /// negative codes are shorts between -177 and -39.
    /// </summary>
    internal struct VectorSerializer
    {
        /// <summary>
        /// The parent line.
        /// </summary>
        internal const short parentLine = -173;
        
        /// <summary>
        /// The child lock.
        /// </summary>
        internal const short childLock = -174;
        
        /// <summary>
        /// The current url.
        /// </summary>
        internal const short currentUrl = -156;

        /// <summary>
        /// The filter set.
        /// </summary>
        internal const short filterSet = -157;
        
        /// <summary>
        /// The next name.
        /// </summary>
        internal const short nextName = -39;

        /// <summary>
        /// The next reason.
        /// </summary>
        internal const short nextReason = -110;

        /// <summary>
        /// The options cache.
        /// </summary>
        internal const short optionsCache = 2;

        /// <summary>
        /// The manager collection.
        /// </summary>
        internal const int managerCollection = 2;

        /// <summary>
        /// The line id.
        /// </summary>
        internal const int lineID = 1;

        /// <summary>
        /// The caption length.
        /// </summary>
        internal const int captionLength = 38;

        /// <summary>
        /// The reason position.
        /// </summary>
        internal const int reasonPosition = 65535;

        /// <summary>
        /// The filter header.
        /// </summary>
        internal const int filterHeader = 65535;

        /// <summary>
        /// The options collection.
        /// </summary>
        internal const short optionsCollection = -169;

        /// <summary>
        /// The color enabled.
        /// </summary>
        internal const short colorEnabled = -168;

        /// <summary>
        /// The log collection.
        /// </summary>
        internal const short logCollection = -161;

        /// <summary>
        /// The options instance.
        /// </summary>
        internal const short optionsInstance = -160;

        /// <summary>
        /// The generator token.
        /// </summary>
        internal const short generatorToken = -159;

        /// <summary>
        /// The current node.
        /// </summary>
        internal const int currentNode = 65535;

        /// <summary>
        /// The sync object is disposed.
        /// </summary>
        internal const short syncObjectDisposed = -163;

        /// <summary>
        /// The generator collection.
        /// </summary>
        internal const short generatorCollection = -164;

        /// <summary>
        /// valuesMap equals 1, the same number as lineID, activeAddress, firstKeywords and
        /// variableInstance. Unlike those int constants, it is typed short.
        /// </summary>
        internal const short valuesMap = 1;

        /// <summary>
        /// The active caption.
        /// </summary>
        internal const short activeCaption = -162;

        /// <summary>
        /// The message instance.
        /// </summary>
        internal const int messageInstance = 0;

        /// <summary>
        /// The active address.
        /// </summary>
        internal const int activeAddress = 1;

        /// <summary>
        /// The keywords count.
        /// </summary>
        internal const int keywordsCount = 2;

        /// <summary>
        /// The names disposed.
        /// </summary>
        internal const int namesDisposed = 8;

        /// <summary>
        /// The first keywords.
        /// </summary>
        internal const int firstKeywords = 1;

        /// <summary>
        /// The root session.
        /// </summary>
        internal const int rootSession = 4;

        /// <summary>
        /// The active data.
        /// </summary>
        internal const int activeData = 2;

        /// <summary>
        /// The keywords cache.
        /// </summary>
        internal const int keywordsCache = 16;

        /// <summary>
        /// The paths collection.
        /// </summary>
        internal const short pathCollection = -175;

        /// <summary>
        /// The last session.
        /// </summary>
        internal const short lastSession = -177;

        /// <summary>
        /// The lock handle.
        /// </summary>
        internal const short lockHandle = -109;

        /// <summary>
        /// The id instance.
        /// </summary>
        internal const short idInstance = -111;

        /// <summary>
        /// The previous name.
        /// </summary>
        internal const short previousName = 6;

        /// <summary>
        /// The first handler.
        /// </summary>
        internal const short firstHandler = -112;

        /// <summary>
        /// The line handle.
        /// </summary>
        internal const int lineHandle = 31;

        /// <summary>
        /// The child id.
        /// </summary>
        internal const int childId = 3;

        /// <summary>
        /// The lock enabled.
        /// </summary>
        internal const int lockEnabled = 7;

        /// <summary>
        /// The url count.
        /// </summary>
        internal const int urlCount = 5;

        /// <summary>
        /// The categories count.
        /// </summary>
        internal const int categoryCount = 0;

        /// <summary>
        /// The variable instance.
        /// </summary>
        internal const int variableInstance = 1;

        /// <summary>
        /// The version length.
        /// </summary>
        internal const int versionLength = 2;

        /// <summary>
        /// The id is available.
        /// </summary>
        internal const int idAvailable = 0;

        /// <summary>
        /// The url list.
        /// </summary>
        internal const int urlList = 7;

        /// <summary>
        /// The filter is initialized.
        /// </summary>
        internal const short filterInitialized = -171;
    }
}
