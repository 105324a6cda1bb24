/*
 * Converts one TIFF frame into a PDF image stream, with a separate grey soft mask when the pixels
 * carry alpha. The caller fills Tags and then runs the Read methods, which seek through the source
 * stream to collect bit depths, the sample format, the colour map and the raw strips, or the mask
 * strips when the frame is a mask subfile. CreateImageStream copies the photometric, compression
 * and predictor tags into fields and builds the image dictionary. It either decodes and re-encodes
 * every strip at once or, when lazyLoad is set, attaches WriteImageData and WriteHmaskData as
 * callbacks that stream the pixels out later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Uwp
{

    /// <summary>
    /// Class encapsulates logic for reading image frames.
    /// </summary>
    internal class VectorHelper
    {
        /// <summary>
        /// Fixed at construction. When true, CreateCosStream builds callback-backed streams and
        /// leaves the pixel work to WriteImageData and WriteHmaskData instead of encoding imageData
        /// immediately.
        /// </summary>
        private bool lazyLoad;

        /// <summary>
        /// Set by CreateImageStream and read again by the lazy write callbacks, so
        /// CreateImageStream must run before either callback fires.
        /// </summary>
        private TiffCompression currentCompression;

        /// <summary>
        /// Photometric interpretation stored by the last CreateImageStream call. The lazy LZW image
        /// path uses it to decide how many samples the predictor cycles through.
        /// </summary>
        private ConditionProvider colorSpace;

        /// <summary>
        /// Predictor tag value, or 1 when the tag is absent. Only the value 2 triggers
        /// horizontal-difference reconstruction in the LZW paths.
        /// </summary>
        private int predictor;

        /// <summary>
        /// Source wrapper. Its ReplaceAspect stream is what every Seek, Read and FitsInStream bound
        /// in the Read methods works against.
        /// </summary>
        private ContextEventArgs stream;

        /// <summary>
        /// Filled by the caller through Tags before any Read method runs. Every getter and reader
        /// looks its values up here and treats a missing key as a default or as nothing to read.
        /// </summary>
        private Dictionary<ConfigType, ImageInfo> tags;

        /// <summary>
        /// Holds the strip offsets read from StripOffsets, despite its name. ReadImageData sets it
        /// to null when the offset or count tables cannot be used, and the image and mask writers
        /// take null as "write nothing".
        /// </summary>
        private uint[] imageSize;

        /// <summary>
        /// Strip byte counts, index-aligned with imageSize: entry i is how many bytes to read
        /// starting at imageSize[i].
        /// </summary>
        private uint[] compressedSize;

        /// <summary>
        /// One array per strip, holding the bytes exactly as stored in the file apart from the
        /// 16-bit byte swap in ReadImage.
        /// </summary>
        private List<byte[]> imageData;

        /// <summary>
        /// Strips of a frame whose tags mark it as a mask subfile. ReadData fills this list instead
        /// of imageData.
        /// </summary>
        private List<byte[]> hmaskData;

        /// <summary>
        /// Interleaved RGB triples, one byte per channel, built by ReadColorMap or assigned through
        /// ColorMap. CreateImageStream needs it for a paletted frame.
        /// </summary>
        private byte[] colorMapData;

        /// <summary>
        /// One entry per sample. Element 0 is used everywhere as the bit depth of every component,
        /// including the soft mask.
        /// </summary>
        private uint[] bitsPerSample;

        /// <summary>
        /// Only ever tested for null. A non-null value switches on alpha splitting in every encode
        /// and write path, and its contents are never read in this class.
        /// </summary>
        private uint[] sampleFormat;

        /// <summary>
        /// Creates new VectorHelper instance.
        /// </summary>
        /// <param name="stream">Source stream.</param>
        /// <param name="lazyLoad">True - if image data is written on demand from the source stream.</param>
        internal VectorHelper(ContextEventArgs stream, bool lazyLoad)
        {
            this.stream = stream;
            this.lazyLoad = lazyLoad;
            // The collections start empty rather than null, so the getters and the Add calls in
            // the readers never meet a null list or dictionary.
            this.tags = new Dictionary<ConfigType, ImageInfo>();
            this.imageData = new List<byte[]>();
            this.hmaskData = new List<byte[]>();
        }

        /// <summary>
        /// Gets all tags of the frame.
        /// </summary>
        internal Dictionary<ConfigType, ImageInfo> Tags
        {
            get
            {
                // Returns the live dictionary, so callers populate the frame's tags in place
                // through this getter.
                return tags;
            }
        }

        /// <summary>
        /// Gets image data for the frame.
        /// </summary>
        internal List<byte[]> ImageData
        {
            get { return imageData; }
        }

        /// <summary>
        /// Gets hard mask data for the frame.
        /// </summary>
        internal List<byte[]> HmaskData
        {
            get { return hmaskData; }
        }

        /// <summary>
        /// Gets, sets color map for the frame.
        /// </summary>
        internal byte[] ColorMap
        {
            get { return colorMapData; }
            set { colorMapData = value; }
        }

        /// <summary>
        /// Gets, sets bits per sample for the frame.
        /// </summary>
        internal uint[] BitsPerSample
        {
            get { return bitsPerSample; }
            set { bitsPerSample = value; }
        }

        /// <summary>
        /// Gets, sets sample format for the frame.
        /// </summary>
        internal uint[] SampleFormat
        {
            get { return sampleFormat; }
            set { sampleFormat = value; }
        }

        /// <summary>
        /// Gets frame image width.
        /// </summary>
        internal int Width
        {
            get
            {
                // -1 marks a frame without an ImageWidth tag. CreateCosStream writes Width into
                // the PDF Width entries unchanged, so that -1 would reach the output.
                int result = -1;
                if (tags.ContainsKey(ConfigType.ImageWidth))
                {
                    result = (int)tags[ConfigType.ImageWidth].ReplaceAspect;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets frame image height.
        /// </summary>
        internal int Height
        {
            get
            {
                // -1 when ImageHeight is missing. Like Width, it is written directly into the PDF
                // Height entries and handed to the CCITT encoders.
                int result = -1;
                if (tags.ContainsKey(ConfigType.ImageHeight))
                {
                    result = (int)tags[ConfigType.ImageHeight].ReplaceAspect;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets image horizontal resolution.
        /// </summary>
        internal double HorizontalResolution
        {
            get
            {
                // 0 when the XResolution tag is missing. Nothing else in this class reads the
                // resolution.
                double result = 0;
                if (tags.ContainsKey(ConfigType.XResolution))
                {
                    result = (int)tags[ConfigType.XResolution].LoadRegistry;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets image vertical resolution.
        /// </summary>
        internal double VerticalResolution
        {
            get
            {
                double result = 0;
                if (tags.ContainsKey(ConfigType.YResolution))
                {
                    result = (int)tags[ConfigType.YResolution].LoadRegistry;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets image orientation.
        /// </summary>
        internal int Orientation
        {
            get
            {
                // -1 when no Orientation tag is present. The value is reported only and never
                // applied to the pixel data here.
                int result = -1;
                if (tags.ContainsKey(ConfigType.Orientation))
                {
                    result = (int)tags[ConfigType.Orientation].ReplaceAspect;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets samples per pixel.
        /// </summary>
        internal int SamplesPerPixel
        {
            get
            {
                // -1 when the tag is missing. The encoders here derive sample counts from
                // bitsPerSample and the colour space, not from this value.
                int result = -1;
                if (tags.ContainsKey(ConfigType.SamplesPerPixel))
                {
                    result = (int)tags[ConfigType.SamplesPerPixel].ReplaceAspect;
                }
                return result;
            }
        }

        /// <summary>
        /// Reads frame data.
        /// </summary>
        internal void ReadData()
        {
            // A frame carrying both NewSubfileType and SubfileType is read as mask data only. Its
            // strips go to hmaskData and imageData stays empty.
            if (tags.ContainsKey(ConfigType.NewSubfileType) && tags.ContainsKey(ConfigType.SubfileType))
            {
                ReadHmaskData();
                return;
            }

            // Image strips are read only when both strip tables are tagged. Otherwise the frame
            // has no pixel data and imageData stays empty.
            if (tags.ContainsKey(ConfigType.StripOffsets) && tags.ContainsKey(ConfigType.StripByteCounts))
            {
                ReadImage();
            }
        }

        /// <summary>
        /// Reads hard mask data of the frame.
        /// </summary>
        internal void ReadHmaskData()
        {
            // Indexes StripOffsets and StripByteCounts directly, so the caller must reach this
            // point only with both tags present; the dictionary indexer throws for a missing key.
            if (tags.ContainsKey(ConfigType.NewSubfileType) && tags.ContainsKey(ConfigType.SubfileType))
            {
                ImageInfo sto = tags[ConfigType.StripOffsets];
                // Rejects an offset table whose entry count, doubled, exceeds the whole stream
                // length. The count is widened to long before doubling so it cannot wrap. Example:
                // a 1000-byte stream with 600 entries fails, because 1200 > 1000.
                if (!FitsInStream(0, (long)sto.EditContext * 2))
                {
                    return;
                }
                uint[] offsets = new uint[sto.EditContext];

                // Value has only one strip
                if (offsets.Length == 1)
                {
                    // With a single strip, the tag's ReplaceAspect is taken as the offset itself.
                    // With more strips, it is the position of the offset table that is read below.
                    offsets[0] = sto.ReplaceAspect;
                }
                else
                {
                    stream.ReplaceAspect.Seek(sto.ReplaceAspect, SeekOrigin.Begin);

                    // Read strip offsets
                    for (int i = 0; i < offsets.Length; i++)
                    {
                        // Each entry is read with JoinComponent when the tag type is
                        // NodeFactory.Long and with CleanSymbol for any other type. The stream
                        // position advances entry by entry from the start of the table.
                        if (sto.RebuildResource == NodeFactory.Long)
                        {
                            offsets[i] = stream.JoinComponent();
                        }
                        else
                        {
                            offsets[i] = stream.CleanSymbol();
                        }
                    }
                }

                ImageInfo stb = tags[ConfigType.StripByteCounts];
                if (!FitsInStream(0, (long)stb.EditContext * 2))
                {
                    return;
                }
                uint[] counts = new uint[stb.EditContext];

                // Value has only one strip
                if (counts.Length == 1)
                {
                    counts[0] = stb.ReplaceAspect;
                }
                else
                {
                    stream.ReplaceAspect.Seek(stb.ReplaceAspect, SeekOrigin.Begin);

                    // Read strip byte counts
                    for (int i = 0; i < counts.Length; i++)
                    {
                        if (stb.RebuildResource == NodeFactory.Long)
                        {
                            counts[i] = stream.JoinComponent();
                        }
                        else
                        {
                            counts[i] = stream.CleanSymbol();
                        }
                    }
                }

                // Tables of different lengths abandon the mask before any strip bytes are read,
                // leaving hmaskData empty.
                if (counts.Length != offsets.Length)
                {
                    return;
                }

                for (int i = 0; i < offsets.Length; i++)
                {
                    // Each strip must lie wholly inside the stream, and a short read stops the
                    // loop. Strips already added stay in hmaskData, so a failure part way through
                    // leaves a partial list rather than an empty one.
                    if (!FitsInStream(offsets[i], counts[i]))
                    {
                        return;
                    }
                    byte[] data = new byte[counts[i]];
                    stream.ReplaceAspect.Seek(offsets[i], SeekOrigin.Begin);
                    if (stream.ReplaceAspect.Read(data, 0, data.Length) != data.Length)
                    {
                        return;
                    }
                    hmaskData.Add(data);
                }
            }
        }

        /// <summary>
        /// Parses the strip offset and byte count tables into imageSize and compressedSize without
        /// reading any pixel data. ReadImage and both lazy writers call it, and a null imageSize
        /// afterwards is the single failure signal they check.
        /// </summary>
        private void ReadImageData()
        {
            if (tags.ContainsKey(ConfigType.StripOffsets) && tags.ContainsKey(ConfigType.StripByteCounts))
            {
                //Image data is organized in strips
                ImageInfo sto = tags[ConfigType.StripOffsets];
                // On a failed bound check imageSize is nulled, so callers see the failure rather
                // than a table left over from an earlier call.
                if (!FitsInStream(0, (long)sto.EditContext * 2))
                {
                    imageSize = null;
                    return;
                }
                imageSize = new uint[sto.EditContext];

                // Value has only one strip
                if (imageSize.Length == 1)
                {
                    imageSize[0] = sto.ReplaceAspect;
                }
                else
                {
                    stream.ReplaceAspect.Seek(sto.ReplaceAspect, SeekOrigin.Begin);

                    // Read strip offsets
                    for (int i = 0; i < imageSize.Length; i++)
                    {
                        if (sto.RebuildResource == NodeFactory.Long)
                        {
                            imageSize[i] = stream.JoinComponent();
                        }
                        else
                        {
                            imageSize[i] = stream.CleanSymbol();
                        }
                    }
                }

                ImageInfo stb = tags[ConfigType.StripByteCounts];
                // Only imageSize is reset here. compressedSize may keep an older array, but every
                // consumer stops on a null imageSize before touching compressedSize.
                if (!FitsInStream(0, (long)stb.EditContext * 2))
                {
                    imageSize = null;
                    return;
                }
                compressedSize = new uint[stb.EditContext];

                // Value has only one strip
                if (compressedSize.Length == 1)
                {
                    compressedSize[0] = stb.ReplaceAspect;
                }
                else
                {
                    stream.ReplaceAspect.Seek(stb.ReplaceAspect, SeekOrigin.Begin);

                    // Read strip byte counts
                    for (int i = 0; i < compressedSize.Length; i++)
                    {
                        if (stb.RebuildResource == NodeFactory.Long)
                        {
                            compressedSize[i] = stream.JoinComponent();
                        }
                        else
                        {
                            compressedSize[i] = stream.CleanSymbol();
                        }
                    }
                }

                // If strip byte counts do not match strip offsets the strips are ignored
                if (compressedSize.Length != imageSize.Length)
                {
                    // For example, three offsets with two counts null imageSize, so nothing is
                    // read or written for this frame.
                    imageSize = null;
                }
            }
        }

        /// <summary>
        /// Eagerly loads every strip into imageData after ReadImageData has filled the tables.
        /// bitsPerSample must already be read for the 16-bit swap below to apply.
        /// </summary>
        private void ReadImage()
        {
            ReadImageData();

            if (imageSize == null)
            {
                return;
            }

            for (int i = 0; i < imageSize.Length; i++)
            {
                // The offset comes from imageSize and the length from compressedSize. A strip that
                // runs past the end of the stream, or a short read, ends the loop with the earlier
                // strips kept.
                if (!FitsInStream(imageSize[i], compressedSize[i]))
                {
                    return;
                }
                byte[] data = new byte[compressedSize[i]];
                stream.ReplaceAspect.Seek(imageSize[i], SeekOrigin.Begin);
                if (stream.ReplaceAspect.Read(data, 0, data.Length) != data.Length)
                {
                    return;
                }
                // Swap bytes of 16 bit samples
                if (bitsPerSample != null && bitsPerSample[0] == 16 && stream is AssistantManager)
                {
                    // Adjacent byte pairs are exchanged only when element 0 of bitsPerSample is 16
                    // and the wrapper is an AssistantManager. Bytes 12 34 56 78 become 34 12 78
                    // 56, and an odd trailing byte stays in place because len rounds down.
                    int len = data.Length / 2;
                    for (int k = 0; k < len; k++)
                    {
                        byte tmp = data[k * 2];
                        data[k * 2] = data[k * 2 + 1];
                        data[k * 2 + 1] = tmp;
                    }
                }
                imageData.Add(data);
            }
        }

        /// <summary>
        /// Reads color map of the frame.
        /// </summary>
        internal void ReadColorMap()
        {
            if (tags.ContainsKey(ConfigType.ColorMap))
            {
                // Nothing happens without a ColorMap tag, and colorMapData keeps whatever was
                // assigned through ColorMap.
                ImageInfo cm = tags[ConfigType.ColorMap];

                // The bound only compares twice the entry count with the stream length. Each entry
                // is read as two bytes below, so 768 entries need 1536 bytes.
                if (!FitsInStream(0, (long)cm.EditContext * 2))
                {
                    return;
                }

                // The output has one byte per file entry. With 768 entries, len is 256, giving 256
                // RGB triples in 768 bytes. A count not divisible by three leaves the trailing
                // bytes at zero.
                colorMapData = new byte[cm.EditContext];

                int len = cm.EditContext / 3;
                // The three loops read all red values, then all greens, then all blues, and
                // interleave them into positions 3i, 3i+1 and 3i+2.
                stream.ReplaceAspect.Seek(cm.ReplaceAspect, SeekOrigin.Begin);

                byte[] buf = new byte[2];
                for (int i = 0; i < len; i++)
                {
                    stream.ReplaceAspect.Read(buf, 0, buf.Length);
                    // Each entry is a big-endian 16-bit value. Values above 255 are scaled to
                    // 0..255 with rounding: 65535 gives 255.5, truncated to 255, and 32768 gives
                    // 128. Values up to 255 are copied unchanged, so a map already holding 8-bit
                    // numbers keeps them.
                    int val = 256 * buf[0] + buf[1];
                    colorMapData[3 * i] = (val > 255) ? (byte)(0xff * val / 65535d + 0.5) : (byte)val;
                }
                for (int i = 0; i < len; i++)
                {
                    stream.ReplaceAspect.Read(buf, 0, buf.Length);
                    int val = 256 * buf[0] + buf[1];
                    colorMapData[3 * i + 1] = (val > 255) ? (byte)(0xff * val / 65535d + 0.5) : (byte)val;
                }
                for (int i = 0; i < len; i++)
                {
                    stream.ReplaceAspect.Read(buf, 0, buf.Length);
                    int val = 256 * buf[0] + buf[1];
                    colorMapData[3 * i + 2] = (val > 255) ? (byte)(0xff * val / 65535d + 0.5) : (byte)val;
                }
            }
        }

        /// <summary>
        /// Reads bits per sample of the frame.
        /// </summary>
        internal void ReadBitsPerSample()
        {
            if (tags.ContainsKey(ConfigType.BitsPerSample))
            {
                ImageInfo bps = tags[ConfigType.BitsPerSample];

                // Single value is stored in the tag itself
                if (bps.EditContext == 1)
                {
                    // A count of one keeps ReplaceAspect directly as the single bit depth, with no
                    // seek.
                    bitsPerSample = new uint[1];
                    bitsPerSample[0] = bps.ReplaceAspect;
                    return;
                }
                else
                {
                    // The seek happens before the bound check, so a rejected table still moves the
                    // stream position while leaving bitsPerSample as it was.
                    stream.ReplaceAspect.Seek(bps.ReplaceAspect, SeekOrigin.Begin);

                    // Read values from tag
                    if (!FitsInStream(0, (long)bps.EditContext * 2))
                    {
                        return;
                    }
                    bitsPerSample = new uint[bps.EditContext];
                    for (int i = 0; i < bps.EditContext; i++)
                    {
                        // Entries are read with CleanSymbol for NodeFactory.Short and with
                        // JoinComponent for every other type. The result has one element per
                        // sample, for example 8, 8, 8, 8 for an RGBA frame.
                        if (bps.RebuildResource == NodeFactory.Short)
                        {
                            bitsPerSample[i] = stream.CleanSymbol();
                        }
                        else
                        {
                            bitsPerSample[i] = stream.JoinComponent();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads sample format of the frame.
        /// </summary>
        internal void ReadSampleFormat()
        {
            // Mirrors ReadBitsPerSample. Only whether sampleFormat ends up non-null matters to the
            // encoders, because its values are never inspected.
            if (tags.ContainsKey(ConfigType.SampleFormat))
            {
                // The local shares the field's name, so the assignments below go through this. to
                // reach the field.
                ImageInfo sampleFormat = tags[ConfigType.SampleFormat];

                // Single value is stored in the tag itself
                if (sampleFormat.EditContext == 1)
                {
                    this.sampleFormat = new uint[1];
                    this.sampleFormat[0] = sampleFormat.ReplaceAspect;
                    return;
                }
                else
                {
                    stream.ReplaceAspect.Seek(sampleFormat.ReplaceAspect, SeekOrigin.Begin);

                    // Read values from tag
                    if (!FitsInStream(0, (long)sampleFormat.EditContext * 2))
                    {
                        return;
                    }
                    this.sampleFormat = new uint[sampleFormat.EditContext];
                    for (int i = 0; i < sampleFormat.EditContext; i++)
                    {
                        if (sampleFormat.RebuildResource == NodeFactory.Short)
                        {
                            this.sampleFormat[i] = stream.CleanSymbol();
                        }
                        else
                        {
                            this.sampleFormat[i] = stream.JoinComponent();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates PDF image stream for the frame.
        /// </summary>
        internal PdfCosStream CreateImageStream(bool allowOptions)
        {
            // A frame without PhotometricInterpretation is rejected with TiffDecodeException. The
            // tag value is cast straight to ConditionProvider and kept in colorSpace for the lazy
            // callbacks.
            ImageInfo photometricInterpretation = null;
            colorSpace = ConditionProvider.WhiteIsZero;
            if (tags.ContainsKey(ConfigType.PhotometricInterpretation))
            {
                photometricInterpretation = tags[ConfigType.PhotometricInterpretation];
                colorSpace = (ConditionProvider)photometricInterpretation.ReplaceAspect;
            }
            else
            {
                throw new MivaFen.Imaging.Tiff.TiffDecodeException("Invalid TIFF frame, unknown colorspace.");
            }

            // Without a Compression tag the strips are taken as uncompressed. Without a Predictor
            // tag, no predictor reconstruction is done later.
            currentCompression = TiffCompression.Uncompressed; // default - no compression
            if (tags.ContainsKey(ConfigType.Compression))
            {
                ImageInfo compression = tags[ConfigType.Compression];
                currentCompression = (TiffCompression)compression.ReplaceAspect;
            }

            predictor = 1; // default - no predictor
            if (tags.ContainsKey(ConfigType.Predictor))
            {
                ImageInfo predictor = tags[ConfigType.Predictor];
                this.predictor = (int)predictor.ReplaceAspect;
            }

            // CreateCosStream fills the dimensions, bit depth, filters, data and soft mask. This
            // method then adds only the ColorSpace entry.
            PdfCosStream cosImageStream = CreateCosStream(currentCompression, predictor, colorSpace, allowOptions);

            // Photometric values outside the listed cases leave the stream without a ColorSpace
            // entry.
            switch (colorSpace)
            {
                case ConditionProvider.WhiteIsZero:
                case ConditionProvider.BlackIsZero:
                    cosImageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case ConditionProvider.RGB:
                    cosImageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case ConditionProvider.Paletted:
                    // A paletted frame becomes an Indexed space over DeviceRGB. The colour map
                    // goes through Filter.EditContext into its own stream labelled FlateDecode,
                    // and the highest index is the entry count minus one, so 768 map bytes give
                    // 255. Without a loaded map the frame falls back to DeviceGray, so
                    // ReadColorMap must run first.
                    if (colorMapData != null)
                    {
                        PdfCosStream table = new PdfCosStream();
                        table[PdfNames.Filter] = PdfNames.FlateDecode;
                        table.InternalStream = Filter.EditContext(new MemoryStream(colorMapData));
                        PdfCosArray indexedColorSpace = new PdfCosArray();
                        indexedColorSpace.Add(PdfNames.Indexed);
                        indexedColorSpace.Add(PdfNames.DeviceRGB);
                        indexedColorSpace.Add(new PdfCosNumber(colorMapData.Length / 3 - 1));
                        indexedColorSpace.Add(table);
                        cosImageStream[PdfNames.ColorSpace] = indexedColorSpace;
                    }
                    else
                    {
                        cosImageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    }
                    break;
                case ConditionProvider.Separated:
                    cosImageStream[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
                    break;
            }

            return cosImageStream;
        }

        /// <summary>
        /// Builds the image dictionary and, unless lazyLoad is set, its data stream. bitsPerSample,
        /// sampleFormat, imageData and the tags must already be loaded.
        /// </summary>
        private PdfCosStream CreateCosStream(TiffCompression compression, int predictor, ConditionProvider colorSpace, bool allowOptions)
        {
            PdfCosStream stream = null;
            // In eager mode a plain stream receives the data below. In lazy mode a FunctionToken
            // over the source stream gets WriteImageData attached through addressList, and most
            // branches below then skip their data work.
            if (!lazyLoad)
            {
                stream = new PdfCosStream();
            }
            else
            {
                // allowOptions is forced to false whenever sampleFormat is set, and passed through
                // unchanged otherwise.
                FunctionToken imageStream = new FunctionToken(this.stream.ReplaceAspect, sampleFormat != null ? false : allowOptions);
                imageStream.addressList += new DirectoryTree(WriteImageData);
                stream = imageStream;
            }

            stream[PdfNames.Subtype] = PdfNames.Image;
            stream[PdfNames.Width] = new PdfCosNumber(Width);
            stream[PdfNames.Height] = new PdfCosNumber(Height);

            // The bit depth comes from the first BitsPerSample entry. A Group3Fax or Group4Fax
            // frame without that tag defaults to 1, and any other frame without it is rejected.
            if (bitsPerSample != null)
            {
                stream[PdfNames.BitsPerComponent] = new PdfCosNumber((double)bitsPerSample[0]);
            }
            else if (compression == TiffCompression.Group3Fax || compression == TiffCompression.Group4Fax)
            {
                stream[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
            }
            else
            {
                throw new MivaFen.Imaging.Tiff.TiffDecodeException("BitsPerComponent cannot be determined for TIFF image.");
            }

            bool hasTransparency = false;
            bool hasNonOpaquePixels = false;

            PdfBlockStream hmask = null;

            // A mask buffer exists only when sampleFormat is set. RemoveAlpha appends one alpha
            // byte per pixel to it.
            if (sampleFormat != null)
            {
                hmask = new PdfBlockStream();
            }

            // Decoded strips are concatenated here before the final encoding, so the PDF image
            // holds a single stream whatever the strip count.
            PdfBlockStream stripData = new PdfBlockStream();

            switch (compression)
            {
                case TiffCompression.Uncompressed:
                    {
                        // FlateDecode is set first and replaced below when 1-bit data is
                        // re-encoded as CCITT.
                        stream[PdfNames.Filter] = PdfNames.FlateDecode;
                        if (!lazyLoad)
                        {
                            // With alpha, each raw strip goes through RemoveAlpha, which moves the
                            // alpha byte of every pixel into hmask. hasTransparency accumulates
                            // across strips, so one non-opaque pixel anywhere keeps the mask.
                            if (sampleFormat != null)
                            {
                                for (int i = 0; i < imageData.Count; i++)
                                {
                                    MemoryStream msd = new MemoryStream(imageData[i]);

                                    PdfBlockStream data = RemoveAlpha(msd, colorSpace, hmask, out hasNonOpaquePixels);

                                    data.WriteTo(stripData);

                                    hasTransparency |= hasNonOpaquePixels;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < imageData.Count; i++)
                                {
                                    stripData.Write(imageData[i], 0, imageData[i].Length);
                                }
                            }

                            // A mask holding only opaque pixels is emptied, and that empty length
                            // later stops the SMask from being attached.
                            if (!hasTransparency && hmask != null)
                            {
                                hmask.SetLength(0);
                            }

                            // Rewound so the encoder reads from the first byte.
                            stripData.Position = 0;

                            // 1-bit data is re-encoded with CcittEncoder, whose last argument
                            // tells it whether the frame is WhiteIsZero. DecodeParms then gives
                            // the width as Columns, K as -1 and BlackIs1 as false, the same values
                            // used with every other CcittEncoder output in this method.
                            if (bitsPerSample[0] == 1)
                            {
                                // Encode image data using CCITT algorithm.
                                CcittEncoder encoder = new CcittEncoder(Width, Height, stripData, colorSpace == ConditionProvider.WhiteIsZero);
                                stream.InternalStream = encoder.Encode();

                                PdfCosDictionary decodeParms = new PdfCosDictionary();
                                decodeParms[PdfNames.Columns] = new PdfCosNumber(Width);
                                decodeParms[PdfNames.K] = new PdfCosNumber(-1);
                                decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(false);

                                stream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                                stream[PdfNames.DecodeParms] = decodeParms;
                            }
                            else
                            {
                                // Deeper bit depths go through Filter.EditContext, paired with the
                                // FlateDecode entry set above.
                                stream.InternalStream = Filter.EditContext(stripData);
                            }
                        }
                        break;
                    }
                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:
                    {
                        // Each Deflate strip is first expanded with Filter.LoadRegistry, then
                        // alpha-split when needed, and the results are rebuilt into one stream.
                        // hasNonOpaquePixels keeps its initial false when no alpha pass runs.
                        if (!lazyLoad)
                        {
                            for (int i = 0; i < imageData.Count; i++)
                            {
                                PdfBlockStream data = Filter.LoadRegistry(new MemoryStream(imageData[i]));
                                if (sampleFormat != null)
                                {
                                    data = RemoveAlpha(data, colorSpace, hmask, out hasNonOpaquePixels);
                                }
                                hasTransparency |= hasNonOpaquePixels;
                                data.WriteTo(stripData);
                            }
                            if (!hasTransparency && hmask != null)
                            {
                                hmask.SetLength(0);
                            }

                            stripData.Position = 0;

                            stream.InternalStream = Filter.EditContext(stripData);
                        }
                        // Set outside the eager block, so the lazy stream carries the same filter
                        // entry.
                        stream[PdfNames.Filter] = PdfNames.FlateDecode;
                        break;
                    }
                case TiffCompression.LZW:
                    {
                        stream[PdfNames.Filter] = PdfNames.FlateDecode;
                        if (!lazyLoad)
                        {
                            // These parameters describe the decoded rows to Filter.DisableToolbox.
                            // Colors is the number of BitsPerSample entries, and Predictor 2 is
                            // the PDF value for TIFF horizontal differencing. An 8-bit RGB frame
                            // of width 640 gives Colors 3, BitsPerComponent 8 and Columns 640.
                            PdfCosDictionary lzwDecompressParms = new PdfCosDictionary();
                            lzwDecompressParms[PdfNames.Colors] = new PdfCosNumber(bitsPerSample.Length);
                            lzwDecompressParms[PdfNames.BitsPerComponent] = new PdfCosNumber(bitsPerSample[0]);
                            lzwDecompressParms[PdfNames.Columns] = stream[PdfNames.Width];
                            lzwDecompressParms[PdfNames.Predictor] = new PdfCosNumber(2);

                            LzwFilter lzwFilter = new LzwFilter(null);

                            for (int i = 0; i < imageData.Count; i++)
                            {
                                // The LZW decoder is reset before every strip, because each strip
                                // is decoded independently.
                                lzwFilter.EditContext(null, false);
                                PdfBlockStream data = lzwFilter.JoinTextFile(new MemoryStream(imageData[i]));

                                // Only predictor 2 undoes horizontal differencing, and the undone
                                // data replaces data before the alpha split.
                                if (predictor == 2)
                                {
                                    PdfBlockStream temp = new PdfBlockStream();
                                    Filter.DisableToolbox(data, lzwDecompressParms, temp, true);
                                    data = temp;
                                }

                                if (sampleFormat != null)
                                {
                                    data = RemoveAlpha(data, colorSpace, hmask, out hasNonOpaquePixels);
                                }

                                hasTransparency |= hasNonOpaquePixels;

                                data.WriteTo(stripData);
                            }

                            if (!hasTransparency && hmask != null)
                            {
                                hmask.SetLength(0);
                            }

                            stripData.Position = 0;
                            // The LZW result is re-encoded exactly like the uncompressed case:
                            // CCITT for 1-bit data, Filter.EditContext otherwise.
                            if (bitsPerSample[0] == 1)
                            {
                                // Encode image data using CCITT algorithm.
                                CcittEncoder encoder = new CcittEncoder(Width, Height, stripData, colorSpace == ConditionProvider.WhiteIsZero);
                                stream.InternalStream = encoder.Encode();

                                PdfCosDictionary decodeParms = new PdfCosDictionary();
                                decodeParms[PdfNames.Columns] = new PdfCosNumber(Width);
                                decodeParms[PdfNames.K] = new PdfCosNumber(-1);
                                decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(false);

                                stream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                                stream[PdfNames.DecodeParms] = decodeParms;
                            }
                            else
                            {
                                stream.InternalStream = Filter.EditContext(stripData);
                            }
                        }
                        break;
                    }
                case TiffCompression.CCITT1D:
                case TiffCompression.Group3Fax:
                case TiffCompression.Group4Fax:
                    {
                        // Both modes share this DecodeParms dictionary. K starts at 1 for CCITT1D,
                        // 0 for Group3Fax and -1 for Group4Fax, and BlackIs1 is true only for
                        // WhiteIsZero frames.
                        PdfCosDictionary decodeDict = new PdfCosDictionary();
                        decodeDict[PdfNames.Columns] = new PdfCosNumber(Width);

                        int k = compression == TiffCompression.CCITT1D ? 1 : (compression == TiffCompression.Group3Fax ? 0 : -1);

                        decodeDict[PdfNames.K] = new PdfCosNumber(k);

                        if (colorSpace == ConditionProvider.WhiteIsZero)
                        {
                            decodeDict[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                        }
                        else
                        {
                            decodeDict[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                        }

                        if (!lazyLoad)
                        {
                            // Group4Fax and CCITT1D strips are merged by TemplateResolver, using
                            // RowsPerStrip (0 when absent) and FillOrder (1 when absent). Its
                            // result replaces the empty stripData.
                            if (compression == TiffCompression.Group4Fax || compression == TiffCompression.CCITT1D)
                            {
                                // Merge all strips into one strip.
                                int rows = 0;
                                int fillOrder = 1;

                                if (tags.ContainsKey(ConfigType.RowsPerStrip))
                                {
                                    rows = (int)tags[ConfigType.RowsPerStrip].ReplaceAspect;
                                }

                                if (tags.ContainsKey(ConfigType.FillOrder))
                                {
                                    fillOrder = (int)tags[ConfigType.FillOrder].ReplaceAspect;
                                }

                                TemplateResolver merger = new TemplateResolver(compression, Width, Height, rows, imageData, fillOrder);
                                stripData = merger.CheckRegistry();
                            }
                            else
                            {
                                // Group3Fax strips are decoded one by one with the dictionary,
                                // which carries Rows while decoding. CheckRegistry runs after each
                                // strip, and Rows is set back to null before the dictionary is
                                // attached to the image.
                                if (tags.ContainsKey(ConfigType.RowsPerStrip))
                                {
                                    decodeDict[PdfNames.Rows] = new PdfCosNumber((double)tags[ConfigType.RowsPerStrip].ReplaceAspect);
                                }

                                DeploymentCollection filter = new DeploymentCollection(decodeDict);

                                for (int i = 0; i < imageData.Count; i++)
                                {
                                    PdfBlockStream tempData = new PdfBlockStream();
                                    filter.NavigateMenuItem(new PdfMemoryStream(imageData[i]), tempData);
                                    tempData.WriteTo(stripData);

                                    filter.CheckRegistry();
                                }

                                decodeDict[PdfNames.Rows] = null;
                            }

                            // Whichever fax variant was read, the rows are rewound and re-encoded
                            // by CcittEncoder with a false flag.
                            stripData.Position = 0;

                            // Convert data to 1 bit per component.
                            CcittEncoder encoder = new CcittEncoder(Width, Height, stripData, false);
                            stream.InternalStream = encoder.Encode();
                        }
                        stream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                        // K is overwritten with -1, the value used with every other CcittEncoder
                        // output in this method. This holds in lazy mode too, because
                        // WriteImageData re-encodes the same way.
                        decodeDict[PdfNames.K] = new PdfCosNumber(-1);
                        stream[PdfNames.DecodeParms] = decodeDict;
                        break;
                    }
                // JPEG frames get no Filter and no data from this method, and in lazy mode
                // WriteImageData writes nothing for them either.
                case TiffCompression.JPEG:
                case TiffCompression.JPEG2:
                    {
                        break;
                    }
            }

            // && binds tighter than ||. A soft mask is added when the eager mask holds bytes, or
            // always in lazy mode with alpha, since no pixel has been read at this point.
            if (hmask != null && hmask.Length > 0 || (lazyLoad && sampleFormat != null))
            {
                PdfCosStream streamSmask = null;
                if (lazyLoad)
                {
                    // Lazy masks pass allowOptions through unchanged, unlike the image stream, and
                    // get WriteHmaskData as their data callback.
                    FunctionToken ss = new FunctionToken(this.stream.ReplaceAspect, allowOptions);
                    ss.addressList += new DirectoryTree(WriteHmaskData);
                    streamSmask = ss;
                }
                else
                {
                    streamSmask = new PdfCosStream();
                }
                streamSmask[PdfNames.Width] = new PdfCosNumber(Width);
                streamSmask[PdfNames.Height] = new PdfCosNumber(Height);
                // The mask takes its bit depth from bitsPerSample[0] and is a DeviceGray image
                // with the same size as the frame.
                streamSmask[PdfNames.BitsPerComponent] = new PdfCosNumber((double)bitsPerSample[0]);
                streamSmask[PdfNames.Subtype] = PdfNames.Image;
                streamSmask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                streamSmask[PdfNames.Filter] = PdfNames.FlateDecode;

                if (!lazyLoad)
                {
                    streamSmask.InternalStream = Filter.EditContext(hmask);
                }

                stream[PdfNames.SMask] = streamSmask;
            }

            return stream;
        }

        /// <summary>
        /// Removes alpha channel from image data and writes it to the hard mask stream.
        /// </summary>
        private PdfBlockStream RemoveAlpha(Stream input, ConditionProvider colorSpace, Stream hmask, out bool hasNonOpaquePixels)
        {
            // Collects the colour bytes of every pixel into output and, when hmask is given,
            // appends the alpha bytes to it.
            PdfBlockStream output = new PdfBlockStream();

            // Buffer sizes are set only for RGB frames. components is the input pixel size in
            // bytes, pixelSize8 is its colour part and alpha is the number of alpha bytes copied
            // per pixel.
            int pixelSize = 0;
            int lineSize8 = 0;
            int components = 2;
            int pixelSize8 = 1;
            int alpha = 1;

            int width = Width;

            hasNonOpaquePixels = false;

            if (colorSpace == ConditionProvider.RGB)
            {
                // With four or more sample depths, the pixel size is their sum in bytes: 8, 8, 8,
                // 8 gives components 4 and pixelSize8 3. With fewer entries, a 4-byte pixel with 3
                // colour bytes is assumed.
                if (bitsPerSample.Length >= 4)
                {
                    // RGBA
                    components = 0;

                    for (int i = 0; i < bitsPerSample.Length; i++)
                    {
                        components += (int)bitsPerSample[i];
                    }

                    // Pixel size in bytes
                    components /= 8;

                    // RGB pixel size in bytes
                    pixelSize8 = (int)((bitsPerSample[0] + bitsPerSample[1] + bitsPerSample[2]) / 8);
                    alpha = 1;
                }
                else
                {
                    // RGB
                    components = 4;
                    pixelSize8 = 3;
                    alpha = 1;
                }

                // Line sizes in bytes
                pixelSize = components * width;
                lineSize8 = pixelSize8 * width;
            }

            // Rows are processed one at a time. Width 100 with 4-byte pixels gives a 400-byte
            // input row and a 300-byte RGB row.
            byte[] buffer = new byte[pixelSize];
            byte[] buffer8 = new byte[lineSize8];

            // Each Read is taken as one full row, and the loop ends when Read returns 0.
            while (input.Read(buffer, 0, buffer.Length) > 0)
            {
                for (int j = 0; j < width; j++)
                {
                    // Copies the leading colour bytes of each pixel, packing them into buffer8
                    // without gaps.
                    Array.Copy(buffer, components * j, buffer8, pixelSize8 * j, pixelSize8);
                }

                if (hmask != null)
                {
                    // Alpha is last channel - write it to hmask stream
                    for (int k = 0; k < width; k++)
                    {

                        // The alpha byte follows the colour bytes, at components*k+pixelSize8. It
                        // is appended to hmask, and any value other than 0xff marks the frame as
                        // having transparency.
                        hmask.Write(buffer, components * k + pixelSize8, alpha);

                        for (int l = 0; l < alpha; l++)
                        {
                            // if at least one pixel in image is not opaque return true.
                            if (buffer[components * k + pixelSize8 + l] != 0xff)
                            {
                                hasNonOpaquePixels = true;
                            }
                        }
                    }
                }

                // Write RGB to output
                output.Write(buffer8, 0, buffer8.Length);
            }

            return output;
        }

        /// <summary>
        /// True when the range from offset to offset+count ends within the stream; negative values
        /// fail. With length 1000 and offset 900, a count of 100 passes and 101 fails. Both
        /// parameters are long, so uint offsets and counts widen without sign changes.
        /// </summary>
        private bool FitsInStream(long offset, long count)
        {
            return offset >= 0 && count >= 0 && offset + count <= stream.ReplaceAspect.Length;
        }

        /// <summary>
        /// Lazy data callback for the image stream. It re-reads the strip tables from this.stream,
        /// reads each strip from source, and sends the produced bytes through options in the order
        /// OpenProcess, PrintIcon calls, DisconnectConnection. The fax branch instead writes one
        /// encoded block.
        /// </summary>
        private void WriteImageData(Stream source, SelectionOptions options, long length)
        {
            ReadImageData();

            if (imageSize == null)
            {
                return;
            }

            // line takes up to 1 MiB of raw strip input per read, and newLine the alpha-stripped
            // copy. lineBuf is the fixed backing store of lineMem, which the compressor writes
            // into.
            byte[] line = new byte[1048576];
            byte[] newLine = new byte[1048576];

            byte[] lineBuf = new byte[5242880];

            MemoryStream lineMem = new MemoryStream(lineBuf);

            // Every chunk follows the same pattern: lineMem is rewound, the compressor is fed with
            // SplitContext, and lineMem.Position then says how many bytes of lineBuf to pass to
            // PrintIcon.
            AssemblyEventArgs compressor = new AssemblyEventArgs(lineMem, XmlFileEditor.Compress, OutlineType.Default);

            int readCount = 0;
            int actualRead = 0;

            switch (currentCompression)
            {
                case TiffCompression.Uncompressed:
                    {
                        options.DisableToolbox.OpenProcess((int)length, 0);

                        for (int i = 0; i < imageSize.Length; i++)
                        {
                            source.Seek(imageSize[i], SeekOrigin.Begin);

                            ReferenceList osr = new ReferenceList(source, compressedSize[i]);

                            actualRead = osr.Read(line, 0, line.Length);

                            while (actualRead > 0)
                            {
                                // With alpha, every 4-byte group keeps its first three bytes, so 8
                                // input bytes R G B A R G B A yield 6. This path looks at neither
                                // bitsPerSample nor colorSpace.
                                if (sampleFormat != null)
                                {
                                    // Skip alpha channel
                                    readCount = 0;
                                    for (int j = 0; j < actualRead; j += 4)
                                    {
                                        newLine[readCount++] = line[j];
                                        newLine[readCount++] = line[j + 1];
                                        newLine[readCount++] = line[j + 2];
                                    }

                                    lineMem.Position = 0;
                                    compressor.SplitContext(newLine, 0, readCount);
                                    options.DisableToolbox.PrintIcon(lineBuf, 0, (int)lineMem.Position, options.EditContext);
                                }
                                else
                                {
                                    lineMem.Position = 0;
                                    compressor.SplitContext(line, 0, actualRead);
                                    options.DisableToolbox.PrintIcon(lineBuf, 0, (int)lineMem.Position, options.EditContext);
                                }
                                actualRead = osr.Read(line, 0, line.Length);
                            }
                        }

                        // After the last strip, the compressor is ended with Unregister and
                        // ExitTextFile. Whatever it emits then is sent as a final block before
                        // DisconnectConnection.
                        lineMem.Position = 0;
                        compressor.Unregister();
                        compressor.ExitTextFile();
                        options.DisableToolbox.PrintIcon(lineBuf, 0, (int)lineMem.Position, options.EditContext);

                        options.DisableToolbox.DisconnectConnection(options.EditContext);
                        break;
                    }
                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:
                    {
                        byte[] temp = null;
                        long temp_count = 0;
                        // fltm is an 8 MiB buffer that receives the decompressor's output. Its
                        // Buffer and Position give the bytes produced by each SplitContext call.
                        PdfMemoryStream fltm = new PdfMemoryStream(8388608);
                        AssemblyEventArgs decompressor = new AssemblyEventArgs(fltm, XmlFileEditor.Decompress, OutlineType.Default);

                        options.DisableToolbox.OpenProcess((int)length, 0);

                        for (int i = 0; i < imageSize.Length; i++)
                        {

                            source.Seek(imageSize[i], SeekOrigin.Begin);

                            ReferenceList osr = new ReferenceList(source, compressedSize[i]);
                            actualRead = osr.Read(line, 0, line.Length);

                            while (actualRead > 0)
                            {
                                fltm.Position = 0;
                                decompressor.SplitContext(line, 0, actualRead);
                                temp = fltm.Buffer;
                                temp_count = fltm.Position;
                                // The bound checks keep a trailing partial pixel: 10 decoded bytes
                                // give j = 0, 4 and 8, copying 3, 3 and 2 bytes, 8 in all.
                                if (sampleFormat != null)
                                {
                                    // Skip alpha channel
                                    readCount = 0;
                                    for (int j = 0; j < temp_count; j += 4)
                                    {
                                        newLine[readCount++] = temp[j];
                                        if (j + 1 < temp_count)
                                        {
                                            newLine[readCount++] = temp[j + 1];
                                        }
                                        if (j + 2 < temp_count)
                                        {
                                            newLine[readCount++] = temp[j + 2];
                                        }
                                    }

                                    lineMem.Position = 0;
                                    compressor.SplitContext(newLine, 0, readCount);
                                    options.DisableToolbox.PrintIcon(lineBuf, 0, (int)lineMem.Position, options.EditContext);
                                }
                                else
                                {
                                    lineMem.Position = 0;
                                    compressor.SplitContext(temp, 0, (int)temp_count);
                                    options.DisableToolbox.PrintIcon(lineBuf, 0, (int)lineMem.Position, options.EditContext);
                                }

                                actualRead = osr.Read(line, 0, line.Length);
                            }

                            // Once a strip's input is used up, the decompressor is ended so it
                            // releases any remaining output, which is filtered and compressed the
                            // same way as the chunks above.
                            fltm.Position = 0;

                            decompressor.Unregister();
                            decompressor.ExitTextFile();

                            temp = fltm.Buffer;
                            temp_count = fltm.Position;

                            if (temp_count > 0)
                            {
                                if (sampleFormat != null)
                                {
                                    // Skip alpha channel
                                    readCount = 0;
                                    for (int j = 0; j < temp_count; j += 4)
                                    {
                                        newLine[readCount++] = temp[j];
                                        if (j + 1 < temp_count)
                                        {
                                            newLine[readCount++] = temp[j + 1];
                                        }
                                        if (j + 2 < temp_count)
                                        {
                                            newLine[readCount++] = temp[j + 2];
                                        }
                                    }

                                    lineMem.Position = 0;
                                    compressor.SplitContext(newLine, 0, readCount);
                                    options.DisableToolbox.PrintIcon(lineBuf, 0, (int)lineMem.Position, options.EditContext);
                                }
                                else
                                {
                                    lineMem.Position = 0;
                                    compressor.SplitContext(temp, 0, (int)temp_count);
                                    options.DisableToolbox.PrintIcon(lineBuf, 0, (int)lineMem.Position, options.EditContext);
                                }
                            }
                        }

                        lineMem.Position = 0;
                        compressor.Unregister();
                        compressor.ExitTextFile();
                        options.DisableToolbox.PrintIcon(lineBuf, 0, (int)lineMem.Position, options.EditContext);

                        options.DisableToolbox.DisconnectConnection(options.EditContext);
                        break;
                    }
                case TiffCompression.LZW:
                    {
                        // mind is a MemoryStream over line, so each chunk read into line is
                        // decoded from position 0.
                        MemoryStream mind = new MemoryStream(line);

                        PdfMemoryStream lzdTemp = new PdfMemoryStream(8388608);

                        LzwFilter flzw = new LzwFilter(null, true);

                        // componentP keeps the last reconstructed value of up to four components
                        // for the horizontal predictor.
                        int[] componentP = new int[4];

                        int predCountLimit = 0;
                        int predCount = 0;
                        // Samples per pixel for the predictor: 1 by default, 3 for RGB and 4 for
                        // Separated, plus one when sampleFormat marks an alpha sample, so RGBA
                        // cycles through 4.
                        int predCoponentLimit = 1;

                        switch (this.colorSpace)
                        {
                            case ConditionProvider.RGB:
                                predCoponentLimit = 3;
                                break;
                            case ConditionProvider.Separated:
                                predCoponentLimit = 4;
                                break;
                        }

                        if (sampleFormat != null)
                        {
                            predCoponentLimit++;
                        }

                        int width = Width;

                        options.DisableToolbox.OpenProcess((int)length, 0);

                        for (int i = 0; i < imageSize.Length; i++)
                        {
                            // The predictor state and the LZW decoder are reset at the start of
                            // every strip.
                            componentP[0] = componentP[1] = componentP[2] = componentP[3] = 0;
                            predCount = 0;
                            predCountLimit = 0;

                            flzw.EditContext(null, true);
                            flzw.BeginDecode();

                            source.Seek(imageSize[i], SeekOrigin.Begin);

                            ReferenceList osr = new ReferenceList(source, compressedSize[i]);

                            actualRead = osr.Read(line, 0, line.Length);

                            while (actualRead > 0)
                            {
                                mind.Position = 0;
                                lzdTemp.Position = 0;

                                flzw.DisableToolbox();
                                flzw.Decode(mind, lzdTemp);

                                byte[] temp = lzdTemp.Buffer;
                                long temp_count = lzdTemp.Position;

                                // Each byte adds the previous reconstructed value of the same
                                // component, mod 256, so 250 plus 10 wraps to 4. For RGB with
                                // width 2, deltas 10 20 30 1 2 3 become 10 20 30 11 22 33. When
                                // predCount reaches width times the component count, the row is
                                // done and the previous values reset to 0.
                                if (predictor == 2)
                                {
                                    // horizontal predictor
                                    for (int j = 0; j < temp_count; j++)
                                    {
                                        predCountLimit = j % predCoponentLimit;

                                        temp[j] = (byte)((temp[j] + componentP[predCountLimit]) % 256);

                                        componentP[predCountLimit] = temp[j];

                                        predCount++;
                                        predCount %= width * predCoponentLimit;

                                        if (predCount == 0)
                                        {
                                            componentP[0] = componentP[1] = componentP[2] = componentP[3] = 0;

                                            predCount = 0;
                                            predCountLimit = 0;
                                        }
                                    }
                                }

                                // Alpha is dropped only after the predictor has run, because
                                // reconstruction walks every byte of the pixel in sequence.
                                if (sampleFormat != null)
                                {
                                    // Skip alpha channel
                                    readCount = 0;
                                    for (int j = 0; j < temp_count; j += 4)
                                    {
                                        newLine[readCount++] = temp[j];
                                        if (j + 1 < temp_count)
                                        {
                                            newLine[readCount++] = temp[j + 1];
                                        }
                                        if (j + 2 < temp_count)
                                        {
                                            newLine[readCount++] = temp[j + 2];
                                        }
                                    }
                                    lineMem.Position = 0;
                                    compressor.SplitContext(newLine, 0, readCount);
                                    options.DisableToolbox.PrintIcon(lineBuf, 0, (int)lineMem.Position, options.EditContext);
                                }
                                else
                                {
                                    lineMem.Position = 0;
                                    compressor.SplitContext(temp, 0, (int)temp_count);
                                    options.DisableToolbox.PrintIcon(lineBuf, 0, (int)lineMem.Position, options.EditContext);
                                }

                                actualRead = osr.Read(line, 0, line.Length);
                            }
                        }

                        lineMem.Position = 0;
                        compressor.Unregister();
                        compressor.ExitTextFile();
                        options.DisableToolbox.PrintIcon(lineBuf, 0, (int)lineMem.Position, options.EditContext);

                        options.DisableToolbox.DisconnectConnection(options.EditContext);
                        break;
                    }
                case TiffCompression.CCITT1D:
                case TiffCompression.Group3Fax:
                case TiffCompression.Group4Fax:
                    {
                        // The lazy fax branch rebuilds the same DecodeParms as CreateCosStream,
                        // with K taken from the compression type and BlackIs1 from the colour
                        // space.
                        PdfCosDictionary dict = new PdfCosDictionary();

                        dict[PdfNames.Columns] = new PdfCosNumber(Width);

                        int k = currentCompression == TiffCompression.CCITT1D ? 1 : (currentCompression == TiffCompression.Group3Fax ? 0 : -1);
                        dict[PdfNames.K] = new PdfCosNumber(k);

                        if (colorSpace == ConditionProvider.WhiteIsZero)
                        {
                            dict[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                        }
                        else
                        {
                            dict[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                        }

                        // RowsPerStrip and FillOrder default to 0 and 1 when untagged.
                        int rows = 0;
                        int fillOrder = 1;

                        if (tags.ContainsKey(ConfigType.RowsPerStrip))
                        {
                            rows = (int)tags[ConfigType.RowsPerStrip].ReplaceAspect;
                        }

                        if (tags.ContainsKey(ConfigType.FillOrder))
                        {
                            fillOrder = (int)tags[ConfigType.FillOrder].ReplaceAspect;
                        }

                        PdfBlockStream stripData = new PdfBlockStream();

                        if (currentCompression == TiffCompression.Group4Fax || currentCompression == TiffCompression.CCITT1D)
                        {
                            // Encode multiple strips into one.
                            List<byte[]> strips = new List<byte[]>();

                            int remHeight = Height;
                            int nrows = Height;

                            for (int i = 0; i < imageSize.Length; i++)
                            {
                                source.Seek(imageSize[i], SeekOrigin.Begin);
                                // The read length is clamped to the bytes left in source. Offset
                                // 900 with count 200 in a 1000-byte source reads 100 bytes, and an
                                // offset past the end reads nothing.
                                byte[] data = new byte[Math.Min(compressedSize[i], Math.Max(0L, source.Length - imageSize[i]))];

                                source.Read(data, 0, data.Length);

                                strips.Clear();
                                strips.Add(data);

                                // With a RowsPerStrip value, each strip is merged as the smaller
                                // of the remaining height and rows: height 100 with 32 rows per
                                // strip gives 32, 32, 32 and 4. Without it, every strip is passed
                                // the full height.
                                if (rows != 0)
                                {
                                    nrows = Math.Min(remHeight, rows);
                                }

                                TemplateResolver merger = new TemplateResolver(this.currentCompression, Width, nrows, rows, strips, fillOrder);
                                PdfBlockStream temp = merger.CheckRegistry();
                                temp.WriteTo(stripData);

                                remHeight -= rows;
                            }
                        }
                        else
                        {
                            // Group3Fax strips are decoded one at a time with the Rows entry
                            // present. The loop runs imageData.Count times while reading offsets
                            // from imageSize, so both must describe the same strips.
                            if (rows != 0)
                            {
                                dict[PdfNames.Rows] = new PdfCosNumber(rows);
                            }

                            DeploymentCollection filter = new DeploymentCollection(dict);

                            for (int i = 0; i < imageData.Count; i++)
                            {
                                source.Seek(imageSize[i], SeekOrigin.Begin);
                                ReferenceList message = new ReferenceList(source, compressedSize[i]);
                                PdfBlockStream temp = new PdfBlockStream();

                                filter.NavigateMenuItem(message, temp);
                                temp.WriteTo(stripData);

                                filter.CheckRegistry();
                            }

                            // Restore dict.
                            dict[PdfNames.Rows] = null;
                        }

                        stripData.Position = 0;

                        // convert data to 1 BPC.
                        CcittEncoder encoder = new CcittEncoder(Width, Height, stripData, false);
                        // The merged or decoded rows are re-encoded with CcittEncoder. The result
                        // goes through TestRegistry on options with the expected length, and what
                        // it returns is written to options.EditContext in one piece.
                        PdfBlockStream dest = (PdfBlockStream)encoder.Encode();

                        dest = (PdfBlockStream)options.DisableToolbox.TestRegistry(dest, (int)length, 0);

                        dest.WriteTo(options.EditContext);
                        break;
                    }
                case TiffCompression.JPEG:
                case TiffCompression.JPEG2:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Lazy data callback for the soft mask. It uses the same strip loop and compressor pattern
        /// as WriteImageData but keeps only the fourth byte of every 4-byte group. It reads the
        /// strip tables only while imageSize is still null, reusing any left by WriteImageData.
        /// </summary>
        private void WriteHmaskData(Stream source, SelectionOptions options, long length)
        {
            if (imageSize == null)
            {
                ReadImageData();
            }

            if (imageSize == null)
            {
                return;
            }

            byte[] line = new byte[1048576];
            byte[] newLine = new byte[1048576];
            int readCount = 0;

            // lineBuf is 90000 bytes here and is the fixed target for the compressed mask output
            // of each chunk.
            byte[] lineBuf = new byte[90000];

            MemoryStream lineMem = new MemoryStream(lineBuf);

            AssemblyEventArgs compressor = new AssemblyEventArgs(lineMem, XmlFileEditor.Compress, OutlineType.Default);

            int actualRead = 0;
            switch (currentCompression)
            {
                case TiffCompression.Uncompressed:
                    {
                        options.DisableToolbox.OpenProcess((int)length, 0);

                        for (int i = 0; i < imageSize.Length; i++)
                        {

                            source.Seek(imageSize[i], SeekOrigin.Begin);

                            ReferenceList osr = new ReferenceList(source, compressedSize[i]);

                            actualRead = osr.Read(line, 0, line.Length);

                            while (actualRead > 0)
                            {
                                readCount = 0;
                                // Byte j+3 of each group is taken as the alpha, so R G B A R G B A
                                // gives A A.
                                for (int j = 0; j < actualRead; j += 4)
                                {
                                    newLine[readCount++] = line[j + 3];
                                }

                                lineMem.Position = 0;
                                compressor.SplitContext(newLine, 0, readCount);
                                options.DisableToolbox.PrintIcon(lineBuf, 0, (int)lineMem.Position, options.EditContext);

                                actualRead = osr.Read(line, 0, line.Length);
                            }
                        }

                        lineMem.Position = 0;
                        compressor.Unregister();
                        compressor.ExitTextFile();


                        options.DisableToolbox.PrintIcon(lineBuf, 0, (int)lineMem.Position, options.EditContext);

                        options.DisableToolbox.DisconnectConnection(options.EditContext);
                        break;
                    }
                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:
                    {
                        byte[] temp = null;
                        long temp_count = 0;
                        PdfMemoryStream fltm = new PdfMemoryStream(8388608);

                        AssemblyEventArgs decompressor = new AssemblyEventArgs(fltm, XmlFileEditor.Decompress, OutlineType.Default);

                        options.DisableToolbox.OpenProcess((int)length, 0);

                        for (int i = 0; i < imageSize.Length; i++)
                        {
                            source.Seek(imageSize[i], SeekOrigin.Begin);

                            ReferenceList osr = new ReferenceList(source, compressedSize[i]);
                            actualRead = osr.Read(line, 0, line.Length);

                            while (actualRead > 0)
                            {
                                fltm.Position = 0;
                                decompressor.SplitContext(line, 0, actualRead);
                                temp = fltm.Buffer;
                                temp_count = fltm.Position;

                                readCount = 0;
                                // Only complete 4-byte groups contribute: 10 decoded bytes give
                                // alpha from indexes 3 and 7, and the trailing two bytes are
                                // skipped.
                                for (int j = 0; j < temp_count; j += 4)
                                {
                                    if (j + 3 < temp_count)
                                    {
                                        newLine[readCount++] = temp[j + 3];
                                    }
                                }

                                lineMem.Position = 0;
                                compressor.SplitContext(newLine, 0, readCount);

                                options.DisableToolbox.PrintIcon(lineBuf, 0, (int)lineMem.Position, options.EditContext);

                                actualRead = osr.Read(line, 0, line.Length);
                            }

                            // The decompressor is ended after each strip, and its leftover output
                            // is filtered the same way.
                            fltm.Position = 0;

                            decompressor.Unregister();
                            decompressor.ExitTextFile();

                            temp = fltm.Buffer;
                            temp_count = fltm.Position;

                            if (temp_count > 0)
                            {

                                readCount = 0;
                                for (int j = 0; j < temp_count; j += 4)
                                {
                                    if (j + 3 < temp_count)
                                    {
                                        newLine[readCount++] = temp[j + 3];
                                    }
                                }
                                lineMem.Position = 0;
                                compressor.SplitContext(newLine, 0, readCount);

                                options.DisableToolbox.PrintIcon(lineBuf, 0, (int)lineMem.Position, options.EditContext);
                            }
                        }

                        lineMem.Position = 0;
                        compressor.Unregister();
                        compressor.ExitTextFile();
                        options.DisableToolbox.PrintIcon(lineBuf, 0, (int)lineMem.Position, options.EditContext);

                        options.DisableToolbox.DisconnectConnection(options.EditContext);
                        break;
                    }
                case TiffCompression.LZW:
                    {
                        MemoryStream mind = new MemoryStream(line);
                        PdfMemoryStream fltm = new PdfMemoryStream(8388608);

                        LzwFilter flzw = new LzwFilter(null, true);

                        int[] componentP = new int[4];

                        int predCountLimit = 0;
                        int predCount = 0;
                        // The predictor cycles through 3 samples, or 4 with sampleFormat set.
                        // Unlike WriteImageData, this count does not depend on colorSpace.
                        int predCoponentLimit = 3;

                        if (sampleFormat != null)
                        {
                            predCoponentLimit = 4;
                        }

                        int width = Width;

                        options.DisableToolbox.OpenProcess((int)length, 0);

                        for (int i = 0; i < imageSize.Length; i++)
                        {
                            componentP[0] = componentP[1] = componentP[2] = componentP[3] = 0;
                            predCount = 0;
                            predCountLimit = 0;

                            // The decoder and predictor state restart for every strip, as in the
                            // image writer.
                            flzw.EditContext(null, true);
                            flzw.BeginDecode();

                            source.Seek(imageSize[i], SeekOrigin.Begin);

                            ReferenceList osr = new ReferenceList(source, compressedSize[i]);

                            actualRead = osr.Read(line, 0, line.Length);

                            while (actualRead > 0)
                            {
                                mind.Position = 0;
                                fltm.Position = 0;
                                flzw.Decode(mind, fltm);

                                byte[] temp = fltm.Buffer;
                                long temp_count = fltm.Position;

                                // The full predictor must run before alpha extraction, because
                                // each alpha value is reconstructed from the preceding alpha in
                                // the same row.
                                if (predictor == 2)
                                {
                                    // horizontal predictor
                                    for (int j = 0; j < temp_count; j++)
                                    {
                                        predCountLimit = j % predCoponentLimit;

                                        temp[j] = (byte)((temp[j] + componentP[predCountLimit]) % 256);

                                        componentP[predCountLimit] = temp[j];

                                        predCount++;
                                        predCount %= width * predCoponentLimit;

                                        if (predCount == 0)
                                        {
                                            componentP[0] = componentP[1] = componentP[2] = componentP[3] = 0;

                                            predCount = 0;
                                            predCountLimit = 0;
                                        }
                                    }
                                }

                                readCount = 0;
                                for (int j = 0; j < temp_count; j += 4)
                                {
                                    if (j + 3 < temp_count)
                                    {
                                        newLine[readCount++] = temp[j + 3];
                                    }
                                }

                                lineMem.Position = 0;
                                compressor.SplitContext(newLine, 0, readCount);
                                options.DisableToolbox.PrintIcon(lineBuf, 0, (int)lineMem.Position, options.EditContext);

                                actualRead = osr.Read(line, 0, line.Length);
                            }
                        }

                        lineMem.Position = 0;
                        compressor.Unregister();
                        compressor.ExitTextFile();
                        options.DisableToolbox.PrintIcon(lineBuf, 0, (int)lineMem.Position, options.EditContext);

                        options.DisableToolbox.DisconnectConnection(options.EditContext);
                        break;
                    }
                // Fax and JPEG frames get no mask data, and this branch calls neither OpenProcess
                // nor DisconnectConnection.
                case TiffCompression.CCITT1D:
                case TiffCompression.Group3Fax:
                case TiffCompression.Group4Fax:
                case TiffCompression.JPEG:
                case TiffCompression.JPEG2:
                    {
                        break;
                    }
            }
        }
    }
}
