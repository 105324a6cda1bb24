using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a Pdf 3D cross section.
    /// </summary>
    public class Pdf3DCrossSection
    {
        private PdfCosDictionary handlerHeader;
        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DCrossSection" /> class.
        /// </summary>
        public Pdf3DCrossSection()
        {
            this.handlerHeader = new PdfCosDictionaryContainer();
            // New cross sections start half opaque with intersections hidden, which matches the
            // getter fallbacks.
            this.handlerHeader[PdfNames.PO] = new PdfCosNumber(0.5);
            this.handlerHeader[PdfNames.IV] = new PdfCosBoolean(false);
        }

        internal Pdf3DCrossSection(PdfCosDictionary handlerHeader)
        {
            this.handlerHeader = handlerHeader;
        }

        internal PdfCosDictionary CosObject
        {
            get
            {
                return this.handlerHeader;
            }
            set
            {
                this.handlerHeader = value;
            }
        }

        /// <summary>
        /// Gets or sets the center of rotation in the 3D space.
        /// </summary>
        /// <value>Array containing 3 doubles that represent point in 3D space.</value>
        /// <exception cref="System.ArgumentOutOfRangeException">Array must contain 3 elements.</exception>
        public double[] CenterOfRotation
        {
            get
            {
                double[] coordinates = null;
                PdfCosArray coordinatesArray = this.handlerHeader[PdfNames.C] as PdfCosArray;
                if (coordinatesArray != null)
                {
                    // A copy is returned, so changes to the array do not reach the dictionary; the
                    // C entry must be reassigned.
                    coordinates = coordinatesArray.CloneView();
                }
                return coordinates;
            }
            set
            {
                if (value != null)
                {
                    // Null clears the entry. Any non-null array must have exactly three elements.
                    if (value.Length != 3)
                    {
                       throw new ArgumentOutOfRangeException("value", "Array must contain 3 elements.");
                    }

                    PdfCosArray coordinatesArray = new PdfCosArray(value);
                    this.handlerHeader[PdfNames.C] = coordinatesArray;
                }
                else
                {
                    this.handlerHeader[PdfNames.C] = null;
                }
            }
        }
        /// <summary>
        /// Gets or sets the unit vector in the 3D space that defines the positive direction of the cross section plane.
        /// </summary>
        /// <value>The unit vector that defines the positive direction of the cross section plane.</value>
        /// <exception cref="System.ArgumentOutOfRangeException">Array must contain 3 elements or null values. Null can be used to indicate no change to the corresponding coordinate.</exception>
        public object[] Orientation
        {
            get
            {
                object[] orientation = null;
                PdfCosArray orientationArray = this.handlerHeader[PdfNames.O] as PdfCosArray;
                if (orientationArray != null)
                {
                    // The result has the stored array's length, which is not checked, so a
                    // dictionary that was read in may give fewer or more than three entries.
                    orientation = new object[orientationArray.Length];
                    for (int i = 0; i < orientation.Length; i++)
                    {
                        // A PDF null entry becomes a C# null, which keeps "no change" for that
                        // axis when read back.
                        if (orientationArray[i] is PdfCosNull)
                        {
                            orientation[i] = null;
                        }
                        else
                        {
                            orientation[i] = orientationArray.GetElementAsNumber(i);
                        }
                    }
                }
                return orientation;
            }
            set
            {
                if (value != null)
                {
                    // Array must contain 3 elements or null values. Null can be used to indicate no change to the corresponding coordinate.
                    if (value.Length != 3)
                    {
                        throw new ArgumentOutOfRangeException("value", "Array must contain 3 elements or null values. Null can be used to indicate no change to the corresponding coordinate.");
                    }

                    PdfCosArray orientationArray = new PdfCosArray();
                    for (int i = 0; i < value.Length; i++)
                    {
                        if (value[i] == null)
                        {
                            orientationArray.Add(new PdfCosNull());
                        }
                        else
                        {
                            // Each element that is not null must be a boxed double. An int or a
                            // float makes this cast throw InvalidCastException.
                            orientationArray.Add(new PdfCosNumber((double)value[i]));
                        }
                    }
                    this.handlerHeader[PdfNames.O] = orientationArray;
                }
                else
                {
                    this.handlerHeader[PdfNames.O] = null;
                }
            }
        }
        /// <summary>
        /// Gets or sets the transparency of the cross section.
        /// </summary>
        /// <value>The transparency of the cross section as value from 0 to 1, where 0 is fully transparent and 1 is fully opaque.</value>
        public double Opacity
        {
            get
            {
                return this.handlerHeader.GetNumber(PdfNames.PO, 0.5);
            }
            set
            {
                // Values are clamped to 0 to 1; for example, 1.7 is stored as 1 and -0.2 as 0. The
                // getter itself does not clamp.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 1)
                {
                    value = 1;
                }
                this.handlerHeader[PdfNames.PO] = new PdfCosNumber(value);
            }
        }
        /// <summary>
        /// Gets or sets the color of the cross section.
        /// </summary>
        /// <value>A <see cref="MivaFen.Graphics.PdfRgbColor" /> value that specifies the cross section color.</value>
        public PdfRgbColor Color
        {
            get
            {
                PdfRgbColor color = null;
                PdfCosArray colors = this.handlerHeader[PdfNames.PC] as PdfCosArray;
                if (colors != null)
                {
                    // Only four-element arrays are read: the DeviceRGB name at index 0 is skipped,
                    // and the components are at 1 to 3.
                    if (colors.Length == 4)
                    {
                        // Each component is rounded to the nearest byte; for example, 0.2 * 255 +
                        // 0.5 = 51.5, which gives 51.
                        byte r = (byte)(colors.GetElementAsNumber(1) * 255 + 0.5);
                        byte g = (byte)(colors.GetElementAsNumber(2) * 255 + 0.5);
                        byte b = (byte)(colors.GetElementAsNumber(3) * 255 + 0.5);
                        color = new PdfRgbColor(r, g, b);
                    }
                }
                return color;
            }
            set
            {
                if (value != null)
                {
                    // The layout is the DeviceRGB name followed by R, G and B scaled to 0 to 1, so
                    // the getter reads back the same colour.
                    PdfCosArray c = new PdfCosArray();
                    c.Add(new PdfCosName(PdfNames.DeviceRGB));
                    c.Add(new PdfCosNumber(value.R / 255.0));
                    c.Add(new PdfCosNumber(value.G / 255.0));
                    c.Add(new PdfCosNumber(value.B / 255.0));
                    this.handlerHeader[PdfNames.PC] = c;
                }
                else
                {
                    this.handlerHeader[PdfNames.PC] = null;
                }
            }
        }
        /// <summary>
        /// Gets or sets a value that defines whether cross section enables lighting scheme to illuminate the 3D model when it is sectioned.
        /// </summary>
        /// <value><c>true</c> if enable to visualize the effect of lighting on the cross section, <c>false</c> if to disable. The default is <c>false</c>.</value>
        public bool VisibleIntersection
        {
            get
            {
                return this.handlerHeader.GetBoolean(PdfNames.IV, false);
            }
            set
            {
                this.handlerHeader[PdfNames.IV] = new PdfCosBoolean(value);
            }
        }
        /// <summary>
        /// Gets or sets the color of the intersection between the model and cross section.
        /// </summary>
        /// <value>A <see cref="MivaFen.Graphics.PdfRgbColor" /> value that specifies the cross section intersection color.</value>
        public PdfRgbColor IntersectionColor
        {
            get
            {
                PdfRgbColor color = null;
                PdfCosArray colors = this.handlerHeader[PdfNames.IC] as PdfCosArray;
                // This uses the same four-element layout as Color. Arrays of any other length read
                // as null.
                if (colors != null && colors.Length == 4)
                {
                    byte r = (byte)(colors.GetElementAsNumber(1) * 255 + 0.5);
                    byte g = (byte)(colors.GetElementAsNumber(2) * 255 + 0.5);
                    byte b = (byte)(colors.GetElementAsNumber(3) * 255 + 0.5);
                    color = new PdfRgbColor(r, g, b);
                }
                return color;
            }
            set
            {
                if (value != null)
                {
                    PdfCosArray color = new PdfCosArray();
                    color.Add(new PdfCosName(PdfNames.DeviceRGB));
                    color.Add(new PdfCosNumber(value.R / 255.0));
                    color.Add(new PdfCosNumber(value.G / 255.0));
                    color.Add(new PdfCosNumber(value.B / 255.0));
                    this.handlerHeader[PdfNames.IC] = color;
                }
                else
                {
                    this.handlerHeader[PdfNames.IC] = null;
                }
            }
        }
    }
}
