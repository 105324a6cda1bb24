/*
 * Extends PartitionSite around an AddinHelper, by default an AspectStack marked with parentMessage
 * under categoryHandle. The attached PaneInvoker is mirrored into the helper as its
 * PublishBookmark, and PublishReference reads and writes an AspectStack under userDataHeader.
 */
namespace MivaFen.Inspector
{
    public class RegistryFactory : PartitionSite
    {
        private AddinHelper childVariable;
        private PaneInvoker paneInvoker;

        /// <summary>
        /// Initializes a new instance of the RegistryFactory class.
        /// </summary>
        public RegistryFactory()
        {
            this.childVariable = new AspectStack();
            this.childVariable[SelectionLoader.categoryHandle] = SelectionLoader.parentMessage;
        }

        internal RegistryFactory(AddinHelper lineAvailable)
        {
            this.childVariable = lineAvailable;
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
                // The field and the filterEnabled entry change together; a null invoker clears the
                // entry.
                this.childVariable[SelectionLoader.filterEnabled] = (this.paneInvoker != null) ? this.paneInvoker.PublishBookmark : null;
            }
        }

        public AspectStack PublishReference
        {
            get
            {
                // The as-cast yields null when the entry is missing or holds another type.
                return this.childVariable[SelectionLoader.userDataHeader] as AspectStack;
            }
            set
            {
                this.childVariable[SelectionLoader.userDataHeader] = value;
            }
        }

    }
}
