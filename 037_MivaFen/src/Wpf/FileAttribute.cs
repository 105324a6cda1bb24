/*
 * Extends MenuItemStream with two boolean flags, each stored in a private field behind an internal
 * read-write property. The constructor only forwards the dictionary to the base class.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class FileAttribute : MenuItemStream
    {
        private bool parentAddress;

        private bool urlDisposed;

        internal FileAttribute(PdfCosDictionary valuesEnabled) : base(valuesEnabled)
        {
        }

        internal bool TestCommand
        {
            get { return parentAddress; }
            set { parentAddress = value; }
        }

        internal bool FreeMemory
        {
            get { return urlDisposed; }
            set { urlDisposed = value; }
        }
    }
}
