using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Security;
using MivaFen.Uwp;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Annotations.Appearance;
using MivaFen.Forms;
using MivaFen.Forms.Appearance;

namespace MivaFen.Core
{
    /// <summary>
    /// Represents general purpose programming interface for working with PDF file.
    /// </summary>
    public class PdfFileEx : PdfFile
    {
        private PdfForm pdfForm;

        /// <summary>
        /// Initializes a new instance of the PdfFileEx class for working with PDF file located at specified path.
        /// </summary>
        /// <param name="fileName">The path to PDF file.</param>
        /// <param name="password">The password for file. Use when file requires password to open. Default to null.</param>
        public PdfFileEx(string fileName, string password = null)
        {
            // Open file
            using (FileStream stream = File.OpenRead(fileName))
            {
                this.DisconnectBookmark(stream, password, null);
            }
        }

        /// <summary>
        /// Initializes a new instance of the PdfFileEx class for working with PDF file and loads document from specified stream.
        /// </summary>
        /// <param name="stream">The stream in which to load PDF. The stream must provide read and seek operations.</param>
        /// <param name="password">The password for file. Use when file requires password to open. Default to null.</param>
        public PdfFileEx(Stream stream, string password = null) : base(stream, password, null)
        {
        }

        /// <summary>
        /// Flatten form fields.
        /// </summary>
        public void FlattenFormFields()
        {
            // The page count is read once before the loop, so pages added while flattening are not
            // visited.
            for (int i = PageCount, j = 0; j < i; ++j)
            {
                PdfCosStream stream = null;
                // Cleared when this page already carries the marked overlay stream; the page then
                // gets no q/Q wrapping and the overlay is not appended again.
                bool needContentAdjustment = true;
                PdfCosDictionary pageDictionary = this.CleanServer.SaveConfig(j);

                // Contents may be a single stream rather than an array; it is wrapped in a fresh
                // array so the rest of the loop handles both shapes alike.
                PdfCosArray contentsObjects = pageDictionary[PdfNames.Contents] as PdfCosArray;
                if (contentsObjects == null)
                {
                    contentsObjects = new PdfCosArray();
                    if (pageDictionary[PdfNames.Contents] != null)
                    {
                        contentsObjects.Add(pageDictionary[PdfNames.Contents]);
                    }
                }

                for (int n = 0; n < contentsObjects.Length; ++n)
                {
                    PdfCosStream cosStream = contentsObjects[n] as PdfCosStream;
                    // A stream tagged with the custom marker is the overlay left by an earlier
                    // flatten; reusing it keeps widget appearances from piling up in separate
                    // streams.
                    if (cosStream != null && cosStream.GetKeyValueAsString(PdfCustomNames.lastData, "") == PdfCustomNames.pathInstance.Value)
                    {
                        stream = cosStream;
                        needContentAdjustment = false;
                    }
                }

                // No marked stream exists yet, so a new tagged one is made to receive the widget
                // appearances.
                if (stream == null)
                {
                    stream = new PdfCosStream();
                    stream[PdfCustomNames.lastData] = PdfCustomNames.pathInstance;
                    stream.InternalStream = new PdfBlockStream();
                }

                bool complete = false;
                int k = 0;
                PdfCosArray annotations = pageDictionary[PdfNames.Annots] as PdfCosArray;
                if (annotations != null)
                {
                    if (annotations.Length > 0)
                    {
                        // k advances only when nothing is removed, because removing a widget
                        // shifts the next annotation into slot k.
                        while (k < annotations.Length)
                        {
                            PdfCosDictionary annotation = annotations[k] as PdfCosDictionary;
                            if (annotation != null)
                            {
                                if (annotation.GetKeyValueAsString(PdfNames.Subtype, "") == "/Widget")
                                {
                                    // The widget's appearance is drawn into the overlay stream
                                    // before the annotation itself is dropped from the page.
                                    XmlFileSerializer.SelectBitmap(null, annotation, stream.InternalStream, true, true);
                                    complete = true;
                                    annotations.Remove(annotation);
                                }
                                else
                                {
                                    ++k;
                                }
                            }
                            else
                            {
                                ++k;
                            }
                        }
                    }
                }

                if (this.pdfForm != null)
                {
                    // Each pass removes the first field, so the loop ends only once the collection
                    // is empty; this is repeated for every page.
                    while (this.pdfForm.Fields.Count > 0)
                    {
                        this.pdfForm.Fields.RegisterView(this.pdfForm.Fields[0]);
                    }
                }

                // The AcroForm entry is removed from the catalog so the document no longer
                // presents interactive fields.
                this.CleanServer.RebuildAction[PdfNames.AcroForm] = null;

                // The existing content is wrapped in q ... Q so any graphics state it leaves
                // behind cannot affect the overlay drawn after it.
                if (complete && needContentAdjustment)
                {
                    PdfCosStream pushGraphicsStateStream = new PdfCosStream();
                    pushGraphicsStateStream.InternalStream = new PdfBlockStream();

                    ControlFactory.UnregisterClient(pushGraphicsStateStream.InternalStream, "q\r\n");
                    contentsObjects.Insert(0, pushGraphicsStateStream);

                    PdfCosStream popGraphicsStateStream = new PdfCosStream();
                    popGraphicsStateStream.InternalStream = new PdfBlockStream();

                    ControlFactory.UnregisterClient(popGraphicsStateStream.InternalStream, " Q\r\n");
                    contentsObjects.Add(popGraphicsStateStream);

                    // The overlay comes after the closing Q so widgets draw on top in the page's
                    // default state.
                    contentsObjects.Add(stream);

                    // Compression is applied last, after all widget content has been written into
                    // the overlay.
                    stream.InternalStream = Filter.Allocate(stream.InternalStream);
                    stream[PdfNames.Filter] = PdfNames.FlateDecode;
                }

                // A single original stream is left as it was; the page entry is rewritten only
                // when the array holds more than one stream.
                if (contentsObjects.Length > 1)
                {
                    pageDictionary[PdfNames.Contents] = contentsObjects;
                }
            }
        }

        /// <summary>
        /// Sets form fill options.
        /// </summary>
        /// <param name="options">The form fill options.</param>
        public void SetFormFillOptions(PdfFormFillOptions options)
        {
            this.LoadForm();
            this.pdfForm.FormFillOptions = options;
        }

        /// <summary>
        /// Sets form field value.
        /// </summary>
        /// <param name="fieldName">The form field name.</param>
        /// <param name="value">The value to set.</param>
        public void SetFieldValue(string fieldName, object value)
        {
            this.LoadForm();

            // Get field
            PdfField field = this.pdfForm.Fields[fieldName];
            if (field != null)
            {
                field.Value = value;
            }
        }

        /// <summary>
        /// Returns the widget rectangle mapped through the page rotation into the page box, or null
        /// when the field, page link or rectangle is missing.
        /// </summary>
        public PdfVisualRectangle GetPositionForFieldWidget(string fieldName, int widgetIndex)
        {
            PdfVisualRectangle pdfVisualRectangle = null;

            this.LoadForm();
            PdfField field = this.pdfForm.Fields[fieldName];
            if (field != null)
            {
                // An out-of-range widget index throws, while an unknown field name yields null.
                if (widgetIndex < 0 || widgetIndex >= field.Widgets.Count)
                {
                    throw new ArgumentOutOfRangeException("widgetIndex");
                }

                PdfStandardRectangle rect = field.Widgets[widgetIndex].AllocateView;
                PdfCosDictionary page = field.Widgets[widgetIndex].UpdateQueue[PdfNames.P] as PdfCosDictionary;

                if (page != null && rect != null)
                {
                    int num = 0;
                    PdfCosArray resources = IconTree.ExtractResource(page);
                    PdfCosNumber number = IconTree.RegisterView(page, PdfNames.Rotate) as PdfCosNumber;
                    if (number != null)
                    {
                        num = (int)number.Value;
                        // Rotate is normalised to 0..359, so for example -90 becomes 270.
                        num %= 360;
                        if (num < 0)
                        {
                            num += 360;
                        }
                    }

                    if (resources != null)
                    {
                        PdfStandardRectangle pdfStandardRect = new PdfStandardRectangle(resources);
                        PdfPoint lL = rect.LL;
                        PdfPoint uR = rect.UR;

                        IconTree.ConnectDatabase(lL, pdfStandardRect.LLX, pdfStandardRect.LLY, pdfStandardRect.URX, pdfStandardRect.URY, num);
                        IconTree.ConnectDatabase(uR, pdfStandardRect.LLX, pdfStandardRect.LLY, pdfStandardRect.URX, pdfStandardRect.URY, num);

                        // Rotation may swap the corners, so the minimum and absolute differences
                        // rebuild a rectangle with positive size.
                        double x = Math.Min(lL.X, uR.X);
                        double y = Math.Min(lL.Y, uR.Y);
                        double width = Math.Abs(uR.X - lL.X);
                        double height = Math.Abs(uR.Y - lL.Y);

                        pdfVisualRectangle = new PdfVisualRectangle(x, y, width, height);
                    }
                }
            }

            return pdfVisualRectangle;
        }

        /// <summary>
        /// Returns -1 when the field name is unknown.
        /// </summary>
        public int GetPageNumberForFieldWidget(string fieldName, int widgetIndex)
        {
            // Initialize page number
            int pageNumber = -1;

            this.LoadForm();
            PdfField field = this.pdfForm.Fields[fieldName];
            if (field != null)
            {
                if (widgetIndex < 0 || widgetIndex >= field.Widgets.Count)
                {
                    throw new ArgumentOutOfRangeException("widgetIndex");
                }

                PdfCosDictionaryContainer pageContainer = field.Widgets[widgetIndex].CosDictionary[PdfNames.P] as PdfCosDictionaryContainer;

                // Get page number
                if (pageContainer != null)
                {
                    pageNumber = this.CleanServer.ProcessDirectory(pageContainer.OriginalObjectNumber);
                }
            }

            return pageNumber;
        }

        /// <summary>
        /// Returns PdfPageGraphics object for PDF page contents manipulation.
        /// </summary>
        /// <param name="pageNumber">The number of page.</param>
        /// <param name="pageGraphicsPosition">The page graphics position value.</param>
        /// <returns>Returns PdfPageGraphics object.</returns>
        public PdfPageGraphics GetPageGraphics(int pageNumber, PdfPageGraphicsPosition pageGraphicsPosition)
        {
            // Page numbers are zero-based here.
            if (pageNumber < 0 || pageNumber >= this.CleanServer.UncheckOptions)
            {
                throw new ArgumentOutOfRangeException("pageNumber");
            }

            PdfCosDictionaryContainer page = this.CleanServer.CloneIcon(new int[] { pageNumber }, false, true)[0] as PdfCosDictionaryContainer;

            // The page is wrapped for drawing with the requested position applied, so content
            // lands in front of or behind the existing page content.
            PdfPage pdfPage = new PdfPage(page, 3, false, false);
            pdfPage.SetGraphicsPosition(pageGraphicsPosition);

            return pdfPage.Graphics;
        }

        /// <summary>
        /// Gets PdfCosDictionary object that describes page.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        /// <returns>Returns PdfCosDictionary object that describes page.</returns>
        public PdfCosDictionary GetPageCosDictionary(int pageNumber)
        {
            if (pageNumber < 0 || pageNumber >= this.CleanServer.UncheckOptions)
            {
                throw new ArgumentOutOfRangeException("pageNumber");
            }

            return this.CleanServer.CloneIcon(new int[] { pageNumber }, false, true)[0];
        }

        /// <summary>
        /// Saves PDF file to specified file. File is overwritten if already exists.
        /// </summary>
        /// <param name="fileName">The file name to save.</param>
        /// <param name="securityHandler">The security handler for encrypting entire document. Set null to avoid encryption.</param>
        /// <param name="enableObjectCompression">True to enable document object compression, false to disable. This feature requires PDF 1.5 or higher and will be automatically disabled for lower versions.</param>
        public void Save(string fileName, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
        {
            // Open file
            using (FileStream stream = File.Create(fileName))
            {
                // Wrap it into buffer
                BufferedStream outputStream = new BufferedStream(stream, 8 * 1024 * 1024);

                // Save document
                this.Save(stream, securityHandler, enableObjectCompression);

                outputStream.Flush();
                stream.Flush();
            }
        }

        /// <summary>
        /// Saves PDF file to specified stream.
        /// </summary>
        /// <param name="output">The stream to save PDF file to.</param>
        /// <param name="securityHandler">The security handler for encrypting entire document. Set null to avoid encryption.</param>
        /// <param name="enableObjectCompression">True to enable document object compression, false to disable. This feature requires PDF 1.5 or higher and will be automatically disabled for lower versions.</param>
        public void Save(Stream output, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
        {
            // Needs for document identifier
            Random random = this.EditToolbar();

            // A 16-byte random identifier is used for both halves of the document ID.
            byte[] documentId = new byte[16];

            random.NextBytes(documentId);

            // The handler needs the document ID before it derives its keys, so it is set ahead of
            // the save.
            if (securityHandler != null)
            {
                securityHandler.ConnectDrive = documentId;
                securityHandler.InsertCommand();
            }

            // The Parent links that LoadForm placed on top-level fields are cleared before writing
            // so they are not saved.
            this.DetachFieldParents();

            // Save to file
            this.ClearPlugin(output, documentId, documentId, securityHandler, enableObjectCompression, random.Next());
        }

        /// <summary>
        /// Builds the form model once, on first use; later calls reuse it.
        /// </summary>
        private void LoadForm()
        {
            if (this.pdfForm == null)
            {
                this.pdfForm = new PdfForm(null, new PdfCosDictionary());

                PdfCosDictionary acroFormDictionary = this.CleanServer.RebuildAction[PdfNames.AcroForm] as PdfCosDictionary;
                if (acroFormDictionary != null)
                {
                    PdfCosArray fieldArray = acroFormDictionary[PdfNames.Fields] as PdfCosArray;

                    for (int i = 0; fieldArray != null && i < fieldArray.Length; ++i)
                    {
                        PdfCosDictionary fieldDicionary = fieldArray[i] as PdfCosDictionary;

                        if (fieldDicionary != null)
                        {
                            // Top-level fields temporarily get the AcroForm dictionary as Parent
                            // so inherited values resolve through it.
                            if (fieldDicionary[PdfNames.Parent] == null)
                            {
                                fieldDicionary[PdfNames.Parent] = acroFormDictionary;
                                fieldDicionary.IncreaseAssistant = false;
                            }
                        }
                    }

                    if (fieldArray != null)
                    {
                        XmlFileSerializer.HideRegistry(fieldArray, this.pdfForm.Fields, false);
                    }
                }
            }
        }

        private void DetachFieldParents()
        {
            PdfCosDictionary acroFormDictionary = this.CleanServer.RebuildAction[PdfNames.AcroForm] as PdfCosDictionary;

            if (acroFormDictionary != null)
            {
                PdfCosArray fieldArray = acroFormDictionary[PdfNames.Fields] as PdfCosArray;
                for (int i = 0; i < fieldArray.Length; ++i)
                {
                    PdfCosDictionary fieldDicionary = fieldArray[i] as PdfCosDictionary;

                    if (fieldDicionary != null)
                    {
                        fieldDicionary[PdfNames.Parent] = null;
                        fieldDicionary.IncreaseAssistant = false;
                    }
                }
            }
        }
    }
}
