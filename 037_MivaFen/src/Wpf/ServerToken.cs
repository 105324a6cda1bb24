/*
 * Base class for RegistryQueue. It holds the protected BookmarkEditor that derived constructors
 * set and ConnectPath exposes. Its three virtual methods return false, so a request they do not
 * override reads as failure.
 */
namespace MivaFen.Wpf
{
    internal class ServerToken
    {
        protected BookmarkEditor m_BookmarkEditor;

        public ServerToken()
        {

        }

        internal BookmarkEditor ConnectPath
        {
            get { return m_BookmarkEditor; }
        }

        internal virtual bool LoadDisk(ViewEventArgs args)
        {
            return false;
        }

        internal virtual bool GenerateIcon(QueueSettings cache)
        {
            return false;
        }

        internal virtual bool AttachEmulator(int operationNonce)
        {
            return false;
        }
    }
}
