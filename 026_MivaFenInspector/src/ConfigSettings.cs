/*
 * For the command being processed, scans earlier entries of the shared PackageSettings backwards
 * to find a matching one, resolves that entry's symbol to a target StoreDictionary and records a
 * link to it. ReplaceComponent does the search and keeps its progress on the LineService in
 * OrderComponent (the scan bound) and SaveAspect (the last hit) between calls. The static
 * AttachNetwork writes the link as an EmulatorEditor holding the rounded offset from the stream
 * origin to the target, then advances settings.ShowConnection. FormList and ToolbarType call that
 * same static method to finish their own steps.
 */
namespace MivaFen.Inspector
{
    internal class ConfigSettings : PageStack
    {
        #region Variables miembro

        /// <summary>
        /// Supplies the page table, symbol tables and streams used by every lookup below; set only
        /// in the constructor.
        /// </summary>
        private AssistantTree source;

        #endregion

        /// <summary>
        /// Passes the title from IconConverterContextEditor.NavigateXmlFile to PageStack, whose
        /// ToString returns it.
        /// </summary>
        internal ConfigSettings(AssistantTree source)
            : base(IconConverterContextEditor.NavigateXmlFile(102606))
        {
            this.source = source;
        }

        /// <summary>
        /// Returns the fixed early result when no page matches. Returns the EditView result when no
        /// entry or symbol is found. Otherwise returns whatever the static AttachNetwork reports
        /// for the hit entry.
        /// </summary>
        public override bool ReplaceComponent(LineService service)
        {
            PackageSettings settings = service.SelectMenuItem;
            // The current command's JoinEmulator key selects the page; a result below the
            // threshold ends the step before the loader or the service cache is touched.
            int pageIndex = this.source.SearchSolution.UncheckDockingPane(settings.LoadCommand().JoinEmulator);

            if (pageIndex < PaneManagerContextEditor.SaveLine(1498697)) {
                return PaneManagerContextEditor.SaveLine(1498701) != 0;
            }

            DeploymentLoader loader = service.CopyMethod;
            loader.RemoveProcess(PaneManagerContextEditor.SaveLine(1498705));

            // A cached bound above ShowConnection cannot be reused, since the loop below runs only
            // while position is above it, so the bound and the last hit are both reset.
            if (service.OrderComponent > settings.ShowConnection) {
                service.OrderComponent = PaneManagerContextEditor.SaveLine(1498709);
                service.SaveAspect = PaneManagerContextEditor.SaveLine(1498713);
            }

            // Walks backwards from ShowConnection and stops at the cached bound, so entries
            // classified by an earlier call are not classified again; the newest matching entry
            // wins.
            for (int position = settings.ShowConnection; position > service.OrderComponent; position -= PaneManagerContextEditor.SaveLine(1498753)) {
                DeploymentLoader.OptionsCollection option = loader.CopyLine(settings.OrderComponent[position - PaneManagerContextEditor.SaveLine(1498717)]);

                // For this class of option the entry is promoted when EditSymbol accepts it or,
                // failing that, when its symbol lookup in ToggleMenuItem returns the compared
                // value.
                if ((int)option == PaneManagerContextEditor.SaveLine(1498721)) {
                    int check = EditSymbol(settings, position - PaneManagerContextEditor.SaveLine(1498725))
                        ? PaneManagerContextEditor.SaveLine(1498737)
                        : (PaneManagerContextEditor.SaveLine(1498729) == this.source.ToggleMenuItem.UncheckDockingPane(
                            settings.OrderComponent[position - PaneManagerContextEditor.SaveLine(1498733)].JoinEmulator) ? 1 : 0);
                    if (check != 0) {
                        option = (DeploymentLoader.OptionsCollection)PaneManagerContextEditor.SaveLine(1498741);
                    }
                }

                if ((int)option == PaneManagerContextEditor.SaveLine(1498745)) {
                    service.SaveAspect = position - PaneManagerContextEditor.SaveLine(1498749);
                    break;
                }
            }

            // Saving ShowConnection as the new bound makes the next call scan only entries added
            // after this one, while SaveAspect keeps the last hit found.
            service.OrderComponent = settings.ShowConnection;

            // No hit recorded: EditView is given a fixed start and the current range end, and the
            // step returns its fixed result.
            if (service.SaveAspect == PaneManagerContextEditor.SaveLine(1498757)) {
                settings.EditView(PaneManagerContextEditor.SaveLine(1498761), settings.ShowConnection + PaneManagerContextEditor.SaveLine(1498765));
                return PaneManagerContextEditor.SaveLine(1498769) != 0;
            }

            int entryIndex = service.SaveAspect;
            int symbolIndex = this.source.ToggleMenuItem.UncheckDockingPane(settings.OrderComponent[entryIndex].JoinEmulator);

            // The hit entry's symbol is looked up in ToggleMenuItem; a sentinel result ends the
            // step after EditView from the hit to the range end.
            if (symbolIndex == PaneManagerContextEditor.SaveLine(1498773)) {
                settings.EditView(entryIndex, settings.ShowConnection + PaneManagerContextEditor.SaveLine(1498777));
                return PaneManagerContextEditor.SaveLine(1498781) != 0;
            }

            CommandStream stream = this.source.SelectPage[pageIndex];
            int queue = stream.InsertQueue;
            StoreDictionary target = this.source.SearchSymbol(symbolIndex, queue);

            return AttachNetwork(service, stream, target, this.source.ConnectPlugin, entryIndex);
        }

        /// <summary>
        /// Accepts entry index only if it answers LoadCommand and has a nonzero TestSelection. When
        /// the entry also has a predecessor that fails ResolveNetwork, answers LoadCommand and
        /// shares its AddAspect, the result depends on whether its TestSelection is exactly the
        /// predecessor's plus an offset. index != 0 is checked before any earlier entry is read.
        /// </summary>
        private bool EditSymbol(PackageSettings settings, int index)
        {
            int result;

            if (settings.OrderComponent[index].LoadCommand() && settings.OrderComponent[index].TestSelection() != 0) {
                if (index != 0 &&
                    !settings.OrderComponent[index - PaneManagerContextEditor.SaveLine(1498785)].ResolveNetwork() &&
                    settings.OrderComponent[index - PaneManagerContextEditor.SaveLine(1498789)].LoadCommand() &&
                    settings.OrderComponent[index].AddAspect() == settings.OrderComponent[index - PaneManagerContextEditor.SaveLine(1498793)].AddAspect()) {
                    result = ((settings.OrderComponent[index].TestSelection() ==
                        settings.OrderComponent[index - PaneManagerContextEditor.SaveLine(1498797)].TestSelection() + PaneManagerContextEditor.SaveLine(1498801)) ? 1 : 0)
                        == PaneManagerContextEditor.SaveLine(1498805) ? 1 : 0;
                }
                else {
                    result = PaneManagerContextEditor.SaveLine(1498809);
                }
            }
            else {
                result = PaneManagerContextEditor.SaveLine(1498813);
            }

            return result != 0;
        }

        /// <summary>
        /// Performs the same link-writing steps as the static overload, but resolves the stream,
        /// origin and target from a page index and a symbol index itself.
        /// </summary>
        private bool AttachNetwork(LineService service, int pageIndex, int symbolIndex, int count, int position)
        {
            PackageSettings settings = service.SelectMenuItem;
            CommandStream stream = this.source.SelectPage[pageIndex];
            int queue = stream.InsertQueue;
            StoreDictionary origin = stream.EnableStream;
            StoreDictionary target = this.source.SearchSymbol(symbolIndex, queue);

            if (target == null) {
                return PaneManagerContextEditor.SaveLine(1498817) != 0;
            }

            // AddMethod receives the range end computed before ShowConnection is advanced at the
            // end of this method.
            settings.AddMethod(position, settings.ShowConnection + PaneManagerContextEditor.SaveLine(1498821));

            double originX, originY;
            origin.NavigateToolbar(service.DisableAssistant, out originX, out originY);
            double targetX, targetY;
            target.NavigateToolbar(service.DisableAssistant, out targetX, out targetY);

            EmulatorEditor editor = settings.FormatTeltanex();
            editor.ExitAssistant = (int)System.Math.Round(targetX - originX);
            editor.EditSymbol = (int)System.Math.Round(targetY - originY);
            editor.ReduceDialog = (byte)PaneManagerContextEditor.SaveLine(1498825);
            editor.AttachNetwork = (short)(position - settings.ShowConnection);

            settings.categorySet |= PaneManagerContextEditor.SaveLine(1498829);
            settings.ShowConnection = settings.ShowConnection + PaneManagerContextEditor.SaveLine(1498833);

            return PaneManagerContextEditor.SaveLine(1498837) != 0;
        }

        /// <summary>
        /// Writes one link record. A null target returns the fixed failure result with nothing
        /// changed. Otherwise it records the range, stores the target-minus-origin offset, sets
        /// flags in categorySet and advances ShowConnection.
        /// </summary>
        internal static bool AttachNetwork(LineService service, CommandStream stream,
            StoreDictionary target, int count, int position)
        {
            PackageSettings settings = service.SelectMenuItem;
            StoreDictionary origin = stream.EnableStream;

            if (target == null) {
                return PaneManagerContextEditor.SaveLine(1498841) != 0;
            }

            settings.AddMethod(position, settings.ShowConnection + PaneManagerContextEditor.SaveLine(1498845));

            double originX, originY;
            // Both points are measured against the same service.DisableAssistant, so only their
            // difference is stored.
            origin.NavigateToolbar(service.DisableAssistant, out originX, out originY);
            double targetX, targetY;
            target.NavigateToolbar(service.DisableAssistant, out targetX, out targetY);

            EmulatorEditor editor = settings.FormatTeltanex();
            // Math.Round rounds halves to even: origin (10.4, 3.0) and target (25.9, 1.2) give
            // deltas 15.5 and -1.8, stored as 16 and -2.
            editor.ExitAssistant = (int)System.Math.Round(targetX - originX);
            editor.EditSymbol = (int)System.Math.Round(targetY - originY);
            editor.ReduceDialog = (byte)PaneManagerContextEditor.SaveLine(1498849);
            // Stores the position relative to the current end, computed before ShowConnection
            // moves: position 7 with ShowConnection 12 stores -5.
            editor.AttachNetwork = (short)(position - settings.ShowConnection);

            settings.categorySet |= PaneManagerContextEditor.SaveLine(1498853);
            // Advancing the end last keeps the relative position above tied to the old end.
            settings.ShowConnection = settings.ShowConnection + PaneManagerContextEditor.SaveLine(1498857);

            return PaneManagerContextEditor.SaveLine(1498861) != 0;
        }
    }
}
