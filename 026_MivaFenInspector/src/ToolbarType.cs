/*
 * Handles the page step for ServerManager sources. Like ConfigSettings, it scans backwards from
 * ShowConnection to the bound cached on the LineService, but a loader match alone decides the hit.
 * The hit's symbol must resolve in JoinConfig to a non-empty PrintDrive entry. A limit derived
 * from that entry's length and the current selection then picks the target through DeployControl,
 * and ConfigSettings.AttachNetwork writes the link.
 */
namespace MivaFen.Inspector
{
    internal class ToolbarType : PageStack
    {
        #region Variables miembro

        private ServerManager source;

        #endregion

        #region Constructores

        internal ToolbarType(ServerManager source) :
            base(IconConverterContextEditor.NavigateXmlFile(102750))
        {
            this.source = source;
        }

        #endregion

        #region Métodos

        public override bool ReplaceComponent(LineService service)
        {
            PackageSettings settings = service.SelectMenuItem;
            int pageIndex = this.source.SearchSolution.UncheckDockingPane(settings.LoadCommand().JoinEmulator);

            if (pageIndex < PaneManagerContextEditor.SaveLine(1499101)) {
                return PaneManagerContextEditor.SaveLine(1499105) != 0;
            }

            DeploymentLoader loader = service.CopyMethod;
            loader.RemoveProcess(PaneManagerContextEditor.SaveLine(1499109));

            // A cached bound above ShowConnection cannot be reused, so the bound and the last hit
            // are reset before scanning.
            if (service.OrderComponent > settings.ShowConnection) {
                service.OrderComponent = PaneManagerContextEditor.SaveLine(1499113);
                service.SaveAspect = PaneManagerContextEditor.SaveLine(1499117);
            }

            // Only entries above the cached bound are classified, newest first; the first matching
            // option stores its index in SaveAspect.
            for (int position = settings.ShowConnection; position > service.OrderComponent; position -= PaneManagerContextEditor.SaveLine(1499133)) {
                DeploymentLoader.OptionsCollection option = loader.CopyLine(settings.OrderComponent[position - PaneManagerContextEditor.SaveLine(1499121)]);

                if ((int)option == PaneManagerContextEditor.SaveLine(1499125)) {
                    service.SaveAspect = position - PaneManagerContextEditor.SaveLine(1499129);
                    break;
                }
            }

            // Storing the current end as the new bound lets the next call start where this scan
            // stopped.
            service.OrderComponent = settings.ShowConnection;

            if (service.SaveAspect == PaneManagerContextEditor.SaveLine(1499137)) {
                settings.EditView(PaneManagerContextEditor.SaveLine(1499141), settings.ShowConnection + PaneManagerContextEditor.SaveLine(1499145));
                return PaneManagerContextEditor.SaveLine(1499149) != 0;
            }

            int entryIndex = service.SaveAspect;
            int symbolIndex = this.source.JoinConfig.UncheckDockingPane(settings.OrderComponent[entryIndex].JoinEmulator);

            if (symbolIndex == PaneManagerContextEditor.SaveLine(1499153)) {
                settings.EditView(entryIndex, settings.ShowConnection + PaneManagerContextEditor.SaveLine(1499157));
                return PaneManagerContextEditor.SaveLine(1499161) != 0;
            }

            // An empty PrintDrive entry for the symbol ends the step after EditView, like the
            // lookup failures above.
            int length = this.source.PrintDrive[symbolIndex].Length;

            if (length == PaneManagerContextEditor.SaveLine(1499165)) {
                settings.EditView(entryIndex, settings.ShowConnection + PaneManagerContextEditor.SaveLine(1499169));
                return PaneManagerContextEditor.SaveLine(1499173) != 0;
            }

            int entryAspect = settings.OrderComponent[entryIndex].AddAspect();
            int currentAspect = settings.LoadCommand().AddAspect();
            int currentSelection = settings.LoadCommand().TestSelection();
            int limit;

            // The selection caps the limit only when the entry has a nonzero aspect equal to the
            // current one and the current selection is above a threshold. For example, length 8
            // and selection 5 give min 5 before the fixed subtraction; otherwise the limit starts
            // from 8.
            int check = !(entryAspect != 0 && entryAspect == currentAspect)
                ? PaneManagerContextEditor.SaveLine(1499181)
                : (currentSelection > PaneManagerContextEditor.SaveLine(1499177) ? 1 : 0);

            if (check != 0) {
                limit = System.Math.Min(length, settings.LoadCommand().TestSelection()) - PaneManagerContextEditor.SaveLine(1499185);
            }
            else {
                limit = length - PaneManagerContextEditor.SaveLine(1499189);
            }

            CommandStream stream = this.source.SelectPage[pageIndex];
            int queue = stream.InsertQueue;
            // DeployControl picks the target from the symbol, the limit and the stream's queue.
            StoreDictionary target = this.source.DeployControl(symbolIndex, limit, queue);

            return ConfigSettings.AttachNetwork(service, stream, target,
                this.source.ConnectPlugin, entryIndex);
        }

        #endregion
    }
}
