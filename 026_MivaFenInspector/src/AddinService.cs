/*
 * Rewrites the JoinEmulator values of a PackageSettings' VectorTree items by running two
 * table-driven state machines side by side. The static constructor builds all tables once from
 * SaveLine and ToggleDatabase keys: four int[][] replacement tables, two start-state arrays
 * indexed by CommandFactory, and two transition tables indexed by current state and ServerStack
 * class. SaveStub walks the items in order and classifies each one with QuoteToolbox. One class
 * resets both states through UncheckDirectory. Any other class steps both states, picks a
 * TemplateConverter action and passes the value to UnregisterWindow, which checks candidates
 * against a NetworkDictionary before replacing it.
 */
namespace MivaFen.Inspector
{
    partial class AddinService : PluginManager
    {
        /// <summary>
        /// UnregisterWindow chooses one of these four replacement tables by TemplateConverter. Each
        /// row holds a value to match and two candidate replacements, at columns given by SaveLine.
        /// Rows whose index no LoadTable key names stay null.
        /// </summary>
        private static int[][] logHeader;
        private static int[][] sessionEnabled;
        private static int[][] dataHeader;
        private static int[][] categorySet;
        /// <summary>
        /// These are start states after a reset. SaveStub indexes nextWrapper and idAvailable by
        /// the CommandFactory from UncheckDirectory. Before the first reset it uses a fixed
        /// SaveLine index.
        /// </summary>
        private static ToolbarEditor[] nextWrapper;
        /// <summary>
        /// These are transition tables: managerEnabled[toolbar state][ServerStack] and
        /// rootWindow[designer state][ServerStack]. Each entry gives one machine's action and its
        /// next state. A slot its row loader does not fill is null.
        /// </summary>
        private static ContextLayout[][] managerEnabled;
        private static DomainDesigner[] idAvailable;
        private static DialogEditor[][] rootWindow;

        /// <summary>
        /// True when the bits selected by one SaveLine mask equal another SaveLine value, so bits
        /// outside the mask never affect the result.
        /// </summary>
        private bool CloseSolution(int lineAvailable)
        {
            return (lineAvailable & PaneManagerContextEditor.SaveLine(1471050)) == PaneManagerContextEditor.SaveLine(1471054);
        }
        /// <summary>
        /// Subtracts one SaveLine value and adds another, shifting the input by their difference.
        /// In the default unchecked context this wraps on overflow.
        /// </summary>
        private int UnregisterTreeNode(int lineAvailable)
        {
            return lineAvailable - PaneManagerContextEditor.SaveLine(1471058) + PaneManagerContextEditor.SaveLine(1471062);
        }
        /// <summary>
        /// Masks the input, then returns whatever PackageTable.RebuildAddin decides for the masked
        /// value and eight further SaveLine values.
        /// </summary>
        private bool FindPartition(int lineAvailable)
        {
            return PackageTable.RebuildAddin(lineAvailable & PaneManagerContextEditor.SaveLine(1471066),
                                   PaneManagerContextEditor.SaveLine(1471070),
                                   PaneManagerContextEditor.SaveLine(1471074),
                                   PaneManagerContextEditor.SaveLine(1471078),
                                   PaneManagerContextEditor.SaveLine(1471082),
                                   PaneManagerContextEditor.SaveLine(1471086),
                                   PaneManagerContextEditor.SaveLine(1471090),
                                   PaneManagerContextEditor.SaveLine(1471094),
                                   PaneManagerContextEditor.SaveLine(1471098)
            );
        }
        /// <summary>
        /// Maps a reset item's value to the CommandFactory that picks SaveStub's start states. The
        /// tests run in order, the first that holds wins, and a final default covers the rest.
        /// </summary>
        private static CommandFactory UncheckDirectory(int lineAvailable)
        {
            // Each condition is a ternary cast to byte, and any nonzero byte takes the branch. If
            // the input equals either of the first two values, the result is a third SaveLine
            // value. Otherwise it is 1 only when the input equals the remaining value.
            if ((byte)(!(lineAvailable != PaneManagerContextEditor.SaveLine(1471102) && lineAvailable != PaneManagerContextEditor.SaveLine(1471106)) ? PaneManagerContextEditor.SaveLine(1471114) : lineAvailable == PaneManagerContextEditor.SaveLine(1471110) ? 1 : 0) != 0)
            {
                return (CommandFactory)PaneManagerContextEditor.SaveLine(1471118);
            }
            else if ((byte)(lineAvailable == PaneManagerContextEditor.SaveLine(1471122) ? PaneManagerContextEditor.SaveLine(1471130) : lineAvailable == PaneManagerContextEditor.SaveLine(1471126) ? 1 : 0) != 0)
            {
                return (CommandFactory)PaneManagerContextEditor.SaveLine(1471134);
            }
            else if ((byte)(lineAvailable == PaneManagerContextEditor.SaveLine(1471138) ? PaneManagerContextEditor.SaveLine(1471146) : lineAvailable == PaneManagerContextEditor.SaveLine(1471142) ? 1 : 0) != 0)
            {
                return (CommandFactory)PaneManagerContextEditor.SaveLine(1471150);
            }
            else if (PackageTable.RebuildAddin(lineAvailable, PaneManagerContextEditor.SaveLine(1471154), PaneManagerContextEditor.SaveLine(1471158)))
            {
                return (CommandFactory)PaneManagerContextEditor.SaveLine(1471162);
            }
            else return (CommandFactory)PaneManagerContextEditor.SaveLine(1471166);
        }
        /// <summary>
        /// Returns a replacement for lineAvailable chosen by the action managerInitialized, or
        /// lineAvailable itself when no replacement applies.
        /// </summary>
        private static int UnregisterWindow(int lineAvailable,
                                                                 TemplateConverter managerInitialized,
                                                                 NetworkDictionary activeMessage)
        {
            int[][] table = null;
            switch (managerInitialized)
            {
                // This action means the value is kept, so no table is searched.
                case TemplateConverter.lineAvailable:
                    return lineAvailable;
                case TemplateConverter.managerInitialized:
                    table = logHeader;
                    break;
                case TemplateConverter.lastPropStore:
                    table = sessionEnabled;
                    break;
                case TemplateConverter.activeMessage:
                    table = dataHeader;
                    break;
                case TemplateConverter.childVariable:
                    table = categorySet;
                    break;
            }
            // Scans rows from a SaveLine start with a SaveLine step. Only the first row whose
            // match column equals the input is considered, because the break after its two checks
            // ends the search.
            for (int row = PaneManagerContextEditor.SaveLine(1471230); row < table.Length; row += PaneManagerContextEditor.SaveLine(1471270))
            {
                if (table[row][PaneManagerContextEditor.SaveLine(1471234)] == lineAvailable)
                {
                    // Each candidate goes to activeMessage.AddStub with a null second argument.
                    // That result is compared with a SaveLine value and turned into 0 or 1, and it
                    // must equal a further SaveLine value for the candidate to be returned. The
                    // first candidate is tried before the second.
                    if ((activeMessage.AddStub(table[row][PaneManagerContextEditor.SaveLine(1471238)], null) == PaneManagerContextEditor.SaveLine(1471242) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1471246))
                    {
                        return table[row][PaneManagerContextEditor.SaveLine(1471250)];
                    }
                    if ((activeMessage.AddStub(table[row][PaneManagerContextEditor.SaveLine(1471254)], null) == PaneManagerContextEditor.SaveLine(1471258) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1471262))
                    {
                        return table[row][PaneManagerContextEditor.SaveLine(1471266)];
                    }
                    break;
                }
            }
            // Reached when no row matched or neither candidate passed, so the input comes back
            // unchanged.
            return lineAvailable;
        }
        /// <summary>
        /// Runs both state machines over lineAvailable.OrderComponent from a SaveLine start index
        /// up to ExitToolbar. JoinEmulator values are rewritten in place, with managerInitialized
        /// supplying UnregisterWindow's checks.
        /// </summary>
        private static void SaveStub(PackageSettings lineAvailable,
                                                          NetworkDictionary managerInitialized
        )
        {
            ToolbarEditor currentToolbar = nextWrapper[PaneManagerContextEditor.SaveLine(1471274)];
            DomainDesigner activeMessage = idAvailable[PaneManagerContextEditor.SaveLine(1471278)];
            // Holds the item index of the most recent reset, so later items can rewrite that
            // earlier item instead of themselves.
            int lastPropStore = PaneManagerContextEditor.SaveLine(1471282);
            VectorTree[] childVariable = lineAvailable.OrderComponent;
            int messageCollection = lineAvailable.ExitToolbar;
            int activeManager = PaneManagerContextEditor.SaveLine(1471286);
            while (activeManager < messageCollection)
            {
                ServerStack addressAvailable = QuoteToolbox(((VectorTree)childVariable[activeManager]).JoinEmulator);
                // Items of this ServerStack class restart both machines from the start states that
                // UncheckDirectory selects for the item's own value. No action runs for them.
                if ((int)addressAvailable == PaneManagerContextEditor.SaveLine(1471290))
                {
                    CommandFactory lockMap = UncheckDirectory(((VectorTree)childVariable[activeManager]).JoinEmulator);
                    currentToolbar = nextWrapper[(int)lockMap];
                    activeMessage = idAvailable[(int)lockMap];
                    lastPropStore = activeManager;
                }
                else
                {
                    // Both lookups use the states from before this step, and both states then
                    // advance together.
                    AddinService.ContextLayout rootUri = managerEnabled[(int)currentToolbar][(int)addressAvailable];
                    AddinService.DialogEditor currentName = rootWindow[(int)activeMessage][(int)addressAvailable];
                    currentToolbar = rootUri.managerInitialized;
                    activeMessage = currentName.managerInitialized;
                    // The toolbar machine's action is used unless its numeric value is zero; in
                    // that case the dialog machine's action is used instead.
                    TemplateConverter categoryEnabled = (int)rootUri.lineAvailable != 0 ? rootUri.lineAvailable : currentName.lineAvailable;
                    // AddMethod receives the last reset position and the current position for
                    // every non-reset item, before any rewrite.
                    lineAvailable.AddMethod(lastPropStore, activeManager);
                    // One action value redirects the rewrite to the item at the last reset
                    // position. Every other action rewrites the current item.
                    if ((int)categoryEnabled == PaneManagerContextEditor.SaveLine(1471294))
                    {
                        ((VectorTree)childVariable[lastPropStore]).JoinEmulator = UnregisterWindow(((VectorTree)childVariable[lastPropStore]).JoinEmulator, categoryEnabled, managerInitialized);
                    }
                    else
                    {
                        ((VectorTree)childVariable[activeManager]).JoinEmulator = UnregisterWindow(((VectorTree)childVariable[activeManager]).JoinEmulator, categoryEnabled, managerInitialized);
                    }
                }
                activeManager += PaneManagerContextEditor.SaveLine(1471298);
            }
        }
        /// <summary>
        /// One transition of the toolbar machine: the action to perform and the ToolbarEditor state
        /// to move to.
        /// </summary>
        private class ContextLayout
        {
            internal TemplateConverter lineAvailable;
            internal ToolbarEditor managerInitialized;
            internal ContextLayout(TemplateConverter lineAvailable, ToolbarEditor managerInitialized)
            {
                this.lineAvailable = lineAvailable;
                this.managerInitialized = managerInitialized;
            }
        }
        /// <summary>
        /// One transition of the dialog machine: the action to perform and the DomainDesigner state
        /// to move to.
        /// </summary>
        private class DialogEditor
        {
            internal TemplateConverter lineAvailable;
            internal DomainDesigner managerInitialized;
            internal DialogEditor(TemplateConverter lineAvailable, DomainDesigner managerInitialized)
            {
                this.lineAvailable = lineAvailable;
                this.managerInitialized = managerInitialized;
            }
        }
        /// <summary>
        /// Each flag is set by comparing one SaveLine value with the value for key 2, and the two
        /// enum fields are set by casting SaveLine values. The same SaveLine(2) comparison produces
        /// bools throughout these files.
        /// </summary>
        internal AddinService()
        {
            childVariable = PaneManagerContextEditor.SaveLine(1471302) != PaneManagerContextEditor.SaveLine(2);
            messageCollection = PaneManagerContextEditor.SaveLine(1471306) != PaneManagerContextEditor.SaveLine(2);
            activeManager = PaneManagerContextEditor.SaveLine(1471310) != PaneManagerContextEditor.SaveLine(2);
            addressAvailable = PaneManagerContextEditor.SaveLine(1471314) != PaneManagerContextEditor.SaveLine(2);
            lockMap = PaneManagerContextEditor.SaveLine(1471318) != PaneManagerContextEditor.SaveLine(2);
            rootUri = PaneManagerContextEditor.SaveLine(1471322) != PaneManagerContextEditor.SaveLine(2);
            currentName = PaneManagerContextEditor.SaveLine(1471326) != PaneManagerContextEditor.SaveLine(2);
            childAddress = PaneManagerContextEditor.SaveLine(1471330) != PaneManagerContextEditor.SaveLine(2);
            categoryEnabled = PaneManagerContextEditor.SaveLine(1471334) != PaneManagerContextEditor.SaveLine(2);
            activeMessage = (ClientResolver)PaneManagerContextEditor.SaveLine(1471338);
            managerInitialized = (DiskSettings)PaneManagerContextEditor.SaveLine(1471342);
        }
        /// <summary>
        /// Builds every static table once, before the type is first used; SaveStub and
        /// UnregisterWindow index into these tables.
        /// </summary>
        static AddinService()
        {
            logHeader = LoadTable(1471346, 1471350, 1471371, 1471392, 1471413, 1471434, 1471455, 1471476, 1471497);
            sessionEnabled = LoadTable(1471518, 1471522, 1471543, 1471564, 1471585, 1471606);
            dataHeader = LoadTable(1471627, 1471631, 1471652, 1471673, 1471694, 1471715, 1471736, 1471757, 1471778, 1471799, 1471820, 1471841, 1471862);
            categorySet = LoadTable(1471883, 1471887, 1471908);

            ToolbarEditor[] toolbars = new ToolbarEditor[PaneManagerContextEditor.SaveLine(1471929)];
            toolbars[PaneManagerContextEditor.SaveLine(1471933)] = (ToolbarEditor)PaneManagerContextEditor.SaveLine(1471937);
            toolbars[PaneManagerContextEditor.SaveLine(1471941)] = (ToolbarEditor)PaneManagerContextEditor.SaveLine(1471945);
            nextWrapper = toolbars;

            // Outer lengths and row positions come from SaveLine. Two row keys giving the same
            // index would leave only the later row there, and indices no key names remain null.
            ContextLayout[][] contextRows = new ContextLayout[PaneManagerContextEditor.SaveLine(1471949)][];
            foreach (int rowKey in new int[] { 1471953, 1471997, 1472041, 1472085 })
            {
                contextRows[PaneManagerContextEditor.SaveLine(rowKey)] = LoadContextRow(rowKey);
            }
            managerEnabled = contextRows;

            DomainDesigner[] designers = new DomainDesigner[PaneManagerContextEditor.SaveLine(1472129)];
            // idAvailable is filled by a single ToggleDatabase call rather than entry by entry
            // like nextWrapper.
            PaneManagerContextEditor.ToggleDatabase(designers, 1472133);
            idAvailable = designers;

            DialogEditor[][] dialogRows = new DialogEditor[PaneManagerContextEditor.SaveLine(1472154)][];
            foreach (int rowKey in new int[] { 1472158, 1472202, 1472246 })
            {
                dialogRows[PaneManagerContextEditor.SaveLine(rowKey)] = LoadDialogRow(rowKey);
            }
            rootWindow = dialogRows;
        }
        /// <summary>
        /// Each row key carries three consecutive keys: rowKey gives the row's index and rowKey + 4
        /// its length, while rowKey + 8 is passed to ToggleDatabase with the new row.
        /// </summary>
        private static int[][] LoadTable(int countKey, params int[] rowKeys)
        {
            int[][] table = new int[PaneManagerContextEditor.SaveLine(countKey)][];
            foreach (int rowKey in rowKeys)
            {
                int index = PaneManagerContextEditor.SaveLine(rowKey);
                int[] row = new int[PaneManagerContextEditor.SaveLine(rowKey + 4)];
                PaneManagerContextEditor.ToggleDatabase(row, rowKey + 8);
                table[index] = row;
            }
            return table;
        }
        /// <summary>
        /// Reads three entries, with entryKey taking rowKey + 8, + 20 and + 32. Each entry uses
        /// three keys four apart for its slot, action and next state. For rowKey 1471953 the slot
        /// keys are 1471961, 1471973 and 1471985. Slots beyond these three stay null.
        /// </summary>
        private static ContextLayout[] LoadContextRow(int rowKey)
        {
            ContextLayout[] row = new ContextLayout[PaneManagerContextEditor.SaveLine(rowKey + 4)];
            for (int entryKey = rowKey + 8; entryKey <= rowKey + 32; entryKey += 12)
            {
                row[PaneManagerContextEditor.SaveLine(entryKey)] = new ContextLayout((TemplateConverter)PaneManagerContextEditor.SaveLine(entryKey + 4), (ToolbarEditor)PaneManagerContextEditor.SaveLine(entryKey + 8));
            }
            return row;
        }
        /// <summary>
        /// Same key layout as LoadContextRow, except that the next state is a DomainDesigner.
        /// </summary>
        private static DialogEditor[] LoadDialogRow(int rowKey)
        {
            DialogEditor[] row = new DialogEditor[PaneManagerContextEditor.SaveLine(rowKey + 4)];
            for (int entryKey = rowKey + 8; entryKey <= rowKey + 32; entryKey += 12)
            {
                row[PaneManagerContextEditor.SaveLine(entryKey)] = new DialogEditor((TemplateConverter)PaneManagerContextEditor.SaveLine(entryKey + 4), (DomainDesigner)PaneManagerContextEditor.SaveLine(entryKey + 8));
            }
            return row;
        }
    }
}
