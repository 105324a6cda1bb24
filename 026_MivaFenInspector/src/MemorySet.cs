/*
 * Holds an image as a single flat T array by passing the work to an inner object in uriCount: an
 * OutlineToken for byte and a DialogDictionary for int, with every other T rejected. The
 * constructor and IncreaseAssistant cache that object's array in arrayData, and IncreaseAssistant
 * re-reads it after each resize so ConnectDirectory matches the delegate. Most overrides forward
 * straight to uriCount. The two output methods walk the flat array row by row at byte offsets,
 * copying each row to scratch space or the caller's buffer and reordering its bytes there.
 */
using System;
using System.IO;

namespace MivaFen.Inspector {
    public class MemorySet<T> : OptionsTable
        where T : struct {
        /// <summary>
        /// Typed as object because the delegate's array type differs with T; ConnectDirectory casts
        /// it back.
        /// </summary>
        private object arrayData;

        /// <summary>
        /// Only the size is given; the origin is loaded, and the call continues through the
        /// origin-and-size constructor.
        /// </summary>
        public MemorySet(int width, int height)
            : this(
                ConfigSetDomainLoader.ReplaceFile(25276),
                ConfigSetDomainLoader.ReplaceFile(25280), width, height) {
        }

        /// <summary>
        /// Origin and size all come from loaded values.
        /// </summary>
        public MemorySet()
            : this(ConfigSetDomainLoader.ReplaceFile(25284),
                ConfigSetDomainLoader.ReplaceFile(25288),
                ConfigSetDomainLoader.ReplaceFile(25292), ConfigSetDomainLoader.ReplaceFile(25296)) {
        }

        /// <summary>
        /// Null data goes on to the main constructor; only the int branch passes it along, to
        /// DialogDictionary.
        /// </summary>
        internal MemorySet(int originX, int originY, int width, int height)
            : this((T[])null, originX, originY, width, height) {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal MemorySet(T[] data, int originX, int originY, int width, int height) {
            cancelEnabled = ConfigSetDomainLoader.ReplaceFile(25300) != 0;

            // T is checked before anything except cancelEnabled is set, so any type other than
            // byte or int throws ArgumentOutOfRangeException.
            if (typeof(T) == typeof(byte)) {
                uriCount = new OutlineToken(originX, originY, width, height);
                arrayData = ((object)uriCount as OutlineToken).ConnectDirectory;
            }
            else if (typeof(T) == typeof(int)) {
                int[] words = (object)data as int[];
                uriCount = new DialogDictionary(words, originX, originY, width, height);
                arrayData = ((object)uriCount as DialogDictionary).ConnectDirectory;
            }
            else {
                throw new ArgumentOutOfRangeException(TextFileTokenDomainLoader.CloneDialog(28509));
            }

            // lineEnabled and logMap are taken from the delegate, while width and height are kept
            // locally for the row loops.
            lineEnabled = uriCount.QuoteRegistry;
            logMap = uriCount.AddEditor;
            variableLength =
                width;
            lastFilter = height;
        }

        /// <summary>
        /// 'as' returns null rather than throwing when the cached array isn't a T[].
        /// </summary>
        public T[] ConnectDirectory {
            get { return arrayData as T[]; }
        }

        internal override bool RebuildBookmark {
            get { return uriCount.RebuildBookmark; }
            set { uriCount.RebuildBookmark = value; }
        }

        /// <summary>
        /// The local size is updated first, then the delegate is resized and its array re-read;
        /// without the re-read, arrayData could still point at the array the delegate held before
        /// the call.
        /// </summary>
        internal override void IncreaseAssistant(int originX, int originY, int width, int height) {
            variableLength = width;
            lastFilter = height;
            uriCount.IncreaseAssistant(originX, originY, width, height);
            if (typeof(T) == typeof(byte)) {
                arrayData = ((object)uriCount as OutlineToken).ConnectDirectory;
            }
            else if (typeof(T) == typeof(int)) {
                arrayData = ((object)uriCount as DialogDictionary).ConnectDirectory;
            }
        }

        internal override TextFileEventArgs ExitEditor() {
            return uriCount.ExitEditor();
        }

        internal override bool DisableEditor(int x, int y) {
            return uriCount.DisableEditor(x, y);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override ServerManager DisconnectTreeNode(bool averageChannels) {
            return uriCount.
                DisconnectTreeNode(averageChannels);
        }

        /// <summary>
        /// Writes the <see cref="MemorySet{T}"/> to the specified <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="offsets">The chunk offsets.</param>
        /// <param name="sizes">The chunk sizes.</param>
        internal override void FreeSolution(Stream stream, int[] offsets, int[] sizes) {
            // Row count and width come from rootAddress, not from variableLength and lastFilter.
            // rowSize is in bytes, so i * rowSize is the byte offset of row i that BlockCopy
            // expects, even when the array is int[].
            int elementSize = rootAddress.JoinControl;
            int rowCount = rootAddress.DetachDirectory;
            int rowSize = elementSize * ConfigSetDomainLoader.ReplaceFile(25148);
            byte[] inputStream = new byte[rowSize];

            if (typeof(T) == typeof(byte)) {
                byte[] data = (object)ConnectDirectory as byte[];
                for (int i = ConfigSetDomainLoader.ReplaceFile(25152); i < rowCount; i += ConfigSetDomainLoader.ReplaceFile(25196)) {
                    Buffer.BlockCopy(data, i * rowSize, inputStream,
                        ConfigSetDomainLoader.ReplaceFile(25156),
                        rowSize);
                    // The same four-byte permutation as in DirectoryInfo is applied to each pixel
                    // in the scratch copy.
                    for (int j = ConfigSetDomainLoader.ReplaceFile(25160); j < rowSize; j += ConfigSetDomainLoader.ReplaceFile(25188)) {
                        byte v = inputStream[j];
                        inputStream[j] = inputStream[j + ConfigSetDomainLoader.ReplaceFile(25164)];
                        inputStream[j + ConfigSetDomainLoader.ReplaceFile(25168)] = inputStream[j + ConfigSetDomainLoader.ReplaceFile(25172)];
                        inputStream[j + ConfigSetDomainLoader.ReplaceFile(25176)] = inputStream[j + ConfigSetDomainLoader.ReplaceFile(25180)];
                        inputStream[j + ConfigSetDomainLoader.ReplaceFile(25184)] = v;
                    }

                    // Rows go out back to back in order, with nothing written between them.
                    stream.Write(inputStream, ConfigSetDomainLoader.ReplaceFile(25192), rowSize);
                }
            }
            else {
                int[] data = (object)ConnectDirectory as int[];
                for (int i = ConfigSetDomainLoader.ReplaceFile(25200); i < rowCount; i += ConfigSetDomainLoader.ReplaceFile(25228)) {
                    Buffer.BlockCopy(data, i * rowSize, inputStream,
                        ConfigSetDomainLoader.ReplaceFile(25204), rowSize);
                    // For int storage, one swap of a pair of bytes per group changes the byte
                    // order of each word.
                    for (int j = ConfigSetDomainLoader.ReplaceFile(25208); j < inputStream.Length; j += ConfigSetDomainLoader.ReplaceFile(25220)) {
                        byte v = inputStream[j + ConfigSetDomainLoader.ReplaceFile(25212)];
                        inputStream[j + ConfigSetDomainLoader.ReplaceFile(25216)] = inputStream[j];
                        inputStream[j] = v;
                    }

                    stream.Write(inputStream, ConfigSetDomainLoader.ReplaceFile(25224), rowSize);
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void SplitSymbol(int row, byte[] buffer, int offset, int count) {
            // Copies row number row from byte offset row * rowSize into buffer at offset and
            // reorders each pixel's bytes there, so the image itself is unchanged. buffer must
            // hold offset + rowSize bytes or BlockCopy throws.
            int rowSize = rootAddress.JoinControl * ConfigSetDomainLoader.ReplaceFile(25232);

            if (typeof(T) == typeof(byte)) {
                byte[] data = (object)ConnectDirectory as byte[];
                Buffer.BlockCopy(data, row * rowSize, buffer, offset, rowSize);
                for (int i = offset; i < rowSize + offset; i += ConfigSetDomainLoader.ReplaceFile(25260)) {
                    byte v = buffer[i];
                    buffer[i] = buffer[i + ConfigSetDomainLoader.ReplaceFile(25236)];
                    buffer[i + ConfigSetDomainLoader.ReplaceFile(25240)] = buffer[i + ConfigSetDomainLoader.ReplaceFile(25244)];
                    buffer[i + ConfigSetDomainLoader.ReplaceFile(25248)] = buffer[i + ConfigSetDomainLoader.ReplaceFile(25252)];
                    buffer[i + ConfigSetDomainLoader.ReplaceFile(25256)] = v;
                }
            }
            else {
                int[] data = (object)ConnectDirectory as int[];
                Buffer.BlockCopy(data, row * rowSize, buffer, offset, rowSize);
                for (int i = offset; i < rowSize + offset; i += ConfigSetDomainLoader.ReplaceFile(25272)) {
                    byte v = buffer[i + ConfigSetDomainLoader.ReplaceFile(25264)];
                    buffer[i + ConfigSetDomainLoader.ReplaceFile(25268)] = buffer[i];
                    buffer[i] = v;
                }
            }
        }
    }
}
