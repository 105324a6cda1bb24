/*
 * Edits a ConfigProvider and remembers the scope that was current before its PrintView grid was
 * replaced. The CloseSolution setter publishes immediately with that previous scope, and
 * OrderComponent later sends it once more under a different change kind.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    public class EditorService : DriveSerializer
    {
        private ConfigProvider sessionEnabled;
        /// <summary>
        /// Captured by the CloseSolution setter and set back to null by OrderComponent once it has
        /// been sent.
        /// </summary>
        private NetworkScope dataHeader;
        public EditorService(ConfigProvider lineAvailable)
            : base(lineAvailable)
        {
            sessionEnabled = lineAvailable;
            lockMap = PaneManagerContextEditor.SaveLine(17081) != 0;
            dataHeader = null;
        }
        public ActionList[][] CloseSolution
        {
            get
            {
                return sessionEnabled.PrintView;
            }
            set
            {
                // The scope is captured before PrintView is replaced, so the notice reports the
                // value from before the change.
                dataHeader = sessionEnabled.SearchControl;
                sessionEnabled.PrintView = value;
                Dictionary<ContextInvoker, NetworkScope> previous = new Dictionary<ContextInvoker, NetworkScope>();
                previous[this] = dataHeader;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17061), previous);
            }
        }
        public ResourceDictionary UnregisterTreeNode
        {
            get
            {
                return sessionEnabled.ToggleEditor;
            }
            set
            {
                sessionEnabled.ToggleEditor = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17065), null);
            }
        }
        /// <summary>
        /// Acts only while managerInitialized is true, and first reassigns that flag from a
        /// looked-up value. With a remembered scope, it uses another change kind, passes that scope
        /// keyed by this object, and then drops it so it goes out only once.
        /// </summary>
        public override void OrderComponent()
        {
            if (managerInitialized)
            {
                managerInitialized = PaneManagerContextEditor.SaveLine(17069) != 0;
                Dictionary<ContextInvoker, NetworkScope> previous = null;
                DockingPaneTree changeKind = (DockingPaneTree)PaneManagerContextEditor.SaveLine(17073);
                if (dataHeader != null)
                {
                    changeKind = (DockingPaneTree)PaneManagerContextEditor.SaveLine(17077);
                    previous = new Dictionary<ContextInvoker, NetworkScope>();
                    previous[this] = dataHeader;
                    dataHeader = null;
                }
                PublishPane(changeKind, previous);
            }
        }
    }
}
