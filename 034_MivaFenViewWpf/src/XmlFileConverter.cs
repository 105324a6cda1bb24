/*
 * Wraps a visual circle annotation and a ToolbarQueue in the SymbolHelper base, overriding only
 * SearchConfig.
 */
namespace MivaFen.View.Wpf
{
    using MivaFen.Annotations;
    using MivaFen.Graphics;
    using MivaFen.View.Annotations;

    internal class XmlFileConverter : SymbolHelper
    {
        internal XmlFileConverter(PdfVisualCircleAnnotation previousName, ToolbarQueue nextLog)
            : base(previousName, nextLog)
        {
        }

        internal override int SearchConfig()
        {
            // Returns 255 while the circle annotation is unlocked and 0 once it is locked.
            if (!fontAvailable.Annotation.Locked)
            {
                return 255;
            }

            return 0;
        }
    }
}
