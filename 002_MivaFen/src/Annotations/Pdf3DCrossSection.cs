/*
 * Wraps a 3D cross-section dictionary and maps its entries to typed properties: /C position, /O
 * orientation, /PO opacity, /PC plane color, /IV intersection visibility and /IC intersection
 * color. The public constructor starts a new dictionary with opacity 0.5 and intersections hidden;
 * the internal one wraps an existing dictionary unchanged. The array setters check the length and
 * throw on a wrong count, while null assigns null to the entry. Both color properties use one
 * layout: a color-space name followed by three components in 0..1.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D cross section.
    /// </summary>
    public class Pdf3DCrossSection
    {
        PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DCrossSection"/> class.
        /// </summary>
        public Pdf3DCrossSection()
        {
            this.dictionary = new PdfCosDictionaryContainer();
            this.dictionary[PdfNames.PO] = new PdfCosNumber(0.5);
            this.dictionary[PdfNames.IV] = new PdfCosBoolean(false);
        }

        internal Pdf3DCrossSection(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return this.dictionary;
            }

            set
            {
                this.dictionary = value;
            }
        }

        /// <summary>
        /// Gets or sets the cross section position.
        /// </summary>
        public double[] CenterOfRotation
        {
            get
            {
                double[] ret = null;

                PdfCosArray cArray = this.dictionary[PdfNames.C] as PdfCosArray;

                if (cArray != null)
                {
                    // Returns the copy produced by ToDoubleArray; null when /C is absent or not an
                    // array.
                    ret = cArray.ToDoubleArray();
                }

                return ret;
            }

            set
            {
                if (value != null)
                {
                    // Only three-element arrays are accepted; a two-element array throws before /C
                    // is touched, so any earlier value stays in place.
                    if (value.Length != 3)
                    {
                        throw new System.ArgumentOutOfRangeException("Center", "Center array must have 3 elements.");
                    }

                    PdfCosArray cArray = new PdfCosArray(value);

                    this.dictionary[PdfNames.C] = cArray;
                }
                else
                {
                    this.dictionary[PdfNames.C] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the cross section orientation.
        /// </summary>
        public object[] Orientation
        {
            get
            {
                object[] ret = null;

                PdfCosArray oArray = this.dictionary[PdfNames.O] as PdfCosArray;

                if (oArray != null)
                {
                    // The result has one slot per /O element; a PdfCosNull element becomes null
                    // and any other is read as a number, so [0 null 90] reads back as { 0.0, null,
                    // 90.0 }.
                    ret = new object[oArray.Length];

                    for (int i = 0; i < ret.Length; i++)
                    {
                        if (oArray.GetElement(i) is PdfCosNull)
                        {
                            ret[i] = null;
                        }
                        else
                        {
                            ret[i] = oArray.GetElementAsNumber(i);
                        }
                    }
                }

                return ret;
            }

            set
            {
                if (value != null)
                {
                    // Exactly three entries are required; any non-null entry may be a boxed
                    // number of any type, for example 90 as well as 90.0.
                    if (value.Length != 3)
                    {
                        throw new System.ArgumentOutOfRangeException("Orientation", "Orientation array must have 3 elements.");
                    }

                    // A new array is built on each call and replaces /O as a whole.
                    PdfCosArray oArray = new PdfCosArray();

                    for (int i = 0; i < value.Length; i++)
                    {
                        // A null entry is stored as an explicit PdfCosNull, which keeps its
                        // position among the three slots and makes the getter return null there
                        // again.
                        if (value[i] == null)
                        {
                            oArray.Add(new PdfCosNull());
                        }
                        else
                        {
                            oArray.Add(new PdfCosNumber(System.Convert.ToDouble(value[i])));
                        }
                    }

                    this.dictionary[PdfNames.O] = oArray;
                }
                else
                {
                    this.dictionary[PdfNames.O] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets cross section opacity.
        /// </summary>
        public double Opacity
        {
            get
            {
                // A missing /PO reads as 0.5, the same value the public constructor writes.
                return this.dictionary.GetKeyValueAsNumber("/PO", 0.5);
            }

            set
            {
                // Out-of-range values are clamped instead of rejected: -0.2 is stored as 0 and 1.7
                // as 1.
                if (value < 0)
                {
                    value = 0;
                }

                if (value > 1)
                {
                    value = 1;
                }

                this.dictionary[PdfNames.PO] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets color of cross section.
        /// </summary>
        public PdfRgbColor Color
        {
            get
            {
                PdfRgbColor color = null;

                // Returns null unless /PC is an array of exactly four elements.
                PdfCosArray pcArray = this.dictionary[PdfNames.PC] as PdfCosArray;

                if (pcArray != null)
                {
                    if (pcArray.Length == 4)
                    {
                        // Element 0 holds the color-space name and is not checked; elements 1 to 3
                        // are rounded as in the background color, so 0.25 gives 63.75 + 0.5 =
                        // 64.25, cast to 64.
                        byte red = (byte)(pcArray.GetElementAsNumber(1) * 255 + 0.5);
                        byte green = (byte)(pcArray.GetElementAsNumber(2) * 255 + 0.5);
                        byte blue = (byte)(pcArray.GetElementAsNumber(3) * 255 + 0.5);

                        color = new PdfRgbColor(red, green, blue);
                    }
                }

                return color;
            }

            set
            {
                if (value != null)
                {
                    PdfCosArray cArray = new PdfCosArray();
                    // The color-space name goes first, which is why the getter skips index 0 and
                    // requires four elements.
                    cArray.Add(new PdfCosName("/DeviceRGB"));
                    cArray.Add(new PdfCosNumber(value.R / 255.0));
                    cArray.Add(new PdfCosNumber(value.G / 255.0));
                    cArray.Add(new PdfCosNumber(value.B / 255.0));

                    this.dictionary[PdfNames.PC] = cArray;
                }
                else
                {
                    this.dictionary[PdfNames.PC] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether any part of the 3D artwork intersecting the cross section shall be visible.
        /// </summary>
        public bool VisibleIntersection
        {
            get
            {
                // A missing /IV reads as false, matching the value the public constructor writes.
                return this.dictionary.GetKeyValueAsBool("/IV", false);
            }

            set
            {
                this.dictionary[PdfNames.IV] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets color of portion of 3D artwork intersected by the cross section.
        /// </summary>
        public PdfRgbColor IntersectionColor
        {
            get
            {
                PdfRgbColor color = null;

                // Uses the same layout and rounding as Color, read from /IC instead of /PC;
                // anything but a four-element array gives null.
                PdfCosArray icArray = this.dictionary[PdfNames.IC] as PdfCosArray;

                if (icArray != null)
                {
                    if (icArray.Length == 4)
                    {
                        byte red = (byte)(icArray.GetElementAsNumber(1) * 255 + 0.5);
                        byte green = (byte)(icArray.GetElementAsNumber(2) * 255 + 0.5);
                        byte blue = (byte)(icArray.GetElementAsNumber(3) * 255 + 0.5);

                        color = new PdfRgbColor(red, green, blue);
                    }
                }

                return color;
            }

            set
            {
                if (value != null)
                {
                    // Written in the same name-then-components form that the getter expects, with
                    // each byte divided by 255.
                    PdfCosArray cArray = new PdfCosArray();
                    cArray.Add(new PdfCosName("/DeviceRGB"));
                    cArray.Add(new PdfCosNumber(value.R / 255.0));
                    cArray.Add(new PdfCosNumber(value.G / 255.0));
                    cArray.Add(new PdfCosNumber(value.B / 255.0));

                    this.dictionary[PdfNames.IC] = cArray;
                }
                else
                {
                    this.dictionary[PdfNames.IC] = null;
                }
            }
        }
    }
}
