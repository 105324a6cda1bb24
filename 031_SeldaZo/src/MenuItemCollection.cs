/*
 * Bilinear counterpart of the one-byte-index reader. ResolveSelection returns the byte at
 * y*Width+x of the first strip, and AssistantList blends the four neighbouring entries of the
 * image's own palette.
 */
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core;
namespace SeldaZo
{
    internal class MenuItemCollection : AssistantList
    {
        internal MenuItemCollection(PdfVisualImage image, ConditionSet mapper, byte opacity)
            : base(image, mapper, image.Palette, opacity)
        {
            namesLength = 1;
        }
        internal override int ResolveSelection(int x, int y)
        {
            return (currentNode.ImageStream as PdfImageStream).Strips[0][y * currentNode.Width + x];
        }
    }
}
