/*
 * Resolves a number (OpenXmlFile) and a type (RemoveFunction) for each ProcessLayout entry of a
 * ViewHelper, then reorders the entries. OpenPackage sets a ceiling of 125 and runs
 * FormatActivity, a fixed chain of steps that must each return 1; any other result stops the chain
 * with -4. The early steps assign numbers through a DomainFactory, mark skipped entries with -1,
 * cut the entries into StreamScope pieces and link pieces into PageDesigner sequences.
 * SearchTemplate then runs table-driven handlers over each sequence through one shared
 * StreamCollection. The final steps adjust numbers by type and parity and reverse runs of
 * high-numbered entries, and ClearPlugin groups equal-numbered entries into ComponentFactory runs.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Text;

namespace MivaFen.Mono
{
    /// <summary>
    /// All members are static and keep no state between calls except the handler table; the steps
    /// talk to each other only through the ViewHelper they receive. Each step resets
    /// ViewHelper.ToggleAspect to 0 and sets it to 1 when it touches an entry (some set it
    /// unconditionally), and records itself in ViewHelper.IncreaseCommand.
    /// </summary>
    internal class ViewQueue
    {
        /// <summary>
        /// Handler table read by SearchTemplate with (int)DeploymentSite as the index, so an
        /// entry's position must equal the integer value of the DeploymentSite that should select
        /// it. Each EmulatorSite wraps one of this class's StreamCollection handlers in a
        /// ReferenceDesigner, together with three values from EmulatorEventArgs.EditComponent.
        /// </summary>
        private static EmulatorSite[] activeUserData = new EmulatorSite[]
        {
            new EmulatorSite(new ReferenceDesigner(ConnectAddin), EmulatorEventArgs.EditComponent(82649), EmulatorEventArgs.EditComponent(82692), EmulatorEventArgs.EditComponent(82697)),
            new EmulatorSite(new ReferenceDesigner(LoadConnection), EmulatorEventArgs.EditComponent(82748), EmulatorEventArgs.EditComponent(82793), EmulatorEventArgs.EditComponent(82798)),
            new EmulatorSite(new ReferenceDesigner(DisableStream), EmulatorEventArgs.EditComponent(82851), EmulatorEventArgs.EditComponent(82870), EmulatorEventArgs.EditComponent(82875)),
            new EmulatorSite(new ReferenceDesigner(FormatAssembly), EmulatorEventArgs.EditComponent(82900), EmulatorEventArgs.EditComponent(82935), EmulatorEventArgs.EditComponent(82940)),
            new EmulatorSite(new ReferenceDesigner(ClearAssistant), EmulatorEventArgs.EditComponent(82981), EmulatorEventArgs.EditComponent(83018), EmulatorEventArgs.EditComponent(83023)),
            new EmulatorSite(new ReferenceDesigner(ReplaceTextFile), EmulatorEventArgs.EditComponent(83066), EmulatorEventArgs.EditComponent(83093), EmulatorEventArgs.EditComponent(83098)),
            new EmulatorSite(new ReferenceDesigner(BatchBuildEditor), EmulatorEventArgs.EditComponent(83139), EmulatorEventArgs.EditComponent(83158), EmulatorEventArgs.EditComponent(83163)),
            new EmulatorSite(new ReferenceDesigner(ToggleAspect), EmulatorEventArgs.EditComponent(83188), EmulatorEventArgs.EditComponent(83231), EmulatorEventArgs.EditComponent(83236)),
            new EmulatorSite(new ReferenceDesigner(ReduceAssistant), EmulatorEventArgs.EditComponent(83287), EmulatorEventArgs.EditComponent(83336), EmulatorEventArgs.EditComponent(83341)),
            new EmulatorSite(new ReferenceDesigner(DisconnectDomain), EmulatorEventArgs.EditComponent(83400), EmulatorEventArgs.EditComponent(83445), EmulatorEventArgs.EditComponent(83450)),
            new EmulatorSite(new ReferenceDesigner(OpenXmlFile), EmulatorEventArgs.EditComponent(83505), EmulatorEventArgs.EditComponent(83516), EmulatorEventArgs.EditComponent(83521)),
        };

        /// <summary>
        /// Returns true as soon as one code's masked type is lastVariable, uriMap or pathID, and
        /// false for an empty array or when none matches.
        /// </summary>
        internal static bool EditComponent(int[] activeUserData)
        {
            for (int i = 0; i < activeUserData.Length; i++)
            {
                // The & 0x1F keeps only the low five bits of the value from
                // PluginDesigner.ReduceAssistant before it is cast to AssemblyTree.
                AssemblyTree type = (AssemblyTree)(PluginDesigner.ReduceAssistant(activeUserData[i]) & 0x1F);
                if (type == AssemblyTree.lastVariable || type == AssemblyTree.uriMap || type == AssemblyTree.pathID)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Groups the entries into runs of consecutive equal OpenXmlFile numbers, ignoring entries
        /// numbered -1, and gives each run a direction from the parity of its number and a copy of
        /// its entries' ListOutline values. For numbers 2, 2, -1, 3, 2 the result is three runs:
        /// start 0 with count 2 and direction 0, start 2 with count 1 and direction 1, start 3 with
        /// count 1 and direction 0.
        /// </summary>
        internal static List<ComponentFactory> ClearPlugin(ViewHelper activeUserData, PdfTextDirection generatorHandle)
        {
            // Sized for every entry but filled only up to count, because entries numbered -1
            // contribute nothing; it is a compacted list of ListOutline values that the runs slice
            // by offset.
            int[] niceNameIndexes = new int[activeUserData.OpenIcon.Length];
            ComponentFactory niceNameCache = null;
            List<ComponentFactory> niceNamesCachesList = new List<ComponentFactory>();

            var count = 0;
            // -1 can never equal a kept entry's number, since those entries are filtered out
            // first, so the first kept entry always opens a run.
            var lastPairID = -1;

            for (int i = 0; i < activeUserData.OpenIcon.Length; i++)
            {
                // An entry numbered -1 does not end the current run: lastPairID survives it, so
                // equal numbers on both sides of it stay in one run.
                if (activeUserData.OpenIcon[i].OpenXmlFile != -1)
                {
                    if (lastPairID != activeUserData.OpenIcon[i].OpenXmlFile)
                    {
                        niceNameCache = new ComponentFactory();
                        niceNamesCachesList.Add(niceNameCache);
                        // activeUserData holds the run's starting offset into niceNameIndexes and
                        // generatorHandle its length; the second loop relies on both.
                        niceNameCache.activeUserData = count;
                        niceNameCache.generatorHandle = 1;
                        // Even numbers give direction 0 and odd numbers direction 1.
                        niceNameCache.filterList = (PdfTextDirection)(activeUserData.OpenIcon[i].OpenXmlFile % 2 == 0 ? 0 : 1);

                        lastPairID = activeUserData.OpenIcon[i].OpenXmlFile;
                    }
                    else
                    {
                        niceNameCache.generatorHandle++;
                    }
                    niceNameIndexes[count] = activeUserData.OpenIcon[i].ListOutline;
                    count++;
                }
            }

            for (int i = 0; i < niceNamesCachesList.Count; i++)
            {
                niceNamesCachesList[i].optionsToken = new int[niceNamesCachesList[i].generatorHandle];
                // Buffer.BlockCopy counts bytes, so the int offset and length are multiplied by 4,
                // the size of an int.
                Buffer.BlockCopy(niceNameIndexes, 4 * niceNamesCachesList[i].activeUserData, niceNamesCachesList[i].optionsToken, 0, 4 * niceNamesCachesList[i].generatorHandle);
            }
            // For PdfTextDirection.RightToLeft only the order of the runs is reversed; each run's
            // copied values keep their order.
            if (generatorHandle == PdfTextDirection.RightToLeft)
            { niceNamesCachesList.Reverse(); }
            return niceNamesCachesList;
        }
        /// <summary>
        /// Sets the ceiling that CopyCommand and FindDisk use (125 for odd numbers, 124 for even
        /// ones) before running the pipeline; calling FormatActivity directly uses whatever ceiling
        /// is already set.
        /// </summary>
        internal static int OpenPackage(ViewHelper activeUserData)
        {
            activeUserData.LoadConnection = 125;

            return FormatActivity(activeUserData);
        }
        /// <summary>
        /// Runs the steps in a fixed order because each reads what the previous one wrote: numbers
        /// first, then -1 marks, pieces, sequences, the table handlers, number adjustment, number
        /// copying for special types and finally reordering. Returns 1 when all succeed and -4 at
        /// the first step that does not return 1, leaving the later steps unrun.
        /// </summary>
        internal static int FormatActivity(ViewHelper activeUserData)
        {
            if (FindContext(activeUserData) != 1)
            {
                return -4;
            }
            if (RemoveFunction(activeUserData) != 1)
            {
                return -4;
            }
            if (ExtractTemplate(activeUserData) != 1)
            {
                return -4;
            }
            // FreeStore must follow ExtractTemplate because the pieces it cuts are defined by the
            // numbers and -1 marks set so far.
            if (FreeStore(activeUserData) != 1)
            {
                return -4;
            }
            if (EditXmlFile(activeUserData) != 1)
            {
                return -4;
            }
            // ClearBitmap runs the first seven table handlers; the three SearchTemplate calls
            // below run three more, after those seven have finished on every sequence.
            if (ClearBitmap(activeUserData) != 1)
            {
                return -4;
            }
            if (SearchTemplate(activeUserData, DeploymentSite.lineCollection) != 1)
            {
                return -4;
            }
            if (SearchTemplate(activeUserData, DeploymentSite.lastVariable) != 1)
            {
                return -4;
            }
            if (SearchTemplate(activeUserData, DeploymentSite.syncObjectSet) != 1)
            {
                return -4;
            }
            // ReduceEditor needs the final types from the handlers, since it changes numbers by
            // type and parity.
            if (ReduceEditor(activeUserData) != 1)
            {
                return -4;
            }
            if (OrderAssistant(activeUserData) != 1)
            {
                return -4;
            }
            if (OpenAspect(activeUserData) != 1)
            {
                return -4;
            }
            return 1;
        }
        /// <summary>
        /// Runs the table handler chosen by generatorHandle on every PageDesigner sequence in the
        /// chain that starts at HideSymbol. One StreamCollection is refilled for each sequence with
        /// its entry array, entry count, IncreaseCommand value and the types before and after the
        /// sequence. ToggleAspect ends as 1 if any handler call returned 1. Returns 1, or 0 when
        /// the loop stopped on a result of -1; an empty chain leaves ret at 1 and returns 1.
        /// </summary>
        private static int SearchTemplate(ViewHelper activeUserData, DeploymentSite generatorHandle)
        {
            EmulatorSite siteFunction;
            // The same instance is reused for every sequence, so a handler must not hold on to it
            // between calls; each iteration overwrites all five fields.
            StreamCollection data = new StreamCollection();
            siteFunction = ViewQueue.activeUserData[(int)generatorHandle];

            activeUserData.ToggleAspect = 0;
            int ret = 1;
            for (PageDesigner item = activeUserData.HideSymbol; item != null; item = item.UpdateTreeNode)
            {
                data.SearchTemplate = item.DisconnectDomain;
                data.ClearBitmap = item.RemoveFunction;
                data.FindContext = item.IncreaseCommand;
                data.EnablePath = item.ToggleAspect;
                data.UpdateTreeNode = item.ReduceAssistant;

                // A result of -1 stops the walk over the remaining sequences; other results other
                // than 1 are ignored.
                ret = (siteFunction.FormatActivity)(data);
                if (ret == 1)
                { activeUserData.ToggleAspect = 1; }
                else if (ret == -1)
                { break; }

            }
            // Records which handler ran last in ViewHelper.IncreaseCommand; a DeploymentSite value
            // not listed leaves it unchanged.
            switch (generatorHandle)
            {
                case DeploymentSite.activeUserData: activeUserData.IncreaseCommand = MenuDictionary.lineCollection; break;
                case DeploymentSite.generatorHandle: activeUserData.IncreaseCommand = MenuDictionary.lastVariable; break;
                case DeploymentSite.filterList: activeUserData.IncreaseCommand = MenuDictionary.syncObjectSet; break;
                case DeploymentSite.optionsToken: activeUserData.IncreaseCommand = MenuDictionary.handlerInstance; break;
                case DeploymentSite.uriMap: activeUserData.IncreaseCommand = MenuDictionary.nextQuery; break;
                case DeploymentSite.rootVersion: activeUserData.IncreaseCommand = MenuDictionary.handlerSet; break;
                case DeploymentSite.syncObjectCount: activeUserData.IncreaseCommand = MenuDictionary.pathID; break;
                case DeploymentSite.lineCollection: activeUserData.IncreaseCommand = MenuDictionary.nextFont; break;
                case DeploymentSite.lastVariable: activeUserData.IncreaseCommand = MenuDictionary.rootLog; break;
                case DeploymentSite.syncObjectSet: activeUserData.IncreaseCommand = MenuDictionary.dataInitialized; break;
            }
            // Only a final result of -1 is reported as failure, which FormatActivity turns into
            // -4.
            return ret != -1 ? 1 : 0;
        }
        /// <summary>
        /// Runs the first seven table handlers over every sequence in a fixed order, each over all
        /// sequences before the next starts; returns -4 at the first failure, which FormatActivity
        /// then sees as not 1.
        /// </summary>
        private static int ClearBitmap(ViewHelper activeUserData)
        {
            if (SearchTemplate(activeUserData, DeploymentSite.activeUserData) != 1)
            {
                return -4;
            }
            if (SearchTemplate(activeUserData, DeploymentSite.generatorHandle) != 1)
            {
                return -4;
            }
            if (SearchTemplate(activeUserData, DeploymentSite.filterList) != 1)
            {
                return -4;
            }
            if (SearchTemplate(activeUserData, DeploymentSite.optionsToken) != 1)
            {
                return -4;
            }
            if (SearchTemplate(activeUserData, DeploymentSite.uriMap) != 1)
            {
                return -4;
            }
            if (SearchTemplate(activeUserData, DeploymentSite.rootVersion) != 1)
            {
                return -4;
            }
            if (SearchTemplate(activeUserData, DeploymentSite.syncObjectCount) != 1)
            {
                return -4;
            }
            return 1;
        }
        /// <summary>
        /// Sets the base number ViewHelper.OpenXmlFile from the entries when DisconnectDomain is
        /// DeviceContext.filterList, or to 1 when it is DeviceContext.generatorHandle; for any
        /// other DisconnectDomain value the number is kept as given. Always returns 1.
        /// </summary>
        private static int FindContext(ViewHelper activeUserData)
        {
            if (activeUserData.DisconnectDomain == DeviceContext.generatorHandle)
            {
                activeUserData.OpenXmlFile = 1;
            }
            else if (activeUserData.DisconnectDomain == DeviceContext.filterList)
            {
                AssemblyTree type;
                int filterListIndex;
                // Scans for the first entry of type filterList (number kept) or uriMap or pathID
                // (number becomes 1); ranges that open at a ToggleAspect entry are skipped as a
                // whole.
                for (int i = 0; i < activeUserData.OpenIcon.Length; i++)
                {
                    type = activeUserData.OpenIcon[i].RemoveFunction;
                    if (type == AssemblyTree.filterList)
                    {
                        break;
                    }
                    if (type == AssemblyTree.uriMap || type == AssemblyTree.pathID)
                    {
                        activeUserData.OpenXmlFile = 1;
                        break;
                    }
                    if (activeUserData.OpenIcon[i].ToggleAspect)
                    {
                        // Jumps to the matching closing entry so its nested contents are not
                        // examined; the loop's i++ then resumes just after it. With no matching
                        // close the scan stops and the number is kept.
                        if (!UpdateTreeNode(i, activeUserData.OpenIcon, out filterListIndex))
                        { break; }
                        else
                        { i = filterListIndex; }
                    }
                }
            }
            activeUserData.ToggleAspect = 1;
            activeUserData.IncreaseCommand = MenuDictionary.filterList;
            return 1;
        }
        /// <summary>
        /// Like FindContext, but looks only at the first ReduceEditor entries and does not skip
        /// nested ranges, so a filterList, uriMap or pathID inside one also decides the number.
        /// </summary>
        private static int EnablePath(ViewHelper generatorHandle)
        {
            if (generatorHandle.DisconnectDomain == DeviceContext.generatorHandle)
            {
                generatorHandle.OpenXmlFile = 1;
            }
            else if (generatorHandle.DisconnectDomain == DeviceContext.filterList)
            {
                AssemblyTree type;
                ProcessLayout[] resetProperties = generatorHandle.OpenIcon;
                for (int j = 0, jfd = generatorHandle.ReduceEditor; j < jfd; j++)
                {
                    type = resetProperties[j].RemoveFunction;
                    if (type == AssemblyTree.filterList)
                    {
                        break;
                    }
                    if (type == AssemblyTree.uriMap || type == AssemblyTree.pathID)
                    {
                        generatorHandle.OpenXmlFile = 1;
                        break;
                    }
                }
            }
            generatorHandle.ToggleAspect = 1;
            generatorHandle.IncreaseCommand = MenuDictionary.filterList;
            return 1;
        }

        /// <summary>
        /// Finds the activeMessage entry that closes the range opened at index activeUserData,
        /// counting nesting: the opener counts 1, every later ToggleAspect entry adds 1 and every
        /// activeMessage subtracts 1. With an opener at 2, a ToggleAspect entry at 3 and
        /// activeMessage entries at 4 and 5, the count goes 2, 1, 0 and filterList is 5. Returns
        /// false with filterList -1 when the count never reaches 0.
        /// </summary>
        private static bool UpdateTreeNode(int activeUserData, ProcessLayout[] generatorHandle, out int filterList)
        {
            filterList = -1;
            int pairCounter = 1;

            for (activeUserData++; activeUserData < generatorHandle.Length; activeUserData++)
            {
                // The activeMessage test comes first, so an activeMessage entry that also has
                // ToggleAspect set counts as a close, not an open.
                if (generatorHandle[activeUserData].RemoveFunction == AssemblyTree.activeMessage)
                {
                    pairCounter--;
                    if (pairCounter == 0)
                    {
                        filterList = activeUserData;
                        return true;
                    }
                }
                else if (generatorHandle[activeUserData].ToggleAspect)
                {
                    pairCounter++;
                }
            }
            return false;
        }
        /// <summary>
        /// Searches backwards from just before index generatorHandle down to filterList for the
        /// opener matching a dataInitialized entry at generatorHandle. Each earlier dataInitialized
        /// adds one level and each lastFont, lockInstance, versionInstance or lineLength removes
        /// one; true when the count reaches 0. With openers at 0 and 1, a dataInitialized at 2 and
        /// the start at 3, the count goes 2, 1, 0 and the result is true.
        /// </summary>
        private static bool LoadPath(ProcessLayout[] activeUserData, int generatorHandle, int filterList)
        {
            AssemblyTree type;
            int pairCounter = 1;
            for (int i = generatorHandle - 1; i >= filterList; i--)
            {
                type = activeUserData[i].RemoveFunction;
                if (type == AssemblyTree.dataInitialized)
                {
                    pairCounter++;
                    continue;
                }
                else if (type == AssemblyTree.lastFont || type == AssemblyTree.lockInstance || type == AssemblyTree.versionInstance || type == AssemblyTree.lineLength)
                {
                    pairCounter--;
                    if (pairCounter == 0)
                    {

                        return true;
                    }
                    continue;
                }
            }
            return false;
        }
        /// <summary>
        /// Assigns numbers in one forward pass without the overflow counting that RemoveFunction
        /// does. currentHeaderFooterIndex and headerFooterType hold the current number and the type
        /// override; opening types move to a new number and record the old pair with
        /// detectHeaderFooter, and dataInitialized restores a pair from it. Always returns 1.
        /// </summary>
        private static int ListOutline(ViewHelper activeUserData)
        {
            activeUserData.ToggleAspect = 0;
            AssemblyTree type;
            ProcessLayout resetProperties;
            int tempIndex;
            // The walk starts from the base number with no type override
            // (ViewTable.activeUserData).
            int currentHeaderFooterIndex = activeUserData.OpenXmlFile;
            ViewTable headerFooterType = ViewTable.activeUserData;
            NodeStack detectedHeaderFooter;
            DomainFactory detectHeaderFooter = new DomainFactory();




            for (int i = 0; i < activeUserData.OpenIcon.Length; i++)
            {
                resetProperties = activeUserData.OpenIcon[i];
                type = resetProperties.RemoveFunction;

                switch (type)
                {
                    case AssemblyTree.lockInstance:
                        // CopyCommand gives the next odd number; when it returns -1 because the
                        // ceiling is passed, the entry is ignored and the current pair stays in
                        // force.
                        tempIndex = CopyCommand(activeUserData, currentHeaderFooterIndex);
                        if (tempIndex == -1) { break; }
                        // The old number and override are handed to detectHeaderFooter before
                        // switching, so a later dataInitialized can get them back.
                        detectedHeaderFooter = detectHeaderFooter.ClearPlugin(currentHeaderFooterIndex, headerFooterType);
                        detectHeaderFooter.FormatActivity(activeUserData, detectedHeaderFooter);
                        currentHeaderFooterIndex = tempIndex;
                        headerFooterType = ViewTable.activeUserData;
                        break;
                    case AssemblyTree.lastFont:
                        tempIndex = FindDisk(activeUserData, currentHeaderFooterIndex);
                        if (tempIndex == -1) { break; }
                        detectedHeaderFooter = detectHeaderFooter.ClearPlugin(currentHeaderFooterIndex, headerFooterType);
                        detectHeaderFooter.FormatActivity(activeUserData, detectedHeaderFooter);
                        currentHeaderFooterIndex = tempIndex;
                        headerFooterType = ViewTable.activeUserData;
                        break;
                    case AssemblyTree.lineLength:
                        tempIndex = CopyCommand(activeUserData, currentHeaderFooterIndex);
                        if (tempIndex == -1) { break; }
                        detectedHeaderFooter = detectHeaderFooter.ClearPlugin(currentHeaderFooterIndex, headerFooterType);
                        detectHeaderFooter.FormatActivity(activeUserData, detectedHeaderFooter);
                        currentHeaderFooterIndex = tempIndex;
                        // lineLength moves to an odd number and sets an override that makes
                        // following entries uriMap; versionInstance below moves to an even number
                        // with an override that makes them filterList.
                        headerFooterType = ViewTable.filterList;
                        break;
                    case AssemblyTree.versionInstance:
                        tempIndex = FindDisk(activeUserData, currentHeaderFooterIndex);
                        if (tempIndex == -1) { break; }
                        detectedHeaderFooter = detectHeaderFooter.ClearPlugin(currentHeaderFooterIndex, headerFooterType);
                        detectHeaderFooter.FormatActivity(activeUserData, detectedHeaderFooter);
                        currentHeaderFooterIndex = tempIndex;
                        headerFooterType = ViewTable.generatorHandle;
                        break;
                    case AssemblyTree.dataInitialized:
                        // A dataInitialized without a matching opener before it is ignored; with
                        // one, the pair returned by detectHeaderFooter.SearchTemplate becomes
                        // current.
                        if (!LoadPath(activeUserData.OpenIcon, i, 0))
                        { break; }
                        detectedHeaderFooter = detectHeaderFooter.SearchTemplate();
                        currentHeaderFooterIndex = detectedHeaderFooter.OpenPackage;
                        headerFooterType = detectedHeaderFooter.FormatActivity;
                        break;
                    case AssemblyTree.handlerInstance:
                        // handlerInstance entries always take the base number, whatever is
                        // current.
                        resetProperties.OpenXmlFile = activeUserData.OpenXmlFile;
                        activeUserData.ToggleAspect = 1;
                        break;

                    // rootLog entries keep their number and type.
                    case AssemblyTree.rootLog:
                        break;

                    default:
                        // Any other entry takes the current number, and under an override its type
                        // is replaced and its IncreaseCommand flag cleared.
                        resetProperties.OpenXmlFile = currentHeaderFooterIndex;
                        if (headerFooterType == ViewTable.filterList)
                        {
                            resetProperties.RemoveFunction = AssemblyTree.uriMap;
                            resetProperties.IncreaseCommand = false;
                        }
                        else if (headerFooterType == ViewTable.generatorHandle)
                        {
                            resetProperties.RemoveFunction = AssemblyTree.filterList;
                            resetProperties.IncreaseCommand = false;
                        }
                        activeUserData.ToggleAspect = 1;
                        break;
                }
            }

            activeUserData.IncreaseCommand = MenuDictionary.optionsToken;
            return 1;
        }
        /// <summary>
        /// Assigns every entry its number in one forward pass, using detectHeaderFooter to hold the
        /// open levels: the base number is stored first, opening types add a level with the next
        /// odd or even number, closing types remove one, and ordinary entries copy the number and
        /// type override at the top. Openings that cannot be added are counted instead so that
        /// their closes are matched up. Always returns 1.
        /// </summary>
        private static int RemoveFunction(ViewHelper activeUserData)
        {
            activeUserData.ToggleAspect = 0;
            AssemblyTree type;
            int i, headerLevel, headerWithOddPageCount, headerWithEvenPageCount;
            NodeStack detectedHeaderFooter;
            DomainFactory detectHeaderFooter = new DomainFactory();

            // Seeds detectHeaderFooter with the base number so ClearBitmap has an entry to return
            // from the first step on.
            detectedHeaderFooter = detectHeaderFooter.OpenPackage(activeUserData.OpenXmlFile, ViewTable.activeUserData, false);
            detectHeaderFooter.FormatActivity(activeUserData, detectedHeaderFooter);

            // headerLevel counts open entries of the addressList, previousTimer and currentWrapper
            // kinds that were not added; headerWithOddPageCount counts other openings not added;
            // headerWithEvenPageCount counts the three kinds that were added.
            headerLevel = 0;
            headerWithOddPageCount = 0;
            headerWithEvenPageCount = 0;

            for (int h = 0; h < activeUserData.OpenIcon.Length; h++)
            {
                type = activeUserData.OpenIcon[h].RemoveFunction;
                switch (type)
                {
                    case AssemblyTree.lockInstance:
                        detectedHeaderFooter = detectHeaderFooter.ClearBitmap();
                        // The new level's number is the next odd one above the number at the top;
                        // -1 means it would pass the ceiling.
                        i = CopyCommand(activeUserData, detectedHeaderFooter.OpenPackage);
                        // Nothing is added while any opening is still counted as not added, so
                        // later closes still pair with the right openings.
                        if (i != -1 && headerLevel == 0 && headerWithOddPageCount == 0)
                        {
                            detectedHeaderFooter = detectHeaderFooter.OpenPackage(i, ViewTable.activeUserData, false);
                            detectHeaderFooter.FormatActivity(activeUserData, detectedHeaderFooter);
                        }
                        else if (headerLevel == 0)
                        {
                            headerWithOddPageCount++;
                        }
                        break;

                    case AssemblyTree.lastFont:
                        detectedHeaderFooter = detectHeaderFooter.ClearBitmap();
                        i = FindDisk(activeUserData, detectedHeaderFooter.OpenPackage);
                        if (i != -1 && headerLevel == 0 && headerWithOddPageCount == 0)
                        {
                            detectedHeaderFooter = detectHeaderFooter.OpenPackage(i, ViewTable.activeUserData, false);
                            detectHeaderFooter.FormatActivity(activeUserData, detectedHeaderFooter);
                        }
                        else if (headerLevel == 0)
                        {
                            headerWithOddPageCount++;
                        }
                        break;

                    case AssemblyTree.lineLength:
                        detectedHeaderFooter = detectHeaderFooter.ClearBitmap();
                        i = CopyCommand(activeUserData, detectedHeaderFooter.OpenPackage);
                        if (i != -1 && headerLevel == 0 && headerWithOddPageCount == 0)
                        {
                            detectedHeaderFooter = detectHeaderFooter.OpenPackage(i, ViewTable.filterList, false);
                            detectHeaderFooter.FormatActivity(activeUserData, detectedHeaderFooter);
                        }
                        else if (headerLevel == 0)
                        {
                            headerWithOddPageCount++;
                        }
                        break;

                    case AssemblyTree.versionInstance:
                        detectedHeaderFooter = detectHeaderFooter.ClearBitmap();
                        i = FindDisk(activeUserData, detectedHeaderFooter.OpenPackage);
                        if (i != -1 && headerLevel == 0 && headerWithOddPageCount == 0)
                        {
                            detectedHeaderFooter = detectHeaderFooter.OpenPackage(i, ViewTable.generatorHandle, false);
                            detectHeaderFooter.FormatActivity(activeUserData, detectedHeaderFooter);
                        }
                        else if (headerLevel == 0)
                        {
                            headerWithOddPageCount++;
                        }
                        break;

                    case AssemblyTree.addressList:
                        detectedHeaderFooter = detectHeaderFooter.ClearBitmap();
                        // The opening entry itself takes the number and override that are current
                        // before the new level starts.
                        activeUserData.OpenIcon[h].OpenXmlFile = detectedHeaderFooter.OpenPackage;
                        if (detectedHeaderFooter.FormatActivity != ViewTable.activeUserData)
                        {
                            // An override of ViewTable.generatorHandle gives filterList; any other
                            // override gives uriMap.
                            activeUserData.OpenIcon[h].RemoveFunction = detectedHeaderFooter.FormatActivity == ViewTable.generatorHandle ? AssemblyTree.filterList : AssemblyTree.uriMap;
                        }
                        activeUserData.ToggleAspect = 1;
                        i = CopyCommand(activeUserData, detectedHeaderFooter.OpenPackage);
                        if (i != -1 && headerLevel == 0 && headerWithOddPageCount == 0)
                        {
                            headerWithEvenPageCount++;
                            // The true argument is passed only for these three kinds of opening;
                            // the activeMessage case below stops popping at the entry whose
                            // SearchTemplate flag is set.
                            detectedHeaderFooter = detectHeaderFooter.OpenPackage(i, ViewTable.activeUserData, true);
                            detectHeaderFooter.FormatActivity(activeUserData, detectedHeaderFooter);
                        }
                        else
                        {
                            // Counted even when only headerWithOddPageCount blocked the add, so
                            // the matching activeMessage just decrements this counter.
                            headerLevel++;
                        }
                        break;

                    case AssemblyTree.previousTimer:
                        detectedHeaderFooter = detectHeaderFooter.ClearBitmap();
                        activeUserData.OpenIcon[h].OpenXmlFile = detectedHeaderFooter.OpenPackage;
                        if (detectedHeaderFooter.FormatActivity != ViewTable.activeUserData)
                        {
                            activeUserData.OpenIcon[h].RemoveFunction = detectedHeaderFooter.FormatActivity == ViewTable.generatorHandle ? AssemblyTree.filterList : AssemblyTree.uriMap;
                        }
                        activeUserData.ToggleAspect = 1;
                        i = FindDisk(activeUserData, detectedHeaderFooter.OpenPackage);
                        if (i != -1 && headerLevel == 0 && headerWithOddPageCount == 0)
                        {
                            headerWithEvenPageCount++;
                            detectedHeaderFooter = detectHeaderFooter.OpenPackage(i, ViewTable.activeUserData, true);
                            detectHeaderFooter.FormatActivity(activeUserData, detectedHeaderFooter);
                        }
                        else
                        {
                            headerLevel++;
                        }
                        break;

                    case AssemblyTree.currentWrapper:
                        int e, firstStrong;
                        // The number parity for currentWrapper is chosen by looking inside its
                        // range: up to the matching close if there is one, otherwise to the end of
                        // the entries.
                        if (UpdateTreeNode(h, activeUserData.OpenIcon, out e))
                        {
                            firstStrong = NavigateDomain(activeUserData.OpenIcon, h + 1, e);
                        }
                        else
                        {
                            firstStrong = NavigateDomain(activeUserData.OpenIcon, h + 1, activeUserData.OpenIcon.Length);
                        }

                        detectedHeaderFooter = detectHeaderFooter.ClearBitmap();
                        activeUserData.OpenIcon[h].OpenXmlFile = detectedHeaderFooter.OpenPackage;
                        if (detectedHeaderFooter.FormatActivity != ViewTable.activeUserData)
                        {
                            activeUserData.OpenIcon[h].RemoveFunction = detectedHeaderFooter.FormatActivity == ViewTable.generatorHandle ? AssemblyTree.filterList : AssemblyTree.uriMap;
                        }
                        activeUserData.ToggleAspect = 1;
                        // NavigateDomain returns 1 when the first deciding entry is uriMap or
                        // pathID, giving the next odd number; otherwise the next even number.
                        if (firstStrong == 1)
                        {
                            i = CopyCommand(activeUserData, detectedHeaderFooter.OpenPackage);
                        }
                        else
                        {
                            i = FindDisk(activeUserData, detectedHeaderFooter.OpenPackage);
                        }

                        if (i != -1 && headerLevel == 0 && headerWithOddPageCount == 0)
                        {
                            headerWithEvenPageCount++;
                            detectedHeaderFooter = detectHeaderFooter.OpenPackage(i, ViewTable.activeUserData, true);
                            detectHeaderFooter.FormatActivity(activeUserData, detectedHeaderFooter);
                        }
                        else
                        {
                            headerLevel++;
                        }
                        break;

                    case AssemblyTree.activeMessage:
                        // A close for an opening that was not added only decrements the counter;
                        // otherwise, if any opening of these kinds was added, levels are removed
                        // back to and including the nearest one whose SearchTemplate flag is set,
                        // which also cancels any pending counted openings.
                        if (headerLevel > 0) { headerLevel--; }
                        else if (headerWithEvenPageCount != 0)
                        {
                            headerWithOddPageCount = 0;
                            bool next = true;
                            while (next)
                            {
                                detectedHeaderFooter = detectHeaderFooter.ClearBitmap();
                                if (!detectedHeaderFooter.SearchTemplate)
                                {
                                    detectedHeaderFooter = detectHeaderFooter.SearchTemplate();
                                }
                                else
                                {
                                    next = false;
                                }
                            }
                            // This pops the flagged entry at which the loop stopped.
                            detectedHeaderFooter = detectHeaderFooter.SearchTemplate();
                            headerWithEvenPageCount--;
                        }

                        // The close then takes the number and override of the level that is now
                        // current, as its opening did.
                        detectedHeaderFooter = detectHeaderFooter.ClearBitmap();
                        activeUserData.OpenIcon[h].OpenXmlFile = detectedHeaderFooter.OpenPackage;
                        if (detectedHeaderFooter.FormatActivity != ViewTable.activeUserData)
                        {
                            activeUserData.OpenIcon[h].RemoveFunction = detectedHeaderFooter.FormatActivity == ViewTable.generatorHandle ? AssemblyTree.filterList : AssemblyTree.uriMap;
                        }
                        activeUserData.ToggleAspect = 1;
                        break;

                    case AssemblyTree.dataInitialized:
                        // A dataInitialized inside an uncounted region is ignored; one matching a
                        // counted opening just uncounts it.
                        if (headerLevel > 0)
                        { break; }
                        if (headerWithOddPageCount > 0)
                        {
                            headerWithOddPageCount--;
                            break;
                        }
                        detectedHeaderFooter = detectHeaderFooter.ClearBitmap();
                        if (!detectedHeaderFooter.SearchTemplate)
                        {
                            // The level is removed only when it is not flagged and at least two
                            // remain, so the base number is never removed.
                            if (detectHeaderFooter.EditComponent >= 2)
                            {
                                detectedHeaderFooter = detectHeaderFooter.SearchTemplate();
                            }
                        }
                        break;

                    case AssemblyTree.rootLog:
                        // Only rootLog entries carrying 0x200C or 0x200D, and not at index 0, copy
                        // the previous entry's number; other rootLog entries keep theirs.
                        if (h > 0)
                        {
                            if (activeUserData.OpenIcon[h].ListOutline != 0x200C)
                            {
                                if (activeUserData.OpenIcon[h].ListOutline != 0x200D)
                                {
                                    break;
                                }
                            }
                            activeUserData.OpenIcon[h].OpenXmlFile = activeUserData.OpenIcon[h - 1].OpenXmlFile;
                        }
                        break;

                    case AssemblyTree.handlerInstance:
                        activeUserData.OpenIcon[h].OpenXmlFile = activeUserData.OpenXmlFile;
                        activeUserData.ToggleAspect = 1;
                        break;

                    default:
                        // Ordinary entries take the number at the top, with the override replacing
                        // their type as in ListOutline.
                        detectedHeaderFooter = detectHeaderFooter.ClearBitmap();
                        activeUserData.OpenIcon[h].OpenXmlFile = detectedHeaderFooter.OpenPackage;
                        if (detectedHeaderFooter.FormatActivity == ViewTable.filterList)
                        {
                            activeUserData.OpenIcon[h].RemoveFunction = AssemblyTree.uriMap;
                            activeUserData.OpenIcon[h].IncreaseCommand = false;
                        }
                        else if (detectedHeaderFooter.FormatActivity == ViewTable.generatorHandle)
                        {
                            activeUserData.OpenIcon[h].RemoveFunction = AssemblyTree.filterList;
                            activeUserData.OpenIcon[h].IncreaseCommand = false;
                        }
                        activeUserData.ToggleAspect = 1;
                        break;
                }
            }
            activeUserData.IncreaseCommand = MenuDictionary.optionsToken;
            return 1;
        }
        /// <summary>
        /// Marks entries that the later steps must skip by setting their OpenXmlFile to -1: every
        /// dataInitialized, lastFont, versionInstance, lockInstance and lineLength entry, and every
        /// rootLog entry except those carrying 0x200C or 0x200D. Any entry numbered -1, whether
        /// marked now or earlier, also has OpenIcon and FreeStore set to -1. Always returns 1.
        /// </summary>
        private static int ExtractTemplate(ViewHelper activeUserData)
        {
            activeUserData.ToggleAspect = 0;
            AssemblyTree type;
            for (int i = 0; i < activeUserData.OpenIcon.Length; i++)
            {
                type = activeUserData.OpenIcon[i].RemoveFunction;
                if (type == AssemblyTree.rootLog)
                {
                    if (activeUserData.OpenIcon[i].ListOutline != 0x200C)
                    {
                        if (activeUserData.OpenIcon[i].ListOutline != 0x200D)
                        {
                            activeUserData.OpenIcon[i].OpenXmlFile = -1;
                            activeUserData.ToggleAspect = 1;
                        }
                    }
                }
                else if (type == AssemblyTree.dataInitialized || type == AssemblyTree.lastFont || type == AssemblyTree.versionInstance || type == AssemblyTree.lockInstance || type == AssemblyTree.lineLength)
                {
                    activeUserData.OpenIcon[i].OpenXmlFile = -1;
                    activeUserData.ToggleAspect = 1;
                }
                if (activeUserData.OpenIcon[i].OpenXmlFile == -1)
                {
                    activeUserData.OpenIcon[i].OpenIcon = -1;
                    activeUserData.OpenIcon[i].FreeStore = -1;
                }
            }
            activeUserData.IncreaseCommand = MenuDictionary.uriMap;
            return 1;
        }
        /// <summary>
        /// Tries the values 1 to 63 in order with generatorHandle.FormatActivity, taking the first
        /// whose result ClearPlugin equals optionsToken or forms the pair 9002 and 12297 in either
        /// order. For that value it passes a TextFileScope built from the result and uriMap to
        /// filterList.EditComponent, then calls generatorHandle.OpenPackage with the value and
        /// returns 1. Returns 0 when FormatActivity returns 0 or no value matches.
        /// </summary>
        private static int IncreaseCommand(ActivityStream generatorHandle, AspectSettings filterList, int optionsToken, int uriMap)
        {
            int activeXmlFile;
            TextFileScope shape;

            PartitionLoader data = null;
            for (activeXmlFile = 1; activeXmlFile <= 63; activeXmlFile++)
            {
                // A result of 0 from FormatActivity ends the search at once, before later values
                // are tried.
                if (generatorHandle.FormatActivity(ref data, activeXmlFile) == 0)
                {
                    return 0;
                }
                else if (data.ClearPlugin != optionsToken)
                {
                    if (data.ClearPlugin != 9002 || optionsToken != 12297)
                    {
                        if (data.ClearPlugin != 12297 || optionsToken != 9002)
                        {
                            continue;
                        }
                    }
                }

                shape = new TextFileScope(data.OpenPackage, uriMap);
                filterList.EditComponent(shape);
                generatorHandle.OpenPackage(activeXmlFile);

                return 1;
            }
            return 0;
        }
        /// <summary>
        /// Table handler that feeds the optionsToken entries of one sequence to an ActivityStream
        /// and an AspectSettings, then has the AspectSettings process the StreamCollection. Returns
        /// 0 when pageStream.ClearPlugin returns 0 or when drawingManager.OpenPackage is true after
        /// the walk; returns 1 otherwise.
        /// </summary>
        private static int ToggleAspect(StreamCollection activeUserData)
        {
            ActivityStream pageStream = new ActivityStream();
            AspectSettings drawingManager = new AspectSettings();
            ProcessLayout[] afterColumn = activeUserData.SearchTemplate;
            int walker = 0;
            int activeCharSelectionEnd = activeUserData.ClearBitmap - 1;
            bool clearNext = false;

            // j advances with i and starts at 0, so it is the entry's position within the
            // sequence.
            for (int i = walker, j = 0; i <= activeCharSelectionEnd; i++, j++)
            {
                // Entries whose DisconnectDomain is ActivityEventArgs.filterList are never passed
                // on; of the others only optionsToken entries are.
                if ((afterColumn[i].DisconnectDomain != ActivityEventArgs.filterList && afterColumn[i].RemoveFunction == AssemblyTree.optionsToken) || clearNext)
                {
                    if (afterColumn[i].DisconnectDomain == ActivityEventArgs.activeUserData)
                    {
                        if (pageStream.ClearPlugin(afterColumn[i].ReduceAssistant, j) == 0)
                            return 0;
                    }
                    else
                    { IncreaseCommand(pageStream, drawingManager, afterColumn[i].ListOutline, j); }
                }
            }
            if (drawingManager.OpenPackage)
            { return 0; }

            // These three calls run only when drawingManager.OpenPackage is false.
            drawingManager.FormatActivity();
            drawingManager.SearchTemplate(activeUserData);
            drawingManager.ClearPlugin();

            return 1;
        }
        /// <summary>
        /// Table handler that gives each entry of a type accepted by HideSymbol the type found on
        /// both sides of it: filterList when both InsertDrive and SelectProject find filterList,
        /// otherwise uriMap when both JoinBookmark and EditFile find uriMap or IncreaseCommand. At
        /// a sequence edge the types before and after it (EnablePath, UpdateTreeNode) decide.
        /// Returns 1 if any entry changed.
        /// </summary>
        private static int ReduceAssistant(StreamCollection activeUserData)
        {
            int modified = 0;
            ProcessLayout[] temp = activeUserData.SearchTemplate;
            int activeCharSelectionStart = 0;
            int activeCharSelectionEnd = activeUserData.ClearBitmap - 1;

            for (int i = activeCharSelectionStart; i <= activeCharSelectionEnd; i++)
            {
                // Entries are changed from left to right, so a changed entry already counts as
                // filterList or uriMap for the next ones. For filterList, optionsToken, filterList
                // the middle entry becomes filterList.
                if (HideSymbol(temp[i].RemoveFunction))
                {
                    if (InsertDrive(temp, activeCharSelectionStart, i, activeUserData.EnablePath))
                    {
                        if (SelectProject(temp, activeCharSelectionEnd, i, activeUserData.UpdateTreeNode))
                        {
                            temp[i].RemoveFunction = AssemblyTree.filterList;
                            modified = 1;
                            continue;
                        }
                    }
                    if (JoinBookmark(temp, activeCharSelectionStart, i, activeUserData.EnablePath))
                    {
                        if (EditFile(temp, activeCharSelectionEnd, i, activeUserData.UpdateTreeNode))
                        {
                            temp[i].RemoveFunction = AssemblyTree.uriMap;
                            modified = 1;
                        }
                    }
                }
            }
            return modified;
        }
        /// <summary>
        /// Table handler that gives every entry of a type accepted by HideSymbol a type from its
        /// own number: filterList for even numbers, uriMap otherwise. In C# -1 % 2 is -1, so an
        /// entry numbered -1 takes the uriMap branch. Returns 1 if any entry was of such a type.
        /// </summary>
        private static int DisconnectDomain(StreamCollection activeUserData)
        {
            int modified = 0;
            ProcessLayout[] temp = activeUserData.SearchTemplate;
            for (int i = 0, activeCharSelectionEnd = activeUserData.ClearBitmap - 1, activeCharSelectionStart = 0; i <= activeCharSelectionEnd; i++)
            {
                if (HideSymbol(temp[i].RemoveFunction))
                {
                    if (temp[i].OpenXmlFile % 2 == 0)
                        temp[i].RemoveFunction = AssemblyTree.filterList;
                    else
                        temp[i].RemoveFunction = AssemblyTree.uriMap;

                    modified = 1;
                }
            }
            return modified;
        }
        /// <summary>
        /// Table handler that changes nothing and returns 1, so SearchTemplate sets ToggleAspect to
        /// 1 whenever there is at least one sequence.
        /// </summary>
        private static int OpenXmlFile(StreamCollection temp)
        {
            return 1;
        }
        /// <summary>
        /// Adjusts each entry's number by type and parity: odd numbers rise by 1 for filterList
        /// entries or ones with IncreaseCommand set; even numbers rise by 1 for uriMap entries or
        /// by 2 for ones with IncreaseCommand set. Number 0 on a uriMap entry becomes 1, 0 with
        /// IncreaseCommand becomes 2, and 1 on a filterList entry becomes 2. Entries numbered -1
        /// are left alone. Always returns 1.
        /// </summary>
        private static int ReduceEditor(ViewHelper activeUserData)
        {
            activeUserData.ToggleAspect = 0;
            for (int i = 0; i < activeUserData.OpenIcon.Length; i++)
            {
                if (activeUserData.OpenIcon[i].OpenXmlFile != -1)
                {
                    if ((activeUserData.OpenIcon[i].OpenXmlFile % 2) == 1)
                    {
                        if (activeUserData.OpenIcon[i].RemoveFunction == AssemblyTree.filterList || activeUserData.OpenIcon[i].IncreaseCommand)
                        {
                            activeUserData.OpenIcon[i].OpenXmlFile++;
                            activeUserData.ToggleAspect = 1;
                        }
                    }
                    else
                    {
                        if (activeUserData.OpenIcon[i].RemoveFunction == AssemblyTree.uriMap)
                        {
                            activeUserData.OpenIcon[i].OpenXmlFile++;
                            activeUserData.ToggleAspect = 1;
                        }
                        else if (activeUserData.OpenIcon[i].IncreaseCommand)
                        {
                            activeUserData.OpenIcon[i].OpenXmlFile += 2;
                            activeUserData.ToggleAspect = 1;
                        }
                    }
                }
            }
            activeUserData.IncreaseCommand = MenuDictionary.lastFont;
            return 1;
        }
        /// <summary>
        /// Builds each sequence's entry array from its pieces. The size is the sum of the pieces'
        /// DisconnectDomain counts, stored in RemoveFunction; the entries ExtractTemplate through
        /// ToggleAspect of each piece are then copied in chain order. The copy assumes each
        /// DisconnectDomain equals its piece's ToggleAspect minus ExtractTemplate plus 1. Returns 1
        /// for an empty chain.
        /// </summary>
        private static int OpenIcon(PageDesigner activeUserData)
        {
            if (activeUserData == null)
            { return 1; }
            int tmpXmlFilesCount;

            for (PageDesigner temp = activeUserData; temp != null; temp = temp.UpdateTreeNode)
            {
                tmpXmlFilesCount = 0;

                for (ResourceList xmlFiles = temp.LoadPath; xmlFiles != null; xmlFiles = xmlFiles.ClearPlugin)
                {
                    tmpXmlFilesCount += xmlFiles.OpenPackage.DisconnectDomain;
                }
                temp.RemoveFunction = tmpXmlFilesCount;
                // A sequence with no entries ends the walk with 0, leaving the sequences after it
                // without an array.
                if (tmpXmlFilesCount == 0)
                {
                    return 0;
                }
                ProcessLayout[] pages_Temp = new ProcessLayout[tmpXmlFilesCount];
                ResourceList pagesList = temp.LoadPath;

                for (int i = 0; pagesList != null; pagesList = pagesList.ClearPlugin)
                {
                    StreamScope pgListArr = pagesList.OpenPackage;
                    for (int j = pgListArr.ExtractTemplate; j <= pgListArr.ToggleAspect; j++)
                    {
                        pages_Temp[i] = pgListArr.RemoveFunction[j];
                        i++;
                    }
                }
                temp.DisconnectDomain = pages_Temp;
            }
            return 1;
        }
        /// <summary>
        /// Cuts the entries into StreamScope pieces, one per call to AttachMenuItem, numbering them
        /// from 1 and chaining them from ViewHelper.FreeStore. ExitAddin then gives each piece its
        /// own copy of its entries and ReplaceStream sets the types at its borders. Returns 0 if a
        /// piece cannot be created, else whatever ExitAddin returns when that is not 1, else 1.
        /// </summary>
        private static int FreeStore(ViewHelper activeUserData)
        {
            activeUserData.ToggleAspect = 0;

            int ret, pairCounter;
            StreamScope curPage;

            // The running piece number, passed to HideStub and raised only when more entries
            // remain.
            int walker = 1;

            bool noPageFound = false;
            int tempHftPairID, toLocation;

            int fromLocation = 0;
            int lastprocessed = 0;
            while (!noPageFound)
            {
                // fromLocation moves to the first unprocessed entry after each piece; the loop
                // ends when AttachMenuItem reaches the last entry.
                noPageFound = AttachMenuItem(activeUserData.OpenIcon, fromLocation, activeUserData.OpenIcon.Length - 1, out lastprocessed, out tempHftPairID, out toLocation);
                if (tempHftPairID != -1)
                {
                    if (noPageFound)
                    {
                        // The final piece reaches the last entry; an earlier one ends just before
                        // lastprocessed, where the next piece starts.
                        curPage = HideStub(walker, activeUserData.OpenIcon, fromLocation, activeUserData.OpenIcon.Length - 1, tempHftPairID, toLocation);
                    }
                    else
                    {
                        curPage = HideStub(walker, activeUserData.OpenIcon, fromLocation, lastprocessed - 1, tempHftPairID, toLocation);
                    }

                    if (curPage == null)
                    {
                        return 0;
                    }
                    // Pieces are appended in order, so the chain keeps the entries' order.
                    PrintRegistry(activeUserData, curPage);
                }
                if (!noPageFound)
                {
                    fromLocation = lastprocessed;
                    walker++;
                }
            }
            // ExitAddin and ReplaceStream both walk the finished chain, so they run only after
            // every piece exists.
            ret = ExitAddin(activeUserData.FreeStore);
            if (ret != 1)
            { return ret; }
            ReplaceStream(activeUserData);
            activeUserData.ToggleAspect = 1;
            activeUserData.IncreaseCommand = MenuDictionary.rootVersion;
            return 1;
        }
        /// <summary>
        /// Groups pieces into PageDesigner sequences. Each unassigned piece starts a new sequence;
        /// if the piece's ReduceAssistant entry has ToggleAspect set, later unassigned pieces with
        /// the same number whose first unskipped entry is activeMessage are appended to it, and
        /// this continues while each appended piece also ends that way. OpenIcon then builds the
        /// sequences' arrays and ReplaceServer their border types. Returns 0 when OpenIcon finds an
        /// empty sequence, else 1.
        /// </summary>
        private static int EditXmlFile(ViewHelper activeUserData)
        {
            activeUserData.ToggleAspect = 0;
            PageDesigner temp;
            StreamScope curPage;
            int hftXmlFile;
            int pageCount = 0;
            for (StreamScope pages = activeUserData.FreeStore; pages != null; pages = pages.ListOutline)
            {
                // A nonzero ReduceEditor means the piece already belongs to a sequence, so it is
                // never started again or appended twice.
                if (pages.ReduceEditor == 0)
                {
                    pageCount++;
                    temp = new PageDesigner(pageCount, pages);
                    if (temp == null)
                    {
                        return 0;
                    }
                    PublishAssistant(activeUserData, temp);
                    // The piece records its sequence number, which is also the marker that
                    // prevents reuse.
                    pages.ReduceEditor = pageCount;

                    if (pages.ReduceAssistant.ToggleAspect)
                    {
                        curPage = pages;
                        hftXmlFile = pages.OpenIcon;

                        while ((curPage.ListOutline) != null)
                        {
                            curPage = curPage.ListOutline;
                            // Only pieces with the same number (OpenIcon) continue a sequence;
                            // pieces in between are passed over.
                            if (curPage.ReduceEditor == 0 && curPage.OpenIcon == hftXmlFile)
                            {
                                if (UncheckFile(curPage) == AssemblyTree.activeMessage)
                                {
                                    ResourceList scope = new ResourceList();
                                    if (scope == null)
                                    {
                                        return 0;
                                    }
                                    curPage.ReduceEditor = pageCount;
                                    scope.OpenPackage = curPage;
                                    SplitAssembly(temp, scope);
                                    // A continuing piece that does not itself end with a
                                    // ToggleAspect entry closes the sequence.
                                    if (!curPage.ReduceAssistant.ToggleAspect)
                                    { break; }
                                }
                            }
                        }
                    }
                }
            }
            int n = 0;

            // ReplaceServer runs even when OpenIcon fails; its result decides only the return
            // value.
            n = OpenIcon(activeUserData.HideSymbol);

            ReplaceServer(activeUserData);
            activeUserData.ToggleAspect = 1;
            activeUserData.IncreaseCommand = MenuDictionary.syncObjectCount;
            return 1;
        }
        /// <summary>
        /// Selects the types that the neighbour-search helpers pass over and that ReduceAssistant
        /// and DisconnectDomain retype: optionsToken, handlerSet, nextQuery, handlerInstance, and
        /// the four kinds in CloneDisk.
        /// </summary>
        private static bool HideSymbol(AssemblyTree activeUserData)
        {
            if (activeUserData == AssemblyTree.optionsToken || activeUserData == AssemblyTree.handlerSet || activeUserData == AssemblyTree.nextQuery || activeUserData == AssemblyTree.handlerInstance)
            {
                return true;
            }
            if (CloneDisk(activeUserData))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// True when the nearest entry before i whose number is not -1 has type temp; -1 entries
        /// are passed over unless they themselves have type temp. False at the start of the range,
        /// with no fallback type.
        /// </summary>
        private static bool ExitEditor(ProcessLayout[] pages, int activeCharSelectionStart, int i, AssemblyTree temp)
        {
            if (i == activeCharSelectionStart)
            { return false; }
            for (int j = i - 1; j >= activeCharSelectionStart; j--)
            {
                if (pages[j].RemoveFunction == temp)
                {
                    return true;
                }
                else if (pages[j].OpenXmlFile == -1) { continue; }
                return false;
            }
            return false;
        }
        /// <summary>
        /// The forward counterpart of ExitEditor: looks after j up to activeCharSelectionEnd,
        /// passing over -1 entries, and is false when j is already the last entry.
        /// </summary>
        private static bool SortDomain(ProcessLayout[] i, int activeCharSelectionEnd, int j, AssemblyTree temp)
        {
            if (j == activeCharSelectionEnd)
            { return false; }
            for (int k = j + 1; k <= activeCharSelectionEnd; k++)
            {
                if (i[k].RemoveFunction == temp)
                {
                    return true;
                }
                else if (i[k].OpenXmlFile == -1) { continue; }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Table handler that gives every nextFont entry the type of the nearest earlier numbered
        /// entry, or EnablePath when there is none; with lastVariable or rootVersion it also sets
        /// IncreaseCommand. A run of nextFont entries all take the same type: for rootVersion,
        /// nextFont, nextFont both become rootVersion with the flag set. Returns 1 if any entry
        /// changed.
        /// </summary>
        private static int ConnectAddin(StreamCollection data)
        {
            AssemblyTree type;
            int ret = 0;

            type = data.EnablePath;
            ProcessLayout[] temp = data.SearchTemplate;

            for (int i = 0, hfCount = data.ClearBitmap; i < hfCount; i++)
            {
                // The type test comes before the -1 test, so a nextFont entry numbered -1 is
                // changed too.
                if (temp[i].RemoveFunction == AssemblyTree.nextFont)
                {
                    temp[i].RemoveFunction = type;
                    if (type == AssemblyTree.lastVariable || type == AssemblyTree.rootVersion)
                    {
                        temp[i].IncreaseCommand = true;
                    }
                    ret = 1;
                }
                else if (temp[i].OpenXmlFile != -1)
                {
                    type = (AssemblyTree)temp[i].RemoveFunction;
                }
            }
            return ret;
        }
        /// <summary>
        /// Table handler that turns each rootVersion entry into lastVariable when the nearest
        /// earlier filterList, uriMap or pathID entry is pathID, or when there is none and
        /// EnablePath is pathID. Walking backwards is harmless because the lastVariable result is
        /// not one of the types searched for. Returns 1 if any entry changed.
        /// </summary>
        private static int LoadConnection(StreamCollection temp)
        {
            AssemblyTree type;
            int ret = 0;
            ProcessLayout[] logochoda = temp.SearchTemplate;

            for (int i = temp.ClearBitmap - 1; i >= 0; i--)
            {
                if (logochoda[i].RemoveFunction == AssemblyTree.rootVersion)
                {
                    type = temp.EnablePath;

                    if (i > 0)
                    {
                        for (int j = i - 1; j >= 0; j--)
                        {
                            if (logochoda[j].RemoveFunction == AssemblyTree.filterList || logochoda[j].RemoveFunction == AssemblyTree.uriMap || logochoda[j].RemoveFunction == AssemblyTree.pathID)
                            {
                                type = (AssemblyTree)logochoda[j].RemoveFunction;
                                break;
                            }
                        }
                    }
                    if (type == AssemblyTree.pathID)
                    {
                        logochoda[i].RemoveFunction = AssemblyTree.lastVariable;
                        ret = 1;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Table handler that turns pathID entries into uriMap and gives rootLog entries carrying
        /// 0x200C or 0x200D, other than the first, the type of the entry before. Entries are
        /// handled left to right, so that earlier entry may already have been changed in this pass.
        /// Returns 1 if any entry changed.
        /// </summary>
        private static int DisableStream(StreamCollection temp)
        {
            int ret = 0;
            ProcessLayout[] logochoda = temp.SearchTemplate;

            for (int i = 0, foocountar = temp.ClearBitmap - 1; i <= foocountar; i++)
            {
                if (logochoda[i].RemoveFunction == AssemblyTree.pathID)
                {
                    logochoda[i].RemoveFunction = AssemblyTree.uriMap;
                    ret = 1;
                }
                else if (logochoda[i].RemoveFunction == AssemblyTree.rootLog && i > 0)
                {
                    if (logochoda[i].ListOutline == 0x200C || logochoda[i].ListOutline == 0x200D)
                    {
                        logochoda[i].RemoveFunction = logochoda[i - 1].RemoveFunction;
                        ret = 1;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Table handler that turns a syncObjectCount entry lying between two rootVersion entries,
        /// or a syncObjectSet entry between two rootVersion or two lastVariable entries, into that
        /// type with IncreaseCommand set; neighbours are found with ExitEditor and SortDomain.
        /// Returns 1 if any entry changed.
        /// </summary>
        private static int FormatAssembly(StreamCollection temp)
        {
            int tempModified = 0;
            ProcessLayout[] logochoda = temp.SearchTemplate;
            for (int i = 0, activeCharSelectionStart = 0, activeCharSelectionEnd = temp.ClearBitmap - 1; i <= activeCharSelectionEnd; i++)
            {
                if (logochoda[i].RemoveFunction == AssemblyTree.syncObjectCount)
                {
                    // Working left to right, a changed entry becomes rootVersion and can serve as
                    // the left neighbour of the next one: rootVersion, syncObjectCount,
                    // syncObjectCount, rootVersion all become rootVersion.
                    if (ExitEditor(logochoda, activeCharSelectionStart, i, AssemblyTree.rootVersion))
                    {
                        if (SortDomain(logochoda, activeCharSelectionEnd, i, AssemblyTree.rootVersion))
                        {
                            logochoda[i].RemoveFunction = AssemblyTree.rootVersion;
                            logochoda[i].IncreaseCommand = true;
                            tempModified = 1;
                        }
                    }
                }
                else if (logochoda[i].RemoveFunction == AssemblyTree.syncObjectSet)
                {
                    if (ExitEditor(logochoda, activeCharSelectionStart, i, AssemblyTree.rootVersion))
                    {
                        if (SortDomain(logochoda, activeCharSelectionEnd, i, AssemblyTree.rootVersion))
                        {
                            logochoda[i].RemoveFunction = AssemblyTree.rootVersion;
                            logochoda[i].IncreaseCommand = true;
                            tempModified = 1;
                            // rootVersion on both sides is tried first; lastVariable is tried only
                            // when that fails.
                            continue;
                        }
                    }
                    if (ExitEditor(logochoda, activeCharSelectionStart, i, AssemblyTree.lastVariable))
                    {
                        if (SortDomain(logochoda, activeCharSelectionEnd, i, AssemblyTree.lastVariable))
                        {
                            logochoda[i].RemoveFunction = AssemblyTree.lastVariable;
                            logochoda[i].IncreaseCommand = true;
                            tempModified = 1;
                        }
                    }
                }
            }
            return tempModified;
        }
        /// <summary>
        /// Table handler that turns the lineCollection entries next to each rootVersion entry into
        /// rootVersion with IncreaseCommand set, on both sides. Each side stops at the first
        /// numbered entry of another type; -1 entries are passed over, and changed if they are
        /// lineCollection. Returns 1 if any entry changed.
        /// </summary>
        private static int ClearAssistant(StreamCollection temp)
        {
            int tempModified = 0;
            ProcessLayout[] logochoda = temp.SearchTemplate;
            int activeCharSelectionStart = 0;
            int activeCharSelectionEnd = temp.ClearBitmap - 1;
            for (int i = 0; i <= activeCharSelectionEnd; i++)
            {
                if (logochoda[i].RemoveFunction == AssemblyTree.rootVersion)
                {
                    if (i > 0)
                    {
                        for (int j = i - 1; j >= activeCharSelectionStart; j--)
                        {
                            if (logochoda[j].RemoveFunction == AssemblyTree.lineCollection)
                            {
                                logochoda[j].RemoveFunction = AssemblyTree.rootVersion;
                                logochoda[j].IncreaseCommand = true;
                                tempModified = 1;
                            }
                            else if (logochoda[j].OpenXmlFile != -1)
                            {
                                break;
                            }
                        }
                    }
                    if (i < activeCharSelectionEnd)
                    {
                        int j;
                        for (j = i + 1; j <= activeCharSelectionEnd; j++)
                        {
                            if (logochoda[j].RemoveFunction == AssemblyTree.lineCollection)
                            {
                                logochoda[j].RemoveFunction = AssemblyTree.rootVersion;
                                logochoda[j].IncreaseCommand = true;
                                tempModified = 1;
                            }
                            else if (logochoda[j].OpenXmlFile != -1)
                            {
                                break;
                            }
                        }
                        // The outer loop resumes at the entry that stopped the forward scan, so
                        // the entries just changed are not handled again.
                        i = j - 1;
                    }
                }
            }
            return tempModified;
        }
        /// <summary>
        /// Table handler that turns every remaining syncObjectCount, syncObjectSet and
        /// lineCollection entry into optionsToken; it runs after FormatAssembly and ClearAssistant
        /// have used those types. Returns 1 if any entry changed.
        /// </summary>
        private static int ReplaceTextFile(StreamCollection temp)
        {
            int tempModified = 0;
            ProcessLayout[] tempStyles = temp.SearchTemplate;

            for (int i = 0, activeCharSelectionEnd = temp.ClearBitmap - 1, activeCharSelectionStart = 0; i <= activeCharSelectionEnd; i++)
            {
                if (tempStyles[i].RemoveFunction == AssemblyTree.syncObjectCount)
                {
                    tempStyles[i].RemoveFunction = AssemblyTree.optionsToken;
                    tempModified = 1;
                }
                else if (tempStyles[i].RemoveFunction == AssemblyTree.syncObjectSet)
                {
                    tempStyles[i].RemoveFunction = AssemblyTree.optionsToken;
                    tempModified = 1;
                }
                else if (tempStyles[i].RemoveFunction == AssemblyTree.lineCollection)
                {
                    tempStyles[i].RemoveFunction = AssemblyTree.optionsToken;
                    tempModified = 1;
                }
            }
            return tempModified;
        }
        /// <summary>
        /// Table handler that turns each rootVersion entry into filterList, clearing its
        /// IncreaseCommand, when the nearest earlier filterList or uriMap entry is filterList; if
        /// there is none, or the entry is first, EnablePath decides. Unlike the helpers above, this
        /// search does not pass over -1 entries differently. Returns 1 if any entry changed.
        /// </summary>
        private static int BatchBuildEditor(StreamCollection temp)
        {
            AssemblyTree type;
            int ret = 0;

            ProcessLayout[] pages = temp.SearchTemplate;
            int activeCharSelectionStart = 0;
            int activeCharSelectionEnd = temp.ClearBitmap - 1;

            for (int i = activeCharSelectionEnd; i >= activeCharSelectionStart; i--)
            {
                if (pages[i].RemoveFunction == AssemblyTree.rootVersion)
                {
                    type = AssemblyTree.activeUserData;
                    if (i == activeCharSelectionStart)
                    {
                        type = temp.EnablePath;
                    }
                    else
                    {
                        for (int j = i - 1; j >= activeCharSelectionStart; j--)
                        {
                            type = (AssemblyTree)pages[j].RemoveFunction;
                            if (type == AssemblyTree.filterList || type == AssemblyTree.uriMap)
                            {
                                break;
                            }
                            // Reached only when the first entry is neither filterList nor uriMap,
                            // because those break out first.
                            if (j == activeCharSelectionStart)
                            {
                                type = temp.EnablePath;
                                break;
                            }
                        }
                    }
                    if (type == AssemblyTree.filterList)
                    {
                        pages[i].RemoveFunction = AssemblyTree.filterList;
                        pages[i].IncreaseCommand = false;
                        ret = 1;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// True when the nearest earlier entry that is neither numbered -1 nor of a HideSymbol type
        /// is filterList; when every earlier entry is passed over, or i is the start, the type
        /// before the range (temp) decides.
        /// </summary>
        internal static bool InsertDrive(ProcessLayout[] resetProperties, int walker, int i, AssemblyTree temp)
        {
            if (i == walker)
            { return temp == AssemblyTree.filterList; }
            for (int j = i - 1; j >= walker; j--)
            {
                if (resetProperties[j].RemoveFunction == AssemblyTree.filterList) { return true; }
                else if (resetProperties[j].OpenXmlFile == -1)
                { continue; }
                else if (HideSymbol(resetProperties[j].RemoveFunction))
                { continue; }
                return false;
            }
            return temp == AssemblyTree.filterList;
        }
        /// <summary>
        /// The forward counterpart of InsertDrive, looking after i up to temp and falling back to
        /// j, the type after the range.
        /// </summary>
        private static bool SelectProject(ProcessLayout[] resetProperties, int temp, int i, AssemblyTree j)
        {
            if (i == temp)
            { return j == AssemblyTree.filterList; }
            for (int logochoda = i + 1; logochoda <= temp; logochoda++)
            {
                if (resetProperties[logochoda].RemoveFunction == AssemblyTree.filterList) { return true; }
                else if (resetProperties[logochoda].OpenXmlFile == -1)
                { continue; }
                else if (HideSymbol(resetProperties[logochoda].RemoveFunction))
                { continue; }
                return false;
            }
            return j == AssemblyTree.filterList;
        }
        /// <summary>
        /// Same as InsertDrive, but looks for uriMap.
        /// </summary>
        private static bool BatchBuildStub(ProcessLayout[] resetProperties, int walker, int i, AssemblyTree temp)
        {
            if (i == walker)
            { return temp == AssemblyTree.uriMap; }
            for (int j = i - 1; j >= walker; j--)
            {
                if (resetProperties[j].RemoveFunction == AssemblyTree.uriMap) { return true; }
                else if (resetProperties[j].OpenXmlFile == -1)
                { continue; }
                else if (HideSymbol(resetProperties[j].RemoveFunction))
                { continue; }
                return false;
            }
            return temp == AssemblyTree.uriMap;
        }
        /// <summary>
        /// Looks for uriMap in the entries after i up to walker, passing over -1 and HideSymbol
        /// entries, and falls back to temp being uriMap.
        /// </summary>
        private static bool CopyPath(ProcessLayout[] resetProperties, int walker, int i, AssemblyTree temp)
        {
            if (i == walker)
            { return temp == AssemblyTree.uriMap; }
            for (int j = i + 1; j <= walker; j++)
            {
                if (resetProperties[j].RemoveFunction == AssemblyTree.uriMap) { return true; }
                else if (resetProperties[j].OpenXmlFile == -1)
                { continue; }
                else if (HideSymbol(resetProperties[j].RemoveFunction))
                { continue; }
                return false;
            }
            return temp == AssemblyTree.uriMap;
        }
        /// <summary>
        /// Like BatchBuildStub, but an earlier entry with IncreaseCommand set also counts as a
        /// match, whatever its type.
        /// </summary>
        internal static bool JoinBookmark(ProcessLayout[] resetProperties, int walker, int i, AssemblyTree temp)
        {
            if (i == walker)
            { return temp == AssemblyTree.uriMap; }
            for (int j = i - 1; j >= walker; j--)
            {
                if (resetProperties[j].RemoveFunction == AssemblyTree.uriMap || resetProperties[j].IncreaseCommand) { return true; }
                else if (resetProperties[j].OpenXmlFile == -1)
                { continue; }
                else if (HideSymbol(resetProperties[j].RemoveFunction))
                { continue; }
                return false;
            }
            return temp == AssemblyTree.uriMap;
        }
        /// <summary>
        /// The forward counterpart of JoinBookmark, looking after i up to temp with j as the
        /// fallback type.
        /// </summary>
        private static bool EditFile(ProcessLayout[] resetProperties, int temp, int i, AssemblyTree j)
        {
            if (i == temp)
            { return j == AssemblyTree.uriMap; }
            for (int logochoda = i + 1; logochoda <= temp; logochoda++)
            {
                if (resetProperties[logochoda].RemoveFunction == AssemblyTree.uriMap || resetProperties[logochoda].IncreaseCommand) { return true; }
                else if (resetProperties[logochoda].OpenXmlFile == -1)
                { continue; }
                else if (HideSymbol(resetProperties[logochoda].RemoveFunction))
                { continue; }
                return false;
            }
            return j == AssemblyTree.uriMap;
        }
        /// <summary>
        /// Appends to the piece chain that starts at FreeStore and is linked through ListOutline;
        /// EditXmlFile is kept as the tail so each append is constant time.
        /// </summary>
        private static void PrintRegistry(ViewHelper activeUserData, StreamScope temp)
        {
            if (activeUserData.FreeStore == null)
            {
                activeUserData.FreeStore = temp;
            }
            else
            {
                activeUserData.EditXmlFile.ListOutline = temp;
            }
            activeUserData.EditXmlFile = temp;
        }
        /// <summary>
        /// Appends to the sequence chain that starts at HideSymbol and is linked through
        /// UpdateTreeNode, with ExitEditor kept as the tail.
        /// </summary>
        private static void PublishAssistant(ViewHelper activeUserData, PageDesigner temp)
        {
            if (activeUserData.HideSymbol == null)
            {
                activeUserData.HideSymbol = temp;
            }
            else
            {
                activeUserData.ExitEditor.UpdateTreeNode = temp;
            }
            activeUserData.ExitEditor = temp;
        }
        /// <summary>
        /// Appends to a sequence's piece list, which starts at LoadPath, is linked through
        /// ClearPlugin and has ListOutline as its tail.
        /// </summary>
        private static void SplitAssembly(PageDesigner activeUserData, ResourceList temp)
        {
            if (activeUserData.LoadPath == null)
            {
                activeUserData.LoadPath = temp;
            }
            else
            {
                activeUserData.ListOutline.ClearPlugin = temp;
            }
            activeUserData.ListOutline = temp;
        }
        /// <summary>
        /// Finds the end of one piece starting at fromLocation: it takes the first number that is
        /// not -1, then keeps going over entries with that number or -1, stopping before a
        /// different number or just after a ToggleAspect entry. Outputs the piece's number (-1 if
        /// it held only -1 entries), its length, and where the next piece starts. For numbers 0, 0,
        /// -1, 1 from 0 the piece is 0 to 2 with number 0 and length 3, and the next starts at 3.
        /// </summary>
        private static bool AttachMenuItem(ProcessLayout[] resetProperties, int fromLocation, int toLocation, out int lastProcessed, out int uriMap, out int offsetLocation)
        {
            int pairId = -1, tmpPairId;
            bool tmpToggleAspect;
            int j = fromLocation;
            pairId = -1;

            while (j <= toLocation)
            {
                tmpPairId = resetProperties[j].OpenXmlFile;
                tmpToggleAspect = false;
                // -1 entries never set the number or stop the piece, so a run of them joins the
                // piece before it.
                if (tmpPairId != -1)
                {
                    if (resetProperties[j].ToggleAspect)
                    {
                        tmpToggleAspect = true;
                    }
                    if (pairId == -1)
                    {
                        pairId = tmpPairId;
                    }
                    else if (tmpPairId != pairId)
                    {
                        // The loop breaks before j++, so the entry with the new number is left to
                        // start the next piece.
                        break;
                    }
                }
                j++;
                if (tmpToggleAspect)
                {
                    // The ToggleAspect entry has already been counted, so it ends its own piece.
                    break;
                }
            }

            uriMap = pairId;
            offsetLocation = j - fromLocation;

            // Returning true with lastProcessed -1 means the last entry was reached; the length is
            // still correct because j is one past the end.
            if (j > toLocation)
            {
                lastProcessed = -1;
                return true;
            }

            lastProcessed = j;
            return false;
        }
        /// <summary>
        /// Sets each piece's start type (FreeStore) from the larger of its number and the previous
        /// piece's, and its end type (EditXmlFile) from the larger of its number and the next
        /// piece's; odd gives uriMap and even filterList. The base number stands in before the
        /// first piece and after the last. With base 0 and pieces numbered 0, 1, 0 the results are
        /// filterList/uriMap, uriMap/uriMap and uriMap/filterList.
        /// </summary>
        private static void ReplaceStream(ViewHelper activeUserData)
        {
            StreamScope pages = activeUserData.FreeStore;
            if (pages == null)
            { return; }
            int previousID = activeUserData.OpenXmlFile, nextID, mergeResult;
            for (; pages != null; pages = pages.ListOutline)
            {
                if (pages.ListOutline == null)
                {
                    nextID = activeUserData.OpenXmlFile;
                }
                else
                {
                    nextID = pages.ListOutline.OpenIcon;
                }
                mergeResult = previousID > pages.OpenIcon ? previousID : pages.OpenIcon;
                pages.FreeStore = mergeResult % 2 == 1 ? AssemblyTree.uriMap : AssemblyTree.filterList;
                mergeResult = nextID > pages.OpenIcon ? nextID : pages.OpenIcon;
                pages.EditXmlFile = mergeResult % 2 == 1 ? AssemblyTree.uriMap : AssemblyTree.filterList;
                previousID = pages.OpenIcon;
            }
        }
        /// <summary>
        /// Gives each sequence the start type of its first piece and the end type of its last
        /// piece. When that last piece's ReduceAssistant entry has ToggleAspect set, the end type
        /// instead comes from the parity of the larger of the base number and the sequence's
        /// IncreaseCommand. These are the EnablePath and UpdateTreeNode values that SearchTemplate
        /// hands to the handlers.
        /// </summary>
        private static void ReplaceServer(ViewHelper activeUserData)
        {
            int tempPairId, tmpMergeResult;
            for (PageDesigner temp = activeUserData.HideSymbol; temp != null; temp = temp.UpdateTreeNode)
            {
                temp.ToggleAspect = temp.LoadPath.OpenPackage.FreeStore;
                temp.ReduceAssistant = temp.ListOutline.OpenPackage.EditXmlFile;
                if (temp.ListOutline.OpenPackage.ReduceAssistant.ToggleAspect)
                {
                    tempPairId = activeUserData.OpenXmlFile;
                    tmpMergeResult = tempPairId > temp.IncreaseCommand ? tempPairId : temp.IncreaseCommand;
                    temp.ReduceAssistant = tmpMergeResult % 2 == 1 ? AssemblyTree.uriMap : AssemblyTree.filterList;
                }
            }
        }
        /// <summary>
        /// Builds one piece from its number, the full entry array, its first and last index, its
        /// level and its length, in that order.
        /// </summary>
        private static StreamScope HideStub(int generatorHandle, ProcessLayout[] tmpArray, int walker, int i, int j, int logochoda)
        {
            return new StreamScope(generatorHandle, tmpArray, walker, i, j, logochoda);
        }
        /// <summary>
        /// The four opening and closing kinds that RemoveFunction handles with headerLevel and
        /// headerWithEvenPageCount; HideSymbol and OrderAssistant also accept them.
        /// </summary>
        private static bool CloneDisk(AssemblyTree activeUserData)
        {
            switch (activeUserData)
            {
                case AssemblyTree.previousTimer:
                case AssemblyTree.addressList:
                case AssemblyTree.currentWrapper:
                case AssemblyTree.activeMessage:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the type of the piece's first entry whose number is not -1, or
        /// AssemblyTree.activeUserData when all are -1; EditXmlFile uses it to find pieces that
        /// begin with a close.
        /// </summary>
        internal static AssemblyTree UncheckFile(StreamScope temp)
        {
            for (int i = temp.ExtractTemplate; i <= temp.ToggleAspect; i++)
            {
                if (temp.RemoveFunction[i].OpenXmlFile != -1)
                {
                    return temp.RemoveFunction[i].RemoveFunction;
                }
            }
            return AssemblyTree.activeUserData;
        }
        /// <summary>
        /// Returns the next odd number above temp, or -1 when it exceeds LoadConnection. With the
        /// 125 that OpenPackage sets: 4 gives 5, 5 gives 7, 124 gives 125, and 125 gives 127, so
        /// -1.
        /// </summary>
        private static int CopyCommand(ViewHelper activeUserData, int temp)
        {
            int i;
            if ((temp % 2) == 1)
            {
                i = temp + 2;
            }
            else
            {
                i = temp + 1;
            }
            if (i <= activeUserData.LoadConnection)
            {
                return i;
            }
            return -1;
        }
        /// <summary>
        /// Returns the next even number above temp, or -1 when it exceeds LoadConnection minus 1.
        /// With 125: 4 gives 6, 5 gives 6, 123 gives 124, and 124 gives 126, so -1.
        /// </summary>
        private static int FindDisk(ViewHelper activeUserData, int temp)
        {
            int i;
            if ((temp % 2) == 0)
            {
                i = temp + 2;
            }
            else
            {
                i = temp + 1;
            }
            if (i <= (activeUserData.LoadConnection - 1))
            {
                return i;
            }
            return -1;
        }
        /// <summary>
        /// Returns 1 when the first deciding entry in [i, j) is uriMap or pathID, and 0 when it is
        /// filterList, when there is none, or when a nested range has no close. Ranges opened by
        /// ToggleAspect entries are skipped whole via UpdateTreeNode.
        /// </summary>
        private static int NavigateDomain(ProcessLayout[] activeUserData, int i, int j)
        {
            AssemblyTree type;
            for (int logochoda = i; logochoda < j; logochoda++)
            {
                type = activeUserData[logochoda].RemoveFunction;
                if (type == AssemblyTree.filterList)
                { return 0; }
                else if (type == AssemblyTree.uriMap || type == AssemblyTree.pathID)
                { return 1; }
                else if (activeUserData[logochoda].ToggleAspect)
                {
                    int tempIndex;
                    if (UpdateTreeNode(logochoda, activeUserData, out tempIndex))
                    {
                        logochoda = tempIndex;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    continue;
                }
            }
            return 0;
        }
        /// <summary>
        /// Gives every piece in the chain its own array of DisconnectDomain entries, copying
        /// ExtractTemplate through ToggleAspect from the shared array so that index 0 is the
        /// piece's first entry. Returns 1.
        /// </summary>
        private static int ExitAddin(StreamScope tempScope)
        {
            for (; tempScope != null; tempScope = tempScope.ListOutline)
            {
                tempScope.HideSymbol = new ProcessLayout[tempScope.DisconnectDomain];
                for (int j = tempScope.ExtractTemplate; j <= tempScope.ToggleAspect; j++)
                {
                    tempScope.HideSymbol[j - tempScope.ExtractTemplate] = tempScope.RemoveFunction[j];
                }
            }
            return 1;
        }
        /// <summary>
        /// Gives the base number to each nextQuery or handlerInstance entry, judged by its
        /// ExtractTemplate type, and to the run of handlerSet or CloneDisk-kind entries just before
        /// it. When the last of the first ReduceEditor entries is reached, the trailing run of
        /// those kinds also gets the base number. Always returns 1.
        /// </summary>
        private static int OrderAssistant(ViewHelper activeUserData)
        {
            activeUserData.ToggleAspect = 0;
            ProcessLayout[] temp = activeUserData.OpenIcon;
            for (int i = 0, foocountar = activeUserData.ReduceEditor; i < foocountar; i++)
            {
                if (temp[i].ExtractTemplate == AssemblyTree.nextQuery || temp[i].ExtractTemplate == AssemblyTree.handlerInstance)
                {
                    if (temp[i].OpenXmlFile != activeUserData.OpenXmlFile)
                    {
                        temp[i].OpenXmlFile = activeUserData.OpenXmlFile;
                        activeUserData.ToggleAspect = 1;
                    }
                    if (i > 0)
                    {
                        // The backward run stops at the first entry of another kind whose
                        // ReduceEditor is not -1; these changes do not set ToggleAspect.
                        for (int j = i - 1; j >= 0; j--)
                        {
                            if (temp[j].ExtractTemplate == AssemblyTree.handlerSet)
                            {
                                temp[j].OpenXmlFile = activeUserData.OpenXmlFile;
                                continue;
                            }
                            else if (CloneDisk(temp[j].ExtractTemplate))
                            {
                                temp[j].OpenXmlFile = activeUserData.OpenXmlFile;
                                continue;
                            }
                            else if (temp[j].ReduceEditor != -1)
                            {
                                break;
                            }
                        }
                    }
                }
                // The trailing run stops at the first entry of another kind whose number is not
                // -1, and each change here sets ToggleAspect.
                if (i == foocountar - 1)
                {
                    for (int j = i; j >= 0; j--)
                    {
                        if (temp[j].ExtractTemplate == AssemblyTree.handlerSet)
                        {
                            temp[j].OpenXmlFile = activeUserData.OpenXmlFile;
                            activeUserData.ToggleAspect = 1;
                            continue;
                        }
                        else if (CloneDisk(temp[j].ExtractTemplate))
                        {
                            temp[j].OpenXmlFile = activeUserData.OpenXmlFile;
                            activeUserData.ToggleAspect = 1;
                            continue;
                        }
                        else if (temp[j].OpenXmlFile != -1)
                        {
                            break;
                        }
                    }
                }
            }
            activeUserData.IncreaseCommand = MenuDictionary.versionInstance;
            return 1;
        }
        /// <summary>
        /// Reverses the OpenIcon values of entries i to j, using each entry's FreeStore as scratch
        /// so no value is overwritten before it is read; FreeStore ends holding the reversed values
        /// too. For OpenIcon 7, 8, 9 at indices 2 to 4 the result is 9, 8, 7.
        /// </summary>
        private static void ChangeMethod(ViewHelper activeUserData, int i, int j)
        {
            int m = i, n = j;
            while (m <= j)
            {
                activeUserData.OpenIcon[m].FreeStore = activeUserData.OpenIcon[n].OpenIcon;
                m++; n--;
            }
            for (m = i; m <= j; m++)
            {
                activeUserData.OpenIcon[m].OpenIcon = activeUserData.OpenIcon[m].FreeStore;
            }
        }
        /// <summary>
        /// Reorders the first ReduceEditor entries: for each number from the highest down to the
        /// lowest odd one, every run of entries numbered at least that high has its OpenIcon values
        /// reversed, with -1 entries inside or at the end of a run counted as part of it. For
        /// numbers 0, 1, 1, 0 the pass for 1 reverses entries 1 and 2. Always returns 1.
        /// </summary>
        private static int OpenAspect(ViewHelper activeUserData)
        {
            activeUserData.ToggleAspect = 0;
            int i, maxID;
            bool numFnd, ret;
            int start, end;
            ProcessLayout[] resetProperties = activeUserData.OpenIcon;
            int activeCharSelectionStart = 0, activeCharSelectionEnd = activeUserData.ReduceEditor;
            // 126 stands for no odd number seen; the pass loop then runs only if the highest
            // number is 126 or more.
            int maxFileID = 0, minOddFileID = 126;
            bool initial = true;
            for (int k = activeCharSelectionStart; k < activeCharSelectionEnd; k++)
            {
                if (resetProperties[k].OpenXmlFile != -1)
                {
                    initial = false;
                    if (resetProperties[k].OpenXmlFile > maxFileID)
                    {
                        maxFileID = resetProperties[k].OpenXmlFile;
                    }
                    if (resetProperties[k].OpenXmlFile % 2 == 1)
                    {
                        if (resetProperties[k].OpenXmlFile < minOddFileID)
                        {
                            minOddFileID = resetProperties[k].OpenXmlFile;
                        }
                    }
                }
            }
            // With every entry numbered -1 there is nothing to reorder.
            if (initial)
            {
                activeUserData.IncreaseCommand = MenuDictionary.lockInstance;
                return 1;
            }
            for (maxID = maxFileID; maxID >= minOddFileID; maxID--)
            {
                i = activeCharSelectionStart;
                resetProperties = activeUserData.OpenIcon;

                int k = activeCharSelectionStart;
                numFnd = false;
                ret = false;
                start = -1;
                end = -1;

                while (i < activeUserData.ReduceEditor)
                {
                    // ret records that a second qualifying entry has been seen in this pass; it is
                    // cleared only at the start of each pass.
                    if (resetProperties[k].OpenXmlFile >= maxID)
                    {
                        if (!numFnd)
                        {
                            numFnd = true;
                            start = i;
                        }
                        else
                        {
                            ret = true;
                            end = i;
                        }
                    }
                    else if (resetProperties[k].OpenXmlFile == -1)
                    {
                        if (numFnd)
                        {
                            end = i;
                        }
                    }
                    else
                    {
                        // A lower number ends the run; it is reversed only when it spans more than
                        // one position and ret is set.
                        numFnd = false;
                        if (end > start && ret)
                        {
                            ChangeMethod(activeUserData, start, end);
                            activeUserData.ToggleAspect = 1;
                        }
                        start = -1;
                        end = -1;
                    }
                    i++;
                    k++;
                }
                // A run still open at the end of the entries is handled the same way.
                if (numFnd && end > start && ret)
                {
                    ChangeMethod(activeUserData, start, end);
                    activeUserData.ToggleAspect = 1;
                }
            }
            activeUserData.IncreaseCommand = MenuDictionary.lockInstance;
            return 1;
        }
    }
}
