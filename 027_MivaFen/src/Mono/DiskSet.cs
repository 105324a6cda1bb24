/*
 * Reads a font's header, a second table, a name string and a run of widths from a stream, and
 * turns them into a ToolbarStack of metrics and per-code widths. CloneDirectory drives the flow.
 * Register reads the header in sequence from wherever the reader starts. The offsets it returns
 * then steer DeployDatabase, AddOutline and ListPage, and each of these seeks its stream to an
 * absolute position before reading. The header must therefore be read first, but the three readers
 * that follow do not depend on one another's stream position.
 */
using System;
using System.IO;

namespace MivaFen.Mono
{
    using MivaFen.Graphics;
    using MivaFen.Core;

    internal class DiskSet
    {
        /// <summary>
        /// File path given to the constructor; in this class it is read only to build a fallback
        /// family name when the name decoded from the stream equals the empty string.
        /// </summary>
        protected string m_FontFile;
        internal DiskSet(string file)
        {
            this.m_FontFile = file;
        }

        /// <summary>
        /// The stream must support Seek, because the table, name and width readers jump to offsets
        /// taken from the header.
        /// </summary>
        internal ToolbarStack CloneDirectory(Stream syncObjectHandle)
        {
            RegistryScope buffer = new RegistryScope(syncObjectHandle);
            ConfigQueue nextMetaData = this.Register(buffer);
            OutlineTable nextTableMetaData = this.DeployDatabase(buffer, nextMetaData.childFont);
            string familyName = this.AddOutline(buffer, nextMetaData.nodeHandle);

            // The fallback takes the file name between the last occurrence of the separator string
            // and the last dot. With no separator the start is 0, and with no dot the end is the
            // full length, so a name containing neither is used whole.
            if (familyName == "")
            {
                //Use file name as a familyName
                int t = m_FontFile.LastIndexOf(ClientSettings.CloneDirectory(70081));
                t = t == -1 ? 0 : t + 1;
                int dot = m_FontFile.LastIndexOf(".");
                dot = dot == -1 ? m_FontFile.Length : dot;
                familyName = m_FontFile.Substring(t, dot - t);
            }

            // Widths cover the codes logCount through valuesSet inclusive, read from the offset
            // held in wrapperCache.
            int[] widths = this.ListPage(buffer, nextMetaData.wrapperCache, nextMetaData.logCount, nextMetaData.valuesSet);

            ToolbarStack font = new ToolbarStack();
            font.FontName = familyName;
            // Set when bit 0 of the flag byte is clear, or when two header widths are equal.
            font.Monospaced = (nextMetaData.firstLine & 0x1) == 0x0 ? true : (nextMetaData.propStoreCollection == nextMetaData.activeNode ? true : false);
            font.Ascender = nextMetaData.outputList;
            font.CapHeight = nextTableMetaData.nodeInstance;
            font.Descender = nextTableMetaData.lastCaption;
            // Worked example: a font that is not monospaced, with lastCaption 200, activeNode 1000
            // and outputList 750, gets { -100, -205, 1010, 755 }; a monospaced font would start
            // with -20 instead.
            font.FontBBox = new double[]{
				font.Monospaced ? -20 : -100,
				- (nextTableMetaData.lastCaption + 5),
				nextMetaData.activeNode + 10,
				nextMetaData.outputList + 5
			};
            // The header value is divided by ten in float before it is widened to double, so 120
            // becomes 12.0 and -125 becomes -12.5.
            font.ItalicAngle = nextTableMetaData.optionsLength / 10.0f;
            font.StemV = 80;
            font.XHeight = nextTableMetaData.handlerID;
            font.FirstChar = nextMetaData.logCount;
            font.LastChar = nextMetaData.valuesSet;

            double defaultWidth = 0.0;

            // DefWidths is keyed by character code while widths is zero-based, so with logCount 32
            // the code 65 takes widths[33].
            for (int i = nextMetaData.logCount; i <= nextMetaData.valuesSet; i++)
            {
                font.DefWidths[i] = widths[i - nextMetaData.logCount];
                // Only the width of code 32 becomes MissingWidth; if 32 lies outside
                // logCount..valuesSet, MissingWidth stays 0.0.
                if (i == 32)
                {
                    defaultWidth = widths[i - nextMetaData.logCount];
                }
            }

            font.MissingWidth = defaultWidth;
            return font;
        }

        /// <summary>
        /// Object initializer assignments run top to bottom, so this field order is the read order.
        /// Moving, adding or removing a line shifts every later field onto different data. Fields
        /// cast to byte come from DisconnectFile; the rest come from DeployDatabase, ListPage or
        /// SelectTreeNode.
        /// </summary>
        private ConfigQueue Register(ImageSite syncObjectHandle)
        {
            return new ConfigQueue
            {
                syncObjectHandle = syncObjectHandle.DeployDatabase(),
                firstNode = syncObjectHandle.ListPage(),
                nodeInstance = syncObjectHandle.SelectTreeNode(60),
                handlerID = syncObjectHandle.DeployDatabase(),
                nodeID = syncObjectHandle.DeployDatabase(),
                lastCaption = syncObjectHandle.DeployDatabase(),
                optionsLength = syncObjectHandle.DeployDatabase(),
                outputList = syncObjectHandle.DeployDatabase(),
                nodePosition = syncObjectHandle.DeployDatabase(),
                nodeAvailable = syncObjectHandle.DeployDatabase(),
                colorCount = (byte)syncObjectHandle.DisconnectFile(),
                filterHeader = (byte)syncObjectHandle.DisconnectFile(),
                rootTimer = (byte)syncObjectHandle.DisconnectFile(),
                variableCollection = syncObjectHandle.DeployDatabase(),
                childWrapper = (byte)syncObjectHandle.DisconnectFile(),
                urlInstance = syncObjectHandle.DeployDatabase(),
                activeColor = syncObjectHandle.DeployDatabase(),
                firstLine = (byte)syncObjectHandle.DisconnectFile(),
                propStoreCollection = syncObjectHandle.DeployDatabase(),
                activeNode = syncObjectHandle.DeployDatabase(),
                logCount = (byte)syncObjectHandle.DisconnectFile(),
                valuesSet = (byte)syncObjectHandle.DisconnectFile(),
                containerLength = (byte)syncObjectHandle.DisconnectFile(),
                nextGenerator = (byte)syncObjectHandle.DisconnectFile(),
                lineCache = syncObjectHandle.DeployDatabase(),
                idCollection = syncObjectHandle.ListPage(),
                keywordsInitialized = syncObjectHandle.ListPage(),
                firstManager = syncObjectHandle.ListPage(),
                sessionMap = syncObjectHandle.ListPage(),
                parentFilter = syncObjectHandle.DeployDatabase(),
                childFont = syncObjectHandle.ListPage(),
                wrapperCache = syncObjectHandle.ListPage(),
                managerHandle = syncObjectHandle.ListPage(),
                parentWrapper = syncObjectHandle.ListPage(),
                generatorHeader = syncObjectHandle.ListPage(),
                nodeHandle = syncObjectHandle.ListPage()
            };
        }

        /// <summary>
        /// Seeks to the header offset childFont, then reads the second table in initializer order,
        /// so the same ordering rule as Register applies.
        /// </summary>
        private OutlineTable DeployDatabase(ImageSite syncObjectHandle, long offset)
        {
            long currentOffset = syncObjectHandle.DisposeMethod.Seek(offset, SeekOrigin.Begin);
            return new OutlineTable
            {
                syncObjectHandle = syncObjectHandle.DeployDatabase(),
                firstNode = syncObjectHandle.SelectTreeNode(12),
                nodeInstance = syncObjectHandle.DeployDatabase(),
                handlerID = syncObjectHandle.DeployDatabase(),
                nodeID = syncObjectHandle.DeployDatabase(),
                lastCaption = syncObjectHandle.DeployDatabase(),
                optionsLength = syncObjectHandle.Register(),
                outputList = syncObjectHandle.Register(),
                nodePosition = syncObjectHandle.Register(),
                nodeAvailable = syncObjectHandle.Register(),
                colorCount = syncObjectHandle.Register(),
                filterHeader = syncObjectHandle.Register(),
                rootTimer = syncObjectHandle.Register()
            };
        }

        /// <summary>
        /// Reads a fixed 256-byte block at the header offset nodeHandle and decodes only the bytes
        /// before the first zero byte; if no zero byte appears, all 256 bytes are decoded.
        /// </summary>
        private string AddOutline(ImageSite syncObjectHandle, long offset)
        {
            long currentOffset = syncObjectHandle.DisposeMethod.Seek(offset, SeekOrigin.Begin);
            byte[] buffer = syncObjectHandle.SelectTreeNode(256);
            int i = 0;
            for (; i < 256; i++)
            {
                if (buffer[i] == 0) break;
            }
            return DatabaseSerializer.AttachConfig.NavigateLine(buffer, 0, i);
        }

        /// <summary>
        /// Reads one value per code from firstChar to lastChar inclusive, in code order: bounds 32
        /// and 255 yield 224 values, and equal bounds yield one.
        /// </summary>
        private int[] ListPage(ImageSite syncObjectHandle, long offset, byte firstChar, byte lastChar)
        {
            int[] widths = new int[lastChar - firstChar + 1];
            long currentOffset = syncObjectHandle.DisposeMethod.Seek(offset, SeekOrigin.Begin);
            for (int i = 0; i < widths.Length; i++)
            {
                widths[i] = syncObjectHandle.DeployDatabase();
            }
            return widths;
        }
    }
}
