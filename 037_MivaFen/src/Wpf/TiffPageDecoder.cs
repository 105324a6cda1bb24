/*
 * Converts one TIFF image directory into a PDF image stream, and adds a soft-mask stream when the
 * page carries an extra (alpha) sample. The caller fills Tags with the directory entries. It then
 * calls LoadBitsPerSample, LoadExtraSamples and LoadColorMap before LoadImageData, because
 * LoadStrips reads imageBitsPerSample, and it calls LoadStreamObject last. In immediate mode
 * CreateStreamObject decodes the strips already loaded, splits off alpha and re-encodes the pixels
 * as Flate or CCITT data. In deferred mode it returns DeferredImageStream objects whose WriteData
 * events run WriteImageData and WriteAlphaData; these re-read the strip table and compress chunk
 * by chunk from the same TIFF stream. Every method seeks that shared stream.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using MivaFen.Core;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Wpf
{
    /// <summary>
    /// One instance holds the state for one page. Nothing here clears imageStrips or imageTiles, so
    /// a second LoadImageData call appends every strip or tile again after the first set.
    /// </summary>
    internal class TiffPageDecoder
    {
        /// <summary>
        /// When true, pixel data is not decoded during LoadStreamObject; it is pulled from the TIFF
        /// stream later by the WriteData callbacks. When false, the strips already held in
        /// imageStrips are decoded and re-encoded at once.
        /// </summary>
        bool isDeferred;
        /// <summary>
        /// Set by LoadStreamObject and read again by WriteImageData and WriteAlphaData, so in
        /// deferred mode LoadStreamObject must run before the PDF is written.
        /// </summary>
        TiffCompression imageCompression;

        /// <summary>
        /// Also set in LoadStreamObject. It picks the Indexed, gray, RGB or CMYK color space, and
        /// the sample count that WriteImageData uses to undo LZW prediction.
        /// </summary>
        PhotometricInterpretation imagePhotometricInterpretation;
        /// <summary>
        /// Defaults to 1 in LoadStreamObject. Only the value 2 (horizontal differencing) changes
        /// any decoding path.
        /// </summary>
        int imagePredictor;

        /// <summary>
        /// Source reader. Its Stream is repositioned by every load and write method, so a caller
        /// must not rely on its position between calls.
        /// </summary>
        TiffReader imageFile;

        /// <summary>
        /// Tag-to-entry map filled by the caller. Each getter and load method checks ContainsKey
        /// first, so a missing tag gives a default value instead of an exception.
        /// </summary>
        Dictionary<TiffTag, TiffDirectoryEntry> imageTags;
        /// <summary>
        /// Parallel to stripByteCounts and filled by LoadStripInfo. It is set to null whenever the
        /// strip table cannot be read, and callers test only this array for null to decide whether
        /// strips exist.
        /// </summary>
        uint[] stripOffsets;
        uint[] stripByteCounts;
        /// <summary>
        /// Raw bytes of each strip in file order, added by LoadStrips and consumed by
        /// CreateStreamObject in immediate mode.
        /// </summary>
        List<byte[]> imageStrips;
        /// <summary>
        /// Raw bytes of each tile in file order, added by LoadTiles.
        /// </summary>
        List<byte[]> imageTiles;

        /// <summary>
        /// Palette as interleaved R,G,B bytes (three bytes per entry), built by LoadColorMap from
        /// the three separate 16-bit planes of the TIFF ColorMap.
        /// </summary>
        byte[] imageColorMap;
        /// <summary>
        /// Bits of each sample channel. Only element 0 becomes the PDF BitsPerComponent, and its
        /// Length is used as the channel count for the LZW predictor.
        /// </summary>
        uint[] imageBitsPerSample;
        /// <summary>
        /// Non-null only when an ExtraSamples tag was read. Its presence alone (not its values)
        /// switches every path to treating the data as color plus one alpha byte per pixel.
        /// </summary>
        uint[] imageExtraSamples;

        /// <summary>
        /// Starts with empty collections so the caller can fill Tags before any Load call. The
        /// strip table and the sample arrays stay null until their loaders run.
        /// </summary>
        internal TiffPageDecoder(TiffReader file, bool isDeferred)
        {
            this.imageFile = file;
            this.isDeferred = isDeferred;
            this.imageTags = new Dictionary<TiffTag, TiffDirectoryEntry>();
            this.imageStrips = new List<byte[]>();
            this.imageTiles = new List<byte[]>();
        }

        /// <summary>
        /// Returns the live dictionary and not a copy, which is how the caller supplies the
        /// directory entries this class reads.
        /// </summary>
        internal Dictionary<TiffTag, TiffDirectoryEntry> Tags
        {
            get
            {
                return this.imageTags;
            }
        }

        /// <summary>
        /// Live list, so anything a caller adds or removes here changes what CreateStreamObject
        /// encodes.
        /// </summary>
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
        /// Interleaved RGB palette, or null when LoadColorMap found no tag or the table did not fit
        /// in the stream. A non-null value makes LoadStreamObject build an Indexed color space.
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

        /// <summary>
        /// Null until LoadBitsPerSample succeeds. CreateStreamObject throws if it is still null and
        /// the compression is not Group 3 or Group 4 fax.
        /// </summary>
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

        /// <summary>
        /// Setting this to any non-null array makes the encoders split off a fourth byte per pixel
        /// as alpha and add an SMask.
        /// </summary>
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
        /// Returns -1 when the tag is absent, and that -1 would flow into the PDF Width and into
        /// the buffer sizes in ExtractAlpha. Callers are expected to supply the tag.
        /// </summary>
        internal int ImageWidth
        {
            get
            {
                int imageWidth = -1;

                if (this.imageTags.ContainsKey(TiffTag.ImageWidth))
                    imageWidth = (int)this.imageTags[TiffTag.ImageWidth].Value;

                return imageWidth;
            }
        }

        /// <summary>
        /// Same rule as ImageWidth: -1 when the ImageLength tag is missing.
        /// </summary>
        internal int ImageHeight
        {
            get
            {
                int imageLength = -1;

                if (this.imageTags.ContainsKey(TiffTag.ImageLength))
                    imageLength = (int)this.imageTags[TiffTag.ImageLength].Value;

                return imageLength;
            }
        }

        /// <summary>
        /// Returns 0.0 when the tag is absent. The rational RealValue is cast to int before it
        /// widens back to double, so 299.7 dpi comes back as 299.0.
        /// </summary>
        internal double HorizontalResolution
        {
            get
            {
                double resolution = 0.0;

                if (this.imageTags.ContainsKey(TiffTag.XResolution))
                    resolution = (int)this.imageTags[TiffTag.XResolution].RealValue;

                return resolution;
            }
        }

        /// <summary>
        /// Same truncation as HorizontalResolution: 72.5 becomes 72.0, and a missing tag gives 0.0.
        /// </summary>
        internal double VerticalResolution
        {
            get
            {
                double resolution = 0.0;

                if (this.imageTags.ContainsKey(TiffTag.YResolution))
                    resolution = (int)this.imageTags[TiffTag.YResolution].RealValue;

                return resolution;
            }
        }

        /// <summary>
        /// Returns -1 when the page has no TileWidth tag.
        /// </summary>
        internal int TileWidth
        {
            get
            {
                int tileWidth = -1;

                if (this.imageTags.ContainsKey(TiffTag.TileWidth))
                    tileWidth = (int)this.imageTags[TiffTag.TileWidth].Value;

                return tileWidth;
            }
        }

        /// <summary>
        /// Returns -1 when the page has no TileLength tag.
        /// </summary>
        internal int TileLength
        {
            get
            {
                int tileLength = -1;

                if (this.imageTags.ContainsKey(TiffTag.TileLength))
                    tileLength = (int)this.imageTags[TiffTag.TileLength].Value;

                return tileLength;
            }
        }

        /// <summary>
        /// Tiles take priority: when both tile tags exist, the strip tags are ignored even if
        /// present. When neither pair is complete, nothing is loaded and imageStrips stays empty.
        /// </summary>
        internal void LoadImageData()
        {
            if (imageTags.ContainsKey(TiffTag.TileOffsets) && imageTags.ContainsKey(TiffTag.TileByteCounts))
            {
                LoadTiles();
                return;
            }

            if (imageTags.ContainsKey(TiffTag.StripOffsets) && imageTags.ContainsKey(TiffTag.StripByteCounts))
            {
                LoadStrips();
            }
        }

        /// <summary>
        /// Reads the tile offset and byte-count tables, then copies each tile's bytes into
        /// imageTiles. Any bounds or read failure returns at once, so tiles read before the failure
        /// stay in the list.
        /// </summary>
        internal void LoadTiles()
        {
            if (imageTags.ContainsKey(TiffTag.TileOffsets))
            {
                if (imageTags.ContainsKey(TiffTag.TileByteCounts))
                {
                    TiffDirectoryEntry offsetTagInfo = imageTags[TiffTag.TileOffsets];

                    // A count of 1 means the entry's Value is the single offset itself, stored
                    // inline. Otherwise Value points to an array, and the check requires Count × 2
                    // bytes to fit from there before any seek.
                    if (offsetTagInfo.Count != 0x01 && !FitsInStream(offsetTagInfo.Value, (long)offsetTagInfo.Count * 0x02))
                    {
                        return;
                    }

                    uint[] tileOffsets = new uint[offsetTagInfo.Count];

                    // Inline case: no seek is needed because the directory entry already holds the
                    // value.
                    if (tileOffsets.Length == 0x01)
                    {
                        tileOffsets[0x00] = offsetTagInfo.Value;
                    }
                    else
                    {
                        // The offsets are read through imageFile, so each 16-bit or 32-bit value
                        // follows the reader's byte order and not a fixed one.
                        long pos = imageFile.Stream.Seek(offsetTagInfo.Value, SeekOrigin.Begin);

                        for (int i = 0x00; i < tileOffsets.Length; i++)
                        {
                            if (offsetTagInfo.DataType == TiffDataType.Short)
                            {
                                tileOffsets[i] = imageFile.ReadUInt16();
                            }
                            else
                            {
                                tileOffsets[i] = imageFile.ReadUInt32();
                            }
                        }
                    }

                    TiffDirectoryEntry byteCountTagInfo = imageTags[TiffTag.TileByteCounts];
                    if (byteCountTagInfo.Count != 0x01 && !FitsInStream(byteCountTagInfo.Value, (long)byteCountTagInfo.Count * 0x02))
                    {
                        return;
                    }

                    uint[] tileByteCounts = new uint[byteCountTagInfo.Count];

                    if (tileByteCounts.Length == 0x01)
                    {
                        tileByteCounts[0x00] = byteCountTagInfo.Value;
                    }
                    else
                    {
                        long pos = imageFile.Stream.Seek(byteCountTagInfo.Value, SeekOrigin.Begin);

                        for (int i = 0x00; i < tileByteCounts.Length; i++)
                        {
                            if (byteCountTagInfo.DataType == TiffDataType.Short)
                            {
                                tileByteCounts[i] = imageFile.ReadUInt16();
                            }
                            else
                            {
                                tileByteCounts[i] = imageFile.ReadUInt32();
                            }
                        }
                    }

                    // Offsets and byte counts are matched by index, so tables of different lengths
                    // are rejected before any tile data is read.
                    if (tileByteCounts.Length != tileOffsets.Length)
                    {
                        return;
                    }

                    for (int i = 0x00; i < tileOffsets.Length; i++)
                    {
                        // FitsInStream rejects a tile that runs past the end of the stream. With a
                        // 1000-byte file, offset 950 and length 100 fails because 100 > 50.
                        if (!FitsInStream(tileOffsets[i], tileByteCounts[i]))
                        {
                            return;
                        }

                        // A byte count above int.MaxValue would turn negative in this cast.
                        // FitsInStream has already capped it at the stream length.
                        byte[] tile = new byte[(int)tileByteCounts[i]];
                        imageFile.Stream.Seek(tileOffsets[i], SeekOrigin.Begin);

                        // A short read stops loading. A tile is never added partly filled.
                        if (imageFile.Stream.Read(tile, 0x00, tile.Length) != tile.Length)
                        {
                            return;
                        }

                        this.imageTiles.Add(tile);
                    }
                }
            }
        }

        /// <summary>
        /// Fills stripOffsets and stripByteCounts from the strip tags and leaves stripOffsets null
        /// on any failure. LoadStrips and both deferred callbacks call it, so it may run more than
        /// once and simply re-reads the same tables.
        /// </summary>
        void LoadStripInfo()
        {
            if (imageTags.ContainsKey(TiffTag.StripOffsets))
            {
                if (imageTags.ContainsKey(TiffTag.StripByteCounts))
                {
                    TiffDirectoryEntry offsetTagInfo = imageTags[TiffTag.StripOffsets];
                    // Same inline-or-array rule as for tiles: Count 1 means Value is the offset
                    // itself, and anything larger must leave Count × 2 bytes in the stream after
                    // Value.
                    if (offsetTagInfo.Count != 0x01 && !FitsInStream(offsetTagInfo.Value, (long)offsetTagInfo.Count * 0x02))
                    {
                        stripOffsets = null;
                        return;
                    }

                    // Allocated before the byte counts are checked, so a later failure has to
                    // reset it to null for callers to see "no strips".
                    stripOffsets = new uint[offsetTagInfo.Count];

                    // A single-strip image keeps its one offset inline in the entry.
                    if (stripOffsets.Length == 0x01)
                    {
                        stripOffsets[0x00] = offsetTagInfo.Value;
                    }
                    else
                    {
                        long pos = imageFile.Stream.Seek(offsetTagInfo.Value, SeekOrigin.Begin);

                        for (int i = 0x00; i < stripOffsets.Length; i++)
                        {
                            // A Short entry is read as a 16-bit value and any other type as
                            // 32-bit, both through the reader so the file's byte order applies.
                            if (offsetTagInfo.DataType == TiffDataType.Short)
                            {
                                stripOffsets[i] = imageFile.ReadUInt16();
                            }
                            else
                            {
                                stripOffsets[i] = imageFile.ReadUInt32();
                            }
                        }
                    }

                    TiffDirectoryEntry byteCountTagInfo = imageTags[TiffTag.StripByteCounts];
                    // A failure here clears stripOffsets and leaves stripByteCounts untouched. The
                    // callers test stripOffsets only.
                    if (byteCountTagInfo.Count != 0x01 && !FitsInStream(byteCountTagInfo.Value, (long)byteCountTagInfo.Count * 0x02))
                    {
                        stripOffsets = null;
                        return;
                    }

                    stripByteCounts = new uint[byteCountTagInfo.Count];

                    if (stripByteCounts.Length == 0x01)
                    {
                        stripByteCounts[0x00] = byteCountTagInfo.Value;
                    }
                    else
                    {
                        imageFile.Stream.Seek(byteCountTagInfo.Value, SeekOrigin.Begin);

                        for (int i = 0x00; i < stripByteCounts.Length; i++)
                        {
                            if (byteCountTagInfo.DataType == TiffDataType.Short)
                            {
                                stripByteCounts[i] = imageFile.ReadUInt16();
                            }
                            else
                            {
                                stripByteCounts[i] = imageFile.ReadUInt32();
                            }
                        }
                    }

                    // Lengths must match because every consumer indexes both arrays with the same
                    // loop variable taken from stripOffsets.Length.
                    if (stripByteCounts.Length != stripOffsets.Length)
                    {
                        stripOffsets = null;
                    }
                }
            }
        }

        /// <summary>
        /// Copies every strip into imageStrips, in order, after checking its bounds. It stops
        /// silently at the first strip that lies outside the stream or reads short, so imageStrips
        /// may end up holding only a prefix of the image.
        /// </summary>
        void LoadStrips()
        {
            LoadStripInfo();

            if (stripOffsets != null)
            {
                for (int i = 0x00; i < stripOffsets.Length; i++)
                {
                    // Checks against the current stream length before allocating, so a corrupt
                    // byte count cannot force a buffer larger than the file.
                    if (!FitsInStream(stripOffsets[i], stripByteCounts[i]))
                    {
                        return;
                    }

                    byte[] strip = new byte[(int)stripByteCounts[i]];
                    long pos = imageFile.Stream.Seek(stripOffsets[i], SeekOrigin.Begin);

                    if (imageFile.Stream.Read(strip, 0x00, strip.Length) != strip.Length)
                    {
                        return;
                    }

                    // Uncompressed 16-bit data from a little-endian file is byte-swapped here,
                    // because PDF reads multi-byte samples high byte first. Compressed strips are
                    // left alone, since their bytes only take that order after decoding. The test
                    // reads imageBitsPerSample, so LoadBitsPerSample must already have run.
                    if (imageBitsPerSample != null && imageBitsPerSample[0x00] == 16 && imageFile is LittleEndianTiffReader
                        && (!imageTags.ContainsKey(TiffTag.Compression) || (TiffCompression)(int)imageTags[TiffTag.Compression].Value == TiffCompression.Uncompressed))
                    {
                        // Swaps each byte pair in place: the bytes 0x34, 0x12 (little-endian
                        // 0x1234) become 0x12, 0x34. With an odd strip length the last byte is
                        // left as it is.
                        int sampleCount = strip.Length / 0x02;

                        for (int x = 0x00; x < sampleCount; x++)
                        {
                            byte low = strip[x * 0x02];
                            strip[x * 0x02] = strip[x * 0x02 + 0x01];
                            strip[x * 0x02 + 0x01] = low;
                        }
                    }

                    this.imageStrips.Add(strip);
                }
            }
        }

        /// <summary>
        /// Bounds test used before every seek-and-read of table or pixel data.
        /// </summary>
        private bool FitsInStream(long offset, long byteCount)
        {
            long streamLength = imageFile.Stream.Length;
            // Compares byteCount with streamLength - offset instead of adding offset + byteCount,
            // which keeps the sum from overflowing. A zero-length span at offset == streamLength
            // passes.
            return offset >= 0x00 && byteCount >= 0x00 && offset <= streamLength && byteCount <= streamLength - offset;
        }

        /// <summary>
        /// Rebuilds the palette as interleaved RGB bytes. The TIFF table stores all red values,
        /// then all green, then all blue, each as a 16-bit number, so Count is three times the
        /// number of entries. A table of Count 768 gives 256 entries and a 768-byte imageColorMap.
        /// </summary>
        internal void LoadColorMap()
        {
            if (this.imageTags.ContainsKey(TiffTag.ColorMap))
            {
                TiffDirectoryEntry colorMapTagInfo = imageTags[TiffTag.ColorMap];

                // Each entry takes two bytes, so Count × 2 bytes must fit from the table offset.
                // When they do not, imageColorMap stays as it was.
                if (!FitsInStream(colorMapTagInfo.Value, (long)colorMapTagInfo.Count * 0x02))
                {
                    return;
                }

                // The output is Count bytes: each 16-bit input value becomes one byte, placed at
                // 3*i, 3*i+1 or 3*i+2.
                this.imageColorMap = new byte[colorMapTagInfo.Count];
                // Integer division: a Count that is not a multiple of 3 leaves the last one or two
                // output bytes at zero.
                int count = colorMapTagInfo.Count / 0x03;

                // The three loops below read one after another from this position, so red, green
                // and blue must stay in this order.
                imageFile.Stream.Seek(colorMapTagInfo.Value, SeekOrigin.Begin);
                byte[] buffer = new byte[0x02];

                //Red values of the palette.
                for (int i = 0x00; i < count; i++)
                {
                    imageFile.Stream.Read(buffer, 0x00, buffer.Length);
                    // The two bytes are combined high byte first, whatever byte order the reader
                    // uses.
                    int red = 256 * buffer[0x00] + buffer[0x01];

                    // Values above 255 are taken as 16-bit and scaled to 0–255 with rounding:
                    // 65535 gives 255 and 32768 gives 128 (127.50 + 0.5). Values of 255 or less
                    // are taken as already 8-bit and copied unchanged.
                    if (red > 0xFF)
                    {
                        imageColorMap[0x03 * i] = (byte)((255.0 * red) / 65535.0 + 0.5);
                    }
                    else
                    {
                        imageColorMap[0x03 * i] = (byte)red;
                    }
                }

                //Green values of the palette.
                for (int i = 0x00; i < count; i++)
                {
                    imageFile.Stream.Read(buffer, 0x00, buffer.Length);
                    int green = 256 * buffer[0x00] + buffer[0x01];

                    if (green > 0xFF)
                    {
                        imageColorMap[0x03 * i + 0x01] = (byte)((255.0 * green) / 65535.0 + 0.5);
                    }
                    else
                    {
                        imageColorMap[0x03 * i + 0x01] = (byte)green;
                    }
                }

                //Blue values of the palette.
                for (int i = 0x00; i < count; i++)
                {
                    int read = imageFile.Stream.Read(buffer, 0x00, buffer.Length);
                    int blue = 256 * buffer[0x00] + buffer[0x01];

                    if (blue > 0xFF)
                    {
                        imageColorMap[0x03 * i + 0x02] = (byte)((255.0 * blue) / 65535.0 + 0.5);
                    }
                    else
                    {
                        imageColorMap[0x03 * i + 0x02] = (byte)blue;
                    }
                }
            }
        }

        /// <summary>
        /// Fills imageBitsPerSample with one entry per channel. A missing tag leaves it null, which
        /// CreateStreamObject treats as an error except for fax compressions.
        /// </summary>
        internal void LoadBitsPerSample()
        {
            if (imageTags.ContainsKey(TiffTag.BitsPerSample))
            {
                TiffDirectoryEntry bitsPerSampleTagInfo = imageTags[TiffTag.BitsPerSample];

                // With a single channel the bit count is stored inline in Value, so it is used
                // without a seek.
                if (bitsPerSampleTagInfo.Count == 0x01)
                {
                    this.imageBitsPerSample = new uint[0x01];
                    imageBitsPerSample[0x00] = bitsPerSampleTagInfo.Value;
                    return;
                }

                // With several channels Value is read as an offset, and Count × 2 bytes must fit
                // there. If they do not, the array stays null.
                if (!FitsInStream(bitsPerSampleTagInfo.Value, (long)bitsPerSampleTagInfo.Count * 0x02))
                {
                    return;
                }

                this.imageFile.Stream.Seek(bitsPerSampleTagInfo.Value, SeekOrigin.Begin);
                this.imageBitsPerSample = new uint[bitsPerSampleTagInfo.Count];

                for (int i = 0x00; i < bitsPerSampleTagInfo.Count; i++)
                {
                    // The element size follows the entry's type: Long is read as 32-bit and every
                    // other type as 16-bit.
                    if (bitsPerSampleTagInfo.DataType == TiffDataType.Long)
                    {
                        imageBitsPerSample[i] = imageFile.ReadUInt32();
                    }
                    else
                    {
                        imageBitsPerSample[i] = imageFile.ReadUInt16();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the ExtraSamples values with the same inline-or-offset rule as LoadBitsPerSample.
        /// Any non-null result switches the encoders to alpha handling, whatever the values are.
        /// </summary>
        internal void LoadExtraSamples()
        {
            if (imageTags.ContainsKey(TiffTag.ExtraSamples))
            {
                TiffDirectoryEntry extraSamplesTagInfo = imageTags[TiffTag.ExtraSamples];

                if (extraSamplesTagInfo.Count == 0x01)
                {
                    this.imageExtraSamples = new uint[0x01];
                    imageExtraSamples[0x00] = extraSamplesTagInfo.Value;
                    return;
                }

                if (!FitsInStream(extraSamplesTagInfo.Value, (long)extraSamplesTagInfo.Count * 0x02))
                {
                    return;
                }

                // Count × 2 bytes were checked from this offset. A Long entry reads four bytes per
                // value from here.
                long pos = imageFile.Stream.Seek(extraSamplesTagInfo.Value, SeekOrigin.Begin);
                this.imageExtraSamples = new uint[extraSamplesTagInfo.Count];

                for (int i = 0x00; i < extraSamplesTagInfo.Count; i++)
                {
                    if (extraSamplesTagInfo.DataType == TiffDataType.Long)
                    {
                        imageExtraSamples[i] = imageFile.ReadUInt32();
                    }
                    else
                    {
                        imageExtraSamples[i] = imageFile.ReadUInt16();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the photometric, compression and predictor tags into fields, builds the image
        /// stream through CreateStreamObject, then sets its ColorSpace. isMask only reaches the
        /// DeferredImageStream constructors.
        /// </summary>
        internal PdfCosStream LoadStreamObject(bool isMask)
        {
            TiffDirectoryEntry photometricInterpretationTag = null;
            imagePhotometricInterpretation = PhotometricInterpretation.WhiteIsZero;

            // PhotometricInterpretation is required: without it the method throws before any
            // stream is created, and the fields keep their defaults.
            if (!imageTags.ContainsKey(TiffTag.PhotometricInterpretation))
            {
                throw new TiffDecodeException(StringTable.GetString(27654));
            }

            photometricInterpretationTag = imageTags[TiffTag.PhotometricInterpretation];
            // The tag value is cast straight to the enum, so a value outside the handled cases
            // reaches the switch below and gets no ColorSpace.
            imagePhotometricInterpretation = (PhotometricInterpretation)(int)photometricInterpretationTag.Value;

            // With no Compression tag the data is treated as uncompressed.
            imageCompression = TiffCompression.Uncompressed;

            TiffDirectoryEntry compressionTag;
            if (imageTags.ContainsKey(TiffTag.Compression))
            {
                compressionTag = imageTags[TiffTag.Compression];
                imageCompression = (TiffCompression)(int)compressionTag.Value;
            }

            // Predictor 1 means no prediction; only 2 changes the LZW paths.
            imagePredictor = 1;

            TiffDirectoryEntry predictorTag;
            if (imageTags.ContainsKey(TiffTag.Predictor))
            {
                predictorTag = imageTags[TiffTag.Predictor];
                imagePredictor = (int)predictorTag.Value;
            }

            // Runs after the three fields are set, because the deferred callbacks it registers
            // read imageCompression, imagePredictor and imagePhotometricInterpretation when the
            // PDF is later written.
            PdfCosStream pdfCosStream = CreateStreamObject(imageCompression, imagePredictor, imagePhotometricInterpretation, isMask);

            // Both gray interpretations map to DeviceGray. The inversion for WhiteIsZero is
            // handled only in the CCITT paths, through BlackIs1 and the encoder flag, not through
            // a Decode array.
            switch (imagePhotometricInterpretation)
            {
                case PhotometricInterpretation.WhiteIsZero:
                case PhotometricInterpretation.BlackIsZero:
                    pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;

                case PhotometricInterpretation.Rgb:
                    pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;

                case PhotometricInterpretation.Palette:
                    // Indexed color space: [/Indexed /DeviceRGB hival lookup], with the lookup
                    // table stored as its own Flate stream. A 768-byte map gives hival = 768 / 3 -
                    // 1 = 255.
                    if (imageColorMap != null)
                    {
                        PdfCosStream pdfColorMapData = new PdfCosStream();
                        pdfColorMapData[PdfNames.Filter] = PdfNames.FlateDecode;
                        pdfColorMapData.InternalStream = Filter.FlateEncode(new MemoryStream(imageColorMap));

                        PdfCosArray colorSpaceArray = new PdfCosArray();
                        colorSpaceArray.Add(PdfNames.Indexed);
                        colorSpaceArray.Add(PdfNames.DeviceRGB);
                        colorSpaceArray.Add(new PdfCosNumber(imageColorMap.Length / 0x03 - 0x01));
                        colorSpaceArray.Add(pdfColorMapData);
                        pdfCosStream[PdfNames.ColorSpace] = colorSpaceArray;
                    }
                    else
                    {
                        // When no color map could be loaded, the palette indices are written as
                        // gray levels.
                        pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    }
                    break;

                // Separated data is declared DeviceCMYK, with no check of the ink count.
                case PhotometricInterpretation.Separated:
                    pdfCosStream[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
                    break;
            }

            return pdfCosStream;
        }

        /// <summary>
        /// Builds the image dictionary (Subtype, size, BitsPerComponent, Filter) and, in immediate
        /// mode, the encoded pixel data. Pixels are always re-encoded as Flate, or as CCITT Group 4
        /// (K = -1) for 1-bit and fax data, whatever the source compression was. Alpha, when
        /// present, goes into a separate gray SMask stream.
        /// </summary>
        PdfCosStream CreateStreamObject(TiffCompression compression, int predictor, PhotometricInterpretation photometricInterpretation, bool isMask)
        {
            PdfCosStream pdfStreamObject = null;

            // Immediate mode returns a plain stream that is filled below. Deferred mode returns a
            // DeferredImageStream over the TIFF stream, whose data is produced by WriteImageData
            // when the PDF is written.
            if (!this.isDeferred)
            {
                pdfStreamObject = new PdfCosStream();
            }
            else
            {
                Stream dataSourceStream = imageFile.Stream;
                // The second argument is true only for a mask request on a page with no extra
                // samples.
                DeferredImageStream deferredStream = new DeferredImageStream(dataSourceStream, this.imageExtraSamples == null && isMask);
                deferredStream.WriteData += new WriteDataHandler(WriteImageData);
                pdfStreamObject = deferredStream;
            }

            pdfStreamObject[PdfNames.Subtype] = PdfNames.Image;
            pdfStreamObject[PdfNames.Width] = new PdfCosNumber(ImageWidth);
            pdfStreamObject[PdfNames.Height] = new PdfCosNumber(ImageHeight);

            // Only the first channel's bit count is written. For 8,8,8,8 RGBA that is 8, which
            // also suits the single-byte alpha plane.
            if (BitsPerSample != null)
            {
                pdfStreamObject[PdfNames.BitsPerComponent] = new PdfCosNumber(BitsPerSample[0]);
            }
            else if (compression == TiffCompression.Group3Fax || compression == TiffCompression.Group4Fax)
            {
                pdfStreamObject[PdfNames.BitsPerComponent] = new PdfCosNumber(1); //Output from CCITT decoder is always one bit per pixel.
            }
            else
            {
                // Non-fax data without BitsPerSample has no usable sample depth, so the method
                // throws.
                throw new TiffDecodeException(StringTable.GetString(27733));
            }

            bool hasAlpha = false;
            bool segmentHasAlpha = false;

            // pdfAlphaStream collects one alpha byte per pixel from ExtractAlpha. It stays null
            // when there are no extra samples, which also keeps the SMask test below false in
            // immediate mode.
            PdfBlockStream pdfAlphaStream = null;

            if (this.imageExtraSamples != null)
            {
                pdfAlphaStream = new PdfBlockStream();
            }

            PdfBlockStream pdfDataStream = new PdfBlockStream();

            switch (compression)
            {
                case TiffCompression.Uncompressed:
                    pdfStreamObject[PdfNames.Filter] = PdfNames.FlateDecode;

                    // In deferred mode this case only sets Filter; the data comes from
                    // WriteImageData.
                    if (!this.isDeferred)
                    {
                        if (this.imageExtraSamples != null)
                        {
                            // Each strip is split into color bytes, appended to pdfDataStream, and
                            // alpha bytes, appended to pdfAlphaStream, in strip order so rows stay
                            // aligned.
                            for (int i = 0x00; i < imageStrips.Count; i++)
                            {
                                ExtractAlpha(new MemoryStream(imageStrips[i]), photometricInterpretation, pdfAlphaStream, out segmentHasAlpha).WriteTo(pdfDataStream);
                                hasAlpha |= segmentHasAlpha;
                            }
                        }
                        else
                        {
                            for (int i = 0x00; i < imageStrips.Count; i++)
                            {
                                pdfDataStream.Write(imageStrips[i], 0x00, imageStrips[i].Length);
                            }
                        }

                        // If every alpha byte was 0xFF the page is fully opaque, so the alpha data
                        // is dropped. Its zero length then stops the SMask from being added.
                        if (!hasAlpha && pdfAlphaStream != null)
                        {
                            pdfAlphaStream.SetLength(0x00);
                        }

                        // Rewinds the buffer just written so the encoder reads it from the start.
                        pdfDataStream.Position = 0x00;

                        // 1-bit images are re-encoded as CCITT Group 4 (K = -1). The encoder is
                        // told whether white is zero, and the dictionary declares BlackIs1 false.
                        if (BitsPerSample[0] == 0x01)
                        {
                            CcittEncoder encoder = new CcittEncoder(ImageWidth, ImageHeight, pdfDataStream, photometricInterpretation == PhotometricInterpretation.WhiteIsZero);
                            pdfStreamObject.InternalStream = encoder.Encode();
                            PdfCosDictionary decodeParameters = new PdfCosDictionary();
                            decodeParameters[PdfNames.Columns] = new PdfCosNumber(ImageWidth);
                            decodeParameters[PdfNames.K] = new PdfCosNumber(-1);
                            decodeParameters[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                            pdfStreamObject[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                            pdfStreamObject[PdfNames.DecodeParms] = decodeParameters;
                        }
                        else
                        {
                            // Any other bit depth is deflated whole, matching the FlateDecode
                            // filter set above.
                            pdfStreamObject.InternalStream = Filter.FlateEncode(pdfDataStream);
                        }
                    }

                    break;
                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:
                    if (!this.isDeferred)
                    {
                        // Each strip is a complete zlib stream, so each is inflated on its own
                        // before its alpha is split off and its bytes appended.
                        for (int i = 0x00; i < imageStrips.Count; i++)
                        {
                            // The local is named for tiles but holds the inflated bytes of one
                            // strip.
                            PdfBlockStream tileDataStream = Filter.FlateDecode(new MemoryStream(imageStrips[i]));

                            if (this.imageExtraSamples != null)
                            {
                                tileDataStream = ExtractAlpha(tileDataStream, photometricInterpretation, pdfAlphaStream, out segmentHasAlpha);
                            }

                            hasAlpha |= segmentHasAlpha;
                            tileDataStream.WriteTo(pdfDataStream);
                        }

                        // Same opaque-alpha rule as the uncompressed case: an all-0xFF alpha plane
                        // is discarded.
                        if (!hasAlpha && pdfAlphaStream != null)
                        {
                            pdfAlphaStream.SetLength(0x00);
                        }

                        pdfDataStream.Position = 0x00;
                        pdfStreamObject.InternalStream = Filter.FlateEncode(pdfDataStream);
                    }

                    pdfStreamObject[PdfNames.Filter] = PdfNames.FlateDecode;
                    break;

                case TiffCompression.LZW:
                    // LZW data is decoded here and re-deflated, so the output filter is
                    // FlateDecode and not LZWDecode.
                    pdfStreamObject[PdfNames.Filter] = PdfNames.FlateDecode;

                    if (!this.isDeferred)
                    {
                        PdfCosDictionary pdfDecodeParams = new PdfCosDictionary();
                        // Colors is the number of channels, taken from BitsPerSample.Length, so
                        // for RGBA it is 4, alpha included, because prediction works on the
                        // interleaved samples.
                        pdfDecodeParams[PdfNames.Colors] = new PdfCosNumber(BitsPerSample.Length);
                        pdfDecodeParams[PdfNames.BitsPerComponent] = new PdfCosNumber(BitsPerSample[0]);
                        pdfDecodeParams[PdfNames.Columns] = pdfStreamObject[PdfNames.Width];
                        pdfDecodeParams[PdfNames.Predictor] = new PdfCosNumber(2); //Tiff predictor.

                        LzwFilter lzwDecoder = new LzwFilter((PdfCosDictionary)null);

                        for (int i = 0x00; i < imageStrips.Count; i++)
                        {
                            // The decoder is re-initialized per strip because TIFF starts a new
                            // LZW code table in every strip.
                            lzwDecoder.Initialize(null, false);
                            PdfBlockStream tileDataStream = lzwDecoder.DecodeStream(new MemoryStream(imageStrips[i]));

                            // With predictor 2 the horizontal differences are undone with the
                            // dictionary above before alpha is split off. Otherwise the alpha
                            // bytes would still be differences.
                            if (predictor == 2)
                            {
                                PdfBlockStream tileDataDecodedStream = new PdfBlockStream();
                                Filter.DecodePredictor(tileDataStream, pdfDecodeParams, tileDataDecodedStream, true);
                                tileDataStream = tileDataDecodedStream;
                            }

                            if (this.imageExtraSamples != null)
                            {
                                tileDataStream = ExtractAlpha(tileDataStream, photometricInterpretation, pdfAlphaStream, out segmentHasAlpha);
                            }

                            hasAlpha |= segmentHasAlpha;
                            tileDataStream.WriteTo(pdfDataStream);
                        }

                        if (!hasAlpha && pdfAlphaStream != null)
                        {
                            pdfAlphaStream.SetLength(0x00);
                        }

                        pdfDataStream.Position = 0x00;

                        // Same 1-bit rule as the uncompressed case: the pixels are re-encoded as
                        // CCITT Group 4 instead of Flate.
                        if (BitsPerSample[0] == 0x01)
                        {
                            CcittEncoder encoder = new CcittEncoder(ImageWidth, ImageHeight, pdfDataStream, photometricInterpretation == PhotometricInterpretation.WhiteIsZero);
                            pdfStreamObject.InternalStream = encoder.Encode();
                            PdfCosDictionary decodeParameters = new PdfCosDictionary();
                            decodeParameters[PdfNames.Columns] = new PdfCosNumber(ImageWidth);
                            decodeParameters[PdfNames.K] = new PdfCosNumber(-1);
                            decodeParameters[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                            pdfStreamObject[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                            pdfStreamObject[PdfNames.DecodeParms] = decodeParameters;
                        }
                        else
                        {
                            pdfStreamObject.InternalStream = Filter.FlateEncode(pdfDataStream);
                        }
                    }
                    break;

                case TiffCompression.Group3Fax:
                case TiffCompression.Group4Fax:
                case TiffCompression.CCITT1D:
                    {
                        // This dictionary first drives decoding of the source fax data and is then
                        // reused as the output DecodeParms once K is changed to -1.
                        PdfCosDictionary pdfDecodeParams = new PdfCosDictionary();
                        pdfDecodeParams[PdfNames.Columns] = new PdfCosNumber(ImageWidth);

                        int pdfK;
                        // The decoder's K follows the source compression: CCITT1D gives 1, Group 3
                        // gives 0 and Group 4 gives -1.
                        switch (compression)
                        {
                            case TiffCompression.CCITT1D:
                                pdfK = 1;
                                break;

                            case TiffCompression.Group3Fax:
                                pdfK = 0;
                                break;

                            default:
                                pdfK = -1;
                                break;
                        }

                        pdfDecodeParams[PdfNames.K] = new PdfCosNumber(pdfK);

                        // WhiteIsZero sets BlackIs1 true for decoding the source data, and any
                        // other interpretation sets false.
                        if (photometricInterpretation == PhotometricInterpretation.WhiteIsZero)
                        {
                            pdfDecodeParams[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                        }
                        else
                        {
                            pdfDecodeParams[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                        }

                        if (!this.isDeferred)
                        {
                            // Group 4 and CCITT1D go through CcittDecoder, which takes all strips
                            // at once together with RowsPerStrip (0 when absent) and FillOrder (1
                            // when absent). Group 3 is decoded strip by strip further down.
                            if (compression == TiffCompression.Group4Fax || compression == TiffCompression.CCITT1D)
                            {
                                int rowsPerStrip = 0;
                                int fillOrder = 1;

                                if (Tags.ContainsKey(TiffTag.RowsPerStrip))
                                    rowsPerStrip = (int)Tags[TiffTag.RowsPerStrip].Value;
                                if (Tags.ContainsKey(TiffTag.FillOrder))
                                    fillOrder = (int)Tags[TiffTag.FillOrder].Value;

                                CcittDecoder decoder = new CcittDecoder(compression, ImageWidth, ImageHeight, rowsPerStrip, imageStrips, fillOrder);
                                pdfDataStream = decoder.Decode();
                            }
                            else
                            {
                                // Rows is set only while decoding, so each Group 3 strip is
                                // decoded with its expected height. It is cleared after the loop.
                                if (Tags.ContainsKey(TiffTag.RowsPerStrip))
                                {
                                    pdfDecodeParams[PdfNames.Rows] = new PdfCosNumber((double)Tags[TiffTag.RowsPerStrip].Value);
                                }

                                CcittFaxDecoder pdfCcittDecoder = new CcittFaxDecoder(pdfDecodeParams);

                                for (int i = 0x00; i < imageStrips.Count; i++)
                                {
                                    PdfBlockStream tiffTileStreamData = new PdfBlockStream();
                                    pdfCcittDecoder.Decode(new PdfMemoryStream(imageStrips[i]), tiffTileStreamData);
                                    tiffTileStreamData.WriteTo(pdfDataStream);
                                    // Reset between strips because each strip starts a fresh coded
                                    // segment.
                                    pdfCcittDecoder.Reset();
                                }

                                // Setting Rows to null takes it out again before this dictionary
                                // becomes the output DecodeParms.
                                pdfDecodeParams[PdfNames.Rows] = null;
                            }

                            pdfDataStream.Position = 0x00;

                            // The decoded bitmap is always re-encoded as Group 4. That is why K is
                            // forced to -1 below, whatever the source compression was.
                            CcittEncoder encoder = new CcittEncoder(ImageWidth, ImageHeight, pdfDataStream, false);
                            pdfStreamObject.InternalStream = encoder.Encode();
                        }

                        pdfStreamObject[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                        // Overwrites the decoding K, because the emitted data is the encoder's
                        // Group 4 output.
                        pdfDecodeParams[PdfNames.K] = new PdfCosNumber(-1);
                        pdfStreamObject[PdfNames.DecodeParms] = pdfDecodeParams;
                    }

                    break;

                case TiffCompression.JPEG:
                    break;

                case TiffCompression.JPEG2:
                    break;
            }

            // && binds before ||. Immediate mode adds an SMask only when alpha bytes survived the
            // opaque check. Deferred mode adds one whenever extra samples exist, because the alpha
            // bytes cannot be inspected before writing.
            if (pdfAlphaStream != null && pdfAlphaStream.Length > 0x00 || this.isDeferred && this.imageExtraSamples != null)
            {
                PdfCosStream pdfCosAlphaStream = null;

                // In deferred mode the alpha stream is another DeferredImageStream over the same
                // TIFF stream, filled by WriteAlphaData.
                if (this.isDeferred)
                {
                    DeferredImageStream deferredAlphaStream = new DeferredImageStream(this.imageFile.Stream, isMask);
                    deferredAlphaStream.WriteData += new WriteDataHandler(WriteAlphaData);
                    pdfCosAlphaStream = deferredAlphaStream;
                }
                else
                {
                    pdfCosAlphaStream = new PdfCosStream();
                }

                pdfCosAlphaStream[PdfNames.Width] = new PdfCosNumber(ImageWidth);
                pdfCosAlphaStream[PdfNames.Height] = new PdfCosNumber(ImageHeight);
                // The mask uses the first channel's depth, so one alpha byte per pixel assumes
                // 8-bit samples.
                pdfCosAlphaStream[PdfNames.BitsPerComponent] = new PdfCosNumber(BitsPerSample[0]);
                pdfCosAlphaStream[PdfNames.Subtype] = PdfNames.Image;
                pdfCosAlphaStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                pdfCosAlphaStream[PdfNames.Filter] = PdfNames.FlateDecode;

                if (!this.isDeferred)
                {
                    pdfCosAlphaStream.InternalStream = Filter.FlateEncode(pdfAlphaStream);
                }

                // Attached to the color image as its SMask.
                pdfStreamObject[PdfNames.SMask] = pdfCosAlphaStream;
            }

            return pdfStreamObject;
        }

        /// <summary>
        /// Splits interleaved pixel data into color bytes, which it returns, and alpha bytes, which
        /// it writes to alphaStream. It works one image row at a time and sets hasAlpha when any
        /// alpha byte is not 0xFF.
        /// </summary>
        PdfBlockStream ExtractAlpha(System.IO.Stream colorMappedDataStream, PhotometricInterpretation photometricInterpretation, System.IO.Stream alphaStream, out bool hasAlpha)
        {
            PdfBlockStream dataStream = new PdfBlockStream();
            int pixelCount = 0;
            int sampleCount = 0;
            // Defaults are for gray plus alpha: each pixel is 2 bytes, 1 copied as color and 1
            // written as alpha.
            int outputSampleCount = 2;
            int copySampleCount = 1;
            int writeSampleCount = 1;

            int pixelsPerStrip = ImageWidth;
            hasAlpha = false;

            if (photometricInterpretation == PhotometricInterpretation.Rgb)
            {
                // For RGB the byte counts come from the bit counts. 8,8,8,8 gives 32 / 8 = 4 bytes
                // per pixel and 24 / 8 = 3 color bytes. 16,16,16,16 gives 8 and 6, and still only
                // 1 alpha byte is written.
                if (BitsPerSample.Length >= 0x04)
                {
                    outputSampleCount = 0x00;

                    for (int i = 0x00; i < BitsPerSample.Length; i++)
                    {
                        outputSampleCount += (int)BitsPerSample[i];
                    }

                    outputSampleCount /= 0x08;
                    copySampleCount = (int)(BitsPerSample[0x00] + BitsPerSample[0x01] + BitsPerSample[0x02]) / 0x08;
                    writeSampleCount = 1;
                }
                else
                {
                    // RGB with fewer than four BitsPerSample entries is treated as 8-bit RGBA.
                    outputSampleCount = 4;
                    copySampleCount = 3;
                    writeSampleCount = 1;
                }

            }

            // Row sizes in bytes: for a 100-pixel RGBA row the input buffer is 400 bytes and the
            // color output 300.
            pixelCount = outputSampleCount * pixelsPerStrip;
            sampleCount = copySampleCount * pixelsPerStrip;

            byte[] tiffInputBuffer = new byte[pixelCount];
            byte[] imgOutputBuffer = new byte[sampleCount];

            // Each Read fills one row buffer, and the whole buffer is processed as one row.
            while (colorMappedDataStream.Read(tiffInputBuffer, 0x00, tiffInputBuffer.Length) > 0x00)
            {
                for (int i = 0x00; i < pixelsPerStrip; i++)
                {
                    // Copies the leading color bytes of pixel i into their packed position. For
                    // width 2, [R G B A R G B A] becomes [R G B R G B].
                    Array.Copy(tiffInputBuffer, outputSampleCount * i, imgOutputBuffer, copySampleCount * i, copySampleCount);
                }

                if (alphaStream != null)
                {
                    for (int i = 0x00; i < pixelsPerStrip; i++)
                    {
                        // The alpha bytes start right after the color bytes of each pixel.
                        alphaStream.Write(tiffInputBuffer, outputSampleCount * i + copySampleCount, writeSampleCount);

                        for (int x = 0x00; x < writeSampleCount; x++)
                        {
                            // Any value other than fully opaque (0xFF) marks the page as having
                            // real transparency.
                            if (tiffInputBuffer[outputSampleCount * i + copySampleCount + x] != 0xFF)
                            {
                                hasAlpha = true;
                            }
                        }
                    }
                }

                dataStream.Write(imgOutputBuffer, 0, imgOutputBuffer.Length);
            }

            return dataStream;
        }

        /// <summary>
        /// WriteData callback for the deferred color stream. It re-reads the strip table, streams
        /// each strip from the source in 1 MiB chunks, decodes them as needed, drops the alpha
        /// byte, and passes the result through one zlib compressor into the PDF writer. Fax data is
        /// instead built whole and re-encoded as CCITT.
        /// </summary>
        private void WriteImageData(Stream sourceStream, StreamWriteContext context, long streamLength)
        {
            // The strip table is re-read from the tags here, so this callback does not need
            // LoadStrips to have run.
            LoadStripInfo();

            if (stripOffsets == null)
            {
                return;
            }

            // 1 MiB is read per chunk. The 5 MiB encoded buffer must hold the compressor's output
            // for one chunk, because a MemoryStream over a fixed array cannot grow.
            byte[] tiffInputBuffer = new byte[0x100000];
            byte[] imgOutputBuffer = new byte[0x100000];
            byte[] encodedBuffer = new byte[0x500000];
            // The compressor writes into encodedBuffer. Resetting Position to 0 before each write
            // means the bytes produced by that write sit at the start of the buffer, and Position
            // then gives their count.
            MemoryStream encodedDataStream = new MemoryStream(encodedBuffer);
            // One compressor serves the whole stream, so chunks from all strips form a single
            // deflate stream, completed only by Finish at the end.
            ZlibTransform encoder = new ZlibTransform(encodedDataStream, ZlibMode.Compress, ZlibLevel.Default);
            int length = 0x00;
            int bytesRead = 0x00;

            switch (this.imageCompression)
            {
                case TiffCompression.Uncompressed:
                    {
                        // Begin, the Write calls and End bracket all the bytes this callback emits
                        // for the stream.
                        context.Writer.Begin((int)streamLength, 0);

                        for (int i = 0x00; i < stripOffsets.Length; i++)
                        {
                            sourceStream.Seek(stripOffsets[i], SeekOrigin.Begin);
                            // SubStream limits reading to this strip's byte count, so the read
                            // loop ends at the end of the strip and not at the end of the file.
                            SubStream dataSource = new SubStream(sourceStream, stripByteCounts[i]);

                            bytesRead = dataSource.Read(tiffInputBuffer, 0x00, tiffInputBuffer.Length);
                            while (bytesRead > 0x00)
                            {
                                if (this.imageExtraSamples != null)
                                {
                                    length = 0x00;

                                    // Each 4-byte group is taken as one RGBA pixel and only its
                                    // first three bytes are kept. A full 1 MiB chunk (262,144
                                    // pixels) gives 786,432 color bytes.
                                    for (int x = 0x00; x < bytesRead; x += 0x04)
                                    {
                                        imgOutputBuffer[length++] = tiffInputBuffer[x];
                                        imgOutputBuffer[length++] = tiffInputBuffer[x + 0x01];
                                        imgOutputBuffer[length++] = tiffInputBuffer[x + 0x02];
                                    }

                                    encodedDataStream.Position = 0x00;
                                    encoder.Write(imgOutputBuffer, 0x00, length);
                                    context.Writer.Write(encodedBuffer, 0x00, (int)encodedDataStream.Position, context.OutputStream);
                                }
                                else
                                {
                                    encodedDataStream.Position = 0x00;
                                    encoder.Write(tiffInputBuffer, 0x00, bytesRead);
                                    context.Writer.Write(encodedBuffer, 0x00, (int)encodedDataStream.Position, context.OutputStream);
                                }

                                bytesRead = dataSource.Read(tiffInputBuffer, 0x00, tiffInputBuffer.Length);
                            }
                        }

                        // Finish flushes the compressor's remaining output. The reset before it
                        // places those final bytes at the start of encodedBuffer for the last
                        // Write.
                        encodedDataStream.Position = 0x00;
                        encoder.Finish();
                        encoder.Close();
                        context.Writer.Write(encodedBuffer, 0x00, (int)encodedDataStream.Position, context.OutputStream);
                        context.Writer.End(context.OutputStream);
                        break;
                    }
                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:
                    {
                        // Deflate-compressed strips are inflated into an 8 MiB PdfMemoryStream,
                        // and its Position after each write is the number of inflated bytes for
                        // that chunk.
                        byte[] buffer = null;
                        long bufferLength = 0x00;
                        PdfMemoryStream tiffTileStreamData = new PdfMemoryStream(8192 * 1024);
                        ZlibTransform dataDecoder = new ZlibTransform(tiffTileStreamData, ZlibMode.Decompress, ZlibLevel.Default);
                        context.Writer.Begin((int)streamLength, 0);

                        for (int i = 0x00; i < stripOffsets.Length; i++)
                        {
                            sourceStream.Seek(stripOffsets[i], SeekOrigin.Begin);
                            SubStream dataSource = new SubStream(sourceStream, stripByteCounts[i]);

                            bytesRead = dataSource.Read(tiffInputBuffer, 0x00, tiffInputBuffer.Length);
                            while (bytesRead > 0x00)
                            {
                                tiffTileStreamData.Position = 0x00;
                                // Feeding the compressed chunk to the inflater puts the bytes it
                                // produces at the start of tiffTileStreamData.Buffer, because
                                // Position was reset just before.
                                dataDecoder.Write(tiffInputBuffer, 0x00, bytesRead);
                                buffer = tiffTileStreamData.Buffer;
                                bufferLength = tiffTileStreamData.Position;

                                if (imageExtraSamples != null)
                                {
                                    length = 0x00;

                                    for (int x = 0x00; x < bufferLength; x += 0x04)
                                    {
                                        imgOutputBuffer[length++] = buffer[x];

                                        // An inflated chunk need not end on a pixel boundary, so
                                        // the second and third bytes are copied only when they
                                        // exist.
                                        if (x + 0x01 < bufferLength)
                                        {
                                            imgOutputBuffer[length++] = buffer[x + 0x01];
                                        }
                                        if (x + 0x02 < bufferLength)
                                        {
                                            imgOutputBuffer[length++] = buffer[x + 0x02];
                                        }
                                    }

                                    encodedDataStream.Position = 0x00;
                                    encoder.Write(imgOutputBuffer, 0x00, length);
                                    context.Writer.Write(encodedBuffer, 0x00, (int)encodedDataStream.Position, context.OutputStream);
                                }
                                else
                                {
                                    encodedDataStream.Position = 0x00;
                                    encoder.Write(buffer, 0x00, (int)bufferLength);
                                    context.Writer.Write(encodedBuffer, 0x00, (int)encodedDataStream.Position, context.OutputStream);
                                }

                                bytesRead = dataSource.Read(tiffInputBuffer, 0x00, tiffInputBuffer.Length);
                            }

                            // Finish drains any inflated bytes still held after the strip's last
                            // chunk. They pass through the same alpha-dropping path.
                            tiffTileStreamData.Position = 0x00;
                            dataDecoder.Finish();
                            dataDecoder.Close();
                            buffer = tiffTileStreamData.Buffer;
                            bufferLength = tiffTileStreamData.Position;

                            if (bufferLength > 0x00)
                            {
                                if (imageExtraSamples != null)
                                {
                                    length = 0x00;

                                    for (int x = 0x00; x < bufferLength; x += 0x04)
                                    {
                                        imgOutputBuffer[length++] = buffer[x];

                                        if (x + 0x01 < bufferLength)
                                        {
                                            imgOutputBuffer[length++] = buffer[x + 0x01];
                                        }
                                        if (x + 0x02 < bufferLength)
                                        {
                                            imgOutputBuffer[length++] = buffer[x + 0x02];
                                        }
                                    }

                                    encodedDataStream.Position = 0x00;
                                    encoder.Write(imgOutputBuffer, 0x00, length);
                                    context.Writer.Write(encodedBuffer, 0x00, (int)encodedDataStream.Position, context.OutputStream);
                                }
                                else
                                {
                                    encodedDataStream.Position = 0x00;
                                    encoder.Write(buffer, 0x00, (int)bufferLength);
                                    context.Writer.Write(encodedBuffer, 0x00, (int)encodedDataStream.Position, context.OutputStream);
                                }
                            }

                        }

                        encodedDataStream.Position = 0x00;
                        encoder.Finish();
                        encoder.Close();
                        context.Writer.Write(encodedBuffer, 0x00, (int)encodedDataStream.Position, context.OutputStream);
                        context.Writer.End(context.OutputStream);
                    }
                    break;
                case TiffCompression.LZW:
                    {
                        // tiffTileStreamData wraps tiffInputBuffer itself, so every Read into that
                        // buffer is at once the LZW decoder's input. No copy is made.
                        MemoryStream tiffTileStreamData = new MemoryStream(tiffInputBuffer);
                        PdfMemoryStream imgTileStreamData = new PdfMemoryStream(8192 * 1024);
                        // The second constructor argument and the BeginDecode call below let one
                        // strip be decoded chunk by chunk with its code table carried across
                        // chunks.
                        LzwFilter dataDecoder = new LzwFilter((PdfCosDictionary)null, true);

                        int[] prediction = new int[0x04];
                        int index = 0x00;
                        int previous = 0x00;
                        int predictions = 0x00;

                        // Samples per pixel for undoing the predictor: 3 for RGB, 4 for CMYK and 1
                        // otherwise, plus one when an alpha sample is present.
                        switch (imagePhotometricInterpretation)
                        {
                            case PhotometricInterpretation.Rgb:
                                predictions = 0x03;
                                break;

                            case PhotometricInterpretation.Separated:
                                predictions = 0x04;
                                break;

                            default:
                                predictions = 0x01;
                                break;
                        }

                        if (imageExtraSamples != null)
                        {
                            predictions++;
                        }

                        int pixelsPerRow = ImageWidth;

                        context.Writer.Begin((int)streamLength, 0);

                        for (int i = 0x00; i < stripOffsets.Length; i++)
                        {
                            // Predictor state and the decoder are reset at every strip, because
                            // each strip is coded independently.
                            prediction[0x00] = prediction[0x01] = prediction[0x02] = prediction[0x03] = 0x00;
                            index = 0x00;
                            previous = 0x00;
                            dataDecoder.Initialize(null, true);
                            dataDecoder.BeginDecode();
                            sourceStream.Seek(stripOffsets[i], SeekOrigin.Begin);
                            SubStream dataSource = new SubStream(sourceStream, stripByteCounts[i]);

                            bytesRead = dataSource.Read(tiffInputBuffer, 0x00, tiffInputBuffer.Length);
                            while (bytesRead > 0x00)
                            {
                                tiffTileStreamData.Position = 0x00;
                                imgTileStreamData.Position = 0x00;
                                // Only the input side is reset per chunk, so the decoder reads the
                                // new bytes in tiffInputBuffer from the start.
                                dataDecoder.ResetInput();
                                dataDecoder.Decode(tiffTileStreamData, imgTileStreamData);
                                byte[] buffer = imgTileStreamData.Buffer;
                                long bufferLength = imgTileStreamData.Position;

                                // Undoes horizontal differencing: each byte adds the previous byte
                                // of the same sample slot, modulo 256. For RGB, width 2, the bytes
                                // [10,20,30,1,2,3] become [10,20,30,11,22,33].
                                if (imagePredictor == 0x02)
                                {
                                    for (int x = 0x00; x < bufferLength; x++)
                                    {
                                        index = x % predictions;
                                        buffer[x] = (byte)((buffer[x] + prediction[index]) % 256);
                                        prediction[index] = buffer[x];
                                        previous++;
                                        // After pixelsPerRow × predictions bytes (one full row)
                                        // the running sums reset to zero, because differencing
                                        // restarts at every row.
                                        previous %= pixelsPerRow * predictions;
                                        if (previous == 0x00)
                                        {
                                            prediction[0x00] = prediction[0x01] = prediction[0x02] = prediction[0x03] = 0x00;
                                            previous = 0x00;
                                            index = 0x00;
                                        }
                                    }
                                }

                                // Alpha is dropped by keeping the first three bytes of each 4-byte
                                // group, with the same partial-pixel guards as the Deflate case.
                                if (imageExtraSamples != null)
                                {
                                    length = 0x00;

                                    for (int x = 0x00; x < bufferLength; x += 0x04)
                                    {
                                        imgOutputBuffer[length++] = buffer[x];

                                        if (x + 0x01 < bufferLength)
                                        {
                                            imgOutputBuffer[length++] = buffer[x + 0x01];
                                        }

                                        if (x + 0x02 < bufferLength)
                                        {
                                            imgOutputBuffer[length++] = buffer[x + 0x02];
                                        }
                                    }

                                    encodedDataStream.Position = 0x00;
                                    encoder.Write(imgOutputBuffer, 0x00, length);
                                    context.Writer.Write(encodedBuffer, 0x00, (int)encodedDataStream.Position, context.OutputStream);
                                }
                                else
                                {
                                    encodedDataStream.Position = 0x00;
                                    encoder.Write(buffer, 0x00, (int)bufferLength);
                                    context.Writer.Write(encodedBuffer, 0x00, (int)encodedDataStream.Position, context.OutputStream);
                                }

                                bytesRead = dataSource.Read(tiffInputBuffer, 0x00, tiffInputBuffer.Length);
                            }
                        }

                        encodedDataStream.Position = 0x00;
                        encoder.Finish();
                        encoder.Close();
                        context.Writer.Write(encodedBuffer, 0x00, (int)encodedDataStream.Position, context.OutputStream);
                        context.Writer.End(context.OutputStream);
                    }
                    break;
                case TiffCompression.Group3Fax:
                case TiffCompression.Group4Fax:
                case TiffCompression.CCITT1D:
                    {
                        // Fax data is decoded into a full 1-bit bitmap, then re-encoded and
                        // written at once, not chunk by chunk. This dictionary serves only the
                        // Group 3 decoder.
                        PdfCosDictionary pdfDecodeParams = new PdfCosDictionary();
                        pdfDecodeParams[PdfNames.Columns] = new PdfCosNumber(this.ImageWidth);

                        int pdfK;
                        switch (this.imageCompression)
                        {
                            case TiffCompression.CCITT1D:
                                pdfK = 1;
                                break;

                            case TiffCompression.Group3Fax:
                                pdfK = 0;
                                break;

                            default:
                                pdfK = -1;
                                break;
                        }

                        pdfDecodeParams[PdfNames.K] = new PdfCosNumber(pdfK);

                        if (this.imagePhotometricInterpretation == PhotometricInterpretation.WhiteIsZero)
                        {
                            pdfDecodeParams[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                        }
                        else
                        {
                            pdfDecodeParams[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                        }

                        int rowsPerStrip = 0;
                        int fillOrder = 1;

                        if (Tags.ContainsKey(TiffTag.RowsPerStrip))
                            rowsPerStrip = (int)Tags[TiffTag.RowsPerStrip].Value;
                        if (Tags.ContainsKey(TiffTag.FillOrder))
                            fillOrder = (int)Tags[TiffTag.FillOrder].Value;

                        PdfBlockStream dataStream = new PdfBlockStream();

                        // Group 4 and CCITT1D strips are decoded one at a time, each with its own
                        // CcittDecoder sized to that strip's rows.
                        if (this.imageCompression == TiffCompression.Group4Fax || this.imageCompression == TiffCompression.CCITT1D)
                        {
                            List<byte[]> stripData = new List<byte[]>();
                            int remainingRows = this.ImageHeight;
                            int stripRows = this.ImageHeight;

                            for (int i = 0x00; i < stripOffsets.Length; i++)
                            {
                                if (!FitsInStream(stripOffsets[i], stripByteCounts[i]))
                                {
                                    break;
                                }

                                sourceStream.Seek(stripOffsets[i], SeekOrigin.Begin);
                                byte[] strip = new byte[(int)stripByteCounts[i]];
                                sourceStream.Read(strip, 0x00, strip.Length);
                                stripData.Clear();
                                stripData.Add(strip);

                                // The last strip may be shorter. With height 100 and RowsPerStrip
                                // 32 the strips get 32, 32, 32 and 4 rows. When RowsPerStrip is 0,
                                // every strip is given the full height.
                                if (rowsPerStrip != 0)
                                {
                                    stripRows = Math.Min(remainingRows, rowsPerStrip);
                                }

                                CcittDecoder decoder = new CcittDecoder(this.imageCompression, this.ImageWidth, stripRows, rowsPerStrip, stripData, fillOrder);
                                PdfBlockStream stripStream = decoder.Decode();
                                stripStream.WriteTo(dataStream);
                                // Decreases by the full RowsPerStrip even for the short last
                                // strip, which only matters if more strips follow.
                                remainingRows -= rowsPerStrip;
                            }
                        }
                        else
                        {
                            // Rows tells the Group 3 decoder how many rows each strip holds.
                            if (rowsPerStrip != 0)
                            {
                                pdfDecodeParams[PdfNames.Rows] = new PdfCosNumber(rowsPerStrip);
                            }

                            CcittFaxDecoder pdfCcittDecoder = new CcittFaxDecoder(pdfDecodeParams);

                            // The loop count comes from imageStrips while the bytes come from
                            // stripOffsets, so the strips loaded earlier decide how many strips
                            // are decoded here.
                            for (int i = 0; i < imageStrips.Count; ++i)
                            {
                                sourceStream.Seek(stripOffsets[i], SeekOrigin.Begin);
                                SubStream stripSource = new SubStream(sourceStream, stripByteCounts[i]);

                                PdfBlockStream tiffTileStreamData = new PdfBlockStream();
                                pdfCcittDecoder.Decode(stripSource, tiffTileStreamData);
                                tiffTileStreamData.WriteTo(dataStream);
                                pdfCcittDecoder.Reset();
                            }

                            pdfDecodeParams[PdfNames.Rows] = null;
                        }

                        dataStream.Position = 0x00;

                        // The whole decoded page is re-encoded as Group 4, matching the K = -1
                        // DecodeParms that CreateStreamObject declared.
                        CcittEncoder pdfCcittFaxEncoder = new CcittEncoder(this.ImageWidth, this.ImageHeight, dataStream, false);
                        dataStream = (PdfBlockStream)pdfCcittFaxEncoder.Encode();
                        // The PDF writer encodes the finished data for this stream's declared
                        // length before it is copied to the output.
                        dataStream = (PdfBlockStream)context.Writer.EncodeStream(dataStream, (int)streamLength, 0);
                        dataStream.WriteTo(context.OutputStream);
                    }
                    break;
                case TiffCompression.JPEG:
                    break;
                case TiffCompression.JPEG2:
                    break;
            }
        }

        /// <summary>
        /// WriteData callback for the deferred SMask stream. It reads the same strips as
        /// WriteImageData but keeps only the fourth byte of each 4-byte pixel, and compresses those
        /// through its own zlib stream. Fax and JPEG compressions write nothing here.
        /// </summary>
        private void WriteAlphaData(Stream sourceStream, StreamWriteContext context, long streamLength)
        {
            // The table is re-read only when it is not loaded yet, so when WriteImageData has
            // already run on this instance its arrays are reused.
            if (stripOffsets == null)
            {
                LoadStripInfo();
            }

            if (stripOffsets == null)
            {
                return;
            }

            byte[] tiffInputBuffer = new byte[0x100000];
            byte[] imgOutputBuffer = new byte[0x100000];
            int length = 0x00;
            // 1 MiB of encoded space is enough per chunk here, because each 1 MiB input chunk
            // yields at most 256 KiB of alpha bytes.
            byte[] encodedBuffer = new byte[0x100000];
            MemoryStream encodedDataStream = new MemoryStream(encodedBuffer);
            ZlibTransform encoder = new ZlibTransform(encodedDataStream, ZlibMode.Compress, ZlibLevel.Default);
            int bytesRead = 0x00;

            switch (this.imageCompression)
            {
                case TiffCompression.Uncompressed:
                    {
                        context.Writer.Begin((int)streamLength, 0);

                        for (int i = 0x00; i < stripOffsets.Length; i++)
                        {
                            sourceStream.Seek(stripOffsets[i], SeekOrigin.Begin);
                            SubStream dataSource = new SubStream(sourceStream, stripByteCounts[i]);

                            bytesRead = dataSource.Read(tiffInputBuffer, 0x00, tiffInputBuffer.Length);
                            while (bytesRead > 0x00)
                            {
                                length = 0x00;

                                // Keeps byte 3 of each group: a chunk holding [R G B A R G B A]
                                // yields [A A].
                                for (int x = 0x00; x < bytesRead; x += 0x04)
                                {
                                    imgOutputBuffer[length++] = tiffInputBuffer[x + 0x03];
                                }

                                encodedDataStream.Position = 0x00;
                                encoder.Write(imgOutputBuffer, 0x00, length);
                                context.Writer.Write(encodedBuffer, 0x00, (int)encodedDataStream.Position, context.OutputStream);
                                bytesRead = dataSource.Read(tiffInputBuffer, 0x00, tiffInputBuffer.Length);
                            }
                        }

                        encodedDataStream.Position = 0x00;
                        encoder.Finish();
                        encoder.Close();
                        context.Writer.Write(encodedBuffer, 0x00, (int)encodedDataStream.Position, context.OutputStream);
                        context.Writer.End(context.OutputStream);
                        break;
                    }
                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:
                    {
                        byte[] buffer = null;
                        long bufferLength = 0x00;
                        PdfMemoryStream tiffTileStreamData = new PdfMemoryStream(8192 * 1024);
                        ZlibTransform dataDecoder = new ZlibTransform(tiffTileStreamData, ZlibMode.Decompress, ZlibLevel.Default);
                        context.Writer.Begin((int)streamLength, 0);

                        for (int i = 0x00; i < stripOffsets.Length; i++)
                        {
                            sourceStream.Seek(stripOffsets[i], SeekOrigin.Begin);
                            SubStream dataSource = new SubStream(sourceStream, stripByteCounts[i]);

                            bytesRead = dataSource.Read(tiffInputBuffer, 0x00, tiffInputBuffer.Length);
                            while (bytesRead > 0x00)
                            {
                                tiffTileStreamData.Position = 0x00;
                                dataDecoder.Write(tiffInputBuffer, 0x00, bytesRead);
                                buffer = tiffTileStreamData.Buffer;
                                bufferLength = tiffTileStreamData.Position;
                                length = 0x00;

                                // The guard skips a trailing partial pixel that has no alpha byte
                                // in this inflated chunk.
                                for (int x = 0x00; x < bufferLength; x += 0x04)
                                {
                                    if (x + 0x03 < bufferLength)
                                    {
                                        imgOutputBuffer[length++] = buffer[x + 0x03];
                                    }
                                }

                                encodedDataStream.Position = 0x00;
                                encoder.Write(imgOutputBuffer, 0x00, length);
                                context.Writer.Write(encodedBuffer, 0x00, (int)encodedDataStream.Position, context.OutputStream);
                                bytesRead = dataSource.Read(tiffInputBuffer, 0x00, tiffInputBuffer.Length);
                            }

                            tiffTileStreamData.Position = 0x00;
                            dataDecoder.Finish();
                            dataDecoder.Close();
                            buffer = tiffTileStreamData.Buffer;
                            bufferLength = tiffTileStreamData.Position;

                            if (bufferLength > 0x00)
                            {
                                length = 0x00;

                                for (int x = 0x00; x < bufferLength; x += 0x04)
                                {
                                    if (x + 0x03 < bufferLength)
                                    {
                                        imgOutputBuffer[length++] = buffer[x + 0x03];
                                    }
                                }

                                encodedDataStream.Position = 0x00;
                                encoder.Write(imgOutputBuffer, 0x00, length);
                                context.Writer.Write(encodedBuffer, 0x00, (int)encodedDataStream.Position, context.OutputStream);
                            }

                        }

                        encodedDataStream.Position = 0x00;
                        encoder.Finish();
                        encoder.Close();
                        context.Writer.Write(encodedBuffer, 0x00, (int)encodedDataStream.Position, context.OutputStream);
                        context.Writer.End(context.OutputStream);
                    }
                    break;
                case TiffCompression.LZW:
                    {
                        MemoryStream tiffTileStreamData = new MemoryStream(tiffInputBuffer);
                        PdfMemoryStream imgTileStreamData = new PdfMemoryStream(8192 * 1024);
                        LzwFilter dataDecoder = new LzwFilter((PdfCosDictionary)null, true);

                        int[] prediction = new int[0x04];
                        int index = 0x00;
                        int previous = 0x00;
                        // The predictor stride here is 3, or 4 with extra samples, whatever the
                        // photometric interpretation, so RGBA data is undone with a four-byte
                        // stride.
                        int predictions = 0x03;

                        if (imageExtraSamples != null)
                        {
                            predictions = 0x04;
                        }

                        int pixelsPerRow = ImageWidth;

                        context.Writer.Begin((int)streamLength, 0);

                        for (int i = 0x00; i < stripOffsets.Length; i++)
                        {
                            prediction[0x00] = prediction[0x01] = prediction[0x02] = prediction[0x03] = 0x00;
                            index = 0x00;
                            previous = 0x00;
                            dataDecoder.Initialize(null, true);
                            dataDecoder.BeginDecode();
                            sourceStream.Seek(stripOffsets[i], SeekOrigin.Begin);
                            SubStream dataSource = new SubStream(sourceStream, stripByteCounts[i]);

                            bytesRead = dataSource.Read(tiffInputBuffer, 0x00, tiffInputBuffer.Length);
                            while (bytesRead > 0x00)
                            {
                                tiffTileStreamData.Position = 0x00;
                                imgTileStreamData.Position = 0x00;
                                dataDecoder.Decode(tiffTileStreamData, imgTileStreamData);
                                byte[] buffer = imgTileStreamData.Buffer;
                                long bufferLength = imgTileStreamData.Position;

                                if (imagePredictor == 0x02)
                                {
                                    for (int x = 0x00; x < bufferLength; x++)
                                    {
                                        index = x % predictions;
                                        buffer[x] = (byte)((buffer[x] + prediction[index]) % 256);
                                        prediction[index] = buffer[x];
                                        previous++;
                                        previous %= pixelsPerRow * predictions;
                                        if (previous == 0x00)
                                        {
                                            prediction[0x00] = prediction[0x01] = prediction[0x02] = prediction[0x03] = 0x00;
                                            previous = 0x00;
                                            index = 0x00;
                                        }
                                    }
                                }

                                // Alpha is taken after the predictor is undone, so the bytes
                                // written are real opacity values and not differences.
                                length = 0x00;

                                for (int x = 0x00; x < bufferLength; x += 0x04)
                                {
                                    if (x + 0x03 < bufferLength)
                                    {
                                        imgOutputBuffer[length++] = buffer[x + 0x03];
                                    }
                                }

                                encodedDataStream.Position = 0x00;
                                encoder.Write(imgOutputBuffer, 0x00, length);
                                context.Writer.Write(encodedBuffer, 0x00, (int)encodedDataStream.Position, context.OutputStream);
                                bytesRead = dataSource.Read(tiffInputBuffer, 0x00, tiffInputBuffer.Length);
                            }
                        }

                        encodedDataStream.Position = 0x00;
                        encoder.Finish();
                        encoder.Close();
                        context.Writer.Write(encodedBuffer, 0x00, (int)encodedDataStream.Position, context.OutputStream);
                        context.Writer.End(context.OutputStream);
                    }
                    break;
                // Fax, JPEG and JPEG2 compressions produce no alpha bytes.
                case TiffCompression.Group3Fax:
                case TiffCompression.Group4Fax:
                case TiffCompression.CCITT1D:
                    break;
                case TiffCompression.JPEG:
                    break;
                case TiffCompression.JPEG2:
                    break;
            }
        }
    }
}
