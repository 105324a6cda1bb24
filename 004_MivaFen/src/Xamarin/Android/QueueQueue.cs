/*
 * Parses a substitution table whose header holds two version numbers and three offsets measured
 * from the table start, then parses the structures those offsets point to. During parsing, the
 * feature flags passed in decide which per-feature lookup index lists get filled from the parsed
 * feature records. The apply methods later walk one of those lists in order and chain each
 * referenced ClientDictionary lookup over a glyph value or array. The lists depend on the feature
 * records being parsed first, and the apply methods also need the lookup list to be parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class QueueQueue : OtfTable
    {
        /// <summary>
        /// Every list starts empty and non-null, so an apply method whose list was never filled
        /// simply returns its input.
        /// </summary>
        internal QueueQueue()
        {
            this.tag = 1196643650; /*'GSUB'*/
            this.firstData = new List<Int32>();
            this.variableLength = new List<Int32>();
            this.lastNode = new List<Int32>();
            this.userDataSet = new List<Int32>();
            this.currentCancel = new List<Int32>();
            this.firstAddress = new List<Int32>();
            this.nextLock = new List<Int32>();
            this.childNames = new List<Int32>();
        }

        /// <summary>
        /// Inside ResolveCommand the name versionCache refers to the stream parameter, so this
        /// field is reached there as layoutKeyword.versionCache.
        /// </summary>
        private UInt16 versionCache;
        internal UInt16 BatchBuildTemplate
        {
            get { return versionCache; }
            set { versionCache = value; }
        }

        private UInt16 currentHandler;
        internal UInt16 UncheckAssistant
        {
            get { return currentHandler; }
            set { currentHandler = value; }
        }
        
        private UInt16 optionsAvailable;
        internal UInt16 FreeForm
        {
            get { return optionsAvailable; }
            set { optionsAvailable = value; }
        }

        private UInt16 managerInitialized;
        internal UInt16 ChangeAspect
        {
            get { return managerInitialized; }
            set { managerInitialized = value; }
        }

        private UInt16 versionCollection;
        internal UInt16 ViewPage
        {
            get { return versionCollection; }
            set { versionCollection = value; }
        }

        private TeltanexContext keywordsLength;
        internal TeltanexContext RebuildMemory
        {
            get { return keywordsLength; }
            set { keywordsLength = value; }
        }

        private Partition valuesCache;
        internal Partition AttachIcon
        {
            get { return valuesCache; }
            set { valuesCache = value; }
        }

        private StoreSite handlerToken;
        internal StoreSite ExtractConnection
        {
            get { return handlerToken; }
            set { handlerToken = value; }
        }

        internal static QueueQueue ResolveCommand(Stream versionCache, UInt32 currentHandler, PdfTrueTypeFontFeatures activeTimer)
        {
            // The table start is kept because all three header offsets are measured from it, not
            // from the start of the file.
            Int64 queueService = versionCache.Position;

            QueueQueue layoutKeyword = new QueueQueue();

            if (currentHandler > 0)
                layoutKeyword.IsValid = (queueService + currentHandler) <= versionCache.Length;

            layoutKeyword.versionCache = Navigate(versionCache, ref layoutKeyword.isValid); /*UInt16 majorVersion*/
            layoutKeyword.currentHandler = Navigate(versionCache, ref layoutKeyword.isValid); /*UInt16 minorVersion*/
            layoutKeyword.optionsAvailable = Navigate(versionCache, ref layoutKeyword.isValid); /*UInt16 scriptListOffset*/
            layoutKeyword.managerInitialized = Navigate(versionCache, ref layoutKeyword.isValid); /*UInt16 featureListOffset*/
            layoutKeyword.versionCollection = Navigate(versionCache, ref layoutKeyword.isValid); /*UInt16 lookupListOffset*/

            // For example, a table that starts at stream position 5000 with a script list offset
            // of 10 puts the stream at 5010 before TeltanexContext is parsed; each sub-parser is
            // passed size 0.
            Int64 packageCollection = versionCache.Seek(queueService + layoutKeyword.optionsAvailable, SeekOrigin.Begin);
            layoutKeyword.keywordsLength = TeltanexContext.ResolveCommand(versionCache, 0);

            Int64 attachConfiguration = versionCache.Seek(queueService + layoutKeyword.managerInitialized, SeekOrigin.Begin);
            layoutKeyword.valuesCache = Partition.ResolveCommand(versionCache, 0, activeTimer);

            // These calls must stay after the feature records are parsed, because ClonePackage
            // reads them from valuesCache; each enabled flag fills one list with the lookup
            // indices of the matching feature.
            if (activeTimer.EnableVerticalGlyphs)
                layoutKeyword.ClonePackage(layoutKeyword.firstData, DiskAttribute.dataToken);

            if (activeTimer.EnableSmallCapsForUppercase)
                layoutKeyword.ClonePackage(layoutKeyword.variableLength, DiskAttribute.rootHandler);

            if (activeTimer.EnableSmallCapsForLowercase)
                layoutKeyword.ClonePackage(layoutKeyword.lastNode, DiskAttribute.addressList);

            if (activeTimer.EnableOldStyleFigures)
                layoutKeyword.ClonePackage(layoutKeyword.userDataSet, DiskAttribute.activeSession);

            if (activeTimer.EnableStandardLigatures)
                layoutKeyword.ClonePackage(layoutKeyword.nextLock, DiskAttribute.lineID);

            Int64 processInformation = versionCache.Seek(queueService + layoutKeyword.versionCollection, SeekOrigin.Begin);
            // The lookup list is parsed last and receives this table itself, whose lists are
            // already filled at this point.
            layoutKeyword.handlerToken = StoreSite.ResolveCommand(versionCache, 0, layoutKeyword, null);

            return layoutKeyword;
        }

        /// <summary>
        /// Appends every parsed feature record whose QuoteLine equals the given value, in record
        /// order, without clearing the list first; calling it twice with the same value adds the
        /// records twice.
        /// </summary>
        internal void SelectDirectory(List<DialogDictionary> versionCache, DiskAttribute currentHandler)
        {
            for (Int32 dropThreshold = 0; dropThreshold < this.valuesCache.ListProcess.Length; dropThreshold++)
            {
                if (this.valuesCache.ListProcess[dropThreshold].QuoteLine == currentHandler)
                {
                    versionCache.Add(this.valuesCache.ListProcess[dropThreshold]);
                }
            }
        }

        /// <summary>
        /// Gathers the lookup indices of every feature record whose QuoteLine matches, across all
        /// such records, then appends them to the list in ascending order.
        /// </summary>
        internal void ClonePackage(List<Int32> versionCache, DiskAttribute currentHandler)
        {
            // The set merges indices shared by several matching records; e.g. records that list
            // 3,1 and 1,5 give 1, 3 and 5 once each.
            HashSet<Int32> fireSource = new HashSet<Int32>();

            for (Int32 dropThreshold = 0; dropThreshold < this.valuesCache.ListProcess.Length; dropThreshold++)
            {
                if (this.valuesCache.ListProcess[dropThreshold].QuoteLine == currentHandler)
                {
                    for (Int32 activeSession = 0; activeSession < this.valuesCache.ListProcess[dropThreshold].PrintProject.AllocateEmulator.Length; activeSession++)
                        fireSource.Add((Int32)this.valuesCache.ListProcess[dropThreshold].PrintProject.AllocateEmulator[activeSession]);
                }
            }
            
            versionCache.AddRange(fireSource);
            // The set's enumeration order is not defined, so sorting fixes the order in which the
            // apply methods later run the lookups; the sort covers the whole list, including
            // entries that were there before this call.
            versionCache.Sort();
        }

        /// <summary>
        /// Lookup indices for the feature enabled by EnableVerticalGlyphs, filled by ClonePackage
        /// during parsing.
        /// </summary>
        List<Int32> firstData;
        /// <summary>
        /// Passes the value through each listed lookup in list order, feeding each result into the
        /// next one; with an empty list the input comes back unchanged.
        /// </summary>
        internal Int32 ResolveView(Int32 versionCache)
        {
            Int32 rocketPort = versionCache;
            for (Int32 openSkip = 0; openSkip < this.firstData.Count; openSkip++)
            {
                Int32 packetPath = this.firstData[openSkip];
                // Indices outside the parsed lookup array are skipped rather than raising an
                // error; e.g. the list 2,5 against four lookups applies only lookup 2.
                if (packetPath >= 0 && packetPath < this.handlerToken.DetachComponent.Length)
                {
                    ClientDictionary fontState = this.handlerToken.DetachComponent[packetPath] as ClientDictionary;
                    rocketPort = fontState.UncheckDatabase(rocketPort);
                }
            }

            return rocketPort;
        }

        /// <summary>
        /// Lookup indices for EnableSmallCapsForUppercase; AttachMemory chains them the same way
        /// ResolveView does.
        /// </summary>
        List<Int32> variableLength;
        internal Int32 AttachMemory(Int32 versionCache)
        {
            Int32 rocketPort = versionCache;
            for (Int32 openSkip = 0; openSkip < this.variableLength.Count; openSkip++)
            {
                Int32 packetPath = this.variableLength[openSkip];
                if (packetPath >= 0 && packetPath < this.handlerToken.DetachComponent.Length)
                {
                    ClientDictionary fontState = this.handlerToken.DetachComponent[packetPath] as ClientDictionary;
                    rocketPort = fontState.UncheckDatabase(rocketPort);
                }
            }

            return rocketPort;
        }

        /// <summary>
        /// Lookup indices for EnableSmallCapsForLowercase, which ReduceAddin chains over a single
        /// value.
        /// </summary>
        List<Int32> lastNode;
        internal Int32 ReduceAddin(Int32 versionCache)
        {
            Int32 rocketPort = versionCache;
            for (Int32 openSkip = 0; openSkip < this.lastNode.Count; openSkip++)
            {
                Int32 packetPath = this.lastNode[openSkip];
                if (packetPath >= 0 && packetPath < this.handlerToken.DetachComponent.Length)
                {
                    ClientDictionary fontState = this.handlerToken.DetachComponent[packetPath] as ClientDictionary;
                    rocketPort = fontState.UncheckDatabase(rocketPort);
                }
            }

            return rocketPort;
        }

        /// <summary>
        /// Lookup indices for EnableOldStyleFigures, which TestSolution chains over a single value.
        /// </summary>
        List<Int32> userDataSet;
        internal Int32 TestSolution(Int32 versionCache)
        {
            Int32 rocketPort = versionCache;
            for (Int32 openSkip = 0; openSkip < this.userDataSet.Count; openSkip++)
            {
                Int32 packetPath = this.userDataSet[openSkip];
                if (packetPath >= 0 && packetPath < this.handlerToken.DetachComponent.Length)
                {
                    ClientDictionary fontState = this.handlerToken.DetachComponent[packetPath] as ClientDictionary;
                    rocketPort = fontState.UncheckDatabase(rocketPort);
                }
            }

            return rocketPort;
        }

        /// <summary>
        /// Lookup index list that PublishPath walks with the same in-order, bounds-checked
        /// chaining.
        /// </summary>
        List<Int32> currentCancel;
        internal Int32 PublishPath(Int32 versionCache)
        {
            Int32 rocketPort = versionCache;
            for (Int32 openSkip = 0; openSkip < this.currentCancel.Count; openSkip++)
            {
                Int32 packetPath = this.currentCancel[openSkip];
                if (packetPath >= 0 && packetPath < this.handlerToken.DetachComponent.Length)
                {
                    ClientDictionary fontState = this.handlerToken.DetachComponent[packetPath] as ClientDictionary;
                    rocketPort = fontState.UncheckDatabase(rocketPort);
                }
            }

            return rocketPort;
        }

        /// <summary>
        /// Lookup index list that NavigateCommand walks with the same in-order, bounds-checked
        /// chaining.
        /// </summary>
        List<Int32> firstAddress;
        internal Int32 NavigateCommand(Int32 versionCache)
        {
            Int32 rocketPort = versionCache;
            for (Int32 openSkip = 0; openSkip < this.firstAddress.Count; openSkip++)
            {
                Int32 packetPath = this.firstAddress[openSkip];
                if (packetPath >= 0 && packetPath < this.handlerToken.DetachComponent.Length)
                {
                    ClientDictionary fontState = this.handlerToken.DetachComponent[packetPath] as ClientDictionary;
                    rocketPort = fontState.UncheckDatabase(rocketPort);
                }
            }

            return rocketPort;
        }

        /// <summary>
        /// Lookup indices for EnableStandardLigatures; each lookup here takes and returns a UInt16
        /// array, so the output of one becomes the input of the next.
        /// </summary>
        List<Int32> nextLock;
        internal UInt16[] InsertPath(UInt16[] versionCache)
        {
            UInt16[] cloneStrategy = versionCache;
            for (Int32 openSkip = 0; openSkip < this.nextLock.Count; openSkip++)
            {
                Int32 packetPath = this.nextLock[openSkip];
                if (packetPath >= 0 && packetPath < this.handlerToken.DetachComponent.Length)
                {
                    ClientDictionary fontState = this.handlerToken.DetachComponent[packetPath] as ClientDictionary;
                    // The returned array replaces the working one, so the caller gets whatever the
                    // last applied lookup returned, or its own array when none applied.
                    cloneStrategy = fontState.SelectIcon(cloneStrategy);
                }
            }

            return cloneStrategy;
        }

        /// <summary>
        /// Lookup index list that JoinBitmap chains over an array through SelectIcon, just as
        /// InsertPath does.
        /// </summary>
        List<Int32> childNames;
        internal UInt16[] JoinBitmap(UInt16[] versionCache)
        {
            UInt16[] cloneStrategy = versionCache;
            for (Int32 openSkip = 0; openSkip < this.childNames.Count; openSkip++)
            {
                Int32 packetPath = this.childNames[openSkip];
                if (packetPath >= 0 && packetPath < this.handlerToken.DetachComponent.Length)
                {
                    ClientDictionary fontState = this.handlerToken.DetachComponent[packetPath] as ClientDictionary;
                    cloneStrategy = fontState.SelectIcon(cloneStrategy);
                }
            }

            return cloneStrategy;
        }
    }
}
