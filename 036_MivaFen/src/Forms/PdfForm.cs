/*
 * Connects a PDF document's form dictionary to its field objects and moves field values and
 * annotations between the document and FDF, XFDF or XML data. The constructor makes sure the
 * catalog has a form dictionary with a Fields array. OpenRegistry rebuilds the field collection
 * from that array and links each widget to the page that lists it. ReduceGroup and
 * BatchBuildDatabase add a field's dictionaries to the COS field tree or remove them from it.
 * Import routines match incoming values to fields by their dotted name, and export routines walk
 * the Fields tree recursively; flattening works through the pages or through one field's widgets.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.LogicalStructure;
using MivaFen.Win;
using XmlWriter = System.Xml.XmlWriter;
using XmlWriterSettings = System.Xml.XmlWriterSettings;

namespace MivaFen.Forms
{
	public class PdfForm
	{
		/// <summary>
		/// Flag exposed through the internal FindTemplate property; this class only stores it and
		/// never reads it.
		/// </summary>
		private bool _findTemplate;
		/// <summary>
		/// Starts as an empty dictionary in the constructor and is exposed through SelectDisk; this
		/// class never reads or writes its entries.
		/// </summary>
		private Dictionary<string, object> _selectDisk;
		private PdfFormFillOptions _formFillOptions;

		/// <summary>
		/// The form dictionary stored in the catalog under the AcroForm key. Its Fields array is
		/// the root of every field walk in this class. After construction it is not null.
		/// </summary>
		PdfCosDictionary _propStore;
		/// <summary>
		/// Owning document; gives access to its pages, its ID and its catalog.
		/// </summary>
		PdfFixedDocument _fixedDocument;
		/// <summary>
		/// Field objects for the form. OpenRegistry clears and refills it, DisconnectFile clears
		/// it, and import looks fields up in it by name.
		/// </summary>
		PdfFieldCollection _fields;
		PdfCalculatedFieldCollection _calcFields;

		internal bool FindTemplate
		{
			get { return _findTemplate; }
			set { _findTemplate = value; }
		}

		internal Dictionary<string, object> SelectDisk
		{
			get { return _selectDisk; }
			set { _selectDisk = value; }
		}

		/// <summary>
		/// Never null: the constructor creates default options and the setter rejects null.
		/// </summary>
		public PdfFormFillOptions FormFillOptions
		{
			get { return _formFillOptions; }
			set 
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				_formFillOptions = value; 
			}
		}

		/// <summary>
		/// The raw form dictionary. DisconnectFile replaces it, so a reference held by a caller can
		/// go stale.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get { return _propStore; }
			internal set { _propStore = value; }
		}

		internal PdfFixedDocument FindComponent
		{
			get { return _fixedDocument; }
		}

		public PdfFieldCollection Fields
		{
			get { return _fields; }
		}

		public PdfCalculatedFieldCollection CalculatedFields
		{
			get { return _calcFields; }
		}

		/// <summary>
		/// Reads as false when the key is missing or cannot be read as a boolean; setting it always
		/// writes an explicit boolean entry.
		/// </summary>
		public bool NeedAppearances
		{
			get { return _propStore.GetKeyValueAsBool(PdfNames.NeedAppearances, false); }
			set { _propStore[PdfNames.NeedAppearances] = new PdfCosBoolean(value); }
		}


		/// <summary>
		/// Reuses the catalog's AcroForm dictionary when it has one. Otherwise it creates one with
		/// an empty Fields array and stores it back in the catalog, so later code can always look
		/// up Fields on _propStore.
		/// </summary>
		internal PdfForm(PdfFixedDocument fixedDocument, PdfCosDictionary catalog)
		{
			this._fixedDocument = fixedDocument;
			_propStore = catalog[PdfNames.AcroForm] as PdfCosDictionary;
			if (_propStore == null)
			{
				_propStore = new PdfCosDictionaryContainer();
				_propStore[PdfNames.Fields] = new PdfCosArray();
				catalog[PdfNames.AcroForm] = _propStore;
			}

			_fields = new PdfFieldCollection(this);
			_calcFields = new PdfCalculatedFieldCollection(this);
			_selectDisk = new Dictionary<string, object>();
			_formFillOptions = new PdfFormFillOptions();
		}

		/// <summary>
		/// Adds a field to the form. If a field with the same name is already in _fields, this
		/// field's widgets move to that field and no new tree entry is made. Otherwise it walks
		/// field.ChangePlugin level by level, matching each dictionary by its T entry against the
		/// Kids at that depth. The first level with no match is attached at that point, with its
		/// Parent set to the last matched dictionary, or to null at the top.
		/// </summary>
		internal void ReduceGroup(PdfField field, string fieldname)
		{
			//already exists - possible multiple widgets mapped to single field or single widget with dubplicate field name.
			if (_fields[fieldname] != null)
			{
				var mapped = _fields[fieldname];
				// UpdateTemplate runs on both fields before any widget moves.
				mapped.UpdateTemplate();
				field.UpdateTemplate();

				for (int i = 0; i < field.Widgets.Count; i++)
				{
					// The widget's Field link is cleared before the widget is added to the
					// surviving field's Widgets.
					field.Widgets[i].Field = null;
					mapped.Widgets.Add(field.Widgets[i]);
				}

				return;
			}

			PdfCosDictionary parent = null;
			PdfCosArray kids = _propStore[PdfNames.Fields] as PdfCosArray;
			List<PdfCosDictionary> nameDictStack = field.ChangePlugin;
			// When the first dictionary on the stack is already in the top-level Fields array, the
			// field is treated as registered and nothing changes.
			if (kids.IndexOf(nameDictStack[0]) == -1)
			{
				for (int i = 0; i < nameDictStack.Count; i++)
				{
					bool found = false;
					// A missing T reads as an empty string, so two unnamed dictionaries at the
					// same depth count as a match.
					string t = nameDictStack[i].ClearEditor(PdfNames.T, "");
					for (int k = 0; k < kids.Length; k++)
					{
						PdfCosDictionary dict = kids[k] as PdfCosDictionary;
						if (dict != null && dict.ClearEditor(PdfNames.T, "") == t)
						{
							found = true;
							parent = dict;
							// The search goes down to the matched dictionary's Kids. This can be
							// null, for example when the match has no Kids entry.
							kids = parent[PdfNames.Kids] as PdfCosArray;
							break;
						}
					}

					if (found)
					{
						//check if add - new widget added to existing field
						if (i + 1 == nameDictStack.Count)
						{
							StubDictionary.InsertMethod(parent);
							var added = StubDictionary.InsertMethod(nameDictStack[i]);

							var parentKids = parent[PdfNames.Kids] as PdfCosArray;
							var widgetKids = nameDictStack[i][PdfNames.Kids] as PdfCosArray;

							for (int k = 0; k < widgetKids.Length; k++)
							{
								var kid = widgetKids[k] as PdfCosDictionary;
								parentKids.Add(kid);
								kid[PdfNames.Parent] = parent;
							}
						}
						else if (kids == null)
						{
							break;
						}
					}
					else
					{
						// Example: stack [A, B], where A is already a top-level field and B is
						// new. At i = 0, A matches and kids becomes A's Kids. At i = 1, B is not
						// found, so B.Parent = A and B is added to A's Kids. Deeper dictionaries
						// stay linked under B.
						if (parent != null)
						{
							nameDictStack[i][PdfNames.Parent] = parent;
						}
						else
						{
							nameDictStack[i][PdfNames.Parent] = null;
						}

						kids.Add(nameDictStack[i]);
						break;
					}

				}
			}
		}

		/// <summary>
		/// Removes a field's dictionary from the tree and prunes each ancestor left with an empty
		/// Kids array. Example: A &gt; B &gt; C, where B has only C. C is removed from B, B is now
		/// empty and is removed from A, and the walk stops if A still has kids. The walk also stops
		/// when it reaches a parent with no Kids array, such as the form dictionary that
		/// OpenRegistry sets as the Parent of top-level fields. In that case the dictionary reached
		/// last is removed from Fields.
		/// </summary>
		internal void BatchBuildDatabase(PdfField field)
		{
			PdfCosDictionary check = field.IncreaseSelection;
			PdfCosDictionary parent = check[PdfNames.Parent] as PdfCosDictionary;
			while (parent != null)
			{
				PdfCosArray kids = parent[PdfNames.Kids] as PdfCosArray;
				if (kids == null)
				{
					break;
				}

				// The Parent link is cleared before removal so the detached dictionary no longer
				// points into the tree.
				check[PdfNames.Parent] = null;
				kids.Remove(check);
				if (kids.Length > 0)
				{
					// Setting check to null here means that when the parent still has other kids,
					// the Fields array below is left unchanged.
					check = null;
					break;
				}

				check = parent;
				parent = check[PdfNames.Parent] as PdfCosDictionary;

			}

			if (check != null)
			{
				(CosDictionary[PdfNames.Fields] as PdfCosArray).Remove(check);
			}
		}

		/// <summary>
		/// Rebuilds _fields from the Fields array and links each widget to its page. It finishes by
		/// clearing the QuoteDeployment flag across the whole field tree through AllocatePartition.
		/// </summary>
		internal void OpenRegistry()
		{
			if (_propStore == null)
			{
				return;
			}

			_fields.Clear();
			var fields = _propStore[PdfNames.Fields] as PdfCosArray;

			// Runs backwards so that RemoveAt, which drops each entry that is not a dictionary,
			// does not shift entries still to be visited.
			for (int i = fields.Length - 1; i >= 0; i--)
			{
				var field = fields[i] as PdfCosDictionary;
				if (field != null)
				{
					// Each top-level field gets the form dictionary as its Parent.
					// BatchBuildDatabase relies on this, because that parent has no Kids entry and
					// so ends its upward walk.
					field[PdfNames.Parent] = this._propStore;
					field.QuoteDeployment = false;
				}
				else
				{
					fields.RemoveAt(i);
				}
			}

			// _fields was cleared above and is read by the loop below, so this call is where it
			// gets its entries.
			StubDictionary.DisconnectMemory(fields, _fields, true);

			for (int i = 0; i < this._fields.Count; i++)
			{
				var field = this._fields[i];
				field.Form = this;
				for (int k = 0; k < field.Widgets.Count; k++)
				{
					int index = -1;
					// Takes the first page whose annotation list holds the widget. A widget found
					// on no page keeps index -1 and its Page is left unchanged.
					for (int p = 0; p < _fixedDocument.Pages.Count; p++)
					{
						PdfCosDictionary page = _fixedDocument.Pages[p].ContentStreamContainer;
						var annotationsArray = page[PdfNames.Annots] as PdfCosArray;
						if (annotationsArray == null)
						{
							//possible indirect reference to annotation array
							var annotationsReference = page[PdfNames.Annots] as PdfCosIndirectReference;
							if (annotationsReference != null)
							{
								// Annots held as an indirect reference is resolved through the
								// document's object store before searching.
								annotationsArray = _fixedDocument.DisableSelection.FindSolution.OpenStore(annotationsReference, _fixedDocument.DisableSelection.FindSolution.SelectToolbar, true, "") as PdfCosArray;
							}
						}

						if (annotationsArray != null)
						{
							int findResult = annotationsArray.IndexOf(field.Widgets[k].UnregisterOutline);
							if (findResult != -1)
							{
								index = p;
							}
							else
							{
								//check indirect reference from field
								var dict = field.Widgets[k].UnregisterOutline as PdfCosDictionaryContainer;
								if (dict != null)
								{
									PdfCosIndirectReference pageAnnot = null;
									for (int z = 0; z < annotationsArray.Length; z++)
									{
										pageAnnot = annotationsArray[z] as PdfCosIndirectReference;
										if (pageAnnot != null)
										{
											if (pageAnnot.ObjectNumber == dict.GenerateDialog)
											{
												index = p;
											}
										}
									}
								}
							}

							if (index != -1)
							{
							    break;
							}
						}
					}

					if (index >= 0)
					{
						// Adds the field to the page's own field collection through FindTemplate
						// as well as setting the widget's Page.
						_fixedDocument.Pages[index].Fields.FindTemplate(field);
						field.Widgets[k].Page = _fixedDocument.Pages[index];
					}
				}
			}

			fields = _propStore[PdfNames.Fields] as PdfCosArray;
			Dictionary<PdfCosDictionary, bool> found = new Dictionary<PdfCosDictionary, bool>();
			// A new random seed is drawn on each reload and passed to every UnregisterProcess call
			// in the walk.
			Random rand = new Random(); 
			AllocatePartition(fields, false, found, rand.Next());
		}

		/// <summary>
		/// Clears the field objects and installs a new, empty form dictionary in the catalog. The
		/// previous field tree is no longer reachable from this form.
		/// </summary>
		internal void DisconnectFile()
		{
			_fields.Clear();
			_propStore = new PdfCosDictionaryContainer();
			_propStore[PdfNames.Fields] = new PdfCosArray();
			_fixedDocument.DisableSelection.EditDatabase[PdfNames.AcroForm] = _propStore;
		}

		/// <summary>
		/// Depth-first walk over a field array and its Kids that sets QuoteDeployment to protect on
		/// each field dictionary. It also passes protect and seed to UnregisterProcess on the
		/// field's AP dictionary and on that dictionary's N sub-dictionary. The found set means
		/// each dictionary is handled once, so a dictionary reached twice, or a Kids chain that
		/// loops back, does not cause repeated or endless recursion.
		/// </summary>
		internal void AllocatePartition(PdfCosArray fields, bool protect, Dictionary<PdfCosDictionary, bool> found, int seed)
		{
			for (int i = 0; i < fields.Length; i++)
			{
				PdfCosDictionary field = fields[i] as PdfCosDictionary;
				if (field != null)
				{
					if (!found.ContainsKey(field))
					{
						field.QuoteDeployment = protect;
						found[field] = true;
						PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;
						if (kids != null)
						{
							AllocatePartition(kids, protect, found, seed);
						}

						PdfCosDictionary ap = field[PdfNames.AP] as PdfCosDictionary;
						if (ap != null)
						{
                            ap.UnregisterProcess(protect, seed);
                            PdfCosDictionary n = ap[PdfNames.N] as PdfCosDictionary;
						    if (n != null)
						    {
						        n.QuoteDeployment = protect;
                                n.UnregisterProcess(protect, seed);    
						    }
						}
					}
				}
			}
		}

        /// <summary>
        /// Imports form data from the specified file in the specific format.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="dataFormat">Format of the form data.</param>
        public void ImportData(string fileName, PdfFormDataFormat dataFormat)
        {
            // The short overloads import field values only.
            ImportData(fileName, dataFormat, PdfFormDataOptions.FormData);
        }

        /// <summary>
        /// Imports form data from the specifid file in the specific format with the specified import options.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="dataFormat">Format of the form data.</param>
        /// <param name="importDataOptions">The import data options to be used when merging data.</param>
        public void ImportData(string fileName, PdfFormDataFormat dataFormat, PdfFormDataOptions importDataOptions)
        {
            FileStream stream = null;
            try
            {
                // The file is opened read-only, sharing read access, and is closed in finally
                // whether or not the import succeeds.
                stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                ImportData(stream, dataFormat, importDataOptions);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        public void ImportData(Stream stream, PdfFormDataFormat dataFormat)
        {
            ImportData(stream, dataFormat, PdfFormDataOptions.FormData);
        }

        /// <summary>
        /// Dispatches on format. A value other than FDF, XFDF or XML reads nothing from the stream
        /// and changes nothing.
        /// </summary>
        public void ImportData(Stream stream, PdfFormDataFormat dataFormat, PdfFormDataOptions importDataOptions)
        {
            if (dataFormat == PdfFormDataFormat.FDF)
            {
                DialogFactory fdfdoc = DialogFactory.FindComponent(stream);
                OrderEditor(fdfdoc, importDataOptions);
            }

            if (dataFormat == PdfFormDataFormat.XFDF)
            {
                Emulator xfdfdoc = Emulator.ReduceGroup(stream);
                OrderEditor(xfdfdoc, importDataOptions);
            }

            if (dataFormat == PdfFormDataFormat.XML)
            {
                ImportXmlData(stream);
            }
        }

        /// <summary>
        /// Applies parsed FDF data. Field values go to fields with the same name, and an exception
        /// from one field is swallowed so the remaining fields still import. Annotations go to the
        /// page given by their Page entry.
        /// </summary>
        internal void OrderEditor(DialogFactory doc, PdfFormDataOptions options)
        {
            if ((options & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
            {
                // Fields named in the data but absent from _fields are skipped without error.
                for (int i = 0; i < doc.DisconnectMemory.Count; i++)
                {
                    var field = doc.DisconnectMemory[i];
                    var pdfField = _fields[field.ReduceGroup];
                    if (pdfField != null)
                    {
                        try
                        {
                            pdfField.DisconnectFile(field);
                        }
                        catch
                        {
                        }
                    }
                }
            }

            if ((options & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
            {
                for (int i = 0; i < doc.GenerateToolbar.Count; i++)
                {
                    var annot = doc.GenerateToolbar[i];
                    // A missing Page entry reads as -1, and any index outside the document's page
                    // range is ignored, so such annotations are not added.
                    int id = annot.UnregisterOutline.SplitCommand(PdfNames.Page, -1);
                    if (id >= 0)
                    {
                        if (id < _fixedDocument.Pages.Count)
                        {
                            // The Page entry only carries the target index and is removed before
                            // the annotation is added to that page.
                            annot.UnregisterOutline[PdfNames.Page] = null;
                            _fixedDocument.Pages[id].Annotations.Add(annot);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// XFDF counterpart of the FDF overload: fields are matched by name, and one field's
        /// failure does not stop the rest. The fields list and the annotation list may each be
        /// null, in which case that part is skipped.
        /// </summary>
        internal void OrderEditor(Emulator doc, PdfFormDataOptions options)
        {
            if ((options & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
            {
                var fields = doc.FindTemplate;
                if (fields != null)
                {
                    for (int i = 0; i < fields.Count; i++)
                    {
                        var pdfField = _fields[fields[i].SelectSolution];
                        if (pdfField != null)
                        {
                            try
                            {
                                pdfField.AllocatePartition(fields[i]);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }

            if ((options & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
            {
                if (doc.SelectDisk != null)
                {
                    // One name cache is shared by every annotation parsed in this call.
                    var nameCache = new XmlNameCache();
                    for (int i = 0; i < doc.SelectDisk.Count; i++)
                    {
                        var annot = PdfAnnotation.ReduceAssembly(doc.SelectDisk[i], nameCache);
                        int id = annot.UnregisterOutline.SplitCommand(PdfNames.Page, -1);
                        if (id >= 0)
                        {
                            if (id < _fixedDocument.Pages.Count)
                            {
                                annot.UnregisterOutline[PdfNames.Page] = null;
                                _fixedDocument.Pages[id].Annotations.Add(annot);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Accepts only a document whose root element is named exactly xfa:data; any other root
        /// throws ArgumentException.
        /// </summary>
        private void ImportXmlData(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);
            if (doc.Root.Name.Value != "xfa:data")
            {
                throw new ArgumentException("not an XML Data Package");
            }

            ImportXmlNodes(doc.Root.ChildNodes);
        }

        /// <summary>
        /// For each node, builds a dotted field name, sets that field's values, and recurses into
        /// children unless the node is a list.
        /// </summary>
        private void ImportXmlNodes(List<XmlNode> nodes)
        {
            XmlName attributeName = new XmlName("name");
            for (int i = 0; i < nodes.Count; i++)
            {
                bool isList = false;
                // By default the value is the node's own content as a single-element array.
                string fieldValue = nodes[i].Content;
                string[] subvalues = { fieldValue };

                // A node with at least one xfa:value child is treated as a list. Its values are
                // the contents of those children, and other child elements are ignored.
                if (nodes[i].ChildNodes.Count > 0)
                {
                    List<string> values = new List<string>();
                    for (int k = 0; k < nodes[i].ChildNodes.Count; k++)
                    {
                        if (nodes[i].ChildNodes[k].Name.Value == "xfa:value")
                        {
                            values.Add(nodes[i].ChildNodes[k].Content);
                        }
                    }
                    if (values.Count > 0)
                    {
                        subvalues = values.ToArray();
                        isList = true;
                    }
                }

                XmlNode xmlNode = nodes[i].ParentNode;
                // Only a list node adds its own name to the path. For any other node the name is
                // built from its ancestors alone.
                string fieldName = isList ? nodes[i].Name.LocalName : "";
                // Climbs to the xfa:data root, putting each ancestor's name attribute in front, or
                // its element name when it has no such attribute. Example: a list node colors
                // under form1 under xfa:data gives colors, then .colors, then form1.colors. A
                // non-list node whose parent is xfa:data gets the empty name.
                while (xmlNode.Name.Value != "xfa:data")
                {
                    if (fieldName.Length > 0)
                    {
                        fieldName = "." + fieldName;
                    }
                    if (xmlNode.Attributes.ContainsKey(attributeName))
                    {
                        fieldName = xmlNode.Attributes[attributeName] + fieldName;
                    }
                    else
                    {
                        fieldName = xmlNode.Name.Value + fieldName;
                    }

                    xmlNode = xmlNode.ParentNode;
                }

                // A name with no matching field is skipped. An exception while setting a value is
                // swallowed so the walk goes on.
                var field = _fields[fieldName];
                if (field != null)
                {
                    try
                    {
                        field.OrderEditor(subvalues);
                    }
                    catch
                    {
                    }
                }

                // Children of a list node are its xfa:value entries, which have already been used
                // as values, so they are not visited again.
                if (nodes[i].ChildNodes != null && !isList)
                {
                    ImportXmlNodes(nodes[i].ChildNodes);
                }
            }
        }

        /// <summary>
        /// The short overloads export field values only.
        /// </summary>
        public void ExportData(string fileName, PdfFormDataFormat format, string pdfFileName)
        {
            ExportData(fileName, format, pdfFileName, PdfFormDataOptions.FormData);
        }

        public void ExportData(string fileName, PdfFormDataFormat format, string pdfFileName, PdfFormDataOptions exportDataOptions)
        {
            FileStream stream = null;
            try
            {
                // FileMode.Create truncates an existing file. The stream is closed in finally even
                // when export fails.
                stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
                ExportData(stream, format, pdfFileName, exportDataOptions);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        public void ExportData(Stream stream, PdfFormDataFormat format, string pdfFileName)
        {
            ExportData(stream, format, pdfFileName, PdfFormDataOptions.FormData);
        }

        /// <summary>
        /// Dispatches on format. Any other format writes nothing.
        /// </summary>
        public void ExportData(Stream stream, PdfFormDataFormat format, string pdfFileName, PdfFormDataOptions exportDataOptions)
        {
            if (format == PdfFormDataFormat.FDF)
            {
                ExportFdfData(stream, pdfFileName, exportDataOptions);
            }

            if (format == PdfFormDataFormat.XFDF)
            {
                ExportXfdfData(stream, pdfFileName, exportDataOptions);
            }

            if (format == PdfFormDataFormat.XML)
            {
                ExportXmlData(stream);
            }
        }

        /// <summary>
        /// Writes an FDF file. The root dictionary takes object number 1, which the trailer refers
        /// to. Every object returned by FormSet.UpdateStub gets a number first; the writer is then
        /// told the highest number, num - 1, and only after that are the objects written.
        /// </summary>
        private void ExportFdfData(Stream stream, string pdfFileName, PdfFormDataOptions options)
        {
            MenuItemContext writer = new MenuItemContext(1, stream, new AspectDictionary(), false);
            writer.BatchBuildDatabase = new long[2];
            DirectoryInvoker.ConnectActivity(stream, "%FDF-1.5\n");
            long num = 1;

            PdfCosDictionaryContainer fdfDic = new PdfCosDictionaryContainer();
            // num starts at 1 and the returned value is used as the next free number, so fdfDic
            // takes number 1.
            num = fdfDic.AssignObjectNumber(writer, num);

            PdfCosDictionary fdf = new PdfCosDictionary();
            fdfDic[PdfNames.FDF] = fdf;
            fdf[PdfNames.F] = new PdfCosString(pdfFileName);

            PdfCosArray id = new PdfCosArray();

            // The document ID is split into two 16-unit halves, read at offsets 0 and 16, which
            // become the two entries of the FDF ID array.
            PathStack fileId = new PathStack(RegistryCollection.DisconnectMemory(_fixedDocument.ID, 0, 16));
            id.Add(fileId);

            PathStack modifyId = new PathStack(RegistryCollection.DisconnectMemory(_fixedDocument.ID, 16, 16));
            id.Add(modifyId);

            fdf[PdfNames.ID] = id;

            if ((options & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
            {
                var fields = new PdfCosArray();
                fdf[PdfNames.Fields] = fields;
                var fieldsArray = _propStore[PdfNames.Fields] as PdfCosArray;
                if (fieldsArray != null)
                {
                    for (int i = 0; i < fieldsArray.Length; i++)
                    {
                        var field = fieldsArray[i] as PdfCosDictionary;
                        ConvertPdfFieldToFdf(fields, field);
                    }
                }
            }

            if ((options & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
            {
                PdfCosArray annots = new PdfCosArray();
                fdf[PdfNames.Annots] = annots;
                for (int page = 0; page < _fixedDocument.Pages.Count; page++)
                {
                    PdfPage currentPage = _fixedDocument.Pages[page];
                    for (int i = 0; i < currentPage.Annotations.Count; i++)
                    {
                        var annot = currentPage.Annotations[i];
                        var dict = annot.UnregisterOutline;
                        var subtype = dict.GetKeyValueAsString(PdfNames.Subtype, "");
                        // Link, Widget, Movie, Screen, Sound and PrinterMark annotations are left
                        // out; every other subtype is exported.
                        if (subtype != "Link" && subtype != "Widget" && subtype != "Movie" && subtype != "Screen" && subtype != "Sound" && subtype != "PrinterMark")
                        {
                            // Works on the object returned by FreeFile: P is removed and Page is
                            // set to the zero-based index of the source page, the same key import
                            // reads to place annotations.
                            dict = annot.UnregisterOutline.FreeFile() as PdfCosDictionary;
                            dict[PdfNames.P] = null;
                            dict[PdfNames.Page] = new PdfCosNumber(page);

                            annots.Add(dict);
                        }
                    }
                }
            }

            var reindex = FormSet.UpdateStub(fdfDic);
            foreach (var obj in reindex)
            {
                num = obj.Key.AssignObjectNumber(writer, num);
            }

            // Receives the highest assigned number, num - 1, before any object is written.
            writer.AllocatePartition(num - 1);

            foreach (var obj in reindex)
            {
                obj.Key.Write(writer, obj.Key.Number);
            }

            DirectoryInvoker.ConnectActivity(stream, "trailer <</Root 1 0 R>>\n");
            stream.Flush();
        }

        /// <summary>
        /// Converts PdfField to format specific field and writes to request array.
        /// </summary>
        /// <param name="fields">Array to write converted fields into.</param>
        /// <param name="field">Field to convert.</param>
        private void ConvertPdfFieldToFdf(PdfCosArray fields, PdfCosDictionary field)
        {
            // Only dictionaries with a T entry are exported. A field without one is dropped
            // together with all its descendants, which also leaves out unnamed widget kids.
            PdfCosObject name = field[PdfNames.T];
            if (name != null)
            {
                PdfCosDictionary fdfField = new PdfCosDictionary();
                fdfField[PdfNames.T] = name;

                var kids = field[PdfNames.Kids] as PdfCosArray;

                if (kids != null)
                {
                    PdfCosArray fdfKids = new PdfCosArray();
                    fdfField[PdfNames.Kids] = fdfKids;

                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosDictionary kid = kids[i] as PdfCosDictionary;
                        ConvertPdfFieldToFdf(fdfKids, kid);
                    }
                }

                // V is included only when present, so a named field without a value is written
                // with just its name and kids.
                if (field[PdfNames.V] != null)
                {
                    fdfField[PdfNames.V] = field[PdfNames.V];
                }

                fields.Add(fdfField);
            }
        }

        /// <summary>
        /// Writes XFDF: the source file reference, the two ID halves, then optionally field values
        /// and page annotations, each annotation tagged with its page index.
        /// </summary>
        private void ExportXfdfData(Stream stream, string pdfFileName, PdfFormDataOptions options)
        {
            XmlWriterSettings ws = new XmlWriterSettings();
            ws.Encoding = System.Text.Encoding.UTF8;
            XmlWriter writer = XmlWriter.Create(stream, ws);
            writer.WriteStartDocument();
            writer.WriteStartElement("", "xfdf", "http://ns.adobe.com/xfdf/");
            writer.WriteAttributeString("xmlns", "http://ns.adobe.com/xfdf/");

            writer.WriteStartElement("f");
            writer.WriteAttributeString("href", pdfFileName);
            writer.WriteEndElement();

            writer.WriteStartElement("ids");

            string fileId = RegistryCollection.DisconnectMemory(_fixedDocument.ID, 0, 16);
            // The first and last characters of the converted ID string are dropped before it is
            // written as an attribute.
            fileId = fileId.Substring(1, fileId.Length - 2);
            writer.WriteAttributeString("original", fileId);

            string mofifyId = RegistryCollection.DisconnectMemory(_fixedDocument.ID, 16, 16);
            mofifyId = mofifyId.Substring(1, mofifyId.Length - 2);
            writer.WriteAttributeString("modified", mofifyId);
            writer.WriteEndElement();

            if ((options & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
            {
                writer.WriteStartElement("fields");
                PdfCosArray fields = _propStore[PdfNames.Fields] as PdfCosArray;
                if (fields != null)
                {
                    for (int i = 0; i < fields.Length; i++)
                    {
                        PdfCosDictionary field = fields[i] as PdfCosDictionary;
                        WriteXfdfField(writer, field);
                    }
                }
                writer.WriteEndElement();
            }

            if ((options & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
            {
                writer.WriteStartElement("annots");
                for (int i = 0; i < _fixedDocument.Pages.Count; i++)
                {
                    PdfPage page = _fixedDocument.Pages[i];
                    for (int k = 0; k < page.Annotations.Count; k++)
                    {
                        page.Annotations[k].QuoteCondition(writer, i);
                    }
                }
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.Flush();
        }

        /// <summary>
        /// Writes a field element when the field has a name or has kids, so a grouping node without
        /// T is written with an empty name. Kids are written before the field's own values.
        /// </summary>
        private void WriteXfdfField(XmlWriter writer, PdfCosDictionary field)
        {
            String name = field.ClearEditor(PdfNames.T, "");
            String value = field.ClearEditor(PdfNames.V, "");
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
                        PdfCosDictionary kid = kids[i] as PdfCosDictionary;
                        WriteXfdfField(writer, kid);
                    }
                }

                // An array value becomes one value element per entry, using each entry's ToString.
                if (valueArray != null)
                {
                    for (int i = 0; i < valueArray.Length; i++)
                    {
                        writer.WriteStartElement("value");
                        writer.WriteString(valueArray[i].ToString());
                        writer.WriteEndElement();
                    }
                }
                else if (value != "")
                {
                    writer.WriteStartElement("value");
                    // A value starting with a slash has the slash removed and the remainder passed
                    // through PaneAttribute.GenerateToolbar before it is written.
                    if (value.StartsWith("/"))
                    {
                        value = value.Substring(1);
                        value = PaneAttribute.GenerateToolbar(value);
                    }
                    writer.WriteString(value);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes the fields as XML under an xfa:data root; annotations are not exported in this
        /// format.
        /// </summary>
        private void ExportXmlData(Stream stream)
        {
            XmlWriterSettings ws = new XmlWriterSettings();
            ws.Encoding = System.Text.Encoding.UTF8;
            XmlWriter writer = XmlWriter.Create(stream, ws);
            writer.WriteStartDocument();
            writer.WriteStartElement("xfa:data");
            writer.WriteAttributeString("xml", "xmlns:xfa", "http://www.xfa.org/schema/xfa-data/1.0/");

            PdfCosArray fields = _propStore[PdfNames.Fields] as PdfCosArray;
            if (fields != null)
            {
                for (int i = 0; i < fields.Length; i++)
                {
                    PdfCosDictionary field = fields[i] as PdfCosDictionary;
                    WriteXmlField(writer, field);
                }
            }

            writer.WriteEndElement();
            writer.Flush();
        }

        /// <summary>
        /// Unlike the XFDF writer, a field with no T is skipped along with its kids. A scalar value
        /// becomes the element's text rather than a value child.
        /// </summary>
        private void WriteXmlField(XmlWriter writer, PdfCosDictionary field)
        {
            string t = field.ClearEditor(PdfNames.T, "");
            string value = field.ClearEditor(PdfNames.V, "");
            PdfCosArray valueArray = field[PdfNames.V] as PdfCosArray;
            PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;

            if (t != "")
            {
                string xmlName = GetXmlElementName(t);
                // When T is not usable as an element name, the cleaned name is used instead, or
                // field when cleaning leaves nothing. The original T is then kept in a name
                // attribute.
                if (xmlName != t)
                {
                    if (xmlName == "")
                    {
                        writer.WriteStartElement("field");
                        writer.WriteAttributeString("name", "http://www.xfa.org/schema/xfa-data/1.0/", t);
                    }
                    else
                    {
                        writer.WriteStartElement(xmlName);
                        writer.WriteAttributeString("name", "http://www.xfa.org/schema/xfa-data/1.0/", t);
                    }
                }
                else
                {
                    writer.WriteStartElement(t);
                }

                if (kids != null)
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosDictionary kid = kids[i] as PdfCosDictionary;
                        WriteXmlField(writer, kid);
                    }
                }

                if (valueArray != null)
                {
                    for (int i = 0; i < valueArray.Length; i++)
                    {
                        writer.WriteStartElement("xfa:value");
                        writer.WriteString(valueArray[i].ToString());
                        writer.WriteEndElement();
                    }
                }
                else if (value != "")
                {
                    if (value.StartsWith("/"))
                    {
                        value = value.Substring(1);
                        value = PaneAttribute.GenerateToolbar(value);
                    }
                    writer.WriteString(value);
                }

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Drops leading digits, then keeps only letters and digits. Example: "1st Name" loses the
        /// 1 and the space and becomes "stName"; "123" becomes an empty string.
        /// </summary>
        private string GetXmlElementName(string value)
        {
            var result = new System.Text.StringBuilder();
            int i = 0;
            while (i < value.Length && Char.IsDigit(value[i]))
            {
                i++;
            }

            int k = i;
            while (k < value.Length)
            {
                if (Char.IsLetterOrDigit(value[k]))
                {
                    result.Append(value[k]);
                }

                k++;
            }

            return result.ToString();
        }

        /// <summary>
        /// Calls ToggleOptions with false on every page, then DisconnectFile replaces the form
        /// dictionary with an empty one, so Fields is empty afterward.
        /// </summary>
        public void FlattenFields()
        {
            var generateAppearances = false;
            for (int i = 0; i < _fixedDocument.Pages.Count; i++)
            {
                var page = _fixedDocument.Pages[i]; 
                page.ToggleOptions(generateAppearances);
            }

            DisconnectFile();
        }

        /// <summary>
        /// Flattens without a structure element.
        /// </summary>
        public void FlattenField(PdfField field)
        {
            FlattenField(field, null);
        }

        public void FlattenField(PdfField field, PdfStructureElement structureElement)
        {
            // Walks from the last widget to the first, which keeps the indexes not yet visited
            // valid if a widget leaves the collection during Flatten.
            for (int i = field.Widgets.Count - 1; i >= 0; i--)
            {
                field.Widgets[i].Flatten(structureElement);
            }
        }
    }
}
