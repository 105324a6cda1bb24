/*
 * Plain holder for two integers, FindCommand and ProcessDrive, which start at 0 and can be set
 * freely.
 */
using System.Security.Cryptography;

namespace MivaFen.Mono
{
    internal class ImageScope
    {
        private int rootPath;
        private int captionCollection;

        public ImageScope()
        {
        }

        internal int FindCommand
        {
            get { return rootPath; }
            set { rootPath = value; }
        }

        internal int ProcessDrive
        {
            get { return captionCollection; }
            set { captionCollection = value; }
        }
    }
}
