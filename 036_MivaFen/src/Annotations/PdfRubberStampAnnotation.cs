/*
 * Models a rubber stamp annotation whose visible form is generated from its stamp name, color,
 * opacity, rotation and box. The constructor writes the Stamp subtype, the Draft name, a 1 by 1
 * Rect and an RGB red C entry. The StampName, Color, Opacity and DeleteToolbox setters call
 * ToggleStream, and the other three only do so for standard names. Unless isInitialization is set,
 * ToggleStream builds a form from the display name, RGB color and opacity, gives it a BBox and a
 * rotation Matrix, and stores it as the N entry of AP. XFDF support writes a stamp element with
 * color, name and rotation attributes, and reads them back along with Base64 AnnotationAppearance
 * children.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Win;
using System.Xml;
using System.Globalization;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents rubber stamp annotation displaying text or graphics intended to look like it has been stamped on the page with a rubber stamp
    /// </summary>
    public class PdfRubberStampAnnotation : PdfMarkupAnnotation
    {
        #region constructor
        /// <summary>
        /// Creates PdfRubberStampAnnotation instance.
        /// </summary>
        public PdfRubberStampAnnotation()
        {
            this.UnregisterOutline[PdfNames.Subtype] = PdfNames.Stamp;
            this.UnregisterOutline[PdfNames.Name] = PdfNames.Draft; //default name
            this.UnregisterOutline[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            // A three-number C array is read as RGB, so this default is red; the Color getter
            // turns it into a PdfRgbColor of 255, 0, 0.
            this.UnregisterOutline[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });

            annotationType = PdfAnnotationType.RubberStamp;
        }

        // Creates rubber stamp annotation on existing annotation dictionary.
        internal PdfRubberStampAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            annotationType = PdfAnnotationType.RubberStamp;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the stamp name.
        /// </summary>
        public string StampName
        {
            get
            {
                // Substring(1) drops the first character of the Name value, the leading slash of
                // the PDF name, before GenerateToolbar is applied.
                return (PaneAttribute.GenerateToolbar(UnregisterOutline.ClearEditor("Name", "/").Substring(1)));
            }
            set
            {
                // Empty and null names are both rejected, so the Name entry always holds a name
                // with at least one character after the slash.
                if (value == null || value == "")
                {
                    throw new ArgumentNullException("value");
                }
                // The slash is added back here, so StampName reads and writes names without it.
                this.UnregisterOutline[PdfNames.Name] = PdfNames.GetMatchingName("/" + value);
                // Only standard names reset the color, size and appearance; a custom name just
                // changes the Name entry and keeps the current appearance.
                if (PdfRubberStampAnnotationName.IsStandardName(value))
                {
                    this.Color = PdfRubberStampAnnotationName.GetDisplayColorForStandardName(value);
                    // The new size comes from the display name of the standard stamp.
                    PdfSize newSize = ConditionType.SelectSolution(PdfRubberStampAnnotationName.GetDisplayNameForStandardName(value));
                    if (this.visualRectangle != null)
                    {
                        // The left and top corner are kept and the width and height replaced.
                        // DeleteToolbox is recomputed only when the annotation is on a page, and
                        // that assignment goes through the override below, which rebuilds the
                        // appearance a second time.
                        visualRectangle = new PdfVisualRectangle(this.visualRectangle.Left, this.visualRectangle.Top, newSize.Width, newSize.Height);
                        if (this.page != null)
                        {
                            base.DeleteToolbox = BookmarkDictionary.OrderDockingPane(this.visualRectangle, this.page);
                        }
                    }
                    this.ToggleStream(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the level of opacity for this annotation. Valid values are within the range from 0.0 (transparent) to 1.0 (fully opaque).
        /// </summary>
        public override double Opacity
        {
            get
            {
                return base.Opacity;
            }
            set
            {
                // Unchanged values are ignored, and only standard stamps are redrawn, because
                // custom appearances do not come from opacity.
                if (this.Opacity != value)
                {
                    base.Opacity = value;

                    if (PdfRubberStampAnnotationName.IsStandardName(StampName))
                    {
                        this.ToggleStream(true);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the color stamp.
        /// </summary>
        public PdfColor Color
        {
            get
            {
                PdfColor color = null;
                PdfCosArray cA = this.UnregisterOutline[PdfNames.C] as PdfCosArray;
                if (cA != null)
                {
                    double[] colorComponents = cA.ExtractCommand();
                    // The component count picks the color type: 1 gives gray, 3 gives RGB and 4
                    // gives CMYK. Any other count returns null. RGB components are scaled to bytes
                    // and rounded, e.g. 0.5 gives 255 × 0.5 + 0.5 = 128.
                    switch (colorComponents.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(colorComponents[0]);
                            break;
                        case 3:
                            color = new PdfRgbColor((byte)(0xff * colorComponents[0] + 0.5), (byte)(0xff * colorComponents[1] + 0.5), (byte)(0xff * colorComponents[2] + 0.5));
                            break;
                        case 4:
                            color = new PdfCmykColor(colorComponents[0], colorComponents[1], colorComponents[2], colorComponents[3]);
                            break;
                    }
                }
                return color;
            }
            set
            {
                if (value != null)
                {
                    // Only gray, RGB and CMYK can be stored, since those are the only component
                    // counts the getter reads back.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("value", "Stamp color can be be only: PdfGrayColor, PdfRgbColor, PdfCmykColor");
                    }
                    double[] colorComponents = value.ChangePlugin;
                    this.UnregisterOutline[PdfNames.C] = new PdfCosArray(colorComponents);
                }
                else
                {
                    // A null color removes the color; ToggleStream then produces a blank 10 by 10
                    // form.
                    this.UnregisterOutline[PdfNames.C] = null;
                }
                // Unlike the other setters, this one rebuilds the appearance even for custom stamp
                // names.
                this.ToggleStream(true);
            }
        }

        /// <summary>
        /// Changing the box redraws standard stamps so their appearance follows the new size.
        /// </summary>
        internal override PdfStandardRectangle DeleteToolbox
        {
            get
            {
                return base.DeleteToolbox;
            }
            set
            {
                base.DeleteToolbox = value;
                if (PdfRubberStampAnnotationName.IsStandardName(this.StampName))
                {
                    this.ToggleStream(true);
                }
            }
        }

        #endregion

        #region private methods

        private void ChangePackage(bool isModified)
        {
            // Nothing is generated while isInitialization is set, so the appearance is not built
            // from half-loaded values.
            if (isInitialization)
            {
                return;
            }
            hasStandardAppearance = true;
            // "Final Draft" is used when StampName is null, and the text is drawn in upper case.
            string stampTitle = this.StampName ?? "Final Draft";
            string stampText = stampTitle.ToUpper();

            PdfStandardFont standardFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 10);
            // The text form is sized to the rendered text width and the font size, and the string
            // is centered at its middle.
            PdfFormXObject stampPlaceholder = new PdfFormXObject(standardFont.RemoveAssistant(stampText), standardFont.Size);
            PdfStringAppearanceOptions options = new PdfStringAppearanceOptions();
            options.Font = standardFont;
            options.Brush = new PdfBrush(this.Color);
            PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions();
            layoutOptions.X = stampPlaceholder.Width / 2;
            layoutOptions.Y = stampPlaceholder.Height / 2;
            layoutOptions.HorizontalAlign = PdfStringHorizontalAlign.Center;
            layoutOptions.VerticalAlign = PdfStringVerticalAlign.Middle;
            stampPlaceholder.Graphics.DrawString(stampText, options, layoutOptions);
            stampPlaceholder.Graphics.CompressAndClose();

            PdfCosStream appearance = new PdfCosStream();
            appearance[PdfNames.Type] = PdfNames.XObject;
            appearance[PdfNames.Subtype] = PdfNames.Form;
            appearance[PdfNames.FormType] = new PdfCosNumber(1);

            //saving placeholder 
            PdfCosDictionary xobjDictionary = new PdfCosDictionary();
            // The text form is placed in the XObject resources as R0, which the drawing call
            // further down refers to.
            xobjDictionary["R0"] = stampPlaceholder.ContentStreamContainer;

            PdfCosArray procSetArray = new PdfCosArray();
            procSetArray.Add(PdfNames.PDF);

            //saving resources
            PdfCosDictionary resourcesDictionary = new PdfCosDictionary();
            resourcesDictionary[PdfNames.ProcSet] = procSetArray;
            resourcesDictionary[PdfNames.XObject] = xobjDictionary;

            string graphicsStateId = "";
            //saving transparency
            if (this.Opacity < 1 && this.Opacity >= 0)
            {
                PdfCosDictionaryContainer extGState = new PdfCosDictionaryContainer();
                extGState[PdfNames.Type] = PdfNames.ExtGState;
                extGState[PdfNames.CA] = new PdfCosNumber(this.Opacity);
                extGState[PdfNames.ca] = new PdfCosNumber(this.Opacity);
                PdfCosDictionary gs = new PdfCosDictionary();
                gs["TransAnnot1"] = extGState;
                resourcesDictionary[PdfNames.ExtGState] = gs;

                graphicsStateId = "/TransAnnot1 gs\n";
            }

            appearance[PdfNames.Resources] = resourcesDictionary;
            appearance.InternalStream = new PdfBlockStream();

            DirectoryInvoker.ConnectActivity(appearance.InternalStream, graphicsStateId);

            // The box dimensions define the appearance stream’s bounding box (BBox).
            double[] rect = this.DeleteToolbox.RegisterClient();
            // The BBox uses the box size with the origin at zero, e.g. a rect of [100, 200, 50,
            // 260] gives [0, 0, 50, 60].
            double[] bbox = new double[] { 0, 0, Math.Abs(rect[2] - rect[0]), Math.Abs(rect[3] - rect[1]) };

            // For a quarter turn either way, width and height are swapped, so that after the
            // rotation Matrix is applied the form still fits the box.
            if (this.Rotation == 90 || this.Rotation == -90 || this.Rotation == 270 || this.Rotation == -270)
            {
                double h = bbox[2];
                bbox[2] = bbox[3];
                bbox[3] = h;
            }

            appearance[PdfNames.BBox] = new PdfCosArray(bbox);

            //‘Matrix’ transformed appearance is within the bounding box of amended annotation.
            double[] matrix = PluginFactory.RegisterClient(bbox, this.Rotation);
            appearance[PdfNames.Matrix] = new PdfCosArray(matrix);

            // Drawing happens only when a color exists; without one, the stream holds at most the
            // gs line and is not compressed.
            if (this.Color != null)
            {
                //saving color data in stream
                int colorCount = this.Color.ConnectMemory(doubleBuffer, 0);

                PluginFactory.SortSolution(appearance.InternalStream, Color.ColorSpace.EditDatabase);
                PluginFactory.SortControl(appearance.InternalStream, this.Color.ColorSpace, doubleBuffer, 0, colorCount);

                PluginFactory.AttachStream(appearance.InternalStream, this.Color.ColorSpace.EditDatabase);
                PluginFactory.AttachSolution(appearance.InternalStream, this.Color.ColorSpace, doubleBuffer, 0, colorCount);

                PluginFactory.OrderEditor(appearance.InternalStream, 1);
                PluginFactory.DeployLine(appearance.InternalStream, 1, 1, bbox[2] - 2, bbox[3] - 2, 5, 5, 0);
                PluginFactory.EnableTemplate(appearance.InternalStream);
                PluginFactory.DisposeSymbol(appearance.InternalStream, 1, 0, 0, -1, 0, 10);
                PluginFactory.FormatCondition(appearance.InternalStream, "R0", 4, 0,
                                              stampPlaceholder.Width, stampPlaceholder.Height, 0, (bbox[2] - 8) / stampPlaceholder.Width, bbox[3] / stampPlaceholder.Height,
                                              1, 1, false);
                //compress stream and set filter.
                appearance.InternalStream = Filter.FindComponent(appearance.InternalStream);
                // The Filter entry is set only on this path, matching the stream that was
                // compressed just above.
                appearance[PdfNames.Filter] = PdfNames.FlateDecode;
            }


            PdfCosDictionary normalDictionary = new PdfCosDictionary();
            normalDictionary[PdfNames.N] = appearance;
            // The new stream becomes the N entry of a fresh AP dictionary, which replaces any
            // earlier appearance dictionary.
            this.UnregisterOutline[PdfNames.AP] = normalDictionary;
            this.appearance = new PdfAnnotationAppearance(appearance);
        }

        internal override void ToggleStream(bool isModified)
        {
            if (isInitialization)
            {
                return;
            }
            hasStandardAppearance = true;

            // The name falls back to "Final Draft" and is mapped to its display title before
            // drawing.
            string standardName = this.StampName ?? "Final Draft";
            string stampTitle = PdfRubberStampAnnotationName.GetDisplayNameForStandardName(standardName);
            PdfFormXObject appearanceStream;
            if (this.Color != null)
            {
                // The color is converted to RGB for the generated form, so a gray or CMYK stamp is
                // drawn with its RGB equivalent.
                appearanceStream = ConditionType.OrderDockingPane(stampTitle, this.Color.ToRgbColor(), this.Opacity);
            }
            else
            {
                appearanceStream = new PdfFormXObject(10, 10);
            }

            double[] rect = this.DeleteToolbox.RegisterClient();
            // The BBox follows the generated form's own size, not the annotation box; the Matrix
            // then maps it according to Rotation.
            double[] bbox = new double[] { 0, 0, appearanceStream.Width, appearanceStream.Height };
            appearanceStream.CosDictionary[PdfNames.BBox] = new PdfCosArray(bbox);

            //‘Matrix’ transformed appearance is within the bounding box of amended annotation.
            double[] matrix = PluginFactory.RegisterClient(bbox, this.Rotation);
            appearanceStream.CosDictionary[PdfNames.Matrix] = new PdfCosArray(matrix);
            PdfCosDictionary normalDictionary = new PdfCosDictionary();
            normalDictionary[PdfNames.N] = appearanceStream.CosDictionary;
            this.UnregisterOutline[PdfNames.AP] = normalDictionary;
            // Both the AP entry and the appearance field are updated, so they refer to the same
            // stream.
            this.appearance = new PdfAnnotationAppearance(appearanceStream.ContentStreamContainer as PdfCosStream);
        }

        #endregion
        /// <summary>
        /// Write specific xml start element data with data from page. Mostly start element and namespace definition. xmlns:fdf
        /// </summary>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            // Substring(1) removes the leading slash from the PDF name's value to form the element
            // name.
            xtw.WriteStartElement(PdfNames.Stamp.Value.Substring(1));
            return true;
        }

        /// <summary>
        /// Write specific xml annotations atributes.
        /// </summary>
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            if (this.Color != null)
            {
                // The color is always written as RGB, so a CMYK or gray stamp comes back as RGB
                // when read from XFDF.
                xtw.WriteAttributeString("color", this.Color.ToRgbColor().DisposeSymbol());
            }

            // The name is written without its slash; ShowSelection passes it to the StampName
            // setter, which adds the slash back.
            xtw.WriteAttributeString("name", StampName);
            xtw.WriteAttributeString("rotation", Rotation.ToString());
        }

        /// <summary>
        /// Override this method to set annotation specific variables and child nodes. 
        /// It is important that base.WriteXFDFChildNodes(xtw) is called somewhere before writing end element.
        /// </summary>
        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);
        }

        internal override void ShowSelection(MivaFen.Core.Xml.XmlNode xmlDictionary, XmlNameCache nameCache)
        {
            // Base attributes are read first; the stamp's own attributes below then overwrite
            // color, name and rotation through their setters.
            base.ShowSelection(xmlDictionary, nameCache);

            string strColor;
            if (xmlDictionary.Attributes.TryGetValue(nameCache.GetName("color"), out strColor))
            {
                // The color is applied before the name, so a standard name read afterwards
                // replaces this color with its own display color.
                this.Color = PdfRgbColor.RemoveAssistant(strColor);
            }

            string name;
            if (xmlDictionary.Attributes.TryGetValue(nameCache.GetName("name"), out name))
            {
                this.StampName = name;
            }

            string rotate;
            int val;
            if (xmlDictionary.Attributes.TryGetValue(nameCache.GetName("rotation"), out rotate))
            {
                // NumberStyles.Float with the invariant culture accepts values like "90" or "90.0"
                // regardless of the current culture.
                bool parsed = int.TryParse(rotate, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out val);
                this.Rotation = val;
            }

            for (int i = 0; i < xmlDictionary.ChildNodes.Count; i++)
            {
                // Each AnnotationAppearance child is Base64-decoded and written from the start of
                // a new appearance sized to DeleteToolbox. If there are several, the last one
                // becomes the normal appearance.
                if (xmlDictionary.ChildNodes[i].Name.Value == "AnnotationAppearance")
                {
                    byte[] appearanceStreamData = Convert.FromBase64String(xmlDictionary.ChildNodes[i].Content);
                    PdfAnnotationAppearance stampAppearance = new PdfAnnotationAppearance(DeleteToolbox.Width, DeleteToolbox.Height);
                    (stampAppearance.ContentStreamContainer as PdfCosStream).InternalStream.Position = 0;
                    (stampAppearance.ContentStreamContainer as PdfCosStream).InternalStream.Write(appearanceStreamData, 0, appearanceStreamData.Length);
                    this.NormalAppearance = stampAppearance;
                }
            }
        }
    }
}
