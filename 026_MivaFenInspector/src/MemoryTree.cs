using System;
using System.Text;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents a node set with its member nodes loaded in memory.
    /// </summary>
    internal class MemoryTree : NodeSet
    {
        /// <summary>
        /// Initializes an instance of the MemoryTree object.
        /// </summary>
        internal MemoryTree()
            : base()
        {
        }

        /// <summary>
        /// Returns the result of the code as a string.
        /// </summary>
        public override string AttachDrive
        {
            get
            {
                StringBuilder output = new StringBuilder();
                // Members are appended from first to last, so the text comes out in list order.
                for (int i = 0; i < lineAvailable.Count; i++)
                {
                    output.Append(lineAvailable[i].HidePartition);
                }
                return output.ToString();
            }
        }

        /// <summary>
        /// Gets boolean value which indicates whether node set is a stream or not.
        /// </summary>
        internal override bool ToggleDatabase
        {
            // An empty set is never a stream; otherwise only the kind of the first member decides.
            get { return (lineAvailable.Count <= 0) ? false : (lineAvailable[0].JoinEmulator == PackageTree.managerInitialized); }
        }

        /// <summary>
        /// Returns a new node set instance of the same type as the current instance.
        /// </summary>
        /// <returns>
        /// A new node set instance of the same type as the current instance.
        /// </returns>
        internal override NodeSet EditConfig()
        {
            return new MemoryTree();
        }

        /// <summary>
        /// Calculates and returns the total length in bytes that all nodes in the set. 
        /// If node has parent set, lengths of all involved sets are summed.
        /// </summary>
        internal override double EditSymbol
        {
            get
            {
                double length = PaneManagerContextEditor.AttachDrive(1400162);
                // Only members from index ExitAssistant up to, but not including, DisposeMethod
                // count toward the length.
                for (int i = ExitAssistant; i < DisposeMethod; i++)
                {
                    length += lineAvailable[i].ExitAssistant(PaneManagerContextEditor.SaveLine(1400170) != 0);
                }
                return length;
            }
        }

        /// <summary>
        /// Adds specified node to the node set. 
        /// Node can be added to beginning or to last position depending on node type (i.e. comment, white space...).
        /// </summary>
        /// <param name="node">The node to be added to the node set.</param>
        internal override void RemoveProcess(BuilderList node)
        {
            // BestWorld nodes go to a fixed index and leave the running insert position unchanged.
            if (node.ReplaceTextFile == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft)
            {
                lineAvailable.Insert(PaneManagerContextEditor.SaveLine(1400186), node);
            }
            else
            {
                // A node that follows a StyleInformation node goes to a fixed index, and the
                // running insert position restarts from a stored value.
                if ((managerInitialized != null) && (managerInitialized.ReplaceTextFile == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft))
                {
                    lineAvailable.Insert(PaneManagerContextEditor.SaveLine(1400198), node);
                    activeMessage = PaneManagerContextEditor.SaveLine(1400202);
                }
                else
                {
                    // Other nodes go in at the running position, which then advances so the next
                    // such node lands after this one.
                    lineAvailable.Insert(activeMessage, node);
                    activeMessage++;
                }
            }
            // Remembered so the next call can check what kind of node came before it.
            managerInitialized = node;
        }
    }
}
