/*
 * Two classes keep pixel data as jagged row arrays in RemoveToolbar, inherited from ComponentInfo.
 * ToolbarContext holds either byte rows, with several bytes per pixel, or int rows, with one
 * packed value per pixel, and picks its branch on typeof(firstContainer). ControlManager holds
 * byte rows only. Both can fill every pixel, reorder or flatten channels in place, copy a
 * sub-rectangle into a new object, and write rows to a Stream while recording each row's start
 * position and length in caller-supplied arrays. ControlManager can also pass each row through one
 * of two encoders before it reaches the stream.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// The byte and non-byte branches expect firstContainer to be byte or int, because each
    /// non-byte branch casts RemoveToolbar with "as int[][]" and then reads rows.Length.
    /// </summary>
    public class ToolbarContext<firstContainer> : ComponentInfo<firstContainer>
        where firstContainer : struct
    {
        /// <summary>
        /// Forwards to the four-int constructor with two fixed leading values, so the caller
        /// supplies only the last two.
        /// </summary>
        public ToolbarContext(int a, int activeAddress) : this(PaneScopeAspectDesigner.HideSolution(38448), PaneScopeAspectDesigner.HideSolution(38452), a, activeAddress) { }
        /// <summary>
        /// Every dimension comes from fixed values, so all objects built this way start with the
        /// same shape.
        /// </summary>
        public ToolbarContext() : this(PaneScopeAspectDesigner.HideSolution(38456), PaneScopeAspectDesigner.HideSolution(38460), PaneScopeAspectDesigner.HideSolution(38464), PaneScopeAspectDesigner.HideSolution(38468)) { }
        /// <summary>
        /// Passing null as the row array makes the main constructor call DisposeActivator, which is
        /// where the rows get set up for these dimensions.
        /// </summary>
        internal ToolbarContext(int a, int activeAddress, int userDataDisposed, int currentNode) : this(null, a, activeAddress, userDataDisposed, currentNode) { }
        /// <summary>
        /// addressMap and outputLength are set per element type before anything else, because
        /// EditStub later multiplies by outputLength. A null row array triggers DisposeActivator
        /// with the four dimension values. The virtual call runs this class's override from inside
        /// the constructor, before any field initialisers of derived types.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ToolbarContext(firstContainer[][] a, int activeAddress, int userDataDisposed, int currentNode, int addressSet) : base(a, activeAddress, userDataDisposed, currentNode, addressSet)
        {
            // The byte branch and the int branch each get their own addressMap and outputLength
            // values, so the two layouts report different per-pixel sizes.
            if (typeof(firstContainer) == typeof(byte))
            {
                addressMap = (DirectoryList)PaneScopeAspectDesigner.HideSolution(38472);
                outputLength = PaneScopeAspectDesigner.HideSolution(38476);
            }
            else
            {
                addressMap = (DirectoryList)PaneScopeAspectDesigner.HideSolution(38480);
                outputLength = PaneScopeAspectDesigner.HideSolution(38484);
            }
            // A non-null array is handed straight to the base class, so no rows are allocated here
            // in that case.
            if (a == null)
            {
                DisposeActivator(activeAddress, userDataDisposed, currentNode, addressSet);
            }
            // handler becomes true exactly when the fixed value is nonzero.
            handler = PaneScopeAspectDesigner.HideSolution(38488) != 0;
            previousContainer = PaneScopeAspectDesigner.HideSolution(38492);
        }
        /// <summary>
        /// Forwards its four dimension values to the base class unchanged. The constructor calls it
        /// when it gets no row array.
        /// </summary>
        internal override void DisposeActivator(int a, int activeAddress, int userDataDisposed, int currentNode)
        {
            base.DisposeActivator(a, activeAddress, userDataDisposed, currentNode);
        }
        /// <summary>
        /// Sets every pixel in every row to the same four channel values. In the byte branch the
        /// values go to separate slots of each pixel group. In the int branch they are packed into
        /// one value that is written to every element.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void CheckTeltanex(byte a, byte activeAddress, byte userDataDisposed, byte currentNode)
        {
            if (typeof(firstContainer) == typeof(byte))
            {
                // The cast cannot fail here, because firstContainer is byte and RemoveToolbar is
                // therefore byte[][].
                byte[][] rows = RemoveToolbar as byte[][];
                for (int rowIndex = PaneScopeAspectDesigner.HideSolution(37940); rowIndex < rows.Length; rowIndex += PaneScopeAspectDesigner.HideSolution(37964))
                {
                    byte[] row = rows[rowIndex];
                    for (int offset = PaneScopeAspectDesigner.HideSolution(37944); offset < row.Length; offset += PaneScopeAspectDesigner.HideSolution(37960))
                    {
                        // The fill writes each of the four channel arguments to its own slot in
                        // the byte branch.
                        row[offset] = a;
                        row[offset + PaneScopeAspectDesigner.HideSolution(37948)] = activeAddress;
                        row[offset + PaneScopeAspectDesigner.HideSolution(37952)] = userDataDisposed;
                        row[offset + PaneScopeAspectDesigner.HideSolution(37956)] = currentNode;
                    }
                }
            }
            else
            {
                // The packed colour is built once, outside the loops. Each argument is shifted
                // into its own position and the results are added, and userDataDisposed goes into
                // the lowest bits without a shift.
                int color = (currentNode << PaneScopeAspectDesigner.HideSolution(37968)) + (a << PaneScopeAspectDesigner.HideSolution(37972)) + (activeAddress << PaneScopeAspectDesigner.HideSolution(37976)) + userDataDisposed;
                int[][] rows = RemoveToolbar as int[][];
                for (int rowIndex = PaneScopeAspectDesigner.HideSolution(37980); rowIndex < rows.Length; rowIndex += PaneScopeAspectDesigner.HideSolution(37992))
                {
                    int[] row = rows[rowIndex];
                    for (int offset = PaneScopeAspectDesigner.HideSolution(37984); offset < row.Length; offset += PaneScopeAspectDesigner.HideSolution(37988))
                    {
                        row[offset] = color;
                    }
                }
            }
        }
        /// <summary>
        /// Rewrites the channel layout of every pixel in place. When CleanPage is set, pixels are
        /// also flattened by their alpha. Otherwise only the byte order within each pixel changes.
        /// </summary>
        internal override void PublishServer()
        {
            if (typeof(firstContainer) == typeof(byte))
            {
                byte[][] rows = RemoveToolbar as byte[][];
                byte swap;
                // In the CleanPage path each pixel is handled by its alpha byte in one of three
                // ways: a fixed fill, a blend, or just the plain byte reorder.
                if (CleanPage)
                {
                    for (int rowIndex = PaneScopeAspectDesigner.HideSolution(37996); rowIndex < rows.Length; rowIndex += PaneScopeAspectDesigner.HideSolution(38088))
                    {
                        byte[] row = rows[rowIndex];
                        for (int offset = PaneScopeAspectDesigner.HideSolution(38000); offset < row.Length; offset += PaneScopeAspectDesigner.HideSolution(38084))
                        {
                            byte alpha = row[offset + PaneScopeAspectDesigner.HideSolution(38004)];
                            // Alpha below the threshold needs flattening. Alpha at or above it
                            // falls through to the plain reorder in the else branch.
                            if (alpha < PaneScopeAspectDesigner.HideSolution(38008))
                            {
                                // At the special alpha value the colour is discarded, and every
                                // slot of the pixel, the alpha slot included, gets the same fixed
                                // byte.
                                if (alpha == PaneScopeAspectDesigner.HideSolution(38012))
                                {
                                    byte fill = (byte)PaneScopeAspectDesigner.HideSolution(38028);
                                    row[offset + PaneScopeAspectDesigner.HideSolution(38024)] = fill;
                                    row[offset + PaneScopeAspectDesigner.HideSolution(38020)] = fill;
                                    row[offset + PaneScopeAspectDesigner.HideSolution(38016)] = fill;
                                    row[offset] = fill;
                                }
                                else
                                {
                                    byte first = row[offset];
                                    byte second = row[offset + PaneScopeAspectDesigner.HideSolution(38032)];
                                    byte third = row[offset + PaneScopeAspectDesigner.HideSolution(38036)];
                                    // The blend term is the complement of alpha scaled by a fixed
                                    // factor. Each channel becomes alpha times its value plus that
                                    // term, shifted right, which mixes the channel with a fixed
                                    // background in proportion to alpha.
                                    int blend = (PaneScopeAspectDesigner.HideSolution(38040) - alpha) * PaneScopeAspectDesigner.HideSolution(38044);
                                    first = (byte)(alpha * first + blend >> PaneScopeAspectDesigner.HideSolution(38048));
                                    second = (byte)(alpha * second + blend >> PaneScopeAspectDesigner.HideSolution(38052));
                                    third = (byte)(alpha * third + blend >> PaneScopeAspectDesigner.HideSolution(38056));
                                    // The blended channels are written back in reverse order, and
                                    // the alpha slot is set to a fixed value. A flattened pixel
                                    // therefore ends up with both reordered channels and a
                                    // constant alpha.
                                    row[offset] = third;
                                    row[offset + PaneScopeAspectDesigner.HideSolution(38060)] = second;
                                    row[offset + PaneScopeAspectDesigner.HideSolution(38064)] = first;
                                    row[offset + PaneScopeAspectDesigner.HideSolution(38068)] = (byte)PaneScopeAspectDesigner.HideSolution(38072);
                                }
                            }
                            else
                            {
                                // Uses swap as a temporary so that the byte at offset and the byte
                                // further along the pixel trade places without losing either
                                // value.
                                swap = row[offset + PaneScopeAspectDesigner.HideSolution(38076)];
                                row[offset + PaneScopeAspectDesigner.HideSolution(38080)] = row[offset];
                                row[offset] = swap;
                            }
                        }
                    }
                }
                else
                {
                    // Without CleanPage only the byte reorder runs, so alpha values are left as
                    // they were.
                    for (int rowIndex = PaneScopeAspectDesigner.HideSolution(38092); rowIndex < rows.Length; rowIndex += PaneScopeAspectDesigner.HideSolution(38112))
                    {
                        byte[] row = rows[rowIndex];
                        for (int offset = PaneScopeAspectDesigner.HideSolution(38096); offset < row.Length; offset += PaneScopeAspectDesigner.HideSolution(38108))
                        {
                            swap = row[offset + PaneScopeAspectDesigner.HideSolution(38100)];
                            row[offset + PaneScopeAspectDesigner.HideSolution(38104)] = row[offset];
                            row[offset] = swap;
                        }
                    }
                }
            }
            else
            {
                // In the int layout each channel is unpacked from one element by shifting and
                // masking, changed if needed, and packed back into that element.
                int[][] rows = RemoveToolbar as int[][];
                byte red, green, blue, alpha;
                if (CleanPage)
                {
                    for (int rowIndex = PaneScopeAspectDesigner.HideSolution(38116); rowIndex < rows.Length; rowIndex += PaneScopeAspectDesigner.HideSolution(38200))
                    {
                        int[] row = rows[rowIndex];
                        for (int offset = PaneScopeAspectDesigner.HideSolution(38120); offset < row.Length; offset += PaneScopeAspectDesigner.HideSolution(38196))
                        {
                            // Red and green use shift-and-mask. Blue needs only a mask, and alpha
                            // needs only a shift, because they sit at the two ends of the value.
                            red = (byte)(row[offset] >> PaneScopeAspectDesigner.HideSolution(38124) & PaneScopeAspectDesigner.HideSolution(38128));
                            green = (byte)(row[offset] >> PaneScopeAspectDesigner.HideSolution(38132) & PaneScopeAspectDesigner.HideSolution(38136));
                            blue = (byte)(row[offset] & PaneScopeAspectDesigner.HideSolution(38140));
                            alpha = (byte)(row[offset] >> PaneScopeAspectDesigner.HideSolution(38144));
                            // Pixels whose alpha is at or above the threshold skip both changes
                            // but are still repacked below, in the new channel order and with a
                            // constant alpha.
                            if (alpha < PaneScopeAspectDesigner.HideSolution(38148))
                            {
                                if (alpha == PaneScopeAspectDesigner.HideSolution(38152))
                                {
                                    int fill = PaneScopeAspectDesigner.HideSolution(38156);
                                    blue = (byte)fill;
                                    green = (byte)fill;
                                    red = (byte)fill;
                                }
                                else
                                {
                                    int blend = (PaneScopeAspectDesigner.HideSolution(38160) - alpha) * PaneScopeAspectDesigner.HideSolution(38164);
                                    red = (byte)(alpha * red + blend >> PaneScopeAspectDesigner.HideSolution(38168));
                                    green = (byte)(alpha * green + blend >> PaneScopeAspectDesigner.HideSolution(38172));
                                    blue = (byte)(alpha * blue + blend >> PaneScopeAspectDesigner.HideSolution(38176));
                                }
                            }
                            // The channels are repacked with addition rather than OR. The fixed
                            // last term takes the place of the original alpha for every pixel this
                            // loop visits.
                            row[offset] = (blue << PaneScopeAspectDesigner.HideSolution(38180)) + (green << PaneScopeAspectDesigner.HideSolution(38184)) + (red << PaneScopeAspectDesigner.HideSolution(38188)) + PaneScopeAspectDesigner.HideSolution(38192);
                        }
                    }
                }
                else
                {
                    // Without CleanPage each value is unpacked and repacked in a different channel
                    // order, and the original alpha is carried into the lowest bits.
                    for (int rowIndex = PaneScopeAspectDesigner.HideSolution(38204); rowIndex < rows.Length; rowIndex += PaneScopeAspectDesigner.HideSolution(38256))
                    {
                        int[] row = rows[rowIndex];
                        for (int offset = PaneScopeAspectDesigner.HideSolution(38208); offset < row.Length; offset += PaneScopeAspectDesigner.HideSolution(38252))
                        {
                            // Alpha is read with a shift and a mask here, and after repacking it
                            // is placed at the bottom of the value.
                            alpha = (byte)(row[offset] >> PaneScopeAspectDesigner.HideSolution(38212) & PaneScopeAspectDesigner.HideSolution(38216));
                            red = (byte)(row[offset] >> PaneScopeAspectDesigner.HideSolution(38220) & PaneScopeAspectDesigner.HideSolution(38224));
                            green = (byte)(row[offset] >> PaneScopeAspectDesigner.HideSolution(38228) & PaneScopeAspectDesigner.HideSolution(38232));
                            blue = (byte)(row[offset] & PaneScopeAspectDesigner.HideSolution(38236));
                            row[offset] = (blue << PaneScopeAspectDesigner.HideSolution(38240)) + (green << PaneScopeAspectDesigner.HideSolution(38244)) + (red << PaneScopeAspectDesigner.HideSolution(38248)) + alpha;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The outer conditional binds loosely. When there are fewer rows than activeAddress, the
        /// result is whether a fixed value is nonzero. Otherwise one row's length is compared with
        /// a times outputLength, and the result is true when that flag equals a fixed value.
        /// </summary>
        internal override bool EditStub(int a, int activeAddress)
        {
            firstContainer[][] rows = RemoveToolbar;
            return (rows.Length < activeAddress ? PaneScopeAspectDesigner.HideSolution(38268) : (rows[PaneScopeAspectDesigner.HideSolution(38260)].Length < a * outputLength ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(38264) ? 1 : 0) != 0;
        }
        /// <summary>
        /// Returns a new object of this type built from the four dimension values. Only when
        /// addressSet is true is the region copied into it, from rows starting at activeAddress and
        /// columns starting at a, both taken relative to generatorCache. The copy spans currentNode
        /// rows of userDataDisposed pixels.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override ConfigFactory NavigateIcon(int a, int activeAddress, int userDataDisposed, int currentNode, bool addressSet)
        {
            // The new object allocates its own rows through the four-int constructor, so the copy
            // shares no arrays with this one.
            ToolbarContext<firstContainer> copy = new ToolbarContext<firstContainer>(a, activeAddress, userDataDisposed, currentNode);
            if (addressSet)
            {
                if (typeof(firstContainer) == typeof(byte))
                {
                    byte[][] sourceRows = RemoveToolbar as byte[][];
                    byte[][] targetRows = copy.RemoveToolbar as byte[][];
                    // Worked case: activeAddress 10, generatorCache.activeAddress 4 and a row
                    // index of 0 read source row 6. The source needs at least currentNode rows
                    // from there on.
                    for (int row = PaneScopeAspectDesigner.HideSolution(38272); row < currentNode; row += PaneScopeAspectDesigner.HideSolution(38288))
                    {
                        // Array.Copy counts elements. In byte rows both the start column and the
                        // count are scaled by a fixed factor, so they count pixels rather than
                        // bytes.
                        System.Array.Copy(sourceRows[activeAddress - generatorCache.activeAddress + row], (a - generatorCache.firstContainer) * PaneScopeAspectDesigner.HideSolution(38276), targetRows[row], PaneScopeAspectDesigner.HideSolution(38280), userDataDisposed * PaneScopeAspectDesigner.HideSolution(38284));
                    }
                }
                else
                {
                    int[][] sourceRows = RemoveToolbar as int[][];
                    int[][] targetRows = copy.RemoveToolbar as int[][];
                    for (int row = PaneScopeAspectDesigner.HideSolution(38292); row < currentNode; row += PaneScopeAspectDesigner.HideSolution(38300))
                    {
                        // Int rows hold one element per pixel, so the column offset and count are
                        // used unscaled. Array.Copy throws if the source row is too short.
                        System.Array.Copy(sourceRows[activeAddress - generatorCache.activeAddress + row], a - generatorCache.firstContainer, targetRows[row], PaneScopeAspectDesigner.HideSolution(38296), userDataDisposed);
                    }
                }
            }
            return copy;
        }
        /// <summary>
        /// Writes the first managerInstance rows to the stream. For each row it records the stream
        /// position in activeAddress and the byte count in userDataDisposed, so both arrays must
        /// have at least managerInstance entries.
        /// </summary>
        internal override void DisablePane(Stream a, int[] activeAddress, int[] userDataDisposed)
        {
            // The row byte length comes from timer times a fixed factor. The same buffer is reused
            // for every row.
            int length = timer * PaneScopeAspectDesigner.HideSolution(38304);
            byte[] buffer = new byte[length];
            byte swap;
            if (typeof(firstContainer) == typeof(byte))
            {
                byte[][] rows = RemoveToolbar as byte[][];
                for (int rowIndex = PaneScopeAspectDesigner.HideSolution(38308); rowIndex < managerInstance; rowIndex += PaneScopeAspectDesigner.HideSolution(38340))
                {
                    // Buffer.BlockCopy counts bytes for both element types, and the buffer is
                    // exactly length bytes long, so each copy overwrites the whole buffer. The
                    // reordering then changes the copy only, and RemoveToolbar is left as it was.
                    System.Buffer.BlockCopy(rows[rowIndex], PaneScopeAspectDesigner.HideSolution(38312), buffer, PaneScopeAspectDesigner.HideSolution(38316), length);
                    for (int offset = PaneScopeAspectDesigner.HideSolution(38320); offset < buffer.Length; offset += PaneScopeAspectDesigner.HideSolution(38332))
                    {
                        swap = buffer[offset + PaneScopeAspectDesigner.HideSolution(38324)];
                        buffer[offset + PaneScopeAspectDesigner.HideSolution(38328)] = buffer[offset];
                        buffer[offset] = swap;
                    }
                    // The position is cast to int, so the offset table holds int-sized positions.
                    activeAddress[rowIndex] = (int)a.Position;
                    a.Write(buffer, PaneScopeAspectDesigner.HideSolution(38336), length);
                    userDataDisposed[rowIndex] = length;
                }
            }
            else
            {
                int[][] rows = RemoveToolbar as int[][];
                for (int rowIndex = PaneScopeAspectDesigner.HideSolution(38344); rowIndex < managerInstance; rowIndex += PaneScopeAspectDesigner.HideSolution(38392))
                {
                    System.Buffer.BlockCopy(rows[rowIndex], PaneScopeAspectDesigner.HideSolution(38348), buffer, PaneScopeAspectDesigner.HideSolution(38352), length);
                    // For int rows the four bytes of each pixel are rotated: the first byte moves
                    // to a later slot and the bytes after it shift forward.
                    for (int offset = PaneScopeAspectDesigner.HideSolution(38356); offset < buffer.Length; offset += PaneScopeAspectDesigner.HideSolution(38384))
                    {
                        swap = buffer[offset];
                        buffer[offset] = buffer[offset + PaneScopeAspectDesigner.HideSolution(38360)];
                        buffer[offset + PaneScopeAspectDesigner.HideSolution(38364)] = buffer[offset + PaneScopeAspectDesigner.HideSolution(38368)];
                        buffer[offset + PaneScopeAspectDesigner.HideSolution(38372)] = buffer[offset + PaneScopeAspectDesigner.HideSolution(38376)];
                        buffer[offset + PaneScopeAspectDesigner.HideSolution(38380)] = swap;
                    }
                    activeAddress[rowIndex] = (int)a.Position;
                    a.Write(buffer, PaneScopeAspectDesigner.HideSolution(38388), length);
                    userDataDisposed[rowIndex] = length;
                }
            }
        }
        /// <summary>
        /// Copies row a into the caller's buffer starting at userDataDisposed, then reorders the
        /// bytes of that copied range. The buffer must hold userDataDisposed plus the row byte
        /// length.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void UpdateIcon(int a, byte[] activeAddress, int userDataDisposed, int currentNode)
        {
            // The byte count is generatorCache.Publish times a fixed factor. It is a byte count
            // for both element types, because Buffer.BlockCopy works in bytes.
            int length = generatorCache.Publish * PaneScopeAspectDesigner.HideSolution(38396);
            byte swap;
            if (typeof(firstContainer) == typeof(byte))
            {
                byte[][] rows = RemoveToolbar as byte[][];
                System.Buffer.BlockCopy(rows[a], PaneScopeAspectDesigner.HideSolution(38400), activeAddress, userDataDisposed, length);
                // The loop bounds are shifted by userDataDisposed, so only the bytes just copied
                // are reordered and the rest of the caller's buffer is left alone.
                for (int offset = userDataDisposed; offset < length + userDataDisposed; offset += PaneScopeAspectDesigner.HideSolution(38412))
                {
                    swap = activeAddress[offset + PaneScopeAspectDesigner.HideSolution(38404)];
                    activeAddress[offset + PaneScopeAspectDesigner.HideSolution(38408)] = activeAddress[offset];
                    activeAddress[offset] = swap;
                }
            }
            else
            {
                int[][] rows = RemoveToolbar as int[][];
                System.Buffer.BlockCopy(rows[a], PaneScopeAspectDesigner.HideSolution(38416), activeAddress, userDataDisposed, length);
                // Int rows get the same four-byte rotation per pixel as in DisablePane, applied in
                // place in the caller's buffer.
                for (int offset = userDataDisposed; offset < length + userDataDisposed; offset += PaneScopeAspectDesigner.HideSolution(38444))
                {
                    swap = activeAddress[offset];
                    activeAddress[offset] = activeAddress[offset + PaneScopeAspectDesigner.HideSolution(38420)];
                    activeAddress[offset + PaneScopeAspectDesigner.HideSolution(38424)] = activeAddress[offset + PaneScopeAspectDesigner.HideSolution(38428)];
                    activeAddress[offset + PaneScopeAspectDesigner.HideSolution(38432)] = activeAddress[offset + PaneScopeAspectDesigner.HideSolution(38436)];
                    activeAddress[offset + PaneScopeAspectDesigner.HideSolution(38440)] = swap;
                }
            }
        }
    }
    /// <summary>
    /// This is the byte-only counterpart of ToolbarContext. It also builds per-index OutlineStream
    /// objects and adds an OpenDeployment path that encodes each row before writing it.
    /// </summary>
    public class ControlManager : ComponentInfo<byte>
    {
        /// <summary>
        /// Forwards with two fixed leading values, as the matching ToolbarContext constructor does.
        /// </summary>
        public ControlManager(int firstContainer, int activeAddress) : this(PaneScopeAspectDesigner.HideSolution(38996), PaneScopeAspectDesigner.HideSolution(39000), firstContainer, activeAddress) { }
        public ControlManager() : this(PaneScopeAspectDesigner.HideSolution(39004), PaneScopeAspectDesigner.HideSolution(39008), PaneScopeAspectDesigner.HideSolution(39012), PaneScopeAspectDesigner.HideSolution(39016)) { }
        internal ControlManager(int firstContainer, int activeAddress, int userDataDisposed, int currentNode) : this(null, firstContainer, activeAddress, userDataDisposed, currentNode) { }
        /// <summary>
        /// There is no type check here, because the rows are always bytes, so addressMap and
        /// outputLength each take a single fixed value. A null row array makes the constructor call
        /// DisposeActivator to set the rows up.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ControlManager(byte[][] firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet) : base(firstContainer, activeAddress, userDataDisposed, currentNode, addressSet)
        {
            addressMap = (DirectoryList)PaneScopeAspectDesigner.HideSolution(39020);
            outputLength = PaneScopeAspectDesigner.HideSolution(39024);
            if (firstContainer == null)
            {
                DisposeActivator(activeAddress, userDataDisposed, currentNode, addressSet);
            }
            handler = PaneScopeAspectDesigner.HideSolution(39028) != 0;
            previousContainer = PaneScopeAspectDesigner.HideSolution(39032);
        }
        /// <summary>
        /// Replaces queryHeader with a new array of firstContainer OutlineStream objects, each
        /// bound to this instance. Zero gives an empty array, and a negative count throws
        /// OverflowException.
        /// </summary>
        internal override void GenerateResource(int firstContainer)
        {
            ControlManager instance = this;
            // The array is created as OutlineStream[] but typed as AspectSerializer[]. Because of
            // array covariance, storing any other AspectSerializer subtype into queryHeader later
            // throws ArrayTypeMismatchException.
            AspectSerializer[] streams = new OutlineStream[firstContainer];
            instance.queryHeader = streams;
            for (int index = PaneScopeAspectDesigner.HideSolution(38740); index < firstContainer; index += PaneScopeAspectDesigner.HideSolution(38744))
            {
                queryHeader[index] = new OutlineStream(this);
            }
        }
        /// <summary>
        /// Forwards its dimension values to the base class unchanged. The constructor reaches it
        /// when it gets no row array.
        /// </summary>
        internal override void DisposeActivator(int firstContainer, int activeAddress, int userDataDisposed, int currentNode)
        {
            base.DisposeActivator(firstContainer, activeAddress, userDataDisposed, currentNode);
        }
        /// <summary>
        /// Fills every pixel group in every row with three channel values. Any other slots in each
        /// group keep their previous contents.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void CheckTeltanex(byte firstContainer, byte activeAddress, byte userDataDisposed, byte currentNode)
        {
            byte[][] rows = RemoveToolbar;
            for (int rowIndex = PaneScopeAspectDesigner.HideSolution(38748); rowIndex < rows.Length; rowIndex += PaneScopeAspectDesigner.HideSolution(38768))
            {
                byte[] row = rows[rowIndex];
                for (int offset = PaneScopeAspectDesigner.HideSolution(38752); offset < row.Length; offset += PaneScopeAspectDesigner.HideSolution(38764))
                {
                    row[offset] = firstContainer;
                    row[offset + PaneScopeAspectDesigner.HideSolution(38756)] = activeAddress;
                    row[offset + PaneScopeAspectDesigner.HideSolution(38760)] = userDataDisposed;
                }
            }
        }
        /// <summary>
        /// Reorders the bytes within each pixel of every row in place. Unlike ToolbarContext it has
        /// no alpha-based flattening path.
        /// </summary>
        internal override void PublishServer()
        {
            byte[][] rows = RemoveToolbar;
            for (int rowIndex = PaneScopeAspectDesigner.HideSolution(38772); rowIndex < rows.Length; rowIndex += PaneScopeAspectDesigner.HideSolution(38792))
            {
                byte[] row = rows[rowIndex];
                for (int offset = PaneScopeAspectDesigner.HideSolution(38776); offset < row.Length; offset += PaneScopeAspectDesigner.HideSolution(38788))
                {
                    byte swap = row[offset + PaneScopeAspectDesigner.HideSolution(38780)];
                    row[offset + PaneScopeAspectDesigner.HideSolution(38784)] = row[offset];
                    row[offset] = swap;
                }
            }
        }
        /// <summary>
        /// Uses the same conditional structure as ToolbarContext.EditStub. A shortage of rows
        /// returns a fixed-value test, and otherwise one row's length is compared with
        /// firstContainer times outputLength.
        /// </summary>
        internal override bool EditStub(int firstContainer, int activeAddress)
        {
            byte[][] rows = RemoveToolbar;
            return (rows.Length < activeAddress ? PaneScopeAspectDesigner.HideSolution(38804) : (rows[PaneScopeAspectDesigner.HideSolution(38796)].Length < firstContainer * outputLength ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(38800) ? 1 : 0) != 0;
        }
        /// <summary>
        /// Returns a region copy as a ToolboxSerializer&lt;byte&gt;. The source row offset is row
        /// plus activeAddress, with no generatorCache adjustment, and the source column is column
        /// plus firstContainer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override ConfigFactory NavigateIcon(int firstContainer, int activeAddress, int userDataDisposed, int currentNode, bool addressSet)
        {
            ToolboxSerializer<byte> copy = new ToolboxSerializer<byte>(firstContainer, activeAddress, userDataDisposed, currentNode);
            if (addressSet)
            {
                int targetOffset = PaneScopeAspectDesigner.HideSolution(38808);
                int sourceOffset = PaneScopeAspectDesigner.HideSolution(38812);
                byte[][] sourceRows = RemoveToolbar;
                byte[][] targetRows = copy.RemoveToolbar;
                // The copy goes pixel by pixel: three channel bytes are taken from the source and
                // the fourth target slot gets a fixed value, so any source alpha is dropped.
                for (int row = PaneScopeAspectDesigner.HideSolution(38816); row < currentNode; row += PaneScopeAspectDesigner.HideSolution(38860))
                {
                    for (int column = PaneScopeAspectDesigner.HideSolution(38820); column < userDataDisposed; column += PaneScopeAspectDesigner.HideSolution(38856))
                    {
                        // Worked case: firstContainer 2 and column 0 read source pixel 2 into
                        // target pixel 0. Both offsets are the pixel index scaled by the same
                        // fixed factor.
                        sourceOffset = PaneScopeAspectDesigner.HideSolution(38824) * (column + firstContainer);
                        targetOffset = PaneScopeAspectDesigner.HideSolution(38828) * column;
                        targetRows[row][targetOffset] = sourceRows[row + activeAddress][sourceOffset];
                        targetRows[row][targetOffset + PaneScopeAspectDesigner.HideSolution(38832)] = sourceRows[row + activeAddress][sourceOffset + PaneScopeAspectDesigner.HideSolution(38836)];
                        targetRows[row][targetOffset + PaneScopeAspectDesigner.HideSolution(38840)] = sourceRows[row + activeAddress][sourceOffset + PaneScopeAspectDesigner.HideSolution(38844)];
                        targetRows[row][targetOffset + PaneScopeAspectDesigner.HideSolution(38848)] = (byte)PaneScopeAspectDesigner.HideSolution(38852);
                    }
                }
            }
            return copy;
        }
        /// <summary>
        /// Same row-writing scheme as ToolbarContext.DisablePane for byte rows. Each row is
        /// reordered in a private buffer, its start position and length are recorded, and
        /// RemoveToolbar is left as it was.
        /// </summary>
        internal override void DisablePane(Stream firstContainer, int[] activeAddress, int[] userDataDisposed)
        {
            int length = timer * PaneScopeAspectDesigner.HideSolution(38864);
            byte[] buffer = new byte[length];
            byte[][] rows = RemoveToolbar;
            for (int rowIndex = PaneScopeAspectDesigner.HideSolution(38868); rowIndex < managerInstance; rowIndex += PaneScopeAspectDesigner.HideSolution(38900))
            {
                System.Buffer.BlockCopy(rows[rowIndex], PaneScopeAspectDesigner.HideSolution(38872), buffer, PaneScopeAspectDesigner.HideSolution(38876), length);
                for (int offset = PaneScopeAspectDesigner.HideSolution(38880); offset < buffer.Length; offset += PaneScopeAspectDesigner.HideSolution(38892))
                {
                    byte swap = buffer[offset + PaneScopeAspectDesigner.HideSolution(38884)];
                    buffer[offset + PaneScopeAspectDesigner.HideSolution(38888)] = buffer[offset];
                    buffer[offset] = swap;
                }
                // Both tables are indexed by rowIndex, so their entries line up with the rows
                // written.
                activeAddress[rowIndex] = (int)firstContainer.Position;
                firstContainer.Write(buffer, PaneScopeAspectDesigner.HideSolution(38896), length);
                userDataDisposed[rowIndex] = length;
            }
        }
        /// <summary>
        /// Encodes generatorCache.ReduceAspect rows to the stream and fills userDataDisposed with
        /// each row's start position and currentNode with its encoded length. The bytes are
        /// reordered in place before encoding and the same moves are repeated afterwards, so
        /// RemoveToolbar is changed while the encoders run.
        /// </summary>
        internal override void OpenDeployment(Stream firstContainer, GroupToken activeAddress, int[] userDataDisposed, int[] currentNode)
        {
            // rowLength is the byte span reordered in each row. rowCount comes from
            // generatorCache, not from rows.Length, so rows must contain at least that many
            // arrays.
            int rowLength = generatorCache.Publish * PaneScopeAspectDesigner.HideSolution(38904);
            int rowCount = generatorCache.ReduceAspect;
            byte[][] rows = RemoveToolbar;
            byte swap;
            for (int rowIndex = PaneScopeAspectDesigner.HideSolution(38908); rowIndex < rowCount; rowIndex += PaneScopeAspectDesigner.HideSolution(38928))
            {
                for (int offset = PaneScopeAspectDesigner.HideSolution(38912); offset < rowLength; offset += PaneScopeAspectDesigner.HideSolution(38924))
                {
                    swap = rows[rowIndex][offset];
                    rows[rowIndex][offset] = rows[rowIndex][offset + PaneScopeAspectDesigner.HideSolution(38916)];
                    rows[rowIndex][offset + PaneScopeAspectDesigner.HideSolution(38920)] = swap;
                }
            }
            // The GroupToken value chooses the encoder: one fixed value selects
            // ToolbarLayout.ReplaceConnection, and any other value selects the ProjectSite
            // encoder.
            if ((int)activeAddress == PaneScopeAspectDesigner.HideSolution(38932))
            {
                for (int rowIndex = PaneScopeAspectDesigner.HideSolution(38936); rowIndex < rowCount; rowIndex += PaneScopeAspectDesigner.HideSolution(38940))
                {
                    userDataDisposed[rowIndex] = (int)firstContainer.Position;
                    // The MemoryStream wraps the row array itself, so the encoder reads the
                    // reordered bytes without an extra copy.
                    MemoryStream source = new MemoryStream(rows[rowIndex]);
                    long written = ToolbarLayout.ReplaceConnection(source, firstContainer);
                    // The position is set explicitly from the start plus the returned count, so
                    // the next row begins right after this one whatever position ReplaceConnection
                    // leaves behind.
                    firstContainer.Position = userDataDisposed[rowIndex] + written;
                    currentNode[rowIndex] = (int)written;
                }
            }
            else
            {
                for (int rowIndex = PaneScopeAspectDesigner.HideSolution(38944); rowIndex < rowCount; rowIndex += PaneScopeAspectDesigner.HideSolution(38948))
                {
                    userDataDisposed[rowIndex] = (int)firstContainer.Position;
                    MemoryStream source = new MemoryStream(rows[rowIndex]);
                    // A new encoder is built for every row, so no encoder state carries from one
                    // row to the next.
                    ProjectSite encoder = new ProjectSite(new QueueType());
                    encoder.UncheckEmulator(source, firstContainer);
                    // In this branch the length is the change in stream position, so it depends on
                    // UncheckEmulator leaving the position at the end of what it wrote.
                    currentNode[rowIndex] = (int)(firstContainer.Position - userDataDisposed[rowIndex]);
                }
            }
            // Repeats the first pass's byte moves over the same span after all rows have been
            // written.
            for (int rowIndex = PaneScopeAspectDesigner.HideSolution(38952); rowIndex < rowCount; rowIndex += PaneScopeAspectDesigner.HideSolution(38972))
            {
                for (int offset = PaneScopeAspectDesigner.HideSolution(38956); offset < rowLength; offset += PaneScopeAspectDesigner.HideSolution(38968))
                {
                    swap = rows[rowIndex][offset];
                    rows[rowIndex][offset] = rows[rowIndex][offset + PaneScopeAspectDesigner.HideSolution(38960)];
                    rows[rowIndex][offset + PaneScopeAspectDesigner.HideSolution(38964)] = swap;
                }
            }
        }
        /// <summary>
        /// Copies row firstContainer into the caller's buffer at userDataDisposed and reorders
        /// bytes only inside that copied range. The buffer must hold userDataDisposed plus the row
        /// byte length.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void UpdateIcon(int firstContainer, byte[] activeAddress, int userDataDisposed, int currentNode)
        {
            int length = generatorCache.Publish * PaneScopeAspectDesigner.HideSolution(38976);
            byte[][] rows = RemoveToolbar;
            // Buffer.BlockCopy throws if either the source row or the destination range is shorter
            // than length.
            System.Buffer.BlockCopy(rows[firstContainer], PaneScopeAspectDesigner.HideSolution(38980), activeAddress, userDataDisposed, length);
            for (int offset = userDataDisposed; offset < length + userDataDisposed; offset += PaneScopeAspectDesigner.HideSolution(38992))
            {
                byte swap = activeAddress[offset + PaneScopeAspectDesigner.HideSolution(38984)];
                activeAddress[offset + PaneScopeAspectDesigner.HideSolution(38988)] = activeAddress[offset];
                activeAddress[offset] = swap;
            }
        }
    }
}
