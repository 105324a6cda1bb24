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
    internal class AssistantProvider : PdfIntRenderingSurface
    {
        #region Constructors

        internal AssistantProvider(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal AssistantProvider()
        {
            this.IncreaseCommand(0, 0, 0, 0);
        }

        internal AssistantProvider(int x, int y, int width, int height)
        {
            this.IncreaseCommand(x, y, width, height);
        }

        internal AssistantProvider(int[] bitmap, int x, int y, int width, int height)
        {
            this.DisableStream(bitmap, x, y, width, height);
        }

        #endregion

        #region Methods

        internal override void IncreaseCommand(int x, int y, int width, int height)
        {
            this.DisableStream(null, x, y, width, height);
        }

        internal void DisableStream(int[] bitmap, int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            this.bitmap = bitmap;
            if (bitmap == null)
            {
                this.bitmap = new int[width * height];
            }
            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.BgraInt;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void ExtractTemplate()
        {
            byte r, g, b, a;

            if (this.OpenXmlFile)
            {
                int beta;

                for (int i = 0; i < this.bitmap.Length; i++)
                {
                    r = (byte)((this.bitmap[i] >> 16) & 0xFF);
                    g = (byte)((this.bitmap[i] >> 8) & 0xFF);
                    b = (byte)((this.bitmap[i]) & 0xFF);
                    a = (byte)((this.bitmap[i] >> 24));

                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            r = g = b = (byte)255;
                        }
                        else
                        {
                            beta = (256 - a) * 255;
                            r = (byte)((a * r + beta) >> 8);
                            g = (byte)((a * g + beta) >> 8);
                            b = (byte)((a * b + beta) >> 8);
                        }
                    }

                    this.bitmap[i] = (b << 24) + (g << 16) + (r << 8) + (byte)255;
                }
            }
            else
            {
                for (int i = 0; i < this.bitmap.Length; i++)
                {
                    a = (byte)((this.bitmap[i] >> 24) & 0xFF);
                    r = (byte)((this.bitmap[i] >> 16) & 0xFF);
                    g = (byte)((this.bitmap[i] >> 8) & 0xFF);
                    b = (byte)((this.bitmap[i]) & 0xFF);
                    this.bitmap[i] = (b << 24) + (g << 16) + (r << 8) + a;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            AssistantProvider surface = new AssistantProvider(x, y, width, height);
            if (copyData == true)
            {
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(bitmap, ((y - this.Bounds.Y1 + i) * this.Width) + (x - this.Bounds.X1), surface.bitmap, i * width, width);
                }
            }
            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            int color = a << 24 | r << 16 | g << 8 | b;
            for (int i = 0; i < this.bitmap.Length; i++)
            {
                this.bitmap[i] = color;
            }
        }

        internal override void ToggleAspect(Stream targetStream)
        {
            int num = Math.Min(0x2000, this.bitmap.Length);
            int num2 = this.bitmap.Length;
            int offset = 0;
            int num4 = 0;

            byte[] buffer = new byte[0x8000];
            while (num2 > 0)
            {
                num4 = 0;
                for (int i = 0; i < num; i++)
                {
                    buffer[4 * num4] = (byte)((this.bitmap[offset] >> 8) & 0xFF);
                    buffer[(4 * num4) + 1] = (byte)((this.bitmap[offset] >> 16) & 0xFF);
                    buffer[(4 * num4) + 2] = (byte)((this.bitmap[offset] >> 0x18) & 0xFF);
                    buffer[(4 * num4) + 3] = (byte)(this.bitmap[offset] & 0xFF);
                    offset++;
                    num4++;
                }
                targetStream.Write(buffer, 0, num4 * 4);
                num2 -= num;
                num = Math.Min(0x2000, num2);
            }
        }

        internal override bool ReduceAssistant(int width, int height)
        {
            return width * height <= this.bitmap.Length;
        }

        internal override void DisconnectDomain(object value)
        {
            this.bitmap = (int[])value;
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
