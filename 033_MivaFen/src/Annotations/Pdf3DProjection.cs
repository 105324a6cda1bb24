using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a 3D annotation camera that defines the characteristics of the 3D scene
    /// projection.
    /// </summary>
    public class Pdf3DProjection
    {
        /// <summary>
        /// Initializes a new instance of the Pdf3DProjection class.
        /// </summary>
        public Pdf3DProjection()
        {
            // A new camera starts as perspective with automatic near/far clipping and a 90 degree
            // field of view.
            dict = new PdfCosDictionaryContainer();

            //Type
            dict[PdfNames.Subtype] = new PdfCosName("/P");

            //Clipping Style
            dict[PdfNames.CS] = new PdfCosName("/ANF");

            //Field of View
            dict[PdfNames.FOV] = new PdfCosNumber(90);
        }

        internal Pdf3DProjection(PdfCosDictionary dict)
        {
            this.dict = dict;
        }

        internal PdfCosDictionary Dictionary
        {
            get { return dict; }
        }

        ///<summary>
        /// Gets or sets the projection type.
        ///</summary>
        public Pdf3DProjectionType Type
        {
            get
            {
                // A missing /Subtype reads as orthographic, although the public constructor writes
                // perspective.
                string subtype = dict.GetName("/Subtype", "/O");

                // Any subtype other than /O, including unknown names, is treated as perspective.
                return (subtype == "/O") ? Pdf3DProjectionType.Orthographic : Pdf3DProjectionType.Perspective;
            }
            set
            {
                string endPos = (value == Pdf3DProjectionType.Orthographic) ? "/O" : "/P";

                dict[PdfNames.Subtype] = new PdfCosName(endPos);
            }
        }

        ///<summary>
        /// Gets or sets the strategy for near and far clipping distances.
        ///</summary>
        public Pdf3DProjectionClippingStyle ClippingStyle
        {
            get
            {
                string cs = dict.GetName("/CS", "/ANF");

                // Any value other than /ANF reads as explicit near/far clipping.
                return (cs == "/ANF") ? Pdf3DProjectionClippingStyle.AutomaticNearFar : Pdf3DProjectionClippingStyle.ExplicitNearFar;
            }
            set
            {
                string cs = (value == Pdf3DProjectionClippingStyle.AutomaticNearFar) ? "/ANF" : "/XNF";

                dict[PdfNames.CS] = new PdfCosName(cs);
            }
        }

        /// <summary>
        /// Gets or sets a far clipping distance.
        /// </summary>
        public double FarClippingDistance
        {
            // Far and near distances are written as given with no range check, and read as 0 when
            // absent.
            get { return dict.GetNumber("/F", 0); }
            set { dict[PdfNames.F] = new PdfCosNumber(value); }
        }

        ///<summary>
        /// Gets or sets a near clipping distance.
        ///</summary>
        public double NearClippingDistance
        {
            get { return dict.GetNumber("/N", 0); }
            set { dict[PdfNames.N] = new PdfCosNumber(value); }
        }

        ///<summary>
        /// Gets or sets the horizontal field of view, or view frustum.
        ///</summary>
        public double FieldOfView
        {
            get { return dict.GetNumber("/FOV", 0); }
            set
            {
                // Values are clamped to 0..180 rather than rejected, so setting 200 stores 180 and
                // -5 stores 0.
                if (value > 180)
                    value = 180;
                if (value < 0)
                    value = 0;

                dict[PdfNames.FOV] = new PdfCosNumber(value);
            }
        }

        ///<summary>
        /// Gets or sets a world unit for the camera orthographic scale.
        ///</summary>
        public double Scaling
        {
            get
            {
                // Orthographic and perspective scales live under different keys, so the value read
                // depends on the current Type; changing Type afterwards switches which stored
                // scale is seen.
                if (Type == Pdf3DProjectionType.Orthographic)
                {
                    return dict.GetNumber("/OS", 0);
                }

                return dict.GetNumber("/PS", 0);
            }
            set
            {
                // Negative scales are clamped to 0 rather than rejected.
                if (value < 0)
                    value = 0;

                if (Type == Pdf3DProjectionType.Orthographic)
                {
                    dict[PdfNames.OS] = new PdfCosNumber(value);
                }
                else
                {
                    dict[PdfNames.PS] = new PdfCosNumber(value);
                }
            }
        }

        ///<summary>
        /// Gets or sets a strategy for applying the camera orthographic scale.
        ///</summary>
        public Pdf3DProjectionOrthoScaleStrategy OrthoScaleStrategy
        {
            get
            {
                Pdf3DProjectionOrthoScaleStrategy strategy = Pdf3DProjectionOrthoScaleStrategy.Absolute;

                // An absent or unrecognised /OB reads as Absolute.
                string ob = dict.GetName("/OB", "");

                if (ob == "/W")
                    strategy = Pdf3DProjectionOrthoScaleStrategy.Width;

                if (ob == "/H")
                    strategy = Pdf3DProjectionOrthoScaleStrategy.Height;

                if (ob == "/Min")
                    strategy = Pdf3DProjectionOrthoScaleStrategy.Min;

                if (ob == "/Max")
                    strategy = Pdf3DProjectionOrthoScaleStrategy.Max;

                return strategy;
            }
            set
            {
                // Absolute is the fallback for any value not matched below, including undefined
                // enum values.
                string ob = "/Absolute";

                switch (value)
                {
                    case Pdf3DProjectionOrthoScaleStrategy.Width:
                        ob = "/W";
                        break;
                    case Pdf3DProjectionOrthoScaleStrategy.Height:
                        ob = "/H";
                        break;
                    case Pdf3DProjectionOrthoScaleStrategy.Min:
                        ob = "/Min";
                        break;
                    case Pdf3DProjectionOrthoScaleStrategy.Max:
                        ob = "/Max";
                        break;
                }

                dict[PdfNames.OB] = PdfNames.GetMatchingName(ob);
            }
        }

        private PdfCosDictionary dict;
    }
}
