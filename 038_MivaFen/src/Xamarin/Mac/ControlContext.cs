/*
 * Reads a table made of a version and a count followed by that many sub-tables parsed back to
 * back, and reports whether any of those sub-tables sets its ToggleActivator flag.
 */
namespace MivaFen.Xamarin.Mac
{
    using System.IO;

    using MivaFen.Graphics.Fonts.Otf;

    /// <summary>
    /// Represents kerning OpenType table.
    /// </summary>
    internal class ControlContext : OtfTable
    {
        private ushort majorVersion;
        private GroupDictionary[] conditionSetTables;

        internal ControlContext()
        {
            this.tag = 0x6B65726E; // 'kern' characters
        }

        #region properties
        internal GroupDictionary[] JoinTreeNode
        {
            get { return this.conditionSetTables; }
        }

        internal bool LoadOptions
        {
            get
            {
                // Scans the sub-tables in order and returns at the first one whose flag is set; an
                // empty array gives false.
                for (int iii = 0; iii < this.conditionSetTables.Length; iii++)
                {
                    if (this.conditionSetTables[iii].ToggleActivator)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        internal bool NavigateCommand
        {
            get
            {
                // Always false, whatever the table contains.
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Parses table data.
        /// </summary>
        /// <param name="addressInstance">Reference to stream that contains table data.</param>
        /// <param name="queryHeader">Table length.</param>
        /// <returns>Parsed table object.</returns>
        internal static ControlContext BuildComponent(Stream addressInstance, uint queryHeader, ushort currentCategory)
        {
            long baseOffset = addressInstance.Position; // table start position
            ControlContext conditionTable = new ControlContext();
            if (queryHeader > 0)
            {
                conditionTable.IsValid = baseOffset + queryHeader <= addressInstance.Length;
            }

            conditionTable.majorVersion = BuildStream(addressInstance, ref conditionTable.isValid);
            // The count sets the array size directly, and a count of 0 gives an empty array. There
            // is no seek between sub-tables, so each GroupDictionary is read from wherever the
            // previous one left the stream. Each one receives a length of 0 and the caller's
            // currentCategory value.
            ushort conditionSetCount = BuildStream(addressInstance, ref conditionTable.isValid);

            conditionTable.conditionSetTables = new GroupDictionary[conditionSetCount];
            for (int iii = 0; iii < conditionSetCount; iii++)
            {
                conditionTable.conditionSetTables[iii] = GroupDictionary.BuildComponent(addressInstance, 0, currentCategory);
            }

            return conditionTable;
        }
    }
}
