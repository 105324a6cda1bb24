/*
 * Buffers a seekable input stream into a growing in-memory byte array and decodes big-endian
 * values from it, pulling more data from the stream only when a read runs past the bytes buffered
 * so far. Reads go through the DirectorySet interface, whose explicit members forward to the
 * virtual methods here. All readers share the buffer, the filled-byte count, the read position and
 * the end-of-stream flag. The fast paths index the buffer directly; the slow paths fall back to
 * SearchClient, which triggers BatchBuildOptions and, through it, DetachMenu to enlarge the
 * buffer. Every write method throws, so the reader is read-only.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Android
{
    internal class VectorLoader : DirectorySet
    {
        internal const int handlerID = 0;
        internal const int wrapperHandle = 1;

        /// <summary>
        /// Buffered bytes; only the first activeOptions entries hold stream data. Set to null by
        /// ResolveNode.
        /// </summary>
        private byte[]? previousReason;
        /// <summary>
        /// Set once the stream has returned no more bytes; after that no further filling is
        /// attempted.
        /// </summary>
        private bool fontHeader;
        /// <summary>
        /// Step by which DetachMenu enlarges the buffer.
        /// </summary>
        private readonly int pathCount;
        /// <summary>
        /// Source stream; dropped once the end is reached or on ResolveNode.
        /// </summary>
        private Stream? idPosition;
        /// <summary>
        /// Number of bytes read from the stream into the buffer so far.
        /// </summary>
        private int activeOptions;
        /// <summary>
        /// Upper bound on the buffer length enforced by DetachMenu.
        /// </summary>
        private readonly int sessionDisposed;
        /// <summary>
        /// Current read position within the buffer; it may sit past activeOptions while the end has
        /// not been reached yet.
        /// </summary>
        private int keywordsSet;

        /// <summary>
        /// Arguments are the stream, the initial buffer size, the growth step and the maximum
        /// buffer size. A negative initial size, a non-positive step or maximum, or a null stream
        /// throws ArgumentException.
        /// </summary>
        internal VectorLoader(Stream handlerID, int wrapperHandle, int previousReason, int fontHeader)
        {
            if (wrapperHandle < 0 || previousReason <= 0 || fontHeader <= 0 || handlerID == null)
            {
                throw new ArgumentException();
            }
            idPosition = handlerID;
            // Initial and maximum sizes each get one extra byte unless that would overflow, so
            // int.MaxValue stays as it is.
            if (wrapperHandle < int.MaxValue)
            {
                wrapperHandle++;
            }
            this.previousReason = new byte[wrapperHandle];
            pathCount = previousReason;
            if (fontHeader < int.MaxValue)
            {
                fontHeader++;
            }
            sessionDisposed = fontHeader;
            keywordsSet = 0;
            activeOptions = 0;
            this.fontHeader = false;
        }

        /// <summary>
        /// Uses a 262144-byte initial buffer (262145 after the extra byte), a 262144-byte growth
        /// step and no practical size cap.
        /// </summary>
        internal VectorLoader(Stream handlerID) : this(handlerID, 262144, 262144, int.MaxValue)
        {
        }

        /// <summary>
        /// The explicit DirectorySet members below only forward to the internal virtual members, so
        /// subclasses change behaviour by overriding those.
        /// </summary>
        int DirectorySet.BatchBuildDirectory { get => BatchBuildDirectory; }

        int DirectorySet.ExitCondition { get => ExitCondition; }

        byte DirectorySet.ChangeGroup()
        {
            return ChangeGroup();
        }

        byte DirectorySet.ReplaceView()
        {
            return ReplaceView();
        }

        short DirectorySet.DeployTeltanex()
        {
            return DeployTeltanex();
        }

        int DirectorySet.GeneratePlugin()
        {
            return GeneratePlugin();
        }

        int DirectorySet.SearchStream()
        {
            return SearchStream();
        }

        long DirectorySet.DisconnectTreeNode()
        {
            return DisconnectTreeNode();
        }

        long DirectorySet.DeployActivator()
        {
            return DeployActivator();
        }

        double DirectorySet.ShowControl()
        {
            return ShowControl();
        }

        double DirectorySet.ViewDeployment()
        {
            return ViewDeployment();
        }

        int DirectorySet.DisableCondition(int handlerID)
        {
            return DisableCondition(handlerID);
        }

        void DirectorySet.NavigateEditor(int handlerID)
        {
            NavigateEditor(handlerID);
        }

        void DirectorySet.BatchBuildDeployment(int handlerID)
        {
            BatchBuildDeployment(handlerID);
        }

        void DirectorySet.ShowFunction(int handlerID)
        {
            ShowFunction(handlerID);
        }

        void DirectorySet.IncreaseServer(long handlerID)
        {
            IncreaseServer(handlerID);
        }

        void DirectorySet.DeleteMenu(double handlerID)
        {
            DeleteMenu(handlerID);
        }

        void DirectorySet.UncheckAssembly(double handlerID)
        {
            UncheckAssembly(handlerID);
        }

        void DirectorySet.DisableAssembly()
        {
            DisableAssembly();
        }

        void DirectorySet.ResolveNode()
        {
            ResolveNode();
        }

        int DirectorySet.ExitOptions()
        {
            return ExitOptions();
        }

        void DirectorySet.EditDisk(int handlerID)
        {
            EditDisk(handlerID);
        }

        byte DirectorySet.SearchClient()
        {
            return SearchClient();
        }

        void DirectorySet.UncheckComponent(byte[] handlerID, int wrapperHandle, int previousReason)
        {
            UncheckComponent(handlerID, wrapperHandle, previousReason);
        }

        void DirectorySet.CopyMenu(byte handlerID)
        {
            CopyMenu(handlerID);
        }

        /// <summary>
        /// Reports the current read position.
        /// </summary>
        internal virtual int ExitCondition => keywordsSet;

        internal virtual int BatchBuildDirectory => 0;

        internal virtual void ResolveNode()
        {
            // Releases the buffer; after this every read method fails on the null buffer.
            previousReason = null;
            if(!fontHeader)
            {
                idPosition = null;
            }
        }

        internal virtual void EditDisk(int handlerID)
        {
            // Before the end is reached, a position past the buffered data is accepted and filled
            // in by later reads; after the end it must lie within the data.
            if (fontHeader && handlerID > activeOptions)
            {
                throw new IOException();
            }
            keywordsSet = handlerID;
        }

        /// <summary>
        /// Drains the whole stream into the buffer and returns the total byte count.
        /// </summary>
        internal virtual int ExitOptions()
        {
            while (!fontHeader)
            {
                BatchBuildOptions();
            }
            return activeOptions;
        }

        internal virtual byte ChangeGroup()
        {
            return SearchClient();
        }

        internal virtual byte SearchClient()
        {
            // Keeps filling until the byte at the read position is buffered or the stream ends.
            while (!fontHeader && keywordsSet >= activeOptions)
            {
                BatchBuildOptions();
            }
            // Position exactly at the end of the data means end of stream; a position beyond it
            // comes from an earlier seek or skip past the end.
            if (keywordsSet == activeOptions)
            {
                throw new IOException();
            }
            if (keywordsSet > activeOptions)
            {
                throw new IOException(QueueTree.EditDockingPane(516402));
            }
            return previousReason![keywordsSet++];
        }

        /// <summary>
        /// Copies count bytes (previousReason) from the read position into the destination array at
        /// the given offset, filling first as needed; throws if the stream ends before enough bytes
        /// exist.
        /// </summary>
        internal virtual void UncheckComponent(byte[] handlerID, int wrapperHandle, int previousReason)
        {
            while (!fontHeader && keywordsSet + previousReason > activeOptions)
            {
                BatchBuildOptions();
            }
            if (keywordsSet + previousReason > activeOptions)
            {
                throw new IOException();
            }
            Array.Copy(this.previousReason!, keywordsSet, handlerID, wrapperHandle, previousReason);
            keywordsSet += previousReason;
        }

        /// <summary>
        /// Single-byte read that skips the fill loop when the byte is already buffered.
        /// </summary>
        internal virtual byte ReplaceView()
        {
            if (keywordsSet < activeOptions)
            {
                return previousReason![keywordsSet++];
            }
            return SearchClient();
        }

        /// <summary>
        /// Big-endian signed 16-bit read; the fast path needs two buffered bytes. Bytes FF FE give
        /// 0xFFFE, which the short cast turns into -2.
        /// </summary>
        internal virtual short DeployTeltanex()
        {
            if (keywordsSet + 1 < activeOptions)
            {
                return (short)(previousReason![keywordsSet++] << 8 | 0xff & previousReason[keywordsSet++]);
            }
            return (short)(SearchClient() << 8 | SearchClient());
        }

        /// <summary>
        /// Same two bytes as DeployTeltanex but left as an int, so FF FE gives 65534.
        /// </summary>
        internal virtual int GeneratePlugin()
        {
            if (keywordsSet + 1 < activeOptions)
            {
                return (0xff & previousReason![keywordsSet++]) << 8 | 0xff & previousReason[keywordsSet++];
            }
            return SearchClient() << 8 | SearchClient();
        }

        /// <summary>
        /// Big-endian signed 32-bit read; the fast path needs four buffered bytes (position + 3
        /// &lt; filled count).
        /// </summary>
        internal virtual int SearchStream()
        {
            if (keywordsSet + 3 < activeOptions)
            {
                return previousReason![keywordsSet++] << 24 | (0xff & previousReason[keywordsSet++]) << 16 | (0xff & previousReason[keywordsSet++]) << 8 | 0xff & previousReason[keywordsSet++];
            }
            return SearchClient() << 24 | SearchClient() << 16 | SearchClient() << 8 | SearchClient();
        }

        /// <summary>
        /// Unsigned 32-bit read: the int result is masked into a long, so bytes FF FF FF FF give
        /// 4294967295 instead of -1.
        /// </summary>
        internal virtual long DisconnectTreeNode()
        {
            if (keywordsSet + 3 < activeOptions)
            {
                return 4294967295L & (previousReason![keywordsSet++] << 24 | (0xff & previousReason[keywordsSet++]) << 16 | (0xff & previousReason[keywordsSet++]) << 8 | 0xff & previousReason[keywordsSet++]);
            }
            return 4294967295L & (SearchClient() << 24 | SearchClient() << 16 | SearchClient() << 8 | SearchClient());
        }

        /// <summary>
        /// Big-endian signed 64-bit read; the fast path needs eight buffered bytes.
        /// </summary>
        internal virtual long DeployActivator()
        {
            if (keywordsSet + 7 < activeOptions)
            {
                return ((long)previousReason![keywordsSet++] << 56 | (long)previousReason[keywordsSet++] << 48 | (long)previousReason[keywordsSet++] << 40 | (long)previousReason[keywordsSet++] << 32 | (long)previousReason[keywordsSet++] << 24 | (long)previousReason[keywordsSet++] << 16 | (long)previousReason[keywordsSet++] << 8 | previousReason[keywordsSet++]);
            }
            return ((long)SearchClient() << 56 | (long)SearchClient() << 48 | (long)SearchClient() << 40 | (long)SearchClient() << 32 | (long)SearchClient() << 24 | (long)SearchClient() << 16 | (long)SearchClient() << 8 | SearchClient());
        }

        internal virtual double ShowControl()
        {
            int num;
            if (keywordsSet + 3 < activeOptions)
            {
                num = previousReason![keywordsSet++] << 24 | (0xff & previousReason[keywordsSet++]) << 16 | (0xff & previousReason[keywordsSet++]) << 8 | 0xff & previousReason[keywordsSet++];
            }
            else
            {
                num = SearchClient() << 24 | SearchClient() << 16 | SearchClient() << 8 | SearchClient();
            }
            // Reinterprets the 32-bit pattern as a float; GetBytes and ToSingle use the same
            // machine byte order, so the bits pass through unchanged before the float is widened
            // to double.
            return BitConverter.ToSingle(BitConverter.GetBytes(num), 0);
        }

        internal virtual double ViewDeployment()
        {
            long num;
            if (keywordsSet + 7 < activeOptions)
            {
                num = ((long)previousReason![keywordsSet++] << 56 | (long)previousReason[keywordsSet++] << 48 | (long)previousReason[keywordsSet++] << 40 | (long)previousReason[keywordsSet++] << 32 | (long)previousReason[keywordsSet++] << 24 | (long)previousReason[keywordsSet++] << 16 | (long)previousReason[keywordsSet++] << 8 | previousReason[keywordsSet++]);
            }
            else
            {
                num = ((long)SearchClient() << 56 | (long)SearchClient() << 48 | (long)SearchClient() << 40 | (long)SearchClient() << 32 | (long)SearchClient() << 24 | (long)SearchClient() << 16) | (long)SearchClient() << 8 | SearchClient();
            }
            // Reinterprets the 64-bit pattern as a double in the same way.
            return BitConverter.ToDouble(BitConverter.GetBytes(num), 0);
        }

        /// <summary>
        /// Skips ahead by the given count and returns it; the bound is checked only once the end is
        /// known, otherwise later reads fill the gap.
        /// </summary>
        internal virtual int DisableCondition(int handlerID)
        {
            if (fontHeader && keywordsSet + handlerID > activeOptions)
            {
                throw new IOException();
            }
            keywordsSet += handlerID;
            return handlerID;
        }

        internal virtual void DisableAssembly()
        {
        }

        /// <summary>
        /// Writing is not supported; each write method throws IOException.
        /// </summary>
        internal virtual void CopyMenu(byte handlerID)
        {
            throw new IOException(QueueTree.EditDockingPane(516441));
        }

        internal virtual void NavigateEditor(int handlerID)
        {
            throw new IOException(QueueTree.EditDockingPane(516441));
        }

        internal virtual void BatchBuildDeployment(int handlerID)
        {
            throw new IOException(QueueTree.EditDockingPane(516441));
        }

        internal virtual void ShowFunction(int handlerID)
        {
            throw new IOException(QueueTree.EditDockingPane(516441));
        }

        internal virtual void IncreaseServer(long handlerID)
        {
            throw new IOException(QueueTree.EditDockingPane(516441));
        }

        internal virtual void DeleteMenu(double handlerID)
        {
            throw new IOException(QueueTree.EditDockingPane(516441));
        }

        internal virtual void UncheckAssembly(double handlerID)
        {
            throw new IOException(QueueTree.EditDockingPane(516441));
        }

        /// <summary>
        /// Enlarges the buffer by the growth step, capped at the maximum. Example: length 262145,
        /// step 262144, no cap gives length 524289.
        /// </summary>
        private void DetachMenu()
        {
            byte[] array;
            int count = pathCount;
            if (previousReason!.Length + count > sessionDisposed)
            {
                count = sessionDisposed - previousReason.Length;
            }
            // No room left under the cap throws IOException whose message includes the maximum.
            if (count <= 0)
            {
                throw new IOException(QueueTree.EditDockingPane(516460) + sessionDisposed.ToString() + QueueTree.EditDockingPane(30666));
            }
            try
            {
                array = new byte[previousReason.Length + count];
            }
            catch (OutOfMemoryException)
            {
                // An allocation failure is reported as IOException so callers see a single
                // exception type.
                throw new IOException(QueueTree.EditDockingPane(516517));
            }
            // Only the filled prefix is copied; the rest of the old array holds no stream data.
            Array.Copy(previousReason, 0, array, 0, activeOptions);
            previousReason = array;
        }

        private void BatchBuildOptions()
        {
            if (fontHeader)
            {
                throw new ArgumentException(QueueTree.EditDockingPane(516584));
            }
            int num;
            // Requests everything remaining in the stream, which requires a stream that reports
            // Length and Position.
            long num2 = idPosition!.Length - idPosition!.Position;
            int count = (int)num2;
            if (count == 0)
            {
                // With nothing reported as remaining, asking for one byte lets Read return 0 and
                // so detect the end.
                count = 1;
            }
            // Grows repeatedly until the requested bytes fit after the filled part.
            while (activeOptions + count > previousReason!.Length)
            {
                DetachMenu();
            }
            // Read may return fewer bytes than requested, so it is repeated until the request is
            // met or a read returns nothing.
            do
            {
                num = idPosition.Read(previousReason, activeOptions, count);
                if (num > 0)
                {
                    activeOptions += num;
                    count -= num;
                }
            }
            while (count > 0 && num > 0);
            // Only a read that returns no bytes marks the end. A request filled exactly leaves the
            // flag clear, so the next call asks for one byte and then sets it.
            if (num <= 0)
            {
                fontHeader = true;
                idPosition = null;
            }
        }
    }
}
