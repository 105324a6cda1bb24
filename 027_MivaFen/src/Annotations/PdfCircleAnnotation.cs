/*
 * Implements a circle markup annotation whose ellipse is regenerated as a form XObject appearance
 * stream whenever the rectangle, interior color or border is assigned. The border shares its
 * dictionary with the annotation's BS entry and forwards its color to the annotation.
 * ToggleAssembly therefore reads width, style and dashes from the border and the stroke color from
 * the annotation. The same properties are written as XFDF attributes and read back from an XFDF
 * node, and the writer's formats match what the reader parses.
 */
namespace MivaFen.Annotations
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Xml;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Filters;
    using MivaFen.Core.Xml;
    using MivaFen.Graphics;
    using MivaFen.Mono;

    public class PdfCircleAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Null unless assigned or loaded from a BS entry. With no border, the appearance uses a
        /// zero line width and so draws no outline.
        /// </summary>
        private PdfAnnotationBorder border;

        public PdfCircleAnnotation()
        {
            // A new circle gets a 1x1 rectangle and the RGB stroke color 1 0 0 before its first
            // appearance is generated.
            this.DetachIcon[PdfNames.Subtype] = PdfNames.Circle;

            this.DetachIcon[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });

            this.DetachIcon[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });

            this.annotationType = PdfAnnotationType.Circle;

            this.ToggleAssembly(true);
        }

        internal PdfCircleAnnotation(PdfCosDictionary cosDictionary)
            : base(cosDictionary)
        {
            this.annotationType = PdfAnnotationType.Circle;

            // A loaded BS dictionary is wrapped and attached, and no appearance is regenerated
            // here.
            PdfCosDictionary bsDictionary = cosDictionary[PdfNames.BS] as PdfCosDictionary;

            if (bsDictionary != null)
            {
                this.border = new PdfAnnotationBorder(bsDictionary);
                this.border.AddOutline = this;
            }
        }

        public PdfColor InteriorColor
        {
            get
            {
                PdfColor interiorColor = null;

                PdfCosArray icArray = this.DetachIcon[PdfNames.IC] as PdfCosArray;

                if (icArray != null)
                {
                    double[] array = icArray.UnregisterSymbol();

                    // The component count picks the color type; any count other than 1, 3 or 4
                    // yields null.
                    switch (array.Length)
                    {
                        case 1:
                            interiorColor = new PdfGrayColor(array[0]);
                            break;
                        case 3:
                            // RGB components are scaled to bytes with rounding, so 0.5 gives
                            // 255*0.5+0.5 = 128.
                            interiorColor = new PdfRgbColor((byte)(255 * array[0] + 0.5), (byte)(255 * array[1] + 0.5), (byte)(255 * array[2] + 0.5));
                            break;
                        case 4:
                            interiorColor = new PdfCmykColor(array[0], array[1], array[2], array[3]);
                            break;
                    }
                }

                return interiorColor;
            }
            set
            {
                // The getter builds a new object on every call, so this test only skips work when
                // both values are null.
                if (!object.ReferenceEquals(this.InteriorColor, value))
                {
                    if (value != null)
                    {
                        // Only gray, RGB and CMYK colors can be stored; any other space throws
                        // before IC is touched.
                        if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                        {
                            throw new ArgumentOutOfRangeException("value", "Color space not supported.");
                        }

                        double[] arr = value.ListBuilder;
                        this.DetachIcon[PdfNames.IC] = new PdfCosArray(arr);
                    }
                    else
                    {
                        this.DetachIcon[PdfNames.IC] = null;
                    }

                    this.ToggleAssembly(true);
                }
            }
        }

        public PdfAnnotationBorder Border
        {
            get
            {
                return this.border;
            }
            set
            {
                // The border's dictionary becomes the BS entry itself, and attaching the border
                // hands over any color set on it earlier. Clearing the border does not regenerate
                // the appearance.
                this.border = value;

                if (this.border != null)
                {
                    this.DetachIcon[PdfNames.BS] = this.border.DeployDatabase;
                    this.border.AddOutline = this;

                    this.ToggleAssembly(true);
                }
                else
                {
                    this.DetachIcon.FindDeployment("BS");
                }
            }
        }

        internal override PdfStandardRectangle ResolveQueue
        {
            get
            {
                return base.ResolveQueue;
            }
            set
            {
                // Any change to the rectangle regenerates the appearance, so its BBox follows the
                // new size.
                base.ResolveQueue = value;

                this.ToggleAssembly(true);
            }
        }

        internal override void ToggleAssembly(bool rebuild)
        {
            // Returns before touching AP while isInitialization is true, leaving any existing
            // appearance in place.
            if (this.isInitialization)
            {
                return;
            }

            PdfCosStream appearanceCosStream = new PdfCosStream();
            appearanceCosStream[PdfNames.Type] = PdfNames.XObject;
            appearanceCosStream[PdfNames.Subtype] = PdfNames.Form;
            appearanceCosStream[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray procSetArray = new PdfCosArray();
            procSetArray.Add(PdfNames.PDF);

            PdfCosDictionary resourcesDictionary = new PdfCosDictionary();
            resourcesDictionary[PdfNames.ProcSet] = procSetArray;

            string mode = "";

            // An opacity in [0, 1) adds an ExtGState named GS that sets both stroke (CA) and fill
            // (ca) alpha, and mode is written ahead of the drawing. An opacity of 1 or one outside
            // that range adds nothing.
            if (this.Opacity < 1 && this.Opacity >= 0)
            {
                PdfCosDictionaryContainer groupDictionary = new PdfCosDictionaryContainer();
                groupDictionary[PdfNames.Type] = PdfNames.ExtGState;
                groupDictionary[PdfNames.CA] = new PdfCosNumber(this.Opacity);
                groupDictionary[PdfNames.ca] = new PdfCosNumber(this.Opacity);

                PdfCosDictionary gsDictionary = new PdfCosDictionary();
                gsDictionary["GS"] = groupDictionary;

                resourcesDictionary[PdfNames.ExtGState] = gsDictionary;
                mode = "GS ";
            }

            appearanceCosStream[PdfNames.Resources] = resourcesDictionary;

            PdfStandardRectangle rectangle = this.ResolveQueue;

            double targetWidth = rectangle.Width;
            double targetHeight = rectangle.Height;
            int rotation = this.Rotation;

            // Quarter turns swap the box sides: a 100x50 rectangle with rotation 90 gets BBox [0 0
            // 50 100], and Matrix is then computed from that box and the rotation.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                targetWidth = rectangle.Height;
                targetHeight = rectangle.Width;
            }

            double[] boundary = new double[] { 0, 0, targetWidth, targetHeight };
            appearanceCosStream[PdfNames.BBox] = new PdfCosArray(boundary);

            double[] vector = VectorLoader.Register(boundary, rotation);
            appearanceCosStream[PdfNames.Matrix] = new PdfCosArray(vector);

            appearanceCosStream.InternalStream = new PdfBlockStream();
            BookmarkInvoker.CloneDirectory(appearanceCosStream.InternalStream, mode);


            // The index counts what is set: 2 for a stroked border plus 1 for an interior color.
            // So 0 selects "", 1 selects IC, 2 selects BC and 3 selects IC BC, each written before
            // B.
            string[] prefixes = new string[] { "", "IC ", "BC ", "IC BC " };
            int colorComponents = 0;

            double lineWidth = 0;
            PdfAnnotationBorderStyle lineStyle = PdfAnnotationBorderStyle.Solid;
            double[] dashArray = null;

            if (this.border != null)
            {
                lineWidth = this.border.Width;
                lineStyle = this.border.Style;
                dashArray = this.border.DashPattern;
            }

            PdfColor borderColor = this.PublishActivator();

            // A border color is written only when the line width is positive. With width 0, the
            // path gets neither a stroke color nor a w operator.
            if (borderColor != null && lineWidth > 0)
            {
                // DisableDevice fills the shared doubleBuffer and returns how many entries to
                // write. The last argument is true for the border color and false for the interior
                // color.
                int bytesCount = borderColor.DisableDevice(this.doubleBuffer, 0);
                BookmarkInvoker.BatchBuildTeltanex(appearanceCosStream.InternalStream, this.doubleBuffer, 0, bytesCount, true);
                colorComponents = 2;
            }

            if (this.InteriorColor != null)
            {
                int bytesCount = this.InteriorColor.DisableDevice(this.doubleBuffer, 0);
                BookmarkInvoker.BatchBuildTeltanex(appearanceCosStream.InternalStream, this.doubleBuffer, 0, bytesCount, false);
                colorComponents++;
            }

            if (lineWidth > 0)
            {
                BookmarkInvoker.Register(appearanceCosStream.InternalStream, new double[] { lineWidth });
                BookmarkInvoker.CloneDirectory(appearanceCosStream.InternalStream, "w");
            }

            // A stored dash pattern is used only for the Dashed style. Without one, dash and gap
            // are three times the width: width 2 gives [6 6], written as [6 6] 0 d with phase 0.
            if (lineStyle == PdfAnnotationBorderStyle.Dashed)
            {
                if (dashArray == null)
                {
                    dashArray = new double[] { 3 * lineWidth, 3 * lineWidth };
                }

                BookmarkInvoker.CloneDirectory(appearanceCosStream.InternalStream, "[");
                BookmarkInvoker.Register(appearanceCosStream.InternalStream, dashArray);
                BookmarkInvoker.CloneDirectory(appearanceCosStream.InternalStream, "] 0 ");
                BookmarkInvoker.CloneDirectory(appearanceCosStream.InternalStream, "d" + Environment.NewLine);
            }

            // Each quarter of the ellipse is one cubic Bézier whose control points sit at this
            // fraction of the radius, the usual constant of about 0.5523 for approximating a
            // circle.
            double bezierK = 0.5522999763488770;
            double cx = targetWidth / 2;
            double cy = targetHeight / 2;

            // The radii shrink by half the line width plus one unit so the stroke stays inside the
            // box. For 100x50 with width 2, the center is (50, 25), rx is 48 and ry is 23, so the
            // path spans x 2..98 and the stroke edge spans 1..99.
            double rx = (targetWidth - lineWidth) / 2 - 1;
            double ry = (targetHeight - lineWidth) / 2 - 1;

            // The path starts at the right end, and the four curves run through the top, left and
            // bottom points and back to the start, counter-clockwise.
            BookmarkInvoker.Register(appearanceCosStream.InternalStream, new double[] { cx + rx, cy });
            BookmarkInvoker.CloneDirectory(appearanceCosStream.InternalStream, "m" + Environment.NewLine);

            BookmarkInvoker.Register(appearanceCosStream.InternalStream, new double[] { cx + rx, cy + ry * bezierK, cx + rx * bezierK, cy + ry, cx, cy + ry });
            BookmarkInvoker.CloneDirectory(appearanceCosStream.InternalStream, "c" + Environment.NewLine);

            BookmarkInvoker.Register(appearanceCosStream.InternalStream, new double[] { cx - rx * bezierK, cy + ry, cx - rx, cy + ry * bezierK, cx - rx, cy });
            BookmarkInvoker.CloneDirectory(appearanceCosStream.InternalStream, "c" + Environment.NewLine);

            BookmarkInvoker.Register(appearanceCosStream.InternalStream, new double[] { cx - rx, cy - ry * bezierK, cx - rx * bezierK, cy - ry, cx, cy - ry });
            BookmarkInvoker.CloneDirectory(appearanceCosStream.InternalStream, "c" + Environment.NewLine);

            BookmarkInvoker.Register(appearanceCosStream.InternalStream, new double[] { cx + rx * bezierK, cy - ry, cx + rx, cy - ry * bezierK, cx + rx, cy });
            BookmarkInvoker.CloneDirectory(appearanceCosStream.InternalStream, "c" + Environment.NewLine);

            // B is the PDF fill-and-stroke operator, and the prefix chosen above is written
            // directly before it.
            BookmarkInvoker.CloneDirectory(appearanceCosStream.InternalStream, prefixes[colorComponents] + "B");

            // The stream returned by Filter.UncheckNode replaces the raw content, and the
            // dictionary is marked FlateDecode to match.
            appearanceCosStream.InternalStream = Filter.UncheckNode(appearanceCosStream.InternalStream);
            appearanceCosStream[PdfNames.Filter] = PdfNames.FlateDecode;

            // Only a normal (N) appearance is created, and it replaces any previous AP entry. The
            // appearance field is rebuilt from the same stream.
            PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
            appearanceDictionary[PdfNames.N] = appearanceCosStream;

            this.DetachIcon[PdfNames.AP] = appearanceDictionary;

            this.appearance = new PdfAnnotationAppearance(appearanceCosStream);
        }

        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("circle");
            return true;
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            PdfColor iColor = this.InteriorColor;
            if (iColor != null)
            {
                // XFDF colors are always written as RGB, whatever space the color is stored in.
                xtw.WriteAttributeString("interior-color", iColor.ToRgbColor().NavigateLine());
            }

            // Border color, width, dashes and style are written only when a border exists, and the
            // color comes from the annotation through the border.
            if (this.border != null)
            {
                PdfColor bColor = this.border.Color;
                if (bColor != null)
                {
                    xtw.WriteAttributeString("color", bColor.ToRgbColor().NavigateLine());
                }

                xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0}", this.border.Width));

                double[] dashA = this.border.DashPattern;

                if (dashA != null)
                {
                    // Each value is followed by a comma, so [3, 2] becomes "3,2,", and the reader
                    // drops the trailing empty entry.
                    StringBuilder array = new StringBuilder();

                    for (int i = 0; i < dashA.Length; i++)
                    {
                        array.AppendFormat(CultureInfo.InvariantCulture, "{0},", dashA[i]);
                    }

                    xtw.WriteAttributeString("dashes", array.ToString());
                }

                // This writes the enum name in lower case, so Dashed becomes dashed, which matches
                // the cases the reader switches on.
                xtw.WriteAttributeString("style", this.border.Style.ToString().ToLower());
            }
        }

        internal override void UnregisterActivator(MivaFen.Core.Xml.XmlNode node, XmlNameCache nameCache)
        {
            base.UnregisterActivator(node, nameCache);

            string interiorColorValue;

            if (node.Attributes.TryGetValue(nameCache.GetName("interior-color"), out interiorColorValue))
            {
                this.InteriorColor = PdfRgbColor.TestAction(interiorColorValue);
            }

            // A new border is always created, even when the node has no border attributes. It is
            // assigned before its color so the color reaches the annotation instead of being held
            // back.
            this.Border = new PdfAnnotationBorder();

            string colorValue;

            if (node.Attributes.TryGetValue(nameCache.GetName("color"), out colorValue))
            {
                this.Border.Color = PdfRgbColor.TestAction(colorValue);
            }

            string widthValue;

            if (node.Attributes.TryGetValue(nameCache.GetName("width"), out widthValue))
            {
                double width;
                // A failed parse leaves width at 0, which passes the non-negative check and draws
                // no outline.
                double.TryParse(widthValue, NumberStyles.Float, CultureInfo.InvariantCulture, out width);
                this.Border.Width = width;
            }

            string dashValue;

            if (node.Attributes.TryGetValue(nameCache.GetName("dashes"), out dashValue))
            {
                // RemoveEmptyEntries drops the empty piece after the trailing comma, and an
                // unparsable piece becomes 0.
                string[] dashes = dashValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                double[] dashPattern = new double[dashes.Length];

                for (int i = 0; i < dashes.Length; i++)
                {
                    double.TryParse(dashes[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dashPattern[i]);
                }

                this.Border.DashPattern = dashPattern;
            }

            string styleValue;
            // A missing or unknown style matches no case, so the new border keeps no S entry and
            // reads as Solid.
            node.Attributes.TryGetValue(nameCache.GetName("style"), out styleValue);

            switch (styleValue)
            {
                case "solid":
                    this.Border.Style = PdfAnnotationBorderStyle.Solid;
                    break;
                case "dashed":
                    this.Border.Style = PdfAnnotationBorderStyle.Dashed;
                    break;
                case "beveled":
                    this.Border.Style = PdfAnnotationBorderStyle.Beveled;
                    break;
                case "inset":
                    this.Border.Style = PdfAnnotationBorderStyle.Inset;
                    break;
                case "underline":
                    this.Border.Style = PdfAnnotationBorderStyle.Underline;
                    break;
            }
        }
    }
}
