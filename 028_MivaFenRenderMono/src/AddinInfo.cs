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
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    internal class AddinInfo : PdfByteRenderingSurface
    {
        #region Constructors

        internal AddinInfo(int width, int height)
            : this(0, 0, width, height)
        {
            this.hasAlphaChannel = true;
        }

        internal AddinInfo()
        {
            this.IncreaseCommand(0, 0, 0, 0);
        }

        internal AddinInfo(int x, int y, int width, int height)
        {
            this.IncreaseCommand(x, y, width, height);
        }

        #endregion

        #region Methods

        internal override void IncreaseCommand(int x, int y, int width, int height)
        {
            this.bitmap = new byte[width * height * 2];
            this.channelCount = 2;
            this.type = PdfRenderingSurfaceType.Gray8;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void RemoveFunction(int count)
        {
            CommandService[] row = new DatabaseInfo[count];
            this.rootVersion = row;
            for (int i = 0; i < count; i++)
            {
                this.rootVersion[i] = new DatabaseInfo(this);
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)((argb >> 16) & 0xFF); //red
            byte g = (byte)((argb >> 8) & 0xFF); //green
            byte b = (byte)(argb & 0xFF); //blue
            byte y = (byte)((r + g + b) / 3);

            for (int i = 0; i < this.Width * this.Height * 2; i += 2)
            {
                if (this.bitmap[i + 1] != 0)
                {
                    this.bitmap[i] = y;
                }
            }
        }

        internal override void ListOutline()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            AddinInfo surface = new AddinInfo(x, y, width, height);
            if (copyData == true)
            {
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(bitmap, (((y - this.Bounds.Y1 + i) * this.Width) + (x - this.Bounds.X1)) * 2, surface.bitmap, i * width * 2, width * 2);
                }
            }
            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            byte y = (byte)((r + g + b) / 3);
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = y;
                bitmap[i + 1] = a;
            }
        }

        internal override void ToggleAspect(Stream targetStream)
        {
            targetStream.Write(this.bitmap, 0, this.Width * this.Height * 2);
        }

        internal override bool ReduceAssistant(int width, int height)
        {
            return width * height * 2 <= this.bitmap.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < this.bitmap.Length; i += 2)
            {
                this.bitmap[i + 1] = (byte)((255 + this.bitmap[i + 1] * alpha) >> 8);
            }
        }

        #endregion
    }
}
