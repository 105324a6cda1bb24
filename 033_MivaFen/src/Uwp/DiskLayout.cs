/*
 * Parses a binary font stream into a TemplateInvoker. ReadHeader reads a fixed sequence of fields
 * from the stream's current position, then UnregisterClient seeks to three offsets taken from that
 * header to read the extended metrics, the name and the width table. Each of those readers seeks
 * absolutely, so only the header read depends on the starting position. The file name kept in
 * versionID supplies the font name when the stored name is empty.
 */
using System;
using System.IO;

namespace MivaFen.Uwp
{
    internal class DiskLayout
    {
        /// <summary>
        /// This holds the file name passed to the constructor; it is used only to derive a fallback
        /// font name.
        /// </summary>
        protected string versionID;

        internal DiskLayout(string fileName)
        {
            this.versionID = fileName;
        }

        internal TemplateInvoker UnregisterClient(Stream stream)
        {
            DialogContext reader = new DialogContext(stream);
            ServerService header = this.ReadHeader(reader);
            ConfigEditor extendedMetrics = this.ReadExtendedMetrics(reader, (long)header.outputMap);
            string fontName = this.ReadFontName(reader, (long)header.uriList);
            // The fallback takes the text between the last backslash and the last dot:
            // "fonts\Roman.fnt" gives "Roman". With no dot, or a dot before the last backslash as
            // in "a.b\c", the text runs to the end, giving "c".
            if (fontName == "")
            {
                int start = this.versionID.LastIndexOf("\\");
                start = ((start != -1) ? (start + 1) : 0);
                int end = this.versionID.LastIndexOf(".");
                end = ((end != -1 && end >= start) ? end : this.versionID.Length);
                fontName = this.versionID.Substring(start, end - start);
            }
            // Widths cover codes linePosition through childPropStore inclusive, read from the
            // offset stored in cancelInstance.
            int[] widths = this.ReadWidths(reader, (long)header.cancelInstance, header.linePosition, header.childPropStore);
            // Fixed pitch when bit 0 of this header byte is clear, or when the two header widths are
            // equal.
            bool pitchFlag = (header.handlerCollection & 1) == 0 || header.activeNode == header.syncObjectInitialized;
            // The derived values follow from header fields. For example, pitchFlag true,
            // pathInstance 700, syncObjectInitialized 400 and userDataAvailable 800 give
            // ClearPlugin [−20, −705, 410, 805], and firstOptions 120 gives PublishReference 12.
            TemplateInvoker fontInfo = new TemplateInvoker
            {
                GenerateServer = fontName,
                CloneProcess = pitchFlag,
                CheckIcon = header.userDataAvailable,
                ShowContext = extendedMetrics.colorInitialized,
                AddTextFile = extendedMetrics.pathInstance,
                ClearPlugin = new double[]
                {
                    pitchFlag ? -20 : -100,
                    -(extendedMetrics.pathInstance + 5),
                    header.syncObjectInitialized + 10,
                    header.userDataAvailable + 5
                },
                PublishReference = extendedMetrics.firstOptions / 10f,
                CloneIcon = 80.0,
                SearchDrive = extendedMetrics.reasonHeader,
                UncheckConnection = header.linePosition,
                EditView = header.childPropStore
            };
            double spaceWidth = 0;
            // Each width is stored at its own character code, offset back into the zero-based
            // widths array. The code-32 width becomes DisablePane, which stays 0 when 32 is
            // outside the range. An inverted range skips the loop entirely.
            for (int i = header.linePosition; i <= header.childPropStore; i++)
            {
                fontInfo.ConnectDrive[i] = (double)widths[i - header.linePosition];
                if (i == 32)
                {
                    spaceWidth = widths[i - header.linePosition];
                }
            }
            fontInfo.DisablePane = spaceWidth;
            return fontInfo;
        }

        /// <summary>
        /// The field order and the reader call for each field must match the file layout exactly,
        /// because every read advances the stream for the next one.
        /// </summary>
        private ServerService ReadHeader(DirectoryFactory reader)
        {
            return new ServerService
            {
                versionID = reader.ToggleView(),
                lastData = reader.HideRegistry(),
                colorInitialized = reader.ExtractResource(60),
                reasonHeader = reader.ToggleView(),
                currentData = reader.ToggleView(),
                pathInstance = reader.ToggleView(),
                firstOptions = reader.ToggleView(),
                userDataAvailable = reader.ToggleView(),
                childContainer = reader.ToggleView(),
                variable = reader.ToggleView(),
                addressInitialized = (byte)reader.RebuildActivity(),
                categoryCollection = (byte)reader.RebuildActivity(),
                nextVersion = (byte)reader.RebuildActivity(),
                childUri = reader.ToggleView(),
                wrapperToken = (byte)reader.RebuildActivity(),
                uriInstance = reader.ToggleView(),
                timerToken = reader.ToggleView(),
                handlerCollection = (byte)reader.RebuildActivity(),
                activeNode = reader.ToggleView(),
                syncObjectInitialized = reader.ToggleView(),
                linePosition = (byte)reader.RebuildActivity(),
                childPropStore = (byte)reader.RebuildActivity(),
                nodeCollection = (byte)reader.RebuildActivity(),
                idCount = (byte)reader.RebuildActivity(),
                reason = reader.ToggleView(),
                messageInstance = reader.HideRegistry(),
                currentCaption = reader.HideRegistry(),
                currentGenerator = reader.HideRegistry(),
                userDataHandle = reader.HideRegistry(),
                propStoreCount = reader.ToggleView(),
                outputMap = reader.HideRegistry(),
                cancelInstance = reader.HideRegistry(),
                logLength = reader.HideRegistry(),
                optionsID = reader.HideRegistry(),
                currentNode = reader.HideRegistry(),
                uriList = reader.HideRegistry()
            };
        }

        private ConfigEditor ReadExtendedMetrics(DirectoryFactory reader, long offset)
        {
            reader.RegisterView.Seek(offset, SeekOrigin.Begin);
            return new ConfigEditor
            {
                versionID = reader.ToggleView(),
                lastData = reader.ExtractResource(12),
                colorInitialized = reader.ToggleView(),
                reasonHeader = reader.ToggleView(),
                currentData = reader.ToggleView(),
                pathInstance = reader.ToggleView(),
                firstOptions = reader.EnableClient(),
                userDataAvailable = reader.EnableClient(),
                childContainer = reader.EnableClient(),
                variable = reader.EnableClient(),
                addressInitialized = reader.EnableClient(),
                categoryCollection = reader.EnableClient(),
                nextVersion = reader.EnableClient()
            };
        }

        private string ReadFontName(DirectoryFactory reader, long offset)
        {
            reader.RegisterView.Seek(offset, SeekOrigin.Begin);
            // A fixed 256-byte block is read, and the name ends at the first zero byte. If there
            // is no zero, all 256 bytes are used. A zero in the first byte yields "", which
            // triggers the file-name fallback.
            byte[] buffer = reader.ExtractResource(256);
            int length;
            for (length = 0; length < 256; length++)
            {
                if (buffer[length] == 0)
                {
                    break;
                }
            }
            return StreamTree.CloneProcess.RebuildAssembly(buffer, 0, length);
        }

        private int[] ReadWidths(DirectoryFactory reader, long offset, byte firstChar, byte lastChar)
        {
            // An inverted range returns an empty array without seeking; otherwise, for example,
            // codes 32 through 126 read 95 consecutive values.
            if (lastChar < firstChar)
            {
                return new int[0];
            }
            int count = (int)(lastChar - firstChar + 1);
            int[] widths = new int[count];
            reader.RegisterView.Seek(offset, SeekOrigin.Begin);
            for (int i = 0; i < widths.Length; i++)
            {
                widths[i] = reader.ToggleView();
            }
            return widths;
        }
    }
}
