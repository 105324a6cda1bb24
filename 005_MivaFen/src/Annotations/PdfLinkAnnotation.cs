/*
 * Models a PDF link annotation. It keeps an action or a destination, a border and a highlight mode
 * in step with the annotation's OrderMenu dictionary, builds the link's normal appearance stream,
 * and converts the link to and from XFDF. The two constructors either start a blank link or
 * rebuild the fields from a loaded dictionary. The Action and Destination setters keep the two
 * targets exclusive, clearing the other one both in its field and in its A or Dest entry. Setting
 * the border or the rectangle calls UpdateAssistant to regenerate the appearance. AddDirectory
 * reads back the nested dest and action elements that the WriteXFDF overrides emit.
 */
namespace MivaFen.Annotations
{
    using System;
    using System.Linq;
    using System.Text;
    using System.IO;
    using System.Xml;
    using System.Globalization;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Security;
    using MivaFen.Core.Filters;
    using MivaFen.Graphics;
    using MivaFen.Actions;
    using MivaFen.Destinations;
    using MivaFen.Outlines;
    using MivaFen.FormFields;
    using MivaFen.Core.Xml;
    using MivaFen.Xamarin.iOS;
    using XmlNode = MivaFen.Core.Xml.XmlNode;

    /// <summary>
    /// Represents a PDF link annotation.
    /// </summary>
    public class PdfLinkAnnotation : PdfAnnotation
    {
        /// <summary>
        /// Wrapper for the A entry, built once when an existing dictionary is loaded and replaced
        /// through the Action setter; null when the link has no action.
        /// </summary>
        private PdfAction action = null;

        /// <summary>
        /// Wrapper for the Dest entry; its concrete type depends on whether Dest holds an array, a
        /// string or a name.
        /// </summary>
        private PdfDestination destination = null;

        /// <summary>
        /// Wrapper for the BS entry; when it is null, UpdateAssistant falls back to the Border
        /// array for the width.
        /// </summary>
        private PdfAnnotationBorder border = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfLinkAnnotation"/> class.
        /// </summary>
        public PdfLinkAnnotation()
        {
            // A new link starts with highlight mode I, which the HighlightStyle getter maps to
            // Invert. The placeholder rectangle is 1 by 1 at the origin, so callers are expected
            // to set the real rectangle through InsertOptions.
            this.OrderMenu[PdfNames.Subtype] = PdfNames.Link;
            this.OrderMenu[PdfNames.H] = PdfNames.I;
            this.OrderMenu[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });

            this.annotationType = PdfAnnotationType.Link;
        }

        /// <summary>
        /// Initialize PdfLinkAnnotation object from node.
        /// </summary>
        /// <param name="nodeInitialized">Prepared PDF compatible node.</param>
        internal PdfLinkAnnotation(PdfCosDictionary nodeInitialized)
            : base(nodeInitialized, true)
        {
            // Reads back the A, Dest and BS entries of a loaded dictionary. Unlike the setters,
            // nothing here clears A when Dest is also present, so a loaded link can expose both an
            // action and a destination.
            PdfCosDictionary nodeData = this.OrderMenu[PdfNames.A] as PdfCosDictionary;
            if (nodeData != null)
            {
                this.action = PdfAction.CreateAction(nodeData);
            }

            PdfCosArray arrayData = this.OrderMenu[PdfNames.Dest] as PdfCosArray;
            if (arrayData != null)
            {
                // A Dest array whose first element is a number is treated as a page-number
                // destination, for example [3 /Fit]. Any other first element, such as a page
                // reference, gives a direct-page destination.
                if (arrayData[0] is PdfCosNumber)
                {
                    this.destination = new PdfPageNumberDestination(arrayData);
                }
                else
                {
                    this.destination = new PdfPageDirectDestination(arrayData);
                }
            }
            else
            {
                // A Dest entry that is a string or a name is a named destination. Both forms are
                // kept as they are in SplitBookmark so they can be written back unchanged.
                PdfCosString stringData = this.OrderMenu[PdfNames.Dest] as PdfCosString;
                if (stringData != null)
                {
                    this.destination = new PdfNamedDestination();
                    (this.destination as PdfNamedDestination).SplitBookmark = stringData;
                }
                else
                {
                    PdfCosName nameData = this.OrderMenu[PdfNames.Dest] as PdfCosName;
                    if (nameData != null)
                    {
                        this.destination = new PdfNamedDestination();
                        (this.destination as PdfNamedDestination).SplitBookmark = nameData;
                    }
                }
            }

            PdfCosDictionary borderStyleDictionary = this.OrderMenu[PdfNames.BS] as PdfCosDictionary;
            if (borderStyleDictionary != null)
            {
                // The border is given a back reference to this annotation through EditAspect, in
                // the same way as the Border setter does.
                this.border = new PdfAnnotationBorder(borderStyleDictionary);
                this.border.EditAspect = this;
            }

            // Set after base construction, so that it overrides any type chosen by the base class
            // for this dictionary.
            this.annotationType = PdfAnnotationType.Link;
        }

        /// <summary>
        /// Gets or sets action that is performed when link is activated.
        /// </summary>
        public PdfAction Action
        {
            get
            {
                return this.action;
            }

            set
            {
                // The comparison is by reference, so setting the same action object again changes
                // nothing. Setting a non-null action removes Dest and the destination field.
                // Setting null removes only A and leaves any destination in place.
                if (this.action != value)
                {
                    this.action = value;
                    if (this.action != null)
                    {
                        this.OrderMenu[PdfNames.A] = (this.action.CosAction);
                        this.OrderMenu[PdfNames.Dest] = null;
                        this.destination = null;
                    }
                    else
                    {
                        this.OrderMenu[PdfNames.A] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets destination that is performed when link is activated.
        /// </summary>
        public PdfDestination Destination
        {
            get
            {
                return this.destination;
            }

            set
            {
                // Mirror of the Action setter. A non-null destination removes A and the action
                // field, while null removes only Dest. Named destinations store their string or
                // name object, and all other kinds store their DeleteAddin object.
                if (this.destination != value)
                {
                    this.destination = value;
                    if (this.destination == null)
                    {
                        this.OrderMenu[PdfNames.Dest] = null;
                    }
                    else
                    {
                        if (this.destination.Type == PdfDestinationType.NamedDestination)
                        {
                            this.OrderMenu[PdfNames.Dest] = (this.destination as PdfNamedDestination).SplitBookmark;
                        }
                        else
                        {
                            this.OrderMenu[PdfNames.Dest] = this.destination.DeleteAddin;
                        }

                        this.OrderMenu[PdfNames.A] = null;
                        this.action = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets link highlight style.
        /// </summary>
        public PdfLinkAnnotationHighlightStyle HighlightStyle
        {
            get
            {
                // Any name other than I, O or P maps to None, and so does a missing value.
                PdfLinkAnnotationHighlightStyle style = PdfLinkAnnotationHighlightStyle.None;

                string name = this.OrderMenu.ReplaceContext("/", "");
                if (name == "I")
                {
                    style = PdfLinkAnnotationHighlightStyle.Invert;
                }
                else if (name == "O")
                {
                    style = PdfLinkAnnotationHighlightStyle.Outline;
                }
                else if (name == "P")
                {
                    style = PdfLinkAnnotationHighlightStyle.Push;
                }

                return style;
            }

            set
            {
                // The stored name is a slash followed by the first letter of the enum member.
                // Invert gives /I, Outline gives /O, Push gives /P and None gives /N. This relies
                // on the four member names starting with different letters.
                this.OrderMenu[PdfNames.H] = new PdfCosName("/" + value.ToString().Substring(0, 1));
            }
        }

        /// <summary>
        /// Gets or sets annotation border.
        /// </summary>
        public PdfAnnotationBorder Border
        {
            get
            {
                return this.border;
            }

            set
            {
                // The setter does not compare with the current value, so assigning any non-null
                // border rewrites BS and rebuilds the appearance, even when it is the same object.
                this.border = value;
                if (this.border != null)
                {
                    this.OrderMenu[PdfNames.BS] = this.border.ResolveServer;
                    this.border.EditAspect = this;
                    UpdateAssistant(true);
                }
                else
                {
                    // A null border removes the BS entry through RegisterLine but does not rebuild
                    // the appearance, so the previous border drawing stays in AP until the next
                    // rebuild.
                    this.OrderMenu.RegisterLine("BS");
                }
            }
        }

        /// <summary>
        /// Gets or sets bounding rectangle of this annotation in the unrotated user space.
        /// </summary>
        internal override PdfStandardRectangle InsertOptions
        {
            get
            {
                return base.InsertOptions;
            }

            set
            {
                // The appearance BBox is derived from this rectangle, so every rectangle change
                // has to regenerate the stream.
                base.InsertOptions = value;
                UpdateAssistant(true);
            }
        }

        /// <summary>
        /// Updates annotation appearance.
        /// </summary>
        /// <param name="editionRequired">Update required.</param>
        internal override void UpdateAssistant(bool editionRequired)
        {
            // No appearance is built while the isInitialization flag is set.
            if (this.isInitialization) return;

            // Builds a Form XObject whose only resource is the PDF procedure set, because the
            // content uses nothing but path and colour operators.
            PdfCosStream appearanceStream = new PdfCosStream();
            appearanceStream[PdfNames.Type] = PdfNames.XObject;
            appearanceStream[PdfNames.Subtype] = PdfNames.Form;
            appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray procSetArray = new PdfCosArray();
            procSetArray.Add(PdfNames.PDF);

            PdfCosDictionary resourceDictionary = new PdfCosDictionary();
            resourceDictionary[PdfNames.ProcSet] = procSetArray;
            appearanceStream[PdfNames.Resources] = resourceDictionary;

            PdfStandardRectangle spaceRectangle = InsertOptions;
            double width = spaceRectangle.Width;
            double height = spaceRectangle.Height;
            int editor = Rotation;
            // Only quarter turns swap the sides. A 100 by 20 rectangle at rotation 90 gets the
            // BBox [0 0 20 100], while at rotation 180 it keeps [0 0 100 20].
            if (editor == 90 || editor == -90 || editor == 270 || editor == -270)
            {
                width = spaceRectangle.Height;
                height = spaceRectangle.Width;
            }

            double[] formRectangle = new double[4] { 0, 0, width, height };
            appearanceStream[PdfNames.BBox] = new PdfCosArray(formRectangle);

            // The form matrix comes from FileManager.DisconnectForm, using the box and the
            // rotation computed above.
            double[] formMatrix = FileManager.DisconnectForm(formRectangle, editor);
            appearanceStream[PdfNames.Matrix] = new PdfCosArray(formMatrix);

            appearanceStream.InternalStream = new PdfBlockStream();

            double borderWidth = 0;
            PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
            double[] borderDash = null;

            // The BS settings win. Without them, only the third element of a Border array is used,
            // as the width. The style then stays Solid and no dash pattern is set.
            if (this.border != null)
            {
                borderWidth = this.border.Width;
                borderStyle = this.border.Style;
                borderDash = this.border.DashPattern;
            }
            else
            {
                PdfCosArray borderArray = this.OrderMenu[PdfNames.Border] as PdfCosArray;
                if (borderArray != null)
                {
                    if (borderArray.Length >= 3)
                    {
                        borderWidth = borderArray.GetElementAsNumber(2);
                    }
                }
            }

            PdfColor borderColor = base.DisableConfig();

            // A stroke is drawn only when a colour is present and the width is positive. Otherwise
            // the stream stays empty, and the link still gets an appearance with nothing painted.
            if (borderColor != null && borderWidth > 0)
            {
                // The index returned by ChangeResource is passed to BatchBuildLine together with
                // the same shared doubleBuffer, so these two calls must stay together and in this
                // order.
                int ndx = borderColor.ChangeResource(this.doubleBuffer, 0);
                NodeEditor.BatchBuildLine(appearanceStream.InternalStream, this.doubleBuffer, 0, ndx, true);

                // Each operand array written through DisconnectForm is followed by its operator
                // through NavigateProcess. This pair sets the line width.
                NodeEditor.DisconnectForm((Stream)appearanceStream.InternalStream, new double[] { borderWidth });
                NodeEditor.NavigateProcess(appearanceStream.InternalStream, "w");
                if (borderStyle == PdfAnnotationBorderStyle.Underline)
                {
                    // An underline is a single line at half the border width above the bottom
                    // edge, so that the whole stroke stays inside the box. With width 2 on a 100
                    // by 20 box, the line runs from (0, 1) to (100, 1).
                    NodeEditor.DisconnectForm((Stream)appearanceStream.InternalStream, new double[] { 0, borderWidth / 2 });
                    NodeEditor.NavigateProcess(appearanceStream.InternalStream, "m");
                    NodeEditor.DisconnectForm((Stream)appearanceStream.InternalStream, new double[] { width, borderWidth / 2 });
                    NodeEditor.NavigateProcess(appearanceStream.InternalStream, "l");
                }
                else
                {
                    if (borderStyle == PdfAnnotationBorderStyle.Dashed)
                    {
                        // When no dash pattern is given, the dashes and gaps default to three
                        // times the width. A width of 2 gives [6 6] with phase 0.
                        if (borderDash == null)
                        {
                            borderDash = new double[2] { 3 * borderWidth, 3 * borderWidth };
                        }

                        NodeEditor.NavigateProcess(appearanceStream.InternalStream, "[");
                        NodeEditor.DisconnectForm((Stream)appearanceStream.InternalStream, borderDash);
                        NodeEditor.NavigateProcess(appearanceStream.InternalStream, "]");
                        NodeEditor.DisconnectForm((Stream)appearanceStream.InternalStream, new double[] { 0 });
                        NodeEditor.NavigateProcess(appearanceStream.InternalStream, "d");
                    }

                    // The rectangle is inset by half the stroke width so the stroke stays inside
                    // the BBox. Width 2 on a 100 by 20 box gives the rectangle 1 1 98 18.
                    NodeEditor.DisconnectForm((Stream)appearanceStream.InternalStream, new double[] { borderWidth / 2, borderWidth / 2, width - borderWidth, height - borderWidth });
                    NodeEditor.NavigateProcess(appearanceStream.InternalStream, "re");
                }

                NodeEditor.NavigateProcess(appearanceStream.InternalStream, "S");
            }

            // The content built so far is replaced by the stream that Filter.BatchBuildTreeNode
            // returns. The Filter entry below declares FlateDecode, so readers will inflate those
            // bytes.
            appearanceStream.InternalStream = Filter.BatchBuildTreeNode(appearanceStream.InternalStream);

            appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary streamDictionary = new PdfCosDictionary();
            // Only the normal (N) appearance is produced, and the new AP dictionary replaces any
            // AP already present.
            streamDictionary[PdfNames.N] = appearanceStream;

            this.OrderMenu[PdfNames.AP] = streamDictionary;

            this.appearance = new PdfAnnotationAppearance(appearanceStream);
        }

        /// <summary>
        /// Write node data to XML stream.
        /// </summary>
        /// <param name="xtw">XML stream.</param>
        /// <returns>True if node should be written; otherwise false.</returns>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            // Returning true tells the caller that the link element has been opened and the rest
            // of the node should be written.
            xtw.WriteStartElement("link");
            return true;
        }

        /// <summary>
        /// Write node attributes to XML stream.
        /// </summary>
        /// <param name="xtw">XML stream.</param>
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            // The color, width, dashes and style attributes are written only when a BS border
            // object exists. A link that has only a Border array writes none of them.
            if (this.border != null)
            {
                PdfColor color = this.border.Color;
                if (color != null)
                {
                    xtw.WriteAttributeString("color", color.ToRgbColor().FreeAddin());
                }

                // Numbers are formatted with the invariant culture so that AddDirectory can parse
                // them back regardless of the current locale.
                xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0}", this.border.Width));

                double[] dash = this.border.DashPattern;
                if (dash != null)
                {
                    StringBuilder builder = new StringBuilder();

                    // The dash values are appended with commas between them, as reading splits on
                    // commas.
                    for (int i = 0; i < dash.Length; i++)
                    {
                        if (i > 0)
                        {
                            builder.Append(',');
                        }
                        builder.AppendFormat(CultureInfo.InvariantCulture, "{0}", dash[i]);
                    }

                    xtw.WriteAttributeString("dashes", builder.ToString());
                }

                // The style is lower-cased, for example Dashed becomes dashed, which matches the
                // lower-case cases that AddDirectory reads.
                xtw.WriteAttributeString("style", this.border.Style.ToString().ToLower());
            }

            // The highlight style is written with its enum name, such as Invert, which matches the
            // capitalised cases in AddDirectory. It is written even when there is no border.
            xtw.WriteAttributeString("highlightstyle", this.HighlightStyle.ToString());
        }

        /// <summary>
        /// Write node child nodes to XML stream.
        /// </summary>
        /// <param name="xtw">XML stream.</param>
        /// <param name="pageNumber">Page number.</param>
        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);
            // The destination and the action are written as separate dest and action elements.
            // Each one contains the element produced by its helper, so an action ends up as action
            // nested inside action, and AddDirectory unwraps that nesting.
            if (this.Destination != null)
            {
                xtw.WriteStartElement("dest");
                this.WriteXfdfDestination(xtw, this.Destination);
                xtw.WriteEndElement();
            }

            if (this.Action != null)
            {
                xtw.WriteStartElement("action");
                this.WriteXfdfAction(xtw, this.Action);
                xtw.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes one destination element. Names and strings become goto with a name attribute.
        /// Page destinations become an element named after the zoom mode, with a page attribute and
        /// the coordinates that mode uses.
        /// </summary>
        private void WriteXfdfDestination(XmlWriter writer, PdfDestination linkDestination)
        {
            // The DeleteAddin object decides the form. For page destinations, it is neither a name
            // nor a string, so execution falls through to the page-based output.
            PdfCosObject obj = linkDestination.DeleteAddin;
            PdfCosName nameData = obj as PdfCosName;
            if (nameData != null)
            {
                writer.WriteStartElement("goto");
                writer.WriteAttributeString("name", nameData.Value);
                writer.WriteEndElement();
                return;
            }

            PdfCosString stringData = obj as PdfCosString;
            if (stringData != null)
            {
                writer.WriteStartElement("goto");
                writer.WriteAttributeString("name", stringData.Value);
                writer.WriteEndElement();
                return;
            }

            int nextIndex = 0;
            PdfPageDirectDestination directDestination = null;
            PdfPage page = null;

            PdfPageNumberDestination numberDestination = linkDestination as PdfPageNumberDestination;
            if (numberDestination != null)
            {
                // A page-number destination already holds its number. A direct destination is
                // resolved to the page's position with IndexOf, which is zero-based, so the
                // document's third page is written as 2.
                nextIndex = numberDestination.PageNumber;
            }
            else
            {
                directDestination = linkDestination as PdfPageDirectDestination;
                if (directDestination.Page != null)
                {
                    page = directDestination.Page;
                    nextIndex = page.Document.Pages.IndexOf(page);
                    // The page is detached from the destination while the element is written. It
                    // is re-attached after the element is closed, and SplitCommand on the
                    // DeleteAddin object is then set to false.
                    directDestination.Page = null;
                }
            }

            PdfPageDestination destination = linkDestination as PdfPageDestination;

            writer.WriteStartElement(destination.ZoomMode.ToString());
            writer.WriteAttributeString("page", (nextIndex).ToString());
            // Only the coordinates each mode uses are written. XYZ writes left, top and zoom, FitR
            // writes all four sides, and FitH, FitV, FitBH and FitBV write one coordinate each.
            // Any other mode writes only page.
            switch (destination.ZoomMode)
            {
                case PdfDestinationZoomMode.XYZ:
                    writer.WriteAttributeString("left", string.Format(CultureInfo.InvariantCulture, "{0}", destination.Left));
                    writer.WriteAttributeString("top", string.Format(CultureInfo.InvariantCulture, "{0}", destination.Top));
                    writer.WriteAttributeString("zoom", string.Format(CultureInfo.InvariantCulture, "{0}", destination.Zoom));
                    break;
                case PdfDestinationZoomMode.FitH:
                    writer.WriteAttributeString("top", string.Format(CultureInfo.InvariantCulture, "{0}", destination.Top));
                    break;
                case PdfDestinationZoomMode.FitV:
                    writer.WriteAttributeString("left", string.Format(CultureInfo.InvariantCulture, "{0}", destination.Left));
                    break;
                case PdfDestinationZoomMode.FitR:
                    writer.WriteAttributeString("left", string.Format(CultureInfo.InvariantCulture, "{0}", destination.Left));
                    writer.WriteAttributeString("bottom", string.Format(CultureInfo.InvariantCulture, "{0}", destination.Bottom));
                    writer.WriteAttributeString("right", string.Format(CultureInfo.InvariantCulture, "{0}", destination.Right));
                    writer.WriteAttributeString("top", string.Format(CultureInfo.InvariantCulture, "{0}", destination.Top));
                    break;
                case PdfDestinationZoomMode.FitBH:
                    writer.WriteAttributeString("top", string.Format(CultureInfo.InvariantCulture, "{0}", destination.Top));
                    break;
                case PdfDestinationZoomMode.FitBV:
                    writer.WriteAttributeString("left", string.Format(CultureInfo.InvariantCulture, "{0}", destination.Left));
                    break;
            }

            writer.WriteEndElement();

            if (directDestination != null)
            {
                directDestination.Page = page;
                directDestination.DeleteAddin.SplitCommand = false;
            }
        }

        private void WriteXfdfAction(XmlWriter writer, PdfAction linkAction)
        {
            // The action type is taken from the action dictionary with ReplaceContext, and the
            // matching XFDF element is written inside an extra action wrapper. Types other than
            // the five handled here leave that wrapper empty.
            writer.WriteStartElement("action");
            string actionType = linkAction.CosAction.ReplaceContext("/", "");
            if (actionType == "GoTo")
            {
                // A GoTo action is written as goto containing dest, and has no name attribute.
                // ReadXfdfAction relies on that missing attribute to tell it apart from a named
                // action, which is written as goto with a name.
                writer.WriteStartElement("goto");
                writer.WriteStartElement("dest");
                PdfGoToAction goToAction = linkAction as PdfGoToAction;
                if (goToAction.Destination != null)
                {
                    this.WriteXfdfDestination(writer, goToAction.Destination);
                }

                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            else if (actionType == "GoToR")
            {
                PdfRemoteGoToAction goToRemote = linkAction as PdfRemoteGoToAction;

                writer.WriteStartElement("gotor");

                // The flag is written as the lower-case words true or false, because the reader
                // accepts only the exact text true.
                writer.WriteAttributeString("new_window", goToRemote.NewWindow ? "true" : "false");
                writer.WriteStartElement("dest");
                if (goToRemote.Destination != null)
                {
                    this.WriteXfdfDestination(writer, goToRemote.Destination);
                }

                writer.WriteEndElement();
                writer.WriteStartElement("filespec");
                writer.WriteAttributeString("name", goToRemote.FileName);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
            else if (actionType == "Launch")
            {
                PdfLaunchAction launchAction = linkAction as PdfLaunchAction;

                writer.WriteStartElement("launch");
                writer.WriteStartElement("filespec");
                writer.WriteAttributeString("name", launchAction.FileName);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            else if (actionType == "URI")
            {
                PdfUriAction uriAction = linkAction as PdfUriAction;
                writer.WriteStartElement("uri");
                writer.WriteAttributeString("name", uriAction.URI);
                writer.WriteEndElement();
            }
            else if (actionType == "Named")
            {
                PdfNamedAction nameAction = linkAction as PdfNamedAction;
                writer.WriteStartElement("goto");
                // The named action is written with the enum member's name.
                writer.WriteAttributeString("name", nameAction.NamedAction.ToString());
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        internal override void AddDirectory(XmlNode node, XmlNameCache nameCache)
        {
            // The base attributes are read first. A fresh border is then always assigned, which
            // through the Border setter writes BS and rebuilds the appearance, even if the node
            // has no border attributes.
            base.AddDirectory(node, nameCache);

            this.Border = new PdfAnnotationBorder();
            string paletteData;
            if (node.Attributes.TryGetValue(nameCache.GetName("color"), out paletteData))
            {
                this.Border.Color = PdfRgbColor.InsertWindow(paletteData);
            }

            string widthData;
            double width;
            if (node.Attributes.TryGetValue(nameCache.GetName("width"), out widthData))
            {
                // A failed parse leaves width at 0 and still stores it, so width="abc" gives a
                // zero-width border, and UpdateAssistant then draws no stroke.
                double.TryParse(widthData, NumberStyles.Float, CultureInfo.InvariantCulture, out width);
                this.Border.Width = width;
            }

            string dashesData;
            string[] locationData;
            double[] lineData;

            if (node.Attributes.TryGetValue(nameCache.GetName("dashes"), out dashesData))
            {
                // Empty entries are dropped and unparsable entries become 0, so "3,,1.5" gives [3,
                // 1.5] and "3,x" gives [3, 0].
                locationData = dashesData.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                lineData = new double[locationData.Length];
                for (int i = 0; i < locationData.Length; i++)
                {
                    double.TryParse(locationData[i], NumberStyles.Float, CultureInfo.InvariantCulture, out lineData[i]);
                }

                this.Border.DashPattern = lineData;
            }

            string styleData;
            node.Attributes.TryGetValue(nameCache.GetName("style"), out styleData);
            // A missing or unknown style matches no case, so the new border keeps whatever style
            // it was created with. The same holds for the highlight style below.
            switch (styleData)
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

            string hightlightData;
            node.Attributes.TryGetValue(nameCache.GetName("highlightstyle"), out hightlightData);

            switch (hightlightData)
            {
                case "None":
                    this.HighlightStyle = PdfLinkAnnotationHighlightStyle.None;
                    break;
                case "Invert":
                    this.HighlightStyle = PdfLinkAnnotationHighlightStyle.Invert;
                    break;
                case "Outline":
                    this.HighlightStyle = PdfLinkAnnotationHighlightStyle.Outline;
                    break;
                case "Push":
                    this.HighlightStyle = PdfLinkAnnotationHighlightStyle.Push;
                    break;
            }

            // Child elements are handled in document order, so a later dest or action can override
            // an earlier one. For example, an action after a dest clears the destination through
            // the Action setter.
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                if (node.ChildNodes[i].Name.Value == "dest")
                {
                    if (node.ChildNodes[i].ChildNodes.Count > 0)
                    {
                        PdfCosObject cosDest = this.ReadXfdfDestination(node.ChildNodes[i].ChildNodes[0], nameCache);
                        // The destination is stored into the COS dictionary and the destination
                        // field; a non-null destination clears the action.
                        this.OrderMenu[PdfNames.Dest] = cosDest;
                        // Because the reader builds every page destination as a page-number
                        // destination, an array here is always wrapped in
                        // PdfPageNumberDestination.
                        this.destination = null;
                        if (cosDest is PdfCosArray)
                        {
                            this.destination = new PdfPageNumberDestination(cosDest as PdfCosArray);
                        }
                        else if (cosDest is PdfCosString)
                        {
                            this.destination = new PdfNamedDestination();
                            (this.destination as PdfNamedDestination).SplitBookmark = cosDest as PdfCosString;
                        }
                        else if (cosDest is PdfCosName)
                        {
                            this.destination = new PdfNamedDestination();
                            (this.destination as PdfNamedDestination).SplitBookmark = cosDest as PdfCosName;
                        }

                        // When ReadXfdfDestination returns null, for instance for a goto with an
                        // empty name, Dest is left removed and any action is kept.
                        if (this.destination != null)
                        {
                            this.OrderMenu[PdfNames.A] = null;
                            this.action = null;
                        }
                    }
                }

                if (node.ChildNodes[i].Name.Value == "action")
                {
                    if (node.ChildNodes[i].ChildNodes.Count > 0)
                    {
                        // The first child is the inner action wrapper written by WriteXfdfAction,
                        // and ReadXfdfAction reads that wrapper's first child. Assigning through
                        // the Action setter clears Dest for a non-null action, and removes A when
                        // the result is null.
                        PdfAction action = this.ReadXfdfAction(node.ChildNodes[i].ChildNodes[0], nameCache);
                        this.Action = action;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the dictionary-level value for one destination element. A goto element gives a
        /// page name or a string, the zoom-mode elements give a page-number destination's object,
        /// and any other element gives null.
        /// </summary>
        private PdfCosObject ReadXfdfDestination(XmlNode node, XmlNameCache nameCache)
        {
            PdfCosObject obj = null;
            PdfPageNumberDestination destination = new PdfPageNumberDestination();

            string pageNumberData;
            string leftData;
            string bottomData;
            string rightData;
            string topData;

            switch (node.Name.Value)
            {
                case "goto":
                    node.Attributes.TryGetValue(nameCache.GetName("name"), out pageNumberData);
                    if (!string.IsNullOrEmpty(pageNumberData))
                    {
                        // The four navigation words map to predefined names. Any other text
                        // becomes a string, so name="Chapter1" yields the string Chapter1.
                        switch (pageNumberData)
                        {
                            case "first":
                                obj = PdfNames.FirstPage;
                                break;
                            case "last":
                                obj = PdfNames.LastPage;
                                break;
                            case "next":
                                obj = PdfNames.NextPage;
                                break;
                            case "prev":
                                obj = PdfNames.PrevPage;
                                break;
                            default:
                                obj = new PdfCosString(pageNumberData);
                                break;
                        }
                    }
                    break;
                case "Fit":
                case "XYZ":
                case "FitH":
                case "FitV":
                case "FitR":
                case "FitB":
                case "FitBH":
                case "FitBV":
                    if (node.Attributes.TryGetValue(nameCache.GetName("page"), out pageNumberData))
                    {
                        int pageNumber;
                        // A missing or unparsable page attribute leaves the page number at its
                        // default, and a failed parse stores 0.
                        int.TryParse(pageNumberData, NumberStyles.Float, CultureInfo.InvariantCulture, out pageNumber);
                        destination.PageNumber = pageNumber;
                    }

                    PdfDestinationZoomMode zoomMode = PdfDestinationZoomMode.XYZ;
                    // The element name is parsed case-insensitively as a zoom mode. If parsing
                    // fails, the destination keeps its existing mode.
                    if (Enum.TryParse<PdfDestinationZoomMode>(node.Name.Value, true, out zoomMode))
                    {
                        destination.ZoomMode = zoomMode;
                    }

                    // Each coordinate is set only when its attribute is present, and a value that
                    // fails to parse is stored as 0.
                    if (node.Attributes.TryGetValue(nameCache.GetName("left"), out leftData))
                    {
                        double left;
                        double.TryParse(leftData, NumberStyles.Float, CultureInfo.InvariantCulture, out left);
                        destination.Left = left;
                    }

                    if (node.Attributes.TryGetValue(nameCache.GetName("bottom"), out bottomData))
                    {
                        double bottom;
                        double.TryParse(bottomData, NumberStyles.Float, CultureInfo.InvariantCulture, out bottom);
                        destination.Bottom = bottom;
                    }

                    if (node.Attributes.TryGetValue(nameCache.GetName("right"), out rightData))
                    {
                        double right;
                        double.TryParse(rightData, NumberStyles.Float, CultureInfo.InvariantCulture, out right);
                        destination.Right = right;
                    }

                    if (node.Attributes.TryGetValue(nameCache.GetName("top"), out topData))
                    {
                        double top;
                        double.TryParse(topData, NumberStyles.Float, CultureInfo.InvariantCulture, out top);
                        destination.Top = top;
                    }

                    obj = destination.DeleteAddin;
                    break;
            }

            return obj;
        }

        /// <summary>
        /// The node passed in is the action wrapper, and only its first child is examined. A
        /// wrapper with no children, or an unrecognised element, gives null.
        /// </summary>
        private PdfAction ReadXfdfAction(XmlNode node, XmlNameCache nameCache)
        {
            PdfAction action = null;
            if (node.ChildNodes.Count > 0)
            {
                XmlNode item = node.ChildNodes[0];
                string newWindowData;
                string filenameData;
                string nameData;

                string itemName = item.Name.Value;
                // A goto element without a name attribute is a GoTo action, and a goto element
                // with a name falls through to the named-action branch further down.
                if (itemName == "goto" && !item.Attributes.TryGetValue(nameCache.GetName("name"), out nameData))
                {
                    action = new PdfGoToAction();
                    if (item.ChildNodes.Count > 0)
                    {
                        // Expects goto, then dest, then the destination element. The result is
                        // stored directly in the Dest entry of the action dictionary rather than
                        // through a property of the action.
                        XmlNode itemDetition = item.ChildNodes[0];
                        if (itemDetition.ChildNodes.Count > 0)
                        {
                            PdfCosObject cosDestination = this.ReadXfdfDestination(itemDetition.ChildNodes[0], nameCache);
                            action.CosAction[PdfNames.Dest] = cosDestination;
                        }
                    }
                }
                else if (itemName == "gotor")
                {
                    action = new PdfRemoteGoToAction();
                    item.Attributes.TryGetValue(nameCache.GetName("new_window"), out newWindowData);
                    (action as PdfRemoteGoToAction).NewWindow = newWindowData == "true";
                    // Every dest and filespec child is applied in turn, so if an element repeats,
                    // the last one wins.
                    for (int i = 0; i < item.ChildNodes.Count; i++)
                    {
                        if (item.ChildNodes[i].Name.Value == "dest" && item.ChildNodes[i].ChildNodes.Count > 0)
                        {
                            PdfCosObject cosDestination = this.ReadXfdfDestination(item.ChildNodes[i].ChildNodes[0], nameCache);
                            action.CosAction[PdfNames.Dest] = cosDestination;
                        }

                        if (item.ChildNodes[i].Name.Value == "filespec")
                        {
                            string filename;
                            if (item.ChildNodes[i].Attributes.TryGetValue(nameCache.GetName("name"), out filename))
                            {
                                (action as PdfRemoteGoToAction).FileName = filename;
                            }
                        }
                    }
                }
                else if (itemName == "launch")
                {
                    action = new PdfLaunchAction();
                    for (int i = 0; i < item.ChildNodes.Count; i++)
                    {
                        if (item.ChildNodes[i].Name.Value == "filespec")
                        {
                            string filename;
                            if (item.ChildNodes[i].Attributes.TryGetValue(nameCache.GetName("name"), out filename))
                            {
                                (action as PdfLaunchAction).FileName = filename;
                            }
                        }
                    }
                }
                else if (itemName == "uri")
                {
                    action = new PdfUriAction();
                    // Without a name attribute, the URI action is returned with its URI left
                    // unset.
                    if (item.Attributes.TryGetValue(nameCache.GetName("name"), out filenameData))
                    {
                        (action as PdfUriAction).URI = filenameData;
                    }
                }
                else if (itemName == "goto")
                {
                    action = new PdfNamedAction();
                    item.Attributes.TryGetValue(nameCache.GetName("name"), out nameData);
                    if (!string.IsNullOrEmpty(nameData))
                    {
                        // Only first, last, next, prev and print are recognised. Any other name
                        // leaves the named action at its default value.
                        switch (nameData)
                        {
                            case "first":
                                (action as PdfNamedAction).NamedAction = PdfActionName.FirstPage;
                                break;
                            case "last":
                                (action as PdfNamedAction).NamedAction = PdfActionName.LastPage;
                                break;
                            case "next":
                                (action as PdfNamedAction).NamedAction = PdfActionName.NextPage;
                                break;
                            case "prev":
                                (action as PdfNamedAction).NamedAction = PdfActionName.PrevPage;
                                break;
                            case "print":
                                (action as PdfNamedAction).NamedAction = PdfActionName.Print;
                                break;
                        }
                    }
                }
            }

            return action;
        }
    }
}
