/*
 * Extends CommandConverter with a PdfVisualPage and an int taken from the iOrder argument. The int
 * is stored as m_iRotation and read back through ClearView, and both values are fixed at
 * construction.
 */
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class ReferenceTree : CommandConverter
    {
        protected int m_iRotation;
        protected PdfVisualPage m_Page;

        internal ReferenceTree(FormStream image, PdfVisualPage page, int iOrder) : base(image)
        {
            this.m_Page = page;
            this.m_iRotation = iOrder;
        }

        internal int ClearView { get { return this.m_iRotation; } }
        internal PdfVisualPage AddPackage { get { return this.m_Page; } }
    }
}
