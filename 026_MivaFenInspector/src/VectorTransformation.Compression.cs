/*
 * Wraps a DriveSerializer dictionary, and OpenResource picks either this class or CommandOptions
 * depending on one entry of that dictionary.
 */
using System;

using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

namespace MivaFen.Inspector
{
    public class SymbolLoader
    {
        #region Fields

        protected DriveSerializer reasonMap;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the SymbolLoader class.
        /// </summary>
        internal SymbolLoader()
        {
            // A new MenuItemLayout serves as the dictionary and is tagged by storing
            // DiskScope.pathMap under DiskScope.addressList.
            reasonMap = new MenuItemLayout();
            reasonMap[DiskScope.addressList] = DiskScope.pathMap;
        }

        #endregion Constructors

        /// <summary>
        /// Initializes a new instance of the SymbolLoader class.
        /// </summary>
        internal SymbolLoader(DriveSerializer reasonMap)
        {
            // Keeps the given dictionary reference as is, so changes made through either reference
            // are seen by both.
            this.reasonMap = reasonMap;
        }

        #region Internal properties

        internal DriveSerializer ToggleSolution
        {
            get
            {
                return reasonMap;
            }
        }

        #endregion Internal properties

        #region Static public methods

        /// <summary>
        /// Reads activeUri, falling back to String.Empty when absent, and compares it with a
        /// looked-up string. A match builds CommandOptions on the same dictionary; anything else
        /// builds a plain SymbolLoader.
        /// </summary>
        internal static SymbolLoader OpenResource(DriveSerializer reasonMap)
        {
            SymbolLoader reasonList = null;

            if (reasonMap.OrderDisk(DiskScope.activeUri, String.Empty) == VectorTypePageScope.PrintDrive(19006))
            {
                reasonList = new CommandOptions(reasonMap);
            }
            else
            {
                reasonList = new SymbolLoader(reasonMap);
            }

            return reasonList;
        }

        #endregion Static public methods
    }
}
