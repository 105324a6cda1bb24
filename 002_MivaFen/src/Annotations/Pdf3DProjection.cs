/*
 * Wraps a PDF COS dictionary that describes a 3D projection and turns its name entries and numbers
 * into typed properties. Each getter reads the dictionary on every call and each setter writes
 * straight back into it, so the class keeps no state beyond the dictionary reference. Enum
 * properties map to fixed name strings, with a fallback value when the entry is missing or
 * unrecognised. Numeric setters clamp out-of-range input. Scaling depends on Type, so set Type
 * before Scaling when both change.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represent Pdf3D projection.
    /// </summary>
    public class Pdf3DProjection
    {
        /// <summary>
        /// Backing store for every property; the public constructor fills it with perspective
        /// defaults, and the internal one adopts an existing dictionary as it is.
        /// </summary>
        private PdfCosDictionary dictionary;

        /// <summary>
        /// Gets or sets the projection type.
        /// </summary>
        public Pdf3DProjectionType Type
        {
            get
            {
                // A missing Subtype counts as "/O", so an opened dictionary without the entry
                // reads as Orthographic; any value other than "/O" reads as Perspective.
                if (dictionary.GetKeyValueAsString(PdfNames.Subtype, "/O") == "/O")
                {
                    return Pdf3DProjectionType.Orthographic;
                }
                
                return Pdf3DProjectionType.Perspective;
            }

            set
            {
                // Only Orthographic maps to "/O"; every other enum value is written as "/P".
                string strType = (value == Pdf3DProjectionType.Orthographic ? "/O" : "/P");
                dictionary[PdfNames.Subtype] = new PdfCosString(strType);
            }
        }

        /// <summary>
        /// Gets or sets the projection clipping strategy.
        /// </summary>
        public Pdf3DProjectionClippingStyle ClippingStyle
        {
            get
            {
                // A missing CS entry counts as "/ANF"; anything else, including unknown names,
                // reads as ExplicitNearFar.
                if (dictionary.GetKeyValueAsString(PdfNames.CS, "/ANF") == "/ANF")
                {
                    return Pdf3DProjectionClippingStyle.AutomaticNearFar;
                }
                return Pdf3DProjectionClippingStyle.ExplicitNearFar;
            }

            set
            {
                string strClippingStyle = (value == Pdf3DProjectionClippingStyle.AutomaticNearFar ? "/ANF" : "/XNF");
                dictionary[PdfNames.CS] = new PdfCosString(strClippingStyle);
            }
        }

        /// <summary>
        /// Gets or sets the distance to the back clipping plane.
        /// </summary>
        public double FarClippingDistance
        {
            // Returns 0 when the entry is absent; the setter applies no clamping and no check
            // against NearClippingDistance.
            get { return dictionary.GetKeyValueAsNumber(PdfNames.F, 0); }
            set { dictionary[PdfNames.F] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the distance to the front clipping plane.
        /// </summary>
        public double NearClippingDistance
        {
            get { return dictionary.GetKeyValueAsNumber(PdfNames.N, 0); }
            set { dictionary[PdfNames.N] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the perspective field of view value.
        /// </summary>
        public double FieldOfView
        {
            get { return dictionary.GetKeyValueAsNumber(PdfNames.FOV, 0); }
            set
            {
                // Clamps to the 0 to 180 degree range, e.g. 200 is stored as 180 and -5 as 0.
                if (value > 180) value = 180;
                if (value < 0) value = 0;

                dictionary[PdfNames.FOV] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the orthographic scale value.
        /// </summary>
        public double Scaling
        {
            get
            {
                // The key depends on the current Type: OS for Orthographic, PS otherwise, so the
                // same property can show two different stored values.
                if (Type == Pdf3DProjectionType.Orthographic)
                {
                    return dictionary.GetKeyValueAsNumber(PdfNames.OS, 0);
                }

                return dictionary.GetKeyValueAsNumber(PdfNames.PS, 0);
            }

            set
            {
                if (value < 0)
                {
                    value = 0;
                }

                // Negative input was clamped to 0 above. Example: with Type Perspective, Scaling =
                // 2 writes PS = 2; switching Type to Orthographic afterwards makes Scaling read
                // OS, which is 0 when absent, while PS still holds 2.
                if (Type == Pdf3DProjectionType.Orthographic)
                {
                    dictionary[PdfNames.OS] = new PdfCosNumber(value);
                }
                else
                {
                    dictionary[PdfNames.PS] = new PdfCosNumber(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the orthographic scale strategy.
        /// </summary>
        public Pdf3DProjectionOrthoScaleStrategy OrthoScaleStrategy
        {
            get
            {
                Pdf3DProjectionOrthoScaleStrategy returnVal = Pdf3DProjectionOrthoScaleStrategy.Absolute;
                // A missing entry gives an empty string, which falls through the switch and yields
                // Absolute, as does any unlisted name.
                string value = dictionary.GetKeyValueAsString(PdfNames.OB, string.Empty);
                switch (value)
                {
                    case "/W":
                        returnVal = Pdf3DProjectionOrthoScaleStrategy.Width;
                        break;
                    case "/H":
                        returnVal = Pdf3DProjectionOrthoScaleStrategy.Height;
                        break;
                    case "/Min":
                        returnVal = Pdf3DProjectionOrthoScaleStrategy.Min;
                        break;
                    case "/Max":
                        returnVal = Pdf3DProjectionOrthoScaleStrategy.Max;
                        break;
                }

                return returnVal;
            }

            set
            {
                // Absolute and any unlisted enum value are written as an explicit "/Absolute" name
                // rather than removing the entry.
                string name = "/Absolute";

                switch (value)
                {
                    case Pdf3DProjectionOrthoScaleStrategy.Width:
                        name = "/W";
                        break;
                    case Pdf3DProjectionOrthoScaleStrategy.Height:
                        name = "/H";
                        break;
                    case Pdf3DProjectionOrthoScaleStrategy.Min:
                        name = "/Min";
                        break;
                    case Pdf3DProjectionOrthoScaleStrategy.Max:
                        name = "/Max";
                        break;
                }

                dictionary[PdfNames.OB] = PdfNames.GetMatchingName(name);
            }
        }

        /// <summary>
        /// Initiates new object.
        /// </summary>
        public Pdf3DProjection()
        {
            dictionary = new PdfCosDictionaryContainer();

            // New projections start as perspective with automatic near/far clipping and a 90
            // degree field of view.
            dictionary[PdfNames.Subtype] = new PdfCosName("/P");
            dictionary[PdfNames.CS] = new PdfCosString("/ANF");
            dictionary[PdfNames.FOV] = new PdfCosNumber(90);
        }

        // Constructor open object
        internal Pdf3DProjection(PdfCosDictionary dictionary)
        {
            // No defaults are added here; missing entries are covered by the getters' fallback
            // values.
            this.dictionary = dictionary;
        }

        // Expose internal data structure.
        internal PdfCosDictionary CosDictionary => dictionary;
    }
}
