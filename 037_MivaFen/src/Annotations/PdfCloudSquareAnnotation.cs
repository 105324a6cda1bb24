using System;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Wpf;
using System.Globalization;


namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a square annotation drawn with a cloudy border.
    /// </summary>
    public class PdfCloudSquareAnnotation : PdfSquareAnnotation
    {
        /// <summary>
        /// Creates new PdfCloudSquareAnnotation with default settings.
        /// </summary>
        public PdfCloudSquareAnnotation() : base()
        {
            annotationType = PdfAnnotationType.CloudSquare;

            // Cloudy style C with heavy intensity 2. This constructor builds no appearance; the AP
            // entry is produced the first time ShowNode runs.
            PdfCosDictionary bE = new PdfCosDictionary();
            bE[PdfNames.S] = PdfNames.C;
            bE[PdfNames.I] = new PdfCosNumber(2);

            SearchConnection[PdfNames.BE] = bE;
        }

        /// <summary>
        /// An existing dictionary keeps its own BE entry. If it has none, Intensity reports -1.
        /// </summary>
        internal PdfCloudSquareAnnotation(PdfCosDictionary handlerHeader) : base(handlerHeader)
        {
            annotationType = PdfAnnotationType.CloudSquare;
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
                // -1 is returned when there is no BE dictionary, and ShowNode sizes the bumps for
                // it as for heavy intensity.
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
                // Values are clamped into 1..2: -3 becomes 1 and 9 becomes 2.
                if (value < 1)
                    value = 1;
                if (value > 2)
                    value = 2;

                PdfCosDictionary bE = SearchConnection[PdfNames.BE] as PdfCosDictionary;
                // A missing BE dictionary is created with the cloudy style before the intensity is
                // stored in it.
                if (bE == null)
                {
                    bE = new PdfCosDictionary();
                    bE[PdfNames.S] = PdfNames.C;
                    SearchConnection[PdfNames.BE] = bE;
                }

                bE[PdfNames.I] = new PdfCosNumber(value);

                // Rebuilds the appearance so the new bump size is drawn.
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
            // Below full opacity, an ExtGState named gs with the same stroke and fill alpha is
            // added and selected at the start of the stream.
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

            PdfStandardRectangle r = RemoveContext;

            double w = r.Width;
            double h = r.Height;

            int rotation = Rotation;
            // For quarter turns the box takes the swapped size. Example: a 100 x 60 rectangle at
            // 270 degrees gives w = 60 and h = 100, and the Matrix is computed from that box and
            // the rotation.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                w = r.Height;
                h = r.Width;
            }

            double[] appearanceBBox = new double[] { 0, 0, w, h };
            appearanceStream[MivaFen.Core.PdfNames.BBox] = new PdfCosArray(appearanceBBox);
            double[] matrix = PathManager.GenerateIcon(appearanceBBox, rotation);
            appearanceStream[MivaFen.Core.PdfNames.Matrix] = new PdfCosArray(matrix);

            // The stream begins with the opacity command, or nothing, ahead of the cloud drawing.
            appearanceStream.InternalStream = new PdfBlockStream();
            PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, appearanceCommands);

            PdfFormXObject fxo = new PdfFormXObject(appearanceStream);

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
            // Stroking needs a colour and a positive width. A dashed style with no pattern uses 3,
            // 3.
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
            if (ic != null)
            {
                brush = new PdfBrush(ic);
            }

            int i = Intensity;
            // The bump length is 10 for heavy or missing intensity and 5 for light, capped at w /
            // 5 and h / 5.
            double length = (i == -1 || i == 2) ? 10.0 : 5.0;
            length = Math.Min(Math.Min(w / 5, h / 5), length);
            // The corners are inset by the bump length plus half the border width, so the bumps
            // and the stroke have room inside the box. Example: w = 100, h = 60, length = 10 and
            // w2 = 2 give (11, 11), (89, 11), (89, 49), (11, 49).
            PdfPoint[] arr = new PdfPoint[4] 
        {
            new PdfPoint(length + w2 / 2, length + w2 / 2),
            new PdfPoint(w - length - w2 / 2, length + w2 / 2),
            new PdfPoint(w - length - w2 / 2, h - length - w2 / 2),
            new PdfPoint(length + w2 / 2, h - length - w2 / 2)
        };

            fxo.Graphics.DrawCloud(pen, brush, arr, length, 25, true);

            // The stream is filtered through Filter.SelectAssistant, labelled FlateDecode, then
            // set as the normal appearance, replacing any earlier AP entry.
            appearanceStream.InternalStream = Filter.SelectAssistant(appearanceStream.InternalStream);
            appearanceStream[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;

            PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
            appearanceDictionary[MivaFen.Core.PdfNames.N] = appearanceStream;

            SearchConnection[PdfNames.AP] = appearanceDictionary;
            appearance = new PdfAnnotationAppearance(appearanceStream);
        }

        internal override void SplitPartition(XmlNode handlerHeader, XmlNameCache timerID)
        {
            base.SplitPartition(handlerHeader, timerID);
            string intentAttr;
            // The intensity is read from the IT attribute, the name WriteXFDFAttributes writes. A
            // non-numeric value parses as 0 and clamps to 1, and a missing attribute leaves the
            // stored value unchanged.
            if (handlerHeader.Attributes.TryGetValue(timerID.GetName("IT"), out intentAttr))
            {
                int i;
                bool f = Int32.TryParse(intentAttr, NumberStyles.Integer, CultureInfo.InvariantCulture, out i);

                Intensity = i;
            }
        }

        protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            // This writes the current intensity under IT. When there is no BE dictionary, -1 is
            // written, and it reads back as 1.
            xtw.WriteAttributeString("IT", Intensity.ToString());
            xtw.WriteAttributeString("measurement", "cloudy");
        }
    }
}
