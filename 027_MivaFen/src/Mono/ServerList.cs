/*
 * Mutable holder for an integer (ProcessDrive), a ResourceSite (DisposeDomain) and a flag
 * (CheckTemplate). These start as 0, null and false and are set without validation.
 */
using System.Security.Cryptography;

namespace MivaFen.Mono
{
    internal class ServerList
    {
        private int rootPath;
        private ResourceSite captionCollection;
        private bool addressHeader;

        public ServerList()
        {
        }

        internal int ProcessDrive
        {
            get { return rootPath; }
            set { rootPath = value; }
        }

        internal ResourceSite DisposeDomain
        {
            get { return captionCollection; }
            set { captionCollection = value; }
        }

        internal bool CheckTemplate
        {
            get { return addressHeader; }
            set { addressHeader = value; }
        }
    }
}
