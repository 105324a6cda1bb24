/*
 * Models a PDF redaction annotation and keeps its annotation dictionary, reached through
 * UpdateQueue, in step with its properties. Setters for the rectangle, border color, width and
 * interior color write their entries and then call CleanContext, which builds the normal
 * appearance as a bordered rectangle. CleanContext also builds one stream through DetachCommand
 * and uses it for both the rollover and down appearances; that stream draws either the overlay
 * form or a filled rectangle. The XFDF methods write a redact element with colors, width, default
 * appearance and overlay bytes, and AddConfig reads the same names back through the property
 * setters.
 */
using System;
using System.Globalization;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Uwp;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents the Redaction annotation that marks content for removal from a document.
    /// </summary>
    public class PdfRedactionAnnotation : PdfMarkupAnnotation
    {
        #region Private Fields
        /// <summary>
        /// Stores the visual appearance that shall be used when the redaction is applied to the content
        /// </summary>
        Graphics.PdfFormXObject roForm = null;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes new instance of <see cref="PdfRedactionAnnotation">PdfRedactionAnnotation</see> class.
        /// </summary>
        public PdfRedactionAnnotation()
        {
            // Entries are queued before the final CleanContext call so the first appearance is
            // built from these defaults: a 1 by 1 rectangle with black border and black interior.
            this.UpdateQueue[PdfNames.Subtype] = PdfNames.Redact;
            this.UpdateQueue[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			this.UpdateQueue[PdfNames.C] = new PdfCosArray(new double[] { 0, 0, 0 });
            this.UpdateQueue[PdfNames.IC] = new PdfCosArray(new double[] { 0, 0, 0 });
            this.annotationType = PdfAnnotationType.Redaction;
            // Builds the initial appearance dictionary; without this call a new annotation would
            // have no /AP entry until some property changed.
            this.CleanContext(true);
        }
        #endregion

        #region Internal Constructors
        /// <summary>
        /// Initializes new instance of <see cref="PdfRedactionAnnotation">PdfRedactionAnnotation</see> class. 
        /// </summary>
        /// <param name="cosDictionary">Cos dictionary with annotation entries.</param>
        internal PdfRedactionAnnotation(PdfCosDictionary cosDictionary)
            : base(cosDictionary)
        {
            // A loaded annotation does not call CleanContext here, so whatever /AP the dictionary
            // already holds stays as it is.
            this.annotationType = PdfAnnotationType.Redaction;

            // Only a stream under /RO is wrapped as the overlay form; a missing entry or another
            // object type leaves roForm null.
            PdfCosStream formObject = cosDictionary[PdfNames.RO] as PdfCosStream;
            if (formObject != null)
            {
                this.roForm = new Graphics.PdfFormXObject(formObject);
                formObject.IncreaseAssistant = false;   
            }
        }
        #endregion

        #region Implementation

        #region Public

        #region Properties

        /// <summary>
        /// Gets or sets the fill color.
        /// </summary>
        public Graphics.PdfRgbColor OverlayInteriorColor
        {
            get 
            {
                Graphics.PdfRgbColor color = null;

                // Reads /IC back into an RGB color; a missing or non-array entry gives null.
                PdfCosArray array = this.UpdateQueue[PdfNames.IC] as PdfCosArray;
                if (array != null)
                {
                    var components = array.DisableDeployment();
                    // Only arrays of 1, 3 or 4 entries give a color; any other count falls through
                    // and returns null.
                    switch (components.Length)
                    {
                        case 1:
                            {
                                // A single gray value is copied into all three channels, rounded
                                // to the nearest byte: 0.5 gives 127.5 + 0.5 = 128.
                                color = new Graphics.PdfRgbColor((byte)((255.0d * components[0]) + 0.5d), (byte)((255.0d * components[0]) + 0.5d), (byte)((255.0d * components[0]) + 0.5d));
                            }
                            break;
                        case 3:
                        // A four-entry array uses only its first three entries, converted the same
                        // way as three entries.
                        case 4:
                            {
                                color = new Graphics.PdfRgbColor((byte)((255.0d * components[0]) + 0.5d), (byte)((255.0d * components[1]) + 0.5d), (byte)((255.0d * components[2]) + 0.5d));
                            }
                            break;
                    }
                }

                return color;
            }
            set
            {
                // Compares against the value read back from /IC, so setting an equal color does
                // not rebuild the appearance.
                if (this.OverlayInteriorColor != value)
                {
                    if (value != null)
                    {
						double[] components = value.RebuildAssembly;
                        this.UpdateQueue[PdfNames.IC] = new PdfCosArray(components);
                    }
                    else
                    {
                        this.UpdateQueue[PdfNames.IC] = null;
                    }

                    // Rebuilds the appearances; DetachCommand fills its rectangle from this
                    // interior color.
                    this.CleanContext(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        public Graphics.PdfColor BorderColor
        {
            get 
            {
                Graphics.PdfColor color = null;

                // Unlike the interior color, the border color keeps its color space: 1 entry is
                // gray, 3 is RGB and 4 is CMYK.
                PdfCosArray array = this.UpdateQueue[PdfNames.C] as PdfCosArray;
                if (array != null)
                {
                    var components = array.DisableDeployment();
                    switch (components.Length)
                    {
                        case 1:
                            {
                                color = new Graphics.PdfGrayColor(components[0]);
                            }
                            break;
                        case 3:
                            {
                                // Each component in the 0 to 1 range is scaled to a byte with
                                // rounding, so 1.0 becomes 255 and 0.2 becomes 51.
                                color = new Graphics.PdfRgbColor((byte)((255.0d * components[0]) + 0.5d), (byte)((255.0d * components[1]) + 0.5d), (byte)((255.0d * components[2]) + 0.5d));
                            }
                            break;
                        case 4:
                            {
                                color = new Graphics.PdfCmykColor(components[0], components[1], components[2], components[3]);
                            }
                            break;
                    }
                }

                return color;
            }
            set
            {
                if (value != null)
                {
                    // Any color space besides Gray, RGB or CMYK is refused, since the getter can
                    // only map 1, 3 or 4 components back.
                    if((value.ColorSpace.Type != Graphics.PdfColorSpaceType.Gray) && (value.ColorSpace.Type != Graphics.PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != Graphics.PdfColorSpaceType.Cmyk))
                    {
                        throw new ArgumentOutOfRangeException("BorderColor","BorderColor must be Gray, RGB or CMYK.");
                    }

					double[] components = value.RebuildAssembly;
                    this.UpdateQueue[PdfNames.C] = new PdfCosArray(components);
                }
                else
                {
                    this.UpdateQueue[PdfNames.C] = null;
                }
                
                // Runs on every assignment, including an unchanged color or null; a null color
                // leaves the normal appearance without a stroke.
                this.CleanContext(true);
            }
        }

        /// <summary>
        /// Gets or sets the border width.
        /// </summary>
        public double BorderWidth
        {
            get 
            { 
                // Without a /BS dictionary the width falls back to 1, and the getter passes 1 as
                // the default when /W is read from /BS.
                PdfCosDictionary bs = this.UpdateQueue[PdfNames.BS] as PdfCosDictionary;
                double value = 1;
                if(bs != null)
                {
                    value = bs.CleanContext("/W", 1);
                }

                return (value);
            }
            set 
            {
                // Zero is allowed and turns off the border in the normal appearance; only negative
                // widths throw.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("BorderWidth");
                }

                // Setting the current width is a no-op, so no appearance rebuild happens.
                if (value != this.BorderWidth)
                {
                    PdfCosDictionary bs = this.UpdateQueue[PdfNames.BS] as PdfCosDictionary;
                    if (bs == null)
                    {
                        // The /BS dictionary is created on first use and stored before /W is
                        // written into it.
                        bs = new PdfCosDictionary();
                        this.UpdateQueue[PdfNames.BS] = bs;
                        bs[PdfNames.S] = PdfNames.S;
                    }

                    bs[PdfNames.W] = new PdfCosNumber(value);

                    this.CleanContext(true);
                }
            }
        }

        /// <summary>
        /// Stores the form and mirrors its content container into /RO; the rollover and down
        /// appearances only take up the new form the next time CleanContext runs.
        /// </summary>
        public Graphics.PdfFormXObject OverlayAppearance
        {
            get 
            {
                return this.roForm; 
            }
            set 
            {
                this.roForm = value;
                if (this.roForm != null)
                {
                    this.UpdateQueue[PdfNames.RO] = this.roForm.ContentStreamContainer;
                }
                else
                {
                    this.UpdateQueue[PdfNames.RO] = null;
                }
            }
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// Gets or sets the rectangle in default user space units that defines the location and size of the annotation on the page.
        /// </summary>
        internal override MivaFen.Graphics.PdfStandardRectangle AllocateView
        {
            get
            {
                return base.AllocateView;
            }
            set
            {
                // Rebuilds the appearances because their bounding boxes and border rectangles come
                // from the rectangle size.
                base.AllocateView = value;

                this.CleanContext(true);
            }
        }
        #endregion

        #region Internal

        /// <summary>
        /// Updates content of underlying annotation cos dictionary.
        /// </summary>
        internal override void CleanContext(bool versionID)
        {
            // While the annotation is initializing no appearance is built, so changes made in that
            // phase do not produce intermediate /AP dictionaries.
            if (this.isInitialization)
            {
                return;
            }

            // Builds the normal appearance as a Type 1 form XObject whose content is a border
            // rectangle.
            PdfCosStream aStream = new PdfCosStream();

            // Required: The type of PDF object characterized by this dictionary – shall be XObject for a form XObject.
            aStream[PdfNames.Type] = PdfNames.XObject;

            // Required: The type of XObject that this dictionary describes; shall be Form for a form XObject.
            aStream[PdfNames.Subtype] = PdfNames.Form;

            // (Optional) A code identifying the type of form XObject that this dictionary describes 
            // (in the present context only Type 1 form XObjects are relevant)
            aStream[PdfNames.FormType] = new PdfCosNumber(1);

            // (Required) An array of four numbers in the form coordinate system, giving the coordinates of the 
            // left, bottom, right, and top edges, respectively, of the form XObject’s bounding box. 
            // These boundaries shall be used to clip the form XObject and to determine its size for caching.

            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);

            PdfCosDictionary aResources = new PdfCosDictionary();
            aResources[PdfNames.ProcSet] = procSet;

            string opacityString = "";
            // Only an opacity in the range 0 up to but not including 1 adds a graphics state; 1 or
            // values outside that range draw fully opaque with no extra resource.
            if ((this.Opacity < 1) && (this.Opacity >= 0))
            {
                PdfCosDictionaryContainer pdfCosDictionaryContainerOpacity = new PdfCosDictionaryContainer();
                pdfCosDictionaryContainerOpacity[PdfNames.Type] = PdfNames.ExtGState;
                pdfCosDictionaryContainerOpacity[PdfNames.CA] = new PdfCosNumber(this.Opacity);
                pdfCosDictionaryContainerOpacity[PdfNames.ca] = new PdfCosNumber(this.Opacity);

                PdfCosDictionary pdfCosDictionaryExtGState = new PdfCosDictionary();
                pdfCosDictionaryExtGState["/Opacity"] = pdfCosDictionaryContainerOpacity;

                aResources[PdfNames.ExtGState] = pdfCosDictionaryExtGState;

                // The resource is named /Opacity and its CA and ca entries set both stroke and
                // fill alpha, so the content invokes it with gs before drawing.
                opacityString = "/Opacity gs\r\n";
            }

            aStream[PdfNames.Resources] = aResources;

            // Width and height come from the annotation rectangle and are swapped for quarter
            // turns below.
            Graphics.PdfStandardRectangle allocateView = this.AllocateView;
            double width = allocateView.Width;
            double height = allocateView.Height;

            int subRotate = this.Rotation;
            // Only rotations of 90, -90, 270 and -270 swap the sides; for example a 100 by 50
            // rectangle at rotation 90 gets the box 0 0 50 100.
            if ((((subRotate != 90) && (subRotate != -90)) && (subRotate != 270)) && (subRotate != -270))
            {
            }
            else
            {
                width = allocateView.Height;
                height = allocateView.Width;
            }

            // The bounding box always starts at the form origin; the matrix below places it on the
            // page for the given rotation.
            double[] boundingBox = new double[] { 0, 0, width, height };

            aStream[PdfNames.BBox] = new PdfCosArray(boundingBox);

            // (Optional) An array of six numbers specifying the form matrix, 
            // mapping form space into user space (PDF 1.5) 
            double[] matrixCoordinates = SolutionCollection.EnableClient(boundingBox, subRotate);
            // The matrix comes from SolutionCollection.EnableClient with the bounding box and
            // rotation, so box and matrix must be built from the same numbers.
            aStream[PdfNames.Matrix] = new PdfCosArray(matrixCoordinates);
            aStream.InternalStream = new PdfBlockStream();
            // The opacity text goes first so the graphics state applies to everything drawn after
            // it; it is empty when no opacity resource was added.
            ControlFactory.UnregisterClient(aStream.InternalStream, opacityString);

            double thicknessBorder = this.BorderWidth;

            // Painting operators by index: 0 paints nothing, 1 is f (fill), 2 is S (stroke) and 3
            // is B (fill and stroke).
            string[] borderType = new string[] { "", "f", "S", "B" };
            int borderIndex = 0;

            // The stroke is only used when a border color exists and the width is positive; the
            // color is written through doubleBuffer with the final argument true.
            if ((this.BorderColor != null) && (thicknessBorder > 0))
            {
                int payloadOffset = this.BorderColor.UncheckAssembly(doubleBuffer, 0);
                ControlFactory.ConnectDatabase(aStream.InternalStream, doubleBuffer, 0, payloadOffset, true);
                borderIndex = 2;
            }

            // The line width w is written only for a positive thickness.
            if (thicknessBorder > 0)
            {
                ControlFactory.EnableClient(aStream.InternalStream, new double[] { thicknessBorder });
                ControlFactory.UnregisterClient(aStream.InternalStream, "w\n");
            }
            // The rectangle is inset by half the line width so the stroke stays inside the box:
            // width 2 on a 100 by 50 box gives re 1 1 98 48.
            ControlFactory.EnableClient(aStream.InternalStream, new double[] { thicknessBorder / 2, thicknessBorder / 2, width - thicknessBorder, height - thicknessBorder });
            ControlFactory.UnregisterClient(aStream.InternalStream, "re\n");
            // With no border color or zero width the index stays 0, so the rectangle path is
            // written with no painting operator after it.
            ControlFactory.UnregisterClient(aStream.InternalStream, borderType[borderIndex] + "\n");

            // The content passes through Filter.Allocate and the stream is then tagged
            // FlateDecode; the tag and that step belong together.
            aStream.InternalStream = Filter.Allocate(aStream.InternalStream);
            aStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary apDictionary = new PdfCosDictionary();
            apDictionary[PdfNames.N] = aStream;

            // One stream object is used for both the rollover (R) and down (D) appearances.
            PdfCosStream downStream = this.DetachCommand();
            apDictionary[PdfNames.R] = downStream;
            apDictionary[PdfNames.D] = downStream;

            this.UpdateQueue[PdfNames.AP] = apDictionary;
            // Replacing /AP and the cached appearance together keeps them pointing at the same
            // normal stream.
            this.appearance = new PdfAnnotationAppearance(aStream);
        }

        #endregion

        #endregion

        #region Private

        #region Internal

        /// <summary>
        /// Maintain the detach command stream.
        /// </summary>
        /// <returns>Returns the detach command stream.</returns>
        internal PdfCosStream DetachCommand()
        {
            // Builds the rollover and down appearance with the same box and matrix rules as
            // CleanContext, but with no opacity state and no border.
            PdfCosStream aStream = new PdfCosStream();

            // Required: The type of PDF object characterized by this dictionary – shall be XObject for a form XObject.
            aStream[PdfNames.Type] = PdfNames.XObject;

            // Required: The type of XObject that this dictionary describes; shall be Form for a form XObject.
            aStream[PdfNames.Subtype] = PdfNames.Form;

            // (Optional) A code identifying the type of form XObject that this dictionary describes 
            // (in the present context only Type 1 form XObjects are relevant)
            aStream[PdfNames.FormType] = new PdfCosNumber(1);

            // (Required) An array of four numbers in the form coordinate system, giving the coordinates of the 
            // left, bottom, right, and top edges, respectively, of the form XObject’s bounding box. 
            // These boundaries shall be used to clip the form XObject and to determine its size for caching.

            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);

            PdfCosDictionary aResources = new PdfCosDictionary();
            aResources[PdfNames.ProcSet] = procSet;
           
            aStream[PdfNames.Resources] = aResources;

            Graphics.PdfStandardRectangle allocateView = this.AllocateView;
            double width = allocateView.Width;
            double height = allocateView.Height;

            int subRotate = this.Rotation;
            if ((((subRotate != 90) && (subRotate != -90)) && (subRotate != 270)) && (subRotate != -270))
            {
            }
            else
            {
                width = allocateView.Height;
                height = allocateView.Width;
            }
            double[] boundingBox = new double[] { 0, 0, width, height };

            aStream[PdfNames.BBox] = new PdfCosArray(boundingBox);

            // (Optional) An array of six numbers specifying the form matrix, 
            // mapping form space into user space (PDF 1.5) 
            double[] matrixCoordinates = SolutionCollection.EnableClient(boundingBox, subRotate);
            aStream[PdfNames.Matrix] = new PdfCosArray(matrixCoordinates);
            aStream.InternalStream = new PdfBlockStream();

            // When an overlay form is set it is drawn instead of the interior color, under the
            // resource name /OverlayAppearance.
            if (this.roForm != null)
            {
                PdfCosDictionary xobjectDictionary = new PdfCosDictionary();
                aResources[PdfNames.XObject] = xobjectDictionary;

                xobjectDictionary["/OverlayAppearance"] = this.roForm.ContentStreamContainer;

                // Scales the overlay to the box: a 50 by 25 form on a 100 by 50 box gives the
                // matrix 2 0 0 2 0 0 before Do.
                ControlFactory.EnableClient(aStream.InternalStream, new double[] { width / this.roForm.Width, 0, 0, height / this.roForm.Height, 0, 0 });
                ControlFactory.UnregisterClient(aStream.InternalStream, " cm\n/OverlayAppearance Do");
            }
            else
            {
                // No border is drawn here, so the rectangle covers the whole box from 0 0.
                double thicknessBorder = 0;

                string[] borderType = new string[] { "", "f", "S", "B" };
                int borderIndex = 0;

                // The interior color is written through doubleBuffer with the final argument false
                // and moves the index to f, so the box is filled.
                if (this.OverlayInteriorColor != null)
                {
                    int payloadOffset = this.OverlayInteriorColor.UncheckAssembly(doubleBuffer, 0);
                    ControlFactory.ConnectDatabase(aStream.InternalStream, doubleBuffer, 0, payloadOffset, false);
                    borderIndex++;
                }

                // With a zero thickness this is re 0 0 width height.
                ControlFactory.EnableClient(aStream.InternalStream, new double[] { thicknessBorder / 2, thicknessBorder / 2, width - thicknessBorder, height - thicknessBorder });
                ControlFactory.UnregisterClient(aStream.InternalStream, "re\n");
                // Without an interior color the index stays 0 and the rectangle path is written
                // with no painting operator.
                ControlFactory.UnregisterClient(aStream.InternalStream, borderType[borderIndex] + "\n");
            }

            // Same filter step and FlateDecode tag as the normal appearance.
            aStream.InternalStream = Filter.Allocate(aStream.InternalStream);
            aStream[PdfNames.Filter] = PdfNames.FlateDecode;
            
            return (aStream);
        }
        #endregion

        #region XFDF Support
        protected override bool WriteXFDFStartElement(System.Xml.XmlWriter xtw)
        {
            // Returning true reports that a start element was written for this annotation type.
            xtw.WriteStartElement("redact");
            return (true);
        }

        protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            // Both colors are written through ToRgbColor and CleanServer, so gray and CMYK border
            // colors are stored as RGB in XFDF.
            var color = this.BorderColor;
            if (color != null)
            {
                xtw.WriteAttributeString("color", color.ToRgbColor().CleanServer());
            }

            var interiorColor = this.OverlayInteriorColor;
            if (interiorColor != null)
            {
                xtw.WriteAttributeString("interior-color", interiorColor.ToRgbColor().CleanServer());
            }

            // The width is written with no decimal places and rounded, so 2.6 is written as 3.
            xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0:######}", this.BorderWidth));
        }

        protected override void WriteXFDFChildNodes(System.Xml.XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);

            xtw.WriteStartElement("defaultappearance");
            // The /DA string is written as is, or an empty element when the entry is missing.
            string defaultAppearance = this.UpdateQueue.GetKeyValueAsString(PdfNames.DA, "");
            xtw.WriteString(defaultAppearance);
            xtw.WriteEndElement();

            if (this.roForm != null)
            {
                PdfCosStream roStream = this.roForm.ContentStreamContainer as PdfCosStream;
                // The length attribute counts the bytes of the overlay stream as they are held,
                // still encoded under its filters.
                byte[] buffer = roStream.InternalStream.ToArray();
                xtw.WriteStartElement("data");
                xtw.WriteAttributeString("mode", "raw");
                xtw.WriteAttributeString("encoding", "hex");
                xtw.WriteAttributeString("length", buffer.Length.ToString());

                string filter = "";
                // A single filter name is written without its leading slash, such as FlateDecode.
                var filterName = this.roForm.ContentStreamContainer[PdfNames.Filter] as PdfCosName;
                if (filterName != null)
                {
                    filter = filterName.Value.Substring(1);
                }
                else
                {
                    // For a filter array each name is followed by a comma, so [/FlateDecode]
                    // becomes FlateDecode, and AddConfig splits on commas when reading it back.
                    var filterArray = this.roForm.ContentStreamContainer[PdfNames.Filter] as PdfCosArray;
                    if (filterArray != null)
                    {
                        for (int i = 0; i < filterArray.Length; i++)
                        {
                            filterName = filterArray[i] as PdfCosName;
                            if (filterName != null)
                            {
                                filter += filterName.Value.Substring(1) + ",";
                            }
                        }
                    }
                }
                xtw.WriteAttributeString("filter", filter);

                StringBuilder asString = new StringBuilder();
                // The stream bytes are turned into text by WindowTree.RebuildActivity and written
                // as the element content, matching the hex encoding attribute.
                WindowTree.RebuildActivity(buffer, 0, buffer.Length, asString);
                xtw.WriteString(asString.ToString());

                xtw.WriteEndElement();
            }
        }

        internal override void AddConfig(XmlNode rootNode, XmlNameCache xmlNameCache)
        {
            // The base class reads the common attributes first; the redaction entries below go
            // through the property setters, each of which can rebuild the appearances.
            base.AddConfig(rootNode, xmlNameCache);

            string borderColorAttr;
            if (rootNode.Attributes.TryGetValue(xmlNameCache.GetName("color"), out borderColorAttr))
            {
                // Colors always come back as RGB, so a gray or CMYK border read this way becomes a
                // three-entry /C array.
                this.BorderColor = Graphics.PdfRgbColor.EnableXmlFile(borderColorAttr);
            }

            string interiorColorAttr;
            if (rootNode.Attributes.TryGetValue(xmlNameCache.GetName("interior-color"), out interiorColorAttr))
            {
                this.OverlayInteriorColor = Graphics.PdfRgbColor.EnableXmlFile(interiorColorAttr);
            }

            string widthAttr;
            double width;
            if (rootNode.Attributes.TryGetValue(xmlNameCache.GetName("width"), out widthAttr))
            {
                // The parse result is not checked; when parsing fails width stays 0 and the border
                // width is set to 0.
                Double.TryParse(widthAttr, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out width);
                this.BorderWidth = width;
            }

            for (int i = 0; i < rootNode.ChildNodes.Count; i++)
            {
                // Each defaultappearance child replaces /DA, so with several such children the
                // last one wins.
                if (rootNode.ChildNodes[i].Name.Value == "defaultappearance")
                {
                    this.UpdateQueue[PdfNames.DA] = new PdfCosString(rootNode.ChildNodes[i].Content);
                }
                // Overlay bytes are accepted under either the data or overlayappearance element
                // name.
                if ((rootNode.ChildNodes[i].Name.Value == "data") || (rootNode.ChildNodes[i].Name.Value == "overlayappearance"))
                {
                    XmlNode dataNode = rootNode.ChildNodes[i];
                    string modeAttr;
                    bool dataModeIsRaw = dataNode.Attributes.TryGetValue(xmlNameCache.GetName("mode"), out modeAttr);
                    string encodingAttr;
                    dataNode.Attributes.TryGetValue(xmlNameCache.GetName("encoding"), out encodingAttr);
                    string dataString = dataNode.Content;
                    byte[] data = null;
                    if (encodingAttr == "hex")
                    {
                        //need delete extra symbols in hex string
                        dataString = dataString.Replace("\n", "");
                        dataString = dataString.Replace("\r", "");
                        dataString = dataString.Replace(" ", "");

                        // After line breaks and spaces are removed, every two hex characters make
                        // one byte and an odd trailing character is dropped: 0A FF gives 10 and
                        // 255.
                        data = new byte[dataString.Length / 2];
                        for (int j = 0; j < data.Length; j++)
                        {
                            // A pair that does not parse leaves its byte at 0 and the loop carries
                            // on.
                            bool parseSuccess = Byte.TryParse(dataString.Substring(j * 2, 2), NumberStyles.AllowHexSpecifier | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out data[j]);
                        }
                    }
                    else if (encodingAttr == "ascii")
                    {
                        // ascii content goes through WindowTree.ToggleView; any other encoding
                        // leaves data null and the element is skipped.
                        data = WindowTree.ToggleView(dataString);
                    }
                    if (data != null)
                    {
                        // The overlay form is sized to the current rectangle, so the rectangle
                        // from the base attributes needs to be read before this point.
                        PdfAnnotationAppearance aPrearance = new PdfAnnotationAppearance(this.AllocateView.Width, this.AllocateView.Height);
                        (aPrearance.ContentStreamContainer as PdfCosStream).InternalStream.Position = 0;
                        (aPrearance.ContentStreamContainer as PdfCosStream).InternalStream.Write(data, 0, data.Length);
                        // The setter stores the form and points /RO at its container, so the
                        // filter set below lands on the same object /RO refers to.
                        this.OverlayAppearance = aPrearance;

                        string filter;
                        if (dataNode.Attributes.TryGetValue(xmlNameCache.GetName("filter"), out filter))
                        {
                            PdfCosArray filterArray = new PdfCosArray();
                            // Only FlateDecode names are kept; FlateDecode, splits into
                            // FlateDecode and an empty name, giving a one-entry array, and a
                            // filter with no FlateDecode gives an empty array.
                            var filters = filter.Split(',');
                            foreach (string filterNameString in filters)
                            {
                                if (filterNameString == "FlateDecode")
                                {
                                    filterArray.Add(PdfNames.FlateDecode);
                                }
                            }
                            aPrearance.ContentStreamContainer[PdfNames.Filter] = filterArray;
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        #endregion
    }
}
