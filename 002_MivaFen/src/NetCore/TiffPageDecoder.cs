/*
 * Turns one TIFF image directory into a PDF image stream, plus a soft-mask image when the pixels
 * carry an extra sample. A caller fills the tag dictionary first. The Load methods then read strip
 * or tile bytes, bits per sample, extra samples and the palette from the shared BinaryStreamReader
 * into fields. LoadStreamObject reads those fields and works in one of two modes. In immediate
 * mode it decodes the strips now (Deflate, LZW with predictor, CCITT) and recompresses them in
 * memory as Flate or CCITT data marked K -1. In deferred mode it returns a PdfCosStreamView whose
 * callbacks, WriteImageData and WriteAlphaData, re-read the strips during save and write
 * compressed, encrypted output.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Core.Cos;

using PdfNames = MivaFen.Core.PdfNames;
using MivaFen.Core;
using MivaFen.Imaging.Tiff;
using MivaFen.Core.Filters;

namespace MivaFen.NetCore
{
    /// <summary>
    /// One instance serves one image directory. The strip and tile lists only grow, so calling
    /// LoadImageData twice appends the same data a second time.
    /// </summary>
    internal class TiffPageDecoder
    {
        /// <summary>
        /// When true, no pixel data is held in memory. LoadStreamObject returns a stream view whose
        /// content WriteImageData and WriteAlphaData produce at save time by reading the strips
        /// again.
        /// </summary>
        private bool isDeferred;
        /// <summary>
        /// Compression, photometric interpretation and predictor are set by LoadStreamObject from
        /// the tags. The deferred writers switch on them later, so they rely on LoadStreamObject
        /// having run first.
        /// </summary>
        private TiffCompressionCode imageCompression;
        private PhotometricInterpretation imagePhotometricInterpretation;
        private int imagePredictor;
        /// <summary>
        /// Shared reader for the whole file, and every loader seeks it to absolute offsets. Whether
        /// it is a LittleEndianStreamReader decides the byte order used for inline SHORT pairs and
        /// colour map entries.
        /// </summary>
        private BinaryStreamReader imageFile;
        /// <summary>
        /// Keyed by tag, so each tag holds at most one entry. The caller fills it through Tags.
        /// </summary>
        private Dictionary<TiffTag, TiffDirectoryEntry> imageTags;
        /// <summary>
        /// Parallel arrays filled by LoadStripOffsets, where entry i of each describes strip i.
        /// stripOffsets is set back to null when the two counts differ, and null means there are no
        /// strips to read.
        /// </summary>
        private uint[] stripOffsets;
        private uint[] stripByteCounts;
        /// <summary>
        /// Raw, still-compressed bytes per strip or tile, in file order. CreateImageStream builds
        /// the image only from imageStrips.
        /// </summary>
        private List<byte[]> imageStrips;
        private List<byte[]> imageTiles;
        /// <summary>
        /// RGB triplets with one byte per channel, built by LoadColorMap. Its length divided by 3
        /// is the number of palette entries.
        /// </summary>
        private byte[] imageColorMap;
        /// <summary>
        /// One entry per sample of a pixel. The array length is used as the samples-per-pixel count
        /// and entry 0 as the bit depth of every sample.
        /// </summary>
        private uint[] imageBitsPerSample;
        /// <summary>
        /// A non-null array marks the pixels as carrying an extra sample, which is handled as
        /// alpha. Later code only tests this field for null and never reads its values.
        /// </summary>
        private uint[] imageExtraSamples;
        // Set once any strip has an alpha value below 255; the soft mask is kept only then.
        private bool alphaZero;

        /// <summary>
        /// Constructor - creates a new TIFF frame instance.
        /// </summary>
        internal TiffPageDecoder(BinaryStreamReader tiffDocument, bool isDeferred)
        {
            // The reader is kept by reference, so every load call moves the same stream position
            // the caller sees.
            this.imageFile = tiffDocument;
            this.isDeferred = isDeferred;
            this.imageTags = new Dictionary<TiffTag, TiffDirectoryEntry>();
            this.imageStrips = new List<byte[]>();
            this.imageTiles = new List<byte[]>();
        }

        /// <summary>
        /// Returns the live dictionary, so entries the caller adds here are exactly what every
        /// getter and loader below reads.
        /// </summary>
        internal Dictionary<TiffTag, TiffDirectoryEntry> Tags
        {
            get
            {
                return this.imageTags;
            }
        }

        internal List<byte[]> Strips
        {
            get
            {
                return this.imageStrips;
            }
        }

        internal List<byte[]> Tiles
        {
            get
            {
                return this.imageTiles;
            }
        }

        /// <summary>
        /// ColorMap, BitsPerSample and ExtraSamples can also be assigned directly instead of
        /// loaded. CreateImageStream uses whatever is stored at the time it runs.
        /// </summary>
        internal byte[] ColorMap
        {
            get
            {
                return this.imageColorMap;
            }
            set
            {
                this.imageColorMap = value;
            }
        }

        internal uint[] BitsPerSample
        {
            get
            {
                return this.imageBitsPerSample;
            }
            set
            {
                this.imageBitsPerSample = value;
            }
        }

        internal uint[] ExtraSamples
        {
            get
            {
                return this.imageExtraSamples;
            }
            set
            {
                this.imageExtraSamples = value;
            }
        }

        /// <summary>
        /// Returns -1 when the tag is absent, and that value goes unchanged into the PDF Width
        /// entry. ImageHeight behaves the same way.
        /// </summary>
        internal int ImageWidth
        {
            get
            {
                int result = -1;
                if (this.imageTags.ContainsKey(TiffTag.ImageWidth))
                {
                    result = (int)this.imageTags[TiffTag.ImageWidth].Value;
                }
                return result;
            }
        }

        internal int ImageHeight
        {
            get
            {
                int result = -1;
                if (this.imageTags.ContainsKey(TiffTag.ImageLength))
                {
                    result = (int)this.imageTags[TiffTag.ImageLength].Value;
                }
                return result;
            }
        }

        /// <summary>
        /// The rational is cast to int before being returned as a double, so 300.5 dpi gives 300. A
        /// missing tag gives 0, and VerticalResolution works the same way.
        /// </summary>
        internal double HorizontalResolution
        {
            get
            {
                double result = 0;
                if (this.imageTags.ContainsKey(TiffTag.XResolution))
                {
                    result = (int)this.imageTags[TiffTag.XResolution].RationalValue;
                }
                return result;
            }
        }

        internal double VerticalResolution
        {
            get
            {
                double result = 0;
                if (this.imageTags.ContainsKey(TiffTag.YResolution))
                {
                    result = (int)this.imageTags[TiffTag.YResolution].RationalValue;
                }
                return result;
            }
        }

        /// <summary>
        /// TileWidth and TileLength return -1 when the image has no tile tags.
        /// </summary>
        internal int TileWidth
        {
            get
            {
                int result = -1;
                if (this.imageTags.ContainsKey(TiffTag.TileWidth))
                {
                    result = (int)this.imageTags[TiffTag.TileWidth].Value;
                }
                return result;
            }
        }

        internal int TileLength
        {
            get
            {
                int result = -1;
                if (this.imageTags.ContainsKey(TiffTag.TileLength))
                {
                    result = (int)this.imageTags[TiffTag.TileLength].Value;
                }
                return result;
            }
        }

        /// <summary>
        /// Tiles take precedence over strips when both tag pairs exist. With neither pair nothing
        /// is loaded and both lists stay empty.
        /// </summary>
        internal void LoadImageData()
        {
            if ((this.imageTags.ContainsKey(TiffTag.TileOffsets))
            && (this.imageTags.ContainsKey(TiffTag.TileByteCounts)))
            {
                this.LoadTiles();
                return;
            }
            if ((this.imageTags.ContainsKey(TiffTag.StripOffsets))
            && (this.imageTags.ContainsKey(TiffTag.StripByteCounts)))
            {
                this.LoadStrips();
                return;
            }
        }

        internal void LoadTiles()
        {

            if ((this.imageTags.ContainsKey(TiffTag.TileOffsets))
            && (this.imageTags.ContainsKey(TiffTag.TileByteCounts)))
            {
                TiffDirectoryEntry offsetArrayCountProperty = this.imageTags[TiffTag.TileOffsets];
                uint[] offsetsArray = new uint[offsetArrayCountProperty.Count];

                // A single offset fits in the entry itself, so Value is the tile offset. For more
                // tiles, Value points to an array of 32-bit values for LONG entries and 16-bit
                // values for any other type.
                if (offsetsArray.Length == 1)
                {
                    offsetsArray[0] = offsetArrayCountProperty.Value;
                }
                else
                {
                    long position = this.imageFile.BaseStream.Seek(offsetArrayCountProperty.Value, SeekOrigin.Begin);

                    for (int i = 0; i < offsetsArray.Length; i++)
                    {
                        if (offsetArrayCountProperty.Type == TiffFieldType.Long)
                        {
                            offsetsArray[i] = this.imageFile.ReadUInt32();
                        }
                        else
                        {
                            offsetsArray[i] = this.imageFile.ReadUInt16();
                        }
                    }
                }

                // Byte counts are read in the same way as the offsets.
                TiffDirectoryEntry offsetArrayByteCounsProperty = this.imageTags[TiffTag.TileByteCounts];
                uint[] bytesCountsArray = new uint[offsetArrayByteCounsProperty.Count];

                if (bytesCountsArray.Length == 1)
                {
                    bytesCountsArray[0] = offsetArrayByteCounsProperty.Value;
                }
                else
                {
                    long position = this.imageFile.BaseStream.Seek(offsetArrayByteCounsProperty.Value, SeekOrigin.Begin);

                    for (int i = 0; i < bytesCountsArray.Length; i++)
                    {
                        if (offsetArrayByteCounsProperty.Type == TiffFieldType.Long)
                        {
                            bytesCountsArray[i] = this.imageFile.ReadUInt32();
                        }
                        else
                        {
                            bytesCountsArray[i] = this.imageFile.ReadUInt16();
                        }
                    }
                }

                // Offsets and byte counts must pair one to one; on a mismatch no tile is loaded at
                // all.
                if (bytesCountsArray.Length != offsetsArray.Length)
                {
                    return;
                }

                for (int i = 0; i < offsetsArray.Length; i++)
                {
                    long position = this.imageFile.BaseStream.Seek(offsetsArray[i], SeekOrigin.Begin);
                    // Rejects a tile over int.MaxValue bytes, which cannot be one array, or one
                    // that runs past the end of the stream. Loading stops there and earlier tiles
                    // stay in the list. Example: stream length 1000, offset 900 and count 200 is
                    // refused because 200 > 100.
                    if (bytesCountsArray[i] > int.MaxValue || bytesCountsArray[i] > this.imageFile.BaseStream.Length - position)
                    {
                        return;
                    }
                    byte[] rawdata = new byte[(int)bytesCountsArray[i]];
                    // A short read also ends loading, so a tile is only added once all of its
                    // bytes have arrived.
                    if (this.imageFile.BaseStream.Read(rawdata, 0, rawdata.Length) != rawdata.Length)
                    {
                        return;
                    }
                    this.imageTiles.Add(rawdata);
                }
            }
        }

        private void LoadStripOffsets()
        {
            // Fills stripOffsets and stripByteCounts without reading any pixel data. LoadStrips
            // uses it, and so do the deferred writers at save time. Both tags must exist,
            // otherwise the arrays keep their previous values.
            if ((this.imageTags.ContainsKey(TiffTag.StripOffsets))
            && (this.imageTags.ContainsKey(TiffTag.StripByteCounts)))
            {
                TiffDirectoryEntry offsetArrayCountProperty = this.imageTags[TiffTag.StripOffsets];
                this.stripOffsets = new uint[offsetArrayCountProperty.Count];

                // A count of 1 keeps the value inline. A count of 2 with SHORT type is also inline
                // and is unpacked by ReadInlineShorts. Anything else is read from the file offset
                // held in Value.
                if (this.stripOffsets.Length == 1)
                {
                    this.stripOffsets[0] = offsetArrayCountProperty.Value;
                }
                else if (!this.ReadInlineShorts(offsetArrayCountProperty, this.stripOffsets))
                {
                    long position = this.imageFile.BaseStream.Seek(offsetArrayCountProperty.Value, SeekOrigin.Begin);
                    for (int i = 0; i < this.stripOffsets.Length; i++)
                    {
                        if (offsetArrayCountProperty.Type == TiffFieldType.Long)
                        {
                            this.stripOffsets[i] = this.imageFile.ReadUInt32();
                        }
                        else
                        {
                            this.stripOffsets[i] = this.imageFile.ReadUInt16();
                        }
                    }
                }

                // Byte counts follow the same three cases as the offsets.
                TiffDirectoryEntry offsetArrayByteCounsProperty = this.imageTags[TiffTag.StripByteCounts];
                this.stripByteCounts = new uint[offsetArrayByteCounsProperty.Count];
                if (this.stripByteCounts.Length == 1)
                {
                    this.stripByteCounts[0] = offsetArrayByteCounsProperty.Value;
                }
                else if (!this.ReadInlineShorts(offsetArrayByteCounsProperty, this.stripByteCounts))
                {
                    long position = this.imageFile.BaseStream.Seek(offsetArrayByteCounsProperty.Value, SeekOrigin.Begin);
                    for (int i = 0; i < this.stripByteCounts.Length; i++)
                    {
                        if (offsetArrayByteCounsProperty.Type == TiffFieldType.Long)
                        {
                            this.stripByteCounts[i] = this.imageFile.ReadUInt32();
                        }
                        else
                        {
                            this.stripByteCounts[i] = this.imageFile.ReadUInt16();
                        }
                    }
                }

                // On a count mismatch stripOffsets becomes null, and every caller treats that as
                // having no strips.
                if (this.stripByteCounts.Length != this.stripOffsets.Length)
                {
                    this.stripOffsets = null;
                }
            }
        }

        /// <summary>
        /// Two SHORT values fit in the entry itself, so the value field holds them rather than an
        /// offset; they are unpacked in the file's byte order.
        /// </summary>
        private bool ReadInlineShorts(TiffDirectoryEntry entry, uint[] values)
        {
            // Only exactly two SHORT values are handled here; returning false tells the caller to
            // read them from an offset instead. Example: Value 0x00200010 yields 0x10 then 0x20 in
            // a little-endian file, and 0x20 then 0x10 otherwise.
            if (values.Length != 2 || entry.Type != TiffFieldType.Short)
            {
                return false;
            }

            bool littleEndian = this.imageFile is LittleEndianStreamReader;
            values[0] = littleEndian ? (entry.Value & 0xFFFF) : (entry.Value >> 16);
            values[1] = littleEndian ? (entry.Value >> 16) : (entry.Value & 0xFFFF);
            return true;
        }

        private void LoadStrips()
        {
            // Offsets are reloaded on every call, then each strip is read under the same limits as
            // tiles. A strip that is too large, runs past the stream end or reads short stops the
            // loop, and strips already added are kept.
            this.LoadStripOffsets();
            if (this.stripOffsets != null)
            {
                for (int i = 0; i < this.stripOffsets.Length; i++)
                {
                    long position = this.imageFile.BaseStream.Seek(this.stripOffsets[i], SeekOrigin.Begin);
                    if (this.stripByteCounts[i] > int.MaxValue || this.stripByteCounts[i] > this.imageFile.BaseStream.Length - position)
                    {
                        return;
                    }
                    byte[] rawdata = new byte[(int)this.stripByteCounts[i]];

                    if (this.imageFile.BaseStream.Read(rawdata, 0, rawdata.Length) != rawdata.Length)
                    {
                        return;
                    }
                    this.imageStrips.Add(rawdata);
                }
            }
        }

        internal void LoadColorMap()
        {
            if (this.imageTags.ContainsKey(TiffTag.ColorMap))
            {
                // The ColorMap count covers all values: every red entry, then every green, then
                // every blue, 16 bits each, at the offset in Value. They are interleaved here into
                // triplets, so entry i lands at bytes 3i, 3i+1 and 3i+2.
                TiffDirectoryEntry offsetArrayByteCounsProperty = this.imageTags[TiffTag.ColorMap];
                this.imageColorMap = new byte[offsetArrayByteCounsProperty.Count];
                int count = offsetArrayByteCounsProperty.Count / 3;
                long position = this.imageFile.BaseStream.Seek(offsetArrayByteCounsProperty.Value, SeekOrigin.Begin);

                byte[] red = new byte[2];

                for (int i = 0; i < count; i++)
                {
                    var length = this.imageFile.BaseStream.Read(red, 0, red.Length);
                    // The two bytes are combined in the file's byte order. For example, bytes 0x12
                    // 0x34 give 0x3412 little-endian and 0x1234 big-endian.
                    int value = this.imageFile is LittleEndianStreamReader ? red[0] + red[1] * 256 : red[0] * 256 + red[1];
                    // Values above 255 are scaled down from the 16-bit range with rounding, so
                    // 65535 gives 255 and 32768 gives 128. Values up to 255 are stored as they
                    // are, and each entry is judged on its own.
                    this.imageColorMap[3 * i] = (value > 255 ? (byte)(((double)value) / 65535 * 255 + 0.5) : (byte)value);
                }

                // Green entries follow all the red ones, so this loop continues from where the red
                // loop left the stream.
                for (int i = 0; i < count; i++)
                {
                    var length = this.imageFile.BaseStream.Read(red, 0, red.Length);
                    int value = this.imageFile is LittleEndianStreamReader ? red[0] + red[1] * 256 : red[0] * 256 + red[1];
                    this.imageColorMap[3 * i + 1] = (value > 255 ? (byte)(((double)value) / 65535 * 255 + 0.5) : (byte)value);
                }

                // Blue entries come last, read in the same way.
                for (int i = 0; i < count; i++)
                {
                    var length = this.imageFile.BaseStream.Read(red, 0, red.Length);
                    int value = this.imageFile is LittleEndianStreamReader ? red[0] + red[1] * 256 : red[0] * 256 + red[1];
                    this.imageColorMap[3 * i + 2] = (value > 255 ? (byte)(((double)value) / 65535 * 255 + 0.5) : (byte)value);
                }
            }
        }

        internal void LoadBitsPerSample()
        {
            if (this.imageTags.ContainsKey(TiffTag.BitsPerSample))
            {
                TiffDirectoryEntry offsetsArrayCountProperty = this.imageTags[TiffTag.BitsPerSample];

                // A single value sits inline in the entry. More values are read from the offset in
                // Value, as 16-bit for SHORT and 32-bit for any other type. Example: RGB with
                // 8,8,8 has count 3 and is read from the offset.
                if (offsetsArrayCountProperty.Count == 1)
                {
                    this.imageBitsPerSample = new uint[1];
                    this.imageBitsPerSample[0] = offsetsArrayCountProperty.Value;
                }
                else
                {
                    this.imageFile.BaseStream.Seek(offsetsArrayCountProperty.Value, SeekOrigin.Begin);
                    this.imageBitsPerSample = new uint[offsetsArrayCountProperty.Count];

                    for (int i = 0; i < offsetsArrayCountProperty.Count; i++)
                    {
                        if (offsetsArrayCountProperty.Type == TiffFieldType.Short)
                        {
                            this.imageBitsPerSample[i] = this.imageFile.ReadUInt16();
                        }
                        else
                        {
                            this.imageBitsPerSample[i] = this.imageFile.ReadUInt32();
                        }
                    }
                }
            }
        }

        internal void LoadExtraSamples()
        {
            if (this.imageTags.ContainsKey(TiffTag.ExtraSamples))
            {
                TiffDirectoryEntry offsetsArrayCountProperty = this.imageTags[TiffTag.ExtraSamples];

                // Read in the same way as BitsPerSample, but later code only checks whether the
                // resulting array is null.
                if (offsetsArrayCountProperty.Count == 1)
                {
                    this.imageExtraSamples = new uint[1];
                    this.imageExtraSamples[0] = offsetsArrayCountProperty.Value;
                }
                else
                {
                    this.imageFile.BaseStream.Seek(offsetsArrayCountProperty.Value, SeekOrigin.Begin);
                    this.imageExtraSamples = new uint[offsetsArrayCountProperty.Count];

                    for (int i = 0; i < offsetsArrayCountProperty.Count; i++)
                    {
                        if (offsetsArrayCountProperty.Type == TiffFieldType.Short)
                        {
                            this.imageExtraSamples[i] = this.imageFile.ReadUInt16();
                        }
                        else
                        {
                            this.imageExtraSamples[i] = this.imageFile.ReadUInt32();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts TIFF image to PDF image
        /// </summary>
        internal PdfCosStream LoadStreamObject(bool forceIccCmyk)
        {
            // A missing PhotometricInterpretation tag throws TiffDecodeException. Compression
            // defaults to None and predictor to 1, and all three are stored for the deferred
            // writers. The image stream is then built and its colour space set, using fields the
            // Load methods fill, so those methods run first.
            TiffDirectoryEntry photometricEntry = null;
            this.imagePhotometricInterpretation = PhotometricInterpretation.WhiteIsZero;

            if (this.imageTags.ContainsKey(TiffTag.PhotometricInterpretation))
            {
                photometricEntry = this.imageTags[TiffTag.PhotometricInterpretation];
                this.imagePhotometricInterpretation = (PhotometricInterpretation)photometricEntry.Value;
            }
            else
            {
                throw new TiffDecodeException("Invalid TIFF frame, unknown colorspace.");
            }

            this.imageCompression = TiffCompressionCode.None;

            if (this.imageTags.ContainsKey(TiffTag.Compression))
            {
                TiffDirectoryEntry compressionType = this.imageTags[TiffTag.Compression];
                this.imageCompression = (TiffCompressionCode)compressionType.Value;
            }

            this.imagePredictor = 1;

            if (this.imageTags.ContainsKey(TiffTag.Predictor))
            {
                TiffDirectoryEntry predictorEntry = this.imageTags[TiffTag.Predictor];
                this.imagePredictor = (int)predictorEntry.Value;
            }

            PdfCosStream pdfImageObject = this.CreateImageStream(this.imageCompression, this.imagePredictor, this.imagePhotometricInterpretation, forceIccCmyk);

            // WhiteIsZero and BlackIsZero map to gray, Rgb to RGB and Separated to CMYK. Any other
            // interpretation leaves ColorSpace unset.
            switch (this.imagePhotometricInterpretation)
            {
                case PhotometricInterpretation.WhiteIsZero:
                case PhotometricInterpretation.BlackIsZero:
                    pdfImageObject[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case PhotometricInterpretation.Rgb:
                    pdfImageObject[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;

                case PhotometricInterpretation.Palette:

                    // A palette image becomes an Indexed RGB space whose lookup table is the
                    // Flate-compressed colour map. The highest index is the entry count minus one,
                    // so 768 map bytes give 255.
                    if (this.imageColorMap != null)
                    {
                        PdfCosStream lookupTableObject = new PdfCosStream();
                        lookupTableObject[PdfNames.Filter] = PdfNames.FlateDecode;
                        lookupTableObject.InternalStream = StreamFilters.FlateEncode(new MemoryStream(this.imageColorMap));

                        PdfCosArray array = new PdfCosArray();
                        array.Add(PdfNames.Indexed);
                        array.Add(PdfNames.DeviceRGB);
                        array.Add(new PdfCosNumber(this.imageColorMap.Length / 3 - 1));
                        array.Add(lookupTableObject);
                        pdfImageObject[PdfNames.ColorSpace] = array;
                    }
                    else
                    {
                        // Without a colour map, the palette indices are shown as gray levels.
                        pdfImageObject[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    }

                    break;

                case PhotometricInterpretation.Separated:
                    pdfImageObject[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
                    break;
            }

            return pdfImageObject;
        }

        /// <summary>
        /// Converts TIFF image to PDF image
        /// </summary>
        /// <returns>PDF image as PdfCosStream</returns>
        private PdfCosStream CreateImageStream(TiffCompressionCode tiffCompression, int tiffPredictor, PhotometricInterpretation tiffColorSpace, bool forceIccCmyk)
        {
            // Fills the image dictionary and, in immediate mode, its compressed data. In deferred
            // mode only the dictionary is filled here, and WriteImageData supplies the data during
            // save.
            PdfCosStream pdfImage = null;

            if (!this.isDeferred)
            {
                pdfImage = new PdfCosStream();
            }
            else
            {
                // The view receives forceIccCmyk only when there is no extra sample; with alpha,
                // false is passed instead.
                PdfCosStreamView expandableStream = new PdfCosStreamView(this.imageFile.BaseStream, ((this.imageExtraSamples != null) ? false : forceIccCmyk));
                expandableStream.writeContent += new StreamContentWriter(this.WriteImageData);
                pdfImage = expandableStream;
            }

            pdfImage[PdfNames.Subtype] = PdfNames.Image;
            pdfImage[PdfNames.Width] = new PdfCosNumber(this.ImageWidth);
            pdfImage[PdfNames.Height] = new PdfCosNumber(this.ImageHeight);

            // Bit depth comes from the first BitsPerSample entry, so every sample is taken to have
            // that depth. Without the array only CCITT codes are accepted, at 1 bit, and any other
            // code throws.
            if (this.imageBitsPerSample != null)
            {
                pdfImage[PdfNames.BitsPerComponent] = new PdfCosNumber(this.imageBitsPerSample[0]);
            }
            else
            {
                switch (tiffCompression)
                {
                    case TiffCompressionCode.CcittRle:
                    case TiffCompressionCode.CcittFax3:
                    case TiffCompressionCode.CcittFax4:
                        pdfImage[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
                        break;

                    default:
                        throw new TiffDecodeException("BitsPerComponent cannot be determined for TIFF image.");
                }
            }

            PdfBlockStream smaskStream = null;

            // smaskStream exists only when extra samples do. SplitAlpha appends one alpha byte per
            // pixel to it.
            if (this.imageExtraSamples != null)
            {
                smaskStream = new PdfBlockStream();
            }

            PdfBlockStream expander = new PdfBlockStream();

            switch (tiffCompression)
            {
                case TiffCompressionCode.None:

                    // Uncompressed strips are joined in order, minus the alpha sample when
                    // present, then Flate compressed. FlateDecode is set in both modes because
                    // WriteImageData also writes zlib data.
                    if (!this.isDeferred)
                    {
                        if (this.imageExtraSamples != null)
                        {
                            for (int i = 0; i < this.imageStrips.Count; i++)
                            {
                                this.SplitAlpha(new MemoryStream(this.imageStrips[i]), tiffColorSpace, smaskStream).WriteTo(expander);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < this.imageStrips.Count; i++)
                            {
                                expander.Write(this.imageStrips[i], 0, this.imageStrips[i].Length);
                            }
                        }

                        expander.Position = 0;
                        pdfImage.InternalStream = StreamFilters.FlateEncode(expander);
                    }

                    pdfImage[PdfNames.Filter] = PdfNames.FlateDecode;

                    break;

                case TiffCompressionCode.AdobeDeflate:
                case TiffCompressionCode.Deflate:

                    // Each strip is inflated on its own and the results joined, because each strip
                    // is a separate zlib stream. The joined pixels are then compressed again as
                    // one stream.
                    if (!this.isDeferred)
                    {
                        for (int i = 0; i < this.imageStrips.Count; i++)
                        {
                            PdfBlockStream streamWriter = StreamFilters.FlateDecode(new MemoryStream(this.imageStrips[i]));

                            if (this.imageExtraSamples != null)
                            {
                                streamWriter = this.SplitAlpha(streamWriter, tiffColorSpace, smaskStream);
                            }

                            streamWriter.WriteTo(expander);
                        }

                        expander.Position = 0;
                        pdfImage.InternalStream = StreamFilters.FlateEncode(expander);
                    }

                    pdfImage[PdfNames.Filter] = PdfNames.FlateDecode;

                    break;

                case TiffCompressionCode.Lzw:
                    // FlateDecode is set first because multi-bit output is recompressed with
                    // Flate; the 1-bit branch below replaces it.
                    pdfImage[PdfNames.Filter] = PdfNames.FlateDecode;

                    if (!this.isDeferred)
                    {
                        // These parameters describe the predictor to undo. Colors is the samples
                        // per pixel (the BitsPerSample count) and Columns is the width. PDF
                        // predictor 2 is the same horizontal differencing as TIFF predictor 2.
                        PdfCosDictionary decodeParms = new PdfCosDictionary();
                        decodeParms[PdfNames.Colors] = new PdfCosNumber(this.imageBitsPerSample.Length);
                        decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(this.imageBitsPerSample[0]);
                        decodeParms[PdfNames.Columns] = pdfImage[PdfNames.Width];
                        decodeParms[PdfNames.Predictor] = new PdfCosNumber(2);
                        LzwFilter decodeDelta = new LzwFilter(null);

                        for (int i = 0; i < this.imageStrips.Count; i++)
                        {
                            // ViewAddin is called before each strip, and that strip's bytes are
                            // then decoded through ConnectTemplate into a fresh stream.
                            decodeDelta.ViewAddin(null, false);
                            PdfBlockStream tempStm = decodeDelta.ConnectTemplate(new MemoryStream(this.imageStrips[i]));

                            // With TIFF predictor 2 the decoded bytes still hold differences and
                            // go through DecodePredictor. Other predictor values leave the bytes
                            // as decoded.
                            if (tiffPredictor == 2)
                            {
                                PdfBlockStream temp2Stm = new PdfBlockStream();
                                StreamFilters.DecodePredictor(tempStm, decodeParms, temp2Stm);
                                tempStm = temp2Stm;
                            }

                            if (this.imageExtraSamples != null)
                            {
                                tempStm = this.SplitAlpha(tempStm, tiffColorSpace, smaskStream);
                            }

                            tempStm.WriteTo(expander);
                        }

                        expander.Position = 0;

                        // 1-bit images are re-encoded with CcittEncoder instead of Flate and
                        // labelled CCITTFaxDecode with K -1 and BlackIs1 false. The last
                        // constructor argument is true only for WhiteIsZero images.
                        if (this.imageBitsPerSample[0] == 1)
                        {
                            CcittEncoder encoder = new CcittEncoder(this.ImageWidth, this.ImageHeight, expander, tiffColorSpace == PhotometricInterpretation.WhiteIsZero);

                            pdfImage.InternalStream = encoder.Encode();
                            PdfCosDictionary decodeParams = new PdfCosDictionary();
                            decodeParams[PdfNames.Columns] = new PdfCosNumber(this.ImageWidth);
                            decodeParams[PdfNames.K] = new PdfCosNumber(-1);
                            decodeParams[PdfNames.BlackIs1] = new PdfCosBoolean(false);

                            pdfImage[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                            pdfImage[PdfNames.DecodeParms] = decodeParams;
                        }
                        else
                        {
                            pdfImage.InternalStream = StreamFilters.FlateEncode(expander);
                        }
                    }
                    break;

                case TiffCompressionCode.CcittRle:
                case TiffCompressionCode.CcittFax3:
                case TiffCompressionCode.CcittFax4:
                    {
                        // Columns is the image width. K is 0 for Fax3, 1 for RLE and -1 for Fax4,
                        // and BlackIs1 is true only for WhiteIsZero images.
                        PdfCosDictionary param = new PdfCosDictionary();
                        param[PdfNames.Columns] = new PdfCosNumber(this.ImageWidth);

                        int k = tiffCompression == TiffCompressionCode.CcittFax3
                            ? 0
                            : tiffCompression == TiffCompressionCode.CcittRle ? 1 : -1;

                        param[PdfNames.K] = new PdfCosNumber(k);

                        if (tiffColorSpace == PhotometricInterpretation.WhiteIsZero)
                        {
                            param[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                        }
                        else
                        {
                            param[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                        }

                        if (!this.isDeferred)
                        {
                            if (tiffCompression == TiffCompressionCode.CcittFax4 || tiffCompression == TiffCompressionCode.CcittRle)
                            {
                                // Fax4 and RLE strips go to TiffCcittStripDecoder with
                                // RowsPerStrip (0 when the tag is missing) and FillOrder (1 by
                                // default). Its output replaces expander.
                                int rowsPerStrip = 0;
                                int fillOrder = 1;

                                if (this.imageTags.ContainsKey(TiffTag.RowsPerStrip))
                                {
                                    rowsPerStrip = (int)this.imageTags[TiffTag.RowsPerStrip].Value;
                                }

                                if (this.imageTags.ContainsKey(TiffTag.FillOrder))
                                {
                                    fillOrder = (int)this.imageTags[TiffTag.FillOrder].Value;
                                }

                                TiffCcittStripDecoder stripDecoder = new TiffCcittStripDecoder(tiffCompression, this.ImageWidth, this.ImageHeight, rowsPerStrip, this.imageStrips, fillOrder);
                                expander = stripDecoder.DecodeStrips();
                            }
                            else
                            {
                                // Fax3 strips are decoded one at a time with Rows set to
                                // RowsPerStrip, and the decoder is reset between strips so no
                                // state carries over. Rows is needed only while decoding, so it is
                                // set to null afterwards.
                                if (this.imageTags.ContainsKey(TiffTag.RowsPerStrip))
                                {
                                    param[PdfNames.Rows] = new PdfCosNumber(this.imageTags[TiffTag.RowsPerStrip].Value);
                                }

                                CcittDecoder ccittDecoder = new CcittDecoder(param);

                                for (int i = 0; i < this.imageStrips.Count; i++)
                                {
                                    PdfBlockStream tmp = new PdfBlockStream();
                                    ccittDecoder.Decode(new PdfMemoryStream(this.imageStrips[i]), tmp);
                                    tmp.WriteTo(expander);
                                    ccittDecoder.Reset();
                                }

                                param[PdfNames.Rows] = null;
                            }

                            expander.Position = 0;
                            // All decoded rows are re-encoded as one CcittEncoder stream covering
                            // the full width and height.
                            CcittEncoder encoder = new CcittEncoder(this.ImageWidth, this.ImageHeight, expander, false);
                            pdfImage.InternalStream = encoder.Encode();
                        }

                        pdfImage[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                        // K is rewritten to -1 after the decoders have used the source value. In
                        // both modes the stream holds CcittEncoder output, since WriteImageData
                        // also re-encodes.
                        param[PdfNames.K] = new PdfCosNumber(-1);
                        pdfImage[PdfNames.DecodeParms] = param;
                    }
                    break;

                case TiffCompressionCode.OJpeg:
                    break;

                case TiffCompressionCode.Jpeg:
                    break;
            }

            // In immediate mode a mask is added only when SplitAlpha saw an alpha below 255. In
            // deferred mode alpha cannot be inspected before save, so any extra sample gets a
            // mask. Example: a fully opaque RGBA image gets no SMask when immediate, but one when
            // deferred.
            if ((smaskStream != null && this.alphaZero) || (this.isDeferred && this.imageExtraSamples != null))
            {
                PdfCosStream smaskImage = null;

                if (this.isDeferred)
                {
                    // The deferred mask is filled during save by WriteAlphaData, reading the same
                    // strips as the image.
                    PdfCosStreamView expandableSmaskStream = new PdfCosStreamView(this.imageFile.BaseStream, forceIccCmyk);
                    expandableSmaskStream.writeContent += new StreamContentWriter(this.WriteAlphaData);
                    smaskImage = expandableSmaskStream;
                }
                else
                {
                    smaskImage = new PdfCosStream();
                }

                smaskImage[PdfNames.Width] = new PdfCosNumber(this.ImageWidth);
                smaskImage[PdfNames.Height] = new PdfCosNumber(this.ImageHeight);
                // The mask is 8-bit gray with one byte per pixel, Flate compressed.
                smaskImage[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                smaskImage[PdfNames.Subtype] = PdfNames.Image;
                smaskImage[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                smaskImage[PdfNames.Filter] = PdfNames.FlateDecode;

                if (!this.isDeferred)
                {
                    smaskImage.InternalStream = StreamFilters.FlateEncode(smaskStream);
                }

                pdfImage[PdfNames.SMask] = smaskImage;
            }

            return pdfImage;
        }

        /// <summary>
        /// Splits image content into RGB and alpha stream
        /// </summary>
        private PdfBlockStream SplitAlpha(Stream sourceStream, PhotometricInterpretation tiffColorSpace, Stream alphaStream)
        {
            // Works one row at a time: each read takes samples-per-pixel times width bytes. The
            // first colors bytes of each pixel go to the output and the next byte goes to
            // alphaStream. Each byte counts as one sample, which fits 8-bit data. Example: RGBA
            // width 2, row R0 G0 B0 A0 R1 G1 B1 A1 gives R0 G0 B0 R1 G1 B1 and alpha A0 A1.
            PdfBlockStream targetStream = new PdfBlockStream();

            int width = this.ImageWidth;
            // The alpha sample follows the colour samples: three for RGB, four for CMYK, one for grey.
            int colors = tiffColorSpace == PhotometricInterpretation.Rgb ? 3 : tiffColorSpace == PhotometricInterpretation.Separated ? 4 : 1;

            int bytesLength = imageBitsPerSample.Length * width;
            int rgbLength = colors * width;

            byte[] inbytes = new byte[bytesLength];
            byte[] outbytes = new byte[rgbLength];

            while (sourceStream.Read(inbytes, 0, inbytes.Length) > 0)
            {
                for (int i = 0; i < width; i++)
                {
                    Array.Copy(inbytes, i * imageBitsPerSample.Length, outbytes, colors * i, colors);
                }

                if (alphaStream != null)
                {
                    for (int i = 0; i < width; i++)
                    {
                        alphaStream.WriteByte(inbytes[imageBitsPerSample.Length * i + colors]);
                        // Any alpha other than 255 marks the image as partly transparent. The flag
                        // is never cleared, so it covers every strip of the image.
                        if (inbytes[imageBitsPerSample.Length * i + colors] != 255)
                        {
                            alphaZero = true;
                        }
                    }
                }

                targetStream.Write(outbytes, 0, outbytes.Length);
            }

            return targetStream;
        }

        private void WriteImageData(Stream sourceStream, SaveContext saveContext, long objectNumber)
        {
            // Save-time callback for the deferred image stream. It reloads strip positions,
            // streams each strip from sourceStream, decodes it where needed, and writes
            // zlib-compressed, encrypted bytes to saveContext.Stream.
            this.LoadStripOffsets();

            if (this.stripOffsets == null)
            {
                return;
            }

            // buffer holds raw strip bytes and outbuffer the pixels with alpha removed. outbuffer2
            // backs outstm, where the zlib encoder writes. A MemoryStream built over an array
            // cannot grow, so whatever one encoder write produces must fit in the 5 MiB array.
            byte[] buffer = new byte[1048576];
            byte[] outbuffer = new byte[1048576];
            byte[] outbuffer2 = new byte[1048576 * 5];

            MemoryStream outstm = new MemoryStream(outbuffer2);
            ZlibBaseStream encoder = new ZlibBaseStream(outstm, CompressionMode.Compress, CompressionLevel.Default);

            int outcount = 0;
            int count = 0;
            int i = 0;

            switch (this.imageCompression)
            {
                case TiffCompressionCode.None:

                    // Encryption runs in parts: InitEncrypt once for the object, EncryptPart after
                    // each encoder write, and FinishEncrypt after the zlib trailer has been
                    // flushed.
                    saveContext.SecurityHandler.InitEncrypt((int)objectNumber, 0);

                    for (i = 0; i < this.stripOffsets.Length; i++)
                    {
                        var pos = sourceStream.Seek(this.stripOffsets[i], SeekOrigin.Begin);
                        // SubStream limits reads to this strip's byte count, so the read loop ends
                        // at the strip boundary.
                        SubStream rle = new SubStream(sourceStream, stripByteCounts[i]);

                        count = rle.Read(buffer, 0, buffer.Length);

                        while (count > 0)
                        {
                            if (this.imageExtraSamples != null)
                            {
                                outcount = 0;
                                // With an extra sample, bytes are taken as 4-byte pixels and the
                                // fourth byte of each is dropped. For example, R G B A R G B A
                                // becomes R G B R G B.
                                for (int j = 0; j < count; j += 4)
                                {
                                    outbuffer[outcount++] = buffer[j];
                                    outbuffer[outcount++] = buffer[j + 1];
                                    outbuffer[outcount++] = buffer[j + 2];
                                }

                                // outstm is rewound before each write, so bytes 0 up to its
                                // position are exactly the compressed output of that write.
                                outstm.Position = 0;
                                var len = encoder.Write(outbuffer, 0, outcount);
                                saveContext.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, saveContext.Stream);
                            }
                            else
                            {
                                outstm.Position = 0;
                                var len = encoder.Write(buffer, 0, (int)count);
                                saveContext.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, saveContext.Stream);
                            }

                            count = rle.Read(buffer, 0, buffer.Length);
                        }
                    }

                    // Finish and End flush what the encoder still holds into outstm. These last
                    // bytes are encrypted before FinishEncrypt closes the object.
                    outstm.Position = 0;
                    encoder.Finish();
                    encoder.End();
                    saveContext.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, saveContext.Stream);
                    saveContext.SecurityHandler.FinishEncrypt(saveContext.Stream);

                    break;

                case TiffCompressionCode.AdobeDeflate:
                case TiffCompressionCode.Deflate:

                    byte[] outbytes = null;
                    long decodedCount = 0;

                    // tempStm receives inflated bytes. It is rewound before each decoder write, so
                    // Buffer up to Position holds just that write's output.
                    PdfMemoryStream tempStm = new PdfMemoryStream(8 * 1024 * 1024);
                    ZlibBaseStream decoder = new ZlibBaseStream(tempStm, CompressionMode.Decompress, CompressionLevel.Default);

                    saveContext.SecurityHandler.InitEncrypt((int)objectNumber, 0);

                    for (i = 0; i < this.stripOffsets.Length; i++)
                    {
                        sourceStream.Seek(this.stripOffsets[i], SeekOrigin.Begin);
                        SubStream rle = new SubStream(sourceStream, stripByteCounts[i]);

                        count = rle.Read(buffer, 0, buffer.Length);

                        while (count > 0)
                        {
                            tempStm.Position = 0;
                            var len = decoder.Write(buffer, 0, count);
                            outbytes = tempStm.Buffer;
                            decodedCount = tempStm.Position;

                            if (this.imageExtraSamples != null)
                            {
                                // outbuffer is enlarged when one inflated chunk is bigger than it.
                                if (outbuffer.Length < decodedCount)
                                {
                                    outbuffer = new byte[decodedCount];
                                }

                                outcount = 0;

                                // Alpha is dropped as in the uncompressed case. The bounds checks
                                // stop a final partial group from reading past decodedCount.
                                for (int j = 0; j < decodedCount; j += 4)
                                {
                                    outbuffer[outcount++] = outbytes[j];

                                    if (j + 1 < decodedCount)
                                    {
                                        outbuffer[outcount++] = outbytes[j + 1];
                                    }

                                    if (j + 2 < decodedCount)
                                    {
                                        outbuffer[outcount++] = outbytes[j + 2];
                                    }
                                }

                                outstm.Position = 0;
                                len = encoder.Write(outbuffer, 0, outcount);
                                saveContext.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, saveContext.Stream);
                            }
                            else
                            {
                                outstm.Position = 0;
                                int lenx = encoder.Write(outbytes, 0, (int)decodedCount);
                                saveContext.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, saveContext.Stream);
                            }

                            count = rle.Read(buffer, 0, buffer.Length);
                        }

                        // Once a strip's bytes are used up, Finish and End flush the decoder's
                        // remaining output, which is then handled like any other chunk.
                        tempStm.Position = 0;
                        decoder.Finish();
                        decoder.End();

                        outbytes = tempStm.Buffer;
                        decodedCount = tempStm.Position;

                        if (decodedCount > 0)
                        {
                            if (this.imageExtraSamples != null)
                            {
                                outcount = 0;

                                for (int j = 0; j < decodedCount; j += 4)
                                {
                                    outbuffer[outcount++] = outbytes[j];

                                    if (j + 1 < decodedCount)
                                    {
                                        outbuffer[outcount++] = outbytes[j + 1];
                                    }

                                    if (j + 2 < decodedCount)
                                    {
                                        outbuffer[outcount++] = outbytes[j + 2];
                                    }
                                }

                                outstm.Position = 0;
                                var len = encoder.Write(outbuffer, 0, outcount);
                                saveContext.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, saveContext.Stream);
                            }
                            else
                            {
                                outstm.Position = 0;
                                var lenx = encoder.Write(outbytes, 0, (int)decodedCount);
                                saveContext.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, saveContext.Stream);
                            }
                        }
                    }

                    outstm.Position = 0;
                    encoder.Finish();
                    encoder.End();
                    saveContext.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, saveContext.Stream);
                    saveContext.SecurityHandler.FinishEncrypt(saveContext.Stream);

                    break;

                case TiffCompressionCode.Lzw:

                    // inputStream wraps buffer without copying it, so each new read into buffer is
                    // what the LZW filter sees once inputStream is rewound.
                    MemoryStream inputStream = new MemoryStream(buffer);
                    PdfMemoryStream outputStream = new PdfMemoryStream(8 * 1024 * 1024);
                    LzwFilter tcpDeltaPredictor = new LzwFilter(null, true);

                    // buf keeps the last value of each sample slot for undoing the predictor. Five
                    // slots cover the largest d, which is four CMYK samples plus alpha.
                    int[] buf = new int[5];
                    int k = 0;
                    int @byte = 0;
                    int d = 0;

                    // d is the samples per pixel: 3 for RGB, 4 for CMYK, 1 otherwise, plus one
                    // when an extra sample exists.
                    switch (this.imagePhotometricInterpretation)
                    {
                        case PhotometricInterpretation.Rgb:
                            d = 3;
                            break;
                        case PhotometricInterpretation.Separated:
                            d = 4;
                            break;
                        default:
                            d = 1;
                            break;
                    }

                    if (this.imageExtraSamples != null)
                    {
                        d++;
                    }

                    int tiffImageWidth = this.ImageWidth;

                    saveContext.SecurityHandler.InitEncrypt((int)objectNumber, 0);

                    for (i = 0; i < this.stripOffsets.Length; i++)
                    {
                        // Predictor history and row position restart at each strip. ViewAddin and
                        // UpdateFile are called on the filter before the strip is read.
                        buf[0] = buf[1] = buf[2] = buf[3] = buf[4] = 0;
                        k = 0;
                        @byte = 0;

                        tcpDeltaPredictor.ViewAddin(null, true);
                        tcpDeltaPredictor.UpdateFile();

                        var pos = sourceStream.Seek(this.stripOffsets[i], SeekOrigin.Begin);
                        SubStream rle = new SubStream(sourceStream, stripByteCounts[i]);

                        count = rle.Read(buffer, 0, buffer.Length);

                        while (count > 0)
                        {
                            inputStream.Position = 0;
                            outputStream.Position = 0;
                            tcpDeltaPredictor.InsertRegistry();
                            tcpDeltaPredictor.ConnectTemplate(inputStream, outputStream);
                            outbytes = outputStream.Buffer;
                            decodedCount = outputStream.Position;

                            // Undoes horizontal differencing: each byte adds the previous byte of
                            // the same sample slot, modulo 256. k counts bytes within a row of
                            // width × d and clears the history at each row end. Example: RGB width
                            // 2, bytes 10 20 30 1 2 3 become 10 20 30 11 22 33.
                            if (this.imagePredictor == 2) // tiff predictor
                            {
                                for (int m = 0; m < decodedCount; m++)
                                {
                                    @byte = m % d;

                                    outbytes[m] = (byte)((outbytes[m] + buf[@byte]) % 256);
                                    buf[@byte] = outbytes[m];

                                    k++;
                                    k %= tiffImageWidth * d;

                                    if (k == 0)
                                    {
                                        buf[0] = buf[1] = buf[2] = buf[3] = buf[4] = 0;
                                        k = 0;
                                        @byte = 0;
                                    }
                                }
                            }

                            // Alpha is dropped as above, keeping three of every four decoded
                            // bytes.
                            if (this.imageExtraSamples != null)
                            {
                                if (outbuffer.Length < decodedCount)
                                {
                                    outbuffer = new byte[decodedCount];
                                }

                                outcount = 0;
                                for (int j = 0; j < decodedCount; j += 4)
                                {
                                    outbuffer[outcount++] = outbytes[j];

                                    if (j + 1 < decodedCount)
                                    {
                                        outbuffer[outcount++] = outbytes[j + 1];
                                    }

                                    if (j + 2 < decodedCount)
                                    {
                                        outbuffer[outcount++] = outbytes[j + 2];
                                    }
                                }

                                outstm.Position = 0;
                                encoder.Write(outbuffer, 0, outcount);
                                saveContext.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, saveContext.Stream);
                            }
                            else
                            {

                                outstm.Position = 0;
                                encoder.Write(outbytes, 0, (int)decodedCount);
                                saveContext.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, saveContext.Stream);
                            }

                            count = rle.Read(buffer, 0, buffer.Length);
                        }
                    }

                    outstm.Position = 0;
                    encoder.Finish();
                    encoder.End();
                    saveContext.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, saveContext.Stream);
                    saveContext.SecurityHandler.FinishEncrypt(saveContext.Stream);
                    break;

                case TiffCompressionCode.CcittRle:
                case TiffCompressionCode.CcittFax3:
                case TiffCompressionCode.CcittFax4:

                    // All strips are decoded with one decoder and joined, then re-encoded for the
                    // whole image with CcittEncoder. Its last argument is true for WhiteIsZero
                    // images.
                    PdfCosDictionary param = new PdfCosDictionary();

                    param[PdfNames.Columns] = new PdfCosNumber(this.ImageWidth);

                    // K is 1 for RLE, 0 for Fax3 and -1 for Fax4, matching the source settings
                    // chosen in CreateImageStream.
                    int kvalue = this.imageCompression == TiffCompressionCode.CcittRle
                        ? 1
                        : this.imageCompression == TiffCompressionCode.CcittFax3 ? 0 : -1;

                    param[PdfNames.K] = new PdfCosNumber(kvalue);
                    param[PdfNames.BlackIs1] = new PdfCosBoolean(false);

                    PdfBlockStream inputStreamx = new PdfBlockStream();
                    PdfBlockStream outputStreamx = new PdfBlockStream();

                    CcittDecoder ccittDecoder = new CcittDecoder(param);

                    for (i = 0; i < this.stripOffsets.Length; i++)
                    {
                        var pos = sourceStream.Seek(this.stripOffsets[i], SeekOrigin.Begin);
                        SubStream rle = new SubStream(sourceStream, stripByteCounts[i]);

                        ccittDecoder.Decode(rle).WriteTo(inputStreamx);
                    }

                    inputStreamx.Position = 0;

                    CcittEncoder codedStream = new CcittEncoder(this.ImageWidth, this.ImageHeight, inputStreamx, this.imagePhotometricInterpretation == PhotometricInterpretation.WhiteIsZero);
                    inputStreamx = (PdfBlockStream)codedStream.Encode();
                    // Here the whole encoded image is encrypted at once with EncryptData, rather
                    // than in parts.
                    inputStreamx = (PdfBlockStream)saveContext.SecurityHandler.EncryptData(inputStreamx, (int)objectNumber, 0);
                    inputStreamx.WriteTo(saveContext.Stream);

                    break;

                case TiffCompressionCode.OJpeg:
                    break;

                case TiffCompressionCode.Jpeg:
                    break;
                default:
                    break;
            }
        }

        private void WriteAlphaData(Stream sourceStream, SaveContext saveContext, long objectNumber)
        {
            // Save-time callback for the deferred soft mask. It reuses strip positions already
            // loaded by WriteImageData when present, and writes only alpha bytes, zlib compressed
            // and encrypted the same way.
            if (this.stripOffsets == null)
            {
                this.LoadStripOffsets();
            }

            if (this.stripOffsets == null)
            {
                return;
            }

            byte[] buffer = new byte[1048576];
            byte[] outbuffer = new byte[1048576];
            int outcount = 0;
            // The compressed-output array here is 1 MiB, so each write's compressed alpha must fit
            // in it.
            byte[] outbuffer2 = new byte[1048576];

            MemoryStream outstm = new MemoryStream(outbuffer2);
            ZlibBaseStream encoder = new ZlibBaseStream(outstm, CompressionMode.Compress, CompressionLevel.Default);

            int count = 0;
            int i = 0;

            switch (this.imageCompression)
            {
                case TiffCompressionCode.None:

                    saveContext.SecurityHandler.InitEncrypt((int)objectNumber, 0);

                    for (i = 0; i < this.stripOffsets.Length; i++)
                    {
                        var pos = sourceStream.Seek(this.stripOffsets[i], SeekOrigin.Begin);
                        SubStream rle = new SubStream(sourceStream, stripByteCounts[i]);

                        count = rle.Read(buffer, 0, buffer.Length);

                        while (count > 0)
                        {
                            outcount = 0;

                            // Each 4-byte pixel contributes its fourth byte, so R G B A R G B A
                            // gives A A. Every pixel is taken as four bytes with alpha last,
                            // whatever the colour space.
                            for (int j = 0; j < count; j += 4)
                            {
                                outbuffer[outcount++] = buffer[j + 3];
                            }

                            outstm.Position = 0;
                            var len = encoder.Write(outbuffer, 0, outcount);
                            saveContext.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, saveContext.Stream);

                            count = rle.Read(buffer, 0, buffer.Length);
                        }
                    }

                    outstm.Position = 0;
                    encoder.Finish();
                    encoder.End();
                    saveContext.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, saveContext.Stream);
                    saveContext.SecurityHandler.FinishEncrypt(saveContext.Stream);

                    break;

                case TiffCompressionCode.AdobeDeflate:
                case TiffCompressionCode.Deflate:

                    byte[] outbytes = null;
                    long decodedCount = 0;

                    PdfMemoryStream tempStm = new PdfMemoryStream(8 * 1024 * 1024);
                    ZlibBaseStream decoder = new ZlibBaseStream(tempStm, CompressionMode.Decompress, CompressionLevel.Default);

                    saveContext.SecurityHandler.InitEncrypt((int)objectNumber, 0);

                    for (i = 0; i < this.stripOffsets.Length; i++)
                    {
                        var pos = sourceStream.Seek(this.stripOffsets[i], SeekOrigin.Begin);
                        SubStream rle = new SubStream(sourceStream, stripByteCounts[i]);

                        count = rle.Read(buffer, 0, buffer.Length);

                        while (count > 0)
                        {
                            tempStm.Position = 0;
                            var len = decoder.Write(buffer, 0, count);
                            outbytes = tempStm.Buffer;
                            decodedCount = tempStm.Position;

                            outcount = 0;

                            // The j + 3 check skips a final incomplete group instead of reading
                            // past decodedCount.
                            for (int j = 0; j < decodedCount; j += 4)
                            {
                                if (j + 3 < decodedCount)
                                {
                                    outbuffer[outcount++] = outbytes[j + 3];
                                }
                            }

                            outstm.Position = 0;
                            len = encoder.Write(outbuffer, 0, outcount);
                            saveContext.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, saveContext.Stream);

                            count = rle.Read(buffer, 0, buffer.Length);
                        }

                        tempStm.Position = 0;
                        decoder.Finish();
                        decoder.End();

                        outbytes = tempStm.Buffer;
                        decodedCount = tempStm.Position;

                        if (decodedCount > 0)
                        {
                            outcount = 0;

                            for (int j = 0; j < decodedCount; j += 4)
                            {
                                if (j + 3 < decodedCount)
                                {
                                    outbuffer[outcount++] = outbytes[j + 3];
                                }
                            }

                            outstm.Position = 0;
                            var len = encoder.Write(outbuffer, 0, outcount);
                            saveContext.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, saveContext.Stream);
                        }
                    }

                    outstm.Position = 0;
                    encoder.Finish();
                    encoder.End();
                    saveContext.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, saveContext.Stream);
                    saveContext.SecurityHandler.FinishEncrypt(saveContext.Stream);

                    break;

                case TiffCompressionCode.Lzw:

                    MemoryStream inputStream = new MemoryStream(buffer);
                    PdfMemoryStream outputStream = new PdfMemoryStream(8 * 1024 * 1024);
                    LzwFilter tcpDeltaPredictor = new LzwFilter(null, true);

                    int[] bufx = new int[4];
                    int k = 0;
                    int @byte = 0;
                    // d is 4 with an extra sample and 3 without, regardless of photometric
                    // interpretation. bufx holds one slot per sample.
                    int d = 3;

                    if (this.imageExtraSamples != null)
                    {
                        d = 4;
                    }

                    int tiffImageWidth = this.ImageWidth;

                    saveContext.SecurityHandler.InitEncrypt((int)objectNumber, 0);

                    for (i = 0; i < this.stripOffsets.Length; i++)
                    {
                        bufx[0] = bufx[1] = bufx[2] = bufx[3] = 0;
                        k = 0;
                        @byte = 0;

                        tcpDeltaPredictor.ViewAddin(null, true);
                        tcpDeltaPredictor.UpdateFile();

                        var pos = sourceStream.Seek(this.stripOffsets[i], SeekOrigin.Begin);
                        SubStream rle = new SubStream(sourceStream, stripByteCounts[i]);

                        count = rle.Read(buffer, 0, buffer.Length);

                        while (count > 0)
                        {
                            inputStream.Position = 0;
                            outputStream.Position = 0;
                            tcpDeltaPredictor.ConnectTemplate(inputStream, outputStream);
                            outbytes = outputStream.Buffer;
                            decodedCount = outputStream.Position;

                            // The predictor is undone as in WriteImageData, so the alpha bytes
                            // picked below hold actual values rather than differences.
                            if (this.imagePredictor == 2) // tiff predictor
                            {
                                for (int m = 0; m < decodedCount; m++)
                                {
                                    @byte = m % d;

                                    outbytes[m] = (byte)((outbytes[m] + bufx[@byte]) % 256);
                                    bufx[@byte] = outbytes[m];

                                    k++;
                                    k %= tiffImageWidth * d;

                                    if (k == 0)
                                    {
                                        bufx[0] = bufx[1] = bufx[2] = bufx[3] = 0;
                                        k = 0;
                                        @byte = 0;
                                    }
                                }
                            }

                            outcount = 0;
                            for (int j = 0; j < decodedCount; j += 4)
                            {
                                if (j + 3 < decodedCount)
                                {
                                    outbuffer[outcount++] = outbytes[j + 3];
                                }
                            }

                            outstm.Position = 0;
                            encoder.Write(outbuffer, 0, outcount);
                            saveContext.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, saveContext.Stream);

                            count = rle.Read(buffer, 0, buffer.Length);
                        }
                    }

                    outstm.Position = 0;
                    encoder.Finish();
                    encoder.End();
                    saveContext.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, saveContext.Stream);
                    saveContext.SecurityHandler.FinishEncrypt(saveContext.Stream);

                    break;

                // No alpha data is written for CCITT images.
                case TiffCompressionCode.CcittRle:
                case TiffCompressionCode.CcittFax3:
                case TiffCompressionCode.CcittFax4:

                    break;

                case TiffCompressionCode.OJpeg:
                    break;

                case TiffCompressionCode.Jpeg:
                    break;
                default:
                    break;
            }
        }
    }
}
