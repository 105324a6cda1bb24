/*
 * Plain data holder with two flags, counters, an 8-byte and a 4-byte buffer and four
 * EditorAttribute references. It has no behavior, and callers read and write the fields directly.
 */
namespace MivaFen.Win
{
    internal class ComponentHelper
    {
        internal bool previousFont;
        internal bool containerToken;
        internal int reasonSet;
        internal WindowStream idInitialized;
        internal uint sessionSet;
        internal byte[] versionAvailable = new byte[8];
        internal byte[] rootUserData = new byte[4];
        internal uint queryMap;
        internal EditorAttribute outputMap;
        internal EditorAttribute idEnabled;
        internal EditorAttribute currentVersion;
        internal EditorAttribute lastMessage;
        internal int reasonCount;
        internal bool addressSet;
    }
}
