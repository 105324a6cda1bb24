/*
 * Models a PDF link annotation. It keeps the link's action, destination, border and highlight
 * style in step with the annotation dictionary reached through DetachIcon, builds the normal
 * appearance stream, and reads and writes the annotation as XFDF. The internal constructor parses
 * an existing dictionary into cached objects. Setting a non-null action or destination clears the
 * other, so /A and /Dest do not both come from the setters. Changing the border or the rectangle
 * calls ToggleAssembly, which rebuilds a Flate-compressed form XObject under /AP /N. The XFDF
 * element and attribute names all come from ClientSettings.CloneDirectory lookups, and the read
 * side goes back through the same setters.
 */
using System;
using MivaFen.Actions;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using System.Globalization;
using System.Text;
using System.Xml;
using XmlNode = MivaFen.Core.Xml.XmlNode;
using XmlWriter = System.Xml.XmlWriter;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents link annotation.
    /// </summary>
    public class PdfLinkAnnotation : PdfAnnotation
    {
        /// <summary>
        /// Constructor.  
        /// </summary>
        public PdfLinkAnnotation()
        {
            // A new link starts with Subtype Link and highlight mode I, which the HighlightStyle
            // getter reports as Invert.
            this.DetachIcon[PdfNames.Subtype] = PdfNames.Link;
            this.DetachIcon[PdfNames.H] = PdfNames.I;
            this.DetachIcon[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 }); // must contain empty rectangle..
            // The fields below start null, so a new link has no action, destination or border
            // until one is assigned.
            this.annotationType = PdfAnnotationType.Link;
        }

        #region Internals/Privates
        
        /// <summary>
        /// Builds the cached action, destination and border from a dictionary that already exists.
        /// A dictionary holding both /A and /Dest loads both, because this path does not go through
        /// the setters that clear one another.
        /// </summary>
        internal PdfLinkAnnotation(PdfCosDictionary annotationDict): base(annotationDict,true)
        {
            // The as-cast gives null when /A is missing or is not a dictionary, and then no action
            // is created.
            PdfCosDictionary actionDict = this.DetachIcon[PdfNames.A] as PdfCosDictionary;

            if (actionDict != null)
            {
                this.linkAction = PdfAction.CreateAction(actionDict);
            }

            PdfCosArray destArray = this.DetachIcon[PdfNames.Dest] as PdfCosArray;

            if (destArray != null)
            {
                // An array whose first element is a number is read as a page-number destination.
                // Any other first element, such as a page reference, gives a direct page
                // destination.
                if (destArray[0] is PdfCosNumber)
                {
                    this.linkDestination = new PdfPageNumberDestination(destArray);
                }

                else
                {
                    this.linkDestination = new PdfPageDirectDestination(destArray);
                }
            }

            else
            {
                // /Dest that is not an array is tried first as a string and then as a name. Both
                // forms become a PdfNamedDestination that holds the original COS object in
                // DisposeMethod.
                PdfCosString namedDestString = this.DetachIcon[PdfNames.Dest] as PdfCosString;

                if (namedDestString != null)
                {
                    this.linkDestination = new PdfNamedDestination();
                    (this.linkDestination as PdfNamedDestination).DisposeMethod = namedDestString;
                }

                else
                {
                    PdfCosName namedDestName = this.DetachIcon[PdfNames.Dest] as PdfCosName;

                    if (namedDestName != null)
                    {
                        this.linkDestination = new PdfNamedDestination();
                        (this.linkDestination as PdfNamedDestination).DisposeMethod = namedDestName;
                    }
                }
            }
            
            // A /BS dictionary becomes the cached border. AddOutline points the border back at
            // this annotation.
            PdfCosDictionary borderDict = this.DetachIcon[PdfNames.BS] as PdfCosDictionary;

            if (borderDict != null)
            {
                this.linkBorder = new PdfAnnotationBorder(borderDict);
                this.linkBorder.AddOutline = this;
            }

            // This is set again here because the base constructor runs first and does not know the
            // subtype.
            this.annotationType = PdfAnnotationType.Link;
        }

        /// <summary>
        /// Cached object for /A. The Action setter keeps it and the dictionary entry the same.
        /// </summary>
        private PdfAction linkAction;
        /// <summary>
        /// Cached object for /Dest. It holds a page-number, direct or named destination.
        /// </summary>
        private PdfDestination linkDestination;
        /// <summary>
        /// Cached border built from /BS. It is null when the dictionary has no /BS and no Border
        /// has been assigned.
        /// </summary>
        private PdfAnnotationBorder linkBorder;
        
        #endregion

        #region Action & Destination

        /// <summary>
        /// Gets or sets link action. Setting action sets destination to null.
        /// Administrative link behavior is not supported.
        /// </summary>
        public PdfAction Action
        {
            get { return this.linkAction; }

            set
            {
                // Only a change of reference does anything, so assigning the same action again
                // does not clear /Dest.
                if (this.linkAction != value)
                {
                    this.linkAction = value;

                    // A non-null action replaces any destination, in both the dictionary and the
                    // cache. Setting null removes /A and leaves any destination in place.
                    if (this.linkAction != null)
                    {
                        this.DetachIcon[PdfNames.A] = this.linkAction.CosAction;
                        this.DetachIcon[PdfNames.Dest] = null;
                        this.linkDestination = null;
                    }

                    else
                    {
                        this.DetachIcon[PdfNames.A] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets link destination. Setting destination sets action to null.
        /// Administrative link behavior is not supported.
        /// </summary>
        public PdfDestination Destination
        {
            get { return this.linkDestination; }

            set
            {
                // As with Action, assigning the same instance again does nothing.
                if (this.linkDestination != value)
                {
                    this.linkDestination = value;

                    // Clearing the destination returns early, so an existing action is kept.
                    if (this.linkDestination == null)
                    {
                        this.DetachIcon[PdfNames.Dest] = null;
                        return;
                    }


                    // A named destination writes back the original string or name object it holds.
                    // Every other destination writes its ListPage object into /Dest.
                    if (this.linkDestination.Type == PdfDestinationType.NamedDestination)
                    {
                        this.DetachIcon[PdfNames.Dest] = (this.linkDestination as PdfNamedDestination).DisposeMethod;
                    }
                    else
                    {
                        this.DetachIcon[PdfNames.Dest] = this.linkDestination.ListPage;
                    }

                    // Any non-null destination removes the action, which is the counterpart of the
                    // Action setter.
                    this.DetachIcon[PdfNames.A] = null;
                    this.linkAction = null;
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets highlight style.
        /// </summary>
        public PdfLinkAnnotationHighlightStyle HighlightStyle
        {
            get
            {
                // Any H value other than the three letters matched below reads as None.
                PdfLinkAnnotationHighlightStyle style = PdfLinkAnnotationHighlightStyle.None;
                // ViewCommand is called with key H and an empty default, so a missing entry also
                // gives None.
                string elementName = this.DetachIcon.ViewCommand("H", "");

                switch (elementName)
                {
                    case "I":
                        {
                            style = PdfLinkAnnotationHighlightStyle.Invert;
                            break;
                        }

                    case "O":
                        {
                            style = PdfLinkAnnotationHighlightStyle.Outline;
                            break;
                        }

                    case "P":
                        {
                            style = PdfLinkAnnotationHighlightStyle.Push;
                            break;
                        }
                }

                return style;
            }

            set
            {
                // The first letter of the enum name becomes the PDF name. For example, Push gives
                // "/P", Outline gives "/O" and None gives "/N". The getter maps P and O back to
                // their styles, and any unmatched value back to None.
                this.DetachIcon[PdfNames.H] = new PdfCosName("/" + value.ToString().Substring(0, 1));
            }
        }

        /// <summary>
        /// Border dictionary.
        /// </summary>
        public PdfAnnotationBorder Border
        {
            get { return this.linkBorder; }

            set
            {
                // The cache is updated before the dictionary, whether the new value is null or
                // not.
                this.linkBorder = value;

                if (this.linkBorder != null)
                {
                    // DeployDatabase is stored as /BS, and the back-reference is set before the
                    // appearance is rebuilt, so the rebuilt stream uses this border's width, style
                    // and dash pattern.
                    this.DetachIcon[PdfNames.BS] = this.linkBorder.DeployDatabase;
                    this.linkBorder.AddOutline = this;
                    this.ToggleAssembly(true);
                }

                else
                {
                    // A null border only calls FindDeployment with a looked-up string. The
                    // appearance stream is not rebuilt on this branch.
                    this.DetachIcon.FindDeployment(MivaFen.Mono.ClientSettings.CloneDirectory(24371));
                }
            }
        }
        #endregion

        internal override PdfStandardRectangle ResolveQueue
        {
            get { return base.ResolveQueue; }

            set
            {
                // The appearance stream's BBox is sized from this rectangle, so every change to it
                // triggers a rebuild.
                base.ResolveQueue = value;
                this.ToggleAssembly(true);
            }
        }

        /// <summary>
        /// Rebuilds the normal appearance from the rectangle, rotation, border and colour,
        /// replacing /AP with a dictionary that holds only /N.
        /// </summary>
        internal override void ToggleAssembly(bool keepState)
        {
            // While isInitialization is true nothing is built, so the callers above that change
            // the border or rectangle leave the appearance as it is.
            if (this.isInitialization == true)
            {
                return;
            }

            // The appearance is a Form XObject, FormType 1, whose resources declare only the PDF
            // procedure set.
            PdfCosStream normal = new PdfCosStream();
            normal[PdfNames.Type] = PdfNames.XObject;
            normal[PdfNames.Subtype] = PdfNames.Form;
            normal[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);

            PdfCosDictionary resourcesDict = new PdfCosDictionary();
            resourcesDict[PdfNames.ProcSet] = procSet;
            normal[PdfNames.Resources] = resourcesDict;

            PdfStandardRectangle rect = this.ResolveQueue;
            double width = rect.Width;
            double height = rect.Height;

            int rotation = this.Rotation;

            // A quarter-turn rotation swaps the two sides. For example, a 200 by 50 rectangle at
            // rotation 90 gives BBox [0 0 50 200]. Rotations of 0 or 180 keep 200 by 50.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = rect.Height;
                height = rect.Width;
            }

            double[] BBox = new double[] { 0, 0, width, height };
            normal[PdfNames.BBox] = new PdfCosArray(BBox);

            // The matrix comes from VectorLoader.Register, using the BBox and the rotation.
            double[] matrix = Mono.VectorLoader.Register(BBox, rotation);
            normal[PdfNames.Matrix] = new PdfCosArray(matrix);

            normal.InternalStream = new PdfBlockStream();

            // Width 0 and style Solid are the defaults when there is neither a border object nor a
            // usable /Border array.
            double widthBorder = 0;
            PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
            double[] borderDashArray = null;
            
            if (this.linkBorder != null)
            {
                widthBorder = this.linkBorder.Width;
                borderStyle = this.linkBorder.Style;
                borderDashArray = this.linkBorder.DashPattern;
            }

            else
            {
                // With no BS border, only the width is taken from /Border, from its third element.
                // For example, /Border [0 0 2] gives width 2, while an array shorter than three
                // elements leaves width 0.
                PdfCosArray borderArray = this.DetachIcon[PdfNames.Border] as PdfCosArray;

                if (borderArray != null)
                {
                    if (borderArray.Length >= 3)
                    {
                        widthBorder = borderArray.GetElementAsNumber(2);
                    }
                }
            }

            // Nothing is drawn when PublishActivator returns null or the border width is 0. The
            // stream is still created, left empty, compressed and stored.
            PdfColor borderColor = this.PublishActivator();

            if (borderColor != null && widthBorder > 0)
            {
                // DisableDevice fills doubleBuffer from index 0, and the index it returns becomes
                // the end bound that BatchBuildTeltanex writes from.
                int firstIndex = borderColor.DisableDevice(doubleBuffer, 0);

                MivaFen.Mono.BookmarkInvoker.BatchBuildTeltanex(normal.InternalStream, doubleBuffer, 0, firstIndex, true);

                // The border width is written first, followed by a looked-up operator string.
                // Every drawing step below follows the same pattern of Register numbers, then a
                // CloneDirectory operator.
                Mono.BookmarkInvoker.Register(normal.InternalStream, new double[] { widthBorder });
                Mono.BookmarkInvoker.CloneDirectory(normal.InternalStream, Mono.ClientSettings.CloneDirectory(24993));

                // Underline writes only two points, both at height width/2, running from x = 0 to
                // the full BBox width. For example, width 100 and border 2 give (0, 1) and (100,
                // 1).
                if (borderStyle == PdfAnnotationBorderStyle.Underline)
                {
                    Mono.BookmarkInvoker.Register(normal.InternalStream, new double[] { 0, widthBorder / 2 });
                    Mono.BookmarkInvoker.CloneDirectory(normal.InternalStream, Mono.ClientSettings.CloneDirectory(634848));
                    Mono.BookmarkInvoker.Register(normal.InternalStream, new double[] { width, widthBorder / 2 });
                    Mono.BookmarkInvoker.CloneDirectory(normal.InternalStream, Mono.ClientSettings.CloneDirectory(634855));
                }
                
                else
                {
                    if (borderStyle == PdfAnnotationBorderStyle.Dashed)
                    {
                        // A dashed border with no dash pattern of its own uses three times the
                        // border width for both on and off. For example, border 2 gives [6 6].
                        if (borderDashArray == null)
                        {
                            borderDashArray = new double[] { 3 * widthBorder, 3 * widthBorder };
                        }

                        Mono.BookmarkInvoker.CloneDirectory(normal.InternalStream, Mono.ClientSettings.CloneDirectory(135854));
                        Mono.BookmarkInvoker.CloneDirectory(normal.InternalStream, Mono.ClientSettings.CloneDirectory(25028));
                        Mono.BookmarkInvoker.Register(normal.InternalStream, borderDashArray);
                        Mono.BookmarkInvoker.CloneDirectory(normal.InternalStream, Mono.ClientSettings.CloneDirectory(135863));
                    }

                    // The four numbers are inset by half the border width on each side. For
                    // example, a 100 by 20 box with border 2 gives [1 1 98 18], so a stroke of
                    // width 2 centred on those edges stays within 0..100 and 0..20.
                    Mono.BookmarkInvoker.Register(normal.InternalStream, new double[] { widthBorder / 2, widthBorder / 2, width - widthBorder, height - widthBorder });
                    Mono.BookmarkInvoker.CloneDirectory(normal.InternalStream, Mono.ClientSettings.CloneDirectory(634866));
                }
                
                
            }

            // Now compress content
            normal.InternalStream = Filter.UncheckNode(normal.InternalStream);
            // /Filter must name FlateDecode to match the stream that UncheckNode returned, or
            // readers would treat the compressed bytes as plain content.
            normal[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary n = new PdfCosDictionary();
            n[PdfNames.N] = normal;
            // Any appearance dictionary already in /AP, including down or rollover states, is
            // replaced by one holding only N.
            this.DetachIcon[PdfNames.AP] = n;

            // The cached appearance wraps the same stream object that was just stored under /AP
            // /N.
            this.appearance = new PdfAnnotationAppearance(normal);
        }

        #region XFDF

        /// <summary>
        /// Opens the annotation's own element, using a name from the string table, and returns true
        /// so the base writer continues inside it.
        /// </summary>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement(MivaFen.Mono.ClientSettings.CloneDirectory(625900));

            return true;
        }

        /// <summary>
        /// Base attributes are written first. Border attributes are written only when a border
        /// object exists, and the highlight style is written in every case.
        /// </summary>
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            if (this.linkBorder != null)
            {
                PdfColor color = this.linkBorder.Color;

                if (color != null)
                {
                    // The colour attribute is skipped when the border has no colour. Otherwise it
                    // is the RGB form produced by NavigateLine.
                    xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(626313), color.ToRgbColor().NavigateLine());
                }

                // The invariant culture keeps the decimal point independent of the machine's
                // locale.
                xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(74552), string.Format(CultureInfo.InvariantCulture, MivaFen.Mono.ClientSettings.CloneDirectory(626324), this.linkBorder.Width));

                double[] dash = this.linkBorder.DashPattern;

                if (dash != null)
                {
                    StringBuilder sb = new StringBuilder();

                    // Each dash value is formatted with the same looked-up pattern and appended in
                    // order, giving one attribute for the whole array.
                    for (int i = 0; i < dash.Length; i++)
                    {
                        sb.AppendFormat(CultureInfo.InvariantCulture, MivaFen.Mono.ClientSettings.CloneDirectory(626345), dash[i]);
                    }

                    xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(626374), sb.ToString());
                }

                // The style is written as the lower-cased enum name. For example, Dashed becomes
                // "dashed".
                xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(486813), this.linkBorder.Style.ToString().ToLower());
            }

            // The highlight style is written as the enum name unchanged, such as "Invert" or
            // "Push".
            xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(634879), this.HighlightStyle.ToString());
        }

        /// <summary>
        /// After the base children, writes the destination and then the action, each in its own
        /// wrapper element. A link loaded from a dictionary with both /A and /Dest writes both.
        /// </summary>
        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);

            if (this.Destination != null)
            {
                xtw.WriteStartElement(MivaFen.Mono.ClientSettings.CloneDirectory(634898));
                this.WriteXFDFDestination(xtw, this.Destination);
                xtw.WriteEndElement();
            }

            if (this.Action != null)
            {
                xtw.WriteStartElement(MivaFen.Mono.ClientSettings.CloneDirectory(634907));

                this.WriteXFDFAction(xtw, this.Action);
                xtw.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes one destination element. Name and string targets are written as a single named
        /// element. Page destinations are written as an element named after their zoom mode, with
        /// the page index and the coordinates that mode uses.
        /// </summary>
        private void WriteXFDFDestination(XmlWriter xtw, PdfDestination destination)
        {
            PdfCosObject pageObject = destination.ListPage;

            // A name in ListPage and a string in ListPage both produce the same element, carrying
            // the object's Value.
            PdfCosName pageName = pageObject as PdfCosName;

            if (pageName != null)
            {
                xtw.WriteStartElement(MivaFen.Mono.ClientSettings.CloneDirectory(634932));
                xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(14573), pageName.Value);
                xtw.WriteEndElement();
                return;
            }

            PdfCosString namedDestString = pageObject as PdfCosString;

            if (namedDestString != null)
            {
                xtw.WriteStartElement(MivaFen.Mono.ClientSettings.CloneDirectory(634932));
                xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(14573), namedDestString.Value);
                xtw.WriteEndElement();
                return;
            }


            // The page index stays 0 when a direct destination has no Page.
            int destinationPageIndex = 0;

            PdfPageDirectDestination destinationPageDirect = null;

            PdfPage destinationPage = null;

            PdfPageNumberDestination destinationPageNumber = destination as PdfPageNumberDestination;

            if (destinationPageNumber != null)
            {
                destinationPageIndex = destinationPageNumber.PageNumber;
            }

            else
            {
                destinationPageDirect = destination as PdfPageDirectDestination;

                if (destinationPageDirect.Page != null)
                {
                    destinationPage = destinationPageDirect.Page;

                    // A direct destination is written as the position of its page in the owning
                    // document's page list.
                    destinationPageIndex = destinationPage.Document.Pages.IndexOf(destinationPage);
                    // Page is cleared while the element is written and restored after it, together
                    // with IncreasePackage on ListPage being set false.
                    destinationPageDirect.Page = null;
                }
            }

            // This cast assumes every non-named destination is a PdfPageDestination. The element
            // name is the ZoomMode enum name, such as "XYZ" or "FitR".
            PdfPageDestination pageDestination = destination as PdfPageDestination;

            xtw.WriteStartElement(pageDestination.ZoomMode.ToString());
            xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(634943), destinationPageIndex.ToString());

            // Each mode writes only the coordinates it uses. XYZ writes left, top and zoom; FitH
            // and FitBH write top; FitV and FitBV write left; FitR writes all four edges. Any
            // other mode writes only the page.
            switch (pageDestination.ZoomMode)
            {
                case PdfDestinationZoomMode.XYZ:
                    {
                        xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(634952), string.Format(CultureInfo.InvariantCulture, MivaFen.Mono.ClientSettings.CloneDirectory(634961), pageDestination.Left));
                        xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(634986), string.Format(CultureInfo.InvariantCulture, MivaFen.Mono.ClientSettings.CloneDirectory(634961), pageDestination.Top));
                        xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(634993), string.Format(CultureInfo.InvariantCulture, MivaFen.Mono.ClientSettings.CloneDirectory(634961), pageDestination.Zoom));
                        break;
                    }

                case PdfDestinationZoomMode.FitH:
                case PdfDestinationZoomMode.FitBH:
                    {
                        xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(634986), string.Format(CultureInfo.InvariantCulture, MivaFen.Mono.ClientSettings.CloneDirectory(634961), pageDestination.Top));
                        break;
                    }

                case PdfDestinationZoomMode.FitV:
                case PdfDestinationZoomMode.FitBV:
                    {
                        xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(634952), string.Format(CultureInfo.InvariantCulture, MivaFen.Mono.ClientSettings.CloneDirectory(634961), pageDestination.Left));
                        break;
                    }

                case PdfDestinationZoomMode.FitR:
                    {
                        xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(634952), string.Format(CultureInfo.InvariantCulture, MivaFen.Mono.ClientSettings.CloneDirectory(634961), pageDestination.Left));
                        xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(635002), string.Format(CultureInfo.InvariantCulture, MivaFen.Mono.ClientSettings.CloneDirectory(634961), pageDestination.Bottom));
                        xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(635015), string.Format(CultureInfo.InvariantCulture, MivaFen.Mono.ClientSettings.CloneDirectory(634961), pageDestination.Right));
                        xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(634986), string.Format(CultureInfo.InvariantCulture, MivaFen.Mono.ClientSettings.CloneDirectory(634961), pageDestination.Top));
                        break;
                    }

            }

            xtw.WriteEndElement();

            // This restores the Page that was cleared above, so writing leaves the destination as
            // it was apart from the IncreasePackage flag.
            if (destinationPageDirect != null)
            {
                destinationPageDirect.Page = destinationPage;
                destinationPageDirect.ListPage.IncreasePackage = false;
            }
        }


        /// <summary>
        /// Wraps the action in an element and chooses a branch by comparing the /S entry with
        /// looked-up strings. An /S that matches none of them leaves the wrapper empty.
        /// </summary>
        private void WriteXFDFAction(XmlWriter xtw, PdfAction action)
        {
            xtw.WriteStartElement(MivaFen.Mono.ClientSettings.CloneDirectory(635026));

            // A missing /S reads as the empty string, which falls through every branch below.
            string actionType = action.CosAction.ViewCommand("S", "");

            if (actionType == MivaFen.Mono.ClientSettings.CloneDirectory(453443))
            {
                xtw.WriteStartElement(MivaFen.Mono.ClientSettings.CloneDirectory(635039));
                xtw.WriteStartElement(MivaFen.Mono.ClientSettings.CloneDirectory(634898));

                // The go-to branch writes its destination in nested elements, and only when the
                // action has one.
                PdfGoToAction goToAction = action as PdfGoToAction;

                if (goToAction.Destination != null)
                {
                    this.WriteXFDFDestination(xtw, goToAction.Destination);
                }

                xtw.WriteEndElement();
                xtw.WriteEndElement();
            }

            else if (actionType == MivaFen.Mono.ClientSettings.CloneDirectory(453467))
            {
                // The remote go-to branch writes the NewWindow flag as one of two looked-up
                // strings, then an optional destination, then a file element holding FileName.
                PdfRemoteGoToAction remoteGoToAction = action as PdfRemoteGoToAction;

                xtw.WriteStartElement(MivaFen.Mono.ClientSettings.CloneDirectory(635048));
                xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(635059), remoteGoToAction.NewWindow ? MivaFen.Mono.ClientSettings.CloneDirectory(635078) : MivaFen.Mono.ClientSettings.CloneDirectory(503627));
                xtw.WriteStartElement(MivaFen.Mono.ClientSettings.CloneDirectory(634898));

                if (remoteGoToAction.Destination != null)
                {
                    this.WriteXFDFDestination(xtw, remoteGoToAction.Destination);
                }

                xtw.WriteEndElement();

                xtw.WriteStartElement(MivaFen.Mono.ClientSettings.CloneDirectory(635085));
                xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(635094), remoteGoToAction.FileName);
                xtw.WriteEndElement();
                xtw.WriteEndElement();
            }

            else if (actionType == MivaFen.Mono.ClientSettings.CloneDirectory(23492))
            {
                // The launch branch writes only a file element holding FileName.
                PdfLaunchAction goToAction = action as PdfLaunchAction;

                xtw.WriteStartElement(MivaFen.Mono.ClientSettings.CloneDirectory(635119));

                xtw.WriteStartElement(MivaFen.Mono.ClientSettings.CloneDirectory(635085));
                xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(635094), goToAction.FileName);
                xtw.WriteEndElement();

                xtw.WriteEndElement();
            }

            else if (actionType == MivaFen.Mono.ClientSettings.CloneDirectory(457366))
            {
                // The URI branch writes a single element whose attribute holds the URI string.
                PdfUriAction goToAction = action as PdfUriAction;

                xtw.WriteStartElement(MivaFen.Mono.ClientSettings.CloneDirectory(11770));
                xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(14573), goToAction.URI);
                xtw.WriteEndElement();
            }

            else if (actionType == MivaFen.Mono.ClientSettings.CloneDirectory(454609))
            {
                // The named-action branch writes the NamedAction enum name as the attribute value.
                PdfNamedAction goToAction = action as PdfNamedAction;

                xtw.WriteStartElement(MivaFen.Mono.ClientSettings.CloneDirectory(634932));
                xtw.WriteAttributeString(MivaFen.Mono.ClientSettings.CloneDirectory(14573), goToAction.NamedAction.ToString());
                xtw.WriteEndElement();
            }

            xtw.WriteEndElement();
        }

        /// <summary>
        /// Reads the XFDF attributes and children back into this link after the base has read the
        /// common ones.
        /// </summary>
        internal override void UnregisterActivator(XmlNode xNode, XmlNameCache nameCache)
        {
            base.UnregisterActivator(xNode, nameCache);

            // A fresh border is assigned through the setter before any attribute is read, so /BS
            // is always set and the appearance is rebuilt at this point.
            this.Border = new PdfAnnotationBorder();

            string color;

            if (xNode.Attributes.TryGetValue(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(626313)), out color))
            {
                this.Border.Color = PdfRgbColor.TestAction(color);
            }

            string widthString;

            double width;

            if (xNode.Attributes.TryGetValue(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(74552)), out widthString))
            {
                // If parsing fails, TryParse leaves width at 0, so a malformed value sets the
                // border width to 0.
                bool result = double.TryParse(widthString, NumberStyles.Float, CultureInfo.InvariantCulture, out width);
                this.Border.Width = width;
            }

            string dashString;

            if (xNode.Attributes.TryGetValue(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(626374)), out dashString))
            {
                // The dash string is split on commas with empty pieces dropped. Each piece that
                // fails to parse becomes 0 in the array.
                string[] dash = dashString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                double[] dashArray = new double[dash.Length];

                for (int i = 0; i < dash.Length; i++)
                {
                    bool result = double.TryParse(dash[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dashArray[i]);
                }

                this.Border.DashPattern = dashArray;
            }

            string style;
            // A missing style attribute leaves style null. It matches no branch, so the new border
            // keeps its default style.
            xNode.Attributes.TryGetValue(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(486813)), out style);

            if (style == MivaFen.Mono.ClientSettings.CloneDirectory(626387))
            {
                this.Border.Style = PdfAnnotationBorderStyle.Solid;
            }

            else if (style == MivaFen.Mono.ClientSettings.CloneDirectory(626398))
            {
                this.Border.Style = PdfAnnotationBorderStyle.Dashed;
            }

            else if (style == MivaFen.Mono.ClientSettings.CloneDirectory(626411))
            {
                this.Border.Style = PdfAnnotationBorderStyle.Beveled;
            }

            else if (style == MivaFen.Mono.ClientSettings.CloneDirectory(626426))
            {
                this.Border.Style = PdfAnnotationBorderStyle.Inset;
            }

            else if (style == MivaFen.Mono.ClientSettings.CloneDirectory(626437))
            {
                this.Border.Style = PdfAnnotationBorderStyle.Underline;
            }

            string highlightStyle;
            // An unmatched or missing highlight attribute leaves the current H entry unchanged.
            bool res = xNode.Attributes.TryGetValue(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(634879)), out highlightStyle);

            if (highlightStyle == MivaFen.Mono.ClientSettings.CloneDirectory(635132))
            {
                this.HighlightStyle = PdfLinkAnnotationHighlightStyle.None;
            }

            else if (highlightStyle == MivaFen.Mono.ClientSettings.CloneDirectory(635141))
            {
                this.HighlightStyle = PdfLinkAnnotationHighlightStyle.Invert;
            }

            else if (highlightStyle == MivaFen.Mono.ClientSettings.CloneDirectory(635154))
            {
                this.HighlightStyle = PdfLinkAnnotationHighlightStyle.Outline;
            }

            else if (highlightStyle == MivaFen.Mono.ClientSettings.CloneDirectory(635169))
            {
                this.HighlightStyle = PdfLinkAnnotationHighlightStyle.Push;
            }

            // Children are handled in document order. The destination and action setters each
            // clear the other, so when both children are present the later one wins.
            for (int i = 0; i < xNode.ChildNodes.Count; i++)
            {
                if (xNode.ChildNodes[i].Name.Value == MivaFen.Mono.ClientSettings.CloneDirectory(634898))
                {
                    if (xNode.ChildNodes[i].ChildNodes.Count > 0)
                    {
                        // Only the first grandchild of the wrapper is read. An unrecognised
                        // element gives null, which clears the destination.
                        PdfCosObject dest = this.ReadXFDFDestination(xNode.ChildNodes[i].ChildNodes[0], nameCache);
                        // The destination is stored into /Dest and then passed through the
                        // Destination setter, so the cached destination is updated and any action
                        // is removed.
                        this.DetachIcon[PdfNames.Dest] = dest;

                        PdfDestination linkDest = null;
                        PdfCosArray linkDestArray = dest as PdfCosArray;

                        if (linkDestArray != null)
                        {
                            // Every array read back here becomes a page-number destination,
                            // because ReadXFDFDestination builds only page-number arrays.
                            linkDest = new PdfPageNumberDestination(linkDestArray);
                        }

                        else if (dest is PdfCosString || dest is PdfCosName)
                        {
                            linkDest = new PdfNamedDestination();
                            (linkDest as PdfNamedDestination).DisposeMethod = dest;
                        }

                        // Going through the setter writes /Dest from the new object and removes
                        // any action.
                        this.Destination = linkDest;
                    }
                }

                if (xNode.ChildNodes[i].Name.Value == MivaFen.Mono.ClientSettings.CloneDirectory(634907))
                {
                    if (xNode.ChildNodes[i].ChildNodes.Count > 0)
                    {
                        PdfAction action = this.ReadXFDFAction(xNode.ChildNodes[i].ChildNodes[0], nameCache);
                        // A null result, from an empty or unrecognised action, only clears /A.
                        this.Action = action;
                    }
                }
            }
        }

        /// <summary>
        /// Turns one destination element into the COS object stored under /Dest: a name, a string,
        /// an array, or null for an unknown element or an empty page attribute.
        /// </summary>
        private PdfCosObject ReadXFDFDestination(XmlNode xNode, XmlNameCache nameCache)
        {
            PdfCosObject dest = null;

            // A PdfPageNumberDestination is used only as a builder. Its ListPage array is returned
            // and the object itself is discarded.
            PdfPageNumberDestination destination = new PdfPageNumberDestination();

            string nodeName = xNode.Name.Value;

            if (nodeName == MivaFen.Mono.ClientSettings.CloneDirectory(634932))
            {
                string page;
                bool result = xNode.Attributes.TryGetValue(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(14573)), out page);

                // Four looked-up page strings map to the FirstPage, LastPage, NextPage and
                // PrevPage names. Any other non-empty text becomes a named-destination string.
                if (string.IsNullOrEmpty(page) == false)
                {
                    if (page == MivaFen.Mono.ClientSettings.CloneDirectory(635250))
                    {
                        dest = PdfNames.FirstPage;
                    }

                    else if (page == MivaFen.Mono.ClientSettings.CloneDirectory(635269))
                    {
                        dest = PdfNames.LastPage;
                    }

                    else if (page == MivaFen.Mono.ClientSettings.CloneDirectory(635286))
                    {
                        dest = PdfNames.NextPage;
                    }

                    else if (page == MivaFen.Mono.ClientSettings.CloneDirectory(635303))
                    {
                        dest = PdfNames.PrevPage;
                    }

                    else
                    {
                        dest = new PdfCosString(page);
                    }
                }
            }

            else if (nodeName == MivaFen.Mono.ClientSettings.CloneDirectory(635178) ||
                nodeName == MivaFen.Mono.ClientSettings.CloneDirectory(635189) ||
                nodeName == MivaFen.Mono.ClientSettings.CloneDirectory(635200) ||
                nodeName == MivaFen.Mono.ClientSettings.CloneDirectory(635207) ||
                nodeName == MivaFen.Mono.ClientSettings.CloneDirectory(635214) ||
                nodeName == MivaFen.Mono.ClientSettings.CloneDirectory(635223) ||
                nodeName == MivaFen.Mono.ClientSettings.CloneDirectory(635232) ||
                nodeName == MivaFen.Mono.ClientSettings.CloneDirectory(635241))
            {
                string numberString;

                // With NumberStyles.Float the text is parsed as an integer. Text that does not fit
                // an int makes TryParse return false and leaves the number at 0, which becomes the
                // page number.
                if (xNode.Attributes.TryGetValue(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(15516)), out numberString))
                {
                    int number;
                    bool result = int.TryParse(numberString, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
                    destination.PageNumber = number;
                }

                PdfDestinationZoomMode zoomMode = PdfDestinationZoomMode.XYZ;

                // The element name is parsed case-insensitively as a zoom mode. For example,
                // "fith" gives FitH. If parsing fails, the builder keeps its own default mode.
                if (Enum.TryParse(xNode.Name.Value, true, out zoomMode))
                {
                    destination.ZoomMode = zoomMode;
                }

                double left;
                string leftString;

                // Each coordinate is set only when its attribute exists, and one that fails to
                // parse is set to 0.
                if (xNode.Attributes.TryGetValue(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(634952)), out leftString))
                {
                    bool result = double.TryParse(leftString, NumberStyles.Float, CultureInfo.InvariantCulture, out left);
                    destination.Left = left;
                }

                double bottom;
                string bottomString;

                if (xNode.Attributes.TryGetValue(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(635002)), out bottomString))
                {
                    bool result = double.TryParse(bottomString, NumberStyles.Float, CultureInfo.InvariantCulture, out bottom);
                    destination.Bottom = bottom;
                }

                double right;
                string rightString;

                if (xNode.Attributes.TryGetValue(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(635015)), out rightString))
                {
                    bool result = double.TryParse(rightString, NumberStyles.Float, CultureInfo.InvariantCulture, out right);
                    destination.Right = right;
                }

                double top;
                string topString;

                if (xNode.Attributes.TryGetValue(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(634986)), out topString))
                {
                    bool result = double.TryParse(topString, NumberStyles.Float, CultureInfo.InvariantCulture, out top);
                    destination.Top = top;
                }

                // ListPage is read after every property has been set, so the array reflects all of
                // the values parsed above.
                dest = destination.ListPage;
            }

            return dest;
        }

        /// <summary>
        /// Builds an action from the first child of the wrapper element and returns null when there
        /// is none.
        /// </summary>
        private PdfAction ReadXFDFAction(XmlNode xNode, XmlNameCache nameCache)
        {
            PdfAction action = null;

            if (xNode.ChildNodes.Count > 0)
            {
                XmlNode xNodeChild = xNode.ChildNodes[0];// Only one child supported

                string childName = xNodeChild.Name.Value;

                if (childName == MivaFen.Mono.ClientSettings.CloneDirectory(635039))
                {
                    // The go-to destination is written straight into the action's /Dest entry,
                    // without a setter.
                    action = new PdfGoToAction();

                    if (xNodeChild.ChildNodes.Count > 0)
                    {
                        XmlNode xNodeDest = xNodeChild.ChildNodes[0];

                        if (xNodeDest.ChildNodes.Count > 0)
                        {
                            PdfCosObject dest = this.ReadXFDFDestination(xNodeDest.ChildNodes[0], nameCache);
                            action.CosAction[PdfNames.Dest] = dest;
                        }
                    }
                }

                else if (childName == MivaFen.Mono.ClientSettings.CloneDirectory(635048))
                {
                    action = new PdfRemoteGoToAction();

                    string newWindow;

                    // NewWindow is true only when the attribute equals one particular looked-up
                    // string. A missing or different value gives false.
                    bool result = xNodeChild.Attributes.TryGetValue(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(635059)), out newWindow);

                    (action as PdfRemoteGoToAction).NewWindow = newWindow == MivaFen.Mono.ClientSettings.CloneDirectory(635078);

                    // Destination and file children may come in any order. When the same kind
                    // appears twice, the last occurrence is kept.
                    for (int i = 0; i < xNodeChild.ChildNodes.Count; i++)
                    {
                        if (xNodeChild.ChildNodes[i].Name.Value == MivaFen.Mono.ClientSettings.CloneDirectory(634898))
                        {
                            if (xNodeChild.ChildNodes[i].ChildNodes.Count > 0)
                            {
                                PdfCosObject dest = this.ReadXFDFDestination(xNodeChild.ChildNodes[i].ChildNodes[0], nameCache);
                                action.CosAction[PdfNames.Dest] = dest;
                            }
                        }

                        else
                        {
                            if (xNodeChild.ChildNodes[i].Name.Value == MivaFen.Mono.ClientSettings.CloneDirectory(635085))
                            {
                                string filename;

                                if (xNodeChild.ChildNodes[i].Attributes.TryGetValue(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(635094)), out filename))
                                {
                                    (action as PdfRemoteGoToAction).FileName = filename;
                                }
                            }
                        }
                    }
                }

                else if (childName == MivaFen.Mono.ClientSettings.CloneDirectory(635119))
                {
                    // Only children with the file element name are read. Each match overwrites
                    // FileName.
                    action = new PdfLaunchAction();

                    for (int i = 0; i < xNodeChild.ChildNodes.Count; i++)
                    {
                        if (xNodeChild.ChildNodes[i].Name.Value == MivaFen.Mono.ClientSettings.CloneDirectory(635085))
                        {
                            string filename;

                            if (xNodeChild.ChildNodes[i].Attributes.TryGetValue(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(635094)), out filename))
                            {
                                (action as PdfLaunchAction).FileName = filename;
                            }
                        }
                    }
                }

                else if (childName == MivaFen.Mono.ClientSettings.CloneDirectory(11770))
                {
                    // The URI is set only when the attribute is present.
                    action = new PdfUriAction();

                    string URI;

                    if (xNodeChild.Attributes.TryGetValue(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(14573)), out URI))
                    {
                        (action as PdfUriAction).URI = URI;
                    }
                }

                else if (childName == MivaFen.Mono.ClientSettings.CloneDirectory(634932))
                {
                    // Five looked-up strings map to FirstPage, LastPage, NextPage, PrevPage and
                    // Print. Any other value leaves the new action's default NamedAction
                    // unchanged.
                    action = new PdfNamedAction();

                    string page;
                    bool result = xNodeChild.Attributes.TryGetValue(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(14573)), out page);

                    if (string.IsNullOrEmpty(page) == false)
                    {
                        if (page == MivaFen.Mono.ClientSettings.CloneDirectory(635250))
                        {
                            (action as PdfNamedAction).NamedAction = PdfActionName.FirstPage;
                        }

                        else if (page == MivaFen.Mono.ClientSettings.CloneDirectory(635269))
                        {
                            (action as PdfNamedAction).NamedAction = PdfActionName.LastPage;
                        }

                        else if (page == MivaFen.Mono.ClientSettings.CloneDirectory(635286))
                        {
                            (action as PdfNamedAction).NamedAction = PdfActionName.NextPage;
                        }

                        else if (page == MivaFen.Mono.ClientSettings.CloneDirectory(635303))
                        {
                            (action as PdfNamedAction).NamedAction = PdfActionName.PrevPage;
                        }

                        else if (page == MivaFen.Mono.ClientSettings.CloneDirectory(635320))
                        {
                            (action as PdfNamedAction).NamedAction = PdfActionName.Print;
                        }
                    }
                }
            }

            // The action is returned without being attached. UnregisterActivator attaches it
            // through the Action setter.
            return action;
        }

        #endregion
    }
}
