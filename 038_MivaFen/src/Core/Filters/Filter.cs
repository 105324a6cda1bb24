/*
 * Decodes PDF stream data by passing it through the chain of filters named in a stream dictionary.
 * GeneratePlugin first gathers the Filter and DecodeParms entries into two parallel arrays, pads
 * the parameter array and rewrites some entries. DetachQueue then runs each filter in turn and
 * feeds each result into the next. ExtractWindow runs every filter but the last that way, then
 * decodes the last one straight into a fixed-size PdfImageStream. The private decoders below
 * handle hex digit pairs, base-85 groups, run-length bytes, GroupSite compression, TIFF and PNG
 * row predictors and PNG interlaced rows.
 */
using System;
using System.IO;
using System.ComponentModel;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Png;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Core.Filters
{
    /// <summary>
    /// Holds only static methods and no fields, so every call works only on the streams and arrays
    /// it is given.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Filter
    {
        /// <summary>
        /// Appends to both arrays rather than replacing them, so callers pass empty ones. The two
        /// arrays must be built here before DetachQueue or ExtractWindow run, because both index
        /// decodeParms by the filter's position.
        /// </summary>
        internal static void GeneratePlugin(PdfCosStream stream, PdfCosArray filters, PdfCosArray decodeParms)
        {
            // Filter may be one name or an array of names. If it is missing or of any other type,
            // filters gains nothing and later steps see an empty chain.
            PdfCosArray filterArray = stream[PdfNames.Filter] as PdfCosArray;
            if (filterArray == null)
            {
                PdfCosName filterName = stream[PdfNames.Filter] as PdfCosName;
                if (filterName != null)
                    filters.Add(filterName);
            }
            else
            {
                filters.AddRange(filterArray);
            }

            // DecodeParms is read the same way: a lone dictionary becomes one entry, an array is
            // copied entry by entry, and anything else adds nothing.
            PdfCosArray parmsArray = stream[PdfNames.DecodeParms] as PdfCosArray;
            if (parmsArray == null)
            {
                PdfCosDictionary parms = stream[PdfNames.DecodeParms] as PdfCosDictionary;
                if (parms != null)
                    decodeParms.Add(parms);
            }
            else
            {
                decodeParms.AddRange(parmsArray);
            }

            // Appends one null per filter so that decodeParms[i] exists for every filter even when
            // parameters were missing or too short. Example: two filters with one parameter
            // dictionary give decodeParms [dict, null, null], where the first two line up with the
            // filters.
            int arrayLen;
            for (arrayLen = 0; arrayLen < filters.Length; arrayLen++)
            {
                decodeParms.Add(PdfCosNull.UpdateOptions);
            }

            // filters.Length is read again on every pass, so entries inserted by the last branch
            // are visited too.
            for (int i = 0; i < filters.Length; i++)
            {
                // Every filter entry must be a PdfCosName. Any other type makes the cast yield
                // null and the .Value access throw.
                string filterName = (filters[i] as PdfCosName).Value;
                // For this name pair, the parameter slot holds the stream object itself instead of
                // the DecodeParms entry.
                if (filterName == FileCollection.DetachQueue(27269) || filterName == FileCollection.DetachQueue(27226)) decodeParms[i] = stream;
                else if (filterName == FileCollection.DetachQueue(451666) || filterName == FileCollection.DetachQueue(507125))
                {
                    // For this pair, the stream's Height is copied into the parameter dictionary
                    // before decoding. A slot holding a padding null is left as it is.
                    PdfCosDictionary dictionary = decodeParms[i] as PdfCosDictionary;
                    if (dictionary != null)
                        dictionary[PdfNames.Height] = stream[PdfNames.Height];
                }
                else if (filterName == FileCollection.DetachQueue(453458) || filterName == FileCollection.DetachQueue(507134) || filterName == FileCollection.DetachQueue(454584) || filterName == FileCollection.DetachQueue(507141))
                {
                    // A parameter dictionary on one of these filters becomes a separate predictor
                    // step. The slot is set to null, and a new filter name carrying the same
                    // dictionary is inserted right after. Example: filters [A] with decodeParms
                    // [D, null] become filters [A, P] and decodeParms [null, D, null]. DetachQueue
                    // then runs A without parameters and P through DisconnectCommand with D.
                    PdfCosDictionary dictionary = decodeParms[i] as PdfCosDictionary;
                    if (dictionary != null)
                    {
                        decodeParms[i] = PdfCosNull.UpdateOptions;
                        filters.Insert(i + 1, new PdfCosName(FileCollection.DetachQueue(507150)));
                        decodeParms.Insert(i + 1, dictionary);
                    }
                }
            }
        }
        /// <summary>
        /// Runs the filters in array order as a pipeline: each branch replaces decoded with that
        /// stage's output, which is the next stage's input. A name that matches no branch leaves
        /// the data unchanged. partialDecode chooses the stopping decoder for one pair and is
        /// passed on to TreeNodeContext.
        /// </summary>
        internal static PdfStream DetachQueue(PdfStream source, PdfCosArray filters, PdfCosArray decodeParms, bool partialDecode)
        {
            // With an empty filter array the source comes back as it is, and its position is not
            // touched (see the check at the end).
            PdfStream decoded = source;
            for (int i = 0; i < filters.Length; i++)
            {
                string filterName = filters[i].ToString();

                if (filterName == FileCollection.DetachQueue(451171) || filterName == FileCollection.DetachQueue(507173)) decoded = PrintDockingPane(decoded);
                else if (filterName == FileCollection.DetachQueue(451142) || filterName == FileCollection.DetachQueue(507182)) decoded = ChangeNode(decoded);
                else if (filterName == FileCollection.DetachQueue(456746) || filterName == FileCollection.DetachQueue(450418)) decoded = JoinPlugin(decoded);
                else if (filterName == FileCollection.DetachQueue(453458) || filterName == FileCollection.DetachQueue(507134))
                {
                    // With partialDecode, ConnectActivity stops at the first block in which
                    // GroupSite reports a positive count. Without it, ProcessLine reads the input
                    // to its end.
                    if (partialDecode) decoded = ConnectActivity(decoded);
                    else decoded = ProcessLine(decoded);
                }
                else if (filterName == FileCollection.DetachQueue(507150))
                {
                    // This is the predictor step inserted by GeneratePlugin. It runs only when its
                    // slot holds a dictionary; otherwise the data goes on unchanged.
                    PdfCosDictionary dictionary = decodeParms[i] as PdfCosDictionary;
                    if (dictionary != null)
                        decoded = DisconnectCommand(decoded, dictionary);

                }
                else if (filterName == FileCollection.DetachQueue(451666) || filterName == FileCollection.DetachQueue(507125))
                {
                    // CommandEditor receives null when the slot is not a dictionary, for example a
                    // padding null.
                    CommandEditor commandEditor = new CommandEditor(decodeParms[i] as PdfCosDictionary);
                    decoded = commandEditor.Allocate(decoded);
                }
                else if (filterName == FileCollection.DetachQueue(454227) || filterName == FileCollection.DetachQueue(507191))
                {
                    // On failure, SetLength(0) empties the stream that entered this step. The loop
                    // goes on, so any later filter receives zero bytes.
                    try
                    {
                        StreamConverter streamConverter = new StreamConverter(decodeParms[i] as PdfCosDictionary);
                        decoded = streamConverter.DetachQueue(decoded);
                    }
                    catch
                    {
                        decoded.SetLength(0);	// bad data: drop the image and continue with the rest
                    }
                }
                else if (filterName == FileCollection.DetachQueue(27269) || filterName == FileCollection.DetachQueue(27226))
                {
                    // partialDecode is passed on through PrintServer before decoding.
                    TreeNodeContext treeNodeContext = new TreeNodeContext(decodeParms[i] as PdfCosDictionary);
                    treeNodeContext.PrintServer = partialDecode;
                    PdfStream xx = treeNodeContext.ChangeNode(decoded, false, true);
                    decoded = xx;
                }
                else if (filterName == FileCollection.DetachQueue(454279) || filterName == FileCollection.DetachQueue(27235))
                {
                    try
                    {
                        // w and h receive the image size but are not used on this path. If an
                        // exception occurs, decoded keeps this step's input and the loop
                        // continues.
                        int w = 0;
                        int h = 0;
                        MemorySerializer memorySerializer = new MemorySerializer();
                        decoded = memorySerializer.PrintDockingPane(decoded, ref w, ref h);
                    }
                    catch
                    {

                    }
                }
                else if (filterName == FileCollection.DetachQueue(454584) || filterName == FileCollection.DetachQueue(507141))
                {
                    // BeginDecode runs before DisconnectPlugin. Exceptions are swallowed, leaving
                    // decoded as the previous stage's output.
                    LzwFilter lzwFilter = new LzwFilter(decodeParms[i] as PdfCosDictionary);
                    lzwFilter.BeginDecode();
                    try
                    {
                        decoded = lzwFilter.DisconnectPlugin(decoded);
                    }
                    catch
                    {
                    }
                }
            }
            // The result is rewound only when at least one filter ran. A source returned unchanged
            // keeps whatever position the caller left it at.
            if (decoded != null)
            {
                if (filters.Length > 0)
                    decoded.Position = 0;
            }
            return decoded;
        }
        /// <summary>
        /// Decodes into a PdfImageStream sized for the image. It takes the last filter off the
        /// caller's filters array (the array is changed), decodes the rest through DetachQueue,
        /// then writes the last filter's output straight into the fixed-size stream. width and
        /// height size the output, and the branch for one name pair can update them.
        /// </summary>
        internal static PdfImageStream ExtractWindow(PdfStream source, PdfCosArray filters, PdfCosArray decodeParms, bool decodeImages, bool partialDecode, bool reservedFlag, int reservedValue, int bytesPerRow, ref int width, ref int height)
        {
            // sz is the index of the last filter. With no filters, sz is -1, and the default name
            // built here picks the raw-copy branch below.
            int sz = filters.Length - 1;
            PdfCosName finalFilterName = new PdfCosName(FileCollection.DetachQueue(1806));
            PdfCosDictionary lastParms = null;
            if (sz >= 0)
            {
                finalFilterName = filters[sz] as PdfCosName;
                lastParms = decodeParms[sz] as PdfCosDictionary;
                // Only filters loses its last entry. decodeParms keeps its entry, and that does no
                // harm because DetachQueue reads decodeParms only at indices of the remaining
                // filters.
                filters.RemoveAt(sz);
            }
            PdfStream decoded = DetachQueue(source, filters, decodeParms, partialDecode);
            PdfImageStream returnedStream;
            string filterName = finalFilterName.ToString();

            // For these two name pairs, when decodeImages is false, the still-encoded bytes are
            // copied into a stream with one row of decoded.Length bytes instead of being decoded.
            bool isImageFilter = filterName == FileCollection.DetachQueue(27269) || filterName == FileCollection.DetachQueue(27226) || filterName == FileCollection.DetachQueue(454279) || filterName == FileCollection.DetachQueue(27235);
            if (isImageFilter && !decodeImages)
            {
                returnedStream = new PdfImageStream((int)(decoded.Length), 1);
                for (int i = 0; i < returnedStream.Strips.Length; i++)
                    decoded.Read(returnedStream.Strips[i], 0, returnedStream.Strips[i].Length);
            }
            else
            {
                // For this pair, the output starts at 0 by 0 because MemorySerializer reports the
                // real size through width and height. Every other filter gets bytesPerRow by
                // height.
                if (filterName == FileCollection.DetachQueue(454279) || filterName == FileCollection.DetachQueue(27235))
                    returnedStream = new PdfImageStream(0, 0);
                else
                    returnedStream = new PdfImageStream(bytesPerRow, height);

                // This is the raw copy used when the chain was empty. Each strip is filled in
                // order. A short Read leaves the rest of that strip as it was.
                if (filterName == FileCollection.DetachQueue(1806))
                {
                    for (int i = 0; i < returnedStream.Strips.Length; i++)
                        decoded.Read(returnedStream.Strips[i], 0, returnedStream.Strips[i].Length);
                }
                else if (filterName == FileCollection.DetachQueue(451171) || filterName == FileCollection.DetachQueue(507173)) PrintDockingPane(decoded, returnedStream);
                else if (filterName == FileCollection.DetachQueue(451142) || filterName == FileCollection.DetachQueue(507182)) ChangeNode(decoded, returnedStream);
                else if (filterName == FileCollection.DetachQueue(456746) || filterName == FileCollection.DetachQueue(450418)) JoinPlugin(decoded, returnedStream);
                else if (filterName == FileCollection.DetachQueue(453458) || filterName == FileCollection.DetachQueue(507134))
                {
                    // This is the same full-or-partial choice as in DetachQueue, but the output
                    // goes straight into the image stream.
                    if (partialDecode) InflatePartial(decoded, returnedStream);
                    else ProcessLine(decoded, returnedStream);
                }
                else if (filterName == FileCollection.DetachQueue(507150))
                {
                    // rewind is false here so the output position still shows how much was
                    // written, which the check after the dispatch relies on.
                    if (lastParms != null) DisconnectCommand(decoded, lastParms, returnedStream, false);
                }
                else if (filterName == FileCollection.DetachQueue(451666) || filterName == FileCollection.DetachQueue(507125))
                {
                    CommandEditor commandEditor = new CommandEditor(lastParms);
                    bool ok = commandEditor.Allocate(decoded, returnedStream);
                }
                else if (filterName == FileCollection.DetachQueue(454227) || filterName == FileCollection.DetachQueue(507191))
                {
                    try
                    {
                        StreamConverter streamConverter = new StreamConverter(lastParms);
                        streamConverter.DetachQueue(decoded, returnedStream);
                    }
                    catch
                    {
                        returnedStream.SetLength(0);	// bad data: drop the image and continue with the rest
                    }
                }
                else if (filterName == FileCollection.DetachQueue(27269) || filterName == FileCollection.DetachQueue(27226))
                {
                    TreeNodeContext treeNodeContext = new TreeNodeContext(lastParms);
                    treeNodeContext.PrintServer = partialDecode;
                    treeNodeContext.ChangeNode(decoded, returnedStream, false, true);
                }
                else if (filterName == FileCollection.DetachQueue(454279) || filterName == FileCollection.DetachQueue(27235))
                {
                    try
                    {
                        MemorySerializer memorySerializer = new MemorySerializer();
                        // width and height are passed by reference, so the caller learns the image
                        // size from this decoder.
                        memorySerializer.PrintDockingPane(decoded, returnedStream, ref width, ref height);
                    }
                    catch
                    {
                    }
                }
                else if (filterName == FileCollection.DetachQueue(454584) || filterName == FileCollection.DetachQueue(507141))
                {
                    LzwFilter lzwFilter = new LzwFilter(lastParms);
                    lzwFilter.BeginDecode();
                    try
                    {
                        // Exceptions are swallowed, leaving whatever LzwFilter.Decode wrote before
                        // the failure.
                        lzwFilter.Decode(decoded, returnedStream);
                    }
                    catch
                    {
                    }
                }
            }

            // Output that was partly written (position between 0 and Length) is passed to
            // RebuildIcon with 0xFF. Output that is untouched (position 0) or completely full is
            // left alone.
            if (returnedStream.Position > 0)
            {
                if (returnedStream.Position < returnedStream.Length)
                {
                    returnedStream.RebuildIcon(0xFF);
                }
            }

            // The stream is always rewound so the caller reads the image from its first byte.
            returnedStream.Position = 0;
            return returnedStream;
        }

        /// <summary>
        /// Allocates a PdfBlockStream, decodes into it and returns it already rewound by the
        /// overload below.
        /// </summary>
        internal static PdfBlockStream JoinPlugin(Stream input)
        {
            PdfBlockStream bs = new PdfBlockStream();
            JoinPlugin(input, bs);
            return bs;
        }

        /// <summary>
        /// Decodes run-length data. A length byte of 0 to 127 copies the next length+1 bytes
        /// literally. A byte of 129 to 255 repeats the single following byte 257-length times. A
        /// byte of 128 or the end of input stops decoding. Example: 0xFE followed by 0x41 writes
        /// three bytes of 0x41.
        /// </summary>
        internal static void JoinPlugin(Stream input, PdfStream output)
        {
            byte[] buffer = new byte[128];
            int length = 0;
            int eodIndex = 0;
            long limit = -1;
            bool __doLimit = false;

            // When the output is a PdfImageStream, its Length caps how far literal runs may write.
            // A limit of -1 means no cap.
            PdfImageStream imgs = output as PdfImageStream;
            if (imgs != null)
                limit = imgs.Length;

            while (true)
            {
                length = input.ReadByte();
                if (length == 128 || length == -1)
                    break;

                if (length < 0x80)
                {
                    if (limit != -1)
                    {
                        // This clips a literal run that would pass the cap and marks decoding to
                        // stop after it. Example: limit 10, position 8 and length byte 5 want 6
                        // bytes; length becomes 10-8-1 = 1, so 2 bytes are read and written, and
                        // the loop ends.
                        if (length + 1 > limit - output.Position)
                        {
                            length = (int)(limit - output.Position - 1);
                            __doLimit = true;
                        }
                    }
                    // Read can return fewer than length+1 bytes at the end of input. Only the
                    // bytes actually read are written.
                    eodIndex = input.Read(buffer, 0, length + 1);
                    output.Write(buffer, 0, eodIndex);
                    // The loop continues only after a complete, unclipped literal run. A short
                    // read or a clipped run ends decoding.
                    if (eodIndex == (length + 1) && !__doLimit) continue;
                    break;
                }

                eodIndex = input.ReadByte();
                if (eodIndex == -1)
                    break;

                // 257-length gives the repeat count. A length byte of 129 gives 128 copies and 255
                // gives 2.
                for (int i = 0; i < (257 - length); i++)
                    output.WriteByte((byte)eodIndex);
            }
            // The output is rewound so the wrapper returns a stream that is ready to read.
            output.Position = 0;
        }

        /// <summary>
        /// Allocates a PdfBlockStream, decodes hex pairs into it and returns it rewound.
        /// </summary>
        internal static PdfBlockStream PrintDockingPane(Stream input)
        {
            PdfBlockStream bs = new PdfBlockStream();
            PrintDockingPane(input, bs);
            return bs;
        }

        /// <summary>
        /// Combines pairs of characters accepted by MemoryEditor.DetachQueue into bytes. The first
        /// value of a pair becomes the high four bits and the second the low four bits.
        /// firstDigitFlag records that half a pair is pending.
        /// </summary>
        internal static void PrintDockingPane(Stream input, PdfStream output)
        {
            int firstDigit = 0;
            int secondDigit = 0;
            int b;
            bool firstDigitFlag = false;

            while ((b = input.ReadByte()) >= 0)
            {
                if (MemoryEditor.DetachQueue(b))
                {
                    if (!firstDigitFlag)
                    {
                        firstDigit = MemoryEditor.ExtractWindow(b);
                        firstDigitFlag = true;
                    }
                    else
                    {
                        secondDigit = MemoryEditor.ExtractWindow(b);
                        // Example: values 4 and 1 give (4 << 4) | 1 = 0x41.
                        secondDigit = (firstDigit << 4) | secondDigit;

                        output.WriteByte((byte)secondDigit);
                        firstDigitFlag = false;
                    }
                }
                else
                {
                    // '>' ends the data. A pending first digit d alone is written as d << 4, as if
                    // its pair partner were zero.
                    if (b == '>')
                    {
                        if (!firstDigitFlag)
                            break;

                        secondDigit = firstDigit << 4;

                        output.WriteByte((byte)secondDigit);
                        break;
                    }

                    // Other bytes are skipped when ReferenceSite.JoinPlugin accepts them; any
                    // other byte ends decoding.
                    if (!ReferenceSite.JoinPlugin(b))
                        break;
                }
            }

            output.Position = 0;
        }

        /// <summary>
        /// Allocates a PdfBlockStream, decodes base-85 data into it and returns it rewound.
        /// </summary>
        internal static PdfBlockStream ChangeNode(Stream input)
        {
            PdfBlockStream bs = new PdfBlockStream();
            ChangeNode(input, bs);
            return bs;
        }

        /// <summary>
        /// Decodes base-85 groups. Each character from '!' to 'u' adds a digit (character minus
        /// '!') to value. On the fifth digit, value is written as four big-endian bytes. n counts
        /// the digits already taken into the current group before the character being handled.
        /// Example: "!!!!" followed by '"' gives value 1, which is written as 00 00 00 01.
        /// </summary>
        internal static void ChangeNode(Stream input, PdfStream output)
        {
            int n = 0;
            int value = 0;
            while (true)
            {
                int b1 = input.ReadByte();

                if (b1 < 0)
                    break;

                if (b1 >= '!' && b1 <= 'u')
                {
                    // value is an int, so five digits can overflow it. Ordinary C# arithmetic
                    // wraps, and the four bytes taken below are the low 32 bits, which is all a
                    // group holds.
                    value = value * 85 + (b1 - '!');
                    if (n == 4)
                    {
                        output.WriteByte((byte)((value >> 24) & 0xFF));
                        output.WriteByte((byte)((value >> 16) & 0xFF));
                        output.WriteByte((byte)((value >> 08) & 0xFF));
                        output.WriteByte((byte)((value) & 0xFF));

                        value = 0;
                        n = 0;
                    }
                    else
                    {
                        n++;
                    }
                }
                else if (b1 == 'z' && n == 0)
                {
                    output.WriteByte((byte)0);
                    output.WriteByte((byte)0);
                    output.WriteByte((byte)0);
                    output.WriteByte((byte)0);
                }
                else if (b1 == '~')
                {
                    // '~' ends the data. The next byte is read but not checked. A partial group of
                    // n digits is padded and writes n-1 bytes, so one or zero pending digits write
                    // nothing.
                    b1 = input.ReadByte();

                    switch (n)
                    {
                        case 0:
                            break;
                        case 1:
                            break;
                        case 2:
                            // Two digits are scaled up to five digit places, and 0xFFFFFF fills
                            // the missing low part before the top byte is taken.
                            value = value * 85 * 85 * 85 + 0xFFFFFF;
                            output.WriteByte((byte)((value >> 24) & 0xFF));
                            break;
                        case 3:
                            value = value * 85 * 85 + 0xFFFF;
                            output.WriteByte((byte)((value >> 24) & 0xFF));
                            output.WriteByte((byte)((value >> 16) & 0xFF));
                            break;
                        case 4:
                            value = value * 85 + 0xFF;
                            output.WriteByte((byte)((value >> 24) & 0xFF));
                            output.WriteByte((byte)((value >> 16) & 0xFF));
                            output.WriteByte((byte)((value >> 08) & 0xFF));
                            break;
                    }
                    break;
                }
                else
                {
                    // Any other byte is skipped when ReferenceSite.JoinPlugin accepts it;
                    // otherwise decoding stops.
                    if (!ReferenceSite.JoinPlugin(b1))
                        break;
                }
            }
            output.Position = 0;
        }

        /// <summary>
        /// Feeds the input to a GroupSite that writes to output, in blocks of 4 KB. After the last
        /// block it calls PrintActivity and then TestStub, in that order. options sets the mode:
        /// the decode helpers pass queryHeader, and FlateEncode and BuildActivity pass
        /// addressInstance. Any exception is swallowed, so output keeps whatever was written before
        /// the failure.
        /// </summary>
        private static long FlateProcess(Stream input, Stream output, ConnectionOptions options)
        {
            long beginLength = output.Position;
            const int strip_LEN = 4 * 1024;
            byte[] r = new Byte[strip_LEN];

            GroupSite flate = new GroupSite(output, options, XmlFileContext.namesCount);

            try
            {
                int x;
                for (int read = input.Read(r, 0, strip_LEN); read > 0; read = x)
                {
                    // The count returned by ListDatabase is not used on this path. Every block
                    // read is passed on whole.
                    int need = flate.ListDatabase(r, 0, read);
                    x = input.Read(r, 0, strip_LEN);
                }

                // finish
                flate.PrintActivity();
                flate.TestStub();
            }
            catch
            {
            }
            // The result is the number of bytes written since the call began, not the total
            // length. Example: output at position 100 before and 350 after returns 250. The output
            // is then rewound to 0, not to where it started.
            long length = output.Position;
            output.Position = 0;
            return length - beginLength;
        }

        /// <summary>
        /// Allocates a PdfBlockStream and decodes into it with the stopping decoder below.
        /// </summary>
        internal static PdfBlockStream ConnectActivity(Stream input)
        {
            PdfBlockStream bs = new PdfBlockStream();
            InflatePartial(input, bs);
            return bs;
        }

        /// <summary>
        /// Stops at the first block for which ListDatabase returns a positive count, and moves the
        /// input back by that many bytes so they can be read again. The input must therefore be
        /// seekable. Unlike FlateProcess, this method does not catch exceptions.
        /// </summary>
        private static void InflatePartial(Stream input, PdfStream output)
        {
            const int strip_LEN = 4 * 1024;
            int progression = 0;
            byte[] r = new Byte[strip_LEN];

            GroupSite flate = new GroupSite(output, ConnectionOptions.queryHeader, XmlFileContext.namesCount);

            // "chunks"  
            for (int read = input.Read(r, 0, strip_LEN); read > 0; read = input.Read(r, 0, strip_LEN))
            {
                progression = flate.ListDatabase(r, 0, read);
                if (progression > 0)
                {
                    input.Position = input.Position - progression;
                    break;
                }

            }

            // finish
            flate.PrintActivity();
            flate.TestStub();
            output.Position = 0;
        }

        /// <summary>
        /// Decodes the whole input with queryHeader into a new block stream. The byte count is not
        /// used.
        /// </summary>
        internal static PdfBlockStream ProcessLine(Stream input)
        {
            PdfBlockStream bs = new PdfBlockStream();
            long length = FlateProcess(input, bs, ConnectionOptions.queryHeader);
            return bs;
        }

        /// <summary>
        /// Decodes the whole input into a caller-supplied stream, which FlateProcess leaves rewound
        /// to 0.
        /// </summary>
        internal static void ProcessLine(Stream input, PdfStream output)
        {
            long length = FlateProcess(input, output, ConnectionOptions.queryHeader);
        }

        /// <summary>
        /// Rewinds the input first so the whole stream is encoded, whatever its position.
        /// </summary>
        internal static PdfBlockStream BuildActivity(Stream input)
        {
            input.Position = 0;
            PdfBlockStream bs = new PdfBlockStream();
            long length = FlateProcess(input, bs, ConnectionOptions.addressInstance);
            return bs;
        }

        /// <summary>
        /// Encodes the whole input, since it is rewound first, and returns the number of bytes
        /// written to output. The output is left at position 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static long FlateEncode(Stream input, Stream output)
        {
            input.Position = 0;
            return FlateProcess(input, output, ConnectionOptions.addressInstance);
        }

        /// <summary>
        /// Undoes a row predictor into a new block stream and returns it rewound.
        /// </summary>
        internal static PdfStream DisconnectCommand(Stream input, PdfCosDictionary parms)
        {
            PdfBlockStream dst = new PdfBlockStream();
            DisconnectCommand(input, parms, dst, true);
            return dst;
        }

        /// <summary>
        /// Reads four integer entries from parms into predictorVal, bpcVal, colorsVal and
        /// columnsVal, with defaults 0, 8, 1 and 1, then undoes the chosen row predictor. Predictor
        /// values other than 0, 1, 2 and 10 to 15 write nothing.
        /// </summary>
        internal static void DisconnectCommand(Stream input, PdfCosDictionary parms, PdfStream output, bool rewind)
        {
            int predictorVal;
            predictorVal = parms.OrderStub(FileCollection.DetachQueue(455700), 0);

            int bpcVal = parms.OrderStub(FileCollection.DetachQueue(77510), 8);
            int colorsVal = parms.OrderStub(FileCollection.DetachQueue(451890), 1);
            int columnsVal = parms.OrderStub(FileCollection.DetachQueue(452095), 1);

            // This guard keeps the row-size arithmetic within int range. If any value is zero or
            // negative, or a product would overflow, neither predictor decoder runs.
            bool validLayout = columnsVal > 0 && colorsVal > 0 && bpcVal > 0
                && (long)columnsVal * colorsVal <= int.MaxValue
                && (long)columnsVal * colorsVal * bpcVal <= int.MaxValue;

            // src_row is the number of bytes in a row, rounded up; pixel_bytes is the number of
            // bytes per pixel, at least 1 and never more than a row. Example: 5 columns, 3 colors
            // at 8 bits give 15 and 3. Example: 10 columns, 1 color at 1 bit give 2 and 1.
            int src_row = validLayout ? (int)(((long)columnsVal * colorsVal * bpcVal + 7) / 8) : 0;
            int pixel_bytes = validLayout ? (int)Math.Min(((long)colorsVal * bpcVal + 7) / 8, src_row) : 0;

            // Predictor 0 needs a PdfBlockStream input because it uses WriteTo. Predictor 1 copies
            // the data in 64 KB blocks.
            switch (predictorVal)
            {
                case 0:
                    (input as PdfBlockStream).WriteTo(output);
                    break;
                case 1:
                    byte[] rowBytes = new byte[1024 * 64];
                    while (true)
                    {
                        int length = input.Read(rowBytes, 0, rowBytes.Length);
                        if (length <= 0)
                            break;
                        output.Write(rowBytes, 0, length);
                    }
                    break;
                case 2:
                    if (validLayout)
                        TiffPredictorDecode(input, src_row, columnsVal, colorsVal, bpcVal, output);
                    break;
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    if (validLayout)
                        PngPredictorDecode(input, src_row, pixel_bytes, output);
                    break;
            }

            // The wrapper passes true so its result is ready to read. ExtractWindow passes false
            // to keep the write position.
            if (rewind)
                output.Position = 0;
        }

        /// <summary>
        /// Undoes horizontal differencing one whole row at a time. Each sample is unpacked at its
        /// bit depth and added, modulo 2^bpc, to the previous sample of the same color in that row.
        /// The result is packed back into dst. Example: at 8 bits with 1 color, the row 10, 5, 250
        /// becomes 10, 15, 9.
        /// </summary>
        private static void TiffPredictorDecode(Stream input, int src_row, int columns, int colors, int bpc, PdfStream output)
        {
            byte[] src = new byte[src_row];
            byte[] dst = new byte[src_row];
            int[] rgb_prior = new int[colors];

            int a, b;
            for (b = 0; b < colors; b++)
                rgb_prior[b] = 0;

            while (true)
            {
                // A row that cannot be read whole ends decoding, so a trailing partial row is
                // dropped.
                if (input.Read(src, 0, src.Length) < src.Length)
                    return;

                // dst must start at zero because sub-byte samples are ORed into place below.
                Array.Clear(dst, 0, dst.Length);
                for (a = 0; a < columns; a++)
                {
                    for (b = 0; b < colors; b++)
                    {
                        int xValue = 0;
                        int i_src = a * colors + b;

                        switch (bpc)
                        {
                            case 1:
                                // Samples are packed from the most significant bit first. Example:
                                // at 1 bit, sample 10 lies in byte 1, shifted right by 5.
                                xValue = (src[i_src >> 3] >> (7 - (i_src & 7))) & 1;
                                break;
                            case 2:
                                xValue = (src[i_src >> 2] >> (3 - (i_src & 3)) * 2) & 3;
                                break;
                            case 4:
                                xValue = (src[i_src >> 1] >> (1 - (i_src & 1)) * 4) & 15;
                                break;
                            case 8:
                                xValue = src[i_src];
                                break;
                            case 3: break;
                        }

                        int PredictorValue = (xValue + rgb_prior[b]) % (1 << bpc);


                        switch (bpc)
                        {
                            case 1:
                                dst[i_src >> 3] |= (byte)(PredictorValue << (7 - (i_src & 7)));
                                break;
                            case 2:
                                dst[i_src >> 2] |= (byte)(PredictorValue << ((3 - (i_src & 3)) * 2));
                                break;
                            case 4:
                                dst[i_src >> 1] |= (byte)(PredictorValue << ((1 - (i_src & 1)) * 4));
                                break;
                            case 8:
                                dst[i_src] = (byte)PredictorValue;
                                break;
                            case 3: break;
                        }

                        rgb_prior[b] = PredictorValue;
                    }
                }

                output.Write(dst, 0, dst.Length);
                // The running values are reset so each row starts from zero.
                Array.Clear(rgb_prior, 0, rgb_prior.Length);
            }
        }

        /// <summary>
        /// Undoes PNG row filters. Each row starts with one method byte, followed by rowLength
        /// filtered bytes. prevRow keeps the last rebuilt row for the methods that look up. The
        /// input is rewound to 0 first, so decoding always starts from the beginning of the stream.
        /// </summary>
        private static void PngPredictorDecode(Stream input, int rowLength, int pixelBytes, PdfStream output)
        {
            byte[] src = new byte[rowLength];

            byte[] currRow = new byte[rowLength];
            byte[] prevRow = new byte[rowLength];

            input.Position = 0;

            int rowMethod = 0;
            bool oneMoreRow = true;
            while (oneMoreRow)
            {
                rowMethod = input.ReadByte();
                int readel = input.Read(src, 0, rowLength);
                switch (rowMethod)
                {
                    // With method 0 (None), the row is taken as is. For the first row prevRow is
                    // all zeros, so Up on the first row also copies the bytes unchanged.
                    case 0: // None
                        Buffer.BlockCopy(src, 0, currRow, 0, rowLength);
                        Buffer.BlockCopy(currRow, 0, prevRow, 0, rowLength);
                        break;
                    case 1: // Sub
                        // The first pixelBytes bytes have no left neighbour and are copied.
                        // Example with pixelBytes 3: byte 5 adds the rebuilt byte 2.
                        for (int i = 0; i < pixelBytes; i++)
                            currRow[i] = src[i];
                        for (int i = pixelBytes; i < rowLength; i++)
                            currRow[i] = (byte)(src[i] + currRow[i - pixelBytes]);
                        Array.Copy(currRow, prevRow, rowLength);
                        break;

                    case 2: // Up
                        for (int i = 0; i < rowLength; i++)
                            currRow[i] = (byte)(src[i] + prevRow[i]);
                        Array.Copy(currRow, prevRow, rowLength);
                        break;

                    case 3: // Average
                        // A missing left neighbour counts as 0, and the halving rounds down.
                        // Example: filtered 10, left 7 and above 4 give 10 + 5 = 15.
                        for (int i = 0; i < pixelBytes; i++)
                            currRow[i] = (byte)(src[i] + prevRow[i] / 2);
                        for (int i = pixelBytes; i < rowLength; i++)
                            currRow[i] = (byte)(src[i] + ((currRow[i - pixelBytes] + prevRow[i]) / 2));
                        Array.Copy(currRow, prevRow, rowLength);
                        break;

                    case 4: // Paeth
                        // The first pixel passes 0 for the left and upper-left neighbours, so
                        // Paeth chooses between zero and the byte above.
                        for (int i = 0; i < pixelBytes; i++)
                            currRow[i] = (byte)(src[i] + PaethPredictor(0, prevRow[i], 0));
                        for (int i = pixelBytes; i < rowLength; i++)
                            currRow[i] = (byte)(src[i] + PaethPredictor(currRow[i - pixelBytes], prevRow[i], prevRow[i - pixelBytes]));
                        Array.Copy(currRow, prevRow, rowLength);
                        break;

                    // At the end of input ReadByte returns -1, which reaches this branch. The loop
                    // ends and nothing is written for it.
                    default: //shouldn't happen...
                        oneMoreRow = false;
                        break;
                }
                if (rowMethod >= 0)
                    output.Write(currRow, 0, rowLength);
                // A row from a short read is still written, then decoding stops.
                if (readel < rowLength)
                    oneMoreRow = false;
            }
        }

        /// <summary>
        /// Removes the seven-pass PNG interlacing from already decompressed data. Each pass is
        /// decoded as its own small image, with its rows un-filtered into dst. The pixels are then
        /// placed at their positions in the full image in bs, which is filled and also returned.
        /// Only bit depths 1 and 8 are handled; any other depth throws PngDecodeException.
        /// </summary>
        internal static PdfBlockStream PrintActivity(Stream input, int width0, int height0, int bitDepth, int bytesPerPixel, PdfBlockStream bs)
        {
            int[] pass_columns = new int[7];
            int[] pass_rows = new int[7];

            // These are the pass sizes on the 8 by 8 interlace grid. Example: a 10 by 10 image
            // gives columns 2, 1, 3, 2, 5, 5, 10 and rows 2, 2, 1, 3, 2, 5, 5.
            pass_columns[0] = (width0 + 7) / 8; pass_rows[0] = (height0 + 7) / 8;
            pass_columns[1] = (width0 + 3) / 8; pass_rows[1] = (height0 + 7) / 8;
            pass_columns[2] = (width0 + 3) / 4; pass_rows[2] = (height0 + 3) / 8;
            pass_columns[3] = (width0 + 1) / 4; pass_rows[3] = (height0 + 3) / 4;
            pass_columns[4] = (width0 + 1) / 2; pass_rows[4] = (height0 + 1) / 4;
            pass_columns[5] = (width0) / 2; pass_rows[5] = (height0 + 1) / 2;
            pass_columns[6] = width0; pass_rows[6] = (height0) / 2;

            int src_row;
            PdfBlockStream dst = new PdfBlockStream();

            for (int i = 0; i < 7; i++)
            {
                switch (bitDepth)
                {
                    case 1:
                        // At depth 1, eight pixels share a byte; at depth 8, each pixel takes
                        // bytesPerPixel bytes.
                        src_row = (pass_columns[i] + 7) / 8;
                        break;
                    case 8:
                        src_row = pass_columns[i] * bytesPerPixel;
                        break;
                    default:
                        throw new PngDecodeException(FileCollection.DetachQueue(507204) + bitDepth.ToString());
                }
                // The buffers are allocated fresh for each pass, so prevRow starts at zero for the
                // first row of every pass, as each pass is filtered on its own.
                byte[] curRowAvg = new byte[src_row];
                byte[] currRow = new byte[src_row];
                byte[] prevRow = new byte[src_row];

                int y = 0, rowMethod = 0;

                while (y < pass_rows[i])
                {
                    rowMethod = input.ReadByte();

                    int SourceLen = input.Read(curRowAvg, 0, src_row);
                    // One row is written per iteration whatever its method byte, so each pass adds
                    // pass_rows[i] rows of src_row bytes to dst.
                    y++;

                    switch (rowMethod)
                    {
                        case 0: // None
                            Buffer.BlockCopy(curRowAvg, 0, currRow, 0, src_row);
                            Buffer.BlockCopy(currRow, 0, prevRow, 0, src_row);
                            break;

                        case 1: // Sub
                            for (int x = 0; x < bytesPerPixel; x++)
                                currRow[x] = curRowAvg[x];
                            for (int n = bytesPerPixel; n < src_row; n++)
                                currRow[n] = (byte)(curRowAvg[n] + currRow[n - bytesPerPixel]);
                            Array.Copy(currRow, prevRow, src_row);
                            break;

                        case 2: // Up
                            for (int x = 0; x < src_row; x++)
                                currRow[x] = (byte)(curRowAvg[x] + prevRow[x]);
                            Array.Copy(currRow, prevRow, src_row);
                            break;

                        case 3: // Average
                            for (int x = 0; x < bytesPerPixel; x++)
                                currRow[x] = (byte)(curRowAvg[x] + prevRow[x] / 2);
                            for (int x1 = bytesPerPixel; x1 < src_row; x1++)
                                currRow[x1] = (byte)(curRowAvg[x1] + ((currRow[x1 - bytesPerPixel] + prevRow[x1]) / 2));
                            Array.Copy(currRow, prevRow, src_row);
                            break;

                        case 4: // Paeth
                            for (int x = 0; x < bytesPerPixel; x++)
                                currRow[x] = (byte)(curRowAvg[x] + PaethPredictor(0, prevRow[x], 0));
                            for (int x1 = bytesPerPixel; x1 < src_row; x1++)
                                currRow[x1] = (byte)(curRowAvg[x1] + PaethPredictor(currRow[x1 - bytesPerPixel], prevRow[x1], prevRow[x1 - bytesPerPixel]));
                            Array.Copy(currRow, prevRow, src_row);
                            break;

                        default: //shouldn't happen...
                            break;
                    }

                    dst.Write(currRow, 0, src_row);
                }
            }

            // dst is rewound so the passes can be read back in the order they were written.
            dst.Position = 0;

            switch (bitDepth)
            {
                case 1:
                    src_row = (width0 + 7) / 8;
                    // The full image has (width0+7)/8 bytes per row. The pass helpers OR bits into
                    // these bytes one at a time.
                    bs.SetLength(src_row * height0);	// src_row * height

                    // The passes must run in this order because each one reads its part of dst in
                    // sequence.
                    DeinterlacePass1(bs, dst, pass_rows[0], pass_columns[0], src_row);
                    DeinterlacePass2(bs, dst, pass_rows[1], pass_columns[1], src_row);
                    DeinterlacePass3(bs, dst, pass_rows[2], pass_columns[2], src_row);
                    DeinterlacePass4(bs, dst, pass_rows[3], pass_columns[3], src_row);
                    DeinterlacePass5(bs, dst, pass_rows[4], pass_columns[4], src_row);
                    DeinterlacePass6(bs, dst, pass_rows[5], pass_columns[5], src_row);
                    DeinterlacePass7(bs, dst, pass_rows[6], pass_columns[6], src_row);
                    break;

                case 8:
                    // At depth 8, each pass pixel is read from dst in turn and written to its grid
                    // position in the full image.
                    bs.SetLength(width0 * height0 * bytesPerPixel);

                    byte[] newTmp = new byte[bytesPerPixel];
                    int column = 0;
                    int row = 0;
                    for (int pass = 0; pass < 7; pass++)
                    {
                        for (int cur_row = 0; cur_row < pass_rows[pass]; cur_row++)
                        {
                            for (int cur_col = 0; cur_col < pass_columns[pass]; cur_col++)
                            {
                                int srcLen = dst.Read(newTmp, 0, newTmp.Length);

                                switch (pass)
                                {
                                    // Example: in pass index 1, cur_row 0 and cur_col 1 map to
                                    // column 12 and row 0.
                                    case 0: column = 8 * cur_col; row = 8 * cur_row; break;
                                    case 1: column = 8 * cur_col + 4; row = 8 * cur_row; break;
                                    case 2: column = 4 * cur_col; row = 8 * cur_row + 4; break;
                                    case 3: column = 4 * cur_col + 2; row = 4 * cur_row; break;
                                    case 4: column = 2 * cur_col; row = 4 * cur_row + 2; break;
                                    case 5: column = 2 * cur_col + 1; row = 2 * cur_row; break;
                                    case 6: column = cur_col; row = 2 * cur_row + 1; break;
                                }

                                // Example: width0 10, bytesPerPixel 3, row 4 and column 2 give
                                // offset (40 + 2) * 3 = 126.
                                bs.Position = (row * width0 + column) * bytesPerPixel;
                                bs.Write(newTmp, 0, newTmp.Length);
                            }
                        }
                    }
                    break;
            }
            return bs;
        }

        /**
             * Paeth algorithm.
             */
        private static int PaethPredictor(int a, int b, int c)
        {
            // Predicts from the left (a), above (b) and upper-left (c) neighbours. It returns
            // whichever is nearest to a+b-c; p, q and pq are the distances of a, b and c from that
            // estimate. Ties prefer a, then b. Example: a=10, b=20, c=15 give distances 5, 5 and
            // 0, so c is returned.
            int p = b - c;
            int q = a - c;
            int pq = p + q;

            int absP = p < 0 ? -p : p;
            int absQ = q < 0 ? -q : q;
            int absPQ = pq < 0 ? -pq : pq;

            if (absP <= absQ && absP <= absPQ)
            {
                return a;
            }
            if (absQ <= absPQ)
            {
                return b;
            }
            return c;
        }
        /// <summary>
        /// Places 1-bit pixels from the first pass, which sit at columns 8k of rows 8b. Each input
        /// byte holds up to eight pass pixels. Pixel k lands in the top bit (0x80) of output byte
        /// i+k, because column 8(i+k) is the first bit of that byte. The position is set again
        /// before every Peek and write so each bit is ORed into the byte that was read.
        /// </summary>
        private static void DeinterlacePass1(PdfStream output, PdfStream input, int rows, int columns, int bytesPerRow)
        {
            int element;
            int startIndex;
            int addr;
            int relaxable;

            int currentItemValue;
            for (int b = 0; b < rows; b++)
            {
                for (int i = 0; i < columns; i += 8)
                {
                    element = input.ReadByte();
                    relaxable = System.Math.Min(8, columns - i);

                    addr = i;
                    startIndex = 8 * b;
                    for (; relaxable > 0; relaxable--)
                    {
                        currentItemValue = element & 0x80;

                        output.Position = startIndex * bytesPerRow + addr;
                        int pixel = output.Peek();
                        pixel = pixel | currentItemValue;

                        output.WriteByte((byte)pixel);

                        addr++;
                        element = element << 1;
                    }
                }
            }
        }
        /// <summary>
        /// Second-pass pixels sit at columns 8k+4 of rows 8b, which is bit 0x08 of output byte k.
        /// Otherwise the method works the same as the first pass.
        /// </summary>
        private static void DeinterlacePass2(PdfStream output, PdfStream input, int rows, int columns, int bytesPerRow)
        {
            int element;
            int startIndex;
            int addr;
            int relaxable;

            int currentItemValue;
            for (int b = 0; b < rows; b++)
            {
                for (int i = 0; i < columns; i += 8)
                {
                    element = input.ReadByte();
                    relaxable = System.Math.Min(8, columns - i);

                    addr = i;
                    startIndex = 8 * b;
                    for (; relaxable > 0; relaxable--)
                    {
                        currentItemValue = (element & 0x80) >> 4;

                        output.Position = startIndex * bytesPerRow + addr;
                        int pixel = output.Peek();
                        pixel = pixel | currentItemValue;
                        output.WriteByte((byte)pixel);
                        addr++;
                        element = element << 1;
                    }
                }
            }
        }

        /// <summary>
        /// Third-pass pixels sit at columns 4k of rows 8b+4, so two of them share an output byte,
        /// in bits 0x80 and 0x08. addr is reset once per row and carries on across input bytes. A
        /// leftover odd pixel sets only 0x80.
        /// </summary>
        private static void DeinterlacePass3(PdfStream output, PdfStream input, int rows, int columns, int bytesPerRow)
        {
            int addr;
            int startIndex;
            int element;
            int pixel;
            int temp;
            int relaxable;

            for (int b = 0; b < rows; b++)
            {
                addr = 0;
                startIndex = 4 + 8 * b;
                for (int i = 0; i < columns; i += 8)
                {
                    element = input.ReadByte();
                    relaxable = System.Math.Min(8, columns - i);

                    int index = relaxable / 2;
                    for (int j = 0; j < index; j++)
                    {
                        output.Position = startIndex * bytesPerRow + addr;
                        pixel = output.Peek();

                        temp = element & 0x080;
                        pixel = pixel | temp;
                        element = element << 1;

                        temp = (element & 0x080) >> 4;
                        pixel = pixel | temp;
                        element = element << 1;

                        output.WriteByte((byte)pixel);

                        addr++;


                    }
                    relaxable -= index * 2;
                    if (relaxable > 0)
                    {
                        temp = element & 0x080;
                        output.Position = startIndex * bytesPerRow + addr;
                        pixel = output.Peek();

                        pixel = pixel | temp;
                        output.WriteByte((byte)pixel);
                    }
                }
            }
        }

        /// <summary>
        /// Fourth-pass pixels sit at columns 4k+2 of rows 4b, which are bits 0x20 and 0x02 of each
        /// output byte. A leftover odd pixel sets 0x20.
        /// </summary>
        private static void DeinterlacePass4(PdfStream output, PdfStream input, int rows, int columns, int bytesPerRow)
        {
            int addr;
            int startIndex;
            int element;
            int pixel;
            int temp;
            int relaxable;

            for (int b = 0; b < rows; b++)
            {
                addr = 0;
                startIndex = 4 * b;
                for (int i = 0; i < columns; i += 8)
                {
                    element = input.ReadByte();
                    relaxable = System.Math.Min(8, columns - i);

                    int index = relaxable / 2;
                    for (int j = 0; j < index; j++)
                    {
                        output.Position = startIndex * bytesPerRow + addr;
                        pixel = output.Peek();

                        temp = (element & 0x080) >> 2;
                        pixel = pixel | temp;
                        element = element << 1;

                        temp = (element & 0x080) >> 6;
                        pixel = pixel | temp;
                        element = element << 1;

                        output.WriteByte((byte)pixel);

                        addr++;
                    }

                    relaxable -= index * 2;
                    if (relaxable > 0)
                    {
                        temp = (element & 0x080) >> 2;
                        output.Position = startIndex * bytesPerRow + addr;
                        pixel = output.Peek();

                        pixel = pixel | temp;
                        output.WriteByte((byte)pixel);
                    }
                }
            }
        }

        /// <summary>
        /// Fifth-pass pixels sit at columns 2k of rows 4b+2, so four share an output byte, in bits
        /// 0x80, 0x20, 0x08 and 0x02. The shifts in shiftArray place up to three leftover pixels
        /// into the next byte.
        /// </summary>
        private static void DeinterlacePass5(PdfStream output, PdfStream input, int rows, int columns, int bytesPerRow)
        {
            int addr, startIndex, element, pixel, temp, relaxable;

            int[] shiftArray = { 0, 2, 4 };

            for (int b = 0; b < rows; b++)
            {
                addr = 0;
                startIndex = 2 + 4 * b;
                int xLocation = 0;


                for (int i = 0; i < columns; i += 8)
                {
                    element = input.ReadByte();
                    relaxable = System.Math.Min(8, columns - i);

                    int index = relaxable / 4;
                    for (int j = 0; j < index; j++)
                    {
                        output.Position = startIndex * bytesPerRow + addr;
                        pixel = output.Peek();

                        temp = element & 0x080;
                        pixel = pixel | temp;
                        element = element << 1;

                        temp = (element & 0x080) >> 2;
                        pixel = pixel | temp;
                        element = element << 1;

                        temp = (element & 0x080) >> 4;
                        pixel = pixel | temp;
                        element = element << 1;

                        temp = (element & 0x080) >> 6;
                        pixel = pixel | temp;
                        element = element << 1;

                        output.WriteByte((byte)pixel);

                        addr++;
                    }
                    relaxable -= index * 4;

                    output.Position = startIndex * bytesPerRow + addr;
                    pixel = output.Peek();

                    // Leftover pixels, fewer than four, are ORed into the byte peeked just above,
                    // using the shifts in shiftArray.
                    while (relaxable > 0)
                    {
                        temp = (element & 0x080) >> shiftArray[xLocation];
                        pixel = pixel | temp;
                        element = element << 1;
                        xLocation++;
                        relaxable--;
                    }

                    output.WriteByte((byte)pixel);
                }
            }
        }

        /// <summary>
        /// Sixth-pass pixels sit at odd columns 2k+1 of rows 2b, which are bits 0x40, 0x10, 0x04
        /// and 0x01. The leftover shifts 1, 3 and 5 follow the same pattern.
        /// </summary>
        private static void DeinterlacePass6(PdfStream output, PdfStream input, int rows, int columns, int bytesPerRow)
        {
            int addr, startIndex, element, pixel, temp, relaxable;

            int[] shiftArray = { 1, 3, 5 };

            for (int b = 0; b < rows; b++)
            {
                addr = 0;
                startIndex = 2 * b;
                int xLocation = 0;


                for (int i = 0; i < columns; i += 8)
                {
                    element = input.ReadByte();
                    relaxable = System.Math.Min(8, columns - i);

                    int index = relaxable / 4;
                    for (int j = 0; j < index; j++)
                    {
                        output.Position = startIndex * bytesPerRow + addr;
                        pixel = output.Peek();

                        temp = (element & 0x080) >> 1;
                        pixel = pixel | temp;
                        element = element << 1;

                        temp = (element & 0x080) >> 3;
                        pixel = pixel | temp;
                        element = element << 1;

                        temp = (element & 0x080) >> 5;
                        pixel = pixel | temp;
                        element = element << 1;

                        temp = (element & 0x080) >> 7;
                        pixel = pixel | temp;
                        element = element << 1;

                        output.WriteByte((byte)pixel);

                        addr++;
                    }
                    relaxable -= index * 4;

                    output.Position = startIndex * bytesPerRow + addr;
                    pixel = output.Peek();

                    while (relaxable > 0)
                    {
                        temp = (element & 0x080) >> shiftArray[xLocation];
                        pixel = pixel | temp;
                        element = element << 1;
                        xLocation++;
                        relaxable--;
                    }

                    output.WriteByte((byte)pixel);
                }
            }
        }

        /// <summary>
        /// Seventh-pass pixels fill every column of the odd rows, so each pass row is already a
        /// complete image row and is copied whole. Example: b = 0 fills row 1.
        /// </summary>
        private static void DeinterlacePass7(PdfStream output, PdfStream input, int rows, int columns, int bytesPerRow)
        {
            int index;
            byte[] tempRow = new byte[bytesPerRow];
            for (int b = 0; b < rows; b++)
            {
                index = 2 * b + 1;
                int readdata = input.Read(tempRow, 0, bytesPerRow);
                output.Position = index * bytesPerRow;
                output.Write(tempRow, 0, bytesPerRow);
            }
        }
    }
}
