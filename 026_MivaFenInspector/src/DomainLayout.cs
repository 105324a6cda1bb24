/*
 * Exposes properties of a wrapped GroupProvider. Each assignment is written through to that
 * object, and then PublishPane is called with a DockingPaneTree value taken from a lookup.
 */
using System;

namespace MivaFen.Inspector
{
    public class DomainLayout : DriveSerializer
    {
        /// <summary>
        /// This is the same object passed to the base constructor, and every getter reads from it.
        /// </summary>
        private GroupProvider errorTabService;
        public DomainLayout(GroupProvider pageBinding) : base(pageBinding)
        {
            errorTabService = pageBinding;
            lockMap = PaneManagerContextEditor.SaveLine(17301) != 0;
        }

        public string ViewPane
        {
            get
            {
                return errorTabService.ViewResource;
            }
            set
            {
                // Only this setter compares first, so assigning the current value neither writes
                // nor publishes.
                if (value != ViewPane)
                {
                    errorTabService.ViewResource = value;
                    PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17273), null);
                }
            }
        }

        public MenuType BatchBuildNetwork
        {
            get
            {
                return errorTabService.AttachOptions;
            }
            set
            {
                errorTabService.AttachOptions = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17277), null);
            }
        }

        public MenuType ListControl
        {
            get
            {
                return errorTabService.SearchPage;
            }
            set
            {
                errorTabService.SearchPage = value;
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17281), null);
            }
        }

        public ActionList ExtractSelection
        {
            get
            {
                return errorTabService.ConnectAction;
            }
            set
            {
                // A null value is rejected first. The setter then builds a NetworkScope from
                // value's SaveLine and RebuildAddin plus two looked-up values and assigns it to
                // SaveAspect, rather than writing to ConnectAction.
                if (value == null) throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(21662));
                SaveAspect = new NetworkScope(value.SaveLine, value.RebuildAddin, PaneManagerContextEditor.AttachDrive(17285), PaneManagerContextEditor.AttachDrive(17293));
            }
        }
    }
}
