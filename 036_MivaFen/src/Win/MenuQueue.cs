/*
 * Converts one TIFF image directory, held as BookmarkFactory entries keyed by PaneDesigner values,
 * into a PDF image stream with an optional soft mask. The caller fills Tags first, then calls the
 * reading methods (ReadFieldValues, ConfigBitsPerSample, ReadExtraSamples, ConfigBands), which put
 * strip bytes, sample sizes, extra samples and the color map into fields. CreateImage reads the
 * photometric, compression and predictor entries and builds the dictionary. In immediate mode the
 * strips already in memory are decoded, split into color and alpha, and compressed again as Flate
 * or CCITT data. In deferred mode only the dictionary is built, and WriteImageData and
 * WriteAlphaData are attached as handlers that re-read the strip tables and stream the data chunk
 * by chunk.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Win
{
    /// <summary>
    /// Holds the state for a single image. The strip lists are only ever appended to and never
    /// cleared, so running the reading methods twice on one instance would store every strip twice.
    /// </summary>
    internal class MenuQueue
    {
        /// <summary>
        /// Field entries keyed by PaneDesigner value. In each BookmarkFactory, QuoteRegistry is a
        /// count and RebuildXmlFile a value type, and RemoveContext is either the value itself or a
        /// stream offset. Nothing here adds entries, so the caller fills the dictionary through
        /// Tags.
        /// </summary>
        private Dictionary<PaneDesigner, BookmarkFactory> m_tags;
        /// <summary>
        /// When true, CreateImageStream decodes nothing now and attaches WriteImageData and
        /// WriteAlphaData to ConditionTable objects instead.
        /// </summary>
        private bool m_deferredDecoding;
        /// <summary>
        /// Raw bytes of each strip in strip order, filled by PrepareImageDataForDecode and decoded
        /// by CreateImageStream in immediate mode.
        /// </summary>
        private List<byte[]> m_stripsContents;
        /// <summary>
        /// Raw strip bytes read by ReadPage; no code in this class reads them back, they are only
        /// handed out through PageContents.
        /// </summary>
        private List<byte[]> m_pageContents;
        /// <summary>
        /// Holds one entry per sample. Entry 0 is the bits per component of both the image and its
        /// mask, and the array length is the Colors count given to the LZW predictor.
        /// </summary>
        private uint[] m_bitsPerSample;
        /// <summary>
        /// These three are set by CreateImage before CreateImageStream runs. WriteImageData and
        /// WriteAlphaData read them later, so the deferred handlers rely on CreateImage having been
        /// called first.
        /// </summary>
        private TiffCompression m_compression;
        private BookmarkHelper m_photometricInterpretation;
        private int m_predictor;
        /// <summary>
        /// Source of every read. RemoveContext is the underlying Stream, used for seeking and
        /// bounds checks. UnregisterPartition and CopyEmulator each return one value from the
        /// current position.
        /// </summary>
        private PartitionContext m_stream;
        /// <summary>
        /// Strip offsets, paired by index with m_stripsByteCount. ReadStrips sets this to null when
        /// a table falls outside the stream or the two tables differ in length, and every reader
        /// treats null as having nothing to write.
        /// </summary>
        private uint[] m_strips;
        /// <summary>
        /// Palette stored as interleaved triplets with one byte per channel, built by ConfigBands
        /// and turned into an Indexed color space by CreateImage.
        /// </summary>
        private byte[] m_colorMap;
        /// <summary>
        /// Whether this is non-null, not what it holds, decides whether alpha is split off and
        /// whether a soft mask is written.
        /// </summary>
        private uint[] m_extraSamples;

        // Constructor
        internal MenuQueue(PartitionContext stream, bool deferredDecoding)
        {
            // Only keeps the stream and the mode; nothing is read until one of the reading methods
            // runs.
            m_stream = stream;
            m_deferredDecoding = deferredDecoding;

            m_tags = new Dictionary<PaneDesigner, BookmarkFactory>();

            m_stripsContents = new List<byte[]>();
            m_pageContents = new List<byte[]>();
        }

        //TIFF fields values properties

        internal Dictionary<PaneDesigner, BookmarkFactory> Tags
        {
            // Returns the live dictionary, so the caller adds entries to it directly.
            get { return m_tags; }
        }

        internal List<byte[]> StripsContents
        {
            get { return m_stripsContents; }
        }

        internal List<byte[]> PageContents
        {
            get { return m_pageContents; }
        }

        internal byte[] ColorMap
        {
            get { return m_colorMap; }
            set { m_colorMap = value; }
        }

        internal uint[] BitsPerSample
        {
            get { return m_bitsPerSample; }
            set { m_bitsPerSample = value; }
        }

        internal uint[] ExtraSamples
        {
            get { return m_extraSamples; }
            set { m_extraSamples = value; }
        }

        //TIFF fields properties

        internal int Width
        {
            get
            {
                // Returns -1 when the entry is missing. CreateImageStream puts the result straight
                // into /Width and hands it to the CCITT coders.
                int result = -1;
                if (m_tags.ContainsKey(PaneDesigner.fontCollection))
                {
                    result = (int) m_tags[PaneDesigner.fontCollection].RemoveContext;
                }

                return result;
            }
        }

        internal int Length
        {
            get
            {
                // Image height, with the same -1 default as Width. It is also the row count given
                // to CcittEncoder, and the starting row budget for the per-strip CCITT decoding in
                // WriteImageData.
                int result = -1;
                if (m_tags.ContainsKey(PaneDesigner.handlerDisposed))
                {
                    result = (int) m_tags[PaneDesigner.handlerDisposed].RemoveContext;
                }

                return result;
            }
        }

        internal double XResolution
        {
            get
            {
                // Returns 0 when the entry is missing. The value comes from BuildSelection rather
                // than RemoveContext and goes through an int cast before widening to double.
                double result = 0;

                if (m_tags.ContainsKey(PaneDesigner.namesToken))
                {
                    result = (int) m_tags[PaneDesigner.namesToken].BuildSelection;
                }

                return result;
            }
        }

        internal double YResolution
        {
            get
            {
                // Same rule as XResolution, using the idHeader entry.
                double result = 0;

                if (m_tags.ContainsKey(PaneDesigner.idHeader))
                {
                    result = (int) m_tags[PaneDesigner.idHeader].BuildSelection;
                }

                return result;
            }
        }

        internal int FillOrder
        {
            get
            {
                // A result of -1 means the entry is missing. None of the decoding paths here read
                // it.
                int result = -1;
                if (m_tags.ContainsKey(PaneDesigner.wrapperID))
                {
                    result = (int) m_tags[PaneDesigner.wrapperID].RemoveContext;
                }

                return result;
            }
        }

        internal int T4Options
        {
            get
            {
                // Uses the same -1 convention as FillOrder and is not read by the decoding paths
                // here.
                int result = -1;
                if (m_tags.ContainsKey(PaneDesigner.filterList))
                {
                    result = (int) m_tags[PaneDesigner.filterList].RemoveContext;
                }

                return result;
            }
        }



        internal void ReadFieldValues()
        {
            // The page path takes priority. When the optionsDisposed and namesCollection entries
            // both exist, strips go to m_pageContents and m_stripsContents stays empty, so
            // immediate decoding in CreateImageStream then has no strips.
            if (m_tags.ContainsKey(PaneDesigner.optionsDisposed))
            {
                if (m_tags.ContainsKey(PaneDesigner.namesCollection))
                {
                    ReadPage();
                    return;
                }
            }

            // Otherwise strip data is loaded only when both the offset table (dataPosition) and
            // the byte count table (pathHeader) are present. With either missing, nothing is read.
            if (m_tags.ContainsKey(PaneDesigner.dataPosition))
            {
                if (m_tags.ContainsKey(PaneDesigner.pathHeader))
                {
                    PrepareImageDataForDecode();
                }
            }
        }

        internal void ReadPage()
        {
            // Repeats the guard from ReadFieldValues so the method can be called on its own. The
            // dataPosition and pathHeader entries it uses are fetched with the indexer, so they
            // have to exist too.
            if (m_tags.ContainsKey(PaneDesigner.optionsDisposed))
            {
                if (m_tags.ContainsKey(PaneDesigner.namesCollection))
                {
                    BookmarkFactory stripOffsetInfo = m_tags[PaneDesigner.dataPosition];

                    uint[] offsets;

                    int i;
                    // A count of 1 means the single offset is stored inline in RemoveContext.
                    // Otherwise RemoveContext is where the offset table starts in the stream.
                    if (stripOffsetInfo.QuoteRegistry == 1)
                    {
                        offsets = new uint[1];
                        offsets[0] = stripOffsetInfo.RemoveContext; 
                    }
                    else
                    {
                        m_stream.RemoveContext.Seek(stripOffsetInfo.RemoveContext, SeekOrigin.Begin);
                       
                        // Checks two bytes per entry from the table start. For example, 10 entries
                        // at offset 500 need bytes 500 through 519 inside the stream; if not, the
                        // method returns with no pages read.
                        if (!IsWithinStream(m_stream.RemoveContext, stripOffsetInfo.RemoveContext, (long) stripOffsetInfo.QuoteRegistry * 2))
                        {
                            return;
                        }

                        offsets = new uint[stripOffsetInfo.QuoteRegistry];

                        for (i = 0; i < offsets.Length; i++)
                        {
                            // The entry's value type picks the reader:
                            // MethodCollection.fontCollection uses UnregisterPartition, any other
                            // type uses CopyEmulator.
                            if (stripOffsetInfo.RebuildXmlFile == MethodCollection.fontCollection)
                            {
                                offsets[i] = m_stream.UnregisterPartition();
                            }
                            else //Short
                            {
                                offsets[i] = m_stream.CopyEmulator();
                            }
                        }
                    }

                    BookmarkFactory stripBytecountInfo = m_tags[PaneDesigner.pathHeader];

                    uint[] byteCounts;

                    // Byte counts follow the same inline-or-table rule as the offsets and give an
                    // array paired with it by index.
                    if (stripBytecountInfo.QuoteRegistry == 1)
                    {
                        byteCounts = new uint[1];
                        byteCounts[0] = stripBytecountInfo.RemoveContext;
                    }
                    else
                    {
                        m_stream.RemoveContext.Seek(stripBytecountInfo.RemoveContext, SeekOrigin.Begin);

                        if (!IsWithinStream(m_stream.RemoveContext, stripBytecountInfo.RemoveContext, (long) stripBytecountInfo.QuoteRegistry * 2))
                        {
                            return;
                        }

                        byteCounts = new uint[stripBytecountInfo.QuoteRegistry];

                        for (i = 0; i < byteCounts.Length; i++)
                        {
                            if (stripBytecountInfo.RebuildXmlFile == MethodCollection.fontCollection)
                            {
                                byteCounts[i] = m_stream.UnregisterPartition();
                            }
                            else //Short
                            {
                                byteCounts[i] = m_stream.CopyEmulator();
                            }
                        }
                    }

                    // The two arrays pair by index, so if their lengths differ nothing is read.
                    if (byteCounts.Length != offsets.Length)
                    {
                        return;
                    }

                
                    {
                        for (i = 0; i < offsets.Length; i++)
                        {
                            // Each strip is checked before its buffer is allocated, so a byte
                            // count larger than the stream never reaches the allocation. A failing
                            // strip ends the loop, but strips already read stay in m_pageContents.
                            if (!IsWithinStream(m_stream.RemoveContext, offsets[i], byteCounts[i]))
                            {
                                return;
                            }

                            byte[] stripContents = new byte[byteCounts[i]];

                            m_stream.RemoveContext.Seek(offsets[i], SeekOrigin.Begin);

                            // A short read also ends the loop, so every array that gets stored is
                            // completely filled.
                            if (m_stream.RemoveContext.Read(stripContents, 0, stripContents.Length) != stripContents.Length)
                            {
                                return;
                            }

                            m_pageContents.Add(stripContents);
                        }
                    }
                }
            }
        }

        private void ReadStrips()
        {
       // Rebuilds m_strips and m_stripsByteCount from the stream each time it runs. Both
       // PrepareImageDataForDecode and WriteImageData call it, and repeated calls give the same
       // tables.
       if (m_tags.ContainsKey(PaneDesigner.dataPosition))
            {
                if (m_tags.ContainsKey(PaneDesigner.pathHeader))
                {
                    BookmarkFactory stripOffsetInfo = m_tags[PaneDesigner.dataPosition];

                    // Only a table stored in the stream needs a range check; a single inline value
                    // is taken as it is.
                    if (stripOffsetInfo.QuoteRegistry != 1 &&
                        !IsWithinStream(m_stream.RemoveContext, stripOffsetInfo.RemoveContext, (long) stripOffsetInfo.QuoteRegistry * 2))
                    {
                        // Null tells every caller that the tables are unusable.
                        m_strips = null;
                        return;
                    }

                    m_strips = new uint[stripOffsetInfo.QuoteRegistry];

                    if (stripOffsetInfo.QuoteRegistry == 1)
                    {
                        m_strips[0] = stripOffsetInfo.RemoveContext; 
                    }
                    else
                    {
                        // The seek is needed only for tables stored in the stream. Each read then
                        // moves through the table one entry at a time.
                        m_stream.RemoveContext.Seek(stripOffsetInfo.RemoveContext, SeekOrigin.Begin);
                       
                        for (int i = 0; i < m_strips.Length; i++)
                        {
                            if (stripOffsetInfo.RebuildXmlFile == MethodCollection.fontCollection)
                            {
                                m_strips[i] = m_stream.UnregisterPartition();
                            }
                            else //Short
                            {
                                m_strips[i] = m_stream.CopyEmulator();
                            }
                        }
                    }

                    BookmarkFactory stripBytecountInfo = m_tags[PaneDesigner.pathHeader];

                    if (stripBytecountInfo.QuoteRegistry != 1 &&
                        !IsWithinStream(m_stream.RemoveContext, stripBytecountInfo.RemoveContext, (long) stripBytecountInfo.QuoteRegistry * 2))
                    {
                        m_strips = null;
                        return;
                    }

                    // Byte counts go into m_stripsByteCount under the same inline-or-table rule,
                    // with the same range check before reading.
                    m_stripsByteCount = new uint[stripBytecountInfo.QuoteRegistry];

                    if (stripBytecountInfo.QuoteRegistry == 1)
                    {
                        m_stripsByteCount[0] = stripBytecountInfo.RemoveContext;
                    }
                    else
                    {
                        m_stream.RemoveContext.Seek(stripBytecountInfo.RemoveContext, SeekOrigin.Begin);

                        for (int i = 0; i < m_stripsByteCount.Length; i++)
                        {
                            if (stripBytecountInfo.RebuildXmlFile == MethodCollection.fontCollection)
                            {
                                m_stripsByteCount[i] = m_stream.UnregisterPartition();
                            }
                            else //Short
                            {
                                m_stripsByteCount[i] = m_stream.CopyEmulator();
                            }
                        }
                    }

                    // Only m_strips is cleared when the lengths differ. Every reader tests
                    // m_strips before touching m_stripsByteCount, so the leftover counts are never
                    // used.
                    if (m_stripsByteCount.Length != m_strips.Length)
                    {
                        m_strips = null;
                    }
                }
            }
        }

        private void PrepareImageDataForDecode()
        {
            // Fills m_stripsContents for immediate decoding. When ReadStrips leaves m_strips null,
            // nothing is added.
            ReadStrips();

            if (m_strips != null)
            {
                for (int i = 0; i < m_strips.Length; i++)
                {
                    // Stops at the first strip that lies outside the stream or reads short, and
                    // keeps the strips already added.
                    if (!IsWithinStream(m_stream.RemoveContext, m_strips[i], m_stripsByteCount[i]))
                    {
                        return;
                    }

                    byte[] stripContents = new byte[m_stripsByteCount[i]];
                    m_stream.RemoveContext.Seek(m_strips[i], SeekOrigin.Begin);

                    if (m_stream.RemoveContext.Read(stripContents, 0, stripContents.Length) != stripContents.Length)
                    {
                        return;
                    }

                    // For 16-bit samples from a ProcessSet source, each byte pair is swapped, so
                    // 0x12 0x34 becomes 0x34 0x12. numBytes rounds down, so with an odd length the
                    // last byte is left unchanged.
                    if (BitsPerSample != null && BitsPerSample[0] == 16 && m_stream is ProcessSet)
                    {
                        var numBytes = stripContents.Length / 2;
                        for (int j = 0; j < numBytes; j++)
                        {
                            byte b = stripContents[j * 2];
                            stripContents[j * 2] = stripContents[j * 2 + 1];
                            stripContents[j * 2 + 1] = b;
                        }
                    }

                    m_stripsContents.Add(stripContents);
                }
            }
        }

        internal void ConfigBands()
        {
            // Builds m_colorMap from the firstCaption entry. Its count covers all three channels
            // together, and the range check allows two bytes per value.
            if (m_tags.ContainsKey(PaneDesigner.firstCaption))
            {
                BookmarkFactory colorMapInfo = m_tags[PaneDesigner.firstCaption];

                if (!IsWithinStream(m_stream.RemoveContext, colorMapInfo.RemoveContext, (long) colorMapInfo.QuoteRegistry * 2))
                {
                    return;
                }

                // The array has one byte per stored value, so a count of 768 gives 256 palette
                // entries of three bytes each.
                m_colorMap = new byte[colorMapInfo.QuoteRegistry];

                int colorCount = colorMapInfo.QuoteRegistry/3;

                // The stream holds all first-channel values, then all second-channel values, then
                // all third-channel values. The three loops read them in that order and interleave
                // them at 3*i, 3*i + 1 and 3*i + 2.
                m_stream.RemoveContext.Seek(colorMapInfo.RemoveContext, SeekOrigin.Begin);

                for (int i = 0; i < colorCount; i++)
                {
                    int value = m_stream.CopyEmulator();

                    // Values above 255 are scaled from 0..65535 down to 0..255 with rounding:
                    // 32768 gives 255*32768/65535 = 127.50, plus 0.5 is 128.00, stored as 128, and
                    // 65535 gives 255. Values up to 255 are copied unchanged.
                    m_colorMap[3*i] = value > 255 ? (byte) ((255*value/65535d) + 0.5) : (byte) value;
                }

                for (int i = 0; i < colorCount; i++)
                {
                    int value = m_stream.CopyEmulator();

                    m_colorMap[3*i + 1] = value > 255 ? (byte) ((255*value/65535d) + 0.5) : (byte) value;
                }

                for (int i = 0; i < colorCount; i++)
                {
                    int value = m_stream.CopyEmulator();

                    m_colorMap[3*i + 2] = value > 255 ? (byte) ((255*value/65535d) + 0.5) : (byte) value;
                }
            }
        }

        internal void ConfigBitsPerSample()
        {
            // A single value is stored inline in RemoveContext and becomes a one-entry array. More
            // values are read from the stream at that offset.
            if (m_tags.ContainsKey(PaneDesigner.windowCollection))
            {
                BookmarkFactory bitspersample = m_tags[PaneDesigner.windowCollection];

                if (bitspersample.QuoteRegistry == 1)
                {
                    m_bitsPerSample = new uint[1];
                    m_bitsPerSample[0] = bitspersample.RemoveContext;

                    return;
                }

                m_stream.RemoveContext.Seek(bitspersample.RemoveContext, SeekOrigin.Begin);

                // If the table runs past the end of the stream, m_bitsPerSample keeps its previous
                // value. When it is still null, CreateImageStream throws unless the compression is
                // Group3Fax or Group4Fax.
                if (!IsWithinStream(m_stream.RemoveContext, bitspersample.RemoveContext, (long) bitspersample.QuoteRegistry * 2))
                {
                    return;
                }

                m_bitsPerSample = new uint[bitspersample.QuoteRegistry];

                for (int i = 0; i < bitspersample.QuoteRegistry; i++)
                {
                    // Here the test is on MethodCollection.wrapperInitialized, which selects
                    // CopyEmulator; any other type uses UnregisterPartition.
                    if (bitspersample.RebuildXmlFile == MethodCollection.wrapperInitialized)
                    {
                        m_bitsPerSample[i] = m_stream.CopyEmulator();
                    }
                    else
                    {
                        m_bitsPerSample[i] = m_stream.UnregisterPartition();
                    }
                }

            }
        }

        internal void ReadExtraSamples()
        {
            // Reads the same way as ConfigBitsPerSample. A non-null result turns on alpha
            // splitting in CreateImageStream and WriteImageData and causes a soft mask to be
            // added.
            if (m_tags.ContainsKey(PaneDesigner.currentUri))
            {
                BookmarkFactory extraSamples = m_tags[PaneDesigner.currentUri];

                if (extraSamples.QuoteRegistry == 1)
                {
                    m_extraSamples = new uint[1];
                    m_extraSamples[0] = extraSamples.RemoveContext;

                    return;                    
                }

                m_stream.RemoveContext.Seek(extraSamples.RemoveContext, SeekOrigin.Begin);

                // An out-of-range table leaves m_extraSamples null, so the image is handled as
                // having no alpha.
                if (!IsWithinStream(m_stream.RemoveContext, extraSamples.RemoveContext, (long) extraSamples.QuoteRegistry * 2))
                {
                    return;
                }

                m_extraSamples = new uint[extraSamples.QuoteRegistry];

                for (int i = 0; i < extraSamples.QuoteRegistry; i++)
                {
                    if (extraSamples.RebuildXmlFile == MethodCollection.wrapperInitialized)
                    {
                        m_extraSamples[i] = m_stream.CopyEmulator();
                    }
                    else
                    {
                        m_extraSamples[i] = m_stream.UnregisterPartition();
                    }
                }
            }
        }

        private uint[] m_stripsByteCount;

        /// <summary>
        /// Tests the end as count &lt;= length - offset rather than offset + count &lt;= length.
        /// Because offset &lt;= length is checked first, the subtraction cannot overflow. Example:
        /// for length 1000 and offset 900, a count of 100 passes and 101 fails; any negative value
        /// fails.
        /// </summary>
        private static bool IsWithinStream(Stream stream, long offset, long count)
        {
            long length = stream.Length;
            return offset >= 0 && count >= 0 && offset <= length && count <= length - offset;
        }

        internal PdfCosStream CreateImage(bool softwareRendering)
        {
            BookmarkFactory fieldInfo = null;

            // The starting value is always replaced, because a missing photometric entry throws
            // before the assignment below.
            m_photometricInterpretation = BookmarkHelper.previousMessage;
            if (!m_tags.ContainsKey(PaneDesigner.captionEnabled))
            {
                throw new TiffDecodeException(TreeNodeStream.RebuildEmulator(27918));
            }
            fieldInfo = m_tags[PaneDesigner.captionEnabled];
            // An enum cast accepts any number, so an unknown value gets through and then matches
            // no case in the switch below, leaving /ColorSpace unset.
            m_photometricInterpretation = (BookmarkHelper) ((int) fieldInfo.RemoveContext);
            m_compression = TiffCompression.Uncompressed;
            // Compression defaults to Uncompressed and predictor to 1 when their entries are
            // absent. Both are kept in fields because the deferred handlers read them later.
            if (m_tags.ContainsKey(PaneDesigner.uriLength))
            {
              BookmarkFactory compressionInfo = m_tags[PaneDesigner.uriLength];
                m_compression = (TiffCompression) ((int) compressionInfo.RemoveContext);
            }

            m_predictor = 1;
            if (m_tags.ContainsKey(PaneDesigner.previousOptions))
            {
                BookmarkFactory predictorInfo = m_tags[PaneDesigner.previousOptions];
                m_predictor = (int) predictorInfo.RemoveContext;
            }

            // The data and filters are set up first. The color space is added afterwards from the
            // photometric value alone, whichever compression branch ran.
            PdfCosStream image = CreateImageStream(m_compression, m_predictor, m_photometricInterpretation,
                softwareRendering);

            switch (m_photometricInterpretation)
            {
                // Both values map to DeviceGray. The CCITT paths treat previousMessage separately
                // as the encoder flag, and numeric 0 as the BlackIs1 setting.
                case BookmarkHelper.wrapperInitialized:
                case BookmarkHelper.previousMessage:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case BookmarkHelper.fontCollection:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case BookmarkHelper.handlerDisposed:
                    // A palette image gets Indexed only if ConfigBands built a color map;
                    // otherwise it falls back to DeviceGray.
                    if (m_colorMap != null)
                    {
                        PdfCosStream colorMapStream = new PdfCosStream();
                        colorMapStream[PdfNames.Filter] = PdfNames.FlateDecode;
                        // The palette bytes are compressed with Filter.QuoteRegistry, matching the
                        // FlateDecode entry on the palette stream.
                        colorMapStream.InternalStream = Filter.QuoteRegistry(new MemoryStream(m_colorMap));

                        PdfCosArray indexed = new PdfCosArray();
                        indexed.Add(PdfNames.Indexed);
                        indexed.Add(PdfNames.DeviceRGB);
                        // The highest index is the entry count minus one, so a 768-byte map gives
                        // 255.
                        indexed.Add(new PdfCosNumber(m_colorMap.Length/3 - 1));
                        indexed.Add(colorMapStream);

                        image[PdfNames.ColorSpace] = indexed;
                    }
                    else
                    {
                        image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    }
                    break;
                case BookmarkHelper.uriLength:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
                    break;
            }

            return image;
        }

        private PdfCosStream CreateImageStream(TiffCompression compression, int predictor,
            BookmarkHelper photometricInterpretation, bool softwareRendering)
        {
            PdfCosStream image = null;

            // Immediate mode uses a plain PdfCosStream. Deferred mode uses a ConditionTable over
            // the source stream with WriteImageData attached to uriInstance, so that handler
            // produces the pixel data instead of this method.
            if (!m_deferredDecoding)
            {
                image = new PdfCosStream();
            }
            else
            {
                // softwareRendering is passed through only when there are no extra samples; with
                // extra samples, false is passed instead.
                ConditionTable bitmapResource = new ConditionTable(m_stream.RemoveContext, m_extraSamples != null ? false : softwareRendering);
                bitmapResource.uriInstance += WriteImageData;

                image = bitmapResource;
            }

            image[PdfNames.Subtype] = PdfNames.Image;
            image[PdfNames.Width] = new PdfCosNumber(Width);
            image[PdfNames.Height] = new PdfCosNumber(Length);

            // Bits per component come from the first sample size. Without a sample-size table,
            // only the fax compressions are accepted, as 1 bit, and anything else throws
            // TiffDecodeException.
            if (m_bitsPerSample != null)
            {
                image[PdfNames.BitsPerComponent] = new PdfCosNumber(m_bitsPerSample[0]);
            }
            else
            {
                if (compression == TiffCompression.Group3Fax || compression == TiffCompression.Group4Fax)
                {
                    image[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
                }
                else
                {
                    throw new TiffDecodeException(TreeNodeStream.RebuildEmulator(27997));
                }
            }

            bool hasAlphaData = false;
            bool containsTransparency = false;

            // alphaData exists only when there are extra samples and collects the alpha bytes
            // split off each strip.
            PdfBlockStream alphaData = null;

            if (m_extraSamples != null)
            {
                alphaData = new PdfBlockStream();
            }

            PdfBlockStream imageData = new PdfBlockStream();

            //Get strips data 
            switch (compression)
            {
                case TiffCompression.Uncompressed:

                    // FlateDecode is set first and replaced by CCITTFaxDecode below for 1-bit
                    // data, so deferred mode always keeps FlateDecode here.
                    image[PdfNames.Filter] = PdfNames.FlateDecode;

                    if (!m_deferredDecoding)
                    {
                        if (m_extraSamples != null)
                        {
                            // SplitAlphaChannel returns only the color bytes, which are appended
                            // to imageData, while the alpha bytes go to alphaData. hasAlphaData
                            // becomes true if any strip had an alpha byte other than 255.
                            for (int i = 0; i < m_stripsContents.Count; i++)
                            {
                                SplitAlphaChannel(new MemoryStream(m_stripsContents[i]), m_photometricInterpretation,
                                    alphaData, out containsTransparency).WriteTo(imageData);
                                hasAlphaData |= containsTransparency;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < m_stripsContents.Count; i++)
                            {
                                imageData.Write(m_stripsContents[i], 0, m_stripsContents[i].Length);
                            }
                        }

                        // A fully opaque alpha channel is dropped by truncating it to zero length,
                        // which stops the soft mask from being added below.
                        if (!hasAlphaData && alphaData != null)
                        {
                            alphaData.SetLength(0);
                        }

                        // Rewinds imageData so the encoder or filter reads it from the beginning.
                        imageData.Position = 0;

                        // 1-bit data is re-encoded by CcittEncoder and described as CCITTFaxDecode
                        // with K -1, Columns equal to the width and BlackIs1 false. The last
                        // constructor argument tells the encoder whether the photometric value is
                        // previousMessage.
                        if (m_bitsPerSample[0] == 1)
                        {
                            CcittEncoder encoder = new CcittEncoder(Width, Length, imageData, m_photometricInterpretation == BookmarkHelper.previousMessage);
                            image.InternalStream = encoder.Encode();

                            PdfCosDictionary ccittParms = new PdfCosDictionary();
                            ccittParms[PdfNames.Columns] = new PdfCosNumber(Width);
                            ccittParms[PdfNames.K] = new PdfCosNumber(-1);
                            ccittParms[PdfNames.BlackIs1] = new PdfCosBoolean(false);

                            image[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                            image[PdfNames.DecodeParms] = ccittParms;
                        }
                        else
                        {
                            // Other bit depths are compressed with Filter.QuoteRegistry, matching
                            // the FlateDecode entry set earlier.
                            image.InternalStream = Filter.QuoteRegistry(imageData);
                        }
                    }

                    break;
                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:

                    if (!m_deferredDecoding)
                    {
                        // Each strip is inflated on its own by Filter.BuildSelection, split into
                        // color and alpha when there are extra samples, and appended to imageData.
                        // The whole is then compressed again.
                        for (int i = 0; i < m_stripsContents.Count; i++)
                        {
                            PdfBlockStream stripData = Filter.BuildSelection(new MemoryStream(m_stripsContents[i]));
                            
                            if (m_extraSamples != null)
                            {
                                stripData = SplitAlphaChannel(stripData, m_photometricInterpretation, alphaData,
                                    out containsTransparency);
                            }

                            // containsTransparency changes only inside SplitAlphaChannel, so
                            // without extra samples it stays false and no alpha is kept.
                            hasAlphaData |= containsTransparency;

                            stripData.WriteTo(imageData);
                        }

                        if (!hasAlphaData && alphaData != null)
                        {
                            alphaData.SetLength(0);
                        }

                        imageData.Position = 0;

                        image.InternalStream = Filter.QuoteRegistry(imageData);
                    }

                    // In this branch the Filter entry is set after the data, and it applies in
                    // both modes.
                    image[PdfNames.Filter] = PdfNames.FlateDecode;

                    break;
                case TiffCompression.LZW:

                    image[PdfNames.Filter] = PdfNames.FlateDecode;

                    if (!m_deferredDecoding)
                    {
                        // These parameters describe the decoded layout to Filter.UncheckConfig:
                        // Colors is the number of samples per pixel, BitsPerComponent the first
                        // sample size, Columns the width, and Predictor 2 horizontal differencing.
                        PdfCosDictionary parms = new PdfCosDictionary();
                        parms[PdfNames.Colors] = new PdfCosNumber(m_bitsPerSample.Length);
                        parms[PdfNames.BitsPerComponent] = new PdfCosNumber(m_bitsPerSample[0]);
                        parms[PdfNames.Columns] = image[PdfNames.Width];

                        parms[PdfNames.Predictor] = new PdfCosNumber(2);

                        LzwFilter f = new LzwFilter(null);

                        for (int i = 0; i < m_stripsContents.Count; i++)
                        {
                            // The LZW filter is reset before each strip, because each strip is
                            // passed to TestEditor as a separate LZW stream.
                            f.QuoteRegistry(null, false);
                            PdfBlockStream stripData = f.TestEditor(new MemoryStream(m_stripsContents[i]));

                            // Prediction is undone per strip into a new buffer, before alpha is
                            // split off, because Colors counts every sample, the alpha one
                            // included.
                            if (predictor == 2)
                            {
                                PdfBlockStream decodeData = new PdfBlockStream();
                                Filter.UncheckConfig(stripData, parms, decodeData, true);
                                stripData = decodeData;
                            }
                           
                            if (m_extraSamples != null)
                            {
                                stripData = SplitAlphaChannel(stripData, m_photometricInterpretation, alphaData,
                                    out containsTransparency);
                            }

                            hasAlphaData |= containsTransparency;

                            stripData.WriteTo(imageData);
                        }

                        if (!hasAlphaData && alphaData != null)
                        {
                            alphaData.SetLength(0);
                        }

                        imageData.Position = 0;

                        // As in the uncompressed branch, 1-bit results are re-encoded by
                        // CcittEncoder and published as CCITTFaxDecode.
                        if (m_bitsPerSample[0] == 1)
                        {
                            CcittEncoder encoder = new CcittEncoder(Width, Length, imageData, m_photometricInterpretation == BookmarkHelper.previousMessage);
                            image.InternalStream = encoder.Encode();

                            PdfCosDictionary ccittParms = new PdfCosDictionary();
                            ccittParms[PdfNames.Columns] = new PdfCosNumber(Width);
                            ccittParms[PdfNames.K] = new PdfCosNumber(-1);
                            ccittParms[PdfNames.BlackIs1] = new PdfCosBoolean(false);

                            image[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                            image[PdfNames.DecodeParms] = ccittParms;
                        }
                        else
                        {
                            image.InternalStream = Filter.QuoteRegistry(imageData);
                        }
                    }
                    break;
                case TiffCompression.CCITT1D:
                case TiffCompression.Group3Fax:
                case TiffCompression.Group4Fax:

                    PdfCosDictionary ccittParms2 = new PdfCosDictionary();
                    ccittParms2[PdfNames.Columns] = new PdfCosNumber(Width);

                    // K is 1 for CCITT1D, 0 for Group3Fax and -1 for Group4Fax. For
                    // CCITTFaxDecode, 0 means pure one-dimensional coding and a negative value
                    // pure two-dimensional coding.
                    int kForCCITT = compression == TiffCompression.CCITT1D ? 1 : (compression == TiffCompression.Group3Fax ? 0 : -1);
                    ccittParms2[PdfNames.K] = new PdfCosNumber(kForCCITT);

                    // BlackIs1 is true only when the photometric value is numeric 0.
                    if ((int) m_photometricInterpretation == 0)
                    {
                        ccittParms2[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                    }
                    else
                    {
                        ccittParms2[PdfNames.BlackIs1] = new PdfCosBoolean(false);    
                    }

                    if (!m_deferredDecoding)
                    {
                        // Group4Fax and CCITT1D strips are decoded together by XmlFileAttribute,
                        // with the width, the height, the fontDisposed value k (0 when absent) and
                        // the activeSession value pn (1 when absent). Its OpenDomain result
                        // replaces imageData.
                        if (compression == TiffCompression.Group4Fax || compression == TiffCompression.CCITT1D)
                        {
                            int k = 0;
                            int pn = 1;

                            if (m_tags.ContainsKey(PaneDesigner.fontDisposed))
                            {
                                k = (int) m_tags[PaneDesigner.fontDisposed].RemoveContext;
                            }

                            if (m_tags.ContainsKey(PaneDesigner.activeSession))
                            {
                                pn = (int) m_tags[PaneDesigner.activeSession].RemoveContext;
                            }

                            XmlFileAttribute imageStripContents = new XmlFileAttribute(compression, Width, Length, k, m_stripsContents, pn);
                            imageData = imageStripContents.OpenDomain();
                        }
                        else
                        {
                            // Group3Fax strips are decoded one at a time through RegistryList,
                            // with Rows taken from fontDisposed when that entry exists. OpenDomain
                            // is called after each strip before the next one starts.
                            if (m_tags.ContainsKey(PaneDesigner.fontDisposed))
                            {
                                ccittParms2[PdfNames.Rows] = new PdfCosNumber(m_tags[PaneDesigner.fontDisposed].RemoveContext);
                            }
                            RegistryList configCCITTFax = new RegistryList(ccittParms2);

                            for (int i = 0; i < m_stripsContents.Count; i++)
                            {
                                PdfBlockStream stripSCI = new PdfBlockStream();

                                bool result = configCCITTFax.TestPartition(new PdfMemoryStream(m_stripsContents[i]),
                                    stripSCI);
                                stripSCI.WriteTo(imageData);
                                configCCITTFax.OpenDomain();
                            }
                            // Clears Rows so the per-strip row count is not carried into the
                            // DecodeParms published below.
                            ccittParms2[PdfNames.Rows] = null;
                        }

                        imageData.Position = 0;

                        // The decoded rows are re-encoded as one stream. The encoder flag is
                        // always false here, and the photometric value is carried by BlackIs1
                        // instead.
                        CcittEncoder encoder2 = new CcittEncoder(Width, Length, imageData, false);
                        image.InternalStream = encoder2.Encode();
                    }

                    image[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                    // K is overwritten with -1 only after decoding has used the original value, so
                    // in both modes the published DecodeParms describe CcittEncoder output.
                    ccittParms2[PdfNames.K] = new PdfCosNumber(-1);
                    image[PdfNames.DecodeParms] = ccittParms2;

                    break;
                case TiffCompression.JPEG:
                    break;
                case TiffCompression.JPEG2:
                    break;
            }

            // Config alpha channel data.
            if ((alphaData != null && alphaData.Length > 0) || (m_deferredDecoding && m_extraSamples != null))
            {
                // A soft mask is added when immediate decoding left alpha bytes, or in deferred
                // mode whenever there are extra samples, because their content is not known yet.
                PdfCosStream smask = null;

                if (m_deferredDecoding)
                {
                    // A deferred mask gets its own ConditionTable, which WriteAlphaData fills.
                    ConditionTable alphaStream = new ConditionTable(m_stream.RemoveContext, softwareRendering);

                    alphaStream.uriInstance += WriteAlphaData;

                    smask = alphaStream;
                }
                else
                {
                    smask = new PdfCosStream();
                }

                smask[PdfNames.Width] = new PdfCosNumber(Width);
                smask[PdfNames.Height] = new PdfCosNumber(Length);
                // The mask reuses the first sample size and the image's width and height, with one
                // gray channel and Flate data.
                smask[PdfNames.BitsPerComponent] = new PdfCosNumber(m_bitsPerSample[0]);
                smask[PdfNames.Subtype] = PdfNames.Image;
                smask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                smask[PdfNames.Filter] = PdfNames.FlateDecode;

                if (!m_deferredDecoding)
                {
                    smask.InternalStream = Filter.QuoteRegistry(alphaData);
                }

                image[PdfNames.SMask] = smask;
            }

            return image;
        }

        /// <summary>
        /// Reads the input one row at a time, width times inPixSize bytes. It copies the first
        /// outPixSize bytes of each pixel to the returned stream and writes the next alphaPixOffset
        /// bytes to alphaStream. The defaults fit gray plus alpha: 2 bytes in, 1 byte out.
        /// </summary>
        private PdfBlockStream SplitAlphaChannel(Stream inputStream, BookmarkHelper photometricInterpretation, Stream alphaStream, out bool containsTransparency)
        {
            PdfBlockStream outputStream = new PdfBlockStream();

            int inBufferSize = 0;
            int outBufferSize = 0;
            int inPixSize = 2;
            int outPixSize = 1;
            int alphaPixOffset = 1;

            int width = Width;

            containsTransparency = false;

            // For the fontCollection photometric value with at least four sample sizes, the sizes
            // are summed: {8,8,8,8} gives 4 bytes in and 3 bytes out. With fewer entries, 4 and 3
            // are used.
            if (photometricInterpretation == BookmarkHelper.fontCollection)
            {
                if (m_bitsPerSample.Length >= 4)
                {
                    inPixSize = 0;
                    for (int i = 0; i < m_bitsPerSample.Length; i++)
                    {
                        inPixSize += (int)m_bitsPerSample[i];
                    }
                    inPixSize /= 8;

                    outPixSize = (int)(m_bitsPerSample[0] + m_bitsPerSample[1] + m_bitsPerSample[2]) / 8;
                    alphaPixOffset = 1;
                }
                else
                {
                    inPixSize = 4;
                    outPixSize = 3;
                    alphaPixOffset = 1;
                }
            }
            else if (photometricInterpretation == BookmarkHelper.uriLength)
            {
                // uriLength pixels take 5 bytes in and give 4 bytes out, leaving one alpha byte
                // per pixel.
                inPixSize = 5;
                outPixSize = 4;
            }

            // Example: a width of 100 with 4-byte input pixels reads 400 bytes per row and writes
            // 300 color bytes.
            inBufferSize = inPixSize * width;
            outBufferSize = outPixSize * width;

            byte[] inData = new byte[inBufferSize];
            byte[] outData = new byte[outBufferSize];

            while (inputStream.Read(inData, 0, inData.Length) > 0)
            {
                // Copy bitmap pixels.
                for (int j = 0; j < width; j++)
                {
                    Array.Copy(inData, inPixSize * j, outData, outPixSize * j, outPixSize);
                }

                // Write alpha values.
                if (alphaStream != null)
                {
                    for (int j = 0; j < width; j++)
                    {
                        alphaStream.Write(inData, inPixSize * j + outPixSize, alphaPixOffset);

                        for (int k = 0; k < alphaPixOffset; k++)
                        {
                            // Any alpha byte other than 255 marks the input as transparent; input
                            // whose alpha bytes are all 255 leaves containsTransparency false.
                            if (inData[inPixSize*j + outPixSize + k] != 255)
                            {
                                containsTransparency = true;
                            }
                        }
                    }
                }

                outputStream.Write(outData, 0, outData.Length);
            }

            return outputStream;
        }

        /// <summary>
        /// Deferred writer for the image data. It re-reads the strip tables from the stream and
        /// returns without writing anything when they are unusable.
        /// </summary>
        private void WriteImageData(Stream inputStream, FileManager resource, long imageOffset)
        {
            ReadStrips();

            if (m_strips == null)
            {
                return;
            }

            // Input and scratch buffers of 1 MiB each, plus a 5 MiB output buffer that
            // nativeMemoryStream wraps and streamForDecoding writes into.
            byte[] inData = new byte[1048576];
            byte[] tmpData = new byte[1048576];
            byte[] nativeData = new byte[1024 * 1024 * 5];

            MemoryStream nativeMemoryStream = new MemoryStream(nativeData);
            // Before each BatchBuildWindow call, nativeMemoryStream.Position is reset to 0, and
            // afterwards Position gives the number of bytes to pass to AllocatePartition. This
            // lets the same buffer serve every chunk.
            ActivatorQueue streamForDecoding = new ActivatorQueue(nativeMemoryStream, ToolboxLoader.previousMessage, AssistantManager.namesMap);

            int tmpCounter = 0;
            int inCount = 0;

            switch (m_compression)
            {
                case TiffCompression.Uncompressed:

                    // Every branch except the CCITT one keeps this order: DisposeMethod with the
                    // image offset, AllocatePartition for each chunk produced, a flush by
                    // ClearStub and InsertDisk, one last AllocatePartition, then BatchBuildDialog.
                    resource.UncheckConfig.DisposeMethod((int) imageOffset, 0);

                    for (int i = 0; i < m_strips.Length; i++)
                    {
                        long sPos = inputStream.Seek(m_strips[i], SeekOrigin.Begin);

                        // EmulatorEditor is built over the input with the strip's byte count, and
                        // chunks of up to 1 MiB are read from it until Read returns 0.
                        EmulatorEditor inputStripStream = new EmulatorEditor(inputStream, m_stripsByteCount[i]);

                        inCount = inputStripStream.Read(inData, 0, inData.Length);

                        while (inCount > 0)
                        {
                            if (m_extraSamples != null)
                            {
                                tmpCounter = 0;
                                // With extra samples, only the first three bytes of each four-byte
                                // group are passed on, leaving the alpha out of the color data; 12
                                // input bytes give 9.
                                for (int j = 0; j < inCount; j += 4)
                                {
                                    tmpData[tmpCounter++] = inData[j];
                                    tmpData[tmpCounter++] = inData[j + 1];
                                    tmpData[tmpCounter++] = inData[j + 2];
                                }

                                nativeMemoryStream.Position = 0;
                                int count = streamForDecoding.BatchBuildWindow(tmpData, 0, tmpCounter);
                                resource.UncheckConfig.AllocatePartition(nativeData, 0,
                                    (int) nativeMemoryStream.Position, resource.QuoteRegistry);
                            }
                            else
                            {
                                // Same 16-bit byte swap as PrepareImageDataForDecode, but guarded
                                // by j + 1 < inCount, so the last byte of an odd-length chunk is
                                // left as it is.
                                if (BitsPerSample != null && BitsPerSample[0] == 16 && m_stream is ProcessSet)
                                {
                                    for (int j = 0; j + 1 < inCount; j += 2)
                                    {
                                        byte b = inData[j];
                                        inData[j] = inData[j + 1];
                                        inData[j + 1] = b;
                                    }
                                }

                                nativeMemoryStream.Position = 0;
                                int pWA = streamForDecoding.BatchBuildWindow(inData, 0, inCount);
                                resource.UncheckConfig.AllocatePartition(nativeData, 0,
                                    (int) nativeMemoryStream.Position, resource.QuoteRegistry);
                            }

                            inCount = inputStripStream.Read(inData, 0, inData.Length);
                        }
                    }
                    // After all strips, the encoder is flushed and its remaining output is passed
                    // on before BatchBuildDialog ends the resource.
                    nativeMemoryStream.Position = 0;
                    streamForDecoding.ClearStub();
                    streamForDecoding.InsertDisk();
                    resource.UncheckConfig.AllocatePartition(nativeData, 0, (int) nativeMemoryStream.Position,
                        resource.QuoteRegistry);

                    resource.UncheckConfig.BatchBuildDialog(resource.QuoteRegistry);

                    break;
                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:

                    byte[] decodedData = null;
                    long decodedDataLength = 0;

                    // decodeStream inflates each chunk into an 8 MiB PdfMemoryStream; its Buffer
                    // and Position then give that chunk's decoded bytes.
                    PdfMemoryStream inMemoryStream =
                        new PdfMemoryStream(8388608);

                    ActivatorQueue decodeStream = new ActivatorQueue(inMemoryStream, ToolboxLoader.wrapperInitialized, AssistantManager.namesMap);

                    resource.UncheckConfig.DisposeMethod((int) imageOffset, 0);

                    for (int i = 0; i < m_strips.Length; i++)
                    {
                        inputStream.Seek(m_strips[i], SeekOrigin.Begin);
                        EmulatorEditor inputStripStream = new EmulatorEditor(inputStream, m_stripsByteCount[i]);

                        inCount = inputStripStream.Read(inData, 0, inData.Length);

                        while (inCount > 0)
                        {
                            inMemoryStream.Position = 0;
                            int procB = decodeStream.BatchBuildWindow(inData, 0, inCount);

                            decodedData = inMemoryStream.Buffer;
                            decodedDataLength = inMemoryStream.Position;

                            // tmpData grows when a chunk decodes to more bytes than it can hold,
                            // so the three-of-four copy below always fits.
                            if (tmpData.Length < decodedDataLength)
                            {
                                tmpData = new byte[decodedDataLength];
                            }

                            if (m_extraSamples != null)
                            {
                                tmpCounter = 0;
                                // The j + 1 and j + 2 guards handle lengths that are not a
                                // multiple of four: 10 decoded bytes give 3 + 3 + 2 = 8.
                                for (int j = 0; j < decodedDataLength; j += 4)
                                {
                                    tmpData[tmpCounter++] = decodedData[j];

                                    if (j + 1 < decodedDataLength)
                                    {
                                        tmpData[tmpCounter++] = decodedData[j + 1];
                                    }

                                    if (j + 2 < decodedDataLength)
                                    {
                                        tmpData[tmpCounter++] = decodedData[j + 2];
                                    }
                                }

                                nativeMemoryStream.Position = 0;
                                int count = streamForDecoding.BatchBuildWindow(tmpData, 0, tmpCounter);
                                resource.UncheckConfig.AllocatePartition(nativeData, 0,
                                    (int) nativeMemoryStream.Position, resource.QuoteRegistry);
                            }
                            else
                            {
                                nativeMemoryStream.Position = 0;
                                int pWA = streamForDecoding.BatchBuildWindow(decodedData, 0, (int) decodedDataLength);
                                resource.UncheckConfig.AllocatePartition(nativeData, 0,
                                    (int) nativeMemoryStream.Position, resource.QuoteRegistry);
                            }

                            inCount = inputStripStream.Read(inData, 0, inData.Length);
                        }

                        // At the end of each strip the inflater is flushed, and any output it
                        // still held is handled like any other chunk.
                        inMemoryStream.Position = 0;
                        decodeStream.ClearStub();
                        decodeStream.InsertDisk();

                        decodedData = inMemoryStream.Buffer;
                        decodedDataLength = inMemoryStream.Position;

                        // Flush output is passed on only when it is not empty.
                        if (decodedDataLength > 0)
                        {
                            if (tmpData.Length < decodedDataLength)
                            {
                                tmpData = new byte[decodedDataLength];
                            }

                            if (m_extraSamples != null)
                            {
                                tmpCounter = 0;
                                for (int j = 0; j < decodedDataLength; j += 4)
                                {
                                    tmpData[tmpCounter++] = decodedData[j];

                                    if (j + 1 < decodedDataLength)
                                    {
                                        tmpData[tmpCounter++] = decodedData[j + 1];
                                    }

                                    if (j + 2 < decodedDataLength)
                                    {
                                        tmpData[tmpCounter++] = decodedData[j + 2];
                                    }
                                }

                                nativeMemoryStream.Position = 0;
                                int count = streamForDecoding.BatchBuildWindow(tmpData, 0, tmpCounter);
                                resource.UncheckConfig.AllocatePartition(nativeData, 0,
                                    (int) nativeMemoryStream.Position, resource.QuoteRegistry);
                            }
                            else
                            {
                                nativeMemoryStream.Position = 0;
                                int pWA =
                                    streamForDecoding.BatchBuildWindow(decodedData, 0, (int) decodedDataLength);
                                resource.UncheckConfig.AllocatePartition(nativeData, 0,
                                    (int) nativeMemoryStream.Position, resource.QuoteRegistry);
                            }
                        }
                    }

                    nativeMemoryStream.Position = 0;
                    streamForDecoding.ClearStub();
                    streamForDecoding.InsertDisk();
                    resource.UncheckConfig.AllocatePartition(nativeData, 0, (int) nativeMemoryStream.Position,
                        resource.QuoteRegistry);

                    resource.UncheckConfig.BatchBuildDialog(resource.QuoteRegistry);

                    break;
                case TiffCompression.LZW:
                    // lzwMemoryStream wraps inData, so each Read into inData becomes the input
                    // that Decode consumes once the position is reset.
                    MemoryStream lzwMemoryStream = new MemoryStream(inData);

                    PdfMemoryStream decodedStream = new PdfMemoryStream(8388608);
                    LzwFilter lzwFilter = new LzwFilter(null, true);

                    // Five slots are enough for four color samples plus one extra sample.
                    int[] prevPixel = new int[5];
                    int currentPixel = 0;
                    int currentColor = 0;

                    int colorCount = 1;

                    // colorCount is the number of samples per pixel used to undo prediction: 1 by
                    // default, 3 for fontCollection, 4 for uriLength, plus one when there are
                    // extra samples.
                    switch (m_photometricInterpretation)
                    {
                        case BookmarkHelper.fontCollection:
                            colorCount = 3;
                            break;
                        case BookmarkHelper.uriLength:
                            colorCount = 4;
                            break;
                    }

                    if (m_extraSamples != null)
                    {
                        colorCount++;
                    }

                    int width = Width;

                    resource.UncheckConfig.DisposeMethod((int) imageOffset, 0);

                    for (int i = 0; i < m_strips.Length; i++)
                    {                    
                        // Prediction state and the LZW decoder are reset at the start of each
                        // strip.
                        prevPixel[0] = prevPixel[1] = prevPixel[2] = prevPixel[3] = prevPixel[4] = 0;
                        currentPixel = 0;
                        currentColor = 0;

                        lzwFilter.QuoteRegistry(null, true);
                        lzwFilter.BeginDecode();

                        inputStream.Seek(m_strips[i], SeekOrigin.Begin);
                        EmulatorEditor inputStripStream = new EmulatorEditor(inputStream, m_stripsByteCount[i]);

                        inCount = inputStripStream.Read(inData, 0, inData.Length);

                        while (inCount > 0)
                        {
                            lzwMemoryStream.Position = 0;
                            decodedStream.Position = 0;

                            // Each chunk is decoded into decodedStream starting at position 0, so
                            // decodedData holds only this chunk's output.
                            lzwFilter.UncheckConfig();

                            lzwFilter.Decode(lzwMemoryStream, decodedStream);

                            decodedData = decodedStream.Buffer;
                            decodedDataLength = decodedStream.Position;

                            int offset;

                            // Predictor 2 adds each byte to the previous byte of the same channel,
                            // modulo 256. With 3 channels, the bytes 10 20 30 5 5 5 become 10 20
                            // 30 15 25 35, and 250 plus 10 gives 4.
                            if (m_predictor == 2)
                            {
                                for (offset = 0; offset < decodedDataLength; offset++)
                                {
                                    currentColor = offset%colorCount;
                                    decodedData[offset] =
                                        (byte)
                                            ((decodedData[offset] + prevPixel[currentColor])%(Math.Pow(2, 8)));
                                    prevPixel[currentColor] = decodedData[offset];

                                    //Reseting
                                    currentPixel++;
                                    // currentPixel counts the bytes in the current row. When it
                                    // reaches width times colorCount it wraps to 0 and the running
                                    // values reset; with width 2 and 3 channels, that happens
                                    // every 6 bytes.
                                    currentPixel = currentPixel%(width*colorCount);

                                    if (currentPixel == 0)
                                    {
                                        prevPixel[0] = prevPixel[1] = prevPixel[2] = prevPixel[3] = prevPixel[4] = 0;

                                        currentPixel = 0;
                                        currentColor = 0;
                                    }
                                }
                            }

                            if (m_extraSamples != null)
                            {
                                tmpCounter = 0;
                                for (int j = 0; j < decodedDataLength; j += 4)
                                {
                                    tmpData[tmpCounter++] = decodedData[j];

                                    if (j + 1 < decodedDataLength)
                                    {
                                        tmpData[tmpCounter++] = decodedData[j + 1];
                                    }

                                    if (j + 2 < decodedDataLength)
                                    {
                                        tmpData[tmpCounter++] = decodedData[j + 2];
                                    }
                                }

                                nativeMemoryStream.Position = 0;
                                int count = streamForDecoding.BatchBuildWindow(tmpData, 0, tmpCounter);
                                resource.UncheckConfig.AllocatePartition(nativeData, 0,
                                    (int) nativeMemoryStream.Position, resource.QuoteRegistry);
                            }
                            else
                            {
                                nativeMemoryStream.Position = 0;
                                int pWA =
                                    streamForDecoding.BatchBuildWindow(decodedData, 0, (int) decodedDataLength);
                                resource.UncheckConfig.AllocatePartition(nativeData, 0,
                                    (int) nativeMemoryStream.Position, resource.QuoteRegistry);
                            }

                            inCount = inputStripStream.Read(inData, 0, inData.Length);
                        }
                    }
                    nativeMemoryStream.Position = 0;
                    streamForDecoding.ClearStub();
                    streamForDecoding.InsertDisk();
                    resource.UncheckConfig.AllocatePartition(nativeData, 0, (int) nativeMemoryStream.Position,
                        resource.QuoteRegistry);

                    resource.UncheckConfig.BatchBuildDialog(resource.QuoteRegistry);

                    break;
                case TiffCompression.CCITT1D:
                case TiffCompression.Group3Fax:
                case TiffCompression.Group4Fax:

                    // Builds the same decode parameters as CreateImageStream, based on the stored
                    // m_compression.
                    PdfCosDictionary ccittParms2 = new PdfCosDictionary();
                    ccittParms2[PdfNames.Columns] = new PdfCosNumber(Width);

                    int kForCCITT = m_compression == TiffCompression.CCITT1D ? 1 : (m_compression == TiffCompression.Group3Fax ? 0 : -1);
                    ccittParms2[PdfNames.K] = new PdfCosNumber(kForCCITT);

                    if ((int)m_photometricInterpretation == 0)
                    {
                        ccittParms2[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                    }
                    else
                    {
                        ccittParms2[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                    }

                    int k = 0;
                    int pn = 1;

                    if (m_tags.ContainsKey(PaneDesigner.fontDisposed))
                    {
                        k = (int)m_tags[PaneDesigner.fontDisposed].RemoveContext;
                    }

                    if (m_tags.ContainsKey(PaneDesigner.activeSession))
                    {
                        pn = (int)m_tags[PaneDesigner.activeSession].RemoveContext;
                    }

                    PdfBlockStream dataCCITT = new PdfBlockStream();

                    // Group4Fax and CCITT1D strips are decoded one at a time, each read fully into
                    // memory. The read length is capped at the bytes left in the stream after the
                    // strip offset.
                    if (m_compression == TiffCompression.Group4Fax || m_compression == TiffCompression.CCITT1D)
                    {
                        List<byte[]> strips = new List<byte[]>();
                        int imageLength;
                        int configLength;

                        imageLength = configLength = Length;

                        for (int i = 0; i < m_strips.Length; i++)
                        {
                            inputStream.Seek(m_strips[i], SeekOrigin.Begin);

                            long available = Math.Max(0L, inputStream.Length - m_strips[i]);
                            byte[] stripData = new byte[Math.Min((long) m_stripsByteCount[i], available)];
                            int count = inputStream.Read(stripData, 0, stripData.Length);

                            strips.Clear();
                            strips.Add(stripData);

                            // k is used as the row count per strip. With Length 100 and k 40, the
                            // strips decode 40, 40 and then min(20, 40) = 20 rows. With k 0, each
                            // strip is given the full Length.
                            if (k != 0)
                            {
                                configLength = Math.Min(imageLength, k);
                            }

                            XmlFileAttribute imageStripContents = new XmlFileAttribute(m_compression, Width, configLength, k, strips, pn);
                            PdfBlockStream stripB = imageStripContents.OpenDomain();
                            stripB.WriteTo(dataCCITT);

                            imageLength = imageLength - k;
                        }
                    }
                    else
                    {
                        // Group3Fax decoding goes through RegistryList, with Rows set from k when
                        // k is not zero.
                        if (k != 0)
                        {
                            ccittParms2[PdfNames.Rows] = new PdfCosNumber(k);
                        }

                        RegistryList configCCITTFax = new RegistryList(ccittParms2);

                        for (int i = 0; i < m_stripsContents.Count; i++)
                        {
                            long sPos = inputStream.Seek(m_strips[i], SeekOrigin.Begin);

                            EmulatorEditor inputStripStream = new EmulatorEditor(inputStream, m_stripsByteCount[i]);
                            PdfBlockStream stripSCI = new PdfBlockStream();

                            bool result = configCCITTFax.TestPartition(inputStripStream, stripSCI);
                            stripSCI.WriteTo(dataCCITT);
                            configCCITTFax.OpenDomain();
                        }
                        ccittParms2[PdfNames.Rows] = null;
                    }

                    // This branch does not use AllocatePartition. The decoded rows are re-encoded
                    // with CcittEncoder, passed through HideMethod with the image offset, and
                    // written to resource.QuoteRegistry in one piece.
                    dataCCITT.Position = 0;

                    CcittEncoder encoder2 = new CcittEncoder(Width, Length, dataCCITT, false);
                    dataCCITT = encoder2.Encode() as PdfBlockStream;
                    dataCCITT = resource.UncheckConfig.HideMethod(dataCCITT, (int) imageOffset, 0) as PdfBlockStream;
                    dataCCITT.WriteTo(resource.QuoteRegistry);

                    break;
                case TiffCompression.JPEG:
                    break;
                case TiffCompression.JPEG2:
                    break;
            }
        }

        /// <summary>
        /// Deferred writer for the soft mask, producing alpha bytes the same way WriteImageData
        /// produces color bytes.
        /// </summary>
        private void WriteAlphaData(Stream inputStream, FileManager resource, long imageOffset)
        {
            // Reuses strip tables left by an earlier ReadStrips call, such as the one in
            // WriteImageData, and reads them only when they are missing.
            if (m_strips == null)
            {
                ReadStrips();
            }

            if (m_strips == null)
            {
                return;
            }

            byte[] inData = new byte[1024*1024];
            byte[] tmpData = new byte[1024*1024];

            int tmpCounter = 0;
            int inCount = 0;

            // Output buffer for the alpha encoder; as in WriteImageData, Position after each call
            // gives how many bytes to pass on.
            byte[] nativeData = new byte[90000];

            MemoryStream nativeMemoryStream = new MemoryStream(nativeData);
            ActivatorQueue streamForDecoding = new ActivatorQueue(nativeMemoryStream, ToolboxLoader.previousMessage, AssistantManager.namesMap);

            switch (m_compression)
            {
                case TiffCompression.Uncompressed:

                    resource.UncheckConfig.DisposeMethod((int) imageOffset, 0);

                    for (int i = 0; i < m_strips.Length; i++)
                    {
                        long sPos = inputStream.Seek(m_strips[i], SeekOrigin.Begin);

                        EmulatorEditor inputStripStream = new EmulatorEditor(inputStream, m_stripsByteCount[i]);

                        inCount = inputStripStream.Read(inData, 0, inData.Length);

                        while (inCount > 0)
                        {
                            tmpCounter = 0;
                            // Keeps byte 3 of every four-byte group, so a full 1 MiB chunk gives
                            // 256 KiB of alpha values.
                            for (int j = 0; j < inCount; j += 4)
                            {
                                tmpData[tmpCounter++] = inData[j + 3];
                            }

                            nativeMemoryStream.Position = 0;
                            int count = streamForDecoding.BatchBuildWindow(tmpData, 0, tmpCounter);
                            resource.UncheckConfig.AllocatePartition(nativeData, 0, (int) nativeMemoryStream.Position, resource.QuoteRegistry);

                            inCount = inputStripStream.Read(inData, 0, inData.Length);
                        }
                    }
                    nativeMemoryStream.Position = 0;
                    streamForDecoding.ClearStub();
                    streamForDecoding.InsertDisk();
                    resource.UncheckConfig.AllocatePartition(nativeData, 0, (int) nativeMemoryStream.Position, resource.QuoteRegistry);

                    resource.UncheckConfig.BatchBuildDialog(resource.QuoteRegistry);

                    break;
                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:

                   
                    byte[] decodedData = null;
                    long decodedDataLength = 0;

                    PdfMemoryStream inMemoryStream = new PdfMemoryStream(8388608);
                    ActivatorQueue decodeStream = new ActivatorQueue(inMemoryStream, ToolboxLoader.wrapperInitialized, AssistantManager.namesMap);

                    resource.UncheckConfig.DisposeMethod((int)imageOffset, 0);

                    for (int i = 0; i < m_strips.Length; i++)
                    {
                        long sPos = inputStream.Seek(m_strips[i], SeekOrigin.Begin);

                        EmulatorEditor inputStripStream = new EmulatorEditor(inputStream, m_stripsByteCount[i]);

                        inCount = inputStripStream.Read(inData, 0, inData.Length);
                        while (inCount > 0)
                        {
                            inMemoryStream.Position = 0;

                            int process = decodeStream.BatchBuildWindow(inData, 0, inCount);

                            decodedData = inMemoryStream.Buffer;
                            decodedDataLength = inMemoryStream.Position;

                            tmpCounter = 0;
                            // Only complete four-byte groups contribute, so 10 decoded bytes give
                            // alpha from bytes 3 and 7.
                            for (int j = 0; j < decodedDataLength; j += 4)
                            {
                                if (j + 3 < decodedDataLength)
                                {
                                    tmpData[tmpCounter++] = decodedData[j + 3];
                                }
                            }

                            nativeMemoryStream.Position = 0;
                            streamForDecoding.BatchBuildWindow(tmpData, 0, tmpCounter);

                            resource.UncheckConfig.AllocatePartition(nativeData, 0, (int)nativeMemoryStream.Position, resource.QuoteRegistry);

                            inCount = inputStripStream.Read(inData, 0, inData.Length);
                        }

                        // The inflater is flushed at the end of each strip, and any remaining
                        // output is reduced to alpha the same way.
                        inMemoryStream.Position = 0;

                        decodeStream.ClearStub();
                        decodeStream.InsertDisk();


                        decodedData = inMemoryStream.Buffer;
                        decodedDataLength = inMemoryStream.Position;

                        if (decodedDataLength > 0)
                        {
                            tmpCounter = 0;
                            for (int j = 0; j < decodedDataLength; j += 4)
                            {
                                if (j + 3 < decodedDataLength)
                                {
                                    tmpData[tmpCounter++] = decodedData[j + 3];
                                }
                            }

                            nativeMemoryStream.Position = 0;
                            streamForDecoding.BatchBuildWindow(tmpData, 0, tmpCounter);

                            resource.UncheckConfig.AllocatePartition(nativeData, 0, (int)nativeMemoryStream.Position, resource.QuoteRegistry);
                        }
                    }

                    nativeMemoryStream.Position = 0;
                    streamForDecoding.ClearStub();
                    streamForDecoding.InsertDisk();
                    resource.UncheckConfig.AllocatePartition(nativeData, 0, (int)nativeMemoryStream.Position, resource.QuoteRegistry);

                    resource.UncheckConfig.BatchBuildDialog(resource.QuoteRegistry);
                    break;
                case TiffCompression.LZW:
                    MemoryStream lzwMemoryStream = new MemoryStream(inData);

                    PdfMemoryStream decodedStream = new PdfMemoryStream(8388608);
                    LzwFilter lzwFilter = new LzwFilter(null, true);

                    int[] prevPixel = new int[4];
                    int currentPixel = 0;
                    int currentColor = 0;

                    // colorCount is 3, or 4 when there are extra samples; it is used only to undo
                    // prediction before the alpha bytes are picked.
                    int colorCount = 3;

                    if (m_extraSamples != null)
                    {
                        colorCount = 4;
                    }

                    int width = Width;

                    resource.UncheckConfig.DisposeMethod((int)imageOffset, 0);

                    for (int i = 0; i < m_strips.Length; i++)
                    {
                        // Prediction state and the LZW decoder are reset at the start of each
                        // strip, as in WriteImageData.
                        prevPixel[0] = prevPixel[1] = prevPixel[2] = prevPixel[3] = 0;
                        currentPixel = 0;
                        currentColor = 0;

                        lzwFilter.QuoteRegistry(null, true);
                        lzwFilter.BeginDecode();

                        inputStream.Seek(m_strips[i], SeekOrigin.Begin);
                        EmulatorEditor inputStripStream = new EmulatorEditor(inputStream, m_stripsByteCount[i]);

                        inCount = inputStripStream.Read(inData, 0, inData.Length);

                        while (inCount > 0)
                        {
                            lzwMemoryStream.Position = 0;
                            decodedStream.Position = 0;

                            lzwFilter.Decode(lzwMemoryStream, decodedStream);

                            decodedData = decodedStream.Buffer;
                            decodedDataLength = decodedStream.Position;

                            // Same per-channel, modulo-256 undoing of prediction as
                            // WriteImageData, resetting after every width times colorCount bytes.
                            if (m_predictor == 2)
                            {
                                for (int j = 0; j < decodedDataLength; j++)
                                {
                                    currentColor = j % colorCount;

                                    decodedData[j] = (byte)((decodedData[j] + prevPixel[currentColor]) % (Math.Pow(2, 8)));

                                    prevPixel[currentColor] = decodedData[j];

                                    //Reseting
                                    currentPixel++;
                                    currentPixel = currentPixel % (width * colorCount);

                                    if (currentPixel == 0)
                                    {
                                        prevPixel[0] = prevPixel[1] = prevPixel[2] = prevPixel[3] = 0;

                                        currentPixel = 0;
                                        currentColor = 0;
                                    }
                                }
                            }

                            // After prediction is undone, byte 3 of each complete four-byte group
                            // is taken as the alpha value.
                            tmpCounter = 0;
                            for (int j = 0; j < decodedDataLength; j += 4)
                            {
                                if (j + 3 < decodedDataLength)
                                {
                                    tmpData[tmpCounter++] = decodedData[j + 3];
                                }
                            }

                            nativeMemoryStream.Position = 0;
                            int count = streamForDecoding.BatchBuildWindow(tmpData, 0, tmpCounter);

                            resource.UncheckConfig.AllocatePartition(nativeData, 0, (int)nativeMemoryStream.Position, resource.QuoteRegistry);

                            inCount = inputStripStream.Read(inData, 0, inData.Length);
                        }
                    }
                    nativeMemoryStream.Position = 0;
                    streamForDecoding.ClearStub();
                    streamForDecoding.InsertDisk();
                    resource.UncheckConfig.AllocatePartition(nativeData, 0, (int)nativeMemoryStream.Position,
                        resource.QuoteRegistry);

                    resource.UncheckConfig.BatchBuildDialog(resource.QuoteRegistry);
                    break;
                case TiffCompression.JPEG:
                    break;
                case TiffCompression.JPEG2:
                    break;
            }
        }
    }
}
