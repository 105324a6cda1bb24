/*
 * Reads a binary stream into a NetworkQueue. FindBuilder first reads a header with FindCommand
 * from the stream's current position, then uses three offsets from that header to seek to a
 * QueueStack record, a zero-terminated name and an integer table. ProcessDrive, DisposeDomain and
 * CheckTemplate each seek to an absolute position before reading, so their order does not matter,
 * but all of them depend on the header read first. The header and record values are then copied,
 * combined or scaled into the returned object.
 */
using System;
using System.IO;

namespace MivaFen.Mono
{
    internal class BuilderQueue
    {
        /// <summary>
        /// Path given to the constructor; used only to build a fallback name when the stream's
        /// stored name is empty.
        /// </summary>
        protected string rootPath;

        internal BuilderQueue(string rootPath)
        {
            this.rootPath = rootPath;
        }

        internal NetworkQueue FindBuilder(Stream rootPath)
        {
            ToolbarSettings headerBuffer = new ToolbarSettings(rootPath);

            // Reads the header from the current stream position, so the stream must be positioned
            // at the header before FindBuilder is called.
            ViewInvoker builderHeader = this.FindCommand(headerBuffer);
            // timerInstance, firstContainer and filterList are absolute offsets taken from the
            // header; the helpers seek to them.
            QueueStack nameBuilder = this.ProcessDrive(headerBuffer, builderHeader.timerInstance);
            string originationBuilder = this.DisposeDomain(headerBuffer, builderHeader.firstContainer);
            // An empty string means the stored name's first byte was zero.
            if (originationBuilder == "")
            {
                // LastIndexOf returns -1 when the marker is missing, so adding 1 makes the start 0
                // in that case.
                int relativeBuilder = this.rootPath.LastIndexOf(ResourceList.FindBuilder(70081)) + 1;
                int counterBuilder = this.rootPath.LastIndexOf(ResourceList.FindBuilder(24475));
                if (counterBuilder == -1)
                {
                    // With no end marker the name runs to the end of the path; if neither marker
                    // is present, the whole path is used.
                    counterBuilder = this.rootPath.Length;
                }

                originationBuilder = this.rootPath.Substring(relativeBuilder, counterBuilder - relativeBuilder);
            }

            // The table covers the entries from sessionLength to nextLock inclusive, one integer
            // each; with 32 and 126 it holds 95 values.
            int[] widthBuilder = this.CheckTemplate(headerBuffer, builderHeader.filterList, builderHeader.sessionLength, builderHeader.nextLock);
            NetworkQueue rootNetwork = new NetworkQueue();
            rootNetwork.DisposeNetwork = originationBuilder;
            // True when the low bit of queryList is set or when urlInitialized equals rootHandler;
            // either condition is enough.
            rootNetwork.DisconnectPartition = (builderHeader.queryList & 1) == 1 || builderHeader.urlInitialized == builderHeader.rootHandler;
            rootNetwork.EditBitmap = builderHeader.lineInitialized;
            rootNetwork.PrintWindow = nameBuilder.addressHeader;
            rootNetwork.ClearMethod = nameBuilder.queryHandle;
            // Four values derived from the header and record; for example, queryHandle 200,
            // rootHandler 900 and lineInitialized 700 give [-20 or -100, -205, 910, 705].
            rootNetwork.AllocateTreeNode = new double[] { rootNetwork.DisconnectPartition ? -20 : -100, -(nameBuilder.queryHandle + 5), builderHeader.rootHandler + 10, builderHeader.lineInitialized + 5 };
            // Scales the stored value down by ten, so 120 becomes 12.
            rootNetwork.ProcessSymbol = nameBuilder.messageMap / 10.0f;
            rootNetwork.CopySymbol = 80;
            rootNetwork.OpenQueue = nameBuilder.lockHandle;
            rootNetwork.ResolvePane = builderHeader.sessionLength;
            rootNetwork.FindToolbar = builderHeader.nextLock;

            double disposeControl = 0;
            // Maps table slot i - sessionLength to registry index i; with sessionLength 32,
            // widthBuilder[0] lands in OrderRegistry[32]. If nextLock is below sessionLength, the
            // loop does not run.
            for (int i = builderHeader.sessionLength; i <= builderHeader.nextLock; i++)
            {
                rootNetwork.OrderRegistry[i] = widthBuilder[i - builderHeader.sessionLength];
                // Entry 32 is also copied to DisposeControl; it stays 0 when 32 lies outside the
                // range.
                if (i == 32)
                {
                    disposeControl = widthBuilder[i - builderHeader.sessionLength];
                }
            }

            rootNetwork.DisposeControl = disposeControl;

            return rootNetwork;
        }

        /// <summary>
        /// Every read advances the stream, so the initializer order is the on-disk field order;
        /// reordering any line shifts every later field.
        /// </summary>
        private ViewInvoker FindCommand(VectorFactory rootPath)
        {
            return new ViewInvoker()
            {
                rootPath = rootPath.ProcessDrive(),
                captionCollection = rootPath.CheckTemplate(),
                addressHeader = rootPath.SearchBitmap(60),
                lockHandle = rootPath.ProcessDrive(),
                nextWrapper = rootPath.ProcessDrive(),
                queryHandle = rootPath.ProcessDrive(),
                messageMap = rootPath.ProcessDrive(),
                lineInitialized = rootPath.ProcessDrive(),
                currentName = rootPath.ProcessDrive(),
                addressInstance = rootPath.ProcessDrive(),
                nodeID = (byte)rootPath.CloneView(),
                lockAvailable = (byte)rootPath.CloneView(),
                filterAvailable = (byte)rootPath.CloneView(),
                timerCount = rootPath.ProcessDrive(),
                colorSet = (byte)rootPath.CloneView(),
                generatorDisposed = rootPath.ProcessDrive(),
                keywordsToken = rootPath.ProcessDrive(),
                queryList = (byte)rootPath.CloneView(),
                urlInitialized = rootPath.ProcessDrive(),
                rootHandler = rootPath.ProcessDrive(),
                sessionLength = (byte)rootPath.CloneView(),
                nextLock = (byte)rootPath.CloneView(),
                timerHandle = (byte)rootPath.CloneView(),
                outputHandle = (byte)rootPath.CloneView(),
                nameCount = rootPath.ProcessDrive(),
                uriInstance = rootPath.CheckTemplate(),
                lastLog = rootPath.CheckTemplate(),
                managerAvailable = rootPath.CheckTemplate(),
                cancelHeader = rootPath.CheckTemplate(),
                activeCategory = rootPath.ProcessDrive(),
                timerInstance = rootPath.CheckTemplate(),
                filterList = rootPath.CheckTemplate(),
                activeReason = rootPath.CheckTemplate(),
                wrapperSet = rootPath.CheckTemplate(),
                lockList = rootPath.CheckTemplate(),
                firstContainer = rootPath.CheckTemplate()
            };
        }


        /// <summary>
        /// Seeks to the absolute offset, then reads the fixed sequence of fields; the initializer
        /// order again matches the stored layout.
        /// </summary>
        private QueueStack ProcessDrive(VectorFactory rootPath, long captionCollection)
        {
            rootPath.NavigateImage.Seek(captionCollection, SeekOrigin.Begin);
            return new QueueStack()
            {
                rootPath = rootPath.ProcessDrive(),
                captionCollection = rootPath.SearchBitmap(12),
                addressHeader = rootPath.ProcessDrive(),
                lockHandle = rootPath.ProcessDrive(),
                nextWrapper = rootPath.ProcessDrive(),
                queryHandle = rootPath.ProcessDrive(),
                messageMap = rootPath.FindCommand(),
                lineInitialized = rootPath.FindCommand(),
                currentName = rootPath.FindCommand(),
                addressInstance = rootPath.FindCommand(),
                nodeID = rootPath.FindCommand(),
                lockAvailable = rootPath.FindCommand(),
                filterAvailable = rootPath.FindCommand()
            };
        }

        private string DisposeDomain(VectorFactory rootPath, long captionCollection)
        {
            // The seek makes this read independent of where the previous helper left the stream.
            rootPath.NavigateImage.Seek(captionCollection, SeekOrigin.Begin);
            byte[] buffer = rootPath.SearchBitmap(256);
            int length = 0;
            // Scans for the first zero byte and stops after at most 256 bytes; if there is no
            // zero, all 256 bytes are decoded.
            for (; length < 256; length++)
            {
                if (buffer[length] == 0)
                {
                    break;
                }
            }
            return QueueProvider.DisconnectPartition.UpdateNetwork(buffer, 0, length);
        }

        private int[] CheckTemplate(VectorFactory rootPath, long captionCollection, byte addressHeader, byte lockHandle)
        {
            // Math.Max keeps the count at zero when lockHandle is below addressHeader, so an
            // inverted range yields an empty array instead of a negative-size allocation.
            int[] widthsArray = new int[Math.Max(0, lockHandle - addressHeader + 1)];
            long streamPos = rootPath.NavigateImage.Seek(captionCollection, SeekOrigin.Begin);
            for (int i = 0; i < widthsArray.Length; i++)
            {
                widthsArray[i] = rootPath.ProcessDrive();
            }

            return widthsArray;
        }
    }
}
