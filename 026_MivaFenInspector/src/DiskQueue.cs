/*
 * Exposes the settings of an ActivatorSite as properties. Each setter writes the value through to
 * the site and then publishes a change notice of its own kind through the base PublishPane. The
 * getters read straight from the site, so values written to the same site elsewhere show up here
 * too. The constructor replaces the lockMap value chosen by the base constructor.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Inspector
{
    public class DiskQueue : ContextInvoker
    {
        /// <summary>
        /// Same object as the base's childVariable, kept here with its concrete type.
        /// </summary>
        private ActivatorSite logHeader;
        public DiskQueue(ActivatorSite lineAvailable)
            : base(lineAvailable)
        {
            logHeader = lineAvailable;
            // Runs after the base constructor, so this value replaces the one the base assigned.
            lockMap = PaneManagerContextEditor.SaveLine(17057) != 0;
        }

        public string ProcessControl
        {
            get
            {
                return logHeader.AttachConnection;
            }
            set
            {
                logHeader.AttachConnection = value;
                // Every setter writes first and then publishes with a different looked-up change
                // kind and no payload.
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17025), null);
            }
        }
        public ResourceSite EditView
        {
            get
            {
                return logHeader.CloseAssistant;
            }
            set
            {
                logHeader.CloseAssistant = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17029), null);
            }
        }
        public PdfTextDirection PublishBookmark
        {
            get
            {
                return logHeader.RemoveSelection;
            }
            set
            {
                logHeader.RemoveSelection = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17033), null);
            }
        }
        /// <summary>
        /// BatchBuildNetwork and ViewVector both take a MenuType but map to different site fields
        /// and different change kinds.
        /// </summary>
        public MenuType BatchBuildNetwork
        {
            get
            {
                return logHeader.AttachOptions;
            }
            set
            {
                logHeader.AttachOptions = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17037), null);
            }
        }
        public MenuType ViewVector
        {
            get
            {
                return logHeader.SaveMenu;
            }
            set
            {
                logHeader.SaveMenu = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17041), null);
            }
        }
        public double LoadReference
        {
            get
            {
                return logHeader.AllocateBookmark;
            }
            set
            {
                logHeader.AllocateBookmark = value;
                // Any double is accepted with no range check before being stored and published.
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17045), null);
            }
        }
        public ResourceSite PublishProcess
        {
            get
            {
                return logHeader.ChangeNetwork;
            }
            set
            {
                logHeader.ChangeNetwork = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17049), null);
            }
        }
        public MenuType SortRegistry
        {
            get
            {
                return logHeader.ResolveDialog;
            }
            set
            {
                logHeader.ResolveDialog = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17053), null);
            }
        }
    }
}
