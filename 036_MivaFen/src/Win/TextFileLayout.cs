/*
 * Turns one TIFF image, described by a table of tag entries, into a PDF image XObject with an
 * optional soft mask. The caller first fills TestBitmap with PageStream entries keyed by
 * StubDesigner. Then NavigateLine, CopyPath, IncreaseAssembly and DeleteConfig read bit depths,
 * the extra-sample list, the palette and the raw strip or tile bytes from previousQuery into
 * fields. TestMemory reads those fields, builds the image stream through NavigateEditor and picks
 * the colour space. When dataSet is false the pixel data is decoded and re-encoded at once. When
 * it is true, BookmarkType streams are created that call AllocateDevice or SelectFunction later,
 * and those callbacks re-read the strips from the source stream.
 */
#region NAMESPACES

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using System;
using System.Collections.Generic;
using System.IO;

#endregion

namespace MivaFen.Win
{
    /// <summary>
    /// Holds per-image decoding state, so one instance serves one image. Its fields are filled step
    /// by step by the loader methods before TestMemory runs.
    /// </summary>
    internal class TextFileLayout
    {
        //Image variables
        private Dictionary<StubDesigner, PageStream> managerCache;
        /// <summary>
        /// Strip or tile byte offsets that GenerateMemory reads from the dataLength entry. Set to
        /// null whenever those offsets cannot be read; AllocateDevice and SelectFunction check for
        /// null before streaming.
        /// </summary>
        private uint[] outputDisposed;
        /// <summary>
        /// Byte counts that run parallel to outputDisposed, read from the wrapperCount entry. Index
        /// i gives the size of the chunk that starts at outputDisposed[i].
        /// </summary>
        private uint[] rootSyncObject;
        /// <summary>
        /// Raw strip or tile bytes loaded by CloneResource in stored order. NavigateEditor
        /// concatenates and decodes them when dataSet is false.
        /// </summary>
        private List<byte[]> captionInitialized;
        /// <summary>
        /// Raw chunks loaded by FindMenuItem from the managerEnabled and messageHeader offset and
        /// count pair; exposed as BuildTreeNode.
        /// </summary>
        private List<byte[]> activeContainer;
        /// <summary>
        /// Palette as interleaved 8-bit triplets (first, second, third component per index), built
        /// by IncreaseAssembly. TestMemory uses it as the lookup table of an Indexed colour space.
        /// </summary>
        private byte[] fontCache;
        /// <summary>
        /// Per-sample bit counts from the previousQuery entry. Element 0 is written as
        /// BitsPerComponent, and the array length is used as the number of colour components for
        /// the LZW predictor.
        /// </summary>
        private uint[] idCache;
        /// <summary>
        /// Values of the propStoreList entry. The values themselves are not read here; only a
        /// non-null array matters, and it means each pixel carries one extra sample that is split
        /// off into a soft mask.
        /// </summary>
        private uint[] addressHandle;
        /// <summary>
        /// Compression kind read by TestMemory (Uncompressed when the entry is absent). It selects
        /// the decoding branch in NavigateEditor, AllocateDevice and SelectFunction.
        /// </summary>
        private Imaging.Tiff.TiffCompression keywordsList;
        /// <summary>
        /// Colour kind taken from the outputDisposed entry. It picks the PDF colour space, the
        /// BlackIs1 flag, the ConnectSymbol sample layout and the LZW plane count.
        /// </summary>
        private CommandSite lineList;
        /// <summary>
        /// Chooses deferred mode: when true, image data is not decoded now but is written later by
        /// the BookmarkType callbacks reading previousQuery.AddOutline.
        /// </summary>
        private bool dataSet;
        /// <summary>
        /// Predictor value from the logSet entry, 1 by default. The value 2 makes the decoders undo
        /// horizontal byte differencing.
        /// </summary>
        private int valuesHandle;
        /// <summary>
        /// Reader over the TIFF source. AddOutline is its underlying stream; AllocateRegistry and
        /// ReduceNetwork read the next array element from the current position.
        /// </summary>
        private XmlFileResolver previousQuery;

        /// <summary>
        /// The writeHeader argument becomes dataSet, so it fixes deferred versus immediate decoding
        /// for every later TestMemory call. The collections start empty; the array fields stay null
        /// until the loader methods run.
        /// </summary>
        internal TextFileLayout(XmlFileResolver querySet, bool writeHeader)
        {
            this.previousQuery = querySet;
            this.dataSet = writeHeader;
            managerCache = new Dictionary<StubDesigner, PageStream>();
            captionInitialized = new List<byte[]>();
            activeContainer = new List<byte[]>();
        }

        /// <summary>
        /// Returns the live tag dictionary, not a copy; callers add the entries here that every
        /// other member looks up.
        /// </summary>
        internal Dictionary<StubDesigner, PageStream> TestBitmap
        {
            get { return managerCache; }
        }

        /// <summary>
        /// Chunks filled by CloneResource; empty until DeleteConfig takes that path.
        /// </summary>
        internal List<byte[]> ExitDevice
        {
            get { return captionInitialized; }
        }

        /// <summary>
        /// Chunks filled by FindMenuItem; empty until DeleteConfig takes that path.
        /// </summary>
        internal List<byte[]> BuildTreeNode
        {
            get { return activeContainer; }
        }

        internal byte[] UpdateMenuItem
        {
            get { return fontCache; }
            set { fontCache = value; }
        }

        internal uint[] OrderComponent
        {
            get { return idCache; }
            set { idCache = value; }
        }

        internal uint[] CheckActivity
        {
            get { return addressHandle; }
            set { addressHandle = value; }
        }

        /// <summary>
        /// Image width as written to the PDF Width entry and used as the row length in samples
        /// everywhere. It is -1 when the lineList tag is missing.
        /// </summary>
        internal int EditComponent
        {
            get
            {
                int width = -1;
                if (managerCache.ContainsKey(StubDesigner.lineList))
                {
                    width = (int)managerCache[StubDesigner.lineList].AddOutline;
                }
                return width;
            }
        }

        /// <summary>
        /// Image height used for Height and for the CCITT re-encoders; -1 when the valuesHandle tag
        /// is missing.
        /// </summary>
        internal int RegisterPage
        {
            get
            {
                int height = -1;
                if (managerCache.ContainsKey(StubDesigner.valuesHandle))
                {
                    height = (int)managerCache[StubDesigner.valuesHandle].AddOutline;
                }
                return height;
            }
        }

        /// <summary>
        /// Returns 0 when the handlerHeader tag is missing. ReduceMemory is cast to int before
        /// widening, so any fractional part is dropped.
        /// </summary>
        internal double DeleteOptions
        {
            get
            {
                double xDpi = 0;
                if (managerCache.ContainsKey(StubDesigner.handlerHeader))
                {
                    // Truncation example: a stored 299.7 becomes 299, then 299.0.
                    xDpi = (int)managerCache[StubDesigner.handlerHeader].ReduceMemory;
                }
                return xDpi;
            }
        }

        /// <summary>
        /// Same rule as DeleteOptions, for the variableMap tag.
        /// </summary>
        internal double SplitContext
        {
            get
            {
                double yDpi = 0;
                if (managerCache.ContainsKey(StubDesigner.variableMap))
                {
                    yDpi = (int)managerCache[StubDesigner.variableMap].ReduceMemory;
                }
                return yDpi;
            }
        }

        /// <summary>
        /// Returns -1 when the childNames tag is absent; otherwise the stored count.
        /// </summary>
        internal int CloneXmlFile
        {
            get
            {
                int stripCount = -1;
                if (managerCache.ContainsKey(StubDesigner.childNames))
                {
                    stripCount = (int)managerCache[StubDesigner.childNames].AddOutline;
                }
                return stripCount;
            }
        }

        /// <summary>
        /// Returns -1 when the previousTimer tag is absent; otherwise the stored count.
        /// </summary>
        internal int FormatConnection
        {
            get
            {
                int tileCount = -1;
                if (managerCache.ContainsKey(StubDesigner.previousTimer))
                {
                    tileCount = (int)managerCache[StubDesigner.previousTimer].AddOutline;
                }
                return tileCount;
            }
        }

        /// <summary>
        /// Loads raw chunk bytes from whichever offset and count pair is present. The
        /// managerEnabled and messageHeader pair wins, and only one pair is ever loaded per call.
        /// </summary>
        internal void DeleteConfig()
        {
            if (managerCache.ContainsKey(StubDesigner.managerEnabled) && managerCache.ContainsKey(StubDesigner.messageHeader))
            {
                FindMenuItem();
            }
            else if (managerCache.ContainsKey(StubDesigner.dataLength) && managerCache.ContainsKey(StubDesigner.wrapperCount))
            {
                CloneResource();
            }
        }

        /// <summary>
        /// Builds an offsets array and a counts array, then copies each addressed chunk into
        /// activeContainer. It returns early, keeping any chunks already added, on the first range
        /// check, length mismatch or short read that fails.
        /// </summary>
        internal void FindMenuItem()
        {
            if (managerCache.ContainsKey(StubDesigner.managerEnabled) && managerCache.ContainsKey(StubDesigner.messageHeader))
            {
                uint[] offsets;
                PageStream offsetsEntry = managerCache[StubDesigner.managerEnabled];
                // With more than one value the array lives in the file, so at least two bytes per
                // element must fit there before seeking. A single value is stored inline in
                // AddOutline and needs no check.
                if (offsetsEntry.JoinBuilder > 1 && !FitsInStream(this.previousQuery.AddOutline, offsetsEntry.AddOutline, offsetsEntry.JoinBuilder * 2L))
                {
                    return;
                }
                offsets = new uint[offsetsEntry.JoinBuilder];
                // One element means the offset itself is the value; for example JoinBuilder 1 with
                // AddOutline 8192 yields offsets {8192}.
                if (offsets.Length == 1)
                {
                    offsets[0] = offsetsEntry.AddOutline;
                }
                else
                {
                    this.previousQuery.AddOutline.Seek(offsetsEntry.AddOutline, SeekOrigin.Begin);

                    for (int i = 0; i < offsets.Length; i++)
                    {
                        // LoadRegistry selects which element reader to use for every element; the
                        // same choice is made for the counts below.
                        if (offsetsEntry.LoadRegistry == DiskConverter.lineList)
                        {
                            offsets[i] = this.previousQuery.AllocateRegistry();
                        }
                        else
                        {
                            offsets[i] = this.previousQuery.ReduceNetwork();
                        }
                    }
                }

                uint[] counts;
                PageStream countsEntry = managerCache[StubDesigner.messageHeader];
                if (countsEntry.JoinBuilder > 1 && !FitsInStream(this.previousQuery.AddOutline, countsEntry.AddOutline, countsEntry.JoinBuilder * 2L))
                {
                    return;
                }
                counts = new uint[countsEntry.JoinBuilder];
                if (counts.Length == 1)
                {
                    counts[0] = countsEntry.AddOutline;
                }
                else
                {
                    this.previousQuery.AddOutline.Seek(countsEntry.AddOutline, SeekOrigin.Begin);

                    for (int i = 0; i < counts.Length; i++)
                    {
                        if (countsEntry.LoadRegistry == DiskConverter.lineList)
                        {
                            counts[i] = this.previousQuery.AllocateRegistry();
                        }
                        else
                        {
                            counts[i] = this.previousQuery.ReduceNetwork();
                        }
                    }
                }

                // Offsets and counts are paired by index, so any difference in length means no
                // chunk is read.
                if (counts.Length != offsets.Length)
                {
                    return;
                }

                for (int i = 0; i < offsets.Length; i++)
                {
                    // Checked per chunk so a bad offset or count stops loading before Seek or the
                    // buffer allocation.
                    if (!FitsInStream(this.previousQuery.AddOutline, offsets[i], counts[i]))
                    {
                        return;
                    }

                    byte[] buffer = new byte[counts[i]];
                    long result = this.previousQuery.AddOutline.Seek(offsets[i], SeekOrigin.Begin);

                    // A short read ends loading, and the partial buffer is not added.
                    if (this.previousQuery.AddOutline.Read(buffer, 0, buffer.Length) != buffer.Length)
                    {
                        return;
                    }

                    activeContainer.Add(buffer);
                }
            }
        }

        /// <summary>
        /// Loads the dataLength offsets into outputDisposed and the wrapperCount counts into
        /// rootSyncObject without reading any chunk bytes. On any failure outputDisposed is set to
        /// null, which is the only failure signal CloneResource, AllocateDevice and SelectFunction
        /// look at.
        /// </summary>
        private void GenerateMemory()
        {
            if (managerCache.ContainsKey(StubDesigner.dataLength) && managerCache.ContainsKey(StubDesigner.wrapperCount))
            {
                PageStream offsetsEntry = managerCache[StubDesigner.dataLength];
                if (offsetsEntry.JoinBuilder > 1 && !FitsInStream(this.previousQuery.AddOutline, offsetsEntry.AddOutline, offsetsEntry.JoinBuilder * 2L))
                {
                    // Null here means "no usable strips"; callers then produce no data.
                    this.outputDisposed = null;
                    return;
                }
                // Array length equals the entry count; one entry keeps the inline value, several
                // are read from the file in sequence.
                this.outputDisposed = new uint[offsetsEntry.JoinBuilder];

                if (outputDisposed.Length == 1)
                {
                    outputDisposed[0] = offsetsEntry.AddOutline;
                }
                else
                {
                    this.previousQuery.AddOutline.Seek(offsetsEntry.AddOutline, SeekOrigin.Begin);

                    for (int i = 0; i < outputDisposed.Length; i++)
                    {
                        if (offsetsEntry.LoadRegistry == DiskConverter.lineList)
                        {
                            outputDisposed[i] = this.previousQuery.AllocateRegistry();
                        }
                        else
                        {
                            outputDisposed[i] = this.previousQuery.ReduceNetwork();
                        }
                    }
                }

                PageStream countsEntry = managerCache[StubDesigner.wrapperCount];
                if (countsEntry.JoinBuilder > 1 && !FitsInStream(this.previousQuery.AddOutline, countsEntry.AddOutline, countsEntry.JoinBuilder * 2L))
                {
                    this.outputDisposed = null;
                    return;
                }
                this.rootSyncObject = new uint[countsEntry.JoinBuilder];

                if (rootSyncObject.Length == 1)
                {
                    rootSyncObject[0] = countsEntry.AddOutline;
                }
                else
                {
                    this.previousQuery.AddOutline.Seek(countsEntry.AddOutline, SeekOrigin.Begin);

                    for (int i = 0; i < rootSyncObject.Length; i++)
                    {
                        if (countsEntry.LoadRegistry == DiskConverter.lineList)
                        {
                            rootSyncObject[i] = this.previousQuery.AllocateRegistry();
                        }
                        else
                        {
                            rootSyncObject[i] = this.previousQuery.ReduceNetwork();
                        }
                    }
                }

                // Unequal lengths cannot be paired by index, so outputDisposed is dropped.
                if (rootSyncObject.Length != this.outputDisposed.Length)
                {
                    this.outputDisposed = null;
                    return;
                }
            }
        }

        /// <summary>
        /// Fills captionInitialized with the bytes of every strip located by GenerateMemory, in
        /// order. It stops at the first chunk that is out of range or cannot be read in full;
        /// chunks already added stay.
        /// </summary>
        private void CloneResource()
        {
            GenerateMemory();

            if (this.outputDisposed != null)
            {
                for (int i = 0; i < outputDisposed.Length; i++)
                {
                    if (!FitsInStream(this.previousQuery.AddOutline, outputDisposed[i], rootSyncObject[i]))
                    {
                        return;
                    }

                    byte[] buffer = new byte[(int)rootSyncObject[i]];
                    long result = this.previousQuery.AddOutline.Seek(outputDisposed[i], SeekOrigin.Begin);

                    if (this.previousQuery.AddOutline.Read(buffer, 0, buffer.Length) != buffer.Length)
                    {
                        return;
                    }

                    // For 16-bit samples read through a GroupSet source, each pair of bytes is
                    // exchanged, reversing the byte order of every sample: bytes 0x12 0x34 become
                    // 0x34 0x12. An odd trailing byte is left in place.
                    if (this.idCache != null && idCache[0] == 16 && this.previousQuery is GroupSet)
                    {
                        int half = buffer.Length / 2;

                        for (int j = 0; j < half; j++)
                        {
                            byte b = buffer[j * 2];
                            buffer[j * 2] = buffer[(j * 2) + 1];
                            buffer[(j * 2) + 1] = b;
                        }
                    }

                    this.captionInitialized.Add(buffer);
                }
            }
        }

        /// <summary>
        /// Builds fontCache from the fontMap entry, whose values are stored as three consecutive
        /// planes of 16-bit entries (all first components, then all second, then all third). Each
        /// value is converted to 8 bits and placed into interleaved triplets. JoinBuilder 768, for
        /// example, gives 256 colours and reads 1536 bytes.
        /// </summary>
        internal void IncreaseAssembly()
        {
            if (managerCache.ContainsKey(StubDesigner.fontMap))
            {
                PageStream colorMap = managerCache[StubDesigner.fontMap];
                // Each of the JoinBuilder values takes two bytes, so that many bytes must lie
                // inside the stream.
                if (!FitsInStream(this.previousQuery.AddOutline, colorMap.AddOutline, colorMap.JoinBuilder * 2L))
                {
                    return;
                }
                this.fontCache = new byte[colorMap.JoinBuilder];
                // Integer division: a count that is not a multiple of 3 leaves the last one or two
                // slots of fontCache at zero.
                int colorCount = colorMap.JoinBuilder / 3;
                long result = this.previousQuery.AddOutline.Seek(colorMap.AddOutline, SeekOrigin.Begin);
                byte[] entryBuffer = new byte[2];

                for (int i = 0; i < colorCount; i++)
                {
                    int read = this.previousQuery.AddOutline.Read(entryBuffer, 0, entryBuffer.Length);
                    // Each entry is read high byte first: bytes 0x80 0x00 give 32768.
                    int entry = 256 * entryBuffer[0] + entryBuffer[1];
                    // Values up to 255 are kept as they are, and larger ones are scaled from
                    // 0..65535 to 0..255 with rounding. For 32768 that gives 127.50 + 0.5 = 128,
                    // and for 65535 it gives 255.
                    this.fontCache[3 * i] = (entry <= byte.MaxValue) ? (byte)entry : (byte)((double)byte.MaxValue * (double)entry / ushort.MaxValue + 0.5);
                }
                // Second plane fills the middle byte of each triplet.
                for (int i = 0; i < colorCount; i++)
                {
                    int read = this.previousQuery.AddOutline.Read(entryBuffer, 0, entryBuffer.Length);
                    int entry = 256 * entryBuffer[0] + entryBuffer[1];
                    this.fontCache[3 * i + 1] = (entry <= byte.MaxValue) ? (byte)entry : (byte)((double)byte.MaxValue * (double)entry / ushort.MaxValue + 0.5);
                }
                // Third plane fills the last byte of each triplet.
                for (int i = 0; i < colorCount; i++)
                {
                    int read = this.previousQuery.AddOutline.Read(entryBuffer, 0, entryBuffer.Length);
                    int entry = 256 * entryBuffer[0] + entryBuffer[1];
                    this.fontCache[3 * i + 2] = (entry <= byte.MaxValue) ? (byte)entry : (byte)((double)byte.MaxValue * (double)entry / ushort.MaxValue + 0.5);
                }
            }
        }

        /// <summary>
        /// Loads idCache from the previousQuery tag entry, leaving it null when the tag is absent.
        /// NavigateEditor then throws for non-fax images.
        /// </summary>
        internal void NavigateLine()
        {
            if (managerCache.ContainsKey(StubDesigner.previousQuery))
            {
                PageStream phEntry = managerCache[StubDesigner.previousQuery];

                // A single count is stored inline, e.g. AddOutline 8 gives {8}.
                if (phEntry.JoinBuilder == 1)
                {
                    this.idCache = new[] { phEntry.AddOutline };
                }
                else
                {
                    long result = this.previousQuery.AddOutline.Seek(phEntry.AddOutline, SeekOrigin.Begin);
                    this.idCache = new uint[phEntry.JoinBuilder];

                    for (int i = 0; i < phEntry.JoinBuilder; i++)
                    {
                        // Here the keywordsList type selects ReduceNetwork and anything else
                        // AllocateRegistry, which is the opposite way round from the lineList test
                        // used in FindMenuItem and GenerateMemory.
                        if (phEntry.LoadRegistry == DiskConverter.keywordsList)
                        {
                            this.idCache[i] = this.previousQuery.ReduceNetwork();
                        }
                        else
                        {
                            this.idCache[i] = this.previousQuery.AllocateRegistry();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads addressHandle from the propStoreList entry in the same way NavigateLine loads
        /// idCache. Its mere presence later turns on alpha splitting and the soft mask.
        /// </summary>
        internal void CopyPath()
        {
            if (managerCache.ContainsKey(StubDesigner.propStoreList))
            {
                PageStream offsetEntry = managerCache[StubDesigner.propStoreList];

                if (offsetEntry.JoinBuilder == 1)
                {
                    this.addressHandle = new[] { offsetEntry.AddOutline };
                }
                else
                {
                    long result = this.previousQuery.AddOutline.Seek(offsetEntry.AddOutline, SeekOrigin.Begin);
                    this.addressHandle = new uint[offsetEntry.JoinBuilder];

                    for (int i = 0; i < offsetEntry.JoinBuilder; i++)
                    {
                        if (offsetEntry.LoadRegistry == DiskConverter.keywordsList)
                        {
                            this.addressHandle[i] = this.previousQuery.ReduceNetwork();
                        }
                        else
                        {
                            this.addressHandle[i] = this.previousQuery.AllocateRegistry();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the complete image object. It needs the loader methods to have run first, because
        /// NavigateEditor reads idCache, addressHandle, fontCache and the loaded chunks. It throws
        /// when the colour kind tag (outputDisposed key) is missing. isMask is passed on as the
        /// transform flag for deferred streams.
        /// </summary>
        internal PdfCosStream TestMemory(bool isMask)
        {
            PageStream countEntry = null;
            // Holds a default only until the required tag is checked and read below.
            this.lineList = CommandSite.dataSet;

            if (!managerCache.ContainsKey(StubDesigner.outputDisposed))
            {
                throw new Imaging.Tiff.TiffDecodeException(ConditionToken.NavigateActivity(27602));
            }

            countEntry = managerCache[StubDesigner.outputDisposed];
            // The stored value is reinterpreted directly as a CommandSite member.
            this.lineList = (CommandSite)(int)countEntry.AddOutline;
            keywordsList = Imaging.Tiff.TiffCompression.Uncompressed;

            PageStream compEntry;

            if (managerCache.ContainsKey(StubDesigner.managerCache))
            {
                compEntry = managerCache[StubDesigner.managerCache];
                keywordsList = (Imaging.Tiff.TiffCompression)(int)compEntry.AddOutline;
            }

            // Predictor defaults to 1, so no differencing is undone unless logSet says 2.
            valuesHandle = 1;
            PageStream predictionEntry;

            if (managerCache.ContainsKey(StubDesigner.logSet))
            {
                predictionEntry = managerCache[StubDesigner.logSet];
                valuesHandle = (int)predictionEntry.AddOutline;
            }

            // Colour space is added after NavigateEditor, so it is never overwritten by it; colour
            // kinds not listed in the switch get no ColorSpace entry.
            PdfCosStream result = NavigateEditor(keywordsList, valuesHandle, this.lineList, isMask);

            switch (this.lineList)
            {
                case CommandSite.dataSet:
                case CommandSite.keywordsList:
                    // dataSet and keywordsList both map to DeviceGray.
                    result[PdfNames.ColorSpace] = (PdfCosObject)PdfNames.DeviceGray;
                    break;
                case CommandSite.lineList:
                    result[PdfNames.ColorSpace] = (PdfCosObject)PdfNames.DeviceRGB;
                    break;
                case CommandSite.valuesHandle:
                    // Without a loaded palette the indexed image falls back to DeviceGray, using
                    // the indices as gray levels.
                    if (this.fontCache != null)
                    {
                        var paletteStream = new PdfCosStream();
                        // The palette stream is labelled FlateDecode, so Filter.JoinBuilder output
                        // is what a reader will inflate.
                        paletteStream[PdfNames.Filter] = (PdfCosObject)PdfNames.FlateDecode;
                        paletteStream.InternalStream = Filter.JoinBuilder(new MemoryStream(fontCache));
                        var indexedArray = new PdfCosArray();
                        indexedArray.Add(PdfNames.Indexed);
                        indexedArray.Add(PdfNames.DeviceRGB);
                        // The highest index is entries minus one: a 768-byte palette gives 256
                        // colours and hival 255.
                        indexedArray.Add(new PdfCosNumber((double)((this.fontCache.Length / 3) - 1)));
                        indexedArray.Add(paletteStream);
                        result[PdfNames.ColorSpace] = (PdfCosObject)indexedArray;
                    }
                    else
                    {
                        result[PdfNames.ColorSpace] = (PdfCosObject)PdfNames.DeviceGray;
                    }
                    break;
                case CommandSite.managerCache:
                    result[PdfNames.ColorSpace] = (PdfCosObject)PdfNames.DeviceCMYK;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Creates the image stream, sets its size, bit depth and filter, and fills or defers its
        /// data according to the compression kind (querySet). writeHeader is the predictor value
        /// and transform is passed to deferred streams. When dataSet is false, all branches except
        /// JPEG decode captionInitialized and re-encode it, splitting alpha into alphaBuffer where
        /// addressHandle is set. At the end, a soft-mask stream is attached when alpha is present.
        /// </summary>
        private PdfCosStream NavigateEditor(Imaging.Tiff.TiffCompression querySet, int writeHeader, CommandSite output, bool transform)
        {
            PdfCosStream image = null;

            // In deferred mode BookmarkType reads from previousQuery.AddOutline and gets its data
            // through the AllocateDevice callback; transform is passed on only when there is no
            // extra sample.
            if (!this.dataSet)
            {
                image = new PdfCosStream();
            }
            else
            {
                image = new BookmarkType(this.previousQuery.AddOutline, this.addressHandle == null ? transform : false);
                ((BookmarkType)image).activeContainer += new SymbolList(AllocateDevice);
            }

            image[PdfNames.Subtype] = (PdfCosObject)PdfNames.Image;
            image[PdfNames.Width] = (PdfCosObject)new PdfCosNumber(EditComponent);
            image[PdfNames.Height] = (PdfCosObject)new PdfCosNumber(RegisterPage);

            // Reaching the switch below guarantees idCache is non-null for every non-fax
            // compression, since otherwise this throws; the branches that index idCache rely on
            // that.
            if (this.idCache != null)
            {
                image[PdfNames.BitsPerComponent] = (PdfCosObject)new PdfCosNumber((double)idCache[0]);
            }
            else if (querySet == Imaging.Tiff.TiffCompression.Group3Fax || querySet == Imaging.Tiff.TiffCompression.Group4Fax || querySet == Imaging.Tiff.TiffCompression.CCITT1D)
            {
                image[PdfNames.BitsPerComponent] = (PdfCosObject)new PdfCosNumber(1);
            }
            else
            {
                throw new Imaging.Tiff.TiffDecodeException(ConditionToken.NavigateActivity(27681));
            }

            bool hasAlpha = false;
            bool alphaAreSet = false;
            PdfBlockStream alphaBuffer = null;

            // alphaBuffer exists only when an extra sample is present; ConnectSymbol writes into
            // it.
            if (this.addressHandle != null)
            {
                alphaBuffer = new PdfBlockStream();
            }

            PdfBlockStream uncompressedStream = new PdfBlockStream();

            switch (querySet)
            {
                // Raw strips: with an extra sample each chunk is split into colour and alpha
                // through ConnectSymbol, otherwise chunks are appended as they are.
                case Imaging.Tiff.TiffCompression.Uncompressed:
                    image[PdfNames.Filter] = (PdfCosObject)PdfNames.FlateDecode;

                    if (!this.dataSet)
                    {
                        if (this.addressHandle != null)
                        {
                            for (int i = 0; i < this.captionInitialized.Count; i++)
                            {
                                bool foundAlphas;
                                ConnectSymbol(new MemoryStream(this.captionInitialized[i]), this.lineList, alphaBuffer, out foundAlphas).WriteTo(uncompressedStream);
                                hasAlpha |= foundAlphas;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < this.captionInitialized.Count; i++)
                            {
                                uncompressedStream.Write(this.captionInitialized[i], 0, this.captionInitialized[i].Length);
                            }
                        }

                        // If every alpha byte was 255 the mask is emptied, so the length test at
                        // the end adds no SMask for a fully opaque image.
                        if (hasAlpha == false && alphaBuffer != null)
                        {
                            alphaBuffer.SetLength(0);
                        }

                        uncompressedStream.Position = 0;

                        // One-bit data is re-encoded as CCITT with K -1 instead of Flate,
                        // replacing the FlateDecode filter set above.
                        if (this.idCache[0] == 1)
                        {
                            var encoder = new CcittEncoder(this.EditComponent, this.RegisterPage, uncompressedStream, this.lineList == CommandSite.dataSet);
                            image.InternalStream = encoder.Encode();
                            var decodeParameters = new PdfCosDictionary();
                            decodeParameters[PdfNames.Columns] = (PdfCosObject)new PdfCosNumber(this.EditComponent);
                            // K -1 marks the two-dimensional encoding produced by CcittEncoder,
                            // and BlackIs1 false matches its output.
                            decodeParameters[PdfNames.K] = (PdfCosObject)new PdfCosNumber(-1);
                            decodeParameters[PdfNames.BlackIs1] = (PdfCosObject)new PdfCosBoolean(false);
                            image[PdfNames.Filter] = (PdfCosObject)PdfNames.CCITTFaxDecode;
                            image[PdfNames.DecodeParms] = (PdfCosObject)decodeParameters;
                        }
                        else
                        {
                            image.InternalStream = Filter.JoinBuilder(uncompressedStream);
                        }
                    }
                    break;
                // Deflate strips are inflated one by one with Filter.ReduceMemory, optionally
                // split into colour and alpha, then recompressed as one stream. The FlateDecode
                // filter is set in deferred mode as well, where AllocateDevice writes the data.
                case Imaging.Tiff.TiffCompression.Zip:
                case Imaging.Tiff.TiffCompression.AdobeDeflate:
                    //No Predictor and Flate
                    if (!this.dataSet)
                    {
                        for (int i = 0; i < this.captionInitialized.Count; i++)
                        {
                            PdfBlockStream tempStream = Filter.ReduceMemory(new MemoryStream(this.captionInitialized[i]));

                            if (this.addressHandle != null)
                            {
                                tempStream = ConnectSymbol(tempStream, this.lineList, alphaBuffer, out alphaAreSet);
                            }

                            // alphaAreSet keeps its last value when addressHandle is null; it only
                            // ever stays false in that case, so hasAlpha is unaffected.
                            hasAlpha |= alphaAreSet;
                            tempStream.WriteTo(uncompressedStream);
                        }

                        if (hasAlpha == false && alphaBuffer != null)
                        {
                            alphaBuffer.SetLength(0);
                        }

                        uncompressedStream.Position = 0;
                        image.InternalStream = Filter.JoinBuilder(uncompressedStream);
                    }

                    image[PdfNames.Filter] = (PdfCosObject)PdfNames.FlateDecode;
                    break;
                // LZW strips are decoded here and written out as Flate (or CCITT for 1-bit), so no
                // LZWDecode filter ever appears in the output.
                case Imaging.Tiff.TiffCompression.LZW:
                    image[PdfNames.Filter] = (PdfCosObject)PdfNames.FlateDecode;

                    if (!this.dataSet)
                    {
                        PdfCosDictionary lzwFilterParms = new PdfCosDictionary();
                        lzwFilterParms[PdfNames.Colors] = (PdfCosObject)new PdfCosNumber(this.idCache.Length);
                        lzwFilterParms[PdfNames.BitsPerComponent] = (PdfCosObject)new PdfCosNumber((double)this.idCache[0]);
                        lzwFilterParms[PdfNames.Columns] = image[PdfNames.Width];
                        // Predictor 2 undoes horizontal differencing across Colors samples per
                        // pixel and Columns pixels per row, using the same bit depth as the image.
                        lzwFilterParms[PdfNames.Predictor] = (PdfCosObject)new PdfCosNumber(2);
                        LzwFilter tempLzwFilter;
                        tempLzwFilter = new LzwFilter((PdfCosDictionary)null);
                        for (int i = 0; i < this.captionInitialized.Count; i++)
                        {
                            // The decoder is reset before every chunk, because each strip is an
                            // independent LZW stream.
                            tempLzwFilter.JoinBuilder(null, false);
                            PdfBlockStream tempStream = tempLzwFilter.TestControl(new MemoryStream(this.captionInitialized[i]));

                            // Differencing is undone only when the image's predictor tag is 2.
                            if (writeHeader == 2)
                            {
                                var currentStream = new PdfBlockStream();
                                Filter.ExtractMemory(tempStream, lzwFilterParms, currentStream);
                                tempStream = currentStream;
                            }

                            if (this.addressHandle != null)
                            {
                                tempStream = ConnectSymbol(tempStream, this.lineList, alphaBuffer, out alphaAreSet);
                            }

                            hasAlpha |= alphaAreSet;
                            tempStream.WriteTo(uncompressedStream);
                        }

                        if (hasAlpha == false && alphaBuffer != null)
                        {
                            alphaBuffer.SetLength(0);
                        }

                        uncompressedStream.Position = 0;

                        if (this.idCache[0] == 1)
                        {
                            var encoder = new CcittEncoder(this.EditComponent, this.RegisterPage, uncompressedStream, this.lineList == CommandSite.dataSet);
                            image.InternalStream = encoder.Encode();
                            var decodeParameters = new PdfCosDictionary();
                            decodeParameters[PdfNames.Columns] = (PdfCosObject)new PdfCosNumber(this.EditComponent);
                            decodeParameters[PdfNames.K] = (PdfCosObject)new PdfCosNumber(-1);
                            decodeParameters[PdfNames.BlackIs1] = (PdfCosObject)new PdfCosBoolean(false);
                            image[PdfNames.Filter] = (PdfCosObject)PdfNames.CCITTFaxDecode;
                            image[PdfNames.DecodeParms] = (PdfCosObject)decodeParameters;
                        }
                        else
                        {
                            image.InternalStream = Filter.JoinBuilder(uncompressedStream);
                        }
                    }
                    break;
                case Imaging.Tiff.TiffCompression.CCITT1D:
                case Imaging.Tiff.TiffCompression.Group3Fax:
                case Imaging.Tiff.TiffCompression.Group4Fax:
                    var modeDecodeParameters = new PdfCosDictionary();
                    modeDecodeParameters[PdfNames.Columns] = (PdfCosObject)new PdfCosNumber(this.EditComponent);
                    // K for the PDF dictionary: CCITT1D gives 1, Group3Fax gives 0, anything else
                    // (Group4Fax here) gives -1.
                    int k = this.keywordsList == Imaging.Tiff.TiffCompression.CCITT1D ? 1 : this.keywordsList == Imaging.Tiff.TiffCompression.Group3Fax ? 0 : -1;
                    modeDecodeParameters[PdfNames.K] = (PdfCosObject)new PdfCosNumber(k);

                    // BlackIs1 is true only for the dataSet colour kind, so for the other kinds a
                    // zero bit is kept as black.
                    if (this.lineList == CommandSite.dataSet)
                    {
                        modeDecodeParameters[PdfNames.BlackIs1] = (PdfCosObject)new PdfCosBoolean(true);
                    }
                    else
                    {
                        modeDecodeParameters[PdfNames.BlackIs1] = (PdfCosObject)new PdfCosBoolean(false);
                    }

                    if (!this.dataSet)
                    {
                        // Group4Fax and CCITT1D are decoded by ClientDesigner over all chunks at
                        // once; Group3Fax goes through ToolbarResolver chunk by chunk.
                        if (keywordsList == Imaging.Tiff.TiffCompression.Group4Fax || keywordsList == Imaging.Tiff.TiffCompression.CCITT1D)
                        {
                            // <--------------decoded using tiff's fax decoder------------>
                            int rowsLeft = 0, subfileNumber = 1;

                            if (this.managerCache.ContainsKey(StubDesigner.activeColor))
                            {
                                rowsLeft = (int)managerCache[StubDesigner.activeColor].AddOutline;
                            }
                            if (this.managerCache.ContainsKey(StubDesigner.fontCache))
                            {
                                subfileNumber = (int)managerCache[StubDesigner.fontCache].AddOutline;
                            }

                            // rowsLeft is the activeColor value (0 when missing) and subfileNumber
                            // the fontCache-keyed value (1 when missing).
                            var faxDecoder = new ClientDesigner(keywordsList, this.EditComponent, this.RegisterPage, rowsLeft, captionInitialized, subfileNumber);
                            uncompressedStream = faxDecoder.ReduceControl();
                        }
                        else
                        {
                            // Rows is set only for the duration of the decode and removed
                            // afterwards so it does not end up in the output dictionary.
                            if (managerCache.ContainsKey(StubDesigner.activeColor))
                            {
                                modeDecodeParameters[PdfNames.Rows] = (PdfCosObject)new PdfCosNumber((int)managerCache[StubDesigner.activeColor].AddOutline);
                            }

                            var faxDecoder = new ToolbarResolver(modeDecodeParameters);

                            for (int i = 0; i < this.captionInitialized.Count; i++)
                            {
                                var ms = new PdfMemoryStream(this.captionInitialized[i]);
                                var decodedStream = new PdfBlockStream();
                                faxDecoder.OpenAssembly(ms, decodedStream);
                                decodedStream.WriteTo(uncompressedStream);
                                // Called after each chunk, before the next one, so state does not
                                // carry from one strip into the next.
                                faxDecoder.ReduceControl();
                            }

                            modeDecodeParameters[PdfNames.Rows] = null;
                        }
                        uncompressedStream.Position = 0;
                        // The decoded bitmap is always re-encoded with CcittEncoder; that is why K
                        // is forced to -1 below whatever the source used.
                        var encoder = new CcittEncoder(this.EditComponent, this.RegisterPage, uncompressedStream, false);
                        image.InternalStream = encoder.Encode();
                    }

                    image[PdfNames.Filter] = (PdfCosObject)PdfNames.CCITTFaxDecode;
                    // Also applies in deferred mode, where AllocateDevice produces the same kind
                    // of encoding.
                    modeDecodeParameters[PdfNames.K] = (PdfCosObject)new PdfCosNumber(-1);
                    image[PdfNames.DecodeParms] = (PdfCosObject)modeDecodeParameters;
                    break;
                case Imaging.Tiff.TiffCompression.JPEG:
                case Imaging.Tiff.TiffCompression.JPEG2:
                    break;
            }

            // A mask is attached when alpha bytes were collected, or in deferred mode whenever an
            // extra sample exists, because there the alpha content is not known until
            // SelectFunction runs.
            if ((alphaBuffer != null && alphaBuffer.Length > 0) || (this.dataSet && this.addressHandle != null))
            {
                PdfCosStream smask = null;

                // Deferred masks get their bytes from SelectFunction reading the same source
                // stream.
                if (this.dataSet)
                {
                    smask = new BookmarkType(this.previousQuery.AddOutline, transform);
                    ((BookmarkType)smask).activeContainer += new SymbolList(SelectFunction);
                }
                else
                {
                    smask = new PdfCosStream();
                }

                smask[PdfNames.Width] = (PdfCosObject)new PdfCosNumber(this.EditComponent);
                smask[PdfNames.Height] = (PdfCosObject)new PdfCosNumber(this.RegisterPage);
                // The mask reuses the image's first bit count.
                smask[PdfNames.BitsPerComponent] = (PdfCosObject)new PdfCosNumber((int)idCache[0]);
                smask[PdfNames.Subtype] = (PdfCosObject)PdfNames.Image;
                smask[PdfNames.ColorSpace] = (PdfCosObject)PdfNames.DeviceGray;
                smask[PdfNames.Filter] = (PdfCosObject)PdfNames.FlateDecode;

                // alphaBuffer is non-null and non-empty here, because in non-deferred mode this
                // block is entered only through the first condition.
                if (!this.dataSet)
                {
                    smask.InternalStream = Filter.JoinBuilder(alphaBuffer);
                }

                image[PdfNames.SMask] = (PdfCosObject)smask;
            }

            return image;
        }

        /// <summary>
        /// Splits interleaved pixels into colour bytes (returned) and extra-sample bytes (written
        /// to alpha), one row at a time. foundAlphas reports whether any extra byte differs from
        /// 255. Gray is assumed to be 2 bytes in and 1 out. RGB is 4 in and 3 out unless idCache
        /// gives four bit counts.
        /// </summary>
        private PdfBlockStream ConnectSymbol(Stream stream, CommandSite color, Stream alpha, out bool foundAlphas)
        {
            var bs = new PdfBlockStream();
            int inOffset = 0;
            int outOffset = 0;
            int inOffsetStep = 2;
            int outOffsetStep = 1;
            int alphaOffset = 1;
            int width = this.EditComponent;
            foundAlphas = false;

            if (color == CommandSite.lineList)
            {
                if (this.idCache.Length == 4)
                {
                    // Byte sizes come from bit counts: 8,8,8,8 gives 4 bytes in, 3 out and 1 alpha
                    // byte; 16,16,16,16 gives 8, 6 and 2.
                    inOffsetStep = (int)(this.idCache[0] + this.idCache[1] + this.idCache[2] + this.idCache[3]) / 8;
                    outOffsetStep = (int)(this.idCache[0] + this.idCache[1] + this.idCache[2]) / 8;
                    alphaOffset = (int)(this.idCache[3]) / 8;
                }
                else
                {
                    inOffsetStep = 4;
                    outOffsetStep = 3;
                    alphaOffset = 1;
                }
            }

            // Row sizes in bytes; for RGBA 8-bit at width 100 that is 400 in and 300 out.
            inOffset = inOffsetStep * width;
            outOffset = outOffsetStep * width;

            byte[] inRow = new byte[inOffset];
            byte[] outRow = new byte[outOffset];

            {
                // Each pass consumes one input row and writes one full output row; the loop ends
                // when Read returns 0.
                while (stream.Read(inRow, 0, inRow.Length) > 0)
                {
                    for (int i = 0; i < width; i++)
                    {
                        // Copies the colour part of pixel i, e.g. bytes 0..2 of a 4-byte pixel, to
                        // position 3*i.
                        Array.Copy(inRow, inOffsetStep * i, outRow, outOffsetStep * i, outOffsetStep);
                    }

                    if (alpha != null)
                    {
                        for (int i = 0; i < width; i++)
                        {
                            // The extra sample follows the colour bytes of each pixel, so it
                            // starts at offset outOffsetStep within the pixel.
                            alpha.Write(inRow, inOffsetStep * i + outOffsetStep, alphaOffset);

                            for (int j = 0; j < alphaOffset; j++)
                            {
                                // Any value other than 255 means the pixel is not fully opaque,
                                // which keeps the mask.
                                if (inRow[inOffsetStep * i + outOffsetStep + j] != 255)
                                {
                                    foundAlphas = true;
                                }
                            }
                        }
                    }

                    bs.Write(outRow, 0, outRow.Length);
                }

                return bs;
            }
        }

        /// <summary>
        /// Deferred writer for the image data, called by BookmarkType with the target (self) and
        /// nameOffset. It re-reads each strip from stream, decompresses where needed, and drops
        /// every fourth byte when an extra sample is present. The result goes through counjtUp into
        /// cmykRow and is passed piecewise to self.ExtractMemory.CloneResource. Each non-fax branch
        /// starts with self.ExtractMemory.GenerateMemory and ends by flushing counjtUp and calling
        /// IncreaseAssembly.
        /// </summary>
        private void AllocateDevice(Stream stream, ContextDictionary self, long nameOffset)
        {
            GenerateMemory();

            // Without valid offsets and counts nothing is written to self.
            if (this.outputDisposed == null)
            {
                return;
            }

            // Input is read in 1 MiB pieces; cmykRow is five times larger to hold what counjtUp
            // produces from one piece.
            byte[] inCmykRow = new byte[1024 * 1024];
            byte[] inTmpRow = new byte[1024 * 1024];
            byte[] cmykRow = new byte[5 * 1024 * 1024];
            var cmykMs = new MemoryStream(cmykRow);
            // counjtUp writes into cmykMs, whose position after each Build marks how many bytes of
            // cmykRow are ready to hand on.
            var counjtUp = new AssemblySettings(cmykMs, StubManager.dataSet, BuilderStream.captionInitialized);
            int count = 0;
            int bytesRead = 0;
            Imaging.Tiff.TiffCompression keywordsList = this.keywordsList;

            switch (keywordsList)
            {
                case Imaging.Tiff.TiffCompression.Uncompressed:
                    // Each strip is read through VectorDictionary, which limits reading to
                    // rootSyncObject[j] bytes from the offset just sought.
                    self.ExtractMemory.GenerateMemory((int)nameOffset, 0);

                    //uncompressed
                    for (int j = 0; j < outputDisposed.Length; j++)
                    {
                        stream.Seek(outputDisposed[j], SeekOrigin.Begin);
                        var inRowMem = new VectorDictionary(stream, rootSyncObject[j]);
                        bytesRead = inRowMem.Read(inCmykRow, 0, inCmykRow.Length);

                        while (bytesRead > 0)
                        {
                            if (this.addressHandle != null)
                            {
                                count = 0;

                                // Keeps the first three of every four bytes: R G B A R G B A
                                // becomes R G B R G B.
                                for (int i = 0; i < bytesRead; i += 4)
                                {
                                    inTmpRow[count++] = inCmykRow[i + 0];
                                    inTmpRow[count++] = inCmykRow[i + 1];
                                    inTmpRow[count++] = inCmykRow[i + 2];
                                }

                                cmykMs.Position = 0;
                                // Position is reset before each Build so cmykRow is reused from
                                // the start and only the newly produced bytes are passed on.
                                var rowCount = counjtUp.Build(inTmpRow, 0, count);
                                self.ExtractMemory.CloneResource(cmykRow, 0, (int)cmykMs.Position, self.JoinBuilder);
                            }
                            else
                            {
                                cmykMs.Position = 0;
                                var rowCount = counjtUp.Build(inCmykRow, 0, bytesRead);
                                self.ExtractMemory.CloneResource(cmykRow, 0, (int)cmykMs.Position, self.JoinBuilder);
                            }

                            bytesRead = inRowMem.Read(inCmykRow, 0, inCmykRow.Length);
                        }
                    }

                    // After all strips, TestBitmap and ExitDevice flush whatever counjtUp still
                    // holds, and that last output is passed on before IncreaseAssembly.
                    cmykMs.Position = 0;
                    counjtUp.TestBitmap();
                    counjtUp.ExitDevice();
                    self.ExtractMemory.CloneResource(cmykRow, 0, (int)cmykMs.Position, self.JoinBuilder);
                    self.ExtractMemory.IncreaseAssembly(self.JoinBuilder);
                    break;
                case Imaging.Tiff.TiffCompression.Zip:
                case Imaging.Tiff.TiffCompression.AdobeDeflate:
                    byte[] uncompressedRow;
                    long uncompressedRowBytesCount = 0;
                    // Deflate data first goes through counjtExt into an 8 MiB buffer; its output
                    // is then treated like raw data.
                    var tempCmykMs = new PdfMemoryStream(8388608);
                    var counjtExt = new AssemblySettings(tempCmykMs, StubManager.keywordsList, BuilderStream.captionInitialized);

                    self.ExtractMemory.GenerateMemory((int)nameOffset, 0);

                    for (int j = 0; j < outputDisposed.Length; j++)
                    {
                        var inRowStream = stream.Seek(outputDisposed[j], SeekOrigin.Begin);
                        var inRowMem = new VectorDictionary(stream, rootSyncObject[j]);
                        bytesRead = inRowMem.Read(inCmykRow, 0, inCmykRow.Length);

                        while (bytesRead > 0)
                        {
                            tempCmykMs.Position = 0;
                            // Only the bytes counjtExt produced in this call, up to
                            // tempCmykMs.Position, are processed.
                            var uncompressedRowCount = counjtExt.Build(inCmykRow, 0, bytesRead);
                            uncompressedRow = tempCmykMs.Buffer;
                            uncompressedRowBytesCount = tempCmykMs.Position;

                            if (this.addressHandle != null)
                            {
                                count = 0;

                                for (int i = 0; i < uncompressedRowBytesCount; i += 4)
                                {
                                    inTmpRow[count++] = uncompressedRow[i + 0];
                                    // The bounds guards allow a final group shorter than four
                                    // bytes, e.g. a two-byte tail keeps both bytes.
                                    if (i + 1 < uncompressedRowBytesCount) inTmpRow[count++] = uncompressedRow[i + 1];
                                    if (i + 2 < uncompressedRowBytesCount) inTmpRow[count++] = uncompressedRow[i + 2];
                                }

                                cmykMs.Position = 0;
                                var rowCount = counjtUp.Build(inTmpRow, 0, count);
                                self.ExtractMemory.CloneResource(cmykRow, 0, (int)cmykMs.Position, self.JoinBuilder);
                            }
                            else
                            {
                                cmykMs.Position = 0;
                                var rowCount = counjtUp.Build(uncompressedRow, 0, (int)uncompressedRowBytesCount);
                                self.ExtractMemory.CloneResource(cmykRow, 0, (int)cmykMs.Position, self.JoinBuilder);
                            }

                            bytesRead = inRowMem.Read(inCmykRow, 0, inCmykRow.Length);
                        }

                        // counjtExt is flushed after every strip, so each strip is handled as its
                        // own compressed stream.
                        tempCmykMs.Position = 0;
                        counjtExt.TestBitmap();
                        counjtExt.ExitDevice();
                        uncompressedRow = tempCmykMs.Buffer;
                        uncompressedRowBytesCount = tempCmykMs.Position;

                        if (uncompressedRowBytesCount > 0)
                        {
                            if (this.addressHandle != null)
                            {
                                count = 0;

                                for (int i = 0; i < uncompressedRowBytesCount; i += 4)
                                {
                                    inTmpRow[count++] = uncompressedRow[i + 0];
                                    if (i + 1 < uncompressedRowBytesCount) inTmpRow[count++] = uncompressedRow[i + 1];
                                    if (i + 2 < uncompressedRowBytesCount) inTmpRow[count++] = uncompressedRow[i + 2];
                                }

                                cmykMs.Position = 0;
                                var rowCount = counjtUp.Build(inTmpRow, 0, count);
                                self.ExtractMemory.CloneResource(cmykRow, 0, (int)cmykMs.Position, self.JoinBuilder);
                            }
                            else
                            {
                                cmykMs.Position = 0;
                                var rowCount = counjtUp.Build(uncompressedRow, 0, (int)uncompressedRowBytesCount);
                                self.ExtractMemory.CloneResource(cmykRow, 0, (int)cmykMs.Position, self.JoinBuilder);
                            }
                        }
                    }

                    cmykMs.Position = 0;
                    counjtUp.TestBitmap();
                    counjtUp.ExitDevice();
                    self.ExtractMemory.CloneResource(cmykRow, 0, (int)cmykMs.Position, self.JoinBuilder);
                    self.ExtractMemory.IncreaseAssembly(self.JoinBuilder);
                    break;
                case Imaging.Tiff.TiffCompression.LZW:
                    var inRowCmykMem = new MemoryStream(inCmykRow);
                    var uncompressedCmykMem = new PdfMemoryStream(8388608);
                    // inRowCmykMem wraps inCmykRow, so each Decode reads the bytes that were just
                    // loaded into that array.
                    var lzwFilter = new LzwFilter(null, true);
                    int[] predictorRowCmyk = new int[5];
                    int predictedRowByteIndex = 0;
                    int predictorComponentCount = 0;
                    int planeCount = 0;

                    // Planes per pixel for undoing differencing: 1 for gray, 3 for RGB, 4 for the
                    // managerCache kind; plus one for the extra sample, which is why the state
                    // array holds 5.
                    switch (this.lineList)
                    {
                        case CommandSite.keywordsList:
                            planeCount = 1;
                            break;
                        case CommandSite.lineList:
                            planeCount = 3;
                            break;
                        case CommandSite.managerCache:
                            planeCount = 4;
                            break;
                        default:
                            planeCount = 1;
                            break;
                    }

                    if (this.addressHandle != null)
                    {
                        planeCount++;
                    }

                    int width = this.EditComponent;
                    self.ExtractMemory.GenerateMemory((int)nameOffset, 0);

                    for (int j = 0; j < outputDisposed.Length; j++)
                    {
                        // Predictor state and the LZW decoder are reset for every strip.
                        predictorRowCmyk[0] = predictorRowCmyk[1] = predictorRowCmyk[2] = predictorRowCmyk[3] = predictorRowCmyk[4] = 0;
                        predictedRowByteIndex = 0;
                        predictorComponentCount = 0;

                        lzwFilter.JoinBuilder(null, true);
                        lzwFilter.BeginDecode();
                        stream.Seek(outputDisposed[j], SeekOrigin.Begin);
                        var inRowMem = new VectorDictionary(stream, rootSyncObject[j]);
                        bytesRead = inRowMem.Read(inCmykRow, 0, inCmykRow.Length);

                        while (bytesRead > 0)
                        {
                            // Both positions are rewound so each piece is decoded from the start
                            // of its buffer into the start of the output buffer.
                            inRowCmykMem.Position = 0;
                            uncompressedCmykMem.Position = 0;
                            lzwFilter.ExtractMemory();
                            lzwFilter.Decode(inRowCmykMem, uncompressedCmykMem);
                            uncompressedRow = uncompressedCmykMem.Buffer;
                            uncompressedRowBytesCount = uncompressedCmykMem.Position;

                            // Undoes horizontal differencing by adding the previous byte of the
                            // same plane, modulo 256. With 3 planes and width 2, the bytes 10 20
                            // 30 1 2 3 become 10 20 30 11 22 33, and the state resets after those
                            // 6 bytes.
                            if (this.valuesHandle == 2)
                            {
                                for (int i = 0; i < uncompressedRowBytesCount; i++)
                                {
                                    predictedRowByteIndex = i % planeCount;
                                    uncompressedRow[i] = (byte)((uncompressedRow[i] + predictorRowCmyk[predictedRowByteIndex]) % 256);
                                    predictorRowCmyk[predictedRowByteIndex] = uncompressedRow[i];
                                    predictorComponentCount++;
                                    // The counter wraps at one row of bytes (width × planeCount),
                                    // and that is where the running sums return to zero. The state
                                    // carries over between pieces of the same strip.
                                    predictorComponentCount %= width * planeCount;

                                    if (predictorComponentCount == 0)
                                    {
                                        predictorRowCmyk[0] = predictorRowCmyk[1] = predictorRowCmyk[2] = predictorRowCmyk[3] = predictorRowCmyk[4] = 0;
                                        predictorComponentCount = 0;
                                        predictedRowByteIndex = 0;
                                    }
                                }
                            }

                            if (this.addressHandle != null)
                            {
                                count = 0;

                                // Drops every fourth byte as in the other branches, after the
                                // differences are undone.
                                for (int i = 0; i < uncompressedRowBytesCount; i += 4)
                                {
                                    inTmpRow[count++] = uncompressedRow[i + 0];
                                    if (i + 1 < uncompressedRowBytesCount) inTmpRow[count++] = uncompressedRow[i + 1];
                                    if (i + 2 < uncompressedRowBytesCount) inTmpRow[count++] = uncompressedRow[i + 2];
                                }

                                cmykMs.Position = 0;
                                var rowCount = counjtUp.Build(inTmpRow, 0, count);
                                self.ExtractMemory.CloneResource(cmykRow, 0, (int)cmykMs.Position, self.JoinBuilder);
                            }
                            else
                            {
                                cmykMs.Position = 0;
                                var rowCount = counjtUp.Build(uncompressedRow, 0, (int)uncompressedRowBytesCount);
                                self.ExtractMemory.CloneResource(cmykRow, 0, (int)cmykMs.Position, self.JoinBuilder);
                            }

                            bytesRead = inRowMem.Read(inCmykRow, 0, inCmykRow.Length);
                        }
                    }

                    cmykMs.Position = 0;
                    counjtUp.TestBitmap();
                    counjtUp.ExitDevice();
                    self.ExtractMemory.CloneResource(cmykRow, 0, (int)cmykMs.Position, self.JoinBuilder);
                    self.ExtractMemory.IncreaseAssembly(self.JoinBuilder);
                    break;
                case Imaging.Tiff.TiffCompression.Group3Fax:
                case Imaging.Tiff.TiffCompression.Group4Fax:
                case Imaging.Tiff.TiffCompression.CCITT1D:
                    var modeDecodeParameters = new PdfCosDictionary();
                    modeDecodeParameters[PdfNames.Columns] = (PdfCosObject)new PdfCosNumber(this.EditComponent);
                    // Same K choice as in NavigateEditor: 1 for CCITT1D, 0 for Group3Fax, -1 for
                    // Group4Fax.
                    int k = (this.keywordsList == Imaging.Tiff.TiffCompression.CCITT1D) ? 1 : (this.keywordsList == Imaging.Tiff.TiffCompression.Group3Fax) ? 0 : -1;
                    modeDecodeParameters[PdfNames.K] = (PdfCosObject)new PdfCosNumber(k);

                    if (this.lineList == CommandSite.dataSet)
                    {
                        modeDecodeParameters[PdfNames.BlackIs1] = (PdfCosObject)new PdfCosBoolean(true);
                    }
                    else
                    {
                        modeDecodeParameters[PdfNames.BlackIs1] = (PdfCosObject)new PdfCosBoolean(false);
                    }

                    // rowsLeft is the activeColor value (0 if absent) and subfileNumber the
                    // fontCache-keyed value (1 if absent).
                    int rowsLeft = 0, subfileNumber = 1;

                    if (this.managerCache.ContainsKey(StubDesigner.activeColor))
                    {
                        rowsLeft = (int)managerCache[StubDesigner.activeColor].AddOutline;
                    }
                    if (this.managerCache.ContainsKey(StubDesigner.fontCache))
                    {
                        subfileNumber = (int)managerCache[StubDesigner.fontCache].AddOutline;
                    }

                    var uncompressedData = new PdfBlockStream();

                    // <--------------decoded using tiff's fax decoder------------>
                    if (this.keywordsList == Imaging.Tiff.TiffCompression.Group4Fax ||
                        this.keywordsList == Imaging.Tiff.TiffCompression.CCITT1D)
                    {
                        var dataList = new List<byte[]>();

                        // Both start at the full height; with no rowsLeft value each strip is
                        // decoded as the whole image height.
                        int remainingheight = this.RegisterPage;
                        int stripHeight = this.RegisterPage;

                        for (int i = 0; i < this.outputDisposed.Length; i++)
                        {
                            // Decoding stops at the first strip that does not fit in the stream;
                            // strips already decoded are kept.
                            if (!FitsInStream(stream, this.outputDisposed[i], this.rootSyncObject[i]))
                            {
                                break;
                            }

                            stream.Seek(this.outputDisposed[i], SeekOrigin.Begin);
                            byte[] buffer = new byte[this.rootSyncObject[i]];
                            var read = stream.Read(buffer, 0, buffer.Length);

                            dataList.Clear();
                            dataList.Add(buffer);

                            // Strip height is the smaller of rowsLeft and what remains: height 100
                            // with rowsLeft 40 gives 40, 40, then 20.
                            if (rowsLeft != 0)
                            {
                                stripHeight = Math.Min(remainingheight, rowsLeft);
                            }

                            var faxDecoder = new ClientDesigner(this.keywordsList, this.EditComponent, stripHeight, rowsLeft, dataList, subfileNumber);
                            var uncompressedSubdata = faxDecoder.ReduceControl();
                            uncompressedSubdata.WriteTo(uncompressedData);
                            // Counts down by the strip height, so remainingheight may go negative
                            // after the last strip; Math.Min only uses it while it is positive.
                            remainingheight -= rowsLeft;
                        }
                    }
                    else
                    {
                        // Group3Fax path: the strip row count is passed through the Rows entry and
                        // removed after decoding.
                        if (rowsLeft != 0)
                        {
                            modeDecodeParameters[PdfNames.Rows] = (PdfCosObject)new PdfCosNumber(rowsLeft);
                        }

                        var faxDecoder = new ToolbarResolver(modeDecodeParameters);

                        // Makes one pass per entry in captionInitialized, reading each strip again
                        // from stream at outputDisposed[i].
                        for (int i = 0; i < this.captionInitialized.Count; i++)
                        {
                            stream.Seek(this.outputDisposed[i], SeekOrigin.Begin);
                            var inRowMem = new VectorDictionary(stream, rootSyncObject[i]);

                            var decodedStream = new PdfBlockStream();
                            faxDecoder.OpenAssembly(inRowMem, decodedStream);
                            decodedStream.WriteTo(uncompressedData);
                            faxDecoder.ReduceControl();
                        }

                        modeDecodeParameters[PdfNames.Rows] = null;
                    }

                    uncompressedData.Position = 0;
                    // Unlike the other branches, the whole fax image is re-encoded in one piece,
                    // passed through self.ExtractMemory.DeleteConfig, and written straight to
                    // self.JoinBuilder.
                    var encoder = new CcittEncoder(this.EditComponent, this.RegisterPage, uncompressedData, false);
                    var uncompressedStream = (PdfBlockStream)encoder.Encode();
                    uncompressedStream = (PdfBlockStream)self.ExtractMemory.DeleteConfig(uncompressedStream, (int)nameOffset, 0);
                    uncompressedStream.WriteTo(self.JoinBuilder);

                    break;
                case Imaging.Tiff.TiffCompression.JPEG:
                case Imaging.Tiff.TiffCompression.JPEG2:
                    break;
            }
        }

        /// <summary>
        /// Reports whether length bytes starting at offset lie inside stream. The comparison is
        /// written as length against streamLength minus offset, so a large offset plus length
        /// cannot overflow. For a 100-byte stream, offset 90 with length 20 fails because 20 is
        /// more than 10.
        /// </summary>
        private static bool FitsInStream(Stream stream, long offset, long length)
        {
            long streamLength = stream.Length;
            return offset >= 0 && length >= 0 && offset <= streamLength && length <= streamLength - offset;
        }

        /// <summary>
        /// Deferred writer for the soft mask, called by the mask BookmarkType. It follows
        /// AllocateDevice, but keeps only the fourth byte of each 4-byte pixel and writes it
        /// through counjtUp. The fax and JPEG kinds produce no bytes.
        /// </summary>
        private void SelectFunction(Stream stream, ContextDictionary self, long nameOffset)
        {
            // Offsets loaded earlier, for example by AllocateDevice, are reused; they are reloaded
            // only when absent.
            if (this.outputDisposed == null)
            {
                GenerateMemory();
            }

            if (this.outputDisposed == null)
            {
                return;
            }

            // Same buffer sizes and counjtUp setup as AllocateDevice.
            byte[] inCmykRow = new byte[1024 * 1024];
            byte[] inTmpRow = new byte[1024 * 1024];
            byte[] cmykRow = new byte[5 * 1024 * 1024];
            var cmykMs = new MemoryStream(cmykRow);
            var counjtUp = new AssemblySettings(cmykMs, StubManager.dataSet, BuilderStream.captionInitialized);
            int count = 0;
            int bytesRead = 0;
            Imaging.Tiff.TiffCompression keywordsList = this.keywordsList;

            switch (keywordsList)
            {
                case Imaging.Tiff.TiffCompression.Uncompressed:
                    self.ExtractMemory.GenerateMemory((int)nameOffset, 0);

                    //uncompressed
                    for (int j = 0; j < outputDisposed.Length; j++)
                    {
                        stream.Seek(outputDisposed[j], SeekOrigin.Begin);
                        var inRowMem = new VectorDictionary(stream, rootSyncObject[j]);
                        bytesRead = inRowMem.Read(inCmykRow, 0, inCmykRow.Length);

                        while (bytesRead > 0)
                        {
                            count = 0;

                            // Takes byte 3 of each group: R G B A R G B A becomes A A.
                            for (int i = 0; i < bytesRead; i += 4)
                            {
                                inTmpRow[count++] = inCmykRow[i + 3];
                            }

                            cmykMs.Position = 0;
                            var rowCount = counjtUp.Build(inTmpRow, 0, count);
                            self.ExtractMemory.CloneResource(cmykRow, 0, (int)cmykMs.Position, self.JoinBuilder);

                            bytesRead = inRowMem.Read(inCmykRow, 0, inCmykRow.Length);
                        }
                    }

                    cmykMs.Position = 0;
                    counjtUp.TestBitmap();
                    counjtUp.ExitDevice();
                    self.ExtractMemory.CloneResource(cmykRow, 0, (int)cmykMs.Position, self.JoinBuilder);
                    self.ExtractMemory.IncreaseAssembly(self.JoinBuilder);
                    break;
                case Imaging.Tiff.TiffCompression.Zip:
                case Imaging.Tiff.TiffCompression.AdobeDeflate:
                    byte[] uncompressedRow;
                    long uncompressedRowBytesCount = 0;
                    var tempCMYKMS = new PdfMemoryStream(8388608);
                    var counjtExt = new AssemblySettings(tempCMYKMS, StubManager.keywordsList, BuilderStream.captionInitialized);

                    self.ExtractMemory.GenerateMemory((int)nameOffset, 0);

                    for (int j = 0; j < outputDisposed.Length; j++)
                    {
                        var inRowStream = stream.Seek(outputDisposed[j], SeekOrigin.Begin);
                        var inRowMem = new VectorDictionary(stream, rootSyncObject[j]);
                        bytesRead = inRowMem.Read(inCmykRow, 0, inCmykRow.Length);

                        while (bytesRead > 0)
                        {
                            tempCMYKMS.Position = 0;
                            var uncompressedRowCount = counjtExt.Build(inCmykRow, 0, bytesRead);
                            uncompressedRow = tempCMYKMS.Buffer;
                            uncompressedRowBytesCount = tempCMYKMS.Position;
                            count = 0;

                            // The guard skips a trailing group shorter than four bytes, since it
                            // holds no alpha byte.
                            for (long i = 0; i < uncompressedRowBytesCount; i += 4)
                            {
                                if (i + 3 < uncompressedRowBytesCount) inTmpRow[count++] = uncompressedRow[i + 3];
                            }

                            cmykMs.Position = 0;
                            var rowCount = counjtUp.Build(inTmpRow, 0, count);
                            self.ExtractMemory.CloneResource(cmykRow, 0, (int)cmykMs.Position, self.JoinBuilder);

                            bytesRead = inRowMem.Read(inCmykRow, 0, inCmykRow.Length);
                        }

                        tempCMYKMS.Position = 0;
                        counjtExt.TestBitmap();
                        counjtExt.ExitDevice();
                        uncompressedRow = tempCMYKMS.Buffer;
                        uncompressedRowBytesCount = tempCMYKMS.Position;

                        if (uncompressedRowBytesCount > 0)
                        {
                            count = 0;

                            for (long i = 0; i < uncompressedRowBytesCount; i += 4)
                            {
                                if (i + 3 < uncompressedRowBytesCount) inTmpRow[count++] = uncompressedRow[i + 3];
                            }

                            cmykMs.Position = 0;
                            var rowCount = counjtUp.Build(inTmpRow, 0, count);
                            self.ExtractMemory.CloneResource(cmykRow, 0, (int)cmykMs.Position, self.JoinBuilder);
                        }
                    }

                    cmykMs.Position = 0;
                    counjtUp.TestBitmap();
                    counjtUp.ExitDevice();
                    self.ExtractMemory.CloneResource(cmykRow, 0, (int)cmykMs.Position, self.JoinBuilder);
                    self.ExtractMemory.IncreaseAssembly(self.JoinBuilder);
                    break;
                case Imaging.Tiff.TiffCompression.LZW:
                    var inRowCMYKMS = new MemoryStream(inCmykRow);
                    var uncompressedCMYKMS = new PdfMemoryStream(8388608);
                    // Unlike AllocateDevice, no ExtractMemory call is made on the filter before
                    // each Decode.
                    var lzwFilter = new LzwFilter(null, true);
                    int[] predictorRowCmyk = new int[4];
                    int predictedRowByteIndex = 0;
                    int predictorComponentCount = 0;
                    // Three colour planes plus the extra sample when addressHandle is set; the
                    // colour kind is not consulted here.
                    int planeCount = 3;

                    if (this.addressHandle != null)
                    {
                        planeCount = 4;
                    }

                    int width = this.EditComponent;
                    self.ExtractMemory.GenerateMemory((int)nameOffset, 0);

                    for (int j = 0; j < outputDisposed.Length; j++)
                    {
                        predictorRowCmyk[0] = predictorRowCmyk[1] = predictorRowCmyk[2] = predictorRowCmyk[3] = 0;
                        predictedRowByteIndex = 0;
                        predictorComponentCount = 0;

                        lzwFilter.JoinBuilder(null, true);
                        lzwFilter.BeginDecode();
                        stream.Seek(outputDisposed[j], SeekOrigin.Begin);
                        var inRowMem = new VectorDictionary(stream, rootSyncObject[j]);
                        bytesRead = inRowMem.Read(inCmykRow, 0, inCmykRow.Length);

                        while (bytesRead > 0)
                        {
                            inRowCMYKMS.Position = 0;
                            uncompressedCMYKMS.Position = 0;
                            lzwFilter.Decode(inRowCMYKMS, uncompressedCMYKMS);
                            uncompressedRow = uncompressedCMYKMS.Buffer;
                            uncompressedRowBytesCount = uncompressedCMYKMS.Position;

                            if (this.valuesHandle == 2)
                            {
                                for (int i = 0; i < uncompressedRowBytesCount; i++)
                                {
                                    predictedRowByteIndex = i % planeCount;
                                    uncompressedRow[i] = (byte)((uncompressedRow[i] + predictorRowCmyk[predictedRowByteIndex]) % 256);
                                    predictorRowCmyk[predictedRowByteIndex] = uncompressedRow[i];
                                    predictorComponentCount++;
                                    predictorComponentCount %= width * planeCount;

                                    if (predictorComponentCount == 0)
                                    {
                                        predictorRowCmyk[0] = predictorRowCmyk[1] = predictorRowCmyk[2] = predictorRowCmyk[3] = 0;
                                        predictorComponentCount = 0;
                                        predictedRowByteIndex = 0;
                                    }
                                }
                            }

                            count = 0;

                            for (int i = 0; i < uncompressedRowBytesCount; i += 4)
                            {
                                if (i + 3 < uncompressedRowBytesCount) inTmpRow[count++] = uncompressedRow[i + 3];
                            }

                            cmykMs.Position = 0;
                            var rowCount = counjtUp.Build(inTmpRow, 0, count);
                            self.ExtractMemory.CloneResource(cmykRow, 0, (int)cmykMs.Position, self.JoinBuilder);

                            bytesRead = inRowMem.Read(inCmykRow, 0, inCmykRow.Length);
                        }
                    }

                    cmykMs.Position = 0;
                    counjtUp.TestBitmap();
                    counjtUp.ExitDevice();
                    self.ExtractMemory.CloneResource(cmykRow, 0, (int)cmykMs.Position, self.JoinBuilder);
                    self.ExtractMemory.IncreaseAssembly(self.JoinBuilder);
                    break;
                case Imaging.Tiff.TiffCompression.Group3Fax:
                case Imaging.Tiff.TiffCompression.Group4Fax:
                case Imaging.Tiff.TiffCompression.CCITT1D:
                case Imaging.Tiff.TiffCompression.JPEG:
                case Imaging.Tiff.TiffCompression.JPEG2:
                    //should not get here
                    break;
            }
        }
    }
}
