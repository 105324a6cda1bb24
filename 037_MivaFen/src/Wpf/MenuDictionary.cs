/*
 * Plain data holder of flags, counters and references with no behaviour; the two byte arrays are
 * allocated on construction with fixed lengths of 8 and 4.
 */
namespace MivaFen.Wpf
{

    internal class MenuDictionary
    {
        internal bool uriInitialized;
        internal bool generatorDisposed;
        internal int childVersion;
        internal BitmapTree previousCaption;
        internal uint activeSession;
        internal uint variableID;
        internal ReferenceTable addressToken;
        internal ReferenceTable fontPosition;
        internal ReferenceTable categoryHandle;
        internal ReferenceTable sessionInitialized;
        internal int currentNames;
        internal bool idCollection;
        internal byte[] lastColor = new byte[8];
        internal byte[] userDataID = new byte[4];
    }
}
