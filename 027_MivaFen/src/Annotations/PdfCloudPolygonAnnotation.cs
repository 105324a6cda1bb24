/*
 * Builds and maintains a polygon annotation with a cloudy border. The BE dictionary in DetachIcon
 * holds style C and an intensity. ToggleAssembly turns the vertices, border, colours, opacity and
 * rotation into a Form XObject stored as the only N entry under AP. The public constructor seeds
 * intensity 2 and the PolygonCloud intent, then generates the appearance, while the internal
 * constructor wraps an existing dictionary without generating one. Setting Intensity rewrites BE
 * and regenerates the appearance, and the XFDF writer and reader carry intensity through the
 * IntensityOfCloud attribute.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Mono;
using System;
using System.Globalization;

namespace MivaFen.Annotations
{
    public class PdfCloudPolygonAnnotation : PdfPolygonAnnotation
    {

        /// <summary>
        /// Initializes a new instance of the PdfCloudPolygonAnnotation class.
        /// </summary>
        public PdfCloudPolygonAnnotation()
        {
            this.annotationType = PdfAnnotationType.CloudPolygon;

            // Border effect S = C with I = 2 is the larger cloud, which ToggleAssembly turns into
            // a bloat of 10 before clamping.
            PdfCosDictionary BE = new PdfCosDictionary();
            BE[PdfNames.S] = PdfNames.C;
            BE[PdfNames.I] = new PdfCosNumber(2);
            this.DetachIcon[PdfNames.BE] = BE;

            this.DetachIcon[PdfNames.IT] = new PdfCosName("PolygonCloud");

            this.padding = 15d;

            // Runs after BE and IT are set, so the first appearance already uses intensity 2; it
            // returns at once while isInitialization is set.
            ToggleAssembly(true);
        }

        internal PdfCloudPolygonAnnotation(PdfCosDictionary syncObjectHandle)
            : base(syncObjectHandle)
        {
            // Only the type and padding are set when wrapping a dictionary read from a document;
            // no appearance is generated until Intensity is set or ToggleAssembly is called.
            this.annotationType = PdfAnnotationType.CloudPolygon;
            this.padding = 15d;
        }

        /// <summary>
        /// Gets or sets intensity of cloud. 
        /// Allowed values are 1 or 2.
        /// </summary>
        public int Intensity
        {
            get
            {
                // Stays -1 when BE is missing or is not a dictionary, and ToggleAssembly treats -1
                // like 2.
                int result = -1;
                PdfCosDictionary bE = this.DetachIcon[PdfNames.BE] as PdfCosDictionary;
                if (bE != null)
                {
                    result = bE.ChangeConnection(PdfNames.I, -1);
                }

                return result;
            }
            set
            {
                if (value < 1)
                {
                    value = 1;
                }

                if (value > 2)
                {
                    value = 2;
                }

                PdfCosDictionary bE = this.DetachIcon[PdfNames.BE] as PdfCosDictionary;
                // A missing BE is recreated with style C so the cloud effect stays declared
                // alongside the new intensity.
                if (bE == null)
                {
                    bE = new PdfCosDictionary();
                    bE[PdfNames.S] = PdfNames.C;
                    this.DetachIcon[PdfNames.BE] = bE;
                }

                bE[PdfNames.I] = new PdfCosNumber(value);

                // Every change regenerates the appearance stream.
                this.ToggleAssembly(true);
            }
        }

        internal override void ToggleAssembly(bool syncObjectHandle)
        {
            // While isInitialization is set no stream is built and AP is left as it is.
            if (this.isInitialization)
            {
                return;
            }

            PdfCosStream stream = new PdfCosStream();
            stream[PdfNames.Type] = PdfNames.XObject;
            stream[PdfNames.Subtype] = PdfNames.Form;
            stream[PdfNames.FormType] = new PdfCosNumber(1);
            PdfCosArray procsetArray = new PdfCosArray();
            procsetArray.Add(PdfNames.PDF);
            PdfCosDictionary res = new PdfCosDictionary();
            res[PdfNames.ProcSet] = procsetArray;

            string gsOperator = "";
            // Only opacity in [0, 1) gets an ExtGState with equal stroke (CA) and fill (ca) alpha
            // under the resource name Nuking; 1 or above, or a negative value, leaves gsOperator
            // empty and the drawing opaque.
            if (this.Opacity < 1.0)
            {
                if (this.Opacity >= 0.0)
                {
                    PdfCosDictionaryContainer setDictionary = new PdfCosDictionaryContainer();
                    setDictionary[PdfNames.Type] = PdfNames.ExtGState;
                    setDictionary[PdfNames.CA] = new PdfCosNumber(this.Opacity);
                    setDictionary[PdfNames.ca] = new PdfCosNumber(this.Opacity);

                    PdfCosDictionary extGState = new PdfCosDictionary();
                    extGState["Nuking"] = setDictionary;
                    res[PdfNames.ExtGState] = extGState;

                    gsOperator = "/Nuking gs";
                }
            }

            stream[PdfNames.Resources] = res;

            stream.InternalStream = new PdfBlockStream();
            // The gs operator goes into the new content ahead of any rotation or drawing, so it
            // governs everything drawn after it.
            BookmarkInvoker.CloneDirectory(stream.InternalStream, gsOperator);

            PdfStandardRectangle rect = this.ResolveQueue;

            double boxWidth = rect.Width;
            double boxHeight = rect.Height;

            int num = this.Rotation;
            // For quarter turns the box sides are swapped: a 200 by 100 rectangle gives a 100 by
            // 200 box, a = 2 and d = 0.5, and these factors are written before the 90 rotate
            // operator.
            if (num == 90 || num == -90 || num == 270 || num == -270)
            {
                boxWidth = rect.Height;
                boxHeight = rect.Width;

                double a = rect.Width / boxWidth;
                double d = rect.Height / boxHeight;

                BookmarkInvoker.Register(stream.InternalStream, new double[] { d, 0, 0, a });
                BookmarkInvoker.CloneDirectory(stream.InternalStream, "90 rotate");
            }

            // BBox starts at the origin, so vertices are shifted into box coordinates below; the
            // Matrix is built from this box and the rotation.
            double[] bBox = new double[] { 0, 0, boxWidth, boxHeight };
            stream[PdfNames.BBox] = new PdfCosArray(bBox);

            double[] matrix = VectorLoader.Register(bBox, num);
            stream[PdfNames.Matrix] = new PdfCosArray(matrix);

            //inside the bBox dimensions
            PdfFormXObject pdfFormXObject = new PdfFormXObject(stream);

            pdfFormXObject.ConnectSymbol();

            double width = 0d;
            PdfAnnotationBorderStyle style = PdfAnnotationBorderStyle.Solid;
            double[] dashPattern = null;
            if (this.border != null)
            {
                width = this.border.Width;
                style = this.border.Style;
                dashPattern = this.border.DashPattern;
            }

            PdfPen pen = null;
            PdfColor strokeColor = this.PublishActivator();
            // No pen is made without a border, with width 0 or without a stroke colour, so only
            // the fill is drawn; Dashed without a pattern falls back to {3, 3}.
            if (strokeColor != null && width > 0d)
            {
                pen = new PdfPen(strokeColor, width);

                if (style == PdfAnnotationBorderStyle.Dashed)
                {
                    if (dashPattern == null)
                    {
                        dashPattern = new double[] { 3, 3 };
                    }

                    pen.DashPattern = dashPattern;
                }
            }

            PdfBrush brush = null;
            if (this.InteriorColor != null)
            {
                brush = new PdfBrush(this.InteriorColor);
            }

            PdfCosArray vertices = this.DetachIcon[PdfNames.Vertices] as PdfCosArray;
            // Without a Vertices array, or with an empty one, the stream holds only the setup
            // operators.
            if (vertices != null)
            {
                if (vertices.Length > 0)
                {
                    double[] pointData = vertices.UnregisterSymbol();

                    int intensity = this.Intensity;
                    // Intensity 2, or -1 when BE is missing, gives bloat 10 and 1 gives 5; it is
                    // then capped at a fifth of the shorter box side, so a 30 by 100 box gives 6.
                    double bloat = (intensity == -1 || intensity == 2) ? 10 : 5;
                    //checking to not fall outside the area
                    bloat = Math.Min(Math.Min(boxWidth / 5, boxHeight / 5), bloat);

                    // Vertices are flat x, y pairs, and integer division drops an odd trailing
                    // value.
                    PdfPoint[] points = new PdfPoint[pointData.Length / 2];

                    for (int i = 0; i < points.Length; i++)
                    {
                        // Each vertex is moved relative to the rectangle's lower-left corner and y
                        // is flipped against boxHeight: with LLX 100, LLY 50 and boxHeight 80,
                        // (110, 60) becomes (10, 70).
                        points[i] = new PdfPoint(pointData[2 * i] - rect.LLX, boxHeight - (pointData[2 * i + 1] - rect.LLY));
                    }

                    pdfFormXObject.Graphics.DrawCloud(pen, brush, points, bloat, 25, true);
                }
            }

            // Filter is set to FlateDecode only after the content has been passed through
            // Filter.UncheckNode.
            stream.InternalStream = Filter.UncheckNode(stream.InternalStream);

            stream[PdfNames.Filter] = PdfNames.FlateDecode;
            PdfCosDictionary normalOnly = new PdfCosDictionary();
            normalOnly[PdfNames.N] = stream;
            // AP is replaced by a new dictionary holding only N, and the same stream backs the
            // cached appearance object.
            this.DetachIcon[PdfNames.AP] = normalOnly;

            this.appearance = new PdfAnnotationAppearance(stream);
        }

        protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            // Intensity is written as returned, so -1 appears when BE is missing; traced is
            // written as false every time.
            xtw.WriteAttributeString("IntensityOfCloud", this.Intensity.ToString());
            xtw.WriteAttributeString("id", "*****@*****.**");
            xtw.WriteAttributeString("traced", "false");
        }

        internal override void UnregisterActivator(XmlNode syncObjectHandle, XmlNameCache firstNode)
        {
            base.UnregisterActivator(syncObjectHandle, firstNode);

            string val;
            bool flag = syncObjectHandle.Attributes.TryGetValue(firstNode.GetName("IntensityOfCloud"), out val);
            if (flag)
            {
                int v;
                // A failed parse leaves v at 0, which the setter clamps to 1, as it does with a
                // stored -1; the setter also regenerates the appearance.
                bool parsed = int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out v);

                this.Intensity = v;
            }
        }
    }
}
