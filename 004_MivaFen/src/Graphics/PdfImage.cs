/*
 * Wraps an image stream object and keeps its dictionary in step with typed properties: each setter
 * stores the managed value in a field and writes the matching entry into cosImage, so both views
 * change together only through these setters. Load picks a concrete image subclass by asking each
 * format detector in turn. ApplyFilter re-encodes the stream data and records the filter at the
 * front of the Filter array. Width, Height and BitsPerComponent are read back from the dictionary,
 * while LogicalWidth and LogicalHeight swap width and height for sideways orientations.
 */
namespace MivaFen.Graphics
{
    using System.IO;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Filters;
    using MivaFen.LogicalStructure;
    using MivaFen.Spatial;
    using MivaFen.Xamarin.Android;

    /// <summary>
    /// Represents the PDF image.
    /// </summary>
    public class PdfImage
    {      
         /// <summary>
         /// Starts with an empty stream whose Subtype is Image and a TopLeft orientation, so Width,
         /// Height and BitsPerComponent read 0 until the dictionary gets those entries.
         /// </summary>
         internal PdfImage()
        {
            this.cosImage = new PdfCosStream();
            this.cosImage[PdfNames.Subtype] = PdfNames.Image;
            this.Orientation = PdfImageOrientation.TopLeft;
        }

        /// <summary>
        /// Shared with derived classes and exposed as both PrintCommand and CosDictionary; every
        /// property setter below writes into this one object.
        /// </summary>
        protected PdfCosStream cosImage;
        private PdfImageOrientation orientation;
        protected PdfColorSpace colorSpace;
        private PdfImageMask mask;
        private PdfAlternateImageCollection alternateImages;
        private PdfMeasure measure;
        private PdfPointData pointData;
        private PdfStructureElement structureElement;

        /// <summary>
        /// Replacing the stream through this setter does not rewrite the cached colorSpace, mask,
        /// alternates, measure or point data fields, so they can disagree with the new dictionary
        /// until they are set again.
        /// </summary>
        internal PdfCosStream PrintCommand
        {
            get { return this.cosImage; }
            set { this.cosImage = value; }
        }      

        /// <summary>
        /// Gets or sets the image orientation.
        /// </summary>
        public PdfImageOrientation Orientation
        {
            get { return this.orientation; }

            internal set { this.orientation = value; }
        }

        /// <summary>
        /// Gets image logical width.
        /// </summary>
        public int LogicalWidth
        {
            // Orientations whose names start with Left or Right are treated as sideways, so width
            // and height trade places. For a 200 by 100 image in LeftTop, LogicalWidth is 100 and
            // LogicalHeight is 200. Values not listed fall back to the stored width.
            get
            {
                switch (this.Orientation)
                {
                    case PdfImageOrientation.TopLeft:
                    case PdfImageOrientation.TopRight:
                    case PdfImageOrientation.BottomRight:
                    case PdfImageOrientation.BottomLeft:
                        return this.Width;

                    case PdfImageOrientation.LeftTop:
                    case PdfImageOrientation.RightTop:
                    case PdfImageOrientation.RightBottom:
                    case PdfImageOrientation.LeftBottom:
                        return this.Height;

                    default:
                        return this.Width;
                }
            }
        }

        /// <summary>
        /// Gets image logical height.
        /// </summary>
        public int LogicalHeight
        {
            get
            {
                // Mirrors LogicalWidth: the same four orientations return Width here, and unlisted
                // values return Height.
                switch (this.Orientation)
                {
                    case PdfImageOrientation.TopLeft:
                    case PdfImageOrientation.TopRight:
                    case PdfImageOrientation.BottomRight:
                    case PdfImageOrientation.BottomLeft:
                        return this.Height;

                    case PdfImageOrientation.LeftTop:
                    case PdfImageOrientation.RightTop:
                    case PdfImageOrientation.RightBottom:
                    case PdfImageOrientation.LeftBottom:
                        return this.Width;

                    default:
                        return this.Height;
                }
            }
        }
        
        /// <summary>
        /// Gets image dictionary.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get { return this.cosImage; }
        }

        /// <summary>
        /// Gets image width.
        /// </summary>
        public virtual int Width
        {
            // Reads an integer entry of the image dictionary and gives 0 when it is absent. The
            // setter is empty, so assigning Width on this class has no effect unless a derived
            // class overrides it.
            get { return cosImage.PublishPartition(FunctionResolver.OpenNode(25026), 0); }
            set { }
        }

        /// <summary>
        /// Gets image height.
        /// </summary>
        public virtual int Height
        {
            // Like Width, this is read from the dictionary with 0 as the default, and assignment
            // is ignored here.
            get { return cosImage.PublishPartition(FunctionResolver.OpenNode(25039), 0); }
            set { }
        }

        /// <summary>
        /// Specifies whether to interpolates the image data.
        /// </summary>
        /// <remarks>
        /// Pdf interpolation is not supported for Jpeg images.
        /// </remarks>
        public bool Interpolate
        {
            get
            {
                // Reads a boolean entry and gives false when it is absent, while the setter writes
                // the Interpolate entry as a new boolean object.
                return cosImage.FindForm(FunctionResolver.OpenNode(18980), false);
            }
            set
            {
                cosImage[PdfNames.Interpolate] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets the image color space.
        /// </summary>
        /// <value>
        /// Default value is null.
        /// </value>
        public PdfColorSpace ColorSpace
        {
            get { return colorSpace; }
            set 
            { 
                // The field and the ColorSpace entry are set together. A non-null value writes its
                // BatchBuildTreeNode object, and otherwise null is written to the entry. Reading
                // ColorSpace back returns the last value set here, not what a loaded dictionary
                // holds.
                colorSpace = value;
                if(colorSpace != null)
                {
                    PrintCommand[PdfNames.ColorSpace] = colorSpace.BatchBuildTreeNode;
                }
                else
                {
                    PrintCommand[PdfNames.ColorSpace] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the bits per component.
        /// </summary>
        public int BitsPerComponent
        {
            get { return PrintCommand.PublishPartition(FunctionResolver.OpenNode(77510), 0); }
            set 
            {
                // Only 1, 2, 4, 8 and 16 are accepted. For example, 3 or 0 throws
                // ArgumentOutOfRangeException before the dictionary is touched, so the previous
                // value stays.
                switch (value)
                {
                    case 1:
                    case 2:
                    case 4:
                    case 8:
                    case 16:
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException(FunctionResolver.OpenNode(77545), FunctionResolver.OpenNode(77578));
                }

                PrintCommand[PdfNames.BitsPerComponent] = new PdfCosNumber(value); 
            }
        }

        /// <summary>
        /// Gets or sets image mask.
        /// </summary>
        public PdfImageMask Mask
        {
            get { return mask; }
            set
            {
                // Both entries are cleared first so that at most one of Mask and SMask remains
                // after any assignment, including assigning null.
                this.cosImage[PdfNames.Mask] = null;
                this.cosImage[PdfNames.SMask] = null;

                this.mask = value;

                if (this.mask != null)
                {
                    // When the mask yields no object, the field still keeps the new mask while
                    // both dictionary entries stay empty.
                    PdfCosObject cosObject = this.mask.NavigateMenuItem();

                    if (cosObject != null)
                    {
                        // A soft mask is linked through SMask; any other mask is linked through
                        // Mask.
                        if (this.mask as PdfSoftMask != null)
                        {
                            this.cosImage[PdfNames.SMask] = cosObject;
                        }
                        else
                        {
                            // A stencil mask stream must have ImageMask set to true and no
                            // ColorSpace entry under PDF rules, so both are set on the mask stream
                            // itself before it is linked.
                            PdfCosStream stream = cosObject as PdfCosStream;

                            if (stream != null)
                            {
                                stream[PdfNames.ImageMask] = new PdfCosBoolean(true);
                                stream[PdfNames.ColorSpace] = null;
                            }

                            this.cosImage[PdfNames.Mask] = cosObject;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets alternate image.
        /// </summary>
        public PdfAlternateImageCollection AlternateImages
        {
            get { return this.alternateImages; }
            set
            {
                // AlternateImages, Measure and PointData follow one pattern: the field is stored,
                // and the entry gets the value's object, or null when the value is null.
                this.alternateImages = value;

                if (this.alternateImages == null)
                {
                    this.cosImage[PdfNames.Alternates] = null;
                }
                else
                {
                    this.cosImage[PdfNames.Alternates] = this.alternateImages.OpenNode;
                }
            }
        }

        /// <summary>
        /// Gets or sets image measure.
        /// </summary>
        public PdfMeasure Measure
        {
            get { return this.measure; }
            set
            {
                this.measure = value;

                if (this.measure != null)
                {
                    this.cosImage[PdfNames.Measure] = this.measure.NavigateRegistry;
                }
                else
                {
                    this.cosImage[PdfNames.Measure] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets image point data.
        /// </summary>
        public PdfPointData PointData
        {
            get { return this.pointData; }
            set
            {
                this.pointData = value;

                if (this.pointData != null)
                {
                    this.cosImage[PdfNames.PtData] = this.pointData.OpenNode;
                }
                else
                {
                    this.cosImage[PdfNames.PtData] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets image structure element.
        /// </summary>
        public PdfStructureElement StructureElement
        {
            get { return this.structureElement; }
            // Unlike the other properties, this only keeps the reference and writes nothing into
            // the image dictionary.
            set { this.structureElement = value; }
        }

        /// <summary>
        /// Loads image from the stream.
        /// </summary>
        /// <param name="stream">The <see cref="System.IO.Stream"/> to load from.</param>
        /// <returns>An image.</returns>
        public static PdfImage Load(Stream stream)
        {
            // Detectors are tried in a fixed order, and the first one that recognizes the stream
            // decides the subclass. A stream matching several formats is therefore loaded as the
            // earliest one in the list.
            PdfImage image = null;

            if (PdfGifImage.ExtractMethod(stream))
            {
                image = new PdfGifImage(stream, 0);
            }
            else if (PdfJpegImage.OpenReference(stream))
            {
                image = new PdfJpegImage(stream);
            }
            else if (PdfJpeg2000Image.OpenTreeNode(stream))
            {
                image = new PdfJpeg2000Image(stream);
            }
            else if (PdfPngImage.AttachAspect(stream))
            {
                image = new PdfPngImage(stream);
            }
            else if (PdfTiffImage.SplitTeltanex(stream))
            {
                image = new PdfTiffImage(stream);
            }
            else if (PdfBmpImage.AttachDatabase(stream))
            {
                image = new PdfBmpImage(stream);
            }

            // Null is returned when no detector recognizes the data, for example a text file, so
            // callers must check the result.
            return image;
        }

        /// <summary>
        /// Loads image from the file.
        /// </summary>
        /// <param name="fileName">The file name to load from.</param>
        /// <returns>An image.</returns>
        public static PdfImage Load(string fileName)
        {
            // The file stream is disposed as soon as Load returns, including when it throws.
            using(FileStream stream = File.OpenRead(fileName))
            {
                return Load(stream);
            }
        }

        /// <summary>
        /// Applies a filter to the image.
        /// </summary>
        /// <param name="pdfFilter">The filter to apply.</param>
        /// <remarks>
        /// <para>The DCT filter is not supported for images.</para>
        /// <para>The CCITTFax filter is not supported for images.</para>
        /// </remarks>
        public virtual void ApplyFilter(PdfFilterType pdfFilter)
        {
            PdfCosName filter = null;
            // Rewinding first makes the encoder read the whole stream, even if an earlier read
            // left the position at the end.
            this.cosImage.InternalStream.Position = 0;

            // Any other filter type leaves the data and the filter array unchanged.
            switch (pdfFilter)
            {
                case PdfFilterType.FlateDecode:
                    filter = PdfNames.FlateDecode;
                    // The data stream is replaced by the result of Filter.RemoveStream and tagged
                    // FlateDecode.
                    this.cosImage.InternalStream = Filter.RemoveStream(this.cosImage.InternalStream);
                    break;

                case PdfFilterType.LZWDecode:
                    filter = PdfNames.LZWDecode;

                    // Encodes the current data into a fresh block stream, which then becomes the
                    // image data.
                    LzwFilter lzwFilter = new LzwFilter(new PdfCosDictionary());
                    PdfBlockStream encodedStream = new PdfBlockStream();

                    lzwFilter.Encode(this.cosImage.InternalStream, encodedStream);

                    this.cosImage.InternalStream = encodedStream;

                    break;

                default:
                    return;
            }

            // apply filter
            PdfCosArray filterArray = this.cosImage[PdfNames.Filter] as PdfCosArray;

            if (filterArray == null)
            {
                filterArray = new PdfCosArray();
                PdfCosName name = this.cosImage[PdfNames.Filter] as PdfCosName;
                
                if (name != null)
                {
                    filterArray.Add(name);
                }
                
                this.cosImage[PdfNames.Filter] = filterArray;
            }
                                               
            // PDF readers apply decode filters in array order, so the newest encoding goes first.
            // Applying FlateDecode to data already under DCTDecode gives [FlateDecode DCTDecode].
            // Calling ApplyFilter twice with the same type encodes twice and lists the name twice.
            filterArray.Insert(0, filter);
        }
    }
}
