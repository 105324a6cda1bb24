/*
 * Declares a class holding five double fields and no behaviour; no code here reads or writes them.
 */
namespace MivaFen.Render.Uwp
{
    internal class EditorManager
    {
        internal double versionID;
        internal double lastData;
        internal double colorInitialized;
        internal double reasonHeader;
        internal double currentData;
    }
}
