/*
 * Wraps a flat, single-array grid whose element type T must be byte or int, and hands most of the
 * work to an inner grid held in uriCount: a MenuLayout for byte or an EmulatorSet for int. The
 * constructors all chain down to the buffer-taking one. It picks the inner grid, copies that
 * grid's array into data, and copies its settings into lineEnabled and logMap. Calls that resize,
 * validate or report are forwarded to the inner grid. After each resize the cached array is read
 * again, so ConnectDirectory stays in step. FreeSolution and SplitSymbol turn rows into bytes for
 * a stream or a caller buffer, and for int data they reorder the bytes inside each fixed-size
 * group.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents logical grid of signed or unsigned integer values, where logical coordinates of Value can be set, get independently from underlying memory layout of buffer.
    /// </summary>
    public class ImageTable<T> : OptionsTable where T : struct
    {
        /// <summary>
        /// Held as object so that one field can carry either a byte[] or an int[]. ConnectDirectory
        /// casts it back to T[].
        /// </summary>
        private object data;

        #region Constructors

        /// <summary>
        /// Initializes class that represents logical grid of values, where logical coordinates of Value can be set, get independently from underlying memory layout of buffer.
        /// </summary>
        /// <param name="width">Logical width of Value.</param>
        /// <param name="height">Logical height of Value.</param>
        public ImageTable(int width, int height)
            : this(ConfigSetDomainLoader.ReplaceFile(28732), ConfigSetDomainLoader.ReplaceFile(28736), width, height)
        {
        }

        /// <summary>
        /// Initializes class that represents logical grid of values, where logical coordinates of Value can be set, get independently from underlying memory layout of buffer.
        /// </summary>
        public ImageTable()
            : this(ConfigSetDomainLoader.ReplaceFile(28740), ConfigSetDomainLoader.ReplaceFile(28744), ConfigSetDomainLoader.ReplaceFile(28748), ConfigSetDomainLoader.ReplaceFile(28752))
        {
        }

        /// <summary>
        /// The buffer is null here. On the int path EmulatorSet receives null values, and on the
        /// byte path the buffer is never used.
        /// </summary>
        internal ImageTable(int x, int y, int width, int height)
            : this((T[])null, x, y, width, height)
        {
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ImageTable(T[] buffer, int x, int y, int width, int height)
        {
            // Any nonzero loaded value turns cancelEnabled on.
            cancelEnabled = ConfigSetDomainLoader.ReplaceFile(28756) != 0;
            // typeof(T) is compared for each closed generic type. Only byte and int pass, so a
            // grid of any other struct, such as short, throws ArgumentOutOfRangeException at
            // construction.
            if (typeof(T) == typeof(byte))
            {
                // MenuLayout gets only the coordinates, so a buffer passed with T = byte is
                // dropped.
                uriCount = new MenuLayout(x, y, width, height);
                this.data = ((MenuLayout)uriCount).ConnectDirectory;
            }
            else if (typeof(T) == typeof(int))
            {
                // For T = int, T[] is int[], so the cast keeps a supplied array, and null stays
                // null.
                int[] values = buffer as int[];
                uriCount = new EmulatorSet(values, x, y, width, height);
                this.data = ((EmulatorSet)uriCount).ConnectDirectory;
            }
            else
            {
                throw new ArgumentOutOfRangeException(TextFileTokenDomainLoader.CloneDialog(28509));
            }
            // Read after the inner grid exists, so the outer settings match those the inner grid
            // chose for itself.
            lineEnabled = uriCount.QuoteRegistry;
            logMap = uriCount.AddEditor;
            variableLength = width;
            lastFilter = height;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns matrix elements as array.
        /// </summary>
        public T[] ConnectDirectory
        {
            // Yields the array last cached from the inner grid, typed as T[].
            get { return data as T[]; }
        }

        internal override bool RebuildBookmark
        {
            get { return uriCount.RebuildBookmark; }
            set { uriCount.RebuildBookmark = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The logical size is stored first and then the inner grid is resized. The cache is
        /// refreshed last; without that step ConnectDirectory would keep returning the array read
        /// before this call.
        /// </summary>
        internal override void IncreaseAssistant(int x, int y, int width, int height)
        {
            variableLength = width;
            lastFilter = height;
            uriCount.IncreaseAssistant(x, y, width, height);
            if (typeof(T) == typeof(byte))
            {
                this.data = ((MenuLayout)uriCount).ConnectDirectory;
            }
            else if (typeof(T) == typeof(int))
            {
                this.data = ((EmulatorSet)uriCount).ConnectDirectory;
            }
        }

        internal override TextFileEventArgs ExitEditor()
        {
            return uriCount.ExitEditor();
        }

        internal override bool DisableEditor(int width, int height)
        {
            return uriCount.DisableEditor(width, height);
        }

        internal override void FreeSolution(Stream stream, int[] offsets, int[] lengths)
        {
            int width = rootAddress.JoinControl;
            int height = rootAddress.DetachDirectory;
            // rowLength is a byte count: width times a loaded per-element factor. Buffer.BlockCopy
            // also measures offsets in bytes, so line * rowLength finds the start of that row in
            // the int array as well.
            int rowLength = width * ConfigSetDomainLoader.ReplaceFile(28644);
            if (typeof(T) == typeof(byte))
            {
                byte[] source = ConnectDirectory as byte[];
                // Byte grids go out in a single Write of rowLength * height bytes with no
                // reordering. The size comes from rootAddress, not from variableLength and
                // lastFilter.
                stream.Write(source, ConfigSetDomainLoader.ReplaceFile(28648), rowLength * height);
            }
            else
            {
                // A scratch row is reused for every line, so the stream gets reordered copies
                // while ConnectDirectory is left unchanged.
                byte[] row = new byte[rowLength];
                int[] source = ConnectDirectory as int[];
                for (int line = ConfigSetDomainLoader.ReplaceFile(28652); line < height; line += ConfigSetDomainLoader.ReplaceFile(28696))
                {
                    Buffer.BlockCopy(source, line * rowLength, row, ConfigSetDomainLoader.ReplaceFile(28656), rowLength);
                    for (int i = ConfigSetDomainLoader.ReplaceFile(28660); i < row.Length; i += ConfigSetDomainLoader.ReplaceFile(28688))
                    {
                        // Each group's byte at i is moved to one offset and the byte from another
                        // offset is moved into i. Then a second pair of offsets is exchanged the
                        // same way.
                        byte swap = row[i + ConfigSetDomainLoader.ReplaceFile(28664)];
                        row[i + ConfigSetDomainLoader.ReplaceFile(28668)] = row[i];
                        row[i] = swap;
                        swap = row[i + ConfigSetDomainLoader.ReplaceFile(28672)];
                        row[i + ConfigSetDomainLoader.ReplaceFile(28676)] = row[i + ConfigSetDomainLoader.ReplaceFile(28680)];
                        row[i + ConfigSetDomainLoader.ReplaceFile(28684)] = swap;
                    }
                    stream.Write(row, ConfigSetDomainLoader.ReplaceFile(28692), rowLength);
                }
            }
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SplitSymbol(int line, byte[] buffer, int offset, int count)
        {
            // Copies row line from the flat array into buffer starting at offset. Byte rows are
            // copied as they are.
            int rowLength = rootAddress.JoinControl * ConfigSetDomainLoader.ReplaceFile(28700);
            if (typeof(T) == typeof(byte))
            {
                byte[] source = ConnectDirectory as byte[];
                Buffer.BlockCopy(source, line * rowLength, buffer, offset, rowLength);
            }
            else
            {
                int[] source = ConnectDirectory as int[];
                Buffer.BlockCopy(source, line * rowLength, buffer, offset, rowLength);
                // The loop bound rowLength + offset limits the reordering to the bytes just
                // copied. Bytes in buffer before offset are left alone.
                for (int i = offset; i < rowLength + offset; i += ConfigSetDomainLoader.ReplaceFile(28728))
                {
                    byte swap = buffer[i + ConfigSetDomainLoader.ReplaceFile(28704)];
                    buffer[i + ConfigSetDomainLoader.ReplaceFile(28708)] = buffer[i];
                    buffer[i] = swap;
                    swap = buffer[i + ConfigSetDomainLoader.ReplaceFile(28712)];
                    buffer[i + ConfigSetDomainLoader.ReplaceFile(28716)] = buffer[i + ConfigSetDomainLoader.ReplaceFile(28720)];
                    buffer[i + ConfigSetDomainLoader.ReplaceFile(28724)] = swap;
                }
            }
        }

        #endregion
    }
}
