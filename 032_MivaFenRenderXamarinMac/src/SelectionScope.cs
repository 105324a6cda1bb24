/*
 * Feeds 8-bit palette indexes to MenuItemService's bilinear sampler, reading one byte per pixel
 * from the image's first strip, with rows of Width bytes, and using the image's own palette.
 */
using System;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class SelectionScope : MenuItemService
    {
        internal SelectionScope(PdfVisualImage image, MethodSettings previousMapper, Byte alpha)
            : base(image, previousMapper, image.Palette, alpha)
        {
            format = 1;
        }

        internal override Int32 ShowReference(Int32 x, Int32 y)
        {
            return (this.valuesInstance.ImageStream as MivaFen.Core.PdfImageStream).Strips[0][y * valuesInstance.Width + x];
        }
    }
}
