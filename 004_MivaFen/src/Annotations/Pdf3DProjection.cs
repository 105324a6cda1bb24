/*
 * Wraps a 3D view's projection dictionary and gives typed access to its entries. Each property
 * reads from the shared cosDictionary and writes a new COS object back into it, so the wrapper
 * keeps no state beyond that dictionary. Enum properties translate to and from strings produced by
 * FunctionResolver.OpenNode, and an unrecognized stored value maps to one fixed enum member.
 * Scaling picks its entry from the current Type, so Type should be set before Scaling.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using MivaFen.Xamarin.Android;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D "view" back projection.
    /// </summary>
    public class Pdf3DProjection
    {
        /// <summary>
        /// Backing store for every property. It is either built here or supplied by an owner such
        /// as Pdf3DView when that class reads an existing view.
        /// </summary>
        private PdfCosDictionary cosDictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DProjection"/> class.
        /// </summary>
        public Pdf3DProjection()
        {
            // Seeds a usable projection. Subtype gets the value the Type setter writes for
            // Perspective, CS gets the value ClippingStyle reads as AutomaticNearFar, and the
            // field of view starts at 90 degrees.
            cosDictionary = new PdfCosDictionaryContainer();
            cosDictionary[PdfNames.Subtype] = new PdfCosString(FunctionResolver.OpenNode(820));
            cosDictionary[PdfNames.CS] = new PdfCosName(FunctionResolver.OpenNode(624893));
            cosDictionary[PdfNames.FOV] = new PdfCosNumber(90);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DProjection"/> class.
        /// </summary>
        /// <param name="cosDictionary">A cos dictionary that represents the projection.</param>
        internal Pdf3DProjection(PdfCosDictionary cosDictionary)
        {
            // Wraps the given dictionary without adding defaults, so getters rely on their own
            // fallback arguments for absent entries.
            this.cosDictionary = cosDictionary;
        }

        /// <summary>
        /// Gets a cos dictionary that represent <see cref="Pdf3DProjection"/> cos node.
        /// </summary>
        internal PdfCosDictionary OpenNode
        {
            get { return cosDictionary; }
        }

        /// <summary>
        /// Gets or sets projection type.
        /// </summary>
        public Pdf3DProjectionType Type
        {
            get
            {
                // The fallback passed here is the same value tested on the next line, so whenever
                // the lookup yields its fallback the projection reads as Orthographic.
                string subtype = cosDictionary.NavigateControl(FunctionResolver.OpenNode(439), FunctionResolver.OpenNode(12787));
                if (subtype == FunctionResolver.OpenNode(12787))
                {
                    return Pdf3DProjectionType.Orthographic;
                }
                else
                {
                    // Every other stored value is reported as Perspective, not only the one the
                    // setter writes for it.
                    return Pdf3DProjectionType.Perspective;
                }
            }
            set
            {
                // Only Orthographic gets its own string; every other enum value writes the
                // Perspective one.
                string subtype = (value == Pdf3DProjectionType.Orthographic) ? FunctionResolver.OpenNode(12787) : FunctionResolver.OpenNode(820);
                cosDictionary[PdfNames.Subtype] = new PdfCosName(subtype);
            }
        }

        /// <summary>
        /// Gets or sets clipping style.
        /// </summary>
        public Pdf3DProjectionClippingStyle ClippingStyle
        {
            get
            {
                // As with Type, the fallback equals the compared value, so a lookup yielding it
                // reads as AutomaticNearFar and anything else reads as ExplicitNearFar.
                string cs = cosDictionary.NavigateControl(FunctionResolver.OpenNode(452307), FunctionResolver.OpenNode(624893));
                if (cs == FunctionResolver.OpenNode(624893))
                {
                    return Pdf3DProjectionClippingStyle.AutomaticNearFar;
                }
                else
                {
                    return Pdf3DProjectionClippingStyle.ExplicitNearFar;
                }
            }
            set
            {
                // Any value other than AutomaticNearFar writes the explicit string.
                string cs = (value == Pdf3DProjectionClippingStyle.AutomaticNearFar) ? FunctionResolver.OpenNode(624893) : FunctionResolver.OpenNode(624902);
                cosDictionary[PdfNames.CS] = new PdfCosName(cs);
            }
        }

        /// <summary>
        /// Gets or sets the far clipping distance.
        /// </summary>
        public double FarClippingDistance
        {
            // Neither clipping distance is range-checked, and both getters pass 0 as fallback.
            get { return cosDictionary.ListRegistry(FunctionResolver.OpenNode(463), 0); }
            set { cosDictionary[PdfNames.F] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the near clipping distance.
        /// </summary>
        public double NearClippingDistance
        {
            get { return cosDictionary.ListRegistry(FunctionResolver.OpenNode(15867), 0); }
            set { cosDictionary[PdfNames.N] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the field of view (in degrees), between 0 and 180.
        /// </summary>
        public double FieldOfView
        {
            get { return cosDictionary.ListRegistry(FunctionResolver.OpenNode(453659), 0); }
            set
            {
                // Clamps to the range 0 to 180 before storing. For example, 200 becomes 180, -5
                // becomes 0, and 45 is kept unchanged.
                if (value > 180)
                {
                    value = 180;
                }
                if (value < 0)
                {
                    value = 0;
                }
                cosDictionary[PdfNames.FOV] = new PdfCosNumber(value);
            }
        }
        /// <summary>
        /// Gets or sets value of zoom scaling
        /// </summary>
        public double Scaling
        {
            get
            {
                // Reads one of two entries chosen by the current Type, so the result depends on
                // Type at call time.
                if (this.Type == Pdf3DProjectionType.Orthographic)
                    return cosDictionary.ListRegistry(FunctionResolver.OpenNode(450476), 0);
                else
                    return cosDictionary.ListRegistry(FunctionResolver.OpenNode(18308), 0);
            }

            set
            {
                // Negative scales become 0, and there is no upper bound.
                if (value < 0)
                {
                    value = 0;
                }
                // Writes only the entry for the current Type and leaves the other entry untouched.
                // If Type changes afterwards, the getter reads the other entry instead.
                if (this.Type == Pdf3DProjectionType.Orthographic)
                    cosDictionary[PdfNames.OS] = new PdfCosNumber(value);
                else
                    cosDictionary[PdfNames.PS] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Maps the stored ortho scale string to the enum. The getter reports Absolute for any
        /// unrecognized string, and the setter writes the Absolute string for Absolute or for any
        /// enum value its switch does not list.
        /// </summary>
        public Pdf3DProjectionOrthoScaleStrategy OrthoScaleStrategy
        {
            get
            {
                Pdf3DProjectionOrthoScaleStrategy ot = Pdf3DProjectionOrthoScaleStrategy.Absolute;

                // This fallback is the same string the setter starts from, and none of the
                // comparisons below match it, so it yields Absolute.
                string OT = cosDictionary.NavigateControl(FunctionResolver.OpenNode(450483), FunctionResolver.OpenNode(624911));

                if (OT == FunctionResolver.OpenNode(13143))
                    ot = Pdf3DProjectionOrthoScaleStrategy.Width;
                else if (OT == FunctionResolver.OpenNode(25777))
                    ot = Pdf3DProjectionOrthoScaleStrategy.Height;
                else if (OT == FunctionResolver.OpenNode(454841))
                    ot = Pdf3DProjectionOrthoScaleStrategy.Min;
                else if (OT == FunctionResolver.OpenNode(454765))
                    ot = Pdf3DProjectionOrthoScaleStrategy.Max;

                return ot;
            }

            set
            {
                string OT = FunctionResolver.OpenNode(624911);

                switch (value)
                {
                    case Pdf3DProjectionOrthoScaleStrategy.Width:
                        OT = FunctionResolver.OpenNode(13143);
                        break;

                    case Pdf3DProjectionOrthoScaleStrategy.Height:
                        OT = FunctionResolver.OpenNode(25777);
                        break;

                    case Pdf3DProjectionOrthoScaleStrategy.Min:
                        OT = FunctionResolver.OpenNode(454841);
                        break;

                    case Pdf3DProjectionOrthoScaleStrategy.Max:
                        OT = FunctionResolver.OpenNode(454765);
                        break;
                }

                // The chosen string is turned into a name object by PdfNames.GetMatchingName and
                // stored under OB.
                cosDictionary[PdfNames.OB] = PdfNames.GetMatchingName(OT);
            }
        }
    }
}
