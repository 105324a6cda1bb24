using System;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Core;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Wpf;
using System.Globalization;


namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a polygon annotation drawn with a cloudy border.
    /// </summary>
    public class PdfCloudPolygonAnnotation : PdfPolygonAnnotation
    {
        /// <summary>
        /// Creates new PdfCloudPolygon with default settings.
        /// </summary>
        public PdfCloudPolygonAnnotation() : base()
        {
            annotationType = PdfAnnotationType.CloudPolygon;

            // In this border effect dictionary, style C is the cloudy style and I = 2 is the heavy
            // intensity that a new annotation starts with.
            PdfCosDictionary bE = new PdfCosDictionary();
            bE[PdfNames.S] = PdfNames.C;
            bE[PdfNames.I] = new PdfCosNumber(2);

            SearchConnection[PdfNames.BE] = bE;
            SearchConnection[PdfNames.IT] = new PdfCosName("PolygonCloud");

            padding = 15;

            // Builds the appearance straight away so a new annotation has an AP entry. ShowNode
            // returns at once while isInitialization is set.
            ShowNode(true);
        }

        /// <summary>
        /// Wraps an existing annotation dictionary and adds no BE entry, so Intensity returns -1
        /// when that dictionary has none.
        /// </summary>
        internal PdfCloudPolygonAnnotation(PdfCosDictionary handlerHeader) : base(handlerHeader)
        {
            annotationType = PdfAnnotationType.CloudPolygon;
            padding = 15;
        }

        /// <summary>
        /// Gets or sets intensity of the effect representing the cloudy border. Valid values are 1 or 2 which mean:
        /// 1: "light" - small, tight cloud bumps;
        /// 2: "heavy" - big, loose cloud bumps.
        /// </summary>
        public int Intensity
        {
            get
            {
                // -1 is returned when no BE dictionary exists. ShowNode sizes the bumps for -1 as
                // it does for heavy intensity.
                int intensity = -1;
                PdfCosDictionary bE = SearchConnection[PdfNames.BE] as PdfCosDictionary;
                if (bE != null)
                {
                    intensity = bE.AddQueue(PdfNames.I, -1);
                }

                return intensity;
            }

            set
            {
                // Out-of-range values are clamped rather than rejected: 0 becomes 1 and 5 becomes
                // 2.
                if (value < 1)
                    value = 1;
                if (value > 2)
                    value = 2;

                PdfCosDictionary bE = SearchConnection[PdfNames.BE] as PdfCosDictionary;
                // A missing BE dictionary is created with the cloudy style, so the stored
                // intensity always sits in a cloudy border effect.
                if (bE == null)
                {
                    bE = new PdfCosDictionary();
                    bE[PdfNames.S] = PdfNames.C;
                    SearchConnection[PdfNames.BE] = bE;
                }

                bE[PdfNames.I] = new PdfCosNumber(value);

                // The intensity decides the bump size, so the appearance stream is rebuilt.
                ShowNode(true);
            }
        }

        internal override void ShowNode(bool handlerHeader)
        {
            if (isInitialization)
                return;

            PdfCosStream appearanceStream = new PdfCosStream();
            appearanceStream[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.XObject;
            appearanceStream[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Form;
            appearanceStream[MivaFen.Core.PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray procSetArray = new PdfCosArray();
            procSetArray.Add(MivaFen.Core.PdfNames.PDF);

            PdfCosDictionary resources = new PdfCosDictionary();
            resources[MivaFen.Core.PdfNames.ProcSet] = procSetArray;

            string appearanceCommands = "";

            double opacity = Opacity;
            // Only a partial opacity adds an ExtGState resource named gs, with equal stroke (CA)
            // and fill (ca) alpha, plus the command that selects it. At opacity 1 the stream
            // starts empty.
            if (opacity < 1 && opacity >= 0) //0 - 1 is valid opacity value range
            {
                PdfCosDictionaryContainer gs = new PdfCosDictionaryContainer();
                gs[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.ExtGState;
                gs[MivaFen.Core.PdfNames.CA] = new PdfCosNumber(opacity);
                gs[MivaFen.Core.PdfNames.ca] = new PdfCosNumber(opacity);

                PdfCosDictionary extGState = new PdfCosDictionary();
                extGState["gs"] = gs;

                resources[MivaFen.Core.PdfNames.ExtGState] = extGState;

                appearanceCommands = "/gs gs\n";
            }

            appearanceStream[MivaFen.Core.PdfNames.Resources] = resources;

            appearanceStream.InternalStream = new PdfBlockStream();
            PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, appearanceCommands);

            PdfStandardRectangle r = RemoveContext;

            double w = r.Width;
            double h = r.Height;

            int rotation = Rotation;
            // For quarter-turn rotations, width and height swap. Example: a 100 x 50 rectangle at
            // 90 degrees gives w = 50 and h = 100, so scalex = 100 / 50 = 2 and scaley = 50 / 100
            // = 0.5. These go to PackageInvoker.GenerateIcon before a q operator is written.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                w = r.Height;
                h = r.Width;

                /*global scale for 90 and 270 degrees*/
                double scalex = r.Width / w;
                double scaley = r.Height / h;
                PackageInvoker.GenerateIcon((Stream)appearanceStream.InternalStream, new double[] { scaley, 0, 0, scalex });
                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "q \n");
            }

            double[] appearanceBBox = new double[] { 0, 0, w, h };

            appearanceStream[MivaFen.Core.PdfNames.BBox] = new PdfCosArray(appearanceBBox);
            // BBox uses the possibly swapped size, and the Matrix is computed from that box and
            // the rotation.
            double[] matrix = PathManager.GenerateIcon(appearanceBBox, rotation);
            appearanceStream[MivaFen.Core.PdfNames.Matrix] = new PdfCosArray(matrix);

            PdfFormXObject fxo = new PdfFormXObject(appearanceStream);
            fxo.CopyEmulator();

            double w2 = 0;
            PdfAnnotationBorderStyle bst = PdfAnnotationBorderStyle.Solid;
            double[] dashPattern = null;
            if (border != null)
            {
                w2 = border.Width;
                bst = border.Style;
                dashPattern = border.DashPattern;
            }

            PdfPen pen = null;
            PdfColor bc = JoinActivator();
            // The border is stroked only when it has a colour and a positive width; otherwise pen
            // stays null. A dashed border with no pattern falls back to 3 on, 3 off.
            if (bc != null && w2 > 0)
            {
                pen = new PdfPen(bc, w2);

                if (bst == PdfAnnotationBorderStyle.Dashed)
                {
                    if (dashPattern == null)
                        dashPattern = new double[] { 3, 3 };

                    pen.DashPattern = dashPattern;
                }
            }

            PdfBrush brush = null;
            PdfColor ic = InteriorColor;
            // Without an interior colour the brush stays null.
            if (ic != null)
            {
                brush = new PdfBrush(ic);
            }

            PdfCosArray verticesArray = SearchConnection[PdfNames.Vertices] as PdfCosArray;
            if (verticesArray != null)
            {
                if (verticesArray.Length > 0)
                {
                    double[] verticesamount =  verticesArray.CloneView();
                    int i = Intensity;
                    // The bump length is 10 for heavy or missing intensity and 5 for light, capped
                    // at a fifth of the smaller side. Example: intensity 1, w = 100 and h = 20
                    // give min(20, 4, 5) = 4.
                    double length = (i == -1 || i == 2) ? 10.0 : 5.0;
                    length = Math.Min(Math.Min(w / 5, h / 5), length);
                    PdfPoint[] arr = new PdfPoint[verticesamount.Length / 2];
                    for (int el = 0; el < arr.Length; el++)
                    {
                        // Vertices hold page coordinates as x, y pairs. Each pair is shifted to
                        // the rectangle origin and its y is flipped against h. Example: LLX = 100,
                        // LLY = 200, h = 50 and vertex (130, 220) give (30, 30). Integer division
                        // drops a trailing unpaired value.
                        arr[el] = new PdfPoint(verticesamount[2 * el] - r.LLX, h - (verticesamount[2 * el + 1] - r.LLY));
                    }

                    fxo.Graphics.DrawCloud(pen, brush, arr, length, 25, true);
                }
            }

            // The finished stream is replaced by the result of Filter.SelectAssistant, and the
            // Filter entry names FlateDecode.
            appearanceStream.InternalStream = Filter.SelectAssistant(appearanceStream.InternalStream);
            appearanceStream[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;

            PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
            appearanceDictionary[MivaFen.Core.PdfNames.N] = appearanceStream;

            // The stream becomes the normal (N) appearance and replaces any earlier AP entry. The
            // appearance object is rebuilt from the same stream.
            SearchConnection[PdfNames.AP] = appearanceDictionary;
            appearance = new PdfAnnotationAppearance(appearanceStream);
        }

        internal override void SplitPartition(XmlNode handlerHeader, XmlNameCache timerID)
        {
            base.SplitPartition(handlerHeader, timerID);
            string intentAttr;
            // An intensity attribute that is present but not numeric parses as 0 and then clamps to light
            // (1). When the attribute is absent, the stored value is kept.
            if (handlerHeader.Attributes.TryGetValue(timerID.GetName("intensity"), out intentAttr))
            {
                int i;
                bool f = Int32.TryParse(intentAttr, NumberStyles.Integer, CultureInfo.InvariantCulture, out i);
                Intensity = i;
            }
        }

        protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            // This writes the intensity attribute that SplitPartition reads back. When no BE
            // dictionary exists, -1 is written, and on reading it clamps to 1.
            xtw.WriteAttributeString("intensity", Intensity.ToString());
            xtw.WriteAttributeString("IT", "PolygonCloud");
            xtw.WriteAttributeString("measurement", "cloudy");
            xtw.WriteAttributeString("subject", "PolygonCloud");
        }
    }
}
