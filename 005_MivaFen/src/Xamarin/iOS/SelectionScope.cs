/*
 * Turns an image, described by DockingPaneList-keyed NodeDesigner entries and stored in a
 * BitmapSite source stream, into a PDF image stream (PdfCosStream) with an optional soft mask.
 * Callers fill the entry dictionary through AttachConfig. They then call CloseContext,
 * PrintDatabase, NavigateDrive and InsertCommand to load the per-sample values, the extra-channel
 * values, the palette and the strip bytes into fields, and finally ClearSymbol, which reads those
 * fields to choose the colour space, filter and decode parameters. When the constructor's bool is
 * false, pixel data is decoded, split and recompressed immediately from the strips collected in
 * uriID. When it is true, ClearSymbol returns ControlFactory streams whose uriID handlers,
 * SplitPage and DetachOptions, stream the image and mask straight from the source. Every offset
 * and length read from the source is bounds-checked with FitsInStream before it drives a seek or
 * an allocation.
 */
using System;
using System.Collections.Generic;
using System.IO;


using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Holds one image's entries and everything derived from them, so one instance serves a single
    /// image from loading through the deferred callbacks.
    /// </summary>
    internal class SelectionScope
    {
        /// <summary>
        /// When true, ConnectVector returns ControlFactory streams whose data comes later from
        /// SplitPage and DetachOptions; when false, all pixel data is built in memory during
        /// ClearSymbol.
        /// </summary>
        private bool previousOutput;

        /// <summary>
        /// Compression read from the DockingPaneList.nextCategory entry in ClearSymbol,
        /// TiffCompression.Uncompressed when absent; SplitPage and DetachOptions switch on this
        /// field, not on a parameter.
        /// </summary>
        private TiffCompression activeLock;
        /// <summary>
        /// VectorStack value read from the mandatory DockingPaneList.lastPath entry in ClearSymbol;
        /// it selects the colour space and, in SplitPage's LZW branch, the bytes per pixel.
        /// </summary>
        private VectorStack lastNames;
        /// <summary>
        /// Predictor value from the DockingPaneList.urlList entry, 1 when absent; only the value 2
        /// makes the LZW paths add each byte to the previous byte of the same channel.
        /// </summary>
        private int firstColor;
        /// <summary>
        /// Source of all inline entry values and of the strip bytes; every loader seeks and reads
        /// its RebuildAddin stream, so loaders must not run interleaved.
        /// </summary>
        private BitmapSite rootSession;

        /// <summary>
        /// Entries keyed by DockingPaneList; this class only reads them, callers add them through
        /// AttachConfig.
        /// </summary>
        private Dictionary<DockingPaneList, NodeDesigner> nextCategory;

        /// <summary>
        /// Strip start offsets, paired by index with the byte counts in childGenerator; both are
        /// filled by ReduceAddin, and a null lastPath means the pair is unusable.
        /// </summary>
        private uint[] lastPath;
        private uint[] childGenerator;

        /// <summary>
        /// Raw strip bytes in strip order: uriID is filled by ClosePane and consumed by
        /// ConnectVector, pathCache is filled by EditIcon and exposed through DisconnectImage.
        /// </summary>
        private List<byte[]> uriID;
        private List<byte[]> pathCache;
        /// <summary>
        /// Palette built by NavigateDrive, three interleaved bytes per entry; ClearSymbol turns it
        /// into an Indexed colour space.
        /// </summary>
        private byte[] lastHandler;
        /// <summary>
        /// Per-sample values from CloseContext; element 0 becomes BitsPerComponent, and the array
        /// length becomes Colors for the LZW predictor.
        /// </summary>
        private uint[] wrapperCollection;
        /// <summary>
        /// Set by PrintDatabase; any non-null value makes ConnectVector, SplitPage and
        /// DetachOptions treat the pixels as carrying an extra channel that is split off into a
        /// mask.
        /// </summary>
        private uint[] valuesList;

        /// <summary>
        /// The BitmapSite argument becomes rootSession and the bool argument becomes the
        /// deferred-output flag; the parameter names match other fields, not the ones they are
        /// stored in.
        /// </summary>
        internal SelectionScope(BitmapSite previousOutput, bool activeLock)
        {
            this.rootSession = previousOutput;
            this.previousOutput = activeLock;

            this.nextCategory = new Dictionary<DockingPaneList, NodeDesigner>();

            // Both byte lists start empty so that the loaders can append without null checks, and
            // ConnectVector can iterate uriID even when InsertCommand found nothing.
            this.uriID = new List<byte[]>();
            this.pathCache = new List<byte[]>();
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so entries added through it are seen by every
        /// later loader and property.
        /// </summary>
        internal Dictionary<DockingPaneList, NodeDesigner> AttachConfig
        {
            get { return this.nextCategory; }
        }

        /// <summary>
        /// Strips read by ClosePane, in the order of the offsets.
        /// </summary>
        internal List<byte[]> DetachMenuItem
        {
            get { return this.uriID; }
        }

        /// <summary>
        /// Strips read by EditIcon; the image conversion in this class never uses them.
        /// </summary>
        internal List<byte[]> DisconnectImage
        {
            get { return this.pathCache; }
        }

        /// <summary>
        /// Palette from NavigateDrive; assigning it directly changes what ClearSymbol emits for the
        /// VectorStack.firstColor case.
        /// </summary>
        internal byte[] HideReference
        {
            get { return this.lastHandler; }
            set { this.lastHandler = value; }
        }

        /// <summary>
        /// Setting this replaces CloseContext's result; ConnectVector throws for non-fax
        /// compressions when it is null.
        /// </summary>
        internal uint[] ShowDatabase
        {
            get { return this.wrapperCollection; }
            set { this.wrapperCollection = value; }
        }

        /// <summary>
        /// Setting this to null or non-null switches the mask handling on or off for ConnectVector
        /// and the deferred writers.
        /// </summary>
        internal uint[] LoadNetwork
        {
            get { return this.valuesList; }
            set { this.valuesList = value; }
        }

        /// <summary>
        /// Image width in pixels as used by ConnectVector, NavigatePath, the CCITT encoders and
        /// SplitPage's predictor; it is -1 when the DockingPaneList.lastNames entry is missing, and
        /// that value is written to the PDF Width as is.
        /// </summary>
        internal int CopyDevice
        {
            get
            {
                int width = -1;

                // ContainsKey is tested before indexing because the dictionary indexer throws
                // KeyNotFoundException for a missing key.
                if (this.nextCategory.ContainsKey(DockingPaneList.lastNames))
                {
                    width = (int)this.nextCategory[DockingPaneList.lastNames].RebuildAddin;
                }

                return width;
            }
        }

        /// <summary>
        /// Image height from the DockingPaneList.firstColor entry, -1 when absent; it becomes the
        /// PDF Height and the line count given to CcittEncoder.
        /// </summary>
        internal int CleanAssistant
        {
            get
            {
                int height = -1;

                if (this.nextCategory.ContainsKey(DockingPaneList.firstColor))
                {
                    height = (int)this.nextCategory[DockingPaneList.firstColor].RebuildAddin;
                }

                return height;
            }
        }

        /// <summary>
        /// Reads RebuildTextFile of DockingPaneList.variableHeader and casts it to int before
        /// widening it back to double, so 72.6 yields 72.0; it is 0 when the entry is absent.
        /// </summary>
        internal double OrderTemplate
        {
            get
            {
                double dpiY = 0;

                if (this.nextCategory.ContainsKey(DockingPaneList.variableHeader))
                {
                    dpiY = (int)this.nextCategory[DockingPaneList.variableHeader].RebuildTextFile;
                }

                return dpiY;
            }
        }

        /// <summary>
        /// Same rule as OrderTemplate, applied to the DockingPaneList.previousAddress entry.
        /// </summary>
        internal double BatchBuildMenuItem
        {
            get
            {
                double dpiX = 0;

                if (this.nextCategory.ContainsKey(DockingPaneList.previousAddress))
                {
                    dpiX = (int)this.nextCategory[DockingPaneList.previousAddress].RebuildTextFile;
                }

                return dpiX;
            }
        }

        /// <summary>
        /// Inline value of DockingPaneList.windowList, -1 when absent.
        /// </summary>
        internal int RemoveBitmap
        {
            get
            {
                int bitsPerSample = -1;

                if (this.nextCategory.ContainsKey(DockingPaneList.windowList))
                {
                    bitsPerSample = (int)this.nextCategory[DockingPaneList.windowList].RebuildAddin;
                }

                return bitsPerSample;
            }
        }

        /// <summary>
        /// Inline value of DockingPaneList.containerCache, -1 when absent.
        /// </summary>
        internal int DisconnectCondition
        {
            get
            {
                int colors = -1;

                if (this.nextCategory.ContainsKey(DockingPaneList.containerCache))
                {
                    colors = (int)this.nextCategory[DockingPaneList.containerCache].RebuildAddin;
                }

                return colors;
            }
        }

        /// <summary>
        /// Loads strip bytes from one of two entry pairs. When namesPosition and managerSet are
        /// both present, EditIcon fills pathCache and ClosePane is not run. Otherwise currentQuery
        /// and sessionInitialized send the bytes to uriID through ClosePane. With neither pair,
        /// nothing is read.
        /// </summary>
        internal void InsertCommand()
        {
            if (this.nextCategory.ContainsKey(DockingPaneList.namesPosition) && this.nextCategory.ContainsKey(DockingPaneList.managerSet))
            {
                this.EditIcon();
                return;
            }

            // CloseContext must already have run for ClosePane's 16-bit byte swap to see
            // wrapperCollection.
            if (this.nextCategory.ContainsKey(DockingPaneList.currentQuery) && this.nextCategory.ContainsKey(DockingPaneList.sessionInitialized))
            {
                this.ClosePane();
            }
        }

        /// <summary>
        /// Reads a list of offsets from the namesPosition entry and a list of lengths from
        /// managerSet, then copies each slice of the source into pathCache. Any failed bounds
        /// check, count mismatch or short read stops the copy, and the slices already added stay in
        /// the list.
        /// </summary>
        internal void EditIcon()
        {
            if (this.nextCategory.ContainsKey(DockingPaneList.namesPosition) && this.nextCategory.ContainsKey(DockingPaneList.managerSet))
            {
                NodeDesigner redChannelInfo = this.nextCategory[DockingPaneList.namesPosition];

                // A single-value entry holds its value inline in RebuildAddin; otherwise
                // RebuildAddin is the position of a value array, and count × 2 bytes from that
                // position must lie inside the stream before seeking.
                if (redChannelInfo.RegisterAssembly != 1 && !FitsInStream(this.rootSession.RebuildAddin, redChannelInfo.RebuildAddin, (long)redChannelInfo.RegisterAssembly * 2))
                {
                    return;
                }

                // A count of 0 gives an empty array, so the copy loop below adds nothing.
                uint[] redChannelOffsets = new uint[redChannelInfo.RegisterAssembly];

                if (redChannelOffsets.Length == 1)
                {
                    redChannelOffsets[0] = redChannelInfo.RebuildAddin;
                }
                else
                {
                    // Values are read back to back from the array position; ShowQueue equal to
                    // ViewScope.lastNames selects ProcessDockingPane, and any other value selects
                    // NavigateTemplate.
                    this.rootSession.RebuildAddin.Seek(redChannelInfo.RebuildAddin, SeekOrigin.Begin);

                    for (int i = 0; i < redChannelOffsets.Length; ++i)
                    {
                        if (redChannelInfo.ShowQueue == ViewScope.lastNames)
                        {
                            redChannelOffsets[i] = this.rootSession.ProcessDockingPane();
                        }
                        else
                        {
                            redChannelOffsets[i] = this.rootSession.NavigateTemplate();
                        }
                    }
                }

                // The lengths are read after the offsets because reading the offset array moves
                // the stream position.
                NodeDesigner greenChannelInfo = this.nextCategory[DockingPaneList.managerSet];

                if (greenChannelInfo.RegisterAssembly != 1 && !FitsInStream(this.rootSession.RebuildAddin, greenChannelInfo.RebuildAddin, (long)greenChannelInfo.RegisterAssembly * 2))
                {
                    return;
                }

                uint[] greenChannelOffsets = new uint[greenChannelInfo.RegisterAssembly];

                if (greenChannelOffsets.Length == 1)
                {
                    greenChannelOffsets[0] = greenChannelInfo.RebuildAddin;
                }
                else
                {
                    this.rootSession.RebuildAddin.Seek(greenChannelInfo.RebuildAddin, SeekOrigin.Begin);

                    for (int i = 0; i < greenChannelOffsets.Length; ++i)
                    {
                        if (greenChannelInfo.ShowQueue == ViewScope.lastNames)
                        {
                            greenChannelOffsets[i] = this.rootSession.ProcessDockingPane();
                        }
                        else
                        {
                            greenChannelOffsets[i] = this.rootSession.NavigateTemplate();
                        }
                    }
                }

                // Offsets and lengths are paired by index, so unequal counts abandon the copy
                // before any bytes are read.
                if (greenChannelOffsets.Length != redChannelOffsets.Length)
                {
                    return;
                }

                for (int i = 0; i < redChannelOffsets.Length; ++i)
                {
                    // Example: with stream length 1000, offset 900 and length 200, the check fails
                    // because 200 > 100, so no 200-byte buffer is allocated.
                    if (!FitsInStream(this.rootSession.RebuildAddin, redChannelOffsets[i], greenChannelOffsets[i]))
                    {
                        return;
                    }

                    byte[] imageData = new byte[greenChannelOffsets[i]];
                    this.rootSession.RebuildAddin.Seek(redChannelOffsets[i], SeekOrigin.Begin);

                    // A short Read ends the copy, and a partial slice is never added.
                    if (this.rootSession.RebuildAddin.Read(imageData, 0, imageData.Length) != imageData.Length)
                    {
                        return;
                    }

                    this.pathCache.Add(imageData);
                }

                return;
            }
        }

        /// <summary>
        /// Fills lastPath with offsets from currentQuery and childGenerator with lengths from
        /// sessionInitialized, using the same inline-or-array rule as EditIcon. Callers test
        /// lastPath for null to know whether both arrays are usable. If either key is absent, both
        /// fields keep whatever they held before.
        /// </summary>
        private void ReduceAddin()
        {
            if (this.nextCategory.ContainsKey(DockingPaneList.currentQuery) && this.nextCategory.ContainsKey(DockingPaneList.sessionInitialized))
            {
                NodeDesigner imageOffsetInfo = this.nextCategory[DockingPaneList.currentQuery];

                if (imageOffsetInfo.RegisterAssembly != 1 && !FitsInStream(this.rootSession.RebuildAddin, imageOffsetInfo.RebuildAddin, (long)imageOffsetInfo.RegisterAssembly * 2))
                {
                    // Failure is signalled only through a null lastPath; ClosePane, SplitPage and
                    // DetachOptions return when they see it.
                    this.lastPath = null;
                    return;
                }

                // The offsets are stored before the lengths are validated, so a later failure
                // below has to null lastPath again.
                this.lastPath = new uint[imageOffsetInfo.RegisterAssembly];

                if (this.lastPath.Length == 1)
                {
                    this.lastPath[0] = imageOffsetInfo.RebuildAddin;
                }
                else
                {
                    this.rootSession.RebuildAddin.Seek(imageOffsetInfo.RebuildAddin, SeekOrigin.Begin);

                    for (int i = 0; i < this.lastPath.Length; ++i)
                    {
                        if (imageOffsetInfo.ShowQueue == ViewScope.lastNames)
                        {
                            this.lastPath[i] = this.rootSession.ProcessDockingPane();
                        }
                        else
                        {
                            this.lastPath[i] = this.rootSession.NavigateTemplate();
                        }
                    }
                }

                // Lengths are read only after the offsets succeed, because lastPath must be
                // non-null for consumers to look at childGenerator.
                NodeDesigner imageByteCountInfo = this.nextCategory[DockingPaneList.sessionInitialized];

                if (imageByteCountInfo.RegisterAssembly != 1 && !FitsInStream(this.rootSession.RebuildAddin, imageByteCountInfo.RebuildAddin, (long)imageByteCountInfo.RegisterAssembly * 2))
                {
                    this.lastPath = null;
                    return;
                }

                this.childGenerator = new uint[imageByteCountInfo.RegisterAssembly];

                if (this.childGenerator.Length == 1)
                {
                    this.childGenerator[0] = imageByteCountInfo.RebuildAddin;
                }
                else
                {
                    this.rootSession.RebuildAddin.Seek(imageByteCountInfo.RebuildAddin, SeekOrigin.Begin);

                    for (int i = 0; i < this.childGenerator.Length; ++i)
                    {
                        if (imageByteCountInfo.ShowQueue == ViewScope.lastNames)
                        {
                            this.childGenerator[i] = this.rootSession.ProcessDockingPane();
                        }
                        else
                        {
                            this.childGenerator[i] = this.rootSession.NavigateTemplate();
                        }
                    }
                }

                // Consumers loop over lastPath.Length and index childGenerator with the same
                // index, so unequal counts discard the offsets rather than let an index pass the
                // end of the shorter array.
                if (this.childGenerator.Length != this.lastPath.Length)
                {
                    this.lastPath = null;
                }
            }
        }

        /// <summary>
        /// Reads each strip described by ReduceAddin into its own byte array and appends it to
        /// uriID in strip order. It stops at the first strip that falls outside the stream or reads
        /// short, and keeps the strips read before it.
        /// </summary>
        private void ClosePane()
        {
            this.ReduceAddin();

            // A null lastPath means ReduceAddin failed, and nothing is appended.
            if (this.lastPath != null)
            {
                for (int i = 0; i < this.lastPath.Length; ++i)
                {
                    if (!FitsInStream(this.rootSession.RebuildAddin, this.lastPath[i], this.childGenerator[i]))
                    {
                        return;
                    }

                    // The buffer is sized from the checked length, so an oversized length is
                    // rejected before this allocation.
                    byte[] imageData = new byte[this.childGenerator[i]];
                    this.rootSession.RebuildAddin.Seek(this.lastPath[i], SeekOrigin.Begin);

                    if (this.rootSession.RebuildAddin.Read(imageData, 0, imageData.Length) != imageData.Length)
                    {
                        return;
                    }

                    // When the first per-sample value is 16 and the source is a DiskTree, each
                    // adjacent byte pair is swapped, so 0x12 0x34 becomes 0x34 0x12; an odd final
                    // byte is left as it is because sampleCount rounds down.
                    if (this.wrapperCollection != null && this.wrapperCollection[0] == 16 && this.rootSession is DiskTree)
                    {
                        int sampleCount = imageData.Length / 2;
                        byte temp;

                        for (int p = 0; p < sampleCount; ++p)
                        {
                            temp = imageData[p * 2];
                            imageData[p * 2] = imageData[p * 2 + 1];
                            imageData[p * 2 + 1] = temp;
                        }
                    }

                    // Strips are kept separate so that the compressed branches of ConnectVector
                    // can decode each strip on its own.
                    this.uriID.Add(imageData);
                }
            }
        }

        /// <summary>
        /// Builds lastHandler from the handlerHandle entry, whose value array holds three
        /// consecutive runs of count/3 two-byte big-endian values. The runs are interleaved so that
        /// entry i occupies bytes 3i, 3i+1 and 3i+2. The entry is always treated as an array, even
        /// when its count is 1.
        /// </summary>
        internal void NavigateDrive()
        {
            if (this.nextCategory.ContainsKey(DockingPaneList.handlerHandle))
            {
                NodeDesigner mapInfo = this.nextCategory[DockingPaneList.handlerHandle];

                if (!FitsInStream(this.rootSession.RebuildAddin, mapInfo.RebuildAddin, (long)mapInfo.RegisterAssembly * 2))
                {
                    return;
                }

                // The array has count bytes, so when count is not a multiple of 3 the last one or
                // two bytes stay 0.
                this.lastHandler = new byte[mapInfo.RegisterAssembly];

                // Example: a count of 768 gives 256 entries and a 768-byte lastHandler, and
                // ClearSymbol then reports 255 as the highest index.
                int entryCount = mapInfo.RegisterAssembly / 3;

                this.rootSession.RebuildAddin.Seek(mapInfo.RebuildAddin, SeekOrigin.Begin);

                // Two-byte scratch buffer reused for every value; each value is built as 256 ×
                // first byte + second byte.
                byte[] rgb48 = new byte[2];

                for (int i = 0; i < entryCount; i++)
                {
                    int r = this.rootSession.RebuildAddin.Read(rgb48, 0, rgb48.Length);
                    // Values above 255 are scaled from 0..65535 to 0..255 with rounding, so 65535
                    // becomes 255 and 32768 becomes 128; values 0..255 are kept unchanged.
                    int value = 256 * rgb48[0] + rgb48[1];
                    this.lastHandler[3 * i] = (value > 255) ? (byte)(((double)255 * value / 65535) + 0.5) : (byte)value;
                }

                // The second run fills the middle byte of each entry, continuing from where the
                // first run left the stream.
                for (int i = 0; i < entryCount; i++)
                {
                    this.rootSession.RebuildAddin.Read(rgb48, 0, rgb48.Length);
                    int value = 256 * rgb48[0] + rgb48[1];
                    this.lastHandler[3 * i + 1] = (value > 255) ? (byte)(((double)255 * value / 65535) + 0.5) : (byte)value;
                }

                // The third run fills the last byte of each entry.
                for (int i = 0; i < entryCount; i++)
                {
                    this.rootSession.RebuildAddin.Read(rgb48, 0, rgb48.Length);
                    int value = 256 * rgb48[0] + rgb48[1];
                    this.lastHandler[3 * i + 2] = (value > 255) ? (byte)(((double)255 * value / 65535) + 0.5) : (byte)value;
                }

                return;
            }
        }

        /// <summary>
        /// Loads wrapperCollection from the DockingPaneList.rootSession entry, inline when the
        /// count is 1 and otherwise from its array once count × 2 bytes fit. Here
        /// ViewScope.activeLock selects NavigateTemplate and every other ShowQueue value selects
        /// ProcessDockingPane. If the array does not fit, wrapperCollection keeps its previous
        /// value, and when that is null ConnectVector later throws unless the compression is a fax
        /// type.
        /// </summary>
        internal void CloseContext()
        {
            if (this.nextCategory.ContainsKey(DockingPaneList.rootSession))
            {
                NodeDesigner bitsPerSampleInfo = this.nextCategory[DockingPaneList.rootSession];

                if (bitsPerSampleInfo.RegisterAssembly == 1)
                {
                    this.wrapperCollection = new uint[1];
                    this.wrapperCollection[0] = bitsPerSampleInfo.RebuildAddin;
                }
                else if (FitsInStream(this.rootSession.RebuildAddin, bitsPerSampleInfo.RebuildAddin, (long)bitsPerSampleInfo.RegisterAssembly * 2))
                {
                    this.rootSession.RebuildAddin.Seek(bitsPerSampleInfo.RebuildAddin, SeekOrigin.Begin);

                    this.wrapperCollection = new uint[bitsPerSampleInfo.RegisterAssembly];

                    for (int i = 0; i < bitsPerSampleInfo.RegisterAssembly; ++i)
                    {
                        if (bitsPerSampleInfo.ShowQueue == ViewScope.activeLock)
                        {
                            this.wrapperCollection[i] = this.rootSession.NavigateTemplate();
                        }
                        else
                        {
                            this.wrapperCollection[i] = this.rootSession.ProcessDockingPane();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same loading rule as CloseContext, applied to the uriToken entry and storing into
        /// valuesList; when it stays null, no mask channel is assumed anywhere.
        /// </summary>
        internal void PrintDatabase()
        {
            if (this.nextCategory.ContainsKey(DockingPaneList.uriToken))
            {
                NodeDesigner colorsInfo = this.nextCategory[DockingPaneList.uriToken];

                if (colorsInfo.RegisterAssembly == 1)
                {
                    this.valuesList = new uint[1];
                    this.valuesList[0] = colorsInfo.RebuildAddin;
                }
                else if (FitsInStream(this.rootSession.RebuildAddin, colorsInfo.RebuildAddin, (long)colorsInfo.RegisterAssembly * 2))
                {
                    this.rootSession.RebuildAddin.Seek(colorsInfo.RebuildAddin, SeekOrigin.Begin);

                    this.valuesList = new uint[colorsInfo.RegisterAssembly];

                    for (int i = 0; i < colorsInfo.RegisterAssembly; ++i)
                    {
                        if (colorsInfo.ShowQueue == ViewScope.activeLock)
                        {
                            this.valuesList[i] = this.rootSession.NavigateTemplate();
                        }
                        else
                        {
                            this.valuesList[i] = this.rootSession.ProcessDockingPane();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the final image stream. The photometric entry is mandatory, compression and
        /// predictor default to Uncompressed and 1, ConnectVector produces the dictionary and data,
        /// and the colour space is added afterwards from lastNames. The bool argument is only
        /// forwarded to ControlFactory construction in deferred mode.
        /// </summary>
        internal PdfCosStream ClearSymbol(bool bitsPerSampleImages)
        {
            NodeDesigner photometricInterpretationInfo = null;
            // The default assigned here is always replaced, either by the entry's value or by the
            // throw below.
            this.lastNames = VectorStack.previousOutput;

            // Without DockingPaneList.lastPath no colour space can be chosen, so the conversion is
            // refused with a TiffDecodeException.
            if (!this.nextCategory.ContainsKey(DockingPaneList.lastPath))
            {
                throw new TiffDecodeException(MethodContext.EditConnection(27229));
            }
            else
            {
                photometricInterpretationInfo = this.nextCategory[DockingPaneList.lastPath];
                // The inline value is cast straight to the enum; a value with no VectorStack
                // member passes through and ends up with no ColorSpace below.
                this.lastNames = (VectorStack)(int)photometricInterpretationInfo.RebuildAddin;
            }

            // activeLock, firstColor and lastNames must be stored in fields before ConnectVector
            // runs, because SplitPage and DetachOptions read them later from the fields, not from
            // arguments.
            this.activeLock = TiffCompression.Uncompressed;

            if (this.nextCategory.ContainsKey(DockingPaneList.nextCategory))
            {
                NodeDesigner compressionInfo = this.nextCategory[DockingPaneList.nextCategory];
                this.activeLock = (TiffCompression)(int)compressionInfo.RebuildAddin;
            }

            this.firstColor = 1;

            if (this.nextCategory.ContainsKey(DockingPaneList.urlList))
            {
                NodeDesigner samplesInfo = this.nextCategory[DockingPaneList.urlList];
                this.firstColor = (int)samplesInfo.RebuildAddin;
            }

            PdfCosStream stream = this.ConnectVector(this.activeLock, this.firstColor, this.lastNames, bitsPerSampleImages);

            // VectorStack values not listed here get no ColorSpace entry.
            switch (this.lastNames)
            {
                case VectorStack.lastNames:
                    stream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;

                case VectorStack.nextCategory:
                    stream[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
                    break;

                // For VectorStack.firstColor, a palette from NavigateDrive produces an Indexed
                // DeviceRGB colour space whose lookup table is a separate Flate stream and whose
                // highest index is palette length / 3 − 1; without a palette the image falls back
                // to DeviceGray.
                case VectorStack.firstColor:
                    if (this.lastHandler != null)
                    {
                        PdfCosStream retVal = new PdfCosStream();
                        retVal[PdfNames.Filter] = PdfNames.FlateDecode;
                        retVal.InternalStream = Filter.RegisterAssembly(new MemoryStream(this.lastHandler));

                        PdfCosArray arr = new PdfCosArray();

                        arr.Add(PdfNames.Indexed);
                        arr.Add(PdfNames.DeviceRGB);
                        // Example: a 768-byte palette gives 255 here, so indices 0 to 255 are
                        // valid.
                        arr.Add(new PdfCosNumber(this.lastHandler.Length / 3 - 1));
                        arr.Add(retVal);

                        stream[PdfNames.ColorSpace] = arr;
                    }
                    else
                    {
                        stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    }

                    break;

                // Both of these values are written as single-channel gray.
                case VectorStack.previousOutput:
                case VectorStack.activeLock:
                    stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
            }

            return stream;
        }

        /// <summary>
        /// Creates the image dictionary and, in immediate mode, its compressed data; in deferred
        /// mode only the dictionary is filled, and the data comes from SplitPage. The predictor
        /// argument matters only in the LZW branch, and photometricInterpretation decides
        /// NavigatePath's channel layout and the fax BlackIs1 flag.
        /// </summary>
        private PdfCosStream ConnectVector(TiffCompression compression, int predictor, VectorStack photometricInterpretation, bool bitsPerSampleImages)
        {
            PdfCosStream data = null;

            // Immediate mode works from the strips already in uriID, so InsertCommand must have
            // run first.
            if (!this.previousOutput)
            {
                data = new PdfCosStream();
            }
            else
            {
                // Deferred mode reads straight from the source stream; the second argument is true
                // only when valuesList is null and the caller's flag is set.
                data = new ControlFactory(this.rootSession.RebuildAddin, this.valuesList == null && bitsPerSampleImages);
                ((ControlFactory)data).uriID += this.SplitPage;
            }

            data[PdfNames.Subtype] = PdfNames.Image;
            // Width and Height come from the entry properties, so missing entries show up here as
            // -1.
            data[PdfNames.Width] = new PdfCosNumber(this.CopyDevice);
            data[PdfNames.Height] = new PdfCosNumber(this.CleanAssistant);

            // BitsPerComponent comes from the first per-sample value. Fax data without per-sample
            // values is written as 1 bit, and any other compression without them cannot be
            // described, so it throws.
            if (this.wrapperCollection != null)
            {
                data[PdfNames.BitsPerComponent] = new PdfCosNumber(this.wrapperCollection[0]);
            }
            else if (compression == TiffCompression.Group3Fax || compression == TiffCompression.Group4Fax)
            {
                data[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
            }
            else
            {
                throw new TiffDecodeException(MethodContext.EditConnection(27308));
            }

            // hasMasking collects across strips whether any mask byte was other than 255;
            // maskedSample holds the result for the latest strip.
            bool hasMasking = false;
            bool maskedSample = false;

            PdfBlockStream maskedStream = null;

            // A mask buffer exists only when valuesList is set; NavigatePath appends the
            // extra-channel bytes to it.
            if (this.valuesList != null)
            {
                maskedStream = new PdfBlockStream();
            }

            // Decoded strips are concatenated here before the single recompression at the end of
            // each branch.
            PdfBlockStream imageStream = new PdfBlockStream();

            // Each branch sets Filter and, unless deferred, InternalStream; JPEG, JPEG2 and any
            // value without a case leave the stream with no data and no Filter.
            switch (compression)
            {
                case TiffCompression.Uncompressed:
                    data[PdfNames.Filter] = PdfNames.FlateDecode;

                    // In deferred mode only the filter is recorded, and SplitPage later produces
                    // bytes for it.
                    if (!this.previousOutput)
                    {
                        if (this.valuesList != null)
                        {
                            // Strips are split one at a time, so each strip should hold whole rows
                            // of CopyDevice pixels, since NavigatePath reads full rows.
                            for (int i = 0; i < this.uriID.Count; ++i)
                            {
                                this.NavigatePath(new MemoryStream(this.uriID[i]), photometricInterpretation, maskedStream, out maskedSample).WriteTo(imageStream);
                                hasMasking |= maskedSample;
                            }
                        }
                        else
                        {
                            // Without an extra channel the raw strip bytes are concatenated
                            // unchanged.
                            for (int i = 0; i < this.uriID.Count; ++i)
                            {
                                imageStream.Write(this.uriID[i], 0, this.uriID[i].Length);
                            }
                        }

                        // A fully opaque mask is dropped by truncating it to zero length, which
                        // keeps the SMask from being emitted below.
                        if (!hasMasking && (maskedStream != null))
                        {
                            maskedStream.SetLength(0);
                        }

                        // Rewound because the encoder or filter reads the concatenated data from
                        // the current position.
                        imageStream.Position = 0;

                        // wrapperCollection cannot be null here, because the BitsPerComponent step
                        // throws for this compression when it is. One-bit data is re-encoded with
                        // CcittEncoder and described with K -1 and BlackIs1 false, replacing the
                        // FlateDecode filter set above.
                        if (this.wrapperCollection[0] == 1)
                        {
                            CcittEncoder encoder = new CcittEncoder(this.CopyDevice, this.CleanAssistant, imageStream, photometricInterpretation == VectorStack.previousOutput);
                            data.InternalStream = encoder.Encode();

                            PdfCosDictionary decodeParms = new PdfCosDictionary();
                            decodeParms[PdfNames.Columns] = new PdfCosNumber(this.CopyDevice);
                            decodeParms[PdfNames.K] = new PdfCosNumber(-1);
                            decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(false);

                            data[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                            data[PdfNames.DecodeParms] = decodeParms;
                        }
                        else
                        {
                            // Other bit depths keep FlateDecode, and the output of
                            // Filter.RegisterAssembly becomes the stream body.
                            data.InternalStream = Filter.RegisterAssembly(imageStream);
                        }
                    }

                    break;
                // Deflate strips are passed through Filter.RebuildTextFile one by one, optionally
                // split, joined, and compressed once as a single Flate stream.
                case TiffCompression.Zip:
                case TiffCompression.AdobeDeflate:
                    if (!this.previousOutput)
                    {
                        for (int i = 0; i < this.uriID.Count; ++i)
                        {
                            PdfBlockStream buffer = Filter.RebuildTextFile(new MemoryStream(this.uriID[i]));

                            if (this.valuesList != null)
                            {
                                buffer = this.NavigatePath(buffer, photometricInterpretation, maskedStream, out maskedSample);
                            }

                            // maskedSample is only changed by NavigatePath; without valuesList it
                            // keeps the false value given at its declaration.
                            hasMasking |= maskedSample;
                            buffer.WriteTo(imageStream);
                        }

                        if (!hasMasking && (maskedStream != null))
                        {
                            maskedStream.SetLength(0);
                        }

                        imageStream.Position = 0;

                        data.InternalStream = Filter.RegisterAssembly(imageStream);
                    }

                    // The filter is set after the data so that deferred mode gets the same
                    // dictionary entry.
                    data[PdfNames.Filter] = PdfNames.FlateDecode;

                    break;
                case TiffCompression.LZW:
                    data[PdfNames.Filter] = PdfNames.FlateDecode;

                    if (!this.previousOutput)
                    {
                        // These parameters are never attached to the output; they only give
                        // Filter.FreeDisk the colour count, sample size, row width and predictor
                        // when predictor 2 is in use.
                        PdfCosDictionary decodeParms = new PdfCosDictionary();
                        decodeParms[PdfNames.Colors] = new PdfCosNumber(this.wrapperCollection.Length);
                        decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(this.wrapperCollection[0]);
                        decodeParms[PdfNames.Columns] = data[PdfNames.Width];
                        decodeParms[PdfNames.Predictor] = new PdfCosNumber(2);

                        // One LzwFilter is reused for all strips, and RegisterAssembly is called
                        // on it before each strip is decoded.
                        LzwFilter lzwFilter = new LzwFilter(null);

                        for (int i = 0; i < this.uriID.Count; ++i)
                        {
                            lzwFilter.RegisterAssembly(null, false);

                            PdfBlockStream uncompressedBuffer = lzwFilter.BatchBuildMethod(new MemoryStream(this.uriID[i]));

                            // Predictor 2 output replaces the decoded buffer before any mask
                            // splitting, so NavigatePath sees the reconstructed samples.
                            if (predictor == 2)
                            {
                                PdfBlockStream predictorBuffer = new PdfBlockStream();
                                Filter.FreeDisk(uncompressedBuffer, decodeParms, predictorBuffer, true);
                                uncompressedBuffer = predictorBuffer;
                            }

                            if (this.valuesList != null)
                            {
                                uncompressedBuffer = this.NavigatePath(uncompressedBuffer, photometricInterpretation, maskedStream, out maskedSample);
                            }

                            hasMasking |= maskedSample;
                            uncompressedBuffer.WriteTo(imageStream);
                        }

                        if (!hasMasking && (maskedStream != null))
                        {
                            maskedStream.SetLength(0);
                        }

                        imageStream.Position = 0;

                        // Same 1-bit CCITT re-encoding as the Uncompressed branch, applied after
                        // LZW decoding.
                        if (this.wrapperCollection[0] == 1)
                        {
                            CcittEncoder encoder = new CcittEncoder(this.CopyDevice, this.CleanAssistant, imageStream, photometricInterpretation == VectorStack.previousOutput);
                            data.InternalStream = encoder.Encode();

                            PdfCosDictionary decodeParmsCcitt = new PdfCosDictionary();
                            decodeParmsCcitt[PdfNames.Columns] = new PdfCosNumber(this.CopyDevice);
                            decodeParmsCcitt[PdfNames.K] = new PdfCosNumber(-1);
                            decodeParmsCcitt[PdfNames.BlackIs1] = new PdfCosBoolean(false);

                            data[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                            data[PdfNames.DecodeParms] = decodeParmsCcitt;
                        }
                        else
                        {
                            data.InternalStream = Filter.RegisterAssembly(imageStream);
                        }
                    }

                    break;
                // All three fax variants are decoded and then re-encoded with CcittEncoder, in
                // this method for immediate mode or in SplitPage for deferred mode.
                case TiffCompression.CCITT1D:
                case TiffCompression.Group3Fax:
                case TiffCompression.Group4Fax:
                    {
                        PdfCosDictionary decodeParms = new PdfCosDictionary();
                        decodeParms[PdfNames.Columns] = new PdfCosNumber(this.CopyDevice);

                        // K is 0 for Group3Fax, 1 for CCITT1D and -1 for Group4Fax; this value
                        // reaches only LineInvoker, because K is overwritten before the dictionary
                        // is attached.
                        int k =
                            (compression == TiffCompression.Group3Fax) ? 0 :
                            (compression == TiffCompression.CCITT1D) ? 1 : -1;

                        decodeParms[PdfNames.K] = new PdfCosNumber(k);

                        // BlackIs1 is true only for VectorStack.previousOutput, and this same
                        // dictionary is attached to the output below.
                        if (photometricInterpretation == VectorStack.previousOutput)
                        {
                            decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                        }
                        else
                        {
                            decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                        }

                        // rows comes from firstUserData and is 0 when absent; rowsToAdd comes from
                        // lastHandler and is 1 when absent. Both are passed to DatabaseEventArgs.
                        int rows = 0;
                        int rowsToAdd = 1;

                        if (this.nextCategory.ContainsKey(DockingPaneList.firstUserData))
                        {
                            rows = (int)this.nextCategory[DockingPaneList.firstUserData].RebuildAddin;
                        }

                        if (this.nextCategory.ContainsKey(DockingPaneList.lastHandler))
                        {
                            rowsToAdd = (int)this.nextCategory[DockingPaneList.lastHandler].RebuildAddin;
                        }

                        if (!this.previousOutput)
                        {
                            // Group4Fax and CCITT1D strips are decoded together by one
                            // DatabaseEventArgs; Group3Fax strips go one at a time through
                            // LineInvoker, which gets Rows only while the loop runs.
                            if (compression == TiffCompression.Group4Fax || compression == TiffCompression.CCITT1D)
                            {
                                DatabaseEventArgs decoder = new DatabaseEventArgs(compression, this.CopyDevice, this.CleanAssistant, rows, this.uriID, rowsToAdd);
                                imageStream = decoder.DeployForm();
                            }
                            else
                            {
                                if (this.nextCategory.ContainsKey(DockingPaneList.firstUserData))
                                {
                                    decodeParms[PdfNames.Rows] = new PdfCosNumber(this.nextCategory[DockingPaneList.firstUserData].RebuildAddin);
                                }

                                LineInvoker ccittConverter = new LineInvoker(decodeParms);

                                for (int i = 0; i < this.uriID.Count; ++i)
                                {
                                    PdfBlockStream outStrm = new PdfBlockStream();

                                    // The return value of CheckDevice is not used; whatever
                                    // outStrm received is appended regardless.
                                    bool writeResult = ccittConverter.CheckDevice(new PdfMemoryStream(this.uriID[i]), outStrm);

                                    outStrm.WriteTo(imageStream);
                                    // DeployForm is called after every strip, before the converter
                                    // is reused for the next one.
                                    ccittConverter.DeployForm();
                                }

                                // Rows is set to null again before decodeParms is attached to the
                                // output.
                                decodeParms[PdfNames.Rows] = null;
                            }

                            imageStream.Position = 0;
                            // Every fax variant is re-encoded here with BlackIs1 false passed to
                            // the encoder, and K is then set to -1 for all of them, including
                            // deferred mode, where SplitPage re-encodes the same way.
                            CcittEncoder encoder = new CcittEncoder(this.CopyDevice, this.CleanAssistant, imageStream, false);
                            data.InternalStream = encoder.Encode();
                        }

                        data[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                        decodeParms[PdfNames.K] = new PdfCosNumber(-1);
                        data[PdfNames.DecodeParms] = decodeParms;
                    }

                    break;
                case TiffCompression.JPEG:
                case TiffCompression.JPEG2:
                    break;
            }

            // A mask is emitted when the immediate split found bytes other than 255, or in
            // deferred mode whenever valuesList exists, because the mask bytes are only read later
            // by DetachOptions.
            bool maskingFinished = (maskedStream != null && maskedStream.Length > 0) || (this.previousOutput && this.valuesList != null);

            if (maskingFinished)
            {
                PdfCosStream smask = null;

                if (this.previousOutput)
                {
                    // Deferred mask streams are fed by DetachOptions, and they receive the
                    // caller's flag directly rather than the valuesList-adjusted value used for
                    // the image.
                    smask = new ControlFactory(this.rootSession.RebuildAddin, bitsPerSampleImages);
                    ((ControlFactory)smask).uriID += this.DetachOptions;
                }
                else
                {
                    smask = new PdfCosStream();
                }

                // The mask has the image's dimensions and uses the first per-sample value as its
                // sample size.
                smask[PdfNames.Width] = new PdfCosNumber(this.CopyDevice);
                smask[PdfNames.Height] = new PdfCosNumber(this.CleanAssistant);
                smask[PdfNames.BitsPerComponent] = new PdfCosNumber(this.wrapperCollection[0]);
                smask[PdfNames.Subtype] = PdfNames.Image;
                smask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                smask[PdfNames.Filter] = PdfNames.FlateDecode;

                // In immediate mode the mask bytes collected by NavigatePath are compressed into
                // the mask body.
                if (!this.previousOutput)
                {
                    smask.InternalStream = Filter.RegisterAssembly(maskedStream);
                }

                // The SMask is linked from the image dictionary, so the two streams travel
                // together.
                data[PdfNames.SMask] = smask;
            }

            return data;
        }

        /// <summary>
        /// Splits interleaved samples into colour bytes, returned as a new stream, and
        /// extra-channel bytes, appended to maskedBuffer, one row of CopyDevice pixels at a time.
        /// The default layout is two bytes per pixel with one colour byte, and only
        /// VectorStack.lastNames switches to a colour-plus-extra layout. maskedSample becomes true
        /// when any extra byte differs from 255.
        /// </summary>
        private PdfBlockStream NavigatePath(Stream buffer, VectorStack photometricInterpretation, Stream maskedBuffer, out bool maskedSample)
        {
            PdfBlockStream srcStream = new PdfBlockStream();

            int srcBytesPerRow = 0;
            int dstBytesPerRow = 0;
            int srcChannelCount = 2;
            int dstChannelCount = 1;
            int maskChannelCount = 1;
            int count = this.CopyDevice;

            maskedSample = false;

            if (photometricInterpretation == VectorStack.lastNames)
            {
                if (this.wrapperCollection.Length >= 4)
                {
                    srcChannelCount = 0;

                    for (int i = 0; i < this.wrapperCollection.Length; ++i)
                    {
                        srcChannelCount += (int)this.wrapperCollection[i];
                    }

                    srcChannelCount /= 8;

                    // With at least four per-sample values, the byte sizes come from the bit
                    // counts: [8,8,8,8] gives 4 source bytes and 3 colour bytes per pixel.
                    dstChannelCount = (int)(this.wrapperCollection[0] + this.wrapperCollection[1] + this.wrapperCollection[2]) / 8;
                    maskChannelCount = 1;
                }
                else
                {
                    // Fewer than four per-sample values fall back to a fixed 4-in, 3-out layout.
                    srcChannelCount = 4;
                    dstChannelCount = 3;
                    maskChannelCount = 1;
                }

            }

            // Example: a width of 100 in the RGB layout reads 400-byte rows and writes 300-byte
            // rows.
            srcBytesPerRow = srcChannelCount * count;
            dstBytesPerRow = dstChannelCount * count;

            byte[] srcRow = new byte[srcBytesPerRow];
            byte[] dstRow = new byte[dstBytesPerRow];

            // Example with width 2: the source row 10 20 30 255 40 50 60 128 yields colour bytes
            // 10 20 30 40 50 60 and mask bytes 255 128, and sets maskedSample because 128 is not
            // 255.
            while (buffer.Read(srcRow, 0, srcRow.Length) > 0)
            {
                for (int r = 0; r < count; ++r)
                {
                    Array.Copy(srcRow, srcChannelCount * r, dstRow, dstChannelCount * r, dstChannelCount);
                }

                if (maskedBuffer != null)
                {
                    for (int r = 0; r < count; ++r)
                    {
                        // The extra bytes of each pixel start right after its colour bytes; they
                        // are written even if the caller later truncates the mask.
                        maskedBuffer.Write(srcRow, srcChannelCount * r + dstChannelCount, maskChannelCount);

                        for (int j = 0; j < maskChannelCount; ++j)
                        {
                            if (srcRow[srcChannelCount * r + dstChannelCount + j] != 255)
                            {
                                maskedSample = true;
                            }
                        }
                    }
                }

                // Each full row of colour bytes is appended once per Read, so the returned stream
                // is rows × dstBytesPerRow bytes long.
                srcStream.Write(dstRow, 0, dstRow.Length);
            }

            return srcStream;
        }

        /// <summary>
        /// Checks that the range from offset to offset + length lies inside the stream without
        /// computing offset + length, so large values cannot overflow: with length 100, offset 90
        /// and length 20, the check fails because 20 &gt; 100 − 90. Negative values are rejected,
        /// and a zero length exactly at the stream end passes.
        /// </summary>
        private static bool FitsInStream(Stream stream, long offset, long length)
        {
            long streamLength = stream.Length;
            return offset >= 0 && length >= 0 && offset <= streamLength && length <= streamLength - offset;
        }

        /// <summary>
        /// Deferred writer for the image data, attached to the ControlFactory by ConnectVector. It
        /// reloads the strip offsets, then for the stored compression decodes each strip in chunks.
        /// When valuesList is set it drops the fourth byte of every four, passes the bytes through
        /// tk into bufferDst, and forwards each chunk's output to operatorToken.FreeDisk.ClosePane.
        /// Except for fax data, operatorToken.FreeDisk.ReduceAddin starts the sequence, and
        /// AttachConfig, DetachMenuItem, a last ClosePane and NavigateDrive end it.
        /// </summary>
        private void SplitPage(Stream buffer, CommandInvoker operatorToken, long pageResources)
        {
            // ReduceAddin is called on every invocation, so the offsets are always read fresh from
            // rootSession rather than reused from an earlier call.
            this.ReduceAddin();

            if (this.lastPath == null)
            {
                return;
            }

            // Fixed scratch buffers: 1 MiB for source chunks and for the reduced pixel bytes, and
            // 5 MiB that tk writes into through memDst.
            byte[] bufferSrc = new byte[1024 * 1024];
            byte[] bufferImg = new byte[1024 * 1024];
            byte[] bufferDst = new byte[5 * 1024 * 1024];
            MemoryStream memDst = new MemoryStream(bufferDst);
            // tk is shared by all strips and all branches except the fax one, so its output forms
            // one continuous sequence for the page.
            ConnectionInvoker tk = new ConnectionInvoker(memDst, PaneToken.previousOutput, BitmapQueue.uriID);

            int j = 0;
            int r = 0;

            switch (this.activeLock)
            {
                case TiffCompression.Uncompressed:
                    {
                        operatorToken.FreeDisk.ReduceAddin((int)pageResources, 0);

                        // Each strip is read through a PaneInfo limited to that strip's byte
                        // count, so chunk reads stop at the strip end.
                        for (int i = 0; i < this.lastPath.Length; ++i)
                        {
                            buffer.Seek(this.lastPath[i], SeekOrigin.Begin);

                            PaneInfo imageDataInfo = new PaneInfo(buffer, this.childGenerator[i]);

                            r = imageDataInfo.Read(bufferSrc, 0, bufferSrc.Length);

                            while (r > 0)
                            {
                                // Keeps bytes 0, 1 and 2 of every 4-byte group counted from the
                                // start of the chunk, so 10 20 30 255 40 50 60 128 becomes 10 20
                                // 30 40 50 60.
                                if (this.valuesList != null)
                                {
                                    j = 0;

                                    for (int k = 0; k < r; k += 4)
                                    {
                                        bufferImg[j++] = bufferSrc[k];
                                        bufferImg[j++] = bufferSrc[k + 1];
                                        bufferImg[j++] = bufferSrc[k + 2];
                                    }

                                    // memDst is rewound before each ResolveReference, so
                                    // memDst.Position afterwards is exactly the number of bytes
                                    // produced for this chunk, and only those bytes are forwarded.
                                    memDst.Position = 0;
                                    int result = tk.ResolveReference(bufferImg, 0, j);
                                    operatorToken.FreeDisk.ClosePane(bufferDst, 0, (int)memDst.Position, operatorToken.RegisterAssembly);
                                }
                                else
                                {
                                    memDst.Position = 0;
                                    int result = tk.ResolveReference(bufferSrc, 0, r);
                                    operatorToken.FreeDisk.ClosePane(bufferDst, 0, (int)memDst.Position, operatorToken.RegisterAssembly);
                                }

                                r = imageDataInfo.Read(bufferSrc, 0, bufferSrc.Length);
                            }
                        }

                        // After the last strip, whatever tk writes during AttachConfig and
                        // DetachMenuItem is forwarded before NavigateDrive is called.
                        memDst.Position = 0;
                        tk.AttachConfig();
                        tk.DetachMenuItem();
                        operatorToken.FreeDisk.ClosePane(bufferDst, 0, (int)memDst.Position, operatorToken.RegisterAssembly);
                        operatorToken.FreeDisk.NavigateDrive(operatorToken.RegisterAssembly);
                    }

                    return;

                // Deflate data goes through two stages: t writes into the 8 MiB PdfMemoryStream p,
                // and the valid bytes in p.Buffer (up to p.Position) then go through tk exactly
                // like uncompressed bytes.
                case TiffCompression.Zip:
                case TiffCompression.AdobeDeflate:
                    {
                        byte[] result  = null;
                        long resultSize = 0;

                        PdfMemoryStream p = new PdfMemoryStream(8 * 1024 * 1024);
                        // t uses PaneToken.activeLock, while tk uses PaneToken.previousOutput.
                        ConnectionInvoker t = new ConnectionInvoker(p, PaneToken.activeLock, BitmapQueue.uriID);
                        operatorToken.FreeDisk.ReduceAddin((int)pageResources, 0);

                        for (int i = 0; i < this.lastPath.Length; ++i)
                        {
                            buffer.Seek(this.lastPath[i], SeekOrigin.Begin);
                            PaneInfo imageDataInfo = new PaneInfo(buffer, this.childGenerator[i]);

                            r = imageDataInfo.Read(bufferSrc, 0, bufferSrc.Length);

                            while (r > 0)
                            {
                                // p is rewound per chunk, so p.Buffer holds only this chunk's
                                // output, up to p.Position.
                                p.Position = 0;
                                t.ResolveReference(bufferSrc, 0, r);

                                result = p.Buffer;
                                resultSize = p.Position;

                                if (this.valuesList != null)
                                {
                                    j = 0;

                                    // The output need not end on a 4-byte boundary, so the second
                                    // and third bytes of a group are copied only when they exist.
                                    for (int k = 0; k < resultSize; k += 4)
                                    {
                                        bufferImg[j++] = result[k];

                                        if (k + 1 < resultSize)
                                        {
                                            bufferImg[j++] = result[k + 1];
                                        }

                                        if (k + 2 < resultSize)
                                        {
                                            bufferImg[j++] = result[k + 2];
                                        }
                                    }

                                    memDst.Position = 0;
                                    tk.ResolveReference(bufferImg, 0, j);
                                    operatorToken.FreeDisk.ClosePane(bufferDst, 0, (int)memDst.Position, operatorToken.RegisterAssembly);
                                }
                                else
                                {
                                    memDst.Position = 0;
                                    tk.ResolveReference(result, 0, (int)resultSize);
                                    operatorToken.FreeDisk.ClosePane(bufferDst, 0, (int)memDst.Position, operatorToken.RegisterAssembly);
                                }

                                r = imageDataInfo.Read(bufferSrc, 0, bufferSrc.Length);
                            }

                            // t is finished once per strip, and what it writes then goes through
                            // the same reduction and forwarding as the chunks, but only when it
                            // produced bytes.
                            p.Position = 0;
                            t.AttachConfig();
                            t.DetachMenuItem();

                            result = p.Buffer;
                            resultSize = p.Position;

                            if (resultSize > 0)
                            {
                                if (this.valuesList != null)
                                {
                                    j = 0;

                                    for (int k = 0; k < resultSize; k += 4)
                                    {
                                        bufferImg[j++] = result[k];

                                        if (k + 1 < resultSize)
                                        {
                                            bufferImg[j++] = result[k + 1];
                                        }

                                        if (k + 2 < resultSize)
                                        {
                                            bufferImg[j++] = result[k + 2];
                                        }
                                    }

                                    memDst.Position = 0;
                                    tk.ResolveReference(bufferImg, 0, j);
                                    operatorToken.FreeDisk.ClosePane(bufferDst, 0, (int)memDst.Position, operatorToken.RegisterAssembly);
                                }
                                else
                                {
                                    memDst.Position = 0;
                                    tk.ResolveReference(result, 0, (int)resultSize);
                                    operatorToken.FreeDisk.ClosePane(bufferDst, 0, (int)memDst.Position, operatorToken.RegisterAssembly);
                                }
                            }
                        }

                        // The shared tk is finished once, after all strips.
                        memDst.Position = 0;
                        tk.AttachConfig();
                        tk.DetachMenuItem();
                        operatorToken.FreeDisk.ClosePane(bufferDst, 0, (int)memDst.Position, operatorToken.RegisterAssembly);
                        operatorToken.FreeDisk.NavigateDrive(operatorToken.RegisterAssembly);
                    }

                    return;

                case TiffCompression.LZW:
                    {
                        MemoryStream memSrc = new MemoryStream(bufferSrc);
                        PdfMemoryStream p = new PdfMemoryStream(8 * 1024 * 1024);
                        // The LzwFilter is set up with RegisterAssembly and BeginDecode before
                        // each strip, and FreeDisk is called before each chunk is decoded.
                        LzwFilter lzwFilter = new LzwFilter(null, true);

                        int[] lastPixel = new int[4];
                        int pixelCounter = 0;
                        int channelCounter = 0;
                        int channelCount = 0;

                        // Bytes per pixel for the predictor: 3 for VectorStack.lastNames, 4 for
                        // nextCategory and 1 otherwise, plus one when valuesList is set.
                        switch (this.lastNames)
                        {
                            case VectorStack.lastNames:
                                channelCount = 3;
                                break;
                            case VectorStack.nextCategory:
                                channelCount = 4;
                                break;
                            default:
                                channelCount = 1;
                                break;
                        }

                        if (this.valuesList != null)
                        {
                            channelCount += 1;
                        }

                        int widthInPixels = this.CopyDevice;

                        operatorToken.FreeDisk.ReduceAddin((int)pageResources, 0);

                        for (int i = 0; i < this.lastPath.Length; ++i)
                        {
                            // Predictor history and counters restart at each strip.
                            lastPixel[0] = lastPixel[1] = lastPixel[2] = lastPixel[3] = 0;
                            pixelCounter = 0;
                            channelCounter = 0;

                            lzwFilter.RegisterAssembly(null, true);
                            lzwFilter.BeginDecode();

                            buffer.Seek(this.lastPath[i], SeekOrigin.Begin);

                            PaneInfo imageDataInfo = new PaneInfo(buffer, this.childGenerator[i]);

                            r = imageDataInfo.Read(bufferSrc, 0, bufferSrc.Length);

                            while (r > 0)
                            {
                                // Both streams are rewound so that each chunk decodes from the
                                // start of bufferSrc into the start of p.
                                memSrc.Position = 0;

                                p.Position = 0;

                                lzwFilter.FreeDisk();
                                lzwFilter.Decode(memSrc, p);

                                byte[] result = p.Buffer;

                                long resultSize = p.Position;

                                if (this.firstColor == 2)
                                {
                                    // Predictor 2 adds each byte, modulo 256, to the previous byte
                                    // of the same channel, and the history clears after
                                    // widthInPixels × channelCount bytes. Example with 3 channels:
                                    // 10 20 30 1 2 3 becomes 10 20 30 11 22 33.
                                    for (int k = 0; k < resultSize; k++)
                                    {
                                        channelCounter = k % channelCount;
                                        result[k] = (byte)((result[k] + lastPixel[channelCounter]) % 256);
                                        lastPixel[channelCounter] = result[k];

                                        pixelCounter++;
                                        pixelCounter %= widthInPixels * channelCount;

                                        if (pixelCounter == 0)
                                        {
                                            lastPixel[0] = lastPixel[1] = lastPixel[2] = lastPixel[3] = 0;
                                            pixelCounter = 0;
                                            channelCounter = 0;
                                        }
                                    }
                                }

                                // Reduction and forwarding work as in the Deflate branch, applied
                                // to the reconstructed bytes.
                                if (this.valuesList != null)
                                {
                                    j = 0;

                                    for (int k = 0; k < resultSize; k += 4)
                                    {
                                        bufferImg[j++] = result[k];

                                        if (k + 1 < resultSize)
                                        {
                                            bufferImg[j++] = result[k + 1];
                                        }

                                        if (k + 2 < resultSize)
                                        {
                                            bufferImg[j++] = result[k + 2];
                                        }
                                    }

                                    memDst.Position = 0;
                                    tk.ResolveReference(bufferImg, 0, j);
                                    operatorToken.FreeDisk.ClosePane(bufferDst, 0, (int)memDst.Position, operatorToken.RegisterAssembly);
                                }
                                else
                                {
                                    memDst.Position = 0;
                                    tk.ResolveReference(result, 0, (int)resultSize);
                                    operatorToken.FreeDisk.ClosePane(bufferDst, 0, (int)memDst.Position, operatorToken.RegisterAssembly);
                                }

                                r = imageDataInfo.Read(bufferSrc, 0, bufferSrc.Length);
                            }
                        }

                        memDst.Position = 0;
                        tk.AttachConfig();
                        tk.DetachMenuItem();
                        operatorToken.FreeDisk.ClosePane(bufferDst, 0, (int)memDst.Position, operatorToken.RegisterAssembly);
                        operatorToken.FreeDisk.NavigateDrive(operatorToken.RegisterAssembly);
                    }

                    return;

                // Fax strips are decoded, re-encoded as a whole image with CcittEncoder and
                // written in one piece, without going through tk.
                case TiffCompression.Group3Fax:
                case TiffCompression.Group4Fax:
                case TiffCompression.CCITT1D:
                    {
                        PdfCosDictionary decodeParms = new PdfCosDictionary();
                        decodeParms[PdfNames.Columns] = new PdfCosNumber(this.CopyDevice);

                        // Same K mapping as in ConnectVector: 1 for CCITT1D, 0 for Group3Fax, -1
                        // otherwise.
                        int k =
                            (this.activeLock == TiffCompression.CCITT1D) ? 1 :
                            (this.activeLock == TiffCompression.Group3Fax) ? 0 : -1;

                        decodeParms[PdfNames.K] = new PdfCosNumber(k);

                        if (this.lastNames == VectorStack.previousOutput)
                        {
                            decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                        }
                        else
                        {
                            decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                        }

                        int rows = 0;
                        int rowsToAdd = 1;

                        if (this.nextCategory.ContainsKey(DockingPaneList.firstUserData))
                        {
                            rows = (int)this.nextCategory[DockingPaneList.firstUserData].RebuildAddin;
                        }

                        if (this.nextCategory.ContainsKey(DockingPaneList.lastHandler))
                        {
                            rowsToAdd = (int)this.nextCategory[DockingPaneList.lastHandler].RebuildAddin;
                        }

                        PdfBlockStream imageStream = new PdfBlockStream();

                        // Group4Fax and CCITT1D strips are decoded one by one, each by its own
                        // DatabaseEventArgs.
                        if (this.activeLock == TiffCompression.Group4Fax || this.activeLock == TiffCompression.CCITT1D)
                        {
                            List<byte[]> dataList = new List<byte[]>();

                            // cLinesPerStrip starts at the image height and drops by rows after
                            // each strip, and when rows is set each strip decodes min(remaining,
                            // rows) lines. Example: with height 100 and rows 40, the strips get
                            // 40, 40 and 20 lines.
                            int cLinesPerStrip = this.CleanAssistant;
                            int cLines = this.CleanAssistant;

                            for (int i = 0; i < this.lastPath.Length; ++i)
                            {
                                // A strip that falls outside the source ends the loop, and the
                                // strips already decoded are still encoded and written.
                                if (!FitsInStream(buffer, this.lastPath[i], this.childGenerator[i]))
                                {
                                    break;
                                }

                                buffer.Seek(this.lastPath[i], SeekOrigin.Begin);

                                byte[] stripData = new byte[this.childGenerator[i]];
                                buffer.Read(stripData, 0, stripData.Length);

                                // dataList is cleared and reused so that each decoder sees only
                                // its own strip.
                                dataList.Clear();
                                dataList.Add(stripData);

                                if (rows != 0)
                                {
                                    cLines = Math.Min(cLinesPerStrip, rows);
                                }

                                DatabaseEventArgs decoder = new DatabaseEventArgs(this.activeLock, this.CopyDevice, cLines, rows, dataList, rowsToAdd);

                                PdfBlockStream memStream = decoder.DeployForm();

                                memStream.WriteTo(imageStream);

                                cLinesPerStrip -= rows;
                            }
                        }
                        else
                        {
                            // Group3Fax strips are converted by LineInvoker reading each strip
                            // directly from the source; Rows is set only when rows is nonzero and
                            // is cleared afterwards.
                            if (rows != 0)
                            {
                                decodeParms[PdfNames.Rows] = new PdfCosNumber(rows);
                            }

                            LineInvoker ccittConverter = new LineInvoker(decodeParms);

                            for (int i = 0; i < this.uriID.Count; ++i)
                            {
                                buffer.Seek(this.lastPath[i], SeekOrigin.Begin);
                                PaneInfo paneToken = new PaneInfo(buffer, this.childGenerator[i]);

                                PdfBlockStream outStrm = new PdfBlockStream();

                                bool writeResult = ccittConverter.CheckDevice(paneToken, outStrm);

                                outStrm.WriteTo(imageStream);
                                ccittConverter.DeployForm();
                            }

                            decodeParms[PdfNames.Rows] = null;
                        }

                        // Both casts need the returned streams to be PdfBlockStream instances, or
                        // an InvalidCastException is thrown. The encoded data passes through
                        // operatorToken.FreeDisk.InsertCommand with pageResources and is written
                        // to operatorToken.RegisterAssembly.
                        imageStream.Position = 0;
                        CcittEncoder encoder = new CcittEncoder(this.CopyDevice, this.CleanAssistant, imageStream, false);

                        imageStream = (PdfBlockStream)encoder.Encode();

                        imageStream = (PdfBlockStream)operatorToken.FreeDisk.InsertCommand(imageStream, (int)pageResources, 0);

                        imageStream.WriteTo(operatorToken.RegisterAssembly);
                    }

                    return;
            }
        }

        /// <summary>
        /// Deferred writer for the soft mask. It reuses lastPath and childGenerator when SplitPage
        /// has already loaded them, and otherwise loads them itself. For each compression it keeps
        /// only the fourth byte of every 4-byte group and streams it through tk to operatorToken
        /// the same way SplitPage does. Compressions other than Uncompressed, Zip, AdobeDeflate and
        /// LZW write nothing.
        /// </summary>
        private void DetachOptions(Stream buffer, CommandInvoker operatorToken, long pageResources)
        {
            if (this.lastPath == null)
            {
                this.ReduceAddin();
            }

            // The second check covers a failed load, leaving nothing to write.
            if (this.lastPath == null)
            {
                return;
            }

            byte[] bufferSrc = new byte[1024 * 1024];
            byte[] bufferImg = new byte[1024 * 1024];
            int imgSize = 0;
            byte[] bufferDst = new byte[5 * 1024 * 1024];
            MemoryStream memDst = new MemoryStream(bufferDst);
            ConnectionInvoker tk = new ConnectionInvoker(memDst, PaneToken.previousOutput, BitmapQueue.uriID);

            int r = 0;

            switch (this.activeLock)
            {
                case TiffCompression.Uncompressed:
                    {
                        operatorToken.FreeDisk.ReduceAddin((int)pageResources, 0);

                        for (int i = 0; i < this.lastPath.Length; ++i)
                        {
                            buffer.Seek(this.lastPath[i], SeekOrigin.Begin);

                            PaneInfo imageDataInfo = new PaneInfo(buffer, this.childGenerator[i]);

                            r = imageDataInfo.Read(bufferSrc, 0, bufferSrc.Length);

                            while (r > 0)
                            {
                                imgSize = 0;

                                // Example: 10 20 30 255 40 50 60 128 gives the mask bytes 255 128.
                                for (int k = 0; k < r; k += 4)
                                {
                                    bufferImg[imgSize++] = bufferSrc[k + 3];
                                }

                                memDst.Position = 0;
                                tk.ResolveReference(bufferImg, 0, imgSize);
                                operatorToken.FreeDisk.ClosePane(bufferDst, 0, (int)memDst.Position, operatorToken.RegisterAssembly);

                                r = imageDataInfo.Read(bufferSrc, 0, bufferSrc.Length);
                            }
                        }

                        memDst.Position = 0;
                        tk.AttachConfig();
                        tk.DetachMenuItem();
                        operatorToken.FreeDisk.ClosePane(bufferDst, 0, (int)memDst.Position, operatorToken.RegisterAssembly);
                        operatorToken.FreeDisk.NavigateDrive(operatorToken.RegisterAssembly);
                    }

                    return;

                case TiffCompression.Zip:
                case TiffCompression.AdobeDeflate:
                    {
                        byte[] result = null;
                        long resultSize = 0;

                        PdfMemoryStream p = new PdfMemoryStream(8 * 1024 * 1024);
                        ConnectionInvoker t = new ConnectionInvoker(p, PaneToken.activeLock, BitmapQueue.uriID);
                        operatorToken.FreeDisk.ReduceAddin((int)pageResources, 0);

                        for (int i = 0; i < this.lastPath.Length; ++i)
                        {
                            buffer.Seek(this.lastPath[i], SeekOrigin.Begin);

                            PaneInfo imageDataInfo = new PaneInfo(buffer, this.childGenerator[i]);

                            r = imageDataInfo.Read(bufferSrc, 0, bufferSrc.Length);

                            while (r > 0)
                            {
                                p.Position = 0;
                                // As in SplitPage, t writes the chunk's output into p, and the
                                // mask bytes are then taken from p.Buffer.
                                int result2 = t.ResolveReference(bufferSrc, 0, r);

                                result = p.Buffer;
                                resultSize = p.Position;

                                imgSize = 0;

                                for (int k = 0; k < resultSize; k += 4)
                                {
                                    // A trailing partial group without a fourth byte contributes
                                    // nothing.
                                    if (k + 3 < resultSize)
                                    {
                                        bufferImg[imgSize++] = result[k + 3];
                                    }
                                }

                                memDst.Position = 0;
                                result2 = tk.ResolveReference(bufferImg, 0, imgSize);
                                operatorToken.FreeDisk.ClosePane(bufferDst, 0, (int)memDst.Position, operatorToken.RegisterAssembly);

                                r = imageDataInfo.Read(bufferSrc, 0, bufferSrc.Length);
                            }

                            p.Position = 0;
                            t.AttachConfig();
                            t.DetachMenuItem();

                            result = p.Buffer;
                            resultSize = p.Position;

                            if (resultSize > 0)
                            {
                                imgSize = 0;

                                for (int k = 0; k < resultSize; k += 4)
                                {
                                    if (k + 3 < resultSize)
                                    {
                                        bufferImg[imgSize++] = result[k + 3];
                                    }
                                }

                                memDst.Position = 0;
                                int result3 = tk.ResolveReference(bufferImg, 0, imgSize);
                                operatorToken.FreeDisk.ClosePane(bufferDst, 0, (int)memDst.Position, operatorToken.RegisterAssembly);
                            }
                        }

                        memDst.Position = 0;
                        tk.AttachConfig();
                        tk.DetachMenuItem();
                        operatorToken.FreeDisk.ClosePane(bufferDst, 0, (int)memDst.Position, operatorToken.RegisterAssembly);
                        operatorToken.FreeDisk.NavigateDrive(operatorToken.RegisterAssembly);
                    }

                    return;

                case TiffCompression.LZW:
                    {
                        MemoryStream memSrc = new MemoryStream(bufferSrc);
                        PdfMemoryStream p = new PdfMemoryStream(8 * 1024 * 1024);
                        LzwFilter lzwFilter = new LzwFilter(null, true);

                        int[] lastPixel = new int[4];
                        int pixelCounter = 0;
                        int channelCounter = 0;
                        // The channel count is 3, or 4 with valuesList, regardless of lastNames.
                        int channelCount = 3;

                        if (this.valuesList != null)
                        {
                            channelCount = 4;
                        }

                        int widthInPixels = this.CopyDevice;

                        operatorToken.FreeDisk.ReduceAddin((int)pageResources, 0);

                        for (int i = 0; i < this.lastPath.Length; ++i)
                        {
                            lastPixel[0] = lastPixel[1] = lastPixel[2] = lastPixel[3] = 0;
                            pixelCounter = 0;
                            channelCounter = 0;

                            lzwFilter.RegisterAssembly(null, true);
                            lzwFilter.BeginDecode();

                            long t2 = buffer.Seek(this.lastPath[i], SeekOrigin.Begin);

                            PaneInfo imageDataInfo = new PaneInfo(buffer, this.childGenerator[i]);

                            r = imageDataInfo.Read(bufferSrc, 0, bufferSrc.Length);

                            while (r > 0)
                            {
                                memSrc.Position = 0;

                                p.Position = 0;

                                lzwFilter.Decode(memSrc, p);

                                byte[] result = p.Buffer;

                                long resultSize = p.Position;

                                // The same predictor 2 reconstruction as in SplitPage runs first,
                                // so the mask bytes are taken from reconstructed samples.
                                if (this.firstColor == 2)
                                {
                                    for (int k = 0; k < resultSize; k++)
                                    {
                                        channelCounter = k % channelCount;
                                        result[k] = (byte)((result[k] + lastPixel[channelCounter]) % 256);
                                        lastPixel[channelCounter] = result[k];

                                        pixelCounter++;
                                        pixelCounter %= widthInPixels * channelCount;

                                        if (pixelCounter == 0)
                                        {
                                            lastPixel[0] = lastPixel[1] = lastPixel[2] = lastPixel[3] = 0;
                                            pixelCounter = 0;
                                            channelCounter = 0;
                                        }
                                    }
                                }

                                imgSize = 0;

                                for (int k = 0; k < resultSize; k += 4)
                                {
                                    if (k + 3 < resultSize)
                                    {
                                        bufferImg[imgSize++] = result[k + 3];
                                    }
                                }

                                memDst.Position = 0;
                                int result2 = tk.ResolveReference(bufferImg, 0, imgSize);
                                operatorToken.FreeDisk.ClosePane(bufferDst, 0, (int)memDst.Position, operatorToken.RegisterAssembly);

                                r = imageDataInfo.Read(bufferSrc, 0, bufferSrc.Length);
                            }
                        }

                        // The shared tk is finished once, after all strips, and its output is
                        // forwarded before NavigateDrive.
                        memDst.Position = 0;
                        tk.AttachConfig();
                        tk.DetachMenuItem();
                        operatorToken.FreeDisk.ClosePane(bufferDst, 0, (int)memDst.Position, operatorToken.RegisterAssembly);
                        operatorToken.FreeDisk.NavigateDrive(operatorToken.RegisterAssembly);
                    }

                    return;
            }
        }
    }
}
