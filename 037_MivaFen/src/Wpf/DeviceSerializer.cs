/*
 * Static lookup helpers over an OtfFont's two layout tables, chosen per call by a tag: 0x47504F53U
 * selects TestFunction and other tags select HideEditor, though ListVector accepts only two exact
 * tags. InsertAspect yields an index into ConnectPane.QuoteStub. EnableFile takes that index and
 * yields a position in its ProcessOptions.IncreaseDeployment. ListVector, SplitView and
 * GenerateView take both indices to reach that entry's CheckRegistry and resolve indices into
 * DeleteVector.HideOutline. Failed lookups report 0xffff. The remaining methods run passes over a
 * TeltanexHelper's tuple arrays.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core.Cos;
using MivaFen.Core;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Content.ContentOperators;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Otf.Tables;

namespace MivaFen.Wpf
{
    internal class DeviceSerializer
    {
        /// <summary>
        /// Sentinels written to out parameters when nothing is found. EnableFile also reads an
        /// incoming 0xffff index as "no entry" and skips its search.
        /// </summary>
        internal const uint invalidListCollection = 0xffff;
        internal const uint invalidRegion = 0xffff;
        internal const uint invalidModifier = 0xffff;
        /// <summary>
        /// Zero-length array that InsertAction returns for any out-of-range index, so those calls
        /// all get this one instance rather than null.
        /// </summary>
        internal static readonly ushort[] recordValue = new ushort[0];

        /// <summary>
        /// Returns true only for a match on one of the first nextTimer values in currentNames. The
        /// outer loop runs over the requested values, so their order sets priority, not QuoteStub
        /// order: requesting [B, A] when A sits at 0 and B at 3 gives index 3 and B. Otherwise it
        /// tries three fixed values in turn, reporting the index found and a constant tag but
        /// returning false. If none is found, both outs are 0xffff.
        /// </summary>
        internal static bool InsertAspect(OtfFont queryToken, uint dataInitialized, uint[] currentNames, uint nextTimer, out uint activeValues, out uint parentNames)
        {
            var config = (dataInitialized != 0x47504F53U)
                ? queryToken.HideEditor.ConnectPane : queryToken.TestFunction.ConnectPane;
            for (uint j = 0; j < nextTimer; ++j)
            {
                for (uint i = 0; i < config.QuoteStub.Length; ++i)
                {
                    if ((uint)config.QuoteStub[i].SplitDatabase == currentNames[j])
                    {
                        activeValues = i;
                        parentNames = currentNames[j];
                        return true;
                    }
                }
            }

            for (uint i = 0; i < config.QuoteStub.Length; ++i)
            {
                if (config.QuoteStub[i].SplitDatabase == EditorEventArgs.currentPropStore)
                {
                    activeValues = i;
                    parentNames = 0x44464C54U;
                    return false;
                }
            }

            for (uint i = 0; i < config.QuoteStub.Length; ++i)
            {
                if(config.QuoteStub[i].SplitDatabase == (EditorEventArgs)0x64666C74)
                {
                    activeValues = i;
                    parentNames = 0x64666C74U;
                    return false;
                }
            }

            for (uint i = 0; i < config.QuoteStub.Length; ++i)
            {
                if (config.QuoteStub[i].SplitDatabase == EditorEventArgs.currentFont)
                {
                    activeValues = i;
                    parentNames = 0x6C61746EU;
                    return false;
                }
            }

            activeValues = invalidListCollection;
            parentNames = invalidRegion;
            return false;
        }

        /// <summary>
        /// Searches only the first CheckXmlFile entries under QuoteStub[currentNames], trying the
        /// requested values in the given order. A requested match returns true. A match on
        /// 0x64666C74 returns its position with false. Otherwise the out is 0xffff.
        /// </summary>
        internal static bool EnableFile(OtfFont queryToken, uint dataInitialized, uint currentNames, uint[] nextTimer, uint activeValues, out uint parentNames)
        {
            if (currentNames != DeviceSerializer.invalidListCollection)
            {
                var config = (dataInitialized == 0x47504F53U)
                    ? queryToken.TestFunction.ConnectPane
                    : queryToken.HideEditor.ConnectPane;
                for (uint j = 0; j < activeValues; ++j)
                {
                    for (uint i = 0; i < config.QuoteStub[currentNames].ProcessOptions.CheckXmlFile; ++i)
                    {
                        if ((uint)config.QuoteStub[currentNames].ProcessOptions.IncreaseDeployment[i].NavigateAddin == nextTimer[j])
                        {
                            parentNames = i;
                            return true;
                        }
                    }
                }

                for (uint i = 0; i < config.QuoteStub[currentNames].ProcessOptions.CheckXmlFile; ++i)
                {
                    if (config.QuoteStub[currentNames].ProcessOptions.IncreaseDeployment[i].NavigateAddin == (PluginConverter)0x64666C74)
                    {
                        parentNames = i;
                        return false;
                    }
                }
            }

            parentNames = invalidModifier;
            return false;
        }

        internal static bool ListVector(OtfFont queryToken, uint dataInitialized, uint currentNames, uint nextTimer, uint activeValues, out uint parentNames)
        {
            MenuItemInfo functionList = null;
            NetworkSite dockingManager = null;

            if (dataInitialized == 0x47504F53U)
            {
                functionList = queryToken.TestFunction.ConnectPane;
                dockingManager = queryToken.TestFunction.DeleteVector;
            }

            else if (dataInitialized == 0x47535542U)
            {
                functionList = queryToken.HideEditor.ConnectPane;
                dockingManager = queryToken.HideEditor.DeleteVector;
            }

            // Both indices are bounds-checked, so an out-of-range pair falls through to the 0xffff
            // result instead of throwing.
            if (currentNames >= 0 && currentNames < functionList.QuoteStub.Length && nextTimer >= 0 && nextTimer < functionList.QuoteStub[currentNames].ProcessOptions.IncreaseDeployment.Length)
            {
                var testContition = functionList.QuoteStub[currentNames].ProcessOptions.IncreaseDeployment[nextTimer].CheckRegistry;
                if (testContition.BuildOutline != null)
                {
                    for (uint i = 0; i < testContition.BuildOutline.Length; ++i)
                    {
                        // The out value is this stored HideOutline index, not the position within
                        // BuildOutline. The first listed entry whose LoadForm equals activeValues
                        // wins.
                        int dockingPaneIndex = testContition.BuildOutline[i];
                        if (activeValues == (uint)dockingManager.HideOutline[dockingPaneIndex].LoadForm)
                        {
                            parentNames = (uint)dockingPaneIndex;
                            return true;
                        }
                    }
                }
            }

            parentNames = invalidModifier;
            return false;
        }

        /// <summary>
        /// Scans every HideOutline entry, not just those listed for one QuoteStub entry, and
        /// reports the first index whose LoadForm matches.
        /// </summary>
        internal static bool DetachTeltanex(OtfFont queryToken, uint dataInitialized, uint currentNames, out uint nextTimer)
        {
            var dockingManager = (dataInitialized == 0x47504F53U) ? queryToken.TestFunction.DeleteVector : queryToken.HideEditor.DeleteVector;
            for (int i = 0, imax = dockingManager.HideOutline.Length; i < imax; ++i)
            {
                if(currentNames == (uint)dockingManager.HideOutline[i].LoadForm)
                {
                    nextTimer = (uint)i;
                    return true;
                }
            }

            nextTimer = invalidModifier;
            return false;
        }

        internal static uint DeployCommand(OtfFont queryToken, uint dataInitialized)
        {
            var functionList = (dataInitialized == 0x47504F53U) ? queryToken.TestFunction.ConnectDeployment : queryToken.HideEditor.ConnectDeployment;
            return functionList.ShowXmlFile;
        }

        /// <summary>
        /// An index at or beyond HideOutline.Length yields the shared empty recordValue instead of
        /// an exception.
        /// </summary>
        internal static ushort[] InsertAction(OtfFont queryToken, uint dataInitialized, uint currentNames, uint nextTimer)
        {
            var dockingManager = (dataInitialized == 0x47504F53U) ? queryToken.TestFunction.DeleteVector : queryToken.HideEditor.DeleteVector;
            if (currentNames < dockingManager.HideOutline.Length)
            {
                return dockingManager.HideOutline[currentNames].DetachAddin.ConnectPath;
            }

            return recordValue;
        }

        internal static bool OrderVector(OtfFont queryToken, uint dataInitialized, int[] currentNames, ref uint nextTimer, out uint activeValues)
        {
            activeValues = invalidModifier;
            return false;
        }

        /// <summary>
        /// Returns true only when a CheckRegistry entry exists and its ClonePage is not 0xffff.
        /// parentNames gets that HideOutline entry's LoadForm, or 0 when there is no usable
        /// ClonePage.
        /// </summary>
        internal static bool SplitView(OtfFont queryToken, uint dataInitialized, uint currentNames, uint nextTimer, out uint activeValues, out uint parentNames)
        {
            var dockingManager = (dataInitialized == 0x47504F53U) ? queryToken.TestFunction.DeleteVector : queryToken.HideEditor.DeleteVector;
            var functionList = (dataInitialized == 0x47504F53U) ? queryToken.TestFunction.ConnectPane : queryToken.HideEditor.ConnectPane;
            ConditionSettings testCondition = null;
            if (currentNames >= 0 && currentNames < functionList.QuoteStub.Length && nextTimer >= 0 && nextTimer < functionList.QuoteStub[currentNames].ProcessOptions.IncreaseDeployment.Length)
            {
                testCondition = functionList.QuoteStub[currentNames].ProcessOptions.IncreaseDeployment[nextTimer].CheckRegistry;
            }

            if (testCondition != null)
            {
                activeValues = testCondition.ClonePage;
                parentNames = (uint)((activeValues == invalidModifier) ? 0 : dockingManager.HideOutline[testCondition.ClonePage].LoadForm);
            }
            else
            {
                activeValues = invalidModifier;
                parentNames = 0;
            }

            return activeValues != invalidModifier;
        }

        /// <summary>
        /// Maps LoadForm to HideOutline index for each index in BuildOutline, overwriting keys
        /// already in the dictionary. If nextTimer is out of range, the entry's UpdatePartition is
        /// used instead. Entries are visited last to first, so for a duplicate LoadForm the
        /// earliest listed index is kept: indices [7, 2] both with LoadForm 5 leave 5 → 7.
        /// </summary>
        internal static void GenerateView(OtfFont queryToken, uint dataInitialized, uint currentNames, uint nextTimer, Dictionary<int, int> activeValues)
        {
            var dockingManager = (dataInitialized == 0x47504F53U) ? queryToken.TestFunction.DeleteVector : queryToken.HideEditor.DeleteVector;
            var functionList = (dataInitialized == 0x47504F53U) ? queryToken.TestFunction.ConnectPane : queryToken.HideEditor.ConnectPane;
            ConditionSettings testCondition = null;
            if (currentNames >= 0 && currentNames < functionList.QuoteStub.Length)
            {
                if (nextTimer >= 0 && nextTimer < functionList.QuoteStub[currentNames].ProcessOptions.IncreaseDeployment.Length)
                {
                    testCondition = functionList.QuoteStub[currentNames].ProcessOptions.IncreaseDeployment[nextTimer].CheckRegistry;
                }
                else
                {
                    testCondition = functionList.QuoteStub[currentNames].ProcessOptions.UpdatePartition;
                }
            }

            if (testCondition != null)
            {
                for (var i = testCondition.BuildOutline.Length - 1; i >= 0; --i)
                {
                    var dockingPaneIndex = testCondition.BuildOutline[i];
                    activeValues[(int)dockingManager.HideOutline[dockingPaneIndex].LoadForm] = dockingPaneIndex;
                }
            }
        }

        /// <summary>
        /// An index at or beyond TestFunction's ShowXmlFile count gives false. Otherwise the result
        /// comes from a TeltanexType over TestFunction, selected by that index and then given a
        /// QueueQueue built from the remaining arguments. This helper always uses TestFunction,
        /// whatever the tag.
        /// </summary>
        internal static bool ListPath(OtfFont queryToken, int dataInitialized, int[] currentNames, int nextTimer, int activeValues, bool parentNames)
        {
            var table = queryToken.TestFunction;
            if (dataInitialized >= table.ConnectDeployment.ShowXmlFile)
            {
                return false;
            }

            var valueEdit = new QueueQueue(queryToken, currentNames, nextTimer, activeValues, parentNames);
            return new TeltanexType(table).InsertAspect(dataInitialized).InsertAspect(valueEdit);
        }

        /// <summary>
        /// The flag passed with the new QueueInvoker is true only when CloseSymbol is exactly 1.
        /// </summary>
        internal static void InsertMenuItem(TeltanexHelper queryToken)
        {
            queryToken.OrderImage(new ImageSite.QueueInvoker(), queryToken.CloseSymbol == 1);
        }

        /// <summary>
        /// For each of the first BatchBuildIcon tuples, replaces EditAssistant with what the font's
        /// DisposeServer maps from InsertMenuItem, and resets RegisterPackage to 0.
        /// </summary>
        internal static void ConnectFile(OtfFont queryToken, TeltanexHelper dataInitialized)
        {
            var lookupList = queryToken.DisposeServer;
            var tupleCount = dataInitialized.BatchBuildIcon;
            var tuples = dataInitialized.HideEditor;
            for (var i = 0; i < tupleCount; ++i)
            {
                tuples[i].EditAssistant = lookupList.PrintStream(tuples[i].InsertMenuItem);
                tuples[i].RegisterPackage = 0;
            }
        }

        internal static void DisconnectAspect(OtfFont queryToken, TeltanexHelper dataInitialized)
        {
            ConnectFile(queryToken, dataInitialized);
        }

        /// <summary>
        /// Zeroes the offset (GenerateView) and flags (ListPath) that NavigateIcon reads. After
        /// this pass, NavigateIcon returns at once for these entries.
        /// </summary>
        internal static void AttachQueue(OtfFont queryToken, TeltanexHelper dataInitialized)
        {
            var tupleCount = dataInitialized.BatchBuildIcon;
            for (var i = 0; i < tupleCount; ++i)
            {
                dataInitialized.HideReference[i].GenerateView = 0;
                dataInitialized.HideReference[i].ListPath = 0;
            }
        }

        internal static void EditAssistant(OtfFont queryToken, TeltanexHelper dataInitialized)
        {
        }

        /// <summary>
        /// Runs in order. First, DisposeStub is called when RegisterMenuItem is false. Next, if bit
        /// 8 of windowCount is set, each tuple's offset link is resolved through NavigateIcon with
        /// a depth limit of 64. Finally, if the font's RegisterMenuItem is non-zero, scaled
        /// SplitView values are added into OrderVector.
        /// </summary>
        internal static void RegisterPackage(OtfFont queryToken, TeltanexHelper dataInitialized)
        {
            var tupleCount = dataInitialized.BatchBuildIcon;
            if (!dataInitialized.RegisterMenuItem)
            {
                dataInitialized.DisposeStub();
            }

            var tuples = dataInitialized.HideReference;
            var tag = dataInitialized.HideDisk.dataInitialized;
#pragma warning disable 0162
            if ((dataInitialized.windowCount & 8) != 0)
            {
                for (var i = 0; i < tupleCount; ++i)
                {
                    DeviceSerializer.NavigateIcon(tuples, tupleCount, i, tag, 64);
                }
            }
#pragma warning restore 0162

            if (queryToken.RegisterMenuItem != 0.0)
            {
                for (var i = 0; i < tupleCount; ++i)
                {
                    if (tuples[i].SplitView != 0)
                    {
                        // Math.Round uses banker's rounding: HideDisk 0.5 with SplitView 3 gives
                        // 1.5 → 2, and with SplitView 5 gives 2.5 → 2.
                        tuples[i].OrderVector += (int)Math.Round(queryToken.HideDisk * tuples[i].SplitView);
                    }
                }
            }
        }

        /// <summary>
        /// Folds entry k = currentNames + GenerateView into this entry. The offset is cleared
        /// first, so each entry is handled at most once and later visits from RegisterPackage's
        /// loop add nothing twice. An offset reaching dataInitialized or beyond, or a depth of 0,
        /// stops here. k is resolved recursively first, so chained links contribute their
        /// accumulated values.
        /// </summary>
        internal static void NavigateIcon(SelectionDesigner[] queryToken, int dataInitialized, int currentNames, FunctionTree nextTimer, int activeValues)
        {
            var gdefFlags = queryToken[currentNames].GenerateView;
            var gposFlags = queryToken[currentNames].ListPath;
            if (gdefFlags == 0)
            {
                return;
            }

            queryToken[currentNames].GenerateView = 0;

            var k = currentNames + gdefFlags;

            if (k >= dataInitialized)
            {
                return;
            }

            if (activeValues == 0)
            {
                return;
            }

            NavigateIcon(queryToken, dataInitialized, k, nextTimer, activeValues - 1);

#pragma warning disable 0162
            // Bit 2 of ListPath limits the transfer to one of the two values, chosen by
            // Connection.OrderVector for nextTimer.
            if ((gposFlags & 2) != 0)
            {
                if (Connection.OrderVector(nextTimer))
                {
                    queryToken[currentNames].SplitView += queryToken[k].SplitView;
                }
                else
                {
                    queryToken[currentNames].OrderVector += queryToken[k].OrderVector;
                }
            }
            else
            {
                queryToken[currentNames].OrderVector += queryToken[k].OrderVector;
                queryToken[currentNames].SplitView += queryToken[k].SplitView;
                // For these two nextTimer values, DeployCommand and InsertAction of entries k
                // through currentNames - 1 are subtracted. This happens only for a negative
                // offset: currentNames 4 with offset -2 gives k 2 and subtracts entries 2 and 3.
                if (nextTimer == FunctionTree.dataInitialized || nextTimer == FunctionTree.nextTimer)
                {
                    for (var i = k; i < currentNames; ++i)
                    {
                        queryToken[currentNames].OrderVector -= queryToken[i].DeployCommand;
                        queryToken[currentNames].SplitView -= queryToken[i].InsertAction;
                    }
                    return;
                }
                else
                {
                    // Otherwise, entries k + 1 through currentNames are added, again only for a
                    // negative offset: currentNames 4 with offset -2 adds entries 3 and 4.
                    for (var i = k + 1; i < currentNames + 1; ++i)
                    {
                        queryToken[currentNames].OrderVector += queryToken[i].DeployCommand;
                        queryToken[currentNames].SplitView += queryToken[i].InsertAction;
                    }
                }
            }
#pragma warning restore 0162
        }

        /// <summary>
        /// Hands the font's BatchBuildIcon to a ToolboxResolver built over the three arguments.
        /// </summary>
        internal static void RemoveDevice(PaneCollection queryToken, OtfFont dataInitialized, TeltanexHelper currentNames)
        {
            var tag = dataInitialized.BatchBuildIcon;
            var arg = new ToolboxResolver(queryToken, dataInitialized, currentNames);
            arg.InsertAspect(tag);
        }
    }
}
