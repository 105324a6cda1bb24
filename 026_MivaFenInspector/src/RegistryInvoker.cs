/*
 * Holds the dictionary that subclasses read and write. The constructor creates an AspectStack
 * tagged with cancelHandle under categoryHandle. DetachStore builds a FormProvider from a loaded
 * dictionary only when its messageID entry is a DriveLoader with the matching AddMethod, and
 * otherwise returns null.
 */
namespace MivaFen.Inspector {
    public abstract class RegistryInvoker {
        protected AddinHelper activeMessage;

        public RegistryInvoker() {
            this.activeMessage = new AspectStack();
            this.activeMessage[SelectionLoader.categoryHandle] = SelectionLoader.cancelHandle;
        }

        internal AddinHelper HidePartition {
            get { return this.activeMessage; }
            // Replaces the dictionary outright without updating anything a subclass built from the
            // old one, such as FormProvider's cached MenuItemQueue wrappers.
            set { this.activeMessage = value; }
        }

        internal static RegistryInvoker DetachStore(AddinHelper lineAvailable) {
            RegistryInvoker disposed = null;

            DriveLoader lastReports = lineAvailable[SelectionLoader.messageID] as DriveLoader;

            if (lastReports != null) { if (lastReports.AddMethod == IconConverterContextEditor.NavigateXmlFile(30307)) { disposed = new FormProvider(lineAvailable); } }
            return disposed;
        }
    }
}
