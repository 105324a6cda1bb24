namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Plain holder for five double values; fields are set and read by other code.
    /// </summary>
    internal class MeshVertex
    {
        internal double X;

        internal double Y;

        internal double Red;

        internal double Green;

        internal double Blue;
    }
}
