/*
 * Turns the raw bytes of a PDF content stream into decoded data by running the stream's filter
 * chain, and also holds the single decoders and the PNG de-interlacing used for images.
 * ConnectTemplate reads the stream's filter and decode-parameter entries into two parallel arrays,
 * so that parameters[i] belongs to filters[i], and moves predictor settings into a stage of their
 * own. BatchBuildMethod then pipes the data through each stage in order, each stage's output
 * becoming the next one's input. GenerateIcon does the same for all but the last stage and decodes
 * that last one straight into a preallocated PdfImageStream. Most decoders come in pairs: one
 * returns a new PdfBlockStream and one writes into a given output. Several stages swallow their
 * exceptions, so a stage that fails passes its data on undecoded or empty instead of throwing.
 */
namespace MivaFen.Core.Filters
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using MivaFen.Core.Cos;
    using MivaFen.Wpf;
    #region Filter

    /// <summary>
    /// Static helpers only; nothing is kept between calls, so every method works only on the
    /// streams and arrays it is given.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Filter
    {
        #region Methods

        /// <summary>
        /// Fills the caller's filters and parameters arrays from the stream's filter and
        /// decode-parameter entries. A single name or a single dictionary adds one element, an
        /// array is copied as it is, and any other value, including a missing entry, adds nothing.
        /// Both arrays are indexed from 0 below, so they must be passed in empty for filter i and
        /// parameter i to stay paired.
        /// </summary>
        internal static void ConnectTemplate(PdfCosStream stream, PdfCosArray filters, PdfCosArray parameters)
        {
            PdfCosObject filter = stream[PdfNames.Filter];

            PdfCosArray filterAsArray = filter as PdfCosArray;
            if (filterAsArray == null)
            {
                PdfCosName filterAsName = filter as PdfCosName;
                if (filterAsName != null)
                {
                    filters.Add(filterAsName);
                }
            }
            else
            {
                filters.AddRange(filterAsArray);
            }

            // DecodeParms follows the same single-or-array rule as Filter; an array is copied
            // whole, null entries included.
            PdfCosObject decodeParams = stream[PdfNames.DecodeParms];

            PdfCosArray decodeParamsAsArray = decodeParams as PdfCosArray;
            if (decodeParamsAsArray == null)
            {
                PdfCosDictionary decodeParamsAsDictionary = decodeParams as PdfCosDictionary;
                if (decodeParamsAsDictionary != null)
                {
                    parameters.Add(decodeParamsAsDictionary);
                }
            }
            else
            {
                parameters.AddRange(decodeParamsAsArray);
            }

            // Pads parameters with one null per filter, so parameters[i] exists for every filter
            // even when no decode parameters were given; two filters and one dictionary end as
            // [dict, null, null].
            for (int i = 0; i < filters.Length; i++)
            {
                parameters.Add(PdfCosNull.DisableDrive);
            }

            // filters.Length is read again on every pass, so a filter inserted at i + 1 below is
            // visited next; its name matches none of these branches, so it is left as it is.
            for (int i = 0; i < filters.Length; i++)
            {
                // The cast throws if an entry of the filter array is not a name.
                string filterName = ((PdfCosName)filters[i]).Value;

                if (filterName == MemoryInfo.BatchBuildMethod(27280) || filterName == MemoryInfo.BatchBuildMethod(27237))
                {
                    // For these two names the slot gets the stream object itself instead of a
                    // decode-parameter dictionary, and the decoder later built from this slot is
                    // handed that object.
                    parameters[i] = stream;

                }
                else if (filterName == MemoryInfo.BatchBuildMethod(453205) || filterName == MemoryInfo.BatchBuildMethod(504967))
                {
                    PdfCosDictionary parametersDictionary = parameters[i] as PdfCosDictionary;

                    if (parametersDictionary != null)
                    {
                        // The Height value lives on the stream and not in the decode parameters,
                        // so it is copied into them; with no dictionary in the slot nothing is
                        // copied.
                        parametersDictionary[PdfNames.Height] = stream[PdfNames.Height];
                    }

                }
                else if (filterName == MemoryInfo.BatchBuildMethod(454906) || filterName == MemoryInfo.BatchBuildMethod(504976) || filterName == MemoryInfo.BatchBuildMethod(455991) || filterName == MemoryInfo.BatchBuildMethod(504983))
                {
                    // For these four names a decode-parameter dictionary becomes a separate stage:
                    // the slot is set to null, and the name that BatchBuildMethod sends to
                    // ReplaceFile is inserted right after it, carrying the same dictionary.
                    // Filters [X] with parameters [dict] thus become [X, P] and [null, dict,
                    // null], so the main decoder runs without parameters and the predictor stage
                    // runs on its output.
                    PdfCosDictionary predictorParameters = parameters[i] as PdfCosDictionary;

                    if (predictorParameters != null)
                    {
                        parameters[i] = PdfCosNull.DisableDrive;

                        filters.Insert(i + 1, new PdfCosName(MemoryInfo.BatchBuildMethod(504992)));
                        parameters.Insert(i + 1, predictorParameters);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the data through every filter in order, replacing instance with each stage's output
        /// so the next stage reads the previous result. Names are compared through ToString. An
        /// unknown name, or a predictor stage with no dictionary, leaves instance unchanged, so the
        /// data passes through that stage as it is. stopAtEndOfData is passed to the decoder built
        /// from the stream-object slot and also picks between the two variants below.
        /// </summary>
        internal static PdfStream BatchBuildMethod(PdfStream input, PdfCosArray filters, PdfCosArray parameters, bool stopAtEndOfData)
        {
            PdfStream instance = input;

            for (int i = 0; i < filters.Length; i++)
            {
                string filterName = filters[i].ToString();

                if (filterName == MemoryInfo.BatchBuildMethod(452710) || filterName == MemoryInfo.BatchBuildMethod(505015))
                {
                    instance = LoadDisk(instance);

                }
                else if (filterName == MemoryInfo.BatchBuildMethod(452681) || filterName == MemoryInfo.BatchBuildMethod(505024))
                {
                    instance = ConnectPath(instance);

                }
                else if (filterName == MemoryInfo.BatchBuildMethod(458065) || filterName == MemoryInfo.BatchBuildMethod(451976))
                {
                    instance = AttachEmulator(instance);

                }
                else if (filterName == MemoryInfo.BatchBuildMethod(454906) || filterName == MemoryInfo.BatchBuildMethod(504976))
                {
                    // With stopAtEndOfData the CheckBuilder variant stops once the decoder reports
                    // unused bytes and moves the input back to them; otherwise CloseConnection
                    // feeds in the whole input.
                    if (stopAtEndOfData)
                    {
                        instance = CheckBuilder(instance);
                    }
                    else
                    {
                        instance = CloseConnection(instance);
                    }
                }
                else if (filterName == MemoryInfo.BatchBuildMethod(504992))
                {
                    // The predictor stage only runs when ConnectTemplate placed a dictionary here;
                    // with null the data passes through unchanged.
                    PdfCosDictionary dictionary = parameters[i] as PdfCosDictionary;

                    if (dictionary != null)
                    {
                        instance = ReplaceFile(instance, dictionary);
                    }
                }
                else if (filterName == MemoryInfo.BatchBuildMethod(453205) || filterName == MemoryInfo.BatchBuildMethod(504967))
                {
                    PdfCosDictionary decodeDictionary = parameters[i] as PdfCosDictionary;

                    // decodeDictionary is null when the slot held no dictionary, and it is passed
                    // on as it is.
                    TreeNodeInvoker invoker = new TreeNodeInvoker(decodeDictionary);
                    instance = invoker.BuildAssembly(instance);

                }
                else if (filterName == MemoryInfo.BatchBuildMethod(455649) || filterName == MemoryInfo.BatchBuildMethod(505033))
                {
                    // If this decoder throws, instance is never reassigned, so SetLength(0)
                    // empties the stream that was this stage's input and every later stage sees
                    // empty data.
                    try
                    {
                        PdfCosDictionary decodeDictionary = parameters[i] as PdfCosDictionary;

                        OutlineEventArgs decoder = new OutlineEventArgs(decodeDictionary);
                        instance = decoder.BatchBuildMethod(instance);
                    }
                    catch
                    {
                        instance.SetLength(0);
                    }
                }
                else if (filterName == MemoryInfo.BatchBuildMethod(27280) || filterName == MemoryInfo.BatchBuildMethod(27237))
                {
                    PdfCosDictionary decodeDictionary = parameters[i] as PdfCosDictionary;

                    PackageService decoder = new PackageService(decodeDictionary);
                    // The decoder takes stopAtEndOfData through its ConnectPath property before
                    // decoding starts.
                    decoder.ConnectPath = stopAtEndOfData;
                    PdfStream output = decoder.CheckBuilder(instance, false, true);

                    instance = output;

                }
                else if (filterName == MemoryInfo.BatchBuildMethod(455701) || filterName == MemoryInfo.BatchBuildMethod(27246))
                {
                    // width and height are locals and are dropped, so only the decoded bytes are
                    // kept; a failure is swallowed and instance stays this stage's input.
                    try
                    {
                        int width = 0;
                        int height = 0;
                        NetworkSettings decoder = new NetworkSettings();
                        instance = decoder.BatchBuildMethod(instance, false, 0, ref width, ref height);
                    }
                    catch
                    {
                    }

                }
                else if (filterName == MemoryInfo.BatchBuildMethod(455991) || filterName == MemoryInfo.BatchBuildMethod(504983))
                {
                    PdfCosDictionary decodeDictionary = parameters[i] as PdfCosDictionary;

                    LzwFilter decoder = new LzwFilter(decodeDictionary);
                    // BeginDecode runs outside the try, so an exception from it or from the
                    // constructor reaches the caller, while one thrown during decoding is
                    // swallowed and leaves instance as this stage's input.
                    decoder.BeginDecode();

                    try
                    {
                        instance = decoder.ShowDockingPane(instance);
                    }
                    catch
                    {
                    }
                }
            }

            // The result is rewound only when at least one filter was listed; with an empty filter
            // array the input comes back as given, its position untouched.
            if (instance != null)
            {
                if (filters.Length > 0)
                {
                    instance.Position = 0;
                }
            }

            return instance;
        }

        /// <summary>
        /// Decodes into a PdfImageStream: every filter but the last runs through BatchBuildMethod,
        /// and the last one writes straight into the image output. The last filter is removed from
        /// the caller's filters array, so that array is one shorter on return. With no filters a
        /// fixed default name takes the last filter's place, and that name copies the data in
        /// unchanged. width and height are passed by reference to one decoder, and height also
        /// sizes the preallocated output.
        /// </summary>
        internal static PdfImageStream GenerateIcon(PdfStream input, PdfCosArray filters, PdfCosArray parameters, bool decodeImage, bool stopAtEndOfData, bool dctFlag, int dctOption, int stripSize, ref int width, ref int height)
        {
            int lastFilterOrderIndex = filters.Length - 1;

            PdfCosName lastFilter = new PdfCosName(MemoryInfo.BatchBuildMethod(1972));
            PdfCosDictionary lastFilterDecodeDictionary = null;

            if (lastFilterOrderIndex >= 0)
            {
                lastFilter = filters[lastFilterOrderIndex] as PdfCosName;
                // Only filters shrinks; parameters keeps its last entry, and BatchBuildMethod
                // reads parameters only at the indexes of the filters that remain.
                lastFilterDecodeDictionary = parameters[lastFilterOrderIndex] as PdfCosDictionary;

                filters.RemoveAt(lastFilterOrderIndex);
            }

            PdfStream contentStream = BatchBuildMethod(input, filters, parameters, stopAtEndOfData);

            string lastFilterName = lastFilter.ToString();

            #region Decode

            PdfImageStream output;

            // When decodeImage is false and the last filter is one of these four names, that stage
            // is skipped and its still-encoded bytes are copied into an output sized from the full
            // intermediate stream.
            if ((lastFilterName == MemoryInfo.BatchBuildMethod(27280) || lastFilterName == MemoryInfo.BatchBuildMethod(27237) || lastFilterName == MemoryInfo.BatchBuildMethod(455701) || lastFilterName == MemoryInfo.BatchBuildMethod(27246)) && !decodeImage)
            {
                output = new PdfImageStream((int)contentStream.Length, 1);

                for (int j = 0; j < output.Strips.Length; j++)
                {
                    int bytesWritten = contentStream.Read(output.Strips[j], 0, output.Strips[j].Length);
                }
            }
            else
            {
                if (lastFilterName == MemoryInfo.BatchBuildMethod(455701) || lastFilterName == MemoryInfo.BatchBuildMethod(27246))
                {
                    // This decoder starts from an empty output, while the other decoders get one
                    // preallocated from stripSize and height.
                    output = new PdfImageStream(0, 0);
                }
                else
                {
                    output = new PdfImageStream(stripSize, height);
                }

                // The default name used for an empty chain copies the intermediate data into the
                // strips without decoding it.
                if (lastFilterName == MemoryInfo.BatchBuildMethod(1972))
                {
                    for (int j = 0; j < output.Strips.Length; j++)
                    {
                        int bytesWritten = contentStream.Read(output.Strips[j], 0, output.Strips[j].Length);
                    }
                }
                else if (lastFilterName == MemoryInfo.BatchBuildMethod(452710) || lastFilterName == MemoryInfo.BatchBuildMethod(505015))
                {
                    LoadDisk(contentStream, output);
                }
                else if (lastFilterName == MemoryInfo.BatchBuildMethod(452681) || lastFilterName == MemoryInfo.BatchBuildMethod(505024))
                {
                    ConnectPath(contentStream, output);
                }
                else if (lastFilterName == MemoryInfo.BatchBuildMethod(458065) || lastFilterName == MemoryInfo.BatchBuildMethod(451976))
                {
                    AttachEmulator(contentStream, output);
                }
                else if (lastFilterName == MemoryInfo.BatchBuildMethod(454906) || lastFilterName == MemoryInfo.BatchBuildMethod(504976))
                {
                    if (stopAtEndOfData)
                    {
                        CheckBuilder(contentStream, output);
                    }
                    else
                    {
                        CloseConnection(contentStream, output);
                    }
                }
                else if (lastFilterName == MemoryInfo.BatchBuildMethod(504992))
                {
                    // With no dictionary the predictor writes nothing and the output stays as it
                    // was allocated.
                    if (lastFilterDecodeDictionary != null)
                    {
                        // rewind is false because this method rewinds the output itself before
                        // returning.
                        ReplaceFile(contentStream, lastFilterDecodeDictionary, output, false);
                    }
                }
                else if (lastFilterName == MemoryInfo.BatchBuildMethod(453205) || lastFilterName == MemoryInfo.BatchBuildMethod(504967))
                {
                    TreeNodeInvoker invoker = new TreeNodeInvoker(lastFilterDecodeDictionary);

                    invoker.BuildAssembly(contentStream, output);
                }
                else if (lastFilterName == MemoryInfo.BatchBuildMethod(455649) || lastFilterName == MemoryInfo.BatchBuildMethod(505033))
                {
                    try
                    {
                        OutlineEventArgs decoder = new OutlineEventArgs(lastFilterDecodeDictionary);
                        decoder.BatchBuildMethod(contentStream, output);
                    }
                    catch
                    {
                        // A failure empties the output, so the caller gets a zero-length image and
                        // not part of one.
                        output.SetLength(0);
                    }
                }
                else if (lastFilterName == MemoryInfo.BatchBuildMethod(27280) || lastFilterName == MemoryInfo.BatchBuildMethod(27237))
                {
                    PackageService decoder = new PackageService(lastFilterDecodeDictionary);
                    decoder.ConnectPath = stopAtEndOfData;
                    decoder.CheckBuilder(contentStream, output, false, true);
                }
                else if (lastFilterName == MemoryInfo.BatchBuildMethod(455701) || lastFilterName == MemoryInfo.BatchBuildMethod(27246))
                {
                    try
                    {
                        NetworkSettings decoder = new NetworkSettings();
                        // dctFlag and dctOption go only to this decoder, and width and height
                        // reach the caller through the ref parameters; a failure is swallowed and
                        // whatever was written stays.
                        decoder.BatchBuildMethod(contentStream, output, dctFlag, dctOption, ref width, ref height);
                    }
                    catch
                    {
                    }
                }
                else if (lastFilterName == MemoryInfo.BatchBuildMethod(455991) || lastFilterName == MemoryInfo.BatchBuildMethod(504983))
                {
                    LzwFilter decoder = new LzwFilter(lastFilterDecodeDictionary);
                    decoder.BeginDecode();

                    try
                    {
                        decoder.Decode(contentStream, output);
                    }
                    catch
                    {
                    }
                }
            }
            #endregion

            // When a decoder wrote part of a preallocated output but stopped before its end,
            // DetachDeployment(255) is called; an output that is empty or fully written skips it.
            // The position is then reset so the caller reads from the start.
            if (output.Position > 0)
            {
                if (output.Position < output.Length)
                {
                    output.DetachDeployment(255);
                }
            }

            output.Position = 0;

            return output;
        }

        /// <summary>
        /// Run-length decoding into a new PdfBlockStream through the overload below, which returns
        /// it rewound.
        /// </summary>
        internal static PdfBlockStream AttachEmulator(Stream input)
        {
            PdfBlockStream output = new PdfBlockStream();
            AttachEmulator(input, output);

            return output;
        }

        /// <summary>
        /// Decodes run-length data: a length byte below 128 is followed by length + 1 literal
        /// bytes, a byte above 128 is followed by one byte repeated 257 - length times, and 128 or
        /// the end of input stops decoding. For example 2 'a' 'b' 'c' gives abc, and 254 'x' gives
        /// xxx.
        /// </summary>
        internal static void AttachEmulator(Stream input, PdfStream output)
        {
            byte[] buf = new byte[128];

            int length = 0;
            int read = 0;

            long maxSize = -1;
            bool forceBreak = false;

            // A preallocated PdfImageStream caps the decoded size at its length; any other output
            // grows freely, since maxSize stays -1.
            PdfImageStream imageOutput = output as PdfImageStream;
            if (imageOutput != null)
            {
                maxSize = imageOutput.Length;
            }

            while (true)
            {
                length = input.ReadByte();
                if (length == 128 || length == -1)
                {
                    break;
                }

                if (length < 128)
                {
                    if (maxSize != -1)
                    {
                        // A literal run that would pass the end of the image is cut to maxSize -
                        // Position - 1 and ends decoding; with 10 bytes of room and a length byte
                        // of 15, length becomes 9, so exactly the 10 bytes that fit are copied.
                        if ((length + 1) > (maxSize - output.Position))
                        {
                            length = (int)(maxSize - output.Position - 1);
                            forceBreak = true;
                        }
                    }

                    read = input.Read(buf, 0, length + 1);
                    output.Write(buf, 0, read);

                    // A short read means the input ended inside a literal run, so decoding stops
                    // after writing what was read.
                    if (read != length + 1 || forceBreak)
                    {
                        break;
                    }
                }
                else
                {
                    read = input.ReadByte();
                    if (read == -1)
                    {
                        break;
                    }

                    // Length bytes 129 to 255 give runs of 128 down to 2 copies.
                    for (int i = 0; i < (257 - length); i++)
                    {
                        output.WriteByte((byte)read);
                    }
                }
            }

            output.Position = 0;
        }

        /// <summary>
        /// Decodes through the overload below into a new PdfBlockStream, which comes back rewound.
        /// </summary>
        internal static PdfBlockStream LoadDisk(Stream input)
        {
            PdfBlockStream output = new PdfBlockStream();
            LoadDisk(input, output);

            return output;
        }

        /// <summary>
        /// Builds bytes from pairs of characters accepted by ContextFactory.BatchBuildMethod: the
        /// first gives the high 4 bits and the second the low 4 bits, each converted by
        /// ContextFactory.GenerateIcon. End of input stops decoding, and so does any character that
        /// is not accepted, is not '&gt;' and is not accepted by PathSite.AttachEmulator.
        /// </summary>
        internal static void LoadDisk(Stream input, PdfStream output)
        {
            int highByte = 0;
            int lowByte = 0;
            bool gotFirstByte = false;

            while (true)
            {
                int i = input.ReadByte();
                if (i < 0)
                {
                    break;
                }
                else if (ContextFactory.BatchBuildMethod(i))
                {
                    if (!gotFirstByte)
                    {
                        highByte = ContextFactory.GenerateIcon(i);

                        gotFirstByte = true;
                    }
                    else
                    {
                        lowByte = ContextFactory.GenerateIcon(i);
                        // Joins the two 4-bit values, so a first value of 0xA and a second of 0x3
                        // give the byte 0xA3.
                        lowByte = (highByte << 4) | lowByte;
                        output.WriteByte((byte)lowByte);

                        gotFirstByte = false;
                    }
                }
                //End of data
                else if (i == '\x003e')
                {
                    // A '>' after an odd number of characters writes the pending value as the high
                    // half with a zero low half, so a lone 0x7 becomes 0x70; after an even count
                    // nothing more is written.
                    if (!gotFirstByte)
                    {
                        break;
                    }

                    lowByte = highByte << 4;
                    output.WriteByte((byte)lowByte);
                    break;
                }
                // Must be white space
                else if (!PathSite.AttachEmulator(i))
                {
                    break;
                }
            }

            output.Position = 0;
        }

        /// <summary>
        /// Decodes through the overload below into a new PdfBlockStream, which comes back rewound.
        /// </summary>
        internal static PdfBlockStream ConnectPath(Stream input)
        {
            PdfBlockStream output = new PdfBlockStream();
            ConnectPath(input, output);

            return output;
        }

        /// <summary>
        /// Decodes base-85 text: the characters '!' to 'u' stand for the digits 0 to 84, five
        /// digits make one 32-bit value that is written as four bytes with the high byte first, 'z'
        /// at a group boundary stands for four zero bytes, and '~' ends the data. Characters
        /// accepted by PathSite.AttachEmulator are skipped; any other character stops decoding.
        /// </summary>
        internal static void ConnectPath(Stream input, PdfStream output)
        {
            int n = 0;
            int b = 0;

            while (true)
            {
                int i = input.ReadByte();
                if (i < 0)
                {
                    break;
                }
                else if (i >= '!' && i <= 'u')
                {
                    // The fifth digit completes the group, and b holds the digits' value in base
                    // 85; the digits 0, 0, 0, 1, 0 give 85 and write 00 00 00 55.
                    if (n == 4)
                    {
                        b = (b * 85) + (i - 33);

                        output.WriteByte((byte)((b >> 24) & 0xff));
                        output.WriteByte((byte)((b >> 16) & 0xff));
                        output.WriteByte((byte)((b >> 8) & 0xff));
                        output.WriteByte((byte)(b & 0xff));

                        b = 0;
                        n = 0;
                    }
                    else
                    {
                        b = (b * 85) + (i - 33);
                        n++;
                    }
                }
                else if (i == 'z' && n == 0)
                {
                    output.WriteByte((byte)0);
                    output.WriteByte((byte)0);
                    output.WriteByte((byte)0);
                    output.WriteByte((byte)0);
                }
                // End of data
                else if (i == '~')
                {
                    // The character after '~' is read and dropped, consuming the second character
                    // of the end marker.
                    i = input.ReadByte();
                    // A last partial group of n digits gives n - 1 bytes: b is scaled as if the
                    // missing 5 - n digits were there, and the low bytes that are then dropped are
                    // filled with ones, so the kept bytes round up. With n = 2, b is multiplied by
                    // 85^3 = 614125 and 0xFFFFFF is added, and only the top byte is kept.
                    switch (n)
                    {
                        case 0:
                        case 1:
                            // Error: partial data, ignore it.
                            break;
                        case 2:
                            b = (b * 614125) + 16777215;
                            output.WriteByte((byte)((b >> 24) & 0xff));
                            break;
                        case 3:
                            b = (b * 7225) + 65535;
                            output.WriteByte((byte)((b >> 24) & 0xff));
                            output.WriteByte((byte)((b >> 16) & 0xff));
                            break;
                        case 4:
                            b = (b * 85) + 255;
                            output.WriteByte((byte)((b >> 24) & 0xff));
                            output.WriteByte((byte)((b >> 16) & 0xff));
                            output.WriteByte((byte)((b >> 8) & 0xff));
                            break;
                        default:
                            break;
                    }
                    break;
                }
                //Must be white space
                else if (!PathSite.AttachEmulator(i))
                {
                    break;
                }
            }

            output.Position = 0;
        }

        /// <summary>
        /// Feeds the whole input, 4096 bytes at a time, into a DialogTable that writes to output,
        /// then calls EditToolbar and DeletePath to finish. mode sets the table's behaviour; the
        /// callers pass AssistantInfo.timerID or AssistantInfo.handlerHeader. Any exception, from
        /// the finishing calls too, is swallowed, and the result is how far output's position moved
        /// from where it started; output is then rewound to 0.
        /// </summary>
        private static long SelectActivator(Stream input, Stream output, AssistantInfo mode)
        {
            long initialPosition = output.Position;

            int bufferSize = 4096;
            byte[] buffer = new byte[bufferSize];

            DialogTable lzw = new DialogTable(output, mode, TreeNodeTree.currentLine);

            try
            {
                int readBytes = input.Read(buffer, 0, bufferSize);

                while (readBytes > 0)
                {

                    // The returned size is not used here, unlike in CheckBuilder, so all of the
                    // input is fed in.
                    int size = lzw.GenerateMenuItem(buffer, 0, readBytes);
                    readBytes = input.Read(buffer, 0, bufferSize);
                }

                lzw.EditToolbar();
                lzw.DeletePath();

            }
            catch
            {
            }

            long length = output.Position;
            output.Position = 0;

            return length - initialPosition;
        }

        /// <summary>
        /// Decodes through the stopping variant below into a new PdfBlockStream; input is left just
        /// after the data that was used.
        /// </summary>
        internal static PdfBlockStream CheckBuilder(Stream input)
        {
            PdfBlockStream output = new PdfBlockStream();
            CheckBuilder(input, output);

            return output;
        }

        /// <summary>
        /// Works like SelectActivator in AssistantInfo.timerID mode, but a positive result from
        /// GenerateMenuItem counts the bytes at the end of the chunk that were not used. Input is
        /// moved back by that many bytes and feeding stops, so the caller's input sits right after
        /// the decoded data; if 4096 bytes were read and 100 come back, input ends 100 bytes before
        /// where the read left it. Exceptions are not caught here.
        /// </summary>
        private static void CheckBuilder(Stream input, PdfStream output)
        {
            int bufferSize = 4096;
            int size = 0;
            byte[] buffer = new byte[bufferSize];

            DialogTable lzw = new DialogTable(output, AssistantInfo.timerID, TreeNodeTree.currentLine);

            int readBytes = input.Read(buffer, 0, bufferSize);

            while (readBytes > 0)
            {
                size = lzw.GenerateMenuItem(buffer, 0, readBytes);

                if (size > 0)
                {
                    // Setting Position directly needs a seekable input.
                    input.Position = input.Position - size;
                    break;
                }

                readBytes = input.Read(buffer, 0, bufferSize);
            }

            // The finishing calls run whether feeding stopped early or at the end of input.
            lzw.EditToolbar();
            lzw.DeletePath();

            output.Position = 0;
        }

        /// <summary>
        /// Decodes all of input in AssistantInfo.timerID mode into a new PdfBlockStream; the byte
        /// count is dropped.
        /// </summary>
        internal static PdfBlockStream CloseConnection(Stream input)
        {
            PdfBlockStream output = new PdfBlockStream();
            long writeBytes = SelectActivator(input, output, AssistantInfo.timerID);

            return output;
        }

        /// <summary>
        /// Writes into the given output, which SelectActivator leaves rewound; the byte count is
        /// dropped.
        /// </summary>
        internal static void CloseConnection(Stream input, PdfStream output)
        {
            long writeBytes = SelectActivator(input, output, AssistantInfo.timerID);
        }

        /// <summary>
        /// Rewinds input first so the whole stream is processed, then runs it in
        /// AssistantInfo.handlerHeader mode into a new PdfBlockStream.
        /// </summary>
        internal static PdfBlockStream SelectAssistant(System.IO.Stream input)
        {
            input.Position = 0;

            PdfBlockStream output = new PdfBlockStream();

            SelectActivator(input, output, AssistantInfo.handlerHeader);

            return output;
        }

        /// <summary>
        /// Public form of SelectAssistant for any output stream: input is rewound to 0, the result
        /// is the number of bytes written past output's starting position, and output is left
        /// rewound to 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static long FlateEncode(Stream input, Stream output)
        {
            input.Position = 0;
            return SelectActivator(input, output, AssistantInfo.handlerHeader);
        }

        /// <summary>
        /// Predictor reversal into a new PdfBlockStream, which comes back rewound.
        /// </summary>
        internal static PdfStream ReplaceFile(Stream input, PdfCosDictionary parameters)
        {
            PdfBlockStream output = new PdfBlockStream();
            ReplaceFile(input, parameters, output, true);

            return output;
        }

        /// <summary>
        /// Reverses a predictor using the decode-parameter dictionary; the keys read through
        /// AddQueue default to predictor 0, 8 bits per component, 1 color and 1 column. Predictor 0
        /// copies the whole block stream, 1 copies the input as it is, 2 runs ShowDockingPane, and
        /// 10 to 15 run GenerateMenuItem; any other value writes nothing. rewind decides whether
        /// output is reset to its start afterwards.
        /// </summary>
        internal static void ReplaceFile(Stream input, PdfCosDictionary parameters, PdfStream output, bool rewind)
        {
            // SET VALUES FOR PREDICTOR
            int predictor = parameters.AddQueue(MemoryInfo.BatchBuildMethod(457051), 0);
            int bitsPerComponent = parameters.AddQueue(MemoryInfo.BatchBuildMethod(75117), 8);
            int colors = parameters.AddQueue(MemoryInfo.BatchBuildMethod(453429), 1);
            int columns = parameters.AddQueue(MemoryInfo.BatchBuildMethod(453634), 1);

            int rowSize = 0;
            int bpp = 0;
            bool validRow = false;

            // Works out the bytes per row and per pixel, guarding against overflow and against a
            // row longer than the whole input; if any check fails, validRow stays false and
            // predictors 2 and 10 to 15 write nothing. 8 bits, 3 colors and 100 columns give 24
            // bits per pixel, a 300-byte row and bpp 3; 1 bit, 1 color and 10 columns give a
            // 2-byte row and bpp 1.
            if (bitsPerComponent > 0 && colors > 0 && columns > 0)
            {
                long bitsPerPixel = (long)bitsPerComponent * colors;
                // Makes sure bitsPerPixel * columns + 7 stays within long before computing it.
                if (columns <= (long.MaxValue - 7) / bitsPerPixel)
                {
                    long rowBytes = (bitsPerPixel * columns + 7) / 8;
                    if (rowBytes <= int.MaxValue && rowBytes <= input.Length)
                    {
                        rowSize = (int)rowBytes;
                        // bpp is at least 1 even for pixels smaller than a byte, since the row
                        // filters use the byte one whole pixel to the left.
                        bpp = (int)((bitsPerPixel + 7) / 8);
                        validRow = true;
                    }
                }
            }

            switch (predictor)
            {
                case 0:
                    // No Predictor
                    ((PdfBlockStream)input).WriteTo(output);
                    break;

                case 1:
                    // No prediction
                    byte[] buffer = new byte[65536];
                    // Copies in 64 KB chunks until Read returns no data.
                    while (true)
                    {
                        int bytesRead = input.Read(buffer, 0, buffer.Length);
                        if (bytesRead <= 0)
                        {
                            break;
                        }

                        output.Write(buffer, 0, bytesRead);
                    }
                    break;

                case 2:
                    // TIFF Predictor 2
                    if (validRow)
                    {
                        ShowDockingPane(input, rowSize, columns, colors, bitsPerComponent, output);
                    }
                    break;

                // Every value from 10 to 15 takes the same path, because each row carries its own
                // filter-type byte, which GenerateMenuItem reads.
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    if (validRow)
                    {
                        GenerateMenuItem(input, rowSize, bpp, output);
                    }
                    break;
            }

            if (rewind)
            {
                output.Position = 0;
            }
        }

        /// <summary>
        /// Reverses horizontal differencing: each sample is stored as the difference from the
        /// previous sample of the same color component, so a running sum per component, taken
        /// modulo 2^bitsPerComponent, restores it. Only whole rows are processed, and the first
        /// short read ends the loop, so a partial last row is dropped. For 8-bit single-color data
        /// the row 5, 1, 2 becomes 5, 6, 8, and 200, 100 becomes 200, 44 because 300 wraps at 256.
        /// </summary>
        private static void ShowDockingPane(Stream input, int rowSize, int columns, int colors, int bitsPerComponent, PdfStream output)
        {
            byte[] buffer = new byte[rowSize];
            byte[] temp = new byte[rowSize];
            int[] color = new int[colors];

            for (int i = 0; i < colors; i++)
            {
                color[i] = 0;
            }

            while (true)
            {
                int bytesRead = input.Read(buffer, 0, buffer.Length);

                if (bytesRead < buffer.Length)
                {
                    break;
                }

                for (int column = 0; column < columns; column++)
                {
                    for (int i = 0; i < colors; i++)
                    {
                        int cIndex = 0;
                        // index counts samples from the row start; for depths below 8 bits it is
                        // split into a byte and a bit offset from the high end, so at 1 bit sample
                        // 10 sits in byte 1 at shift 7 - 2 = 5.
                        int index = column * colors + i;

                        switch (bitsPerComponent)
                        {
                            case 1:
                                cIndex = (buffer[index >> 3] >> (7 - (index & 0x7))) & 0x1;
                                break;
                            case 2:
                                cIndex = (buffer[index >> 2] >> ((3 - (index & 0x3)) << 1)) & 0x3;
                                break;
                            case 4:
                                cIndex = (buffer[index >> 1] >> ((1 - (index & 0x1)) << 2)) & 0xf;
                                break;
                            case 8:
                                cIndex = buffer[index];
                                break;
                            case 16:
                                break;
                            default:
                                break;
                        }

                        // color[i] holds the last restored sample of component i in this row.
                        int color1 = (cIndex + color[i]) % (1 << bitsPerComponent);

                        switch (bitsPerComponent)
                        {
                            case 1:
                                // Packing ORs bits into temp, which is why temp is cleared after
                                // every row.
                                temp[index >> 3] = (byte)(temp[index >> 3] | (color1 << (7 - (index & 0x7))));
                                break;
                            case 2:
                                temp[index >> 2] = (byte)(temp[index >> 2] | (color1 << ((3 - (index & 0x3)) << 1)));
                                break;
                            case 4:
                                temp[index >> 1] = (byte)(temp[index >> 1] | (color1 << ((1 - (index & 0x1)) << 2)));
                                break;
                            case 8:
                                temp[index] = (byte)color1;
                                break;
                            case 16:
                                break;
                            default:
                                break;
                        }

                        color[i] = color1;
                    }
                }

                output.Write(temp, 0, temp.Length);

                // Both the running sums and the packed row are reset, so the next row starts from
                // zero.
                Array.Clear(color, 0, color.Length);
                Array.Clear(temp, 0, temp.Length);
            }
        }

        /// <summary>
        /// Reverses PNG-style row filters: each row starts with one filter-type byte followed by
        /// rowSize filtered bytes, and pixelBytes is the distance to the same byte of the pixel to
        /// the left. Input is read from position 0. prevLine holds the restored row above and is
        /// all zeros for the first row. Decoding ends at end of input, after a short row (still
        /// written at full length), or after an unknown filter type, in which case the previous
        /// restored row is written again.
        /// </summary>
        private static void GenerateMenuItem(Stream input, int rowSize, int pixelBytes, PdfStream output)
        {
            byte[] buffer = new byte[rowSize];
            byte[] line = new byte[rowSize];
            byte[] prevLine = new byte[rowSize];

            input.Position = 0;

            int filterType = 0;

            bool moreRows = true;
            while (moreRows)
            {
                filterType = input.ReadByte();
                if (filterType < 0)
                {
                    break;
                }
                int read = input.Read(buffer, 0, rowSize);

                switch (filterType)
                {
                    case 0: //PNG_FILTER_NONE;
                        // None: the filtered bytes already are the restored bytes.
                        Buffer.BlockCopy(buffer, 0, line, 0, rowSize);
                        Buffer.BlockCopy(line, 0, prevLine, 0, rowSize);
                        break;

                    case 1: //PNG_FILTER_SUB;
                        for (int i = 0; i < pixelBytes; i++)
                        {
                            line[i] = buffer[i];
                        }
                        for (int i = pixelBytes; i < rowSize; i++)
                        {
                            // Sub adds the restored byte one pixel to the left; the first pixel
                            // has no left neighbour and is copied. With pixelBytes 1, the bytes
                            // 10, 5, 5 restore to 10, 15, 20.
                            line[i] = (byte)(buffer[i] + line[i - pixelBytes]);
                        }
                        Array.Copy(line, prevLine, rowSize);
                        break;

                    case 2: //PNG_FILTER_UP;
                        for (int i = 0; i < rowSize; i++)
                        {
                            // Up adds the byte directly above.
                            line[i] = (byte)(buffer[i] + prevLine[i]);
                        }
                        Array.Copy(line, prevLine, rowSize);
                        break;

                    // Average adds the floor of the mean of left and above, with left taken as 0
                    // for the first pixel; the sum is done in int, so left + above up to 510 does
                    // not wrap before halving.
                    case 3: //PNG_FILTER_AVERAGE;
                        for (int i = 0; i < pixelBytes; i++)
                        {
                            line[i] = (byte)(buffer[i] + prevLine[i] / 2);
                        }

                        for (int i = pixelBytes; i < rowSize; i++)
                        {
                            line[i] = (byte)(buffer[i] + ((line[i - pixelBytes] + prevLine[i]) / 2));
                        }

                        Array.Copy(line, prevLine, rowSize);
                        break;

                    case 4: //PNG_FILTER_PAETH;
                        for (int i = 0; i < pixelBytes; i++)
                        {
                            // Paeth adds whichever of left, above and upper-left DeletePath picks;
                            // for the first pixel, left and upper-left count as 0.
                            line[i] = (byte)(buffer[i] + DeletePath(0, prevLine[i], 0));
                        }

                        for (int i = pixelBytes; i < rowSize; i++)
                        {
                            line[i] = (byte)(buffer[i] + DeletePath(line[i - pixelBytes], prevLine[i], prevLine[i - pixelBytes]));
                        }

                        Array.Copy(line, prevLine, rowSize);
                        break;

                    default:
                        moreRows = false;
                        break;
                }

                output.Write(line, 0, rowSize);

                if (read < rowSize)
                {
                    moreRows = false;
                }
            }
        }

        /// <summary>
        /// De-interlaces a seven-pass PNG image (Adam7) into output. Each pass's reduced image is
        /// first unfiltered row by row into decodeOutput, the passes stored back to back, and then
        /// its pixels are scattered to their places in the full image. Only bit depths 1 and 8 are
        /// handled; any other throws PngDecodeException before output is touched. output is resized
        /// to the full image and returned, its position left where the last write ended.
        /// </summary>
        internal static PdfBlockStream EditToolbar(Stream input, int width, int height, int bitDepth, int bytesPerPixel, PdfBlockStream output)
        {
            int[] rowSize = new int[7];
            int[] noOfRows = new int[7];

            //reduced image 1
            rowSize[0] = (width + 7) / 8;
            noOfRows[0] = (height + 7) / 8;

            // reduced image 2
            rowSize[1] = (width + 3) / 8;
            noOfRows[1] = (height + 7) / 8;

            // reduced image 3
            rowSize[2] = (width + 3) / 4;
            noOfRows[2] = (height + 3) / 8;

            // reduced image 4
            rowSize[3] = (width + 1) / 4;
            noOfRows[3] = (height + 3) / 4;

            // reduced image 5
            rowSize[4] = (width + 1) / 2;
            noOfRows[4] = (height + 1) / 4;

            // reduced image 6
            rowSize[5] = width / 2;
            noOfRows[5] = (height + 1) / 2;

            // reduced image 7
            rowSize[6] = width;
            noOfRows[6] = height / 2;

            PdfBlockStream decodeOutput = new PdfBlockStream();
            int inputLength;
            for (int i = 0; i < 7; i++)
            {
                // inputLength is the byte length of one filtered row of this pass without its
                // filter-type byte: packed bits at depth 1, so 10 pixels need 2 bytes, and
                // bytesPerPixel bytes per pixel at depth 8.
                switch (bitDepth)
                {
                    case 1:
                        inputLength = (rowSize[i] + 7) / 8;
                        break;
                    case 8:
                        inputLength = rowSize[i] * bytesPerPixel;
                        break;
                    default:
                        throw new MivaFen.Imaging.Png.PngDecodeException(MemoryInfo.BatchBuildMethod(505046) + bitDepth);
                }
                // The buffers are new for each pass, so the first row of every pass is unfiltered
                // against a row of zeros.
                byte[] row = new byte[inputLength];
                byte[] line = new byte[inputLength];
                byte[] prevLine = new byte[inputLength];
                int k = 0;
                int filter = 0;
                while (k < noOfRows[i])
                {
                    // Each row starts with its filter-type byte; an unknown type leaves line as
                    // the previous row of this pass, and that row is written again.
                    filter = input.ReadByte();
                    input.Read(row, 0, inputLength);
                    k++;
                    switch (filter)
                    {
                        case 0: //PNG_FILTER_NONE;
                            Buffer.BlockCopy(row, 0, line, 0, inputLength);
                            Buffer.BlockCopy(line, 0, prevLine, 0, inputLength);
                            break;

                        case 1: //PNG_FILTER_SUB;
                            for (int l = 0; l < bytesPerPixel; l++)
                            {
                                line[l] = row[l];
                            }
                            for (int l = bytesPerPixel; l < inputLength; l++)
                            {
                                line[l] = (byte)(row[l] + line[l - bytesPerPixel]);
                            }
                            Array.Copy(line, prevLine, inputLength);
                            break;

                        case 2: //PNG_FILTER_UP;
                            for (int l = 0; l < inputLength; l++)
                            {
                                line[l] = (byte)(row[l] + prevLine[l]);
                            }
                            Array.Copy(line, prevLine, inputLength);

                            break;

                        case 3: //PNG_FILTER_AVERAGE;
                            for (int l = 0; l < bytesPerPixel; l++)
                            {
                                line[l] = (byte)(row[l] + prevLine[l] / 2);
                            }

                            for (int l = bytesPerPixel; l < inputLength; l++)
                            {
                                line[l] = (byte)(row[l] + ((line[l - bytesPerPixel] + prevLine[l]) / 2));
                            }

                            Array.Copy(line, prevLine, inputLength);

                            break;

                        case 4: //PNG_FILTER_PAETH;
                            for (int l = 0; l < bytesPerPixel; l++)
                            {
                                line[l] = (byte)(row[l] + DeletePath(0, prevLine[l], 0));
                            }

                            for (int l = bytesPerPixel; l < inputLength; l++)
                            {
                                line[l] = (byte)(row[l] + DeletePath(line[l - bytesPerPixel], prevLine[l], prevLine[l - bytesPerPixel]));
                            }
                            Array.Copy(line, prevLine, inputLength);

                            break;
                    }
                    decodeOutput.Write(line, 0, inputLength);
                }
            }
            decodeOutput.Position = 0;
            // decodeOutput now holds all passes back to back and is read in the same order to
            // place each pixel.
            switch (bitDepth)
            {
                case 1:
                    // At depth 1 the output is packed rows of (width + 7) / 8 bytes, and each
                    // helper below ORs its pass's bits into the right positions, so those bytes
                    // must start at zero.
                    inputLength = (width + 7) / 8;
                    output.SetLength(inputLength * height);
                    OpenDevice(output, decodeOutput, noOfRows[0], rowSize[0], inputLength);
                    OpenToolbar(output, decodeOutput, noOfRows[1], rowSize[1], inputLength);
                    SaveQueue(output, decodeOutput, noOfRows[2], rowSize[2], inputLength);
                    ToggleAspect(output, decodeOutput, noOfRows[3], rowSize[3], inputLength);
                    HideDialog(output, decodeOutput, noOfRows[4], rowSize[4], inputLength);
                    CopyDevice(output, decodeOutput, noOfRows[5], rowSize[5], inputLength);
                    ToggleQueue(output, decodeOutput, noOfRows[6], rowSize[6], inputLength);
                    break;
                case 8:
                    // At depth 8 each pixel is copied whole to offset (y * width + x) *
                    // bytesPerPixel, with x and y taken from the pass's start and step; in pass
                    // index 1, column 1 of row 0 lands at x = 12, y = 0.
                    output.SetLength(width * height * bytesPerPixel);
                    byte[] pixel = new byte[bytesPerPixel];
                    int x = 0;
                    int y = 0;
                    for (int pass = 0; pass < 7; pass++)
                    {
                        for (int rowIndex = 0; rowIndex < noOfRows[pass]; rowIndex++)
                        {
                            for (int columnIndex = 0; columnIndex < rowSize[pass]; columnIndex++)
                            {
                                decodeOutput.Read(pixel, 0, pixel.Length);
                                switch (pass)
                                {
                                    case 0:
                                        x = 8 * columnIndex;
                                        y = 8 * rowIndex;
                                        break;
                                    case 1:
                                        x = 8 * columnIndex + 4;
                                        y = 8 * rowIndex;
                                        break;
                                    case 2:
                                        x = 4 * columnIndex;
                                        y = 8 * rowIndex + 4;
                                        break;
                                    case 3:
                                        x = 4 * columnIndex + 2;
                                        y = 4 * rowIndex;
                                        break;
                                    case 4:
                                        x = 2 * columnIndex;
                                        y = 4 * rowIndex + 2;
                                        break;
                                    case 5:
                                        x = 2 * columnIndex + 1;
                                        y = 2 * rowIndex;
                                        break;
                                    case 6:
                                        x = columnIndex;
                                        y = 2 * rowIndex + 1;
                                        break;
                                }
                                output.Position = (y * width + x) * bytesPerPixel;
                                output.Write(pixel, 0, pixel.Length);
                            }
                        }
                    }
                    break;
            }
            return output;
        }

        /// <summary>
        /// Picks the Paeth predictor: the estimate is left + above - upperLeft, the neighbour
        /// closest to it wins, and ties go to left, then above. pa, pb1 and pc1 are the distances
        /// of left, above and upperLeft from the estimate. For left 10, above 20 and upperLeft 15
        /// the estimate is 15, so upperLeft is returned.
        /// </summary>
        private static int DeletePath(int left, int above, int upperLeft)
        {
            int p = above - upperLeft;
            int pb = left - upperLeft;
            int pc = p + pb;
            int pa = (p < 0) ? -p : p;
            int pb1 = (pb < 0) ? -pb : pb;
            int pc1 = (pc < 0) ? -pc : pc;
            return (pa <= pb1 && pa <= pc1) ? left : ((pb1 <= pc1) ? above : upperLeft);
        }

        /// <summary>
        /// Places pass 1 of a 1-bit image: its pixel k of row m sits at x = 8k, y = 8m, the top bit
        /// (0x80) of byte k in full-image row 8m. Each input byte carries up to eight pass pixels,
        /// taken from its top bit down, and each is ORed into its target byte so bits from other
        /// passes are kept.
        /// </summary>
        private static void OpenDevice(PdfStream output, PdfStream input, int rows, int columns, int stride)
        {
            for (int m = 0; m < rows; m++)
            {
                for (int i = 0; i < columns; i += 8)
                {
                    int r = input.ReadByte();
                    int w1 = Math.Min(8, columns - i);
                    int ci = i;
                    int rowaddr = 8 * m;
                    while (w1 > 0)
                    {
                        int z = r & 0x80;
                        // ci is both the pass pixel index and the target byte index, since pass-1
                        // pixels lie 8 pixels, one byte, apart.
                        output.Position = rowaddr * stride + ci;
                        int a = output.Peek();
                        a = a | z;
                        output.WriteByte((byte)a);
                        ++ci;
                        r <<= 1;
                        --w1;
                    }
                }
            }
        }

        /// <summary>
        /// Pass 2 pixels sit at x = 8k + 4 in rows 8m, bit 0x08 of byte k, so the top bit is
        /// shifted right by 4.
        /// </summary>
        private static void OpenToolbar(PdfStream output, PdfStream input, int rows, int columns, int stride)
        {
            for (int m = 0; m < rows; m++)
            {
                for (int i = 0; i < columns; i += 8)
                {
                    int r = input.ReadByte();
                    int w1 = Math.Min(8, columns - i);
                    int ci = i;
                    int rowaddr = 8 * m;
                    while (w1 > 0)
                    {
                        int z = (r & 0x80) >> 4;
                        output.Position = rowaddr * stride + ci;
                        int a = output.Peek();
                        a = a | z;
                        output.WriteByte((byte)a);
                        ++ci;
                        r <<= 1;
                        --w1;
                    }
                }
            }
        }

        /// <summary>
        /// Pass 3 pixels sit at x = 4k in rows 8m + 4, two per target byte at bits 0x80 and 0x08;
        /// an odd last pixel only sets 0x80. ci counts target bytes along the row.
        /// </summary>
        private static void SaveQueue(PdfStream output, PdfStream input, int rows, int columns, int stride)
        {
            for (int m = 0; m < rows; m++)
            {
                int ci = 0;
                int rowaddr = 4 + 8 * m;
                for (int i = 0; i < columns; i += 8)
                {
                    int r = input.ReadByte();
                    int w1 = Math.Min(8, columns - i);
                    int s = w1 / 2;
                    for (int j = 0; j < s; ++j)
                    {
                        output.Position = (rowaddr * stride) + ci;
                        int a = output.Peek();
                        int z = r & 0x80;
                        a = a | z;
                        r <<= 1;
                        z = (r & 0x80) >> 4;
                        a = a | z;
                        r <<= 1;
                        output.WriteByte((byte)a);
                        ++ci;
                    }
                    w1 -= s * 2;
                    if (w1 > 0)
                    {
                        int z = r & 0x80;
                        output.Position = (rowaddr * stride) + ci;
                        int a = output.Peek();
                        a = a | z;
                        output.WriteByte((byte)a);
                    }
                }
            }
        }

        /// <summary>
        /// Pass 4 pixels sit at x = 4k + 2 in rows 4m, two per target byte at bits 0x20 and 0x02.
        /// </summary>
        private static void ToggleAspect(PdfStream output, PdfStream input, int rows, int columns, int stride)
        {
            for (int m = 0; m < rows; m++)
            {
                int ci = 0;
                int rowaddr = 4 * m;
                for (int i = 0; i < columns; i += 8)
                {
                    int r = input.ReadByte();
                    int w1 = Math.Min(8, columns - i);
                    int s = w1 / 2;
                    for (int j = 0; j < s; ++j)
                    {
                        output.Position = (rowaddr * stride) + ci;
                        int a = output.Peek();
                        int z = (r & 0x80) >> 2;
                        a = a | z;
                        r <<= 1;
                        z = (r & 0x80) >> 6;
                        a = a | z;
                        r <<= 1;
                        output.WriteByte((byte)a);
                        ++ci;
                    }
                    w1 -= s * 2;
                    if (w1 > 0)
                    {
                        int z = (r & 0x80) >> 2;
                        output.Position = (rowaddr * stride) + ci;
                        int a = output.Peek();
                        a = a | z;
                        output.WriteByte((byte)a);
                    }
                }
            }
        }

        /// <summary>
        /// Pass 5 pixels sit at x = 2k in rows 4m + 2, four per target byte at bits 0x80, 0x20,
        /// 0x08 and 0x02. Pixels left after whole groups of four are ORed into one more byte
        /// through the shifts table; with none left, that byte is written back unchanged. A pass
        /// width of 6 fills one whole byte and puts the last two pixels at 0x80 and 0x20 of the
        /// next.
        /// </summary>
        private static void HideDialog(PdfStream output, PdfStream input, int rows, int columns, int stride)
        {
            // si indexes shifts and restarts on each row; leftovers only arise in a row's last
            // input byte, so at most three entries are needed.
            int[] shifts = { 0, 2, 4 };
            for (int m = 0; m < rows; m++)
            {
                int ci = 0;
                int rowaddr = 2 + 4 * m;
                int si = 0;
                for (int i = 0; i < columns; i += 8)
                {
                    int r = input.ReadByte();
                    int w1 = Math.Min(8, columns - i);
                    int s = w1 / 4;
                    for (int j = 0; j < s; ++j)
                    {
                        output.Position = (rowaddr * stride) + ci;
                        int a = output.Peek();
                        int z = r & 0x80;
                        a = a | z;
                        r <<= 1;
                        z = (r & 0x80) >> 2;
                        a = a | z;
                        r <<= 1;
                        z = (r & 0x80) >> 4;
                        a = a | z;
                        r <<= 1;
                        z = (r & 0x80) >> 6;
                        a = a | z;
                        r <<= 1;
                        output.WriteByte((byte)a);
                        ++ci;
                    }
                    w1 -= s * 4;
                    output.Position = (rowaddr * stride) + ci;
                    int a1 = output.Peek();
                    while (w1 > 0)
                    {
                        int z = (r & 0x80) >> shifts[si];
                        a1 = a1 | z;
                        r <<= 1;
                        ++si;
                        --w1;
                    }
                    output.WriteByte((byte)a1);
                }
            }
        }

        /// <summary>
        /// Pass 6 pixels sit at x = 2k + 1 in rows 2m, four per target byte at bits 0x40, 0x10,
        /// 0x04 and 0x01; leftovers use shifts 1, 3 and 5, the same way as in HideDialog.
        /// </summary>
        private static void CopyDevice(PdfStream output, PdfStream input, int rows, int columns, int stride)
        {
            int[] shifts = { 1, 3, 5 };
            for (int m = 0; m < rows; m++)
            {
                int ci = 0;
                int rowaddr = 2 * m;
                int si = 0;
                for (int i = 0; i < columns; i += 8)
                {
                    int r = input.ReadByte();
                    int w1 = Math.Min(8, columns - i);
                    int s = w1 / 4;
                    for (int j = 0; j < s; ++j)
                    {
                        output.Position = (rowaddr * stride) + ci;
                        int a = output.Peek();
                        int z = (r & 0x80) >> 1;
                        a = a | z;
                        r <<= 1;
                        z = (r & 0x80) >> 3;
                        a = a | z;
                        r <<= 1;
                        z = (r & 0x80) >> 5;
                        a = a | z;
                        r <<= 1;
                        z = (r & 0x80) >> 7;
                        a = a | z;
                        r <<= 1;
                        output.WriteByte((byte)a);
                        ++ci;
                    }
                    w1 -= s * 4;
                    output.Position = (rowaddr * stride) + ci;
                    int a1 = output.Peek();
                    while (w1 > 0)
                    {
                        int z = (r & 0x80) >> shifts[si];
                        a1 = a1 | z;
                        r <<= 1;
                        ++si;
                        --w1;
                    }
                    output.WriteByte((byte)a1);
                }
            }
        }

        /// <summary>
        /// Pass 7 covers every column of the odd rows 2m + 1, so each packed pass row already has
        /// the layout of a full image row and is copied whole, stride bytes at a time.
        /// </summary>
        private static void ToggleQueue(PdfStream output, PdfStream input, int rows, int columns, int stride)
        {
            byte[] buffer = new byte[stride];
            for (int i = 0; i < rows; i++)
            {
                int rowaddr = 2 * i + 1;
                int readBytes = input.Read(buffer, 0, stride);
                output.Position = rowaddr * stride;
                output.Write(buffer, 0, stride);
            }
        }
        #endregion
    }
    #endregion
}
