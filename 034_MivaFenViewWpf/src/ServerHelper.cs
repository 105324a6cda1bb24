/*
 * Wraps a visual link annotation and a ToolbarQueue in the SymbolHelper base.
 */
namespace MivaFen.View.Wpf
{
    using MivaFen.Graphics;
    using MivaFen.View.Annotations;

    internal class ServerHelper : SymbolHelper
    {
        internal ServerHelper(PdfVisualLinkAnnotation previousName, ToolbarQueue nextLog)
            : base(previousName, nextLog)
        {
        }

        internal override int SearchConfig()
        {
            // Returns 255 while the annotation is unlocked, otherwise 0.
            if (!fontAvailable.Annotation.Locked)
            {
                return 255;
            }

            return 0;
        }

        /// <summary>
        /// Supplies a new ClientOptions bound to this instance.
        /// </summary>
        internal override OutlineType ReplaceAssistant()
        {
            return new ClientOptions(this);
        }
    }
}
