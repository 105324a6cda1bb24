/*
 * Holds an appearance and a ConnectionScope value for a TreeNodeOptions-based tool, and exposes
 * the scope through one read-write property.
 */
namespace MivaFen.View.Wpf
{
    using MivaFen.Forms;
    using System.Windows;

    internal class BitmapConverter : TreeNodeOptions
    {
        protected PathVisualAppearance optionsPosition;
        protected ConnectionScope idLength;

        internal BitmapConverter(PdfDocumentView documentView) : base(documentView)
        {
        }

        /// <summary>
        /// This is a plain accessor over idLength: the getter returns whatever value was last
        /// assigned through the setter.
        /// </summary>
        internal ConnectionScope ExtractImage
        {
            get
            {
                return this.idLength;
            }
            set
            {
                this.idLength = value;
            }
        }
    }
}
