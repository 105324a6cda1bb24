using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Options that control the projection from 3D space to a 2D area.
    /// </summary>
    public class Pdf3DProjection
    {
        PdfCosDictionary m_Dict;

        /// <summary>
        /// Initializes a new instance of the Pdf3DProjection class.
        /// </summary>
        public Pdf3DProjection()
        {
            // New projections start as perspective with automatic clipping and a 90 degree field
            // of view.
            m_Dict = new PdfCosDictionaryContainer();
            m_Dict[PdfNames.Subtype] = new PdfCosName("Perspective");
            m_Dict[PdfNames.CS] = new PdfCosName("Automatic");
            m_Dict[PdfNames.FOV] = new PdfCosNumber(90);
        }

        /// <summary>
        /// Wraps an existing dictionary without writing any defaults.
        /// </summary>
        internal Pdf3DProjection(PdfCosDictionary dict)
        {
            this.m_Dict = dict;
        }

        internal PdfCosDictionary Dictionary
        {
            get { return m_Dict; }
        }

        /// <summary>
        /// Gets or sets the projection type.
        /// </summary>
        public Pdf3DProjectionType Type
        {
            get
            {
                // Only the exact value "Orthographic" maps to orthographic; a missing Subtype also
                // reads as orthographic, and any other value reads as perspective.
                return m_Dict.GetKeyValueAsString(PdfNames.Subtype, "Orthographic") == "Orthographic" ? Pdf3DProjectionType.Orthographic : Pdf3DProjectionType.Perspective;
            }
            set
            {
                string p = value == Pdf3DProjectionType.Orthographic ? "Orthographic" : "Perspective";
                m_Dict[PdfNames.Subtype] = new PdfCosName(p);
            }
        }

        /// <summary>
        /// Gets or sets the clipping style.
        /// 
        /// Default value: Automatic.
        /// </summary>
        public Pdf3DProjectionClippingStyle ClippingStyle
        {
            get
            {
                // Anything other than "Automatic", including "CropBox", reads as explicit near/far
                // clipping.
                return m_Dict.GetKeyValueAsString(PdfNames.CS, "Automatic") == "Automatic" ? Pdf3DProjectionClippingStyle.AutomaticNearFar : Pdf3DProjectionClippingStyle.ExplicitNearFar;
            }
            set
            {
                string p = value == Pdf3DProjectionClippingStyle.AutomaticNearFar ? "Automatic" : "CropBox";
                m_Dict[PdfNames.CS] = new PdfCosName(p);
            }
        }

        /// <summary>
        /// Gets or sets the far clipping plane distance.
        /// </summary>
        public double FarClippingDistance
        {
            get
            {
                // Returns 0 when F is absent.
                return m_Dict.GetKeyValueAsDouble(PdfNames.F, 0);
            }
            set
            {
                m_Dict[PdfNames.F] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the near clipping plane distance.
        /// </summary>
        public double NearClippingDistance
        {
            get
            {
                // Returns 0 when N is absent.
                return m_Dict.GetKeyValueAsDouble(PdfNames.N, 0);
            }
            set
            {
                m_Dict[PdfNames.N] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the horizontal field of view, in degrees.
        /// </summary>
        public double FieldOfView
        {
            get
            {
                return m_Dict.GetKeyValueAsDouble(PdfNames.FOV, 0);
            }
            set
            {
                // Values are clamped to 0 to 180 degrees rather than rejected; for example, 200
                // stores 180.
                if (value > 180) value = 180;
                if (value < 0) value = 0;
                m_Dict[PdfNames.FOV] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the orthogonal view scale factor.
        /// 
        /// Default value: 1.
        /// 
        /// Valid only when <seealso cref="MivaFen.Annotations.Pdf3DProjection.Type"/> is <seealso cref="MivaFen.Annotations.Pdf3DProjectionType.Orthographic"/>
        /// </summary>
        public double Scaling
        {
            get
            {
                // One property backs two keys: OS when orthographic and PS otherwise. Changing
                // Type afterwards switches which key is read, and the stored value does not move
                // with it.
                return Type == Pdf3DProjectionType.Orthographic ? m_Dict.GetKeyValueAsDouble(PdfNames.OS, 0) : m_Dict.GetKeyValueAsDouble(PdfNames.PS, 0);
            }
            set
            {
                // Negative scales are clamped to 0.
                if (value < 0) value = 0;

                // Type is read at set time, so set Type before Scaling.
                if (Type == Pdf3DProjectionType.Orthographic) m_Dict[PdfNames.OS] = new PdfCosNumber(value);
                else m_Dict[PdfNames.PS] = new PdfCosNumber(value); ;
            }
        }

        /// <summary>
        /// Gets or sets the orthogonal view target bounds.
        /// 
        /// Default value: Absolute.
        /// 
        /// Valid only when <seealso cref="MivaFen.Annotations.Pdf3DProjection.Type"/> is <seealso cref="MivaFen.Annotations.Pdf3DProjectionType.Orthographic"/>
        /// </summary>
        public Pdf3DProjectionOrthoScaleStrategy OrthoScaleStrategy
        {
            get
            {
                Pdf3DProjectionOrthoScaleStrategy value = Pdf3DProjectionOrthoScaleStrategy.Absolute;
                // A missing OB entry, "A", or any unknown value reads as Absolute.
                string v = m_Dict.GetKeyValueAsString(PdfNames.OB, "");
                switch (v)
                {
                    case "W":
                        value = Pdf3DProjectionOrthoScaleStrategy.Width;
                        break;
                    case "H":
                        value = Pdf3DProjectionOrthoScaleStrategy.Height;
                        break;
                    case "Min":
                        value = Pdf3DProjectionOrthoScaleStrategy.Min;
                        break;
                    case "Max":
                        value = Pdf3DProjectionOrthoScaleStrategy.Max;
                        break;
                }
                return value;
            }
            set
            {
                // Absolute and any unlisted enum value are written as "A".
                string v = "A";
                switch (value)
                {
                    case Pdf3DProjectionOrthoScaleStrategy.Width:
                        v = "W";
                        break;
                    case Pdf3DProjectionOrthoScaleStrategy.Height:
                        v = "H";
                        break;
                    case Pdf3DProjectionOrthoScaleStrategy.Min:
                        v = "Min";
                        break;
                    case Pdf3DProjectionOrthoScaleStrategy.Max:
                        v = "Max";
                        break;
                }
                m_Dict[PdfNames.OB] = PdfNames.GetMatchingName(v);
            }
        }
    }
}
