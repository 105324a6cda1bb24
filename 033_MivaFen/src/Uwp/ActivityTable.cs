/*
 * Maps a fixed-size binary record onto fields: the byte-array constructor reads each integer and
 * three nested structures from their own offsets, and DeployAspect writes the same values back to
 * a stream at those offsets. The offsets are static fields chained from one another. Each adds
 * four for an integer, or the nested type's syncObjectInstance for a structure. The chain ends
 * with a 44-byte block copied raw. Because reading and writing share the one offset table, a
 * layout change is made in the chain and both directions follow it.
 */
namespace MivaFen.Uwp
{
    using System.Text;
    using System.IO;

    internal class ActivityTable
    {
        /// <summary>
        /// The offset chain starts here. It is zero by default, and the constructor sets it to zero
        /// again before reading, so the first integer sits at byte 0.
        /// </summary>
        private static int userDataOffset;

        internal WindowToken rootCategory;

        internal int dataList;

        internal int rootLine;

        internal int fontInstance;

        internal int parentTimer;

        internal int lastVersion;

        internal int rootVariable;

        internal int wrapperCount;

        internal int namesSet;

        internal int versionMap;

        internal int sessionCache;

        internal int rootUri;

        internal int timerMap;

        internal int userData;

        internal int lineHandle;

        internal RegistryService containerCache;

        internal GroupTree lastTimer;

        /// <summary>
        /// A 44-byte block that is copied byte for byte on read and written back unchanged; its
        /// length matches the 44 added in previousColor.
        /// </summary>
        internal byte[] propStoreInitialized = new byte[44];

        /// <summary>
        /// Leaves lastTimer, rootCategory and containerCache null, so DeployAspect on an instance
        /// built this way throws NullReferenceException at lastTimer unless those fields are
        /// assigned first.
        /// </summary>
        internal ActivityTable()
        {
        }

        /**
         * @param data
         */
        internal ActivityTable(byte[] data)
        {
            ActivityTable.userDataOffset = 0;
            // Each read is given an absolute offset, so the order of these calls need not follow
            // the layout order.
            this.userData = DriveHelper.RebuildBitmap(data, ActivityTable.userDataOffset);

            this.rootLine = DriveHelper.RebuildBitmap(data, ActivityTable.rootLineOffset);

            this.rootUri = DriveHelper.RebuildBitmap(data, ActivityTable.rootUriOffset);

            this.fontInstance = DriveHelper.RebuildBitmap(data, ActivityTable.fontInstanceOffset);

            this.versionMap = DriveHelper.RebuildBitmap(data, ActivityTable.versionMapOffset);

            this.timerMap = DriveHelper.RebuildBitmap(data, ActivityTable.timerMapOffset);

            this.sessionCache = DriveHelper.RebuildBitmap(data, ActivityTable.sessionCacheOffset);

            this.dataList = DriveHelper.RebuildBitmap(data, ActivityTable.dataListOffset);

            this.wrapperCount = DriveHelper.RebuildBitmap(data, ActivityTable.wrapperCountOffset);

            this.namesSet = DriveHelper.RebuildBitmap(data, ActivityTable.namesSetOffset);

            this.lastVersion = DriveHelper.RebuildBitmap(data, ActivityTable.lastVersionOffset);

            this.rootVariable = DriveHelper.RebuildBitmap(data, ActivityTable.rootVariableOffset);

            this.lineHandle = DriveHelper.RebuildBitmap(data, ActivityTable.lineHandleOffset);

            this.parentTimer = DriveHelper.RebuildBitmap(data, ActivityTable.parentTimerOffset);

            // The three nested structures are built by DriveHelper from the same array, and the
            // chain reserves syncObjectInstance bytes of their type for each.
            this.lastTimer = DriveHelper.LoadBitmap(data, ActivityTable.lastTimerOffset);

            this.rootCategory = DriveHelper.UnregisterTreeNode(data, ActivityTable.rootCategoryOffset);

            this.containerCache = DriveHelper.ChangeComponent(data, ActivityTable.containerCacheOffset);

            // Copies the 44 bytes after parentTimer; data must hold at least propStoreOffset + 44
            // bytes, or the indexing throws IndexOutOfRangeException.
            for (int k = 0; k < this.propStoreInitialized.Length; k++)
            {
                this.propStoreInitialized[k] = data[ActivityTable.propStoreOffset + k];
            }
        }

        /// <summary>
        /// Static initializers run in textual order, so each offset must be declared after the one
        /// it builds on; otherwise it would read that predecessor as 0. Example: userData at 0,
        /// rootLine at 4, lastTimer at 8, and rootUri at 8 plus the size reserved for GroupTree.
        /// </summary>
        private static readonly int rootLineOffset = ActivityTable.userDataOffset + 4;

        private static readonly int lastTimerOffset = ActivityTable.rootLineOffset + 4;

        private static readonly int rootUriOffset = ActivityTable.lastTimerOffset + GroupTree.syncObjectInstance;

        private static readonly int fontInstanceOffset = ActivityTable.rootUriOffset + 4;

        private static readonly int versionMapOffset = ActivityTable.fontInstanceOffset + 4;

        private static readonly int rootCategoryOffset = ActivityTable.versionMapOffset + 4;

        private static readonly int timerMapOffset = ActivityTable.rootCategoryOffset + WindowToken.syncObjectInstance;

        private static readonly int sessionCacheOffset = ActivityTable.timerMapOffset + 4;

        private static readonly int dataListOffset = ActivityTable.sessionCacheOffset + 4;

        private static readonly int wrapperCountOffset = ActivityTable.dataListOffset + 4;

        private static readonly int namesSetOffset = ActivityTable.wrapperCountOffset + 4;

        private static readonly int lastVersionOffset = ActivityTable.namesSetOffset + 4;

        private static readonly int rootVariableOffset = ActivityTable.lastVersionOffset + 4;

        private static readonly int lineHandleOffset = ActivityTable.rootVariableOffset + 4;

        private static readonly int containerCacheOffset = ActivityTable.lineHandleOffset + 4;

        private static readonly int parentTimerOffset = ActivityTable.containerCacheOffset + RegistryService.syncObjectInstance;

        private static readonly int propStoreOffset = ActivityTable.parentTimerOffset + 4;

        /// <summary>
        /// Packs the four UTF-8 bytes of "psca" into an integer with the same reader used for the
        /// fields.
        /// </summary>
        internal static int dataLength = DriveHelper.RebuildBitmap(System.Text.Encoding.UTF8.GetBytes("psca"), 0);

        /// <summary>
        /// Offset just past the 44-byte block, which is the total number of bytes the layout spans.
        /// </summary>
        internal static int previousColor = ActivityTable.propStoreOffset + 44;

        /**
         * @param stream
         */
        internal virtual void DeployAspect(Stream stream)
        {
            // Every write is preceded by a seek to the field's absolute offset, so the stream must
            // support seeking. Any byte not written here keeps what the stream already held.
            stream.Seek(ActivityTable.userDataOffset, SeekOrigin.Begin);
            // Integer fields are written as four bytes, low byte first, filling the slots that the
            // constructor reads four bytes wide.
            ActivityTable.WriteFieldValue(stream, this.userData);

            stream.Seek(ActivityTable.rootLineOffset, SeekOrigin.Begin);
            ActivityTable.WriteFieldValue(stream, this.rootLine);

            stream.Seek(ActivityTable.lastTimerOffset, SeekOrigin.Begin);

            // Nested structures write themselves at the current position, through ReplaceProject,
            // CopyMemory and PrintStore for lastTimer, rootCategory and containerCache.
            this.lastTimer.ReplaceProject(stream);

            stream.Seek(ActivityTable.rootUriOffset, SeekOrigin.Begin);
            ActivityTable.WriteFieldValue(stream, this.rootUri);

            stream.Seek(ActivityTable.fontInstanceOffset, SeekOrigin.Begin);
            ActivityTable.WriteFieldValue(stream, this.fontInstance);

            stream.Seek(ActivityTable.versionMapOffset, SeekOrigin.Begin);
            ActivityTable.WriteFieldValue(stream, this.versionMap);

            stream.Seek(ActivityTable.rootCategoryOffset, SeekOrigin.Begin);
            this.rootCategory.CopyMemory(stream);

            stream.Seek(ActivityTable.timerMapOffset, SeekOrigin.Begin);
            ActivityTable.WriteFieldValue(stream, this.timerMap);

            stream.Seek(ActivityTable.sessionCacheOffset, SeekOrigin.Begin);
            ActivityTable.WriteFieldValue(stream, this.sessionCache);

            stream.Seek(ActivityTable.dataListOffset, SeekOrigin.Begin);
            ActivityTable.WriteFieldValue(stream, this.dataList);

            stream.Seek(ActivityTable.wrapperCountOffset, SeekOrigin.Begin);
            ActivityTable.WriteFieldValue(stream, this.wrapperCount);

            stream.Seek(ActivityTable.namesSetOffset, SeekOrigin.Begin);
            ActivityTable.WriteFieldValue(stream, this.namesSet);

            stream.Seek(ActivityTable.lastVersionOffset, SeekOrigin.Begin);
            ActivityTable.WriteFieldValue(stream, this.lastVersion);

            stream.Seek(ActivityTable.rootVariableOffset, SeekOrigin.Begin);
            ActivityTable.WriteFieldValue(stream, this.rootVariable);

            stream.Seek(ActivityTable.lineHandleOffset, SeekOrigin.Begin);
            ActivityTable.WriteFieldValue(stream, this.lineHandle);

            stream.Seek(ActivityTable.containerCacheOffset, SeekOrigin.Begin);
            this.containerCache.PrintStore(stream);

            stream.Seek(ActivityTable.parentTimerOffset, SeekOrigin.Begin);
            ActivityTable.WriteFieldValue(stream, this.parentTimer);

            stream.Seek(ActivityTable.propStoreOffset, SeekOrigin.Begin);
            stream.Write(this.propStoreInitialized, 0, this.propStoreInitialized.Length);
        }

        /// <summary>
        /// Example: 0x12345678 is written as 78 56 34 12, and -1 as FF FF FF FF, since each cast
        /// keeps only the low eight bits of the shifted value.
        /// </summary>
        private static void WriteFieldValue(Stream stream, int value)
        {
            stream.WriteByte((byte)value);
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)(value >> 16));
            stream.WriteByte((byte)(value >> 24));
        }
    }
}
