/*
 * Wraps one PDF annotation dictionary and exposes its entries as typed properties. Flags, dates,
 * Rect, rotation, NM and contents are read from and written to that dictionary on every access,
 * while actions, popup, appearance and the visual rectangle are also held in fields. New
 * annotations are seeded with defaults by the protected constructor. Loaded ones are wrapped by
 * the internal constructor, and ViewAspect chooses the derived class from the Subtype entry. For
 * XFDF, PublishAction writes an element through virtual hooks, and CleanEmulator picks a class
 * from the element name and runs BeginInit, ShowAspect and EndInit, so the appearance is rebuilt
 * once after all attributes are applied.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Annotations
{
    using System.Globalization;
    using MivaFen.Actions;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Xml;
    using MivaFen.Graphics;
    using MivaFen.LogicalStructure;
    using MivaFen.Xamarin.Android;
    using XmlWriter = System.Xml.XmlWriter;

    /// <summary>
    /// Represents a base class for all PDF annotations.
    /// </summary>
    public class PdfAnnotation
    {
        /// <summary>
        /// Creates a new instance of the PdfAnnotation object.
        /// </summary>
        protected PdfAnnotation()
        {
            // Scratch array for derived classes, allocated by both constructors so it is never
            // null.
            doubleBuffer = new double[32];

            // A fresh identifier per instance; the default constructor also turns it into the
            // initial NM string.
            annotationGuid = Guid.NewGuid();
            cosAnnotation = new PdfCosDictionaryContainer();
            cosAnnotation[PdfNames.Type] = PdfNames.Annot;
            // The F number starts with only the Print bit, so a new annotation prints by default;
            // IsFlagSet and RemoveCommand read and change this same number.
            cosAnnotation[PdfNames.F] = new PdfCosNumber((double)((int)PdfAnnotationFlags.Print));
            // Stamps the M entry with the current time, converted to a string by
            // DirectoryInvoker.SplitTextFile, the same conversion the date setters use.
            cosAnnotation[PdfNames.M] = new PdfCosString(DirectoryInvoker.SplitTextFile(DateTime.Now));
            // Seeds NM from the new Guid, formatted with a format string from FunctionResolver, so
            // the ID getter returns a non-empty value from the start.
            cosAnnotation[PdfNames.NM] = new PdfCosString(annotationGuid.ToString(FunctionResolver.OpenNode(127579)));
            // A placeholder Rect of 0,0,1,1, so the NavigateControl getter finds an array before
            // any real position is set.
            cosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });

            // The cached visual rectangle matches the placeholder; it is turned into a Rect only
            // once a Page is assigned.
            visualRectangle = new PdfVisualRectangle(0, 0, 1, 1);

            annotationType = PdfAnnotationType.Unknown;
            // Goes through the setter, which writes CreationDate only when the new value differs
            // from the value parsed from the dictionary.
            CreationDate = DateTime.Now;
            // Stays true until NormalAppearance is given a non-null appearance.
            hasStandardAppearance = true;
        }

        /// <summary>
        /// Loading constructor: wraps an existing dictionary and adds no default entries, so a
        /// loaded annotation keeps the flags, dates and Rect it was read with.
        /// </summary>
        internal PdfAnnotation(PdfCosDictionary cosAnnotation, bool rootContainer)
        {
            this.annotationGuid = Guid.NewGuid();
            this.cosAnnotation = cosAnnotation;

            this.annotationType = PdfAnnotationType.Unknown;

            doubleBuffer = new double[32];
            hasStandardAppearance = true;
            // Only when rootContainer is true is an existing normal appearance adopted through
            // ListRegistry; the generic fallback in ViewAspect passes true.
            if (rootContainer)
            {
                ListRegistry();
            }
            // Loads the actions stored in AA and A into the action fields, so the action getters
            // show what the file holds.
            FindForm();
        }

        /// <summary>
        /// Gets the PDF annotation type.
        /// </summary>
        public PdfAnnotationType Type
        {
            get
            {
                return this.annotationType;
            }
        }

        /// <summary>
        /// Gets the globally unique identifier for the PDF annotation.
        /// </summary>
        public Guid Guid
        {
            get
            {
                return this.annotationGuid;
            }
        }

        /// <summary>
        /// Same dictionary as CosDictionary, but internal code can also replace it. Popup uses it
        /// to link the two dictionaries. Replacing it does not reread actions or appearance from
        /// the new dictionary.
        /// </summary>
        internal PdfCosDictionary GenerateTreeNode
        {
            get
            {
                return this.cosAnnotation;
            }
            set
            {
                this.cosAnnotation = value;
            }
        }

        /// <summary>
        /// Gets a value that indicates if the the annotation has standard appearance.
        /// </summary>
        public bool HasStandardAppearance
        {
            get
            {
                return this.hasStandardAppearance;
            }
        }

        /// <summary>
        /// Gets internal Cos dictionary which forms the annotation.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get { return this.cosAnnotation; }
        }

        /// <summary>
        /// Gets or sets mouse enter action.
        /// </summary>
        public PdfAction MouseEnter
        {
            get { return this.mouseEnterAction; }

            set
            {
                this.mouseEnterAction = value;
                // ClearBookmark stores the action's COS dictionary in AA under this key, or
                // removes the key on null. FindForm reads back the same key string, so the
                // property survives a save and reload.
                ClearBookmark(FunctionResolver.OpenNode(26035), this.mouseEnterAction);
            }
        }

        /// <summary>
        /// Gets or sets mouse leave action.
        /// </summary>
        public PdfAction MouseLeave
        {
            get { return this.mouseLeaveAction; }

            set
            {
                this.mouseLeaveAction = value;
                // Same AA pattern as MouseEnter, under the key FindForm uses for the mouse-leave
                // action.
                ClearBookmark(FunctionResolver.OpenNode(458095), this.mouseLeaveAction);
            }
        }

        /// <summary>
        /// Gets or sets mouse down action.
        /// </summary>
        public PdfAction MouseDown
        {
            get { return this.mouseDownAction; }

            set
            {
                this.mouseDownAction = value;
                // Same AA pattern, under the key FindForm uses for the mouse-down action.
                ClearBookmark(FunctionResolver.OpenNode(23570), this.mouseDownAction);
            }
        }

        /// <summary>
        /// Gets or sets mouse up action.
        /// </summary>
        public PdfAction MouseUp
        {
            get { return this.mouseUpAction; }

            set
            {
                this.mouseUpAction = value;
                // Same AA pattern, under the key FindForm uses for the mouse-up action.
                ClearBookmark(FunctionResolver.OpenNode(23542), this.mouseUpAction);
                // Removes the A entry, which FindForm would otherwise read into mouseUpAction on
                // reload. From here on, the mouse-up action lives only under AA.
                this.cosAnnotation[PdfNames.A] = null;
            }
        }

        /// <summary>
        /// Gets or sets page open action.
        /// </summary>
        public PdfAction PageOpen
        {
            get { return this.pageOpenAction; }

            set
            {
                this.pageOpenAction = value;
                // Same AA pattern, under the key FindForm uses for the page-open action.
                ClearBookmark(FunctionResolver.OpenNode(455638), this.pageOpenAction);
            }
        }

        /// <summary>
        /// Gets or sets page close action.
        /// </summary>
        public PdfAction PageClose
        {
            get { return this.pageCloseAction; }

            set
            {
                this.pageCloseAction = value;
                // Same AA pattern, under the key FindForm uses for the page-close action.
                ClearBookmark(FunctionResolver.OpenNode(455552), this.pageCloseAction);
            }
        }

        /// <summary>
        /// Gets or sets page visible action.
        /// </summary>
        public PdfAction PageVisible
        {
            get { return this.pageVisibleAction; }

            set
            {
                this.pageVisibleAction = value;
                // Same AA pattern, under the key FindForm uses for the page-visible action.
                ClearBookmark(FunctionResolver.OpenNode(455969), this.pageVisibleAction);
            }
        }

        /// <summary>
        /// Gets or sets page invisible action.
        /// </summary>
        public PdfAction PageInvisible
        {
            get { return this.pageInvisibleAction; }

            set
            {
                this.pageInvisibleAction = value;
                // Same AA pattern, under the key FindForm uses for the page-invisible action.
                ClearBookmark(FunctionResolver.OpenNode(455610), this.pageInvisibleAction);
            }
        }

        /// <summary>
        /// Gets a PDF page associated with the annotation.
        /// </summary>
        public PdfPage Page
        {
            get { return this.page; }

            internal set
            {
                // The order matters. The page is stored first, so the steps below can convert
                // against it. Rect is then derived from the cached visual rectangle, rotation is
                // settled, and only then are derived classes notified.
                this.page = value;
                if (this.page != null)
                {
                    if (visualRectangle != null)
                    {
                        // Turns the page-independent visual rectangle into a Rect through
                        // StreamHelper.OrderMenuItem. It is skipped when ShowAspect has cleared
                        // visualRectangle, so a Rect read from XFDF is not overwritten.
                        this.NavigateControl = StreamHelper.OrderMenuItem(this.visualRectangle, this.page);
                    }

                    // The page's rotation is inherited only when all three hold: the annotation
                    // reads 0, the page is rotated, and the dictionary has no entry under the key
                    // checked below. For example, a page at 90 with no such entry sets Rotate to
                    // 90.
                    if (Rotation == 0)
                    {
                        if (this.page.Rotation != 0)
                        {
                            if (cosAnnotation[FunctionResolver.OpenNode(820)] == null)
                            {
                                // Goes through the Rotation setter, which accepts only 0, 90, 180
                                // or 270 and also updates the appearance when one exists.
                                Rotation = this.page.Rotation;
                            }
                        }
                    }

                    // Hook for derived classes, called only for a non-null page and after Rect and
                    // rotation are final.
                    this.OnPageUpdated(this.page);
                }
            }
        }

        /// <summary>
        /// Gets or sets a pop up annotation associated with the annotation.
        /// </summary>
        public PdfPopupAnnotation Popup
        {
            get { return this.popupAnnotation; }

            set
            {
                // The previous popup gets DisposeFunction before it is replaced, including when
                // the new value is null.
                if (this.popupAnnotation != null)
                {
                    this.popupAnnotation.DisposeFunction();
                }
                this.popupAnnotation = value;
                if (this.popupAnnotation == null)
                {
                    // A null popup removes the Popup entry, so the dictionary no longer points at
                    // a popup.
                    this.GenerateTreeNode[PdfNames.Popup] = null;
                    return;
                }
                // Links the popup's own dictionary into this one, then ReducePlugin passes this
                // annotation to the popup as its counterpart.
                this.GenerateTreeNode[PdfNames.Popup] = this.popupAnnotation.GenerateTreeNode;
                this.popupAnnotation.ReducePlugin(this);
            }
        }

        /// <summary>
        /// Gets and sets the rotation of the annotation.
        /// </summary>
        public virtual int Rotation
        {
            get
            {
                // Reads an integer from the dictionary with 0 as the fallback. Negative values are
                // turned into their positive equivalent, so -90 reads as 270.
                int result = cosAnnotation.PublishPartition(FunctionResolver.OpenNode(71570), 0);
                if (result < 0)
                {
                    result = 360 + result;
                }

                return result;
            }

            set
            {
                // Only the four right angles pass; any other value throws before the dictionary or
                // appearance is touched.
                switch (value)
                {
                    case 0:
                    case 90:
                    case 180:
                    case 270:
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException(FunctionResolver.OpenNode(13099));
                }

                // Stores the angle in the Rotate entry as a number.
                this.cosAnnotation[PdfNames.Rotate] = new PdfCosNumber((double)value);

                if (appearance != null)
                {
                    // Keeps an existing appearance in step with the new angle through
                    // FreeSelection.
                    appearance.FreeSelection = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets ID of the annotation.
        /// Note : The optional NM entry specifies the annotation name, which uniquely identifies the annotation among all the annotations on its page.
        /// </summary>
        public string ID
        {
            // Returns an empty string when NM is missing.
            get { return this.cosAnnotation.GetKeyValueAsString(PdfNames.NM, ""); }

            set
            {
                // A null value deletes NM instead of storing an empty string.
                if (value != null)
                {
                    this.cosAnnotation[PdfNames.NM] = new PdfCosString(value);
                }
                else
                {
                    this.cosAnnotation[PdfNames.NM] = null;
                }
            }
        }

        /// <summary>
        /// Gets and sets annotation contents.
        /// </summary>
        public virtual string Contents
        {
            // Reads the text under a key from FunctionResolver, with an empty string as the
            // fallback.
            get { return this.cosAnnotation.NavigateControl(FunctionResolver.OpenNode(452235), ""); }
            set
            {
                // Writes only when the text changes, so assigning the current value leaves the
                // dictionary untouched.
                if (value != this.Contents)
                {
                    this.cosAnnotation[PdfNames.Contents] = (PdfCosObject)new PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the date and time when the annotation was created.
        /// </summary>
        public DateTime CreationDate
        {
            get
            {
                // Dates are kept as strings in the dictionary. DirectoryInvoker.AttachDatabase
                // parses them here, and SplitTextFile formats them in the setter.
                string sDate = this.cosAnnotation.NavigateControl(FunctionResolver.OpenNode(250), "");
                return DirectoryInvoker.AttachDatabase(sDate);
            }
            set
            {
                // Compares against the parsed current value, so setting the same date writes
                // nothing.
                if (value != this.CreationDate)
                {
                    this.cosAnnotation[PdfNames.CreationDate] = (PdfCosObject)new PdfCosString(DirectoryInvoker.SplitTextFile(value));
                }
            }
        }

        /// <summary>
        /// Gets or sets the date and time when the annotation was most recently modified.
        /// </summary>
        public DateTime ModifiedDate
        {
            get
            {
                // Same string-to-date parsing as CreationDate, read under the key used for the
                // modification date.
                string sDate = this.cosAnnotation.NavigateControl(FunctionResolver.OpenNode(23228), "");
                return DirectoryInvoker.AttachDatabase(sDate);
            }
            set
            {
                // Writes ModDate only on change, using the same formatting as CreationDate.
                if (value != this.ModifiedDate)
                {
                    this.cosAnnotation[PdfNames.ModDate] = (PdfCosObject)new PdfCosString(DirectoryInvoker.SplitTextFile(value));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value, indicating whether the annotation should be rendered if it did not have Published appearance stream.
        /// </summary>
        public bool Invisible
        {
            get
            {
                // Each flag property tests its own bits of the F number through IsFlagSet; the
                // properties below follow the same pattern.
                return IsFlagSet((int)PdfAnnotationFlags.Invisible);
            }

            set
            {
                // RemoveCommand sets or clears only this flag's bits and leaves the other flags as
                // they are.
                RemoveCommand((int)PdfAnnotationFlags.Invisible, value);
            }
        }

        /// <summary>
        /// Gets or sets a value, indicating whether the annotation hidden.
        /// </summary>
        public bool Hidden
        {
            get
            {
                return IsFlagSet((int)PdfAnnotationFlags.Hidden);
            }

            set
            {
                RemoveCommand((int)PdfAnnotationFlags.Hidden, value);
            }
        }

        /// <summary>
        /// Gets or sets a value, indicating whether the annotation should be printed.
        /// </summary>
        public bool Print
        {
            get
            {
                return IsFlagSet((int)PdfAnnotationFlags.Print);
            }

            set
            {
                RemoveCommand((int)PdfAnnotationFlags.Print, value);
            }
        }

        /// <summary>
        /// Gets or sets a value, indicating whether the annotation should allow the user to zoom.
        /// </summary>
        public bool NoZoom
        {
            get
            {
                return IsFlagSet((int)PdfAnnotationFlags.NoZoom);
            }

            set
            {
                RemoveCommand((int)PdfAnnotationFlags.NoZoom, value);
            }
        }

        /// <summary>
        /// Gets or sets a value, indicating whether the annotation should allow the user to rotate.
        /// </summary>
        public bool NoRotate
        {
            get
            {
                return IsFlagSet((int)PdfAnnotationFlags.NoRotate);
            }

            set
            {
                RemoveCommand((int)PdfAnnotationFlags.NoRotate, value);
            }
        }
        /// <summary>
        /// Gets or sets a value, indicating whether the annotation should be rendered in a viewer.
        /// </summary>
        public bool NoView
        {
            get
            {
                return IsFlagSet((int)PdfAnnotationFlags.NoView);
            }

            set
            {
                RemoveCommand((int)PdfAnnotationFlags.NoView, value);
            }
        }

        /// <summary>
        /// Gets or sets a value, indicating whether the annotation should be editable.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return IsFlagSet((int)PdfAnnotationFlags.ReadOnly);
            }

            set
            {
                RemoveCommand((int)PdfAnnotationFlags.ReadOnly, value);
            }
        }

        /// <summary>
        /// Gets or sets a value, indicating whether the annotation should be movable.
        /// </summary>
        public bool Locked
        {
            get
            {
                return IsFlagSet((int)PdfAnnotationFlags.Locked);
            }

            set
            {
                RemoveCommand((int)PdfAnnotationFlags.Locked, value);
            }
        }

        /// <summary>
        /// Gets or sets a value, indicating whether the annotation should toggle NoView.
        /// </summary>
        public bool ToggleNoView
        {
            get
            {
                return IsFlagSet((int)PdfAnnotationFlags.ToggleNoView);
            }

            set
            {
                RemoveCommand((int)PdfAnnotationFlags.ToggleNoView, value);
            }
        }

        /// <summary>
        /// Gets or sets a value, indicating whether the annotation should be able to modeify its contents.
        /// </summary>
        public bool LockedContents
        {
            get
            {
                return IsFlagSet((int)PdfAnnotationFlags.LockedContents);
            }

            set
            {
                RemoveCommand((int)PdfAnnotationFlags.LockedContents, value);
            }
        }

        internal virtual PdfStandardRectangle NavigateControl
        {
            get
            {
                // Builds a new PdfStandardRectangle from the Rect array on every read. When Rect
                // is missing or not an array, a default-constructed rectangle is returned instead
                // of null.
                PdfStandardRectangle result = null;

                PdfCosArray array = this.cosAnnotation[PdfNames.Rect] as PdfCosArray;

                if (array != null)
                {
                    result = new PdfStandardRectangle(array);
                }
                else
                {
                    result = new PdfStandardRectangle();
                }

                return result;
            }

            set
            {
                // Null is rejected with an ArgumentNullException before anything is written.
                if (value == null)
                {
                    throw new ArgumentNullException(FunctionResolver.OpenNode(625550), FunctionResolver.OpenNode(625575));
                }

                // Corners are put in order before storing. For example, LLX 200 and URX 100 become
                // LLX 100 and URX 200. This changes the caller's rectangle object too.
                if (value.LLX > value.URX)
                {
                    double temp = value.LLX;
                    value.LLX = value.URX;
                    value.URX = temp;
                }

                // The same ordering for the vertical pair, so the stored Rect runs from lower-left
                // to upper-right.
                if (value.LLY > value.URY)
                {
                    double temp = value.LLY;
                    value.LLY = value.URY;
                    value.URY = temp;
                }

                // Replaces the Rect entry with the array form of the rectangle.
                this.cosAnnotation[PdfNames.Rect] = value.OpenNode;
            }
        }

        /// <summary>
        /// Gets and sets annotation visual rectangle.
        /// </summary>
        public virtual PdfVisualRectangle VisualRectangle
        {
            get
            {
                // With a page, the value is recomputed from Rect on every read through
                // StreamHelper.NavigateMenuItem, so Rect is the real source. Without a page, the
                // cached value is returned as it is.
                if (this.page != null)
                {
                    this.visualRectangle = StreamHelper.NavigateMenuItem(this.NavigateControl, Page);
                }
                return this.visualRectangle;
            }

            set
            {
                // Null is rejected before the cache changes.
                if (value == null)
                {
                    throw new ArgumentNullException(FunctionResolver.OpenNode(625656), FunctionResolver.OpenNode(625575));
                }
                // Always cached, so the Page setter can convert it later when no page is assigned
                // yet.
                visualRectangle = value;
                if (this.page != null)
                {
                    // Rect is updated right away only when a page exists to convert against.
                    this.NavigateControl = StreamHelper.OrderMenuItem(value, this.page);
                }
            }
        }

        /// <summary>
        /// Gets or sets normal appearance of the PDF annotation.
        /// Note : Set it before using Flatten() method, because setting Page will recreate this property.
        /// </summary>
        public virtual PdfAnnotationAppearance NormalAppearance
        {
            get
            {
                return this.appearance;
            }

            set
            {
                // Compared by reference, so assigning the same object again does nothing.
                if (this.appearance != value)
                {
                    this.appearance = value;
                    if (appearance != null)
                    {
                        // Builds a new AP dictionary holding only N, replacing any AP entry and
                        // whatever other entries it held.
                        PdfCosDictionary apDictionary = new PdfCosDictionary();
                        apDictionary[PdfNames.N] = appearance.ContentStreamContainer;
                        this.cosAnnotation[PdfNames.AP] = apDictionary;

                        // The annotation now counts as having a custom appearance. Setting null
                        // later removes AP but does not set this back to true.
                        hasStandardAppearance = false;
                    }
                    else
                    {
                        // A null appearance removes AP entirely.
                        this.cosAnnotation[PdfNames.AP] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Flatten annotation.
        /// </summary>
        public void Flatten()
        {
            // Flattens without tagging the content to a structure element.
            Flatten(null);
        }

        /// <summary>
        /// Flatten annotation.
        /// </summary>
        /// <param name="structureElement">Specify structure element to which content should belongs.</param>
        public virtual void Flatten(PdfStructureElement structureElement)
        {
            // Content is drawn only when the annotation is not Hidden, Invisible or NoView. In
            // every case it is then removed from the page's annotation list, so a hidden
            // annotation is simply dropped.
            if (!this.Hidden)
            {
                if (!this.Invisible)
                {
                    if (!this.NoView)
                    {
                        PdfCosStream outputContainer = null;
                        bool addStream = true;

                        // Requires Page to be set and the page's Contents entry to be an array.
                        // The scan looks for a stream tagged with the rootContainer marker set to
                        // outputList; if several match, the last one wins.
                        PdfCosArray contents = this.Page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
                        for (int i = 0; i < contents.Length; i++)
                        {
                            PdfCosStream stream = contents[i] as PdfCosStream;

                            if (stream != null)
                            {
                                if (stream.GetKeyValueAsString(PdfCustomNames.rootContainer, "") == PdfCustomNames.outputList.Value)
                                {
                                    outputContainer = stream;
                                    // A tagged stream found in the page is written in place, so it
                                    // must not be appended again.
                                    addStream = false;
                                }
                            }
                        }

                        if (outputContainer == null)
                        {
                            // No tagged stream exists yet, so a new one is created with the
                            // marker. This lets later flattens on the same page reuse it instead
                            // of adding a stream each time.
                            outputContainer = new PdfCosStream();
                            outputContainer[PdfCustomNames.rootContainer] = PdfCustomNames.outputList;
                            outputContainer.InternalStream = new PdfBlockStream();
                        }

                        if (structureElement != null)
                        {
                            // Begin and end structure-element calls bracket the write, tagging the
                            // content only when an element was given.
                            this.Page.Graphics.BeginStructureElement(structureElement);
                        }

                        // A filtered stream is replaced by its decoded data and its Filter is
                        // removed, so the new content is appended to plain data.
                        if (outputContainer[PdfNames.Filter] != null)
                        {
                            outputContainer.InternalStream = outputContainer.DecodedStream;
                            outputContainer[PdfNames.Filter] = null;
                        }

                        // Writes this annotation's appearance into the stream through
                        // AssemblyProvider.ExtractMethod, with both flags false.
                        this.SplitProject(outputContainer.InternalStream, false, false);

                        if (structureElement != null)
                        {
                            this.Page.Graphics.EndStructureElement();
                        }

                        // Only a newly created stream is added to the page's Contents array.
                        if (addStream)
                        {
                            contents.Add(outputContainer);
                        }
                    }
                }
            }

            // Runs whether or not content was drawn.
            bool removed = this.Page.Annotations.Remove(this);
        }

        /// <summary>
        /// Creates standard appearance of the annotation.
        /// </summary>
        /// <param name="overrideExisting">True to override existign appearance.</param>
        public void CreateAppearance(bool overrideExisting)
        {
            PdfCosDictionary ap = this.cosAnnotation[PdfNames.AP] as PdfCosDictionary;
            // Rebuilds when there is no AP dictionary or when overriding is asked for. Both
            // operands are plain bools, so the non-short-circuit | gives the same result as ||.
            if ((ap == null) | overrideExisting)
            {
                // PublishPartition does nothing in this base class; derived classes override it to
                // build their appearance.
                this.PublishPartition(true);
            }
        }

        /// <summary>
        /// Initializes properties before creation of the annotation. To set all properties later, after calling EndInit() method.
        /// </summary>
        public void BeginInit()
        {
            // Marks the start of a batch of property changes; derived classes can check
            // isInitialization to hold back appearance rebuilds until EndInit.
            isInitialization = true;
        }

        /// <summary>
        /// Inform that all required properties were initialized.
        /// </summary>
        public void EndInit()
        {
            isInitialization = false;
            // Clears the flag first, so the rebuild that follows is not held back.
            this.PublishPartition(true);
        }

        /// <summary>
        /// Chooses the derived class from the Subtype entry. An unknown or missing Subtype, which
        /// reads as an empty string, falls back to the base class with rootContainer true. Four
        /// subtypes map to PdfTextMarkupAnnotation, and two subtypes are split further by the
        /// border-effect style.
        /// </summary>
        internal static PdfAnnotation ViewAspect(PdfCosDictionary cosAnnotation)
        {
            PdfAnnotation result = null;

            string subtype = cosAnnotation.GetKeyValueAsString(PdfNames.Subtype, "");

            if (subtype == FunctionResolver.OpenNode(16202))
            {
                result = new PdfTextAnnotation(cosAnnotation);
            }
            else if (subtype == FunctionResolver.OpenNode(16366))
            {
                result = new PdfRubberStampAnnotation(cosAnnotation);
            }
            else if (subtype == FunctionResolver.OpenNode(453306))
            {
                result = new PdfFileAttachmentAnnotation(cosAnnotation);
            }
            else if (subtype == FunctionResolver.OpenNode(16269))
            {
                result = new PdfCircleAnnotation(cosAnnotation);
            }
            else if (subtype == FunctionResolver.OpenNode(16254))
            {
                // For this subtype, the S entry of the BE dictionary decides the class; a missing
                // BE leaves the style empty and so gives the plain variant.
                string borderStyle = "";

                PdfCosDictionary be = cosAnnotation[PdfNames.BE] as PdfCosDictionary;
                if (be != null)
                {
                    borderStyle = be.GetKeyValueAsString(PdfNames.S, "");
                }

                if (borderStyle == FunctionResolver.OpenNode(12792))
                {
                    result = new PdfCloudSquareAnnotation(cosAnnotation);
                }
                else
                {
                    result = new PdfSquareAnnotation(cosAnnotation);
                }
            }
            else if (subtype == FunctionResolver.OpenNode(16379))
            {
                // Ink annotations need EditTemplate called on the new instance before it is
                // returned.
                result = new PdfInkAnnotation(cosAnnotation);
                ((PdfInkAnnotation)result).EditTemplate();
            }
            else if (subtype == FunctionResolver.OpenNode(16243))
            {
                result = new PdfLineAnnotation(cosAnnotation);
            }
            else if (subtype == FunctionResolver.OpenNode(16213))
            {
                result = new PdfLinkAnnotation(cosAnnotation);
            }
            else if (subtype == FunctionResolver.OpenNode(16284))
            {
                result = new PdfTextMarkupAnnotation(cosAnnotation);
            }
            else if (subtype == FunctionResolver.OpenNode(16305))
            {
                result = new PdfTextMarkupAnnotation(cosAnnotation);
            }
            else if (subtype == FunctionResolver.OpenNode(16345))
            {
                result = new PdfTextMarkupAnnotation(cosAnnotation);
            }
            else if (subtype == FunctionResolver.OpenNode(16326))
            {
                result = new PdfTextMarkupAnnotation(cosAnnotation);
            }
            else if (subtype == FunctionResolver.OpenNode(16224))
            {
                result = new PdfFreeTextAnnotation(cosAnnotation);
            }
            else if (subtype == FunctionResolver.OpenNode(73840))
            {
                result = new PdfScreenAnnotation(cosAnnotation);
            }
            else if (subtype == FunctionResolver.OpenNode(22996))
            {
                result = new PdfSoundAnnotation(cosAnnotation);
            }
            else if (subtype == FunctionResolver.OpenNode(456180))
            {
                result = new PdfRichMediaAnnotation(cosAnnotation);
            }
            else if (subtype == FunctionResolver.OpenNode(455645))
            {
                // Same border-effect test as above, with the same style value choosing the cloud
                // variant of the polygon.
                string borderStyle = "";

                PdfCosDictionary be = cosAnnotation[PdfNames.BE] as PdfCosDictionary;
                if (be != null)
                {
                    borderStyle = be.GetKeyValueAsString(PdfNames.S, "");
                }

                if (borderStyle == FunctionResolver.OpenNode(12792))
                {
                    result = new PdfCloudPolygonAnnotation(cosAnnotation);
                }
                else
                {
                    result = new PdfPolygonAnnotation(cosAnnotation);
                }
            }
            else if (subtype == FunctionResolver.OpenNode(455662))
            {
                result = new PdfPolylineAnnotation(cosAnnotation);
            }
            else if (subtype == FunctionResolver.OpenNode(450813))
            {
                result = new Pdf3DAnnotation(cosAnnotation);
            }
            else if (subtype == FunctionResolver.OpenNode(449798))
            {
                result = new PdfRedactionAnnotation(cosAnnotation);
            }
            else if (subtype == FunctionResolver.OpenNode(16388))
            {
                result = new PdfPopupAnnotation(cosAnnotation);
            }
            else
            {
                result = new PdfAnnotation(cosAnnotation, true);
            }

            return result;
        }

        /// <summary>
        /// Empty hook that the Page setter calls once the page is assigned; derived classes
        /// override it.
        /// </summary>
        protected virtual void OnPageUpdated(PdfPage page)
        {
        }

        internal virtual void CopyTeltanex(PdfColor color)
        {
            // Only gray, RGB and CMYK colors are accepted; any other color space throws before C
            // is changed.
            if (color != null)
            {
                switch (color.ColorSpace.Type)
                {
                    case PdfColorSpaceType.Gray:
                    case PdfColorSpaceType.Rgb:
                    case PdfColorSpaceType.Cmyk:
                        break;

                    default:
                        throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(135149), FunctionResolver.OpenNode(135172));
                }
                // The component array from RegisterTreeNode is stored as C. Its length follows the
                // color space, and FindSolution relies on that length to rebuild the color.
                double[] rgb = color.RegisterTreeNode;

                this.GenerateTreeNode[PdfNames.C] = new PdfCosArray(rgb);
            }
            else
            {
                // A null color removes C.
                this.GenerateTreeNode[PdfNames.C] = null;
            }
            // The appearance is rebuilt after either branch, so a color change shows at once.
            this.PublishPartition(true);
        }

        internal virtual PdfColor FindSolution()
        {
            PdfColor result = null;

            // Rebuilds a color from the C array by its length: 1 gives gray, 3 gives RGB, 4 gives
            // CMYK. Any other length, such as 0 or 2, returns null, as does a missing C.
            PdfCosArray rgbArray = this.GenerateTreeNode[PdfNames.C] as PdfCosArray;

            if (rgbArray != null)
            {
                double[] buffer = rgbArray.DeleteBuilder();

                switch (buffer.Length)
                {
                    case 1:
                        result = new PdfGrayColor(buffer[0]);
                        break;

                    case 3:
                        // RGB components from 0 to 1 are scaled to bytes and rounded by adding 0.5
                        // before truncation. For example, 0.5 gives 128.0, so 128, and 1.0 gives
                        // 255.5, which truncates to 255.
                        result = new PdfRgbColor((byte)((255.0 * buffer[0]) + 0.5), (byte)((255.0 * buffer[1]) + 0.5), (byte)((255.0 * buffer[2]) + 0.5));
                        break;

                    case 4:
                        result = new PdfCmykColor(buffer[0], buffer[1], buffer[2], buffer[3]);
                        break;

                    default:
                        break;
                }
            }

            return result;
        }

        internal virtual PdfCosStream ExtractFunction()
        {
            // Delegates to AssemblyProvider.SplitTextFile with this annotation, its dictionary and
            // true.
            return AssemblyProvider.SplitTextFile(this, this.cosAnnotation, true);
        }

        /// <summary>
        /// Appearance builder that derived classes override; every call in this class passes true.
        /// </summary>
        internal virtual void PublishPartition(bool rebuildAppearance)
        {
        }

        internal virtual void ListRegistry()
        {
            // An existing normal appearance is adopted only when AP holds an N stream that has a
            // BBox. Otherwise appearance stays null.
            PdfCosDictionary ap = this.cosAnnotation[PdfNames.AP] as PdfCosDictionary;

            if (ap != null)
            {
                PdfCosStream normalStream = ap[PdfNames.N] as PdfCosStream;

                if (normalStream != null)
                {
                    if (normalStream[PdfNames.BBox] != null)
                    {
                        this.appearance = new PdfAnnotationAppearance(normalStream);
                        normalStream.DeleteLine = false;
                    }
                }
            }
        }

        internal virtual void FindForm()
        {
            // Fills each action field from its AA key, using the same key strings as the property
            // setters.
            PdfCosDictionary aa = this.cosAnnotation[PdfNames.AA] as PdfCosDictionary;

            if (aa != null)
            {
                this.InitAdditionalAction(aa, FunctionResolver.OpenNode(26035), ref this.mouseEnterAction);
                this.InitAdditionalAction(aa, FunctionResolver.OpenNode(458095), ref this.mouseLeaveAction);
                this.InitAdditionalAction(aa, FunctionResolver.OpenNode(23570), ref this.mouseDownAction);
                this.InitAdditionalAction(aa, FunctionResolver.OpenNode(23542), ref this.mouseUpAction);
                this.InitAdditionalAction(aa, FunctionResolver.OpenNode(455638), ref this.pageOpenAction);
                this.InitAdditionalAction(aa, FunctionResolver.OpenNode(455552), ref this.pageCloseAction);
                this.InitAdditionalAction(aa, FunctionResolver.OpenNode(455969), ref this.pageVisibleAction);
                this.InitAdditionalAction(aa, FunctionResolver.OpenNode(455610), ref this.pageInvisibleAction);
            }

            // Read after AA, so an A entry overrides the mouse-up action loaded from AA when both
            // are present.
            PdfCosDictionary a = this.cosAnnotation[PdfNames.A] as PdfCosDictionary;

            if (a != null)
            {
                this.mouseUpAction = PdfAction.CreateAction(a);
            }
        }

        protected void InitAdditionalAction(PdfCosDictionary aaDictionary, string actionKey, ref PdfAction action)
        {
            // A missing key or a value that is not a dictionary leaves the field as it was.
            PdfCosDictionary actionDictionary = aaDictionary[actionKey] as PdfCosDictionary;
            if (actionDictionary != null)
            {
                action = PdfAction.CreateAction(actionDictionary);
            }
        }

        internal void ClearBookmark(string actionKey, PdfAction action)
        {
            // AA is created only when there is an action to store.
            if (action != null)
            {
                PdfCosDictionary aa = this.cosAnnotation[PdfNames.AA] as PdfCosDictionary;
                if (aa == null)
                {
                    aa = new PdfCosDictionary();
                    this.cosAnnotation[PdfNames.AA] = aa;
                }
                aa[actionKey] = action.CosAction;
            }
            else // on null remove action
            {
                // On null, the key is removed, and AA itself is deleted once it is empty, so no
                // empty AA dictionary is left behind.
                PdfCosDictionary aa = this.cosAnnotation[PdfNames.AA] as PdfCosDictionary;
                if (aa != null)
                {
                    aa[actionKey] = null;
                    if (aa.Count == 0)
                    {
                        this.cosAnnotation[PdfNames.AA] = null;
                    }
                }
            }
        }

        internal void SplitProject(Stream stream, bool rootContainer, bool containerCache)
        {
            // Thin wrapper that passes this annotation and its dictionary to
            // AssemblyProvider.ExtractMethod together with the caller's arguments.
            AssemblyProvider.ExtractMethod(this, this.cosAnnotation, stream, rootContainer, containerCache);
        }

        internal void DisableStream(int flags)
        {
            // Visits every entry of AP, turning each key string back into a name. Each entry that
            // is a dictionary is handed on with the caller's flags.
            PdfCosDictionary apDictionary = this.cosAnnotation[PdfNames.AP] as PdfCosDictionary;
            if (apDictionary != null)
            {
                foreach (string key in apDictionary.Keys)
                {
                    PdfCosName keyName = PdfNames.GetMatchingName(key);
                    PdfCosDictionary dictionary = apDictionary[keyName] as PdfCosDictionary;
                    if (dictionary != null)
                    {
                        this.ProcessAppearanceResources(dictionary, flags);
                    }
                }
            }
        }

        internal PdfCosArray PrintDevice()
        {
            // Returns the identity matrix unless the rotation matches a case. For example, with
            // rotation 90 and a Rect 100 wide, the result is [0, 1, -1, 0, 100, 0], which shifts
            // the rotated content back right by the width.
            PdfCosArray matrix = new PdfCosArray(new double[] { 1, 0, 0, 1, 0, 0 });
            switch (this.Rotation)
            {
                // The negative labels can only match if a derived class overrides Rotation,
                // because the base getter already turns negative values positive.
                case 90:
                case -270:
                    matrix = new PdfCosArray(new double[] { 0, 1, -1, 0, this.NavigateControl.Width, 0 });
                    break;

                case 180:
                case -180:
                    // For 180 the matrix flips both axes and shifts by the full width and height,
                    // for example [-1, 0, 0, -1, 100, 50] for a 100 by 50 Rect.
                    matrix = new PdfCosArray(new double[] { -1, 0, 0, -1, this.NavigateControl.Width, this.NavigateControl.Height });
                    break;

                case 270:
                case -90:
                    // For 270 the shift is by the height alone, for example [0, -1, 1, 0, 0, 50]
                    // for a 50-high Rect.
                    matrix = new PdfCosArray(new double[] { 0, -1, 1, 0, 0, this.NavigateControl.Height });
                    break;
            }

            return matrix;
        }

        private void ProcessAppearanceResources(PdfCosDictionary appearanceEntry, int flags)
        {
            // One map is shared by every QuoteSolution call for this appearance entry.
            Dictionary<PdfCosDictionary, PdfCosDictionary> processedResources = new Dictionary<PdfCosDictionary, PdfCosDictionary>();
            string subType = appearanceEntry.GetKeyValueAsString(PdfNames.Subtype, "");
            // When the entry's Subtype matches this value, the entry is treated as a single
            // appearance whose own Resources are processed.
            if (subType == FunctionResolver.OpenNode(14871))
            {
                PdfCosDictionary resources = appearanceEntry[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    StreamHelper.QuoteSolution(resources, processedResources, flags);
                }
            }
            else
            {
                // Otherwise the entry is treated as a dictionary of states, and the Resources of
                // each state dictionary are processed in turn.
                string[] keys = appearanceEntry.Keys;
                foreach (string key in keys)
                {
                    PdfCosName keyName = PdfNames.GetMatchingName(key);
                    PdfCosDictionary dictionary = appearanceEntry[keyName] as PdfCosDictionary;
                    if (dictionary != null)
                    {
                        PdfCosDictionary dictionaryResources = dictionary[PdfNames.Resources] as PdfCosDictionary;
                        if (dictionaryResources != null)
                        {
                            StreamHelper.QuoteSolution(dictionaryResources, processedResources, flags);
                        }
                    }
                }
            }
        }

        private bool IsFlagSet(int flags)
        {
            // A missing F counts as 0, so no flag is set.
            int value = 0;
            PdfCosNumber f = this.cosAnnotation[PdfNames.F] as PdfCosNumber;
            if (f != null)
            {
                value = (int)f.Value;
            }

            // True only when every bit of the mask is set. For example, F = 6 with mask 2 gives
            // true, and F = 4 with mask 2 gives false.
            return (value & flags) == flags;
        }

        internal void RemoveCommand(int flags, bool enable)
        {
            PdfCosNumber f = this.cosAnnotation[PdfNames.F] as PdfCosNumber;
            // F is created on demand, so a dictionary without flags can still be changed.
            if (f == null)
            {
                f = new PdfCosNumber();
                this.cosAnnotation[PdfNames.F] = f;
            }

            int value = (int)f.Value;
            // Sets or clears only the mask bits. For example, with F = 6 and mask 2, enabling
            // keeps 6 and disabling gives 4.
            if (enable)
            {
                value |= flags;
            }
            else
            {
                value &= ~flags;
            }
            f.Value = value;
        }

        internal void PublishAction(XmlWriter xtw, int pageNumber)
        {
            // Writes a complete XFDF element only when the derived class opened a start element.
            // The base hook returns false, so a plain PdfAnnotation writes nothing.
            if (this.WriteXFDFStartElement(xtw))
            {
                // The page number is written as the first attribute, right after the start
                // element.
                xtw.WriteAttributeString(FunctionResolver.OpenNode(14990), pageNumber.ToString());
                this.WriteXFDFAttributes(xtw);
                this.WriteXFDFChildNodes(xtw, pageNumber);
                this.WriteXFDFEndElement(xtw);
            }
        }

        /// <summary>
        /// When the method is overriden in derived classes, should return false, if start element was not generated.
        /// </summary>
        protected virtual bool WriteXFDFStartElement(XmlWriter xtw)
        {
            return false;
        }

        protected virtual void WriteXFDFAttributes(XmlWriter xtw)
        {
            // One text token is added for each set flag, in a fixed order. The flags attribute is
            // written only when at least one flag is set.
            string flags = string.Empty;
            if (this.Invisible)
            {
                flags = FunctionResolver.OpenNode(625687);
            }
            if (this.Hidden)
            {
                flags += FunctionResolver.OpenNode(625708);
            }
            if (this.Print)
            {
                flags += FunctionResolver.OpenNode(625723);
            }
            if (this.NoZoom)
            {
                flags += FunctionResolver.OpenNode(625736);
            }
            if (this.NoRotate)
            {
                flags += FunctionResolver.OpenNode(625751);
            }
            if (this.NoView)
            {
                flags += FunctionResolver.OpenNode(625770);
            }
            if (this.ReadOnly)
            {
                flags += FunctionResolver.OpenNode(625785);
            }
            if (this.Locked)
            {
                flags += FunctionResolver.OpenNode(625804);
            }
            if (this.LockedContents)
            {
                flags += FunctionResolver.OpenNode(625819);
            }
            if (this.ToggleNoView)
            {
                flags += FunctionResolver.OpenNode(625850);
            }

            if (flags != string.Empty)
            {
                xtw.WriteAttributeString(FunctionResolver.OpenNode(625877), flags);
            }

            // ID is always written, as an empty string when NM is missing.
            xtw.WriteAttributeString(FunctionResolver.OpenNode(26597), this.ID);
            PdfStandardRectangle rect = this.NavigateControl;
            // Rect corners are formatted with the invariant culture, so the decimal separator does
            // not depend on the current locale.
            xtw.WriteAttributeString(FunctionResolver.OpenNode(83776), string.Format(System.Globalization.CultureInfo.InvariantCulture, FunctionResolver.OpenNode(625888), rect.LLX, rect.LLY, rect.URX, rect.URY));

            // A date is left out when it parses to DateTime.MinValue.
            if (this.ModifiedDate != DateTime.MinValue)
            {
                xtw.WriteAttributeString(FunctionResolver.OpenNode(625997), DirectoryInvoker.SplitTextFile(this.ModifiedDate));
            }

            if (this.CreationDate != DateTime.MinValue)
            {
                xtw.WriteAttributeString(FunctionResolver.OpenNode(626006), DirectoryInvoker.SplitTextFile(this.CreationDate));
            }
        }

        protected virtual void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            // The contents element is always written, even when the text is empty.
            xtw.WriteStartElement(FunctionResolver.OpenNode(626031));
            xtw.WriteString(Contents);
            xtw.WriteEndElement();

            if (this.Popup != null)
            {
                // A popup is written as a nested element with the same page number, before the
                // parent element is closed.
                this.Popup.PublishAction(xtw, pageNumber);
            }
        }

        protected void WriteXFDFEndElement(XmlWriter xtw)
        {
            // Closes the element opened by WriteXFDFStartElement.
            xtw.WriteEndElement();
        }

        internal virtual void ShowAspect(XmlNode node, XmlNameCache nameCache)
        {
            string p;
            // The page attribute is stored as a number under Page only when it parses as an
            // integer; otherwise it is ignored.
            if (node.Attributes.TryGetValue(nameCache.GetName(FunctionResolver.OpenNode(14990)), out p))
            {
                int pageNumber = -1;
                if (int.TryParse(p, out pageNumber))
                {
                    this.GenerateTreeNode[PdfNames.Page] = new PdfCosNumber((double)pageNumber);
                }
            }

            string modDate;
            if (node.Attributes.TryGetValue(nameCache.GetName(FunctionResolver.OpenNode(625997)), out modDate))
            {
                ModifiedDate = DirectoryInvoker.AttachDatabase(modDate);
            }

            string flags;
            // When the flags attribute is present, every flag is set or cleared by a substring
            // test on it. A flag missing from the list is cleared, including the Print bit set by
            // the default constructor.
            if (node.Attributes.TryGetValue(nameCache.GetName(FunctionResolver.OpenNode(625877)), out flags))
            {
                this.Invisible = flags.Contains(FunctionResolver.OpenNode(626048));
                this.Hidden = flags.Contains(FunctionResolver.OpenNode(626067));
                this.Print = flags.Contains(FunctionResolver.OpenNode(626080));
                this.NoZoom = flags.Contains(FunctionResolver.OpenNode(626091));
                this.NoRotate = flags.Contains(FunctionResolver.OpenNode(626104));
                this.NoView = flags.Contains(FunctionResolver.OpenNode(626121));
                this.ReadOnly = flags.Contains(FunctionResolver.OpenNode(626134));
                this.Locked = flags.Contains(FunctionResolver.OpenNode(626151));
                this.LockedContents = flags.Contains(FunctionResolver.OpenNode(626164));
                this.ToggleNoView = flags.Contains(FunctionResolver.OpenNode(626193));
            }

            string id;
            if (node.Attributes.TryGetValue(nameCache.GetName(FunctionResolver.OpenNode(26597)), out id))
            {
                this.ID = id;
            }

            string rect;
            if (node.Attributes.TryGetValue(nameCache.GetName(FunctionResolver.OpenNode(83776)), out rect))
            {
                // Needs at least four comma-separated parts. A part that fails to parse leaves 0,
                // because TryParse sets its output to 0 on failure.
                string[] rect2 = rect.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (rect2.Length > 3)
                {
                    PdfStandardRectangle rectangle2 = this.NavigateControl;
                    double rectCoord;
                    bool done1 = double.TryParse(rect2[0], NumberStyles.Number, CultureInfo.InvariantCulture, out rectCoord);
                    rectangle2.LLX = rectCoord;
                    bool done2 = double.TryParse(rect2[1], NumberStyles.Number, CultureInfo.InvariantCulture, out rectCoord);
                    rectangle2.LLY = rectCoord;
                    bool done3 = double.TryParse(rect2[2], NumberStyles.Number, CultureInfo.InvariantCulture, out rectCoord);
                    rectangle2.URX = rectCoord;
                    bool done4 = double.TryParse(rect2[3], NumberStyles.Number, CultureInfo.InvariantCulture, out rectCoord);
                    rectangle2.URY = rectCoord;
                    // Clearing the cached visual rectangle stops a later Page assignment from
                    // converting it back into Rect over the value just read.
                    this.visualRectangle = null;
                }
            }

            string creationDate;
            if (node.Attributes.TryGetValue(nameCache.GetName(FunctionResolver.OpenNode(626006)), out creationDate))
            {
                this.CreationDate = DirectoryInvoker.AttachDatabase(creationDate);
            }

            // The text of the contents child, when present, replaces Contents.
            XmlNode contents = node.SelectSingleNode(new string[] { FunctionResolver.OpenNode(626031) });
            if (contents != null)
            {
                this.Contents = contents.Content;
            }

            XmlNode popup = node.SelectSingleNode(new string[] { FunctionResolver.OpenNode(626218) });
            if (popup != null)
            {
                // The popup is linked through the Popup setter first, and then filled from its own
                // element by a recursive ShowAspect.
                this.Popup = new PdfPopupAnnotation();
                this.Popup.ShowAspect(popup, nameCache);
            }
        }

        internal static PdfAnnotation CleanEmulator(XmlNode node, XmlNameCache nameCache)
        {
            // Picks a new annotation class from the XFDF element name. An unknown name returns
            // null without reading anything.
            PdfAnnotation result = null;

            string subtype;
            string intent;

            string name = node.Name.Value;

            if (name == FunctionResolver.OpenNode(68857))
            {
                result = new PdfTextAnnotation();
            }
            else if (name == FunctionResolver.OpenNode(626229))
            {
                result = new PdfLinkAnnotation();
            }
            else if (name == FunctionResolver.OpenNode(83785))
            {
                result = new PdfLineAnnotation();
            }
            else if (name == FunctionResolver.OpenNode(626218))
            {
                result = new PdfPopupAnnotation();
            }
            else if (name == FunctionResolver.OpenNode(85149))
            {
                // A missing attribute leaves subtype null, which gives the plain square.
                node.Attributes.TryGetValue(nameCache.GetName(FunctionResolver.OpenNode(487120)), out subtype);
                if (subtype == FunctionResolver.OpenNode(626381))
                {
                    result = new PdfCloudSquareAnnotation();
                }
                else
                {
                    result = new PdfSquareAnnotation();
                }
            }
            else if (name == FunctionResolver.OpenNode(83794))
            {
                result = new PdfCircleAnnotation();
            }
            else if (name == FunctionResolver.OpenNode(83822))
            {
                // Polygons test the same attribute against the same value as squares to choose the
                // cloud variant.
                node.Attributes.TryGetValue(nameCache.GetName(FunctionResolver.OpenNode(487120)), out intent);
                if (intent == FunctionResolver.OpenNode(626381))
                {
                    result = new PdfCloudPolygonAnnotation();
                }
                else
                {
                    result = new PdfPolygonAnnotation();
                }
            }
            else if (name == FunctionResolver.OpenNode(83837))
            {
                result = new PdfPolylineAnnotation();
            }
            else if (name == FunctionResolver.OpenNode(626285))
            {
                // The four text-markup names share one class and differ only in TextMarkupType.
                result = new PdfTextMarkupAnnotation();
                ((PdfTextMarkupAnnotation)result).TextMarkupType = PdfTextMarkupAnnotationType.Highlight;
            }
            else if (name == FunctionResolver.OpenNode(84474))
            {
                result = new PdfTextMarkupAnnotation();
                ((PdfTextMarkupAnnotation)result).TextMarkupType = PdfTextMarkupAnnotationType.Underline;
            }
            else if (name == FunctionResolver.OpenNode(626255))
            {
                result = new PdfTextMarkupAnnotation();
                ((PdfTextMarkupAnnotation)result).TextMarkupType = PdfTextMarkupAnnotationType.Squiggly;
            }
            else if (name == FunctionResolver.OpenNode(626304))
            {
                result = new PdfTextMarkupAnnotation();
                ((PdfTextMarkupAnnotation)result).TextMarkupType = PdfTextMarkupAnnotationType.StrikeOut;
            }
            else if (name == FunctionResolver.OpenNode(626323))
            {
                result = new PdfRubberStampAnnotation();
            }
            else if (name == FunctionResolver.OpenNode(626345))
            {
                result = new PdfInkAnnotation();
            }
            else if (name == FunctionResolver.OpenNode(626238))
            {
                result = new PdfFreeTextAnnotation();
            }
            else if (name == FunctionResolver.OpenNode(626272))
            {
                result = new PdfRedactionAnnotation();
            }
            else if (name == FunctionResolver.OpenNode(626352))
            {
                result = new PdfFileAttachmentAnnotation();
            }
            else if (name == FunctionResolver.OpenNode(626334))
            {
                result = new PdfSoundAnnotation();
            }

            if (result != null)
            {
                // BeginInit and EndInit bracket the attribute reading, so the appearance is
                // rebuilt once, after every property has been applied.
                result.BeginInit();
                result.ShowAspect(node, nameCache);
                result.EndInit();
            }

            return result;
        }

        /// <summary>
        /// The backing dictionary that every dictionary-based property reads and writes.
        /// </summary>
        protected PdfCosDictionary cosAnnotation;
        /// <summary>
        /// The action fields mirror the entries kept in AA and A; the setters and FindForm keep
        /// them in step.
        /// </summary>
        private PdfAction mouseEnterAction;
        private PdfAction mouseLeaveAction;
        private PdfAction mouseDownAction;
        private PdfAction mouseUpAction;
        private PdfAction pageOpenAction;
        private PdfAction pageCloseAction;
        private PdfAction pageVisibleAction;
        private PdfAction pageInvisibleAction;
        /// <summary>
        /// Normal appearance, set through NormalAppearance or adopted from an existing N stream by
        /// ListRegistry.
        /// </summary>
        protected PdfAnnotationAppearance appearance;
        private PdfPopupAnnotation popupAnnotation;
        protected bool hasStandardAppearance;
        private Guid annotationGuid;
        protected PdfAnnotationType annotationType;
        protected PdfPage page;
        /// <summary>
        /// Page-independent position that is turned into Rect once a page is known; ShowAspect sets
        /// it to null.
        /// </summary>
        protected PdfVisualRectangle visualRectangle;
        /// <summary>
        /// True between BeginInit and EndInit.
        /// </summary>
        protected bool isInitialization;
        protected double[] doubleBuffer;
    }
}
