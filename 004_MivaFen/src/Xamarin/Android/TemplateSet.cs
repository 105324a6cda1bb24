/*
 * Parses format 2 of the structure dispatched by SelectionType: a header of eight 16-bit fields,
 * then a grid of MethodTable records stored inline, then three subtables found through offsets
 * from the structure's start. The two shorts from the header decide the shape of every grid
 * record. The grid must be read before any seek because it sits directly after the header. The
 * subtables are one NodeStream and two BookmarkLayout objects, each left null when its offset is
 * zero.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class TemplateSet : SelectionType
    {
        // fields

        #region "Fields"
        ///
        ///DisableFunction
        /// 
        private BookmarkLayout containerCount;

        ///
        ///DeployToolbox
        /// 
        private BookmarkLayout sessionLength;

        ///
        ///SortPage
        /// 
        private MethodTable[][] pathAvailable;
        #endregion


        // constructors

        #region "Constructors"
        ///
        ///TemplateSet
        /// 
        internal TemplateSet() { }
        #endregion


        // properties

        #region "Properties"
        ///
        ///DisableFunction
        /// 
        internal BookmarkLayout DisableFunction
        {
            get
            {
                return this.containerCount;
            }
        }


        ///
        ///DeployToolbox
        /// 
        internal BookmarkLayout DeployToolbox
        {
            get
            {
                return this.sessionLength;
            }
        }


        ///
        ///SortPage
        /// 
        internal MethodTable[][] SortPage
        {
            get
            {
                return this.pathAvailable;
            }
        }
        #endregion


        // methods


        #region "Methods"
        ///
        ///RemoveEmulator
        /// 
        internal static TemplateSet RemoveEmulator(Stream versionCache)
        {
            // The offsets actionTable, memoryArray and attributePane are all added to this
            // position.
            long rootOutput = versionCache.Position;
            TemplateSet kernel = new TemplateSet();

            // The first read consumes the format word the dispatcher rewound to and stores it in
            // address.
            kernel.address = ToggleEmulator(versionCache, ref kernel.isValid);
            ushort actionTable = ToggleEmulator(versionCache, ref kernel.isValid);
            kernel.propStoreCollection = CloseGroup(versionCache, ref kernel.isValid);
            kernel.parentData = CloseGroup(versionCache, ref kernel.isValid);
            // memoryArray and attributePane are offsets even though they sit between other fields;
            // checkRelease and rootCircuit are the row and column counts of the grid.
            ushort memoryArray = ToggleEmulator(versionCache, ref kernel.isValid);
            ushort attributePane = ToggleEmulator(versionCache, ref kernel.isValid);
            ushort checkRelease = ToggleEmulator(versionCache, ref kernel.isValid);
            ushort rootCircuit = ToggleEmulator(versionCache, ref kernel.isValid);

            // Records are read row by row; e.g. 3 rows and 2 columns read 6 MethodTable records in
            // the order [0][0], [0][1], [1][0] and so on.
            kernel.pathAvailable = new MethodTable[checkRelease][];
            for (int i = 0; i < checkRelease; i++)
            {
                kernel.pathAvailable[i] = new MethodTable[rootCircuit];
                for (int j = 0; j < rootCircuit; j++)
                {
                    // Passing false means no leading value is read, so each record holds only the
                    // DriveContext entries that the two shorts switch on.
                    kernel.pathAvailable[i][j] = MethodTable.UnregisterAssembly(versionCache, false, kernel.propStoreCollection, kernel.parentData);
                }
            }
            // The seeks are absolute and the stream is not restored, so on return the position is
            // wherever the last subtable read ended.
            if (actionTable > 0)
            {
                long nodeHandleFlow = versionCache.Seek((long)(rootOutput + actionTable), SeekOrigin.Begin);
                kernel.sessionAvailable = NodeStream.UnregisterAssembly(versionCache);
            }
            if (memoryArray > 0)
            {
                long toolboxArray = versionCache.Seek((long)(rootOutput + memoryArray), SeekOrigin.Begin);
                kernel.containerCount = BookmarkLayout.UnregisterAssembly(versionCache);
            }
            if (attributePane > 0)
            {
                long borderSlug = versionCache.Seek((long)(rootOutput + attributePane), SeekOrigin.Begin);
                kernel.sessionLength = BookmarkLayout.UnregisterAssembly(versionCache);
            }

            return kernel;
        }

        ///
        ///ToString
        /// 
        public override string ToString()
        {
            return FunctionResolver.OpenNode(131960);
        }
        #endregion
    }
}
