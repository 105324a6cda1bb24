/*
 * Parses a substitution table's header and its script, feature and lookup lists, then applies
 * selected lookups to glyph data. BuildComponent reads five header values and seeks to the script
 * and feature lists by their offsets from the table start. For each font feature enabled in the
 * supplied options, it gathers the lookup indices of matching feature records into a sorted,
 * de-duplicated per-feature list. The lookup list is parsed last and receives this object. The
 * apply methods then run the lookups named in one list, in ascending index order, feeding each
 * result into the next.
 */
namespace MivaFen.Xamarin.Mac
{
    using System.Collections.Generic;
    using System.IO;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts.Otf;

    internal class DatabaseLoader : OtfTable
    {
        private ushort addressInstance;
        private ushort queryHeader;
        private ushort nextMessage;
        private ushort logID;
        private ushort lastWrapper;
        private VectorContext idCollection;
        private DockingPaneTree userDataSet;
        private DatabaseEditor nodeAvailable;
        /// <summary>
        /// Each list holds lookup indices gathered by SelectAssistant and is consumed by exactly
        /// one apply method. All lists start empty, and an empty list makes its apply method return
        /// the input unchanged.
        /// </summary>
        private List<int> optionsList; // used for vertical glyphs feature (VERTICAL_GLYPHS)
        private List<int> activeManager; // used for c2sc feature (SMALLCAPS_FOR_UPPERCASE)
        private List<int> reasonEnabled; // used for smcp feature (SMALLCAPS_FOR_LOWERCASE)
        private List<int> lockCache; // used for onum feature (OLD_STYLE)
        private List<int> propStoreList;
        private List<int> namesPosition;
        private List<int> lastSyncObject; // used for standard ligatures feature (STANDARD_LIGATURES)
        private List<int> childReason;

        /// <summary>
        /// The lists are created here so the apply methods can run even when no feature was
        /// enabled.
        /// </summary>
        internal DatabaseLoader()
        {
            tag = 0x47535542; // 'GSUB' characters

            optionsList = new List<int>();
            activeManager = new List<int>();
            reasonEnabled = new List<int>();
            lockCache = new List<int>();
            propStoreList = new List<int>();
            namesPosition = new List<int>();
            lastSyncObject = new List<int>();
            childReason = new List<int>();
        }

        internal ushort SearchPane
        {
            get { return this.addressInstance; }
            set { this.addressInstance = value; }
        }

        internal ushort ExtractOptions
        {
            get { return this.queryHeader; }
            set { this.queryHeader = value; }
        }

        internal ushort IncreaseMethod
        {
            get { return this.nextMessage; }
            set { this.nextMessage = value; }
        }

        internal ushort InsertStream
        {
            get { return this.logID; }
            set { this.logID = value; }
        }

        internal ushort BatchBuildBookmark
        {
            get { return this.lastWrapper; }
            set { this.lastWrapper = value; }
        }

        internal VectorContext ExitEditor
        {
            get { return this.idCollection; }
            set { this.idCollection = value; }
        }

        internal DockingPaneTree SplitReference
        {
            get { return this.userDataSet; }
            set { this.userDataSet = value; }
        }

        internal DatabaseEditor ReduceForm
        {
            get { return this.nodeAvailable; }
            set { this.nodeAvailable = value; }
        }

        internal static DatabaseLoader BuildComponent(Stream addressInstance, uint queryHeader, PdfTrueTypeFontFeatures currentCategory)
        {
            // Every offset in the header is relative to this position.
            long baseOffset = addressInstance.Position; // GSUB table start position
            DatabaseLoader databaseLoaderTable = new DatabaseLoader();
            if (queryHeader > 0)
            {
                // check header length
                databaseLoaderTable.IsValid = (baseOffset + queryHeader) <= addressInstance.Length;
            }

            // Two version values are read first, then the three list offsets. nextMessage, logID
            // and lastWrapper serve as the script, feature and lookup list offsets below.
            databaseLoaderTable.addressInstance = BuildStream(addressInstance, ref databaseLoaderTable.isValid);
            databaseLoaderTable.queryHeader = BuildStream(addressInstance, ref databaseLoaderTable.isValid);
            databaseLoaderTable.nextMessage = BuildStream(addressInstance, ref databaseLoaderTable.isValid);
            databaseLoaderTable.logID = BuildStream(addressInstance, ref databaseLoaderTable.isValid);
            databaseLoaderTable.lastWrapper = BuildStream(addressInstance, ref databaseLoaderTable.isValid);

            // Script list
            long offsetScriptList = addressInstance.Seek(baseOffset + databaseLoaderTable.nextMessage, SeekOrigin.Begin);
            databaseLoaderTable.idCollection = VectorContext.BuildComponent(addressInstance, 0);

            // Feature list
            long offsetFeatureList = addressInstance.Seek(baseOffset + databaseLoaderTable.logID, SeekOrigin.Begin);
            // The feature list must be parsed before any SelectAssistant call, because that method
            // reads userDataSet.
            databaseLoaderTable.userDataSet = DockingPaneTree.BuildComponent(addressInstance, 0, currentCategory);

            // collect feature indexes for lookups processing
            if (currentCategory.EnableVerticalGlyphs)
            {
                // Each enabled option fills its own list; options that are off keep their list
                // empty.
                databaseLoaderTable.SelectAssistant(databaseLoaderTable.optionsList, ReferenceType.previousHandler);
            }

            if (currentCategory.EnableSmallCapsForUppercase)
            {
                databaseLoaderTable.SelectAssistant(databaseLoaderTable.activeManager, ReferenceType.previousContainer);
            }

            if (currentCategory.EnableSmallCapsForLowercase)
            {
                databaseLoaderTable.SelectAssistant(databaseLoaderTable.reasonEnabled, ReferenceType.lastUri);
            }

            if (currentCategory.EnableOldStyleFigures)
            {
                databaseLoaderTable.SelectAssistant(databaseLoaderTable.lockCache, ReferenceType.categoryPosition);
            }

            if (currentCategory.EnableStandardLigatures)
            {
                databaseLoaderTable.SelectAssistant(databaseLoaderTable.lastSyncObject, ReferenceType.childSession);
            }

            // Lookup list
            long offset = addressInstance.Seek(baseOffset + databaseLoaderTable.lastWrapper, SeekOrigin.Begin);
            // Parsed last, after the index lists are filled, with this table as the third argument
            // and null as the fourth; MenuItemCollection passes the opposite pair.
            databaseLoaderTable.nodeAvailable = DatabaseEditor.BuildComponent(addressInstance, 0, databaseLoaderTable, null);

            return databaseLoaderTable;
        }

        /// <summary>
        /// Appends every matching feature record, in array order and without de-duplication, to a
        /// list the caller owns.
        /// </summary>
        internal void CheckProcess(List<DeploymentInvoker> features, ReferenceType featureType)
        {
            for (int iii = 0; iii < userDataSet.ViewXmlFile.Length; iii++)
            {
                if (userDataSet.ViewXmlFile[iii].DisconnectBookmark == featureType)
                {
                    features.Add(userDataSet.ViewXmlFile[iii]);
                }
            }
        }

        /// <summary>
        /// Example: two records of the requested type listing lookups 3, 1 and 1, 5 give the set
        /// {1, 3, 5}, which is appended as 1, 3, 5. The set removes repeats only within one call.
        /// The list is appended to, not cleared, so a second call for the same list can add entries
        /// again; Sort then orders the whole list. Sorting is also needed because HashSet
        /// enumeration order is unspecified.
        /// </summary>
        internal void SelectAssistant(List<int> lookupIndexes, ReferenceType featureType)
        {
            HashSet<int> set = new HashSet<int>(); // use hash set to eliminate duplicates

            for (int iii = 0; iii < userDataSet.ViewXmlFile.Length; iii++)
            {
                if (userDataSet.ViewXmlFile[iii].DisconnectBookmark == featureType)
                {
                    for (int jjj = 0; jjj < userDataSet.ViewXmlFile[iii].CloneProject.SearchFile.Length; jjj++)
                    {
                        set.Add(userDataSet.ViewXmlFile[iii].CloneProject.SearchFile[jjj]);
                    }
                }
            }

            lookupIndexes.AddRange(set);
            lookupIndexes.Sort(); // need to be sorted in LookupTable
        }

        /// <summary>
        /// Applies each listed lookup in list order, which is ascending after SelectAssistant,
        /// feeding the previous result into the next. With lookups 2 and 7 and input 42, lookup 2
        /// maps 42 and lookup 7 maps its output. Negative indices and indices at or past the lookup
        /// array length are skipped. Each entry must be an OptionsAttribute, because as yields null
        /// otherwise and the call then throws NullReferenceException.
        /// </summary>
        internal int IncreaseConnection(int insertFeatureIndex)
        {
            int result = insertFeatureIndex;

            for (int iii = 0; iii < optionsList.Count; iii++)
            {
                int lookupIndex = optionsList[iii];
                if (lookupIndex >= 0)
                {
                    if (lookupIndex < nodeAvailable.CloseAssembly.Length)
                    {
                        result = (nodeAvailable.CloseAssembly[lookupIndex] as OptionsAttribute).LoadWindow(result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same chaining as IncreaseConnection, over the lookups gathered for the small caps for
        /// uppercase option.
        /// </summary>
        internal int InsertForm(int insertFeatureIndex)
        {
            int result = insertFeatureIndex;

            for (int iii = 0; iii < activeManager.Count; iii++)
            {
                int lookupIndex = activeManager[iii];
                if (lookupIndex >= 0)
                {
                    if (lookupIndex < nodeAvailable.CloseAssembly.Length) // gsub lookups case
                    {
                        result = (nodeAvailable.CloseAssembly[lookupIndex] as OptionsAttribute).LoadWindow(result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same chaining, over the lookups gathered for the small caps for lowercase option.
        /// </summary>
        internal int InsertComponent(int insertFeatureIndex)
        {
            int result = insertFeatureIndex;

            for (int iii = 0; iii < reasonEnabled.Count; iii++)
            {
                int lookupIndex = reasonEnabled[iii];
                if (lookupIndex >= 0)
                {
                    if (lookupIndex < nodeAvailable.CloseAssembly.Length)
                    {
                        result = (nodeAvailable.CloseAssembly[lookupIndex] as OptionsAttribute).LoadWindow(result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same chaining, over the lookups gathered for the old-style figures option.
        /// </summary>
        internal int DeployMemory(int insertFeatureIndex)
        {
            int result = insertFeatureIndex;

            for (int iii = 0; iii < lockCache.Count; iii++)
            {
                int lookupIndex = lockCache[iii];
                if (lookupIndex >= 0)
                {
                    if (lookupIndex < nodeAvailable.CloseAssembly.Length)
                    {
                        result = (this.nodeAvailable.CloseAssembly[lookupIndex] as OptionsAttribute).LoadWindow(result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same chaining over propStoreList; with an empty list the input is returned as is.
        /// </summary>
        internal int UpdateAction(int insertFeatureIndex)
        {
            int result = insertFeatureIndex;

            for (int iii = 0; iii < propStoreList.Count; iii++)
            {
                int lookupIndex = propStoreList[iii];
                if (lookupIndex >= 0)
                {
                    if (lookupIndex < nodeAvailable.CloseAssembly.Length)
                    {
                        result = (nodeAvailable.CloseAssembly[lookupIndex] as OptionsAttribute).LoadWindow(result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same chaining over namesPosition; with an empty list the input is returned as is.
        /// </summary>
        internal int PublishMenuItem(int insertFeatureIndex)
        {
            int result = insertFeatureIndex;

            for (int iii = 0; iii < namesPosition.Count; iii++)
            {
                int lookupIndex = namesPosition[iii];
                if (lookupIndex >= 0)
                {
                    if (lookupIndex < nodeAvailable.CloseAssembly.Length)
                    {
                        result = (nodeAvailable.CloseAssembly[lookupIndex] as OptionsAttribute).LoadWindow(result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Array form of the chaining, over the standard ligatures lookups. Whatever array one
        /// lookup's SplitPartition returns is what the next lookup receives, and the input array
        /// itself is returned when no lookup applies.
        /// </summary>
        internal ushort[] RebuildPath(ushort[] glyphs)
        {
            ushort[] result = glyphs;

            for (int iii = 0; iii < lastSyncObject.Count; iii++)
            {
                int lookupIndex = lastSyncObject[iii];
                if (lookupIndex >= 0)
                {
                    if (lookupIndex < nodeAvailable.CloseAssembly.Length)
                    {
                        result = (nodeAvailable.CloseAssembly[lookupIndex] as OptionsAttribute).SplitPartition(result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same array chaining over childReason.
        /// </summary>
        internal ushort[] OrderCondition(ushort[] glyphs)
        {
            ushort[] result = glyphs;

            for (int iii = 0; iii < childReason.Count; iii++)
            {
                int lookupIndex = childReason[iii];
                if (lookupIndex >= 0)
                {
                    if (lookupIndex < nodeAvailable.CloseAssembly.Length)
                    {
                        result = (nodeAvailable.CloseAssembly[lookupIndex] as OptionsAttribute).SplitPartition(result);
                    }
                }
            }

            return result;
        }
    }
}
