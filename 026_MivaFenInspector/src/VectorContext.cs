/*
 * A flat-array grid for T = byte or int that passes storage and most operations to an inner grid
 * in uriCount: an ImageContext for byte or a ServerList for int. The inner grid's array is cached
 * in data, and ConnectDirectory returns it as T[]. After every IncreaseAssistant the cache is read
 * again from the inner grid. Unlike ImageTable, FreeSolution writes row by row and reorders bytes
 * for both element types. Byte rows get a two-slot exchange, and int rows get a four-slot cycle.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents logical grid of signed or unsigned integer values, where logical coordinates of Value can be set, get independently from underlying memory layout of buffer.
    /// </summary>
    public class VectorContext<T> : OptionsTable where T : struct
    {
        /// <summary>
        /// Typed as object so one field can hold either array kind. It is set only from the inner
        /// grid's ConnectDirectory.
        /// </summary>
        private object data;

        #region Constructors

        /// <summary>
        /// Initializes class that represents logical grid of values, where logical coordinates of Value can be set, get independently from underlying memory layout of buffer.
        /// </summary>
        /// <param name="width">Logical width of Value.</param>
        /// <param name="height">Logical height of Value.</param>
        public VectorContext(int width, int height)
            : this(ConfigSetDomainLoader.ReplaceFile(25992), ConfigSetDomainLoader.ReplaceFile(25996), width, height)
        {
        }

        /// <summary>
        /// Initializes class that represents logical grid of values, where logical coordinates of Value can be set, get independently from underlying memory layout of buffer.
        /// </summary>
        public VectorContext()
            : this(ConfigSetDomainLoader.ReplaceFile(26000), ConfigSetDomainLoader.ReplaceFile(26004), ConfigSetDomainLoader.ReplaceFile(26008), ConfigSetDomainLoader.ReplaceFile(26012))
        {
        }

        /// <summary>
        /// Passes a null buffer. Only the int path forwards it to ServerList; ImageContext never
        /// receives it.
        /// </summary>
        internal VectorContext(int x, int y, int width, int height)
            : this((T[])null, x, y, width, height)
        {
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal VectorContext(T[] buffer, int x, int y, int width, int height)
        {
            // cancelEnabled is true for any nonzero loaded value.
            cancelEnabled = ConfigSetDomainLoader.ReplaceFile(26016) != 0;
            // Only byte and int are accepted. Any other struct type makes the constructor throw
            // ArgumentOutOfRangeException.
            if (typeof(T) == typeof(byte))
            {
                uriCount = new ImageContext(x, y, width, height);
                this.data = ((ImageContext)uriCount).ConnectDirectory;
            }
            else if (typeof(T) == typeof(int))
            {
                // The cast keeps a caller's int[] for T = int and leaves null as null.
                int[] values = buffer as int[];
                uriCount = new ServerList(values, x, y, width, height);
                this.data = ((ServerList)uriCount).ConnectDirectory;
            }
            else
            {
                throw new ArgumentOutOfRangeException(TextFileTokenDomainLoader.CloneDialog(28509));
            }
            // Copied after the inner grid is built, so both layers report the same settings.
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
        /// The logical size is stored, the inner grid is resized, and then the cache is refreshed.
        /// Leaving out the refresh would let ConnectDirectory return the array cached before the
        /// call.
        /// </summary>
        internal override void IncreaseAssistant(int x, int y, int width, int height)
        {
            variableLength = width;
            lastFilter = height;
            uriCount.IncreaseAssistant(x, y, width, height);
            if (typeof(T) == typeof(byte))
            {
                this.data = ((ImageContext)uriCount).ConnectDirectory;
            }
            else if (typeof(T) == typeof(int))
            {
                this.data = ((ServerList)uriCount).ConnectDirectory;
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
            // rowLength is in bytes, which is how Buffer.BlockCopy counts, so line * rowLength is
            // a byte offset into either array type. The scratch row is shared by every line.
            int rowLength = width * ConfigSetDomainLoader.ReplaceFile(25864);
            byte[] row = new byte[rowLength];
            if (typeof(T) == typeof(byte))
            {
                byte[] source = ConnectDirectory as byte[];
                // Byte rows are copied into the scratch row and exchanged there, so the grid's own
                // array is not reordered.
                for (int line = ConfigSetDomainLoader.ReplaceFile(25868); line < height; line += ConfigSetDomainLoader.ReplaceFile(25896))
                {
                    Buffer.BlockCopy(source, line * rowLength, row, ConfigSetDomainLoader.ReplaceFile(25872), rowLength);
                    for (int i = ConfigSetDomainLoader.ReplaceFile(25876); i < row.Length; i += ConfigSetDomainLoader.ReplaceFile(25888))
                    {
                        // In each group the byte at i moves to one offset and the byte from
                        // another offset moves into i.
                        byte swap = row[i + ConfigSetDomainLoader.ReplaceFile(25880)];
                        row[i + ConfigSetDomainLoader.ReplaceFile(25884)] = row[i];
                        row[i] = swap;
                    }
                    stream.Write(row, ConfigSetDomainLoader.ReplaceFile(25892), rowLength);
                }
            }
            else
            {
                int[] source = ConnectDirectory as int[];
                for (int line = ConfigSetDomainLoader.ReplaceFile(25900); line < height; line += ConfigSetDomainLoader.ReplaceFile(25944))
                {
                    Buffer.BlockCopy(source, line * rowLength, row, ConfigSetDomainLoader.ReplaceFile(25904), rowLength);
                    for (int i = ConfigSetDomainLoader.ReplaceFile(25908); i < row.Length; i += ConfigSetDomainLoader.ReplaceFile(25936))
                    {
                        // A four-slot cycle per group: the byte at i is saved, i takes a byte from
                        // one offset, another offset takes from a third, and the saved byte lands
                        // in the last slot.
                        byte swap = row[i];
                        row[i] = row[i + ConfigSetDomainLoader.ReplaceFile(25912)];
                        row[i + ConfigSetDomainLoader.ReplaceFile(25916)] = row[i + ConfigSetDomainLoader.ReplaceFile(25920)];
                        row[i + ConfigSetDomainLoader.ReplaceFile(25924)] = row[i + ConfigSetDomainLoader.ReplaceFile(25928)];
                        row[i + ConfigSetDomainLoader.ReplaceFile(25932)] = swap;
                    }
                    stream.Write(row, ConfigSetDomainLoader.ReplaceFile(25940), rowLength);
                }
            }
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SplitSymbol(int line, byte[] buffer, int offset, int count)
        {
            // The row is copied into buffer at offset, and only that span is reordered, using the
            // same exchanges as FreeSolution.
            int rowLength = rootAddress.JoinControl * ConfigSetDomainLoader.ReplaceFile(25948);
            if (typeof(T) == typeof(byte))
            {
                byte[] source = ConnectDirectory as byte[];
                Buffer.BlockCopy(source, line * rowLength, buffer, offset, rowLength);
                for (int i = offset; i < rowLength + offset; i += ConfigSetDomainLoader.ReplaceFile(25960))
                {
                    byte swap = buffer[i + ConfigSetDomainLoader.ReplaceFile(25952)];
                    buffer[i + ConfigSetDomainLoader.ReplaceFile(25956)] = buffer[i];
                    buffer[i] = swap;
                }
            }
            else
            {
                int[] source = ConnectDirectory as int[];
                Buffer.BlockCopy(source, line * rowLength, buffer, offset, rowLength);
                for (int i = offset; i < rowLength + offset; i += ConfigSetDomainLoader.ReplaceFile(25988))
                {
                    byte swap = buffer[i];
                    buffer[i] = buffer[i + ConfigSetDomainLoader.ReplaceFile(25964)];
                    buffer[i + ConfigSetDomainLoader.ReplaceFile(25968)] = buffer[i + ConfigSetDomainLoader.ReplaceFile(25972)];
                    buffer[i + ConfigSetDomainLoader.ReplaceFile(25976)] = buffer[i + ConfigSetDomainLoader.ReplaceFile(25980)];
                    buffer[i + ConfigSetDomainLoader.ReplaceFile(25984)] = swap;
                }
            }
        }

        #endregion
    }
}
