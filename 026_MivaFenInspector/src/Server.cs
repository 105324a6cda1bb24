/*
 * Runs a chain of page steps built from a SymbolScope. The constructor creates one step per
 * ResolveConfig entry and picks the step type from the entry's HideAssistant kind. SaveLine passes
 * a LineService through ReplaceComponent on each step in turn. ReplaceComponent(XmlFileSerializer)
 * first screens the serializer, then tries AttachDrive on each step; both stop at the first step
 * that reports true.
 */
namespace MivaFen.Inspector
{
    internal class Server : AssistantLoader
    {
        /// <summary>
        /// Holds one slot per ResolveConfig entry; slots whose kind matches none of the cases stay
        /// null.
        /// </summary>
        private PageEventArgs[] steps;

        public Server(SymbolScope scope)
        {
            managerInitialized = scope;

            this.steps = new PageEventArgs[scope.ResolveConfig.Length];

            for (int i = PaneManagerContextEditor.SaveLine(1499237); i < this.steps.Length; i += PaneManagerContextEditor.SaveLine(1499245)) {

                int kind = scope.ResolveConfig[i].HideAssistant;

                // The kind is shifted by a fixed base so the six handled kinds map to cases 0 to
                // 5; case 5 uses a factory method instead of a constructor.
                switch (kind - PaneManagerContextEditor.SaveLine(1499241)) {
                    case 0:
                        this.steps[i] = new BitmapFactory(
                            (AssistantHelper)scope.ResolveConfig[i]);
                        break;

                    case 1:
                        this.steps[i] = new TextFileContext(
                            (DeploymentSettings)scope.ResolveConfig[i]);
                        break;

                    case 2:
                        this.steps[i] = new StreamSerializer((LineSerializer)scope.ResolveConfig[i]);
                        break;

                    case 3:
                        this.steps[i] = new AspectConverter((TemplateSite)scope.ResolveConfig[i]);
                        break;

                    case 4:
                        this.steps[i] = new ConfigCollection((PartitionEventArgs)scope.ResolveConfig[i]);
                        break;

                    case 5:
                        this.steps[i] = XmlFileDictionary.SelectMenuItem((ReferenceConverter)scope.ResolveConfig[i]);
                        break;
                }
            }
        }

        internal override bool SaveLine(LineService service)
        {
            // With no steps the initial fixed value is returned; otherwise the result is that of
            // the last step asked.
            bool result = PaneManagerContextEditor.SaveLine(1499193) != 0;

            for (int i = PaneManagerContextEditor.SaveLine(1499197); i < this.steps.Length; i += PaneManagerContextEditor.SaveLine(1499201)) {

                result = this.steps[i].ReplaceComponent(service);

                if (result) {
                    break;
                }
            }

            return result;
        }

        internal override bool ReplaceComponent(XmlFileSerializer serializer)
        {
            bool result = PaneManagerContextEditor.SaveLine(1499205) != 0;

            // Rejects a serializer by its RemoveProcess value or by the RebuildAddin check on one
            // ToggleDatabase value before any step sees it.
            if (serializer.RemoveProcess == PaneManagerContextEditor.SaveLine(1499209)) {
                return PaneManagerContextEditor.SaveLine(1499213) != 0;
            }

            if ((RebuildAddin(serializer.ToggleDatabase[PaneManagerContextEditor.SaveLine(1499217)]) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1499221)) {
                return PaneManagerContextEditor.SaveLine(1499225) != 0;
            }

            for (int i = PaneManagerContextEditor.SaveLine(1499229); i < this.steps.Length; i += PaneManagerContextEditor.SaveLine(1499233)) {

                result = this.steps[i].AttachDrive(serializer);

                if (result) {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Delegates to ReplaceStream on the scope stored in managerInitialized by the constructor.
        /// </summary>
        internal override bool RebuildAddin(int value)
        {
            return managerInitialized.ReplaceStream(value);
        }
    }
}
