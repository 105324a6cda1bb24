namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Plain holder for five doubles with no behaviour of its own.
    /// </summary>
    internal class ImageTable
    {
        internal double logPosition;
        internal double managerInitialized;
        internal double pathHeader;
        internal double firstWindow;

        internal double lockMap;
    }
}
