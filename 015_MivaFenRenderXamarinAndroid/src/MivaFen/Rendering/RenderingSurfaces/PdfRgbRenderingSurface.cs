using System;
using System.Linq;

using MivaFen.Rendering.RenderingSurfaces; 
using System.IO;
using MivaFen.Core.Filters;
using MivaFen.Rendering.Core;
using MivaFen.Imaging.Tiff;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Core.Cos;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// The RenderingSurface (managed bitmap) that stores 8-bit image data.
    /// </summary>
    public class PdfRgbRenderingSurface : PdfByteRenderingSurface
    {
        #region Constructor        
        
        /// <summary>
        /// Initializes a new instance of the PdfRgbRenderingSurface class.
        /// </summary>
        /// <param name="width">The width of the surface.</param>
        /// <param name="height">The height of the surface.</param>
        public PdfRgbRenderingSurface(int width, int height) 
            : this(0,0,width, height)
        {
            // Redundant with the base default, but it keeps the no-alpha rule explicit for this
            // surface type.
            this.hasAlphaChannel = false;
        }              
        
        /// <summary>
        /// Initializes a new instance of the PdfRgbRenderingSurface class.
        /// </summary>
        public PdfRgbRenderingSurface()
        {
            this.OpenReference(0,0,0,0);
        }

        internal PdfRgbRenderingSurface(int x, int y, int width, int height)
        {
            this.OpenReference(x, y, width, height);
        }

        #endregion

        internal override void OpenReference(int x, int y, int width, int height)
        {
            // Three bytes per pixel with no row padding: a 100x50 surface allocates 15000 bytes.
            // Any previous contents are discarded.
            this.bitmap = new byte[width * height * 3];
            this.channelCount = 3;
            this.type = PdfRenderingSurfaceType.RgbByte;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void ExtractMethod(int count)
        {
            // One VectorConverter per index, each bound to this surface, to be handed out by
            // AttachPartition.
            this.activeCancel = new VectorConverter[count];

            for (int i = 0; i < count; i++)
            {
                this.activeCancel[i] = new VectorConverter(this);
            }
        }

        internal override int EditFunction()
        {
            return this.Bounds.Height * this.Bounds.Width * 3;
        }


        /// <summary>
        /// Creates new rendering surface with the specified width and height on top of the current rendering surface.
        /// </summary>
        /// <param name="x">The X offset.</param>
        /// <param name="y">The Y offset.</param>
        /// <param name="width">the width.</param>
        /// <param name="height">The height.</param>
        /// <param name="copyData">Indicates whether raster data must be copied to new surface.</param>
        /// <returns>Newly created rendering surface.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            //Return an instance of the byte based RGBA surface type so that maximum compatibility is supported for all platforms.
            PdfRgbaByteRenderingSurface newSurface = new PdfRgbaByteRenderingSurface(x, y, width, height);

            if (copyData)
            {
                int destinationIndex = 0;
                int sourceIndex = 0;
                //We need to copy pixels in the specified bounds
                for (int destY = 0; destY < height; destY++)
                {
                    for (int destX = 0; destX < width; destX++)
                    {                        
                        // Source pixels are 3 bytes each and use this surface's full width as the
                        // row stride; the requested region must lie inside the surface.
                        sourceIndex = 3 * ((destY + y) * this.Width + (destX + x));
                        destinationIndex = 4 * (destY * width + destX);
                        newSurface.Bitmap[destinationIndex] = this.bitmap[sourceIndex]; //R
                        newSurface.Bitmap[destinationIndex + 1] = this.bitmap[sourceIndex + 1]; //G
                        newSurface.Bitmap[destinationIndex + 2] = this.bitmap[sourceIndex + 2]; //B
                        // The source has no alpha channel, so every copied pixel is made fully
                        // opaque.
                        newSurface.Bitmap[destinationIndex + 3] = 255; //A
                    }
                }               
            }

            return newSurface;
        }

        /// <summary>
        /// Fills the entire raster with the specified color components.
        /// </summary>
        /// <param name="r">Red component.</param>
        /// <param name="g">Green component.</param>
        /// <param name="b">Blue component.</param>
        /// <param name="a">Alpha component.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)        
        {
            // Alpha is ignored because this layout stores no alpha byte.
            for (int i = 0; i < bitmap.Length; i += 3)
            {
                bitmap[i] = r;//R
                bitmap[i + 1] = g;//G
                bitmap[i + 2] = b;//B        
            }
        }

        internal override void SortContext(Stream stream)
        {
            // Writes only width * height * 3 bytes, so a buffer left larger by AttachAspect has
            // its extra tail left out.
            stream.Write(this.bitmap, 0, this.Width * this.Height * 3);
        }

        internal override bool SearchView(int width, int height)
        {
            // True when the existing buffer can hold the requested size. A larger buffer still
            // counts as fitting, which lets a surface be reused.
            return width * height * 3 <= this.bitmap.Length;
        }

        internal override void AttachAspect(Object data)
        {
            // Replaces the raster without touching Bounds or checking its length; the caller must
            // supply an array matching the current size.
            this.bitmap = (byte[])data;
        }

        internal override void SortCommand(Stream stream, int[] stripOffsets, int[] stripByteCounts)
        {
            int totalBytesInRow = this.Bounds.Width * 3;
            int height = this.Bounds.Height;
            byte[] bitmap = this.Bitmap;
            stream.Write(bitmap, 0, totalBytesInRow * height);
        }

        internal override void RegisterTreeNode(System.IO.Stream stream, TiffCompression compression, int[] stripOffsets, int[] stripByteCounts)
        {
            int totalBytesInRow = this.Bounds.Width * 3;
            int height = this.Bounds.Height;
            byte[] bitmap = this.Bitmap;

            // Any value other than this one falls to the LZW branch, so every non-zip compression
            // is encoded with LZW.
            if ((int)compression == 32946)
            {
                long start = stream.Position;

                var dataStream = new MemoryStream(bitmap);
                long totalBytes = MivaFen.Core.Filters.Filter.FlateEncode(dataStream, stream);

                // Leaves the stream just past the compressed bytes, using the byte count returned
                // by FlateEncode rather than wherever the encoder left the position.
                stream.Position = start + totalBytes;
            }
            else
            {
                // The whole array is encoded, including any tail beyond the current bounds.
                var ms = new MemoryStream(bitmap);
                var lzw = new LzwFilter(new PdfCosDictionary());
                lzw.Encode(ms, stream);
            }
        }

        /// <summary>
        /// Stores the image data of a processed image line in the specified byte array.
        /// </summary>
        /// <param name="y">The index of a processed image line for which to read data.</param>
        /// <param name="buffer">The image data.</param>
        /// <param name="offset">The image data offset.</param>
        /// <param name="count">The amount of bytes to read from the processed image line starting at <paramref name="offset"/> position.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            byte[] byteArray = this.Bitmap;
            int totalBytesInRow = this.Bounds.Width * 3;
            // Rows are tightly packed with no padding, so row y begins at byte y * width * 3. The
            // count argument is ignored: a full row is always written.
            System.Buffer.BlockCopy(byteArray, y * totalBytesInRow, buffer, offset, totalBytesInRow);
        }
    }
}
