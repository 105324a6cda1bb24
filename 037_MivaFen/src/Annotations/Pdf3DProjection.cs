/*
 * Exposes the camera projection entries of a COS dictionary as typed properties. Enumerations are
 * stored as PDF names and mapped back by string comparison, and missing entries fall back to fixed
 * defaults. Some numeric setters clamp their input; others store it as given. Scaling reads and
 * writes OS or PS depending on the current Type. Because of this, Type should be set before
 * Scaling, and switching Type later makes Scaling read the other key.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D artwork initial camera view settings.
    /// </summary>
    public class Pdf3DProjection
    {                
        /// <summary>
        /// Shared with whatever holds this projection; every property goes straight to it.
        /// </summary>
        private PdfCosDictionary handlerHeader;

        /// <summary>
        /// Initializes new instance of Pdf3DProjection class.
        /// </summary>
        public Pdf3DProjection()
        {
            // A new projection starts as perspective, with automatic near and far clipping and a
            // 90 degree field of view.
            handlerHeader = new PdfCosDictionaryContainer();            
            // This is stored as a name, as the Type setter stores it; the getter reads it
            // with GetNameValue.
            handlerHeader[PdfNames.Subtype] = new PdfCosName("P");
            handlerHeader[PdfNames.CS] = new PdfCosName("Automatic");
            handlerHeader[PdfNames.FOV] = new PdfCosNumber(90);
        }

        internal Pdf3DProjection(PdfCosDictionary handlerHeader)
        {
            this.handlerHeader = handlerHeader;
        }

        /// <summary>
        /// Unlike the Header properties of the other wrappers, this one has no setter, so the
        /// wrapped dictionary cannot be replaced after construction.
        /// </summary>
        internal PdfCosDictionary Header
        {
            get { return handlerHeader; }
        }        

        /// <summary>
        /// Gets or sets 3D projection type.
        /// </summary>
        public Pdf3DProjectionType Type
        {
            get
            {                
                // Only the name "O" means orthographic. A missing Subtype also defaults to "O", so
                // a wrapped dictionary without Subtype reads as orthographic. Any other name,
                // including "P", reads as perspective.
                var value = (handlerHeader.GetNameValue(PdfNames.Subtype, "O") == "O")
                    ? Pdf3DProjectionType.Orthographic
                    : Pdf3DProjectionType.Perspective;                
                
                return value;
            }
            set
            {
                var stringValue = (value == Pdf3DProjectionType.Orthographic)
                    ? "O"
                    : "P";
                
                handlerHeader[PdfNames.Subtype] = new PdfCosName(stringValue);
            }
        }

        /// <summary>
        /// Gets or sets 3D projection clipping style.
        /// </summary>
        public Pdf3DProjectionClippingStyle ClippingStyle
        {
            get
            {                
                // Only "Automatic", which is also the default for a missing CS, maps to
                // AutomaticNearFar. "Manual" or any other name reads as ExplicitNearFar.
                var value = (handlerHeader.GetNameValue(PdfNames.CS, "Automatic") == "Automatic")
                    ? Pdf3DProjectionClippingStyle.AutomaticNearFar
                    : Pdf3DProjectionClippingStyle.ExplicitNearFar;
                
                return value;
            }
            set
            {
                // Every value other than AutomaticNearFar is written as "Manual", which the getter
                // reads back as ExplicitNearFar.
                var stringValue = (value == Pdf3DProjectionClippingStyle.AutomaticNearFar)
                    ? "Automatic"
                    : "Manual";
                
                handlerHeader[PdfNames.CS] = new PdfCosName(stringValue);
            }
        }

        /// <summary>
        /// Gets or sets far clipping distance of the projection.
        /// </summary>
        public double FarClippingDistance
        {
            // A missing F reads as 0. The setter stores any value as given, negative ones
            // included, and does not compare it with the near distance.
            get { return handlerHeader.GetNumberValue(PdfNames.F, 0); }
            set
            {                
                handlerHeader[PdfNames.F] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets near clipping distance of the projection.
        /// </summary>
        public double NearClippingDistance
        {
            // A missing N reads as 0 and, as with F, the setter applies no range.
            get { return handlerHeader.GetNumberValue(PdfNames.N, 0); }
            set
            {                
                handlerHeader[PdfNames.N] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets projection field of view in degree.
        /// </summary>
        public double FieldOfView
        {
            // A missing FOV reads as 0, even though the public constructor writes 90.
            get { return handlerHeader.GetNumberValue(PdfNames.FOV, 0); }
            set
            {
                // Clamps to 0..180, so 200 is stored as 180 and -5 as 0.
                if (value > 180) value = 180;
                if (value < 0) value = 0;

                handlerHeader[PdfNames.FOV] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets orthographic projection scale.
        /// </summary>
        public double Scaling
        {
            get
            {
                double retValue;

                // The key follows the current Type: orthographic uses OS, and perspective uses PS.
                // A value written while the projection was orthographic reads back as 0 after
                // switching to perspective, unless PS was also set.
                if (Type == Pdf3DProjectionType.Orthographic)
                {
                    retValue = handlerHeader.GetNumberValue(PdfNames.OS, 0);
                }
                else
                {
                    retValue = handlerHeader.GetNumberValue(PdfNames.PS, 0);
                }
                
                return retValue;
            }
            set
            {
                // Negative values become 0, and there is no upper bound.
                if (value < 0) value = 0;

                // Type is read here, before the write, to choose between OS and PS.
                if (Type == Pdf3DProjectionType.Orthographic)
                {
                    handlerHeader[PdfNames.OS] = new PdfCosNumber(value);
                }
                else
                {
                    handlerHeader[PdfNames.PS] = new PdfCosNumber(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets orthographic projection scale strategy.
        /// </summary>
        public Pdf3DProjectionOrthoScaleStrategy OrthoScaleStrategy
        {
            get
            {
                Pdf3DProjectionOrthoScaleStrategy value = Pdf3DProjectionOrthoScaleStrategy.Absolute;
                // A missing OB reads as an empty string. That string, like "Absolute" or any
                // unknown name, leaves the Absolute default.
                string stringValue = handlerHeader.GetNameValue(PdfNames.OB, String.Empty);
                
                    
                if (stringValue == "W")
                {
                    value = Pdf3DProjectionOrthoScaleStrategy.Width;
                }
                else if (stringValue == "H")
                {
                    value = Pdf3DProjectionOrthoScaleStrategy.Height;
                }
                else if (stringValue == "Min")
                {
                    value = Pdf3DProjectionOrthoScaleStrategy.Min;
                }
                else if (stringValue == "Max")
                {
                    value = Pdf3DProjectionOrthoScaleStrategy.Max;
                }

                return value;
            }
            set
            {
                // Absolute, and any value not listed in the switch, is written as "Absolute".
                string stringValue = "Absolute";

                switch (value)
                {
                    case Pdf3DProjectionOrthoScaleStrategy.Width:
                        stringValue = "W";
                        break;
                    case Pdf3DProjectionOrthoScaleStrategy.Height:
                        stringValue = "H";
                        break;
                    case Pdf3DProjectionOrthoScaleStrategy.Min:
                        stringValue = "Min";
                        break;
                    case Pdf3DProjectionOrthoScaleStrategy.Max:
                        stringValue = "Max";
                        break;
                }

                // Unlike the other setters here, the stored name comes from
                // PdfNames.GetMatchingName instead of a new PdfCosName.
                handlerHeader[PdfNames.OB] = PdfNames.GetMatchingName(stringValue);                
            }
        }        
    }
}
