/*
 * Static passes that walk a FormContext's ToggleSelection entries, mostly up to ReduceDisk,
 * together with the SelectFunction records at the same indexes. They rewrite entry DeletePath
 * values, OpenToolbar flag bits and the numeric fields of each record. Most passes take an
 * AssistantDesigner so the DialogList and OtfFont are at hand alongside the buffer.
 * GenerateMenuItem chains SelectAssistant, which ends by copying each entry's UnregisterTreeNode
 * into DeletePath, and then ShowDockingPane. EditToolbar calls AddQueue, then CopyDevice, which
 * fills the SelectFunction records from the font, then ToggleQueue, which adjusts those records,
 * so the fill must come first.
 */
using System;

namespace MivaFen.Wpf
{
    class NetworkType
    {
        /// <summary>
        /// Hands the ReplaceFile value of the DialogList's ChangeEditor to the buffer's
        /// SavePackage.
        /// </summary>
        internal static void ConnectTemplate(AssistantDesigner plan)
        {
            var settings = plan.LoadDisk.ChangeEditor;
            var subStates = plan.SelectActivator;
            var requestedState = settings.ReplaceFile;
            subStates.SavePackage(requestedState);
        }

        /// <summary>
        /// Walks the whole ToggleSelection array by its Length, not ReduceDisk, binding each entry
        /// with SelectStore and calling RebuildOptions on entries the tests below accept. The first
        /// test that applies ends the iteration for that entry. The exception is a phase-24 entry
        /// that AttachEmulator rejects, which goes on to the later tests.
        /// </summary>
        internal static void BatchBuildMethod(FormContext buffer)
        {
            for (var i = 0; i < buffer.ToggleSelection.Length; ++i)
            {
                buffer.ToggleSelection[i].SelectStore(buffer);
                var phase = buffer.ToggleSelection[i].UncheckDirectory();

                // When the entry's phase flag shares a bit with any of the listed ConnectPath
                // flags, the entry is left untouched and no later test in this loop applies to
                // it.
                if ((XmlFileHelper.LoadDisk(phase) & (
                                                                                   XmlFileHelper.ConnectPath(5)
                                                                                 | XmlFileHelper.ConnectPath(9)
                                                                                 | XmlFileHelper.ConnectPath(8)
                                                                                 | XmlFileHelper.ConnectPath(7)
                                                                                 | XmlFileHelper.ConnectPath(29))) != 0)
                    continue;

                // A phase-24 entry is marked only when AttachEmulator accepts its DeletePath with
                // the bounds 0x1F3FB and 0x1F3FF.
                if (phase == 24)
                {
                    if (XmlFileHelper.AttachEmulator(buffer.ToggleSelection[i].DeletePath, 0x1F3FB, 0x1F3FF))
                    {
                        buffer.ToggleSelection[i].RebuildOptions();
                        continue;
                    }
                }

                // The first entry is never handled here because it has no predecessor. An entry
                // that matches SelectAssistant is marked only when the previous entry also matches
                // and its ViewTeltanex returns false. Either way it is not tested further.
                if (i != 0 
                    && XmlFileHelper.SelectAssistant(buffer.ToggleSelection[i].DeletePath))
                {
                    if (XmlFileHelper.SelectAssistant(buffer.ToggleSelection[i-1].DeletePath)
                        && !buffer.ToggleSelection[i-1].ViewTeltanex())
                    {
                        buffer.ToggleSelection[i].RebuildOptions();
                    }
                    continue;
                }

                // When BuildRegistry holds, the entry is marked. If the following entry also
                // passes ConfigContext.LoadDisk, it is bound, marked and consumed here by
                // advancing i, so the loop's own increment steps past it. Example: at i = 3 with a
                // match at 4, entries 3 and 4 are both marked and the next iteration starts at 5.
                if (buffer.ToggleSelection[i].BuildRegistry())
                {
                    buffer.ToggleSelection[i].RebuildOptions();
                    // Keeps the i + 1 lookahead inside the array.
                    if (i + 1 < buffer.ToggleSelection.Length)
                    {
                        if (ConfigContext.LoadDisk(buffer.ToggleSelection[i+1].DeletePath))
                        {
                            ++i;
                            buffer.ToggleSelection[i].SelectStore(buffer);
                            buffer.ToggleSelection[i].RebuildOptions();
                        }
                    }
                }
                else
                {
                    // An entry failing BuildRegistry is marked only when AttachEmulator accepts
                    // its DeletePath against 0xFF9E, 0xFF9F, 0xE0020 and 0xE007F.
                    if (XmlFileHelper.AttachEmulator(buffer.ToggleSelection[i].DeletePath, 0xFF9E, 0xFF9F, 0xE0020, 0xE007F))
                    {
                        buffer.ToggleSelection[i].RebuildOptions();
                    }
                }
            }
        }

        /// <summary>
        /// Inserts the '\x25CC' placeholder in front of the run. This happens only when bit 16 of
        /// rootGenerator is clear, bit 1 is set, ViewTeltanex[0] is 0 and the first entry passes
        /// SortCommand. It is skipped when the font has no glyph for '\x25CC'.
        /// </summary>
        internal static void GenerateIcon(FormContext buffer, MivaFen.Graphics.Fonts.Otf.OtfFont font)
        {
            if ((buffer.rootGenerator & 16) != 0)
                return;

            if ((buffer.rootGenerator & 1) == 0
                || buffer.ViewTeltanex[0] != 0
                || !buffer.ToggleSelection[0].SortCommand())
                return;

            if (font.QuoteSymbol('\x25CC', null) == -1)
                return;

            // The new entry is bound to the buffer before OrderView runs and SelectStore is reset
            // to 0.
            var opts = new AspectTable()
            {
                DeletePath = '\x25CC'
            };

            opts.SelectStore(buffer);
            buffer.OrderView();
            buffer.SelectStore = 0;
            var opts2 = new AspectTable(opts);
            // The copy takes SaveQueue and OpenToolbar from BatchBuildDomain(0), read after that
            // reordering, before JoinForm and CloseFunction are called.
            opts2.SaveQueue = buffer.BatchBuildDomain(0).SaveQueue;
            opts2.OpenToolbar = buffer.BatchBuildDomain(0).OpenToolbar;
            buffer.JoinForm(opts2);
            var result = buffer.CloseFunction();
        }

        /// <summary>
        /// Runs only when bit 1 of firstPath is set. JoinImage(i, info) gives the index where the
        /// span starting at i ends. Each span [i, nextIndex) goes to ShowNode when DetachDeployment
        /// is 0, or to BuildActivator otherwise, until i reaches ReduceDisk. Example: with
        /// ReduceDisk 5 and JoinImage returning 2 from 0 and 5 from 2, the spans are 0–2 and 2–5.
        /// </summary>
        internal static void AttachEmulator(FormContext buffer)
        {
            if ((buffer.firstPath & 1) == 0) return;
            var info = new AspectTable.AspectStream();

            if (buffer.DetachDeployment == 0)
            {
                var firstIndex = buffer.ReduceDisk;
                var i = 0;
                // JoinImage is only queried when ReduceDisk is nonzero; with 0 the loop body never
                // runs.
                var nextIndex = firstIndex != 0 ? buffer.JoinImage(0, info) : 0;
                while (i < firstIndex)
                {
                    buffer.ShowNode(i, nextIndex);
                    i = nextIndex;
                    nextIndex = buffer.JoinImage(i, info);
                }
            }
            else
            {
                var firstIndex = buffer.ReduceDisk;
                var i = 0;
                var nextIndex = firstIndex != 0 ? buffer.JoinImage(0, info) : 0;
                while (i < firstIndex)
                {
                    buffer.BuildActivator(i, nextIndex);
                    i = nextIndex;
                    nextIndex = buffer.JoinImage(i, info);
                }
            }
        }

        /// <summary>
        /// Compares the buffer's current timerID (layerID) with the id XmlFileHelper.EditToolbar
        /// derives from DisconnectNetwork.LoadDisk (newID), and may re-run SearchTextFile and
        /// replace timerID.
        /// </summary>
        internal static void LoadDisk(FormContext buffer)
        {
            var layerID = buffer.DisconnectNetwork.timerID;
            var newID = XmlFileHelper.EditToolbar(buffer.DisconnectNetwork.LoadDisk);

            // Only for newID uriMap over layerID timerID: if phase-13 entries or SelectAssistant
            // matches come before any entry passing ToolboxSerializer.SelectStore, newID falls
            // back to timerID.
            if (newID == DeploymentSettings.uriMap && layerID == DeploymentSettings.timerID)
            {
                bool textFound = false;
                bool spacesFound = false;
                bool symbolsFound = false;
                var items = buffer.ToggleSelection;
                var lastIndex = buffer.ReduceDisk;
                // The scan stops at the first entry passing ToolboxSerializer.SelectStore, and
                // phase-13 entries skip the other tests. Example: a phase-13 entry followed by a
                // passing entry sets both spacesFound and textFound, so newID stays uriMap.
                for (var i = 0; i < lastIndex; ++i)
                {
                    var phase = items[i].UncheckDirectory();
                    if (phase == 13){
                        spacesFound = true;
                        continue;
                    }
                    if (ToolboxSerializer.SelectStore(phase))
                    {
                        textFound = true;
                        break;
                    }
                    if (XmlFileHelper.SelectAssistant(items[i].DeletePath))
                    {
                        symbolsFound = true;
                    }
                }

                if ((spacesFound || symbolsFound) && !textFound)
                    newID = DeploymentSettings.timerID;
            }

            // SearchTextFile runs, with true only when DetachDeployment is 1, and timerID is
            // replaced by GenerateMenuItem's result. This happens when ReplaceFile(layerID) holds
            // and newID is a different nonzero value, or when ShowDockingPane(layerID) holds and
            // layerID is not reasonHeader.
            if (((XmlFileHelper.ReplaceFile(layerID) && layerID != newID && newID != 0)
                || (XmlFileHelper.ShowDockingPane(layerID) && layerID != DeploymentSettings.reasonHeader)))
            {
                buffer.SearchTextFile(new AspectTable.AspectStream(), buffer.DetachDeployment == 1);
                buffer.DisconnectNetwork.timerID = XmlFileHelper.GenerateMenuItem(buffer.DisconnectNetwork.timerID);
            }
        }

        /// <summary>
        /// Two substitution passes over the entries, each keeping a new DeletePath only when the
        /// font's JoinForm accepts it. CheckBuilder is the timerID captured when the plan was
        /// built, not any later value.
        /// </summary>
        internal static void ConnectPath(AssistantDesigner plan)
        {
            var subStates = plan.SelectActivator;
            var lastIndex = subStates.ReduceDisk;
            var items = subStates.ToggleSelection;
            // For uriMap or messageToken, DirectorySerializer.EditToolbar maps each DeletePath,
            // and a changed value the font accepts replaces it. Otherwise, including an unchanged
            // value, the DialogList's UncheckDirectory bits are ORed into the entry's OpenToolbar.
            if (plan.CheckBuilder == DeploymentSettings.uriMap || plan.CheckBuilder == DeploymentSettings.messageToken)
            {
                var saveTile = plan.LoadDisk.UncheckDirectory;
                for (var i = 0; i < lastIndex; ++i)
                {
                    var tempID = DirectorySerializer.EditToolbar(items[i].DeletePath);
                    if (tempID != items[i].DeletePath)
                    {
                        if (plan.ConnectPath.JoinForm(tempID))
                        {
                            items[i].DeletePath = tempID;
                            continue;
                        }
                    }
                    items[i].OpenToolbar |= saveTile;
                }
            }

            // This pass runs independently of the first and sees the values it wrote. A
            // replacement from XmlFileHelper.DeletePath is applied only if it differs and the
            // font's JoinForm accepts it.
            if (XmlFileHelper.ShowDockingPane(plan.CheckBuilder) && !plan.LoadDisk.SortConnection)
            {
                for (var i = 0; i < lastIndex; ++i)
                {
                    var code = XmlFileHelper.DeletePath(items[i].DeletePath);
                    if (code != items[i].DeletePath && plan.ConnectPath.JoinForm(code))
                    {
                        items[i].DeletePath = code;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless bit 1 of firstPath is set and the DialogList's DetachDeployment is
        /// on.
        /// </summary>
        internal static void SelectActivator(AssistantDesigner plan)
        {
            if ((plan.SelectActivator.firstPath & 1) == 0
                || !plan.LoadDisk.DetachDeployment)
                return;

            var subStates = plan.SelectActivator;
            int curStartFlag;
            int curMiddleFlag;
            // The two flag combinations swap roles between the timerID/reasonHeader case and every
            // other id, and UnregisterTreeNode is in both.
            if (subStates.DisconnectNetwork.timerID == DeploymentSettings.timerID || subStates.DisconnectNetwork.timerID == DeploymentSettings.reasonHeader)
            {
                curStartFlag = plan.LoadDisk.SelectFunction | plan.LoadDisk.UnregisterTreeNode;
                curMiddleFlag = plan.LoadDisk.UnregisterTreeNode | plan.LoadDisk.SelectStore;
            }
            else
            {
                curStartFlag = plan.LoadDisk.UnregisterTreeNode | plan.LoadDisk.SelectStore;
                curMiddleFlag = plan.LoadDisk.SelectFunction | plan.LoadDisk.UnregisterTreeNode;
            }

            var lastIndex = subStates.ReduceDisk;
            var items = subStates.ToggleSelection;
            for (var i = 0; i < lastIndex; ++i)
            {
                // Each entry whose DeletePath is 0x2044 is widened on both sides over adjacent
                // phase-13 entries.
                if (items[i].DeletePath != 0x2044) continue;
                var start = i;
                var end = i + 1;

                while (start != 0 && items[start - 1].UncheckDirectory() == 13) --start;
                while (end < lastIndex && items[end].UncheckDirectory() == 13) ++end;

                // A side with no phase-13 neighbour gets ViewProcess on the one-entry span at i.
                // With no neighbours on either side, both calls run, each on i to i + 1.
                if (start == i || end == i + 1)
                {
                    if (start == i)
                        subStates.ViewProcess(start, start + 1);

                    if (end == i + 1)
                        subStates.ViewProcess(end - 1, end);
                }
                else
                {
                    // With neighbours on both sides, the whole span goes to BuildActivator.
                    // Entries before i get curStartFlag, i gets UnregisterTreeNode and entries
                    // after i get curMiddleFlag.
                    subStates.BuildActivator(start, end);
                    for (var j = start; j < i; j++)
                    {
                        items[j].OpenToolbar |= curStartFlag;
                    }

                    items[i].OpenToolbar |= plan.LoadDisk.UnregisterTreeNode;

                    for (var j = i + 1; j < end; j++)
                    {
                        items[j].OpenToolbar |= curMiddleFlag;
                    }

                    // Resumes after the span so its phase-13 entries are not revisited. Example:
                    // phase-13 entries at 2 and 4 around 0x2044 at 3 give start 2 and end 5, and
                    // scanning resumes at 5.
                    i = end - 1;
                }
            }
        }

        /// <summary>
        /// Runs SelectActivator, then ReduceDisk.OrderView on the plan's three parts when
        /// DisableDrive is set.
        /// </summary>
        internal static void CheckBuilder(AssistantDesigner plan)
        {
            var dump = plan.LoadDisk.ChangeEditor;

            var subStates = plan.SelectActivator;
            SelectActivator(plan);

            if (plan.LoadDisk.ReduceDisk.DisableDrive)
                plan.LoadDisk.ReduceDisk.OrderView(plan.LoadDisk, subStates, plan.ConnectPath);
        }

        /// <summary>
        /// Copies each entry's UnregisterTreeNode into DeletePath and sets SortConnection to
        /// PluginAttribute.uriMap. SelectAssistant calls this last, so the earlier passes still see
        /// the substituted DeletePath values.
        /// </summary>
        internal static void CloseConnection(FormContext buffer)
        {
            var lastIndex = buffer.ReduceDisk;
            var items = buffer.ToggleSelection;
            for (var i = 0; i < lastIndex; ++i)
            {
                items[i].DeletePath = items[i].UnregisterTreeNode;
            }

            buffer.SortConnection = PluginAttribute.uriMap;
        }

        /// <summary>
        /// ConnectPath's substitutions land before ViewService.CloseConnection, CheckBuilder and
        /// the optional OptionsDesigner pass read the entries. After that, CloseConnection
        /// overwrites DeletePath.
        /// </summary>
        internal static void SelectAssistant(AssistantDesigner plan)
        {
            var subStates = plan.SelectActivator;

            ConnectPath(plan);
            ViewService.CloseConnection(plan.LoadDisk, subStates, plan.ConnectPath);
            CheckBuilder(plan);

            if (plan.LoadDisk.ConnectClient)
                OptionsDesigner.BatchBuildMethod(plan.LoadDisk, plan.ConnectPath, subStates);

            CloseConnection(subStates);
        }

        /// <summary>
        /// Sets each entry's ToggleAspect to 8 when its phase is 12 and SavePackage returns false,
        /// and to 2 otherwise. Example: phase 12 with SavePackage true gives 2.
        /// </summary>
        internal static void ReplaceFile(FormContext buffer)
        {
            var lastIndex = buffer.ReduceDisk;
            var items = buffer.ToggleSelection;
            for (var i = 0; i < lastIndex; ++i)
            {
                var oldID = items[i].UncheckDirectory();

                int mapID;
                if (oldID == 12 && (items[i].SavePackage() == false))
                {
                    mapID = 8;
                }
                else
                {
                    mapID = 2;
                }

                items[i].ToggleAspect = (short)mapID;
            }
        }

        /// <summary>
        /// Runs IconType.OpenToolbar, then the ReplaceFile pass when RebuildOptions is set, then
        /// the DialogList's BuildAssembly.
        /// </summary>
        internal static void ShowDockingPane(AssistantDesigner plan)
        {
            var subStates = plan.SelectActivator;
            IconType.OpenToolbar(plan.ConnectPath, subStates);

            if (plan.LoadDisk.RebuildOptions)
                ReplaceFile(plan.SelectActivator);

            if (plan.LoadDisk.AttachAssembly)
                throw new NotImplementedException();

            plan.LoadDisk.BuildAssembly(plan.ConnectPath, subStates);
        }

        /// <summary>
        /// ShowDockingPane runs after SelectAssistant, so it sees DeletePath as CloseConnection
        /// left it.
        /// </summary>
        internal static void GenerateMenuItem(AssistantDesigner plan)
        {
            SelectAssistant(plan);
            ShowDockingPane(plan);

            if (plan.LoadDisk.AttachAssembly)
            {
                if (plan.LoadDisk.ChangeServer)
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// AddQueue runs before CopyDevice fills the records. DisableDrive runs last, only for
        /// uriMap or messageToken, judged by timerID as it is now rather than the plan's snapshot.
        /// </summary>
        internal static void EditToolbar(AssistantDesigner plan)
        {
            plan.SelectActivator.AddQueue();

            CopyDevice(plan);
            ToggleQueue(plan);

            if (plan.SelectActivator.DisconnectNetwork.timerID == DeploymentSettings.uriMap ||
                plan.SelectActivator.DisconnectNetwork.timerID == DeploymentSettings.messageToken)
                plan.SelectActivator.DisableDrive();
        }
        /// <summary>
        /// CloneDevice runs first, then ReduceDisk.ToggleStream when AddAddin is set.
        /// </summary>
        internal static void DeletePath(AssistantDesigner plan)
        {
            if (plan.LoadDisk.AttachAssembly)
            {
                if (!plan.LoadDisk.ChangeServer)
                    throw new NotImplementedException();
            }

            CloneDevice(plan.SelectActivator, plan.ConnectPath);

            if (plan.LoadDisk.ReduceDisk.AddAddin)
                plan.LoadDisk.ReduceDisk.ToggleStream(plan.LoadDisk, plan.SelectActivator, plan.ConnectPath);
        }

        /// <summary>
        /// Runs only when bit 32 of firstPath is set. For each span from JoinImage, bits 1, 2 and 4
        /// of every entry's OpenToolbar are ORed together, adjusted, and written back to all
        /// entries in the span, replacing any other bits they held.
        /// </summary>
        internal static void OpenDevice(FormContext buffer)
        {
            if ((buffer.firstPath & 32) == 0) return;

            var notMapped = (buffer.rootGenerator & 128) != 0;
            var mapped = (buffer.rootGenerator & 64) == 0;

            var items = buffer.ToggleSelection;
            var info = new AspectTable.PageScope();
            var firstIndex = buffer.ReduceDisk;
            var i = 0;
            var nextIndex = firstIndex != 0 ? buffer.JoinImage(0, info) : 0;
            while (i < firstIndex)
            {
                var newFlags = 0;

                for (var k = i; k < nextIndex; ++k) 
                    newFlags |= items[k].OpenToolbar & (1 | 2 | 4);

                // With bit 128 of rootGenerator set, bit 1 clears bit 4, and a remaining bit 4
                // adds bits 1 and 2. Bit 2 is then cleared when bit 64 is clear. Example: entries
                // holding 4 and 0 give 4, then 7, then 5 if bit 64 is clear.
                if (notMapped)
                {
                    if ((newFlags & 1) != 0)
                        newFlags &= ~4;

                    if ((newFlags & 4) != 0)
                        newFlags |= (1 | 2);
                }

                if(mapped)
                    newFlags &= ~2;

                for (var k = i; k < nextIndex; ++k)
                    items[k].OpenToolbar = newFlags;

                i = nextIndex;
                nextIndex = buffer.JoinImage(i, info);
            }
        }

        /// <summary>
        /// ToggleAspect calls this before SaveQueue, so the subtraction reads CloseConnection and
        /// SelectAssistant before they are zeroed.
        /// </summary>
        internal static void OpenToolbar(MemorySettings position)
        {
            position.ReplaceFile -= position.CloseConnection;
            position.ShowDockingPane -= position.SelectAssistant;
        }
        internal static void SaveQueue(MemorySettings position)
        {
            position.CloseConnection = position.SelectAssistant = 0;
        }
        /// <summary>
        /// For entries where DetachDeployment returns true, the matching SelectFunction record is
        /// first reduced when indent is set, then always has CloseConnection and SelectAssistant
        /// zeroed.
        /// </summary>
        internal static void ToggleAspect(FormContext buffer, bool indent)
        {
            var lastIndex = buffer.ReduceDisk;
            var items = buffer.ToggleSelection;
            for (var i = 0; i < lastIndex; ++i)
            {
                if (!items[i].DetachDeployment())
                    continue;

                if (indent)
                    OpenToolbar(buffer.SelectFunction[i]);

                SaveQueue(buffer.SelectFunction[i]);
            }
        }

        /// <summary>
        /// Runs only when bit 2 of firstPath is set and bits 4 and 8 of rootGenerator are clear.
        /// Each entry passing SavePackage has its record's four listed fields zeroed.
        /// </summary>
        internal static void HideDialog(FormContext buffer)
        {
            if ((buffer.firstPath & 2) == 0
                || (buffer.rootGenerator & (4 | 8)) != 0)
                return;

            var lastIndex = buffer.ReduceDisk;
            var items = buffer.ToggleSelection;
            var found = buffer.SelectFunction;
            for (var i = 0; i < lastIndex; ++i)
            {
                if (!items[i].SavePackage()) continue;

                found[i].CloseConnection = found[i].SelectAssistant = found[i].ReplaceFile = found[i].ShowDockingPane = 0;
            }
        }

        internal static void CopyDevice(AssistantDesigner plan)
        {
            var id = plan.SelectActivator.DisconnectNetwork.timerID;
            var count = plan.SelectActivator.ReduceDisk;
            var items = plan.SelectActivator.ToggleSelection;
            var found = plan.SelectActivator.SelectFunction;
            // tmp carries the DeletePath values of the first ReduceDisk entries into the font, and
            // the results are read back from it.
            var tmp = new int[count];

            // For timerID or uriMap, font.SortConnection rewrites tmp, and each result goes to
            // both CheckBuilder and CloseConnection of the record. With AddBookmark set,
            // ViewTeltanex then adjusts ReplaceFile and ShowDockingPane from each entry's
            // DeletePath.
            if (id == DeploymentSettings.timerID || id == DeploymentSettings.uriMap)
            {
                for (var i = 0; i < count; ++i)
                    tmp[i] = items[i].DeletePath;
                plan.ConnectPath.SortConnection(tmp);
                for (var i = 0; i < count; ++i)
                    found[i].CheckBuilder = found[i].CloseConnection = tmp[i];

                if (plan.ConnectPath.AddBookmark)
                {
                    for (var i = 0; i < count; ++i)
                    {
                        int mapped = found[i].ReplaceFile, delta = found[i].ShowDockingPane;
                        plan.ConnectPath.ViewTeltanex(items[i].DeletePath, ref mapped, ref delta);
                        found[i].ReplaceFile = mapped;
                        found[i].ShowDockingPane = delta;
                    }
                }
            }
            else
            {
                // Every other id uses CopyEmulator into SelectAssistant, and ChangeServer always
                // adjusts the two fields, with no AddBookmark check.
                for (var i = 0; i < count; ++i)
                    tmp[i] = items[i].DeletePath;
                plan.ConnectPath.CopyEmulator(tmp);
                for (var i = 0; i < count; ++i)
                    found[i].SelectAssistant = tmp[i];

                for (var i = 0; i < count; ++i)
                {
                    int mapped = found[i].ReplaceFile, delta = found[i].ShowDockingPane;
                    plan.ConnectPath.ChangeServer(items[i].DeletePath, ref mapped, ref delta);
                    found[i].ReplaceFile = mapped;
                    found[i].ShowDockingPane = delta;
                }
            }

            // With bit 4 of firstPath set, OptionsDesigner.GenerateIcon runs after all records are
            // filled.
            if ((plan.SelectActivator.firstPath & 4) != 0)
                OptionsDesigner.GenerateIcon(plan.LoadDisk, plan.ConnectPath, plan.SelectActivator);
        }
        /// <summary>
        /// The ToggleAspect pass runs either before or after OrderTeltanex, depending on ShowNode.
        /// Each ViewTeltanex call gets the values as they stand at that point in the sequence.
        /// </summary>
        internal static void ToggleQueue(AssistantDesigner plan)
        {
            var count = plan.SelectActivator.ReduceDisk;
            var items = plan.SelectActivator.ToggleSelection;
            var found = plan.SelectActivator.SelectFunction;

            // indent holds only when ViewTeltanex is set and timerID is timerID or reasonHeader;
            // it decides whether ToggleAspect reduces the fields before zeroing them.
            var indent = plan.LoadDisk.ViewTeltanex && (plan.SelectActivator.DisconnectNetwork.timerID == DeploymentSettings.timerID ||
                         plan.SelectActivator.DisconnectNetwork.timerID == DeploymentSettings.reasonHeader);

            // RebuildOptions here and ViewTeltanex near the end both rewrite ReplaceFile and
            // ShowDockingPane, and they run only when AddBookmark is set.
            if (plan.ConnectPath.AddBookmark)
            {
                for (var i = 0; i < count; ++i)
                {
                    var mapped = found[i].ReplaceFile;
                    var delta = found[i].ShowDockingPane;
                    plan.ConnectPath.RebuildOptions(items[i].DeletePath, ref mapped, ref delta);
                    found[i].ReplaceFile = mapped;
                    found[i].ShowDockingPane = delta;
                }
            }

            IconType.SaveQueue(plan.ConnectPath, plan.SelectActivator);

            if (plan.LoadDisk.CopyEmulator)
            {
                // Only ShowNode ContextAttribute.timerID runs the pass before OrderTeltanex, and
                // uriMap runs it after. Any other value skips it.
                switch (plan.LoadDisk.ReduceDisk.ShowNode)
                {
                    case ContextAttribute.timerID:
                        ToggleAspect(plan.SelectActivator, indent);
                        break;
                }
            }

            plan.LoadDisk.OrderTeltanex(plan.ConnectPath, plan.SelectActivator);

            if (plan.LoadDisk.CopyEmulator)
            {
                switch (plan.LoadDisk.ReduceDisk.ShowNode)
                {
                    case ContextAttribute.uriMap:
                        ToggleAspect(plan.SelectActivator, indent);
                        break;
                }
            }

            IconType.ToggleAspect(plan.ConnectPath, plan.SelectActivator);
            // HideDialog runs after IconType.ToggleAspect, so IconType.HideDialog and the final
            // ViewTeltanex see its zeroed records.
            HideDialog(plan.SelectActivator);

            if (plan.LoadDisk.AttachAssembly)
                throw new NotImplementedException();

            IconType.HideDialog(plan.ConnectPath, plan.SelectActivator);

            if (plan.ConnectPath.AddBookmark)
            {
                for (var i = 0; i < count; ++i)
                {
                    var mapped = found[i].ReplaceFile;
                    var delta = found[i].ShowDockingPane;
                    plan.ConnectPath.ViewTeltanex(items[i].DeletePath, ref mapped, ref delta);
                    found[i].ReplaceFile = mapped;
                    found[i].ShowDockingPane = delta;
                }
            }

            if (plan.LoadDisk.ConnectClient)
                OptionsDesigner.ConnectPath(plan.LoadDisk, plan.ConnectPath, plan.SelectActivator, indent);
        }

        /// <summary>
        /// Runs only when bit 2 of firstPath is set and bit 4 of rootGenerator is clear.
        /// </summary>
        internal static void CloneDevice(FormContext buffer, MivaFen.Graphics.Fonts.Otf.OtfFont font)
        {
            if ((buffer.firstPath & 2) == 0 ||
                (buffer.rootGenerator & 4) != 0)
                return;

            var lastIndex = buffer.ReduceDisk;
            var items = buffer.ToggleSelection;
            // When CopyEmulator is 0, the value comes from the font's LoadGroup for ' ', and a -1
            // result becomes 0.
            var correctCDM = buffer.CopyEmulator;
            if (correctCDM == 0)
            {
                correctCDM = font.LoadGroup(' ', null);
                if (correctCDM == -1)
                    correctCDM = 0;
            }

            // With bit 8 clear and a nonzero value, each entry passing SavePackage gets that value
            // as DeletePath. Otherwise, including when no value was found, PrintAspect gets a new
            // XmlFileAttribute.
            if ((buffer.rootGenerator & 8) == 0 &&
                correctCDM != 0)
            {
                for (var i = 0; i < lastIndex; ++i)
                {
                    if (!items[i].SavePackage()) continue;
                    items[i].DeletePath = correctCDM;
                }
            }
            else
            {
                buffer.PrintAspect(new AspectTable.XmlFileAttribute());
            }
        }
    }
}
