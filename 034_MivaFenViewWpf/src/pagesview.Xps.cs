/*
 * A Canvas that keeps its XmlFileQueue owner and exposes the owner's ReduceTemplate document view
 * through DeleteMenu.
 */
using System.Windows.Controls;

namespace MivaFen.View.Wpf
{
    internal class PartitionManager : Canvas
    {
        private XmlFileQueue owner;

        internal PartitionManager(XmlFileQueue owner)
        {
            this.owner = owner;
        }

        // Properties
        internal PdfDocumentView DeleteMenu
        {
            get
            {
                return owner.ReduceTemplate;
            }
        }
    }
}
