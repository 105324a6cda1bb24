using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Security;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Wpf;

namespace MivaFen.Core
{
    /// <summary>
    /// Opens an existing PDF and lets its form fields be filled, located and flattened into page
    /// content before saving.
    /// </summary>
    public class PdfFileEx : PdfFile
    {

        /// <summary>
        /// Working copy of the form, built once by LoadForm and reused by every field call until
        /// flattening empties it.
        /// </summary>
        private PdfForm lastOutput;
        
        public PdfFileEx(string fileName, string password = null)
        {
            using (FileStream fs = File.OpenRead(fileName))
            {
                // The stream is read fully here and closed by the using block, so the file is not
                // held open after construction.
                BatchBuildXmlFile(fs, password, null);
            }

        }

        public PdfFileEx(Stream stream, string password = null)
            : base(stream, password, (PdfDocumentFeatures)null)
        {

        }

        /// <summary>
        /// Draws every widget annotation into one marked content stream per page, removes the
        /// widgets and drops the AcroForm entry.
        /// </summary>
        public void FlattenFormFields()
        {

            int pageCount = this.PageCount;

            for (int i = 0; i < pageCount; i++)
            {
                PdfCosStream flattenedStream = (PdfCosStream)null;
                // Set for each page and cleared when that page already carries a marked stream,
                // so q/Q wrapping is only added on a first flatten.
                bool addWrapper = true;

                PdfCosDictionary pageDictionary = CopyDevice.BuildActivator(i);
                PdfCosArray contents = (pageDictionary[PdfNames.Contents] as PdfCosArray);

                // A single stream under Contents is wrapped in a new array so the same loop
                // handles both forms.
                if (contents == null)
                {
                    contents = new PdfCosArray();
                    if (pageDictionary[PdfNames.Contents] != null)
                        contents.Add(pageDictionary[PdfNames.Contents]);
                }

                for (int j = 0; j < contents.Length; j++)
                {
                    PdfCosStream contentStream = (contents[j] as PdfCosStream);
                    // A stream tagged with this key and value comes from an earlier flatten and is
                    // reused, so repeated calls append to it instead of adding another.
                    if (contentStream.GetKeyValueAsString(PdfCustomNames.timerID, "") == PdfCustomNames.firstVersion.Value)
                    {
                        flattenedStream = contentStream;
                        addWrapper = false;
                    }
                }

                if (flattenedStream == null)
                {
                    flattenedStream = new PdfCosStream();
                    flattenedStream[PdfCustomNames.timerID] = PdfCustomNames.firstVersion;
                    flattenedStream.InternalStream = new PdfBlockStream();
                }

                bool isDirty = false;



                var annots = pageDictionary[PdfNames.Annots] as PdfCosArray; ;

                if (annots != null && annots.Length > 0)
                {
                    // The index only advances when nothing is removed, because removing shifts the
                    // next annotation into slot j.
                    for (int j = 0; j < annots.Length; )
                    {
                        PdfCosDictionary annotation = (annots[j] as PdfCosDictionary);

                        if (annotation!=null)
                        {
                            if (annotation.GetKeyValueAsString(PdfNames.Subtype, "") =="Widget")
                            {
                                RegistryDictionary.GenerateMenuItem(null, annotation, flattenedStream.InternalStream, true, true);
                                isDirty = true;
                                annots.Remove(annotation);
                            }
                            else
                            {
                                j++;
                            }
                        }
                        else
                        {
                            j++;
                        }
                    }
                }

                if (lastOutput != null)
                {
                    // Each call is expected to remove the first field; the loop ends only when the
                    // collection is empty.
                    while (lastOutput.Fields.Count > 0)
                    {
                        lastOutput.Fields.SelectActivator(lastOutput.Fields[0]);
                    }
                }

                // With the widgets drawn into page content, the form dictionary is removed so
                // viewers show no live fields.
                CopyDevice.JoinStore[PdfNames.AcroForm] = null;

                // The original content is enclosed in q ... Q so its graphics state changes cannot
                // leak into the appended widget drawing.
                if (isDirty && addWrapper)
                {
                    PdfCosStream startStream = new PdfCosStream();
                    startStream.InternalStream = new PdfBlockStream();
                    PackageInvoker.BatchBuildMethod(startStream.InternalStream, "q\r");

                  
                    contents.Insert(0, startStream);
                    
      
                    PdfCosStream endStream = new PdfCosStream();
                    endStream.InternalStream = new PdfBlockStream();
                    PackageInvoker.BatchBuildMethod(endStream.InternalStream, "Q\r");
                    contents.Add(endStream);


                    // The drawn widgets are compressed and marked FlateDecode so the stored stream
                    // matches its Filter entry.
                    flattenedStream.InternalStream = Filter.SelectAssistant(flattenedStream.InternalStream);

                    flattenedStream[PdfNames.Filter] = PdfNames.FlateDecode;

                    contents.Add(flattenedStream);


                }

                // A one-element array came from wrapping a single stream, so Contents is left as
                // it was.
                if (contents.Length>1)
                {
                    pageDictionary[PdfNames.Contents] = contents;
                }

            }

        }
        
        /// <summary>
        /// Sets options that control how the form field will paint.
        /// </summary>
        /// <param name="options">
        /// An form fill options for do not sign signature.
        /// </param>
        public void SetFormFillOptions(PdfFormFillOptions options)
        {
            // Building the form first guarantees lastOutput is not null for the assignment below.
            this.LoadForm();
            
            this.lastOutput.FormFillOptions = options;
        }

        /// <summary>
        /// Sets field value.
        /// </summary>
        /// <param name="fieldName">
        /// A field name.
        /// </param>
        /// <param name="value">
        /// A field value.
        /// </param>
        public void SetFieldValue(string fieldName, object value)
        {
            LoadForm();


            // An unknown field name yields null and the call does nothing.
            PdfField field = this.lastOutput.Fields[fieldName];

            if (field != null)
            {
                field.Value = value;
            }
            
            
        }

        /// <summary>
        /// Gets visual position of the field widget.
        /// </summary>
        /// <param name="fieldName">
        /// A field name.
        /// </param>
        /// <param name="widgetIndex">
        /// A field widget index.
        /// For example, if the field has one widget index is 0. 
        /// </param>
        /// <returns>
        /// Visual rectangle or null if failed.
        /// </returns>
        public PdfVisualRectangle GetPositionForFieldWidget(string fieldName, int widgetIndex)
        {
            PdfVisualRectangle rectangle = (PdfVisualRectangle)null;
            LoadForm();

            // Returns null when the field is unknown, the widget has no page or rectangle, or the
            // page has no media box.
            PdfField field = this.lastOutput.Fields[fieldName];

            if (field != null)
            {
                if (widgetIndex < 0 || widgetIndex >= field.Widgets.Count)
                    throw new ArgumentOutOfRangeException("formFieldWidgetIndex");

                var widgetRectangle = field.Widgets[widgetIndex].RemoveContext;
                PdfCosDictionary pageDictionary = field.Widgets[widgetIndex].SearchConnection[PdfNames.P] as PdfCosDictionary;
                if (pageDictionary != null && widgetRectangle != null)
                {
                    int rotation = 0;
                    PdfCosArray mediaBox = ControlStack.CloseConnection(pageDictionary);
                    PdfCosNumber rotate = ControlStack.CheckBuilder(pageDictionary, PdfNames.Rotate) as PdfCosNumber;

                    if (rotate != null)
                    {
                        rotation = (int)rotate.Value;
                        // Normalises rotation into 0..359, e.g. -90 becomes 270 and 450 becomes
                        // 90.
                        rotation %= 360;
                        if (rotation < 0) rotation += 360;
                    }

                    if (mediaBox != null)
                    {
                        var pageBox = new PdfStandardRectangle(mediaBox);

                        var PT1 = widgetRectangle.LL;
                        var PT2 = widgetRectangle.UR;

                        // Both corners are mapped through the rotated page box; after rotation the
                        // corners may swap, so min and absolute difference rebuild the rectangle.
                        ControlStack.ConnectTemplate(PT1, pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
                        ControlStack.ConnectTemplate(PT2, pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);

                        var x = Math.Min(PT1.X, PT2.X);
                        var y = Math.Min(PT1.Y, PT2.Y);
                        var width = Math.Abs(PT2.X - PT1.X);
                        var height = Math.Abs(PT2.Y - PT1.Y);

                        rectangle = new PdfVisualRectangle(x, y, width, height);
                    }

                }
                   
            }

            return rectangle;

           

        }

        /// <summary>
        /// Gets page number for field widget.
        /// </summary>
        /// <param name="fieldName">
        /// A field name.
        /// </param>
        /// <param name="widgetIndex">
        /// A field widget index.
        /// For example, if the field has one widget index is 0. 
        /// </param>
        /// <returns>
        /// Page number.
        /// </returns>
        public int GetPageNumberForFieldWidget(string fieldName, int widgetIndex)
        {
            // Stays -1 when the field name is not found.
            int pageNumber = -1;
            LoadForm();

            PdfField field = this.lastOutput.Fields[fieldName];

            if (field != null)
            {
                if (widgetIndex < 0 || widgetIndex >= field.Widgets.Count)
                    throw new ArgumentOutOfRangeException("formFieldWidgetIndex");



                PdfCosDictionaryContainer partialDictionaryContainer =
                    field.Widgets[widgetIndex].CosDictionary[PdfNames.P] as PdfCosDictionaryContainer;

                // Stays -1 if the widget has no P entry or it is not a dictionary container.
                if (partialDictionaryContainer != null)
                    pageNumber= CopyDevice.RemoveContext(partialDictionaryContainer.OriginalObjectNumber);

            }
            return pageNumber;

        }

        /// <summary> 
        /// Gets page graphics for the page.
        /// The page index is 0 based.
        /// </summary>
        /// <param name="pageNumber">
        /// A page number.
        /// </param>
        /// <param name="pageGraphicsPosition">
        /// A page graphics position.
        /// </param>
        /// <returns>
        /// Page graphics.
        /// </returns>
        /// <remarks>
        /// The only one graphics can be written at time for the page.
        /// </remarks>
        public PdfPageGraphics GetPageGraphics(int pageNumber, PdfPageGraphicsPosition pageGraphicsPosition)
        {
            // The index is 0 based and must be below the page count.
            if (pageNumber < 0 || pageNumber >= CopyDevice.DeleteDialog)
                throw new ArgumentOutOfRangeException("pageNumber");

            PdfPage page = new PdfPage(CopyDevice.SortConnection(new int[] { pageNumber }, false, true)[0] as PdfCosDictionaryContainer, 3, false, false);
            page.SetGraphicsPosition(pageGraphicsPosition);
            return page.Graphics;
        }


        /// <summary>
        /// Gets cos dictionary for the page.
        /// The page index is 0 based.
        /// </summary>
        /// <param name="pageNumber">
        /// A page number.
        /// </param>
        /// <returns>
        /// Page cos dictionary.
        /// </returns>
        public PdfCosDictionary GetPageCosDictionary(int pageNumber)
        {
            if (pageNumber < 0 || pageNumber >= CopyDevice.DeleteDialog)
                throw new ArgumentOutOfRangeException("pageNumber");

            return CopyDevice.SortConnection(new int[] { pageNumber }, false, true)[0];
        }

       
        /// <summary>
        /// Saves the file to the specified file path.
        /// </summary>
        /// <param name="fileName">
        /// A path for the output PDF file.
        /// </param>
        /// <param name="securityHandler">
        /// A security handler, optional.
        /// </param>
        /// <param name="enableObjectCompression">
        /// Indicates that PDF cos object compression is enabled.
        /// </param>
        /// <remarks>
        /// Cross reference streams and object streams will be applied to the output PDF.
        /// </remarks>
        public void Save(string fileName, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
        {
            // File.Create truncates an existing file.
            using (var fileStream = File.Create(fileName))
            {
                var bufferedStream = new BufferedStream(fileStream, 1024 * 1024 * 8);
                Save(fileStream, securityHandler, enableObjectCompression);

                bufferedStream.Flush();
                fileStream.Flush();
            }
        }

        /// <summary>
        /// Saves to the specified stream.
        /// </summary>
        /// <param name="output">
        /// An output stream.
        /// </param>
        /// <param name="securityHandler">
        /// A security handler, optional.
        /// </param>
        /// <param name="enableObjectCompression">
        /// Indicates that PDF cos object compression is enabled.
        /// </param>
        /// <remarks>
        /// Cross reference streams and object streams will be applied to the output PDF.
        /// </remarks>
        public void Save(Stream output, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
        {
            var byteGenerator = EnableContext();

            // Sixteen random bytes serve as both halves of the file identifier and are handed to
            // the security handler before it is prepared.
            byte[] id = new byte[16];
            byteGenerator.NextBytes(id);

            if (securityHandler != null)
            {
                securityHandler.ListActivator = id;
                securityHandler.UncheckDirectory();
            }

            // Parent links added by LoadForm are removed before writing so top-level fields point
            // back to no AcroForm parent.
            DetachFieldParents();
 
           

            ResolveSolution(output, id, id, securityHandler, enableObjectCompression, byteGenerator.Next());
        }


        // build a copy of the form to manipulate etc
        private void LoadForm()
        {
            if (this.lastOutput == null)
            {
                // Built once; later calls reuse the same form and its field values.
                this.lastOutput = new PdfForm(null, new PdfCosDictionary());
                if (this.CopyDevice.JoinStore[PdfNames.AcroForm] is PdfCosDictionary acroForm)
                {
                    var fields=acroForm[PdfNames.Fields] as PdfCosArray;
                    for (int i = 0; fields != null && i < fields.Length; i++)
                    {
                        // Only top-level fields without a parent get the AcroForm as parent;
                        // DetachFieldParents clears it again before saving.
                        if (fields[i] is PdfCosDictionary cosdic &&  cosdic[PdfNames.Parent]==null)
                        {
                            cosdic[PdfNames.Parent] = acroForm;

                            cosdic.BatchBuildDomain = false;
                        }
                    }

                    if (fields!=null)
                    {
                        RegistryDictionary.ConnectPath(fields, this.lastOutput.Fields, false);
                    }

                    
                }

            }
        }

        private void DetachFieldParents()
        {
            

            if (this.CopyDevice.JoinStore[PdfNames.AcroForm] is PdfCosDictionary acroForm)
            {
                var fields = acroForm[PdfNames.Fields] as PdfCosArray;
                // Unlike LoadForm, this assumes the Fields array exists whenever AcroForm does.
                for (int i = 0; i < fields.Length; i++)
                {
                    if (fields[i] is PdfCosDictionary cosdic)
                    {
                        cosdic[PdfNames.Parent] = null;

                        cosdic.BatchBuildDomain = false;
                    }
                }

            }
        }

    }
}
