namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds five doubles with no behaviour of its own.
    /// </summary>
    internal class AddinSerializer
    {
        internal double timer;
        internal double nextContainer;
        internal double valuesMap;
        internal double captionEnabled;
        internal double containerID;
    }
}
