/*
 * Decodes PDF stream data through the filter chain named by a stream's /Filter and /DecodeParms
 * entries, and flate-compresses data for writing. PrepareFilters turns those entries into two
 * parallel arrays, padded so every filter index has a parameter slot, and splits a flate predictor
 * into a separate "/Prediction" step. Decode then runs the chain in order, each stage reading the
 * previous stage's output, while DecodeImage runs all but the final filter that way and lets the
 * final one write into the strips of a PdfImageStream. The run-length, hex, ASCII85, flate and
 * predictor code each come as a pair: one overload returns a new PdfBlockStream, and the other
 * fills a given stream and leaves it at position 0. DecodePredictor undoes TIFF and PNG row
 * prediction, and Deinterlace rebuilds a seven-pass interlaced image into row order; both PNG
 * paths share PaethPredictor.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.NetCore
{
    internal class StreamFilters
    {
        /// <summary>
        /// Appends to the caller's filters and decodeParms arrays rather than replacing them, so
        /// they are expected to start empty. A single name or dictionary is accepted, and so is an
        /// array of them; a missing key or any other value type adds nothing.
        /// </summary>
        internal static void PrepareFilters(PdfCosStream stream, PdfCosArray filters, PdfCosArray decodeParms)
        {
            PdfCosArray filterArray = stream[PdfNames.Filter] as PdfCosArray;
            PdfCosName filterName;

            if(filterArray == null)
            {
                filterName = stream[PdfNames.Filter] as PdfCosName;

                if(filterName != null)
                    filters.Add(filterName);
            }
            else
            {
                filters.AddRange(filterArray);
            }

            PdfCosArray decodeParmsArray = stream[PdfNames.DecodeParms] as PdfCosArray;
            PdfCosDictionary decodeParmsDictionary;

            if(decodeParmsArray == null)
            {
                decodeParmsDictionary = stream[PdfNames.DecodeParms] as PdfCosDictionary;

                if(decodeParmsDictionary != null)
                    decodeParms.Add(decodeParmsDictionary);
            }
            else
            {
                decodeParms.AddRange(decodeParmsArray);
            }

            // Pads decodeParms with one null per filter so that decodeParms[i] exists for every
            // filter index even when /DecodeParms was missing or shorter. Example: two filters and
            // one parameter dictionary give three parameter entries, with the dictionary first.
            // Later code indexes by filter position, so the surplus trailing entries are not read.
            for(int i = 0; i < filters.Length; i++)
                decodeParms.Add(PdfCosNull.Instance);

            // filters.Length is read on each pass, so a "/Prediction" entry inserted below is
            // itself visited on the next pass; it matches none of these names and is left alone.
            for(int i = 0; i < filters.Length; i++)
            {
                string filterString = (filters[i] as PdfCosName).Value;

                if(filterString == "/DCTDecode" || filterString == "/DCT")
                {
                    // Puts the stream object itself into the parameter slot for this index,
                    // replacing whatever /DecodeParms gave there.
                    decodeParms[i] = stream;
                }
                else if(filterString == "/CCITTFaxDecode" || filterString == "/CCF")
                {
                    // CCITT parameters get the image's /Height copied from the stream into the
                    // dictionary found at this index; when there is no dictionary, nothing is
                    // added.
                    PdfCosDictionary od = decodeParms[i] as PdfCosDictionary;

                    if(od != null)
                        od[PdfNames.Height] = stream[PdfNames.Height];
                }
                else if(filterString == "/FlateDecode" || filterString == "/Fl")
                {
                    // Flate parameters describe a predictor. They are moved to a "/Prediction"
                    // pseudo-filter inserted right after the flate entry, and the flate slot
                    // becomes null, so inflating and un-predicting run as two stages. Example:
                    // [/FlateDecode] with [<<...>>, null] becomes [/FlateDecode, /Prediction] with
                    // [null, <<...>>, null].
                    PdfCosDictionary od = decodeParms[i] as PdfCosDictionary;

                    if(od != null)
                    {
                        decodeParms[i] = PdfCosNull.Instance;
                        filters.Insert(i + 1, new PdfCosName("/Prediction"));
                        decodeParms.Insert(i + 1, od);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the filters in array order, each stage reading the previous stage's output.
        /// "/Prediction" is the pseudo-filter that PrepareFilters inserts. Names that are not
        /// recognised are passed over and leave the data unchanged.
        /// </summary>
        internal static PdfStream Decode(PdfStream input, PdfCosArray filters, PdfCosArray decodeParms, bool alternateMode)
        {
            // aux starts as the caller's input and is replaced by each stage's output in turn.
            PdfStream aux = input;

            for(int i = 0; i < filters.Length; i++)
            {
                string filterString = filters[i].ToString();

                if(filterString == "/ASCIIHexDecode" || filterString == "/AHx")
                {
                    aux = AsciiHexDecode(aux);
                }
                else if(filterString == "/ASCII85Decode" || filterString == "/A85")
                {
                    aux = Ascii85Decode(aux);
                }
                else if(filterString == "/RunLengthDecode" || filterString == "/RL")
                {
                    aux = RunLengthDecode(aux);
                }
                else if(filterString == "/FlateDecode" || filterString == "/Fl")
                {
                    // alternateMode selects the flate variant that stops at the end of the
                    // compressed data and moves the input back to that point. The default variant
                    // feeds the whole input and swallows decoding errors.
                    if(alternateMode)
                        aux = FlateDecodeStopAtEnd(aux);
                    else
                        aux = FlateDecode(aux);
                }
                else if(filterString == "/Prediction")
                {
                    // The predictor settings come from the slot PrepareFilters filled. A
                    // "/Prediction" entry without a dictionary there is skipped.
                    PdfCosDictionary od = decodeParms[i] as PdfCosDictionary;

                    if(od != null)
                        aux = DecodePredictor(aux, od);
                }
                else if(filterString == "/CCITTFaxDecode" || filterString == "/CCF")
                {
                    CcittDecoder decoder = new CcittDecoder(decodeParms[i] as PdfCosDictionary);

                    aux = decoder.Decode(aux);
                }
                else if(filterString == "/JBIG2Decode" || filterString == "/JBIG2")
                {
                    // A failing JBIG2 decode truncates the stream that was fed to the decoder to
                    // zero length, so later stages and the caller see empty data instead of an
                    // exception. When JBIG2 is the first filter, that stream is the caller's own
                    // input.
                    try
                    {
                        Jbig2Decoder jbig2Decoder = new Jbig2Decoder(decodeParms[i] as PdfCosDictionary);
                        aux = jbig2Decoder.Decode(aux);
                    }
                    catch
                    {
                        //in case of incorrect encoding we need return empty stream.
                        aux.SetLength(0);
                    }
                }
                else if(filterString == "/DCTDecode" || filterString == "/DCT")
                {
                    DctDecodeFilter jpeg = new DctDecodeFilter(decodeParms[i] as PdfCosDictionary);
                    jpeg.AlternateMode = alternateMode;

                    PdfStream result = jpeg.Decode(aux, false, true);
                    aux = result;
                }
                else if(filterString == "/JPXDecode" || filterString == "/JPX")
                {
                    // A failing JPX conversion is ignored, and aux keeps the previous stage's data
                    // because it is only reassigned when OpenDomain returns. width and region are
                    // required ref arguments whose results are discarded here.
                    try
                    {
                        int width = 0;
                        int region = 0;
                        AddinConverter jpx = new AddinConverter();
                        aux = jpx.OpenDomain(aux, false, ref width, ref region);
                    }
                    catch
                    {
                    }
                }
                else if(filterString == "/LZWDecode" || filterString == "/LZW")
                {
                    // As with JPX, an LZW failure in ConnectTemplate leaves aux as it was.
                    // UpdateFile runs before the try, so an exception from it is not caught here.
                    LzwFilter lzw = new LzwFilter(decodeParms[i] as PdfCosDictionary);
                    lzw.UpdateFile();

                    try
                    {
                        aux = lzw.ConnectTemplate(aux);
                    }
                    catch
                    {
                    }
                }
            }

            // The result is rewound only when at least one filter ran. With no filters, the
            // caller's input comes back unchanged, at whatever position it had.
            if(aux != null)
            {
                if(filters.Length > 0)
                    aux.Position = 0;
            }

            return aux;
        }

        /// <summary>
        /// The last filter is taken off the list so that it writes straight into the image strips.
        /// All earlier filters run through Decode into intermediate streams. The list is
        /// changed in place, so the caller's array loses its last entry. With no filters, "/None"
        /// copies the raw bytes into the strips.
        /// </summary>
        internal static PdfImageStream DecodeImage(PdfStream input, PdfCosArray filters, PdfCosArray decodeParms, bool alternateMode, bool jpxMode, int firstDimension, ref int jpxValue, ref int secondDimension)
        {
            // filterItem is -1 for an empty list, which keeps the "/None" default and null parms.
            // Otherwise the last filter and its parameter slot are read before RemoveAt, so
            // decodeParms must have an entry at that index; PrepareFilters' padding provides it.
            int filterItem = filters.Length - 1;
            PdfCosName altFilterName = new PdfCosName("/None");
            PdfCosDictionary parms = null;

            if(filterItem >= 0)
            {
                altFilterName = filters[filterItem] as PdfCosName;
                parms = decodeParms[filterItem] as PdfCosDictionary;
                filters.RemoveAt(filterItem);
            }

            // Runs the remaining filters. decodeParms keeps the removed filter's entry, which
            // Decode never reads because it loops by filters.Length.
            PdfStream aux = Decode(input, filters, decodeParms, alternateMode);

            // The strips are sized from firstDimension and secondDimension at this point. The ref
            // on secondDimension lets the JPX branch report a value back to the caller, but it
            // does not resize this stream.
            PdfImageStream stream = new PdfImageStream(firstDimension, secondDimension);
            string filterString = altFilterName.ToString();

            if(filterString == "/None")
            {
                // Copies the raw bytes strip by strip. The count read is not used, so when aux
                // runs short, the rest of that strip and any later strips keep whatever they held.
                for(int i = 0; i < stream.Strips.Length; i++)
                {
                    int bytesRead = aux.Read(stream.Strips[i], 0, stream.Strips[i].Length);
                }
            }
            else if(filterString == "/ASCIIHexDecode" || filterString == "/AHx")
            {
                AsciiHexDecode(aux, stream);
            }
            else if(filterString == "/ASCII85Decode" || filterString == "/A85")
            {
                Ascii85Decode(aux, stream);
            }
            else if(filterString == "/RunLengthDecode" || filterString == "/RL")
            {
                RunLengthDecode(aux, stream);
            }
            else if(filterString == "/FlateDecode" || filterString == "/Fl")
            {
                if(alternateMode)
                    FlateDecodeStopAtEnd(aux, stream);
                else
                    FlateDecode(aux, stream);
            }
            else if(filterString == "/Prediction")
            {
                if(parms != null)
                    DecodePredictor(aux, parms, stream);
            }
            else if(filterString == "/CCITTFaxDecode" || filterString == "/CCF")
            {
                CcittDecoder decoder = new CcittDecoder(parms);
                decoder.Decode(aux, stream);
            }
            else if(filterString == "/JBIG2Decode" || filterString == "/JBIG2")
            {
                try
                {
                    Jbig2Decoder jbig2Decoder = new Jbig2Decoder(parms);
                    jbig2Decoder.Decode(aux, stream);
                }
                catch
                {
                    //in case of incorrect encoding we need return empty image.
                    stream.SetLength(0);
                }
            }
            else if(filterString == "/DCTDecode" || filterString == "/DCT")
            {
                DctDecodeFilter jpeg = new DctDecodeFilter(parms);
                jpeg.AlternateMode = alternateMode;

                jpeg.Decode(aux, stream, false, true);
            }
            else if(filterString == "/JPXDecode" || filterString == "/JPX")
            {
                // jpxMode and the two ref values are passed through to the converter. A failure is
                // swallowed and leaves the image stream in whatever state the converter left it.
                try
                {
                    AddinConverter jpx = new AddinConverter();
                    jpx.OpenDomain(aux, stream, jpxMode, ref jpxValue, ref secondDimension);
                }
                catch
                {
                }
            }
            else if(filterString == "/LZWDecode" || filterString == "/LZW")
            {
                LzwFilter lzw = new LzwFilter(parms);
                lzw.UpdateFile();

                try
                {
                    lzw.ConnectTemplate(aux, stream);
                }
                catch
                {
                }
            }

            // Rewinds the image stream for the caller whichever branch ran, including one whose
            // decoder failed.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Creates a new block stream and fills it through the overload below, which leaves it at
        /// position 0.
        /// </summary>
        internal static PdfBlockStream RunLengthDecode(Stream input)
        {
            PdfBlockStream stream = new PdfBlockStream();
            RunLengthDecode(input, stream);

            return stream;
        }

        /// <summary>
        /// Each length byte L from 0 to 127 is followed by L + 1 literal bytes. A byte L from 129
        /// to 255 is followed by one byte repeated 257 - L times, and 128 ends the data. Example:
        /// 02 41 42 43 FE 58 80 decodes to 41 42 43 58 58 58.
        /// </summary>
        internal static void RunLengthDecode(Stream input, PdfStream output)
        {
            // 128 bytes is the longest literal run (L = 127), so one read always fits the buffer.
            byte[] buffer = new byte[128];
            int length = 0;
            int bytesRead = 0;

            while(true)
            {
                length = input.ReadByte();

                if(length == 128 || length == -1)
                    break;
                else if(length < 128)
                {
                    bytesRead = input.Read(buffer, 0, length + 1);
                    output.Write(buffer, 0, bytesRead);

                    // A literal run cut short by the end of input is written as far as it goes,
                    // and then decoding stops.
                    if(bytesRead != length + 1)
                        break;
                }
                else
                {
                    bytesRead = input.ReadByte();

                    // End of input right after a repeat length stops decoding without writing that
                    // run.
                    if(bytesRead == -1)
                        break;

                    for(int i = 0; i < (257 - length); i++)
                        output.WriteByte((byte)bytesRead);
                }
            }

            output.Position = 0;
        }

        internal static PdfBlockStream AsciiHexDecode(Stream input)
        {
            PdfBlockStream stream = new PdfBlockStream();
            AsciiHexDecode(input, stream);

            return stream;
        }

        /// <summary>
        /// Hex decoding. Each pair of hex digits becomes one byte, high digit first. Characters
        /// accepted by PdfSyntaxHelper.IsWhiteSpace are skipped. '&gt;' ends the data, and any
        /// other character stops decoding silently.
        /// </summary>
        internal static void AsciiHexDecode(Stream input, PdfStream output)
        {
            // symbol holds the first digit of a pair while rslt is true. rslt flips on every
            // digit, so whitespace may fall between the two digits of one byte.
            int symbol = 0;
            int value = 0;
            bool rslt = false;

            while(true)
            {
                int current = input.ReadByte();

                // Reaching the end of input with an odd digit pending drops that digit; only '>'
                // completes it.
                if(current < 0)
                    break;
                else if(PdfLexer.IsHexDigit(current))
                {
                    if(!rslt)
                    {
                        symbol = PdfLexer.HexDigitValue(current);
                        rslt = true;
                    }
                    else
                    {
                        value = PdfLexer.HexDigitValue(current);
                        value = symbol << 4 | value;

                        output.WriteByte((byte)value);
                        rslt = false;
                    }
                }
                else if(current == 62) //'>'
                {
                    // An odd final digit gets a zero low digit, so "A>" yields 0xA0.
                    if(rslt)
                    {
                        value = symbol << 4;
                        output.WriteByte((byte)value);
                    }

                    break;
                }
                else if(!PdfSyntaxHelper.IsWhiteSpace(current))
                {
                    break;
                }
            }

            output.Position = 0;
        }

        internal static PdfBlockStream Ascii85Decode(Stream input)
        {
            PdfBlockStream stream = new PdfBlockStream();
            Ascii85Decode(input, stream);

            return stream;
        }

        internal static void Ascii85Decode(Stream input, PdfStream output)
        {
            // c counts the digits gathered in the current group of five, and tuples accumulates
            // them in base 85. Characters '!' to 'u' stand for digits 0 to 84.
            int c = 0;
            int tuples = 0;

            while(true)
            {
                int bt = input.ReadByte();

                if(bt < 0)
                    break;
                else if(bt >= 0x21 && bt <= 0x75)
                {
                    // The fifth digit completes a group, which is written as four big-endian
                    // bytes. Example: "!!!!#" gives the value 2 and writes 00 00 00 02.
                    if(c == 4)
                    {
                        tuples = tuples * 85 + (bt - 0x21);

                        output.WriteByte((byte)((tuples >> 24) & 0xFF));
                        output.WriteByte((byte)((tuples >> 16) & 0xFF));
                        output.WriteByte((byte)((tuples >> 8) & 0xFF));
                        output.WriteByte((byte)(tuples & 0xFF));
                        tuples = 0;
                        c = 0;
                    }
                    else
                    {
                        tuples = tuples * 85 + (bt - 0x21);
                        c++;
                    }
                }
                else if(bt == 'z' && c == 0)
                {
                    // 'z' stands for four zero bytes and is accepted only between groups. A 'z'
                    // inside a group falls to the branch below; it is neither '~' nor whitespace,
                    // so decoding stops.
                    output.WriteByte(0);
                    output.WriteByte(0);
                    output.WriteByte(0);
                    output.WriteByte(0);
                }
                else
                {
                    // '~' begins the end marker, and the following character is consumed without
                    // being checked. A partial group of c digits yields c - 1 bytes, so a single
                    // leftover digit yields none.
                    if(bt == '~')
                    {
                        bt = input.ReadByte();

                        switch(c)
                        {
                            case 0:
                            break;

                            case 1:
                            break;

                            case 2:
                            // Each partial case scales the digits up to a full five-digit value
                            // (85^3, 85^2 or 85 for two, three or four digits). It then adds one
                            // less than the unit of the lowest kept byte (0xFFFFFF, 0xFFFF or
                            // 0xFF), so the missing digits round back up to the encoded bytes
                            // before the top bytes are taken.
                            tuples = tuples * 614125 + 16777215;
                            output.WriteByte((byte)((tuples >> 24) & 0xFF));
                            break;

                            case 3:
                            tuples = tuples * 7225 + 65535;
                            output.WriteByte((byte)((tuples >> 24) & 0xFF));
                            output.WriteByte((byte)((tuples >> 16) & 0xFF));
                            break;

                            case 4:
                            tuples = tuples * 85 + 0xFF;
                            output.WriteByte((byte)((tuples >> 24) & 0xFF));
                            output.WriteByte((byte)((tuples >> 16) & 0xFF));
                            output.WriteByte((byte)((tuples >> 8) & 0xFF));
                            break;
                        }

                        break;
                    }
                    else if(!PdfSyntaxHelper.IsWhiteSpace(bt))
                        break;
                }
            }

            output.Position = 0;
        }

        /// <summary>
        /// Streams input through a ZlibBaseStream that writes into output, in the given direction,
        /// 4096 bytes at a time. It returns the difference between output's position after
        /// processing and its position on entry. Any exception ends the work silently, so damaged
        /// input yields whatever had been produced by then, along with its length.
        /// </summary>
        private static long ProcessZlib(Stream input, Stream output, CompressionMode mode)
        {
            long lastPosition = output.Position;
            int BufferSize = 4096;
            byte[] buffer = new byte[BufferSize];
            ZlibBaseStream handleSession = new ZlibBaseStream(output, mode, CompressionLevel.Default);

            try
            {
                int length = input.Read(buffer, 0, BufferSize);

                while(length > 0)
                {
                    int size = handleSession.Write(buffer, 0, length);

                    length = input.Read(buffer, 0, BufferSize);
                }

                // Finish and End close the session after the last chunk. They are inside the try,
                // so an error from them is swallowed too.
                handleSession.Finish();
                handleSession.End();
            }
            catch
            {
            }

            // The length is measured before the rewind below, so the rewind must stay after this
            // line.
            long readedLength = output.Position;

            output.Position = 0;

            return readedLength - lastPosition;
        }

        internal static PdfBlockStream FlateDecodeStopAtEnd(Stream input)
        {
            PdfBlockStream stream = new PdfBlockStream();
            FlateDecodeStopAtEnd(input, stream);

            return stream;
        }

        /// <summary>
        /// Unlike ProcessZlib, this reads input only until the compressed data ends and catches
        /// nothing, so errors reach the caller.
        /// </summary>
        private static void FlateDecodeStopAtEnd(Stream input, PdfStream output)
        {
            int BufferSize = 4096;
            int size = 0;
            byte[] buffer = new byte[BufferSize];

            CompressionMode sessionState = CompressionMode.Decompress;

            ZlibBaseStream handleSession = new ZlibBaseStream(output, sessionState, CompressionLevel.Default);

            {
                int length = input.Read(buffer, 0, BufferSize);

                while(length > 0)
                {
                    size = handleSession.Write(buffer, 0, length);

                    // A positive return from Write is taken as the number of bytes in this chunk
                    // past the end of the compressed data. Input is moved back by that much,
                    // leaving it just after the flate data, and reading stops; this needs a
                    // seekable input.
                    if(size > 0)
                    {
                        input.Position = input.Position - size;
                        break;
                    }

                    length = input.Read(buffer, 0, BufferSize);
                }
            }

            handleSession.Finish();
            handleSession.End();

            output.Position = 0;
        }

        /// <summary>
        /// Decoding starts at input's current position. Unlike FlateEncode, input is not rewound
        /// first.
        /// </summary>
        internal static PdfBlockStream FlateDecode(Stream input)
        {
            PdfBlockStream stream = new PdfBlockStream();
            ProcessZlib(input, stream, CompressionMode.Decompress);

            return stream;
        }

        internal static void FlateDecode(Stream input, PdfStream output)
        {
            long size = ProcessZlib(input, output, CompressionMode.Decompress);
        }

        internal static PdfBlockStream FlateEncode(Stream input)
        {
            // Encoding always starts at the beginning of input, whatever its position.
            input.Position = 0;

            PdfBlockStream stream = new PdfBlockStream();
            long size = ProcessZlib(input, stream, CompressionMode.Compress);

            return stream;
        }

        /// <summary>
        /// Returns the number of compressed bytes written, measured by ProcessZlib from output's
        /// position on entry. output itself ends at position 0.
        /// </summary>
        internal static long FlateEncode(Stream input, Stream output)
        {
            input.Position = 0;

            return ProcessZlib(input, output, CompressionMode.Compress);
        }

        internal static PdfStream DecodePredictor(Stream input, PdfCosDictionary parms)
        {
            PdfBlockStream output = new PdfBlockStream();
            DecodePredictor(input, parms, output);

            return output;
        }

        internal static void DecodePredictor(Stream input, PdfCosDictionary parms, PdfStream output)
        {
            //predictor, bits per component, colors, columns.
            int option = parms.GetKeyValueAsInteger("/Predictor", 0);
            // Missing keys fall back to predictor 0, 8 bits per component, 1 colour and 1 column.
            int numComponent = parms.GetKeyValueAsInteger("/BitsPerComponent", 8);
            int rgbComponentesCount = parms.GetKeyValueAsInteger("/Colors", 1);
            int imageWidth = parms.GetKeyValueAsInteger("/Columns", 1);

            // Row and pixel sizes are whole bytes, rounded up. Example: 1 bit, 1 colour and 10
            // columns give lineLength (10 + 7) / 8 = 2 and pixelBytes 1, while 8 bits, 3 colours
            // and 100 columns give 300 and 3. An invalid layout sets both to 0, and predictors 2
            // and 10 to 15 then write nothing.
            bool validLayout = IsValidRowLayout(numComponent, rgbComponentesCount, imageWidth);
            int lineLength = validLayout ? (numComponent * rgbComponentesCount * imageWidth + 7) / 8 : 0;
            int pixelBytes = validLayout ? (numComponent * rgbComponentesCount + 7) / 8 : 0;

            switch(option)
            {
                // Copies through PdfBlockStream.WriteTo, so input must be a PdfBlockStream for
                // predictor 0. Predictor 1 instead copies with plain reads from the current
                // position.
                case 0: //No predictor specified
                (input as PdfBlockStream).WriteTo(output);
                break;

                case 1: //The option is 'None'
                byte[] iBuffer = new byte[65536];

                while(true)
                {
                    //save the stream length of processed stream bytes.
                    int length = input.Read(iBuffer, 0, iBuffer.Length);

                    //if all stream data are processed - break
                    if(length <= 0)
                        break;

                    output.Write(iBuffer, 0, length);
                }
                break;

                case 2: //The option is 'TIFF Predictor 2'
                if(validLayout)
                    DecodeTiffPredictor(input, lineLength, imageWidth, rgbComponentesCount, numComponent, output);
                break;

                // Predictor values 10 to 15 are treated alike because each row carries its own
                // filter-type byte, which DecodePngPredictor reads. Any predictor value not listed
                // here writes nothing.
                case 10: //The option is 'PNG None' or on 'PNG Sub' or on 'PNG Up' or on 'PNG Average' or on 'PNG Paeth' or on 'PNG Optimum'
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                if(validLayout)
                    DecodePngPredictor(input, lineLength, pixelBytes, output);
                break;
            }

            output.Position = 0;
        }

        /// <summary>
        /// Accepts only the bit depths the predictors unpack (1, 2, 4, 8 and 16) and at least one
        /// colour and one column. The last test keeps bitsPerComponent * colors * columns + 7
        /// within int range, so the row-length arithmetic in DecodePredictor stays in range. The
        /// left product is taken as long so that it stays in range itself.
        /// </summary>
        private static bool IsValidRowLayout(int bitsPerComponent, int colors, int columns)
        {
            if(bitsPerComponent != 1 && bitsPerComponent != 2 && bitsPerComponent != 4 && bitsPerComponent != 8 && bitsPerComponent != 16)
                return false;

            if(colors < 1 || columns < 1)
                return false;

            return (long)bitsPerComponent * colors <= (int.MaxValue - 7) / columns;
        }

        /// <summary>
        /// Undoes TIFF predictor 2 one row at a time. Each component was stored as its difference
        /// from the same colour's component one pixel to the left, so it is restored by adding the
        /// running value modulo 2^bitsPerComponent. Example with 8 bits and one colour: row bytes
        /// 10, 5, 250 become 10, 15, 9 (265 mod 256).
        /// </summary>
        private static void DecodeTiffPredictor(Stream input, int cdLength, int width, int colors, int bitsPerComponent, PdfStream output)
        {
            byte[] buffer = new byte[cdLength];
            byte[] temp = new byte[cdLength];
            // temp2 holds the last restored value for each colour within the current row, starting
            // at zero for the first pixel.
            int[] temp2 = new int[colors];

            //default initialization
            int e = 0;

            for(; e < colors; e++)
            {
                temp2[e] = 0;
            }

            while(true)
            {
                // Only full rows are decoded. A read returning fewer than cdLength bytes ends
                // decoding and drops that partial row.
                if(input.Read(buffer, 0, buffer.Length) < buffer.Length)
                    break;

                for(int j = 0; j < width; j++)
                {
                    e = 0;

                    for(; e < colors; e++)
                    {
                        int valueComponent = 0;
                        // pos indexes components across the row. For sub-byte depths, the byte
                        // index is pos divided by the number of components per byte, and the shift
                        // counts from the high bits. Example: at 2 bits, pos 5 reads byte 1
                        // shifted right by (3 - 1) << 1 = 4. At 16 bits, a component is the
                        // big-endian pair at 2 * pos.
                        int pos = j * colors + e;

                        switch(bitsPerComponent)
                        {
                            case 1:
                            valueComponent = (buffer[pos >> 3] >> (7 - (pos & 0x7))) & 0x1;
                            break;

                            case 2:
                            {
                                valueComponent = (buffer[pos >> 2] >> ((3 - (pos & 0x3)) << 1)) & 0x3;
                                break;
                            }

                            case 4:
                            valueComponent = (buffer[pos >> 1] >> ((1 - (pos & 0x01)) << 2)) & 0xF;
                            break;

                            case 8:
                            valueComponent = buffer[pos];
                            break;

                            case 16:
                            valueComponent = (buffer[pos << 1] << 8) | buffer[(pos << 1) + 1];
                            break;
                        }

                        //value for full addition with the previous component
                        int b = (valueComponent + temp2[e]) % (int)(1 << bitsPerComponent);

                        // The restored value is ORed into temp at the same bit position it was
                        // read from, so temp must be all zero at the start of each row.
                        switch(bitsPerComponent)
                        {
                            case 1:
                            {
                                temp[pos >> 3] = (byte)(temp[pos >> 3] | (b << (7 - (pos & 0x7))));
                                break;
                            }

                            case 2:
                            {
                                temp[pos >> 2] = (byte)(temp[pos >> 2] | (b << ((3 - (pos & 0x3)) << 1)));
                                break;
                            }

                            case 4:
                            {
                                temp[pos >> 1] = (byte)(temp[pos >> 1] | (b << ((1 - (pos & 0x01)) << 2)));
                                break;
                            }

                            case 8:
                            {
                                temp[pos] = (byte)b;
                                break;
                            }

                            case 16:
                            {
                                temp[pos << 1] = (byte)(b >> 8);
                                temp[(pos << 1) + 1] = (byte)b;
                                break;
                            }
                        }

                        temp2[e] = b;
                    }
                }

                // The restored row is written whole, and then both arrays are reset. temp2 is
                // cleared because each row's running sums start again at zero, and temp because
                // the packing above ORs into it.
                output.Write(temp, 0, temp.Length);

                //reset values
                Array.Clear(temp2, 0, temp2.Length);
                Array.Clear(temp, 0, temp.Length);
            }
        }

        /// <summary>
        /// Each row is one filter-type byte followed by cdLength bytes. bytesDecoded keeps the
        /// previous restored row, zeros before the first, for the Up, Average and Paeth types.
        /// pixelBytes is the distance to the left neighbour, so bytes within the first pixel treat
        /// their left neighbour as zero.
        /// </summary>
        private static void DecodePngPredictor(Stream input, int cdLength, int pixelBytes, PdfStream output)
        {
            byte[] buffer = new byte[cdLength];
            byte[] temp = new byte[cdLength];
            byte[] bytesDecoded = new byte[cdLength];

            // Input is rewound first, so decoding always starts at the beginning of the stream,
            // and input must be seekable.
            input.Position = 0;

            int type = 0;
            bool decoding = true;

            while(decoding)
            {
                type = input.ReadByte(); //current algorithm for decoding
                int length = input.Read(buffer, 0, cdLength); //bytes as array

                switch(type)
                {
                    case 0:
                    Buffer.BlockCopy(buffer, 0, temp, 0, cdLength);
                    Buffer.BlockCopy(temp, 0, bytesDecoded, 0, cdLength);
                    break;

                    case 1: //The option is 'PNG Sub'
                    for(int k = 0; k < pixelBytes; k++)
                        temp[k] = buffer[k];

                    for(int l = pixelBytes; l < cdLength; l++)
                        temp[l] = (byte)(buffer[l] + temp[l - pixelBytes]);

                    Array.Copy(temp, bytesDecoded, cdLength);
                    break;

                    case 2: //The option is 'PNG Up'
                    for(int l = 0; l < cdLength; l++)
                        temp[l] = (byte)(buffer[l] + bytesDecoded[l]);

                    Array.Copy(temp, bytesDecoded, cdLength);
                    break;

                    case 3: //The option is 'PNG Average'
                    // Example for Average with pixelBytes 1: left 100, above 50 and raw 10 give 10
                    // + (100 + 50) / 2 = 85.
                    for(int k = 0; k < pixelBytes; k++)
                        temp[k] = (byte)(buffer[k] + bytesDecoded[k] / 2);

                    for(int l = pixelBytes; l < cdLength; l++)
                        temp[l] = (byte)(buffer[l] + (temp[l - pixelBytes] + bytesDecoded[l]) / 2);//converted to int and overflow flag was not set

                    Array.Copy(temp, bytesDecoded, cdLength);
                    break;

                    case 4: //The option is 'PNG Paeth'
                    // For the first pixel, left and upper-left are zero, so the Paeth choice
                    // reduces to the byte above.
                    for(int k = 0; k < pixelBytes; k++)
                        temp[k] = (byte)(buffer[k] + PaethPredictor(0, bytesDecoded[k], 0));

                    for(int l = pixelBytes; l < cdLength; l++)
                        temp[l] = (byte)(buffer[l] + PaethPredictor(temp[l - pixelBytes], bytesDecoded[l], bytesDecoded[l - pixelBytes]));

                    Array.Copy(temp, bytesDecoded, cdLength);
                    break;

                    // Any other filter type ends the loop, including the -1 that ReadByte returns
                    // at end of input.
                    default:
                    decoding = false;
                    break;
                }

                // A type of -1 means input ran out before the row, so nothing is written for it.
                if(type >= 0)
                    output.Write(temp, 0, cdLength);

                // A short read means the data has run out, so decoding stops after this row.
                if(length < cdLength)
                    decoding = false;
            }
        }

        /// <summary>
        /// Rebuilds an image stored as seven interlaced passes into row-major pixels in target;
        /// each pass is a series of PNG-filtered rows with a leading filter-type byte. depth is the
        /// number of bytes per pixel: it sizes each row as columns * depth and is the filters'
        /// left-neighbour distance. The passes are first unfiltered into a temporary stream, and
        /// then each pixel is written to its place in target, which is resized and returned.
        /// </summary>
        internal static PdfBlockStream Deinterlace(Stream input, int width, int height, int depth, PdfBlockStream target)
        {
            int[] temp = new int[7];
            int[] temp1 = new int[7];

            // temp and temp1 hold each pass's column and row counts. Pass 1, for instance, takes
            // every eighth column starting at 4, so width 10 gives (10 + 3) / 8 = 1 column (x =
            // 4), while pass 0 gives (10 + 7) / 8 = 2 (x = 0 and 8).
            temp[0] = (width + 7) / 8;
            temp1[0] = (height + 7) / 8;
            temp[1] = (width + 3) / 8;
            temp1[1] = (height + 7) / 8;
            temp[2] = (width + 3) / 4;
            temp1[2] = (height + 3) / 8;
            temp[3] = (width + 1) / 4;
            temp1[3] = (height + 3) / 4;
            temp[4] = (width + 1) / 2;
            temp1[4] = (height + 1) / 4;
            temp[5] = width / 2;
            temp1[5] = (height + 1) / 2;
            temp[6] = (width);
            temp1[6] = height / 2;

            PdfBlockStream output = new PdfBlockStream();

            int imCorrectedDataBlockLen;
            byte[] dataBlock, currentRow, prevRow;
            int m;

            for(int i = 0; i < 7; i++)
            {
                // A pass with no columns is skipped without reading any input, and the placement
                // loop below writes nothing for it either.
                if(temp[i] == 0)
                    continue;

                imCorrectedDataBlockLen = temp[i] * depth;
                dataBlock = new byte[imCorrectedDataBlockLen];
                currentRow = new byte[imCorrectedDataBlockLen];
                // Fresh arrays for each pass mean the first row of every pass sees an all-zero row
                // above it.
                prevRow = new byte[imCorrectedDataBlockLen];

                int returnedBytesCount = 0;
                int decodedFlag = 0;

                // returnedBytesCount counts rows, and each row read is one filter-type byte
                // followed by the row's bytes.
                while(returnedBytesCount < temp1[i])
                {
                    decodedFlag = input.ReadByte();
                    int bytesLen = input.Read(dataBlock, 0, imCorrectedDataBlockLen);

                    returnedBytesCount++;

                    switch(decodedFlag)
                    {
                        //default value
                        case 0:
                        Buffer.BlockCopy(dataBlock, 0, currentRow, 0, imCorrectedDataBlockLen);
                        Buffer.BlockCopy(currentRow, 0, prevRow, 0, imCorrectedDataBlockLen);
                        break;

                        //This filter subtracts each byte of an image row from the byte that immediately precedes it
                        // and replaces the original value with the difference
                        case 1:
                        for(m = 0; m < depth; m++)
                            currentRow[m] = dataBlock[m];

                        for(int j = depth; j < imCorrectedDataBlockLen; j++)
                            currentRow[j] = (byte)(dataBlock[j] + currentRow[j - depth]);

                        Array.Copy(currentRow, prevRow, imCorrectedDataBlockLen);
                        break;

                        //This filter subtracts each byte of an image row from the byte
                        // immediately above it and replaces the original value with the difference
                        case 2:
                        for(m = 0; m < imCorrectedDataBlockLen; m++)
                            currentRow[m] = (byte)(dataBlock[m] + prevRow[m]);

                        Array.Copy(currentRow, prevRow, imCorrectedDataBlockLen);
                        break;

                        //This filter subtracts each byte of an image row from the byte that immediately
                        // precedes it, the byte immediately above it, or the average of the two,
                        // and replaces the original value with the difference
                        case 3:
                        for(m = 0; m < depth; m++)
                            currentRow[m] = (byte)(dataBlock[m] + prevRow[m] / 2); //converted to int and overflow flag was not set

                        for(m = depth; m < imCorrectedDataBlockLen; m++)
                            currentRow[m] = (byte)(dataBlock[m] + ((currentRow[m - depth] + prevRow[m]) / 2)); //converted to int and overflow flag was not set

                        Array.Copy(currentRow, prevRow, imCorrectedDataBlockLen);
                        break;

                        //This filter subtracts each byte of an image row from the byte that immediately
                        // precedes it, the byte immediately above it, the byte immediately preceding
                        // that one, or the one of the three that most closely approximates the sum of
                        // the first three, and replaces the original value with the difference
                        case 4:
                        for(m = 0; m < depth; m++)
                            currentRow[m] = (byte)(dataBlock[m] + PaethPredictor(0, prevRow[m], 0));

                        for(m = depth; m < imCorrectedDataBlockLen; m++)
                            currentRow[m] = (byte)(dataBlock[m] + PaethPredictor(currentRow[m - depth], prevRow[m], prevRow[m - depth]));

                        Array.Copy(currentRow, prevRow, imCorrectedDataBlockLen);
                        break;
                    }

                    //write current data
                    output.Write(currentRow, 0, imCorrectedDataBlockLen);
                }
            }

            // The unfiltered pass data is read back from the start, depth bytes per pixel, in the
            // same pass order it was written.
            output.Position = 0;

            // target is sized to the full image, and each pixel is placed by seeking to its
            // offset.
            target.SetLength(width * height * depth);

            //require type 1 byte
            byte[] component3 = new byte[depth];
            int verticalIndex = 0;
            int horizontalIndex = 0;

            //store in stripe/splintered order
            for(int l = 0; l < 7; l++)
            {
                // verticalIndex is the pixel's column and horizontalIndex its row, each computed
                // from the pass's start offset and step. Example: pass 2 with i = 1 and j = 3
                // gives column 12 and row 12, written at (12 * width + 12) * depth.
                for(int i = 0; i < temp1[l]; i++)
                {
                    for(int j = 0; j < temp[l]; j++)
                    {
                        int read = output.Read(component3, 0, component3.Length);

                        switch(l)
                        {
                            case 0:
                            verticalIndex = j * 8;
                            horizontalIndex = i * 8;
                            break;

                            case 1:
                            verticalIndex = j * 8 + 4;
                            horizontalIndex = i * 8;
                            break;

                            case 2:
                            verticalIndex = j * 4;
                            horizontalIndex = i * 8 + 4;
                            break;

                            case 3:
                            verticalIndex = j * 4 + 2;
                            horizontalIndex = i * 4;
                            break;

                            case 4:
                            verticalIndex = j * 2;
                            horizontalIndex = i * 4 + 2;
                            break;

                            case 5:
                            verticalIndex = j * 2 + 1;
                            horizontalIndex = i * 2;
                            break;

                            case 6:
                            verticalIndex = j;
                            horizontalIndex = i * 2 + 1;
                            break;
                        }

                        target.Position = ((horizontalIndex * width + verticalIndex) * depth);
                        target.Write(component3, 0, component3.Length);
                    }
                }
            }

            return target;
        }

        /// <summary>
        /// Makes the Paeth choice without forming the estimate left + above - upperLeft. cv, vv and
        /// pv are the estimate's distances to left, above and upperLeft respectively. Example: left
        /// 100, above 110 and upperLeft 105 give cv 5, vv 5 and pv 0, so upperLeft is returned.
        /// </summary>
        private static int PaethPredictor(int left, int above, int upperLeft)
        {
            int columnVariance = above - upperLeft;
            int valueVariance = left - upperLeft;
            int predictorVariance = columnVariance + valueVariance;

            int cv = columnVariance < 0 ? -columnVariance : columnVariance;

            int vv = valueVariance < 0 ? -valueVariance : valueVariance;

            int pv = predictorVariance < 0 ? -predictorVariance : predictorVariance;

            //Return the nearest of a,b,c,
            //breaking ties in order a,b,c.
            if(cv > vv || cv > pv)
            {
                if(vv > pv)
                {
                    return upperLeft;
                }

                return above;
            }

            return left;
        }
    }
}
