/*
 * Resamples a four-byte-per-pixel image through the DiskProvider weight table, one span at a time.
 * CheckForm first lets an optional soft-mask provider render the same span into a side array. It
 * then filters each output pixel from clamped source taps. When a mask exists, it finally replaces
 * each output alpha with the mask's lowest byte scaled by the constant alpha.
 */
using System;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class StubEditor : ViewTable
    {
        private ConditionProvider alphaSource;
        /// <summary>
        /// Bytes of the image's first strip, four per pixel, with rows stored bottom-up relative to
        /// the sampling coordinates.
        /// </summary>
        protected Byte[] fontHeader;

        // Image size
        protected Int32 messageEnabled;
        protected Int32 sessionCollection;
        /// <summary>
        /// Right shift applied to each product of two table weights before it is accumulated.
        /// </summary>
        protected Int32 sessionHandle = 14;

        internal StubEditor(PdfVisualImage image, MethodSettings previousMapper, DiskProvider filter, Byte alpha, ConditionProvider softMask)
            : base(image, previousMapper, filter, alpha)
        {
            format = 4;
            messageEnabled = image.Width;
            sessionCollection = image.Height;
            alphaSource = softMask;
            fontHeader = (image.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
        }

        internal override void CheckForm(Int32[] pixels, Int32 offset, Int32 x, Int32 y, Int32 count)
        {
            nextHandler.CleanAspect(x + nextData, y + rootData, count);

            Int32[] xRGB = new Int32[4];
            Int32 yp;
            Int32 xp;
            Int32 destination = 0;
            Int32 originalDestination = offset;

            Int32 diameter = (Int32)queryID.AttachNetwork;
            Int32 scale = diameter << 8;
            Int32 varisizeX2 = ((diameter * firstReason) >> 1);
            Int32 varisizeY2 = ((diameter * optionsCache) >> 1);
            Int16[] idx =queryID.SelectPage;

            Int32[] origin = new Int32[count];
            // The mask is rendered with the span's original x and y, before the loop below
            // overwrites them with BuildLine results; origin has one entry per output pixel.
            if (alphaSource != null)
                alphaSource.CheckForm(origin, 0, x, y, count);

            do
            {
                nextHandler.BuildLine(ref x, ref y);
                x += captionMap - varisizeX2;
                y += dataMap - varisizeY2;

                xRGB[0] = xRGB[1] = xRGB[2] = xRGB[3] = 0x2000;
                Int32 yw = y >> 8;
                // yi and xi are the first offsets into the weight table; each later row or column
                // steps by parentId or previousWindow until the offset reaches scale, diameter *
                // 256.
                Int32 yi = ((0xff - (y & 0xff)) * parentId) >> 8;
                Int32 txtCollection = 0;
                Int32 xw = x >> 8;
                Int32 xi = ((0xff - (x & 0xff)) * previousWindow) >> 8;

                Int32 ypa = yw;

                do
                {
                    yp = ypa;
                    if (yp < 0)
                        yp = 0;
                    else if (yp >= sessionCollection)
                        yp = sessionCollection - 1;

                    Int32 iwp = idx[yi];

                    Int32 xiw = xi;
                    Int32 xpa = xw;
                    do
                    {
                        xp = xpa;
                        if (xp < 0)
                            xp = 0;
                        else if (xp >= messageEnabled)
                            xp = messageEnabled - 1;

                        // Taps outside the image are clamped to the nearest edge pixel, and rows
                        // are flipped so yp counts from the bottom: row height - yp - 1, four
                        // bytes per pixel.
                        destination = (((sessionCollection - yp - 1) * messageEnabled + xp) * format);

                        Int32 weight = (iwp * idx[xiw] + 0x2000) >> sessionHandle;
                        xRGB[0] += this.fontHeader[destination + 0] * weight;
                        xRGB[1] += this.fontHeader[destination + 1] * weight;
                        xRGB[2] += this.fontHeader[destination + 2] * weight;
                        xRGB[3] += this.fontHeader[destination + 3] * weight;
                        txtCollection += weight;

                        xiw += previousWindow;
                        xpa++;
                    }
                    while (xiw < scale);

                    yi += parentId;
                    ypa++;
                }
                while (yi < scale);

                // Dividing each channel by the summed weight keeps the result a weighted average
                // even when the taps do not total 16384; each channel is then clamped to 0..255.
                xRGB[0] /= txtCollection;
                xRGB[1] /= txtCollection;
                xRGB[2] /= txtCollection;
                xRGB[3] /= txtCollection;
                if (xRGB[0] < 0)
                    xRGB[0] = 0;
                if (xRGB[1] < 0)
                    xRGB[1] = 0;
                if (xRGB[2] < 0)
                    xRGB[2] = 0;
                if (xRGB[3] < 0)
                    xRGB[3] = 0;
                if (xRGB[3] > 0xff)
                    xRGB[3] = 0xff;
                if (xRGB[0] > 0xff)
                    xRGB[0] = 0xff;
                if (xRGB[1] > 0xff)
                    xRGB[1] = 0xff;
                if (xRGB[2] > 0xff)
                    xRGB[2] = 0xff;

                // Byte 3 becomes alpha, scaled by the constant alpha as (a * alpha + 255) >> 8, so
                // 255 with 255 stays 255 and 0 stays 0; bytes 0, 1 and 2 go to bits 16, 8 and 0.
                pixels[offset] = (((((xRGB[3] * currentContainer + 0xff) >> 8) << 24) + (xRGB[0] << 16) + (xRGB[1] << 8) + xRGB[2]));
                ++offset;

                nextHandler = MethodSettings.ExtractDisk(nextHandler);
                --count;
            }
            while (count > 0);

            if (alphaSource != null)
            {
                // Keeps the colour bits of each written pixel and takes its alpha from the lowest
                // byte of the matching mask pixel.
                for (Int32 i = 0; i < origin.Length; i++)
                    pixels[originalDestination + i] = ((pixels[originalDestination + i] & 0x00ffffff) + (((origin[i] & 0xff) * currentContainer + 0xff) >> 8 << 24));
            }
        }
    }
}
