/*
 * An ActionEditor that also exposes UncheckGroup of an AddinInvoker, reached by casting the stack
 * held by the base. Setting UncheckGroup publishes a change.
 */
namespace MivaFen.Inspector
{
    public class WindowQueue : ActionEditor
    {
        public WindowQueue(AddinInvoker lineAvailable)
            : base(lineAvailable)
        {
        }
        public int DetachClient
        {
            get
            {
                return ((AddinInvoker)childVariable).UncheckGroup;
            }
            set
            {
                ((AddinInvoker)childVariable).UncheckGroup = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(16981), null);
            }
        }
    }
}
