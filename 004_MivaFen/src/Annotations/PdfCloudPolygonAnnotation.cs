/*
 * Builds and maintains a polygon annotation whose outline is drawn as a cloud, and keeps its cloud
 * settings in a border-effect (BE) dictionary from which the appearance stream is rebuilt. The
 * public constructor seeds that dictionary with intensity 2, while the internal one keeps whatever
 * the wrapped dictionary holds. Setting Intensity clamps the value, writes it into BE and calls
 * InvalidateCache. InvalidateCache rebuilds the form XObject from the display rectangle, rotation,
 * opacity, border, interior color and stored vertices, then stores it as the normal appearance.
 * XFDF export and import pass the intensity through the same property, so loading an intensity
 * also redraws the annotation.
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
    /// Represents annotation with polygon which have cloudy borders.
    /// </summary>
    public class PdfCloudPolygonAnnotation : PdfPolygonAnnotation
    {
        /// <summary>
        /// Creates a new cloud polygon annotation.
        /// </summary>
        public PdfCloudPolygonAnnotation()
        {
            // Sets the BE style to the cloud name with intensity 2, adds an IT name and uses
            // padding 15; the cache is rebuilt at the end so a new annotation already carries an
            // appearance stream.
            annotationType = PdfAnnotationType.CloudPolygon;
            PdfCosDictionary beDic = new PdfCosDictionary();
            beDic[PdfNames.S] = PdfNames.C;
            beDic[PdfNames.I] = new PdfCosNumber(2);
            baseDictionary[PdfNames.BE] = beDic;
            baseDictionary[PdfNames.IT] = new PdfCosName("PolygonCloud");
            padding = 15;
            InvalidateCache(true);
        }

        /// <summary>
        /// Wraps an existing dictionary without adding a BE entry, so Intensity reads -1 until one
        /// exists, which InvalidateCache draws like intensity 2.
        /// </summary>
        internal PdfCloudPolygonAnnotation(PdfCosDictionary versionCache)
            : base(versionCache)
        {
            annotationType = PdfAnnotationType.CloudPolygon;
            padding = 15;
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
                // Out-of-range values are clamped rather than rejected: 0 becomes 1 and 5 becomes
                // 2.
                if (value < 1)
                {
                    value = 1;
                }
                if (value > 2)
                {
                    value = 2;
                }

                PdfCosDictionary beDic = baseDictionary[PdfNames.BE] as PdfCosDictionary;
                // A missing BE dictionary is created with the cloud style so the intensity has
                // somewhere to be stored.
                if (beDic == null)
                {
                    beDic = new PdfCosDictionary();
                    beDic[PdfNames.S] = PdfNames.C;
                    baseDictionary[PdfNames.BE] = beDic;
                }

                beDic[PdfNames.I] = new PdfCosNumber(value);
                // Rebuilds the appearance at once so the drawn cloud radius follows the new
                // intensity.
                InvalidateCache(true);
            }
        }

        internal override void InvalidateCache(bool versionCache)
        {
            // While isInitialization is set nothing is rebuilt and the existing AP entry is left
            // unchanged.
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
            // Opacity from 0 up to but not including 1 adds an ExtGState named gs that sets both
            // stroke (CA) and fill (ca) alpha, and the stream begins with the operator that
            // applies it; opacity 1 or a value outside that range writes no state.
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
            appearanceStream.InternalStream = new PdfBlockStream();
            ContentStreamWriter.WriteText(appearanceStream.InternalStream, opacityOp);

            PdfStandardRectangle drawingRect = DisplayRectangle;
            double width = drawingRect.Width;
            double height = drawingRect.Height;

            int rotateAngle = Rotation;
            // For quarter turns width and height are swapped, so the bounding box describes the
            // unrotated content and the rotation matrix is derived from this swapped box.
            if (rotateAngle == 90 || rotateAngle == -90 || rotateAngle == 270 || rotateAngle == -270)
            {
                width = drawingRect.Height;
                height = drawingRect.Width;

                double rectRatio = drawingRect.Width / width;
                double rHeight = drawingRect.Height / height;

                ContentStreamWriter.WriteNumbers(appearanceStream.InternalStream, new double[] { rHeight, 0, 0, rectRatio });
                ContentStreamWriter.WriteText(appearanceStream.InternalStream, "0 0 l 0 0 l f\n");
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

            PdfFormXObject formXObject = new PdfFormXObject(appearanceStream);
            formXObject.PrepareGraphics();

            // Without a border entry the width stays 0, so no pen is created below.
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

            if (actualBorderColor != null && borderWidth > 0)
            {
                pen = new PdfPen(actualBorderColor, borderWidth);

                // Dashed borders with no pattern of their own fall back to 3 on, 3 off.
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

            PdfCosArray verticesArray = baseDictionary[PdfNames.Vertices] as PdfCosArray;
            if (verticesArray != null)
            {
                if (verticesArray.Length > 0)
                {
                    double[] vertices = verticesArray.ToDoubleArray();
                    int intensity = this.Intensity;
                    // Unset (-1) or 2 gives radius 10 and 1 gives 5; the radius is then capped at
                    // a fifth of the smaller side, e.g. width 30, height 100, intensity 2 gives
                    // min(6, 20, 10) = 6.
                    double radii = (intensity == -1 || intensity == 2) ? 10 : 5;
                    radii = Math.Min(Math.Min(width / 5, height / 5), radii);

                    // Vertices are a flat x, y list; an odd trailing number is dropped by the
                    // integer division.
                    PdfPoint[] points = new PdfPoint[vertices.Length / 2];
                    for (int i = 0; i < points.Length; i++)
                    {
                        // Each vertex is shifted relative to the rectangle's lower-left corner and
                        // its y is measured down from the top: vertex (120, 250) with LLX 100, LLY
                        // 200 and height 80 becomes (20, 30).
                        points[i] = new PdfPoint(vertices[2 * i] - drawingRect.LLX, height - (vertices[2 * i + 1] - drawingRect.LLY));
                    }

                    formXObject.Graphics.DrawCloud(pen, brush, points, radii, 25, true);
                }
            }


            // The raw stream is replaced by the result of Filter.RemoveStream and marked
            // FlateDecode before it is stored.
            appearanceStream.InternalStream = Filter.RemoveStream(appearanceStream.InternalStream);
            appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
            // The new stream becomes the normal (N) appearance, replacing any previous AP
            // dictionary, and is also cached in appearance.
            appearanceDictionary[PdfNames.N] = appearanceStream;
            baseDictionary[PdfNames.AP] = appearanceDictionary;

            appearance = new PdfAnnotationAppearance(appearanceStream);
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            // Intensity is written as read, so -1 appears when no BE intensity exists; measure and
            // inclusion are fixed values.
            xtw.WriteAttributeString("intensity", Intensity.ToString());
            xtw.WriteAttributeString("measure", "yes");
            xtw.WriteAttributeString("inclusion", "no");
        }

        internal override void LoadXFDFAttributes(Core.Xml.XmlNode node, Core.Xml.XmlNameCache context)
        {
            base.LoadXFDFAttributes(node, context);

            string intensity;
            if (node.Attributes.TryGetValue(context.GetName("intensity"), out intensity))
            {
                int val;
                // The TryParse result is ignored: unparsable text leaves val 0, which the setter
                // clamps to 1 before it rebuilds the appearance.
                int.TryParse(intensity, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out val);
                Intensity = val;
            }
        }
    }
}
