/*
 * Wraps one cross-section dictionary of a 3D annotation: where the section's center sits, how it
 * is rotated, its opacity, its color and how self-intersections are drawn. Every property reads
 * and writes the held dictionary directly. The public constructor seeds opacity and intersection
 * visibility, and the internal constructor wraps an existing dictionary. Array-valued setters
 * demand exactly three values, and a null value assigns null to the entry. Both colors are stored
 * as four-element arrays: a name followed by three 0–1 components.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Win;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D annotation's cross section.
    /// </summary>
    public class Pdf3DCrossSection
    {
        #region private fields

        private Core.Cos.PdfCosDictionary dictionary;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the Pdf3DCrossSection class.
        /// </summary>
        public Pdf3DCrossSection()
        {
            // Only opacity 0.5 and intersection visibility false are seeded here. Center,
            // orientation and both colors stay absent, so their getters return null.
            dictionary = new Core.Cos.PdfCosDictionaryContainer();
            dictionary[PdfNames.PO] = new Core.Cos.PdfCosNumber(.5);
            dictionary[PdfNames.IV] = new Core.Cos.PdfCosBoolean(false);
        }

        internal Pdf3DCrossSection(Core.Cos.PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        #endregion

        #region internal properties

        internal Core.Cos.PdfCosDictionary Dictionary
        {
            get
            {
                return dictionary;
            }
            set
            {
                dictionary = value;
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets center of rotation coordinates.
        /// </summary>
        public double[] CenterOfRotation
        {
            get
            {
                double[] result = null;

                Core.Cos.PdfCosArray pos = dictionary[PdfNames.C] as Core.Cos.PdfCosArray;

                if (pos != null)
                {
                    result = pos.ToDoubleArray();
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    // Exactly three coordinates are required, and any other count throws. A null
                    // array is allowed and assigns null to the entry instead.
                    if (value.Length != 3)
                    {
                        throw new ArgumentOutOfRangeException(StringResources.GetString(646107), StringResources.GetString(646120));
                    }

                    Core.Cos.PdfCosArray pos = new Core.Cos.PdfCosArray(value);

                    dictionary[PdfNames.C] = pos;
                }
                else
                {
                    dictionary[PdfNames.C] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets orientation (rotation around center) in degrees, as values for the x, y, z planes. Set a value to null to not rotate section on respective plane, for example, for Z plane: { 0, 90, null }.
        /// </summary>
        public object[] Orientation
        {
            get
            {
                object[] result = null;

                Core.Cos.PdfCosArray orientation = dictionary[PdfNames.O] as Core.Cos.PdfCosArray;

                if (orientation != null)
                {
                    // The result's length follows the stored array, not a fixed three.
                    result = new object[orientation.Length];

                    for (int i = 0; i < result.Length; i++)
                    {
                        // A PDF null element maps back to a C# null, matching what the setter
                        // writes for a plane that is not rotated.
                        if (orientation.GetElement(i) is Core.Cos.PdfCosNull)
                        {
                            result[i] = null;
                        }
                        else
                        {
                            // Non-null elements come back as whatever number type
                            // GetElementAsNumber returns, not as the boxed type originally
                            // assigned.
                            result[i] = orientation.GetElementAsNumber(i);
                        }
                    }
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    // Exactly three slots are required, for example { 0, 90, null }. A null slot
                    // is allowed, and a null array assigns null to the entry.
                    if (value.Length != 3)
                    {
                        throw new ArgumentOutOfRangeException(StringResources.GetString(646189), StringResources.GetString(646212));
                    }

                    Core.Cos.PdfCosArray baseOrientation = new Core.Cos.PdfCosArray();

                    for (int i = 0; i < value.Length; i++)
                    {
                        if (value[i] == null)
                        {
                            // A null slot is kept as an explicit PDF null, so the positions of the
                            // other two values do not shift.
                            baseOrientation.Add(new Core.Cos.PdfCosNull());
                        }
                        else
                        {
                            // Any boxed numeric type is accepted, for example 90 as well as 90.0.
                            baseOrientation.Add(new Core.Cos.PdfCosNumber(Convert.ToDouble(value[i])));
                        }
                    }

                    dictionary[PdfNames.O] = baseOrientation;
                }
                else
                {
                    dictionary[PdfNames.O] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets opacity, from 0 to 1, by default 0.5.
        /// </summary>
        public double Opacity
        {
            get
            {
                // A missing entry reads as 0.5, the same value the constructor seeds.
                return dictionary.GetDouble(StringResources.GetString(489978), .5);
            }
            set
            {
                // Values are clamped to [0, 1]: -0.2 stores 0 and 1.7 stores 1. NaN fails both
                // comparisons and is stored unchanged.
                if (value < 0)
                {
                    value = 0;
                }

                if (value > 1)
                {
                    value = 1;
                }

                dictionary[PdfNames.PO] = new Core.Cos.PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets RGB color components combined with cross sections opacity as PdfRgbColor.
        /// </summary>
        public PdfRgbColor Color
        {
            get
            {
                PdfRgbColor result = null;

                Core.Cos.PdfCosArray values = dictionary[PdfNames.PC] as Core.Cos.PdfCosArray;

                if (values != null)
                {
                    // Element 0 holds a name, so a color is read only from a four-element array,
                    // with components at indices 1 to 3. Other lengths, or a missing entry, give
                    // null.
                    if (values.Length == 4)
                    {
                        // Uses the same rounding as the background color: component * 255 + 0.5,
                        // then truncated. For example, 0.2 gives 51 + 0.5 = 51.5, which becomes
                        // 51.
                        byte r = (byte)((values.GetElementAsNumber(1) * 255D) + 0.5);
                        byte g = (byte)((values.GetElementAsNumber(2) * 255D) + 0.5);
                        byte b = (byte)((values.GetElementAsNumber(3) * 255D) + 0.5);

                        result = new PdfRgbColor(r, g, b);
                    }
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    Core.Cos.PdfCosArray components = new Core.Cos.PdfCosArray();

                    // The resource-string name goes first, giving the four-element layout the
                    // getter expects.
                    components.Add(new Core.Cos.PdfCosName(StringResources.GetString(14929)));
                    components.Add(new Core.Cos.PdfCosNumber(value.R / 255D));
                    components.Add(new Core.Cos.PdfCosNumber(value.G / 255D));
                    components.Add(new Core.Cos.PdfCosNumber(value.B / 255D));

                    dictionary[PdfNames.PC] = components;
                }
                else
                {
                    // Null assigns null to the entry, so the getter then returns null.
                    dictionary[PdfNames.PC] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to show the cross section through the model where it intersects itself, by default false.
        /// </summary>
        public bool VisibleIntersection
        {
            get
            {
                // A missing entry reads as false, matching the constructor.
                return dictionary.GetBoolean(StringResources.GetString(485251), false);
            }
            set
            {
                dictionary[PdfNames.IV] = new Core.Cos.PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets intersection color as PdfRgbColor.
        /// </summary>
        public PdfRgbColor IntersectionColor
        {
            get
            {
                PdfRgbColor result = null;

                Core.Cos.PdfCosArray values = dictionary[PdfNames.IC] as Core.Cos.PdfCosArray;

                if (values != null)
                {
                    // Uses the same four-element layout as Color: a name at index 0 and components
                    // at indices 1 to 3.
                    if (values.Length == 4)
                    {
                        byte r = (byte)((values.GetElementAsNumber(1) * 255D) + 0.5);
                        byte g = (byte)((values.GetElementAsNumber(2) * 255D) + 0.5);
                        byte b = (byte)((values.GetElementAsNumber(3) * 255D) + 0.5);

                        result = new PdfRgbColor(r, g, b);
                    }
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    Core.Cos.PdfCosArray components = new Core.Cos.PdfCosArray();

                    // Built like Color, with the same leading name, so IntersectionColor and Color
                    // share one stored layout.
                    components.Add(new Core.Cos.PdfCosName(StringResources.GetString(14929)));
                    components.Add(new Core.Cos.PdfCosNumber(value.R / 255D));
                    components.Add(new Core.Cos.PdfCosNumber(value.G / 255D));
                    components.Add(new Core.Cos.PdfCosNumber(value.B / 255D));

                    dictionary[PdfNames.IC] = components;
                }
                else
                {
                    dictionary[PdfNames.IC] = null;
                }
            }
        }

        #endregion
    }
}
