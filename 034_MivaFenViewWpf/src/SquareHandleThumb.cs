using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
    // Custom thumb that is used for resizing the DesignerItem (AdornedElement).
    internal class SquareHandleThumb : ShapeHandleThumb
    {
        // Ctor creates an instance of the thumb used for resizing the AdornedElement.
        internal SquareHandleThumb(PathVisualAppearance appearance)

            // Invoke the base class ctor.
            : base(appearance)
        { 
        }

        /// <summary>
        /// The shape made here is the drawn face of the resize handle.
        /// </summary>
        protected override Shape CreateShape()
        {
            return new Rectangle();
        }
    }
}
