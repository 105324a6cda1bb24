/*
 * Is a resize thumb whose shape is a rectangle, styled by the base template from the appearance.
 */
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
    class SquareAnnotationSelectionTemplate : AnnotationSelectionTemplate
    {
        // Constructor
        internal SquareAnnotationSelectionTemplate(PathVisualAppearance appearance)
            : base(appearance)
        {
        }

        protected override Shape CreateShape()
        {
            return new Rectangle();
        }
    }
}
