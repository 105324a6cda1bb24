using System;
#if SharedLibrary
using MivaFen.Rendering;
#endif
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.ColorSpaces;
using MivaFen.Rendering.Functions;
using MivaFen.Graphics.Color;

namespace MivaFen.Render.Mono
{
    internal class DiskOptions : PdfByteRenderingSurface
    {
        #region Constructors

        internal DiskOptions(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal DiskOptions()
        {
            this.IncreaseCommand(0, 0, 0, 0);
        }

        internal DiskOptions(int x, int y, int width, int height)
        {
            this.IncreaseCommand(x, y, width, height);
        }

        #endregion

        #region Methods

        internal override void IncreaseCommand(int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            this.bitmap = new byte[width * height * 4];
            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.ArgbByte;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void RemoveFunction(int count)
        {
            CommandService[] row = new PluginSet[count];
            this.rootVersion = row;
            for (int i = 0; i < count; i++)
            {
                this.rootVersion[i] = new PluginSet(this);
            }
        }

        public override void ConvertFromRgba()
        {
            byte b;
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                b = this.bitmap[i + 3];
                this.bitmap[i + 3] = this.bitmap[i + 2];
                this.bitmap[i + 2] = this.bitmap[i + 1];
                this.bitmap[i + 1] = this.bitmap[i];
                this.bitmap[i] = b;
            }

            if (this.OpenXmlFile)
            {
                byte r;
                byte g;
                byte a;

                for (int i = 0; i < this.bitmap.Length; i += 4)
                {
                    a = this.bitmap[i];

                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            this.bitmap[i] = this.bitmap[i + 1] = this.bitmap[i + 2] = this.bitmap[i + 3] = 255;
                        }
                        else
                        {
                            g = this.bitmap[i + 1];
                            r = this.bitmap[i + 2];
                            b = this.bitmap[i + 3];

                            int beta = (256 - a) * 255;
                            g = (byte)((a * g + beta) >> 8);
                            r = (byte)((a * r + beta) >> 8);
                            b = (byte)((a * b + beta) >> 8);

                            this.bitmap[i] = (byte)255;
                            this.bitmap[i + 1] = g;
                            this.bitmap[i + 2] = r;
                            this.bitmap[i + 3] = b;
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            DiskOptions surface = new DiskOptions(x, y, width, height);
            if (copyData == true)
            {
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(bitmap, (((y - this.Bounds.Y1 + i) * this.Width) + (x - this.Bounds.X1)) * 4, surface.bitmap, i * width * 4, width * 4);
                }
            }
            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        internal override void ToggleAspect(Stream targetStream)
        {
            int offset = 0;
            byte[] buffer = new byte[4 * this.Width];

            for (int i = 0; i < this.Height; i++)
            {
                offset = 4 * i * this.Width;
                for (int j = 0; j < this.Width; j++)
                {
                    buffer[4 * j] = this.bitmap[offset + 1];
                    buffer[4 * j + 1] = this.bitmap[offset + 2];
                    buffer[4 * j + 2] = this.bitmap[offset + 3];
                    buffer[4 * j + 3] = this.bitmap[offset];

                    offset += 4;
                }

                targetStream.Write(buffer, 0, buffer.Length);
            }
        }

        internal override bool ReduceAssistant(int width, int height)
        {
            return width * height * 4 <= this.bitmap.Length;
        }

        internal override void DisconnectDomain(object value)
        {
            this.bitmap = (byte[])value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int rowBytes = this.Bounds.Width * 4;
            Buffer.BlockCopy(this.Bitmap, y * rowBytes, buffer, offset, rowBytes);
            byte temp;
            for (int i = offset; i < rowBytes + offset; i += 4)
            {
                temp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = temp;
            }
        }
        #endregion
    }
}
