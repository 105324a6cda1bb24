/*
 * Wraps an AddinHelper, marked on creation with syncObjectMap, and mirrors an attached PaneInvoker
 * and DeviceConverter into it through their PublishBookmark values. The internal constructor
 * rebuilds the PaneInvoker link from a stored filterEnabled helper by finding its index in a
 * ContextConverter; the DeviceConverter link is not restored there and stays null until set.
 * HidePartition is stored as a double Component and read as an int.
 */
namespace MivaFen.Inspector
{
    public class RegistrySite : PartitionSite
    {
        private AddinHelper childVariable;
        private PaneInvoker paneInvoker;
        private DeviceConverter inheritedVariables;

        /// <summary>
        /// Initializes a new instance of the RegistrySite class.
        /// </summary>
        public RegistrySite()
        {
            this.childVariable = new AspectStack();
            this.childVariable[SelectionLoader.categoryHandle] = SelectionLoader.syncObjectMap;
        }

        internal RegistrySite(AddinHelper lineAvailable, ContextConverter managerInitialized)
        {
            this.childVariable = lineAvailable;
            AddinHelper a = lineAvailable[SelectionLoader.filterEnabled] as AddinHelper;
            if (a != null)
            {
                // Asks managerInitialized.NavigateAssembly for the index of the stored helper and
                // takes the invoker at that index only when a configured comparison on the index
                // holds.
                int index = managerInitialized.NavigateAssembly.RebuildAddin(a);
                if ((index == PaneManagerContextEditor.SaveLine(1074203) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1074207))
                {
                    this.paneInvoker = managerInitialized.NavigateAssembly[index];
                }
            }
        }

        public OptionsConverter ReplaceTextFile
        {
            get
            {
                return this.childVariable;
            }
        }

        public PaneInvoker DetachStore
        {
            get
            {
                return this.paneInvoker;
            }
            set
            {
                this.paneInvoker = value;
                this.childVariable[SelectionLoader.filterEnabled] = (this.paneInvoker != null) ? this.paneInvoker.PublishBookmark : null;
            }
        }

        public DeviceConverter PublishReference
        {
            get
            {
                return this.inheritedVariables;
            }
            set
            {
                this.inheritedVariables = value;
                // As with DetachStore, the field and the lastQuery entry change together, and null
                // clears the entry.
                this.childVariable[SelectionLoader.lastQuery] = (this.inheritedVariables != null) ? this.inheritedVariables.PublishBookmark : null;
            }
        }

        public int HidePartition
        {
            get
            {
                // Reads through AttachConnection with a configured default for a missing entry.
                return this.childVariable.AttachConnection(SelectionLoader.uriInstance, PaneManagerContextEditor.SaveLine(1074199));
            }
            set
            {
                this.childVariable[SelectionLoader.uriInstance] = new Component((double)value);
            }
        }
    }
}
