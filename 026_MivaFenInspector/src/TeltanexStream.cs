/*
 * Concrete row storage for byte or int elements that adds fill, alpha flattening, region copy,
 * conversion and stream output to ComponentStack. The five-argument constructor picks lastUri and
 * generatorSet by element type and then calls Disable to allocate, but only when no rows were
 * supplied, so every other constructor ends with allocated storage. Byte storage keeps several
 * bytes per column, while int storage packs one column into an int. Most methods branch on this,
 * and the int paths reorder bytes in a fixed pattern before emitting them. The output methods
 * record each row's starting stream position and written length in caller-supplied arrays indexed
 * by row.
 */
namespace MivaFen.Inspector
{
    public class TeltanexStream<T0> : ComponentStack<T0> where T0 : struct
    {
        /// <summary>
        /// Chains to the four-argument form with an origin from the constant table and the caller's
        /// width and height. The storage itself is allocated by the five-argument constructor.
        /// </summary>
        public TeltanexStream(int reasonMap, int childGenerator) : this(AssemblyTypePageScope.ToggleSolution(28544), AssemblyTypePageScope.ToggleSolution(28548), reasonMap, childGenerator)
        {
        }

        public TeltanexStream() : this(AssemblyTypePageScope.ToggleSolution(28552), AssemblyTypePageScope.ToggleSolution(28556), AssemblyTypePageScope.ToggleSolution(28560), AssemblyTypePageScope.ToggleSolution(28564))
        {
        }

        /// <summary>
        /// Passes a null array so the five-argument constructor allocates fresh, zeroed rows for
        /// the given origin and size.
        /// </summary>
        internal TeltanexStream(int reasonMap, int childGenerator, int propStoreAvailable, int previousId) : this((T0[][])null, reasonMap, childGenerator, propStoreAvailable, previousId)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal TeltanexStream(T0[][] reasonMap, int childGenerator, int propStoreAvailable, int previousId, int outputMap) : base(reasonMap, childGenerator, propStoreAvailable, previousId, outputMap)
        {
            // generatorSet must be set here, before Disable runs, because Disable sizes each row
            // as width times generatorSet. The base constructor has already stored the width,
            // height and bounds.
            if (typeof(T0) == typeof(byte))
            {
                lastUri = (ConfigEditor)AssemblyTypePageScope.ToggleSolution(28568);
                generatorSet = AssemblyTypePageScope.ToggleSolution(28572);
            }
            else
            {
                lastUri = (ConfigEditor)AssemblyTypePageScope.ToggleSolution(28576);
                generatorSet = AssemblyTypePageScope.ToggleSolution(28580);
            }

            // A caller-supplied array is kept as it is. A null one is replaced by newly allocated
            // rows, and Disable stores again the same size fields the base constructor set.
            if (reasonMap == null)
            {
                Disable(childGenerator, propStoreAvailable, previousId, outputMap);
            }

            // These two fields are set the same way for both element types.
            wrapperAvailable = AssemblyTypePageScope.ToggleSolution(28584) != 0;
            pathCollection = AssemblyTypePageScope.ToggleSolution(28588);
        }

        internal override void Disable(int reasonMap, int childGenerator, int propStoreAvailable, int previousId)
        {
            base.Disable(reasonMap, childGenerator, propStoreAvailable, previousId);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void DetachActivator(byte reasonMap, byte childGenerator, byte propStoreAvailable, byte previousId)
        {
            // Fills every element of every allocated row, using the full row lengths rather than
            // only managerSet by cancelPosition. Byte rows receive the four arguments at four
            // offsets inside each step-sized group.
            if (typeof(T0) == typeof(byte))
            {
                byte[][] rows = (object)PublishFile as byte[][];
                for (int i = AssemblyTypePageScope.ToggleSolution(27872); i < rows.Length; i += AssemblyTypePageScope.ToggleSolution(27896))
                {
                    byte[] row = rows[i];
                    for (int j = AssemblyTypePageScope.ToggleSolution(27876); j < row.Length; j += AssemblyTypePageScope.ToggleSolution(27892))
                    {
                        row[j] = reasonMap;
                        row[j + AssemblyTypePageScope.ToggleSolution(27880)] = childGenerator;
                        row[j + AssemblyTypePageScope.ToggleSolution(27884)] = propStoreAvailable;
                        row[j + AssemblyTypePageScope.ToggleSolution(27888)] = previousId;
                    }
                }
            }
            else
            {
                // For int rows one value is built once outside the loops: previousId, reasonMap
                // and childGenerator are shifted to their positions and propStoreAvailable
                // occupies the lowest bits. That value is then written to every column.
                int color = (previousId << AssemblyTypePageScope.ToggleSolution(27900)) + (reasonMap << AssemblyTypePageScope.ToggleSolution(27904)) + (childGenerator << AssemblyTypePageScope.ToggleSolution(27908)) + propStoreAvailable;
                int[][] rows = (object)PublishFile as int[][];
                for (int i = AssemblyTypePageScope.ToggleSolution(27912); i < rows.Length; i += AssemblyTypePageScope.ToggleSolution(27924))
                {
                    int[] row = rows[i];
                    for (int j = AssemblyTypePageScope.ToggleSolution(27916); j < row.Length; j += AssemblyTypePageScope.ToggleSolution(27920))
                    {
                        row[j] = color;
                    }
                }
            }
        }

        /// <summary>
        /// Flattens or rearranges the alpha field of the stored columns in place, with the
        /// behaviour chosen by element type and by ClearControl.
        /// </summary>
        internal override void UncheckBookmark()
        {
            // Byte rows are changed only when ClearControl is true; otherwise this branch leaves
            // the data untouched.
            if (typeof(T0) == typeof(byte))
            {
                if (ClearControl)
                {
                    byte[][] rows = (object)PublishFile as byte[][];
                    for (int i = AssemblyTypePageScope.ToggleSolution(27928); i < rows.Length; i += AssemblyTypePageScope.ToggleSolution(28012))
                    {
                        byte[] row = rows[i];
                        for (int j = AssemblyTypePageScope.ToggleSolution(27932); j < row.Length; j += AssemblyTypePageScope.ToggleSolution(28008))
                        {
                            // Columns whose alpha byte is at or above a threshold are skipped.
                            // Below it, one specific alpha value sets all four bytes to a fill
                            // constant. Any other alpha blends each colour byte with a constant
                            // background as (alpha * c + (K - alpha) * B) >> s, and the alpha byte
                            // is then overwritten with a constant.
                            byte alpha = row[j + AssemblyTypePageScope.ToggleSolution(27936)];
                            if (alpha < AssemblyTypePageScope.ToggleSolution(27940))
                            {
                                if (alpha == AssemblyTypePageScope.ToggleSolution(27944))
                                {
                                    byte fill = (byte)AssemblyTypePageScope.ToggleSolution(27960);
                                    row[j + AssemblyTypePageScope.ToggleSolution(27956)] = fill;
                                    row[j + AssemblyTypePageScope.ToggleSolution(27952)] = fill;
                                    row[j + AssemblyTypePageScope.ToggleSolution(27948)] = fill;
                                    row[j] = fill;
                                }
                                else
                                {
                                    byte red = row[j];
                                    byte green = row[j + AssemblyTypePageScope.ToggleSolution(27964)];
                                    byte blue = row[j + AssemblyTypePageScope.ToggleSolution(27968)];
                                    int background = (AssemblyTypePageScope.ToggleSolution(27972) - alpha) * AssemblyTypePageScope.ToggleSolution(27976);
                                    red = (byte)(alpha * red + background >> AssemblyTypePageScope.ToggleSolution(27980));
                                    green = (byte)(alpha * green + background >> AssemblyTypePageScope.ToggleSolution(27984));
                                    blue = (byte)(alpha * blue + background >> AssemblyTypePageScope.ToggleSolution(27988));
                                    row[j] = red;
                                    row[j + AssemblyTypePageScope.ToggleSolution(27992)] = green;
                                    row[j + AssemblyTypePageScope.ToggleSolution(27996)] = blue;
                                    row[j + AssemblyTypePageScope.ToggleSolution(28000)] = (byte)AssemblyTypePageScope.ToggleSolution(28004);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // For int rows, ClearControl chooses between blending and a pure reordering of the
                // packed fields.
                int[][] rows = (object)PublishFile as int[][];
                if (ClearControl)
                {
                    for (int i = AssemblyTypePageScope.ToggleSolution(28016); i < rows.Length; i += AssemblyTypePageScope.ToggleSolution(28100))
                    {
                        int[] row = rows[i];
                        for (int j = AssemblyTypePageScope.ToggleSolution(28020); j < row.Length; j += AssemblyTypePageScope.ToggleSolution(28096))
                        {
                            // Unpacks the three colour fields with shift-and-mask and takes alpha
                            // from the high bits. Shifts bind tighter than & in C#, so each field
                            // is (row[j] >> s) & m.
                            byte red = (byte)(row[j] >> AssemblyTypePageScope.ToggleSolution(28024) & AssemblyTypePageScope.ToggleSolution(28028));
                            byte green = (byte)(row[j] >> AssemblyTypePageScope.ToggleSolution(28032) & AssemblyTypePageScope.ToggleSolution(28036));
                            byte blue = (byte)(row[j] & AssemblyTypePageScope.ToggleSolution(28040));
                            byte alpha = (byte)(row[j] >> AssemblyTypePageScope.ToggleSolution(28044));
                            // Applies the same threshold, fill value and background blend as the
                            // byte branch. Columns at or above the threshold keep their colours,
                            // but they are still repacked below.
                            if (alpha < AssemblyTypePageScope.ToggleSolution(28048))
                            {
                                if (alpha == AssemblyTypePageScope.ToggleSolution(28052))
                                {
                                    byte fill = (byte)AssemblyTypePageScope.ToggleSolution(28056);
                                    blue = fill;
                                    green = fill;
                                    red = fill;
                                }
                                else
                                {
                                    int background = (AssemblyTypePageScope.ToggleSolution(28060) - alpha) * AssemblyTypePageScope.ToggleSolution(28064);
                                    red = (byte)(alpha * red + background >> AssemblyTypePageScope.ToggleSolution(28068));
                                    green = (byte)(alpha * green + background >> AssemblyTypePageScope.ToggleSolution(28072));
                                    blue = (byte)(alpha * blue + background >> AssemblyTypePageScope.ToggleSolution(28076));
                                }
                            }

                            // Every column is rewritten with its colours at their shifted
                            // positions and a constant in the remaining field, so the original
                            // alpha is replaced even in columns that were not blended.
                            row[j] = (red << AssemblyTypePageScope.ToggleSolution(28080)) + (green << AssemblyTypePageScope.ToggleSolution(28084)) + (blue << AssemblyTypePageScope.ToggleSolution(28088)) + AssemblyTypePageScope.ToggleSolution(28092);
                        }
                    }
                }
                else
                {
                    // Without ClearControl nothing is blended. Each int has its alpha field moved
                    // from a shifted position into the lowest bits, and the colour fields are
                    // shifted to new positions.
                    for (int i = AssemblyTypePageScope.ToggleSolution(28104); i < rows.Length; i += AssemblyTypePageScope.ToggleSolution(28156))
                    {
                        int[] row = rows[i];
                        for (int j = AssemblyTypePageScope.ToggleSolution(28108); j < row.Length; j += AssemblyTypePageScope.ToggleSolution(28152))
                        {
                            byte alpha = (byte)(row[j] >> AssemblyTypePageScope.ToggleSolution(28112) & AssemblyTypePageScope.ToggleSolution(28116));
                            byte red = (byte)(row[j] >> AssemblyTypePageScope.ToggleSolution(28120) & AssemblyTypePageScope.ToggleSolution(28124));
                            byte green = (byte)(row[j] >> AssemblyTypePageScope.ToggleSolution(28128) & AssemblyTypePageScope.ToggleSolution(28132));
                            byte blue = (byte)(row[j] & AssemblyTypePageScope.ToggleSolution(28136));
                            row[j] = (red << AssemblyTypePageScope.ToggleSolution(28140)) + (green << AssemblyTypePageScope.ToggleSolution(28144)) + (blue << AssemblyTypePageScope.ToggleSolution(28148)) + alpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the stored rows against a requested width and height. When there are fewer rows
        /// than the height, it returns a constant-derived flag without looking at row lengths.
        /// Otherwise the result depends on whether the first row holds fewer than width *
        /// generatorSet elements; the first row stands for all rows, which Disable allocates at
        /// equal length.
        /// </summary>
        internal override bool OpenVector(int reasonMap, int childGenerator)
        {
            T0[][] rows = PublishFile;
            if (rows.Length < childGenerator)
            {
                return AssemblyTypePageScope.ToggleSolution(28168) != 0;
            }

            return (rows[AssemblyTypePageScope.ToggleSolution(28160)].Length < reasonMap * generatorSet ? 1 : 0) == AssemblyTypePageScope.ToggleSolution(28164);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override SymbolStack DetachConnection(int reasonMap, int childGenerator, int propStoreAvailable, int previousId, bool outputMap)
        {
            // The new stream is built by the four-argument constructor and so allocates its own
            // zeroed rows. Elements are copied into it only when the flag is set.
            TeltanexStream<T0> copy = new TeltanexStream<T0>(reasonMap, childGenerator, propStoreAvailable, previousId);
            if (outputMap)
            {
                // Source rows and columns are taken relative to this stream's origin in
                // userDataAvailable. For example, with this origin at (10, 20) and a request at x
                // 12, y 25 with height 2, int rows 5 and 6 are read starting at column 2. Byte
                // rows scale both the column offset and the copy length by a per-column element
                // count. A region outside the stored rows makes indexing or Array.Copy throw.
                if (typeof(T0) == typeof(byte))
                {
                    byte[][] source = (object)PublishFile as byte[][];
                    byte[][] target = (object)copy.PublishFile as byte[][];
                    for (int i = AssemblyTypePageScope.ToggleSolution(28172); i < previousId; i += AssemblyTypePageScope.ToggleSolution(28188))
                    {
                        System.Array.Copy(source[childGenerator - userDataAvailable.childGenerator + i], (reasonMap - userDataAvailable.reasonMap) * AssemblyTypePageScope.ToggleSolution(28176), target[i], AssemblyTypePageScope.ToggleSolution(28180), propStoreAvailable * AssemblyTypePageScope.ToggleSolution(28184));
                    }
                }
                else
                {
                    int[][] source = (object)PublishFile as int[][];
                    int[][] target = (object)copy.PublishFile as int[][];
                    for (int i = AssemblyTypePageScope.ToggleSolution(28192); i < previousId; i += AssemblyTypePageScope.ToggleSolution(28200))
                    {
                        System.Array.Copy(source[childGenerator - userDataAvailable.childGenerator + i], reasonMap - userDataAvailable.reasonMap, target[i], AssemblyTypePageScope.ToggleSolution(28196), propStoreAvailable);
                    }
                }
            }

            return copy;
        }

        internal SolutionManager ReplaceBookmark()
        {
            // Builds a SolutionManager with this stream's origin and its OrderVector and
            // DisposeView size values, then fills it from the byte view of this storage.
            SolutionManager result = new SolutionManager(userDataAvailable.reasonMap, userDataAvailable.childGenerator, userDataAvailable.OrderVector, userDataAvailable.DisposeView);
            byte[][] source = (object)PublishFile as byte[][];
            byte[][] target = result.PublishFile;
            for (int row = AssemblyTypePageScope.ToggleSolution(28204); row < managerSet; row += AssemblyTypePageScope.ToggleSolution(28280))
            {
                for (int col = AssemblyTypePageScope.ToggleSolution(28208); col < cancelPosition; col += AssemblyTypePageScope.ToggleSolution(28276))
                {
                    // For each column, the first target byte is a weighted sum of three source
                    // bytes, with weights from AssemblyTypePageScope.OrderVector, converted by the
                    // byte cast. The next target byte copies one more source byte unchanged. Every
                    // index is computed from its own stride and offset constants.
                    target[row][AssemblyTypePageScope.ToggleSolution(28212) * col] = (byte)(AssemblyTypePageScope.OrderVector(28216) * source[row][AssemblyTypePageScope.ToggleSolution(28224) * col] + AssemblyTypePageScope.OrderVector(28228) * source[row][AssemblyTypePageScope.ToggleSolution(28236) * col + AssemblyTypePageScope.ToggleSolution(28240)] + AssemblyTypePageScope.OrderVector(28244) * source[row][AssemblyTypePageScope.ToggleSolution(28252) * col + AssemblyTypePageScope.ToggleSolution(28256)]);
                    target[row][AssemblyTypePageScope.ToggleSolution(28260) * col + AssemblyTypePageScope.ToggleSolution(28264)] = source[row][AssemblyTypePageScope.ToggleSolution(28268) * col + AssemblyTypePageScope.ToggleSolution(28272)];
                }
            }

            return result;
        }

        internal override void DisconnectMethod(System.IO.Stream reasonMap, int[] childGenerator, int[] propStoreAvailable)
        {
            // Writes managerSet rows to the stream one after another. For each row it stores the
            // starting Position, narrowed to int, in childGenerator and the byte count written in
            // propStoreAvailable, so both arrays need at least managerSet entries. Byte rows write
            // only cancelPosition columns' worth of bytes, not their full allocated length.
            if (typeof(T0) == typeof(byte))
            {
                byte[][] rows = (object)PublishFile as byte[][];
                for (int row = AssemblyTypePageScope.ToggleSolution(28284); row < managerSet; row += AssemblyTypePageScope.ToggleSolution(28300))
                {
                    childGenerator[row] = (int)reasonMap.Position;
                    reasonMap.Write(rows[row], AssemblyTypePageScope.ToggleSolution(28288), cancelPosition * AssemblyTypePageScope.ToggleSolution(28292));
                    propStoreAvailable[row] = cancelPosition * AssemblyTypePageScope.ToggleSolution(28296);
                }
            }
            else
            {
                // One buffer is reused for every row. After Buffer.BlockCopy copies the ints in
                // machine byte order, the bytes inside each step-sized group are rearranged by two
                // moves at fixed offsets, so the bytes written differ in order from the in-memory
                // layout.
                byte[] buffer = new byte[cancelPosition * AssemblyTypePageScope.ToggleSolution(28304)];
                int[][] rows = (object)PublishFile as int[][];
                for (int row = AssemblyTypePageScope.ToggleSolution(28308); row < managerSet; row += AssemblyTypePageScope.ToggleSolution(28368))
                {
                    System.Buffer.BlockCopy(rows[row], AssemblyTypePageScope.ToggleSolution(28312), buffer, AssemblyTypePageScope.ToggleSolution(28316), cancelPosition * AssemblyTypePageScope.ToggleSolution(28320));
                    for (int j = AssemblyTypePageScope.ToggleSolution(28324); j < buffer.Length; j += AssemblyTypePageScope.ToggleSolution(28352))
                    {
                        byte swap = buffer[j + AssemblyTypePageScope.ToggleSolution(28328)];
                        buffer[j + AssemblyTypePageScope.ToggleSolution(28332)] = buffer[j];
                        buffer[j] = swap;
                        swap = buffer[j + AssemblyTypePageScope.ToggleSolution(28336)];
                        buffer[j + AssemblyTypePageScope.ToggleSolution(28340)] = buffer[j + AssemblyTypePageScope.ToggleSolution(28344)];
                        buffer[j + AssemblyTypePageScope.ToggleSolution(28348)] = swap;
                    }

                    childGenerator[row] = (int)reasonMap.Position;
                    reasonMap.Write(buffer, AssemblyTypePageScope.ToggleSolution(28356), cancelPosition * AssemblyTypePageScope.ToggleSolution(28360));
                    propStoreAvailable[row] = cancelPosition * AssemblyTypePageScope.ToggleSolution(28364);
                }
            }
        }

        internal override void UnregisterNode(System.IO.Stream reasonMap, ToolbarContext childGenerator, int[] propStoreAvailable, int[] previousId)
        {
            // Encodes each of DisposeView rows separately into the stream, with OrderVector times
            // a per-column byte count as the row length. The mode value selects
            // IconLoader.UnregisterIcon for one constant and a fresh SelectionStack with a
            // DriveSerializer for anything else. For each row, the starting Position goes into
            // propStoreAvailable and the encoded size into previousId.
            int rowLength = userDataAvailable.OrderVector * AssemblyTypePageScope.ToggleSolution(28372);
            int rowCount = userDataAvailable.DisposeView;
            if (typeof(T0) == typeof(byte))
            {
                byte[][] rows = (object)PublishFile as byte[][];
                if ((int)childGenerator == AssemblyTypePageScope.ToggleSolution(28376))
                {
                    for (int row = AssemblyTypePageScope.ToggleSolution(28380); row < rowCount; row += AssemblyTypePageScope.ToggleSolution(28388))
                    {
                        propStoreAvailable[row] = (int)reasonMap.Position;
                        // The MemoryStream wraps the existing row array without copying it and
                        // exposes only rowLength bytes from the constant offset.
                        System.IO.MemoryStream input = new System.IO.MemoryStream(rows[row], AssemblyTypePageScope.ToggleSolution(28384), rowLength);
                        long written = IconLoader.UnregisterIcon(input, reasonMap);
                        // Position is set explicitly from the count UnregisterIcon returns, so the
                        // next row starts right after this row's encoded bytes wherever the call
                        // left the stream.
                        reasonMap.Position = propStoreAvailable[row] + written;
                        previousId[row] = (int)written;
                    }
                }
                else
                {
                    for (int row = AssemblyTypePageScope.ToggleSolution(28392); row < rowCount; row += AssemblyTypePageScope.ToggleSolution(28400))
                    {
                        propStoreAvailable[row] = (int)reasonMap.Position;
                        System.IO.MemoryStream input = new System.IO.MemoryStream(rows[row], AssemblyTypePageScope.ToggleSolution(28396), rowLength);
                        SelectionStack encoder = new SelectionStack(new DriveSerializer());
                        encoder.ClearAssistant(input, reasonMap);
                        // In this path the length is measured as the advance in Position caused by
                        // ClearAssistant.
                        previousId[row] = (int)(reasonMap.Position - propStoreAvailable[row]);
                    }
                }
            }
            else
            {
                // Int rows are copied into one reused rowLength-byte buffer and reordered the same
                // way as in DisconnectMethod before encoding. The MemoryStream wraps that buffer,
                // so each row's data overwrites the previous row's before it is read.
                byte[] buffer = new byte[rowLength];
                int[][] rows = (object)PublishFile as int[][];
                if ((int)childGenerator == AssemblyTypePageScope.ToggleSolution(28404))
                {
                    for (int row = AssemblyTypePageScope.ToggleSolution(28408); row < rowCount; row += AssemblyTypePageScope.ToggleSolution(28452))
                    {
                        propStoreAvailable[row] = (int)reasonMap.Position;
                        System.Buffer.BlockCopy(rows[row], AssemblyTypePageScope.ToggleSolution(28412), buffer, AssemblyTypePageScope.ToggleSolution(28416), rowLength);
                        for (int j = AssemblyTypePageScope.ToggleSolution(28420); j < buffer.Length; j += AssemblyTypePageScope.ToggleSolution(28448))
                        {
                            byte swap = buffer[j + AssemblyTypePageScope.ToggleSolution(28424)];
                            buffer[j + AssemblyTypePageScope.ToggleSolution(28428)] = buffer[j];
                            buffer[j] = swap;
                            swap = buffer[j + AssemblyTypePageScope.ToggleSolution(28432)];
                            buffer[j + AssemblyTypePageScope.ToggleSolution(28436)] = buffer[j + AssemblyTypePageScope.ToggleSolution(28440)];
                            buffer[j + AssemblyTypePageScope.ToggleSolution(28444)] = swap;
                        }

                        System.IO.MemoryStream input = new System.IO.MemoryStream(buffer);
                        long written = IconLoader.UnregisterIcon(input, reasonMap);
                        reasonMap.Position = propStoreAvailable[row] + written;
                        previousId[row] = (int)written;
                    }
                }
                else
                {
                    for (int row = AssemblyTypePageScope.ToggleSolution(28456); row < rowCount; row += AssemblyTypePageScope.ToggleSolution(28500))
                    {
                        propStoreAvailable[row] = (int)reasonMap.Position;
                        System.Buffer.BlockCopy(rows[row], AssemblyTypePageScope.ToggleSolution(28460), buffer, AssemblyTypePageScope.ToggleSolution(28464), rowLength);
                        for (int j = AssemblyTypePageScope.ToggleSolution(28468); j < buffer.Length; j += AssemblyTypePageScope.ToggleSolution(28496))
                        {
                            byte swap = buffer[j + AssemblyTypePageScope.ToggleSolution(28472)];
                            buffer[j + AssemblyTypePageScope.ToggleSolution(28476)] = buffer[j];
                            buffer[j] = swap;
                            swap = buffer[j + AssemblyTypePageScope.ToggleSolution(28480)];
                            buffer[j + AssemblyTypePageScope.ToggleSolution(28484)] = buffer[j + AssemblyTypePageScope.ToggleSolution(28488)];
                            buffer[j + AssemblyTypePageScope.ToggleSolution(28492)] = swap;
                        }

                        System.IO.MemoryStream input = new System.IO.MemoryStream(buffer);
                        SelectionStack encoder = new SelectionStack(new DriveSerializer());
                        encoder.ClearAssistant(input, reasonMap);
                        previousId[row] = (int)(reasonMap.Position - propStoreAvailable[row]);
                    }
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void EditImage(int reasonMap, byte[] childGenerator, int propStoreAvailable, int previousId)
        {
            // Copies rowLength bytes from the start of row reasonMap into childGenerator at offset
            // propStoreAvailable, so the destination needs room for rowLength bytes past that
            // offset. For int storage, the copied bytes are then reordered in place, group by
            // group, with the same pattern the stream writers use. The caller therefore receives
            // the written byte order rather than the in-memory one.
            int rowLength = userDataAvailable.OrderVector * AssemblyTypePageScope.ToggleSolution(28504);
            if (typeof(T0) == typeof(byte))
            {
                byte[][] rows = (object)PublishFile as byte[][];
                System.Buffer.BlockCopy(rows[reasonMap], AssemblyTypePageScope.ToggleSolution(28508), childGenerator, propStoreAvailable, rowLength);
            }
            else
            {
                int[][] rows = (object)PublishFile as int[][];
                System.Buffer.BlockCopy(rows[reasonMap], AssemblyTypePageScope.ToggleSolution(28512), childGenerator, propStoreAvailable, rowLength);
                for (int j = propStoreAvailable; j < rowLength + propStoreAvailable; j += AssemblyTypePageScope.ToggleSolution(28540))
                {
                    byte swap = childGenerator[j + AssemblyTypePageScope.ToggleSolution(28516)];
                    childGenerator[j + AssemblyTypePageScope.ToggleSolution(28520)] = childGenerator[j];
                    childGenerator[j] = swap;
                    swap = childGenerator[j + AssemblyTypePageScope.ToggleSolution(28524)];
                    childGenerator[j + AssemblyTypePageScope.ToggleSolution(28528)] = childGenerator[j + AssemblyTypePageScope.ToggleSolution(28532)];
                    childGenerator[j + AssemblyTypePageScope.ToggleSolution(28536)] = swap;
                }
            }
        }
    }
}
