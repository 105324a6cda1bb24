/*
 * Models a square markup annotation. Its PDF entries (subtype, rectangle, colors, border and
 * appearance) live in UpdateQueue, and CleanContext rebuilds a Form XObject appearance whenever
 * the rectangle, interior color or border is set. The interior color is kept as the IC number
 * array and read back as a gray, RGB or CMYK color depending on how many components it has.
 * CleanContext draws one rectangle, inset by half the border width, and picks fill, stroke or both
 * from which colors are present. XFDF support writes a square element with color, width, dash and
 * style attributes, and AddConfig reads those attributes back through the property setters.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using System;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Uwp;
using XmlWriter = System.Xml.XmlWriter;

namespace MivaFen.Annotations
{
    public class PdfSquareAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Border read from the BS dictionary or assigned through Border. When it is null,
        /// CleanContext uses a width of 0 and the solid style.
        /// </summary>
        protected PdfAnnotationBorder border;

        public PdfSquareAnnotation()
            : base()
        {
            // Defaults for a new annotation are a unit rectangle and the color array 1 0 0 under
            // C, and CleanContext then builds an appearance from them.
            UpdateQueue[PdfNames.Subtype] = PdfNames.Square;
            UpdateQueue[PdfNames.Rect] = new PdfCosArray(new double[] { 0.0, 0.0, 1.0, 1.0 });
            UpdateQueue[PdfNames.C] = new PdfCosArray(new double[] { 1.0, 0.0, 0.0 });
            annotationType = PdfAnnotationType.Square;
            CleanContext(true);
        }

        /// <summary>
        /// Wraps an existing dictionary. A BS entry that is a dictionary becomes the border and
        /// gets this annotation as its HideRegistry, while any other BS value leaves border null.
        /// </summary>
        internal PdfSquareAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            annotationType = PdfAnnotationType.Square;
            PdfCosDictionary borderDictionary = dictionary[PdfNames.BS] as PdfCosDictionary;

            if (borderDictionary != null)
            {
                border = new PdfAnnotationBorder(borderDictionary);
                border.HideRegistry = this;
            }
        }

        public PdfColor InteriorColor
        {
            get
            {
                PdfColor interiorColor = null;

                // The getter builds a new color object on each call from the IC array. A missing
                // IC, or one with a component count other than 1, 3 or 4, yields null.
                PdfCosArray IC = UpdateQueue[PdfNames.IC] as PdfCosArray;

                if (IC != null)
                {
                    double[] data = IC.DisableDeployment();

                    switch (data.Length)
                    {
                        case 1:
                            interiorColor = new PdfGrayColor(data[0]);
                            break;
                        case 3:
                            // Components are scaled to 0..255 and rounded by adding 0.5 before the
                            // byte cast, so 0.5 gives 128.0 and then byte 128.
                            interiorColor = new PdfRgbColor((byte)(255 * data[0] + 0.5), (byte)(255 * data[1] + 0.5), (byte)(255 * data[2] + 0.5));
                            break;
                        case 4:
                            interiorColor = new PdfCmykColor(data[0], data[1], data[2], data[3]);
                            break;
                    }
                }

                return interiorColor;
            }
            set
            {
                if (InteriorColor != value)
                {
                    if (value != null)
                    {
                        // Only gray, RGB and CMYK can be stored, which matches the component
                        // counts the getter decodes.
                        if (value.ColorSpace.Type != PdfColorSpaceType.Gray
                            && value.ColorSpace.Type != PdfColorSpaceType.Rgb
                            && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                        {
                            throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
                        }
                        double[] data = value.RebuildAssembly;
                        UpdateQueue[PdfNames.IC] = new PdfCosArray(data);
                    }
                    else
                    {
                        // Null clears IC, so the getter returns null and CleanContext paints no
                        // interior.
                        UpdateQueue[PdfNames.IC] = null;
                    }

                    CleanContext(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets a border of the annotation.
        /// </summary>
        public PdfAnnotationBorder Border
        {
            get
            {
                return border;
            }
            set
            {
                border = value;

                if (border != null)
                {
                    // The border's CloseConnection value is stored as BS and the appearance is
                    // rebuilt, with HideRegistry linking the border back to this annotation.
                    UpdateQueue[PdfNames.BS] = border.CloseConnection;
                    border.HideRegistry = this;
                    CleanContext(true);
                }
                else
                {
                    UpdateQueue.SaveConfig("/BS");
                }
            }
        }

        internal override PdfStandardRectangle AllocateView
        {
            get
            {
                return base.AllocateView;
            }
            set
            {
                // The rectangle sets the BBox size, so any change to it regenerates the
                // appearance.
                base.AllocateView = value;
                CleanContext(true);
            }
        }

        /// <summary>
        /// Builds a new normal appearance (AP /N) stream on every call. It returns at once while
        /// isInitialization is set.
        /// </summary>
        internal override void CleanContext(bool regenerate)
        {
            if (isInitialization)
            {
                return;
            }

            PdfCosStream appearanceStream = new PdfCosStream();
            appearanceStream[PdfNames.Type] = PdfNames.XObject;
            appearanceStream[PdfNames.Subtype] = PdfNames.Form;
            appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);

            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procSet;

            string extGState = "";

            // An ExtGState named Opacity is added only for opacity in [0, 1). At 1.0 or outside
            // that range no resource is made, and extGState stays empty, so nothing is written
            // before the drawing.
            if (Opacity < 1.0 && Opacity >= 0.0)
            {
                PdfCosDictionaryContainer gs = new PdfCosDictionaryContainer();
                gs[PdfNames.Type] = PdfNames.ExtGState;
                gs[PdfNames.CA] = new PdfCosNumber(Opacity);
                gs[PdfNames.ca] = new PdfCosNumber(Opacity);

                PdfCosDictionary extGStates = new PdfCosDictionary();
                extGStates["/Opacity"] = gs;
                resources[PdfNames.ExtGState] = extGStates;

                extGState = "/Opacity gs\r\n";
            }

            appearanceStream[PdfNames.Resources] = resources;

            PdfStandardRectangle _rect = AllocateView;
            double width = _rect.Width;
            double height = _rect.Height;

            int rotation = Rotation;

            // For quarter turns, width and height swap: a 100 by 40 rectangle at rotation 90 gets
            // BBox 0 0 40 100. The matrix is then derived from this box and the rotation.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = _rect.Height;
                height = _rect.Width;
            }

            double[] box = { 0, 0, width, height };

            appearanceStream[PdfNames.BBox] = new PdfCosArray(box);

            double[] matrix = SolutionCollection.EnableClient(box, rotation);

            appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrix);

            appearanceStream.InternalStream = new PdfBlockStream();

            ControlFactory.UnregisterClient(appearanceStream.InternalStream, extGState);

            // The paint operator is chosen by index. A border color with a positive width adds 2
            // and an interior color adds 1, so stroke only gives S, fill only gives f, both give
            // B, and neither gives an empty operator.
            string[] operatorNames = { "", "f", "S", "B" };
            int index = 0;
            double borderWidth = 0.0;
            PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
            double[] dashPattern = null;

            if (border != null)
            {
                borderWidth = border.Width;
                borderStyle = border.Style;
                dashPattern = border.DashPattern;
            }

            PdfColor color = GenerateClient();

            if (color != null && borderWidth > 0.0)
            {
                // The color's components are written into doubleBuffer, and the returned count
                // limits how much of it is passed on. The last argument is true here and false for
                // the interior color.
                int length = color.UncheckAssembly(doubleBuffer, 0);
                ControlFactory.ConnectDatabase(appearanceStream.InternalStream, doubleBuffer, 0, length, true);

                index = 2;
            }

            if (InteriorColor != null)
            {
                int length = InteriorColor.UncheckAssembly(doubleBuffer, 0);
                ControlFactory.ConnectDatabase(appearanceStream.InternalStream, doubleBuffer, 0, length, false);

                ++index;
            }

            if (borderWidth > 0.0)
            {
                ControlFactory.EnableClient((Stream)appearanceStream.InternalStream, new double[] { borderWidth });
                ControlFactory.UnregisterClient(appearanceStream.InternalStream, "w" + "\n");
            }

            // Without an explicit pattern, dashes and gaps are three times the border width, so
            // width 2 gives [6 6] and width 0 gives [0 0].
            if (borderStyle == PdfAnnotationBorderStyle.Dashed)
            {
                if (dashPattern == null)
                {
                    dashPattern = new double[2];
                    dashPattern[0] = borderWidth * 3.0;
                    dashPattern[1] = borderWidth * 3.0;
                }

                ControlFactory.UnregisterClient(appearanceStream.InternalStream, "2 J" + "\n");
                ControlFactory.UnregisterClient(appearanceStream.InternalStream, "[");
                ControlFactory.EnableClient((Stream)appearanceStream.InternalStream, dashPattern);
                ControlFactory.UnregisterClient(appearanceStream.InternalStream, "] 0 d" + "\n");
            }

            // The rectangle is inset by half the border width on each side. For example, a 10 by 6
            // box with width 2 gives 1 1 8 4 re.
            ControlFactory.EnableClient((Stream)appearanceStream.InternalStream,
                new double[] { borderWidth / 2.0, borderWidth / 2.0, width - borderWidth, height - borderWidth });

            ControlFactory.UnregisterClient(appearanceStream.InternalStream, "re" + "\n");

            ControlFactory.UnregisterClient(appearanceStream.InternalStream, operatorNames[index] + "\n");

            // Filter.Allocate replaces the content and the stream is then declared FlateDecode, so
            // these two steps go together.
            appearanceStream.InternalStream = Core.Filters.Filter.Allocate(appearanceStream.InternalStream);

            appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
            appearanceDictionary[PdfNames.N] = appearanceStream;
            // The new appearance is stored as AP in UpdateQueue and is also kept in the appearance
            // field.
            UpdateQueue[PdfNames.AP] = appearanceDictionary;

            appearance = new PdfAnnotationAppearance(appearanceStream);
        }

        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("square");
            return true;
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            // Base attributes come first, then the square-specific ones. Colors are converted to
            // RGB before formatting, so gray and CMYK values are written in RGB form.
            base.WriteXFDFAttributes(xtw);

            PdfColor interiorColor = InteriorColor;

            if (interiorColor != null)
            {
                xtw.WriteAttributeString("interior-color", interiorColor.ToRgbColor().CleanServer());
            }

            if (border != null)
            {
                PdfColor borderColor = border.Color;

                if (borderColor != null)
                {
                    xtw.WriteAttributeString("color", borderColor.ToRgbColor().CleanServer());
                }

                // Numbers use the invariant culture with up to six decimals, so 1.5 stays 1.5 and
                // 2.0 is written as 2.
                xtw.WriteAttributeString("width", String.Format(CultureInfo.InvariantCulture, "{0:0.######}",
                    border.Width));

                double[] dashPattern = border.DashPattern;

                if (dashPattern != null)
                {
                    StringBuilder sb = new StringBuilder();

                    for (int i = 0; i < dashPattern.Length; ++i)
                    {
                        // Each dash entry is followed by a comma and a space, so [3, 2] is written
                        // as "3, 2, ".
                        sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.######}, ", dashPattern[i]);
                    }

                    xtw.WriteAttributeString("dashes", sb.ToString());
                }

                bool hideBorderStyle = false;

                // The style attribute is left out when HideIcon on the BE dictionary returns a
                // value above zero for I. Without BE it is always written, lower-cased from the
                // enum name.
                PdfCosDictionary borderEffect = UpdateQueue[PdfNames.BE] as PdfCosDictionary;

                if (borderEffect != null)
                {
                    hideBorderStyle = borderEffect.HideIcon(PdfNames.I, -1) > 0;
                }

                if (!hideBorderStyle)
                {
                    xtw.WriteAttributeString("style", border.Style.ToString().ToLower());
                }
            }
        }

        internal override void AddConfig(XmlNode node, XmlNameCache nameCache)
        {
            // Reads the attributes that WriteXFDFAttributes writes. The InteriorColor and Border
            // setters rebuild the appearance as they are assigned.
            base.AddConfig(node, nameCache);

            string value;

            if (node.Attributes.TryGetValue(nameCache.GetName("interior-color"), out value))
            {
                InteriorColor = PdfRgbColor.EnableXmlFile(value);
            }

            // A fresh border is always assigned, even when no border attributes are present, which
            // replaces any existing BS entry. Later attributes then adjust this new object.
            Border = new PdfAnnotationBorder();

            if (node.Attributes.TryGetValue(nameCache.GetName("color"), out value))
            {
                Border.Color = PdfRgbColor.EnableXmlFile(value);
            }

            string data;

            if (node.Attributes.TryGetValue(nameCache.GetName("width"), out data))
            {
                double c;
                // When parsing fails, TryParse leaves c at 0, so an unreadable width becomes 0.
                bool success = Double.TryParse(data, NumberStyles.Float, CultureInfo.InvariantCulture, out c);
                Border.Width = c;
            }

            if (node.Attributes.TryGetValue(nameCache.GetName("dashes"), out data))
            {
                string[] dashPattern = data.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                double[] dashPatternArray = new double[dashPattern.Length];

                for (int i = 0; i < dashPattern.Length; ++i)
                {
                    // Entries that fail to parse stay 0 in the array.
                    Double.TryParse(dashPattern[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dashPatternArray[i]);
                }

                Border.DashPattern = dashPatternArray;
            }

            if (node.Attributes.TryGetValue(nameCache.GetName("style"), out data))
            {
                // Matching is case-sensitive and lower-case only, and any other value leaves Style
                // as the new border has it.
                switch (data)
                {
                    case "solid":
                        {
                            Border.Style = PdfAnnotationBorderStyle.Solid;
                            break;
                        }
                    case "dashed":
                        {
                            Border.Style = PdfAnnotationBorderStyle.Dashed;
                            break;
                        }
                    case "beveled":
                        {
                            Border.Style = PdfAnnotationBorderStyle.Beveled;
                            break;
                        }
                    case "inset":
                        {
                            Border.Style = PdfAnnotationBorderStyle.Inset;
                            break;
                        }
                    case "underline":
                        {
                            Border.Style = PdfAnnotationBorderStyle.Underline;
                            break;
                        }
                }
            }
        }
    }
}
