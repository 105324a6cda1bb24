/*
 * Turns the image entries of a directory, held as TemplateFactory keys mapped to StreamSettings,
 * into a PDF image stream with its dictionary, colour space, filter, decode parameters and an
 * optional SMask. The loader methods read offsets, byte counts, per-sample bit sizes, an
 * extra-sample marker and a palette from the ConditionSet's stream into instance fields.
 * SelectStore reads those fields, so it only sees what was loaded before it is called. In eager
 * mode the segment bytes gathered by ReduceDisk are decoded and re-encoded into the stream at
 * once. In deferred mode a TextFileTable is returned instead, and its handlers, EditCommand for
 * the colour data and AddBookmark for the mask, later read the segments straight from a source
 * stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Holds the parsed entries and the intermediate results for one image; the lists only ever
    /// grow, so each image needs a new instance.
    /// </summary>
    internal class OptionsHelper
    {
        /// <summary>
        /// Set from the constructor's second argument. When true, UncheckDirectory builds
        /// TextFileTable streams whose data is written later by EditCommand and AddBookmark instead
        /// of filling the streams now.
        /// </summary>
        private bool handlerHeader;
        /// <summary>
        /// Compression chosen by SelectStore, defaulting to Uncompressed; EditCommand and
        /// AddBookmark switch on it when they run later.
        /// </summary>
        private TiffCompression timerID;
        /// <summary>
        /// Colour model taken from the TemplateFactory.outputInstance entry; it selects the
        /// ColorSpace and, in the LZW paths, the number of bytes per pixel.
        /// </summary>
        private EditorStack uriMap;
        /// <summary>
        /// Value of the TemplateFactory.childMessage entry, 1 when absent; a value of 2 turns on
        /// the byte-wise running-sum decoding in the LZW paths.
        /// </summary>
        private int reasonHeader;
        /// <summary>
        /// Source whose CheckBuilder stream holds the arrays and segment bytes; ConnectPath and
        /// AttachEmulator read the next array element from it.
        /// </summary>
        private ConditionSet messageToken;
        /// <summary>
        /// Entries keyed by TemplateFactory. Callers fill this map through EditToolbar before any
        /// loader runs, and every getter and loader tests a key before reading it.
        /// </summary>
        private Dictionary<TemplateFactory, StreamSettings> firstVersion;
        /// <summary>
        /// Segment offsets filled by ToggleSelection and read by ReduceDisk and the deferred
        /// handlers. It is null when loading failed or the two arrays differ in length.
        /// </summary>
        private uint[] outputInstance;
        /// <summary>
        /// Segment byte counts, index-aligned with outputInstance.
        /// </summary>
        private uint[] variableInstance;
        /// <summary>
        /// Raw bytes of each image segment in order, filled by ReduceDisk and consumed by
        /// UncheckDirectory in eager mode.
        /// </summary>
        private List<byte[]> currentLine;
        /// <summary>
        /// Byte ranges read by ChangeEditor from the lastKeywords and syncObjectMap offset and
        /// length pairs.
        /// </summary>
        private List<byte[]> rootLog;
        /// <summary>
        /// Palette built by ResolveSolution as interleaved 8-bit RGB triples; when set, it becomes
        /// the Indexed lookup table.
        /// </summary>
        private byte[] lastOutput;
        /// <summary>
        /// Bit count per sample from UnregisterTreeNode. Element 0 goes to BitsPerComponent, and
        /// the array length is the Colors value used for the LZW predictor.
        /// </summary>
        private uint[] rootUserData;
        /// <summary>
        /// Filled by SelectFunction; any non-null value makes the code treat each pixel as carrying
        /// a trailing extra byte that is split off into the SMask.
        /// </summary>
        private uint[] urlList;

        /// <summary>
        /// The ConditionSet argument becomes messageToken and the bool becomes the deferred-mode
        /// flag; the parameter names are swapped relative to the fields they set.
        /// </summary>
        internal OptionsHelper(ConditionSet handlerHeader, bool timerID)
        {
            messageToken = handlerHeader;
            this.handlerHeader = timerID;
            firstVersion = new Dictionary<TemplateFactory, StreamSettings>();
            currentLine = new List<byte[]>();
            rootLog = new List<byte[]>();
        }

        /// <summary>
        /// Live map, not a copy, so entries added by the caller are seen by every later call.
        /// </summary>
        internal Dictionary<TemplateFactory, StreamSettings> EditToolbar
        {
            get => firstVersion;
        }

        /// <summary>
        /// Segment byte arrays collected by ReduceDisk.
        /// </summary>
        internal List<byte[]> DeletePath
        {
            get => currentLine;
        }

        /// <summary>
        /// Byte ranges collected by ChangeEditor.
        /// </summary>
        internal List<byte[]> OpenDevice
        {
            get => rootLog;
        }

        internal byte[] OpenToolbar
        {
            get => lastOutput;
            set => lastOutput = value;
        }

        internal uint[] SaveQueue
        {
            get => rootUserData;
            set => rootUserData = value;
        }

        internal uint[] ToggleAspect
        {
            get => urlList;
            set => urlList = value;
        }

        /// <summary>
        /// Value of the uriMap entry, or -1 when absent. UncheckDirectory writes it as Width, and
        /// it sets row lengths in DisconnectNetwork and in the predictor reset.
        /// </summary>
        internal int HideDialog
        {
            get
            {
                int num = -1;
                if (firstVersion.ContainsKey(TemplateFactory.uriMap))
                {
                    num = (int)firstVersion[TemplateFactory.uriMap].CheckBuilder;
                }

                return num;
            }
        }

        /// <summary>
        /// Value of the reasonHeader entry, or -1 when absent; UncheckDirectory writes it as Height
        /// and it bounds the rows handed to CcittEncoder.
        /// </summary>
        internal int CopyDevice
        {
            get
            {
                int num = -1;
                if (firstVersion.ContainsKey(TemplateFactory.reasonHeader))
                {
                    num = (int)firstVersion[TemplateFactory.reasonHeader].CheckBuilder;
                }

                return num;
            }
        }

        /// <summary>
        /// Reads CloseConnection rather than CheckBuilder and returns 0 when the key is missing.
        /// The cast to int drops any fraction before the value is widened to double.
        /// </summary>
        internal double ToggleQueue
        {
            get
            {
                double num = 0;
                if (firstVersion.ContainsKey(TemplateFactory.childLock))
                {
                    num = (int)firstVersion[TemplateFactory.childLock].CloseConnection;
                }

                return num;
            }
        }

        internal double CloneDevice
        {
            get
            {
                double num = 0;
                if (firstVersion.ContainsKey(TemplateFactory.windowHandle))
                {
                    num = (int)firstVersion[TemplateFactory.windowHandle].CloseConnection;
                }

                return num;
            }
        }

        /// <summary>
        /// Same lookup pattern as HideDialog: -1 marks a missing entry.
        /// </summary>
        internal int BuildPartition
        {
            get
            {
                int num = -1;
                if (firstVersion.ContainsKey(TemplateFactory.nodeHeader))
                {
                    num = (int)firstVersion[TemplateFactory.nodeHeader].CheckBuilder;
                }

                return num;
            }
        }

        internal int EnableContext
        {
            get
            {
                int num = -1;
                if (firstVersion.ContainsKey(TemplateFactory.childColor))
                {
                    num = (int)firstVersion[TemplateFactory.childColor].CheckBuilder;
                }

                return num;
            }
        }

        /// <summary>
        /// Picks one loader. Both lastKeywords and syncObjectMap present selects ChangeEditor.
        /// Otherwise both rootGenerator and logCollection present selects ReduceDisk. Having only
        /// one key of a pair never triggers that pair's loader, and having neither pair does
        /// nothing.
        /// </summary>
        internal void BatchBuildXmlFile()
        {
            if (firstVersion.ContainsKey(TemplateFactory.lastKeywords))
            {
                if (firstVersion.ContainsKey(TemplateFactory.syncObjectMap))
                {
                    ChangeEditor();
                    return;
                }
            }

            if (firstVersion.ContainsKey(TemplateFactory.rootGenerator) && firstVersion.ContainsKey(TemplateFactory.logCollection))
            {
                ReduceDisk();
                return;
            }
        }

        /// <summary>
        /// Pairs the offsets from the lastKeywords entry with the lengths from the syncObjectMap
        /// entry and appends each referenced byte range to rootLog. Any check that fails ends the
        /// method early, keeping the ranges already added.
        /// </summary>
        internal void ChangeEditor()
        {
            if (firstVersion.ContainsKey(TemplateFactory.lastKeywords) && firstVersion.ContainsKey(TemplateFactory.syncObjectMap))
            {
                StreamSettings builder1Options = firstVersion[TemplateFactory.lastKeywords];
                // A count of 1 means CheckBuilder is the value itself. Otherwise CheckBuilder is
                // an offset to an array, and the check requires at least 2 bytes per element
                // there. With a count of 5 at offset 100, the stream must be at least 110 bytes
                // long.
                if (builder1Options.SelectAssistant != 1 && !FitsInStream(messageToken.CheckBuilder, builder1Options.CheckBuilder, 2L * builder1Options.SelectAssistant))
                {
                    return;
                }
                // A count of 0 yields an empty array, so the copy loop below adds nothing.
                uint[] numArray1 = new uint[builder1Options.SelectAssistant];
                if (numArray1.Length == 1)
                {
                    numArray1[0] = builder1Options.CheckBuilder;
                }
                else
                {
                    // The array elements follow one another, so each ConnectPath or AttachEmulator
                    // call continues from where the last one stopped; SelectActivator equal to
                    // SolutionSet.uriMap picks ConnectPath.
                    messageToken.CheckBuilder.Seek(builder1Options.CheckBuilder, SeekOrigin.Begin);
                    for (int index = 0; index < numArray1.Length; ++index)
                    {
                        if (builder1Options.SelectActivator == SolutionSet.uriMap)
                        {
                            numArray1[index] = messageToken.ConnectPath();
                        }
                        else
                        {
                            numArray1[index] = messageToken.AttachEmulator();
                        }
                    }
                }

                // Lengths are read exactly like the offsets above, from the syncObjectMap entry.
                StreamSettings builder2Options = firstVersion[TemplateFactory.syncObjectMap];
                if (builder2Options.SelectAssistant != 1 && !FitsInStream(messageToken.CheckBuilder, builder2Options.CheckBuilder, 2L * builder2Options.SelectAssistant))
                {
                    return;
                }
                uint[] numArray2 = new uint[builder2Options.SelectAssistant];
                if (numArray2.Length == 1)
                {
                    numArray2[0] = builder2Options.CheckBuilder;
                }
                else
                {
                    messageToken.CheckBuilder.Seek(builder2Options.CheckBuilder, SeekOrigin.Begin);
                    for (int index = 0; index < numArray2.Length; ++index)
                    {
                        if (builder2Options.SelectActivator == SolutionSet.uriMap)
                        {
                            numArray2[index] = messageToken.ConnectPath();
                        }
                        else
                        {
                            numArray2[index] = messageToken.AttachEmulator();
                        }
                    }
                }

                // Offsets and lengths are matched by index, so arrays of different sizes are
                // rejected before any bytes are read.
                if (numArray2.Length != numArray1.Length)
                {
                    return;
                }

                // Each range is checked against the stream length before it is allocated, so a bad
                // length cannot cause a huge allocation or a read past the end.
                for (int index = 0; index < numArray1.Length; ++index)
                {
                    if (!FitsInStream(messageToken.CheckBuilder, numArray1[index], numArray2[index]))
                    {
                        return;
                    }
                    // A short read ends the method, so rootLog holds only complete ranges.
                    byte[] numArray3 = new byte[numArray2[index]];
                    messageToken.CheckBuilder.Seek(numArray1[index], SeekOrigin.Begin);
                    if (messageToken.CheckBuilder.Read(numArray3, 0, numArray3.Length) != numArray3.Length)
                    {
                        return;
                    }
                    rootLog.Add(numArray3);
                }
            }
        }

        /// <summary>
        /// Loads segment offsets from rootGenerator into outputInstance and byte counts from
        /// logCollection into variableInstance. Callers test outputInstance for null to learn
        /// whether loading succeeded.
        /// </summary>
        private void ToggleSelection()
        {
            if (firstVersion.ContainsKey(TemplateFactory.rootGenerator) && firstVersion.ContainsKey(TemplateFactory.logCollection))
            {
                StreamSettings builder1Options = firstVersion[TemplateFactory.rootGenerator];
                // Same bounds check as in ChangeEditor: an out-of-range offset array clears
                // outputInstance so that callers skip the segments.
                if (builder1Options.SelectAssistant != 1 && !FitsInStream(messageToken.CheckBuilder, builder1Options.CheckBuilder, 2L * builder1Options.SelectAssistant))
                {
                    outputInstance = null;
                    return;
                }
                // For a single segment the offset is stored inline in CheckBuilder and no stream
                // read is needed.
                outputInstance = new uint[builder1Options.SelectAssistant];
                if (outputInstance.Length == 1)
                {
                    outputInstance[0] = builder1Options.CheckBuilder;
                }
                else
                {
                    messageToken.CheckBuilder.Seek(builder1Options.CheckBuilder, SeekOrigin.Begin);
                    for (int index = 0; index < outputInstance.Length; ++index)
                    {
                        if (builder1Options.SelectActivator == SolutionSet.uriMap)
                        {
                            outputInstance[index] = messageToken.ConnectPath();
                        }
                        else
                        {
                            outputInstance[index] = messageToken.AttachEmulator();
                        }
                    }
                }

                // Lengths come from the logCollection entry, in the same format as the offsets.
                StreamSettings builder2Options = firstVersion[TemplateFactory.logCollection];
                if (builder2Options.SelectAssistant != 1 && !FitsInStream(messageToken.CheckBuilder, builder2Options.CheckBuilder, 2L * builder2Options.SelectAssistant))
                {
                    outputInstance = null;
                    return;
                }
                // A failure in the length check above returns before this line, leaving
                // variableInstance from any earlier call, but outputInstance is already null so
                // nothing reads it.
                variableInstance = new uint[builder2Options.SelectAssistant];
                if (variableInstance.Length == 1)
                {
                    variableInstance[0] = builder2Options.CheckBuilder;
                }
                else
                {
                    long num = messageToken.CheckBuilder.Seek(builder2Options.CheckBuilder, SeekOrigin.Begin);
                    for (int index = 0; index < variableInstance.Length; ++index)
                    {
                        if (builder2Options.SelectActivator == SolutionSet.uriMap)
                        {
                            variableInstance[index] = messageToken.ConnectPath();
                        }
                        else
                        {
                            variableInstance[index] = messageToken.AttachEmulator();
                        }
                    }
                }

                // Equal lengths keep both arrays; on a mismatch outputInstance is cleared so that
                // index-aligned loops never run.
                if (variableInstance.Length == outputInstance.Length)
                {
                    return;
                }

                outputInstance = null;
            }
        }

        /// <summary>
        /// Eager loader: copies every segment into currentLine. It stops at the first segment that
        /// lies outside the stream or reads short, keeping the segments already added.
        /// </summary>
        private void ReduceDisk()
        {
            // Recomputes the offset and length arrays from the entries on each call.
            ToggleSelection();
            if (outputInstance == null)
            {
                return;
            }

            for (int index = 0; index < outputInstance.Length; ++index)
            {
                if (!FitsInStream(messageToken.CheckBuilder, outputInstance[index], variableInstance[index]))
                {
                    return;
                }
                byte[] numArray = new byte[variableInstance[index]];
                long num = messageToken.CheckBuilder.Seek(outputInstance[index], SeekOrigin.Begin);
                if (messageToken.CheckBuilder.Read(numArray, 0, numArray.Length) != numArray.Length)
                {
                    return;
                }

                // For 16-bit samples, when messageToken is a TeltanexTree, the two bytes of each
                // sample are exchanged. Bytes 12 34 56 78 become 34 12 78 56. An odd trailing byte
                // is left in place.
                if (rootUserData != null && rootUserData[0] == 16U && messageToken is TeltanexTree)
                {
                    int length = numArray.Length / 2;
                    for (int i = 0; i < length; i++)
                    {
                        byte tmp = numArray[i * 2];
                        numArray[i * 2] = numArray[i * 2 + 1];
                        numArray[i * 2 + 1] = tmp;
                    }
                }

                currentLine.Add(numArray);
            }
        }

        /// <summary>
        /// True when the range from offset to offset plus length lies inside the stream.
        /// Subtracting from Length instead of adding to offset avoids overflow. With Length 100:
        /// offset 90 and length 10 passes, offset 90 and length 11 fails, and a negative value
        /// fails.
        /// </summary>
        private static bool FitsInStream(Stream stream, long offset, long length)
        {
            return offset >= 0L && length >= 0L && offset <= stream.Length && length <= stream.Length - offset;
        }

        /// <summary>
        /// Builds an 8-bit RGB palette from a stored table of three consecutive planes, all reds,
        /// then all greens, then all blues. Each plane holds SelectAssistant/3 big-endian 16-bit
        /// values, and the planes are interleaved into triples in lastOutput.
        /// </summary>
        internal void ResolveSolution()
        {
            if (firstVersion.ContainsKey(TemplateFactory.propStoreLength))
            {
                StreamSettings builderOptions = firstVersion[TemplateFactory.propStoreLength];
                // lastOutput is sized to the full count while only count/3 triples are filled. A
                // count of 768 gives 256 triples, and any remainder bytes stay zero.
                lastOutput = new byte[builderOptions.SelectAssistant];
                int num1 = builderOptions.SelectAssistant / 3;
                messageToken.CheckBuilder.Seek(builderOptions.CheckBuilder, SeekOrigin.Begin);
                byte[] buffer = new byte[2];
                for (int index = 0; index < num1; ++index)
                {
                    int num2 = messageToken.CheckBuilder.Read(buffer, 0, buffer.Length);
                    // Big-endian: bytes 0x12 0x34 give 0x1234.
                    int num3 = (256 * buffer[0]) + (int) buffer[1];
                    // Values up to 255 are kept as they are; larger ones are scaled from the
                    // 0..65535 range and rounded. 65535 gives 255.5, stored as 255. 32768 gives
                    // about 128.0, stored as 128. 300 gives about 1.67, stored as 1.
                    lastOutput[3 * index] = num3 > (int) byte.MaxValue ? (byte) (((double) byte.MaxValue * num3 / ushort.MaxValue) + 0.5) : (byte) num3;
                }
                for (int index = 0; index < num1; ++index)
                {
                    int num2 = messageToken.CheckBuilder.Read(buffer, 0, buffer.Length);
                    int num3 = (256 * buffer[0]) + (int) buffer[1];
                    lastOutput[(3 * index) + 1] = num3 > (int) byte.MaxValue ? (byte) (((double) byte.MaxValue * num3 / ushort.MaxValue) + 0.5) : (byte) num3;
                }
                for (int index = 0; index < num1; ++index)
                {
                    messageToken.CheckBuilder.Read(buffer, 0, buffer.Length);
                    int num2 = (256 * buffer[0]) + (int) buffer[1];
                    lastOutput[(3 * index) + 2] = num2 > (int) byte.MaxValue ? (byte) (((double) byte.MaxValue * num2 / ushort.MaxValue) + 0.5) : (byte) num2;
                }
            }
        }

        /// <summary>
        /// Loads the per-sample bit counts into rootUserData. A count of 1 stores the value inline;
        /// otherwise the values are read from the array at CheckBuilder, with SolutionSet.timerID
        /// elements read by AttachEmulator and all others by ConnectPath.
        /// </summary>
        internal void UnregisterTreeNode()
        {
            if (firstVersion.ContainsKey(TemplateFactory.messageToken))
            {
                StreamSettings builderOptions = firstVersion[TemplateFactory.messageToken];
                if (builderOptions.SelectAssistant == 1)
                {
                    rootUserData = new uint[1];
                    rootUserData[0] = builderOptions.CheckBuilder;
                }
                else
                {
                    // Unlike the segment loaders, this read has no FitsInStream check before it.
                    messageToken.CheckBuilder.Seek(builderOptions.CheckBuilder, SeekOrigin.Begin);
                    rootUserData = new uint[builderOptions.SelectAssistant];
                    for (int index = 0; index < builderOptions.SelectAssistant; ++index)
                    {
                        if (builderOptions.SelectActivator == SolutionSet.timerID)
                        {
                            rootUserData[index] = messageToken.AttachEmulator();
                        }
                        else
                        {
                            rootUserData[index] = messageToken.ConnectPath();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the TemplateFactory.generatorLength entry into urlList with the same
        /// inline-or-array rule as UnregisterTreeNode. A non-null result switches every writer into
        /// extra-byte mode.
        /// </summary>
        internal void SelectFunction()
        {
            if (firstVersion.ContainsKey(TemplateFactory.generatorLength))
            {
                StreamSettings builderOptions = firstVersion[TemplateFactory.generatorLength];
                if (builderOptions.SelectAssistant == 1)
                {
                    urlList = new uint[1];
                    urlList[0] = builderOptions.CheckBuilder;
                }
                else
                {
                    messageToken.CheckBuilder.Seek(builderOptions.CheckBuilder, SeekOrigin.Begin);
                    urlList = new uint[builderOptions.SelectAssistant];
                    for (int index = 0; index < builderOptions.SelectAssistant; ++index)
                    {
                        if (builderOptions.SelectActivator == SolutionSet.timerID)
                        {
                            urlList[index] = messageToken.AttachEmulator();
                        }
                        else
                        {
                            urlList[index] = messageToken.ConnectPath();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the colour model, compression and the childMessage value into fields, lets
        /// UncheckDirectory build the image dictionary and data, and then sets ColorSpace from the
        /// colour model. The flag is passed on to UncheckDirectory.
        /// </summary>
        internal PdfCosStream SelectStore(bool handlerHeader)
        {
            StreamSettings builderOptions1 = null;
            // This default is replaced at once, since a missing outputInstance entry throws below.
            uriMap = EditorStack.handlerHeader;
            if (!firstVersion.ContainsKey(TemplateFactory.outputInstance))
            {
                // Without the colour-model entry no image stream is produced at all.
                throw new TiffDecodeException(MemoryInfo.BatchBuildMethod(27654));
            }

            builderOptions1 = firstVersion[TemplateFactory.outputInstance];
            uriMap = (EditorStack) builderOptions1.CheckBuilder;
            // A missing compression entry means Uncompressed, and a missing childMessage entry
            // gives 1, so the predictor step stays off.
            timerID = TiffCompression.Uncompressed;
            if (firstVersion.ContainsKey(TemplateFactory.firstVersion))
            {
                StreamSettings builderOptions2 = firstVersion[TemplateFactory.firstVersion];
                timerID = (TiffCompression) builderOptions2.CheckBuilder;
            }
            reasonHeader = 1;
            if (firstVersion.ContainsKey(TemplateFactory.childMessage))
            {
                StreamSettings builderOptions2 = firstVersion[TemplateFactory.childMessage];
                reasonHeader = (int)builderOptions2.CheckBuilder;
            }
            // The fields set above are passed explicitly and also stay stored for the deferred
            // handlers, which read the same values later.
            PdfCosStream cosStream = UncheckDirectory(timerID, reasonHeader, uriMap, handlerHeader);
            switch (uriMap)
            {
                case EditorStack.handlerHeader:
                case EditorStack.timerID:
                    cosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case EditorStack.uriMap:
                    cosStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                // With a palette the colour space is Indexed over DeviceRGB, and the lookup table
                // is an embedded FlateDecode stream. Without a palette the case falls back to
                // DeviceGray.
                case EditorStack.reasonHeader:
                    if (lastOutput != null)
                    {
                        PdfCosStream key = new PdfCosStream();
                        key[PdfNames.Filter] = PdfNames.FlateDecode;
                        key.InternalStream = Filter.SelectAssistant(new MemoryStream(lastOutput));
                        PdfCosArray pdfCosArray = new PdfCosArray();
                        pdfCosArray.Add(PdfNames.Indexed);
                        pdfCosArray.Add(PdfNames.DeviceRGB);
                        // The highest index is the triple count minus one: a 768-byte palette
                        // gives 255.
                        pdfCosArray.Add(new PdfCosNumber(lastOutput.Length / 3 - 1));
                        pdfCosArray.Add(key);
                        cosStream[PdfNames.ColorSpace] = pdfCosArray;
                        break;
                    }
                    cosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case EditorStack.firstVersion:
                    cosStream[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
                    break;
            }
            return cosStream;
        }

        /// <summary>
        /// The parameters shadow the fields: handlerHeader is the compression, timerID is the
        /// childMessage value, uriMap is the colour model and reasonHeader is the flag passed to
        /// TextFileTable. this.handlerHeader is still the deferred-mode switch.
        /// </summary>
        private PdfCosStream UncheckDirectory(TiffCompression handlerHeader, int timerID, EditorStack uriMap, bool reasonHeader)
        {
            PdfCosStream dictionary = null;
            // Eager mode builds a plain stream and fills it below. Deferred mode builds a
            // TextFileTable on the source stream with EditCommand subscribed, so the data is
            // written when that table invokes the handler.
            if (!this.handlerHeader)
            {
                dictionary = new PdfCosStream();
            }
            else
            {
                // With urlList set, TextFileTable is always given false here, while the mask table
                // built further down gets the caller's flag.
                TextFileTable textFileTable = new TextFileTable(messageToken.CheckBuilder, urlList != null ? false : reasonHeader);
                textFileTable.currentLine += new DialogOptions(EditCommand);
                dictionary = textFileTable;
            }
            dictionary[PdfNames.Subtype] = PdfNames.Image;
            dictionary[PdfNames.Width] = new PdfCosNumber(HideDialog);
            dictionary[PdfNames.Height] = new PdfCosNumber(CopyDevice);
            // BitsPerComponent comes from the first sample size. When no sizes are loaded only
            // Group3Fax and Group4Fax can go on, with 1 bit; every other compression throws.
            if (rootUserData != null)
            {
                dictionary[PdfNames.BitsPerComponent] = new PdfCosNumber(rootUserData[0]);
            }
            else if (handlerHeader == TiffCompression.Group3Fax || handlerHeader == TiffCompression.Group4Fax)
            {
                dictionary[PdfNames.BitsPerComponent] = new PdfCosNumber(1.0);
            }
            else
            {
                throw new TiffDecodeException(MemoryInfo.BatchBuildMethod(27733));
            }
            // flag1 records whether any extra byte differs from 255; stream1 collects the extra
            // bytes, and stream2 collects the colour bytes.
            bool flag1 = false;
            bool reasonHeader1 = false;
            PdfBlockStream stream1 = null;
            if (urlList != null)
            {
                stream1 = new PdfBlockStream();
            }
            // Each compression case below fills the image data only when this.handlerHeader is
            // false, but sets Filter in both modes.
            PdfBlockStream stream2 = new PdfBlockStream();
            switch (handlerHeader)
            {
                // Segments are concatenated as they are. With urlList set, DisconnectNetwork first
                // strips each pixel's extra byte into stream1.
                case TiffCompression.Uncompressed:
                    dictionary[PdfNames.Filter] = PdfNames.FlateDecode;
                    if (!this.handlerHeader)
                    {
                        if (urlList != null)
                        {
                            for (int index = 0; index < currentLine.Count; ++index)
                            {
                                DisconnectNetwork(new MemoryStream(currentLine[index]), uriMap, (Stream) stream1, out reasonHeader1).WriteTo((Stream) stream2);
                                flag1 |= reasonHeader1;
                            }
                        }
                        else
                        {
                            for (int index = 0; index < currentLine.Count; ++index)
                            {
                                stream2.Write(currentLine[index], 0, currentLine[index].Length);
                            }
                        }
                        // If every extra byte was 255 the mask data is dropped, and the SMask test
                        // further down then adds nothing.
                        if (!flag1 && stream1 != null)
                        {
                            stream1.SetLength(0L);
                        }
                        stream2.Position = 0L;
                        // One-bit images are re-encoded with CcittEncoder in 2D mode (K -1). This
                        // replaces the FlateDecode filter set at the start of this case; every
                        // other depth goes through Filter.SelectAssistant and keeps FlateDecode.
                        if (rootUserData[0] == 1U)
                        {
                            CcittEncoder ccittEncoder = new CcittEncoder(HideDialog, CopyDevice, (Stream) stream2, uriMap == EditorStack.handlerHeader);
                            dictionary.InternalStream = ccittEncoder.Encode();
                            PdfCosDictionary key = new PdfCosDictionary();
                            key[PdfNames.Columns] = new PdfCosNumber(HideDialog);
                            key[PdfNames.K] = new PdfCosNumber(-1.0);
                            key[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                            dictionary[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                            dictionary[PdfNames.DecodeParms] = key;
                            break;
                        }
                        dictionary.InternalStream = Filter.SelectAssistant((Stream) stream2);
                    }
                    break;
                // Each segment passes through Filter.CloseConnection on its own before the
                // optional extra-byte split, and the results are joined in order into stream2.
                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:
                    if (!this.handlerHeader)
                    {
                        for (int index = 0; index < currentLine.Count; ++index)
                        {
                            PdfBlockStream stream3 = Filter.CloseConnection(new MemoryStream(currentLine[index]));
                            if (urlList != null)
                            {
                                stream3 = DisconnectNetwork(stream3, uriMap, (Stream) stream1, out reasonHeader1);
                            }
                            // reasonHeader1 keeps its last value when DisconnectNetwork is not
                            // called, and that value is still false.
                            flag1 |= reasonHeader1;
                            stream3.WriteTo((Stream) stream2);
                        }
                        if (!flag1 && stream1 != null)
                        {
                            stream1.SetLength(0L);
                        }
                        stream2.Position = 0L;
                        dictionary.InternalStream = Filter.SelectAssistant((Stream) stream2);
                    }
                    dictionary[PdfNames.Filter] = PdfNames.FlateDecode;
                    break;
                // Each segment is LZW-decoded on its own. The filter is reset before every segment
                // because the code table restarts per segment.
                case TiffCompression.LZW:
                    dictionary[PdfNames.Filter] = PdfNames.FlateDecode;
                    if (!this.handlerHeader)
                    {
                        // Parameters for undoing horizontal differencing: Colors is the number of
                        // sample sizes, and Columns reuses the Width value already set in the
                        // dictionary.
                        PdfCosDictionary parms = new PdfCosDictionary();
                        parms[PdfNames.Colors] = new PdfCosNumber(rootUserData.Length);
                        parms[PdfNames.BitsPerComponent] = new PdfCosNumber(rootUserData[0]);
                        parms[PdfNames.Columns] = dictionary[PdfNames.Width];
                        parms[PdfNames.Predictor] = new PdfCosNumber(2.0);
                        LzwFilter lzwFilter = new LzwFilter((PdfCosDictionary) null);
                        for (int index = 0; index < currentLine.Count; ++index)
                        {
                            lzwFilter.SelectAssistant((PdfCosDictionary) null, false);
                            PdfBlockStream stream3 = lzwFilter.ShowDockingPane(new MemoryStream(currentLine[index]));
                            // Only a childMessage value of 2 applies the predictor pass; other
                            // values keep the decoded bytes unchanged.
                            if (timerID == 2)
                            {
                                PdfBlockStream destination = new PdfBlockStream();
                                Filter.ReplaceFile(stream3, parms, destination, true);
                                stream3 = destination;
                            }
                            if (urlList != null)
                            {
                                stream3 = DisconnectNetwork(stream3, uriMap, (Stream) stream1, out reasonHeader1);
                            }
                            flag1 |= reasonHeader1;
                            stream3.WriteTo((Stream) stream2);
                        }
                        if (!flag1 && stream1 != null)
                        {
                            stream1.SetLength(0L);
                        }
                        stream2.Position = 0L;
                        if (rootUserData[0] == 1U)
                        {
                            CcittEncoder ccittEncoder = new CcittEncoder(HideDialog, CopyDevice, (Stream) stream2, uriMap == EditorStack.handlerHeader);
                            dictionary.InternalStream = ccittEncoder.Encode();
                            PdfCosDictionary key = new PdfCosDictionary();
                            key[PdfNames.Columns] = new PdfCosNumber(HideDialog);
                            key[PdfNames.K] = new PdfCosNumber(-1.0);
                            key[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                            dictionary[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                            dictionary[PdfNames.DecodeParms] = key;
                            break;
                        }
                        dictionary.InternalStream = Filter.SelectAssistant((Stream) stream2);
                    }
                    break;
                // The three fax schemes share one DecodeParms dictionary. It is first built for
                // decoding the source: K is 0 for Group3Fax, 1 for CCITT1D and -1 for Group4Fax,
                // and BlackIs1 is true only for the EditorStack.handlerHeader colour model.
                case TiffCompression.CCITT1D:
                case TiffCompression.Group3Fax:
                case TiffCompression.Group4Fax:
                    PdfCosDictionary dictionary1 = new PdfCosDictionary();
                    dictionary1[PdfNames.Columns] = new PdfCosNumber(HideDialog);
                    dictionary1[PdfNames.K] = new PdfCosNumber(handlerHeader == TiffCompression.Group3Fax ? 0.0 : (handlerHeader == TiffCompression.CCITT1D ? 1.0 : -1.0));
                    if (uriMap == EditorStack.handlerHeader)
                    {
                        dictionary1[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                    }
                    else
                    {
                        dictionary1[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                    }
                    // In eager mode the source data is decoded and then re-encoded with
                    // CcittEncoder, so the stored stream is always in CcittEncoder's output form.
                    if (!this.handlerHeader)
                    {
                        // Group4Fax and CCITT1D are decoded in a single ConfigInvoker pass over
                        // all segments. The sessionDisposed value (default 0) and the lastOutput
                        // value (default 1) are handed in as they stand.
                        if (handlerHeader == TiffCompression.Group4Fax || handlerHeader == TiffCompression.CCITT1D)
                        {
                            int num1 = 0;
                            int num2 = 1;
                            if (firstVersion.ContainsKey(TemplateFactory.sessionDisposed))
                            {
                                num1 = (int)firstVersion[TemplateFactory.sessionDisposed].CheckBuilder;
                            }
                            if (firstVersion.ContainsKey(TemplateFactory.lastOutput))
                            {
                                num2 = (int)firstVersion[TemplateFactory.lastOutput].CheckBuilder;
                            }
                            ConfigInvoker configInvoker = new ConfigInvoker(handlerHeader, HideDialog, CopyDevice, num1, currentLine, num2);
                            stream2 = configInvoker.BuildRegistry();
                        }
                        else
                        {
                            // For Group3Fax, Rows is added so that TreeNodeInvoker knows each
                            // segment's height while decoding.
                            if (firstVersion.ContainsKey(TemplateFactory.sessionDisposed))
                            {
                                dictionary1[PdfNames.Rows] = new PdfCosNumber(firstVersion[TemplateFactory.sessionDisposed].CheckBuilder);
                            }
                            TreeNodeInvoker treeNodeInvoker = new TreeNodeInvoker(dictionary1);
                            for (int index = 0; index < currentLine.Count; ++index)
                            {
                                PdfBlockStream destination = new PdfBlockStream();
                                treeNodeInvoker.BuildAssembly(new PdfMemoryStream(currentLine[index]), destination);
                                destination.WriteTo((Stream) stream2);
                                // Called after each segment, between segments, before the next
                                // segment is decoded.
                                treeNodeInvoker.BuildRegistry();
                            }
                            // Rows is removed again because the final DecodeParms describes the
                            // re-encoded data, not the source.
                            dictionary1[PdfNames.Rows] = null;
                        }
                        stream2.Position = 0L;
                        CcittEncoder ccittEncoder = new CcittEncoder(HideDialog, CopyDevice, (Stream) stream2, false);
                        dictionary.InternalStream = ccittEncoder.Encode();
                    }
                    dictionary[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                    // K is forced to -1 since both modes store CcittEncoder output; this
                    // overwrites the K chosen above for decoding.
                    dictionary1[PdfNames.K] = new PdfCosNumber(-1.0);
                    dictionary[PdfNames.DecodeParms] = dictionary1;
                    break;
            }
            // A mask is attached when eager mode collected at least one extra byte differing from
            // 255, or when deferred mode runs with urlList set, where the mask data is not yet
            // known.
            if ((stream1 != null && stream1.Length > 0L) || (this.handlerHeader && urlList != null))
            {
                PdfCosStream dictionary2 = null;
                // The deferred mask stream gets AddBookmark as its handler, so its bytes are
                // produced later from the same segments.
                if (this.handlerHeader)
                {
                    TextFileTable textFileTable = new TextFileTable(messageToken.CheckBuilder, reasonHeader);
                    textFileTable.currentLine += new DialogOptions(AddBookmark);
                    dictionary2 = textFileTable;
                }
                else
                {
                    dictionary2 = new PdfCosStream();
                }
                dictionary2[PdfNames.Width] = new PdfCosNumber(HideDialog);
                dictionary2[PdfNames.Height] = new PdfCosNumber(CopyDevice);
                // The mask reuses the image's width, height and first sample size, with one gray
                // channel.
                dictionary2[PdfNames.BitsPerComponent] = new PdfCosNumber(rootUserData[0]);
                dictionary2[PdfNames.Subtype] = PdfNames.Image;
                dictionary2[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                dictionary2[PdfNames.Filter] = PdfNames.FlateDecode;
                if (!this.handlerHeader)
                {
                    dictionary2.InternalStream = Filter.SelectAssistant((Stream) stream1);
                }
                dictionary[PdfNames.SMask] = dictionary2;
            }
            return dictionary;
        }

        /// <summary>
        /// Splits pixel data into colour bytes and extra bytes, working one row of HideDialog
        /// pixels per read. It returns the colour bytes as a new stream, writes the extra bytes to
        /// uriMap when that is not null, and sets reasonHeader when any extra byte is not 255.
        /// </summary>
        private PdfBlockStream DisconnectNetwork(Stream handlerHeader, EditorStack timerID, Stream uriMap, out bool reasonHeader)
        {
            PdfBlockStream stream = new PdfBlockStream();
            int num1 = 0;
            int num2 = 0;
            int num3 = 2;
            int num4 = 1;
            int num5 = 1;
            int hideDialog = HideDialog;
            reasonHeader = false;
            // Defaults are 2 bytes per pixel with 1 colour byte, as for gray with one extra
            // sample. Only the EditorStack.uriMap model changes them.
            if (timerID == EditorStack.uriMap)
            {
                // With four or more sample sizes, the pixel size is the sum of all bits divided by
                // 8, and the colour part is the first three sizes divided by 8. Sizes 8,8,8,8 give
                // 4 and 3. Fewer sizes fall back to 4 and 3.
                if (rootUserData.Length >= 4)
                {
                    num3 = 0;
                    for (int index = 0; index < rootUserData.Length; ++index)
                    {
                        num3 += (int)rootUserData[index];
                    }
                    num3 /= 8;
                    num4 = (int)(rootUserData[0] + rootUserData[1] + rootUserData[2]) / 8;
                    num5 = 1;
                }
                else
                {
                    num3 = 4;
                    num4 = 3;
                    num5 = 1;
                }
            }
            // Row sizes in bytes: a width of 100 with 4-byte pixels and 3 colour bytes gives a
            // 400-byte input row and a 300-byte output row.
            num1 = num3 * hideDialog;
            num2 = num4 * hideDialog;
            byte[] buffer1 = new byte[num1];
            byte[] buffer2 = new byte[num2];
            // Each read is handled as one full row; the loop ends only when Read returns 0.
            while (handlerHeader.Read(buffer1, 0, buffer1.Length) > 0)
            {
                for (int index = 0; index < hideDialog; ++index)
                {
                    // Copies the leading colour bytes of each pixel. R G B A R G B A becomes R G B
                    // R G B.
                    Array.Copy(buffer1, num3 * index, buffer2, num4 * index, num4);
                }
                if (uriMap != null)
                {
                    for (int index1 = 0; index1 < hideDialog; ++index1)
                    {
                        // The extra bytes start right after the colour bytes of each pixel.
                        uriMap.Write(buffer1, (num3 * index1) + num4, num5);
                        for (int index2 = 0; index2 < num5; ++index2)
                        {
                            if (buffer1[(num3 * index1) + num4 + index2] != byte.MaxValue)
                            {
                                reasonHeader = true;
                            }
                        }
                    }
                }
                stream.Write(buffer2, 0, buffer2.Length);
            }
            return stream;
        }

        /// <summary>
        /// Deferred writer for the image data, subscribed in UncheckDirectory. It reads each
        /// segment from the given source stream, decodes it by the compression stored in timerID,
        /// and passes it through a DialogTable whose output goes to timerID.ReplaceFile. The
        /// parameters shadow the fields: handlerHeader is the source, timerID is the
        /// ComponentTable, and uriMap is passed on as an int.
        /// </summary>
        private void EditCommand(Stream handlerHeader, ComponentTable timerID, long uriMap)
        {
            // The segment arrays are loaded again because this runs after SelectStore has
            // returned.
            ToggleSelection();
            if (outputInstance == null)
            {
                return;
            }
            // buffer1 takes raw chunks, buffer2 takes colour bytes with the extra byte removed,
            // and buffer3 is the fixed backing store of output, into which builder writes.
            byte[] buffer1 = new byte[1048576];
            byte[] buffer2 = new byte[1048576];
            byte[] buffer3 = new byte[5242880];
            MemoryStream output = new MemoryStream(buffer3);
            // After each GenerateMenuItem call output.Position is the number of bytes the builder
            // wrote into buffer3, which is why Position is reset to 0 before the call and read
            // after it.
            DialogTable builder = new DialogTable(output, AssistantInfo.handlerHeader, TreeNodeTree.currentLine);
            int num1 = 0;
            int num2 = 0;
            // Selects the stored compression; the parameter named timerID here is the
            // ComponentTable.
            TiffCompression timerId = this.timerID;
            switch (timerId)
            {
                case TiffCompression.Uncompressed:
                    // For uncompressed data the raw segment bytes go to the builder chunk by
                    // chunk, with no decoding step in between.
                    timerID.ReplaceFile.ReduceDisk((int) uriMap, 0);
                    for (int index1 = 0; index1 < outputInstance.Length; ++index1)
                    {
                        handlerHeader.Seek(outputInstance[index1], SeekOrigin.Begin);
                        DomainOptions domainOptions = new DomainOptions(handlerHeader, variableInstance[index1]);
                        num2 = domainOptions.Read(buffer1, 0, buffer1.Length);
                        while (num2 > 0)
                        {
                            // With urlList set, the first 3 of every 4 bytes are kept: 8 input
                            // bytes give 6. This assumes each chunk holds whole 4-byte pixels.
                            if (urlList != null)
                            {
                                num1 = 0;
                                for (int index2 = 0; index2 < num2; index2 += 4)
                                {
                                    buffer2[num1++] = buffer1[index2];
                                    buffer2[num1++] = buffer1[index2 + 1];
                                    buffer2[num1++] = buffer1[index2 + 2];
                                }
                                output.Position = 0L;
                                builder.GenerateMenuItem(buffer2, 0, num1);
                                // Forwards only the bytes written in this round, from 0 to
                                // output.Position, to the ComponentTable's target.
                                timerID.ReplaceFile.ResolveSolution(buffer3, 0, (int) output.Position, timerID.SelectAssistant);
                            }
                            else
                            {
                                output.Position = 0L;
                                builder.GenerateMenuItem(buffer1, 0, num2);
                                timerID.ReplaceFile.ResolveSolution(buffer3, 0, (int) output.Position, timerID.SelectAssistant);
                            }
                            num2 = domainOptions.Read(buffer1, 0, buffer1.Length);
                        }
                    }
                    // After the last chunk the builder is flushed with EditToolbar and DeletePath,
                    // the remaining output is forwarded, and UnregisterTreeNode is called on the
                    // target.
                    output.Position = 0L;
                    builder.EditToolbar();
                    builder.DeletePath();
                    timerID.ReplaceFile.ResolveSolution(buffer3, 0, (int) output.Position, timerID.SelectAssistant);
                    timerID.ReplaceFile.UnregisterTreeNode(timerID.SelectAssistant);
                    break;
                // A second DialogTable, created with AssistantInfo.timerID, first turns each chunk
                // into bytes in pdfMemoryStream. Those bytes then go through the extra-byte strip
                // and the main builder exactly as in the uncompressed case.
                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:
                    byte[] buffer4 = null;
                    long num3 = 0;
                    PdfMemoryStream pdfMemoryStream = new PdfMemoryStream(8388608);
                    DialogTable dialogTable = new DialogTable(pdfMemoryStream, AssistantInfo.timerID, TreeNodeTree.currentLine);
                    timerID.ReplaceFile.ReduceDisk((int) uriMap, 0);
                    for (int index1 = 0; index1 < outputInstance.Length; ++index1)
                    {
                        handlerHeader.Seek(outputInstance[index1], SeekOrigin.Begin);
                        DomainOptions domainOptions = new DomainOptions(handlerHeader, variableInstance[index1]);
                        num2 = domainOptions.Read(buffer1, 0, buffer1.Length);
                        while (num2 > 0)
                        {
                            pdfMemoryStream.Position = 0L;
                            dialogTable.GenerateMenuItem(buffer1, 0, num2);
                            // Buffer is the backing array and Position the byte count just
                            // written; only the first num3 bytes are valid.
                            buffer4 = pdfMemoryStream.Buffer;
                            num3 = pdfMemoryStream.Position;
                            if (urlList != null)
                            {
                                num1 = 0;
                                // The bounds checks keep a trailing partial pixel from reading
                                // past num3. For 10 valid bytes the groups at 0 and 4 give 3 bytes
                                // each and the one at 8 gives 2, 8 in total.
                                for (int index2 = 0; index2 < num3; index2 += 4)
                                {
                                    buffer2[num1++] = buffer4[index2];
                                    if (index2 + 1 < num3)
                                    {
                                        buffer2[num1++] = buffer4[index2 + 1];
                                    }
                                    if (index2 + 2 < num3)
                                    {
                                        buffer2[num1++] = buffer4[index2 + 2];
                                    }
                                }
                                output.Position = 0L;
                                builder.GenerateMenuItem(buffer2, 0, num1);
                                timerID.ReplaceFile.ResolveSolution(buffer3, 0, (int) output.Position, timerID.SelectAssistant);
                            }
                            else
                            {
                                output.Position = 0L;
                                builder.GenerateMenuItem(buffer4, 0, (int) num3);
                                timerID.ReplaceFile.ResolveSolution(buffer3, 0, (int) output.Position, timerID.SelectAssistant);
                            }
                            num2 = domainOptions.Read(buffer1, 0, buffer1.Length);
                        }
                        // The first DialogTable is flushed after each segment, and anything it
                        // still held is forwarded before the next segment starts.
                        pdfMemoryStream.Position = 0L;
                        dialogTable.EditToolbar();
                        dialogTable.DeletePath();
                        buffer4 = pdfMemoryStream.Buffer;
                        num3 = pdfMemoryStream.Position;
                        if (num3 > 0L)
                        {
                            if (urlList != null)
                            {
                                num1 = 0;
                                for (int index2 = 0; index2 < num3; index2 += 4)
                                {
                                    buffer2[num1++] = buffer4[index2];
                                    if (index2 + 1 < num3)
                                    {
                                        buffer2[num1++] = buffer4[index2 + 1];
                                    }
                                    if (index2 + 2 < num3)
                                    {
                                        buffer2[num1++] = buffer4[index2 + 2];
                                    }
                                }
                                output.Position = 0L;
                                builder.GenerateMenuItem(buffer2, 0, num1);
                                timerID.ReplaceFile.ResolveSolution(buffer3, 0, (int) output.Position, timerID.SelectAssistant);
                            }
                            else
                            {
                                output.Position = 0L;
                                builder.GenerateMenuItem(buffer4, 0, (int) num3);
                                timerID.ReplaceFile.ResolveSolution(buffer3, 0, (int) output.Position, timerID.SelectAssistant);
                            }
                        }
                    }
                    output.Position = 0L;
                    builder.EditToolbar();
                    builder.DeletePath();
                    timerID.ReplaceFile.ResolveSolution(buffer3, 0, (int) output.Position, timerID.SelectAssistant);
                    timerID.ReplaceFile.UnregisterTreeNode(timerID.SelectAssistant);
                    break;
                // LZW chunks are decoded through memoryStream, which wraps buffer1, into
                // pdfMemoryStream1. The decoder is restarted for each segment and keeps its state
                // across the chunks of that segment.
                case TiffCompression.LZW:
                    MemoryStream memoryStream = new MemoryStream(buffer1);
                    PdfMemoryStream pdfMemoryStream1 = new PdfMemoryStream(8388608);
                    LzwFilter lzwFilter = new LzwFilter(null, true);
                    int[] numArray = new int[5];
                    int num4 = 0;
                    int index4 = 0;
                    int num5 = 1;
                    // Bytes per pixel for the predictor: 1 by default, 3 for EditorStack.uriMap
                    // and 4 for EditorStack.firstVersion, plus 1 when an extra byte is present.
                    // numArray has 5 slots to cover 4 plus 1.
                    switch (this.uriMap)
                    {
                        case EditorStack.uriMap:
                            num5 = 3;
                            break;
                        case EditorStack.firstVersion:
                            num5 = 4;
                            break;
                    }
                    if (urlList != null)
                    {
                        num5++;
                    }
                    int hideDialog = HideDialog;
                    timerID.ReplaceFile.ReduceDisk((int) uriMap, 0);
                    for (int moveToFirst = 0; moveToFirst < outputInstance.Length; ++moveToFirst)
                    {
                        // Predictor state and the decoder restart at each segment, because every
                        // segment begins on a new row.
                        numArray[0] = numArray[1] = numArray[2] = numArray[3] = numArray[4] = 0;
                        num4 = 0;
                        index4 = 0;
                        lzwFilter.SelectAssistant(null, true);
                        lzwFilter.BeginDecode();
                        long num6 = handlerHeader.Seek(outputInstance[moveToFirst], SeekOrigin.Begin);
                        DomainOptions domainOptions = new DomainOptions(handlerHeader, variableInstance[moveToFirst]);
                        for (num2 = domainOptions.Read(buffer1, 0, buffer1.Length); num2 > 0; num2 = domainOptions.Read(buffer1, 0, buffer1.Length))
                        {
                            memoryStream.Position = 0L;
                            pdfMemoryStream1.Position = 0L;
                            lzwFilter.ReplaceFile();
                            lzwFilter.Decode(memoryStream, pdfMemoryStream1);
                            buffer4 = pdfMemoryStream1.Buffer;
                            num3 = pdfMemoryStream1.Position;
                            // Undoes horizontal differencing: each byte adds the previous byte of
                            // the same component, modulo 256. With 3 bytes per pixel, a row of 10
                            // 20 30 1 2 3 becomes 10 20 30 11 22 33.
                            if (reasonHeader == 2)
                            {
                                for (int index2 = 0; index2 < num3; ++index2)
                                {
                                    index4 = index2 % num5;
                                    buffer4[index2] = (byte) ((buffer4[index2] + numArray[index4]) % 256);
                                    numArray[index4] = buffer4[index2];
                                    ++num4;
                                    // num4 counts bytes within the row; at HideDialog times num5
                                    // bytes the row ends and the running sums start again from
                                    // zero.
                                    num4 %= hideDialog * num5;
                                    if (num4 == 0)
                                    {
                                        numArray[0] = numArray[1] = numArray[2] = numArray[3] = numArray[4] = 0;
                                        num4 = 0;
                                        index4 = 0;
                                    }
                                }
                            }
                            if (urlList != null)
                            {
                                num1 = 0;
                                for (int index2 = 0; index2 < num3; index2 += 4)
                                {
                                    buffer2[num1++] = buffer4[index2];
                                    if (index2 + 1 < num3)
                                    {
                                        buffer2[num1++] = buffer4[index2 + 1];
                                    }
                                    if (index2 + 2 < num3)
                                    {
                                        buffer2[num1++] = buffer4[index2 + 2];
                                    }
                                }
                                output.Position = 0L;
                                builder.GenerateMenuItem(buffer2, 0, num1);
                                timerID.ReplaceFile.ResolveSolution(buffer3, 0, (int) output.Position, timerID.SelectAssistant);
                            }
                            else
                            {
                                output.Position = 0L;
                                builder.GenerateMenuItem(buffer4, 0, (int) num3);
                                timerID.ReplaceFile.ResolveSolution(buffer3, 0, (int) output.Position, timerID.SelectAssistant);
                            }
                        }
                    }
                    output.Position = 0L;
                    builder.EditToolbar();
                    builder.DeletePath();
                    timerID.ReplaceFile.ResolveSolution(buffer3, 0, (int) output.Position, timerID.SelectAssistant);
                    timerID.ReplaceFile.UnregisterTreeNode(timerID.SelectAssistant);
                    break;
                // Fax data is decoded and re-encoded with CcittEncoder, giving the form that
                // SelectStore's DecodeParms (K -1) describes. The result goes through
                // timerID.ReplaceFile.ChangeEditor and is written to timerID.SelectAssistant in
                // one piece rather than in chunks.
                case TiffCompression.CCITT1D:
                case TiffCompression.Group3Fax:
                case TiffCompression.Group4Fax:
                    PdfCosDictionary dictionary = new PdfCosDictionary();
                    dictionary[PdfNames.Columns] = new PdfCosNumber(HideDialog);
                    // K follows the source scheme here: 1 for CCITT1D, 0 for Group3Fax and -1
                    // otherwise.
                    dictionary[PdfNames.K] = new PdfCosNumber(this.timerID == TiffCompression.CCITT1D ? 1.0 : (this.timerID == TiffCompression.Group3Fax ? 0.0 : -1.0));
                    if (this.uriMap == EditorStack.handlerHeader)
                    {
                        dictionary[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                    }
                    else
                    {
                        dictionary[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                    }
                    int num7 = 0;
                    int num8 = 1;
                    if (firstVersion.ContainsKey(TemplateFactory.sessionDisposed))
                    {
                        num7 = (int)firstVersion[TemplateFactory.sessionDisposed].CheckBuilder;
                    }
                    if (firstVersion.ContainsKey(TemplateFactory.lastOutput))
                    {
                        num8 = (int)firstVersion[TemplateFactory.lastOutput].CheckBuilder;
                    }
                    PdfBlockStream pdfBlockStream1 = new PdfBlockStream();
                    // Each segment is decoded separately by its own ConfigInvoker. The first
                    // segment that lies outside the source stream ends the method before anything
                    // is written.
                    if (this.timerID == TiffCompression.Group4Fax || this.timerID == TiffCompression.CCITT1D)
                    {
                        var bufs = new List<byte[]>();
                        int num9;
                        // num9 tracks the rows still to decode. With a height of 100 and a
                        // sessionDisposed value of 40 the segments get 40, 40 and then min(20,
                        // 40), which is 20. With a value of 0 every segment is given the full
                        // height.
                        int length = num9 = CopyDevice;
                        for (int index = 0; index < outputInstance.Length; ++index)
                        {
                            if (!FitsInStream(handlerHeader, outputInstance[index], variableInstance[index]))
                            {
                                return;
                            }
                            handlerHeader.Seek(outputInstance[index], SeekOrigin.Begin);
                            byte[] buf = new byte[variableInstance[index]];
                            int num10 = handlerHeader.Read(buf, 0, buf.Length);
                            bufs.Clear();
                            bufs.Add(buf);
                            // The row count for this segment is limited by the remaining rows only
                            // when a per-segment value is set.
                            if (num7 != 0)
                            {
                                length = Math.Min(num9, num7);
                            }
                            ConfigInvoker configInvoker = new ConfigInvoker(this.timerID, HideDialog, length, num7, bufs, num8);
                            PdfBlockStream pdfBlockStream2 = configInvoker.BuildRegistry();
                            pdfBlockStream2.WriteTo((Stream) pdfBlockStream1);
                            num9 -= num7;
                        }
                    }
                    else
                    {
                        // Group3Fax decoding uses one TreeNodeInvoker over all segments, with Rows
                        // set temporarily and cleared afterwards, as in the eager path.
                        if (num7 != 0)
                        {
                            dictionary[PdfNames.Rows] = new PdfCosNumber(num7);
                        }
                        TreeNodeInvoker treeNodeInvoker = new TreeNodeInvoker(dictionary);
                        // The loop count comes from currentLine while the offsets come from
                        // outputInstance, so it decodes as many segments as ReduceDisk collected.
                        for (int index = 0; index < currentLine.Count; ++index)
                        {
                            handlerHeader.Seek(outputInstance[index], SeekOrigin.Begin);
                            DomainOptions domainOptions = new DomainOptions(handlerHeader, variableInstance[index]);
                            PdfBlockStream pdfBlockStream2 = new PdfBlockStream();
                            treeNodeInvoker.BuildAssembly(domainOptions, pdfBlockStream2);
                            pdfBlockStream2.WriteTo((Stream) pdfBlockStream1);
                            treeNodeInvoker.BuildRegistry();
                        }
                        dictionary[PdfNames.Rows] = null;
                    }
                    pdfBlockStream1.Position = 0L;
                    CcittEncoder ccittEncoder = new CcittEncoder(HideDialog, CopyDevice, (Stream) pdfBlockStream1, false);
                    pdfBlockStream1 = ccittEncoder.Encode();
                    // The re-encoded rows are handed to the target's ChangeEditor together with
                    // the position argument, and its result is what gets written.
                    pdfBlockStream1 = timerID.ReplaceFile.ChangeEditor(pdfBlockStream1, (int) uriMap, 0);
                    pdfBlockStream1.WriteTo(timerID.SelectAssistant);
                    break;
                // JPEG data gets no handling here, so nothing is written for it.
                case TiffCompression.JPEG:
                case TiffCompression.JPEG2:
                    break;
            }
        }

        /// <summary>
        /// Deferred writer for the SMask stream. It follows the same decode paths as EditCommand
        /// but keeps only byte 3 of every 4-byte group, the extra byte, and passes those bytes
        /// through its own builder.
        /// </summary>
        private void AddBookmark(Stream handlerHeader, ComponentTable timerID, long uriMap) {
            // The arrays are loaded only when missing, so offsets already loaded by EditCommand
            // are reused.
            if (outputInstance == null) ToggleSelection();
            if (outputInstance == null) return;
            byte[] buffer1 = new byte[1048576];
            byte[] buffer2 = new byte[1048576];
            int num = 0;
            byte[] buffer3 = new byte[1048576];
            MemoryStream output = new MemoryStream(buffer3);
            DialogTable builder = new DialogTable(output, AssistantInfo.handlerHeader, TreeNodeTree.currentLine);
            int num2 = 0;
            TiffCompression timerId = this.timerID;
            switch (timerId) {
                case TiffCompression.Uncompressed:
                    timerID.ReplaceFile.ReduceDisk((int)uriMap, 0);
                    for (int index1 = 0; index1 < outputInstance.Length; ++index1) {
                        long num3 = handlerHeader.Seek(outputInstance[index1], SeekOrigin.Begin);
                        DomainOptions domainOptions = new DomainOptions(handlerHeader, variableInstance[index1]);
                        num2 = domainOptions.Read(buffer1, 0, buffer1.Length);
                        while (num2 > 0 ) {
                            num = 0;
                            // Takes the fourth byte of each group: R G B A R G B A gives A A. For
                            // the uncompressed path this relies on chunks holding whole 4-byte
                            // pixels.
                            for (int index2 = 0; index2 < num2; index2 += 4) buffer2[num++] = buffer1[index2 + 3];
                            output.Position = 0L;
                            builder.GenerateMenuItem(buffer2, 0, num);
                            timerID.ReplaceFile.ResolveSolution(buffer3, 0, (int)output.Position, timerID.SelectAssistant);
                            num2 = domainOptions.Read(buffer1, 0, buffer1.Length);
                        }
                    }
                    output.Position = 0L;
                    builder.EditToolbar();
                    builder.DeletePath();
                    timerID.ReplaceFile.ResolveSolution(buffer3, 0, (int)output.Position, timerID.SelectAssistant);
                    timerID.ReplaceFile.UnregisterTreeNode(timerID.SelectAssistant);
                    break;
                case TiffCompression.AdobeDeflate:
                case TiffCompression.Zip:
                    byte[] buffer = null;
                    long num4 = 0;
                    PdfMemoryStream pdfMemoryStream = new PdfMemoryStream(8388608);
                    DialogTable dialogTable = new DialogTable(pdfMemoryStream, AssistantInfo.timerID, TreeNodeTree.currentLine);
                    timerID.ReplaceFile.ReduceDisk((int)uriMap, 0);
                    for (int index1 = 0; index1 < outputInstance.Length; ++index1) {
                        long num5 = handlerHeader.Seek(outputInstance[index1], SeekOrigin.Begin);
                        DomainOptions domainOptions = new DomainOptions(handlerHeader, variableInstance[index1]);
                        num2 = domainOptions.Read(buffer1, 0, buffer1.Length);
                        while (num2 > 0 ) {
                            pdfMemoryStream.Position = 0L;
                            dialogTable.GenerateMenuItem(buffer1, 0, num2);
                            buffer = pdfMemoryStream.Buffer;
                            num4 = pdfMemoryStream.Position;
                            num = 0;
                            // Only complete 4-byte groups yield a byte, so a trailing partial
                            // group adds nothing.
                            for (int index2 = 0; index2 < num4; index2 += 4)
                                if (index2 + 3 < num4) {
                                    buffer2[num++] = buffer[index2 + 3];
                                }

                            output.Position = 0L;
                            builder.GenerateMenuItem(buffer2, 0, num);
                            timerID.ReplaceFile.ResolveSolution(buffer3, 0, (int)output.Position, timerID.SelectAssistant);
                            num2 = domainOptions.Read(buffer1, 0, buffer1.Length);
                        }

                        pdfMemoryStream.Position = 0L;
                        dialogTable.EditToolbar();
                        dialogTable.DeletePath();
                        buffer = pdfMemoryStream.Buffer;
                        num4 = pdfMemoryStream.Position;
                        if (num4 > 0L) {
                            num = 0;
                            // Handles whatever the decoding DialogTable still held after its flush
                            // at the end of the segment.
                            for (int index2 = 0; index2 < num4; index2 += 4)
                                if (index2 + 3 < num4)
                                    buffer2[num++] = buffer[index2 + 3];
                            output.Position = 0L;
                            builder.GenerateMenuItem(buffer2, 0, num);
                            timerID.ReplaceFile.ResolveSolution(buffer3, 0, (int)output.Position, timerID.SelectAssistant);
                        }
                    }

                    output.Position = 0L;
                    builder.EditToolbar();
                    builder.DeletePath();
                    timerID.ReplaceFile.ResolveSolution(buffer3, 0, (int)output.Position, timerID.SelectAssistant);
                    timerID.ReplaceFile.UnregisterTreeNode(timerID.SelectAssistant);
                    break;
                // Predictor width is 3 bytes per pixel, or 4 when urlList is set, so numArray
                // needs four slots. Unlike EditCommand, the colour model is not consulted here.
                case TiffCompression.LZW:
                    MemoryStream memoryStream = new MemoryStream(buffer1);
                    PdfMemoryStream pdfMemoryStream1 = new PdfMemoryStream(8388608);
                    LzwFilter lzwFilter = new LzwFilter(null, true);
                    int[] numArray = new int[4];
                    int num6 = 0;
                    int index = 0;
                    int num7 = 3;
                    if (urlList != null) num7 = 4;
                    int hideDialog = HideDialog;
                    timerID.ReplaceFile.ReduceDisk((int)uriMap, 0);
                    for (int index1 = 0; index1 < outputInstance.Length; ++index1) {
                        numArray[0] = numArray[1] = numArray[2] = numArray[3] = 0;
                        num6 = 0;
                        index = 0;
                        lzwFilter.SelectAssistant(null, true);
                        lzwFilter.BeginDecode();
                        long num8 = handlerHeader.Seek(outputInstance[index1], SeekOrigin.Begin);
                        DomainOptions domainOptions = new DomainOptions(handlerHeader, variableInstance[index1]);
                        num2 = domainOptions.Read(buffer1, 0, buffer1.Length);
                        while (num2 > 0 ) {
                            memoryStream.Position = 0L;
                            pdfMemoryStream1.Position = 0L;
                            lzwFilter.Decode(memoryStream, pdfMemoryStream1);
                            buffer = pdfMemoryStream1.Buffer;
                            num4 = pdfMemoryStream1.Position;
                            // Same running-sum decoding as in EditCommand: each byte adds the
                            // previous byte of the same component, and the sums reset after
                            // HideDialog times num7 bytes, which is one row.
                            if ((int)reasonHeader == 2) {
                                for (int index2 = 0; index2 < num4; ++index2) {
                                    index = index2 % num7;
                                    buffer[index2] = (byte)(((int)buffer[index2] + numArray[index]) % 256);
                                    numArray[index] = buffer[index2];
                                    ++num6;
                                    num6 %= hideDialog * num7;
                                    if (num6 == 0) {
                                        numArray[0] = numArray[1] = numArray[2] = numArray[3] = 0;
                                        num6 = 0;
                                        index = 0;
                                    }
                                }
                            }
                            num = 0;
                            for (int index2 = 0; index2 < num4; index2 += 4)
                                if (index2 + 3 < num4)
                                    buffer2[num++] = buffer[index2 + 3];

                            output.Position = 0L;
                            builder.GenerateMenuItem(buffer2, 0, num);
                            timerID.ReplaceFile.ResolveSolution(buffer3, 0, (int)output.Position, timerID.SelectAssistant);
                            num2 = domainOptions.Read(buffer1, 0, buffer1.Length);
                        }
                    }

                    output.Position = 0L;
                    builder.EditToolbar();
                    builder.DeletePath();
                    timerID.ReplaceFile.ResolveSolution(buffer3, 0, (int)output.Position, timerID.SelectAssistant);
                    timerID.ReplaceFile.UnregisterTreeNode(timerID.SelectAssistant);
                    break;
            }
        }
    }
}
