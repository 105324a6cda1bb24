/*
 * Holds a one-bit-per-pixel black and white image whose rows are padded to whole bytes, together
 * with a binarization filter that defaults to Floyd-Steinberg dithering. The per-pixel and span
 * accessors do nothing here, so within this class the pixels change only through Clear, a resize
 * or DetachSelection. TestDialog writes the packed bytes as they are. CreateCompatibleSurface
 * hands back a separate multichannel surface instead of another one-bit surface.
 */
using System;
using System.IO;
using MivaFen.Render.Win;
using MivaFen.Rendering.Imaging;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfBlackWhiteByteRenderingSurface : PdfByteRenderingSurface
    {
        private PdfBinarizationFilter binarizationFilter;

        // constructor
        public PdfBlackWhiteByteRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        // constructor
        public PdfBlackWhiteByteRenderingSurface()
        {
            PublishPath(0, 0, 0, 0);
        }

        // constructor
        internal PdfBlackWhiteByteRenderingSurface(int x, int y, int width, int height)
        {
            PublishPath(x, y, width, height);
        }
        
        // property
        public PdfBinarizationFilter BinarizationFilter
        {
            get
            {
                return binarizationFilter;
            }
            set
            {
                // Null is rejected, and PublishPath always assigns a filter, so the property never
                // returns null once constructed.
                if (value == null)
                {
                    throw new ArgumentNullException(TeltanexHelper.InsertSolution(1323));
                }
                binarizationFilter = value;
            }
        }

        // method
        internal override void PublishPath(int x, int y, int width, int height)
        {
            hasAlphaChannel = false;
            // Each resize resets the filter to a new Floyd-Steinberg instance, discarding any
            // filter set through BinarizationFilter.
            binarizationFilter = new PdfFloydSteinbergDitheringFilter();
            childManager = width;
            lastId = height;
            // Each row takes (width + 7) / 8 bytes, so width 10 and height 3 give 2 * 3 = 6 bytes.
            bitmap = new byte[(width + 7) / 8 * height];
            channelCount = 1;
            colorSpace = new MivaFen.Graphics.PdfGrayColorSpace();
            type = PdfRenderingSurfaceType.BlackWhiteByte;
            Bounds = new Core.BoundingBox(x, y, x + childManager, y + lastId);
        }

        // method
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // copyData is ignored, so the new surface never receives this surface's pixels.
            return new NChannelRenderingSurface(x, y, width, height, 2);
        }

        // method
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Any nonzero red, green or blue sets every bit, and only pure black clears them all.
            // Alpha is not used.
            byte value = (byte)((r == 0 && b == 0 && g == 0) ? 0x0 : 0xff);

            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = value;
            }
        }

        // method
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // Reports 0 and leaves color untouched.
            return 0;
        }

        // method
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
        }

        // method
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
        }

        // method
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
        }

        // method
        internal override void TestDialog(Stream stream)
        {
            // Writes the whole array, including the padding bits at the end of each row.
            stream.Write(bitmap, 0, bitmap.Length);
        }

        // method
        internal override SolutionInfo NavigateAssistant()
        {
            // No reader is provided for this surface, so callers get null.
            return null;
        }

        // method
        internal override XmlFileConverter FindMethod()
        {
            return new DiskQueue(this);
        }

        // method
        internal override bool BuildAddin(int width, int height)
        {
            // Uses the same padded-row size rule as PublishPath: width 10 and height 3 need 6
            // bytes.
            return (width + 7) / 8 * height <= bitmap.Length;
        }

        // method
        internal override void DetachSelection(object data)
        {
            // Takes the array as the new storage without checking its length against the current
            // size.
            bitmap = (byte[])data;
        }
    }
}
