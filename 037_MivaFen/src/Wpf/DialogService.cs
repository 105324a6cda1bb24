/*
 * Base class for the handlers that RegistryQueue tries in turn. Both methods return false, meaning
 * "not handled", unless a subclass overrides them.
 */
namespace MivaFen.Wpf
{
    internal class DialogService : ProcessList
    {
        public DialogService()
        {
        }

        public virtual bool LoadDisk(QueueSettings cache)
        {
            return false;
        }

        public virtual bool ConnectPath(ViewEventArgs args)
        {
            return false;
        }
    }
}
