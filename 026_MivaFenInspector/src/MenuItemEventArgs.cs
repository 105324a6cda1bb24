/*
 * Exposes two properties of a wrapped BuilderStack. Each setter writes through to it
 * unconditionally and then calls PublishPane with its own looked-up DockingPaneTree value.
 */
namespace MivaFen.Inspector
{
    public class MenuItemEventArgs : DriveSerializer
    {
        /// <summary>
        /// This object is also passed to the base constructor, and both getters read straight from
        /// it.
        /// </summary>
        private BuilderStack bookProjectConfigured;
        public MenuItemEventArgs(BuilderStack pageBinding) : base(pageBinding)
        {
            bookProjectConfigured = pageBinding;
            lockMap = PaneManagerContextEditor.SaveLine(17269) != 0;
        }

        public MenuType BatchBuildNetwork
        {
            get
            {
                return bookProjectConfigured.AttachOptions;
            }
            set
            {
                // There is no equality check here, so assigning the same value still publishes.
                bookProjectConfigured.AttachOptions = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17261), null);
            }
        }

        public ResourceDictionary AddStub
        {
            get
            {
                return bookProjectConfigured.CloseControl;
            }
            set
            {
                bookProjectConfigured.CloseControl = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17265), null);
            }
        }
    }
    }
