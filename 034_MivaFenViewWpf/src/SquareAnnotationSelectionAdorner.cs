/*
 * Builds its resize thumbs as square templates through the CreateResizeThumb override.
 */
namespace MivaFen.View.Wpf
{
    class SquareAnnotationSelectionAdorner : DomainDictionary
    {
        // Constructor
        internal SquareAnnotationSelectionAdorner(ServerInfo adornedElement, int handles, bool moveThumbFlag) : base(adornedElement, handles, moveThumbFlag)
        {
        }

        // Methods

        internal override System.Windows.Controls.Primitives.Thumb CreateResizeThumb(PathVisualAppearance appearance)
        {
            // Each resize thumb gets a rectangle shape styled from the given appearance.
            return new SquareAnnotationSelectionTemplate(appearance);
        }
    }
}
