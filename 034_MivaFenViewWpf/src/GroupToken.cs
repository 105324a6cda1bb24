/*
 * Keeps a list of GroupFactory items without duplicates, each pointing at the owning document.
 * Every insert, Add included, first reassigns the item's Document to the owner; an item already in
 * the list is then silently skipped.
 */
using System.Collections.ObjectModel;

namespace MivaFen.View.Wpf
{
    internal class GroupToken : Collection<GroupFactory>
    {
        private PdfVisualDocument document;


        internal GroupToken(PdfVisualDocument document)
        {
            this.document = document;
        }


        protected override void InsertItem(int index, GroupFactory item)
        {
            if (this.document != item.Document)
            {
                item.Document = this.document;
            }

            if (this.IndexOf(item) == -1)
            {
                base.InsertItem(index, item);
            }
        }
    }
}
