/*
 * Reads the variant that ClientEventArgs.ClearSymbol dispatches for value 2. It first reads an
 * eight-field header: the leading value, an offset to a BitmapManager, two signed values, two
 * offsets to ControlContext tables, a row count and a column count. It then reads an inline grid
 * of PackageSettings records right after the header. Last, it follows each nonzero offset from the
 * header start. The two signed values are passed to every PackageSettings read, so they shape
 * every record in the grid.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class EmulatorFactory:ClientEventArgs
    {
        #region Private fields

        /// <summary>
        /// Filled from the fifth and sixth header fields; each stays null when its offset is zero.
        /// </summary>
        private ControlContext childLine;  
        private ControlContext nextCancel;        
        /// <summary>
        /// Row-major grid of records, sized by the seventh (rows) and eighth (columns) header
        /// fields.
        /// </summary>
        private PackageSettings[][] variable;
 
        #endregion
  
        #region Constructors

        internal EmulatorFactory(){}
 
        #endregion        

        #region Internal properties

        internal ControlContext ListActivator
        {
            get { return childLine; }
        }

        internal ControlContext AttachSymbol
        {
            get { return nextCancel; }
        }

        internal PackageSettings[][] OpenOutline
        {
            get { return variable; }
        }

        #endregion

        #region Internal static methods

        /// <summary>
        /// The grid is read before any seek, because it follows the header directly. The three
        /// subtables are reached afterwards by absolute seeks from m_HeaderStart.
        /// </summary>
        internal static EmulatorFactory ClearReference(Stream activeOptions)
        {
            long m_HeaderStart = activeOptions.Position;
            EmulatorFactory item = new EmulatorFactory();

            item.currentNames = OtfTable.ShowControl(activeOptions, ref item.isValid);
            ushort cleanupQuery = OtfTable.ShowControl(activeOptions, ref item.isValid);
            item.keywordsEnabled = OtfTable.DisconnectMethod(activeOptions, ref item.isValid);
            item.valuesToken = OtfTable.DisconnectMethod(activeOptions, ref item.isValid);
            ushort eventNamespace = OtfTable.ShowControl(activeOptions, ref item.isValid);
            ushort referenceGroup = OtfTable.ShowControl(activeOptions, ref item.isValid);
            ushort optionsId = OtfTable.ShowControl(activeOptions, ref item.isValid);
            ushort inputList = OtfTable.ShowControl(activeOptions, ref item.isValid);

            // The size check runs only when at least one signed value is nonzero. It requires at
            // least two bytes per record. Example: 3 rows × 4 columns need 24 bytes remaining. On
            // failure the object returns marked invalid, with OpenOutline still null.
            if ((item.keywordsEnabled != 0 || item.valuesToken != 0) &&
                (long)optionsId * inputList * 2 > activeOptions.Length - activeOptions.Position)
            {
                item.isValid = false;
                return item;
            }

            item.variable = new PackageSettings[(int)optionsId][];
            for (int i = 0; i < optionsId; ++i)
            {
                item.variable[i] = new PackageSettings[(int)inputList];

                for (int j = 0; j < inputList; ++j)
                {
                    // Records are read one after another from the current position, so the loop
                    // order (row, then column) matches their order in the stream.
                    item.variable[i][j] = PackageSettings.ClearSymbol(activeOptions, false, item.keywordsEnabled, item.valuesToken);
                }
            }

            // The offsets are unsigned values added to the header start; a zero offset leaves the
            // matching field null.
            if (cleanupQuery > 0)
            {
                activeOptions.Seek(m_HeaderStart + cleanupQuery, SeekOrigin.Begin);
                item.optionsAvailable = BitmapManager.ClearSymbol(activeOptions);
            }
            if (eventNamespace > 0)
            {
                activeOptions.Seek(m_HeaderStart + eventNamespace, SeekOrigin.Begin);
                item.childLine = ControlContext.ClearSymbol(activeOptions);
            }
            if (referenceGroup > 0)
            {
                long v = activeOptions.Seek(m_HeaderStart + referenceGroup, SeekOrigin.Begin);
                item.nextCancel = ControlContext.ClearSymbol(activeOptions);
            }

            return item;
        }

        #endregion

        #region Public methods

        public override string ToString()
        {
            return TreeNodeService.ClearVector(0x20378);
        }

        #endregion
    }
}
