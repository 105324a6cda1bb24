using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents PDF cloud square annotation object.
    /// </summary>
    public class PdfCloudSquareAnnotation : PdfSquareAnnotation
    {
        /// <summary>
        /// Creates cloud square annotation object.
        /// </summary>
        public PdfCloudSquareAnnotation()
        {
            annotationType = PdfAnnotationType.CloudSquare;

            // Unlike the polygon, no /IT is set.
            PdfCosDictionary borderEffect = new PdfCosDictionary();
            borderEffect[PdfNames.S] = PdfNames.C;
            borderEffect[PdfNames.I] = new PdfCosNumber(2);

            CosAnnotation[PdfNames.BE] = borderEffect;
        }

        /// <summary>
        /// The loaded dictionary is used as is, so Intensity is -1 when no /BE /I is present.
        /// </summary>
        internal PdfCloudSquareAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary)
        {
            annotationType = PdfAnnotationType.CloudSquare;
        }

        /// <summary>
        /// Gets or sets the intensity of cloud boarders. 1 = "S" - cloud like irregular arc paths. 2 = "L" - longer and fewer arc segments.
        /// </summary>
        public int Intensity
        {
            get
            {
                int value = -1;
                if (CosAnnotation[PdfNames.BE] is PdfCosDictionary borderEffect)
                {
                    value = borderEffect.GetKeyValueAsInteger(PdfNames.I, -1);
                }
                return value;
            }
            set
            {

                // Values are clamped to 1..2; 0 from a failed parse becomes 1.
                if (value < 1)
                {
                    value = 1;
                }

                if (value > 2)
                {
                    value = 2;
                }

                // A missing /BE is created with the cloudy style so /I has a place to go.
                if (!(CosAnnotation[PdfNames.BE] is PdfCosDictionary borderEffect))
                {
                    borderEffect = new PdfCosDictionary();
                    borderEffect[PdfNames.S] = PdfNames.C;
                    CosAnnotation[PdfNames.BE] = borderEffect;
                }

                borderEffect[PdfNames.I] = new PdfCosNumber(value);

                // Rebuilds the appearance so its arc size follows the new intensity.
                GenerateAppearance();
            }
        }

        internal override void GenerateAppearance()
        {

            PdfCosStream appearanceStream = new PdfCosStream();
            appearanceStream[PdfNames.Type] = PdfNames.XObject;
            appearanceStream[PdfNames.Subtype] = PdfNames.Form;
            appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray resources = new PdfCosArray();
            resources.Add(PdfNames.PDF);

            PdfCosDictionary resourcesDictionary = new PdfCosDictionary();
            resourcesDictionary[PdfNames.ProcSet] = resources;

            string opacityCommand = "";
            // A gs state is added only for opacity in [0, 1). Its "/Opacity" name must match the
            // operator written at the start of the stream.
            if (Opacity < 1 && Opacity >= 0)
            {
                PdfCosDictionaryContainer PdfOpacity = new PdfCosDictionaryContainer();
                PdfOpacity[PdfNames.Type] = PdfNames.ExtGState;
                PdfOpacity[PdfNames.CA] = new PdfCosNumber(Opacity);
                PdfOpacity[PdfNames.ca] = new PdfCosNumber(Opacity);
                PdfCosDictionary dictionary = new PdfCosDictionary();
                dictionary["/Opacity"] = PdfOpacity;
                resourcesDictionary[PdfNames.ExtGState] = dictionary;
                opacityCommand = "/Opacity gs" + "\r" + "\n";
            }

            appearanceStream[PdfNames.Resources] = resourcesDictionary;

            PdfStandardRectangle rect = StandardRectangle;

            double width = rect.Width;
            double height = rect.Height;

            int rotation = Rotation;

            // For quarter turns only the box is swapped, with no extra scale, unlike the polygon;
            // the /Matrix does the turning.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = rect.Height;
                height = rect.Width;
            }
            double[] location = new double[] { 0, 0, width, height };

            appearanceStream[PdfNames.BBox] = new PdfCosArray(location);
            double[] invariant = ContentOperatorWriter.GetQuarterTurnMatrix(location, rotation);

            appearanceStream[PdfNames.Matrix] = new PdfCosArray(invariant);

            appearanceStream.InternalStream = new PdfBlockStream();
            ContentStreamWriter.WriteText(appearanceStream.InternalStream, opacityCommand);

            PdfFormXObject formXObject = new PdfFormXObject(appearanceStream);

            // 002's Square annotation keeps a solid border in BorderWidth and BorderColor.
            double s = BorderWidth;

            PdfPen pen = null;

            PdfColor borderColor = BorderColor;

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

            int intensity = Intensity;

            // Intensity 2 or unset gives arcs of 10 and 1 gives 5, capped at a fifth of the
            // smaller side.
            double arcLength = intensity == -1 || intensity == 2 ? 10 : 5;

            arcLength = System.Math.Min(System.Math.Min(width / 5, height / 5), arcLength);

            // Corners are inset by arcLength plus half the pen width so the arcs and the stroke
            // stay inside the BBox. E.g. a 100x50 box with s = 2 and arc 10 gives corners at 11
            // and 89 across, 11 and 39 up.
            PdfPoint[] points = new PdfPoint[]
            {
                    new PdfPoint(arcLength + s/2, arcLength + s/2),
                    new PdfPoint(width - arcLength - s/2, arcLength + s/2),
                    new PdfPoint(width - arcLength - s/2, height - arcLength - s/2),
                    new PdfPoint(arcLength + s/2, height - arcLength - s/2)
            };
            formXObject.Graphics.DrawCloud(pen, brush, points, arcLength, 25, true);

            // Compressed after drawing; the /Filter entry must agree with it.
            appearanceStream.InternalStream = StreamFilters.FlateEncode(appearanceStream.InternalStream);

            appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary appearanceDictionary = new PdfCosDictionary();

            appearanceDictionary[PdfNames.N] = appearanceStream;
            CosAnnotation[PdfNames.AP] = appearanceDictionary;

            appearance = new PdfAnnotationAppearance(appearanceStream);
        }
    }
}
