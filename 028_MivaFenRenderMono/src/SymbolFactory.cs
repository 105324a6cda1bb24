#if SharedLibrary
using MivaFen.Rendering;
#endif
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;
using System;
using MivaFen.Rendering.ColorSpaces;

namespace MivaFen.Render.Mono
{
    internal class SymbolFactory : PdfStripRenderingSurface<byte>
    {
        #region Constructors

        internal SymbolFactory(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal SymbolFactory()
            : this(0, 0, 0, 0)
        {
        }

        internal SymbolFactory(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SymbolFactory(byte[][] bitmap, int x, int y, int width, int height)
            : base(bitmap, x, y, width, height)
        {
            this.type = PdfRenderingSurfaceType.Gray8;
            this.pixelSize = 2;
            if (bitmap == null)
            {
                this.IncreaseCommand(x, y, width, height);
            }
            this.hasAlphaChannel = true;
            this.channelCount = 1;
        }

        #endregion

        #region Methods

        internal override void RemoveFunction(int value)
        {
            CommandService[] row = new DeviceDictionary[value];
            this.rootVersion = row;
            for (int i = 0; i < value; i++)
            {
                this.rootVersion[i] = new DeviceDictionary(this);
            }
        }

        internal override void IncreaseCommand(int x, int y, int width, int height)
        {
            base.IncreaseCommand(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            byte y = (byte)((r + g + b) / 3);

            foreach (var item in this.Bitmap)
            {
                for (int i = 0; i < item.Length; i += this.pixelSize)
                {
                    item[i] = y;
                    item[i + 1] = a;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)((argb >> 16) & 0xFF); //red
            byte g = (byte)((argb >> 8) & 0xFF); //green
            byte b = (byte)(argb & 0xFF); //blue
            byte y = (byte)((r + g + b) / 3);

            for (int i = 0; i < this.Width * this.Height * 2; i += 2)
            {
                foreach (var item in this.Bitmap)
                {
                    for (int j = 0; j < item.Length; j += this.pixelSize)
                    {
                        if (item[j + 1] != 0)
                        {
                            item[j] = y;
                        }
                    }
                }
            }
        }

        internal override void ListOutline()
        {
        }

        internal override bool ReduceAssistant(int width, int height)
        {
            byte[][] bmp = this.Bitmap;

            if (bmp.Length < height)
            {
                return false;
            }

            if (bmp[0].Length < width * this.pixelSize)
            {
                return false;
            }

            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            SymbolFactory surface = new SymbolFactory(x, y, width, height);
            if (copyData == true)
            {
                byte[][] bmp = this.Bitmap;
                byte[][] surfaceBmp = surface.Bitmap;
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(bmp[y - this.Bounds.Y1 + i], (x - this.Bounds.X1) * 2, surfaceBmp[i], 0, width * 2);
                }
            }
            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (var item in this.Bitmap)
            {
                for (int i = 0; i < item.Length; i += 2)
                {
                    item[i + 1] = (byte)((255 + item[i + 1] * alpha) >> 8);
                }
            }
        }

        #endregion
    }
}
