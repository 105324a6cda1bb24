/*
 * Holds a single-channel gray mask as a jagged array, one byte array per scan line, and carries
 * out mask operations on it. Extract, Expand, Merge and Union take boxes in page coordinates and
 * turn them into row and column indexes by subtracting each surface's Bounds X1 and Y1. Merge
 * multiplies two masks inside a box, and Union adds them with clamping at 255. Adjust and
 * ApplyTransferFunction rewrite values in place. The stream methods write the rows either raw or
 * compressed one row at a time, and record an offset and a byte count for each row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Core.Filters;
using MivaFen.PdfFunctions;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.MaskOperations;
using MivaFen.Render.Win;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a strip rendering surface that stores a single Gray channel, one array per scan line.
    /// </summary>
    /// <remarks>
    /// PdfGray8StripRenderingSurface represents a drawing surface that stores a Gray channel only. 
    /// It is mainly used for rendering masks.
    /// </remarks>
    /// <remarks>
    /// Underlaying data is not cleared. Client should call <see cref="Clear(byte, byte, byte, byte)"/> after creating this surface.
    /// </remarks>
    public class PdfGray8StripRenderingSurface : PdfStripRenderingSurface<byte>, IMaskRenderingSurface
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the PdfGray8StripRenderingSurface class with supplied surface width and surface height. 
        /// </summary>
        /// <param name="width">Surface width in pixels.</param>
        /// <param name="height">Surface height in pixels.</param>
        public PdfGray8StripRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {

        }

        /// <summary>
        /// Initializes a new instance of the PdfGray8StripRenderingSurface class.
        /// </summary>
        public PdfGray8StripRenderingSurface() 
            : this(0, 0, 0, 0)
        {

        }

        /// <summary>
        /// Passes a null bitmap, so the main constructor allocates new rows.
        /// </summary>
        internal PdfGray8StripRenderingSurface(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {

        }

        /// <summary>
        /// Initializes a new instance of the PdfGray8StripRenderingSurface class with supplied position, surface width and surface height and bitmap data.
        /// </summary>
        /// <param name="bitmap">Existing surface bitmap data. When null, new bitmap data is allocated.</param>
        /// <param name="x">X-coordinate of the upper-left corner of the bitmap relative to the page origin. Coordinate system is left handed with top-left corner as coordinate origin.</param>
        /// <param name="y">Y-coordinate of the upper-left corner of the bitmap relative to the page origin. Coordinate system is left handed with top-left corner as coordinate origin.</param>
        /// <param name="width">Surface width in pixels.</param>
        /// <param name="height">Surface height in pixels.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfGray8StripRenderingSurface(byte[][] bitmap, int x, int y, int width, int height)
            : base(bitmap, x, y, width, height)
        {
            type = PdfRenderingSurfaceType.Gray8;
            pixelSize = 1;
            // A supplied bitmap is used as it is, and only a null one causes allocation through
            // AllocatePartition.
            if (bitmap == null)
            {
                AllocatePartition(x, y, width, height);
            }  
            hasAlphaChannel = false;
            channelCount = 1;
        }


        #endregion

        #region internal methods

        internal override void OpenRegistry(int count)
        {
            // Fills wrapperMap with count new entries, each given this surface, so a count of zero
            // gives an empty array.
            wrapperMap = new ActionToken[count];
            for (int i = 0; i < count; i++)
            {
                wrapperMap[i] = new ActionToken(this);
            }
        }

        internal override void AllocatePartition(int x, int y, int width, int height)
        {
            base.AllocatePartition(x, y, width, height);
        }

        #endregion

        #region PdfRenderingSurface Members


        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {

            // Averages the three components, so (255,0,0) gives 85; a is ignored, and with
            // pixelSize 1 the loop writes every byte of every row.
            byte gray = (byte)((r + g + b) / 3);

            foreach (var line in Bitmap)
            {
                for (int i = 0; i < line.Length; i += pixelSize)
                {
                    line[i] = gray;
                }
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {

        }

        internal override void BatchBuildDatabase()
        { 
        }

        internal override bool IncreaseSelection(int width, int height)
        {
            var bitmap = Bitmap; 
            // Fits when there are at least height rows and row 0 holds width*pixelSize bytes; only
            // row 0 is checked.
            return !(bitmap.Length < height || bitmap[0].Length < width * pixelSize);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            VectorAttribute surface = new VectorAttribute(x, y, width, height);

            if (copyData)
            {
                var bitmap = Bitmap;
                var cloneBitmap = surface.Bitmap;
                for (int i = 0; i < height; i++)
                {
                    // Turns the page y into a row of this surface; the column below is turned into
                    // an index the same way with X1.
                    var line = bitmap[y - Bounds.Y1 + i];
                    var cloneLine = cloneBitmap[i];
                    for (int j = 0; j < width; j++)
                    {
                        // Each source byte goes to the even index 2*j of the new row, and the odd
                        // byte after it is set to 255, so the copy uses two bytes per pixel.
                        cloneLine[2 * j] = line[x - Bounds.X1 + j];
                        cloneLine[2 * j + 1] = 255;
                    }
                }
            }

            return surface;
        }

        internal override void OrderEditor(Stream stream)
        {
            var bitmap = Bitmap;

            int width = Width;
            for (int i = 0; i < Height; i++)
            {
                // Writes Height rows of Width bytes each, one byte per pixel, with no row padding.
                stream.Write(bitmap[i], 0, width);
            }
        }

        #endregion

        #region IMaskRenderingSurface Members

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object MaskBitmap
        {
            get { return Bitmap; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox MaskBounds
        {
            get { return Bounds; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Extract(BoundingBox extractBounds)
        {
            // For identical bounds the same instance is returned, so later writes to the result
            // also change this mask.
            if (extractBounds.X1 == Bounds.X1 && extractBounds.Y1 == Bounds.Y1 && extractBounds.X2 == Bounds.X2 && extractBounds.Y2 == Bounds.Y2)
            {
                return this;
            }

            // The new surface is allocated at the origin, and its Bounds are then replaced with
            // extractBounds so that the caller sees page coordinates.
            PdfGray8StripRenderingSurface result = new PdfGray8StripRenderingSurface(extractBounds.Width, extractBounds.Height);
            result.Bounds = extractBounds;


            int height = extractBounds.Height;
            int width = extractBounds.Width; 
            int baseY = extractBounds.Y1 - Bounds.Y1;
            var basePixels = Bitmap;
            var maskPixels = result.Bitmap; 
            for (int j = 0; j < height; j++)
            {  
                // Source row and column are moved by the difference between the two boxes; for
                // example, with Bounds at (10,20) and extractBounds at (15,22), row j reads source
                // row j+2 from column 5.
                Buffer.BlockCopy(basePixels[j + baseY], extractBounds.X1 - Bounds.X1, maskPixels[j], 0, width); 
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Expand(BoundingBox expandBounds)
        {
            if (expandBounds.X1 == Bounds.X1 && expandBounds.Y1 == Bounds.Y1 && expandBounds.X2 == Bounds.X2 && expandBounds.Y2 == Bounds.Y2)
            {
                return this;
            }

            PdfGray8StripRenderingSurface result = new PdfGray8StripRenderingSurface(expandBounds.Width, expandBounds.Height);
            result.Bounds = expandBounds;
             
            var newPixels = result.Bitmap;
            
            //clear new mask
            for (int j = 0; j < newPixels.Length; j++)
            {
                for (int i = 0; i < newPixels[j].Length; i++)
                {
                    newPixels[j][i] = 255;
                }
            } 

            // After the fill above, the part of the new box that the old mask does not cover stays
            // at 255.
            int width = this.Bounds.Width;
            int height = this.Bounds.Height;
            var oldPixels = Bitmap;

            for (int j = 0; j < height; j++)
            {  
                // expandBounds must contain the current Bounds, otherwise the row index or the
                // column offset goes negative or past the end of the row, and the copy throws.
                Buffer.BlockCopy(oldPixels[j], 0, newPixels[j + Bounds.Y1 - result.Bounds.Y1], Bounds.X1 - result.Bounds.X1, width);
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, BoundingBox mergeBounds)
        {
            // Merging happens on a copy with the same bounds, so this mask is left unchanged and
            // the copy is returned.
            PdfGray8StripRenderingSurface mergedMask = new PdfGray8StripRenderingSurface(Bounds.Width, Bounds.Height);
            mergedMask.Bounds = Bounds;

            var basePixels = Bitmap;
            var mergedPixels = mergedMask.Bitmap;

            for (int j = 0; j < this.Height; j++)
            {
                Buffer.BlockCopy(basePixels[j], 0, mergedPixels[j], 0, Width);
            }

            return Merge(topMask, mergedMask, mergeBounds);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Merge(IMaskRenderingSurface _topMask, IMaskRenderingSurface _mergedMask, BoundingBox mergeBounds)
        {
            // mergedMask is indexed with this surface's offsets, so it must have the same Bounds
            // as this mask; the casts throw if either argument is a different mask type.
            int mergeHeight = mergeBounds.Height;
            int mergeWidth = mergeBounds.Width;

            PdfGray8StripRenderingSurface topMask = (PdfGray8StripRenderingSurface)_topMask;
            PdfGray8StripRenderingSurface mergedMask = (PdfGray8StripRenderingSurface)_mergedMask;

            int baseOffsetX = mergeBounds.X1 - Bounds.X1;
            int baseOffsetY = mergeBounds.Y1 - Bounds.Y1;

            int topOffsetX = mergeBounds.X1 - topMask.Bounds.X1;
            int topOffsetY = mergeBounds.Y1 - topMask.Bounds.Y1;

            int ti;
            int tj;

            int mi;
            int mj;

            var basePixels = Bitmap;
            var topPixels = topMask.Bitmap;
            var mergedPixels = mergedMask.Bitmap;
            //compute color
            for (int j = 0; j < mergeHeight; j++)
            {
                for (int i = 0; i < mergeWidth; i++)
                {
                    ti = j + topOffsetY;
                    tj = i + topOffsetX;

                    mi = j + baseOffsetY;
                    mj = i + baseOffsetX;

                    // A zero in either mask forces 0, and the two checks below treat 255 as
                    // identity, so only mid values need the product.
                    if (basePixels[mi][mj] == 0 || topPixels[ti][tj] == 0)
                    {
                        mergedPixels[mi][mj] = 0;
                        continue;
                    }

                    if (basePixels[mi][mj] == 255)
                    {
                        mergedPixels[mi][mj] = topPixels[ti][tj];
                        continue;
                    }

                    if (topPixels[ti][tj] == 255)
                    {
                        mergedPixels[mi][mj] = basePixels[mi][mj];
                        continue;
                    }   

                    // Approximates base*top/255; for example, 128 and 128 give (255+16384)>>8 =
                    // 64.
                    mergedPixels[mi][mj] = (byte)((255 + (basePixels[mi][mj] * topPixels[ti][tj])) >> 8); 
                }
            }

            return mergedMask;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Union(IMaskRenderingSurface _mask1, IMaskRenderingSurface _mask2)
        {
            PdfGray8StripRenderingSurface mask1 = (PdfGray8StripRenderingSurface)_mask1;
            PdfGray8StripRenderingSurface mask2 = (PdfGray8StripRenderingSurface)_mask2;

            // The union box encloses both masks, and the constructor sets its Bounds; mask2 is
            // copied in first and mask1 is laid over it.
            BoundingBox unionBounds = BoundingBox.Union(mask1.Bounds, mask2.Bounds);

            PdfGray8StripRenderingSurface unionMask = new PdfGray8StripRenderingSurface(unionBounds.X1, unionBounds.Y1, unionBounds.Width, unionBounds.Height);     
            var result = unionMask.Bitmap;

            for (int j = 0; j < mask2.Bounds.Height; j++)
            {
                Buffer.BlockCopy(mask2.Bitmap[j], 0, result[j + mask2.Bounds.Y1 - unionMask.Bounds.Y1], mask2.Bounds.X1 - unionMask.Bounds.X1, mask2.Bounds.Width);
            }

            // Boxes that do not overlap are copied straight in, because no pixel of mask1 can land
            // on mask2's data.
            if (mask1.Bounds.X1 > mask2.Bounds.X2 || mask1.Bounds.X2 < mask2.Bounds.X1 || mask1.Bounds.Y1 > mask2.Bounds.Y2 || mask1.Bounds.Y2 < mask2.Bounds.Y1)
            {
                for (int j = 0; j < mask1.Bounds.Height; j++)
                {
                    Buffer.BlockCopy(mask1.Bitmap[j], 0, result[j + mask1.Bounds.Y1 - unionMask.Bounds.Y1], mask1.Bounds.X1 - unionMask.Bounds.X1, mask1.Bounds.Width);
                }

            } 
            else
            {
                var scan = mask1.Bitmap;
                for (int j = 0; j < mask1.Bounds.Height; j++)
                {
                    for (int i = 0; i < mask1.Bounds.Width; i++)
                    {
                        //full if either is full
                        if (result[j + mask1.Bounds.Y1 - unionMask.Bounds.Y1][mask1.Bounds.X1 - unionMask.Bounds.X1 + i] == 255 || scan[j][i] == 255)
                        {
                            result[j + mask1.Bounds.Y1 - unionMask.Bounds.Y1][mask1.Bounds.X1 - unionMask.Bounds.X1 + i] = 255;
                        }
                        else
                        {
                            //add then
                            int a = result[j + mask1.Bounds.Y1 - unionMask.Bounds.Y1][mask1.Bounds.X1 - unionMask.Bounds.X1 + i] + scan[j][i];

                            if (a > 255)
                            {
                                a = 255;
                            }

                            result[j + mask1.Bounds.Y1 - unionMask.Bounds.Y1][mask1.Bounds.X1 - unionMask.Bounds.X1 + i] = (byte)a;
                        }
                    }
                }
            }

            return unionMask;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetIndexForPixel(int x, int y, int xOrigin, int yOrigin, int width)
        {
            // Each row is its own array, so only the column counts; y, yOrigin and width are
            // ignored.
            return x - xOrigin;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] GetMaskLine(int y, int yOrigin)
        {
            // Returns the row array itself, so writes through it change this mask.
            return Bitmap[y - yOrigin]; 
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Adjust(byte alpha)
        {
            // With alpha 255 the formula gives each value back unchanged, for example
            // (255+200*255)>>8 = 200, so the loop is skipped.
            if(alpha != 255)
            {
                var pixels = Bitmap;
                for (int j = 0; j < Height; j++)
                {
                    for (int i = 0; i < Width; i++)
                    {
                        pixels[j][i] = (byte)((255 + (pixels[j][i] * alpha)) >> 8);
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ApplyTransferFunction(PdfFunction transferFunction)
        {
            // Caches the result for each input byte, so the function runs at most once for each
            // distinct value in the mask.
            Dictionary<byte, byte> precomputed = new Dictionary<byte, byte>();
            byte before;

            double[] input = new double[1];
            double[] output;
            var pixels = Bitmap;
            for (int j = 0; j < Height; j++)
            {
                for (int i = 0; i < Width; i++)
                {
                    if (precomputed.ContainsKey(pixels[j][i]))
                        pixels[j][i] = precomputed[pixels[j][i]];
                    else
                    {
                        before = pixels[j][i];

                        input[0] = pixels[j][i] / 255.0;
                        output = transferFunction.Calculate(input);
                        // Maps 0..255 to 0..1 and back with rounding; for example, an output of
                        // 0.5 gives (byte)(127.5+0.5) = 128.
                        pixels[j][i] = (byte)((output[0] * 255.0) + 0.5);

                        // The key is the value from before the overwrite, so later pixels with
                        // that same original value hit the cache.
                        precomputed[before] = pixels[j][i];
                    }
                }
            }
        }

        #endregion

        #region"PdfRenderingSurface"

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetMaskRenderer()
        {
            return new OutlineSerializer(this);
        }

        internal override void DisposeSymbol(Stream stream, int[] offsets, int[] byteCounts)
        {
            int width = Width;
            var bitmap = Bitmap;
            for (int j = 0; j < Height; j++)
            {
                // The offset of each row is the stream position before it is written, and the byte
                // count is always Width.
                offsets[j] = (int)stream.Position;
                stream.Write(bitmap[j], 0, width);
                byteCounts[j] = width;
            }
        }

        internal override void FindSolution(Stream stream, TiffCompression compression, int[] offsets, int[] byteCounts)
        {
            int height = Bounds.Height;
            var bitmap = Bitmap;
            
            // For this compression code every row is Flate-encoded on its own; the position is
            // then set to offset plus the returned byte count, so the next row starts right after
            // this one.
            if ((int)compression == 32946)
            { 
                for (int j = 0; j < height; j++)
                {
                    offsets[j] = (int)stream.Position;
                    long consumedBytes = Filter.FlateEncode(new MemoryStream(bitmap[j]), stream);
                    stream.Position = offsets[j] + consumedBytes;
                    byteCounts[j] = (int)consumedBytes;
                }
            }
            else
            {
                for (int j = 0; j < height; j++)
                {
                    offsets[j] = (int)stream.Position;
                    var pixelsStream = new MemoryStream(bitmap[j]);
                    // A new LZW filter is created for each row, and the byte count is taken from
                    // how far the stream position moved.
                    new LzwFilter(new PdfCosDictionary()).Encode(pixelsStream, stream);
                    byteCounts[j] = (int)(stream.Position - offsets[j]);        
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        { 
            int width = Bounds.Width;
            // y is a row index within this surface, not a page coordinate; Width bytes are copied
            // and count is ignored.
            Buffer.BlockCopy(Bitmap[y], 0, buffer, offset, width);
        }
        #endregion
    }
}
