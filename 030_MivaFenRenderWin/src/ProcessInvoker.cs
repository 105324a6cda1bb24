/*
 * A rendering surface with four bytes per pixel in one byte array. ConvertFromRgba turns each red,
 * green, blue, alpha group into alpha, red, green, blue, optionally compositing onto white.
 * DisconnectClient and ReadProcessedImageLine hand out that data reordered back to red, green,
 * blue, alpha.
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
    
    internal class ProcessInvoker : PdfByteRenderingSurface
    {
        internal ProcessInvoker(int width, int height) : this(0, 0, width, height)
        {
        }

        internal ProcessInvoker()
        {
            this.DisconnectView(0, 0, 0, 0);
        }
        
        internal ProcessInvoker(int x, int y, int width, int height)
        {
            this.DisconnectView(x, y, width, height);
        }

        
        internal override void DisconnectView(int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            // Four bytes per pixel, so a 3 by 2 surface holds 24 bytes.
            this.bitmap = new byte[width * height * 4];
            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.ArgbByte;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }
        
        internal override void SaveTreeNode(int count)
        {
            // Replaces dataPosition with count new SymbolProvider objects, each bound to this
            // surface.
            this.dataPosition = new SymbolProvider[count];
            for (int i = 0; i < count; i++)
            {
                dataPosition[i] = new SymbolProvider(this);
            }
        }
        
        public override void ConvertFromRgba()
        {
            byte b;
            // Rotates each group right by one, moving byte 3 to the front, so R, G, B, A becomes
            // A, R, G, B.
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                b = this.bitmap[i + 3];
                this.bitmap[i + 3] = this.bitmap[i + 2];
                this.bitmap[i + 2] = this.bitmap[i + 1];
                this.bitmap[i + 1] = this.bitmap[i];
                this.bitmap[i] = b;
            }
            
            // Composites onto white after the reorder, leaving every pixel with alpha 255.
            if (IncreaseControl == true)
            {
                byte r, g, a;
                int aIgs;
                for (int i = 0; i < this.bitmap.Length; i += 4)
                {
                    a = this.bitmap[i];
                    if (a < 255)
                    {
                        // Alpha 0 gives opaque white; otherwise each channel becomes (a * c + (256
                        // - a) * 255) >> 8, so a = 64 and c = 200 give 61760 >> 8 = 241.
                        if (a == 0)
                            this.bitmap[i] = this.bitmap[i + 1] = this.bitmap[i + 2] = this.bitmap[i + 3] = 255;
                        else
                        {
                            r = this.bitmap[i + 1];
                            g = this.bitmap[i + 2];
                            b = this.bitmap[i + 3];
                            aIgs = ((256 - a) * 255);
                            r = (byte)((a * r + aIgs) >> 8);
                            g = (byte)((a * g + aIgs) >> 8);
                            b = (byte)((a * b + aIgs) >> 8);
                            this.bitmap[i] = 255;
                            this.bitmap[i + 1] = r;
                            this.bitmap[i + 2] = g;
                            this.bitmap[i + 3] = b;
                        }
                    }
                }
            }
        }

        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ProcessInvoker surface = new ProcessInvoker(x, y, width, height);
            if (copyData == true)
            {
                for (int i = 0; i < height; i++)
                {
                    // Same offsets as a one-int-per-pixel surface, times four, measured from this
                    // surface's Bounds origin.
                    System.Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1)) * 4, surface.bitmap, i * width * 4, width * 4);
                }
            }
            return surface;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Fills every pixel with the bytes r, g, b, a in that order.
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                this.bitmap[i] = r;
                this.bitmap[i + 1] = g;
                this.bitmap[i + 2] = b;
                this.bitmap[i + 3] = a;
            }
        }

        
        internal override void DisconnectClient(Stream stream)
        {
            int c = 0;
            // One row buffer is reused for every row, and each pixel's leading byte moves to the
            // end, turning A, R, G, B back into R, G, B, A.
            byte[] buffer = new byte[this.Width * 4];
            for (int i = 0; i < this.Height; i++)
            {
                c = i * 4 * this.Width;
                for (int j = 0; j < this.Width; j++)
                {
                    buffer[4 * j] = this.bitmap[c + 1];
                    buffer[4 * j + 1] = this.bitmap[c + 2];
                    buffer[4 * j + 2] = this.bitmap[c + 3];
                    buffer[4 * j + 3] = this.bitmap[c];
                    c += 4;
                }
                stream.Write(buffer, 0, buffer.Length);
            }
        }
        
        internal override bool ExtractConfig(int width, int height)
        {
            // True when the current array holds at least width * height four-byte pixels; nothing
            // is reallocated.
            if (width * height * 4 > this.bitmap.Length)
                return false;
            return true;
        }
        
        internal override void NavigateMemory(object data)
        {
            // The object must be a byte[], or the cast throws InvalidCastException.
            this.bitmap = (byte[])data;
        }

        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int rowLength = this.Bounds.Width * 4;
            Buffer.BlockCopy(this.Bitmap, y * rowLength, buffer, offset, rowLength);
            byte b;
            // Copies row y and rotates each four-byte group left, the same reorder
            // DisconnectClient does.
            for (int i = offset; i < rowLength+offset; i += 4)
            {
                b = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = b;
            }
        }
    }
}
