/*
 * Builds and edits a PDF square annotation: the public constructor seeds the subtype, a unit
 * rectangle and a colour entry, while the internal one wraps an existing dictionary and its BS
 * border dictionary. Changing the interior colour, setting a non-null border or setting the
 * rectangle calls ShowNode, whose override regenerates the form XObject used as the normal
 * appearance from the rectangle size, rotation, opacity, border and colours. WriteXFDFStartElement
 * and WriteXFDFAttributes emit a square element for XFDF, and SplitPartition reads the same
 * attribute names back, so the formats the writer uses for width, dashes and style are the ones
 * the reader parses.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Wpf;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Defines the square annotation that displays a rectangle on the page.
    /// </summary>
    public class PdfSquareAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Defines the default border style.
        /// </summary>
        protected PdfAnnotationBorder border;

        /// <summary>
        /// Creates new instance of the <see cref="PdfSquareAnnotation"/> class.
        /// </summary>
        public PdfSquareAnnotation()
        {
            // Seeds the entries a new square needs: subtype Square, a 1 by 1 rectangle at the
            // origin, and C set to the RGB components 1, 0, 0, which is red.
            SearchConnection[PdfNames.Subtype] = PdfNames.Square;
            SearchConnection[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            SearchConnection[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });

            annotationType = PdfAnnotationType.Square;

            // Builds the first appearance once the rectangle exists, since the ShowNode override
            // reads it through RemoveContext.
            ShowNode(true);
        }

        /// <summary>
        /// Creates new instance of the <see cref="PdfSquareAnnotation"/> class.
        /// </summary>
        internal PdfSquareAnnotation(PdfCosDictionary annotationDictionary)
            : base(annotationDictionary)
        {
            annotationType = PdfAnnotationType.Square;

            // BS is optional; when it is missing or not a dictionary, border stays null and
            // ShowNode then draws with zero width and the solid style.
            PdfCosDictionary borderDictionary = annotationDictionary[PdfNames.BS] as PdfCosDictionary;

            if (borderDictionary != null)
            {
                border = new PdfAnnotationBorder(borderDictionary);
                // Each border held by this class gets LoadDisk set to this annotation, here and in
                // the Border setter.
                border.LoadDisk = this;
            }
        }

        /// <summary>
        /// Specifies the interior color.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor color = null;

                // An IC entry that is absent or not an array makes the getter return null.
                PdfCosArray colorArray = SearchConnection[PdfNames.IC] as PdfCosArray;

                if (colorArray != null)
                {
                    double[] components = colorArray.CloneView();

                    // The component count picks the colour model: 1 is gray, 3 is RGB, 4 is CMYK,
                    // and any other count returns null.
                    switch (components.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(components[0]);
                            break;
                        case 3:
                            // RGB components in 0..1 are scaled to bytes with rounding, e.g. 0.5
                            // gives 255 * 0.5 + 0.5 = 128.
                            color = new PdfRgbColor((byte)(255 * components[0] + 0.5), (byte)(255 * components[1] + 0.5), (byte)(255 * components[2] + 0.5));
                            break;
                        case 4:
                            color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                            break;
                    }
                }

                return color;
            }

            set
            {
                if (InteriorColor != value)
                {
                    if (value != null)
                    {
                        // Only gray, RGB and CMYK colours are accepted, the same three models the
                        // getter can read back.
                        if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                            throw new ArgumentOutOfRangeException("value", "Unsupported color type.");

                        double[] components = value.HideDialog;
                        SearchConnection[PdfNames.IC] = new PdfCosArray(components);
                    }
                    else
                    {
                        // Null clears the interior, so the rebuilt appearance sets no fill colour.
                        SearchConnection[PdfNames.IC] = null;
                    }

                    // Reached only when the value differs from the current one, regenerating the
                    // appearance with the new fill.
                    ShowNode(true);
                }
            }
        }

        /// <summary>
        /// Specifies the border style.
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
                    // Stores the border's AttachEmulator value as the BS entry and redraws with
                    // the border's width, style and dashes.
                    SearchConnection[PdfNames.BS] = border.AttachEmulator;
                    border.LoadDisk = this;
                    ShowNode(true);
                }
                else
                {
                    // A null border calls BuildActivator with "BS" and does not redraw, so the old
                    // appearance stays until ShowNode runs again.
                    SearchConnection.BuildActivator("BS");
                }
            }
        }

        /// <summary>
        /// Specifies the rectangle.
        /// </summary>
        internal override PdfStandardRectangle RemoveContext
        {
            get
            {
                return base.RemoveContext;
            }

            set
            {
                // Every new rectangle triggers a redraw, because the bounding box and the drawn
                // rectangle come from its width and height.
                base.RemoveContext = value;
                ShowNode(true);
            }
        }

        /// <summary>
        /// Builds a new form XObject on each call and installs it as the normal appearance in AP
        /// and in the appearance field; it does nothing while isInitialization is set.
        /// </summary>
        internal override void ShowNode(bool handlerHeader)
        {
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

            string textContent = "";

            // An opacity from 0 up to but not including 1 adds an ExtGState named GS1 that sets
            // both stroke (CA) and fill (ca) alpha, and the content starts with /GS1 gs; an
            // opacity of 1 or more, or below 0, writes no state.
            if (Opacity < 1 && Opacity >= 0)
            {
                PdfCosDictionaryContainer graphicsState = new PdfCosDictionaryContainer();
                graphicsState[PdfNames.Type] = PdfNames.ExtGState;
                graphicsState[PdfNames.CA] = new PdfCosNumber(Opacity);
                graphicsState[PdfNames.ca] = new PdfCosNumber(Opacity);

                PdfCosDictionary graphicsStates = new PdfCosDictionary();
                graphicsStates["GS1"] = graphicsState;
                resources[PdfNames.ExtGState] = graphicsStates;

                textContent = "/GS1 gs\n";
            }

            appearanceStream[PdfNames.Resources] = resources;

            PdfStandardRectangle rect = RemoveContext;
            double width = rect.Width;
            double height = rect.Height;

            int rotation = Rotation;

            // Quarter-turn rotations swap width and height, e.g. a 100 by 50 rectangle at rotation
            // 90 gives BBox [0 0 50 100].
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = rect.Height;
                height = rect.Width;
            }

            double[] boundingBox = new double[]
            {
                0,
                0,
                width,
                height
            };

            appearanceStream[PdfNames.BBox] = new PdfCosArray(boundingBox);

            // PathManager.GenerateIcon derives the Matrix entry from that box and the rotation.
            double[] matrix = PathManager.GenerateIcon(boundingBox, rotation);
            appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrix);

            appearanceStream.InternalStream = new PdfBlockStream();

            // The optional graphics state prefix is written before any colour or path operators.
            PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, textContent);

            string[] paintOperators = new string[]
            {
                "",
                "f",
                "B",
                "S"
            };

            // operatorIndex selects the paint operator written after the rectangle path; it stays
            // 0, an empty operator, when there is neither a border colour with positive width nor
            // an interior colour.
            int operatorIndex = 0;
            double borderWidth = 0;
            PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
            double[] dashPattern = null;

            if (border != null)
            {
                borderWidth = border.Width;
                borderStyle = border.Style;
                dashPattern = border.DashPattern;
            }

            PdfColor borderColor = JoinActivator();
            int borderColorIndex;

            // The border colour from JoinActivator is written only when the border width is
            // positive.
            if (borderColor != null && borderWidth > 0)
            {
                borderColorIndex = borderColor.ToggleAspect(doubleBuffer, 0);
                PackageInvoker.ConnectTemplate(appearanceStream.InternalStream, doubleBuffer, 0, borderColorIndex, true);
                operatorIndex = 2;
            }

            int interiorColorIndex;
            PdfColor interiorColor = InteriorColor;

            if (interiorColor != null)
            {
                interiorColorIndex = interiorColor.ToggleAspect(doubleBuffer, 0);
                PackageInvoker.ConnectTemplate(appearanceStream.InternalStream, doubleBuffer, 0, interiorColorIndex, false);
                operatorIndex++;
            }

            // The w operator is emitted only for a positive width; otherwise the line width is
            // left unset.
            if (borderWidth > 0)
            {
                PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { borderWidth });
                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "w ");
            }

            // A dashed style with no pattern of its own uses a dash and gap each three widths
            // long, e.g. width 2 gives [6 6] 0 d.
            if (borderStyle == PdfAnnotationBorderStyle.Dashed)
            {
                if (dashPattern == null)
                {
                    dashPattern = new double[] { borderWidth * 3, borderWidth * 3 };
                }

                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "[");
                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, " ");
                PackageInvoker.GenerateIcon(appearanceStream.InternalStream, dashPattern);
                PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "] 0 d\n");
            }

            // The rectangle is inset by half the border width on each side so the stroke stays
            // inside the box: width 100, height 50 and border 2 give 1 1 98 48 re.
            PackageInvoker.GenerateIcon(appearanceStream.InternalStream, new double[] { borderWidth / 2, borderWidth / 2, width - borderWidth, height - borderWidth });
            PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, "re");

            PackageInvoker.BatchBuildMethod(appearanceStream.InternalStream, paintOperators[operatorIndex] + "\nQ");

            // The content is passed through Filter.SelectAssistant, and the stream's Filter entry
            // names FlateDecode.
            appearanceStream.InternalStream = Filter.SelectAssistant(appearanceStream.InternalStream);
            appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
            // The stream becomes the N (normal) appearance in a fresh AP dictionary, which
            // replaces any earlier AP entry.
            appearanceDictionary[PdfNames.N] = appearanceStream;
            SearchConnection[PdfNames.AP] = appearanceDictionary;

            appearance = new PdfAnnotationAppearance(appearanceStream);
        }

        /// <inheritdoc />
        protected override bool WriteXFDFStartElement(System.Xml.XmlWriter xtw)
        {
            // Uses the XFDF element name square for this annotation type.
            xtw.WriteStartElement("square");

            return true;
        }

        /// <inheritdoc />
        protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            PdfColor color = InteriorColor;

            if (color != null)
            {
                // Any interior colour model is written in its RGB form via ToRgbColor.
                xtw.WriteAttributeString("interior-color", color.ToRgbColor().ToggleQueue());
            }

            if (border != null)
            {
                PdfColor borderColor = border.Color;

                if (borderColor != null)
                {
                    xtw.WriteAttributeString("color", borderColor.ToRgbColor().ToggleQueue());
                }

                // Width is written with at most two decimals in the invariant culture, e.g. 1.456
                // becomes 1.46 and 2 stays 2.
                xtw.WriteAttributeString("width", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.##}", border.Width));

                double[] dashPattern = border.DashPattern;

                if (dashPattern != null)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();

                    // Each value is followed by a comma, so [3, 2] is written as 3,2, with a
                    // trailing comma that SplitPartition drops.
                    for (int i = 0; i < dashPattern.Length; i++)
                    {
                        sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0},", dashPattern[i]);
                    }

                    xtw.WriteAttributeString("dashes", sb.ToString());
                }

                bool hasBorderEffect = false;
                PdfCosDictionary borderEffect = SearchConnection[PdfNames.BE] as PdfCosDictionary;

                if (borderEffect != null)
                {
                    hasBorderEffect = borderEffect.AddQueue(PdfNames.I, -1) > 0;
                }

                if (!hasBorderEffect)
                {
                    // Style is the lowercased enum name, e.g. Dashed becomes dashed, which matches
                    // the cases SplitPartition accepts.
                    xtw.WriteAttributeString("style", border.Style.ToString().ToLower());
                }
            }
        }

        /// <summary>
        /// Sets annotation attributes.
        /// </summary>
        internal override void SplitPartition(XmlNode element, XmlNameCache resolver)
        {
            // Base attributes are applied first, then the square-specific ones.
            base.SplitPartition(element, resolver);

            string property;

            if (element.Attributes.TryGetValue(resolver.GetName("interior-color"), out property))
            {
                // interior-color is parsed by PdfRgbColor.EnableContext and goes through the
                // InteriorColor setter, which redraws when the colour changes.
                InteriorColor = PdfRgbColor.EnableContext(property);
            }

            // A fresh border replaces any existing one even when the element has no border
            // attributes, so the previous width, dashes and style are not kept.
            Border = new PdfAnnotationBorder();

            if (element.Attributes.TryGetValue(resolver.GetName("color"), out property))
            {
                Border.Color = PdfRgbColor.EnableContext(property);
            }

            if (element.Attributes.TryGetValue(resolver.GetName("width"), out property))
            {
                double width;
                // An unparsable width becomes 0, since TryParse sets its out value to 0 on
                // failure.
                double.TryParse(property, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out width);
                Border.Width = width;
            }

            if (element.Attributes.TryGetValue(resolver.GetName("dashes"), out property))
            {
                // RemoveEmptyEntries drops the empty piece after a trailing comma, so 3,2, yields
                // [3, 2]; an unparsable entry becomes 0.
                string[] strings = property.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                double[] dash = new double[strings.Length];

                for (int i = 0; i < strings.Length; i++)
                {
                    double.TryParse(strings[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dash[i]);
                }

                Border.DashPattern = dash;
            }

            // A missing style leaves property null, which matches no case below, as does any
            // unknown value, so the new border keeps its default style.
            element.Attributes.TryGetValue(resolver.GetName("style"), out property);

            switch (property)
            {
                case "solid":
                    Border.Style = PdfAnnotationBorderStyle.Solid;
                    break;
                case "dashed":
                    Border.Style = PdfAnnotationBorderStyle.Dashed;
                    break;
                case "beveled":
                    Border.Style = PdfAnnotationBorderStyle.Beveled;
                    break;
                case "inset":
                    Border.Style = PdfAnnotationBorderStyle.Inset;
                    break;
                case "underline":
                    Border.Style = PdfAnnotationBorderStyle.Underline;
                    break;
            }
        }
    }
}
