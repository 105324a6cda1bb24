using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    /// <summary>
    /// The bookmarks under one outline item (or, with no owner, the document's top level). An
    /// added item gets the owner as its parent.
    /// </summary>
    public class CommandToken : Collection<PathSettings>
    {
        private PathSettings owner;

        internal CommandToken(PathSettings owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// The document the top-level list belongs to; null once the list is detached from it.
        /// </summary>
        internal ContextConverter ReplaceComponent { get; set; }

        protected override void InsertItem(int index, PathSettings item)
        {
            base.InsertItem(index, item);
            item.RemoveProcess = this.owner;
        }
    }
}
