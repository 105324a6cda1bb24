/*
 * Decodes PDF stream data by running it through the chain of filters named in a stream's /Filter
 * entry, and also undoes PNG row prediction and Adam7 interlacing for image data. ConnectDatabase
 * first flattens /Filter and /DecodeParms into two index-aligned arrays and splits Flate or LZW
 * predictor parameters into a separate /Prediction step. UnregisterClient then applies every entry
 * in order, each step returning a new stream that feeds the next. EnableClient runs all but the
 * last filter the same way and decodes the last one straight into a PdfImageStream. Most helpers
 * come in pairs: one creates a PdfBlockStream and calls the other, which writes into a given
 * output and rewinds it to position 0.
 */
using System;
using System.ComponentModel;
using System.IO;

using MivaFen.Core.Cos;
using MivaFen.Imaging.Png;
using MivaFen.Uwp;

namespace MivaFen.Core.Filters
{
    /// <summary>
    /// Hidden from editor member lists. Every working member is static and the class holds no
    /// state, so the constructor below does nothing.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Filter
    {
        public Filter()
        {

        }

        /// <summary>
        /// Appends the stream's filters and their parameters to filters and decodeParms so that
        /// decodeParms[i] holds the parameters for filters[i]; pass empty arrays or the indexes
        /// will not line up. /Filter may be one name or an array, and /DecodeParms one dictionary
        /// or an array; a lone dictionary lands at index 0. Example: /Filter [/ASCII85Decode
        /// /FlateDecode] with /DecodeParms [null &lt;&lt;/Predictor 12&gt;&gt;] ends as filters
        /// [/ASCII85Decode /FlateDecode /Prediction] and decodeParms [null null dict null null].
        /// </summary>
        internal static void ConnectDatabase(PdfCosStream stream, PdfCosArray filters, PdfCosArray decodeParms)
        {
            // /Filter is tried as an array first and only then as a single name; any other type
            // adds nothing, which leaves both loops below with no work.
            PdfCosArray filter = stream[PdfNames.Filter] as PdfCosArray;

            if (filter == null)
            {
                PdfCosName name = stream[PdfNames.Filter] as PdfCosName;

                if (name != null)
                {
                    filters.Add(name);
                }
            }
            else
            {
                filters.AddRange(filter);
            }

            // /DecodeParms is read the same way: an array is copied element by element, a lone
            // dictionary becomes entry 0, and anything else adds nothing.
            PdfCosArray parmsArray = stream[PdfNames.DecodeParms] as PdfCosArray;

            if (parmsArray == null)
            {
                PdfCosDictionary dictionary = stream[PdfNames.DecodeParms] as PdfCosDictionary;

                if (dictionary != null)
                {
                    decodeParms.Add(dictionary);
                }
            }
            else
            {
                decodeParms.AddRange(parmsArray);
            }

            // Appends one PdfCosNull.PrintDockingPane per filter, so every filter index has a slot
            // even when /DecodeParms was absent or shorter than /Filter. Surplus slots past the
            // last filter are never read, because the later loops only run to filters.Length.
            for (int i = 0; i < filters.Length; i++)
            {
                decodeParms.Add(PdfCosNull.PrintDockingPane);
            }

            // Add decode parameters.
            for (int i = 0; i < filters.Length; i++)
            {
                // Each filter entry is cast to PdfCosName with no check, so the /Filter array is
                // expected to hold only names.
                string name = (filters[i] as PdfCosName).Value;

                // For DCT the slot is overwritten with the stream object itself, replacing any
                // /DecodeParms dictionary that was given for it.
                if ((name == "/DCTDecode") || (name == "/DCT"))
                {
                    // DCT handles its own parameters.
                    decodeParms[i] = stream;
                    continue;
                }

                // The stream's /Height is written into the CCITT parameter dictionary held in
                // decodeParms; when the slot is only the padding null, no height is passed on.
                if ((name == "/CCITTFaxDecode") || (name == "/CCF"))
                {
                    // CCITT parametes should account for image height.
                    PdfCosDictionary ccittDecodeParams = decodeParms[i] as PdfCosDictionary;

                    if (ccittDecodeParams != null)
                    {
                        ccittDecodeParams[PdfNames.Height] = stream[PdfNames.Height];
                    }
                    continue;
                }

                //Flate and LZW filters support predictor data.

                if ((name == "/FlateDecode") || (name == "/Fl") || (name == "/LZWDecode") || (name == "/LZW"))
                {
                    // A predictor dictionary is moved off the Flate or LZW slot onto a new
                    // /Prediction entry inserted right after it, so decompression runs with no
                    // parameters and prediction is undone as its own step. The inserted entry is
                    // visited next and matches no branch, and because filters.Length grows with
                    // it, the loop still reaches every original filter.
                    PdfCosDictionary param = decodeParms[i] as PdfCosDictionary;

                    if (param != null)
                    {
                        decodeParms[i] = PdfCosNull.PrintDockingPane;
                        filters.Insert(i + 1, new PdfCosName("/Prediction"));
                        decodeParms.Insert(i + 1, param);
                    }
                }
            }
        }

        /// <summary>
        /// Applies inverse filters to stream.
        /// </summary>
        /// <param name="input">Input stream.</param>
        /// <param name="filters">Array of filters to be applied.</param>
        /// <param name="decodeParms">Array of decode parameters for specified filters. 
        /// If corresponding filter does not support parameters or parameters are not specified, 
        /// the array element should be PdfCosNull.</param>
        /// <param name="stopAtEnd">Flate decoding stops at the end of the compressed data and rewinds the input to the unread bytes.</param>
        internal static PdfStream UnregisterClient(PdfStream input, PdfCosArray filters, PdfCosArray decodeParms, bool stopAtEnd)
        {
            // Each recognised name replaces output with the stream its decoder returns, so the
            // filters run left to right and only the first one reads input directly. Unrecognised
            // names, and /Prediction without a dictionary, leave the data as it was. With an empty
            // filters array, input comes back unchanged and is not rewound.
            PdfStream output = input;

            for (int i = 0; i < filters.Length; i++)
            {
                // The entry's ToString text is compared with both the full and the abbreviated
                // filter names.
                string filterName = filters[i].ToString();

                if (filterName == "/ASCIIHexDecode" || filterName == "/AHx")
                {
                    output = Filter.CloseConnection(output);
                    continue;
                }

                if (filterName == "/ASCII85Decode" || filterName == "/A85")
                {
                    output = Filter.HideRegistry(output);
                    continue;
                }

                if (filterName == "/RunLengthDecode" || filterName == "/RL")
                {
                    output = Filter.ToggleView(output);
                    continue;
                }

                if ((filterName == "/FlateDecode") || (filterName == "/Fl"))
                {
                    // With stopAtEnd, RegisterView stops at the end of the compressed data and
                    // moves the input back over the bytes it did not use; otherwise
                    // ExtractResource reads everything and ignores any data that follows.
                    if (stopAtEnd)
                    {
                        output = Filter.RegisterView(output);
                        continue;
                    }
                    else
                    {
                        output = Filter.ExtractResource(output);
                        continue;
                    }
                }

                if (filterName == "/Prediction")
                {
                    // The dictionary carries /Predictor, /BitsPerComponent, /Colors and /Columns,
                    // as in the entries ConnectDatabase inserts; RemoveProject reads them.
                    PdfCosDictionary param = decodeParms[i] as PdfCosDictionary;

                    if (param != null)
                    {
                        output = Filter.RemoveProject(output, param);
                        continue;
                    }
                }

                if ((filterName == "/CCITTFaxDecode") || (filterName == "/CCF"))
                {
                    // The CCITT decoder receives the slot cast as a dictionary, so a PdfCosNull
                    // slot reaches it as null.
                    DatabaseProvider ccittDecoder = new DatabaseProvider(decodeParms[i] as PdfCosDictionary);
                    output = ccittDecoder.ResolveTemplate(output);
                    continue;
                }

                if (filterName == "/JBIG2Decode" || filterName == "/JBIG2")
                {
                    // On a JBIG2 failure the current stream is truncated to zero length and the
                    // loop goes on with it, so any later filter sees empty data.
                    try
                    {
                        ReferenceOptions jbig2Decoder = new ReferenceOptions(decodeParms[i] as PdfCosDictionary);
                        output = jbig2Decoder.UnregisterClient(output);
                    }
                    catch
                    {
                        output.SetLength(0);
                    }

                    continue;
                }

                if (filterName == "/DCTDecode" || filterName == "/DCT")
                {
                    // DCT decoding receives stopAtEnd through RebuildActivity; the flags passed to
                    // ExtractResource here are false and true, while EnableClient passes false and
                    // false.
                    AddinCollection dCTDecoder = new AddinCollection(decodeParms[i] as PdfCosDictionary);
                    dCTDecoder.RebuildActivity = stopAtEnd;
                    output = dCTDecoder.ExtractResource(output, false, true);
                    continue;
                }

                if (filterName == "/JPXDecode" || filterName == "/JPX")
                {
                    // JPX errors are swallowed and output stays the stream from the previous step.
                    // The bitDepth and components values are held in locals and dropped here.
                    try
                    {
                        int bitDepth = 0;
                        int components = 0;
                        DeploymentCollection decode = new DeploymentCollection();
                        output = decode.CloseConnection(output, ref bitDepth, ref components);
                    }
                    catch
                    {
                        // Failed decode to contnue is the best strategy.
                    }
                    continue;
                }
                if (filterName == "/LZWDecode" || filterName == "/LZW")
                {
                    // BeginDecode is called before SelectBitmap. A decoding failure is swallowed,
                    // and output keeps the stream from before the LZW step.
                    LzwFilter lzwfilter = new LzwFilter(decodeParms[i] as PdfCosDictionary);
                    lzwfilter.BeginDecode();
                    try
                    {
                        output = lzwfilter.SelectBitmap(output);
                    }
                    catch
                    {
                    }
                    continue;
                }
            }

            // Rewinds only when at least one filter ran, so a caller passing no filters gets input
            // back at its current position.
            if (output != null && filters.Length > 0)
                output.Position = 0;

            return output;
        }

        /// <summary>
        /// Decodes stream into an image stream.
        /// </summary>
        /// <param name="input">Input stream.</param>
        /// <param name="filters">Array of filters to be applied.</param>
        /// <param name="decodeParms">Array of decode parameters for specified filters. 
        /// If corresponding filter does not support parameters or parameters are not specified, 
        /// the array element should be PdfCosNull.</param>
        /// <param name="decodeImages">When false, DCT and JPX data is copied without decoding.</param>
        /// <param name="stopAtEnd">Flate decoding stops at the end of the compressed data.</param>
        internal static PdfImageStream EnableClient(PdfStream input, PdfCosArray filters, PdfCosArray decodeParms, bool decodeImages, bool stopAtEnd, bool reserved, int reservedLength, int length, ref int bitDepth, ref int components)
        {
            // The last filter and its parameters are kept aside and removed from filters, so
            // filters is shorter when this method returns. With no filters, the name stays /None
            // and param stays null. decodeParms is not shortened; UnregisterClient reads only as
            // many slots as filters holds.
            int lastIndex = filters.Length - 1;
            PdfCosName filter = new PdfCosName("/None");
            PdfCosDictionary param = null;

            if (lastIndex >= 0)
            {
                filter = filters[lastIndex] as PdfCosName;
                param = decodeParms[lastIndex] as PdfCosDictionary;

                filters.RemoveAt(lastIndex);
            }

            // Every earlier filter runs through UnregisterClient, so encoded holds the data in the
            // form the last filter expects, rewound to 0 when any filter ran.
            PdfStream encoded = Filter.UnregisterClient(input, filters, decodeParms, stopAtEnd);

            PdfImageStream result;
            string name = filter.ToString();

            // When images are not to be decoded, the DCT or JPX bytes are copied as they are into
            // a PdfImageStream built from the encoded length and 1, filling its Strips arrays one
            // after another; the Read counts are not checked.
            if ((name == "/DCTDecode" || name == "/DCT" || name == "/JPXDecode" || name == "/JPX") && !decodeImages)
            {
                result = new PdfImageStream((int)encoded.Length, 1);
                for (int iStrip = 0; iStrip < result.Strips.Length; iStrip++)
                {
                    int count = encoded.Read(result.Strips[iStrip], 0, result.Strips[iStrip].Length);
                }
            }
            else
            {
                // JPX starts from PdfImageStream(0, 0) and passes bitDepth and components by ref
                // to its decoder; every other filter uses the caller's length and components.
                if (name == "/JPXDecode" || name == "/JPX")
                {
                    result = new PdfImageStream(0, 0);
                }
                else
                {
                    result = new PdfImageStream(length, components);
                }

                // /None means the filter array was empty, so the data is copied strip by strip
                // with no decoding.
                if ((name == "/None"))
                {
                    for (int iStrip = 0; iStrip < result.Strips.Length; iStrip++)
                    {
                        encoded.Read(result.Strips[iStrip], 0, result.Strips[iStrip].Length);
                    }
                }
                else
                {
                    // Each branch calls the two-argument form of the same helper UnregisterClient
                    // uses, so the last filter writes straight into result instead of into an
                    // intermediate PdfBlockStream.
                    if (name == "/ASCIIHexDecode" || name == "/AHx")
                    {
                        Filter.CloseConnection(encoded, result);
                    }
                    else
                    {
                        if (name == "/ASCII85Decode" || name == "/A85")
                        {
                            Filter.HideRegistry(encoded, result);
                        }
                        else
                        {
                            if (name == "/RunLengthDecode" || name == "/RL")
                            {
                                Filter.ToggleView(encoded, result);
                            }
                            else
                            {
                                if (name == "/FlateDecode" || name == "/Fl")
                                {
                                    // stopAtEnd again chooses between RegisterView, which puts
                                    // back unused input bytes, and ExtractResource, which reads to
                                    // the end.
                                    if (stopAtEnd)
                                    {
                                        Filter.RegisterView(encoded, result);
                                    }
                                    else
                                    {
                                        Filter.ExtractResource(encoded, result);
                                    }
                                }
                                else
                                {
                                    if (name == "/Prediction")
                                    {
                                        if (param != null)
                                        {
                                            // seek is false, so result is not rewound here; the
                                            // single rewind happens at the end of this method.
                                            Filter.RemoveProject(encoded, param, result, false);
                                        }
                                    }
                                    else
                                    {
                                        if (name == "/CCITTFaxDecode" || name == "/CCF")
                                        {
                                            DatabaseProvider ccittDecoder = new DatabaseProvider(param);
                                            ccittDecoder.ResolveTemplate(encoded, result);
                                        }
                                        else
                                        {
                                            if (name == "/JBIG2Decode" || name == "/JBIG2")
                                            {
                                                try
                                                {
                                                    ReferenceOptions jbig2Decoder = new ReferenceOptions(param);
                                                    jbig2Decoder.UnregisterClient(encoded, result);
                                                }
                                                catch
                                                {
                                                    // On a JBIG2 failure, result is truncated to zero
                                                    // length rather than left partly written.
                                                    result.SetLength(0);
                                                }
                                            }
                                            else
                                            {
                                                if (name == "/DCTDecode" || name == "/DCT")
                                                {
                                                    AddinCollection dCTDecoder = new AddinCollection(param);
                                                    dCTDecoder.RebuildActivity = stopAtEnd;
                                                    dCTDecoder.ExtractResource(encoded, result, false, false);
                                                }
                                                else
                                                {
                                                    if (name == "/JPXDecode" || name == "/JPX")
                                                    {
                                                        try
                                                        {
                                                            DeploymentCollection decode = new DeploymentCollection();
                                                            // JPX decoding errors are ignored, and result keeps
                                                            // whatever the decoder had written before it failed.
                                                            decode.CloseConnection(encoded, result, ref bitDepth, ref components);
                                                        }
                                                        catch
                                                        {
                                                            // Failed decode is acceptable in this case.
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (name == "/LZWDecode" || name == "/LZW")
                                                        {
                                                            LzwFilter lzw = new LzwFilter(param);
                                                            // As in UnregisterClient, BeginDecode runs before
                                                            // decoding, and any failure is swallowed.
                                                            lzw.BeginDecode();
                                                            try
                                                            {
                                                                lzw.Decode(encoded, result);
                                                            }
                                                            catch
                                                            {
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // When decoding stopped partway, with the position past 0 but short of Length,
            // result.ChangeComponent is called with 0xFF before the final rewind. An empty or
            // fully written result skips this.
            if (result.Position > 0 && result.Position < result.Length)
            {
                result.ChangeComponent(0xFF);
            }

            // Always rewinds, so the caller reads the image from its start.
            result.Position = 0;

            return result;
        }

        /// <summary>
        /// Filter decode run length
        /// </summary>
        /// <param name="input">Input stream.</param>
        /// <returns>Returns filtered stream.</returns>
        internal static PdfBlockStream ToggleView(Stream input)
        {
            // Wraps the decoder below and returns a new PdfBlockStream that it has already rewound
            // to 0.
            PdfBlockStream result = new PdfBlockStream();

            ToggleView(input, result);

            return result;
        }
        /// <summary>
        /// Run-length decoding. A length byte from 0 to 127 is followed by length+1 literal bytes;
        /// a byte from 129 to 255 is followed by one byte repeated 257-length times; 128 or the end
        /// of input stops. Example: 2 'a' 'b' 'c' yields abc, and 254 'x' yields xxx.
        /// </summary>
        internal static void ToggleView(Stream input, PdfStream output)
        {
            byte[] buffer = new byte[128];
            int bytesRead = 0;
            int length = 0;
            long streamLength = -1;
            bool breakOut = false;

            // When the output is a PdfImageStream, its Length caps literal runs so they do not go
            // past its end; any other output has no cap, because streamLength stays -1.
            PdfImageStream imageSStream = output as PdfImageStream;

            if (imageSStream != null)
            {
                streamLength = imageSStream.Length;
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
                    if (streamLength != -1)
                    {
                        // A run that would pass the end is cut to the remaining room minus one,
                        // and decoding stops after it. Example: Length 10, Position 8 and a length
                        // byte of 5 ask for 6 bytes; length becomes 1, so 2 bytes are read and
                        // written.
                        if (length + 1 > (streamLength - output.Position))
                        {
                            length = (int)(streamLength - output.Position - 1);
                            breakOut = true;
                        }
                    }

                    // The 128-byte buffer fits the longest literal run, length 127 plus one.
                    bytesRead = input.Read(buffer, 0, length + 1);

                    output.Write(buffer, 0, bytesRead);

                    // A short read means the input ended inside a literal run, so decoding stops
                    // with what was read.
                    if (bytesRead == (length + 1) && !breakOut)
                    {
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }

                // Only the single byte to repeat is read; if the input ends before it, decoding
                // stops.
                bytesRead = input.ReadByte();

                if (bytesRead == -1)
                {
                    break;
                }

                for (int i = 0; i < (257 - length); i++)
                {
                    output.WriteByte((byte)bytesRead);
                }
            }

            output.Position = 0;
        }

        /// <summary>
        /// Wraps the hex decoder below and returns a new PdfBlockStream rewound to 0.
        /// </summary>
        internal static PdfBlockStream CloseConnection(Stream input)
        {
            PdfBlockStream result = new PdfBlockStream();

            CloseConnection(input, result);

            return result;
        }

        /// <summary>
        /// Characters accepted by FormContext.UnregisterClient are taken in pairs: the
        /// FormContext.EnableClient value of the first is shifted left four bits and ORed with the
        /// second to make one byte. '&gt;' ends the data. Other characters are skipped when
        /// TeltanexQueue.ToggleView returns true and end decoding when it returns false. If the
        /// input ends while one character is still waiting for its pair, that character is dropped.
        /// </summary>
        internal static void CloseConnection(Stream input, PdfStream output)
        {
            int firstPart = 0;
            int secondPart = 0;
            int b;
            bool readSecondPart = false;

            while ((b = input.ReadByte()) >= 0)
            {
                if (FormContext.UnregisterClient(b))
                {
                    if (!readSecondPart)
                    {
                        firstPart = FormContext.EnableClient(b);
                        readSecondPart = true;
                    }
                    else
                    {
                        secondPart = FormContext.EnableClient(b);
                        secondPart = (firstPart << 4) | secondPart;

                        output.WriteByte((byte)secondPart);
                        readSecondPart = false;
                    }
                }
                else
                {
                    // A lone final character before '>' gets zero as its low four bits, so a
                    // pending value of 5 is written as 0x50.
                    if (b == '>')
                    {
                        if (readSecondPart)
                        {
                            secondPart = firstPart << 4;

                            output.WriteByte((byte)secondPart);
                        }
                        break;
                    }
                    else
                    {
                        if (!TeltanexQueue.ToggleView(b))
                            break;
                    }
                }
            }

            output.Position = 0;
        }

        /// <summary>
        /// Wraps the ASCII85 decoder below and returns a new PdfBlockStream rewound to 0.
        /// </summary>
        internal static PdfBlockStream HideRegistry(Stream input)
        {
            PdfBlockStream result = new PdfBlockStream();

            HideRegistry(input, result);

            return result;
        }
        /// <summary>
        /// ASCII85 decoding. Characters '!' to 'u' are base-85 digits 0 to 84, gathered five at a
        /// time into tuple, and each full group is written as four big-endian bytes. Example: four
        /// '!' followed by '"' give tuple 1 and the bytes 00 00 00 01.
        /// </summary>
        internal static void HideRegistry(Stream input, PdfStream output)
        {
            int count = 0;
            int tuple = 0;

            while (true)
            {
                int value = input.ReadByte();

                if (value < 0)
                    break;

                if (value >= '!' && value <= 'u')
                {
                    // count is the number of digits already gathered, so count 4 means this is the
                    // fifth. Five digits can exceed int range; the int arithmetic wraps without
                    // changing the low 32 bits, and the shifts masked with 0xff take the bytes
                    // from those bits.
                    if (count == 4)
                    {
                        tuple = tuple * 85 + (value - '!');
                        output.WriteByte((byte)((tuple >> 24) & 0xff));
                        output.WriteByte((byte)((tuple >> 16) & 0xff));
                        output.WriteByte((byte)((tuple >> 8) & 0xff));
                        output.WriteByte((byte)(tuple & 0xff));

                        tuple = 0;
                        count = 0;
                    }
                    else
                    {
                        tuple = tuple * 85 + (value - '!');
                        count++;
                    }
                }
                else if (value == 'z' && count == 0)
                {
                    output.WriteByte(0);
                    output.WriteByte(0);
                    output.WriteByte(0);
                    output.WriteByte(0);
                }
                else if (value == '~')
                {
                    // '~' ends the data, and the byte after it is read and thrown away. A partial
                    // group of n digits (2 to 4) is completed by multiplying by 85 to the power
                    // 5-n and adding an all-ones low part, and then n-1 bytes are written; 614125
                    // is 85^3 and 7225 is 85^2. A single leftover digit writes nothing.
                    value = input.ReadByte();

                    switch (count)
                    {
                        case 0:
                        case 1:
                            break;
                        case 2:
                            tuple = tuple * 614125 + 16777215;
                            output.WriteByte((byte)((tuple >> 24) & 0xff));
                            break;

                        case 3:
                            tuple = tuple * 7225 + 65535;
                            output.WriteByte((byte)((tuple >> 24) & 0xff));
                            output.WriteByte((byte)((tuple >> 16) & 0xff));
                            break;

                        case 4:
                            tuple = tuple * 85 + 255;
                            output.WriteByte((byte)((tuple >> 24) & 0xff));
                            output.WriteByte((byte)((tuple >> 16) & 0xff));
                            output.WriteByte((byte)((tuple >> 8) & 0xff));
                            break;
                    }
                    break;
                }
                else
                {
                    // Any other character is skipped when TeltanexQueue.ToggleView accepts it;
                    // otherwise decoding stops.
                    if (!TeltanexQueue.ToggleView(value))
                        break;
                }

            }

            output.Position = 0;
        }

        /// <summary>
        /// Feeds input through an AssemblyResolver in 4096-byte blocks, in the given IconEditor
        /// mode, with output as its target, then calls BatchBuildDrive and UnregisterStub to
        /// finish. The count SelectLine returns is ignored, so data after the compressed stream is
        /// neither put back nor reported. Returns how far output's position advanced from where it
        /// started, and leaves output rewound to 0.
        /// </summary>
        private static long ProcessZlib(Stream input, Stream output, IconEditor mode)
        {
            long startPosition = output.Position;

            int bufferSize = 4096;
            byte[] buffer = new byte[bufferSize];

            AssemblyResolver zlib = new AssemblyResolver(output, mode, SolutionList.childContainer);

            try
            {
                int count = input.Read(buffer, 0, bufferSize);

                while (count > 0)
                {
                    int unread = zlib.SelectLine(buffer, 0, count);

                    // No support for unread bytes.

                    count = input.Read(buffer, 0, bufferSize);
                }
                // These finishing calls are inside the try, so a failure in them is swallowed just
                // like one while feeding, and whatever was already written is kept.
                zlib.BatchBuildDrive();
                zlib.UnregisterStub();
            }
            catch
            {
                //keep current behavior
            }
            long endPosition = output.Position;
            output.Position = 0;

            return endPosition - startPosition;
        }

        internal static PdfBlockStream RegisterView(Stream input)
        {
            PdfBlockStream result = new PdfBlockStream();

            RegisterView(input, result);

            return result;
        }

        /// <summary>
        /// Works like ProcessZlib in IconEditor.lastData mode, but as soon as SelectLine reports
        /// unused bytes from the last block, it moves input back by that count and stops. This
        /// leaves input positioned just after the compressed data, so input must be seekable.
        /// Unlike ProcessZlib, it does not catch exceptions.
        /// </summary>
        private static void RegisterView(Stream input, PdfStream output)
        {
            int bufferSize = 4096;
            int unreadBytes = 0;
            byte[] buffer = new byte[bufferSize];

            AssemblyResolver zlib = new AssemblyResolver(output, IconEditor.lastData, SolutionList.childContainer);

            int count = input.Read(buffer, 0, bufferSize);

            while (count > 0)
            {
                unreadBytes = zlib.SelectLine(buffer, 0, count);
                if (unreadBytes > 0)
                {
                    // Example: if the block read ended at position 8192 and 100 bytes were unused,
                    // input goes back to 8092.
                    input.Position = input.Position - unreadBytes;
                    break;
                }

                count = input.Read(buffer, 0, bufferSize);
            }

            zlib.BatchBuildDrive();
            zlib.UnregisterStub();

            output.Position = 0;
        }

        /// <summary>
        /// Processes all of input with ProcessZlib in IconEditor.lastData mode into a new stream;
        /// the byte count it returns is not used.
        /// </summary>
        internal static PdfBlockStream ExtractResource(Stream input)
        {
            PdfBlockStream result = new PdfBlockStream();

            long length = ProcessZlib(input, result, IconEditor.lastData);

            return result;
        }

        /// <summary>
        /// Writes into the given output, which ProcessZlib leaves rewound to 0.
        /// </summary>
        internal static void ExtractResource(Stream input, PdfStream output)
        {
            long required = ProcessZlib(input, output, IconEditor.lastData);
        }

        /// <summary>
        /// Rewinds input first, so the whole stream is processed from its start, and uses
        /// IconEditor.versionID mode, the same mode as FlateEncode.
        /// </summary>
        internal static PdfBlockStream Allocate(Stream input)
        {
            input.Position = 0;

            PdfBlockStream result = new PdfBlockStream();

            long required = ProcessZlib(input, result, IconEditor.versionID);

            return result;
        }

        /// <summary>
        /// Public but hidden from editor member lists. It rewinds input, processes it in
        /// IconEditor.versionID mode into output, and returns how many bytes output advanced;
        /// output is left at position 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static long FlateEncode(Stream input, Stream output)
        {
            input.Position = 0;
            long required = ProcessZlib(input, output, IconEditor.versionID);

            return required;
        }

        /// <summary>
        /// Returns a new PdfBlockStream holding the result, already rewound because seek is true.
        /// </summary>
        internal static PdfStream RemoveProject(Stream input, PdfCosDictionary decodeParms)
        {
            PdfBlockStream result = new PdfBlockStream();

            RemoveProject(input, decodeParms, result, true);

            return result;
        }

        /// <summary>
        /// Undoes the row prediction described by decodeParms, read through HideIcon: /Predictor
        /// defaults to 0, /BitsPerComponent to 8, and /Colors and /Columns to 1. Predictor 0 copies
        /// a PdfBlockStream input unchanged, 1 copies block by block, 2 runs the TIFF decoder, and
        /// 10 to 15 run the PNG decoder; any other value writes nothing. When seek is true, output
        /// is rewound.
        /// </summary>
        internal static void RemoveProject(Stream input, PdfCosDictionary decodeParms, PdfStream output, bool seek)
        {
            // The following forumulas are highlighted in PDF 1.5 reference (p. 52).

            int predictor = decodeParms.HideIcon("/Predictor", 0);
            int bitsPerComponent = decodeParms.HideIcon("/BitsPerComponent", 8);
            int colors = decodeParms.HideIcon("/Colors", 1);
            int columns = decodeParms.HideIcon("/Columns", 1);

            // Zero or negative values are rejected before any sizes are computed from them.
            if (bitsPerComponent <= 0 || colors <= 0 || columns <= 0)
            {
                throw new InvalidDataException("Invalid predictor parameters.");
            }

            long bitsPerPixel = (long)bitsPerComponent * colors;
            // The limit keeps bytesPerLine within int: (int.MaxValue * 8 - 7 + 7) / 8 is exactly
            // int.MaxValue. The columns check divides instead of multiplying, so the check itself
            // cannot overflow.
            long maxBitsPerLine = (long)int.MaxValue * 8 - 7;

            if (bitsPerPixel > maxBitsPerLine || columns > maxBitsPerLine / bitsPerPixel)
            {
                throw new InvalidDataException("Invalid predictor parameters.");
            }

            // Assume 1 byte-algined line by default.

            int bytesPerLine = (int)(((bitsPerPixel * columns) + 7) / 8);
            // Lines and pixels are rounded up to whole bytes. Example: 8 bits, 3 colors and 100
            // columns give 24 bits per pixel, 300 bytes per line and 3 bytes per pixel; 1 bit, 1
            // color and 10 columns give 2 bytes per line and 1 byte per pixel.
            int bytesPerPixel = (int)((bitsPerPixel + 7) / 8);

            switch (predictor)
            {
                // Only a PdfBlockStream input can be copied here, because the as-cast gives null
                // for any other stream type.
                case 0: // No predictor.
                    (input as PdfBlockStream).WriteTo(output);
                    break;

                case 1: // None.
                    // Copies in 64 KiB blocks until Read returns 0.
                    byte[] buff = new byte[65536];
                    while (true)
                    {
                        int w = input.Read(buff, 0, buff.Length);
                        if (w > 0)
                        {
                            output.Write(buff, 0, w);
                        }
                        else
                        {
                            break;
                        }
                    }
                    break;

                case 2: // TIFF.
                    DecodeTiffPredictor(input, bytesPerLine, columns, colors, bitsPerComponent, output);
                    break;

                case 10: // PNG: none.
                case 11: // PNG: sub.
                case 12: // PNG: up.
                case 13: // PNG: average.
                case 14: // PNG: Paeth.
                case 15: // PNG: optimum.
                    // The /Predictor value only selects PNG decoding. Each row carries its own
                    // filter-type byte, which DecodePngPredictor reads.
                    DecodePngPredictor(input, bytesPerLine, bytesPerPixel, output);
                    break;
            }

            if (seek)
                output.Position = 0;
        }

        /// <summary>
        /// Clears the TIFF samples.
        /// </summary>
        /// <param name="input">The input buffer.</param>
        /// <param name="bytesPerLine">The number of bytes in one line.</param>
        /// <param name="columns">The number of pixels in one line.</param>
        /// <param name="samples">The samples per pixel in the input buffer.</param>
        /// <param name="bits">The bit depth.</param>
        /// <param name="output">The output buffer.</param>
        /// <remarks>
        /// Only byte boundaries are supported.
        /// </remarks>
        private static void DecodeTiffPredictor(Stream input, int bytesPerLine, int columns, int samples, int bits, PdfStream output)
        {
            // Reads one whole line at a time and adds each sample to the previous decoded sample
            // of the same color in that line, modulo 2^bits, then packs the result back at the
            // same bit position. A trailing partial line ends decoding and is not written.
            byte[] sample = new byte[bytesPerLine];
            byte[] pixel = new byte[bytesPerLine];
            // value[c] holds the last decoded sample of color c in the current line; it has at
            // least samples entries.
            int[] value = new int[Math.Max(samples, 16)]; // 16 * 16 = 256.

            for (int sampleIndex = 0; sampleIndex < samples; sampleIndex++)
            {
                value[sampleIndex] = 0;
            }

            while (true)
            {
                if (input.Read(sample, 0, sample.Length) < sample.Length)
                    break;

                // pixel is cleared for every line because the packed depths OR their bits into it.
                Array.Clear(pixel, 0, pixel.Length);

                for (int pixelIndex = 0; pixelIndex < columns; pixelIndex++)
                {
                    for (int sampleIndex = 0; sampleIndex < samples; sampleIndex++)
                    {
                        int ss = 0;
                        // offset counts samples along the line. For packed depths, offset >> 3, >>
                        // 2 or >> 1 picks the byte, and the low bits give the position counted
                        // from the most significant end. Example at 2 bits with offset 5: byte 1,
                        // shift (3 - 1) << 1 = 4, so the sample is bits 5 and 4 of that byte.
                        int offset = pixelIndex * samples + sampleIndex;
                        switch (bits)
                        {
                            case 1:
                                ss = (sample[offset >> 3] >> (7 - (offset & 0x7))) & 0x1;
                                break;
                            case 2:
                                ss = (sample[offset >> 2] >> (3 - (offset & 0x3) << 1)) & 0x3;
                                break;
                            case 4:
                                ss = (sample[offset >> 1] >> (1 - (offset & 0x1) << 2)) & 0xF;
                                break;
                            case 8:
                                ss = sample[offset];
                                break;
                        }

                        // Example at 8 bits: raw samples 10, 5, 3 of one color decode to 10, 15,
                        // 18, and raw 200 then 100 decode to 200, 44, because 300 % 256 is 44.
                        int clampedss = (ss + value[sampleIndex]) % (1 << bits);

                        switch (bits)
                        {
                            case 1:
                                pixel[offset >> 3] |= (byte)(clampedss << (7 - (offset & 0x7)));
                                break;
                            case 2:
                                pixel[offset >> 2] |= (byte)(clampedss << (3 - (offset & 0x3) << 1));
                                break;
                            case 4:
                                pixel[offset >> 1] |= (byte)(clampedss << (1 - (offset & 0x1) << 2));
                                break;
                            case 8:
                                pixel[offset] = (byte)clampedss;
                                break;
                        }

                        value[sampleIndex] = clampedss;
                    }
                }

                output.Write(pixel, 0, pixel.Length);

                // Clearing value makes prediction restart from zero on the next line.
                Array.Clear(value, 0, value.Length);
            }
        }

        private static void DecodePngPredictor(Stream input, int bytesPerLine, int bytesPerPixel, PdfStream output)
        {
            // Undoes PNG row filters. Each row is one filter-type byte followed by bytesPerLine
            // bytes, and decoded rows are written without the type byte. previous holds the last
            // decoded row and starts as zeros, so Up on the first row gives the same result as
            // None. Input is rewound to 0 first, so it must be seekable and the rows must start
            // there.
            byte[] current = new byte[bytesPerLine];
            byte[] decoded = new byte[bytesPerLine];
            byte[] previous = new byte[bytesPerLine];

            int filterType = 0;
            int bytesRead = 0;

            input.Position = 0;

            for (bool more = true; more;)
            {
                // At the end of input, ReadByte gives -1, which reaches the default case and ends
                // the loop without writing; any other unknown type ends decoding the same way.
                filterType = input.ReadByte();
                bytesRead = input.Read(current, 0, bytesPerLine);

                switch (filterType)
                {
                    case 0: // None.
                        {
                            Buffer.BlockCopy(current, 0, decoded, 0, bytesPerLine);
                            Buffer.BlockCopy(decoded, 0, previous, 0, bytesPerLine);
                            break;
                        }
                    // Sub adds the byte one pixel to the left, and the (byte) cast wraps the sum
                    // modulo 256. The first bytesPerPixel bytes have no left neighbour and are
                    // copied. Example with bytesPerPixel 3: decoded[3] = current[3] + decoded[0].
                    case 1: // Sub.
                        {
                            for (int i = 0; i < bytesPerPixel; i++)
                            {
                                decoded[i] = current[i];
                            }

                            for (int i = bytesPerPixel; i < bytesPerLine; i++)
                            {
                                decoded[i] = (byte)(current[i] + decoded[i - bytesPerPixel]);
                            }

                            Array.Copy(decoded, previous, bytesPerLine);

                            break;
                        }
                    case 2: // Up.
                        {
                            for (int i = 0; i < bytesPerLine; i++)
                            {
                                decoded[i] = (byte)(current[i] + previous[i]);
                            }

                            Array.Copy(decoded, previous, bytesPerLine);

                            break;
                        }
                    // Average adds the floor of (left + above) / 2, using 0 for left on the first
                    // pixel. Example: left 10, above 5 and raw 1 give 1 + 7 = 8.
                    case 3: // Average.
                        {
                            for (int i = 0; i < bytesPerPixel; i++)
                            {
                                decoded[i] = (byte)(current[i] + (previous[i] / 2));
                            }

                            for (int i = bytesPerPixel; i < bytesPerLine; i++)
                            {
                                decoded[i] = (byte)(current[i] + (decoded[i - bytesPerPixel] + previous[i]) / 2);
                            }

                            Array.Copy(decoded, previous, bytesPerLine);

                            break;
                        }
                    // On the first pixel, left and upper-left are 0, and PaethPredictor then
                    // always returns above.
                    case 4: // Paeth.
                        {
                            for (int i = 0; i < bytesPerPixel; i++)
                            {
                                decoded[i] = (byte)(current[i] + PaethPredictor(0, previous[i], 0));
                            }

                            for (int i = bytesPerPixel; i < bytesPerLine; i++)
                            {
                                decoded[i] = (byte)(current[i] + PaethPredictor(decoded[i - bytesPerPixel], previous[i], previous[i - bytesPerPixel]));
                            }

                            Array.Copy(decoded, previous, bytesPerLine);

                            break;
                        }
                    default:
                        {
                            more = false;
                            continue;
                        }
                }

                output.Write(decoded, 0, bytesPerLine);

                // A short last row is still written at the full bytesPerLine length, and then the
                // loop stops.
                if (bytesRead < bytesPerLine)
                {
                    more = false;
                }
            }
        }

        /// <summary>
        /// Undoes an Adam7-interlaced PNG image. Each of the seven passes is unfiltered row by row
        /// into a temporary stream, and then the pixels are placed at their positions in output.
        /// Only 1-bit and 8-bit components are handled; other depths throw PngDecodeException.
        /// Returns the same output it was given, resized to the full image.
        /// </summary>
        internal static PdfBlockStream SelectLine(Stream input, int width, int height, int bitsPerComponent, int bytesPerPixel, PdfBlockStream output)
        {
            int[] passWidth = new int[7];
            int[] passHeight = new int[7];

            // Pass sizes follow the Adam7 grid, rounding up so pixels inside the image are
            // counted. Example for 10 by 10: widths 2, 1, 3, 2, 5, 5, 10 and heights 2, 2, 1, 3,
            // 2, 5, 5, which together cover all 100 pixels.
            passWidth[0] = (width + 7) / 8;
            passHeight[0] = (height + 7) / 8;

            passWidth[1] = (width + 3) / 8;
            passHeight[1] = (height + 7) / 8;

            passWidth[2] = (width + 3) / 4;
            passHeight[2] = (height + 3) / 8;

            passWidth[3] = (width + 1) / 4;
            passHeight[3] = (height + 3) / 4;

            passWidth[4] = (width + 1) / 2;
            passHeight[4] = (height + 1) / 4;

            passWidth[5] = (width) / 2;
            passHeight[5] = (height + 1) / 2;

            passWidth[6] = (width);
            passHeight[6] = height / 2;

            int buffSize;

            PdfBlockStream result = new PdfBlockStream();

            for (int adam7 = 0; adam7 < 7; adam7++)
            {
                switch (bitsPerComponent)
                {
                    case 1:
                        // At 1 bit, a pass row packs 8 pixels per byte; at 8 bits, it is passWidth
                        // times bytesPerPixel bytes.
                        buffSize = (passWidth[adam7] + 7) / 8;
                        break;

                    case 8:
                        buffSize = (passWidth[adam7] * bytesPerPixel);
                        break;

                    default:
                        throw new PngDecodeException("Cannot decode PNG image: unsupported interlanced bpc " + bitsPerComponent.ToString());
                }

                // Fresh zeroed buffers for each pass, so the first row of every pass is filtered
                // against an all-zero previous row.
                byte[] current = new byte[buffSize];
                byte[] decoded = new byte[buffSize];
                byte[] previous = new byte[buffSize];

                int filterType;
                int line = 0;

                while (line < passHeight[adam7])
                {
                    filterType = input.ReadByte();
                    int bytesRead = input.Read(current, 0, buffSize);

                    line++;

                    // These are the same PNG row filters as in DecodePngPredictor. An unknown type
                    // matches no case, so decoded keeps the previous row, and that row is still
                    // written.
                    switch (filterType)
                    {
                        case 0: // None
                            Buffer.BlockCopy(current, 0, decoded, 0, buffSize);
                            Buffer.BlockCopy(decoded, 0, previous, 0, buffSize);
                            break;

                        case 1: // Sub
                            for (int i = 0; i < bytesPerPixel; i++)
                            {
                                decoded[i] = current[i];
                            }

                            for (int i = bytesPerPixel; i < buffSize; i++)
                            {
                                decoded[i] = (byte)(current[i] + decoded[i - bytesPerPixel]);
                            }
                            Array.Copy(decoded, previous, buffSize);
                            break;

                        case 2: // Up
                            for (int i = 0; i < buffSize; i++)
                            {
                                decoded[i] = (byte)(current[i] + previous[i]);
                            }
                            Array.Copy(decoded, previous, buffSize);
                            break;

                        case 3: // Average
                            for (int i = 0; i < bytesPerPixel; i++)
                            {
                                decoded[i] = (byte)(current[i] + (previous[i] / 2));
                            }

                            for (int i = bytesPerPixel; i < buffSize; i++)
                            {
                                decoded[i] = (byte)(current[i] + (decoded[i - bytesPerPixel] + previous[i]) / 2);
                            }

                            Array.Copy(decoded, previous, buffSize);

                            break;

                        case 4: // Paeth
                            for (int i = 0; i < bytesPerPixel; i++)
                            {
                                decoded[i] = (byte)(current[i] + PaethPredictor(0, previous[i], 0));
                            }

                            for (int i = bytesPerPixel; i < buffSize; i++)
                            {
                                decoded[i] = (byte)(current[i] + PaethPredictor(decoded[i - bytesPerPixel], previous[i], previous[i - bytesPerPixel]));
                            }
                            Array.Copy(decoded, previous, buffSize);
                            break;
                    }

                    result.Write(decoded, 0, buffSize);
                }

                //End of adam interlaced loop.
            }

            // The pass rows sit back to back in result, in pass order, and the code below reads
            // them from the start in that same order.
            result.Position = 0;

            switch (bitsPerComponent)
            {
                case 1:
                    // A 1-bit output row is (width + 7) / 8 bytes, and output is sized to height
                    // such rows. Each DeinterlacePass reads its own rows from result in turn and
                    // ORs its pixels' bits into output, so the calls must stay in pass order.
                    buffSize = (width + 7) / 8;
                    output.SetLength(buffSize * height);
                    DeinterlacePass1(output, result, passHeight[0], passWidth[0], buffSize);
                    DeinterlacePass2(output, result, passHeight[1], passWidth[1], buffSize);
                    DeinterlacePass3(output, result, passHeight[2], passWidth[2], buffSize);
                    DeinterlacePass4(output, result, passHeight[3], passWidth[3], buffSize);
                    DeinterlacePass5(output, result, passHeight[4], passWidth[4], buffSize);
                    DeinterlacePass6(output, result, passHeight[5], passWidth[5], buffSize);
                    DeinterlacePass7(output, result, passHeight[6], passWidth[6], buffSize);
                    break;

                case 8:
                    output.SetLength(width * height * bytesPerPixel);
                    // Each pixel of bytesPerPixel bytes is read in pass order and written at (y *
                    // width + x) * bytesPerPixel. Example: in pass 3 (adam7 = 2), the pixel at xx
                    // 1, yy 0 goes to x 4, y 4.
                    byte[] component = new byte[bytesPerPixel];
                    int x = 0, y = 0;

                    for (int adam7 = 0; adam7 < 7; adam7++)
                    {
                        for (int yy = 0; yy < passHeight[adam7]; yy++)
                        {
                            for (int xx = 0; xx < passWidth[adam7]; xx++)
                            {
                                int rt = result.Read(component, 0, component.Length);

                                switch (adam7)
                                {
                                    case 0: //0, 8, 0
                                        x = 8 * xx;
                                        y = 8 * yy;
                                        break;

                                    case 1: //4, 8, 0
                                        x = 8 * xx + 4;
                                        y = 8 * yy;
                                        break;

                                    case 2: //0, 4, 4
                                        x = 4 * xx;
                                        y = 8 * yy + 4;
                                        break;

                                    case 3: //2, 4, 0
                                        x = 4 * xx + 2;
                                        y = 4 * yy;
                                        break;

                                    case 4: //0, 2, 2
                                        x = 2 * xx;
                                        y = 4 * yy + 2;
                                        break;

                                    case 5: //1, 2, 0
                                        x = 2 * xx + 1;
                                        y = 2 * yy;
                                        break;

                                    case 6: //0, 1, 1
                                        x = xx;
                                        y = 2 * yy + 1;
                                        break;
                                }

                                output.Position = ((y * width + x) * bytesPerPixel);
                                output.Write(component, 0, component.Length);
                            }
                        }
                    }
                    break;

                default:
                    break;
            }

            return output;
        }

        /// <summary>
        /// With p = left + above - upperLeft, pa, pb and pc are the distances from p to left, above
        /// and upperLeft. The closest one wins, and ties go to left, then above. Example: left 10,
        /// above 20 and upperLeft 15 give pa 5, pb 5, pc 0, so 15 is returned.
        /// </summary>
        private static int PaethPredictor(int left, int above, int upperLeft)
        {
            int da = above - upperLeft;
            int db = left - upperLeft;
            int dc = da + db;

            int pa = da < 0 ? -da : da;
            int pb = db < 0 ? -db : db;
            int pc = dc < 0 ? -dc : dc;

            if (pa > pb || pa > pc)
            {
                if (pb > pc)
                {
                    return upperLeft;
                }

                return above;
            }

            return left;
        }

        /// <summary>
        /// Pass 1 pixels sit in every eighth column from 0 of every eighth row from 0, which at 1
        /// bit is the top bit of consecutive bytes: pass pixel i becomes 0x80 of byte i in row 8y.
        /// The position is set for each pixel, and the byte there is fetched with Peek and ORed, so
        /// bits written by other passes are kept.
        /// </summary>
        private static void DeinterlacePass1(PdfStream output, PdfStream input, int rows, int columns, int bytesPerLine)
        {
            int stopBit, el, px, mask, dest, count;

            for (int y = 0; y < rows; y++)
            {
                for (int xx = 0; xx < columns; xx += 8)
                {
                    el = input.ReadByte();
                    count = Math.Min(8, columns - xx);
                    stopBit = xx;
                    px = 8 * y;

                    while (count > 0)
                    {
                        mask = (el & 0x80);

                        output.Position = (px * bytesPerLine) + stopBit;

                        dest = output.Peek();
                        dest |= mask;

                        output.WriteByte((byte)dest);

                        stopBit++;
                        el <<= 1;
                        count--;
                    }
                }
            }
        }

        /// <summary>
        /// Pass 2 takes columns 4, 12, 20 and so on in rows 0, 8, 16 and so on, so pass pixel i
        /// becomes 0x08 (0x80 &gt;&gt; 4) of byte i in row 8y.
        /// </summary>
        private static void DeinterlacePass2(PdfStream output, PdfStream input, int rows, int columns, int bytesPerLine)
        {
            int stopBit, el, px, mask, dest, count;

            for (int y = 0; y < rows; y++)
            {
                for (int xx = 0; xx < columns; xx += 8)
                {
                    el = input.ReadByte();
                    count = Math.Min(8, columns - xx);
                    stopBit = xx;
                    px = 8 * y;

                    while (count > 0)
                    {
                        mask = (el & 0x80) >> 4;

                        output.Position = (px * bytesPerLine) + stopBit;

                        dest = output.Peek();
                        dest |= mask;

                        output.WriteByte((byte)dest);

                        stopBit++;
                        el <<= 1;
                        count--;
                    }
                }
            }
        }

        /// <summary>
        /// Pass 3 takes every fourth column from 0 in rows 4, 12, 20 and so on, so two pass pixels
        /// share a byte: the first at 0x80, the second at 0x08. prevBit counts destination bytes
        /// along the row, and an odd last pixel goes to 0x80 of the next byte.
        /// </summary>
        private static void DeinterlacePass3(PdfStream output, PdfStream input, int rows, int columns, int bytesPerLine)
        {
            int stopBit, el, mask, dest, count;

            for (int y = 0; y < rows; y++)
            {
                int prevBit = 0;
                int py = 4 + 8 * y;

                for (int xx = 0; xx < columns; xx += 8)
                {
                    el = input.ReadByte();
                    count = Math.Min(8, columns - xx);
                    stopBit = count / 2;

                    for (int i = 0; i < stopBit; i++)
                    {
                        output.Position = (py * bytesPerLine) + prevBit;

                        dest = output.Peek();

                        mask = el & 0x80;
                        dest |= mask;
                        el <<= 1;

                        mask = (el & 0x80) >> 4;
                        dest |= mask;
                        el <<= 1;

                        output.WriteByte((byte)dest);

                        prevBit++;
                    }

                    count -= stopBit * 2;

                    if (count > 0)
                    {
                        mask = el & 0x80;

                        output.Position = (py * bytesPerLine) + prevBit;

                        dest = output.Peek();
                        dest |= mask;

                        output.WriteByte((byte)dest);
                    }
                }
            }
        }

        /// <summary>
        /// Pass 4 takes columns 2, 6, 10 and so on in every fourth row from 0, so each pair goes to
        /// bits 0x20 and 0x02 of one byte.
        /// </summary>
        private static void DeinterlacePass4(PdfStream output, PdfStream input, int rows, int columns, int bytesPerLine)
        {
            int stopBit, el, mask, dest, count;

            for (int y = 0; y < rows; y++)
            {
                int prevBit = 0;
                int py = 4 * y;

                for (int xx = 0; xx < columns; xx += 8)
                {
                    el = input.ReadByte();
                    count = Math.Min(8, columns - xx);
                    stopBit = count / 2;

                    for (int i = 0; i < stopBit; i++)
                    {
                        output.Position = (py * bytesPerLine) + prevBit;

                        dest = output.Peek();

                        mask = (el & 0x80) >> 2;
                        dest |= mask;
                        el <<= 1;

                        mask = (el & 0x80) >> 6;
                        dest |= mask;
                        el <<= 1;

                        output.WriteByte((byte)dest);

                        prevBit++;
                    }

                    count -= stopBit * 2;

                    if (count > 0)
                    {
                        mask = (el & 0x80) >> 2;

                        output.Position = (py * bytesPerLine) + prevBit;

                        dest = output.Peek();
                        dest |= mask;

                        output.WriteByte((byte)dest);
                    }
                }
            }
        }

        /// <summary>
        /// Pass 5 takes every second column from 0 in rows 2, 6, 10 and so on, four per byte at
        /// 0x80, 0x20, 0x08 and 0x02. Leftover pixels use the shifts in mask4; maskoffset resets
        /// only per row, which works because only the last group of a row can be short. After each
        /// group, the byte at prevBit is read and written back, unchanged when nothing is left
        /// over. Example: 7 pixels fill one byte and put 3 into the next.
        /// </summary>
        private static void DeinterlacePass5(PdfStream output, PdfStream input, int rows, int columns, int bytesPerLine)
        {
            int stopBit, el, mask, dest, count;
            int[] mask4 = new int[3] { 0, 2, 4 };

            for (int y = 0; y < rows; y++)
            {
                int prevBit = 0;
                int py = 2 + 4 * y;
                int maskoffset = 0;

                for (int xx = 0; xx < columns; xx += 8)
                {
                    el = input.ReadByte();
                    count = Math.Min(8, columns - xx);
                    stopBit = count / 4;

                    for (int i = 0; i < stopBit; i++)
                    {
                        output.Position = (py * bytesPerLine) + prevBit;
                        dest = output.Peek();

                        mask = el & 0x80;
                        dest |= mask;

                        el <<= 1;

                        mask = (el & 0x80) >> 2;
                        dest |= mask;
                        el <<= 1;

                        mask = (el & 0x80) >> 4;
                        dest |= mask;
                        el <<= 1;

                        mask = (el & 0x80) >> 6;
                        dest |= mask;
                        el <<= 1;

                        output.WriteByte((byte)dest);
                        prevBit++;
                    }

                    count -= stopBit * 4;
                    output.Position = (py * bytesPerLine) + prevBit;
                    dest = output.Peek();

                    while (count > 0)
                    {
                        mask = (el & 0x80) >> mask4[maskoffset];
                        dest |= mask;
                        el <<= 1;
                        maskoffset++;
                        count--;
                    }

                    output.WriteByte((byte)dest);
                }
            }
        }

        /// <summary>
        /// Pass 6 takes the odd columns of every second row from 0, four per byte at 0x40, 0x10,
        /// 0x04 and 0x01, with mask4 giving the shifts 1, 3 and 5 for leftover pixels.
        /// </summary>
        private static void DeinterlacePass6(PdfStream output, PdfStream input, int rows, int columns, int bytesPerLine)
        {
            int stopBit, el, mask, dest, count;
            int[] mask4 = new int[3] { 1, 3, 5 };

            for (int y = 0; y < rows; y++)
            {
                int prevBit = 0;
                int py = 2 * y;
                int maskoffset = 0;

                for (int xx = 0; xx < columns; xx += 8)
                {
                    el = input.ReadByte();
                    count = Math.Min(8, columns - xx);
                    stopBit = count / 4;

                    for (int i = 0; i < stopBit; i++)
                    {
                        output.Position = (py * bytesPerLine) + prevBit;
                        dest = output.Peek();

                        mask = (el & 0x80) >> 1;
                        dest |= mask;
                        el <<= 1;

                        mask = (el & 0x80) >> 3;
                        dest |= mask;
                        el <<= 1;

                        mask = (el & 0x80) >> 5;
                        dest |= mask;
                        el <<= 1;

                        mask = (el & 0x80) >> 7;
                        dest |= mask;
                        el <<= 1;

                        output.WriteByte((byte)dest);
                        prevBit++;
                    }

                    count -= stopBit * 4;
                    output.Position = (py * bytesPerLine) + prevBit;
                    dest = output.Peek();

                    while (count > 0)
                    {
                        mask = (el & 0x80) >> mask4[maskoffset];
                        dest |= mask;
                        el <<= 1;
                        maskoffset++;
                        count--;
                    }

                    output.WriteByte((byte)dest);
                }
            }
        }

        /// <summary>
        /// Pass 7 covers every column of the odd rows, so each pass row is already a full packed
        /// row and is copied whole to row 2y + 1.
        /// </summary>
        private static void DeinterlacePass7(PdfStream output, PdfStream input, int rows, int columns, int bytesPerLine)
        {
            int px;
            byte[] pixel = new byte[bytesPerLine];

            for (int py = 0; py < rows; py++)
            {
                px = 2 * py + 1;
                int count = input.Read(pixel, 0, bytesPerLine);

                output.Position = px * bytesPerLine;
                output.Write(pixel, 0, bytesPerLine);
            }
        }
    }
}
