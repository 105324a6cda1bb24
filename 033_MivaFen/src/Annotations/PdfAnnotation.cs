using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Security;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.Actions;
using MivaFen.Graphics.Text;
using MivaFen.Uwp;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
    /// <summary>
    ///     Represents the base class for all annotations. </summary>
    public class PdfAnnotation
    {
        #region Fields

        protected double[] doubleBuffer = new double[32];
        protected bool isInitialization;
        protected PdfAnnotationType annotationType = PdfAnnotationType.Unknown;
        private Guid annotationId = Guid.NewGuid();
        protected PdfCosDictionary cosAnnotation;
        protected bool hasStandardAppearance = true;

        #region Actions

        private PdfAction mouseEnter;
        private PdfAction mouseLeave;
        private PdfAction mouseDown;
        private PdfAction mouseUp;
        private PdfAction pageOpen;
        private PdfAction pageClose;
        private PdfAction pageVisible;
        private PdfAction pageInvisible;

        #endregion

        protected PdfPage page;
        private PdfPopupAnnotation popup;
        protected PdfVisualRectangle visualRectangle;
        protected PdfAnnotationAppearance appearance;

        #endregion

        #region Constructors

        protected PdfAnnotation()
        {
            cosAnnotation = new PdfCosDictionaryContainer();
            cosAnnotation[PdfNames.Type] = PdfNames.Annot;
            // 4 is the Print flag (see Print), so a new annotation prints by default.
            cosAnnotation[PdfNames.F] = new PdfCosNumber(4);
            cosAnnotation[PdfNames.M] = new PdfCosString(WindowTree.RemoveProject(DateTime.Now));
            // /NM starts as this instance's GUID, so ID and Guid agree until ID is set.
            cosAnnotation[PdfNames.NM] = new PdfCosString(annotationId.ToString("D"));
            var allocateView = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            cosAnnotation[PdfNames.Rect] = allocateView;
            visualRectangle = new PdfVisualRectangle(0, 0, 1, 1);
            annotationType = PdfAnnotationType.Unknown;
            // /CreationDate and /M are both set from DateTime.Now, but by two separate calls, so
            // they can differ slightly.
            CreationDate = DateTime.Now;
            hasStandardAppearance = true;
        }

        /// <summary>
        /// allocateAlignment decides whether an existing /AP normal stream is loaded as the
        /// appearance. Actions from /AA and /A are always read.
        /// </summary>
        internal PdfAnnotation(PdfCosDictionary cosAnnotation, bool allocateAlignment)
        {
            this.cosAnnotation = cosAnnotation;
            annotationType = PdfAnnotationType.Unknown;
            hasStandardAppearance = true;

            if (allocateAlignment)
            {
                RebuildDeployment();
            }

            JoinForm();

        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the annotation type. </summary>
        public PdfAnnotationType Type => annotationType;

        /// <summary>
        ///     Gets the annotation GUID. </summary>
        public Guid Guid => annotationId;

        internal PdfCosDictionary UpdateQueue
        {
            get { return cosAnnotation; }
            set { cosAnnotation = value; }
        }

        /// <summary>
        ///     Has a standard Appearance single instance (/AP not written in file if true). </summary>
        public bool HasStandardAppearance => hasStandardAppearance;

        /// <summary>
        ///    Gets the internal PdfCosDictionary representing this annotation. </summary>
        public PdfCosDictionary CosDictionary => cosAnnotation;

        #region Actions

        /// <summary>
        ///     Gets or sets the annotation <see cref="PdfAction">Action</see> triggered by 
        ///     the cursor entering the annotation's active area. </summary>
        public PdfAction MouseEnter
        {
            get { return mouseEnter; }
            set
            {
                mouseEnter = value;
                JoinIcon("/E", mouseEnter);
            }
        }

        /// <summary>
        ///     Gets or sets the annotation <see cref="PdfAction">Action</see> triggered by 
        ///     the cursor existing the annotation's active area so it is no longer over the annotation. </summary>
        public PdfAction MouseLeave
        {
            get { return mouseLeave; }
            set
            {
                mouseLeave = value;
                JoinIcon("/X", mouseLeave);
            }
        }

        /// <summary>
        ///     Gets or sets the annotation <see cref="PdfAction">Action</see> triggered by 
        ///     pressing the mouse button down within the annotation's active area. </summary>
        public PdfAction MouseDown
        {
            get { return mouseDown; }
            set
            {
                mouseDown = value;
                JoinIcon("/D", mouseDown);
            }
        }

        /// <summary>
        ///     Gets or sets the annotation <see cref="PdfAction">Action</see> triggered by 
        ///     releasing the mouse button while the cursor is within the annotation's active area. </summary>
        public PdfAction MouseUp
        {
            get { return mouseUp; }
            set
            {
                mouseUp = value;
                JoinIcon("/U", mouseUp);
                // A plain /A action is dropped once MouseUp is set, so the only mouse-up action
                // left in the file is the one under /AA /U. JoinForm loads /A into this same slot.
                cosAnnotation[PdfNames.A] = null;
            }
        }

        /// <summary>
        ///     Gets or sets the annotation <see cref="PdfAction">Action</see> triggered by the page open. </summary>
        public PdfAction PageOpen
        {
            get { return pageOpen; }
            set
            {
                pageOpen = value;
                JoinIcon("/PO", pageOpen);
            }
        }

        /// <summary>
        ///     Gets or sets the annotation <see cref="PdfAction">Action</see> triggered by the page close. </summary>
        public PdfAction PageClose
        {
            get { return pageClose; }
            set
            {
                pageClose = value;
                JoinIcon("/PC", pageClose);
            }
        }

        /// <summary>
        ///     Gets or sets the annotation <see cref="PdfAction">Action</see> triggered by the page visible. </summary>
        public PdfAction PageVisible
        {
            get { return pageVisible; }
            set
            {
                pageVisible = value;
                JoinIcon("/PV", pageVisible);
            }

        }

        /// <summary>
        ///     Gets or sets the annotation <see cref="PdfAction">Action</see> triggered by the page invisible. </summary>
        public PdfAction PageInvisible
        {
            get { return pageInvisible; }
            set
            {
                pageInvisible = value;
                JoinIcon("/PI", pageInvisible);
            }
        }
        #endregion
        /// <summary>
        ///     Gets the <see cref="PdfPage">PdfPage</see> that belongs to this annotation. </summary>
        public PdfPage Page
        {
            get
            {
                return page;
            }

            // Setting the page turns the cached visual rectangle into the stored /Rect for that
            // page. The page's rotation is copied only when the annotation has none and has no /P
            // entry.
            internal set
            {
                page = value;

                if (page != null)
                {
                    // world view
                    if (visualRectangle != null)
                    {
                        // The stored Rect is derived from the visual rectangle, so the visual one
                        // must be set before the page is assigned.
                        AllocateView = IconTree.ToggleView(visualRectangle, page);
                    }

                    // join rotation from page
                    if (Rotation == 0)
                    {
                        // no rotation set on annotation
                        if (page.Rotation != 0)
                        {
                            // text markup annotations should have
                            // same rotation with page
                            if (cosAnnotation["/P"] == null)
                            {
                                Rotation = page.Rotation;
                            }
                        }
                    }
                    OnPageUpdated(page);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the <see cref="PdfPopupAnnotation"/> that is associated with this annotaion. </summary>
        public PdfPopupAnnotation Popup
        {
            get
            {
                return popup;
            }

            set
            {
                // The previous popup gets UpdateFunction before it is replaced or cleared.
                if (popup != null)
                {
                    popup.UpdateFunction();
                }
                popup = value;

                if (popup == null)
                {
                    UpdateQueue[PdfNames.Popup] = null;
                    return;
                }

                // /Popup points at the popup's own dictionary, so both annotations share one
                // object.
                UpdateQueue[PdfNames.Popup] = popup.UpdateQueue;
                popup.ViewAssistant(this);
            }
        }

        /// <summary>
        ///     Gets or sets the rotation of the annotation. Can be 0, 90, 180 or 270 degrees. </summary>
        /// <exception cref="ArgumentOutOfRangeException">
        ///     Value must be one of the following: 0, 90, 180 or 270. </exception>
        public virtual int Rotation
        {
            get
            {
                int rotation = cosAnnotation.HideIcon("/Rotate", 0);
                if (rotation < 0)
                {
                    // A negative /Rotate is folded into 0..359, for example -90 becomes 270.
                    // Values of 360 or more are returned unchanged.
                    rotation = 360 + rotation;
                }
                return rotation;
            }

            set
            {
                switch (value)
                {
                    case 0:
                    case 90:
                    case 180:
                    case 270:
                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(Rotation));
                }

                // Rotation is written straight into /Rotate and passed on to an existing
                // appearance, so the drawn look follows the new value.
                cosAnnotation[PdfNames.Rotate] = new PdfCosNumber(value);
                if (appearance != null)
                {
                    appearance.UncheckConnection = value;
                }
            }
        }

        /// <summary>
        ///     Gets or sets the annotation name. This is an unique string identifying this annotation on the containing 
        ///     page. This does normally not need to be set manually, as this property is maintained by the library when 
        ///     the annotation is added to a page. </summary>
        public string ID
        {
            get
            {
                return cosAnnotation.GetKeyValueAsString(PdfNames.NM, "");
            }

            set
            {
                // Setting null removes /NM. The getter then returns an empty string.
                if (value != null)
                {
                    cosAnnotation[PdfNames.NM] = new PdfCosString(value);
                }

                else
                {
                    cosAnnotation[PdfNames.NM] = null;
                }
            }
        }

        /// <summary>
        ///     Gets or sets the contents of this annotation. Content is the text displayed for a text (note) annotation 
        ///     and the alternate description associated with 'link' or 'widget (form field)' annotation. 
        ///     The string is interpreted as unicode (default) or PDF document encoding. 
        ///     Using values that interpret as formatting characters may cause unexpected results. 
        ///     For more info refer to PDFReference17.pdf, Section 9.6.4. </summary>
        public virtual string Contents
        {
            get
            {
                return cosAnnotation.GetKeyValueAsString(PdfNames.Contents, "");
            }

            set
            {
                // The key is rewritten only when the text differs; an absent key reads as an empty
                // string.
                if (value != Contents)
                {
                    cosAnnotation[PdfNames.Contents] = new PdfCosString(value);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the date and time of annotation creation. </summary>
        public DateTime CreationDate
        {
            get
            {
                string tvalue = cosAnnotation.GetKeyValueAsString(PdfNames.CreationDate, "");
                return WindowTree.ClearStub(tvalue);
            }

            set
            {
                // Comparing with the current value first avoids rewriting an unchanged date.
                if (value != CreationDate)
                {
                    cosAnnotation[PdfNames.CreationDate] = new PdfCosString(WindowTree.RemoveProject(value));
                }
            }
        }

        /// <summary>
        ///     Gets or sets the date and time of last annotation change. </summary>
        public DateTime ModifiedDate
        {
            get
            {
                string tvalue = cosAnnotation.GetKeyValueAsString(PdfNames.M, "");
                return WindowTree.ClearStub(tvalue);
            }

            set
            {
                if (value != ModifiedDate)
                {
                    cosAnnotation[PdfNames.M] = new PdfCosString(WindowTree.RemoveProject(value));
                }
            }
        }

        /// <summary>
        ///     Gets or sets a PDF flag whether the annotation is invisible.
        ///     Invisible means that it does not appear in the screen display or on printed paper
        ///     and cannot by using PdfView activated by a mouseclick. </summary>
        public bool Invisible
        {
            get
            {
                return IsFlagSet(1);
            }

            set
            {
                UncheckSymbol(1, value);
            }
        }

        /// <summary>
        ///     Gets or sets a PDF flag whether the annotation is hidden.
        ///     Hidden means the same as invisible, but the keyboard function
        ///     to navigate through all annotations using PdfView does not stop at the locations of
        ///     any hidden annotations. </summary>
        public bool Hidden
        {
            get
            {
                return IsFlagSet(2);
            }

            set
            {
                UncheckSymbol(2, value);
            }
        }

        /// <summary>
        ///     Gets or sets a PDF flag whether the annotation is printable when the page is printed.</summary>
        public bool Print
        {
            get
            {
                return IsFlagSet(4);
            }

            set
            {
                UncheckSymbol(4, value);
            }
        }

        /// <summary>
        ///     Gets or sets a PDF flag whether the annotation must not be zoomed out if the page is zoomed out. 
        ///     2D CAD drawings are a good example that might use this. </summary>
        public bool NoZoom
        {
            get
            {
                return IsFlagSet(8);
            }

            set
            {
                UncheckSymbol(8, value);
            }
        }

        /// <summary>
        ///     Gets or sets a PDF flag whether the annotation must not be rotated if its page is rotated.
        ///     A formular button for example uses this to ignore the page (formular field) rotation. </summary>
        public bool NoRotate
        {
            get
            {
                return IsFlagSet(16);
            }

            set
            {
                UncheckSymbol(16, value);
            }
        }

        /// <summary>
        ///     Gets or sets a PDF flag whether the annotation must not be drawn in screen display. </summary>
        public bool NoView
        {
            get
            {
                return IsFlagSet(32);
            }

            set
            {
                UncheckSymbol(32, value);
            }
        }

        /// <summary>
        ///     Gets or sets a PDF flag whether the annotation is shown in display but ignores mouse clicks. </summary>
        public bool ReadOnly
        {
            get
            {
                return IsFlagSet(64);
            }

            set
            {
                UncheckSymbol(64, value);
            }
        }

        /// <summary>
        ///     Gets or sets a PDF flag whether the annotation may not be deleted or its properties may not be modified.
        ///     Sometimes used by Acrobat Exchange for its Digital Signatures, which may not be deleted. </summary>
        public bool Locked
        {
            get
            {
                return IsFlagSet(128);
            }

            set
            {
                UncheckSymbol(128, value);
            }
        }

        /// <summary>
        ///     Gets or sets a PDF flag whether the annotation should toggle its hidden/noview flags according to its name 
        ///     matching that in the document's annotation hiding list. </summary>
        public bool ToggleNoView
        {
            get
            {
                return IsFlagSet(256);
            }

            set
            {
                UncheckSymbol(256, value);
            }
        }

        /// <summary>
        ///     Gets or sets a PDF flag whether the annotation's contents or properties but not its status 
        ///     (hidden, locked etc.) may be modified. </summary>
        public bool LockedContents
        {
            get
            {
                return IsFlagSet(512);
            }

            set
            {
                UncheckSymbol(512, value);
            }
        }

        /// <summary>
        ///     Gets or sets the PdfRectangle that is used to specify the location of the annotation on the page 
        ///     in default unrotated world units. PdfRectangle is world unrotated. </summary>
        /// <exception cref="ArgumentNullException">
        ///     Annotation rectangle cannot be null. </exception>
        /// <remarks>
        ///     One world unit is 1/72 inch. </remarks>
        internal virtual PdfStandardRectangle AllocateView
        {
            get
            {
                // A missing or non-array /Rect gives an empty default rectangle instead of null.
                var allocateView = cosAnnotation[PdfNames.Rect] as PdfCosArray;
                if (allocateView == null)
                {
                    return new PdfStandardRectangle();
                }

                return new PdfStandardRectangle(allocateView);
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("PdfRectangle", "The annotation rectangle cannot be null.");
                }

                // The corners are put in order on the caller's object itself, and the caller's
                // instance is changed. For example, LLX 50 with URX 10 becomes 10 and 50.
                if (value.LLX > value.URX)
                {
                    double tempValue = value.LLX;
                    value.LLX = value.URX;
                    value.URX = tempValue;
                }

                if (value.LLY > value.URY)
                {
                    double tempValue = value.LLY;
                    value.LLY = value.URY;
                    value.URY = tempValue;
                }

                cosAnnotation[PdfNames.Rect] = value.UnregisterClient;
            }
        }

        /// <summary>
        ///     Gets or sets the PdfVisualRectangle that is to be used as the annotation's as the annotation's 
        ///     outline on its page for hit tests (eg, mouse clicks) and for rendering and printing. </summary>
        /// <exception cref="ArgumentNullException">
        ///     Annotation rectangle cannot be null. </exception>
        /// <remarks>
        ///     One world unit is 1/72 inch. </remarks>
        public virtual PdfVisualRectangle VisualRectangle
        {
            // With a page, the getter recomputes from /Rect every time. Without a page, it returns
            // the last value set.
            get
            {
                if (page != null)
                {
                    visualRectangle = IconTree.EnableClient(AllocateView, Page);
                }
                return visualRectangle;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(VisualRectangle), "The annotation rectangle cannot be null.");
                }

                visualRectangle = value;
                if (page != null)
                {
                    AllocateView = IconTree.ToggleView(value, page);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the <see cref="PdfAnnotationAppearance">PdfAnnotationAppearance</see>
        ///     representing the normal look of the annotation. </summary>
        public virtual PdfAnnotationAppearance NormalAppearance
        {
            get
            {
                return appearance;
            }

            set
            {
                // A non-null appearance replaces the whole /AP with only an /N entry, so other
                // appearance states are lost. Setting null removes /AP but leaves
                // hasStandardAppearance as it was.
                if (appearance != value)
                {
                    appearance = value;

                    if (appearance != null)
                    {
                        PdfCosDictionary apDictionary = new PdfCosDictionary();
                        apDictionary[PdfNames.N] = appearance.ContentStreamContainer;
                        cosAnnotation[PdfNames.AP] = apDictionary;
                        hasStandardAppearance = false;
                    }

                    else
                    {
                        cosAnnotation[PdfNames.AP] = null;
                    }
                }
            }

        }
        #endregion

        #region Methods

        /// <summary>
        ///     Draws this annotation into page. </summary>
        public void Flatten()
        {
            Flatten(null);
        }
        /// <summary>
        ///     Draws this annotation into page and assigns the commands to the specified logical structure element. </summary>
        public virtual void Flatten(PdfStructureElement structureElement)
        {
            // An annotation that would not be shown is simply taken off the page and draws
            // nothing.
            if (Hidden || Invisible ||
                NoView)
            {
                Page.Annotations.Remove(this);
                return;
            }

            PdfCosStream cosStream = null;
            bool addStream = true;

            // find last content addition
            var cosContents = Page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (cosContents == null)
            {
                // A single content stream (or its reference), or no contents at all, is turned
                // into an array.
                var singleContent = Page.ContentStreamContainer[PdfNames.Contents];
                cosContents = new PdfCosArray();
                if (singleContent != null)
                {
                    cosContents.Add(singleContent);
                }
                Page.ContentStreamContainer[PdfNames.Contents] = cosContents;
            }
            // If more than one stream carries the marker, the last one found wins. Flattening
            // appends to that stream, so repeated flattens share one stream.
            for (int i = 0; i < cosContents.Length; i++)
            {
                PdfCosStream tempStream = cosContents[i] as PdfCosStream;
                if (tempStream != null)
                {
                    if (tempStream.GetKeyValueAsString(PdfCustomNames.lastData, "") == PdfCustomNames.currentData.Value)
                    {
                        cosStream = tempStream;
                        addStream = false;
                    }
                }
            }

            if (cosStream == null)
            {
                cosStream = new PdfCosStream();
                cosStream[PdfCustomNames.lastData] = PdfCustomNames.currentData;
                cosStream.InternalStream = new PdfBlockStream();
            }

            if (structureElement != null)
            {
                Page.Graphics.BeginStructureElement(structureElement);
            }

            // An encoded stream is swapped for its decoded bytes and its filter is removed, so new
            // commands are appended to plain content rather than to compressed data.
            if (cosStream[PdfNames.Filter] != null)
            {
                cosStream.InternalStream = cosStream.DecodedStream;
                cosStream[PdfNames.Filter] = null;
            }

            DisableAssembly(cosStream.InternalStream, false, false);

            if (structureElement != null)
            {
                Page.Graphics.EndStructureElement();
            }

            // A stream that already sits in /Contents is not added again.
            if (addStream)
            {
                cosContents.Add(cosStream);
            }

            // This has to be called at the end because of internal drawing instance.
            Page.Annotations.Remove(this);
        }


        /// <summary>
        ///     Creates <see cref="PdfAnnotationAppearance"/>, which represents the normal look of the annotation, if it is not already defined. </summary>
        /// <param name="overrideExisting">
        ///     True to override any existing appearance otherwise false. </param>
        public void CreateAppearance(bool overrideExisting)
        {
            // The appearance is rebuilt when /AP is missing or not a dictionary, or when
            // overrideExisting is true.
            if (cosAnnotation[PdfNames.AP] as PdfCosDictionary == null || overrideExisting)
            {
                CleanContext(true);
            }
        }

        /// <summary>
        ///     Begins the initialization. </summary>
        public void BeginInit()
        {
            isInitialization = true;
        }

        /// <summary>
        ///     Ends the initialization. </summary>
        public void EndInit()
        {
            // Drawing data is thrown away once, after the batch of settings, instead of after
            // every single change.
            isInitialization = false;
            CleanContext(true);
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Builds the right subclass from /Subtype. Any unknown subtype becomes a plain
        /// PdfAnnotation with its appearance loaded.
        /// </summary>
        internal static PdfAnnotation ClearFunction(PdfCosDictionary cosAnnotation)
        {
            PdfAnnotation annotation = null;

            string subType = cosAnnotation.GetKeyValueAsString(PdfNames.Subtype, "");
            if (subType == "/Text")
            {
                annotation = new PdfTextAnnotation(cosAnnotation);
            }
            else if (subType == "/Stamp")
            {
                annotation = new PdfRubberStampAnnotation(cosAnnotation);
            }
            else if (subType == "/FileAttachment")
            {
                annotation = new PdfFileAttachmentAnnotation(cosAnnotation);
            }
            else if (subType == "/Circle")
            {
                annotation = new PdfCircleAnnotation(cosAnnotation);
            }
            else if (subType == "/Square")
            {
                // A /Square or /Polygon whose border effect /BE has /S /C is built as the cloudy
                // variant.
                string effectName = "";
                var eDictionary = cosAnnotation[PdfNames.BE] as PdfCosDictionary;
                if (eDictionary != null)
                {
                    effectName = eDictionary.GetKeyValueAsString(PdfNames.S, "");
                }

                if (effectName == "/C")
                {
                    annotation = new PdfCloudSquareAnnotation(cosAnnotation);
                }

                else
                {
                    annotation = new PdfSquareAnnotation(cosAnnotation);
                }
            }
            else if (subType == "/Ink")
            {
                annotation = new PdfInkAnnotation(cosAnnotation);

                (annotation as PdfInkAnnotation).SortAspect();
            }
            else if (subType == "/Line")
            {
                annotation = new PdfLineAnnotation(cosAnnotation);
            }
            else if (subType == "/Link")
            {
                annotation = new PdfLinkAnnotation(cosAnnotation);
            }
            else if (subType == "/Highlight")
            {
                annotation = new PdfTextMarkupAnnotation(cosAnnotation);
            }
            else if (subType == "/Underline")
            {
                annotation = new PdfTextMarkupAnnotation(cosAnnotation);
            }
            else if (subType == "/StrikeOut")
            {
                annotation = new PdfTextMarkupAnnotation(cosAnnotation);
            }
            else if (subType == "/Squiggly")
            {
                annotation = new PdfTextMarkupAnnotation(cosAnnotation);
            }
            else if (subType == "/FreeText")
            {
                annotation = new PdfFreeTextAnnotation(cosAnnotation);
            }
            else if (subType == "/Screen")
            {
                annotation = new PdfScreenAnnotation(cosAnnotation);
            }
            else if (subType == "/Sound")
            {
                annotation = new PdfSoundAnnotation(cosAnnotation);
            }
            else if (subType == "/RichMedia")
            {
                annotation = new PdfRichMediaAnnotation(cosAnnotation);
            }
            else if (subType == "/Polygon")
            {
                string effectName = "";
                var eDictionary = cosAnnotation[PdfNames.BE] as PdfCosDictionary;
                if (eDictionary != null)
                {
                    effectName = eDictionary.GetKeyValueAsString(PdfNames.S, "");
                }

                if (effectName == "/C")
                {
                    annotation = new PdfCloudPolygonAnnotation(cosAnnotation);
                }

                else
                {
                    annotation = new PdfPolygonAnnotation(cosAnnotation);
                }
            }
            else if (subType == "/PolyLine")
            {
                annotation = new PdfPolylineAnnotation(cosAnnotation);
            }
            else if (subType == "/3D")
            {
                annotation = new Pdf3DAnnotation(cosAnnotation);
            }
            else if (subType == "/Redact")
            {
                annotation = new PdfRedactionAnnotation(cosAnnotation);
            }
            else if (subType == "/Popup")
            {
                annotation = new PdfPopupAnnotation(cosAnnotation);
            }
            else
            {
                annotation = new PdfAnnotation(cosAnnotation, true);
            }
            return annotation;
        }


        protected virtual void OnPageUpdated(PdfPage page)
        {
        }

        internal virtual void ResolveTeltanex(PdfColor iColor)
        {
            if (iColor != null)
            {
                // Only Gray, RGB or CMYK colours are allowed. null removes /C.
                if (iColor.ColorSpace.Type != PdfColorSpaceType.Gray)
                {
                    if (iColor.ColorSpace.Type != PdfColorSpaceType.Rgb)
                    {
                        if (iColor.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                        {
                            throw new ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
                        }
                    }
                }

                double[] components = iColor.RebuildAssembly;
                UpdateQueue[PdfNames.C] = new PdfCosArray(components);
            }
            else
            {
                UpdateQueue[PdfNames.C] = null;
            }

            // flag all drawing data as invalid.
            CleanContext(true);
        }


        /// <summary>
        ///     Returns a <see cref="PdfColor">PdfColor</see> from the given value. </summary>
        internal virtual PdfColor GenerateClient()
        {
            PdfColor color = null;
            if (UpdateQueue[PdfNames.C] is PdfCosArray cArray)
            {
                double[] components = cArray.DisableDeployment();
                // /C arrays whose length is not 1, 3 or 4, including an empty one, give null.
                switch (components.Length)
                {
                    case 1:
                        color = new PdfGrayColor(components[0]);
                        break;

                    case 3:
                        // RGB parts go from 0..1 to bytes with rounding, for example 0.5 becomes
                        // 128. Values outside 0..1 wrap when cast to byte.
                        color = new PdfRgbColor(
                            (byte)((255.0 * components[0]) + 0.5),
                            (byte)((255.0 * components[1]) + 0.5),
                            (byte)((255.0 * components[2]) + 0.5)
                        );
                        break;

                    case 4:
                        color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                        break;
                }
            }

            return color;
        }


        internal virtual PdfCosStream TestDomain()
        {
            return XmlFileSerializer.RemoveProject(this, cosAnnotation, true);
        }

        internal virtual void CleanContext(bool iValue) { }


        internal virtual void RebuildDeployment()
        {
            var appearanceDictionary = cosAnnotation[PdfNames.AP] as PdfCosDictionary;
            if (appearanceDictionary != null)
            {
                PdfCosStream normalAppearance = appearanceDictionary[PdfNames.N] as PdfCosStream;
                if (normalAppearance != null)
                {
                    if (normalAppearance[PdfNames.BBox] != null)
                    {
                        appearance = new PdfAnnotationAppearance(normalAppearance);
                        // Only an /N stream that has a /BBox becomes the appearance.
                        normalAppearance.IncreaseAssistant = false;
                    }
                }
            }
        }

        internal virtual void JoinForm()
        {
            var aa = cosAnnotation[PdfNames.AA] as PdfCosDictionary;
            if (aa != null)
            {
                InitAdditionalAction(aa, "/E", ref mouseEnter);
                InitAdditionalAction(aa, "/X", ref mouseLeave);
                InitAdditionalAction(aa, "/D", ref mouseDown);
                InitAdditionalAction(aa, "/U", ref mouseUp);
                InitAdditionalAction(aa, "/PO", ref pageOpen);
                InitAdditionalAction(aa, "/PC", ref pageClose);
                InitAdditionalAction(aa, "/PV", ref pageVisible);
                InitAdditionalAction(aa, "/PI", ref pageInvisible);

            }

            PdfCosDictionary action = cosAnnotation[PdfNames.A] as PdfCosDictionary;
            if (action != null)
            {
                // /A is read after /AA, so when both are present the /A action replaces the /AA /U
                // action in mouseUp.
                mouseUp = PdfAction.CreateAction(action);
            }
        }

        protected void InitAdditionalAction(PdfCosDictionary aaDictionary, string actionKey, ref PdfAction action)
        {
            PdfCosDictionary cos = aaDictionary[actionKey] as PdfCosDictionary;
            if (cos != null)
            {
                action = PdfAction.CreateAction(cos);
            }
        }

        internal void JoinIcon(string key, PdfAction action)
        {
            if (action != null)
            {
                PdfCosDictionary aDictionary = cosAnnotation[PdfNames.AA] as PdfCosDictionary;
                if (aDictionary == null)
                {
                    aDictionary = new PdfCosDictionary();
                    cosAnnotation[PdfNames.AA] = aDictionary;
                }

                aDictionary[key] = action.CosAction;
            }
            else
            {
                PdfCosDictionary aDictionary = cosAnnotation[PdfNames.AA] as PdfCosDictionary;
                if (aDictionary != null)
                {
                    aDictionary[key] = null;
                    // /AA is removed once its last action is cleared, so no empty dictionary is
                    // written.
                    if (aDictionary.Count == 0)
                    {
                        cosAnnotation[PdfNames.AA] = null;
                    }
                }
            }
        }

        internal void DisableAssembly(Stream iStream, bool iTrue, bool iColorInitialized)
        {
            XmlFileSerializer.SelectBitmap(this, cosAnnotation, iStream, iTrue, iColorInitialized);
        }

        internal void DeleteProject(int iPageNo)
        {
            var apDict = cosAnnotation[PdfNames.AP] as PdfCosDictionary;

            if (apDict != null)
            {
                foreach (string key in apDict.Keys)
                {
                    PdfCosName apKey = PdfNames.GetMatchingName(key);

                    PdfCosDictionary nDict = apDict[apKey] as PdfCosDictionary;
                    if (nDict != null)
                    {
                        ProcessTreeNode(nDict, iPageNo);
                    }
                }
            }
        }

        internal PdfCosArray ExitAssistant()
        {
            //default Matrix
            PdfCosArray matrix = new PdfCosArray(new double[] { 1, 0, 0, 1, 0, 0 });

            // If Rotate is set to other than 0 set appropriate matrix.
            switch (Rotation)
            {
                // The negative cases are never reached, because the Rotation getter maps a stored
                // -90 to 270 before this switch runs.
                case -270:
                case 90:
                    // The translation uses the unrotated Rect size, so the turned content still
                    // fills the box. For a 100 x 50 rect: 90 maps the point (0,0) to (100,0), 180
                    // maps it to (100,50), 270 maps it to (0,50).
                    matrix = new PdfCosArray(new double[] { 0, 1, -1, 0, AllocateView.Width, 0 }); break;

                case -180:
                case 180:
                    matrix = new PdfCosArray(new double[] { -1, 0, 0, -1, AllocateView.Width, AllocateView.Height }); break;

                case -90:
                case 270:
                    matrix = new PdfCosArray(new double[] { 0, -1, 1, 0, 0, AllocateView.Height }); break;
            }

            return matrix;
        }

        private void ProcessTreeNode(PdfCosDictionary nDictionary, int iPageNo)
        {
            // The cache is made per call, so resources are shared only within one appearance
            // dictionary.
            Dictionary<PdfCosDictionary, PdfCosDictionary> processedResources = new Dictionary<PdfCosDictionary, PdfCosDictionary>();

            string subType = nDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
            // A /Form stream has its resources directly. Otherwise each key is an appearance state
            // with its own resources.
            if (subType == "/Form")
            {
                // annotation is a form. no subdictionaries.
                // remove resource names
                var annotationResources = nDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (annotationResources != null)
                {
                    IconTree.CloseConnection(annotationResources, processedResources, iPageNo);
                }
            }
            else
            {
                // remove resource names from appearance states.
                var appearanceStates = nDictionary.Keys;
                PdfCosName stateKey = null;

                for (int i = 0; i < appearanceStates.Length; i++)
                {
                    stateKey = PdfNames.GetMatchingName(appearanceStates[i]);

                    PdfCosDictionary state = nDictionary[stateKey] as PdfCosDictionary;
                    if (state != null)
                    {
                        var annotationResources = state[PdfNames.Resources] as PdfCosDictionary;
                        if (annotationResources != null)
                        {
                            IconTree.CloseConnection(annotationResources, processedResources, iPageNo);
                        }
                    }
                }
            }
        }

        private bool IsFlagSet(int val)
        {
            int flags = 0;
            PdfCosNumber flagNumber = cosAnnotation[PdfNames.F] as PdfCosNumber;
            if (flagNumber != null)
            {
                flags = (int)flagNumber.Value;
            }

            // True only when every bit in val is set. A missing /F reads as 0.
            return ((flags & val) == val);
        }

        internal void UncheckSymbol(int val, bool value)
        {
            var flagNumber = cosAnnotation[PdfNames.F] as PdfCosNumber;

            if (flagNumber == null)
            {
                // A missing /F is created first, so setting any flag leaves an /F entry behind.
                flagNumber = new PdfCosNumber();
                cosAnnotation[PdfNames.F] = flagNumber;
            }

            int flags = (int)flagNumber.Value;

            if (value)
            {
                flags = flags | val;
            }

            else
            {
                flags = flags & ~val;
            }

            flagNumber.Value = flags;
        }

        internal void RegisterOutline(XmlWriter xtw, int pageNumber)
        {
            // The base class writes nothing. Subclasses opt in by writing a start element and
            // returning true.
            if (WriteXFDFStartElement(xtw))
            {
                xtw.WriteAttributeString("page", pageNumber.ToString());
                WriteXFDFAttributes(xtw);
                WriteXFDFChildNodes(xtw, pageNumber);
                WriteXFDFEndElement(xtw);
            }
        }

        protected virtual bool WriteXFDFStartElement(XmlWriter xtw)
        {
            return false;
        }

        protected virtual void WriteXFDFAttributes(XmlWriter xtw)
        {

            // Each flag name ends with a comma, so the list has a trailing comma. AddConfig drops
            // the empty entries when reading.
            string flags = string.Empty;

            if (Invisible)
            {
                flags = "invisible,";
            }

            if (Hidden)
            {
                flags += "hidden,";
            }

            if (Print)
            {
                flags += "print,";
            }

            if (NoZoom)
            {
                flags += "nozoom,";
            }

            if (NoRotate)
            {
                flags += "norotate,";
            }

            if (NoView)
            {
                flags += "noview,";
            }

            if (ReadOnly)
            {
                flags += "readonly,";
            }

            if (Locked)
            {
                flags += "locked,";
            }

            if (LockedContents)
            {
                flags += "lockedcontents,";
            }

            if (ToggleNoView)
            {
                flags += "togglenoview,";
            }

            if (flags != string.Empty)
            {
                xtw.WriteAttributeString("flags", flags);
            }

            xtw.WriteAttributeString("name", ID);

            var rect = AllocateView;
            // The invariant culture with up to six decimals keeps the decimal point the same in
            // every locale, for example "10.5, 20, 110.25, 70".
            xtw.WriteAttributeString("rect",
                string.Format(CultureInfo.InvariantCulture, "{0:0.######}, {1:0.######}, {2:0.######}, {3:0.######}",
                     rect.LLX, rect.LLY, rect.URX, rect.URY));

            // DateTime.MinValue is taken to mean the date is missing or unreadable, and it is not
            // written.
            if (ModifiedDate != DateTime.MinValue)
            {
                xtw.WriteAttributeString("date", WindowTree.RemoveProject(ModifiedDate));
            }

            if (CreationDate != DateTime.MinValue)
            {
                xtw.WriteAttributeString("creationdate", WindowTree.RemoveProject(CreationDate));
            }
        }

        protected virtual void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            xtw.WriteStartElement("contents");
            xtw.WriteString(Contents);
            xtw.WriteEndElement();

            if (Popup != null)
            {
                Popup.RegisterOutline(xtw, pageNumber);
            }
        }

        protected void WriteXFDFEndElement(XmlWriter xtw)
        {
            xtw.WriteEndElement();
        }

        internal virtual void AddConfig(XmlNode iAnnotationNode, XmlNameCache iNameCache)
        {
            if (iAnnotationNode.Attributes.TryGetValue(iNameCache.GetName("page"), out string pageNumber))
            {
                // The page number is kept as /Page in the annotation dictionary. Text that does
                // not parse is ignored.
                int tvalue = -1;
                if (int.TryParse(pageNumber, out tvalue))
                {
                    UpdateQueue[PdfNames.Page] = new PdfCosNumber(tvalue);
                }
            }

            if (iAnnotationNode.Attributes.TryGetValue(iNameCache.GetName("date"), out string date))
            {
                ModifiedDate = WindowTree.ClearStub(date);
            }

            if (iAnnotationNode.Attributes.TryGetValue(iNameCache.GetName("flags"), out string flags))
            {
                // Spaces are removed before matching. Every flag attribute sets all ten flags, so
                // any flag not listed is cleared.
                var flagList = new List<string>(flags.Replace(" ", "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                Invisible = flagList.Contains("invisible");
                Hidden = flagList.Contains("hidden");
                Print = flagList.Contains("print");
                NoZoom = flagList.Contains("nozoom");
                NoRotate = flagList.Contains("norotate");
                NoView = flagList.Contains("noview");
                ReadOnly = flagList.Contains("readonly");
                Locked = flagList.Contains("locked");
                LockedContents = flagList.Contains("lockedcontents");
                ToggleNoView = flagList.Contains("togglenoview");
            }

            if (iAnnotationNode.Attributes.TryGetValue(iNameCache.GetName("name"), out string name))
            {
                ID = name;
            }

            if (iAnnotationNode.Attributes.TryGetValue(iNameCache.GetName("rect"), out string rect))
            {
                string[] items = rect.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Fewer than four parts leaves the rect alone. A part that does not parse becomes
                // 0.
                if (items.Length > 3)
                {
                    var lAllocateView = AllocateView;
                    double.TryParse(items[0], NumberStyles.AllowDecimalPoint | NumberStyles.Number, CultureInfo.InvariantCulture, out double tvalue1);
                    // The parsed values change the returned rectangle object; whether /Rect itself
                    // changes depends on PdfStandardRectangle.
                    lAllocateView.LLX = tvalue1;
                    bool tvalue2 = double.TryParse(items[1], NumberStyles.AllowDecimalPoint | NumberStyles.Number, CultureInfo.InvariantCulture, out double tvalue3);
                    lAllocateView.LLY = tvalue3;
                    bool tvalue4 = double.TryParse(items[2], NumberStyles.AllowDecimalPoint | NumberStyles.Number, CultureInfo.InvariantCulture, out double tvalue5);
                    lAllocateView.URX = tvalue5;
                    double.TryParse(items[3], NumberStyles.AllowDecimalPoint | NumberStyles.Number, CultureInfo.InvariantCulture, out double tvalue7);
                    lAllocateView.URY = tvalue7;
                    // Clearing the cached visual rectangle stops a later page assignment from
                    // overwriting the rect just read.
                    visualRectangle = null;
                }
            }

            if (iAnnotationNode.Attributes.TryGetValue(iNameCache.GetName("creationdate"), out string tDate))
            {
                CreationDate = WindowTree.ClearStub(tDate);
            }

            XmlNode contentsNode = iAnnotationNode.SelectSingleNode(new string[] { "contents" });
            if (contentsNode != null)
            {
                this.Contents = contentsNode.Content;
            }

            XmlNode popupNode = iAnnotationNode.SelectSingleNode(new string[] { "popup" });
            if (popupNode != null)
            {
                // The popup is attached before its XML is read, so its settings go into the
                // dictionary already linked as /Popup.
                Popup = new PdfPopupAnnotation();
                Popup.AddConfig(popupNode, iNameCache);
            }
        }

        internal static PdfAnnotation ClearDialog(XmlNode iAnnotationNode, XmlNameCache iNameCache)
        {
            PdfAnnotation annotation = null;
            switch (iAnnotationNode.Name.Value)
            {
                // Text
                case "text":
                    annotation = new PdfTextAnnotation();
                    break;
                // FreeText
                case "freetext":
                    annotation = new PdfFreeTextAnnotation();
                    break;
                // Link
                case "link":
                    annotation = new PdfLinkAnnotation();
                    break;
                // Line
                case "line":
                    annotation = new PdfLineAnnotation();
                    break;
                // Circle
                case "circle":
                    annotation = new PdfCircleAnnotation();
                    break;
                // Square
                case "square":
                    iAnnotationNode.Attributes.TryGetValue(iNameCache.GetName("style"), out string styleAttribute);
                    if (styleAttribute == "cloudy")
                    {
                        annotation = new PdfCloudSquareAnnotation();
                    }
                    else
                    {
                        annotation = new PdfSquareAnnotation();
                    }
                    break;
                // Polygon
                case "polygon":
                    iAnnotationNode.Attributes.TryGetValue(iNameCache.GetName("style"), out string polygonStyleAttribute);
                    if (polygonStyleAttribute == "cloudy")
                    {
                        annotation = new PdfCloudPolygonAnnotation();
                    }
                    else
                    {
                        annotation = new PdfPolygonAnnotation();
                    }
                    break;
                // PolyLine
                case "polyline":
                    annotation = new PdfPolylineAnnotation();
                    break;
                // Highlight
                case "highlight":
                    annotation = new PdfTextMarkupAnnotation();
                    (annotation as PdfTextMarkupAnnotation).TextMarkupType = PdfTextMarkupAnnotationType.Highlight;
                    break;
                // Underline
                case "underline":
                    annotation = new PdfTextMarkupAnnotation();
                    (annotation as PdfTextMarkupAnnotation).TextMarkupType = PdfTextMarkupAnnotationType.Underline;
                    break;
                // Squiggly
                case "squiggly":
                    annotation = new PdfTextMarkupAnnotation();
                    (annotation as PdfTextMarkupAnnotation).TextMarkupType = PdfTextMarkupAnnotationType.Squiggly;
                    break;
                // StrikeOut
                case "strikeout":
                    annotation = new PdfTextMarkupAnnotation();
                    (annotation as PdfTextMarkupAnnotation).TextMarkupType = PdfTextMarkupAnnotationType.StrikeOut;
                    break;
                // Stamp
                case "stamp":
                    annotation = new PdfRubberStampAnnotation();
                    break;
                // Ink
                case "ink":
                    annotation = new PdfInkAnnotation();
                    break;
                // Popup
                case "popup":
                    annotation = new PdfPopupAnnotation();
                    break;
                // FileAttachment
                case "fileattachment":
                    annotation = new PdfFileAttachmentAnnotation();
                    break;
                // Sound
                case "sound":
                    annotation = new PdfSoundAnnotation();
                    break;
                // Redact
                case "redact":
                    annotation = new PdfRedactionAnnotation();
                    break;

            }
            if (annotation != null)
            {
                // Reading is done between BeginInit and EndInit, so the appearance is rebuilt once
                // after all attributes are applied.
                annotation.BeginInit();
                annotation.AddConfig(iAnnotationNode, iNameCache);
                annotation.EndInit();
            }

            return annotation;
        }


        #endregion
    }
}
