/*
 * Mutable record of five doubles that NetworkDesigner fills in place by ref: a transformed point,
 * then red, green and blue in 0..1.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class FormList
    {
        internal double lineInstance;
        internal double sessionMap;
        internal double versionInitialized;
        internal double messageLength;
        internal double uriCount;

        public FormList()
        {
        }
    }
}
