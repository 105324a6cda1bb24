/*
 * Turns one TIFF image directory into a PDF image object. Tag entries keyed by ToolboxOptions go
 * into the dictionary returned by PrintXmlFile, and the methods here read tag arrays, a palette
 * and strip bytes from the MemoryLoader's stream into fields. OpenPane, SearchDatabase,
 * PublishCommand and UnregisterOptions fill that state, and RemoveView then builds the image
 * through CloseDialog and sets its colour space. In eager mode the strips are decoded, split into
 * colour and alpha by Exit, and re-encoded at once. In deferred mode CloseDialog only writes the
 * dictionary and wires DisconnectClient and AllocateClient to stream the image and its soft mask
 * from the source later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Xamarin.Mac
{
    internal class BookmarkScope
    {
        #region Members
        /// <summary>
        /// Deferred-mode flag, set from the constructor's bool. When true, CloseDialog and the
        /// soft-mask code create MemoryStream objects whose lastFilter events call DisconnectClient
        /// and AllocateClient, and nothing is decoded now. When false, the strips in lastFilter are
        /// decoded and re-encoded immediately.
        /// </summary>
        private bool
            activeOptions;

        /// <summary>
        /// Compression value that RemoveView reads from the pathSet entry, with Uncompressed when
        /// the tag is absent. Both deferred handlers switch on this field, so RemoveView must have
        /// run before either event fires.
        /// </summary>
        private TiffCompression
            parentFilter;

        /// <summary>
        /// Colour model value that RemoveView reads from the namesInstance entry. It selects the
        /// PDF colour space and the CCITT BlackIs1 flag, and in DisconnectClient's LZW branch it
        /// sets the bytes per pixel.
        /// </summary>
        private MenuItemScope
            messageCount;

        /// <summary>
        /// Predictor value from the dataEnabled entry, 1 when the tag is absent. The decoding paths
        /// undo horizontal differencing only when it equals 2.
        /// </summary>
        private int
            cancelID;

        /// <summary>
        /// Source reader. Its CheckVector is the stream that every Seek and Read in this class goes
        /// through. OrderMenuItem and IncreaseDevice each read one value from the current position
        /// and advance it.
        /// </summary>
        private MemoryLoader
            versionPosition;

        /// <summary>
        /// Tag entries keyed by ToolboxOptions. The dictionary starts empty and is filled through
        /// the PrintXmlFile property, which returns this same instance. By the way this class uses
        /// them, FindPane is the value count and BuildAspect picks the reader. CheckVector holds
        /// the value itself when the count is one; otherwise it holds the stream position of the
        /// value list.
        /// </summary>
        private Dictionary<ToolboxOptions, NodeResolver>
            pathSet;

        /// <summary>
        /// Per-strip start positions filled by ReplaceBitmap. Null means the arrays could not be
        /// read or their lengths differ, and SavePane and both deferred handlers return early on
        /// null.
        /// </summary>
        private uint[]
            namesInstance;

        /// <summary>
        /// Per-strip byte counts, paired index by index with namesInstance. They are meaningful
        /// only while namesInstance is non-null, because a failed ReplaceBitmap leaves an older
        /// array here.
        /// </summary>
        private uint[]
            pathInitialized;

        /// <summary>
        /// Raw strip bytes that SavePane collects in file order, exposed as ClearBookmark. The
        /// eager branches of CloseDialog decode from this list, and the Group 3 deferred branch
        /// takes its loop count from it.
        /// </summary>
        private List<byte[]>
            lastFilter;

        /// <summary>
        /// Strip bytes collected by OpenTreeNode and exposed as OrderProcess. Within this class it
        /// is only filled, never read.
        /// </summary>
        private List<byte[]>
            activePropStore;

        /// <summary>
        /// Palette that PublishCommand builds as interleaved R, G, B bytes, one triple per index.
        /// RemoveView turns it into an Indexed colour space when the colour model calls for one.
        /// </summary>
        private byte[]
            userDataHeader;

        /// <summary>
        /// Bits-per-sample list from OpenPane, one value per sample. Element 0 becomes
        /// BitsPerComponent for the image and the mask, and the array length becomes Colors in the
        /// LZW predictor parameters.
        /// </summary>
        private uint[]
            urlEnabled;

        /// <summary>
        /// Values read by SearchDatabase. Any non-null array is treated as the presence of an alpha
        /// sample: it turns on colour/alpha splitting, mask creation and the three-of-four byte
        /// reduction in the deferred handlers.
        /// </summary>
        private uint[]
            queryToken;
        #endregion

        #region Constructors
        /// <summary>
        /// The parameter names are crossed with the field names: the MemoryLoader is stored as
        /// versionPosition and the bool becomes the deferred flag activeOptions. The three
        /// collections start empty, and the array fields stay null until the reading methods run.
        /// </summary>
        internal BookmarkScope(MemoryLoader activeOptions, bool parentFilter)
        {
            versionPosition = activeOptions;
            this.activeOptions = parentFilter;
            pathSet = new Dictionary<ToolboxOptions, NodeResolver>();
            lastFilter = new List<byte[]>();
            activePropStore = new List<byte[]>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the live dictionary, not a copy, so tag entries added through it are what every
        /// method here reads.
        /// </summary>
        internal Dictionary<ToolboxOptions, NodeResolver> PrintXmlFile
        {
            get
            {
                return pathSet;
            }
        }

        /// <summary>
        /// The list that SavePane fills; callers see strips appended in place.
        /// </summary>
        internal List<byte[]> ClearBookmark
        {
            get
            {
                return lastFilter;
            }
        }

        /// <summary>
        /// The list that OpenTreeNode fills.
        /// </summary>
        internal List<byte[]> OrderProcess
        {
            get
            {
                return activePropStore;
            }
        }

        /// <summary>
        /// Palette bytes. RemoveView builds an Indexed colour space only while this is non-null, so
        /// setting it to null forces DeviceGray for that colour model.
        /// </summary>
        internal byte[] CheckDomain
        {
            get
            {
                return userDataHeader;
            }
            set
            {
                userDataHeader = value;
            }
        }

        /// <summary>
        /// Bits-per-sample list; CloseDialog throws for non-fax compressions when this is null.
        /// </summary>
        internal uint[] ClearMenu
        {
            get
            {
                return urlEnabled;
            }
            set
            {
                urlEnabled = value;
            }
        }

        /// <summary>
        /// Extra-sample list; a non-null value anywhere enables alpha handling.
        /// </summary>
        internal uint[] AddStub
        {
            get
            {
                return queryToken;
            }
            set
            {
                queryToken = value;
            }
        }

        /// <summary>
        /// Width from the messageCount entry, or -1 when the tag is absent. A -1 would be written
        /// as the PDF Width, and in Exit it gives a negative row buffer size whose allocation
        /// throws.
        /// </summary>
        internal int UncheckEmulator
        {
            get
            {
                var width = -1;

                if (pathSet.ContainsKey(ToolboxOptions.messageCount))
                {
                    width = (int)pathSet[ToolboxOptions.messageCount].CheckVector;
                }

                return width;
            }
        }

        /// <summary>
        /// Height from the cancelID entry, or -1 when the tag is absent. It is written as the PDF
        /// Height, passed to CcittEncoder, and used as the total row budget in the Group 4 deferred
        /// branch.
        /// </summary>
        internal int DetachQueue
        {
            get
            {
                var height = -1;

                if (pathSet.ContainsKey(ToolboxOptions.cancelID))
                {
                    height = (int)pathSet[ToolboxOptions.cancelID].CheckVector;
                }

                return height;
            }
        }

        /// <summary>
        /// The entry's NavigateGroup value is narrowed to int before it is widened back to double,
        /// so the result is always a whole number. Returns 0 when the tag is absent.
        /// </summary>
        internal double ExtractFile
        {
            get
            {
                double resolutionHorizontal = 0;

                if (pathSet.ContainsKey(ToolboxOptions.lastAddress))
                {
                    resolutionHorizontal = (int)pathSet[ToolboxOptions.lastAddress].NavigateGroup;
                }

                return resolutionHorizontal;
            }
        }

        /// <summary>
        /// Same whole-number conversion as ExtractFile, for the currentAddress entry; 0 when
        /// absent.
        /// </summary>
        internal double ReduceSymbol
        {
            get
            {
                double resolutionVertical = 0;

                if (pathSet.ContainsKey(ToolboxOptions.currentAddress))
                {
                    resolutionVertical = (int)pathSet[ToolboxOptions.currentAddress].NavigateGroup;
                }

                return resolutionVertical;
            }
        }

        /// <summary>
        /// Value of the activeFilter entry, or -1 when absent; no conversion step in this class
        /// reads it.
        /// </summary>
        internal int UnregisterAddin
        {
            get
            {
                var samplesPerPixel = -1;

                if (pathSet.ContainsKey(ToolboxOptions.activeFilter))
                {
                    samplesPerPixel = (int)pathSet[ToolboxOptions.activeFilter].CheckVector;
                }

                return samplesPerPixel;
            }
        }

        /// <summary>
        /// Value of the versionMap entry, or -1 when absent. The conversion itself uses urlEnabled
        /// rather than this property.
        /// </summary>
        internal int DeleteQueue
        {
            get
            {
                var bitsPerSample = -1;

                if (pathSet.ContainsKey(ToolboxOptions.versionMap))
                {
                    bitsPerSample = (int)pathSet[ToolboxOptions.versionMap].CheckVector;
                }

                return bitsPerSample;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Chooses which strip reader runs. When both the managerID and lockCache entries exist,
        /// OpenTreeNode fills OrderProcess and the currentNames/firstAddress pair is ignored.
        /// Otherwise SavePane runs only when both currentNames and firstAddress exist. With neither
        /// pair, nothing is read and the eager conversion later works on an empty strip list.
        /// </summary>
        internal void UnregisterOptions()
        {
            if (pathSet.ContainsKey(ToolboxOptions.managerID) && pathSet.ContainsKey(ToolboxOptions.lockCache))
            {
                OpenTreeNode();
            }
            else if (pathSet.ContainsKey(ToolboxOptions.currentNames))
            {
                if (pathSet.ContainsKey(ToolboxOptions.firstAddress))
                {
                    SavePane();
                }
            }
        }

        /// <summary>
        /// Reads strips into activePropStore. The managerID entry supplies the seek positions and
        /// the lockCache entry the byte counts, as the loop at the end uses them. Every failed
        /// check returns at once and keeps the strips already added, so the list can end up partly
        /// filled.
        /// </summary>
        internal void OpenTreeNode()
        {
            if (pathSet.ContainsKey(ToolboxOptions.managerID))
            {
                if (pathSet.ContainsKey(ToolboxOptions.lockCache))
                {
                    NodeResolver stripByteCountsEntry = pathSet[ToolboxOptions.managerID];

                    // A value count larger than the whole stream cannot describe real data, and
                    // allocating an array of that size could exhaust memory, so the method stops
                    // here.
                    if (stripByteCountsEntry.FindPane > versionPosition.CheckVector.Length)
                    {
                        return;
                    }

                    uint[] stripOffsets = new uint[stripByteCountsEntry.FindPane];

                    // With one value the entry holds it inline; otherwise CheckVector is the
                    // position of the value list, which is read sequentially after one seek.
                    if (stripOffsets.Length == 1)
                    {
                        stripOffsets[0] = stripByteCountsEntry.CheckVector;
                    }
                    else
                    {
                        var result = versionPosition.CheckVector.Seek(stripByteCountsEntry.CheckVector, SeekOrigin.Begin);

                        for (int i = 0; i < stripOffsets.Length; i++)
                        {
                            // BuildAspect sets the width of each value: StoreDesigner.messageCount
                            // reads with OrderMenuItem and every other type with IncreaseDevice.
                            // Each call advances the stream, so the loop must not seek between
                            // reads.
                            if (stripByteCountsEntry.BuildAspect == StoreDesigner.messageCount)
                            {
                                stripOffsets[i] = versionPosition.OrderMenuItem();
                            }
                            else
                            {
                                stripOffsets[i] = versionPosition.IncreaseDevice();
                            }
                        }
                    }

                    // The second array is read the same way from the lockCache entry, and its
                    // values serve as byte counts below.
                    NodeResolver stripOffsetsEntry = pathSet[ToolboxOptions.lockCache];

                    if (stripOffsetsEntry.FindPane > versionPosition.CheckVector.Length)
                    {
                        return;
                    }

                    uint[] stripByteCounts = new uint[stripOffsetsEntry.FindPane];

                    if (stripByteCounts.Length == 1)
                    {
                        stripByteCounts[0] = stripOffsetsEntry.CheckVector;
                    }
                    else
                    {
                        var result = versionPosition.CheckVector.Seek(stripOffsetsEntry.CheckVector, SeekOrigin.Begin);

                        for (int i = 0; i < stripByteCounts.Length; i++)
                        {
                            if (stripOffsetsEntry.BuildAspect == StoreDesigner.messageCount)
                            {
                                stripByteCounts[i] = versionPosition.OrderMenuItem();
                            }
                            else
                            {
                                stripByteCounts[i] = versionPosition.IncreaseDevice();
                            }
                        }
                    }

                    // The arrays are paired by index, so arrays of different lengths end the
                    // method before any strip is read.
                    if (stripByteCounts.Length != stripOffsets.Length)
                    {
                        return;
                    }

                    for (int i = 0; i < stripOffsets.Length; i++)
                    {
                        // The whole range is checked before the buffer is allocated, so a corrupt
                        // count cannot request more bytes than the stream holds.
                        if (!IsWithinStream(stripOffsets[i], stripByteCounts[i]))
                        {
                            return;
                        }

                        // The buffer is sized by the byte count, and IsWithinStream has already
                        // bounded that count by the stream length.
                        byte[] stripData = new byte[stripByteCounts[i]];

                        var result = versionPosition.CheckVector.Seek(stripOffsets[i], SeekOrigin.Begin);

                        // A short read is treated as failure and stops the loop; earlier strips
                        // remain in the list.
                        if (versionPosition.CheckVector.Read(stripData, 0, stripData.Length) != stripData.Length)
                        {
                            return;
                        }

                        activePropStore.Add(stripData);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the position array into namesInstance and the count array into pathInitialized
        /// from the currentNames and firstAddress entries, without touching strip data. Every
        /// failure leaves namesInstance null, which is the only success signal callers check,
        /// because pathInitialized is not cleared.
        /// </summary>
        private void ReplaceBitmap()
        {
            if (pathSet.ContainsKey(ToolboxOptions.currentNames))
            {
                if (pathSet.ContainsKey(ToolboxOptions.firstAddress))
                {
                    NodeResolver stripOffsetsEntry = pathSet[ToolboxOptions.currentNames];
                    // Same size guard as in OpenTreeNode; the null result makes SavePane and both
                    // handlers do nothing.
                    if (stripOffsetsEntry.FindPane > versionPosition.CheckVector.Length)
                    {
                        namesInstance = null;
                        return;
                    }

                    // A new array is created on every call, so DisconnectClient, which always
                    // calls this method, picks up the current dictionary contents.
                    namesInstance = new uint[stripOffsetsEntry.FindPane];

                    if (namesInstance.Length == 1)
                    {
                        namesInstance[0] = stripOffsetsEntry.CheckVector;
                    }
                    else
                    {
                        // Multi-value lists are read from CheckVector onward, with the reader
                        // chosen per value by BuildAspect as in OpenTreeNode.
                        var result = versionPosition.CheckVector.Seek(stripOffsetsEntry.CheckVector, SeekOrigin.Begin);

                        for (int i = 0; i < namesInstance.Length; i++)
                        {
                            if (stripOffsetsEntry.BuildAspect == StoreDesigner.messageCount)
                            {
                                namesInstance[i] = versionPosition.OrderMenuItem();
                            }
                            else
                            {
                                namesInstance[i] = versionPosition.IncreaseDevice();
                            }
                        }
                    }

                    // The second array must pass the same guard; a failure here also discards the
                    // positions already read.
                    NodeResolver stripByteCountsEntry = pathSet[ToolboxOptions.firstAddress];
                    if (stripByteCountsEntry.FindPane > versionPosition.CheckVector.Length)
                    {
                        namesInstance = null;
                        return;
                    }

                    // Counts get their own array so that strip i always spans pathInitialized[i]
                    // bytes from namesInstance[i].
                    pathInitialized = new uint[stripByteCountsEntry.FindPane];

                    if (pathInitialized.Length == 1)
                    {
                        pathInitialized[0] = stripByteCountsEntry.CheckVector;
                    }
                    else
                    {
                        var result = versionPosition.CheckVector.Seek(stripByteCountsEntry.CheckVector, SeekOrigin.Begin);

                        for (int i = 0; i < pathInitialized.Length; i++)
                        {
                            if (stripByteCountsEntry.BuildAspect == StoreDesigner.messageCount)
                            {
                                pathInitialized[i] = versionPosition.OrderMenuItem();
                            }
                            else
                            {
                                pathInitialized[i] = versionPosition.IncreaseDevice();
                            }
                        }
                    }

                    // Example: three positions and two counts set namesInstance to null, so no
                    // strip is read at all.
                    if (pathInitialized.Length != namesInstance.Length)
                    {
                        namesInstance = null;
                    }
                }
            }
        }

        /// <summary>
        /// Range check written as count &lt;= length - offset, so offset + count is never computed
        /// and cannot overflow. Example: length 100, offset 90, count 20 gives 20 &lt;= 10, which
        /// is false. Offset 100 with count 0 is accepted as an empty range at the end.
        /// </summary>
        private bool IsWithinStream(long offset, long count)
        {
            long length = versionPosition.CheckVector.Length;
            return offset >= 0 && count >= 0 && offset <= length && count <= length - offset;
        }

        /// <summary>
        /// Reads every strip listed by ReplaceBitmap into lastFilter, in order. It stops at the
        /// first strip that is out of range or reads short, keeping the strips before it.
        /// </summary>
        private void SavePane()
        {
            ReplaceBitmap();

            // When ReplaceBitmap failed, namesInstance is null and lastFilter is left as it was.
            if (namesInstance != null)
            {
                for (int i = 0; i < namesInstance.Length; i++)
                {
                    if (!IsWithinStream(namesInstance[i], pathInitialized[i]))
                    {
                        return;
                    }

                    // After the range check, the byte count is known to fit inside the stream.
                    byte[] stripData = new byte[pathInitialized[i]];

                    var result = versionPosition.CheckVector.Seek(namesInstance[i], SeekOrigin.Begin);

                    if (versionPosition.CheckVector.Read(stripData, 0, stripData.Length) != stripData.Length)
                    {
                        return;
                    }

                    // Bytes are swapped only when the first bits-per-sample value is 16 and the
                    // reader is a ResourceList. OpenPane must run first; otherwise urlEnabled is
                    // null and the data is kept as read.
                    if (urlEnabled != null && urlEnabled[0] == 16)
                    {
                        if (versionPosition is ResourceList)
                        {
                            // swap bytes to convert to big endian
                            int len = stripData.Length / 2;

                            // len rounds down, so an odd trailing byte stays as it is. Example: 5
                            // bytes swap pairs 0-1 and 2-3 and keep byte 4.
                            for (int j = 0; j < len; j++)
                            {
                                byte temp = stripData[j * 2];
                                stripData[j * 2] = stripData[j * 2 + 1];
                                stripData[j * 2 + 1] = temp;
                            }
                        }
                    }

                    // Strips are appended in offset-array order, which is the order the eager
                    // decoders concatenate them.
                    lastFilter.Add(stripData);
                }
            }
        }

        /// <summary>
        /// Builds the palette from the parentSyncObject entry, whose value count is three times the
        /// number of colours. The file stores three planes of 16-bit values (all first components,
        /// then all second, then all third). The three loops read them in that order and interleave
        /// them into userDataHeader.
        /// </summary>
        internal void PublishCommand()
        {
            if (pathSet.ContainsKey(ToolboxOptions.parentSyncObject))
            {
                NodeResolver colorMapEntry = pathSet[ToolboxOptions.parentSyncObject];

                // The array is sized by the full value count. When that count is not divisible by
                // 3, the trailing bytes stay zero because countColorMap rounds down.
                userDataHeader = new byte[colorMapEntry.FindPane];

                int countColorMap = colorMapEntry.FindPane / 3;

                // Every plane is read sequentially from this one seek; the loops must stay in this
                // order.
                var result = versionPosition.CheckVector.Seek(colorMapEntry.CheckVector, SeekOrigin.Begin);

                byte[] buffer = new byte[2];

                for (int i = 0; i < countColorMap; i++)
                {
                    result = versionPosition.CheckVector.Read(buffer, 0, buffer.Length);

                    // The first byte is the high byte, whatever byte order the reader uses
                    // elsewhere.
                    int int32Value = 256 * buffer[0] + buffer[1];

					// Values above 255 are scaled from 0..65535 to 0..255 and rounded; values up
					// to 255 are stored unchanged. Example: 65535 gives 255 * 65535 / 65535 + 0.5
					// = 255.5, stored as 255. 32768 gives about 127.5 + 0.5, stored as 128. 200
					// stays 200.
					userDataHeader[3 * i] = int32Value > byte.MaxValue ? (byte) (((byte.MaxValue * int32Value) / (double)ushort.MaxValue) + 0.5) : (byte) int32Value;
                }

                for (int i = 0; i < countColorMap; i++)
                {
                    result = versionPosition.CheckVector.Read(buffer, 0, buffer.Length);

                    int int32Value = 256 * buffer[0] + buffer[1];

					// The second plane fills the middle byte of each triple, with the same scaling
					// rule.
					userDataHeader[(3 * i) + 1] = int32Value > byte.MaxValue ? (byte)(((byte.MaxValue * int32Value) / (double)ushort.MaxValue) + 0.5) : (byte)int32Value;
                }

                for (int i = 0; i < countColorMap; i++)
                {
                    result = versionPosition.CheckVector.Read(buffer, 0, buffer.Length);

                    int int32Value = 256 * buffer[0] + buffer[1];

					// The third plane fills the last byte of each triple. Example: index 0 with
					// planes 65535, 0, 200 becomes bytes 255, 0, 200.
					userDataHeader[(3 * i) + 2] = int32Value > byte.MaxValue ? (byte)(((byte.MaxValue * int32Value) / (double)ushort.MaxValue) + 0.5) : (byte)int32Value;
                }
            }
        }

        /// <summary>
        /// Reads the bits-per-sample list into urlEnabled. When the versionPosition entry is absent
        /// the field stays null, and CloseDialog later throws unless the compression is Group3Fax
        /// or Group4Fax.
        /// </summary>
        internal void OpenPane()
        {
            if (pathSet.ContainsKey(ToolboxOptions.versionPosition))
            {
                NodeResolver bitsPerSampleEntry = pathSet[ToolboxOptions.versionPosition];

                // A single value is held inline in the entry.
                if (bitsPerSampleEntry.FindPane == 1)
                {
                    urlEnabled = new uint[1];

                    urlEnabled[0] = bitsPerSampleEntry.CheckVector;
                }
                else
                {
                    // The seek happens before the array is created, and the values are then read
                    // sequentially from that position.
                    var result = versionPosition.CheckVector.Seek(bitsPerSampleEntry.CheckVector, SeekOrigin.Begin);

                    urlEnabled = new uint[bitsPerSampleEntry.FindPane];

                    for (int i = 0; i < bitsPerSampleEntry.FindPane; i++)
                    {
                        // Here StoreDesigner.parentFilter selects IncreaseDevice and every other
                        // type OrderMenuItem.
                        if (bitsPerSampleEntry.BuildAspect == StoreDesigner.parentFilter)
                        {
                            urlEnabled[i] = versionPosition.IncreaseDevice();
                        }
                        else
                        {
                            urlEnabled[i] = versionPosition.OrderMenuItem();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the currentId entry into queryToken with the same scheme as OpenPane. When the tag
        /// is absent queryToken stays null, and every alpha path in this class is skipped.
        /// </summary>
        internal void SearchDatabase()
        {
            if (pathSet.ContainsKey(ToolboxOptions.currentId))
            {
                NodeResolver samplesPerPixelEntry = pathSet[ToolboxOptions.currentId];

                // One value is stored inline in the entry; longer lists are read from the stream.
                if (samplesPerPixelEntry.FindPane == 1)
                {
                    queryToken = new uint[1];
                    queryToken[0] = samplesPerPixelEntry.CheckVector;
                }
                else
                {
                    var result = versionPosition.CheckVector.Seek(samplesPerPixelEntry.CheckVector, SeekOrigin.Begin);

                    queryToken = new uint[samplesPerPixelEntry.FindPane];

                    for (int i = 0; i < samplesPerPixelEntry.FindPane; i++)
                    {
                        // Same reader choice as OpenPane: StoreDesigner.parentFilter selects
                        // IncreaseDevice, anything else OrderMenuItem.
                        if (samplesPerPixelEntry.BuildAspect == StoreDesigner.parentFilter)
                        {
                            queryToken[i] = versionPosition.IncreaseDevice();
                        }
                        else
                        {
                            queryToken[i] = versionPosition.OrderMenuItem();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the PDF image. The namesInstance tag is required; compression and predictor are
        /// read with defaults; CloseDialog creates the stream; then ColorSpace is set from the
        /// colour model. The bool argument reaches CloseDialog's last parameter, which only affects
        /// the deferred MemoryStream's constructor flag.
        /// </summary>
        internal PdfCosStream RemoveView(bool activeOptions)
        {
            NodeResolver namesInstanceEntry = null;

            // This value is replaced below once the required tag is found; it remains only when
            // the exception is thrown.
            messageCount = MenuItemScope.activeOptions;

            if (!pathSet.ContainsKey(ToolboxOptions.namesInstance))
            {
                // A missing colour model tag stops conversion; the message text comes from
                // TreeNodeService.
                throw new TiffDecodeException(TreeNodeService.ClearVector(27643));
            }

            namesInstanceEntry = pathSet[ToolboxOptions.namesInstance];

            messageCount = (MenuItemScope) namesInstanceEntry.CheckVector;

            // Uncompressed is the default, so an image without a compression tag is handled by the
            // Uncompressed branches.
            parentFilter = TiffCompression.Uncompressed;
            if (pathSet.ContainsKey(ToolboxOptions.pathSet))
            {
                NodeResolver compressionEntry = pathSet[ToolboxOptions.pathSet];

                parentFilter = (TiffCompression)compressionEntry.CheckVector;
            }

            // A predictor of 1 means no differencing is undone; only 2 triggers the undo steps.
            cancelID = 1;
            if (pathSet.ContainsKey(ToolboxOptions.dataEnabled))
            {
                NodeResolver predictorEntry = pathSet[ToolboxOptions.dataEnabled];

                cancelID = (int)predictorEntry.CheckVector;
            }

            // CloseDialog reads UncheckEmulator, DetachQueue, urlEnabled, queryToken and
            // lastFilter. OpenPane, SearchDatabase and, for eager mode, the strip reader must
            // therefore run before this call.
            PdfCosStream image = CloseDialog(parentFilter, cancelID, messageCount, activeOptions);

            // Colour model values without a case here leave ColorSpace unset on the image.
            switch (messageCount)
            {
                case MenuItemScope.activeOptions:
                case MenuItemScope.parentFilter:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case MenuItemScope.messageCount:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case MenuItemScope.cancelID:

                    // Without a palette from PublishCommand, the image falls back to DeviceGray.
                    if (userDataHeader != null)
                    {
                        PdfCosStream indexedColorStream = new PdfCosStream();

                        indexedColorStream[PdfNames.Filter] = PdfNames.FlateDecode;

                        // The palette is placed in its own stream whose content is produced by
                        // Filter.FindPane, matching the FlateDecode filter set just above.
                        indexedColorStream.InternalStream = Core.Filters.Filter.FindPane(new System.IO.MemoryStream(userDataHeader));

                        PdfCosArray colorSpaceArray = new PdfCosArray();

                        colorSpaceArray.Add(PdfNames.Indexed);
                        colorSpaceArray.Add(PdfNames.DeviceRGB);

                        // The Indexed high value is the last palette index. Example: 768 palette
                        // bytes give 256 colours and a value of 255.
                        colorSpaceArray.Add(new PdfCosNumber((userDataHeader.Length / 3) - 1));

                        colorSpaceArray.Add(indexedColorStream);

                        image[PdfNames.ColorSpace] = colorSpaceArray;
                    }
                    else
                    {
                        image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    }
                    break;

                // Four-sample colour models map to DeviceCMYK.
                case MenuItemScope.pathSet:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
                    break;
            }

            return image;
        }

        /// <summary>
        /// Builds the image stream for the given compression, predictor and colour model. The
        /// parameters reuse field names: activeOptions here is the compression while
        /// this.activeOptions is the deferred flag, parentFilter is the predictor, and cancelID is
        /// the caller's bool. In eager mode the method decodes lastFilter and re-encodes it; in
        /// deferred mode it only writes dictionary entries.
        /// </summary>
        private PdfCosStream CloseDialog(TiffCompression activeOptions, int parentFilter, MenuItemScope messageCount, bool cancelID)
        {
            PdfCosStream image = null;

            // Eager mode gets a plain stream that is filled below.
            if (!this.activeOptions)
            {
                image = new PdfCosStream();
            }
            else
            {
                // In deferred mode the stream object keeps the source stream. Its constructor flag
                // is true only when there is no extra sample and the caller passed true. The
                // object's lastFilter event later runs DisconnectClient to produce the data.
                MemoryStream outputStream = new MemoryStream(versionPosition.CheckVector, queryToken == null && cancelID);
                outputStream.lastFilter += DisconnectClient;
                image = outputStream;
            }

            image[PdfNames.Subtype] = PdfNames.Image;
            // Width and Height are written as -1 when the tags are absent.
            image[PdfNames.Width] = new PdfCosNumber(UncheckEmulator);
            image[PdfNames.Height] = new PdfCosNumber(DetachQueue);

            // For any non-fax compression, getting past this check means urlEnabled is non-null.
            // The urlEnabled[0] reads in the Uncompressed and LZW branches rely on that.
            if (urlEnabled != null)
            {
                image[PdfNames.BitsPerComponent] = new PdfCosNumber(urlEnabled[0]);
            }
            else if (activeOptions == TiffCompression.Group3Fax || activeOptions == TiffCompression.Group4Fax)
            {
                // Fax data without a bits-per-sample list is taken to be one bit deep.
                image[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
            }
            else
            {
                throw new TiffDecodeException(TreeNodeService.ClearVector(27722));
            }

            bool hasMask = false;
            bool hasAlpha = false;

            PdfBlockStream maskData = null;

            // A mask buffer exists only when extra samples were declared, so Exit always has a
            // stream for its alpha bytes.
            if (queryToken != null)
            {
                maskData = new PdfBlockStream();
            }

            PdfBlockStream data = new PdfBlockStream();

            switch (activeOptions)
            {
                case TiffCompression.Uncompressed:
                    image[PdfNames.Filter] = PdfNames.FlateDecode;

                    if (!this.activeOptions)
                    {
                       
                        // With extra samples, Exit splits each strip into colour bytes, appended
                        // to data, and one alpha byte per pixel, appended to maskData.
                        if (queryToken != null)
                        {
                            for (int i = 0; i < lastFilter.Count; i++)
                            {
                                System.IO.MemoryStream imageDataStream = new System.IO.MemoryStream(lastFilter[i]);

                                PdfBlockStream resultData = Exit(imageDataStream, messageCount, maskData, out hasAlpha);

                                resultData.WriteTo(data);

                                // hasMask collects results across strips, so a single strip with
                                // any alpha value other than 255 keeps the mask.
                                hasMask |= hasAlpha;
                            }
                        }
                        else
                        {
                            // Without extra samples the strips are concatenated unchanged.
                            for (int i = 0; i < lastFilter.Count; i++)
                            {
                                data.Write(lastFilter[i], 0, lastFilter[i].Length);
                            }
                        }

                        // A fully opaque alpha channel is dropped by truncating maskData to zero
                        // length, so the SMask step at the end is skipped.
                        if (hasMask == false && maskData != null)
                        {
                            maskData.SetLength(0);
                        }

                        // The read position is rewound because the encoder or filter below reads
                        // data from its current position.
                        data.Position = 0;

                        // One-bit data is re-encoded with CcittEncoder and described with K -1,
                        // Columns set to the width and BlackIs1 false, replacing the FlateDecode
                        // filter set above. The encoder's last argument is true only for the
                        // MenuItemScope.activeOptions colour model.
                        if (urlEnabled[0] == 1)
                        {
                            Core.Filters.CcittEncoder ccittEncoder = new Core.Filters.CcittEncoder(UncheckEmulator, DetachQueue, data, messageCount == MenuItemScope.activeOptions);

                            image.InternalStream = ccittEncoder.Encode();

                            PdfCosDictionary ccittEncodingParameters = new PdfCosDictionary();
                            ccittEncodingParameters[PdfNames.Columns] = new PdfCosNumber(UncheckEmulator);
                            ccittEncodingParameters[PdfNames.K] = new PdfCosNumber(-1);
                            ccittEncodingParameters[PdfNames.BlackIs1] = new PdfCosBoolean(false);

                            image[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                            image[PdfNames.DecodeParms] = ccittEncodingParameters;
                        }
                        else
                        {
                            // Deeper samples are turned into FlateDecode content by
                            // Filter.FindPane.
                            image.InternalStream = Core.Filters.Filter.FindPane(data);
                        }
                    }
                    break;

                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:

                    // Each strip is decoded on its own with Filter.NavigateGroup, split by Exit
                    // when extra samples exist, and appended. The combined bytes are then turned
                    // into one FlateDecode stream.
                    if (!this.activeOptions)
                    {
                        for (int i = 0; i < lastFilter.Count; i++)
                        {
                            System.IO.MemoryStream dataStream = new System.IO.MemoryStream(lastFilter[i]);

                            PdfBlockStream uncompressedData = Core.Filters.Filter.NavigateGroup(dataStream);

                            if (queryToken != null)
                            {
                                uncompressedData = Exit(uncompressedData, messageCount, maskData, out hasAlpha);
                            }

                            // When queryToken is null, hasAlpha stays false, so hasMask stays
                            // false.
                            hasMask |= hasAlpha;

                            uncompressedData.WriteTo(data);
                        }

                        if (hasMask == false && maskData != null)
                        {
                            maskData.SetLength(0);
                        }

                        data.Position = 0;

                        image.InternalStream = Core.Filters.Filter.FindPane(data);
                    }

                    // The filter is set in both modes, because the deferred handler also produces
                    // FlateDecode content.
                    image[PdfNames.Filter] = PdfNames.FlateDecode;

                    break;

                case TiffCompression.LZW:
                    image[PdfNames.Filter] = PdfNames.FlateDecode;

                    if (!this.activeOptions)
                    {
                        // These parameters describe the decoded layout for undoing horizontal
                        // differencing: Colors is the number of samples, Columns the width and
                        // BitsPerComponent the first sample depth.
                        PdfCosDictionary parameters = new PdfCosDictionary();

                        parameters[PdfNames.Colors] = new PdfCosNumber(urlEnabled.Length);
                        parameters[PdfNames.BitsPerComponent] = new PdfCosNumber(urlEnabled[0]);
                        parameters[PdfNames.Columns] = image[PdfNames.Width];
                        parameters[PdfNames.Predictor] = new PdfCosNumber(2);

                        Core.Filters.LzwFilter lzw = new Core.Filters.LzwFilter(null);

                        for (int i = 0; i < lastFilter.Count; i++)
                        {
                            // The LZW decoder is reset before each strip, because each TIFF strip
                            // is an independent LZW code stream.
                            lzw.FindPane(null, false);

                            System.IO.MemoryStream dataStream = new System.IO.MemoryStream(lastFilter[i]);

                            PdfBlockStream uncompressedData = lzw.DisableComponent(dataStream);

                            // parentFilter is the predictor parameter here; only 2 sends the
                            // decoded bytes through Filter.RebuildSolution with the parameters
                            // above.
                            if (parentFilter == 2)
                            {
                                PdfBlockStream predictorResult = new PdfBlockStream();

                                Core.Filters.Filter.RebuildSolution(uncompressedData, parameters, predictorResult, true);

                                uncompressedData = predictorResult;
                            }

                            if (queryToken != null)
                            {
                                uncompressedData = Exit(uncompressedData, messageCount, maskData, out hasAlpha);
                            }

                            hasMask |= hasAlpha;

                            // Each strip's bytes are appended to data only after the predictor
                            // undo and alpha splitting, so data ends up holding plain pixel rows.
                            uncompressedData.WriteTo(data);
                        }

                        if (hasMask == false && maskData != null)
                        {
                            maskData.SetLength(0);
                        }

                        data.Position = 0;

                        // One-bit results are re-encoded as in the Uncompressed branch; other
                        // depths become FlateDecode content.
                        if (urlEnabled[0] == 1)
                        {
                            Core.Filters.CcittEncoder ccittEncoder = new Core.Filters.CcittEncoder(UncheckEmulator, DetachQueue, data, messageCount == MenuItemScope.activeOptions);

                            image.InternalStream = ccittEncoder.Encode();

                            PdfCosDictionary ccittEncodingParameters = new PdfCosDictionary();
                            ccittEncodingParameters[PdfNames.Columns] = new PdfCosNumber(UncheckEmulator);
                            ccittEncodingParameters[PdfNames.K] = new PdfCosNumber(-1);
                            ccittEncodingParameters[PdfNames.BlackIs1] = new PdfCosBoolean(false);

                            image[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                            image[PdfNames.DecodeParms] = ccittEncodingParameters;
                        }
                        else
                        {
                            image.InternalStream = Core.Filters.Filter.FindPane(data);
                        }
                    }

                    break;

                case TiffCompression.CCITT1D:
                case TiffCompression.Group3Fax:
                case TiffCompression.Group4Fax:
                    {
                        // These parameters describe the output fax data; Columns is the width,
                        // which is -1 when the tag is absent.
                        PdfCosDictionary ccittDecodingParameters = new PdfCosDictionary();
                        ccittDecodingParameters[PdfNames.Columns] = new PdfCosNumber(UncheckEmulator);

                        // K follows the source scheme: 1 for CCITT1D, 0 for Group3Fax, -1 for
                        // Group4Fax. It is overwritten at the end once the data has been
                        // re-encoded.
                        int encoding = 0;

                        if (activeOptions == TiffCompression.CCITT1D)
                        {
                            encoding = 1;
                        }
                        else if (activeOptions == TiffCompression.Group3Fax)
                        {
                            encoding = 0;
                        }
                        else
                        {
                            encoding = -1;
                        }

                        ccittDecodingParameters[PdfNames.K] = new PdfCosNumber(encoding);

                        // BlackIs1 is true only for the MenuItemScope.activeOptions colour model
                        // and stays in the final DecodeParms.
                        if (messageCount == MenuItemScope.activeOptions)
                        {
                            ccittDecodingParameters[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                        }
                        else
                        {
                            ccittDecodingParameters[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                        }

                        // Defaults apply when the option tags are absent: 0 from handlerPosition
                        // and 1 from userDataHeader. Both values are passed to GroupContext.
                        int t4Options = 0;
                        int t6Options = 1;

                        if (pathSet.ContainsKey(ToolboxOptions.handlerPosition))
                        {
                            t4Options = (int)pathSet[ToolboxOptions.handlerPosition].CheckVector;
                        }

                        if (pathSet.ContainsKey(ToolboxOptions.userDataHeader))
                        {
                            t6Options = (int)pathSet[ToolboxOptions.userDataHeader].CheckVector;
                        }

                        if (!this.activeOptions)
                        {
                            
                            // Group4Fax and CCITT1D are decoded by GroupContext in a single pass
                            // over all strips in lastFilter. Group3Fax is decoded strip by strip
                            // through StubSettings.
                            if (activeOptions == TiffCompression.Group4Fax || activeOptions == TiffCompression.CCITT1D)
                            {
                                GroupContext groupUtility = new GroupContext(activeOptions, UncheckEmulator, DetachQueue, t4Options, lastFilter, t6Options);

                                data = groupUtility.UnregisterReference();
                            }
                            else
                            {
                                if (pathSet.ContainsKey(ToolboxOptions.handlerPosition))
                                {
                                    // Rows is taken from the same handlerPosition entry as
                                    // t4Options.
                                    ccittDecodingParameters[PdfNames.Rows] = new PdfCosNumber(pathSet[ToolboxOptions.handlerPosition].CheckVector);
                                }

                                StubSettings ccittConverter = new StubSettings(ccittDecodingParameters);

                                for (int i = 0; i < lastFilter.Count; i++)
                                {
                                    PdfBlockStream decoded = new PdfBlockStream();

                                    bool res = ccittConverter.CloseToolbox(new PdfMemoryStream(lastFilter[i]), decoded);

                                    decoded.WriteTo(data);

                                    // The converter is reset after each strip, so every strip is
                                    // decoded from a fresh state.
                                    ccittConverter.UnregisterReference();
                                }

                                // Rows is removed once decoding is finished, so it never appears
                                // in the output DecodeParms.
                                ccittDecodingParameters[PdfNames.Rows] = null;
                            }

                            // The decoded bitmap is rewound and re-encoded, so the output no
                            // longer uses the source scheme.
                            data.Position = 0;

                            Core.Filters.CcittEncoder ccittEncoder = new Core.Filters.CcittEncoder(UncheckEmulator, DetachQueue, data, false);

                            image.InternalStream = ccittEncoder.Encode();
                        }

                        image[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                        // The re-encoded stream is always described with K -1, the same value the
                        // one-bit branches above use for CcittEncoder output.
                        ccittDecodingParameters[PdfNames.K] = new PdfCosNumber(-1);
                        image[PdfNames.DecodeParms] = ccittDecodingParameters;
                    }
                    break;

                // JPEG compressions get no filter and no content here.
                case TiffCompression.JPEG:
                    break;
                case TiffCompression.JPEG2:
                    break;
            }

            // A soft mask is added when eager splitting found alpha values other than 255, or in
            // deferred mode whenever extra samples exist, since the alpha values are not known
            // yet.
            if (maskData != null && maskData.Length > 0 || (this.activeOptions && queryToken != null))
            {
                PdfCosStream mask = null;

                if (this.activeOptions)
                {
                    // The deferred mask stream's lastFilter event runs AllocateClient, which
                    // produces the alpha bytes later.
                    MemoryStream maskStream = new MemoryStream(versionPosition.CheckVector, cancelID);
                    maskStream.lastFilter += AllocateClient;
                    mask = maskStream;
                }
                else
                {
                    mask = new PdfCosStream();
                }

                mask[PdfNames.Width] = new PdfCosNumber(UncheckEmulator);
                mask[PdfNames.Height] = new PdfCosNumber(DetachQueue);
                // The mask reuses the first bits-per-sample value as its depth, and its filter is
                // always FlateDecode.
                mask[PdfNames.BitsPerComponent] = new PdfCosNumber(urlEnabled[0]);
                mask[PdfNames.Subtype] = PdfNames.Image;
                mask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                mask[PdfNames.Filter] = PdfNames.FlateDecode;

                if (!this.activeOptions)
                {
                    // In eager mode the alpha bytes collected by Exit become the mask's content.
                    mask.InternalStream = Core.Filters.Filter.FindPane(maskData);
                }
                image[PdfNames.SMask] = mask;
            }

            return image;
        }

        /// <summary>
        /// Splits interleaved pixels into colour bytes, which are returned, and alpha bytes, which
        /// are written to the activeOptions stream. Rows of UncheckEmulator pixels are read one at
        /// a time. The out flag reports whether any alpha byte differs from 255. Parameter names
        /// reuse field names: messageCount is the colour model, activeOptions the mask stream and
        /// parentFilter the flag.
        /// </summary>
        private PdfBlockStream Exit(Stream bitmapData, MenuItemScope messageCount, Stream activeOptions, out bool parentFilter)
        {
            PdfBlockStream data = new PdfBlockStream();

            int bytesToRead = 0;
            int bytesToWrite = 0;
            // The defaults fit two bytes per pixel: one grey byte kept (alphaLen counts the bytes
            // kept) and one alpha byte split off.
            int pixelLen = 2;
            int alphaLen = 1;
            int mul = 1;
            int dataLen = UncheckEmulator;

            parentFilter = false;

            if (messageCount == MenuItemScope.messageCount)
            {
                // With four or more sample depths, the pixel size is all bits divided by 8 and the
                // kept part is the first three depths. Example: 8,8,8,8 gives pixelLen 32 / 8 = 4
                // and alphaLen 24 / 8 = 3. Shorter lists are assumed to be 8-bit RGBA.
                if (urlEnabled.Length >= 4)
                {
                    pixelLen = 0;
                    for (int i = 0; i < urlEnabled.Length; i++)
                    {
                        pixelLen += (int)urlEnabled[i];
                    }
                    pixelLen /= 8;
                    alphaLen = (int)(urlEnabled[0] + urlEnabled[1] + urlEnabled[2]) / 8;
                    mul = 1;
                }
                else
                {
                    pixelLen = 4;
                    alphaLen = 3;
                    mul = 1;
                }
            }

            // Buffers hold exactly one row. Example: width 100 with RGBA reads 400 bytes and
            // writes 300 per row.
            bytesToRead = pixelLen * dataLen;

            bytesToWrite = alphaLen * dataLen;

            byte[] inbuf = new byte[bytesToRead];
            byte[] outbuf = new byte[bytesToWrite];

            int readed = 0;

            while ((readed = bitmapData.Read(inbuf, 0, inbuf.Length)) > 0)
            {
                for (int i = 0; i < dataLen; i++)
                {
                    // The first alphaLen bytes of every pixel are copied. Example: the row
                    // 10,20,30,255, 40,50,60,128 becomes 10,20,30,40,50,60.
                    Array.Copy(inbuf, pixelLen * i, outbuf, alphaLen * i, alphaLen);
                }

                if (activeOptions != null)
                {
                    for (int j = 0; j < dataLen; j++)
                    {
                        // mul is always 1, so one byte per pixel, the one right after the kept
                        // bytes, goes to the mask. In the example above that is 255 and 128, and
                        // the 128 sets the flag.
                        activeOptions.Write(inbuf, (pixelLen * j) + alphaLen, mul);

                        for (int r = 0; r < mul; r++)
                        {
                            if (inbuf[(pixelLen * j) + alphaLen + r] != 255)
                            {
                                parentFilter = true;
                            }
                        }
                    }
                }

                // One full row of kept bytes is appended for each read.
                data.Write(outbuf, 0, outbuf.Length);
            }

            return data;
        }

        /// <summary>
        /// Deferred handler for the main image. It rereads the strip positions, decodes each strip
        /// from damData according to the compression field, and drops the fourth of every four
        /// bytes when extra samples exist. Output goes through data.RebuildSolution to
        /// data.FindPane: a ReplaceBitmap call with the size, one SavePane per produced chunk, then
        /// PublishCommand. The fax branch instead writes a single block through UnregisterOptions.
        /// </summary>
        private void DisconnectClient(Stream damData, ServerToken data, long dataSize)
        {
            // Called every time, so the positions match the current dictionary; on failure the
            // handler writes nothing.
            ReplaceBitmap();

            if (namesInstance == null)
            {
                return;
            }

            // Strip bytes are read in 1 MiB pieces. ccittPackerStream wraps a fixed 5 MiB buffer
            // that cannot grow, so the output of one processor call must fit in it.
            byte[] stripDataBuffer = new byte[1024 * 1024];
            byte[] decodingBuffer = new byte[1024 * 1024];
            byte[] ccittPackerBuffer = new byte[5 * 1024 * 1024];
            System.IO.MemoryStream ccittPackerStream = new System.IO.MemoryStream(ccittPackerBuffer);

            // One processor serves every streaming branch. It receives plain pixel bytes, its
            // output appears in ccittPackerBuffer, and the stream's Position after each call gives
            // the byte count to forward.
            ToolbarSite curGroup4Processor = new ToolbarSite(ccittPackerStream, DomainOptions.activeOptions, ConditionInfo.lastFilter);

            int aOffset = 0;
            int read = 0;

            // This is the field set by RemoveView, so RemoveView must have run before the event
            // fires.
            TiffCompression compression = parentFilter;

            switch (compression)
            {
                case TiffCompression.Uncompressed:

                    // Called with dataSize before any chunk is forwarded; every streaming branch
                    // follows this pattern.
                    data.RebuildSolution.ReplaceBitmap((int)dataSize, 0);

                    for (int i = 0; i < namesInstance.Length; i++)
                    {
                        var result = damData.Seek(namesInstance[i], SeekOrigin.Begin);

                        // SelectionOptions limits reads to pathInitialized[i] bytes from the
                        // current position, so each loop ends at the strip's end.
                        SelectionOptions stream = new SelectionOptions(damData, pathInitialized[i]);

                        read = stream.Read(stripDataBuffer, 0, stripDataBuffer.Length);

                        while (read > 0)
                        {

                            if (queryToken != null)
                            {
                                // With extra samples, every four bytes are reduced to three by
                                // dropping the fourth. Example: a full 1 MiB read becomes 786432
                                // bytes.
                                aOffset = 0;

                                for (int j = 0; j < read; j += 4)
                                {
                                    decodingBuffer[aOffset++] = stripDataBuffer[j];
                                    decodingBuffer[aOffset++] = stripDataBuffer[j + 1];
                                    decodingBuffer[aOffset++] = stripDataBuffer[j + 2];
                                }

                                // Position is reset before each call, so this call's output starts
                                // at index 0 of ccittPackerBuffer and Position afterwards is its
                                // length.
                                ccittPackerStream.Position = 0;

                                curGroup4Processor.InsertXmlFile(decodingBuffer, 0, aOffset);

                                data.RebuildSolution.SavePane(ccittPackerBuffer, 0, (int)ccittPackerStream.Position, data.FindPane);
                            }
                            else
                            {
                                ccittPackerStream.Position = 0;

                                curGroup4Processor.InsertXmlFile(stripDataBuffer, 0, read);

                                data.RebuildSolution.SavePane(ccittPackerBuffer, 0, (int)ccittPackerStream.Position, data.FindPane);
                            }

                            read = stream.Read(stripDataBuffer, 0, stripDataBuffer.Length);
                        }
                    }

                    // After all strips, PrintXmlFile and ClearBookmark run with the position
                    // reset. Whatever they write is forwarded before PublishCommand ends the
                    // output.
                    ccittPackerStream.Position = 0;

                    curGroup4Processor.PrintXmlFile();

                    curGroup4Processor.ClearBookmark();

                    data.RebuildSolution.SavePane(ccittPackerBuffer, 0, (int)ccittPackerStream.Position, data.FindPane);

                    data.RebuildSolution.PublishCommand(data.FindPane);

                    break;


                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:
                    // These two variables are declared in this section but share the switch
                    // block's scope, so the LZW section below reuses them.
                    byte[] imageData = null;
                    long imageDataSize = 0;

                    // Holds the decoded bytes of one piece. imageGroup4Processor, built with
                    // DomainOptions.parentFilter, writes each compressed piece here as plain
                    // bytes, which then go through curGroup4Processor.
                    PdfMemoryStream imageStream = new PdfMemoryStream(8 * 1024 * 1024);

                    ToolbarSite imageGroup4Processor = new ToolbarSite(imageStream, DomainOptions.parentFilter, ConditionInfo.lastFilter);

                    data.RebuildSolution.ReplaceBitmap((int)dataSize, 0);

                    for (int i = 0; i < namesInstance.Length; i++)
                    {
                        var result = damData.Seek(namesInstance[i], SeekOrigin.Begin);

                        SelectionOptions stream = new SelectionOptions(damData, pathInitialized[i]);

                        read = stream.Read(stripDataBuffer, 0, stripDataBuffer.Length);

                        while (read > 0)
                        {
                            imageStream.Position = 0;
                            int res = imageGroup4Processor.InsertXmlFile(stripDataBuffer, 0, read);

                            // Buffer exposes the whole backing array, so only the first
                            // imageDataSize bytes are valid.
                            imageData = imageStream.Buffer;
                            imageDataSize = imageStream.Position;

                            if (queryToken != null)
                            {
                                // decodingBuffer grows to the decoded size when needed; reducing
                                // three of every four bytes never needs more room than that.
                                if (decodingBuffer.Length < imageDataSize)
                                {
                                    decodingBuffer = new byte[imageDataSize];
                                }

                                aOffset = 0;

                                // The bounds checks keep a trailing partial pixel. Example: 6
                                // decoded bytes give bytes 0,1,2 and 4,5, five bytes in all.
                                for (int j = 0; j < imageDataSize; j += 4)
                                {
                                    decodingBuffer[aOffset++] = imageData[j];

                                    if (j + 1 < imageDataSize)
                                    {
                                        decodingBuffer[aOffset++] = imageData[j + 1];
                                    }

                                    if (j + 2 < imageDataSize)
                                    {
                                        decodingBuffer[aOffset++] = imageData[j + 2];
                                    }
                                }

                                ccittPackerStream.Position = 0;

                                res = curGroup4Processor.InsertXmlFile(decodingBuffer, 0, aOffset);

                                data.RebuildSolution.SavePane(ccittPackerBuffer, 0, (int)ccittPackerStream.Position, data.FindPane);
                            }
                            else
                            {
                                ccittPackerStream.Position = 0;

                                res = curGroup4Processor.InsertXmlFile(imageData, 0, (int)imageDataSize);

                                data.RebuildSolution.SavePane(ccittPackerBuffer, 0, (int)ccittPackerStream.Position, data.FindPane);
                            }

                            read = stream.Read(stripDataBuffer, 0, stripDataBuffer.Length);
                        }

                        // After each strip the decoder is finished with PrintXmlFile and
                        // ClearBookmark. Any bytes it still produces are reduced and forwarded
                        // like a normal piece.
                        imageStream.Position = 0;

                        imageGroup4Processor.PrintXmlFile();

                        imageGroup4Processor.ClearBookmark();

                        imageData = imageStream.Buffer;
                        imageDataSize = imageStream.Position;

                        if (imageDataSize > 0)
                        {
                            if (queryToken != null)
                            {
                                if (decodingBuffer.Length < imageDataSize)
                                {
                                    decodingBuffer = new byte[imageDataSize];
                                }

                                aOffset = 0;

                                for (int j = 0; j < imageDataSize; j += 4)
                                {
                                    decodingBuffer[aOffset++] = imageData[j];

                                    if (j + 1 < imageDataSize)
                                    {
                                        decodingBuffer[aOffset++] = imageData[j + 1];
                                    }

                                    if (j + 2 < imageDataSize)
                                    {
                                        decodingBuffer[aOffset++] = imageData[j + 2];
                                    }
                                }

                                ccittPackerStream.Position = 0;

                                int res = curGroup4Processor.InsertXmlFile(decodingBuffer, 0, aOffset);

                                data.RebuildSolution.SavePane(ccittPackerBuffer, 0, (int)ccittPackerStream.Position, data.FindPane);
                            }
                            else
                            {
                                ccittPackerStream.Position = 0;

                                int res = curGroup4Processor.InsertXmlFile(imageData, 0, (int)imageDataSize);

                                data.RebuildSolution.SavePane(ccittPackerBuffer, 0, (int)ccittPackerStream.Position, data.FindPane);
                            }
                        }
                    }

                    // The shared processor is finished once after all strips, and its remaining
                    // output is forwarded before PublishCommand.
                    ccittPackerStream.Position = 0;

                    curGroup4Processor.PrintXmlFile();

                    curGroup4Processor.ClearBookmark();

                    data.RebuildSolution.SavePane(ccittPackerBuffer, 0, (int)ccittPackerStream.Position, data.FindPane);

                    data.RebuildSolution.PublishCommand(data.FindPane);

                    break;

                case TiffCompression.LZW:

                    // dataStream always spans the full 1 MiB buffer rather than only the bytes
                    // read.
                    System.IO.MemoryStream dataStream = new System.IO.MemoryStream(stripDataBuffer);

                    // Decoded LZW output for one piece is written here, from position 0 each time.
                    PdfMemoryStream ldataStream = new PdfMemoryStream(8 * 1024 * 1024);

                    Core.Filters.LzwFilter lzw = new Core.Filters.LzwFilter(null, true);

                    int[] lzwAccumulator = new int[4];
                    int index = 0;
                    int cIndex = 0;
                    int pixelLen = 0;

                    MenuItemScope val = this.messageCount;

                    // Bytes per pixel for the predictor undo: 3 for MenuItemScope.messageCount, 4
                    // for MenuItemScope.pathSet and 1 otherwise, plus one when an extra sample
                    // exists.
                    switch (val)
                    {
                        case MenuItemScope.messageCount:
                            pixelLen = 3;
                            break;

                        case MenuItemScope.pathSet:
                            pixelLen = 4;
                            break;

                        default:
                            pixelLen = 1;
                            break;
                    }

                    if (queryToken != null)
                    {
                        pixelLen++;
                    }

                    // colorsCount is the width, so colorsCount * pixelLen is the number of bytes
                    // in one row.
                    int colorsCount = UncheckEmulator;

                    data.RebuildSolution.ReplaceBitmap((int)dataSize, 0);

                    for (int i = 0; i < namesInstance.Length; i++)
                    {
                        // Accumulators, counters and the decoder are reset for each strip, because
                        // each strip starts a new LZW stream and a new row.
                        lzwAccumulator[0] = lzwAccumulator[1] = lzwAccumulator[2] = lzwAccumulator[3] = 0;
                        index = 0;
                        cIndex = 0;

                        lzw.FindPane(null, true);

                        lzw.BeginDecode();

                        var result = damData.Seek(namesInstance[i], SeekOrigin.Begin);
                        SelectionOptions stream = new SelectionOptions(damData, pathInitialized[i]);
                        read = stream.Read(stripDataBuffer, 0, stripDataBuffer.Length);

                        while (read > 0)
                        {
                            dataStream.Position = 0;
                            ldataStream.Position = 0;

                            // RebuildSolution is called on the decoder before each piece is
                            // decoded.
                            lzw.RebuildSolution();

                            lzw.Decode(dataStream, ldataStream);


                            imageData = ldataStream.Buffer;
                            imageDataSize = ldataStream.Position;
                            // Undoes horizontal differencing: each byte adds the previous value of
                            // the same channel, modulo 256. Example, RGB with width 2:
                            // 10,20,30,5,5,5 becomes 10,20,30,15,25,35. After width * pixelLen
                            // bytes the accumulators reset for the next row.
                            if (cancelID == 2)
                            {
                                for (int j = 0; j < imageDataSize; j++)
                                {
                                    cIndex = j % pixelLen;
                                    imageData[j] = (byte)((imageData[j] + lzwAccumulator[cIndex]) % 256);
                                    lzwAccumulator[cIndex] = imageData[j];
                                    index++;
                                    index %= colorsCount * pixelLen;
                                    if (index == 0)
                                    {
                                        lzwAccumulator[0] = lzwAccumulator[1] = lzwAccumulator[2] = lzwAccumulator[3] = 0;
                                        index = 0;
                                        cIndex = 0;
                                    }
                                }
                            }

                            // Extra-sample pixels are reduced to three of every four bytes, as in
                            // the Zip branch.
                            if (queryToken != null)
                            {
                                if (decodingBuffer.Length < imageDataSize)
                                {
                                    decodingBuffer = new byte[imageDataSize];
                                }

                                aOffset = 0;

                                for (int j = 0; j < imageDataSize; j += 4)
                                {
                                    decodingBuffer[aOffset++] = imageData[j];

                                    if (j + 1 < imageDataSize)
                                    {
                                        decodingBuffer[aOffset++] = imageData[j + 1];
                                    }

                                    if (j + 2 < imageDataSize)
                                    {
                                        decodingBuffer[aOffset++] = imageData[j + 2];
                                    }
                                }

                                ccittPackerStream.Position = 0;

                                int res = curGroup4Processor.InsertXmlFile(decodingBuffer, 0, aOffset);

                                data.RebuildSolution.SavePane(ccittPackerBuffer, 0, (int)ccittPackerStream.Position, data.FindPane);
                            }
                            else
                            {
                                ccittPackerStream.Position = 0;

                                curGroup4Processor.InsertXmlFile(imageData, 0, (int)imageDataSize);

                                data.RebuildSolution.SavePane(ccittPackerBuffer, 0, (int)ccittPackerStream.Position, data.FindPane);
                            }

                            read = stream.Read(stripDataBuffer, 0, stripDataBuffer.Length);

                        }
                    }

                    ccittPackerStream.Position = 0;

                    curGroup4Processor.PrintXmlFile();

                    curGroup4Processor.ClearBookmark();

                    data.RebuildSolution.SavePane(ccittPackerBuffer, 0, (int)ccittPackerStream.Position, data.FindPane);

                    data.RebuildSolution.PublishCommand(data.FindPane);

                    break;

                case TiffCompression.CCITT1D:
                case TiffCompression.Group3Fax:
                case TiffCompression.Group4Fax:

                    // The dictionary describes the source data for StubSettings; it is not written
                    // into the output here.
                    PdfCosDictionary ccittDecodingParameters = new PdfCosDictionary();
                    ccittDecodingParameters[PdfNames.Columns] = new PdfCosNumber(UncheckEmulator);

                    // K is 1 for CCITT1D, 0 for Group3Fax and -1 for Group4Fax.
                    int encoding = compression == TiffCompression.CCITT1D ? 1 : (compression == TiffCompression.Group3Fax ? 0 : -1);

                    ccittDecodingParameters[PdfNames.K] = new PdfCosNumber(encoding);

                    // messageCount is the colour model field; BlackIs1 is true only for
                    // MenuItemScope.activeOptions.
                    if (messageCount == MenuItemScope.activeOptions)
                    {
                        ccittDecodingParameters[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                    }
                    else
                    {
                        ccittDecodingParameters[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                    }

                    int t4Options = 0;
                    int t6Options = 1;

                    // The same defaults as CloseDialog: t4Options 0 and t6Options 1 when the tags
                    // are absent.
                    if (pathSet.ContainsKey(ToolboxOptions.handlerPosition))
                    {
                        t4Options = (int)pathSet[ToolboxOptions.handlerPosition].CheckVector;
                    }

                    if (pathSet.ContainsKey(ToolboxOptions.userDataHeader))
                    {
                        t6Options = (int)pathSet[ToolboxOptions.userDataHeader].CheckVector;
                    }


                    PdfBlockStream ccitt = new PdfBlockStream();

                    if (compression == TiffCompression.Group4Fax || compression == TiffCompression.CCITT1D)
                    {
                        List<byte[]> list = new List<byte[]>();

                        // masterL counts the rows still owed, and each strip gets at most
                        // t4Options rows. Example: height 100 with t4Options 40 gives 40, 40, then
                        // min(20, 40) = 20. With t4Options 0, every strip is given the full
                        // height.
                        int masterL = DetachQueue;
                        int L = DetachQueue;

                        for (int i = 0; i < namesInstance.Length; i++)
                        {
                            var result = damData.Seek(namesInstance[i], SeekOrigin.Begin);
                            // The read size is limited to what the stream still holds past the
                            // offset and is never negative. Example: length 1000, offset 900 and
                            // count 200 read 100 bytes.
                            byte[] part = new byte[Math.Min((long)pathInitialized[i], Math.Max(0L, damData.Length - namesInstance[i]))];

                            var read1 = damData.Read(part, 0, part.Length);

                            // The list holds only the current strip, so GroupContext decodes one
                            // strip per call.
                            list.Clear();
                            list.Add(part);

                            if (t4Options != 0)
                            {
                                L = Math.Min(masterL, t4Options);
                            }

                            GroupContext ccittGroup = new GroupContext(compression, UncheckEmulator, L, t4Options, list, t6Options);
                            PdfBlockStream tResult = ccittGroup.UnregisterReference();
                            tResult.WriteTo(ccitt);

                            masterL -= t4Options;
                        }
                    }
                    else
                    {
                        // For Group3Fax, a non-zero t4Options is passed as Rows to the converter.
                        if (t4Options != 0)
                        {
                            ccittDecodingParameters[PdfNames.Rows] = new PdfCosNumber(t4Options);
                        }

                        StubSettings ccittConverter = new StubSettings(ccittDecodingParameters);

                        // The loop count comes from lastFilter, so it relies on SavePane having
                        // read as many strips as there are positions. The strip bytes themselves
                        // are read again from damData using namesInstance and pathInitialized.
                        for (int i = 0; i < lastFilter.Count; i++)
                        {
                            var result = damData.Seek(namesInstance[i], SeekOrigin.Begin);
                            SelectionOptions ccittData = new SelectionOptions(damData, pathInitialized[i]);
                            PdfBlockStream decoded = new PdfBlockStream();
                            bool res = ccittConverter.CloseToolbox(ccittData, decoded);

                            decoded.WriteTo(ccitt);

                            ccittConverter.UnregisterReference();
                        }

                        // Rows is removed after decoding, leaving the dictionary as it was before
                        // the loop apart from the decoded data.
                        ccittDecodingParameters[PdfNames.Rows] = null;
                    }

                    ccitt.Position = 0;

                    Core.Filters.CcittEncoder ccittEncoder = new Core.Filters.CcittEncoder(UncheckEmulator, DetachQueue, ccitt, false);
                    // The decoded rows are re-encoded to match the K -1 DecodeParms that
                    // CloseDialog wrote. The result is passed through UnregisterOptions with the
                    // size and written out as one block.
                    ccitt = (PdfBlockStream)ccittEncoder.Encode();

                    ccitt = (PdfBlockStream)data.RebuildSolution.UnregisterOptions(ccitt, (int)dataSize, 0);

                    ccitt.WriteTo(data.FindPane);

                    break;

                // JPEG data produces no output from this handler.
                case TiffCompression.JPEG:
                    return;

                case TiffCompression.JPEG2:
                    return;
            }
        }

        /// <summary>
        /// Deferred handler for the soft mask. It decodes strips the same way as DisconnectClient
        /// but keeps only the fourth of every four bytes. Those bytes are encoded into a 90000-byte
        /// buffer and forwarded through outputStream.RebuildSolution. Fax and JPEG compressions
        /// write nothing.
        /// </summary>
        private void AllocateClient(Stream inputStream, ServerToken outputStream, long offset)
        {
            // Unlike DisconnectClient, positions that are already loaded are reused, and
            // ReplaceBitmap runs only when none exist.
            if (namesInstance == null)
            {
                ReplaceBitmap();
            }

            if (namesInstance == null)
            {
                return;
            }

            byte[] stripDataBuffer = new byte[1024 * 1024];
            byte[] decodingBuffer = new byte[1024 * 1024];

            int aOffset = 0;

            // Fixed 90000-byte output buffer; the System.IO.MemoryStream over it cannot grow, so
            // each processor call's output must fit.
            byte[] imageDataBuffer = new byte[90000];

            System.IO.MemoryStream imageDataStream = new System.IO.MemoryStream(imageDataBuffer);

            // The processor receives only alpha bytes; its output is forwarded chunk by chunk,
            // with imageDataStream.Position as the length.
            ToolbarSite curImageGroup4Processor = new ToolbarSite(imageDataStream, DomainOptions.activeOptions, ConditionInfo.lastFilter);

            int read = 0;

            TiffCompression compression = parentFilter;

            byte[] imageData = null;
            long imageDataSize = 0;

            switch (compression)
            {
                case TiffCompression.Uncompressed:

                    outputStream.RebuildSolution.ReplaceBitmap((int)offset, 0);

                    for (int i = 0; i < namesInstance.Length; i++)
                    {
                        var result = inputStream.Seek(namesInstance[i], SeekOrigin.Begin);

                        SelectionOptions stream = new SelectionOptions(inputStream, pathInitialized[i]);

                        read = stream.Read(stripDataBuffer, 0, stripDataBuffer.Length);

                        while (read > 0)
                        {
                            aOffset = 0;

                            // Byte 3 of every four is kept. Example: 8 bytes r,g,b,a1,r,g,b,a2
                            // give a1,a2.
                            for (int j = 0; j < read; j += 4)
                            {
                                decodingBuffer[aOffset++] = stripDataBuffer[j + 3];
                            }

                            imageDataStream.Position = 0;

                            var res = curImageGroup4Processor.InsertXmlFile(decodingBuffer, 0, aOffset);

                            outputStream.RebuildSolution.SavePane(imageDataBuffer, 0, (int)imageDataStream.Position, outputStream.FindPane);

                            read = stream.Read(stripDataBuffer, 0, stripDataBuffer.Length);
                        }
                    }

                    // The processor is finished once after all strips, and its remaining output is
                    // forwarded before PublishCommand.
                    imageDataStream.Position = 0;

                    curImageGroup4Processor.PrintXmlFile();

                    curImageGroup4Processor.ClearBookmark();

                    outputStream.RebuildSolution.SavePane(imageDataBuffer, 0, (int)imageDataStream.Position, outputStream.FindPane);

                    outputStream.RebuildSolution.PublishCommand(outputStream.FindPane);

                    break;

                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:
                    imageData = null;
                    imageDataSize = 0;

                    PdfMemoryStream bitmapStream = new PdfMemoryStream(8 * 1024 * 1024);

                    // A separate processor built with DomainOptions.parentFilter turns each
                    // compressed piece into plain bytes in bitmapStream before the alpha bytes are
                    // picked out.
                    ToolbarSite bitmapGroup4Processor = new ToolbarSite(bitmapStream, DomainOptions.parentFilter, ConditionInfo.lastFilter);

                    outputStream.RebuildSolution.ReplaceBitmap((int)offset, 0);

                    for (int i = 0; i < namesInstance.Length; i++)
                    {
                        var r = inputStream.Seek(namesInstance[i], SeekOrigin.Begin);

                        SelectionOptions stream = new SelectionOptions(inputStream, pathInitialized[i]);

                        read = stream.Read(stripDataBuffer, 0, stripDataBuffer.Length);

                        while (read > 0)
                        {
                            bitmapStream.Position = 0;
                            int res = bitmapGroup4Processor.InsertXmlFile(stripDataBuffer, 0, read);

                            imageData = bitmapStream.Buffer;
                            imageDataSize = bitmapStream.Position;

                            aOffset = 0;

                            // The j + 3 check skips a trailing partial pixel, so only complete
                            // four-byte pixels give an alpha byte.
                            for (int j = 0; j < imageDataSize; j += 4)
                            {
                                if (j + 3 < imageDataSize)
                                {
                                    decodingBuffer[aOffset++] = imageData[j + 3];
                                }
                            }

                            imageDataStream.Position = 0;

                            res = curImageGroup4Processor.InsertXmlFile(decodingBuffer, 0, aOffset);

                            outputStream.RebuildSolution.SavePane(imageDataBuffer, 0, (int)imageDataStream.Position, outputStream.FindPane);

                            read = stream.Read(stripDataBuffer, 0, stripDataBuffer.Length);
                        }

                        // After each strip the decoder is finished, and any bytes it still
                        // produces are reduced to alpha bytes like a normal piece.
                        bitmapStream.Position = 0;

                        bitmapGroup4Processor.PrintXmlFile();

                        bitmapGroup4Processor.ClearBookmark();

                        imageData = bitmapStream.Buffer;
                        imageDataSize = bitmapStream.Position;

                        if (imageDataSize > 0)
                        {

                            aOffset = 0;

                            for (int j = 0; j < imageDataSize; j += 4)
                            {
                                if (j + 3 < imageDataSize)
                                {
                                    decodingBuffer[aOffset++] = imageData[j + 3];
                                }
                            }

                            imageDataStream.Position = 0;

                            int res = curImageGroup4Processor.InsertXmlFile(decodingBuffer, 0, aOffset);

                            outputStream.RebuildSolution.SavePane(imageDataBuffer, 0, (int)imageDataStream.Position, outputStream.FindPane);
                        }
                    }

                    imageDataStream.Position = 0;

                    curImageGroup4Processor.PrintXmlFile();

                    curImageGroup4Processor.ClearBookmark();

                    outputStream.RebuildSolution.SavePane(imageDataBuffer, 0, (int)imageDataStream.Position, outputStream.FindPane);

                    outputStream.RebuildSolution.PublishCommand(outputStream.FindPane);

                    break;

                case TiffCompression.LZW:


                    System.IO.MemoryStream bitmapStream2 = new System.IO.MemoryStream(stripDataBuffer);

                    PdfMemoryStream ldataStream = new PdfMemoryStream(8 * 1024 * 1024);

                    Core.Filters.LzwFilter lzw = new Core.Filters.LzwFilter(null, true);

                    int[] lzwAccumulator = new int[4];
                    int index = 0;
                    int cIndex = 0;
                    // Here the predictor's pixel size is 3, or 4 with extra samples, regardless of
                    // the colour model.
                    int pixelLen = 3;

                    if (queryToken != null)
                    {
                        pixelLen = 4;
                    }

                    int colorsCount = UncheckEmulator;

                    outputStream.RebuildSolution.ReplaceBitmap((int)offset, 0);

                    for (int i = 0; i < namesInstance.Length; i++)
                    {
                        lzwAccumulator[0] = lzwAccumulator[1] = lzwAccumulator[2] = lzwAccumulator[3] = 0;
                        index = 0;
                        cIndex = 0;

                        lzw.FindPane(null, true);

                        // Decoder, accumulators and counters are reset for each strip, as in
                        // DisconnectClient.
                        lzw.BeginDecode();

                        var result = inputStream.Seek(namesInstance[i], SeekOrigin.Begin);
                        SelectionOptions stream = new SelectionOptions(inputStream, pathInitialized[i]);
                        read = stream.Read(stripDataBuffer, 0, stripDataBuffer.Length);

                        while (read > 0)
                        {
                            bitmapStream2.Position = 0;
                            ldataStream.Position = 0;

                            lzw.Decode(bitmapStream2, ldataStream);

                            imageData = ldataStream.Buffer;
                            imageDataSize = ldataStream.Position;

                            // Same predictor undo as in DisconnectClient, applied before the alpha
                            // bytes are picked out.
                            if (cancelID == 2)
                            {
                                for (int j = 0; j < imageDataSize; j++)
                                {
                                    cIndex = j % pixelLen;
                                    imageData[j] = (byte)((imageData[j] + lzwAccumulator[cIndex]) % 256);
                                    lzwAccumulator[cIndex] = imageData[j];
                                    index++;
                                    index %= colorsCount * pixelLen;
                                    if (index == 0)
                                    {
                                        lzwAccumulator[0] = lzwAccumulator[1] = lzwAccumulator[2] = lzwAccumulator[3] = 0;
                                        index = 0;
                                        cIndex = 0;
                                    }
                                }
                            }

                            aOffset = 0;

                            // After the predictor undo, byte 3 of each complete four-byte pixel is
                            // taken as the alpha value.
                            for (int j = 0; j < imageDataSize; j += 4)
                            {
                                if (j + 3 < imageDataSize)
                                {
                                    decodingBuffer[aOffset++] = imageData[j + 3];
                                }
                            }

                            imageDataStream.Position = 0;

                            int res = curImageGroup4Processor.InsertXmlFile(decodingBuffer, 0, aOffset);

                            outputStream.RebuildSolution.SavePane(imageDataBuffer, 0, (int)imageDataStream.Position, outputStream.FindPane);


                            read = stream.Read(stripDataBuffer, 0, stripDataBuffer.Length);

                        }
                    }

                    imageDataStream.Position = 0;

                    curImageGroup4Processor.PrintXmlFile();

                    curImageGroup4Processor.ClearBookmark();

                    outputStream.RebuildSolution.SavePane(imageDataBuffer, 0, (int)imageDataStream.Position, outputStream.FindPane);

                    outputStream.RebuildSolution.PublishCommand(outputStream.FindPane);

                    break;

                // No mask data is produced for these compressions; the mask stream receives
                // nothing from this handler.
                case TiffCompression.CCITT1D:
                case TiffCompression.Group3Fax:
                case TiffCompression.Group4Fax:
                case TiffCompression.JPEG:
                case TiffCompression.JPEG2:
                    return;
            }
        }
        #endregion
    }
}
