/*
 * Runs a fixed series of passes over an AssistantLayout's NetworkDesigner array (SelectMenuItem),
 * rewriting each entry's DatabaseOptions (AttachNetwork) and integer DetachStore, then grouping
 * entries into linked CommandLayout runs and ActivityProvider chains. ReplaceComponent sets the
 * order: early passes fix PublishReference and DetachStore, SelectMenuItem and DisableAssistant
 * build the linked lists, AttachDrive applies rules from the static ToolbarFactory table to each
 * chain, and NavigateAssembly reverses spans of ProcessMenu values. Passes share state only
 * through the layout's fields and that table. Every constant, boolean results included, comes from
 * PaneManagerContextEditor.SaveLine by key.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Collections.Generic;

    internal partial class ToolbarSettings
    {
        /// <summary>
        /// Table of rule objects, one per DatabaseResolver value. AttachDrive indexes it by casting
        /// its resolver argument to int. It is written once, by the static constructor, and only
        /// read after that.
        /// </summary>
        private static MivaFen.Inspector.ToolbarFactory[] lineAvailable;

        #region Constructor

        /// <summary>
        /// Fills the rule table before any member of the class runs. Each slot pairs a
        /// PackageEditor delegate, which wraps one of this class's PageCollection rule methods,
        /// with three values from IconConverterContextEditor.NavigateXmlFile. Both the array length
        /// and each slot index come from keyed lookups. If two keys map to the same index, the
        /// later assignment replaces the earlier one. Any slot left unassigned stays null.
        /// </summary>
        static ToolbarSettings()
        {
            // This local has the same name as the static field and hides it, so the final
            // assignment has to spell out the class name to reach the field.
            ToolbarFactory[] lineAvailable = new ToolbarFactory[MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610240)];
            // Each of the eleven entries below binds a rule method from the Int and Line regions,
            // such as SaveAspect or FreeView, to its slot. ToolbarFactory.ReplaceComponent later
            // calls that method with a PageCollection filled by AttachDrive.
            lineAvailable[MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610244)] = new ToolbarFactory(new MivaFen.Inspector.PackageEditor(SaveAspect), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103139), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103182), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103187));
            lineAvailable[MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610248)] = new ToolbarFactory(new MivaFen.Inspector.PackageEditor(OrderComponent), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103238), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103283), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103288));
            lineAvailable[MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610252)] = new ToolbarFactory(new MivaFen.Inspector.PackageEditor(ExitToolbar), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103341), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103360), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103365));
            lineAvailable[MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610256)] = new ToolbarFactory(new MivaFen.Inspector.PackageEditor(EditBuilder), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103390), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103425), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103430));
            lineAvailable[MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610260)] = new ToolbarFactory(new MivaFen.Inspector.PackageEditor(FreeView), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103471), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103508), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103513));
            lineAvailable[MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610264)] = new ToolbarFactory(new MivaFen.Inspector.PackageEditor(RemoveGroup), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103556), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103583), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103588));
            lineAvailable[MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610268)] = new ToolbarFactory(new MivaFen.Inspector.PackageEditor(ShowConnection), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103629), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103648), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103653));
            lineAvailable[MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610272)] = new ToolbarFactory(new MivaFen.Inspector.PackageEditor(CopyLine), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103678), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103721), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103726));
            lineAvailable[MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610276)] = new ToolbarFactory(new MivaFen.Inspector.PackageEditor(ReplaceTextFile), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103777), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103826), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103831));
            lineAvailable[MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610280)] = new ToolbarFactory(new MivaFen.Inspector.PackageEditor(HidePartition), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103890), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103935), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103940));
            lineAvailable[MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610284)] = new ToolbarFactory(new MivaFen.Inspector.PackageEditor(DetachStore), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(103995), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(104006), MivaFen.Inspector.IconConverterContextEditor.NavigateXmlFile(104011));
            // The field is set only after every slot is filled. Code that reads the table
            // therefore sees either no table or a complete one, never a half-built array.
            MivaFen.Inspector.ToolbarSettings.lineAvailable = lineAvailable;
        }

        #endregion

        #region Method

        #region AvaliableLine

        /// <summary>
        /// Reports whether any value in the array falls into a keyed category. Each value goes
        /// through ToolboxSettings.HidePartition to give a byte. The byte is masked with a keyed
        /// value and cast to DatabaseOptions. The first value whose options pass the test ends the
        /// scan with one keyed boolean. If the scan runs out, a second keyed boolean is returned.
        /// </summary>
        internal static bool NavigateXmlFile(int[] lineAvailable)
        {
            // Start index and step both come from lookups. If the start is at or past the array
            // length, the loop body never runs and the method falls through to its final return.
            for (int cellObjects = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607156); cellObjects < lineAvailable.Length; cellObjects += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607184))
            {
                // HidePartition returns a byte, so the category must fit in eight bits before the
                // mask is applied.
                byte action = MivaFen.Inspector.ToolboxSettings.HidePartition(lineAvailable[cellObjects]);

                // The mask keeps only the bits that make up the category. Any bits above them from
                // the HidePartition result are dropped before the cast.
                MivaFen.Inspector.DatabaseOptions options = (MivaFen.Inspector.DatabaseOptions)(action & MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607160));

                // Because || binds tighter than ?:, this reads as (A || B) ? (C != 0) : (options
                // == D). If options equals either of the first two keyed values, the test is the
                // fixed keyed flag C. Otherwise it is whether options equals the third value.
                if ((int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607164) || (int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607168) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607176) != 0 : (int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607172))
                {
                    return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607180) != 0;
                }
            }

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607188) != 0;
        }

        #endregion

        /// <summary>
        /// Splits the processed entries into DeploymentSerializer groups. Each group gets a start
        /// offset (lineAvailable), a count (managerInitialized), a direction (activeMessage) and
        /// its own array of EditSymbol values (lastPropStore). Entries rejected by the first keyed
        /// test are left out of lineSeries, so group offsets count kept entries only, not raw array
        /// positions. The direction argument only decides whether the list of groups is reversed at
        /// the end.
        /// </summary>
        internal static List<MivaFen.Inspector.DeploymentSerializer> SaveLine(MivaFen.Inspector.AssistantLayout lineAvailable, MivaFen.Graphics.Text.PdfTextDirection managerInitialized)
        {
            // Sized to the full input because every entry might be kept. Slots past the last kept
            // entry stay zero and are never copied.
            int[] lineSeries = new int[lineAvailable.SelectMenuItem.Length];

            // Holds the group that is currently open. It starts as null, so the first kept entry
            // must take the open-group branch. Otherwise the count increment in the else branch
            // would dereference null.
            MivaFen.Inspector.DeploymentSerializer structCollection = null;

            List<MivaFen.Inspector.DeploymentSerializer> mlCollection = new List<MivaFen.Inspector.DeploymentSerializer>();

            // dataRow is the next free slot in lineSeries, which is also the start offset given to
            // each new group.
            int dataRow = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607192);
            // errorMessage holds the DetachStore of the previous kept entry. It is seeded from a
            // key before the loop begins.
            int errorMessage = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607196);

            for (int listView = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607200); listView < lineAvailable.SelectMenuItem.Length; listView += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607240))
            {
                // The equality test is turned into 0 or 1 and compared with a keyed flag. This
                // lets the key decide whether entries equal to the sentinel DetachStore value are
                // skipped or kept.
                if ((lineAvailable.SelectMenuItem[listView].DetachStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607204) ? 1 : 0) != MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607208))
                {
                    continue;
                }

                // Compares the previous kept DetachStore with the current one. Whether a match
                // opens a new group or extends the open one depends on the keyed flag this result
                // is compared with.
                if ((errorMessage == lineAvailable.SelectMenuItem[listView].DetachStore ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607212))
                {
                    // The new group is added to the result list straight away, so the counts and
                    // arrays filled in later are visible through the list.
                    structCollection = new MivaFen.Inspector.DeploymentSerializer();
                    mlCollection.Add(structCollection);
                    structCollection.lineAvailable = dataRow;
                    structCollection.managerInitialized = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607216);
                    // The direction is picked from DetachStore modulo a keyed divisor. A zero
                    // remainder selects one keyed PdfTextDirection and any other remainder selects
                    // the other. Note that in C# a negative DetachStore gives a remainder that is
                    // zero or negative.
                    structCollection.activeMessage = (MivaFen.Graphics.Text.PdfTextDirection)(lineAvailable.SelectMenuItem[listView].DetachStore % MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607220) == 0 ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607228) : MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607224));
                    // Updating the previous value only when a group opens is enough. While the
                    // group stays open the current value already compares as a match.
                    errorMessage = lineAvailable.SelectMenuItem[listView].DetachStore;
                }
                else
                {
                    // Grows the open group by a keyed amount for each additional kept entry.
                    structCollection.managerInitialized += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607232);
                }

                // Records the entry's EditSymbol at the packed position that the group's start
                // offset refers to.
                lineSeries[dataRow] = lineAvailable.SelectMenuItem[listView].EditSymbol;

                dataRow += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607236);
            }

            // A second pass is needed because each group's final count is known only after the
            // first loop ends.
            for (int rowValue = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607244); rowValue < mlCollection.Count; rowValue += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607260))
            {
                mlCollection[rowValue].lastPropStore = new int[mlCollection[rowValue].managerInitialized];
                // Buffer.BlockCopy measures offsets and lengths in bytes, not array elements. The
                // keyed factors scale the element-based start and count into bytes. For example, a
                // group starting at kept position 3 with 2 entries and a factor of f bytes is
                // copied from byte 3f, covering 2f bytes.
                Buffer.BlockCopy(lineSeries, MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607248) * mlCollection[rowValue].lineAvailable, mlCollection[rowValue].lastPropStore, MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607252), MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607256) * mlCollection[rowValue].managerInitialized);
            }

            // Reversing changes only the order of the groups. The EditSymbol array inside each
            // group keeps its original order.
            if ((int)managerInitialized == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607264))
            {
                mlCollection.Reverse();
            }

            return mlCollection;
        }

        /// <summary>
        /// Resets ExitToolbar before running the full pass sequence. ExtractStub and AttachCommand
        /// use ExitToolbar as the upper limit for new DetachStore values, so it has to be set
        /// before AttachNetwork runs.
        /// </summary>
        internal static int RebuildAddin(MivaFen.Inspector.AssistantLayout lineAvailable)
        {
            lineAvailable.ExitToolbar = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607268);

            int action = ReplaceComponent(lineAvailable);

            return action;
        }

        /// <summary>
        /// Runs the passes over one shared AssistantLayout in a fixed order: EditConfig,
        /// AttachNetwork, ReduceDialog, SelectMenuItem, DisableAssistant, ToggleDatabase, three
        /// more AttachDrive calls, then PublishReference, IncreaseDockingPane and NavigateAssembly.
        /// After each pass its result is tested. A passing test returns a keyed code at once, and
        /// the later passes do not run. The order matters: DisableAssistant reads the CommandLayout
        /// list that SelectMenuItem builds, and AttachDrive walks the ActivityProvider list that
        /// DisableAssistant builds.
        /// </summary>
        internal static int ReplaceComponent(MivaFen.Inspector.AssistantLayout lineAvailable)
        {
            int action = EditConfig(lineAvailable);

            // The pattern (x == K1 ? 1 : 0) == K2 means either x == K1 or x != K1, depending on
            // whether K2 is 1 or 0. The same form recurs after every pass below.
            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607272) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607276))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607280);
            }

            action = AttachNetwork(lineAvailable);

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607284) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607288))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607292);
            }

            action = ReduceDialog(lineAvailable);

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607296) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607300))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607304);
            }

            action = SelectMenuItem(lineAvailable);

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607308) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607312))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607316);
            }

            action = DisableAssistant(lineAvailable);

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607320) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607324))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607328);
            }

            action = ToggleDatabase(lineAvailable);

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607332) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607336))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607340);
            }

            // These AttachDrive calls use resolver values chosen by key. Each one walks the
            // provider chains with a different rule from the static table.
            action = AttachDrive(lineAvailable, (MivaFen.Inspector.DatabaseResolver)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607344));

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607348) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607352))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607356);
            }

            action = AttachDrive(lineAvailable, (MivaFen.Inspector.DatabaseResolver)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607360));

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607364) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607368))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607372);
            }

            action = AttachDrive(lineAvailable, (MivaFen.Inspector.DatabaseResolver)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607376));

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607380) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607384))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607388);
            }

            action = PublishReference(lineAvailable);

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607392) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607396))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607400);
            }

            action = IncreaseDockingPane(lineAvailable);

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607404) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607408))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607412);
            }

            action = NavigateAssembly(lineAvailable);

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607416) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607420))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607424);
            }

            // Reached only when no pass produced its early-exit result.
            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607428);
        }

        #region Line

        /// <summary>
        /// Applies a single rule from the static table to every ActivityProvider chain in turn,
        /// starting at CopyMethod and following DisposeMethod. It then records in CopyLine which
        /// resolver ran. The ReplaceTextFile flag is reset first and set again when any chain
        /// reports a change. A cast resolver value outside the table's bounds throws
        /// IndexOutOfRangeException. A slot left null would throw on the call to ReplaceComponent.
        /// </summary>
        private static int AttachDrive(MivaFen.Inspector.AssistantLayout lineAvailable, MivaFen.Inspector.DatabaseResolver managerInitialized)
        {
            // A single PageCollection is reused for every chain, with all five fields overwritten
            // before each call. A rule that keeps a reference to it will see later chains' values.
            MivaFen.Inspector.PageCollection stepStore = new MivaFen.Inspector.PageCollection();

            MivaFen.Inspector.ToolbarFactory configureWindow = MivaFen.Inspector.ToolbarSettings.lineAvailable[(int)managerInitialized];

            lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607432);

            // If the provider list is empty, action keeps this starting value, and the return
            // value at the end is derived from it.
            int action = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607436);

            for (MivaFen.Inspector.ActivityProvider configComponent = lineAvailable.CopyMethod; configComponent != null; configComponent = configComponent.DisposeMethod)
            {
                // These copy the chain's node array, its count, two boundary option values and a
                // further field into the PageCollection that the rule methods read. For example,
                // SaveAspect reads AttachDrive, ToggleDatabase and RemoveProcess.
                stepStore.AttachDrive = configComponent.HidePartition;

                stepStore.ToggleDatabase = configComponent.AttachNetwork;

                stepStore.EditConfig = configComponent.JoinEmulator;

                stepStore.RemoveProcess = configComponent.CopyLine;

                stepStore.DisposeMethod = configComponent.ReplaceTextFile;

                action = configureWindow.ReplaceComponent(stepStore);

                // One keyed result means the rule changed something, so the layout-wide flag is
                // set. Another keyed result ends the walk early and skips the remaining chains.
                if (action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607440))
                {
                    lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607444);
                }
                else if (action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607448))
                {
                    break;
                }
            }

            // Sets CopyLine to a keyed DeviceScope that matches the resolver just applied. A
            // resolver value without a case here leaves CopyLine unchanged.
            switch (managerInitialized)
            {
                case MivaFen.Inspector.DatabaseResolver.lineAvailable:
                    lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607456);
                    break;
                case MivaFen.Inspector.DatabaseResolver.managerInitialized:
                    lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607460);
                    break;
                case MivaFen.Inspector.DatabaseResolver.activeMessage:
                    lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607464);
                    break;
                case MivaFen.Inspector.DatabaseResolver.lastPropStore:
                    lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607468);
                    break;
                case MivaFen.Inspector.DatabaseResolver.childVariable:
                    lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607472);
                    break;
                case MivaFen.Inspector.DatabaseResolver.messageCollection:
                    lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607476);
                    break;
                case MivaFen.Inspector.DatabaseResolver.activeManager:
                    lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607480);
                    break;
                case MivaFen.Inspector.DatabaseResolver.addressAvailable:
                    lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607484);
                    break;
                case MivaFen.Inspector.DatabaseResolver.lockMap:
                    lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607488);
                    break;
                case MivaFen.Inspector.DatabaseResolver.rootUri:
                    lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607492);
                    break;
            }

            // The return value depends only on the result of the last chain processed, not on
            // whether earlier chains reported changes.
            return action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607496) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607504) : MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607500);
        }

        /// <summary>
        /// Applies seven table rules in a fixed keyed order through AttachDrive. It stops at the
        /// first one whose result passes its exit test and returns that step's keyed code.
        /// Otherwise it returns the final keyed value.
        /// </summary>
        private static int ToggleDatabase(MivaFen.Inspector.AssistantLayout lineAvailable)
        {
            int action = AttachDrive(lineAvailable, (MivaFen.Inspector.DatabaseResolver)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607508));

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607512) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607516))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607520);
            }

            action = AttachDrive(lineAvailable, (MivaFen.Inspector.DatabaseResolver)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607524));

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607528) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607532))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607536);
            }

            action = AttachDrive(lineAvailable, (MivaFen.Inspector.DatabaseResolver)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607540));

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607544) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607548))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607552);
            }

            action = AttachDrive(lineAvailable, (MivaFen.Inspector.DatabaseResolver)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607556));

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607560) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607564))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607568);
            }

            action = AttachDrive(lineAvailable, (MivaFen.Inspector.DatabaseResolver)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607572));

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607576) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607580))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607584);
            }

            action = AttachDrive(lineAvailable, (MivaFen.Inspector.DatabaseResolver)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607588));

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607592) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607596))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607600);
            }

            action = AttachDrive(lineAvailable, (MivaFen.Inspector.DatabaseResolver)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607604));

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607608) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607612))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607616);
            }

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607620);
        }

        #endregion

        #region IgnoreLine

        /// <summary>
        /// Sets the base value PublishReference. When the layout's DetachStore equals one key, it
        /// is set to a fixed keyed value. When it equals another key, the entries are scanned for
        /// the first one whose options decide the value. Spans that start at an entry with CopyLine
        /// set are skipped whole. If that span has no matching end, the scan stops. In both cases
        /// the method ends by resetting the flag and CopyLine.
        /// </summary>
        private static int EditConfig(MivaFen.Inspector.AssistantLayout lineAvailable)
        {
            if ((int)lineAvailable.DetachStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607624))
            {
                lineAvailable.PublishReference = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607628);
            }
            else if ((int)lineAvailable.DetachStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607632))
            {
                // When neither key matches DetachStore, PublishReference is left as it was.
                int listView = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607636);

                while (listView < lineAvailable.SelectMenuItem.Length)
                {
                    MivaFen.Inspector.DatabaseOptions options = lineAvailable.SelectMenuItem[listView].AttachNetwork;

                    // An entry with this keyed option stops the scan without changing
                    // PublishReference.
                    if ((int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607640))
                    {
                        break;
                    }

                    // Reads as (options == A) ? (C != 0) : (options == B). An entry equal to A
                    // uses the fixed keyed flag C, and any other entry must equal B.
                    if ((int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607644) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607652) != 0 : (int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607648))
                    {
                        lineAvailable.PublishReference = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607656);

                        break;
                    }

                    if (lineAvailable.SelectMenuItem[listView].CopyLine)
                    {
                        int listIndex;

                        // DisposeMethod finds the index of the entry that closes this span. Moving
                        // listView past that index keeps everything inside the span from deciding
                        // PublishReference.
                        bool isLeft = DisposeMethod(listView, lineAvailable.SelectMenuItem, out listIndex);

                        if (isLeft)
                        {
                            listView = listIndex + MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607660);
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        listView += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607664);
                    }
                }
            }

            lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607668);

            lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607672);

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607676);
        }

        /// <summary>
        /// Works like EditConfig, but the scan is limited to the first ProcessMenu entries and
        /// spans marked by CopyLine are not skipped. The first entry with the stop option or a
        /// deciding option ends the search.
        /// </summary>
        private static int RemoveProcess(MivaFen.Inspector.AssistantLayout lineAvailable)
        {
            if ((int)lineAvailable.DetachStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607680))
            {
                lineAvailable.PublishReference = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607684);
            }
            else if ((int)lineAvailable.DetachStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607688))
            {
                MivaFen.Inspector.NetworkDesigner[] nodes = lineAvailable.SelectMenuItem;

                for (int rectangle = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607692), node = lineAvailable.ProcessMenu; rectangle < node; rectangle += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607716))
                {
                    MivaFen.Inspector.DatabaseOptions options = nodes[rectangle].AttachNetwork;

                    if ((int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607696))
                    {
                        break;
                    }

                    if ((int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607700) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607708) != 0 : (int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607704))
                    {
                        lineAvailable.PublishReference = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607712);

                        break;
                    }
                }
            }

            lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607720);

            lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607724);

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607728);
        }

        /// <summary>
        /// Starting just after the given index, finds the entry that closes a nested span. A
        /// counter starts at a keyed value. Entries with the keyed closing option subtract one
        /// keyed amount, and entries with CopyLine set add another. The closing option is checked
        /// first, so an entry carrying both counts only as a closer. When the counter reaches the
        /// keyed target, that index is written to store and a keyed boolean is returned. If no such
        /// entry exists, store keeps its keyed default.
        /// </summary>
        private static bool DisposeMethod(int lineAvailable, MivaFen.Inspector.NetworkDesigner[] managerInitialized, out int store)
        {
            store = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607732);

            int action = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607736);

            // The opening entry itself is skipped, so it does not count toward its own depth.
            lineAvailable += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607740);

            while (lineAvailable < managerInitialized.Length)
            {
                MivaFen.Inspector.DatabaseOptions options = managerInitialized[lineAvailable].AttachNetwork;

                if ((int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607744))
                {
                    action -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607748);

                    if (action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607752))
                    {
                        store = lineAvailable;

                        return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607756) != 0;
                    }
                }
                else if (managerInitialized[lineAvailable].CopyLine)
                {
                    action += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607760);
                }

                lineAvailable += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607764);
            }

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607768) != 0;
        }

        /// <summary>
        /// Walks backward from managerInitialized toward the activeMessage bound, keeping a depth
        /// counter. One keyed option adds to it. Four other options, tested as a three-way OR
        /// followed by a ternary, subtract from it. The method returns a keyed boolean once the
        /// counter reaches its target. Because the step is applied before each read, the starting
        /// index itself is never read.
        /// </summary>
        private static bool ExitAssistant(MivaFen.Inspector.NetworkDesigner[] lineAvailable, int managerInitialized, int activeMessage)
        {
            int action = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607772);

            for (int element = managerInitialized; element > activeMessage; )
            {
                element -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607776);

                MivaFen.Inspector.DatabaseOptions options = lineAvailable[element].AttachNetwork;

                if ((int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607780))
                {
                    action += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607784);
                }
                else if ((int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607788) || (int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607792) || (int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607796) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607804) != 0 : (int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607800))
                {
                    action -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607808);

                    if (action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607812))
                    {
                        return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607816) != 0;
                    }
                }
            }

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607820) != 0;
        }

        /// <summary>
        /// Assigns DetachStore values in a single forward walk. It tracks a current value (action)
        /// and a current token, and uses a ProcessConverter to save and restore both. Entries are
        /// dispatched on their options minus a keyed offset, so the case labels are relative
        /// positions, not raw enum values. Cases 9 and 10 step the value with ExtractStub, cases 7
        /// and 8 with AttachCommand, and case 6 restores the saved pair. All other entries take the
        /// current value.
        /// </summary>
        private static int EditSymbol(MivaFen.Inspector.AssistantLayout lineAvailable)
        {
            lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607824);

            // Starts from the base value set by EditConfig, so this pass has to run after that
            // one.
            int action = lineAvailable.PublishReference;

            MivaFen.Inspector.ReferenceToken editorToken = (MivaFen.Inspector.ReferenceToken)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607828);

            MivaFen.Inspector.ProcessConverter configTool = new MivaFen.Inspector.ProcessConverter();

            int number = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607832);

            while (number < lineAvailable.SelectMenuItem.Length)
            {
                MivaFen.Inspector.NetworkDesigner node = lineAvailable.SelectMenuItem[number];

                MivaFen.Inspector.DatabaseOptions options = node.AttachNetwork;

                int codeline;

                MivaFen.Inspector.TemplateAttribute template;

                switch ((int)options - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607836))
                {
                    case 9:

                        // A candidate value from ExtractStub that fails the keyed test is dropped,
                        // and the current value and token stay as they are.
                        codeline = ExtractStub(lineAvailable, action);

                        if ((codeline == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607840) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607844))
                        {
                            // The current value and token are saved through the converter before
                            // they are replaced. A later case-6 entry can then restore them.
                            template = configTool.SaveLine(action, editorToken);

                            configTool.ReplaceComponent(lineAvailable, template);

                            action = codeline;

                            editorToken = (MivaFen.Inspector.ReferenceToken)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607848);
                        }

                        break;
                    case 7:

                        codeline = AttachCommand(lineAvailable, action);

                        if ((codeline == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607852) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607856))
                        {
                            template = configTool.SaveLine(action, editorToken);

                            configTool.ReplaceComponent(lineAvailable, template);

                            action = codeline;

                            editorToken = (MivaFen.Inspector.ReferenceToken)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607860);
                        }

                        break;
                    case 10:

                        codeline = ExtractStub(lineAvailable, action);

                        if ((codeline == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607864) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607868))
                        {
                            template = configTool.SaveLine(action, editorToken);

                            configTool.ReplaceComponent(lineAvailable, template);

                            action = codeline;

                            editorToken = (MivaFen.Inspector.ReferenceToken)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607872);
                        }

                        break;
                    case 8:

                        codeline = AttachCommand(lineAvailable, action);

                        if ((codeline == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607876) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607880))
                        {
                            template = configTool.SaveLine(action, editorToken);

                            configTool.ReplaceComponent(lineAvailable, template);

                            action = codeline;

                            editorToken = (MivaFen.Inspector.ReferenceToken)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607884);
                        }

                        break;
                    case 6:

                        // Restores the saved pair only when ExitAssistant confirms, by scanning
                        // backward, that this entry closes an open level. An unmatched entry
                        // leaves the current value as it is.
                        if (ExitAssistant(lineAvailable.SelectMenuItem, number, MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607888)))
                        {
                            template = configTool.AttachDrive();

                            // The restored template supplies both the value (RebuildAddin) and the
                            // token (ReplaceComponent) that were active before the matching push.
                            action = template.RebuildAddin;

                            editorToken = template.ReplaceComponent;
                        }

                        break;
                    case 5:

                        break;
                    case 0:

                        // Case 0 entries take the base value, not the current stacked value.
                        node.DetachStore = lineAvailable.PublishReference;

                        lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607892);

                        break;
                    default:

                        node.DetachStore = action;

                        // Depending on the current token, the entry's options are overwritten with
                        // one of two keyed options and its JoinEmulator flag is set.
                        if ((int)editorToken == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607896))
                        {
                            node.AttachNetwork = (MivaFen.Inspector.DatabaseOptions)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607900);

                            node.JoinEmulator = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607904) != 0;
                        }
                        else if ((int)editorToken == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607908))
                        {
                            node.AttachNetwork = (MivaFen.Inspector.DatabaseOptions)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607912);

                            node.JoinEmulator = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607916) != 0;
                        }

                        lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607920);

                        break;
                }

                number += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607924);
            }

            lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607928);

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607932);
        }

        /// <summary>
        /// The main level-assignment pass. The ProcessConverter acts as a stack of templates:
        /// RebuildAddin builds an entry, ReplaceComponent pushes it, ToggleDatabase reads the top,
        /// and AttachDrive removes the top. Three counters track failed pushes (lineSubId), a
        /// further count used when lineSubId reaches a keyed value (lime), and pushes made by cases
        /// 11, 12 and 13 (macroDefine). Entries are dispatched on options minus a keyed offset.
        /// Cases 6 and 14 pop, and most other cases write the top's value into DetachStore.
        /// </summary>
        private static int AttachNetwork(MivaFen.Inspector.AssistantLayout lineAvailable)
        {
            lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607936);

            MivaFen.Inspector.ProcessConverter configTool = new MivaFen.Inspector.ProcessConverter();

            // Pushes a base entry built from PublishReference before any element is read, so the
            // ToggleDatabase calls below always find at least this entry.
            MivaFen.Inspector.TemplateAttribute template = configTool.RebuildAddin(lineAvailable.PublishReference, (MivaFen.Inspector.ReferenceToken)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607940), MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607944) != 0);

            configTool.ReplaceComponent(lineAvailable, template);

            int lineSubId = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607948);
            int lime = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607952);
            int macroDefine = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607956);

            int link = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607960);

            while (link < lineAvailable.SelectMenuItem.Length)
            {
                MivaFen.Inspector.DatabaseOptions item = lineAvailable.SelectMenuItem[link].AttachNetwork;

                int store;

                switch ((int)item - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607964))
                {
                    case 9:

                        // ToggleDatabase only reads the top. The new candidate is derived from the
                        // top's value without removing it.
                        template = configTool.ToggleDatabase();

                        store = ExtractStub(lineAvailable, template.RebuildAddin);

                        // Reads as (store != K && lineSubId == 0) ? (lime == K2) : (K3 != 0). A
                        // push happens only when the candidate is not the keyed fallback, no
                        // failed pushes are pending, and lime equals its keyed value. Otherwise
                        // lime grows when lineSubId equals a key.
                        if (store != MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607968) && lineSubId == 0 ? lime == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607972) : MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607976) != 0)
                        {
                            template = configTool.RebuildAddin(store, (MivaFen.Inspector.ReferenceToken)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607980), MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607984) != 0);
                            configTool.ReplaceComponent(lineAvailable, template);
                        }
                        else if (lineSubId == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607988))
                        {
                            lime += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607992);
                        }

                        break;
                    case 7:

                        template = configTool.ToggleDatabase();

                        store = AttachCommand(lineAvailable, template.RebuildAddin);

                        if (store != MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1607996) && lineSubId == 0 ? lime == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608000) : MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608004) != 0)
                        {
                            template = configTool.RebuildAddin(store, (MivaFen.Inspector.ReferenceToken)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608008), MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608012) != 0);
                            configTool.ReplaceComponent(lineAvailable, template);
                        }
                        else if (lineSubId == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608016))
                        {
                            lime += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608020);
                        }

                        break;
                    case 10:

                        template = configTool.ToggleDatabase();

                        store = ExtractStub(lineAvailable, template.RebuildAddin);

                        if (store != MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608024) && lineSubId == 0 ? lime == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608028) : MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608032) != 0)
                        {
                            template = configTool.RebuildAddin(store, (MivaFen.Inspector.ReferenceToken)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608036), MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608040) != 0);
                            configTool.ReplaceComponent(lineAvailable, template);
                        }
                        else if (lineSubId == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608044))
                        {
                            lime += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608048);
                        }

                        break;
                    case 8:

                        template = configTool.ToggleDatabase();

                        store = AttachCommand(lineAvailable, template.RebuildAddin);

                        if (store != MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608052) && lineSubId == 0 ? lime == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608056) : MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608060) != 0)
                        {
                            template = configTool.RebuildAddin(store, (MivaFen.Inspector.ReferenceToken)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608064), MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608068) != 0);
                            configTool.ReplaceComponent(lineAvailable, template);
                        }
                        else if (lineSubId == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608072))
                        {
                            lime += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608076);
                        }

                        break;
                    case 12:

                        // Cases 12, 11 and 13 first write the current top's value into the entry.
                        // When the top's token, compared as unsigned, is above a key, they also
                        // rewrite the entry's options from the token. The unsigned cast makes any
                        // negative token count as larger than any non-negative key.
                        template = configTool.ToggleDatabase();

                        lineAvailable.SelectMenuItem[link].DetachStore = template.RebuildAddin;

                        if ((uint)template.ReplaceComponent > (uint)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608080))
                        {
                            lineAvailable.SelectMenuItem[link].AttachNetwork = (MivaFen.Inspector.DatabaseOptions)((int)template.ReplaceComponent == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608084) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608092) : MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608088));
                        }

                        lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608096);

                        store = ExtractStub(lineAvailable, template.RebuildAddin);

                        if (store != MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608100) && lineSubId == 0 ? lime == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608104) : MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608108) != 0)
                        {
                            // macroDefine counts only the pushes made by cases 11, 12 and 13,
                            // which case 14 later unwinds. The value-only pushes from cases 7 to
                            // 10 are not counted.
                            macroDefine += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608112);
                            template = configTool.RebuildAddin(store, (MivaFen.Inspector.ReferenceToken)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608116), MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608120) != 0);
                            configTool.ReplaceComponent(lineAvailable, template);
                        }
                        else
                        {
                            // A refused push is counted, not dropped without trace. A later
                            // case-14 entry consumes one count before any real pop happens.
                            lineSubId += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608124);
                        }

                        break;
                    case 11:

                        template = configTool.ToggleDatabase();

                        lineAvailable.SelectMenuItem[link].DetachStore = template.RebuildAddin;

                        if ((uint)template.ReplaceComponent > (uint)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608128))
                        {
                            lineAvailable.SelectMenuItem[link].AttachNetwork = (MivaFen.Inspector.DatabaseOptions)((int)template.ReplaceComponent == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608132) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608140) : MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608136));
                        }

                        lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608144);

                        store = AttachCommand(lineAvailable, template.RebuildAddin);

                        if (store != MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608148) && lineSubId == 0 ? lime == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608152) : MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608156) != 0)
                        {
                            macroDefine += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608160);
                            template = configTool.RebuildAddin(store, (MivaFen.Inspector.ReferenceToken)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608164), MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608168) != 0);
                            configTool.ReplaceComponent(lineAvailable, template);
                        }
                        else
                        {
                            lineSubId += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608172);
                        }

                        break;
                    case 13:

                        int outIndex;

                        // Finds the end of this entry's span. FormatTeltanex then looks inside it,
                        // or to the end of the array if the span never closes, to choose between
                        // ExtractStub and AttachCommand.
                        bool isLeft = DisposeMethod(link, lineAvailable.SelectMenuItem, out outIndex);

                        int index;

                        if (isLeft)
                        {
                            index = FormatTeltanex(lineAvailable.SelectMenuItem, link + MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608176), outIndex);
                        }
                        else
                        {
                            index = FormatTeltanex(lineAvailable.SelectMenuItem, link + MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608180), lineAvailable.SelectMenuItem.Length);
                        }
                        template = configTool.ToggleDatabase();

                        lineAvailable.SelectMenuItem[link].DetachStore = template.RebuildAddin;

                        if ((uint)template.ReplaceComponent > (uint)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608184))
                        {
                            lineAvailable.SelectMenuItem[link].AttachNetwork = (MivaFen.Inspector.DatabaseOptions)((int)template.ReplaceComponent == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608188) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608196) : MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608192));
                        }

                        lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608200);

                        if (index == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608204))
                        {
                            store = ExtractStub(lineAvailable, template.RebuildAddin);
                        }
                        else
                        {
                            store = AttachCommand(lineAvailable, template.RebuildAddin);
                        }

                        if (store != MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608208) && lineSubId == 0 ? lime == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608212) : MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608216) != 0)
                        {
                            macroDefine += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608220);
                            template = configTool.RebuildAddin(store, (MivaFen.Inspector.ReferenceToken)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608224), MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608228) != 0);
                            configTool.ReplaceComponent(lineAvailable, template);
                        }
                        else
                        {
                            lineSubId += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608232);
                        }

                        break;
                    case 14:

                        // Pending refused pushes are cancelled first. Only when none remain, and
                        // macroDefine shows pushes still open, does the stack really unwind.
                        if (lineSubId > MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608236))
                        {
                            lineSubId -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608240);
                        }
                        else if (macroDefine != MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608244))
                        {
                            lime = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608248);

                            bool isPending = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608252) != 0;

                            // Pops entries while the top's AttachDrive flag passes the keyed test.
                            // The entry that stops the loop is then popped too, on the line after
                            // the loop. So a full level is removed, down to and including its
                            // opener.
                            while (isPending)
                            {
                                template = configTool.ToggleDatabase();
                                if ((template.AttachDrive ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608256))
                                {
                                    template = configTool.AttachDrive();
                                }
                                else
                                {
                                    isPending = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608260) != 0;
                                }
                            }

                            template = configTool.AttachDrive();

                            macroDefine -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608264);
                        }

                        template = configTool.ToggleDatabase();

                        // After any unwinding, the entry takes the value of whatever is now on
                        // top, and its options may be rewritten from that template's token.
                        lineAvailable.SelectMenuItem[link].DetachStore = template.RebuildAddin;

                        if ((uint)template.ReplaceComponent > (uint)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608268))
                        {
                            lineAvailable.SelectMenuItem[link].AttachNetwork = (MivaFen.Inspector.DatabaseOptions)((int)template.ReplaceComponent == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608272) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608280) : MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608276));
                        }

                        lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608284);

                        break;
                    case 6:

                        // Only acts when no refused pushes are pending. It first uses up any
                        // pending lime count. Failing that, it pops the top when its flag passes
                        // the test and the converter's NavigateXmlFile count passes a keyed
                        // comparison.
                        if (lineSubId <= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608288))
                        {
                            if (lime > MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608292))
                            {
                                lime -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608296);
                            }
                            else
                            {
                                template = configTool.ToggleDatabase();
                                if ((template.AttachDrive ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608300))
                                {
                                    if ((configTool.NavigateXmlFile < MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608304) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608308))
                                    {
                                        template = configTool.AttachDrive();
                                    }
                                }
                            }
                        }

                        break;
                    case 5:

                        if (link > MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608312))
                        {
                            // If the EditSymbol test passes, the entry copies the previous entry's
                            // DetachStore. The link > key guard keeps the previous index inside
                            // the array.
                            if (lineAvailable.SelectMenuItem[link].EditSymbol == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608316) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608324) != 0 : lineAvailable.SelectMenuItem[link].EditSymbol == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608320))
                            {
                                lineAvailable.SelectMenuItem[link].DetachStore = lineAvailable.SelectMenuItem[link - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608328)].DetachStore;
                            }
                        }

                        break;
                    case 0:

                        lineAvailable.SelectMenuItem[link].DetachStore = lineAvailable.PublishReference;

                        lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608332);

                        break;
                    default:

                        template = configTool.ToggleDatabase();

                        lineAvailable.SelectMenuItem[link].DetachStore = template.RebuildAddin;

                        if ((int)template.ReplaceComponent == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608336))
                        {
                            lineAvailable.SelectMenuItem[link].AttachNetwork = (MivaFen.Inspector.DatabaseOptions)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608340);

                            lineAvailable.SelectMenuItem[link].JoinEmulator = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608344) != 0;
                        }
                        else if ((int)template.ReplaceComponent == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608348))
                        {
                            lineAvailable.SelectMenuItem[link].AttachNetwork = (MivaFen.Inspector.DatabaseOptions)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608352);

                            lineAvailable.SelectMenuItem[link].JoinEmulator = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608356) != 0;
                        }

                        lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608360);

                        break;
                }

                link += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608364);
            }

            // CopyLine records that this pass has run. Later AttachDrive calls overwrite it with
            // their own value.
            lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608368);

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608372);
        }

        /// <summary>
        /// Marks entries that are left out of the later passes. Entries whose options fall in a
        /// keyed range, and entries that have a particular option together with a matching
        /// EditSymbol, get a keyed DetachStore. Any entry that ends up with that DetachStore has
        /// its ProcessMenu and SelectMenuItem fields reset to keyed values.
        /// </summary>
        private static int ReduceDialog(MivaFen.Inspector.AssistantLayout lineAvailable)
        {
            lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608376);

            int literal = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608380);

            while (literal < lineAvailable.SelectMenuItem.Length)
            {
                MivaFen.Inspector.DatabaseOptions item = lineAvailable.SelectMenuItem[literal].AttachNetwork;

                if ((int)item != MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608384))
                {
                    // Unsigned range test: subtracting the lower bound turns any value below it
                    // into a large unsigned number. So it passes only for options from the lower
                    // bound to that bound plus the second key. For example, with bounds a and b,
                    // options a+b passes and a-1 fails.
                    if ((uint)((int)item - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608388)) <= (uint)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608392))
                    {
                        lineAvailable.SelectMenuItem[literal].DetachStore = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608396);

                        lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608400);
                    }
                }
                else if (lineAvailable.SelectMenuItem[literal].EditSymbol == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608404) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608416) != 0 : (lineAvailable.SelectMenuItem[literal].EditSymbol == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608408) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608412))
                {
                    lineAvailable.SelectMenuItem[literal].DetachStore = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608420);

                    lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608424);
                }

                // Checks the value just written, or the entry's earlier value, so entries already
                // marked by a previous pass are reset as well.
                if (lineAvailable.SelectMenuItem[literal].DetachStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608428))
                {
                    lineAvailable.SelectMenuItem[literal].ProcessMenu = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608432);
                    lineAvailable.SelectMenuItem[literal].SelectMenuItem = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608436);
                }

                literal += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608440);
            }

            lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608444);

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608448);
        }

        /// <summary>
        /// Looks through the OptionsContext entries from a keyed start until ReplaceComponent
        /// reports failure or an entry matches activeMessage. On a match, a PartitionToken built
        /// from that entry and lastPropStore is pushed onto the XmlFileStack, and that slot of the
        /// context is consumed through RebuildAddin.
        /// </summary>
        private static int JoinEmulator(MivaFen.Inspector.OptionsContext lineAvailable, MivaFen.Inspector.XmlFileStack managerInitialized, int activeMessage, int lastPropStore)
        {
            MivaFen.Inspector.PageSet element = null;

            int elementCount = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608452);

            while ((elementCount > MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608496) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608500))
            {
                // ReplaceComponent fills element by reference. A keyed failure result means the
                // context has no more entries, and the method returns its failure code without
                // pushing.
                int outIndex = lineAvailable.ReplaceComponent(ref element, elementCount);

                if (outIndex == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608456))
                {
                    return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608460);
                }

                bool isMatch;

                // && binds tighter than ||, so this reads as element.SaveLine == activeMessage ||
                // (element.SaveLine == K1 && activeMessage == K2).
                if (element.SaveLine == activeMessage || element.SaveLine == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608464) && activeMessage == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608468))
                {
                    isMatch = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608484) != 0;
                }
                else
                {
                    // When the first test fails, an entry whose value is not the keyed one uses a
                    // fixed keyed flag. Otherwise the match depends on activeMessage alone.
                    isMatch = element.SaveLine != MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608472) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608480) != 0 : activeMessage == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608476);
                }

                if (isMatch)
                {
                    MivaFen.Inspector.PartitionToken partition = new MivaFen.Inspector.PartitionToken(element.RebuildAddin, lastPropStore);

                    managerInitialized.NavigateXmlFile(partition);

                    lineAvailable.RebuildAddin(elementCount);

                    return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608488);
                }

                elementCount += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608492);
            }

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608504);
        }

        /// <summary>
        /// Pairs entries from a chain's node array in a forward walk, with a parallel position
        /// counter (pageCount). Entries of one kind are recorded into the OptionsContext. Entries
        /// of the other kind are matched against recorded ones through JoinEmulator, which pushes
        /// matches onto the XmlFileStack. After the walk, the stack is finished and applied to the
        /// PageCollection, unless its RebuildAddin flag is set.
        /// </summary>
        private static int CopyLine(MivaFen.Inspector.PageCollection lineAvailable)
        {
            MivaFen.Inspector.OptionsContext importer = new MivaFen.Inspector.OptionsContext();

            MivaFen.Inspector.XmlFileStack locationTool = new MivaFen.Inspector.XmlFileStack();

            MivaFen.Inspector.NetworkDesigner[] nodes = lineAvailable.AttachDrive;

            int node = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608508);
            // The upper bound is the chain's count minus a key, so the loop stops short of the
            // final entries by that amount.
            int rectangle = lineAvailable.ToggleDatabase - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608512);

            bool isLeft = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608516) != 0;

            for (int eleAr = node, pageCount = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608520); (eleAr > rectangle ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608556); eleAr += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608548), pageCount += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608552))
            {
                // Uses the non-short-circuit | on bools, so both sides are evaluated. Here it has
                // the same effect as ||, since neither side has side effects.
                if (((int)nodes[eleAr].HidePartition == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608524) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608532) != 0 : (int)nodes[eleAr].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608528)) | isLeft)
                {
                    int action;

                    if ((int)nodes[eleAr].HidePartition == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608536))
                    {
                        // Records this entry's value at the current position. A keyed failure code
                        // from the context stops the whole method with that code.
                        action = importer.SaveLine(nodes[eleAr].ReplaceTextFile, pageCount);

                        if (action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608540))
                        {
                            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608544);
                        }
                    }
                    else
                    {
                        action = JoinEmulator(importer, locationTool, nodes[eleAr].EditSymbol, pageCount);
                    }
                }
            }

            // When the stack's RebuildAddin flag is set, the method returns before
            // ReplaceComponent, AttachDrive and SaveLine run, so the PageCollection is left
            // untouched.
            if (locationTool.RebuildAddin)
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608560);
            }

            locationTool.ReplaceComponent();

            locationTool.AttachDrive(lineAvailable);

            locationTool.SaveLine();

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608564);
        }

        /// <summary>
        /// Rewrites every entry in the chain's range that AddAssembly accepts to one of two keyed
        /// options. The choice depends on DetachStore modulo a keyed divisor. The result flag is
        /// set if any entry was rewritten.
        /// </summary>
        private static int HidePartition(MivaFen.Inspector.PageCollection lineAvailable)
        {
            int errorMessage = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608612);

            MivaFen.Inspector.NetworkDesigner[] nodes = lineAvailable.AttachDrive;

            int node = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608616);
            int rectangle = lineAvailable.ToggleDatabase - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608620);

            for (int eleAr = node; (eleAr > rectangle ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608648); eleAr += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608644))
            {
                if (AddAssembly(nodes[eleAr].AttachNetwork))
                {
                    if (nodes[eleAr].DetachStore % MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608624) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608628))
                    {
                        nodes[eleAr].AttachNetwork = (MivaFen.Inspector.DatabaseOptions)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608632);
                    }
                    else
                    {
                        nodes[eleAr].AttachNetwork = (MivaFen.Inspector.DatabaseOptions)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608636);
                    }

                    errorMessage = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608640);
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Registered in the rule table like the other PageCollection methods, but returns a keyed
        /// code without reading or changing the chain.
        /// </summary>
        private static int DetachStore(MivaFen.Inspector.PageCollection lineAvailable)
        {
            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608652);
        }

        /// <summary>
        /// Builds each provider's flat node array from its ProjectTable chain. A first walk adds up
        /// the layouts' HidePartition counts to size the array and stores the total in
        /// AttachNetwork. A second walk copies each layout's ReduceDialog-to-CopyLine slice into
        /// it, in chain order. A provider whose total equals a key stops the method at once, and
        /// later providers get no array. A null list returns a keyed code.
        /// </summary>
        private static int ProcessMenu(MivaFen.Inspector.ActivityProvider lineAvailable)
        {
            if (lineAvailable == null)
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608728);
            }

            for (MivaFen.Inspector.ActivityProvider item = lineAvailable; item != null; item = item.DisposeMethod)
            {
                int actualCount = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608732);

                MivaFen.Inspector.ProjectTable layer = item.ExitAssistant;

                while (layer != null)
                {
                    actualCount += layer.RebuildAddin.HidePartition;

                    layer = layer.SaveLine;
                }

                item.AttachNetwork = actualCount;

                if (actualCount == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608736))
                {
                    return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608740);
                }

                // The copy below writes exactly as many entries as the ranges it walks. The sizes
                // match only when each layout's HidePartition equals its slice length.
                MivaFen.Inspector.NetworkDesigner[] nodes = new MivaFen.Inspector.NetworkDesigner[actualCount];

                layer = item.ExitAssistant;

                int rectangle = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608744);

                while (layer != null)
                {
                    MivaFen.Inspector.CommandLayout circle = layer.RebuildAddin;

                    for (int eleAr = circle.ReduceDialog; (eleAr > circle.CopyLine ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608756); eleAr += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608752))
                    {
                        nodes[rectangle] = circle.AttachNetwork[eleAr];

                        rectangle += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608748);
                    }

                    layer = layer.SaveLine;
                }

                item.HidePartition = nodes;
            }

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608760);
        }

        /// <summary>
        /// Cuts the entry array into CommandLayout runs and appends each one to the
        /// DisableAssistant list through ViewVector. ChangeDomain scans forward from step to find
        /// where a run ends and returns the run's value. Runs whose value passes a keyed test
        /// become layouts. After the loop, LoadCommand gives each layout its own copy of its
        /// entries, and CleanComponent sets each layout's boundary options.
        /// </summary>
        private static int SelectMenuItem(MivaFen.Inspector.AssistantLayout lineAvailable)
        {
            lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608764);

            int len = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608768);

            bool isLeft = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608772) != 0;

            int step = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608776);
            int stopIndex = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608780);
            int index;
            int startIndex;

            while ((isLeft ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608816))
            {
                // The out arguments line up by position. ChangeDomain's end index goes to
                // stopIndex, the run value to index, and the distance scanned to startIndex,
                // despite that name.
                isLeft = ChangeDomain(lineAvailable.SelectMenuItem, step, lineAvailable.SelectMenuItem.Length - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608784), out stopIndex, out index, out startIndex);

                if ((index == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608788) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608792))
                {
                    MivaFen.Inspector.CommandLayout command;

                    if (isLeft)
                    {
                        // When ChangeDomain signals that the scan ran to the end of the array, the
                        // run's end is the last usable index. Otherwise it is one keyed step
                        // before the reported stop.
                        command = ResolveImage(len, lineAvailable.SelectMenuItem, step, lineAvailable.SelectMenuItem.Length - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608796), index, startIndex);
                    }
                    else
                    {
                        command = ResolveImage(len, lineAvailable.SelectMenuItem, step, stopIndex - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608800), index, startIndex);
                    }

                    if (command == null)
                    {
                        return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608804);
                    }

                    ViewVector(lineAvailable, command);
                }

                if ((isLeft ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608808))
                {
                    // Only when the flag test passes does the next scan begin where this one
                    // stopped, and the run sequence number advance.
                    step = stopIndex;

                    len += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608812);
                }
            }

            // Entry slices are copied only after every run is known. An early exit here leaves the
            // layout list built but without copies and boundary options.
            int action = LoadCommand(lineAvailable.DisableAssistant);

            if ((action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608820) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608824))
            {
                return action;
            }

            CleanComponent(lineAvailable);

            lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608828);

            lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608832);

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608836);
        }

        /// <summary>
        /// Groups CommandLayouts into ActivityProviders. Each layout not yet numbered starts a new
        /// provider with the next number, which is appended through LoadReference. If the layout's
        /// ReplaceTextFile.CopyLine is set, later unnumbered layouts with the same ProcessMenu are
        /// joined to the same provider. This stops once a joined layout's own CopyLine flag passes
        /// the keyed test. ProcessMenu and ClearResource then fill in each provider's array and
        /// boundary options.
        /// </summary>
        private static int DisableAssistant(MivaFen.Inspector.AssistantLayout lineAvailable)
        {
            lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608840);

            int action = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608844);
            int backDetails = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608848);

            for (MivaFen.Inspector.CommandLayout element = lineAvailable.DisableAssistant; element != null; element = element.EditSymbol)
            {
                if (element.PublishReference == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608852))
                {
                    backDetails += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608856);

                    MivaFen.Inspector.ActivityProvider picElement = new MivaFen.Inspector.ActivityProvider(backDetails, element);

                    LoadReference(lineAvailable, picElement);

                    // Numbering the layout here keeps later iterations from starting a second
                    // provider for it.
                    element.PublishReference = backDetails;

                    if (element.ReplaceTextFile.CopyLine)
                    {
                        MivaFen.Inspector.CommandLayout point = element;

                        int listView = element.ProcessMenu;

                        while (point.EditSymbol != null)
                        {
                            point = point.EditSymbol;

                            // Reads as (PublishReference == 0 && ProcessMenu == listView) ?
                            // (SaveDevice(point) == K) : (fixed keyed flag). Only layouts still
                            // unnumbered and on the same level are tested with SaveDevice.
                            if (point.PublishReference == 0 && point.ProcessMenu == listView ? (int)SaveDevice(point) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608864) : MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608868) != 0)
                            {
                                MivaFen.Inspector.ProjectTable actionFile = new MivaFen.Inspector.ProjectTable();

                                // The joined layout takes the provider's number, so it no longer
                                // has a zero PublishReference and cannot be joined or started
                                // again.
                                point.PublishReference = backDetails;

                                actionFile.RebuildAddin = point;

                                QuoteComponent(picElement, actionFile);

                                if ((point.ReplaceTextFile.CopyLine ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608876))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // ProcessMenu needs the complete provider list, so it runs only after the outer walk
            // has numbered every layout.
            action = ProcessMenu(lineAvailable.CopyMethod);

            ClearResource(lineAvailable);

            lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608880);

            lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608884);

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608888);
        }

        #endregion

        #region Bool

        /// <summary>
        /// Classifies an option value. It returns one keyed boolean for four keyed values, tested
        /// as a three-way OR plus a ternary, a second keyed boolean when SelectIcon accepts the
        /// value, and a third otherwise.
        /// </summary>
        private static bool AddAssembly(MivaFen.Inspector.DatabaseOptions lineAvailable)
        {
            if ((int)lineAvailable == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608892) || (int)lineAvailable == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608896) || (int)lineAvailable == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608900) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608908) != 0 : (int)lineAvailable == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608904))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608912) != 0;
            }

            if (SelectIcon(lineAvailable))
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608916) != 0;
            }

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608920) != 0;
        }

        /// <summary>
        /// Scans backward from just before activeMessage toward managerInitialized. It returns a
        /// keyed boolean at the first entry whose options equal the target. Entries with the keyed
        /// DetachStore are stepped over, and any other entry ends the scan with a different keyed
        /// result. Starting at the bound returns a keyed result without reading the array.
        /// </summary>
        private static bool CopyMethod(MivaFen.Inspector.NetworkDesigner[] lineAvailable, int managerInitialized, int activeMessage, MivaFen.Inspector.DatabaseOptions lastPropStore)
        {
            if (activeMessage == managerInitialized)
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608924) != 0;
            }

            int preAssembly = activeMessage - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608928);

            while ((preAssembly < managerInitialized ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608948))
            {
                if (lineAvailable[preAssembly].AttachNetwork == lastPropStore)
                {
                    return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608932) != 0;
                }

                if (lineAvailable[preAssembly].DetachStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608936))
                {
                    preAssembly -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608940);
                }
                else
                {
                    return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608944) != 0;
                }
            }

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608952) != 0;
        }

        /// <summary>
        /// Forward counterpart of CopyMethod. It starts just after activeMessage and moves away
        /// from the bound, with the same match, skip and stop rules.
        /// </summary>
        private static bool DisposeGroup(MivaFen.Inspector.NetworkDesigner[] lineAvailable, int managerInitialized, int activeMessage, MivaFen.Inspector.DatabaseOptions lastPropStore)
        {
            if (activeMessage == managerInitialized)
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608956) != 0;
            }

            int preAssembly = activeMessage + MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608960);

            while ((preAssembly > managerInitialized ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608980))
            {
                if (lineAvailable[preAssembly].AttachNetwork == lastPropStore)
                {
                    return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608964) != 0;
                }

                if (lineAvailable[preAssembly].DetachStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608968))
                {
                    preAssembly += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608972);
                }
                else
                {
                    return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608976) != 0;
                }
            }

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608984) != 0;
        }

        #endregion

        #region Int

        /// <summary>
        /// Carries options forward along the chain. The tracked value starts as the chain's
        /// RemoveProcess boundary option. Each entry with the keyed placeholder option takes the
        /// tracked value, and its JoinEmulator is set when that value passes a pair test. Entries
        /// with a passing DetachStore test update the tracked value instead. The result flag
        /// records whether anything was replaced.
        /// </summary>
        private static int SaveAspect(MivaFen.Inspector.PageCollection lineAvailable)
        {
            int errorMessage = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608988);
            MivaFen.Inspector.DatabaseOptions options = lineAvailable.RemoveProcess;
            MivaFen.Inspector.NetworkDesigner[] nodes = lineAvailable.AttachDrive;

            for (int element = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608992), element1 = lineAvailable.ToggleDatabase; element < element1; element += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609028))
            {
                if ((int)nodes[element].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1608996))
                {
                    nodes[element].AttachNetwork = options;

                    if ((int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609000) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609008) != 0 : (int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609004))
                    {
                        nodes[element].JoinEmulator = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609012) != 0;
                    }

                    errorMessage = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609016);
                }
                else if ((nodes[element].DetachStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609020) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609024))
                {
                    options = nodes[element].AttachNetwork;
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Scans the chain backward. For each entry with the keyed option, it looks further back
        /// for the nearest entry whose options are one of three keyed values. If there is none, it
        /// falls back to the chain's RemoveProcess boundary option. Only when the value found
        /// equals a key is the entry's option replaced.
        /// </summary>
        private static int OrderComponent(MivaFen.Inspector.PageCollection lineAvailable)
        {
            int errorMessage = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609032);

            MivaFen.Inspector.NetworkDesigner[] nodes = lineAvailable.AttachDrive;

            int node = lineAvailable.ToggleDatabase - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609036);

            for (int eleAr = node; (eleAr < MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609096) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609100); eleAr -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609092))
            {
                if ((int)nodes[eleAr].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609040))
                {
                    MivaFen.Inspector.DatabaseOptions options = lineAvailable.RemoveProcess;

                    if (eleAr > MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609044))
                    {
                        // The inner backward search ignores DetachStore. It can pass over entries
                        // of any kind until one of the three options appears or the keyed bound is
                        // reached.
                        for (int index1200 = eleAr - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609048); (index1200 < MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609072) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609076); index1200 -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609068))
                        {
                            if ((int)nodes[index1200].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609052) || (int)nodes[index1200].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609056) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609064) != 0 : (int)nodes[index1200].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609060))
                            {
                                options = nodes[index1200].AttachNetwork;

                                break;
                            }
                        }
                    }

                    if ((int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609080))
                    {
                        nodes[eleAr].AttachNetwork = (MivaFen.Inspector.DatabaseOptions)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609084);

                        errorMessage = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609088);
                    }
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Scans forward. Entries with one keyed option are replaced outright. Entries with a
        /// second keyed option copy the previous entry's options when the position and EditSymbol
        /// test passes. Because earlier entries are already rewritten, a run of such entries takes
        /// one value step by step. For example, three of them after a rewritten entry all end up
        /// with that entry's options.
        /// </summary>
        private static int ExitToolbar(MivaFen.Inspector.PageCollection lineAvailable)
        {
            int errorMessage = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609104);

            MivaFen.Inspector.NetworkDesigner[] nodes = lineAvailable.AttachDrive;

            for (int element = lineAvailable.ToggleDatabase - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609108), element1 = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609112); (element1 > element ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609164); element1 += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609160))
            {
                if ((int)nodes[element1].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609116))
                {
                    nodes[element1].AttachNetwork = (MivaFen.Inspector.DatabaseOptions)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609120);

                    errorMessage = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609124);
                }
                else if ((int)nodes[element1].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609128))
                {
                    // The nested ternary groups from the right: (element1 <= K) ? flag :
                    // ((EditSymbol == A) ? flag2 : EditSymbol == B). The first branch keeps index
                    // element1 - K from leaving the array when the first entries are reached.
                    if (element1 <= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609132) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609148) != 0 : nodes[element1].EditSymbol == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609136) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609144) != 0 : nodes[element1].EditSymbol == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609140))
                    {
                        nodes[element1].AttachNetwork = nodes[element1 - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609152)].AttachNetwork;

                        errorMessage = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609156);
                    }
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// For each entry with a keyed option, changes neighbouring entries of a second keyed kind
        /// on both sides to a fixed keyed option and sets their JoinEmulator. Each side's walk
        /// stops at an entry that passes the DetachStore test. The outer index then jumps to where
        /// the forward walk stopped, so those entries are not used again as starting points.
        /// </summary>
        private static int FreeView(MivaFen.Inspector.PageCollection lineAvailable)
        {
            int errorMessage = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609268);

            MivaFen.Inspector.NetworkDesigner[] nodes = lineAvailable.AttachDrive;

            int node = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609272);
            int rectangle = lineAvailable.ToggleDatabase - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609276);

            int eleAr = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609280);

            while ((eleAr > rectangle ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609372))
            {
                if ((int)nodes[eleAr].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609284))
                {
                    int index1200;

                    if (eleAr > MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609288))
                    {
                        for (index1200 = eleAr - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609292); (index1200 < node ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609324); index1200 -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609320))
                        {
                            if ((int)nodes[index1200].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609296))
                            {
                                nodes[index1200].AttachNetwork = (MivaFen.Inspector.DatabaseOptions)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609300);

                                nodes[index1200].JoinEmulator = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609304) != 0;

                                errorMessage = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609308);
                            }
                            else if ((nodes[index1200].DetachStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609312) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609316))
                            {
                                break;
                            }
                        }
                    }

                    if (eleAr < rectangle)
                    {
                        for (index1200 = eleAr + MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609328); (index1200 > rectangle ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609360); index1200 += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609356))
                        {
                            if ((int)nodes[index1200].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609332))
                            {
                                nodes[index1200].AttachNetwork = (MivaFen.Inspector.DatabaseOptions)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609336);

                                nodes[index1200].JoinEmulator = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609340) != 0;

                                errorMessage = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609344);
                            }
                            else if ((nodes[index1200].DetachStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609348) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609352))
                            {
                                break;
                            }
                        }

                        // Continuing from the forward walk's stop point makes the pass roughly
                        // linear. The entry that stopped the walk is examined on the next round.
                        eleAr = index1200;
                    }
                    else
                    {
                        eleAr += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609364);
                    }
                }
                else
                {
                    eleAr += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609368);
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Replaces every entry in the chain's range whose options are one of three keyed values
        /// with a single keyed option, and reports whether any were replaced.
        /// </summary>
        private static int RemoveGroup(MivaFen.Inspector.PageCollection lineAvailable)
        {
            int errorMessage = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609376);

            MivaFen.Inspector.NetworkDesigner[] nodes = lineAvailable.AttachDrive;

            int node = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609380);
            int rectangle = lineAvailable.ToggleDatabase - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609384);

            for (int eleAr = node; (eleAr > rectangle ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609416); eleAr += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609412))
            {
                if ((int)nodes[eleAr].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609388) || (int)nodes[eleAr].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609392) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609400) != 0 : (int)nodes[eleAr].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609396))
                {
                    nodes[eleAr].AttachNetwork = (MivaFen.Inspector.DatabaseOptions)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609404);

                    errorMessage = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609408);
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Scans the chain backward. For each entry with a keyed option, it finds the nearest
        /// preceding deciding options, or uses the chain's RemoveProcess boundary when it reaches
        /// the start. When that value equals a key, the entry gets a keyed option and its
        /// JoinEmulator is set.
        /// </summary>
        private static int ShowConnection(MivaFen.Inspector.PageCollection lineAvailable)
        {
            int errorMessage = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609420);

            MivaFen.Inspector.NetworkDesigner[] nodes = lineAvailable.AttachDrive;

            int node = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609424);
            int rectangle = lineAvailable.ToggleDatabase - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609428);

            for (int eleAr = rectangle; (eleAr < node ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609484); eleAr -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609480))
            {
                if ((int)nodes[eleAr].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609432))
                {
                    MivaFen.Inspector.DatabaseOptions options = (MivaFen.Inspector.DatabaseOptions)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609436);

                    if (eleAr == node)
                    {
                        options = lineAvailable.RemoveProcess;
                    }
                    else
                    {
                        int index1200 = eleAr - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609440);

                        while ((index1200 < node ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609460))
                        {
                            // options is overwritten on each step. If the loop ends on its own
                            // bound without either break, it holds the last entry read, not the
                            // boundary value.
                            options = nodes[index1200].AttachNetwork;

                            if ((int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609444) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609452) != 0 : (int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609448))
                            {
                                break;
                            }

                            if (index1200 == node)
                            {
                                options = lineAvailable.RemoveProcess;

                                break;
                            }

                            index1200 -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609456);
                        }
                    }

                    if ((int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609464))
                    {
                        nodes[eleAr].AttachNetwork = (MivaFen.Inspector.DatabaseOptions)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609468);

                        nodes[eleAr].JoinEmulator = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609472) != 0;

                        errorMessage = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609476);
                    }
                }
            }

            return errorMessage;
        }

        #endregion

        #region Bool

        /// <summary>
        /// Scans backward from just before activeMessage. An entry with a keyed option decides the
        /// result at once. Entries with the keyed DetachStore, or that AddAssembly accepts, are
        /// skipped, and any other entry returns a keyed boolean. If the start is already at the
        /// bound or the scan runs out, the result is whether the target option equals a keyed
        /// value. BuildBitmap has the same structure with its own keys.
        /// </summary>
        internal static bool SelectProcess(MivaFen.Inspector.NetworkDesigner[] lineAvailable, int managerInitialized, int activeMessage, MivaFen.Inspector.DatabaseOptions lastPropStore)
        {
            if (activeMessage == managerInitialized)
            {
                return (int)lastPropStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609488);
            }

            int preAssembly = activeMessage - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609492);

            while ((preAssembly < managerInitialized ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609520))
            {
                if ((int)lineAvailable[preAssembly].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609496))
                {
                    return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609500) != 0;
                }

                if (lineAvailable[preAssembly].DetachStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609504))
                {
                    preAssembly -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609508);
                }
                else if (AddAssembly(lineAvailable[preAssembly].AttachNetwork))
                {
                    preAssembly -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609512);
                }
                else
                {
                    return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609516) != 0;
                }
            }

            return (int)lastPropStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609524);
        }

        /// <summary>
        /// Forward version of SelectProcess. It starts just after activeMessage and moves away from
        /// the bound, with the same skip and stop rules. CloneMenuItem has the same structure with
        /// its own keys.
        /// </summary>
        private static bool DetachVector(MivaFen.Inspector.NetworkDesigner[] lineAvailable, int managerInitialized, int activeMessage, MivaFen.Inspector.DatabaseOptions lastPropStore)
        {
            if (activeMessage == managerInitialized)
            {
                return (int)lastPropStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609528);
            }

            int preAssembly = activeMessage + MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609532);

            while ((preAssembly > managerInitialized ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609560))
            {
                if ((int)lineAvailable[preAssembly].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609536))
                {
                    return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609540) != 0;
                }

                if (lineAvailable[preAssembly].DetachStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609544))
                {
                    preAssembly += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609548);
                }
                else if (AddAssembly(lineAvailable[preAssembly].AttachNetwork))
                {
                    preAssembly += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609552);
                }
                else
                {
                    return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609556) != 0;
                }
            }

            return (int)lastPropStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609564);
        }

        private static bool BuildBitmap(MivaFen.Inspector.NetworkDesigner[] lineAvailable, int managerInitialized, int activeMessage, MivaFen.Inspector.DatabaseOptions lastPropStore)
        {
            if (activeMessage == managerInitialized)
            {
                return (int)lastPropStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609568);
            }

            int preAssembly = activeMessage - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609572);

            while ((preAssembly < managerInitialized ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609600))
            {
                if ((int)lineAvailable[preAssembly].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609576))
                {
                    return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609580) != 0;
                }

                if (lineAvailable[preAssembly].DetachStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609584))
                {
                    preAssembly -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609588);
                }
                else if (AddAssembly(lineAvailable[preAssembly].AttachNetwork))
                {
                    preAssembly -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609592);
                }
                else
                {
                    return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609596) != 0;
                }
            }

            return (int)lastPropStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609604);
        }

        private static bool CloneMenuItem(MivaFen.Inspector.NetworkDesigner[] lineAvailable, int managerInitialized, int activeMessage, MivaFen.Inspector.DatabaseOptions lastPropStore)
        {
            if (activeMessage == managerInitialized)
            {
                return (int)lastPropStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609608);
            }

            int preAssembly = activeMessage + MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609612);

            while ((preAssembly > managerInitialized ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609640))
            {
                if ((int)lineAvailable[preAssembly].AttachNetwork == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609616))
                {
                    return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609620) != 0;
                }

                if (lineAvailable[preAssembly].DetachStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609624))
                {
                    preAssembly += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609628);
                }
                else if (AddAssembly(lineAvailable[preAssembly].AttachNetwork))
                {
                    preAssembly += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609632);
                }
                else
                {
                    return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609636) != 0;
                }
            }

            return (int)lastPropStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609644);
        }

        #endregion

        #region Void

        /// <summary>
        /// Appends a layout to the singly linked list whose head is DisableAssistant and whose tail
        /// is AddAssembly, linked through EditSymbol. The tail pointer is used only when the head
        /// already exists, so the two fields must be reset together.
        /// </summary>
        private static void ViewVector(MivaFen.Inspector.AssistantLayout lineAvailable, MivaFen.Inspector.CommandLayout managerInitialized)
        {
            if (lineAvailable.DisableAssistant == null)
            {
                lineAvailable.DisableAssistant = managerInitialized;
            }
            else
            {
                lineAvailable.AddAssembly.EditSymbol = managerInitialized;
            }

            lineAvailable.AddAssembly = managerInitialized;
        }

        /// <summary>
        /// Appends a provider to the list headed by CopyMethod, with DisposeGroup as its tail,
        /// linked through DisposeMethod.
        /// </summary>
        private static void LoadReference(MivaFen.Inspector.AssistantLayout lineAvailable, MivaFen.Inspector.ActivityProvider managerInitialized)
        {
            if (lineAvailable.CopyMethod == null)
            {
                lineAvailable.CopyMethod = managerInitialized;
            }
            else
            {
                lineAvailable.DisposeGroup.DisposeMethod = managerInitialized;
            }

            lineAvailable.DisposeGroup = managerInitialized;
        }

        /// <summary>
        /// Appends a ProjectTable to a provider's chain, with ExitAssistant as its head and
        /// EditSymbol as its tail, linked through SaveLine. ProcessMenu and ClearResource later
        /// walk this chain.
        /// </summary>
        private static void QuoteComponent(MivaFen.Inspector.ActivityProvider lineAvailable, MivaFen.Inspector.ProjectTable managerInitialized)
        {
            if (lineAvailable.ExitAssistant == null)
            {
                lineAvailable.ExitAssistant = managerInitialized;
            }
            else
            {
                lineAvailable.EditSymbol.SaveLine = managerInitialized;
            }

            lineAvailable.EditSymbol = managerInitialized;
        }

        #endregion

        #region Bool

        /// <summary>
        /// Finds the end of one run starting at managerInitialized. The run value is the first
        /// DetachStore that passes the keyed test. The scan stops when a later qualifying entry's
        /// value differs, in the way the keyed flag decides, or right after an entry with CopyLine
        /// set. It reports the run value, the distance scanned and the stop index. If the index
        /// passed activeMessage, the stop index is a keyed value and a different keyed boolean is
        /// returned.
        /// </summary>
        private static bool ChangeDomain(MivaFen.Inspector.NetworkDesigner[] lineAvailable, int managerInitialized, int activeMessage, out int lastPropStore, out int childVariable, out int messageCollection)
        {
            int index1200 = managerInitialized;

            // action starts as a sentinel. The first qualifying entry replaces it, and later
            // entries are compared with that value.
            int action = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609736);

            while ((index1200 > activeMessage ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609768))
            {
                int recordset = lineAvailable[index1200].DetachStore;

                bool isLeft = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609740) != 0;

                if ((recordset == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609744) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609748))
                {
                    if (lineAvailable[index1200].CopyLine)
                    {
                        isLeft = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609752) != 0;
                    }

                    if (action == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609756))
                    {
                        action = recordset;
                    }
                    else if ((recordset == action ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609760))
                    {
                        // Breaking before the index advances leaves the entry that ended the run
                        // for the next call, where it becomes the start of the new run.
                        break;
                    }
                }

                // Unlike the break above, the CopyLine exit advances first, so the flagged entry
                // belongs to the run that is ending.
                index1200 += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609764);

                if (isLeft)
                {
                    break;
                }
            }

            childVariable = action;

            messageCollection = index1200 - managerInitialized;

            if (index1200 > activeMessage)
            {
                lastPropStore = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609772);

                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609776) != 0;
            }

            lastPropStore = index1200;

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609780) != 0;
        }

        #endregion

        #region Line

        /// <summary>
        /// Sets each layout's start option (SelectMenuItem) and end option (DisableAssistant). Each
        /// side uses the larger of the layout's own ProcessMenu and its neighbour's, taken modulo a
        /// keyed divisor. The first layout's outer neighbour is PublishReference, and so is the
        /// last layout's. For example, with own value 3, previous 5 and next 2, the start side
        /// tests 5 and the end side tests 3.
        /// </summary>
        private static void CleanComponent(MivaFen.Inspector.AssistantLayout lineAvailable)
        {
            MivaFen.Inspector.CommandLayout layerData = lineAvailable.DisableAssistant;

            if (layerData == null)
            {
                return;
            }

            int action = lineAvailable.PublishReference;

            for (; layerData != null; layerData = layerData.EditSymbol)
            {
                int number;

                if (layerData.EditSymbol == null)
                {
                    number = lineAvailable.PublishReference;
                }
                else
                {
                    number = layerData.EditSymbol.ProcessMenu;
                }

                int character = action > layerData.ProcessMenu ? action : layerData.ProcessMenu;

                layerData.SelectMenuItem = (MivaFen.Inspector.DatabaseOptions)(character % MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609784) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609788) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609796) : MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609792));

                character = number > layerData.ProcessMenu ? number : layerData.ProcessMenu;

                layerData.DisableAssistant = (MivaFen.Inspector.DatabaseOptions)(character % MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609800) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609804) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609812) : MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609808));

                // The current layout's level becomes the previous-neighbour value for the next
                // layout.
                action = layerData.ProcessMenu;
            }
        }

        /// <summary>
        /// Copies boundary options onto each provider: the start comes from the first layout in its
        /// chain and the end from the last. When the last layout's CopyLine flag is set, the end is
        /// recomputed from the larger of PublishReference and the provider's JoinEmulator.
        /// ExitAssistant and EditSymbol are read without null checks, so every provider must have
        /// at least one ProjectTable by now.
        /// </summary>
        private static void ClearResource(MivaFen.Inspector.AssistantLayout lineAvailable)
        {
            for (MivaFen.Inspector.ActivityProvider element = lineAvailable.CopyMethod; element != null; element = element.DisposeMethod)
            {
                element.CopyLine = element.ExitAssistant.RebuildAddin.SelectMenuItem;

                element.ReplaceTextFile = element.EditSymbol.RebuildAddin.DisableAssistant;

                if (element.EditSymbol.RebuildAddin.ReplaceTextFile.CopyLine)
                {
                    int action = lineAvailable.PublishReference;

                    int character = action > element.JoinEmulator ? action : element.JoinEmulator;

                    element.ReplaceTextFile = (MivaFen.Inspector.DatabaseOptions)(character % MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609816) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609820) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609828) : MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609824));
                }
            }
        }

        /// <summary>
        /// Passes its arguments unchanged, in order, to the CommandLayout constructor and returns
        /// the new object.
        /// </summary>
        private static MivaFen.Inspector.CommandLayout ResolveImage(int lineAvailable, MivaFen.Inspector.NetworkDesigner[] managerInitialized, int activeMessage, int lastPropStore, int childVariable, int messageCollection)
        {
            MivaFen.Inspector.CommandLayout commandData = new MivaFen.Inspector.CommandLayout(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection);

            return commandData;
        }

        /// <summary>
        /// Returns the options of the first entry in the layout's ReduceDialog-to-CopyLine range
        /// whose DetachStore passes the keyed test. If none does, it returns a keyed option value.
        /// DisableAssistant uses this to decide whether a later layout may join a provider.
        /// </summary>
        internal static MivaFen.Inspector.DatabaseOptions SaveDevice(MivaFen.Inspector.CommandLayout lineAvailable)
        {
            for (int index1200 = lineAvailable.ReduceDialog; (index1200 > lineAvailable.CopyLine ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609864); index1200 += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609860))
            {
                if ((lineAvailable.AttachNetwork[index1200].DetachStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609852) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609856))
                {
                    return lineAvailable.AttachNetwork[index1200].AttachNetwork;
                }
            }

            return (MivaFen.Inspector.DatabaseOptions)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609868);
        }

        #endregion

        /// <summary>
        /// Accepts four keyed option values: three are tested with OR and the fourth through the
        /// ternary, so the first three give a fixed keyed flag.
        /// </summary>
        private static bool SelectIcon(MivaFen.Inspector.DatabaseOptions lineAvailable)
        {
            return (int)lineAvailable == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609832)
                    || (int)lineAvailable == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609836)
                    || (int)lineAvailable == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609840)
                    ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609848) != 0
                    : (int)lineAvailable == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609844);
        }

        /// <summary>
        /// Derives the next value from the current one by adding one of two keyed increments,
        /// chosen by the remainder modulo a keyed divisor. If the result would exceed ExitToolbar,
        /// a keyed fallback is returned instead, which callers test to refuse the push. For
        /// example, with ExitToolbar at L, a result of L+1 gives the fallback.
        /// </summary>
        private static int ExtractStub(MivaFen.Inspector.AssistantLayout lineAvailable, int managerInitialized)
        {
            int activeMessage;

            if (managerInitialized % MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609872) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609876))
            {
                activeMessage = managerInitialized + MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609880);
            }
            else
            {
                activeMessage = managerInitialized + MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609884);
            }

            return activeMessage > lineAvailable.ExitToolbar ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609888) : activeMessage;
        }

        /// <summary>
        /// Same as ExtractStub but with its own keyed increments, and its ceiling is ExitToolbar
        /// minus a key. So it refuses sooner than ExtractStub for the same ExitToolbar.
        /// </summary>
        private static int AttachCommand(MivaFen.Inspector.AssistantLayout lineAvailable, int managerInitialized)
        {
            int activeMessage;

            if (managerInitialized % MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609892) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609896))
            {
                activeMessage = managerInitialized + MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609900);
            }
            else
            {
                activeMessage = managerInitialized + MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609904);
            }

            return activeMessage > lineAvailable.ExitToolbar - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609908) ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609912) : activeMessage;
        }

        /// <summary>
        /// Scans the range for the first entry that decides a direction. One keyed option returns
        /// one code, and a pair test returns another. Nested spans opened by CopyLine entries are
        /// skipped whole using DisposeMethod. If a span never closes, or the range ends without a
        /// decision, separate keyed codes are returned. AttachNetwork uses the result to pick
        /// between ExtractStub and AttachCommand.
        /// </summary>
        private static int FormatTeltanex(MivaFen.Inspector.NetworkDesigner[] lineAvailable, int managerInitialized, int activeMessage)
        {
            for (int index = managerInitialized; index < activeMessage;)
            {
                MivaFen.Inspector.DatabaseOptions options = lineAvailable[index].AttachNetwork;

                if ((int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609916))
                {
                    return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609920);
                }

                if ((int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609924)
                    ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609932) != 0
                    : (int)options == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609928))
                {
                    return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609936);
                }

                if (lineAvailable[index].CopyLine)
                {
                    int outIndex;

                    bool isLeft = DisposeMethod(index, lineAvailable, out outIndex);

                    if (isLeft)
                    {
                        index = outIndex + MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609940);
                    }
                    else
                    {
                        return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609944);
                    }
                }
                else
                {
                    index += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609948);
                }
            }

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609952);
        }

        /// <summary>
        /// Gives each layout in the list its own array (AddAssembly) of HidePartition length,
        /// filled from its range of the shared entry array and shifted so that ReduceDialog maps to
        /// index 0. A null list returns a keyed code.
        /// </summary>
        private static int LoadCommand(MivaFen.Inspector.CommandLayout lineAvailable)
        {
            if (lineAvailable == null)
            {
                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609956);
            }

            while (lineAvailable != null)
            {
                lineAvailable.AddAssembly = new MivaFen.Inspector.NetworkDesigner[lineAvailable.HidePartition];

                for (int eleAr = lineAvailable.ReduceDialog; (eleAr > lineAvailable.CopyLine ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609964); eleAr += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609960))
                {
                    lineAvailable.AddAssembly[eleAr - lineAvailable.ReduceDialog] = lineAvailable.AttachNetwork[eleAr];
                }

                lineAvailable = lineAvailable.EditSymbol;
            }

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609968);
        }

        #region BottomLine

        /// <summary>
        /// Resets DetachStore to PublishReference for entries whose ReduceDialog category passes a
        /// test, together with the run of accepted entries just before each of them. At the last
        /// index it also resets the trailing run. The two backward walks stop on different
        /// conditions: one on a non-key PublishReference, the other on a non-key DetachStore. The
        /// flag is set whenever a value changes.
        /// </summary>
        private static int IncreaseDockingPane(MivaFen.Inspector.AssistantLayout lineAvailable)
        {
            lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609972);

            MivaFen.Inspector.NetworkDesigner[] nodes = lineAvailable.SelectMenuItem;

            int actualCount = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609976);
            int node = lineAvailable.ProcessMenu;

            while (actualCount < node)
            {
                int index1200;

                if ((int)nodes[actualCount].ReduceDialog == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609980)
                    ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609988) != 0
                    : (int)nodes[actualCount].ReduceDialog == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609984))
                {
                    // The flag is raised only when the stored value actually differed from the
                    // base.
                    if ((nodes[actualCount].DetachStore == lineAvailable.PublishReference ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609992))
                    {
                        nodes[actualCount].DetachStore = lineAvailable.PublishReference;

                        lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1609996);
                    }

                    if (actualCount > MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610000))
                    {
                        index1200 = actualCount - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610004);

                        while ((index1200 < MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610020) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610024))
                        {
                            if ((int)nodes[index1200].ReduceDialog == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610008))
                            {
                                nodes[index1200].DetachStore = lineAvailable.PublishReference;
                            }
                            else if (SelectIcon(nodes[index1200].ReduceDialog))
                            {
                                nodes[index1200].DetachStore = lineAvailable.PublishReference;
                            }
                            else if (nodes[index1200].PublishReference != MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610012))
                            {
                                break;
                            }

                            index1200 -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610016);
                        }
                    }
                }

                // The last index triggers the trailing walk. This is separate from the test above,
                // so the last entry can go through both.
                if (actualCount == node - MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610028))
                {
                    index1200 = actualCount;

                    while ((index1200 < MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610052) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610056))
                    {
                        if ((int)nodes[index1200].ReduceDialog == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610032))
                        {
                            nodes[index1200].DetachStore = lineAvailable.PublishReference;

                            lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610036);
                        }
                        else if (SelectIcon(nodes[index1200].ReduceDialog))
                        {
                            nodes[index1200].DetachStore = lineAvailable.PublishReference;

                            lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610040);
                        }
                        else if (nodes[index1200].DetachStore != MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610044))
                        {
                            break;
                        }

                        index1200 -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610048);
                    }
                }

                actualCount += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610060);
            }

            lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610064);

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610068);
        }

        /// <summary>
        /// Reverses the ProcessMenu values between two indices. Mirrored values are first staged in
        /// each entry's SelectMenuItem field and then copied back. Swapping in place in a single
        /// forward pass would overwrite values before their mirror read them. With single-element
        /// steps, a range holding a, b, c ends up holding c, b, a.
        /// </summary>
        private static void CheckAddin(MivaFen.Inspector.AssistantLayout lineAvailable, int managerInitialized, int activeMessage)
        {
            for (int index1200 = managerInitialized, index1201 = activeMessage; (index1200 > activeMessage ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610080); index1200 += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610072), index1201 -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610076))
            {
                lineAvailable.SelectMenuItem[index1200].SelectMenuItem = lineAvailable.SelectMenuItem[index1201].ProcessMenu;
            }

            for (int index1200 = managerInitialized; (index1200 > activeMessage ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610088); index1200 += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610084))
            {
                lineAvailable.SelectMenuItem[index1200].ProcessMenu = lineAvailable.SelectMenuItem[index1200].SelectMenuItem;
            }
        }

        /// <summary>
        /// First finds the highest and lowest qualifying DetachStore among the first ProcessMenu
        /// entries. If none qualifies, it only sets CopyLine and returns. Otherwise, for each level
        /// from the highest down to the lowest, it finds runs of entries whose DetachStore passes
        /// the comparison with that level and reverses each run through CheckAddin. Entries with a
        /// keyed DetachStore extend an open run without starting one.
        /// </summary>
        private static int NavigateAssembly(MivaFen.Inspector.AssistantLayout lineAvailable)
        {
            lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610092);

            MivaFen.Inspector.NetworkDesigner[] nodes = lineAvailable.SelectMenuItem;

            int node = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610096);
            int rectangle = lineAvailable.ProcessMenu;
            int maxLine = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610100);
            int minLine = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610104);

            bool isLeft = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610108) != 0;

            while (node < rectangle)
            {
                if ((nodes[node].DetachStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610112) ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610116))
                {
                    isLeft = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610120) != 0;

                    if (nodes[node].DetachStore > maxLine)
                    {
                        maxLine = nodes[node].DetachStore;
                    }
                    // The minimum is taken only over values whose remainder passes the keyed test.
                    // Other values can raise the maximum but never lower the minimum.
                    if (nodes[node].DetachStore % MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610124) != MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610128)
                        ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610132) != 0
                        : nodes[node].DetachStore < minLine)
                    {
                        minLine = nodes[node].DetachStore;
                    }
                }

                node += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610136);
            }

            // isLeft still holds its starting value only if no entry qualified in the scan above,
            // so there is no run to reverse.
            if (isLeft)
            {
                lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610140);

                return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610144);
            }

            for (int eleAr = maxLine; (eleAr < minLine ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610228); eleAr -= MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610224))
            {
                int actualCount = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610148);

                nodes = lineAvailable.SelectMenuItem;

                node = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610152);

                isLeft = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610156) != 0;

                bool isRight = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610160) != 0;

                int startIndex = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610164);
                int stopIndex = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610168);

                // actualCount and node move together. One is compared with ProcessMenu and the
                // other indexes the array.
                while (actualCount < lineAvailable.ProcessMenu)
                {
                    if ((nodes[node].DetachStore < eleAr ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610172))
                    {
                        if ((isLeft ? 1 : 0) == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610176))
                        {
                            isLeft = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610180) != 0;
                            isRight = false;

                            startIndex = actualCount;
                        }
                        else
                        {
                            isRight = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610184) != 0;

                            stopIndex = actualCount;
                        }
                    }
                    else if (nodes[node].DetachStore == MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610188))
                    {
                        if (isLeft)
                        {
                            stopIndex = actualCount;
                        }
                    }
                    else
                    {
                        isLeft = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610192) != 0;

                        // An entry that fails the level test closes any open run. The run is
                        // reversed only if it spans more than one index and isRight shows it grew
                        // after its first entry.
                        if (stopIndex > startIndex && isRight)
                        {
                            CheckAddin(lineAvailable, startIndex, stopIndex);

                            lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610196);
                        }

                        // Resetting both ends keeps a closed run from being reversed a second time
                        // by the check after the loop.
                        startIndex = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610200);
                        stopIndex = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610204);
                    }

                    actualCount += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610208);
                    node += MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610212);
                }

                // A run still open when the entries run out is reversed here. The ternary makes
                // the span check apply only while a run is open.
                if ((!isLeft ? MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610216) != 0 : stopIndex > startIndex) && isRight)
                {
                    CheckAddin(lineAvailable, startIndex, stopIndex);

                    lineAvailable.ReplaceTextFile = MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610220);
                }
            }

            // CopyLine records that this pass finished after trying every level.
            lineAvailable.CopyLine = (MivaFen.Inspector.DeviceScope)MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610232);

            return MivaFen.Inspector.PaneManagerContextEditor.SaveLine(1610236);
        }

        #endregion

        #endregion
    }
}
