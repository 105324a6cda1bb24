/*
 * Handles the page step for MenuItemDictionary sources: it maps the current command to a page
 * through ReducePage, then dispatches on source.AddWindow to ReduceDialog or JoinEmulator.
 */
namespace MivaFen.Inspector
{
    internal partial class MenuOptions : PageStack
    {
        private MenuItemDictionary source;

        internal MenuOptions(MenuItemDictionary source)
            : base(IconConverterContextEditor.NavigateXmlFile(102688))
        {
            this.source = source;
        }

        public override bool ReplaceComponent(LineService service)
        {
            PackageSettings settings = service.SelectMenuItem;
            int pageIndex = this.source.ReducePage(settings.LoadCommand().JoinEmulator);

            // A command with no page stops before any dispatch; AddWindow values matching neither
            // branch end with a fixed result.
            if (pageIndex == PaneManagerContextEditor.SaveLine(1498977)) {
                return PaneManagerContextEditor.SaveLine(1498981) != 0;
            }

            if (this.source.AddWindow == PaneManagerContextEditor.SaveLine(1498985)) {
                return ReduceDialog(service, pageIndex);
            }

            if (this.source.AddWindow == PaneManagerContextEditor.SaveLine(1498989)) {
                return JoinEmulator(service, pageIndex);
            }

            return PaneManagerContextEditor.SaveLine(1498993) != 0;
        }

        /// <summary>
        /// Returns one fixed lookup result whatever the service or page index.
        /// </summary>
        private bool JoinEmulator(LineService service, int pageIndex)
        {
            return PaneManagerContextEditor.SaveLine(1499053) != 0;
        }
    }
}
