/*
 * Searches the font's two lookup tables, ClearServer or AttachConfig, and then adjusts per-entry
 * values of a TeltanexTree. Most methods choose the table by comparing a tag argument with
 * 0x47535542. AddOutline finds a ShowView index, and ListPage and the bounds-checked helpers use
 * that index to reach OrderDirectory items. DisposeMethod, DisconnectFile, CloneTextFile and
 * ReplaceGroup map between UncheckPath positions and their Publish values. A failed search reports
 * 0xFFFF, and ListPage skips its search when given 0xFFFF.
 */
namespace MivaFen.Mono {
    using System;
    using System.Collections.Generic;
    using MivaFen.Graphics.Fonts.Otf;

    /// <summary>
    /// Every method is static, and the only mutable shared field is the empty array in handlerID.
    /// </summary>
    class DeviceHelper {
        /// <summary>
        /// All three constants equal 65535, the same 0xFFFF that the methods below return for a
        /// failed lookup.
        /// </summary>
        internal const uint syncObjectHandle = ushort.MaxValue;
        internal const uint firstNode = ushort.MaxValue;
        internal const uint nodeInstance = ushort.MaxValue;
        /// <summary>
        /// UncheckNode returns this one zero-length instance whenever its index is out of range.
        /// </summary>
        internal static ushort[] handlerID = new ushort[0];

        /// <summary>
        /// Tries candidates in priority order: for each of the first handlerID values of
        /// nodeInstance it scans all of ShowView. An earlier candidate therefore wins even when a
        /// later one sits at a lower index: with candidates {A, B}, A at index 3 and B at index 0,
        /// nodeID is 3. A match returns true. If nothing matches, it falls back in turn to the
        /// first entry equal to MenuScope.childFont, then 0x64666C74, then MenuScope.queryCache,
        /// returning false with that index. If none of those is found, both outputs are 0xFFFF.
        /// </summary>
        internal static bool AddOutline(OtfFont syncObjectHandle, uint firstNode, uint[] nodeInstance, uint handlerID, out uint nodeID, out uint lastCaption) {
            ViewEventArgs handlerNode = firstNode == 0x47535542 ? syncObjectHandle.ClearServer.RebuildImage : syncObjectHandle.AttachConfig.RebuildImage; for (uint nodeIndex = 0; nodeIndex < handlerID; nodeIndex++) { for (uint index = 0; index < handlerNode.ShowView.Length; index++) { var finalParent = handlerNode.ShowView[index].SortPartition; if ((uint)finalParent == nodeInstance[nodeIndex]) { nodeID = index; lastCaption = nodeInstance[nodeIndex]; return true; } } } for (uint index = 0; index < handlerNode.ShowView.Length; index++) { var finalParent = handlerNode.ShowView[index].SortPartition; if (finalParent == MenuScope.childFont) { nodeID = index; lastCaption = 0x44464C54; return false; } } for (uint index = 0; index < handlerNode.ShowView.Length; index++) { if ((uint)handlerNode.ShowView[index].SortPartition == 0x64666C74) { nodeID = index; lastCaption = 0x64666C74; return false; } } for (uint index = 0; index < handlerNode.ShowView.Length; index++) { if (handlerNode.ShowView[index].SortPartition == MenuScope.queryCache) { nodeID = index; lastCaption = 0x6C61746E; return false; } } nodeID = 0xFFFF; lastCaption = 0xFFFF; return false;
        }
        
        /// <summary>
        /// nodeInstance is a ShowView index such as AddOutline's nodeID. In that entry it tries the
        /// first nodeID values of handlerID in order, scanning only the first DisposePath items for
        /// a matching CopyConfig, and returns true on a match. Otherwise an item with CopyConfig
        /// 0x64666C74 gives its index with false, and anything else gives 0xFFFF.
        /// </summary>
        internal static bool ListPage(OtfFont syncObjectHandle, uint firstNode, uint nodeInstance, uint[] handlerID, uint nodeID, out uint lastCaption) { if (nodeInstance != 0xFFFF) { ViewEventArgs nodeHandler = firstNode == 0x47535542 ? syncObjectHandle.ClearServer.RebuildImage : syncObjectHandle.AttachConfig.RebuildImage; for (uint index = 0; index < nodeID; index++) { for (uint nodeIndex = 0; nodeIndex < nodeHandler.ShowView[nodeInstance].PrintDockingPane.DisposePath; nodeIndex++) { if ((uint)nodeHandler.ShowView[nodeInstance].PrintDockingPane.OrderDirectory[nodeIndex].CopyConfig == handlerID[index]) { lastCaption = nodeIndex; return true; } } } for (uint index = 0; index < nodeHandler.ShowView[nodeInstance].PrintDockingPane.DisposePath; index++) { if ((uint)nodeHandler.ShowView[nodeInstance].PrintDockingPane.OrderDirectory[index].CopyConfig == 0x64666C74) { lastCaption = index; return false; } } } lastCaption = 0xFFFF; return false;
        }
        
        /// <summary>
        /// Tables are chosen only for tag 0x47535542 or 0x47504F53. After both indices pass the
        /// bounds check, it reads the item's AddBuilder list, whose values index UncheckPath, and
        /// returns the first value whose Publish equals nodeID. A null list, an index out of range
        /// or no match gives 0xFFFF and false.
        /// </summary>
        internal static bool DisconnectFile(OtfFont syncObjectHandle, uint firstNode, uint nodeInstance, uint handlerID, uint nodeID, out uint lastCaption) { ViewEventArgs syncObjectHandle2 = null; TextFileToken lookup = null; if (firstNode == 0x47535542) { syncObjectHandle2 = syncObjectHandle.ClearServer.RebuildImage; lookup = syncObjectHandle.ClearServer.ConnectPackage; } else if (firstNode == 0x47504F53) { syncObjectHandle2 = syncObjectHandle.AttachConfig.RebuildImage; lookup = syncObjectHandle.AttachConfig.ConnectPackage; } if (nodeInstance >= 0 && nodeInstance < syncObjectHandle2.ShowView.Length && handlerID >= 0 && handlerID < syncObjectHandle2.ShowView[nodeInstance].PrintDockingPane.OrderDirectory.Length) { ToolbarInvoker ruleElement = syncObjectHandle2.ShowView[(int)nodeInstance].PrintDockingPane.OrderDirectory[(int)handlerID].ViewBitmap; var registerPath = ruleElement.AddBuilder; if (registerPath != null) { var numNodes = registerPath.Length; for (uint index = 0; index < numNodes; index++) { var syntaxValues = registerPath[index]; if (nodeID == (uint)lookup.UncheckPath[syntaxValues].Publish) { lastCaption = syntaxValues; return true; } } } } lastCaption = 0xFFFF; return false;
        }
        
        /// <summary>
        /// Linear search for the first UncheckPath position whose Publish equals nodeInstance.
        /// </summary>
        internal static bool DisposeMethod(OtfFont syncObjectHandle, uint firstNode, uint nodeInstance, out uint handlerID) { TextFileToken stackLookup = firstNode == 0x47535542 ? syncObjectHandle.ClearServer.ConnectPackage : syncObjectHandle.AttachConfig.ConnectPackage; for (var iter = 0; iter < stackLookup.UncheckPath.Length; iter++) { if (nodeInstance == (uint)stackLookup.UncheckPath[iter].Publish) { handlerID = (uint)iter; return true; } } handlerID = 0xFFFF; return false;
        }
        
        /// <summary>
        /// ResolveActivity uses this same SplitDrive count, read from ClearServer, as its upper
        /// bound.
        /// </summary>
        internal static uint SelectTreeNode(OtfFont syncObjectHandle, uint firstNode) { var stackLookup = firstNode == 0x47535542 ? syncObjectHandle.ClearServer.CleanPath : syncObjectHandle.AttachConfig.CleanPath; return stackLookup.SplitDrive; }
        
        /// <summary>
        /// An index at or past the UncheckPath length yields the shared empty array instead of an
        /// exception.
        /// </summary>
        internal static ushort[] UncheckNode(OtfFont syncObjectHandle, uint firstNode, uint nodeInstance, uint handlerID) { TextFileToken lookup = firstNode == 0x47535542 ? syncObjectHandle.ClearServer.ConnectPackage : syncObjectHandle.AttachConfig.ConnectPackage; if (nodeInstance >= 0 && nodeInstance < lookup.UncheckPath.Length) return lookup.UncheckPath[nodeInstance].BuildXmlFile.AllocateEditor; return DeviceHelper.handlerID; }
        
        /// <summary>
        /// Does no search: it returns false with nodeID 0xFFFF and leaves handlerID unchanged.
        /// </summary>
        internal static bool DeleteNode(OtfFont syncObjectHandle, uint firstNode, int[] nodeInstance, ref uint handlerID, out uint nodeID) { nodeID = 0xFFFF; return false; }
        
        /// <summary>
        /// nodeID is the item's NavigateStub. lastCaption is that position's Publish, or 0 when
        /// nodeID is 0xFFFF. The method returns true exactly when nodeID is not 0xFFFF.
        /// </summary>
        internal static bool CloneTextFile(OtfFont syncObjectHandle, uint firstNode, uint nodeInstance, uint handlerID, out uint nodeID, out uint lastCaption) { TextFileToken lookup = firstNode == 0x47535542 ? syncObjectHandle.ClearServer.ConnectPackage : syncObjectHandle.AttachConfig.ConnectPackage; ViewEventArgs syncObjectHandle2 = firstNode == 0x47535542 ? syncObjectHandle.ClearServer.RebuildImage : syncObjectHandle.AttachConfig.RebuildImage; ToolbarInvoker ruleElement = null; if (nodeInstance >= 0 && nodeInstance < syncObjectHandle2.ShowView.Length && handlerID >= 0 && handlerID < syncObjectHandle2.ShowView[(int)nodeInstance].PrintDockingPane.OrderDirectory.Length) { ruleElement = syncObjectHandle2.ShowView[(int)nodeInstance].PrintDockingPane.OrderDirectory[(int)handlerID].ViewBitmap; } if (ruleElement != null) { nodeID = ruleElement.NavigateStub; lastCaption = nodeID == 0xFFFF ? 0 : (uint)lookup.UncheckPath[ruleElement.NavigateStub].Publish; } else { nodeID = 0xFFFF; lastCaption = 0; } return nodeID != 0xFFFF; }
        
        /// <summary>
        /// Maps Publish values to UncheckPath positions for one item, or for the entry's
        /// PublishAspect when handlerID is out of range; a nodeInstance out of range leaves the
        /// dictionary untouched. Because AddBuilder is walked backwards, the earliest position wins
        /// on duplicates: [7, 9], both with Publish 3, leave 3 mapped to 7. Existing keys are
        /// overwritten.
        /// </summary>
        internal static void ReplaceGroup(OtfFont syncObjectHandle, uint firstNode, uint nodeInstance, uint handlerID, Dictionary<int, int> nodeID) { TextFileToken lookup = firstNode == 0x47535542 ? syncObjectHandle.ClearServer.ConnectPackage : syncObjectHandle.AttachConfig.ConnectPackage; ViewEventArgs syncObjectHandle2 = firstNode == 0x47535542 ? syncObjectHandle.ClearServer.RebuildImage : syncObjectHandle.AttachConfig.RebuildImage; ToolbarInvoker ruleElement = null; if (nodeInstance >= 0 && nodeInstance < syncObjectHandle2.ShowView.Length) { if (handlerID >= 0 && handlerID < syncObjectHandle2.ShowView[(int)nodeInstance].PrintDockingPane.OrderDirectory.Length) { ruleElement = syncObjectHandle2.ShowView[(int)nodeInstance].PrintDockingPane.OrderDirectory[(int)handlerID].ViewBitmap; } else { ruleElement = syncObjectHandle2.ShowView[(int)nodeInstance].PrintDockingPane.PublishAspect; } } if (ruleElement != null) { var registerPath = ruleElement.AddBuilder; for (var index = registerPath.Length - 1; index >= 0; index--) { var syntaxValues = registerPath[index]; nodeID[(int)lookup.UncheckPath[syntaxValues].Publish] = syntaxValues; } } }
        
        /// <summary>
        /// Always uses ClearServer. A firstNode at or beyond its SplitDrive count returns false
        /// before any WindowSet is built.
        /// </summary>
        internal static bool ResolveActivity(OtfFont syncObjectHandle, int firstNode, int[] nodeInstance, int handlerID, int nodeID, bool lastCaption) { BitmapAttribute capScript = syncObjectHandle.ClearServer; if (firstNode >= capScript.CleanPath.SplitDrive) return false; WindowSet glyphEntry = new WindowSet(syncObjectHandle, nodeInstance, handlerID, nodeID, lastCaption); return new ToolbarQueue(capScript).AddOutline(firstNode).AddOutline(glyphEntry); }
        
        /// <summary>
        /// The flag passed to SortSelection is true only when CleanDockingPane is exactly 1.
        /// </summary>
        internal static void UncheckGroup(TeltanexTree syncObjectHandle) { syncObjectHandle.SortSelection(new QueueProvider.ViewQueue(), (syncObjectHandle.CleanDockingPane == 1)); }
        
        /// <summary>
        /// For the first AttachConfig entries of ClearServer, NavigateLine becomes the SortBuilder
        /// mapping of ResolveActivity and ExitActivity is reset to 0.
        /// </summary>
        internal static void FindPlugin(OtfFont syncObjectHandle, TeltanexTree firstNode) { DirectorySet straightTable = syncObjectHandle.SortBuilder; var vertVariantCount = firstNode.AttachConfig; var nodeVariants = firstNode.ClearServer; for (int index = 0; index < vertVariantCount; index++) { nodeVariants[index].NavigateLine = straightTable.Exit(nodeVariants[index].ResolveActivity); nodeVariants[index].ExitActivity = 0; } }

        /// <summary>
        /// Same effect as calling FindPlugin.
        /// </summary>
        internal static void DisableDevice(OtfFont syncObjectHandle, TeltanexTree firstNode) { FindPlugin(syncObjectHandle, firstNode); }

        /// <summary>
        /// Zeroes the offset and flags that TestAction reads, so TestAction then returns at once
        /// for these entries.
        /// </summary>
        internal static void NavigateLine(OtfFont syncObjectHandle, TeltanexTree firstNode) { var vertVariantCount = firstNode.AttachConfig; for (int index = 0; index < vertVariantCount; index++) { firstNode.ResolveAspect[index].CloneTextFile = (int)0; firstNode.ResolveAspect[index].ReplaceGroup = (int)0; } }
        
        /// <summary>
        /// Has no effect; both arguments are ignored.
        /// </summary>
        internal static void ExitActivity(OtfFont syncObjectHandle, TeltanexTree firstNode) { }
        
        /// <summary>
        /// Runs ChangeConnection first unless HideTeltanex is set. When bit 8 of activeColor is set,
        /// it resolves attachment chains up to 64 deep. The last step scales DeleteNode by
        /// EnableAssembly into UncheckNode. Math.Round rounds halves to even, so 2.5 adds 2 and 1.5
        /// adds 2.
        /// </summary>
        internal static void CloneReference(OtfFont syncObjectHandle, TeltanexTree firstNode) { var glyphCount = firstNode.AttachConfig; if (!firstNode.HideTeltanex) firstNode.ChangeConnection(); var glyphInfos = firstNode.ResolveAspect; var ljust = firstNode.AllocateMethod.firstNode; if ((firstNode.activeColor & 8) != 0) { for (int index = 0; index < glyphCount; index++) { TestAction(glyphInfos, glyphCount, index, ljust, 64); } } if (syncObjectHandle.AllocateMethod != 0) { for (int index = 0; index < glyphCount; index++) { if (glyphInfos[index].DeleteNode != (int)0) glyphInfos[index].UncheckNode += (int)Math.Round(syncObjectHandle.EnableAssembly * glyphInfos[index].DeleteNode); } } }
        
        /// <summary>
        /// Adds to an entry the sums of the entry its CloneTextFile offset points to. The offset is
        /// cleared first, so each entry is resolved at most once and a cycle stops. A target at or
        /// past firstNode, or a depth of 0, ends the walk. The target is resolved first so its sums
        /// are final before they are added. With flag bit 2, only DeleteNode or only UncheckNode is
        /// added. Otherwise both are added, then the entries in between are applied: for index 5
        /// and offset -2 the target is 3, and entries 3–4 are subtracted, or entries 4–5 added.
        /// </summary>
        internal static void TestAction(DialogQueue[] syncObjectHandle, int firstNode, int nodeInstance, LineInfo handlerID, int nodeID) { int parent = syncObjectHandle[nodeInstance].CloneTextFile; int actionFlags = syncObjectHandle[nodeInstance].ReplaceGroup; if (parent == 0) return; syncObjectHandle[nodeInstance].CloneTextFile = 0; int handlerIndex = nodeInstance + parent; if (handlerIndex >= firstNode) return; if (nodeID == 0) return; TestAction(syncObjectHandle, firstNode, handlerIndex, handlerID, nodeID - 1); if ((actionFlags & 2) != 0) { if (PackageConverter.DeleteNode(handlerID)) { syncObjectHandle[nodeInstance].DeleteNode += syncObjectHandle[handlerIndex].DeleteNode; } else { syncObjectHandle[nodeInstance].UncheckNode += syncObjectHandle[handlerIndex].UncheckNode; } } else { syncObjectHandle[nodeInstance].UncheckNode += syncObjectHandle[handlerIndex].UncheckNode; syncObjectHandle[nodeInstance].DeleteNode += syncObjectHandle[handlerIndex].DeleteNode; if (handlerID == LineInfo.firstNode || handlerID == LineInfo.handlerID) { for (var index = handlerIndex; index < nodeInstance; index++) { syncObjectHandle[nodeInstance].UncheckNode -= syncObjectHandle[index].DisposeMethod; syncObjectHandle[nodeInstance].DeleteNode -= syncObjectHandle[index].SelectTreeNode; } } else { for (var index = handlerIndex + 1; index < nodeInstance + 1; index++) { syncObjectHandle[nodeInstance].UncheckNode += syncObjectHandle[index].DisposeMethod; syncObjectHandle[nodeInstance].DeleteNode += syncObjectHandle[index].SelectTreeNode; } } }}
        
        /// <summary>
        /// Passes the font's ReduceResource buffer to the AddOutline of a new DockingPaneInvoker
        /// built over all three arguments.
        /// </summary>
        internal static void ListBuilder(FormLoader syncObjectHandle, OtfFont firstNode, TeltanexTree nodeInstance) { var buffer = firstNode.ReduceResource; DockingPaneInvoker ruleInstance = new DockingPaneInvoker(syncObjectHandle, firstNode, nodeInstance); ruleInstance.AddOutline(buffer); }
        }
}
