namespace Mivoza.Graphics.Wpf.Gdi
{
    /// <summary>
    /// The reader passes these fields by ref, so they must stay fields and cannot become
    /// properties.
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
