/*
 * A character entry whose width comes from the length of the inherited keywordsMap array rather
 * than from the requested size.
 */
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Fonts;


namespace MivaFen.Xamarin.iOS
{
    internal class DatabaseQueue : XmlFileResolver
    {
        internal DatabaseQueue()
        {
        }
        internal DatabaseQueue(char character, int code, byte[] data) : base(character, code, data)
        {
        }
        internal override double CopyPackage(double size)
        {
            double width      = 0D;
            // An array of length n gives 2n - 1 (for example, 3 gives 5); a null array gives 0.
            if (keywordsMap != null)
            {
                width = (2 * keywordsMap.Length) - 1;
            }
            return width;
        }
    }
}
