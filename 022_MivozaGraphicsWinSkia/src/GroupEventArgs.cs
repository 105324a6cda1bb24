/*
 * Vertex record: a transformed point followed by an RGB colour in 0..1.
 */
namespace Mivoza.Graphics.Win.Skia
{
    class GroupEventArgs
    {
        internal double valuesCount;
        internal double handlerCollection;
        internal double userDataLength;
        internal double keywordsID;
        internal double lastCaption;
    }
}
