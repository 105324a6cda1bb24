/*
 * Parses several binary table layouts derived from OtfTable out of a seekable stream, each through
 * a static ResolveCommand that reads fields in order starting at the stream's current position.
 * Every read goes through the base-class helpers and receives the new table's isValid flag by
 * reference. DialogFactory and ConfigLayout read a counted array of child records after their
 * header, and each child is given the parent table's start offset. VectorTree jumps to that offset
 * plus a stored relative offset to read a MemoryOptions block, then seeks back so the next sibling
 * record is read in place. After parsing, DialogFactory.PrintStore looks up a ushort key across
 * its records.
 */
namespace MivaFen.Xamarin.Android
{
    using System.IO;
    internal class ConditionType : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        private ushort parentFont;
        private ushort lockLength;
        private ushort childOutput;
        internal ConditionType()
        { }
        internal ushort CleanPartition { get { return parentFont; } }
        internal ushort IncreaseAssistant { get { return lockLength; } }
        internal ushort NavigateTemplate { get { return childOutput; } }
        /// <summary>
        /// Consumes exactly three ushort reads, in field order, from the current stream position.
        /// When currentHandler is nonzero it is treated as the table's byte length: at position 100
        /// with length 50 on a 140-byte stream, 150 exceeds 140 and the table is marked invalid.
        /// Reading still proceeds either way.
        /// </summary>
        internal static new ConditionType ResolveCommand(System.IO.Stream versionCache, uint currentHandler)
        {
            ConditionType toolResult;
            var table = new ConditionType();
            if (currentHandler > 0) { table.IsValid = versionCache.Position + currentHandler <= versionCache.Length; }
            table.parentFont = MivaFen.Graphics.Fonts.Otf.OtfTable.Navigate(versionCache, ref table.isValid);
            table.lockLength = MivaFen.Graphics.Fonts.Otf.OtfTable.Navigate(versionCache, ref table.isValid);
            table.childOutput = MivaFen.Graphics.Fonts.Otf.OtfTable.Navigate(versionCache, ref table.isValid);
            toolResult = table;
            return toolResult;
        }
    }
}
namespace MivaFen.Xamarin.Android
{
    internal class DialogFactory : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        private ushort versionCache;
        private ushort currentHandler;
        private ConfigDictionary[] propStoreCollection;
        internal DialogFactory()
        { base.tag = 1128418371; }
        internal static new DialogFactory ResolveCommand(System.IO.Stream versionCache, uint currentHandler)
        {
            // Captured before any read so that each child record can be given the offset where
            // this table begins.
            long startPosition = versionCache.Position;
            DialogFactory result;
            var table = new DialogFactory();
            if (currentHandler > 0) { table.IsValid = startPosition + currentHandler <= versionCache.Length; }
            table.versionCache = MivaFen.Graphics.Fonts.Otf.OtfTable.Navigate(versionCache, ref table.isValid);
            table.currentHandler = MivaFen.Graphics.Fonts.Otf.OtfTable.Navigate(versionCache, ref table.isValid);
            // The record count follows two ushort header fields.
            uint count = MivaFen.Graphics.Fonts.Otf.OtfTable.AddDockingPane(versionCache, ref table.isValid);
            // A count larger than the bytes left after the header is treated as corrupt: the table
            // is marked invalid and an empty array is built instead of a huge one. This also keeps
            // the later int cast within range.
            if (count > versionCache.Length - versionCache.Position)
            {
                table.isValid = false;
                count = 0;
            }
            table.propStoreCollection = new ConfigDictionary[(int)count];
            for (int i = 0; i < count; ++i)
            {
                // Each record is read sequentially and receives the table's start offset, not the
                // record's own position.
                table.propStoreCollection[i] = ConfigDictionary.ResolveCommand(versionCache, 0, (uint)startPosition);
            }
            result = table;
            return result;
        }
        /// <summary>
        /// Scans the records in order for the first one whose ListPath..SaveLine span contains the
        /// key, then that record's ExitLine ranges for one whose CopyControl..EditFunction span
        /// contains it. For key 14, a record spanning 10..20 and a range 12..15 yield
        /// PublishReference + NavigateQueue(14, 12) and CloseStore from that range's
        /// SelectMethod.HideMenuItem. When nothing matches, both outputs stay 0.
        /// propStoreCollection must already be filled by ResolveCommand.
        /// </summary>
        internal void PrintStore(ushort versionCache, out uint currentHandler, out ushort activeTimer)
        {
            currentHandler = 0;
            activeTimer = 0;
            for (int index = 0; index < propStoreCollection.Length; ++index)
            {
                if (propStoreCollection[index].ListPath <= versionCache)
                {
                    if (versionCache <= propStoreCollection[index].SaveLine)
                    {
                        VectorService[] ranges = propStoreCollection[index].ExitLine;
                        for (int i = 0; i < ranges.Length; ++i)
                        {
                            if (ranges[i].CopyControl <= versionCache && versionCache <= ranges[i].EditFunction)
                            {
                                currentHandler = ranges[i].SelectMethod.HideMenuItem.PublishReference + ranges[i].SelectMethod.NavigateQueue(versionCache, ranges[i].CopyControl);
                                activeTimer = ranges[i].SelectMethod.HideMenuItem.CloseStore;
                                // The first matching range wins, and later records are not
                                // examined.
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
    internal class SolutionSite : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        private sbyte childId;
        private sbyte activePath;
        private byte logCount;
        private sbyte generatorInstance;
        private sbyte containerHeader;
        private sbyte fontInitialized;
        private sbyte activePropStore;
        private sbyte log;
        private sbyte nextWrapper;
        private sbyte childCaption;
        internal SolutionSite()
        { base.tag = 1128418371; }
        /// <summary>
        /// Reads twelve single bytes in total. Nine of them are reinterpreted as signed values,
        /// while logCount is kept unsigned.
        /// </summary>
        internal static SolutionSite ResolveCommand(System.IO.Stream versionCache, uint currentHandler)
        {
            long startPosition = versionCache.Position;
            SolutionSite result;
            var table = new SolutionSite();
            if (currentHandler > 0) { table.IsValid = startPosition + currentHandler <= versionCache.Length; }
            table.childId = (sbyte)MivaFen.Graphics.Fonts.Otf.OtfTable.ViewTeltanex(versionCache, ref table.isValid);
            table.activePath = (sbyte)MivaFen.Graphics.Fonts.Otf.OtfTable.ViewTeltanex(versionCache, ref table.isValid);
            table.logCount = MivaFen.Graphics.Fonts.Otf.OtfTable.ViewTeltanex(versionCache, ref table.isValid);
            table.generatorInstance = (sbyte)MivaFen.Graphics.Fonts.Otf.OtfTable.ViewTeltanex(versionCache, ref table.isValid);
            table.containerHeader = (sbyte)MivaFen.Graphics.Fonts.Otf.OtfTable.ViewTeltanex(versionCache, ref table.isValid);
            table.fontInitialized = (sbyte)MivaFen.Graphics.Fonts.Otf.OtfTable.ViewTeltanex(versionCache, ref table.isValid);
            table.activePropStore = (sbyte)MivaFen.Graphics.Fonts.Otf.OtfTable.ViewTeltanex(versionCache, ref table.isValid);
            table.log = (sbyte)MivaFen.Graphics.Fonts.Otf.OtfTable.ViewTeltanex(versionCache, ref table.isValid);
            table.nextWrapper = (sbyte)MivaFen.Graphics.Fonts.Otf.OtfTable.ViewTeltanex(versionCache, ref table.isValid);
            table.childCaption = (sbyte)MivaFen.Graphics.Fonts.Otf.OtfTable.ViewTeltanex(versionCache, ref table.isValid);
            // The last two bytes are consumed without being stored, which leaves the stream 12
            // bytes past where the table began.
            byte padding = MivaFen.Graphics.Fonts.Otf.OtfTable.ViewTeltanex(versionCache, ref table.isValid);
            MivaFen.Graphics.Fonts.Otf.OtfTable.ViewTeltanex(versionCache, ref table.isValid);
            result = table;
            return result;
        }
    }
    internal class AspectTable : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        private byte lockHandle;
        private byte timerCache;
        private sbyte rootId;
        private sbyte containerCount;
        private byte nextMessage;
        internal AspectTable()
        { base.tag = 1128418371; }
        internal byte OrderNode { get { return lockHandle; } }
        internal byte BatchBuildAspect { get { return timerCache; } }
        internal sbyte BuildTeltanex { get { return rootId; } }
        internal sbyte CleanControl { get { return containerCount; } }
        internal byte InsertEditor { get { return nextMessage; } }
        /// <summary>
        /// Reads five single bytes, with the third and fourth reinterpreted as signed.
        /// </summary>
        internal static new AspectTable ResolveCommand(System.IO.Stream versionCache, uint currentHandler)
        {
            long startPosition = versionCache.Position;
            AspectTable result;
            var table = new AspectTable();
            if (currentHandler > 0) { table.IsValid = startPosition + currentHandler <= versionCache.Length; }
            table.lockHandle = MivaFen.Graphics.Fonts.Otf.OtfTable.ViewTeltanex(versionCache, ref table.isValid);
            table.timerCache = MivaFen.Graphics.Fonts.Otf.OtfTable.ViewTeltanex(versionCache, ref table.isValid);
            table.rootId = (sbyte)MivaFen.Graphics.Fonts.Otf.OtfTable.ViewTeltanex(versionCache, ref table.isValid);
            table.containerCount = (sbyte)MivaFen.Graphics.Fonts.Otf.OtfTable.ViewTeltanex(versionCache, ref table.isValid);
            table.nextMessage = MivaFen.Graphics.Fonts.Otf.OtfTable.ViewTeltanex(versionCache, ref table.isValid);
            result = table;
            return result;
        }
    }
    internal class ConfigLayout : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        private uint messageHandle;
        private ushort reasonHeader;
        private ushort rootPath;
        private VectorTree[] lockAvailable;
        internal ConfigLayout()
        { base.tag = 1146308935; }
        internal uint DisposeDeployment { get { return messageHandle; } set { messageHandle = value; } }
        internal ushort DisableVector { get { return reasonHeader; } set { reasonHeader = value; } }
        internal ushort SelectCommand { get { return rootPath; } set { rootPath = value; } }
        internal VectorTree[] HidePath { get { return lockAvailable; } set { lockAvailable = value; } }
        /// <summary>
        /// Header: a uint, then a ushort record count, then another ushort. The count is a ushort,
        /// so the array can hold at most 65535 entries.
        /// </summary>
        internal static new ConfigLayout ResolveCommand(System.IO.Stream versionCache, uint currentHandler)
        {
            ConfigLayout result;
            var table = new ConfigLayout();
            if (currentHandler > 0) { table.IsValid = versionCache.Position + currentHandler <= versionCache.Length; }
            // Taken after the length check; the check does not move the stream, so this is still
            // the table start.
            long startPosition = versionCache.Position;
            table.messageHandle = MivaFen.Graphics.Fonts.Otf.OtfTable.AddDockingPane(versionCache, ref table.isValid);
            table.reasonHeader = MivaFen.Graphics.Fonts.Otf.OtfTable.Navigate(versionCache, ref table.isValid);
            table.rootPath = MivaFen.Graphics.Fonts.Otf.OtfTable.Navigate(versionCache, ref table.isValid);
            table.lockAvailable = new VectorTree[table.reasonHeader];
            for (int i = 0; i < table.reasonHeader; ++i)
            {
                // Records are read back to back. Each one resolves its own data block relative to
                // the table start and restores the stream position afterwards, so the loop stays
                // aligned on the record array.
                table.lockAvailable[i] = VectorTree.ResolveCommand(versionCache, 0, startPosition);
            }
            result = table;
            return result;
        }
    }
    internal class VectorTree : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        private uint windowPosition;
        private uint activeFilter;
        private uint outputPosition;
        private MemoryOptions previousUserData;
        internal VectorTree()
        { }
        internal uint TestTextFile { get { return windowPosition; } set { windowPosition = value; } }
        internal uint ClearConnection { get { return activeFilter; } set { activeFilter = value; } }
        internal uint SearchTeltanex { get { return outputPosition; } set { outputPosition = value; } }
        internal MemoryOptions DeleteSolution { get { return previousUserData; } set { previousUserData = value; } }
        /// <summary>
        /// Reads three uints (12 bytes) of the record itself. The third uint is an offset measured
        /// from activeTimer, the parent table's start. With a table at 1000 and an offset of 64,
        /// the data block is parsed at 1064.
        /// </summary>
        internal static VectorTree ResolveCommand(System.IO.Stream versionCache, int currentHandler, long activeTimer)
        {
            VectorTree result;
            var record = new VectorTree();
            if (currentHandler > 0) { record.IsValid = versionCache.Position + currentHandler <= versionCache.Length; }
            record.windowPosition = MivaFen.Graphics.Fonts.Otf.OtfTable.AddDockingPane(versionCache, ref record.isValid);
            record.activeFilter = MivaFen.Graphics.Fonts.Otf.OtfTable.AddDockingPane(versionCache, ref record.isValid);
            record.outputPosition = MivaFen.Graphics.Fonts.Otf.OtfTable.AddDockingPane(versionCache, ref record.isValid);
            // Remembered so that the stream can be returned to the byte just after this record
            // once the remote block has been read.
            long recordEnd = versionCache.Position;
            versionCache.Seek(activeTimer + record.outputPosition, System.IO.SeekOrigin.Begin);
            record.previousUserData = MemoryOptions.ResolveCommand(versionCache, 0);
            // Without this seek back, the caller's next record read would begin inside the data
            // block instead of at the next record.
            versionCache.Seek(recordEnd, System.IO.SeekOrigin.Begin);
            result = record;
            return result;
        }
    }
    internal class MemoryOptions : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        private ushort idList;
        private ushort lockCache;
        private uint reasonInstance;
        private byte[] firstTimer;
        internal MemoryOptions()
        { }
        internal ushort AttachRegistry { get { return idList; } set { idList = value; } }
        internal ushort DisconnectDrive { get { return lockCache; } set { lockCache = value; } }
        internal uint ExtractIcon { get { return reasonInstance; } set { reasonInstance = value; } }
        internal byte[] UpdatePage { get { return firstTimer; } set { firstTimer = value; } }
        /// <summary>
        /// Header: two ushorts and then a uint byte count; the payload of that many bytes follows
        /// directly.
        /// </summary>
        internal new static MemoryOptions ResolveCommand(System.IO.Stream versionCache, int currentHandler)
        {
            MemoryOptions result;
            var block = new MemoryOptions();
            if (currentHandler > 0) { block.IsValid = versionCache.Position + currentHandler <= versionCache.Length; }
            block.idList = MivaFen.Graphics.Fonts.Otf.OtfTable.Navigate(versionCache, ref block.isValid);
            block.lockCache = MivaFen.Graphics.Fonts.Otf.OtfTable.Navigate(versionCache, ref block.isValid);
            block.reasonInstance = MivaFen.Graphics.Fonts.Otf.OtfTable.AddDockingPane(versionCache, ref block.isValid);
            // A payload longer than the bytes remaining is rejected before allocating. With 10
            // bytes left and a length of 12, the block is marked invalid, gets an empty array, and
            // the stream stays just past the header.
            if (block.reasonInstance > versionCache.Length - versionCache.Position)
            {
                block.isValid = false;
                block.firstTimer = new byte[0];
                result = block;
                return result;
            }
            block.firstTimer = new byte[block.reasonInstance];
            // Fills the array from the current position, so the stream ends up just past the
            // payload.
            MivaFen.Graphics.Fonts.Otf.OtfTable.ShowResource(versionCache, block.firstTimer, ref block.isValid);
            result = block;
            return result;
        }
    }
}
