using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal class TextMarkupAnnotationElement : AnnotationElement
    {
        internal TextMarkupAnnotationElement(PdfVisualTextMarkupAnnotation annotation, PageContainer page) : base(annotation, page)
        {
        }

        internal override int GetResizableMask()
        {
            // Always 0, whether the annotation is locked or not.
            return 0;
        }

        protected override void PrepareTiles(IEnumerable<Tile> tiles)
        {
            // Only highlight markups are changed, and other markup types keep their values.
            if (((PdfTextMarkupAnnotation)visualAnnotation.Annotation).TextMarkupType == PdfTextMarkupAnnotationType.Highlight)
            {
                foreach (Tile tile in tiles)
                {
                    int tolerance = tile.ImageWidth;
                    int[] originalBounds = tile.Image.Pixels;
                    for (int i = 0; i < originalBounds.Length; i++)
                    {
                        // Sets the alpha of each entry that is not fully transparent to 0x40 in place in the
                        // caller's array. For example, 0xFFFFFFFF and 0x80FFFFFF become 0x40FFFFFF, and 0 stays 0.
                        if ((originalBounds[i] & unchecked((int)0xFF000000)) != 0)
                            originalBounds[i] = (originalBounds[i] & 0x00FFFFFF) | 0x40000000;
                    }
                }
            }
        }
    }
}
