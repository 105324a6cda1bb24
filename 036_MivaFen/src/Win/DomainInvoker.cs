/*
 * Turns one TIFF image directory into a PDF image stream dictionary. The caller fills Directories
 * with the directory's entries, then calls ReadImageData, ReadBitsPerSample, ReadSampleFormat and
 * ReadColorMap, which pull strip or tile bytes, sample layout and palette from the reader's stream
 * into fields. ReadImage then builds the image dictionary from those fields. In normal mode the
 * strip bytes are decoded and repacked at once into InternalStream. In backup mode the dictionary
 * is a StreamService whose previousId event later calls one of two delegates, which read the
 * strips again from the source and pass encoded pieces to an encryptor. When a sample format is
 * present, the fourth byte of each pixel is split off into a separate 8-bit DeviceGray SMask.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using System.IO;

namespace MivaFen.Win
{
    /// <summary>
    /// Holds the decoding state for one directory. The Read methods must run before ReadImage,
    /// because in normal mode ImageDictionary builds its output only from fields they set
    /// (_stripsData, _bitsPerSample, _sampleFormat, _colorMap) and does not read the stream for
    /// them itself.
    /// </summary>
    internal class DomainInvoker
    {
        /// <summary>
        /// When true, image and alpha data are not decoded up front; ImageDictionary returns a
        /// StreamService whose bytes are produced later by the delegates below, reading the
        /// reader's stream again.
        /// </summary>
        private bool _backup;

        /// <summary>
        /// Set by ReadImage from the wrapperPosition entry, defaulting to address; it selects the
        /// decoding branch in ImageDictionary and in both delegates.
        /// </summary>
        private ToolboxProvider _colorSpace;

        /// <summary>
        /// Set by ReadImage from the generatorAvailable entry. ReadImage uses it to pick the PDF
        /// ColorSpace, ProcessFloatingPointData uses it to size rows, and the nameList delegate
        /// branch uses it to pick bytes per pixel.
        /// </summary>
        private PackageProvider _compression;

        /// <summary>
        /// Read from the lastColor entry, default 1; only the value 2 changes behaviour, by turning
        /// on predictor undoing in the nameList branches.
        /// </summary>
        private int _bitsPerPixel;

        /// <summary>
        /// Every Read method and both delegate setups seek this reader's AttachStore stream, so its
        /// position after any call here is wherever the last read left it.
        /// </summary>
        private EditorManager _tiffReader;

        /// <summary>
        /// Directory entries keyed by RegistrySet. Each AssistantSet supplies a count
        /// (AttachStore), an inline value or array offset (ChangePlugin), and a selector
        /// (BuildConfig) that picks which reader call reads array items. The caller fills it
        /// through Directories.
        /// </summary>
        private Dictionary<RegistrySet, AssistantSet> _directories;

        /// <summary>
        /// Strip offsets, paired by index with _stripByteCounts. Null means ReadStripOffsets failed
        /// or has not yet run, and every consumer checks for that before indexing.
        /// </summary>
        private uint[] _strips;

        /// <summary>
        /// Byte counts paired by index with _strips. They are only trusted while _strips is
        /// non-null, since failures are signalled on _strips alone.
        /// </summary>
        private uint[] _stripByteCounts;

        /// <summary>
        /// One byte array per strip, in file order, appended by ReadStripData; ImageDictionary
        /// concatenates or decodes them in this order.
        /// </summary>
        private List<byte[]> _stripsData;

        /// <summary>
        /// Filled only by ReadTileData. Nothing else in this class reads it; callers reach it
        /// through TileData.
        /// </summary>
        private List<byte[]> _tilesData;

        /// <summary>
        /// Palette as R,G,B bytes, three per entry, built by ReadColorMap or set by the caller;
        /// when non-null, ReadImage emits an Indexed color space for the rootCaption case.
        /// </summary>
        private byte[] _colorMap;

        /// <summary>
        /// Length is the number of samples per pixel. Element 0 becomes BitsPerComponent, and the
        /// length is the pixel stride in ProcessFloatingPointData and the Colors value for the
        /// predictor.
        /// </summary>
        private uint[] _bitsPerSample;

        /// <summary>
        /// Within this class only whether this is null matters. Non-null makes every path treat
        /// pixels as four bytes with the alpha byte last, which is split off into an SMask.
        /// </summary>
        private uint[] _sampleFormat;

        /// <summary>
        /// The collections start empty, so the tag getters return -1 and the Read methods do
        /// nothing until the caller fills Directories.
        /// </summary>
        internal DomainInvoker(EditorManager reader, bool backup)
        {
            this._tiffReader = reader;
            this._backup = backup;
            this._directories = new Dictionary<RegistrySet, AssistantSet>();
            this._stripsData = new List<byte[]>();
            this._tilesData = new List<byte[]>();
        }

        /// <summary>
        /// Returned by reference: entries the caller adds here are seen at once by the getters and
        /// Read methods.
        /// </summary>
        internal Dictionary<RegistrySet, AssistantSet> Directories
        {
            get
            {
                return this._directories;
            }
        }

        /// <summary>
        /// The live list, not a copy. ReadStripData appends without clearing, so each further call
        /// adds the strips again.
        /// </summary>
        internal List<byte[]> StripData
        {
            get
            {
                return this._stripsData;
            }
        }

        /// <summary>
        /// Filled only by ReadTileData; ImageDictionary never reads it.
        /// </summary>
        internal List<byte[]> TileData
        {
            get
            {
                return this._tilesData;
            }
        }

        /// <summary>
        /// Setting this before ReadImage replaces the palette that ReadColorMap would build;
        /// ReadImage divides its length by 3, so it must hold whole R,G,B triplets.
        /// </summary>
        internal byte[] ColorMap
        {
            get
            {
                return this._colorMap;
            }

            set
            {
                this._colorMap = value;
            }
        }

        internal uint[] BitsPerSample
        {
            get
            {
                return this._bitsPerSample;
            }

            set
            {
                this._bitsPerSample = value;
            }
        }

        internal uint[] SampleFormat
        {
            get
            {
                return this._sampleFormat;
            }

            set
            {
                this._sampleFormat = value;
            }
        }

        /// <summary>
        /// Returns the filterCollection entry's value cast to int, or -1 when that entry is absent;
        /// ImageDictionary passes the result on as Width, Columns and row length as it is.
        /// </summary>
        internal int ImageWidth
        {
            get
            {
                int result = -1;
                if (this._directories.ContainsKey(RegistrySet.filterCollection))
                {
                    AssistantSet directory = this._directories[RegistrySet.filterCollection];
                    result = (int)directory.ChangePlugin;
                }

                return result;
            }
        }

        /// <summary>
        /// Same pattern as ImageWidth using the rootCaption entry; ImageDictionary writes it as
        /// Height and hands it to the fax decoders.
        /// </summary>
        internal int ImageLength
        {
            get
            {
                int result = -1;
                if (this._directories.ContainsKey(RegistrySet.rootCaption))
                {
                    AssistantSet directory = this._directories[RegistrySet.rootCaption];
                    result = (int)directory.ChangePlugin;
                }

                return result;
            }
        }

        /// <summary>
        /// Same pattern using the optionsMap entry; nothing in this class reads it.
        /// </summary>
        internal int TileWidth
        {
            get
            {
                int result = -1;
                if (this._directories.ContainsKey(RegistrySet.optionsMap))
                {
                    AssistantSet directory = this._directories[RegistrySet.optionsMap];
                    result = (int)directory.ChangePlugin;
                }

                return result;
            }
        }

        /// <summary>
        /// Same pattern using the previousGenerator entry; nothing in this class reads it.
        /// </summary>
        internal int TileHeight
        {
            get
            {
                int result = -1;
                if (this._directories.ContainsKey(RegistrySet.previousGenerator))
                {
                    AssistantSet directory = this._directories[RegistrySet.previousGenerator];
                    result = (int)directory.ChangePlugin;
                }

                return result;
            }
        }

        /// <summary>
        /// Tiles take priority: when both tile entries (timerID and parentFilter) exist, only
        /// ReadTileData runs, so _stripsData stays empty and ImageDictionary, which reads only
        /// strips, gets none. Strips are read only when both strip entries (parentPropStore and
        /// currentContainer) exist.
        /// </summary>
        internal void ReadImageData()
        {
            if (this._directories.ContainsKey(RegistrySet.timerID))
            {
                if (this._directories.ContainsKey(RegistrySet.parentFilter))
                {
                    this.ReadTileData();
                    return;
                }
            }

            if (this._directories.ContainsKey(RegistrySet.parentPropStore))
            {
                if (this._directories.ContainsKey(RegistrySet.currentContainer))
                {
                    this.ReadStripData();
                }
            }
        }

        /// <summary>
        /// Reads the offsets array and the byte-counts array, then copies each tile into
        /// _tilesData. Any failed check returns at once and keeps the tiles already added, so the
        /// list can end up shorter than the offsets array.
        /// </summary>
        internal void ReadTileData()
        {
            if (this._directories.ContainsKey(RegistrySet.timerID))
            {
                if (this._directories.ContainsKey(RegistrySet.parentFilter))
                {
                    // read offsets
                    AssistantSet tileOffsets = this._directories[RegistrySet.timerID];
                    // A count larger than the whole stream is rejected before an array of that
                    // size is allocated, so a corrupt count cannot force a huge allocation.
                    if (!this.IsWithinStream(0, tileOffsets.AttachStore))
                    {
                        return;
                    }

                    uint[] offsets = new uint[tileOffsets.AttachStore];
                    // As in TIFF, a single value is held inline in the entry, so ChangePlugin is
                    // the offset itself. With more values, ChangePlugin is where the array starts,
                    // and the reader is seeked there.
                    if (offsets.Length == 1)
                    {
                        offsets[0] = tileOffsets.ChangePlugin;
                    }
                    else
                    {
                        this._tiffReader.AttachStore.Seek(tileOffsets.ChangePlugin, SeekOrigin.Begin);
                        for (int i = 0; i < offsets.Length; i++)
                        {
                            // BuildConfig picks the reader call for each item: ChangePlugin() for
                            // filterCollection, DisableAssistant() otherwise. Each call advances
                            // the stream, so the items must be read in order straight after the
                            // Seek.
                            if (tileOffsets.BuildConfig == ComponentProvider.filterCollection)
                            {
                                offsets[i] = this._tiffReader.ChangePlugin();
                            }
                            else
                            {
                                offsets[i] = this._tiffReader.DisableAssistant();
                            }
                        }
                    }

                    // read byte counts
                    AssistantSet tileByteCounts = this._directories[RegistrySet.parentFilter];
                    if (!this.IsWithinStream(0, tileByteCounts.AttachStore))
                    {
                        return;
                    }

                    uint[] byteCounts = new uint[tileByteCounts.AttachStore];
                    if (byteCounts.Length == 1)
                    {
                        byteCounts[0] = tileByteCounts.ChangePlugin;
                    }
                    else
                    {
                        this._tiffReader.AttachStore.Seek(tileByteCounts.ChangePlugin, SeekOrigin.Begin);
                        for (int i = 0; i < byteCounts.Length; i++)
                        {
                            if (tileByteCounts.BuildConfig == ComponentProvider.filterCollection)
                            {
                                byteCounts[i] = this._tiffReader.ChangePlugin();
                            }
                            else
                            {
                                byteCounts[i] = this._tiffReader.DisableAssistant();
                            }
                        }
                    }

                    // Offsets and counts are paired by index; with unequal lengths no pairs can be
                    // formed, so no tile is read.
                    if (byteCounts.Length != offsets.Length)
                    {
                        return;
                    }

                    for (int i = 0; i < offsets.Length; i++)
                    {
                        // Example: with stream length 1000, offset 900 and count 100 passes, while
                        // count 101 fails and stops reading the remaining tiles.
                        if (!this.IsWithinStream(offsets[i], byteCounts[i]))
                        {
                            return;
                        }

                        byte[] tileData = new byte[byteCounts[i]];
                        this._tiffReader.AttachStore.Seek(offsets[i], SeekOrigin.Begin);
                        // A short read counts as failure; the partial tile is dropped rather than
                        // padded.
                        int bytesRead = this._tiffReader.AttachStore.Read(tileData, 0, tileData.Length);
                        if (bytesRead != tileData.Length)
                        {
                            return;
                        }

                        this._tilesData.Add(tileData);
                    }
                }
            }
        }

        /// <summary>
        /// Fills _strips and _stripByteCounts the same way ReadTileData reads its arrays. On any
        /// failure it sets _strips to null, which is the only failure signal callers check. It
        /// seeks the stream again each time, so it can be repeated, as the image delegate does on
        /// every run.
        /// </summary>
        private void ReadStripOffsets()
        {
            if (this._directories.ContainsKey(RegistrySet.parentPropStore))
            {
                if (this._directories.ContainsKey(RegistrySet.currentContainer))
                {
                    // read strip offsets
                    AssistantSet stripOffsets = this._directories[RegistrySet.parentPropStore];
                    if (!this.IsWithinStream(0, stripOffsets.AttachStore))
                    {
                        this._strips = null;
                        return;
                    }

                    this._strips = new uint[stripOffsets.AttachStore];
                    // A single offset is held inline in the entry; otherwise the array is read
                    // from the position in ChangePlugin.
                    if (this._strips.Length == 1)
                    {
                        this._strips[0] = stripOffsets.ChangePlugin;
                    }
                    else
                    {
                        this._tiffReader.AttachStore.Seek(stripOffsets.ChangePlugin, SeekOrigin.Begin);
                        for (int i = 0; i < this._strips.Length; i++)
                        {
                            if (stripOffsets.BuildConfig == ComponentProvider.filterCollection)
                            {
                                this._strips[i] = this._tiffReader.ChangePlugin();
                            }
                            else
                            {
                                this._strips[i] = this._tiffReader.DisableAssistant();
                            }
                        }
                    }

                    // read strip byte counts
                    AssistantSet stripByteCounts = this._directories[RegistrySet.currentContainer];
                    if (!this.IsWithinStream(0, stripByteCounts.AttachStore))
                    {
                        // Failure is signalled through _strips even though the counts are what
                        // failed, so callers need to test only one field.
                        this._strips = null;
                        return;
                    }

                    this._stripByteCounts = new uint[stripByteCounts.AttachStore];
                    if (this._stripByteCounts.Length == 1)
                    {
                        this._stripByteCounts[0] = stripByteCounts.ChangePlugin;
                    }
                    else
                    {
                        this._tiffReader.AttachStore.Seek(stripByteCounts.ChangePlugin, SeekOrigin.Begin);
                        for (int i = 0; i < this._stripByteCounts.Length; i++)
                        {
                            if (stripByteCounts.BuildConfig == ComponentProvider.filterCollection)
                            {
                                this._stripByteCounts[i] = this._tiffReader.ChangePlugin();
                            }
                            else
                            {
                                this._stripByteCounts[i] = this._tiffReader.DisableAssistant();
                            }
                        }
                    }

                    // _stripByteCounts keeps its values here; nulling _strips is what stops a
                    // mismatched pair from being indexed together.
                    if (this._stripByteCounts.Length != this._strips.Length)
                    {
                        this._strips = null;
                    }
                }
            }
        }

        /// <summary>
        /// Example: strips at offsets 8 and 5008 with counts 5000 and 3000 add two arrays of 5000
        /// and 3000 bytes to _stripsData. Reading stops at the first strip that is out of range or
        /// short, and earlier strips are kept.
        /// </summary>
        private void ReadStripData()
        {
            this.ReadStripOffsets();
            if (this._strips != null)
            {
                for (int i = 0; i < this._strips.Length; i++)
                {
                    if (!this.IsWithinStream(this._strips[i], this._stripByteCounts[i]))
                    {
                        return;
                    }

                    byte[] binData = new byte[this._stripByteCounts[i]];
                    this._tiffReader.AttachStore.Seek(this._strips[i], SeekOrigin.Begin);
                    int bytesRead = this._tiffReader.AttachStore.Read(binData, 0, binData.Length);
                    if (bytesRead != binData.Length)
                    {
                        return;
                    }

                    this._stripsData.Add(binData);
                }
            }
        }

        /// <summary>
        /// Checks that the range starting at offset and running for size bytes lies inside the
        /// stream. Comparing size with length minus offset, instead of adding the two, avoids
        /// overflow. For length 1000: (900, 100) is true, (900, 101) false, (1001, 0) false. The
        /// Read methods also call it with offset 0 just to bound a raw count.
        /// </summary>
        private bool IsWithinStream(long offset, long size)
        {
            long streamLength = this._tiffReader.AttachStore.Length;
            return offset >= 0 && size >= 0 && offset <= streamLength && size <= streamLength - offset;
        }

        /// <summary>
        /// The three sequential passes read all red values, then all green, then all blue, 16 bits
        /// each, and interleave them into RGB triplets. The entry count is the total number of
        /// values, so colorCount is a third of it; for example, 768 values give 256 colors and a
        /// 768-byte _colorMap.
        /// </summary>
        internal void ReadColorMap()
        {
            if (this._directories.ContainsKey(RegistrySet.parentKeywords))
            {
                AssistantSet directory = this._directories[RegistrySet.parentKeywords];
                if (!this.IsWithinStream(0, directory.AttachStore))
                {
                    return;
                }

                this._colorMap = new byte[directory.AttachStore];
                int colorCount = directory.AttachStore / 3;
                this._tiffReader.AttachStore.Seek(directory.ChangePlugin, SeekOrigin.Begin);
                for (int i = 0; i < colorCount; i++)
                {
                    ushort red = (ushort)this._tiffReader.AttachAddin();
                    // Scales 0..65535 to 0..255 with rounding: 65535 gives 255.5, truncated to
                    // 255; 32768 gives about 127.5 plus 0.5, so 128; 0 gives 0.5, so 0.
                    this._colorMap[3 * i] = (byte)(255 * red / 65535.0 + 0.5);
                }

                for (int i = 0; i < colorCount; i++)
                {
                    ushort green = (ushort)this._tiffReader.AttachAddin();
                    this._colorMap[3 * i + 1] = (byte)(255 * green / 65535.0 + 0.5);
                }

                for (int i = 0; i < colorCount; i++)
                {
                    ushort blue = (ushort)this._tiffReader.AttachAddin();
                    this._colorMap[3 * i + 2] = (byte)(255 * blue / 65535.0 + 0.5);
                }
            }
        }

        /// <summary>
        /// A count of 1 takes the inline value and skips the bounds check. Any larger count, for
        /// example three items for 8,8,8, is read from the offset in ChangePlugin. Here the
        /// selector runs the other way from the offset readers: manager picks DisableAssistant(),
        /// anything else ChangePlugin().
        /// </summary>
        internal void ReadBitsPerSample()
        {
            if (this._directories.ContainsKey(RegistrySet.nameList))
            {
                AssistantSet directory = this._directories[RegistrySet.nameList];
                if (directory.AttachStore == 1)
                {
                    this._bitsPerSample = new uint[1];
                    this._bitsPerSample[0] = directory.ChangePlugin;
                    return;
                }

                if (!this.IsWithinStream(0, directory.AttachStore))
                {
                    return;
                }

                this._tiffReader.AttachStore.Seek(directory.ChangePlugin, SeekOrigin.Begin);
                this._bitsPerSample = new uint[directory.AttachStore];
                for (int i = 0; i < directory.AttachStore; i++)
                {
                    if (directory.BuildConfig == ComponentProvider.manager)
                    {
                        this._bitsPerSample[i] = this._tiffReader.DisableAssistant();
                    }
                    else
                    {
                        this._bitsPerSample[i] = this._tiffReader.ChangePlugin();
                    }
                }
            }
        }

        /// <summary>
        /// Same reading rules as ReadBitsPerSample, using the messageMap entry. The values are
        /// stored, but only non-null is acted on here; without this entry, every path keeps
        /// three-byte or single-channel data and adds no SMask.
        /// </summary>
        internal void ReadSampleFormat()
        {
            if (this._directories.ContainsKey(RegistrySet.messageMap))
            {
                AssistantSet directory = this._directories[RegistrySet.messageMap];
                if (directory.AttachStore == 1)
                {
                    this._sampleFormat = new uint[1];
                    this._sampleFormat[0] = directory.ChangePlugin;
                    return;
                }

                if (!this.IsWithinStream(0, directory.AttachStore))
                {
                    return;
                }

                this._tiffReader.AttachStore.Seek(directory.ChangePlugin, SeekOrigin.Begin);
                this._sampleFormat = new uint[directory.AttachStore];
                for (int i = 0; i < directory.AttachStore; i++)
                {
                    if (directory.BuildConfig == ComponentProvider.manager)
                    {
                        this._sampleFormat[i] = this._tiffReader.DisableAssistant();
                    }
                    else
                    {
                        this._sampleFormat[i] = this._tiffReader.ChangePlugin();
                    }
                }
            }
        }

        /// <summary>
        /// Loads the three controlling entries into fields before calling ImageDictionary, because
        /// the delegates it registers read _colorSpace and _compression later. If the
        /// generatorAvailable entry is absent, it throws TiffDecodeException. wrapperPosition
        /// defaults to address and lastColor to 1. Values of _compression not listed in the switch
        /// leave ColorSpace unset.
        /// </summary>
        internal PdfCosStream ReadImage(bool hideToolItems)
        {
            AssistantSet tiffProp = null;
            this._compression = PackageProvider.address;
            if(!this._directories.ContainsKey(RegistrySet.generatorAvailable))
            {
                throw new TiffDecodeException(QueueLoader.UncheckClient(287867));
            }

            tiffProp = this._directories[RegistrySet.generatorAvailable];
            this._compression = (PackageProvider)tiffProp.ChangePlugin;
            this._colorSpace = ToolboxProvider.address;
            if(this._directories.ContainsKey(RegistrySet.wrapperPosition))
            {
                tiffProp = this._directories[RegistrySet.wrapperPosition];
                this._colorSpace = (ToolboxProvider)tiffProp.ChangePlugin;
            }

            this._bitsPerPixel = 1;
            if(this._directories.ContainsKey(RegistrySet.lastColor))
            {
                tiffProp = this._directories[RegistrySet.lastColor];
                this._bitsPerPixel = (int)tiffProp.ChangePlugin;
            }

            PdfCosStream imageDict = this.ImageDictionary(this._colorSpace, this._bitsPerPixel, this._compression, hideToolItems);
            // Gray for address and manager, RGB for filterCollection, palette for rootCaption,
            // CMYK for wrapperPosition.
            switch(this._compression)
            {
                case PackageProvider.address:
                case PackageProvider.manager:
                    imageDict[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case PackageProvider.filterCollection:
                    imageDict[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case PackageProvider.rootCaption:
                {
                    // Without a palette, the rootCaption case falls back to DeviceGray.
                    if(this._colorMap != null)
                    {
                        PdfCosStream cosStream = new PdfCosStream();
                        cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
                        cosStream.InternalStream = EmulatorContext.AttachStore(new MemoryStream(this._colorMap));
                        PdfCosArray cosArray = new PdfCosArray();
                        cosArray.Add(PdfNames.Indexed);
                        cosArray.Add(PdfNames.DeviceRGB);
                        // The Indexed array is [/Indexed /DeviceRGB hival lookup], where hival is
                        // the highest index: a 768-byte map gives 768 / 3 - 1 = 255.
                        cosArray.Add(new PdfCosNumber((double)(this._colorMap.Length / 3 - 1)));
                        cosArray.Add(cosStream);
                        imageDict[PdfNames.ColorSpace] = cosArray;
                    }
                    else
                    {
                        imageDict[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    }
                    break;
                }
                case PackageProvider.wrapperPosition:
                    imageDict[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
                    break;
            }

            return imageDict;
        }

        /// <summary>
        /// Builds the image stream: size and BitsPerComponent first, then one branch per
        /// photometricInterpretation. In normal mode each branch decodes _stripsData into
        /// blockStream and sets InternalStream; in backup mode it sets only Filter and DecodeParms,
        /// because GetImageStreamFromStripsDataDelegate supplies the data later. Alpha bytes
        /// collected in FaxDecodeStream become an SMask at the end.
        /// </summary>
        private PdfCosStream ImageDictionary(ToolboxProvider photometricInterpretation, int 
            bitsPerPixel, PackageProvider compression, bool hideAnnotation)
        {
            PdfCosStream imageDict = null;

            if( !this._backup )
            {
                imageDict = new PdfCosStream();
            }
            else
            {
                // The StreamService wraps the source stream, and its flag is true only when there
                // is no sample format and hideAnnotation is set; the delegate subscribed to
                // previousId supplies its data.
                StreamService pdfInternalStream = new StreamService(this._tiffReader.AttachStore, this._sampleFormat == null && hideAnnotation);
                pdfInternalStream.previousId += new ActivitySettings(this.GetImageStreamFromStripsDataDelegate);
                imageDict = pdfInternalStream;
            }
            imageDict[PdfNames.Subtype] = PdfNames.Image;
            imageDict[PdfNames.Width] = new PdfCosNumber((double)this.ImageWidth);
            imageDict[PdfNames.Height] = new PdfCosNumber((double)this.ImageLength);
            // Only the first sample's depth is written. Without a BitsPerSample entry, only
            // filterCollection and rootCaption are accepted, as 1-bit; any other value throws.
            if(this._bitsPerSample != null)
            {
                imageDict[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this._bitsPerSample[0]);
            }
            else
            {
                ToolboxProvider toolboxProvider = photometricInterpretation;
                switch(toolboxProvider)
                {
                    case ToolboxProvider.filterCollection:
                    case ToolboxProvider.rootCaption:
                        imageDict[PdfNames.BitsPerComponent] = new PdfCosNumber(1.0);
                        break;
                    default:
                        throw new TiffDecodeException(QueueLoader.UncheckClient(287946));
                }
            }

            PdfBlockStream FaxDecodeStream = null;
            // Created only when there is a sample format; ProcessFloatingPointData appends one
            // alpha byte per pixel to it, and the SMask test below checks its length.
            if(this._sampleFormat != null)
            {
                FaxDecodeStream = new PdfBlockStream();
            }

            PdfBlockStream blockStream = new PdfBlockStream();
            ToolboxProvider toolboxProvider2 = photometricInterpretation;
            switch(toolboxProvider2)
            {
                // Strips are concatenated as they are, or with alpha split off strip by strip, and
                // the result is handed to EmulatorContext.AttachStore under FlateDecode.
                case ToolboxProvider.address:
                    if( !this._backup )
                    {
                        if(this._sampleFormat != null)
                        {
                            for(int j = 0; j < this._stripsData.Count; j++)
                            {
                                PdfBlockStream stripStream = this.ProcessFloatingPointData( new MemoryStream(this._stripsData[j]), compression, FaxDecodeStream);
                                stripStream.WriteTo(blockStream);
                            }
                        }
                        else
                        {
                            for( int j = 0; j < this._stripsData.Count; j++ )
                            {
                                blockStream.Write( this._stripsData[j], 0, this._stripsData[j].Length );
                            }

                        }
                        blockStream.Position = 0;
                        imageDict.InternalStream = EmulatorContext.AttachStore( blockStream );
                    }
                    imageDict[PdfNames.Filter] = PdfNames.FlateDecode;
                    break;
                // Each strip first goes through EmulatorContext.ChangePlugin, and the alpha split
                // then runs on that output rather than on the raw bytes.
                case ToolboxProvider.captionCache:
                case ToolboxProvider.idPosition:
                    if( !this._backup )
                    {
                        for(int j = 0; j < this._stripsData.Count; j++)
                        {
                            PdfBlockStream stripStream = EmulatorContext.ChangePlugin( new MemoryStream(this._stripsData[j]) );
                            if(this._sampleFormat != null)
                            {
                                stripStream = this.ProcessFloatingPointData( stripStream, compression, FaxDecodeStream );
                            }

                            stripStream.WriteTo( blockStream );
                        }

                        blockStream.Position = 0;
                        imageDict.InternalStream = EmulatorContext.AttachStore( blockStream );
                    }

                    imageDict[PdfNames.Filter] = PdfNames.FlateDecode;
                    break;
                // Strips are decoded one at a time with PackageList, which AttachStore(null,
                // false) resets before each strip so that no state carries from one strip into the
                // next.
                case ToolboxProvider.nameList:
                    if( !this._backup )
                    {
                        PdfCosDictionary decodeParms = new PdfCosDictionary();
                        // Colors is the number of samples per pixel and Columns the width, which
                        // the predictor needs to find each byte's left neighbour; Predictor 2 is
                        // TIFF horizontal differencing.
                        decodeParms[PdfNames.Colors] = new PdfCosNumber((double)this._bitsPerSample.Length);
                        decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this._bitsPerSample[0]);
                        decodeParms[PdfNames.Columns] = imageDict[PdfNames.Width];
                        decodeParms[PdfNames.Predictor] = new PdfCosNumber(2.0);
                        PackageList lzwDecoder = new PackageList(null);
                        for(int j = 0; j < this._stripsData.Count; j++)
                        {
                            lzwDecoder.AttachStore(null, false);
                            PdfBlockStream stripStream = lzwDecoder.AttachControl(new MemoryStream(this._stripsData[j]));
                            // The differencing is undone only when the lastColor value is 2; the
                            // result goes into a fresh stream that replaces stripStream.
                            if(bitsPerPixel == 2)
                            {
                                PdfBlockStream predictedStream = new PdfBlockStream();
                                EmulatorContext.EditDomain(stripStream, decodeParms, predictedStream);
                                stripStream = predictedStream;
                            }

                            if(this._sampleFormat != null)
                            {
                                stripStream = this.ProcessFloatingPointData( stripStream, compression, FaxDecodeStream );
                            }

                            stripStream.WriteTo( blockStream );
                        }

                        blockStream.Position = 0;
                        imageDict.InternalStream = EmulatorContext.AttachStore( blockStream );
                    }

                    imageDict[PdfNames.Filter] = PdfNames.FlateDecode;
                    break;
                // The three fax-coded cases share one path: every strip is decoded to raw bits,
                // then the whole image is re-encoded with CcittEncoder, so the output has one
                // coding whatever the source used.
                case ToolboxProvider.manager:
                case ToolboxProvider.filterCollection:
                case ToolboxProvider.rootCaption:
                    PdfCosDictionary filterDictionary = new PdfCosDictionary();
                    filterDictionary[PdfNames.Columns] = new PdfCosNumber( (double)this.ImageWidth );

                    int k;
                    // K follows the PDF CCITTFaxDecode rule: 0 is one-dimensional Group 3, a
                    // positive value is mixed Group 3, and a negative value is Group 4. Here
                    // filterCollection gives 0, manager 1, and rootCaption -1.
                    switch( photometricInterpretation )
                    {
                        case ToolboxProvider.filterCollection:
                            k = 0;
                            break;
                        case ToolboxProvider.manager:
                            k = 1;
                            break;
                        default:
                            k =  - 1;
                            break;
                    }
                    filterDictionary[PdfNames.K] = new PdfCosNumber( (double)k );

                    // BlackIs1 is set for compression address, the same value for which ReadImage
                    // chooses DeviceGray.
                    if( compression == PackageProvider.address )
                    {
                        filterDictionary[PdfNames.BlackIs1] = new PdfCosBoolean( true );
                    }

                    if(!this._backup)
                    {
                        // rootCaption strips all go to ActivatorInfo at once, with rowsPerStrip (0
                        // when firstTimer is absent) and fillOrder (default 1), instead of through
                        // the per-strip fax decoder.
                        if(photometricInterpretation == ToolboxProvider.rootCaption)
                        {
                            int rowsPerStrip = 0;
                            int fillOrder = 1;
                            if(this._directories.ContainsKey(RegistrySet.firstTimer))
                            {
                                rowsPerStrip = (int)this._directories[RegistrySet.firstTimer].ChangePlugin;
                            }

                            if(this._directories.ContainsKey(RegistrySet.optionsCache))
                            {
                                fillOrder = (int)this._directories[RegistrySet.optionsCache].ChangePlugin;
                            }

                            ActivatorInfo ccittDecoder = new ActivatorInfo(photometricInterpretation, this.ImageWidth, this.ImageLength, rowsPerStrip, this._stripsData, fillOrder);
                            blockStream = ccittDecoder.AttachAction();
                        }
                        else
                        {
                            // For the other two cases, Rows comes from firstTimer so DriveOptions
                            // knows each strip's height. It is nulled after the loop so it does
                            // not reach the DecodeParms written below.
                            if(this._directories.ContainsKey(RegistrySet.firstTimer))
                            {
                                filterDictionary[PdfNames.Rows] = new PdfCosNumber((double)this._directories[RegistrySet.firstTimer].ChangePlugin);
                            }

                            DriveOptions faxDecoder = new DriveOptions(filterDictionary);
                            for(int j = 0; j < this._stripsData.Count; j++)
                            {
                                PdfBlockStream stripStream = new PdfBlockStream();
                                // Each strip decodes into its own stream and is appended, then
                                // ProcessContext runs before the next strip.
                                faxDecoder.AllocateContext(new MemoryStream(this._stripsData[j]), stripStream);
                                stripStream.WriteTo(blockStream);
                                faxDecoder.ProcessContext();
                            }

                            filterDictionary[PdfNames.Rows] = null;
                        }

                        blockStream.Position = 0;
                        // blockStream is rewound after writing so CcittEncoder gets the decoded
                        // bits from the start.
                        CcittEncoder ccittEncoder = new CcittEncoder(this.ImageWidth, this.ImageLength, blockStream);
                        imageDict.InternalStream = ccittEncoder.Encode();
                    }

                    // The DecodeParms written always describe the re-encoded form: K -1 and
                    // BlackIs1 false overwrite the values used for decoding, in both modes.
                    imageDict[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                    filterDictionary[PdfNames.K] = new PdfCosNumber(-1.0);
                    filterDictionary[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                    imageDict[PdfNames.DecodeParms] = filterDictionary;
                    break;
                // These two cases set neither data nor a filter.
                case ToolboxProvider.wrapperPosition:
                case ToolboxProvider.generatorAvailable:
                    break;
            }

            // && binds tighter than ||, so an SMask is added in two cases: in normal mode when
            // alpha bytes were collected and kept, or in backup mode whenever _sampleFormat is
            // set, since no alpha has been read yet to test.
            if(FaxDecodeStream != null && FaxDecodeStream.Length > 0L || this._backup && this._sampleFormat != null)
            {
                PdfCosStream alphaChannel = null;
                if( this._backup )
                {
                    // In backup mode the mask's data comes later from
                    // GetAlphaStreamFromStripsDataDelegate, with hideAnnotation alone as the flag.
                    StreamService encryptedStream = new StreamService(this._tiffReader.AttachStore, hideAnnotation);
                    encryptedStream.previousId += new ActivitySettings(this.GetAlphaStreamFromStripsDataDelegate);
                    alphaChannel = encryptedStream;
                }
                else
                {
                    alphaChannel = new PdfCosStream();
                }

                alphaChannel[PdfNames.Width] = new PdfCosNumber((double)this.ImageWidth);
                alphaChannel[PdfNames.Height] = new PdfCosNumber((double)this.ImageLength);
                // The mask holds one 8-bit gray sample per pixel at the image's size, matching the
                // one byte per pixel that the alpha code emits.
                alphaChannel[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
                alphaChannel[PdfNames.Subtype] = PdfNames.Image;
                alphaChannel[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                alphaChannel[PdfNames.Filter] = PdfNames.FlateDecode;
                if( !this._backup )
                {
                    alphaChannel.InternalStream = EmulatorContext.AttachStore( FaxDecodeStream );
                }

                imageDict[PdfNames.SMask] = alphaChannel;
            }
            return imageDict;
        }

        /// <summary>
        /// Splits interleaved pixels row by row: the first three bytes of each pixel go to the
        /// returned stream and the fourth to utilityStream. Example: width 2 with four samples
        /// reads 8-byte rows R G B A R G B A, writes 6 bytes to the result and 2 to utilityStream.
        /// Row sizes are set only for compression filterCollection; otherwise both buffers are
        /// empty, the first Read returns 0, and an empty stream is returned.
        /// </summary>
        private PdfBlockStream ProcessFloatingPointData(Stream stripStream, PackageProvider compression, Stream utilityStream)
        {
            PdfBlockStream result = new PdfBlockStream();

            int originalSampleLength = 0;
            int processedSampleLength = 0;
            int pixelsPerRow = this.ImageWidth;
            bool isTransparent = false;
            // The length on entry shows whether earlier strips already wrote alpha; the check
            // below uses it to decide whether the stream may be emptied.
            long alphaStart = utilityStream.Length;
            if( compression == PackageProvider.filterCollection )
            {
                originalSampleLength = this._bitsPerSample.Length * pixelsPerRow;
                processedSampleLength = 3 * pixelsPerRow;
            }

            byte[] rowBytes = new byte[originalSampleLength];
            byte[] processedBytes = new byte[processedSampleLength];
            while( stripStream.Read( rowBytes, 0, rowBytes.Length ) > 0 )
            {
                // process RGBA values
                for( int i = 0; i < pixelsPerRow; i++ )
                {
                    // Copies three bytes per pixel, stepping through the source row by the sample
                    // count.
                    Array.Copy( rowBytes, i * this._bitsPerSample.Length, processedBytes, 3 * i, 3 );
                }

                if(utilityStream != null)
                {
                    for(int i = 0; i < pixelsPerRow; i++)
                    {
                        utilityStream.WriteByte(rowBytes[4 * i + 3]);
                        if(rowBytes[4 * i + 3] != 255)
                        {
                            isTransparent = true;
                        }
                    }
                }

                result.Write(processedBytes, 0, processedBytes.Length);
            }

            // If no alpha byte differed from 255 and this call was the first to write, the stream
            // is truncated to empty, so the length test in ImageDictionary adds no SMask for a
            // fully opaque first strip.
            if(!isTransparent && alphaStart == 0L)
            {
                utilityStream.SetLength( 0 );
            }

            return result;
        }

        /// <summary>
        /// Runs through StreamService.previousId in backup mode. It reads the strip offsets again,
        /// then reads each strip from outputStream in chunks through PartitionConverter, decodes or
        /// drops alpha as its branch requires, re-encodes through tiffEncoder into blockData, and
        /// hands each encoded piece to encryptor.EditDomain. BatchBuildBookmark is called once with
        /// the offset before any data, and ViewDrive once at the end.
        /// </summary>
        private void GetImageStreamFromStripsDataDelegate(Stream outputStream, SolutionScope encryptor, long offset)
        {
            this.ReadStripOffsets();

            if( this._strips == null )
            {
                return;
            }

            // Buffers of 1 MiB for reading and scratch. blockData is a fixed 5 MiB array, and a
            // MemoryStream over a fixed array cannot grow, so its position is reset before every
            // JoinRegistry and each encoded piece must fit within that size.
            byte[] buffer1 = new byte[1048576];
            byte[] buffer2 = new byte[1048576];

            byte[] blockData = new byte[5242880];
            MemoryStream blockOutput = new MemoryStream(blockData);
            ToolboxSerializer tiffEncoder = new ToolboxSerializer(blockOutput, ComponentInvoker.address, ImageOptions.idPosition);
            int bytesRead = 0;
            int count1 = 0;
            byte[] data = null;
            long length = 0L;

            switch (this._colorSpace)
            {
                case ToolboxProvider.address:
                {
                    encryptor.EditDomain.BatchBuildBookmark((int)offset, 0);
                    for (int i = 0; i < this._strips.Length; i++)
                    {
                        outputStream.Seek(this._strips[i], SeekOrigin.Begin);
                        // PartitionConverter is given this strip's byte count, and the loop reads
                        // from it until Read returns 0.
                        PartitionConverter partitionConverter = new PartitionConverter(outputStream, this._stripByteCounts[i]);
                        bytesRead = partitionConverter.Read(buffer1, 0, buffer1.Length);
                        while (bytesRead > 0)
                        {
                            if (this._sampleFormat != null)
                            {
                                count1 = 0;
                                // Drops every fourth byte: 8 input bytes R G B A R G B A become 6
                                // bytes in buffer2.
                                for (int count2 = 0; count2 < bytesRead; count2 += 4)
                                {
                                    buffer2[count1++] = buffer1[count2];
                                    buffer2[count1++] = buffer1[count2 + 1];
                                    buffer2[count1++] = buffer1[count2 + 2];
                                }
                                blockOutput.Position = 0;
                                tiffEncoder.JoinRegistry(buffer2, 0, count1);
                                // Only the bytes produced by this JoinRegistry call, up to
                                // blockOutput.Position, are passed on to encryptor.AttachStore.
                                encryptor.EditDomain.UnregisterMemory(blockData, 0, (int)blockOutput.Position, encryptor.AttachStore);
                            }
                            else
                            {
                                blockOutput.Position = 0;
                                tiffEncoder.JoinRegistry(buffer1, 0, bytesRead);
                                encryptor.EditDomain.UnregisterMemory(blockData, 0, (int)blockOutput.Position, encryptor.AttachStore);
                            }

                            bytesRead = partitionConverter.Read(buffer1, 0, buffer1.Length);
                        }
                    }
                    blockOutput.Position = 0;
                    // JoinDrive and InsertConfig on tiffEncoder run after all strips, and the
                    // final UnregisterMemory passes on whatever they produced before ViewDrive
                    // closes the output.
                    tiffEncoder.JoinDrive();
                    tiffEncoder.InsertConfig();
                    encryptor.EditDomain.UnregisterMemory(blockData, 0, (int)blockOutput.Position, encryptor.AttachStore);
                    encryptor.EditDomain.ViewDrive(encryptor.AttachStore);
                    break;
                }
                case ToolboxProvider.captionCache:
                case ToolboxProvider.idPosition:
                {
                    // Here each chunk first goes through bitStripEncoder into an 8 MiB
                    // PdfMemoryStream; its Buffer up to Position holds the bytes produced, which
                    // then pass through tiffEncoder as in the address case.
                    PdfMemoryStream utilityStream = new PdfMemoryStream(8388608);
                    ToolboxSerializer bitStripEncoder = new ToolboxSerializer(utilityStream, ComponentInvoker.manager, ImageOptions.idPosition);
                    encryptor.EditDomain.BatchBuildBookmark((int)offset, 0);
                    for (int i3 = 0; i3 < this._strips.Length; i3++)
                    {
                        outputStream.Seek(this._strips[i3], SeekOrigin.Begin);
                        PartitionConverter bitPartitionStream = new PartitionConverter(outputStream, this._stripByteCounts[i3]);
                        bytesRead = bitPartitionStream.Read(buffer1, 0, buffer1.Length);
                        while (bytesRead > 0)
                        {
                            utilityStream.Position = 0;
                            bitStripEncoder.JoinRegistry(buffer1, 0, bytesRead);
                            data = utilityStream.Buffer;
                            length = utilityStream.Position;
                            if (this._sampleFormat != null)
                            {
                                count1 = 0;
                                // The produced length need not be a multiple of 4, so the second
                                // and third bytes of a group are copied only when they exist: a
                                // length of 6 gives 3 + 2 = 5 bytes.
                                for (int count2 = 0; count2 < length; count2 += 4)
                                {
                                    buffer2[count1++] = data[count2];
                                    if (count2 + 1 < length)
                                    {
                                        buffer2[count1++] = data[count2 + 1];
                                    }
                                    if (count2 + 2 < length)
                                    {
                                        buffer2[count1++] = data[count2 + 2];
                                    }
                                }
                                blockOutput.Position = 0;
                                tiffEncoder.JoinRegistry(buffer2, 0, count1);
                                encryptor.EditDomain.UnregisterMemory(blockData, 0, (int)blockOutput.Position, encryptor.AttachStore);
                            }
                            else
                            {
                                blockOutput.Position = 0;
                                tiffEncoder.JoinRegistry(data, 0, (int)length);
                                encryptor.EditDomain.UnregisterMemory(blockData, 0, (int)blockOutput.Position, encryptor.AttachStore);
                            }
                            bytesRead = bitPartitionStream.Read(buffer1, 0, buffer1.Length);
                        }
                        // After each strip, bitStripEncoder is closed with JoinDrive and
                        // InsertConfig and its output forwarded the same way, so each strip's
                        // coding is finished before the next strip starts.
                        utilityStream.Position = 0;
                        bitStripEncoder.JoinDrive();
                        bitStripEncoder.InsertConfig();
                        data = utilityStream.Buffer;
                        length = utilityStream.Position;
                        if (length > 0)
                        {
                            if (this._sampleFormat != null)
                            {
                                count1 = 0;
                                for (int count2 = 0; count2 < length; count2 += 4)
                                {
                                    buffer2[count1++] = data[count2];
                                    if (count2 + 1 < length)
                                    {
                                        buffer2[count1++] = data[count2 + 1];
                                    }
                                    if (count2 + 2 < length)
                                    {
                                        buffer2[count1++] = data[count2 + 2];
                                    }
                                }
                                blockOutput.Position = 0;
                                tiffEncoder.JoinRegistry(buffer2, 0, count1);
                                encryptor.EditDomain.UnregisterMemory(blockData, 0, (int)blockOutput.Position, encryptor.AttachStore);
                            }
                            else
                            {
                                blockOutput.Position = 0;
                                tiffEncoder.JoinRegistry(data, 0, (int)length);
                                encryptor.EditDomain.UnregisterMemory(blockData, 0, (int)blockOutput.Position, encryptor.AttachStore);
                            }
                        }
                    }
                    blockOutput.Position = 0;
                    tiffEncoder.JoinDrive();
                    tiffEncoder.InsertConfig();
                    encryptor.EditDomain.UnregisterMemory(blockData, 0, (int)blockOutput.Position, encryptor.AttachStore);
                    encryptor.EditDomain.ViewDrive(encryptor.AttachStore);
                    break;
                }
                // Each strip is decoded by PackageList into an 8 MiB PdfMemoryStream. The
                // differencing is undone when _bitsPerPixel is 2, alpha is dropped when
                // _sampleFormat is set, and the result is re-encoded through tiffEncoder.
                case ToolboxProvider.nameList:
                {
                    MemoryStream bitStream = new MemoryStream(buffer1);
                    PdfMemoryStream blockStream = new PdfMemoryStream(8388608);
                    PackageList decoder = new PackageList(null, true);
                    int[] colorIndexes = new int[4];
                    int num7 = 0;
                    int index = 0;
                    int num8 = 0;
                    // num8 is bytes per pixel: 3 for filterCollection, 4 for wrapperPosition, and
                    // one more for the alpha byte when _sampleFormat is set.
                    switch (this._compression)
                    {
                        case PackageProvider.filterCollection:
                            num8 = 3;
                            break;
                        case PackageProvider.wrapperPosition:
                            num8 = 4;
                            break;
                    }
                    if (this._sampleFormat != null)
                    {
                        ++num8;
                    }
                    int num9 = this.ImageWidth;
                    encryptor.EditDomain.BatchBuildBookmark((int)offset, 0);
                    for (int i4 = 0; i4 < this._strips.Length; i4++)
                    {
                        // Predictor sums, row counter and decoder are reset for each strip, so
                        // each strip's first row starts from zero.
                        colorIndexes[0] = colorIndexes[1] = colorIndexes[2] = colorIndexes[3] = 0;
                        num7 = 0;
                        index = 0;
                        decoder.AttachStore(null, true);
                        decoder.SaveTemplate();
                        outputStream.Seek(this._strips[i4], SeekOrigin.Begin);
                        PartitionConverter stripConverter = new PartitionConverter(outputStream, this._stripByteCounts[i4]);
                        bytesRead = stripConverter.Read(buffer1, 0, buffer1.Length);
                        while (bytesRead > 0)
                        {
                            bitStream.Position = 0;
                            blockStream.Position = 0;
                            decoder.EditDomain();
                            decoder.AttachControl(bitStream, blockStream);
                            data = blockStream.Buffer;
                            length = blockStream.Position;
                            if (this._bitsPerPixel == 2)
                            {
                                // Undoes horizontal differencing: each byte adds the previous byte
                                // of the same channel. With num8 3, bytes 10 20 30 5 5 5 become 10
                                // 20 30 15 25 35. num7 counts bytes within the row and persists
                                // across chunks; after num9 * num8 bytes it wraps to 0 and the
                                // sums clear for the next row.
                                for (int i5 = 0; i5 < length; i5++)
                                {
                                    index = i5 % num8;
                                    data[i5] = (byte)((data[i5] + colorIndexes[index]) % 256);
                                    colorIndexes[index] = data[i5];
                                    num7++;
                                    num7 %= num9 * num8;
                                    if (num7 == 0)
                                    {
                                        colorIndexes[0] = colorIndexes[1] = colorIndexes[2] = colorIndexes[3] = 0;
                                        num7 = 0;
                                        index = 0;
                                    }
                                }
                            }
                            if (this._sampleFormat != null)
                            {
                                count1 = 0;
                                for (int count2 = 0; count2 < length; count2 += 4)
                                {
                                    buffer2[count1++] = data[count2];
                                    if (count2 + 1 < length)
                                    {
                                        buffer2[count1++] = data[count2 + 1];
                                    }
                                    if (count2 + 2 < length)
                                    {
                                        buffer2[count1++] = data[count2 + 2];
                                    }
                                }
                                blockOutput.Position = 0;
                                tiffEncoder.JoinRegistry(buffer2, 0, count1);
                                encryptor.EditDomain.UnregisterMemory(blockData, 0, (int)blockOutput.Position, encryptor.AttachStore);
                            }
                            else
                            {
                                blockOutput.Position = 0;
                                tiffEncoder.JoinRegistry(data, 0, (int)length);
                                encryptor.EditDomain.UnregisterMemory(blockData, 0, (int)blockOutput.Position, encryptor.AttachStore);
                            }

                            bytesRead = stripConverter.Read(buffer1, 0, buffer1.Length);
                        }
                    }
                    blockOutput.Position = 0;
                    tiffEncoder.JoinDrive();
                    tiffEncoder.InsertConfig();
                    encryptor.EditDomain.UnregisterMemory(blockData, 0, (int)blockOutput.Position, encryptor.AttachStore);
                    encryptor.EditDomain.ViewDrive(encryptor.AttachStore);
                    break;
                }
            }
        }

        /// <summary>
        /// Counterpart of the image delegate for the SMask. It walks the strips and uses the
        /// encoder chain the same way, but keeps only the fourth byte of every four, so 8 bytes R G
        /// B A R G B A give 2 bytes. Strip offsets are read only if _strips is still null from
        /// earlier.
        /// </summary>
        private void GetAlphaStreamFromStripsDataDelegate(Stream outputStream, SolutionScope encryptor, long offset)
        {
            if(this._strips == null)
            {
                this.ReadStripOffsets();
            }

            if(this._strips == null)
            {
                return;
            }

            // Smaller buffers than the image delegate: 64 KiB reads and a fixed 90000-byte
            // blockData, which every encoded piece must fit because a MemoryStream over an array
            // cannot grow.
            byte[] buffer1 = new byte[65536];
            byte[] buffer2 = new byte[65536];
            int count1 = 0;

            byte[] blockData = new byte[90000];
            MemoryStream blockOutput = new MemoryStream(blockData);
            ToolboxSerializer tiffEncoder = new ToolboxSerializer(blockOutput, ComponentInvoker.address, ImageOptions.idPosition);
            int bytesRead = 0;
            byte[] data = null;
            long length = 0L;

            switch(this._colorSpace)
            {
                // Raw strip bytes are four-byte pixels here; the fourth byte of each goes to the
                // mask without any decoding step.
                case ToolboxProvider.address:
                {
                    encryptor.EditDomain.BatchBuildBookmark((int)offset, 0);
                    for(int i = 0; i < this._strips.Length; i++)
                    {
                        outputStream.Seek(this._strips[i], SeekOrigin.Begin);
                        PartitionConverter partitionConverter = new PartitionConverter(outputStream, this._stripByteCounts[i]);
                        bytesRead = partitionConverter.Read(buffer1, 0, buffer1.Length);
                        while(bytesRead > 0)
                        {
                            count1 = 0;
                            for(int count2 = 0; count2 < bytesRead; count2 += 4)
                            {
                                buffer2[count1++] = buffer1[count2 + 3];
                            }
                            blockOutput.Position = 0;
                            tiffEncoder.JoinRegistry(buffer2, 0, count1);
                            encryptor.EditDomain.UnregisterMemory(blockData, 0, (int)blockOutput.Position, encryptor.AttachStore);
                            bytesRead = partitionConverter.Read(buffer1, 0, buffer1.Length);
                        }
                    }
                    blockOutput.Position = 0;
                    tiffEncoder.JoinDrive();
                    tiffEncoder.InsertConfig();
                    encryptor.EditDomain.UnregisterMemory(blockData, 0, (int)blockOutput.Position, encryptor.AttachStore);
                    encryptor.EditDomain.ViewDrive(encryptor.AttachStore);
                    break;
                }
                case ToolboxProvider.captionCache:
                case ToolboxProvider.idPosition:
                {
                    PdfMemoryStream bitStream = new PdfMemoryStream(8388608);
                    ToolboxSerializer bitStripEncoder = new ToolboxSerializer(bitStream, ComponentInvoker.manager, ImageOptions.idPosition);
                    encryptor.EditDomain.BatchBuildBookmark((int)offset, 0);
                    for( int i3 = 0; i3 < this._strips.Length; i3++ )
                    {
                        outputStream.Seek( this._strips[ i3 ], SeekOrigin.Begin );
                        PartitionConverter bitStripStream = new PartitionConverter(outputStream, this._stripByteCounts[i3 ] );
                        bytesRead = bitStripStream.Read( buffer1, 0, buffer1.Length );
                        while(bytesRead > 0)
                        {
                            bitStream.Position = 0;
                            bitStripEncoder.JoinRegistry( buffer1, 0, bytesRead );
                            data = bitStream.Buffer;
                            length = bitStream.Position;
                            count1 = 0;
                            for(int count2 = 0; count2 < length; count2 += 4)
                            {
                                // Only whole four-byte groups contribute, so a trailing partial
                                // group yields nothing: a length of 10 gives bytes 3 and 7 only.
                                if(count2 + 3 < length)
                                {
                                    buffer2[count1++] = data[count2 + 3];
                                }
                            }
                            blockOutput.Position = 0;
                            tiffEncoder.JoinRegistry(buffer2, 0, count1);
                            encryptor.EditDomain.UnregisterMemory(blockData, 0, (int)blockOutput.Position, encryptor.AttachStore);
                            bytesRead = bitStripStream.Read(buffer1, 0, buffer1.Length);
                        }
                        bitStream.Position = 0;
                        bitStripEncoder.JoinDrive();
                        bitStripEncoder.InsertConfig();
                        data = bitStream.Buffer;
                        length = bitStream.Position;
                        if(length > 0)
                        {
                            count1 = 0;
                            for(int count2 = 0; count2 < length; count2 += 4)
                            {
                                if(count2 + 3 < length)
                                {
                                    buffer2[count1++] = data[count2 + 3];
                                }
                            }
                            blockOutput.Position = 0;
                            tiffEncoder.JoinRegistry(buffer2, 0, count1);
                            encryptor.EditDomain.UnregisterMemory(blockData, 0, (int)blockOutput.Position, encryptor.AttachStore);
                        }
                    }
                    blockOutput.Position = 0;
                    tiffEncoder.JoinDrive();
                    tiffEncoder.InsertConfig();
                    encryptor.EditDomain.UnregisterMemory(blockData, 0, (int)blockOutput.Position, encryptor.AttachStore);
                    encryptor.EditDomain.ViewDrive(encryptor.AttachStore);
                    break;
                }
                case ToolboxProvider.nameList:
                {
                    MemoryStream strStream = new MemoryStream(buffer1);
                    PdfMemoryStream strBlockStream = new PdfMemoryStream(8388608);
                    PackageList flateDecoder = new PackageList(null, true);
                    int[] colorIndexes = new int[4];
                    int num7 = 0;
                    int index = 0;
                    // Bytes per pixel for the predictor are 3, or 4 when _sampleFormat is set;
                    // unlike the image delegate, this does not depend on _compression.
                    int num8 = 3;
                    if(this._sampleFormat != null)
                    {
                        num8 = 4;
                    }
                    int num9 = this.ImageWidth;
                    encryptor.EditDomain.BatchBuildBookmark((int)offset, 0);
                    for(int i4 = 0; i4 < this._strips.Length; i4++)
                    {
                        colorIndexes[0] = colorIndexes[1] = colorIndexes[2] = colorIndexes[3] = 0;
                        num7 = 0;
                        index = 0;
                        flateDecoder.AttachStore( null, true );
                        flateDecoder.SaveTemplate();
                        outputStream.Seek(this._strips[i4], SeekOrigin.Begin);
                        PartitionConverter strStreamStream = new PartitionConverter(outputStream, this._stripByteCounts[i4]);
                        bytesRead = strStreamStream.Read(buffer1, 0, buffer1.Length);
                        while(bytesRead > 0)
                        {
                            strStream.Position = 0;
                            strBlockStream.Position = 0;
                            flateDecoder.AttachControl(strStream, strBlockStream);
                            data = strBlockStream.Buffer;
                            length = strBlockStream.Position;
                            if( this._bitsPerPixel == 2 )
                            {
                                for( int i5 = 0; i5 < length; i5++ )
                                {
                                    index = i5 % num8;
                                    data[i5] = (byte)((data[i5] + colorIndexes[index]) % 256);
                                    colorIndexes[index] = data[i5];
                                    num7++;
                                    num7 %= num9 * num8;
                                    if( num7 == 0 )
                                    {
                                        colorIndexes[0] = colorIndexes[1] = colorIndexes[2] = colorIndexes[3] = 0;
                                        num7 = 0;
                                        index = 0;
                                    }
                                }
                            }
                            // After the predictor is undone, the fourth byte of each whole group
                            // is the alpha value kept for the mask.
                            count1 = 0;
                            for(int count2 = 0; count2 < length; count2 += 4)
                            {
                                if(count2 + 3 < length)
                                {
                                    buffer2[count1++] = data[count2 + 3];
                                }
                            }
                            blockOutput.Position = 0;
                            tiffEncoder.JoinRegistry(buffer2, 0, count1);
                            encryptor.EditDomain.UnregisterMemory(blockData, 0, (int)blockOutput.Position, encryptor.AttachStore);
                            bytesRead = strStreamStream.Read(buffer1, 0, buffer1.Length);
                        }
                    }
                    blockOutput.Position = 0;
                    tiffEncoder.JoinDrive();
                    tiffEncoder.InsertConfig();
                    encryptor.EditDomain.UnregisterMemory(blockData, 0, (int)blockOutput.Position, encryptor.AttachStore);
                    encryptor.EditDomain.ViewDrive(encryptor.AttachStore);
                    break;
                }
            }
        }
    }
}
