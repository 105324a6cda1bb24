/*
 * Wraps a PDF image stream (a PdfCosStream dictionary plus its data) and exposes typed properties
 * that read and write entries of that dictionary. Constructors either create an empty stream
 * tagged /Subtype /Image for subclasses to fill, or build one from a System.Drawing Bitmap through
 * ImageStreamBuilder. The static Load methods check the stream's format and pick the matching
 * subclass. Color space, mask, alternates, measure and point data are kept as wrapper objects in
 * fields and copied into the dictionary when set, so their getters return the cached wrapper and
 * do not read the dictionary back. ApplyFilter re-encodes the stream data and puts the new filter
 * name at the front of /Filter.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.LogicalStructure;
using MivaFen.Spatial;
using System.Drawing;
using System.Drawing.Imaging;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the PdfImage
    /// </summary>
    public class PdfImage
    {
        /// <summary>
        /// Holds both the image dictionary and its data. Every dictionary-backed property reads or
        /// writes here, and subclasses fill it through CosImage.
        /// </summary>
        protected PdfCosStream cosImage;

        /// <summary>
        /// Orientation is used only by LogicalWidth and LogicalHeight and is never written into the
        /// dictionary.
        /// </summary>
        PdfImageOrientation orientation;
        protected PdfColorSpace colorSpace;
        PdfImageMask mask;

        PdfAlternateImageCollection alternateImages;
        PdfMeasure measure;
        PdfPointData pdfPointData;

        PdfStructureElement structureElement;

        /// <summary>
        /// Used by subclasses: PdfJpeg2000Image's constructors run this implicitly, so they start
        /// from an empty stream already tagged /Subtype /Image and then fill its data and entries.
        /// </summary>
        internal PdfImage()
            : base()
        {
            cosImage = new PdfCosStream();
            cosImage[PdfNames.Subtype] = PdfNames.Image;
            orientation = PdfImageOrientation.TopLeft;
        }

        /// <summary>
        /// Creates an instance of the PdfImage class from the specified file.
        /// </summary>
        /// <param name="fileName">The bitmap file from which to load the image.</param>
        public PdfImage(string fileName)
            : this(fileName, 0)
        {
        }

        /// <summary>
        /// Creates an instance of the PdfImage class from the specified file.
        /// </summary>
        /// <param name="fileName">The bitmap file from which to load the image.</param>
        /// <param name="frame">The frame to load.</param>
        public PdfImage(string fileName, int frame)
            : base()
        {
            // The Bitmap is disposed as soon as GenerateImageStream returns, so afterwards the
            // image holds only the returned stream.
            using (Bitmap img = new Bitmap(fileName))
            {
                cosImage = ImageStreamBuilder.GenerateImageStream(img, frame);
            }

            orientation = PdfImageOrientation.TopLeft;
        }

        /// <summary>
        /// Creates an instance of the PdfImage class from the specified stream.
        /// </summary>
        /// <param name="stream">The stream containing a bitmap image.</param>
        public PdfImage(Stream stream)
            : this(stream, 0)
        {
        }

        /// <summary>
        /// Creates an instance of the PdfImage class from the specified stream.
        /// </summary>
        /// <param name="stream">The stream containing a bitmap image.</param>
        /// <param name="frame">The frame to load.</param>
        public PdfImage(Stream stream, int frame)
            : base()
        {
            // Only the Bitmap built from the stream is disposed here. The caller's stream is left
            // open and stays the caller's to close.
            using (Bitmap img = new Bitmap(stream))
            {
                cosImage = ImageStreamBuilder.GenerateImageStream(img, frame);
            }

            orientation = PdfImageOrientation.TopLeft;
        }

        /// <summary>
        /// Creates an instance of the PdfImage class from the specified image.
        /// </summary>
        /// <param name="image">A bitmap image to load.</param>
        public PdfImage(Bitmap image)
            : this(image, 0)
        {
        }

        /// <summary>
        /// Creates an instance of the PdfImage class from the specified image.
        /// </summary>
        /// <param name="image">A bitmap image to load.</param>
        /// <param name="frame">The frame to load.</param>
        public PdfImage(Bitmap image, int frame)
            : base()
        {
            // The caller keeps ownership of the Bitmap, which is not disposed here.
            cosImage = ImageStreamBuilder.GenerateImageStream(image, frame);
            orientation = PdfImageOrientation.TopLeft;
        }

        /// <summary>
        /// Assigning a new stream here does not update the cached colorSpace, mask, alternates,
        /// measure or point data fields, so they may no longer match the new dictionary.
        /// </summary>
        internal PdfCosStream CosImage
        {
            get
            {
                return cosImage;
            }
            set
            {
                cosImage = value;
            }
        }

        /// <summary>
        /// Gets/sets the orientation of a PDF image.
        /// </summary>
        public PdfImageOrientation Orientation
        {
            get
            {
                return orientation;
            }
            internal set
            {
                orientation = value;
            }
        }

        /// <summary>
        /// Gets the logical width of a PDF image - its width after applying orientation.
        /// </summary>
        public int LogicalWidth
        {
            get 
            {
                // Orientations that start with Left or Right swap the axes. For example, a 200×100
                // image with RightTop has LogicalWidth 100 and LogicalHeight 200. Any value not
                // listed falls back to the stored Width.
                switch (orientation)
                {
                    case PdfImageOrientation.TopLeft:
                    case PdfImageOrientation.TopRight:
                    case PdfImageOrientation.BottomRight:
                    case PdfImageOrientation.BottomLeft:
                        return Width;
                    case PdfImageOrientation.LeftTop:
                    case PdfImageOrientation.RightTop:
                    case PdfImageOrientation.RightBottom:
                    case PdfImageOrientation.LeftBottom:
                        return Height;
                    default:
                        return Width;

                } 
            }
        }

        /// <summary>
        /// Gets the logical height of a PDF image - its height after applying orientation.
        /// </summary>
        public int LogicalHeight
        {
            get
            {
                // Mirrors LogicalWidth: the Left/Right orientations report Width as the logical
                // height.
                switch (orientation)
                {
                    case PdfImageOrientation.TopLeft:
                    case PdfImageOrientation.TopRight:
                    case PdfImageOrientation.BottomRight:
                    case PdfImageOrientation.BottomLeft:
                        return Height;
                    case PdfImageOrientation.LeftTop:
                    case PdfImageOrientation.RightTop:
                    case PdfImageOrientation.RightBottom:
                    case PdfImageOrientation.LeftBottom:
                        return Width;
                    default:
                        return Height;

                } 
            }
        }

        /// <summary>
        /// Gets the image dictionary.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                // This is the same object as CosImage, typed as a dictionary, so edits made
                // through it show up in every property that reads the dictionary.
                return cosImage;
            }
        }

        /// <summary>
        /// Gets or sets the width, in pixels, of the image.
        /// </summary>
        public virtual int Width
        {
            get
            {
                // Returns 0 when /Width is missing, for example on an image built with the
                // internal constructor before any data is loaded.
                return cosImage.ValueOrDefault(PdfNames.Width, 0);
            }
            set
            {
                
            }
        }

        /// <summary>
        /// Gets or sets the height, in pixels, of the image.
        /// </summary>
        public virtual int Height
        {
            get
            {
                return cosImage.ValueOrDefault(PdfNames.Height, 0);
            }
            set
            {
                
            }
        }

        /// <summary>
        /// Gets or sets a flag determining whether to apply smooth interpolation.
        /// </summary>
        public bool Interpolate
        {
            get
            {
                // Returns false when /Interpolate is missing.
                return cosImage.ValueOrDefault(PdfNames.Interpolate, false);
            }
            set
            {
                cosImage[PdfNames.Interpolate] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets a PdfColorSpace used in the image.
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get
            {
                // Returns only what was assigned through this property. The constructors and
                // PdfJpeg2000Image write /ColorSpace directly into the dictionary, so this stays
                // null until it is set here. PdfStencilMask and PdfSoftMask reject an image whose
                // ColorSpace is still null.
                return colorSpace;
            }
            set
            {
                colorSpace = value;

                // The wrapper and the /ColorSpace entry are updated together. Assigning null
                // writes null under the key.
                if (colorSpace != null)
                {
                    CosImage[PdfNames.ColorSpace] = colorSpace.CosColorSpaceObject;
                }
                else
                {
                    CosImage[PdfNames.ColorSpace] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the bits per pixel.
        /// </summary>
        public int BitsPerComponent
        {
            get
            {
                // Returns 0 when /BitsPerComponent is missing.
                return CosImage.ValueOrDefault(PdfNames.BitsPerComponent, 0);
            }
            set
            {
                // Only 1, 2, 4, 8 and 16 are accepted. Any other value, such as 3, throws before
                // the dictionary is touched.
                switch (value)
                {
                    case 1:
                    case 2:
                    case 4:
                    case 8:
                    case 16:

                        break;

                    default:

                        throw new ArgumentOutOfRangeException("value", "Value must be equal to 1, 2, 4, 8, or 16.");
                }

                CosImage[PdfNames.BitsPerComponent] = new PdfCosNumber(value);
            }
        }

        #region Mask
        /// <summary>
        /// Gets or sets the mask which can be either a PdfStencilMask or a PdfColorMask.
        /// </summary>
        public PdfImageMask Mask
        {
            get
            {
                return mask;
            }
            set
            {

                // Both keys are cleared first, so switching between a soft mask and another mask
                // kind leaves at most one of /Mask and /SMask.
                CosImage[PdfNames.Mask] = null;
                CosImage[PdfNames.SMask] = null;

                mask = value;

                if (mask != null)
                {
                    // RegisterClient gives the PDF form of the mask: an array for PdfColorMask and
                    // a stream for stencil or soft masks. When it returns null, no entry is
                    // written, but the field still keeps the mask.
                    PdfCosObject maskObject = mask.RegisterClient();

                    if (maskObject != null)
                    {
                        // PdfSoftMask derives from PdfStencilMask, so this test must come before
                        // the generic branch. Otherwise a soft mask would be written as /Mask and
                        // flagged ImageMask.
                        if (mask is PdfSoftMask)
                        {
                            CosImage[PdfNames.SMask] = maskObject;
                        }
                        else
                        {
                            // A color mask returns an array, so the cast yields null and the array
                            // is stored unchanged. A stencil stream is forced to ImageMask true
                            // and has its /ColorSpace removed. That stream may be another
                            // PdfImage's own CosImage, which then changes as well.
                            PdfCosStream maskStream = maskObject as PdfCosStream;

                            if (maskStream != null)
                            {
                                maskStream[PdfNames.ImageMask] = new PdfCosBoolean(true);
                                maskStream[PdfNames.ColorSpace] = null;
                            }

                            CosImage[PdfNames.Mask] = maskObject;
                        }
                    }
                }
            }
        }
        #endregion

        #region AlternateImages

        /// <summary>
        /// Gets or sets a collection of alternate images for this image.
        /// </summary>
        public PdfAlternateImageCollection AlternateImages
        {
            get
            {
                return alternateImages;
            }
            set
            {
                // /Alternates holds the collection's own CosArray, so later Add and Remove calls
                // on the collection show up in the dictionary without setting this property again.
                alternateImages = value;

                if (alternateImages == null)
                {
                    CosImage[PdfNames.Alternates] = null;
                }
                else
                {
                    CosImage[PdfNames.Alternates] = alternateImages.CosArray;
                }
            }
        }

        #endregion

        #region Measure

        /// <summary>
        /// Gets or sets the measurement dictionary that specifies the scale and units that apply to the image data.
        /// </summary>
        /// <remarks>PDF 1.6 and higher.</remarks>
        public PdfMeasure Measure
        {
            get
            {
                return measure;
            }
            set
            {
                // Same pattern as ColorSpace: the wrapper is cached and its CosDictionary is
                // placed under /Measure, or null is written.
                measure = value;

                if (measure != null)
                {
                    CosImage[PdfNames.Measure] = measure.CosDictionary;
                }
                else
                {
                    CosImage[PdfNames.Measure] = null;
                }
            }
        }

        #endregion

        #region PtData
        /// <summary>
        /// Gets or sets the point data dictionary containing geospatial data to associate with the image.
        /// </summary>
        /// <remarks>PDF 1.6 and higher.</remarks>
        public PdfPointData PointData
        {
            get
            {
                return pdfPointData;
            }
            set
            {
                // Same pattern for /PtData: the dictionary references the wrapper's CosDictionary,
                // so later edits to that wrapper carry through.
                pdfPointData = value;

                if (pdfPointData != null)
                {
                    CosImage[PdfNames.PtData] = pdfPointData.CosDictionary;
                }
                else
                {
                    CosImage[PdfNames.PtData] = null;
                }
            }
        }
        #endregion

        #region StructureElement

        /// <summary>
        /// Gets or sets the image´s structure element.
        /// </summary>
        public PdfStructureElement StructureElement
        {
            get
            {
                return structureElement;
            }
            set
            {
                // The structure element is only stored here; nothing is written into the image
                // dictionary.
                structureElement = value;
            }
        }

        #endregion

        #region Load
        /// <summary>
        /// Create appropriate instance of PdfImage class from the specified stream.
        /// </summary>
        /// <param name="stream">The stream containing an image.</param>
        /// <returns>An appropriate instance of PdfImage class or null.</returns>
        public static PdfImage Load(Stream stream)
        {
            // The checks run in a fixed order and the first match wins. The result is null when no
            // format matches. IsJpeg2000 reads Length and seeks back, so the stream must support
            // seeking, and detection reads from its current position.
            PdfImage image = null;

            if (PdfGifImage.IsGif(stream))
            {
                // A GIF always loads frame 0 here.
                image = new PdfGifImage(stream, 0);
            }
            else if (PdfJpegImage.IsJpeg(stream))
            {
                image = new PdfJpegImage(stream);
            }
            else if (PdfJpeg2000Image.IsJpeg2000(stream))
            {
                image = new PdfJpeg2000Image(stream);
            }
            else if (PdfPngImage.IsPng(stream))
            {
                image = new PdfPngImage(stream);
            }
            else if (PdfTiffImage.IsTiff(stream))
            {
                image = new PdfTiffImage(stream);
            }
            else if (PdfBmpImage.IsBmp(stream))
            {
                image = new PdfBmpImage(stream);
            }

            return image;
        }

        /// <summary>
        /// Create appropriate instance of PdfImage class from the specified stream.
        /// </summary>
        /// <param name="fileName">The name of file containing an image.</param>
        /// <returns>An appropriate instance of PdfImage class or null.</returns>
        public static PdfImage Load(string fileName)
        {
            // The file is opened read-only and closed once Load(stream) returns.
            using (FileStream stream = File.OpenRead(fileName))
            {
                return Load(stream);
            }
        }

        #endregion

        #region ApplyFilter
        /// <summary>
        /// Applies filter to image.
        /// </summary>
        /// <param name="pdfFilter">The filter type.</param>
        public virtual void ApplyFilter(PdfFilterType pdfFilter)
        {
            PdfCosName filterName = null;

            // Rewinding makes sure the whole data is encoded, wherever earlier reads left the
            // position.
            cosImage.InternalStream.Position = 0;

            switch (pdfFilter)
            {
                case PdfFilterType.FlateDecode:
                    {
                        filterName = PdfNames.FlateDecode;

                        // The encoded result replaces the stream data, so calling this twice
                        // encodes twice and adds the name twice.
                        cosImage.InternalStream = Filter.ApplyFlate(cosImage.InternalStream);

                        break;
                    }
                case PdfFilterType.LZWDecode:
                    {
                        filterName = PdfNames.LZWDecode;

                        // The LZW encoder gets an empty parameter dictionary and writes into a
                        // fresh block stream, which then becomes the image data.
                        LzwFilter filter = new LzwFilter(new PdfCosDictionary());

                        PdfBlockStream outStream = new PdfBlockStream();

                        filter.Encode(cosImage.InternalStream, outStream);

                        cosImage.InternalStream = outStream;

                        break;
                    }
            }

            // /Filter may be an array, a single name, or missing. It is normalized to an array,
            // keeping any existing name as the only element.
            PdfCosArray filter_array = cosImage[PdfNames.Filter] as PdfCosArray;

            if (filter_array == null)
            {
                filter_array = new PdfCosArray();

                PdfCosName filterName2 = cosImage[PdfNames.Filter] as PdfCosName;

                if (filterName2 != null)
                    filter_array.Add(filterName2);

                cosImage[PdfNames.Filter] = filter_array;
            }

            // The newest encoding must be decoded first, and PDF decodes in array order, so the
            // name goes to the front. For example, /DCTDecode followed by FlateDecode gives
            // [/FlateDecode /DCTDecode].
            filter_array.Insert(0, filterName);
        }
        #endregion
    }
}
