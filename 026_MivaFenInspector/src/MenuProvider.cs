/*
 * Abstract base class; its two internal virtual hooks do nothing unless a subclass such as
 * DirectoryToken overrides them.
 */
namespace MivaFen.Inspector {
    public abstract class MenuProvider {
        protected MenuProvider() {
        }

        internal virtual void EditConfig(ContextConverter lineAvailable, bool managerInitialized) { }
        internal virtual void RemoveProcess(ContextConverter lineAvailable) { }
    }
}
