/*
 * Exposes a DriveType through the read-only CheckTemplate. Only subclasses can set it, and it
 * defaults to DriveType.Unknown.
 */
using System.IO;
using System.Security.Cryptography;

namespace MivaFen.Mono
{
    internal class PageStack
    {
        protected DriveType captionCollection;

        public PageStack()
        {
        }

        internal DriveType CheckTemplate
        {
            get { return captionCollection; }
        }
    }
}
