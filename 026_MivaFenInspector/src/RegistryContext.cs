/*
 * Abstract base whose virtual members do nothing by default: the hooks are empty and the byte and
 * stream methods return null. Subclasses override only the operations they support. The one byte
 * array held, rootAddress, can be read or replaced through DisconnectTreeNode.
 */
using System.IO;

namespace MivaFen.Inspector
{
    public abstract class RegistryContext
    {
        /// <summary>
        /// Stored as given and returned as is by the property, which does not copy it.
        /// </summary>
        protected byte[] rootAddress;

        public RegistryContext()
        {
        }

        internal byte[] DisconnectTreeNode
        {
            get
            {
                return rootAddress;
            }
            set
            {
                rootAddress = value;
            }
        }

        internal virtual void HideDeployment()
        {
        }

        /// <summary>
        /// The defaults return null, so a caller has to handle null from a subclass that does not
        /// override these.
        /// </summary>
        internal virtual byte[] ListNetwork(byte[] data, int offset, int count)
        {
            return null;
        }

        internal virtual byte[] EnableLine(byte[] data, int offset, int count)
        {
            return null;
        }

        internal virtual void ShowMenu(int first, int second)
        {
        }

        /// <summary>
        /// Unlike the other defaults, this one writes the given range of bytes unchanged to the
        /// output stream.
        /// </summary>
        internal virtual void NavigateFunction(byte[] data, int offset, int count, System.IO.Stream output)
        {
            output.Write(data, offset, count);
        }

        internal virtual void ReplaceStore(System.IO.Stream stream)
        {
        }

        internal virtual void ClearFunction(System.IO.Stream source, System.IO.Stream target, int first, int second)
        {
        }

        internal virtual System.IO.Stream ListNetwork(System.IO.Stream stream, int first, int second)
        {
            return null;
        }

        internal virtual System.IO.Stream EnableLine(System.IO.Stream stream, int first, int second)
        {
            return null;
        }

        internal virtual PackageLoader IncreaseAssistant()
        {
            return null;
        }
    }
}
