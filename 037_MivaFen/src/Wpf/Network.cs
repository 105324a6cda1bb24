/*
 * Parses a header of three uints and, at an offset given by the third, a block holding two
 * ushorts, a byte count and that many bytes. ServerInfo.ViewDrive reads its fields, seeks to a
 * base plus the third value and hands the stream to OptionsEventArgs.ViewDrive. Every parsed value
 * is also exposed through a settable property.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class ServerInfo : OtfTable
    {
        private UInt32 childHandler;
        private UInt32 nameHandle;
        private UInt32 logMap;

        private OptionsEventArgs rootReason;

        internal ServerInfo()
        {
            
        }
        
        internal UInt32 HideEmulator
        {
            get { return childHandler; }
            set { childHandler = value; }
        }

        internal UInt32 PrintFile
        {
            get { return nameHandle; }
            set { nameHandle = value; }
        }

        internal UInt32 JoinTeltanex
        {
            get { return logMap; }
            set { logMap = value; }
        }

        internal OptionsEventArgs ListOutline
        {
            get { return rootReason; }
            set { rootReason = value; }
        }
        
        /// <summary>
        /// uriMap is the base position the third uint counts from; after the call the stream sits
        /// after the nested block.
        /// </summary>
        internal static ServerInfo ViewDrive(Stream handlerHeader, int timerID, long uriMap)
        {
            ServerInfo addNode = new ServerInfo();
            if (timerID > 0)
            {
                // Checked only for a positive timerID, from the current position, since no start
                // is saved.
                addNode.IsValid = handlerHeader.Position + timerID <= handlerHeader.Length;
            }

            addNode.childHandler = LoadSolution(handlerHeader, ref addNode.isValid);
            addNode.nameHandle = LoadSolution(handlerHeader, ref addNode.isValid);
            addNode.logMap = LoadSolution(handlerHeader, ref addNode.isValid);

            // With uriMap 2000 and a third value of 48, the nested block is read from byte 2048.
            long bufferLimits = handlerHeader.Seek(uriMap + addNode.logMap, SeekOrigin.Begin);
            addNode.rootReason = OptionsEventArgs.ViewDrive(handlerHeader, 0);

            return addNode;
        }
    }

    /// <summary>
    /// Block of two ushorts, a uint byte count and the bytes themselves.
    /// </summary>
    internal class OptionsEventArgs : OtfTable
    {
        private ushort childTimer;
        private ushort variableCount;
        private uint messageCount;
        private byte[] activeManager;

        internal OptionsEventArgs()
        {
            
        }

        internal ushort FormatMethod
        {
            get { return childTimer; }
            set { childTimer = value; }
        }

        internal ushort DisableAssistant
        {
            get { return variableCount; }
            set { variableCount = value; }
        }

        internal uint ListBitmap
        {
            get { return messageCount; }
            set { messageCount = value; }
        }

        internal byte[] OpenTemplate
        {
            get { return activeManager; }
            set { activeManager = value; }
        }

        internal static OptionsEventArgs ViewDrive(Stream handlerHeader, int timerID)
        {
            OptionsEventArgs addNode = new OptionsEventArgs();
            if (timerID > 0)
            {
                addNode.IsValid = handlerHeader.Position + timerID <= handlerHeader.Length;
            }

            addNode.childTimer = IncreaseCommand(handlerHeader, ref addNode.isValid);
            addNode.variableCount = IncreaseCommand(handlerHeader, ref addNode.isValid);
            addNode.messageCount = LoadSolution(handlerHeader, ref addNode.isValid);

            // The array holds the declared count capped by the bytes left, so 100 declared with 60
            // remaining gives 60 bytes, filled by JoinAssistant.
            addNode.activeManager = new byte[Math.Min(addNode.messageCount, Math.Max(0L, handlerHeader.Length - handlerHeader.Position))];
            JoinAssistant(handlerHeader, addNode.activeManager, ref addNode.isValid);

            return addNode;
        }
    }
}
