/*
 * Edits an OutlineLoader, whose PrintView is a single array of ActionList points, and remembers
 * the scope from before that array was replaced. The CloseSolution setter publishes at once with
 * the previous scope. OrderComponent sends a final notice that carries the remembered scope once
 * and then forgets it. ActionEditor and WindowQueue derive from this class.
 */
using System.Collections.Generic;


namespace MivaFen.Inspector
{
    public class SelectionAttribute : DriveSerializer
    {
        private OutlineLoader idAvailable;
        /// <summary>
        /// Assigned only by the CloseSolution setter and set back to null by OrderComponent.
        /// </summary>
        private NetworkScope dataHeader;
        public SelectionAttribute(OutlineLoader lineAvailable)
            : base(lineAvailable)
        {
            idAvailable = lineAvailable;
            lockMap = PaneManagerContextEditor.SaveLine(17241) != 0;
            dataHeader = null;
        }
        public ActionList[] CloseSolution
        {
            get
            {
                return idAvailable.PrintView;
            }
            set
            {
                // Captured before the write, so the notice reports the scope as it was before the
                // change.
                dataHeader = idAvailable.SearchControl;
                idAvailable.PrintView = value;
                Dictionary<ContextInvoker, NetworkScope> previous = new Dictionary<ContextInvoker, NetworkScope>();
                previous[this] = dataHeader;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17217), previous);
            }
        }
        public MenuType BatchBuildNetwork
        {
            get
            {
                return idAvailable.AttachOptions;
            }
            set
            {
                idAvailable.AttachOptions = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17221), null);
            }
        }
        public ResourceDictionary AddStub
        {
            get
            {
                return idAvailable.CloseControl;
            }
            set
            {
                idAvailable.CloseControl = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17225), null);
            }
        }
        /// <summary>
        /// Acts only while managerInitialized is true, and first reassigns that flag from a
        /// looked-up value. With a remembered scope, it uses another change kind, passes that scope
        /// keyed by this object, and then drops it so it is sent only once.
        /// </summary>
        public override void OrderComponent()
        {
            if (managerInitialized)
            {
                managerInitialized = PaneManagerContextEditor.SaveLine(17229) != 0;
                Dictionary<ContextInvoker, NetworkScope> previous = null;
                DockingPaneTree changeKind = (DockingPaneTree)PaneManagerContextEditor.SaveLine(17233);
                if (dataHeader != null)
                {
                    changeKind = (DockingPaneTree)PaneManagerContextEditor.SaveLine(17237);
                    previous = new Dictionary<ContextInvoker, NetworkScope>();
                    previous[this] = dataHeader;
                    dataHeader = null;
                }
                PublishPane(changeKind, previous);
            }
        }
    }
}
