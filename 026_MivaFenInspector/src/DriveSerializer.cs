/*
 * Base for the stack kinds that carry a CleanSolution value. CleanOptions writes that value
 * through and publishes a change, and the protected constructor leaves creation to subclasses.
 */
namespace MivaFen.Inspector
{
    public class DriveSerializer : ContextInvoker
    {
        private ToolbarTree managerEnabled;
        protected DriveSerializer(ToolbarTree lineAvailable)
            : base(lineAvailable)
        {
            managerEnabled = lineAvailable;
        }
        public double CleanOptions
        {
            get
            {
                return managerEnabled.CleanSolution;
            }
            set
            {
                managerEnabled.CleanSolution = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17213), null);
            }
        }
    }
}
