/*
 * Base for another structure with two formats, chosen the same way as in DockingPaneResolver.
 * UnregisterAssembly reads the 16-bit format word, rewinds two bytes, and calls SelectionInvoker
 * for format 1 or TemplateSet for format 2. Subclasses fill the value, the two shorts and the
 * NodeStream held here. DisconnectMemory and CloneCondition both forward an index to that
 * NodeStream.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class SelectionType : DirectoryFactory
    {
        // fields



        #region "Fields"
        ///
        ///ReplaceSymbol
        /// 
        protected ushort address;

        /// <summary>
        /// Together with parentData, this is filled by TemplateSet from its header and passed to
        /// each MethodTable it reads; zero means the record has no DriveContext entry in that slot.
        /// </summary>
        protected short propStoreCollection;

        protected short parentData;

        protected NodeStream sessionAvailable;
        #endregion


        // constructors

        #region "Constructors"
        ///
        ///SelectionType
        /// 
        public SelectionType() { }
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
        #endregion


        // methods


        #region "Methods"
        ///
        ///UnregisterAssembly
        /// 
        internal static SelectionType UnregisterAssembly(Stream versionCache)
        {
            long rootOutput = versionCache.Position;
            SelectionType kernel = null;

            // A failed read clears rowCache, and the method then returns null without calling any
            // parser.
            bool rowCache = true;
            ushort indicatorTable = ToggleEmulator(versionCache, ref rowCache);
            if (rowCache == true)
            {
                // The format word is left for the subtype parser, which takes its start position
                // from it and reads it as its first field.
                versionCache.Seek(-2, SeekOrigin.Current);
                // Values other than 1 and 2 give null.
                switch (indicatorTable)
                {
                    case 1:
                        kernel = SelectionInvoker.CloneComponent(versionCache);
                        break;
                    case 2:
                        kernel = TemplateSet.RemoveEmulator(versionCache);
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
            return this.sessionAvailable.DisconnectMemory(queryStore);
        }

        ///
        ///CloneCondition
        /// 
        internal int CloneCondition(int queryStore)
        {
            // Returns NodeStream.CheckDeployment's result for the index; like DisconnectMemory,
            // this relies on sessionAvailable having been read.
            return this.sessionAvailable.CheckDeployment(queryStore);
        }
        #endregion
    }
}
