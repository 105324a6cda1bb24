/*
 * Implements a grayscale rendering surface with alpha, stored as one flat byte array of width ×
 * height pixels. Each pixel takes two bytes, gray first and alpha second. IncreaseMemory sizes the
 * array and sets Bounds; handlerMap holds the width and filterInitialized the height. All the
 * pixel operations step through the array in pairs. Colors are turned into gray as the plain
 * average of red, green and blue.
 */
namespace MivaFen.Render.Mono
{
    using System;
    using System.ComponentModel;

    internal class ConditionQueue : MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface
    {
        /// <summary>
        /// Only this constructor sets hasAlphaChannel, after the four-argument constructor has
        /// allocated the pixels.
        /// </summary>
        internal ConditionQueue(int width, int height) : this(0, 0, width, height)
        {
            hasAlphaChannel = true;
        }

        internal ConditionQueue()
        {
            IncreaseMemory(0, 0, 0, 0);
        }

        internal ConditionQueue(int x, int y, int width, int height)
        {
            IncreaseMemory(x, y, width, height);
        }

        /// <summary>
        /// Allocates a new zero-filled buffer every call, and Bounds runs from (x, y) to (x +
        /// width, y + height).
        /// </summary>
        internal override void IncreaseMemory(int x, int y, int width, int height)
        {
            handlerMap = width;
            filterInitialized = height;
            bitmap = new byte[width * height * 2];
            channelCount = 2;
            type = MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.Gray8;
            Bounds = new MivaFen.Rendering.Core.BoundingBox(x, y, x + handlerMap, y + filterInitialized);
        }

        /// <summary>
        /// Builds count ActivityResolver instances, each bound to this surface, in currentId.
        /// </summary>
        internal override void CloseOutline(int count)
        {
            currentId = new ActivityResolver[count];
            for (int i = 0; i < count; i++)
            {
                currentId[i] = new ActivityResolver(this);
            }
        }

        /// <summary>
        /// Recolors only pixels with non-zero alpha and leaves alpha unchanged. For example,
        /// 0xFF3060C0 gives gray (48 + 96 + 192) / 3 = 112.
        /// </summary>
        public override void SetColorForOpaquePixels(int argb)
        {
            byte r, g, b, gray;
            r = (byte)((argb >> 16) & 0xFF);
            g = (byte)((argb >> 8) & 0xFF);
            b = (byte)(argb & 0xFF);
            gray = (byte)((r + g + b) / 3);

            for (int i = 0; i < handlerMap * filterInitialized * 2; i += 2)
            {
                if (bitmap[i + 1] != 0)
                {
                    bitmap[i] = gray;
                }
            }
        }

        internal override void QuoteToolbox()
        {
        }

        /// <summary>
        /// Row offsets are measured from this surface's Bounds origin, so the requested rectangle
        /// must lie inside Bounds or Array.Copy throws. With Bounds at (10, 20), width 100, x = 15
        /// and y = 25, row 0 starts at byte ((5 × 100) + 5) × 2 = 1010.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ConditionQueue surface = new ConditionQueue(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(bitmap, (((y - Bounds.Y1 + i) * handlerMap) + (x - Bounds.X1)) * 2, surface.bitmap, (i * width * 2), width * 2);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            byte gray;

            gray = (byte)((r + g + b) / 3);

            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = gray;
                bitmap[i + 1] = a;
            }
        }

        /// <summary>
        /// Writes the gray and alpha pairs exactly as stored, with no conversion.
        /// </summary>
        internal override void DeployAssembly(System.IO.Stream stream)
        {
            stream.Write(bitmap, 0, handlerMap * filterInitialized * 2);
        }

        /// <summary>
        /// Reports whether the current array can already hold width × height pixels at two bytes
        /// each.
        /// </summary>
        internal override bool TogglePlugin(int width, int height)
        {
            return width * height * 2 <= bitmap.Length;
        }

        /// <summary>
        /// Scales each alpha by alpha / 256 with a +255 bias. For example, 255 × 255 gives 255, 128
        /// × 128 gives 64, and any factor of 0 gives 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i + 1] = (byte)((255 + bitmap[i + 1] * alpha) >> 8);
            }
        }
    }
}
