/*
 * A gray surface with two bytes per pixel, gray value then alpha, in one byte array. Colors become
 * gray by the plain integer average of red, green and blue, and DisconnectClient writes the buffer
 * in its stored layout.
 */
namespace MivaFen.Render.Win
{
    using System;
    using System.Collections.Concurrent;
    using System.ComponentModel;
    using System.IO;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Core.Exceptions;
    using MivaFen.Graphics;
    
    internal class RegistryLayout : PdfByteRenderingSurface
    {
        internal RegistryLayout(int width, int height) : this(0, 0, width, height)
        {
            // Set after the chained constructor has already run DisconnectView and allocated the
            // buffer.
            this.hasAlphaChannel = true;
        }
        
        internal RegistryLayout()
        {
            this.DisconnectView(0, 0, 0, 0);
        }
        
        internal RegistryLayout(int x, int y, int width, int height)
        {
            this.DisconnectView(x, y, width, height);
        }

        
        internal override void DisconnectView(int x, int y, int width, int height)
        {
            // Even indexes hold gray and odd indexes alpha.
            this.bitmap = new byte[width * height * 2];
            this.channelCount = 2;
            this.type = PdfRenderingSurfaceType.Gray8;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }
        
        internal override void SaveTreeNode(int count)
        {
            // Replaces dataPosition with count new BuilderDictionary objects, each bound to this
            // surface.
            this.dataPosition = new BuilderDictionary[count];
            for (int i = 0; i < count; i++)
            {
                dataPosition[i] = new BuilderDictionary(this);
            }
        }
        
        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)((argb >> 16) & 0xFF);
            byte g = (byte)((argb >> 8) & 0xFF);
            byte b = (byte)(argb & 0xFF);
            // Integer average of the channels, so argb 0xFF336699 gives (51 + 102 + 153) / 3 =
            // 102.
            byte avg = (byte)((r + g + b) / 3);

            for (int i = 0; i < Width * Height * 2; i += 2)
            {
                // Any pixel with non-zero alpha counts as opaque and takes the new gray, and its
                // alpha is left as it is.
                if (this.bitmap[i + 1] != 0)
                {
                    this.bitmap[i] = avg;
                }
            }
        }
        
        internal override void PublishDatabase()
        {
        }

        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            RegistryLayout surface = new RegistryLayout(x, y, width, height);
            if (copyData == true)
            {
                for (int i = 0; i < height; i++)
                {
                    System.Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1)) * 2, surface.bitmap, i * width * 2, width * 2);
                }
            }
            return surface;
        }

        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Same averaging as SetColorForOpaquePixels, so Clear(30, 60, 90, 255) stores gray 60
            // with alpha 255.
            byte avg = (byte)((r + g + b) / 3);
            for (int i = 0; i < this.bitmap.Length; i += 2)
            {
                this.bitmap[i] = avg;
                this.bitmap[i + 1] = a;
            }
        }
        
        
        internal override void DisconnectClient(Stream stream)
        {
            // Writes Width*Height*2 bytes, the whole two-byte-per-pixel buffer, starting
            // from the front.
            stream.Write(this.bitmap, 0, this.Width * this.Height * 2);
        }
        
        
        internal override bool ExtractConfig(int width, int height)
        {
            // True when the current array holds width * height two-byte pixels; nothing is
            // reallocated.
            if (width * height * 2 > this.bitmap.Length)
                return false;
            return true;
        }

        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < this.bitmap.Length; i += 2)
            {
                // Scales alpha by alpha / 256 with 255 added before the shift: 255 with alpha 128
                // gives 32895 >> 8 = 128, and 0 stays 0.
                this.bitmap[i + 1] = (byte)((255 + this.bitmap[i + 1] * alpha) >> 8);
            }
        }
    }
}
