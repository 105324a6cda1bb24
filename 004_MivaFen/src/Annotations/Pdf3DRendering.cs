/*
 * Reads and writes a 3D render mode dictionary: the rendering mode under Subtype, the bounding-box
 * and face colors under AC and FC, the opacity under O and the crease value under CV. The public
 * constructor builds a new dictionary with Solid, 0.5 and 45, the same values the getters fall
 * back on; the internal constructor wraps an existing dictionary as it is. Colors are stored as
 * four-element arrays holding the DeviceRGB name and three fractions, and converted to and from
 * byte components. The numeric setters clamp to fixed ranges before writing.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Contains information about how to render the 3D data in an annotation.
    /// </summary>
    public class Pdf3DRendering
    {
        /// <summary>
        /// Every property goes through this dictionary, and OpenNode can replace it.
        /// </summary>
        private PdfCosDictionary cosDictionary;

        /// <summary>
        /// Create instance of 3D rendering class.
        /// </summary>
        public Pdf3DRendering()
        {
            // A PdfCosDictionaryContainer is created here and held through the PdfCosDictionary
            // field type.
            cosDictionary = new PdfCosDictionaryContainer();

            cosDictionary[PdfNames.Type] = PdfNames._3DRenderMode;
            cosDictionary[PdfNames.Subtype] = PdfNames.Solid;

            // O and CV are written explicitly, with the same values the Opacity and CreaseValue
            // getters use as fallbacks.
            cosDictionary[PdfNames.O] = new PdfCosNumber(0.5);
            cosDictionary[PdfNames.CV] = new PdfCosNumber(45);
        }

        internal Pdf3DRendering(PdfCosDictionary cosDictionary)
        {
            // An existing dictionary is wrapped without adding any default entries.
            this.cosDictionary = cosDictionary;
        }

        internal PdfCosDictionary OpenNode
        {
            get
            {
                return cosDictionary;
            }

            set
            {
                // Replacing the dictionary redirects all later property reads and writes to the
                // new one.
                cosDictionary = value;
            }
        }

        /// <summary>
        /// Color of the bounding box.
        /// </summary>
        public PdfRgbColor AuxiliaryColor
        {
            get
            {
                PdfRgbColor result = null;

                PdfCosArray array = cosDictionary[PdfNames.AC] as PdfCosArray;

                if (array != null)
                {
                    // Only four-element arrays are accepted and other lengths give null; element 0
                    // is skipped and not checked against DeviceRGB.
                    if (array.Length == 4)
                    {
                        // Each fraction is scaled and rounded half up: 0.5 gives 127.5 + 0.5 =
                        // 128, and 0.2 gives 51 + 0.5 = 51.5, which truncates to 51.
                        var r = (byte)(array.GetElementAsNumber(1) * 255 + 0.5);
                        var g = (byte)(array.GetElementAsNumber(2) * 255 + 0.5);
                        var b = (byte)(array.GetElementAsNumber(3) * 255 + 0.5);

                        result = new PdfRgbColor(r, g, b);
                    }
                }

                return result;
            }

            set
            {
                if (value != null)
                {
                    PdfCosArray array = new PdfCosArray();

                    array.Add(PdfNames.DeviceRGB);
                    // A component of 128 is stored as 128/255, about 0.502, which the getter turns
                    // back into 128.
                    array.Add(new PdfCosNumber(value.R / 255d));
                    array.Add(new PdfCosNumber(value.G / 255d));
                    array.Add(new PdfCosNumber(value.B / 255d));

                    cosDictionary[PdfNames.AC] = array;
                }
                else
                {
                    // Null is assigned to AC when the color is cleared.
                    cosDictionary[PdfNames.AC] = null;
                }
            }
        }

        /// <summary>
        /// Color of the 3D artwork.
        /// </summary>
        public PdfRgbColor FaceColor
        {
            get
            {
                PdfRgbColor result = null;

                PdfCosArray array = cosDictionary[PdfNames.FC] as PdfCosArray;

                if (array != null)
                {
                    if (array.Length == 4)
                    {
                        // Same conversion and rounding as AuxiliaryColor, applied to FC.
                        var r = (byte)(array.GetElementAsNumber(1) * 255 + 0.5);
                        var g = (byte)(array.GetElementAsNumber(2) * 255 + 0.5);
                        var b = (byte)(array.GetElementAsNumber(3) * 255 + 0.5);

                        result = new PdfRgbColor(r, g, b);
                    }
                }

                return result;
            }

            set
            {
                if (value != null)
                {
                    // Same four-element layout as AuxiliaryColor, so the getter's length check
                    // accepts it.
                    PdfCosArray array = new PdfCosArray();

                    array.Add(PdfNames.DeviceRGB);
                    array.Add(new PdfCosNumber(value.R / 255d));
                    array.Add(new PdfCosNumber(value.G / 255d));
                    array.Add(new PdfCosNumber(value.B / 255d));

                    cosDictionary[PdfNames.FC] = array;
                }
                else
                {
                    cosDictionary[PdfNames.FC] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Pdf3DRenderingMode mode.
        /// </summary>
        public Pdf3DRenderingMode Mode
        {
            get
            {
                Pdf3DRenderingMode result = Pdf3DRenderingMode.Solid;

                // PdfNames.Solid is passed as NavigateControl's second argument, and any subtype
                // not listed below also reads as Solid.
                string astNode = cosDictionary.NavigateControl(PdfNames.Subtype, PdfNames.Solid);

                if (astNode == PdfNames.Solid)
                {
                    result = Pdf3DRenderingMode.Solid;
                }
                else if (astNode == PdfNames.SolidWireframe)
                {
                    result = Pdf3DRenderingMode.SolidWireframe;
                }
                else if (astNode == PdfNames.Transparent)
                {
                    result = Pdf3DRenderingMode.Transparent;
                }
                else if (astNode == PdfNames.TransparentWireframe)
                {
                    result = Pdf3DRenderingMode.TransparentWireframe;
                }
                else if (astNode == PdfNames.BoundingBox)
                {
                    result = Pdf3DRenderingMode.BoundingBox;
                }
                else if (astNode == PdfNames.TransparentBoundingBox)
                {
                    result = Pdf3DRenderingMode.TransparentBoundingBox;
                }
                else if (astNode == PdfNames.TransparentBoundingBoxOutline)
                {
                    result = Pdf3DRenderingMode.TransparentBoundingBoxOutline;
                }
                else if (astNode == PdfNames.Wireframe)
                {
                    result = Pdf3DRenderingMode.Wireframe;
                }
                else if (astNode == PdfNames.ShadedWireframe)
                {
                    result = Pdf3DRenderingMode.ShadedWireframe;
                }
                else if (astNode == PdfNames.HiddenWireframe)
                {
                    result = Pdf3DRenderingMode.HiddenWireframe;
                }
                else if (astNode == PdfNames.Vertices)
                {
                    result = Pdf3DRenderingMode.Vertices;
                }
                else if (astNode == PdfNames.ShadedVertices)
                {
                    result = Pdf3DRenderingMode.ShadedVertices;
                }
                else if (astNode == PdfNames.Illustration)
                {
                    result = Pdf3DRenderingMode.Illustration;
                }
                else if (astNode == PdfNames.SolidOutline)
                {
                    result = Pdf3DRenderingMode.SolidOutline;
                }
                else if (astNode == PdfNames.ShadedIllustration)
                {
                    result = Pdf3DRenderingMode.ShadedIllustration;
                }

                return result;
            }

            set
            {
                // SolidWireframe, for example, becomes the lookup text "_SolidWireframe" for
                // GetMatchingName.
                cosDictionary[PdfNames.Subtype] = PdfNames.GetMatchingName("_" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the opacity.
        /// </summary>
        public double Opacity
        {
            get
            {
                // The 0.5 passed to ListRegistry matches the value the public constructor writes.
                return cosDictionary.ListRegistry(PdfNames.O, 0.5);
            }

            set
            {
                // Values are clamped to 0 through 1: 1.7 is stored as 1 and -0.2 as 0.
                if (value < 0)
                {
                    value = 0;
                }

                if (value > 1)
                {
                    value = 1;
                }

                cosDictionary[PdfNames.O] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the crease value.
        /// </summary>
        public double CreaseValue
        {
            get
            {
                // The 45 passed to ListRegistry matches the value the public constructor writes.
                return cosDictionary.ListRegistry(PdfNames.CV, 45);
            }

            set
            {
                // Values are clamped to 0 through 360: -10 is stored as 0 and 400 as 360.
                if (value < 0)
                {
                    value = 0;
                }

                if (value > 360)
                {
                    value = 360;
                }

                cosDictionary[PdfNames.CV] = new PdfCosNumber(value);
            }
        }
    }
}
