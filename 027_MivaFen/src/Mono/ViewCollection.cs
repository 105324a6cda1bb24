/*
 * Parses a table with a leading value, two optional ConditionResolvers, an optional MenuList array
 * and a two-dimensional grid of optional Toolbox entries, all reached through offsets from the
 * table start. The grid's row count is read at its own offset and its column count comes from the
 * header. ClearServer returns one cell of the grid, or null when an index is too large or the cell
 * was empty. The selection test uses only the first resolver.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Mono
{
    internal class ViewCollection : Client
    {
        protected ushort dataCache;
        private ConditionResolver versionList;
        private ConditionResolver firstWindow;
        private MenuList[] lastFont;
        private Toolbox[][] uriID;

        public ViewCollection()
        {
        }

        internal ushort ListToolbox
        {
            get
            {
                return dataCache;
            }
            set
            {
                dataCache = value;
            }
        }

        internal ConditionResolver ListRegistry
        {
            get
            {
                return versionList;
            }
        }

        internal ConditionResolver AllocateDockingPane
        {
            get
            {
                return firstWindow;
            }
        }

        internal MenuList[] UnregisterWindow
        {
            get
            {
                return lastFont;
            }
        }

        internal Toolbox[][] SaveToolbar
        {
            get
            {
                return uriID;
            }
        }

        internal static ViewCollection RebuildGroup(Stream wrapper)
        {
            long
                pathSource = wrapper.Position;

            ViewCollection
                viewList = new ViewCollection();
            viewList.dataCache = OtfTable.AddContext(wrapper, ref viewList.isValid);

            ushort
                pathPoints = OtfTable.AddContext(wrapper, ref viewList.isValid);

            ushort
                windowCount = OtfTable.AddContext(wrapper, ref viewList.isValid);

            // Number of columns in each grid row, read from the header before the grid offset it
            // goes with.
            ushort
                innerState = OtfTable.AddContext(wrapper, ref viewList.isValid);

            ushort
                pathBrown = OtfTable.AddContext(wrapper, ref viewList.isValid);

            ushort
                menuComponent = OtfTable.AddContext(wrapper, ref viewList.isValid);
            if (pathPoints > 0)
            {
                long
                    selectBitLenght = wrapper.Seek(pathSource + pathPoints, SeekOrigin.Begin);

                viewList.versionList = ConditionResolver.RebuildGroup(wrapper);
            }

            if (windowCount > 0)
            {
                wrapper.Seek(pathSource + windowCount, SeekOrigin.Begin);

                viewList.firstWindow = ConditionResolver.RebuildGroup(wrapper);
            }

            if (pathBrown > 0)
            {
                long
                    entrySize = wrapper.Seek(pathSource + pathBrown, SeekOrigin.Begin);

                // PluginTree.RebuildGroup reads the MenuList array at this offset.
                viewList.lastFont = PluginTree.RebuildGroup(wrapper);
            }

            if (menuComponent > 0)
            {
                long
                    previousSource = wrapper.Seek(pathSource + menuComponent, SeekOrigin.Begin);

                // Row count of the grid, read at the grid's offset. It is followed by rows times
                // columns cell offsets.
                ushort
                    currentConnect = OtfTable.AddContext(wrapper, ref viewList.isValid);

                // Cells are stored row by row. With 3 columns, cell (1,2) is at index 1*3+2 = 5.
                ushort[]
                    brownToolbox = new ushort[currentConnect * innerState];

                OtfTable.SaveTemplate(wrapper, brownToolbox, ref viewList.isValid);

                viewList.uriID = new Toolbox[currentConnect][];

                for (int i = 0; i < currentConnect; i++)
                {
                    viewList.uriID[i] = new Toolbox[innerState];

                    for (int j = 0; j < innerState; j++)
                    {
                        // A zero cell offset leaves that Toolbox null.
                        if (brownToolbox[i * innerState + j] != 0)
                        {
                            // Cell offsets are measured from the start of the grid, not from the
                            // table start.
                            long
                                aKeyLength = wrapper.Seek(pathSource + menuComponent + brownToolbox[i * innerState + j], SeekOrigin.Begin);
                            viewList.uriID[i][j] = Toolbox.RebuildGroup(wrapper);
                        }
                    }
                }
            }

            return viewList;
        }

        internal Toolbox ClearServer(int wrapper, int pathEnabled)
        {
            Toolbox
                connectMessage = null;

            // Returns null when either index is at or past the end of its dimension, or when the
            // row is null. uriID is only built when the table had a grid offset.
            if (wrapper < uriID.Length && uriID[wrapper] != null)
            {
                if (pathEnabled < uriID[wrapper].Length)
                {
                    connectMessage = uriID[wrapper][pathEnabled];
                }
            }

            return connectMessage;
        }

        internal override bool TestSelection(int wrapper)
        {

            // Delegates to the resolver read from the first offset, which must have been present.
            return versionList.TestSelection(wrapper);

        }

        public override string ToString()
        {
            return BookmarkList.ProcessBookmark(131906);
        }
    }
}
