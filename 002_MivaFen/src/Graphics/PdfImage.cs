/*
 * Turns raster image data into PDF image XObjects. Each class keeps a COS stream, and its
 * dictionary entries (/Width, /Height, /ColorSpace, /BitsPerComponent, /Mask and others) hold the
 * image's real state, which the properties read and write. PdfImage.Load tests a stream against
 * each format in turn and builds the matching subclass. That subclass's LoadImage fills or
 * replaces ImageStream, then sets the colorSpace field from the stream's /ColorSpace entry. The
 * JPEG and JPEG 2000 classes keep the compressed bytes under a DCTDecode or JPXDecode filter; the
 * BMP, GIF and TIFF classes take a stream their decoder builds. Setters that write dictionary
 * entries only affect the stream in place at the time, so they belong after loading or frame
 * selection.
 */
namespace MivaFen.Graphics
{
    using System;
    using System.IO;
    using Core.Cos;
    using MivaFen.LogicalStructure;
    using MivaFen.Spatial;

    /// <summary>
    /// Base image type. It holds the COS stream that becomes the image XObject, plus wrapper
    /// objects whose COS forms are also written into that stream's dictionary.
    /// </summary>
    public class PdfImage
    {
        /// <summary>
        /// The dictionary written to the PDF. Subclasses often replace it wholesale through
        /// ImageStream, which drops every entry written to the earlier stream.
        /// </summary>
        private PdfCosStream cosStream;
        /// <summary>
        /// Only changed internally, by the JPEG loaders from the decoder's orientation value. It
        /// decides whether LogicalWidth and LogicalHeight swap the stored dimensions.
        /// </summary>
        private PdfImageOrientation orientation;
        /// <summary>
        /// Protected so that subclasses can set it from an existing /ColorSpace entry without going
        /// through the ColorSpace setter, which would rewrite that entry.
        /// </summary>
        protected PdfColorSpace colorSpace;
        /// <summary>
        /// Kept alongside the /Mask or /SMask entry so the getter can return the wrapper object
        /// instead of the raw COS value.
        /// </summary>
        private PdfImageMask mask;
        private PdfAlternateImageCollection alternateImages;
        private PdfMeasure measure;
        private PdfPointData pointData;
        private PdfStructureElement structureElement;

        /// <summary>
        /// Starts with a fresh stream already marked /Subtype /Image and TopLeft orientation.
        /// PdfJpeg2000Image keeps this stream and only swaps its data; the other subclasses replace
        /// it during loading.
        /// </summary>
        internal PdfImage()
        {
            cosStream = new PdfCosStream();
            cosStream[Core.PdfNames.Subtype] = Core.PdfNames.Image;
            orientation = PdfImageOrientation.TopLeft;
        }

        /// <summary>
        /// Replacing the stream does not move the entries written by Mask, Measure, PointData,
        /// AlternateImages or Interpolate. Those wrapper fields keep their values but stop matching
        /// the new dictionary.
        /// </summary>
        internal PdfCosStream ImageStream { get => cosStream; set => cosStream = value; }

        public PdfImageOrientation Orientation
        {
            get => orientation;
            internal set => orientation = value;
        }

        /// <summary>
        /// Width as seen after orientation is applied. The four orientations listed keep the stored
        /// width; any other orientation returns the stored height. Example: Width 300 and Height
        /// 200 with an orientation outside the four gives LogicalWidth 200.
        /// </summary>
        public int LogicalWidth
        {
            get
            {
                if (orientation == PdfImageOrientation.TopLeft || orientation == PdfImageOrientation.TopRight ||
                    orientation == PdfImageOrientation.BottomLeft || orientation == PdfImageOrientation.BottomRight )
                {
                    return Width;
                }
                else
                {
                    return Height;
                }
            }
        }

        /// <summary>
        /// Mirror of LogicalWidth: it gives Height for the four listed orientations and Width for
        /// the rest. The two properties always swap together, so the pair never reports the same
        /// dimension twice.
        /// </summary>
        public int LogicalHeight
        {
            get
            {
                if (orientation == PdfImageOrientation.TopLeft || orientation == PdfImageOrientation.TopRight ||
                    orientation == PdfImageOrientation.BottomLeft || orientation == PdfImageOrientation.BottomRight )
                {
                    return Height;
                }
                else
                {
                    return Width;
                }
            }
        }

        /// <summary>
        /// Exposes the same object as ImageStream, typed as a dictionary, so callers can read or
        /// add entries without reaching the stream data.
        /// </summary>
        public PdfCosDictionary CosDictionary => cosStream;

        /// <summary>
        /// Reads /Width and gives 0 when the entry is missing. The base setter stores nothing; each
        /// subclass overrides it to validate the value and write the entry.
        /// </summary>
        public virtual int Width
        {
            get => cosStream.GetKeyValueAsInteger("/Width", 0);

            set
            {
            }
        }

        /// <summary>
        /// Reads /Height and gives 0 when the entry is missing. As with Width, only the subclass
        /// overrides store a new value.
        /// </summary>
        public virtual int Height
        {
            get => cosStream.GetKeyValueAsInteger("/Height", 0);

            set
            {
            }
        }

        public bool Interpolate
        {
            // Missing /Interpolate reads as false. Setting false still writes an explicit false
            // entry rather than removing the key.
            get => cosStream.GetKeyValueAsBool("/Interpolate", false);

            set => cosStream[Core.PdfNames.Interpolate] = new PdfCosBoolean(value);
        }

        public PdfColorSpace ColorSpace
        {
            get => colorSpace;

            // Keeps the wrapper and the /ColorSpace entry in step. Assigning null removes the
            // entry from the dictionary instead of storing a null object.
            set
            {
                colorSpace = value;
                if (colorSpace != null)
                {
                    ImageStream[Core.PdfNames.ColorSpace] = colorSpace.InternalCosObject;
                }
                else
                {
                    ImageStream[Core.PdfNames.ColorSpace] = null;
                }
            }
        }

        /// <summary>
        /// Reads 0 when /BitsPerComponent is absent. Only 1, 2, 4, 8 and 16 are accepted on write;
        /// any other value throws before the dictionary is touched, so an earlier valid entry
        /// survives.
        /// </summary>
        public int BitsPerComponent
        {
            get => ImageStream.GetKeyValueAsInteger("/BitsPerComponent", 0);

            set
            {
                switch (value)
                {
                    case 1:
                    case 2:
                    case 4:
                    case 8:
                    case 16:
                        ImageStream[Core.PdfNames.BitsPerComponent] = new PdfCosNumber(value);
                        break;

                    default: throw new System.ArgumentOutOfRangeException(nameof(this.BitsPerComponent), "BitsPerComponent must be 1, 2, 4, 8 or 16.");
                }
            }
        }

        public PdfImageMask Mask
        {
            get => mask;

            // Both mask keys are cleared first, so switching between a soft mask and a plain mask
            // never leaves the old kind behind. If GetMaskObject returns null, both keys stay
            // empty even though the mask field still holds the new value.
            set
            {
                cosStream[Core.PdfNames.Mask] = null;
                cosStream[Core.PdfNames.SMask] = null;

                mask = value;
                if (mask != null)
                {
                    PdfCosObject osmask = mask.GetMaskObject();
                    if (osmask != null)
                    {
                        // A soft mask goes under /SMask unchanged. Any other mask goes under
                        // /Mask.
                        if (mask is PdfSoftMask)
                        {
                            cosStream[Core.PdfNames.SMask] = osmask;
                        }
                        else
                        {
                            // When a non-soft mask is a stream, that mask's own dictionary is
                            // edited: it is flagged /ImageMask true and its /ColorSpace is removed
                            // before it is linked.
                            if (osmask is PdfCosStream s)
                            {
                                s[Core.PdfNames.ImageMask] = new PdfCosBoolean(true);
                                s[Core.PdfNames.ColorSpace] = null;
                            }

                            cosStream[Core.PdfNames.Mask] = osmask;
                        }
                    }
                }
            }
        }

        public PdfAlternateImageCollection AlternateImages
        {
            get => alternateImages;

            // Null removes /Alternates. Otherwise the entry points at the collection's own COS
            // array, so later changes made through the collection show up in this dictionary.
            set
            {
                alternateImages = value;
                if (alternateImages == null)
                {
                    cosStream[Core.PdfNames.Alternates] = null;
                }
                else
                {
                    cosStream[Core.PdfNames.Alternates] = alternateImages.CosArray;
                }
            }
        }

        public PdfMeasure Measure
        {
            get => measure;

            // Same pattern as AlternateImages: the field and the /Measure entry are kept together,
            // and null removes the key.
            set
            {
                measure = value;
                if (measure != null)
                {
                    cosStream[Core.PdfNames.Measure] = measure.CosDictionary;
                }
                else
                {
                    cosStream[Core.PdfNames.Measure] = null;
                }
            }
        }

        public PdfPointData PointData
        {
            get => pointData;

            // The /PtData entry follows the wrapper's dictionary, and null removes the key.
            set
            {
                pointData = value;
                if (pointData != null)
                {
                    cosStream[Core.PdfNames.PtData] = pointData.CosDictionary;
                }
                else
                {
                    cosStream[Core.PdfNames.PtData] = null;
                }
            }
        }

        /// <summary>
        /// Only stored here. Unlike the other wrapper properties, it writes nothing into the image
        /// dictionary.
        /// </summary>
        public PdfStructureElement StructureElement { get => structureElement; set => structureElement = value; }

        /// <summary>
        /// Format detection order is GIF, JPEG, JPEG 2000, PNG, TIFF and then BMP, and the first
        /// match wins. Every probe has to leave the stream where it found it for the next probe and
        /// the constructor. Returns null when no format matches, without throwing.
        /// </summary>
        public static PdfImage Load(Stream stream)
        {
            PdfImage image = null;

            if (PdfGifImage.IsGif(stream))
            {
                image = new PdfGifImage(stream);
            }
            else if (PdfJpegImage.IsJpeg(stream))
            {
                image = new PdfJpegImage(stream);
            }
            else if (PdfJpeg2000Image.IsJpeg2000(stream))
            {
                image = new PdfJpeg2000Image(stream);
            }
            else if (PdfPngImage.IsPngStream(stream))
            {
                image = new PdfPngImage(stream);
            }
            else if (PdfTiffImage.IsTiffStream(stream))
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
        /// The file stream is closed as soon as the chosen subclass has been built, so an image
        /// loaded this way must have read all the data it needs during construction.
        /// </summary>
        public static PdfImage Load(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                return PdfImage.Load(stream);
            }
        }
    }

    /// <summary>
    /// BMP image. Decoding is done entirely by the BMP decoder, which produces the finished image
    /// stream.
    /// </summary>
    public class PdfBmpImage : PdfImage
    {
        public PdfBmpImage(Stream stream) => LoadImage(stream);

        public PdfBmpImage(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                LoadImage(stream);
            }
        }

        /// <summary>
        /// The decoder's stream replaces the base one. colorSpace is then rebuilt from whatever
        /// /ColorSpace entry that stream carries.
        /// </summary>
        internal void LoadImage(Stream stream)
        {
            NetCore.BmpImage decoder = new NetCore.BmpImage();
            decoder.Load(stream);
            ImageStream = decoder.CreateImageStream();

            colorSpace = PdfColorSpace.CreateFromCosColorSpace(ImageStream[Core.PdfNames.ColorSpace]);
        }

        /// <summary>
        /// Unlike the base class, assigning a width here writes /Width, and zero or negative values
        /// throw.
        /// </summary>
        public override int Width
        {
            get => ImageStream.GetKeyValueAsInteger("/Width", 0);

            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(Width), "Width cannot be less than or equal to zero.");
                }

                ImageStream[Core.PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        public override int Height
        {
            get => ImageStream.GetKeyValueAsInteger("/Height", 0);

            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(Height), "Height cannot be less than or equal to zero.");
                }

                ImageStream[Core.PdfNames.Height] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Reads the first two bytes and seeks back by two so Load can hand the same position on to
        /// the next probe or to the constructor.
        /// </summary>
        internal static bool IsBmp(Stream stream)
        {
            byte[] headerBytes = new byte[2];
            int readBytes = stream.Read(headerBytes, 0, 2);
            long seekResult = stream.Seek(-2, SeekOrigin.Current);

            return headerBytes[0] == 0x42 && headerBytes[1] == 0x4D; // BM
        }
    }

    /// <summary>
    /// GIF image that can hold several frames. The decoder is kept after loading so ActiveFrame can
    /// rebuild ImageStream from another frame later.
    /// </summary>
    public class PdfGifImage : PdfImage
    {
        private Imaging.Gif.GifDecoder gifDecoder;
        /// <summary>
        /// Frame count taken from the decoder when loading, so FrameCount does not need the decoder
        /// again.
        /// </summary>
        private int frameCount;
        private int activeFrame;

        public PdfGifImage(Stream stream) : this(stream, 0)
        {
        }

        /// <summary>
        /// The frame index is not checked here; ActiveFrame clamps it into the available range.
        /// </summary>
        public PdfGifImage(Stream stream, int frameIndex)
        {
            LoadImage(stream, frameIndex);
        }

        public PdfGifImage(string fileName) : this(fileName, 0)
        {
        }

        public PdfGifImage(string fileName, int frameIndex)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                LoadImage(stream, frameIndex);
            }
        }

        /// <summary>
        /// activeFrame is set to -1 before the property assignment so that the inequality check in
        /// ActiveFrame always passes. Otherwise a request for frame 0 would match the field's
        /// default of 0 and no stream would be built.
        /// </summary>
        internal void LoadImage(Stream stream, int frameIndex)
        {
            gifDecoder = new Imaging.Gif.GifDecoder();
            gifDecoder.Decode(stream);

            frameCount = gifDecoder.Images.Count;
            activeFrame = -1;
            ActiveFrame = frameIndex;
        }

        public int FrameCount => frameCount;

        public int ActiveFrame
        {
            get => activeFrame;

            // The comparison uses the requested value before clamping. Example: with 3 frames,
            // setting 7 clamps to 2 and setting -5 clamps to 0. Setting 7 again while on frame 2
            // still differs from 2, so the frame's stream is rebuilt.
            set
            {
                if (value != activeFrame)
                {
                    activeFrame = value;

                    if (activeFrame > gifDecoder.Images.Count - 1)
                    {
                        activeFrame = gifDecoder.Images.Count - 1;
                    }

                    if (activeFrame < 0)
                    {
                        activeFrame = 0;
                    }

                    NetCore.GifImage blockDecoder = gifDecoder.Images[activeFrame];
                    int w = blockDecoder.Width;
                    int h = blockDecoder.Height;
                    // A frame with a zero width or height is rejected before any image stream is
                    // built, and the previous stream stays in place.
                    if (w * h == 0)
                    {
                        throw new Imaging.Gif.GifDecodeException("Invalid GIF image, width or height is zero.");
                    }

                    // Each frame change puts in a new stream. Entries written to the previous
                    // stream, such as a mask or /Interpolate, are not carried over.
                    ImageStream = blockDecoder.CreateImageStream(false);
                    colorSpace = PdfColorSpace.CreateFromCosColorSpace(ImageStream[Core.PdfNames.ColorSpace]);
                }
            }
        }

        public override int Width
        {
            get => ImageStream.GetKeyValueAsInteger("/Width", 0);

            set
            {
                if (value <= 0)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(Width), "Width cannot be less than or equal to zero.");
                }

                ImageStream[Core.PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        public override int Height
        {
            get => ImageStream.GetKeyValueAsInteger("/Height", 0);

            set
            {
                if (value <= 0)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(Height), "Height cannot be less than or equal to zero.");
                }

                ImageStream[Core.PdfNames.Height] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Saves and restores Position around the decoder's signature check, so the stream is not
        /// moved for the later probes.
        /// </summary>
        internal static bool IsGif(Stream stream)
        {
            long position = stream.Position;
            bool isGif = Imaging.Gif.GifDecoder.IsGifFile(stream);
            stream.Position = position;
            return isGif;
        }
    }

    /// <summary>
    /// JPEG 2000 image. The compressed bytes are kept as they are under a JPXDecode filter, and the
    /// decoder is only used to read the dimensions and component count.
    /// </summary>
    public class PdfJpeg2000Image : PdfImage
    {
        public PdfJpeg2000Image(Stream stream) => LoadImage(stream);

        /// <summary>
        /// Keeps the stream made by the base constructor, so /Subtype /Image is already present,
        /// and only replaces its data.
        /// </summary>
        private void LoadImage(Stream stream)
        {
            byte[] buffer = new byte[64 * 1024];

            // Copies the whole input into a block stream in 64 KiB chunks until Read returns 0.
            // The copy is then rewound so the decoder starts at the first byte.
            ImageStream.InternalStream = new Core.PdfBlockStream();
            int readedBytes = stream.Read(buffer, 0, buffer.Length);
            while (readedBytes > 0)
            {
                ImageStream.InternalStream.Write(buffer, 0, readedBytes);
                readedBytes = stream.Read(buffer, 0, buffer.Length);
            }

            ImageStream.InternalStream.Position = 0;

            NetCore.AddinConverter decoder = new NetCore.AddinConverter();

            int width = 0;
            int height = 0;
            int components = 3;
            try
            {
                // Any exception from the decoder is swallowed. The image is then written with
                // width and height 0 and three components, which gives a DeviceRGB color space.
                decoder.ReducePage(ImageStream.InternalStream, out width, out height, out components);
            }
            catch
            {
            }

            // Rewound again after the decoder has read from the stream, so the data written out
            // starts at the beginning.
            ImageStream.InternalStream.Position = 0;

            ImageStream[Core.PdfNames.Filter] = Core.PdfNames.JPXDecode;

            // These entries are written directly rather than through the Width and Height setters,
            // so a zero from the decoder is stored instead of throwing.
            ImageStream[Core.PdfNames.Width] = new PdfCosNumber(width);
            ImageStream[Core.PdfNames.Height] = new PdfCosNumber(height);
            ImageStream[Core.PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            // Only 1, 3 or 4 components set /ColorSpace. With any other count the entry is not set
            // here, and colorSpace is built from whatever value the stream already holds under
            // that key.
            if (components == 1)
            {
                ImageStream[Core.PdfNames.ColorSpace] = Core.PdfNames.DeviceGray;
            }
            else if (components == 3)
            {
                ImageStream[Core.PdfNames.ColorSpace] = Core.PdfNames.DeviceRGB;
            }
            else if (components == 4)
            {
                ImageStream[Core.PdfNames.ColorSpace] = Core.PdfNames.DeviceCMYK;
            }

            colorSpace = PdfColorSpace.CreateFromCosColorSpace(ImageStream[Core.PdfNames.ColorSpace]);
        }

        public override int Width
        {
            get => ImageStream.GetKeyValueAsInteger("/Width", 0);

            set
            {
                if (value <= 0)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(Width), "Width cannot be less than or equal to zero.");
                }

                ImageStream[Core.PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        public override int Height
        {
            get => ImageStream.GetKeyValueAsInteger("/Height", 0);

            set
            {
                if (value <= 0)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(Height), "Height cannot be less than or equal to zero.");
                }

                ImageStream[Core.PdfNames.Height] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Streams of 8 bytes or fewer are never treated as JPEG 2000. Otherwise eight bytes are
        /// read and the stream seeks back by eight, and only bytes 4 to 7 are compared with fixed
        /// values.
        /// </summary>
        internal static bool IsJpeg2000(Stream stream)
        {
            bool isJ2K = false;

            if (stream.Length > 8)
            {
                byte[] header = new byte[8];

                stream.Read(header, 0, 8);

                long seekResult = stream.Seek(-8, SeekOrigin.Current);

                isJ2K = header[4] == 0x6A && header[5] == 0x50 &&
                    (header[6] == 0x32 || header[6] == 0x20) && header[7] == 0x20;
            }

            return isJ2K;
        }
    }

    /// <summary>
    /// Baseline JPEG image. The compressed data is kept under DCTDecode and the decoder is only
    /// used to read the header.
    /// </summary>
    public class PdfJpegImage : PdfImage
    {
        public PdfJpegImage(Stream stream) => LoadImage(stream);

        private void LoadImage(Stream stream)
        {
            // Builds a new stream instead of keeping the base one, so /Subtype has to be set again
            // here.
            ImageStream = new PdfCosStream();

            ImageStream[Core.PdfNames.Subtype] = Core.PdfNames.Image;

            // A PdfBlockStream is adopted as it is and not copied, so the image shares the
            // caller's stream object. Other streams are copied in 64 KiB chunks and then rewound.
            if (stream is Core.PdfBlockStream bs)
            {
                ImageStream.InternalStream = bs;
            }
            else
            {
                byte[] buffer = new byte[64 * 1024];

                ImageStream.InternalStream = new Core.PdfBlockStream();
                int readedBytes = stream.Read(buffer, 0, buffer.Length);
                while (readedBytes > 0)
                {
                    ImageStream.InternalStream.Write(buffer, 0, readedBytes);
                    readedBytes = stream.Read(buffer, 0, buffer.Length);
                }

                ImageStream.InternalStream.Position = 0;
            }

            ImageStream[Core.PdfNames.Filter] = Core.PdfNames.DCTDecode;

            NetCore.JpegDecoder decoder = new NetCore.JpegDecoder(ImageStream.InternalStream);
            // An input with no readable scan header throws instead of producing an image.
            if (!decoder.ReadToNextScan())
            {
                throw new Core.Filters.JpegDecodeException("Invalid JPEG image");
            }

            // The /Decode array holds one min/max pair per component. When the decoder's
            // HasAdobeMarker flag is set and there are 4 components, each pair becomes 1 0, which
            // inverts every component. For 4 components that gives [1 0 1 0 1 0 1 0], and for 3
            // components it gives [0 1 0 1 0 1].
            int dmin = 0;
            int dmax = 1;
            if (decoder.HasAdobeMarker)
            {
                if (decoder.ComponentCount == 4)
                {
                    dmin = 1;
                    dmax = 0;
                }
            }

            PdfCosArray decodeArray = new PdfCosArray();
            for (int i = 0; i < decoder.ComponentCount; i++)
            {
                decodeArray.Add(new PdfCosNumber(dmin));
                decodeArray.Add(new PdfCosNumber(dmax));
            }

            ImageStream[Core.PdfNames.Decode] = decodeArray;
            // The order matters: the Width and Height setters below throw on values of zero or
            // less, so a decoded zero dimension fails here, after /Filter and /Decode have already
            // been written.
            Orientation = (PdfImageOrientation)decoder.Orientation;
            Width = decoder.Width;
            Height = decoder.Height;
            ImageStream[Core.PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            // The ColorSpace property is used instead of the field, so /ColorSpace is written to
            // the dictionary. Component counts other than 1, 3 or 4 leave it unset.
            if (decoder.ComponentCount == 1)
            {
                ColorSpace = new PdfGrayColorSpace();
            }
            else if (decoder.ComponentCount == 3)
            {
                ColorSpace = new PdfRgbColorSpace();
            }
            else if (decoder.ComponentCount == 4)
            {
                ColorSpace = new PdfCmykColorSpace();
            }
        }

        public override int Width
        {
            get => ImageStream.GetKeyValueAsInteger("/Width", 0);

            set
            {
                if (value <= 0)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(Width), "Width cannot be less than or equal to zero.");
                }

                ImageStream[Core.PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        public override int Height
        {
            get => ImageStream.GetKeyValueAsInteger("/Height", 0);

            set
            {
                if (value <= 0)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(Height), "Height cannot be less than or equal to zero.");
                }

                ImageStream[Core.PdfNames.Height] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Runs the JPEG decoder up to the first scan as the format test, then restores the saved
        /// Position so the next probe or the constructor starts at the same place.
        /// </summary>
        internal static bool IsJpeg(Stream stream)
        {
            long position = stream.Position;
            NetCore.JpegDecoder decoder = new NetCore.JpegDecoder(stream);
            bool isJpeg = decoder.ReadToNextScan();
            stream.Position = position;

            return isJpeg;
        }
    }

    /// <summary>
    /// JPEG image that does not copy the data. It wraps the caller's stream in a stream view, and
    /// the view's writeContent callback is routed to WriteViewData.
    /// </summary>
    public class PdfXLJpegImage : PdfImage
    {
        public PdfXLJpegImage(Stream stream) : this(stream, false)
        {
        }

        /// <summary>
        /// A null stream is rejected before anything is built. disposeStream is passed to the view
        /// along with the stream.
        /// </summary>
        public PdfXLJpegImage(Stream stream, bool disposeStream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            LoadImage(stream, disposeStream);
        }

        private void LoadImage(Stream stream, bool disposeStream)
        {
            // The starting position is saved first because the decoder moves the caller's stream
            // while reading the header. It is restored afterwards so the stream is back where it
            // started.
            long position = stream.Position;
            NetCore.PdfCosStreamView view = new NetCore.PdfCosStreamView(stream, disposeStream);
            view.writeContent += new NetCore.StreamContentWriter(WriteViewData);
            // The view becomes the image stream, so the dictionary entries below are written onto
            // the view object.
            ImageStream = view;

            ImageStream[Core.PdfNames.Subtype] = Core.PdfNames.Image;
            ImageStream[Core.PdfNames.Filter] = Core.PdfNames.DCTDecode;

            NetCore.JpegDecoder decoder = new NetCore.JpegDecoder(stream);
            decoder.ReadToNextScan();
            stream.Position = position;

            // Builds /Decode the same way as PdfJpegImage: one pair per component, inverted only
            // for four-component images with an Adobe marker.
            int dmin = 0;
            int dmax = 1;
            if (decoder.HasAdobeMarker)
            {
                if (decoder.ComponentCount == 4)
                {
                    dmin = 1;
                    dmax = 0;
                }
            }

            PdfCosArray decodeArray = new PdfCosArray();
            for (int i = 0; i < decoder.ComponentCount; i++)
            {
                decodeArray.Add(new PdfCosNumber(dmin));
                decodeArray.Add(new PdfCosNumber(dmax));
            }

            ImageStream[Core.PdfNames.Decode] = decodeArray;
            Orientation = (PdfImageOrientation)decoder.Orientation;
            // These go through the validating setters, so a decoded zero width or height throws
            // here.
            Width = decoder.Width;
            Height = decoder.Height;
            ImageStream[Core.PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            // Sets the color space through the property so the /ColorSpace entry is written.
            // Component counts other than 1, 3 or 4 leave it unset.
            if (decoder.ComponentCount == 1)
            {
                ColorSpace = new PdfGrayColorSpace();
            }
            else if (decoder.ComponentCount == 3)
            {
                ColorSpace = new PdfRgbColorSpace();
            }
            else if (decoder.ComponentCount == 4)
            {
                ColorSpace = new PdfCmykColorSpace();
            }
        }

        public override int Width
        {
            get => ImageStream.GetKeyValueAsInteger("/Width", 0);

            set
            {
                if (value <= 0)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(Width), "Width cannot be less than or equal to zero.");
                }

                ImageStream[Core.PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        public override int Height
        {
            get => ImageStream.GetKeyValueAsInteger("/Height", 0);

            set
            {
                if (value <= 0)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(Height), "Height cannot be less than or equal to zero.");
                }

                ImageStream[Core.PdfNames.Height] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Handler for the view's writeContent callback. It passes the destination stream, the
        /// context's stream and the position, cast to int, to the context's security handler.
        /// </summary>
        private void WriteViewData(Stream stream, NetCore.SaveContext viewTree, long position)
        {
            viewTree.SecurityHandler.EncryptStream(stream, viewTree.Stream, (int)position, 0);
        }
    }

    /// <summary>
    /// TIFF image that takes its stream from one frame's page decoder. The directory reader is kept
    /// so the source resolutions can be read from the active frame.
    /// </summary>
    public class PdfXLTiffImage : PdfImage
    {
        private NetCore.TiffDirectoryReader tiffReader;
        private int activeFrame;
        private int frameCount;

        public PdfXLTiffImage(Stream stream) : this(stream, 0)
        {
        }

        public PdfXLTiffImage(Stream stream, bool disposeStream) : this(stream, 0, disposeStream)
        {
        }

        public PdfXLTiffImage(Stream stream, int frameIndex) : this(stream, frameIndex, false)
        {
        }

        /// <summary>
        /// All the shorter constructors end here. Their defaults are frame 0 and not disposing the
        /// stream.
        /// </summary>
        public PdfXLTiffImage(Stream stream, int frameIndex, bool disposeStream) => LoadImage(stream, frameIndex, disposeStream);

        private void LoadImage(Stream stream, int frameIndex, bool disposeStream)
        {
            // Reads the TIFF directory structure first. The frame count and every frame decoder
            // come from this reader.
            tiffReader = new NetCore.TiffDirectoryReader();
            tiffReader.Read(stream, 0, false, true);

            frameCount = tiffReader.Frames.Count;

            LoadFrame(frameIndex, disposeStream);
        }

        public int FrameCount => frameCount;

        public override int Width
        {
            get => ImageStream.GetKeyValueAsInteger("/Width", 0);

            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(Width), "Width cannot be less than or equal to zero.");
                }

                ImageStream[Core.PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        public override int Height
        {
            get => ImageStream.GetKeyValueAsInteger("/Height", 0);

            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(Height), "Height cannot be less than or equal to zero.");
                }

                ImageStream[Core.PdfNames.Height] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Read from the active frame's decoder on every call, so the value follows whichever frame
        /// LoadFrame chose.
        /// </summary>
        public double SourceXResolution => tiffReader.Frames[activeFrame].HorizontalResolution;

        public double SourceYResolution => tiffReader.Frames[activeFrame].VerticalResolution;

        /// <summary>
        /// Clamps the index into the available frames before using it. Example: with 2 frames, 5
        /// becomes 1 and -3 becomes 0, and activeFrame records the clamped value.
        /// </summary>
        private void LoadFrame(int frameIndex, bool disposeStream)
        {
            if (frameIndex > tiffReader.Frames.Count - 1)
            {
                frameIndex = tiffReader.Frames.Count - 1;
            }

            if (frameIndex < 0)
            {
                frameIndex = 0;
            }

            activeFrame = frameIndex;

            NetCore.TiffPageDecoder decoder = tiffReader.Frames[frameIndex];

            // Old-style JPEG, JPEG and PackBits compression are refused before any decoding
            // work is done.
            if (decoder.Tags.ContainsKey(NetCore.TiffTag.Compression))
            {
                NetCore.TiffCompressionCode compression = (NetCore.TiffCompressionCode)decoder.Tags[NetCore.TiffTag.Compression].Value;
                if (compression == NetCore.TiffCompressionCode.OJpeg || compression == NetCore.TiffCompressionCode.Jpeg || compression == NetCore.TiffCompressionCode.PackBits)
                {
                    throw new Imaging.Tiff.TiffDecodeException("Unsupported compression mode in TIFF image.");
                }
            }

            // A zero width or height is rejected before the frame's stream is loaded.
            int width = decoder.ImageWidth;
            int height = decoder.ImageHeight;
            if (width * height == 0)
            {
                throw new Imaging.Tiff.TiffDecodeException("Invalid TIFF image, width or height is zero.");
            }

            // disposeStream is passed to the frame decoder's LoadStreamObject. colorSpace is then
            // rebuilt from the /ColorSpace entry of the stream it returns.
            ImageStream = decoder.LoadStreamObject(disposeStream);

            colorSpace = PdfColorSpace.CreateFromCosColorSpace(ImageStream[Core.PdfNames.ColorSpace]);
        }
    }
}
