/*
 * Edits a WindowSerializer that holds a byte payload and several text fields. Some setters publish
 * a change and others write silently. ExtractSelection moves the element by building a new scope
 * at the given point and assigning it through the base SaveAspect, which reports the old and new
 * scopes.
 */
using System;

namespace MivaFen.Inspector
{
    public class StreamSite : DriveSerializer
    {
        private WindowSerializer childAddress;
        public StreamSite(WindowSerializer lineAvailable)
            : base(lineAvailable)
        {
            childAddress = lineAvailable;
            lockMap = PaneManagerContextEditor.SaveLine(17021) != 0;
        }
        public string ViewPane
        {
            get
            {
                return childAddress.ViewResource;
            }
            set
            {
                // Publishes only when the text actually changes, and the string comparison is by
                // value.
                if (value != ViewPane)
                {
                    childAddress.ViewResource = value;
                    PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(16993), null);
                }
            }
        }
        public MenuType BatchBuildNetwork
        {
            get
            {
                return childAddress.AttachOptions;
            }
            set
            {
                childAddress.AttachOptions = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(16997), null);
            }
        }
        public MenuType ListControl
        {
            get
            {
                return childAddress.SearchPage;
            }
            set
            {
                childAddress.SearchPage = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17001), null);
            }
        }
        public ActionList ExtractSelection
        {
            get
            {
                return childAddress.ConnectAction;
            }
            // Throws on null. Otherwise a new scope at the point's coordinates, with sizes from
            // looked-up values, replaces the current scope. The getter reads ConnectAction, which
            // this setter does not write.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(21662));
                }
                SaveAspect = new NetworkScope(value.SaveLine, value.RebuildAddin, PaneManagerContextEditor.AttachDrive(17005), PaneManagerContextEditor.AttachDrive(17013));
            }
        }
        public byte[] SavePage
        {
            get
            {
                return childAddress.SplitToolbox;
            }
            // Writes with no notice, as do AddMethod and FindIcon.
            set
            {
                childAddress.SplitToolbox = value;
            }
        }
        public string AddMethod
        {
            get
            {
                return childAddress.PublishDeployment;
            }
            set
            {
                childAddress.PublishDeployment = value;
            }
        }
        /// <summary>
        /// This is the payload's length, so SavePage must be non-null when it is read.
        /// </summary>
        public int SaveEmulator
        {
            get
            {
                return SavePage.Length;
            }
        }
        public string FindIcon
        {
            get
            {
                return childAddress.InsertToolbar;
            }
            set
            {
                childAddress.InsertToolbar = value;
            }
        }
    }
}
