/*
 * Parses a structure whose header has six 16-bit fields: a value, four offsets and a column count.
 * Each nonzero offset is followed to a subtable measured from the structure's start. Two offsets
 * lead to NodeStream objects, one to an array built by MemoryList, and the last to a table of
 * offsets that forms a rows-by-columns grid of DeviceAttribute. CloseEditor reads that grid, and
 * DisconnectMemory answers through the first NodeStream.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class NetworkSettings : DirectoryFactory
    {
        // fields



        #region "Fields"
        ///
        ///ReplaceSymbol
        /// 
        protected ushort address;

        ///
        ///TestPane
        /// 
        private NodeStream firstQuery;

        ///
        ///ClearNetwork
        /// 
        private NodeStream uriPosition;

        ///
        ///PrintView
        /// 
        private int captionInstance;

        ///
        ///RegisterDatabase
        /// 
        private StreamDictionary[] rootAddress;

        ///
        ///ListDatabase
        /// 
        private DeviceAttribute[][] activeName;
        #endregion


        // constructors

        #region "Constructors"
        ///
        ///NetworkSettings
        /// 
        public NetworkSettings() { }
        #endregion


        // properties

        #region "Properties"
        ///
        ///ReplaceSymbol
        /// 
        internal ushort ReplaceSymbol
        {
            get
            {
                return this.address;
            }
            set
            {
                this.address = value;
            }
        }


        ///
        ///TestPane
        /// 
        internal NodeStream TestPane
        {
            get
            {
                return this.firstQuery;
            }
        }


        ///
        ///ClearNetwork
        /// 
        internal NodeStream ClearNetwork
        {
            get
            {
                return this.uriPosition;
            }
        }


        ///
        ///PrintView
        /// 
        internal int PrintView
        {
            get
            {
                return this.captionInstance;
            }
        }


        ///
        ///RegisterDatabase
        /// 
        internal StreamDictionary[] RegisterDatabase
        {
            get
            {
                return this.rootAddress;
            }
        }


        ///
        ///ListDatabase
        /// 
        internal DeviceAttribute[][] ListDatabase
        {
            get
            {
                return this.activeName;
            }
        }
        #endregion


        // methods


        #region "Methods"
        ///
        ///UnregisterAssembly
        /// 
        internal static NetworkSettings UnregisterAssembly(Stream versionCache)
        {
            // Every offset below is added to this position; each seek moves the stream and the
            // position is never restored.
            long rootOutput = versionCache.Position;
            NetworkSettings kernel = new NetworkSettings();

            kernel.address = ToggleEmulator(versionCache, ref kernel.isValid);
            ushort actionTable = ToggleEmulator(versionCache, ref kernel.isValid);
            ushort attributePane = ToggleEmulator(versionCache, ref kernel.isValid);
            // captionInstance is the column count of the grid; it is read here but used only when
            // nodeNotifier is nonzero.
            kernel.captionInstance = ToggleEmulator(versionCache, ref kernel.isValid);
            ushort searchEnqueue = ToggleEmulator(versionCache, ref kernel.isValid);
            ushort nodeNotifier = ToggleEmulator(versionCache, ref kernel.isValid);
            // Each subtable is reached by an absolute seek, so these blocks do not depend on where
            // the previous one ended, and a zero offset simply leaves its field null.
            if (actionTable > 0)
            {
                long nodeHandleFlow = versionCache.Seek((long)(rootOutput + actionTable), SeekOrigin.Begin);
                kernel.firstQuery = NodeStream.UnregisterAssembly(versionCache);
            }
            if (attributePane > 0)
            {
                long serviceArray = versionCache.Seek((long)(rootOutput + attributePane), SeekOrigin.Begin);
                kernel.uriPosition = NodeStream.UnregisterAssembly(versionCache);
            }
            if (searchEnqueue > 0)
            {
                long headerRegion = versionCache.Seek((long)(rootOutput + searchEnqueue), SeekOrigin.Begin);
                kernel.rootAddress = MemoryList.UnregisterAssembly(versionCache);
            }
            if (nodeNotifier > 0)
            {
                long styleUnregister = versionCache.Seek((long)(rootOutput + nodeNotifier), SeekOrigin.Begin);
                // The grid subtable starts with its row count, followed by rows times columns
                // offsets in row-major order; e.g. 2 rows and 3 columns give 6 offsets.
                ushort rootCircuit = ToggleEmulator(versionCache, ref kernel.isValid);
                // When captionInstance or rootCircuit is 0, the array is empty; with zero columns,
                // every row becomes an empty array.
                ushort[] synthesisPane = new ushort[rootCircuit * kernel.captionInstance];
                ExtractPartition(versionCache, synthesisPane, ref kernel.isValid);
                kernel.activeName = new DeviceAttribute[rootCircuit][];
                for (int i = 0; i < rootCircuit; i++)
                {
                    kernel.activeName[i] = new DeviceAttribute[kernel.captionInstance];
                    for (int j = 0; j < kernel.captionInstance; j++)
                    {
                        // A zero offset marks an empty cell, which stays null. Cell [i][j] uses
                        // index i*captionInstance + j, so [1][2] with 3 columns is index 5.
                        if (synthesisPane[(i * kernel.captionInstance) + j] != 0)
                        {
                            // Cell offsets count from the grid subtable, not from the structure;
                            // e.g. a start of 200, a nodeNotifier of 64 and a cell offset of 16
                            // seek to 280.
                            long memoryIncrease = versionCache.Seek((long)(rootOutput + nodeNotifier + synthesisPane[(i * kernel.captionInstance) + j]), SeekOrigin.Begin);
                            kernel.activeName[i][j] = DeviceAttribute.UnregisterAssembly(versionCache);
                        }
                    }
                }

            }

            return kernel;
        }

        ///
        ///CloseEditor
        /// 
        internal DeviceAttribute CloseEditor(int queryStore, int hashHint)
        {
            DeviceAttribute resolver = null;

            // An index that is out of range returns null instead of throwing. When nodeNotifier was
            // zero, activeName is null and every lookup returns null.
            if ((this.activeName != null) && (queryStore < this.activeName.Length) && (this.activeName[queryStore] != null))
            {
                if (hashHint < this.activeName[queryStore].Length)
                {
                    resolver = this.activeName[queryStore][hashHint];
                }
            }

            return resolver;
        }

        ///
        ///DisconnectMemory
        /// 
        internal override bool DisconnectMemory(int queryStore)
        {
            // Delegates to the NodeStream read from the first offset (actionTable), not the one
            // from attributePane.
            return this.firstQuery.DisconnectMemory(queryStore);
        }

        ///
        ///ToString
        /// 
        public override string ToString()
        {
            return FunctionResolver.OpenNode(131636);
        }
        #endregion
    }
}
