/*
 * Wraps a text markup annotation in the ServerSettings base, with AttachOptions fixed at 0.
 * UpdateMethod changes color arrays only when the markup type is Highlight.
 */
namespace MivaFen.View.Wpf
{
    using System.Collections.Generic;
    using MivaFen.Annotations;
    using MivaFen.View.Annotations;
    using MivaFen.View.Wpf;
    internal class RegistryService : ServerSettings
    {
        internal RegistryService(PdfVisualTextMarkupAnnotation dataPosition, ConnectionEditor activeNode)
            : base((PdfVisualAnnotation)dataPosition, activeNode)
        {
        }
        internal override int AttachOptions()
        {
            return 0;
        }
        protected override void UpdateMethod(IEnumerable<BookmarkHelper> logPosition)
        {
            if (((PdfTextMarkupAnnotation)this.windowSet.Annotation).TextMarkupType == PdfTextMarkupAnnotationType.Highlight)
            {
                foreach (var props in logPosition)
                {
                    int pos = props.UncheckNode;
                    var annotColorsRrr = props.AddProcess.NavigateMemory;
                    for (int i = 0; i < annotColorsRrr.Length; i++)
                    {
                        // Keeps the low 24 bits and only bit 30 of the top byte. So 0xFF123456
                        // becomes 0x40123456, and 0x3F123456 becomes 0x00123456.
                        annotColorsRrr[i] = annotColorsRrr[i] & 0x40FFFFFF;
                    }
                }
            }
        }
    }
}
