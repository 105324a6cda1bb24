/*
 * Parses one variant of a structure whose 16-bit format word is read first by
 * DockingPaneResolver.UnregisterAssembly, which rewinds so that RemoveEmulator starts on that
 * word. The header holds two shorts, an offset and a count. The counted DriveContext records
 * follow the header inline and are read first. The offset, measured from the structure's start,
 * then leads to a NodeStream.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class AspectOptions : DockingPaneResolver
    {
        // fields

        #region "Fields"
        ///
        ///OrderTreeNode
        /// 
        private DriveContext[] categoryEnabled;
        #endregion


        // constructors

        #region "Constructors"
        ///
        ///AspectOptions
        /// 
        internal AspectOptions() { }
        #endregion


        // properties

        #region "Properties"
        ///
        ///OrderTreeNode
        /// 
        internal DriveContext[] OrderTreeNode
        {
            get
            {
                return this.categoryEnabled;
            }
        }
        #endregion


        // methods


        #region "Methods"
        ///
        ///RemoveEmulator
        /// 
        internal static AspectOptions RemoveEmulator(Stream versionCache)
        {
            // Header offsets are relative to this start; e.g. a start of 100 and an actionTable of
            // 32 lead to position 132.
            long rootOutput = versionCache.Position;
            AspectOptions kernel = new AspectOptions();

            // The first read consumes the format word that the dispatcher rewound to. Every read
            // shares isValid by ref, so one failed read marks the whole object.
            kernel.address = CloseGroup(versionCache, ref kernel.isValid);
            ushort actionTable = ToggleEmulator(versionCache, ref kernel.isValid);
            kernel.nextHandler = CloseGroup(versionCache, ref kernel.isValid);
            ushort memoryArray = ToggleEmulator(versionCache, ref kernel.isValid);

            // The records sit right after the header, so they must be read before the seek below;
            // a count of zero gives an empty array.
            kernel.categoryEnabled = new DriveContext[memoryArray];
            for (int i = 0; i < memoryArray; i++)
            {
                // Each record receives nextHandler, read from the header, as its second argument.
                kernel.categoryEnabled[i] = DriveContext.PublishDisk(versionCache, kernel.nextHandler);
            }
            if (actionTable > 0)
            {
                // The stream is left wherever the NodeStream parse ends and is not moved back.
                long nodeHandleFlow = versionCache.Seek((long)(rootOutput + actionTable), SeekOrigin.Begin);
                kernel.sessionAvailable = NodeStream.UnregisterAssembly(versionCache);
            }

            return kernel;
        }

        ///
        ///ToString
        /// 
        public override string ToString()
        {
            return FunctionResolver.OpenNode(132098);
        }
        #endregion
    }
}
