/*
 * Turns TIFF directory entries, kept in variableID under TemplateType keys, into a PdfCosStream
 * image with size, bit depth, filter, decode parameters, color space and an optional SMask.
 * Callers fill the dictionary through UnregisterActivator and load bit depths, extra samples and
 * the palette with DetachPlugin, SearchCondition and NavigateReference. They then call
 * UncheckGroup, which reads compression, predictor and color kind and hands off to ClearProject.
 * When uriInitialized is false, the strips must already sit in categoryHandle, loaded by
 * IncreaseCommand, and are re-encoded at once. Otherwise RegistryCollection events run
 * IncreaseProcess and EnableBuilder, which read strips straight from the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Imaging.Tiff;
using MivaFen.Core;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Wpf
{
    /// <summary>
    /// This class is used to compose a PDF image object based on TIFF image file data.
    /// </summary>
    internal class Deployment
    {
        /// <summary>
        /// Copied from the constructor's disposeStream argument but read everywhere as the mode
        /// switch. When true, ClearProject returns a RegistryCollection wired to IncreaseProcess
        /// and EnableBuilder and leaves pixel data unread. When false, the strips already in
        /// categoryHandle are decoded and stored immediately.
        /// </summary>
        private bool uriInitialized;
        /// <summary>
        /// Compression read by UncheckGroup from the TemplateType.variableID entry, Uncompressed
        /// when that entry is absent. IncreaseProcess and EnableBuilder switch on it, so
        /// UncheckGroup must have run before a RegistryCollection raises its event.
        /// </summary>
        private TiffCompression generatorDisposed;
        /// <summary>
        /// Color kind set by UncheckGroup from the required TemplateType.addressToken entry. It
        /// picks the PDF ColorSpace, the byte split per pixel in DisconnectStub, the LZW pixel size
        /// and the BlackIs1 flag for fax data.
        /// </summary>
        private ConfigSet childVersion;
        /// <summary>
        /// Predictor from the TemplateType.idHeader entry, 1 when absent. Only the value 2 changes
        /// behaviour: it turns on the running-sum reversal of horizontal differencing in the LZW
        /// paths.
        /// </summary>
        private int previousCaption;
        /// <summary>
        /// Source reader. Its QuoteEmulator stream is seeked and read for multi-value entries and
        /// strip bytes, and SelectDatabase and DisposeMemory each read one value at the current
        /// position, advancing it.
        /// </summary>
        private ConfigInvoker activeSession;
        /// <summary>
        /// Directory entries keyed by TemplateType. Each ProjectManager gives a count (AddPackage),
        /// an inline value or a stream offset (QuoteEmulator), a value kind (PublishPartition) and,
        /// for resolutions, ClearView.
        /// </summary>
        private Dictionary<TemplateType, ProjectManager> variableID;
        /// <summary>
        /// Strip start offsets built by AllocateStream. Null when the offset and length counts
        /// differ, which makes every strip reader return without output.
        /// </summary>
        private uint[] addressToken;
        /// <summary>
        /// Strip byte lengths parallel to addressToken; index i of both arrays describes one strip.
        /// </summary>
        private uint[] fontPosition;
        /// <summary>
        /// Raw strip bytes in file order, read by UncheckClient; in eager mode ClearProject
        /// concatenates or decodes exactly these buffers.
        /// </summary>
        private List<byte[]> categoryHandle;
        /// <summary>
        /// Raw tile bytes in file order, read by OpenEditor and exposed through JoinToolbar.
        /// </summary>
        private List<byte[]> sessionInitialized;
        /// <summary>
        /// Palette as interleaved RGB byte triples built by NavigateReference; when non-null, the
        /// ConfigSet.previousCaption color kind becomes an Indexed color space.
        /// </summary>
        private byte[] currentNames;
        /// <summary>
        /// Bits per sample, one element per channel, from DetachPlugin. Element 0 becomes
        /// BitsPerComponent, a value of 1 routes data through CcittEncoder, 16 enables byte
        /// swapping, and the length gives Colors for the LZW predictor.
        /// </summary>
        private uint[] lastColor;
        /// <summary>
        /// Extra-sample values from SearchCondition. Any non-null array, whatever it holds, makes
        /// the code treat the trailing bytes of each pixel as alpha and build an SMask.
        /// </summary>
        private uint[] idCollection;

        /// <summary>
        /// Initializes new instance of Deployment object.
        /// </summary>
        /// <param name="fileStream">The stream of file containing TIFF data.</param>
        /// <param name="disposeStream">Specifies whether to close underlying stream when this object is disposed.</param>
        internal Deployment(ConfigInvoker fileStream, bool disposeStream)
        {
            this.activeSession = fileStream;
            this.uriInitialized = disposeStream;
            // Collections start empty, so the size and resolution properties can be read before
            // any entry exists and return their -1 or 0.0 defaults.
            this.variableID = new Dictionary<TemplateType, ProjectManager>();
            this.categoryHandle = new List<byte[]>();
            this.sessionInitialized = new List<byte[]>();
        }

        /// <summary>
        /// Returns the live dictionary itself, so entries the caller adds here are exactly what
        /// UncheckGroup, the readers and the properties later see.
        /// </summary>
        internal Dictionary<TemplateType, ProjectManager> UnregisterActivator
        {
            get { return variableID; }
        }

        /// <summary>
        /// Live list of strip buffers that UncheckClient fills and ClearProject consumes in eager
        /// mode.
        /// </summary>
        internal List<byte[]> UnregisterMethod
        {
            get { return categoryHandle; }
        }

        /// <summary>
        /// Live list of tile buffers that OpenEditor fills.
        /// </summary>
        internal List<byte[]> JoinToolbar
        {
            get { return sessionInitialized; }
        }

        /// <summary>
        /// Palette triples; settable so a caller can supply them instead of NavigateReference, and
        /// UncheckGroup uses whatever is set when it runs.
        /// </summary>
        internal byte[] UnregisterTemplate
        {
            get { return currentNames; }
            set { currentNames = value; }
        }

        /// <summary>
        /// Per-channel bit depths; a caller may set them directly, but ClearProject throws for
        /// non-fax data when they are still null.
        /// </summary>
        internal uint[] InsertToolbox
        {
            get { return lastColor; }
            set { lastColor = value; }
        }

        /// <summary>
        /// Extra-sample values; setting any non-null array switches on alpha splitting and SMask
        /// creation.
        /// </summary>
        internal uint[] GenerateBuilder
        {
            get { return idCollection; }
            set { idCollection = value; }
        }

        /// <summary>
        /// Image width, the QuoteEmulator of TemplateType.childVersion cast to int, or -1 when
        /// absent. It is used as the PDF Width, the CCITT Columns and the pixels per row for alpha
        /// splitting and predictor reversal.
        /// </summary>
        internal int ToggleAssistant
        {
            get
            {
                int tilewidth = -1;
                if (variableID.ContainsKey(TemplateType.childVersion))
                {
                    tilewidth = (int)variableID[TemplateType.childVersion].QuoteEmulator;
                }
                return tilewidth;
            }
        }

        /// <summary>
        /// Image height, from TemplateType.previousCaption, or -1 when absent. It becomes the PDF
        /// Height and the total row count given to the CCITT encoders.
        /// </summary>
        internal int UncheckAssembly
        {
            get
            {
                int tilelength = -1;
                if (variableID.ContainsKey(TemplateType.previousCaption))
                {
                    tilelength = (int)variableID[TemplateType.previousCaption].QuoteEmulator;
                }
                return tilelength;
            }
        }

        /// <summary>
        /// Horizontal resolution from ClearView of TemplateType.nodeHandle. The int cast drops any
        /// fraction, so 299.7 comes back as 299.0; 0.0 when the entry is absent.
        /// </summary>
        internal double DeleteFunction
        {
            get
            {
                double XResolution = 0.0;
                if (variableID.ContainsKey(TemplateType.nodeHandle))
                {
                    XResolution = (int)variableID[TemplateType.nodeHandle].ClearView;
                }
                return XResolution;
            }
        }

        /// <summary>
        /// Vertical resolution from TemplateType.nextColor, truncated through int in the same way,
        /// 0.0 when absent.
        /// </summary>
        internal double ShowGroup
        {
            get
            {
                double YResolution = 0.0;
                if (variableID.ContainsKey(TemplateType.nextColor))
                {
                    YResolution = (int)variableID[TemplateType.nextColor].ClearView;
                }
                return YResolution;
            }
        }

        /// <summary>
        /// QuoteEmulator of TemplateType.rootCategory as an int, or -1 when the entry is absent.
        /// </summary>
        internal int EditRegistry
        {
            get
            {
                int stripsPerImage = -1;
                if (variableID.ContainsKey(TemplateType.rootCategory))
                {
                    stripsPerImage = (int)variableID[TemplateType.rootCategory].QuoteEmulator;
                }
                return stripsPerImage;
            }
        }

        /// <summary>
        /// QuoteEmulator of TemplateType.nameDisposed as an int, or -1 when the entry is absent.
        /// </summary>
        internal int TestReference
        {
            get
            {
                int groupOption = -1;
                if (variableID.ContainsKey(TemplateType.nameDisposed))
                {
                    groupOption = (int)variableID[TemplateType.nameDisposed].QuoteEmulator;
                }
                return groupOption;
            }
        }

        /// <summary>
        /// Reads the raw image data from the file.
        /// </summary>
        internal void IncreaseCommand()
        {
            // Tile entries take precedence: when both the tile pair and the strip pair exist, only
            // OpenEditor runs, and with neither pair nothing is loaded.
            if (variableID.ContainsKey(TemplateType.generatorList) && variableID.ContainsKey(TemplateType.captionSet))
            {
                this.OpenEditor();
            }
            else if (variableID.ContainsKey(TemplateType.log) && variableID.ContainsKey(TemplateType.sessionEnabled))
            {
                this.UncheckClient();
            }
        }

        /// <summary>
        /// Fills sessionInitialized with tile bytes. Offsets come from the
        /// TemplateType.generatorList entry and byte counts from TemplateType.captionSet. Each is
        /// either inline (count 1) or a list at QuoteEmulator, read with SelectDatabase when
        /// PublishPartition is DialogType.childVersion and with DisposeMemory otherwise.
        /// </summary>
        internal void OpenEditor()
        {
            if (variableID.ContainsKey(TemplateType.generatorList) && variableID.ContainsKey(TemplateType.captionSet))
            {
                ProjectManager toggleXTag = variableID[TemplateType.generatorList];
                uint[] columnOffsets = new uint[toggleXTag.AddPackage];
                // With a count of 1 the value itself is held in QuoteEmulator, so no stream read
                // happens; a single tile at offset 8 gives columnOffsets {8}. A count of 0 gives
                // an empty array and no tiles.
                if (columnOffsets.Length == 1)
                {
                    columnOffsets[0] = (uint)toggleXTag.QuoteEmulator;
                }
                else
                {
                    // With several values QuoteEmulator is the list's position. The seek must come
                    // first because each reader call advances the stream to the next value.
                    activeSession.QuoteEmulator.Seek(toggleXTag.QuoteEmulator, SeekOrigin.Begin);
                    for (int i = 0; i < columnOffsets.Length; ++i)
                    {
                        if (toggleXTag.PublishPartition == DialogType.childVersion)
                        {
                            columnOffsets[i] = activeSession.SelectDatabase();
                        }
                        else
                        {
                            columnOffsets[i] = activeSession.DisposeMemory();
                        }
                    }
                }
                ProjectManager toggleYTag = variableID[TemplateType.captionSet];
                uint[] rowOffsets = new uint[toggleYTag.AddPackage];
                if (rowOffsets.Length == 1)
                {
                    rowOffsets[0] = (uint)toggleYTag.QuoteEmulator;
                }
                else
                {
                    // The length list is read after the offset list, so this seek must replace the
                    // position left by the offset loop.
                    activeSession.QuoteEmulator.Seek(toggleYTag.QuoteEmulator, SeekOrigin.Begin);
                    for (int i = 0; i < rowOffsets.Length; ++i)
                    {
                        if (toggleYTag.PublishPartition == DialogType.childVersion)
                        {
                            rowOffsets[i] = activeSession.SelectDatabase();
                        }
                        else
                        {
                            rowOffsets[i] = activeSession.DisposeMemory();
                        }
                    }
                }

                // Offsets and lengths must pair one to one; any mismatch loads no tiles at all.
                if (rowOffsets.Length != columnOffsets.Length)
                {
                    return;
                }

                // Tiles load in order; the first tile that fails a check ends the loop, but the
                // tiles already added stay in sessionInitialized.
                for (int i = 0; i < columnOffsets.Length; i++)
                {
                    // tile lies outside of the file - exit
                    if (!IsWithinStream(activeSession.QuoteEmulator, columnOffsets[i], rowOffsets[i]))
                    {
                        return;
                    }
                    // IsWithinStream has already limited the length to int.MaxValue and to the
                    // stream size, so this cast and allocation cannot exceed what the file holds.
                    byte[] buffer = new byte[(int)rowOffsets[i]];
                    activeSession.QuoteEmulator.Seek(columnOffsets[i], SeekOrigin.Begin);
                    // tile data is not valid - exit
                    if (activeSession.QuoteEmulator.Read(buffer, 0, buffer.Length) != buffer.Length)
                    {
                        return;
                    }
                    sessionInitialized.Add(buffer);
                }
            }
        }

        /// <summary>
        /// Rebuilds addressToken and fontPosition from the strip entries, TemplateType.log for
        /// offsets and TemplateType.sessionEnabled for lengths, using the same inline-or-list rule
        /// as OpenEditor. UncheckClient and IncreaseProcess call it every time; EnableBuilder calls
        /// it only when offsets are missing. When either entry is absent, both fields keep whatever
        /// they held before.
        /// </summary>
        private void AllocateStream()
        {
            if (variableID.ContainsKey(TemplateType.log) && variableID.ContainsKey(TemplateType.sessionEnabled))
            {
                ProjectManager toggleXTag = variableID[TemplateType.log];
                addressToken = new uint[toggleXTag.AddPackage];
                if (addressToken.Length == 1)
                {
                    addressToken[0] = (uint)toggleXTag.QuoteEmulator;
                }
                else
                {
                    activeSession.QuoteEmulator.Seek(toggleXTag.QuoteEmulator, SeekOrigin.Begin);
                    for (int i = 0; i < addressToken.Length; ++i)
                    {
                        if (toggleXTag.PublishPartition == DialogType.childVersion)
                        {
                            addressToken[i] = activeSession.SelectDatabase();
                        }
                        else
                        {
                            addressToken[i] = activeSession.DisposeMemory();
                        }
                    }
                }
                ProjectManager toggleYTag = variableID[TemplateType.sessionEnabled];
                fontPosition = new uint[toggleYTag.AddPackage];
                if (fontPosition.Length == 1)
                {
                    fontPosition[0] = (uint)toggleYTag.QuoteEmulator;
                }
                else
                {
                    activeSession.QuoteEmulator.Seek((long)toggleYTag.QuoteEmulator, SeekOrigin.Begin);
                    for (int i = 0; i < fontPosition.Length; ++i)
                    {
                        if (toggleYTag.PublishPartition == DialogType.childVersion)
                        {
                            fontPosition[i] = activeSession.SelectDatabase();
                        }
                        else
                        {
                            fontPosition[i] = activeSession.DisposeMemory();
                        }
                    }
                }

                // Nulling addressToken is the failure signal every caller tests; fontPosition is
                // left as read.
                if (fontPosition.Length != addressToken.Length)
                {
                    addressToken = null;
                }
            }
        }

        /// <summary>
        /// Eager strip loader. It reads each strip's bytes into categoryHandle and swaps byte pairs
        /// where needed, so that ClearProject can work from memory alone.
        /// </summary>
        private void UncheckClient()
        {
            AllocateStream();
            // Null here means the counts disagreed, or no strip entries ever existed; nothing is
            // loaded.
            if (addressToken == null)
            {
                return;
            }
            for (int i = 0; i < addressToken.Length; i++)
            {
                // strip lies outside of the file - exit
                if (!IsWithinStream(activeSession.QuoteEmulator, addressToken[i], fontPosition[i]))
                {
                    return;
                }
                byte[] buffer = new byte[(int)fontPosition[i]];
                activeSession.QuoteEmulator.Seek((long)addressToken[i], SeekOrigin.Begin);
                // tile data is not valid - exit
                if (activeSession.QuoteEmulator.Read(buffer, 0, buffer.Length) != buffer.Length)
                {
                    return;
                }

                // Swaps each byte pair in place only when the first bit depth is 16 and the source
                // is a ToolboxToken; bytes 0x34 0x12 become 0x12 0x34. An odd trailing byte is
                // left unchanged.
                if ((InsertToolbox != null) && (InsertToolbox[0] == 16) && (activeSession is ToolboxToken)) // 16 bit
                {
                    // reverse bytes to support pdf
                    int length = buffer.Length / 2;
                    for (int m = 0; m < length; m++)
                    {
                        byte temp = buffer[m * 2];
                        buffer[m * 2] = buffer[(m * 2) + 1];
                        buffer[(m * 2) + 1] = temp;
                    }
                }
                categoryHandle.Add(buffer);
            }
        }

        /// <summary>
        /// Checks that count bytes from offset lie inside the stream and that count fits an
        /// int-sized array. Comparing count with length - offset avoids the overflow that offset +
        /// count could cause. With length 1000: offset 900 and count 100 pass, count 101 fails, and
        /// offset 1001 fails.
        /// </summary>
        private static bool IsWithinStream(Stream stream, long offset, long count)
        {
            long length = stream.Length;
            return offset >= 0 && count >= 0 && count <= int.MaxValue && offset <= length && count <= length - offset;
        }

        /// <summary>
        /// Builds the palette from the TemplateType.syncObject entry. AddPackage 16-bit values at
        /// QuoteEmulator are stored as all first components, then all second, then all third. They
        /// are written interleaved into currentNames as RGB triples, so a count of 768 gives 256
        /// entries.
        /// </summary>
        internal void NavigateReference()
        {
            if (variableID.ContainsKey(TemplateType.syncObject))
            {
                ProjectManager toggleColorMapTag = variableID[TemplateType.syncObject];
                currentNames = new byte[toggleColorMapTag.AddPackage];
                // A count not divisible by 3 leaves the last one or two bytes of currentNames at
                // zero, because only 3 × count slots are filled.
                int count = toggleColorMapTag.AddPackage / 3;
                activeSession.QuoteEmulator.Seek(toggleColorMapTag.QuoteEmulator, SeekOrigin.Begin);
                byte[] data = new byte[2];
                for (int i = 0; i < count; i++)
                {
                    activeSession.QuoteEmulator.Read(data, 0, data.Length);
                    // Each value is read high byte first: 0x12 then 0x34 gives 4660.
                    int val = data[0] * 256 + data[1];
                    // Values above 255 are scaled to 0–255 with rounding: 65535 gives 255.5,
                    // stored as 255, and 32768 gives 127.50 + 0.5, stored as 128. Values up to 255
                    // are copied as they are, so 200 stays 200.
                    this.currentNames[(3 * i)] = (val > 255) ? (byte)((double)255 * val / 65535 + 0.5) : (byte)val;
                }
                // The second block of values follows the first in the stream, so this pass must
                // run after it. It fills the middle byte of each triple.
                for (int i = 0; i < count; i++)
                {
                    int readed = activeSession.QuoteEmulator.Read(data, 0, data.Length);
                    int val = data[0] * 256 + data[1];
                    this.currentNames[(3 * i) + 1] = (val > 255) ? (byte)((double)255 * val / 65535 + 0.5) : (byte)val;
                }
                // The third pass reads the last block and fills the final byte of each triple.
                for (int i = 0; i < count; i++)
                {
                    activeSession.QuoteEmulator.Read(data, 0, data.Length);
                    int val = data[0] * 256 + data[1];
                    this.currentNames[(3 * i) + 2] = (val > 255) ? (byte)((double)255 * val / 65535 + 0.5) : (byte)val;
                }
            }
        }

        /// <summary>
        /// Reads the bits per sample values from TIFF file
        /// </summary>
        internal void DetachPlugin()
        {
            // Reads bits per sample into lastColor, inline when the count is 1 and otherwise from
            // a list at QuoteEmulator. Here DisposeMemory is used when PublishPartition is
            // DialogType.generatorDisposed and SelectDatabase otherwise, the reverse test of the
            // strip readers.
            if (variableID.ContainsKey(TemplateType.activeSession))
            {
                ProjectManager toggleBitsPerSampleTag = variableID[TemplateType.activeSession];
                if (toggleBitsPerSampleTag.AddPackage == 1)
                {
                    this.lastColor = new uint[1];
                    this.lastColor[0] = (uint)toggleBitsPerSampleTag.QuoteEmulator;
                }
                else
                {
                    activeSession.QuoteEmulator.Seek((long)toggleBitsPerSampleTag.QuoteEmulator, SeekOrigin.Begin);
                    this.lastColor = new uint[toggleBitsPerSampleTag.AddPackage];
                    for (int i = 0; i < toggleBitsPerSampleTag.AddPackage; i++)
                    {
                        if (toggleBitsPerSampleTag.PublishPartition == DialogType.generatorDisposed)
                        {
                            this.lastColor[i] = activeSession.DisposeMemory();
                        }
                        else
                        {
                            this.lastColor[i] = activeSession.SelectDatabase();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the extra samples values from TIFF file
        /// </summary>
        internal void SearchCondition()
        {
            // Fills idCollection with the same inline-or-list rule and the same reader choice as
            // DetachPlugin; when the entry is absent the field keeps its previous value.
            if (variableID.ContainsKey(TemplateType.lastKeywords))
            {
                ProjectManager toggleExtraSamplesTag = variableID[TemplateType.lastKeywords];
                if (toggleExtraSamplesTag.AddPackage == 1)
                {
                    this.idCollection = new uint[1];
                    this.idCollection[0] = (uint)toggleExtraSamplesTag.QuoteEmulator;
                }
                else
                {
                    activeSession.QuoteEmulator.Seek(toggleExtraSamplesTag.QuoteEmulator, SeekOrigin.Begin);
                    this.idCollection = new uint[toggleExtraSamplesTag.AddPackage];
                    for (int i = 0; i < toggleExtraSamplesTag.AddPackage; i++)
                    {
                        if (toggleExtraSamplesTag.PublishPartition == DialogType.generatorDisposed)
                        {
                            this.idCollection[i] = activeSession.DisposeMemory();
                        }
                        else
                        {
                            this.idCollection[i] = activeSession.SelectDatabase();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the image stream. It reads color kind, compression and predictor into fields,
        /// lets ClearProject create and fill the stream, then sets ColorSpace from the color kind.
        /// Bit depths, extra samples, palette and, in eager mode, strips must already be loaded.
        /// </summary>
        internal PdfCosStream UncheckGroup(bool disposeStream)
        {
            ProjectManager toggle = null;

            this.childVersion = ConfigSet.uriInitialized;
            if (!variableID.ContainsKey(TemplateType.addressToken))
            {
                // The color kind is required; without it decoding stops with a TiffDecodeException
                // whose message comes from CommandFactory.
                throw new TiffDecodeException(CommandFactory.RegisterTemplate(27338));
            }
            toggle = variableID[TemplateType.addressToken];
            // The stored number is cast through int to ConfigSet, so values outside the listed
            // cases match no branch of the switch below.
            this.childVersion = (ConfigSet)(int)toggle.QuoteEmulator;

            // by default read data of image without compression
            this.generatorDisposed = TiffCompression.Uncompressed;
            if (variableID.ContainsKey(TemplateType.variableID))
            {
                toggle = variableID[TemplateType.variableID];
                this.generatorDisposed = (TiffCompression)(int)toggle.QuoteEmulator;
            }

            // 1 means no predictor is applied; only an entry holding 2 changes decoding.
            this.previousCaption = 1;
            if (variableID.ContainsKey(TemplateType.idHeader))
            {
                toggle = variableID[TemplateType.idHeader];
                this.previousCaption = (int)toggle.QuoteEmulator;
            }

            // The compression, predictor and color kind fields are set before this call, and the
            // deferred handlers read them later.
            PdfCosStream stream = ClearProject(this.generatorDisposed, this.previousCaption, this.childVersion, disposeStream);

            // Color kinds not listed here leave ColorSpace unset on the stream.
            switch (this.childVersion)
            {
                case ConfigSet.uriInitialized:
                case ConfigSet.generatorDisposed:
                    {
                        stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                        break;
                    }
                case ConfigSet.childVersion:
                    {
                        stream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                        break;
                    }
                // Builds [/Indexed /DeviceRGB hival palette], where hival is the entry count minus
                // one: 768 palette bytes give 255. The palette bytes are stored Flate-compressed
                // through Filter.AddPackage.
                case ConfigSet.previousCaption:
                    {
                        if (this.currentNames != null)
                        {
                            PdfCosStream pallete = new PdfCosStream();
                            pallete[PdfNames.Filter] = PdfNames.FlateDecode;
                            pallete.InternalStream = Filter.AddPackage(new MemoryStream(this.currentNames));
                            PdfCosArray paletteArray = new PdfCosArray();
                            paletteArray.Add(PdfNames.Indexed);
                            paletteArray.Add(PdfNames.DeviceRGB);
                            paletteArray.Add(new PdfCosNumber((this.currentNames.Length / 3) - 1));
                            paletteArray.Add(pallete);
                            stream[PdfNames.ColorSpace] = paletteArray;
                        }
                        else
                        {
                            // Without a loaded palette this color kind falls back to DeviceGray.
                            stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                        }
                        break;
                    }
                case ConfigSet.variableID: // CMYK
                    {
                        stream[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
                        break;
                    }
            }

            return stream;
        }

        /// <summary>
        /// Creates the image stream and sets Subtype, Width, Height and BitsPerComponent. In eager
        /// mode it decodes categoryHandle according to the compression, re-encodes the result into
        /// InternalStream and collects alpha. In deferred mode it writes only dictionary entries
        /// and wires the event handlers. An SMask is attached at the end when alpha applies.
        /// </summary>
        private PdfCosStream ClearProject(TiffCompression tiffCompression, int predictor, ConfigSet photometricInterpretation, bool disposeStream)
        {
            PdfCosStream stream = null;
            if (!this.uriInitialized)
            {
                stream = new PdfCosStream();
            }
            else
            {
                // With extra samples the main stream is told not to dispose the source, and
                // disposal is passed instead to the SMask RegistryCollection built below on the
                // same stream.
                var activeStream = new RegistryCollection(activeSession.QuoteEmulator, this.idCollection != null ? false : disposeStream);
                // IncreaseProcess reads the compression, strip offsets, width and flags from
                // fields, so these must stay unchanged until the RegistryCollection raises
                // categoryHandle.
                activeStream.categoryHandle += IncreaseProcess;
                stream = activeStream;
            }
            stream[PdfNames.Subtype] = PdfNames.Image;
            stream[PdfNames.Width] = new PdfCosNumber(this.ToggleAssistant);
            stream[PdfNames.Height] = new PdfCosNumber(this.UncheckAssembly);

            // Only the first channel's depth becomes BitsPerComponent. Missing depths are allowed
            // just for Group3Fax and Group4Fax, which default to 1; any other compression throws.
            if (this.lastColor != null)
            {
                stream[PdfNames.BitsPerComponent] = new PdfCosNumber(this.lastColor[0]);
            }
            else
            {
                if ((tiffCompression == TiffCompression.Group3Fax) || (tiffCompression == TiffCompression.Group4Fax))
                {
                    stream[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
                }
                else
                {
                    throw new TiffDecodeException(CommandFactory.RegisterTemplate(27417));
                }
            }
            // alphaUsed collects results over all strips. An alpha buffer is created only when
            // extra samples exist; otherwise no SMask can be attached in eager mode.
            bool alphaUsed = false;
            bool alphaUsageDetected = false;
            PdfBlockStream alpha = null;
            if (this.idCollection != null)
            {
                alpha = new PdfBlockStream();
            }
            PdfBlockStream pdfStream = new PdfBlockStream();
            switch (tiffCompression)
            {
                case TiffCompression.Uncompressed:
                    {
                        // FlateDecode is set in both modes; in eager mode it is replaced later if
                        // the data goes through CcittEncoder.
                        stream[PdfNames.Filter] = PdfNames.FlateDecode;
                        if (!this.uriInitialized)
                        {
                            // With extra samples each strip is split by DisconnectStub into color
                            // data and alpha; without them the strips are appended unchanged.
                            if (idCollection != null)
                            {
                                for (int i = 0; i < categoryHandle.Count; i++)
                                {
                                    PdfBlockStream imageData = this.DisconnectStub(new MemoryStream(categoryHandle[i]), this.childVersion, alpha, out alphaUsageDetected);
                                    imageData.WriteTo(pdfStream);
                                    alphaUsed |= alphaUsageDetected;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < categoryHandle.Count; i++)
                                {
                                    pdfStream.Write(categoryHandle[i], 0, categoryHandle[i].Length);
                                }
                            }
                            // When every alpha byte was 255, alpha is emptied, and the SMask check
                            // at the end then skips the mask in eager mode.
                            if ((!alphaUsed) && (alpha != null))
                            {
                                alpha.SetLength(0);
                            }
                            // Rewinds so the encoder or filter reads the assembled data from its
                            // start.
                            pdfStream.Position = 0;
                            // 1-bit data is re-encoded with CcittEncoder, and the filter becomes
                            // CCITTFaxDecode with K -1, BlackIs1 false and Columns set to the
                            // width. The encoder's last argument is true only for the
                            // ConfigSet.uriInitialized color kind.
                            if (lastColor[0] == 1) // CCITT4
                            {
                                CcittEncoder encoder = new CcittEncoder(this.ToggleAssistant, this.UncheckAssembly, pdfStream, this.childVersion == ConfigSet.uriInitialized);
                                stream.InternalStream = encoder.Encode();
                                PdfCosDictionary parameters = new PdfCosDictionary();
                                parameters[PdfNames.Columns] = new PdfCosNumber(this.ToggleAssistant);
                                parameters[PdfNames.K] = new PdfCosNumber(-1);
                                parameters[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                                stream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                                stream[PdfNames.DecodeParms] = parameters;
                            }
                            else
                            {
                                // Wider samples are stored Flate-compressed through
                                // Filter.AddPackage, matching the FlateDecode set above.
                                stream.InternalStream = Filter.AddPackage(pdfStream);
                            }
                        }
                        break;
                    }
                // Each strip is inflated separately by Filter.ClearView, split into color and
                // alpha when extra samples exist, and all strips are then recompressed as one
                // Flate stream.
                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:
                    {
                        if (!this.uriInitialized)
                        {
                            for (int i = 0; i < categoryHandle.Count; i++)
                            {
                                PdfBlockStream imageData = Filter.ClearView(new MemoryStream(categoryHandle[i]));
                                if (this.idCollection != null)
                                {
                                    imageData = this.DisconnectStub(imageData, this.childVersion, alpha, out alphaUsageDetected);
                                }
                                // Without extra samples alphaUsageDetected keeps its initial
                                // false, so this OR leaves alphaUsed false.
                                alphaUsed |= alphaUsageDetected;
                                imageData.WriteTo(pdfStream);
                            }
                            if ((!alphaUsed) && (alpha != null))
                            {
                                alpha.SetLength(0);
                            }
                            pdfStream.Position = 0;
                            stream.InternalStream = Filter.AddPackage(pdfStream);
                        }
                        stream[PdfNames.Filter] = PdfNames.FlateDecode;
                        break;
                    }
                // Each strip is LZW-decoded with a decoder reset by AddPackage(null, false), then
                // the predictor is reversed and alpha split, and all strips are recompressed with
                // Flate or re-encoded as CCITT for 1-bit data.
                case TiffCompression.LZW:
                    {
                        stream[PdfNames.Filter] = PdfNames.FlateDecode;
                        if (!this.uriInitialized)
                        {
                            // Built once for all strips: Colors is the channel count,
                            // BitsPerComponent the first depth, Columns the width and Predictor 2;
                            // Filter.PublishTreeNode uses these to reverse the predictor.
                            PdfCosDictionary parameters = new PdfCosDictionary();
                            parameters[PdfNames.Colors] = new PdfCosNumber(this.lastColor.Length);
                            parameters[PdfNames.BitsPerComponent] = new PdfCosNumber(this.lastColor[0]);
                            parameters[PdfNames.Columns] = stream[PdfNames.Width];
                            parameters[PdfNames.Predictor] = new PdfCosNumber(2);
                            LzwFilter decoder = new LzwFilter(null);
                            for (int i = 0; i < categoryHandle.Count; i++)
                            {
                                decoder.AddPackage(null, false);
                                PdfBlockStream imageData = decoder.IncreaseFile(new MemoryStream(categoryHandle[i]));
                                // Only predictor 2 is reversed; any other value passes the decoded
                                // bytes through unchanged.
                                Boolean predictorUsed = predictor == 2;
                                if (predictorUsed)
                                {
                                    PdfBlockStream tempStream = new PdfBlockStream();
                                    Filter.PublishTreeNode(imageData, parameters, tempStream);
                                    imageData = tempStream;
                                }
                                if (this.idCollection != null)
                                {
                                    imageData = this.DisconnectStub(imageData, this.childVersion, alpha, out alphaUsageDetected);
                                }
                                alphaUsed |= alphaUsageDetected;
                                imageData.WriteTo(pdfStream);
                            }
                            if ((!alphaUsed) && (alpha != null))
                            {
                                alpha.SetLength(0);
                            }
                            pdfStream.Position = 0;
                            // 1-bit results take the same CCITT re-encoding path as uncompressed
                            // data.
                            if (lastColor[0] == 1) // CCITT4
                            {
                                CcittEncoder encoder = new CcittEncoder(this.ToggleAssistant, this.UncheckAssembly, pdfStream, this.childVersion == ConfigSet.uriInitialized);
                                stream.InternalStream = encoder.Encode();
                                PdfCosDictionary fParameters = new PdfCosDictionary();
                                fParameters[PdfNames.Columns] = new PdfCosNumber(this.ToggleAssistant);
                                fParameters[PdfNames.K] = new PdfCosNumber(-1);
                                fParameters[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                                stream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                                stream[PdfNames.DecodeParms] = fParameters;
                            }
                            else
                            {
                                stream.InternalStream = Filter.AddPackage(pdfStream);
                            }
                        }
                        break;
                    }
                case TiffCompression.CCITT1D:
                case TiffCompression.Group3Fax:
                case TiffCompression.Group4Fax:
                    {
                        // Parameters first describe the source encoding: K is -1 for Group4Fax, 1
                        // for CCITT1D and 0 otherwise, and BlackIs1 is true only for the
                        // ConfigSet.uriInitialized color kind.
                        PdfCosDictionary parameters = new PdfCosDictionary();
                        parameters[PdfNames.Columns] = new PdfCosNumber(this.ToggleAssistant);
                        int encoding = this.generatorDisposed == TiffCompression.Group4Fax ? -1 : (this.generatorDisposed == TiffCompression.CCITT1D ? 1 : 0);
                        parameters[PdfNames.K] = new PdfCosNumber(encoding);
                        if (this.childVersion == ConfigSet.uriInitialized)
                        {
                            parameters[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                        }
                        else
                        {
                            parameters[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                        }

                        if (!this.uriInitialized)
                        {
                            // Group4Fax and CCITT1D strips are decoded together by DeviceType,
                            // using width and height, the TemplateType.nameAvailable value (0 when
                            // absent) and the TemplateType.currentNames value (1 when absent);
                            // OrderAspect yields the combined result.
                            if ((this.generatorDisposed == TiffCompression.Group4Fax) || (this.generatorDisposed == TiffCompression.CCITT1D))
                            {
                                int thumbRows = 0;
                                int stripsPerImage = 1;
                                if (this.variableID.ContainsKey(TemplateType.nameAvailable))
                                {
                                    thumbRows = (int)this.variableID[TemplateType.nameAvailable].QuoteEmulator;
                                }
                                if (this.variableID.ContainsKey(TemplateType.currentNames))
                                {
                                    stripsPerImage = (int)this.variableID[TemplateType.currentNames].QuoteEmulator;
                                }
                                DeviceType tiffEncoder = new DeviceType(this.generatorDisposed, this.ToggleAssistant, this.UncheckAssembly, thumbRows, categoryHandle, stripsPerImage);
                                pdfStream = tiffEncoder.OrderAspect();
                            }
                            else // Group 3 fax
                            {
                                // For the remaining fax type, Rows is added when known, and each
                                // strip is decoded through AssistantToken with these parameters.
                                // OrderAspect is called after each strip before the next one is
                                // decoded.
                                if (this.variableID.ContainsKey(TemplateType.nameAvailable))
                                {
                                    parameters[PdfNames.Rows] = new PdfCosNumber((int)this.variableID[TemplateType.nameAvailable].QuoteEmulator);
                                }
                                AssistantToken cmxp = new AssistantToken(parameters);

                                for (int i = 0; i < categoryHandle.Count; i++)
                                {
                                    PdfBlockStream source = new PdfBlockStream();
                                    cmxp.CloneStub(new PdfMemoryStream(categoryHandle[i]), source);
                                    source.WriteTo(pdfStream);
                                    cmxp.OrderAspect();
                                }
                                // Rows is removed again so it does not reach the DecodeParms
                                // stored on the image.
                                parameters[PdfNames.Rows] = null;
                            }

                            // Whichever decoder ran, its output is rewound and re-encoded by
                            // CcittEncoder with false as its last argument.
                            pdfStream.Position = 0;

                            CcittEncoder encoder = new CcittEncoder(this.ToggleAssistant, this.UncheckAssembly, pdfStream, false);
                            stream.InternalStream = encoder.Encode();
                        }
                        stream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                        // K is reset to -1 after decoding, so the stored DecodeParms carry the
                        // same K that the other CcittEncoder paths store, while BlackIs1 keeps the
                        // value chosen above. In deferred mode these parameters are set without
                        // any data being decoded here.
                        parameters[PdfNames.K] = new PdfCosNumber(-1);
                        stream[PdfNames.DecodeParms] = parameters;
                        break;
                    }
                // JPEG data gets neither a filter nor data in this method.
                case TiffCompression.JPEG:
                case TiffCompression.JPEG2:
                    {
                        break;
                    }
            }
            // An SMask is attached in eager mode only when alpha holds bytes. In deferred mode
            // alpha is never written here, so the mask is attached whenever extra samples exist.
            if (((alpha != null) && ((alpha.Length > 0) || (this.uriInitialized && (this.idCollection != null)))))
            {
                PdfCosStream sMask = null;
                if (this.uriInitialized)
                {
                    // The mask shares the main stream's source; its event runs EnableBuilder, and
                    // it receives the caller's disposeStream.
                    var activeStream = new RegistryCollection(activeSession.QuoteEmulator, disposeStream);
                    activeStream.categoryHandle += EnableBuilder;
                    sMask = activeStream;
                }
                else
                {
                    sMask = new PdfCosStream();
                }
                sMask[PdfNames.Width] = new PdfCosNumber(this.ToggleAssistant);
                sMask[PdfNames.Height] = new PdfCosNumber(this.UncheckAssembly);
                // The mask uses the first channel's depth, DeviceGray and FlateDecode; in eager
                // mode its data is the Flate-compressed alpha buffer.
                sMask[PdfNames.BitsPerComponent] = new PdfCosNumber(this.lastColor[0]);
                sMask[PdfNames.Subtype] = PdfNames.Image;
                sMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                sMask[PdfNames.Filter] = PdfNames.FlateDecode;
                if (!this.uriInitialized)
                {
                    sMask.InternalStream = Filter.AddPackage(alpha);
                }
                stream[PdfNames.SMask] = sMask;
            }

            return stream;
        }

        /// <summary>
        /// Splits interleaved pixels into a returned color-only stream and alpha bytes written to
        /// alpha, one scan line per read. alphaUsed becomes true when any alpha byte differs from
        /// 255. Color kinds other than ConfigSet.childVersion use 2-byte pixels: 1 color byte and 1
        /// alpha byte.
        /// </summary>
        private PdfBlockStream DisconnectStub(Stream source, ConfigSet colorType, Stream alpha, out bool alphaUsed)
        {
            PdfBlockStream imageData = new PdfBlockStream();

            int readed = 0;
            int colorBufferSize = 0;
            int pixelSize = 2;
            int colorPixelSize = 1;
            int alphaPixelSize = 1;
            int xPixels = this.ToggleAssistant;
            alphaUsed = false;
            if (colorType == ConfigSet.childVersion)
            {
                // With four bit depths the sizes are derived: 8,8,8,8 gives pixel 4, color 3 and
                // alpha 1 bytes; 16,16,16,16 gives 8, 6 and 2.
                if (this.lastColor.Length == 4) // CMYK image
                {
                    pixelSize = (int)(this.lastColor[0] + this.lastColor[1] + this.lastColor[2] + this.lastColor[3]) / 8;
                    colorPixelSize = (int)(this.lastColor[0] + this.lastColor[1] + this.lastColor[2]) / 8;
                    alphaPixelSize = (int)(this.lastColor[3]) / 8;
                }
                else
                {
                    // Any other depth count is taken as 4-byte pixels with 3 color bytes and 1
                    // alpha byte.
                    pixelSize = 4; // RGBA image
                    colorPixelSize = 3; // RGB image
                    alphaPixelSize = 1; // A
                }
            }
            // One scan line is read per pass: a width of 100 RGBA pixels reads 400 bytes and
            // writes 300 color bytes.
            readed = pixelSize * xPixels;
            colorBufferSize = colorPixelSize * xPixels;
            byte[] scanLine = new byte[readed];
            byte[] colorBuffer = new byte[colorBufferSize];
            while (source.Read(scanLine, 0, scanLine.Length) > 0)
            {
                for (int x = 0; x < xPixels; x++)
                {
                    // Pixel x's color bytes move from x × pixelSize to x × colorPixelSize, packing
                    // the colors without gaps.
                    Array.Copy(scanLine, pixelSize * x, colorBuffer, (colorPixelSize * x), colorPixelSize);
                }
                if (alpha != null)
                {
                    for (int x = 0; x < xPixels; x++)
                    {
                        // Alpha bytes sit right after the color bytes of each pixel and are
                        // appended to alpha in order.
                        alpha.Write(scanLine, (pixelSize * x) + colorPixelSize, alphaPixelSize);
                        for (int i = 0; i < alphaPixelSize; i++)
                        {
                            // Any alpha byte other than 255 marks the mask as needed; a line that
                            // is entirely 255 leaves alphaUsed unchanged.
                            if (scanLine[(pixelSize * x) + colorPixelSize + i] != 255)
                            {
                                alphaUsed = true;
                            }
                        }
                    }
                }
                imageData.Write(colorBuffer, 0, colorBuffer.Length);
            }
            return imageData;
        }

        /// <summary>
        /// Deferred handler for the main image. It rebuilds strip offsets, reads each strip from
        /// source through a GroupContext limited to its length, converts it by compression and
        /// forwards the output to target. The usual order is OpenEditor((int)parameters, 0), then
        /// AllocateStream for each chunk into target.AddPackage, then UncheckClient; the fax branch
        /// differs.
        /// </summary>
        private void IncreaseProcess(Stream source, DockingPaneType target, long parameters)
        {
            // Strip offsets are rebuilt on every call, so they reflect the current entries;
            // EnableBuilder later reuses these arrays.
            AllocateStream();
            if (addressToken == null)
            {
                return;
            }
            // Chunk buffers of 1 MB each for reading and for dropping the alpha bytes.
            byte[] buffer = new byte[0x100000]; // 1MB
            byte[] swapBuffer = new byte[0x100000]; // 1MB
            int readed = 0;
            int swapLength = 0;
            byte[] sourceField = new byte[1024 * 1024 * 5]; // 5MB
            // A MemoryStream over a fixed array cannot grow, so each CloneView result must fit
            // within the 5 MB of sourceField.
            MemoryStream memoryStream = new MemoryStream(sourceField);
            // convertor writes its output into memoryStream; only what it produces is forwarded to
            // target.
            BitmapDesigner convertor = new BitmapDesigner(memoryStream, TemplateList.uriInitialized, ConditionInfo.categoryHandle);
            switch (this.generatorDisposed)
            {
                case TiffCompression.Uncompressed:
                    {
                        target.PublishTreeNode.OpenEditor((int)parameters, 0);
                        for (int i = 0; i < addressToken.Length; i++)
                        {
                            source.Seek(addressToken[i], SeekOrigin.Begin);
                            // GroupContext bounds reading to the strip's byte length, so a chunk
                            // never runs into the next strip.
                            GroupContext tiffStream = new GroupContext(source, fontPosition[i]);
                            readed = tiffStream.Read(buffer, 0, buffer.Length);
                            while (readed > 0)
                            {
                                // With extra samples, the first three of every four bytes are kept
                                // and the fourth is dropped: R G B A R G B A becomes R G B R G B.
                                if (this.idCollection != null)
                                {
                                    swapLength = 0;
                                    for (int m = 0; m < readed; m += 4)
                                    {
                                        swapBuffer[swapLength++] = buffer[m];
                                        swapBuffer[swapLength++] = buffer[m + 1];
                                        swapBuffer[swapLength++] = buffer[m + 2];
                                    }
                                    // Position is reset before each CloneView, so afterwards it
                                    // equals the bytes produced, which is the count forwarded
                                    // through AllocateStream.
                                    memoryStream.Position = 0;
                                    int read = convertor.CloneView(swapBuffer, 0, swapLength);
                                    target.PublishTreeNode.AllocateStream(sourceField, 0, (int)memoryStream.Position, target.AddPackage);
                                }
                                else
                                {
                                    memoryStream.Position = 0;
                                    int read = convertor.CloneView(buffer, 0, readed);
                                    target.PublishTreeNode.AllocateStream(sourceField, 0, (int)memoryStream.Position, target.AddPackage);
                                }
                                readed = tiffStream.Read(buffer, 0, buffer.Length);
                            }
                        }
                        // After all strips, UncheckPage and UnregisterActivator flush what
                        // convertor still holds; that output is forwarded before UncheckClient
                        // finishes the target.
                        memoryStream.Position = 0;
                        convertor.UncheckPage();
                        convertor.UnregisterActivator();
                        target.PublishTreeNode.AllocateStream(sourceField, 0, (int)memoryStream.Position, target.AddPackage);
                        target.PublishTreeNode.UncheckClient(target.AddPackage);
                        break;
                    }
                // Each chunk is first decoded by convertor2 (TemplateList.generatorDisposed) into
                // the 8 MB decodedData; decodedData.Buffer and Position then give the decoded
                // bytes, which pass through convertor as in the uncompressed case.
                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:
                    {
                        byte[] tileBuffer = null;
                        long length2 = 0;
                        PdfMemoryStream decodedData = new PdfMemoryStream(0x800000); // 8MB
                        BitmapDesigner convertor2 = new BitmapDesigner(decodedData, TemplateList.generatorDisposed, ConditionInfo.categoryHandle);
                        target.PublishTreeNode.OpenEditor((int)parameters, 0);
                        for (int i = 0; i < addressToken.Length; i++)
                        {
                            source.Seek(addressToken[i], SeekOrigin.Begin);
                            GroupContext tiffStream = new GroupContext(source, fontPosition[i]);
                            readed = tiffStream.Read(buffer, 0, buffer.Length);
                            while (readed > 0)
                            {
                                decodedData.Position = 0;
                                int read = convertor2.CloneView(buffer, 0, readed);
                                tileBuffer = decodedData.Buffer;
                                length2 = decodedData.Position;
                                if (this.idCollection != null)
                                {
                                    // swapBuffer grows to the decoded length when needed. The
                                    // bounds checks handle an incomplete last group: 10 bytes give
                                    // groups at 0, 4 and 8, kept as 3 + 3 + 2 = 8 bytes.
                                    if (swapBuffer.Length < length2)
                                    {
                                        swapBuffer = new byte[length2];
                                    }
                                    readed = 0;
                                    for (int m = 0; m < length2; m = m + 4)
                                    {
                                        swapBuffer[readed++] = tileBuffer[m];
                                        if ((m + 1) < length2)
                                        {
                                            swapBuffer[readed++] = tileBuffer[(m + 1)];
                                        }
                                        if ((m + 2) < length2)
                                        {
                                            swapBuffer[readed++] = tileBuffer[(m + 2)];
                                        }
                                    }
                                    memoryStream.Position = 0;
                                    int read2 = convertor.CloneView(swapBuffer, 0, readed);
                                    target.PublishTreeNode.AllocateStream(sourceField, 0, (int)memoryStream.Position, target.AddPackage);
                                }
                                else
                                {
                                    memoryStream.Position = 0;
                                    int read2 = convertor.CloneView(tileBuffer, 0, (int)length2);
                                    target.PublishTreeNode.AllocateStream(sourceField, 0, (int)memoryStream.Position, target.AddPackage);
                                }
                                readed = tiffStream.Read(buffer, 0, buffer.Length);
                            }
                            // After each strip convertor2 is flushed, and any remaining decoded
                            // bytes get the same split and forwarding, so a strip's output is
                            // complete before the next seek.
                            decodedData.Position = 0;
                            convertor2.UncheckPage();
                            convertor2.UnregisterActivator();
                            tileBuffer = decodedData.Buffer;
                            length2 = decodedData.Position;
                            if (length2 > 0)
                            {
                                if (this.idCollection != null)
                                {
                                    if (swapBuffer.Length < length2)
                                    {
                                        swapBuffer = new byte[length2];
                                    }
                                    readed = 0;
                                    for (int m = 0; m < length2; m = m + 4)
                                    {
                                        swapBuffer[readed++] = tileBuffer[m];
                                        if ((m + 1) < length2)
                                        {
                                            swapBuffer[readed++] = tileBuffer[(m + 1)];
                                        }
                                        if ((m + 2) < length2)
                                        {
                                            swapBuffer[readed++] = tileBuffer[(m + 2)];
                                        }
                                    }
                                    memoryStream.Position = 0;
                                    int read = convertor.CloneView(swapBuffer, 0, readed);
                                    target.PublishTreeNode.AllocateStream(sourceField, 0, (int)memoryStream.Position, target.AddPackage);
                                }
                                else
                                {
                                    memoryStream.Position = 0;
                                    int read = convertor.CloneView(tileBuffer, 0, (int)length2);
                                    target.PublishTreeNode.AllocateStream(sourceField, 0, (int)memoryStream.Position, target.AddPackage);
                                }
                            }
                        }
                        memoryStream.Position = 0;
                        convertor.UncheckPage();
                        convertor.UnregisterActivator();
                        target.PublishTreeNode.AllocateStream(sourceField, 0, (int)memoryStream.Position, target.AddPackage);
                        target.PublishTreeNode.UncheckClient(target.AddPackage);
                        break;
                    }
                // Sets bytes per pixel for predictor reversal: 1 by default, 3 for
                // ConfigSet.childVersion, 4 for ConfigSet.variableID, plus 1 with extra samples,
                // so RGB with an extra sample gives 4.
                case TiffCompression.LZW:
                    {
                        byte[] tileBuffer = null;
                        long length2 = 0;
                        int[] accumulated = new int[4];
                        int xPixels = this.ToggleAssistant;
                        int pixelCounter = 0;
                        int realPixelSize = 1;
                        switch (this.childVersion)
                        {
                            case ConfigSet.childVersion:
                                realPixelSize = 3;
                                break;
                            case ConfigSet.variableID:
                                realPixelSize = 4;
                                break;
                        }
                        if (this.idCollection != null)
                        {
                            realPixelSize++;
                        }
                        // tiffStream wraps buffer, so each Decode reads the chunk that tiffStream2
                        // just loaded; both stream positions are reset to 0 before every decode.
                        MemoryStream tiffStream = new MemoryStream(buffer);
                        PdfMemoryStream decodedStream = new PdfMemoryStream(0x800000); // 8MB
                        LzwFilter decoder = new LzwFilter(null, true);
                        int offset = 0;
                        target.PublishTreeNode.OpenEditor((int)parameters, 0);
                        for (int i = 0; i < addressToken.Length; i++)
                        {
                            // Running sums, the row counter and the decoder state are reset per
                            // strip, because each strip is decoded on its own.
                            accumulated[0] = accumulated[1] = accumulated[2] = accumulated[3] = 0;
                            pixelCounter = 0;
                            offset = 0;
                            decoder.AddPackage(null, true);
                            decoder.BeginDecode();
                            source.Seek(addressToken[i], SeekOrigin.Begin);
                            GroupContext tiffStream2 = new GroupContext(source, fontPosition[i]);
                            readed = tiffStream2.Read(buffer, 0, buffer.Length);
                            while (readed > 0)
                            {
                                tiffStream.Position = 0;
                                decodedStream.Position = 0;
                                decoder.PublishTreeNode();
                                decoder.Decode(tiffStream, decodedStream);
                                tileBuffer = decodedStream.Buffer;
                                length2 = decodedStream.Position;
                                // Predictor 2 reversal adds to each byte the previous value of the
                                // same channel, modulo 256. With 3-byte pixels, 10,5,3,2 becomes
                                // 10,5,3,12. Sums reset after width × realPixelSize bytes, one
                                // row, and pixelCounter carries across chunks, so a row split
                                // between reads continues correctly.
                                if (this.previousCaption == 2)
                                {
                                    for (int m = 0; m < length2; m++)
                                    {
                                        offset = m % realPixelSize;
                                        tileBuffer[m] = (byte)((int)(tileBuffer[m] + accumulated[offset]) % 256);
                                        accumulated[offset] = tileBuffer[m];
                                        pixelCounter++;
                                        pixelCounter = pixelCounter % (xPixels * realPixelSize);
                                        if (pixelCounter == 0)
                                        {
                                            accumulated[0] = accumulated[1] = accumulated[2] = accumulated[3] = 0;
                                            pixelCounter = 0;
                                            offset = 0;
                                        }
                                    }
                                }
                                // With extra samples the fourth byte of each group is dropped,
                                // exactly as in the Deflate branch.
                                if (this.idCollection != null)
                                {
                                    if (swapBuffer.Length < length2)
                                    {
                                        swapBuffer = new byte[length2];
                                    }
                                    readed = 0;
                                    for (int m = 0; m < length2; m = m + 4)
                                    {
                                        swapBuffer[readed++] = tileBuffer[m];
                                        if ((m + 1) < length2)
                                        {
                                            swapBuffer[readed++] = tileBuffer[(m + 1)];
                                        }
                                        if ((m + 2) < length2)
                                        {
                                            swapBuffer[readed++] = tileBuffer[(m + 2)];
                                        }
                                    }
                                    memoryStream.Position = 0;
                                    int read2 = convertor.CloneView(swapBuffer, 0, readed);
                                    target.PublishTreeNode.AllocateStream(sourceField, 0, (int)memoryStream.Position, target.AddPackage);
                                }
                                else
                                {
                                    memoryStream.Position = 0;
                                    int read2 = convertor.CloneView(tileBuffer, 0, (int)length2);
                                    target.PublishTreeNode.AllocateStream(sourceField, 0, (int)memoryStream.Position, target.AddPackage);
                                }
                                readed = tiffStream2.Read(buffer, 0, buffer.Length);
                            }
                        }
                        memoryStream.Position = 0;
                        convertor.UncheckPage();
                        convertor.UnregisterActivator();
                        target.PublishTreeNode.AllocateStream(sourceField, 0, (int)memoryStream.Position, target.AddPackage);
                        target.PublishTreeNode.UncheckClient(target.AddPackage);
                        break;
                    }
                case TiffCompression.CCITT1D:
                case TiffCompression.Group3Fax:
                case TiffCompression.Group4Fax:
                    {
                        // Builds the same source-encoding parameters as ClearProject. This branch
                        // does not call OpenEditor or UncheckClient; its finished result passes
                        // through target.PublishTreeNode.TestReference and is written to
                        // target.AddPackage in one step.
                        PdfCosDictionary parameters2 = new PdfCosDictionary();
                        parameters2[PdfNames.Columns] = new PdfCosNumber(this.ToggleAssistant);
                        int encoding = this.generatorDisposed == TiffCompression.Group4Fax ? -1 : (this.generatorDisposed == TiffCompression.CCITT1D ? 1 : 0);
                        parameters2[PdfNames.K] = new PdfCosNumber(encoding);
                        if (this.childVersion == ConfigSet.uriInitialized)
                        {
                            parameters2[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                        }
                        else
                        {
                            parameters2[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                        }

                        int rowsBuffer = 0;
                        int stripsPerImageBuffer = 1;
                        if (this.variableID.ContainsKey(TemplateType.nameAvailable))
                        {
                            rowsBuffer = (int)this.variableID[TemplateType.nameAvailable].QuoteEmulator;
                        }
                        if (this.variableID.ContainsKey(TemplateType.currentNames))
                        {
                            stripsPerImageBuffer = (int)this.variableID[TemplateType.currentNames].QuoteEmulator;
                        }

                        PdfBlockStream tempCcittStream = new PdfBlockStream();
                        // Each Group4Fax or CCITT1D strip is read whole and decoded by its own
                        // DeviceType. The row count is the smaller of the rows left and the rows
                        // per strip: a height of 100 with 40 rows per strip gives 40, 40 and 20.
                        // With no row entry, each strip gets the full height.
                        if ((this.generatorDisposed == TiffCompression.Group4Fax) || (this.generatorDisposed == TiffCompression.CCITT1D))
                        {
                            List<byte[]> stripsBuffer = new List<byte[]>();
                            int rowsPerStrip = this.UncheckAssembly;
                            int rows = this.UncheckAssembly;
                            for (int i = 0; i < addressToken.Length; i++)
                            {
                                // The first strip outside the source ends the loop, and strips
                                // decoded before it stay in tempCcittStream.
                                if (!IsWithinStream(source, addressToken[i], fontPosition[i]))
                                {
                                    break;
                                }
                                source.Seek(addressToken[i], SeekOrigin.Begin);
                                byte[] buffer2 = new byte[(int)fontPosition[i]];
                                source.Read(buffer2, 0, buffer2.Length);
                                stripsBuffer.Clear();
                                stripsBuffer.Add(buffer2);
                                if (rowsBuffer != 0)
                                {
                                    rows = Math.Min(rowsPerStrip, rowsBuffer);
                                }
                                DeviceType tiffEncoder = new DeviceType(this.generatorDisposed, this.ToggleAssistant, rows, rowsBuffer, stripsBuffer, stripsPerImageBuffer);
                                PdfBlockStream encodedBuffer = tiffEncoder.OrderAspect();
                                encodedBuffer.WriteTo(tempCcittStream);
                                // rowsPerStrip counts the rows still left, shrinking by the
                                // per-strip row count after each strip.
                                rowsPerStrip -= rowsBuffer;
                            }
                        }
                        else
                        {
                            // For the remaining fax type, Rows is added when known, and each strip
                            // is decoded through AssistantToken, with OrderAspect called between
                            // strips; Rows is removed afterwards.
                            if (rowsBuffer != 0)
                            {
                                parameters2[PdfNames.Rows] = new PdfCosNumber(rowsBuffer);
                            }
                            AssistantToken cmxp = new AssistantToken(parameters2);

                            for (int i = 0; i < categoryHandle.Count; i++)
                            {
                                source.Seek(addressToken[i], SeekOrigin.Begin);
                                GroupContext tiffStream2 = new GroupContext(source, fontPosition[i]);
                                PdfBlockStream target2 = new PdfBlockStream();
                                bool success = cmxp.CloneStub(tiffStream2, target2);
                                target2.WriteTo(tempCcittStream);
                                cmxp.OrderAspect();
                            }
                            parameters2[PdfNames.Rows] = null;
                        }

                        // The combined rows are rewound, re-encoded by CcittEncoder and passed
                        // through TestReference with the handler's parameters before being written
                        // to the target.
                        tempCcittStream.Position = 0;
                        CcittEncoder encoder = new CcittEncoder(this.ToggleAssistant, this.UncheckAssembly, tempCcittStream, false);
                        tempCcittStream = (PdfBlockStream)encoder.Encode();
                        tempCcittStream = (PdfBlockStream)target.PublishTreeNode.TestReference(tempCcittStream, (int)parameters, 0);
                        tempCcittStream.WriteTo(target.AddPackage);
                        break;
                    }
                // JPEG data produces no output in this handler.
                case TiffCompression.JPEG:
                case TiffCompression.JPEG2:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Deferred handler for the SMask. It walks the same strips but keeps only the byte at
        /// position 3 of each 4-byte group, forwarding through its own convertor into the fixed 1
        /// MB outPutBuffer4Alpha. Offsets are rebuilt only when absent, so normally those left by
        /// IncreaseProcess are reused.
        /// </summary>
        private void EnableBuilder(Stream source, DockingPaneType target, long parameters)
        {
            if (addressToken == null)
            {
                AllocateStream();
            }
            if (addressToken == null)
            {
                return;
            }
            byte[] buffer = new byte[0x100000]; // 1MB
            byte[] swapBuffer = new byte[0x100000]; // 1MB
            int readed = 0;
            byte[] outPutBuffer4Alpha = new byte[0x100000]; // 1MB
            int notUsed = 0;
            MemoryStream memoryStream = new MemoryStream(outPutBuffer4Alpha);
            BitmapDesigner convertor = new BitmapDesigner(memoryStream, TemplateList.uriInitialized, ConditionInfo.categoryHandle);
            switch (this.generatorDisposed)
            {
                case TiffCompression.Uncompressed:
                    {
                        target.PublishTreeNode.OpenEditor((int)parameters, 0);
                        for (int i = 0; i < addressToken.Length; i++)
                        {
                            source.Seek(addressToken[i], SeekOrigin.Begin);
                            GroupContext tiffStream = new GroupContext(source, fontPosition[i]);
                            readed = tiffStream.Read(buffer, 0, buffer.Length);
                            while (readed > 0)
                            {
                                notUsed = 0;
                                // Takes the fourth byte of each group: 8 bytes R G B A R G B A
                                // give the 2 alpha bytes at indexes 3 and 7.
                                for (int m = 0; m < readed; m = m + 4)
                                {
                                    swapBuffer[notUsed++] = buffer[m + 3];
                                }
                                memoryStream.Position = 0;
                                int read = convertor.CloneView(swapBuffer, 0, notUsed);
                                target.PublishTreeNode.AllocateStream(outPutBuffer4Alpha, 0, (int)memoryStream.Position, target.AddPackage);
                                readed = tiffStream.Read(buffer, 0, buffer.Length);
                            }
                        }
                        memoryStream.Position = 0;
                        convertor.UncheckPage();
                        convertor.UnregisterActivator();
                        target.PublishTreeNode.AllocateStream(outPutBuffer4Alpha, 0, (int)memoryStream.Position, target.AddPackage);
                        target.PublishTreeNode.UncheckClient(target.AddPackage);
                        break;
                    }
                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:
                    {
                        byte[] tileBuffer = null;
                        long length2 = 0;
                        PdfMemoryStream decodedData = new PdfMemoryStream(0x800000); // 8MB
                        BitmapDesigner convertor2 = new BitmapDesigner(decodedData, TemplateList.generatorDisposed, ConditionInfo.categoryHandle);
                        target.PublishTreeNode.OpenEditor((int)parameters, 0);
                        for (int i = 0; i < addressToken.Length; i++)
                        {
                            source.Seek(addressToken[i], SeekOrigin.Begin);
                            GroupContext tiffStream = new GroupContext(source, fontPosition[i]);
                            readed = tiffStream.Read(buffer, 0, buffer.Length);
                            while (readed > 0)
                            {
                                decodedData.Position = 0;
                                int read = convertor2.CloneView(buffer, 0, readed);
                                tileBuffer = decodedData.Buffer;
                                length2 = decodedData.Position;
                                notUsed = 0;
                                // The m + 3 check skips an incomplete last group: 10 decoded bytes
                                // give only the bytes at 3 and 7.
                                for (int m = 0; m < length2; m = m + 4)
                                {
                                    if ((m + 3) < length2)
                                    {
                                        swapBuffer[notUsed++] = tileBuffer[(m + 3)];
                                    }
                                }
                                memoryStream.Position = 0;
                                int read2 = convertor.CloneView(swapBuffer, 0, notUsed);
                                target.PublishTreeNode.AllocateStream(outPutBuffer4Alpha, 0, (int)memoryStream.Position, target.AddPackage);
                                readed = tiffStream.Read(buffer, 0, buffer.Length);
                            }
                            // The per-strip flush of convertor2 mirrors IncreaseProcess, so the
                            // last decoded bytes of each strip also give up their alpha.
                            decodedData.Position = 0;
                            convertor2.UncheckPage();
                            convertor2.UnregisterActivator();
                            tileBuffer = decodedData.Buffer;
                            length2 = decodedData.Position;
                            if (length2 > 0)
                            {
                                notUsed = 0;
                                for (int m = 0; m < length2; m = m + 4)
                                {
                                    if ((m + 3) < length2)
                                    {
                                        swapBuffer[notUsed++] = tileBuffer[(m + 3)];
                                    }
                                }
                                memoryStream.Position = 0;
                                int read2 = convertor.CloneView(swapBuffer, 0, notUsed);
                                target.PublishTreeNode.AllocateStream(outPutBuffer4Alpha, 0, (int)memoryStream.Position, target.AddPackage);
                            }
                        }
                        memoryStream.Position = 0;
                        convertor.UncheckPage();
                        convertor.UnregisterActivator();
                        target.PublishTreeNode.AllocateStream(outPutBuffer4Alpha, 0, (int)memoryStream.Position, target.AddPackage);
                        target.PublishTreeNode.UncheckClient(target.AddPackage);
                        break;
                    }
                case TiffCompression.LZW:
                    {
                        byte[] tileBuffer = null;
                        long length2 = 0;
                        int[] accumulated = new int[4];
                        int xPixels = this.ToggleAssistant;
                        int pixelCounter = 0;
                        // Unlike IncreaseProcess, the pixel size here is 3, or 4 with extra
                        // samples, whatever the color kind.
                        int realPixelSize = 3;
                        if (this.idCollection != null)
                        {
                            realPixelSize = 4;
                        }
                        MemoryStream tiffStream = new MemoryStream(buffer);
                        PdfMemoryStream decodedStream = new PdfMemoryStream(0x800000); // 8MB
                        LzwFilter decoder = new LzwFilter(null, true);
                        int offset = 0;
                        target.PublishTreeNode.OpenEditor((int)parameters, 0);
                        for (int i = 0; i < addressToken.Length; i++)
                        {
                            accumulated[0] = accumulated[1] = accumulated[2] = accumulated[3] = 0;
                            pixelCounter = 0;
                            offset = 0;
                            decoder.AddPackage(null, true);
                            decoder.BeginDecode();
                            source.Seek(addressToken[i], SeekOrigin.Begin);
                            GroupContext tiffStream2 = new GroupContext(source, fontPosition[i]);
                            readed = tiffStream2.Read(buffer, 0, buffer.Length);
                            while (readed > 0)
                            {
                                tiffStream.Position = 0;
                                decodedStream.Position = 0;
                                decoder.Decode(tiffStream, decodedStream);
                                tileBuffer = decodedStream.Buffer;
                                length2 = decodedStream.Position;
                                // Predictor reversal works exactly as in IncreaseProcess and must
                                // run before alpha extraction, since the alpha bytes are
                                // differenced too.
                                if (this.previousCaption == 2)
                                {
                                    for (int m = 0; m < length2; m++)
                                    {
                                        offset = m % realPixelSize;
                                        tileBuffer[m] = (byte)((int)(tileBuffer[m] + accumulated[offset]) % 256);
                                        accumulated[offset] = tileBuffer[m];
                                        pixelCounter++;
                                        pixelCounter = pixelCounter % (xPixels * realPixelSize);
                                        if (pixelCounter == 0)
                                        {
                                            accumulated[0] = accumulated[1] = accumulated[2] = accumulated[3] = 0;
                                            pixelCounter = 0;
                                            offset = 0;
                                        }
                                    }
                                }
                                // Only the byte at position 3 of each complete 4-byte group is
                                // kept for the mask.
                                notUsed = 0;
                                for (int m = 0; m < length2; m = m + 4)
                                {
                                    if ((m + 3) < length2)
                                    {
                                        swapBuffer[notUsed++] = tileBuffer[(m + 3)];
                                    }
                                }
                                memoryStream.Position = 0;
                                int read2 = convertor.CloneView(swapBuffer, 0, notUsed);
                                target.PublishTreeNode.AllocateStream(outPutBuffer4Alpha, 0, (int)memoryStream.Position, target.AddPackage);
                                readed = tiffStream2.Read(buffer, 0, buffer.Length);
                            }
                        }
                        memoryStream.Position = 0;
                        convertor.UncheckPage();
                        convertor.UnregisterActivator();
                        target.PublishTreeNode.AllocateStream(outPutBuffer4Alpha, 0, (int)memoryStream.Position, target.AddPackage);
                        target.PublishTreeNode.UncheckClient(target.AddPackage);
                        break;
                    }
                // Fax and JPEG compressions produce no mask data; the mask stream receives nothing
                // from this handler.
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
