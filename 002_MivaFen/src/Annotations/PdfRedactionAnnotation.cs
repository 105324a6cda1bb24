/*
 * Models a redaction markup annotation whose properties read and write the /IC, /C, /BS and /RO
 * entries of the annotation dictionary, and whose setters call GenerateAppearance after changing
 * an entry. GenerateAppearance rebuilds the whole /AP dictionary. Its normal (/N) form outlines
 * the annotation rectangle using the border color and width. CreateOverlayAppearanceStream
 * supplies one form shared by /R and /D, which draws either the /RO overlay form scaled to the
 * rectangle or a rectangle filled with the interior color. Both forms size their bounding box from
 * StandardRectangle, swap width and height for quarter-turn rotations, and are Flate-compressed
 * before being stored.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;
using System;

namespace MivaFen.Annotations
{
    public class PdfRedactionAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Form wrapped around the /RO stream. The OverlayAppearance setter keeps it in step with
        /// /RO, and CreateOverlayAppearanceStream reads it to choose between drawing this form and
        /// filling a plain rectangle.
        /// </summary>
        PdfFormXObject overlayAppearance;

        /// <summary>
        /// Starts a new redaction at a 1-by-1 rectangle with zeroed three-component border and
        /// interior colors, then generates the appearance so /AP exists from the start.
        /// </summary>
        public PdfRedactionAnnotation()
        {
            CosAnnotation[PdfNames.Subtype] = PdfNames.Redact;
            CosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            CosAnnotation[PdfNames.C] = new PdfCosArray(new double[3]);
            CosAnnotation[PdfNames.IC] = new PdfCosArray(new double[3]);

            annotationType = PdfAnnotationType.Redaction;

            GenerateAppearance();
        }

        /// <summary>
        /// Wraps a loaded annotation dictionary. Unlike the public constructor, it leaves the
        /// existing /AP untouched, and it picks up /RO only when that entry is a stream object.
        /// </summary>
        internal PdfRedactionAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary)
        {
            annotationType = PdfAnnotationType.Redaction;

            var roStream = annotationDictionary[PdfNames.RO] as PdfCosStream;
            if (roStream != null)
            {
                overlayAppearance = new PdfFormXObject(roStream);
            }
        }

        /// <summary>
        /// Reads /IC as an RGB color. One component is repeated as a gray level, and three or four
        /// components use the first three as red, green and blue. Any other length, or a missing
        /// entry, gives null. Each component is scaled by 255 and rounded, so 0.5 gives (byte)128.0
        /// = 128.
        /// </summary>
        public PdfRgbColor OverlayInteriorColor
        {
            get
            {
                PdfRgbColor result = null;
                var vector = CosAnnotation[PdfNames.IC] as PdfCosArray;
                if (vector != null)
                {
                    var values = vector.ToDoubleArray();
                    switch (values.Length)
                    {
                        case 1:
                            {
                                result = new PdfRgbColor((byte)(255 * values[0] + 0.5), (byte)(255 * values[0] + 0.5), (byte)(255 * values[0] + 0.5));
                            }
                            break;
                        case 3:
                        case 4:
                            {
                                result = new PdfRgbColor((byte)(255 * values[0] + 0.5), (byte)(255 * values[1] + 0.5), (byte)(255 * values[2] + 0.5));
                            }
                            break;
                    }
                }
                return result;
            }
            set
            {
                // When the new value compares equal to the current one, nothing is written or
                // regenerated. A null value removes /IC, which makes the overlay rectangle
                // unpainted.
                if (OverlayInteriorColor != value)
                {
                    if (value != null)
                    {
                        var vector = value.Components;
                        CosAnnotation[PdfNames.IC] = new PdfCosArray(vector);
                    }
                    else
                        CosAnnotation[PdfNames.IC] = null;

                    GenerateAppearance();
                }
            }
        }

        /// <summary>
        /// Maps /C by its length: 1 gives gray from the raw value, 3 gives RGB bytes rounded as in
        /// OverlayInteriorColor, and 4 gives CMYK from the raw values. Other lengths, or no entry,
        /// give null.
        /// </summary>
        public PdfColor BorderColor
        {
            get
            {
                PdfColor result = null;
                var vector = CosAnnotation[PdfNames.C] as PdfCosArray;
                if (vector != null)
                {
                    var values = vector.ToDoubleArray();
                    switch (values.Length)
                    {
                        case 1:
                            {
                                result = new PdfGrayColor(values[0]);
                            }
                            break;
                        case 3:
                            {
                                result = new PdfRgbColor((byte)(255 * values[0] + 0.5), (byte)(255 * values[1] + 0.5), (byte)(255 * values[2] + 0.5));
                            }
                            break;
                        case 4:
                            {
                                result = new PdfCmykColor(values[0], values[1], values[2], values[3]);
                            }
                            break;
                    }
                }
                return result;
            }
            set
            {
                if (value != null)
                {
                    // Only gray, RGB and CMYK are accepted, which are the three component counts
                    // the getter can read back. This setter regenerates the appearance even when
                    // the color is unchanged.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                        throw new ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");

                    var vector = value.Components;
                    CosAnnotation[PdfNames.C] = new PdfCosArray(vector);
                }
                else
                    CosAnnotation[PdfNames.C] = null;

                GenerateAppearance();
            }
        }

        /// <summary>
        /// Taken from /W inside the /BS dictionary, defaulting to 1 when /BS or /W is missing.
        /// </summary>
        public double BorderWidth
        {
            get
            {
                double result = 1;
                var vector = CosAnnotation[PdfNames.BS] as PdfCosDictionary;
                if (vector != null)
                    result = vector.GetKeyValueAsNumber("/W", 1);

                return result;
            }
            set
            {
                // Negative widths are rejected. Zero is allowed and makes GenerateAppearance omit
                // both the line-width operator and the stroke.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("BorderWidth");

                if (value != BorderWidth)
                {
                    var vector = CosAnnotation[PdfNames.BS] as PdfCosDictionary;
                    // A /BS dictionary is created on first use and stored in the annotation before
                    // /W is written into it.
                    if (vector == null)
                    {
                        vector = new PdfCosDictionary();
                        CosAnnotation[PdfNames.BS] = vector;
                        vector[PdfNames.S] = PdfNames.S;
                    }

                    vector[PdfNames.W] = new PdfCosNumber(value);

                    GenerateAppearance();
                }
            }
        }

        /// <summary>
        /// Null removes /RO, so the /R and /D form falls back to the interior-color rectangle.
        /// </summary>
        public PdfFormXObject OverlayAppearance
        {
            get { return overlayAppearance; }
            set
            {
                overlayAppearance = value;
                if (overlayAppearance != null)
                {
                    // The /RO entry is updated here, and the /R and /D appearance streams that
                    // draw the overlay are rebuilt below.
                    CosAnnotation[PdfNames.RO] = overlayAppearance.ContentStreamContainer;
                }
                else
                    CosAnnotation[PdfNames.RO] = null;

                GenerateAppearance();
            }
        }

        /// <summary>
        /// Overridden so that moving or resizing the annotation rebuilds both appearance forms at
        /// the new size.
        /// </summary>
        internal override PdfStandardRectangle StandardRectangle
        {
            get => base.StandardRectangle;
            set
            {
                base.StandardRectangle = value;
                GenerateAppearance();
            }
        }

        /// <summary>
        /// Builds the normal form and installs it, together with the overlay form, as a new /AP
        /// dictionary that replaces any appearance already present.
        /// </summary>
        internal override void GenerateAppearance()
        {
            var stream = new PdfCosStream();
            stream[PdfNames.Type] = PdfNames.XObject;
            stream[PdfNames.Subtype] = PdfNames.Form;
            stream[PdfNames.FormType] = new PdfCosNumber(1);

            var vector = new PdfCosArray();
            vector.Add(PdfNames.PDF);

            var resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = vector;

            var pageOperations = "";
            // An ExtGState named /Opacity, setting both stroking and non-stroking alpha, is added
            // only when Opacity is in [0, 1). At 1 the content starts with no gs operator.
            if (Opacity < 1 && Opacity >= 0)
            {
                var gsDictionary = new PdfCosDictionaryContainer();
                gsDictionary[PdfNames.Type] = PdfNames.ExtGState;
                gsDictionary[PdfNames.CA] = new PdfCosNumber(Opacity);
                gsDictionary[PdfNames.ca] = new PdfCosNumber(Opacity);

                var gsCollectionDictionary = new PdfCosDictionary();
                gsCollectionDictionary["/Opacity"] = gsDictionary;

                resources[PdfNames.ExtGState] = gsCollectionDictionary;

                pageOperations = "/Opacity gs\r\n";
            }

            stream[PdfNames.Resources] = resources;

            var visualRectangle = StandardRectangle;
            double visualRectangleWidth = visualRectangle.Width;
            double visualRectangleHeigth = visualRectangle.Height;
            var rotation = Rotation;
            // For rotations of 90 or 270 degrees in either direction the box is laid out in the
            // rotated frame, so a 100x40 rectangle rotated 90 gets BBox [0 0 40 100]. The matrix
            // is then derived from that box and the rotation.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                visualRectangleWidth = visualRectangle.Height;
                visualRectangleHeigth = visualRectangle.Width;
            }
            var bbox = new double[4] { 0, 0, visualRectangleWidth, visualRectangleHeigth };
            stream[PdfNames.BBox] = new PdfCosArray(bbox);

            var matrix = ContentOperatorWriter.GetQuarterTurnMatrix(bbox, rotation);
            stream[PdfNames.Matrix] = new PdfCosArray(matrix);

            //add graphics state operations
            stream.InternalStream = new PdfBlockStream();
            ContentStreamWriter.WriteText(stream.InternalStream, pageOperations);

            var borderWidth = BorderWidth;

            // Painting operator chosen by index: 0 leaves the path unpainted and 2 strokes it.
            // This method only ever sets 0 or 2, so the normal form outlines the rectangle and
            // never fills it.
            var operators = new string[4] { "", "f", "S", "B" };
            var operatorIndex = 0;
            // The stroking color is written, and stroking selected, only when a border color
            // exists and the width is positive.
            if (BorderColor != null && borderWidth > 0)
            {
                var bufferIndex = BorderColor.GetComponents(doubleBuffer, 0);
                ContentStreamWriter.WriteColor(stream.InternalStream, doubleBuffer, 0, bufferIndex, true);
                operatorIndex = 2;
            }

            if (borderWidth > 0)
            {
                ContentStreamWriter.WriteNumbers(stream.InternalStream, new double[] { borderWidth });
                ContentStreamWriter.WriteText(stream.InternalStream, "w\n");
            }

            //draw background rectangle
            ContentStreamWriter.WriteNumbers(stream.InternalStream, new double[] { (borderWidth / 2), (borderWidth / 2), visualRectangleWidth - borderWidth, visualRectangleHeigth - borderWidth });
            // The rectangle is inset by half the border width so the stroke stays inside the box.
            // For example, width 2 on a 100x40 box writes 1 1 98 38 re.
            ContentStreamWriter.WriteText(stream.InternalStream, "re\n");

            ContentStreamWriter.WriteText(stream.InternalStream, operators[operatorIndex] + "\n");

            //compress the stream
            stream.InternalStream = StreamFilters.FlateEncode(stream.InternalStream);
            // /Filter is set right after encoding so that readers decode the compressed bytes.
            stream[PdfNames.Filter] = PdfNames.FlateDecode;

            //initialize appearance dictionary
            var outeropenAppearance = new PdfCosDictionary();
            outeropenAppearance[PdfNames.N] = stream;

            // One overlay stream object serves both the rollover (/R) and down (/D) states.
            var pdfAopenfile = CreateOverlayAppearanceStream();
            outeropenAppearance[PdfNames.R] = pdfAopenfile;
            outeropenAppearance[PdfNames.D] = pdfAopenfile;

            CosAnnotation[PdfNames.AP] = outeropenAppearance;

            // The appearance field tracks only the normal form.
            appearance = new PdfAnnotationAppearance(stream);
        }

        /// <summary>
        /// Builds the /R and /D form with the same rotation-aware box and matrix as the normal
        /// form, but without the opacity graphics state.
        /// </summary>
        internal PdfCosStream CreateOverlayAppearanceStream()
        {
            var stream = new PdfCosStream();
            stream[PdfNames.Type] = PdfNames.XObject;
            stream[PdfNames.Subtype] = PdfNames.Form;
            stream[PdfNames.FormType] = new PdfCosNumber(1);

            var vector = new PdfCosArray();
            vector.Add(PdfNames.PDF);

            var resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = vector;

            stream[PdfNames.Resources] = resources;

            var visualRectangle = StandardRectangle;
            double visualRectangleWidth = visualRectangle.Width;
            double visualRectangleHeigth = visualRectangle.Height;
            var rotation = Rotation;
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                visualRectangleWidth = visualRectangle.Height;
                visualRectangleHeigth = visualRectangle.Width;
            }
            var bbox = new double[4] { 0, 0, visualRectangleWidth, visualRectangleHeigth };
            stream[PdfNames.BBox] = new PdfCosArray(bbox);

            var matrix = ContentOperatorWriter.GetQuarterTurnMatrix(bbox, rotation);
            stream[PdfNames.Matrix] = new PdfCosArray(matrix);

            stream.InternalStream = new PdfBlockStream();

            if (overlayAppearance != null)
            {
                var xObjects = new PdfCosDictionary();
                resources[PdfNames.XObject] = xObjects;

                // The overlay form is registered under the resource name that the Do operator
                // below refers to.
                xObjects["/OverlayAppearance"] = overlayAppearance.ContentStreamContainer;

                //scale to fit size
                ContentStreamWriter.WriteNumbers(stream.InternalStream, new double[] { visualRectangleWidth / overlayAppearance.Width, 0, 0, visualRectangleHeigth / overlayAppearance.Height, 0, 0 });
                // The cm operator scales the form's own size onto the box. For example, a 50x20
                // overlay in a 100x40 box gives 2 0 0 2 0 0 cm before Do.
                ContentStreamWriter.WriteText(stream.InternalStream, " cm\n/OverlayAppearance Do");
            }
            else
            {
                // No border is drawn in this form, so the rectangle covers the whole box starting
                // at 0 0.
                double borderWidth = 0;

                var operators = new string[4] { "", "f", "S", "B" };
                var operatorIndex = 0;
                // The interior color is written as non-stroking and selects f. Without an interior
                // color, the path is left unpainted.
                if (OverlayInteriorColor != null)
                {
                    var bufferIndex = OverlayInteriorColor.GetComponents(doubleBuffer, 0);
                    ContentStreamWriter.WriteColor(stream.InternalStream, doubleBuffer, 0, bufferIndex, false);
                    operatorIndex++;
                }

                //draw background rectangle
                ContentStreamWriter.WriteNumbers(stream.InternalStream, new double[] { (borderWidth / 2), (borderWidth / 2), visualRectangleWidth - borderWidth, visualRectangleHeigth - borderWidth });
                ContentStreamWriter.WriteText(stream.InternalStream, "re\n");

                ContentStreamWriter.WriteText(stream.InternalStream, operators[operatorIndex] + "\n");
            }

            //compress the stream
            stream.InternalStream = StreamFilters.FlateEncode(stream.InternalStream);
            stream[PdfNames.Filter] = PdfNames.FlateDecode;

            return stream;
        }
    }
}
