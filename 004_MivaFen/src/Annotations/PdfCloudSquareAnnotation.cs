/*
 * Builds and maintains a rectangle annotation whose border is drawn as a cloud, and keeps the
 * cloud settings in a border-effect (BE) dictionary. The public constructor seeds BE with
 * intensity 2 but does not build an appearance. The Intensity setter clamps its value, stores it
 * and calls InvalidateCache. InvalidateCache creates a form XObject sized to the display
 * rectangle, applies opacity and rotation, draws a cloud through four corners inset from the
 * edges, and stores the result as the normal appearance. XFDF export writes the intensity, and
 * import sets it through the property, which also redraws.
 */
using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Xamarin.Android;
using System.Xml;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents annotation with rectangle which have cloudy borders.
    /// </summary>
    public class PdfCloudSquareAnnotation : PdfSquareAnnotation
    {
        /// <summary>
        /// Creates a new cloud square annotation.
        /// </summary>
        public PdfCloudSquareAnnotation()
        {
            // Unlike the loading constructor, this one creates a BE dictionary with the cloud
            // style and intensity 2; no appearance is generated here.
            annotationType = PdfAnnotationType.CloudSquare;
            PdfCosDictionary beDic = new PdfCosDictionary();
            beDic[PdfNames.S] = PdfNames.C;
            beDic[PdfNames.I] = new PdfCosNumber(2);
            baseDictionary[PdfNames.BE] = beDic;
        }

        /// <summary>
        /// The wrapped dictionary is used as is, so Intensity reads -1 if it has no BE intensity.
        /// </summary>
        internal PdfCloudSquareAnnotation(PdfCosDictionary versionCache)
            : base(versionCache)
        {
            annotationType = PdfAnnotationType.CloudSquare;
        }

        /// <summary>
        /// Gets or sets intensity of cloud annotation and its borders, value will be limited to interval 1 to 2.
        /// </summary>
        public int Intensity
        {
            get
            {
                int result = -1;

                PdfCosDictionary beDic = baseDictionary[PdfNames.BE] as PdfCosDictionary;

                if (beDic != null)
                {
                    result = (int)beDic.GetInt(PdfNames.I, -1);
                }

                return result;
            }
            set
            {
                // Values are clamped to 1..2: -3 becomes 1 and 7 becomes 2.
                if (value < 1)
                {
                    value = 1;
                }
                if (value > 2)
                {
                    value = 2;
                }

                PdfCosDictionary beDic = baseDictionary[PdfNames.BE] as PdfCosDictionary;
                // A missing BE dictionary is created with the cloud style before the intensity is
                // stored.
                if (beDic == null)
                {
                    beDic = new PdfCosDictionary();
                    beDic[PdfNames.S] = PdfNames.C;
                    baseDictionary[PdfNames.BE] = beDic;
                }

                beDic[PdfNames.I] = new PdfCosNumber(value);
                InvalidateCache(true);
            }
        }

        internal override void InvalidateCache(bool versionCache)
        {
            // No appearance is built while isInitialization is set, and the previous AP entry
            // stays.
            if (isInitialization)
                return;

            PdfCosStream appearanceStream = new PdfCosStream();
            appearanceStream[PdfNames.Type] = PdfNames.XObject;
            appearanceStream[PdfNames.Subtype] = PdfNames.Form;
            appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);
            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procSet;

            string opacityOp = "";
            // Opacity from 0 up to but not including 1 adds an ExtGState named gs that sets stroke
            // and fill alpha; the operator that uses it is written once the stream exists.
            if (Opacity < 1 && Opacity >= 0)
            {
                PdfCosDictionaryContainer nexpCanvasDictionary = new PdfCosDictionaryContainer();
                nexpCanvasDictionary[PdfNames.Type] = PdfNames.ExtGState;
                nexpCanvasDictionary[PdfNames.CA] = new PdfCosNumber(Opacity);
                nexpCanvasDictionary[PdfNames.ca] = new PdfCosNumber(Opacity);

                PdfCosDictionary exGState = new PdfCosDictionary();
                exGState["gs"] = nexpCanvasDictionary;
                resources[PdfNames.ExtGState] = exGState;
                opacityOp = "/gs gs\n";
            }

            appearanceStream[PdfNames.Resources] = resources;

            PdfStandardRectangle drawingRect = DisplayRectangle;
            double width = drawingRect.Width;
            double height = drawingRect.Height;

            int rotateAngle = Rotation;
            // Quarter-turn rotations swap width and height so the bounding box describes the
            // unrotated content; the matrix is derived from this box and the angle.
            if (rotateAngle == 90 || rotateAngle == -90 || rotateAngle == 270 || rotateAngle == -270)
            {
                width = drawingRect.Height;
                height = drawingRect.Width;
            }

            double[] bBox = new double[]
            {
                    0,
                    0,
                    width,
                    height,
            };

            appearanceStream[PdfNames.BBox] = new PdfCosArray(bBox);

            double[] matrix = AppearanceHelper.GetRotationMatrix(bBox, rotateAngle);

            appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrix);

            appearanceStream.InternalStream = new PdfBlockStream();
            ContentStreamWriter.WriteText(appearanceStream.InternalStream, opacityOp);

            PdfFormXObject formXObject = new PdfFormXObject(appearanceStream);

            double borderWidth = 0d;
            PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
            double[] dashPattern = null;

            if (border != null)
            {
                borderWidth = border.Width;
                borderStyle = border.Style;
                dashPattern = border.DashPattern;
            }

            PdfPen pen = null;
            PdfColor actualBorderColor = GetActualBorderColor();

            // A pen is made only for a border color with a positive width; a dashed style without
            // its own pattern uses 3, 3.
            if (actualBorderColor != null && borderWidth > 0)
            {
                pen = new PdfPen(actualBorderColor, borderWidth);

                if (borderStyle == PdfAnnotationBorderStyle.Dashed)
                {
                    if (dashPattern == null)
                    {
                        dashPattern = new double[] { 3, 3 };
                    }

                    pen.DashPattern = dashPattern;
                }
            }

            PdfBrush brush = null;
            if (InteriorColor != null)
            {
                brush = new PdfBrush(InteriorColor);
            }

            int intensity = this.Intensity;
            // Radius 10 for intensity 2 or unset, 5 for intensity 1, capped at a fifth of the
            // smaller side.
            double radii = (intensity == -1 || intensity == 2) ? 10 : 5;
            radii = Math.Min(Math.Min(width / 5, height / 5), radii);
            // Corners are inset from the bounding box by the radius plus half the border width:
            // width 100, height 60, border 2, intensity 2 gives radius min(20, 12, 10) = 10, inset
            // 11, corners (11, 11), (89, 11), (89, 49), (11, 49).
            PdfPoint[] points = new PdfPoint[]
            {
                    new PdfPoint(radii + borderWidth/ 2, radii + borderWidth/ 2),
                    new PdfPoint(width - radii - borderWidth/ 2, radii + borderWidth/ 2),
                    new PdfPoint(width - radii - borderWidth/ 2, height - radii - borderWidth/ 2),
                    new PdfPoint(radii + borderWidth/ 2, height - radii - borderWidth/ 2),
            };
            formXObject.Graphics.DrawCloud(pen, brush, points, radii, 25, true);

            // The stream is replaced by the result of Filter.RemoveStream and marked FlateDecode,
            // then set as the normal (N) appearance, replacing any AP dictionary, and cached in
            // appearance.
            appearanceStream.InternalStream = Filter.RemoveStream(appearanceStream.InternalStream);
            appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
            appearanceDictionary[PdfNames.N] = appearanceStream;
            baseDictionary[PdfNames.AP] = appearanceDictionary;

            appearance = new PdfAnnotationAppearance(appearanceStream);
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            // Intensity may be written as -1 when no BE intensity exists; measure is always yes.
            xtw.WriteAttributeString("intensity", Intensity.ToString());
            xtw.WriteAttributeString("measure", "yes");
        }

        internal override void LoadXFDFAttributes(Core.Xml.XmlNode node, Core.Xml.XmlNameCache context)
        {
            base.LoadXFDFAttributes(node, context);

            string intensity;
            if (node.Attributes.TryGetValue(context.GetName("intensity"), out intensity))
            {
                int val;
                // A failed parse leaves val 0, which the setter turns into 1 before it redraws the
                // appearance.
                int.TryParse(intensity, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out val);
                Intensity = val;
            }
        }
    }
}
