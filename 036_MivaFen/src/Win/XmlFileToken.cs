/*
 * Defines bit flags: a zero value, eight single-bit flags for bits 0 to 7, and a mask that
 * combines them all.
 */
namespace MivaFen.Win
{
    internal class XmlFileToken
    {
        internal const int namesList = (0);
        internal const int nextUri = (1 << 0);
        internal const int nameInstance = (1 << 1);
        internal const int lineHeader = (1 << 2);
        internal const int outputID = (1 << 3);
        internal const int containerSet = (1 << 4);
        internal const int activeVariable = (1 << 5);
        internal const int currentQuery = (1 << 6);
        internal const int colorMap = (1 << 7);
        /// <summary>
        /// All eight bits set, giving 255; including the zero flag adds nothing.
        /// </summary>
        internal const int pathInitialized = (namesList | nextUri | nameInstance | lineHeader | outputID | containerSet | activeVariable | currentQuery | colorMap);
    }
}
