/*
 * Defines the common set of virtual transformation steps that DeploymentManager and
 * OutlineProvider override as needed. The defaults do nothing or return null, except DetachVector,
 * which writes the given slice through unchanged. currentName holds a byte array that subclasses
 * share, and code in the same assembly reaches it through SelectIcon.
 */
namespace MivaFen.Inspector
{
    using System.IO;

    public abstract class QueueDictionary
    {
        protected byte[] currentName;

        public QueueDictionary()
        { }

        /// <summary>
        /// Both accessors pass the array reference itself, so callers and subclasses read and
        /// change the same bytes.
        /// </summary>
        internal byte[] SelectIcon
        {
            get
            {
                return this.currentName;
            }

            set
            {
                this.currentName = value;
            }
        }

        internal virtual void ResolveNetwork()
        {
        }

        /// <summary>
        /// The default result is null, so callers must handle null from any type that does not
        /// override this method.
        /// </summary>
        internal virtual byte[] RemoveGroup(byte[] lineAvailable, int managerInitialized, int activeMessage)
        {
            return null;
        }

        internal virtual byte[] ShowConnection(byte[] lineAvailable, int managerInitialized, int activeMessage)
        {
            return null;
        }

        internal virtual void SelectProcess(int lineAvailable, int managerInitialized)
        {
        }

        internal virtual void DetachVector(byte[] lineAvailable, int managerInitialized, int activeMessage, Stream lastPropStore)
        {
            // Writes activeMessage bytes from offset managerInitialized without changing them, so
            // a subclass that leaves this method alone passes data through.
            lastPropStore.Write(lineAvailable, managerInitialized, activeMessage);
        }

        internal virtual void BuildBitmap(Stream lineAvailable)
        {
        }

        internal virtual void CloneMenuItem(Stream lineAvailable, Stream managerInitialized, int activeMessage, int lastPropStore)
        {
        }

        internal virtual Stream RemoveGroup(Stream lineAvailable, int managerInitialized, int activeMessage)
        {
            return null;
        }

        internal virtual Stream ShowConnection(Stream lineAvailable, int managerInitialized, int activeMessage)
        {
            return null;
        }

        /// <summary>
        /// Returns null by default, so a type that needs a settings dictionary must override this
        /// method.
        /// </summary>
        internal virtual AspectStack DetachRegistry()
        {
            return null;
        }
    }
}
