/*
 * Builds a grid of byte codes from the inherited input and draws it as rectangles and glyphs. The
 * static constructor loads the lookup tables and byte constants from PaneManagerContextEditor, and
 * the instance constructor sets the row count (currentCategory) and column count
 * (currentSyncObject). OrderAssistant runs a state machine over the input, pads the grid, appends
 * two weighted checksums, and records the final row count in generatorMap. GenerateBuilder,
 * ReduceOptions and NavigateActivity each call OrderAssistant first, because the measurements and
 * drawing read generatorMap afterwards.
 */
using System;
namespace MivaFen.Inspector
{
    public class MemoryFactory : AssemblyDictionary
    {
        /// <summary>
        /// Static tables and constants shared by every instance and set once by the static
        /// constructor; NavigateActivity indexes variableAvailable, currentUrl and windowSet with
        /// values taken from variableCollection or from the grid.
        /// </summary>
        private static byte[] variableAvailable;
        private static byte[] currentUrl;
        private static byte[] variableCollection;
        private static short[] windowSet;
        private static string captionCache;
        private static string lastUrl;
        private static byte childContainer;
        private static byte keywordsLength;
        private static byte generatorSet;
        private static byte nextVariable;
        private static byte managerHandle;
        private static byte lastSyncObject;
        private static byte fontInitialized;
        private static byte currentLine;
        private static byte containerCache;
        private static byte caption;
        private static byte containerToken;
        private static byte timerDisposed;
        private static byte firstCancel;
        private static byte generatorInitialized;
        static MemoryFactory()
        {
            // Each array is created at the length returned by SaveLine and then filled in place by
            // ToggleDatabase, so the length call must come before the fill.
            var key = new byte[PaneManagerContextEditor.SaveLine(1261746)];
            PaneManagerContextEditor.ToggleDatabase(key, 1261750);
            variableAvailable = key;
            var pdfKey = new byte[PaneManagerContextEditor.SaveLine(1261759)];
            PaneManagerContextEditor.ToggleDatabase(pdfKey, 1261763);
            currentUrl = pdfKey;
            var rowTable = new byte[PaneManagerContextEditor.SaveLine(1261772)];
            PaneManagerContextEditor.ToggleDatabase(rowTable, 1261776);
            variableCollection = rowTable;
            var patternTable = new short[PaneManagerContextEditor.SaveLine(1261809)];
            PaneManagerContextEditor.ToggleDatabase(patternTable, 1261813);
            windowSet = patternTable;
            captionCache = IconConverterContextEditor.NavigateXmlFile(52501);
            lastUrl = IconConverterContextEditor.NavigateXmlFile(52695);
            childContainer = (byte)PaneManagerContextEditor.SaveLine(1262029);
            keywordsLength = (byte)PaneManagerContextEditor.SaveLine(1262033);
            generatorSet = (byte)PaneManagerContextEditor.SaveLine(1262037);
            nextVariable = (byte)PaneManagerContextEditor.SaveLine(1262041);
            managerHandle = (byte)PaneManagerContextEditor.SaveLine(1262045);
            lastSyncObject = (byte)PaneManagerContextEditor.SaveLine(1262049);
            fontInitialized = (byte)PaneManagerContextEditor.SaveLine(1262053);
            currentLine = (byte)PaneManagerContextEditor.SaveLine(1262057);
            containerCache = (byte)PaneManagerContextEditor.SaveLine(1262061);
            caption = (byte)PaneManagerContextEditor.SaveLine(1262065);
            containerToken = (byte)PaneManagerContextEditor.SaveLine(1262069);
            timerDisposed = (byte)PaneManagerContextEditor.SaveLine(1262073);
            firstCancel = (byte)PaneManagerContextEditor.SaveLine(1262077);
            generatorInitialized = (byte)PaneManagerContextEditor.SaveLine(1262081);
        }

        /// <summary>
        /// Row count actually used for the grid; OrderAssistant overwrites it on every call, so it
        /// is only meaningful after that call.
        /// </summary>
        private int generatorMap;
        private int currentCategory;
        private int currentSyncObject;
        /// <summary>
        /// Sets the default rows and columns and also writes two static values on ChangePath, which
        /// affects every user of that type, not just this instance.
        /// </summary>
        public MemoryFactory()
        {
            currentCategory = PaneManagerContextEditor.SaveLine(1261722);
            currentSyncObject = PaneManagerContextEditor.SaveLine(1261726);
            ChangePath.ReplaceComponent = PaneManagerContextEditor.AttachDrive(1261730);
            ChangePath.AttachDrive = PaneManagerContextEditor.AttachDrive(1261738);
        }
        /// <summary>
        /// Passes straight through to the inherited nextWindow, which ReduceOptions and
        /// NavigateActivity treat as a row height with a sentinel default.
        /// </summary>
        public double PublishNode
        {
            get { return nextWindow; }
            set { nextWindow = value; }
        }
        public int ChangeDevice
        {
            get { return currentCategory; }
            set
            {
                // Zero is checked on its own, so it is accepted or rejected by a separate
                // looked-up flag; any other value must pass both a lower-bound and an upper-bound
                // check against looked-up limits before it is stored.
                if (value == 0 ? PaneManagerContextEditor.SaveLine(1259506) != 0 : value < PaneManagerContextEditor.SaveLine(1259490) ? PaneManagerContextEditor.SaveLine(1259502) != 0 : (value > PaneManagerContextEditor.SaveLine(1259494) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1259498))
                {
                    currentCategory = value;
                }
                else
                {
                    // A rejected value leaves currentCategory unchanged and throws with looked-up
                    // parameter name and message strings.
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(51818), IconConverterContextEditor.NavigateXmlFile(52889));
                }
            }
        }
        /// <summary>
        /// Read-only because the column count fixes the row stride used throughout OrderAssistant
        /// and NavigateActivity.
        /// </summary>
        public int BatchBuildQueue
        {
            get { return currentSyncObject; }
        }

        /// <summary>
        /// Returns a looked-up default when the grid cannot be built; otherwise the width is the
        /// column count scaled and offset, plus the CopyRegistry and AttachReference margins, all
        /// multiplied by the unit reasonToken.
        /// </summary>
        protected override double GenerateBuilder()
        {
            double returnSync = PaneManagerContextEditor.AttachDrive(1259510);
            var compileFile = OrderAssistant();
            if (compileFile != null)
            {
                returnSync = (PaneManagerContextEditor.SaveLine(1259518) * currentSyncObject + PaneManagerContextEditor.SaveLine(1259522) + PaneManagerContextEditor.SaveLine(1259526) + CopyRegistry + AttachReference) * reasonToken;
            }
            return returnSync;
        }

        /// <summary>
        /// Works like GenerateBuilder but for height; it depends on generatorMap, which is only
        /// current because OrderAssistant runs first.
        /// </summary>
        protected override double ReduceOptions()
        {
            double returnSync = PaneManagerContextEditor.AttachDrive(1259530);
            var compileFile = OrderAssistant();
            if (compileFile != null)
            {
                double oldCurrentSize = nextWindow;
                // A sentinel row height is replaced by a multiple of reasonToken, so an unset
                // height still yields a positive size.
                if (oldCurrentSize == PaneManagerContextEditor.AttachDrive(1259538)) oldCurrentSize = PaneManagerContextEditor.AttachDrive(1259546) * reasonToken;
                returnSync = generatorMap * oldCurrentSize + (generatorMap + PaneManagerContextEditor.SaveLine(1259554)) * reasonToken + (CopyMenu + IncreaseCommand) * reasonToken;
            }
            return returnSync;
        }
        /// <summary>
        /// SaveActivity, DisablePlugin, LoadDrive and BuildProcess share one shape: below a lower
        /// bound returns a fixed flag, otherwise the result is whether the value is above an upper
        /// bound, compared with a looked-up flag.
        /// </summary>
        private bool SaveActivity(byte lineAvailable)
        {
            return lineAvailable < PaneManagerContextEditor.SaveLine(1259558) ? PaneManagerContextEditor.SaveLine(1259570) != 0 : (lineAvailable > PaneManagerContextEditor.SaveLine(1259562) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1259566);
        }
        private bool DisablePlugin(byte lineAvailable)
        {
            return lineAvailable < PaneManagerContextEditor.SaveLine(1259574) ? PaneManagerContextEditor.SaveLine(1259586) != 0 : (lineAvailable > PaneManagerContextEditor.SaveLine(1259578) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1259582);
        }
        private bool LoadDrive(byte lineAvailable)
        {
            return lineAvailable < PaneManagerContextEditor.SaveLine(1259590) ? PaneManagerContextEditor.SaveLine(1259602) != 0 : (lineAvailable > PaneManagerContextEditor.SaveLine(1259594) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1259598);
        }
        private bool BuildProcess(byte lineAvailable)
        {
            return lineAvailable < PaneManagerContextEditor.SaveLine(1259606) ? PaneManagerContextEditor.SaveLine(1259618) != 0 : (lineAvailable > PaneManagerContextEditor.SaveLine(1259610) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1259614);
        }
        /// <summary>
        /// Combines two of the range tests: when LoadDrive fails the answer is a fixed flag;
        /// otherwise it is SaveActivity's result compared with a constant.
        /// </summary>
        private bool FormatPartition(byte lineAvailable)
        {
            return !LoadDrive(lineAvailable) ? PaneManagerContextEditor.SaveLine(1259626) != 0 : (SaveActivity(lineAvailable) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1259622);
        }
        /// <summary>
        /// Returns the filled grid, or null when the input does not fit or cannot be encoded;
        /// callers rely on null to choose a default size or to throw.
        /// </summary>
        private byte[] OrderAssistant()
        {
            // A row count equal to the looked-up special value is replaced by another, so the
            // buffer is never sized from that value directly.
            generatorMap = currentCategory; if (generatorMap == PaneManagerContextEditor.SaveLine(1259630)) generatorMap = PaneManagerContextEditor.SaveLine(1259634);
            // The buffer holds rows times columns cells in row-major order; for example 3 rows of
            // 4 columns gives 12 bytes.
            var compileFile = new byte[generatorMap * currentSyncObject];
            // hashNumber is the write position, sizeCode the free cells left, and ifVersion the
            // read position in the input; the encoding steps advance all three through ref.
            int hashNumber = PaneManagerContextEditor.SaveLine(1259638);
            int sizeCode = compileFile.Length;
            var parameterNodeReceive = AllocateBookmark();
            int ifVersion = PaneManagerContextEditor.SaveLine(1259642);
            PluginOptions result = UncheckCondition(compileFile, ref hashNumber, ref sizeCode, parameterNodeReceive, ref ifVersion);
            // Dispatches to the encoding step named by the current state; each step returns the
            // next state.
            while (true)
            {
                switch (result)
                {
                    case PluginOptions.managerInitialized:
                        result = IncreaseWindow(compileFile, ref hashNumber, ref sizeCode, parameterNodeReceive, ref ifVersion);
                        break;
                    case PluginOptions.activeMessage:
                        result = CheckLine(compileFile, ref hashNumber, ref sizeCode, parameterNodeReceive, ref ifVersion);
                        break;
                    case PluginOptions.lastPropStore:
                        result = RemoveDockingPane(compileFile, ref hashNumber, ref sizeCode, parameterNodeReceive, ref ifVersion);
                        break;
                }
                // rebuildContext means the input cannot be encoded, so the result is discarded.
                if (result == PluginOptions.rebuildContext)
                {
                    compileFile = null; break;
                }
                // Any leftover free-cell count is tested first; otherwise failure depends on
                // whether input is still unread.
                if (sizeCode != 0 ? PaneManagerContextEditor.SaveLine(1259650) != 0 : ifVersion < parameterNodeReceive.Length)
                {
                    compileFile = null;
                    break;
                }
                // The loop stops normally only once every input element has been consumed.
                if (ifVersion == parameterNodeReceive.Length) break;
            }
            if (compileFile != null)
            {
                // The remaining free space must pass a looked-up threshold, which leaves room for
                // the trailing checksum cells; otherwise the grid is dropped.
                if ((sizeCode < PaneManagerContextEditor.SaveLine(1259658) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1259662))
                {
                    // For the special row setting, unused full rows are removed from generatorMap,
                    // so the grid shrinks to the data.
                    if (currentCategory == PaneManagerContextEditor.SaveLine(1259666))
                    {
                        sizeCode -= PaneManagerContextEditor.SaveLine(1259670);
                        int itemCount = sizeCode / currentSyncObject;
                        generatorMap -= itemCount;
                    }
                    // A fixed cell is rewritten from another cell plus a multiple of the final row
                    // count, so it has to run after the shrink above.
                    compileFile[PaneManagerContextEditor.SaveLine(1259674)] = (byte)(compileFile[PaneManagerContextEditor.SaveLine(1259678)] + PaneManagerContextEditor.SaveLine(1259682) * (generatorMap - PaneManagerContextEditor.SaveLine(1259686)));
                    // Remaining free cells are filled with the padding byte generatorInitialized,
                    // stepping the write position and free count together.
                    while (sizeCode > PaneManagerContextEditor.SaveLine(1259698))
                    {
                        compileFile[hashNumber] = generatorInitialized;
                        hashNumber += PaneManagerContextEditor.SaveLine(1259690);
                        sizeCode -= PaneManagerContextEditor.SaveLine(1259694);
                    }
                    if (currentCategory == PaneManagerContextEditor.SaveLine(1259702))
                    {
                        // Copies only the first generatorMap rows into a smaller buffer, so the
                        // checksums below are computed over the trimmed grid.
                        var generatedFile = new byte[generatorMap * currentSyncObject];
                        Array.Copy(compileFile, PaneManagerContextEditor.SaveLine(1259706), generatedFile, PaneManagerContextEditor.SaveLine(1259710), generatedFile.Length);
                        compileFile = null;
                        compileFile = generatedFile;
                    }
                    int versionFirst = PaneManagerContextEditor.SaveLine(1259714);
                    int versionSecond = PaneManagerContextEditor.SaveLine(1259718);
                    // The first checksum weights each cell by its index plus an offset, reduces
                    // the sum modulo a looked-up value, and stores it near the end; the second sum
                    // runs afterwards, so its range may include the first checksum cell.
                    for (int ic = PaneManagerContextEditor.SaveLine(1259722); ic < compileFile.Length - PaneManagerContextEditor.SaveLine(1259734); ic += PaneManagerContextEditor.SaveLine(1259730))
                    {
                        versionFirst += (ic + PaneManagerContextEditor.SaveLine(1259726)) * compileFile[ic];
                    }
                    versionFirst %= PaneManagerContextEditor.SaveLine(1259738);
                    compileFile[compileFile.Length - PaneManagerContextEditor.SaveLine(1259742)] = (byte)versionFirst;
                    hashNumber += PaneManagerContextEditor.SaveLine(1259746);
                    for (int ic = PaneManagerContextEditor.SaveLine(1259750); ic < compileFile.Length - PaneManagerContextEditor.SaveLine(1259762); ic += PaneManagerContextEditor.SaveLine(1259758))
                    {
                        versionSecond += (ic + PaneManagerContextEditor.SaveLine(1259754)) * compileFile[ic];
                    }
                    versionSecond %= PaneManagerContextEditor.SaveLine(1259766);
                    compileFile[compileFile.Length - PaneManagerContextEditor.SaveLine(1259770)] = (byte)versionSecond;
                }
                else
                {
                    compileFile = null;
                }
            }
            return compileFile;
        }

        /// <summary>
        /// Builds the grid and draws it; failure throws Resource rather than drawing a partial
        /// result.
        /// </summary>
        protected internal override void NavigateActivity()
        {
            var compileFile = OrderAssistant();
            if (compileFile == null)
            {
                throw new Resource(IconConverterContextEditor.NavigateXmlFile(52982));
            }
            // hashNumber and sizeCode both hold the unit reasonToken and are used as the gap
            // between rows; size is the row height.
            double hashNumber = reasonToken;
            double oldCurrentSize = nextWindow;
            // Same sentinel substitution as ReduceOptions, so measurement and drawing agree on the
            // row height.
            if (oldCurrentSize == PaneManagerContextEditor.AttachDrive(1261578))
            {
                oldCurrentSize = PaneManagerContextEditor.AttachDrive(1261586) * reasonToken;
            }
            double size = oldCurrentSize;
            double sizeCode = hashNumber;
            // The background rectangle covering the whole area is drawn only when activeWindow is
            // set.
            if (activeWindow != null)
            {
                syncObject.RebuildAddin(managerSet, nextVersion, EnableProject, UpdateWindow, activeWindow);
            }
            double xPos = managerSet + CopyRegistry * reasonToken; double yPos = nextVersion + CopyMenu * reasonToken;
            // Draws one horizontal rule per row boundary, each offset by a row height plus one
            // gap.
            for (int ic = PaneManagerContextEditor.SaveLine(1261594); (ic > generatorMap ? 1 : 0) == PaneManagerContextEditor.SaveLine(1261626); ic += PaneManagerContextEditor.SaveLine(1261622))
            {
                double itemSize = (PaneManagerContextEditor.SaveLine(1261598) * currentSyncObject + PaneManagerContextEditor.SaveLine(1261602) + PaneManagerContextEditor.SaveLine(1261606)) * hashNumber;
                // Row 0 is decided by a looked-up flag and the last row by position; boundary
                // rules start at managerSet and are widened, while inner ones start at the content
                // origin xPos.
                if (ic == 0 ? PaneManagerContextEditor.SaveLine(1261610) != 0 : ic == generatorMap)
                {
                    itemSize += PaneManagerContextEditor.AttachDrive(1261614) * hashNumber;
                    syncObject.RebuildAddin(managerSet, yPos + ic * (size + hashNumber), itemSize, sizeCode, cancelSet);
                }
                else
                {
                    syncObject.RebuildAddin(xPos, yPos + ic * (size + hashNumber), itemSize, sizeCode, cancelSet);
                }
            }
            for (int ic = PaneManagerContextEditor.SaveLine(1261630); ic < generatorMap; ic += PaneManagerContextEditor.SaveLine(1261718))
            {
                // variableCollection holds two indices per row; they select the start glyph from
                // variableAvailable and the end glyph from currentUrl.
                int numberSync = variableCollection[PaneManagerContextEditor.SaveLine(1261634) * ic];
                int versionSize = variableCollection[PaneManagerContextEditor.SaveLine(1261638) * ic + PaneManagerContextEditor.SaveLine(1261642)];
                double versionMajor = UnregisterContext(ClearQueue(variableAvailable[numberSync], (byte)PaneManagerContextEditor.SaveLine(1261646), PaneManagerContextEditor.SaveLine(1261650), (byte)PaneManagerContextEditor.SaveLine(1261654)), xPos, yPos + ic * (size + sizeCode) + sizeCode, hashNumber, size, PaneManagerContextEditor.SaveLine(1261658) != 0);
                UnregisterContext(ClearQueue(currentUrl[versionSize], (byte)PaneManagerContextEditor.SaveLine(1261662), PaneManagerContextEditor.SaveLine(1261666), (byte)PaneManagerContextEditor.SaveLine(1261670)), xPos + (PaneManagerContextEditor.SaveLine(1261674) + PaneManagerContextEditor.SaveLine(1261678) * currentSyncObject) * hashNumber, yPos + ic * (size + sizeCode) + sizeCode, hashNumber, size, PaneManagerContextEditor.SaveLine(1261682) != 0);
                // Each cell value of the row selects an entry in windowSet, and its horizontal
                // position grows linearly with the column index jc.
                for (int jc = PaneManagerContextEditor.SaveLine(1261686); jc < currentSyncObject; jc += PaneManagerContextEditor.SaveLine(1261714))
                {
                    byte versionMinor = compileFile[ic * currentSyncObject + jc];
                    double versionBuild = UnregisterContext(ClearQueue(windowSet[versionMinor], (byte)PaneManagerContextEditor.SaveLine(1261690), PaneManagerContextEditor.SaveLine(1261694), (byte)PaneManagerContextEditor.SaveLine(1261698)), xPos + (PaneManagerContextEditor.SaveLine(1261702) * jc + PaneManagerContextEditor.SaveLine(1261706)) * hashNumber, yPos + ic * (size + sizeCode) + sizeCode, hashNumber, size, PaneManagerContextEditor.SaveLine(1261710) != 0);
                }
            }
        }
    }
}
