/*
 * Holds a fixed set of named numeric constants in a struct with no instance fields, so each value
 * is read through the type name. Because they are const, the compiler copies each value into the
 * code that reads it, and changing one here means rebuilding that code too.
 */
namespace MivaFen.Uwp
{
    internal struct AspectTree
    {
        /// <summary>
        /// The negative constants are all typed short and lie between -177 and -39, well inside
        /// short's range of -32768 to 32767.
        /// </summary>
        internal const short lineSet = -173;

        internal const short colorInitialized = -174;

        internal const short cancelInitialized = -156;

        internal const short generatorAvailable = -157;

        internal const short firstNames = -39;

        internal const short categoryID = -110;

        /// <summary>
        /// Same value as the int valuesList below but typed short; using the two together in
        /// arithmetic promotes both to int.
        /// </summary>
        internal const short colorHandle = 2;

        internal const int valuesList = 2;

        internal const int containerSet = 1;

        internal const int outputAvailable = 38;

        /// <summary>
        /// 65535 is declared int rather than short because short tops out at 32767.
        /// </summary>
        internal const int syncObjectToken = 65535;

        internal const int rootAddress = 65535;

        internal const short queryCache = -169;

        internal const short filterHeader = -168;

        internal const short addressPosition = -161;

        internal const short containerLength = -160;

        internal const short nextVariable = -159;

        internal const int categoryList = 65535;

        internal const short namesLength = -163;

        internal const short childSyncObject = -164;

        internal const short captionToken = 1;

        internal const short parentOutput = -162;

        internal const int rootLock = 0;

        internal const int previousVariable = 1;

        internal const int idList = 2;

        internal const int managerHandle = 8;

        internal const int optionsAvailable = 1;

        internal const int nextLine = 4;

        internal const int namesToken = 2;

        internal const int windowList = 16;

        internal const short keywordsEnabled = -175;

        internal const short addressSet = -177;

        internal const short idDisposed = -109;

        internal const short urlCollection = -111;

        internal const short nextTimer = 6;

        internal const short categoryLength = -112;

        internal const int wrapperToken = 31;

        internal const int address = 3;

        internal const int timerInitialized = 7;

        internal const int currentTimer = 5;

        internal const int userDataMap = 0;

        internal const int lockCache = 1;

        internal const int versionCount = 2;

        internal const int nextColor = 0;

        internal const int activeVariable = 7;

        internal const short childSession = -171;
    }
}
