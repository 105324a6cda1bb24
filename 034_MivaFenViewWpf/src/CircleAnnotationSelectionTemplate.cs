/*
 * Is a resize thumb whose shape is an ellipse, styled by the base template from the appearance.
 */
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
    class CircleAnnotationSelectionTemplate : AnnotationSelectionTemplate
    {
        internal CircleAnnotationSelectionTemplate(PathVisualAppearance appearance)
            : base(appearance)
        {
        }

        protected override Shape CreateShape()
        {
            return new Ellipse();
        }
    }
}
