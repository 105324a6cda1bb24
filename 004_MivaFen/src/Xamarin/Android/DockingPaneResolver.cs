/*
 * Base for parsed structures that come in more than one format, holding the fields those formats
 * fill: two shorts and a NodeStream reached through an offset. UnregisterAssembly peeks at the
 * 16-bit format word, rewinds, and hands the stream to the parser for that format.
 * DisconnectMemory answers through the NodeStream that the parser stored.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class DockingPaneResolver : DirectoryFactory
    {
        // fields



        #region "Fields"
        ///
        ///ReplaceSymbol
        /// 
        protected short address;

        ///
        ///InsertReference
        /// 
        protected short nextHandler;

        ///
        ///CloseNetwork
        /// 
        protected NodeStream sessionAvailable;
        #endregion


        // constructors

        #region "Constructors"
        ///
        ///DockingPaneResolver
        /// 
        public DockingPaneResolver() { }
        #endregion


        // properties

        #region "Properties"
        ///
        ///ReplaceSymbol
        /// 
        internal short ReplaceSymbol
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
        ///InsertReference
        /// 
        internal short InsertReference
        {
            get
            {
                return this.nextHandler;
            }
        }


        ///
        ///CloseNetwork
        /// 
        internal NodeStream CloseNetwork
        {
            get
            {
                return this.sessionAvailable;
            }
        }
        #endregion


        // methods


        #region "Methods"
        ///
        ///UnregisterAssembly
        /// 
        internal static DockingPaneResolver UnregisterAssembly(Stream versionCache)
        {
            long rootOutput = versionCache.Position;
            DockingPaneResolver kernel = null;

            // rowCache starts true and is passed by ref to ToggleEmulator, then checked so that a
            // failed read yields null.
            bool rowCache = true;
            ushort indicatorTable = ToggleEmulator(versionCache, ref rowCache);
            if (rowCache == true)
            {
                // Rewinding two bytes puts the stream back on the format word, so the chosen
                // parser takes its start position, and with it the base for its offsets, from the
                // word itself.
                long grade = versionCache.Seek(-2, SeekOrigin.Current);
                // Only formats 1 and 2 are handled; any other value leaves kernel null, as does a
                // failed read.
                switch (indicatorTable)
                {
                    case 1:
                        kernel = ProjectQueue.CloneComponent(versionCache);
                        break;
                    case 2:
                        kernel = AspectOptions.RemoveEmulator(versionCache);
                        break;
                }
            }

            return kernel;
        }

        ///
        ///DisconnectMemory
        /// 
        internal override bool DisconnectMemory(int queryStore)
        {
            // The answer comes from sessionAvailable, which RemoveEmulator sets only when its
            // header offset is nonzero.
            return this.sessionAvailable.DisconnectMemory(queryStore);
        }
        #endregion
    }
}
