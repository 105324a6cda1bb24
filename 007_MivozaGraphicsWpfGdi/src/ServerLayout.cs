namespace Mivoza.Graphics.Wpf.Gdi
{
    /// <summary>
    /// One mesh vertex: page x and y, then red, green and blue, each from 0 to 1.
    /// </summary>
    class ServerLayout
    {
        #region Fields

        internal double windowToken;
        internal double childAddress;
        internal double nodeList;
        internal double lockCollection;
        internal double versionAvailable;

        #endregion
    }
}
