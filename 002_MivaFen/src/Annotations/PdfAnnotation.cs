/*
 * Wraps one PDF annotation dictionary and exposes its entries (flags, dates, name, rectangle,
 * rotation, popup link, actions, border, colour, appearance) as typed properties that read and
 * write that dictionary. New annotations start from a default dictionary. Ones read from a file go
 * through CreateAnnotation, which picks a subclass by /Subtype; the loading constructor then reads
 * the existing /N appearance and the /AA and /A actions. Placement uses two coordinate systems:
 * the visual rectangle is cached until a page is assigned, after which /Rect is derived from it
 * through the page and read back from /Rect. Subclasses do the drawing through GenerateAppearance,
 * and Flatten paints the result into a reserved page content stream and removes the annotation
 * from its page.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;
using MivaFen.Graphics;
using System.Collections.Generic;
using MivaFen.Actions;
using MivaFen.LogicalStructure;



namespace MivaFen.Annotations
{
    public class PdfAnnotation
    {
        protected double[] doubleBuffer; // Common arrays to avoid reallocation.
        /// <summary>
        /// Type reports only this field, which both base constructors set to Unknown.
        /// </summary>
        protected PdfAnnotationType annotationType;
        /// <summary>
        /// Backing dictionary for every property; the loading constructor keeps the caller's
        /// reference, so edits go straight into that document object.
        /// </summary>
        PdfCosDictionary cosDictionary;
        /// <summary>
        /// The action fields cache objects for the /AA triggers, and /A for mouse up. Setters keep
        /// each field and the dictionary in step, while LoadAdditionalActions fills them from the
        /// dictionary.
        /// </summary>
        PdfAction mouseEnterAction;
        PdfAction mouseLeaveAction;
        PdfAction mouseDownAction;
        PdfAction mouseUpAction;
        PdfAction pageOpenAction;
        PdfAction pageCloseAction;
        PdfAction pageVisibleAction;
        PdfAction pageInvisibleAction;
        protected PdfPage page;
        PdfPopupAnnotation popup;
        /// <summary>
        /// Rectangle in view coordinates; it is what VisualRectangle returns only while no page is
        /// set, since with a page it is derived from /Rect instead.
        /// </summary>
        protected PdfVisualRectangle visualRectangle;
        /// <summary>
        /// Normal (/N) appearance wrapper, set by GetExistingAppearance while loading or by
        /// NormalAppearance; Rotation forwards changes to it.
        /// </summary>
        protected PdfAnnotationAppearance appearance;
        /// <summary>
        /// Starts true and is cleared when a non-null NormalAppearance is assigned.
        /// </summary>
        protected bool isStandardAppearance = true; 

        /// <summary>
        /// Builds a fresh dictionary: /F 4 turns on the Print flag and /M holds the current time.
        /// /NM gets a new GUID in the hyphenated D format, and /Rect and the cached visual
        /// rectangle both start as the unit square at the origin.
        /// </summary>
        protected PdfAnnotation()
        {
            this.doubleBuffer = new double[(32)];
            this.cosDictionary = new PdfCosDictionaryContainer();
            this.cosDictionary[PdfNames.Type] = PdfNames.Annot;
            this.cosDictionary[PdfNames.F] = new PdfCosNumber(4.0);
            this.cosDictionary[PdfNames.M] = new PdfCosString(PdfStreamLiteralValue.ToPdfDateString(DateTime.Now));
            this.cosDictionary[PdfNames.NM] = new PdfCosString(Guid.NewGuid().ToString("D"));
            this.cosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0.0, 0.0, 1.0, 1.0 });
            this.visualRectangle = new PdfVisualRectangle(0.0, 0.0, 1.0, 1.0);
            this.annotationType = PdfAnnotationType.Unknown;
            // Goes through the CreationDate setter, which writes /CreationDate only when the value
            // differs from the parsed current entry.
            this.CreationDate = DateTime.Now;
        }

        /// <summary>
        /// Wraps an existing dictionary read from a document. /Rect stays as the file has it, and
        /// the base constructor leaves visualRectangle null until VisualRectangle is assigned.
        /// </summary>
        internal PdfAnnotation(PdfCosDictionary annotationDictionary)
        {
            this.cosDictionary = annotationDictionary; this.annotationType = PdfAnnotationType.Unknown;
            this.doubleBuffer = new double[(32)];
            // Both loaders are virtual, so a subclass override runs here, before that subclass's
            // own constructor body has run.
            this.GetExistingAppearance();
            this.LoadAdditionalActions();
        }

        public PdfAnnotationType Type
        {
            get { return this.annotationType; }
        }

        /// <summary>
        /// False once the annotation carries an appearance the library did not generate (so a
        /// change of its rectangle would not redraw it).
        /// </summary>
        public bool HasStandardAppearance
        {
            get { return this.isStandardAppearance; }
        }

        internal PdfCosDictionary CosAnnotation
        {
            get { return this.cosDictionary; }
            // Replacing the dictionary does not reload the cached actions, appearance or popup.
            set { this.cosDictionary = value; }
        }

        /// <summary>
        /// Public read-only access to the same dictionary that CosAnnotation exposes.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get { return this.cosDictionary; }
        }

        public PdfAction MouseEnter
        {
            get { return this.mouseEnterAction; }
            // Each action setter stores the object and then calls SetAdditionalAction, which
            // writes its dictionary under the given /AA key or removes that key when given null.
            set { this.mouseEnterAction = value; this.SetAdditionalAction("/E", this.mouseEnterAction); }
        }

        public PdfAction MouseLeave
        {
            get { return this.mouseLeaveAction; }
            set { this.mouseLeaveAction = value; this.SetAdditionalAction("/X", this.mouseLeaveAction); }
        }

        public PdfAction MouseDown
        {
            get { return this.mouseDownAction; }
            set { this.mouseDownAction = value; this.SetAdditionalAction("/D", this.mouseDownAction); }
        }

        public PdfAction MouseUp
        {
            get { return this.mouseUpAction; }
            // Assigning MouseUp clears the /A entry, because LoadAdditionalActions loads /A into
            // mouseUpAction and would otherwise override the /U entry on the next load.
            set { this.mouseUpAction = value; this.SetAdditionalAction("/U", this.mouseUpAction); this.cosDictionary[PdfNames.A] = null; }
        }
        public PdfAction PageOpen
        {
            get { return this.pageOpenAction; }
            set { this.pageOpenAction = value; this.SetAdditionalAction("/PO", this.pageOpenAction); }
        }
        public PdfAction PageClose
        {
            get { return this.pageCloseAction; }
            set { this.pageCloseAction = value; this.SetAdditionalAction("/PC", this.pageCloseAction); }
        }
        public PdfAction PageVisible
        {
            get { return this.pageVisibleAction; }
            set { this.pageVisibleAction = value; this.SetAdditionalAction("/PV", this.pageVisibleAction); }
        }
        public PdfAction PageInvisible
        {
            get { return this.pageInvisibleAction; }
            set { this.pageInvisibleAction = value; this.SetAdditionalAction("/PI", this.pageInvisibleAction); }
        }

        public PdfPage Page
        {
            get
            {
                return this.page;
            }
            // Assigning a page converts the cached visual rectangle into /Rect, may inherit the
            // page rotation, and then calls OnPageUpdated. Assigning null only clears the field
            // and leaves /Rect as it is.
            internal set
            {
                this.page = value;

                if (this.page != null)
                {
                    if (this.visualRectangle != null)
                    {
                        this.StandardRectangle =
                            PageHelper.ViewToUserRectangle(this.visualRectangle, this.page);
                    }

                    // The page rotation is copied only when the annotation has no rotation of its
                    // own and no /P entry. For example, an unrotated annotation without /P on a
                    // page rotated by 90 gets /Rotate 90, which also rewrites its appearance
                    // matrix.
                    if (this.Rotation == 0)
                    {
                        if (this.page.Rotation != 0)
                        {
                            if (this.cosDictionary["/P"] == null)
                            {
                                this.Rotation = this.page.Rotation;
                            }
                        }
                    }

                    OnPageUpdated(this.page);
                }
            }
        }

        /// <summary>
        /// Called once the annotation is placed on a page, for values that need page coordinates.
        /// </summary>
        protected virtual void OnPageUpdated(PdfPage page)
        {
        }

        public PdfPopupAnnotation Popup
        {
            get { return this.popup; }
            // The previous popup runs ClearParent before the new popup is linked, so the two
            // are never linked at once.
            set
            {
                if (this.popup != null)
                {
                    this.popup.ClearParent();
                }

                this.popup = value;

                if (this.popup == null)
                {
                    // Clearing removes /Popup; the old popup was already detached above.
                    this.CosAnnotation[PdfNames.Popup] = null;
                }
                else
                {
                    // The Popup entry points at the popup's own dictionary, and SetParent then
                    // links the popup back to this annotation.
                    this.CosAnnotation[PdfNames.Popup] = this.popup.CosAnnotation;
                    this.popup.SetParent(this);
                }
            }
        }

        public virtual int Rotation
        {
            get
            {
                // A negative /Rotate is shifted by 360, so -90 reads as 270; a missing entry reads
                // as 0.
                int rotation = this.cosDictionary.GetKeyValueAsInteger("/Rotate", 0);
                if (rotation < 0) { rotation = 360 + rotation; }
                return rotation;
            }
            set
            {
                // Only the four right angles are accepted, so a quarter turn clockwise written as
                // -90 must be passed as 270.
                if (value != 0 && value != 90 && value != 180 && value != 270)
                {
                    throw new ArgumentOutOfRangeException("Rotation");
                }

                this.cosDictionary[PdfNames.Rotate] = new PdfCosNumber(value);

                // Keeps the appearance in step: PdfAnnotationAppearance.Rotation rewrites its
                // /Matrix from the BBox.
                if (this.appearance != null)
                {
                    this.appearance.Rotation = value;
                }
            }
        }

        public string ID
        {
            // Reads /NM, which is empty when missing; setting null removes the entry.
            get { return this.cosDictionary.GetKeyValueAsString(PdfNames.NM, ""); }
            set
            {
                if (value != null)
                {
                    this.cosDictionary[PdfNames.NM] = new PdfCosString(value);
                }
                else
                {
                    this.cosDictionary[PdfNames.NM] = null;
                }
            }
        }

        public virtual string Contents
        {
            get { return this.cosDictionary.GetKeyValueAsString("/Contents", ""); }
            set
            {
                // Compares against the stored text first, so an unchanged value leaves the
                // dictionary untouched.
                if (value != this.Contents)
                {
                    this.cosDictionary[PdfNames.Contents] = new PdfCosString(value);
                }
            }
        }

        public DateTime CreationDate
        {
            // Both dates are stored as PDF date strings and parsed on every read. Each setter
            // writes only when the new value differs from the parsed stored one.
            get { return PdfStreamLiteralValue.ParsePdfDate(this.cosDictionary.GetKeyValueAsString("/CreationDate", "")); }
            set
            {
                if (value != this.CreationDate)
                {
                    this.cosDictionary[PdfNames.CreationDate] = new PdfCosString(PdfStreamLiteralValue.ToPdfDateString(value));
                }
            }
        }

        public DateTime ModifiedDate
        {
            // Reads /M, which the new-annotation constructor fills with the current time; no other
            // setter in this class updates /M on later edits.
            get { return PdfStreamLiteralValue.ParsePdfDate(this.cosDictionary.GetKeyValueAsString("/M", "")); }
            set
            {
                if (value != this.ModifiedDate)
                {
                    this.cosDictionary[PdfNames.M] = new PdfCosString(PdfStreamLiteralValue.ToPdfDateString(value));
                }
            }
        }

        public bool Invisible
        {
            // The flag properties each map one bit of the /F integer, from 1 (Invisible) to 512
            // (LockedContents), as in the PDF annotation flag bits. Every read and write goes
            // through IsFlagSet and SetFlag.
            get { return this.IsFlagSet(1); }
            set { this.SetFlag(1, value); }
        }

        public bool Hidden
        {
            get { return this.IsFlagSet(2); }
            set { this.SetFlag(2, value); }
        }

        public bool Print
        {
            get { return this.IsFlagSet(4); }
            set { this.SetFlag(4, value); }
        }

        public bool NoZoom
        {
            get { return this.IsFlagSet(8); }
            set { this.SetFlag(8, value); }
        }

        public bool NoRotate
        {
            get { return this.IsFlagSet(16); }
            set { this.SetFlag(16, value); }
        }

        public bool NoView
        {
            get { return this.IsFlagSet(32); }
            set { this.SetFlag(32, value); }
        }

        public bool ReadOnly
        {
            get { return this.IsFlagSet(64); }
            set { this.SetFlag(64, value); }
        }

        public bool Locked
        {
            get { return this.IsFlagSet(128); }
            set { this.SetFlag(128, value); }
        }

        public bool ToggleNoView
        {
            get { return this.IsFlagSet(256); }
            set { this.SetFlag(256, value); }
        }

        public bool LockedContents
        {
            get { return this.IsFlagSet(512); }
            set { this.SetFlag(512, value); }
        }
        internal virtual PdfStandardRectangle StandardRectangle
        {
            get
            {
                // Reads /Rect in user space; a missing or non-array entry gives a default
                // rectangle instead of null.
                PdfCosArray cosArray = 
                    this.cosDictionary[PdfNames.Rect] as PdfCosArray;

                if (cosArray == null)
                {
                    return new PdfStandardRectangle();
                }

                return new PdfStandardRectangle(cosArray);
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("PdfRectangle", "The annotation rectangle cannot be null.");
                }

                // Corners are put into lower-left and upper-right order, so LLX 200 with URX 50 is
                // stored as LLX 50, URX 200; the Y pair is handled the same way.
                if (value.LLX > value.URX) { double temp = value.LLX; value.LLX = value.URX; value.URX = temp; }
                if (value.LLY > value.URY) { double temp = value.LLY; value.LLY = value.URY; value.URY = temp; }

                // Stores the rectangle's array form as /Rect.
                this.cosDictionary[PdfNames.Rect] = value.Array;
            }
        }

        public virtual PdfVisualRectangle VisualRectangle
        {
            get
            {
                // Without a page the cached field is returned. With a page the result is
                // recomputed from /Rect on each read, so later /Rect changes show up here while
                // the cached field may no longer match.
                if (this.page == null)
                {
                    return this.visualRectangle;
                }

                return PageHelper.UserToViewRectangle(this.StandardRectangle, this.Page);
            }
            set
            {
                // The field is always cached so that a page assigned later can place the
                // annotation; if a page is already set, /Rect is rewritten at once.
                this.visualRectangle = value;

                if (this.page != null)
                {
                    this.StandardRectangle =
                        PageHelper.ViewToUserRectangle(value, this.page);
                }
            }
        }

        public virtual PdfAnnotationAppearance NormalAppearance
        {
            get { return this.appearance; }
            set
            {
                if (this.appearance != value)
                {
                    this.appearance = value;

                    if (this.appearance != null)
                    {
                        // The new /AP dictionary holds only /N, so any /R or /D appearances
                        // already present are dropped.
                        PdfCosDictionary apDictionary = new PdfCosDictionary();

                        apDictionary[PdfNames.N] =
                            this.appearance.ContentStreamContainer;

                        this.cosDictionary[PdfNames.AP] = apDictionary;

                        // Marks the appearance as caller-supplied; setting null afterwards removes
                        // /AP but leaves this flag false.
                        this.isStandardAppearance = false;
                    }
                    else
                    {
                        this.cosDictionary[PdfNames.AP] = null;
                    }
                }
            }
        }

        public void Flatten()
        {
            // Flattens without tying the drawing to a structure element.
            this.Flatten(null);
        }

        /// <summary>
        /// Draws the annotation into the page content and then removes it from the page. A single
        /// Contents stream, or none, is first turned into an array.
        /// </summary>
        public virtual void Flatten(PdfStructureElement structureElement)
        {
            // Get the content stream to add the annotation.
            PdfCosStream pageContent = null;
            bool newPageContent = true;
            // Requires Page to be set. The page's /Contents may be an array, a single stream or
            // missing, and each case ends as an array stored back on the page.
            PdfCosArray contents = this.Page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (contents == null)
            {
                PdfCosObject singleContent = this.Page.ContentStreamContainer[PdfNames.Contents];
                contents = new PdfCosArray();
                if (singleContent != null)
                {
                    contents.Add(singleContent);
                }
                this.Page.ContentStreamContainer[PdfNames.Contents] = contents;
            }

            // Looks for a content stream already marked as the annotations layer, so repeated
            // flattening keeps appending to one stream. The loop does not stop at a match, so the
            // last marked stream wins.
            for (int i = 0; i < contents.Length; i++)
            {
                PdfCosStream contentStream = contents[i] as PdfCosStream;
                if (contentStream != null && contentStream.GetKeyValueAsString(ReservedNames.TypeName, "") ==
                                ReservedNames.AnnotationsLayer.Value)
                {
                    pageContent = contentStream;
                    newPageContent = false;
                }
            }

            if (pageContent == null)
            {
                // When no stream is marked yet, a new one is tagged and given an in-memory block
                // stream; it is added to /Contents only after drawing.
                pageContent = new PdfCosStream();
                pageContent[ReservedNames.TypeName] = ReservedNames.AnnotationsLayer;
                pageContent.InternalStream = new PdfBlockStream();
            }

            // Place the annotation on the page.
            if (structureElement != null)
            {
                this.Page.Graphics.BeginStructureElement(structureElement);
            }

            // A filtered stream is replaced by its decoded bytes and its /Filter is removed, so
            // new drawing commands can be appended as plain content.
            if (pageContent[PdfNames.Filter] != null)
            {
                pageContent.InternalStream = pageContent.DecodedStream;
                pageContent[PdfNames.Filter] = null;
            }

            // Drawing goes into the stream's internal data; when a structure element is given, the
            // begin and end calls on Page.Graphics bracket it.
            this.FlattenAppearance(pageContent.InternalStream);

            if (structureElement != null)
            {
                this.Page.Graphics.EndStructureElement();
            }

            // Remove the annotation from the page.
            bool removed = this.Page.Annotations.Remove(this);

            // Update the content stream array if needed.
            if (newPageContent) { contents.Add(pageContent); }
        }

        public void CreateAppearance(bool overrideExisting)
        {
            // Regenerates only when /AP is missing or not a dictionary, unless overrideExisting
            // forces it; in a plain PdfAnnotation GenerateAppearance does nothing.
            if (this.cosDictionary[PdfNames.AP] as PdfCosDictionary == null || overrideExisting)
            {
                this.GenerateAppearance();
            }
        }

        /// <summary>
        /// Dispatches on /Subtype to the matching subclass, and an unknown or missing subtype
        /// yields a plain PdfAnnotation of type Unknown. The four text markup subtypes share
        /// PdfTextMarkupAnnotation, and /Square and /Polygon pick a cloudy variant through
        /// IsCloudy. Ink annotations get their visual rectangle adjusted from their shape right
        /// after construction.
        /// </summary>
        internal static PdfAnnotation CreateAnnotation(PdfCosDictionary annotationDictionary)
        {
            PdfAnnotation annotation = null;

            string subtype = annotationDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            if (subtype == "/Text") { annotation = 
                                          new PdfTextAnnotation(annotationDictionary); }

            else if (subtype == "/Stamp") { annotation = 
                                                 new PdfRubberStampAnnotation(annotationDictionary); }

            else if (subtype == "/FileAttachment") { annotation = 
                                                          new PdfFileAttachmentAnnotation(annotationDictionary); }

            else if (subtype == "/Circle") { annotation = 
                                                new PdfCircleAnnotation(annotationDictionary); }

            // A border effect /BE /S /C marks the cloudy variant.
            else if (subtype == "/Square") { annotation = IsCloudy(annotationDictionary) ?
                                                (PdfSquareAnnotation)new PdfCloudSquareAnnotation(annotationDictionary) : new PdfSquareAnnotation(annotationDictionary); }

            else if (subtype == "/Ink") { annotation = 
                                               new PdfInkAnnotation(annotationDictionary); 
                                          ((PdfInkAnnotation)annotation).FixVisualRectangleByShape(); }

            else if (subtype == "/Line") { annotation = 
                                                new PdfLineAnnotation(annotationDictionary); }

            else if (subtype == "/Link") { annotation = 
                                                new PdfLinkAnnotation(annotationDictionary); }

            else if (subtype == "/Highlight") { annotation = 
                                                     new PdfTextMarkupAnnotation(annotationDictionary); }

            else if (subtype == "/Underline") { annotation = 
                                                      new PdfTextMarkupAnnotation(annotationDictionary); }

            else if (subtype == "/StrikeOut") { annotation = 
                                                      new PdfTextMarkupAnnotation(annotationDictionary); }

            else if (subtype == "/Squiggly") { annotation = 
                                                      new PdfTextMarkupAnnotation(annotationDictionary); }

            else if (subtype == "/FreeText") { annotation = 
                                                       new PdfFreeTextAnnotation(annotationDictionary); }

            else if (subtype == "/Screen") { annotation = 
                                                    new PdfScreenAnnotation(annotationDictionary); }

            else if (subtype == "/Sound") { annotation = 
                                                   new PdfSoundAnnotation(annotationDictionary); }

            else if (subtype == "/RichMedia") { annotation = 
                                                       new PdfRichMediaAnnotation(annotationDictionary); }

            // A border effect /BE /S /C marks the cloudy variant.
            else if (subtype == "/Polygon") { annotation = IsCloudy(annotationDictionary) ?
                                                (PdfPolygonAnnotation)new PdfCloudPolygonAnnotation(annotationDictionary) : new PdfPolygonAnnotation(annotationDictionary); }

            else if (subtype == "/PolyLine") { annotation = 
                                                      new PdfPolylineAnnotation(annotationDictionary); }

            else if (subtype == "/3D") { annotation = 
                                              new Pdf3DAnnotation(annotationDictionary); }

            else if (subtype == "/Redact") { annotation = 
                                                    new PdfRedactionAnnotation(annotationDictionary); }

            else if (subtype == "/Popup") { annotation = 
                                                   new PdfPopupAnnotation(annotationDictionary); }

            else { annotation = 
                       new PdfAnnotation(annotationDictionary); }

            return annotation;
        }

        /// <summary>
        /// True only when /BE is a dictionary whose /S is the name /C; any other style, or a
        /// missing /BE, gives false.
        /// </summary>
        private static bool IsCloudy(PdfCosDictionary annotationDictionary)
        {
            PdfCosDictionary borderEffect = annotationDictionary[PdfNames.BE] as PdfCosDictionary;
            return borderEffect != null && borderEffect.GetKeyValueAsString(PdfNames.S, "") == "/C";
        }

        internal virtual PdfCosStream CreateDefaultAppearanceStream()
        {
            // Builds the default stream through FormFieldHelper from this annotation and its
            // dictionary; subclasses may override it.
            return FormFieldHelper.GetAppearanceStream(this, this.cosDictionary);
        }

        /// <summary>
        /// Empty in the base class. The border and colour setters call it after each change, so
        /// subclasses that draw themselves rebuild their appearance there.
        /// </summary>
        internal virtual void GenerateAppearance()
        {
        }

        /// <summary>
        /// The /BS border of the annotations that draw one (square, circle, polyline, link); null
        /// when the dictionary has none. Setting null removes /BS.
        /// </summary>
        internal PdfAnnotationBorder AnnotationBorder
        {
            get
            {
                PdfCosDictionary borderDictionary = this.cosDictionary[PdfNames.BS] as PdfCosDictionary;
                if (borderDictionary == null)
                {
                    return null;
                }

                // A new wrapper is built on each read and linked back to this annotation through
                // Annotation.
                PdfAnnotationBorder border = new PdfAnnotationBorder(borderDictionary);
                border.Annotation = this;
                return border;
            }
            set
            {
                // Both branches regenerate the appearance, so assigning or clearing a border
                // redraws at once; an assigned border's own dictionary is stored as /BS.
                if (value != null)
                {
                    this.cosDictionary[PdfNames.BS] = value.CosObject;
                    value.Annotation = this;
                    GenerateAppearance();
                }
                else
                {
                    this.cosDictionary.RemoveKey("/BS");
                    GenerateAppearance();
                }
            }
        }

        internal virtual void SetBorderColor(PdfColor color)
        {
            // Accepts only Gray, RGB or CMYK colours and stores their components as the /C array.
            // Null removes /C, and in both cases the appearance is regenerated.
            if (color != null)
            {
                if (color.ColorSpace.Type != PdfColorSpaceType.Gray && color.ColorSpace.Type != PdfColorSpaceType.Rgb && color.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                {
                    throw new ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
                }

                this.cosDictionary[PdfNames.C] = new PdfCosArray(color.Components);
            }
            else
            {
                this.cosDictionary[PdfNames.C] = null;
            }

            GenerateAppearance();
        }

        internal virtual PdfColor GetBorderColor()
        {
            PdfColor color = null;
            PdfCosArray cArray = this.cosDictionary[PdfNames.C] as PdfCosArray;
            if (cArray != null)
            {
                double[] components = cArray.ToDoubleArray();
                // /C arrays whose length is not 1, 3 or 4 give null.
                switch (components.Length)
                {
                    case 1:
                        // Gray and CMYK components are passed through unchanged.
                        color = new PdfGrayColor(components[0]);
                        break;
                    case 3:
                        // RGB components in 0..1 are scaled to bytes with rounding: [1, 0.5, 0]
                        // becomes 255, 128, 0, since 127.5 + 0.5 truncates to 128 and 255.5 to
                        // 255.
                        color = new PdfRgbColor((byte)((255.0 * components[0]) + 0.5), (byte)((255.0 * components[1]) + 0.5), (byte)((255.0 * components[2]) + 0.5));
                        break;
                    case 4:
                        color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                        break;
                }
            }

            return color;
        }

        internal virtual void GetExistingAppearance()
        {
            // Only an /N entry that is a stream with a /BBox becomes the appearance. Other /AP
            // shapes, such as /N as a dictionary of states, leave the field unset.
            PdfCosDictionary apDictionary = this.cosDictionary[PdfNames.AP] as PdfCosDictionary;
            if (apDictionary != null)
            {
                PdfCosStream nContentStream = apDictionary[PdfNames.N] as PdfCosStream;
                if (nContentStream != null)
                {
                    if (nContentStream[PdfNames.BBox] != null)
                    {
                        this.appearance = new PdfAnnotationAppearance(nContentStream);
                        nContentStream.MayContainReferences = false;
                    }
                }
            } 
        }

        internal virtual void LoadAdditionalActions()
        {
            // Reads each of the eight /AA triggers into its field. /A is read afterwards, so when
            // both /A and /AA /U exist, MouseUp reports the /A action.
            PdfCosDictionary AADictionary = this.cosDictionary[PdfNames.AA] as PdfCosDictionary;
            if (AADictionary != null)
            {
                this.InitAdditionalAction(AADictionary, "/E", ref this.mouseEnterAction);
                this.InitAdditionalAction(AADictionary, "/X", ref this.mouseLeaveAction);
                this.InitAdditionalAction(AADictionary, "/D", ref this.mouseDownAction);
                this.InitAdditionalAction(AADictionary, "/U", ref this.mouseUpAction);
                this.InitAdditionalAction(AADictionary, "/PO", ref this.pageOpenAction);
                this.InitAdditionalAction(AADictionary, "/PC", ref this.pageCloseAction);
                this.InitAdditionalAction(AADictionary, "/PV", ref this.pageVisibleAction);
                this.InitAdditionalAction(AADictionary, "/PI", ref this.pageInvisibleAction);
            }

            PdfCosDictionary ADictionary =
                this.cosDictionary[PdfNames.A] as PdfCosDictionary;
            if (ADictionary != null)
            {
                this.mouseUpAction = PdfAction.CreateAction(ADictionary);
            }
        }

        protected void InitAdditionalAction(PdfCosDictionary aaDictionary, string actionKey, ref PdfAction action)
        {
            // Leaves the field unchanged when the key is missing or its value is not a dictionary.
            PdfCosDictionary actionDictionary =
                aaDictionary[actionKey] as PdfCosDictionary;
            if (actionDictionary != null)
            {
                action = PdfAction.CreateAction(actionDictionary);
            }
        }

        /// <summary>
        /// Creates /AA on first use. When removing, /AA itself is dropped once it has no entries
        /// left, and a null action with no /AA present changes nothing.
        /// </summary>
        internal void SetAdditionalAction(string actionKey, PdfAction action)
        {
            // We should add a new additional action.
            if (action != null)
            {
                PdfCosDictionary aaDictionary = this.cosDictionary[PdfNames.AA] as PdfCosDictionary;
                if (aaDictionary == null)
                {
                    aaDictionary = new PdfCosDictionary();
                    cosDictionary[PdfNames.AA] = aaDictionary;
                }

                // Stores the action's own dictionary under the trigger key.
                aaDictionary[actionKey] = action.CosAction;
            }
            // We should remove an additional action.
            else
            {
                PdfCosDictionary aaDictionary =
                    this.cosDictionary[PdfNames.AA] as PdfCosDictionary;
                if (aaDictionary != null)
                {
                    aaDictionary[actionKey] = null;

                    if (aaDictionary.Count == 0)
                    {
                        this.cosDictionary[PdfNames.AA] = null;
                    }
                }
            }
        }

        internal void FlattenAppearance(System.IO.Stream contentStream)
        {
            // Writes the appearance drawing into the given stream through FormFieldHelper; Flatten
            // passes the annotations layer stream.
            FormFieldHelper.DrawAppearance(this, this.cosDictionary, contentStream, false);
        }

        internal void ProcessAppearanceResources()
        {
            PdfCosDictionary apDictionary = 
                this.cosDictionary[PdfNames.AP] as PdfCosDictionary;
            if (apDictionary != null)
            {
                // Visits every entry of /AP, such as /N, turning each string key back into a name
                // object for the lookup; only dictionary-valued entries reach CollectResources.
                foreach (string key in apDictionary.Keys)
                {
                    PdfCosName name = 
                        PdfNames.GetMatchingName(key);
                    PdfCosDictionary contentStream = 
                        apDictionary[name] as PdfCosDictionary;
                    if (contentStream != null)
                    {
                        this.CollectResources(contentStream);
                    }
                }
            }
        }

        internal PdfCosArray GetRotationMatrix()
        {
            // Starts as the identity matrix, which is also the result for 0 and for any value the
            // switch does not list.
            PdfCosArray transform = 
                new PdfCosArray(new double[] { 1.0, 0.0, 0.0, 1.0, 0.0, 0.0 });

            // The matrix rotates content and shifts it back into the /Rect size. For a 100 by 50
            // rectangle, 90 gives [0 1 -1 0 100 0], 180 gives [-1 0 0 -1 100 50] and 270 gives [0
            // -1 1 0 0 50].
            switch (this.Rotation)
            {
                case -270:
                case 90:
                {
                    transform = 
                        new PdfCosArray(new double[] { 0.0, 1.0, -1.0, 0.0, this.StandardRectangle.Width, 0.0 });

                    break;
                }
                case -180:
                case 180:
                {
                    transform = 
                        new PdfCosArray(new double[] { -1.0, 0.0, 0.0, -1.0, this.StandardRectangle.Width, this.StandardRectangle.Height });

                    break;
                }
                case -90:
                case 270:
                {
                    transform = 
                        new PdfCosArray(new double[] { 0.0, -1.0, 1.0, 0.0, 0.0, this.StandardRectangle.Height });

                    break;
                }
            }

            return transform;
        }

        /// <summary>
        /// An appearance entry is either a form stream (subtype /Form) or a dictionary of named
        /// states whose values are streams. The /Resources of each such stream is handed to
        /// PageHelper.FinalizeFonts.
        /// </summary>
        private void CollectResources(PdfCosDictionary appearanceEntry)
        {
            // One map is shared by all streams of this entry, so FinalizeFonts sees them together;
            // a new map is made on each call.
            Dictionary<PdfCosDictionary, PdfCosDictionary> layer = 
                new Dictionary<PdfCosDictionary, PdfCosDictionary>();

            string subtype = appearanceEntry.GetKeyValueAsString(PdfNames.Subtype, "");
            if (subtype == "/Form")
            {
                PdfCosDictionary resources = appearanceEntry[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    PageHelper.FinalizeFonts(resources, layer);
                }
            }
            else
            {
                string[] layerNames = appearanceEntry.Keys;
                PdfCosName layerName = null;

                for (int i = 0; i < layerNames.Length; i++)
                {
                    layerName = PdfNames.GetMatchingName(layerNames[i]);
                    PdfCosDictionary apStream = appearanceEntry[layerName] as PdfCosDictionary;
                    if (apStream != null)
                    {
                        PdfCosDictionary resources = apStream[PdfNames.Resources] as PdfCosDictionary;
                        if (resources != null)
                        {
                            PageHelper.FinalizeFonts(resources, layer);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A missing /F counts as 0, and the value is cast to int. The test needs every bit of the
        /// mask, so /F 6 gives true for 2 and for 4 but false for 1.
        /// </summary>
        private bool IsFlagSet(int flag)
        {
            int flags = 0;
            PdfCosNumber fNumber = this.cosDictionary[PdfNames.F] as PdfCosNumber;
            if (fNumber != null) { flags = (int)fNumber.Value; }
            return ((flags & flag) == flag);
        }

        /// <summary>
        /// Creates /F when it is missing, then sets or clears the mask bits. For example, with /F
        /// 4, enabling Hidden (2) gives 6, and then disabling Print (4) gives 2.
        /// </summary>
        internal void SetFlag(int flag, bool enabled)
        {
            PdfCosNumber fNumber = this.cosDictionary[PdfNames.F] as PdfCosNumber;
            if (fNumber == null)
            {
                fNumber = new PdfCosNumber();
                this.cosDictionary[PdfNames.F] = fNumber;
            }

            int flags = (int)fNumber.Value;

            if (enabled)
            {
                flags = flags | flag;
            }
            else
            {
                flags = flags & ~flag;
            }

            // The number object is the one held in the dictionary, so the change lands in /F
            // without reassigning the entry.
            fNumber.Value = flags;
        }
    }
}
