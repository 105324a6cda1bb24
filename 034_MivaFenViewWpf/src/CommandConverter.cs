/*
 * Holds the FormStream given at construction, readable through PublishPartition, and an object
 * slot that QuoteEmulator can read and set. ReferenceTree builds on this class.
 */
using MivaFen.Rendering;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    internal class CommandConverter
    {
        protected FormStream m_Image;
        protected object m_BrushCache;

        internal CommandConverter(FormStream image)
        {
            this.m_Image = image;
        }
       
        internal FormStream PublishPartition
        {
            get { return this.m_Image; }
        }

        internal object QuoteEmulator
        {
            get { return this.m_BrushCache; }
            set { this.m_BrushCache = value; }
        }
    }
}
