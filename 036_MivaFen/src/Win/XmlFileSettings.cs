/*
 * Extends EditorInfo with two boolean flags, ConnectMemory and ChangePlugin, which start false and
 * are stored without side effects. The constructor passes its dictionary straight to the base
 * constructor.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class XmlFileSettings : EditorInfo
    {
        private bool connectMemory;
        private bool changePlugin;

        internal XmlFileSettings(PdfCosDictionary dictionary)
            : base(dictionary)
        {
        }

        internal bool ConnectMemory
        {
            get { return this.connectMemory; }
            set { this.connectMemory = value; }
        }

        internal bool ChangePlugin
        {
            get { return this.changePlugin; }
            set { this.changePlugin = value; }
        }
    }
}
