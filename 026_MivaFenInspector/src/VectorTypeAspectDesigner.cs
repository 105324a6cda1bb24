/*
 * Detects a raster format by either of two 16-byte header signatures and decodes a stream of it
 * into a StubManagerAspectDesigner. The stream method gets width, height, sample depth, samples
 * per pixel, an ordering value and a layout value from a decoder, and rejects bad combinations. It
 * then picks one unpack delegate for the sample depth and one convert delegate for the component
 * count. Rows are read chunk by chunk: each packed row is expanded into an int array by the
 * unpacker, and the converter writes those samples into the image planes. Each private unpacker
 * handles one bit depth, decoding whole byte-aligned groups directly and finishing any shorter
 * tail with the shared bit reader IncreaseDatabase.
 */
#region using directives

using System;
using System.IO;

#endregion

namespace MivaFen.Inspector
{
    /// <summary>
    /// Stateless apart from the read-only fields built once in the static constructor, so its
    /// methods can be called in any order.
    /// </summary>
    internal static class VectorTypeAspectDesigner
    {
        /// <summary>
        /// Only used to report decode failures through HideSolution before the stream method
        /// returns null.
        /// </summary>
        private static readonly AddinAspectDesigner workAround;
        /// <summary>
        /// Compared against an input buffer by firstContainer, together with _signaturePack.
        /// </summary>
        private static readonly byte[] _signature;
        /// <summary>
        /// Differs from _signature only in its twelfth byte, so both variants are accepted by the
        /// same check.
        /// </summary>
        private static readonly byte[] _signaturePack;

        static VectorTypeAspectDesigner()
        {
            workAround = new AddinAspectDesigner("VectorTypeAspect");

            _signature = new byte[] { 0x53, 0x49, 0x4D, 0x50, 0x52, 0x4C, 0x49, 0x46, 0x00, 0x00, 0x00, 0x40,
                                        0x00, 0x00, 0x00, 0x10 };

            _signaturePack = new byte[] { 0x53, 0x49, 0x4D, 0x50, 0x52, 0x4C, 0x49, 0x46, 0x00, 0x00, 0x00, 0x50,
                                            0x00, 0x00, 0x00, 0x10 };
        }

        /// <summary>
        /// Passes the buffer to ConditionSetAspectDesigner.AddProcess once per signature, each time
        /// with that signature's full length, and returns true if either call does. The second call
        /// runs only when the first returns false.
        /// </summary>
        public static bool firstContainer(byte[] firstContainer)
        {
            return ConditionSetAspectDesigner.AddProcess(firstContainer, VectorTypeAspectDesigner._signature, VectorTypeAspectDesigner._signature.Length) || ConditionSetAspectDesigner.AddProcess(firstContainer, VectorTypeAspectDesigner._signaturePack, VectorTypeAspectDesigner._signaturePack.Length);
        }

        /// <summary>
        /// Decodes one image from the stream, using the position and subsampling in the second
        /// argument. Returns null, after reporting through workAround, if the decoder can't be
        /// created or if the depth, ordering or size checks fail. Otherwise it returns the filled
        /// image, and the decoder is disposed on every path by the using block.
        /// </summary>
        public static StubManagerAspectDesigner activeAddress(Stream firstContainer, MethodInfoAspectDesigner activeAddress)
        {
            // Placeholder only: the ordering check below allows just part or profile, and both
            // branches further down overwrite this value.
            var componentCount = 0x40;
            var parameters = new FileAspectDesigner();
            StubManagerAspectDesigner image;

            // The FileAspectDesigner instance is passed in here and isn't used again in this
            // method.
            using (var decoder = EmulatorProviderAspectDesigner.userDataDisposed("VectorTypeAspect", "EnsMainSlideFade", firstContainer, new DirectoryManagerAspectDesigner(), parameters))
            {
                if (decoder == null)
                {
                    VectorTypeAspectDesigner.workAround.HideSolution("Failed to create decoder image.");
                    return null;
                }

                // Each lookup that returns null falls back to a default: 0 for width, height and
                // samples per pixel, 1 for bits per sample, section for ordering and module for
                // layout. A zero default makes the later size check reject the image.
                var entries = decoder.UpdateStream((NetworkEventArgsAspectDesigner)3);
                var width = (uint)(entries != null ? (int)entries[1].SplitBookmark() : 0);
                entries = decoder.UpdateStream((NetworkEventArgsAspectDesigner)4);
                var height = (uint)(entries != null ? (int)entries[1].SplitBookmark() : 0);
                entries = decoder.UpdateStream((NetworkEventArgsAspectDesigner)12);
                var bitsPerSample = (ushort)(entries != null ? entries[1].Publish() : 1);
                entries = decoder.UpdateStream((NetworkEventArgsAspectDesigner)8);
                var samplesPerPixel = (ushort)(entries != null ? entries[1].Publish() : 0);
                entries = decoder.UpdateStream((NetworkEventArgsAspectDesigner)10);
                var ordering = entries != null ? (ToolboxScopeAspectDesigner)entries[1].Publish() : ToolboxScopeAspectDesigner.section;
                entries = decoder.UpdateStream((NetworkEventArgsAspectDesigner)11);
                var layout = entries != null ? (QueueSerializerAspectDesigner)entries[1].Publish() : QueueSerializerAspectDesigner.module;
                // Depths above 16 have no unpacker in the switch below, so they are rejected here.
                if (bitsPerSample > 16)
                {
                    VectorTypeAspectDesigner.workAround.HideSolution("Error! Unexpected {0} for component count.", bitsPerSample);
                    return null;
                }
                // Only these two orderings choose a component count and colour model further down.
                if (ordering != ToolboxScopeAspectDesigner.part && ordering != ToolboxScopeAspectDesigner.profile)
                {
                    VectorTypeAspectDesigner.workAround.HideSolution("Error! Unexpected {0} ordering format.", ordering);
                    return null;
                }
                PathStackAspectDesigner.OutlineStreamAspectDesigner unpack = null;
                // bitsPerSample is promoted to int before the subtraction, so a depth of 0 gives
                // -1 and falls to default with unpack left null. That case never reaches the row
                // loop, because the size check returns first when bitsPerSample is 0.
                switch (bitsPerSample - 1)
                {
                    case 0:
                    case 1:
                    case 3:
                    case 5:
                    case 7:
                        // Depths 1, 2, 4, 6 and 8 take their unpacker from the shared table,
                        // indexed by the depth itself.
                        unpack = PathStackAspectDesigner.GetOptionAspectDesigner[bitsPerSample];
                        break;
                    case 2:
                        // Depths 3, 5, 7 and 9 to 15 use the private unpackers below, one per
                        // depth. Depth 16 uses UncheckEmulator.
                        unpack = new PathStackAspectDesigner.OutlineStreamAspectDesigner(VectorTypeAspectDesigner.userDataDisposed);
                        break;
                    case 4:
                        unpack = new PathStackAspectDesigner.OutlineStreamAspectDesigner(VectorTypeAspectDesigner.OrderPackage);
                        break;
                    case 6:
                        unpack = new PathStackAspectDesigner.OutlineStreamAspectDesigner(VectorTypeAspectDesigner.Publish);
                        break;
                    case 8:
                        unpack = new PathStackAspectDesigner.OutlineStreamAspectDesigner(VectorTypeAspectDesigner.ReduceAspect);
                        break;
                    case 9:
                        unpack = new PathStackAspectDesigner.OutlineStreamAspectDesigner(VectorTypeAspectDesigner.SplitBookmark);
                        break;
                    case 10:
                        unpack = new PathStackAspectDesigner.OutlineStreamAspectDesigner(VectorTypeAspectDesigner.Join);
                        break;
                    case 11:
                        unpack = new PathStackAspectDesigner.OutlineStreamAspectDesigner(VectorTypeAspectDesigner.ToggleResource);
                        break;
                    case 12:
                        unpack = new PathStackAspectDesigner.OutlineStreamAspectDesigner(VectorTypeAspectDesigner.ReplaceConnection);
                        break;
                    case 13:
                        unpack = new PathStackAspectDesigner.OutlineStreamAspectDesigner(VectorTypeAspectDesigner.DetachControl);
                        break;
                    case 14:
                        unpack = new PathStackAspectDesigner.OutlineStreamAspectDesigner(VectorTypeAspectDesigner.FormatPackage);
                        break;
                    case 15:
                        unpack = new PathStackAspectDesigner.OutlineStreamAspectDesigner(VectorTypeAspectDesigner.UncheckEmulator);
                        break;
                    default:
                        break;
                }

                // The result isn't null-checked: entry 1 gives the count and entry 4 gives the
                // array whose first value picks the extra channel count.
                var colorEntries = decoder.EnableImage((NetworkEventArgsAspectDesigner)2);
                var colorCount = colorEntries[1].Publish();
                var colorInfo = colorEntries[4].UncheckEmulator();
                var extraChannels = 0;
                // Example: count 1 with first value 0 and samplesPerPixel 2 gives 2 extra
                // channels. A first value of 5 gives 1 extra channel. With count 0,
                // samplesPerPixel 2 or 5 gives 1.
                if (colorCount >= 1)
                {
                    switch ((int)colorInfo[0])
                    {
                        case 0:
                            // A first value of 0 adds channels only when each pixel has more than
                            // one sample.
                            if (samplesPerPixel <= 1) break;
                            extraChannels = 2;
                            break;
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                            extraChannels = 1;
                            break;
                        default:
                            break;
                    }
                }
                else if (samplesPerPixel == 2 || samplesPerPixel == 5)
                    extraChannels = 1;

                // Both the count and the model are replaced here, because the ordering was already
                // limited to part or profile.
                var colorModel = AspectDesignerAspectDesigner.trace;
                if (ordering == ToolboxScopeAspectDesigner.part)
                {
                    // Example: part ordering with 1 extra channel gives 0x48 + 1 = 73, and profile
                    // ordering with 2 gives 0x50 + 2 = 82.
                    componentCount = 0x48 + extraChannels;
                    colorModel = AspectDesignerAspectDesigner.text;
                }
                else if (ordering == ToolboxScopeAspectDesigner.profile)
                {
                    componentCount = 0x50 + extraChannels;
                    colorModel = AspectDesignerAspectDesigner.navigation;
                }

                // The converter is looked up by the full component count, extra channels included.
                var convert = PathStackAspectDesigner.GetClassAspectDesigner[componentCount];
                // For the package layout the converter is replaced by table entry 3 and
                // samplesPerPixel is forced to 5. This happens before the size check, so the row
                // byte count below uses 5 samples per pixel.
                if (layout == QueueSerializerAspectDesigner.package)
                {
                    convert = PathStackAspectDesigner.GetClassAspectDesigner[3];
                    samplesPerPixel = 5;
                }
                // The bit product is limited to int.MaxValue - 7 so that adding 7 when rounding up
                // to whole bytes can't overflow. width * height is limited so a plane fits an
                // int-indexed array. Each product is done in ulong so the checks themselves can't
                // wrap.
                if (width == 0 || height == 0 || samplesPerPixel == 0 || bitsPerSample == 0 ||
                    width > int.MaxValue || height > int.MaxValue ||
                    (ulong)width * samplesPerPixel * bitsPerSample > (ulong)(int.MaxValue - 7) ||
                    (ulong)width * height > int.MaxValue)
                {
                    VectorTypeAspectDesigner.workAround.HideSolution("Error! Unexpected image size.");
                    return null;
                }

                // Entries are created at indices 0, 4, 8 and so on, up to componentCount. Each
                // gets bitsPerSample as both of its precision fields, the subsampling steps, and
                // the column and row counts.
                var components = new MemoryInfoAspectDesigner[4];
                var dx = activeAddress.SubsamplingDx;
                var dy = activeAddress.SubsamplingDy;
                var columns = (int)width;
                var rows = (int)height;
                for (var index = 0; index < componentCount; index += 4)
                    components[index] = new MemoryInfoAspectDesigner()
                    {
                        addressMap = bitsPerSample,
                        timer = bitsPerSample,
                        firstContainer = (uint)dx,
                        activeAddress = (uint)dy,
                        userDataDisposed = (uint)columns,
                        currentNode = (uint)rows
                    };
                // The image is built from the count, the components and the colour model, with ga
                // and gb taken from the image position in the second argument.
                image = new StubManagerAspectDesigner((uint)componentCount, components, colorModel)
                {
                    ga = (uint)activeAddress.ImageLeft,
                    gb = (uint)activeAddress.ImageTop
                };
                // The far edge is the last sample's position on the subsampled grid. Example: 100
                // columns with dx 2 give 199 when ga is 0 and 10 + 198 = 208 when ga is 10, so
                // only the zero-origin case adds 1. gd follows the same rule for rows.
                image.gc = (uint)(image.ga == 0 ? (columns - 1) * activeAddress.SubsamplingDx + 1 : (int)image.ga + (columns - 1) * activeAddress.SubsamplingDx + 0);
                image.gd = (uint)(image.gb == 0 ? (rows - 1) * activeAddress.SubsamplingDy + 1 : (int)image.gb + (rows - 1) * activeAddress.SubsamplingDy + 0);
                // planes is filled at the same indices as the components, from each component's
                // userDataID array. This is what the converter writes into.
                var planes = new int[4][];
                for (var index = 0; index < componentCount; index += 4)
                    planes[index] = image.addressMap[index].userDataID;
                // Example: 73 components give 73 & 3 = 1, so the handler is 3. A count divisible
                // by 4 gives 4.
                image.addressMap[componentCount - 4].handler = (ushort)(4 - (componentCount & 3));
                // One buffer of the size reported by the decoder is reused for every chunk.
                var bufferSize = decoder.ResolveOutline();
                var buffer = new byte[bufferSize];
                // Row size in whole bytes, rounded up. Example: 1000 columns, 3 samples and 12
                // bits give 36000 bits, so (36000 + 7) / 8 = 4500 bytes.
                var bytesPerRow = (uint)(columns * samplesPerPixel * bitsPerSample + 7) / 8u;
                // Holds one unpacked row, one int per sample. The unpacker overwrites it for every
                // row before the converter reads it.
                var samples = new int[columns * samplesPerPixel];
                // Not reset between passes, so in the package layout each later plane continues
                // with the chunks after those used by the plane before it.
                var chunkIndex = 0;
                var plane = 0;
                // Runs once for the other layouts. For package it runs once per plane, stepping
                // the plane index by 4 up to componentCount.
                do
                {
                    // The converter always writes through planes[0], so in the package layout each
                    // pass points it at the current plane before decoding.
                    planes[0] = image.addressMap[plane].userDataID;
                    // Every pass decodes a full plane of height rows and writes from the start of
                    // its target array.
                    rows = (int)height;
                    var outputOffset = 0;
                    // Stops when all rows are decoded or the decoder has no more chunks. If the
                    // chunks run out first, the remaining rows keep whatever the arrays already
                    // held.
                    while (rows > 0 && chunkIndex < decoder.RegisterAssembly())
                    {
                        // The byte count returned by the decoder limits how many complete rows
                        // this chunk yields.
                        var available = (uint)decoder.OrderBuilder(chunkIndex, buffer, 0, bufferSize);
                        var source = buffer;
                        var sourceOffset = 0u;
                        // Only complete rows are decoded. Any remainder shorter than bytesPerRow
                        // is dropped, and the next chunk is read from offset 0.
                        while (available >= bytesPerRow)
                        {
                            // Expands one packed row starting at sourceOffset into samples,
                            // columns * samplesPerPixel values in all.
                            unpack.Invoke(source, sourceOffset, samples, (uint)(columns * samplesPerPixel));
                            // Writes columns pixels from the unpacked row into the planes at
                            // outputOffset, which advances one row of columns each time.
                            convert.Invoke(samples, planes, outputOffset, (uint)columns);
                            outputOffset += columns;
                            sourceOffset += bytesPerRow;
                            available -= bytesPerRow;
                            rows--;
                        }
                        chunkIndex++;
                    }
                    // Moves to the next component slot, matching the step of 4 used when the
                    // planes were filled.
                    plane = plane + 4;
                } while (layout == QueueSerializerAspectDesigner.package && plane < componentCount);
            }
            // Reached only after the using block has disposed the decoder.
            return image;
        }

        /// <summary>
        /// Unpacks 3-bit samples stored most significant bit first. Every 8 samples fill exactly 3
        /// bytes, so whole groups are decoded with fixed shifts and masks. A tail of 1 to 7 samples
        /// is read bit by bit through IncreaseDatabase. The offset is a by-value parameter, so the
        /// caller's row offset isn't moved.
        /// </summary>
        private static void userDataDisposed(byte[] firstContainer, uint activeAddress, int[] userDataDisposed, uint currentNode)
        {
            var index = 0u;
            // count & ~7 rounds down to a multiple of 8. Example: 21 samples give 16 in the fast
            // loop and a tail of 5.
            while (index < (currentNode & ~7u))
            {

                var b0 = firstContainer[activeAddress++];
                var b1 = firstContainer[activeAddress++];
                var b2 = firstContainer[activeAddress++];

                // The 24 bits of b0 b1 b2 are split into eight 3-bit fields. Samples 2 and 5
                // straddle a byte boundary, so each joins the low bits of one byte to the high
                // bits of the next.
                userDataDisposed[index + 0] = (int)b0 >> 5;
                userDataDisposed[index + 1] = ((int)b0 & 0x1F) >> 2;
                userDataDisposed[index + 2] = (((int)b0 & 3) << 1) | ((int)b1 >> 7);
                userDataDisposed[index + 3] = ((int)b1 & 0x7F) >> 4;
                userDataDisposed[index + 4] = ((int)b1 & 0xF) >> 1;
                userDataDisposed[index + 5] = (((int)b1 & 1) << 2) | ((int)b2 >> 6);
                userDataDisposed[index + 6] = ((int)b2 & 0x3F) >> 3;
                userDataDisposed[index + 7] = (int)b2 & 7;

                index += 8;
            }

            // The tail can't use the group code because it may end in the middle of a byte, and
            // the group code would read bytes past the last sample.
            if ((currentNode & 7) != 0)
            {
                // bitBuffer holds the current byte in its low 8 bits and, above them, how many of
                // its bits are still unread. It starts at 0 so the first call loads a fresh byte.
                var bitBuffer = 0u;
                // This stays 0 in every call, so IncreaseDatabase always takes the remaining bit
                // count from bitBuffer.
                var bitsLeft = 0;
                currentNode = (currentNode & 7);

                // Each nested test adds one more tail sample, up to 7, so only the bytes those
                // samples need are read.
                userDataDisposed[index] = VectorTypeAspectDesigner.IncreaseDatabase(3, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                if (currentNode > 1)
                {

                    userDataDisposed[index + 1] = VectorTypeAspectDesigner.IncreaseDatabase(3, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                    if (currentNode > 2)
                    {

                        userDataDisposed[index + 2] = VectorTypeAspectDesigner.IncreaseDatabase(3, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                        if (currentNode > 3)
                        {

                            userDataDisposed[index + 3] = VectorTypeAspectDesigner.IncreaseDatabase(3, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                            if (currentNode > 4)
                            {

                                userDataDisposed[index + 4] = VectorTypeAspectDesigner.IncreaseDatabase(3, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                if (currentNode > 5)
                                {

                                    userDataDisposed[index + 5] = VectorTypeAspectDesigner.IncreaseDatabase(3, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                    if (currentNode > 6)

                                        userDataDisposed[index + 6] = VectorTypeAspectDesigner.IncreaseDatabase(3, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same scheme for 5-bit samples: each group of 8 samples fills 5 bytes, and any tail goes
        /// through IncreaseDatabase with a width of 5.
        /// </summary>
        private static void OrderPackage(byte[] firstContainer, uint activeAddress, int[] userDataDisposed, uint currentNode)
        {
            var index = 0u;
            while (index < (currentNode & ~7u))
            {

                var b0 = firstContainer[activeAddress++];
                var b1 = firstContainer[activeAddress++];
                var b2 = firstContainer[activeAddress++];
                var b3 = firstContainer[activeAddress++];
                var b4 = firstContainer[activeAddress++];

                // Example: bytes 0xB3 0x80 give 0xB3 >> 3 = 22 for the first sample, then ((0xB3 &
                // 7) << 2) | (0x80 >> 6) = 12 | 2 = 14 for the second, which spans both bytes.
                userDataDisposed[index + 0] = (int)b0 >> 3;
                userDataDisposed[index + 1] = (((int)b0 & 7) << 2) | ((int)b1 >> 6);
                userDataDisposed[index + 2] = ((int)b1 & 0x3F) >> 1;
                userDataDisposed[index + 3] = (((int)b1 & 1) << 4) | ((int)b2 >> 4);
                userDataDisposed[index + 4] = (((int)b2 & 0xF) << 1) | ((int)b3 >> 7);
                userDataDisposed[index + 5] = ((int)b3 & 0x7F) >> 2;
                userDataDisposed[index + 6] = (((int)b3 & 3) << 3) | ((int)b4 >> 5);
                userDataDisposed[index + 7] = (int)b4 & 0x1F;

                index += 8;
            }


            // The tail reads bit by bit so a row that ends in the middle of a byte reads no
            // further than that byte.
            if ((currentNode & 7) != 0)
            {
                var bitBuffer = 0u;
                var bitsLeft = 0;
                currentNode = (currentNode & 7);

                userDataDisposed[index] = VectorTypeAspectDesigner.IncreaseDatabase(5, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                if (currentNode > 1)
                {

                    userDataDisposed[index + 1] = VectorTypeAspectDesigner.IncreaseDatabase(5, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                    if (currentNode > 2)
                    {

                        userDataDisposed[index + 2] = VectorTypeAspectDesigner.IncreaseDatabase(5, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                        if (currentNode > 3)
                        {

                            userDataDisposed[index + 3] = VectorTypeAspectDesigner.IncreaseDatabase(5, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                            if (currentNode > 4)
                            {

                                userDataDisposed[index + 4] = VectorTypeAspectDesigner.IncreaseDatabase(5, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                if (currentNode > 5)
                                {

                                    userDataDisposed[index + 5] = VectorTypeAspectDesigner.IncreaseDatabase(5, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                    if (currentNode > 6)

                                        userDataDisposed[index + 6] = VectorTypeAspectDesigner.IncreaseDatabase(5, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same scheme for 7-bit samples: 8 samples fill 7 bytes, and each sample after the first
        /// takes its top bits from the previous byte.
        /// </summary>
        private static void Publish(byte[] firstContainer, uint activeAddress, int[] userDataDisposed, uint currentNode)
        {
            var index = 0u;
            while (index < (currentNode & ~7u))
            {

                var b0 = firstContainer[activeAddress++];
                var b1 = firstContainer[activeAddress++];
                var b2 = firstContainer[activeAddress++];
                var b3 = firstContainer[activeAddress++];
                var b4 = firstContainer[activeAddress++];
                var b5 = firstContainer[activeAddress++];
                var b6 = firstContainer[activeAddress++];

                // For each next sample, the low bits of one byte grow by one bit and the high bits
                // of the next byte shrink by one. b6's low 7 bits are the last sample.
                userDataDisposed[index + 0] = (int)b0 >> 1;
                userDataDisposed[index + 1] = (((int)b0 & 1) << 6) | ((int)b1 >> 2);
                userDataDisposed[index + 2] = (((int)b1 & 3) << 5) | ((int)b2 >> 3);
                userDataDisposed[index + 3] = (((int)b2 & 7) << 4) | ((int)b3 >> 4);
                userDataDisposed[index + 4] = (((int)b3 & 0xF) << 3) | ((int)b4 >> 5);
                userDataDisposed[index + 5] = (((int)b4 & 0x1F) << 2) | ((int)b5 >> 6);
                userDataDisposed[index + 6] = (((int)b5 & 0x3F) << 1) | ((int)b6 >> 7);
                userDataDisposed[index + 7] = ((int)b6 & 0x7F);

                index += 8;
            }

            // A tail of 1 to 7 samples is read 7 bits at a time through IncreaseDatabase.
            if ((currentNode & 7) != 0)
            {
                var bitBuffer = 0u;
                var bitsLeft = 0;
                currentNode = (currentNode & 7);

                userDataDisposed[index] = VectorTypeAspectDesigner.IncreaseDatabase(7, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                if (currentNode > 1)
                {

                    userDataDisposed[index + 1] = VectorTypeAspectDesigner.IncreaseDatabase(7, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                    if (currentNode > 2)
                    {

                        userDataDisposed[index + 2] = VectorTypeAspectDesigner.IncreaseDatabase(7, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                        if (currentNode > 3)
                        {

                            userDataDisposed[index + 3] = VectorTypeAspectDesigner.IncreaseDatabase(7, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                            if (currentNode > 4)
                            {

                                userDataDisposed[index + 4] = VectorTypeAspectDesigner.IncreaseDatabase(7, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                if (currentNode > 5)
                                {

                                    userDataDisposed[index + 5] = VectorTypeAspectDesigner.IncreaseDatabase(7, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                    if (currentNode > 6)

                                        userDataDisposed[index + 6] = VectorTypeAspectDesigner.IncreaseDatabase(7, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 9-bit samples, so every value spans two bytes. 8 samples fill 9 bytes.
        /// </summary>
        private static void ReduceAspect(byte[] firstContainer, uint activeAddress, int[] userDataDisposed, uint currentNode)
        {
            var index = 0u;
            while (index < (currentNode & ~7u))
            {

                var b0 = firstContainer[activeAddress++];
                var b1 = firstContainer[activeAddress++];
                var b2 = firstContainer[activeAddress++];
                var b3 = firstContainer[activeAddress++];
                var b4 = firstContainer[activeAddress++];
                var b5 = firstContainer[activeAddress++];
                var b6 = firstContainer[activeAddress++];
                var b7 = firstContainer[activeAddress++];
                var b8 = firstContainer[activeAddress++];

                // b0 supplies the top 8 bits and b1's highest bit completes the first sample. The
                // last sample takes one bit of b7 and all of b8.
                userDataDisposed[index + 0] = ((int)b0 << 1) | ((int)b1 >> 7);
                userDataDisposed[index + 1] = (((int)b1 & 0x7F) << 2) | ((int)b2 >> 6);
                userDataDisposed[index + 2] = (((int)b2 & 0x3F) << 3) | ((int)b3 >> 5);
                userDataDisposed[index + 3] = (((int)b3 & 0x1F) << 4) | ((int)b4 >> 4);
                userDataDisposed[index + 4] = (((int)b4 & 0xF) << 5) | ((int)b5 >> 3);
                userDataDisposed[index + 5] = (((int)b5 & 7) << 6) | ((int)b6 >> 2);
                userDataDisposed[index + 6] = (((int)b6 & 3) << 7) | ((int)b7 >> 1);
                userDataDisposed[index + 7] = (((int)b7 & 1) << 8) | ((int)b8);

                index += 8;
            }

            // Any tail takes 9 bits per call, so each call crosses one byte boundary inside
            // IncreaseDatabase.
            if ((currentNode & 7) != 0)
            {
                var bitBuffer = 0u;
                var bitsLeft = 0;
                currentNode = (currentNode & 7);

                userDataDisposed[index] = VectorTypeAspectDesigner.IncreaseDatabase(9, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                if (currentNode > 1)
                {

                    userDataDisposed[index + 1] = VectorTypeAspectDesigner.IncreaseDatabase(9, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                    if (currentNode > 2)
                    {

                        userDataDisposed[index + 2] = VectorTypeAspectDesigner.IncreaseDatabase(9, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                        if (currentNode > 3)
                        {

                            userDataDisposed[index + 3] = VectorTypeAspectDesigner.IncreaseDatabase(9, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                            if (currentNode > 4)
                            {

                                userDataDisposed[index + 4] = VectorTypeAspectDesigner.IncreaseDatabase(9, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                if (currentNode > 5)
                                {

                                    userDataDisposed[index + 5] = VectorTypeAspectDesigner.IncreaseDatabase(9, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                    if (currentNode > 6)

                                        userDataDisposed[index + 6] = VectorTypeAspectDesigner.IncreaseDatabase(9, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Unpacks 10-bit samples in groups of 4 (5 bytes) rather than 8, because 4 samples already
        /// end on a byte boundary. The tail of 1 to 3 samples is decoded inline rather than through
        /// IncreaseDatabase.
        /// </summary>
        private static void SplitBookmark(byte[] firstContainer, uint activeAddress, int[] userDataDisposed, uint currentNode)
        {
            var index = 0u;
            // count & ~3 rounds down to a multiple of 4. Example: 7 samples give 4 in the loop and
            // a tail of 3.
            while (index < (currentNode & ~3u))
            {

                var b0 = firstContainer[activeAddress++];
                var b1 = firstContainer[activeAddress++];
                var b2 = firstContainer[activeAddress++];
                var b3 = firstContainer[activeAddress++];
                var b4 = firstContainer[activeAddress++];

                userDataDisposed[index + 0] = ((int)b0 << 2) | ((int)b1 >> 6);
                userDataDisposed[index + 1] = (((int)b1 & 0x3F) << 4) | ((int)b2 >> 4);
                userDataDisposed[index + 2] = (((int)b2 & 0xF) << 6) | ((int)b3 >> 2);
                userDataDisposed[index + 3] = (((int)b3 & 3) << 8) | ((int)b4);

                index += 4;
            }

            // A tail sample needs 2 bytes, a second one a third byte and a third one a fourth, so
            // bytes are fetched only as each sample needs them.
            if ((currentNode & 3) != 0)
            {

                var b0 = firstContainer[activeAddress++];
                var b1 = firstContainer[activeAddress++];
                currentNode = (currentNode & 3);

                userDataDisposed[index + 0] = ((int)b0 << 2) | ((int)b1 >> 6);
                if (currentNode > 1)
                {


                    var b2 = firstContainer[activeAddress++];

                    userDataDisposed[index + 1] = (((int)b1 & 0x3F) << 4) | ((int)b2 >> 4);
                    if (currentNode > 2)
                    {

                        // The last byte is read without advancing, because the offset isn't used
                        // again.
                        var b3 = firstContainer[activeAddress];
                        userDataDisposed[index + 2] = (((int)b2 & 0xF) << 6) | ((int)b3 >> 2);
                    }
                }
            }
        }
        /// <summary>
        /// Unpacks 11-bit samples: 8 samples fill 11 bytes, and samples 2 and 5 each span three
        /// bytes.
        /// </summary>
        private static void Join(byte[] firstContainer, uint activeAddress, int[] userDataDisposed, uint currentNode)
        {
            var index = 0u;
            while (index < (currentNode & ~7u))
            {

                var b0 = firstContainer[activeAddress++];
                var b1 = firstContainer[activeAddress++];
                var b2 = firstContainer[activeAddress++];
                var b3 = firstContainer[activeAddress++];
                var b4 = firstContainer[activeAddress++];
                var b5 = firstContainer[activeAddress++];
                var b6 = firstContainer[activeAddress++];
                var b7 = firstContainer[activeAddress++];
                var b8 = firstContainer[activeAddress++];
                var b9 = firstContainer[activeAddress++];
                var b10 = firstContainer[activeAddress++];

                userDataDisposed[index + 0] = ((int)b0 << 3) | ((int)b1 >> 5);
                userDataDisposed[index + 1] = (((int)b1 & 0x1F) << 6) | ((int)b2 >> 2);
                // The middle byte b3 lies wholly inside this sample, so it is shifted in whole
                // between b2's low 2 bits and b4's top bit.
                userDataDisposed[index + 2] = (((int)b2 & 3) << 9) | ((int)b3 << 1) | ((int)b4 >> 7);
                userDataDisposed[index + 3] = (((int)b4 & 0x7F) << 4) | ((int)b5 >> 4);
                userDataDisposed[index + 4] = (((int)b5 & 0xF) << 7) | ((int)b6 >> 1);
                userDataDisposed[index + 5] = (((int)b6 & 1) << 10) | ((int)b7 << 2) | ((int)b8 >> 6);
                userDataDisposed[index + 6] = (((int)b8 & 0x3F) << 5) | ((int)b9 >> 3);
                userDataDisposed[index + 7] = (((int)b9 & 7) << 8) | ((int)b10);

                index += 8;
            }


            // A tail of 1 to 7 samples is read 11 bits at a time through IncreaseDatabase.
            if ((currentNode & 7) != 0)
            {
                var bitBuffer = 0u;
                var bitsLeft = 0;
                currentNode = (currentNode & 7);

                userDataDisposed[index] = VectorTypeAspectDesigner.IncreaseDatabase(11, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                if (currentNode > 1)
                {

                    userDataDisposed[index + 1] = VectorTypeAspectDesigner.IncreaseDatabase(11, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                    if (currentNode > 2)
                    {

                        userDataDisposed[index + 2] = VectorTypeAspectDesigner.IncreaseDatabase(11, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                        if (currentNode > 3)
                        {

                            userDataDisposed[index + 3] = VectorTypeAspectDesigner.IncreaseDatabase(11, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                            if (currentNode > 4)
                            {

                                userDataDisposed[index + 4] = VectorTypeAspectDesigner.IncreaseDatabase(11, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                if (currentNode > 5)
                                {

                                    userDataDisposed[index + 5] = VectorTypeAspectDesigner.IncreaseDatabase(11, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                    if (currentNode > 6)

                                        userDataDisposed[index + 6] = VectorTypeAspectDesigner.IncreaseDatabase(11, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Unpacks 12-bit samples in pairs, each pair filling 3 bytes. Any odd last sample takes
        /// one full byte and the top half of the next.
        /// </summary>
        private static void ToggleResource(byte[] firstContainer, uint activeAddress, int[] userDataDisposed, uint currentNode)
        {
            var index = 0u;
            // count & ~1 drops the odd sample. Example: 5 samples give 2 pairs and 1 tail sample.
            while (index < (currentNode & ~1u))
            {

                var b0 = firstContainer[activeAddress++];
                var b1 = firstContainer[activeAddress++];
                var b2 = firstContainer[activeAddress++];

                userDataDisposed[index + 0] = ((int)b0 << 4) | ((int)b1 >> 4);
                userDataDisposed[index + 1] = (((int)b1 & 0xF) << 8) | ((int)b2);

                index += 2;
            }

            // The last sample needs only the high nibble of its second byte, so that byte is read
            // without advancing the offset.
            if ((currentNode & 1) != 0)
            {

                var b0 = firstContainer[activeAddress++];
                var b1 = firstContainer[activeAddress];


                userDataDisposed[index] = ((int)b0 << 4) | ((int)b1 >> 4);
            }
        }
        /// <summary>
        /// Unpacks 13-bit samples: 8 samples fill 13 bytes, with a tail read 13 bits at a time
        /// through IncreaseDatabase.
        /// </summary>
        private static void ReplaceConnection(byte[] firstContainer, uint activeAddress, int[] userDataDisposed, uint currentNode)
        {
            var index = 0u;
            while (index < (currentNode & ~7u))
            {

                var b0 = firstContainer[activeAddress++];
                var b1 = firstContainer[activeAddress++];
                var b2 = firstContainer[activeAddress++];
                var b3 = firstContainer[activeAddress++];
                var b4 = firstContainer[activeAddress++];
                var b5 = firstContainer[activeAddress++];
                var b6 = firstContainer[activeAddress++];
                var b7 = firstContainer[activeAddress++];
                var b8 = firstContainer[activeAddress++];
                var b9 = firstContainer[activeAddress++];
                var b10 = firstContainer[activeAddress++];
                var b11 = firstContainer[activeAddress++];
                var b12 = firstContainer[activeAddress++];

                // Odd-numbered samples span three bytes, taking the middle byte whole. Example:
                // sample 1 is b1's low 3 bits, then all of b2, then b3's top 2 bits.
                userDataDisposed[index + 0] = ((int)b0 << 5) | ((int)b1 >> 3);
                userDataDisposed[index + 1] = (((int)b1 & 7) << 10) | ((int)b2 << 2) | ((int)b3 >> 6);
                userDataDisposed[index + 2] = (((int)b3 & 0x3F) << 7) | ((int)b4 >> 1);
                userDataDisposed[index + 3] = (((int)b4 & 1) << 12) | ((int)b5 << 4) | ((int)b6 >> 4);
                userDataDisposed[index + 4] = (((int)b6 & 0xF) << 9) | ((int)b7 << 1) | ((int)b8 >> 7);
                userDataDisposed[index + 5] = (((int)b8 & 0x7F) << 6) | ((int)b9 >> 2);
                userDataDisposed[index + 6] = (((int)b9 & 3) << 11) | ((int)b10 << 3) | ((int)b11 >> 5);
                userDataDisposed[index + 7] = (((int)b11 & 0x1F) << 8) | ((int)b12);

                index += 8;
            }

            // The tail reads bit by bit so it doesn't run past the last byte the row holds.
            if ((currentNode & 7) != 0)
            {
                var bitBuffer = 0u;
                var bitsLeft = 0;
                currentNode = (currentNode & 7);

                userDataDisposed[index] = VectorTypeAspectDesigner.IncreaseDatabase(13, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                if (currentNode > 1)
                {

                    userDataDisposed[index + 1] = VectorTypeAspectDesigner.IncreaseDatabase(13, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                    if (currentNode > 2)
                    {

                        userDataDisposed[index + 2] = VectorTypeAspectDesigner.IncreaseDatabase(13, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                        if (currentNode > 3)
                        {

                            userDataDisposed[index + 3] = VectorTypeAspectDesigner.IncreaseDatabase(13, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                            if (currentNode > 4)
                            {

                                userDataDisposed[index + 4] = VectorTypeAspectDesigner.IncreaseDatabase(13, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                if (currentNode > 5)
                                {

                                    userDataDisposed[index + 5] = VectorTypeAspectDesigner.IncreaseDatabase(13, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                    if (currentNode > 6)

                                        userDataDisposed[index + 6] = VectorTypeAspectDesigner.IncreaseDatabase(13, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Unpacks 14-bit samples in groups of 4, each group filling 7 bytes. A tail of 1 to 3
        /// samples is decoded inline.
        /// </summary>
        private static void DetachControl(byte[] firstContainer, uint activeAddress, int[] userDataDisposed, uint currentNode)
        {
            var index = 0u;
            // Example: 6 samples give one group of 4 and a tail of 2.
            while (index < (currentNode & ~3u))
            {

                var b0 = firstContainer[activeAddress++];
                var b1 = firstContainer[activeAddress++];
                var b2 = firstContainer[activeAddress++];
                var b3 = firstContainer[activeAddress++];
                var b4 = firstContainer[activeAddress++];
                var b5 = firstContainer[activeAddress++];
                var b6 = firstContainer[activeAddress++];

                userDataDisposed[index + 0] = ((int)b0 << 6) | ((int)b1 >> 2);
                userDataDisposed[index + 1] = (((int)b1 & 3) << 12) | ((int)b2 << 4) | ((int)b3 >> 4);
                userDataDisposed[index + 2] = (((int)b3 & 0xF) << 10) | ((int)b4 << 2) | ((int)b5 >> 6);
                userDataDisposed[index + 3] = (((int)b5 & 0x3F) << 8) | ((int)b6);

                index += 4;
            }

            // A tail of 1 sample needs 2 bytes, 2 samples need 4 and 3 samples need 6, so bytes
            // are fetched in step with the samples.
            if ((currentNode & 3) != 0)
            {

                var b0 = firstContainer[activeAddress++];
                var b1 = firstContainer[activeAddress++];
                currentNode = (currentNode & 3);

                userDataDisposed[index] = ((int)b0 << 6) | ((int)b1 >> 2);
                if (currentNode > 1)
                {


                    var b2 = firstContainer[activeAddress++];
                    var b3 = firstContainer[activeAddress++];

                    userDataDisposed[index + 1] = (((int)b1 & 3) << 12) | ((int)b2 << 4) | ((int)b3 >> 4);
                    if (currentNode > 2)
                    {


                        var b4 = firstContainer[activeAddress++];
                        var b5 = firstContainer[activeAddress];

                        userDataDisposed[index + 2] = (((int)b3 & 0xF) << 10) | ((int)b4 << 2) | ((int)b5 >> 6);
                    }
                }
            }
        }
        /// <summary>
        /// Unpacks 15-bit samples: 8 samples fill 15 bytes, and each sample after the first shifts
        /// the split point between bytes by one bit.
        /// </summary>
        private static void FormatPackage(byte[] firstContainer, uint activeAddress, int[] userDataDisposed, uint currentNode)
        {
            var index = 0u;
            while (index < (currentNode & ~7u))
            {

                var b0 = firstContainer[activeAddress++];
                var b1 = firstContainer[activeAddress++];
                var b2 = firstContainer[activeAddress++];
                var b3 = firstContainer[activeAddress++];
                var b4 = firstContainer[activeAddress++];
                var b5 = firstContainer[activeAddress++];
                var b6 = firstContainer[activeAddress++];
                var b7 = firstContainer[activeAddress++];
                var b8 = firstContainer[activeAddress++];
                var b9 = firstContainer[activeAddress++];
                var b10 = firstContainer[activeAddress++];
                var b11 = firstContainer[activeAddress++];
                var b12 = firstContainer[activeAddress++];
                var b13 = firstContainer[activeAddress++];
                var b14 = firstContainer[activeAddress++];

                // The first sample is all of b0 and the top 7 bits of b1. The last is b13's low 7
                // bits and all of b14.
                userDataDisposed[index + 0] = ((int)b0 << 7) | ((int)b1 >> 1);
                userDataDisposed[index + 1] = (((int)b1 & 1) << 14) | ((int)b2 << 6) | ((int)b3 >> 2);
                userDataDisposed[index + 2] = (((int)b3 & 3) << 13) | ((int)b4 << 5) | ((int)b5 >> 3);
                userDataDisposed[index + 3] = (((int)b5 & 7) << 12) | ((int)b6 << 4) | ((int)b7 >> 4);
                userDataDisposed[index + 4] = (((int)b7 & 0xF) << 11) | ((int)b8 << 3) | ((int)b9 >> 5);
                userDataDisposed[index + 5] = (((int)b9 & 0x1F) << 10) | ((int)b10 << 2) | ((int)b11 >> 6);
                userDataDisposed[index + 6] = (((int)b11 & 0x3F) << 9) | ((int)b12 << 1) | ((int)b13 >> 7);
                userDataDisposed[index + 7] = (((int)b13 & 0x7F) << 8) | ((int)b14);

                index += 8;
            }


            // A tail of 1 to 7 samples is read 15 bits at a time through IncreaseDatabase.
            if ((currentNode & 7) != 0)
            {
                var bitBuffer = 0u;
                var bitsLeft = 0;
                currentNode = (currentNode & 7);

                userDataDisposed[index] = VectorTypeAspectDesigner.IncreaseDatabase(15, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                if (currentNode > 1)
                {

                    userDataDisposed[index + 1] = VectorTypeAspectDesigner.IncreaseDatabase(15, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                    if (currentNode > 2)
                    {

                        userDataDisposed[index + 2] = VectorTypeAspectDesigner.IncreaseDatabase(15, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                        if (currentNode > 3)
                        {

                            userDataDisposed[index + 3] = VectorTypeAspectDesigner.IncreaseDatabase(15, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                            if (currentNode > 4)
                            {

                                userDataDisposed[index + 4] = VectorTypeAspectDesigner.IncreaseDatabase(15, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                if (currentNode > 5)
                                {

                                    userDataDisposed[index + 5] = VectorTypeAspectDesigner.IncreaseDatabase(15, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                    if (currentNode > 6)

                                        userDataDisposed[index + 6] = VectorTypeAspectDesigner.IncreaseDatabase(15, ref bitBuffer, bitsLeft, firstContainer, ref activeAddress);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Copies currentNode 16-bit values from the given start index into the int array. Unsigned
        /// values widen without sign extension, so results range from 0 to 65535.
        /// </summary>
        private static void CleanEditor(ushort[] firstContainer, uint activeAddress, int[] userDataDisposed, uint currentNode)
        {
            for (uint index = 0, source = activeAddress; index < currentNode; index++, source++)
                userDataDisposed[index] = firstContainer[source];
        }
        /// <summary>
        /// Handles 16-bit samples. Buffer.BlockCopy copies the raw bytes into ushorts in the
        /// platform's native byte order, unlike the other depths, which are read most significant
        /// bit first.
        /// </summary>
        private static void UncheckEmulator(byte[] firstContainer, uint activeAddress, int[] userDataDisposed, uint currentNode)
        {

            var words = new ushort[currentNode];
            // The byte count is twice the sample count, starting at the row's byte offset.
            Buffer.BlockCopy(firstContainer, (int)activeAddress, words, 0, (int)currentNode * 2);
            VectorTypeAspectDesigner.CleanEditor(words, 0, userDataDisposed, currentNode);
        }


        /// <summary>
        /// Reads the next firstContainer bits, high bit first, from currentNode at addressSet.
        /// activeAddress keeps the current byte in its low 8 bits and the unread bit count above
        /// them. addressSet moves past every byte loaded, so both ref values must be passed back
        /// unchanged between calls.
        /// </summary>
        private static int IncreaseDatabase(int firstContainer, ref uint activeAddress, int userDataDisposed, byte[] currentNode, ref uint addressSet)
        {

            // firstContainer is the sample width, between 3 and 15 in the calls in this file, so
            // the result always fits an int.
            var bitsNeeded = firstContainer;
            var result = 0u;
            // Bits still unread in the buffer are carried above its low byte between calls.
            if (userDataDisposed == 0)
                userDataDisposed = (int)(activeAddress >> 8);
            // No bits are left in the current byte, so the next byte is loaded and all 8 of its
            // bits count as unread.
            if (userDataDisposed == 0)
            {
                activeAddress = currentNode[addressSet++];
                userDataDisposed = 8;
            }
            // While the sample needs more bits than remain, the unread low bits are taken, moved
            // up to make room for the rest, and the next byte is loaded.
            while (bitsNeeded > userDataDisposed)
            {
                // Example for 3 bits with 2 unread in the previous byte: result gets those 2 bits,
                // bitsNeeded drops to 1, result shifts left by 1, and the next byte is loaded.
                result |= activeAddress & ((1u << (userDataDisposed & 0xFF)) - 1u);
                bitsNeeded -= userDataDisposed;
                result <<= bitsNeeded & 0xFF;
                activeAddress = currentNode[addressSet++];
                userDataDisposed = 8;
            }

            // The remaining bits are taken from the top of the unread part. Example: byte b0 with
            // 5 unread and 3 needed gives (b0 >> 2) & 7, which matches the third field in the
            // 3-bit group decoder.
            result |= activeAddress >> ((userDataDisposed - bitsNeeded) & 0xFF) & ((1u << (bitsNeeded & 0xFF)) - 1u);
            // The byte is kept and the new unread count is stored above it. When the count reaches
            // 0, the next call loads a fresh byte rather than reusing this one.
            activeAddress = (activeAddress & 0xFFu) | ((uint)(userDataDisposed - bitsNeeded) << 8);

            return (int)result;
        }
    }
}
