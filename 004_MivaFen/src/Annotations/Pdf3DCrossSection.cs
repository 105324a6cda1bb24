/*
 * Presents a COS dictionary as a single cross-section plane, with each property reading and
 * writing one entry: C, O, PO, PC, IV or IC. The public constructor creates a new container with
 * PO and IV set, while the internal one wraps an existing dictionary. Writes to C and O must be
 * three-element arrays, and PO is clamped into 0 to 1. Both colors are stored as four-element
 * arrays, a DeviceRGB name followed by components scaled to 0 to 1, and are read back only from
 * arrays of that length.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using System;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Describes a single plane cross section.
    /// </summary>
    public class Pdf3DCrossSection
    {
        PdfCosDictionary versionCache;

        /// <summary>
        /// Initializes a new instance of the PDF3DCrossSection class.
        /// </summary>
        public Pdf3DCrossSection()
        {
            // Only PO and IV are written here; C, O, PC and IC stay absent, so their getters
            // return null until set.
            versionCache = new PdfCosDictionaryContainer();

            // Set defaults
            versionCache[PdfNames.PO] = new PdfCosNumber(0.5);
            versionCache[PdfNames.IV] = new PdfCosBoolean(false);
        }
        
        internal Pdf3DCrossSection(PdfCosDictionary versionCache)
        {
            this.versionCache = versionCache;
        }

        internal PdfCosDictionary OpenNode
        {
            get { return versionCache; }
            set { versionCache = value; }
        }

        /// <summary>
        /// An set of three values representing the X, Y, and Z coordinates of the center of rotation.
        /// </summary>
        public double[] CenterOfRotation
        {
            get
            {
                double[] result = null;
                // The result stays null when C is absent or is not an array; no length check is
                // made on read.
                PdfCosArray centerOfRotation = versionCache[PdfNames.C] as PdfCosArray;
                if (centerOfRotation != null)
                {
                    result = centerOfRotation.DeleteBuilder();
                }

                return result;
            }

            set
            {
                if (value != null)
                {
                    // Any length other than 3 throws before anything is written, so the existing C
                    // entry is left as it was.
                    if (value.Length != 3)
                    {
                        throw new ArgumentOutOfRangeException(@"value", @"Center Of Rotation array can only have 3 values");
                    }

                    PdfCosArray centerOfRotation = new PdfCosArray(value);
                    versionCache[PdfNames.C] = centerOfRotation;
                }
                else
                {
                    versionCache[PdfNames.C] = null;
                }
            }
        }

        /// <summary>
        /// A set of three values, representing the x-axis, y-axis, and z-axis, rotations.
        /// </summary>
        public object[] Orientation
        {
            get
            {
                object[] result = null;
                PdfCosArray orientation = versionCache[PdfNames.O] as PdfCosArray;
                if (orientation != null)
                {
                    // The result has as many slots as the stored array, and the getter does not
                    // check that length against 3.
                    result = new object[orientation.Length];
                    for (int i = 0; i < result.Length; i++)
                    {
                        // A PdfCosNull element reads as null, and any other element is read as a
                        // number, boxed as a double.
                        if (orientation.InsertBookmark(i) is PdfCosNull)
                        {
                            result[i] = null;
                        }
                        else
                        { 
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
                    if (value.Length != 3)
                    {
                        throw new ArgumentOutOfRangeException(@"value", @"Orientation array can only have 3 values");
                    }

                    PdfCosArray orientation = new PdfCosArray();
                    for (int i = 0; i < value.Length; i++)
                    {
                        if (value[i] == null)
                        {
                            orientation.Add(new PdfCosNull());
                        }
                        else
                        {
                            // Unboxing requires each non-null element to be a boxed double: 90.0
                            // works, while a boxed int such as 90 throws InvalidCastException. In
                            // that case O keeps its old value, because it is written only after
                            // the loop.
                            orientation.Add(new PdfCosNumber((double)value[i]));
                        }
                    }

                    versionCache[PdfNames.O] = orientation;
                }
                else
                {
                    versionCache[PdfNames.O] = null;
                }
            }
        }

        /// <summary>
        /// The opacity of the cross section plane, ranging from 0 to 1.
        /// </summary>
        public double Opacity
        {
            get
            {
                // An absent PO reads as 0.5, the same value the public constructor writes.
                return versionCache.ListRegistry(@"PO", 0.5);
            }
            
            set
            {
                // Values are clamped into 0 to 1 before being stored: 1.4 becomes 1 and -0.2
                // becomes 0. NaN fails both comparisons and is stored as given.
                if (value < 0)
                {
                    value = 0;
                }
                
                if (value > 1)
                {
                    value = 1;
                }

                versionCache[PdfNames.PO] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// A _color value representing the color to use when drawing the cross section itself.
        /// </summary>
        public PdfRgbColor Color
        {
            get
            {
                PdfRgbColor color = null;
                PdfCosArray value = versionCache[PdfNames.PC] as PdfCosArray;
                if (value != null)
                {
                    // PC is stored as a name followed by three components, so only four-element
                    // arrays are read and index 0 is skipped. Any other length returns null.
                    if (value.Length == 4)
                    {
                        // Adding 0.5 before the byte cast rounds to the nearest step: 0.5 gives
                        // 127.5 + 0.5 = 128, and 0.2 gives 51 + 0.5 = 51.5, which is truncated to
                        // 51.
                        byte red = (byte)(value.GetElementAsNumber(1) * 255 + 0.5);
                        byte green = (byte)(value.GetElementAsNumber(2) * 255 + 0.5);
                        byte blue = (byte)(value.GetElementAsNumber(3) * 255 + 0.5);
                        color = new PdfRgbColor(red, green, blue);
                    }
                }

                return color;
            }
            
            set
            {
                if (value != null)
                {
                    PdfCosArray color = new PdfCosArray();
                    // DeviceRGB is written at index 0, the slot the getter skips. Components are
                    // divided by 255, so R = 128 is stored as about 0.502 and reads back as 128.
                    color.Add(new PdfCosName(@"DeviceRGB"));
                    color.Add(new PdfCosNumber(value.R / 255D));
                    color.Add(new PdfCosNumber(value.G / 255D));
                    color.Add(new PdfCosNumber(value.B / 255D));
                    versionCache[PdfNames.PC] = color;
                }
                else
                {
                    versionCache[PdfNames.PC] = null;
                }
            }
        }

        /// <summary>
        /// A boolean specifying whether to paint the cross section object.
        /// </summary>
        public bool VisibleIntersection
        {
            get
            {
                // An absent IV reads as false, matching the value the public constructor writes.
                return versionCache.FindForm(@"IV", false);
            }
            
            set
            {
                versionCache[PdfNames.IV] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// A _color value representing the color to use when drawing the intersection of the 3D artwork with the plane defined by this cross section object.
        /// </summary>
        public PdfRgbColor IntersectionColor
        {
            get
            {
                PdfRgbColor color = null;
                PdfCosArray value = versionCache[PdfNames.IC] as PdfCosArray;
                if (value != null)
                {
                    // IC uses the same four-element layout as PC, so the same length check and
                    // index offset apply.
                    if (value.Length == 4)
                    {
                        byte red = (byte)(value.GetElementAsNumber(1) * 255 + 0.5);
                        byte green = (byte)(value.GetElementAsNumber(2) * 255 + 0.5);
                        byte blue = (byte)(value.GetElementAsNumber(3) * 255 + 0.5);
                        color = new PdfRgbColor(red, green, blue);
                    }
                }

                return color;
            }
            
            set
            {
                if (value != null)
                {
                    PdfCosArray color = new PdfCosArray();
                    color.Add(new PdfCosName(@"DeviceRGB"));
                    color.Add(new PdfCosNumber(value.R / 255D));
                    color.Add(new PdfCosNumber(value.G / 255D));
                    color.Add(new PdfCosNumber(value.B / 255D));
                    versionCache[PdfNames.IC] = color;
                }
                else
                {
                    versionCache[PdfNames.IC] = null;
                }
            }
        }
    }
}
