using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds per-font settings: range tables searched by code, their fallback rows, and the objects
    /// used to map codes to glyph indices.
    /// </summary>
    internal class ConnectionFactory
    {
        private int nodeInitialized;
        private double nextData;
        private double childId;
        private double sessionLength;
        private double containerSet;
        private double syncObjectSet;
        private double userDataHeader;
        private RenderingFontInfo valuesEnabled;
        private bool parentCancel;
        private bool parentAddress = true;
        private CMap filterAvailable;
        private CMap parentSession;
        private CMap valuesList;
        private ushort[] childNames;
        private ushort[] logID = new ushort[0];
        /// <summary>
        /// Fallback row used when no range matches; its length (3) sets the row width for searches
        /// that use it.
        /// </summary>
        private int[] rootNames = new int[] { 0, 65535, 1000 };
        private int[] lineHandle;
        /// <summary>
        /// Fallback row of five values, used when the range table for this lookup has no entry for
        /// the code.
        /// </summary>
        private int[] userDataInstance = new int[] { 0, 65535, -1000, 500, 880 };
        private int[] currentCancel;


        internal int ShowPlugin { get { return nodeInitialized; } set { nodeInitialized = value; } }
        internal double CleanServer { get { return nextData; } set { nextData = value; } }
        internal double BuildAction { get { return childId; } set { childId = value; } }
        internal double GenerateServer { get { return sessionLength; } set { sessionLength = value; } }
        internal double EnableXmlFile { get { return containerSet; } set { containerSet = value; } }
        internal double EditToolbar { get { return syncObjectSet; } set { syncObjectSet = value; } }
        internal double DisconnectBookmark { get { return userDataHeader; } set { userDataHeader = value; } }
        internal RenderingFontInfo PublishReference { get { return valuesEnabled; } set { valuesEnabled = value; } }
        internal bool CloneProcess { get { return parentCancel; } set { parentCancel = value; } }
        internal bool Deploy { get { return parentAddress; } set { parentAddress = value; } }
        // valuesList is the CID -> Unicode map DisablePane reads (the other copies assign it the
        // Adobe-*-UCS2 maps, as FontLoader does SortWindow); the encoding CMap is the other field.
        internal CMap SortWindow { get { return valuesList; } set { valuesList = value; } }
        internal CMap ReplaceStub { get { return parentSession; } set { parentSession = value; } }
        internal CMap ClearPlugin { get { return filterAvailable; } set { filterAvailable = value; } }

        internal ushort[] InsertCommand { get { return childNames; } set { childNames = value; } }
        internal ushort[] EnableForm { get { return logID; } set { logID = value; } }
        internal int[] SearchDrive { get { return rootNames; } set { rootNames = value; } }
        internal int[] CheckIcon { get { return lineHandle; } set { lineHandle = value; } }
        internal int[] DeleteEmulator { get { return userDataInstance; } set { userDataInstance = value; } }
        internal int[] ChangeComponent { get { return currentCancel; } set { currentCancel = value; } }




        /// <summary>
        /// Fills the row for the code from the range table, or the three-value fallback; returns
        /// true only when a range matched.
        /// </summary>
        internal bool CloneIcon(int nodeInitialized, double[] nextData)
        {
            return BatchBuildImage(nodeInitialized, nextData, lineHandle, rootNames);
        }

        /// <summary>
        /// When the five-value table has no match, the fallback row is kept but its fourth value
        /// becomes half of the third value found by the three-value lookup, e.g. 1000 becomes 500.
        /// </summary>
        internal void ConnectDrive(int nodeInitialized, double[] nextData)
        {
            if (!BatchBuildImage(nodeInitialized, nextData, currentCancel, userDataInstance))
            {
                double[] childId = new double[3];
                bool sessionLength = BatchBuildImage(nodeInitialized, childId, lineHandle, rootNames);
                // The result of the lookup is ignored; if it misses, the fallback third value
                // still gives a defined number.
                nextData[3] = childId[2] / 2;
            }
        }
        /// <summary>
        /// Rows of the table are laid out flat, each as wide as the fallback row, with the first
        /// two values the inclusive low and high code. Rows must be sorted by low code and must not
        /// overlap, or the binary search can miss. A null table always yields the fallback.
        /// </summary>
        internal bool BatchBuildImage(int nodeInitialized, double[] nextData, int[] childId, int[] sessionLength)
        {
            int containerSet = sessionLength.Length;
            bool syncObjectSet = false;
            if (childId == null)
            {
                Array.Copy(sessionLength, nextData, containerSet);
            }
            else
            {
                // Row count is the table length divided by the row width; trailing values that do
                // not fill a whole row are never searched.
                int userDataHeader = 0, valuesEnabled = childId.Length / containerSet - 1;
                while (userDataHeader <= valuesEnabled)
                {
                    // Shifting the sum of two non-negative indexes halves it without going
                    // negative.
                    int parentCancel = (userDataHeader + valuesEnabled) >> 1;
                    if (nodeInitialized < childId[containerSet * parentCancel])
                    {
                        valuesEnabled = parentCancel - 1;
                    }
                    else if (nodeInitialized > childId[containerSet * parentCancel + 1])
                    {
                        userDataHeader = parentCancel + 1;
                    }
                    else
                    {
                        Array.Copy(childId, containerSet * parentCancel, nextData, 0, containerSet);
                        syncObjectSet = true;
                        break;
                    }
                }
                if (!syncObjectSet)
                {
                    // On a miss the output is still filled, so callers always read a full row.
                    Array.Copy(sessionLength, nextData, containerSet);
                }
            }
            return syncObjectSet;
        }
        /// <summary>
        /// Maps a code to a glyph index; the code comes back unchanged when no font data loaded,
        /// and also when the mapped value falls outside the glyph table.
        /// </summary>
        internal int DisablePane(int nodeInitialized)
        {
            if (valuesEnabled.FontProgram != null)
            {
                if (valuesList != null)
                {
                    nodeInitialized = valuesList.Lookup(nodeInitialized);
                    nodeInitialized = valuesEnabled.FontProgram.CleanEditor(nodeInitialized);
                }
                // The bounds check keeps codes outside the table from throwing; they pass through
                // as they are.
                if (childNames != null && nodeInitialized < childNames.Length && nodeInitialized >= 0)
                {
                    return childNames[nodeInitialized];
                }
                return nodeInitialized;
            }
            else
            {
                return nodeInitialized;
            }
        }
    }
}
