/*
 * Base for every PDF image XObject: it owns a PdfCosStream whose dictionary entries back most
 * properties, so reading a property reads an entry and setting one writes it. Format classes build
 * their data in their constructors and often replace the whole stream through ImageStream, then
 * fill Width, Height, ColorSpace and related entries. Load picks the class by probing the stream's
 * signature in a fixed order. ApplyFilter re-encodes the stored data and records the filter in the
 * dictionary's Filter entry. Logical dimensions swap width and height for the Left and Right
 * orientations.
 */
using MivaFen.Graphics;
using MivaFen.Spatial;
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.LogicalStructure;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a PDF image.
    /// </summary>
    public class PdfImage
    {
        /// <summary>
        /// The image stream that receives every entry the properties write. Replacing it through
        /// ImageStream discards the Subtype entry set by the constructor unless the new stream has
        /// one.
        /// </summary>
        protected PdfCosStream cosImage;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="PdfImage"/> class.
        /// </summary>
        internal PdfImage()
        {
            cosImage = new PdfCosStream();
            cosImage[PdfNames.Subtype] = PdfNames.Image;

            // TopLeft is the default until a subclass sets an orientation read from the file.
            orientation = PdfImageOrientation.TopLeft;
        }


        #region INTERNAL MEMBERS

        internal PdfCosStream ImageStream { get => cosImage; set => cosImage = value; }

        #endregion


        #region PUBLIC MEMBERS (Properties)

        private PdfImageOrientation orientation;

        public PdfImageOrientation Orientation { get => orientation; internal set => orientation = value; }


        /// <summary>
        /// Orientations whose names start with Left or Right swap the axes, so a 640 by 480 image
        /// tagged RightTop has a LogicalWidth of 480. Any other enum value falls back to Width.
        /// </summary>
        public int LogicalWidth
        {
            get
            {
                switch (orientation)
                {
                    case PdfImageOrientation.TopRight:
                    case PdfImageOrientation.BottomRight:
                    case PdfImageOrientation.BottomLeft:
                    case PdfImageOrientation.TopLeft:
                        {
                            return Width;
                        }
                    case PdfImageOrientation.LeftTop:
                    case PdfImageOrientation.RightTop:
                    case PdfImageOrientation.RightBottom:
                    case PdfImageOrientation.LeftBottom:
                        {
                            return Height;
                        }
                    default:
                        {
                            return Width;
                        }
                }
            }
        }

        /// <summary>
        /// Mirrors LogicalWidth: the same 640 by 480 RightTop image has a LogicalHeight of 640.
        /// </summary>
        public int LogicalHeight
        {
            get
            {
                switch (orientation)
                {
                    case PdfImageOrientation.TopRight:
                    case PdfImageOrientation.BottomRight:
                    case PdfImageOrientation.BottomLeft:
                    case PdfImageOrientation.TopLeft:
                        {
                            return Height;
                        }
                    case PdfImageOrientation.LeftTop:
                    case PdfImageOrientation.RightTop:
                    case PdfImageOrientation.RightBottom:
                    case PdfImageOrientation.LeftBottom:
                        {
                            return Width;
                        }
                    default:
                        {
                            return Height;
                        }
                }
            }
        }

        /// <summary>
        /// Gets a
        /// <see cref="PdfCosDictionary">PdfCosDictionary</see>
        /// of image.
        /// </summary>
        public PdfCosDictionary CosDictionary => cosImage;


        /// <summary>
        /// Gets the image width in pixels.
        /// </summary>
        public virtual int Width { get => cosImage.HideIcon("/Width", 0); set { } }


        /// <summary>
        /// Gets the image height in pixels.
        /// </summary>
        public virtual int Height { get => cosImage.HideIcon("/Height", 0); set { } }


        /// <summary>
        /// Gets or sets interpolation method for PDF viewer.
        /// </summary>
        public bool Interpolate
        {
            // An absent Interpolate entry reads as false.
            get => cosImage.ProcessDirectory("/Interpolate", false);

            set => cosImage[PdfNames.Interpolate] = new PdfCosBoolean(value);
        }

        protected PdfColorSpace colorSpace;
        /// <summary>
        /// Gets the aliases for the color spaces that can be used in the image
        /// data(unless the image is a mask).
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get => colorSpace;
            set
            {
                // The field and the entry are written together so the getter matches the
                // dictionary, and a null color space writes null to the ColorSpace entry. Some
                // subclasses set the field directly from an entry they have already written,
                // without going through this setter.
                colorSpace = value;

                if (colorSpace != null)
                {
                    ImageStream[PdfNames.ColorSpace] = colorSpace.DisconnectBookmark;
                }
                else
                {
                    ImageStream[PdfNames.ColorSpace] = null;
                }
            }
        }


        /// <summary>
        /// Gets a value indicating the number of bits used to represent each
        /// component. Valid values are 1, 2, 4, 8 and 16. If ImageMask is true,
        /// this entry is optional, and if specified, its value shall be 1.
        /// </summary>
        public int BitsPerComponent
        {
            get => ImageStream.HideIcon("/BitsPerComponent", 0);

            set
            {
                // Any value outside 1, 2, 4, 8 and 16, such as 12, throws and leaves the entry
                // unchanged. The getter returns 0 when the entry is absent.
                switch (value)
                {
                    case 1:
                    case 2:
                    case 4:
                    case 8:
                    case 16:
                        {
                            ImageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(value);
                            return;
                        }
                    default:
                        {
                            throw new ArgumentOutOfRangeException("BitsPerComponent", "BitsPerComponent must be 1, 2, 4, 8 or 16.");
                        }
                }
            }
        }


        private PdfImageMask mask;
        /// <summary>
        /// Gets or sets the
        /// <see cref="PdfImageMask">PdfImageMask</see>
        /// for the image.
        /// </summary>
        public PdfImageMask Mask
        {
            get => mask;
            set
            {
                // Both entries are cleared first so that at most one of Mask and SMask is present
                // afterwards, and assigning null leaves both cleared.
                cosImage[PdfNames.Mask] = null;
                cosImage[PdfNames.SMask] = null;

                mask = value;

                if (mask != null)
                {
                    // If the mask yields no object, the field still holds the mask but neither
                    // entry is written.
                    PdfCosObject inlineCosObject = mask.EnableClient();
                    if (inlineCosObject != null)
                    {
                        // A soft mask is stored under SMask unchanged. Any other mask stream is
                        // marked as a stencil with ImageMask true and has its ColorSpace entry
                        // cleared before it is stored under Mask.
                        if (mask is PdfSoftMask)
                        {
                            cosImage[PdfNames.SMask] = inlineCosObject;
                        }
                        else
                        {
                            PdfCosStream imageMaskStream = inlineCosObject as PdfCosStream;
                            if (imageMaskStream != null)
                            {
                                imageMaskStream[PdfNames.ImageMask] = new PdfCosBoolean(true);
                                imageMaskStream[PdfNames.ColorSpace] = null;
                            }

                            cosImage[PdfNames.Mask] = inlineCosObject;
                        }
                    }
                }
            }
        }


        private PdfAlternateImageCollection alternateImages;
        /// <summary>
        /// Gets or sets a collection of alternate images.
        /// </summary>
        public PdfAlternateImageCollection AlternateImages
        {
            get => alternateImages;
            set
            {
                // The collection's own PdfCosArray goes into the dictionary, and the collection
                // updates that array on every insert, replace, remove and clear.
                alternateImages = value;

                if (alternateImages == null)
                {
                    cosImage[PdfNames.Alternates] = null;
                }
                else
                {
                    cosImage[PdfNames.Alternates] = alternateImages.CosArray;
                }
            }
        }


        private PdfMeasure measure;
        /// <summary>
        /// Gets or sets a measure dictionary for the image.
        /// </summary>
        public PdfMeasure Measure
        {
            get => measure;
            set
            {
                // The field and the Measure entry are set together, and null clears the entry as
                // well as the field.
                measure = value;

                if (measure != null)
                {
                    cosImage[PdfNames.Measure] = measure.Allocate;
                }
                else
                {
                    cosImage[PdfNames.Measure] = null;
                }
            }
        }


        private PdfPointData pointData;
        /// <summary>
        /// Gets or sets a point data dictionary for image.
        /// </summary>
        public PdfPointData PointData
        {
            get => pointData;
            set
            {
                // As with Measure, the PtData entry follows the field and takes UnregisterClient
                // from the point data.
                pointData = value;

                if (pointData != null)
                {
                    cosImage[PdfNames.PtData] = pointData.UnregisterClient;
                }
                else
                {
                    cosImage[PdfNames.PtData] = null;
                }
            }
        }


        private PdfStructureElement structureElement;
        /// <summary>
        /// Gets or sets a structure element that owns image.
        /// </summary>
        public PdfStructureElement StructureElement
        {
            // Held only in this field; the setter writes nothing to the image dictionary.
            get => structureElement;
            set => structureElement = value;
        }

        #endregion


        #region PUBLIC MEMBERS (Methods)

        /// <summary>
        /// Reads the specified
        /// <see cref="Stream">stream</see>
        /// and return a pdf image.
        /// </summary>
        /// <param name="stream">
        /// The
        /// <see cref="Stream">stream</see>
        /// to be read.
        /// </param>
        /// <returns>
        /// A
        /// <see cref="PdfImage">PdfImage</see>
        /// read from the specified stream.
        /// </returns>
        public static PdfImage Load(Stream stream)
        {
            // Probes run in a fixed order (GIF, JPEG, JPEG 2000, PNG, TIFF, then BMP), and the
            // first match builds the image. The GIF, JPEG, JPEG 2000 and BMP probes return the
            // stream to where it was so the next probe reads the same header. The stream must be
            // seekable, and null is returned when no probe matches.
            PdfImage result = null;

            if (PdfGifImage.IsGifImage(stream))
            {
                result = new PdfGifImage(stream, frameIndex: 0);
            }
            else if (PdfJpegImage.IsJpegImage(stream))
            {
                result = new PdfJpegImage(stream);
            }
            else if (PdfJpeg2000Image.IsJpeg2000Image(stream))
            {
                result = new PdfJpeg2000Image(stream);
            }
            else if (PdfPngImage.RebuildAssembly(stream))
            {
                result = new PdfPngImage(stream);
            }
            else if (PdfTiffImage.ShowPlugin(stream))
            {
                result = new PdfTiffImage(stream);
            }
            else if (PdfBmpImage.IsBmpImage(stream))
            {
                result = new PdfBmpImage(stream);
            }

            return result;
        }


        public virtual void ApplyFilter(PdfFilterType pdfFilter)
        {
            PdfCosName nameObj = null;
            // Rewinds the stored data so the encoder reads it from the first byte.
            cosImage.InternalStream.Position = 0;

            switch (pdfFilter)
            {
                case PdfFilterType.FlateDecode:
                    {
                        nameObj = PdfNames.FlateDecode;
                        cosImage.InternalStream = Filter.Allocate(cosImage.InternalStream);
                        break;
                    }
                case PdfFilterType.LZWDecode:
                    {
                        nameObj = PdfNames.LZWDecode;

                        // The LZW output goes into a new PdfBlockStream, which then replaces the
                        // stored data.
                        LzwFilter lzw = new LzwFilter(new PdfCosDictionary());

                        PdfBlockStream encodedStream = new PdfBlockStream();
                        lzw.Encode(cosImage.InternalStream, encodedStream);
                        cosImage.InternalStream = encodedStream;
                        break;
                    }
            }

            // A single Filter name is turned into an array holding it, so the earlier filter is
            // kept alongside the new one.
            PdfCosArray filters = cosImage[PdfNames.Filter] as PdfCosArray;
            if (filters == null)
            {
                filters = new PdfCosArray();

                PdfCosName currentFilter = cosImage[PdfNames.Filter] as PdfCosName;
                if (currentFilter != null)
                {
                    filters.Add(currentFilter);
                }

                cosImage[PdfNames.Filter] = filters;
            }

            // The new filter goes first because a PDF reader applies the listed filters in order
            // when decoding, so the newest encoding must be undone first. For example, a DCTDecode
            // image ends up with Filter [/FlateDecode /DCTDecode] after ApplyFilter(FlateDecode).
            filters.Insert(0, nameObj);
        }
        #endregion
    }
}
