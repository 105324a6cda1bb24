using System;
using System.ComponentModel;

namespace MivaFen.Inspector
{
                    /// <summary>
                    /// Jagged-array image whose rows are TPixel arrays. Byte pixels are stored as
                    /// several bytes per pixel, and int pixels as one packed value per pixel. Each
                    /// method branches on typeof(TPixel), so only byte and int element types have a
                    /// working path.
                    /// </summary>
                    public class EmulatorDictionary<TPixel> : ComponentStack<TPixel> where TPixel : struct
                    {
                        /// <summary>
                        /// Delegates to the four-argument constructor with fixed origin values from
                        /// the lookup table, so the image has no pixel buffer until Disable
                        /// allocates one.
                        /// </summary>
                        public EmulatorDictionary(int width, int height) : this(AssemblyTypePageScope.ToggleSolution(24928), AssemblyTypePageScope.ToggleSolution(24932), width, height)
                        {
                        }

                        /// <summary>
                        /// Parameterless form: origin and size all come from the lookup table.
                        /// </summary>
                        public EmulatorDictionary() : this(AssemblyTypePageScope.ToggleSolution(24936), AssemblyTypePageScope.ToggleSolution(24940), AssemblyTypePageScope.ToggleSolution(24944), AssemblyTypePageScope.ToggleSolution(24948))
                        {
                        }

                        /// <summary>
                        /// Passes a null pixel array on purpose, so the main constructor allocates
                        /// storage through Disable.
                        /// </summary>
                        internal EmulatorDictionary(int x, int y, int width, int height) : this((TPixel[][])null, x, y, width, height)
                        {
                        }

                        [EditorBrowsable(EditorBrowsableState.Never)]
                        internal EmulatorDictionary(TPixel[][] pixels, int x, int y, int width, int height) : base(pixels, x, y, width, height)
                        {
                            // The format field and per-pixel width depend on the element type, and
                            // OpenVector compares row lengths against generatorSet. This must be
                            // set before any size check runs.
                            if (typeof(TPixel) == typeof(byte))
                            {
                                lastUri = (ConfigEditor)AssemblyTypePageScope.ToggleSolution(24952);
                                generatorSet = AssemblyTypePageScope.ToggleSolution(24956);
                            }
                            else
                            {
                                lastUri = (ConfigEditor)AssemblyTypePageScope.ToggleSolution(24960);
                                generatorSet = AssemblyTypePageScope.ToggleSolution(24964);
                            }
                            // Disable runs after generatorSet is set, so a freshly allocated
                            // buffer can be sized with the right per-pixel width.
                            if (pixels == null)
                            {
                                Disable(x, y, width, height);
                            }
                            wrapperAvailable = AssemblyTypePageScope.ToggleSolution(24968) != 0;
                            pathCollection = AssemblyTypePageScope.ToggleSolution(24972);
                        }

                        /// <summary>
                        /// Only forwards to the base. It is kept as an override so the
                        /// constructor's call dispatches through this type.
                        /// </summary>
                        internal override void Disable(int x, int y, int width, int height)
                        {
                            base.Disable(x, y, width, height);
                        }

                        [EditorBrowsable(EditorBrowsableState.Never)]
                        public override void DetachActivator(byte red, byte green, byte blue, byte alpha)
                        {
                            // The cast with as yields null for a mismatched element type, so each
                            // branch relies on the typeof check above it.
                            if (typeof(TPixel) == typeof(byte))
                            {
                                byte[][] rows = PublishFile as byte[][];
                                for (int rowIndex = AssemblyTypePageScope.ToggleSolution(24416); rowIndex < rows.Length; rowIndex += AssemblyTypePageScope.ToggleSolution(24440))
                                {
                                    byte[] row = rows[rowIndex];
                                    // The loop advances by a fixed stride and writes index plus
                                    // three offsets. A row length that is not a whole multiple of
                                    // the stride would write past the end of the row.
                                    for (int index = AssemblyTypePageScope.ToggleSolution(24420); index < row.Length; index += AssemblyTypePageScope.ToggleSolution(24436))
                                    {
                                        row[index] = red;
                                        row[index + AssemblyTypePageScope.ToggleSolution(24424)] = green;
                                        row[index + AssemblyTypePageScope.ToggleSolution(24428)] = blue;
                                        row[index + AssemblyTypePageScope.ToggleSolution(24432)] = alpha;
                                    }
                                }
                            }
                            else {
                                // Alpha, red and green are shifted into their own fields and blue
                                // sits in the low bits. The sum is computed once, outside the
                                // loops.
                                int color = (alpha << AssemblyTypePageScope.ToggleSolution(24444)) + (red << AssemblyTypePageScope.ToggleSolution(24448)) + (green << AssemblyTypePageScope.ToggleSolution(24452)) + blue;
                                int[][] rows = PublishFile as int[][];
                                for (int rowIndex = AssemblyTypePageScope.ToggleSolution(24456); rowIndex < rows.Length; rowIndex += AssemblyTypePageScope.ToggleSolution(24468))
                                {
                                    int[] row = rows[rowIndex];
                                    for (int index = AssemblyTypePageScope.ToggleSolution(24460); index < row.Length; index += AssemblyTypePageScope.ToggleSolution(24464))
                                    {
                                        row[index] = color;
                                    }
                                }
                            }
                        }

                        /// <summary>
                        /// Two passes over byte pixels. The first rotates the byte order within
                        /// each pixel in place. The second, which runs only when ClearControl is
                        /// set, composites partly transparent pixels over a fixed background. The
                        /// int path has only the second pass.
                        /// </summary>
                        internal override void UncheckBookmark()
                        {
                            if (typeof(TPixel) == typeof(byte))
                            {
                                byte[][] rows = PublishFile as byte[][];
                                int rowIndex = AssemblyTypePageScope.ToggleSolution(24472);
                                byte[] row;
                                int index;
                                byte temp;
                                for (; rowIndex < rows.Length; rowIndex += AssemblyTypePageScope.ToggleSolution(24508))
                                {
                                    row = rows[rowIndex];
                                    index = AssemblyTypePageScope.ToggleSolution(24476);
                                    // Four-byte rotation through one temporary. The byte at the
                                    // first offset is saved first, because it is overwritten
                                    // before it is read again.
                                    for (; index < row.Length; index += AssemblyTypePageScope.ToggleSolution(24504))
                                    {
                                        temp = row[index + AssemblyTypePageScope.ToggleSolution(24480)];
                                        row[index + AssemblyTypePageScope.ToggleSolution(24484)] = row[index + AssemblyTypePageScope.ToggleSolution(24488)];
                                        row[index + AssemblyTypePageScope.ToggleSolution(24492)] = row[index + AssemblyTypePageScope.ToggleSolution(24496)];
                                        row[index + AssemblyTypePageScope.ToggleSolution(24500)] = row[index];
                                        row[index] = temp;
                                    }
                                }
                                // The blend pass runs after the reorder and reads alpha from the
                                // first byte of each pixel. Swapping the two passes would read
                                // alpha from the wrong position.
                                if (ClearControl)
                                {
                                    for (int blendRowIndex = AssemblyTypePageScope.ToggleSolution(24512); blendRowIndex < rows.Length; blendRowIndex += AssemblyTypePageScope.ToggleSolution(24596))
                                    {
                                        byte[] blendRow = rows[blendRowIndex];
                                        for (int pixel = AssemblyTypePageScope.ToggleSolution(24516); pixel < blendRow.Length; pixel += AssemblyTypePageScope.ToggleSolution(24592))
                                        {
                                            byte alpha = blendRow[pixel];
                                            // Pixels whose alpha is at or above the threshold are
                                            // left untouched, so opaque pixels cost only one
                                            // comparison.
                                            if (alpha < AssemblyTypePageScope.ToggleSolution(24520))
                                            {
                                                // A single alpha value gets a constant for all four
                                                // bytes and skips the multiply path.
                                                if (alpha == AssemblyTypePageScope.ToggleSolution(24524))
                                                {
                                                    byte cleared = (byte)AssemblyTypePageScope.ToggleSolution(24540);
                                                    blendRow[pixel + AssemblyTypePageScope.ToggleSolution(24536)] = cleared;
                                                    blendRow[pixel + AssemblyTypePageScope.ToggleSolution(24532)] = cleared;
                                                    blendRow[pixel + AssemblyTypePageScope.ToggleSolution(24528)] = cleared;
                                                    blendRow[pixel] = cleared;
                                                }
                                                else
                                                {
                                                    byte first = blendRow[pixel + AssemblyTypePageScope.ToggleSolution(24544)];
                                                    byte second = blendRow[pixel + AssemblyTypePageScope.ToggleSolution(24548)];
                                                    temp = blendRow[pixel + AssemblyTypePageScope.ToggleSolution(24552)];
                                                    // The background term is the complementary weight
                                                    // times a constant. Each channel below becomes
                                                    // alpha*channel + background, then is shifted right:
                                                    // a weighted mix rounded down by the shift.
                                                    int background = (AssemblyTypePageScope.ToggleSolution(24556) - alpha) * AssemblyTypePageScope.ToggleSolution(24560);
                                                    first = (byte)(alpha * first + background >> AssemblyTypePageScope.ToggleSolution(24564));
                                                    second = (byte)(alpha * second + background >> AssemblyTypePageScope.ToggleSolution(24568));
                                                    temp = (byte)(alpha * temp + background >> AssemblyTypePageScope.ToggleSolution(24572));
                                                    // After blending, the alpha byte is overwritten with
                                                    // a fixed value, so a later pass treats the pixel as
                                                    // already composited.
                                                    blendRow[pixel] = (byte)AssemblyTypePageScope.ToggleSolution(24576);
                                                    blendRow[pixel + AssemblyTypePageScope.ToggleSolution(24580)] = first;
                                                    blendRow[pixel + AssemblyTypePageScope.ToggleSolution(24584)] = second;
                                                    blendRow[pixel + AssemblyTypePageScope.ToggleSolution(24588)] = temp;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else {
                                // The int layout has no channel-order pass. Only the optional
                                // blend applies.
                                if (ClearControl)
                                {
                                    int[][] intRows = PublishFile as int[][];
                                    for (int intRowIndex = AssemblyTypePageScope.ToggleSolution(24600); intRowIndex < intRows.Length; intRowIndex += AssemblyTypePageScope.ToggleSolution(24672))
                                    {
                                        int[] intRow = intRows[intRowIndex];
                                        for (int pos = AssemblyTypePageScope.ToggleSolution(24604); pos < intRow.Length; pos += AssemblyTypePageScope.ToggleSolution(24668))
                                        {
                                            // Alpha is read from the high bits of the packed
                                            // value. The byte cast keeps only the low eight bits
                                            // of the shifted result.
                                            byte alpha = (byte)(intRow[pos] >> AssemblyTypePageScope.ToggleSolution(24608));
                                            if (alpha < AssemblyTypePageScope.ToggleSolution(24612))
                                            {
                                                if (alpha == AssemblyTypePageScope.ToggleSolution(24616))
                                                {
                                                    // Replaces the alpha field with a constant and keeps
                                                    // the bits selected by the mask.
                                                    intRow[pos] = AssemblyTypePageScope.ToggleSolution(24620) + (intRow[pos] & AssemblyTypePageScope.ToggleSolution(24624));
                                                }
                                                else
                                                {
                                                    byte red = (byte)(intRow[pos] >> AssemblyTypePageScope.ToggleSolution(24628));
                                                    byte green = (byte)(intRow[pos] >> AssemblyTypePageScope.ToggleSolution(24632));
                                                    byte blue = (byte)intRow[pos];
                                                    int background = (AssemblyTypePageScope.ToggleSolution(24636) - alpha) * AssemblyTypePageScope.ToggleSolution(24640);
                                                    red = (byte)(alpha * red + background >> AssemblyTypePageScope.ToggleSolution(24644));
                                                    green = (byte)(alpha * green + background >> AssemblyTypePageScope.ToggleSolution(24648));
                                                    blue = (byte)(alpha * blue + background >> AssemblyTypePageScope.ToggleSolution(24652));
                                                    // Reassembles the packed value with a fixed alpha
                                                    // term in place of the original alpha.
                                                    intRow[pos] = AssemblyTypePageScope.ToggleSolution(24656) + (red << AssemblyTypePageScope.ToggleSolution(24660)) + (green << AssemblyTypePageScope.ToggleSolution(24664)) + blue;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        /// <summary>
                        /// Returns whether the buffer is large enough for width by height. It
                        /// checks the row count, then the first row's length against width times
                        /// the per-pixel width. It reads rows[first] unguarded, so an image with no
                        /// rows throws rather than returning false.
                        /// </summary>
                        internal override bool OpenVector(int width, int height)
                        {
                            TPixel[][] rows = PublishFile;
                            return (rows.Length < height ? AssemblyTypePageScope.ToggleSolution(24684) : (rows[AssemblyTypePageScope.ToggleSolution(24676)].Length < width * generatorSet ? 1 : 0) == AssemblyTypePageScope.ToggleSolution(24680) ? 1 : 0) != 0;
                        }

                        [EditorBrowsable(EditorBrowsableState.Never)]
                        public override SymbolStack DetachConnection(int x, int y, int width, int height, bool copyPixels)
                        {
                            EmulatorDictionary<TPixel> result = new EmulatorDictionary<TPixel>(x, y, width, height);
                            if (copyPixels)
                            {
                                if (typeof(TPixel) == typeof(byte))
                                {
                                    byte[][] sourceRows = PublishFile as byte[][];
                                    byte[][] targetRows = result.PublishFile as byte[][];
                                    for (int row = AssemblyTypePageScope.ToggleSolution(24688); row < height; row += AssemblyTypePageScope.ToggleSolution(24704))
                                    {
                                        // Source row and column are shifted by the stored origin,
                                        // so x and y are absolute coordinates. A region outside
                                        // the source makes Array.Copy throw.
                                        Array.Copy(sourceRows[y - userDataAvailable.childGenerator + row], (x - userDataAvailable.reasonMap) * AssemblyTypePageScope.ToggleSolution(24692), targetRows[row], AssemblyTypePageScope.ToggleSolution(24696), width * AssemblyTypePageScope.ToggleSolution(24700));
                                    }
                                }
                                else
                                {
                                    int[][] sourceRows = PublishFile as int[][];
                                    int[][] targetRows = result.PublishFile as int[][];
                                    for (int row = AssemblyTypePageScope.ToggleSolution(24708); row < height; row += AssemblyTypePageScope.ToggleSolution(24716))
                                    {
                                        // The int path copies whole elements, so no per-pixel
                                        // multiplier is applied to the column offset or length.
                                        Array.Copy(sourceRows[y - userDataAvailable.childGenerator + row], x - userDataAvailable.reasonMap, targetRows[row], AssemblyTypePageScope.ToggleSolution(24712), width);
                                    }
                                }
                            }
                            return result;
                        }

                        [EditorBrowsable(EditorBrowsableState.Never)]
                        public override ToolbarToken LoadGroup(bool useAverage)
                        {
                            if (typeof(TPixel) == typeof(int))
                            {
                                CommandManager grayImage = new CommandManager(CloseOptions, JoinServer, ExitSymbol, EditMenuItem);
                                byte[][] grayRows = grayImage.PublishFile;
                                int[][] sourceRows = PublishFile as int[][];
                                if (useAverage)
                                {
                                    for (int row = AssemblyTypePageScope.ToggleSolution(24720); row < managerSet; row += AssemblyTypePageScope.ToggleSolution(24756))
                                    {
                                        for (int col = AssemblyTypePageScope.ToggleSolution(24724); col < cancelPosition; col += AssemblyTypePageScope.ToggleSolution(24752))
                                        {
                                            // The average path masks out three fields of the
                                            // packed value, sums them and divides by a constant.
                                            // The sum is done in int, so it cannot overflow a byte
                                            // before the division.
                                            grayRows[row][col] = (byte)(((sourceRows[row][col] >> AssemblyTypePageScope.ToggleSolution(24728) & AssemblyTypePageScope.ToggleSolution(24732)) + (sourceRows[row][col] >> AssemblyTypePageScope.ToggleSolution(24736) & AssemblyTypePageScope.ToggleSolution(24740)) + (sourceRows[row][col] & AssemblyTypePageScope.ToggleSolution(24744))) / AssemblyTypePageScope.ToggleSolution(24748));
                                        }
                                    }
                                }
                                else
                                {
                                    for (int row = AssemblyTypePageScope.ToggleSolution(24760); row < managerSet; row += AssemblyTypePageScope.ToggleSolution(24780))
                                    {
                                        for (int col = AssemblyTypePageScope.ToggleSolution(24764); col < cancelPosition; col += AssemblyTypePageScope.ToggleSolution(24776))
                                        {
                                            // The non-average path takes a single field of the
                                            // packed value as the gray level.
                                            grayRows[row][col] = (byte)(sourceRows[row][col] >> AssemblyTypePageScope.ToggleSolution(24768) & AssemblyTypePageScope.ToggleSolution(24772));
                                        }
                                    }
                                }
                                return grayImage;
                            }
                            else {
                                throw new NotSupportedException();
                            }
                        }

                        /// <summary>
                        /// Writes each row to the stream in reordered channel form through one
                        /// reused buffer. The pixel array itself is never modified. For each row,
                        /// offsets receives the stream position before the write and lengths
                        /// receives the bytes written, so both arrays need at least managerSet
                        /// entries.
                        /// </summary>
                        internal override void DisconnectMethod(System.IO.Stream stream, int[] offsets, int[] lengths)
                        {
                            // Row length in bytes comes from cancelPosition, not from each row's
                            // own length, so every written row has the same size.
                            int rowLength = cancelPosition * AssemblyTypePageScope.ToggleSolution(24784);
                            byte[] buffer = new byte[rowLength];
                            byte[][] rows;
                            int rowIndex, index;
                            byte temp;
                            if (typeof(TPixel) == typeof(byte))
                            {
                                rows = PublishFile as byte[][];
                                rowIndex = AssemblyTypePageScope.ToggleSolution(24788);
                                for (; rowIndex < managerSet; rowIndex += AssemblyTypePageScope.ToggleSolution(24836))
                                {
                                    Buffer.BlockCopy(rows[rowIndex], AssemblyTypePageScope.ToggleSolution(24792), buffer, AssemblyTypePageScope.ToggleSolution(24796), rowLength);
                                    index = AssemblyTypePageScope.ToggleSolution(24800);
                                    for (; index < rowLength; index += AssemblyTypePageScope.ToggleSolution(24828))
                                    {
                                        temp = buffer[index];
                                        buffer[index] = buffer[index + AssemblyTypePageScope.ToggleSolution(24804)];
                                        buffer[index + AssemblyTypePageScope.ToggleSolution(24808)] = buffer[index + AssemblyTypePageScope.ToggleSolution(24812)];
                                        buffer[index + AssemblyTypePageScope.ToggleSolution(24816)] = buffer[index + AssemblyTypePageScope.ToggleSolution(24820)];
                                        buffer[index + AssemblyTypePageScope.ToggleSolution(24824)] = temp;
                                    }
                                    // The cast to int truncates the position on streams longer
                                    // than int.MaxValue.
                                    offsets[rowIndex] = (int)stream.Position;
                                    stream.Write(buffer, AssemblyTypePageScope.ToggleSolution(24832), rowLength);
                                    lengths[rowIndex] = rowLength;
                                }
                            }
                            else
                            {
                                int[][] intRows = PublishFile as int[][];
                                for (int line = AssemblyTypePageScope.ToggleSolution(24840); line < managerSet; line += AssemblyTypePageScope.ToggleSolution(24872))
                                {
                                    Buffer.BlockCopy(intRows[line], AssemblyTypePageScope.ToggleSolution(24844), buffer, AssemblyTypePageScope.ToggleSolution(24848), rowLength);
                                    // Swaps a pair of bytes at each step. The loop bound is
                                    // buffer.Length, which equals rowLength here.
                                    for (int pos = AssemblyTypePageScope.ToggleSolution(24852); pos < buffer.Length; pos += AssemblyTypePageScope.ToggleSolution(24864))
                                    {
                                        temp = buffer[pos + AssemblyTypePageScope.ToggleSolution(24856)];
                                        buffer[pos + AssemblyTypePageScope.ToggleSolution(24860)] = buffer[pos];
                                        buffer[pos] = temp;
                                    }
                                    offsets[line] = (int)stream.Position;
                                    stream.Write(buffer, AssemblyTypePageScope.ToggleSolution(24868), rowLength);
                                    lengths[line] = rowLength;
                                }
                            }
                        }

                        [EditorBrowsable(EditorBrowsableState.Never)]
                        public override void EditImage(int row, byte[] buffer, int offset, int count)
                        {
                            int rowLength = userDataAvailable.OrderVector * AssemblyTypePageScope.ToggleSolution(24876);
                            byte[][] rows;
                            int index;
                            byte temp;
                            if (typeof(TPixel) == typeof(byte))
                            {
                                rows = PublishFile as byte[][];
                                Buffer.BlockCopy(rows[row], AssemblyTypePageScope.ToggleSolution(24880), buffer, offset, rowLength);
                                index = offset;
                                // Loop bounds are relative to offset, so the reorder touches only
                                // the copied span.
                                for (; index < rowLength + offset; index += AssemblyTypePageScope.ToggleSolution(24908))
                                {
                                    temp = buffer[index];
                                    buffer[index] = buffer[index + AssemblyTypePageScope.ToggleSolution(24884)];
                                    buffer[index + AssemblyTypePageScope.ToggleSolution(24888)] = buffer[index + AssemblyTypePageScope.ToggleSolution(24892)];
                                    buffer[index + AssemblyTypePageScope.ToggleSolution(24896)] = buffer[index + AssemblyTypePageScope.ToggleSolution(24900)];
                                    buffer[index + AssemblyTypePageScope.ToggleSolution(24904)] = temp;
                                }
                            }
                            else
                            {
                                int[][] intRows = PublishFile as int[][];
                                Buffer.BlockCopy(intRows[row], AssemblyTypePageScope.ToggleSolution(24912), buffer, offset, rowLength);
                                for (int pos = offset; pos < rowLength + offset; pos += AssemblyTypePageScope.ToggleSolution(24924))
                                {
                                    temp = buffer[pos + AssemblyTypePageScope.ToggleSolution(24916)];
                                    buffer[pos + AssemblyTypePageScope.ToggleSolution(24920)] = buffer[pos];
                                    buffer[pos] = temp;
                                }
                            }
                        }
                    }
}
