/*
 * Fills a run of packed 32-bit pixels by bilinearly sampling a 3-byte-per-pixel image whose rows
 * are stored bottom-up. FromCompoundModel first seeds currentVisualModel with the offset start
 * point. For each output pixel it then reads a fixed-point source coordinate from that model,
 * blends the four neighbouring samples, writes one value and replaces currentVisualModel with what
 * PdfContentModel.TagLocator returns.
 */
using System;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal class ResourceResolver : AssemblyConverter
    {
        internal ResourceResolver(PdfVisualImage visualImage, PdfContentModel contentModel, byte renderingOrderIndex)
            : base(visualImage, contentModel, renderingOrderIndex)
        {
            // Three bytes per source pixel; every pos computation below multiplies by this stride.
            _pixelSize = 3;
        }

        internal override void FromCompoundModel(int[] bytes, int currentPosition, int startX, int startY, int stopPosition)
        {
            currentVisualModel.ToBorderEmulator(startX + handleOutputType, startY + _renderingOrderIndex, stopPosition);

            byte[] strips = (_visualImage.ImageStream as PdfImageStream).Strips[0];
            Int32 w = _visualImage.Width;
            Int32 h = _visualImage.Height;

            int[] ppix = new int[3];

            // A do-while, so one pixel is written even when stopPosition starts at zero or below.
            do
            {
                int pos;

                int fx = 0;
                int fy = 0;
                currentVisualModel.EncodeAttributeBuffers(ref fx, ref fy);
                fx = fx - fileNamesIndex;
                fy = fy - isDocumentCreated;

                // Coordinates carry 8 fractional bits: a value of 832 gives X = 3 here and a
                // fraction of 64 after the masks below.
                int X = fx >> 8;
                int Y = fy >> 8;

                // 32768 is half of the 65536 removed by the final shift of 16, so each channel is
                // rounded rather than truncated.
                ppix[0] = ppix[1] = ppix[2] = 32768;

                fx = fx & 255;
                fy = fy & 255;

                // Neighbours outside the image are clamped to the nearest edge column or row, so X
                // = -1 samples column 0.
                int jx = X;
                if (jx < 0)
                    jx = 0;
                if (jx >= w)
                    jx = w - 1;

                int jy = Y;
                if (jy < 0)
                    jy = 0;
                if (jy >= h)
                    jy = h - 1;

                // Rows are flipped: with Height 10, w 4, jx 1 and jy 0, pos = (9*4+1)*3 = 111.
                pos = ((_visualImage.Height - jy - 1) * w + jx) * _pixelSize;

                // Each of the four weights comes from the fractions; this one gives the (X, Y)
                // sample the most weight as fx and fy approach zero.
                int pxy = (pointCount - fx) * (pointCount - fy);
                ppix[0] += pxy * strips[pos + 0];
                ppix[1] += pxy * strips[pos + 1];
                ppix[2] += pxy * strips[pos + 2];

                jx = X + 1;
                if (jx < 0)
                    jx = 0;
                if (jx >= w)
                    jx = w - 1;

                pos = ((_visualImage.Height - jy - 1) * w + jx) * _pixelSize;

                pxy = fx * (pointCount - fy);
                ppix[0] += pxy * strips[pos + 0];
                ppix[1] += pxy * strips[pos + 1];
                ppix[2] += pxy * strips[pos + 2];

                jx = X;
                if (jx < 0)
                    jx = 0;
                if (jx >= w)
                    jx = w - 1;

                jy = Y + 1;
                if (jy < 0)
                    jy = 0;
                if (jy >= h)
                    jy = h - 1;

                if (jy >= h)
                    jy = h - 1;

                pos = ((_visualImage.Height - jy - 1) * w + jx) * _pixelSize;

                pxy = (pointCount - fx) * fy;
                ppix[0] += pxy * strips[pos + 0];
                ppix[1] += pxy * strips[pos + 1];
                ppix[2] += pxy * strips[pos + 2];

                jx = X + 1;
                if (jx < 0)
                    jx = 0;
                if (jx >= w)
                    jx = w - 1;

                pos = ((_visualImage.Height - jy - 1) * w + jx) * _pixelSize;

                pxy = fx * fy;
                ppix[0] += pxy * strips[pos + 0];
                ppix[1] += pxy * strips[pos + 1];
                ppix[2] += pxy * strips[pos + 2];

                // threshHold fills the top byte; the first stored byte of each sample lands in
                // bits 16 to 23 and the third in the low byte.
                bytes[currentPosition] = (threshHold << 24) + ((ppix[0] >> 16) << 16) + ((ppix[1] >> 16) << 8) + (ppix[2] >> 16);

                currentPosition++;

                // The model returned here supplies the coordinate for the next output pixel.
                currentVisualModel = PdfContentModel.TagLocator(currentVisualModel);

                stopPosition--;
            }
            while (stopPosition > 0);
        }
    }
}
