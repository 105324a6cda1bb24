/*
 * Stores a grayscale image as one byte per pixel but reports two channels: gray, plus an alpha
 * that reads back as 255 and is dropped on writes. CreateCompatibleSurface therefore returns a
 * two-channel NChannelRenderingSurface holding gray and alpha pairs, not another surface of this
 * class. HideXmlFile crops the image to a box, and ExtractEmulator combines two gray masks over a
 * box into a new surface.
 */
using MivaFen.Graphics;
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Render.Win;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents grayscale rendering surface with byte per pixel.
    /// </summary>
    public class PdfGrayscaleByteRenderingSurface : PdfByteRenderingSurface
    {
        /// <summary>
        /// Initializes a new instance of the PdfGrayscaleByteRenderingSurface class with specified width and height.
        /// </summary>
        /// <param name="width">Surface width in pixels.</param>
        /// <param name="height">Surface height in pixels.</param>
        public PdfGrayscaleByteRenderingSurface(int width, int height) : this(0, 0, width, height) 
        {
            // Only this constructor marks the surface as having no alpha channel; the others leave
            // hasAlphaChannel unset here.
            this.hasAlphaChannel = false;
        }

        /// <summary>
        /// Initializes a new instance of the PdfGrayscaleByteRenderingSurface class.
        /// </summary>
        public PdfGrayscaleByteRenderingSurface()
        {
            PublishPath(0, 0, 0, 0);
        }

        internal PdfGrayscaleByteRenderingSurface(int x, int y, int width, int height)
        {
            PublishPath(x, y, width, height);
        }

        internal override void PublishPath(int x, int y, int width, int height)
        {
            this.childManager = width;
            this.lastId = height;
            this.bitmap = new byte[width * height];
            // Two channels are reported while the array holds one byte per pixel; the span and
            // pixel calls expand or skip the second byte.
            this.channelCount = 2;
            this.colorSpace = new PdfGrayColorSpace();
            this.type = PdfRenderingSurfaceType.GrayscaleByte;
            this.Bounds = new BoundingBox(x, y, x + this.childManager, y + this.lastId);
        }

        internal override PdfRenderingSurface ViewOutline()
        {
            return new PdfGrayscaleByteRenderingSurface(0, 0) 
            {
                bitmap = this.bitmap
            };
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            NChannelRenderingSurface pars = new NChannelRenderingSurface(x, y, width, height, 2);
            if (copyData)
            {
                for (int j, i = 0; i < height; i++)
                    for (j = 0; j < width; j++)
                    {
                        // Each source byte becomes a gray and 255-alpha pair. Source offsets
                        // subtract the Bounds origin, while the destination is packed at a stride
                        // of width*2.
                        pars.Bitmap[(i * width + j) * 2] = this.bitmap[(y - this.Bounds.Y1 + i) * this.childManager + (x - this.Bounds.X1 + j)];
                        pars.Bitmap[(i * width + j)* 2 + 1] = 0xff;
                    }
            }
            return pars;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Integer mean of r, g and b, with alpha ignored; e.g. (90,120,150) gives 120.
            byte v = (byte)(((int)r + (int)g + (int)b) / 3);

            for (int i = 0; i < this.bitmap.Length; i++)
                this.bitmap[i] = v;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            color[colorOffset] = this.bitmap[y * childManager + x];
            color[colorOffset + 1] = 255;

            return this.channelCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
            this.bitmap[y * childManager + x] = color[colorOffset];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            // The span holds two bytes per pixel, so spanOffset steps by 2 while the bitmap index
            // steps by 1.
            for (int i = 0; i < width; i++)
            {
                span[spanOffset] = this.bitmap[y * this.childManager + x + i];
                span[spanOffset + 1] = 255;
                spanOffset += 2;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            // Only the first byte of each pair is kept; the alpha byte is skipped.
            for (int i = 0; i < width; i++)
            {
                this.bitmap[y * this.childManager + x + i] = span[spanOffset];
                spanOffset += 2;
            }
        }

        internal override void TestDialog(Stream stream)
        {
            // Writes width*height raw gray bytes, one per pixel, with no alpha.
            stream.Write(this.bitmap, 0, this.childManager * this.lastId);
        }

        /// <summary>
        /// Returns a DatabaseSerializer while FindMethod returns a WindowSerializer, unlike the
        /// ARGB and BGRA surfaces, which use one class for both.
        /// </summary>
        internal override SolutionInfo NavigateAssistant()
        {
            return new DatabaseSerializer(this);
        }

        internal override XmlFileConverter FindMethod()
        {
            return new WindowSerializer(this);
        }

        internal override bool BuildAddin(int width, int height)
        {
            return (width * height <= this.bitmap.Length);
        }

        internal override void DetachSelection(object bitmap)
        {
            this.bitmap = (byte[])bitmap;
        }

        internal PdfGrayscaleByteRenderingSurface HideXmlFile(BoundingBox treeOf)
        {
            // When the box equals Bounds, the same surface is returned rather than a copy, so
            // later writes affect both.
            if (treeOf.X1 == this.Bounds.X1 && treeOf.Y1 == this.Bounds.Y1 && treeOf.X2 == this.Bounds.X2 && treeOf.Y2 == this.Bounds.Y2)
                return this;

            // The crop is sized to the box and built with origin (0,0).
            PdfGrayscaleByteRenderingSurface renderingSurface = new PdfGrayscaleByteRenderingSurface(treeOf.Width, treeOf.Height);

            int height = treeOf.Height;
            int width = treeOf.Width;
            int pdy = treeOf.Y1 - this.Bounds.Y1;
            // Rows are copied using the Bounds width as stride; for byte arrays, BlockCopy offsets
            // equal indices. E.g. Bounds (10,20)-(110,70) and box (30,25)-(50,35) give pdy 5, so
            // row i starts at (i+5)*100+20 and copies 20 bytes.
            for (int i = 0; i < height; i++)
                Buffer.BlockCopy(this.bitmap, ((i + pdy) * this.Bounds.Width + treeOf.X1 - this.Bounds.X1), renderingSurface.bitmap, i * width, width);

            return renderingSurface;
        }

        internal PdfGrayscaleByteRenderingSurface ExtractEmulator(PdfGrayscaleByteRenderingSurface collection, BoundingBox object2)
        {
            int height = object2.Height;
            int width = object2.Width;
            
            PdfGrayscaleByteRenderingSurface pdf = new PdfGrayscaleByteRenderingSurface(width, height);

            // pdx, pdy and stride locate the box inside this surface, while sdx, sdy and stride2
            // locate it inside collection, so the two surfaces may have different origins.
            int pdx = object2.X1 - this.Bounds.X1;
            int pdy = object2.Y1 - this.Bounds.Y1;
            int stride = this.Bounds.Width;

            int sdx = object2.X1 - collection.Bounds.X1;
            int sdy = object2.Y1 - collection.Bounds.Y1;
            int stride2 = collection.Width;

            int s, t, k, l;
            for (int i = 0; i < height; i++)
                for (int j = 0; j < width; j++)
                {
                    s = i + sdy;
                    t = j + sdx;
                    k = i + pdy;
                    l = j + pdx;

                    // A 0 in either mask gives 0, and a 255 in one gives the other's value
                    // unchanged; e.g. this 255 and collection 128 yields 128.
                    if (this.bitmap[k * stride + l] == 0 || collection.bitmap[s * stride2 + t] == 0)
                        pdf.Bitmap[i * width + j] = 0;
                    else
                        if (this.bitmap[k * stride + l] == 255)
                            pdf.Bitmap[i * width + j] = collection.bitmap[s * stride2 + t];
                        else
                            if (collection.bitmap[s * stride2 + t] == 255)
                                pdf.Bitmap[i * width + j] = this.bitmap[k * stride + l];
                            else
                                pdf.Bitmap[i * width + j] = (byte)(255 + ((this.bitmap[k * stride + l] * collection.bitmap[s * stride2 + t])) >> 8);
                }

            return pdf;

        }
    }
}
