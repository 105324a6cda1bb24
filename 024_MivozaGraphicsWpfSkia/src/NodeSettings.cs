/*
 * One decoded shading vertex: Connection writes x, y and three 0–1 colour channels into these
 * fields by reference.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
    internal class NodeSettings
    {
        internal double urlList;

        internal double colorHeader;

        internal double propStoreAvailable;

        internal double nodeCount;

        internal double activeVersion;


        public NodeSettings()
        {
        }
    }
}
