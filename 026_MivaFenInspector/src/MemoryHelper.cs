/*
 * Adds to the MenuItemEventArgs behaviour an UncheckGroup integer on the IconCollection that is
 * written through and published. It also sets its own lockMap value.
 */
namespace MivaFen.Inspector
{
    public class MemoryHelper : MenuItemEventArgs
    {
        private IconCollection categoryEnabled;
        public MemoryHelper(IconCollection lineAvailable)
            : base(lineAvailable)
        {
            categoryEnabled = lineAvailable;
            // Replaces the lockMap value assigned by the base constructors.
            lockMap = PaneManagerContextEditor.SaveLine(16989) != 0;
        }
        public int DetachClient
        {
            get
            {
                return categoryEnabled.UncheckGroup;
            }
            set
            {
                categoryEnabled.UncheckGroup = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(16985), null);
            }
        }
    }
}
