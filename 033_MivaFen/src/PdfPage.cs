using System;
using System.Collections.Generic;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Filters;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Spatial;
using MivaFen.Uwp;

namespace MivaFen
{
    /// <summary>
    /// Represents a PDF document page.
    /// </summary>
    public class PdfPage : PdfContentStreamContainer
    {
        /// <summary>
        /// Set once IsolateContentStreams has bracketed the existing content with its save and
        /// restore streams, so that bracketing is never added a second time; only that method and
        /// the internal property change it.
        /// </summary>
        private bool contentStreamsIsolated;
        private PdfFixedDocument document;
        private PdfXmpMetadata metadata;
        private PdfAnnotationCollection pageAnnotations;
        private PdfFieldCollection fieldCollection;
        /// <summary>
        /// The graphics that drawing goes to: either backgroundGraphics or foregroundGraphics, or
        /// null before AddContentStream has run and after Save. The Graphics setter and
        /// SetGraphicsPosition switch it between the two.
        /// </summary>
        private PdfPageGraphics graphics;
        /// <summary>
        /// The background stream is inserted first in /Contents, so its drawing is painted under
        /// the existing page content; the foreground stream is appended last, so its drawing is
        /// painted over it.
        /// </summary>
        private PdfPageGraphics backgroundGraphics;
        private PdfPageGraphics foregroundGraphics;
        /// <summary>
        /// mediaBox is always set once construction finishes, because HandleResources or the size
        /// constructor supplies one; cropBox may be null, and wherever the code needs the visible
        /// area it falls back from cropBox to mediaBox.
        /// </summary>
        private PdfStandardRectangle mediaBox;
        private PdfStandardRectangle cropBox;
        private PdfStandardRectangle artBox;
        private PdfStandardRectangle trimBox;
        private PdfStandardRectangle bleedBox;
        private PdfViewportCollection viewportCollection;
        private PdfOptionalContentGroupCollection optionalContents;
        /// <summary>
        /// Filled by HandleMedia from the /O and /C entries of the page's PdfNames.AA dictionary,
        /// and written back there by the OpenAction and CloseAction setters.
        /// </summary>
        private PdfAction openAction;
        private PdfAction closeAction;
        private PdfGroupXObject groupXObject;

        /// <summary>
        /// Builds a page over a dictionary read from a file. graphicsSetting is the bit mask that
        /// AddContentStream reads (1 foreground, 2 background). The two flags decide whether empty
        /// annotation and field collections are created here; without them, Annotations and Fields
        /// stay null.
        /// </summary>
        internal PdfPage(PdfCosDictionaryContainer cosPageObject, int graphicsSetting, bool isAnnotationsDefined, bool isFieldsDefined) : base(cosPageObject)
        {
            // HandleResources must run first: it fills mediaBox and cropBox, which
            // AddContentStream needs to generate the graphics.
            this.HandleResources(this.contentStreamContainer);
            this.HandleMedia();

            if (graphicsSetting > 0)
            {
                // A setting of 0 leaves graphics null; LoadGraphics later runs AddContentStream(3)
                // for a page that belongs to a document.
                this.AddContentStream(graphicsSetting);
            }

            if (isAnnotationsDefined)
            {
                this.pageAnnotations = new PdfAnnotationCollection(this);
            }

            if (isFieldsDefined)
            {
                // The field collection is created with a null argument and given this page through
                // HideRegistry, the same pairing used by the other constructors.
                this.fieldCollection = new PdfFieldCollection(null);
                this.fieldCollection.HideRegistry = this;
            }

            // Only a value that is a PdfCosStream becomes the page metadata; anything else leaves
            // XmpMetadata null.
            PdfCosStream cosMetadata = cosPageObject[PdfNames.Metadata] as PdfCosStream;

            if (cosMetadata != null)
            {
                this.metadata = new PdfXmpMetadata(cosMetadata);
            }

            // Load viewports
            PdfCosArray cosVPRef = cosPageObject[PdfNames.VP] as PdfCosArray;

            if (cosVPRef != null)
            {
                // The viewport collection exists only when the PdfNames.VP entry is an array;
                // otherwise Viewports stays null.
                this.viewportCollection = new PdfViewportCollection(cosVPRef);
            }

            // Every constructor starts with an empty optional content collection; only
            // PrepareOptionalContents fills it, and this constructor does not call it.
            this.optionalContents = new PdfOptionalContentGroupCollection(false);
        }

        /// <summary>
        /// Initializes new instance of PdfPage class with Letter page size.
        /// </summary>
        public PdfPage() : this(PdfPageSize.Letter)
        {
        }

        /// <summary>
        /// Initializes new instance of PdfPage class with specified page size. 
        /// </summary>
        /// <param name="pageSize">Initial size of PdfPage.</param>
        public PdfPage(PdfPageSize pageSize) : base(new PdfCosDictionaryContainer())
        {
            // The foreground graphics exists before MediaBox is assigned below, so that setter,
            // finding no crop box, already calls GenerateServer on it with the new media box.
            foregroundGraphics = new PdfPageGraphics(this, false, false);

            // A new page starts as a minimal dictionary: /Type /Page, an empty /Resources
            // dictionary, and a /Contents array whose only stream belongs to the foreground
            // graphics.
            this.contentStreamContainer[PdfNames.Type] = PdfNames.Page;
            this.contentStreamContainer[PdfNames.Resources] = new PdfCosDictionary();

            PdfCosArray contents = new PdfCosArray();
            this.contentStreamContainer[PdfNames.Contents] = contents;

            contents.Add(foregroundGraphics.Allocate);

            // Letter size in points (8.5 by 11 inches at 72 points per inch) is used when pageSize
            // is null, so new PdfPage(null) gets a media box of [0 0 612 792].
            double pageWidth = 612;
            double pageHeight = 792;

            if (pageSize != null)
            {
                pageWidth = pageSize.Width;
                pageHeight = pageSize.Height;
            }
            this.MediaBox = new PdfStandardRectangle(0, 0, pageWidth, pageHeight);

            // No crop box exists yet, so this generates the graphics against the media box just
            // assigned.
            this.foregroundGraphics.GenerateServer(this.cropBox != null ? this.cropBox : this.mediaBox);

            // New pages get no background graphics, so Graphics is the foreground and
            // SetGraphicsPosition has no effect on them.
            this.graphics = foregroundGraphics;

            this.pageAnnotations = new PdfAnnotationCollection(this);
            this.fieldCollection = new PdfFieldCollection(null);
            this.fieldCollection.HideRegistry = this;

            this.optionalContents = new PdfOptionalContentGroupCollection(false);
        }

        /// <summary>
        /// Initializes a new instance of PdfPage class by copying the specified PdfPage instance.
        /// </summary>
        /// <param name="src">The source PdfPage instance.</param>
        public PdfPage(PdfPage src) : base(null)
        {
            // A null source is rejected before anything is built.
            if (src == null)
            {
                throw new ArgumentNullException("src");
            }

            // The base constructor received null, so the copy gets its own dictionary here. Every
            // entry is taken from the source's JoinResource, and each value is passed through
            // EditView before it is stored.
            this.contentStreamContainer = new PdfCosDictionaryContainer();

            foreach (KeyValuePair<PdfCosName, PdfCosObject> keyValue in src.ContentStreamContainer.JoinResource)
            {
                this.contentStreamContainer[keyValue.Key] = keyValue.Value.EditView();
            }

            // Set media box as viewable area
            if (this.contentStreamContainer[PdfNames.MediaBox] == null && src.MediaBox != null)
            {
                // When no /MediaBox entry came across, the box is written from the source's
                // MediaBox property, so the copy keeps the source's page size.
                this.contentStreamContainer[PdfNames.MediaBox] = src.MediaBox.UnregisterClient;
            }

            if (this.contentStreamContainer[PdfNames.CropBox] == null)
            {
                if (src.CropBox != null)
                {
                    // A crop box is written only when the source has one; a copy of a page without
                    // a crop box has none either, and its visible area is its media box.
                    this.contentStreamContainer[PdfNames.CropBox] = src.CropBox.UnregisterClient;
                }
            }

            if (this.contentStreamContainer[PdfNames.Rotate] == null)
            {
                // When the copied entries lack /Rotate, the source's Rotation value is written,
                // already normalized into the range 0 to 359.
                this.contentStreamContainer[PdfNames.Rotate] = new PdfCosNumber(src.Rotation);
            }

            this.HandleResources(this.contentStreamContainer);
            this.HandleMedia();
            // Setting 3 creates both background and foreground graphics, so a copied page can be
            // drawn under or over its existing content.
            this.AddContentStream(3);

            // Set annotations to page.
            this.pageAnnotations = new PdfAnnotationCollection(this);

            // Set fields to page.
            this.fieldCollection = new PdfFieldCollection(null);
            this.fieldCollection.HideRegistry = this;

            PdfCosStream cosMetadata = contentStreamContainer[PdfNames.Metadata] as PdfCosStream;

            if (cosMetadata != null)
            {
                this.metadata = new PdfXmpMetadata(cosMetadata);
            }

            // Load viewports
            PdfCosArray cosVPRef = contentStreamContainer[PdfNames.VP] as PdfCosArray;

            if (cosVPRef != null)
            {
                this.viewportCollection = new PdfViewportCollection(cosVPRef);
            }

            this.optionalContents = new PdfOptionalContentGroupCollection(false);

            // Load annotations.
            this.SetAnnotations(null);

            // Register source page forms AcroForm dictionary to added annot widgets.
            this.SetAnnotFormsReference(src.Document != null ? src.Document.Form.CosDictionary : new PdfCosDictionary());

            // Add page optional content properties resources.
            PdfCosDictionary OCProperties = src.Document != null && src.Document.OptionalContentProperties != null ? src.Document.OptionalContentProperties.CosOptionalContentCProperties : new PdfCosDictionary();
            // Each copied group takes its state from the source document's default configuration.
            // When the source has no document or no optional content properties, an empty
            // dictionary is passed instead, and every group then defaults to On.
            this.PrepareOptionalContents(OCProperties);
        }

        #region internal

        internal bool ContentStreamsIsolated
        {
            get
            {
                return this.contentStreamsIsolated;
            }

            set
            {
                this.contentStreamsIsolated = value;
            }
        }

        /// <summary>
        /// Reads the page boxes, rotation and transparency group from the page dictionary into the
        /// typed fields. It throws PdfInvalidDataException when /MediaBox or /CropBox has fewer
        /// than 4 entries, while art, trim and bleed arrays of the wrong length are ignored. Boxes
        /// and /Rotate are read through IconTree.RegisterView; /Resources and /Group are read
        /// directly from the dictionary.
        /// </summary>
        private void HandleResources(PdfCosDictionaryContainer cosPage)
        {
            // Load page resources
            PdfCosDictionary cosResources = cosPage[PdfNames.Resources] as PdfCosDictionary;

            // Any /Type entry inside the resources dictionary is cleared.
            if (cosResources != null)
            {
                cosResources[PdfNames.Type] = null;
            }

            // Load page media box
            PdfCosArray cosBox = IconTree.RegisterView(cosPage, PdfNames.MediaBox) as PdfCosArray;

            if (cosBox != null)
            {
                // A length of at least 4 is accepted, so longer arrays pass; CreateBoxRectangle
                // uses only the first four numbers.
                if (cosBox.Length >= 4)
                {
                    this.mediaBox = CreateBoxRectangle(cosBox);
                }
                else
                {
                    throw new PdfInvalidDataException("Invalid page definition. MediaBox array does not have 4 elements.");
                }
            }
            else
            {
                // No media box, supply default
                this.MediaBox = new PdfStandardRectangle(0, 0, 612, 792);
            }

            // The crop box is read after the media box because the clamping below compares against
            // mediaBox.
            PdfCosArray cosCropBox = IconTree.RegisterView(cosPage, PdfNames.CropBox) as PdfCosArray;

            if (cosCropBox != null)
            {
                if (cosCropBox.Length >= 4)
                {
                    cropBox = CreateBoxRectangle(cosCropBox);
                    
                    // The crop box is clamped into the media box one edge at a time. For example,
                    // media [0 0 612 792] and crop [-10 20 700 800] give a crop box of [0 20 612
                    // 792].
                    if (cropBox.LLX < mediaBox.LLX)
                    {
                        cropBox.LLX = mediaBox.LLX;
                    }

                    if (cropBox.LLY < mediaBox.LLY)
                    {
                        cropBox.LLY = mediaBox.LLY;
                    }

                    if (cropBox.URX > mediaBox.URX)
                    {
                        cropBox.URX = mediaBox.URX;
                    }

                    if (cropBox.URY > mediaBox.URY)
                    {
                        cropBox.URY = mediaBox.URY;
                    }
                }
                else
                {
                    throw new PdfInvalidDataException("Invalid page definition. CropBox array does not have 4 elements.");
                }
            }

            PdfCosArray cosArtBox  = IconTree.RegisterView(cosPage, PdfNames.ArtBox) as PdfCosArray;

            if (cosArtBox != null)
            {
                // Art, trim and bleed boxes need exactly four entries. They are built straight
                // from the array, with no zero-size defaults and no clamping to the media box; any
                // other length leaves the field null without an error.
                if (cosArtBox.Length == 4)
                {
                    artBox = new PdfStandardRectangle(cosArtBox);
                }
            }

            PdfCosArray cosTrimBox = IconTree.RegisterView(cosPage, PdfNames.TrimBox) as PdfCosArray;

            if (cosTrimBox != null)
            {
                if (cosTrimBox.Length == 4)
                {
                    trimBox = new PdfStandardRectangle(cosTrimBox);
                }
            }

            PdfCosArray cosBleedBox = IconTree.RegisterView(cosPage, PdfNames.BleedBox) as PdfCosArray;

            if (cosBleedBox != null)
            {
                if (cosBleedBox.Length == 4)
                {
                    bleedBox = new PdfStandardRectangle(cosBleedBox);
                }
            }

            PdfCosNumber cosRotate = IconTree.RegisterView(cosPage, PdfNames.Rotate) as PdfCosNumber;

            if (cosRotate != null)
            {
                // The value is truncated to an integer and normalized into 0 to 359, so 450
                // becomes 90 and -90 becomes 270. A multiple of 90 is kept as stored. Any other
                // value, such as 45, is rewritten as 0 through the Rotation setter, which writes
                // /Rotate into the page dictionary.
                int rotation = (int)cosRotate.Value;
                rotation = rotation % 360;

                if (rotation < 0)
                {
                    rotation += 360;
                }

                switch (rotation)
                {
                    case 0:
                    case 90:
                    case 180:
                    case 270:
                        break;
                    default:
                        this.Rotation = 0;
                        break;
                }
            }

            // Only a direct dictionary under /Group becomes groupXObject, and it is always wrapped
            // as a PdfTransparencyGroup.
            PdfCosDictionary cosPageGroup = cosPage[PdfNames.Group] as PdfCosDictionary;

            if (cosPageGroup != null)
            {
                this.groupXObject = new PdfTransparencyGroup(cosPageGroup);
            }
        }

        /// <summary>
        /// Builds a rectangle from the first four numeric entries of the array. It starts from the
        /// defaults 0, 0, 612, 792, and any slot left unfilled keeps its default.
        /// </summary>
        private PdfStandardRectangle CreateBoxRectangle(PdfCosArray cosBox)
        {
            double[] boxValues = new double[4] { 0.0, 0.0, 612.0, 792.0 };
            int rectValuesIndex = 0;

            for (int i = 0; i < cosBox.Length; i++)
            {
                // Entries that are not PdfCosNumber are skipped rather than counted, so [0 0 /X
                // 500] fills three slots and keeps the default 792 for the fourth, giving [0 0 500
                // 792].
                PdfCosNumber cosNum = cosBox[i] as PdfCosNumber;

                if (cosNum != null)
                {
                    boxValues[rectValuesIndex] = cosNum.Value;
                    rectValuesIndex++;

                    if (rectValuesIndex == boxValues.Length)
                    {
                        break;
                    }
                }
            }

            // A width or height under 0.001 is replaced by the Letter dimension measured from the
            // lower corner. So [100 100 100 500] becomes [100 100 712 500], and [0 0 0 0] becomes
            // [0 0 612 792].
            if (Math.Abs(boxValues[2] - boxValues[0]) < 0.001)
            {
                boxValues[2] = boxValues[0] + 612.0;
            }

            if (Math.Abs(boxValues[3] - boxValues[1]) < 0.001)
            {
                boxValues[3] = boxValues[1] + 792.0;
            }

            return new PdfStandardRectangle(boxValues);
        }

        /// <summary>
        /// Fills optionalContents from the /Properties dictionary of the page resources,
        /// registering each /OCG and /OCMD entry under its resource name. The ON, OFF and Locked
        /// arrays of the dictionary under PdfNames.D inside cosOCProperties set each group's state
        /// through PrepareOptionalContentGroup; a null cosOCProperties, or one lacking that
        /// dictionary, leaves all three arrays null. A page without /Resources or /Properties is
        /// left unchanged.
        /// </summary>
        internal void PrepareOptionalContents(PdfCosDictionary cosOCProperties)
        {
            PdfCosArray cosONRef = null;
            PdfCosArray cosOFFRef = null;
            PdfCosArray cosLockedRef = null;

            if (cosOCProperties != null)
            {
                PdfCosDictionary cosOCDefaulConfig = cosOCProperties[PdfNames.D] as PdfCosDictionary;

                if (cosOCDefaulConfig != null)
                {
                    cosONRef = cosOCDefaulConfig[PdfNames.ON] as PdfCosArray;
                    cosOFFRef = cosOCDefaulConfig[PdfNames.OFF] as PdfCosArray;
                    cosLockedRef = cosOCDefaulConfig[PdfNames.Locked] as PdfCosArray;
                }
            }

            PdfCosDictionary cosPageResources = this.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

            if (cosPageResources != null)
            {
                PdfCosDictionary cosProperies = cosPageResources[PdfNames.Properties] as PdfCosDictionary;

                if (cosProperies != null)
                {
                    // The collection's CloseConnection flag is true for the whole registration
                    // loop and set back to false once every property has been handled.
                    this.optionalContents.CloseConnection = true;

                    foreach (string cosObjectName in cosProperies.Keys)
                    {
                        PdfCosDictionaryContainer cosProperty = cosProperies[cosObjectName] as PdfCosDictionaryContainer;

                        if (cosProperty != null)
                        {
                            // GetKeyValueAsString gives names with their leading slash, hence the
                            // comparisons with "/OCG" and "/OCMD". A property with no /Type gets
                            // the empty default and is skipped, as is any value that is not a
                            // dictionary container.
                            string OCObjectType = cosProperty.GetKeyValueAsString(PdfNames.Type, "");

                            if (OCObjectType == "/OCG")
                            {
                                PdfOptionalContentGroup optionalContentGroup = new PdfOptionalContentGroup((PdfCosDictionary)cosProperty);
                                this.optionalContents.RebuildActivity(cosObjectName, optionalContentGroup);
                                this.PrepareOptionalContentGroup(optionalContentGroup, cosONRef, cosOFFRef, cosLockedRef);
                            }
                            else if (OCObjectType == "/OCMD")
                            {
                                PdfOptionalContentSet optionalContentSet = new PdfOptionalContentSet((PdfCosDictionary)cosProperty);
                                // The set is registered under its name before its members are
                                // read, and registered again under the same name once its member
                                // groups are in place.
                                this.optionalContents.RebuildActivity(cosObjectName, optionalContentSet);
                                PdfCosArray OCGs = cosProperty[PdfNames.OCGs] as PdfCosArray;

                                // An /OCMD without an OCGs array gets no members. Only direct /OCG
                                // dictionaries in the array become members of the set.
                                for (int i = 0; OCGs != null && i < OCGs.Length; i++)
                                {
                                    PdfCosDictionary cosOptionalContentGroupObject = OCGs[i] as PdfCosDictionary;

                                    if (cosOptionalContentGroupObject != null)
                                    {
                                        string cosObjectType = cosOptionalContentGroupObject.GetKeyValueAsString(PdfNames.Type, "");

                                        if (cosObjectType == "/OCG")
                                        {
                                            // Groups found inside an /OCMD are not registered
                                            // under names of their own; they are reached only
                                            // through the set's OptionalContentGroups. They still
                                            // get their default state and lock from the same
                                            // arrays.
                                            PdfOptionalContentGroup optionalContentGroup = new PdfOptionalContentGroup(cosOptionalContentGroupObject);
                                            optionalContentSet.OptionalContentGroups.Add(optionalContentGroup);
                                            this.PrepareOptionalContentGroup(optionalContentGroup, cosONRef, cosOFFRef, cosLockedRef);
                                        }
                                    }
                                }

                                this.optionalContents.RebuildActivity(cosObjectName, optionalContentSet);
                            }
                        }
                    }

                    this.optionalContents.CloseConnection = false;
                }
            }
        }

        /// <summary>
        /// Matches each indirect reference in the configuration arrays against the group
        /// dictionary's OriginalObjectNumber; direct entries in the arrays are ignored. ON is
        /// applied first and OFF second, so a group listed in both ends up Off. A null ON array
        /// turns every group On, while an ON array that omits the group leaves its state as it
        /// already was.
        /// </summary>
        private void PrepareOptionalContentGroup(PdfOptionalContentGroup optionalContentGroup, PdfCosArray cosONRef, PdfCosArray cosOFFRef, PdfCosArray cosLockedRef)
        {
            PdfCosDictionaryContainer cosOptionalContentGroupObject = optionalContentGroup.EnableClient as PdfCosDictionaryContainer;

            if (cosONRef != null)
            {
                for (int i = 0; i < cosONRef.Length; i++)
                {
                    PdfCosIndirectReference cosRef = cosONRef[i] as PdfCosIndirectReference;

                    if (cosRef != null)
                    {
                        // Matching compares object numbers only; generation numbers play no part.
                        if (cosRef.ObjectNumber == cosOptionalContentGroupObject.OriginalObjectNumber)
                        {
                            optionalContentGroup.DefaultState = PdfOptionalContentGroupDefaultState.On;
                        }
                    }
                }
            }
            else
            {
                optionalContentGroup.DefaultState = PdfOptionalContentGroupDefaultState.On;
            }

            if (cosOFFRef != null)
            {
                for (int i = 0; i < cosOFFRef.Length; i++)
                {
                    PdfCosIndirectReference cosRef = cosOFFRef[i] as PdfCosIndirectReference;

                    if (cosRef != null)
                    {
                        if (cosRef.ObjectNumber == cosOptionalContentGroupObject.OriginalObjectNumber)
                        {
                            optionalContentGroup.DefaultState = PdfOptionalContentGroupDefaultState.Off;
                        }
                    }
                }
            }

            // Locked is only ever set to true here, so a group absent from the Locked array keeps
            // its existing value.
            if (cosLockedRef != null)
            {
                for (int i = 0; i < cosLockedRef.Length; i++)
                {
                    PdfCosIndirectReference cosRef = cosLockedRef[i] as PdfCosIndirectReference;

                    if (cosRef != null)
                    {
                        if (cosRef.ObjectNumber == cosOptionalContentGroupObject.OriginalObjectNumber)
                        {
                            optionalContentGroup.Locked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes /Contents an array and adds the page's drawing streams to it according to
        /// graphicsSetting. Bit 2 creates background graphics whose stream is inserted first; bit 1
        /// creates foreground graphics whose stream is appended last. With 3, both are created and
        /// graphics ends on the foreground because that assignment runs second; with 2 alone it is
        /// the background. Each new graphics has its stroke and fill color spaces on RemoveProject
        /// cleared and is generated against the crop box, or the media box when there is none.
        /// </summary>
        internal void AddContentStream(int graphicsSetting)
        {
            PdfCosArray contentsArray = null;

            // A missing /Contents gets a new empty array; otherwise the existing value is tried as
            // an array.
            if (this.contentStreamContainer[PdfNames.Contents] == null)
            {
                contentsArray = new PdfCosArray();
                this.contentStreamContainer[PdfNames.Contents] = contentsArray;
            }
            else
            {
                contentsArray = this.contentStreamContainer["/Contents"] as PdfCosArray;
            }

            // When /Contents holds a single stream or an indirect reference, it becomes the only
            // element of a new array, keeping the existing content ahead of anything appended. Any
            // other non-array value is replaced by an empty array.
            if (contentsArray == null)
            {
                contentsArray = new PdfCosArray();
                PdfCosStream stream = this.contentStreamContainer["/Contents"] as PdfCosStream;

                if (stream != null)
                {
                    contentsArray.Add(stream);
                }
                else
                {
                    PdfCosIndirectReference iref = this.contentStreamContainer["/Contents"] as PdfCosIndirectReference;

                    if (iref != null)
                    {
                        contentsArray.Add(iref);
                    }
                }

                this.contentStreamContainer[PdfNames.Contents] = contentsArray;
            }

            // Streams already in the array that carry the PdfCustomNames.lastData key have
            // SaveConfig called for that key; HandleFields uses the same key to tag its form
            // fields stream.
            for (int i = 0; i < contentsArray.Length; i++)
            {
                PdfCosStream cosContentStream = contentsArray[i] as PdfCosStream;

                if (cosContentStream != null && cosContentStream[PdfCustomNames.lastData] != null)
                {
                    cosContentStream.SaveConfig(PdfCustomNames.lastData);
                }
            }

            // Creation and placement are split into two passes with the same bit tests. Background
            // creation runs first, so with both bits set the foreground assignment to graphics is
            // the one that remains.
            if ((graphicsSetting & 2) == 2)
            {
                this.backgroundGraphics = new PdfPageGraphics(this, true, false);
                this.backgroundGraphics.RemoveProject.StrokeColorSpace = null;
                this.backgroundGraphics.RemoveProject.FillColorSpace = null;
                this.graphics = backgroundGraphics;
            }

            if ((graphicsSetting & 1) == 1)
            {
                this.foregroundGraphics = new PdfPageGraphics(this, false, true);
                this.foregroundGraphics.RemoveProject.StrokeColorSpace = null;
                this.foregroundGraphics.RemoveProject.FillColorSpace = null;
                this.graphics = foregroundGraphics;
            }

            if ((graphicsSetting & 2) == 2)
            {
                // Inserting at index 0 puts the background stream ahead of every existing content
                // stream. For example, [A, B] with setting 3 becomes [background, A, B,
                // foreground].
                contentsArray.Insert(0, this.backgroundGraphics.Allocate);
                this.backgroundGraphics.GenerateServer(this.cropBox != null ? this.cropBox : this.mediaBox);
            }

            if ((graphicsSetting & 1) == 1)
            {
                contentsArray.Add(this.foregroundGraphics.Allocate);
                this.foregroundGraphics.GenerateServer(this.cropBox != null ? this.cropBox : this.mediaBox);
            }
        }

        /// <summary>
        /// Turns the page's /Annots entries into annotation objects in pageAnnotations. resolver is
        /// dereferenced only for indirect references: /Annots itself, one of its entries, or an /AP
        /// entry when incremental view load is on. So the null resolver passed by the copy
        /// constructor is not touched for direct entries. After loading, popup parents and
        /// in-reply-to links are reconnected among the annotations of this page.
        /// </summary>
        internal void SetAnnotations(PaneTree resolver)
        {
            // Load page annotations
            PdfCosArray cosAnnots = this.contentStreamContainer[PdfNames.Annots] as PdfCosArray;

            if (cosAnnots == null)
            {
                PdfCosIndirectReference iref = this.contentStreamContainer[PdfNames.Annots] as PdfCosIndirectReference;

                if (iref != null)
                {
                    cosAnnots = resolver.RebuildDeployment(iref, resolver.CheckEditor, true, "") as PdfCosArray;
                }
            }

            // When no array is found, even after resolving, nothing is loaded and pageAnnotations
            // keeps what it had.
            if (cosAnnots == null)
            {
                return;
            }

            for (int i = 0; i < cosAnnots.Length; i++)
            {
                PdfAnnotation annot = null;
                // Each entry is tried as a direct dictionary first and then as an indirect
                // reference; entries of any other type, and references that do not resolve to a
                // dictionary, are skipped.
                PdfCosDictionary cosAnnot = cosAnnots[i] as PdfCosDictionary;

                if (cosAnnot == null)
                {
                    PdfCosIndirectReference icosAnnot = cosAnnots[i] as PdfCosIndirectReference;

                    if (icosAnnot != null)
                    {
                        cosAnnot = resolver.RebuildDeployment(icosAnnot, resolver.CheckEditor, true, "") as PdfCosDictionary;
                    }
                }

                if (cosAnnot != null)
                {
                    // When the document's QuoteMenuItem has IncrementalViewLoad set, an /AP given
                    // as a reference is resolved through the document's CleanServer and stored
                    // back in its place, and the dictionary is passed to ResolveTeltanex;
                    // otherwise /AP is left as found.
                    if (this.Document != null && this.Document.QuoteMenuItem != null)
                    {
                        if (this.Document.QuoteMenuItem.IncrementalViewLoad)
                        {
                            PdfCosDictionary cosAPStreamsRef = cosAnnot[PdfNames.AP] as PdfCosDictionary;

                            if (cosAPStreamsRef == null)
                            {
                                PdfCosIndirectReference icosAPStreamsRef = cosAnnot[PdfNames.AP] as PdfCosIndirectReference;

                                if (icosAPStreamsRef != null)
                                {
                                    cosAPStreamsRef = this.Document.RemoveDomain.CleanServer.RebuildDeployment(icosAPStreamsRef, resolver.CheckEditor, true, "") as PdfCosDictionary;
                                    cosAnnot[PdfNames.AP] = cosAPStreamsRef;
                                }
                            }

                            if (cosAPStreamsRef != null)
                            {
                                this.Document.RemoveDomain.CleanServer.ResolveTeltanex(cosAPStreamsRef, false, true);
                            }
                        }
                    }

                    // Every loaded annotation dictionary gets /P pointing at this page's
                    // dictionary, including dictionaries that came from another page through the
                    // copy constructor.
                    cosAnnot[PdfNames.P] = this.contentStreamContainer;

                    string annotSubType = cosAnnot.GetKeyValueAsString(PdfNames.Subtype, "");

                    // An entry with no /Subtype and a /Type other than /Annot is treated as a
                    // container. Its direct dictionary kids are spliced in right after it, the
                    // container is removed, and i steps back so the first kid is handled next. For
                    // example, [A, F, B] where F has kids K1 and K2 becomes [A, K1, K2, B],
                    // handled in that order. An entry with no /Subtype but /Type /Annot falls
                    // through and is loaded.
                    if (annotSubType == string.Empty)
                    {
                        if (cosAnnot.GetKeyValueAsString(PdfNames.Type, "") != "/Annot")
                        {
                            PdfCosArray cosKids = cosAnnot[PdfNames.Kids] as PdfCosArray;

                            if (cosKids != null)
                            {
                                int insertAnnotAt = 0;

                                for (int j = 0; j < cosKids.Length; j++)
                                {
                                    PdfCosDictionary kidAnnot = cosKids[j] as PdfCosDictionary;

                                    if (kidAnnot != null)
                                    {
                                        cosAnnots.Insert(i + insertAnnotAt + 1, kidAnnot);
                                        insertAnnotAt++;
                                    }
                                }
                            }

                            cosAnnots.RemoveAt(i);
                            i--;
                            continue;
                        }
                    }

                    // A widget is first looked up in the page's field collection through
                    // RemoveProject; if that returns null, a field is built from the dictionary
                    // and its first widget is used. A field with no widgets, or a page with no
                    // field collection, leaves annot null, so the entry is loaded as a plain
                    // annotation below.
                    if (annotSubType == "/Widget" && this.fieldCollection != null)
                    {
                        annot = this.fieldCollection.RemoveProject(cosAnnot);

                        if (annot == null)
                        {
                            PdfField field = XmlFileSerializer.RegisterView(cosAnnot, false, true);

                            if (field.Widgets.Count > 0)
                            {
                                annot = field.Widgets[0];
                            }
                        }
                    }

                    if (annot == null)
                    {
                        // PdfAnnotation.ClearFunction builds the object for every entry not taken
                        // as a widget.
                        annot = PdfAnnotation.ClearFunction(cosAnnot);
                    }

                    this.pageAnnotations.Add(annot);
                    cosAnnot.IncreaseAssistant = false;
                }
            }

            // Update popup parents.
            for (int i = 0; i < this.pageAnnotations.Count; i++)
            {
                // A popup's /Parent is matched by reference against the UpdateQueue of each
                // annotation on this page, so only a parent loaded here is found. The first match
                // wins, and an unmatched popup keeps its Parent unchanged. The scan is quadratic
                // in the number of annotations.
                if (this.pageAnnotations[i].Type == PdfAnnotationType.Popup)
                {
                    PdfPopupAnnotation popup = this.pageAnnotations[i] as PdfPopupAnnotation;

                    if (popup.UpdateQueue[PdfNames.Parent] != null)
                    {
                        for (int j = 0; j < this.pageAnnotations.Count; j++)
                        {
                            if (popup.UpdateQueue[PdfNames.Parent] == this.pageAnnotations[j].UpdateQueue)
                            {
                                popup.Parent = this.pageAnnotations[j];
                                break;
                            }
                        }
                    }
                }
            }

            // Update IRT parents.
            for (int i = 0; i < this.pageAnnotations.Count; i++)
            {
                // Markup annotations get InReplyTo the same way: the PdfNames.IRT entry is matched
                // by reference against the UpdateQueue of the page's annotations.
                PdfMarkupAnnotation markupAnnot = this.pageAnnotations[i] as PdfMarkupAnnotation;

                if (markupAnnot != null)
                {
                    if (markupAnnot.UpdateQueue[PdfNames.IRT] != null)
                    {
                        for (int j = 0; j < this.pageAnnotations.Count; j++)
                        {
                            if (markupAnnot.UpdateQueue[PdfNames.IRT] == this.pageAnnotations[j].UpdateQueue)
                            {
                                markupAnnot.InReplyTo = this.pageAnnotations[j];
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads openAction and closeAction from the /O and /C entries of the page's PdfNames.AA
        /// dictionary. A missing dictionary or entry leaves the field untouched, because
        /// ComposeAction assigns only when it finds a dictionary.
        /// </summary>
        internal void HandleMedia()
        {
            PdfCosDictionary cosAAs = this.contentStreamContainer[PdfNames.AA] as PdfCosDictionary;

            if (cosAAs != null)
            {
                this.ComposeAction(cosAAs, "/O", ref this.openAction);
                this.ComposeAction(cosAAs, "/C", ref this.closeAction);
            }
        }

        /// <summary>
        /// The field is passed by ref so one helper can fill either action; an entry that is not a
        /// direct dictionary leaves it unchanged.
        /// </summary>
        private void ComposeAction(PdfCosDictionary cosAAs, string aKey, ref PdfAction action)
        {
            PdfCosDictionary cosActionDictionary = cosAAs[aKey] as PdfCosDictionary;

            if (cosActionDictionary != null)
            {
                action = PdfAction.CreateAction(cosActionDictionary);
            }
        }

        /// <summary>
        /// Writes or removes one entry of the PdfNames.AA dictionary. A null action clears the
        /// entry and drops the dictionary itself once it is empty, so clearing both the open and
        /// close actions leaves no empty dictionary behind. A non-null action creates the
        /// dictionary on demand and stores action.CosAction under aKey.
        /// </summary>
        internal void SetAdditionalAction(string aKey, PdfAction action)
        {
            if (action == null)
            {
                PdfCosDictionary cosAAs = this.contentStreamContainer[PdfNames.AA] as PdfCosDictionary;

                if (cosAAs != null)
                {
                    cosAAs[aKey] = null;

                    if (cosAAs.Count == 0)
                    {
                        this.contentStreamContainer[PdfNames.AA] = null;
                    }
                }
            }
            else
            {
                PdfCosDictionary cosAAs = this.contentStreamContainer[PdfNames.AA] as PdfCosDictionary;

                if (cosAAs == null)
                {
                    cosAAs = new PdfCosDictionary();
                    this.contentStreamContainer[PdfNames.AA] = cosAAs;
                }

                cosAAs[aKey] = action.CosAction;
            }
        }

        /// <summary>
        /// Rebinds widget annotations to fields of the given form dictionary. For each widget,
        /// XmlFileSerializer.CloseConnection yields a field dictionary. That dictionary gets
        /// /AcroForm set to cosForm and is turned into a PdfField; the field's first widget then
        /// replaces the annotation, and the field joins fieldCollection. Widgets for which no field
        /// dictionary comes back stay as they were. CloseConnection on the collection is true only
        /// for the length of the loop.
        /// </summary>
        internal void SetAnnotFormsReference(PdfCosDictionary cosForm)
        {
            this.fieldCollection.CloseConnection = true;

            for (int i = 0; i < this.pageAnnotations.Count; i++)
            {
                if (this.pageAnnotations[i].UpdateQueue.JoinForm("/Subtype", "") == "/Widget")
                {
                    PdfCosDictionary cosField = XmlFileSerializer.CloseConnection(this.pageAnnotations[i].UpdateQueue, cosForm);

                    if (cosField != null)
                    {
                        cosField[PdfNames.AcroForm] = cosForm;
                        PdfField field = XmlFileSerializer.RegisterView(cosField, true, true);
                        // Replacing at index i keeps the annotation order unchanged.
                        this.pageAnnotations[i] = field.Widgets[0];
                        this.fieldCollection.Add(field);
                    }
                }
            }

            this.fieldCollection.CloseConnection = false;
        }

        /// <summary>
        /// Draws visible form field widgets into one content stream and removes every widget from
        /// the page, so the fields become part of the page content. The stream is either one
        /// already in /Contents whose PdfCustomNames.lastData value equals pathInstance's value, or
        /// a new stream tagged that way and starting with a "% Form fields layer" comment line.
        /// ignoreVisibility is passed on to each widget's DisableAssembly.
        /// </summary>
        internal void HandleFields(bool ignoreVisibility)
        {
            PdfCosStream cosNewContentStreamAnnotations = null;
            bool isNewStreamCreated = true;

            if (this.ContentStreamContainer != null)
            {
                PdfCosArray cosContents = this.contentStreamContainer[PdfNames.Contents] as PdfCosArray;

                // Find an existing form fields stream.
                for (int i = 0; i < cosContents.Length; i++)
                {
                    PdfCosStream cosStream = cosContents[i] as PdfCosStream;

                    if (cosStream != null)
                    {
                        // If more than one stream carries the tag, the loop keeps the last one in
                        // the array.
                        if (cosStream.GetKeyValueAsString(PdfCustomNames.lastData, "") == PdfCustomNames.pathInstance.Value)
                        {
                            cosNewContentStreamAnnotations = cosStream;
                            isNewStreamCreated = false;
                        }
                    }
                }

                if (cosNewContentStreamAnnotations == null)
                {
                    cosNewContentStreamAnnotations = new PdfCosStream();
                    cosNewContentStreamAnnotations[PdfCustomNames.lastData] = PdfCustomNames.pathInstance;
                    cosNewContentStreamAnnotations.InternalStream = new PdfBlockStream();
                    ControlFactory.UnregisterClient(cosNewContentStreamAnnotations.InternalStream, "% Form fields layer\r\n");
                }

                bool createContentStream = false;

                // i advances only past non-widgets, because removing a widget shifts the next
                // annotation into slot i. A widget whose Visibility is Visible or 0 is drawn
                // first; every other widget is removed without being drawn.
                for (int i = 0; i < this.pageAnnotations.Count;)
                {
                    PdfFieldWidget widget = this.pageAnnotations[i] as PdfFieldWidget;

                    if (widget != null)
                    {
                        if (widget.Visibility  == PdfFieldWidgetVisibility.Visible || widget.Visibility  == 0)
                        {
                            widget.DisableAssembly(cosNewContentStreamAnnotations.InternalStream, ignoreVisibility, true);
                            createContentStream = true;
                        }

                        this.pageAnnotations.Remove(widget);
                    }
                    else
                    {
                        i++;
                    }
                }

                // The field collection is emptied to match the annotation list, which now holds no
                // widgets.
                this.fieldCollection.Clear();

                // A new stream is added to /Contents only if at least one widget was drawn into
                // it; a reused tagged stream is already there.
                if (createContentStream && isNewStreamCreated)
                {
                    cosContents.Add(cosNewContentStreamAnnotations);
                }

                // The stream is compressed through Filter.Allocate and marked FlateDecode, and its
                // tag is cleared, so a later call starts a fresh stream instead of reusing this
                // one.
                cosNewContentStreamAnnotations.InternalStream = Filter.Allocate(cosNewContentStreamAnnotations.InternalStream);
                cosNewContentStreamAnnotations[PdfNames.Filter] = PdfNames.FlateDecode;
                cosNewContentStreamAnnotations[PdfCustomNames.lastData] = null;
            }
        }

        /// <summary>
        /// Hands writeFlags on in two steps. Widget parent dictionaries from NavigateNode, when
        /// there are any, go through IconTree.CloseConnection with a fresh lookup table. Then each
        /// annotation's DeleteProject receives the same flags. A page whose annotations were
        /// released by Save skips the second step.
        /// </summary>
        internal void PrepareForSave(int writeFlags)
        {
            PdfCosDictionary cosWidgetParents = this.NavigateNode();

            if (cosWidgetParents != null)
            {
                Dictionary<PdfCosDictionary, PdfCosDictionary> resolveTable = new Dictionary<PdfCosDictionary, PdfCosDictionary>();
                IconTree.CloseConnection(cosWidgetParents, resolveTable, writeFlags);
            }

            if (this.pageAnnotations != null)
            {
                for (int i = 0; i < this.pageAnnotations.Count; i++)
                {
                    this.pageAnnotations[i].DeleteProject(writeFlags);
                }
            }
        }

        /// <summary>
        /// Both overrides work on the stream of the graphics currently selected, so the result
        /// depends on whether graphics points at the background or the foreground.
        /// </summary>
        internal override void ConnectDrive()
        {
            SolutionCollection.GenerateServer(this.graphics.Allocate.InternalStream);
        }

        /// <summary>
        /// The visible box passed on is the crop box, or the media box when there is none, together
        /// with the normalized rotation.
        /// </summary>
        internal override void BatchBuildDatabase()
        {
            SolutionCollection.BuildAction(this.graphics.Allocate.InternalStream);
            PdfStandardRectangle visibleBox = this.cropBox != null ? this.cropBox : this.mediaBox;
            SolutionCollection.BatchBuildDrive(this.graphics.Allocate.InternalStream, visibleBox.LLX, visibleBox.LLY, visibleBox.URX, visibleBox.URY, this.Rotation);
        }

        /// <summary>
        /// Optional content is looked up by resource name in the page's own collection, the one
        /// PrepareOptionalContents fills.
        /// </summary>
        internal override PdfOptionalContentBase DisablePane(string name)
        {
            return this.OptionalContentGroups[name];
        }

        /// <summary>
        /// Walks the XObject dictionary of a resources dictionary, clears every entry whose stream
        /// has /Subtype /Image, and recurses into the /Resources of each stream reached.
        /// visitedStreams records each stream the first time it is seen. A stream shared by several
        /// resource dictionaries, or one that reaches itself through its own resources, is handled
        /// only once, so the recursion ends. Entries that are not direct streams are left alone.
        /// </summary>
        private void RemoveSavedImages(PdfCosDictionary cosResources, Dictionary<PdfCosStream, bool> visitedStreams)
        {
            PdfCosDictionary cosXObjs = cosResources[PdfNames.XObject] as PdfCosDictionary;

            if (cosXObjs != null)
            {
                foreach (string s in cosXObjs.Keys)
                {
                    PdfCosStream cosXObjStream = cosXObjs[s] as PdfCosStream;

                    if (cosXObjStream != null)
                    {
                        if (!visitedStreams.ContainsKey(cosXObjStream))
                        {
                            visitedStreams[cosXObjStream] = true;

                            if (cosXObjStream.GetKeyValueAsString(PdfNames.Subtype, "") == "/Image")
                            {
                                cosXObjs[s] = null;
                            }

                            PdfCosDictionary cosXObjResources = cosXObjStream[PdfNames.Resources] as PdfCosDictionary;

                            if (cosXObjResources != null)
                            {
                                this.RemoveSavedImages(cosXObjResources, visitedStreams);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Brackets the existing content with a stream holding " q\n" at the start of /Contents and
        /// one holding " Q\n" at the end. The q and Q graphics state operators keep state changes
        /// made by the existing content from carrying into streams added later. It runs at most
        /// once per page, and it first wraps a single stream or indirect reference in an array, as
        /// AddContentStream does.
        /// </summary>
        internal void IsolateContentStreams()
        {
            if (!this.contentStreamsIsolated)
            {
                this.contentStreamsIsolated = true;

                PdfCosArray cosContents = this.contentStreamContainer[PdfNames.Contents] as PdfCosArray;

                if (cosContents == null)
                {
                    cosContents = new PdfCosArray();
                    PdfCosStream cosStream = this.contentStreamContainer[PdfNames.Contents] as PdfCosStream;

                    if (cosStream != null)
                    {
                        cosContents.Add(cosStream);
                    }
                    else
                    {
                        PdfCosIndirectReference iref = this.contentStreamContainer[PdfNames.Contents] as PdfCosIndirectReference;

                        if (iref != null)
                        {
                            cosContents.Add(iref);
                        }
                    }

                    this.contentStreamContainer[PdfNames.Contents] = cosContents;
                }

                // Save graphics state before existing content.
                PdfCosStream cosSaveState = new PdfCosStream();
                cosSaveState.InternalStream = new PdfBlockStream();
                ControlFactory.UnregisterClient(cosSaveState.InternalStream, " q\n");
                cosContents.Insert(0, cosSaveState);

                // Restore graphics state after existing content.
                PdfCosStream cosRestoreState = new PdfCosStream();
                cosRestoreState.InternalStream = new PdfBlockStream();
                ControlFactory.UnregisterClient(cosRestoreState.InternalStream, " Q\n");
                ControlFactory.HideRegistry(cosRestoreState, this.cropBox != null ? this.cropBox : this.mediaBox);
                cosContents.Add(cosRestoreState);
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the PDF dictionary object representing the PDF page.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                // This is the live dictionary every setter writes to. Changes made through it show
                // up in getters that read the dictionary, such as Rotation, UserUnit and TabOrder,
                // but not in the box getters, which return cached fields.
                return this.contentStreamContainer;
            }
        }

        /// <summary>
        /// Gets the document, which contains this page.
        /// </summary>
        public PdfFixedDocument Document
        {
            // Set internally. While it is null, LoadGraphics does nothing and Save, SaveImages and
            // SaveGraphics throw.
            get
            { 
                return this.document; 
            }

            internal set 
            { 
                this.document = value; 
            }
        }

        /// <summary>
        /// Gets or sets XMP metadata of the page.
        /// </summary>
        public PdfXmpMetadata XmpMetadata
        {
            get
            {
                return metadata;
            }

            // The typed value and the /Metadata entry are kept together: a non-null value stores
            // its ClearStub in the dictionary, and null clears the entry.
            set
            {
                metadata = value;

                if (metadata != null)
                {
                    contentStreamContainer[PdfNames.Metadata] = metadata.ClearStub;
                }
                else
                {
                    this.contentStreamContainer[PdfNames.Metadata] = null;
                }
            }
        }

        /// <summary>
        /// Gets collection of annotations placed on the page.
        /// </summary>
        public PdfAnnotationCollection Annotations
        {
            // Null when the loading constructor was told no annotations exist, and after Save.
            get
            { 
                return this.pageAnnotations; 
            } 
        }

        /// <summary>
        /// Gets collection of form fields placed on the page.
        /// </summary>
        public PdfFieldCollection Fields
        {
            // Null when the loading constructor was told no fields exist, and after Save;
            // HandleFields empties it.
            get 
            { 
                return this.fieldCollection; 
            }
        }

        /// <summary>
        /// Gets or sets graphics where all the drawings are located.
        /// </summary>
        public PdfPageGraphics Graphics
        {
            get
            {
                return graphics;
            }

            // The only effect is to drop the background graphics. When the current graphics is the
            // background and null is assigned, drawing switches to the foreground and
            // backgroundGraphics is released. Any other assignment is ignored.
            internal set
            {
                if (graphics == backgroundGraphics)
                {
                    if (value == null)
                    {
                        graphics = foregroundGraphics;
                        backgroundGraphics = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the predefined size type of the page.
        /// </summary>
        public PdfPageSize PageSize
        {
            // The size is matched on the crop box when there is one, otherwise on the media box,
            // with no swap for rotation.
            get
            {
                PdfStandardRectangle rect = cropBox;

                if (rect == null)
                {
                    rect = mediaBox;
                }

                return PdfPageSize.GetPredefinedPageSize(rect.Width, rect.Height);
            }

            // Keeps the media box's lower-left corner, resizes from it and writes /MediaBox. It
            // then resets the crop box to a copy of the new media box; going through the CropBox
            // setter regenerates the graphics. For example, media [10 10 622 802] with a 500 by
            // 700 size becomes [10 10 510 710], and the crop box becomes the same.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "PageSize cannot be set to null.");
                }

                if (mediaBox == null)
                {
                    mediaBox = new PdfStandardRectangle(0, 0, value.Width, value.Height);
                }
                else
                {
                    mediaBox = new PdfStandardRectangle(mediaBox.LLX, mediaBox.LLY, mediaBox.LLX + value.Width, mediaBox.LLY + value.Height);
                }

                contentStreamContainer[PdfNames.MediaBox] = mediaBox.UnregisterClient;

                this.CropBox = new PdfStandardRectangle(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY);
            }
        }

        /// <summary>
        /// Gets the visible area of the page as intersection of Crop Box and Media Box.
        /// </summary>
        public PdfStandardRectangle VisibleBox
        {
            // When both boxes exist, the result is their intersection; an intersection with zero
            // width or height falls back to [0 0 612 792], not to the media box. With no crop box,
            // the mediaBox object itself is returned.
            get
            {
                PdfStandardRectangle resultValue = null;
                PdfStandardRectangle cropBoxValue = this.cropBox;
                PdfStandardRectangle mediaBoxValue = this.mediaBox;

                if (cropBoxValue != null && mediaBoxValue != null)
                {
                    resultValue = PdfStandardRectangle.Intersect(cropBoxValue, mediaBoxValue);

                    if (resultValue.Width == 0 || resultValue.Height == 0)
                    {
                        resultValue = new PdfStandardRectangle(0, 0, 612, 792);
                    }
                }
                else if (cropBoxValue == null)
                {
                    resultValue = mediaBoxValue;
                }
                else
                {
                    resultValue = cropBoxValue;
                }

                return resultValue;
            }
        }

        /// <summary>
        /// Gets or sets Media Box of page.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        public PdfStandardRectangle MediaBox
        {
            get
            {
                return mediaBox;
            }

            // Null throws. A different object replaces the field and is written to /MediaBox;
            // assigning the same object skips that write. The graphics are regenerated only when
            // there is no crop box, since otherwise the crop box defines the visible area.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("MediaBox", "MediaBox cannot be null.");
                }

                if (mediaBox != value)
                {
                    mediaBox = value;
                    this.ContentStreamContainer[PdfNames.MediaBox] = mediaBox.UnregisterClient;
                }

                if (this.cropBox == null)
                {
                    if (this.backgroundGraphics != null)
                    {
                        this.backgroundGraphics.GenerateServer(this.mediaBox);
                    }

                    if (this.foregroundGraphics != null)
                    {
                        this.foregroundGraphics.GenerateServer(this.mediaBox);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets Crop Box of page.
        /// </summary>
        public PdfStandardRectangle CropBox
        {
            get
            {
                return this.cropBox;
            }

            // Null calls SaveConfig for the /CropBox key and clears the field, which makes the
            // media box the visible area; a different non-null object is stored and written as
            // /CropBox. Either way both graphics are regenerated against the resulting visible
            // box, even when the same object is assigned again.
            set
            {
                if (value == null)
                {
                    this.ContentStreamContainer.SaveConfig("/CropBox");
                    this.cropBox = value;
                }
                else if (this.cropBox != value)
                {
                    this.cropBox = value;
                    this.ContentStreamContainer[PdfNames.CropBox] = this.cropBox.UnregisterClient;
                }

                if (this.backgroundGraphics != null)
                {
                    this.backgroundGraphics.GenerateServer(this.cropBox != null ? this.cropBox : this.mediaBox);
                }

                if (this.foregroundGraphics != null)
                {
                    this.foregroundGraphics.GenerateServer(this.cropBox != null ? this.cropBox : this.mediaBox);
                }
            }
        }

        /// <summary>
        /// Gets or sets Art Box of page.
        /// </summary>
        public PdfStandardRectangle ArtBox
        {
            get
            {
                return this.artBox;
            }

            // Same pattern as CropBox, but without touching the graphics: null calls SaveConfig
            // for the key and clears the field, and a different object is stored and written to
            // the dictionary.
            set
            {
                if (value == null)
                {
                    this.ContentStreamContainer.SaveConfig("/ArtBox");
                    this.artBox = value;
                }
                else if (this.artBox != value)
                {
                    this.artBox = value;
                    this.ContentStreamContainer[PdfNames.ArtBox] = this.artBox.UnregisterClient;
                }
            }
        }

        /// <summary>
        /// Gets or sets Trim Box of page.
        /// </summary>
        public PdfStandardRectangle TrimBox
        {
            get
            {
                return this.trimBox;
            }

            // Same pattern as ArtBox, for the /TrimBox key.
            set
            {
                if (value == null)
                {
                    this.ContentStreamContainer.SaveConfig("/TrimBox");
                    this.trimBox = value;
                }
                else if (this.trimBox != value)
                {
                    this.trimBox = value;
                    this.ContentStreamContainer[PdfNames.TrimBox] = this.trimBox.UnregisterClient;
                }
            }
        }

        /// <summary>
        /// Gets or sets Bleed Box of page.
        /// </summary>
        public PdfStandardRectangle BleedBox
        {
            get
            {
                return this.bleedBox;
            }

            // Same pattern as ArtBox, for the /BleedBox key.
            set
            {
                if (value == null)
                {
                    this.ContentStreamContainer.SaveConfig("/BleedBox");
                    this.bleedBox = value;
                }
                else if (this.bleedBox != value)
                {
                    this.bleedBox = value;
                    this.ContentStreamContainer[PdfNames.BleedBox] = bleedBox.UnregisterClient;
                }
            }
        }

        /// <summary>
        /// Gets or sets width of the visible area of the page.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public double Width
        {
            // Measured on the crop box, or on the media box when there is none, and taken from the
            // box height whenever the normalized rotation is neither 0 nor 180. For example, a 612
            // by 792 box rotated 90 has Width 792.
            get
            {
                int rot = Math.Abs(this.Rotation);
                PdfStandardRectangle cb = this.CropBox;

                if (cb == null)
                {
                    cb = this.MediaBox;
                }

                switch (rot)
                {
                    case 0:
                    case 180:
                        return cb.Width;
                    default:
                        return cb.Height;
                }
            }

            set
            {
                // Zero and negative widths are rejected before anything changes.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("Width");
                }

                int rot = Math.Abs(this.Rotation);
                bool alt = rot == 90 || rot == 270;

                // A copy of the crop box, or of the media box when there is none, is edited: the
                // media box is changed only through the explicit line below, and CropBox, which
                // compares by reference, stores the new box.
                PdfStandardRectangle cb = this.CropBox ?? mediaBox;
                cb = new PdfStandardRectangle(cb.LLX, cb.LLY, cb.URX, cb.URY);

                // On a page rotated 90 or 270, the visual width runs along the box height, so both
                // heights are set; at 0 or 180, both widths are. For example, rotation 270 and
                // value 500 set cb.Height and mediaBox.Height to 500.
                if (alt)
                {
                    cb.Height = value;
                    this.mediaBox.Height = value;
                }
                else
                {
                    cb.Width = value;
                    this.mediaBox.Width = value;
                }

                // The media box was changed in place, so it is written here directly; assigning it
                // through MediaBox would find the same object and skip the write.
                this.ContentStreamContainer[PdfNames.MediaBox] = this.mediaBox.UnregisterClient;

                this.CropBox = cb;
            }
        }

        /// <summary>
        /// Gets or sets height of the visible area of the page.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public double Height
        {
            // Mirrors Width: the box height, or the box width when the rotation is neither 0 nor
            // 180.
            get
            {
                int rot = Math.Abs(this.Rotation);
                PdfStandardRectangle cb = this.CropBox;

                if (cb == null)
                {
                    cb = this.MediaBox;
                }

                switch (rot)
                {
                    case 0:
                    case 180:
                        return cb.Height;
                    default:
                        return cb.Width;
                }
            }

            // Mirrors the Width setter with the axes exchanged: on a page rotated 90 or 270, the
            // width of both boxes changes.
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("Height");
                }

                int rot = Math.Abs(this.Rotation);
                bool alt = rot == 90 || rot == 270;

                PdfStandardRectangle cb = this.CropBox ?? mediaBox;
                cb = new PdfStandardRectangle(cb.LLX, cb.LLY, cb.URX, cb.URY);

                if (alt)
                {
                    cb.Width = value;
                    this.mediaBox.Width = value;
                }
                else
                {
                    cb.Height = value;
                    this.mediaBox.Height = value;
                }

                this.ContentStreamContainer[PdfNames.MediaBox] = this.mediaBox.UnregisterClient;

                this.CropBox = cb;
            }
        }
        

        /// <summary>
        /// Gets or sets page rotation.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public int Rotation
        {
            // Reads /Rotate through IconTree.RegisterView, treating a missing or non-numeric value
            // as 0. The value is truncated to an integer and normalized into 0 to 359, so -90
            // reads as 270 and 720 as 0. It is not rounded to a multiple of 90; HandleResources
            // rewrites such values to 0 when a page is built from a dictionary.
            get
            {
                int rotation = 0;

                PdfCosNumber cosRotate = IconTree.RegisterView(contentStreamContainer, PdfNames.Rotate) as PdfCosNumber;

                if (cosRotate != null)
                {
                    rotation = (int)cosRotate.Value;
                }

                rotation = rotation % 360;

                if (rotation < 0)
                {
                    rotation += 360;
                }

                return rotation;
            }

            // Only the exact values 0, 90, 180 and 270 are accepted; 360 and -90 throw, even
            // though the getter would normalize them. The entry is written, and the graphics
            // regenerated, only when the value differs from the current normalized rotation.
            set
            {
                switch (value)
                {
                    case 0:
                    case 90:
                    case 180:
                    case 270:
                        // Correct value, no exception
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("Rotation");
                }

                if (this.Rotation != value)
                {
                    this.ContentStreamContainer[PdfNames.Rotate] = new PdfCosNumber(value);

                    if (this.backgroundGraphics != null)
                    {
                        this.backgroundGraphics.GenerateServer(this.cropBox != null ? this.cropBox : this.mediaBox);
                    }

                    if (this.foregroundGraphics != null)
                    {
                        this.foregroundGraphics.GenerateServer(this.cropBox != null ? this.cropBox : this.mediaBox);
                    }
                }
            }
        }

        /// <summary>
        /// Gets user unit (scale factor) of the page.
        /// </summary>
        public double UserUnit
        {
            // Defaults to 1 when the entry is absent or not a number. A negative stored value also
            // reads as 1, while a stored 0 is returned as 0. The setter accepts only positive
            // values.
            get
            {
                double userUnits = 1;

                PdfCosNumber cosUserUnit = IconTree.RegisterView(this.contentStreamContainer, PdfNames.UserUnit) as PdfCosNumber;

                if (cosUserUnit != null)
                {
                    userUnits = cosUserUnit.Value;
                }

                if (userUnits < 0)
                {
                    userUnits = 1;
                }

                return userUnits;
            }

            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("UserUnit");
                }

                this.ContentStreamContainer[PdfNames.UserUnit] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets viewport collection of the page.
        /// </summary>
        public PdfViewportCollection Viewports
        {
            get
            {
                return this.viewportCollection;
            }

            set
            {
                this.viewportCollection = value;

                if (this.viewportCollection != null)
                {
                    // A collection is stored as its UnregisterClient value under PdfNames.VP; null
                    // clears that entry.
                    this.CosDictionary[PdfNames.VP] = this.viewportCollection.UnregisterClient;
                }
                else
                {
                    this.CosDictionary[PdfNames.VP] = null;
                }
            }
        }

        /// <summary>
        /// Gets the optional content groups collection of the page.
        /// </summary>
        public PdfOptionalContentGroupCollection OptionalContentGroups
        {
            get
            {
                return this.optionalContents;
            }

            // Replacing the collection does not touch the page dictionary.
            internal set
            {
                this.optionalContents = value;
            }
        }

        /// <summary>
        /// Gets or sets tab order for annotations on a page.
        /// </summary>
        public PdfPageTabOrder TabOrder
        {
            // A missing /Tabs entry, or an unrecognised one, reads as Row, the same as an explicit
            // /R.
            get 
            {
                PdfPageTabOrder value = PdfPageTabOrder.Row;
                string bValue = this.CosDictionary.GetKeyValueAsString(PdfNames.Tabs, "");

                switch (bValue)
                {
                    case "/R":
                        value = PdfPageTabOrder.Row;
                        break;
                    case "/C":
                        value = PdfPageTabOrder.Column;
                        break;
                    case "/S":
                        value = PdfPageTabOrder.Structure;
                        break;
                    case "/A":
                        value = PdfPageTabOrder.Annotations;
                        break;
                    case "/W":
                        value = PdfPageTabOrder.Widgets;
                        break;
                }

                return value;
            }

            // A value outside the five known members leaves newVal null, which clears /Tabs;
            // reading it back then gives Row.
            set
            {
                string newVal = null;

                switch (value)
                {
                    case PdfPageTabOrder.Row: newVal = "/R"; break;
                    case PdfPageTabOrder.Column: newVal = "/C"; break;
                    case PdfPageTabOrder.Structure: newVal = "/S"; break;
                    case PdfPageTabOrder.Annotations: newVal = "/A"; break;
                    case PdfPageTabOrder.Widgets: newVal = "/W"; break;
                }

                this.CosDictionary[PdfNames.Tabs] = newVal != null ?  new PdfCosName(newVal) : null;
            }
        }

        /// <summary>
        /// Gets or sets the action, that is performed when this page becomes active.
        /// </summary>
        public PdfAction OpenAction
        {
            get 
            {   
                return this.openAction; 
            }

            // The field and the /O entry are updated together; null removes the entry, along with
            // the PdfNames.AA dictionary once that is empty.
            set 
            { 
                this.openAction = value;
                this.SetAdditionalAction("/O", this.openAction);
            }
        }

        /// <summary>
        /// Gets or sets the action, that is performed when this page no longer becomes active.
        /// </summary>
        public PdfAction CloseAction
        {
            get 
            {   
                return this.closeAction; 
            }

            // Same as OpenAction, for the /C entry.
            set 
            { 
                this.closeAction = value;
                this.SetAdditionalAction("/C", this.closeAction);
            }
        }

        /// <summary>
        /// Gets or sets group XObject defining content group.
        /// </summary>
        public PdfGroupXObject Group
        {
            get
            {
                return this.groupXObject;
            }

            // Null clears /Group; otherwise the group's UnregisterClient value is stored there.
            set
            {
                this.groupXObject = value;
                this.CosDictionary[PdfNames.Group] = this.groupXObject != null ? this.groupXObject.UnregisterClient : null;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Loads graphics content for manipulating with page graphics operations.
        /// </summary>
        /// <param name="enableAllOperations">Indicates whether to load all graphics operations, including inline images.</param>
        public void LoadGraphics(bool enableAllOperations)
        {
            // Does nothing for a page without a document or one whose graphics already exist.
            // Otherwise it resolves an indirect /Contents through the document's CleanServer with
            // its SecurityHandler, and resolves each indirect element of the contents array only
            // when enableAllOperations is true. It then adds background and foreground streams
            // with AddContentStream(3), and resolves /Resources and passes it to ResolveTeltanex.
            if (this.document == null)
            {
                return;
            }

            if (this.Graphics == null)
            {
                PdfCosIndirectReference iContents = this.contentStreamContainer["/Contents"] as PdfCosIndirectReference;

                if (iContents != null)
                {
                    // The resolved object replaces the reference in the dictionary, so the array
                    // check below and AddContentStream see it directly.
                    PdfCosObject teltanex = this.document.RemoveDomain.CleanServer.RebuildDeployment(iContents, this.document.SecurityHandler, true, "");
                    this.contentStreamContainer[PdfNames.Contents] = teltanex;
                }

                PdfCosArray cosContents = this.contentStreamContainer["/Contents"] as PdfCosArray;

                if (cosContents != null && enableAllOperations)
                {
                    for (int i = 0; i < cosContents.Length; i++)
                    {
                        iContents = cosContents[i] as PdfCosIndirectReference;

                        if (iContents != null)
                        {
                            cosContents[i] = this.document.RemoveDomain.CleanServer.RebuildDeployment(iContents, this.document.SecurityHandler, true, "");
                        }
                    }
                }

                this.AddContentStream(3);

                PdfCosDictionary cosResources = this.contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

                if (cosResources == null)
                {
                    PdfCosIndirectReference iResources = this.contentStreamContainer[PdfNames.Resources] as PdfCosIndirectReference;

                    if (iResources != null)
                    {
                        cosResources = this.document.RemoveDomain.CleanServer.RebuildDeployment(iResources, this.document.SecurityHandler, true, "") as PdfCosDictionary;
                        this.contentStreamContainer[PdfNames.Resources] = cosResources;
                    }
                }

                if (cosResources != null)
                {
                    this.document.RemoveDomain.CleanServer.ResolveTeltanex(cosResources, false, true);
                }
            }
        }

        /// <summary>
        /// Gets the collection of all the fonts used on the page.
        /// </summary>
        /// <param name="includeEmbeddedFont">Include embedded fonts into a list of fonts.</param>
        /// <param name="includeNonEmbeddedFonts">Include non-embedded fonts into a list of fonts.</param>
        /// <returns>A collection of fonts.</returns>
        public HashSet<PdfCosDictionary> GetPageFonts(bool includeEmbeddedFont, bool includeNonEmbeddedFonts)
        {
            // The result is filled by FormDesigner.UnregisterClient into a new empty set; a
            // HashSet holds each font dictionary object once, even when several resources point at
            // it.
            HashSet<PdfCosDictionary> fonts = new HashSet<PdfCosDictionary>();
            return FormDesigner.UnregisterClient(this, includeEmbeddedFont, includeNonEmbeddedFonts, fonts);
        }

        /// <summary>
        /// Replaces /Contents with one Flate-compressed stream holding the data of every stream in
        /// the array, in order, with a space after each. The space keeps the last operator of one
        /// stream from running into the first token of the next, for example Q and q joining as Qq.
        /// A /Contents that is not an array is left as it is.
        /// </summary>
        internal void MergeContentStreams()
        {
            PdfCosArray cosContents = this.CosDictionary[PdfNames.Contents] as PdfCosArray;

            if (cosContents != null)
            {
                PdfBlockStream cloneStream = new PdfBlockStream();

                for (int i = 0; i < cosContents.Length; i++)
                {
                    PdfCosStream cosContentStream = cosContents[i] as PdfCosStream;

                    // DecodedStream is used, so compressed streams are joined as plain data and
                    // the whole result is compressed once.
                    cosContentStream.DecodedStream.WriteTo(cloneStream);
                    cloneStream.WriteByte(32); // space character to separate content streams.
                }

                PdfCosStream cosNewContent = new PdfCosStream();
                cosNewContent.InternalStream = Filter.Allocate(cloneStream);
                cosNewContent[PdfNames.Filter] = PdfNames.FlateDecode;

                this.CosDictionary[PdfNames.Contents] = cosNewContent;
            }
        }

        /// <summary>
        /// Sets the position of the drawn graphics on the page.
        /// </summary>
        /// <param name="graphicsPosition">Graphics position enumeration.</param>
        public void SetGraphicsPosition(PdfPageGraphicsPosition graphicsPosition)
        {
            // Only a page with background graphics can switch. OverExistingPageContent selects the
            // foreground and any other value selects the background; without background graphics
            // the call does nothing.
            if (this.backgroundGraphics != null)
            {
                this.graphics = graphicsPosition == PdfPageGraphicsPosition.OverExistingPageContent ? this.foregroundGraphics : this.backgroundGraphics;
            }
        }

        /// <summary>
        /// Saves the page in a document.
        /// </summary>
        /// <exception cref="InvalidOperationException">Page is not included in the document to be saved or save was not initiated properly.</exception>
        public void Save()
        {
            // Writes this page and the objects collected from it into the document's save in
            // progress, then releases the page's annotations, fields and graphics. It requires a
            // document and a save started by BeginSave; afterwards Annotations, Fields and
            // Graphics are null, and image XObjects are cleared from the resources.
            if (this.document == null)
            {
                throw new InvalidOperationException("The page must be included in a document before it can be saved.");
            }

            if (this.document.ResolveTemplate == null)
            {
                throw new InvalidOperationException("Save procedure must be initiated using PdfDocument.BeginSave before saving the page.");
            }

            // Isolation comes before collection, so the added save and restore streams are already
            // in /Contents when the objects are gathered.
            this.IsolateContentStreams();

            if (this.document.ResolveTemplate.ExtractResource != null)
            {
                this.document.ResolveTemplate.ExtractResource.ExtractResource(document, false);
            }

            // Every collected object gets its number, starting from the template's SelectLine,
            // before any object is written. UnregisterStub then receives the last number used, and
            // SelectLine is moved past it once writing is done.
            Dictionary<DockingPaneList, bool> collectedObjects = this.document.RemoveDomain.UncheckAssembly.AttachDevice(this.contentStreamContainer);

            long objectNumber = this.document.ResolveTemplate.SelectLine;

            foreach (DockingPaneList cp in collectedObjects.Keys)
            {
                objectNumber = cp.AssignObjectNumber(document.ResolveTemplate, objectNumber);
            }

            document.ResolveTemplate.UnregisterStub(objectNumber - 1);
            PdfCosDictionaryContainer cosStream = null;

            foreach (KeyValuePair<DockingPaneList, bool> cosPair in collectedObjects)
            {
                cosStream = cosPair.Key as PdfCosDictionaryContainer;

                // Skip saving page objects, it is already written
                if (cosStream == null || cosStream[PdfCustomNames.colorInitialized] == null)
                {
                    cosPair.Key.Write(document.ResolveTemplate, cosPair.Key.Number);
                }
            }

            document.ResolveTemplate.SelectLine = objectNumber;

            // From here on Annotations, Fields and Graphics return null, unless LoadGraphics
            // rebuilds the graphics.
            this.pageAnnotations = null;
            this.fieldCollection = null;

            this.backgroundGraphics = null;
            this.foregroundGraphics = null;
            this.graphics = null;

            // /Parent and /Resources are read before UncheckConnection and written back after it,
            // together with /Type /Page, so the saved page still holds those three entries.
            PdfCosDictionary cosResources = this.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            PdfCosObject cosParent = this.ContentStreamContainer[PdfNames.Parent];
            
            this.contentStreamContainer.UncheckConnection(); // avoid exceptions when saving the same page twice.

            this.ContentStreamContainer[PdfNames.Parent] = cosParent;
            this.ContentStreamContainer[PdfNames.Resources] = cosResources;
            this.ContentStreamContainer[PdfNames.Type] = PdfNames.Page;

            // Image XObjects are cleared from the resources, including those nested in other
            // XObjects' resources, using a fresh visited table.
            if (cosResources != null)
            {
                Dictionary<PdfCosStream, bool> resolver = new Dictionary<PdfCosStream, bool>();
                this.RemoveSavedImages(cosResources, resolver);
                resolver.Clear();
            }
        }

        /// <summary>
        /// Saves only images used by the page. First initiate document save, and call this method before calling PdfDocument.EndSave
        /// </summary>
        public void SaveImages()
        {
            // Same preconditions as Save. Every stream entry of the page's XObject dictionary,
            // whatever its subtype, contributes the objects AttachDevice collects from it; entries
            // that are not direct streams are skipped. All of them are numbered and written, and
            // then their stream data is dropped; the page dictionary itself is not written.
            if (this.document == null)
            {
                throw new InvalidOperationException("The page must be included in a document before images can be saved.");
            }

            if (this.document.ResolveTemplate == null)
            {
                throw new InvalidOperationException("Save procedure must be initiated using PdfDocument.BeginSave before saving the images.");
            }

            List<DockingPaneList> resolveImageReference = new List<DockingPaneList>();

            PdfCosDictionary cosResources = ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

            // Just add all images to save
            if (cosResources != null)
            {
                PdfCosDictionary cosXObjs = cosResources[PdfNames.XObject] as PdfCosDictionary;

                if (cosXObjs != null)
                {
                    foreach (string s in cosXObjs.Keys)
                    {
                        PdfCosStream cosImageStream = cosXObjs[s] as PdfCosStream;

                        if (cosImageStream != null)
                        {
                            foreach (KeyValuePair<DockingPaneList, bool> po in this.document.RemoveDomain.UncheckAssembly.AttachDevice(cosImageStream))
                            {
                                resolveImageReference.Add(po.Key);
                            }
                        }
                    }
                }
            }

            // Get object number
            long objectNumber = this.document.ResolveTemplate.SelectLine;

            for (int i = 0; i < resolveImageReference.Count; i++)
            {
                objectNumber = resolveImageReference[i].AssignObjectNumber(document.ResolveTemplate, objectNumber);
            }

            // As in Save, UnregisterStub gets the last number assigned, and SelectLine is moved
            // past it after writing.
            document.ResolveTemplate.UnregisterStub(objectNumber - 1);

            for (int i = 0; i < resolveImageReference.Count; i++)
            {
                resolveImageReference[i].Write(this.document.ResolveTemplate, resolveImageReference[i].Number);
            }

            this.document.ResolveTemplate.SelectLine = objectNumber;

            // Only the collected objects that are streams have their InternalStream dropped.
            for (int i = 0; i < resolveImageReference.Count; i++)
            {
                PdfCosStream cosImageStream = resolveImageReference[i] as PdfCosStream;

                if (cosImageStream != null)
                {
                    cosImageStream.InternalStream = null; // releases memory
                }
            }
        }

        /// <summary>
        /// Saves contents of page graphics.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        public void SaveGraphics()
        {
            // Same preconditions as Save. Writes the content streams that already carry a /Filter
            // entry: they are numbered first through CheckEditor, then written with SelectView,
            // and their data is dropped. Unfiltered streams and non-stream elements are skipped,
            // and the page must have a /Contents array.
            if (this.document == null)
            {
                throw new InvalidOperationException("The page must be included in a document before images can be saved.");
            }

            if (this.document.ResolveTemplate == null)
            {
                throw new InvalidOperationException("Save procedure must be initiated using PdfDocument.BeginSave before saving the images.");
            }

            long objectNumber = this.document.ResolveTemplate.SelectLine;

            PdfCosArray cosContents = ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            for (int i = 0; i < cosContents.Length; i++)
            {
                PdfCosStream cosStream = cosContents[i] as PdfCosStream;

                if (cosStream != null)
                {
                    if (cosStream[PdfNames.Filter] != null)
                    {
                        // The second loop applies the same /Filter test, so the streams numbered
                        // here are exactly the ones written below.
                        objectNumber = cosStream.CheckEditor(document.ResolveTemplate, objectNumber);
                    }
                }
            }

            document.ResolveTemplate.UnregisterStub(objectNumber - 1);

            for (int i = 0; i < cosContents.Length; i++)
            {
                PdfCosStream cosStream = cosContents[i] as PdfCosStream;

                if (cosStream != null)
                {
                    if (cosStream[PdfNames.Filter] != null)
                    {
                        cosStream.SelectView(this.document.ResolveTemplate, cosStream.RemoveDomain);
                        cosStream.InternalStream = null; // releases memory
                    }
                }
            }

            this.document.ResolveTemplate.SelectLine = objectNumber;
        }

        /// <summary>
        /// Converts visual point (display coordinate system - point on a page at point (0, 0) of page media box) to unrotated standard coordinate system point;
        /// </summary>
        /// <param name="point">Visual (or viewport) coordinate system point.</param>
        /// <returns>Unified standard coordinate system point.</returns>
        public PdfPoint ConvertVisualPointToStandardPoint(PdfPoint point)
        {
            return IconTree.UnregisterClient(point, this);
        }

        /// <summary>
        /// Converts unrotated standard coordinate system point to visual point (display coordinate system - point on a page at point (0, 0) of page media box);
        /// </summary>
        /// <param name="point">Standard coordinate system point.</param>
        /// <returns>Visual (or viewport) coordinate system point.</returns>
        public PdfPoint ConvertStandardPointToVisualPoint(PdfPoint point)
        {
            return IconTree.ConnectDatabase(point, this);
        }

        /// <summary>
        /// Converts visual rectangle (display coordinate system - rectange on a page at rectangle (0, 0) of page media box) to unrotated normalized standard coordinate system rectangle;
        /// </summary>
        /// <param name="visualRectangle">Visual (or viewport) coordinate system rectangle.</param>
        /// <returns>Unified standard coordinate system rectangle.</returns>
        public PdfStandardRectangle ConvertVisualRectangleToStandardRectangle(PdfVisualRectangle visualRectangle)
        {
            // A null visual rectangle gives null. The top-left and bottom-right corners are
            // converted separately and then ordered with Min and Max, because after rotation
            // either converted corner can end up lower or further left. So the result always has
            // its lower-left corner below and left of its upper-right corner.
            if (visualRectangle == null)
            {
                return null;
            }

            PdfPoint l = this.ConvertVisualPointToStandardPoint(new PdfPoint(visualRectangle.Left, visualRectangle.Top));
            PdfPoint r = this.ConvertVisualPointToStandardPoint(new PdfPoint(visualRectangle.Left + visualRectangle.Width, visualRectangle.Top + visualRectangle.Height));
            return new PdfStandardRectangle(Math.Min(l.X, r.X), Math.Min(l.Y, r.Y), Math.Max(l.X, r.X), Math.Max(l.Y, r.Y));
        }

        /// <summary>
        /// Converts standard rectangle (math coordinate system) to visual space.
        /// </summary>
        /// <param name="standardRectangle">standard rectangle in a math coordinate space.</param>
        /// <returns>Visual (or viewport) coordinate system rectangle.</returns>
        public PdfVisualRectangle ConvertStandardRectangleToVisualRectangle(PdfStandardRectangle standardRectangle)
        {
            // The two converted corners give the position as their smaller coordinates and the
            // size as absolute differences, so a rotated result still has non-negative width and
            // height. For example, corners converting to (300, 100) and (100, 400) give a
            // rectangle at (100, 100) of size 200 by 300.
            PdfPoint l = this.ConvertStandardPointToVisualPoint(standardRectangle.LL);
            PdfPoint r = this.ConvertStandardPointToVisualPoint(standardRectangle.UR);
            return new PdfVisualRectangle(Math.Min(l.X, r.X), Math.Min(l.Y, r.Y), Math.Abs(r.X - l.X), Math.Abs(r.Y - l.Y));
        }

        #endregion
    }
}
