namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Vertex record filled by AssistantResolver: a transformed page position followed by red,
    /// green and blue in the range 0 to 1.
    /// </summary>
    internal class ProcessService
    {
        internal double colorAvailable;
        internal double outputCount;
        internal double session;
        internal double generatorHandle;
        internal double fontToken;
    }
}
