/*
 * Base for the rule handlers. Both virtual entry points return false, meaning no match, until a
 * subclass overrides them.
 */
using System.Windows.Forms;
using System.Security.Cryptography;

namespace MivaFen.Inspector
{
    internal class NodeOptions : PageEventArgs
    {
        public NodeOptions()
        {
        }

        public virtual bool ReplaceComponent(LineService CleanVector)
        {
            return false;
        }

        public virtual bool AttachDrive(XmlFileSerializer CleanVector)
        {
            return false;
        }


    }
}
