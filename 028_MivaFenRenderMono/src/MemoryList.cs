/*
 * Abstract vertex source: UnregisterPackage yields the next vertex's command and coordinates, and
 * FreeEmulator repositions reading.
 */
namespace MivaFen.Render.Mono
{
    internal abstract class MemoryList
    {
        #region Internal Functions

        internal abstract int UnregisterPackage(ref double x, ref double y);

        internal abstract void FreeEmulator(int index);

        #endregion
    }
}
