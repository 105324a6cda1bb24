/*
 * Reads a font description from a stream into a QueueOptions record. ClearVector wraps the stream
 * in a ResourceList and reads a header with UpdateSelection. It then seeks to the header's offsets
 * to read a binary section, an encoding name and a run of per-character values. Each helper reads
 * through the shared CheckVector stream, so the header must be read first: its offsets and
 * character range drive every later seek. The string given to the constructor is used only when
 * the encoding name read from the stream is empty.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    ///     This type is responsible for preparing Type1 font for embedding.
    /// </summary>
    internal class PluginStream
    {
        /// <summary>
        /// Source string for the fallback encoding name; ClearVector's stream parameter shadows
        /// this field, so it is reached there through this.
        /// </summary>
        protected string activeOptions;

        /// <summary>
        ///     Initializes a new instance of the <see cref="PluginStream" /> class.
        /// </summary>
        /// <param name="fontData">The original font data.</param>
        internal PluginStream(string fontData)
        {
            activeOptions = fontData;
        }

        /// <summary>
        ///     Gets the font info.
        /// </summary>
        /// <param name="activeOptions">The font stream.</param>
        /// <returns>Type1 font info.</returns>
        internal QueueOptions ClearVector(Stream activeOptions)
        {
            // All helpers below read through this one reader, so they share its stream position.
            var fontStream = new ResourceList(activeOptions);

            // Read first, since its nextFont, addressCollection and nameDisposed offsets and its
            // character range feed the three calls that follow.
            var asciiSectionLengths = UpdateSelection(fontStream);

            // The helper seeks to an absolute offset, so its result does not depend on where the
            // header read stopped.
            var binarySection = IncreaseDevice(fontStream, asciiSectionLengths.nextFont);

            var encoding = CheckNode(fontStream, asciiSectionLengths.addressCollection);

            // An empty name means the stored block began with a zero entry; the name is then cut
            // out of the constructor string instead.
            if (encoding == "")
            {
                // Start just past the last match of the first marker, or at 0 when the marker is
                // absent.
                var index = this.activeOptions.LastIndexOf(TreeNodeService.ClearVector(70212));
                index = index == -1 ? 0 : index + 1;

                // End at the last match of the second marker, or at the end of the string when it
                // is absent.
                var index2 = this.activeOptions.LastIndexOf(TreeNodeService.ClearVector(24617));
                index2 = index2 == -1 ? this.activeOptions.Length : index2;

                encoding = this.activeOptions.Substring(index, index2 - index);
            }

            // Reads one value per character code from currentWrapper through nameHeader, starting
            // at the nameDisposed offset.
            var fontMatrix = OrderMenuItem(fontStream, asciiSectionLengths.nameDisposed, asciiSectionLengths.currentWrapper,
                asciiSectionLengths.nameHeader);

            var fontInfo = new QueueOptions();
            fontInfo.ReduceSymbol = encoding;
            // The flag is set when the low bit of parentLine is 1 or when handlerPosition equals
            // firstAddress; for example, parentLine 3 sets it whatever the other two hold.
            fontInfo.ReplaceBitmap = (asciiSectionLengths.parentLine & 1) == 1 || asciiSectionLengths.handlerPosition == asciiSectionLengths.firstAddress ? true : false;
            fontInfo.DisconnectClient = asciiSectionLengths.pathInitialized;
            fontInfo.CloseDialog = binarySection.messageCount;
            fontInfo.AllocateClient = binarySection.pathSet;
            // The first element depends on the flag computed above; for example, with pathSet 700
            // and firstAddress 1000 the array starts -20 or -100, -705, 1010.
            fontInfo.PublishCommand = new double[]
            {
                fontInfo.ReplaceBitmap ? -20 : -100, -(binarySection.pathSet + 5), asciiSectionLengths.firstAddress + 10,
                asciiSectionLengths.pathInitialized + 5
            };
            // Divided by a float literal, so 125 becomes 12.5 rather than the integer 12.
            fontInfo.OpenTreeNode = binarySection.namesInstance / 10.0f;
            fontInfo.PublishStore = 80;
            fontInfo.Exit = binarySection.cancelID;
            fontInfo.UnregisterDatabase = asciiSectionLengths.currentWrapper;
            fontInfo.UncheckStore = asciiSectionLengths.nameHeader;
            double fontFirstChar = 0;
            // Each code maps to fontMatrix at charcode minus the first code; with currentWrapper
            // 32, code 65 reads index 33.
            for (int charcode = asciiSectionLengths.currentWrapper; charcode <= asciiSectionLengths.nameHeader; charcode++)
            {
                fontInfo.ViewMemory[charcode] = fontMatrix[charcode - asciiSectionLengths.currentWrapper];
                // Keeps the value for code 32; it stays 0 when 32 lies outside the range.
                if (charcode == 32)
                {
                    fontFirstChar = fontMatrix[charcode - asciiSectionLengths.currentWrapper];
                }
            }
            fontInfo.FindRegistry = fontFirstChar;

            return fontInfo;
        }

        /// <summary>
        ///     Gets the ascii section information.
        /// </summary>
        /// <param name="activeOptions">The font stream.</param>
        /// <returns>Ascii section information.</returns>
        private LineManager UpdateSelection(MemoryLoader activeOptions)
        {
            var dict = new LineManager();

            // Fields are read strictly in this order; each call advances the stream, so moving or
            // dropping one read shifts every field after it.
            dict.activeOptions = activeOptions.IncreaseDevice();
            dict.parentFilter = activeOptions.OrderMenuItem();
            dict.messageCount = activeOptions.NavigateGroup(60);
            dict.cancelID = activeOptions.IncreaseDevice();
            dict.versionPosition = activeOptions.IncreaseDevice();
            dict.pathSet = activeOptions.IncreaseDevice();
            dict.namesInstance = activeOptions.IncreaseDevice();
            dict.pathInitialized = activeOptions.IncreaseDevice();
            dict.lastFilter = activeOptions.IncreaseDevice();
            dict.activePropStore = activeOptions.IncreaseDevice();
            // The cast keeps only the low eight bits of the value read.
            dict.userDataHeader = (byte)activeOptions.BuildAspect();
            dict.urlEnabled = (byte)activeOptions.BuildAspect();
            dict.queryToken = (byte)activeOptions.BuildAspect();
            dict.idHandle = activeOptions.IncreaseDevice();
            dict.variableHandle = (byte)activeOptions.BuildAspect();
            dict.currentNames = activeOptions.IncreaseDevice();
            dict.uriCount = activeOptions.IncreaseDevice();
            dict.parentLine = (byte)activeOptions.BuildAspect();
            dict.handlerPosition = activeOptions.IncreaseDevice();
            dict.firstAddress = activeOptions.IncreaseDevice();
            dict.currentWrapper = (byte)activeOptions.BuildAspect();
            dict.nameHeader = (byte)activeOptions.BuildAspect();
            dict.lastAddress = (byte)activeOptions.BuildAspect();
            dict.currentAddress = (byte)activeOptions.BuildAspect();
            dict.colorHeader = activeOptions.IncreaseDevice();
            dict.nextTimer = activeOptions.OrderMenuItem();
            dict.logInitialized = activeOptions.OrderMenuItem();
            dict.pathLength = activeOptions.OrderMenuItem();
            dict.idDisposed = activeOptions.OrderMenuItem();
            dict.activeLock = activeOptions.IncreaseDevice();
            dict.nextFont = activeOptions.OrderMenuItem();
            dict.nameDisposed = activeOptions.OrderMenuItem();
            dict.optionsHeader = activeOptions.OrderMenuItem();
            dict.dataCache = activeOptions.OrderMenuItem();
            dict.timerPosition = activeOptions.OrderMenuItem();
            dict.addressCollection = activeOptions.OrderMenuItem();

            return dict;
        }

        /// <summary>
        ///     Gets the binary section information.
        /// </summary>
        /// <param name="activeOptions">The font stream.</param>
        /// <param name="parentFilter">The stream length of binary section.</param>
        /// <returns>The binary section information.</returns>
        private ReferenceSerializer IncreaseDevice(MemoryLoader activeOptions, long parentFilter)
        {
            // Absolute seek to the binary section offset taken from the header.
            activeOptions.CheckVector.Seek(parentFilter, SeekOrigin.Begin);

            var dict = new ReferenceSerializer();

            dict.activeOptions = activeOptions.IncreaseDevice();
            dict.parentFilter = activeOptions.NavigateGroup(12);
            dict.messageCount = activeOptions.IncreaseDevice();
            dict.cancelID = activeOptions.IncreaseDevice();
            dict.versionPosition = activeOptions.IncreaseDevice();
            dict.pathSet = activeOptions.IncreaseDevice();
            // From here on the fields come from a different reader method than the ones above.
            dict.namesInstance = activeOptions.UpdateSelection();
            dict.pathInitialized = activeOptions.UpdateSelection();
            dict.lastFilter = activeOptions.UpdateSelection();
            dict.activePropStore = activeOptions.UpdateSelection();
            dict.userDataHeader = activeOptions.UpdateSelection();
            dict.urlEnabled = activeOptions.UpdateSelection();
            dict.queryToken = activeOptions.UpdateSelection();

            return dict;
        }

        /// <summary>
        ///     Gets the font encoding.
        /// </summary>
        /// <param name="activeOptions">The font stream.</param>
        /// <param name="parentFilter">The encoding section offset.</param>
        /// <returns>The font encoding.</returns>
        private string CheckNode(MemoryLoader activeOptions, long parentFilter)
        {
            // Jump to the encoding offset before reading a fixed 256-entry block.
            var index = activeOptions.CheckVector.Seek(parentFilter, SeekOrigin.Begin);

            var asciiEncodingData = activeOptions.NavigateGroup(256);

            int i;
            // The scan stops at the first zero entry; if there is none, i ends at 256 and the
            // whole block is decoded.
            for (i = 0; i < 256; i++)
            {
                if (asciiEncodingData[i] == 0) break;
            }

            // Only the entries before the first zero are decoded.
            return TreeNodeProvider.ReplaceBitmap.AddStub(asciiEncodingData, 0, i);
        }

        /// <summary>
        ///     Gets the font matrix information.
        /// </summary>
        /// <param name="activeOptions">The font stream.</param>
        /// <param name="parentFilter">The font bbox offset.</param>
        /// <param name="messageCount">The font matrix start number.</param>
        /// <param name="cancelID">The font matrix end number.</param>
        /// <returns>The matrix information.</returns>
        private int[] OrderMenuItem(MemoryLoader activeOptions, long parentFilter, byte messageCount, byte cancelID)
        {
            // One slot per code in the inclusive range; codes 32 through 126 give 95 slots.
            var matrix = new int[cancelID - messageCount + 1];

            var index = activeOptions.CheckVector.Seek(parentFilter, SeekOrigin.Begin);

            for (var i = 0; i < matrix.Length; i++)
            {
                // Values are read one after another from the seek point, one per character code in
                // ascending order.
                matrix[i] = activeOptions.IncreaseDevice();
            }
            return matrix;
        }
    }
}
