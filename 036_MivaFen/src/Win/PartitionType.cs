/*
 * Static lookups over the OtfFont's two table sets, chosen by app: 1196643650 selects TestPage and
 * other values select DisposeMethod (RebuildXmlFile instead requires 1196445523 for the latter).
 * FormatReference locates a SaveGroup entry by name, UnregisterPartition locates a bookmark in
 * that entry, and RebuildXmlFile, TestEditor and BatchBuildWindow follow a bookmark's EditLine
 * into the ProcessAction list. Failed lookups report 0xFFFF. EditDialog and SaveToolbox accumulate
 * DeviceSet values along the links that ConditionQueue sets, and GenerateDeployment clears those
 * links again.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class PartitionType
    {
        /// <summary>
        /// All three constants are the same 0xFFFF "no index" value, so results and checks that use
        /// different ones still compare equal.
        /// </summary>
        internal const uint storageCreator = 0x0000FFFF;
        internal const uint symbolicMethod = 0x0000FFFF;
        internal const uint gridFormat = 0x0000FFFF;
        /// <summary>
        /// Shared empty array returned by QuoteRegistry for out-of-range types; every such call
        /// gets this same instance.
        /// </summary>
        internal static ushort[] queueScript = { };

        internal static bool FormatReference(OtfFont otf, uint app,
            uint[] names, uint nameID, out UInt32 index, out UInt32 field)
        {
            // app != 1196643650 picks DisposeMethod, which is the same choice the other methods
            // make with ==.
            Resource g = (app != 1196643650u ? otf.DisposeMethod.RegisterProcess : otf.TestPage.RegisterProcess);
            // Names are the outer loop, so the earliest name in names wins, not the earliest
            // group: with names {A, B} and groups [B, A], the result is index 1 with field A. Only
            // the first nameID names are checked, so nameID must not exceed names.Length.
            for (uint nm = 0; nm < nameID; nm++)
            {
                for (uint nof = 0; nof < g.SaveGroup.Length; nof++)
                {
                    if ((UInt32)
                        (g.SaveGroup[nof].AttachServer) == names[nm])
                    {
                        index = nof;
                        field = names[nm];
                        return true;
                    }
                }
            }

            // If no name matches, three fallback groups are tried in fixed order, each with its
            // own field value. These return false so callers can tell a fallback from a requested
            // match.
            for (uint idx = 0; idx < g.SaveGroup.Length; idx++)
            {
                if (g.SaveGroup[idx].AttachServer == ServerTree.colorHandle)
                {
                    index = idx;
                    field = 1145457748;
                    return false;
                }
            }

            for (uint idx = 0; idx < g.SaveGroup.Length; idx++)
            {
                if (g.SaveGroup[idx].AttachServer == ServerTree.hslHandle)
                {
                    index = idx;
                    field = 1684434036;
                    return false;
                }
            }

            for (uint idx = 0; idx < g.SaveGroup.Length; idx++)
            {
                if (g.SaveGroup[idx].AttachServer == ServerTree.userDataDisposed)
                {
                    index = idx;
                    field = 1818326126;
                    return false;
                }
            }

            // With no match and no fallback, both index and field are 0xFFFF.
            index = symbolicMethod;
            field = storageCreator;

            return false;
        }

        internal static bool UnregisterPartition(OtfFont otf, uint app,
            uint uiType, uint[] logicalArray, uint logicalCount,
            out UInt32 uResult)
        {
            // uiType is only compared with the sentinel, not with SaveGroup.Length, so callers
            // must pass a valid group index or 0xFFFF.
            if (uiType != gridFormat)
            {
                var r = app == 1196643650u ? otf.TestPage.RegisterProcess : otf.DisposeMethod.RegisterProcess;
                uint k;
                // The logical values are tried in array order, and only the first RebuildDisk
                // bookmarks are scanned; the first bookmark whose DeleteView matches is returned
                // with true.
                for (uint j = 0; j < logicalCount; j++)
                {
                    k = 0;
                    while (k < r.SaveGroup[(int)uiType].ReplaceMemory.RebuildDisk)
                    {
                        if ((uint)(r.SaveGroup[(int)uiType].ReplaceMemory.FindBookmark[k].DeleteView) == logicalArray[j])
                        {
                            uResult = k;
                            return true;
                        }
                        k++;
                    }
                }
                // Fallback: the first bookmark carrying Drive.hslHandle is returned, with false.
                k = 0;
                while (k < r.SaveGroup[(int)uiType].ReplaceMemory.RebuildDisk)
                {
                    if (r.SaveGroup[(int)uiType].ReplaceMemory.FindBookmark[k].DeleteView == Drive.hslHandle)
                    {
                        uResult = k;
                        return false;
                    }
                    k++;
                }
            }
            uResult = gridFormat;
            return false;
        }

        internal static bool RebuildXmlFile(OtfFont otf, uint app,
            uint uiType, uint key, uint menuNumber,
            out UInt32 uResult)
        {
            Resource r = null;
            DeviceList d = null;
            // r and d stay null for any app other than these two values. The sentinel check on
            // uiType comes first, so uiType 0xFFFF returns without touching r, but any other
            // uiType needs one of these apps.
            if (app == 1196643650u)
            {
                r = otf.TestPage.RegisterProcess;
                d = otf.TestPage.GenerateQueue;
            }
            else if (app == 1196445523u)
            {
                r = otf.DisposeMethod.RegisterProcess;
                d = otf.DisposeMethod.GenerateQueue;
            }
            if (uiType != symbolicMethod && uiType < r.SaveGroup.Length)
            {
                if (key != symbolicMethod)
                {
                    if (key < r.SaveGroup[uiType].ReplaceMemory.FindBookmark.Length)
                    {
                        ushort[] h = r.SaveGroup[uiType].ReplaceMemory.FindBookmark[
                            key].EditLine.DeployDeployment;
                        // h lists ProcessAction indices for this bookmark; a null list means no
                        // match. The first listed index whose GenerateBuilder equals menuNumber is
                        // returned.
                        if (h != null)
                        {
                            int l = h.Length;
                            for (uint k = 0; k < l; k++)
                            {
                                UInt16 item = h[k];
                                if (menuNumber == (uint)d.ProcessAction[(int)item].GenerateBuilder)
                                {
                                    uResult = item;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            uResult = gridFormat;
            return false;
        }

        internal static bool RemoveContext(OtfFont otf, uint app,
            uint menuNumber, out UInt32 menuID)
        {
            DeviceList d = app == 1196643650u ? otf.TestPage.GenerateQueue : otf.DisposeMethod.GenerateQueue;
            // Linear search; the first ProcessAction with a matching GenerateBuilder gives the
            // index.
            for (Int32 cell = d.ProcessAction.Length, i = 0;
                i < cell; i++)
            {
                if (menuNumber == (uint)(d.ProcessAction[i].GenerateBuilder))
                {
                    menuID = (uint)i;
                    return true;
                }
            }
            menuID = gridFormat;
            return false;
        }
        internal static uint BuildSelection(OtfFont otf, uint app)
        {
            return (app == 1196643650u ? otf.TestPage.ProcessOptions : otf.DisposeMethod.ProcessOptions).FormatDomain;
        }

        internal static UInt16[] QuoteRegistry(OtfFont otf, uint app,
            uint uiType, uint idn)
        {
            DeviceList d;

            if (app == 1196643650u)
            {
                d = otf.TestPage.GenerateQueue;
            }
            else
            {
                d = otf.DisposeMethod.GenerateQueue;
            }
            // An out-of-range type returns the shared empty array instead of failing.
            if (uiType < d.ProcessAction.Length)
            {
                return d.ProcessAction[uiType].ResolveXmlFile.ShowStore;
            }
            return PartitionType.queueScript;
        }
        internal static bool UncheckConfig(
            OtfFont otf, uint app, int[] output, ref uint nomOutput,
            out UInt32 pon)
        {
            pon = gridFormat;
            return false;
        }

        internal static bool TestEditor(OtfFont otf, uint app,
            uint uiType, uint key, out UInt32 uResult, out UInt32 entryId)
        {
            DeviceList d;

            if (app == 1196643650u)
            {
                d = otf.TestPage.GenerateQueue;
            }
            else
            {
                d = otf.DisposeMethod.GenerateQueue;
            }
            Resource g = (app == 1196643650u ? otf.TestPage.RegisterProcess : otf.DisposeMethod.RegisterProcess);
            XmlFileStack e = null;
            // Both indices must be in range and not the sentinel; otherwise uResult is 0xFFFF and
            // entryId is 0.
            if (uiType != symbolicMethod && uiType < g.SaveGroup.Length &&
                key != symbolicMethod &&
                key < g.SaveGroup[uiType].ReplaceMemory.FindBookmark.Length)
            {
                e = g.SaveGroup[uiType].ReplaceMemory.FindBookmark[key].EditLine;
            }

            if (e != null)
            {
                uResult = e.FindAspect;
                // FindAspect is the ProcessAction index, and entryId is that entry's
                // GenerateBuilder, or 0 when FindAspect is the sentinel. The result is true only
                // for a real index.
                entryId = (uResult == storageCreator ? 0 :
                    (uint)(d.ProcessAction[e.FindAspect].GenerateBuilder));
            }
            else
            {
                uResult = storageCreator;
                entryId = 0;
            }

            return (uResult != storageCreator);
        }

        internal static void BatchBuildWindow(OtfFont otf, uint app,
            uint uiType, uint key, System.Collections.Generic.Dictionary<int,
            int> idMap)
        {
            DeviceList d;
            if (app == 1196643650u)
            {
                d = otf.TestPage.GenerateQueue;
            }
            else
            {
                d = otf.DisposeMethod.GenerateQueue;
            }
            Resource g;
            if (app != 1196643650u)
            {
                g = otf.DisposeMethod.RegisterProcess;
            }
            else
            {
                g = otf.TestPage.RegisterProcess;
            }
            XmlFileStack e = null;
            // When the key is the sentinel or out of range, the group's EnableBookmark is used
            // instead of a specific bookmark.
            if (uiType != symbolicMethod && uiType < g.SaveGroup.Length)
            {
                if (key != symbolicMethod &&
                    key < g.SaveGroup[uiType].ReplaceMemory.FindBookmark.Length)
                {
                    e = g.SaveGroup[uiType].ReplaceMemory.FindBookmark[key].EditLine;
                }
                else
                {
                    e = g.SaveGroup[uiType].ReplaceMemory.EnableBookmark;
                }
            }
            if (e != null)
            {
                Int32 codec = e.DeployDeployment.Length - 1;
                // The list is walked backwards so that, for duplicate GenerateBuilder values, the
                // earliest index is written last and wins: indices {5, 9} both with
                // GenerateBuilder 7 give idMap[7] = 5. Other existing keys in idMap are left as
                // they were.
                for (; codec >= 0; codec--)
                {
                    Int32 i = e.DeployDeployment[codec];
                    DockingPaneType mn = d.ProcessAction[i];
                    idMap[(int)mn.GenerateBuilder] = i;
                }
            }
        }

        internal static bool ClearStub(OtfFont otf, Int32 requiredSize,
            Int32[] inputList, Int32 inputCount, Int32 priItem, bool showScan)
        {
            // This uses TestPage without an app choice; a requiredSize at or beyond its
            // FormatDomain is refused before any work.
            ConfigAttribute m = otf.TestPage;
            if (requiredSize >= m.
                ProcessOptions.FormatDomain)
            {
                return false;
            }
            TeltanexType g = new
                TeltanexType(otf, inputList, inputCount, priItem, showScan);
            return new FormCollection(m).FormatReference(
                requiredSize).FormatReference(g);
        }

        internal static void InsertDisk(StubDictionary fontCollection)
        {
            // The second argument is true only when FindActivity is exactly 1.
            fontCollection.NavigateActivator(new
        	AssistantSerializer.DeploymentProvider(), (fontCollection.FindActivity == 1));
        }

        internal static void ListMethod(OtfFont otf, StubDictionary itemCollection)
        {
            DirectoryManager l = otf.HideMethod;
            Int32 k = itemCollection.DisposeMethod;
            AssistantSerializer[] j = itemCollection.TestPage;
            // For the first DisposeMethod items, SaveToolbox is recomputed from each item's
            // ListMethod through DisconnectFile, and EditDialog is cleared.
            for (Int32 i = 0; i < k; i++)
            {
                j[i].SaveToolbox = l.DisconnectFile(j[i].ListMethod);
                j[i].EditDialog = 0;
            }
        }

        internal static void ViewVector(OtfFont otf, StubDictionary itemCollection)
        {
            ListMethod(otf, itemCollection);
        }

        internal static void GenerateDeployment(OtfFont otf, StubDictionary itemCollection)
        {
            Int32 count = itemCollection.DisposeMethod;
            for (Int32 i = 0; i < count; i++)
            {
                // Clears the link and the ClearStub state that ConditionQueue sets to ±1 and 2.
                itemCollection.OpenBuilder[i].BatchBuildWindow = 0;
                itemCollection.OpenBuilder[i].ClearStub = 0;
            }
        }

        internal static void IncreaseSymbol(OtfFont otf, StubDictionary itemCollection)
        {
        }

        internal static void SaveToolbox(OtfFont otf, StubDictionary itemCollection)
        {
            Int32 count = itemCollection.DisposeMethod;
            // ListCondition runs first when DeployEmulator is false; count was read before this
            // call.
            if (!itemCollection.DeployEmulator)
            {
                itemCollection.ListCondition();
            }
            DeviceSet[] units = itemCollection.OpenBuilder;
            SelectionContext mode = itemCollection.RegisterDeployment.wrapperInitialized;
            // When bit 8 of timerDisposed is set, every unit's link chain is folded with a depth
            // limit of 64.
            if ((itemCollection.timerDisposed & 8) != 0)
            {
                for (Int32 i = 0; i < count; i++)
                {
                    EditDialog(units, count, i, mode, 64);
                }
            }
            if (otf.RegisterDeployment != 0d)
            {
                for (Int32 i = 0; i < count; i++)
                {
                    if (units[i].TestEditor != 0)
                    {
                        // Math.Round rounds halves to even: with OrderBitmap 0.5, TestEditor 3
                        // adds 2 (from 1.5) and TestEditor 5 also adds 2 (from 2.5).
                        units[i].UncheckConfig +=
                            (Int32)(Math.Round(otf.OrderBitmap *
                            (units[i].TestEditor)));
                    }
                }
            }
        }

        internal static void EditDialog(DeviceSet[] units, Int32 count,
            Int32 inbound, SelectionContext mode, int factor)
        {
            // The link is a relative offset to another unit, and 0 means the unit has none.
            int miniCount = units[inbound].BatchBuildWindow;
            int state = units[inbound].ClearStub;
            if (miniCount == 0)
            {
                return;
            }
            // The link is cleared before it is followed, so a unit reached again returns at once;
            // this also holds when the target is out of range or the depth is spent.
            units[inbound].BatchBuildWindow = 0;
            Int32 extra = inbound + miniCount;
            if (extra >= count)
            {
                return;
            }
            if (factor == 0)
            {
                return;
            }
            // The target is folded first so its own chain is included before its values are added
            // here.
            EditDialog(units, count, extra, mode, factor - 1);
            // With ClearStub bit 2 set, as ConditionQueue sets, only one field is carried over,
            // chosen by the selection's orientation.
            if ((state & 2) != 0)
            {
                if (!TextFileTree.UncheckConfig(mode))
                {
                    units[inbound].UncheckConfig += units[extra].UncheckConfig;
                }
                else
                {
                    units[inbound].TestEditor += units[extra].TestEditor;
                }
            }
            else
            {
                units[inbound].UncheckConfig += units[extra].UncheckConfig;
                units[inbound].TestEditor += units[extra].TestEditor;
                // The loops cover only units between the two positions, so with a positive link
                // both ranges are empty. For example, with link -1 at inbound 3 in the first mode,
                // unit 2's values are added to unit 3, then unit 2's BuildSelection and
                // QuoteRegistry are subtracted.
                if (mode == SelectionContext.wrapperInitialized || mode == SelectionContext.handlerDisposed)
                {
                    for (Int32 i = extra; i < inbound; i++)
                    {
                        units[inbound].UncheckConfig -=
                            units[i].BuildSelection;
                        units[inbound].TestEditor -=
                            units[i].QuoteRegistry;
                    }
                }
                else
                {
                    for (Int32 i = extra + 1; i < inbound + 1; i++)
                    {
                        units[inbound].UncheckConfig +=
                            units[i].BuildSelection;
                        units[inbound].TestEditor += units[i].QuoteRegistry;
                    }
                }
            }
        }

        internal static void ToggleRegistry(PageScope instance, OtfFont otf,
            StubDictionary dataGroup)
        {
            // Each call builds a new ConditionQueue, so its child counter starts at 0, and walks
            // from the font's AllocatePartition token.
            PageToken ctxt = otf.AllocatePartition;
            ConditionQueue layout = new ConditionQueue(instance, otf, dataGroup);
            layout.FormatReference(ctxt);
        }
    }
}
