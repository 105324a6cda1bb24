/*
 * Wraps one page dictionary and keeps typed fields for its boxes, rotation, actions, metadata,
 * viewports, optional content, annotations and fields. Each public setter writes its value
 * straight back into that dictionary. Loading reads the boxes (LoadBoxes) and the page actions
 * (DetachSymbol) first, so that RebuildDatabase can register new graphics streams against the
 * crop-or-media box. Drawing goes through `graphics`, which points at a background stream placed
 * first in Contents or a foreground stream placed last. Save numbers and writes the page's object
 * graph through the document's ListEditor, then drops the in-memory collections and graphics and
 * keeps only Parent, Resources and Type in the dictionary.
 */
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
using MivaFen.Xamarin.Android;
using System;
using System.Collections.Generic;

namespace MivaFen
{
    /// <summary>
    /// Represents page object of Pdf document.
    /// </summary>
    public class PdfPage : PdfContentStreamContainer
    {
        #region Members

        /// <summary>
        /// Set to true the first time BatchBuildCondition runs, so the start and end blocks are
        /// added to Contents only once. DeleteBuilder reads and writes this flag.
        /// </summary>
        private bool contentWrapped = false;
        /// <summary>
        /// The owning document, assigned through the internal Document setter. While it is null,
        /// LoadGraphics does nothing, and Save, SaveImages and SaveGraphics throw
        /// InvalidOperationException.
        /// </summary>
        private PdfFixedDocument document = null;
        private PdfXmpMetadata xmpMetadata = null;
        private PdfAnnotationCollection annotations = null;
        private PdfFieldCollection fields = null;
        /// <summary>
        /// The surface handed out by the Graphics property. It refers to backgroundGraphics, to
        /// foregroundGraphics, or is null. It is null when a page is loaded with flags 0 and after
        /// Save.
        /// </summary>
        private PdfPageGraphics graphics = null;
        /// <summary>
        /// Created only when RebuildDatabase sees bit value 2. Its stream is inserted at index 0 of
        /// Contents, so whatever is drawn into it is painted beneath the existing page content.
        /// </summary>
        private PdfPageGraphics backgroundGraphics = null;
        /// <summary>
        /// Created by the public constructors, or by RebuildDatabase when it sees bit value 1. Its
        /// stream is appended to the end of Contents, so what is drawn into it is painted over the
        /// existing content.
        /// </summary>
        private PdfPageGraphics foregroundGraphics = null;
        private PdfStandardRectangle mediaBox = null;
        /// <summary>
        /// Null means the page has no crop box. Throughout the class, `cropBox ?? mediaBox` is used
        /// as the effective page area for graphics registration, PageSize and BatchBuildCondition.
        /// </summary>
        private PdfStandardRectangle cropBox = null;
        private PdfStandardRectangle artBox = null;
        private PdfStandardRectangle trimBox = null;
        private PdfStandardRectangle bleedBox = null;
        /// <summary>
        /// Stays null unless the dictionary holds a VP array, or the Viewports setter assigns a
        /// collection.
        /// </summary>
        private PdfViewportCollection viewports = null;
        private PdfOptionalContentGroupCollection optionalContentGroups = null;
        /// <summary>
        /// Together with closeAction, this mirrors one entry of the page's AA dictionary.
        /// DetachSymbol loads both, and HidePage writes them back when the public properties are
        /// set.
        /// </summary>
        private PdfAction openAction = null;
        private PdfAction closeAction = null;
        private PdfGroupXObject group = null;

        #endregion Members

        #region Constructors and Destructors

        /// <summary>
        /// The loading constructor. In flags, bit value 1 requests a foreground graphics stream and
        /// bit value 2 a background one. With flags 0, no graphics are created and Graphics stays
        /// null until LoadGraphics builds both. enableAnnotations and enableFields decide whether
        /// the collections exist at all.
        /// </summary>
        internal PdfPage(PdfCosDictionaryContainer dictionary, int flags, bool enableAnnotations, bool enableFields) : base(dictionary)
        {
            // The boxes must be read before RebuildDatabase runs, because it registers each new
            // graphics stream with `cropBox ?? mediaBox`. Both would still be null without this
            // step.
            this.LoadBoxes(this.ContentStreamContainer);

            this.DetachSymbol();

            if (flags > 0)
            {
                this.RebuildDatabase(flags);
            }

            if (enableAnnotations)
            {
                this.annotations = new PdfAnnotationCollection(this);
            }

            if (enableFields)
            {
                // The field collection is built with a null argument, and this page is then
                // attached through QuoteSolution, the same way in all three constructors.
                this.fields = new PdfFieldCollection(null);
                this.fields.QuoteSolution = this;
            }

            // Only a direct stream is wrapped as XMP metadata. An indirect reference or any other
            // value leaves xmpMetadata null.
            PdfCosStream metadata = dictionary[PdfNames.Metadata] as PdfCosStream;

            if (metadata != null)
            {
                this.xmpMetadata = new PdfXmpMetadata(metadata);
            }

            PdfCosArray vp = dictionary[PdfNames.VP] as PdfCosArray;

            if (vp != null)
            {
                this.viewports = new PdfViewportCollection(vp);
            }

            // The collection starts empty. EditView fills it from the page's Properties resources
            // when that method is called.
            this.optionalContentGroups = new PdfOptionalContentGroupCollection(false);
        }

        /// <summary>
        /// Creates instance of the PdfPage class.
        /// Initializes new instance of PdfPage class using Letter
        /// page size (8.5 x 11 inch).
        /// </summary>
        public PdfPage() : this(PdfPageSize.Letter) { }

        /// <summary>
        /// Creates instance of the PdfPage class specifying the page size.
        /// </summary>
        /// <param name="pageSize">The size of the new page.</param>
        public PdfPage(PdfPageSize pageSize) : base(new PdfCosDictionaryContainer())
        {
            // The foreground surface is created first because its NavigateRegistry stream becomes
            // the single entry of the new Contents array.
            this.foregroundGraphics = new PdfPageGraphics(this, false, false);

            // Builds the minimal page dictionary: the page Type, an empty Resources dictionary,
            // and a Contents array holding the foreground stream.
            this.ContentStreamContainer[PdfNames.Type] = PdfNames.Page;
            this.ContentStreamContainer[PdfNames.Resources] = new PdfCosDictionary();
            PdfCosArray contents = new PdfCosArray();
            this.ContentStreamContainer[PdfNames.Contents] = contents;
            contents.Add(this.foregroundGraphics.NavigateRegistry);

            // The defaults are Letter size in points at 72 per inch: 8.5 × 72 = 612 wide and 11 ×
            // 72 = 792 high. They are used when pageSize is null.
            double width = 612d;
            double height = 792d;

            if (pageSize != null)
            {
                width = pageSize.Width;
                height = pageSize.Height;
            }

            // Assigning through the MediaBox property also writes the array into the dictionary.
            // Because cropBox is still null, the property registers the box with
            // foregroundGraphics.
            this.MediaBox = new PdfStandardRectangle(0d, 0d, width, height);

            this.foregroundGraphics.RegisterTreeNode(this.cropBox ?? this.mediaBox);
            // A new page has only a foreground surface. SetGraphicsPosition therefore leaves
            // graphics unchanged, because backgroundGraphics is null.
            this.graphics = this.foregroundGraphics;
            this.annotations = new PdfAnnotationCollection(this);
            this.fields = new PdfFieldCollection(null);
            this.fields.QuoteSolution = this;
            this.optionalContentGroups = new PdfOptionalContentGroupCollection(false);
        }

        /// <summary>
        /// Initializes a new instance of the PdfPage class.
        /// Makes copy of existing PdfPage.
        /// </summary>
        /// <param name="src">The source PdfPage which to be copied.</param>
        public PdfPage(PdfPage src) : base(null)
        {
            // The copy constructor passes null to the base, so it must create
            // contentStreamContainer itself before anything reads ContentStreamContainer.
            if (src == null)
            {
                throw new ArgumentNullException(FunctionResolver.OpenNode(13755));
            }

            this.contentStreamContainer = new PdfCosDictionaryContainer();

            // Every key of the source dictionary is copied, and the result of SortProject on each
            // value is stored under the same key.
            foreach (KeyValuePair<PdfCosName, PdfCosObject> item in src.ContentStreamContainer.RebuildDatabase)
            {
                this.contentStreamContainer[item.Key] = item.Value.SortProject();
            }

            // If the copied dictionary has no MediaBox key but the source's MediaBox property is
            // set, that rectangle's array is written explicitly. LoadBoxes then reads the same box
            // the source exposes. The next block does the same for CropBox.
            if (this.contentStreamContainer[PdfNames.MediaBox] == null && src.MediaBox != null)
            {
                this.contentStreamContainer[PdfNames.MediaBox] = src.MediaBox.OpenNode;
            }

            if (this.contentStreamContainer[PdfNames.CropBox] == null && src.CropBox != null)
            {
                this.contentStreamContainer[PdfNames.CropBox] = src.CropBox.OpenNode;
            }

            // src.Rotation is already normalised to the range 0–359, so the copy always carries an
            // explicit Rotate number.
            if (this.contentStreamContainer[PdfNames.Rotate] == null)
            {
                this.contentStreamContainer[PdfNames.Rotate] = new PdfCosNumber(src.Rotation);
            }

            this.LoadBoxes(this.ContentStreamContainer);
            this.DetachSymbol();
            // Flags 3 sets both bits, so the copy gets a background and a foreground stream.
            // RebuildDatabase handles bit 1 last, so graphics ends up pointing at the foreground
            // surface.
            this.RebuildDatabase(3);

            this.annotations = new PdfAnnotationCollection(this);
            this.fields = new PdfFieldCollection(null);
            this.fields.QuoteSolution = this;

            PdfCosStream metadata = this.contentStreamContainer[PdfNames.Metadata] as PdfCosStream;

            if (metadata != null)
            {
                this.xmpMetadata = new PdfXmpMetadata(metadata);
            }

            PdfCosArray vp = this.contentStreamContainer[PdfNames.VP] as PdfCosArray;

            if (vp != null)
            {
                this.viewports = new PdfViewportCollection(vp);
            }

            this.optionalContentGroups = new PdfOptionalContentGroupCollection(false);

            // Annotations must be loaded before ResolveBitmap runs, because that method scans
            // this.annotations to turn field annotations into form fields.
            this.HidePackage(null);
            // When the source page has no document, an empty dictionary stands in for the form
            // dictionary, and EditView likewise receives an empty optional-content dictionary.
            this.ResolveBitmap(src.Document != null ? src.Document.Form.CosDictionary : new PdfCosDictionary());
            this.EditView(src.Document != null && src.Document.OptionalContentProperties != null ? src.Document.OptionalContentProperties.CosOptionalContentCProperties : new PdfCosDictionary());
        }

        #endregion Constructors and Destructors

        #region Properties

        /// <summary>
        /// Internal accessor for contentWrapped. Setting it to true makes a later
        /// BatchBuildCondition call skip wrapping the content.
        /// </summary>
        internal bool DeleteBuilder
        {
            get
            {
                return this.contentWrapped;
            }
            set
            {
                this.contentWrapped = value;
            }
        }

        #endregion Properties

        #region Methods

        #region Internal

        /// <summary>
        /// Fills the box fields, the group field and the rotation check from a page dictionary.
        /// Both the loading constructor and the copy constructor call it before any graphics are
        /// registered. A MediaBox or CropBox array with fewer than four entries throws
        /// PdfInvalidDataException.
        /// </summary>
        private void LoadBoxes(PdfCosDictionaryContainer pageDictionary)
        {
            PdfCosDictionary resources = pageDictionary[PdfNames.Resources] as PdfCosDictionary;

            if (resources != null)
            {
                // Assigning null to the Type key of the Resources dictionary removes that entry
                // when the resources are loaded.
                resources[PdfNames.Type] = null;
            }

            // Box values are read through StreamHelper.RebuildToolbar rather than the dictionary
            // indexer. Rotate and UserUnit are read the same way.
            PdfCosArray mediaBoxArray = StreamHelper.RebuildToolbar(pageDictionary, PdfNames.MediaBox) as PdfCosArray;

            if (mediaBoxArray != null)
            {
                if (mediaBoxArray.Length >= 4)
                {
                    this.mediaBox = this.ReadRectangle(mediaBoxArray);
                }
                else
                {
                    throw new PdfInvalidDataException(FunctionResolver.OpenNode(12477));
                }
            }
            else
            {
                // With no MediaBox entry, the Letter rectangle is assigned through the property.
                // That writes the array back into the dictionary and registers it with any
                // existing graphics.
                this.MediaBox = new PdfStandardRectangle(0d, 0d, 612d, 792d);
            }

            PdfCosArray cropBoxArray = StreamHelper.RebuildToolbar(pageDictionary, PdfNames.CropBox) as PdfCosArray;

            if (cropBoxArray != null)
            {
                if (cropBoxArray.Length >= 4)
                {
                    // Each side of the crop box is clamped into the media box. For example, media
                    // (0, 0, 612, 792) and crop (-10, 5, 700, 800) give a crop box of (0, 5, 612,
                    // 792).
                    this.cropBox = this.ReadRectangle(cropBoxArray);

                    if (this.cropBox.LLX < this.mediaBox.LLX)
                    {
                        this.cropBox.LLX = this.mediaBox.LLX;
                    }

                    if (this.cropBox.LLY < this.mediaBox.LLY)
                    {
                        this.cropBox.LLY = this.mediaBox.LLY;
                    }

                    if (this.cropBox.URX > this.mediaBox.URX)
                    {
                        this.cropBox.URX = this.mediaBox.URX;
                    }

                    if (this.cropBox.URY > this.mediaBox.URY)
                    {
                        this.cropBox.URY = this.mediaBox.URY;
                    }
                }
                else
                {
                    throw new PdfInvalidDataException(FunctionResolver.OpenNode(12609));
                }
            }

            // ArtBox, TrimBox and BleedBox are accepted only when their array has exactly four
            // entries. Any other length is ignored without an exception, unlike MediaBox and
            // CropBox. These three use the array constructor rather than ReadRectangle.
            PdfCosArray artArray = StreamHelper.RebuildToolbar(pageDictionary, PdfNames.ArtBox) as PdfCosArray;

            if (artArray != null && artArray.Length == 4)
            {
                this.artBox = new PdfStandardRectangle(artArray);
            }

            PdfCosArray trimArray = StreamHelper.RebuildToolbar(pageDictionary, PdfNames.TrimBox) as PdfCosArray;

            if (trimArray != null)
            {
                if (trimArray.Length == 4)
                {
                    this.trimBox = new PdfStandardRectangle(trimArray);
                }
            }

            PdfCosArray bleedArray = StreamHelper.RebuildToolbar(pageDictionary, PdfNames.BleedBox) as PdfCosArray;

            if (bleedArray != null)
            {
                if (bleedArray.Length == 4)
                {
                    this.bleedBox = new PdfStandardRectangle(bleedArray);
                }
            }

            // The angle is reduced into 0–359. For example, -90 becomes 270 and 450 becomes 90.
            // Any angle that is not a multiple of 90, such as 45, is replaced by assigning 0
            // through the Rotation property. That property sees 45 ≠ 0 and writes Rotate 0 into
            // the dictionary.
            PdfCosNumber rotateNumber = StreamHelper.RebuildToolbar(pageDictionary, PdfNames.Rotate) as PdfCosNumber;

            if (rotateNumber != null)
            {
                int angle = (int)rotateNumber.Value;

                angle %= 360;

                if (angle < 0)
                {
                    angle += 360;
                }

                switch (angle)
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

            // Only a direct Group dictionary is wrapped, and it is always treated as a
            // transparency group.
            PdfCosDictionary group = pageDictionary[PdfNames.Group] as PdfCosDictionary;

            if (group != null)
            {
                this.group = new PdfTransparencyGroup(group);
            }
        }

        /// <summary>
        /// Takes the first four numeric entries of the array in order and skips entries that are
        /// not numbers. Slots with no number keep their Letter defaults, so an array holding only
        /// two numbers a and b yields (a, b, 612, 792).
        /// </summary>
        private PdfStandardRectangle ReadRectangle(PdfCosArray mediaBoxArray)
        {
            double[] values = new double[] { 0d, 0d, 612d, 792d };
            int index = 0;

            for (int i = 0; i < mediaBoxArray.Length; i++)
            {
                PdfCosNumber number = mediaBoxArray[i] as PdfCosNumber;

                if (number != null)
                {
                    values[index] = number.Value;

                    ++index;

                    if (index == values.Length)
                    {
                        break;
                    }
                }
            }

            // A width or height below 0.001 is treated as empty and replaced by the Letter size
            // from the same origin. For example, [0 0 0 0] becomes (0, 0, 612, 792), and [10 20 10
            // 500] becomes (10, 20, 622, 500).
            if (Math.Abs(values[2] - values[0]) < 0.001)
            {
                values[2] = values[0] + 612d;
            }

            if (Math.Abs(values[3] - values[1]) < 0.001)
            {
                values[3] = values[1] + 792d;
            }

            return new PdfStandardRectangle(values);
        }

        /// <summary>
        /// Loads the optional content groups and sets used by this page from Resources/Properties
        /// into optionalContentGroups. It uses the ON, OFF and Locked arrays of the D dictionary
        /// inside optionalContentProperties to set each group's initial state. A null argument or a
        /// missing D dictionary leaves all three arrays null.
        /// </summary>
        internal void EditView(PdfCosDictionary optionalContentProperties)
        {
            PdfCosArray on = null;
            PdfCosArray off = null;
            PdfCosArray locked = null;

            if (optionalContentProperties != null)
            {
                PdfCosDictionary dic = optionalContentProperties[PdfNames.D] as PdfCosDictionary;

                if (dic != null)
                {
                    on = dic[PdfNames.ON] as PdfCosArray;
                    off = dic[PdfNames.OFF] as PdfCosArray;
                    locked = dic[PdfNames.Locked] as PdfCosArray;
                }
            }

            PdfCosDictionary resources = this.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

            if (resources != null)
            {
                PdfCosDictionary properties = resources[PdfNames.Properties] as PdfCosDictionary;

                if (properties != null)
                {
                    // OrderMenuItem is set to true while entries are added and reset to false
                    // after the loop over the properties.
                    this.optionalContentGroups.OrderMenuItem = true;
                    string[] keys = properties.Keys;

                    foreach (string key in keys)
                    {
                        PdfCosDictionaryContainer container = properties[key] as PdfCosDictionaryContainer;

                        if (container != null)
                        {
                            // Each Properties entry is classified by its Type name. One name makes
                            // it a single optional content group; the other makes it a set whose
                            // OCGs array lists member groups. Entries with any other Type are
                            // skipped.
                            string type = container.GetKeyValueAsString(PdfNames.Type, "");

                            if (type == FunctionResolver.OpenNode(12739))
                            {
                                PdfOptionalContentGroup group = new PdfOptionalContentGroup((PdfCosDictionary) container);

                                this.optionalContentGroups.ExtractDisk(key, group);

                                this.ApplyOptionalContentState(group, on, off, locked);
                            }
                            else if (type == FunctionResolver.OpenNode(12748))
                            {
                                PdfOptionalContentSet set = new PdfOptionalContentSet((PdfCosDictionary)container);

                                // The set is registered under its key before its member groups are
                                // filled. ExtractDisk is called again with the same key once the
                                // loop below has added them.
                                this.optionalContentGroups.ExtractDisk(key, set);

                                PdfCosArray ocgs = container[PdfNames.OCGs] as PdfCosArray;

                                for (int i = 0; ocgs != null && i < ocgs.Length; i++)
                                {
                                    // Only members stored directly as dictionaries with the group
                                    // Type are added. Indirect references in OCGs fail the
                                    // dictionary test and are skipped.
                                    PdfCosDictionary valueDic = ocgs[i] as PdfCosDictionary;

                                    if (valueDic != null)
                                    {
                                        if (valueDic.GetKeyValueAsString(PdfNames.Type, "") == FunctionResolver.OpenNode(12739))
                                        {
                                            PdfOptionalContentGroup group = new PdfOptionalContentGroup(valueDic);

                                            set.OptionalContentGroups.Add(group);

                                            this.ApplyOptionalContentState(group, on, off, locked);
                                        }
                                    }
                                }

                                this.optionalContentGroups.ExtractDisk(key, set);
                            }
                        }
                    }
                    this.optionalContentGroups.OrderMenuItem = false;
                }
            }
        }

        /// <summary>
        /// Matches the group against each array by comparing each indirect reference's ObjectNumber
        /// with the group dictionary's OriginalObjectNumber. ON is checked first and OFF second, so
        /// a group listed in both ends up Off. Without an ON array every group is set On. With one,
        /// unlisted groups keep whatever DefaultState they already had. Locked is only ever set to
        /// true here.
        /// </summary>
        private void ApplyOptionalContentState(PdfOptionalContentGroup group, PdfCosArray onArray, PdfCosArray offArray, PdfCosArray lockedArray)
        {
            PdfCosDictionaryContainer dictionary = group.NavigateMenuItem as PdfCosDictionaryContainer;

            if (onArray != null)
            {
                for (int i = 0; i < onArray.Length; i++)
                {
                    PdfCosIndirectReference reference = onArray[i] as PdfCosIndirectReference;

                    if (reference != null)
                    {
                        if (reference.ObjectNumber == dictionary.OriginalObjectNumber)
                        {
                            group.DefaultState = PdfOptionalContentGroupDefaultState.On;
                        }
                    }
                }
            }
            else
            {
                group.DefaultState = PdfOptionalContentGroupDefaultState.On;
            }

            if (offArray != null)
            {
                for (int i = 0; i < offArray.Length; i++)
                {
                    PdfCosIndirectReference reference = offArray[i] as PdfCosIndirectReference;

                    if (reference != null)
                    {
                        if (reference.ObjectNumber == dictionary.OriginalObjectNumber)
                        {
                            group.DefaultState = PdfOptionalContentGroupDefaultState.Off;
                        }
                    }
                }
            }

            if (lockedArray != null)
            {
                for (int i = 0; i < lockedArray.Length; i++)
                {
                    PdfCosIndirectReference reference = lockedArray[i] as PdfCosIndirectReference;

                    if (reference != null)
                    {
                        if (reference.ObjectNumber == dictionary.OriginalObjectNumber)
                        {
                            group.Locked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes sure Contents is an array, then adds graphics streams as requested by flags. A
        /// missing entry becomes an empty array. A single stream or indirect reference is wrapped
        /// in a one-element array. Any other value is replaced by an empty array.
        /// </summary>
        internal void RebuildDatabase(int flags)
        {
            PdfCosArray contents = null;

            if (this.ContentStreamContainer[PdfNames.Contents] == null)
            {
                contents = new PdfCosArray();
                this.ContentStreamContainer[PdfNames.Contents] = contents;
            }
            else
            {
                contents = this.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            }

            if (contents == null)
            {
                contents = new PdfCosArray();
                PdfCosStream stream = this.ContentStreamContainer[PdfNames.Contents] as PdfCosStream;

                if (stream != null)
                {
                    contents.Add(stream);
                }
                else
                {
                    PdfCosIndirectReference reference = this.ContentStreamContainer[PdfNames.Contents] as PdfCosIndirectReference;

                    if (reference != null)
                    {
                        contents.Add(reference);
                    }
                }

                this.ContentStreamContainer[PdfNames.Contents] = contents;
            }

            // Every stream in Contents that carries the rootContainer custom key has EnableSymbol
            // called for that key before new graphics are added.
            for (int i = 0; i < contents.Length; i++)
            {
                PdfCosStream item = contents[i] as PdfCosStream;

                if (item != null)
                {
                    if (item[PdfCustomNames.rootContainer] != null)
                    {
                        item.EnableSymbol(PdfCustomNames.rootContainer);
                    }
                }
            }

            // Both surfaces are created before either stream is placed. The background is created
            // first, so when flags is 3 the graphics field ends on the foreground surface. Each
            // surface starts with its stroke and fill colour spaces set to null.
            if ((flags & 2) == 2)
            {
                this.backgroundGraphics = new PdfPageGraphics(this, true, false);

                this.backgroundGraphics.RemoveStream.StrokeColorSpace = null;
                this.backgroundGraphics.RemoveStream.FillColorSpace = null;

                this.graphics = this.backgroundGraphics;
            }

            if ((flags & 1) == 1)
            {
                this.foregroundGraphics = new PdfPageGraphics(this, false, true);

                this.foregroundGraphics.RemoveStream.StrokeColorSpace = null;
                this.foregroundGraphics.RemoveStream.FillColorSpace = null;

                this.graphics = this.foregroundGraphics;
            }

            // The background stream goes to index 0 and the foreground stream to the end. With
            // flags 3, Contents [A, B] becomes [background, A, B, foreground]. Each stream is then
            // registered with the crop-or-media box.
            if ((flags & 2) == 2)
            {
                contents.Insert(0, this.backgroundGraphics.NavigateRegistry);
                this.backgroundGraphics.RegisterTreeNode(this.cropBox ?? this.mediaBox);
            }

            if ((flags & 1) == 1)
            {
                contents.Add(this.foregroundGraphics.NavigateRegistry);
                this.foregroundGraphics.RegisterTreeNode(this.cropBox ?? this.mediaBox);
            }
        }

        /// <summary>
        /// Builds this.annotations from the page's Annots array, resolving indirect references
        /// through reader. Entries with an empty Subtype whose Type is not the excluded name are
        /// replaced by their Kids. Annotations of the subtype handled as form fields become field
        /// widgets. Everything else becomes a generic annotation. Finally, each popup is linked to
        /// the annotation its Parent entry points to.
        /// </summary>
        internal void HidePackage(ConfigFactory reader)
        {
            PdfCosArray annots = this.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;

            if (annots == null)
            {
                PdfCosIndirectReference r = this.ContentStreamContainer[PdfNames.Annots] as PdfCosIndirectReference;

                if (r != null)
                {
                    annots = reader.ChangePane(r, reader.NavigateToolbar, true, "") as PdfCosArray;
                }
            }

            // A page with no Annots array, or one whose reference does not resolve to an array,
            // leaves the collection unchanged.
            if (annots == null)
            {
                return;
            }

            for (int i = 0; i < annots.Length; i++)
            {
                PdfAnnotation annotation = null;

                PdfCosDictionary dic = annots[i] as PdfCosDictionary;

                if (dic == null)
                {
                    PdfCosIndirectReference r = annots[i] as PdfCosIndirectReference;

                    if (r != null)
                    {
                        dic = reader.ChangePane(r, reader.NavigateToolbar, true, "") as PdfCosDictionary;
                    }
                }

                if (dic != null)
                {
                    // Only for a document loaded in incremental view mode: an indirect AP entry is
                    // resolved, stored back into the annotation dictionary, and the appearance
                    // dictionary is passed to RebuildPath.
                    if (this.document != null)
                    {
                        if (this.document.DeleteLine != null)
                        {
                            if (this.document.DeleteLine.IncrementalViewLoad)
                            {
                                PdfCosDictionary ap = dic[PdfNames.AP] as PdfCosDictionary;

                                if (ap == null)
                                {
                                    PdfCosIndirectReference r = dic[PdfNames.AP] as PdfCosIndirectReference;

                                    if (r != null)
                                    {
                                        ap = this.document.FindSolution.SortCommand.ChangePane(r, reader.NavigateToolbar, true, "") as PdfCosDictionary;
                                        dic[PdfNames.AP] = ap;
                                    }
                                }

                                if (ap != null)
                                {
                                    this.document.FindSolution.SortCommand.RebuildPath(ap, false, true);
                                }
                            }
                        }
                    }

                    // Each annotation's P entry is pointed at this page's dictionary, whether or
                    // not it already had one.
                    dic[PdfNames.P] = this.ContentStreamContainer;
                    string subtype = dic.GetKeyValueAsString(PdfNames.Subtype, "");

                    if (subtype == "")
                    {
                        // The node's direct dictionary Kids are inserted right after it, then the
                        // node itself is removed. i is stepped back so the first kid is processed
                        // next. For example, [X(K1, K2), Y] becomes [X, K1, K2, Y] and then [K1,
                        // K2, Y], with i returning to 0. Nested Kids are flattened the same way
                        // when reached.
                        if (dic.GetKeyValueAsString(PdfNames.Type, "") != FunctionResolver.OpenNode(12759))
                        {
                            PdfCosArray kids = dic[PdfNames.Kids] as PdfCosArray;

                            if (kids != null)
                            {
                                int newIndex = 0;

                                for (int j = 0; j < kids.Length; j++)
                                {
                                    PdfCosDictionary kidDic = kids[j] as PdfCosDictionary;

                                    if (kidDic != null)
                                    {
                                        annots.Insert(i + newIndex + 1, kidDic);
                                        ++newIndex;
                                    }
                                }
                            }

                            annots.RemoveAt(i);
                            --i;

                            continue;
                        }
                    }

                    // Processing prefers an existing widget that fields.RemoveStream returns for
                    // this dictionary. Failing that, it builds a field and takes its first widget.
                    // If the field has no widgets, annotation stays null and the generic factory
                    // below is used.
                    if (subtype == FunctionResolver.OpenNode(12772) && this.fields != null)
                    {
                        annotation = this.fields.RemoveStream(dic);

                        if (annotation == null)
                        {
                            PdfField field = AssemblyProvider.RebuildToolbar(dic, false, true);

                            if (field.Widgets.Count > 0)
                            {
                                annotation = field.Widgets[0];
                            }
                        }
                    }

                    if (annotation == null)
                    {
                        annotation = PdfAnnotation.ViewAspect(dic);
                    }

                    this.annotations.Add(annotation);

                    // DeleteLine is cleared on each dictionary once its annotation has been added
                    // to the collection.
                    dic.DeleteLine = false;
                }
            }

            // Each popup's Parent entry is compared by reference with every loaded annotation's
            // dictionary. The first match becomes the popup's Parent object. A Parent that matches
            // no loaded annotation leaves Parent unset.
            for (int i = 0; i < this.annotations.Count; i++)
            {
                if (this.annotations[i].Type == PdfAnnotationType.Popup)
                {
                    PdfPopupAnnotation annotation = this.annotations[i] as PdfPopupAnnotation;

                    if (annotation.GenerateTreeNode[PdfNames.Parent] != null)
                    {
                        for (int j = 0; j < this.annotations.Count; j++)
                        {
                            if (annotation.GenerateTreeNode[PdfNames.Parent] == this.annotations[j].GenerateTreeNode)
                            {
                                annotation.Parent = this.annotations[j];
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the page's AA dictionary and creates the open and close actions from their two
        /// keys. Those are the same keys the OpenAction and CloseAction setters write through
        /// HidePage. A missing AA dictionary or key leaves the field as it was.
        /// </summary>
        internal void DetachSymbol()
        {
            PdfCosDictionary add = this.contentStreamContainer[PdfNames.AA] as PdfCosDictionary;

            if (add != null)
            {
                this.LoadAction(add, FunctionResolver.OpenNode(12787), ref this.openAction);

                this.LoadAction(add, FunctionResolver.OpenNode(12792), ref this.closeAction);
            }
        }

        /// <summary>
        /// The field is passed by ref so one helper can fill either openAction or closeAction. Only
        /// a direct dictionary value produces an action.
        /// </summary>
        private void LoadAction(PdfCosDictionary actions, string key, ref PdfAction action)
        {
            PdfCosDictionary value = actions[key] as PdfCosDictionary;

            if (value != null)
            {
                action = PdfAction.CreateAction(value);
            }
        }

        /// <summary>
        /// Writes one action into the AA dictionary under key, creating that dictionary on first
        /// use. A null action removes the key, and when AA is then empty the whole AA entry is
        /// removed from the page.
        /// </summary>
        internal void HidePage(string key, PdfAction action)
        {
            PdfCosDictionary add;

            if (action != null)
            {
                add = this.contentStreamContainer[PdfNames.AA] as PdfCosDictionary;

                if (add == null)
                {
                    add = new PdfCosDictionary();
                    this.contentStreamContainer[PdfNames.AA] = add;
                }

                add[key] = action.CosAction;
            }
            else
            {
                add = this.contentStreamContainer[PdfNames.AA] as PdfCosDictionary;

                if (add != null)
                {
                    add[key] = null;

                    if (add.Count == 0)
                    {
                        this.contentStreamContainer[PdfNames.AA] = null;
                    }
                }
            }
        }

        /// <summary>
        /// For each annotation whose string entry matches the form-field subtype used in
        /// HidePackage, QuoteSolution is asked for a dictionary linked to form. When one is
        /// returned, it receives an AcroForm entry, a field is built from it, the annotation at the
        /// same index is replaced by that field's first widget, and the field is added to
        /// this.fields.
        /// </summary>
        internal void ResolveBitmap(PdfCosDictionary form)
        {
            // OrderMenuItem on the field collection is held true while fields are added and reset
            // to false after the loop.
            this.fields.OrderMenuItem = true;

            for (int i = 0; i < this.annotations.Count; i++)
            {
                string subtype = this.annotations[i].GenerateTreeNode.NavigateControl(FunctionResolver.OpenNode(439), "");

                if (subtype == FunctionResolver.OpenNode(12772))
                {
                    PdfCosDictionary newChild = AssemblyProvider.QuoteSolution(this.annotations[i].GenerateTreeNode, form);

                    if (newChild != null)
                    {
                        newChild[PdfNames.AcroForm] = form;
                        PdfField field = AssemblyProvider.RebuildToolbar(newChild, true, true);
                        this.annotations[i] = field.Widgets[0];
                        this.fields.Add(field);
                    }
                }
            }
            this.fields.OrderMenuItem = false;
        }

        /// <summary>
        /// Draws the field widgets into a page content stream and removes them from annotations and
        /// fields. An existing stream tagged with the activeCancel marker is reused. Otherwise a
        /// new stream is created with initial content from ActionDictionary.OpenNode.
        /// </summary>
        internal void ChangePane(bool option)
        {
            PdfCosStream stream = null;
            bool newFlag = true;

            if (this.ContentStreamContainer != null)
            {
                PdfCosArray contents = this.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

                for (int i = 0; i < contents.Length; i++)
                {
                    PdfCosStream item = contents[i] as PdfCosStream;

                    if (item != null)
                    {
                        if (item.GetKeyValueAsString(PdfCustomNames.rootContainer, "") == PdfCustomNames.activeCancel.Value)
                        {
                            stream = item;
                            newFlag = false;
                        }
                    }
                }

                if (stream == null)
                {
                    stream = new PdfCosStream();
                    stream[PdfCustomNames.rootContainer] = PdfCustomNames.activeCancel;
                    stream.InternalStream = new PdfBlockStream();
                    ActionDictionary.OpenNode(stream.InternalStream, FunctionResolver.OpenNode(12797));
                }

                bool flag = false;

                // i advances only for non-widget annotations, because removing a widget shifts the
                // next annotation into index i. Widgets whose Visibility is Visible or the default
                // value are drawn first. Every widget is removed, drawn or not.
                for (int i = 0; i < this.annotations.Count;)
                {
                    PdfFieldWidget widget = this.annotations[i] as PdfFieldWidget;

                    if (widget != null)
                    {
                        if (widget.Visibility == PdfFieldWidgetVisibility.Visible || widget.Visibility == default(PdfFieldWidgetVisibility))
                        {
                            widget.SplitProject(stream.InternalStream, option, true);
                            flag = true;
                        }

                        this.annotations.Remove(widget);
                    }
                    else
                    {
                        ++i;
                    }
                }

                this.fields.Clear();

                // A newly created stream is added to Contents only if at least one widget was
                // drawn. A reused stream is already there.
                if (flag && newFlag)
                {
                    contents.Add(stream);
                }

                // The stream data is replaced by the output of Filter.RemoveStream and marked
                // FlateDecode. The marker key is then removed, so a later call will not find this
                // stream and will start a new one.
                stream.InternalStream = Filter.RemoveStream(stream.InternalStream);
                stream[PdfNames.Filter] = PdfNames.FlateDecode;
                stream[PdfCustomNames.rootContainer] = null;
            }
        }

        /// <summary>
        /// Passes the dictionary returned by FormatForm, with a fresh dictionary-to-dictionary map
        /// and options, to StreamHelper.QuoteSolution. Then each annotation's DisableStream
        /// receives the same options.
        /// </summary>
        internal void ListRegistry(int options)
        {
            PdfCosDictionary dictionary = this.FormatForm();

            if (dictionary != null)
            {
                Dictionary<PdfCosDictionary, PdfCosDictionary> encryptedDictionaries = new Dictionary<PdfCosDictionary, PdfCosDictionary>();

                StreamHelper.QuoteSolution(dictionary, encryptedDictionaries, options);
            }

            if (this.annotations != null)
            {
                for (int i = 0; i < this.annotations.Count; ++i)
                {
                    this.annotations[i].DisableStream(options);
                }
            }
        }

        internal override void TestContext()
        {
            ActivityContext.NavigateDrive(this.graphics.NavigateRegistry.InternalStream);
        }

        /// <summary>
        /// Hands the current surface's stream to ActivityContext. The crop-or-media box corners and
        /// the normalised rotation are passed with it. graphics must not be null when this runs.
        /// </summary>
        internal override void IncreaseIcon()
        {
            ActivityContext.RegisterTreeNode(this.graphics.NavigateRegistry.InternalStream);
            PdfStandardRectangle mediaBox = this.cropBox ?? this.mediaBox;
            ActivityContext.OpenReference(this.graphics.NavigateRegistry.InternalStream, mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY, this.Rotation);
        }

        internal override PdfOptionalContentBase ConnectRegistry(string name)
        {
            return this.OptionalContentGroups[name];
        }

        /// <summary>
        /// Walks XObject resources recursively and removes from each XObject dictionary the entries
        /// whose Subtype matches one name. The visited map keeps a stream shared by several
        /// resource dictionaries, or reachable through a cycle, from being processed twice. A
        /// removed XObject's own resources are still walked.
        /// </summary>
        private void ReleaseXObjects(PdfCosDictionary resources, Dictionary<PdfCosStream, bool> visited)
        {
            PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;

            if (xobjects != null)
            {
                string[] keys = xobjects.Keys;

                foreach (string key in keys)
                {
                    PdfCosStream xObject = xobjects[key] as PdfCosStream;

                    if (xObject != null)
                    {
                        if (!visited.ContainsKey(xObject))
                        {
                            visited[xObject] = true;

                            string subtype = xObject.GetKeyValueAsString(PdfNames.Subtype, "");

                            if (subtype == FunctionResolver.OpenNode(12840))
                            {
                                xobjects[key] = null;
                            }

                            PdfCosDictionary xObjectResources = xObject[PdfNames.Resources] as PdfCosDictionary;

                            if (xObjectResources != null)
                            {
                                this.ReleaseXObjects(xObjectResources, visited);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs once per page, guarded by contentWrapped. It makes Contents an array, wrapping a
        /// single direct stream. It then places a new start block at index 0 and an end block at
        /// the end, so [A, B] becomes [start, A, B, end]. The end block also receives the
        /// crop-or-media box through ActionDictionary.ExtractDisk.
        /// </summary>
        internal void BatchBuildCondition()
        {
            if (!this.contentWrapped)
            {
                this.contentWrapped = true;
                PdfCosArray contents = this.contentStreamContainer[PdfNames.Contents] as PdfCosArray;

                if (contents == null)
                {
                    contents = new PdfCosArray();

                    PdfCosStream stream = this.contentStreamContainer[PdfNames.Contents] as PdfCosStream;

                    if (stream != null)
                    {
                        contents.Add(stream);
                    }

                    this.contentStreamContainer[PdfNames.Contents] = contents;
                }

                PdfCosStream startBlock = new PdfCosStream();
                startBlock.InternalStream = new PdfBlockStream();
                ActionDictionary.OpenNode(startBlock.InternalStream, FunctionResolver.OpenNode(12853));
                contents.Insert(0, startBlock);

                PdfCosStream endBlock = new PdfCosStream();
                endBlock.InternalStream = new PdfBlockStream();
                ActionDictionary.OpenNode(endBlock.InternalStream, FunctionResolver.OpenNode(12860));
                ActionDictionary.ExtractDisk(endBlock, this.cropBox ?? this.mediaBox);
                contents.Add(endBlock);
            }
        }

        #endregion Internal

        #region Public

        /// <summary>
        /// Gets the underlying PdfCosDictionary instance.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return this.contentStreamContainer;
            }
        }

        /// <summary>
        /// Gets a reference to the PdfFixedDocument which this page belongs.
        /// </summary>
        public PdfFixedDocument Document
        {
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
        /// Gets a reference to a PdfXmpMetadata object that provides access to XML metadata
        /// for the page.
        /// </summary>
        public PdfXmpMetadata XmpMetadata
        {
            get
            {
                return this.xmpMetadata;
            }
            set
            {
                // A non-null value stores its stream under Metadata. Null removes the Metadata
                // entry.
                this.xmpMetadata = value;

                if (this.xmpMetadata != null)
                {
                    this.contentStreamContainer[PdfNames.Metadata] = this.xmpMetadata.SplitTextFile;
                }
                else
                {
                    this.contentStreamContainer[PdfNames.Metadata] = null;
                }
            }
        }

        /// <summary>
        /// Gets a collection of PdfAnnotation objects, representing annotations contained on the Pdf page.
        /// </summary>
        public PdfAnnotationCollection Annotations
        {
            get
            {
                return this.annotations;
            }
        }

        /// <summary>
        /// Gets a collection of PdfField objects, representing form fields packed on the Pdf page.
        /// </summary>
        public PdfFieldCollection Fields
        {
            get
            {
                return this.fields;
            }
        }

        /// <summary>
        /// Gets a reference to PdfGraphics object, representing page's surface, into which
        /// user can draw graphics and text.
        /// </summary>
        public PdfPageGraphics Graphics
        {
            get
            {
                return this.graphics;
            }
            internal set
            {
                // The only assignment that has any effect is null while graphics is the background
                // surface. That switches drawing to the foreground surface and drops the
                // background one. Every other assignment is ignored.
                if (this.graphics == this.backgroundGraphics)
                {
                    if (value == null)
                    {
                        this.graphics = this.foregroundGraphics;
                        this.backgroundGraphics = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value specifying the size of this PdfPage.
        /// </summary>
        public PdfPageSize PageSize
        {
            get
            {
                // The size comes from the crop box when there is one, otherwise the media box, and
                // is matched against the predefined sizes.
                PdfStandardRectangle pageRect = this.cropBox ?? this.mediaBox;
                return PdfPageSize.GetPredefinedPageSize(pageRect.Width, pageRect.Height);
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(FunctionResolver.OpenNode(12867), FunctionResolver.OpenNode(12878));
                }

                // The lower-left corner of an existing media box is kept and only the extent
                // changes. For example, media (10, 20, …) set to Letter becomes (10, 20, 622,
                // 812). The crop box is then reset to a copy of the media box, which also
                // re-registers both graphics streams.
                if (this.mediaBox == null)
                {
                    this.mediaBox = new PdfStandardRectangle(0d, 0d, value.Width, value.Height);
                }
                else
                {
                    this.mediaBox = new PdfStandardRectangle(this.mediaBox.LLX, this.mediaBox.LLY, this.mediaBox.LLX + value.Width, this.mediaBox.LLY + value.Height);
                }

                this.contentStreamContainer[PdfNames.MediaBox] = this.mediaBox.OpenNode;

                this.CropBox = new PdfStandardRectangle(this.mediaBox.LLX, this.mediaBox.LLY, this.mediaBox.URX, this.mediaBox.URY);
            }
        }

        /// <summary>
        /// Returns the page's visible/viewable area by calculating the cross over between
        /// MediaBox and CropBox.
        /// </summary>
        public PdfStandardRectangle VisibleBox
        {
            // Returns the intersection of crop and media boxes when both exist. If that
            // intersection has zero width or height, the Letter rectangle (0, 0, 612, 792) is
            // returned instead. With only one box set, that box is returned as is.
            get
            {
                PdfStandardRectangle returnRect = null;
                PdfStandardRectangle crop = this.cropBox;
                PdfStandardRectangle media = this.mediaBox;

                if (crop != null && media != null)
                {
                    returnRect = PdfStandardRectangle.Intersect(crop, media);

                    if (returnRect.Width == 0 || returnRect.Height == 0)
                    {
                        returnRect = new PdfStandardRectangle(0d, 0d, 612d, 792d);
                    }
                }
                else if (crop == null)
                {
                    returnRect = media;
                }
                else
                {
                    returnRect = crop;
                }

                return returnRect;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the rectangle that defines the boundaries
        /// of the physical medium on which the page shall be printed.
        /// </summary>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="PdfInvalidDataException" />
        public PdfStandardRectangle MediaBox
        {
            get
            {
                return this.mediaBox;
            }
            set
            {
                // Null throws ArgumentNullException. The dictionary is rewritten only when a
                // different rectangle object is supplied.
                if (value == null)
                {
                    throw new ArgumentNullException(FunctionResolver.OpenNode(12941), FunctionResolver.OpenNode(12958));
                }
                if (this.mediaBox != value)
                {
                    this.mediaBox = value;
                    this.ContentStreamContainer[PdfNames.MediaBox] = this.mediaBox.OpenNode;
                }

                // The graphics streams are re-registered with the media box only when there is no
                // crop box, because the crop box takes precedence as the effective area.
                if (this.cropBox == null)
                {
                    if (this.backgroundGraphics != null)
                    {
                        this.backgroundGraphics.RegisterTreeNode(this.mediaBox);
                    }

                    if (this.foregroundGraphics != null)
                    {
                        this.foregroundGraphics.RegisterTreeNode(this.mediaBox);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the visible region of the page.
        /// </summary>
        public PdfStandardRectangle CropBox
        {
            get
            {
                return this.cropBox;
            }
            set
            {
                // Null calls EnableSymbol on the dictionary for the crop key and clears the field.
                // In every case, both existing graphics streams are then registered with the new
                // crop-or-media box. ArtBox, TrimBox and BleedBox follow the same null rule but
                // touch no graphics.
                if (value == null)
                {
                    this.ContentStreamContainer.EnableSymbol(FunctionResolver.OpenNode(13007));
                    this.cropBox = value;
                }
                else if (this.cropBox != value)
                {
                    this.cropBox = value;
                    this.ContentStreamContainer[PdfNames.CropBox] = this.cropBox.OpenNode;
                }

                if (this.backgroundGraphics != null)
                {
                    this.backgroundGraphics.RegisterTreeNode(this.cropBox ?? this.mediaBox);
                }

                if (this.foregroundGraphics != null)
                {
                    this.foregroundGraphics.RegisterTreeNode(this.cropBox ?? this.mediaBox);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the extent of the page's meaningful content
        /// as intended by the page's creator.
        /// </summary>
        public PdfStandardRectangle ArtBox
        {
            get
            {
                return this.artBox;
            }
            set
            {
                if (value == null)
                {
                    this.ContentStreamContainer.EnableSymbol(FunctionResolver.OpenNode(13024));
                    this.artBox = value;
                }
                else if (this.artBox != value)
                {
                    this.artBox = value;
                    this.ContentStreamContainer[PdfNames.ArtBox] = this.artBox.OpenNode;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the intended dimensions of the finished page after trimming.
        /// </summary>
        public PdfStandardRectangle TrimBox
        {
            get
            {
                return this.trimBox;
            }
            set
            {
                if (value == null)
                {
                    this.ContentStreamContainer.EnableSymbol(FunctionResolver.OpenNode(13039));
                    this.trimBox = value;
                }
                else if (this.trimBox != value)
                {
                    this.trimBox = value;
                    this.ContentStreamContainer[PdfNames.TrimBox] = this.trimBox.OpenNode;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the extent of the page's contents to be
        /// clipped (including any superimposed bleed marks) when output in a production environment.
        /// </summary>
        public PdfStandardRectangle BleedBox
        {
            get
            {
                return this.bleedBox;
            }
            set
            {
                if (value == null)
                {
                    this.ContentStreamContainer.EnableSymbol(FunctionResolver.OpenNode(13056));
                    this.bleedBox = value;
                }
                else if (this.bleedBox != value)
                {
                    this.bleedBox = value;
                    this.ContentStreamContainer[PdfNames.BleedBox] = this.bleedBox.OpenNode;
                }
            }
        }

        /// <summary>
        /// Gets or sets the visible/viewable width of this Page.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException" />
        public double Width
        {
            get
            {
                // Rotation is always in 0–359. At 90 or 270 the visible width is the box's height;
                // for example, a 612 × 792 crop box rotated 90 gives Width 792. An angle that is
                // not a multiple of 90 falls through and also returns the height.
                int angle = Math.Abs(this.Rotation);
                PdfStandardRectangle rect = this.CropBox;

                if (rect == null)
                {
                    rect = this.MediaBox;
                }

                switch (angle)
                {
                    case 0:
                    case 180:
                        return rect.Width;

                    case 90:
                    case 270:
                        return rect.Height;
                }

                return rect.Height;
            }
            set
            {
                // Values of zero or less throw. At 90 or 270 the new value goes into the height,
                // so the visible width changes. The new size is also written to the media box.
                // When there is no crop box, a copy of the media box is used, and assigning it
                // through CropBox creates the crop box and re-registers the graphics.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(13075));
                }

                int angle = Math.Abs(this.Rotation);
                bool altFlag = angle == 90 || angle == 270;

                PdfStandardRectangle rect = this.CropBox;

                if (rect == null)
                {
                    rect = new PdfStandardRectangle(this.mediaBox.LLX, this.mediaBox.LLY, this.mediaBox.URX, this.mediaBox.URY);
                }

                if (altFlag)
                {
                    rect.Height = value;
                    this.mediaBox.Height = value;
                }
                else
                {
                    rect.Width = value;
                    this.mediaBox.Width = value;
                }

                this.CropBox = rect;
            }
        }

        /// <summary>
        /// Gets or sets the visible/viewable height of this Page.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException" />
        public double Height
        {
            get
            {
                // Mirrors Width: at 90 or 270 the visible height is the box's width, and any other
                // non-multiple of 90 also falls through to the width.
                int angle = Math.Abs(this.Rotation);
                PdfStandardRectangle rect = this.CropBox;

                if (rect == null)
                {
                    rect = this.MediaBox;
                }

                switch (angle)
                {
                    case 0:
                    case 180:
                        return rect.Height;

                    case 90:
                    case 270:
                        return rect.Width;
                }

                return rect.Width;
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(13086));
                }

                // Like the Width setter with the axes exchanged. At 90 or 270 the value changes
                // the box width, otherwise the height. The media box and the crop box, or a new
                // copy of the media box, are both updated.
                int angle = Math.Abs(this.Rotation);
                bool altFlag = angle == 90 || angle == 270;

                PdfStandardRectangle rect = this.CropBox;

                if (rect == null)
                {
                    rect = new PdfStandardRectangle(this.mediaBox.LLX, this.mediaBox.LLY, this.mediaBox.URX, this.mediaBox.URY);
                }

                if (altFlag)
                {
                    rect.Width = value;
                    this.mediaBox.Width = value;
                }
                else
                {
                    rect.Height = value;
                    this.mediaBox.Height = value;
                }

                this.CropBox = rect;
            }
        }

        /// <summary>
        /// Gets or sets the value to which this page is rotated.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException" />
        public int Rotation
        {
            get
            {
                PdfCosNumber rotate = StreamHelper.RebuildToolbar(this.contentStreamContainer, PdfNames.Rotate) as PdfCosNumber;

                // A missing Rotate gives 0. The result is reduced into 0–359, so -90 reads as 270
                // and 450 reads as 90.
                int angle = rotate != null ? (int)rotate.Value : 0;

                angle %= 360;

                if (angle < 0)
                {
                    angle += 360;
                }

                return angle;
            }
            set
            {
                // Only 0, 90, 180 and 270 are accepted. The dictionary is rewritten, and the
                // graphics streams re-registered with the crop-or-media box, only when the
                // normalised current value differs.
                switch (value)
                {
                    case 0:
                    case 90:
                    case 180:
                    case 270:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(13099));
                }

                if (this.Rotation != value)
                {
                    this.ContentStreamContainer[PdfNames.Rotate] = new PdfCosNumber(value);
                    if (this.backgroundGraphics != null)
                    {
                        this.backgroundGraphics.RegisterTreeNode(this.cropBox ?? this.mediaBox);
                    }

                    if (this.foregroundGraphics != null)
                    {
                        this.foregroundGraphics.RegisterTreeNode(this.cropBox ?? this.mediaBox);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the user space unit in this page.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">When new user unit value is not acceptable.</exception>
        public double UserUnit
        {
            get
            {
                PdfCosNumber userUnit = StreamHelper.RebuildToolbar(this.contentStreamContainer, PdfNames.UserUnit) as PdfCosNumber;

                // A missing UserUnit reads as 1, and a negative stored value is also reported as
                // 1. A stored zero is returned as 0. The setter rejects zero and negatives.
                double scale = userUnit != null ? userUnit.Value : 1;

                if (scale < 0)
                {
                    scale = 1;
                }

                return scale;
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(13116));
                }

                this.ContentStreamContainer[PdfNames.UserUnit] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets a collection of PdfViewport objects, representing rectangular areas on this page, containing
        /// measurable or viewable content.
        /// </summary>
        public PdfViewportCollection Viewports
        {
            get
            {
                return this.viewports;
            }
            set
            {
                // A non-null collection writes its VP array into the dictionary. Null removes the
                // VP entry.
                this.viewports = value;

                if (this.viewports != null)
                {
                    this.CosDictionary[PdfNames.VP] = this.viewports.OpenNode;
                }
                else
                {
                    this.CosDictionary[PdfNames.VP] = null;
                }
            }
        }

        /// <summary>
        /// Gets a read-only collection containing optional content groups which are in this page,
        /// or its sub items.
        /// </summary>
        public PdfOptionalContentGroupCollection OptionalContentGroups
        {
            get
            {
                return this.optionalContentGroups;
            }
            internal set
            {
                this.optionalContentGroups = value;
            }
        }

        /// <summary>
        /// Specifies the tab ordering to use when the user tabs through this PdfPage's annotations
        /// or form fields.
        /// </summary>
        public PdfPageTabOrder TabOrder
        {
            get
            {
                // Row is returned when Tabs is missing or holds an unrecognised name.
                PdfPageTabOrder value = PdfPageTabOrder.Row;

                string tabs = this.CosDictionary.GetKeyValueAsString(PdfNames.Tabs, "");

                if (tabs == FunctionResolver.OpenNode(13133))
                {
                    value = PdfPageTabOrder.Row;
                }
                else if (tabs == FunctionResolver.OpenNode(12792))
                {
                    value = PdfPageTabOrder.Column;
                }
                else if (tabs == FunctionResolver.OpenNode(496))
                {
                    value = PdfPageTabOrder.Structure;
                }
                else if (tabs == FunctionResolver.OpenNode(13138))
                {
                    value = PdfPageTabOrder.Annotations;
                }
                else if (tabs == FunctionResolver.OpenNode(13143))
                {
                    value = PdfPageTabOrder.Widgets;
                }

                return value;
            }
            set
            {
                // The stored name is a resolved prefix followed by the first letter of the enum
                // member's name: R, C, A, S or W. Any other enum value removes the Tabs entry.
                string name = null;

                switch (value)
                {
                    case PdfPageTabOrder.Row:
                    case PdfPageTabOrder.Column:
                    case PdfPageTabOrder.Annotations:
                    case PdfPageTabOrder.Structure:
                    case PdfPageTabOrder.Widgets:
                        name = FunctionResolver.OpenNode(131) + value.ToString().Substring(0, 1);
                        break;
                }

                this.CosDictionary[PdfNames.Tabs] = name != null ? new PdfCosName(name) : null;
            }
        }

        /// <summary>
        /// Gets or sets an action which would be executed, when the page is inside
        /// visible area.
        /// </summary>
        public PdfAction OpenAction
        {
            get
            {
                return this.openAction;
            }
            set
            {
                // The field and the AA dictionary are updated together through HidePage. Null
                // removes the open-action key. CloseAction works the same way with its own key.
                this.openAction = value;
                this.HidePage(FunctionResolver.OpenNode(12787), this.openAction);
            }
        }

        /// <summary>
        /// Gets or sets an action which would be executed, when the page
        /// isn't visible anymore (and no longer presented.)
        /// </summary>
        public PdfAction CloseAction
        {
            get
            {
                return this.closeAction;
            }
            set
            {
                this.closeAction = value;
                this.HidePage(FunctionResolver.OpenNode(12792), this.closeAction);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the page should belong to transparent
        /// group.
        /// </summary>
        public PdfGroupXObject Group
        {
            get
            {
                return this.group;
            }
            set
            {
                // Null removes the Group entry. Otherwise the group's object is stored.
                this.group = value;
                this.CosDictionary[PdfNames.Group] = this.group != null ? this.group.OpenNode : null;
            }
        }

        /// <summary>
        /// Loads graphics stream.
        /// </summary>
        /// <param name="enableAllOperations">Indicates whether should read all operations (content streams).</param>
        public void LoadGraphics(bool enableAllOperations)
        {
            // Builds the graphics of a page that was loaded without them, which is when Graphics
            // is null. An indirect Contents reference is resolved first. When enableAllOperations
            // is true, each indirect element of the Contents array is resolved too. Then
            // RebuildDatabase(3) adds the background and foreground streams, and the Resources
            // reference is resolved and passed to RebuildPath.
            if (this.document == null)
            {
                return;
            }

            if (this.Graphics == null)
            {
                PdfCosIndirectReference rc = this.contentStreamContainer[PdfNames.Contents] as PdfCosIndirectReference;

                if (rc != null)
                {
                    PdfCosObject graphics = this.document.FindSolution.SortCommand.ChangePane(rc, this.document.SecurityHandler, true, "");
                    this.contentStreamContainer[PdfNames.Contents] = graphics;
                }

                PdfCosArray array = this.contentStreamContainer[PdfNames.Contents] as PdfCosArray;

                if (array != null & enableAllOperations)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        rc = array[i] as PdfCosIndirectReference;

                        if (rc != null)
                        {
                            array[i] = this.document.FindSolution.SortCommand.ChangePane(rc, this.document.SecurityHandler, true, "");
                        }
                    }
                }

                this.RebuildDatabase(3);
                PdfCosDictionary resources = this.contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

                if (resources == null)
                {
                    PdfCosIndirectReference res = this.contentStreamContainer[PdfNames.Resources] as PdfCosIndirectReference;

                    if (res != null)
                    {
                        resources = this.document.FindSolution.SortCommand.ChangePane(res, this.document.SecurityHandler, true, "") as PdfCosDictionary;
                        this.contentStreamContainer[PdfNames.Resources] = resources;
                    }
                }

                if (resources != null)
                {
                    this.document.FindSolution.SortCommand.RebuildPath(resources, false, true);
                }
            }
        }

        /// <summary>
        /// Gets all page fonts.
        /// </summary>
        /// <param name="includeEmbeddedFont">Indicates whether to return only embedded fonts.</param>
        /// <param name="includeNonEmbeddedFonts">Indicates whether to return non embedded fonts.</param>
        /// <returns>Page fonts.</returns>
        public HashSet<PdfCosDictionary> GetPageFonts(bool includeEmbeddedFont, bool includeNonEmbeddedFonts)
        {
            HashSet<PdfCosDictionary> result = new HashSet<PdfCosDictionary>();

            // A new set is handed to ConditionDictionary.OpenNode together with the two filters,
            // and whatever that call returns is passed back.
            return ConditionDictionary.OpenNode(this, includeEmbeddedFont, includeNonEmbeddedFonts, result);
        }

        /// <summary>
        /// Joins the decoded data of every stream in the Contents array into one stream and
        /// replaces Contents with it. A space byte follows each part so that the last token of one
        /// stream cannot run into the first token of the next. The joined data is replaced by
        /// Filter.RemoveStream output and marked FlateDecode.
        /// </summary>
        internal void NavigateControl()
        {
            PdfCosArray contents = this.CosDictionary[PdfNames.Contents] as PdfCosArray;

            if (contents != null)
            {
                PdfBlockStream content = new PdfBlockStream();

                for (int i = 0; i < contents.Length; i++)
                {
                    PdfCosStream item = contents[i] as PdfCosStream;

                    item.DecodedStream.WriteTo(content);
                    content.WriteByte((byte)' ');
                }

                PdfCosStream stream = new PdfCosStream();
                stream.InternalStream = Filter.RemoveStream(content);
                stream[PdfNames.Filter] = PdfNames.FlateDecode;

                this.CosDictionary[PdfNames.Contents] = stream;
            }
        }

        /// <summary>
        /// Gets or sets the default drawing position for new content.
        /// </summary>
        /// <param name="graphicsPosition">Position specifies, whether new content's graphics should be positioned bellow existing page content's graphics, or over it.</param>
        public void SetGraphicsPosition(PdfPageGraphicsPosition graphicsPosition)
        {
            // This has an effect only on pages that have a background surface.
            // OverExistingPageContent selects the foreground stream, and any other value selects
            // the background stream.
            if (backgroundGraphics != null)
            {
                this.graphics = graphicsPosition == PdfPageGraphicsPosition.OverExistingPageContent ? this.foregroundGraphics : this.backgroundGraphics;
            }
        }

        /// <summary>
        /// Saves modified PdfPage into PdfFixedDocument (which should be loaded).
        /// Call this method, when you are finished working with this PdfPage instance.
        /// </summary>
        /// <exception cref="InvalidOperationException" />
        public void Save()
        {
            if (this.document == null)
            {
                throw new InvalidOperationException(FunctionResolver.OpenNode(13148));
            }

            if (this.document.ListEditor == null)
            {
                throw new InvalidOperationException(FunctionResolver.OpenNode(13275));
            }

            // The content is wrapped in start and end blocks before the object graph is collected,
            // so the blocks are written with the page.
            this.BatchBuildCondition();

            if (this.document.ListEditor.RebuildToolbar != null)
            {
                this.document.ListEditor.RebuildToolbar.RebuildToolbar(this.document, false);
            }

            // Collects the objects reachable from the page dictionary. Each is given a number in
            // turn, starting from the ListEditor counter. For example, if the counter starts at
            // 100 and the loop leaves objNumber at 103, OpenReference receives 102. Objects whose
            // container carries the containerCache entry are numbered but not written.
            Dictionary<StubScope, bool> grouping = this.document.FindSolution.AttachAspect.QuoteLine(this.contentStreamContainer);

            long objNumber = this.document.ListEditor.ExtractMethod;

            foreach (KeyValuePair<StubScope, bool> item in grouping)
            {
                objNumber = item.Key.AssignObjectNumber(this.document.ListEditor, objNumber);
            }

            this.document.ListEditor.OpenReference(objNumber - 1);

            PdfCosDictionaryContainer container = null;

            foreach (KeyValuePair<StubScope, bool> item in grouping)
            {
                container = item.Key as PdfCosDictionaryContainer;

                if (container == null || container[PdfCustomNames.containerCache] == null)
                {
                    item.Key.Write(this.document.ListEditor, item.Key.Number);
                }
            }

            this.document.ListEditor.ExtractMethod = objNumber;

            // After saving, the page keeps no annotations, fields or graphics, so Annotations,
            // Fields and Graphics return null.
            this.annotations = null;
            this.fields = null;
            this.backgroundGraphics = null;
            this.foregroundGraphics = null;
            this.graphics = null;

            PdfCosDictionary resources = this.contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

            // Parent and Resources are captured before FreeSelection and written back afterwards,
            // together with the page Type. Then the XObject resources are passed through
            // ReleaseXObjects.
            PdfCosObject parent = this.contentStreamContainer[PdfNames.Parent];
            this.contentStreamContainer.FreeSelection();
            this.contentStreamContainer[PdfNames.Parent] = parent;
            this.contentStreamContainer[PdfNames.Resources] = resources;
            this.contentStreamContainer[PdfNames.Type] = PdfNames.Page;

            if (resources != null)
            {
                Dictionary<PdfCosStream, bool> pdfCosSteams = new Dictionary<PdfCosStream, bool>();
                this.ReleaseXObjects(resources, pdfCosSteams);
                pdfCosSteams.Clear();
            }
        }

        /// <summary>
        /// Saves page's graphics into images.
        /// </summary>
        public void SaveImages()
        {
            // Collects the objects reachable from each direct XObject stream in the page's
            // Resources. It numbers and writes them all through ListEditor the same way Save does,
            // with no containerCache check. Afterwards, each written stream's InternalStream is
            // set to null.
            if (this.document == null)
            {
                throw new InvalidOperationException(FunctionResolver.OpenNode(13445));
            }

            if (this.document.ListEditor == null)
            {
                throw new InvalidOperationException(FunctionResolver.OpenNode(13581));
            }

            List<StubScope> objectsReference = new List<StubScope>();

            PdfCosDictionary resources = this.contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

            if (resources != null)
            {
                PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;

                if (xobjects != null)
                {
                    string[] keys = xobjects.Keys;

                    foreach (string key in keys)
                    {
                        PdfCosStream xObject = xobjects[key] as PdfCosStream;

                        if (xObject != null)
                        {
                            Dictionary<StubScope, bool> grouping = this.document.FindSolution.AttachAspect.QuoteLine(xObject);

                            foreach (KeyValuePair<StubScope, bool> item in grouping)
                            {
                                objectsReference.Add(item.Key);
                            }
                        }
                    }
                }
            }

            long objNumber = this.document.ListEditor.ExtractMethod;

            for (int i = 0; i < objectsReference.Count; i++)
            {
                objNumber = objectsReference[i].AssignObjectNumber(this.document.ListEditor, objNumber);
            }

            this.document.ListEditor.OpenReference(objNumber - 1);

            for (int i = 0; i < objectsReference.Count; i++)
            {
                objectsReference[i].Write(this.document.ListEditor, objectsReference[i].Number);
            }

            this.document.ListEditor.ExtractMethod = objNumber;

            for (int i = 0; i < objectsReference.Count; i++)
            {
                PdfCosStream stream = objectsReference[i] as PdfCosStream;

                if (stream != null)
                {
                    stream.InternalStream = null;
                }
            }
        }

        /// <summary>
        /// Saves page's graphics.
        /// </summary>
        public void SaveGraphics()
        {
            if (this.document == null)
            {
                throw new InvalidOperationException(FunctionResolver.OpenNode(13445));
            }

            if (this.document.ListEditor == null)
            {
                throw new InvalidOperationException(FunctionResolver.OpenNode(13581));
            }

            // Only Contents streams that have a Filter entry are numbered and written. Unfiltered
            // streams are left untouched, and the written streams have their InternalStream set to
            // null.
            long objNumber = this.document.ListEditor.ExtractMethod;

            PdfCosArray contents = this.contentStreamContainer[PdfNames.Contents] as PdfCosArray;

            for (int i = 0; i < contents.Length; i++)
            {
                PdfCosStream item = contents[i] as PdfCosStream;

                if (item != null && item[PdfNames.Filter] != null)
                {
                    objNumber = item.NavigateToolbar(this.document.ListEditor, objNumber);
                }
            }

            this.document.ListEditor.OpenReference(objNumber - 1);

            for (int i = 0; i < contents.Length; i++)
            {
                PdfCosStream stream = contents[i] as PdfCosStream;

                if (stream != null)
                {
                    if (stream[PdfNames.Filter] != null)
                    {
                        stream.ResolveOutline(this.document.ListEditor, stream.ReduceAction);
                        stream.InternalStream = null;
                    }
                }
            }

            this.document.ListEditor.ExtractMethod = objNumber;
        }

        /// <summary>
        /// Converts point from visual coordinate system to standard PDF coordinate system.
        /// </summary>
        /// <param name="point">Point in visual coordinate system.</param>
        /// <returns>Point in standard PDF coordinate system.</returns>
        public PdfPoint ConvertVisualPointToStandardPoint(PdfPoint point)
        {
            return StreamHelper.OpenNode(point, this);
        }

        /// <summary>
        /// Converts point from standard PDF coordinate system to visual coordinate system.
        /// </summary>
        /// <param name="point">Point in standard PDF coordinate system.</param>
        /// <returns>Point in visual coordinate system.</returns>
        public PdfPoint ConvertStandardPointToVisualPoint(PdfPoint point)
        {
            return StreamHelper.FreeDialog(point, this);
        }

        /// <summary>
        /// Converts rectangle from visual coordinate system to standard PDF coordinate system.
        /// </summary>
        /// <param name="visualRectangle">Rectangle in visual coordinate system.</param>
        /// <returns>Rectangle in standard PDF coordinate system.</returns>
        public PdfStandardRectangle ConvertVisualRectangleToStandardRectangle(PdfVisualRectangle visualRectangle)
        {
            // Both corners are converted and then ordered with Min and Max, because a rotated page
            // can swap which converted corner is lower or leftmost. A null input returns null.
            if (visualRectangle == null)
            {
                return null;
            }

            PdfPoint topLeftPoint = this.ConvertVisualPointToStandardPoint(new PdfPoint(visualRectangle.Left, visualRectangle.Top));
            PdfPoint bottomRightPoint = this.ConvertVisualPointToStandardPoint(new PdfPoint(visualRectangle.Left + visualRectangle.Width, visualRectangle.Top + visualRectangle.Height));

            PdfStandardRectangle rect = new PdfStandardRectangle(Math.Min(topLeftPoint.X, bottomRightPoint.X), Math.Min(topLeftPoint.Y, bottomRightPoint.Y),
                                                                 Math.Max(topLeftPoint.X, bottomRightPoint.X), Math.Max(topLeftPoint.Y, bottomRightPoint.Y));

            return rect;
        }

        /// <summary>
        /// Converts rectangle from standard PDF coordinate system to visual coordinate system.
        /// </summary>
        /// <param name="standardRectangle">Rectangle in standard PDF coordinate system.</param>
        /// <returns>Rectangle in visual coordinate system.</returns>
        public PdfVisualRectangle ConvertStandardRectangleToVisualRectangle(PdfStandardRectangle standardRectangle)
        {
            // The lower-left and upper-right points are converted. Width and height are taken as
            // absolute differences, so the result stays positive at any rotation.
            PdfPoint topLeftPoint = this.ConvertStandardPointToVisualPoint(standardRectangle.LL);
            PdfPoint bottomRightPoint = this.ConvertStandardPointToVisualPoint(standardRectangle.UR);

            PdfVisualRectangle rect = new PdfVisualRectangle(Math.Min(topLeftPoint.X, bottomRightPoint.X), Math.Min(topLeftPoint.Y, bottomRightPoint.Y),
                                                             Math.Abs(bottomRightPoint.X - topLeftPoint.X), Math.Abs(bottomRightPoint.Y - topLeftPoint.Y));

            return rect;
        }

        #endregion Public

        #endregion Methods
    }
}
