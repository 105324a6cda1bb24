/*
 * Parses the same five-ushort header and the same three offset-located children as the
 * DockingPaneInfo reader. Then, for each of five flags set on the AssemblyService, it fills one
 * index list from the Node's matching OrderClient entries. The replay methods walk a list in
 * ascending order and treat each index that passes a bounds test as a position in the
 * PageInvoker's InsertCondition. The entry at that position is used as a SymbolScope, and each
 * scope's output becomes the next scope's input. JoinDialog and EditImage read queryList, so they
 * work only after the Node block has been parsed.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Same header layout as DockingPaneInfo, plus lists of child indices gathered per TeltanexSite
    /// kind. Each list is filled once while parsing and later replayed by the matching method
    /// below.
    /// </summary>
    internal class ProjectDesigner : ViewCollection
    {
        private ushort lineAvailable;
        private ushort managerInitialized;
        private ushort addressInstance;
        private ushort optionsSet;
        /// <summary>
        /// Holds the header offset to the PageInvoker block. That block is parsed last, after the
        /// index lists are filled.
        /// </summary>
        private ushort namesHeader;
        private ActivatorCollection childNode;
        private Node queryList;
        private PageInvoker wrapperID;
        /// <summary>
        /// Filled for the RemoveProcess flag and replayed by NavigateSymbol.
        /// </summary>
        private System.Collections.Generic.List<int> addressCollection;
        /// <summary>
        /// Filled for the DisposeMethod flag and replayed by GenerateTreeNode.
        /// </summary>
        private System.Collections.Generic.List<int> activeLine;
        /// <summary>
        /// Filled for the ExitAssistant flag and replayed by SaveDialog.
        /// </summary>
        private System.Collections.Generic.List<int> nameInitialized;
        /// <summary>
        /// Filled for the EditSymbol flag and replayed by ExitXmlFile.
        /// </summary>
        private System.Collections.Generic.List<int> fontCount;
        /// <summary>
        /// Replayed by SearchResource.
        /// </summary>
        private System.Collections.Generic.List<int> queryAvailable;
        /// <summary>
        /// Replayed by ViewNode.
        /// </summary>
        private System.Collections.Generic.List<int> filterSet;
        /// <summary>
        /// Filled for the AttachNetwork flag and replayed by AllocateEditor on ushort arrays.
        /// </summary>
        private System.Collections.Generic.List<int> managerCache;
        /// <summary>
        /// Replayed by ToggleXmlFile on ushort arrays.
        /// </summary>
        private System.Collections.Generic.List<int> lockToken;

        /// <summary>
        /// Every list is created here, so none is null. A replay over a list that is still empty
        /// returns its input unchanged.
        /// </summary>
        internal ProjectDesigner()
        {
            dataLength = PaneManagerContextEditor.SaveLine( 1626562 );
            addressCollection = new System.Collections.Generic.List<int>();
            activeLine = new System.Collections.Generic.List<int>();
            nameInitialized = new System.Collections.Generic.List<int>();
            fontCount = new System.Collections.Generic.List<int>();
            queryAvailable = new System.Collections.Generic.List<int>();
            filterSet = new System.Collections.Generic.List<int>();
            managerCache = new System.Collections.Generic.List<int>();
            lockToken = new System.Collections.Generic.List<int>();
        }

        internal ushort ReduceBitmap
        {
            get
            {
                return lineAvailable;
            }
            set
            {
                lineAvailable = value;
            }
        }

        internal ushort ReplaceConfig
        {
            get
            {
                return managerInitialized;
            }
            set
            {
                managerInitialized = value;
            }
        }

        internal ushort DisableSolution
        {
            get
            {
                return addressInstance;
            }
            set
            {
                addressInstance = value;
            }
        }

        internal ushort DeleteCommand
        {
            get
            {
                return optionsSet;
            }
            set
            {
                optionsSet = value;
            }
        }

        internal ushort InsertStream
        {
            get
            {
                return namesHeader;
            }
            set
            {
                namesHeader = value;
            }
        }

        internal ActivatorCollection AttachProject
        {
            get
            {
                return childNode;
            }
            set
            {
                childNode = value;
            }
        }

        internal Node TestDirectory
        {
            get
            {
                return queryList;
            }
            set
            {
                queryList = value;
            }
        }

        internal PageInvoker LoadContext
        {
            get
            {
                return wrapperID;
            }
            set
            {
                wrapperID = value;
            }
        }

        /// <summary>
        /// Header and child parsing match DockingPaneInfo.QuotePackage. The index lists are filled
        /// between the Node step and the PageInvoker step.
        /// </summary>
        internal static ProjectDesigner QuotePackage(System.IO.Stream lineAvailable, uint managerInitialized, AssemblyService activeMessage)
        {
            long start = lineAvailable.Position;
            ProjectDesigner result = new ProjectDesigner();
            if (managerInitialized > (uint)PaneManagerContextEditor.SaveLine( 1626358 ))
                result.BatchBuild = ( start + managerInitialized > lineAvailable.Length ? 1 : 0 ) == PaneManagerContextEditor.SaveLine( 1626362 );
            result.lineAvailable = UpdateAddin( lineAvailable, ref result.uriToken );
            result.managerInitialized = UpdateAddin( lineAvailable, ref result.uriToken );
            result.addressInstance = UpdateAddin( lineAvailable, ref result.uriToken );
            result.optionsSet = UpdateAddin( lineAvailable, ref result.uriToken );
            result.namesHeader = UpdateAddin( lineAvailable, ref result.uriToken );
            lineAvailable.Seek( start + (long)(ulong)result.addressInstance, (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine( 1626366 ) );
            result.childNode = ActivatorCollection.QuotePackage( lineAvailable, PaneManagerContextEditor.SaveLine( 1626370 ) );
            lineAvailable.Seek( start + (long)(ulong)result.optionsSet, (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine( 1626374 ) );
            result.queryList = Node.QuotePackage( lineAvailable, PaneManagerContextEditor.SaveLine( 1626378 ), activeMessage );
            // These calls must stay after the Node parse because JoinDialog reads queryList. They
            // also come before the PageInvoker parse, which receives this object as an argument.
            if (activeMessage.RemoveProcess)
                result.JoinDialog( result.addressCollection, (TeltanexSite)PaneManagerContextEditor.SaveLine( 1626382 ) );
            if (activeMessage.DisposeMethod)
                result.JoinDialog( result.activeLine, (TeltanexSite)PaneManagerContextEditor.SaveLine( 1626386 ) );
            if (activeMessage.ExitAssistant)
                result.JoinDialog( result.nameInitialized, (TeltanexSite)PaneManagerContextEditor.SaveLine( 1626390 ) );
            if (activeMessage.EditSymbol)
                result.JoinDialog( result.fontCount, (TeltanexSite)PaneManagerContextEditor.SaveLine( 1626394 ) );
            if (activeMessage.AttachNetwork)
                result.JoinDialog( result.managerCache, (TeltanexSite)PaneManagerContextEditor.SaveLine( 1626398 ) );
            lineAvailable.Seek( start + (long)(ulong)result.namesHeader, (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine( 1626402 ) );
            // This object goes in the third argument and null in the fourth, the reverse of the
            // DockingPaneInfo call.
            result.wrapperID = PageInvoker.QuotePackage( lineAvailable, PaneManagerContextEditor.SaveLine( 1626406 ), result, null );
            return result;
        }

        /// <summary>
        /// Appends the matching OrderClient entries to the caller's list in their original order.
        /// The list is not cleared first, so repeated calls add to it.
        /// </summary>
        internal void EditImage(System.Collections.Generic.List<ActivatorInfo> lineAvailable, TeltanexSite managerInitialized)
        {
            for (int i = PaneManagerContextEditor.SaveLine( 1626410 ); i < queryList.OrderClient.Length; i += PaneManagerContextEditor.SaveLine( 1626414 ))
            {
                if (queryList.OrderClient[i].BuildBuilder == managerInitialized)
                    lineAvailable.Add( queryList.OrderClient[i] );
            }
        }

        /// <summary>
        /// Collects every AttachActivity.UncheckAddin value from the OrderClient entries of the
        /// given kind. The HashSet drops duplicates across entries, and the final sort gives a
        /// defined order, since HashSet enumeration order is unspecified. For example, entries
        /// holding 5,2 and 2,9 give the set {5,2,9} and then the list 2,5,9. Duplicate removal
        /// covers only this call; values are appended, so anything already in the list stays.
        /// </summary>
        internal void JoinDialog(System.Collections.Generic.List<int> lineAvailable, TeltanexSite managerInitialized)
        {
            System.Collections.Generic.HashSet<int> indices = new System.Collections.Generic.HashSet<int>();
            for (int i = PaneManagerContextEditor.SaveLine( 1626418 ); i < queryList.OrderClient.Length; i += PaneManagerContextEditor.SaveLine( 1626430 ))
            {
                if (queryList.OrderClient[i].BuildBuilder == managerInitialized)
                {
                    for (int j = PaneManagerContextEditor.SaveLine( 1626422 ); j < queryList.OrderClient[i].AttachActivity.UncheckAddin.Length; j += PaneManagerContextEditor.SaveLine( 1626426 ))
                        indices.Add( (int)queryList.OrderClient[i].AttachActivity.UncheckAddin[j] );
                }
            }
            lineAvailable.AddRange( indices );
            lineAvailable.Sort();
        }

        /// <summary>
        /// Feeds the input through each listed scope in list order. With indices 2 and 7, the
        /// result is the InsertCondition[7] scope's NavigateGroup applied to the InsertCondition[2]
        /// scope's NavigateGroup of the input.
        /// </summary>
        internal int NavigateSymbol(int lineAvailable)
        {
            int value = lineAvailable;
            for (int i = PaneManagerContextEditor.SaveLine( 1626434 ); i < addressCollection.Count; i += PaneManagerContextEditor.SaveLine( 1626446 ))
            {
                int index = addressCollection[i];
                // An index is used only if this test passes. Below a SaveLine threshold the
                // outcome is a fixed SaveLine value; otherwise the index must be less than
                // InsertCondition.Length.
                if ((byte)(index < PaneManagerContextEditor.SaveLine( 1626438 ) ? PaneManagerContextEditor.SaveLine( 1626442 ) : index < wrapperID.InsertCondition.Length ? 1 : 0) != 0)
                {
                    SymbolScope scope = wrapperID.InsertCondition[index] as SymbolScope;
                    value = scope.NavigateGroup( value );
                }
            }
            return value;
        }

        /// <summary>
        /// Applies the NavigateSymbol chain to the activeLine indices.
        /// </summary>
        internal int GenerateTreeNode(int lineAvailable)
        {
            int value = lineAvailable;
            for (int i = PaneManagerContextEditor.SaveLine( 1626450 ); i < activeLine.Count; i += PaneManagerContextEditor.SaveLine( 1626462 ))
            {
                int index = activeLine[i];
                if ((byte)(index < PaneManagerContextEditor.SaveLine( 1626454 ) ? PaneManagerContextEditor.SaveLine( 1626458 ) : index < wrapperID.InsertCondition.Length ? 1 : 0) != 0)
                {
                    SymbolScope scope = wrapperID.InsertCondition[index] as SymbolScope;
                    value = scope.NavigateGroup( value );
                }
            }
            return value;
        }

        /// <summary>
        /// Applies the NavigateSymbol chain to the nameInitialized indices.
        /// </summary>
        internal int SaveDialog(int lineAvailable)
        {
            int value = lineAvailable;
            for (int i = PaneManagerContextEditor.SaveLine( 1626466 ); i < nameInitialized.Count; i += PaneManagerContextEditor.SaveLine( 1626478 ))
            {
                int index = nameInitialized[i];
                if ((byte)(index < PaneManagerContextEditor.SaveLine( 1626470 ) ? PaneManagerContextEditor.SaveLine( 1626474 ) : index < wrapperID.InsertCondition.Length ? 1 : 0) != 0)
                {
                    SymbolScope scope = wrapperID.InsertCondition[index] as SymbolScope;
                    value = scope.NavigateGroup( value );
                }
            }
            return value;
        }

        /// <summary>
        /// Applies the NavigateSymbol chain to the fontCount indices.
        /// </summary>
        internal int ExitXmlFile(int lineAvailable)
        {
            int value = lineAvailable;
            for (int i = PaneManagerContextEditor.SaveLine( 1626482 ); i < fontCount.Count; i += PaneManagerContextEditor.SaveLine( 1626494 ))
            {
                int index = fontCount[i];
                if ((byte)(index < PaneManagerContextEditor.SaveLine( 1626486 ) ? PaneManagerContextEditor.SaveLine( 1626490 ) : index < wrapperID.InsertCondition.Length ? 1 : 0) != 0)
                {
                    SymbolScope scope = wrapperID.InsertCondition[index] as SymbolScope;
                    value = scope.NavigateGroup( value );
                }
            }
            return value;
        }

        /// <summary>
        /// Applies the NavigateSymbol chain to the queryAvailable indices.
        /// </summary>
        internal int SearchResource(int lineAvailable)
        {
            int value = lineAvailable;
            for (int i = PaneManagerContextEditor.SaveLine( 1626498 ); i < queryAvailable.Count; i += PaneManagerContextEditor.SaveLine( 1626510 ))
            {
                int index = queryAvailable[i];
                if ((byte)(index < PaneManagerContextEditor.SaveLine( 1626502 ) ? PaneManagerContextEditor.SaveLine( 1626506 ) : index < wrapperID.InsertCondition.Length ? 1 : 0) != 0)
                {
                    SymbolScope scope = wrapperID.InsertCondition[index] as SymbolScope;
                    value = scope.NavigateGroup( value );
                }
            }
            return value;
        }

        /// <summary>
        /// Applies the NavigateSymbol chain to the filterSet indices.
        /// </summary>
        internal int ViewNode(int lineAvailable)
        {
            int value = lineAvailable;
            for (int i = PaneManagerContextEditor.SaveLine( 1626514 ); i < filterSet.Count; i += PaneManagerContextEditor.SaveLine( 1626526 ))
            {
                int index = filterSet[i];
                if ((byte)(index < PaneManagerContextEditor.SaveLine( 1626518 ) ? PaneManagerContextEditor.SaveLine( 1626522 ) : index < wrapperID.InsertCondition.Length ? 1 : 0) != 0)
                {
                    SymbolScope scope = wrapperID.InsertCondition[index] as SymbolScope;
                    value = scope.NavigateGroup( value );
                }
            }
            return value;
        }

        /// <summary>
        /// The array version of the chain, where each passing scope's RebuildTreeNode maps the
        /// whole array. If no index passes the test, the caller's own array is returned rather than
        /// a copy.
        /// </summary>
        internal ushort[] AllocateEditor(ushort[] lineAvailable)
        {
            ushort[] values = lineAvailable;
            for (int i = PaneManagerContextEditor.SaveLine( 1626530 ); i < managerCache.Count; i += PaneManagerContextEditor.SaveLine( 1626542 ))
            {
                int index = managerCache[i];
                if ((byte)(index < PaneManagerContextEditor.SaveLine( 1626534 ) ? PaneManagerContextEditor.SaveLine( 1626538 ) : index < wrapperID.InsertCondition.Length ? 1 : 0) != 0)
                {
                    SymbolScope scope = wrapperID.InsertCondition[index] as SymbolScope;
                    values = scope.RebuildTreeNode( values );
                }
            }
            return values;
        }

        /// <summary>
        /// Works like AllocateEditor but follows the lockToken indices.
        /// </summary>
        internal ushort[] ToggleXmlFile(ushort[] lineAvailable)
        {
            ushort[] values = lineAvailable;
            for (int i = PaneManagerContextEditor.SaveLine( 1626546 ); i < lockToken.Count; i += PaneManagerContextEditor.SaveLine( 1626558 ))
            {
                int index = lockToken[i];
                if ((byte)(index < PaneManagerContextEditor.SaveLine( 1626550 ) ? PaneManagerContextEditor.SaveLine( 1626554 ) : index < wrapperID.InsertCondition.Length ? 1 : 0) != 0)
                {
                    SymbolScope scope = wrapperID.InsertCondition[index] as SymbolScope;
                    values = scope.RebuildTreeNode( values );
                }
            }
            return values;
        }
    }

}
