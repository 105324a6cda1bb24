/*
 * Wraps one PDF page dictionary and keeps typed objects in step with its entries. A page is built
 * in one of three ways: from a dictionary already loaded from a file, as a new blank page of a
 * given size, or as a copy of another page. Each way then reads the page boxes, rotation, page
 * actions, XMP metadata, viewports, annotations, fields and optional content. Drawing goes through
 * up to two PdfPageGraphics layers, one whose stream is placed before the existing content and one
 * after it. The box, size and rotation setters write back to the dictionary and resize those
 * layers. The Save methods write objects through the document's UnregisterProcess writer and then
 * drop what was written.
 */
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
using MivaFen.Win;
using MivaFen.Spatial;

namespace MivaFen
{
    /// <summary>
    /// A page whose dictionary is held by the base class as ContentStreamContainer, which is also
    /// reachable through the contentStreamContainer field. The typed fields below are parsed from,
    /// or written back into, entries of that dictionary.
    /// </summary>
    public class PdfPage : PdfContentStreamContainer
    {
        /// <summary>
        /// Set by DeleteToolbox the first time it brackets the content streams. A later call, such
        /// as a second Save, therefore does not add another start/end pair. ExtractCommand reads
        /// and writes this flag.
        /// </summary>
        private bool contentStreamsWrapped;
        

        /// <summary>
        /// The owning document, assigned through the internal Document setter. When it is null,
        /// Save, SaveImages and SaveGraphics throw, and LoadGraphics does nothing.
        /// </summary>
        private PdfFixedDocument document;
        private PdfXmpMetadata xmpMetadata;
        private MivaFen.Annotations.PdfAnnotationCollection annotations;
        private MivaFen.Forms.PdfFieldCollection fields;
        /// <summary>
        /// The layer that Graphics returns. It is either backgroundGraphics, drawn before the
        /// existing content, or foregroundGraphics, drawn after it. It stays null for a loaded page
        /// opened without graphics flags, and Save sets it to null.
        /// </summary>
        private MivaFen.Graphics.PdfPageGraphics currentGraphics;
        private MivaFen.Graphics.PdfPageGraphics backgroundGraphics;
        private MivaFen.Graphics.PdfPageGraphics foregroundGraphics;
        /// <summary>
        /// Parsed copy of the MediaBox array. After any constructor has run this is set, because
        /// LoadPageBoxes and the blank-page constructor both fall back to 612 by 792.
        /// </summary>
        private MivaFen.Graphics.PdfStandardRectangle mediaBox;
        /// <summary>
        /// May stay null. Wherever the code needs the visible area it writes cropBox != null ?
        /// cropBox : mediaBox, so the media box stands in for a missing crop box.
        /// </summary>
        private MivaFen.Graphics.PdfStandardRectangle cropBox;
        private MivaFen.Graphics.PdfStandardRectangle artBox;
        private MivaFen.Graphics.PdfStandardRectangle trimBox;
        private MivaFen.Graphics.PdfStandardRectangle bleedBox;
        private MivaFen.Spatial.PdfViewportCollection viewports;
        private MivaFen.Graphics.OptionalContent.PdfOptionalContentGroupCollection optionalContentGroups;
        /// <summary>
        /// Read from the page's AA dictionary by TestEditor. The OpenAction and CloseAction setters
        /// write changes back through ShowActivity.
        /// </summary>
        private MivaFen.Actions.PdfAction openAction;
        private MivaFen.Actions.PdfAction closeAction;
        private MivaFen.Graphics.PdfGroupXObject group;

        

        /// <summary>
        /// Loading constructor. LoadPageBoxes runs first because EnableDevice passes the crop or
        /// media box to the graphics layers it creates. In graphicsFlags, bit 1 adds the foreground
        /// layer and bit 2 the background layer. With 0, no layer is created, so Graphics stays
        /// null until LoadGraphics is called.
        /// </summary>
        internal PdfPage(MivaFen.Core.Cos.PdfCosDictionaryContainer pageDictionary, int graphicsFlags, bool loadAnnotations, bool loadFields)
            : base(pageDictionary)
        {
            LoadPageBoxes(ContentStreamContainer);
            TestEditor();
            // For example, 3 creates both layers and 1 creates only the foreground layer. Zero or
            // negative values skip EnableDevice entirely, so Contents is left exactly as loaded.
            if (graphicsFlags > 0)
            {
                EnableDevice(graphicsFlags);
            }

            if (loadAnnotations == true)
            {
                // Only an empty collection is created here. It is filled later by ExtractBookmark,
                // which callers must run separately for loaded pages.
                annotations = new MivaFen.Annotations.PdfAnnotationCollection(this);
            }
            if (loadFields == true)
            {
                // The field collection is created with a null argument and then bound to this page
                // through SelectSolution. OpenStore adds fields to it later.
                fields = new MivaFen.Forms.PdfFieldCollection(null);  
                fields.SelectSolution = this;
            }

            // Only a direct stream is accepted here. An indirect reference fails the cast, and no
            // metadata object is created for it.
            PdfCosStream metadataStream = pageDictionary[PdfNames.Metadata] as PdfCosStream;
            if (metadataStream != null)
            {
                xmpMetadata = new PdfXmpMetadata(metadataStream);
            }

            PdfCosArray viewportsArray = pageDictionary[PdfNames.VP] as PdfCosArray;
            if (viewportsArray != null)
            {
                viewports = new PdfViewportCollection(viewportsArray);
            }

            // Starts empty. GenerateDialog fills it from the page's Resources Properties once the
            // document's optional content settings are known.
            optionalContentGroups = new PdfOptionalContentGroupCollection(false);
        }


        /// <summary>
        /// Blank page with the Letter size.
        /// </summary>
        public PdfPage() : this(PdfPageSize.Letter)
        {

        }


        /// <summary>
        /// Builds a new page dictionary holding Type Page, an empty Resources dictionary and a
        /// Contents array. That array holds only the foreground layer's stream, so Graphics draws
        /// into the page's only content.
        /// </summary>
        public PdfPage(PdfPageSize pageSize) :  base(new MivaFen.Core.Cos.PdfCosDictionaryContainer())
        {
            foregroundGraphics = new MivaFen.Graphics.PdfPageGraphics(this, false, false);
            ContentStreamContainer[PdfNames.Type] = PdfNames.Page;
            ContentStreamContainer[PdfNames.Resources] = new PdfCosDictionary();
            PdfCosArray contents = new PdfCosArray();
            ContentStreamContainer[PdfNames.Contents] = contents;
            contents.Add(foregroundGraphics.SelectDisk);
            // Fallback size used when pageSize is null. It is the same 612 by 792 default that
            // ParseRectangle and LoadPageBoxes use.
            double width = (double)612;
            double height = (double)792;

            if (pageSize != null)
            {
                width = pageSize.Width;
                height = pageSize.Height;
            }

          
            // Assigning through the MediaBox property, not the field, also writes the MediaBox
            // entry into the dictionary. Because cropBox is null here, the setter also sizes
            // foregroundGraphics.
            MediaBox = new MivaFen.Graphics.PdfStandardRectangle(0.0, 0.0, width, height);

            // cropBox is still null at this point, so the media box just set is passed.
            foregroundGraphics.FindSolution(cropBox != null ? cropBox : mediaBox);

            currentGraphics = foregroundGraphics;
            annotations = new MivaFen.Annotations.PdfAnnotationCollection(this);
            fields = new MivaFen.Forms.PdfFieldCollection(null);  
            fields.SelectSolution = this;
           
            optionalContentGroups = new PdfOptionalContentGroupCollection(false);
        }


        /// <summary>
        /// Copy constructor. It starts from a new dictionary filled with FreeFile's result for each
        /// entry of the source dictionary. It then runs the same loading steps as the loading
        /// constructor with both graphics layers, and finally reads annotations, fields and
        /// optional content against the source's document.
        /// </summary>
        public PdfPage(PdfPage src)
            : base(null)
        {
            if (src == null)
            {
                // A null source is rejected before any state is built.
                throw new ArgumentNullException(ActivatorEditor.ConnectActivity(14304));
            }

            contentStreamContainer = new PdfCosDictionaryContainer();

           
            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in src.ContentStreamContainer.EnableDevice)
            {
                contentStreamContainer[entry.Key] = entry.Value.FreeFile();
            }
           
            // If the copied dictionary has no MediaBox entry of its own, the box that src exposes
            // is written explicitly. The copy then has its own box entry instead of relying on a
            // lookup elsewhere.
            if (contentStreamContainer[PdfNames.MediaBox] == null)
            {
                if (src.MediaBox != null)
                {
                    contentStreamContainer[PdfNames.MediaBox] = src.MediaBox.ConnectActivity;
                }
            }

            
            if (contentStreamContainer[PdfNames.CropBox] == null)
            {
                if (src.CropBox != null)
                {
                    contentStreamContainer[PdfNames.CropBox] = src.CropBox.ConnectActivity;
                }
            }

            // src.Rotation is already normalized to 0, 90, 180 or 270 when the stored value is
            // valid, so this writes a clean Rotate entry when the copy lacked one.
            if (contentStreamContainer[PdfNames.Rotate] == null)
            {
                contentStreamContainer[PdfNames.Rotate] = new PdfCosNumber((double)src.Rotation);
            }

            LoadPageBoxes(ContentStreamContainer);
            TestEditor();
            // Creates both layers, giving Contents the order [background, copied content...,
            // foreground], with Graphics on the foreground.
            EnableDevice(3);
            annotations = new PdfAnnotationCollection(this);
            fields = new PdfFieldCollection(null);
            fields.SelectSolution = this;
            PdfCosStream metadataStream = contentStreamContainer[PdfNames.Metadata] as PdfCosStream;
            if (metadataStream != null)
            {
                xmpMetadata = new PdfXmpMetadata(metadataStream);
            }

            PdfCosArray viewportsArray = contentStreamContainer[PdfNames.VP] as PdfCosArray;

            if(viewportsArray != null)
            {
                viewports = new PdfViewportCollection(viewportsArray);
            }

            optionalContentGroups = new PdfOptionalContentGroupCollection(false);

            // Builds annotations from the copied Annots entry. No reader object is passed here.
            ExtractBookmark(null);
            // OpenStore must run after ExtractBookmark because it walks the annotations just
            // loaded. It uses the source document's AcroForm dictionary, or an empty dictionary
            // when the source has no document.
            OpenStore(src.Document != null ? src.Document.Form.CosDictionary : new MivaFen.Core.Cos.PdfCosDictionary());

            // Without a source document, an empty dictionary is passed. GenerateDialog then finds
            // no D configuration, so every group it creates gets the default state On.
            PdfCosDictionary optionalContentProperties = src.Document != null && src.Document.OptionalContentProperties != null ? src.Document.OptionalContentProperties.CosOptionalContentCProperties : new PdfCosDictionary();
            GenerateDialog(optionalContentProperties);
        }


        internal bool ExtractCommand
        {
            get
            {
                return contentStreamsWrapped;
            }

            set
            {
                contentStreamsWrapped = value;
            }
        }

      


        /// <summary>
        /// Reads the page boxes, rotation and transparency group from the page dictionary. MediaBox
        /// and CropBox are parsed by ParseRectangle and throw when shorter than four entries.
        /// ArtBox, TrimBox and BleedBox are accepted only with exactly four entries and are
        /// otherwise silently ignored.
        /// </summary>
        private void LoadPageBoxes(MivaFen.Core.Cos.PdfCosDictionaryContainer pageDictionary)
        {
            MivaFen.Core.Cos.PdfCosDictionary resources = pageDictionary[PdfNames.Resources] as MivaFen.Core.Cos.PdfCosDictionary;
            if (resources != null)
            {
                // Any Type entry in the page's direct Resources dictionary is removed.
                resources[PdfNames.Type] = null;
            }

            // Box and Rotate values are read through BookmarkDictionary.FindTemplate rather than
            // by indexing the dictionary directly. Group, at the end of this method, is read by
            // direct indexing.
            PdfCosArray mediaBoxArray = BookmarkDictionary.FindTemplate(pageDictionary, PdfNames.MediaBox) as PdfCosArray;

            if (mediaBoxArray != null)
            {
                if (mediaBoxArray.Length >= 4)
                {
                    mediaBox = ParseRectangle(mediaBoxArray);
                }
                else
                {
                    throw new MivaFen.Core.Exceptions.PdfInvalidDataException(ActivatorEditor.ConnectActivity(13046));
                }
            }
            else
            {
                // A missing MediaBox gets the 612 by 792 default. Going through the property
                // writes that default into the dictionary and sizes any existing layers.
                MediaBox = new MivaFen.Graphics.PdfStandardRectangle(0.0, 0.0, 612.0, 792.0);
            }


            PdfCosArray cropBoxArray = BookmarkDictionary.FindTemplate(pageDictionary, PdfNames.CropBox) as PdfCosArray;

            if (cropBoxArray != null)
            {
                if (cropBoxArray.Length >= 4)
                {
                    cropBox = ParseRectangle(cropBoxArray);


                    // Each crop edge is clamped separately to the media box. For example, media 0
                    // 0 612 792 with crop -10 0 700 800 becomes crop 0 0 612 792.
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
                    throw new MivaFen.Core.Exceptions.PdfInvalidDataException(ActivatorEditor.ConnectActivity(13178));
                }
            }


            PdfCosArray artBoxArray = BookmarkDictionary.FindTemplate(pageDictionary, PdfNames.ArtBox) as PdfCosArray;
            if (artBoxArray != null)
            {
                if (artBoxArray.Length == 4)
                {
                    artBox = new MivaFen.Graphics.PdfStandardRectangle(artBoxArray);
                }
            }

            PdfCosArray trimBoxArray = BookmarkDictionary.FindTemplate(pageDictionary, PdfNames.TrimBox) as PdfCosArray;
            if (trimBoxArray != null)
            {
                if (trimBoxArray.Length == 4)
                {
                    trimBox = new MivaFen.Graphics.PdfStandardRectangle(trimBoxArray);
                }
            }

            PdfCosArray bleedBoxArray = BookmarkDictionary.FindTemplate(pageDictionary, PdfNames.BleedBox) as PdfCosArray;
            if (bleedBoxArray != null)
            {
                if (bleedBoxArray.Length == 4)
                {
                    bleedBox = new MivaFen.Graphics.PdfStandardRectangle(bleedBoxArray);
                }
            }


            PdfCosNumber rotateNumber = BookmarkDictionary.FindTemplate(pageDictionary, PdfNames.Rotate) as PdfCosNumber;
            if (rotateNumber != null)
            {
                int rotation = (int)rotateNumber.Value;
                // Normalizes the stored angle into 0..359. For example, -90 gives -90 % 360 = -90,
                // and adding 360 gives 270. Likewise 450 gives 90.
                rotation = rotation % 360;
                if (rotation < 0)
                {
                    rotation = rotation + 360;
                }

                switch (rotation)
                {
                    case 0:
                    case 90:
                    case 180:
                    case 270:
                        break;
                    default:
                        // Any other angle, such as 45, is replaced. The Rotation setter sees the
                        // stored 45 differ from 0 and writes Rotate 0 into the dictionary.
                        Rotation = 0;
                        break;
                }

            }

            PdfCosDictionary groupDictionary = pageDictionary[PdfNames.Group] as PdfCosDictionary;
            if (groupDictionary != null)
            {
                // Any Group dictionary is wrapped as a PdfTransparencyGroup, whatever its subtype.
                group = new PdfTransparencyGroup(groupDictionary);
            }

        }


        /// <summary>
        /// Fills x1 y1 x2 y2 from the first four numeric entries of the array, skipping
        /// non-numbers. Slots that get no number keep the defaults 0, 0, 612, 792. For example, [0
        /// 0 /X 612 792] yields 0 0 612 792.
        /// </summary>
        private PdfStandardRectangle ParseRectangle(MivaFen.Core.Cos.PdfCosArray array)
        {
            double[] coordinates = new double[] { 0.0, 0.0, 612.0, 792.0 };
            int count = 0;
            int index = 0;
            while (index < array.Length)
            {
                PdfCosNumber number = array[index] as PdfCosNumber;
                if (number != null)
                {
                    coordinates[count] = number.Value;
                    count++;
                    if (count == coordinates.Length)
                    {
                        break;
                    }
                }
                index++;
            }

            // A width closer to zero than 0.001 is replaced by 612 from the left edge. For
            // example, [10 20 10 50] becomes 10 20 622 50. Height is treated the same way below,
            // using 792.
            if (Math.Abs(coordinates[2] - coordinates[0]) < 0.001)
            {
                coordinates[2] = coordinates[0] + 612.0;
            }

            if (Math.Abs(coordinates[3] - coordinates[1]) < 0.001)
            {
                coordinates[3] = coordinates[1] + 792.0;
            }
            return new PdfStandardRectangle(coordinates);
        }



        /// <summary>
        /// Builds the page's optional content collection. The document-level optional content
        /// properties supply the D configuration's ON, OFF and Locked arrays, which set each
        /// group's default state. The groups and sets themselves come from the entries of the
        /// page's Resources Properties dictionary, matched by their Type value.
        /// </summary>
        internal void GenerateDialog(MivaFen.Core.Cos.PdfCosDictionary optionalContentProperties)
        {
            PdfCosArray onArray = null;
            PdfCosArray offArray = null;
            PdfCosArray lockedArray = null;
            if (optionalContentProperties != null)
            {
                // Without a D dictionary all three arrays stay null. ApplyDefaultState then marks
                // every group On, not locked.
                PdfCosDictionary defaultConfig = optionalContentProperties[PdfNames.D] as PdfCosDictionary;
                if (defaultConfig != null)
                {
                    onArray = defaultConfig[PdfNames.ON] as PdfCosArray;
                    offArray = defaultConfig[PdfNames.OFF] as PdfCosArray;
                    lockedArray = defaultConfig[PdfNames.Locked] as PdfCosArray;
                }
            }


            PdfCosDictionary resources = ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resources != null)
            {
                PdfCosDictionary properties = resources[PdfNames.Properties] as PdfCosDictionary;
                if (properties != null)
                {
                    // OrderDockingPane is held true while entries are added in bulk and reset to
                    // false at the end. This happens only when a Properties dictionary exists.
                    optionalContentGroups.OrderDockingPane = true;
                    foreach (string key in properties.Keys)
                    {
                        PdfCosDictionaryContainer propertyDictionary = properties[key] as PdfCosDictionaryContainer;
                        if (propertyDictionary != null)
                        {
                            string type = propertyDictionary.GetKeyValueAsString(PdfNames.Type, "");
                            // The Type is compared against a library string for a single group,
                            // and below against a second one for a set. Entries with any other
                            // Type, or that are not dictionary containers, are skipped.
                            if (type == ActivatorEditor.ConnectActivity(12884))
                            {
                                PdfOptionalContentGroup contentGroup = new PdfOptionalContentGroup(propertyDictionary);
                                optionalContentGroups.DisconnectMemory(key, contentGroup);
                                ApplyDefaultState(contentGroup, onArray, offArray, lockedArray);
                            }
                            else if (type == ActivatorEditor.ConnectActivity(12893))
                            {
                                PdfOptionalContentSet contentSet = new PdfOptionalContentSet(propertyDictionary);
                                optionalContentGroups.DisconnectMemory(key, contentSet);

                                PdfCosArray groupsArray = propertyDictionary[PdfNames.OCGs] as PdfCosArray;
                                // Only direct dictionaries in OCGs whose Type matches the group
                                // string become members. Each member gets the same default-state
                                // handling as a standalone group.
                                for (int i = 0; groupsArray != null && i < groupsArray.Length; i++)
                                {
                                    PdfCosDictionary groupDictionary = groupsArray[i] as PdfCosDictionary;
                                    if (groupDictionary != null)
                                    {
                                        if (groupDictionary.GetKeyValueAsString(PdfNames.Type, "") == ActivatorEditor.ConnectActivity(12884))
                                        {
                                            PdfOptionalContentGroup setGroup = new PdfOptionalContentGroup(groupDictionary);
                                            contentSet.OptionalContentGroups.Add(setGroup);
                                            ApplyDefaultState(setGroup, onArray, offArray, lockedArray);
                                        }
                                    }

                                }
                                optionalContentGroups.DisconnectMemory(key, contentSet);
                            }
                        }
                    }
                    optionalContentGroups.OrderDockingPane = false;
                }
            }
        }


        /// <summary>
        /// Sets a group's default state and lock flag. It compares the object number of each
        /// indirect reference in the three arrays with the group dictionary's OriginalObjectNumber,
        /// and ignores entries that are not indirect references.
        /// </summary>
        private void ApplyDefaultState(PdfOptionalContentGroup contentGroup, PdfCosArray onArray, PdfCosArray offArray, PdfCosArray lockedArray)
        {
            PdfCosDictionaryContainer groupDictionary = contentGroup.RegisterClient as PdfCosDictionaryContainer;
            // When an ON array exists but does not list this group, DefaultState is left as the
            // group already had it. Only a missing ON array forces On.
            if (onArray != null)
            {
                for (int i = 0; i < onArray.Length; i++)
                {
                    PdfCosIndirectReference reference = onArray[i] as PdfCosIndirectReference;
                    if (reference != null)
                    {
                        if (reference.ObjectNumber == groupDictionary.OriginalObjectNumber)
                        {
                            contentGroup.DefaultState = PdfOptionalContentGroupDefaultState.On;
                        }
                    }
                }
            }
            else
            {
                contentGroup.DefaultState = PdfOptionalContentGroupDefaultState.On;
            }

            // OFF is checked after ON, so a group listed in both arrays ends Off.
            if (offArray != null)
            {
                for (int i = 0; i < offArray.Length; i++)
                {
                    PdfCosIndirectReference reference = offArray[i] as PdfCosIndirectReference;
                    if (reference != null)
                    {
                        if (reference.ObjectNumber == groupDictionary.OriginalObjectNumber)
                        {
                            contentGroup.DefaultState = PdfOptionalContentGroupDefaultState.Off;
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
                        if (reference.ObjectNumber == groupDictionary.OriginalObjectNumber)
                        {
                            contentGroup.Locked = true;
                        }
                    }
                }
            }
        }





        /// <summary>
        /// Normalizes Contents into an array and adds the requested graphics layers around it. Bit
        /// 2 inserts a background stream at index 0, drawn before the existing content. Bit 1
        /// appends a foreground stream, drawn after it. For example, flags 3 on Contents [A, B]
        /// gives [bg, A, B, fg]. Each new layer is sized to the crop box, or the media box when
        /// there is no crop box.
        /// </summary>
        internal void EnableDevice(int graphicsFlags)
        {
          
            PdfCosArray contents = null;
            if (ContentStreamContainer[PdfNames.Contents] == null)
            {
                contents = new PdfCosArray();
                ContentStreamContainer[PdfNames.Contents] = contents;
            }
            else
            {
                contents = ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            }

            // Contents existed but was not an array. A single direct stream or indirect reference
            // is wrapped in a new one-element array that replaces it. Any other value is replaced
            // by an empty array.
            if (contents == null)
            {
                contents = new PdfCosArray();
                PdfCosStream contentStream = ContentStreamContainer[PdfNames.Contents] as PdfCosStream;
                if (contentStream != null)
                {
                    contents.Add(contentStream);
                }
                else
                {
                    PdfCosIndirectReference contentReference = ContentStreamContainer[PdfNames.Contents] as PdfCosIndirectReference;
                    if (contentReference != null)
                    {
                        contents.Add(contentReference);
                    }
                }
                ContentStreamContainer[PdfNames.Contents] = contents;
            }

            for (int i = 0; i < contents.Length; i++)
            {
                PdfCosStream stream = contents[i] as PdfCosStream;
                if (stream != null)
                {
                    // Each direct stream that still carries the lastPath marker is passed to
                    // UpdatePane with that key. ToggleOptions uses the same marker to find its
                    // widget stream.
                    if (stream[PdfCustomNames.lastPath] != null)
                    {
                        stream.UpdatePane(PdfCustomNames.lastPath);
                    }
                }
            }

            if ((graphicsFlags & 2) == 2)//before content
            {
                backgroundGraphics = new MivaFen.Graphics.PdfPageGraphics(this, true, false);
                // Clearing both colour spaces on a new layer's FindComponent means nothing about
                // the current colour space is assumed when drawing starts in that stream.
                backgroundGraphics.FindComponent.StrokeColorSpace = null;
                backgroundGraphics.FindComponent.FillColorSpace = null;
                currentGraphics = backgroundGraphics;
            }

            // Because the foreground is created after the background, currentGraphics ends on the
            // foreground when both bits are set. It ends on the background only when bit 2 is set
            // alone.
            if ((graphicsFlags & 1) == 1)//content
            {
                foregroundGraphics = new MivaFen.Graphics.PdfPageGraphics(this, false, true);
                foregroundGraphics.FindComponent.StrokeColorSpace = null;
                foregroundGraphics.FindComponent.FillColorSpace = null;
                currentGraphics = foregroundGraphics;
            }

            if ((graphicsFlags & 2) == 2)//before content
            {
                // Insertion at index 0 puts the background stream before every existing stream, so
                // anything drawn on it is painted first and can be covered by the page's own
                // content.
                contents.Insert(0, backgroundGraphics.SelectDisk);
               backgroundGraphics.FindSolution(cropBox != null  ? cropBox : mediaBox);
                }

            if ((graphicsFlags & 1) == 1)
            {
                contents.Add(foregroundGraphics.SelectDisk);
                foregroundGraphics.FindSolution(cropBox != null  ? cropBox : mediaBox);
            }
        }



        /// <summary>
        /// Builds the annotation collection from the page's Annots entry. Kids-only entries are
        /// expanded in place, widgets are routed through the field collection, and popups and
        /// replies are then linked to their targets. The reader resolves indirect references for
        /// the Annots array and its entries.
        /// </summary>
        internal void ExtractBookmark(MivaFen.Win.QueueList reader)
        {
            PdfCosArray annots = ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
            if (annots == null)
            {
                PdfCosIndirectReference annotsReference = ContentStreamContainer[PdfNames.Annots] as PdfCosIndirectReference;
                if (annotsReference != null)
                {
                    annots = reader.OpenStore(annotsReference, reader.SelectToolbar, true, "") as PdfCosArray;
                }
            }

            if (annots == null)
            {
                return;
            }


            for (int i = 0; i < annots.Length; i++)
            {
                PdfAnnotation annotation = null;
                PdfCosDictionary annotationDictionary = annots[i] as PdfCosDictionary;
                if (annotationDictionary == null)
                {
                    PdfCosIndirectReference annotationReference = annots[i] as PdfCosIndirectReference;
                    if (annotationReference != null)
                    {
                        annotationDictionary = reader.OpenStore(annotationReference, reader.SelectToolbar, true, "") as PdfCosDictionary;
                    }
                }

                if (annotationDictionary != null)
                {
                    // Only when the document's PrintDialog has IncrementalViewLoad set is an
                    // indirect AP entry resolved and stored back, and the resulting appearance
                    // dictionary passed to UpdatePane.
                    if (document != null)
                    {
                        if (document.PrintDialog != null)
                        {
                            if (document.PrintDialog.IncrementalViewLoad == true)
                            {
                                PdfCosDictionary appearance = annotationDictionary[PdfNames.AP] as PdfCosDictionary;

                                

                                if (appearance == null)
                                {
                                    PdfCosIndirectReference appearanceReference = annotationDictionary[PdfNames.AP] as PdfCosIndirectReference;
                                    if (appearanceReference != null)
                                    {
                                        appearance = document.DisableSelection.FindSolution.OpenStore(appearanceReference, reader.SelectToolbar, true, "") as PdfCosDictionary;
                                        annotationDictionary[PdfNames.AP] = appearance;
                                    }
                                }

                                if (appearance != null)
                                {
                                    document.DisableSelection.FindSolution.UpdatePane(appearance, false, true);
                                }
                            }
                        }
                    }

                    // Every loaded annotation dictionary gets its P entry set to this page's
                    // dictionary.
                    annotationDictionary[PdfNames.P] = ContentStreamContainer;

                    string subtype = annotationDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

                    
                    // An entry with no Subtype and a Type other than the tested string is treated
                    // as a container. Its direct-dictionary Kids are spliced into Annots right
                    // after it, and the entry itself is removed. For example, [X, Y] where X has
                    // Kids [k1, k2] becomes [k1, k2, Y]. Then i-- makes k1 the next entry
                    // processed. An entry with no Subtype and the tested Type continues down the
                    // normal path.
                    if (subtype == "")
                    {
                        if (annotationDictionary.GetKeyValueAsString(PdfNames.Type, "") != ActivatorEditor.ConnectActivity(13308))
                        {
                            PdfCosArray kids = annotationDictionary[PdfNames.Kids] as PdfCosArray;
                            if (kids != null)
                            {
                                int inserted = 0;
                                for (int j = 0; j < kids.Length; j++)
                                {
                                    PdfCosDictionary kid = kids[j] as PdfCosDictionary;
                                    if (kid != null)
                                    {
                                        annots.Insert(i + inserted + 1, kid);
                                        inserted++;
                                    }
                                }
                            }
                            annots.RemoveAt(i);
                            i--;
                            continue;
                        }
                    }

                    // For this subtype the field collection is checked first, so a widget already
                    // owned by a loaded field is reused. Otherwise a field is built from the
                    // dictionary and its first widget is used. When that field has no widgets,
                    // annotation stays null and falls through to FreeOptions.
                    if(subtype == ActivatorEditor.ConnectActivity(13321) && fields != null)
                    {
                        annotation = fields.FindComponent(annotationDictionary);
                        if (annotation == null)
                        {
                            PdfField field = StubDictionary.FindTemplate(annotationDictionary, false, true);
                            if (field.Widgets.Count > 0)
                            {
                                annotation = field.Widgets[0];
                            }
                        }
                    }

                    if (annotation == null)
                    {
                        // Every entry that reaches this point gets an annotation object.
                        // FreeOptions handles all subtypes not claimed by the field path above.
                        annotation = PdfAnnotation.FreeOptions(annotationDictionary);
                    }

                    annotations.Add(annotation);
                    annotationDictionary.QuoteDeployment = false;
                }
            }

            // Links each popup to the annotation whose dictionary is its Parent entry, comparing
            // with ==. The search runs over the whole collection and stops at the first match.
            for (int i = 0; i < annotations.Count; i++)
            {
                if (annotations[i].Type == PdfAnnotationType.Popup)
                {
                    PdfPopupAnnotation popup = annotations[i] as PdfPopupAnnotation;
                    if (popup.UnregisterOutline[PdfNames.Parent] != null)
                    {
                        for (int j = 0; j < annotations.Count; j++)
                        {
                            if (popup.UnregisterOutline[PdfNames.Parent] == annotations[j].UnregisterOutline)
                            {
                                popup.Parent = annotations[j];
                                break;
                            }
                        }
                    }
                }
            }


            // Does the same for markup annotations. IRT is matched against every annotation's
            // dictionary to set InReplyTo.
            for (int i = 0; i < annotations.Count; i++)
            {
                PdfMarkupAnnotation markup = annotations[i] as PdfMarkupAnnotation;
                if (markup != null)
                {
                    if (markup.UnregisterOutline[PdfNames.IRT] != null)
                    {
                        for (int j = 0; j < annotations.Count; j++)
                        {
                            if (markup.UnregisterOutline[PdfNames.IRT] == annotations[j].UnregisterOutline)
                            {
                                markup.InReplyTo = annotations[j];
                                break;
                            }
                        }
                    }
                }
            }

        }




        /// <summary>
        /// Loads the page open and close actions from the AA dictionary. The two keys are the same
        /// library strings the OpenAction and CloseAction setters write under. When AA is missing,
        /// both actions keep their previous values.
        /// </summary>
        internal void TestEditor()
        {
            PdfCosDictionary additionalActions = contentStreamContainer[PdfNames.AA] as PdfCosDictionary;
            if (additionalActions != null)
            {
                LoadAction(additionalActions, ActivatorEditor.ConnectActivity(13336), ref openAction);
                LoadAction(additionalActions, ActivatorEditor.ConnectActivity(13341), ref closeAction);
            }
        }

        /// <summary>
        /// The action field is passed by ref and replaced only when the key holds a direct
        /// dictionary. Otherwise it keeps its value.
        /// </summary>
        private void LoadAction(MivaFen.Core.Cos.PdfCosDictionary additionalActions, string key, ref MivaFen.Actions.PdfAction action)
        {
            PdfCosDictionary actionDictionary = additionalActions[key] as PdfCosDictionary;
            if (actionDictionary != null)
            {
                action = PdfAction.CreateAction(actionDictionary);
            }
        }


        /// <summary>
        /// Writes or removes one page action under key. A non-null action creates AA if needed and
        /// stores the action's CosAction. A null action removes the key, and removes AA itself once
        /// empty. For example, clearing the only action drops AA entirely.
        /// </summary>
        internal void ShowActivity(string key, PdfAction action)
        {
            if (action != null)
            {
                PdfCosDictionary additionalActions = contentStreamContainer[PdfNames.AA] as PdfCosDictionary;
                if (additionalActions == null)
                {
                    additionalActions = new PdfCosDictionary();
                    contentStreamContainer[PdfNames.AA] = additionalActions;
                }

                additionalActions[key] = action.CosAction;
            }
            else
            {
                PdfCosDictionary additionalActions = contentStreamContainer[PdfNames.AA] as PdfCosDictionary;
                if (additionalActions != null)
                {
                    additionalActions[key] = null;
                    if (additionalActions.Count == 0)
                    {
                        contentStreamContainer[PdfNames.AA] = null;
                    }
                }
            }
        }



        

            /// <summary>
            /// Turns annotations recognised as field widgets into fields. It must run after
            /// ExtractBookmark has filled the annotations. Each match is located within acroForm,
            /// given an AcroForm entry, built into a PdfField, and then replaces the original
            /// annotation with the field's first widget.
            /// </summary>
            internal void OpenStore(MivaFen.Core.Cos.PdfCosDictionary acroForm)
        {
            fields.OrderDockingPane = true;
            for (int i = 0; i < annotations.Count; i++)
            {
                // Compares the annotation dictionary entry read through ClearEditor with the same
                // string ExtractBookmark uses to route annotations to the field collection.
                if (annotations[i].UnregisterOutline.ClearEditor(ActivatorEditor.ConnectActivity(1103), "") == ActivatorEditor.ConnectActivity(13321))
                {
                    PdfCosDictionary fieldDictionary = MivaFen.Win.StubDictionary.SelectSolution(annotations[i].UnregisterOutline, acroForm);
                    if (fieldDictionary != null)
                    {
                        fieldDictionary[PdfNames.AcroForm] = acroForm;
                        MivaFen.Forms.PdfField field = MivaFen.Win.StubDictionary.FindTemplate(fieldDictionary, true, true);
                        annotations[i] = field.Widgets[0];
                        fields.Add(field);
                    }
                }
            }
            fields.OrderDockingPane = false;
        }


        /// <summary>
        /// Draws visible and hidden field widgets into one content stream and removes every widget
        /// from the page. That stream is either an existing content stream marked with lastPath set
        /// to wrapperMap, or a new marked stream. The appearanceFlag value is passed to each
        /// widget's JoinFile.
        /// </summary>
        internal void ToggleOptions(bool appearanceFlag)
        {
            PdfCosStream widgetStream = null;
            bool isNewStream = true;
            if (ContentStreamContainer != null)
            {
                PdfCosArray contents = ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
                for (int i = 0; i < contents.Length; i++)
                {
                    PdfCosStream stream = contents[i] as PdfCosStream;
                    if (stream != null)
                    {
                        // If several streams carry the marker, the last one in Contents wins.
                        // Finding one also means it is already in Contents and must not be added
                        // again.
                        if (stream.GetKeyValueAsString(PdfCustomNames.lastPath, "") == PdfCustomNames.wrapperMap.Value)
                        {
                            widgetStream = stream;
                            isNewStream = false;
                        }
                    }
                }

                if (widgetStream == null)
                {
                    widgetStream = new PdfCosStream();
                    widgetStream[PdfCustomNames.lastPath] = PdfCustomNames.wrapperMap;
                    widgetStream.InternalStream = new PdfBlockStream();
                    DirectoryInvoker.ConnectActivity(widgetStream.InternalStream, ActivatorEditor.ConnectActivity(13346));
            }


                bool hasWidgets = false;
                // j advances only past annotations that are not widgets. Removing a widget shifts
                // the next annotation into index j, so advancing there would skip it.
                for (int j = 0; j < annotations.Count; )
                {
                    PdfFieldWidget widget = annotations[j] as PdfFieldWidget;
                    if (widget != null)
                    {
                        // Widgets with any other visibility are removed without being drawn.
                        if (widget.Visibility == PdfFieldWidgetVisibility.Visible || widget.Visibility == PdfFieldWidgetVisibility.Hidden)
                        {
                            widget.JoinFile(widgetStream.InternalStream, appearanceFlag, true);
                            hasWidgets = true;
                        }
                        bool removed = annotations.Remove(widget);
                    }
                    else
                    {
                        j++;
                    }
                }
               // All fields are dropped, since their widgets have just left the page.
               fields.Clear();

                // A new stream joins Contents only if at least one widget was drawn into it. A new
                // stream that received nothing is still encoded below but left out of Contents.
                if (hasWidgets == true && isNewStream == true)
                {
                    contents.Add(widgetStream);
                }

                
                // The stream data is replaced by Filter.FindComponent's result and labelled
                // FlateDecode. The marker is then removed, so a later call does not find this
                // stream and creates a new one.
                widgetStream.InternalStream = Filter.FindComponent(widgetStream.InternalStream);
                widgetStream[PdfNames.Filter] = PdfNames.FlateDecode;
                widgetStream[PdfCustomNames.lastPath] = null;
            }
        }

        /// <summary>
        /// Passes mode through the page's resources, using a fresh visited map for each call, and
        /// then to every loaded annotation. It does nothing for resources when SelectProcess
        /// returns null, and nothing for annotations when the collection is null, as after Save.
        /// </summary>
        internal void ToggleStream(int mode)
        {
            PdfCosDictionary resources = SelectProcess();
            if (resources != null)
            {
                Dictionary<PdfCosDictionary, PdfCosDictionary> visited = new Dictionary<PdfCosDictionary, PdfCosDictionary>();
                BookmarkDictionary.SelectSolution(resources, visited, mode);
            }

            if (annotations != null)
            {
                for (int i = 0; i < annotations.Count; i++)
                {
                    annotations[i].ToggleXmlFile(mode);
                }
            }
        }



        /// <summary>
        /// Passes the current layer's stream to PluginFactory.RemoveAssistant. currentGraphics must
        /// be non-null, which is not the case after Save or for a page loaded without graphics
        /// flags.
        /// </summary>
        internal override void InsertComponent()
        {
            PluginFactory.RemoveAssistant(currentGraphics.SelectDisk.InternalStream);            
        }

        /// <summary>
        /// Prepares the current layer's stream, then passes the crop box (or media box) corners and
        /// the normalized rotation, so drawing matches the page's visible area and orientation.
        /// </summary>
        internal override void AllocateAssistant()
        {
            PluginFactory.FindSolution(currentGraphics.SelectDisk.InternalStream);

            PdfStandardRectangle visibleArea = cropBox != null ? cropBox : mediaBox;

            PluginFactory.AllocatePartition(currentGraphics.SelectDisk.InternalStream, visibleArea.LLX, visibleArea.LLY, visibleArea.URX, visibleArea.URY, Rotation);            
        }

        /// <summary>
        /// Resolves an optional content name used by the content stream through this page's
        /// collection indexer.
        /// </summary>
        internal override PdfOptionalContentBase ToggleAssistant(string name)
        {
            return OptionalContentGroups[name];
        }

        


        /// <summary>
        /// Walks XObject resources recursively. It removes each XObject whose Subtype matches a
        /// library string, but still descends into that XObject's own Resources. The visited map
        /// makes each stream processed once, so shared or cyclic forms do not recurse forever.
        /// </summary>
        private void ClearXObjects(MivaFen.Core.Cos.PdfCosDictionary resources, Dictionary<PdfCosStream, bool> visited)
        {
            PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xObjects != null)
            {
                foreach (string key in xObjects.Keys)
                {
                    PdfCosStream xObject = xObjects[key] as PdfCosStream;
                    if (xObject != null)
                    {
                        if (visited.ContainsKey(xObject) == false)
                        {
                            visited[xObject] = true;
                            if (xObject.GetKeyValueAsString(PdfNames.Subtype, "") == ActivatorEditor.ConnectActivity(13389))
                            {
                                xObjects[key] = null;
                            }

                            PdfCosDictionary xObjectResources = xObject[PdfNames.Resources] as PdfCosDictionary;
                            if (xObjectResources != null)
                            {
                                ClearXObjects(xObjectResources, visited);
                            }

                        }
                    }
                }
            }
        }


        /// <summary>
        /// Brackets all current content between a new start stream at index 0 and a new end stream
        /// at the end, once per page. Contents is first normalized to an array in the same way as
        /// in EnableDevice. The end stream also gets the visible box through
        /// DirectoryInvoker.DisconnectMemory.
        /// </summary>
        internal void DeleteToolbox()
        {
            if (this.contentStreamsWrapped == false)
            {
                this.contentStreamsWrapped = true;
                PdfCosArray contents = contentStreamContainer[PdfNames.Contents] as PdfCosArray;

                if (contents == null)
                {
                    contents = new PdfCosArray();
                    PdfCosStream contentStream = contentStreamContainer[PdfNames.Contents] as PdfCosStream;
                    if (contentStream != null)
                    {
                        contents.Add(contentStream);
                    }
                    else
                    {
                        PdfCosIndirectReference contentReference = contentStreamContainer[PdfNames.Contents] as PdfCosIndirectReference;
                        if (contentReference != null)
                        {
                            contents.Add(contentReference);
                        }
                    }
                    contentStreamContainer[PdfNames.Contents] = contents;
                }

                PdfCosStream startStream = new PdfCosStream();
                startStream.InternalStream = new PdfBlockStream();
                DirectoryInvoker.ConnectActivity(startStream.InternalStream, ActivatorEditor.ConnectActivity(13402));

                contents.Insert(0, startStream);

                PdfCosStream endStream = new PdfCosStream();
                endStream.InternalStream = new PdfBlockStream();
                DirectoryInvoker.ConnectActivity(endStream.InternalStream, ActivatorEditor.ConnectActivity(13409));

                DirectoryInvoker.DisconnectMemory(endStream, cropBox != null ? cropBox : mediaBox);

                contents.Add(endStream);
            }
            
        }


        /// <summary>
        /// The page dictionary itself, not a copy. Edits to it bypass the typed fields above, which
        /// are not refreshed.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return contentStreamContainer;
            }
        }

        /// <summary>
        /// The setter is internal; the owning document assigns it.
        /// </summary>
        public PdfFixedDocument Document
        {
            get
            {
                return document;
            }

            internal set
            {
                document = value;
            }
        }


        public PdfXmpMetadata XmpMetadata
        {
            get
            {
                return xmpMetadata;
            }

            // Setting metadata stores its ReduceGroup stream as the Metadata entry. Setting null
            // removes the entry.
            set
            {
                xmpMetadata = value;

                if (xmpMetadata != null)
                {
                    contentStreamContainer[PdfNames.Metadata] = xmpMetadata.ReduceGroup;
                }
                else
                {
                    contentStreamContainer[PdfNames.Metadata] = null;
                }
            }
        }


        public MivaFen.Annotations.PdfAnnotationCollection Annotations
        {
            get
            {
                return annotations;
            }
        }


        public MivaFen.Forms.PdfFieldCollection Fields
        {
            get
            {
                return fields;
            }
        }

        public MivaFen.Graphics.PdfPageGraphics Graphics
        {
            get
            {
                return currentGraphics;
            }

            // Only one transition is honoured. When the background layer is current and null is
            // assigned, drawing falls back to the foreground layer and the background is dropped.
            // Any other assignment is ignored.
            internal set
            {
                if (currentGraphics == backgroundGraphics)
                {
                    if (value == null)
                    {
                        currentGraphics = foregroundGraphics;
                        backgroundGraphics = null;
                    }
                }
            }
        }


        /// <summary>
        /// The getter matches the crop box, or the media box, against the predefined sizes by width
        /// and height, without regard to rotation.
        /// </summary>
        public PdfPageSize PageSize
        {
            get
            {
                MivaFen.Graphics.PdfStandardRectangle box = cropBox;
                if (box == null)
                {
                    box = mediaBox;
                }
                return PdfPageSize.GetPredefinedPageSize(box.Width, box.Height);
            }

            // The setter keeps the media box's lower-left corner and resizes from it. For example,
            // media 10 10 622 802 set to a size of w by h becomes 10 10 10+w 10+h. The crop box is
            // then reset to equal the new media box, which also resizes both layers.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(13416), ActivatorEditor.ConnectActivity(13427));
                }
                if (mediaBox == null)
                {
                    mediaBox = new MivaFen.Graphics.PdfStandardRectangle(0.0, 0.0, value.Width, value.Height);
                }
                else
                {
                    mediaBox = new MivaFen.Graphics.PdfStandardRectangle(mediaBox.LLX, mediaBox.LLY, mediaBox.LLX + value.Width, mediaBox.LLY + value.Height);
                }
 
                contentStreamContainer[PdfNames.MediaBox] = mediaBox.ConnectActivity;
                CropBox = new MivaFen.Graphics.PdfStandardRectangle(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY);
            }
        }


        /// <summary>
        /// Crop and media boxes are intersected when both exist. If that intersection has zero
        /// width or height, 0 0 612 792 is returned instead. With only one of the boxes present,
        /// that box is returned as is.
        /// </summary>
        public MivaFen.Graphics.PdfStandardRectangle VisibleBox
        {
            get
            {
                MivaFen.Graphics.PdfStandardRectangle visibleBox = null;
                MivaFen.Graphics.PdfStandardRectangle crop = cropBox;
                MivaFen.Graphics.PdfStandardRectangle media = mediaBox;
                if ((crop != null) && (media != null))
                {
                    visibleBox = PdfStandardRectangle.Intersect(crop, media);
                    if ((visibleBox.Width == 0) || (visibleBox.Height == 0))
                    {
                        visibleBox = new MivaFen.Graphics.PdfStandardRectangle(0.0, 0.0, 612.0, 792.0);
                    }
                }
                else if (crop == null)
                {
                    visibleBox = media;
                }
                else
                {
                    visibleBox = crop;
                }

                return visibleBox;
            }
        }


        public PdfStandardRectangle MediaBox
        {
            get
            {
                return mediaBox;

            }

            // Null throws. The dictionary entry is rewritten only when value != the current box.
            // Layers are resized only without a crop box, since a crop box takes precedence as the
            // visible area.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(13490), ActivatorEditor.ConnectActivity(13507));
                }

                if (mediaBox != value)
                {
                    mediaBox = value;
                    ContentStreamContainer[PdfNames.MediaBox] = mediaBox.ConnectActivity;
                }

                if(cropBox==null)
                {
                    if (backgroundGraphics != null)
                    {
                        backgroundGraphics.FindSolution(mediaBox);                        
                    }

                    if(foregroundGraphics!=null)
                    {
                        foregroundGraphics.FindSolution(mediaBox);
                    }
                }

                
            }
        }


        public PdfStandardRectangle CropBox
        {
            get
            {
                return cropBox;

            }

            // Null removes the crop entry through UpdatePane, and the media box then becomes the
            // visible area. Both layers are resized to the resulting area in every case, even when
            // the same box is assigned again.
            set
            {
                if (value == null)
                {
                    ContentStreamContainer.UpdatePane(ActivatorEditor.ConnectActivity(13556));
                    cropBox = value;
                }
                else
                {
                    if (cropBox != value)
                    {
                        cropBox = value;
                        ContentStreamContainer[PdfNames.CropBox] = cropBox.ConnectActivity;
                    }
                }

                if (backgroundGraphics != null)
                {
                    backgroundGraphics.FindSolution(cropBox != null  ? cropBox : mediaBox);                    
                }

                if(foregroundGraphics!=null)
                {
                    foregroundGraphics.FindSolution(cropBox != null ? cropBox : mediaBox);
                }

               
            }
        }



        public PdfStandardRectangle ArtBox
        {
            get
            {
                return artBox;

            }

            // The art, trim and bleed setters follow the crop box pattern, but they do not touch
            // the graphics layers. These boxes never affect the visible area used here.
            set
            {
                if (value == null)
                {
                    ContentStreamContainer.UpdatePane(ActivatorEditor.ConnectActivity(13573));
                    artBox = value;
                }
                else
                {
                    if (artBox != value)
                    {
                        artBox = value;
                        ContentStreamContainer[PdfNames.ArtBox] = artBox.ConnectActivity;
                    }
                }
            }
        }


        public PdfStandardRectangle TrimBox
        {
            get
            {
                return trimBox;

            }

            set
            {
                if (value == null)
                {
                    ContentStreamContainer.UpdatePane(ActivatorEditor.ConnectActivity(13588));
                    trimBox = value;
                }
                else
                {
                    if (trimBox != value)
                    {
                        trimBox = value;
                        ContentStreamContainer[PdfNames.TrimBox] = trimBox.ConnectActivity;
                    }
                }
            }
        }

        public PdfStandardRectangle BleedBox
        {
            get
            {
                return bleedBox;

            }

            set
            {
                if (value == null)
                {
                    ContentStreamContainer.UpdatePane(ActivatorEditor.ConnectActivity(13605));
                    bleedBox = value;
                }
                else
                {
                    if (bleedBox != value)
                    {
                        bleedBox = value;
                        ContentStreamContainer[PdfNames.BleedBox] = bleedBox.ConnectActivity;
                    }
                }
            }
        }


        /// <summary>
        /// Width as seen after rotation. At 90 or 270 degrees it is the box height. For example, a
        /// 612 by 792 crop box rotated 90 reports Width 792. Rotation is never negative here, so
        /// Math.Abs changes nothing.
        /// </summary>
        public double Width
        {
            get
            {
                int rotation = Math.Abs(Rotation);
                MivaFen.Graphics.PdfStandardRectangle box = CropBox;
                if(box==null)
                {
                    box = MediaBox;
                }

                switch (rotation)
                {
                    case 0:
                    case 180:                        
                       return box.Width;
                }
                return box.Height;
            }

            // Values of 0 or below throw. On a page rotated 90 or 270 the stored height is changed
            // instead of the width. The media box is changed in place, and the crop box copy is
            // assigned back through CropBox, which resizes the layers.
            set
            {
                if(value <= 0)
                {
                    throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(13624));
                }

                double size = value;
                int rotation = Math.Abs(Rotation);
                bool rotated = (rotation == 90 || rotation == 270);
                MivaFen.Graphics.PdfStandardRectangle box = CropBox;


                // Without a crop box, a copy of the media box becomes the new crop box.
                if (box == null)
                {
                    box = new MivaFen.Graphics.PdfStandardRectangle(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY);
                }


                if (rotated == true)
                {
                    box.Height = size;
                    mediaBox.Height = size;
                }
                else
                {
                    box.Width = size;
                    mediaBox.Width = size;
                }

                CropBox = box;
            }
        }


        /// <summary>
        /// Height mirrors Width. At 90 or 270 degrees it reports the box width.
        /// </summary>
        public double Height
        {
            get
            {
                int rotation = Math.Abs(Rotation);
                MivaFen.Graphics.PdfStandardRectangle box = CropBox;
                if (box == null)
                {
                    box = MediaBox;
                }

                switch (rotation)
                {
                    case 0:
                    case 180:
                        return box.Height;                        
                }
                return box.Width;
            }

            // Same rules as the Width setter with the axes swapped. On a rotated page the stored
            // width changes.
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(13635));
                }


                double size = value;
                int rotation = Math.Abs(Rotation);
                bool rotated = (rotation == 90 || rotation == 270);
                MivaFen.Graphics.PdfStandardRectangle box = CropBox;


                if (box == null)
                {
                    box = new MivaFen.Graphics.PdfStandardRectangle(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY);
                }

                


                if(rotated == true)
                {
                    box.Width = size;
                    mediaBox.Width = size;
                }
                else
                {
                    box.Height = size;
                    mediaBox.Height = size;
                }

                CropBox = box;
            }
        }




        public int Rotation
        {
            get
            {
                // Reads Rotate through the same lookup LoadPageBoxes uses, defaulting to 0. The
                // value is truncated to int and normalized, so -90 reads as 270 and 450 as 90.
                PdfCosNumber rotateNumber = MivaFen.Win.BookmarkDictionary.FindTemplate(contentStreamContainer, PdfNames.Rotate) as PdfCosNumber;
                int rotation = rotateNumber == null ? 0 : (int)rotateNumber.Value;
                rotation = rotation % 360;
                if (rotation < 0)
                {
                    rotation = rotation + 360;
                }
                return rotation;

            }

            // Only 0, 90, 180 and 270 are accepted, so -90 throws even though the getter would
            // normalize it. Assigning the current value writes nothing and leaves the layers as
            // they are.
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
                        throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(13648));
                }

                if (Rotation != value)
                {

                    ContentStreamContainer[PdfNames.Rotate] = new PdfCosNumber((double)value);
                    if (backgroundGraphics != null)
                    {
                        backgroundGraphics.FindSolution(cropBox != null ? cropBox : mediaBox);
                    }

                    if (foregroundGraphics != null)
                    {
                        foregroundGraphics.FindSolution(cropBox != null ? cropBox : mediaBox);
                    }
                }

              
            }
        }


        public double UserUnit
        {
            get
            {
                // Defaults to 1.0 when absent. A stored value below zero is replaced with 1.0 on
                // read.
                PdfCosNumber userUnitNumber = MivaFen.Win.BookmarkDictionary.FindTemplate(contentStreamContainer, PdfNames.UserUnit) as PdfCosNumber;
                double userUnit = userUnitNumber != null ? userUnitNumber.Value : 1.0;
                if (userUnit < 0.0)
                {
                    userUnit = 1.0;
                }
                return userUnit;
            }

            set
            {
                // The setter rejects zero and negative values, then stores the value directly on
                // the page dictionary.
                if (value <= 0.0)
                {
                    throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(13665));
                }
                ContentStreamContainer[PdfNames.UserUnit] = new PdfCosNumber(value);
            }
        }


        public MivaFen.Spatial.PdfViewportCollection Viewports
        {
            get
            {
                return viewports;
            }

            // Assigning a collection stores its ConnectActivity array as VP. Null removes VP.
            set
            {
                viewports = value;
                if (viewports != null)
                {
                    CosDictionary[PdfNames.VP] = viewports.ConnectActivity;
                }
                else
                {
                    CosDictionary[PdfNames.VP] = null;
                }
            }
        }


        public MivaFen.Graphics.OptionalContent.PdfOptionalContentGroupCollection OptionalContentGroups
        {
            get
            {
                return optionalContentGroups;

            }
            internal set
            {
                optionalContentGroups = value;
            }
        }


        public PdfPageTabOrder TabOrder
        {
            get
            {
                // Row is the result for a missing Tabs entry and for any value not matching the
                // five known names.
                PdfPageTabOrder tabOrder = PdfPageTabOrder.Row;
                string tabs = CosDictionary.GetKeyValueAsString(PdfNames.Tabs, "");
                if (tabs == ActivatorEditor.ConnectActivity(13682))
                {
                    tabOrder = PdfPageTabOrder.Row;
                    
                }
                else if (tabs == ActivatorEditor.ConnectActivity(13341))
                {
                    tabOrder = PdfPageTabOrder.Column;
                }
                else if (tabs == ActivatorEditor.ConnectActivity(1222))
                {
                    tabOrder = PdfPageTabOrder.Structure;
                }
                else if (tabs == ActivatorEditor.ConnectActivity(13687))
                {
                    tabOrder = PdfPageTabOrder.Annotations;
                }
                else if (tabs == ActivatorEditor.ConnectActivity(13692))
                {
                    tabOrder = PdfPageTabOrder.Widgets;
                }
                return tabOrder;
            }

            set
            {
                string tabs = null;
                switch (value)
                {
                    case PdfPageTabOrder.Row:
                    case PdfPageTabOrder.Column:
                    case PdfPageTabOrder.Structure:
                    case PdfPageTabOrder.Annotations:
                    case PdfPageTabOrder.Widgets:
                        // The stored name is a library prefix followed by the first letter of the
                        // enum member's name, for example C for Column. Any value outside the five
                        // listed leaves tabs null, which removes the Tabs entry.
                        tabs = ActivatorEditor.ConnectActivity(525) + value.ToString().Substring(0, 1);
                        break;
                }

                CosDictionary[PdfNames.Tabs] = tabs != null ? new PdfCosName(tabs) : null;
            }
        }




        public MivaFen.Actions.PdfAction OpenAction
        {
            get
            {
                return openAction;
            }

            // The field is updated first, then written to AA under the same key TestEditor reads.
            // Null removes the key.
            set
            {
                openAction = value;
                ShowActivity(ActivatorEditor.ConnectActivity(13336), openAction);
            }
        }

        public MivaFen.Actions.PdfAction CloseAction
        {
            get
            {
                return closeAction;
            }

            set
            {
                closeAction = value;
                ShowActivity(ActivatorEditor.ConnectActivity(13341), closeAction);
            }
        }


        public MivaFen.Graphics.PdfGroupXObject Group
        {
            get
            {
                return group;
            }

            // Null removes the Group entry; otherwise the group's ConnectActivity object is
            // stored.
            set
            {
                group = value;
                CosDictionary[PdfNames.Group] = group!=null ? group.ConnectActivity : null;
            } 

        }


        /// <summary>
        /// Adds both graphics layers to a page that was loaded without them. It does nothing unless
        /// the page belongs to a document and has no current layer. An indirect Contents entry is
        /// resolved first, because EnableDevice would otherwise wrap the reference itself as a
        /// single element. With enableAllOperations, each indirect element of the array is also
        /// resolved in place.
        /// </summary>
        public void LoadGraphics(bool enableAllOperations)
        {
            if (document != null)
            {
                if (this.Graphics == null)
                {
                    PdfCosIndirectReference contentsReference = contentStreamContainer[PdfNames.Contents] as PdfCosIndirectReference;
                    PdfCosObject contentsObject;
                    if (contentsReference != null)
                    {
                        contentsObject = document.DisableSelection.FindSolution.OpenStore(contentsReference, document.SecurityHandler, true, "");
                        contentStreamContainer[PdfNames.Contents] = contentsObject;
                    }

                    PdfCosArray contents = contentStreamContainer[PdfNames.Contents] as PdfCosArray;

                    if (contents != null && enableAllOperations == true)
                    {
                        for (int i = 0; i < contents.Length; i++)
                        {
                            contentsReference = contents[i] as PdfCosIndirectReference;
                            if (contentsReference != null)
                            {
                                contents[i] = document.DisableSelection.FindSolution.OpenStore(contentsReference, document.SecurityHandler, true, "");
                            }
                        }
                    }

                    
                    EnableDevice(3);

                    // An indirect Resources entry is resolved and stored back, and the resolved
                    // dictionary is passed to UpdatePane.
                    PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resources == null)
                    {
                        PdfCosIndirectReference resourcesReference = contentStreamContainer[PdfNames.Resources] as PdfCosIndirectReference;
                        if (resourcesReference != null)
                        {
                            resources = this.document.DisableSelection.FindSolution.OpenStore(resourcesReference, this.document.SecurityHandler, true, "") as PdfCosDictionary;
                            contentStreamContainer[PdfNames.Resources] = resources;
                        }
                    }

                    if (resources != null)
                    {
                        this.document.DisableSelection.FindSolution.UpdatePane(resources, false, true);
                    }
                }
            }
        }


        /// <summary>
        /// A new set is passed in for each call, and DomainLoader.ConnectActivity's result is
        /// returned. The two flags choose whether embedded and non-embedded fonts are included.
        /// </summary>
        public System.Collections.Generic.HashSet<PdfCosDictionary> GetPageFonts(bool includeEmbeddedFont, bool includeNonEmbeddedFonts)
        {
            System.Collections.Generic.HashSet<PdfCosDictionary> fonts = new System.Collections.Generic.HashSet<PdfCosDictionary>();
            return DomainLoader.ConnectActivity(this, includeEmbeddedFont, includeNonEmbeddedFonts, fonts);
        }


        /// <summary>
        /// Joins the decoded data of every Contents stream into one new stream, with a space byte
        /// after each. The space keeps the last token of one stream from running into the first
        /// token of the next. The result replaces Contents, labelled FlateDecode. Every element
        /// must be a direct stream.
        /// </summary>
        internal void ClearEditor()
        {
            PdfCosArray contents = CosDictionary[PdfNames.Contents] as PdfCosArray;
            if (contents != null)
            {
                PdfBlockStream mergedStream = new PdfBlockStream();

                for (int i = 0; i < contents.Length; i++)
                {
                    PdfCosStream stream = contents[i] as PdfCosStream;
                    stream.DecodedStream.WriteTo(mergedStream);
                    mergedStream.WriteByte(32);
                }

                PdfCosStream mergedContent = new PdfCosStream();
                mergedContent.InternalStream = Filter.FindComponent(mergedStream);
                mergedContent[PdfNames.Filter] = PdfNames.FlateDecode;
                CosDictionary[PdfNames.Contents] = mergedContent;
            }
        }

        /// <summary>
        /// Has effect only when a background layer exists. OverExistingPageContent selects the
        /// foreground layer and any other position selects the background. Without a background the
        /// current layer stays as it is.
        /// </summary>
        public void SetGraphicsPosition(PdfPageGraphicsPosition graphicsPosition)
        {
            if (backgroundGraphics != null)
            {
                currentGraphics = graphicsPosition == PdfPageGraphicsPosition.OverExistingPageContent ? foregroundGraphics : backgroundGraphics;
            }
        }


        /// <summary>
        /// Writes the page and every object reachable from it, then releases the page's loaded
        /// state. It requires a document with an UnregisterProcess writer. DeleteToolbox runs
        /// first, so the start and end streams are included. Afterwards Annotations, Fields and
        /// Graphics return null.
        /// </summary>
        public void Save()
        {
            if (document == null)
            {
                throw new InvalidOperationException(ActivatorEditor.ConnectActivity(13697));
            }


            if (document.UnregisterProcess == null)
            {
                throw new InvalidOperationException(ActivatorEditor.ConnectActivity(13824));
            }

            DeleteToolbox();
            if (document.UnregisterProcess.FindTemplate != null)
            {
                document.UnregisterProcess.FindTemplate.FindTemplate(document, false);
            }


            Dictionary<ServerTree, bool> pageObjects = document.DisableSelection.EditDatabase.FormatActivator(contentStreamContainer);

            // Object numbers are handed out from the writer's next free number, and each
            // AssignObjectNumber returns the next one. For example, starting at 10 with three
            // objects taking one number each gives 10, 11 and 12, leaving objectNumber at 13.
            long objectNumber = document.UnregisterProcess.OpenRegistry;

           
            foreach (KeyValuePair<ServerTree, bool> pageObject in pageObjects)
            {
                objectNumber = pageObject.Key.AssignObjectNumber(document.UnregisterProcess, objectNumber);
            }

            
            // Given the highest number used, 12 in the example above.
            document.UnregisterProcess.AllocatePartition(objectNumber - 1);

            PdfCosDictionaryContainer dictionaryContainer = null;

            foreach (KeyValuePair<ServerTree, bool> pageObject in pageObjects)
            {
                dictionaryContainer = pageObject.Key as PdfCosDictionaryContainer;
                // Dictionary containers carrying the wrapperCount marker are numbered above but
                // not written here.
                if (dictionaryContainer == null || dictionaryContainer[PdfCustomNames.wrapperCount] == null)
                {
                    pageObject.Key.Write(document.UnregisterProcess, pageObject.Key.Number);
                }
            }

            
            // Advances the writer past the numbers just used, so later saves do not reuse them.
            document.UnregisterProcess.OpenRegistry = objectNumber;

            annotations = null;
            fields = null;
            backgroundGraphics = null;
            foregroundGraphics = null;
            currentGraphics = null;

            // Parent and Resources are read before SelectToolbar and put back afterwards, and Type
            // is set to Page again.
            PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            PdfCosObject parent = contentStreamContainer[PdfNames.Parent];
            contentStreamContainer.SelectToolbar();
            contentStreamContainer[PdfNames.Parent] = parent;
            contentStreamContainer[PdfNames.Resources] = resources;
            contentStreamContainer[PdfNames.Type] = PdfNames.Page;

            if (resources != null)
            {
                Dictionary<PdfCosStream, bool> visited = new Dictionary<PdfCosStream, bool>();
                // After writing, XObjects matching the Subtype that ClearXObjects checks are
                // removed from the kept resources, with each stream visited once.
                ClearXObjects(resources, visited);
                visited.Clear();
            }
            
         }


        /// <summary>
        /// Writes every object reachable from the page's direct XObject streams. It uses the same
        /// numbering steps as Save, then sets each written stream's InternalStream to null, leaving
        /// only the numbered objects.
        /// </summary>
        public void SaveImages()
        {
            if (document == null)
            {
                throw new InvalidOperationException(ActivatorEditor.ConnectActivity(13994));
            }


            if (document.UnregisterProcess == null)
            {
                throw new InvalidOperationException(ActivatorEditor.ConnectActivity(14130));
            }

            

            List<ServerTree> imageObjects = new List<ServerTree>();
            PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resources != null)
            {
                PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
                if (xObjects != null)
                {
                    foreach (string key in xObjects.Keys)
                    {
                        PdfCosStream xObject = xObjects[key] as PdfCosStream;
                        if (xObject != null)
                        {
                            // Objects are collected for each XObject separately, so the list
                            // follows the XObject dictionary's key order.
                            Dictionary<ServerTree, bool> xObjectObjects = document.DisableSelection.EditDatabase.FormatActivator(xObject);
                            foreach (KeyValuePair<ServerTree, bool> entry in xObjectObjects)
                            {
                                imageObjects.Add(entry.Key);
                            }
                        }
                    }
                }
            }

            long objectNumber = document.UnregisterProcess.OpenRegistry;

            for (int i = 0; i < imageObjects.Count; i++)
            {
                objectNumber = imageObjects[i].AssignObjectNumber(document.UnregisterProcess, objectNumber);
            }

            document.UnregisterProcess.AllocatePartition(objectNumber - 1);


            for (int i = 0; i < imageObjects.Count; i++)
            {
                imageObjects[i].Write(document.UnregisterProcess, imageObjects[i].Number);
            }

            
            document.UnregisterProcess.OpenRegistry = objectNumber;

            for (int i = 0; i < imageObjects.Count; i++)
            {
                PdfCosStream stream = imageObjects[i] as PdfCosStream;
                if (stream != null)
                {
                    stream.InternalStream = null;
                }
            }

            
        }

        /// <summary>
        /// Writes only those direct content streams that already have a Filter entry, numbered from
        /// the writer's next free number. Each written stream's data is then released. Streams
        /// without a filter are left in memory. Contents must be an array.
        /// </summary>
        public void SaveGraphics()
        {
            if (document == null)
            {
                throw new InvalidOperationException(ActivatorEditor.ConnectActivity(13994));
            }


            if (document.UnregisterProcess == null)
            {
                throw new InvalidOperationException(ActivatorEditor.ConnectActivity(14130));
            }

            long objectNumber = document.UnregisterProcess.OpenRegistry;

            PdfCosArray contents = contentStreamContainer[PdfNames.Contents] as PdfCosArray;

          
            
            for (int i = 0; i < contents.Length; i++)
            {
                PdfCosStream stream = contents[i] as PdfCosStream;
                if (stream != null)
                {
                    if (stream[PdfNames.Filter] != null)
                    {
                        objectNumber = stream.SortBookmark(document.UnregisterProcess, objectNumber);
                    }
                }
            }

            document.UnregisterProcess.AllocatePartition(objectNumber  - 1);
            for (int i = 0; i < contents.Length; i++)
            {
                PdfCosStream stream = contents[i] as PdfCosStream;
                if (stream != null && stream[PdfNames.Filter] != null)
                {
                    // Written in the same order they were numbered. InternalStream is set to null
                    // right after each stream is written.
                    stream.OrderTemplate(document.UnregisterProcess, stream.DisableSelection);
                    stream.InternalStream = null;
                }
            }

            document.UnregisterProcess.OpenRegistry = objectNumber;
        }


        /// <summary>
        /// Converts a point from visual coordinates to the page's standard coordinates using this
        /// page through BookmarkDictionary.
        /// </summary>
        public PdfPoint ConvertVisualPointToStandardPoint(PdfPoint point)
        {
            return BookmarkDictionary.ConnectActivity(point, this);
        }

        public PdfPoint ConvertStandardPointToVisualPoint(PdfPoint point)
        {
            return BookmarkDictionary.InsertMethod(point, this);
        }

        public PdfStandardRectangle ConvertVisualRectangleToStandardRectangle(PdfVisualRectangle visualRectangle)
        {
            if (visualRectangle == null)
            {
                return null;
            }


            // Converts the top-left and bottom-right corners separately. Min and max then rebuild
            // a normalized rectangle, because rotation can swap which converted corner lies lower
            // or further left.
            PdfPoint p1 = ConvertVisualPointToStandardPoint(new PdfPoint(visualRectangle.Left, visualRectangle.Top));
            PdfPoint p2 = ConvertVisualPointToStandardPoint(new PdfPoint(visualRectangle.Left + visualRectangle.Width, visualRectangle.Top + visualRectangle.Height));


            return new PdfStandardRectangle(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y));

        }

        /// <summary>
        /// standardRectangle must not be null; unlike the reverse conversion there is no null
        /// check. The width and height are absolute differences, so they come out positive
        /// whichever corner maps where.
        /// </summary>
        public MivaFen.Graphics.PdfVisualRectangle ConvertStandardRectangleToVisualRectangle(MivaFen.Graphics.PdfStandardRectangle standardRectangle)
        {
            PdfPoint p1 = ConvertStandardPointToVisualPoint(standardRectangle.LL);
            PdfPoint p2 = ConvertStandardPointToVisualPoint(standardRectangle.UR);

            return new PdfVisualRectangle(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Abs(p2.X - p1.X), Math.Abs(p2.Y - p1.Y));
        }

        
    }
}
