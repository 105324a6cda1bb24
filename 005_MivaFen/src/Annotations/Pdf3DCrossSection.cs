using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D annotation cross section.
    /// </summary>
    public class Pdf3DCrossSection
    {
        PdfCosDictionary baseField;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DCrossSection"/> class.
        /// </summary>
        public Pdf3DCrossSection()
        {
            // A new cross section starts at half opacity with the intersection hidden; the getters
            // use the same fallbacks.
            this.baseField = new PdfCosDictionaryContainer();
            this.baseField[PdfNames.PO] = new PdfCosNumber(0.5);
            this.baseField[PdfNames.IV] = new PdfCosBoolean(false);
        }

        internal Pdf3DCrossSection(PdfCosDictionary nodeInitialized)
        {
            this.baseField = nodeInitialized;
        }

        internal PdfCosDictionary NavigateProcess { get { return this.baseField; } set { this.baseField = value; } }

        /// <summary>
        /// Gets or sets the coordinates of the point in the 3D artwork's model space that represents the center of rotation for this cross section in the units used by the 3D artwork.
        /// Three numbers are required representing the x, y, and z coordinates of the rotation point. You must set this and all other properties of cross section as a whole.
        /// </summary>
        public double[] CenterOfRotation
        {
            get
            {
                double[] returnValue = null;
                var centerOfRotation = this.baseField[PdfNames.C] as PdfCosArray;
                if (centerOfRotation != null)
                {
                    returnValue = centerOfRotation.PublishToolbox();
                }
                return returnValue;
            }
            set
            {
                if (value != null)
                {
                    // Exactly three coordinates (x, y, z) are required. Null is allowed and
                    // removes the key.
                    if (value.Length != 3)
                    {
                        throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(624520), SelectionResolver.NavigateProcess(624533));
                    }
                    var centerOfRotation = new PdfCosArray(value);
                    this.baseField[PdfNames.C] = centerOfRotation;
                }
                else
                {
                    this.baseField[PdfNames.C] = null;
                }
            }
        }
        /// <summary>
        /// Gets or sets three numbers, in the range from -180 to +180, representing the pitch, yaw, and roll values of the plane's orientation in the units used by the 3D artwork.
        /// You must set this and all other properties of cross section as a whole.
        /// </summary>
        public object[] Orientation
        {
            get
            {
                object[] returnValue = null;
                var orientation = this.baseField[PdfNames.O] as PdfCosArray;
                if (orientation != null)
                {
                    // Null entries in the array stay null in the result, so callers see which
                    // angles are left unspecified.
                    returnValue = new object[orientation.Length];
                    for (var i = 0; i < returnValue.Length; i++)
                    {
                        if (orientation.OpenNetwork(i) is PdfCosNull)
                        {
                            returnValue[i] = null;
                        }
                        else
                        {
                            returnValue[i] = orientation.GetElementAsNumber(i);
                        }
                    }
                }
                return returnValue;
            }
            set
            {
                if (value != null)
                {
                    // Exactly three entries are required, and each one must be null or a boxed
                    // double. Any other boxed type makes the cast throw InvalidCastException.
                    if (value.Length != 3)
                    {
                        throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(624602), SelectionResolver.NavigateProcess(624625));
                    }
                    var orientation = new PdfCosArray();
                    for (var i = 0; i < value.Length; i++)
                    {
                        if (value[i] == null)
                        {
                            orientation.Add(new PdfCosNull());
                        }
                        else
                        {
                            orientation.Add(new PdfCosNumber((double)value[i]));
                        }
                    }
                    this.baseField[PdfNames.O] = orientation;
                }
                else
                {
                    this.baseField[PdfNames.O] = null;
                }
            }
        }
        /// <summary>
        /// Gets or sets the opacity (alpha) of the cross section plane. 
        /// A value less than 1 can allow the 3D artwork to show through the cross section plane.
        /// </summary>
        public double Opacity
        {
            get
            {
                return this.baseField.UpdateAssistant(SelectionResolver.NavigateProcess(455638), 0.5);
            }
            set
            {
                // Out-of-range values are clamped into 0..1 rather than rejected. For example, 1.7
                // is stored as 1 and -0.2 as 0.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 1)
                {
                    value = 1;
                }
                this.baseField[PdfNames.PO] = new PdfCosNumber(value);
            }
        }
        /// <summary>
        /// Gets or sets the color of the cross section plane when seen on the front face (also known as the ambient color).
        /// </summary>
        public PdfRgbColor Color
        {
            get
            {
                PdfRgbColor returnValue = null;
                var color = this.baseField[PdfNames.PC] as PdfCosArray;
                if (color != null)
                {
                    // The array holds a color-space name followed by three components, so the
                    // components are read from indices 1 to 3. Any other array length reads as
                    // null.
                    if (color.Length == 4)
                    {
                        var r = (byte)(color.GetElementAsNumber(1) * 255 + 0.5);
                        var g = (byte)(color.GetElementAsNumber(2) * 255 + 0.5);
                        var b = (byte)(color.GetElementAsNumber(3) * 255 + 0.5);

                        returnValue = new PdfRgbColor(r, g, b);
                    }
                }
                return returnValue;
            }
            set
            {
                if (value != null)
                {
                    var color = new PdfCosArray();
                    // The color-space name goes first, followed by the three RGB components scaled
                    // to 0..1. The getter relies on this four-element layout.
                    color.Add(new PdfCosName(SelectionResolver.NavigateProcess(15597)));
                    color.Add(new PdfCosNumber(((double)value.R) / 255));
                    color.Add(new PdfCosNumber(((double)value.G) / 255));
                    color.Add(new PdfCosNumber(((double)value.B) / 255));
                    this.baseField[PdfNames.PC] = color;
                }
                else
                {
                    this.baseField[PdfNames.PC] = null;
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to display the intersection of the cross section plane with the 3D artwork.
        /// </summary>
        public bool VisibleIntersection
        {
            get
            {
                return this.baseField.ResolveAssistant(SelectionResolver.NavigateProcess(450513), false);
            }
            set
            {
                this.baseField[PdfNames.IV] = new PdfCosBoolean(value);
            }
        }
        /// <summary>
        /// Gets or sets the color of the intersection; meaningful only when IV is true.
        /// </summary>
        public PdfRgbColor IntersectionColor
        {
            get
            {
                PdfRgbColor returnValue = null;
                var color = this.baseField[PdfNames.IC] as PdfCosArray;
                if (color != null)
                {
                    // This uses the same four-element layout as Color: a name at index 0, then R,
                    // G and B.
                    if (color.Length == 4)
                    {
                        var r = (byte)(color.GetElementAsNumber(1) * 255 + 0.5);
                        var g = (byte)(color.GetElementAsNumber(2) * 255 + 0.5);
                        var b = (byte)(color.GetElementAsNumber(3) * 255 + 0.5);
                        returnValue = new PdfRgbColor(r, g, b);
                    }
                }
                return returnValue;
            }
            set
            {
                if (value != null)
                {
                    var color = new PdfCosArray();
                    color.Add(new PdfCosName(SelectionResolver.NavigateProcess(15597)));
                    color.Add(new PdfCosNumber(((double)value.R) / 255));
                    color.Add(new PdfCosNumber(((double)value.G) / 255));
                    color.Add(new PdfCosNumber(((double)value.B) / 255));
                    this.baseField[PdfNames.IC] = color;
                }
                else
                {
                    this.baseField[PdfNames.IC] = null;
                }
            }
        }
    }
}
