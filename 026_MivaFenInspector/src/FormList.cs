/*
 * Handles the page step for ConditionConverter sources. It anchors the DeploymentLoader at the end
 * of the settings range, asks it for a candidate entry, and decides from aspect and selection
 * values whether that entry may be linked directly. An accepted entry has its symbol resolved
 * through OrderSymbol and GenerateToolbar, and ConfigSettings.AttachNetwork writes the link. Each
 * rejection calls EditView from the relevant entry to the range end and returns a fixed result.
 */
namespace MivaFen.Inspector
{
    internal class FormList : PageStack
    {
        #region Variables miembro

        /// <summary>
        /// Supplies the page and symbol lookups, streams and files used by ReplaceComponent; set
        /// only in the constructor.
        /// </summary>
        private ConditionConverter source;

        #endregion

        internal FormList(ConditionConverter source)
            : base(IconConverterContextEditor.NavigateXmlFile(102647))
        {
            this.source = source;
        }

        public override bool ReplaceComponent(LineService service)
        {
            PackageSettings settings = service.SelectMenuItem;
            int pageIndex = this.source.DeployTextFile.UncheckDockingPane(settings.LoadCommand().JoinEmulator);

            if (pageIndex == PaneManagerContextEditor.SaveLine(1498865)) {
                return PaneManagerContextEditor.SaveLine(1498869) != 0;
            }

            DeploymentLoader loader = service.CopyMethod;
            // The loader is anchored at the current range end and given service.EditBuilder masked
            // by a fixed value before it searches.
            loader.AttachNetwork(settings.ShowConnection);
            loader.RemoveProcess(service.EditBuilder & PaneManagerContextEditor.SaveLine(1498873));

            int[] found = new int[PaneManagerContextEditor.SaveLine(1498877)];

            // HidePartition fills found; when its answer equals the compared value, the index it
            // reported in found becomes the EditView start instead of the loader's candidate.
            if ((loader.HidePartition(found) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1498881)) {
                settings.EditView(found[PaneManagerContextEditor.SaveLine(1498885)], settings.ShowConnection + PaneManagerContextEditor.SaveLine(1498889));
                return PaneManagerContextEditor.SaveLine(1498893) != 0;
            }

            // The candidate at loader.EditConfig is rejected by its ResolveNetwork answer before
            // any aspect is compared.
            if ((settings.OrderComponent[loader.EditConfig].ResolveNetwork() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1498897)) {
                settings.EditView(loader.EditConfig, settings.ShowConnection + PaneManagerContextEditor.SaveLine(1498901));
                return PaneManagerContextEditor.SaveLine(1498905) != 0;
            }

            int entryIndex = loader.EditConfig;
            int currentAspect = settings.LoadCommand().AddAspect();
            int entryAspect = settings.OrderComponent[entryIndex].AddAspect();
            int currentSelection = settings.LoadCommand().TestSelection();
            int entrySelection = settings.OrderComponent[entryIndex].TestSelection();
            bool direct = PaneManagerContextEditor.SaveLine(1498909) != 0;

            // Equal aspects set direct either for one special aspect value or when the selections
            // also match; differing aspects go through the threshold test below on both sides.
            if (currentAspect == entryAspect) {
                if (currentAspect == PaneManagerContextEditor.SaveLine(1498913)) {
                    direct = PaneManagerContextEditor.SaveLine(1498917) != 0;
                }
                else if (currentSelection == entrySelection) {
                    direct = PaneManagerContextEditor.SaveLine(1498921) != 0;
                }
            }
            else {
                // Tests the current side first and falls back to the entry side's aspect and
                // selection; a nonzero check sets direct.
                int check = !(currentAspect <= PaneManagerContextEditor.SaveLine(1498925) || currentSelection != 0)
                    ? PaneManagerContextEditor.SaveLine(1498941)
                    : (entryAspect <= PaneManagerContextEditor.SaveLine(1498929)
                        ? PaneManagerContextEditor.SaveLine(1498937)
                        : (entrySelection == PaneManagerContextEditor.SaveLine(1498933) ? 1 : 0));
                if (check != 0) {
                    direct = PaneManagerContextEditor.SaveLine(1498945) != 0;
                }
            }

            if ((direct ? 1 : 0) == PaneManagerContextEditor.SaveLine(1498949)) {
                settings.EditView(loader.EditConfig, settings.ShowConnection + PaneManagerContextEditor.SaveLine(1498953));
                return PaneManagerContextEditor.SaveLine(1498957) != 0;
            }

            int symbolIndex = this.source.OrderSymbol.UncheckDockingPane(
                settings.OrderComponent[entryIndex].JoinEmulator);

            if (symbolIndex == PaneManagerContextEditor.SaveLine(1498961)) {
                settings.EditView(loader.EditConfig, settings.ShowConnection + PaneManagerContextEditor.SaveLine(1498965));
                return PaneManagerContextEditor.SaveLine(1498969) != 0;
            }

            CommandStream stream = this.source.SelectStub[pageIndex];
            int queue = stream.InsertQueue;
            StoreDictionary target = this.source.GenerateToolbar(symbolIndex, queue);

            // The length of one UnregisterFile entry is passed as the count argument.
            return ConfigSettings.AttachNetwork(service, stream, target,
                this.source.UnregisterFile[PaneManagerContextEditor.SaveLine(1498973)].Length, entryIndex);
        }
    }
}
