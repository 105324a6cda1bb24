namespace MivaFen.Render.Win
{
    /// <summary>
    /// One span: start x, pixel length, and offset into the coverage byte array.
    /// </summary>
    internal class DriveStack
    {
        internal int activeManager;
        internal int dataPosition;
        internal int nextFilter;
    }
}
