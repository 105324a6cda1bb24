/*
 * Handles the page step for DialogSerializer sources: after mapping the current command to a page,
 * it dispatches on source.AddWindow. Both branches choose a ContextDesigner, hand it with the
 * RemoveGroup entry at ShowConnection to DatabaseToken.OrderPartition, and then advance
 * ShowConnection.
 */
namespace MivaFen.Inspector
{
    internal class ResourceFactory : PageStack
    {
        #region Variables miembro

        private DialogSerializer source;

        #endregion

        internal ResourceFactory(DialogSerializer source)
            : base(IconConverterContextEditor.NavigateXmlFile(102717))
        {
            this.source = source;
        }

        public override bool ReplaceComponent(LineService service)
        {
            PackageSettings settings = service.SelectMenuItem;
            int pageIndex = this.source.SaveToolbar.UncheckDockingPane(settings.LoadCommand().JoinEmulator);

            if (pageIndex == PaneManagerContextEditor.SaveLine(1499057)) {
                return PaneManagerContextEditor.SaveLine(1499061) != 0;
            }

            if (this.source.AddWindow == PaneManagerContextEditor.SaveLine(1499065)) {
                return ReduceDialog(service);
            }
            else if (this.source.AddWindow == PaneManagerContextEditor.SaveLine(1499069)) {
                return JoinEmulator(service, pageIndex);
            }

            return PaneManagerContextEditor.SaveLine(1499073) != 0;
        }

        private bool ReduceDialog(LineService service)
        {
            PackageSettings settings = service.SelectMenuItem;
            // The cast throws InvalidCastException if this source is not a VectorHelper; the
            // designer comes from CleanPane, not from the page index.
            VectorHelper helper = (VectorHelper)this.source;
            ContextDesigner designer = helper.CleanPane;

            // RemoveGroup is read at the current ShowConnection, so the end is advanced only after
            // this call.
            DatabaseToken.OrderPartition(service, designer, settings.RemoveGroup[settings.ShowConnection]);

            settings.ShowConnection = settings.ShowConnection + PaneManagerContextEditor.SaveLine(1499077);

            return PaneManagerContextEditor.SaveLine(1499081) != 0;
        }

        private bool JoinEmulator(LineService service, int pageIndex)
        {
            PackageSettings settings = service.SelectMenuItem;
            TemplateEventArgs template = (TemplateEventArgs)this.source;

            // Checks pageIndex against the length of OrderBookmark before indexing; a page past
            // the end returns the fixed result.
            if ((pageIndex < template.OrderBookmark.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1499085)) {
                return PaneManagerContextEditor.SaveLine(1499089) != 0;
            }

            ContextDesigner designer = template.OrderBookmark[pageIndex];

            DatabaseToken.OrderPartition(service, designer, settings.RemoveGroup[settings.ShowConnection]);

            settings.ShowConnection = settings.ShowConnection + PaneManagerContextEditor.SaveLine(1499093);

            return PaneManagerContextEditor.SaveLine(1499097) != 0;
        }
    }
}
