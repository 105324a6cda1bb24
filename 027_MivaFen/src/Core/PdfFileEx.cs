using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Security;
using MivaFen.Forms;
using MivaFen.Graphics;


namespace MivaFen.Core;


/// <summary>
/// Represents PDF files.
/// </summary>
public class PdfFileEx : PdfFile
{
    /// <summary>
    /// Created on first use by EnsureForm; while it stays null, FlattenFormFields has no field
    /// collection to clear.
    /// </summary>
    private PdfForm form;

    /// <summary>
    /// Initializes new instance of PdfFile class based on specified file name with optional decryption password.
    /// </summary>
    /// <param name="fileName">The specified file name to load file from.</param>
    /// <param name="password">Optional password for encrypted PDF files.</param>
    public PdfFileEx(string fileName, string password = null)
    {
        using var stream = File.OpenRead(fileName);
        SortBuilder(stream, password, null);
    }

    /// <summary>
    /// Initializes new instance of PdfFile class based on specified <see cref="Stream"/>.
    /// </summary>
    /// <param name="stream">The specified <see cref="Stream"/> to load PDF file from.</param>
    /// <param name="password">Optional password for encrypted PDF files.</param>
    public PdfFileEx(Stream stream, string password = null)
        :base(stream, password, null)
    {
    }

    /// <summary>
    /// Flattens form fields in the PDF document.
    /// </summary>
    public void FlattenFormFields()
    {
        // Set again for each page: when a page is found to hold a marked content stream, that
        // page gets no save and restore wrappers and no marked stream added.
        bool dummyPage = true;
        int pageCount = PageCount;
        for (int pageIndex = 0; pageIndex < pageCount; pageIndex++)
        {
            dummyPage = true;
            PdfCosStream dummyPageContents = null;
            PdfCosDictionary pageDictionary = CloneReference.FindDeployment(pageIndex);
            // Contents may be a single stream or an array of streams; a single stream is wrapped
            // in a new array so both cases run through the same code.
            PdfCosArray contents = (pageDictionary[PdfNames.Contents] as PdfCosArray); //page may have array of content streams
            if (contents == null)
            {
                contents = new PdfCosArray();
                if (pageDictionary[PdfNames.Contents] != null)
                {
                    contents.Add(pageDictionary[PdfNames.Contents]);
                }
            }

            int contentsLength = contents.Length;
            for (int i = 0; i < contentsLength; i++)
            {
                PdfCosStream contentStream = (contents[i] as PdfCosStream);
                // A stream that carries the marker entry is reused as the target for widget
                // appearances instead of making a new one.
                if (contentStream != null && contentStream.GetKeyValueAsString(PdfCustomNames.firstNode, "") == PdfCustomNames.lastCaption.Value)
                {
                    dummyPageContents = contentStream;
                    dummyPage = false;
                }
            }

            if (dummyPageContents == null)
            {
                // A new stream gets the same marker, so a later pass over the document finds and
                // reuses it.
                dummyPageContents = new PdfCosStream();
                dummyPageContents[PdfCustomNames.firstNode] = PdfCustomNames.lastCaption;
                dummyPageContents.InternalStream = new PdfBlockStream();
            }

            bool hasWidgets = false;

            int widgetCount = 0;
            PdfCosArray annots = (pageDictionary[PdfNames.Annots] as PdfCosArray);
            if (annots != null)
            {
                if (annots.Length > 0)
                {
                    // The index only moves forward when nothing is removed, because removing a
                    // widget shifts the next annotation down into the current slot.
                    while (widgetCount < annots.Length)
                    {
                        PdfCosDictionary annot = (annots[widgetCount] as PdfCosDictionary);
                        if (annot != null)
                        {
                            if (annot.GetKeyValueAsString(PdfNames.Subtype, "") == Mono.ClientSettings.CloneDirectory(12772)) //has widget annotation
                            {
                                //add widget annotation to page contents with drawing appearance
                                Mono.IconStack.ReplaceGroup(null, annot, dummyPageContents.InternalStream, true, true);
                                hasWidgets = true;
                                // The widget has been drawn into page content, so its annotation
                                // is taken off the page to keep it from showing twice.
                                _ = annots.Remove(annot);
                            }
                            //now only links and popups must remain
                            else
                            {
                                widgetCount++;
                            }
                        }
                        else
                        {
                            widgetCount++;
                        }
                    }
                }
            }

            //clean global form fields
            if (form != null)
            {
                // The first field is removed until none remain, so removal never skips entries the
                // way a forward index loop would while the collection shrinks.
                while (form.Fields.Count > 0)
                {
                    _ = form.Fields.DisconnectFile(form.Fields[0]);
                }
            }

            // This runs again on every page. With the AcroForm entry gone, a later EnsureForm call
            // builds an empty form.
            CloneReference.SaveMenu[PdfNames.AcroForm] = null;
            
            // Wrappers are added only when this page had widgets and held no marked stream.
            if (hasWidgets && dummyPage)
            {
                //add widget drawing appearance to page content
                var saveState = new PdfCosStream();
                saveState.InternalStream = new PdfBlockStream();
                Mono.BookmarkInvoker.CloneDirectory(saveState.InternalStream, Mono.ClientSettings.CloneDirectory(486250));

                var restoreState = new PdfCosStream();
                restoreState.InternalStream = new PdfBlockStream();
                Mono.BookmarkInvoker.CloneDirectory(restoreState.InternalStream, Mono.ClientSettings.CloneDirectory(486257));

                // The save stream goes first and the restore stream goes after the original
                // content, so the widget drawings appended last start from the page's initial
                // graphics state.
                contents.Insert(0, saveState);
                contents.Add(restoreState);
                contents.Add(dummyPageContents);

                // The stream is passed through Filter.UncheckNode and marked FlateDecode, so its
                // data must stay Flate encoded to match the Filter entry.
                dummyPageContents.InternalStream = Filter.UncheckNode(dummyPageContents.InternalStream);
                dummyPageContents[PdfNames.Filter] = PdfNames.FlateDecode;
            }

            // The array is written back only when it holds more than one stream; a single stream
            // keeps the original Contents entry.
            if (contents.Length > 1)
            {
                pageDictionary[PdfNames.Contents] = contents;
            }
        }
    }

    /// <summary>
    /// Sets the fill options to fill form fields accordingly.
    /// </summary>
    /// <param name="options">Form fill options the document must use.</param>
    /// <remarks>Calling this method ensures the form fields fill-in configuration for each page in the document.</remarks>
    public void SetFormFillOptions(PdfFormFillOptions options)
    {
        // The form has to exist before options can be set, so this loads it from the document when
        // needed.
        EnsureForm();
        form.FormFillOptions = options;
    }

    /// <summary>
    /// Sets (fills) the value of the specified form field.
    /// </summary>
    /// <param name="fieldName">Full field name of the field.</param>
    /// <param name="value">Value to fill to the field.</param>
    public void SetFieldValue(string fieldName, object value)
    {
        EnsureForm();
        // An unknown field name leaves the document unchanged and throws nothing.
        PdfField field = form.Fields[fieldName];
        if (field != null)
        {
            field.Value = value;
        }
    }

    /// <summary>
    /// Returns position and size rectangle for the specified form field widget.
    /// </summary>
    /// <param name="fieldName">Full field name of the field.</param>
    /// <param name="widgetIndex">>Zero-based index of the widget in the field widget collection.</param>
    /// <returns>Rectangle for the widget.</returns>
    public PdfVisualRectangle GetPositionForFieldWidget(string fieldName, int widgetIndex)
    {
        // Stays null when the field is missing, the widget has no page, no rectangle or no crop
        // box.
        PdfVisualRectangle result = null;

        EnsureForm();
        PdfField field = form.Fields[fieldName];

        if (field != null)
        {
            // The index is checked only after the field is found, so a missing field returns null
            // even for a bad index.
            if (widgetIndex < 0 || widgetIndex >= field.Widgets.Count)
            {
                throw new System.ArgumentOutOfRangeException(Mono.ClientSettings.CloneDirectory(486683));
            }

            PdfStandardRectangle rect = field.Widgets[widgetIndex].ResolveQueue;

            if (field.Widgets[widgetIndex].DetachIcon[PdfNames.P] is PdfCosDictionary paegDict && paegDict != null)
            { 
                if (rect != null)
                {
                    int rotation = 0;

                    PdfCosArray CropBox = Mono.PathQueue.SelectTreeNode(paegDict);
                    PdfCosNumber pageRotate = Mono.PathQueue.DisposeMethod(paegDict, PdfNames.Rotate) as PdfCosNumber;
                    if (pageRotate != null)
                    {
                        rotation = (int)pageRotate.Value;
                        // Rotation is reduced to 0 to 359 degrees. For example, -90 gives -90
                        // after the modulo and 270 after adding 360.
                        rotation %= 360;
                        if (rotation < 0)
                        {
                            rotation += 360;
                        }
                    }

                    if (CropBox != null)
                    {
                        PdfStandardRectangle cropBoxRect = new PdfStandardRectangle(CropBox);
                        PdfPoint ll = rect.LL;
                        PdfPoint ur = rect.UR;

                        // Both corners are mapped into the rotated crop box space; after rotation
                        // they may swap, which is why min and absolute difference are used below.
                        _ = Mono.PathQueue.BatchBuildTeltanex(ll, cropBoxRect.LLX, cropBoxRect.LLY, cropBoxRect.URX, cropBoxRect.URY, rotation);
                        _ = Mono.PathQueue.BatchBuildTeltanex(ur, cropBoxRect.LLX, cropBoxRect.LLY, cropBoxRect.URX, cropBoxRect.URY, rotation);

                        double minX = Math.Min(ll.X, ur.X);
                        double minY = Math.Min(ll.Y, ur.Y);
                        double width = Math.Abs(ur.X - ll.X);
                        double height = Math.Abs(ur.Y - ll.Y);
                        result = new PdfVisualRectangle(minX, minY, width, height);
                    }
                }
            }
        }

        return result;
    }


    /// <summary>
    /// Returns page number for the specified form field widget.
    /// </summary>
    /// <param name="fieldName">Full field name of the field.</param>
    /// <param name="widgetIndex">>Zero-based index of the widget in the field widget collection.</param>
    /// <returns>Zero-based index of the page on which the widget is placed.</returns>
    public int GetPageNumberForFieldWidget(string fieldName, int widgetIndex)
    {
        // Returns -1 when the field name is not found.
        int result = -1;

        EnsureForm();
        PdfField field = form.Fields[fieldName];

        if (field != null)
        {
            if (widgetIndex < 0 || widgetIndex >= field.Widgets.Count)
            {
                throw new System.ArgumentOutOfRangeException(Mono.ClientSettings.CloneDirectory(486683));
            }

            PdfCosDictionaryContainer container = field.Widgets[widgetIndex].CosDictionary[PdfNames.P] as PdfCosDictionaryContainer;

            // The page is found by the object number of the widget's page reference.
            if (container != null)
            {
                result = CloneReference.ViewDomain(container.OriginalObjectNumber);
            }
        }

        return result;
    }

    /// <summary>
    /// Gets the page graphics content.
    /// </summary>
    /// <param name="pageNumber">Zero-based page number.</param>
    /// <param name="pageGraphicsPosition">Position of page graphics to return.</param>
    /// <returns>An instance of <see cref="PdfPageGraphics"/> class that represents workspace for the purpose of drawing the page graphic content.</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">The page number is out of range.</exception>
    public PdfPageGraphics GetPageGraphics(int pageNumber, PdfPageGraphicsPosition pageGraphicsPosition)
    {
        // CloneReference.InsertEmulator is used as the page count limit here.
        if (pageNumber < 0 || pageNumber >= CloneReference.InsertEmulator)
        {
            throw new System.ArgumentOutOfRangeException(Mono.ClientSettings.CloneDirectory(486180));
        }

        PdfCosDictionaryContainer container = CloneReference.ResolveEmulator(new int[] { pageNumber }, false, true)[0] as PdfCosDictionaryContainer;

        PdfPage page = new(container, 3, false, false);
        page.SetGraphicsPosition(pageGraphicsPosition);

        return page.Graphics;
    }

    /// <summary>
    /// Gets <see cref="PdfCosDictionary"/> object reprsenting the document page with given page number.
    /// </summary>
    /// <param name="pageNumber">Zero-based page number.</param>
    /// <returns>An instance of <see cref="PdfCosDictionary"/> object representing the page with specified page number.</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">The page number is out of range.</exception>
    public PdfCosDictionary GetPageCosDictionary(int pageNumber)
    {
        if (pageNumber < 0 || pageNumber >= CloneReference.InsertEmulator)
        {
            throw new System.ArgumentOutOfRangeException(Mono.ClientSettings.CloneDirectory(486180));
        }

        return CloneReference.ResolveEmulator(new int[] { pageNumber }, false, true)[0];
    }

    /// <summary>
    /// Saves the document to specified file.
    /// </summary>
    /// <param name="fileName">Name of the file to save document to.</param>
    /// <param name="securityHandler">This instance of the <see cref="PdfSecurityHandler"/> class determines whether the document will be encrypted.</param>
    /// <param name="enableObjectCompression">Value indicating whether objects will be compressed.</param>
    public void Save(string fileName, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
    {
        using var stream = File.Create(fileName);
        // The wrapper is flushed, but data is written straight to the file stream.
        var bufferedStream = new BufferedStream(stream, 8388608);
        Save(stream, securityHandler, enableObjectCompression);
        bufferedStream.Flush();
        stream.Flush();
    }

    /// <summary>
    /// Saves the document to specified output stream.
    /// </summary>
    /// <param name="output">The output stream.</param>
    /// <param name="securityHandler">This instance of the <see cref="PdfSecurityHandler"/> class determines whether the document will be encrypted.</param>
    /// <param name="enableObjectCompression">Value indicating whether objects will be compressed.</param>
    public void Save(Stream output, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
    {
        // A single random source gives both the creation id and the final integer passed to
        // Enable.
        Random random = CleanSolution();
        // The 16 random bytes are used as both id values and, when encrypting, as the security
        // handler's SortTemplate before HideTeltanex is called.
        byte[] objectCreationId = new byte[16];
        random.NextBytes(objectCreationId);

        if (securityHandler != null)
        {
            securityHandler.SortTemplate = objectCreationId;
            securityHandler.HideTeltanex();
        }

        // Parent links added by EnsureForm are cleared before writing.
        ClearFieldParents();

        Enable(output, objectCreationId, objectCreationId, securityHandler, enableObjectCompression, random.Next());
    }

    private void EnsureForm()
    {
        if (form == null)
        {
            form = new PdfForm(null, new PdfCosDictionary());
            if (CloneReference.SaveMenu[PdfNames.AcroForm] is PdfCosDictionary formDictionary)
            {
                //fix null parent fields
                PdfCosArray fields = formDictionary[PdfNames.Fields] as PdfCosArray;
                // A missing Fields array counts as zero fields.
                int length = fields != null ? fields.Length : 0;
                for (int i = 0; i < length; i++)
                {
                    if (fields[i] as PdfCosDictionary is PdfCosDictionary field)
                    {
                        if (field[PdfNames.Parent] == null)
                        {
                            // Top-level fields get the AcroForm dictionary as parent so the form
                            // tree can be built; ClearFieldParents removes these links again
                            // before saving.
                            field[PdfNames.Parent] = formDictionary;
                            field.IncreasePackage = false;
                        }
                    }
                }

                if (fields != null)
                {
                    Mono.IconStack.ListPage(fields, form.Fields, false);
                }
            }
        }
    }

    /// <summary>
    /// This undoes the parent links that EnsureForm sets on top-level fields. A missing Fields
    /// array counts as zero fields.
    /// </summary>
    private void ClearFieldParents()
    {
        if (CloneReference.SaveMenu[PdfNames.AcroForm] is PdfCosDictionary formDictionary)
        {
            PdfCosArray fields = formDictionary[PdfNames.Fields] as PdfCosArray;
            int length = fields != null ? fields.Length : 0;
            for (int i = 0; i < length; i++)
            {
                if (fields[i] as PdfCosDictionary is PdfCosDictionary field)
                {
                    //remove trash parent fields in order for Form synch to work correctly
                    field[PdfNames.Parent] = null;
                    field.IncreasePackage = false;
                }
            }
        }
    }
}
