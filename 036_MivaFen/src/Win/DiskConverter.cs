/*
 * Converts one TIFF image into a PDF image stream, with a soft mask when it has one. The image is
 * described by a dictionary of tags keyed by FunctionSettings and read from the stream of the
 * SolutionAttribute given at construction. The caller fills Tags, and the Init methods then read
 * strip offsets, byte counts, bits per sample, extra samples and the color map into fields.
 * CreateImage reads the photometric, compression and predictor tags and calls InitXObject to build
 * the dictionary. When forPdfImage is false, the pixel data is decoded from the in-memory strips
 * at once. Otherwise the returned MenuScope streams get WriteImageData and
 * generatePdfImageMaskData as childFont handlers, which later re-read the strips from their
 * reader, so CreateImage must run before those handlers fire.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Filters;

namespace MivaFen.Win
{
    class DiskConverter
    {
        /// <summary>
        /// Chosen at construction. When false, InitXObject decodes m_strips and attaches the data
        /// now. When true, it returns MenuScope streams whose bytes are produced later by the
        /// childFont handlers.
        /// </summary>
        bool m_forPdfImage;
        MivaFen.Imaging.Tiff.TiffCompression m_compression;
        /// <summary>
        /// Photometric value cast from the parentReason tag in CreateImage. It picks the color
        /// space and the CCITT BlackIs1 flag, and in WriteImageData's LZW branch the number of
        /// samples per pixel.
        /// </summary>
        ResourceEventArgs m_photometricType;
        
        /// <summary>
        /// Predictor taken from the versionAvailable tag, 1 when the tag is absent; only the value
        /// 2 changes behavior, making the LZW branches undo horizontal differencing.
        /// </summary>
        int m_predictor;
        /// <summary>
        /// Source image. Every offset in the tags refers to its ExtractOutline stream, and
        /// RemoveFunction and CheckPath read the next table value from that stream's current
        /// position.
        /// </summary>
        SolutionAttribute m_tiff;
        /// <summary>
        /// Tag entries keyed by FunctionSettings, filled by the caller through Tags. Every getter
        /// and reader checks ContainsKey first, so a missing tag gives a default or skips the step
        /// instead of throwing, except parentReason in CreateImage.
        /// </summary>
        Dictionary<FunctionSettings, FileTree> m_tags = new Dictionary<FunctionSettings, FileTree>();

        /// <summary>
        /// Parallel to m_stripByteCounts: entry i is where strip i begins.
        /// InitStripOffsetsAndByteCounts sets this to null whenever the tables can't be read or
        /// their lengths differ, and callers test only this field.
        /// </summary>
        uint[] m_stripOffsets;
        uint[] m_stripByteCounts;

        /// <summary>
        /// Whole strips read into memory by ReadStrips, in table order. The immediate path of
        /// InitXObject (forPdfImage false) decodes from these, not from the stream.
        /// </summary>
        List<byte[]> m_strips = new List<byte[]>();
        /// <summary>
        /// Filled by InitMaskStrips from the currentVariable and lastCaption tag pair, one byte
        /// array per strip.
        /// </summary>
        List<byte[]> m_maskStrips = new List<byte[]>();

        /// <summary>
        /// Interleaved RGB triplets, three bytes per color, built by InitColorTable from the
        /// logCollection tag. When set, a photometric value of caption becomes an Indexed color
        /// space over DeviceRGB.
        /// </summary>
        byte[] m_colorTable;

        /// <summary>
        /// One entry per sample. Entry 0 gives BitsPerComponent for the image and the mask, the
        /// array length gives the LZW predictor's Colors, and the sum of all entries gives the
        /// pixel size in GeneratePdfImageMask.
        /// </summary>
        uint[] m_bitsPerSample;

        /// <summary>
        /// Non-null means each pixel carries an extra sample that this class moves into a soft
        /// mask; only its presence is tested, never its values.
        /// </summary>
        uint[] m_extraSamples;
        

        /// <summary>
        /// Only stores its arguments; no tag is read and no stream is touched until the Init
        /// methods or CreateImage are called.
        /// </summary>
        internal DiskConverter(SolutionAttribute tiff, bool forPdfImage)
        {
            m_tiff = tiff;
            m_forPdfImage = forPdfImage;
        }
       

        /// <summary>
        /// Returns the live dictionary, so callers add tags to it directly and later reads see
        /// those additions.
        /// </summary>
        internal Dictionary<FunctionSettings, FileTree> Tags
        {
            get { return m_tags; }
        }

        internal List<byte[]> Strips
        {
            get { return m_strips; }
        }

        internal List<byte[]> MaskStrips
        {
            get { return m_maskStrips; }
        }

        internal byte[] ColorTable
        {
            get { return m_colorTable; }
            set { m_colorTable = value; }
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

        /// <summary>
        /// Taken from the inline ExtractOutline value of the activeLock tag, -1 when the tag is
        /// absent; that -1 would go into the PDF Width entry unchanged.
        /// </summary>
        internal int Width
        {
            get
            {
                int width = -1;
                if (this.m_tags.ContainsKey(FunctionSettings.activeLock))
                {
                    width = (int)this.m_tags[FunctionSettings.activeLock].ExtractOutline;
                }
                return width;
            }
        }

        /// <summary>
        /// Taken from the inline ExtractOutline value of the caption tag, -1 when absent. The CCITT
        /// branches also use this as the total row count when splitting blocks.
        /// </summary>
        internal int Height
        {
            get
            {
                int height = -1;
                if (this.m_tags.ContainsKey(FunctionSettings.caption))
                {
                    height = (int)this.m_tags[FunctionSettings.caption].ExtractOutline;
                }
                return height;
            }
        }

        /// <summary>
        /// The (int) cast drops any fraction of ConnectToolbox before the value becomes a double,
        /// so the result is always a whole number; 0 when the propStoreInitialized tag is absent.
        /// </summary>
        internal double HorizontalResolution
        {
            get
            {
                double horzRes = 0;
                if (this.m_tags.ContainsKey(FunctionSettings.propStoreInitialized))
                {
                    horzRes = (int)this.m_tags[FunctionSettings.propStoreInitialized].ConnectToolbox;
                }
                return horzRes;
            }
        }

        /// <summary>
        /// Same rule as HorizontalResolution, using the previousColor tag: a whole number, or 0
        /// when the tag is absent.
        /// </summary>
        internal double VerticalResolution
        {
            get
            {
                double verticalRes = 0;
                if (this.m_tags.ContainsKey(FunctionSettings.previousColor))
                {
                    verticalRes = (int)this.m_tags[FunctionSettings.previousColor].ConnectToolbox;
                }
                return verticalRes;
            }
        }

        /// <summary>
        /// Read from the containerEnabled tag, -1 when absent. The CCITT branches read the
        /// lockHeader tag themselves rather than using this property.
        /// </summary>
        internal int RowsPerStrip
        {
            get
            {
                int rowsPerStrip = -1;
                if (this.m_tags.ContainsKey(FunctionSettings.containerEnabled))
                {
                    rowsPerStrip = (int)this.m_tags[FunctionSettings.containerEnabled].ExtractOutline;
                }
                return rowsPerStrip;
            }
        }

        /// <summary>
        /// Read from the sessionCount tag, -1 when absent; the LZW branches work out their sample
        /// count from the photometric value instead.
        /// </summary>
        internal int SamplesPerPixel
        {
            get
            {
                int samplesPerPixel = -1;
                if (this.m_tags.ContainsKey(FunctionSettings.sessionCount))
                {
                    samplesPerPixel = (int)this.m_tags[FunctionSettings.sessionCount].ExtractOutline;
                }
                return samplesPerPixel;
            }
        }

        /// <summary>
        /// Picks one of two tag pairs. If currentVariable and lastCaption are both present, only
        /// the mask strips are read and m_strips stays empty. Otherwise the fontMap and dataCount
        /// pair leads to ReadStrips. With neither pair, nothing is read.
        /// </summary>
        internal void InitStrips()
        {
            if (this.m_tags.ContainsKey(FunctionSettings.currentVariable) && this.m_tags.ContainsKey(FunctionSettings.lastCaption))
            {                
                this.InitMaskStrips();
            }
            else if (this.m_tags.ContainsKey(FunctionSettings.fontMap) && this.m_tags.ContainsKey(FunctionSettings.dataCount))
            {               
                this.ReadStrips();
            }
        }

        /// <summary>
        /// Reads the offset table, then the byte-count table, then each strip into m_maskStrips.
        /// Every failed check returns at once without an error, so the list may hold only the
        /// strips read before the failure, or none.
        /// </summary>
        internal void InitMaskStrips()
        {
            if (this.m_tags.ContainsKey(FunctionSettings.currentVariable) && this.m_tags.ContainsKey(FunctionSettings.lastCaption))
            {
                FileTree stripOffsetsTag = this.m_tags[FunctionSettings.currentVariable];

                if (!this.TagValuesFit(stripOffsetsTag))
                {
                    return;
                }

                // A count of one keeps the single value inline in ExtractOutline. Larger counts
                // mean ExtractOutline is the stream position of the table, which is then read one
                // value at a time after a seek.
                uint[] stripOffsets = new uint[stripOffsetsTag.DisconnectControl];

                int i;

                if (stripOffsets.Length == 1)
                {
                    stripOffsets[0] = stripOffsetsTag.ExtractOutline;
                }
                else
                {
                    this.m_tiff.ExtractOutline.Seek(stripOffsetsTag.ExtractOutline, System.IO.SeekOrigin.Begin);

                    for (i = 0; i < stripOffsets.Length; i++)
                    {
                        // FindFunction decides which reader is used for every value in the table:
                        // RemoveFunction when it equals TreeNodeSerializer.activeLock, otherwise
                        // CheckPath. Both read from the position set by the seek.
                        if (stripOffsetsTag.FindFunction == TreeNodeSerializer.activeLock)
                        {
                            stripOffsets[i] = this.m_tiff.RemoveFunction();
                        }
                        else
                        {
                            stripOffsets[i] = this.m_tiff.CheckPath();
                        }
                    }
                }

                // The byte-count table is read the same way, after the offset table, because both
                // share the stream position set by their own seek.
                FileTree stripByteCountsTag = this.m_tags[FunctionSettings.lastCaption];

                if (!this.TagValuesFit(stripByteCountsTag))
                {
                    return;
                }

                uint[] stripByteCounts = new uint[stripByteCountsTag.DisconnectControl];              

                if (stripByteCounts.Length == 1)
                {
                    stripByteCounts[0] = stripByteCountsTag.ExtractOutline;
                }
                else
                {
                    this.m_tiff.ExtractOutline.Seek(stripByteCountsTag.ExtractOutline, System.IO.SeekOrigin.Begin);

                    for (i = 0; i < stripByteCounts.Length; i++)
                    {
                        if (stripByteCountsTag.FindFunction == TreeNodeSerializer.activeLock)
                        {
                            stripByteCounts[i] = this.m_tiff.RemoveFunction();
                        }
                        else
                        {
                            stripByteCounts[i] = this.m_tiff.CheckPath();
                        }
                    }
                }

                // Tables of different length can't be paired entry by entry, so no strip is read
                // at all.
                if (stripByteCounts.Length != stripOffsets.Length)
                {
                    return;
                }

                for (i = 0; i < stripOffsets.Length; i++)
                {
                    // Stops at the first strip whose range runs past the stream end; strips
                    // already added stay in the list.
                    if (!this.FitsInStream(stripOffsets[i], stripByteCounts[i]))
                    {
                        return;
                    }

                    byte[] strip = new byte[stripByteCounts[i]];

                    this.m_tiff.ExtractOutline.Seek(stripOffsets[i], System.IO.SeekOrigin.Begin);

                    // A short Read ends the method, and the partial strip is not added.
                    if (this.m_tiff.ExtractOutline.Read(strip, 0, strip.Length) != strip.Length)
                    {
                        return;
                    }

                    m_maskStrips.Add(strip);
                }
            }
        }

        /// <summary>
        /// Reads the same kind of tables as InitMaskStrips, but for the fontMap and dataCount pair,
        /// and stores them in fields instead of reading strips. Failure is signalled only by
        /// m_stripOffsets being null, so a byte-count failure and a length mismatch also clear
        /// m_stripOffsets. ReadStrips and WriteImageData both call it, and each call re-seeks the
        /// source stream.
        /// </summary>
        private void InitStripOffsetsAndByteCounts()
        {
            if (this.m_tags.ContainsKey(FunctionSettings.fontMap) && this.m_tags.ContainsKey(FunctionSettings.dataCount))
            {
                FileTree stripOffsetsTag = this.m_tags[FunctionSettings.fontMap];
                if (!this.TagValuesFit(stripOffsetsTag))
                {
                    this.m_stripOffsets = null;
                    return;
                }

                // Allocated before the byte-count table is checked, so a later failure has to
                // clear it again explicitly.
                this.m_stripOffsets = new uint[stripOffsetsTag.DisconnectControl];

                int i;

                if (this.m_stripOffsets.Length == 1)
                {
                    this.m_stripOffsets[0] = stripOffsetsTag.ExtractOutline;
                }
                else
                {
                    this.m_tiff.ExtractOutline.Seek(stripOffsetsTag.ExtractOutline, System.IO.SeekOrigin.Begin);

                    for (i = 0; i < this.m_stripOffsets.Length; i++)
                    {
                        if (stripOffsetsTag.FindFunction == TreeNodeSerializer.activeLock)
                        {
                            this.m_stripOffsets[i] = this.m_tiff.RemoveFunction();
                        }
                        else
                        {
                            this.m_stripOffsets[i] = this.m_tiff.CheckPath();
                        }
                    }
                }

                FileTree stripByteCountsTag = this.m_tags[FunctionSettings.dataCount];

                if (!this.TagValuesFit(stripByteCountsTag))
                {
                    // Clears the offsets, not the counts, because callers test only
                    // m_stripOffsets.
                    this.m_stripOffsets = null;
                    return;
                }

                this.m_stripByteCounts = new uint[stripByteCountsTag.DisconnectControl];

                if (this.m_stripByteCounts.Length == 1)
                {
                    this.m_stripByteCounts[0] = stripByteCountsTag.ExtractOutline;
                }
                else
                {
                    this.m_tiff.ExtractOutline.Seek(stripByteCountsTag.ExtractOutline, System.IO.SeekOrigin.Begin);

                    for (i = 0; i < this.m_stripByteCounts.Length; i++)
                    {
                        if (stripByteCountsTag.FindFunction == TreeNodeSerializer.activeLock)
                        {
                            this.m_stripByteCounts[i] = this.m_tiff.RemoveFunction();
                        }
                        else
                        {
                            this.m_stripByteCounts[i] = this.m_tiff.CheckPath();
                        }
                    }
                }

                // Example: three offsets but two counts leave m_stripOffsets null, so ReadStrips
                // and the handlers read nothing.
                if (this.m_stripByteCounts.Length != this.m_stripOffsets.Length)
                {
                    this.m_stripOffsets = null;
                }
            }
        }

        /// <summary>
        /// Reads each strip whole into m_strips after checking that it lies inside the stream. The
        /// first failed check or short read ends the method, keeping the strips read before it.
        /// </summary>
        private void ReadStrips()
        {
            this.InitStripOffsetsAndByteCounts();

            if (this.m_stripOffsets != null)
            {
                for (int i = 0; i < this.m_stripOffsets.Length; i++)
                {
                    if (!this.FitsInStream(this.m_stripOffsets[i], this.m_stripByteCounts[i]))
                    {
                        return;
                    }

                    byte[] strip = new byte[this.m_stripByteCounts[i]];

                    this.m_tiff.ExtractOutline.Seek(this.m_stripOffsets[i], System.IO.SeekOrigin.Begin);

                    if (this.m_tiff.ExtractOutline.Read(strip, 0, strip.Length) != strip.Length)
                    {
                        return;
                    }

                    // For 16-bit samples from a SelectionList source, each byte pair is swapped,
                    // so 0x12 0x34 becomes 0x34 0x12. With an odd length, the last byte is left as
                    // it is because samples is Length / 2.
                    if (this.m_bitsPerSample != null && this.m_bitsPerSample[0] == 16 && this.m_tiff is SelectionList)
                    {
                        int samples = strip.Length / 2;

                        for (int j = 0; j < samples; j++)
                        {
                            byte swap = strip[j * 2];

                            strip[j * 2] = strip[j * 2 + 1];

                            strip[j * 2 + 1] = swap;
                        }
                    }

                    // Strips are appended in table order, which is the order the immediate path of
                    // InitXObject joins them in.
                    m_strips.Add(strip);
                }
            }
        }

        /// <summary>
        /// Reads count 16-bit values, high byte first (256 * col[0] + col[1]), from the tag's
        /// offset and stores them as 8-bit bytes. The values arrive as three consecutive runs of
        /// count / 3. The first run fills every third byte from index 0, the second from 1 and the
        /// third from 2, so the table ends up as interleaved triplets.
        /// </summary>
        internal void InitColorTable()
        {            
            if (this.m_tags.ContainsKey(FunctionSettings.logCollection))
            {
                FileTree colorMapTag = this.m_tags[FunctionSettings.logCollection];

                if (!this.TagValuesFit(colorMapTag))
                {
                    return;
                }

                // Sized to the full value count. With a count not divisible by 3, such as 10, only
                // 9 bytes are filled and the last stays 0.
                this.m_colorTable = new byte[colorMapTag.DisconnectControl];

                int colors = colorMapTag.DisconnectControl / 3;

                this.m_tiff.ExtractOutline.Seek(colorMapTag.ExtractOutline, System.IO.SeekOrigin.Begin);

                byte[] col = new byte[2];

                for (int i = 0; i < colors; i++)
                {
                    int read = this.m_tiff.ExtractOutline.Read(col, 0, col.Length);

                    int val = 256 * col[0] + col[1];

                    // Values above 255 are scaled from 0..65535 to 0..255 and rounded: 65535 gives
                    // 255, and 32768 gives 255 * 32768 / 65535 + 0.5 = 128.0, so 128. Values up to
                    // 255 are kept as they are, so 200 stays 200.
                    this.m_colorTable[3 * i] = (val > 255) ? (byte)((255 * val) / (double)0xffff + 0.5) : (byte)val;
                }

                for (int i = 0; i < colors; i++)
                {
                    int read = this.m_tiff.ExtractOutline.Read(col, 0, col.Length);

                    int val = 256 * col[0] + col[1];

                    this.m_colorTable[3 * i + 1] = (val > 255) ? (byte)((255 * val) / (double)0xffff + 0.5) : (byte)val;
                }

                for (int i = 0; i < colors; i++)
                {
                    int read = this.m_tiff.ExtractOutline.Read(col, 0, col.Length);

                    int val = 256 * col[0] + col[1];

                    this.m_colorTable[3 * i + 2] = (val > 255) ? (byte)((255 * val) / (double)0xffff + 0.5) : (byte)val;
                }
            }
        }

        /// <summary>
        /// One value is kept inline. For more values the tag's ExtractOutline is the table offset,
        /// and each value is read with CheckPath when FindFunction equals
        /// TreeNodeSerializer.nextReason and with RemoveFunction otherwise.
        /// </summary>
        internal void InitBitsPerSample()
        {
            if (this.m_tags.ContainsKey(FunctionSettings.colorAvailable))
            {
                FileTree bitsTag = this.m_tags[FunctionSettings.colorAvailable];

                // A single value skips TagValuesFit, which would accept a count of one anyway.
                if (bitsTag.DisconnectControl == 1)
                {
                    this.m_bitsPerSample = new uint[1];

                    this.m_bitsPerSample[0] = bitsTag.ExtractOutline;

                    return;
                }

                // On failure m_bitsPerSample keeps its previous value, which is null if it was
                // never set. InitXObject then falls back to the fax rule or throws.
                if (!this.TagValuesFit(bitsTag))
                {
                    return;
                }

                this.m_tiff.ExtractOutline.Seek(bitsTag.ExtractOutline, System.IO.SeekOrigin.Begin);

                this.m_bitsPerSample = new uint[bitsTag.DisconnectControl];

                for (int i = 0; i < bitsTag.DisconnectControl; i++)
                {
                    if (bitsTag.FindFunction == TreeNodeSerializer.nextReason)
                    {
                        this.m_bitsPerSample[i] = this.m_tiff.CheckPath();
                    }
                    else
                    {
                        this.m_bitsPerSample[i] = this.m_tiff.RemoveFunction();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the nextNode tag with the same pattern as InitBitsPerSample. The rest of the class
        /// only checks whether m_extraSamples ends up non-null, and if so it splits one alpha
        /// sample off every pixel.
        /// </summary>
        internal void InitExtraSamples()
        {
            if (this.m_tags.ContainsKey(FunctionSettings.nextNode))
            {
                FileTree extraSamplesTag = this.m_tags[FunctionSettings.nextNode];

                if (extraSamplesTag.DisconnectControl == 1)
                {
                    m_extraSamples = new uint[1];

                    m_extraSamples[0] = extraSamplesTag.ExtractOutline;

                    return;
                }

                if (!this.TagValuesFit(extraSamplesTag))
                {
                    return;
                }

                this.m_tiff.ExtractOutline.Seek(extraSamplesTag.ExtractOutline, System.IO.SeekOrigin.Begin);

                m_extraSamples = new uint[extraSamplesTag.DisconnectControl];

                for (int i = 0; i < extraSamplesTag.DisconnectControl; i++)
                {
                    if (extraSamplesTag.FindFunction == TreeNodeSerializer.nextReason)
                    {
                        m_extraSamples[i] = this.m_tiff.CheckPath();
                    }
                    else
                    {
                        m_extraSamples[i] = this.m_tiff.RemoveFunction();
                    }
                }
            }
        }

        /// <summary>
        /// True when the range starting at offset with the given length lies within the stream.
        /// Comparing length with streamLength - offset, instead of adding offset + length, keeps
        /// the sum from overflowing. Example: stream length 1000 and offset 900 accept a length of
        /// 100 but not 101.
        /// </summary>
        private bool FitsInStream(long offset, long length)
        {
            long streamLength = this.m_tiff.ExtractOutline.Length;

            return offset >= 0 && length >= 0 && offset <= streamLength && length <= streamLength - offset;
        }

        /// <summary>
        /// Counts of zero or one pass without a stream check, because one value sits inline and
        /// zero values need no table. Larger counts need at least two bytes per value from the
        /// tag's offset: a count of 3 at offset 100 needs the stream to reach byte 106. Negative
        /// counts are rejected.
        /// </summary>
        private bool TagValuesFit(FileTree tag)
        {
            int count = tag.DisconnectControl;

            return count >= 0 && (count <= 1 || this.FitsInStream(tag.ExtractOutline, 2L * count));
        }

        /// <summary>
        /// Needs the parentReason tag and throws TiffDecodeException without it. Reads photometric,
        /// compression (default Uncompressed) and predictor (default 1) into fields, where the
        /// deferred handlers later find them. It then builds the image through InitXObject and sets
        /// ColorSpace last. Photometric values outside the listed cases leave ColorSpace unset.
        /// </summary>
        internal MivaFen.Core.Cos.PdfCosStream CreateImage(bool makePdfImageMask)
        {
            FileTree photometricTag = null;
            
            // Preset before the tag check, so m_photometricType stays activeMessage if the method
            // throws.
            this.m_photometricType = ResourceEventArgs.activeMessage;

            if (!this.m_tags.ContainsKey(FunctionSettings.parentReason))
            {
                throw new MivaFen.Imaging.Tiff.TiffDecodeException(ImageEditor.HideConnection(27918));
            }

            photometricTag = this.m_tags[FunctionSettings.parentReason];

            // The inline tag value is cast through int to the enum, so an unknown number is kept
            // as is and simply matches no case in the switch.
            this.m_photometricType = (ResourceEventArgs)(int)photometricTag.ExtractOutline;

            this.m_compression = MivaFen.Imaging.Tiff.TiffCompression.Uncompressed;

            if (this.m_tags.ContainsKey(FunctionSettings.@lock))
            {
                FileTree compressionTag = this.m_tags[FunctionSettings.@lock];

                m_compression = (MivaFen.Imaging.Tiff.TiffCompression)(int)compressionTag.ExtractOutline;
            }

            // Reset on every call, so a predictor from an earlier image never carries over when
            // the tag is missing.
            this.m_predictor = 1;

            if (this.m_tags.ContainsKey(FunctionSettings.versionAvailable))
            {
                FileTree predictorTag = this.m_tags[FunctionSettings.versionAvailable];

                this.m_predictor = (int)predictorTag.ExtractOutline;
            }

            // The image dictionary and its data are built before ColorSpace is set, and the
            // deferred handlers are attached inside this call.
            MivaFen.Core.Cos.PdfCosStream image = this.InitXObject(this.m_compression, this.m_predictor, this.m_photometricType, makePdfImageMask);

            switch (this.m_photometricType)
            {
                // activeMessage and nextReason both map to DeviceGray. The CCITT code uses
                // activeMessage on its own to decide BlackIs1.
                case ResourceEventArgs.activeMessage:
                case ResourceEventArgs.nextReason:
                    {
                        image[PdfNames.ColorSpace] = PdfNames.DeviceGray;

                        break;
                    }
                case ResourceEventArgs.activeLock:
                    {
                        image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;

                        break;
                    }
                // With a color table, the color space becomes [/Indexed /DeviceRGB hival lookup],
                // where hival is the highest index: 768 table bytes make 256 colors and hival 255.
                // The lookup is a separate stream whose bytes come from Filter.ConnectToolbox
                // under a FlateDecode filter. Without a table, the image falls back to DeviceGray.
                case ResourceEventArgs.caption:
                    {
                        if (this.m_colorTable != null)
                        {
                            MivaFen.Core.Cos.PdfCosStream colorTableStream = new MivaFen.Core.Cos.PdfCosStream();

                            colorTableStream[PdfNames.Filter] = PdfNames.FlateDecode;

                            colorTableStream.InternalStream = MivaFen.Core.Filters.Filter.ConnectToolbox(new System.IO.MemoryStream(this.m_colorTable));
                           
                            MivaFen.Core.Cos.PdfCosArray indexedArray = new MivaFen.Core.Cos.PdfCosArray();
                            
                            indexedArray.Add(PdfNames.Indexed);

                            indexedArray.Add(PdfNames.DeviceRGB);

                            indexedArray.Add(new MivaFen.Core.Cos.PdfCosNumber(this.m_colorTable.Length / 3 - 1));

                            indexedArray.Add(colorTableStream);

                            image[PdfNames.ColorSpace] = indexedArray;
                        }
                        else
                        {
                            image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                        }

                        break;
                    }
                // The @lock photometric value maps to DeviceCMYK.
                case ResourceEventArgs.@lock:
                    {
                        image[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;

                        break;
                    }
            }

            return image;
        }

        /// <summary>
        /// Builds the image dictionary and, on the immediate path, its data, then attaches a soft
        /// mask. Each compression branch sets Filter, and for CCITT output also DecodeParms, to
        /// describe the bytes actually stored, which are re-encoded here rather than copied from
        /// the TIFF. On the deferred path only the dictionary is built, so a change to a handler's
        /// output encoding needs the matching Filter change here.
        /// </summary>
        private MivaFen.Core.Cos.PdfCosStream InitXObject(MivaFen.Imaging.Tiff.TiffCompression compression, int predictor, ResourceEventArgs photometric, bool makeImageMask)
        {
            MivaFen.Core.Cos.PdfCosStream image = null;

            if (!m_forPdfImage)
            {
                image = new MivaFen.Core.Cos.PdfCosStream();
            }
            else
            {
                // makeImageMask is passed as false whenever extra samples exist. WriteImageData,
                // attached to childFont, supplies the data later from the same source stream.
                MenuScope stream = new MenuScope(this.m_tiff.ExtractOutline, (m_extraSamples != null) ? false : makeImageMask);

                stream.childFont += new DockingPaneDesigner(this.WriteImageData);

                image = stream;
            }

            // Subtype, Width and Height are set the same way on both paths, before any
            // compression-specific entries.
            image[PdfNames.Subtype] = PdfNames.Image;

            image[PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber(this.Width);

            image[PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber(this.Height);

            // BitsPerComponent comes from the first sample size. Without bits per sample, only
            // Group3Fax and Group4Fax fall back to 1, and every other compression, CCITT1D
            // included, throws.
            if (m_bitsPerSample != null)
            {
                image[PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber(m_bitsPerSample[0]);
            }
            else if (compression == MivaFen.Imaging.Tiff.TiffCompression.Group3Fax ||
                     compression == MivaFen.Imaging.Tiff.TiffCompression.Group4Fax)
            {
                image[PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber(1);
            }
            else
            {
                throw new MivaFen.Imaging.Tiff.TiffDecodeException(ImageEditor.HideConnection(27997));
            }

            // hasAlpha collects, across all strips, whether any alpha byte differed from 0xff;
            // only then is the mask kept.
            bool hasAlpha = false;

            bool alphaNotOpaque = false;

            MivaFen.Core.PdfBlockStream maskStream = null;

            // The mask buffer exists only when extra samples do; GeneratePdfImageMask appends
            // alpha bytes to it strip by strip.
            if (m_extraSamples != null)
            {
                maskStream = new MivaFen.Core.PdfBlockStream();
            }

            MivaFen.Core.PdfBlockStream imageStream = new MivaFen.Core.PdfBlockStream();

            switch (compression)
            {
                case MivaFen.Imaging.Tiff.TiffCompression.Uncompressed:
                    {
                        // Filter is preset to FlateDecode and overwritten further down for 1-bit
                        // images, which are stored as CCITT instead.
                        image[PdfNames.Filter] = PdfNames.FlateDecode;

                        if (!m_forPdfImage)
                        {
                            if (m_extraSamples != null)
                            {
                                for (int i = 0; i < m_strips.Count; i++)
                                {
                                    // Each strip is split into color bytes, appended to
                                    // imageStream, and alpha bytes, appended to maskStream.
                                    GeneratePdfImageMask(new System.IO.MemoryStream(m_strips[i]), photometric, maskStream, out alphaNotOpaque).WriteTo(imageStream);
                                    
                                    hasAlpha |= alphaNotOpaque;
                                }
                            }
                            else
                            {
                                // Without extra samples, strip bytes are joined unchanged.
                                for (int i = 0; i < m_strips.Count; i++)
                                {
                                    imageStream.Write(m_strips[i], 0, m_strips[i].Length);
                                }
                            }

                            // A fully opaque mask is emptied, so the final length test adds no
                            // SMask.
                            if (!hasAlpha && maskStream != null)
                            {
                                maskStream.SetLength(0);
                            }

                            // Rewinds the joined data so the encoder or compressor reads it from
                            // the start.
                            imageStream.Position = 0;

                            // 1-bit data is stored as CCITT with K -1, BlackIs1 false and Columns
                            // equal to Width. The encoder's last argument is true only for the
                            // activeMessage photometric value.
                            if (m_bitsPerSample[0] == 1)
                            {
                                MivaFen.Core.Filters.CcittEncoder ccittEncoder = new CcittEncoder(this.Width, this.Height, imageStream, photometric == ResourceEventArgs.activeMessage);

                                image.InternalStream = ccittEncoder.Encode();

                                MivaFen.Core.Cos.PdfCosDictionary ccittDecode = new MivaFen.Core.Cos.PdfCosDictionary();

                                ccittDecode[PdfNames.Columns] = new MivaFen.Core.Cos.PdfCosNumber(this.Width);

                                ccittDecode[PdfNames.K] = new MivaFen.Core.Cos.PdfCosNumber(-1);

                                ccittDecode[PdfNames.BlackIs1] = new MivaFen.Core.Cos.PdfCosBoolean(false);

                                image[PdfNames.Filter] = PdfNames.CCITTFaxDecode;

                                image[PdfNames.DecodeParms] = ccittDecode;
                            }
                            else
                            {
                                // Other depths are compressed by Filter.ConnectToolbox under the
                                // FlateDecode filter set earlier.
                                image.InternalStream = MivaFen.Core.Filters.Filter.ConnectToolbox(imageStream);
                            }
                        }

                        break;
                    }
                case MivaFen.Imaging.Tiff.TiffCompression.AdobeDeflate:
                case MivaFen.Imaging.Tiff.TiffCompression.Zip:
                    {
                        // Each strip passes through Filter.ExtractOutline before the alpha split.
                        // The joined result is compressed again as one stream, so the stored data
                        // is a single Flate stream rather than one block per strip.
                        if (!m_forPdfImage)
                        {
                            for (int i = 0; i < m_strips.Count; i++)
                            {
                                MivaFen.Core.PdfBlockStream stream = MivaFen.Core.Filters.Filter.ExtractOutline(new System.IO.MemoryStream(m_strips[i]));

                                if (m_extraSamples != null)
                                {
                                    stream = GeneratePdfImageMask(stream, photometric, maskStream, out alphaNotOpaque);
                                }

                                // alphaNotOpaque stays false when there are no extra samples, so
                                // ORing it in changes nothing in that case.
                                hasAlpha |= alphaNotOpaque;

                                stream.WriteTo(imageStream);
                            }

                            if (!hasAlpha && maskStream != null)
                            {
                                maskStream.SetLength(0);
                            }

                            imageStream.Position = 0;

                            image.InternalStream = MivaFen.Core.Filters.Filter.ConnectToolbox(imageStream);
                        }

                        // Set on both paths, so the deferred output of WriteImageData is also
                        // described as FlateDecode.
                        image[PdfNames.Filter] = PdfNames.FlateDecode;

                        break;
                    }
                case MivaFen.Imaging.Tiff.TiffCompression.LZW:
                    {
                        // LZW data is decoded here and stored as Flate; nothing of the LZW coding
                        // reaches the PDF.
                        image[PdfNames.Filter] = PdfNames.FlateDecode;

                        if (!m_forPdfImage)
                        {
                            // Parameters for undoing predictor 2: Colors is the number of samples
                            // per pixel, taken from the length of m_bitsPerSample, and Columns is
                            // the image width.
                            MivaFen.Core.Cos.PdfCosDictionary predictorParams = new MivaFen.Core.Cos.PdfCosDictionary();

                            predictorParams[PdfNames.Colors] = new MivaFen.Core.Cos.PdfCosNumber(m_bitsPerSample.Length);

                            predictorParams[PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber(m_bitsPerSample[0]);

                            predictorParams[PdfNames.Columns] = image[PdfNames.Width];

                            predictorParams[PdfNames.Predictor] = new MivaFen.Core.Cos.PdfCosNumber(2);

                            MivaFen.Core.Filters.LzwFilter lzwFilter = new LzwFilter((MivaFen.Core.Cos.PdfCosDictionary)null);
                            
                            for (int i = 0; i < m_strips.Count; i++)
                            {
                                // Each strip is decoded on its own; the shared filter is prepared
                                // again through DisconnectControl before every strip.
                                lzwFilter.DisconnectControl(null, false);

                                MivaFen.Core.PdfBlockStream stream = lzwFilter.ExitStub(new System.IO.MemoryStream(m_strips[i]));

                                // With predictor 2, the decoded strip goes through
                                // Filter.DisconnectControl with the parameters built above into a
                                // fresh stream, before the alpha split sees it.
                                if (predictor == 2)
                                {
                                    MivaFen.Core.PdfBlockStream flateStream = new MivaFen.Core.PdfBlockStream();

                                    MivaFen.Core.Filters.Filter.DisconnectControl(stream, predictorParams, flateStream, true);

                                    stream = flateStream;
                                }

                                if (m_extraSamples != null)
                                {                                    
                                    stream = GeneratePdfImageMask(stream, photometric, maskStream, out alphaNotOpaque);
                                }

                                hasAlpha |= alphaNotOpaque;

                                stream.WriteTo(imageStream);
                            }

                            if (!hasAlpha && maskStream != null)
                            {
                                maskStream.SetLength(0);
                            }

                            imageStream.Position = 0;

                            // As in the uncompressed case, 1-bit results are stored as CCITT
                            // instead of Flate, and Filter is overwritten to match.
                            if (m_bitsPerSample[0] == 1)
                            {
                                MivaFen.Core.Filters.CcittEncoder ccittEncoder = new CcittEncoder(this.Width, this.Height, imageStream, photometric == ResourceEventArgs.activeMessage);

                                image.InternalStream = ccittEncoder.Encode();

                                MivaFen.Core.Cos.PdfCosDictionary ccittDecode = new MivaFen.Core.Cos.PdfCosDictionary();

                                ccittDecode[PdfNames.Columns] = new MivaFen.Core.Cos.PdfCosNumber(this.Width);

                                ccittDecode[PdfNames.K] = new MivaFen.Core.Cos.PdfCosNumber(-1);

                                ccittDecode[PdfNames.BlackIs1] = new MivaFen.Core.Cos.PdfCosBoolean(false);

                                image[PdfNames.Filter] = PdfNames.CCITTFaxDecode;

                                image[PdfNames.DecodeParms] = ccittDecode;
                            }
                            else
                            {
                                image.InternalStream = MivaFen.Core.Filters.Filter.ConnectToolbox(imageStream);
                            }
                        }

                        break;
                    }
                // Builds the fax decode parameters. K is 0 for Group3Fax, 1 for CCITT1D and -1
                // otherwise, following the PDF meaning of K: 0 pure one-dimensional, positive
                // mixed, negative pure two-dimensional.
                case MivaFen.Imaging.Tiff.TiffCompression.CCITT1D:
                case MivaFen.Imaging.Tiff.TiffCompression.Group3Fax:
                case MivaFen.Imaging.Tiff.TiffCompression.Group4Fax:
                    {
                        MivaFen.Core.Cos.PdfCosDictionary ccittFaxDecodeParms = new MivaFen.Core.Cos.PdfCosDictionary();

                        ccittFaxDecodeParms[PdfNames.Columns] = new MivaFen.Core.Cos.PdfCosNumber(this.Width);

                        int K = (compression == MivaFen.Imaging.Tiff.TiffCompression.Group3Fax) ? 0 : (compression == MivaFen.Imaging.Tiff.TiffCompression.CCITT1D) ? 1 : -1;

                        ccittFaxDecodeParms[PdfNames.K] = new MivaFen.Core.Cos.PdfCosNumber(K);

                        // BlackIs1 is true only for the activeMessage photometric value.
                        if (photometric == ResourceEventArgs.activeMessage)
                        {
                            ccittFaxDecodeParms[PdfNames.BlackIs1] = new MivaFen.Core.Cos.PdfCosBoolean(true);
                        }
                        else
                        {
                            ccittFaxDecodeParms[PdfNames.BlackIs1] = new MivaFen.Core.Cos.PdfCosBoolean(false);
                        }

                        if (!m_forPdfImage)
                        {
                            // All Group4Fax and CCITT1D strips go to FileDictionary together, with
                            // rowsPerStrip (0 when lockHeader is absent) and fillOrder (1 when
                            // containerAvailable is absent). Its SearchRegistry result replaces
                            // imageStream.
                            if (compression == MivaFen.Imaging.Tiff.TiffCompression.Group4Fax || compression == MivaFen.Imaging.Tiff.TiffCompression.CCITT1D)
                            {
                                int rowsPerStrip = 0;

                                int fillOrder = 1;

                                if (this.m_tags.ContainsKey(FunctionSettings.lockHeader))
                                {
                                    rowsPerStrip = (int)this.m_tags[FunctionSettings.lockHeader].ExtractOutline;
                                }

                                if (this.m_tags.ContainsKey(FunctionSettings.containerAvailable))
                                {
                                    fillOrder = (int)this.m_tags[FunctionSettings.containerAvailable].ExtractOutline;
                                }

                                FileDictionary ccittEncoder = new FileDictionary(compression, this.Width, this.Height, rowsPerStrip, m_strips, fillOrder);

                                imageStream = ccittEncoder.SearchRegistry();
                            }
                            else
                            {
                                if (this.m_tags.ContainsKey(FunctionSettings.lockHeader))
                                {
                                    ccittFaxDecodeParms[PdfNames.Rows] = new MivaFen.Core.Cos.PdfCosNumber(this.m_tags[FunctionSettings.lockHeader].ExtractOutline);
                                }

                                CommandScope ccittDecodeFilter = new CommandScope(ccittFaxDecodeParms);

                                for (int i = 0; i < m_strips.Count; i++)
                                {
                                    MivaFen.Core.PdfBlockStream stripStream = new MivaFen.Core.PdfBlockStream();

                                    ccittDecodeFilter.HideBookmark(new MivaFen.Core.PdfMemoryStream(m_strips[i]), stripStream);

                                    stripStream.WriteTo(imageStream);

                                    // SearchRegistry is called on the filter after every strip,
                                    // before the next HideBookmark.
                                    ccittDecodeFilter.SearchRegistry();
                                }

                                ccittFaxDecodeParms[PdfNames.Rows] = null;
                            }

                            imageStream.Position = 0;

                            // Whatever the source, the decoded rows are re-encoded by
                            // CcittEncoder, so K is forced to -1 for all three compressions.
                            MivaFen.Core.Filters.CcittEncoder ccitt = new MivaFen.Core.Filters.CcittEncoder(this.Width, this.Height, imageStream, false);

                            image.InternalStream = ccitt.Encode();
                        }

                        image[PdfNames.Filter] = PdfNames.CCITTFaxDecode;

                        // Overrides the source K set earlier, because the stored data is
                        // CcittEncoder output on both paths; WriteImageData also re-encodes with
                        // CcittEncoder.
                        ccittFaxDecodeParms[PdfNames.K] = new MivaFen.Core.Cos.PdfCosNumber(-1);

                        image[PdfNames.DecodeParms] = ccittFaxDecodeParms;

                        break;
                    }
                // JPEG and JPEG2 add no filter and no data here, leaving only the entries set
                // before the switch.
                case MivaFen.Imaging.Tiff.TiffCompression.JPEG:
                case MivaFen.Imaging.Tiff.TiffCompression.JPEG2:
                    {
                        break;
                    }
            }

            // A mask is attached when the immediate path collected non-opaque alpha. On the
            // deferred path it is attached whenever extra samples exist, since alpha values aren't
            // known until generatePdfImageMaskData runs.
            if ((maskStream != null && maskStream.Length > 0)||(m_forPdfImage && m_extraSamples != null))
            {
                MivaFen.Core.Cos.PdfCosStream maskImage = null;

                if (!m_forPdfImage)
                {
                    maskImage = new MivaFen.Core.Cos.PdfCosStream();
                }
                else
                {
                    // The deferred mask uses the caller's makeImageMask, unlike the main image,
                    // and gets its bytes from generatePdfImageMaskData.
                    MenuScope stream = new MenuScope(this.m_tiff.ExtractOutline, makeImageMask);

                    stream.childFont += new DockingPaneDesigner(this.generatePdfImageMaskData);

                    maskImage = stream;
                }

                maskImage[PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber(this.Width);

                maskImage[PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber(this.Height);

                // The mask's depth is the first sample size, the same as the color samples, since
                // one alpha byte is taken per pixel.
                maskImage[PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber(m_bitsPerSample[0]);

                maskImage[PdfNames.Subtype] = PdfNames.Image;

                maskImage[PdfNames.ColorSpace] = PdfNames.DeviceGray;

                maskImage[PdfNames.Filter] = PdfNames.FlateDecode;

                // On the deferred path the mask stream has no InternalStream here; its data comes
                // from the handler, and the FlateDecode set above describes that output.
                if (!m_forPdfImage)
                {
                    maskImage.InternalStream = MivaFen.Core.Filters.Filter.ConnectToolbox(maskStream);
                }

                image[PdfNames.SMask] = maskImage;
            }

            return image;
        }

        /// <summary>
        /// Splits interleaved pixels row by row: the first rgbSize bytes of each pixel go to the
        /// returned stream and the next sMaskSize bytes to sMaskStream. For RGB with four or more
        /// sample sizes, such as 8,8,8,8, a pixel is 32/8 = 4 bytes and its color 24/8 = 3. With
        /// fewer entries it assumes 4 and 3, and any other photometric uses 2 and 1: one gray byte
        /// and one alpha byte.
        /// </summary>
        private MivaFen.Core.PdfBlockStream GeneratePdfImageMask(System.IO.Stream fileStream, ResourceEventArgs photometric, System.IO.Stream sMaskStream, out bool alphaNotOpaque)
        {
            MivaFen.Core.PdfBlockStream stream = new MivaFen.Core.PdfBlockStream();

            int stride = 0;

            int windowStride = 0;

            int rgbaSize = 2;

            int rgbSize = 1;

            int sMaskSize = 1;

            int pixels = this.Width;

            alphaNotOpaque = false;

            int i;

            if (photometric == ResourceEventArgs.activeLock)
            {
                if (m_bitsPerSample.Length >= 4)
                {
                    rgbaSize = 0;

                    for (i = 0; i < m_bitsPerSample.Length; i++)
                    {
                        rgbaSize += (int)m_bitsPerSample[i];
                    }

                    rgbaSize = rgbaSize / 8;

                    rgbSize = ((int)m_bitsPerSample[0] + (int) m_bitsPerSample[1] + (int)m_bitsPerSample[2]) / 8;

                    sMaskSize = 1;
                }
                else
                {
                    rgbaSize = 4;

                    rgbSize = 3;

                    sMaskSize = 1;
                }
            }

            // Example: width 100 and RGBA give a stride of 400 bytes read per row and 300 color
            // bytes written.
            stride = rgbaSize * pixels;

            windowStride = rgbSize * pixels;

            byte[] imageStrip = new byte[stride];

            byte[] imageWindow = new byte[windowStride];

            // One Read per row of stride bytes; the loop ends when the source returns 0.
            while (fileStream.Read(imageStrip, 0, imageStrip.Length) > 0)
            {
                for (int i1 = 0; i1 < pixels; i1++)
                {
                    System.Array.Copy(imageStrip, (rgbaSize * i1), imageWindow, (rgbSize * i1), rgbSize);
                }

                if (sMaskStream != null)
                {
                    for (int i1 = 0; i1 < pixels; i1++)
                    {
                        // Alpha bytes are written before the row's color bytes, but to a separate
                        // stream, so the two outputs stay row-aligned.
                        sMaskStream.Write(imageStrip, (rgbaSize * i1) + rgbSize, sMaskSize);

                        for (int j = 0; j < sMaskSize; j++)
                        {
                            // Any alpha byte other than 0xff marks the strip as not fully opaque;
                            // the caller ORs this into hasAlpha.
                            if (imageStrip[(rgbaSize * i1) + rgbSize + j] != 0xff)
                            {
                                alphaNotOpaque = true;
                            }
                        }
                    }
                }

                stream.Write(imageWindow, 0, imageWindow.Length);
            }

            return stream;
        }

        /// <summary>
        /// childFont handler for the deferred image. It re-reads the strip tables, reads each strip
        /// from Reader, decodes it, and feeds the pixel bytes to a WindowHelper writing into
        /// pngData. After each feed, the bytes written (pngStream.Position) go to
        /// ecDecryptor.TestProcess.DeleteDeployment for ecDecryptor.DisconnectControl, and the
        /// position is reset before the next feed. BatchBuildAction is called with the id before
        /// the first chunk and LoadImage after the last, except in the CCITT branch.
        /// </summary>
        private void WriteImageData(System.IO.Stream Reader, ServerInvoker ecDecryptor, long id)
        {
            this.InitStripOffsetsAndByteCounts();

            if (m_stripOffsets == null)
            {
                return;
            }

            // Strip bytes are read in chunks of at most 1 MB. buffer32bpp receives the same chunk
            // with the alpha bytes removed.
            byte[] buffer = new byte[1024 * 1024];

            byte[] buffer32bpp = new byte[1024 * 1024];

            byte[] pngData = new byte[1024 * 1024 * 5];
            // A MemoryStream over a fixed array can't grow, so the output of one feed has to fit
            // in the 5 MB of pngData.
            System.IO.MemoryStream pngStream = new System.IO.MemoryStream(pngData);
            WindowHelper tiffDecodeWindow = new WindowHelper(pngStream, AssistantSet.activeMessage, ToolboxLoader.activeColor);

            int count = 0;

            int read = 0;

            // Uses the compression stored by CreateImage, so the handler follows the same branch
            // that chose the image's Filter.
            MivaFen.Imaging.Tiff.TiffCompression compression = this.m_compression;

            switch (compression)
            {
                case MivaFen.Imaging.Tiff.TiffCompression.Uncompressed:
                    {
                        ecDecryptor.TestProcess.BatchBuildAction((int)id, 0);

                        for (int i = 0; i < this.m_stripOffsets.Length; i++)
                        {
                            Reader.Seek(this.m_stripOffsets[i], System.IO.SeekOrigin.Begin);
                            
                            // Wraps Reader with this strip's byte count; reading continues until
                            // it returns 0.
                            AssemblyHelper Strm = new AssemblyHelper(Reader, this.m_stripByteCounts[i]);

                            read = Strm.Read(buffer, 0, buffer.Length);

                            while (read > 0)
                            {
                                // With extra samples every fourth byte is dropped, assuming four
                                // bytes per pixel: a chunk of r g b a r g b a becomes r g b r g b.
                                if (m_extraSamples != null)
                                {
                                    count = 0;

                                    for (int j = 0; j < read; j += 4)
                                    {
                                        buffer32bpp[count++] = buffer[j];

                                        buffer32bpp[count++] = buffer[j + 1];

                                        buffer32bpp[count++] = buffer[j + 2];
                                    }

                                    pngStream.Position = 0;

                                    tiffDecodeWindow.ViewFunction(buffer32bpp, 0, count);

                                    ecDecryptor.TestProcess.DeleteDeployment(pngData, 0, (int)pngStream.Position, ecDecryptor.DisconnectControl);
                                }
                                else
                                {
                                    pngStream.Position = 0;

                                    tiffDecodeWindow.ViewFunction(buffer, 0, read);

                                    ecDecryptor.TestProcess.DeleteDeployment(pngData, 0, (int)pngStream.Position, ecDecryptor.DisconnectControl);
                                }

                                read = Strm.Read(buffer, 0, buffer.Length);
                            }
                        }

                        // After the last strip, ProcessTeltanex and UpdateBitmap run on the
                        // window, and whatever they wrote to pngData is forwarded the same way
                        // before LoadImage.
                        pngStream.Position = 0;

                        tiffDecodeWindow.ProcessTeltanex();

                        tiffDecodeWindow.UpdateBitmap();

                        ecDecryptor.TestProcess.DeleteDeployment(pngData, 0, (int)pngStream.Position, ecDecryptor.DisconnectControl);

                        ecDecryptor.TestProcess.LoadImage(ecDecryptor.DisconnectControl);
                        
                        break;
                    }                                   
                // Two windows are chained. tiffDecodeWindow0, built with AssistantSet.nextReason,
                // writes each chunk's output into stripStream. Those bytes, Buffer up to Position,
                // then go through the same alpha split and tiffDecodeWindow as in the uncompressed
                // case.
                case MivaFen.Imaging.Tiff.TiffCompression.AdobeDeflate:
                case MivaFen.Imaging.Tiff.TiffCompression.Zip:
                    {
                        byte[] deflated = null;

                        long deflatedLength = 0;

                        MivaFen.Core.PdfMemoryStream stripStream = new MivaFen.Core.PdfMemoryStream(1024 * 1024 * 8);

                        WindowHelper tiffDecodeWindow0 = new WindowHelper(stripStream, AssistantSet.nextReason, ToolboxLoader.activeColor);
                        
                        ecDecryptor.TestProcess.BatchBuildAction((int)id, 0);
                        
                        for (int i = 0; i < this.m_stripOffsets.Length; i++)
                        {
                            Reader.Seek(this.m_stripOffsets[i], System.IO.SeekOrigin.Begin);
                            
                            AssemblyHelper deflatedStripStream = new AssemblyHelper(Reader, this.m_stripByteCounts[i]);
                            
                            read = deflatedStripStream.Read(buffer, 0, buffer.Length);

                            while (read > 0)
                            {
                                stripStream.Position = 0;

                                tiffDecodeWindow0.ViewFunction(buffer, 0, read);

                                // Only the first Position bytes of Buffer belong to this chunk,
                                // because the position is reset to 0 before each feed.
                                deflated = stripStream.Buffer;

                                deflatedLength = stripStream.Position;

                                if (m_extraSamples != null)
                                {
                                    count = 0;

                                    for (int j = 0; j < deflatedLength; j += 4)
                                    {
                                        buffer32bpp[count++] = deflated[j];

                                        // The guards allow a final group shorter than four bytes,
                                        // since the output length need not be a multiple of four:
                                        // 6 bytes keep bytes 0, 1, 2, 4 and 5.
                                        if (j + 1 < deflatedLength)
                                        {
                                            buffer32bpp[count++] = deflated[j + 1];
                                        }

                                        if (j + 2 < deflatedLength)
                                        {
                                            buffer32bpp[count++] = deflated[j + 2];
                                        }
                                    }

                                    pngStream.Position = 0;

                                    tiffDecodeWindow.ViewFunction(buffer32bpp, 0, count);

                                    ecDecryptor.TestProcess.DeleteDeployment(pngData, 0, (int)pngStream.Position, ecDecryptor.DisconnectControl);
                                }
                                else
                                {
                                    pngStream.Position = 0;

                                    tiffDecodeWindow.ViewFunction(deflated, 0, (int)deflatedLength);

                                    ecDecryptor.TestProcess.DeleteDeployment(pngData, 0, (int)pngStream.Position, ecDecryptor.DisconnectControl);
                                }

                                read = deflatedStripStream.Read(buffer, 0, buffer.Length);
                            }

                            // After a strip's last chunk, tiffDecodeWindow0 is finished with
                            // ProcessTeltanex and UpdateBitmap, and any bytes that produces are
                            // forwarded like a normal chunk.
                            stripStream.Position = 0;

                            tiffDecodeWindow0.ProcessTeltanex();

                            tiffDecodeWindow0.UpdateBitmap();

                            deflated = stripStream.Buffer;

                            deflatedLength = stripStream.Position;

                            if (deflatedLength > 0)
                            {
                                if (m_extraSamples != null)
                                {
                                    count = 0;

                                    for (int j = 0; j < deflatedLength; j += 4)
                                    {
                                        buffer32bpp[count++] = deflated[j];

                                        if (j + 1 < deflatedLength)
                                        {
                                            buffer32bpp[count++] = deflated[j + 1];
                                        }

                                        if (j + 2 < deflatedLength)
                                        {
                                            buffer32bpp[count++] = deflated[j + 2];
                                        }
                                    }

                                    pngStream.Position = 0;

                                    tiffDecodeWindow.ViewFunction(buffer32bpp, 0, count);

                                    ecDecryptor.TestProcess.DeleteDeployment(pngData, 0, (int)pngStream.Position, ecDecryptor.DisconnectControl);
                                }
                                else
                                {
                                    pngStream.Position = 0;

                                    tiffDecodeWindow.ViewFunction(deflated, 0, (int)deflatedLength);

                                    ecDecryptor.TestProcess.DeleteDeployment(pngData, 0, (int)pngStream.Position, ecDecryptor.DisconnectControl);
                                }
                            }
                        }

                        pngStream.Position = 0;

                        tiffDecodeWindow.ProcessTeltanex();

                        tiffDecodeWindow.UpdateBitmap();

                        ecDecryptor.TestProcess.DeleteDeployment(pngData, 0, (int)pngStream.Position, ecDecryptor.DisconnectControl);

                        ecDecryptor.TestProcess.LoadImage(ecDecryptor.DisconnectControl);
                        
                        break;
                    }
                case MivaFen.Imaging.Tiff.TiffCompression.LZW:
                    {
                        // lzwStream is a view over buffer, so each chunk read into buffer is what
                        // Decode reads once the position is reset.
                        System.IO.MemoryStream lzwStream = new System.IO.MemoryStream(buffer);

                        MivaFen.Core.PdfMemoryStream stripStream = new MivaFen.Core.PdfMemoryStream(1024 * 1024 * 8);

                        MivaFen.Core.Filters.LzwFilter lzwFilter = new MivaFen.Core.Filters.LzwFilter((MivaFen.Core.Cos.PdfCosDictionary)null, true);

                        int[] pred = new int[4];

                        int col = 0;

                        int pos = 0;

                        // samples is the number of bytes per pixel used by the predictor: 1 by
                        // default, 3 for activeLock, 4 for @lock, plus one when extra samples
                        // exist, so RGB with alpha gives 4.
                        int samples = 1;

                        switch (this.m_photometricType)
                        {
                            case ResourceEventArgs.activeLock:
                                {
                                    samples = 3;

                                    break;
                                }
                            case ResourceEventArgs.@lock:
                                {
                                    samples = 4;

                                    break;
                                }                           
                        }

                        if (m_extraSamples != null)
                        {
                            samples++;
                        }

                        int pixels = this.Width;

                        ecDecryptor.TestProcess.BatchBuildAction((int)id, 0);
                        
                        for (int i = 0; i < this.m_stripOffsets.Length; i++)
                        {
                            // Predictor state and the filter are reset at the start of every
                            // strip, and BeginDecode is called before its first chunk.
                            pred[0] = pred[1] = pred[2] = pred[3] = 0;

                            col = pos = 0;

                            lzwFilter.DisconnectControl(null, true);

                            lzwFilter.BeginDecode();

                            Reader.Seek(this.m_stripOffsets[i], System.IO.SeekOrigin.Begin);

                            AssemblyHelper encodedStripStream = new AssemblyHelper(Reader, this.m_stripByteCounts[i]);
                            
                            read = encodedStripStream.Read(buffer, 0, buffer.Length);

                            while (read > 0)
                            {
                                lzwStream.Position = 0;
                                stripStream.Position = 0;

                                // TestProcess runs on the filter before every Decode call within a
                                // strip.
                                lzwFilter.TestProcess();

                                lzwFilter.Decode(lzwStream, stripStream);

                                byte[] decoded = stripStream.Buffer;

                                long decodedLength = stripStream.Position;

                                // Undoes horizontal differencing: each byte is added, modulo 256,
                                // to the last value at the same sample position. col wraps at
                                // pixels * samples, so every row starts from zero. With samples 3
                                // and width 2, the bytes 10 20 30 5 5 5 become 10 20 30 15 25 35,
                                // and the next byte begins a fresh row.
                                if (this.m_predictor == 2)
                                {
                                    for (int j = 0; j < decodedLength; j++)
                                    {
                                        pos = col % samples;

                                        decoded[j] = (byte)((decoded[j] + pred[pos]) % 256);

                                        pred[pos] = decoded[j];

                                        ++col;

                                        // col and pred persist between chunks and reset only per
                                        // strip or row, so a row split across two chunks continues
                                        // from the right predictor values.
                                        col %= (pixels * samples);

                                        if (col == 0)
                                        {
                                            pred[0] = pred[1] = pred[2] = pred[3] = 0;

                                            col = pos = 0;
                                        }
                                    }
                                }

                                // The alpha split runs after the predictor, because before it each
                                // byte holds a difference, not a sample value.
                                if (m_extraSamples != null)
                                {
                                    count = 0;
                                    for (int j = 0; j < decodedLength; j += 4)
                                    {
                                        buffer32bpp[count++] = decoded[j];

                                        if (j + 1 < decodedLength)
                                        {
                                            buffer32bpp[count++] = decoded[j + 1];
                                        }

                                        if (j + 2 < decodedLength)
                                        {
                                            buffer32bpp[count++] = decoded[j + 2];
                                        }
                                    }

                                    pngStream.Position = 0;

                                    tiffDecodeWindow.ViewFunction(buffer32bpp, 0, count);

                                    ecDecryptor.TestProcess.DeleteDeployment(pngData, 0, (int)pngStream.Position, ecDecryptor.DisconnectControl);
                                }
                                else
                                {
                                    pngStream.Position = 0;

                                    tiffDecodeWindow.ViewFunction(decoded, 0, (int)decodedLength);

                                    ecDecryptor.TestProcess.DeleteDeployment(pngData, 0, (int)pngStream.Position, ecDecryptor.DisconnectControl);
                                }

                                read = encodedStripStream.Read(buffer, 0, buffer.Length);
                            }
                        }

                        pngStream.Position = 0;

                        tiffDecodeWindow.ProcessTeltanex();

                        tiffDecodeWindow.UpdateBitmap();

                        ecDecryptor.TestProcess.DeleteDeployment(pngData, 0, (int)pngStream.Position, ecDecryptor.DisconnectControl);

                        ecDecryptor.TestProcess.LoadImage(ecDecryptor.DisconnectControl);
                        
                        break;
                    }
                // Unlike the other branches, this one builds the whole image in memory and
                // re-encodes it with CcittEncoder. It passes the result through
                // ecDecryptor.TestProcess.OrderConnection with the id and writes it to
                // ecDecryptor.DisconnectControl in one go, without BatchBuildAction or LoadImage.
                case MivaFen.Imaging.Tiff.TiffCompression.CCITT1D:
                case MivaFen.Imaging.Tiff.TiffCompression.Group3Fax:
                case MivaFen.Imaging.Tiff.TiffCompression.Group4Fax:
                    {
                        MivaFen.Core.Cos.PdfCosDictionary ccittFaxDecodeParms = new MivaFen.Core.Cos.PdfCosDictionary();

                        ccittFaxDecodeParms[PdfNames.Columns] = new MivaFen.Core.Cos.PdfCosNumber(this.Width);

                        // Same K choice as InitXObject, tested in a different order: CCITT1D 1,
                        // Group3Fax 0, otherwise -1.
                        int K = (this.m_compression == MivaFen.Imaging.Tiff.TiffCompression.CCITT1D) ? 1 : (this.m_compression == MivaFen.Imaging.Tiff.TiffCompression.Group3Fax) ? 0 : -1;

                        ccittFaxDecodeParms[PdfNames.K] = new MivaFen.Core.Cos.PdfCosNumber(K);

                        if (this.m_photometricType == ResourceEventArgs.activeMessage)
                        {
                            ccittFaxDecodeParms[PdfNames.BlackIs1] = new MivaFen.Core.Cos.PdfCosBoolean(true);
                        }
                        else
                        {
                            ccittFaxDecodeParms[PdfNames.BlackIs1] = new MivaFen.Core.Cos.PdfCosBoolean(false);
                        }

                        int rowsPerStrip = 0;

                        int fillOrder = 1;

                        if (this.m_tags.ContainsKey(FunctionSettings.lockHeader))
                        {
                            rowsPerStrip = (int)this.m_tags[FunctionSettings.lockHeader].ExtractOutline;
                        }

                        if (this.m_tags.ContainsKey(FunctionSettings.containerAvailable))
                        {
                            fillOrder = (int)this.m_tags[FunctionSettings.containerAvailable].ExtractOutline;
                        }

                        MivaFen.Core.PdfBlockStream imageStream = new MivaFen.Core.PdfBlockStream();

                        if (this.m_compression == MivaFen.Imaging.Tiff.TiffCompression.Group4Fax || this.m_compression == MivaFen.Imaging.Tiff.TiffCompression.CCITT1D)
                        {
                            List<byte[]> block = new List<byte[]>();

                            int height = this.Height;

                            int blockHeight = this.Height;

                            // Each Group4Fax or CCITT1D strip is encoded separately by
                            // FileDictionary as a one-element block.
                            for (int i = 0; i < this.m_stripOffsets.Length; i++)
                            {
                                Reader.Seek(this.m_stripOffsets[i], System.IO.SeekOrigin.Begin);

                                // The read length is clipped to the bytes left after the offset,
                                // so a byte count past the stream end never asks for more than
                                // exists, and an offset beyond the end gives an empty block.
                                long available = Math.Max(0L, Reader.Length - this.m_stripOffsets[i]);

                                byte[] imgBlock = new byte[Math.Min((long)this.m_stripByteCounts[i], available)];
                                
                                Reader.Read(imgBlock, 0, imgBlock.Length);
                                
                                block.Clear();

                                block.Add(imgBlock);

                                // Each block's height is the smaller of the rows left and
                                // rowsPerStrip: Height 100 and rowsPerStrip 40 give blocks of 40,
                                // 40 and 20 rows. With rowsPerStrip 0, every block gets the full
                                // Height.
                                if (rowsPerStrip != 0)
                                {
                                    blockHeight = Math.Min(height, rowsPerStrip);
                                }

                                FileDictionary ccittEncoder = new FileDictionary(this.m_compression, this.Width, blockHeight, rowsPerStrip, block, fillOrder);

                                MivaFen.Core.PdfBlockStream fax = ccittEncoder.SearchRegistry();

                                fax.WriteTo(imageStream);

                                // Counts down the rows left for the next block's height; with
                                // rowsPerStrip 0 it stays at Height.
                                height -= rowsPerStrip;
                            }
                        }
                        else
                        {
                            // Rows is set only when rowsPerStrip is non-zero, and it is assigned
                            // null after decoding, as in InitXObject.
                            if (rowsPerStrip != 0)
                            {
                                ccittFaxDecodeParms[PdfNames.Rows] = new MivaFen.Core.Cos.PdfCosNumber(rowsPerStrip);
                            }

                            CommandScope ccittDecodeFilter = new CommandScope(ccittFaxDecodeParms);                   

                            for (int i = 0; i < m_strips.Count; i++)
                            {
                                Reader.Seek(this.m_stripOffsets[i], System.IO.SeekOrigin.Begin);

                                AssemblyHelper imageBlockStream = new AssemblyHelper(Reader, this.m_stripByteCounts[i]);

                                MivaFen.Core.PdfBlockStream pdfImageBlockStream = new MivaFen.Core.PdfBlockStream();

                                ccittDecodeFilter.HideBookmark(imageBlockStream, pdfImageBlockStream);

                                pdfImageBlockStream.WriteTo(imageStream);

                                ccittDecodeFilter.SearchRegistry();
                            }

                            ccittFaxDecodeParms[PdfNames.Rows] = null;
                        }

                        // The joined rows are re-encoded by CcittEncoder with false as its last
                        // argument, the same as InitXObject, whose DecodeParms state K -1.
                        imageStream.Position = 0;

                        MivaFen.Core.Filters.CcittEncoder ccitt = new MivaFen.Core.Filters.CcittEncoder(this.Width, this.Height, imageStream, false);

                        imageStream = (MivaFen.Core.PdfBlockStream)ccitt.Encode();

                        imageStream = (MivaFen.Core.PdfBlockStream)ecDecryptor.TestProcess.OrderConnection((Stream)imageStream, (int)id, 0);

                        imageStream.WriteTo(ecDecryptor.DisconnectControl);

                        break;
                    }
                case MivaFen.Imaging.Tiff.TiffCompression.JPEG:
                case MivaFen.Imaging.Tiff.TiffCompression.JPEG2:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// childFont handler for the deferred soft mask. It reads the same strips as WriteImageData
        /// but keeps only byte 3 of every four, the alpha of a four-byte pixel, and feeds those
        /// bytes through maskWindow into maskData with the same feed, forward and reset pattern. It
        /// reads the strip tables only when m_stripOffsets is still null. CCITT and JPEG
        /// compressions match no case, so nothing is written for them.
        /// </summary>
        private void generatePdfImageMaskData(System.IO.Stream Reader, ServerInvoker ecDecryptor, long id)
        {
            if (m_stripOffsets == null)
            {
                InitStripOffsetsAndByteCounts();
            }

            if (m_stripOffsets == null)
            {
                return;
            }

            byte[] buffer = new byte[1024 * 1024];

            byte[] maskBuffer = new byte[1024 * 1024];

            int count = 0;

            // As with pngData, this fixed array can't grow, so the mask output of one feed must
            // fit in 5 MB.
            byte[] maskData = new byte[1024 * 1024 * 5];
            System.IO.MemoryStream maskStream = new System.IO.MemoryStream(maskData);
            WindowHelper maskWindow = new WindowHelper(maskStream, AssistantSet.activeMessage, ToolboxLoader.activeColor);

            int read = 0;

            MivaFen.Imaging.Tiff.TiffCompression compression = this.m_compression;
            switch (compression)
            {
                case MivaFen.Imaging.Tiff.TiffCompression.Uncompressed:
                    {
                        ecDecryptor.TestProcess.BatchBuildAction((int)id, 0);

                        for (int i = 0; i < this.m_stripOffsets.Length; i++)
                        {
                            Reader.Seek(this.m_stripOffsets[i], System.IO.SeekOrigin.Begin);

                            AssemblyHelper Strm = new AssemblyHelper(Reader, this.m_stripByteCounts[i]);

                            read = Strm.Read(buffer, 0, buffer.Length);

                            while (read > 0)
                            {
                                count = 0;

                                // Example: a chunk of r g b a r g b a gives the mask bytes a a.
                                for (int j = 0; j < read; j += 4)
                                {
                                    maskBuffer[count++] = buffer[j + 3];
                                }

                                maskStream.Position = 0;
                                
                                maskWindow.ViewFunction(maskBuffer, 0, count);

                                ecDecryptor.TestProcess.DeleteDeployment(maskData, 0, (int)maskStream.Position, ecDecryptor.DisconnectControl);
                                
                                read = Strm.Read(buffer, 0, buffer.Length);
                            }
                        }

                        maskStream.Position = 0;

                        maskWindow.ProcessTeltanex();

                        maskWindow.UpdateBitmap();

                        // The bytes written while finishing the window are forwarded before
                        // LoadImage, as in WriteImageData.
                        ecDecryptor.TestProcess.DeleteDeployment(maskData, 0, (int)maskStream.Position, ecDecryptor.DisconnectControl);

                        ecDecryptor.TestProcess.LoadImage(ecDecryptor.DisconnectControl);
                        
                        break;
                    }                                   
                case MivaFen.Imaging.Tiff.TiffCompression.AdobeDeflate:
                case MivaFen.Imaging.Tiff.TiffCompression.Zip:
                    {
                        byte[] deflated = null;

                        long deflatedLength = 0;

                        MivaFen.Core.PdfMemoryStream stripStream = new MivaFen.Core.PdfMemoryStream(1024 * 1024 * 8);

                        // A second window writes the output of each strip chunk into stripStream,
                        // and the alpha bytes are picked from that output.
                        WindowHelper stripWindow = new WindowHelper(stripStream, AssistantSet.nextReason, ToolboxLoader.activeColor);
                        
                        ecDecryptor.TestProcess.BatchBuildAction((int)id, 0);

                        for (int i = 0; i < this.m_stripOffsets.Length; i++)
                        {
                            Reader.Seek(this.m_stripOffsets[i], System.IO.SeekOrigin.Begin);
                            
                            AssemblyHelper deflatedStripStream = new AssemblyHelper(Reader, this.m_stripByteCounts[i]);
                            
                            read = deflatedStripStream.Read(buffer, 0, buffer.Length);
                            
                            while (read > 0)
                            {
                                stripStream.Position = 0;
                                
                                stripWindow.ViewFunction(buffer, 0, read);
                                
                                deflated = stripStream.Buffer;
                                
                                deflatedLength = stripStream.Position;

                                count = 0;

                                for (int j = 0; j < deflatedLength; j += 4)
                                {
                                    // Only complete four-byte groups give a mask byte; a trailing
                                    // partial group is skipped.
                                    if (j + 3 < deflatedLength)
                                    {
                                        maskBuffer[count++] = deflated[j + 3];
                                    }
                                }

                                maskStream.Position = 0;

                                maskWindow.ViewFunction(maskBuffer, 0, count);

                                ecDecryptor.TestProcess.DeleteDeployment(maskData, 0, (int)maskStream.Position, ecDecryptor.DisconnectControl);
                                
                                read = deflatedStripStream.Read(buffer, 0, buffer.Length);
                            }

                            stripStream.Position = 0;

                            stripWindow.ProcessTeltanex();

                            stripWindow.UpdateBitmap();

                            deflated = stripStream.Buffer;

                            deflatedLength = stripStream.Position;

                            // Output produced while finishing tiffDecodeWindow0's counterpart,
                            // stripWindow, for this strip is turned into mask bytes too.
                            if (deflatedLength > 0)
                            {
                                count = 0;

                                for (int j = 0; j < deflatedLength; j += 4)
                                {
                                    if (j + 3 < deflatedLength)
                                    {
                                        maskBuffer[count++] = deflated[j + 3];
                                    }
                                }

                                maskStream.Position = 0;
                                
                                maskWindow.ViewFunction(maskBuffer, 0, count);
                                
                                ecDecryptor.TestProcess.DeleteDeployment(maskData, 0, (int)maskStream.Position, ecDecryptor.DisconnectControl);
                            }
                        }

                        maskStream.Position = 0;

                        maskWindow.ProcessTeltanex();

                        maskWindow.UpdateBitmap();

                        ecDecryptor.TestProcess.DeleteDeployment(maskData, 0, (int)maskStream.Position, ecDecryptor.DisconnectControl);

                        ecDecryptor.TestProcess.LoadImage(ecDecryptor.DisconnectControl);
                        
                        break;
                    }
                case MivaFen.Imaging.Tiff.TiffCompression.LZW:
                    {
                        System.IO.MemoryStream lzwStream = new System.IO.MemoryStream(buffer);

                        MivaFen.Core.PdfMemoryStream stripStream = new MivaFen.Core.PdfMemoryStream(1024 * 1024 * 8);
                        
                        MivaFen.Core.Filters.LzwFilter lzwFilter = new MivaFen.Core.Filters.LzwFilter((MivaFen.Core.Cos.PdfCosDictionary)null, true);
                        
                        int[] pred = new int[4];
                        
                        int col = 0;
                        
                        int pos = 0;
                        
                        // Samples per pixel for the predictor: 3, or 4 with extra samples,
                        // whatever the photometric value.
                        int samples = 3;
                        
                        if (m_extraSamples != null)
                        {
                            samples = 4;
                        }

                        int pixels = this.Width;
                        
                        ecDecryptor.TestProcess.BatchBuildAction((int)id, 0);

                        for (int i = 0; i < this.m_stripOffsets.Length; i++)
                        {
                            pred[0] = pred[1] = pred[2] = pred[3] = 0;

                            col = pos = 0;

                            // The filter is prepared again and BeginDecode is called for every
                            // strip, matching WriteImageData's LZW branch.
                            lzwFilter.DisconnectControl(null, true);

                            lzwFilter.BeginDecode();

                            Reader.Seek(this.m_stripOffsets[i], System.IO.SeekOrigin.Begin);

                            AssemblyHelper encodedStripStream = new AssemblyHelper(Reader, this.m_stripByteCounts[i]);
                            
                            read = encodedStripStream.Read(buffer, 0, buffer.Length);

                            while (read > 0)
                            {
                                lzwStream.Position = 0;
                                stripStream.Position = 0;

                                lzwFilter.Decode(lzwStream, stripStream);

                                byte[] decoded = stripStream.Buffer;

                                long decodedLength = stripStream.Position;

                                // The predictor has to be undone before the alpha bytes can be
                                // picked out, because each stored byte is a difference from the
                                // previous pixel's value.
                                if (this.m_predictor == 2)
                                {
                                    for (int j = 0; j < decodedLength; j++)
                                    {
                                        pos = col % samples;

                                        decoded[j] = (byte)((decoded[j] + pred[pos]) % 256);

                                        pred[pos] = decoded[j];

                                        ++col;

                                        col %= (pixels * samples);

                                        if (col == 0)
                                        {
                                            pred[0] = pred[1] = pred[2] = pred[3] = 0;

                                            col = pos = 0;
                                        }
                                    }
                                }

                                count = 0;

                                // After the predictor, byte j + 3 of each complete group of four
                                // is the alpha value that goes to the mask.
                                for (int j = 0; j < decodedLength; j += 4)
                                {
                                    if (j + 3 < decodedLength)
                                    {
                                        maskBuffer[count++] = decoded[j + 3];
                                    }
                                }

                                maskStream.Position = 0;

                                maskWindow.ViewFunction(maskBuffer, 0, count);

                                ecDecryptor.TestProcess.DeleteDeployment(maskData, 0, (int)maskStream.Position, ecDecryptor.DisconnectControl);

                                read = encodedStripStream.Read(buffer, 0, buffer.Length);
                            }
                        }

                        maskStream.Position = 0;

                        maskWindow.ProcessTeltanex();

                        maskWindow.UpdateBitmap();

                        ecDecryptor.TestProcess.DeleteDeployment(maskData, 0, (int)maskStream.Position, ecDecryptor.DisconnectControl);

                        ecDecryptor.TestProcess.LoadImage(ecDecryptor.DisconnectControl);
                        
                        break;
                    }
            }
        }      
    }
}
