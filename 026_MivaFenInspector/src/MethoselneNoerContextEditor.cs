/*
 * Decodes an image from a stream into an ActivatorServiceContextEditor. lineAvailable checks a
 * header against two stored signatures, and managerInitialized opens the stream through
 * TemplateResolverContextEditor, reads size, sample depth, sample count, photometric, planar and
 * extra-sample fields, and rejects anything it cannot handle by logging and returning null. For
 * accepted input it picks an unpack delegate for the sample depth and a convert delegate for the
 * component count. It then reads strips one at a time into one reused buffer, expands each packed
 * row into ints and lets the converter write the row into the image's per-component arrays. The
 * private Unpack methods and ReadBits do the bit-level expansion, with the first sample of each
 * group taken from the high end of the first byte.
 */
using System;
using System.IO;
namespace MivaFen.Inspector {
    /// <summary>
    /// All fields are static readonly and set once by the static constructor, so calls share no
    /// mutable state; every buffer used while decoding is a local created per call.
    /// </summary>
    internal static class MethoselneNoerContextEditor {
        /// <summary>
        /// Shared logger, built once from a looked-up string, that receives the messages written
        /// when managerInitialized rejects a stream or a field value.
        /// </summary>
        private static readonly EditorContextEditor log;
        /// <summary>
        /// Byte sequence that lineAvailable compares against the start of a header over its own
        /// full length; secondSignature below is the alternative it tries when this one does not
        /// match.
        /// </summary>
        private static readonly byte[] firstSignature;
        private static readonly byte[] secondSignature;
        /// <summary>
        /// Runs once before the first use of the class, so both signatures are filled before any
        /// lineAvailable call; each array is sized from one SaveLine value and then filled in place
        /// by ToggleDatabase.
        /// </summary>
        static MethoselneNoerContextEditor() {
            // The logger's argument is a string looked up through
            // IconConverterContextEditor.NavigateXmlFile rather than a literal.
            log = new EditorContextEditor(IconConverterContextEditor.NavigateXmlFile(792827));
            // The length comes from SaveLine, and ToggleDatabase then writes the contents into the
            // same array before it is stored in the field.
            byte[] first = new byte[PaneManagerContextEditor.SaveLine(2970168)];
            PaneManagerContextEditor.ToggleDatabase(first, 2970172);
            firstSignature = first;
            // Same two-step pattern as the first signature, with its own length and contents.
            byte[] second = new byte[PaneManagerContextEditor.SaveLine(2970177)];
            PaneManagerContextEditor.ToggleDatabase(second, 2970181);
            secondSignature = second;
        }
        /// <summary>
        /// Returns the second comparison's result when the header does not start with
        /// firstSignature, so either signature is enough for a match; when the first one matches,
        /// the answer is the SaveLine value tested against zero rather than a literal true.
        /// </summary>
        public static bool lineAvailable(byte[] header) {
            if (!ContextScopeContextEditor.OrderPartition(header, firstSignature, firstSignature.Length)) return ContextScopeContextEditor.OrderPartition(header, secondSignature, secondSignature.Length);
            return PaneManagerContextEditor.SaveLine(2967572) != 0;
        }
        /// <summary>
        /// Every rejection path returns null, and success returns a fully built image; parameters
        /// supplies the subsampling steps stored on each component and the image origin placed into
        /// gg and gh.
        /// </summary>
        public static ActivatorServiceContextEditor managerInitialized(Stream stream, DialogTreeContextEditor parameters) {
            // Default component count, kept only when photometric matches neither of the branches
            // further down that replace it with a base count plus alphaCount.
            int componentCount = PaneManagerContextEditor.SaveLine(2967576);
            TreeNodeInvokerContextEditor errorHandler = new TreeNodeInvokerContextEditor();
            // The using block disposes the opened reader on every exit, including the early null
            // returns and any exception thrown while strips are decoded.
            using (TemplateResolverContextEditor tiff = TemplateResolverContextEditor.activeMessage(IconConverterContextEditor.NavigateXmlFile(792427), IconConverterContextEditor.NavigateXmlFile(35299), stream, new BitmapLoaderContextEditor(), errorHandler)) {
                // A null reader means the stream could not be opened; the log call gets an
                // argument array whose length comes from SaveLine and whose entries are all null.
                if (tiff == null) {
                    log.SaveLine(IconConverterContextEditor.NavigateXmlFile(792446), new object[PaneManagerContextEditor.SaveLine(2967580)]);
                    return null;
                }
                // Each ConnectAction call looks up one field by id, and the same variable is
                // reused for all six lookups; a null result means the field is absent and the
                // SaveLine default is used instead of an element.
                GroupOptionsContextEditor[] field = tiff.ConnectAction((ComponentResolverContextEditor)PaneManagerContextEditor.SaveLine(2967584));
                // Width and height are held as uint; the check before decoding rejects a width
                // above int.MaxValue, because later arithmetic casts it to int.
                uint width = (uint)(field != null ? (int)field[PaneManagerContextEditor.SaveLine(2967592)].ToggleDatabase() : PaneManagerContextEditor.SaveLine(2967588));
                field = tiff.ConnectAction((ComponentResolverContextEditor)PaneManagerContextEditor.SaveLine(2967596));
                uint height = (uint)(field != null ? (int)field[PaneManagerContextEditor.SaveLine(2967604)].ToggleDatabase() : PaneManagerContextEditor.SaveLine(2967600));
                field = tiff.ConnectAction((ComponentResolverContextEditor)PaneManagerContextEditor.SaveLine(2967608));
                // Sample depth and samples per pixel are narrowed to ushort, and both feed the
                // row-size arithmetic and the unpacker choice below.
                ushort bitsPerSample = (ushort)(field != null ? field[PaneManagerContextEditor.SaveLine(2967616)].ReplaceComponent() : PaneManagerContextEditor.SaveLine(2967612));
                field = tiff.ConnectAction((ComponentResolverContextEditor)PaneManagerContextEditor.SaveLine(2967620));
                ushort samplesPerPixel = (ushort)(field != null ? field[PaneManagerContextEditor.SaveLine(2967628)].ReplaceComponent() : PaneManagerContextEditor.SaveLine(2967624));
                field = tiff.ConnectAction((ComponentResolverContextEditor)PaneManagerContextEditor.SaveLine(2967632));
                // photometric and planarConfig are only cast to their enum types here; photometric
                // is checked against two accepted values just below, while planarConfig only
                // steers the branch choices later on.
                StoreEventArgsContextEditor photometric = (StoreEventArgsContextEditor)(field != null ? field[PaneManagerContextEditor.SaveLine(2967640)].ReplaceComponent() : PaneManagerContextEditor.SaveLine(2967636));
                field = tiff.ConnectAction((ComponentResolverContextEditor)PaneManagerContextEditor.SaveLine(2967644));
                PartitionListContextEditor planarConfig = (PartitionListContextEditor)(field != null ? field[PaneManagerContextEditor.SaveLine(2967652)].ReplaceComponent() : PaneManagerContextEditor.SaveLine(2967648));
                // A sample depth above the SaveLine limit is logged with the depth as its argument
                // and the call returns null before any delegate is chosen.
                if (bitsPerSample > (uint)PaneManagerContextEditor.SaveLine(2967656)) {
                    string message = IconConverterContextEditor.NavigateXmlFile(792523);
                    object[] args = new object[PaneManagerContextEditor.SaveLine(2967660)];
                    args[PaneManagerContextEditor.SaveLine(2967664)] = bitsPerSample;
                    log.SaveLine(message, args);
                    return null;
                }
                // Only two photometric values are accepted; any other value is logged with the
                // value as its argument and null is returned.
                if ((int)photometric != PaneManagerContextEditor.SaveLine(2967668) && (int)photometric != PaneManagerContextEditor.SaveLine(2967672)) {
                    string message = IconConverterContextEditor.NavigateXmlFile(792677);
                    object[] args = new object[PaneManagerContextEditor.SaveLine(2967676)];
                    args[PaneManagerContextEditor.SaveLine(2967680)] = photometric;
                    log.SaveLine(message, args);
                    return null;
                }
                // Delegate that expands one packed row of bytes into one int per sample; it stays
                // null when the switch below finds no case.
                CommandManagerContextEditor.PaneLayoutContextEditor unpack = null;
                // The ushort minus the int SaveLine value is computed as int, so a depth below the
                // offset gives a negative number that matches no case and leaves unpack null for
                // the check below to reject.
                switch (bitsPerSample - PaneManagerContextEditor.SaveLine(2967684)) {
                case 0:
                case 1:
                case 3:
                case 5:
                case 7:
                    // These five cases share a delegate from the CommandManagerContextEditor.aln
                    // table, indexed by the raw bitsPerSample and not by the case number.
                    unpack = CommandManagerContextEditor.aln[(int)bitsPerSample];
                    break;
                // The remaining cases bind this class's own unpackers, one per case; any value the
                // switch does not list leaves unpack null.
                case 2:
                    unpack = new CommandManagerContextEditor.PaneLayoutContextEditor(Unpack3Bits);
                    break;
                case 4:
                    unpack = new CommandManagerContextEditor.PaneLayoutContextEditor(Unpack5Bits);
                    break;
                case 6:
                    unpack = new CommandManagerContextEditor.PaneLayoutContextEditor(Unpack7Bits);
                    break;
                case 8:
                    unpack = new CommandManagerContextEditor.PaneLayoutContextEditor(Unpack9Bits);
                    break;
                case 9:
                    unpack = new CommandManagerContextEditor.PaneLayoutContextEditor(Unpack10Bits);
                    break;
                case 10:
                    unpack = new CommandManagerContextEditor.PaneLayoutContextEditor(Unpack11Bits);
                    break;
                case 11:
                    unpack = new CommandManagerContextEditor.PaneLayoutContextEditor(Unpack12Bits);
                    break;
                case 12:
                    unpack = new CommandManagerContextEditor.PaneLayoutContextEditor(Unpack13Bits);
                    break;
                case 13:
                    unpack = new CommandManagerContextEditor.PaneLayoutContextEditor(Unpack14Bits);
                    break;
                case 14:
                    unpack = new CommandManagerContextEditor.PaneLayoutContextEditor(Unpack15Bits);
                    break;
                case 15:
                    unpack = new CommandManagerContextEditor.PaneLayoutContextEditor(Unpack16Bits);
                    break;
                }
                // Rejects a missing unpacker and any row whose bit count would overflow int, since
                // the row-size and row-buffer arithmetic below uses int; for example 50,000,000
                // columns × 4 samples × 16 bits is 3,200,000,000, above 2,147,483,647, so null is
                // returned, while 70,000 × 4 × 16 = 4,480,000 passes.
                if (unpack == null || width > int.MaxValue || (ulong)width * samplesPerPixel * bitsPerSample > int.MaxValue) return null;
                // The extra-sample field is read through RemoveSelection; one element gives the
                // number of extra samples and another, through ReduceDialog, gives their values.
                field = tiff.RemoveSelection((ComponentResolverContextEditor)PaneManagerContextEditor.SaveLine(2967688));
                ushort extraCount = field[PaneManagerContextEditor.SaveLine(2967692)].ReplaceComponent();
                ushort[] extraSamples = field[PaneManagerContextEditor.SaveLine(2967696)].ReduceDialog();
                // Number of alpha components, added to the base component count below; it stays at
                // this default unless one of the following tests changes it.
                int alphaCount = PaneManagerContextEditor.SaveLine(2967700);
                // With enough extra samples, the first extra value decides: a nonzero value within
                // the range tested below sets alphaCount, and a zero value sets it only when
                // samplesPerPixel exceeds a threshold. With too few extras, two specific
                // samplesPerPixel values are taken as carrying alpha.
                if (extraCount >= PaneManagerContextEditor.SaveLine(2967704)) {
                    DatabaseEventArgsContextEditor extraSample = (DatabaseEventArgsContextEditor)extraSamples[PaneManagerContextEditor.SaveLine(2967708)];
                    if ((int)extraSample != 0) {
                        // Subtracting the lower bound and comparing as unsigned tests both ends of
                        // the range at once, because a value below the bound wraps to a huge
                        // unsigned number and fails the comparison.
                        if ((uint)((int)extraSample - PaneManagerContextEditor.SaveLine(2967712)) <= (uint)PaneManagerContextEditor.SaveLine(2967716)) alphaCount = PaneManagerContextEditor.SaveLine(2967728);
                    } else if (samplesPerPixel > PaneManagerContextEditor.SaveLine(2967720)) alphaCount = PaneManagerContextEditor.SaveLine(2967724);
                } else if (samplesPerPixel == PaneManagerContextEditor.SaveLine(2967732) || samplesPerPixel == PaneManagerContextEditor.SaveLine(2967736)) alphaCount = PaneManagerContextEditor.SaveLine(2967740);
                // Default colour space, kept when photometric matches neither branch below; each
                // branch sets the colour space and the component count together so that they stay
                // consistent.
                DiskLoaderContextEditor colorSpace = (DiskLoaderContextEditor)PaneManagerContextEditor.SaveLine(2967744);
                // Each accepted photometric value gets its own base component count, with
                // alphaCount added on top.
                if ((int)photometric == PaneManagerContextEditor.SaveLine(2967748)) {
                    componentCount = PaneManagerContextEditor.SaveLine(2967752) + alphaCount;
                    colorSpace = (DiskLoaderContextEditor)PaneManagerContextEditor.SaveLine(2967756);
                } else if ((int)photometric == PaneManagerContextEditor.SaveLine(2967760)) {
                    componentCount = PaneManagerContextEditor.SaveLine(2967764) + alphaCount;
                    colorSpace = (DiskLoaderContextEditor)PaneManagerContextEditor.SaveLine(2967768);
                }
                // The converter comes from the CommandManagerContextEditor.alm table indexed by
                // componentCount, so componentCount must be a valid index into that table.
                CommandManagerContextEditor.NetworkTableContextEditor convert = CommandManagerContextEditor.alm[componentCount];
                // In this planarConfig branch the converter and samplesPerPixel are replaced by
                // fixed SaveLine values, so each row is unpacked and converted as a single
                // component. Otherwise, interleaved pixels with fewer samples than componentCount
                // are rejected.
                if ((int)planarConfig == PaneManagerContextEditor.SaveLine(2967772)) {
                    convert = CommandManagerContextEditor.alm[PaneManagerContextEditor.SaveLine(2967776)];
                    samplesPerPixel = (ushort)PaneManagerContextEditor.SaveLine(2967780);
                } else if (samplesPerPixel < componentCount) return null;
                // The array length comes from SaveLine, not from componentCount, and only the
                // first componentCount entries are filled.
                ControlManagerContextEditor[] components = new ControlManagerContextEditor[PaneManagerContextEditor.SaveLine(2967784)];
                int dx = parameters.SubsamplingDx;
                int dy = parameters.SubsamplingDy;
                int columns = (int)width;
                int rows = (int)height;
                // Every component gets the same sample depth in two fields, the same subsampling
                // steps and the full column and row counts, so all components share one size and
                // depth.
                for (int c = PaneManagerContextEditor.SaveLine(2967788); c < componentCount; c += PaneManagerContextEditor.SaveLine(2967792)) components[c] = new ControlManagerContextEditor(){activeManager = bitsPerSample, addressAvailable = bitsPerSample, lineAvailable = (uint)dx, managerInitialized = (uint)dy, activeMessage = (uint)columns, lastPropStore = (uint)rows};
                // The image takes its component count, descriptors and colour space, and its gg
                // and gh come from the caller's image origin.
                ActivatorServiceContextEditor image = new ActivatorServiceContextEditor((uint)componentCount, components, colorSpace){gg = (uint)parameters.ImageLeft, gh = (uint)parameters.ImageTop};
                // gi is derived from the column count stepped by SubsamplingDx; when gg is zero
                // the branch without gg is used, otherwise gg is added to the same kind of term.
                // gj below repeats this with rows, SubsamplingDy and gh.
                image.gi = (uint)(image.gg == 0u ? (columns - PaneManagerContextEditor.SaveLine(2967804)) * parameters.SubsamplingDx + PaneManagerContextEditor.SaveLine(2967808) : (int)image.gg + (columns - PaneManagerContextEditor.SaveLine(2967796)) * parameters.SubsamplingDx + PaneManagerContextEditor.SaveLine(2967800));
                image.gj = (uint)(image.gh == 0u ? (rows - PaneManagerContextEditor.SaveLine(2967820)) * parameters.SubsamplingDy + PaneManagerContextEditor.SaveLine(2967824) : (int)image.gh + (rows - PaneManagerContextEditor.SaveLine(2967812)) * parameters.SubsamplingDy + PaneManagerContextEditor.SaveLine(2967816));
                // Holds the per-component arrays taken from the image itself, so the converter
                // writes pixels straight into the image's storage and no copy is needed
                // afterwards.
                int[][] planes = new int[PaneManagerContextEditor.SaveLine(2967828)][];
                for (int c = PaneManagerContextEditor.SaveLine(2967832); c < componentCount; c += PaneManagerContextEditor.SaveLine(2967836)) planes[c] = image.activeManager[c].categoryEnabled;
                // The last component's childAddress is set from componentCount combined with a
                // SaveLine mask.
                image.activeManager[componentCount - PaneManagerContextEditor.SaveLine(2967840)].childAddress = (ushort)(PaneManagerContextEditor.SaveLine(2967844) - (componentCount & PaneManagerContextEditor.SaveLine(2967848)));
                // One buffer of the reported strip size is allocated once and reused for every
                // strip read below.
                int stripSize = tiff.BatchBuildAssistant();
                byte[] buffer = new byte[stripSize];
                uint rowBytes = (uint)(columns * samplesPerPixel * bitsPerSample + PaneManagerContextEditor.SaveLine(2967852)) / (uint)PaneManagerContextEditor.SaveLine(2967856);
                // Holds one unpacked row, one int per sample, and is reused for every row; it is
                // sized after the planar branch may have changed samplesPerPixel.
                int[] row = new int[columns * samplesPerPixel];
                // The strip index starts outside the plane loop and is never reset, so in the
                // repeating planar case each plane carries on from the first strip the previous
                // plane did not consume.
                int strip = PaneManagerContextEditor.SaveLine(2967860);
                int plane = PaneManagerContextEditor.SaveLine(2967864);
                // The body always runs once and repeats only while planarConfig matches the
                // SaveLine value and planes remain, giving one full pass over the rows per plane.
                do {
                    // Points a fixed slot of planes at the current plane's array, so the
                    // single-component converter chosen in the planar branch writes into the plane
                    // being filled.
                    planes[PaneManagerContextEditor.SaveLine(2967868)] = image.activeManager[plane].categoryEnabled;
                    // Each pass restarts at the first row and at output offset zero inside the
                    // selected plane.
                    rows = (int)height;
                    int outputOffset = PaneManagerContextEditor.SaveLine(2967872);
                    // Moves through strips until all rows of this pass are filled or
                    // RebuildAssistant's strip count is reached; if the strips run out first, the
                    // rows not reached keep whatever the image held when it was created.
                    for (; rows > PaneManagerContextEditor.SaveLine(2967892) && strip < tiff.RebuildAssistant(); strip += PaneManagerContextEditor.SaveLine(2967888)) {
                        // UnregisterToolbar reads one strip into the start of the shared buffer
                        // and returns the number of bytes available, which limits the rows decoded
                        // below.
                        uint remaining = (uint)tiff.UnregisterToolbar(strip, buffer, PaneManagerContextEditor.SaveLine(2967876), stripSize);
                        uint position = (uint)PaneManagerContextEditor.SaveLine(2967880);
                        // Only whole rows are decoded, so a partial row at the end of a strip is
                        // dropped: a 1,000-byte strip with rowBytes of 300 yields three rows and
                        // leaves 100 bytes unused.
                        while (remaining >= rowBytes && rows > PaneManagerContextEditor.SaveLine(2967892)) {
                            // The unpacker receives columns × samplesPerPixel samples starting at
                            // position, and the converter then writes columns pixels into planes
                            // starting at outputOffset.
                            unpack.Invoke(buffer, position, row, (uint)(columns * samplesPerPixel));
                            convert.Invoke(row, planes, outputOffset, (uint)columns);
                            // Output advances by exactly one row of columns, so each plane is
                            // filled row after row with a stride equal to the column count.
                            outputOffset += columns;
                            position += rowBytes;
                            remaining -= rowBytes;
                            rows -= PaneManagerContextEditor.SaveLine(2967884);
                        }
                    }
                    // Moves on to the next component; the loop condition decides whether another
                    // pass runs.
                    plane += PaneManagerContextEditor.SaveLine(2967896);
                } while ((int)planarConfig == PaneManagerContextEditor.SaveLine(2967900) && plane < componentCount);
                // Returns the image even when the strips covered fewer rows than height.
                return image;
            }
        }
        /// <summary>
        /// Each loop pass reads three bytes, 24 bits, and writes eight samples; samples are taken
        /// from the high end of each byte, and those that straddle a byte join the low bits of one
        /// byte with the high bits of the next. The caller must guarantee enough bytes from offset
        /// onward, which managerInitialized does by calling it only when at least rowBytes remain.
        /// </summary>
        private static void Unpack3Bits(byte[] data, uint offset, int[] samples, uint count) {
            uint i = (uint)PaneManagerContextEditor.SaveLine(2967904);
            // The loop bound is count masked by a SaveLine value, so only whole groups go through
            // the unrolled path and the leftover samples are handled by the block after the loop.
            for (; i < (uint)((int)count & PaneManagerContextEditor.SaveLine(2968016)); i += (uint)PaneManagerContextEditor.SaveLine(2968012)) {
                uint b0 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2967908);
                uint b1 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2967912);
                uint b2 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2967916);
                // The first sample is the first byte shifted right, so it comes from that byte's
                // high bits.
                samples[(int)i] = (int)b0 >> PaneManagerContextEditor.SaveLine(2967920);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2967924)] = ((int)b0 & PaneManagerContextEditor.SaveLine(2967928)) >> PaneManagerContextEditor.SaveLine(2967932);
                // This sample crosses from b0 into b1: b0's low bits masked and shifted up, OR-ed
                // with b1's top bits shifted down.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2967936)] = ((int)b0 & PaneManagerContextEditor.SaveLine(2967940)) << PaneManagerContextEditor.SaveLine(2967944) | (int)b1 >> PaneManagerContextEditor.SaveLine(2967948);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2967952)] = ((int)b1 & PaneManagerContextEditor.SaveLine(2967956)) >> PaneManagerContextEditor.SaveLine(2967960);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2967964)] = ((int)b1 & PaneManagerContextEditor.SaveLine(2967968)) >> PaneManagerContextEditor.SaveLine(2967972);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2967976)] = ((int)b1 & PaneManagerContextEditor.SaveLine(2967980)) << PaneManagerContextEditor.SaveLine(2967984) | (int)b2 >> PaneManagerContextEditor.SaveLine(2967988);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2967992)] = ((int)b2 & PaneManagerContextEditor.SaveLine(2967996)) >> PaneManagerContextEditor.SaveLine(2968000);
                // The last sample of the group is b2's low bits alone, so the next pass starts on
                // a fresh byte.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968004)] = (int)b2 & PaneManagerContextEditor.SaveLine(2968008);
            }
            // Leftover samples that do not fill a whole group are read one at a time through
            // ReadBits, starting at the byte after the last complete group.
            if (((int)count & PaneManagerContextEditor.SaveLine(2968020)) != 0) {
                // The bit reader starts from SaveLine state, and offset is passed by ref so each
                // ReadBits call continues where the previous one stopped.
                uint bitBuffer = (uint)PaneManagerContextEditor.SaveLine(2968024);
                int bitsLeft = PaneManagerContextEditor.SaveLine(2968028);
                // count is reduced to its leftover part, and each nested test below reads one more
                // sample only while count exceeds the next threshold, stopping at the first test
                // that fails.
                count &= (uint)PaneManagerContextEditor.SaveLine(2968032);
                samples[(int)i] = ReadBits(PaneManagerContextEditor.SaveLine(2968036), ref bitBuffer, ref bitsLeft, data, ref offset);
                if (count > (uint)PaneManagerContextEditor.SaveLine(2968040)) {
                    samples[(int)i + PaneManagerContextEditor.SaveLine(2968044)] = ReadBits(PaneManagerContextEditor.SaveLine(2968048), ref bitBuffer, ref bitsLeft, data, ref offset);
                    if (count > (uint)PaneManagerContextEditor.SaveLine(2968052)) {
                        samples[(int)i + PaneManagerContextEditor.SaveLine(2968056)] = ReadBits(PaneManagerContextEditor.SaveLine(2968060), ref bitBuffer, ref bitsLeft, data, ref offset);
                        if (count > (uint)PaneManagerContextEditor.SaveLine(2968064)) {
                            samples[(int)i + PaneManagerContextEditor.SaveLine(2968068)] = ReadBits(PaneManagerContextEditor.SaveLine(2968072), ref bitBuffer, ref bitsLeft, data, ref offset);
                            if (count > (uint)PaneManagerContextEditor.SaveLine(2968076)) {
                                samples[(int)i + PaneManagerContextEditor.SaveLine(2968080)] = ReadBits(PaneManagerContextEditor.SaveLine(2968084), ref bitBuffer, ref bitsLeft, data, ref offset);
                                if (count > (uint)PaneManagerContextEditor.SaveLine(2968088)) {
                                    samples[(int)i + PaneManagerContextEditor.SaveLine(2968092)] = ReadBits(PaneManagerContextEditor.SaveLine(2968096), ref bitBuffer, ref bitsLeft, data, ref offset);
                                    if (count > (uint)PaneManagerContextEditor.SaveLine(2968100)) samples[(int)i + PaneManagerContextEditor.SaveLine(2968104)] = ReadBits(PaneManagerContextEditor.SaveLine(2968108), ref bitBuffer, ref bitsLeft, data, ref offset);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Each loop pass reads five bytes, 40 bits, into eight samples; samples one, three, four
        /// and six straddle two bytes, and samples two and five lie inside b1 and b3.
        /// </summary>
        private static void Unpack5Bits(byte[] data, uint offset, int[] samples, uint count) {
            uint i = (uint)PaneManagerContextEditor.SaveLine(2968112);
            // As in the other unpackers, the masked count limits the unrolled loop to whole groups
            // and the tail below covers the rest.
            for (; i < (uint)((int)count & PaneManagerContextEditor.SaveLine(2968240)); i += (uint)PaneManagerContextEditor.SaveLine(2968236)) {
                uint b0 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968116);
                uint b1 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968120);
                uint b2 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968124);
                uint b3 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968128);
                uint b4 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968132);
                // The first sample comes from b0's high bits, with no bits taken from b1.
                samples[(int)i] = (int)b0 >> PaneManagerContextEditor.SaveLine(2968136);
                // Joins b0's masked low bits with b1's high bits shifted down.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968140)] = ((int)b0 & PaneManagerContextEditor.SaveLine(2968144)) << PaneManagerContextEditor.SaveLine(2968148) | (int)b1 >> PaneManagerContextEditor.SaveLine(2968152);
                // Lies wholly inside b1: it is masked first and then shifted, so neither
                // neighbouring byte contributes.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968156)] = ((int)b1 & PaneManagerContextEditor.SaveLine(2968160)) >> PaneManagerContextEditor.SaveLine(2968164);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968168)] = ((int)b1 & PaneManagerContextEditor.SaveLine(2968172)) << PaneManagerContextEditor.SaveLine(2968176) | (int)b2 >> PaneManagerContextEditor.SaveLine(2968180);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968184)] = ((int)b2 & PaneManagerContextEditor.SaveLine(2968188)) << PaneManagerContextEditor.SaveLine(2968192) | (int)b3 >> PaneManagerContextEditor.SaveLine(2968196);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968200)] = ((int)b3 & PaneManagerContextEditor.SaveLine(2968204)) >> PaneManagerContextEditor.SaveLine(2968208);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968212)] = ((int)b3 & PaneManagerContextEditor.SaveLine(2968216)) << PaneManagerContextEditor.SaveLine(2968220) | (int)b4 >> PaneManagerContextEditor.SaveLine(2968224);
                // b4's masked low bits close the group, so the next pass begins at a byte
                // boundary.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968228)] = (int)b4 & PaneManagerContextEditor.SaveLine(2968232);
            }
            // The tail handles samples left after the whole groups, reading them bit by bit with
            // the shared reader state.
            if (((int)count & PaneManagerContextEditor.SaveLine(2968244)) != 0) {
                uint bitBuffer = (uint)PaneManagerContextEditor.SaveLine(2968248);
                int bitsLeft = PaneManagerContextEditor.SaveLine(2968252);
                // After masking, count holds only the leftover number, and the chain of nested
                // tests reads that many further samples.
                count &= (uint)PaneManagerContextEditor.SaveLine(2968256);
                samples[(int)i] = ReadBits(PaneManagerContextEditor.SaveLine(2968260), ref bitBuffer, ref bitsLeft, data, ref offset);
                if (count > (uint)PaneManagerContextEditor.SaveLine(2968264)) {
                    samples[(int)i + PaneManagerContextEditor.SaveLine(2968268)] = ReadBits(PaneManagerContextEditor.SaveLine(2968272), ref bitBuffer, ref bitsLeft, data, ref offset);
                    if (count > (uint)PaneManagerContextEditor.SaveLine(2968276)) {
                        samples[(int)i + PaneManagerContextEditor.SaveLine(2968280)] = ReadBits(PaneManagerContextEditor.SaveLine(2968284), ref bitBuffer, ref bitsLeft, data, ref offset);
                        if (count > (uint)PaneManagerContextEditor.SaveLine(2968288)) {
                            samples[(int)i + PaneManagerContextEditor.SaveLine(2968292)] = ReadBits(PaneManagerContextEditor.SaveLine(2968296), ref bitBuffer, ref bitsLeft, data, ref offset);
                            if (count > (uint)PaneManagerContextEditor.SaveLine(2968300)) {
                                samples[(int)i + PaneManagerContextEditor.SaveLine(2968304)] = ReadBits(PaneManagerContextEditor.SaveLine(2968308), ref bitBuffer, ref bitsLeft, data, ref offset);
                                if (count > (uint)PaneManagerContextEditor.SaveLine(2968312)) {
                                    samples[(int)i + PaneManagerContextEditor.SaveLine(2968316)] = ReadBits(PaneManagerContextEditor.SaveLine(2968320), ref bitBuffer, ref bitsLeft, data, ref offset);
                                    if (count > (uint)PaneManagerContextEditor.SaveLine(2968324)) samples[(int)i + PaneManagerContextEditor.SaveLine(2968328)] = ReadBits(PaneManagerContextEditor.SaveLine(2968332), ref bitBuffer, ref bitsLeft, data, ref offset);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Each pass reads seven bytes, 56 bits, into eight samples; apart from the first and the
        /// last sample, every sample joins the low bits of one byte with the high bits of the next.
        /// </summary>
        private static void Unpack7Bits(byte[] data, uint offset, int[] samples, uint count) {
            uint i = (uint)PaneManagerContextEditor.SaveLine(2968336);
            // Whole groups only; a leftover part of count falls through to the ReadBits tail.
            for (; i < (uint)((int)count & PaneManagerContextEditor.SaveLine(2968480)); i += (uint)PaneManagerContextEditor.SaveLine(2968476)) {
                uint b0 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968340);
                uint b1 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968344);
                uint b2 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968348);
                uint b3 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968352);
                uint b4 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968356);
                uint b5 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968360);
                uint b6 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968364);
                // The first sample is b0 shifted right, so b0's low bits are left for the next
                // sample.
                samples[(int)i] = (int)b0 >> PaneManagerContextEditor.SaveLine(2968368);
                // The pattern of b0's masked low bits shifted up and OR-ed with b1's high bits
                // repeats for each following byte pair, with masks and shifts changing each time.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968372)] = ((int)b0 & PaneManagerContextEditor.SaveLine(2968376)) << PaneManagerContextEditor.SaveLine(2968380) | (int)b1 >> PaneManagerContextEditor.SaveLine(2968384);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968388)] = ((int)b1 & PaneManagerContextEditor.SaveLine(2968392)) << PaneManagerContextEditor.SaveLine(2968396) | (int)b2 >> PaneManagerContextEditor.SaveLine(2968400);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968404)] = ((int)b2 & PaneManagerContextEditor.SaveLine(2968408)) << PaneManagerContextEditor.SaveLine(2968412) | (int)b3 >> PaneManagerContextEditor.SaveLine(2968416);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968420)] = ((int)b3 & PaneManagerContextEditor.SaveLine(2968424)) << PaneManagerContextEditor.SaveLine(2968428) | (int)b4 >> PaneManagerContextEditor.SaveLine(2968432);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968436)] = ((int)b4 & PaneManagerContextEditor.SaveLine(2968440)) << PaneManagerContextEditor.SaveLine(2968444) | (int)b5 >> PaneManagerContextEditor.SaveLine(2968448);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968452)] = ((int)b5 & PaneManagerContextEditor.SaveLine(2968456)) << PaneManagerContextEditor.SaveLine(2968460) | (int)b6 >> PaneManagerContextEditor.SaveLine(2968464);
                // The final sample is b6's low bits, which ends the group exactly on the seventh
                // byte.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968468)] = (int)b6 & PaneManagerContextEditor.SaveLine(2968472);
            }
            // Leftover samples are read through ReadBits, one per nested test below.
            if (((int)count & PaneManagerContextEditor.SaveLine(2968484)) != 0) {
                uint bitBuffer = (uint)PaneManagerContextEditor.SaveLine(2968488);
                int bitsLeft = PaneManagerContextEditor.SaveLine(2968492);
                // count keeps only its leftover part before the nested threshold tests.
                count &= (uint)PaneManagerContextEditor.SaveLine(2968496);
                samples[(int)i] = ReadBits(PaneManagerContextEditor.SaveLine(2968500), ref bitBuffer, ref bitsLeft, data, ref offset);
                if (count > (uint)PaneManagerContextEditor.SaveLine(2968504)) {
                    samples[(int)i + PaneManagerContextEditor.SaveLine(2968508)] = ReadBits(PaneManagerContextEditor.SaveLine(2968512), ref bitBuffer, ref bitsLeft, data, ref offset);
                    if (count > (uint)PaneManagerContextEditor.SaveLine(2968516)) {
                        samples[(int)i + PaneManagerContextEditor.SaveLine(2968520)] = ReadBits(PaneManagerContextEditor.SaveLine(2968524), ref bitBuffer, ref bitsLeft, data, ref offset);
                        if (count > (uint)PaneManagerContextEditor.SaveLine(2968528)) {
                            samples[(int)i + PaneManagerContextEditor.SaveLine(2968532)] = ReadBits(PaneManagerContextEditor.SaveLine(2968536), ref bitBuffer, ref bitsLeft, data, ref offset);
                            if (count > (uint)PaneManagerContextEditor.SaveLine(2968540)) {
                                samples[(int)i + PaneManagerContextEditor.SaveLine(2968544)] = ReadBits(PaneManagerContextEditor.SaveLine(2968548), ref bitBuffer, ref bitsLeft, data, ref offset);
                                if (count > (uint)PaneManagerContextEditor.SaveLine(2968552)) {
                                    samples[(int)i + PaneManagerContextEditor.SaveLine(2968556)] = ReadBits(PaneManagerContextEditor.SaveLine(2968560), ref bitBuffer, ref bitsLeft, data, ref offset);
                                    if (count > (uint)PaneManagerContextEditor.SaveLine(2968564)) samples[(int)i + PaneManagerContextEditor.SaveLine(2968568)] = ReadBits(PaneManagerContextEditor.SaveLine(2968572), ref bitBuffer, ref bitsLeft, data, ref offset);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Each pass reads nine bytes, 72 bits, into eight samples; here b0 supplies the upper part
        /// of the first sample and b8 the lower part of the last, so every sample spans two bytes.
        /// </summary>
        private static void Unpack9Bits(byte[] data, uint offset, int[] samples, uint count) {
            uint i = (uint)PaneManagerContextEditor.SaveLine(2968576);
            // The masked count bounds the unrolled loop to complete nine-byte groups.
            for (; i < (uint)((int)count & PaneManagerContextEditor.SaveLine(2968736)); i += (uint)PaneManagerContextEditor.SaveLine(2968732)) {
                uint b0 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968580);
                uint b1 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968584);
                uint b2 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968588);
                uint b3 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968592);
                uint b4 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968596);
                uint b5 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968600);
                uint b6 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968604);
                uint b7 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968608);
                uint b8 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968612);
                // b0 is shifted up as the high part, and b1's top bits are shifted down below it.
                samples[(int)i] = (int)b0 << PaneManagerContextEditor.SaveLine(2968616) | (int)b1 >> PaneManagerContextEditor.SaveLine(2968620);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968624)] = ((int)b1 & PaneManagerContextEditor.SaveLine(2968628)) << PaneManagerContextEditor.SaveLine(2968632) | (int)b2 >> PaneManagerContextEditor.SaveLine(2968636);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968640)] = ((int)b2 & PaneManagerContextEditor.SaveLine(2968644)) << PaneManagerContextEditor.SaveLine(2968648) | (int)b3 >> PaneManagerContextEditor.SaveLine(2968652);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968656)] = ((int)b3 & PaneManagerContextEditor.SaveLine(2968660)) << PaneManagerContextEditor.SaveLine(2968664) | (int)b4 >> PaneManagerContextEditor.SaveLine(2968668);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968672)] = ((int)b4 & PaneManagerContextEditor.SaveLine(2968676)) << PaneManagerContextEditor.SaveLine(2968680) | (int)b5 >> PaneManagerContextEditor.SaveLine(2968684);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968688)] = ((int)b5 & PaneManagerContextEditor.SaveLine(2968692)) << PaneManagerContextEditor.SaveLine(2968696) | (int)b6 >> PaneManagerContextEditor.SaveLine(2968700);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968704)] = ((int)b6 & PaneManagerContextEditor.SaveLine(2968708)) << PaneManagerContextEditor.SaveLine(2968712) | (int)b7 >> PaneManagerContextEditor.SaveLine(2968716);
                // b8 is OR-ed in unshifted as the low part, after b7's masked low bits have been
                // moved up.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968720)] = ((int)b7 & PaneManagerContextEditor.SaveLine(2968724)) << PaneManagerContextEditor.SaveLine(2968728) | (int)b8;
            }
            // The leftover samples come from ReadBits, with its state starting fresh at the byte
            // after the last group.
            if (((int)count & PaneManagerContextEditor.SaveLine(2968740)) != 0) {
                uint bitBuffer = (uint)PaneManagerContextEditor.SaveLine(2968744);
                int bitsLeft = PaneManagerContextEditor.SaveLine(2968748);
                // Only the leftover part of count remains for the nested tests that follow.
                count &= (uint)PaneManagerContextEditor.SaveLine(2968752);
                samples[(int)i] = ReadBits(PaneManagerContextEditor.SaveLine(2968756), ref bitBuffer, ref bitsLeft, data, ref offset);
                if (count > (uint)PaneManagerContextEditor.SaveLine(2968760)) {
                    samples[(int)i + PaneManagerContextEditor.SaveLine(2968764)] = ReadBits(PaneManagerContextEditor.SaveLine(2968768), ref bitBuffer, ref bitsLeft, data, ref offset);
                    if (count > (uint)PaneManagerContextEditor.SaveLine(2968772)) {
                        samples[(int)i + PaneManagerContextEditor.SaveLine(2968776)] = ReadBits(PaneManagerContextEditor.SaveLine(2968780), ref bitBuffer, ref bitsLeft, data, ref offset);
                        if (count > (uint)PaneManagerContextEditor.SaveLine(2968784)) {
                            samples[(int)i + PaneManagerContextEditor.SaveLine(2968788)] = ReadBits(PaneManagerContextEditor.SaveLine(2968792), ref bitBuffer, ref bitsLeft, data, ref offset);
                            if (count > (uint)PaneManagerContextEditor.SaveLine(2968796)) {
                                samples[(int)i + PaneManagerContextEditor.SaveLine(2968800)] = ReadBits(PaneManagerContextEditor.SaveLine(2968804), ref bitBuffer, ref bitsLeft, data, ref offset);
                                if (count > (uint)PaneManagerContextEditor.SaveLine(2968808)) {
                                    samples[(int)i + PaneManagerContextEditor.SaveLine(2968812)] = ReadBits(PaneManagerContextEditor.SaveLine(2968816), ref bitBuffer, ref bitsLeft, data, ref offset);
                                    if (count > (uint)PaneManagerContextEditor.SaveLine(2968820)) samples[(int)i + PaneManagerContextEditor.SaveLine(2968824)] = ReadBits(PaneManagerContextEditor.SaveLine(2968828), ref bitBuffer, ref bitsLeft, data, ref offset);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Each pass reads five bytes, 40 bits, into four samples, each joining the tail of one
        /// byte to the head of the next; the leftover part is decoded by direct byte reads rather
        /// than through ReadBits.
        /// </summary>
        private static void Unpack10Bits(byte[] data, uint offset, int[] samples, uint count) {
            uint i = (uint)PaneManagerContextEditor.SaveLine(2968832);
            // The unrolled loop covers complete five-byte groups only.
            for (; i < (uint)((int)count & PaneManagerContextEditor.SaveLine(2968912)); i += (uint)PaneManagerContextEditor.SaveLine(2968908)) {
                uint b0 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968836);
                uint b1 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968840);
                uint b2 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968844);
                uint b3 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968848);
                uint b4 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968852);
                // The first sample takes all of b0 shifted up plus b1's top bits.
                samples[(int)i] = (int)b0 << PaneManagerContextEditor.SaveLine(2968856) | (int)b1 >> PaneManagerContextEditor.SaveLine(2968860);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968864)] = ((int)b1 & PaneManagerContextEditor.SaveLine(2968868)) << PaneManagerContextEditor.SaveLine(2968872) | (int)b2 >> PaneManagerContextEditor.SaveLine(2968876);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968880)] = ((int)b2 & PaneManagerContextEditor.SaveLine(2968884)) << PaneManagerContextEditor.SaveLine(2968888) | (int)b3 >> PaneManagerContextEditor.SaveLine(2968892);
                // b4 goes in unshifted as the low part of the last sample, so the group ends on a
                // byte boundary.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2968896)] = ((int)b3 & PaneManagerContextEditor.SaveLine(2968900)) << PaneManagerContextEditor.SaveLine(2968904) | (int)b4;
            }
            // Up to three leftover samples are built by hand, each further sample reading one more
            // byte only when count says it is needed.
            if (((int)count & PaneManagerContextEditor.SaveLine(2968916)) != 0) {
                uint c0 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968920);
                uint c1 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968924);
                // count keeps only the leftover number, which the two tests below compare with
                // their thresholds.
                count &= (uint)PaneManagerContextEditor.SaveLine(2968928);
                samples[(int)i] = (int)c0 << PaneManagerContextEditor.SaveLine(2968932) | (int)c1 >> PaneManagerContextEditor.SaveLine(2968936);
                if (count > (uint)PaneManagerContextEditor.SaveLine(2968940)) {
                    uint c2 = data[(int)offset];
                    offset += (uint)PaneManagerContextEditor.SaveLine(2968944);
                    samples[(int)i + PaneManagerContextEditor.SaveLine(2968948)] = ((int)c1 & PaneManagerContextEditor.SaveLine(2968952)) << PaneManagerContextEditor.SaveLine(2968956) | (int)c2 >> PaneManagerContextEditor.SaveLine(2968960);
                    if (count > (uint)PaneManagerContextEditor.SaveLine(2968964)) {
                        // The third leftover sample reads c3 without advancing offset, because
                        // nothing is read after it.
                        uint c3 = data[(int)offset];
                        samples[(int)i + PaneManagerContextEditor.SaveLine(2968968)] = ((int)c2 & PaneManagerContextEditor.SaveLine(2968972)) << PaneManagerContextEditor.SaveLine(2968976) | (int)c3 >> PaneManagerContextEditor.SaveLine(2968980);
                    }
                }
            }
        }
        /// <summary>
        /// Each pass reads eleven bytes, 88 bits, into eight samples; samples two and five draw
        /// from three bytes, with the middle byte (b3 or b7) shifted into place whole.
        /// </summary>
        private static void Unpack11Bits(byte[] data, uint offset, int[] samples, uint count) {
            uint i = (uint)PaneManagerContextEditor.SaveLine(2968984);
            // Only complete eleven-byte groups go through the unrolled path.
            for (; i < (uint)((int)count & PaneManagerContextEditor.SaveLine(2969160)); i += (uint)PaneManagerContextEditor.SaveLine(2969156)) {
                uint b0 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968988);
                uint b1 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968992);
                uint b2 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2968996);
                uint b3 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969000);
                uint b4 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969004);
                uint b5 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969008);
                uint b6 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969012);
                uint b7 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969016);
                uint b8 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969020);
                uint b9 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969024);
                uint b10 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969028);
                // b0 is shifted up in full and b1's top bits are placed below it.
                samples[(int)i] = (int)b0 << PaneManagerContextEditor.SaveLine(2969032) | (int)b1 >> PaneManagerContextEditor.SaveLine(2969036);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969040)] = ((int)b1 & PaneManagerContextEditor.SaveLine(2969044)) << PaneManagerContextEditor.SaveLine(2969048) | (int)b2 >> PaneManagerContextEditor.SaveLine(2969052);
                // Three-byte sample: b2's masked low bits, all of b3 shifted up, and b4's top bits
                // shifted down.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969056)] = ((int)b2 & PaneManagerContextEditor.SaveLine(2969060)) << PaneManagerContextEditor.SaveLine(2969064) | (int)b3 << PaneManagerContextEditor.SaveLine(2969068) | (int)b4 >> PaneManagerContextEditor.SaveLine(2969072);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969076)] = ((int)b4 & PaneManagerContextEditor.SaveLine(2969080)) << PaneManagerContextEditor.SaveLine(2969084) | (int)b5 >> PaneManagerContextEditor.SaveLine(2969088);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969092)] = ((int)b5 & PaneManagerContextEditor.SaveLine(2969096)) << PaneManagerContextEditor.SaveLine(2969100) | (int)b6 >> PaneManagerContextEditor.SaveLine(2969104);
                // Same three-byte form, this time from b6, b7 and b8.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969108)] = ((int)b6 & PaneManagerContextEditor.SaveLine(2969112)) << PaneManagerContextEditor.SaveLine(2969116) | (int)b7 << PaneManagerContextEditor.SaveLine(2969120) | (int)b8 >> PaneManagerContextEditor.SaveLine(2969124);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969128)] = ((int)b8 & PaneManagerContextEditor.SaveLine(2969132)) << PaneManagerContextEditor.SaveLine(2969136) | (int)b9 >> PaneManagerContextEditor.SaveLine(2969140);
                // b10 is OR-ed unshifted as the low part, ending the group on a byte boundary.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969144)] = ((int)b9 & PaneManagerContextEditor.SaveLine(2969148)) << PaneManagerContextEditor.SaveLine(2969152) | (int)b10;
            }
            // Leftover samples are read through ReadBits, with offset continuing from the last
            // full group.
            if (((int)count & PaneManagerContextEditor.SaveLine(2969164)) != 0) {
                uint bitBuffer = (uint)PaneManagerContextEditor.SaveLine(2969168);
                int bitsLeft = PaneManagerContextEditor.SaveLine(2969172);
                // count is reduced to its leftover part before the nested tests run.
                count &= (uint)PaneManagerContextEditor.SaveLine(2969176);
                samples[(int)i] = ReadBits(PaneManagerContextEditor.SaveLine(2969180), ref bitBuffer, ref bitsLeft, data, ref offset);
                if (count > (uint)PaneManagerContextEditor.SaveLine(2969184)) {
                    samples[(int)i + PaneManagerContextEditor.SaveLine(2969188)] = ReadBits(PaneManagerContextEditor.SaveLine(2969192), ref bitBuffer, ref bitsLeft, data, ref offset);
                    if (count > (uint)PaneManagerContextEditor.SaveLine(2969196)) {
                        samples[(int)i + PaneManagerContextEditor.SaveLine(2969200)] = ReadBits(PaneManagerContextEditor.SaveLine(2969204), ref bitBuffer, ref bitsLeft, data, ref offset);
                        if (count > (uint)PaneManagerContextEditor.SaveLine(2969208)) {
                            samples[(int)i + PaneManagerContextEditor.SaveLine(2969212)] = ReadBits(PaneManagerContextEditor.SaveLine(2969216), ref bitBuffer, ref bitsLeft, data, ref offset);
                            if (count > (uint)PaneManagerContextEditor.SaveLine(2969220)) {
                                samples[(int)i + PaneManagerContextEditor.SaveLine(2969224)] = ReadBits(PaneManagerContextEditor.SaveLine(2969228), ref bitBuffer, ref bitsLeft, data, ref offset);
                                if (count > (uint)PaneManagerContextEditor.SaveLine(2969232)) {
                                    samples[(int)i + PaneManagerContextEditor.SaveLine(2969236)] = ReadBits(PaneManagerContextEditor.SaveLine(2969240), ref bitBuffer, ref bitsLeft, data, ref offset);
                                    if (count > (uint)PaneManagerContextEditor.SaveLine(2969244)) samples[(int)i + PaneManagerContextEditor.SaveLine(2969248)] = ReadBits(PaneManagerContextEditor.SaveLine(2969252), ref bitBuffer, ref bitsLeft, data, ref offset);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Each pass reads three bytes, 24 bits, into two samples that share the middle byte: its
        /// high bits finish the first sample and its low bits start the second.
        /// </summary>
        private static void Unpack12Bits(byte[] data, uint offset, int[] samples, uint count) {
            uint i = (uint)PaneManagerContextEditor.SaveLine(2969256);
            // Complete three-byte pairs are handled in the loop, and at most one sample is left
            // for the block below.
            for (; i < (uint)((int)count & PaneManagerContextEditor.SaveLine(2969296)); i += (uint)PaneManagerContextEditor.SaveLine(2969292)) {
                uint b0 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969260);
                uint b1 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969264);
                uint b2 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969268);
                // All of b0 goes up as the high part, and b1's top bits are shifted below it.
                samples[(int)i] = (int)b0 << PaneManagerContextEditor.SaveLine(2969272) | (int)b1 >> PaneManagerContextEditor.SaveLine(2969276);
                // b1's masked low bits are shifted up, and b2 is OR-ed in whole.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969280)] = ((int)b1 & PaneManagerContextEditor.SaveLine(2969284)) << PaneManagerContextEditor.SaveLine(2969288) | (int)b2;
            }
            // A single leftover sample is built from two bytes; c1 is read without advancing
            // offset, because nothing follows it.
            if (((int)count & PaneManagerContextEditor.SaveLine(2969300)) != 0) {
                uint c0 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969304);
                uint c1 = data[(int)offset];
                samples[(int)i] = (int)c0 << PaneManagerContextEditor.SaveLine(2969308) | (int)c1 >> PaneManagerContextEditor.SaveLine(2969312);
            }
        }
        /// <summary>
        /// Each pass reads thirteen bytes, 104 bits, into eight samples; samples one, three, four
        /// and six each take a whole middle byte shifted into place between two partial bytes.
        /// </summary>
        private static void Unpack13Bits(byte[] data, uint offset, int[] samples, uint count) {
            uint i = (uint)PaneManagerContextEditor.SaveLine(2969316);
            // Only complete thirteen-byte groups are unrolled, and the remainder goes to ReadBits.
            for (; i < (uint)((int)count & PaneManagerContextEditor.SaveLine(2969508)); i += (uint)PaneManagerContextEditor.SaveLine(2969504)) {
                uint b0 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969320);
                uint b1 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969324);
                uint b2 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969328);
                uint b3 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969332);
                uint b4 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969336);
                uint b5 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969340);
                uint b6 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969344);
                uint b7 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969348);
                uint b8 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969352);
                uint b9 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969356);
                uint b10 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969360);
                uint b11 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969364);
                uint b12 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969368);
                // The first sample is all of b0 shifted up plus b1's top bits.
                samples[(int)i] = (int)b0 << PaneManagerContextEditor.SaveLine(2969372) | (int)b1 >> PaneManagerContextEditor.SaveLine(2969376);
                // Three-byte sample: b1's low bits, all of b2 shifted, and b3's top bits.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969380)] = ((int)b1 & PaneManagerContextEditor.SaveLine(2969384)) << PaneManagerContextEditor.SaveLine(2969388) | (int)b2 << PaneManagerContextEditor.SaveLine(2969392) | (int)b3 >> PaneManagerContextEditor.SaveLine(2969396);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969400)] = ((int)b3 & PaneManagerContextEditor.SaveLine(2969404)) << PaneManagerContextEditor.SaveLine(2969408) | (int)b4 >> PaneManagerContextEditor.SaveLine(2969412);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969416)] = ((int)b4 & PaneManagerContextEditor.SaveLine(2969420)) << PaneManagerContextEditor.SaveLine(2969424) | (int)b5 << PaneManagerContextEditor.SaveLine(2969428) | (int)b6 >> PaneManagerContextEditor.SaveLine(2969432);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969436)] = ((int)b6 & PaneManagerContextEditor.SaveLine(2969440)) << PaneManagerContextEditor.SaveLine(2969444) | (int)b7 << PaneManagerContextEditor.SaveLine(2969448) | (int)b8 >> PaneManagerContextEditor.SaveLine(2969452);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969456)] = ((int)b8 & PaneManagerContextEditor.SaveLine(2969460)) << PaneManagerContextEditor.SaveLine(2969464) | (int)b9 >> PaneManagerContextEditor.SaveLine(2969468);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969472)] = ((int)b9 & PaneManagerContextEditor.SaveLine(2969476)) << PaneManagerContextEditor.SaveLine(2969480) | (int)b10 << PaneManagerContextEditor.SaveLine(2969484) | (int)b11 >> PaneManagerContextEditor.SaveLine(2969488);
                // b12 is OR-ed unshifted, ending the group on a byte boundary.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969492)] = ((int)b11 & PaneManagerContextEditor.SaveLine(2969496)) << PaneManagerContextEditor.SaveLine(2969500) | (int)b12;
            }
            // Leftover samples are decoded bit by bit, starting from fresh reader state.
            if (((int)count & PaneManagerContextEditor.SaveLine(2969512)) != 0) {
                uint bitBuffer = (uint)PaneManagerContextEditor.SaveLine(2969516);
                int bitsLeft = PaneManagerContextEditor.SaveLine(2969520);
                // count now holds only the leftover number, which the nested tests compare with
                // their thresholds.
                count &= (uint)PaneManagerContextEditor.SaveLine(2969524);
                samples[(int)i] = ReadBits(PaneManagerContextEditor.SaveLine(2969528), ref bitBuffer, ref bitsLeft, data, ref offset);
                if (count > (uint)PaneManagerContextEditor.SaveLine(2969532)) {
                    samples[(int)i + PaneManagerContextEditor.SaveLine(2969536)] = ReadBits(PaneManagerContextEditor.SaveLine(2969540), ref bitBuffer, ref bitsLeft, data, ref offset);
                    if (count > (uint)PaneManagerContextEditor.SaveLine(2969544)) {
                        samples[(int)i + PaneManagerContextEditor.SaveLine(2969548)] = ReadBits(PaneManagerContextEditor.SaveLine(2969552), ref bitBuffer, ref bitsLeft, data, ref offset);
                        if (count > (uint)PaneManagerContextEditor.SaveLine(2969556)) {
                            samples[(int)i + PaneManagerContextEditor.SaveLine(2969560)] = ReadBits(PaneManagerContextEditor.SaveLine(2969564), ref bitBuffer, ref bitsLeft, data, ref offset);
                            if (count > (uint)PaneManagerContextEditor.SaveLine(2969568)) {
                                samples[(int)i + PaneManagerContextEditor.SaveLine(2969572)] = ReadBits(PaneManagerContextEditor.SaveLine(2969576), ref bitBuffer, ref bitsLeft, data, ref offset);
                                if (count > (uint)PaneManagerContextEditor.SaveLine(2969580)) {
                                    samples[(int)i + PaneManagerContextEditor.SaveLine(2969584)] = ReadBits(PaneManagerContextEditor.SaveLine(2969588), ref bitBuffer, ref bitsLeft, data, ref offset);
                                    if (count > (uint)PaneManagerContextEditor.SaveLine(2969592)) samples[(int)i + PaneManagerContextEditor.SaveLine(2969596)] = ReadBits(PaneManagerContextEditor.SaveLine(2969600), ref bitBuffer, ref bitsLeft, data, ref offset);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Each pass reads seven bytes, 56 bits, into four samples; samples one and two take a
        /// whole middle byte between two partial ones, and the leftover part is decoded by direct
        /// byte reads.
        /// </summary>
        private static void Unpack14Bits(byte[] data, uint offset, int[] samples, uint count) {
            uint i = (uint)PaneManagerContextEditor.SaveLine(2969604);
            // The unrolled loop handles complete seven-byte groups.
            for (; i < (uint)((int)count & PaneManagerContextEditor.SaveLine(2969700)); i += (uint)PaneManagerContextEditor.SaveLine(2969696)) {
                uint b0 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969608);
                uint b1 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969612);
                uint b2 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969616);
                uint b3 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969620);
                uint b4 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969624);
                uint b5 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969628);
                uint b6 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969632);
                // All of b0 goes up as the high part, with b1's top bits below it.
                samples[(int)i] = (int)b0 << PaneManagerContextEditor.SaveLine(2969636) | (int)b1 >> PaneManagerContextEditor.SaveLine(2969640);
                // Three-byte sample: b1's masked low bits, all of b2, and b3's top bits.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969644)] = ((int)b1 & PaneManagerContextEditor.SaveLine(2969648)) << PaneManagerContextEditor.SaveLine(2969652) | (int)b2 << PaneManagerContextEditor.SaveLine(2969656) | (int)b3 >> PaneManagerContextEditor.SaveLine(2969660);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969664)] = ((int)b3 & PaneManagerContextEditor.SaveLine(2969668)) << PaneManagerContextEditor.SaveLine(2969672) | (int)b4 << PaneManagerContextEditor.SaveLine(2969676) | (int)b5 >> PaneManagerContextEditor.SaveLine(2969680);
                // b6 goes in unshifted as the low part of the last sample of the group.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969684)] = ((int)b5 & PaneManagerContextEditor.SaveLine(2969688)) << PaneManagerContextEditor.SaveLine(2969692) | (int)b6;
            }
            // Up to three leftover samples; the first uses two bytes and each later one reads two
            // more bytes only when count requires it.
            if (((int)count & PaneManagerContextEditor.SaveLine(2969704)) != 0) {
                uint c0 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969708);
                uint c1 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969712);
                // count is reduced to its leftover part before the two threshold tests.
                count &= (uint)PaneManagerContextEditor.SaveLine(2969716);
                samples[(int)i] = (int)c0 << PaneManagerContextEditor.SaveLine(2969720) | (int)c1 >> PaneManagerContextEditor.SaveLine(2969724);
                if (count > (uint)PaneManagerContextEditor.SaveLine(2969728)) {
                    uint c2 = data[(int)offset];
                    offset += (uint)PaneManagerContextEditor.SaveLine(2969732);
                    uint c3 = data[(int)offset];
                    offset += (uint)PaneManagerContextEditor.SaveLine(2969736);
                    samples[(int)i + PaneManagerContextEditor.SaveLine(2969740)] = ((int)c1 & PaneManagerContextEditor.SaveLine(2969744)) << PaneManagerContextEditor.SaveLine(2969748) | (int)c2 << PaneManagerContextEditor.SaveLine(2969752) | (int)c3 >> PaneManagerContextEditor.SaveLine(2969756);
                    if (count > (uint)PaneManagerContextEditor.SaveLine(2969760)) {
                        uint c4 = data[(int)offset];
                        offset += (uint)PaneManagerContextEditor.SaveLine(2969764);
                        // The last byte is read without advancing offset, because no further read
                        // follows.
                        uint c5 = data[(int)offset];
                        samples[(int)i + PaneManagerContextEditor.SaveLine(2969768)] = ((int)c3 & PaneManagerContextEditor.SaveLine(2969772)) << PaneManagerContextEditor.SaveLine(2969776) | (int)c4 << PaneManagerContextEditor.SaveLine(2969780) | (int)c5 >> PaneManagerContextEditor.SaveLine(2969784);
                    }
                }
            }
        }
        /// <summary>
        /// Each pass reads fifteen bytes, 120 bits, into eight samples; every sample except the
        /// first and the last takes a whole middle byte between two partial bytes.
        /// </summary>
        private static void Unpack15Bits(byte[] data, uint offset, int[] samples, uint count) {
            uint i = (uint)PaneManagerContextEditor.SaveLine(2969788);
            // The unrolled loop covers complete fifteen-byte groups; a remainder falls through to
            // ReadBits.
            for (; i < (uint)((int)count & PaneManagerContextEditor.SaveLine(2969996)); i += (uint)PaneManagerContextEditor.SaveLine(2969992)) {
                uint b0 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969792);
                uint b1 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969796);
                uint b2 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969800);
                uint b3 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969804);
                uint b4 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969808);
                uint b5 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969812);
                uint b6 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969816);
                uint b7 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969820);
                uint b8 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969824);
                uint b9 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969828);
                uint b10 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969832);
                uint b11 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969836);
                uint b12 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969840);
                uint b13 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969844);
                uint b14 = data[(int)offset];
                offset += (uint)PaneManagerContextEditor.SaveLine(2969848);
                // The first sample is all of b0 shifted up plus b1's top bits.
                samples[(int)i] = (int)b0 << PaneManagerContextEditor.SaveLine(2969852) | (int)b1 >> PaneManagerContextEditor.SaveLine(2969856);
                // From here to the second-to-last sample, each sample joins a byte's masked low
                // bits, the next byte whole and the following byte's top bits.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969860)] = ((int)b1 & PaneManagerContextEditor.SaveLine(2969864)) << PaneManagerContextEditor.SaveLine(2969868) | (int)b2 << PaneManagerContextEditor.SaveLine(2969872) | (int)b3 >> PaneManagerContextEditor.SaveLine(2969876);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969880)] = ((int)b3 & PaneManagerContextEditor.SaveLine(2969884)) << PaneManagerContextEditor.SaveLine(2969888) | (int)b4 << PaneManagerContextEditor.SaveLine(2969892) | (int)b5 >> PaneManagerContextEditor.SaveLine(2969896);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969900)] = ((int)b5 & PaneManagerContextEditor.SaveLine(2969904)) << PaneManagerContextEditor.SaveLine(2969908) | (int)b6 << PaneManagerContextEditor.SaveLine(2969912) | (int)b7 >> PaneManagerContextEditor.SaveLine(2969916);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969920)] = ((int)b7 & PaneManagerContextEditor.SaveLine(2969924)) << PaneManagerContextEditor.SaveLine(2969928) | (int)b8 << PaneManagerContextEditor.SaveLine(2969932) | (int)b9 >> PaneManagerContextEditor.SaveLine(2969936);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969940)] = ((int)b9 & PaneManagerContextEditor.SaveLine(2969944)) << PaneManagerContextEditor.SaveLine(2969948) | (int)b10 << PaneManagerContextEditor.SaveLine(2969952) | (int)b11 >> PaneManagerContextEditor.SaveLine(2969956);
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969960)] = ((int)b11 & PaneManagerContextEditor.SaveLine(2969964)) << PaneManagerContextEditor.SaveLine(2969968) | (int)b12 << PaneManagerContextEditor.SaveLine(2969972) | (int)b13 >> PaneManagerContextEditor.SaveLine(2969976);
                // b14 is OR-ed unshifted, closing the group on a byte boundary.
                samples[(int)i + PaneManagerContextEditor.SaveLine(2969980)] = ((int)b13 & PaneManagerContextEditor.SaveLine(2969984)) << PaneManagerContextEditor.SaveLine(2969988) | (int)b14;
            }
            // Leftover samples are read through ReadBits, one per passed test below.
            if (((int)count & PaneManagerContextEditor.SaveLine(2970000)) != 0) {
                uint bitBuffer = (uint)PaneManagerContextEditor.SaveLine(2970004);
                int bitsLeft = PaneManagerContextEditor.SaveLine(2970008);
                // Only the leftover count remains for the nested tests.
                count &= (uint)PaneManagerContextEditor.SaveLine(2970012);
                samples[(int)i] = ReadBits(PaneManagerContextEditor.SaveLine(2970016), ref bitBuffer, ref bitsLeft, data, ref offset);
                if (count > (uint)PaneManagerContextEditor.SaveLine(2970020)) {
                    samples[(int)i + PaneManagerContextEditor.SaveLine(2970024)] = ReadBits(PaneManagerContextEditor.SaveLine(2970028), ref bitBuffer, ref bitsLeft, data, ref offset);
                    if (count > (uint)PaneManagerContextEditor.SaveLine(2970032)) {
                        samples[(int)i + PaneManagerContextEditor.SaveLine(2970036)] = ReadBits(PaneManagerContextEditor.SaveLine(2970040), ref bitBuffer, ref bitsLeft, data, ref offset);
                        if (count > (uint)PaneManagerContextEditor.SaveLine(2970044)) {
                            samples[(int)i + PaneManagerContextEditor.SaveLine(2970048)] = ReadBits(PaneManagerContextEditor.SaveLine(2970052), ref bitBuffer, ref bitsLeft, data, ref offset);
                            if (count > (uint)PaneManagerContextEditor.SaveLine(2970056)) {
                                samples[(int)i + PaneManagerContextEditor.SaveLine(2970060)] = ReadBits(PaneManagerContextEditor.SaveLine(2970064), ref bitBuffer, ref bitsLeft, data, ref offset);
                                if (count > (uint)PaneManagerContextEditor.SaveLine(2970068)) {
                                    samples[(int)i + PaneManagerContextEditor.SaveLine(2970072)] = ReadBits(PaneManagerContextEditor.SaveLine(2970076), ref bitBuffer, ref bitsLeft, data, ref offset);
                                    if (count > (uint)PaneManagerContextEditor.SaveLine(2970080)) samples[(int)i + PaneManagerContextEditor.SaveLine(2970084)] = ReadBits(PaneManagerContextEditor.SaveLine(2970088), ref bitBuffer, ref bitsLeft, data, ref offset);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Widens count ushort values into the int samples array, reading source from start and
        /// writing samples from the SaveLine start index, with both indexes stepping together.
        /// </summary>
        private static void CopySamples(ushort[] source, uint start, int[] samples, uint count) {
            for (uint i = (uint)PaneManagerContextEditor.SaveLine(2970092), j = start; i < count; i += (uint)PaneManagerContextEditor.SaveLine(2970096), j += (uint)PaneManagerContextEditor.SaveLine(2970100)) samples[(int)i] = source[(int)j];
        }
        /// <summary>
        /// A new ushort array is allocated on every call and filled by a raw byte copy from data,
        /// so each value takes the byte order of the machine running the code; CopySamples then
        /// widens the values into samples.
        /// </summary>
        private static void Unpack16Bits(byte[] data, uint offset, int[] samples, uint count) {
            ushort[] words = new ushort[(int)count];
            // Buffer.BlockCopy counts in bytes, so the length is count times the SaveLine size,
            // and it throws when data holds fewer bytes than that from offset onward.
            Buffer.BlockCopy(data, (int)offset, words, PaneManagerContextEditor.SaveLine(2970104), (int)count * PaneManagerContextEditor.SaveLine(2970108));
            CopySamples(words, (uint)PaneManagerContextEditor.SaveLine(2970112), samples, count);
        }
        /// <summary>
        /// Reads bitCount bits from the current byte and, when needed, from the following bytes,
        /// taking each byte's high bits first; bitBuffer and bitsLeft carry the partly used byte
        /// between calls, and position advances past every byte loaded.
        /// </summary>
        private static int ReadBits(int bitCount, ref uint bitBuffer, ref int bitsLeft, byte[] data, ref uint position) {
            int remaining = bitCount;
            uint result = (uint)PaneManagerContextEditor.SaveLine(2970116);
            // When no bits are left, the next byte is loaded and bitsLeft is set to the SaveLine
            // width before any bits are taken.
            if (bitsLeft == 0) {
                uint current = position;
                position = current + (uint)PaneManagerContextEditor.SaveLine(2970120);
                bitBuffer = data[(int)current];
                bitsLeft = PaneManagerContextEditor.SaveLine(2970124);
            }
            // While more bits are wanted than the current byte still holds, all of its remaining
            // bits go into the result and the next byte is loaded.
            while (remaining > bitsLeft) {
                // The mask built from bitsLeft keeps only the unread low part of bitBuffer.
                result |= bitBuffer & (uint)((PaneManagerContextEditor.SaveLine(2970128) << (bitsLeft & PaneManagerContextEditor.SaveLine(2970132))) - PaneManagerContextEditor.SaveLine(2970136));
                remaining -= bitsLeft;
                // The result is shifted left by the count still needed, which makes room for the
                // next byte's bits; for example, a request for 5 bits with 2 bits left takes those
                // 2 and shifts by 3.
                result = result << (remaining & PaneManagerContextEditor.SaveLine(2970140));
                uint current = position;
                position = current + (uint)PaneManagerContextEditor.SaveLine(2970144);
                bitBuffer = data[(int)current];
                bitsLeft = PaneManagerContextEditor.SaveLine(2970148);
            }
            // The last bits come from the top of the unread part: shifting right by bitsLeft −
            // remaining drops the bits saved for later calls, and the mask keeps exactly remaining
            // bits.
            result |= bitBuffer >> (bitsLeft - remaining & PaneManagerContextEditor.SaveLine(2970152)) & (uint)((PaneManagerContextEditor.SaveLine(2970156) << (remaining & PaneManagerContextEditor.SaveLine(2970160))) - PaneManagerContextEditor.SaveLine(2970164));
            // Whatever is left in bitsLeft stays available for the next call through the ref
            // parameters.
            bitsLeft -= remaining;
            return (int)result;
        }
    }
}
