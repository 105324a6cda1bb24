using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// PdfByteRenderingSurface implementation.
    /// </summary>
    internal class ResourceInfo : PdfByteRenderingSurface
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceInfo"/> class.
        /// </summary>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        internal ResourceInfo(int width, int height)
            : this(0, 0, width, height)
        {
            // Runs after the chained constructor, which already allocated the buffer.
            hasAlphaChannel = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceInfo"/> class.
        /// </summary>
        internal ResourceInfo()
        {
            CloneAssembly(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceInfo"/> class.
        /// </summary>
        /// <param name="x">X.</param>
        /// <param name="y">Y.</param>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        internal ResourceInfo(int x, int y, int width, int height)
        {
            CloneAssembly(x, y, width, height);
        }

        /// <see cref = "PdfRenderingSurface.Init" />
        internal override void CloneAssembly(int x, int y, int width, int height)
        {
            imgWid = width;
            imgHei = height;

            // Two bytes per pixel: gray at even indices and alpha right after it.
            bitmap = new byte[width * height * 2];

            channelCount = 2;

            type = PdfRenderingSurfaceType.Gray8;

            Bounds = new BoundingBox(x, y, x + imgWid, y + imgHei);
        }

        /// <since> 4.2.4 </since>
        internal override void ChangeEmulator(int count)
        {
            _infos = new NodeDictionary[count];

            for (int l = 0; l < count; l++)
            {
                _infos[l] = new NodeDictionary(this);
            }
        }

        /// <inheritdoc/>
        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)((argb >> 16) & 0xFF);
            byte g = (byte)((argb >> 8) & 0xFF);
            byte b = (byte)(argb & 0xFF);

            // Plain average of red, green and blue, e.g. (255+0+0)/3 = 85.
            byte gray = (byte)((r + g + b) / 3);

            for (int i = 0; i < imgWid * imgHei * 2; i += 2)
            {
                // Only pixels with nonzero alpha are recolored; transparent ones keep their gray.
                if (bitmap[i + 1] != 0)
                {
                    bitmap[i] = gray;
                }
            }
        }

        /// <since> 4.2.8 </since>
        internal override void OrderNetwork()
        {
        }

        /// <inheritdoc/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ResourceInfo newSurface = new ResourceInfo(x, y, width, height);

            //based on surface sizes and given stream parameters some space may not be rendered
            //so we copy compatible  surface original data
            if (copyData)
            {
                for (int line = 0; line < height; line++)
                {
                    // Offsets are in pixels times 2 because each pixel takes two bytes.
                    System.Array.Copy(bitmap, (((y - Bounds.Y1 + line) * imgWid + (x - Bounds.X1)) * 2), newSurface.bitmap, line * width * 2, width * 2);
                }
            }

            return newSurface;
        }

        /// <inheritdoc/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            byte color = (byte)((r + g + b) / 3);

            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = color;
                bitmap[i + 1] = a;
            }
        }

        /// <see cref = "PdfRenderingSurface.WriteToStream" />
        internal override void DeleteWindow(Stream stream)
        {
            // Writes imgWid*imgHei*2 bytes, which is the whole interleaved gray-and-alpha
            // buffer.
            stream.Write(bitmap, 0, imgWid * imgHei * 2);
        }

        /// <since>3.2.3</since>
        internal override bool CheckCondition(int width, int height)
        {
            return (width * height * 2) <= bitmap.Length;
        }

        /// <inheritdoc/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                // Scales alpha by alpha/256 with a +255 bias, e.g. 255*255+255 >> 8 = 255 and 0
                // stays 0.
                bitmap[i + 1] = (byte)((255 + bitmap[i + 1] * alpha) >> 8);
            }
        }
    }
}
