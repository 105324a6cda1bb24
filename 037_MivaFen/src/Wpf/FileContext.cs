/*
 * Reads a binary stream into an AddinEventArgs, first decoding a fixed header and then following
 * offsets that the header supplies. RebuildConfig wraps the stream in a FunctionSet and reads the
 * header with DeployPartition. It then uses the header's offsets to read a record, a name and an
 * array of integers, and each private reader seeks to its own offset before reading. The string
 * given to the constructor is used only to derive a fallback name when the stored name is empty.
 */
using System;
using System.IO;

namespace MivaFen.Wpf
{
    internal class FileContext
    {
        #region Protected Fields

        protected string activeCancel;

        #endregion Protected Fields

        #region Internal Constructors

        internal FileContext(string activeCancel)
        {
            this.activeCancel = activeCancel;
        }

        #endregion Internal Constructors

        #region Internal Methods

        /// <summary>
        /// The header is read first because the other three reads need its offsets. Each of those
        /// reads seeks to an absolute offset, so their order among themselves does not change what
        /// they read.
        /// </summary>
        internal AddinEventArgs RebuildConfig(Stream activeCancel)
        {
            FunctionSet setting = new FunctionSet(activeCancel);
            TeltanexResolver header = this.DeployPartition(setting);
            EmulatorEventArgs tableRow = this.DeleteBookmark(setting, header.uriCollection);
            string name = this.DeleteConnection(setting, header.namePosition);
            // An empty stored name falls back to the part of the source string after the last
            // occurrence of one separator and before the last occurrence of another. A missing
            // first separator starts the name at 0, and a missing second one ends it at the
            // string's length.
            if (name == "")
            {
                int offset = this.activeCancel.LastIndexOf(StubEventArgs.RebuildConfig(71404));
                offset = offset == -1 ? 0 : offset + 1;
                int lastIndex = this.activeCancel.LastIndexOf(StubEventArgs.RebuildConfig(23648));
                lastIndex = lastIndex == -1 ? this.activeCancel.Length : lastIndex;
                name = this.activeCancel.Substring(offset, lastIndex - offset);
            }
            int[] values = this.OrderAssistant(setting, header.valuesInstance, header.rootData, header.nextLock);
            // DisconnectProcess is true when bit 0 of containerMap is set or when propStoreToken
            // equals reasonEnabled.
            AddinEventArgs result = new AddinEventArgs { TestDialog = name, DisconnectProcess = ((header.containerMap & 1) == 1 || header.propStoreToken == header.reasonEnabled), QuoteDialog = header.uriInstance, ReplaceFunction = tableRow.handlerToken, ToggleConnection = tableRow.currentGenerator };
            // Example: with DisconnectProcess true, a record currentGenerator of 12, reasonEnabled
            // 900 and uriInstance 700, QuoteIcon becomes {-20, -17, 910, 705}; with
            // DisconnectProcess false the first element is -100.
            result.QuoteIcon = new double[] { ((result.DisconnectProcess) ? -20 : -100), -(tableRow.currentGenerator + 5),
                                                         header.reasonEnabled + 10, header.uriInstance + 5};
            // The float division keeps the fraction, so a record rootKeywords of 125 gives 12.5.
            result.SavePartition = ((float)tableRow.rootKeywords / (float)10);
            result.DisableComponent = 80.0;
            result.TestCommand = tableRow.dataCount;
            result.JoinVector = header.rootData;
            result.NavigateDialog = header.nextLock;

            double baseline = 0;
            // Copies the values into ReduceContext at indexes rootData through nextLock, so
            // ReduceContext must have room for index nextLock. Baseline takes the value stored at
            // index 32 and stays 0 when 32 lies outside that range. Example: rootData 32 and
            // nextLock 126 give 95 values, and baseline is values[0].
            for (int index = header.rootData; index <= header.nextLock; index++)
            {
                result.ReduceContext[index] = values[index - header.rootData];
                if (index == 32)
                {
                    baseline = values[index - header.rootData];
                }
            }
            result.IncreaseFile = baseline;
            return result;
        }

        private TeltanexResolver DeployPartition(BookmarkList activeCancel)
        {
            // Each call consumes the next item from the reader, and initializers run in order. The
            // order of assignments therefore matches the header's layout in the stream, and moving
            // one would shift every later field.
            return new TeltanexResolver {activeCancel = activeCancel.DeleteBookmark(), optionsHandle = activeCancel.OrderAssistant(), handlerToken = activeCancel.LoadView(60), dataCount = activeCancel.DeleteBookmark(), managerDisposed = activeCancel.DeleteBookmark(), currentGenerator = activeCancel.DeleteBookmark(), rootKeywords = activeCancel.DeleteBookmark(), uriInstance = activeCancel.DeleteBookmark(), lineLength = activeCancel.DeleteBookmark(), parentFilter = activeCancel.DeleteBookmark(), propStoreHandle = (byte)activeCancel.PrintResource(), childUserData = (byte)activeCancel.PrintResource(), childId = (byte)activeCancel.PrintResource(), colorMap = activeCancel.DeleteBookmark(), rootPath = (byte)activeCancel.PrintResource(), reasonAvailable = activeCancel.DeleteBookmark(), uriSet = activeCancel.DeleteBookmark(), containerMap = (byte)activeCancel.PrintResource(), propStoreToken = activeCancel.DeleteBookmark(), reasonEnabled = activeCancel.DeleteBookmark(), rootData = (byte)activeCancel.PrintResource(), nextLock = (byte)activeCancel.PrintResource(), lastOutput = (byte)activeCancel.PrintResource(), childOutput = (byte)activeCancel.PrintResource(), messageCount = activeCancel.DeleteBookmark(), lastReason = activeCancel.OrderAssistant(), currentHandler = activeCancel.OrderAssistant(), fontLength = activeCancel.OrderAssistant(), wrapperAvailable = activeCancel.OrderAssistant(), generatorInstance = activeCancel.DeleteBookmark(), uriCollection = activeCancel.OrderAssistant(), valuesInstance = activeCancel.OrderAssistant(), childManager = activeCancel.OrderAssistant(), previousLock = activeCancel.OrderAssistant(), nextCaption = activeCancel.OrderAssistant(), namePosition = activeCancel.OrderAssistant() };
        }

        /// <summary>
        /// Seeks to the given absolute offset and reads a fixed sequence of fields. As with the
        /// header, the initializer order defines the record layout.
        /// </summary>
        private EmulatorEventArgs DeleteBookmark(BookmarkList activeCancel, long optionsHandle)
        {
            long addr = activeCancel.AllocateContext.Seek(optionsHandle, SeekOrigin.Begin);
            return new EmulatorEventArgs {activeCancel = activeCancel.DeleteBookmark(), optionsHandle = activeCancel.LoadView(12), handlerToken = activeCancel.DeleteBookmark(), dataCount = activeCancel.DeleteBookmark(), managerDisposed = activeCancel.DeleteBookmark(), currentGenerator = activeCancel.DeleteBookmark(), rootKeywords = activeCancel.DeployPartition(), uriInstance = activeCancel.DeployPartition(), lineLength = activeCancel.DeployPartition(), parentFilter = activeCancel.DeployPartition(), propStoreHandle = activeCancel.DeployPartition(), childUserData = activeCancel.DeployPartition(), childId = activeCancel.DeployPartition() };
        }

        /// <summary>
        /// Reads 256 bytes at the offset and decodes only the bytes before the first zero byte.
        /// With no zero byte all 256 are used; a zero first byte yields the empty name that
        /// RebuildConfig replaces.
        /// </summary>
        private string DeleteConnection(BookmarkList activeCancel, long optionsHandle)
        {
            long addr = activeCancel.AllocateContext.Seek(optionsHandle, SeekOrigin.Begin);
            byte[] title = activeCancel.LoadView(256);
            int length = 0;
            for (; length < 256; length++)
            {
                if (title[length] == 0)
                {
                    break;
                }
                continue;
            }
            return SymbolEditor.SavePartition.OpenStore(title, 0, length);
        }

        /// <summary>
        /// Allocates nextLock minus rootData plus one entries, or none when nextLock is below
        /// rootData, and reads them in order from the offset. For example, rootData 65 and nextLock
        /// 70 give six values.
        /// </summary>
        private int[] OrderAssistant(BookmarkList activeCancel, long optionsHandle, byte handlerToken, byte dataCount)
        {
            int[] keywords = new int[Math.Max(0, dataCount - handlerToken + 1)];
            long addr = activeCancel.AllocateContext.Seek(optionsHandle, SeekOrigin.Begin);
            for (int index = 0; index < keywords.Length; index++)
            {
                keywords[index] = activeCancel.DeleteBookmark();
            }
            return keywords;
        }

        #endregion Internal Methods
    }
}
