/*
 * Nearest-neighbour rendering of indexed images that store one byte per pixel. It reads the index
 * at y*Width+x of the first strip and colours it from the image's own palette.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core;
namespace SeldaZo
{
    internal class ClientManager : Activator
    {
        internal ClientManager(PdfVisualImage image, ConditionSet mapper, byte opacity)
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
