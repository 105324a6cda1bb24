/*
 * A mutable holder for one set of drawing settings: a clip box, image and alpha surfaces, a blend
 * mode, an integer colour type, an opacity, a transform with horizontal and vertical
 * displacements, an identity-transform flag and an untyped state object. Every property is a plain
 * get/set over its own field, with no validation, defaulting and no link between fields, so the
 * object carries only what callers put into it. A new instance starts with every field at its
 * default value.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class AspectOptions
    {
        BoundingBox clip;
        PdfRenderingSurface image, alpha;
        PdfBlendMode mode;
        int colorType;
        /// <summary>
        /// No range is enforced here, so the scale of this value is whatever callers agree on.
        /// </summary>
        double opacity;
        PdfMatrix transform;
        double horizontalDisplacement, verticalDisplacement;
        /// <summary>
        /// Stored on its own and not worked out from transform, so whoever sets Transform must also
        /// keep this flag in step with it.
        /// </summary>
        bool isIdentityTransform;
        /// <summary>
        /// Holds any object, and nothing in this class reads or casts it.
        /// </summary>
        object state;

        internal AspectOptions()
        {
        }

        internal BoundingBox Clip
        {
            get
            {
                return clip;
            }
            set
            {
                clip = value;
            }
        }

        internal PdfRenderingSurface Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
            }
        }

        internal PdfRenderingSurface Alpha
        {
            get
            {
                return alpha;
            }
            set
            {
                alpha = value;
            }
        }

        internal PdfBlendMode Mode
        {
            get
            {
                return mode;
            }
            set
            {
                mode = value;
            }
        }

        internal int ColorType
        {
            get
            {
                return colorType;
            }
            set
            {
                colorType = value;
            }
        }

        internal double Opacity
        {
            get
            {
                return opacity;
            }
            set
            {
                opacity = value;
            }
        }

        internal PdfMatrix Transform
        {
            get
            {
                return transform;
            }
            set
            {
                transform = value;
            }
        }

        internal double HorizontalDisplacement
        {
            get
            {
                return horizontalDisplacement;
            }
            set
            {
                horizontalDisplacement = value;
            }
        }

        internal double VerticalDisplacement
        {
            get
            {
                return verticalDisplacement;
            }
            set
            {
                verticalDisplacement = value;
            }
        }

        internal bool IsIdentityTransform
        {
            get
            {
                return isIdentityTransform;
            }
            set
            {
                isIdentityTransform = value;
            }
        }

        internal object State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }
    }
}
