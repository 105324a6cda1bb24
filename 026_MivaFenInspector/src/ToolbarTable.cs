/*
 * Edits a MethodCollection through two properties, each writing through and publishing its own
 * change kind. It also sets its own lockMap value.
 */
namespace MivaFen.Inspector
{
    public class ToolbarTable : DriveSerializer
    {
        private MethodCollection currentName;
        public ToolbarTable(MethodCollection lineAvailable)
            : base(lineAvailable)
        {
            currentName = lineAvailable;
            // Replaces the lockMap value assigned by the base constructor.
            lockMap = PaneManagerContextEditor.SaveLine(16977) != 0;
        }
        public MenuType BatchBuildNetwork
        {
            get
            {
                return currentName.AttachOptions;
            }
            set
            {
                currentName.AttachOptions = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(16969), null);
            }
        }
        public ResourceDictionary AddStub
        {
            get
            {
                return currentName.CloseControl;
            }
            set
            {
                currentName.CloseControl = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(16973), null);
            }
        }
    }
}
