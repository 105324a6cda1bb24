/*
 * Wraps a PDF image XObject: its dictionary, its sample data, and properties taken from them, such
 * as size, bit depth, color space, masks and placement on the page. Save writes the samples either
 * as stored or, for JPEG formats after decoding through DecodeDctFilter, as raw bytes, TIFF or
 * PNG. Color spaces those formats do not take directly are converted to RGB pixel by pixel. A
 * second path edits decoded samples in place: SetDrawingColor sets the picked color bytes, and
 * FillImage, FillArea and DrawPixels write them into the first strip of the image stream. All
 * these paths share the image stream, and Save rewinds it after writing.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Imaging.Png;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents an image XObject.
    /// </summary>
    public class PdfVisualImage
    {
        /// <summary>
        /// Image dictionary; Interpolate and SaveToTiff look up the Interpolate, ImageMask and
        /// DecodeParms entries in it.
        /// </summary>
        private PdfCosStream _cosStream;
        private bool _isImageMask;
        private PdfVisualImageFormat _imageFormat;
        private int _width;
        private int _height;
        private double _displayWidth;
        private double _displayHeight;
        private double _dpiX;
        private double _dpiY;
        private string _imageID;
        /// <summary>
        /// Four corners in page space; assigning them through ImageCorners also recomputes the
        /// display width and height.
        /// </summary>
        private PdfPoint[] _imageCorners;
        /// <summary>
        /// Sample data; the drawing methods cast it to PdfImageStream and edit its first strip, and
        /// Save rewinds it after writing.
        /// </summary>
        private PdfStream _imageStream;
        /// <summary>
        /// Soft mask image; SaveToPng uses its samples as alpha only when it matches this image's
        /// width and height and has 8 bits per component.
        /// </summary>
        private PdfVisualImage _mask;
        /// <summary>
        /// Low and high bounds in pairs; SaveToPng reads the first six values as inclusive ranges
        /// for R, G and B.
        /// </summary>
        private int[] _chromaKey;
        private int _bitsPerComponent;
        private PdfColorSpace _colorSpace;
        private byte[] _imagePalette;
        /// <summary>
        /// SetDrawingColor sets these four bytes, giving the drawing color in the image's own
        /// sample layout. For one-channel images R holds the gray level, palette index or 0/255 bit
        /// value. For CMYK images the four bytes hold C, M, Y and K in that order.
        /// </summary>
        private byte _pickedColor_R;
        private byte _pickedColor_G;
        private byte _pickedColor_B;
        private byte _pickedColor_A;

        /// <summary>
        /// Gets the PDF dictionary of this image object.
        /// </summary>
        public PdfCosStream CosStream
        {
            get { return _cosStream; }
            internal set { _cosStream = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this image object is an image mask.
        /// </summary>
        public bool IsImageMask
        {
            get { return _isImageMask; }
            internal set { _isImageMask = value; }
        }

        /// <summary>
        /// Gets a value indicating whether interpolation should be enabled.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool Interpolate
        {
            get
            {
                // Stays false when the Interpolate entry is missing or is not a boolean object.
                bool interpolate = false;
                PdfCosBoolean cosInterpolate = _cosStream[PdfNames.Interpolate] as PdfCosBoolean;

                if (cosInterpolate != null)
                {
                    interpolate = cosInterpolate.Value;
                }

                return interpolate;
            }
        }

        /// <summary>
        /// Gets the format of this visual image object.
        /// </summary>
        public PdfVisualImageFormat ImageFormat 
        { 
            get { return _imageFormat; } 
            internal set { _imageFormat = value; } 
        }

        /// <summary>
        /// Gets the width of this image object.
        /// </summary>
        public int Width
        {
            get { return _width; }
            internal set { _width = value; }
        }

        /// <summary>
        /// Gets the height of this image object.
        /// </summary>
        public int Height
        {
            get { return _height; }
            internal set { _height = value; }
        }

        /// <summary>
        /// Gets the display width of this image object.
        /// </summary>
        public double DisplayWidth
        {
            get { return _displayWidth; }
            internal set { _displayWidth = value; }
        }

        /// <summary>
        /// Gets the display height of this image object.
        /// </summary>
        public double DisplayHeight
        {
            get { return _displayHeight; }
            internal set { _displayHeight = value; }
        }

        /// <summary>
        /// Gets the horizontal resolution of this image object.
        /// </summary>
        public double DpiX
        {
            get { return _dpiX; }
            internal set { _dpiX = value; }
        }

        /// <summary>
        /// Gets the vertical resolution of this image object.
        /// </summary>
        public double DpiY
        {
            get { return _dpiY; }
            internal set { _dpiY = value; }
        }

        /// <summary>
        /// Gets the unique ID of this image object.
        /// </summary>
        public string ImageID
        {
            get { return _imageID; }
            internal set { _imageID = value; }
        }

        /// <summary>
        /// Gets the coordinates of the image object within the containing page. The values are specified in the coordinate space of the page, with the x axis horizontal point and the y axis vertically up. Array contains 4 points arranged in clock-wise order starting at top left corner of image.
        ///<code>[4] array of PdfPoint
        ///[0] - ( 0.0,Height ) = top left corner of image
        ///[1] - ( Width,Height ) = top right corner of image
        ///[2] - ( Width,0.0 ) = bottom right corner of image
        ///[3] - ( 0.0,0.0 ) = bottom left corner of image</code></summary>
        public PdfPoint[] ImageCorners
        {
            get { return _imageCorners; }
            internal set
            {
                // The array needs at least four points, because the display width and height are
                // read from it at once.
                _imageCorners = value;
                // Display width is the Euclidean length of the top edge, from corner 0 to corner
                // 1, so a rotated placement still yields the edge length. For corners (0,100),
                // (200,100), (200,0), (0,0) it is 200.
                _displayWidth = Math.Sqrt((_imageCorners[0].X - _imageCorners[1].X) * (_imageCorners[0].X - _imageCorners[1].X) + (_imageCorners[0].Y - _imageCorners[1].Y) * (_imageCorners[0].Y - _imageCorners[1].Y));
                // Display height is the length of the left edge, from corner 0 to corner 3; for
                // the corners in the example above it is 100.
                _displayHeight = Math.Sqrt((_imageCorners[0].X - _imageCorners[3].X) * (_imageCorners[0].X - _imageCorners[3].X) + (_imageCorners[0].Y - _imageCorners[3].Y) * (_imageCorners[0].Y - _imageCorners[3].Y));
            }

        }

        /// <summary>
        /// Gets the image stream object.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public PdfStream ImageStream
        {
            get { return _imageStream; }
            set { _imageStream = value; }
        }

        /// <summary>
        /// Gets image object mask.
        /// </summary>
        public PdfVisualImage Mask
        {
            get { return _mask; }
            internal set { _mask = value; }
        }

        /// <summary>
        /// Gets chroma key mask. Array contains pairs of values, where each pair represents the range of colors to be masked. Mask is applied if each pixel color value is in range presented by the array.
        /// </summary>
        public int[] ChromaKeyMask
        {
            get { return _chromaKey; }
            internal set { _chromaKey = value; }
        }

        /// <summary>
        /// Gets number of bits required to represent a pixel.
        /// </summary>
        public int BitsPerComponent
        {
            get { return _bitsPerComponent; }
            internal set { _bitsPerComponent = value; }
        }

        /// <summary>
        /// Gets the colorspace of this image object.
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get { return _colorSpace; }
            internal set { _colorSpace = value; }
        }

        /// <summary>
        /// Gets the image palette.
        /// </summary>
        public byte[] Palette
        {
            get { return _imagePalette; }
            internal set { _imagePalette = value; }
        }

        /// <summary>
        /// Creates a new instance of PdfVisualImage class.
        /// </summary>
        internal PdfVisualImage()
        {
            // When all four bytes are zero, FillImage clears the strip instead of filling it.
            _pickedColor_B = _pickedColor_G = _pickedColor_R = _pickedColor_A = 0;
        }

        /// <summary>
        /// Creates a new instance of PdfVisualImage class.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public PdfVisualImage(PdfVisualImage source) : this()
        {
            // Plain assignments, so the dictionary, corner array, color space and chroma key are
            // the same objects in both instances. Only the image stream goes through Clone, and
            // the mask goes through this constructor. The drawing color starts at zero through
            // this().
            _cosStream = source._cosStream;
            _isImageMask = source._isImageMask;
            _imageFormat = source._imageFormat;
            _width = source._width;
            _height = source._height;
            _displayWidth = source._displayWidth;
            _displayHeight = source._displayHeight;
            _dpiX = source._dpiX;
            _dpiY = source._dpiY;
            _imageID = source._imageID;
            _imageCorners = source._imageCorners;
            _imageStream = source._imageStream.Clone();
            _bitsPerComponent = source._bitsPerComponent;
            _colorSpace = source._colorSpace;
            _chromaKey = source._chromaKey;

            if (source._mask != null)
            {
                // The mask is copied recursively, so its image stream goes through Clone as well;
                // a null mask stays null.
                _mask = new PdfVisualImage(source._mask);
            }
        }

        /// <summary>
        /// Saves the image in specified format to an output stream.
        /// </summary>
        public void Save(Stream stream, PdfVisualImageSaveFormat imageSaveFormat)
        {
            // Every save format reads the image stream, so it must be set before Save is called.
            if (_imageStream == null)
            {
                throw new InvalidOperationException("ImageStream property was not initialized.");
            }

            if (imageSaveFormat == PdfVisualImageSaveFormat.Native)
            {
                // Native writes the stream bytes exactly as stored, without decoding.
                _imageStream.WriteTo(stream);
            }
            else
            {
                PdfStream fStream = _imageStream;

                // JPEG and JPEG 2000 images are decoded from the dictionary stream through
                // DecodeDctFilter, and that decoded stream is written instead of the stored one.
                if (_imageFormat == PdfVisualImageFormat.Jpeg || _imageFormat == PdfVisualImageFormat.Jpeg2000)
                {
                    PdfVisualImage decodedImage = PdfImageDecoder.DecodeDctFilter(_cosStream);

                    fStream = decodedImage.ImageStream;
                }

                switch (imageSaveFormat)
                {
                    case PdfVisualImageSaveFormat.Raw:
                        fStream.WriteTo(stream);
                        break;
                    case PdfVisualImageSaveFormat.Tiff:
                    case PdfVisualImageSaveFormat.TiffZipCompressed:
                    case PdfVisualImageSaveFormat.TiffLzwCompressed:
                        // The enum value itself is passed as the TIFF compression argument, so the
                        // three TIFF formats differ only in that number.
                        SaveToTiff(fStream, stream, (int)imageSaveFormat);
                        break;
                    case PdfVisualImageSaveFormat.Png:
                        SaveToPng(fStream, stream);
                        break;
                    default:
                        break;
                }
            }

            // Rewinds the image stream so that a later Save or read starts at the first byte.
            _imageStream.Position = 0;
        }

        //drawing
        internal void SetDrawingColor(PdfColor color)
        {
            // Starts from all-zero bytes. A null color, an unhandled color space or a failed
            // palette lookup therefore leaves a zero drawing color.
            _pickedColor_B = _pickedColor_G = _pickedColor_R = _pickedColor_A = 0;

            PdfColorSpace colorSpace = _colorSpace;

            // An image mask without a color space is treated as one-channel gray.
            if (colorSpace == null && _isImageMask)
            {
                colorSpace = PdfGrayColorSpace.Instance;
            }

            if (color != null && colorSpace != null)
            {
                // Each branch works from the RGB form of the color, except the CMYK branch, which
                // reads the original components.
                PdfRgbColor rgbColor = color.ToRgbColor();
                double[] colors;

                switch (colorSpace.Type)
                {
                    case PdfColorSpaceType.Rgb:
                    case PdfColorSpaceType.CalRgb:

                        _pickedColor_R = rgbColor.R;
                        _pickedColor_G = rgbColor.G;
                        _pickedColor_B = rgbColor.B;

                        break;
                    case PdfColorSpaceType.Gray:
                    case PdfColorSpaceType.CalGray:

                        // The gray level is the integer mean of the three channels; for RGB (30,
                        // 60, 90) it is 60. The sum never exceeds 765, so the result fits a byte.
                        _pickedColor_R = (byte)((rgbColor.R + rgbColor.G + rgbColor.B) / 3);

                        if (_isImageMask)
                        {
                            // For an image mask the level becomes a bit value: a black color (mean
                            // 0) becomes 255, and any other color becomes 0.
                            _pickedColor_R = (byte)(_pickedColor_R == 0 ? 255: 0); 
                        }

                        break;
                    case PdfColorSpaceType.Cmyk:

                        // CMYK bytes are set only from a CMYK color; any other color on a CMYK
                        // image leaves all four bytes zero. Each component in 0..1 is scaled to a
                        // byte with rounding, so 0.5 gives 128.
                        if (color.ColorSpace.Type == PdfColorSpaceType.Cmyk)
                        {
                            PdfCmykColor cmykColor = (PdfCmykColor)color;

                            _pickedColor_R = (byte)(cmykColor.C * 255 + 0.5);
                            _pickedColor_G = (byte)(cmykColor.M * 255 + 0.5);
                            _pickedColor_B = (byte)(cmykColor.Y * 255 + 0.5);
                            _pickedColor_A = (byte)(cmykColor.K * 255 + 0.5);
                            
                        }

                        break;
                    case PdfColorSpaceType.Indexed:

                        colors = new double[1];

                        PdfIndexedColorSpace indexedColorSpace = (PdfIndexedColorSpace)colorSpace;

                        // The palette is read only after Init, the same order SaveToTiff and
                        // SaveToPng keep.
                        indexedColorSpace.Init();

                        // Index widths other than 1 and 8 bits leave the color at zero.
                        switch (_bitsPerComponent)
                        {
                            // With one bit per index, only palette entries 0 and 1 can be drawn.
                            // The color becomes 0 or 255 when it equals one of them, and entry 0
                            // is checked first.
                            case 1:

                                colors[0] = 0;
                                PdfRgbColor c1 = indexedColorSpace.GetColor(colors);

                                colors[0] = 1;
                                PdfRgbColor c2 = indexedColorSpace.GetColor(colors);

                                if (c1.Equals(rgbColor))
                                {
                                    _pickedColor_R = 0;
                                }
                                else if (c2.Equals(rgbColor))
                                {
                                    _pickedColor_R = 255;
                                }

                                break;
                            case 8:

                                // For 8-bit indices the table is scanned as RGB triples, and the
                                // first entry matching all three channels gives the index; if
                                // entry 4 is (255,0,0), red gives 4.
                                byte[] colorTable = indexedColorSpace.RgbColorTable;

                                int entriesCount = colorTable.Length / 3;

                                for (int n = 0; n < entriesCount; n++)
                                {
                                    if (colorTable[n * 3] == rgbColor.R)
                                    {
                                        if (colorTable[n * 3 + 1] == rgbColor.G && colorTable[n * 3 + 2] == rgbColor.B)
                                        {
                                            _pickedColor_R = (byte)n;
                                            break;
                                        }
                                    }
                                }
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Paints the whole first strip with the current drawing color, expecting the image stream
        /// to be a PdfImageStream.
        /// </summary>
        internal void FillImage()
        {
            PdfImageStream imageStream = _imageStream as PdfImageStream;

            byte[] stripe = imageStream.Strips[0];

            // An all-zero drawing color clears the strip in one call, whatever the pixel depth.
            if (_pickedColor_R == 0)
            {
                if (_pickedColor_G == 0 && _pickedColor_B == 0 && _pickedColor_A == 0)
                {
                    Array.Clear(stripe, 0, stripe.Length);
                    return;
                }
            }

            // Bits per pixel as in DrawPixels, so 8-bit RGB gives 24 and 8-bit CMYK gives 32.
            int bits = 1;

            // Image masks and images without a color space are filled as 1 bit per pixel.
            if (!_isImageMask && _colorSpace != null)
            {
                bits = _bitsPerComponent * _colorSpace.ColorComponentCount;
            }

            switch (bits)
            {
                case 1:
                    // At 1 bit per pixel every bit takes the color, so any nonzero R sets whole
                    // bytes to 0xFF.
                    byte val = (byte)(_pickedColor_R == 0 ? 0 : 0xFF);

                    for (int i = 0; i < stripe.Length; i++)
                    {
                        stripe[i] = val;
                    }

                    break;
                case 8:

                    // At 8 bits per pixel each byte is one sample, either a gray level or a
                    // palette index.
                    for (int i = 0; i < stripe.Length; i++)
                    {
                        stripe[i] = _pickedColor_R;
                    }

                    break;
                case 24:

                    byte[] rgb = new byte[] { _pickedColor_R, _pickedColor_G, _pickedColor_B };

                    // Only whole triples are written; if the strip length is not a multiple of 3,
                    // the trailing bytes keep their old values.
                    for (int i = 0; i < stripe.Length / 3; i++)
                    {
                        System.Buffer.BlockCopy(rgb, 0, stripe, 3 * i, 3);
                    }

                    break;
                case 32:

                    byte[] cmyk = new byte[] { _pickedColor_R, _pickedColor_G, _pickedColor_B, _pickedColor_A };

                    // Each 4-byte group gets the C, M, Y and K bytes in the order SetDrawingColor
                    // stored them.
                    for (int i = 0; i < stripe.Length / 4; i++)
                    {
                        System.Buffer.BlockCopy(cmyk, 0, stripe, 4 * i, 4);
                    }

                    break;
                default:
                    // Depths without a case are cleared rather than filled.
                    Array.Clear(stripe, 0, stripe.Length);
                    break;
            }
        }

        internal void FillArea(int startColumn, int startRow, int endColumn, int endRow)
        {
            // Each row from startRow to endRow inclusive gets the same column span; nothing is
            // drawn when startRow exceeds endRow.
            for (int i = startRow; i <= endRow; i++)
            {
                DrawPixels(startColumn, endColumn, i);
            }
        }

        internal void DrawPixels(int startColumn, int endColumn, int row)
        {
            // An end column of -1 draws nothing for the row.
            if (endColumn == -1)
            {
                return;
            }

            // The span may arrive right to left. After the swap, the per-depth writers always walk
            // left to right with both ends inclusive.
            if (endColumn < startColumn)
            {
                int temp = endColumn;
                endColumn = startColumn;
                startColumn = temp;
            }

            int bits = 1;

            if (!_isImageMask && _colorSpace != null)
            {
                // Bits per pixel select the writer: 8-bit gray or indexed gives 8, 8-bit RGB gives
                // 24, and 8-bit CMYK gives 32. Other products, such as 16-bit RGB (48), throw.
                bits = _bitsPerComponent * _colorSpace.ColorComponentCount;
            }

            switch (bits)
            {
                case 1:
                    DrawBitLine(startColumn, endColumn, row);
                    break;
                case 8:
                    DrawByteArea(startColumn, endColumn, row);
                    break;
                case 24:
                    DrawRgbPixels(startColumn, endColumn, row);
                    break;
                case 32:
                    DrawCmykPixels(startColumn, endColumn, row);
                    break;
                default:
                    throw new PdfUnsupportedDataException("PdfImageResource.DrawPixels");
            }
        }

        private void DrawBitLine(int startColumn, int endColumn, int row)
        {
            PdfImageStream bImageStream = _imageStream as PdfImageStream;

            // The span length is inclusive, so columns 3 to 5 give 3 pixels.
            int width = endColumn - startColumn + 1;
            // Bytes per packed row, rounded up; a width of 10 pixels takes 2 bytes, and each row
            // starts on a byte boundary.
            int rows = (_width + 7) / 8;

            // Offset of the byte holding the first pixel. Bits are packed from the most
            // significant bit, so mod is the bit position counted from the left.
            int offset = rows * (row) + startColumn / 8;
            int mod = startColumn % 8;

            byte by = bImageStream.Strips[0][offset];

            // Number of pixels in the first byte: the span length, capped by the bits left after
            // position mod.
            int val = Math.Min(width, 8 - mod);

            int cur = (255 >> mod);

            // The mask keeps bits mod through mod+val-1, counted from the left. For columns 3 to
            // 5, 255>>3 is 0x1F, 255<<2 is 0x3FC, and their AND is 0x1C, binary 00011100.
            cur = cur & (255 << (8 - (mod + val)));

            // A zero color clears the masked bits and any other color sets them; the other pixels
            // in the byte are left unchanged.
            if (_pickedColor_R == 0)
            {
                cur = ~cur;
                by = (byte)(by & cur);
            }
            else
            {
                by = (byte)(by | cur);
            }

            bImageStream.Strips[0][offset] = by;

            offset++;

            width = width - val;

            // Whole bytes between the partial first and last bytes are set to the R byte directly.
            for (; width >= 8; width = width - 8)
            {
                bImageStream.Strips[0][offset] = _pickedColor_R;
                offset++;
            }

            if (width > 0)
            {
                by = bImageStream.Strips[0][offset];

                // The remaining pixels sit at the left of the last byte; for 2 pixels, 255<<6
                // gives 0xC0 once truncated to a byte.
                cur = (255 << (8 - width));

                if (_pickedColor_R == 0)
                {
                    cur = ~cur;
                    by = (byte)(by & cur);
                }
                else
                {
                    by = (byte)(by | cur);
                }

                bImageStream.Strips[0][offset] = by;
            }
        }

        private void DrawByteArea(int startColumn, int endColumn, int row)
        {
            PdfImageStream byImageStream = _imageStream as PdfImageStream;

            // One byte per pixel, with rows packed at exactly _width bytes, so the index is row
            // times width plus column.
            int ix = _width * row + startColumn;

            for (int i = startColumn; i <= endColumn; i++)
            {
                byImageStream.Strips[0][ix++] = _pickedColor_R;
            }
        }

        private void DrawRgbPixels(int startColumn, int endColumn, int row)
        {
            PdfImageStream rgbImageStream = _imageStream as PdfImageStream;

            int length = _width * 3;

            // Each row is _width*3 bytes with no padding; for width 100, row 2 and column 5 the
            // first byte is 600 + 15 = 615.
            int ix = length * row + 3 * startColumn;

            for (int i = startColumn; i <= endColumn; i++)
            {
                rgbImageStream.Strips[0][ix++] = _pickedColor_R;
                rgbImageStream.Strips[0][ix++] = _pickedColor_G;
                rgbImageStream.Strips[0][ix++] = _pickedColor_B;
            }
        }

        private void DrawCmykPixels(int startColumn, int endColumn, int row)
        {
            PdfImageStream cmykImageStream = _imageStream as PdfImageStream;

            int length = _width * 4;

            // Same layout as the RGB writer with four bytes per pixel, holding C, M, Y and K as
            // SetDrawingColor stores them for CMYK images.
            int ix = length * row + 4 * startColumn;

            for (int i = startColumn; i <= endColumn; i++)
            {
                cmykImageStream.Strips[0][ix++] = _pickedColor_R;
                cmykImageStream.Strips[0][ix++] = _pickedColor_G;
                cmykImageStream.Strips[0][ix++] = _pickedColor_B;
                cmykImageStream.Strips[0][ix++] = _pickedColor_A;
            }
        }
        
        private void SaveToTiff(PdfStream fStream, Stream output, int compression)
        {
            // A missing color space counts as gray, and an ICC-based one is judged by its
            // alternate space, for the 1-bit check below only.
            PdfColorSpaceType colorSpaceType = PdfColorSpaceType.Gray;

            if (_colorSpace != null)
            {
                colorSpaceType = _colorSpace.Type;
            }

            if (colorSpaceType == PdfColorSpaceType.IccBased)
            {
                colorSpaceType = ((PdfIccColorSpace)_colorSpace).AlternateColorSpace.Type;
            }

            // One-bit gray data is CCITT-encoded before being wrapped in TIFF.
            if (_bitsPerComponent == 1 && colorSpaceType == PdfColorSpaceType.Gray)
            {
                CcittEncoder encoder = new CcittEncoder(_width, _height, fStream, true);

                PdfStream encodedStream = encoder.Encode();

                encoder = null;

                // TIFF photometric value 1 means zero is black, and 0 means zero is white.
                short photometricInterpretation = 1;

                // If the dictionary has an ImageMask entry, a true value selects 0. Otherwise a
                // true BlackIs1 flag in DecodeParms selects 0, and 1 stays when neither applies.
                if (_cosStream[PdfNames.ImageMask] != null)
                {
                    bool imageMask = _cosStream.FindForm(PdfNames.ImageMask, false);

                    photometricInterpretation = (short)(imageMask ? 0 : 1);
                }
                else
                {
                    PdfCosDictionary drvParms = _cosStream[PdfNames.DecodeParms] as PdfCosDictionary;

                    if (drvParms != null)
                    {
                        bool blackIs1 = drvParms.FindForm(PdfNames.BlackIs1, false);

                        photometricInterpretation = (short)(blackIs1 ? 0 : 1);
                    }
                }

                TiffEncoder tiffEncoder2 = new TiffEncoder(_width, _height, encodedStream);

                tiffEncoder2.BitsPerComponent = _bitsPerComponent;
                tiffEncoder2.PhotometricInterpretation = photometricInterpretation;

                tiffEncoder2.EncodeFrame(output, 3, compression, 0);

                return;
            }

            TiffEncoder tiffEncoder = new TiffEncoder(_width, _height, fStream);

            tiffEncoder.BitsPerComponent = _bitsPerComponent;
            
            // Photometric values follow TIFF: 2 for RGB, 1 for gray, 3 for palette and 5 for
            // separated CMYK. The switch reads the color space's own type, so an ICC-based space
            // goes to the default branch.
            switch (_colorSpace.Type)
            {
                case PdfColorSpaceType.Rgb:
                case PdfColorSpaceType.CalRgb:
                    tiffEncoder.PhotometricInterpretation = 2;
                    break;
                case PdfColorSpaceType.Gray:
                case PdfColorSpaceType.CalGray:
                    tiffEncoder.PhotometricInterpretation = 1;
                    break;
                case PdfColorSpaceType.Indexed:

                    tiffEncoder.PhotometricInterpretation = 3;
                    ((PdfIndexedColorSpace)_colorSpace).Init();
                    // The palette table is read after Init and passed to the encoder for the
                    // photometric-3 image.
                    tiffEncoder.Palette = ((PdfIndexedColorSpace)_colorSpace).RgbColorTable;

                    break;
                case PdfColorSpaceType.Cmyk:
                    tiffEncoder.PhotometricInterpretation = 5;
                    break;
                default: // needed for DeviceN, Separation, CieBased

                    // Other spaces are converted one pixel at a time into 8-bit RGB in a new
                    // stream, which then replaces the encoder input.
                    PdfBlockStream icStream = new PdfBlockStream();
                    byte[] rgbData = new byte[3];
                    byte[] imgColorData = new byte[_colorSpace.ColorComponentCount];

                    double[] colors = new double[_colorSpace.ColorComponentCount];

                    for (int row = 0; row < _height; row++)
                    {
                        for (int col = 0; col < _width; col++)
                        {
                            // Each pixel is read as one byte per component and scaled to 0..1; for
                            // a single-component space a byte of 51 becomes 0.2.
                            int len = fStream.Read(imgColorData, 0, imgColorData.Length);

                            for (int k = 0; k < colors.Length; k++)
                            {
                                colors[k] = imgColorData[k] / 255.0;
                            }
                            _colorSpace.ConvertToRgb(colors, 0, rgbData, 0);

                            icStream.Write(rgbData, 0, 3);
                        }
                    }
                    
                    // The new stream is rewound so the encoder reads it from the start, and
                    // photometric 2 marks it as RGB.
                    icStream.Position = 0;
                    tiffEncoder.Input = icStream;
                    tiffEncoder.PhotometricInterpretation = 2;

                    break;
            }

            tiffEncoder.EncodeFrame(output, 3, compression, 0);
        }

        private void SaveToPng(PdfStream fStream, Stream output)
        {
            // Alpha can come from a soft mask that matches this image's size and has 8-bit
            // samples, or from a chroma key with at least three low/high pairs.
            bool maskInclude = false;

            PdfStream maskImage = null;

            if (_mask != null)
            {
                if (_mask.Width == _width)
                {
                    if (_mask.Height == _height)
                    {
                        if (_mask.BitsPerComponent == 8)
                        {
                            maskImage = _mask._imageStream;
                            // The mask stream is rewound before reading here, and rewound again at
                            // the end of the method.
                            maskImage.Position = 0;
                            maskInclude = true;
                        }
                    }
                }
            }

            if (_chromaKey != null)
            {
                if (_chromaKey.Length >= 6)
                {
                    maskInclude = true;
                }
            }

            PdfColorSpaceType colorSpaceType = PdfColorSpaceType.Gray;

            if (_colorSpace != null)
            {
                colorSpaceType = _colorSpace.Type;
            }

            // ICC-based spaces are routed by the type of their alternate space.
            if (colorSpaceType == PdfColorSpaceType.IccBased)
            {
                colorSpaceType = ((PdfIccColorSpace)_colorSpace).AlternateColorSpace.Type;
            }

            switch (colorSpaceType)
            {
                case PdfColorSpaceType.Rgb:
                case PdfColorSpaceType.CalRgb:
                case PdfColorSpaceType.Gray:
                case PdfColorSpaceType.CalGray:
                case PdfColorSpaceType.Indexed:

                    // Alpha is interleaved only when the space itself is RGB or CalRgb; gray and
                    // indexed images are encoded without it.
                    if (_colorSpace != null & maskInclude)
                    {
                        if (_colorSpace.Type == PdfColorSpaceType.Rgb || _colorSpace.Type == PdfColorSpaceType.CalRgb)
                        {
                            byte[] pixelData = new byte[4];

                            fStream.Position = 0;

                            PdfBlockStream pngStream2 = new PdfBlockStream();

                            for (int i = 0; i < _height * _width; i++)
                            {
                                // Each output pixel takes three color bytes plus one alpha byte,
                                // giving 8-bit RGBA.
                                fStream.Read(pixelData, 0, 3);

                                if (maskImage != null)
                                {
                                    // Soft mask samples take precedence when both a mask and a
                                    // chroma key are present.
                                    pixelData[3] = (byte)maskImage.ReadByte();
                                }
                                else
                                {
                                    byte a = 255;

                                    // A pixel becomes transparent only when all three channels lie
                                    // inside their inclusive ranges. With key
                                    // {250,255,250,255,250,255}, (252,251,255) gets alpha 0 and
                                    // (249,255,255) stays opaque.
                                    if (pixelData[0] >= _chromaKey[0] && pixelData[0] <= _chromaKey[1] && pixelData[1] >= _chromaKey[2] && pixelData[1] <= _chromaKey[3] && pixelData[2] >= _chromaKey[4] && pixelData[2] <= _chromaKey[5])
                                    {
                                        a = 0;
                                    }

                                    pixelData[3] = a;
                                }

                                pngStream2.Write(pixelData, 0, pixelData.Length);
                            }

                            pngStream2.Position = 0;

                            // The RGBA stream replaces the encoder input below.
                            fStream = pngStream2;
                        }
                    }

                    PngEncoder pngEncoder = new PngEncoder(_width, _height, fStream);

                    pngEncoder.BitsPerComponent = _bitsPerComponent;

                    // Without a color space the encoder is told gray; an indexed space also
                    // supplies its palette table, read after Init.
                    if (_colorSpace == null)
                    {
                        pngEncoder.ColorSpaceType = PdfColorSpaceType.Gray;
                    }
                    else
                    {
                        pngEncoder.ColorSpaceType = _colorSpace.Type;

                        if (_colorSpace.Type == PdfColorSpaceType.Indexed)
                        {
                            ((PdfIndexedColorSpace)_colorSpace).Init();
                            pngEncoder.AttachDatabase = ((PdfIndexedColorSpace)_colorSpace).RgbColorTable;
                        }
                    }
                    
                    pngEncoder.Encode(output);

                    break;
                default://needed for DeviceN, Separation, CieBased are converted to RGB

                    PdfBlockStream pngStream = new PdfBlockStream();

                    // Three bytes per pixel, plus one for alpha when a soft mask is present; the
                    // chroma key is not applied in this branch.
                    int strideLength = 3;

                    if (maskImage != null)
                    {
                        strideLength+=1;
                    }

                    byte[] rgbData = new byte[strideLength];
                    byte[] imgColorData = new byte[_colorSpace.ColorComponentCount];
                    double[] colors = new double[_colorSpace.ColorComponentCount];

                    for (int row = 0; row < _height; row++)
                    {
                        for (int col = 0; col < _width; col++)
                        {
                            int len = fStream.Read(imgColorData, 0, imgColorData.Length);

                            for (int k = 0; k < colors.Length; k++)
                            {
                                colors[k] = imgColorData[k] / 255.0;
                            }

                            // ConvertToRgb fills the first three bytes, leaving byte 3 free for
                            // the mask sample.
                            _colorSpace.ConvertToRgb(colors, 0, rgbData, 0);

                            if (maskImage != null)
                            {
                                rgbData[3] = (byte)maskImage.ReadByte();
                            }

                            pngStream.Write(rgbData, 0, rgbData.Length);
                        }
                    }
                    
                    pngStream.Position = 0;

                    PngEncoder pngEncoder2 = new PngEncoder(_width, _height, pngStream);

                    pngEncoder2.BitsPerComponent = _bitsPerComponent;

                    pngEncoder2.Encode(output);

                    break;
            }

            if (maskImage != null)
            {
                // Rewinds the mask stream so a later save of this image reads it from the start.
                maskImage.Position = 0;
            }
        }
    }
}
