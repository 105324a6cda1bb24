/*
 * Wraps one AddinHelper entry dictionary and exposes it as AttachCommand for subclasses and
 * collections. The public constructor creates the dictionary empty; the internal constructor takes
 * one that is supplied.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public class EditorSite
    {
        AddinHelper managerInitialized;

        public EditorSite()
        {
            managerInitialized = new AspectStack();
        }

        internal EditorSite(AddinHelper managerInitialized)
        {
            this.managerInitialized = managerInitialized;
        }

        public AddinHelper AttachCommand
        {
            get { return managerInitialized; }
        }
    }
}
