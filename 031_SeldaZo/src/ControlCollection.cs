/*
 * Gathers named numeric constants in a class with no other members; as const fields their values
 * are copied into callers at compile time.
 */
namespace SeldaZo
{
    internal class ControlCollection
    {
        /// <summary>
        /// Negation of optionsHandle, which is 2 to the 20th.
        /// </summary>
        internal const int activeCancel = -1048576;

        internal const int optionsHandle = 1048576;

        internal const double handlerToken = 2.220446049250313e-16;

        internal const double dataCount = 1.41421356237309514547462185873883;

        internal const int managerDisposed = 32;

        internal const float currentGenerator = 3.1415926535897932384626433832795f;

        internal const int rootKeywords = 0x11;

        internal const int uriInstance = 15;        

        internal const int lineLength = 256;

        internal const int parentFilter = 8;

        internal const int propStoreHandle = 256;

        internal const int childUserData = 255;

        internal const int childId = 12;

        internal const int colorMap = 4096;

        /// <summary>
        /// One less than colorMap, which is 2 to the 12th.
        /// </summary>
        internal const int rootPath = 4095;
    }
}
