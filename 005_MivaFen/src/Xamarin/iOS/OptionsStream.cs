/*
 * Configures a MenuItemResolver with fixed flags, registers sets of four-part tag values on a
 * ConfigTable's EnableForm in a fixed order, and passes per-table data between its own methods
 * through a NodeService. ReplaceFile builds the NodeService, and GenerateOptions later reads it
 * back from DisableTreeNode to update a SymbolLayout's entries. ToolboxProvider walks a
 * SymbolLayout's entries in consecutive runs and marks one matching entry per run. NodeService
 * carries an int and an optional ServerAttribute between these steps.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    internal class OptionsStream : MenuItemResolver
    {
        /// <summary>
        /// Every instance starts with the same configuration: the inherited flags get fixed values,
        /// and filterInitialized and activePath are copied from static fields of MenuItemInvoker
        /// and ImageLayout.
        /// </summary>
        internal OptionsStream()
        {
            this.optionsCollection = true;

            this.parentFilter = false;

            this.logToken = true;

            this.urlSet = true;

            this.lastNames = false;

            this.wrapper = false;
            this.nextPropStore = true;
            this.previousGenerator = true;
            this.colorToken = false;

            this.filterInitialized = MenuItemInvoker.parentQuery;

            this.activePath = ImageLayout.activePath;
        }

        /// <summary>
        /// Each entry is built by ActivityHelper.DisposeDialog from four numbers, and CloseView
        /// registers the entries in array order, so reordering them reorders registration.
        /// </summary>
        private static uint[] propStoreHandle = new uint[]
        {
            ActivityHelper.DisposeDialog(114u, 107u, 114u, 102u),
            ActivityHelper.DisposeDialog(97u, 98u, 118u, 102u),
            ActivityHelper.DisposeDialog(98u, 108u, 119u, 102u),
            ActivityHelper.DisposeDialog(104u, 97u, 108u, 102u),
            ActivityHelper.DisposeDialog(112u, 115u, 116u, 102u),
            ActivityHelper.DisposeDialog(118u, 97u, 116u, 117u),
            ActivityHelper.DisposeDialog(99u, 106u, 99u, 116u)
        };
        /// <summary>
        /// Unlike the other two tables this one is internal, so other classes can read it;
        /// CloseView registers its entries with EmulatorInvoker.sessionCount as the flag.
        /// </summary>
        internal static uint[] childLine = new uint[]
        {
            ActivityHelper.DisposeDialog(105u, 115u, 111u, 108u),
            ActivityHelper.DisposeDialog(105u, 110u, 105u, 116u),
            ActivityHelper.DisposeDialog(109u, 101u, 100u, 105u),
            ActivityHelper.DisposeDialog(102u, 105u, 110u, 97u)
        };
        private static uint[] managerList = new uint[]
        {
            ActivityHelper.DisposeDialog(97u, 98u, 118u, 115u),
            ActivityHelper.DisposeDialog(98u, 108u, 119u, 115u),
            ActivityHelper.DisposeDialog(104u, 97u, 108u, 110u),
            ActivityHelper.DisposeDialog(112u, 114u, 101u, 115u),
            ActivityHelper.DisposeDialog(112u, 115u, 116u, 115u)
        };
        /// <summary>
        /// Each NavigateAction call passes a tag, a flag cast to UInt32 and the count 1. The
        /// DetachQueue calls, some with new objects and some with null, are interleaved between
        /// them, so moving a NavigateAction past one changes which DetachQueue call precedes it.
        /// </summary>
        internal override void CloseView(TextFileCollection sessionCount)
        {
            sessionCount.EnableForm.NavigateAction(ActivityHelper.DisposeDialog(115u, 116u, 99u, 104u), (UInt32)(EmulatorInvoker.sessionCount), 1);

            sessionCount.EnableForm.DetachQueue(new AssistantTree());

            sessionCount.EnableForm.NavigateAction(ActivityHelper.DisposeDialog(99u, 99u, 109u, 112u), (UInt32)(EmulatorInvoker.optionsCollection), 1);

            sessionCount.EnableForm.NavigateAction(ActivityHelper.DisposeDialog(108u, 111u, 99u, 108u), (UInt32)(EmulatorInvoker.optionsCollection), 1);

            sessionCount.EnableForm.DetachQueue(null);

            sessionCount.EnableForm.DetachQueue(new VectorConverter());

            sessionCount.EnableForm.NavigateAction(ActivityHelper.DisposeDialog(108u, 111u, 99u, 108u), (UInt32)(EmulatorInvoker.nextPropStore), 1);

            sessionCount.EnableForm.NavigateAction(ActivityHelper.DisposeDialog(99u, 99u, 109u, 112u), (UInt32)(EmulatorInvoker.nextPropStore), 1);

            sessionCount.EnableForm.NavigateAction(ActivityHelper.DisposeDialog(110u, 117u, 107u, 116u), (UInt32)(EmulatorInvoker.nextPropStore), 1);

            // The two flags are combined with bitwise OR, so this tag is registered with both at
            // once.
            sessionCount.EnableForm.NavigateAction(ActivityHelper.DisposeDialog(97u, 107u, 104u, 110u), (UInt32)(EmulatorInvoker.nextPropStore | EmulatorInvoker.optionsCollection), 1);

            sessionCount.EnableForm.DetachQueue(new SelectionTable());

            sessionCount.EnableForm.NavigateAction(ActivityHelper.DisposeDialog(114u, 112u, 104u, 102u), (UInt32)(EmulatorInvoker.nextPropStore | EmulatorInvoker.optionsCollection), 1);

            sessionCount.EnableForm.DetachQueue(new TreeNodeSet());

            sessionCount.EnableForm.DetachQueue(new SelectionTable());

            sessionCount.EnableForm.NavigateAction(ActivityHelper.DisposeDialog(112u, 114u, 101u, 102u), (UInt32)(EmulatorInvoker.nextPropStore | EmulatorInvoker.optionsCollection), 1);

            sessionCount.EnableForm.DetachQueue(new ToolboxProvider());

            // All seven propStoreHandle tags are registered with the combined flags, in array
            // order.
            for (int I = 0; I < propStoreHandle.Length; I++)
            {
                sessionCount.EnableForm.NavigateAction(propStoreHandle[I], (UInt32)(EmulatorInvoker.nextPropStore | EmulatorInvoker.optionsCollection), 1);
            }

            sessionCount.EnableForm.DetachQueue(new TextFileDictionary());

            sessionCount.EnableForm.DetachQueue(null);
            // The childLine tags are registered between two DetachQueue(null) calls.
            for (int I = 0; I < childLine.Length; I++)
            {
                sessionCount.EnableForm.NavigateAction(childLine[I], (UInt32)(EmulatorInvoker.sessionCount), 1);
            }
            sessionCount.EnableForm.DetachQueue(null);

            for (int I = 0; I < managerList.Length; I++)
            {
                sessionCount.EnableForm.NavigateAction(managerList[I], (UInt32)(EmulatorInvoker.optionsCollection), 1);
            }
        }

        /// <summary>
        /// The returned NodeService is what GenerateOptions later casts DisableTreeNode back to.
        /// </summary>
        internal override object ReplaceFile(ConfigTable sessionCount)
        {
            NodeService ResultState = new NodeService();

            ResultState.sessionCount = sessionCount.EditDevice.ReduceMenu((LineCollection)(int)ActivityHelper.DisposeDialog(114u, 112u, 104u, 102u));

            // ResultState.activePath is set only when EditVector returns true; otherwise it stays
            // null, and GenerateOptions skips ProcessContext.GenerateOptions for that case.
            if (QueueDesigner.EditVector(sessionCount.BuildSymbol.EnableToolbar))
            {
                ProcessContext processContext = new ProcessContext();
                ResultState.activePath = (ServerAttribute)(processContext.ReplaceFile(sessionCount));
            }

            return ResultState;
        }

        internal override void NavigateDrive(ConfigTable sessionCount, SymbolLayout activePath, MivaFen.Graphics.Fonts.Otf.OtfFont filterInitialized)
        {
            this.ProcessIcon(sessionCount, activePath, filterInitialized);
        }

        /// <summary>
        /// parentQuery is set to 0 first so the out parameter is assigned even on the early false
        /// return.
        /// </summary>
        internal override bool RemovePackage(SelectionToken sessionCount, int activePath, int filterInitialized, out int parentQuery)
        {
            parentQuery = 0;

            if (BookmarkHelper.ExitEditor(ConfigSettings.OpenAddin(activePath)))
            {
                return false;
            }

            // On this path the result and parentQuery come entirely from NavigateNode.
            return sessionCount.NavigateNode(activePath, filterInitialized, out parentQuery);
        }

        internal override void GenerateOptions(ConfigTable sessionCount, SymbolLayout activePath, MivaFen.Graphics.Fonts.Otf.OtfFont filterInitialized)
        {
            // The cast throws InvalidCastException if DisableTreeNode holds anything other than a
            // NodeService, such as the object ReplaceFile returns.
            NodeService LookupMouse = (NodeService)(sessionCount.DisableTreeNode);

            if (LookupMouse.activePath != null)
            {
                ProcessContext.GenerateOptions(LookupMouse.activePath, activePath, sessionCount.BuildSymbol.EnableToolbar);
            }

            int QueueDialog = activePath.RebuildSelection;
            SelectionList[] IndentHelper = activePath.BuildSymbol;

            // RebuildSelection is the loop count, so the BuildSymbol array must hold at least that
            // many entries.
            for (int I = 0; I < QueueDialog; I++)
            {
                IndentHelper[I].BuildSymbol = NodeAttribute.ShowResource(IndentHelper[I].NavigateEditor);
            }
        }
    }

    internal class ToolboxProvider : FunctionEditor
    {
        public ToolboxProvider()
        {
        }

        /// <summary>
        /// Entries are handled in runs: RemovePackage(O) gives the end of the run that starts at O.
        /// Within each run, only the first entry whose SortDisk is true gets BuildSymbol 22. For
        /// example, with RebuildSelection 5, RemovePackage(0) = 2 and RemovePackage(2) = 5, entries
        /// 0–1 and then 2–4 are scanned, and the loop stops once O reaches 5. The method always
        /// returns false.
        /// </summary>
        public bool UncheckTemplate(ConfigTable sessionCount, MivaFen.Graphics.Fonts.Otf.OtfFont activePath, SymbolLayout filterInitialized)
        {
            SelectionList[] QueueDialog = filterInitialized.BuildSymbol;
            int I = filterInitialized.RebuildSelection;
            int O = 0;
            // If there are no entries, IndentHelper is 0 and the while loop never runs.
            int IndentHelper = I != 0 ? filterInitialized.RemovePackage(0) : 0;
            while (O < I)
            {
                for (int Y = O; Y < IndentHelper; Y++)
                {
                    if (QueueDialog[Y].SortDisk())
                    {
                        QueueDialog[Y].BuildSymbol = 22;
                        break;
                    }
                }
                O = IndentHelper;
                // RemovePackage is also called when O has reached the count, just before the loop
                // test ends the walk.
                IndentHelper = filterInitialized.RemovePackage(O);
            }
            return false;
        }
    }
    
    /// <summary>
    /// Holds the value ReplaceFile reads through ReduceMenu, plus a ServerAttribute that stays null
    /// unless EditVector succeeded.
    /// </summary>
    internal class NodeService
    {
        internal int sessionCount;
        internal ServerAttribute activePath;
        public NodeService()
        {
        }
    }
}
