/*
 * Stores an RGB image as one byte array per row, three bytes per pixel with no alpha. The surface
 * can be cleared, copied into an RGBA surface, or written to a stream one row at a time. Rows can
 * be written raw or compressed with Deflate or LZW, and the writers record each row's stream
 * offset and byte count so rows can be located later.
 */
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.Core;
using MivaFen.Render.Xamarin.Android;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>Represents a pdf RGB 888 rendering surface.</summary>
    public class PdfRgbStripRenderingSurface : PdfStripRenderingSurface<byte>
    {
        /// <summary>Initializes a new instance of the <see cref="PdfRgbStripRenderingSurface"/> class.</summary>
        /// <param name="width">The pixel width of surface bitmap.</param>
        /// <param name="height">The pixel height of surface bitmap.</param>
        public PdfRgbStripRenderingSurface(int width, int height) : this(0, 0, width, height)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="PdfRgbStripRenderingSurface"/> class.</summary>
        public PdfRgbStripRenderingSurface() : this(0, 0, 0, 0)
        {
        }

        internal PdfRgbStripRenderingSurface(int x, int y, int width, int height) : this(null, x, y, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfRgbStripRenderingSurface(byte[][] bitmap, int x, int y, int width, int height) : base(bitmap, x, y, width, height)
        {
            // pixelSize must be set before OpenReference so that each row is allocated width*3
            // bytes; a bitmap passed in is used as it is.
            type = PdfRenderingSurfaceType.RgbByte;
            pixelSize = 3;
            if (bitmap == null)
            {
                OpenReference(x, y, width, height);
            }

            hasAlphaChannel = false;
            channelCount = 3;
        }

        internal override void ExtractMethod(int count)
        {
            // Builds count RegistryDesigner helpers, each bound to this surface, in place of the
            // helpers the base class would create.
            activeCancel = new RegistryDesigner[count];
            for (int j = 0; j < count; j++)
            {
                activeCancel[j] = new RegistryDesigner(this);
            }
        }

        internal override void OpenReference(int x, int y, int width, int height)
        {
            base.OpenReference(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Pixels are stored as r, g, b with no alpha byte, so a is not written.
            foreach (byte[] line in Bitmap)
            {
                for (int i = 0; i < line.Length; i += 3)
                {
                    line[i] = r;
                    line[i + 1] = g;
                    line[i + 2] = b;
                }
            }
        }

        internal override void AttachDatabase()
        {
            //do nothing
        }

        internal override bool SearchView(int x, int y)
        {
            byte[][] bitmap = Bitmap;
            return bitmap.Length >= y && !(bitmap[0].Length < x * pixelSize);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The copy is a four-byte-per-pixel RGBA surface, and every copied pixel gets alpha
            // 255. Example: with x=1 and y=2, pixel l=2 of row i is read from source row i+2 at
            // byte 3*(2+1)=9 and written to target byte 4*2=8.
            var surface = new PdfRgbaStripRenderingSurface<byte>(x, y, width, height);
            if (copyData)
            {
                int j = 0, k = 0;
                byte[][] source = Bitmap;
                byte[][] target = surface.Bitmap;
                for (int i = 0; i < height; i++)
                {
                    for (int l = 0; l < width; l++)
                    {
                        k = 3 * (l + x);
                        j = 4 * l;
                        target[i][j] = source[i + y][k];
                        target[i][j + 1] = source[i + y][k + 1];
                        target[i][j + 2] = source[i + y][k + 2];
                        target[i][j + 3] = 255;
                    }
                }
            }
            return surface;
        }

        internal override void SortCommand(Stream stream, int[] lines, int[] length)
        {
            // Writes every row uncompressed and records its stream offset in lines and its byte
            // count in length. Both arrays need at least Height entries, and the offsets are cast
            // to int.
            int bytesPerLine = Bounds.Width * 3;
            int height = Bounds.Height;
            byte[][] bitmap = Bitmap;
            for (int i = 0; i < height; i++)
            {
                lines[i] = (int)stream.Position;
                stream.Write(bitmap[i], 0, bytesPerLine);
                length[i] = bytesPerLine;
            }
        }

        internal override void RegisterTreeNode(Stream stream, TiffCompression compression, int[] lines, int[] length)
        {
            int bytesPerLine = Bounds.Width * 3;
            int height = Bounds.Height;
            byte[][] bitmap = Bitmap;
            long count;
            // Each row is compressed on its own, so every line gets its own offset and length.
            if (compression == TiffCompression.Deflate)
            {
                for (int i = 0; i < height; i++)
                {
                    lines[i] = (int)stream.Position;
                    var sourceLine = new MemoryStream(bitmap[i]);
                    count = Filter.FlateEncode(sourceLine, stream);
                    // The position is set from the byte count that FlateEncode returns, so the
                    // next row starts right after this row's compressed data.
                    stream.Position = lines[i] + count;
                    length[i] = (int)count;
                }
            }
            else
            {
                for (int i = 0; i < height; i++)
                {
                    lines[i] = (int)stream.Position;
                    var sourceLine = new MemoryStream(bitmap[i]);
                    // A new LZW encoder is made for each row, and the row's length is measured
                    // from how far the stream advanced.
                    var lzw = new LzwFilter(new PdfCosDictionary());
                    lzw.Encode(sourceLine, stream);
                    length[i] = (int)(stream.Position - lines[i]);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            byte[][] bitmap = Bitmap;
            // Copies Width*3 bytes of row y, so buffer must have that much room after offset.
            System.Buffer.BlockCopy(bitmap[y], 0, buffer, offset, Bounds.Width * 3);
        }
    }
}
