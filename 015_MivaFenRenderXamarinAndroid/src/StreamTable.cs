using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Internal.Rendering;
#if NETFX_CORE
using Windows.Storage.Streams;
using Windows.Graphics.Imaging;
#else
#endif

namespace MivaFen.Render.Xamarin.Android
{
    internal class StreamTable : PdfStripRenderingSurface<byte>
    {
        internal StreamTable(int width, int height)
            : this(0, 0, width, height) { }

        internal StreamTable() 
            : this(0, 0, 0, 0) {}

        internal StreamTable(int x, int y, int width, int height) 
            : this(null, x, y, width, height) {}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal StreamTable(byte[][] bitmap, int x, int y, int width, int height)
            :
            base(bitmap, x, y, width, height)
        {
            this.type = PdfRenderingSurfaceType.Gray8;
            this.pixelSize = 2;

            if (bitmap == null) this.NavigateDomain(x, y, width, height);
            this.hasAlphaChannel = true;
            this.channelCount = 1;
        }

        internal override void RemoveClient(int count)
        {
            this.previousReason = new DirectoryService[count];
            for (int lineCounter = 0; lineCounter < count; lineCounter++)
            {
                this.previousReason[lineCounter] = new DirectoryService(this);
            }
        }

        internal override void NavigateDomain(int x, int y, int width, int height)
        {
            base.NavigateDomain(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            byte val = (byte)((r + g + b) / 3);
            foreach (var row in this.Bitmap)
            {
                for (int i = 0; i < row.Length; i += this.pixelSize)
                {
                    row[i]     = val;
                    row[i + 1] = a;
                }
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)((argb >> 16) & 0xFF);
            byte g = (byte)((argb >> 8) & 0xFF);
            byte b = (byte)((argb >> 0) & 0xFF);

            byte gray = (byte)((r + g + b) / 3);

            foreach (var row in this.Bitmap)
            {
                for (int i = 0; i < row.Length; i += this.pixelSize)
                {
                    if (row[i + 1] != 0) row[i] = gray;
                }
            }
        }

        internal override void GenerateSymbol()
        {
        }

        internal override bool FreeTreeNode(int width, int height)
        {
            var bmp = this.Bitmap;
            if (bmp.Length < height) return false;
            var row = bmp[0];
            if (row.Length < (width * this.pixelSize)) return false;

            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var compatibleSurface = new StreamTable(x, y, width, height);
            if (copyData == true)
            {
                byte[][] source = this.Bitmap;
                byte[][] target = compatibleSurface.Bitmap;

                for (int yIndex = 0; yIndex < height; yIndex++)
                {
                    Array.Copy(source[y - this.Bounds.Y1 + yIndex], (x - this.Bounds.X1) * 2, target[yIndex], 0, width * 2);
                }
            }
            return compatibleSurface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (var row in this.Bitmap)
            {
                for (int i = 0; i < row.Length; i += 2)
                {
                    row[i + 1] = (byte)((255 + (row[i + 1] * alpha)) >> 8);
                }
            }
        }
    }
}
