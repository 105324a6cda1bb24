/*
 * Converts one TIFF image, described by the tag entries in wrapperMap, into a PDF image stream
 * with an optional soft-mask image. The fields are filled step by step: PrintToolbar loads strip
 * offsets and strip bytes, AttachSolution and ReplaceStream load the bit depths and extra samples,
 * and ListComponent loads the palette. DisconnectPartition reads all of these fields, so those
 * steps must run before EnableTemplate. When the constructor's bool is false, strips are decoded,
 * split into color and alpha, and recompressed at once. When it is true, the streams are
 * BitmapOptions objects whose handlerInstance event later runs GenerateSelection or SearchMenu to
 * stream the data out. Every read goes through handlerHandle.FindTemplate, so each method seeks to
 * its own offset before reading.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Win
{
    /// <summary>
    /// Holds one image's tag map and everything derived from it. previousNode and handlerInstance
    /// are only ever appended to, so loading strips twice on one instance adds them twice.
    /// </summary>
    internal class TemplateAttribute
    {
        /// <summary>
        /// Chooses deferred output: when true, DisconnectPartition returns BitmapOptions streams
        /// whose data is produced later by the event handlers, instead of filling InternalStream
        /// now.
        /// </summary>
        private bool lastFont;
        /// <summary>
        /// Compression read by EnableTemplate; it defaults to Uncompressed when the map has no
        /// DiskAttribute.wrapperMap entry, and the deferred writers switch on it.
        /// </summary>
        private Imaging.Tiff.TiffCompression lastPath;
        /// <summary>
        /// Selects the color space in EnableTemplate and the CCITT BlackIs1 value; it comes from
        /// the required DiskAttribute.rootUrl entry.
        /// </summary>
        private ProcessQueue wrapperCount;
        /// <summary>
        /// Predictor value; defaults to 1, and only the value 2 makes the LZW paths undo horizontal
        /// differencing.
        /// </summary>
        private int propStoreHeader;
        /// <summary>
        /// Reader over the source file; its FindTemplate stream holds all strip data, and
        /// DisconnectMemory and OrderDockingPane read the values of multi-valued entries.
        /// </summary>
        private PackageDictionary handlerHandle;
        /// <summary>
        /// Tag entries keyed by DiskAttribute; each AddinDictionary carries a count
        /// (FindComponent), a value or offset (FindTemplate), and a value type (GenerateToolbar).
        /// </summary>
        private Dictionary<DiskAttribute, AddinDictionary> wrapperMap;
        /// <summary>
        /// Strip offsets from the lastManager entry, set by AttachStream; null means the offset and
        /// length tables were unusable, which makes every strip reader stop.
        /// </summary>
        private uint[] rootUrl;
        /// <summary>
        /// Strip byte counts from the lineHandle entry, index-aligned with rootUrl.
        /// </summary>
        private uint[] urlHandle;
        /// <summary>
        /// Strip bytes loaded by SortControl in strip order; DisconnectPartition decodes these when
        /// output is not deferred.
        /// </summary>
        private List<byte[]> previousNode;
        /// <summary>
        /// Strip bytes loaded by SortSolution from the queryHeader and uriPosition entries.
        /// </summary>
        private List<byte[]> handlerInstance;
        /// <summary>
        /// Palette as interleaved 8-bit RGB triplets built by ListComponent; its length over three
        /// gives the Indexed color-space size.
        /// </summary>
        private byte[] nameHandle;
        /// <summary>
        /// Bits per sample, one entry per channel; pathSet[0] becomes BitsPerComponent, and a value
        /// of 1 sends output through the CCITT encoder.
        /// </summary>
        private uint[] pathSet;
        /// <summary>
        /// Extra-sample values; any non-null value makes the converters treat the trailing sample
        /// of each pixel as alpha and route it to a soft mask.
        /// </summary>
        private uint[] lockEnabled;
        /// <summary>
        /// Takes the source reader and the deferred-output flag; only the map and the two strip
        /// lists are created here, so the array fields stay null until their loaders run.
        /// </summary>
        internal TemplateAttribute(PackageDictionary lastFont, bool lastPath)
        {
            handlerHandle = lastFont;
            this.lastFont = lastPath;
            wrapperMap = new Dictionary<DiskAttribute, AddinDictionary>();
            previousNode = new List<byte[]>();
            handlerInstance = new List<byte[]>();
        }
        /// <summary>
        /// Live tag map; entries must be present before any loader or EnableTemplate runs, because
        /// every one of them checks this map for its keys.
        /// </summary>
        internal Dictionary<DiskAttribute, AddinDictionary> DisconnectFile { get { return wrapperMap; } }
        /// <summary>
        /// Strip bytes from SortControl, in the order of the offset table.
        /// </summary>
        internal List<byte[]> AllocatePartition { get { return previousNode; } }
        /// <summary>
        /// Strip bytes from SortSolution, in the order of the offset table.
        /// </summary>
        internal List<byte[]> OrderEditor { get { return handlerInstance; } }
        /// <summary>
        /// Palette triplets; ListComponent replaces the array, and setting it to null makes
        /// EnableTemplate fall back to DeviceGray for the palette color type.
        /// </summary>
        internal byte[] IncreaseSelection { get { return nameHandle; } set { nameHandle = value; } }
        internal uint[] ConnectMemory { get { return pathSet; } set { pathSet = value; } }
        internal uint[] ChangePlugin { get { return lockEnabled; } set { lockEnabled = value; } }
        /// <summary>
        /// Image width from the DiskAttribute.wrapperCount entry, or -1 if the entry is missing; it
        /// feeds Width, CCITT Columns and the row size in LoadOptions.
        /// </summary>
        internal Int32 EditDatabase { get { int a = -1; if (wrapperMap.ContainsKey(DiskAttribute.wrapperCount)) { a = (int)wrapperMap[DiskAttribute.wrapperCount].FindTemplate; } return a; } }
        /// <summary>
        /// Image height from the DiskAttribute.propStoreHeader entry, or -1 when absent.
        /// </summary>
        internal Int32 DisposeSymbol { get { int a = -1; if (wrapperMap.ContainsKey(DiskAttribute.propStoreHeader)) { a = (int)wrapperMap[DiskAttribute.propStoreHeader].FindTemplate; } return a; } }
        /// <summary>
        /// The (int) cast drops any fractional part of SelectDisk before the value widens back to
        /// double; a missing entry gives 0.0.
        /// </summary>
        internal double UpdateTemplate { get { double a = 0.0; if (wrapperMap.ContainsKey(DiskAttribute.parentId)) { a = (int)wrapperMap[DiskAttribute.parentId].SelectDisk; } return a; } }
        internal double FindSolution { get { double a = 0.0; if (wrapperMap.ContainsKey(DiskAttribute.queryToken)) { a = (int)wrapperMap[DiskAttribute.queryToken].SelectDisk; } return a; } }
        /// <summary>
        /// Same lookup pattern as the width: -1 when the map has no DiskAttribute.firstUrl entry.
        /// </summary>
        internal Int32 RemoveAssistant { get { int a = -1; if (wrapperMap.ContainsKey(DiskAttribute.firstUrl)) { a = (int)wrapperMap[DiskAttribute.firstUrl].FindTemplate; } return a; } }
        internal Int32 RegisterGroup { get { int a = -1; if (wrapperMap.ContainsKey(DiskAttribute.nextColor)) { a = (int)wrapperMap[DiskAttribute.nextColor].FindTemplate; } return a; } }
        /// <summary>
        /// Picks one strip loader: the queryHeader/uriPosition pair goes to SortSolution and wins
        /// when both pairs exist; only otherwise does the lastManager/lineHandle pair go to
        /// SortControl.
        /// </summary>
        internal void PrintToolbar()
        {
            if (wrapperMap.ContainsKey(DiskAttribute.queryHeader) && wrapperMap.ContainsKey(DiskAttribute.uriPosition))
            {
                SortSolution();
            }
            else if (wrapperMap.ContainsKey(DiskAttribute.lastManager) && wrapperMap.ContainsKey(DiskAttribute.lineHandle))
            {
                SortControl();
            }
        }
        /// <summary>
        /// Reads the offset and length tables named by the queryHeader and uriPosition entries,
        /// then reads each strip's bytes into handlerInstance. It stops quietly on any bad table or
        /// strip, so handlerInstance may hold only the strips read before the failure.
        /// </summary>
        internal void SortSolution()
        {
            if (wrapperMap.ContainsKey(DiskAttribute.queryHeader) && wrapperMap.ContainsKey(DiskAttribute.uriPosition))
            {
                AddinDictionary containerElement = wrapperMap[DiskAttribute.queryHeader];
                // A count larger than the whole stream cannot be a real table, so the method stops
                // before allocating an array of that size.
                if (containerElement.FindComponent > handlerHandle.FindTemplate.Length)
                {
                    return;
                }
                uint[] offsetArray = new uint[containerElement.FindComponent];

                int i;
                // A single value is stored inline in FindTemplate rather than at an offset, so no
                // seek or read is made.
                if (offsetArray.Length == 1)
                {
                    offsetArray[0] = containerElement.FindTemplate;
                }
                else
                {
                    // For several values FindTemplate is the table's offset; the reads below
                    // advance the stream one value at a time from there.
                    handlerHandle.FindTemplate.Seek(containerElement.FindTemplate, SeekOrigin.Begin);
                    for (i = 0; i < offsetArray.Length; i++)
                    {
                        // The entry's type decides which reader is used:
                        // FunctionManager.wrapperCount uses DisconnectMemory, and every other type
                        // uses OrderDockingPane.
                        if (containerElement.GenerateToolbar == FunctionManager.wrapperCount)
                        {
                            offsetArray[i] = handlerHandle.DisconnectMemory();
                        }
                        else
                        {
                            offsetArray[i] = handlerHandle.OrderDockingPane();
                        }
                    }
                }

                // The length table follows the same inline-or-offset rule and the same reader
                // choice as the offset table.
                AddinDictionary lenghtContainer = wrapperMap[DiskAttribute.uriPosition];
                if (lenghtContainer.FindComponent > handlerHandle.FindTemplate.Length)
                {
                    return;
                }
                uint[] lengthArray = new uint[lenghtContainer.FindComponent];

                if (lengthArray.Length == 1)
                {
                    lengthArray[0] = lenghtContainer.FindTemplate;
                }
                else
                {
                    long tempPos = handlerHandle.FindTemplate.Seek(lenghtContainer.FindTemplate, SeekOrigin.Begin);
                    for (int i2 = 0; i2 < lengthArray.Length; i2++)
                    {
                        if (lenghtContainer.GenerateToolbar == FunctionManager.wrapperCount)
                        {
                            lengthArray[i2] = handlerHandle.DisconnectMemory();
                        }
                        else
                        {
                            lengthArray[i2] = handlerHandle.OrderDockingPane();
                        }
                    }
                }

                // Offsets and lengths are paired by index, so tables of different sizes are
                // rejected and no strip is read.
                if (lengthArray.Length != offsetArray.Length)
                {
                    return;
                }

                for (int i3 = 0; i3 < offsetArray.Length; i3++)
                {
                    // Each strip is checked against the stream length before its buffer is
                    // allocated; a strip past the end ends the whole load.
                    if (!IsStripInStream(handlerHandle.FindTemplate, offsetArray[i3], lengthArray[i3]))
                    {
                        return;
                    }
                    byte[] rawData = new byte[lengthArray[i3]];
                    var a = handlerHandle.FindTemplate.Seek(offsetArray[i3], SeekOrigin.Begin);

                    // A short read ends the load without adding the partial strip.
                    if (handlerHandle.FindTemplate.Read(rawData, 0, rawData.Length) != rawData.Length)
                    {
                        return;
                    }

                    handlerInstance.Add(rawData);
                }
            }
        }
        /// <summary>
        /// Checks that a strip lies inside the stream. Widening to long before adding avoids uint
        /// wrap-around: offset 4,294,967,000 plus length 1,000 wraps to 704 in uint arithmetic but
        /// is 4,294,968,000 as a long, which correctly exceeds a small stream's length.
        /// </summary>
        private static bool IsStripInStream(Stream stream, uint offset, uint length)
        {
            return (long)offset + length <= stream.Length;
        }
        /// <summary>
        /// Fills rootUrl and urlHandle from the lastManager and lineHandle entries using the same
        /// inline-or-offset reading as SortSolution. Failure is reported only by setting rootUrl to
        /// null, which SortControl, GenerateSelection and SearchMenu all test. When either entry is
        /// missing, both fields keep their previous values.
        /// </summary>
        private void AttachStream()
        {
            if (wrapperMap.ContainsKey(DiskAttribute.lastManager) && wrapperMap.ContainsKey(DiskAttribute.lineHandle))
            {
                AddinDictionary containerElement = wrapperMap[DiskAttribute.lastManager];
                // A count above the stream length means the table cannot be real, so rootUrl is
                // cleared to signal failure.
                if (containerElement.FindComponent > handlerHandle.FindTemplate.Length)
                {
                    rootUrl = null;
                    return;
                }
                rootUrl = new uint[containerElement.FindComponent];

                int i;
                // With one strip the offset is the entry's own value; otherwise it is read from
                // the table at FindTemplate.
                if (rootUrl.Length == 1)
                {
                    rootUrl[0] = containerElement.FindTemplate;
                }
                else
                {
                    var a = handlerHandle.FindTemplate.Seek(containerElement.FindTemplate, SeekOrigin.Begin);
                    for (i = 0; i < rootUrl.Length; i++)
                    {
                        if (containerElement.GenerateToolbar == FunctionManager.wrapperCount)
                        {
                            rootUrl[i] = handlerHandle.DisconnectMemory();
                        }
                        else
                        {
                            rootUrl[i] = handlerHandle.OrderDockingPane();
                        }
                    }
                }

                AddinDictionary lenghtContainer = wrapperMap[DiskAttribute.lineHandle];
                // A bad length count also clears rootUrl, because callers test only rootUrl and
                // not urlHandle.
                if (lenghtContainer.FindComponent > handlerHandle.FindTemplate.Length)
                {
                    rootUrl = null;
                    return;
                }
                urlHandle = new uint[lenghtContainer.FindComponent];

                if (urlHandle.Length == 1)
                {
                    urlHandle[0] = lenghtContainer.FindTemplate;
                }
                else
                {
                    var a = handlerHandle.FindTemplate.Seek(lenghtContainer.FindTemplate, SeekOrigin.Begin);
                    for (int i2 = 0; i2 < urlHandle.Length; i2++)
                    {
                        if (lenghtContainer.GenerateToolbar == FunctionManager.wrapperCount)
                        {
                            urlHandle[i2] = handlerHandle.DisconnectMemory();
                        }
                        else
                        {
                            urlHandle[i2] = handlerHandle.OrderDockingPane();
                        }
                    }
                }

                // Offsets and lengths pair by index, so a size mismatch invalidates both tables
                // through rootUrl.
                if (urlHandle.Length != rootUrl.Length)
                {
                    rootUrl = null;
                }
            }
        }
        /// <summary>
        /// Loads the strip tables through AttachStream, then reads every strip into previousNode,
        /// stopping at the first strip that lies outside the stream or reads short.
        /// </summary>
        private void SortControl()
        {
            AttachStream();
            if (rootUrl != null)
            {
                for (int i = 0; i < rootUrl.Length; i++)
                {
                    if (!IsStripInStream(handlerHandle.FindTemplate, rootUrl[i], urlHandle[i]))
                    {
                        return;
                    }
                    byte[] rawData = new byte[urlHandle[i]];
                    var a = handlerHandle.FindTemplate.Seek(rootUrl[i], SeekOrigin.Begin);

                    if (handlerHandle.FindTemplate.Read(rawData, 0, rawData.Length) != rawData.Length)
                    {
                        return;
                    }

                    // For 16-bit samples from a BookmarkFactory source, each byte pair is swapped
                    // in place: bytes 0x12 0x34 become 0x34 0x12. With an odd strip length the
                    // last byte stays as it is, because len rounds down.
                    if (pathSet != null && pathSet[0] == 16 && handlerHandle is BookmarkFactory)
                    {
                        int len = rawData.Length / 2;
                        for (int i2 = 0; i2 < len; i2++)
                        {
                            byte temp = rawData[i2 * 2];
                            rawData[i2 * 2] = rawData[i2 * 2 + 1];
                            rawData[i2 * 2 + 1] = temp;
                        }
                    }

                    previousNode.Add(rawData);
                }
            }
        }
        /// <summary>
        /// Builds nameHandle from the queryList entry, which holds three planes of 16-bit values,
        /// all first components, then all second, then all third. It interleaves them into RGB
        /// triplets of 8-bit values.
        /// </summary>
        internal void ListComponent()
        {
            if (wrapperMap.ContainsKey(DiskAttribute.queryList))
            {
                AddinDictionary containerElement = wrapperMap[DiskAttribute.queryList];
                // The output array has one byte per palette value: a count of 768 gives 768 bytes
                // and 256 triplets.
                nameHandle = new byte[containerElement.FindComponent];

                // Integer division drops any count remainder; with a count of 769 the last byte of
                // nameHandle stays zero.
                int tripletCount = containerElement.FindComponent / 3;
                var a = handlerHandle.FindTemplate.Seek(containerElement.FindTemplate, SeekOrigin.Begin);

                byte[] buffer = new byte[2];
                for (int i = 0; i < tripletCount; i++)
                {
                    int res = handlerHandle.FindTemplate.Read(buffer, 0, buffer.Length);
                    // Each value is read as two bytes, high byte first: bytes 0x01 0x00 give 256.
                    int val = buffer[0] * 256 + buffer[1];
                    // Values above 255 are scaled from the 0–65535 range and rounded: 65535 gives
                    // 255, and 32768 gives 127.50 + 0.5, which truncates to 128. Values up to 255
                    // are kept as they are.
                    nameHandle[3 * i] = val > 255 ? (byte)(255.0 * val / 65535.0 + 0.5) : (byte)val;
                }
                for (int i2 = 0; i2 < tripletCount; i2++)
                {
                    int res2 = handlerHandle.FindTemplate.Read(buffer, 0, buffer.Length);
                    int val2 = buffer[0] * 256 + buffer[1];
                    // The second plane fills the middle byte of each triplet and is scaled the
                    // same way.
                    nameHandle[3 * i2 + 1] = val2 > 255 ? (byte)(255.0 * val2 / 65535.0 + 0.5) : (byte)val2;
                }
                for (int i3 = 0; i3 < tripletCount; i3++)
                {
                    int res3 = handlerHandle.FindTemplate.Read(buffer, 0, buffer.Length);
                    int val3 = buffer[0] * 256 + buffer[1];
                    // The third plane fills the last byte of each triplet.
                    nameHandle[3 * i3 + 2] = val3 > 255 ? (byte)(255.0 * val3 / 65535.0 + 0.5) : (byte)val3;
                }
            }
        }
        /// <summary>
        /// Loads pathSet, one bit depth per channel, from the DiskAttribute.handlerHandle entry; a
        /// missing entry leaves pathSet null, which later makes DisconnectPartition accept only
        /// Group 3 or Group 4 fax input.
        /// </summary>
        internal void AttachSolution()
        {
            if (wrapperMap.ContainsKey(DiskAttribute.handlerHandle))
            {
                AddinDictionary containerElement = wrapperMap[DiskAttribute.handlerHandle];

                // A single bit depth is stored inline; several are read from the table at
                // FindTemplate.
                if (containerElement.FindComponent == 1)
                {
                    pathSet = new uint[1];
                    pathSet[0] = containerElement.FindTemplate;
                }
                else
                {
                    handlerHandle.FindTemplate.Seek(containerElement.FindTemplate, SeekOrigin.Begin);
                    pathSet = new uint[containerElement.FindComponent];
                    for (int i = 0; i < containerElement.FindComponent; i++)
                    {
                        // Here FunctionManager.lastPath selects OrderDockingPane and every other
                        // type selects DisconnectMemory, the reverse of the pattern used by the
                        // strip-table readers.
                        if (containerElement.GenerateToolbar == FunctionManager.lastPath)
                        {
                            pathSet[i] = handlerHandle.OrderDockingPane();
                        }
                        else
                        {
                            pathSet[i] = handlerHandle.DisconnectMemory();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loads the extra-sample values into lockEnabled from the versionID entry using the same
        /// inline-or-table rule; a non-null result turns on alpha handling everywhere else.
        /// </summary>
        internal void ReplaceStream()
        {
            if (wrapperMap.ContainsKey(DiskAttribute.versionID))
            {
                AddinDictionary containerElement = wrapperMap[DiskAttribute.versionID];

                if (containerElement.FindComponent == 1)
                {
                    lockEnabled = new uint[1];
                    lockEnabled[0] = containerElement.FindTemplate;
                }
                else
                {
                    var a = handlerHandle.FindTemplate.Seek(containerElement.FindTemplate, SeekOrigin.Begin);
                    lockEnabled = new uint[containerElement.FindComponent];
                    for (int i = 0; i < containerElement.FindComponent; i++)
                    {
                        if (containerElement.GenerateToolbar == FunctionManager.lastPath)
                        {
                            lockEnabled[i] = handlerHandle.OrderDockingPane();
                        }
                        else
                        {
                            lockEnabled[i] = handlerHandle.DisconnectMemory();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads the color type, compression and predictor from the map into fields, builds the
        /// image stream with DisconnectPartition, and then adds a ColorSpace that matches the color
        /// type. The bool is passed through to control what the deferred main-image stream is built
        /// with.
        /// </summary>
        internal Core.Cos.PdfCosStream EnableTemplate(bool lastFont)
        {
            AddinDictionary containerElement = null;

            wrapperCount = ProcessQueue.lastFont;

            // Without the DiskAttribute.rootUrl entry the color space cannot be chosen, so a
            // TiffDecodeException is thrown before anything is built.
            if (!wrapperMap.ContainsKey(DiskAttribute.rootUrl))
            {
                throw new Imaging.Tiff.TiffDecodeException(ActivatorEditor.ConnectActivity(27918));
            }
            containerElement = wrapperMap[DiskAttribute.rootUrl];
            wrapperCount = (ProcessQueue)(int)containerElement.FindTemplate;

            // The field is set before DisconnectPartition runs because the deferred writers read
            // this.lastPath rather than the parameter.
            lastPath = Imaging.Tiff.TiffCompression.Uncompressed;
            if (wrapperMap.ContainsKey(DiskAttribute.wrapperMap))
            {
                var a = wrapperMap[DiskAttribute.wrapperMap];
                lastPath = (Imaging.Tiff.TiffCompression)(int)a.FindTemplate;
            }

            propStoreHeader = 1;
            if (wrapperMap.ContainsKey(DiskAttribute.previousContainer))
            {
                var a2 = wrapperMap[DiskAttribute.previousContainer];
                propStoreHeader = (int)a2.FindTemplate;
            }

            // The three fields set above are passed as arguments, and the deferred handlers also
            // read the same fields later.
            Core.Cos.PdfCosStream imageContext = DisconnectPartition(lastPath, propStoreHeader, wrapperCount, lastFont);

            // Color types not listed here get no ColorSpace entry at all.
            switch (wrapperCount)
            {
                case ProcessQueue.lastFont:
                case ProcessQueue.lastPath:
                    imageContext[Core.PdfNames.ColorSpace] = Core.PdfNames.DeviceGray;
                    break;
                case ProcessQueue.wrapperCount:
                    imageContext[Core.PdfNames.ColorSpace] = Core.PdfNames.DeviceRGB;
                    break;
                // The palette becomes an Indexed space over DeviceRGB whose highest index is the
                // triplet count minus one: a 768-byte palette gives 255. The palette bytes go
                // through Filter.FindComponent and are marked FlateDecode.
                case ProcessQueue.propStoreHeader:
                    if (nameHandle != null)
                    {
                        Core.Cos.PdfCosStream paletteStream = new Core.Cos.PdfCosStream();
                        paletteStream[Core.PdfNames.Filter] = Core.PdfNames.FlateDecode;
                        paletteStream.InternalStream = Core.Filters.Filter.FindComponent(new MemoryStream(nameHandle));
                        Core.Cos.PdfCosArray indexedCosArray = new Core.Cos.PdfCosArray();
                        indexedCosArray.Add(Core.PdfNames.Indexed);
                        indexedCosArray.Add(Core.PdfNames.DeviceRGB);
                        indexedCosArray.Add(new Core.Cos.PdfCosNumber(nameHandle.Length / 3 - 1));
                        indexedCosArray.Add(paletteStream);
                        imageContext[Core.PdfNames.ColorSpace] = indexedCosArray;
                    }
                    else
                    {
                        imageContext[Core.PdfNames.ColorSpace] = Core.PdfNames.DeviceGray;
                    }
                    break;
                case ProcessQueue.wrapperMap:
                    imageContext[Core.PdfNames.ColorSpace] = Core.PdfNames.DeviceCMYK;
                    break;
            }

            return imageContext;
        }
        /// <summary>
        /// Creates the image stream object, sets its size and bit depth, and, in immediate mode,
        /// decodes previousNode strip by strip according to compression. It then re-encodes the
        /// data as Flate or CCITT Group 4 and attaches a soft mask when alpha is present. Its
        /// parameters shadow the fields with other meanings: lastFont is the compression, lastPath
        /// the predictor, wrapperCount the color type, and propStoreHeader the caller's bool.
        /// </summary>
        private Core.Cos.PdfCosStream DisconnectPartition(Imaging.Tiff.TiffCompression lastFont, int lastPath, ProcessQueue wrapperCount, bool propStoreHeader)
        {
            Core.Cos.PdfCosStream imageContext = null;
            // In immediate mode a plain stream is filled here. In deferred mode a BitmapOptions
            // over the source stream is returned, and GenerateSelection is subscribed to write the
            // data when asked; its bool argument is forced to false when extra samples exist.
            if (!this.lastFont)
            {
                imageContext = new Core.Cos.PdfCosStream();
            }
            else
            {
                BitmapOptions jbig2Context = new BitmapOptions(handlerHandle.FindTemplate, lockEnabled != null ? false : propStoreHeader);
                jbig2Context.handlerInstance += GenerateSelection;
                imageContext = jbig2Context;
            }

            imageContext[Core.PdfNames.Subtype] = Core.PdfNames.Image;
            // EditDatabase and DisposeSymbol are -1 when the width or height entry is missing, and
            // that value is written as it is.
            imageContext[Core.PdfNames.Width] = new Core.Cos.PdfCosNumber(EditDatabase);
            imageContext[Core.PdfNames.Height] = new Core.Cos.PdfCosNumber(DisposeSymbol);
            // The first channel's depth stands for all channels; without any bit depths only Group
            // 3 and Group 4 fax input is accepted, with 1 bit per component, and anything else
            // throws.
            if (pathSet != null)
            {
                imageContext[Core.PdfNames.BitsPerComponent] = new Core.Cos.PdfCosNumber((long)pathSet[0]);
            }
            else
            {
                if (lastFont == Imaging.Tiff.TiffCompression.Group3Fax || lastFont == Imaging.Tiff.TiffCompression.Group4Fax)
                {
                    imageContext[Core.PdfNames.BitsPerComponent] = new Core.Cos.PdfCosNumber(1);
                }
                else
                {
                    throw new Imaging.Tiff.TiffDecodeException(ActivatorEditor.ConnectActivity(27997));
                }
            }

            bool isAlfaProcessed = false;
            bool isImageModified = false;
            Core.PdfBlockStream alfaStream = null;
            // The alpha collector exists only when there are extra samples; it stays null
            // otherwise, which the later checks rely on.
            if (lockEnabled != null)
            {
                alfaStream = new Core.PdfBlockStream();
            }

            Core.PdfBlockStream imageData = new Core.PdfBlockStream();

            switch (lastFont)
            {
                // Raw strips are concatenated, or split through LoadOptions when alpha exists;
                // isAlfaProcessed remembers whether any strip had a non-opaque alpha byte.
                case Imaging.Tiff.TiffCompression.Uncompressed:
                    imageContext[Core.PdfNames.Filter] = Core.PdfNames.FlateDecode;
                    if (!this.lastFont)
                    {
                        if (lockEnabled != null)
                        {
                            for (int i = 0; i < previousNode.Count; i++)
                            {
                                LoadOptions(new MemoryStream(previousNode[i]), wrapperCount, alfaStream, out isImageModified).WriteTo(imageData);
                                isAlfaProcessed |= isImageModified;
                            }
                        }
                        else
                        {
                            for (int i2 = 0; i2 < previousNode.Count; i2++)
                            {
                                imageData.Write(previousNode[i2], 0, previousNode[i2].Length);
                            }
                        }

                        // If every alpha byte was 255 the mask carries no information, so it is
                        // emptied and the soft mask below is skipped.
                        if (!isAlfaProcessed && alfaStream != null)
                        {
                            alfaStream.SetLength(0L);
                        }

                        // The assembled data is rewound before encoding, because writing left the
                        // position at the end.
                        imageData.Position = 0L;
                        // Bilevel data is re-encoded with the CCITT encoder and described as K =
                        // -1, BlackIs1 false; the encoder's last argument is true only for the
                        // ProcessQueue.lastFont color type. All other depths are recompressed
                        // through Filter.FindComponent under the FlateDecode filter set above.
                        if (pathSet[0] == 1)
                        {
                            Core.Filters.CcittEncoder encoderStream = new Core.Filters.CcittEncoder(EditDatabase, DisposeSymbol, imageData, wrapperCount == ProcessQueue.lastFont);
                            imageContext.InternalStream = encoderStream.Encode();
                            Core.Cos.PdfCosDictionary decodeParms = new Core.Cos.PdfCosDictionary();
                            decodeParms[Core.PdfNames.Columns] = new Core.Cos.PdfCosNumber(EditDatabase);
                            decodeParms[Core.PdfNames.K] = new Core.Cos.PdfCosNumber(-1.0);
                            decodeParms[Core.PdfNames.BlackIs1] = new Core.Cos.PdfCosBoolean(false);
                            imageContext[Core.PdfNames.Filter] = Core.PdfNames.CCITTFaxDecode;
                            imageContext[Core.PdfNames.DecodeParms] = decodeParms;
                        }
                        else
                        {
                            imageContext.InternalStream = Core.Filters.Filter.FindComponent(imageData);
                        }
                    }
                    break;
                // Each compressed strip is passed through Filter.SelectDisk, split into color and
                // alpha when extra samples exist, and appended before one final recompression.
                case Imaging.Tiff.TiffCompression.AdobeDeflate:
                case Imaging.Tiff.TiffCompression.Zip:
                    if (!this.lastFont)
                    {
                        for (int i2 = 0; i2 < previousNode.Count; i2++)
                        {
                            Core.PdfBlockStream dataStream = Core.Filters.Filter.SelectDisk(new MemoryStream(previousNode[i2]));
                            if (lockEnabled != null)
                            {
                                dataStream = LoadOptions(dataStream, wrapperCount, alfaStream, out isImageModified);
                            }
                            isAlfaProcessed |= isImageModified;
                            dataStream.WriteTo(imageData);
                        }

                        if (!isAlfaProcessed && alfaStream != null)
                        {
                            alfaStream.SetLength(0L);
                        }

                        imageData.Position = 0L;
                        imageContext.InternalStream = Core.Filters.Filter.FindComponent(imageData);
                    }
                    // FlateDecode is set even in deferred mode, where GenerateSelection produces
                    // the stream data later.
                    imageContext[Core.PdfNames.Filter] = Core.PdfNames.FlateDecode;
                    break;
                // LZW strips are decoded one at a time and, in immediate mode, recompressed as
                // Flate or CCITT, so the Filter set here may be replaced with CCITTFaxDecode
                // below.
                case Imaging.Tiff.TiffCompression.LZW:
                    imageContext[Core.PdfNames.Filter] = Core.PdfNames.FlateDecode;
                    if (!this.lastFont)
                    {
                        // These decode parameters describe predictor 2 over the decoded rows:
                        // Colors is the channel count, Columns the width, and BitsPerComponent the
                        // first channel's depth. They are used only to undo the predictor and are
                        // not written to the image.
                        Core.Cos.PdfCosDictionary decodeParms = new Core.Cos.PdfCosDictionary();
                        decodeParms[Core.PdfNames.Colors] = new Core.Cos.PdfCosNumber(pathSet.Length);
                        decodeParms[Core.PdfNames.BitsPerComponent] = new Core.Cos.PdfCosNumber((int)pathSet[0]);
                        decodeParms[Core.PdfNames.Columns] = imageContext[Core.PdfNames.Width];
                        decodeParms[Core.PdfNames.Predictor] = new Core.Cos.PdfCosNumber(2.0);
                        Core.Filters.LzwFilter lzwFilter = new Core.Filters.LzwFilter(null);
                        for (int i3 = 0; i3 < previousNode.Count; i3++)
                        {
                            // The filter is reset before each strip because every strip is an
                            // independent LZW stream.
                            lzwFilter.FindComponent(null, false);
                            Core.PdfBlockStream dataStream = lzwFilter.BatchBuildDatabase(new MemoryStream(previousNode[i3]));
                            // With predictor 2 the decoded strip is passed through
                            // Filter.ReduceGroup with the decode parameters into a new stream, and
                            // that stream replaces the strip.
                            if (lastPath == 2)
                            {
                                Core.PdfBlockStream destinationStream = new Core.PdfBlockStream();
                                Core.Filters.Filter.ReduceGroup(dataStream, decodeParms, destinationStream, true);
                                dataStream = destinationStream;
                            }
                            if (lockEnabled != null)
                            {
                                dataStream = LoadOptions(dataStream, wrapperCount, alfaStream, out isImageModified);
                            }
                            isAlfaProcessed |= isImageModified;
                            dataStream.WriteTo(imageData);
                        }

                        if (!isAlfaProcessed && alfaStream != null)
                        {
                            alfaStream.SetLength(0L);
                        }

                        imageData.Position = 0L;
                        // After all strips are joined, the same bilevel-or-Flate choice as for
                        // uncompressed data is made.
                        if (pathSet[0] == 1)
                        {
                            Core.Filters.CcittEncoder encoderStream = new Core.Filters.CcittEncoder(EditDatabase, DisposeSymbol, imageData, wrapperCount == ProcessQueue.lastFont);
                            imageContext.InternalStream = encoderStream.Encode();
                            Core.Cos.PdfCosDictionary decodeParms2 = new Core.Cos.PdfCosDictionary();
                            decodeParms2[Core.PdfNames.Columns] = new Core.Cos.PdfCosNumber(EditDatabase);
                            decodeParms2[Core.PdfNames.K] = new Core.Cos.PdfCosNumber(-1.0);
                            decodeParms2[Core.PdfNames.BlackIs1] = new Core.Cos.PdfCosBoolean(false);
                            imageContext[Core.PdfNames.Filter] = Core.PdfNames.CCITTFaxDecode;
                            imageContext[Core.PdfNames.DecodeParms] = decodeParms2;
                        }
                        else
                        {
                            imageContext.InternalStream = Core.Filters.Filter.FindComponent(imageData);
                        }
                    }
                    break;
                // CCITT input is decoded to raw rows and re-encoded with the CCITT encoder, so the
                // K written at the end is always -1 whatever the input variant.
                case Imaging.Tiff.TiffCompression.CCITT1D:
                case Imaging.Tiff.TiffCompression.Group3Fax:
                case Imaging.Tiff.TiffCompression.Group4Fax:
                    {
                        Core.Cos.PdfCosDictionary decodeParms = new Core.Cos.PdfCosDictionary();
                        decodeParms[Core.PdfNames.Columns] = new Core.Cos.PdfCosNumber(EditDatabase);
                        // K for decoding: 1 for CCITT1D, 0 for Group3Fax, and -1 otherwise, which
                        // here means Group4Fax.
                        decodeParms[Core.PdfNames.K] = new Core.Cos.PdfCosNumber(this.lastPath == Imaging.Tiff.TiffCompression.CCITT1D ? 1 : (this.lastPath == Imaging.Tiff.TiffCompression.Group3Fax ? 0 : -1));
                        // BlackIs1 is true only for the ProcessQueue.lastFont color type; it stays
                        // in the final DecodeParms, so the re-encoded data keeps the source's
                        // polarity setting.
                        if (wrapperCount == ProcessQueue.lastFont)
                        {
                            decodeParms[Core.PdfNames.BlackIs1] = new Core.Cos.PdfCosBoolean(true);
                        }
                        else
                        {
                            decodeParms[Core.PdfNames.BlackIs1] = new Core.Cos.PdfCosBoolean(false);
                        }

                        if (!this.lastFont)
                        {
                            int rowsLeft;
                            int curHeight;
                            int rows;
                            Core.PdfBlockStream dataStream;

                            // Group 4 and 1-D input are decoded in one pass by BuilderLayout,
                            // which takes the rows-per-strip value (curHeight) and the value of
                            // the DiskAttribute.nameHandle entry (rows). These default to 0 and 1
                            // when the entries are missing.
                            if (lastFont == Imaging.Tiff.TiffCompression.Group4Fax || lastFont == Imaging.Tiff.TiffCompression.CCITT1D)
                            {
                                curHeight = 0;
                                rows = 1;
                                if (wrapperMap.ContainsKey(DiskAttribute.currentReason))
                                {
                                    curHeight = (int)wrapperMap[DiskAttribute.currentReason].FindTemplate;
                                }
                                if (wrapperMap.ContainsKey(DiskAttribute.nameHandle))
                                {
                                    rows = (int)wrapperMap[DiskAttribute.nameHandle].FindTemplate;
                                }
                                BuilderLayout proc1 = new BuilderLayout(lastFont, EditDatabase, DisposeSymbol, curHeight, previousNode, rows);
                                imageData = proc1.SortBookmark();
                            }
                            else
                            {
                                // Group 3 input is decoded strip by strip through ContextLayout,
                                // with Rows temporarily set to the rows-per-strip value;
                                // SortBookmark is called between strips.
                                if (wrapperMap.ContainsKey(DiskAttribute.currentReason))
                                {
                                    decodeParms[Core.PdfNames.Rows] = new Core.Cos.PdfCosNumber(wrapperMap[DiskAttribute.currentReason].FindTemplate);
                                }
                                ContextLayout proc = new ContextLayout(decodeParms);
                                for (rowsLeft = 0; rowsLeft < previousNode.Count; rowsLeft++)
                                {
                                    dataStream = new Core.PdfBlockStream();
                                    proc.UnregisterProcess(new Core.PdfMemoryStream(previousNode[rowsLeft]), dataStream);
                                    dataStream.WriteTo(imageData);
                                    proc.SortBookmark();
                                }
                                // Rows is removed again so that it does not leak into the
                                // DecodeParms of the re-encoded output.
                                decodeParms[Core.PdfNames.Rows] = null;
                            }

                            imageData.Position = 0L;
                            Core.Filters.CcittEncoder encoderStream = new Core.Filters.CcittEncoder(EditDatabase, DisposeSymbol, imageData, false);
                            imageContext.InternalStream = encoderStream.Encode();
                        }

                        imageContext[Core.PdfNames.Filter] = Core.PdfNames.CCITTFaxDecode;
                        // K is overwritten to -1 because the stored data is always re-encoded
                        // output, not the original strip.
                        decodeParms[Core.PdfNames.K] = new Core.Cos.PdfCosNumber(-1.0);
                        imageContext[Core.PdfNames.DecodeParms] = decodeParms;
                        break;
                    }
                // JPEG compression adds no filter and no data here.
                case Imaging.Tiff.TiffCompression.JPEG:
                case Imaging.Tiff.TiffCompression.JPEG2:
                    break;
            }

            // A soft mask is added when immediate mode collected a non-opaque alpha byte, or when
            // output is deferred and extra samples exist; in deferred mode opacity is not checked,
            // so the mask is always attached.
            if ((alfaStream != null && alfaStream.Length > 0L) || (this.lastFont && lockEnabled != null))
            {
                Core.Cos.PdfCosStream alfaCosStream = null;
                if (this.lastFont)
                {
                    // The deferred mask is a BitmapOptions over the source stream, and SearchMenu
                    // is subscribed to produce its bytes.
                    BitmapOptions jbig2Context = new BitmapOptions(handlerHandle.FindTemplate, propStoreHeader);
                    jbig2Context.handlerInstance += SearchMenu;
                    alfaCosStream = jbig2Context;
                }
                else
                {
                    alfaCosStream = new Core.Cos.PdfCosStream();
                }
                alfaCosStream[Core.PdfNames.Width] = new Core.Cos.PdfCosNumber(EditDatabase);
                alfaCosStream[Core.PdfNames.Height] = new Core.Cos.PdfCosNumber(DisposeSymbol);
                // The mask uses the first channel's bit depth, DeviceGray and FlateDecode, and has
                // the same size as the image.
                alfaCosStream[Core.PdfNames.BitsPerComponent] = new Core.Cos.PdfCosNumber((int)pathSet[0]);
                alfaCosStream[Core.PdfNames.Subtype] = Core.PdfNames.Image;
                alfaCosStream[Core.PdfNames.ColorSpace] = Core.PdfNames.DeviceGray;
                alfaCosStream[Core.PdfNames.Filter] = Core.PdfNames.FlateDecode;
                if (!this.lastFont)
                {
                    // Only the immediate mask has its collected alpha bytes compressed now.
                    alfaCosStream.InternalStream = Core.Filters.Filter.FindComponent(alfaStream);
                }
                imageContext[Core.PdfNames.SMask] = alfaCosStream;
            }

            return imageContext;
        }
        /// <summary>
        /// Splits interleaved pixel rows into color bytes, returned as a new stream, and alpha
        /// bytes, written to wrapperCount when it is non-null. It sets propStoreHeader when any
        /// alpha byte differs from 255. Here the parameter lastFont is the input stream and
        /// lastPath the color type.
        /// </summary>
        private Core.PdfBlockStream LoadOptions(Stream lastFont, ProcessQueue lastPath, Stream wrapperCount, out bool propStoreHeader)
        {
            Core.PdfBlockStream imageBlockStream = new Core.PdfBlockStream();
            int buffSize = 0;
            int destSize = 0;
            // Defaults describe gray plus alpha: 2 bytes per pixel in, 1 byte kept. A 3-pixel row
            // reads 6 bytes and writes 3.
            int pixOffs = 2;
            int resPixOffs = 1;
            int cmykInc = 1;
            int width = EditDatabase;
            propStoreHeader = false;
            if (lastPath == ProcessQueue.wrapperCount)
            {
                // With four or more bit depths, the pixel size and the color size are computed
                // from them: depths 8,8,8,8 give (8+8+8+8)/8 = 4 bytes per pixel and (8+8+8)/8 = 3
                // color bytes. With fewer depths, 4 and 3 are assumed.
                if (pathSet.Length >= 4)
                {
                    pixOffs = 0;
                    for (int i = 0; i < pathSet.Length; i++)
                    {
                        pixOffs += (int)pathSet[i];
                    }
                    pixOffs /= 8;
                    resPixOffs = (int)(pathSet[0] + pathSet[1] + pathSet[2]) / 8;
                    cmykInc = 1;
                }
                else
                {
                    pixOffs = 4;
                    resPixOffs = 3;
                    cmykInc = 1;
                }
                // Row buffers hold exactly one image row; for color types other than RGB and the
                // two gray types both sizes stay zero.
                buffSize = pixOffs * width;
                destSize = resPixOffs * width;
            }
            else if (lastPath == ProcessQueue.lastFont || lastPath == ProcessQueue.lastPath)
            {
                buffSize = pixOffs * width;
                destSize = resPixOffs * width;
            }

            byte[] lineBuff = new byte[buffSize];
            byte[] resBuff = new byte[destSize];

            // The loop handles one row per read and always processes the full width.
            while (lastFont.Read(lineBuff, 0, lineBuff.Length) > 0)
            {
                for (int i2 = 0; i2 < width; i2++)
                {
                    // The color part is copied per pixel: RGBA row R0 G0 B0 A0 R1 G1 B1 A1 becomes
                    // R0 G0 B0 R1 G1 B1.
                    Array.Copy(lineBuff, pixOffs * i2, resBuff, resPixOffs * i2, resPixOffs);
                }

                if (wrapperCount != null)
                {
                    for (int i3 = 0; i3 < width; i3++)
                    {
                        // The alpha byte follows the color bytes of each pixel, so for the row
                        // above A0 and A1 go to the mask stream.
                        wrapperCount.Write(lineBuff, pixOffs * i3 + resPixOffs, cmykInc);

                        for (int k = 0; k < cmykInc; k++)
                        {
                            // One non-opaque byte anywhere is enough for the caller to keep the
                            // mask.
                            if (lineBuff[pixOffs * i3 + resPixOffs + k] != 255)
                            {
                                propStoreHeader = true;
                            }
                        }
                    }
                }

                imageBlockStream.Write(resBuff, 0, resBuff.Length);
            }

            return imageBlockStream;
        }
        /// <summary>
        /// Deferred writer for the main image, run from the BitmapOptions event. It rereads every
        /// strip from the given stream in chunks, decodes it according to this.lastPath, drops the
        /// alpha byte when extra samples exist, and passes the bytes through a BitmapTree. Each
        /// chunk of produced output is written via lastPath.ReduceGroup to lastPath.FindComponent,
        /// and the BitmapTree is flushed at the end. Here lastPath is the MenuItemContext and
        /// wrapperCount its number.
        /// </summary>
        private void GenerateSelection(Stream lastFont, MenuItemContext lastPath, long wrapperCount)
        {
            // Strip tables are reloaded on every call; if they are unusable, nothing at all is
            // written.
            AttachStream();
            if (rootUrl == null)
            {
                return;
            }

            // Fixed work buffers: 1 MiB for input chunks and for repacked pixels, and 5 MiB for
            // the BitmapTree output that is written out after every chunk.
            byte[] strmBuff = new byte[1048576];
            byte[] pixBuff = new byte[1048576];
            byte[] imgData = new byte[5242880];
            MemoryStream imgMemoryStream = new MemoryStream(imgData);
            BitmapTree jbig2ImgStream = new BitmapTree(imgMemoryStream, TreeNodeService.lastFont, RegistryToken.previousNode);
            int dataBytes = 0;
            int buffBytes = 0;
            Imaging.Tiff.TiffCompression cmp = this.lastPath;

            switch (cmp)
            {
                case Imaging.Tiff.TiffCompression.Uncompressed:
                    {
                        // Each compression branch starts the output with this call before it
                        // writes its chunks.
                        lastPath.ReduceGroup.AttachStream((int)wrapperCount, 0);
                        int dataOffset;
                        int bytesRead;
                        long pos;
                        for (int i = 0; i < rootUrl.Length; i++)
                        {
                            pos = lastFont.Seek(rootUrl[i], SeekOrigin.Begin);
                            // DomainConverter limits reads to the strip's byte count, so the loop
                            // ends at the strip boundary instead of running into the next strip.
                            DomainConverter inpStream = new DomainConverter(lastFont, urlHandle[i]);
                            bytesRead = inpStream.Read(strmBuff, 0, strmBuff.Length);
                            while (bytesRead > 0)
                            {
                                // With extra samples, only the first three bytes of each 4-byte
                                // group are kept: R G B A R G B A becomes R G B R G B.
                                if (lockEnabled != null)
                                {
                                    dataBytes = 0;
                                    for (dataOffset = 0; dataOffset < bytesRead; dataOffset += 4)
                                    {
                                        pixBuff[dataBytes++] = strmBuff[dataOffset];
                                        pixBuff[dataBytes++] = strmBuff[dataOffset + 1];
                                        pixBuff[dataBytes++] = strmBuff[dataOffset + 2];
                                    }

                                    // Rewinding before each call lets the same 5 MiB buffer be
                                    // reused; the position after encoding is the number of bytes
                                    // to write.
                                    imgMemoryStream.Position = 0L;
                                    long dataEncoded = jbig2ImgStream.OpenRegistry(pixBuff, 0, dataBytes);
                                    lastPath.ReduceGroup.SortControl(imgData, 0, (int)imgMemoryStream.Position, lastPath.FindComponent);
                                }
                                else
                                {
                                    imgMemoryStream.Position = 0L;
                                    int dataEncoded = jbig2ImgStream.OpenRegistry(strmBuff, 0, bytesRead);
                                    lastPath.ReduceGroup.SortControl(imgData, 0, (int)imgMemoryStream.Position, lastPath.FindComponent);
                                }

                                bytesRead = inpStream.Read(strmBuff, 0, strmBuff.Length);
                            }
                        }

                        // After the last strip the BitmapTree is flushed with DisconnectFile and
                        // AllocatePartition, the remaining bytes are written, and ListComponent
                        // finishes the output.
                        imgMemoryStream.Position = 0L;
                        jbig2ImgStream.DisconnectFile();
                        jbig2ImgStream.AllocatePartition();
                        lastPath.ReduceGroup.SortControl(imgData, 0, (int)imgMemoryStream.Position, lastPath.FindComponent);
                        lastPath.ReduceGroup.ListComponent(lastPath.FindComponent);
                        break;
                    }
                case Imaging.Tiff.TiffCompression.AdobeDeflate:
                case Imaging.Tiff.TiffCompression.Zip:
                    {
                        byte[] buffer = null;
                        long dataSize = 0L;
                        Core.PdfMemoryStream deflatedMemoryStream = new Core.PdfMemoryStream(8388608);
                        // A second BitmapTree, created with TreeNodeService.lastPath, writes its
                        // output into an 8 MiB PdfMemoryStream; the bytes up to its position are
                        // then treated as pixel data.
                        BitmapTree deflatedImgStream = new BitmapTree(deflatedMemoryStream, TreeNodeService.lastPath, RegistryToken.previousNode);
                        lastPath.ReduceGroup.AttachStream((int)wrapperCount, 0);
                        for (int i2 = 0; i2 < rootUrl.Length; i2++)
                        {
                            var pos2 = lastFont.Seek(rootUrl[i2], SeekOrigin.Begin);
                            DomainConverter inpStream2 = new DomainConverter(lastFont, urlHandle[i2]);
                            buffBytes = inpStream2.Read(strmBuff, 0, strmBuff.Length);
                            while (buffBytes > 0)
                            {
                                deflatedMemoryStream.Position = 0L;
                                long dataEncoded2 = deflatedImgStream.OpenRegistry(strmBuff, 0, buffBytes);
                                buffer = deflatedMemoryStream.Buffer;
                                dataSize = deflatedMemoryStream.Position;

                                // The repacking checks bounds, so a final group shorter than 4
                                // bytes contributes only the bytes it actually has.
                                if (lockEnabled != null)
                                {
                                    dataBytes = 0;
                                    for (int i3 = 0; i3 < dataSize; i3 += 4)
                                    {
                                        pixBuff[dataBytes++] = buffer[i3];
                                        if (i3 + 1 < dataSize)
                                        {
                                            pixBuff[dataBytes++] = buffer[i3 + 1];
                                        }
                                        if (i3 + 2 < dataSize)
                                        {
                                            pixBuff[dataBytes++] = buffer[i3 + 2];
                                        }
                                    }

                                    imgMemoryStream.Position = 0L;
                                    long dataEncoded3 = jbig2ImgStream.OpenRegistry(pixBuff, 0, dataBytes);
                                    lastPath.ReduceGroup.SortControl(imgData, 0, (int)imgMemoryStream.Position, lastPath.FindComponent);
                                }
                                else
                                {
                                    imgMemoryStream.Position = 0L;
                                    int dataEncoded4 = jbig2ImgStream.OpenRegistry(buffer, 0, (int)dataSize);
                                    lastPath.ReduceGroup.SortControl(imgData, 0, (int)imgMemoryStream.Position, lastPath.FindComponent);
                                }

                                buffBytes = inpStream2.Read(strmBuff, 0, strmBuff.Length);
                            }

                            // The second BitmapTree is flushed after each strip so that its
                            // remaining output is repacked and encoded before the next strip
                            // starts.
                            deflatedMemoryStream.Position = 0L;
                            deflatedImgStream.DisconnectFile();
                            deflatedImgStream.AllocatePartition();
                            buffer = deflatedMemoryStream.Buffer;
                            dataSize = deflatedMemoryStream.Position;
                            if (dataSize > 0L)
                            {
                                if (lockEnabled != null)
                                {
                                    dataBytes = 0;
                                    for (int i4 = 0; i4 < dataSize; i4 += 4)
                                    {
                                        pixBuff[dataBytes++] = buffer[i4];
                                        if (i4 + 1 < dataSize)
                                        {
                                            pixBuff[dataBytes++] = buffer[i4 + 1];
                                        }
                                        if (i4 + 2 < dataSize)
                                        {
                                            pixBuff[dataBytes++] = buffer[i4 + 2];
                                        }
                                    }

                                    imgMemoryStream.Position = 0L;
                                    long dataEncoded5 = jbig2ImgStream.OpenRegistry(pixBuff, 0, dataBytes);
                                    lastPath.ReduceGroup.SortControl(imgData, 0, (int)imgMemoryStream.Position, lastPath.FindComponent);
                                }
                                else
                                {
                                    imgMemoryStream.Position = 0L;
                                    int dataEncoded6 = jbig2ImgStream.OpenRegistry(buffer, 0, (int)dataSize);
                                    lastPath.ReduceGroup.SortControl(imgData, 0, (int)imgMemoryStream.Position, lastPath.FindComponent);
                                }
                            }
                        }

                        imgMemoryStream.Position = 0L;
                        jbig2ImgStream.DisconnectFile();
                        jbig2ImgStream.AllocatePartition();
                        lastPath.ReduceGroup.SortControl(imgData, 0, (int)imgMemoryStream.Position, lastPath.FindComponent);
                        lastPath.ReduceGroup.ListComponent(lastPath.FindComponent);
                        break;
                    }
                // LZW strips are decoded chunk by chunk, and predictor 2 is undone in place before
                // the bytes go to the BitmapTree.
                case Imaging.Tiff.TiffCompression.LZW:
                    {
                        MemoryStream readMemoryStream = new MemoryStream(strmBuff);
                        Core.PdfMemoryStream decodedMemoryStream = new Core.PdfMemoryStream(8388608);
                        Core.Filters.LzwFilter lzwDecoder = new Core.Filters.LzwFilter(null, true);
                        int[] prevPix = new int[4];
                        int col = 0;
                        int pos3 = 0;
                        // Bytes per pixel for undoing the predictor: 3 for the RGB color type and
                        // 4 for ProcessQueue.wrapperMap, plus one when an extra sample is present.
                        int cmykInc = 0;
                        switch (this.wrapperCount)
                        {
                            case ProcessQueue.wrapperCount:
                                cmykInc = 3;
                                break;
                            case ProcessQueue.wrapperMap:
                                cmykInc = 4;
                                break;
                        }
                        if (lockEnabled != null)
                        {
                            cmykInc++;
                        }
                        int width = EditDatabase;
                        lastPath.ReduceGroup.AttachStream((int)wrapperCount, 0);
                        int dataOffset;
                        int bytesRead;
                        long pos;
                        for (int i5 = 0; i5 < rootUrl.Length; i5++)
                        {
                            // Predictor history, column count and decoder are reset per strip
                            // because every strip is an independent LZW stream that starts on a
                            // new row.
                            prevPix[0] = prevPix[1] = prevPix[2] = prevPix[3] = 0;
                            col = 0;
                            pos3 = 0;
                            lzwDecoder.FindComponent(null, true);
                            lzwDecoder.BeginDecode();
                            pos = lastFont.Seek(rootUrl[i5], SeekOrigin.Begin);
                            DomainConverter inpStream = new DomainConverter(lastFont, urlHandle[i5]);
                            bytesRead = inpStream.Read(strmBuff, 0, strmBuff.Length);
                            while (bytesRead > 0)
                            {
                                readMemoryStream.Position = 0L;
                                decodedMemoryStream.Position = 0L;
                                lzwDecoder.ReduceGroup();
                                lzwDecoder.Decode(readMemoryStream, decodedMemoryStream);
                                byte[] buffer = decodedMemoryStream.Buffer;
                                long dataSize = decodedMemoryStream.Position;
                                // Undoes horizontal differencing: each byte adds the previous byte
                                // of the same channel, modulo 256. For RGB with width 2, the row
                                // 10 20 30 5 5 5 becomes 10 20 30 15 25 35. History resets when
                                // col reaches width times bytes per pixel.
                                if (propStoreHeader == 2)
                                {
                                    for (dataOffset = 0; dataOffset < dataSize; dataOffset++)
                                    {
                                        pos3 = dataOffset % cmykInc;
                                        buffer[dataOffset] = (byte)((buffer[dataOffset] + prevPix[pos3]) % 256);
                                        prevPix[pos3] = buffer[dataOffset];
                                        col++;
                                        col %= width * cmykInc;
                                        if (col == 0)
                                        {
                                            prevPix[0] = prevPix[1] = prevPix[2] = prevPix[3] = 0;
                                            col = 0;
                                            pos3 = 0;
                                        }
                                    }
                                }

                                // The same 3-of-4 repacking as above, with bounds checks for a
                                // short final group.
                                if (lockEnabled != null)
                                {
                                    dataBytes = 0;
                                    for (dataOffset = 0; dataOffset < dataSize; dataOffset += 4)
                                    {
                                        pixBuff[dataBytes++] = buffer[dataOffset];
                                        if (dataOffset + 1 < dataSize)
                                        {
                                            pixBuff[dataBytes++] = buffer[dataOffset + 1];
                                        }
                                        if (dataOffset + 2 < dataSize)
                                        {
                                            pixBuff[dataBytes++] = buffer[dataOffset + 2];
                                        }
                                    }
                                    imgMemoryStream.Position = 0L;
                                    long dataEncoded = jbig2ImgStream.OpenRegistry(pixBuff, 0, dataBytes);
                                    lastPath.ReduceGroup.SortControl(imgData, 0, (int)imgMemoryStream.Position, lastPath.FindComponent);
                                }
                                else
                                {
                                    imgMemoryStream.Position = 0L;
                                    int dataEncoded = jbig2ImgStream.OpenRegistry(buffer, 0, (int)dataSize);
                                    lastPath.ReduceGroup.SortControl(imgData, 0, (int)imgMemoryStream.Position, lastPath.FindComponent);
                                }

                                bytesRead = inpStream.Read(strmBuff, 0, strmBuff.Length);
                            }
                        }

                        imgMemoryStream.Position = 0L;
                        jbig2ImgStream.DisconnectFile();
                        jbig2ImgStream.AllocatePartition();
                        lastPath.ReduceGroup.SortControl(imgData, 0, (int)imgMemoryStream.Position, lastPath.FindComponent);
                        lastPath.ReduceGroup.ListComponent(lastPath.FindComponent);
                        break;
                    }
                // CCITT strips are decoded to raw rows, re-encoded as one image with the CCITT
                // encoder, and then written in a single call rather than in chunks.
                case Imaging.Tiff.TiffCompression.CCITT1D:
                case Imaging.Tiff.TiffCompression.Group3Fax:
                case Imaging.Tiff.TiffCompression.Group4Fax:
                    {
                        Core.Cos.PdfCosDictionary decodeParms = new Core.Cos.PdfCosDictionary();
                        decodeParms[Core.PdfNames.Columns] = new Core.Cos.PdfCosNumber(EditDatabase);
                        decodeParms[Core.PdfNames.K] = new Core.Cos.PdfCosNumber(this.lastPath == Imaging.Tiff.TiffCompression.CCITT1D ? 1 : (this.lastPath == Imaging.Tiff.TiffCompression.Group3Fax ? 0 : -1));
                        if (this.wrapperCount == ProcessQueue.lastFont)
                        {
                            decodeParms[Core.PdfNames.BlackIs1] = new Core.Cos.PdfCosBoolean(true);
                        }
                        else
                        {
                            decodeParms[Core.PdfNames.BlackIs1] = new Core.Cos.PdfCosBoolean(false);
                        }

                        int curHeight = 0;
                        int rows = 1;
                        if (wrapperMap.ContainsKey(DiskAttribute.currentReason))
                        {
                            curHeight = (int)wrapperMap[DiskAttribute.currentReason].FindTemplate;
                        }
                        if (wrapperMap.ContainsKey(DiskAttribute.nameHandle))
                        {
                            rows = (int)wrapperMap[DiskAttribute.nameHandle].FindTemplate;
                        }
                        Core.PdfBlockStream imageData = new Core.PdfBlockStream();
                        // Group 4 and 1-D strips are each decoded on their own with BuilderLayout.
                        // An unreadable strip makes the method return before anything is written.
                        if (this.lastPath == Imaging.Tiff.TiffCompression.Group4Fax || this.lastPath == Imaging.Tiff.TiffCompression.CCITT1D)
                        {
                            List<byte[]> dataList = new List<byte[]>();

                            int fullHeight = DisposeSymbol;
                            int rowsLeft = DisposeSymbol;

                            for (int i = 0; i < rootUrl.Length; i++)
                            {
                                var pos = lastFont.Seek(rootUrl[i], SeekOrigin.Begin);
                                if (!IsStripInStream(lastFont, rootUrl[i], urlHandle[i]))
                                {
                                    return;
                                }
                                byte[] buffer = new byte[urlHandle[i]];
                                int bytesRead = lastFont.Read(buffer, 0, buffer.Length);
                                dataList.Clear();
                                dataList.Add(buffer);
                                // Each strip is given the rows it really holds: for height 100 and
                                // 40 rows per strip, fullHeight goes 100, 60, 20, so the strips
                                // get 40, 40 and 20 rows. With no rows-per-strip entry, each strip
                                // is given the full height.
                                if (curHeight != 0)
                                {
                                    rowsLeft = Math.Min(fullHeight, curHeight);
                                }

                                BuilderLayout proc = new BuilderLayout(this.lastPath, EditDatabase, rowsLeft, curHeight, dataList, rows);
                                Core.PdfBlockStream newStream = proc.SortBookmark();
                                newStream.WriteTo(imageData);
                                fullHeight -= curHeight;
                            }
                        }
                        else
                        {
                            // Group 3 strips go through ContextLayout with Rows set to the
                            // rows-per-strip value; the strip count comes from previousNode, while
                            // the bytes are read from the source stream using rootUrl and
                            // urlHandle.
                            if (curHeight != 0)
                            {
                                decodeParms[Core.PdfNames.Rows] = new Core.Cos.PdfCosNumber(curHeight);
                            }
                            ContextLayout proc = new ContextLayout(decodeParms);

                            for (int i = 0; i < previousNode.Count; i++)
                            {
                                var pos = lastFont.Seek(rootUrl[i], SeekOrigin.Begin);
                                DomainConverter inpStream = new DomainConverter(lastFont, urlHandle[i]);

                                Core.PdfBlockStream newStream = new Core.PdfBlockStream();
                                bool ok = proc.UnregisterProcess(inpStream, newStream);
                                newStream.WriteTo(imageData);
                                proc.SortBookmark();
                            }

                            decodeParms[Core.PdfNames.Rows] = null;
                        }

                        imageData.Position = 0L;
                        // The re-encoded data matches the K = -1 DecodeParms that
                        // DisconnectPartition wrote for the image.
                        Core.Filters.CcittEncoder encoderStream = new Core.Filters.CcittEncoder(EditDatabase, DisposeSymbol, imageData, false);
                        imageData = (Core.PdfBlockStream)encoderStream.Encode();

                        // The encoded stream is passed through ReduceGroup.PrintToolbar with the
                        // object number, and its result is what gets written out.
                        imageData = (Core.PdfBlockStream)lastPath.ReduceGroup.PrintToolbar(imageData, (int)wrapperCount, 0);
                        imageData.WriteTo(lastPath.FindComponent);

                        break;
                    }
                case Imaging.Tiff.TiffCompression.JPEG:
                case Imaging.Tiff.TiffCompression.JPEG2:
                    break;
            }
        }
        /// <summary>
        /// Deferred writer for the soft mask. It takes the fourth byte of each 4-byte group from
        /// the decoded strips, which is the alpha byte, and encodes and writes it the same way
        /// GenerateSelection writes color. Strip tables are loaded only if no earlier call has
        /// loaded them.
        /// </summary>
        private void SearchMenu(Stream lastFont, MenuItemContext lastPath, long wrapperCount)
        {
            if (rootUrl == null)
            {
                AttachStream();
            }
            if (rootUrl == null)
            {
                return;
            }

            byte[] strmBuff = new byte[1048576];
            byte[] pixBuff = new byte[1048576];
            int dataBytes = 0;
            byte[] imgData = new byte[5242880];
            MemoryStream imgMemoryStream = new MemoryStream(imgData);
            BitmapTree jbig2ImgStream = new BitmapTree(imgMemoryStream, TreeNodeService.lastFont, RegistryToken.previousNode);
            int buffBytes = 0;
            Imaging.Tiff.TiffCompression cmp = this.lastPath;

            switch (cmp)
            {
                // Compressions not listed below return without writing anything.
                default:
                    return;
                case Imaging.Tiff.TiffCompression.Uncompressed:
                    {
                        lastPath.ReduceGroup.AttachStream((int)wrapperCount, 0);
                        int dataOffset;
                        int bytesRead;
                        long pos;
                        for (int i = 0; i < rootUrl.Length; i++)
                        {
                            pos = lastFont.Seek(rootUrl[i], SeekOrigin.Begin);
                            DomainConverter inpStream = new DomainConverter(lastFont, urlHandle[i]);
                            bytesRead = inpStream.Read(strmBuff, 0, strmBuff.Length);
                            while (bytesRead > 0)
                            {
                                dataBytes = 0;
                                // Only the fourth byte of each group is kept: R G B A R G B A
                                // becomes A A.
                                for (dataOffset = 0; dataOffset < bytesRead; dataOffset += 4)
                                {
                                    pixBuff[dataBytes++] = strmBuff[dataOffset + 3];
                                }

                                imgMemoryStream.Position = 0L;
                                long dataEncoded = jbig2ImgStream.OpenRegistry(pixBuff, 0, dataBytes);
                                lastPath.ReduceGroup.SortControl(imgData, 0, (int)imgMemoryStream.Position, lastPath.FindComponent);
                                bytesRead = inpStream.Read(strmBuff, 0, strmBuff.Length);
                            }
                        }

                        imgMemoryStream.Position = 0L;
                        jbig2ImgStream.DisconnectFile();
                        jbig2ImgStream.AllocatePartition();
                        lastPath.ReduceGroup.SortControl(imgData, 0, (int)imgMemoryStream.Position, lastPath.FindComponent);
                        lastPath.ReduceGroup.ListComponent(lastPath.FindComponent);
                        break;
                    }
                case Imaging.Tiff.TiffCompression.AdobeDeflate:
                case Imaging.Tiff.TiffCompression.Zip:
                    {
                        byte[] buffer = null;
                        long dataSize = 0L;
                        Core.PdfMemoryStream deflatedMemoryStream = new Core.PdfMemoryStream(8388608);
                        BitmapTree deflatedImgStream = new BitmapTree(deflatedMemoryStream, TreeNodeService.lastPath, RegistryToken.previousNode);
                        lastPath.ReduceGroup.AttachStream((int)wrapperCount, 0);
                        for (int i2 = 0; i2 < rootUrl.Length; i2++)
                        {
                            var pos2 = lastFont.Seek(rootUrl[i2], SeekOrigin.Begin);
                            DomainConverter inpStream2 = new DomainConverter(lastFont, urlHandle[i2]);
                            buffBytes = inpStream2.Read(strmBuff, 0, strmBuff.Length);
                            while (buffBytes > 0)
                            {
                                deflatedMemoryStream.Position = 0L;
                                long dataEncoded2 = deflatedImgStream.OpenRegistry(strmBuff, 0, buffBytes);
                                buffer = deflatedMemoryStream.Buffer;
                                dataSize = deflatedMemoryStream.Position;

                                // The bounds check skips a final group too short to contain its
                                // fourth byte.
                                dataBytes = 0;
                                for (int i3 = 0; i3 < dataSize; i3 += 4)
                                {
                                    if (i3 + 3 < dataSize)
                                    {
                                        pixBuff[dataBytes++] = buffer[i3 + 3];
                                    }
                                }
                                imgMemoryStream.Position = 0L;
                                long dataEncoded3 = jbig2ImgStream.OpenRegistry(pixBuff, 0, dataBytes);
                                lastPath.ReduceGroup.SortControl(imgData, 0, (int)imgMemoryStream.Position, lastPath.FindComponent);

                                buffBytes = inpStream2.Read(strmBuff, 0, strmBuff.Length);
                            }

                            deflatedMemoryStream.Position = 0L;
                            deflatedImgStream.DisconnectFile();
                            deflatedImgStream.AllocatePartition();
                            buffer = deflatedMemoryStream.Buffer;
                            dataSize = deflatedMemoryStream.Position;
                            if (dataSize > 0L)
                            {
                                dataBytes = 0;
                                for (int i4 = 0; i4 < dataSize; i4 += 4)
                                {
                                    if (i4 + 3 < dataSize)
                                    {
                                        pixBuff[dataBytes++] = buffer[i4 + 3];
                                    }
                                }
                                imgMemoryStream.Position = 0L;
                                long dataEncoded4 = jbig2ImgStream.OpenRegistry(pixBuff, 0, dataBytes);
                                lastPath.ReduceGroup.SortControl(imgData, 0, (int)imgMemoryStream.Position, lastPath.FindComponent);
                            }
                        }

                        imgMemoryStream.Position = 0L;
                        jbig2ImgStream.DisconnectFile();
                        jbig2ImgStream.AllocatePartition();
                        lastPath.ReduceGroup.SortControl(imgData, 0, (int)imgMemoryStream.Position, lastPath.FindComponent);
                        lastPath.ReduceGroup.ListComponent(lastPath.FindComponent);
                        break;
                    }
                case Imaging.Tiff.TiffCompression.LZW:
                    {
                        MemoryStream readMemoryStream = new MemoryStream(strmBuff);
                        Core.PdfMemoryStream decodedMemoryStream = new Core.PdfMemoryStream(8388608);
                        Core.Filters.LzwFilter lzwDecoder = new Core.Filters.LzwFilter(null, true);
                        int[] prevPix = new int[4];
                        int col = 0;
                        int pos3 = 0;
                        // Bytes per pixel for undoing the predictor are 3, or 4 with an extra
                        // sample, whatever the color type.
                        int cmykInc = 3;
                        if (lockEnabled != null)
                        {
                            cmykInc = 4;
                        }

                        int width = EditDatabase;
                        lastPath.ReduceGroup.AttachStream((int)wrapperCount, 0);
                        for (int i5 = 0; i5 < rootUrl.Length; i5++)
                        {
                            prevPix[0] = prevPix[1] = prevPix[2] = prevPix[3] = 0;
                            col = 0;
                            pos3 = 0;
                            lzwDecoder.FindComponent(null, true);
                            lzwDecoder.BeginDecode();
                            var pos3_2 = lastFont.Seek(rootUrl[i5], SeekOrigin.Begin);
                            DomainConverter inpStream = new DomainConverter(lastFont, urlHandle[i5]);
                            buffBytes = inpStream.Read(strmBuff, 0, strmBuff.Length);
                            while (buffBytes > 0)
                            {
                                readMemoryStream.Position = 0L;
                                decodedMemoryStream.Position = 0L;
                                lzwDecoder.Decode(readMemoryStream, decodedMemoryStream);
                                byte[] buffer = decodedMemoryStream.Buffer;
                                long dataSize = decodedMemoryStream.Position;
                                if (propStoreHeader == 2)
                                {
                                    for (int dataOffset = 0; dataOffset < dataSize; dataOffset++)
                                    {
                                        pos3 = dataOffset % cmykInc;
                                        buffer[dataOffset] = (byte)((buffer[dataOffset] + prevPix[pos3]) % 256);
                                        prevPix[pos3] = buffer[dataOffset];
                                        col++;
                                        col %= width * cmykInc;
                                        if (col == 0)
                                        {
                                            prevPix[0] = prevPix[1] = prevPix[2] = prevPix[3] = 0;
                                            col = 0;
                                            pos3 = 0;
                                        }
                                    }
                                }

                                dataBytes = 0;
                                for (int dataOffset = 0; dataOffset < dataSize; dataOffset += 4)
                                {
                                    if (dataOffset + 3 < dataSize)
                                    {
                                        pixBuff[dataBytes++] = buffer[dataOffset + 3];
                                    }
                                }
                                imgMemoryStream.Position = 0L;
                                long dataEncoded = jbig2ImgStream.OpenRegistry(pixBuff, 0, dataBytes);
                                lastPath.ReduceGroup.SortControl(imgData, 0, (int)imgMemoryStream.Position, lastPath.FindComponent);
                                buffBytes = inpStream.Read(strmBuff, 0, strmBuff.Length);
                            }
                        }

                        imgMemoryStream.Position = 0L;
                        jbig2ImgStream.DisconnectFile();
                        jbig2ImgStream.AllocatePartition();
                        lastPath.ReduceGroup.SortControl(imgData, 0, (int)imgMemoryStream.Position, lastPath.FindComponent);
                        lastPath.ReduceGroup.ListComponent(lastPath.FindComponent);
                        break;
                    }
                // CCITT and JPEG produce no mask data here.
                case Imaging.Tiff.TiffCompression.CCITT1D:
                case Imaging.Tiff.TiffCompression.Group3Fax:
                case Imaging.Tiff.TiffCompression.Group4Fax:
                case Imaging.Tiff.TiffCompression.JPEG:
                case Imaging.Tiff.TiffCompression.JPEG2:
                    break;
            }
        }
    }
}
