/*
 * Reads one record whose layout is set by its caller: an optional leading 16-bit value and up to
 * two DriveContext entries. The record stores nothing saying which parts are present. The caller
 * must pass the same flags for every record, as TemplateSet does for each cell of its grid, and
 * reading continues from wherever the previous record ended.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class MethodTable : OtfTable
    {
        // fields

        #region "Fields"
        ///
        ///JoinNetwork
        /// 
        private ushort variableID;

        ///
        ///SplitMenu
        /// 
        private DriveContext filterHandle;

        ///
        ///ProcessWindow
        /// 
        private DriveContext messageDisposed;
        #endregion


        // constructors

        #region "Constructors"
        ///
        ///MethodTable
        /// 
        public MethodTable() { }
        #endregion


        // properties

        #region "Properties"
        ///
        ///JoinNetwork
        /// 
        internal ushort JoinNetwork
        {
            get
            {
                return this.variableID;
            }
        }


        ///
        ///SplitMenu
        /// 
        internal DriveContext SplitMenu
        {
            get
            {
                return this.filterHandle;
            }
        }


        ///
        ///ProcessWindow
        /// 
        internal DriveContext ProcessWindow
        {
            get
            {
                return this.messageDisposed;
            }
        }
        #endregion


        // methods


        #region "Methods"
        ///
        ///UnregisterAssembly
        /// 
        internal static MethodTable UnregisterAssembly(Stream versionCache, bool rootContainer, short containerCache, short cancelEnabled)
        {
            MethodTable kernel = new MethodTable();

            // The value is read only when rootContainer is true; otherwise variableID stays 0.
            if (rootContainer == true)
            {
                kernel.variableID = ToggleEmulator(versionCache, ref kernel.isValid);
            }
            // A zero short means the entry is absent and no bytes are consumed; a nonzero one is
            // handed to PublishDisk. E.g. the arguments false, 5, 0 read one DriveContext into
            // filterHandle and leave messageDisposed null.
            if (containerCache != 0)
            {
                kernel.filterHandle = DriveContext.PublishDisk(versionCache, containerCache);
            }
            if (cancelEnabled != 0)
            {
                kernel.messageDisposed = DriveContext.PublishDisk(versionCache, cancelEnabled);
            }

            return kernel;
        }
        #endregion
    }
}
