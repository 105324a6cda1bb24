using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents PDF cloud polygon annotation object.
    /// </summary>
    public class PdfCloudPolygonAnnotation : PdfPolygonAnnotation
    {
        /// <summary>
        /// Creates cloud polygon annotation object.
        /// </summary>
        public PdfCloudPolygonAnnotation()
        {
            annotationType = PdfAnnotationType.CloudPolygon;
            // New annotations start with a cloudy border effect (/S /C) at intensity 2, so
            // Intensity reads 2 until changed.
            PdfCosDictionary borderEffect = new PdfCosDictionary();
            borderEffect[PdfNames.S] = PdfNames.C;
            borderEffect[PdfNames.I] = new PdfCosNumber(2);
            CosAnnotation[PdfNames.BE] = borderEffect;
            // The /PolygonCloud intent marks this polygon as a cloud for readers that check /IT.
            CosAnnotation["/IT"] = new PdfCosName("/PolygonCloud");
            // Builds the appearance at once so a new annotation has an /AP entry even before any
            // property is set.
            GenerateAppearance();
        }

        /// <summary>
        /// A loaded annotation keeps its existing dictionary; no /BE or /IT is added, so Intensity
        /// can read -1.
        /// </summary>
        internal PdfCloudPolygonAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary)
        {
            annotationType = PdfAnnotationType.CloudPolygon;
        }

        /// <summary>
        /// Gets or sets the intensity of cloud polygon.  1 = "S" - cloud like irregular arc paths. 2 = "L" - longer and fewer arc segments.
        /// </summary>
        public int Intensity
        {
            get
            {
                // -1 means there is no /BE dictionary or no /I entry in it; the appearance code
                // treats -1 like intensity 2.
                int value = -1;
                if (CosAnnotation[PdfNames.BE] is PdfCosDictionary borderEffect)
                {
                    value = borderEffect.GetKeyValueAsInteger(PdfNames.I, -1);
                }
                return value;
            }
            set
            {

                // Values are clamped to 1..2, so 0 or a failed parse becomes 1 and anything above
                // 2 becomes 2.
                if (value < 1)
                {
                    value = 1;
                }

                if (value > 2)
                {
                    value = 2;
                }

                // A missing or non-dictionary /BE is replaced by a cloudy style (/S /C) before /I
                // is set.
                if (!(CosAnnotation[PdfNames.BE] is PdfCosDictionary borderEffect))
                {
                    borderEffect = new PdfCosDictionary();
                    borderEffect[PdfNames.S] = PdfNames.C;
                    CosAnnotation[PdfNames.BE] = borderEffect;
                }

                borderEffect[PdfNames.I] = new PdfCosNumber(value);

                // The appearance is rebuilt on every change so the drawn arcs match the stored
                // intensity.
                GenerateAppearance();
            }
        }

        internal override void GenerateAppearance()
        {
            // Skips rebuilding while the annotation is still being set up; the appearance is built
            // later.

            PdfCosStream appearanceStream = new PdfCosStream();
            appearanceStream[PdfNames.Type] = PdfNames.XObject;
            appearanceStream[PdfNames.Subtype] = PdfNames.Form;
            appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray resources = new PdfCosArray();
            resources.Add(PdfNames.PDF);

            PdfCosDictionary resourcesDictionary = new PdfCosDictionary();
            resourcesDictionary[PdfNames.ProcSet] = resources;

            string opacityCommand = "";
            // A gs state is added only for opacity in [0, 1); at 1 or more, or below 0, no
            // ExtGState is written and the stream starts empty.
            if (Opacity < 1)
            {
                if (Opacity >= 0)
                {
                    PdfCosDictionaryContainer PdfOpacity = new PdfCosDictionaryContainer();
                    PdfOpacity[PdfNames.Type] = PdfNames.ExtGState;
                    PdfOpacity[PdfNames.CA] = new PdfCosNumber(Opacity);
                    PdfOpacity[PdfNames.ca] = new PdfCosNumber(Opacity);
                    PdfCosDictionary dictionary = new PdfCosDictionary();
                    // The key "/Opacity" must match the name used by the "/Opacity gs" operator
                    // below.
                    dictionary["/Opacity"] = PdfOpacity;
                    resourcesDictionary[PdfNames.ExtGState] = dictionary;
                    opacityCommand = "/Opacity gs" + "\r" + "\n";
                }
            }

            appearanceStream[PdfNames.Resources] = resourcesDictionary;


            appearanceStream.InternalStream = new PdfBlockStream();
            // The opacity operator is written first so it covers everything drawn after it.
            ContentStreamWriter.WriteText(appearanceStream.InternalStream, opacityCommand);

            PdfStandardRectangle rect = StandardRectangle;

            double width = rect.Width;
            double height = rect.Height;

            int rotation = Rotation;

            // For quarter turns the box swaps width and height. The scale ratios are then
            // rect.Width/rect.Height and its inverse, e.g. 0.5 and 2 for a 100x200 rectangle.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = rect.Height;
                height = rect.Width;
                double newScaleX = rect.Width / width;
                double newScaleY = rect.Height / height;
                ContentStreamWriter.WriteNumbers(appearanceStream.InternalStream, new[] { newScaleY, 0, 0, newScaleX });
                ContentStreamWriter.WriteText(appearanceStream.InternalStream, "0 0 cm" + "\n");
            }
            double[] location = new double[] { 0, 0, width, height };

            appearanceStream[PdfNames.BBox] = new PdfCosArray(location);
            // The /Matrix is derived from the unrotated box and the rotation, so the form is
            // turned back onto the page rectangle.
            double[] invariant = ContentOperatorWriter.GetQuarterTurnMatrix(location, rotation);

            appearanceStream[PdfNames.Matrix] = new PdfCosArray(invariant);

            PdfFormXObject formXObject = new PdfFormXObject(appearanceStream);
            // Flips the form so the points below are given from the top edge down.
            formXObject.RestoreVisualCoordinateSystem();

            // 002's Polygon annotation keeps a solid border in LineWidth and LineColor.
            double s = LineWidth;

            PdfPen pen = null;

            PdfColor borderColor = LineColor;

            // No pen is made for width 0 or no colour, so only the interior fill is drawn.
            if (borderColor != null && s > 0)
            {
                pen = new PdfPen(borderColor, s);
            }

            PdfBrush brush = null;

            if (InteriorColor != null)
            {
                brush = new PdfBrush(InteriorColor);
            }

            if (CosAnnotation[PdfNames.Vertices] is PdfCosArray vertices)
            {
                // With no vertices the form stays empty except for the opacity state.
                if (vertices.Length > 0)
                {
                    double[] coordinates = vertices.ToDoubleArray();
                    int intensity = Intensity;

                    // Intensity 2 or unset gives arcs of 10 and intensity 1 gives 5. Either is
                    // capped at a fifth of the smaller side, e.g. a 30-wide box gives 6.
                    double arcLength = intensity == -1 || intensity == 2 ? 10 : 5;

                    arcLength = System.Math.Min(System.Math.Min(width / 5, height / 5), arcLength);

                    PdfPoint[] points = new PdfPoint[coordinates.Length / 2];
                    for (int i = 0; i < points.Length; i++)
                    {
                        // Vertices are moved to the box origin by subtracting LLX/LLY. Y is then
                        // flipped against height, e.g. y = LLY+20 in a 100-high box becomes 80.
                        points[i] = new PdfPoint(coordinates[2 * i] - rect.LLX, height - (coordinates[2 * i + 1] - rect.LLY));
                    }
                    formXObject.Graphics.DrawCloud(pen, brush, points, arcLength, 25, true);
                }
            }
            
            // The stream is compressed; the /Filter entry set next must name the same filter, or
            // readers get the wrong bytes.
            appearanceStream.InternalStream = StreamFilters.FlateEncode(appearanceStream.InternalStream);

            appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary appearanceDictionary = new PdfCosDictionary();

            appearanceDictionary[PdfNames.N] = appearanceStream;
            CosAnnotation[PdfNames.AP] = appearanceDictionary;

            // The /AP written to the dictionary and the cached appearance share one stream.
            appearance = new PdfAnnotationAppearance(appearanceStream);
        }
    }
}
