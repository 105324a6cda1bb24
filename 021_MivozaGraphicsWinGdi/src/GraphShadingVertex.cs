/*
 * Holds one mesh vertex: its transformed position and its RGB colour scaled to 0–1.
 */
namespace Mivoza.Graphics.Win.Gdi
{
    #region GraphShadingVertex

    internal class GraphShadingVertex
    {
        internal double x;
        internal double y;
        internal double r;
        internal double g;
        internal double b;
    }
    #endregion
}
