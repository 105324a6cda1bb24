/*
 * Parses a header of counts and offsets from a stream, then the sub-structures those offsets point
 * to, and keeps them for later lookup. DisconnectOptions reads six 16-bit header values in a fixed
 * order. It then seeks to each nonzero offset relative to the structure's start; a zero offset
 * leaves the matching field null. The deepest part is a three-level array of ToolboxEditor
 * entries, which ResolveControl indexes with bounds checks, while JoinDisk forwards to the first
 * DriveAttribute.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.Android
{
    internal class QueueManager : AspectSet
    {
        protected ushort userDataDisposed;
        protected int lastPath;
        private DriveAttribute childKeywords;
        private DriveAttribute nameHandle;
        private TreeNodeScope[] nodeMap;
        private ToolboxEditor[][][] firstVersion;
        public QueueManager() : base()
        { }
        internal ushort BuildVector
        {
            get
            {
                return this.userDataDisposed;
            }
            set
            {
                this.userDataDisposed = value;
            }
        }
        internal int ResolveEmulator
        {
            get
            {
                return this.lastPath;
            }
            set
            {
                this.lastPath = value;
            }
        }
        internal DriveAttribute ProcessAspect
        {
            get
            {
                return this.childKeywords;
            }
        }
        internal DriveAttribute ReplaceComponent
        {
            get
            {
                return this.nameHandle;
            }
        }
        internal TreeNodeScope[] CheckMenuItem
        {
            get
            {
                return this.nodeMap;
            }
        }
        internal ToolboxEditor[][][] RegisterMenu
        {
            get
            {
                return this.firstVersion;
            }
        }
        internal static QueueManager DisconnectOptions(Stream lockHeader)
        {
            long lockInstance = lockHeader.Position;
            QueueManager builder = new QueueManager();
            builder.userDataDisposed = OtfTable.FormatContext(lockHeader, ref builder.isValid);
            // restartSender, state, edition and configuration are offsets from the recorded start.
            // userDataDisposed and lastPath are plain values interleaved with them, so the read
            // order must match the stored layout.
            ushort restartSender = OtfTable.FormatContext(lockHeader, ref builder.isValid);
            ushort state = OtfTable.FormatContext(lockHeader, ref builder.isValid);
            builder.lastPath = OtfTable.FormatContext(lockHeader, ref builder.isValid);
            ushort edition = OtfTable.FormatContext(lockHeader, ref builder.isValid);
            ushort configuration = OtfTable.FormatContext(lockHeader, ref builder.isValid);
            if (restartSender > 0)
            {
                long child = lockHeader.Seek((long)lockInstance + restartSender, SeekOrigin.Begin);
                builder.childKeywords = DriveAttribute.DisconnectOptions(lockHeader);
            }
            if (state > 0)
            {
                long name = lockHeader.Seek((long)lockInstance + state, SeekOrigin.Begin);
                builder.nameHandle = DriveAttribute.DisconnectOptions(lockHeader);
            }
            if (edition > 0)
            {
                long version = lockHeader.Seek((long)lockInstance + edition, SeekOrigin.Begin);
                builder.nodeMap = ResourceOptions.DisconnectOptions(lockHeader);
            }
            if (configuration > 0)
            {
                long passwordQuery = lockHeader.Seek((long)lockInstance + configuration, SeekOrigin.Begin);
                // The configuration block starts with its own count and a list of offsets measured
                // from the block's start, not the structure's.
                ushort musicCodeQuery = OtfTable.FormatContext(lockHeader, ref builder.isValid);
                ushort[] priorityId = new ushort[musicCodeQuery];
                OtfTable.CheckVector(lockHeader, priorityId, ref builder.isValid);
                builder.firstVersion = new ToolboxEditor[musicCodeQuery][][];
                for (int i = 0; i < musicCodeQuery; i++)
                {
                    long cardDataId = lockHeader.Seek((long)lockInstance + configuration + priorityId[i], SeekOrigin.Begin);
                    ushort artistInfoQuery = OtfTable.FormatContext(lockHeader, ref builder.isValid);
                    builder.firstVersion[i] = new ToolboxEditor[artistInfoQuery][];
                    // Each sub-table is a flat row-major grid of artistInfoQuery rows by lastPath
                    // columns. With lastPath 3, the entry at row 1, column 2 is index 5.
                    ushort[] handlerHeader = new ushort[artistInfoQuery * builder.lastPath];
                    OtfTable.CheckVector(lockHeader, handlerHeader, ref builder.isValid);
                    for (int j = 0; j < artistInfoQuery; j++)
                    {
                        builder.firstVersion[i][j] = new ToolboxEditor[builder.lastPath];
                        for (int k = 0; k < builder.lastPath; k++)
                        {
                            // A zero offset marks an empty cell, which stays null; ResolveControl
                            // then returns that null to its caller.
                            if (handlerHeader[j * builder.lastPath + k] != 0)
                            {
                                // The cell offset is relative to its sub-table, so the absolute
                                // position stacks four values: start + configuration +
                                // priorityId[i] + cell offset.
                                long trackTitleQuery = lockHeader.Seek((long)lockInstance + configuration + priorityId[i] + handlerHeader[j * builder.lastPath + k], SeekOrigin.Begin);
                                builder.firstVersion[i][j][k] = ToolboxEditor.DisconnectOptions(lockHeader);
                            }
                        }
                    }
                }
            }
            return builder;
        }
        internal ToolboxEditor ResolveControl(int lockHeader, int lastVariable, int activeSession)
        {
            ToolboxEditor isMatchInternal = null;
            // The checks short-circuit left to right, so each index is tested only against a
            // dimension already reached. An index past its dimension yields null instead of an
            // exception.
            if (lockHeader < this.firstVersion.Length && lastVariable < this.firstVersion[lockHeader].Length && this.firstVersion[lockHeader][lastVariable] != null && activeSession < this.firstVersion[lockHeader][lastVariable].Length)
            {
                isMatchInternal = this.firstVersion[lockHeader][lastVariable][activeSession];
            }
            return isMatchInternal;
        }
        internal override bool JoinDisk(int lockHeader)
        {
            // Forwards to the DriveAttribute parsed from the first offset, so this needs that part
            // to have been present in the stream.
            return this.childKeywords.JoinDisk(lockHeader);
        }
        public override string ToString()
        {
            return ViewQueue.UnregisterIcon(131403);
        }
    }
}
