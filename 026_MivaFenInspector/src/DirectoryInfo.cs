/*
 * Holds an image as jagged rows of T, where T is byte or int, on top of ProjectManager<T>, and
 * fills, converts, crops and writes out those rows. The constructors chain down to the data-taking
 * one, which picks lineEnabled and managerPosition by element type and calls IncreaseAssistant
 * only when no rows were passed in. Every pixel routine reads the shared rows through
 * ConnectDirectory and branches on typeof(T). The byte branch treats a pixel as a group of bytes
 * inside a row; the int branch treats it as one packed word. The output routines copy rows into a
 * scratch or caller buffer and reorder bytes there, so the stored image is left as it was.
 */
using System;
using System.IO;

namespace MivaFen.Inspector {
    /// <summary>
    /// The struct constraint is the only check on T here; the methods below handle byte and int,
    /// and DisconnectTreeNode throws for anything but int.
    /// </summary>
    public class DirectoryInfo<T> : ProjectManager<T>
        where T : struct {
        /// <summary>
        /// Only the size is given; the origin comes from two values loaded through
        /// ConfigSetDomainLoader, and the call continues through the origin-and-size constructor,
        /// so IncreaseAssistant runs for the new region.
        /// </summary>
        public DirectoryInfo(int width, int height)
            : this(
                ConfigSetDomainLoader.ReplaceFile(25816),
                ConfigSetDomainLoader.ReplaceFile(25820), width, height) {
        }

        /// <summary>
        /// Origin and size are all loaded values, so the shape of a default instance depends
        /// entirely on what ConfigSetDomainLoader.ReplaceFile returns.
        /// </summary>
        public DirectoryInfo()
            : this(ConfigSetDomainLoader.ReplaceFile(25824),
                ConfigSetDomainLoader.ReplaceFile(25828),
                ConfigSetDomainLoader.ReplaceFile(25832), ConfigSetDomainLoader.ReplaceFile(25836)) {
        }

        /// <summary>
        /// Passes null rows so the data constructor calls IncreaseAssistant for this region instead
        /// of taking existing rows; UncheckControl relies on this to get a fresh destination.
        /// </summary>
        internal DirectoryInfo(int originX, int originY, int width, int height)
            : this((T[][])null, originX, originY, width, height) {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal DirectoryInfo(T[][] data, int originX, int originY, int width,
            int height)
            : base(data, originX,
                originY, width, height) {
            // Byte and int storage get separate lineEnabled and managerPosition values;
            // DisableEditor multiplies x by managerPosition, so the two layouts can measure a
            // row's width in different units.
            if (typeof(T) == typeof(byte)) {
                lineEnabled =
                    (BuilderSettings)ConfigSetDomainLoader.ReplaceFile(25840);
                managerPosition = ConfigSetDomainLoader.ReplaceFile(25844);
            }
            else {
                lineEnabled = (BuilderSettings)ConfigSetDomainLoader.ReplaceFile(25848);
                managerPosition = ConfigSetDomainLoader.ReplaceFile(25852);
            }

            // With rows supplied, IncreaseAssistant is skipped; with null it runs only after the
            // type-specific fields above are set.
            if (data == null)
                IncreaseAssistant(originX, originY, width, height);

            cancelEnabled = ConfigSetDomainLoader.ReplaceFile(25856) != 0;
            logMap = ConfigSetDomainLoader.ReplaceFile(25860);
        }

        /// <summary>
        /// Adds no behaviour of its own; the base version does all the work.
        /// </summary>
        internal override void IncreaseAssistant(int originX, int originY, int width, int height) {
            base.IncreaseAssistant(originX, originY, width, height);
        }

        /// <summary>
        /// Sets every pixel to one colour. In the byte branch each step of j covers one pixel's
        /// group of bytes, written as red, green, blue and alpha at four offsets. The int branch
        /// packs the four channels into one word first and then stores that word in every element.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ShowEditor(byte red, byte green, byte blue,
            byte alpha) {
            if (typeof(T) == typeof(byte)) {
                // The detour through object is needed because C# won't convert T[][] to byte[][]
                // directly; 'as' gives null rather than throwing if the storage is some other
                // array type.
                byte[][] data = (object)ConnectDirectory as byte[][];

                for (int i = ConfigSetDomainLoader.ReplaceFile(25304); i < data.Length; i += ConfigSetDomainLoader.ReplaceFile(25328)) {
                    byte[] d = data[i];

                    for (int j = ConfigSetDomainLoader.ReplaceFile(25308); j < d.Length; j += ConfigSetDomainLoader.ReplaceFile(25324)) {
                        d[j] = red;
                        d[j + ConfigSetDomainLoader.ReplaceFile(25312)] = green;
                        d[j + ConfigSetDomainLoader.ReplaceFile(25316)] = blue;
                        d[j + ConfigSetDomainLoader.ReplaceFile(25320)] = alpha;
                    }
                }
            }
            else {
                // Blue is added unshifted, so it fills the low bits, while the other three
                // channels are shifted higher before summing. Addition gives the same word as OR
                // only while the shifted fields don't overlap.
                int rgb = (alpha << ConfigSetDomainLoader.ReplaceFile(25332)) + (red << ConfigSetDomainLoader.ReplaceFile(25336)) + (green << ConfigSetDomainLoader.ReplaceFile(25340)) + blue;
                // The int branch is taken for every T that isn't byte and assumes the rows are
                // int[][].
                int[][] data = (object)ConnectDirectory as int[][];

                for (int i = ConfigSetDomainLoader.ReplaceFile(25344); i < data.Length; i += ConfigSetDomainLoader.ReplaceFile(25356)) {
                    int[] d = data[i];

                    for (int j = ConfigSetDomainLoader.ReplaceFile(25348); j < d.Length; j += ConfigSetDomainLoader.ReplaceFile(25352)) d[j] = rgb;
                }
            }
        }

        /// <summary>
        /// Reorders channels in place and, when RebuildBookmark is set, resolves partly transparent
        /// pixels by mixing their colour with a fixed value. The byte branch always does the
        /// reordering, and the int branch changes nothing unless RebuildBookmark is true.
        /// </summary>
        internal override void ShowMenu() {
            if (typeof(T) == typeof(byte)) {
                byte[][] data = (object)ConnectDirectory as byte[][];
                for (int y = ConfigSetDomainLoader.ReplaceFile(25360); y < data.Length; y += ConfigSetDomainLoader.ReplaceFile(25396)) {
                    byte[] bgra = data[y];
                    for (int x = ConfigSetDomainLoader.ReplaceFile(25364); x < bgra.Length; x += ConfigSetDomainLoader.ReplaceFile(25392)) {
                        // One byte is saved in r first because the assignments below overwrite it.
                        // The last two steps move the original first byte into a later slot and
                        // put the saved byte at x, which completes a per-pixel permutation of the
                        // four bytes.
                        byte r = bgra[x + ConfigSetDomainLoader.ReplaceFile(25368)];
                        bgra[x + ConfigSetDomainLoader.ReplaceFile(25372)] = bgra[x + ConfigSetDomainLoader.ReplaceFile(25376)];
                        bgra[x + ConfigSetDomainLoader.ReplaceFile(25380)] = bgra[x + ConfigSetDomainLoader.ReplaceFile(25384)];
                        bgra[x + ConfigSetDomainLoader.ReplaceFile(25388)] = bgra[x];
                        bgra[x] = r;
                    }
                }

                // Runs after the reorder, so bgra[x] read below is whichever byte the permutation
                // put first in each pixel.
                if (RebuildBookmark)
                    for (int y = ConfigSetDomainLoader.ReplaceFile(25400); y < data.Length; y += ConfigSetDomainLoader.ReplaceFile(25484)) {
                        byte[] bgra = data[y];
                        for (int x = ConfigSetDomainLoader.ReplaceFile(25404); x < bgra.Length; x += ConfigSetDomainLoader.ReplaceFile(25480)) {
                            byte a = bgra[x];

                            // Only pixels whose a is below the loaded threshold change. One exact
                            // value of a has all four bytes replaced by a constant, and any other
                            // low value goes through the weighted mix.
                            if (a < ConfigSetDomainLoader.ReplaceFile(25408)) {
                                if (a == ConfigSetDomainLoader.ReplaceFile(25412)) {
                                    bgra[x] = bgra[x + ConfigSetDomainLoader.ReplaceFile(25416)] = bgra[x + ConfigSetDomainLoader.ReplaceFile(25420)] = bgra[x + ConfigSetDomainLoader.ReplaceFile(25424)] = (byte)ConfigSetDomainLoader.ReplaceFile(25428);
                                }
                                else {
                                    byte r = bgra[x + ConfigSetDomainLoader.ReplaceFile(25432)];
                                    byte g = bgra[x + ConfigSetDomainLoader.ReplaceFile(25436)];
                                    byte b = bgra[x + ConfigSetDomainLoader.ReplaceFile(25440)];

                                    // scalar is a fixed contribution weighted by the complement of
                                    // a. Each channel becomes (a * channel + scalar) shifted
                                    // right, so a higher a keeps more of the original colour and a
                                    // lower one moves it toward the fixed part; the byte cast
                                    // keeps the low eight bits.
                                    int scalar = (ConfigSetDomainLoader.ReplaceFile(25444) - a) * ConfigSetDomainLoader.ReplaceFile(25448);
                                    r = (byte)(a * r + scalar >> ConfigSetDomainLoader.ReplaceFile(25452));
                                    g = (byte)(a * g + scalar >> ConfigSetDomainLoader.ReplaceFile(25456));
                                    b = (byte)(a * b + scalar >> ConfigSetDomainLoader.ReplaceFile(25460));

                                    // The slot that held a gets a constant, and the mixed channels
                                    // go into the other three slots.
                                    bgra[x] = (byte)ConfigSetDomainLoader.ReplaceFile(25464);
                                    bgra[x + ConfigSetDomainLoader.ReplaceFile(25468)] = r;
                                    bgra[x + ConfigSetDomainLoader.ReplaceFile(25472)] = g;
                                    bgra[x + ConfigSetDomainLoader.ReplaceFile(25476)] = b;
                                }
                            }
                        }
                    }
            }
            else {
                if (RebuildBookmark) {
                    // Nothing in the int branch runs without RebuildBookmark, because packed words
                    // need no channel reordering here.
                    int[][] data = (object)
                        ConnectDirectory as int[][];
                    for (int y = ConfigSetDomainLoader.ReplaceFile(25488); y < data.Length;
                         y += ConfigSetDomainLoader.ReplaceFile(25560)) {
                        int[] argb = data[y];
                        for (int x = ConfigSetDomainLoader.ReplaceFile(25492); x < argb.Length; x += ConfigSetDomainLoader.ReplaceFile(25556)) {
                            // A right shift brings a's field down and the byte cast keeps its low
                            // eight bits, which drops any bits that sign extension carried in.
                            byte a = (byte)(argb[x] >> ConfigSetDomainLoader.ReplaceFile(25496));

                            if (a < ConfigSetDomainLoader.ReplaceFile(25500)) {
                                if (a == ConfigSetDomainLoader.ReplaceFile(25504)) {
                                    // Keeps the bits selected by the mask and adds a constant onto
                                    // them, so part of the original word survives while the rest
                                    // is reset.
                                    argb[x] = ConfigSetDomainLoader.ReplaceFile(25508) + (argb[x] & ConfigSetDomainLoader.ReplaceFile(25512));
                                }
                                else {
                                    byte r = (byte)(argb[x] >> ConfigSetDomainLoader.ReplaceFile(25516));
                                    byte g = (byte)(argb[x] >> ConfigSetDomainLoader.ReplaceFile(25520));
                                    byte b = (byte)argb[x];

                                    // Uses the same weighted mix as the byte branch, on channels
                                    // unpacked by shifts and byte casts, and then repacks them by
                                    // shifting and adding onto a constant.
                                    int scalar = (ConfigSetDomainLoader.ReplaceFile(25524) - a) * ConfigSetDomainLoader.ReplaceFile(25528);
                                    r = (byte)(a * r + scalar >> ConfigSetDomainLoader.ReplaceFile(25532));
                                    g = (byte)(a * g + scalar >> ConfigSetDomainLoader.ReplaceFile(25536));
                                    b = (byte)(a * b + scalar >> ConfigSetDomainLoader.ReplaceFile(25540));

                                    argb[x] = ConfigSetDomainLoader.ReplaceFile(25544) + (r << ConfigSetDomainLoader.ReplaceFile(25548)) + (g << ConfigSetDomainLoader.ReplaceFile(25552)) + b;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When there are fewer rows than y, the result is whether a loaded value is nonzero.
        /// Otherwise one row's length is compared with x scaled by managerPosition, and the result
        /// is whether that comparison's 0 or 1 equals another loaded value; == binds tighter than
        /// ?:, so the equality applies only to the inner comparison.
        /// </summary>
        internal override bool DisableEditor(int x, int y) {
            T[][] m = ConnectDirectory;

            return (m.Length < y ? ConfigSetDomainLoader.ReplaceFile(25572) : (m[ConfigSetDomainLoader.ReplaceFile(25564)].Length < x * managerPosition ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(25568) ? 1 : 0) != 0;
        }

        /// <summary>
        /// Builds a new DirectoryInfo over the given region and, when copyData is true, fills it
        /// row by row from this one. Without copyData the result holds only what IncreaseAssistant
        /// set up.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override OptionsTable UncheckControl(int originX, int originY, int width,
            int height, bool copyData) {
            DirectoryInfo<T> dst = new DirectoryInfo<T>(originX, originY, width, height);

            if (copyData) {
                if (typeof(T) == typeof(byte)) {
                    byte[][] dataSrc = (object)ConnectDirectory as byte[][];
                    byte[][] dataDst = (object)dst.ConnectDirectory as byte[][];

                    // Absolute coordinates become local ones by subtracting this buffer's origin
                    // in rootAddress. For example, with firstContainer at 10 and originY at 12, y
                    // = 0 reads source row 2. Array.Copy throws if the region runs past the source
                    // rows.
                    for (int y = ConfigSetDomainLoader.ReplaceFile(25576); y < height; y += ConfigSetDomainLoader.ReplaceFile(25592)) {
                        // The byte branch multiplies the column offset and the width by a loaded
                        // factor, because a pixel spans several bytes in a row; the int branch
                        // below copies one element per pixel.
                        Array.Copy(dataSrc[originY - rootAddress.firstContainer + y],
                            (originX - rootAddress.logID) * ConfigSetDomainLoader.ReplaceFile(25580), dataDst[y], ConfigSetDomainLoader.ReplaceFile(25584),
                            width * ConfigSetDomainLoader.ReplaceFile(25588));
                    }
                }
                else {
                    int[][] dataSrc = (object)ConnectDirectory as int[][];
                    int[][] dataDst = (object)dst.ConnectDirectory as int[][];
                    for (int y = ConfigSetDomainLoader.ReplaceFile(25596); y < height; y += ConfigSetDomainLoader.ReplaceFile(25604)) {
                        Array.Copy(dataSrc[originY - rootAddress.firstContainer + y],
                            originX - rootAddress.logID, dataDst[y], ConfigSetDomainLoader.ReplaceFile(25600),
                            width);
                    }
                }
            }

            return dst;
        }

        /// <summary>
        /// Turns int storage into a one-byte-per-pixel DialogConverter built from ShowContext,
        /// FreeStub, UpdateCommand and TestControl, filling the converter's own rows directly. Any
        /// other T, byte included, gets NotSupportedException.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override ServerManager DisconnectTreeNode(bool averageChannels) {
            if (typeof(T) == typeof(int)) {
                DialogConverter grayscale = new DialogConverter(ShowContext, FreeStub, UpdateCommand, TestControl);
                byte[][] dstData = grayscale.ConnectDirectory;
                int[][] srcData = (object)ConnectDirectory as int[][];

                if (averageChannels) {
                    // Three fields are each taken out with a shift and a mask, summed in int so
                    // nothing overflows, divided by a loaded value and stored as a byte.
                    for (int y = ConfigSetDomainLoader.ReplaceFile(25608); y < lastFilter; y += ConfigSetDomainLoader.ReplaceFile(25644))
                        for (int x = ConfigSetDomainLoader.ReplaceFile(25612); x < variableLength; x += ConfigSetDomainLoader.ReplaceFile(25640)) {
                            dstData[y][x] = (byte)(((srcData[y][x] >> ConfigSetDomainLoader.ReplaceFile(25616) & ConfigSetDomainLoader.ReplaceFile(25620)) +
                                                    (srcData[y][x] >> ConfigSetDomainLoader.ReplaceFile(25624) & ConfigSetDomainLoader.ReplaceFile(25628)) + (srcData[y][x] & ConfigSetDomainLoader.ReplaceFile(25632))) / ConfigSetDomainLoader.ReplaceFile(25636));
                        }
                }
                else {
                    // Without averaging, one field is picked out by a single shift and mask and
                    // copied unchanged.
                    for (int y = ConfigSetDomainLoader.ReplaceFile(25648); y < lastFilter; y += ConfigSetDomainLoader.ReplaceFile(25668))
                        for (int x = ConfigSetDomainLoader.ReplaceFile(25652); x < variableLength; x += ConfigSetDomainLoader.ReplaceFile(25664))
                            dstData[y][x] = (byte)(srcData[y][x] >> ConfigSetDomainLoader.ReplaceFile(25656) & ConfigSetDomainLoader.ReplaceFile(25660));
                }

                return grayscale;
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes the rows to stream in order, one chunk per row, recording each chunk's start in
        /// offsets[row] and its length in sizes[row]; both arrays need at least lastFilter entries.
        /// Each row is copied into a scratch buffer first, so the byte reordering never touches the
        /// image.
        /// </summary>
        internal override void FreeSolution(Stream stream, int[] offsets, int[] sizes) {
            // rowSize is a byte count because Buffer.BlockCopy measures offsets and lengths in
            // bytes even for int[] rows, so one figure serves both branches.
            int rowSize = variableLength * ConfigSetDomainLoader.ReplaceFile(25672);
            byte[] inputStream = new byte[rowSize];

            if (typeof(T) == typeof(byte)) {
                byte[][] data = (object)
                    ConnectDirectory as byte[][];
                for (int row = ConfigSetDomainLoader.ReplaceFile(25676); row < lastFilter; row += ConfigSetDomainLoader.ReplaceFile(25724)) {
                    Buffer.BlockCopy(data[row], ConfigSetDomainLoader.ReplaceFile(25680), inputStream, ConfigSetDomainLoader.ReplaceFile(25684), rowSize);
                    for (int x = ConfigSetDomainLoader.ReplaceFile(25688); x < rowSize; x += ConfigSetDomainLoader.ReplaceFile(25716)) {
                        byte v = inputStream[x];
                        inputStream[x] = inputStream[x + ConfigSetDomainLoader.ReplaceFile(25692)];
                        inputStream[x + ConfigSetDomainLoader.ReplaceFile(25696)] = inputStream[x + ConfigSetDomainLoader.ReplaceFile(25700)];
                        inputStream[x + ConfigSetDomainLoader.ReplaceFile(25704)] = inputStream[x + ConfigSetDomainLoader.ReplaceFile(25708)];
                        inputStream[x + ConfigSetDomainLoader.ReplaceFile(25712)] = v;
                    }

                    // Position is read before Write, so the recorded offset marks where this row's
                    // bytes begin.
                    offsets[row] = (int)stream.Position;
                    stream.Write(inputStream, ConfigSetDomainLoader.ReplaceFile(25720), rowSize);
                    sizes[row] = rowSize;
                }
            }
            else {
                int[][] data =
                    (object)ConnectDirectory as int[][];
                for (int row = ConfigSetDomainLoader.ReplaceFile(25728); row < lastFilter; row += ConfigSetDomainLoader.ReplaceFile(25760)) {
                    Buffer.BlockCopy(data[row], ConfigSetDomainLoader.ReplaceFile(25732),
                        inputStream, ConfigSetDomainLoader.ReplaceFile(25736), rowSize);
                    // For packed words, swapping one pair of bytes in each group changes the byte
                    // order of every word before it is written.
                    for (int x = ConfigSetDomainLoader.ReplaceFile(25740); x < inputStream.Length; x += ConfigSetDomainLoader.ReplaceFile(25752)) {
                        byte v = inputStream[x + ConfigSetDomainLoader.ReplaceFile(25744)];
                        inputStream[x + ConfigSetDomainLoader.ReplaceFile(25748)] = inputStream[x];
                        inputStream[x] = v;
                    }

                    offsets[row] = (int)stream.Position;
                    stream.Write(inputStream, ConfigSetDomainLoader.ReplaceFile(25756), rowSize);
                    sizes[row] = rowSize;
                }
            }
        }

        /// <summary>
        /// Copies one row into the caller's buffer at offset and reorders its bytes there, the same
        /// way FreeSolution does for the stream. rowSize comes from rootAddress.JoinControl, and
        /// buffer must hold offset + rowSize bytes or BlockCopy throws.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void SplitSymbol(int row, byte[] buffer, int offset,
            int count) {
            int rowSize = rootAddress.JoinControl * ConfigSetDomainLoader.ReplaceFile(25764);

            if (typeof(T) == typeof(byte)) {
                byte[][] data = (object)ConnectDirectory as byte[][];

                Buffer.BlockCopy(data[row], ConfigSetDomainLoader.ReplaceFile(25768), buffer, offset, rowSize);
                for (int x = offset; x < rowSize + offset; x += ConfigSetDomainLoader.ReplaceFile(25796)) {
                    byte v = buffer[x];
                    buffer[x] = buffer[x + ConfigSetDomainLoader.ReplaceFile(25772)];
                    buffer[x + ConfigSetDomainLoader.ReplaceFile(25776)] = buffer[x + ConfigSetDomainLoader.ReplaceFile(25780)];
                    buffer[x + ConfigSetDomainLoader.ReplaceFile(25784)] = buffer[x + ConfigSetDomainLoader.ReplaceFile(25788)];
                    buffer[x + ConfigSetDomainLoader.ReplaceFile(25792)] = v;
                }

                // Returning here keeps the int path below from also running on byte storage.
                return;
            }

            int[][] data2 = (object)
                ConnectDirectory as int[][];
            Buffer.BlockCopy(data2[row], ConfigSetDomainLoader.ReplaceFile(25800), buffer, offset, rowSize);
            for (int x = offset; x < rowSize + offset; x += ConfigSetDomainLoader.ReplaceFile(25812)) {
                byte v = buffer[x + ConfigSetDomainLoader.ReplaceFile(25804)];
                buffer[x + ConfigSetDomainLoader.ReplaceFile(25808)] = buffer[x];
                buffer[x] = v;
            }
        }
    }
}
