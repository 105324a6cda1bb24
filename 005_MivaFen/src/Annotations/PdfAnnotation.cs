/*
 * Wraps one PDF annotation dictionary (cosAnnotation) and maps its entries to typed properties,
 * most of which read and write the dictionary directly. Instances come from three places: the
 * parameterless constructor, which seeds a fresh dictionary; SaveStub, which picks a subclass by
 * the Subtype of a dictionary read from a document; and JoinDevice, which picks one by an XFDF
 * element name and fills it through AddDirectory between BeginInit and EndInit. Position is held
 * twice, as Rect in the dictionary and as visualRectangle, and FormProvider converts between them
 * only once a page is attached. Subclasses hook in through UpdateAssistant, OnPageUpdated,
 * NavigateOptions and the WriteXFDF methods. Flatten draws the annotation into a page content
 * stream and removes it from the page, and SearchToolbar writes it out as XFDF.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.Annotations
{
    public class PdfAnnotation
    {
        /// <summary>
        /// Array of 32 doubles allocated by both constructors and open to subclasses.
        /// </summary>
        protected double[] doubleBuffer;
        /// <summary>
        /// Set by BeginInit and cleared by EndInit, which then calls UpdateAssistant(true) after
        /// the batch of changes is in place.
        /// </summary>
        protected bool isInitialization;
        /// <summary>
        /// Both constructors set this to Unknown and this class assigns nothing else; Type returns
        /// whatever is stored here.
        /// </summary>
        protected PdfAnnotationType annotationType;
        /// <summary>
        /// A new GUID for every instance, including ones wrapping a loaded dictionary, so it
        /// identifies the object rather than the dictionary. Only the parameterless constructor
        /// also uses it for the default ID.
        /// </summary>
        private Guid annotationGuid;

        /// <summary>
        /// Nearly every property reads and writes this dictionary directly. Replacing it through
        /// OrderMenu makes all later reads and writes use the new one.
        /// </summary>
        protected PdfCosDictionary cosAnnotation;

        /// <summary>
        /// Both constructors set this to true. It becomes false when NormalAppearance is given a
        /// non-null appearance.
        /// </summary>
        protected bool hasStandardAppearance;

        /// <summary>
        /// These eight fields cache the additional-action triggers. Each setter also mirrors its
        /// action into the AA dictionary through LoadAction, and ReplaceContext fills the fields
        /// from a loaded dictionary.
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
        /// Set only through the internal Page setter. While it is null, rectangle conversion is
        /// skipped and VisualRectangle returns the stored value.
        /// </summary>
        protected PdfPage page;
        /// <summary>
        /// The linked popup. Its dictionary is referenced from this dictionary's Popup entry.
        /// </summary>
        private PdfPopupAnnotation popup;

        /// <summary>
        /// The rectangle that FormProvider converts to and from Rect for the attached page. The
        /// loading constructor leaves it null until the VisualRectangle getter computes it on an
        /// attached page.
        /// </summary>
        protected PdfVisualRectangle visualRectangle;
        /// <summary>
        /// The normal appearance wrapper. NavigateOptions builds it from an existing stream, and
        /// NormalAppearance replaces it.
        /// </summary>
        protected PdfAnnotationAppearance appearance;

        /// <summary>
        /// Builds a fresh dictionary with a type, a flags value of 4 (the bit Print reads), a
        /// modification date, a GUID-based ID and a 1 by 1 rectangle at the origin.
        /// </summary>
        protected PdfAnnotation()
        {
            doubleBuffer = new double[32];
            annotationGuid = Guid.NewGuid();

            cosAnnotation = new PdfCosDictionaryContainer();
            cosAnnotation[PdfNames.Type] = PdfNames.Annot;
            cosAnnotation[PdfNames.F] = new PdfCosNumber(4);
            // The entry under PdfNames.M gets the current time as formatted by
            // ConditionTable.UpdateOptions.
            cosAnnotation[PdfNames.M] = new PdfCosString(ConditionTable.UpdateOptions(DateTime.Now));
            // The ID defaults to this instance's GUID, formatted with a format string taken from
            // SelectionResolver, so a new annotation's ID is derived from its Guid.
            cosAnnotation[PdfNames.NM] = new PdfCosString(annotationGuid.ToString(SelectionResolver.NavigateProcess(127579)));
            // Rect and visualRectangle start with the same 0, 0, 1, 1 values. They stay
            // independent until the Page setter converts one into the other.
            cosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });

            visualRectangle = new PdfVisualRectangle(0, 0, 1, 1);

            annotationType = PdfAnnotationType.Unknown;

            // This goes through the property setter. The CreationDate key is therefore written
            // only if DateTime.Now differs from what the getter parses from the still-missing
            // entry.
            CreationDate = DateTime.Now;
            hasStandardAppearance = true;
        }


        /// <summary>
        /// Wraps a dictionary read from a document. The appearance is parsed only when
        /// loadAppearance is true, but actions are always read. visualRectangle stays null, so the
        /// Page setter keeps the Rect stored in the file instead of recomputing it.
        /// </summary>
        internal PdfAnnotation(PdfCosDictionary cosDictionary, bool loadAppearance)
        {
            annotationGuid = Guid.NewGuid();

            cosAnnotation = cosDictionary;
            annotationType = PdfAnnotationType.Unknown;
            doubleBuffer = new double[32];
            hasStandardAppearance = true;

            // SaveStub passes true only for the plain PdfAnnotation fallback.
            if (loadAppearance == true)
            {
                NavigateOptions();
            }

            // Runs after the appearance step, so the cached action fields reflect the AA and A
            // entries of the wrapped dictionary.
            ReplaceContext();
        }

        public PdfAnnotationType Type
        {
            get { return annotationType; }
        }

        public Guid Guid
        {
            get { return annotationGuid; }
        }

        /// <summary>
        /// Swaps the dictionary that all later reads and writes use. Cached actions, popup and
        /// appearance are not reloaded from the new one.
        /// </summary>
        internal PdfCosDictionary OrderMenu
        {
            get { return cosAnnotation; }
            set { cosAnnotation = value; }
        }

        /// <summary>
        /// False once a custom normal appearance has been assigned through NormalAppearance.
        /// </summary>
        public bool HasStandardAppearance
        {
            get { return hasStandardAppearance; }
        }

        public PdfCosDictionary CosDictionary
        {
            get
            {
                return cosAnnotation;
            }
        }

        /// <summary>
        /// Each trigger property keeps its action in a field and mirrors it into the AA dictionary
        /// under a key from SelectionResolver. Assigning null removes that key. ReplaceContext
        /// reads the same eight keys back.
        /// </summary>
        public PdfAction MouseEnter
        {
            get { return mouseEnterAction; }
            set
            {
                mouseEnterAction = value;
                LoadAction(SelectionResolver.NavigateProcess(26688), mouseEnterAction);
            }
        }

        public PdfAction MouseLeave
        {
            get { return mouseLeaveAction; }
            set
            {
                mouseLeaveAction = value;
                LoadAction(SelectionResolver.NavigateProcess(458095), mouseLeaveAction);
            }
        }

        public PdfAction MouseDown
        {
            get { return mouseDownAction; }
            set
            {
                mouseDownAction = value;
                LoadAction(SelectionResolver.NavigateProcess(24223), mouseDownAction);
            }
        }

        /// <summary>
        /// ReplaceContext loads an action from the A entry into mouseUpAction as well as from AA.
        /// </summary>
        public PdfAction MouseUp
        {
            get { return mouseUpAction; }
            set
            {
                mouseUpAction = value;
                LoadAction(SelectionResolver.NavigateProcess(24195), mouseUpAction);
                // After the A entry is removed, the AA entry written above is the only source
                // ReplaceContext finds for this trigger.
                cosAnnotation[PdfNames.A] = null;
            }
        }

        public PdfAction PageOpen
        {
            get { return pageOpenAction; }
            set
            {
                pageOpenAction = value;
                LoadAction(SelectionResolver.NavigateProcess(455638), pageOpenAction);
            }
        }

        public PdfAction PageClose
        {
            get { return pageCloseAction; }
            set
            {
                pageCloseAction = value;
                LoadAction(SelectionResolver.NavigateProcess(455552), pageCloseAction);
            }
        }

        public PdfAction PageVisible
        {
            get { return pageVisibleAction; }
            set
            {
                pageVisibleAction = value;
                LoadAction(SelectionResolver.NavigateProcess(455969), pageVisibleAction);
            }
        }

        public PdfAction PageInvisible
        {
            get { return pageInvisibleAction; }
            set
            {
                pageInvisibleAction = value;
                LoadAction(SelectionResolver.NavigateProcess(455610), pageInvisibleAction);
            }
        }

        /// <summary>
        /// With a non-null page, the setter first recomputes Rect from visualRectangle when there
        /// is one. It then copies the page rotation, and finally calls OnPageUpdated. Setting null
        /// only clears the field.
        /// </summary>
        public PdfPage Page
        {
            get
            {
                return page;
            }
            internal set
            {
                page = value;

                if (page != null)
                {
                    if (visualRectangle != null)
                    {
                        // Overwrites whatever Rect the dictionary held with the conversion of
                        // visualRectangle for this page.
                        InsertOptions = FormProvider.ResolveServer(visualRectangle, page);
                    }

                    // The page rotation is inherited only when the annotation's rotation reads 0
                    // and the key from NavigateProcess(820) is absent. For example, a new
                    // annotation on a page rotated 90 gets 90, while one already at 180 keeps 180.
                    if (Rotation == 0 && page.Rotation != 0)
                    {
                        if (cosAnnotation[SelectionResolver.NavigateProcess(820)] == null)
                        {
                            Rotation = page.Rotation;
                        }
                    }

                    OnPageUpdated(page);
                }
            }
        }

        /// <summary>
        /// Replacing the popup links the new one both ways: its dictionary goes under the Popup key
        /// and SearchStream receives this annotation. Assigning null only removes the key.
        /// </summary>
        public PdfPopupAnnotation Popup
        {
            get { return popup; }
            set
            {
                if (popup != null)
                {
                    // The previous popup is handed to DeployContext before it is replaced.
                    popup.DeployContext();
                }

                popup = value;

                if (popup == null)
                {
                    OrderMenu[PdfNames.Popup] = null;
                }
                else
                {
                    OrderMenu[PdfNames.Popup] = popup.OrderMenu;
                    popup.SearchStream(this);
                }
            }
        }

        /// <summary>
        /// The getter reads the entry with 0 as the default and maps negative values into range.
        /// For example, -90 becomes 360 - 90 = 270.
        /// </summary>
        public virtual int Rotation
        {
            get
            {
                int rotation = cosAnnotation.ListActivator(SelectionResolver.NavigateProcess(71943), 0);

                if (rotation < 0)
                {
                    rotation = 360 + rotation;
                }

                return rotation;
            }
            // Only 0, 90, 180 and 270 are accepted. Any other value, such as 45 or -90, throws
            // before the dictionary is touched.
            set
            {
                switch (value)
                {
                    case 90:
                    case 180:
                    case 270:
                    case 0:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(13099));
                }

                cosAnnotation[PdfNames.Rotate] = new PdfCosNumber(value);

                // Keeps an existing appearance in step with the new rotation through its
                // DeployEmulator property.
                if (appearance != null)
                {
                    appearance.DeployEmulator = value;
                }
            }
        }

        /// <summary>
        /// A missing NM entry reads as an empty string. Assigning null removes the entry instead of
        /// storing an empty string.
        /// </summary>
        public string ID
        {
            get
            {
                return cosAnnotation.GetKeyValueAsString(PdfNames.NM, "");
            }
            set
            {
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

        public virtual string Contents
        {
            get
            {
                return cosAnnotation.ReplaceContext(SelectionResolver.NavigateProcess(452235), "");
            }
            set
            {
                // Writes only when the new text differs from the current one, so reassigning the
                // same text leaves the dictionary untouched.
                if (value != Contents)
                {
                    cosAnnotation[PdfNames.Contents] = new PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Dates are stored as strings. ConditionTable.UpdateOptions formats them on write and
        /// ConditionTable.DisableDrive parses them on read, receiving an empty string when the
        /// entry is missing. The setter writes only when the value differs from the parsed current
        /// one.
        /// </summary>
        public DateTime CreationDate
        {
            get
            {
                return ConditionTable.DisableDrive(cosAnnotation.ReplaceContext(SelectionResolver.NavigateProcess(250) , ""));
            }
            set
            {
                if (value != CreationDate)
                {
                    cosAnnotation[PdfNames.CreationDate] = new PdfCosString(ConditionTable.UpdateOptions(value));
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as CreationDate. Reads use the key from SelectionResolver and
        /// writes use PdfNames.ModDate.
        /// </summary>
        public DateTime ModifiedDate
        {
            get
            {
                return ConditionTable.DisableDrive(cosAnnotation.ReplaceContext(SelectionResolver.NavigateProcess(23881), ""));
            }
            set
            {
                if (value != ModifiedDate)
                {
                    cosAnnotation[PdfNames.ModDate] = new PdfCosString(ConditionTable.UpdateOptions(value));
                }
            }
        }

        /// <summary>
        /// The ten flag properties each map to one bit of the number under PdfNames.F: 1, 2, 4, 8,
        /// 16, 32, 64, 128, 256 and 512. GetFlag reads a bit, and FindComponent sets or clears it
        /// without touching the others.
        /// </summary>
        public bool Invisible
        {
            get { return GetFlag(1); }
            set { FindComponent(1, value); }
        }

        public bool Hidden
        {
            get { return GetFlag(2); }
            set { FindComponent(2, value); }
        }

        /// <summary>
        /// This is bit 4, which the parameterless constructor stores as the whole flags value. A
        /// new annotation therefore starts with Print true and every other flag false.
        /// </summary>
        public bool Print
        {
            get { return GetFlag(4); }
            set { FindComponent(4, value); }
        }

        public bool NoZoom
        {
            get { return GetFlag(8); }
            set { FindComponent(8, value); }
        }

        public bool NoRotate
        {
            get { return GetFlag(16); }
            set { FindComponent(16, value); }
        }

        public bool NoView
        {
            get { return GetFlag(32); }
            set { FindComponent(32, value); }
        }

        public bool ReadOnly
        {
            get { return GetFlag(64); }
            set { FindComponent(64, value); }
        }

        public bool Locked
        {
            get { return GetFlag(128); }
            set { FindComponent(128, value); }
        }

        public bool ToggleNoView
        {
            get { return GetFlag(256); }
            set { FindComponent(256, value); }
        }

        public bool LockedContents
        {
            get { return GetFlag(512); }
            set { FindComponent(512, value); }
        }

        /// <summary>
        /// Returns Rect as a PdfStandardRectangle; a missing or non-array entry yields a
        /// default-constructed one. The setter rejects null and puts the corners in order before
        /// storing.
        /// </summary>
        internal virtual PdfStandardRectangle InsertOptions
        {
            get
            {
                PdfCosArray rectArray = cosAnnotation[PdfNames.Rect] as PdfCosArray;

                if (rectArray == null)
                {
                    return new PdfStandardRectangle();
                }

                return new PdfStandardRectangle(rectArray);
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(SelectionResolver.NavigateProcess(625571), SelectionResolver.NavigateProcess(625596));
                }

                // The passed rectangle itself is changed. For example, LLX 50 and URX 10 become
                // LLX 10 and URX 50, and the Y pair is handled the same way.
                if (value.LLX > value.URX)
                {
                    double temp = value.LLX;
                    value.LLX = value.URX;
                    value.URX = temp;
                }

                if (value.LLY > value.URY)
                {
                    double temp = value.LLY;
                    value.LLY = value.URY;
                    value.URY = temp;
                }

                cosAnnotation[PdfNames.Rect] = value.NavigateProcess;
            }
        }

        /// <summary>
        /// With a page attached, the getter recomputes visualRectangle from Rect on every call, so
        /// direct changes to Rect show up. Without a page it returns the stored value.
        /// </summary>
        public virtual PdfVisualRectangle VisualRectangle
        {
            get
            {
                // This assignment also refreshes the cached field, which the Page setter later
                // uses.
                if (page != null)
                {
                    visualRectangle = FormProvider.DisconnectForm(InsertOptions, Page);
                }

                return visualRectangle;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(SelectionResolver.NavigateProcess(625677), SelectionResolver.NavigateProcess(625596));
                }

                // Without a page the value is only stored. The Page setter converts it into Rect
                // once a page is attached.
                visualRectangle = value;

                if (page != null)
                {
                    InsertOptions = FormProvider.ResolveServer(value, page);
                }
            }
        }

        /// <summary>
        /// Assigning the same instance does nothing. A new appearance replaces the whole AP
        /// dictionary and clears hasStandardAppearance. Null removes AP.
        /// </summary>
        public virtual PdfAnnotationAppearance NormalAppearance
        {
            get { return appearance; }
            set
            {
                if (appearance != value)
                {
                    appearance = value;

                    if (appearance != null)
                    {
                        // The new AP dictionary holds only the content stream under PdfNames.N, so
                        // any other entries of the previous AP are dropped.
                        PdfCosDictionary ap = new PdfCosDictionary();
                        ap[PdfNames.N] = appearance.ContentStreamContainer;
                        cosAnnotation[PdfNames.AP] = ap;

                        hasStandardAppearance = false;
                    }
                    else
                    {
                        cosAnnotation[PdfNames.AP] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Flattens without tagging the drawn content with a structure element.
        /// </summary>
        public void Flatten()
        {
            Flatten(null);
        }

        /// <summary>
        /// Draws the annotation into the page content, then removes it from Page.Annotations. The
        /// removal happens even when Hidden, Invisible or NoView is set, in which case nothing is
        /// drawn. Page and its Contents array are used without null checks, so the annotation must
        /// sit on a page whose Contents entry is an array.
        /// </summary>
        public virtual void Flatten(PdfStructureElement structureElement)
        {
            if (Hidden ==false && 
                Invisible == false && 
                NoView == false )
            {
                PdfCosStream cosStream = null;
                bool addStreamToContents = true;
                PdfCosArray contentsCosArray = Page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

                // Searches for a content stream already marked with nextData equal to
                // containerSet. If several carry the mark, the last one is used, and a found
                // stream is not appended again.
                for (int i = 0; i < contentsCosArray.Length; i++)
                {
                    PdfCosStream contentsCosStream = contentsCosArray[i] as PdfCosStream;

                    if (contentsCosStream != null)
                    {
                        if (contentsCosStream.GetKeyValueAsString(PdfCustomNames.nextData, "" ) == PdfCustomNames.containerSet.Value)
                        {
                            cosStream = contentsCosStream;
                            addStreamToContents = false;
                        }
                    }
                }

                // With no marked stream yet, a new one is created and marked, so a later Flatten
                // on the same page finds and reuses it.
                if (cosStream == null)
                {
                    cosStream = new PdfCosStream();
                    cosStream[PdfCustomNames.nextData] = PdfCustomNames.containerSet;
                    cosStream.InternalStream = new PdfBlockStream();
                }

                if (structureElement != null)
                {
                    Page.Graphics.BeginStructureElement(structureElement);
                }

                // A filtered stream is replaced by its decoded data and its Filter entry removed.
                // New drawing is then appended to plain data, and the dictionary no longer names
                // an encoding the data lacks.
                if (cosStream[PdfNames.Filter] != null)
                {
                    cosStream.InternalStream = cosStream.DecodedStream;
                    cosStream[PdfNames.Filter] = null;
                }

                // Writes the annotation into the stream through
                // OutlineSerializer.DisconnectPartition. The call sits between the structure
                // element calls, so the output is tagged when an element is given.
                DisposeTreeNode(cosStream.InternalStream, false, false);

                if (structureElement != null)
                {
                    Page.Graphics.EndStructureElement();
                }

                // Only a newly created stream is added to the Contents array. A reused stream is
                // already in it.
                if (addStreamToContents == true)
                {
                    contentsCosArray.Add(cosStream);
                }
            }

            bool result = Page.Annotations.Remove(this);
        }

        /// <summary>
        /// Calls UpdateAssistant(true) when AP is missing or not a dictionary, or when
        /// overrideExisting is true. Otherwise the existing AP is kept.
        /// </summary>
        public void CreateAppearance(bool overrideExisting)
        {
            if ((cosAnnotation[PdfNames.AP] as PdfCosDictionary == null) || overrideExisting)
            {
                UpdateAssistant(true);
            }
        }

        /// <summary>
        /// Pairs with EndInit around a batch of property changes. JoinDevice uses this order around
        /// AddDirectory.
        /// </summary>
        public void BeginInit()
        {
            isInitialization = true;
        }

        /// <summary>
        /// Clears the flag before calling UpdateAssistant, so the hook sees initialization as
        /// finished.
        /// </summary>
        public void EndInit()
        {
            isInitialization = false;
            UpdateAssistant(true);
        }

        /// <summary>
        /// Builds the wrapper for a dictionary read from a document by comparing its Subtype with
        /// strings from SelectionResolver. The first match wins. A missing or unknown Subtype falls
        /// back to a plain PdfAnnotation with its appearance loaded.
        /// </summary>
        internal static PdfAnnotation SaveStub(PdfCosDictionary cosDictionary)
        {
            PdfAnnotation instance = null;
            string subtype = cosDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            if (subtype == SelectionResolver.NavigateProcess(16870))
            {
                instance = new PdfTextAnnotation(cosDictionary);
            }
            else if (subtype == SelectionResolver.NavigateProcess(17034))
            {
                instance = new PdfRubberStampAnnotation(cosDictionary);
            }
            else if (subtype == SelectionResolver.NavigateProcess(453306))
            {
                instance = new PdfFileAttachmentAnnotation(cosDictionary);
            }
            else if (subtype == SelectionResolver.NavigateProcess(16937))
            {
                instance = new PdfCircleAnnotation(cosDictionary);
            }
            else if (subtype == SelectionResolver.NavigateProcess(16922))
            {
                // This subtype is split by the string under PdfNames.S in the dictionary under
                // PdfNames.BE. A value equal to NavigateProcess(12792) gives the cloud class; a
                // missing dictionary or any other value gives the plain one.
                string borderEffect = "";
                PdfCosDictionary component = cosDictionary[PdfNames.BE] as PdfCosDictionary;

                if (component != null)
                {
                    borderEffect = component.GetKeyValueAsString(PdfNames.S, "");
                }

                if (borderEffect == SelectionResolver.NavigateProcess(12792))
                {
                    instance = new PdfCloudSquareAnnotation(cosDictionary);
                }
                else
                {
                    instance = new PdfSquareAnnotation(cosDictionary);
                }
            }
            else if (subtype == SelectionResolver.NavigateProcess(17047))
            {
                // Ink annotations also get DisposeImage called right after construction.
                instance = new PdfInkAnnotation(cosDictionary);
                (instance as PdfInkAnnotation).DisposeImage();
            }
            else if (subtype == SelectionResolver.NavigateProcess(16911))
            {
                instance = new PdfLineAnnotation(cosDictionary);
            }
            else if (subtype == SelectionResolver.NavigateProcess(16881))
            {
                instance = new PdfLinkAnnotation(cosDictionary);
            }
            else if (subtype == SelectionResolver.NavigateProcess(16952))
            {
                // Four different subtypes all map to PdfTextMarkupAnnotation.
                instance = new PdfTextMarkupAnnotation(cosDictionary);
            }
            else if (subtype == SelectionResolver.NavigateProcess(16973))
            {
                instance = new PdfTextMarkupAnnotation(cosDictionary);
            }
            else if (subtype == SelectionResolver.NavigateProcess(17013))
            {
                instance = new PdfTextMarkupAnnotation(cosDictionary);
            }
            else if (subtype == SelectionResolver.NavigateProcess(16994))
            {
                instance = new PdfTextMarkupAnnotation(cosDictionary);
            }
            else if (subtype == SelectionResolver.NavigateProcess(16892))
            {
                instance = new PdfFreeTextAnnotation(cosDictionary);
            }
            else if (subtype == SelectionResolver.NavigateProcess(74210))
            {
                instance = new PdfScreenAnnotation(cosDictionary);
            }
            else if (subtype == SelectionResolver.NavigateProcess(23649))
            {
                instance = new PdfSoundAnnotation(cosDictionary);
            }
            else if (subtype == SelectionResolver.NavigateProcess(456180))
            {
                instance = new PdfRichMediaAnnotation(cosDictionary);
            }
            else if (subtype == SelectionResolver.NavigateProcess(455645))
            {
                // Uses the same border-effect test as the square case to choose between the cloud
                // and plain polygon classes.
                string borderEffect = "";
                PdfCosDictionary component = cosDictionary[PdfNames.BE] as PdfCosDictionary;

                if (component != null)
                {
                    borderEffect = component.GetKeyValueAsString(PdfNames.S, "");
                }

                if (borderEffect == SelectionResolver.NavigateProcess(12792))
                {
                    instance = new PdfCloudPolygonAnnotation(cosDictionary);
                }
                else
                {
                    instance = new PdfPolygonAnnotation(cosDictionary);
                }
            }
            else if (subtype == SelectionResolver.NavigateProcess(455662))
            {
                instance = new PdfPolylineAnnotation(cosDictionary);
            }
            else if (subtype == SelectionResolver.NavigateProcess(450813))
            {
                instance = new Pdf3DAnnotation(cosDictionary);
            }
            else if (subtype == SelectionResolver.NavigateProcess(449798))
            {
                instance = new PdfRedactionAnnotation(cosDictionary);
            }
            else if (subtype == SelectionResolver.NavigateProcess(17056))
            {
                instance = new PdfPopupAnnotation(cosDictionary);
            }
            else
            {
                // Only the fallback passes true for loading the appearance.
                instance = new PdfAnnotation(cosDictionary, true);
            }
            return instance;
        }

        /// <summary>
        /// Hook called by the Page setter after the rectangle and rotation steps, and only for a
        /// non-null page. The base does nothing.
        /// </summary>
        protected virtual void OnPageUpdated(PdfPage page)
        {
        }

        /// <summary>
        /// Stores a color's components under PdfNames.C, and null removes the entry.
        /// UpdateAssistant(true) runs afterwards in both cases.
        /// </summary>
        internal virtual void EditForm(PdfColor color)
        {
            if (color != null)
            {
                // Only gray, RGB and CMYK color spaces are accepted. Any other color space throws
                // before anything is written.
                if (color.ColorSpace.Type != PdfColorSpaceType.Gray &&
                    color.ColorSpace.Type != PdfColorSpaceType.Rgb &&
                    color.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                {
                    throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(135149), SelectionResolver.NavigateProcess(135172));
                }

                double[] colorComponents = color.ViewTreeNode;
                OrderMenu[PdfNames.C] = new PdfCosArray(colorComponents);
            }
            else
            {
                OrderMenu[PdfNames.C] = null;
            }

            UpdateAssistant(true);
        }

        /// <summary>
        /// Rebuilds a color from the number of components in the PdfNames.C array. One component
        /// gives gray, three give RGB and four give CMYK.
        /// </summary>
        internal virtual PdfColor DisableConfig()
        {
            PdfColor instance = null;
            PdfCosArray colorArray = OrderMenu[PdfNames.C] as PdfCosArray;

            if (colorArray != null)
            {
                double[] colorComponents = colorArray.PublishToolbox();

                switch (colorComponents.Length)
                {
                    case 1:
                        instance = new PdfGrayColor(colorComponents[0]);
                        break;
                    case 3:
                        // RGB components are scaled to bytes with rounding. For example, 0.5
                        // becomes 255 × 0.5 + 0.5 = 128.
                        instance = new PdfRgbColor(
                            (byte)(255 * colorComponents[0] + 0.5),
                            (byte)(255 * colorComponents[1] + 0.5),
                            (byte)(255 * colorComponents[2] + 0.5));
                        break;
                    case 4:
                        instance = new PdfCmykColor(colorComponents[0], colorComponents[1], colorComponents[2], colorComponents[3]);
                        break;
                    // Any other component count, such as 2, leaves the result null, just as a
                    // missing array does.
                    default:
                        break;
                }
            }

            return instance;
        }

        /// <summary>
        /// Delegates to OutlineSerializer.UpdateOptions with this annotation, its dictionary and
        /// true.
        /// </summary>
        internal virtual PdfCosStream DisconnectEditor()
        {
            return OutlineSerializer.UpdateOptions(this, cosAnnotation, true);
        }

        /// <summary>
        /// Hook called with true by EditForm, CreateAppearance and EndInit. The base does nothing,
        /// so only overrides give it an effect.
        /// </summary>
        internal virtual void UpdateAssistant(bool forceUpdate)
        {
        }

        /// <summary>
        /// Loads the normal appearance only when AP is a dictionary whose PdfNames.N entry is a
        /// stream with a BBox. Otherwise appearance keeps its current value. SplitCommand on the
        /// accepted stream is then set to false.
        /// </summary>
        internal virtual void NavigateOptions()
        {
            PdfCosDictionary ap = cosAnnotation[PdfNames.AP] as PdfCosDictionary;

            if (ap != null)
            {
                PdfCosStream normalAppearanceStream = ap[PdfNames.N] as PdfCosStream;

                if (normalAppearanceStream != null)
                {
                    if (normalAppearanceStream[PdfNames.BBox] != null )
                    {
                        appearance = new PdfAnnotationAppearance(normalAppearanceStream);
                        normalAppearanceStream.SplitCommand = false;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the eight trigger fields from AA using the same keys their setters write. A field
        /// keeps its value when its key is absent.
        /// </summary>
        internal virtual void ReplaceContext()
        {
            PdfCosDictionary aa = cosAnnotation[PdfNames.AA] as PdfCosDictionary;

            if (aa != null)
            {
                InitAdditionalAction(aa, SelectionResolver.NavigateProcess(26688), ref mouseEnterAction);
                InitAdditionalAction(aa, SelectionResolver.NavigateProcess(458095), ref mouseLeaveAction);
                InitAdditionalAction(aa, SelectionResolver.NavigateProcess(24223), ref mouseDownAction);
                InitAdditionalAction(aa, SelectionResolver.NavigateProcess(24195), ref mouseUpAction);
                InitAdditionalAction(aa, SelectionResolver.NavigateProcess(455638), ref pageOpenAction);
                InitAdditionalAction(aa, SelectionResolver.NavigateProcess(455552), ref pageCloseAction);
                InitAdditionalAction(aa, SelectionResolver.NavigateProcess(455969), ref pageVisibleAction);
                InitAdditionalAction(aa, SelectionResolver.NavigateProcess(455610), ref pageInvisibleAction);
            }

            // The A entry is read last and overwrites mouseUpAction, so in a loaded dictionary it
            // takes precedence over an AA entry for the same trigger.
            PdfCosDictionary a = cosAnnotation[PdfNames.A] as PdfCosDictionary;

            if (a != null)
            {
                mouseUpAction = PdfAction.CreateAction(a);
            }
        }

        /// <summary>
        /// Only a dictionary value counts. A missing key or a value of another type leaves the ref
        /// argument unchanged.
        /// </summary>
        protected void InitAdditionalAction(PdfCosDictionary aaDictionary, string actionKey, ref PdfAction action)
        {
            PdfCosDictionary aaActionDictionary = aaDictionary[actionKey] as PdfCosDictionary;

            if (aaActionDictionary != null)
            {
                action = PdfAction.CreateAction(aaActionDictionary);
            }
        }

        /// <summary>
        /// Writes the action's CosAction under actionKey, creating AA on first use.
        /// </summary>
        internal void LoadAction(string actionKey, PdfAction action)
        {
            PdfCosDictionary aa;

            if (action != null)
            {
                aa = cosAnnotation[PdfNames.AA] as PdfCosDictionary;

                if (aa == null)
                {
                    aa = new PdfCosDictionary();
                    cosAnnotation[PdfNames.AA] = aa;
                }

                aa[actionKey] = action.CosAction;
            }
            else
            {
                // Null removes the key and, if AA is then empty, removes AA as well. For example,
                // clearing the only trigger leaves no AA entry. With no AA present, nothing
                // happens.
                PdfCosDictionary aa2 = cosAnnotation[PdfNames.AA] as PdfCosDictionary;

                if (aa2 != null)
                {
                    aa2[actionKey] = null;

                    if (aa2.Count == 0)
                    {
                        cosAnnotation[PdfNames.AA] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Passes the annotation, its dictionary and the target stream to
        /// OutlineSerializer.DisconnectPartition. Flatten calls this with both options false.
        /// </summary>
        internal void DisposeTreeNode(Stream stream, bool firstOption, bool secondOption)
        {
            OutlineSerializer.DisconnectPartition(this, cosAnnotation, stream, firstOption, secondOption);
        }

        /// <summary>
        /// Walks every entry of AP and hands each dictionary value to UpdateAppearanceResources
        /// with the same resourceOption. Other values are skipped.
        /// </summary>
        internal void DetachTeltanex(int resourceOption)
        {
            PdfCosDictionary apCosDictionary = cosAnnotation[PdfNames.AP] as PdfCosDictionary;

            if (apCosDictionary != null)
            {
                foreach (string key in apCosDictionary.Keys)
                {
                    // The string key is turned back into a PdfCosName because the dictionary is
                    // indexed by name objects.
                    PdfCosName apStateNameCosObject = PdfNames.GetMatchingName(key);
                    PdfCosDictionary apStateCosDictionary = apCosDictionary[apStateNameCosObject] as PdfCosDictionary;

                    if (apStateCosDictionary != null)
                    {
                        UpdateAppearanceResources(apStateCosDictionary, resourceOption);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a six-number matrix for the annotation's rotation, using Rect's width and height
        /// as offsets. Any rotation not listed gives the identity 1 0 0 1 0 0.
        /// </summary>
        internal PdfCosArray TestForm()
        {
            PdfCosArray matrixCosArray = new PdfCosArray(new double[] { 1, 0, 0, 1, 0, 0 });

            // For example, rotation 90 with width 100 gives 0 1 -1 0 100 0. The value 180 gives -1
            // 0 0 -1 width height, and 270 gives 0 -1 1 0 0 height. Each negative case matches its
            // positive equivalent.
            switch (Rotation)
            {
                case 90:
                case -270:
                {
                    matrixCosArray = new PdfCosArray(new double[] { 0, 1, -1, 0, InsertOptions.Width, 0 } );
                    break;
                }
                case 180:
                case -180:
                {
                    matrixCosArray = new PdfCosArray(new double[] { -1, 0, 0, -1, InsertOptions.Width, InsertOptions.Height });
                    break;
                }
                case 270:
                case -90:
                {
                    matrixCosArray = new PdfCosArray(new double[] { 0, -1, 1, 0, 0, InsertOptions.Height });
                    break;
                }
            }

            return matrixCosArray;
        }

        /// <summary>
        /// One referencesDictionary is shared by every EditAspect call for this appearance entry.
        /// DetachTeltanex calls this method anew for each entry, so each entry gets a fresh one.
        /// </summary>
        private void UpdateAppearanceResources(PdfCosDictionary appearanceDictionary, int resourceOption)
        {
            Dictionary<PdfCosDictionary, PdfCosDictionary> referencesDictionary = new Dictionary<PdfCosDictionary, PdfCosDictionary>();

            // A dictionary whose Subtype equals NavigateProcess(14871) is treated as a single
            // appearance, and only its own Resources are passed on.
            if (appearanceDictionary.GetKeyValueAsString(PdfNames.Subtype, "") == SelectionResolver.NavigateProcess(14871))
            {
                PdfCosDictionary AR = appearanceDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (AR != null)
                {
                    FormProvider.EditAspect(AR, referencesDictionary, resourceOption);
                }
            }
            else
            {
                // Otherwise each key is treated as a state, and the Resources of every
                // dictionary-valued state are passed to EditAspect in turn.
                string[] state = appearanceDictionary.Keys;
                PdfCosName apStateNameCosObject = null;

                for (int i = 0; i < state.Length; i++)
                {
                    apStateNameCosObject = PdfNames.GetMatchingName(state[i]);

                    PdfCosDictionary apStateCosDictionary = appearanceDictionary[apStateNameCosObject] as PdfCosDictionary;

                    if (apStateCosDictionary != null)
                    {
                        PdfCosDictionary AR = apStateCosDictionary[PdfNames.Resources] as PdfCosDictionary;

                        if (AR != null)
                        {
                            FormProvider.EditAspect(AR, referencesDictionary, resourceOption);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A missing or non-number flags entry counts as 0, so every flag reads false. The test
        /// needs all bits of flag set. For example, flags 6 tested with 4 gives 6 &amp; 4 = 4,
        /// which is true.
        /// </summary>
        private bool GetFlag(int flag)
        {
            int flags = 0;

            PdfCosNumber flagsCosNumber = cosAnnotation[PdfNames.F] as PdfCosNumber;

            if (flagsCosNumber != null)
            {
                flags = (int)flagsCosNumber.Value;
            }

            return ((flags & flag) == flag);
        }

        /// <summary>
        /// Sets or clears only the given bit. For example, flags 4 with bit 2 and true becomes 6,
        /// and 6 with bit 4 and false becomes 2. The stored number is cast to int, so only its
        /// integer part survives.
        /// </summary>
        internal void FindComponent(int flag, bool value)
        {
            PdfCosNumber flagsCosNumber = cosAnnotation[PdfNames.F] as PdfCosNumber;

            // Creates the flags number when it is missing so that the bit can be written.
            if (flagsCosNumber == null)
            {
                flagsCosNumber = new PdfCosNumber();
                cosAnnotation[PdfNames.F] = flagsCosNumber;
            }

            int flags = (int)flagsCosNumber.Value;

            if (value == true)
            {
                flags |= flag;
            }
            else
            {
                flags &= ~flag;
            }

            flagsCosNumber.Value = flags;
        }

        /* XFDF */
        internal void SearchToolbar(XmlWriter writer, int pageNumber)
        {
            // The rest is written only when WriteXFDFStartElement has opened an element and
            // returned true. The base returns false, so a plain PdfAnnotation writes nothing.
            if (WriteXFDFStartElement(writer) == true) 
            {
                // The page attribute and the common attributes must come before any child element,
                // because XmlWriter attributes attach to the element still being opened.
                writer.WriteAttributeString(SelectionResolver.NavigateProcess(15658), pageNumber.ToString());
                WriteXFDFAttributes(writer);
                WriteXFDFChildNodes(writer, pageNumber);
                WriteXFDFEndElement(writer);
            }
        }

        /// <summary>
        /// Returning true tells SearchToolbar that an element is open and must be filled and
        /// closed. The base opens nothing.
        /// </summary>
        protected virtual bool WriteXFDFStartElement(XmlWriter xtw)
        {
            return false;
        }

        /// <summary>
        /// Appends a fixed string for each set flag in a fixed order, then writes the ID, the
        /// rectangle and the dates.
        /// </summary>
        protected virtual void WriteXFDFAttributes(XmlWriter xtw)
        {
            string flags = string.Empty;

            if (Invisible)
            {
                flags = SelectionResolver.NavigateProcess(625708) ;
            }

            if (Hidden)
            {
                flags += SelectionResolver.NavigateProcess(625729);
            }

            if (Print)
            {
                flags += SelectionResolver.NavigateProcess(625744);
            }

            if (NoZoom)
            {
                flags += SelectionResolver.NavigateProcess(625757);
            }

            if (NoRotate)
            {
                flags += SelectionResolver.NavigateProcess(625772);
            }

            if (NoView)
            {
                flags += SelectionResolver.NavigateProcess(625791);
            }

            if (ReadOnly)
            {
                flags += SelectionResolver.NavigateProcess(625806);
            }

            if (Locked)
            {
                flags += SelectionResolver.NavigateProcess(625825);
            }

            if (LockedContents)
            {
                flags += SelectionResolver.NavigateProcess(625840);
            }

            if (ToggleNoView)
            {
                flags += SelectionResolver.NavigateProcess(625871);
            }

            // The flags attribute is omitted when no flag is set.
            if (flags != string.Empty)
            {
                xtw.WriteAttributeString(SelectionResolver.NavigateProcess(625898), flags);
            }

            // The ID is always written, as an empty string when NM is missing.
            xtw.WriteAttributeString(SelectionResolver.NavigateProcess(14997), ID);

            PdfStandardRectangle insertOptions = InsertOptions;
            // The rectangle is formatted with the invariant culture, so the decimal separator does
            // not depend on the machine's locale. The values go in LLX, LLY, URX, URY order.
            xtw.WriteAttributeString(SelectionResolver.NavigateProcess(84412),
                string.Format(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(625909), insertOptions.LLX, insertOptions.LLY, insertOptions.URX, insertOptions.URY));

            // A date is skipped when it parses to DateTime.MinValue.
            if (ModifiedDate != DateTime.MinValue)
            {
                xtw.WriteAttributeString(SelectionResolver.NavigateProcess(626018), ConditionTable.UpdateOptions(ModifiedDate));
            }

            if (CreationDate != DateTime.MinValue)
            {
                xtw.WriteAttributeString(SelectionResolver.NavigateProcess(626027), ConditionTable.UpdateOptions(CreationDate));
            }
        }

        /// <summary>
        /// Always writes the contents child, even when Contents is empty.
        /// </summary>
        protected virtual void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            xtw.WriteStartElement(SelectionResolver.NavigateProcess(626052));
            xtw.WriteString(Contents);
            xtw.WriteEndElement();

            // The popup writes its own XFDF element after the contents, using the same page
            // number.
            if (Popup != null)
            {
                Popup.SearchToolbar(xtw, pageNumber);
            }
        }

        /// <summary>
        /// Closes the element opened by WriteXFDFStartElement.
        /// </summary>
        protected void WriteXFDFEndElement(XmlWriter xtw)
        {
            xtw.WriteEndElement();
        }

        /// <summary>
        /// Applies XFDF attributes and child nodes to this annotation. Each attribute is applied
        /// only when present, so absent ones leave current values in place.
        /// </summary>
        internal virtual void AddDirectory(XmlNode xmlNode, XmlNameCache nameCache)
        {
            string pageString;
            string modifiedDateString;
            string flagsString;
            string idString;
            string rectString;
            string creationDateString;

            XmlNode contentsXmlNode;
            XmlNode popupXmlNode;

            if (xmlNode.Attributes.TryGetValue(nameCache.GetName(SelectionResolver.NavigateProcess(15658)), out pageString) == true)
            {
                int pageNumber = -1;

                // The page number is stored only if it parses as an int. Otherwise the entry is
                // left alone.
                if (int.TryParse(pageString, out pageNumber) == true)
                {
                    OrderMenu[PdfNames.Page] = new PdfCosNumber(pageNumber);
                }
            }

            if (xmlNode.Attributes.TryGetValue(nameCache.GetName(SelectionResolver.NavigateProcess(626018)), out modifiedDateString) == true)
            {
                ModifiedDate = ConditionTable.DisableDrive(modifiedDateString);
            }

            // When the flags attribute is present, all ten flags are reassigned from substring
            // tests, so any flag whose test fails is cleared. For example, an attribute matching
            // only the Hidden test sets Hidden and clears the Print bit a new annotation starts
            // with.
            if (xmlNode.Attributes.TryGetValue(nameCache.GetName(SelectionResolver.NavigateProcess(625898)), out flagsString) == true)
            {
                Invisible = flagsString.Contains(SelectionResolver.NavigateProcess(626069) );
                Hidden = flagsString.Contains(SelectionResolver.NavigateProcess(626088)   );
                Print = flagsString.Contains(SelectionResolver.NavigateProcess(626101));
                NoZoom = flagsString.Contains(SelectionResolver.NavigateProcess(626112));
                NoRotate = flagsString.Contains(SelectionResolver.NavigateProcess(626125));
                NoView = flagsString.Contains(SelectionResolver.NavigateProcess(626142));
                ReadOnly = flagsString.Contains(SelectionResolver.NavigateProcess(626155));
                Locked = flagsString.Contains(SelectionResolver.NavigateProcess(626172));
                LockedContents = flagsString.Contains(SelectionResolver.NavigateProcess(626185));
                ToggleNoView = flagsString.Contains(SelectionResolver.NavigateProcess(626214));
            }

            if (xmlNode.Attributes.TryGetValue(nameCache.GetName(SelectionResolver.NavigateProcess(14997)), out idString) == true)
            {
                ID = idString;
            }

            if (xmlNode.Attributes.TryGetValue(nameCache.GetName(SelectionResolver.NavigateProcess(84412)), out rectString) == true)
            {
                // Needs at least four comma-separated values; fewer leave the rectangle as it was.
                // Each value is parsed with the invariant culture, and one that fails to parse
                // becomes 0.
                string[] rectStrings = rectString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                if (rectStrings.Length > 3)
                {
                    PdfStandardRectangle visualSize = InsertOptions;
                    bool ok = double.TryParse(rectStrings[0], NumberStyles.Number, CultureInfo.InvariantCulture, out double left);
                    visualSize.LLX = left;
                    ok = double.TryParse(rectStrings[1], NumberStyles.Number, CultureInfo.InvariantCulture, out double bottom);
                    visualSize.LLY = bottom;
                    ok = double.TryParse(rectStrings[2], NumberStyles.Number, CultureInfo.InvariantCulture, out double right);
                    visualSize.URX = right;
                    ok = double.TryParse(rectStrings[3], NumberStyles.Number, CultureInfo.InvariantCulture, out double top);
                    visualSize.URY = top;
                    // Clearing visualRectangle keeps the Page setter from recomputing Rect from an
                    // older visual rectangle. VisualRectangle rebuilds it from Rect once a page is
                    // set.
                    visualRectangle = null;
                }
            }

            if (xmlNode.Attributes.TryGetValue(nameCache.GetName(SelectionResolver.NavigateProcess(626027)), out creationDateString) == true)
            {
                CreationDate = ConditionTable.DisableDrive(creationDateString);
            }

            // Contents is taken from the child element's text and goes through the Contents
            // setter, which writes only a changed value.
            contentsXmlNode = xmlNode.SelectSingleNode(new string[] { SelectionResolver.NavigateProcess(626052) });

            if (contentsXmlNode != null)
            {
                Contents = contentsXmlNode.Content;
            }

            // A popup child creates a new PdfPopupAnnotation, links it through the Popup setter,
            // then fills it from the child node with the same name cache.
            popupXmlNode = xmlNode.SelectSingleNode(new string[] { SelectionResolver.NavigateProcess(626239) });

            if (popupXmlNode != null)
            {
                Popup = new PdfPopupAnnotation();
                Popup.AddDirectory(popupXmlNode, nameCache);
            }
        }

        /// <summary>
        /// Creates an annotation from an XFDF element by matching its name against strings from
        /// SelectionResolver. An unrecognized name returns null without reading the node.
        /// </summary>
        internal static PdfAnnotation JoinDevice(XmlNode xmlNode, XmlNameCache nameCache)
        {
            PdfAnnotation instance = null;
            string borderEffect;
            string intent;

            string xNodeName = xmlNode.Name.Value;

            if (xNodeName == SelectionResolver.NavigateProcess(68857))
            {
                instance = new PdfTextAnnotation();
            }
            else if (xNodeName == SelectionResolver.NavigateProcess(626250))
            {
                instance = new PdfFreeTextAnnotation();
            }
            else if (xNodeName == SelectionResolver.NavigateProcess(84449))
            {
                instance = new PdfLineAnnotation();
            }
            else if (xNodeName == SelectionResolver.NavigateProcess(85779))
            {
                // The attribute looked up with NavigateProcess(487120) selects the cloud class
                // when it equals NavigateProcess(626402). Any other value gives the plain square,
                // and the polygon branch below applies the same test.
                xmlNode.Attributes.TryGetValue(nameCache.GetName(SelectionResolver.NavigateProcess(487120)), out borderEffect);

                if (borderEffect == SelectionResolver.NavigateProcess(626402))
                {
                    instance = new PdfCloudSquareAnnotation();
                }
                else
                {
                    instance = new PdfSquareAnnotation();
                }
            }
            else if (xNodeName == SelectionResolver.NavigateProcess(84421))
            {
                instance = new PdfCircleAnnotation();
            }
            else if (xNodeName == SelectionResolver.NavigateProcess(84475))
            {
                xmlNode.Attributes.TryGetValue(nameCache.GetName(SelectionResolver.NavigateProcess(487120)), out intent);

                if (intent == SelectionResolver.NavigateProcess(626402))
                {
                    instance = new PdfCloudPolygonAnnotation();
                }
                else
                {
                    instance = new PdfPolygonAnnotation();
                }
            }
            else if (xNodeName == SelectionResolver.NavigateProcess(84458))
            {
                instance = new PdfPolylineAnnotation();
            }
            else if (xNodeName == SelectionResolver.NavigateProcess(626267))
            {
                // The four text markup names share one class and differ only in the TextMarkupType
                // set here.
                instance = new PdfTextMarkupAnnotation();
                (instance as PdfTextMarkupAnnotation).TextMarkupType = PdfTextMarkupAnnotationType.Highlight;
            }
            else if (xNodeName == SelectionResolver.NavigateProcess(85104))
            {
                instance = new PdfTextMarkupAnnotation();
                (instance as PdfTextMarkupAnnotation).TextMarkupType = PdfTextMarkupAnnotationType.Underline;
            }
            else if (xNodeName == SelectionResolver.NavigateProcess(626286))
            {
                instance = new PdfTextMarkupAnnotation();
                (instance as PdfTextMarkupAnnotation).TextMarkupType = PdfTextMarkupAnnotationType.Squiggly;
            }
            else if (xNodeName == SelectionResolver.NavigateProcess(626303))
            {
                instance = new PdfTextMarkupAnnotation();
                (instance as PdfTextMarkupAnnotation).TextMarkupType = PdfTextMarkupAnnotationType.StrikeOut;
            }
            else if (xNodeName == SelectionResolver.NavigateProcess(626322))
            {
                instance = new PdfRubberStampAnnotation();
            }
            else if (xNodeName == SelectionResolver.NavigateProcess(626333))
            {
                instance = new PdfInkAnnotation();
            }
            else if (xNodeName == SelectionResolver.NavigateProcess(626239))
            {
                instance = new PdfPopupAnnotation();
            }
            else if (xNodeName == SelectionResolver.NavigateProcess(626340))
            {
                instance = new PdfFileAttachmentAnnotation();
            }
            else if (xNodeName == SelectionResolver.NavigateProcess(626369))
            {
                instance = new PdfSoundAnnotation();
            }
            else if (xNodeName == SelectionResolver.NavigateProcess(626380))
            {
                instance = new PdfLinkAnnotation();
            }
            else if (xNodeName == SelectionResolver.NavigateProcess(626389))
            {
                instance = new PdfRedactionAnnotation();
            }

            // AddDirectory runs between BeginInit and EndInit. isInitialization is therefore true
            // while attributes are applied, and UpdateAssistant(true) runs once at the end.
            if (instance != null)
            {
                instance.BeginInit();
                instance.AddDirectory(xmlNode, nameCache);
                instance.EndInit();
            }

            return instance;
        }
    }
}
