/*
 * Builds a PDF image XObject stream for one TIFF frame and, when pixels carry an extra channel, a
 * grayscale soft mask for it. Callers fill the BatchBuildDrive dictionary with tag entries.
 * SplitAssistant, SortWindow and ClearPlugin then read sample, extra-channel and palette arrays,
 * and DisconnectBookmark copies strip bytes into UnregisterStub or ReduceComponent. InsertCommand
 * reads the colorspace, compression and fill-order entries and calls ShowContext. ShowContext
 * either encodes the strips at once or, when the instance was built with trimCanvas, returns
 * AssemblySettings streams whose CheckIcon and AddTextFile callbacks read and encode the strips
 * later. All steps share this instance's fields, so the loaders must run before InsertCommand, and
 * InsertCommand before any callback fires.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Imaging;
using MivaFen.Imaging.Tiff;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Per-frame state: the reader passed in as currentData, whose RegisterView stream every loader
    /// seeks and reads, plus the arrays those loaders derive from the tag entries.
    /// </summary>
    internal class DatabaseService
    {
        /// <summary>
        /// Gives the stream (RegisterView) and the two value readers HideRegistry and ToggleView.
        /// Each loader seeks RegisterView itself before reading, so no loader depends on where a
        /// previous one left the position.
        /// </summary>
        private DirectoryFactory _currentData;
        /// <summary>
        /// Keyed by PageEditor. Each SelectionFactory entry gives a count (RemoveProject), a value
        /// or data offset (ExtractResource) and a RegisterView kind that picks the value reader. No
        /// method here adds entries; they come in through the BatchBuildDrive getter.
        /// </summary>
        private Dictionary<PageEditor, SelectionFactory> _batchBuildDrive;
        /// <summary>
        /// Palette written by ClearPlugin as interleaved 8-bit r,g,b triples. It stays null until
        /// then, and InsertCommand falls back to DeviceGray when it is null.
        /// </summary>
        private byte[] _sortImage;
        /// <summary>
        /// Strip byte arrays appended by Deploy, one per offset, in offset order; ShowContext
        /// concatenates them in this order.
        /// </summary>
        private List<byte[]> _unregisterStub;
        /// <summary>
        /// Strip byte arrays appended by PublishReference from the previousFont/userData pair of
        /// entries.
        /// </summary>
        private List<byte[]> _reduceComponent;
        /// <summary>
        /// Set by SortWindow. The code here tests it only for null: non-null means each pixel
        /// carries an extra channel, which is split off into a soft mask.
        /// </summary>
        private uint[] _rebuildAssembly;
        /// <summary>
        /// Strip offsets built by CloneProcess. Null whenever the offset and count entries are
        /// unusable, and every reader tests it before indexing either array.
        /// </summary>
        private uint[] _firstOptions;
        /// <summary>
        /// Strip byte counts, paired by index with _firstOptions.
        /// </summary>
        private uint[] _userDataAvailable;
        /// <summary>
        /// Per-sample values from SplitAssistant. Element 0 becomes BitsPerComponent, Length
        /// becomes the LZW Colors count, and SplitImage sums the elements as bits per pixel.
        /// </summary>
        private uint[] _uncheckAssembly;
        /// <summary>
        /// True means ShowContext writes only the image dictionary and leaves the data to the
        /// CheckIcon and AddTextFile callbacks. False means the data is built in memory at once.
        /// </summary>
        private bool _trimCanvas;

        /// <summary>
        /// This field and the next two are set by InsertCommand and read again by the callbacks.
        /// The callbacks run after InsertCommand returns, so they depend on the values it stored.
        /// </summary>
        private TiffCompression _compression;
        private DirectoryContext _photometricInterpretation;
        private int _fillOrder;

        /// <summary>
        /// Only the two lists and the dictionary exist from the start. The array fields stay null
        /// until their loaders run, and several methods treat null as absent.
        /// </summary>
        internal DatabaseService(DirectoryFactory currentData, bool trimCanvas)
        {
            this._currentData = currentData;
            this._trimCanvas = trimCanvas;
            this._batchBuildDrive = new Dictionary<PageEditor, SelectionFactory>();
            this._unregisterStub = new List<byte[]>();
            this._reduceComponent = new List<byte[]>();
        }

        /// <summary>
        /// Returns the instance's own dictionary, so entries a caller adds are the ones every
        /// method here reads.
        /// </summary>
        internal Dictionary<PageEditor, SelectionFactory> BatchBuildDrive
        {
            get
            {
                return this._batchBuildDrive;
            }
        }

        /// <summary>
        /// Filled by Deploy; read by ShowContext and, for Group3Fax, for its count in CheckIcon.
        /// </summary>
        internal List<byte[]> UnregisterStub
        {
            get
            {
                return this._unregisterStub;
            }
        }

        /// <summary>
        /// Filled by PublishReference when the previousFont and userData entries are both present.
        /// </summary>
        internal List<byte[]> ReduceComponent
        {
            get
            {
                return _reduceComponent;
            }
        }

        /// <summary>
        /// The setter lets a caller supply or replace the palette that InsertCommand turns into an
        /// Indexed colorspace.
        /// </summary>
        internal byte[] SortImage
        {
            get
            {
                return this._sortImage;
            }

            set
            {
                this._sortImage = value;
            }
        }

        /// <summary>
        /// Setting this before DisconnectBookmark changes whether Deploy swaps byte pairs and which
        /// bit depth ShowContext writes.
        /// </summary>
        internal uint[] UncheckAssembly
        {
            get
            {
                return this._uncheckAssembly;
            }

            set
            {
                this._uncheckAssembly = value;
            }
        }

        /// <summary>
        /// Assigning any non-null array switches ShowContext and both callbacks to the
        /// extra-channel path.
        /// </summary>
        internal uint[] RebuildAssembly
        {
            get
            {
                return this._rebuildAssembly;
            }

            set
            {
                this._rebuildAssembly = value;
            }
        }

        /// <summary>
        /// Value of the colorInitialized entry, or -1 when it is missing. It is written as the PDF
        /// Width, used as the per-row pixel count in SplitImage, and used as the column count for
        /// every CCITT step.
        /// </summary>
        internal int ShowPlugin
        {
            get
            {
                int result = -1;

                if (this._batchBuildDrive.ContainsKey(PageEditor.colorInitialized))
                {
                    result = (int)this._batchBuildDrive[PageEditor.colorInitialized].ExtractResource;
                }

                return result;
            }
        }

        /// <summary>
        /// Value of the reasonHeader entry, or -1 when it is missing. It is written as Height and
        /// gives the row count for the CCITT encoders and BuilderLayout.
        /// </summary>
        internal int CleanServer
        {
            get
            {
                int result = -1;

                if (this._batchBuildDrive.ContainsKey(PageEditor.reasonHeader))
                {
                    result = (int)this._batchBuildDrive[PageEditor.reasonHeader].ExtractResource;
                }

                return result;
            }
        }

        /// <summary>
        /// Returns 0 when the nodeCollection entry is missing. Otherwise Allocate passes through an
        /// int cast before widening to double, so the result is always a whole number.
        /// </summary>
        internal double BuildAction
        {
            get
            {
                double result = 0;

                if (this._batchBuildDrive.ContainsKey(PageEditor.nodeCollection))
                {
                    result = (int)this._batchBuildDrive[PageEditor.nodeCollection].Allocate;
                }

                return result;
            }
        }

        /// <summary>
        /// Same rule as BuildAction for the idCount entry: 0 when missing, otherwise a whole number
        /// from the int cast of Allocate.
        /// </summary>
        internal double GenerateServer
        {
            get
            {
                double result = 0;

                if (this._batchBuildDrive.ContainsKey(PageEditor.idCount))
                {
                    result = (int)this._batchBuildDrive[PageEditor.idCount].Allocate;
                }

                return result;
            }
        }

        /// <summary>
        /// Uses -1 for a missing lastLog entry, like ShowPlugin and CleanServer.
        /// </summary>
        internal int EnableXmlFile
        {
            get
            {
                int result = -1;
                if (this._batchBuildDrive.ContainsKey(PageEditor.lastLog))
                {
                    result = (int)this._batchBuildDrive[PageEditor.lastLog].ExtractResource;
                }
                return result;
            }
        }

        /// <summary>
        /// Uses -1 for a missing rootFilter entry.
        /// </summary>
        internal int EditToolbar
        {
            get
            {
                int result = -1;
                if (this._batchBuildDrive.ContainsKey(PageEditor.rootFilter))
                {
                    result = (int)this._batchBuildDrive[PageEditor.rootFilter].ExtractResource;
                }
                return result;
            }
        }

        /// <summary>
        /// Picks which pair of entries locates the strip data. When previousFont and userData both
        /// exist, only PublishReference runs, filling ReduceComponent. Otherwise, if uriInstance
        /// and syncObjectInitialized both exist, Deploy fills UnregisterStub. With neither pair
        /// complete nothing is loaded and both lists stay empty.
        /// </summary>
        internal void DisconnectBookmark()
        {
            if (this._batchBuildDrive.ContainsKey(PageEditor.previousFont))
            {
                if (this._batchBuildDrive.ContainsKey(PageEditor.userData))
                {
                    // Returning here means the uriInstance pair is never read in this call, even
                    // when present.
                    this.PublishReference();
                    return;
                }
            }

            // Both entries of this pair must be present; one alone loads nothing.
            if (this._batchBuildDrive.ContainsKey(PageEditor.uriInstance))
            {
                if (this._batchBuildDrive.ContainsKey(PageEditor.syncObjectInitialized))
                {
                    this.Deploy();
                }
            }
        }

        /// <summary>
        /// Decodes offsets and byte counts from the previousFont and userData entries and appends
        /// each addressed byte range to ReduceComponent. Every failed check returns at once, and
        /// ranges appended before the failure stay in the list.
        /// </summary>
        internal void PublishReference()
        {
            if (this._batchBuildDrive.ContainsKey(PageEditor.previousFont))
            {
                if (this._batchBuildDrive.ContainsKey(PageEditor.userData))
                {
                    SelectionFactory directory_offset = this._batchBuildDrive[PageEditor.previousFont];
                    SelectionFactory directory_byte_count = this._batchBuildDrive[PageEditor.userData];
                    // Rejects element counts larger than the stream length before arrays of that
                    // size are allocated.
                    if (directory_offset.RemoveProject > this._currentData.RegisterView.Length || directory_byte_count.RemoveProject > this._currentData.RegisterView.Length)
                    {
                        return;
                    }

                    uint[] offsets = new uint[directory_offset.RemoveProject];
                    // With a count of 1 the single value is held in ExtractResource itself. For
                    // larger counts ExtractResource is where the values are stored: after one seek
                    // they are read in sequence. Example: count 1 with value 8 gives offsets [8];
                    // count 3 gives three values read from that position.
                    if (offsets.Length == 1)
                    {
                        offsets[0] = directory_offset.ExtractResource;
                    }
                    else
                    {
                        this._currentData.RegisterView.Seek((long)directory_offset.ExtractResource, System.IO.SeekOrigin.Begin);
                        for (int i = 0; i < offsets.Length; i++)
                        {
                            // The entry's RegisterView kind picks the reader: colorInitialized
                            // uses HideRegistry, any other kind uses ToggleView.
                            if (directory_offset.RegisterView == VectorOptions.colorInitialized)
                            {
                                offsets[i] = this._currentData.HideRegistry();
                            }
                            else
                            {
                                offsets[i] = this._currentData.ToggleView();
                            }
                        }
                    }

                    // Byte counts use the same inline-or-stored rule as the offsets, with their
                    // own seek, since the offset reads moved the stream position.
                    uint[] byte_counts = new uint[directory_byte_count.RemoveProject];
                    if (byte_counts.Length == 1)
                    {
                        byte_counts[0] = directory_byte_count.ExtractResource;
                    }
                    else
                    {
                        this._currentData.RegisterView.Seek((long)directory_byte_count.ExtractResource, SeekOrigin.Begin);
                        for (int i = 0; i < byte_counts.Length; i++)
                        {
                            if (directory_byte_count.RegisterView == VectorOptions.colorInitialized)
                            {
                                byte_counts[i] = this._currentData.HideRegistry();
                            }
                            else
                            {
                                byte_counts[i] = this._currentData.ToggleView();
                            }
                        }
                    }

                    // Offsets and counts are paired by index, so unequal lengths stop loading
                    // before any range is read.
                    if (byte_counts.Length != offsets.Length)
                    {
                        return;
                    }

                    for (int i = 0; i < offsets.Length; i++)
                    {
                        // Checked before allocating, so a range past the end of the stream ends
                        // loading instead of creating a buffer of that size.
                        if (!FitsInStream(this._currentData.RegisterView, offsets[i], byte_counts[i]))
                        {
                            return;
                        }

                        byte[] buf = new byte[byte_counts[i]];
                        this._currentData.RegisterView.Seek((long)offsets[i], System.IO.SeekOrigin.Begin);
                        int count = this._currentData.RegisterView.Read(buf, 0, buf.Length);
                        // A short read also ends loading; the partly filled buffer is not added.
                        if (count != buf.Length)
                        {
                            return;
                        }

                        // Ranges are appended in offset order, which is the order ShowContext
                        // later concatenates them.
                        this._reduceComponent.Add(buf);
                    }
                }
            }
        }

        /// <summary>
        /// Same offset/count decoding as PublishReference, but for the uriInstance and
        /// syncObjectInitialized entries, and the results go into fields so Deploy and both
        /// callbacks can reuse them. It reads no strip bytes. Each call rebuilds both arrays and
        /// moves RegisterView's position.
        /// </summary>
        private void CloneProcess()
        {
            if (this._batchBuildDrive.ContainsKey(PageEditor.uriInstance))
            {
                if (this._batchBuildDrive.ContainsKey(PageEditor.syncObjectInitialized))
                {
                    SelectionFactory directory_offset = this._batchBuildDrive[PageEditor.uriInstance];
                    SelectionFactory directory_byte_count = this._batchBuildDrive[PageEditor.syncObjectInitialized];
                    if (directory_offset.RemoveProject > this._currentData.RegisterView.Length || directory_byte_count.RemoveProject > this._currentData.RegisterView.Length)
                    {
                        // Null tells every caller to skip loading. _userDataAvailable keeps
                        // whatever it held before.
                        this._firstOptions = null;
                        return;
                    }

                    // Allocated before any read, so a caller sees a partly filled array only if a
                    // reader call throws.
                    this._firstOptions = new uint[directory_offset.RemoveProject];
                    if (this._firstOptions.Length == 1)
                    {
                        this._firstOptions[0] = directory_offset.ExtractResource;
                    }
                    else
                    {
                        this._currentData.RegisterView.Seek((long)directory_offset.ExtractResource, System.IO.SeekOrigin.Begin);
                        for (int i = 0; i < this._firstOptions.Length; i++)
                        {
                            if (directory_offset.RegisterView == VectorOptions.colorInitialized)
                            {
                                this._firstOptions[i] = this._currentData.HideRegistry();
                            }
                            else
                            {
                                this._firstOptions[i] = this._currentData.ToggleView();
                            }
                        }
                    }

                    this._userDataAvailable = new uint[directory_byte_count.RemoveProject];
                    if (this._userDataAvailable.Length == 1)
                    {
                        this._userDataAvailable[0] = directory_byte_count.ExtractResource;
                    }
                    else
                    {
                        this._currentData.RegisterView.Seek((long)directory_byte_count.ExtractResource, SeekOrigin.Begin);
                        for (int i = 0; i < this._userDataAvailable.Length; i++)
                        {
                            if (directory_byte_count.RegisterView == VectorOptions.colorInitialized)
                            {
                                this._userDataAvailable[i] = this._currentData.HideRegistry();
                            }
                            else
                            {
                                this._userDataAvailable[i] = this._currentData.ToggleView();
                            }
                        }
                    }

                    // Mismatched lengths null the offsets. Deploy and the callbacks index both
                    // arrays with one counter, and this keeps them from running past the shorter
                    // one.
                    if (this._userDataAvailable.Length != this._firstOptions.Length)
                    {
                        this._firstOptions = null;
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the offsets through CloneProcess, then copies each addressed range from
        /// RegisterView into a new array appended to UnregisterStub. It stops at the first range
        /// that fails the bounds check or reads short, and keeps the strips added before that.
        /// </summary>
        private void Deploy()
        {
            this.CloneProcess();
            if (this._firstOptions != null)
            {
                for (int i = 0; i < this._firstOptions.Length; i++)
                {
                    // The check comes before the byte[] allocation, so a count that cannot fit in
                    // an int never reaches the cast below.
                    if (!FitsInStream(this._currentData.RegisterView, this._firstOptions[i], this._userDataAvailable[i]))
                    {
                        return;
                    }

                    byte[] buf = new byte[(int)this._userDataAvailable[i]];
                    this._currentData.RegisterView.Seek((long)this._firstOptions[i], System.IO.SeekOrigin.Begin);

                    int count = this._currentData.RegisterView.Read(buf, 0, buf.Length);
                    if (count != buf.Length)
                    {
                        return;
                    }

                    //  fix endianness if big endian of image data
                    if (this._uncheckAssembly != null && this._uncheckAssembly[0] == 16 && this._currentData is DialogContext)
                    {
                        // Applies only when SplitAssistant has stored a first sample value of 16
                        // and the reader is a DialogContext; if SplitAssistant has not run, no
                        // swap happens. Each byte pair is exchanged: 12 34 AB CD becomes 34 12 CD
                        // AB. An odd trailing byte stays in place because num_samples rounds down.
                        int num_samples = buf.Length / 2;

                        for (int i2 = 0; i2 < num_samples; i2++)
                        {
                            byte tmp = buf[i2 * 2];
                            buf[i2 * 2] = buf[i2 * 2 + 1];
                            buf[i2 * 2 + 1] = tmp;
                        }
                    }

                    // Strips are stored after the optional swap, so every later consumer sees the
                    // swapped order.
                    this._unregisterStub.Add(buf);
                }
            }
        }

        /// <summary>
        /// Builds the palette from the colorCollection entry. Its data holds three planes of 2-byte
        /// values, all reds first, then all greens, then all blues. Each plane goes into every
        /// third slot of _sortImage, so the palette comes out interleaved as r,g,b per color.
        /// </summary>
        internal void ClearPlugin()
        {
            if (this._batchBuildDrive.ContainsKey(PageEditor.colorCollection))
            {
                SelectionFactory directory_offset = this._batchBuildDrive[PageEditor.colorCollection];
                // The array length equals the entry count, so each plane of count/3 values fills
                // one third of it. Example: count 768 gives 256 colors and reads 3 × 256 × 2 =
                // 1536 bytes.
                this._sortImage = new byte[directory_offset.RemoveProject];

                int sample_count = directory_offset.RemoveProject / 3; //  we store 16-bit samples in a generic array of bytes hence we only need 1/3 of the { sizeof(byte) * Count } per color channel.

                // One seek covers all three planes, because each loop continues reading where the
                // previous one stopped.
                this._currentData.RegisterView.Seek((long)directory_offset.ExtractResource, SeekOrigin.Begin);

                byte[] buf = new byte[2];
                for (int i = 0; i < sample_count; i++)
                {
                    int bytes_read = this._currentData.RegisterView.Read(buf, 0, buf.Length);

                    // Values are big-endian: bytes 01 00 give 256. Values above 255 are scaled
                    // into 0..255 with rounding, so 65535 gives 255 and 32768 gives
                    // 255·32768/65535 ≈ 127.50, plus 0.5, truncated to 128. Values of 255 or less
                    // are kept as they are.
                    int val = 256 * buf[0] + buf[1];
                    this._sortImage[3 * i] = (val > 255) ? (byte)(255 * val / 65535.0 + 0.5) : (byte)val;
                }
                // Greens go into the middle slot of each triple.
                for (int i = 0; i < sample_count; i++)
                {
                    int bytes_read = this._currentData.RegisterView.Read(buf, 0, buf.Length); ;

                    int val = 256 * buf[0] + buf[1];
                    this._sortImage[3 * i + 1] = (val > 255) ? (byte)(255 * val / 65535.0 + 0.5) : (byte)val;
                }
                // Blues go into the last slot of each triple.
                for (int i = 0; i < sample_count; i++)
                {
                    int bytes_read = this._currentData.RegisterView.Read(buf, 0, buf.Length);
                    int val = 256 * buf[0] + buf[1];
                    this._sortImage[3 * i + 2] = (val > 255) ? (byte)(255 * val / 65535.0 + 0.5) : (byte)val;
                }
            }
        }

        /// <summary>
        /// Loads _uncheckAssembly from the currentData entry: one value held inline when the count
        /// is 1, otherwise count values read from the stored offset. Without the entry the field
        /// keeps its previous value, which is null on a new instance.
        /// </summary>
        internal void SplitAssistant()
        {
            if (this._batchBuildDrive.ContainsKey(PageEditor.currentData))
            {
                SelectionFactory directory_offset = this._batchBuildDrive[PageEditor.currentData];
                if (directory_offset.RemoveProject == 1)
                {
                    this._uncheckAssembly = new uint[1];
                    this._uncheckAssembly[0] = directory_offset.ExtractResource;
                }
                else
                {
                    this._currentData.RegisterView.Seek((long)directory_offset.ExtractResource, System.IO.SeekOrigin.Begin);
                    this._uncheckAssembly = new uint[directory_offset.RemoveProject];
                    for (int i = 0; i < directory_offset.RemoveProject; i++)
                    {
                        // The reader test here is on VectorOptions.lastData, which picks
                        // ToggleView, with HideRegistry for every other kind. This is the reverse
                        // of the test in the offset loaders above.
                        if (directory_offset.RegisterView == VectorOptions.lastData)
                        {
                            this._uncheckAssembly[i] = this._currentData.ToggleView();
                        }
                        else
                        {
                            this._uncheckAssembly[i] = this._currentData.HideRegistry();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same loading pattern as SplitAssistant, applied to the lineCollection entry and stored
        /// in _rebuildAssembly. Its presence alone turns on alpha separation and the SMask later.
        /// </summary>
        internal void SortWindow()
        {
            if (this._batchBuildDrive.ContainsKey(PageEditor.lineCollection))
            {
                SelectionFactory directory_offset = this._batchBuildDrive[PageEditor.lineCollection]; ;
                if (directory_offset.RemoveProject == 1)
                {
                    this._rebuildAssembly = new uint[1];
                    this._rebuildAssembly[0] = directory_offset.ExtractResource;
                }
                else
                {
                    this._currentData.RegisterView.Seek((long)directory_offset.ExtractResource, SeekOrigin.Begin);
                    this._rebuildAssembly = new uint[directory_offset.RemoveProject];
                    for (int i = 0; i < directory_offset.RemoveProject; i++)
                    {
                        if (directory_offset.RegisterView == VectorOptions.lastData)
                        {
                            this._rebuildAssembly[i] = this._currentData.ToggleView();
                        }
                        else
                        {
                            this._rebuildAssembly[i] = this._currentData.HideRegistry();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the PDF image stream for the frame and picks its colorspace. It throws
        /// TiffDecodeException when the firstOptions entry is missing, because that entry decides
        /// the colorspace. Compression defaults to Uncompressed and fill order to 1 when their
        /// entries are absent. All three values are kept in fields for the deferred callbacks.
        /// </summary>
        internal PdfCosStream InsertCommand(bool trimCanvas)
        {
            SelectionFactory entry = null;
            this._photometricInterpretation = DirectoryContext.versionID;

            if (!this._batchBuildDrive.ContainsKey(PageEditor.firstOptions))
            {
                throw new TiffDecodeException("Invalid TIFF frame, unknown colorspace.");
            }

            entry = this._batchBuildDrive[PageEditor.firstOptions];
            // The entry's value is cast straight to the DirectoryContext enum, so a value with no
            // case below gets no ColorSpace at all.
            this._photometricInterpretation = (DirectoryContext)(int)entry.ExtractResource;
            this._compression = TiffCompression.Uncompressed;

            if (this._batchBuildDrive.ContainsKey(PageEditor.pathInstance))
            {
                SelectionFactory entry_compression = this._batchBuildDrive[PageEditor.pathInstance];
                this._compression = (TiffCompression)(int)entry_compression.ExtractResource;
            }

            // A fill-order value of 2 is what switches on the predictor step in the LZW paths; any
            // other value leaves decoded data unchanged.
            this._fillOrder = 1;

            if (this._batchBuildDrive.ContainsKey(PageEditor.nameCount))
            {
                SelectionFactory entry_fill_order = this._batchBuildDrive[PageEditor.nameCount];
                this._fillOrder = (int)entry_fill_order.ExtractResource;
            }

            // ShowContext runs before the colorspace is set, so a frame with no usable bit depth
            // throws before any ColorSpace is written.
            PdfCosStream image = this.ShowContext(this._compression, this._fillOrder, this._photometricInterpretation, trimCanvas);

            switch (this._photometricInterpretation)
            {
                // versionID and lastData both map to DeviceGray. They differ only in the BlackIs1
                // flag and the CcittEncoder flag that ShowContext sets for 1-bit data.
                case DirectoryContext.versionID:
                case DirectoryContext.lastData:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case DirectoryContext.colorInitialized:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                // The Indexed array is [/Indexed /DeviceRGB hival palette], where hival is the
                // highest valid index. Example: a 768-byte palette gives 768/3 − 1 = 255. The
                // palette goes into its own stream through Filter.Allocate, marked FlateDecode.
                // With no palette loaded, the image falls back to gray.
                case DirectoryContext.reasonHeader:
                    if (this._sortImage != null)
                    {
                        PdfCosStream palette_stream = new PdfCosStream();
                        palette_stream[PdfNames.Filter] = PdfNames.FlateDecode;
                        palette_stream.InternalStream = Filter.Allocate(new MemoryStream(this._sortImage));
                        PdfCosArray color_space = new PdfCosArray();
                        color_space.Add(PdfNames.Indexed);
                        color_space.Add(PdfNames.DeviceRGB);
                        color_space.Add(new PdfCosNumber(this._sortImage.Length / 3 - 1));
                        color_space.Add(palette_stream);
                        image[PdfNames.ColorSpace] = color_space;
                    }
                    else
                    {
                        image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    }
                    break;
                case DirectoryContext.pathInstance:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
                    break;
            }

            return image;
        }

        /// <summary>
        /// Creates the image stream, writes Subtype, Width, Height, BitsPerComponent, Filter and,
        /// for fax data, DecodeParms, then fills the data according to compression. With
        /// _trimCanvas false, every branch builds interleaved_data from UnregisterStub now. With it
        /// true, the returned AssemblySettings carries only the dictionary, and CheckIcon produces
        /// the data later from the same stream.
        /// </summary>
        private PdfCosStream ShowContext(TiffCompression compression, int fillOrder, DirectoryContext photometricInterpretation, bool trimCanvas)
        {
            PdfCosStream image = null;

            // The field, not the trimCanvas parameter, picks between the in-memory and deferred
            // forms; the parameter is only passed on to AssemblySettings.
            if (!this._trimCanvas)
            {
                image = new PdfCosStream();
            }
            else
            {
                // The trimCanvas argument reaches AssemblySettings only when no extra channel is
                // declared; with one it is forced to false.
                AssemblySettings trimmedImage = new AssemblySettings(this._currentData.RegisterView, this._rebuildAssembly != null ? false : trimCanvas);
                // CheckIcon runs when AssemblySettings raises childContainer, and it depends on
                // the fields InsertCommand stored before that.
                trimmedImage.childContainer += this.CheckIcon;
                image = trimmedImage;
            }

            image[PdfNames.Subtype] = PdfNames.Image;
            image[PdfNames.Width] = new PdfCosNumber(this.ShowPlugin);
            image[PdfNames.Height] = new PdfCosNumber(this.CleanServer);

            // Bit depth comes from the first sample value. Fax compressions may lack sample values
            // and are 1 bit. Any other case without sample values cannot be described, so it
            // throws.
            if (this._uncheckAssembly != null)
            {
                image[PdfNames.BitsPerComponent] = new PdfCosNumber(this._uncheckAssembly[0]);
            }
            else if (compression == TiffCompression.Group3Fax || compression == TiffCompression.Group4Fax)
            {
                image[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
            }
            else
            {
                throw new TiffDecodeException("BitsPerComponent cannot be determined for TIFF image.");
            }

            bool hasAlpha = false;
            bool hasAlphaData = false;

            PdfBlockStream alpha_data = null;
            // The alpha collector exists only when an extra channel is declared. SplitImage
            // appends to it, and the SMask block at the end tests its length.
            if (this._rebuildAssembly != null)
            {
                alpha_data = new PdfBlockStream();
            }

            // All strips are appended here in order, so the image data is one continuous stream
            // across strips.
            PdfBlockStream interleaved_data = new PdfBlockStream();

            switch (compression)
            {
                case TiffCompression.Uncompressed:
                    image[PdfNames.Filter] = PdfNames.FlateDecode;

                    // In the deferred case only the Filter name is set here; CheckIcon writes the
                    // bytes.
                    if (!this._trimCanvas)
                    {
                        if (this._rebuildAssembly != null)
                        {
                            //  handle alpha data
                            for (int i = 0; i < this._unregisterStub.Count; i++)
                            {
                                // Each strip goes through SplitImage, which removes the extra
                                // channel from the color data and copies it into alpha_data.
                                byte[] rgbData = this._unregisterStub[i];

                                SplitImage(new MemoryStream(rgbData), photometricInterpretation, alpha_data, out hasAlphaData).WriteTo(interleaved_data);

                                hasAlpha |= hasAlphaData;
                            }
                        }
                        else
                        {
                            // Without an extra channel the strips are copied through unchanged.
                            for (int i = 0; i < this._unregisterStub.Count; i++)
                            {
                                interleaved_data.Write(this._unregisterStub[i], 0, this._unregisterStub[i].Length);
                            }
                        }

                        // When every extra-channel byte was 255 the collected alpha is discarded,
                        // so a fully opaque image gets no SMask.
                        if (!hasAlpha && alpha_data != null)
                        {
                            alpha_data.SetLength(0);
                        }

                        interleaved_data.Position = 0;
                        //  not trimmed data don't need any more processing, just set the filtered streams
                        if (this._uncheckAssembly[0] == 1)
                        {
                            CcittEncoder ccittEncoder = new CcittEncoder(this.ShowPlugin, this.CleanServer, interleaved_data, photometricInterpretation == DirectoryContext.versionID);      //  use 1 bit faxencoding
                            image.InternalStream = ccittEncoder.Encode();

                            PdfCosDictionary decodeParams = new PdfCosDictionary();
                            decodeParams[PdfNames.Columns] = new PdfCosNumber(this.ShowPlugin);
                            decodeParams[PdfNames.K] = new PdfCosNumber(-1);
                            decodeParams[PdfNames.BlackIs1] = new PdfCosBoolean(false);

                            image[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                            image[PdfNames.DecodeParms] = decodeParams;
                        }
                        else
                        {
                            // Reads from position 0, which is why the position was reset after the
                            // strips were appended.
                            image.InternalStream = Filter.Allocate(interleaved_data);
                        }
                    }

                    break;
                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:
                    if (!this._trimCanvas)
                    {
                        for (int i = 0; i < this._unregisterStub.Count; i++)
                        {
                            // Each stored strip passes through Filter.ExtractResource before the
                            // optional alpha split, and results are appended in strip order.
                            PdfBlockStream filtered_data = Filter.ExtractResource(new MemoryStream(this._unregisterStub[i]));

                            if (this._rebuildAssembly != null)
                            {
                                filtered_data = SplitImage(filtered_data, photometricInterpretation, alpha_data, out hasAlphaData);
                            }

                            hasAlpha |= hasAlphaData;

                            filtered_data.WriteTo(interleaved_data);
                        }

                        if (!hasAlpha && alpha_data != null)
                        {
                            alpha_data.SetLength(0);
                        }

                        interleaved_data.Position = 0;
                        image.InternalStream = Filter.Allocate(interleaved_data);
                    }
                    // Set whether or not the data is deferred.
                    image[PdfNames.Filter] = PdfNames.FlateDecode;
                    break;
                case TiffCompression.LZW:
                    image[PdfNames.Filter] = PdfNames.FlateDecode;

                    if (!this._trimCanvas)
                    {
                        // These parameters are built only as input to Filter.RemoveProject and are
                        // never attached to the image. In PDF terms, Predictor 2 is TIFF
                        // horizontal differencing, Colors is the number of sample values, and
                        // Columns is the width.
                        PdfCosDictionary decodeParams = new PdfCosDictionary();
                        decodeParams[PdfNames.Colors] = new PdfCosNumber(this._uncheckAssembly.Length);
                        decodeParams[PdfNames.BitsPerComponent] = new PdfCosNumber(this._uncheckAssembly[0]);
                        decodeParams[PdfNames.Columns] = image[PdfNames.Width];
                        decodeParams[PdfNames.Predictor] = new PdfCosNumber(2);

                        LzwFilter lzwFilter = new LzwFilter(null);

                        for (int i = 0; i < this._unregisterStub.Count; i++)
                        {
                            // Called before every strip, matching the per-strip decoder reset in
                            // CheckIcon, so no strip's decoding starts from the previous strip's
                            // state.
                            lzwFilter.RemoveProject(null, false);
                            PdfBlockStream filtered_data = lzwFilter.SelectBitmap(new MemoryStream(this._unregisterStub[i]));

                            // When the fill-order value is 2, the decoded strip goes through
                            // Filter.RemoveProject with the predictor parameters. The deferred
                            // path does the matching byte-wise summing itself.
                            if (fillOrder == 2)
                            {
                                PdfBlockStream fixed_data_stream = new PdfBlockStream();
                                Filter.RemoveProject(filtered_data, decodeParams, fixed_data_stream, true);
                                filtered_data = fixed_data_stream;
                            }

                            if (this._rebuildAssembly != null)
                            {
                                filtered_data = SplitImage(filtered_data, photometricInterpretation, alpha_data, out hasAlphaData);
                            }

                            hasAlpha |= hasAlphaData;

                            filtered_data.WriteTo(interleaved_data);
                        }

                        if (!hasAlpha && alpha_data != null)
                        {
                            alpha_data.SetLength(0);
                        }

                        interleaved_data.Position = 0;
                        // 1-bit results take the same CcittEncoder route as uncompressed data and
                        // replace FlateDecode with CCITTFaxDecode.
                        if (this._uncheckAssembly[0] == 1)
                        {
                            CcittEncoder ccittEncoder = new CcittEncoder(this.ShowPlugin, this.CleanServer, interleaved_data, photometricInterpretation == DirectoryContext.versionID);      //  use 1 bit faxencoding
                            image.InternalStream = ccittEncoder.Encode();

                            PdfCosDictionary decodeParams2 = new PdfCosDictionary();
                            decodeParams2[PdfNames.Columns] = new PdfCosNumber(this.ShowPlugin);
                            decodeParams2[PdfNames.K] = new PdfCosNumber(-1);
                            decodeParams2[PdfNames.BlackIs1] = new PdfCosBoolean(false);

                            image[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                            image[PdfNames.DecodeParms] = decodeParams2;
                        }
                        else
                        {
                            image.InternalStream = Filter.Allocate(interleaved_data);
                        }
                    }
                    break;
                case TiffCompression.CCITT1D:
                case TiffCompression.Group3Fax:
                case TiffCompression.Group4Fax:

                    // K follows the PDF convention for these values: 0 for Group3Fax, 1 for
                    // CCITT1D, −1 for Group4Fax. BlackIs1 is true only for versionID. These
                    // settings feed DatabaseProvider; K is overwritten before the dictionary is
                    // attached.
                    PdfCosDictionary ccittDecodeParams = new PdfCosDictionary();
                    ccittDecodeParams[PdfNames.Columns] = new PdfCosNumber(this.ShowPlugin);
                    int k = 0;
                    if (compression == TiffCompression.Group3Fax)
                    {
                        k = 0;
                    }
                    else
                    {
                        k = (compression == TiffCompression.CCITT1D) ? 1 : -1;
                    }

                    ccittDecodeParams[PdfNames.K] = new PdfCosNumber(k);
                    if (photometricInterpretation == DirectoryContext.versionID)
                    {
                        ccittDecodeParams[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                    }
                    else
                    {
                        ccittDecodeParams[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                    }

                    if (!this._trimCanvas)
                    {
                        // Group4Fax and CCITT1D strips go to BuilderLayout all at once, with
                        // width, height, the activeNode value (0 when missing), the strips and the
                        // addressInitialized value (1 when missing). Group3Fax strips go through
                        // DatabaseProvider one at a time.
                        if (compression == TiffCompression.Group4Fax || compression == TiffCompression.CCITT1D)
                        {
                            int stripOffset = 0;
                            int stripByteCount = 1;

                            if (this._batchBuildDrive.ContainsKey(PageEditor.activeNode))
                            {
                                stripOffset = (int)this._batchBuildDrive[PageEditor.activeNode].ExtractResource;
                            }

                            if (this._batchBuildDrive.ContainsKey(PageEditor.addressInitialized))
                            {
                                stripByteCount = (int)this._batchBuildDrive[PageEditor.addressInitialized].ExtractResource;
                            }

                            BuilderLayout ccittFixer = new BuilderLayout(compression, this.ShowPlugin, this.CleanServer, stripOffset, this._unregisterStub, stripByteCount);

                            interleaved_data = ccittFixer.CheckEditor();
                        }
                        else
                        {
                            if (this._batchBuildDrive.ContainsKey(PageEditor.activeNode))
                            {
                                // Rows is set only while the translator is built, and afterwards
                                // it is assigned null.
                                ccittDecodeParams[PdfNames.Rows] = new PdfCosNumber(this._batchBuildDrive[PageEditor.activeNode].ExtractResource);
                            }

                            DatabaseProvider ccittTranslator = new DatabaseProvider(ccittDecodeParams);

                            for (int i = 0; i < this._unregisterStub.Count; i++)
                            {
                                PdfBlockStream translated_data = new PdfBlockStream();
                                bool isTranslatedToBlackIs1 = ccittTranslator.ResolveTemplate(new PdfMemoryStream(this._unregisterStub[i]), translated_data);
                                translated_data.WriteTo(interleaved_data);

                                ccittTranslator.CheckEditor();
                            }

                            ccittDecodeParams[PdfNames.Rows] = null;
                        }

                        interleaved_data.Position = 0;
                        CcittEncoder ccittEncoder = new CcittEncoder(this.ShowPlugin, this.CleanServer, interleaved_data, false);      //  use 1 bit faxencoding
                        image.InternalStream = ccittEncoder.Encode();
                    }

                    // Both branches end with data encoded by CcittEncoder, here or in CheckIcon,
                    // so K is reset to −1 as the other 1-bit paths describe that encoder's output.
                    // The earlier K served only the translator.
                    image[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                    ccittDecodeParams[PdfNames.K] = new PdfCosNumber(-1);
                    image[PdfNames.DecodeParms] = ccittDecodeParams;
                    break;
                case TiffCompression.JPEG:
                case TiffCompression.JPEG2:
                    //  not supported, this part shouldn't have been called..
                    break;
            }

            // An SMask is added when immediate processing collected non-opaque alpha, or when
            // deferred processing has an extra channel. In the deferred case the alpha is not
            // known yet, and AddTextFile writes it.
            if ((alpha_data != null && alpha_data.Length > 0) || (this._trimCanvas && this._rebuildAssembly != null))
            {
                PdfCosStream sMask = null;

                if (this._trimCanvas)
                {
                    // Unlike the color stream, this passes the trimCanvas argument unchanged.
                    AssemblySettings alpha = new AssemblySettings(this._currentData.RegisterView, trimCanvas);
                    alpha.childContainer += this.AddTextFile;
                    sMask = alpha;
                }
                else
                {
                    sMask = new PdfCosStream();
                }
                sMask[PdfNames.Width] = new PdfCosNumber(this.ShowPlugin);
                sMask[PdfNames.Height] = new PdfCosNumber(this.CleanServer);
                // The mask uses the same bit depth as the color samples.
                sMask[PdfNames.BitsPerComponent] = new PdfCosNumber(this._uncheckAssembly[0]);
                sMask[PdfNames.Subtype] = PdfNames.Image;
                sMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;       //  always grayscale
                sMask[PdfNames.Filter] = PdfNames.FlateDecode;          //  all Codecs uses FlateDecode on the alpha channel

                if (!this._trimCanvas)
                {
                    sMask.InternalStream = Filter.Allocate(alpha_data);
                }

                image[PdfNames.SMask] = sMask;
            }
            return image;
        }

        /// <summary>
        /// Checks that count bytes starting at offset lie inside the stream. The subtraction runs
        /// in long after offset ≤ length holds, so it cannot go negative. Example: length 1000 and
        /// offset 900 pass count 100 but fail count 200, since 200 &gt; 100. The int.MaxValue limit
        /// keeps the later byte[] size and Read count in int range.
        /// </summary>
        private static bool FitsInStream(Stream stream, uint offset, uint count)
        {
            long length = stream.Length;
            return offset <= length && count <= length - offset && count <= int.MaxValue;
        }

        //  splits a sample axis like this r,g,b,a to r,g,b
        private PdfBlockStream SplitImage(Stream buffer, DirectoryContext photometricInterpretation, Stream alpha_data, out bool hasAlpha)
        {
            // Works one row at a time. Each Read asks for width × bytes-per-pixel bytes; the first
            // store_axis_samples bytes of each pixel go to the result and the next
            // sample_components bytes go to alpha_data. Example: width 2 with 8-bit RGBA turns the
            // row r0 g0 b0 a0 r1 g1 b1 a1 into r0 g0 b0 r1 g1 b1 and alpha a0 a1.
            PdfBlockStream resultStream = new PdfBlockStream();
            int buffer_length = 0;
            int store_length = 0;
            int axis_samples = 2;
            int store_axis_samples = 1;
            int sample_components = 1;
            int sampleCount = this.ShowPlugin;

            hasAlpha = false;

            if (photometricInterpretation == DirectoryContext.colorInitialized)
            {
                // With four or more sample values, bytes per pixel is the sum of all bit counts
                // divided by 8, and the kept part is the first three divided by 8. Example:
                // [8,8,8,8] gives 4 and 3.
                if (this._uncheckAssembly.Length >= 4)
                {
                    axis_samples = 0;
                    for (int i = 0; i < this._uncheckAssembly.Length; i++)
                    {
                        axis_samples += (int)this._uncheckAssembly[i];
                    }
                    axis_samples /= 8;

                    store_axis_samples = (int)(this._uncheckAssembly[0] + this._uncheckAssembly[1] + this._uncheckAssembly[2]) / 8;
                    sample_components = 1;
                }
                else
                {
                    // With fewer than four sample values, 8-bit RGBA layout is assumed: 4 bytes
                    // per pixel, 3 kept.
                    axis_samples = 4;
                    store_axis_samples = 3;
                    sample_components = 1;
                }

                buffer_length = axis_samples * sampleCount;
                store_length = store_axis_samples * sampleCount;
            }

            byte[] buf = new byte[buffer_length];
            byte[] store_buf = new byte[store_length];

            while (buffer.Read(buf, 0, buf.Length) > 0)
            {
                for (int j = 0; j < sampleCount; j++)
                {
                    // Copies pixel j's color bytes to slot j of the packed row. Example: with 4
                    // and 3, pixel 1 moves from offset 4 to offset 3.
                    Array.Copy(buf, axis_samples * j, store_buf, store_axis_samples * j, store_axis_samples);
                }

                // hasAlpha turns true once any alpha byte differs from 255, which ShowContext uses
                // to keep or drop the mask.
                if (alpha_data != null)
                {
                    for (int i = 0; i < sampleCount; i++)
                    {
                        alpha_data.Write(buf, axis_samples * i + store_axis_samples, sample_components);

                        for (int j = 0; j < sample_components; j++)
                        {
                            if (buf[axis_samples * i + store_axis_samples + j] != 255)
                            {
                                hasAlpha = true;
                            }
                        }
                    }
                }

                resultStream.Write(store_buf, 0, store_buf.Length);
            }

            return resultStream;
        }

        /// <summary>
        /// Callback for the deferred color stream. It rebuilds the offsets with CloneProcess, reads
        /// each strip from the image stream it receives, turns the strip into plain samples by
        /// _compression, drops the extra channel when present, and passes the result to
        /// info.ClearStub. For every non-fax compression the steps match: reset buffer, feed bytes
        /// to trimmedImage, forward what it produced with Deploy to info.RemoveProject.
        /// CloneProcess opens the output and ClearPlugin closes it.
        /// </summary>
        void CheckIcon(Stream image, GroupSet info, long imageDataStart)
        {
            this.CloneProcess();
            if (this._firstOptions != null)
            {
                // Scratch buffers of 1048576 bytes. Reads are capped at tmp's length, and tmp2
                // receives at most three of every four bytes of a chunk.
                byte[] tmp = new byte[1048576];
                byte[] tmp2 = new byte[1048576];

                // trimmedImage writes into this array through buffer. Setting buffer.Position to 0
                // before each SelectLine and reading Position afterwards gives the byte count to
                // forward.
                byte[] data = new byte[5 * 1024 * 1024];

                MemoryStream buffer = new MemoryStream(data);
                AssemblyResolver trimmedImage = new AssemblyResolver(buffer, IconEditor.versionID, SolutionList.childContainer);

                int size = 0;

                int readCount = 0;
                byte[] buf1;
                long readCount1;

                PdfMemoryStream deflatedStream;
                AssemblyResolver trimmedImage1;

                MemoryStream lzwStream;
                PdfMemoryStream lzwFilteredStream;
                MivaFen.Core.Filters.LzwFilter lzwDecoder;
                int[] lzwPredictor;
                int lzwPredictorIndex;
                int lzwPredictorX;
                int lzwAmount;
                int spp;

                PdfCosDictionary decodeParams;
                int k;
                PdfBlockStream interleaved_data;
                PdfBlockStream ccittData;
                switch (this._compression)
                {
                    case TiffCompression.Uncompressed:

                        // The offsets come from _currentData's stream through CloneProcess, while
                        // the bytes are read from the image parameter, so both must address the
                        // same positions.
                        info.ClearStub.CloneProcess((int)imageDataStart, 0);
                        for (long i = 0; i < this._firstOptions.Length; i++)
                        {
                            image.Seek((long)this._firstOptions[i], SeekOrigin.Begin);
                            // DeviceTable receives the strip's byte count, and reading for the
                            // strip ends when it returns 0.
                            DeviceTable tileStream = new DeviceTable(image, this._userDataAvailable[i]);

                            readCount = tileStream.Read(tmp, 0, tmp.Length);
                            while (readCount > 0)
                            {
                                if (this._rebuildAssembly != null)
                                {
                                    //  generate new tile from RGBA -> RGB
                                    size = 0;
                                    // Keeps three of every four bytes, treating the data as 8-bit
                                    // RGBA. Example: readCount 8 gives size 6, bytes 0–2 and 4–6.
                                    for (int j = 0; j < readCount; j += 4)
                                    {
                                        tmp2[size++] = tmp[j];
                                        tmp2[size++] = tmp[j + 1];
                                        tmp2[size++] = tmp[j + 2];
                                    }
                                    buffer.Position = 0;
                                    trimmedImage.SelectLine(tmp2, 0, size);
                                    info.ClearStub.Deploy(data, 0, (int)buffer.Position, info.RemoveProject);
                                }
                                else
                                {
                                    buffer.Position = 0;
                                    trimmedImage.SelectLine(tmp, 0, readCount);
                                    info.ClearStub.Deploy(data, 0, (int)buffer.Position, info.RemoveProject);
                                }

                                readCount = tileStream.Read(tmp, 0, tmp.Length);
                            }
                        }

                        // After all strips, BatchBuildDrive and UnregisterStub are called on
                        // trimmedImage, and whatever they leave in the buffer is forwarded before
                        // ClearPlugin.
                        buffer.Position = 0;
                        trimmedImage.BatchBuildDrive();

                        trimmedImage.UnregisterStub();
                        info.ClearStub.Deploy(data, 0, (int)buffer.Position, info.RemoveProject);
                        info.ClearStub.ClearPlugin(info.RemoveProject);
                        break;
                    case TiffCompression.AdobeDeflate:
                    case TiffCompression.Zip:
                        buf1 = null;
                        readCount1 = 0;
                        // Two stages: trimmedImage1 (IconEditor.lastData) writes into
                        // deflatedStream, and its bytes up to Position are then split and fed to
                        // trimmedImage. deflatedStream is reset before each chunk, so it holds
                        // only one chunk's output at a time.
                        deflatedStream = new PdfMemoryStream(8 * 1024 * 1024);
                        trimmedImage1 = new AssemblyResolver(deflatedStream, IconEditor.lastData, SolutionList.childContainer);

                        info.ClearStub.CloneProcess((int)imageDataStart, 0);
                        for (long i = 0; i < this._firstOptions.Length; i++)
                        {
                            image.Seek((long)this._firstOptions[i], SeekOrigin.Begin);
                            DeviceTable tileStream = new DeviceTable(image, this._userDataAvailable[i]);

                            readCount = tileStream.Read(tmp, 0, tmp.Length);
                            while (readCount > 0)
                            {
                                // Position is reset so that Position after SelectLine equals the
                                // number of bytes this chunk produced.
                                deflatedStream.Position = 0;
                                trimmedImage1.SelectLine(tmp, 0, readCount);
                                buf1 = deflatedStream.Buffer;
                                readCount1 = deflatedStream.Position;

                                if (this._rebuildAssembly != null)
                                {
                                    //  generate new tile from RGBA -> RGB
                                    size = 0;
                                    for (int j = 0; j < readCount1; j += 4)
                                    {
                                        tmp2[size++] = buf1[j];
                                        // These checks stop a trailing group shorter than four
                                        // bytes from copying past the produced data.
                                        if (j + 1 < readCount1)
                                        {
                                            tmp2[size++] = buf1[j + 1];
                                        }

                                        if (j + 2 < readCount1)
                                        {
                                            tmp2[size++] = buf1[j + 2];
                                        }
                                    }
                                    buffer.Position = 0;
                                    int outBytes = trimmedImage.SelectLine(tmp2, 0, size);
                                    info.ClearStub.Deploy(data, 0, (int)buffer.Position, info.RemoveProject);
                                }
                                else
                                {
                                    buffer.Position = 0;
                                    trimmedImage.SelectLine(buf1, 0, (int)readCount1);
                                    info.ClearStub.Deploy(data, 0, (int)buffer.Position, info.RemoveProject);
                                }

                                readCount = tileStream.Read(tmp, 0, tmp.Length);
                            }

                            // Each strip ends with BatchBuildDrive and UnregisterStub on
                            // trimmedImage1, and any bytes they produce go through the same split.
                            // This keeps one strip's remainder out of the next.
                            deflatedStream.Position = 0;
                            trimmedImage1.BatchBuildDrive();

                            trimmedImage1.UnregisterStub();
                            buf1 = deflatedStream.Buffer;
                            readCount1 = deflatedStream.Position;

                            if (readCount1 > 0)
                            {
                                if (this._rebuildAssembly != null)
                                {
                                    //  generate new tile from RGBA -> RGB
                                    size = 0;
                                    for (int j = 0; j < readCount1; j += 4)
                                    {
                                        tmp2[size++] = buf1[j];
                                        if (j + 1 < readCount1)
                                        {
                                            tmp2[size++] = buf1[j + 1];
                                        }

                                        if (j + 2 < readCount1)
                                        {
                                            tmp2[size++] = buf1[j + 2];
                                        }
                                    }
                                    buffer.Position = 0;
                                    int outBytes = trimmedImage.SelectLine(tmp2, 0, size);
                                    info.ClearStub.Deploy(data, 0, (int)buffer.Position, info.RemoveProject);
                                }
                                else
                                {
                                    buffer.Position = 0;
                                    int outBytes = trimmedImage.SelectLine(buf1, 0, (int)readCount1);
                                    info.ClearStub.Deploy(data, 0, (int)buffer.Position, info.RemoveProject);
                                }
                            }
                        }

                        // Final flush of the second stage, the same as in the uncompressed case.
                        buffer.Position = 0;
                        trimmedImage.BatchBuildDrive();

                        trimmedImage.UnregisterStub();
                        info.ClearStub.Deploy(data, 0, (int)buffer.Position, info.RemoveProject);
                        info.ClearStub.ClearPlugin(info.RemoveProject);
                        break;
                    case TiffCompression.LZW:
                        // lzwStream wraps tmp itself, so each Decode reads the bytes
                        // tileStream.Read has just put into tmp.
                        lzwStream = new MemoryStream(tmp);
                        lzwFilteredStream = new PdfMemoryStream(8 * 1024 * 1024);
                        lzwDecoder = new LzwFilter(null, true);
                        lzwPredictor = new int[4] { 0, 0, 0, 0 };
                        lzwPredictorIndex = 0;
                        lzwPredictorX = 0;
                        lzwAmount = 0;
                        // spp is the samples per pixel for the predictor: 1 by default, 3 for
                        // colorInitialized, 4 for pathInstance, plus one with an extra channel.
                        // Example: colorInitialized with an extra channel gives 4.
                        spp = 1;
                        switch (this._photometricInterpretation)
                        {
                            case DirectoryContext.colorInitialized:
                                spp = 3;
                                break;
                            case DirectoryContext.pathInstance:
                                spp = 4;
                                break;
                        }
                        if (this._rebuildAssembly != null)
                        {
                            spp += 1;
                        }
                        int columns = this.ShowPlugin;
                        info.ClearStub.CloneProcess((int)imageDataStart, 0);
                        for (long i = 0; i < this._firstOptions.Length; i++)
                        {
                            lzwPredictor[0] = lzwPredictor[1] = lzwPredictor[2] = lzwPredictor[3] = 0;      //  reset predictor buffer
                            lzwPredictorIndex = 0;
                            lzwPredictorX = 0;      //  reset x offset

                            lzwDecoder.RemoveProject(null, true);      //  reset lzw decoder

                            // BeginDecode starts each strip, while ClearStub runs before every
                            // chunk.
                            lzwDecoder.BeginDecode();
                            image.Seek((long)this._firstOptions[i], SeekOrigin.Begin);
                            DeviceTable tileStream = new DeviceTable(image, (uint)this._userDataAvailable[i]);

                            readCount = tileStream.Read(tmp, 0, tmp.Length);
                            while (readCount > 0)
                            {
                                lzwStream.Position = 0;
                                lzwFilteredStream.Position = 0;
                                lzwDecoder.ClearStub();
                                lzwDecoder.Decode(lzwStream, lzwFilteredStream);

                                buf1 = lzwFilteredStream.Buffer;
                                readCount1 = lzwFilteredStream.Position;

                                // Undoes horizontal differencing: each byte gets the previous byte
                                // of the same sample index added, wrapping modulo 256, and the
                                // running values reset after every row of columns × spp bytes.
                                // Example: spp 3 and width 2 turn the row 10 20 30 1 2 3 into 10
                                // 20 30 11 22 33.
                                if (this._fillOrder == 2)
                                {
                                    for (int j = 0; j < readCount1; j++)
                                    {
                                        lzwPredictorIndex = j % spp;

                                        buf1[j] += (byte)lzwPredictor[lzwPredictorIndex];
                                        lzwPredictor[lzwPredictorIndex] = buf1[j];

                                        // lzwAmount carries over between chunks, so a row split
                                        // across two reads still resets at its true end.
                                        lzwAmount++;
                                        lzwAmount %= columns * spp;
                                        if (lzwAmount == 0)
                                        {
                                            lzwPredictor[0] = lzwPredictor[1] = lzwPredictor[2] = lzwPredictor[3] = 0;      //  reset predictor buffer
                                            lzwAmount = 0;
                                            lzwPredictorIndex = 0;
                                            lzwPredictorX = 0;      //  reset x offset
                                        }
                                    }
                                }

                                // The RGBA→RGB split runs after the predictor, because the
                                // differences are defined over all spp samples, including the
                                // extra one.
                                if (this._rebuildAssembly != null)
                                {
                                    //  generate new tile from RGBA -> RGB
                                    size = 0;
                                    for (int j = 0; j < readCount1; j += 4)
                                    {
                                        tmp2[size++] = buf1[j];
                                        if (j + 1 < readCount1)
                                        {
                                            tmp2[size++] = buf1[j + 1];
                                        }
                                        if (j + 2 < readCount1)
                                        {
                                            tmp2[size++] = buf1[j + 2];
                                        }
                                    }
                                    buffer.Position = 0;
                                    trimmedImage.SelectLine(tmp2, 0, size);
                                    info.ClearStub.Deploy(data, 0, (int)buffer.Position, info.RemoveProject);
                                }
                                else
                                {
                                    buffer.Position = 0;
                                    trimmedImage.SelectLine(buf1, 0, (int)readCount1);
                                    info.ClearStub.Deploy(data, 0, (int)buffer.Position, info.RemoveProject);
                                }

                                readCount = tileStream.Read(tmp, 0, tmp.Length);
                            }
                        }

                        buffer.Position = 0;
                        trimmedImage.BatchBuildDrive();

                        trimmedImage.UnregisterStub();
                        info.ClearStub.Deploy(data, 0, (int)buffer.Position, info.RemoveProject);
                        info.ClearStub.ClearPlugin(info.RemoveProject);
                        break;

                    case TiffCompression.CCITT1D:
                    case TiffCompression.Group3Fax:
                    case TiffCompression.Group4Fax:
                        // Same K and BlackIs1 rules as ShowContext, written as one nested
                        // conditional.
                        decodeParams = new PdfCosDictionary();
                        decodeParams[PdfNames.Columns] = new PdfCosNumber(this.ShowPlugin);
                        k = (this._compression == TiffCompression.CCITT1D) ? 1 : (this._compression == TiffCompression.Group3Fax) ? 0 : -1;

                        decodeParams[PdfNames.K] = new PdfCosNumber(k);
                        if (this._photometricInterpretation == DirectoryContext.versionID)
                        {
                            decodeParams[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                        }
                        else
                        {
                            decodeParams[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                        }

                        // rowsPerStrip and stripByteCount use the same entries and defaults (0 and
                        // 1) as ShowContext's fax branch.
                        int rowsPerStrip = 0;
                        int stripByteCount = 1;

                        if (this._batchBuildDrive.ContainsKey(PageEditor.activeNode))
                        {
                            rowsPerStrip = (int)this._batchBuildDrive[PageEditor.activeNode].ExtractResource;
                        }

                        if (this._batchBuildDrive.ContainsKey(PageEditor.addressInitialized))
                        {
                            stripByteCount = (int)this._batchBuildDrive[PageEditor.addressInitialized].ExtractResource;
                        }

                        interleaved_data = new PdfBlockStream();
                        if (this._compression == TiffCompression.Group4Fax || this._compression == TiffCompression.CCITT1D)
                        {
                            // unformattedRowsPerStrip counts the rows not yet placed, starting at
                            // the image height. Each strip gets the smaller of that and
                            // rowsPerStrip. Example: height 100 and 40 rows per strip give strips
                            // of 40, 40 and 20. When rowsPerStrip is 0, every strip is given the
                            // full height.
                            int unformattedRowsPerStrip = this.CleanServer;
                            int formattedRowsPerStrip = this.CleanServer;

                            for (int i = 0; i < this._firstOptions.Length; i++)
                            {
                                if (!FitsInStream(image, this._firstOptions[i], this._userDataAvailable[i]))
                                {
                                    // A strip outside the stream ends the loop, and the strips
                                    // gathered so far are still encoded.
                                    break;
                                }

                                long pos = image.Seek((long)this._firstOptions[i], SeekOrigin.Begin);
                                byte[] buf = new byte[(int)this._userDataAvailable[i]];
                                int bytesRead = image.Read(buf, 0, buf.Length);

                                // Each strip is passed alone, so here BuilderLayout handles one
                                // strip per call, unlike ShowContext, which passes all strips at
                                // once.
                                List<byte[]> toFix = new List<byte[]>();
                                toFix.Add(buf);

                                if (rowsPerStrip != 0)      //  0 means multiple tiles...
                                {
                                    formattedRowsPerStrip = Math.Min(unformattedRowsPerStrip, rowsPerStrip);
                                }

                                BuilderLayout ccittFixer = new BuilderLayout(this._compression, this.ShowPlugin, formattedRowsPerStrip, rowsPerStrip, toFix, stripByteCount);

                                ccittData = ccittFixer.CheckEditor();
                                ccittData.WriteTo(interleaved_data);

                                unformattedRowsPerStrip -= rowsPerStrip;
                            }
                        }
                        else
                        {
                            if (rowsPerStrip != 0)      //  0 means multiple tiles...
                            {
                                decodeParams[PdfNames.Rows] = new PdfCosNumber(rowsPerStrip);
                            }

                            // Group3Fax strips are translated straight from the image stream
                            // through DeviceTable, one per entry in UnregisterStub.
                            DatabaseProvider ccittTranslator = new DatabaseProvider(decodeParams);
                            for (int i = 0; i < this._unregisterStub.Count; i++)
                            {
                                long pos = image.Seek((long)this._firstOptions[i], SeekOrigin.Begin);
                                DeviceTable stream = new DeviceTable(image, (uint)this._userDataAvailable[i]);


                                ccittData = new PdfBlockStream();
                                bool isTranslatedToBlackIs1 = ccittTranslator.ResolveTemplate(stream, ccittData);
                                ccittData.WriteTo(interleaved_data);

                                ccittTranslator.CheckEditor();
                            }

                            decodeParams[PdfNames.Rows] = null;
                        }


                        // Encoding reads from the start of the collected strips.
                        interleaved_data.Position = 0;
                        CcittEncoder ccittEncoder = new CcittEncoder(this.ShowPlugin, this.CleanServer, interleaved_data, false);      //  use 1 bit faxencoding
                        interleaved_data = (PdfBlockStream)ccittEncoder.Encode();

                        // Unlike the other compressions, the whole encoded image is built in
                        // memory, passed once through info.ClearStub.DisconnectBookmark with the
                        // data start, and written to info.RemoveProject in one piece.
                        interleaved_data = (PdfBlockStream)info.ClearStub.DisconnectBookmark(interleaved_data, (int)imageDataStart, 0);

                        interleaved_data.WriteTo(info.RemoveProject);
                        break;

                    case TiffCompression.JPEG:
                    case TiffCompression.JPEG2:
                        break;
                }
            }
        }

        /// <summary>
        /// Callback for the deferred SMask. It writes only the extra channel, the fourth byte of
        /// every four, using the same strip reading and forwarding steps as CheckIcon. CloneProcess
        /// runs only when no offsets exist yet, so offsets left by CheckIcon are reused. Fax and
        /// JPEG compressions write nothing.
        /// </summary>
        void AddTextFile(Stream image, GroupSet info, long imageDataStart)
        {
            if (this._firstOptions == null)
            {
                this.CloneProcess();
            }

            if (this._firstOptions != null)
            {
                byte[] tmp = new byte[1048576];
                byte[] tmp2 = new byte[1048576];
                int size = 0;
                // The resolver's output for one chunk is read back from this 90000-byte array by
                // position, so it has to fit here.
                byte[] data = new byte[90000];

                MemoryStream buffer = new MemoryStream(data);
                AssemblyResolver trimmedImage = new AssemblyResolver(buffer, IconEditor.versionID, SolutionList.childContainer);

                int readCount = 0;
                byte[] buf1;
                long readCount1;

                PdfMemoryStream deflatedStream;
                AssemblyResolver trimmedImage1;

                MemoryStream lzwStream;
                PdfMemoryStream lzwFilteredStream;
                MivaFen.Core.Filters.LzwFilter lzwDecoder;
                int[] lzwPredictor;
                int lzwPredictorIndex;
                int lzwPredictorX;
                int lzwAmount;
                int spp;
                switch (this._compression)
                {
                    case TiffCompression.Uncompressed:

                        info.ClearStub.CloneProcess((int)imageDataStart, 0);
                        for (long i = 0; i < this._firstOptions.Length; i++)
                        {
                            image.Seek((long)this._firstOptions[i], SeekOrigin.Begin);
                            DeviceTable tileStream = new DeviceTable(image, this._userDataAvailable[i]);

                            readCount = tileStream.Read(tmp, 0, tmp.Length);
                            while (readCount > 0)
                            {
                                //  extract alpha channel from RGBA
                                size = 0;
                                // Takes byte 3 of each group of four. Example: readCount 8 gives
                                // size 2, bytes 3 and 7.
                                for (int j = 0; j < readCount; j += 4)
                                {
                                    tmp2[size++] = tmp[j + 3];
                                }
                                buffer.Position = 0;
                                trimmedImage.SelectLine(tmp2, 0, size);
                                info.ClearStub.Deploy(data, 0, (int)buffer.Position, info.RemoveProject);
                                readCount = tileStream.Read(tmp, 0, tmp.Length);
                            }
                        }

                        // Flushes trimmedImage and forwards the remainder before ClearPlugin, the
                        // same as in CheckIcon.
                        buffer.Position = 0;
                        trimmedImage.BatchBuildDrive();

                        trimmedImage.UnregisterStub();
                        info.ClearStub.Deploy(data, 0, (int)buffer.Position, info.RemoveProject);
                        info.ClearStub.ClearPlugin(info.RemoveProject);
                        break;
                    case TiffCompression.AdobeDeflate:
                    case TiffCompression.Zip:
                        buf1 = null;
                        readCount1 = 0;
                        deflatedStream = new PdfMemoryStream(8 * 1024 * 1024);
                        trimmedImage1 = new AssemblyResolver(deflatedStream, IconEditor.lastData, SolutionList.childContainer);

                        info.ClearStub.CloneProcess((int)imageDataStart, 0);
                        for (long i = 0; i < this._firstOptions.Length; i++)
                        {
                            image.Seek((long)this._firstOptions[i], SeekOrigin.Begin);
                            DeviceTable tileStream = new DeviceTable(image, this._userDataAvailable[i]);
                            readCount = tileStream.Read(tmp, 0, tmp.Length);
                            while (readCount > 0)
                            {
                                deflatedStream.Position = 0;
                                trimmedImage1.SelectLine(tmp, 0, readCount);
                                buf1 = deflatedStream.Buffer;
                                readCount1 = deflatedStream.Position;

                                //  extract alpha channel from RGBA
                                size = 0;
                                for (int j = 0; j < readCount1; j += 4)
                                {
                                    // Only complete four-byte groups contribute; a trailing
                                    // partial group is skipped.
                                    if (j + 3 < (int)readCount1)
                                    {
                                        tmp2[size++] = buf1[j + 3];
                                    }
                                }
                                buffer.Position = 0;
                                int outBytes = trimmedImage.SelectLine(tmp2, 0, size);
                                info.ClearStub.Deploy(data, 0, (int)buffer.Position, info.RemoveProject);

                                readCount = tileStream.Read(tmp, 0, tmp.Length);
                            }

                            // Each strip's first stage is flushed and its last bytes are split the
                            // same way, so no alpha from one strip leaks into the next.
                            deflatedStream.Position = 0;
                            trimmedImage1.BatchBuildDrive();

                            trimmedImage1.UnregisterStub();
                            buf1 = deflatedStream.Buffer;
                            readCount1 = deflatedStream.Position;

                            if (readCount1 > 0)
                            {
                                //  extract alpha channel from RGBA
                                size = 0;
                                for (int j = 0; j < readCount1; j += 4)
                                {
                                    if (j + 3 < (int)readCount1)
                                    {
                                        tmp2[size++] = buf1[j + 3];
                                    }
                                }
                                buffer.Position = 0;
                                int outBytes = trimmedImage.SelectLine(tmp2, 0, size);
                                info.ClearStub.Deploy(data, 0, (int)buffer.Position, info.RemoveProject);
                            }
                        }

                        buffer.Position = 0;
                        trimmedImage.BatchBuildDrive();

                        trimmedImage.UnregisterStub();
                        info.ClearStub.Deploy(data, 0, (int)buffer.Position, info.RemoveProject);
                        info.ClearStub.ClearPlugin(info.RemoveProject);
                        break;
                    case TiffCompression.LZW:
                        lzwStream = new MemoryStream(tmp);
                        lzwFilteredStream = new PdfMemoryStream(8 * 1024 * 1024);
                        lzwDecoder = new LzwFilter(null, true);
                        lzwPredictor = new int[4] { 0, 0, 0, 0 };
                        lzwPredictorIndex = 0;
                        lzwPredictorX = 0;
                        lzwAmount = 0;
                        // spp here is 3, or 4 with an extra channel, whatever the photometric
                        // value, so the predictor row is width × spp bytes.
                        spp = 3;
                        if (this._rebuildAssembly != null)
                        {
                            spp = 4;
                        }
                        int columns = this.ShowPlugin;
                        info.ClearStub.CloneProcess((int)imageDataStart, 0);
                        for (long i = 0; i < this._firstOptions.Length; i++)
                        {
                            lzwPredictor[0] = lzwPredictor[1] = lzwPredictor[2] = lzwPredictor[3] = 0;      //  reset predictor buffer
                            lzwPredictorIndex = 0;
                            lzwPredictorX = 0;      //  reset x offset

                            lzwDecoder.RemoveProject(null, true);      //  reset lzw decoder

                            lzwDecoder.BeginDecode();
                            image.Seek((long)this._firstOptions[i], SeekOrigin.Begin);
                            DeviceTable tileStream = new DeviceTable(image, this._userDataAvailable[i]);

                            readCount = tileStream.Read(tmp, 0, tmp.Length);
                            while (readCount > 0)
                            {
                                lzwStream.Position = 0;
                                lzwFilteredStream.Position = 0;
                                lzwDecoder.Decode(lzwStream, lzwFilteredStream);

                                buf1 = lzwFilteredStream.Buffer;
                                readCount1 = lzwFilteredStream.Position;

                                // The same summing as in CheckIcon must run before the alpha byte
                                // is taken, since the stored bytes are differences.
                                if (this._fillOrder == 2)
                                {
                                    for (int j = 0; j < readCount1; j++)
                                    {
                                        lzwPredictorIndex = j % spp;

                                        buf1[j] += (byte)lzwPredictor[lzwPredictorIndex];
                                        lzwPredictor[lzwPredictorIndex] = buf1[j];

                                        lzwAmount++;
                                        lzwAmount %= columns * spp;
                                        if (lzwAmount == 0)
                                        {
                                            lzwPredictor[0] = lzwPredictor[1] = lzwPredictor[2] = lzwPredictor[3] = 0;      //  reset predictor buffer
                                            lzwAmount = 0;
                                            lzwPredictorIndex = 0;
                                            lzwPredictorX = 0;      //  reset x offset
                                        }

                                    }
                                }

                                //  extract alpha channel from RGBA
                                size = 0;
                                for (int j = 0; j < readCount1; j += 4)
                                {
                                    if (j + 3 < (int)readCount1)
                                    {
                                        tmp2[size++] = buf1[j + 3];
                                    }
                                }
                                buffer.Position = 0;
                                trimmedImage.SelectLine(tmp2, 0, size);
                                info.ClearStub.Deploy(data, 0, (int)buffer.Position, info.RemoveProject);

                                readCount = tileStream.Read(tmp, 0, tmp.Length);
                            }
                        }

                        buffer.Position = 0;
                        trimmedImage.BatchBuildDrive();

                        trimmedImage.UnregisterStub();
                        info.ClearStub.Deploy(data, 0, (int)buffer.Position, info.RemoveProject);
                        info.ClearStub.ClearPlugin(info.RemoveProject);
                        break;

                    // No alpha is produced for fax compressions, so this callback writes nothing
                    // for them.
                    case TiffCompression.CCITT1D:
                    case TiffCompression.Group3Fax:
                    case TiffCompression.Group4Fax:
                        break;

                    case TiffCompression.JPEG:
                    case TiffCompression.JPEG2:
                        break;
                }
            }
        }
    }
}
