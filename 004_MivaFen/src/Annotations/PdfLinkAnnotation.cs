/*
 * Wraps a PDF link annotation dictionary and keeps its action (A), destination (Dest), border
 * style (BS) and highlight (H) entries in step with typed fields. Objects are built either empty
 * or from a parsed dictionary, whose entries the constructor turns into typed wrappers. The Action
 * and Destination setters keep the two targets exclusive by clearing the other entry and field.
 * Changing the border or rectangle calls PublishPartition, which rebuilds the normal appearance
 * stream from the rectangle, rotation and border settings. The XFDF methods write the border,
 * highlight, destination and action as XML, and ShowAspect with its two Read helpers turns that
 * XML back into COS entries.
 */
using System;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Actions;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using System.Xml;
using System.Globalization;
using MivaFen.Destinations;
using MivaFen.Xamarin.Android;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents link annotation.
    /// </summary>
    public class PdfLinkAnnotation : PdfAnnotation
    {
        /// <summary>
        /// Typed wrapper of the A entry; the Action setter sets it to null whenever a non-null
        /// Destination is assigned.
        /// </summary>
        private PdfAction action;
        /// <summary>
        /// Typed wrapper of the Dest entry; the Destination setter sets it to null whenever a
        /// non-null Action is assigned.
        /// </summary>
        private PdfDestination destination;
        /// <summary>
        /// Typed wrapper of the BS entry; when it is null, PublishPartition takes the width from
        /// the Border array instead.
        /// </summary>
        private PdfAnnotationBorder border;

        /// <summary>
        /// Initializes a new instance of the PdfLinkAnnotation class.
        /// </summary>
        public PdfLinkAnnotation()
        {
            GenerateTreeNode[PdfNames.Subtype] = PdfNames.Link;
            GenerateTreeNode[PdfNames.H] = PdfNames.I;
            GenerateTreeNode[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            annotationType = PdfAnnotationType.Link;
        }

        /// <summary>
        /// Initializes a new instance of the PdfLinkAnnotation class with the specified PDF low-level object.
        /// </summary>
        /// <param name="annotationObject">Low-level PDF object on which PdfLinkAnnotation object is based.</param>
        internal PdfLinkAnnotation(PdfCosDictionary annotationObject)
            : base(annotationObject, true)
        {
            {
                // A parsed dictionary can hold both A and Dest, so after loading both the action
                // and the destination fields may be non-null.
                PdfCosDictionary actionDictionary = GenerateTreeNode[PdfNames.A] as PdfCosDictionary;
                if (actionDictionary != null) {
                    action = PdfAction.CreateAction(actionDictionary);
                }
            }

            {
                // An array destination whose first element is a number points to a page by its
                // number; any other first element is taken as a direct page reference.
                PdfCosArray destinationArray = GenerateTreeNode[PdfNames.Dest] as PdfCosArray;
                if (destinationArray != null) {
                    if (destinationArray[0] is PdfCosNumber) {
                        destination = new PdfPageNumberDestination(destinationArray);
                    } else {
                        destination = new PdfPageDirectDestination(destinationArray);
                    }
                } else {
                    // A string or a name in Dest both become a named destination, and the COS
                    // object is kept in RebuildToolbar, which the Destination setter writes back
                    // unchanged.
                    PdfCosString newDestString = GenerateTreeNode[PdfNames.Dest] as PdfCosString;
                    if (newDestString != null) {
                        destination = new PdfNamedDestination();
                        (destination as PdfNamedDestination).RebuildToolbar = newDestString;
                    } else {
                        PdfCosName nameDestination = GenerateTreeNode[PdfNames.Dest] as PdfCosName;
                        if (nameDestination != null) {
                            destination = new PdfNamedDestination();
                            (destination as PdfNamedDestination).RebuildToolbar = nameDestination;
                        }
                    }
                }
            }

            {
                // The loaded border gets this annotation through QuoteSolution, as the Border
                // setter also does.
                PdfCosDictionary borderDictionary = GenerateTreeNode[PdfNames.BS] as PdfCosDictionary;
                if (borderDictionary != null) {
                    border = new PdfAnnotationBorder(borderDictionary);
                    border.QuoteSolution = this;
                }
            }

            annotationType = PdfAnnotationType.Link;
        }

        /// <summary>
        /// Gets or sets action navigating to a destination in document or to an external file when the link annotation is activated.
        /// </summary>
        /// <remarks>If Destination is set the value is null.</remarks>
        public PdfAction Action {
            get {
                return action;
            }
            set {
                // Assigning the same instance again does nothing, so the A entry is not rewritten.
                if (action != value) {
                    action = value;
                    // A non-null action replaces any destination, both in the dictionary and in
                    // the field; a null action clears only A and leaves Dest alone.
                    if (action != null) {
                        GenerateTreeNode[PdfNames.A] = action.CosAction;
                        GenerateTreeNode[PdfNames.Dest] = null;
                        destination = null;
                    } else {
                        GenerateTreeNode[PdfNames.A] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets destination which should be activated when the link annotation is activated.
        /// </summary>
        /// <remarks>If Action is set the value is null.</remarks>
        public PdfDestination Destination {
            get {
                return destination;
            }
            set {
                if (destination != value) {
                    destination = value;

                    // Clearing the destination returns early, so an existing A entry and action
                    // stay in place.
                    if (destination == null) {
                        GenerateTreeNode[PdfNames.Dest] = null;
                        return;
                    } else {
                        // Named destinations write their stored name or string object; every other
                        // kind writes the array from ExtractDisk.
                        if (destination.Type == PdfDestinationType.NamedDestination) {
                            GenerateTreeNode[PdfNames.Dest] = (destination as PdfNamedDestination).RebuildToolbar;
                        } else {
                            GenerateTreeNode[PdfNames.Dest] = destination.ExtractDisk;
                        }
                    }

                    // Reached only for a non-null destination: it replaces any action, so A and
                    // the action field are cleared.
                    GenerateTreeNode[PdfNames.A] = null;
                    action = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets effect to be used when the annotation is activated.
        /// </summary>
        public PdfLinkAnnotationHighlightStyle HighlightStyle {
            get {
                PdfLinkAnnotationHighlightStyle highlightStyle = PdfLinkAnnotationHighlightStyle.None;

                string value = GenerateTreeNode.NavigateControl(PdfNames.H, "") as string;
                switch (value) {
                    case "O":
                        {
                            highlightStyle = PdfLinkAnnotationHighlightStyle.Outline;
                            break;
                        }
                    case "I":
                        {
                            highlightStyle = PdfLinkAnnotationHighlightStyle.Invert;
                            break;
                        }
                    case "P":
                        {
                            highlightStyle = PdfLinkAnnotationHighlightStyle.Push;
                            break;
                        }
                }

                return highlightStyle;
            }
            set {
                // Writes a name made from the first letter of the enum member, e.g. Invert gives
                // "/I" and Outline gives "/O"; None gives "/N", which the getter then reads back
                // as None.
                GenerateTreeNode[PdfNames.H] = new PdfCosName("/" + value.ToString().Substring(0, 1));
            }
        }

        /// <summary>
        /// Gets or sets border characteristics for displaying annotation.
        /// </summary>
        public PdfAnnotationBorder Border {
            get {
                return border;
            }
            set {
                // The field is assigned before the null check, so a null value also clears the
                // cached border.
                border = value;

                if (border != null) {
                    // A non-null border is stored as the BS entry, linked back to this annotation,
                    // and the appearance is rebuilt so the new width and style show.
                    GenerateTreeNode[PdfNames.BS] = border.OrderMenuItem;
                    border.QuoteSolution = this;
                    PublishPartition(true);
                } else {
                    // Clearing the border calls EnableSymbol on BS and does not rebuild the
                    // appearance.
                    GenerateTreeNode.EnableSymbol(PdfNames.BS);
                }
            }
        }

        internal override MivaFen.Graphics.PdfStandardRectangle NavigateControl {
            get {
                return base.NavigateControl;
            }
            set {
                // Any new rectangle rebuilds the appearance, because the bounding box and border
                // path depend on its width and height.
                base.NavigateControl = value;
                PublishPartition(true);
            }
        }

        internal override void PublishPartition(bool forceUpdate) {
            // Skipped while the object is still being initialized, so setting properties during
            // construction or loading does not build an appearance too early.
            if (isInitialization) {
                return;
            }

            // The appearance is a Form XObject with FormType 1 and a resource dictionary whose
            // ProcSet lists only PDF.
            PdfCosStream apStream = new PdfCosStream();
            apStream[PdfNames.Type] = PdfNames.XObject;
            apStream[PdfNames.Subtype] = PdfNames.Form;
            apStream[PdfNames.FormType] = new PdfCosNumber(1);
            var procset = new PdfCosArray();
            procset.Add(PdfNames.PDF);
            PdfCosDictionary resDict = new PdfCosDictionary();
            resDict[PdfNames.ProcSet] = procset;
            apStream[PdfNames.Resources] = resDict;

            PdfStandardRectangle rect = NavigateControl;
            double w = rect.Width;
            double h = rect.Height;

            int rotation = Rotation;

            // For quarter-turn rotations the box is drawn in the unrotated space, so width and
            // height are swapped; a 100 x 20 rectangle at rotation 90 gets BBox [0 0 20 100].
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270) {
                w = rect.Height;
                h = rect.Width;
            }

            double[] bboxArray = new double[] { 0, 0, w, h };
            apStream[PdfNames.BBox] = new PdfCosArray(bboxArray);

            // The Matrix comes from ActivityContext.NavigateMenuItem using the box and the
            // rotation.
            double[] matrix = ActivityContext.NavigateMenuItem(bboxArray, rotation);
            apStream[PdfNames.Matrix] = new PdfCosArray(matrix);

            apStream.InternalStream = new PdfBlockStream();
            double borderWidth = 0;
            PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
            double[] dashPattern = null;

            // The width, style and dash pattern come from the BS wrapper when there is one;
            // otherwise only the width is taken from element 2 of a Border array of length 3 or
            // more, and the style stays Solid.
            if (border != null) {
                borderWidth = border.Width;
                borderStyle = border.Style;
                dashPattern = border.DashPattern;
            }  else {
                var borderCosArray = GenerateTreeNode[PdfNames.Border] as PdfCosArray;
                if (borderCosArray != null && borderCosArray.Length >= 3) {
                    borderWidth = borderCosArray.GetElementAsNumber(2);
                }
            }

            // When FindSolution gives no color or the width is 0, nothing is drawn and the
            // appearance stream stays empty.
            PdfColor borderColor = FindSolution();

            if (borderColor != null && borderWidth > 0) {
                // The stroke color is set up through doubleBuffer before the line width (w) is
                // written.
                int opIndex = borderColor.AttachAspect(doubleBuffer, 0);
                ActionDictionary.FreeDialog(apStream.InternalStream, doubleBuffer, 0, opIndex, true);

                ActionDictionary.NavigateMenuItem(apStream.InternalStream, new double[] { borderWidth });
                ActionDictionary.OpenNode(apStream.InternalStream, PdfPredefinedOperators.w);

                // Underline draws one horizontal line half a width above the bottom, so a 2-unit
                // line runs from (0, 1) to (w, 1) and lies fully inside the box.
                if (borderStyle == PdfAnnotationBorderStyle.Underline) {
                    ActionDictionary.NavigateMenuItem(apStream.InternalStream, new double[] { 0, borderWidth / 2 });
                    ActionDictionary.OpenNode(apStream.InternalStream, PdfPredefinedOperators.m);
                    ActionDictionary.NavigateMenuItem(apStream.InternalStream, new double[] { w, borderWidth / 2 });
                    ActionDictionary.OpenNode(apStream.InternalStream, PdfPredefinedOperators.l);
                } else {
                    if (borderStyle == PdfAnnotationBorderStyle.Dashed) {
                        // Without an explicit pattern a dash and gap each three times the width
                        // are used, e.g. width 2 gives [6 6].
                        if (dashPattern == null) {
                            dashPattern = new double[] { 3 * borderWidth, 3 * borderWidth };
                        }

                        ActionDictionary.OpenNode(apStream.InternalStream, PdfPredefinedOperators.d0 + " ");
                        ActionDictionary.OpenNode(apStream.InternalStream, PdfPredefinedOperators.LeftSquareBracket);
                        ActionDictionary.NavigateMenuItem(apStream.InternalStream, dashPattern);
                        ActionDictionary.OpenNode(apStream.InternalStream, PdfPredefinedOperators.RightSquareBracket + " ");
                    }

                    // The rectangle is inset by half the line width because the stroke is centred
                    // on the path; width 2 on a 100 x 20 box gives re 1 1 98 18, whose outer edge
                    // meets the box.
                    ActionDictionary.NavigateMenuItem(apStream.InternalStream, new double[] { borderWidth / 2, borderWidth / 2, w - borderWidth, h - borderWidth });
                    ActionDictionary.OpenNode(apStream.InternalStream, PdfPredefinedOperators.re);
                }

                ActionDictionary.OpenNode(apStream.InternalStream, PdfPredefinedOperators.S);
            }

            // The content goes through Filter.RemoveStream, and the stream dictionary names
            // FlateDecode as its filter.
            apStream.InternalStream = Filter.RemoveStream(apStream.InternalStream);
            apStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary appearenceDictionary = new PdfCosDictionary();
            appearenceDictionary[PdfNames.N] = apStream;

            // Replaces the whole AP dictionary with one holding just the normal (N) appearance,
            // and refreshes the cached appearance wrapper to match.
            GenerateTreeNode[PdfNames.AP] = appearenceDictionary;
            appearance = new PdfAnnotationAppearance(apStream);
        }

        protected override bool WriteXFDFStartElement(XmlWriter xtw) {
            // Link annotations are written as a "link" element; returning true lets the base class
            // go on with attributes and child nodes.
            xtw.WriteStartElement("link");
            return true;
        }

        protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw) {
            base.WriteXFDFAttributes(xtw);

            if (border != null) {
                PdfColor borderColor = border.Color;

                if (borderColor != null) {
                    xtw.WriteAttributeString("color", borderColor.ToRgbColor().SplitTeltanex());
                }

                // The width is rounded to a whole number, so 1.5 is written as "2" and 0.4 as "0".
                xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0:0}", border.Width));

                double[] dashPattern = border.DashPattern;

                if (dashPattern != null) {
                    // Each value is followed by ", " with up to five decimals, so [3, 1.5] is
                    // written as "3, 1.5, ".
                    StringBuilder sb = new StringBuilder();

                    for (int i = 0; i < dashPattern.Length; i++) {
                        sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.#####}, ", dashPattern[i]);
                    }

                    xtw.WriteAttributeString("dashes", sb.ToString());
                }

                // The style is written in lower case, matching the lower-case names ShowAspect
                // accepts.
                xtw.WriteAttributeString("style", border.Style.ToString().ToLower());
            }

            // Written even when there is no border, using the enum name such as "Invert", which
            // ShowAspect matches by exact case.
            xtw.WriteAttributeString("highlightingMode", this.HighlightStyle.ToString());
        }

        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber) {
            base.WriteXFDFChildNodes(xtw, pageNumber);

            // A destination and an action are each written in their own wrapper element, and both
            // appear when both fields are set.
            if (destination != null) {
                xtw.WriteStartElement("dest");
                WriteXfdfDestination(xtw, destination);
                xtw.WriteEndElement();
            }

            if (action != null) {
                xtw.WriteStartElement("action");
                WriteXfdfAction(xtw, action);
                xtw.WriteEndElement();
            }
        }

        private void WriteXfdfDestination(XmlWriter writer, PdfDestination dest) {
            // Named destinations produce a name or string from ExtractDisk and are written as a
            // "link" element that carries only the name.
            PdfCosObject destObject = dest.ExtractDisk;

            PdfCosName destName = destObject as PdfCosName;

            if (destName != null) {
                writer.WriteStartElement("link");
                writer.WriteAttributeString("name", destName.Value);
                writer.WriteEndElement();
                return;
            }

            PdfCosString destString = destObject as PdfCosString;

            if (destString != null) {
                writer.WriteStartElement("link");
                writer.WriteAttributeString("name", destString.Value);
                writer.WriteEndElement();
                return;
            }

            // Everything else is a page destination; its page is either the stored page number or
            // the position of the referenced page in its document's page list.
            int pageNumber = 0;
            PdfPageDirectDestination tempDestination = null;
            PdfPage tempPage = null;

            PdfPageNumberDestination pnd = dest as PdfPageNumberDestination;

            if (pnd != null) {
                pageNumber = pnd.PageNumber;
            } else {
                tempDestination = dest as PdfPageDirectDestination;

                if (tempDestination.Page != null) {
                    tempPage = tempDestination.Page;
                    pageNumber = tempPage.Document.Pages.IndexOf(tempPage);
                    // The Page reference is detached while the element is written and put back at
                    // the end, followed by clearing DeleteLine on its COS array.
                    tempDestination.Page = null;
                }
            }

            PdfPageDestination pageDestination = dest as PdfPageDestination;

            // The element is named after the zoom mode and carries only the coordinates that mode
            // uses, e.g. XYZ with left 72, top 700, zoom 1.5 gives <XYZ page="..." left="72"
            // top="700" zoom="1.5"/>; Fit and FitB get only the page.
            writer.WriteStartElement(pageDestination.ZoomMode.ToString());
            writer.WriteAttributeString("page", pageNumber.ToString());

            switch (pageDestination.ZoomMode) {
                case PdfDestinationZoomMode.XYZ:
                    // The "0.#####" format keeps at most five decimals, so 12.3456789 becomes
                    // "12.34568".
                    writer.WriteAttributeString("left", string.Format(CultureInfo.InvariantCulture, "{0:0.#####}", pageDestination.Left));
                    writer.WriteAttributeString("top", string.Format(CultureInfo.InvariantCulture, "{0:0.#####}", pageDestination.Top));
                    writer.WriteAttributeString("zoom", string.Format(CultureInfo.InvariantCulture, "{0:0.#####}", pageDestination.Zoom));
                    break;
                case PdfDestinationZoomMode.FitH:
                    writer.WriteAttributeString("top", string.Format(CultureInfo.InvariantCulture, "{0:0.#####}", pageDestination.Top));
                    break;
                case PdfDestinationZoomMode.FitV:
                    writer.WriteAttributeString("left", string.Format(CultureInfo.InvariantCulture, "{0:0.#####}", pageDestination.Left));
                    break;
                case PdfDestinationZoomMode.FitR:
                    writer.WriteAttributeString("left", string.Format(CultureInfo.InvariantCulture, "{0:0.#####}", pageDestination.Left));
                    writer.WriteAttributeString("bottom", string.Format(CultureInfo.InvariantCulture, "{0:0.#####}", pageDestination.Bottom));
                    writer.WriteAttributeString("right", string.Format(CultureInfo.InvariantCulture, "{0:0.#####}", pageDestination.Right));
                    writer.WriteAttributeString("top", string.Format(CultureInfo.InvariantCulture, "{0:0.#####}", pageDestination.Top));
                    break;
                case PdfDestinationZoomMode.FitBH:
                    writer.WriteAttributeString("top", string.Format(CultureInfo.InvariantCulture, "{0:0.#####}", pageDestination.Top));
                    break;
                case PdfDestinationZoomMode.FitBV:
                    writer.WriteAttributeString("left", string.Format(CultureInfo.InvariantCulture, "{0:0.#####}", pageDestination.Left));
                    break;
            }

            writer.WriteEndElement();

            if (tempDestination != null) {
                tempDestination.Page = tempPage;
                tempDestination.ExtractDisk.DeleteLine = false;
            }
        }

        private void WriteXfdfAction(XmlWriter writer, PdfAction sourceAction) {
            // The action type is taken from the S entry of its dictionary, not from its .NET type;
            // an unrecognized type leaves an empty "actions" element.
            writer.WriteStartElement("actions");
            string actionSubnode = 
                sourceAction.CosAction.NavigateControl(PdfNames.S, "") as string;

            // GoTo writes destination/dest, and the inner dest stays empty when the action has no
            // destination.
            if (actionSubnode == PdfNames.GoTo.Value) {
                writer.WriteStartElement("destination");
                writer.WriteStartElement("dest");
                PdfGoToAction action = sourceAction as PdfGoToAction;

                if (action.Destination != null) {
                    WriteXfdfDestination(writer, action.Destination);
                }

                writer.WriteEndElement();
                writer.WriteEndElement();
            } else if (actionSubnode == PdfNames.GoToR.Value) {
                PdfRemoteGoToAction action = sourceAction as PdfRemoteGoToAction;

                writer.WriteStartElement("remoteDestination");
                writer.WriteAttributeString("newWindow", action.NewWindow ? "true" : "false");

                writer.WriteStartElement("dest");
                if (action.Destination != null) {
                    WriteXfdfDestination(writer, action.Destination);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("file");
                writer.WriteAttributeString("name", action.FileName);
                writer.WriteEndElement();

                writer.WriteEndElement();
            } else if (actionSubnode == PdfNames.Launch.Value) {
                PdfLaunchAction action = sourceAction as PdfLaunchAction;

                writer.WriteStartElement("launchDestination");

                writer.WriteStartElement("file");
                writer.WriteAttributeString("name", action.FileName);
                writer.WriteEndElement();

                writer.WriteEndElement();
            } else if (actionSubnode == PdfNames.URI.Value) {
                PdfUriAction action = sourceAction as PdfUriAction;
                writer.WriteStartElement("uri");
                writer.WriteAttributeString("name", action.URI);
                writer.WriteEndElement();
            } else if (actionSubnode == PdfNames.Named.Value) {
                PdfNamedAction action = sourceAction as PdfNamedAction;
                writer.WriteStartElement("name");
                // Named actions write the enum name of NamedAction.
                writer.WriteAttributeString("name", action.NamedAction.ToString());
                writer.WriteEndElement();
            }


            writer.WriteEndElement();
        }

        internal override void ShowAspect(XmlNode node, XmlNameCache nameCache) {
            // The base attributes are read first; a fresh border is then assigned through the
            // Border setter, so the annotation always gets a BS entry, even when the XML has no
            // border attributes.
            base.ShowAspect(node, nameCache);

            Border = new PdfAnnotationBorder();

            string strValue;

            if (node.Attributes.TryGetValue(nameCache.GetName("color"), out strValue)) {
                Border.Color = PdfRgbColor.EditFunction(strValue);
            }

            string strValueTemp;

            double doubleValue;

            if (node.Attributes.TryGetValue(nameCache.GetName("width"), out strValueTemp)) {
                // A width that fails to parse leaves doubleValue at 0, and that 0 is stored.
                bool result = double.TryParse(strValueTemp, NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue);
                Border.Width = doubleValue;
            }

            if (node.Attributes.TryGetValue(nameCache.GetName("dashes"), out strValueTemp)) {
                // Values are split on commas and empty entries dropped; NumberStyles.Float accepts
                // the space after each comma that the writer adds.
                string[] tokens = strValueTemp.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                double[] dashPattern = new double[tokens.Length];

                for (int i = 0; i < tokens.Length; i++) {
                    bool result = double.TryParse(tokens[i], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue);
                    dashPattern[i] = doubleValue;
                }

                Border.DashPattern = dashPattern;
            }

            // When "style" is missing strValue is null, which matches no case, so the new border
            // keeps its default style.
            bool strResult = node.Attributes.TryGetValue(nameCache.GetName("style"), out strValue);

            switch (strValue) {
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

            // Only the four exact enum names are recognized; any other value leaves H as it was.
            bool result3 = node.Attributes.TryGetValue(nameCache.GetName("highlightingMode"), out strValue);

            switch (strValue) {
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

            // Child nodes are handled in document order; since the Action setter clears Dest, an
            // action element read after a dest element removes the destination just stored.
            for (int i = 0; i < node.ChildNodes.Count; ++i) {
                if (node.ChildNodes[i].Name.Value == "dest") {
                    if (node.ChildNodes[i].ChildNodes.Count > 0) {
                        PdfCosObject destinationObj = ReadXfdfDestination(node.ChildNodes[i].ChildNodes[0], nameCache);
                        // The Dest entry is written directly, so the destination field keeps its
                        // previous value.
                        GenerateTreeNode[PdfNames.Dest] = destinationObj;
                    }
                }

                if (node.ChildNodes[i].Name.Value == "action") {
                    if (node.ChildNodes[i].ChildNodes.Count > 0) {
                        PdfAction action = ReadXfdfAction(node.ChildNodes[i].ChildNodes[0], nameCache);
                        // Assigned through the property, so a successful action also clears the
                        // Dest entry and the destination field.
                        Action = action;
                    }
                }
            }
        }

        private PdfCosObject ReadXfdfDestination(XmlNode node, XmlNameCache nameCache) {
            PdfCosObject destObject = null;

            // The page-number destination is created up front but used only for zoom-mode element
            // names.
            PdfPageNumberDestination pageNumberDestination = new PdfPageNumberDestination();

            switch (node.Name.Value) {
                case "link":
                    string nameString;
                    bool back = node.Attributes.TryGetValue(nameCache.GetName("name"), out nameString);

                    // A missing or empty name gives null; the four page keywords map to their
                    // predefined names and any other text becomes a string destination.
                    if (!string.IsNullOrEmpty(nameString)) {
                        switch (nameString) {
                            case "firstPage":
                                destObject = PdfNames.FirstPage;
                                break;
                            case "lastPage":
                                destObject = PdfNames.LastPage;
                                break;
                            case "nextPage":
                                destObject = PdfNames.NextPage;
                                break;
                            case "prevPage":
                                destObject = PdfNames.PrevPage;
                                break;
                            default:
                                destObject = new PdfCosString(nameString);
                                break;
                        }
                    }

                    break;
                // Every zoom-mode element name becomes a page-number destination; attributes the
                // mode does not use are still read if present.
                case nameof(PdfDestinationZoomMode.XYZ):
                case nameof(PdfDestinationZoomMode.Fit):
                case nameof(PdfDestinationZoomMode.FitH):
                case nameof(PdfDestinationZoomMode.FitV):
                case nameof(PdfDestinationZoomMode.FitR):
                case nameof(PdfDestinationZoomMode.FitB):
                case nameof(PdfDestinationZoomMode.FitBH):
                case nameof(PdfDestinationZoomMode.FitBV):
                    string numberString;

                    if (node.Attributes.TryGetValue(nameCache.GetName("page"), out numberString)) {
                        int numberInteger;
                        // A page number that fails to parse is stored as 0.
                        bool result2 = int.TryParse(numberString, NumberStyles.Float, CultureInfo.InvariantCulture, out numberInteger);
                        pageNumberDestination.PageNumber = numberInteger;
                    }

                    PdfDestinationZoomMode temp = PdfDestinationZoomMode.XYZ;

                    // The element name is parsed as the zoom mode ignoring case; if that fails the
                    // destination keeps its default mode.
                    if (Enum.TryParse<PdfDestinationZoomMode>(node.Name.Value, true, out temp)) {
                        pageNumberDestination.ZoomMode = temp;
                    }

                    string numberLeftString, numberBottomString, numberRightString, numberTopString;

                    if (node.Attributes.TryGetValue(nameCache.GetName("left"), out numberLeftString)) {
                        double numberLeftDouble;
                        bool result3 = double.TryParse(numberLeftString, NumberStyles.Float, CultureInfo.InvariantCulture, out numberLeftDouble);
                        pageNumberDestination.Left = numberLeftDouble;
                    }

                    if (node.Attributes.TryGetValue(nameCache.GetName("bottom"), out numberBottomString)) {
                        double numberBottomDouble;
                        bool result4 = double.TryParse(numberBottomString, NumberStyles.Float, CultureInfo.InvariantCulture, out numberBottomDouble);
                        pageNumberDestination.Bottom = numberBottomDouble;
                    }

                    if (node.Attributes.TryGetValue(nameCache.GetName("right"), out numberRightString)) {
                        double numberRightDouble;
                        bool result5 = double.TryParse(numberRightString, NumberStyles.Float, CultureInfo.InvariantCulture, out numberRightDouble);
                        pageNumberDestination.Right = numberRightDouble;
                    }

                    if (node.Attributes.TryGetValue(nameCache.GetName("top"), out numberTopString)) {
                        double numberTopDouble;
                        bool result6 = double.TryParse(numberTopString, NumberStyles.Float, CultureInfo.InvariantCulture, out numberTopDouble);
                        pageNumberDestination.Top = numberTopDouble;
                    }

                    // Returns the COS array built by the page-number destination; an unrecognized
                    // element name returns null.
                    destObject = pageNumberDestination.ExtractDisk;
                    break;
            }

            return destObject;
        }

        private PdfAction ReadXfdfAction(XmlNode actionsNode, XmlNameCache nameCache) {
            PdfAction action = null;

            if (actionsNode.ChildNodes.Count > 0) {
                // Only the first child of the actions element is read; any later children are
                // ignored.
                XmlNode node = actionsNode.ChildNodes[0];

                switch (node.Name.Value) {
                    case "destination":
                        action = new PdfGoToAction();

                        if (node.ChildNodes.Count > 0) {
                            XmlNode child = node.ChildNodes[0];
                            // The destination may be wrapped in a dest element, as the writer
                            // produces, or appear directly; both forms are accepted.
                            if (child.Name.Value == "dest" && child.ChildNodes.Count > 0) {
                                child = child.ChildNodes[0];
                            }
                            PdfCosObject destination = ReadXfdfDestination(child, nameCache);
                            action.CosAction[PdfNames.Dest] = destination;
                        }
                        break;
                    case "remoteDestination":
                        action = new PdfRemoteGoToAction();

                        string stringValue;
                        bool result = node.Attributes.TryGetValue(nameCache.GetName("newWindow"), out stringValue);
                        (action as PdfRemoteGoToAction).NewWindow = stringValue == "true";

                        for (int i = 0; i < node.ChildNodes.Count; i++) {
                            // Every dest and file child is read, so with repeated children the
                            // last one wins.
                            if (node.ChildNodes[i].Name.Value == "dest" && node.ChildNodes[i].ChildNodes.Count > 0) {
                                PdfCosObject destination = ReadXfdfDestination(node.ChildNodes[i].ChildNodes[0], nameCache);
                                action.CosAction[PdfNames.Dest] = destination;
                            }

                            if (node.ChildNodes[i].Name.Value == "file") {
                                string fileName;

                                if (node.ChildNodes[i].Attributes.TryGetValue(nameCache.GetName("name"), out fileName)) {
                                    (action as PdfRemoteGoToAction).FileName = fileName;
                                }
                            }
                        }

                        break;
                    case "launchDestination":
                        action = new PdfLaunchAction();

                        for (int i = 0; i < node.ChildNodes.Count; i++) {
                            if (node.ChildNodes[i].Name.Value == "file") {
                                string fileName;

                                if (node.ChildNodes[i].Attributes.TryGetValue(nameCache.GetName("name"), out fileName)) {
                                    (action as PdfLaunchAction).FileName = fileName;
                                }
                            }
                        }

                        break;
                    case "uri":
                        action = new PdfUriAction();

                        string uriString;

                        if (node.Attributes.TryGetValue(nameCache.GetName("name"), out uriString)) {
                            (action as PdfUriAction).URI = uriString;
                        }

                        break;
                    case "name":
                        action = new PdfNamedAction();

                        string nameString;
                        bool nameResult = node.Attributes.TryGetValue(nameCache.GetName("name"), out nameString);

                        if (!string.IsNullOrEmpty(nameString)) {
                            // Besides the page keywords, "print" is accepted; any other name
                            // leaves NamedAction at its default.
                            switch (nameString) {
                                case "firstPage":
                                    (action as PdfNamedAction).NamedAction = PdfActionName.FirstPage;
                                    break;
                                case "lastPage":
                                    (action as PdfNamedAction).NamedAction = PdfActionName.LastPage;
                                    break;
                                case "nextPage":
                                    (action as PdfNamedAction).NamedAction = PdfActionName.NextPage;
                                    break;
                                case "prevPage":
                                    (action as PdfNamedAction).NamedAction = PdfActionName.PrevPage;
                                    break;
                                case "print":
                                    (action as PdfNamedAction).NamedAction = PdfActionName.Print;
                                    break;
                            }
                        }

                        break;
                }
            }

            // Null when the actions element is empty or its first child is not a recognized action
            // name.
            return action;
        }
    }
}
