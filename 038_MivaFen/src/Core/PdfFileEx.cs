/*
 * Extends PdfFile with form filling, form flattening, per-page lookups and saving. The form field
 * is built lazily by LoadForm, and the field setters and widget queries call it first. LoadForm
 * links top-level field dictionaries to the AcroForm dictionary, and DetachFieldParents removes
 * those links again just before Save writes the file. FlattenFormFields walks every page, draws
 * matching annotations into a tagged content stream, empties the loaded form and clears the
 * AcroForm entry. Page access and saving go through the inherited NavigateConnection object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Security;
using MivaFen.Forms;
using MivaFen.Graphics;
using Mac = MivaFen.Xamarin.Mac;

namespace MivaFen.Core
{
    public class PdfFileEx : PdfFile
    {
        /// <summary>
        /// Null until LoadForm first runs, so FlattenFormFields only removes fields when an earlier
        /// call has already built the form.
        /// </summary>
        private PdfForm form;

        /// <summary>
        /// Opens the file read-only and hands the stream and password to ReplaceMenuItem. The
        /// stream is disposed as soon as that call returns, so anything that reads it afterwards
        /// would find it closed.
        /// </summary>
        public PdfFileEx(string fileName, string password = null)
        {
            using (Stream inputStream = File.OpenRead(fileName))
            {
                ReplaceMenuItem(inputStream, password, null);
            }
        }

        /// <summary>
        /// Unlike the path overload, this one never disposes the stream it is given.
        /// </summary>
        public PdfFileEx(Stream stream, string password = null)
            : base(stream, password, null)
        {
        }

        /// <summary>
        /// For each page, annotations whose Subtype matches a string from the table are drawn into
        /// one content stream and removed from Annots, and that stream is attached to Contents. The
        /// loaded form fields are then removed and the AcroForm entry is cleared.
        /// </summary>
        public void FlattenFormFields()
        {
            // Shared by all pages and never reset: it turns false the first time any page already
            // has a tagged stream, and from then on the wrapping block below is skipped for every
            // remaining page.
            bool hasNoExistingContents = true;
            int pageCount = PageCount;
            for (int pageIndex = 0; pageIndex < pageCount; pageIndex++)
            {
                PdfCosStream contentStream = null;
                PdfCosDictionary pageDictionary = NavigateConnection.BuildSolution(pageIndex);
                // Contents may be a single stream or an array. A single value is wrapped in a new
                // array so both cases are scanned the same way, and the array is written back only
                // if it ends up with more than one entry.
                PdfCosArray contents = pageDictionary[PdfNames.Contents] as PdfCosArray;
                if (contents == null)
                {
                    contents = new PdfCosArray();
                    contents.Add(pageDictionary[PdfNames.Contents]);
                }

                for (int contentIndex = 0; contentIndex < contents.Length; contentIndex++)
                {
                    PdfCosStream content = contents[contentIndex] as PdfCosStream;
                    // A stream is reused when its queryHeader entry equals parentManager, the same
                    // marker put on new streams below, so a repeat flatten adds to one stream. If
                    // several streams match, the last one wins.
                    if (content != null && content.GetKeyValueAsString(PdfCustomNames.queryHeader, string.Empty) == PdfCustomNames.parentManager.Value)
                    {
                        contentStream = content;
                        hasNoExistingContents = false;
                    }
                }

                if (contentStream == null)
                {
                    contentStream = new PdfCosStream();
                    contentStream[PdfCustomNames.queryHeader] = PdfCustomNames.parentManager;
                    contentStream.InternalStream = new PdfBlockStream();
                }

                bool hasAnnotationContents = false;
                int annotationIndex = 0;
                PdfCosArray annotations = pageDictionary[PdfNames.Annots] as PdfCosArray;
                if (annotations != null)
                {
                    if (annotations.Length > 0)
                    {
                        // The index advances only when nothing is removed, because Remove shifts
                        // the next annotation into the current slot. For example, with three
                        // matching annotations the index stays 0 and the loop ends when Length
                        // reaches 0.
                        while (annotationIndex < annotations.Length)
                        {
                            PdfCosDictionary annotation = annotations[annotationIndex] as PdfCosDictionary;
                            if (annotation != null)
                            {
                                if (annotation.GetKeyValueAsString(PdfNames.Subtype, string.Empty) == Mac.FileCollection.DetachQueue(12772))
                                {
                                    // Draws the annotation into the tagged stream's buffer before
                                    // the annotation is dropped from Annots.
                                    Mac.WindowScope.ListDatabase(null, annotation, contentStream.InternalStream, true, true);
                                    hasAnnotationContents = true;
                                    annotations.Remove(annotation);
                                }
                                else
                                {
                                    annotationIndex++;
                                }
                            }
                            else
                            {
                                annotationIndex++;
                            }
                        }
                    }
                }

                if (form != null)
                {
                    // The loop ends only because each PrintServer call takes the first field out
                    // of the collection. After the first page the collection is empty, so this
                    // does nothing on later pages.
                    while (form.Fields.Count > 0)
                    {
                        form.Fields.PrintServer(form.Fields[0]);
                    }
                }

                // Runs once per page, so with zero pages the AcroForm entry is left in place.
                NavigateConnection.LoadToolbox[PdfNames.AcroForm] = null;
                // Only a new stream that received drawings needs inserting, because a reused
                // tagged stream is already in Contents. The existing content is bracketed by one
                // stream inserted at the front and one appended, each filled with text from the
                // string table, and the drawn stream goes last.
                if (hasAnnotationContents && hasNoExistingContents)
                {
                    PdfCosStream emptyContentStreamBefore = new PdfCosStream();
                    emptyContentStreamBefore.InternalStream = new PdfBlockStream();
                    Mac.Resource.DetachQueue(emptyContentStreamBefore.InternalStream, Mac.FileCollection.DetachQueue(486557));
                    contents.Insert(0, emptyContentStreamBefore);
                    PdfCosStream emptyContentStreamAfter = new PdfCosStream();
                    emptyContentStreamAfter.InternalStream = new PdfBlockStream();
                    Mac.Resource.DetachQueue(emptyContentStreamAfter.InternalStream, Mac.FileCollection.DetachQueue(486564));
                    contents.Add(emptyContentStreamAfter);
                    contents.Add(contentStream);
                    // Only this newly built stream is re-encoded here and labelled FlateDecode; a
                    // reused tagged stream keeps the entries it already had.
                    contentStream.InternalStream = Filter.BuildActivity(contentStream.InternalStream);
                    contentStream[PdfNames.Filter] = PdfNames.FlateDecode;
                }

                // A page whose Contents held a lone stream and gained nothing keeps its original
                // value rather than a one-entry array.
                if (contents.Length > 1)
                {
                    pageDictionary[PdfNames.Contents] = contents;
                }
            }
        }

        public void SetFormFillOptions(PdfFormFillOptions options)
        {
            // LoadForm must run first, because form is null until then.
            LoadForm();
            form.FormFillOptions = options;
        }

        public void SetFieldValue(string fieldName, object value)
        {
            // When the name lookup yields null, the value is silently dropped and nothing changes.
            LoadForm();
            PdfField field = form.Fields[fieldName];
            if (field != null)
            {
                field.Value = value;
            }
        }

        /// <summary>
        /// Returns the widget rectangle in the page's displayed orientation. It returns null when
        /// the field is unknown, the widget has no page or rectangle, or the page has no media box.
        /// An out-of-range widgetIndex throws only when the field exists.
        /// </summary>
        public PdfVisualRectangle GetPositionForFieldWidget(string fieldName, int widgetIndex)
        {
            PdfVisualRectangle fieldRectangle = null;
            LoadForm();
            PdfField field = form.Fields[fieldName];
            if (field != null)
            {
                if (widgetIndex < 0 || widgetIndex >= field.Widgets.Count)
                {
                    throw new ArgumentOutOfRangeException(Mac.FileCollection.DetachQueue(486990));
                }

                PdfStandardRectangle widgetRectangle = field.Widgets[widgetIndex].LoadDialog;
                PdfCosDictionary widgetPage = field.Widgets[widgetIndex].DetachDialog[PdfNames.P] as PdfCosDictionary;
                if (widgetPage != null && widgetRectangle != null)
                {
                    int rotation = 0;
                    PdfCosArray mediaBoxArray = Mac.DiskSet.ProcessLine(widgetPage);
                    PdfCosNumber rotationNumber = Mac.DiskSet.ConnectActivity(widgetPage, PdfNames.Rotate) as PdfCosNumber;
                    if (rotationNumber != null)
                    {
                        // Folds the rotation into 0..359. For example, -90 % 360 is -90, and
                        // adding 360 gives 270; 450 gives 90.
                        rotation = (int)rotationNumber.Value;
                        rotation %= 360;
                        if (rotation < 0)
                        {
                            rotation += 360;
                        }
                    }

                    if (mediaBoxArray != null)
                    {
                        PdfStandardRectangle mediaBox = new PdfStandardRectangle(mediaBoxArray);
                        PdfPoint ll = widgetRectangle.LL;
                        PdfPoint ur = widgetRectangle.UR;
                        // Both corners go through DiskSet.GeneratePlugin with the media box and
                        // rotation before their coordinates are read below.
                        Mac.DiskSet.GeneratePlugin(ll, mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY, rotation);
                        Mac.DiskSet.GeneratePlugin(ur, mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY, rotation);
                        // Rotation can swap which corner lies lower-left, so the rectangle is
                        // rebuilt with Min and Abs. For example, corners (100, 50) and (20, 200)
                        // give left 20, bottom 50, width 80 and height 150.
                        double left = Math.Min(ll.X, ur.X);
                        double bottom = Math.Min(ll.Y, ur.Y);
                        double width = Math.Abs(ur.X - ll.X);
                        double height = Math.Abs(ur.Y - ll.Y);
                        fieldRectangle = new PdfVisualRectangle(left, bottom, width, height);
                    }
                }
            }

            return fieldRectangle;
        }

        /// <summary>
        /// Returns -1 for an unknown field, or for a widget whose P entry is not a dictionary
        /// container. Otherwise the page index comes from EditActivator, given the page object's
        /// original object number.
        /// </summary>
        public int GetPageNumberForFieldWidget(string fieldName, int widgetIndex)
        {
            int pageNumber = -1;
            LoadForm();
            PdfField field = form.Fields[fieldName];
            if (field != null)
            {
                if (widgetIndex < 0 || widgetIndex >= field.Widgets.Count)
                {
                    throw new ArgumentOutOfRangeException(Mac.FileCollection.DetachQueue(486990));
                }

                PdfCosDictionaryContainer widgetPageContainer = field.Widgets[widgetIndex].CosDictionary[PdfNames.P] as PdfCosDictionaryContainer;
                if (widgetPageContainer != null)
                {
                    pageNumber = NavigateConnection.EditActivator(widgetPageContainer.OriginalObjectNumber);
                }
            }

            return pageNumber;
        }

        /// <summary>
        /// pageNumber is zero-based and is checked against NavigateConnection.DetachConnection. The
        /// page is fetched through EnablePartition with a one-element array and wrapped in a
        /// PdfPage. Its graphics position is set before Graphics is returned.
        /// </summary>
        public PdfPageGraphics GetPageGraphics(int pageNumber, PdfPageGraphicsPosition pageGraphicsPosition)
        {
            if (pageNumber < 0 || pageNumber >= NavigateConnection.DetachConnection)
            {
                throw new ArgumentOutOfRangeException(Mac.FileCollection.DetachQueue(486487));
            }

            PdfCosDictionaryContainer pageCos = NavigateConnection.EnablePartition(new int[] { pageNumber }, false, true)[0] as PdfCosDictionaryContainer;
            PdfPage page = new PdfPage(pageCos, PdfPage.PdfPageType.Task, false, false);
            page.SetGraphicsPosition(pageGraphicsPosition);
            return page.Graphics;
        }

        /// <summary>
        /// Uses the same zero-based check and lookup as GetPageGraphics but returns the raw
        /// dictionary. The result is null when the element is not a PdfCosDictionary.
        /// </summary>
        public PdfCosDictionary GetPageCosDictionary(int pageNumber)
        {
            if (pageNumber < 0 || pageNumber >= NavigateConnection.DetachConnection)
            {
                throw new ArgumentOutOfRangeException(Mac.FileCollection.DetachQueue(486487));
            }

            PdfCosDictionary pageCos = NavigateConnection.EnablePartition(new int[] { pageNumber }, false, true)[0] as PdfCosDictionary;
            return pageCos;
        }

        public void Save(string fileName, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
        {
            // File.Create truncates any existing file of the same name.
            using (FileStream fileStream = File.Create(fileName))
            {
                BufferedStream bufferedStream = new BufferedStream(fileStream, 0x800000);
                Save(fileStream, securityHandler, enableObjectCompression);
                bufferedStream.Flush();
                fileStream.Flush();
            }
        }

        public void Save(Stream output, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
        {
            // One Random from ReduceMenu supplies both the 16 ID bytes and the final integer
            // argument. The same id array fills both id arguments of CheckAssistant, so the two
            // values are identical.
            Random random = ReduceMenu();
            byte[] id = new byte[16];
            random.NextBytes(id);
            if (securityHandler != null)
            {
                // QuoteNode is assigned before ToggleXmlFile is called, so the handler is prepared
                // with this save's random ID.
                securityHandler.QuoteNode = id;
                securityHandler.ToggleXmlFile();
            }

            // Removes the Parent links that LoadForm added to top-level fields before the objects
            // are written.
            DetachFieldParents();
            CheckAssistant(output, id, id, securityHandler, enableObjectCompression, random.Next());
        }

        /// <summary>
        /// The body runs only once. After the first call form is non-null even when there is no
        /// AcroForm or Fields array, so later calls keep that empty form.
        /// </summary>
        private void LoadForm()
        {
            if (form == null)
            {
                form = new PdfForm(null, new PdfCosDictionary());
                PdfCosDictionary acroForm = NavigateConnection.LoadToolbox[PdfNames.AcroForm] as PdfCosDictionary;
                if (acroForm != null)
                {
                    PdfCosArray fields = acroForm[PdfNames.Fields] as PdfCosArray;
                    if (fields != null)
                    {
                        for (int i = 0; i < fields.Length; i++)
                        {
                            PdfCosDictionary field = fields[i] as PdfCosDictionary;
                            if (field != null)
                            {
                                // Only top-level fields, those without a Parent, are pointed at
                                // the AcroForm dictionary; nested fields keep their own parents.
                                if (field[PdfNames.Parent] == null)
                                {
                                    field[PdfNames.Parent] = acroForm;
                                    field.ShowAspect = false;
                                }
                            }
                        }

                        Mac.WindowScope.ChangeNode(fields, form.Fields, false);
                    }
                }
            }
        }

        /// <summary>
        /// Sets Parent to null on every dictionary in Fields, not only those LoadForm changed, and
        /// sets ShowAspect false on each.
        /// </summary>
        private void DetachFieldParents()
        {
            PdfCosDictionary acroForm = NavigateConnection.LoadToolbox[PdfNames.AcroForm] as PdfCosDictionary;
            if (acroForm != null)
            {
                PdfCosArray fields = acroForm[PdfNames.Fields] as PdfCosArray;
                if (fields != null)
                {
                    for (int i = 0; i < fields.Length; i++)
                    {
                        PdfCosDictionary field = fields[i] as PdfCosDictionary;
                        if (field != null)
                        {
                            field[PdfNames.Parent] = null;
                            field.ShowAspect = false;
                        }
                    }
                }
            }
        }
    }
}
