/*
 * Turns data into filled rectangles and lines using drawing members inherited from the base
 * classes. FormEventArgs encodes the bytes from ShowDockingPane into a grid of rows by columns and
 * adds check values. CheckMenuItem then draws that grid cell by cell, with colors picked from a
 * static table, while JoinTeltanex and DisableTeltanex report the size the drawing needs.
 * ConnectionAttribute keeps a dictionary of bar patterns keyed by character, filled by
 * ClosePartition, and uses it to measure and draw one character at a time; it also computes a
 * check character in SortMemory. Numeric settings come from ConfigSetDomainLoader by id, and
 * strings come from TextFileTokenDomainLoader.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    /// <summary>
    /// activeSyncObject holds the row count and windowCollection the column count. The matrix built
    /// by ChangeComponent is row-major, so cell (j, k) sits at j * windowCollection + k; for
    /// example, row 2, column 3 of a 10-column grid is index 23.
    /// </summary>
    public class FormEventArgs : DeploymentSet
    {
        private static short previousColor;
        private static short outputSet;
        /// <summary>
        /// Color table indexed by cell value in CheckMenuItem; a cell byte at or beyond its length
        /// makes that lookup throw IndexOutOfRangeException.
        /// </summary>
        private static short[] syncObjectInstance;
        private static string nameInstance;
        private static string namesInstance;
        /// <summary>
        /// Marker bytes that ChangeComponent compares cell values against (activeQuery, logEnabled,
        /// categoryCount, namesLength) to choose how cells are filled and how check values are
        /// encoded.
        /// </summary>
        private static byte firstPropStore;
        private static byte previousContainer;
        private static byte activeQuery;
        private static byte logEnabled;
        private static byte categoryCount;
        private static byte namesLength;
        private int activeSyncObject;
        private int windowCollection;

        public FormEventArgs()
        {
            activeSyncObject = ConfigSetDomainLoader.ReplaceFile(1243897);
            windowCollection = ConfigSetDomainLoader.ReplaceFile(1243901);
            // Every construction also overwrites the static ProcessQueue.JoinControl and
            // DetachDirectory, so creating an instance changes state shared with all other users
            // of ProcessQueue.
            ProcessQueue.JoinControl = ProcessQueue.DetachDirectory = ConfigSetDomainLoader.DetachDirectory(1243905);
        }

        /// <summary>
        /// Runs once before first use and loads the two framing colors, the cell color table and
        /// the marker bytes that CheckMenuItem and ChangeComponent rely on.
        /// </summary>
        static FormEventArgs()
        {
            previousColor = (short)ConfigSetDomainLoader.ReplaceFile(1243913);
            outputSet = (short)ConfigSetDomainLoader.ReplaceFile(1243917);
            // The array length comes from a loaded value, and the array is handed to ClearFile
            // with its own id before it is stored in syncObjectInstance.
            short[] colors = new short[ConfigSetDomainLoader.ReplaceFile(1243921)];
            ConfigSetDomainLoader.ClearFile(colors, 1243925);
            syncObjectInstance = colors;
            nameInstance = TextFileTokenDomainLoader.CloneDialog(46616);
            namesInstance = TextFileTokenDomainLoader.CloneDialog(46810);
            firstPropStore = (byte)ConfigSetDomainLoader.ReplaceFile(1244133);
            previousContainer = (byte)ConfigSetDomainLoader.ReplaceFile(1244137);
            activeQuery = (byte)ConfigSetDomainLoader.ReplaceFile(1244141);
            logEnabled = (byte)ConfigSetDomainLoader.ReplaceFile(1244145);
            categoryCount = (byte)ConfigSetDomainLoader.ReplaceFile(1244149);
            namesLength = (byte)ConfigSetDomainLoader.ReplaceFile(1244153);
        }

        /// <summary>
        /// Row height override; CheckMenuItem and DisableTeltanex replace it with a computed
        /// default only when it equals a loaded sentinel value.
        /// </summary>
        public double BatchBuildEmulator
        {
            get { return reasonInitialized; }
            set { reasonInitialized = value; }
        }

        public int CleanFile
        {
            get { return activeSyncObject; }
            set
            {
                // The value is stored only when the nested comparison against loaded bounds yields
                // nonzero; otherwise the setter throws and the previous row count is kept.
                if ((value < ConfigSetDomainLoader.ReplaceFile(1242541) ? ConfigSetDomainLoader.ReplaceFile(1242553) : (value > ConfigSetDomainLoader.ReplaceFile(1242545) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1242549) ? 1 : 0) != 0)
                {
                    activeSyncObject = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException(TextFileTokenDomainLoader.CloneDialog(45933), TextFileTokenDomainLoader.CloneDialog(46317));
                }
            }
        }

        public int ExtractPlugin
        {
            get { return windowCollection; }
            set
            {
                // Same bound check as CleanFile, applied to the column count with its own loaded
                // bounds.
                if ((value < ConfigSetDomainLoader.ReplaceFile(1242557) ? ConfigSetDomainLoader.ReplaceFile(1242569) : (value > ConfigSetDomainLoader.ReplaceFile(1242561) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1242565) ? 1 : 0) != 0)
                {
                    windowCollection = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException(TextFileTokenDomainLoader.CloneDialog(46104), TextFileTokenDomainLoader.CloneDialog(46410));
                }
            }
        }

		/// <summary>
		/// Builds the matrix first, so input that fails to encode throws BookmarkAttribute before
		/// anything is painted. It then draws an extra area when messageToken is set, two
		/// full-height blocks colored from previousColor and outputSet, horizontal rules, and
		/// finally one colored block per cell.
		/// </summary>
		protected internal override void CheckMenuItem()
		{
			byte[] matrix = ChangeComponent();
			if (matrix == null)
			{
				throw new BookmarkAttribute(TextFileTokenDomainLoader.CloneDialog(46509));
			}
			// displaymax is the unit width used for every horizontal offset below, and rowSize is
			// the height of one grid row.
			double displaymax = optionsPosition;
			double rowHeight = reasonInitialized;
			if (rowHeight == ConfigSetDomainLoader.DetachDirectory(1243725))
			{
				// The default row height is the larger of a width-based height and a height that
				// grows with the column count. DisableTeltanex repeats this formula, so the two
				// must be changed together or the measured and drawn sizes will diverge.
				rowHeight = ((ConfigSetDomainLoader.DetachDirectory(1243733) * optionsPosition > ConfigSetDomainLoader.JoinControl(1243741) * (windowCollection - ConfigSetDomainLoader.ReplaceFile(1243745)) + ConfigSetDomainLoader.JoinControl(1243749)) ? (ConfigSetDomainLoader.DetachDirectory(1243765) * optionsPosition) : (ConfigSetDomainLoader.JoinControl(1243753) * (windowCollection - ConfigSetDomainLoader.ReplaceFile(1243757)) + ConfigSetDomainLoader.JoinControl(1243761)));
			}
			double rowSize = rowHeight;
			if (messageToken != null)
			{
				valuesAvailable.UnregisterDirectory(childKeywords, currentWindow, Search, DisconnectMethod, messageToken);
			}
			// Grid origin. The margins AllocateBookmark and PublishGroup are in units of
			// optionsPosition, matching the margins that JoinTeltanex and DisableTeltanex add to
			// the reported size.
			double dockingPane = childKeywords + AllocateBookmark * optionsPosition;
			double bookmark = currentWindow + PublishGroup * optionsPosition;
			// The first block starts at the grid's left edge, is one unit wide and spans all rows:
			// its height is activeSyncObject * rowSize, so 4 rows of 5.0 give 20.0.
			UnregisterStub(LoadEmulator(previousColor, (byte)ConfigSetDomainLoader.ReplaceFile(1243773), ConfigSetDomainLoader.ReplaceFile(1243777), (byte)ConfigSetDomainLoader.ReplaceFile(1243781)), dockingPane, bookmark, displaymax, activeSyncObject * rowSize, ConfigSetDomainLoader.ReplaceFile(1243785) != 0);
			// The second block's x offset scales with windowCollection, so it moves whenever the
			// column count changes.
			UnregisterStub(LoadEmulator(outputSet, (byte)ConfigSetDomainLoader.ReplaceFile(1243789), ConfigSetDomainLoader.ReplaceFile(1243793), (byte)ConfigSetDomainLoader.ReplaceFile(1243797)), dockingPane + ConfigSetDomainLoader.ReplaceFile(1243801) * (windowCollection + ConfigSetDomainLoader.ReplaceFile(1243805)) * displaymax, bookmark, displaymax, activeSyncObject * rowSize, ConfigSetDomainLoader.ReplaceFile(1243809) != 0);
			// Rules are drawn at y = bookmark + i * rowSize. Rows where the condition below holds
			// (i == activeSyncObject, or i == 0 as decided by a loaded value) start at dockingPane
			// with an extra length; other rows start inset by a loaded multiple of displaymax.
			for (int i = ConfigSetDomainLoader.ReplaceFile(1243813); (i > activeSyncObject ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1243853); i += ConfigSetDomainLoader.ReplaceFile(1243849))
			{
				double dialoguemessage = ConfigSetDomainLoader.ReplaceFile(1243817) * windowCollection * displaymax;
				if ((i == 0 ? ConfigSetDomainLoader.ReplaceFile(1243821) : (i == activeSyncObject ? 1 : 0)) != 0)
				{
					dialoguemessage += ConfigSetDomainLoader.DetachDirectory(1243825) * displaymax;
					valuesAvailable.ReplaceFile(dockingPane, bookmark + i * rowSize, dockingPane + dialoguemessage, bookmark + i * rowSize, previousQuery);
				}
				else
				{
					valuesAvailable.ReplaceFile(dockingPane + ConfigSetDomainLoader.DetachDirectory(1243833) * displaymax, bookmark + i * rowSize, dockingPane + ConfigSetDomainLoader.DetachDirectory(1243841) * displaymax + dialoguemessage, bookmark + i * rowSize, previousQuery);
				}
			}
			// Each cell becomes one block of width displaymax and height rowSize. Column k is
			// offset by a loaded multiple of k plus a loaded shift, and row j by j * rowSize.
			for (int j = ConfigSetDomainLoader.ReplaceFile(1243857); j < activeSyncObject; j += ConfigSetDomainLoader.ReplaceFile(1243893))
			{
				for (int k = ConfigSetDomainLoader.ReplaceFile(1243861); k < windowCollection; k += ConfigSetDomainLoader.ReplaceFile(1243889))
				{
					// matrix was sized from these same two fields in ChangeComponent during this
					// call, so j * windowCollection + k stays inside it.
					byte number = matrix[j * windowCollection + k];
					UnregisterStub(LoadEmulator(syncObjectInstance[number], (byte)ConfigSetDomainLoader.ReplaceFile(1243865), ConfigSetDomainLoader.ReplaceFile(1243869), (byte)ConfigSetDomainLoader.ReplaceFile(1243873)), dockingPane + ConfigSetDomainLoader.ReplaceFile(1243877) * (k + ConfigSetDomainLoader.ReplaceFile(1243881)) * displaymax, bookmark + j * rowSize, displaymax, rowSize, ConfigSetDomainLoader.ReplaceFile(1243885) != 0);
				}
			}
		}
		/// <summary>
		/// Total width is a loaded per-column multiple of windowCollection, plus loaded fixed terms
		/// and the margins AllocateBookmark and DeleteAssistant, all scaled by optionsPosition;
		/// doubling optionsPosition doubles the width.
		/// </summary>
		protected override double JoinTeltanex()
		{
			return (ConfigSetDomainLoader.ReplaceFile(1242573) * windowCollection + ConfigSetDomainLoader.ReplaceFile(1242577) + ConfigSetDomainLoader.ReplaceFile(1242581) + AllocateBookmark + DeleteAssistant) * optionsPosition;
		}
		protected override double DisableTeltanex()
		{
			double rowHeight = reasonInitialized;
			if (rowHeight == ConfigSetDomainLoader.DetachDirectory(1242585))
			{
				rowHeight = ((ConfigSetDomainLoader.DetachDirectory(1242593) * optionsPosition > ConfigSetDomainLoader.JoinControl(1242601) * (windowCollection - ConfigSetDomainLoader.ReplaceFile(1242605)) + ConfigSetDomainLoader.JoinControl(1242609)) ? (ConfigSetDomainLoader.DetachDirectory(1242625) * optionsPosition) : (ConfigSetDomainLoader.JoinControl(1242613) * (windowCollection - ConfigSetDomainLoader.ReplaceFile(1242617)) + ConfigSetDomainLoader.JoinControl(1242621)));
			}
			// Rows times row height, plus the margins PublishGroup and FormatComponent in units of
			// optionsPosition. For example, rowHeight 5, 4 rows, margins summing to 3 and
			// optionsPosition 2 give 20 + 6 = 26.
			return rowHeight * activeSyncObject + (PublishGroup + FormatComponent) * optionsPosition;
		}
        /// <summary>
        /// Encodes the bytes from ShowDockingPane into the matrix. It returns null when they do not
        /// fit or the encoder ends in a rejected state, and CheckMenuItem turns that null into an
        /// exception. The work runs in three passes: fill the rows, write two data-wide check
        /// values, then write a checksum into each row.
        /// </summary>
        private byte[] ChangeComponent()
        {
            byte[] matrix = new byte[activeSyncObject * windowCollection];
            byte[] data = ShowDockingPane();
            // position is the read cursor into data and is advanced by ToggleConnection. mode
            // starts at namesLength and carries over from row to row.
            int position = ConfigSetDomainLoader.ReplaceFile(1242633);
            byte mode = namesLength;
            int lastState = ConfigSetDomainLoader.ReplaceFile(1242637);
            for (int i = ConfigSetDomainLoader.ReplaceFile(1242641); i < activeSyncObject; i += ConfigSetDomainLoader.ReplaceFile(1242729))
            {
                // Each row's first cell is read from data at the current position; when its
                // comparison with activeQuery matches a loaded flag, that cell becomes the mode
                // for this row and later ones.
                matrix[i * windowCollection] = UnregisterDockingPane(data, position);
                if ((matrix[i * windowCollection] == activeQuery ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1242645))
                {
                    mode = matrix[i * windowCollection];
                }
                // One row, chosen by a loaded index, gets a cell derived from the row count. Its
                // offset depends on mode and, for namesLength or categoryCount, on whether
                // activeSyncObject is below a loaded threshold. Rows past a loaded index instead
                // get a cell derived from i.
                if (i == ConfigSetDomainLoader.ReplaceFile(1242649))
                {
                    if (mode == logEnabled)
                    {
                        matrix[i * windowCollection + ConfigSetDomainLoader.ReplaceFile(1242653)] = (byte)(activeSyncObject - ConfigSetDomainLoader.ReplaceFile(1242657));
                    }
                    if ((mode == namesLength ? ConfigSetDomainLoader.ReplaceFile(1242661) : (mode == categoryCount ? 1 : 0)) != 0)
                    {
                        if (activeSyncObject < ConfigSetDomainLoader.ReplaceFile(1242665))
                        {
                            matrix[i * windowCollection + ConfigSetDomainLoader.ReplaceFile(1242669)] = (byte)(activeSyncObject + ConfigSetDomainLoader.ReplaceFile(1242673));
                        }
                        else
                        {
                            matrix[i * windowCollection + ConfigSetDomainLoader.ReplaceFile(1242677)] = (byte)(activeSyncObject - ConfigSetDomainLoader.ReplaceFile(1242681));
                        }
                    }
                }
                if (i > ConfigSetDomainLoader.ReplaceFile(1242685))
                {
                    if (mode == logEnabled)
                    {
                        matrix[i * windowCollection + ConfigSetDomainLoader.ReplaceFile(1242689)] = (byte)(ConfigSetDomainLoader.ReplaceFile(1242693) + i);
                    }
                    if ((mode == namesLength ? ConfigSetDomainLoader.ReplaceFile(1242697) : (mode == categoryCount ? 1 : 0)) != 0)
                    {
                        matrix[i * windowCollection + ConfigSetDomainLoader.ReplaceFile(1242701)] = (byte)(ConfigSetDomainLoader.ReplaceFile(1242705) + i);
                    }
                }
                // ToggleConnection fills the rest of the row and returns a packed int. The masked
                // low bits say how far to advance position, and the shifted, masked high bits give
                // the encoder's state after this row.
                int result = ToggleConnection(mode, matrix, i * windowCollection + ConfigSetDomainLoader.ReplaceFile(1242709), windowCollection - ConfigSetDomainLoader.ReplaceFile(1242713), data, position);
                position += (result & ConfigSetDomainLoader.ReplaceFile(1242717));
                lastState = (result >> ConfigSetDomainLoader.ReplaceFile(1242721)) & ConfigSetDomainLoader.ReplaceFile(1242725);
            }
            // Leftover input means the rows ran out before all of data was consumed, so encoding
            // fails; a final state below a loaded threshold fails as well.
            if (position < data.Length)
            {
                return null;
            }
            if (lastState < ConfigSetDomainLoader.ReplaceFile(1242733))
            {
                return null;
            }
            // Two sums over the raw data: one weights byte j by j plus a loaded offset, the other
            // by j alone. For example, bytes 4 at index 2 and 7 at index 3 add 2*4 + 3*7 = 29 to
            // plainSum.
            int weightedSum = ConfigSetDomainLoader.ReplaceFile(1242737);
            int plainSum = ConfigSetDomainLoader.ReplaceFile(1242741);
            int j = ConfigSetDomainLoader.ReplaceFile(1242745);
            for (; j < data.Length; j += ConfigSetDomainLoader.ReplaceFile(1242753))
            {
                weightedSum += (j + ConfigSetDomainLoader.ReplaceFile(1242749)) * data[j];
                plainSum += j * data[j];
            }
            int firstCheck = weightedSum % ConfigSetDomainLoader.ReplaceFile(1242757);
            int secondCheck = plainSum % ConfigSetDomainLoader.ReplaceFile(1242761);
            mode = namesLength;
            // Scans a range near the matrix end, starting on a row boundary. Every cell equal to
            // namesLength, categoryCount or logEnabled replaces mode, so the last marker seen
            // decides how the check values are encoded.
            for (int k = (activeSyncObject - ConfigSetDomainLoader.ReplaceFile(1242765)) * windowCollection; k < activeSyncObject * windowCollection - ConfigSetDomainLoader.ReplaceFile(1242773); k += ConfigSetDomainLoader.ReplaceFile(1242769))
            {
                if (matrix[k] == namesLength)
                {
                    mode = namesLength;
                    continue;
                }
                if (matrix[k] == categoryCount)
                {
                    mode = categoryCount;
                    continue;
                }
                if (matrix[k] == logEnabled)
                {
                    mode = logEnabled;
                }
            }
            // The check values go into cells counted back from the matrix end. For namesLength or
            // categoryCount, each is shifted by a loaded offset chosen by a loaded threshold;
            // logEnabled stores them as raw bytes, which the cast truncates above 255.
            if ((mode == namesLength ? ConfigSetDomainLoader.ReplaceFile(1242777) : (mode == categoryCount ? 1 : 0)) != 0)
            {
                if (firstCheck < ConfigSetDomainLoader.ReplaceFile(1242781))
                {
                    matrix[activeSyncObject * windowCollection - ConfigSetDomainLoader.ReplaceFile(1242785)] = (byte)(ConfigSetDomainLoader.ReplaceFile(1242789) + firstCheck);
                }
                else
                {
                    matrix[activeSyncObject * windowCollection - ConfigSetDomainLoader.ReplaceFile(1242793)] = (byte)(firstCheck - ConfigSetDomainLoader.ReplaceFile(1242797));
                }
                if (secondCheck < ConfigSetDomainLoader.ReplaceFile(1242801))
                {
                    matrix[activeSyncObject * windowCollection - ConfigSetDomainLoader.ReplaceFile(1242805)] = (byte)(ConfigSetDomainLoader.ReplaceFile(1242809) + secondCheck);
                }
                else
                {
                    matrix[activeSyncObject * windowCollection - ConfigSetDomainLoader.ReplaceFile(1242813)] = (byte)(secondCheck - ConfigSetDomainLoader.ReplaceFile(1242817));
                }
            }
            if (mode == logEnabled)
            {
                matrix[activeSyncObject * windowCollection - ConfigSetDomainLoader.ReplaceFile(1242821)] = (byte)firstCheck;
                matrix[activeSyncObject * windowCollection - ConfigSetDomainLoader.ReplaceFile(1242825)] = (byte)secondCheck;
            }
            // Row checksums run last so that check-value cells already written are included. Each
            // row sums cell times (column plus a loaded offset) over every column, including the
            // target cell's current content, and stores the sum modulo a loaded divisor near the
            // row's end.
            for (int l = ConfigSetDomainLoader.ReplaceFile(1242829); l < activeSyncObject; l += ConfigSetDomainLoader.ReplaceFile(1242857))
            {
                int checksum = ConfigSetDomainLoader.ReplaceFile(1242833);
                for (int m = ConfigSetDomainLoader.ReplaceFile(1242837); m < windowCollection; m += ConfigSetDomainLoader.ReplaceFile(1242845))
                {
                    checksum += matrix[l * windowCollection + m] * (m + ConfigSetDomainLoader.ReplaceFile(1242841));
                }
                matrix[l * windowCollection + windowCollection - ConfigSetDomainLoader.ReplaceFile(1242849)] = (byte)(checksum % ConfigSetDomainLoader.ReplaceFile(1242853));
            }
            return matrix;
        }
	}
    /// <summary>
    /// Renders text as bars: each character maps to a pattern of elements. Elements above a loaded
    /// threshold are wide, scaled by sessionToken, and the others are narrow.
    /// </summary>
    public class ConnectionAttribute : ControlScope
    {
        /// <summary>
        /// Wide-to-narrow multiplier used both when measuring in RebuildCommand and when drawing in
        /// QuoteDevice; ClosePartition resets it to a loaded value.
        /// </summary>
        protected double sessionToken;

        public ConnectionAttribute()
        {
        }

        public ConnectionAttribute(string logID) : base(logID)
        {
        }

        public double ResolveSolution
        {
            get { return sessionToken; }
            set { sessionToken = value; }
        }

        /// <summary>
        /// Resets the two characters, the text and sessionToken, then registers twelve patterns.
        /// Each call passes five ids: key, symbol, width, bar count and bar data.
        /// </summary>
        protected override void ClosePartition()
        {
            outputList = (char)ConfigSetDomainLoader.ReplaceFile(1258268);
            firstPath = (char)ConfigSetDomainLoader.ReplaceFile(1258272);
            managerCount = TextFileTokenDomainLoader.CloneDialog(48422);
            sessionToken = ConfigSetDomainLoader.DetachDirectory(1258276);
            RegisterPattern(1258284, 1258288, 1258292, 1258296, 1258300);
            RegisterPattern(1258310, 1258314, 1258318, 1258322, 1258326);
            RegisterPattern(1258336, 1258340, 1258344, 1258348, 1258352);
            RegisterPattern(1258362, 1258366, 1258370, 1258374, 1258378);
            RegisterPattern(1258388, 1258392, 1258396, 1258400, 1258404);
            RegisterPattern(1258414, 1258418, 1258422, 1258426, 1258430);
            RegisterPattern(1258440, 1258444, 1258448, 1258452, 1258456);
            RegisterPattern(1258466, 1258470, 1258474, 1258478, 1258482);
            RegisterPattern(1258492, 1258496, 1258500, 1258504, 1258508);
            RegisterPattern(1258518, 1258522, 1258526, 1258530, 1258534);
            RegisterPattern(1258544, 1258548, 1258552, 1258556, 1258560);
            RegisterPattern(1258566, 1258570, 1258574, 1258578, 1258582);
        }
        /// <summary>
        /// Builds one pattern from five loaded values and stores it under its key character. The
        /// indexer assignment replaces any earlier pattern with the same key rather than throwing.
        /// </summary>
        private void RegisterPattern(int keyId, int symbolId, int widthId, int lengthId, int barsId)
        {
            Dictionary<char, AssemblyEventArgs> patterns = windowPosition;
            int key = ConfigSetDomainLoader.ReplaceFile(keyId);
            int symbol = ConfigSetDomainLoader.ReplaceFile(symbolId);
            int width = ConfigSetDomainLoader.ReplaceFile(widthId);
            byte[] bars = new byte[ConfigSetDomainLoader.ReplaceFile(lengthId)];
            ConfigSetDomainLoader.ClearFile(bars, barsId);
            patterns[(char)key] = new AssemblyEventArgs((char)symbol, width, bars);
        }
        /// <summary>
        /// TryGetValue leaves pattern null on a miss, so a character with no pattern gets a loaded
        /// fallback width instead of an exception.
        /// </summary>
        internal override double RebuildCommand(char logID)
        {
            AssemblyEventArgs pattern;
            windowPosition.TryGetValue(logID, out pattern);
            if (pattern == null)
            {
                return ConfigSetDomainLoader.DetachDirectory(1258664);
            }
            return pattern.UnregisterDirectory(sessionToken);
        }
        /// <summary>
        /// Computes one check character for keywordsToken, returning null when activeCancel is
        /// false. Characters are read from the end backward; each is turned into a number by
        /// subtracting a loaded offset and multiplied by one of two loaded weights, chosen by the
        /// doubled flag. The flag is recomputed after every character.
        /// </summary>
        protected internal override char[] SortMemory()
        {
            if (!activeCancel)
            {
                return null;
            }
            char[] result = new char[ConfigSetDomainLoader.ReplaceFile(1258588)];
            int sum = ConfigSetDomainLoader.ReplaceFile(1258592);
            bool doubled = ConfigSetDomainLoader.ReplaceFile(1258596) != 0;
            for (int index = keywordsToken.Length - ConfigSetDomainLoader.ReplaceFile(1258600); (index < ConfigSetDomainLoader.ReplaceFile(1258624) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1258628); index -= ConfigSetDomainLoader.ReplaceFile(1258620))
            {
                int weight = (doubled ? ConfigSetDomainLoader.ReplaceFile(1258608) : ConfigSetDomainLoader.ReplaceFile(1258604));
                int value = keywordsToken[index] - ConfigSetDomainLoader.ReplaceFile(1258612);
                sum += value * weight;
                doubled = (doubled ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1258616);
            }
            // When the remainder test holds, a fixed loaded character is stored; otherwise the
            // character is a loaded base plus the gap from the remainder up to a loaded modulus.
            // Only this one slot of result is assigned.
            if (sum % ConfigSetDomainLoader.ReplaceFile(1258632) == ConfigSetDomainLoader.ReplaceFile(1258636))
            {
                result[ConfigSetDomainLoader.ReplaceFile(1258640)] = (char)ConfigSetDomainLoader.ReplaceFile(1258644);
            }
            else
            {
                result[ConfigSetDomainLoader.ReplaceFile(1258648)] = (char)(ConfigSetDomainLoader.ReplaceFile(1258652) + (ConfigSetDomainLoader.ReplaceFile(1258656) - sum % ConfigSetDomainLoader.ReplaceFile(1258660)));
            }
            return result;
        }
        /// <summary>
        /// Draws a character's bars starting at firstContainer shifted by childKeywords, and
        /// returns the horizontal distance used so the caller can place the next character. A
        /// character with no pattern draws nothing and returns zero, since subtracting
        /// childKeywords and start cancels the shift.
        /// </summary>
        internal override double QuoteDevice(char logID, double firstContainer, double nodeInstance, double valuesID, double windowList)
        {
            AssemblyEventArgs pattern;
            windowPosition.TryGetValue(logID, out pattern);
            double start = firstContainer;
            firstContainer = childKeywords + firstContainer;
            if (pattern != null)
            {
                for (int i = ConfigSetDomainLoader.ReplaceFile(1258672); i < pattern.ClearFile.Length; i += ConfigSetDomainLoader.ReplaceFile(1258708))
                {
                    // Elements picked by the modulo test are drawn, and the rest only advance x as
                    // gaps. Either way, a wide element advances windowList * sessionToken and a
                    // narrow one advances windowList; windowList 2 and sessionToken 3 give 6 and
                    // 2.
                    if (i % ConfigSetDomainLoader.ReplaceFile(1258676) == ConfigSetDomainLoader.ReplaceFile(1258680))
                    {
                        if (pattern.ClearFile[i] > ConfigSetDomainLoader.ReplaceFile(1258684))
                        {
                            // Each drawn bar is narrower than its advance by propStoreCollection
                            // and shifted right by a fraction of it, leaving space between
                            // adjacent bars.
                            valuesAvailable.UnregisterDirectory(firstContainer + propStoreCollection / ConfigSetDomainLoader.DetachDirectory(1258688), nodeInstance, windowList * sessionToken - propStoreCollection, valuesID, previousQuery);
                            firstContainer += windowList * sessionToken;
                        }
                        else
                        {
                            valuesAvailable.UnregisterDirectory(firstContainer + propStoreCollection / ConfigSetDomainLoader.DetachDirectory(1258696), nodeInstance, windowList - propStoreCollection, valuesID, previousQuery);
                            firstContainer += windowList;
                        }
                    }
                    else
                    {
                        firstContainer += ((pattern.ClearFile[i] > ConfigSetDomainLoader.ReplaceFile(1258704)) ? (windowList * sessionToken) : windowList);
                    }
                }
            }
            // For narrow, wide, narrow elements with windowList 2 and sessionToken 3, this returns
            // 2 + 6 + 2 = 10.
            return firstContainer - childKeywords - start;
        }
    }
}
