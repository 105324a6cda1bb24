/*
 * Decodes raster images that begin with a text header from a seekable stream. BuildDomain calls
 * HideSolution to fill a TextFileTokenAspectDesigner, and it uses that header only when its
 * generatorCache flag is set. It then chooses a channel count, a color space and a bit depth,
 * builds one component per channel, and reads samples in one of several layouts chosen by the
 * format number. ReduceAspect, Join, SplitBookmark, ToggleResource and Publish are the shared
 * tokenizers; they advance the stream or a position index, so the order of calls decides which
 * text each one reads.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    internal static class GroupInfoAspectDesigner
    {
        /// <summary>
        /// Used only by the header parser, to report why a header was rejected.
        /// </summary>
        static readonly AddinAspectDesigner log = new AddinAspectDesigner(ImageOptionsAspectDesigner.BuildDomain(792611));
        /// <summary>
        /// Looks at the first bytes of a buffer: one byte must equal a marker and another, read as
        /// a digit, gives a version. Buffers that are too short, and digits that do not parse
        /// (caught below), fall through to fixed results.
        /// </summary>
        public static bool firstContainer(byte[] header)
        {
            if (header.Length <= PaneScopeAspectDesigner.HideSolution(2971625))
                return PaneScopeAspectDesigner.HideSolution(2971629) != 0;

            try
            {
                int version = int.Parse(new string((char)header[PaneScopeAspectDesigner.HideSolution(2971633)], PaneScopeAspectDesigner.HideSolution(2971637)));
                return header[PaneScopeAspectDesigner.HideSolution(2971641)] == PaneScopeAspectDesigner.HideSolution(2971645)
                    && version >= PaneScopeAspectDesigner.HideSolution(2971649)
                    ? (version > PaneScopeAspectDesigner.HideSolution(2971653) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2971657)
                    : PaneScopeAspectDesigner.HideSolution(2971661) != 0;
            }
            catch
            {
                return PaneScopeAspectDesigner.HideSolution(2971665) != 0;
            }
        }

        /// <summary>
        /// Returns null when the header is rejected, when the format is not one of the handled
        /// cases, or when the sample count would not fit in an int; otherwise returns the image
        /// with its samples filled in.
        /// </summary>
        public static StubManagerAspectDesigner BuildDomain(Stream stream, MethodInfoAspectDesigner options)
        {
            TextFileTokenAspectDesigner header = new TextFileTokenAspectDesigner();
            HideSolution(stream, header);
            if (!header.generatorCache)
                return null;

            int format = header.addressSet;
            int channels;
            // Formats come in pairs that have the same channel count, one pair per case; the last
            // case takes its count from the header depth field that the tagged header sets.
            switch (format - PaneScopeAspectDesigner.HideSolution(2971669))
            {
                case 0:
                case 3:
                    channels = PaneScopeAspectDesigner.HideSolution(2971673);
                    break;

                case 1:
                case 4:
                    channels = PaneScopeAspectDesigner.HideSolution(2971677);
                    break;

                case 2:
                case 5:
                    channels = PaneScopeAspectDesigner.HideSolution(2971681);
                    break;

                case 6:
                    channels = header.currentNode;
                    break;

                default:
                    return null;
            }

            // The color space depends only on whether the channel count is below a threshold.
            AspectDesignerAspectDesigner colorSpace = channels < PaneScopeAspectDesigner.HideSolution(2971685)
                ? (AspectDesignerAspectDesigner)PaneScopeAspectDesigner.HideSolution(2971689)
                : (AspectDesignerAspectDesigner)PaneScopeAspectDesigner.HideSolution(2971693);

            // The bit depth comes from the header maximum sample value through OrderPackage and is
            // never lower than a fixed minimum.
            int bitsPerComponent = OrderPackage(header.userDataDisposed);
            if (bitsPerComponent < PaneScopeAspectDesigner.HideSolution(2971697))
                bitsPerComponent = PaneScopeAspectDesigner.HideSolution(2971701);

            int width = header.firstContainer;
            int height = header.activeAddress;
            // Done in long, so a width times height times channels product that would overflow int
            // is rejected instead of wrapping around.
            if ((long)width * height * channels > int.MaxValue)
                return null;

            int subsamplingX = options.SubsamplingDx;
            int subsamplingY = options.SubsamplingDy;
            // The array has a fixed length; only the first channels entries are filled, and a
            // channel count above that length would go past its end.
            MemoryInfoAspectDesigner[] components = new MemoryInfoAspectDesigner[PaneScopeAspectDesigner.HideSolution(2971705)];
            for (int i = PaneScopeAspectDesigner.HideSolution(2971709); i < channels; i += PaneScopeAspectDesigner.HideSolution(2971717))
                components[i] = new MemoryInfoAspectDesigner
                {
                    addressMap = (uint)bitsPerComponent,
                    timer = (uint)bitsPerComponent,
                    managerInstance = (uint)PaneScopeAspectDesigner.HideSolution(2971713),
                    firstContainer = (uint)subsamplingX,
                    activeAddress = (uint)subsamplingY,
                    userDataDisposed = (uint)width,
                    currentNode = (uint)height
                };

            // The image rectangle begins at the caller's offset, and its far corner is found by
            // stepping across the width and height in subsampling-sized steps.
            StubManagerAspectDesigner image = new StubManagerAspectDesigner((uint)channels, components, colorSpace)
            {
                ga = (uint)options.ImageLeft,
                gb = (uint)options.ImageTop,
                gc = (uint)(options.ImageLeft + (width - PaneScopeAspectDesigner.HideSolution(2971721)) * subsamplingX + PaneScopeAspectDesigner.HideSolution(2971725)),
                gd = (uint)(options.ImageTop + (height - PaneScopeAspectDesigner.HideSolution(2971729)) * subsamplingY + PaneScopeAspectDesigner.HideSolution(2971733))
            };

            // Text samples: Publish refills the stack one line at a time, so the values for one
            // pixel may be spread over several lines.
            if (format == PaneScopeAspectDesigner.HideSolution(2971737) || format == PaneScopeAspectDesigner.HideSolution(2971741))
            {
                Stack<uint> values = new Stack<uint>(width * channels);
                for (int pixel = PaneScopeAspectDesigner.HideSolution(2971745); pixel < width * height; pixel += PaneScopeAspectDesigner.HideSolution(2971761))
                    for (int channel = PaneScopeAspectDesigner.HideSolution(2971749); channel < channels; channel += PaneScopeAspectDesigner.HideSolution(2971757))
                    {
                        if (values.Count == 0)
                            Publish(stream, values);

                        uint sample = values.Pop();
                        // Each sample is scaled by a constant over the header maximum, so a sample
                        // equal to the maximum maps exactly to that constant and half of it maps
                        // to half.
                        image.addressMap[channel].userDataID[pixel] = (int)sample * PaneScopeAspectDesigner.HideSolution(2971753) / header.userDataDisposed;
                    }
            }
            else if (format == PaneScopeAspectDesigner.HideSolution(2971765) || format == PaneScopeAspectDesigner.HideSolution(2971769) || format == PaneScopeAspectDesigner.HideSolution(2971773) &&
                (header.timer || header.managerInstance || header.queryHeader || header.addressMap))
            {
                // Below the threshold each sample is one byte; otherwise it is two bytes with the
                // first one as the high byte.
                bool singleByte = bitsPerComponent < PaneScopeAspectDesigner.HideSolution(2971777);
                for (int pixel = PaneScopeAspectDesigner.HideSolution(2971781); pixel < width * height; pixel += PaneScopeAspectDesigner.HideSolution(2971797))
                    for (int channel = PaneScopeAspectDesigner.HideSolution(2971785); channel < channels; channel += PaneScopeAspectDesigner.HideSolution(2971793))
                    {
                        byte high = (byte)stream.ReadByte();
                        if (singleByte)
                            image.addressMap[channel].userDataID[pixel] = high;
                        else
                        {
                            byte low = (byte)stream.ReadByte();
                            image.addressMap[channel].userDataID[pixel] = (high << PaneScopeAspectDesigner.HideSolution(2971789)) | low;
                        }
                    }
            }
            else if (format == PaneScopeAspectDesigner.HideSolution(2971801))
            {
                byte[] readBuffer = new byte[PaneScopeAspectDesigner.HideSolution(2971805)];
                for (int pixel = PaneScopeAspectDesigner.HideSolution(2971809); pixel < width * height; pixel += PaneScopeAspectDesigner.HideSolution(2971865))
                {
                    // A short read stops decoding, and any pixels not yet reached keep whatever
                    // values the components were created with.
                    if (stream.Read(readBuffer, PaneScopeAspectDesigner.HideSolution(2971813), PaneScopeAspectDesigner.HideSolution(2971817)) != PaneScopeAspectDesigner.HideSolution(2971821))
                        break;

                    uint value = readBuffer[PaneScopeAspectDesigner.HideSolution(2971825)] | (uint)readBuffer[PaneScopeAspectDesigner.HideSolution(2971829)] << PaneScopeAspectDesigner.HideSolution(2971833) |
                        (uint)readBuffer[PaneScopeAspectDesigner.HideSolution(2971837)] << PaneScopeAspectDesigner.HideSolution(2971841) | (uint)readBuffer[PaneScopeAspectDesigner.HideSolution(2971845)] << PaneScopeAspectDesigner.HideSolution(2971849);

                    image.addressMap[PaneScopeAspectDesigner.HideSolution(2971853)].userDataID[pixel] = value != 0u ? PaneScopeAspectDesigner.HideSolution(2971861) : PaneScopeAspectDesigner.HideSolution(2971857);
                }
            }
            else if (format == PaneScopeAspectDesigner.HideSolution(2971869))
            {
                // Bit-packed rows: index runs over every pixel, while bit and bits are reset at
                // the start of each row.
                int index = PaneScopeAspectDesigner.HideSolution(2971873);
                for (int row = PaneScopeAspectDesigner.HideSolution(2971877); row < height; row += PaneScopeAspectDesigner.HideSolution(2971933))
                {
                    int bit = PaneScopeAspectDesigner.HideSolution(2971881);
                    byte bits = (byte)PaneScopeAspectDesigner.HideSolution(2971885);
                    for (int column = PaneScopeAspectDesigner.HideSolution(2971889); column < width; column += PaneScopeAspectDesigner.HideSolution(2971929))
                    {
                        // When the bit counter reaches the reload value, a new byte is read;
                        // because bit counts down, earlier columns come from higher bit positions.
                        if (bit == PaneScopeAspectDesigner.HideSolution(2971893))
                        {
                            bit = PaneScopeAspectDesigner.HideSolution(2971897);
                            bits = (byte)stream.ReadByte();
                        }

                        image.addressMap[PaneScopeAspectDesigner.HideSolution(2971901)].userDataID[index] = ((bits >> (bit & PaneScopeAspectDesigner.HideSolution(2971905))) & PaneScopeAspectDesigner.HideSolution(2971909)) != 0
                            ? PaneScopeAspectDesigner.HideSolution(2971917) : PaneScopeAspectDesigner.HideSolution(2971913);

                        bit -= PaneScopeAspectDesigner.HideSolution(2971921);
                        index += PaneScopeAspectDesigner.HideSolution(2971925);
                    }
                }
            }
            else if (format == PaneScopeAspectDesigner.HideSolution(2971937) && header.previousContainer)
            {
                for (int pixel = PaneScopeAspectDesigner.HideSolution(2971941); pixel < width * height; pixel += PaneScopeAspectDesigner.HideSolution(2971961))
                {
                    byte value = (byte)stream.ReadByte();
                    image.addressMap[PaneScopeAspectDesigner.HideSolution(2971945)].userDataID[pixel] = (value & PaneScopeAspectDesigner.HideSolution(2971949)) != 0
                        ? PaneScopeAspectDesigner.HideSolution(2971957) : PaneScopeAspectDesigner.HideSolution(2971953);
                }
            }

            return image;
        }

        /// <summary>
        /// Fills header from the text at the start of the stream. Each early return leaves
        /// generatorCache false, which the caller treats as a failed parse; only the checks at the
        /// end can set it.
        /// </summary>
        private static void HideSolution(Stream stream, TextFileTokenAspectDesigner header)
        {
            int headerEnded = PaneScopeAspectDesigner.HideSolution(2971965);
            int tupleTypeSet = PaneScopeAspectDesigner.HideSolution(2971969);
            string line = ReduceAspect(stream);
            // The first line must start with the marker character, and the format number that
            // follows it must be in range.
            if (line[PaneScopeAspectDesigner.HideSolution(2971973)] != PaneScopeAspectDesigner.HideSolution(2971977))
            {
                log.HideSolution(ImageOptionsAspectDesigner.BuildDomain(792221), new object[PaneScopeAspectDesigner.HideSolution(2971981)]);
                return;
            }

            int format = int.Parse(line.Substring(PaneScopeAspectDesigner.HideSolution(2971985)));
            if (format < PaneScopeAspectDesigner.HideSolution(2971989) || format > PaneScopeAspectDesigner.HideSolution(2971993))
            {
                object[] formatArgs = new object[PaneScopeAspectDesigner.HideSolution(2971997)];
                formatArgs[PaneScopeAspectDesigner.HideSolution(2972001)] = format;
                log.HideSolution(ImageOptionsAspectDesigner.BuildDomain(792252), formatArgs);
                return;
            }

            header.addressSet = format;
            int sizeRead = PaneScopeAspectDesigner.HideSolution(2972005);
            while (stream.Position < stream.Length)
            {
                line = ReduceAspect(stream);
                // Lines that start with this character are skipped wherever they appear in the
                // header.
                if (line[PaneScopeAspectDesigner.HideSolution(2972009)] == PaneScopeAspectDesigner.HideSolution(2972013))
                    continue;

                int position = PaneScopeAspectDesigner.HideSolution(2972017);
                // The tagged format is read as tag and value lines, in any order, up to the end
                // tag; an unknown tag or tuple type is logged and rejects the header.
                if (format == PaneScopeAspectDesigner.HideSolution(2972021))
                {
                    string tag;
                    if (!SplitBookmark(line, ref position, out tag))
                        return;

                    if (tag == ImageOptionsAspectDesigner.BuildDomain(792301))
                    {
                        headerEnded = PaneScopeAspectDesigner.HideSolution(2972025);
                        break;
                    }

                    if (tag == ImageOptionsAspectDesigner.BuildDomain(792314))
                    {
                        if (ToggleResource(line, ref position, out header.firstContainer))
                            continue;

                        return;
                    }

                    if (tag == ImageOptionsAspectDesigner.BuildDomain(792325))
                    {
                        if (ToggleResource(line, ref position, out header.activeAddress))
                            continue;

                        return;
                    }

                    if (tag == ImageOptionsAspectDesigner.BuildDomain(792338))
                    {
                        if (ToggleResource(line, ref position, out header.currentNode))
                            continue;

                        return;
                    }

                    if (tag == ImageOptionsAspectDesigner.BuildDomain(792349))
                    {
                        if (ToggleResource(line, ref position, out header.userDataDisposed))
                            continue;

                        return;
                    }

                    if (tag == ImageOptionsAspectDesigner.BuildDomain(792362))
                    {
                        string tupleType;
                        if (!SplitBookmark(line, ref position, out tupleType))
                            return;

                        if (tupleType == ImageOptionsAspectDesigner.BuildDomain(792379))
                        {
                            header.previousContainer = PaneScopeAspectDesigner.HideSolution(2972029) != 0;
                            // tupleTypeSet records that some known tuple type was seen, which the
                            // final check for the tagged format requires.
                            tupleTypeSet = PaneScopeAspectDesigner.HideSolution(2972033);
                            continue;
                        }

                        if (tupleType == ImageOptionsAspectDesigner.BuildDomain(792406))
                        {
                            header.timer = PaneScopeAspectDesigner.HideSolution(2972037) != 0;
                            tupleTypeSet = PaneScopeAspectDesigner.HideSolution(2972041);
                            continue;
                        }

                        if (tupleType == ImageOptionsAspectDesigner.BuildDomain(792425))
                        {
                            header.managerInstance = PaneScopeAspectDesigner.HideSolution(2972045) != 0;
                            tupleTypeSet = PaneScopeAspectDesigner.HideSolution(2972049);
                            continue;
                        }

                        if (tupleType == ImageOptionsAspectDesigner.BuildDomain(792456))
                        {
                            header.queryHeader = PaneScopeAspectDesigner.HideSolution(2972053) != 0;
                            tupleTypeSet = PaneScopeAspectDesigner.HideSolution(2972057);
                            continue;
                        }

                        if (tupleType == ImageOptionsAspectDesigner.BuildDomain(792463))
                        {
                            header.addressMap = PaneScopeAspectDesigner.HideSolution(2972061) != 0;
                            tupleTypeSet = PaneScopeAspectDesigner.HideSolution(2972065);
                            continue;
                        }

                        object[] tupleArgs = new object[PaneScopeAspectDesigner.HideSolution(2972069)];
                        tupleArgs[PaneScopeAspectDesigner.HideSolution(2972073)] = tupleType;
                        log.HideSolution(ImageOptionsAspectDesigner.BuildDomain(792482), tupleArgs);
                        return;
                    }

                    object[] tagArgs = new object[PaneScopeAspectDesigner.HideSolution(2972077)];
                    tagArgs[PaneScopeAspectDesigner.HideSolution(2972081)] = tag;
                    log.HideSolution(ImageOptionsAspectDesigner.BuildDomain(792535), tagArgs);
                    return;
                }

                // The other formats are positional: the first data line gives width then height,
                // and for some formats also the maximum value.
                if (sizeRead == 0)
                {
                    ToggleResource(line, ref position, out header.firstContainer);
                    ToggleResource(line, ref position, out header.activeAddress);
                    sizeRead = PaneScopeAspectDesigner.HideSolution(2972085);

                    // These two formats have no maximum value, so the header ends after the size.
                    if (format == PaneScopeAspectDesigner.HideSolution(2972089) || format == PaneScopeAspectDesigner.HideSolution(2972093))
                        break;

                    if (format != PaneScopeAspectDesigner.HideSolution(2972097) && format != PaneScopeAspectDesigner.HideSolution(2972101) && format != PaneScopeAspectDesigner.HideSolution(2972105) && format != PaneScopeAspectDesigner.HideSolution(2972109))
                        continue;

                    // If the maximum is not on the size line, the loop moves on and reads it from
                    // the next data line.
                    if (!ToggleResource(line, ref position, out header.userDataDisposed))
                        continue;

                    // A maximum above the limit returns before generatorCache is set, which
                    // rejects the header.
                    if (header.userDataDisposed <= PaneScopeAspectDesigner.HideSolution(2972113))
                        break;

                    return;
                }

                if (format != PaneScopeAspectDesigner.HideSolution(2972117) && format != PaneScopeAspectDesigner.HideSolution(2972121) && format != PaneScopeAspectDesigner.HideSolution(2972125) && format != PaneScopeAspectDesigner.HideSolution(2972129))
                    break;

                ToggleResource(line, ref position, out header.userDataDisposed);
                if (header.userDataDisposed <= PaneScopeAspectDesigner.HideSolution(2972133))
                    break;

                return;
            }

            // Range check on the maximum value for the formats that have one.
            if (format == PaneScopeAspectDesigner.HideSolution(2972137) || format == PaneScopeAspectDesigner.HideSolution(2972141) || format > PaneScopeAspectDesigner.HideSolution(2972145))
                if (header.userDataDisposed < PaneScopeAspectDesigner.HideSolution(2972149) || header.userDataDisposed > PaneScopeAspectDesigner.HideSolution(2972153))
                    return;

            if (header.firstContainer < PaneScopeAspectDesigner.HideSolution(2972157) || header.activeAddress < PaneScopeAspectDesigner.HideSolution(2972161))
                return;

            // The tagged format is accepted only after its end tag, with depth in range, every
            // size field nonzero and a tuple type seen.
            if (format == PaneScopeAspectDesigner.HideSolution(2972165))
            {
                if (headerEnded == 0)
                {
                    log.HideSolution(ImageOptionsAspectDesigner.BuildDomain(792576), new object[PaneScopeAspectDesigner.HideSolution(2972169)]);
                    return;
                }

                if (header.currentNode < PaneScopeAspectDesigner.HideSolution(2972173) || header.currentNode > PaneScopeAspectDesigner.HideSolution(2972177))
                    return;

                if (header.firstContainer == 0 || header.activeAddress == 0 || header.currentNode == 0 || header.userDataDisposed == 0 || tupleTypeSet == 0)
                    return;

                header.generatorCache = PaneScopeAspectDesigner.HideSolution(2972181) != 0;
                return;
            }

            if (format != PaneScopeAspectDesigner.HideSolution(2972185) && format != PaneScopeAspectDesigner.HideSolution(2972189))
            {
                if (header.firstContainer == 0 || header.activeAddress == 0 || header.userDataDisposed == 0)
                    return;

                header.generatorCache = PaneScopeAspectDesigner.HideSolution(2972193) != 0;
                return;
            }

            // The two formats without a maximum value get a fixed value here, so code that divides
            // by it or passes it to OrderPackage later gets a set value.
            if (header.firstContainer != 0 && header.activeAddress != 0)
                header.generatorCache = PaneScopeAspectDesigner.HideSolution(2972197) != 0;

            header.userDataDisposed = PaneScopeAspectDesigner.HideSolution(2972201);
        }

        /// <summary>
        /// Threshold ladder: the first threshold above maxValue decides the result, so a value that
        /// falls between two thresholds gets the result paired with the higher one, and anything at
        /// or above the last threshold gets the final result.
        /// </summary>
        private static int OrderPackage(int maxValue)
        {
            if (maxValue < PaneScopeAspectDesigner.HideSolution(2972205))
                return PaneScopeAspectDesigner.HideSolution(2972209);
            if (maxValue < PaneScopeAspectDesigner.HideSolution(2972213))
                return PaneScopeAspectDesigner.HideSolution(2972217);
            if (maxValue < PaneScopeAspectDesigner.HideSolution(2972221))
                return PaneScopeAspectDesigner.HideSolution(2972225);
            if (maxValue < PaneScopeAspectDesigner.HideSolution(2972229))
                return PaneScopeAspectDesigner.HideSolution(2972233);
            if (maxValue < PaneScopeAspectDesigner.HideSolution(2972237))
                return PaneScopeAspectDesigner.HideSolution(2972241);
            if (maxValue < PaneScopeAspectDesigner.HideSolution(2972245))
                return PaneScopeAspectDesigner.HideSolution(2972249);
            if (maxValue < PaneScopeAspectDesigner.HideSolution(2972253))
                return PaneScopeAspectDesigner.HideSolution(2972257);
            if (maxValue < PaneScopeAspectDesigner.HideSolution(2972261))
                return PaneScopeAspectDesigner.HideSolution(2972265);
            if (maxValue < PaneScopeAspectDesigner.HideSolution(2972269))
                return PaneScopeAspectDesigner.HideSolution(2972273);
            if (maxValue < PaneScopeAspectDesigner.HideSolution(2972277))
                return PaneScopeAspectDesigner.HideSolution(2972281);
            if (maxValue < PaneScopeAspectDesigner.HideSolution(2972285))
                return PaneScopeAspectDesigner.HideSolution(2972289);
            if (maxValue < PaneScopeAspectDesigner.HideSolution(2972293))
                return PaneScopeAspectDesigner.HideSolution(2972297);
            if (maxValue < PaneScopeAspectDesigner.HideSolution(2972301))
                return PaneScopeAspectDesigner.HideSolution(2972305);
            if (maxValue < PaneScopeAspectDesigner.HideSolution(2972309))
                return PaneScopeAspectDesigner.HideSolution(2972313);
            if (maxValue < PaneScopeAspectDesigner.HideSolution(2972317))
                return PaneScopeAspectDesigner.HideSolution(2972321);
            return PaneScopeAspectDesigner.HideSolution(2972325);
        }

        /// <summary>
        /// Reads one line, splits it on the separator and pushes the parts in reverse; for the
        /// parts 10, 20, 30 it pushes 30, 20, 10, so Pop returns 10 first, in the order the values
        /// appear on the line.
        /// </summary>
        private static void Publish(Stream stream, Stack<uint> values)
        {
            string line = ReduceAspect(stream);
            char[] separators = new char[PaneScopeAspectDesigner.HideSolution(2972329)];
            separators[PaneScopeAspectDesigner.HideSolution(2972333)] = (char)PaneScopeAspectDesigner.HideSolution(2972337);
            string[] parts = line.Split(separators, (StringSplitOptions)PaneScopeAspectDesigner.HideSolution(2972341));
            for (int i = parts.Length - PaneScopeAspectDesigner.HideSolution(2972345); i >= PaneScopeAspectDesigner.HideSolution(2972353); i -= PaneScopeAspectDesigner.HideSolution(2972349))
            {
                string part = parts[i];
                values.Push(uint.Parse(part));
            }
        }

        /// <summary>
        /// Reads bytes until a sentinel value or a line-ending byte; each byte becomes one char
        /// with no text decoding. Setting Position requires a seekable stream.
        /// </summary>
        private static string ReduceAspect(Stream stream)
        {
            List<char> chars = new List<char>(PaneScopeAspectDesigner.HideSolution(2972357));
            while (true)
            {
                int current = stream.ReadByte();
                if (current == PaneScopeAspectDesigner.HideSolution(2972361))
                    break;

                if (current == PaneScopeAspectDesigner.HideSolution(2972365) || current == PaneScopeAspectDesigner.HideSolution(2972369))
                {
                    // After a line ending, one more byte is read; if it is one of the listed
                    // values it is consumed, otherwise the stream steps back one byte so the next
                    // call reads it.
                    int next = stream.ReadByte();
                    if (next == PaneScopeAspectDesigner.HideSolution(2972373) || next == PaneScopeAspectDesigner.HideSolution(2972377) || next == PaneScopeAspectDesigner.HideSolution(2972381))
                        break;

                    stream.Position -= PaneScopeAspectDesigner.HideSolution(2972385);
                    break;
                }

                chars.Add((char)current);
            }

            return new string(chars.ToArray());
        }

        /// <summary>
        /// Skips whitespace through Join and then takes a run of letters plus one extra allowed
        /// character; it fails only when Join finds nothing to read.
        /// </summary>
        private static bool SplitBookmark(string text, ref int position, out string word)
        {
            word = null;

            if (!Join(text, ref position))
                return PaneScopeAspectDesigner.HideSolution(2972389) != 0;

            int start = position;
            for (; position < text.Length; position += PaneScopeAspectDesigner.HideSolution(2972397))
                if (!char.IsLetter(text[position]) && text[position] != PaneScopeAspectDesigner.HideSolution(2972393))
                    break;

            word = text.Substring(start, position - start);
            return PaneScopeAspectDesigner.HideSolution(2972401) != 0;
        }

        /// <summary>
        /// Returns false at the end of the text or at one of two stop characters, and true at the
        /// first character that is not whitespace.
        /// </summary>
        private static bool Join(string text, ref int position)
        {
            while (position < text.Length)
            {
                if (text[position] == PaneScopeAspectDesigner.HideSolution(2972405) || text[position] == PaneScopeAspectDesigner.HideSolution(2972409))
                    return PaneScopeAspectDesigner.HideSolution(2972413) != 0;

                if (char.IsWhiteSpace(text[position]))
                    position += PaneScopeAspectDesigner.HideSolution(2972417);
                else
                    return PaneScopeAspectDesigner.HideSolution(2972421) != 0;
            }

            return PaneScopeAspectDesigner.HideSolution(2972425) != 0;
        }

        /// <summary>
        /// Reads the run of digits that starts at the first non-space character and moves position
        /// past it.
        /// </summary>
        private static bool ToggleResource(string text, ref int position, out int value)
        {
            value = PaneScopeAspectDesigner.HideSolution(2972429);

            if (!Join(text, ref position))
                return PaneScopeAspectDesigner.HideSolution(2972433) != 0;

            int start = position;
            for (; position < text.Length; position += PaneScopeAspectDesigner.HideSolution(2972437))
                if (!char.IsDigit(text[position]))
                    break;

            string digits = text.Substring(start, position - start);
            value = int.Parse(digits);
            return PaneScopeAspectDesigner.HideSolution(2972441) != 0;
        }
    }
}
