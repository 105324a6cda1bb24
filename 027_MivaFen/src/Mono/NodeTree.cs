/*
 * Link in a singly linked chain. FindCommand refers to another NodeTree and ProcessDrive to an
 * EmulatorResolver; both are null after construction and are set without checks.
 */
using System.Security.Cryptography;

namespace MivaFen.Mono
{
    internal class NodeTree
    {
        private NodeTree rootPath;
        private EmulatorResolver captionCollection;

        internal NodeTree()
        {
            rootPath = null;
            captionCollection = null;
        }

        internal NodeTree FindCommand
        {
            get { return rootPath; }
            set { rootPath = value; }
        }

        internal EmulatorResolver ProcessDrive
        {
            get { return captionCollection; }
            set { captionCollection = value; }
        }
    }
}
