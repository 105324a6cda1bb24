/*
 * Reads a table of integer cells from a box. The first two bytes give the entry count and byte 2
 * the column count. Next comes one descriptor byte per column, then each entry's cells column by
 * column, each in one or two bytes. Every cell is cut to its column's bit width, or sign-extended
 * for signed columns, and UncheckConnection returns a cell by column and row.
 */
namespace MivaFen.Uwp
{
    using System;

    /// <summary>
    /// An implementation of the <code>Box</code> interface.
    /// </summary>
    sealed class DeviceScope : StubQueue
    {
        /// <summary>
        /// One descriptor byte per column: bit 7 marks signed values, and bits 0–6 hold the bit
        /// width minus one.
        /// </summary>
        short[] childPropStore;
        
        /// <summary>
        /// Gets the Palette data.
        /// </summary>
        /// <remarks>The cells are distributed line by line, i.e. column by column in every single line.</remarks>
        int[][] nodeCollection;

        /// <summary>
        /// Gets the Number of entries.
        /// </summary>
        /// <remarks>It means one palette entry column.</remarks>
        int idCount;

        /// <summary>
        /// Gets the Number of palette columns.
        /// </summary>
        /// <remarks>It defines the number of components in one palette entry.</remarks>
        int reason;

        static DeviceScope() {
            uriInstance = 1885564018;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <summary>
        /// Constructs <code>PaletteBox</code> instance.
        /// </summary>
        /// <param name="memberManager">The jP2 application instance.</param>
        /// <param name="fileList">>The position of the box.</param>
        internal DeviceScope(ToolboxStack memberManager, int fileList) : base(memberManager, fileList) { SplitAssistant();}

        /// <summary>
        /// Gets the Number of entries.
        /// </summary>
        internal int CloneIcon {
            get {
                return idCount;
            }
            private set {
                idCount = value;
            }
        }

        internal int ConnectDrive {
            get {
                return reason;
            }
            private set {
                reason = value;
            }
        }

        /// <summary>
        /// Class methods
        /// </summary>
        /// <summary>
        /// Reads data for PaletteBox.
        /// </summary>
        internal void SplitAssistant() {
            var lastData = new byte[4];

            linePosition.ChangeComponent(syncObjectInitialized);

            linePosition.DisablePane(lastData, 0, 3);
            // The entry count comes from the first two bytes and the column count from byte 2
            // alone, so there are at most 255 columns.
            CloneIcon = MenuResolver.UncheckOptions(lastData, 0) & 65535;
            ConnectDrive = lastData[2] & 65535;
            childPropStore = new short[ConnectDrive];

            lastData = new byte[ConnectDrive];

            linePosition.DisablePane(lastData, 0, ConnectDrive);

            var b = 0;
			while (b < ConnectDrive)
			{
				// Masking a byte with 4095 leaves it unchanged.
				childPropStore[b] = (short)(lastData[b] & 4095);
				b++;
			}
			
			int index;
			// Only the first CloneIcon rows are filled below; the rest stay null, which
			// UncheckConnection tests for.
			nodeCollection = new int[CloneIcon*ConnectDrive][];
            lastData = new byte[2];

            for (index = 0; index < CloneIcon; index++)
            {
                nodeCollection[index] = new int[ConnectDrive];

                for (var j = 0; j < ConnectDrive; j++)
                {
                    int unixStart, tempValue;

                    var memberManager = SelectView(j);
                    var fileList = BatchBuildDatabase(j);

                    // Each value takes one byte for widths up to 8 and two for widths 9–16;
                    // anything wider throws.
                    switch (EditView(j))
                    {
                        case 1: linePosition.DisablePane(lastData, 0, 1);
                            unixStart = lastData[0];
                            break;
                        case 2: linePosition.DisablePane(lastData, 0, 2);
                            unixStart = MenuResolver.UncheckOptions(lastData, 0);
                            break;
                        default: throw new Exception();
                    }
                    if (fileList)
                    {
                        // Signed column with the top bit of its width set: sign-extend. Width 5
                        // and raw 21 (0b10101) give -32 | 21 = -11.
                        if ((unixStart & (1 << (memberManager - 1))) == 0)
                        {
                            tempValue = (1 << memberManager) - 1;
                            nodeCollection[index][j] = tempValue & unixStart;
                        }
                        else
                        {
                            tempValue = -1 << memberManager;
                            nodeCollection[index][j] = tempValue | unixStart;
                        }
                    }
                    else
                    {
                        // Unsigned, or signed with that bit clear: keep only the low width bits,
                        // so width 5 turns 0x35 into 0x15.
                        tempValue = (1 << memberManager) - 1;
                        nodeCollection[index][j] = tempValue & unixStart;
                    }
                }
            }
        }

        /// <summary>
        /// True when bit 7 of the column's descriptor is set.
        /// </summary>
        internal bool BatchBuildDatabase(int memberManager) {return (childPropStore[memberManager] & 128)!=0;}

        /// <summary>
        /// Test if the column contains unpadded data.
        /// </summary>
        /// <param name="memberManager">The desired channel match.</param>
        /// <returns>Returns true if the column has unpadded data and false if not.</returns>
        internal bool DisablePane(int memberManager) {return !BatchBuildDatabase(memberManager);}

        /// <summary>
        /// Bit width, 1 to 128: the low seven bits plus one.
        /// </summary>
        internal short SelectView(int memberManager) {return (short)((childPropStore[memberManager] & 127) + 1);}

        /// <summary>
        /// Gets the Palette data.
        /// </summary>
        /// <param name="memberManager">The rowd.</param>
        /// <param name="fileList">The cell column.</param>
        internal int UncheckConnection(int memberManager, int fileList) {
            // A bad row index, a null row, or a column past that row's end all redirect the read
            // to row 0; the column index is used as given.
            if (fileList < 0 || (fileList >= nodeCollection.Length || (nodeCollection[fileList] == null || memberManager >= nodeCollection[fileList].Length)))
                fileList = 0;                                  

            return nodeCollection[fileList][memberManager];
        }
        int EditView(int memberManager) {                       
            var index = SelectView(memberManager);
            // Bytes per value, rounded up: width 12 gives 1 + 1 = 2, and width 8 gives 1.
            return index/8 + (index%8 != 0 ? 1 : 0);
        }
    }
}
