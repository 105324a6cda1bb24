using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    /// <summary>
    /// A NodeInfo that is built only from a DirectoryEditor and adds no state of its own.
    /// </summary>
    internal class TreeNodeTable : NodeInfo
    {
        /// <summary>
        /// Initializes a new instance of the TreeNodeTable class
        /// </summary>
        /// <param name="editor"></param>
        protected internal TreeNodeTable(DirectoryEditor editor)
            : base(editor)
        {

        }

        /// <summary>
        /// Creates a new instance of the TreeNodeTable class
        /// </summary>
        /// <param name="editor"></param>
        /// <returns>The new TreeNodeTable instance</returns>
        internal static TreeNodeTable FormatPackage(DirectoryEditor editor)
        {
            TreeNodeTable table = new TreeNodeTable(editor);           
            return table;
        }
    }
}
