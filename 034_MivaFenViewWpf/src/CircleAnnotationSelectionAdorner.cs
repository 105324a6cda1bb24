/*
 * Builds its resize thumbs as circle templates. The base constructor calls the virtual
 * CreateResizeThumb, so this override already applies there.
 */
namespace MivaFen.View.Wpf
{
    class CircleAnnotationSelectionAdorner : AnnotationSelectionAdorner
    {
        // Constructor
        internal CircleAnnotationSelectionAdorner(ServerInfo adornedElement, int handles, bool moveThumbFlag) : base(adornedElement, handles, moveThumbFlag)
        {
        }

        // Methods
        internal override System.Windows.Controls.Primitives.Thumb CreateResizeThumb(PathVisualAppearance appearance)
        {
            // Each resize thumb gets the same appearance the base passes in.
            return new CircleAnnotationSelectionTemplate(appearance);
        }
    }
}
