/*
 * Models a PDF square annotation that draws its own appearance: the interior color, border color,
 * border width and rectangle setters write the annotation dictionary and then call
 * GenerateAppearance. GenerateAppearance reads those same properties back, builds a Form XObject
 * holding an optional opacity state and one rectangle path, Flate-compresses it and installs it as
 * the normal appearance under AP. The constructor for a new annotation draws immediately, while
 * the one for a loaded dictionary leaves any stored appearance untouched until one of those
 * properties changes.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Annotations
{
    public class PdfSquareAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// New annotations start as a 1 by 1 rectangle with a red border color (C = 1 0 0) and no
        /// interior color, then get their first appearance.
        /// </summary>
        public PdfSquareAnnotation()
        {
            CosAnnotation[PdfNames.Subtype] = PdfNames.Square;
            CosAnnotation[PdfNames.Rect] = new PdfCosArray(0d, 0d, 1d, 1d);
            CosAnnotation[PdfNames.C] = new PdfCosArray(1d, 0d, 0d);
            annotationType = PdfAnnotationType.Square;
            GenerateAppearance();
        }

        /// <summary>
        /// Loaded annotations keep their stored AP; GenerateAppearance is not called here.
        /// </summary>
        internal PdfSquareAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            annotationType = PdfAnnotationType.Square;
        }

        public PdfColor InteriorColor
        {
            get
            {
                PdfColor color = null;

                // The interior color lives under IC, separate from the border color under C.
                PdfCosArray iv = (CosAnnotation[PdfNames.IC] as PdfCosArray);
                if (iv != null)
                {
                    double[] v = iv.ToDoubleArray();

                    switch (v.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(v[0]);
                            break;

                        case 3:
                            color = new PdfRgbColor((byte)((255d * v[0]) + 0.5), (byte)((255d * v[1]) + 0.5), (byte)((255d * v[2]) + 0.5));
                            break;

                        case 4:
                            color = new PdfCmykColor(v[0], v[1], v[2], v[3]);
                            break;
                    }
                }

                return color;
            }

            set
            {
                // When InteriorColor != value is false, nothing is written and no appearance is
                // generated.
                if (InteriorColor != value)
                {
                    if (value != null)
                    {
                        if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                        {
                            throw new System.ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
                        }

                        double[] v = value.Components;
                        CosAnnotation[PdfNames.IC] = new PdfCosArray(v);
                    }
                    else
                    {
                        CosAnnotation[PdfNames.IC] = null;
                    }

                    GenerateAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets the border (/BS) of the annotation.
        /// </summary>
        public PdfAnnotationBorder Border
        {
            get { return AnnotationBorder; }
            // Forwards to the inherited AnnotationBorder; unlike BorderWidth and BorderColor, this
            // setter does not call GenerateAppearance.
            set { AnnotationBorder = value; }
        }

        public PdfColor BorderColor
        {
            get
            {
                PdfColor color = null;

                // Reads the C entry, which GenerateAppearance uses as the border color.
                PdfCosArray iv = (CosAnnotation[PdfNames.C] as PdfCosArray);
                if (iv != null)
                {
                    double[] v = iv.ToDoubleArray();

                    switch (v.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(v[0]);
                            break;

                        case 3:
                            color = new PdfRgbColor((byte)((255d * v[0]) + 0.5), (byte)((255d * v[1]) + 0.5), (byte)((255d * v[2]) + 0.5));
                            break;

                        case 4:
                            color = new PdfCmykColor(v[0], v[1], v[2], v[3]);
                            break;
                    }
                }

                return color;
            }

            set
            {
                if (value != null)
                {
                    if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                    {
                        throw new System.ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
                    }

                    double[] v = value.Components;
                    CosAnnotation[PdfNames.C] = new PdfCosArray(v);
                }
                else
                {
                    CosAnnotation[PdfNames.C] = null;
                }

                // Runs on every assignment, including null or an unchanged color.
                GenerateAppearance();
            }
        }

        public double BorderWidth
        {
            get
            {
                // 1 is used both when BS is missing and when BS has no W entry.
                double defaultWidth = 1d;

                PdfCosDictionary bs = (CosAnnotation[PdfNames.BS] as PdfCosDictionary);
                if (bs != null)
                {
                    double width = bs.GetKeyValueAsNumber("/W", defaultWidth);
                    return width;
                }

                return defaultWidth;
            }

            set
            {
                // Negative widths throw; zero is allowed and yields an appearance with no stroke.
                if (value < 0)
                {
                    throw new System.ArgumentOutOfRangeException("BorderWidth");
                }

                if (value != this.BorderWidth)
                {
                    PdfCosDictionary bs = (CosAnnotation[PdfNames.BS] as PdfCosDictionary);
                    if (bs == null)
                    {
                        bs = new PdfCosDictionary();
                        CosAnnotation[PdfNames.BS] = bs;
                        // A newly created BS gets style S, the PDF name for a solid border.
                        bs[PdfNames.S] = (PdfNames.S);
                    }

                    bs[PdfNames.W] = new PdfCosNumber(value);
                    GenerateAppearance();
                }
            }
        }

        internal override PdfStandardRectangle StandardRectangle
        {
            get
            {
                return base.StandardRectangle;
            }
            set
            {
                // Changing the rectangle redraws the appearance so its BBox follows the new size.
                base.StandardRectangle = value;
                GenerateAppearance();
            }
        }

        /// <exclude/>
        internal override void GenerateAppearance()
        {
            // Builds a Form XObject from the current properties; every call creates a fresh stream
            // and replaces AP.
            PdfCosStream ms = new PdfCosStream();
            ms[PdfNames.Type] = PdfNames.XObject;
            ms[PdfNames.Subtype] = PdfNames.Form;
            ms[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray pa = new PdfCosArray();
            pa.Add(PdfNames.PDF);

            PdfCosDictionary resDict = new PdfCosDictionary();
            resDict[PdfNames.ProcSet] = pa;

            string str = "";

            // Opacity from 0 up to, but not including, 1 adds an ExtGState named Opacity that sets
            // both stroke (CA) and fill (ca) alpha, applied by the leading gs operator; values of
            // 1 or more, or below 0, add nothing.
            if (Opacity < 1)
            {
                if (Opacity >= 0)
                {
                    PdfCosDictionaryContainer egd = new PdfCosDictionaryContainer();
                    egd[PdfNames.Type] = (PdfNames.ExtGState);
                    egd[PdfNames.CA] = new PdfCosNumber(Opacity);
                    egd[PdfNames.ca] = new PdfCosNumber(Opacity);

                    PdfCosDictionary extGStateResDict = new PdfCosDictionary();
                    extGStateResDict["/Opacity"] = egd;

                    resDict[PdfNames.ExtGState] = extGStateResDict;

                    str = "/Opacity gs\r\n";
                }
            }

            ms[PdfNames.Resources] = resDict;

            PdfStandardRectangle r = StandardRectangle;

            double w = r.Width, h = r.Height;
            int rotate = Rotation;
            // For quarter-turn rotations width and height swap: a 100 by 50 rectangle rotated 90
            // gets BBox 0 0 50 100, and GetQuarterTurnMatrix maps the form into place.
            if ((rotate == 90) || (rotate == -90) || (rotate == 270) || (rotate == -270))
            {
                w = r.Height;
                h = r.Width;
            }

            double[] bbox = { 0d, 0d, w, h };
            ms[PdfNames.BBox] = new PdfCosArray(bbox);

            double[] m = ContentOperatorWriter.GetQuarterTurnMatrix(bbox, rotate);
            ms[PdfNames.Matrix] = new PdfCosArray(m);

            ms.InternalStream = new PdfBlockStream();

            ContentStreamWriter.WriteText(ms.InternalStream, str);

            double borderWidth = this.BorderWidth;

            // Index into operations: a border color with width above 0 sets 2 (S), and an interior
            // color adds 1, so both give 3 (B), interior alone gives 1 (f), and neither gives 0,
            // leaving the path unpainted.
            string[] operations = { "", "f", "S", "B" };
            int operation = 0;
            int bufferLength;
            if (BorderColor != null)
            {
                if (borderWidth > 0)
                {
                    bufferLength = BorderColor.GetComponents(doubleBuffer, 0);
                    // The border color is written with the flag true, the interior color below
                    // with false.
                    ContentStreamWriter.WriteColor(ms.InternalStream, doubleBuffer, 0, bufferLength, true);
                    operation = 2;
                }
            }

            if (InteriorColor != null)
            {
                bufferLength = InteriorColor.GetComponents(doubleBuffer, 0);
                ContentStreamWriter.WriteColor(ms.InternalStream, doubleBuffer, 0, bufferLength, false);
                operation++;
            }

            // With width 0 no w operator is written, and the border is not stroked either, because
            // operation stayed below 2.
            if (borderWidth > 0)
            {
                ContentStreamWriter.WriteNumbers(ms.InternalStream, new double[] { borderWidth });
                ContentStreamWriter.WriteText(ms.InternalStream, "w\n");
            }

            // The rectangle is inset by half the border width so the centered stroke stays inside
            // the BBox: w 100, h 50 and width 2 give re 1 1 98 48, whose stroke spans 0 to 100 by
            // 0 to 50.
            ContentStreamWriter.WriteNumbers(ms.InternalStream, new double[] { borderWidth / 2, borderWidth / 2, w - borderWidth, h - borderWidth });
            ContentStreamWriter.WriteText(ms.InternalStream, "re\n");

            ContentStreamWriter.WriteText(ms.InternalStream, operations[operation] + "\n");

            // The content is compressed only after all operators are written, and Filter is set to
            // FlateDecode to match.
            ms.InternalStream = StreamFilters.FlateEncode(ms.InternalStream);
            ms[PdfNames.Filter] = (PdfNames.FlateDecode);

            PdfCosDictionary apDict = new PdfCosDictionary();
            apDict[PdfNames.N] = ms;
            CosAnnotation[PdfNames.AP] = apDict;
            // The appearance field wraps the same stream that is now stored under AP /N.
            appearance = new PdfAnnotationAppearance(ms);
        }
    }
}
