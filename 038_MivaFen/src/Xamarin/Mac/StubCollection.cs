/*
 * Wraps a PdfCosDictionary by handing it to the DirectoryLoader base constructor and adds two
 * boolean flags with plain get and set accessors; both start false, and nothing here writes them
 * into the dictionary.
 */
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
    internal class StubCollection : DirectoryLoader
    {
        private bool showAddin;
        private bool disableCommand;

        internal StubCollection(PdfCosDictionary dictionary)
            : base(dictionary)
        { }

        internal bool ShowAddin
        {
            get { return this.showAddin; }
            set { this.showAddin = value; }
        }

        internal bool DisableCommand
        {
            get { return this.disableCommand; }
            set { this.disableCommand = value; }
        }
    }
}
