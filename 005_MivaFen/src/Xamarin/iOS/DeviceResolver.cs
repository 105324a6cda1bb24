/*
 * Parses the same header and three-offset layout as ClientSerializer and, between the
 * CommandResolver and ImageTable parses, builds index lists for the features switched on in the
 * PdfTrueTypeFontFeatures argument. For each enabled feature CloneResource gathers the sorted
 * distinct EnableMenu values of every CommandResolver entry whose JoinPackage equals one
 * DockingPaneSerializer value. Each apply method then walks one list, takes the ImageTable entry
 * at each valid index as a FormSerializer, and chains it over an int or a ushort array, so the
 * apply methods need CopyTreeNode to have completed.
 */
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
using System.Linq;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
    internal class DeviceResolver : OtfTable
    {
        /// <summary>
        /// The five header fields mirror ClientSerializer's and are read in the same order.
        /// </summary>
        private ushort nodeInitialized;
        private ushort nextData;
        private ushort currentOutput;
        private ushort nextContainer;
        private ushort nextFilter;
        private MethodCollection urlSet;
        private CommandResolver handlerPosition;
        private ImageTable windowSet;
        /// <summary>
        /// Each list feeds one apply method: parentHandler CheckComponent, parentMessage
        /// CleanMemory, childKeywords CloseMemory, uriList ConnectMethod, currentHandler SplitFile,
        /// parentValues PublishToolbar, rootReason SearchDisk and fontEnabled DetachOptions.
        /// </summary>
        private List<int> parentHandler;
        private List<int> parentMessage;
        private List<int> childKeywords;
        private List<int> uriList;
        private List<int> currentHandler;
        private List<int> parentValues;
        private List<int> rootReason;
        private List<int> fontEnabled;

        internal DeviceResolver() : base()
        {
            // Same tag value as ClientSerializer.
            this.tag = 1196643650u;
            // Lists start empty rather than null, so an apply method whose list was never filled
            // returns its input.
            this.parentHandler = new List<int>();
            this.parentMessage = new List<int>();
            this.childKeywords = new List<int>();
            this.uriList = new List<int>();
            this.currentHandler = new List<int>();
            this.parentValues = new List<int>();
            this.rootReason = new List<int>();
            this.fontEnabled = new List<int>();
        }

        internal ushort SortServer
        {
            get
            {
                return this.nodeInitialized;
            }
            set
            {
                this.nodeInitialized = value;
            }
        }

        internal ushort CloseReference
        {
            get
            {
                return this.nextData;
            }
            set
            {
                this.nextData = value;
            }
        }

        internal ushort IncreaseComponent
        {
            get
            {
                return this.currentOutput;
            }
            set
            {
                this.currentOutput = value;
            }
        }

        internal ushort AddTeltanex
        {
            get
            {
                return this.nextContainer;
            }
            set
            {
                this.nextContainer = value;
            }
        }

        internal ushort QuoteSymbol
        {
            get
            {
                return this.nextFilter;
            }
            set
            {
                this.nextFilter = value;
            }
        }

        internal MethodCollection DisableFile
        {
            get
            {
                return this.urlSet;
            }
            set
            {
                this.urlSet = value;
            }
        }

        internal CommandResolver BatchBuildContext
        {
            get
            {
                return this.handlerPosition;
            }
            set
            {
                this.handlerPosition = value;
            }
        }

        internal ImageTable AllocateDeployment
        {
            get
            {
                return this.windowSet;
            }
            set
            {
                this.windowSet = value;
            }
        }

        /// <summary>
        /// Parses from the stream's current position, so the caller must seek to the table start
        /// first; index, when non-zero, is the table length checked against the stream.
        /// </summary>
        internal static DeviceResolver CopyTreeNode(Stream filterInitialized, uint index, PdfTrueTypeFontFeatures classEntry)
        {
            long tableStart = filterInitialized.Position;
            DeviceResolver deviceResolver = new DeviceResolver();
            if (index > 0u)
            {
                deviceResolver.IsValid = (tableStart + (long)((ulong)index) <= filterInitialized.Length);
            }

            deviceResolver.nodeInitialized = OtfTable.ProcessEditor(filterInitialized, ref deviceResolver.isValid);
            deviceResolver.nextData = OtfTable.ProcessEditor(filterInitialized, ref deviceResolver.isValid);
            deviceResolver.currentOutput = OtfTable.ProcessEditor(filterInitialized, ref deviceResolver.isValid);
            deviceResolver.nextContainer = OtfTable.ProcessEditor(filterInitialized, ref deviceResolver.isValid);
            deviceResolver.nextFilter = OtfTable.ProcessEditor(filterInitialized, ref deviceResolver.isValid);
            // Offsets count from tableStart and are followed without a zero check, as in
            // ClientSerializer.
            filterInitialized.Seek(tableStart + (long)((ulong)deviceResolver.currentOutput), SeekOrigin.Begin);
            deviceResolver.urlSet = MethodCollection.CopyTreeNode(filterInitialized, 0u);
            filterInitialized.Seek(tableStart + (long)((ulong)deviceResolver.nextContainer), SeekOrigin.Begin);
            // The CommandResolver has to be parsed before the CloneResource calls below, which
            // read its CloneBookmark entries.
            deviceResolver.handlerPosition = CommandResolver.CopyTreeNode(filterInitialized, 0u, classEntry);
            // Each flag pairs one list with one DockingPaneSerializer value; a flag left off keeps
            // that list empty.
            if (classEntry.EnableVerticalGlyphs)
            {
                deviceResolver.CloneResource(deviceResolver.parentHandler, DockingPaneSerializer.propStoreHeader);
            }

            if (classEntry.EnableSmallCapsForUppercase)
            {
                deviceResolver.CloneResource(deviceResolver.parentMessage, DockingPaneSerializer.logCount);
            }

            if (classEntry.EnableSmallCapsForLowercase)
            {
                deviceResolver.CloneResource(deviceResolver.childKeywords, DockingPaneSerializer.sessionSet);
            }

            if (classEntry.EnableOldStyleFigures)
            {
                deviceResolver.CloneResource(deviceResolver.uriList, DockingPaneSerializer.childUserData);
            }

            if (classEntry.EnableStandardLigatures)
            {
                deviceResolver.CloneResource(deviceResolver.rootReason, DockingPaneSerializer.windowMap);
            }

            // ImageTable is parsed last and receives this instance as its third argument; its
            // UnregisterStub array is what the list values index.
            filterInitialized.Seek(tableStart + (long)((ulong)deviceResolver.nextFilter), SeekOrigin.Begin);
            deviceResolver.windowSet = ImageTable.CopyTreeNode(filterInitialized, 0u, deviceResolver, null);
            return deviceResolver;
        }

        /// <summary>
        /// Appends every CloneBookmark entry whose JoinPackage equals nextData to the caller's list
        /// in array order; the list is not cleared and, unlike CloneResource, nothing is
        /// deduplicated or sorted.
        /// </summary>
        internal void SaveTeltanex(List<MenuItemContext> nodeInitialized, DockingPaneSerializer nextData)
        {
            int i = 0;
            // Reads handlerPosition, so it can only run after CopyTreeNode has parsed the
            // CommandResolver.
            while (i < this.handlerPosition.CloneBookmark.Length)
            {
                if (this.handlerPosition.CloneBookmark[i].JoinPackage == nextData)
                {
                    nodeInitialized.Add(this.handlerPosition.CloneBookmark[i]);
                }

                i++;
            }
        }

        /// <summary>
        /// Gathers the EnableMenu values of every matching entry into a HashSet so each appears
        /// once, then appends them and sorts. Example: matches with EnableMenu {5, 3} and {3, 7}
        /// give the set {5, 3, 7} and the list [3, 5, 7].
        /// </summary>
        internal void CloneResource(List<int> nodeInitialized, DockingPaneSerializer nextData)
        {
            HashSet<int> hashSet = new HashSet<int>();
            int i = 0;
            while (i < this.handlerPosition.CloneBookmark.Length)
            {
                if (this.handlerPosition.CloneBookmark[i].JoinPackage == nextData)
                {
                    int j = 0;
                    while (j < this.handlerPosition.CloneBookmark[i].ExtractBookmark.EnableMenu.Length)
                    {
                        // Each value is cast to int before insertion, so the set compares numeric
                        // values.
                        hashSet.Add((int)this.handlerPosition.CloneBookmark[i].ExtractBookmark.EnableMenu[j]);
                        j++;
                    }
                }

                i++;
            }

            // The list is appended to, not replaced, and the sort orders any values already in it
            // too; a second call on one list can add values it already holds.
            nodeInitialized.AddRange(hashSet);
            nodeInitialized.Sort();
        }

        /// <summary>
        /// Threads a value through the lookups in list order: with indices [3, 5] and input 10,
        /// entry 3's AddVector(10) result goes into entry 5's AddVector, whose result is returned.
        /// Negative indices and those at or past UnregisterStub.Length are skipped, and an empty
        /// list returns the input.
        /// </summary>
        internal int CheckComponent(int nodeInitialized)
        {
            int result = nodeInitialized;
            for (int i = 0; i < this.parentHandler.Count; i++)
            {
                int lookupIndex = this.parentHandler[i];
                if (lookupIndex >= 0)
                {
                    if (lookupIndex < this.windowSet.UnregisterStub.Length)
                    {
                        // The as-cast gives null for an entry that is not a FormSerializer, and
                        // the call then throws NullReferenceException.
                        result = (this.windowSet.UnregisterStub[lookupIndex] as FormSerializer).AddVector(result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same chaining as CheckComponent over parentMessage, with both bounds in one test.
        /// </summary>
        internal int CleanMemory(int nodeInitialized)
        {
            int result = nodeInitialized;
            for (int i = 0; i < this.parentMessage.Count; i++)
            {
                int lookupIndex = this.parentMessage[i];
                if (lookupIndex >= 0 && lookupIndex < this.windowSet.UnregisterStub.Length)
                {
                    result = (this.windowSet.UnregisterStub[lookupIndex] as FormSerializer).AddVector(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Same chaining over childKeywords.
        /// </summary>
        internal int CloseMemory(int nodeInitialized)
        {
            int result = nodeInitialized;
            for (int i = 0; i < this.childKeywords.Count; i++)
            {
                int lookupIndex = this.childKeywords[i];
                if (lookupIndex >= 0)
                {
                    if (lookupIndex < this.windowSet.UnregisterStub.Length)
                    {
                        result = (this.windowSet.UnregisterStub[lookupIndex] as FormSerializer).AddVector(result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same chaining over uriList.
        /// </summary>
        internal int ConnectMethod(int nodeInitialized)
        {
            int result = nodeInitialized;
            for (int i = 0; i < this.uriList.Count; i++)
            {
                int lookupIndex = this.uriList[i];
                if (lookupIndex >= 0)
                {
                    if (lookupIndex < this.windowSet.UnregisterStub.Length)
                    {
                        result = (this.windowSet.UnregisterStub[lookupIndex] as FormSerializer).AddVector(result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same chaining over currentHandler, written as a while loop with the same skip rules.
        /// </summary>
        internal int SplitFile(int nodeInitialized)
        {
            int result = nodeInitialized;
            int i = 0;
            while (i < this.currentHandler.Count)
            {
                int lookupIndex = this.currentHandler[i];
                if (lookupIndex >= 0)
                {
                    if (lookupIndex < this.windowSet.UnregisterStub.Length)
                    {
                        result = (this.windowSet.UnregisterStub[lookupIndex] as FormSerializer).AddVector(result);
                    }
                }

                i++;
            }

            return result;
        }

        /// <summary>
        /// Same chaining over parentValues.
        /// </summary>
        internal int PublishToolbar(int nodeInitialized)
        {
            int result = nodeInitialized;
            int i = 0;
            while (i < this.parentValues.Count)
            {
                int lookupIndex = this.parentValues[i];
                if (lookupIndex >= 0)
                {
                    if (lookupIndex < this.windowSet.UnregisterStub.Length)
                    {
                        result = (this.windowSet.UnregisterStub[lookupIndex] as FormSerializer).AddVector(result);
                    }
                }

                i++;
            }

            return result;
        }

        /// <summary>
        /// Array form of the chaining over rootReason: each valid lookup's CleanContext receives
        /// the previous array. When no lookup applies, the caller's own array reference comes back,
        /// so the result may be the input rather than a copy.
        /// </summary>
        internal ushort[] SearchDisk(ushort[] nodeInitialized)
        {
            ushort[] array = nodeInitialized;
            int i = 0;
            while (i < this.rootReason.Count)
            {
                int lookupIndex = this.rootReason[i];
                if (lookupIndex >= 0)
                {
                    if (lookupIndex < this.windowSet.UnregisterStub.Length)
                    {
                        array = (this.windowSet.UnregisterStub[lookupIndex] as FormSerializer).CleanContext(array);
                    }
                }

                i++;
            }

            return array;
        }

        /// <summary>
        /// Same as SearchDisk over fontEnabled, with the two bounds in one test.
        /// </summary>
        internal ushort[] DetachOptions(ushort[] nodeInitialized)
        {
            ushort[] array = nodeInitialized;
            for (int i = 0; i < this.fontEnabled.Count; i++)
            {
                int lookupIndex = this.fontEnabled[i];
                if (lookupIndex >= 0 && lookupIndex < this.windowSet.UnregisterStub.Length)
                {
                    array = (this.windowSet.UnregisterStub[lookupIndex] as FormSerializer).CleanContext(array);
                }
            }

            return array;
        }
    }
}
