/*
 * Is the base resize thumb, which draws a single shape supplied by CreateShape and styles it from
 * a path appearance. Its fill is the appearance fill made opaque, unless the outline has a solid
 * brush. In that case the fill is the outline colour blended at 64/255 over white, giving a pale
 * tint.
 */
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// The shape is the only visual child, exposed through VisualChildrenCount and GetVisualChild.
    /// </summary>
    class AnnotationSelectionTemplate : Thumb
    {
        protected Shape shape;

        private VisualCollection visualChildren;

        // Constructor
        internal AnnotationSelectionTemplate(PathVisualAppearance appearance) : base()
        {
            // CreateShape is virtual and is called here, so a subclass override runs before the
            // subclass constructor body. It must return a shape, because the code below sets its
            // properties.
            visualChildren = new VisualCollection(this);

            // draw resize thumb
            this.shape = CreateShape();

            // set fill

            SolidColorBrush fill = appearance.Fill;

            // Only RGB is copied, so any transparency in the appearance fill is dropped.
            if ((object)fill != null)
            {
                // opaque copy of the fill color

                fill = new SolidColorBrush(Color.FromRgb(fill.Color.R, fill.Color.G, fill.Color.B));
            }

            // set stroke

            if ((object)appearance.Outline != null)
            {
                // Stroke, thickness and dash pattern all come from the outline, so the thumb
                // border matches the annotation's outline style.
                this.shape.Stroke = appearance.Outline.Brush;

                this.shape.StrokeThickness = appearance.Outline.Thickness;

                this.shape.StrokeDashArray = appearance.Outline.DashStyle.Dashes;

                // A non-solid outline brush keeps the opaque fill chosen above.
                SolidColorBrush strokeBrush = appearance.Outline.Brush as SolidColorBrush;

                if ((object)strokeBrush != null)
                {
                    // fill with the stroke color blended over white
                    double alpha = 64.0 / 255.0;
                    // With a red stroke (255,0,0), the channels become R = 255, G = B = 255 - 64 =
                    // 191, so the fill is (255,191,191).
                    double reverseAlpha = 1.0 - alpha;
                    byte red = (byte)(255.0 * reverseAlpha + ((double)(strokeBrush.Color.R) * alpha));
                    byte green = (byte)(255.0 * reverseAlpha + ((double)(strokeBrush.Color.G) * alpha));
                    byte blue = (byte)(255.0 * reverseAlpha + ((double)(strokeBrush.Color.B) * alpha));
                    fill = new SolidColorBrush(Color.FromRgb(red, green, blue));
                }
            }

            // The fill is null if the appearance has neither a fill nor a solid outline brush.
            this.shape.Fill = fill;

            visualChildren.Add(this.shape);
        }

        // Methods
        protected virtual Shape CreateShape()
        {
            // The base returns null, so only subclasses that return a shape can be built.
            return null;
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return visualChildren.Count;
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            return visualChildren[index];
        }
    }
}
