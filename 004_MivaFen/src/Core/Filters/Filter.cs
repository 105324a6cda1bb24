/*
 * Decodes PDF stream data through the chain of filters listed in a stream's dictionary. FreeDialog
 * turns the stream's Filter and DecodeParms entries into two aligned arrays, one parameter slot
 * per filter, and moves predictor parameters into a stage of their own. OpenNode then runs the
 * stages in order, each one reading the previous stage's output. NavigateMenuItem runs all but the
 * last stage the same way and decodes the last one straight into a PdfImageStream. The decoders
 * below cover run-length, nibble-pair, base-85, AspectAttribute compression, TIFF and PNG row
 * predictors, and the seven-pass PNG interlace layout; they keep no shared state.
 */
using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Imaging.Png;
using MivaFen.Xamarin.Android;
using System.ComponentModel;

namespace MivaFen.Core.Filters {

	/// <summary>
	/// Filters are the encoding and decoding methods in PDF.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Filter {

        /// <summary>
        /// Appends the stream's Filter and DecodeParms entries, each of which may be a single
        /// object or an array, to filters and decodeParms. Index i of decodeParms then holds the
        /// parameters for filter i. Because both arrays are only appended to, the caller passes
        /// them in empty. Some entries are then rewritten so that OpenNode and NavigateMenuItem can
        /// use the two arrays without going back to the stream.
        /// </summary>
        internal static void FreeDialog(PdfCosStream stream, PdfCosArray filters, PdfCosArray decodeParms){
            PdfCosArray filterArray = stream[PdfNames.Filter] as PdfCosArray;
            if (filterArray == null){
                PdfCosName filterName = stream[PdfNames.Filter] as PdfCosName;
                if (filterName != null){
                    filters.Add(filterName);
                }
            }else{
                // An array value is appended whole, so the filter order in the dictionary is the
                // order in which the stages run.
                filters.AddRange(filterArray);
            }
            PdfCosArray parmsArray = stream[PdfNames.DecodeParms] as PdfCosArray;
            if (parmsArray == null){
                PdfCosDictionary parmsDictionary = stream[PdfNames.DecodeParms] as PdfCosDictionary;
                if (parmsDictionary != null){
                    decodeParms.Add(parmsDictionary);
                }
            }else{
                decodeParms.AddRange(parmsArray);
            }
            // One null entry is appended for each filter, so decodeParms is never shorter than
            // filters, even when DecodeParms is missing or short. Example: two filters and a
            // single parameter dictionary give [dict, null, null].
            int count = 0;
            while (count < filters.Length){
                decodeParms.Add(PdfCosNull.AddFile);
                count++;
            }
            for (int i = 0; i < filters.Length; i++){
                // Every filter entry must be a PdfCosName; for any other object the cast yields
                // null and reading Value throws.
                string name = (filters[i] as PdfCosName).Value;
                if (name == FunctionResolver.OpenNode(27269) || name == FunctionResolver.OpenNode(27226)){
                    // For this pair of names the stream object itself takes the place of the
                    // parameters, so the decoder built from decodeParms[i] reads the stream's own
                    // entries.
                    decodeParms[i] = stream;
                }else if (name == FunctionResolver.OpenNode(451666) || name == FunctionResolver.OpenNode(507075)){
                    PdfCosDictionary parms = decodeParms[i] as PdfCosDictionary;
                    if (parms != null){
                        // The stream's Height entry is copied into the parameter dictionary, so
                        // the decoder built from that dictionary alone can see the height.
                        parms[PdfNames.Height] = stream[PdfNames.Height];
                    }
                }else if (name == FunctionResolver.OpenNode(453458) || name == FunctionResolver.OpenNode(507084) || name == FunctionResolver.OpenNode(454584) || name == FunctionResolver.OpenNode(507091)){
                    // For these filter names a parameter dictionary is moved into a separate
                    // stage. That stage is named OpenNode(507100), and both OpenNode and
                    // NavigateMenuItem send it to SplitTextFile.
                    PdfCosDictionary predictorParms = decodeParms[i] as PdfCosDictionary;
                    if (predictorParms != null){
                        // The original filter keeps null parameters. The inserted name and
                        // dictionary sit directly after it, so the predictor runs on that filter's
                        // output.
                        decodeParms[i] = PdfCosNull.AddFile;
                        // Inserting makes filters longer, and the loop then also visits the new
                        // entry at i+1. Example: filters [F] with parms [P, null] become filters
                        // [F, S] with parms [null, P, null].
                        filters.Insert(i + 1, new PdfCosName(FunctionResolver.OpenNode(507100)));
                        decodeParms.Insert(i + 1, predictorParms);
                    }
                }
            }
        }

        /// <summary>
        /// Runs every stage in filters in order. Each branch replaces data with a new stream, so
        /// stage i reads the output of stage i−1 and the first stage reads input. A name with no
        /// branch leaves data unchanged. decodeParms must be at least as long as filters, as
        /// FreeDialog arranges, because it is indexed by stage position.
        /// </summary>
        internal static PdfStream OpenNode(PdfStream input, PdfCosArray filters, PdfCosArray decodeParms, bool stopAtDataEnd){
            PdfStream data = input;
            for (int i = 0; i < filters.Length; i++){
                // Names are matched through ToString here, while FreeDialog uses Value.
                string name = filters[i].ToString();
                if (name == FunctionResolver.OpenNode(451171) || name == FunctionResolver.OpenNode(507123)){
                    data = QuoteSolution(data);
                }else if (name == FunctionResolver.OpenNode(451142) || name == FunctionResolver.OpenNode(507132)){
                    data = ExtractDisk(data);
                }else if (name == FunctionResolver.OpenNode(456746) || name == FunctionResolver.OpenNode(450418)){
                    data = OrderMenuItem(data);
                }else if (name == FunctionResolver.OpenNode(453458) || name == FunctionResolver.OpenNode(507084)){
                    // With stopAtDataEnd, RebuildToolbar stops at the end of the compressed data
                    // and moves input back over the bytes it did not use. Otherwise
                    // NavigateRegistry consumes the whole input.
                    if (stopAtDataEnd){
                        data = RebuildToolbar(data);
                    }else{
                        data = NavigateRegistry(data);
                    }
                }else if (name == FunctionResolver.OpenNode(507100)){
                    // With no dictionary the stage is skipped and data passes through unchanged.
                    PdfCosDictionary parms = decodeParms[i] as PdfCosDictionary;
                    if (parms != null){
                        data = SplitTextFile(data, parms);
                    }
                }else if (name == FunctionResolver.OpenNode(451666) || name == FunctionResolver.OpenNode(507075)){
                    DeviceLoader loader = new DeviceLoader(decodeParms[i] as PdfCosDictionary);
                    data = loader.DeleteMemory(data);
                }else if (name == FunctionResolver.OpenNode(454227) || name == FunctionResolver.OpenNode(507141)){
                    // If building or running the decoder throws, the stream handed to this stage
                    // is cut to zero length. Later stages and the caller then see empty data, and
                    // this is input itself when this is the first stage.
                    try{
                        RegistryOptions options = new RegistryOptions(decodeParms[i] as PdfCosDictionary);
                        data = options.OpenNode(data);
                    }catch{
                        data.SetLength(0);
                    }
                }else if (name == FunctionResolver.OpenNode(27269) || name == FunctionResolver.OpenNode(27226)){
                    OutlineSerializer serializer = new OutlineSerializer(decodeParms[i] as PdfCosDictionary);
                    serializer.ExtractDisk = stopAtDataEnd;
                    data = serializer.RebuildToolbar(data, false, true);
                }else if (name == FunctionResolver.OpenNode(454279) || name == FunctionResolver.OpenNode(27235)){
                    // The width and height that GroupCollection reports are discarded here. If it
                    // throws, data stays the previous stage's output.
                    try{
                        int imageWidth = 0;
                        int imageHeight = 0;
                        GroupCollection collection = new GroupCollection();
                        data = collection.QuoteSolution(data, ref imageWidth, ref imageHeight);
                    }catch{ }
                }else if (name == FunctionResolver.OpenNode(454584) || name == FunctionResolver.OpenNode(507091)){
                    LzwFilter lzw = new LzwFilter(decodeParms[i] as PdfCosDictionary);
                    // BeginDecode is called before AttachDatabase. If AttachDatabase throws, data
                    // stays the previous stage's output.
                    lzw.BeginDecode();
                    try{
                        data = lzw.AttachDatabase(data);
                    }catch{ }
                }
            }
            // The result is rewound only when at least one stage ran. With no filters, input is
            // returned as given and its position is not touched.
            if (data != null && filters.Length > 0){
                data.Position = 0;
            }
            return data;
        }

        /// <summary>
        /// Decodes every stage but the last into an intermediate stream through OpenNode, then
        /// decodes the last stage straight into a PdfImageStream built from rowBytes and
        /// imageHeight. The last entry is removed from filters, so the caller's array is one
        /// shorter afterwards, while decodeParms keeps its entries. imageWidth and imageHeight are
        /// passed by reference to the GroupCollection decoder, which may change them.
        /// </summary>
        internal static PdfImageStream NavigateMenuItem(PdfStream input, PdfCosArray filters, PdfCosArray decodeParms, bool decodeImages, bool stopAtDataEnd, bool unusedFlag, int unusedValue, int rowBytes, ref int imageWidth, ref int imageHeight){
            int lastIndex = filters.Length - 1;
            // With no filters, this default name selects the plain copy branch further down.
            PdfCosName lastFilter = new PdfCosName(FunctionResolver.OpenNode(1806));
            PdfCosDictionary lastParms = null;
            if (lastIndex >= 0){
                lastFilter = filters[lastIndex] as PdfCosName;
                lastParms = decodeParms[lastIndex] as PdfCosDictionary;
                filters.RemoveAt(lastIndex);
            }
            // When there was only one filter, filters is now empty and OpenNode returns input
            // unchanged, so the last stage reads the raw data.
            PdfStream data = OpenNode(input, filters, decodeParms, stopAtDataEnd);
            PdfImageStream image;
            string filterName = lastFilter.ToString();
            // For these two groups of names, when decodeImages is false, the bytes are not decoded
            // by the last stage. They are copied as they stand into an image whose size comes from
            // the data length and 1.
            bool keepEncoded = filterName == FunctionResolver.OpenNode(27269) || filterName == FunctionResolver.OpenNode(27226) || filterName == FunctionResolver.OpenNode(454279) || filterName == FunctionResolver.OpenNode(27235);
            if (keepEncoded && !decodeImages){
                image = new PdfImageStream((int)data.Length, 1);
                // Each strip is filled by a plain Read of its full length from the intermediate
                // data.
                for (int strip = 0; strip < image.Strips.Length; strip++){
                    data.Read(image.Strips[strip], 0, image.Strips[strip].Length);
                }
            }else{
                if (filterName == FunctionResolver.OpenNode(454279) || filterName == FunctionResolver.OpenNode(27235)){
                    // This decoder's image starts at size zero; its real width and height come
                    // back through the ref parameters.
                    image = new PdfImageStream(0, 0);
                }else{
                    image = new PdfImageStream(rowBytes, imageHeight);
                }
                if (filterName == FunctionResolver.OpenNode(1806)){
                    for (int strip = 0; strip < image.Strips.Length; strip++){
                        data.Read(image.Strips[strip], 0, image.Strips[strip].Length);
                    }
                }else if (filterName == FunctionResolver.OpenNode(451171) || filterName == FunctionResolver.OpenNode(507123)){
                    QuoteSolution(data, image);
                }else if (filterName == FunctionResolver.OpenNode(451142) || filterName == FunctionResolver.OpenNode(507132)){
                    ExtractDisk(data, image);
                }else if (filterName == FunctionResolver.OpenNode(456746) || filterName == FunctionResolver.OpenNode(450418)){
                    OrderMenuItem(data, image);
                }else if (filterName == FunctionResolver.OpenNode(453458) || filterName == FunctionResolver.OpenNode(507084)){
                    if (stopAtDataEnd){
                        FlateDecodeToEnd(data, image);
                    }else{
                        NavigateRegistry(data, image);
                    }
                }else if (filterName == FunctionResolver.OpenNode(507100)){
                    if (lastParms != null){
                        // rewind is false so that the image's position still shows how many bytes
                        // were written, which the check after the switch relies on.
                        SplitTextFile(data, lastParms, image, false);
                    }
                }else if (filterName == FunctionResolver.OpenNode(451666) || filterName == FunctionResolver.OpenNode(507075)){
                    DeviceLoader loader = new DeviceLoader(lastParms);
                    loader.DeleteMemory(data, image);
                }else if (filterName == FunctionResolver.OpenNode(454227) || filterName == FunctionResolver.OpenNode(507141)){
                    try{
                        RegistryOptions options = new RegistryOptions(lastParms);
                        options.OpenNode(data, image);
                    }catch{
                        // On failure the image length is set to zero.
                        image.SetLength(0);
                    }
                }else if (filterName == FunctionResolver.OpenNode(27269) || filterName == FunctionResolver.OpenNode(27226)){
                    OutlineSerializer serializer = new OutlineSerializer(lastParms);
                    serializer.ExtractDisk = stopAtDataEnd;
                    serializer.RebuildToolbar(data, image, false, true);
                }else if (filterName == FunctionResolver.OpenNode(454279) || filterName == FunctionResolver.OpenNode(27235)){
                    try{
                        GroupCollection collection = new GroupCollection();
                        collection.QuoteSolution(data, image, ref imageWidth, ref imageHeight);
                    }catch{ }
                }else if (filterName == FunctionResolver.OpenNode(454584) || filterName == FunctionResolver.OpenNode(507091)){
                    LzwFilter lzw = new LzwFilter(lastParms);
                    lzw.BeginDecode();
                    try{
                        lzw.Decode(data, image);
                    }catch{ }
                }
            }
            // The position after decoding marks how many bytes a decoder wrote. When some data was
            // written but less than the image's length, OrderTeltanex(255) is called on the image.
            // Empty images and completely filled images skip that call.
            if (image.Position > 0){
                if (image.Position < image.Length){
                    image.OrderTeltanex(255);
                }
            }
            // The image is rewound so the caller reads from its first byte.
            image.Position = 0;
            return image;
        }

        /// <summary>
        /// Run-length decodes input into a new block stream that is returned rewound.
        /// </summary>
        internal static PdfBlockStream OrderMenuItem(Stream input){
            PdfBlockStream output = new PdfBlockStream();
            OrderMenuItem(input, output);
            return output;
        }

        /// <summary>
        /// Reads control bytes. A value from 0 to 127 copies the next value+1 bytes literally, a
        /// value from 129 to 255 repeats the next byte 257−value times, and 128 or end of input
        /// stops. When output is a PdfImageStream, writing is limited to that image's length.
        /// </summary>
        internal static void OrderMenuItem(Stream input, PdfStream output){
            byte[] buffer = new byte[128];
            int length = 0;
            int read = 0;
            long limit = -1;
            bool truncated = false;
            PdfImageStream image = output as PdfImageStream;
            if (image != null){
                limit = image.Length;
            }
            while (true){
                length = input.ReadByte();
                // 128 is the end marker and −1 means the input ran out; both end decoding without
                // writing anything more.
                if (length == 128 || length == -1){
                    break;
                }
                if (length < 128){
                    if (limit != -1){
                        // A literal run that would pass the image's length is shortened to fit.
                        // Example: limit 100, position 98 and control byte 4 (five bytes) become
                        // control 1, so two bytes are written and truncated is set.
                        if (length + 1 > limit - output.Position){
                            length = (int)(limit - output.Position - 1);
                            truncated = true;
                        }
                    }
                    read = input.Read(buffer, 0, length + 1);
                    output.Write(buffer, 0, read);
                    // Decoding continues only when the whole literal run was read and nothing was
                    // truncated. A short read means the input ended.
                    if (read == length + 1 & !truncated){
                        continue;
                    }
                    break;
                }else{
                    read = input.ReadByte();
                    if (read == -1){
                        break;
                    }
                    // Example: control byte 254 repeats the next byte 3 times, and 129 repeats it
                    // 128 times.
                    for (int i = 0; i < 257 - length; i++){
                        output.WriteByte((byte)read);
                    }
                }
            }
            // The output is rewound after decoding, including when the output is an image.
            output.Position = 0;
        }

        internal static PdfBlockStream QuoteSolution(Stream input) {
            PdfBlockStream output = new PdfBlockStream();
            QuoteSolution(input, output);
            return output;
        }

        /// <summary>
        /// Builds bytes from pairs of four-bit values. ToolboxContext.OpenNode decides which
        /// characters count, and ToolboxContext.NavigateMenuItem gives each character's value. The
        /// first value of a pair is the high nibble and the second the low one; example: values 4
        /// and 10 give byte 74.
        /// </summary>
        internal static void QuoteSolution(Stream input, PdfStream output) {
            int highNibble = 0;
            int value = 0;
            int character;
            bool highNibbleRead = false;
            while (true){
                character = input.ReadByte();
                if (character < 0){
                    break;
                }
                if (ToolboxContext.OpenNode(character)){
                    if (!highNibbleRead){
                        highNibble = ToolboxContext.NavigateMenuItem(character);
                        highNibbleRead = true;
                    }else{
                        value = ToolboxContext.NavigateMenuItem(character);
                        value = highNibble << 4 | value;
                        output.WriteByte((byte)value);
                        highNibbleRead = false;
                    }
                }else{
                    // Character code 62 ends the data. A pending high nibble is written with a
                    // zero low nibble, so a lone value 7 gives byte 112.
                    if (character == 62){
                        if (!highNibbleRead){
                            break;
                        }
                        value = highNibble << 4;
                        output.WriteByte((byte)value);
                        break;
                    }
                    // Any other character is either skipped or ends decoding, as
                    // FunctionSettings.OrderMenuItem decides.
                    if (!FunctionSettings.OrderMenuItem(character)){
                        break;
                    }
                }
            }
            output.Position = 0;
        }

        internal static PdfBlockStream ExtractDisk(Stream input) {
            PdfBlockStream output = new PdfBlockStream();
            ExtractDisk(input, output);
            return output;
        }

        /// <summary>
        /// Decodes base-85 text. Each character code from 33 to 117 is one digit worth code−33, and
        /// five digits form a 32-bit value that is written as four bytes, high byte first.
        /// </summary>
        internal static void ExtractDisk(Stream input, PdfStream output){
            int count = 0;
            int value = 0;
            while (true){
                int character = input.ReadByte();
                if (character < 0){
                    break;
                }
                if (character >= 33 && character <= 117){
                    // The fifth digit completes a group. Example: digit values 0,0,0,1,0 give
                    // value 85, written as bytes 0,0,0,85; the accumulator and count are then
                    // reset for the next group.
                    if (count == 4){
                        value = value * 85 + (character - 33);
                        output.WriteByte((byte)(value >> 24 & 255));
                        output.WriteByte((byte)(value >> 16 & 255));
                        output.WriteByte((byte)(value >> 8 & 255));
                        output.WriteByte((byte)(value & 255));
                        value = 0;
                        count = 0;
                    }else{
                        value = value * 85 + (character - 33);
                        count++;
                    }
                }else if (character == 122 && count == 0){
                    output.WriteByte((byte)0);
                    output.WriteByte((byte)0);
                    output.WriteByte((byte)0);
                    output.WriteByte((byte)0);
                }else{
                    // Code 126 ends the data, and the byte after it is read and dropped. A partial
                    // group of n digits (n from 2 to 4) produces n−1 bytes, and a group of 0 or 1
                    // digits produces none.
                    if (character == 126){
                        character = input.ReadByte();
                        switch (count){
                            case 0:
                                break;
                            case 1:
                                break;
                            case 2:
                                // Two digits are scaled by 85³ into the place of a full group, and
                                // the low 24 bits are filled with ones before only the top byte is
                                // kept. Example: digits 0,1 give value 1, then
                                // 614125+16777215=17391340, whose top byte is 1.
                                value = value * 614125 + 16777215;
                                output.WriteByte((byte)(value >> 24 & 255));
                                break;
                            case 3:
                                // Three digits are scaled by 85² and the low 16 bits filled with
                                // ones, and the top two bytes are written.
                                value = value * 7225 + 65535;
                                output.WriteByte((byte)(value >> 24 & 255));
                                output.WriteByte((byte)(value >> 16 & 255));
                                break;
                            case 4:
                                // Four digits are scaled by 85 and the low 8 bits filled with
                                // ones, and the top three bytes are written.
                                value = value * 85 + 255;
                                output.WriteByte((byte)(value >> 24 & 255));
                                output.WriteByte((byte)(value >> 16 & 255));
                                output.WriteByte((byte)(value >> 8 & 255));
                                break;
                        }
                        break;
                    }
                    // Any other character is either skipped or ends decoding, as
                    // FunctionSettings.OrderMenuItem decides.
                    if (!FunctionSettings.OrderMenuItem(character)){
                        break;
                    }
                }
            }
            output.Position = 0;
        }

        /// <summary>
        /// Feeds input from its current position through an AspectAttribute that writes into
        /// output, in 4096-byte chunks. The mode is rootContainer on the decode paths and
        /// versionCache on FlateEncode and RemoveStream. Returns how many bytes output gained from
        /// its starting position and always leaves output at position 0. An exception in the loop
        /// or while finishing is swallowed, so partial output is still counted.
        /// </summary>
        static long ProcessFlate(Stream input, Stream output, ProjectSerializer mode) {
            long startPosition = output.Position;
            int bufferSize = 4096;
            byte[] buffer = new byte[bufferSize];
            AspectAttribute zlib = new AspectAttribute(output, mode, ActivatorResolver.pathEnabled);
            long endPosition;
            try{
                int read = input.Read(buffer, 0, bufferSize);
                while (read > 0){
                    zlib.ExtractMethod(buffer, 0, read);
                    read = input.Read(buffer, 0, bufferSize);
                }
                // OpenTreeNode and then OpenReference are called once, after the last chunk, in
                // the same order as in FlateDecodeToEnd.
                zlib.OpenTreeNode();
                zlib.OpenReference();
            }catch{ }
            // The end position is read before output is rewound, because rewinding would lose the
            // count.
            endPosition = output.Position;
            output.Position = 0;
            return endPosition - startPosition;
        }

        internal static PdfBlockStream RebuildToolbar(Stream input){
            PdfBlockStream output = new PdfBlockStream();
            FlateDecodeToEnd(input, output);
            return output;
        }

        /// <summary>
        /// Like ProcessFlate in its decode mode, but ExtractMethod's return value is taken as the
        /// number of bytes in the chunk that were left unused. A positive count means the
        /// compressed data ended inside this chunk, so input is moved back by that count and left
        /// just after the compressed data. input must be seekable. Exceptions are not caught here.
        /// </summary>
        static void FlateDecodeToEnd(Stream input, PdfStream output){
            int bufferSize = 4096;
            int unused = 0;
            byte[] buffer = new byte[bufferSize];
            AspectAttribute zlib = new AspectAttribute(output, ProjectSerializer.rootContainer, ActivatorResolver.pathEnabled);
            int read = input.Read(buffer, 0, bufferSize);
            while (read > 0){
                unused = zlib.ExtractMethod(buffer, 0, read);
                if (unused > 0){
                    // Example: a 4096-byte chunk whose compressed data ends after 4000 bytes
                    // returns 96, and input moves back 96 bytes.
                    input.Position = input.Position - unused;
                    break;
                }
                read = input.Read(buffer, 0, bufferSize);
            }
            zlib.OpenTreeNode();
            zlib.OpenReference();
            output.Position = 0;
        }

        /// <summary>
        /// Decodes from input's current position to its end into a new block stream, discarding the
        /// byte count.
        /// </summary>
        internal static PdfBlockStream NavigateRegistry(Stream input) {
            PdfBlockStream output = new PdfBlockStream();
            ProcessFlate(input, output, ProjectSerializer.rootContainer);
            return output;
        }

        internal static void NavigateRegistry(Stream input, PdfStream output) {
            ProcessFlate(input, output, ProjectSerializer.rootContainer);
        }

        /// <summary>
        /// Rewinds input so the whole stream is encoded, then uses the same versionCache mode as
        /// FlateEncode.
        /// </summary>
        internal static PdfBlockStream RemoveStream(Stream input) {
            input.Position = 0;
            PdfBlockStream output = new PdfBlockStream();
            ProcessFlate(input, output, ProjectSerializer.versionCache);
            return output;
        }

        /// <summary>
        /// Encode stream in the input using Flate (Zip) filter
        /// </summary>
        /// <param name="input">Input stream</param>
        /// <param name="output">Output stream</param>
        /// <returns>Number of encoded bytes</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static long FlateEncode(Stream input, Stream output) {
            // Rewinding first means the whole input is encoded, whatever its position was before.
            input.Position = 0;
            return ProcessFlate(input, output, ProjectSerializer.versionCache);
        }

        /// <summary>
        /// Applies the predictor stage into a new block stream and returns it rewound; this is the
        /// form OpenNode uses.
        /// </summary>
        internal static PdfStream SplitTextFile(Stream input, PdfCosDictionary parms) {
            PdfBlockStream output = new PdfBlockStream();
            SplitTextFile(input, parms, output, true);
            return output;
        }

        /// <summary>
        /// Reads four integer parameters with defaults 0, 8, 1 and 1, used here as predictor, bits
        /// per component, colors and columns. The predictor value selects how rows are undone.
        /// rewind decides whether output is returned at position 0 or left at its end.
        /// </summary>
        internal static void SplitTextFile(Stream input, PdfCosDictionary parms, PdfStream output, bool rewind){
            int predictor = parms.PublishPartition(FunctionResolver.OpenNode(455700), 0);
            int bitsPerComponent = parms.PublishPartition(FunctionResolver.OpenNode(77510), 8);
            int colors = parms.PublishPartition(FunctionResolver.OpenNode(451890), 1);
            int columns = parms.PublishPartition(FunctionResolver.OpenNode(452095), 1);
            int rowLength;
            int bytesPerPixel;
            // The row geometry is checked once. When it is invalid, predictors 2 and 10–15 write
            // nothing.
            bool validRow = TryGetRowLength(bitsPerComponent, colors, columns, out rowLength, out bytesPerPixel);
            switch (predictor){
                // Predictor 0 copies the data with WriteTo, which requires input to be a
                // PdfBlockStream; any other stream makes the cast throw.
                case 0:
                    ((PdfBlockStream)input).WriteTo(output);
                    break;
                case 1:
                    // Predictor 1 copies input unchanged from its current position, in 64 KiB
                    // chunks.
                    byte[] buffer = new byte[65536];
                    while (true){
                        int read = input.Read(buffer, 0, buffer.Length);
                        if (read <= 0){
                            break;
                        }
                        output.Write(buffer, 0, read);
                    }
                    break;
                case 2:
                    if (validRow){
                        DecodeTiffPredictor(input, rowLength, columns, colors, bitsPerComponent, output);
                    }
                    break;
                // Values 10 to 15 are all handled alike, because each row carries its own
                // filter-type byte that selects the algorithm.
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    if (validRow){
                        DecodePngPredictor(input, rowLength, bytesPerPixel, output);
                    }
                    break;
            }
            // Any predictor value not listed writes nothing, and output is only rewound when
            // asked.
            if (rewind){
                output.Position = 0;
            }
        }

        /// <summary>
        /// Works out the bytes per row and bytes per pixel from the sample layout, rounding partial
        /// bytes up. Example: 8 bits, 3 colors and 100 columns give 24 bits per pixel, a row of 300
        /// bytes and 3 bytes per pixel; 1 bit, 1 color and 10 columns give a 2-byte row. Returns
        /// false when any input is below 1.
        /// </summary>
        static bool TryGetRowLength(int bitsPerComponent, int colors, int columns, out int rowLength, out int bytesPerPixel){
            rowLength = 0;
            bytesPerPixel = 0;
            if (bitsPerComponent < 1 || colors < 1 || columns < 1){
                return false;
            }
            long bitsPerPixel = (long)bitsPerComponent * colors;
            // Rejects layouts where bitsPerPixel×columns+7 would exceed int.MaxValue×8, so the row
            // length computed below always fits in an int.
            if (bitsPerPixel > ((long)int.MaxValue * 8 - 7) / columns){
                return false;
            }
            rowLength = (int)((bitsPerPixel * columns + 7) / 8);
            bytesPerPixel = (int)((bitsPerPixel + 7) / 8);
            return true;
        }
                    
        /// <summary>
        /// Undoes horizontal differencing. Each component of a pixel is stored as its difference
        /// from the same component of the pixel to its left, and decoding adds them back modulo
        /// 2^bitsPerComponent. Samples are packed from the most significant bit down, and every row
        /// starts with zero as its previous value.
        /// </summary>
        static void DecodeTiffPredictor(Stream input, int rowLength, int columns, int colors, int bitsPerComponent, PdfStream output){
            byte[] encodedRow = new byte[rowLength];
            byte[] decodedRow = new byte[rowLength];
            int read = 0;
            int[] previous = new int[colors];
            for (int i = 0; i < colors; i++){
                previous[i] = 0;
            }
            while (true){
                read = input.Read(encodedRow, 0, encodedRow.Length);
                // A final row shorter than rowLength is dropped and decoding ends.
                if (read < encodedRow.Length){
                    break;
                }
                Array.Clear(decodedRow, 0, decodedRow.Length);
                for (int column = 0; column < columns; column++){
                    for (int i = 0; i < colors; i++){
                        int difference = 0;
                        int index = column * colors + i;
                        // index counts samples within the row. Example at 2 bits: index 5 is in
                        // byte 1, shifted right by (3−1)×2=4.
                        switch (bitsPerComponent){
                            case 1:
                                difference = encodedRow[index >> 3] >> 7 - (index & 7) & 1;
                                break;
                            case 2:
                                difference = encodedRow[index >> 2] >> (3 - (index & 3) << 1) & 3;
                                break;
                            case 4:
                                difference = encodedRow[index >> 1] >> (1 - (index & 1) << 2) & 15;
                                break;
                            case 8:
                                difference = encodedRow[index];
                                break;
                            case 3:
                                break;
                        }
                        int sum = difference + previous[i];
                        // Sums wrap within the sample width. Example at 8 bits: differences 10, 5
                        // and 250 decode to 10, 15 and 9, since 265 mod 256 is 9.
                        int component = sum % (1 << bitsPerComponent);
                        switch (bitsPerComponent){
                            case 1:
                                decodedRow[index >> 3] = (byte)(decodedRow[index >> 3] | component << 7 - (index & 7));
                                break;
                            case 2:
                                decodedRow[index >> 2] = (byte)(decodedRow[index >> 2] | component << (3 - (index & 3) << 1));
                                break;
                            case 4:
                                decodedRow[index >> 1] = (byte)(decodedRow[index >> 1] | component << (1 - (index & 1) << 2));
                                break;
                            case 8:
                                decodedRow[index] = (byte)component;
                                break;
                            case 3:
                                break;
                        }
                        previous[i] = component;
                    }
                }
                output.Write(decodedRow, 0, decodedRow.Length);
                // The previous values are reset after each row, because differencing never carries
                // from one row to the next.
                Array.Clear(previous, 0, previous.Length);
            }
        }

        /// <summary>
        /// Undoes PNG row filters. Each row is a filter-type byte followed by rowLength bytes, and
        /// types 0 to 4 are None, Sub, Up, Average and Paeth. previousRow starts as zeros, so the
        /// first row sees an all-zero row above it.
        /// </summary>
        static void DecodePngPredictor(Stream input, int rowLength, int bytesPerPixel, PdfStream output){
            byte[] encodedRow = new byte[rowLength];
            byte[] currentRow = new byte[rowLength];
            byte[] previousRow = new byte[rowLength];
            // Always starts from the beginning of input, whatever its position, so input must be
            // seekable.
            input.Position = 0;
            int filterType = 0;
            bool reading = true;
            while (reading){
                // At end of input ReadByte gives −1. That takes the default branch, which stops
                // the loop, and the check below keeps that row from being written.
                filterType = input.ReadByte();
                int read = input.Read(encodedRow, 0, rowLength);
                switch (filterType){
                    case 0:
                        // Type 0: the bytes are stored as they stand and also become the row above
                        // for the next row.
                        System.Buffer.BlockCopy(encodedRow, 0, currentRow, 0, rowLength);
                        System.Buffer.BlockCopy(currentRow, 0, previousRow, 0, rowLength);
                        break;
                    case 1:
                        // Sub: the first pixel has nothing to its left. Later bytes add the byte
                        // one pixel earlier; with one byte per pixel, 10, 5, 3 decode to 10, 15,
                        // 18.
                        for (int i = 0; i < bytesPerPixel; i++){
                            currentRow[i] = encodedRow[i];
                        }
                        for (int i = bytesPerPixel; i < rowLength; i++){
                            currentRow[i] = (byte)(encodedRow[i] + currentRow[i - bytesPerPixel]);
                        }
                        System.Array.Copy(currentRow, previousRow, rowLength);
                        break;
                    // Up: each byte adds the byte directly above it, modulo 256.
                    case 2:
                        for (int i = 0; i < rowLength; i++){
                            currentRow[i] = (byte)(encodedRow[i] + previousRow[i]);
                        }
                        System.Array.Copy(currentRow, previousRow, rowLength);
                        break;
                    // Average: each byte adds the floor of the mean of its left and upper
                    // neighbours, with left taken as 0 for the first pixel. Example: left 10,
                    // above 20 and encoded 5 give 5+15=20.
                    case 3:
                        for (int i = 0; i < bytesPerPixel; i++){
                            currentRow[i] = (byte)(encodedRow[i] + previousRow[i] / 2);
                        }
                        for (int i = bytesPerPixel; i < rowLength; i++){
                            currentRow[i] = (byte)(encodedRow[i] + (currentRow[i - bytesPerPixel] + previousRow[i]) / 2);
                        }
                        System.Array.Copy(currentRow, previousRow, rowLength);
                        break;
                    // Paeth: the first pixel has no left or upper-left neighbours, so both are
                    // passed as 0.
                    case 4:
                        for (int i = 0; i < bytesPerPixel; i++){
                            currentRow[i] = (byte)(encodedRow[i] + PaethPredictor(0, previousRow[i], 0));
                        }
                        for (int i = bytesPerPixel; i < rowLength; i++){
                            currentRow[i] = (byte)(encodedRow[i] + PaethPredictor(currentRow[i - bytesPerPixel], previousRow[i], previousRow[i - bytesPerPixel]));
                        }
                        System.Array.Copy(currentRow, previousRow, rowLength);
                        break;
                    default:
                        reading = false;
                        break;
                }
                if (filterType >= 0){
                    output.Write(currentRow, 0, rowLength);
                }
                if (read < rowLength){
                    reading = false;
                }
            }
        }

        /// <summary>
        /// Rebuilds an image stored in the seven-pass PNG interlace layout. Each pass's rows are
        /// unfiltered in turn into passData, and the pixels are then scattered to their places in
        /// output. Only 1-bit and 8-bit samples are handled. output is resized to the full image
        /// and returned.
        /// </summary>
        internal static PdfBlockStream OpenTreeNode(Stream input, int width, int height, int bitsPerComponent, int bytesPerPixel, PdfBlockStream output){
            int[] passWidths = new int[7];
            int[] passHeights = new int[7];
            // Each pass's size comes from its start offset and step. Example for a 10×10 image:
            // passes of 2×2, 1×2, 3×1, 2×3, 5×2, 5×5 and 10×5 pixels, 100 pixels in all.
            passWidths[0] = (width + 7)/8;
            passHeights[0] = (height + 7)/8;
            passWidths[1] = (width + 3)/8;
            passHeights[1] = (height + 7)/8;
            passWidths[2] = (width + 3)/4;
            passHeights[2] = (height + 3)/8;
            passWidths[3] = (width + 1)/4;
            passHeights[3] = (height + 3)/4;
            passWidths[4] = (width + 1)/2;
            passHeights[4] = (height + 1)/4;
            passWidths[5] = width/2;
            passHeights[5] = (height + 1)/2;
            passWidths[6] = (width);
            passHeights[6] = height/2;
            int rowLength;
            PdfBlockStream passData = new PdfBlockStream();
            // Rows are unfiltered exactly as in DecodePngPredictor, except that each pass reads a
            // fixed number of rows and does not stop at a short read.
            for (int pass = 0; pass < 7; pass++){
                switch (bitsPerComponent){
                    case 1:
                        // For 1-bit samples a pass row is padded to whole bytes, which matches the
                        // one byte per eight columns that the ExpandPass methods read.
                        rowLength = (passWidths[pass] + 7) / 8;
                        break;
                    case 8:
                        rowLength = passWidths[pass] * bytesPerPixel;
                        break;
                    default:
                        // Any other bit depth throws PngDecodeException, whose message is built
                        // from OpenNode(507154) and the bit depth.
                        throw new PngDecodeException(FunctionResolver.OpenNode(507154) + bitsPerComponent.ToString());
                }
                // New zero-filled arrays are made for each pass, so the first row of every pass is
                // unfiltered against a zero row above.
                byte[] encodedRow = new byte[rowLength];
                byte[] currentRow = new byte[rowLength];
                byte[] previousRow = new byte[rowLength];
                int row = 0;
                int filterType = 0;
                while (row < passHeights[pass]){
                    filterType = input.ReadByte();
                    input.Read(encodedRow, 0, rowLength);
                    row++;
                    switch (filterType){
                        case 0:
                            System.Buffer.BlockCopy(encodedRow, 0, currentRow, 0, rowLength);
                            System.Buffer.BlockCopy(currentRow, 0, previousRow, 0, rowLength);
                            break;
                        case 1:
                            for (int i = 0; i < bytesPerPixel; i++){
                                currentRow[i] = encodedRow[i];
                            }
                            for (int i = bytesPerPixel; i < rowLength; i++){
                                currentRow[i] = (byte)(encodedRow[i] + currentRow[i - bytesPerPixel]);
                            }
                            System.Array.Copy(currentRow, previousRow, rowLength);
                            break;
                        case 2:
                            for (int i = 0; i < rowLength; i++){
                                currentRow[i] = (byte)(encodedRow[i] + previousRow[i]);
                            }
                            System.Array.Copy(currentRow, previousRow, rowLength);
                            break;
                        case 3:
                            for (int i = 0; i < bytesPerPixel; i++){
                                currentRow[i] = (byte)(encodedRow[i] + previousRow[i] / 2);
                            }
                            for (int i = bytesPerPixel; i < rowLength; i++){
                                currentRow[i] = (byte)(encodedRow[i] + (currentRow[i - bytesPerPixel] + previousRow[i]) / 2);
                            }
                            System.Array.Copy(currentRow, previousRow, rowLength);
                            break;
                        case 4:
                            for (int i = 0; i < bytesPerPixel; i++){
                                currentRow[i] = (byte)(encodedRow[i] + PaethPredictor(0, previousRow[i], 0));
                            }
                            for (int i = bytesPerPixel; i < rowLength; i++){
                                currentRow[i] = (byte)(encodedRow[i] + PaethPredictor(currentRow[i - bytesPerPixel], previousRow[i], previousRow[i - bytesPerPixel]));
                            }
                            System.Array.Copy(currentRow, previousRow, rowLength);
                            break;
                    }
                    passData.Write(currentRow, 0, rowLength);
                }
            }
            // passData is rewound and then read strictly in sequence, so the passes must be
            // expanded in order from the first to the seventh.
            passData.Position = 0;
            switch(bitsPerComponent){
                case 1:
                    rowLength = (width + 7)/8;
                    // At 1 bit a full output row is (width+7)/8 bytes. The ExpandPass methods OR
                    // each pixel's bit into the byte at its place.
                    output.SetLength(rowLength * height);
                    ExpandPass1(output, passData, passHeights[0], passWidths[0], rowLength);
                    ExpandPass2(output, passData, passHeights[1], passWidths[1], rowLength);
                    ExpandPass3(output, passData, passHeights[2], passWidths[2], rowLength);
                    ExpandPass4(output, passData, passHeights[3], passWidths[3], rowLength);
                    ExpandPass5(output, passData, passHeights[4], passWidths[4], rowLength);
                    ExpandPass6(output, passData, passHeights[5], passWidths[5], rowLength);
                    ExpandPass7(output, passData, passHeights[6], passWidths[6], rowLength);
                    break;
                case 8:
                    // At 8 bits each pixel takes bytesPerPixel bytes and is copied whole to its
                    // final place.
                    output.SetLength(width * height * bytesPerPixel);
                    byte[] pixel = new byte[bytesPerPixel];
                    int x = 0;
                    int y = 0;
                    for (int pass = 0; pass < 7; pass++){
                        for (int row = 0; row < passHeights[pass]; row++){
                            for (int column = 0; column < passWidths[pass]; column++){
                                passData.Read(pixel, 0, pixel.Length);
                                switch (pass){
                                    case 0:
                                        x = 8 * column;
                                        y = 8 * row;
                                        break;
                                    case 1:
                                        x = 8 * column + 4;
                                        y = 8 * row;
                                        break;
                                    case 2:
                                        x = 4 * column;
                                        y = 8 * row + 4;
                                        break;
                                    case 3:
                                        x = 4 * column + 2;
                                        y = 4 * row;
                                        break;
                                    case 4:
                                        x = 2 * column;
                                        y = 4 * row + 2;
                                        break;
                                    case 5:
                                        x = 2 * column + 1;
                                        y = 2 * row;
                                        break;
                                    case 6:
                                        x = column;
                                        y = 2 * row + 1;
                                        break;
                                }
                                // Example: in the fourth pass, column 1 of row 2 goes to x=6 and
                                // y=8. With width 10 and 3 bytes per pixel, that is byte
                                // (80+6)×3=258.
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
        /// Picks whichever of left, above and upperLeft is closest to left+above−upperLeft. Ties go
        /// to left first, then above. above−upperLeft is the distance to left, left−upperLeft the
        /// distance to above, and their sum the distance to upperLeft. Example: left 10, above 20
        /// and upperLeft 15 give distances 5, 5 and 0, so 15 is returned.
        /// </summary>
        static int PaethPredictor(int left, int above, int upperLeft){
            int leftDistanceBase = above - upperLeft;
            int aboveDistanceBase = left - upperLeft;
            int sum = leftDistanceBase + aboveDistanceBase;
            int leftDistance = (leftDistanceBase < 0 ? -leftDistanceBase : leftDistanceBase);
            int aboveDistance = (aboveDistanceBase < 0 ? -aboveDistanceBase : aboveDistanceBase);
            int upperLeftDistance = (sum < 0 ? -sum : sum);
            if (leftDistance > aboveDistance || leftDistance > upperLeftDistance){
                if (aboveDistance > upperLeftDistance){
                    return upperLeft;
                }else{
                    return above;
                }
            }else{
                return left;
            }
        }

        /// <summary>
        /// Places the first pass's 1-bit pixels, which lie at x=8c and y=8r. Pixel 8c is the top
        /// bit of byte c in its row, so column is both the pass pixel index and the output byte
        /// index.
        /// </summary>
        static void ExpandPass1(PdfStream output, PdfStream input, int rows, int columns, int rowBytes){
            int column;
            int outputRow;
            int bits;
            int current;
            int bit;
            int remaining;
            for (int row = 0; row < rows; row++){
                for (int x = 0; x < columns; x += 8){
                    bits = input.ReadByte();
                    remaining = Math.Min(8, columns - x);
                    column = x;
                    outputRow = 8 * row;
                    for (; remaining > 0; remaining--){
                        bit = bits & 128;
                        output.Position = outputRow * rowBytes + column;
                        // The existing byte is read back and the bit ORed in, so bits already
                        // placed there are kept.
                        current = output.Peek();
                        current |= bit;
                        output.WriteByte((byte)current);
                        column++;
                        bits <<= 1;
                    }
                }
            }
        }

        /// <summary>
        /// The second pass's pixels lie at x=8c+4 and y=8r. Pixel c is in byte c with mask
        /// 128&gt;&gt;4=8.
        /// </summary>
        static void ExpandPass2(PdfStream output, PdfStream input, int rows, int columns, int rowBytes){
            int column;
            int outputRow;
            int bits;
            int current;
            int bit;
            int remaining;
            for (int row = 0; row < rows; row++){
                for (int x = 0; x < columns; x += 8){
                    bits = input.ReadByte();
                    remaining = Math.Min(8, columns - x);
                    column = x;
                    outputRow = 8 * row;
                    for (; remaining > 0; remaining--){
                        bit = (bits & 128) >> 4;
                        output.Position = outputRow * rowBytes + column;
                        current = output.Peek();
                        current |= bit;
                        output.WriteByte((byte)current);
                        column++;
                        bits <<= 1;
                    }
                }
            }
        }

        /// <summary>
        /// The third pass's pixels lie at x=4c and y=8r+4, so two of them share one output byte,
        /// with masks 128 and 8. column carries on across the 8-pixel chunks of a row and is reset
        /// only at the start of each row.
        /// </summary>
        static void ExpandPass3(PdfStream output, PdfStream input, int rows, int columns, int rowBytes){
            int column;
            int outputRow;
            int bits;
            int current;
            int bit;
            int remaining;
            for (int row = 0; row < rows; row++){
                column = 0;
                outputRow = 4 + 8 * row;
                for (int x = 0; x < columns; x += 8){
                    bits = input.ReadByte();
                    remaining = Math.Min(8, columns - x);
                    int pairs = remaining / 2;
                    for (int pair = 0; pair < pairs; pair++){
                        output.Position = outputRow * rowBytes + column;
                        current = output.Peek();
                        bit = bits & 128;
                        current |= bit;
                        bits <<= 1;
                        bit = (bits & 128) >> 4;
                        current |= bit;
                        bits <<= 1;
                        output.WriteByte((byte)current);
                        column++;
                    }
                    remaining -= pairs * 2;
                    // An odd pixel at the end of a chunk goes alone into the top bit of the next
                    // byte.
                    if (remaining > 0){
                        bit = bits & 128;
                        output.Position = outputRow * rowBytes + column;
                        current = output.Peek();
                        current |= bit;
                        output.WriteByte((byte)current);
                    }
                }
            }
        }

        /// <summary>
        /// The fourth pass's pixels lie at x=4c+2 and y=4r. They pair within each output byte at
        /// bit offsets 2 and 6, which are masks 32 and 2.
        /// </summary>
        static void ExpandPass4(PdfStream output, PdfStream input, int rows, int columns, int rowBytes){
            int column;
            int outputRow;
            int bits;
            int current;
            int bit;
            int remaining;
            for (int row = 0; row < rows; row++){
                column = 0;
                outputRow = 4 * row;
                for (int x = 0; x < columns; x += 8){
                    bits = input.ReadByte();
                    remaining = Math.Min(8, columns - x);
                    int pairs = remaining / 2;
                    for (int pair = 0; pair < pairs; pair++){
                        output.Position = outputRow * rowBytes + column;
                        current = output.Peek();
                        bit = (bits & 128) >> 2;
                        current |= bit;
                        bits <<= 1;
                        bit = (bits & 128) >> 6;
                        current |= bit;
                        bits <<= 1;
                        output.WriteByte((byte)current);
                        column++;
                    }
                    remaining -= pairs * 2;
                    if (remaining > 0){
                        bit = (bits & 128) >> 2;
                        output.Position = outputRow * rowBytes + column;
                        current = output.Peek();
                        current |= bit;
                        output.WriteByte((byte)current);
                    }
                }
            }
        }

        /// <summary>
        /// The fifth pass's pixels lie at x=2c and y=4r+2, so four of them fill the even bit
        /// offsets 0, 2, 4 and 6 of one byte. Example: a width of 10 gives 5 pixels. The first four
        /// go into byte 0, and the fifth goes into the top bit of byte 1 through shifts[0].
        /// </summary>
        static void ExpandPass5(PdfStream output, PdfStream input, int rows, int columns, int rowBytes){
            int remaining;
            int bit;
            int current;
            int outputRow;
            int column;
            int bits;
            int[] shifts = new int[]{0, 2, 4};
            int shiftIndex;
            for (int row = 0; row < rows; row++){
                column = 0;
                outputRow = 2 + 4 * row;
                shiftIndex = 0;
                for (int x = 0; x < columns; x += 8){
                    bits = input.ReadByte();
                    remaining = Math.Min(8, columns - x);
                    int quads = remaining / 4;
                    for (int quad = 0; quad < quads; quad++){
                        output.Position = outputRow * rowBytes + column;
                        current = output.Peek();
                        bit = bits & 128;
                        current |= bit;
                        bits <<= 1;
                        bit = (bits & 128) >> 2;
                        current |= bit;
                        bits <<= 1;
                        bit = (bits & 128) >> 4;
                        current |= bit;
                        bits <<= 1;
                        bit = (bits & 128) >> 6;
                        current |= bit;
                        bits <<= 1;
                        output.WriteByte((byte)current);
                        column++;
                    }
                    remaining -= quads * 4;
                    // Fewer than four pixels left go into one byte using the shifts table.
                    // shiftIndex is reset for each row, and this tail only occurs in a row's last
                    // chunk.
                    if (remaining > 0){
                        output.Position = outputRow * rowBytes + column;
                        current = output.Peek();
                        while (remaining > 0){
                            bit = (bits & 128) >> shifts[shiftIndex];
                            current |= bit;
                            bits <<= 1;
                            shiftIndex++;
                            remaining--;
                        }
                        output.WriteByte((byte)current);
                    }
                }
            }
        }

        /// <summary>
        /// The sixth pass's pixels lie at x=2c+1 and y=2r, so four of them fill the odd bit offsets
        /// 1, 3, 5 and 7 of one byte. A shorter tail uses the shifts table, as in ExpandPass5.
        /// </summary>
        static void ExpandPass6(PdfStream output, PdfStream input, int rows, int columns, int rowBytes){
            int remaining;
            int bit;
            int current;
            int outputRow;
            int column;
            int bits;
            int[] shifts = new int[]{1, 3, 5};
            int shiftIndex;
            for (int row = 0; row < rows; row++){
                column = 0;
                outputRow = 2 * row;
                shiftIndex = 0;
                for (int x = 0; x < columns; x += 8){
                    bits = input.ReadByte();
                    remaining = Math.Min(8, columns - x);
                    int quads = remaining / 4;
                    for (int quad = 0; quad < quads; quad++){
                        output.Position = outputRow * rowBytes + column;
                        current = output.Peek();
                        bit = (bits & 128) >> 1;
                        current |= bit;
                        bits <<= 1;
                        bit = (bits & 128) >> 3;
                        current |= bit;
                        bits <<= 1;
                        bit = (bits & 128) >> 5;
                        current |= bit;
                        bits <<= 1;
                        bit = (bits & 128) >> 7;
                        current |= bit;
                        bits <<= 1;
                        output.WriteByte((byte)current);
                        column++;
                    }
                    remaining -= quads * 4;
                    if (remaining > 0){
                        output.Position = outputRow * rowBytes + column;
                        current = output.Peek();
                        while (remaining > 0){
                            bit = (bits & 128) >> shifts[shiftIndex];
                            current |= bit;
                            bits <<= 1;
                            shiftIndex++;
                            remaining--;
                        }
                        output.WriteByte((byte)current);
                    }
                }
            }
        }

        /// <summary>
        /// The seventh pass holds every pixel of the odd rows. Its pass rows are exactly rowBytes
        /// long, so each one is copied whole into output row 2r+1, with no bit merging needed.
        /// </summary>
        static void ExpandPass7(PdfStream output, PdfStream input, int rows, int columns, int rowBytes){
            int outputRow;
            byte[] buffer = new byte[rowBytes];
            for (int row = 0; row < rows; row++){
                outputRow = 2 * row + 1;
                input.Read(buffer, 0, rowBytes);
                output.Position = outputRow * rowBytes;
                output.Write(buffer, 0, rowBytes);
            }
        }

    }
}
