/*
 * Wraps the AcroForm dictionary of a PdfFixedDocument and keeps the PdfField objects in the fields
 * collection in step with that dictionary's Fields array and Kids tree. The constructor finds the
 * AcroForm dictionary in the dictionary passed to it, or creates and stores an empty one.
 * LoadFields rebuilds the collection from that array, attaches each widget to the page whose
 * Annots list holds it, and then clears the modified flags. AddField and RemoveField graft
 * dictionaries into the hierarchy or prune them from it. The public methods import and export
 * field values and annotations as FDF, XFDF or plain XML, and flatten fields; FlattenFields ends
 * with ResetForm, which swaps in an empty AcroForm.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Xamarin.iOS;
using XmlDocument = MivaFen.Core.Xml.XmlDocument;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Forms
{
    /// <summary>
    /// This class represents Acro Form of PDF document. PdfForm provides information about Form fields.
    /// </summary>
    public class PdfForm
    {
        bool initialized;
        /// <summary>
        /// Created empty by the constructor and handed out through CalcOrderFields; nothing else in
        /// this class reads or fills it.
        /// </summary>
        Dictionary<string, object> calcOrderFields;

        /// <summary>
        /// Starts as a default PdfFormFillOptions, and the property setter rejects null, so the
        /// property never hands out null.
        /// </summary>
        PdfFormFillOptions formFillOptions;

        /// <summary>
        /// The AcroForm dictionary that every field lookup, import, export and structural edit in
        /// this class works on; ResetForm replaces it with a new empty one.
        /// </summary>
        PdfCosDictionary cosDictionary;
        PdfFixedDocument document;
        PdfFieldCollection fields;
        PdfCalculatedFieldCollection calculatedFields;

        /// <summary>
        /// When the AcroForm entry is missing or is not a dictionary, an empty one with an empty
        /// Fields array is created and stored back under the same key, so later casts of Fields to
        /// an array find one.
        /// </summary>
        internal PdfForm(PdfFixedDocument document, PdfCosDictionary trailer)
        {
            this.document = document;
            cosDictionary = trailer[PdfNames.AcroForm] as PdfCosDictionary;
            if (cosDictionary == null)
            {
                cosDictionary = new PdfCosDictionaryContainer();
                cosDictionary[PdfNames.Fields] = new PdfCosArray();
                trailer[PdfNames.AcroForm] = cosDictionary;
            }
            // Both collections get this form as their owner; the field collection is cleared and
            // refilled by LoadFields.
            fields = new PdfFieldCollection(this);
            calculatedFields = new PdfCalculatedFieldCollection(this);
            calcOrderFields = new Dictionary<string, object>();
            formFillOptions = new PdfFormFillOptions();
        }

        internal bool Initialized
        {
            get { return initialized; }
            set { initialized = value; }
        }

        internal Dictionary<string, object> CalcOrderFields
        {
            get { return calcOrderFields; }
            set { calcOrderFields = value; }
        }

        /// <summary>
        /// Gets or sets the form fill options.
        /// </summary>
        /// <value>
        /// The form fill options.
        /// </value>
        /// <exception cref="System.ArgumentNullException">FormFillOptions must not be null.</exception>
        public PdfFormFillOptions FormFillOptions
        {
            get { return formFillOptions; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("FormFillOptions must not be null.");
                }

                formFillOptions = value;
            }
        }

        public PdfCosDictionary CosDictionary
        {
            get { return cosDictionary; }
            internal set { cosDictionary = value; }
        }

        internal PdfFixedDocument Document
        {
            get { return document; }
        }

        public PdfFieldCollection Fields
        {
            get { return fields; }
        }

        public PdfCalculatedFieldCollection CalculatedFields
        {
            get { return calculatedFields; }
        }

        public bool NeedAppearances
        {
            // A missing NeedAppearances key reads as false. The setter always writes an explicit
            // boolean and never removes the key.
            get { return cosDictionary.GetKeyValueAsBool(PdfNames.NeedAppearances, false); }
            set { cosDictionary[PdfNames.NeedAppearances] = new PdfCosBoolean(value); }
        }

        #region Internal_Methods

        /// <summary>
        /// When the collection already has a field with this name, the new field's widgets are
        /// moved onto that field. Otherwise the new field's dictionary chain is merged by partial
        /// name (T) into the existing Fields/Kids tree. Nothing happens if the first dictionary in
        /// HierarchyDictionaries is already a direct entry of the Fields array.
        /// </summary>
        internal void AddField(PdfField field, string name)
        {
            PdfField fat;
            if ((fat = fields[name]) != null)
            {
                // append widgets to existing field
                fat.SeparateWidgets();
                // Both fields get their widgets split out before the move. Each moved widget has
                // its Field cleared before it is added to the existing field's list.
                field.SeparateWidgets();
                for (int i = 0; i < field.Widgets.Count; i++)
                {
                    field.Widgets[i].Field = null;
                    fat.Widgets.Add(field.Widgets[i]);
                }
            }
            else
            {
                PdfCosDictionary pid = null;
                PdfCosArray parentFile = cosDictionary[PdfNames.Fields] as PdfCosArray;
                // The walk below matches list[0] against the top-level Fields array and then
                // descends into Kids for each later entry, so the list runs from the topmost
                // ancestor down to the leaf.
                List<PdfCosDictionary> list = field.HierarchyDictionaries;
                if (parentFile.IndexOf(list[0]) == -1)
                {
                    // Each level searches the current array for a dictionary with the same T.
                    // Example: adding a.b.c when "a" exists at the top but has no kid "b": i=0
                    // matches "a" and descends into a's Kids; i=1 finds no "b", so b (still
                    // holding c) is parented to "a" and appended there.
                    for (int i = 0; i < list.Count; i++)
                    {
                        bool found = false;
                        string favView = list[i].GetValueAsString("T", "");
                        for (int j = 0; j < parentFile.Length; j++)
                        {
                            // Array entries that are not dictionaries are skipped when matching
                            // names.
                            if (parentFile[j] is PdfCosDictionary lat4)
                            {
                                if (lat4.GetValueAsString("T", "") == favView)
                                {
                                    found = true;
                                    pid = lat4;
                                    parentFile = pid[PdfNames.Kids] as PdfCosArray;
                                    break;
                                }
                            }
                        }
                        if (found)
                        {
                            // Every level matched, so a node with this full name already exists.
                            // The new leaf's kids are moved under the existing node and
                            // re-parented to it, and the new leaf itself is not added.
                            if (i + 1 == list.Count)
                            {
                                // reached last branch
                                PdfCosDictionary pid1 = FormFieldHelper.PrepareFieldDictionary(pid);
                                PdfCosDictionary pid2 = FormFieldHelper.PrepareFieldDictionary(list[i]);

                                PdfCosArray favKids = pid[PdfNames.Kids] as PdfCosArray;
                                PdfCosArray favrKids = list[i][PdfNames.Kids] as PdfCosArray;
                                for (int j = 0; j < favrKids.Length; j++)
                                {
                                    PdfCosDictionary lat5 = favrKids[j] as PdfCosDictionary;
                                    favKids.Add(lat5);
                                    lat5[PdfNames.Parent] = pid;
                                }
                                return;
                            }
                            else
                            {
                                // not last branch
                                if (parentFile == null)
                                {
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // On the first level with no match, list[i] is parented to the last
                            // matched node, or gets a null Parent at top level. It is then
                            // appended to the current array. Its own Kids already carry the deeper
                            // levels, so the walk stops.
                            if (pid != null)
                            {
                                list[i][PdfNames.Parent] = pid;
                            }
                            else
                            {
                                list[i][PdfNames.Parent] = null;
                            }
                            parentFile.Add(list[i]);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Detaches the field's dictionary from its parent's Kids and keeps climbing while a parent
        /// is left with no kids, so empty ancestors are pruned too. Example: c is the only kid of
        /// b, and b is one of several kids of a. Removing c empties b, so b is then removed from
        /// a's Kids, and the walk stops because a still has kids.
        /// </summary>
        internal void RemoveField(PdfField xmlEntity)
        {
            PdfCosDictionary pid4 = xmlEntity.FieldDictionary;
            PdfCosDictionary pid;
            while ((pid = pid4[PdfNames.Parent] as PdfCosDictionary) != null)
            {
                PdfCosArray favrKids = pid[PdfNames.Kids] as PdfCosArray;
                // LoadFields sets the Parent of each top-level field to the AcroForm dictionary,
                // which has no Kids array, so the climb ends here with pid4 on the top-level
                // dictionary.
                if (favrKids == null)
                {
                    break;
                }

                pid4[PdfNames.Parent] = null;
                favrKids.Remove(pid4);
                // The parent still has other kids, so it stays. Setting pid4 to null keeps the
                // top-level Fields array untouched.
                if (favrKids.Length > 0)
                {
                    pid4 = null;
                    break;
                }
                else
                {
                    pid4 = pid;
                }
            }
            // pid4 is non-null only when the climb reached a dictionary that has no parent with
            // Kids; that dictionary is taken out of the top-level Fields array.
            if (pid4 != null)
            {
                (CosDictionary[PdfNames.Fields] as PdfCosArray).Remove(pid4);
            }
        }

        /// <summary>
        /// Rebuilds the field collection from the Fields array, then finds a page for every widget.
        /// The pass ends by resetting modified flags, so the load itself does not count as an edit.
        /// </summary>
        internal void LoadFields()
        {
            if (cosDictionary == null)
            {
                return;
            }

            this.fields.Clear();
            PdfCosArray fields = cosDictionary[PdfNames.Fields] as PdfCosArray;
            // The loop runs backwards so that RemoveAt on a non-dictionary entry does not shift
            // entries that have not been visited yet.
            for (int i = fields.Length - 1; i >= 0; i--)
            {
                if (fields[i] is PdfCosDictionary lat)
                {
                    // Each top-level field gets the AcroForm dictionary as its Parent. RemoveField
                    // relies on this to end its upward walk.
                    lat[PdfNames.Parent] = cosDictionary;
                    lat.IsModified = false;
                }
                else
                {
                    fields.RemoveAt(i);
                }
            }
            // FormFieldHelper.LoadFields fills the collection from the cleaned array; the loop
            // below then gives each field this form as its owner.
            FormFieldHelper.LoadFields(fields, this.fields, true);
            for (int i = 0; i < this.fields.Count; i++)
            {
                PdfField field = this.fields[i];
                field.Form = this;
                for (int j = 0; j < field.Widgets.Count; j++)
                {
                    int pageIndex = -1;
                    // Pages are scanned in order and the first page whose Annots list holds the
                    // widget wins. A widget that is found on no page stays unattached.
                    for (int k = 0; k < document.Pages.Count; k++)
                    {
                        PdfCosDictionary pageDictionary = document.Pages[k].ContentStreamContainer;
                        PdfCosArray favAnnots = pageDictionary[PdfNames.Annots] as PdfCosArray;

                        // An Annots entry stored as an indirect reference is read through the
                        // document's parser with its security handler before it is searched.
                        if (favAnnots == null)
                        {
                            PdfCosIndirectReference favrAnnots = pageDictionary[PdfNames.Annots] as PdfCosIndirectReference;
                            if (favrAnnots != null)
                            {
                                favAnnots = document.InternalDocument.Parser.ReadIndirectObject(favrAnnots, document.InternalDocument.Parser.SecurityHandler, true, "") as PdfCosArray;
                            }
                        }

                        if (favAnnots != null)
                        {
                            // for widget first of all check by reference
                            if (favAnnots.IndexOf(field.Widgets[j].AnnotationDictionary) != -1)
                            {
                                pageIndex = k;
                                break;
                            }
                            else
                            {
                                // for widget check by obj num
                                PdfCosDictionaryContainer providersReference = field.Widgets[j].AnnotationDictionary as PdfCosDictionaryContainer;
                                if (providersReference != null)
                                {
                                    PdfCosIndirectReference lat2 = null;
                                    // The object-number scan does not stop at a hit; pageIndex
                                    // stays set and the check after it ends the page loop.
                                    for (int l = 0; l < favAnnots.Length; l++)
                                    {
                                        lat2 = favAnnots[l] as PdfCosIndirectReference;
                                        if (lat2 != null)
                                        {
                                            if (lat2.ObjectNumber == providersReference.ObjectNumber)
                                            {
                                                pageIndex = k;
                                            }
                                        }
                                    }
                                }
                            }

                            if (pageIndex != -1)
                            {
                                break;
                            }
                        }
                    }
                    if (pageIndex >= 0)
                    {
                        // The page attaches the whole field once for each widget found there, and
                        // the widget records its page.
                        document.Pages[pageIndex].Fields.AttachField(field);
                        field.Widgets[j].Page = document.Pages[pageIndex];
                    }
                }
            }

            // The Fields array is read again from the dictionary before the modified flags are
            // cleared across the whole tree.
            fields = cosDictionary[PdfNames.Fields] as PdfCosArray;
            Dictionary<PdfCosDictionary, bool> savedFields = new Dictionary<PdfCosDictionary, bool>();
            // One random value is drawn per load and passed as the cardinality to every
            // UpdateModifiedState call in this pass.
            Random random = new Random();
            MarkFieldsModified(fields, false, savedFields, random.Next());
        }

        /// <summary>
        /// Clears the collection and stores a new AcroForm, holding only an empty Fields array, in
        /// the document catalog; the earlier dictionary is no longer referenced by this form.
        /// </summary>
        internal void ResetForm()
        {
            fields.Clear();
            cosDictionary = new PdfCosDictionaryContainer();
            cosDictionary[PdfNames.Fields] = new PdfCosArray();
            document.InternalDocument.Catalog[PdfNames.AcroForm] = cosDictionary;
        }

        /// <summary>
        /// Walks the field tree depth-first and sets IsModified on each field dictionary. It also
        /// calls UpdateModifiedState on the field's AP dictionary and on that dictionary's N entry,
        /// and sets IsModified on N as well. The saved map makes sure each dictionary is handled
        /// once even if it is reached twice.
        /// </summary>
        internal void MarkFieldsModified(PdfCosArray fields, bool modified, Dictionary<PdfCosDictionary, bool> saved, int cardinality)
        {
            for (int i = 0; i < fields.Length; i++)
            {
                PdfCosDictionary pid3 = fields[i] as PdfCosDictionary;
                if (pid3 != null)
                {
                    // A dictionary already in saved is skipped together with its whole subtree,
                    // which also ends the recursion if a Kids array leads back to an ancestor.
                    if (saved.ContainsKey(pid3) == false)
                    {
                        pid3.IsModified = modified;
                        saved[pid3] = true;
                        PdfCosArray pid2 = pid3[PdfNames.Kids] as PdfCosArray;
                        if (pid2 != null)
                        {
                            MarkFieldsModified(pid2, modified, saved, cardinality);
                        }

                        PdfCosDictionary pid4 = pid3[PdfNames.AP] as PdfCosDictionary;
                        if (pid4 != null)
                        {
                            pid4.UpdateModifiedState(modified, cardinality);
                            PdfCosDictionary pid = pid4[PdfNames.N] as PdfCosDictionary;
                            if (pid != null)
                            {
                                pid.IsModified = modified;
                                pid.UpdateModifiedState(modified, cardinality);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Public_Methods

        /// <summary>
        /// Sets the form field values from the specified file.
        /// </summary>
        /// <param name="fileName">The data file full name and path.</param>
        /// <param name="dataFormat">Format of the data.</param>
        public void ImportData(string fileName, PdfFormDataFormat dataFormat)
        {
            ImportData(fileName, dataFormat, PdfFormDataOptions.FormData);
        }

        /// <summary>
        /// Sets the form field values from the specified file.
        /// </summary>
        /// <param name="fileName">The data file full name and path.</param>
        /// <param name="dataFormat">Format of the data.</param>
        /// <param name="importDataOptions">The data options to import.</param>
        public void ImportData(string fileName, PdfFormDataFormat dataFormat, PdfFormDataOptions importDataOptions)
        {
            FileStream dataFileStream = null;
            try
            {
                // The file is opened for reading with read sharing and is closed in the finally
                // block whether the import succeeds or throws.
                dataFileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                ImportData(dataFileStream, dataFormat, importDataOptions);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataFileStream != null)
                {
                    dataFileStream.Close();
                }
            }
        }

        /// <summary>
        /// Sets the form field values from the specified data stream.
        /// </summary>
        /// <param name="stream">The Stream that contains form fields values to import.</param>
        /// <param name="dataFormat">Format of the data.</param>
        public void ImportData(Stream stream, PdfFormDataFormat dataFormat)
        {
            ImportData(stream, dataFormat, PdfFormDataOptions.FormData);
        }

        /// <summary>
        /// Sets the form field values from the specified data stream.
        /// </summary>
        /// <param name="stream">The Stream that contains form fields values to import.</param>
        /// <param name="dataFormat">Format of the data.</param>
        /// <param name="importDataOptions">The data options to import.</param>
        public void ImportData(Stream stream, PdfFormDataFormat dataFormat, PdfFormDataOptions importDataOptions)
        {
            // The three format checks are independent. A format that matches none of them leaves
            // the form unchanged and throws nothing.
            if (dataFormat == PdfFormDataFormat.FDF)
            {
                FdfDocument file = FdfDocument.Parse(stream);
                ImportDataHandle(file, importDataOptions);
            }

            if (dataFormat == PdfFormDataFormat.XFDF)
            {
                XfdfDocument xfdfDocument = XfdfDocument.Load(stream);
                ImportDataHandle(xfdfDocument, importDataOptions);
            }

            if (dataFormat == PdfFormDataFormat.XML)
            {
                XmlFormData(stream);
            }
        }

        internal void ImportDataHandle(FdfDocument file, PdfFormDataOptions importDataOptions)
        {
            // The option values are tested as bit flags, so FormData and Annotations can be
            // combined in one call.
            if ((importDataOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
            {
                for (int i = 0; i < file.Fields.Count; i++)
                {
                    FdfField field = file.Fields[i];
                    // FDF fields are matched by Name against the collection; a name with no
                    // matching field is skipped.
                    PdfField originalField = fields[field.Name];
                    if (originalField != null)
                    {
                        try
                        {
                            // Any exception from a single field's import is swallowed, so one bad
                            // value does not stop the remaining fields.
                            originalField.ImportData(field);
                        }
                        catch
                        {
                            //exceptions are ignored
                            //they also can occur if data file field is not present in document
                        }
                    }
                }
            }

            if ((importDataOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
            {
                for (int i = 0; i < file.Annotations.Count; i++)
                {
                    PdfAnnotation annotation = file.Annotations[i];
                    // The annotation's Page entry is read as a zero-based page index, with -1 when
                    // it is missing. Example: with 3 pages, Page 2 goes to the third page, while
                    // Page 5 or a missing Page is dropped.
                    int originalPageIndex = annotation.AnnotationDictionary.GetIntegerValue(PdfNames.Page, -1);
                    if (originalPageIndex >= 0)
                    {
                        if (originalPageIndex < document.Pages.Count)
                        {
                            // Page is cleared before the annotation is added, so the index does
                            // not stay in the annotation dictionary.
                            annotation.AnnotationDictionary[PdfNames.Page] = null;
                            document.Pages[originalPageIndex].Annotations.Add(annotation);
                        }
                    }
                }
            }
        }

        internal void ImportDataHandle(XfdfDocument xfdfDocument, PdfFormDataOptions importDataOptions)
        {
            if ((importDataOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
            {
                // Null Fields or Annotations lists in the XFDF document are tolerated and simply
                // skip that part.
                if (xfdfDocument.Fields != null)
                {
                    for (int i = 0; i < xfdfDocument.Fields.Count; i++)
                    {
                        // XFDF fields are looked up by FullName, the dotted path, not by partial
                        // name.
                        PdfField originalField = fields[xfdfDocument.Fields[i].FullName];
                        if (originalField != null)
                        {
                            try
                            {
                                originalField.ImportData(xfdfDocument.Fields[i]);
                            }
                            catch
                            {
                                //exceptions are ignored
                                //they also can occur if data file field is not present in document
                            }
                        }
                    }
                }
            }

            if ((importDataOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
            {
                IList<XmlNode> xfdfAnnotations = xfdfDocument.Annotations;
                if (xfdfAnnotations != null)
                {
                    // One XmlNameCache is shared by every annotation built from this document. The
                    // page placement then follows the same rules as the FDF import.
                    XmlNameCache cache = new XmlNameCache();
                    for (int i = 0; i < xfdfAnnotations.Count; i++)
                    {
                        PdfAnnotation annotation = PdfAnnotation.FromXfdf(xfdfAnnotations[i], cache);
                        int originalPageIndex = annotation.AnnotationDictionary.GetIntegerValue(PdfNames.Page, -1);
                        if (originalPageIndex >= 0)
                        {
                            if (originalPageIndex < document.Pages.Count)
                            {
                                annotation.AnnotationDictionary[PdfNames.Page] = null;
                                document.Pages[originalPageIndex].Annotations.Add(annotation);
                            }
                        }
                    }
                }
            }
        }

        private void XmlFormData(Stream stream)
        {
            XmlDocument fdfDocument = new XmlDocument();
            fdfDocument.Load(stream);
            // The root element must be named fields, otherwise the data is rejected before any
            // field is touched.
            if (fdfDocument.Root.Name.Value != "fields")
            {
                throw new ArgumentException("Provided XML data file has invalid format.");
            }

            XmlHandle(fdfDocument.Root.ChildNodes);
        }

        /// <summary>
        /// Turns each element into a dotted field name plus a list of values and passes the values
        /// to the matching field. Elements that are not value holders are descended into.
        /// </summary>
        private void XmlHandle(List<XmlNode> xmlNodes)
        {
            XmlName idAtt = new XmlName("id");
            for (int i = 0; i < xmlNodes.Count; i++)
            {
                bool wasConnected = false;
                string value = xmlNodes[i].Content;
                string[] values = new string[] { value };
                // Elements with interior children are treated as value holders: each interior
                // child's content becomes one value. This matches the interior elements that
                // XmlExport writes for array values.
                if (xmlNodes[i].ChildNodes.Count > 0)
                {
                    List<string> allContent = new List<string>();
                    for (int j = 0; j < xmlNodes[i].ChildNodes.Count; j++)
                    {
                        if (xmlNodes[i].ChildNodes[j].Name.LocalName == "interior")
                        {
                            allContent.Add(xmlNodes[i].ChildNodes[j].Content);
                        }
                    }
                    if (allContent.Count > 0)
                    {
                        values = allContent.ToArray();
                        wasConnected = true;
                    }
                }
                XmlNode node = xmlNodes[i].ParentNode;
                // A value holder starts its name with its own local name. Otherwise the name
                // starts empty and only the ancestors form it.
                string name = wasConnected ? xmlNodes[i].Name.LocalName : "";
                // The climb prepends each ancestor's id attribute, or its element name when there
                // is none, separated by dots, up to the fields root. Example: a value holder c
                // inside an element with id x, under the root, gets the name x.c.
                while (node.Name.Value != "fields")
                {
                    if (name.Length > 0)
                    {
                        name = '.' + name;
                    }
                    if (node.Attributes.ContainsKey(idAtt))
                    {
                        name = node.Attributes[idAtt] + name;
                    }
                    else
                    {
                        name = node.Name.Value + name;
                    }
                    node = node.ParentNode;
                }
                PdfField field = fields[name];
                if (field != null)
                {
                    try
                    {
                        // Exceptions from applying the values are swallowed per field, as in the
                        // FDF and XFDF imports.
                        field.XmlHandle(values);
                    }
                    catch
                    {
                        //exceptions are ignored
                        //they also can occur if data file field is not present in form document
                    }
                }
                // handle child nodes if form control
                if (xmlNodes[i].ChildNodes != null)
                {
                    // A value holder's children were already read as its values, so only other
                    // elements are descended into.
                    if (!wasConnected)
                    {
                        XmlHandle(xmlNodes[i].ChildNodes);
                    }
                }
            }
        }

        /// <summary>
        /// Exports the form field values to the specified file.
        /// </summary>
        /// <param name="fileName">The data file full name and path.</param>
        /// <param name="format">Format of the file to which to export form field values.</param>
        /// <param name="pdfFileName">Name of the PDF file.</param>
        /// <exception cref="System.ArgumentException">Not supported export form data format.</exception>
        public void ExportData(string fileName, PdfFormDataFormat format, string pdfFileName)
        {
            ExportData(fileName, format, pdfFileName, PdfFormDataOptions.FormData);
        }

        /// <summary>
        /// Exports the form field values to the specified file.
        /// </summary>
        /// <param name="fileName">The data file full name and path.</param>
        /// <param name="format">Format of the file to which to export form field values.</param>
        /// <param name="pdfFileName">Name of the PDF file.</param>
        /// <param name="exportDataOptions">The data options to export.</param>
        /// <exception cref="System.ArgumentException">Not supported export form data format.</exception>
        public void ExportData(string fileName, PdfFormDataFormat format, string pdfFileName, PdfFormDataOptions exportDataOptions)
        {
            FileStream dataFileStream = null;
            try
            {
                // FileMode.Create with no sharing replaces any existing file; the stream is closed
                // in the finally block even on failure.
                dataFileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
                ExportData(dataFileStream, format, pdfFileName, exportDataOptions);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataFileStream != null)
                {
                    dataFileStream.Close();
                }
            }
        }

        /// <summary>
        /// Exports the form field values to the specified data stream.
        /// </summary>
        /// <param name="stream">The stream to which to export form field values.</param>
        /// <param name="format">Format of the file to which to export form field values.</param>
        /// <param name="pdfFileName">Name of the PDF file.</param>
        /// <exception cref="System.ArgumentException">Not supported export form data format.</exception>
        public void ExportData(Stream stream, PdfFormDataFormat format, string pdfFileName)
        {
            ExportData(stream, format, pdfFileName, PdfFormDataOptions.FormData);
        }

        /// <summary>
        /// Exports the form field values to the specified data stream.
        /// </summary>
        /// <param name="stream">The stream to which to export form field values.</param>
        /// <param name="format">Format of the file to which to export form field values.</param>
        /// <param name="pdfFileName">Name of the PDF file.</param>
        /// <param name="exportDataOptions">The data options to export.</param>
        /// <exception cref="System.ArgumentException">Not supported export form data format.</exception>
        public void ExportData(Stream stream, PdfFormDataFormat format, string pdfFileName, PdfFormDataOptions exportDataOptions)
        {
            // The formats are checked independently. A value matching none of the three branches
            // writes nothing and raises no exception.
            if (format == PdfFormDataFormat.FDF)
            {
                FdfExport(stream, pdfFileName, exportDataOptions);
            }

            if (format == PdfFormDataFormat.XFDF)
            {
                XfdfExport(stream, pdfFileName, exportDataOptions);
            }

            if (format == PdfFormDataFormat.XML)
            {
                XMLExport(stream);
            }
        }

        private void FdfExport(Stream stream, string fileName, PdfFormDataOptions formDataOptions)
        {
            PdfDocumentFileWriter docWriter = new PdfDocumentFileWriter(1, stream, new DocumentWriterOptions(), false);
            docWriter.ObjectOffsets = new long[2];
            StreamHelper.WriteString(stream, "");
            long objNumber = 1;

            // The trailer gets the first object number, and objNumber is then carried through
            // every AssignObjectNumber call that follows.
            PdfCosDictionaryContainer trailer = new PdfCosDictionaryContainer();
            objNumber = trailer.AssignObjectNumber(docWriter, objNumber);
            PdfCosDictionary fdfDict = new PdfCosDictionary();
            trailer[PdfNames.FDF] = fdfDict;
            fdfDict[PdfNames.F] = new PdfCosString(fileName);
            PdfCosArray idArray = new PdfCosArray();
            // The two ID strings are hex of bytes 0 to 15 and 16 to 31 of document.ID.
            PdfCosHexString fileid1 = new PdfCosHexString(HexHelper.ToHexString(document.ID, 0, 16));
            idArray.Add(fileid1);
            PdfCosHexString fileid2 = new PdfCosHexString(HexHelper.ToHexString(document.ID, 16, 16));
            idArray.Add(fileid2);
            fdfDict[PdfNames.ID] = idArray;

            if ((formDataOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
            {
                PdfCosArray fdfFields = new PdfCosArray();
                fdfDict[PdfNames.Fields] = fdfFields;
                // Each top-level field dictionary is turned into a reduced FDF field tree by
                // CreateFdfField.
                PdfCosArray fields = cosDictionary[PdfNames.Fields] as PdfCosArray;
                if (fields != null)
                {
                    for (int i = 0; i < fields.Length; i++)
                    {
                        PdfCosDictionary field = fields[i] as PdfCosDictionary;
                        CreateFdfField(fdfFields, field);
                    }
                }
            }

            if ((formDataOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
            {
                PdfCosArray fdfAnnotations = new PdfCosArray();
                fdfDict[PdfNames.Annots] = fdfAnnotations;
                for (int i = 0; i < document.Pages.Count; i++)
                {
                    PdfPage page = document.Pages[i];
                    for (int j = 0; j < page.Annotations.Count; j++)
                    {
                        PdfAnnotation annotation = page.Annotations[j];
                        PdfCosDictionary fdfAnnotation = annotation.AnnotationDictionary;
                        string subtype = fdfAnnotation.GetKeyValueAsString(PdfNames.Subtype, "");
                        // Annotations with subtype Popup, Text, FreeText, Highlight, Underline or
                        // StrikeOut are left out. All other annotations are exported.
                        if (subtype != "Popup")
                        {
                            if (subtype != "Text")
                            {
                                if (subtype != "FreeText")
                                {
                                    if (subtype != "Highlight")
                                    {
                                        if (subtype != "Underline")
                                        {
                                            if (subtype != "StrikeOut")
                                            {
                                                // A deep copy is edited, so removing P and setting
                                                // Page to the page index does not change the
                                                // annotation in the document.
                                                fdfAnnotation = annotation.AnnotationDictionary.DeepCopy() as PdfCosDictionary;
                                                fdfAnnotation[PdfNames.P] = null;
                                                fdfAnnotation[PdfNames.Page] = new PdfCosNumber(i);
                                                fdfAnnotations.Add(fdfAnnotation);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Every indirect object reachable from the trailer is numbered after the trailer,
            // objNumber - 1 is given as the object count, and then each object is written under
            // its assigned number.
            Dictionary<PdfIndirectObject, bool> objects = CosObjectCollector.CollectObjects(trailer);
            foreach (PdfIndirectObject varObject in objects.Keys)
            {
                objNumber = varObject.AssignObjectNumber(docWriter, objNumber);
            }
            docWriter.SetObjectCount(objNumber - 1);
            foreach (KeyValuePair<PdfIndirectObject, bool> pair in objects)
            {
                pair.Key.Write(docWriter, pair.Key.Number);
            }
            StreamHelper.WriteString(stream, "");
            stream.Flush();
        }

        /// <summary>
        /// Builds an FDF field holding only T, V and kids built the same way. A dictionary without
        /// T is skipped together with every kid under it.
        /// </summary>
        private void CreateFdfField(PdfCosArray fdfFields, PdfCosDictionary field)
        {
            PdfCosObject fieldName = field[PdfNames.T];
            if (fieldName != null)
            {
                PdfCosDictionary fdfField = new PdfCosDictionary();
                fdfField[PdfNames.T] = fieldName;
                PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;
                if (kids != null)
                {
                    PdfCosArray fdfKids = new PdfCosArray();
                    fdfField[PdfNames.Kids] = fdfKids;
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosDictionary kidField = kids[i] as PdfCosDictionary;
                        CreateFdfField(fdfKids, kidField);
                    }
                }
                if (field[PdfNames.V] != null)
                {
                    fdfField[PdfNames.V] = field[PdfNames.V];
                }
                fdfFields.Add(fdfField);
            }
        }

        /// <summary>
        /// Writes UTF-8 XFDF: the source file name, both ID halves, then the fields and annotation
        /// sections that the options select. The writer is flushed but not closed, so the caller's
        /// stream stays open.
        /// </summary>
        private void XfdfExport(Stream stream, string fileName, PdfFormDataOptions formDataOptions)
        {
            XmlWriterSettings xwSettings = new XmlWriterSettings();
            xwSettings.Encoding = Encoding.UTF8;
            XmlWriter writer = XmlWriter.Create(stream, xwSettings);
            writer.WriteStartDocument();
            writer.WriteStartElement("", "xfdf", "http://ns.adobe.com/xfdf/");
            writer.WriteAttributeString("xml", "http://ns.adobe.com/xfdf/");
            writer.WriteStartElement("f");
            writer.WriteAttributeString("href", fileName);
            writer.WriteEndElement();
            writer.WriteStartElement("ids");
            string firstID = HexHelper.ToHexString(document.ID, 0, 16);
            // The first and last characters of the string HexHelper returns are dropped before it
            // is written as an attribute; the second ID half is treated the same way.
            firstID = firstID.Substring(1, firstID.Length - 2);
            writer.WriteAttributeString("original", firstID);
            string secondID = HexHelper.ToHexString(document.ID, 16, 16);
            secondID = secondID.Substring(1, secondID.Length - 2);
            writer.WriteAttributeString("modified", secondID);
            writer.WriteEndElement();

            if ((formDataOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
            {
                writer.WriteStartElement("fields");
                PdfCosArray fields = CosDictionary[PdfNames.Fields] as PdfCosArray;
                if (fields != null)
                {
                    for (int i = 0; i < fields.Length; i++)
                    {
                        PdfCosDictionary field = fields[i] as PdfCosDictionary;
                        XfdfExport(writer, field);
                    }
                }
                writer.WriteEndElement();
            }

            if ((formDataOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
            {
                writer.WriteStartElement("annots");
                for (int i = 0; i < document.Pages.Count; i++)
                {
                    PdfPage page = document.Pages[i];
                    for (int j = 0; j < page.Annotations.Count; j++)
                    {
                        // Each annotation writes itself and is given the zero-based index of its
                        // page.
                        page.Annotations[j].WriteXfdf(writer, i);
                    }
                }
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.Flush();
        }

        /// <summary>
        /// Writes a field element when the dictionary has a name or kids, with kid fields nested
        /// inside it. Array values become one interior element each, and a non-empty scalar becomes
        /// a single interior element.
        /// </summary>
        private void XfdfExport(XmlWriter writer, PdfCosDictionary field)
        {
            //if has name or kids
            string name = field.GetValueAsString("T", "");
            string value = field.GetValueAsString("V", "");
            PdfCosArray valueArray = field[PdfNames.V] as PdfCosArray;
            PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;
            if (name != "" || kids != null)
            {
                writer.WriteStartElement("field");
                writer.WriteAttributeString("name", name);
                if (kids != null)
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosDictionary kidField = kids[i] as PdfCosDictionary;
                        XfdfExport(writer, kidField);
                    }
                }
                if (valueArray != null)
                {
                    for (int i = 0; i < valueArray.Length; i++)
                    {
                        writer.WriteStartElement("interior");
                        writer.WriteString(valueArray[i].ToString());
                        writer.WriteEndElement();
                    }
                }
                else if (value != "")
                {
                    writer.WriteStartElement("interior");
                    // A value that begins with a slash is a PDF name object. The slash is removed
                    // and the rest is passed through NameHelper.DecodeName, so /Yes is written as
                    // Yes.
                    if (value.StartsWith("/"))
                    {
                        value = value.Substring(1);
                        value = NameHelper.DecodeName(value);
                    }
                    writer.WriteString(value);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes the plain XML layout read back by XmlFormData: a fields root with one element per
        /// named field, nested by kids. Like XfdfExport it flushes the writer without closing the
        /// stream.
        /// </summary>
        private void XMLExport(Stream stream)
        {
            XmlWriterSettings xwSettings = new XmlWriterSettings();
            xwSettings.Encoding = Encoding.UTF8;
            XmlWriter writer = XmlWriter.Create(stream, xwSettings);
            writer.WriteStartDocument();
            writer.WriteStartElement("fields");
            writer.WriteAttributeString("xfdf", "space", "http://ns.adobe.com/xfdf-transition/");
            PdfCosArray fields = CosDictionary[PdfNames.Fields] as PdfCosArray;
            if (fields != null)
            {
                for (int i = 0; i < fields.Length; i++)
                {
                    PdfCosDictionary field = fields[i] as PdfCosDictionary;
                    XmlExport(writer, field);
                }
            }
            writer.WriteEndElement();
            writer.Flush();
        }

        /// <summary>
        /// Only dictionaries with a non-empty T produce an element, so a nameless dictionary is
        /// skipped together with its kids.
        /// </summary>
        private void XmlExport(XmlWriter writer, PdfCosDictionary field)
        {
            string name = field.GetValueAsString("T", "");
            string value = field.GetValueAsString("V", "");
            PdfCosArray valueArray = field[PdfNames.V] as PdfCosArray;
            PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;
            if (name != "")
            {
                //remove extra numbers
                string modName = ParseNumbersFromString(name);
                // When the sanitized name differs, the real name is kept in an original attribute
                // in the transition namespace. An empty sanitized name falls back to an element
                // named field.
                if (modName != name)
                {
                    if (modName == "")
                    {
                        writer.WriteStartElement("field");
                        writer.WriteAttributeString("original", "http://ns.adobe.com/xfdf-transition/", name);
                    }
                    else
                    {
                        writer.WriteStartElement(modName);
                        writer.WriteAttributeString("original", "http://ns.adobe.com/xfdf-transition/", name);
                    }
                }
                else
                {
                    writer.WriteStartElement(name);
                }

                if (kids != null)
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosDictionary kidField = kids[i] as PdfCosDictionary;
                        XmlExport(writer, kidField);
                    }
                }
                // Array values get one interior element each. A scalar value is written as the
                // element's text directly, with no interior wrapper, unlike the XFDF output.
                if (valueArray != null)
                {
                    for (int i = 0; i < valueArray.Length; i++)
                    {
                        writer.WriteStartElement("interior");
                        writer.WriteString(valueArray[i].ToString());
                        writer.WriteEndElement();
                    }
                }
                else if (value != "")
                {
                    if (value.StartsWith("/"))
                    {
                        value = value.Substring(1);
                        value = NameHelper.DecodeName(value);
                    }
                    writer.WriteString(value);
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Skips any leading digits and then keeps only letters and digits, which gives a string
        /// XmlExport can use as an element name. Example: "12 Total-Amount" loses "12", the space
        /// and the hyphen and becomes "TotalAmount"; "123" becomes the empty string.
        /// </summary>
        private string ParseNumbersFromString(string str)
        {
            StringBuilder output = new StringBuilder();
            int i = 0;
            while (i < str.Length && Char.IsDigit(str[i]))
            {
                i++;
            }
            for (int j = i; j < str.Length; j++)
            {
                if (Char.IsLetterOrDigit(str[j]))
                {
                    output.Append(str[j]);
                }
            }
            return output.ToString();
        }

        /// <summary>
        /// Flattens (retains the appearance shapes but removes the interactive capability of fields) the fields.
        /// </summary>        
        public void FlattenFields()
        {
            // Every page is told to flatten its form fields with fSaveDoc set to false. ResetForm
            // then replaces the AcroForm with an empty one, which leaves the form with no fields.
            bool fSaveDoc = false;
            for (int i = 0; i < document.Pages.Count; i++)
            {
                document.Pages[i].FlattenFormFields(fSaveDoc);
            }

            ResetForm();
        }

        /// <summary>
        /// Flattens (retains the appearance shapes but removes the interactive capability of field) the specified field.
        /// </summary>
        /// <param name="field">The field to flatten.</param>
        public void FlattenField(PdfField field)
        {
            FlattenField(field, null);
        }

        /// <summary>
        /// Flattens (retains the appearance shapes but removes the interactive capability of field) the specified field.
        /// </summary>
        /// <param name="field">The field to flatten.</param>
        /// <param name="structureElement">The structure element.</param>
        public void FlattenField(PdfField field, MivaFen.LogicalStructure.PdfStructureElement structureElement)
        {
            // Only this field's widgets are flattened, last to first, so index i stays valid for
            // the widgets not yet visited even if Flatten takes a widget out of the list.
            for (int i = field.Widgets.Count - 1; i >= 0; i--)
            {
                field.Widgets[i].Flatten(structureElement);
            }
        }

        #endregion
    }
}
