/*
 * Decodes stream data through the chain of filters named in a stream dictionary's Filter and
 * DecodeParms entries. InsertMethod first turns those entries into two parallel arrays and pads
 * the parameters with nulls. For some filter names it also moves the parameter dictionary into a
 * separate predictor step. ConnectActivity then runs each filter in order, each stage reading the
 * stream the previous one produced; RegisterClient does the same but holds back the last filter
 * and writes it straight into a strip-based PdfImageStream. The decoders here handle hex pairs,
 * base-85 groups, run-length bytes, BitmapTree runs, TIFF and PNG row predictors, and Adam7
 * de-interlacing, and most rewind their output to 0 so the next stage reads from the start.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Png;
using MivaFen;
using MivaFen.Win;

namespace MivaFen.Core.Filters
{
    /// <summary>
    /// The attribute hides the class from editor member lists; every member is static, so instances
    /// made by the public constructor carry no state.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Filter
    {
        public Filter()
        {

        }

        /// <summary>
        /// Appends to the caller's filters and decodeParms arrays from the stream dictionary, so
        /// that index i of one pairs with index i of the other. Each entry may be a single name or
        /// dictionary, or an array of them; a missing entry adds nothing. Both arrays are edited in
        /// place, and ConnectActivity and RegisterClient later read them with the same indexing.
        /// </summary>
        internal static void InsertMethod(PdfCosStream stream, PdfCosArray filters, PdfCosArray decodeParms)
        {
            // The Filter entry is tried first as an array and then as a single name; any other
            // type, or no entry, leaves filters unchanged.
            PdfCosArray array = stream[PdfNames.Filter] as PdfCosArray;
           
            if (array == null)
            {
                PdfCosName name = stream[PdfNames.Filter] as PdfCosName;

                if (name != null)
                {
                    filters.Add(name);
                }
            }
            else
            {
                filters.AddRange(array);
            }
           
            // DecodeParms is read the same way, as an array or as a single dictionary.
            array = stream[PdfNames.DecodeParms] as PdfCosArray;
            
            if (array == null)
            {
                PdfCosDictionary parms = stream[PdfNames.DecodeParms] as PdfCosDictionary;

                if (parms != null)
                {
                    decodeParms.Add(parms);
                }
            }
            else
            {
                decodeParms.AddRange(array);
            }
            
            int i;
           
            // Adds one null per filter after whatever parameters were found, so decodeParms always
            // has at least as many entries as filters and decodeParms[i] stays in range below.
            // Example: two filters with one parameter dictionary give three entries, the
            // dictionary followed by two nulls.
            for (i=0; i < filters.Length; i++)
            {
                decodeParms.Add(PdfCosNull.OrderStream);
            }
          
            // filters.Length is re-read on every pass, so entries inserted at i + 1 further down
            // are also visited.
            for (i = 0; i < filters.Length; i++)
            {
                // Only the name text is compared; each branch tests names from
                // ActivatorEditor.ConnectActivity, using the same numbers that ConnectActivity and
                // RegisterClient test for the matching decoder.
                string filterName = (filters[i] as PdfCosName).Value;
                
                if (filterName == ActivatorEditor.ConnectActivity(27280) || filterName == ActivatorEditor.ConnectActivity(27237))
                {
                    // For the two names that ConnectActivity and RegisterClient hand to
                    // StoreService, the stream object itself is stored in the parameter slot, and
                    // that slot is later cast to PdfCosDictionary when StoreService is built.
                    decodeParms[i] = stream;
                }
                else if (filterName == ActivatorEditor.ConnectActivity(486362) || filterName == ActivatorEditor.ConnectActivity(538703))
                {
                    // For the names handled by ContextLayout, the stream's Height is copied into
                    // an existing parameter dictionary; when the slot holds no dictionary nothing
                    // is added.
                    PdfCosDictionary parms = decodeParms[i] as PdfCosDictionary;

                    if (parms != null)
                    {
                        parms[PdfNames.Height] = stream[PdfNames.Height];
                    }
                }
                else if (filterName == ActivatorEditor.ConnectActivity(488014) || filterName == ActivatorEditor.ConnectActivity(538712) || filterName == ActivatorEditor.ConnectActivity(489033) || filterName == ActivatorEditor.ConnectActivity(538719))
                {
                    // For the names that ConnectActivity sends to SelectDisk or FindTemplate, or
                    // to LzwFilter, a parameter dictionary is moved to a new step. Its slot
                    // becomes null, and the name that ConnectActivity routes to ReduceGroup is
                    // inserted just after it together with the dictionary. Example: filters [X]
                    // and parameters [{parms}, null] become [X, P] and [null, {parms}, null], so X
                    // decodes without parameters and P then applies the predictor.
                    PdfCosDictionary parms = decodeParms[i] as PdfCosDictionary;

                    if (parms != null)
                    {
                        decodeParms[i] = PdfCosNull.OrderStream;

                        filters.Insert(i + 1, new PdfCosName(ActivatorEditor.ConnectActivity(538728)));
                        // Inserting into both arrays at the same index keeps filters and
                        // decodeParms aligned.
                        decodeParms.Insert(i + 1, parms);
                    }
                }
            }
        }
       
        /// <summary>
        /// Runs every filter in order, each stage reading the stream returned by the stage before;
        /// stage i takes its parameters from decodeParms[i], so the arrays must be aligned as
        /// InsertMethod leaves them. inlineImage picks FindTemplate over SelectDisk for one pair of
        /// names and is also passed to StoreService. A name that matches no branch is skipped and
        /// leaves the data unchanged. With no filters the input comes back as given.
        /// </summary>
        internal static PdfStream ConnectActivity(PdfStream input, PdfCosArray filters, PdfCosArray decodeParms, bool inlineImage)
        {
            PdfStream inputData = input;

            for (int i = 0; i < filters.Length; i++)
            {
                // ToString on the entry gives the text compared below; unlike InsertMethod, no
                // cast to PdfCosName is made.
                string filterName = filters[i].ToString();

                if (filterName == ActivatorEditor.ConnectActivity(485867) || filterName == ActivatorEditor.ConnectActivity(538751))
                {
                    // Each of these wrappers returns a new PdfBlockStream, so inputData now refers
                    // to a different stream than the one passed in.
                    inputData = SelectSolution(inputData);
                }
                else if (filterName == ActivatorEditor.ConnectActivity(485838) || filterName == ActivatorEditor.ConnectActivity(538760))
                {
                    inputData = DisconnectMemory(inputData);
                }
                else if (filterName == ActivatorEditor.ConnectActivity(491022) || filterName == ActivatorEditor.ConnectActivity(485156))
                {
                    inputData = OrderDockingPane(inputData);
                }
                else if (filterName == ActivatorEditor.ConnectActivity(488014) || filterName == ActivatorEditor.ConnectActivity(538712))
                {
                    // Inline data goes through FindTemplate, which stops at the end of the
                    // compressed data and steps the input back over bytes it did not consume;
                    // other data goes through SelectDisk, where RunFlate swallows decode errors.
                    if (inlineImage)
                    {
                        inputData = FindTemplate(inputData);
                    }
                    else
                    {
                        inputData = SelectDisk(inputData);
                    }
                }
                else if (filterName == ActivatorEditor.ConnectActivity(538728))
                {
                    // Without a parameter dictionary this step is skipped and the data passes
                    // through unchanged.
                    PdfCosDictionary flateParms = decodeParms[i] as PdfCosDictionary;
                    if (flateParms != null)
                    {
                        inputData = ReduceGroup(inputData, flateParms);
                    }
                }
                else if (filterName == ActivatorEditor.ConnectActivity(486362) || filterName == ActivatorEditor.ConnectActivity(538703))
                {
                    // ContextLayout takes its settings from the parameter slot, which is null when
                    // no dictionary was given; InsertMethod has copied Height into the dictionary
                    // when there is one.
                    ContextLayout faxFilter = new ContextLayout(decodeParms[i] as PdfCosDictionary);
                    inputData = faxFilter.UnregisterProcess(inputData);
                }
                else if (filterName == ActivatorEditor.ConnectActivity(488722) || filterName == ActivatorEditor.ConnectActivity(538769))
                {
                    try
                    {
                        FormQueue docTiffDecoder = new FormQueue(decodeParms[i] as PdfCosDictionary);
                        inputData = docTiffDecoder.ConnectActivity(inputData);
                    }
                    catch
                    {
                        // A failing decoder truncates the current data to zero length instead of
                        // passing the exception on, so later stages see an empty stream.
                        inputData.SetLength(0);
                    }
                }
                else if (filterName == ActivatorEditor.ConnectActivity(27280) || filterName == ActivatorEditor.ConnectActivity(27237))
                {
                    StoreService imageFilter = new StoreService(decodeParms[i] as PdfCosDictionary);
                    // StoreService's DisconnectMemory property is set from inlineImage before
                    // decoding; the two booleans passed to FindTemplate are fixed at false and
                    // true.
                    imageFilter.DisconnectMemory = inlineImage;
                    inputData = imageFilter.FindTemplate(inputData, false, true);
                }
                else if (filterName == ActivatorEditor.ConnectActivity(488774) || filterName == ActivatorEditor.ConnectActivity(27246))
                {
                    // If the converter throws, inputData stays the previous stage's stream, so
                    // later stages and the caller receive the bytes that were not converted.
                    try
                    {
                        // rowCount and rowBytes are filled in by the converter through ref, but
                        // this path reads neither.
                        int rowCount = 0, rowBytes = 0;
                        AssistantConverter jpeg2000Filter = new AssistantConverter();
                        inputData = jpeg2000Filter.ConnectActivity(inputData, false, 0, ref rowCount, ref rowBytes);
                    }
                    catch
                    {

                    }
                }
                else if (filterName == ActivatorEditor.ConnectActivity(489033) || filterName == ActivatorEditor.ConnectActivity(538719))
                {
                    LzwFilter lzwFilter = new LzwFilter(decodeParms[i] as PdfCosDictionary);
                    // BeginDecode runs before the try, so an exception there propagates; an
                    // exception during decoding leaves inputData as the previous stage's stream.
                    lzwFilter.BeginDecode();

                    try
                    {
                        inputData = lzwFilter.BatchBuildDatabase(inputData);
                    }
                    catch
                    {
                    }
                }
            }

            if (inputData != null)
            {
                // Rewinding only when at least one filter ran leaves an input stream that no
                // filter touched at the position the caller left it.
                if (filters.Length > 0)
                {
                    inputData.Position = 0;
                }
            }

            return inputData;
        }
       
        /// <summary>
        /// Decodes into a strip-based PdfImageStream. All filters but the last go through
        /// ConnectActivity into an intermediate stream, and the last filter writes directly into
        /// the output strips. stripSize and stripCount size the output, and the AssistantConverter
        /// path may update jpxResult and stripCount. When decodeImage is false, the encoded bytes
        /// are kept as they are for the StoreService and AssistantConverter names. The last entry
        /// is removed from the caller's filters array while decodeParms keeps all its entries, and
        /// ConnectActivity only walks the filters that remain.
        /// </summary>
        internal static PdfImageStream RegisterClient(PdfStream input, PdfCosArray filters, PdfCosArray decodeParms, bool decodeImage, bool inlineImage, bool jpxFlag, int jpxOption, int stripSize, ref int jpxResult, ref int stripCount)
        {
            int codeIndex = filters.Length - 1;
            // This default name is used when no filters are listed; its branch below copies the
            // input into the strips unchanged.
            PdfCosName filterName = new PdfCosName(ActivatorEditor.ConnectActivity(1972));
            PdfCosDictionary logicalBufferDict = null;

            if (codeIndex >= 0)
            {
                // The last filter's name and parameter dictionary are taken before the entry is
                // removed; logicalBufferDict stays null when that slot holds no dictionary.
                filterName = filters[codeIndex] as PdfCosName;
                logicalBufferDict = decodeParms[codeIndex] as PdfCosDictionary;

                filters.RemoveAt(codeIndex);
            }
            
            // If the last filter was the only one, the array is now empty and ConnectActivity
            // returns input without rewinding it.
            PdfStream inputData = ConnectActivity(input, filters, decodeParms, inlineImage);

            string filter = filterName.ToString();
            PdfImageStream outputData;
            bool rawImageData = false;

            // For the StoreService and AssistantConverter names with decodeImage false, the
            // encoded bytes are copied into a single strip as long as the data, and rawImageData
            // then skips all decoding below. Example: 5000 encoded bytes give one 5000-byte strip.
            if (filter == ActivatorEditor.ConnectActivity(27280) || filter == ActivatorEditor.ConnectActivity(27237) || filter == ActivatorEditor.ConnectActivity(488774) || filter == ActivatorEditor.ConnectActivity(27246))
            {
                if (decodeImage == false)
                {
                    outputData = new PdfImageStream((int)inputData.Length, 1);

                    for (int i = 0; i < outputData.Strips.Length; i++)
                    {
                        inputData.Read(outputData.Strips[i], 0, outputData.Strips[i].Length);
                    }

                    rawImageData = true;
                }
                else
                {
                    if (filter == ActivatorEditor.ConnectActivity(488774) || filter == ActivatorEditor.ConnectActivity(27246))
                    {
                        // The AssistantConverter path starts from an image stream with zero size
                        // and zero strips and receives stripCount by ref to report what it
                        // produced.
                        outputData = new PdfImageStream(0, 0);
                    }
                    else
                    {
                        outputData = new PdfImageStream(stripSize, stripCount);
                    }
                }
            }
            else
            {
                outputData = new PdfImageStream(stripSize, stripCount);
            }

            if (rawImageData == false)
            {
                if (filter == ActivatorEditor.ConnectActivity(1972))
                {
                    // Copies the input into the strips in order, with each Read filling at most
                    // one strip.
                    for (int i = 0; i < outputData.Strips.Length; i++)
                    {
                        int count = inputData.Read(outputData.Strips[i], 0, outputData.Strips[i].Length);
                    }
                }
                else if (filter == ActivatorEditor.ConnectActivity(485867) || filter == ActivatorEditor.ConnectActivity(538751))
                {
                    SelectSolution(inputData, outputData);
                }
                else if (filter == ActivatorEditor.ConnectActivity(485838) || filter == ActivatorEditor.ConnectActivity(538760))
                {
                    DisconnectMemory(inputData, outputData);
                }
                else if (filter == ActivatorEditor.ConnectActivity(491022) || filter == ActivatorEditor.ConnectActivity(485156))
                {
                    OrderDockingPane(inputData, outputData);
                }
                else if (filter == ActivatorEditor.ConnectActivity(488014) || filter == ActivatorEditor.ConnectActivity(538712))
                {
                    if (inlineImage)
                    {
                        // FlateDecodeInline is the stream-to-stream form that FindTemplate wraps;
                        // SelectDisk runs RunFlate.
                        FlateDecodeInline(inputData, outputData);
                    }
                    else
                    {
                        SelectDisk(inputData, outputData);
                    }
                }
                else if (filter == ActivatorEditor.ConnectActivity(538728))
                {
                    // Without a parameter dictionary nothing is written, and the strips stay as
                    // they were allocated.
                    if (logicalBufferDict != null)
                    {
                        // rewind is false because the output position is checked below, before the
                        // final rewind.
                        ReduceGroup(inputData, logicalBufferDict, outputData, false);
                    }
                }
                else if (filter == ActivatorEditor.ConnectActivity(486362) || filter == ActivatorEditor.ConnectActivity(538703))
                {
                    ContextLayout faxFilter = new ContextLayout(logicalBufferDict);
                    bool memBuffer = faxFilter.UnregisterProcess(inputData, outputData);
                }
                else if (filter == ActivatorEditor.ConnectActivity(488722) || filter == ActivatorEditor.ConnectActivity(538769))
                {
                    try
                    {
                        FormQueue docTiffDecoder = new FormQueue(logicalBufferDict);
                        docTiffDecoder.ConnectActivity(inputData, outputData);
                    }
                    catch
                    {
                        // A failing decoder leaves the image stream at zero length.
                        outputData.SetLength(0);
                    }
                }
                else if (filter == ActivatorEditor.ConnectActivity(27280) || filter == ActivatorEditor.ConnectActivity(27237))
                {
                    StoreService imageFilter = new StoreService(logicalBufferDict);
                    imageFilter.DisconnectMemory = inlineImage;
                    imageFilter.FindTemplate(inputData, outputData, false, true);
                }
                else if (filter == ActivatorEditor.ConnectActivity(488774) || filter == ActivatorEditor.ConnectActivity(27246))
                {
                    try
                    {
                        AssistantConverter jpeg2000Filter = new AssistantConverter();
                        // jpxFlag and jpxOption are passed through, and jpxResult and stripCount
                        // come back by ref, which is why stripCount is a ref parameter of this
                        // method.
                        jpeg2000Filter.ConnectActivity(inputData, outputData, jpxFlag, jpxOption, ref jpxResult, ref stripCount);
                    }
                    catch
                    {

                    }
                }
                else if (filter == ActivatorEditor.ConnectActivity(489033) || filter == ActivatorEditor.ConnectActivity(538719))
                {
                    LzwFilter lzwFilter = new LzwFilter(logicalBufferDict);
                    // As in ConnectActivity, BeginDecode runs outside the try, and an exception
                    // while decoding is swallowed, leaving whatever was already written.
                    lzwFilter.BeginDecode();

                    try
                    {
                        lzwFilter.Decode(inputData, outputData);
                    }
                    catch
                    {
                    }
                }
            }

            // Output that was written only part of the way (position above 0 and below length)
            // gets AllocateAssistant(255) applied; an untouched or exactly filled stream is left
            // alone. Example: length 1000 with 600 bytes written qualifies, while 0 or 1000 bytes
            // written does not.
            if (outputData.Position > 0)
            {
                if (outputData.Position < outputData.Length)
                {
                    outputData.AllocateAssistant(255);
                }
            }

            // The output is always rewound before it is returned, whatever the branch.
            outputData.Position = 0;
            return outputData;
        }
       
        /// <summary>
        /// Run-length decodes into a new PdfBlockStream, which comes back rewound to 0.
        /// </summary>
        internal static PdfBlockStream OrderDockingPane(Stream input)
        {
            PdfBlockStream retval = new PdfBlockStream();
            OrderDockingPane(input, retval);
            return retval;
        }
       
        /// <summary>
        /// Run-length decoder. A length byte below 128 copies the next value + 1 bytes literally, a
        /// byte above 128 repeats the following byte 257 - value times, and 128 or end of input
        /// stops. Example: 02 41 42 43 FE 5A 80 gives 41 42 43 5A 5A 5A. When output is a
        /// PdfImageStream, its Length caps literal runs so they end at the allocated size. The
        /// output is rewound at the end.
        /// </summary>
        internal static void OrderDockingPane(Stream input, PdfStream output)
        {
            // 128 bytes is the longest literal run, from a length byte of 127.
            byte[] buffer = new byte[128];
            int lengthFlag = 0;
            int readCount = 0;
            long limitedLength = -1;
            bool limited = false;

            PdfImageStream imageOutputStream = output as PdfImageStream;

            if (imageOutputStream != null)
            {
                // limitedLength stays -1 for any other output type, which means no cap.
                limitedLength = imageOutputStream.Length;
            }

            while (true)
            {
                lengthFlag = input.ReadByte();

                if (lengthFlag == 128 || lengthFlag == -1)
                {
                    break;
                }

                if (lengthFlag < 128)
                {
                    int count = lengthFlag + 1;

                    if (limitedLength != -1)
                    {
                        // Clamp example: limit 100, position 98 and length byte 9 (10 bytes) give
                        // lengthFlag 1, so only 2 bytes are copied and limited then stops
                        // decoding.
                        if (count > (limitedLength - output.Position))
                        {
                            lengthFlag = (int)(limitedLength - output.Position - 1);
                            limited = true;
                        }
                    }

                    readCount = input.Read(buffer, 0, lengthFlag + 1);
                    output.Write(buffer, 0, readCount);

                    // A short read means the input ended in the middle of a run; what was read is
                    // kept and decoding stops.
                    if (readCount != lengthFlag + 1 || limited)
                    {
                        break;
                    }
                }
                else
                {
                    // readCount holds the byte to repeat here, not a count.
                    readCount = input.ReadByte();

                    if (readCount == -1)
                    {
                        break;
                    }

                    // 257 - lengthFlag gives 128 copies for flag 129, down to 2 copies for flag
                    // 255.
                    for (int i = 0; i < 257 - lengthFlag; i++)
                    {
                        output.WriteByte((byte)readCount);
                    }
                }
            }

            output.Position = 0;
        }
       
        /// <summary>
        /// Hex-pair decodes into a new PdfBlockStream, which comes back rewound to 0.
        /// </summary>
        internal static PdfBlockStream SelectSolution(Stream input)
        {
            PdfBlockStream retval = new PdfBlockStream();
            SelectSolution(input, retval);
            return retval;
        }
        
        /// <summary>
        /// Hex-pair decoder. Bytes that ClientCollection.ConnectActivity accepts are turned into
        /// 4-bit values by ClientCollection.RegisterClient and paired, high half first, into one
        /// output byte. 0x3E ends the data, and a pending high half is then written with a zero low
        /// half. Any other byte lets decoding continue only if PaneAttribute.OrderDockingPane
        /// accepts it. End of input also stops decoding and drops a pending high half.
        /// </summary>
        internal static void SelectSolution(Stream input, PdfStream output)
        {
            int high = 0;
            int low = 0;
            bool hex = false;

            while (true)
            {
                int code = input.ReadByte();

                if (code < 0)
                {
                    break;
                }

                if (ClientCollection.ConnectActivity(code))
                {
                    if (hex == false)
                    {
                        high = ClientCollection.RegisterClient(code);
                        hex = true;
                    }
                    else
                    {
                        low = ClientCollection.RegisterClient(code);
                        // Example: values 4 and then 1 give (4 << 4) | 1 = 0x41.
                        low = (high << 4) | low;
                        output.WriteByte((byte)low);

                        hex = false;
                    }
                }
                else
                {
                    if (code == 0x3E)
                    {
                        if (hex == false)
                        {
                            break;
                        }

                        // Example: a pending high value of 7 at 0x3E is written as 0x70.
                        low = (high << 4);
                        output.WriteByte((byte)low);

                        break;
                    }
                    else
                    {
                        if (PaneAttribute.OrderDockingPane(code) == false)
                        {
                            break;
                        }
                    }
                }
            }

            output.Position = 0;
        }

        /// <summary>
        /// Base-85 decodes into a new PdfBlockStream, which comes back rewound to 0.
        /// </summary>
        internal static PdfBlockStream DisconnectMemory(Stream input)
        {
            PdfBlockStream retval = new PdfBlockStream();
            DisconnectMemory(input, retval);
            return retval;
        }
        
        /// <summary>
        /// Base-85 decoder. Each byte from 0x21 to 0x75 is a digit equal to byte - 0x21, and five
        /// digits form a 32-bit value written as four big-endian bytes. 0x7A at the start of a
        /// group writes four zero bytes. 0x7E ends the data and flushes a partial group. Other
        /// bytes are skipped when PaneAttribute.OrderDockingPane accepts them; otherwise, or at end
        /// of input, decoding stops and a partial group is dropped.
        /// </summary>
        internal static void DisconnectMemory(Stream input, PdfStream output)
        {
            int posCount = 0;
            int char5value = 0;

            while (true)
            {
                int code = input.ReadByte();

                if (code < 0)
                {
                    break;
                }

                if (code >= 0x21 && code <= 0x75)
                {
                    if (posCount == 4)
                    {
                        // The fifth digit completes the value. Example: digits 0, 0, 0, 1, 0 add
                        // up to 85 = 0x55, written as 00 00 00 55. Large groups wrap past int's
                        // range, but with default unchecked arithmetic the shifts and masks still
                        // pick out the correct low 32 bits.
                        char5value = char5value * 85 + (code - 0x21);
                        output.WriteByte((byte)((char5value >> 24) & 255));
                        output.WriteByte((byte)((char5value >> 16) & 255));
                        output.WriteByte((byte)((char5value >> 8) & 255));
                        output.WriteByte((byte)(char5value & 255));
                        char5value = 0;
                        posCount = 0;
                    }
                    else
                    {
                        char5value = char5value * 85 + (code - 0x21);
                        posCount += 1;
                    }
                }
                else if (code == 0x7A && posCount == 0)
                {
                    output.WriteByte((byte)(0));
                    output.WriteByte((byte)(0));
                    output.WriteByte((byte)(0));
                    output.WriteByte((byte)(0));
                }
                else if (code == 0x7E)
                {
                    // The byte after 0x7E is read and dropped.
                    code = input.ReadByte();

                    // A final group of n digits gives n - 1 bytes, and a lone digit gives none.
                    switch (posCount)
                    {
                        case 0:
                            break;
                        case 1:
                            break;
                        case 2:
                            {
                                // Two digits: the value is scaled by 85^3 = 614125 to the
                                // five-digit position and its lower 24 bits are filled, then only
                                // the top byte is kept.
                                char5value = char5value * 614125 + 16777215;
                                output.WriteByte((byte)((char5value >> 24) & 255));
                                break;
                            }
                        case 3:
                            {
                                // Three digits: the value is scaled by 85^2 = 7225 with its lower
                                // 16 bits filled, and two bytes are kept.
                                char5value = char5value * 7225 + 65535;
                                output.WriteByte((byte)((char5value >> 24) & 255));
                                output.WriteByte((byte)((char5value >> 16) & 255));
                                break;
                            }
                        case 4:
                            {
                                // Four digits: the value is scaled by one more 85 with its low
                                // byte filled, and three bytes are kept.
                                char5value = char5value * 85 + 255;
                                output.WriteByte((byte)((char5value >> 24) & 255));
                                output.WriteByte((byte)((char5value >> 16) & 255));
                                output.WriteByte((byte)((char5value >> 8) & 255));
                                break;
                            }

                    }

                    // 0x7E always ends decoding, whatever the group state.
                    break;
                }
                else
                {
                    if (PaneAttribute.OrderDockingPane(code) == false)
                    {
                        break;
                    }
                }
            }

            output.Position = 0;
        }

        /// <summary>
        /// Feeds the input in 4096-byte chunks to a BitmapTree that writes into output in the given
        /// mode, then finishes with DisconnectFile and AllocatePartition. Any exception is
        /// swallowed, so output keeps whatever was written before the failure. Returns how far
        /// output's position advanced and always leaves output rewound to 0. Example: a position of
        /// 10 before and 510 after returns 500.
        /// </summary>
        static long RunFlate(Stream input, Stream output, TreeNodeService mode)
        {
            // The start position is recorded so that the return value counts only the bytes
            // written by this call.
            long retPosition = output.Position;

            const int BUFFER_SIZE = 4096;
            byte[] buffer = new byte[BUFFER_SIZE];
            BitmapTree filter = new BitmapTree(output, mode, RegistryToken.previousNode);

            try
            {
                int count = input.Read(buffer, 0, BUFFER_SIZE);

                while (count > 0)
                {
                    int remain = filter.OpenRegistry(buffer, 0, count);
                    count = input.Read(buffer, 0, BUFFER_SIZE);
                }

                filter.DisconnectFile();
                filter.AllocatePartition();
            }

            catch
            {

            }

            long newPosition = output.Position;

            output.Position = 0;

            return newPosition - retPosition;
        }

        /// <summary>
        /// Runs FlateDecodeInline into a new PdfBlockStream and returns it rewound.
        /// </summary>
        internal static PdfBlockStream FindTemplate(Stream input)
        {
            PdfBlockStream retval = new PdfBlockStream();
            FlateDecodeInline(input, retval);
            return retval;
        }
        
        /// <summary>
        /// Unlike RunFlate, this stops as soon as OpenRegistry reports bytes it did not consume,
        /// and moves input back by that count so those bytes remain to be read from input; input
        /// must therefore be seekable. Exceptions are not caught here.
        /// </summary>
        static void FlateDecodeInline(Stream input, PdfStream output)
        {
            const int BUFFER_SIZE = 4096;

            int remain = 0;
            byte[] buffer = new byte[BUFFER_SIZE];
            BitmapTree filter = new BitmapTree(output, TreeNodeService.lastPath, RegistryToken.previousNode);

            int count = input.Read(buffer, 0, BUFFER_SIZE);

            while (count > 0)
            {
                remain = filter.OpenRegistry(buffer, 0, count);

                if (remain > 0)
                {
                    // Example: a 4096-byte read with 300 bytes left over moves input back 300
                    // bytes, so the next read from input starts at them.
                    input.Position -= remain;
                    break;
                }

                count = input.Read(buffer, 0, BUFFER_SIZE);
            }

            filter.DisconnectFile();
            filter.AllocatePartition();

            output.Position = 0;
        }
        
        /// <summary>
        /// Both SelectDisk overloads run RunFlate in lastPath mode and discard the returned byte
        /// count.
        /// </summary>
        internal static PdfBlockStream SelectDisk(Stream input)
        {
            PdfBlockStream retval = new PdfBlockStream();
            long length = RunFlate(input, retval, TreeNodeService.lastPath);
            return retval;
        }
        
        internal static void SelectDisk(Stream input, PdfStream output)
        {
            long length = RunFlate(input, output, TreeNodeService.lastPath);
        }
        
        /// <summary>
        /// Rewinds input first, so the whole stream is processed whatever was read before, and runs
        /// RunFlate in lastFont mode.
        /// </summary>
        internal static PdfBlockStream FindComponent(Stream input)
        {
            input.Position = 0;
            PdfBlockStream retval = new PdfBlockStream();
            long length = RunFlate(input, retval, TreeNodeService.lastFont);
            return retval;
        }
        
        /// <summary>
        /// Public form of the lastFont run: it rewinds input, writes into the caller's output and
        /// returns the byte count, with output left rewound to 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static long FlateEncode(Stream input, Stream output)
        {
            input.Position = 0;
            return RunFlate(input, output, TreeNodeService.lastFont);
        }
        
        /// <summary>
        /// Runs ReduceGroup into a new PdfBlockStream with rewind set to true.
        /// </summary>
        internal static PdfStream ReduceGroup(Stream input, PdfCosDictionary decodeParms)
        {
            PdfBlockStream retval = new PdfBlockStream();
            ReduceGroup(input, decodeParms, retval, true);
            return retval;
        }
        
        /// <summary>
        /// Applies the predictor named by a parameter dictionary. Predictor (default 0), bits per
        /// component (8), colors (1) and columns (1) are read through SplitCommand. Predictor 0
        /// writes the whole input block stream, 1 copies the rest of the input, 2 runs the TIFF
        /// predictor, and 10 to 15 run the PNG predictor. Any other predictor value writes nothing.
        /// rewind decides whether output is moved back to 0 afterwards.
        /// </summary>
        internal static void ReduceGroup(Stream input, PdfCosDictionary decodeParms, PdfStream output, bool rewind)
        {
            int predictor = decodeParms.SplitCommand(ActivatorEditor.ConnectActivity(490040), 0);
            int bitsPerComponent = decodeParms.SplitCommand(ActivatorEditor.ConnectActivity(76003), 8);
            int colors = decodeParms.SplitCommand(ActivatorEditor.ConnectActivity(486586), 1);
            int columns = decodeParms.SplitCommand(ActivatorEditor.ConnectActivity(486791), 1);

            int rawRowDataItems = 0;
            int dataItems = 0;
            // Zero or negative sizes are rejected before any row arithmetic.
            bool validLayout = bitsPerComponent > 0 && colors > 0 && columns > 0;

            if (validLayout)
            {
                long pixelBits = (long)bitsPerComponent * colors;
                // maxRowBits is the largest bit count whose byte length, (bits + 7) / 8, still
                // fits an int; dividing by columns rather than multiplying keeps the check itself
                // from overflowing.
                long maxRowBits = (long)int.MaxValue * 8 - 7;

                if (pixelBits > maxRowBits / columns)
                {
                    validLayout = false;
                }
                else
                {
                    // Row size and pixel size in whole bytes. Example: 8 bits, 3 colors and 100
                    // columns give 300 row bytes and 3 bytes per pixel; 1 bit, 1 color and 10
                    // columns give 2 row bytes and 1 byte per pixel.
                    rawRowDataItems = (int)((pixelBits * columns + 7) / 8);
                    dataItems = (int)((pixelBits + 7) / 8);
                }
            }

            // With an unusable layout, the row-based predictors are replaced by a plain copy, so
            // the data still passes through.
            if (!validLayout && predictor >= 2)
            {
                predictor = 1;
            }

            switch (predictor)
            {
                case 0:
                    (input as PdfBlockStream).WriteTo(output);
                    break;
                case 1:
                    {
                        const int BUFFER_SIZE = 65536;
                        byte[] buffer = new byte[BUFFER_SIZE];

                        while (true)
                        {
                            // Copies from input's current position in 64 KB chunks until Read
                            // returns 0.
                            int readed = input.Read(buffer, 0, BUFFER_SIZE);

                            if (readed <= 0)
                            {
                                break;
                            }

                            output.Write(buffer, 0, readed);
                        }
                    
                        break;
                    }
                case 2:
                    ApplyTiffPredictor(input, rawRowDataItems, columns, colors, bitsPerComponent, output);
                    break;
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    // The tag byte in each row chooses the PNG filter, so predictors 10 to 15 are
                    // treated alike; dataItems is the left-neighbour distance in bytes.
                    ApplyPngPredictor(input, rawRowDataItems, dataItems, output);
                    break;
            }

            if (rewind)
            {
                output.Position = 0;
            }
        }


        /// <summary>
        /// Undoes horizontal differencing row by row. Each sample is added to the decoded sample of
        /// the same color to its left, modulo 2^bitsPerComponent, and the left values start at 0 in
        /// every row. Samples are unpacked and packed again only for depths 1, 2, 4 and 8. A final
        /// row shorter than rowBytes is dropped. Example at 8 bits and 1 color: row 10 5 250
        /// decodes to 10 15 9, because 265 % 256 = 9.
        /// </summary>
        static void ApplyTiffPredictor(Stream input, int rowBytes, int columns, int colors, int bitsPerComponent, PdfStream output)
        {
            byte[] inRow = new byte[rowBytes];
            byte[] outRow = new byte[rowBytes];
            int[] left = new int[colors];

            for (int pos = 0; pos < colors; pos++)
            {
                left[pos] = 0;
            }

            while (true)
            {
                if (input.Read(inRow, 0, inRow.Length) < inRow.Length)
                {
                    break;
                }

                for (int col = 0; col < columns; col++)
                {
                    for (int pos = 0; pos < colors; pos++)
                    {
                        int bitValue = 0;
                        // bitAddress is the sample index within the row; for depths below 8 it
                        // selects a byte and a shift counted from the high bits. Example at 2
                        // bits: sample 5 is in byte 1 at shift (3 - 1) * 2 = 4.
                        int bitAddress = col * colors + pos;
                       
                        switch (bitsPerComponent)
                        {
                            case 1:
                                bitValue = (inRow[bitAddress >> 3] >> (7 - (bitAddress & 7))) & 1;
                                break;
                            case 2:
                                bitValue = (inRow[bitAddress >> 2] >> (3 - (bitAddress & 3)) * 2) & 3;
                                break;
                            case 4:
                                bitValue = (inRow[bitAddress >> 1] >> (1 - (bitAddress & 1)) * 4) & 15;
                                break;
                            case 8:
                                bitValue = inRow[bitAddress];
                                break;
                            case 3:
                                break;
                        }

                        int val = (bitValue + left[pos]) % (1 << bitsPerComponent);

                        switch (bitsPerComponent)
                        {
                            case 1:
                                // Packing ORs into outRow, which is why outRow is cleared after
                                // each row is written.
                                outRow[bitAddress >> 3] = (byte)(outRow[bitAddress >> 3] | (val << (7 - (bitAddress & 7))));
                                break;
                            case 2:
                                outRow[bitAddress >> 2] = (byte)(outRow[bitAddress >> 2] | (val << (3 - (bitAddress & 3)) * 2));
                                break;
                            case 4:
                                outRow[bitAddress >> 1] = (byte)(outRow[bitAddress >> 1] | (val << (1 - (bitAddress & 1)) * 4));
                                break;
                            case 8:
                                outRow[bitAddress] = (byte)val;
                                break;
                            case 3:
                                break;
                        }

                        left[pos] = val;
                    }
                }

                output.Write(outRow, 0, outRow.Length);
                // Clearing both arrays prepares the next row: outRow for the OR packing, and left
                // so the row starts from zero.
                Array.Clear(outRow, 0, outRow.Length);
                Array.Clear(left, 0, left.Length);
            }
        }

        /// <summary>
        /// Undoes PNG row filters. Each row is a tag byte followed by rowBytes bytes, and input is
        /// rewound to 0 first, so it must hold only predicted rows. priorRow receives the filtered
        /// bytes, currentRow the decoded row, and buffer keeps the previous decoded row (zeros
        /// before the first row) for the filters that use the row above. Tags 0 to 4 select none,
        /// left, up, average and Paeth, and bytes left of the first pixel count as zero. End of
        /// input ends the loop, and a short read ends it after that row is written.
        /// </summary>
        static void ApplyPngPredictor(Stream input, int rowBytes, int bytesPerPixel, PdfStream output)
        {
            byte[] priorRow = new byte[rowBytes];
            byte[] currentRow = new byte[rowBytes];
            byte[] buffer = new byte[rowBytes];

            input.Position = 0;

            int type = 0;
            bool allowRead = true;

            while (allowRead)
            {
                type = input.ReadByte();
                // Despite its name, priorRow receives this row's filtered bytes; the decoded
                // result is built in currentRow.
                int readBytes = input.Read(priorRow, 0, rowBytes);

                switch (type)            
                {
                    case 0:
                        // Tag 0: the filtered bytes are already the decoded row, and copying them
                        // into buffer keeps them as the row above for the next row.
                        Buffer.BlockCopy(priorRow, 0, currentRow, 0, rowBytes);
                        Buffer.BlockCopy(currentRow, 0, buffer, 0, rowBytes);
                        break;
                    case 1:
                        for (int i = 0; i < bytesPerPixel; i++)
                        {
                            currentRow[i] = priorRow[i];
                        }

                        // Left filter, example with 1 byte per pixel: raw 1 2 3 decodes to 1 3 6.
                        for (int i = bytesPerPixel; i < rowBytes; i++)
                        {
                            currentRow[i] = (byte)(priorRow[i] + currentRow[i- bytesPerPixel]);
                        }

                        Array.Copy(currentRow, buffer, rowBytes);
                        break;
                    case 2:
                        // Up filter, example: previous row 10 20 and raw 1 1 give 11 21; byte
                        // arithmetic wraps modulo 256.
                        for (int i = 0; i < rowBytes; i++)
                        {
                            currentRow[i] = (byte)(priorRow[i] + buffer[i]);
                        }

                        Array.Copy(currentRow, buffer, rowBytes);
                        break;
                    case 3:
                        for (int i = 0; i < bytesPerPixel; i++)
                        {
                            // For the first pixel the left value counts as 0, so only up / 2 is
                            // added.
                            currentRow[i] = (byte)(priorRow[i] + buffer[i] / 2);
                        }

                        for (int i = bytesPerPixel; i < rowBytes; i++)
                        {
                            // Average uses the integer mean of left and up. Example: left 10, up
                            // 21 and raw 5 give 5 + 15 = 20.
                            currentRow[i] = (byte)(priorRow[i] + (currentRow[i- bytesPerPixel] + buffer[i]) / 2);
                        }

                        Array.Copy(currentRow, buffer, rowBytes);
                        break;
                    case 4:
                        for (int i = 0; i < bytesPerPixel; i++)
                        {
                            // With left and upper-left both 0, PaethPredictor always returns up.
                            currentRow[i] = (byte)(priorRow[i] + PaethPredictor(0, buffer[i], 0));
                        }

                        for (int i = bytesPerPixel; i < rowBytes; i++)
                        {
                            currentRow[i] = (byte)(priorRow[i] + PaethPredictor(currentRow[i- bytesPerPixel], buffer[i], buffer[i- bytesPerPixel]));
                        }

                        Array.Copy(currentRow, buffer, rowBytes);
                        break;
                    default:
                        allowRead = false;
                        break;
                }

                // A type of -1 means end of input, so no row is written for it.
                if (type != -1)
                {
                    output.Write(currentRow, 0, rowBytes);
                }
                
                if (readBytes < rowBytes)
                {
                    allowRead = false;
                }
            }
        }

        /// <summary>
        /// De-interlaces the seven Adam7 passes of PNG image data into output. Each pass's rows are
        /// first unfiltered into the priorRow block stream, which then holds the passes back to
        /// back; the bytes are then moved to their pixel positions. Only 1-bit and 8-bit depths are
        /// handled, and any other depth throws PngDecodeException. bytesPerPixel is both the pixel
        /// size for 8-bit data and the left-neighbour distance used in unfiltering. output is
        /// resized and returned.
        /// </summary>
        internal static PdfBlockStream DisconnectFile(Stream input, int width, int height, int bitsPerComponent, int bytesPerPixel, PdfBlockStream output)
        {
            int[] analyzeHeight = new int[7];
            int[] analyzeWidth = new int[7];
           
            // analyzeHeight holds each pass's pixels per row and analyzeWidth its number of rows,
            // following the 8 x 8 Adam7 pattern. Example for a 10 x 10 image: pass 1 is 2 x 2,
            // pass 2 is 1 x 2, pass 3 is 3 x 1 and pass 7 is 10 x 5.
            analyzeHeight[0] = (width + 7) / 8;
            analyzeWidth[0] = (height + 7) / 8;

            analyzeHeight[1] = (width + 3) / 8;
            analyzeWidth[1] = (height + 7) / 8;

            analyzeHeight[2] = (width + 3) / 4;
            analyzeWidth[2] = (height + 3) / 8;

            analyzeHeight[3] = (width + 1) / 4;
            analyzeWidth[3] = (height + 3) / 4;

            analyzeHeight[4] = (width + 1) / 2;
            analyzeWidth[4] = (height + 1) / 4;

            analyzeHeight[5] = (width) / 2;
            analyzeWidth[5] = (height + 1) / 2;

            analyzeHeight[6] = width;
            analyzeWidth[6] = height / 2;

            PdfBlockStream priorRow = new PdfBlockStream();

            for (int pass = 0; pass < 7; pass++)
            {
                int rawRowLength;

                switch (bitsPerComponent)
                {
                    case 1:
                        // Example: 10 pixels take 2 bytes at 1 bit, and 30 bytes at 8 bits with 3
                        // bytes per pixel.
                        rawRowLength = (analyzeHeight[pass] + 7) / 8;
                        break;
                    case 8:
                        rawRowLength = analyzeHeight[pass] * bytesPerPixel;
                        break;
                    default:
                        // Any other depth fails during the first pass, before output is resized.
                        throw new PngDecodeException(ActivatorEditor.ConnectActivity(538782) + bitsPerComponent.ToString());
                }

                // New zeroed arrays for each pass mean the first row of every pass is unfiltered
                // against a zero row above.
                byte[] buffer = new byte[rawRowLength];
                byte[] curRow = new byte[rawRowLength];
                byte[] lastRow = new byte[rawRowLength];

                int rows = 0;
                int num1 = 0;

                while (rows < analyzeWidth[pass])
                {
                    // Each stored row is a filter tag byte followed by rawRowLength filtered
                    // bytes.
                    num1= input.ReadByte();
                    int num2 = input.Read(buffer, 0, rawRowLength);
                    
                    rows++;

                    // Same filter types as ApplyPngPredictor, with lastRow as the decoded row
                    // above.
                    switch (num1)
                    {                            
                        case 0:
                            Buffer.BlockCopy(buffer, 0, curRow, 0, rawRowLength);
                            Buffer.BlockCopy(curRow, 0, lastRow, 0, rawRowLength);
                            break;
                                                    
                        case 1:
                            for (int count = 0; count < bytesPerPixel; count++)
                            {
                                curRow[count] = buffer[count];
                            }

                            for (int count = bytesPerPixel; count < rawRowLength; count++)
                            {
                                curRow[count] = (byte)(buffer[count] + curRow[count - bytesPerPixel]);
                            }

                            Array.Copy(curRow, lastRow, rawRowLength);

                            break;
                                                 
                        case 2:
                            for (int count = 0; count < rawRowLength; count++)
                            {
                                curRow[count] = (byte)(buffer[count] + lastRow[count]);
                            }

                            Array.Copy(curRow, lastRow, rawRowLength);
                            
                            break;
                                                  
                        case 3:

                            for (int count = 0; count < bytesPerPixel; count++)
                            {
                                curRow[count] = (byte)(buffer[count] + lastRow[count] / 2);
                            }

                            for (int count = bytesPerPixel; count < rawRowLength; count++)
                            {
                                curRow[count] = (byte)(buffer[count] + (curRow[count - bytesPerPixel] + lastRow[count]) / 2);
                            }

                            Array.Copy(curRow, lastRow, rawRowLength);

                            break;
                                              
                        case 4:
                            for (int count = 0; count < bytesPerPixel; count++)
                            {
                                curRow[count] = (byte)(buffer[count] + PaethPredictor(0, lastRow[count], 0));
                            }

                            for (int count = bytesPerPixel; count < rawRowLength; count++)
                            {
                                curRow[count] = (byte)(buffer[count] + PaethPredictor(curRow[count - bytesPerPixel], lastRow[count], lastRow[count - bytesPerPixel]));
                            }

                            Array.Copy(curRow, lastRow, rawRowLength);

                            break;
                    }

                    // Every counted row is appended, so priorRow holds exactly rows times row
                    // length for each pass, which the copy stage depends on.
                    priorRow.Write(curRow, 0, rawRowLength);
                }
            }

            // Rewound so the copy stage reads pass 1 first.
            priorRow.Position = 0;

            int dataRowBytes;

            switch (bitsPerComponent)
            {
                case 1:
                    // 1-bit data: output is sized to the full image, and each pass's bits are ORed
                    // into place. The pass helpers read the shared priorRow stream one after
                    // another, so they must run in pass order.
                    dataRowBytes = (width + 7) / 8;
                    output.SetLength(dataRowBytes * height);

                    CopyPass1Bits(output, priorRow, analyzeWidth[0], analyzeHeight[0], dataRowBytes);
                    CopyPass2Bits(output, priorRow, analyzeWidth[1], analyzeHeight[1], dataRowBytes);
                    CopyPass3Bits(output, priorRow, analyzeWidth[2], analyzeHeight[2], dataRowBytes);
                    CopyPass4Bits(output, priorRow, analyzeWidth[3], analyzeHeight[3], dataRowBytes);
                    CopyPass5Bits(output, priorRow, analyzeWidth[4], analyzeHeight[4], dataRowBytes);
                    CopyPass6Bits(output, priorRow, analyzeWidth[5], analyzeHeight[5], dataRowBytes);
                    CopyPass7Rows(output, priorRow, analyzeWidth[6], analyzeHeight[6], dataRowBytes);

                    return output;
                case 8:
                    // 8-bit data: each pixel of every pass is written at its final position.
                    output.SetLength(width * height * bytesPerPixel);

                    byte[] itemBuffer = new byte[bytesPerPixel];

                    int rowX = 0;
                    int colX = 0;

                    for (int pass = 0; pass < 7; pass++)
                    {
                        for (int i = 0; i < analyzeWidth[pass]; i++)
                        {
                            for (int j = 0; j < analyzeHeight[pass]; j++)
                            {
                                // Pass data is read one pixel at a time, in the same pass, row and
                                // column order in which it was written.
                                int readed = priorRow.Read(itemBuffer, 0, itemBuffer.Length);

                                // rowX is the x coordinate (from j) and colX the y coordinate
                                // (from i). Example: case 3 with i = 1 and j = 2 gives x = 10 and
                                // y = 4; with width 16 and 3 bytes per pixel the offset is (4 * 16
                                // + 10) * 3 = 222.
                                switch (pass)
                                {
                                    case 0:
                                        rowX = 8 * j;
                                        colX = 8 * i;
                                        break;
                                    case 1:
                                        rowX = 8 * j + 4;
                                        colX = 8 * i;
                                        break;
                                    case 2:
                                        rowX = 4 * j;
                                        colX = 8 * i + 4;
                                        break;
                                    case 3:
                                        rowX = 4 * j + 2;
                                        colX = 4 * i;
                                        break;
                                    case 4:
                                        rowX = 2 * j;
                                        colX = 4 * i + 2;
                                        break;
                                    case 5:
                                        rowX = 2 * j + 1;
                                        colX = 2 * i;
                                        break;
                                    case 6:
                                        rowX = j;
                                        colX = 2 * i + 1;
                                        break;

                                }

                                // The offset is (y * width + x) * bytesPerPixel into the row-major
                                // output.
                                output.Position = ((colX * width) + rowX) * bytesPerPixel;
                                output.Write(itemBuffer, 0, itemBuffer.Length);
                            }
                        }
                    }
                    break;
            }
            
            return output;
        }

        /// <summary>
        /// Picks whichever of left, up and upper-left is closest to the estimate left + up -
        /// upLeft; addValue, subValue and mulValue are the estimate's distances from left, up and
        /// upLeft. Ties favour left, then up. Example: left 10, up 20 and upLeft 15 give distances
        /// 5, 5 and 0, so 15 is returned.
        /// </summary>
        static int PaethPredictor(int left, int up, int upLeft)
        {
            int addValue = up - upLeft;
            int subValue = left - upLeft;
            int mulValue = addValue + subValue;

            int absAddValue = (addValue < 0) ? -addValue : addValue;
            int absSubValue = (subValue < 0) ? -subValue : subValue;
            int absMulValue = (mulValue < 0) ? -mulValue : mulValue;

            if (absAddValue <= absSubValue && absAddValue <= absMulValue)
            {
                return left;
            }
            else
            {
                if (absSubValue <= absMulValue)
                {
                    return up;
                }
                else
                {
                    return upLeft;
                }
            }
        }

        /// <summary>
        /// Pass 1 pixels sit at x = 8k in rows 8i, so pixel k lands in bit 7 of byte k of that row;
        /// one source byte is read per 8 pixels, and its bits are taken from the top down.
        /// </summary>
        static void CopyPass1Bits(PdfStream output, PdfStream passData, int rows, int columns, int rowBytes)
        {
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j += 8)
                {
                    int sourceValue = passData.ReadByte();
                    // copyCount limits the last source byte of a row to the pixels that remain.
                    // Example: 11 pixels need two source bytes, and the second supplies 3.
                    int copyCount = Math.Min(8, columns - j);
                    int col = j;
                    int row = 8 * i;

                    while (copyCount > 0)
                    {
                        int bitValue = (sourceValue & 128);
                        output.Position = row * rowBytes + col;
                        // The byte already in output is merged with the new bit, so bits placed by
                        // other passes are kept.
                        int targetValue = output.Peek();
                        targetValue |= bitValue;
                        output.WriteByte((byte)targetValue);
                        ++col;
                        sourceValue <<= 1;
                        copyCount--;
                    }
                }
            }
        }
        
        /// <summary>
        /// Pass 2: x = 8k + 4, so each pixel is bit 3 (mask 128 &gt;&gt; 4) of byte k in rows 8i.
        /// </summary>
        static void CopyPass2Bits(PdfStream output, PdfStream passData, int rows, int columns, int rowBytes)
        {
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j += 8)
                {
                    int sourceValue = passData.ReadByte();
                    int copyCount = Math.Min(8, columns - j);
                    int col = j;
                    int row = 8 * i;

                    while (copyCount > 0)
                    {
                        int bitValue = (sourceValue & 128) >> 4;
                        output.Position = row * rowBytes + col;
                        int targetValue = output.Peek();
                        targetValue |= bitValue;
                        output.WriteByte((byte)targetValue);
                        ++col;
                        sourceValue <<= 1;
                        copyCount--;
                    }
                }
            }
        }
        
        /// <summary>
        /// Pass 3: x = 4k in rows 8i + 4, so two pixels share one output byte, in bits 7 and 3; an
        /// odd last pixel fills only bit 7.
        /// </summary>
        static void CopyPass3Bits(PdfStream output, PdfStream passData, int rows, int columns, int rowBytes)
        {
            for (int i = 0; i < rows; i++)
            {
                int col = 0;
                int row = 4 + 8 * i;

                for (int j = 0; j < columns; j += 8)
                {
                    int sourceValue = passData.ReadByte();
                    int copyCount = Math.Min(8, columns - j);
                    // offset counts the full pairs, one output byte each.
                    int offset = copyCount / 2;

                    for (int k = 0; k < offset; k++)
                    {
                        output.Position = row * rowBytes + col;
                        int targetValue = output.Peek();

                        int bitValue = (sourceValue & 128);
                        targetValue |= bitValue;
                        sourceValue <<= 1;

                        bitValue = (sourceValue & 128) >> 4;
                        targetValue |= bitValue;
                        sourceValue <<= 1;

                        output.WriteByte((byte)targetValue);
                        col++;
                    }

                    copyCount -= offset * 2;

                    if (copyCount > 0)
                    {
                        int bitValue = (sourceValue & 128);
                        output.Position = row * rowBytes+ col;
                        int targetValue = output.Peek();
                        targetValue |= bitValue;
                        output.WriteByte((byte)targetValue);
                    }
                }
            }
        }
        
        /// <summary>
        /// Pass 4: x = 4k + 2 in rows 4i, so each pair goes to bits 5 and 1 (shifts 2 and 6).
        /// </summary>
        static void CopyPass4Bits(PdfStream output, PdfStream passData, int rows, int columns, int rowBytes)
        {
            for (int i = 0; i < rows; i++)
            {
                int col = 0;
                int row = 4 * i;

                for (int j = 0; j < columns; j += 8)
                {
                    int sourceValue = passData.ReadByte();
                    int copyCount = Math.Min(8, columns - j);
                    int offset = copyCount / 2;

                    for (int k = 0; k < offset; k++)
                    {
                        output.Position = row * rowBytes + col;
                        int targetValue = output.Peek();

                        int bitValue = (sourceValue & 128) >> 2;
                        targetValue |= bitValue;
                        sourceValue <<= 1;

                        bitValue = (sourceValue & 128) >> 6;
                        targetValue |= bitValue;
                        sourceValue <<= 1;

                        output.WriteByte((byte)targetValue);
                        col++;
                    }

                    copyCount -= offset * 2;

                    if (copyCount > 0)
                    {
                        int bitValue = (sourceValue & 128) >> 2;
                        output.Position = row * rowBytes + col;
                        int targetValue = output.Peek();
                        targetValue |= bitValue;
                        output.WriteByte((byte)targetValue);
                    }
                }
            }
        }
        
        /// <summary>
        /// Pass 5: x = 2k in rows 4i + 2, so four pixels fill bits 7, 5, 3 and 1 of one byte; up to
        /// three leftover pixels at the end of a row use the shift table 0, 2, 4.
        /// </summary>
        static void CopyPass5Bits(PdfStream output, PdfStream passData, int rows, int columns, int rowBytes)
        {
            int[] shift = { 0, 2, 4 };

            for (int i = 0; i < rows; i++)
            {
                int col = 0;
                int row = 2 + 4 * i;
                int shiftIndex = 0;

                for (int j = 0; j < columns; j += 8)
                {
                    int sourceValue = passData.ReadByte();
                    int copyCount = Math.Min(8, columns - j);
                    // offset counts the full groups of four pixels, one output byte each.
                    int offset = copyCount / 4;

                    for (int k = 0; k < offset; k++)
                    {
                        output.Position = row * rowBytes + col;
                        int targetValue = output.Peek();

                        int bitValue = (sourceValue & 128);
                        targetValue |= bitValue;
                        sourceValue <<= 1;

                        bitValue = (sourceValue & 128) >> 2;
                        targetValue |= bitValue;
                        sourceValue <<= 1;

                        bitValue = (sourceValue & 128) >> 4;
                        targetValue |= bitValue;
                        sourceValue <<= 1;

                        bitValue = (sourceValue & 128) >> 6;
                        targetValue |= bitValue;
                        sourceValue <<= 1;

                        output.WriteByte((byte)targetValue);
                        col++;
                    }

                    copyCount -= offset * 4;
                    // After the full groups, the byte at the next column is fetched, ORed with any
                    // leftover bits and written back; with no leftovers it is written back
                    // unchanged.
                    output.Position = row * rowBytes + col;
                    int targetValue2 = output.Peek();

                    while (copyCount > 0)
                    {
                        int bitValue = (sourceValue & 128) >> shift[shiftIndex];
                        targetValue2 |= bitValue;
                        sourceValue <<= 1;
                        shiftIndex++;
                        copyCount--;
                    }

                    output.WriteByte((byte)targetValue2);
                }
            }
        }
        
        /// <summary>
        /// Pass 6: x = 2k + 1 in rows 2i, filling bits 6, 4, 2 and 0; leftover pixels use shifts 1,
        /// 3 and 5.
        /// </summary>
        static void CopyPass6Bits(PdfStream output, PdfStream passData, int rows, int columns, int rowBytes)
        {
            int[] shift = { 1, 3, 5 };

            for (int i = 0; i < rows; i++)
            {
                int col = 0;
                int row = 2 * i;
                int shiftIndex = 0;

                for (int j = 0; j < columns; j += 8)
                {
                    int sourceValue = passData.ReadByte();
                    int copyCount = Math.Min(8, columns - j);
                    int offset = copyCount / 4;

                    for (int k = 0; k < offset; k++)
                    {
                        output.Position = row * rowBytes + col;
                        int targetValue = output.Peek();

                        int bitValue = (sourceValue & 128) >> 1;                       
                        targetValue |= bitValue;
                        sourceValue <<= 1;

                        bitValue = (sourceValue & 128) >> 3;
                        targetValue |= bitValue;
                        sourceValue <<= 1;

                        bitValue = (sourceValue & 128) >> 5;
                        targetValue |= bitValue;
                        sourceValue <<= 1;

                        bitValue = (sourceValue & 128) >> 7;
                        targetValue |= bitValue;
                        sourceValue <<= 1;

                        output.WriteByte((byte)targetValue);
                        col++;
                    }

                    copyCount -= offset * 4;
                    output.Position = row * rowBytes + col;
                    int targetValue2 = output.Peek();

                    while (copyCount > 0)
                    {
                        int bitValue = (sourceValue & 128) >> shift[shiftIndex];
                        targetValue2 |= bitValue;
                        sourceValue <<= 1;
                        shiftIndex++;
                        copyCount--;
                    }

                    output.WriteByte((byte)targetValue2);
                }
            }
        }

        /// <summary>
        /// Pass 7 covers every pixel of rows 2i + 1, so its rows already match the output layout
        /// and are copied whole.
        /// </summary>
        static void CopyPass7Rows(PdfStream output, PdfStream passData, int rows, int columns, int rowBytes)
        {
            byte[] buffer = new byte[rowBytes];

            for (int i = 0; i < rows; i++)
            {
                int row = 2 * i + 1;

                int readed = passData.Read(buffer, 0, rowBytes);

                output.Position = row * rowBytes;
                output.Write(buffer, 0, rowBytes);
            }
        }
    }

   
}
