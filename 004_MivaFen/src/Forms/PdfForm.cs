/*
 * Manages a PDF document's interactive form by keeping its AcroForm dictionary and its field
 * collections in step. BuildAcroForm loads the field tree from the AcroForm Fields array and binds
 * each widget to the page whose Annots array lists it. AddField and RemoveField edit that field
 * tree directly. The ImportData and ExportData overloads route by format to FDF, XFDF or plain XML
 * readers and writers, and those move field values and, where the options ask for it, annotations.
 * The flatten methods turn widgets into page content, and FlattenFields then replaces the AcroForm
 * with an empty one.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Compression;
using MivaFen.Core.Cos;
using MivaFen.Core.FileFormat;
using MivaFen.Core.Utility;
using MivaFen.Core.Xml;
using MivaFen.Utility;
using MivaFen.Helpers.Words;
using MivaFen.Xamarin.Android;
using MivaFen.LogicalStructure;

namespace MivaFen.Forms
{
	public class PdfForm
	{
		private bool _rebuildFields;
		private Dictionary<string, object> _cachedFields;
		private PdfFormFillOptions _fillOptions;
		/// <summary>
		/// The AcroForm dictionary that every field operation reads and edits. CreateAcroForm
		/// replaces it with a new empty one.
		/// </summary>
		private PdfCosDictionary _formDictionary;
		private PdfFixedDocument _document;
		private PdfFieldCollection _fields;
		private PdfCalculatedFieldCollection _calculatedFields;

		internal PdfForm(PdfFixedDocument document, PdfCosDictionary rootDictionary)
		{
			_document = document;

			// If the catalog has no AcroForm entry, an empty one is created with an empty Fields
			// array and stored back into the root dictionary, so later field additions end up in
			// the document.
			_formDictionary = rootDictionary[PdfNames.AcroForm] as PdfCosDictionary;

			if (_formDictionary == null)
			{
				_formDictionary = new PdfCosDictionaryContainer();
				_formDictionary[PdfNames.Fields] = new PdfCosArray();							
				rootDictionary[PdfNames.AcroForm] = _formDictionary;
			}

			_fields = new PdfFieldCollection(this);
			_calculatedFields = new PdfCalculatedFieldCollection(this);
			_cachedFields = new Dictionary<string, object>();
			_fillOptions = new PdfFormFillOptions();
		}

		internal bool RebuildFields
		{
			get
			{
				return _rebuildFields;
			}
			set
			{
				_rebuildFields = value;
			}
		}

		internal Dictionary<string, object> CachedFields
		{
			get
			{
				return _cachedFields;
			}
			set
			{
				_cachedFields = value;
			}
		}

		public PdfFormFillOptions FormFillOptions
		{
			get
			{
				return _fillOptions;
			}
			set
			{
				// A null value is rejected, so the fill options are never null after construction.
				if (value == null)
				{
                    throw new ArgumentNullException(StringTable.Get(136916));
				}
				_fillOptions = value;
			}
		}		

		public PdfCosDictionary CosDictionary
		{
			get { return _formDictionary; }
			internal set { _formDictionary = value; }
		}

		internal PdfFixedDocument Document
		{
			get { return _document; }
		}
		
		public PdfFieldCollection Fields
		{
			get { return _fields; }
		}
		
		public PdfCalculatedFieldCollection CalculatedFields
		{
			get { return _calculatedFields; }
		}

		public bool NeedAppearances
		{
			// A form whose dictionary has no NeedAppearances key reads as false.
			get { return _formDictionary.GetKeyValueAsBool(PdfNames.NeedAppearances, false); }
			set { _formDictionary[PdfNames.NeedAppearances] = new PdfCosBoolean(value); }
		}

		/// <summary>
		/// Merges a field into the form's field tree and matches each level by its partial name
		/// (the T entry). If a field of the same name is already in the collection, no new
		/// dictionaries are added, and the new field's widgets are moved under the existing field.
		/// </summary>
		internal void AddField(PdfField field, string fieldName)
		{
			PdfField existingField;
			int i;

			if (_fields[fieldName] != null)
			{
				existingField = _fields[fieldName];
				existingField.RebuildFields();

				field.RebuildFields();

				for (i=0; i<field.Widgets.Count; i++)
				{
					//rebind the widgets
					field.Widgets[i].Field = null;
					existingField.Widgets.Add(field.Widgets[i]);                        
				}
				return;
			}

			PdfCosDictionary existingDictionary = null;

			PdfCosArray fields = _formDictionary[PdfNames.Fields] as PdfCosArray;

			// The chain of dictionaries is walked from the top-level entry downward, level by
			// level, and compared against the Fields array, then against each matched node's Kids.
			List<PdfCosDictionary> dictionaries = field.ReferenceDictionaries;

			// Nothing is done if the top-level dictionary of the chain is already in Fields.
			// Example for chain [a, b, c] where the form has a with kid b but no c: a matches, the
			// search moves into a.Kids, b matches, the search moves into b.Kids, and c is not
			// found, so c is parented to b and added to b.Kids.
			if (fields.IndexOf(dictionaries[0]) == -1) // no fild in current collection yet
			{
				for (i=0; i<dictionaries.Count; i++)
				{
					bool bFoundMatch = false;
					PdfCosDictionary dict = dictionaries[i];
					string dictFieldName = dict.GetTextValue("T", "");

					for (int j = 0; j<fields.Length; j++)
					{
                        PdfCosDictionary testDictionary = fields[j] as PdfCosDictionary;

						if (testDictionary != null)
						{
							string testFieldName = testDictionary.GetTextValue("T", "");

							if (testFieldName == dictFieldName)
							{
								bFoundMatch = true;
								existingDictionary = testDictionary;
								// The search descends into the matched node's Kids for the next
								// level of the chain.
								fields = existingDictionary[PdfNames.Kids] as PdfCosArray;

								break;
							}
						}
					}

					if (bFoundMatch)
					{
						// When even the deepest dictionary of the chain matches, both sides have
						// their widgets separated, and the new node's kids are appended to the
						// existing node's Kids and reparented to it.
						if ((i + 1) == dictionaries.Count) // last element
						{
                            PdfCosDictionary widget = PdfFieldLoader.SeparateWidget(existingDictionary);
                            PdfFieldLoader.SeparateWidget(dictionaries[i]);

							PdfCosArray widgetKids = existingDictionary[PdfNames.Kids] as PdfCosArray;
							PdfCosArray kids = dictionaries[i][PdfNames.Kids] as PdfCosArray;
							int j = 0;
                            while (j < kids.Length)
                            {
                                PdfCosDictionary kid = kids[j] as PdfCosDictionary;

                                widgetKids.Add(kid);
                                kid[PdfNames.Parent] = existingDictionary;

                                j++;
                            }
						}
						else if (fields == null)
						{
							return;
						}
					}
					else
					{
						// The first unmatched level is attached here. At top level its Parent is
						// cleared, and otherwise it hangs under the last matched node. The loop
						// then ends, because deeper levels are not visited.
						if (existingDictionary != null)
						{
							dictionaries[i][PdfNames.Parent] = existingDictionary;
						}
						else
						{
                            dictionaries[i][PdfNames.Parent] = null;
						}
						fields.Add(dictionaries[i]);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Detaches a field's dictionary from the tree and climbs upward while each parent is left
		/// with no kids, so empty intermediate nodes go too. Example: c under b under a, where b
		/// has only c. Removing c empties b.Kids, so b is removed from a.Kids, and the climb stops
		/// if a still has other kids.
		/// </summary>
		internal void RemoveField(PdfField field)
		{
			PdfCosDictionary rootDictionary = field.Dictionary;           
			PdfCosDictionary parentDictionary = rootDictionary[PdfNames.Parent] as PdfCosDictionary;

			while (parentDictionary != null)
			{
				PdfCosArray kids = parentDictionary[PdfNames.Kids] as PdfCosArray;

				// Top-level fields have the AcroForm dictionary as their Parent (set in
				// BuildAcroForm). That dictionary has Fields rather than Kids, so the loop ends
				// here and the node is removed from the Fields array below.
				if (kids == null)
                {
					break;
                }

				rootDictionary[PdfNames.Parent] = null;
				kids.Remove(rootDictionary);
				// The parent still has other kids, so nothing higher needs to be removed. Clearing
				// rootDictionary skips the top-level removal.
				if (kids.Length > 0)
				{
					rootDictionary = null;
					break;
				}

				rootDictionary = parentDictionary;
				parentDictionary = rootDictionary[PdfNames.Parent] as PdfCosDictionary;
			}

			if (rootDictionary != null)
			{
                PdfCosArray fields = CosDictionary[PdfNames.Fields] as PdfCosArray;
				fields.Remove(rootDictionary);
			}
		}

		/// <summary>
		/// Rebuilds the field collection from the AcroForm dictionary, attaches each widget to its
		/// page, and then marks the whole field tree with UpdateFieldVisibility.
		/// </summary>
		internal void BuildAcroForm()
		{
			if (_formDictionary == null)
			{
				return;
			}

			_fields.Clear();
			
			PdfCosArray fields = _formDictionary[PdfNames.Fields] as PdfCosArray;
			
			// The loop runs backwards so that RemoveAt on entries that are not dictionaries does
			// not shift entries that have not been visited yet.
			for (int i = fields.Length-1; i >=  0; i--)
			{
                PdfCosDictionary fieldDictionary = fields[i] as PdfCosDictionary;

				if (fieldDictionary != null)
				{
                    // Top-level field dictionaries are given the AcroForm dictionary as their
                    // Parent. RemoveField relies on this to find where a top-level field sits.
                    fieldDictionary[PdfNames.Parent] = _formDictionary;
					fieldDictionary.Visible = false;
				}
				else
				{
					fields.RemoveAt(i);
				}
			}

			PdfFieldLoader.LoadFields(fields, _fields, true);

			for (int i = 0; i < _fields.Count; i++)
			{
				PdfField field = _fields[i];
				field.Form = this;				
				
				for (int j = 0; j < field.Widgets.Count; j++)
				{
					// Each widget is looked up on the pages in order, and the first page whose
					// Annots array refers to it wins. A widget found on no page stays at -1 and is
					// not attached to any page.
					int pageIndex = -1;
					for(int p = 0; p < _document.Pages.Count; p++)
					{						
						PdfCosDictionary pageDictionary = _document.Pages[p].ContentStreamContainer;					

						PdfCosArray pageAnnots = pageDictionary[PdfNames.Annots] as PdfCosArray;

						if (pageAnnots == null)
						{
							// Annots can be stored as an indirect reference, so it is resolved
							// through the file reader before it is searched.
							PdfCosIndirectReference pageAnnotsIndirect = pageDictionary[PdfNames.Annots] as PdfCosIndirectReference;

							if (pageAnnotsIndirect != null)
							{
                                pageAnnots = _document.FileData.Reader.ReadObject(pageAnnotsIndirect, _document.FileData.Reader.Source, true, "") as PdfCosArray;
							}
						}

						
						if (pageAnnots != null)
						{
							if (pageAnnots.IndexOf(field.Widgets[j].Dictionary) != -1)
							{
								pageIndex = p;
							}
							else
							{
								// When the widget dictionary is not in the array itself, an entry
								// that is an indirect reference with the same object number as the
								// widget also counts as a match.
								PdfCosDictionaryContainer widgetDictionary = field.Widgets[j].Dictionary as PdfCosDictionaryContainer;

								if (widgetDictionary != null)
								{
									PdfCosIndirectReference reference = null;

									for (int a = 0; a < pageAnnots.Length; a++)
									{
										reference = pageAnnots[a] as PdfCosIndirectReference;
										if (reference != null)
										{
											if (reference.ObjectNumber == widgetDictionary.ObjectNumber)
											{
												pageIndex = p;
											}
										}
									}
								}
							}

							if (pageIndex != -1)
								break;
						}
					}

					if (pageIndex >= 0)
					{
						_document.Pages[pageIndex].Fields.AddField(field);
						field.Widgets[j].Page = _document.Pages[pageIndex];
					}
				}

			}

			fields = _formDictionary[PdfNames.Fields] as PdfCosArray;

			Dictionary<PdfCosDictionary, bool> visitedDictionaries = new Dictionary<PdfCosDictionary,bool>();
			// A fresh random value is passed down as the fieldIndex argument to SetVisible for
			// this pass.
			System.Random random = new System.Random();

			UpdateFieldVisibility(fields, false, visitedDictionaries, random.Next());
		}

		/// <summary>
		/// Replaces the catalog's AcroForm with a new dictionary holding an empty Fields array and
		/// clears the loaded fields, so the form ends up with no fields.
		/// </summary>
		internal void CreateAcroForm()
		{
			_fields.Clear();
			_formDictionary = new PdfCosDictionaryContainer();
			_formDictionary[PdfNames.Fields] = new PdfCosArray();

			_document.FileData.Catalog[PdfNames.AcroForm] = _formDictionary;
		}

		/// <summary>
		/// Recursively sets the visibility flag on each field dictionary, its Kids, its appearance
		/// dictionary (AP) and that dictionary's normal appearance (N).
		/// </summary>
		internal void UpdateFieldVisibility(PdfCosArray fields, bool visible, Dictionary<PdfCosDictionary, bool> visitedDictionaries, int fieldIndex)
		{
			for (int i = 0; i < fields.Length; i++)
			{
                PdfCosDictionary dict = fields[i] as PdfCosDictionary;

				if (dict != null)
				{
					// visitedDictionaries makes each dictionary be processed at most once, even
					// when it can be reached through more than one Kids array.
					if (!visitedDictionaries.ContainsKey(dict))
					{
						dict.Visible = visible;
						visitedDictionaries[dict] = true;

						PdfCosArray kids = dict[PdfNames.Kids] as PdfCosArray;

						if (kids != null)
						{
							UpdateFieldVisibility(kids, visible, visitedDictionaries, fieldIndex);
						}

						PdfCosDictionary annotDict = dict[PdfNames.AP] as PdfCosDictionary;
						if (annotDict != null)
						{
							annotDict.SetVisible(visible, fieldIndex);

							PdfCosDictionary normalAppearance = annotDict[PdfNames.N] as PdfCosDictionary;
							if (normalAppearance != null)
							{
								normalAppearance.Visible = visible;
								normalAppearance.SetVisible(visible, fieldIndex);
							}
						}
					}
				}
			}
		}
					
		public void ImportData(string fileName, PdfFormDataFormat dataFormat)
		{
			ImportData(fileName, dataFormat, PdfFormDataOptions.FormData);
		}

		/// <summary>
		/// The file is opened read-only with shared read access, and the finally block closes it
		/// whether or not the import throws.
		/// </summary>
		public void ImportData(string fileName, PdfFormDataFormat dataFormat, PdfFormDataOptions importDataOptions)
		{
			FileStream stream = null;
			try
			{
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
		/// The format checks are independent, so a format value that matches none of them imports
		/// nothing.
		/// </summary>
		public void ImportData(Stream stream, PdfFormDataFormat dataFormat, PdfFormDataOptions importDataOptions)
		{
			if (dataFormat == PdfFormDataFormat.FDF)
			{
				FdfDocument data = FdfDocument.Read(stream);

				ImportFdfData(data, importDataOptions);
			}

			if (dataFormat == PdfFormDataFormat.XFDF)
			{
				XfdfDocument data = XfdfDocument.Read(stream);

				ImportXfdfData(data, importDataOptions);
			}

			if (dataFormat == PdfFormDataFormat.XML)
			{
				ImportXmlData(stream);
			}
		}

		internal void ImportFdfData(FdfDocument data, PdfFormDataOptions importDataOptions)
		{
			// The options are bit flags, so one call can import field values, annotations, or
			// both.
			if ((importDataOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
			{
				for (int i = 0; i < data.Fields.Count; i++)
				{
                    PdfFdfField fdfField = data.Fields[i];

					// FDF fields are matched by their fully qualified name. A name with no
					// matching field is skipped.
					PdfField field = _fields[fdfField.FullQualifiedName];

                    if (field != null)
                    {
                         
                        // An exception from one field's import is swallowed so that the remaining
                        // fields still import.
                        try
                        {
                            field.ImportData(fdfField);
                        }
                        catch
                        {

                        }
                    }
				}
			}

			if ((importDataOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
			{
                for (int i = 0; i < data.Annotations.Count; i++)
                {
                    PdfAnnotation annotation = data.Annotations[i];
                    // Each imported annotation names its target page by a zero-based index in its
                    // Page entry. A missing entry (read as -1) or an index past the last page is
                    // skipped.
                    int pageIndex = annotation.Dictionary.GetKeyValueAsInt(PdfNames.Page, -1);

                    if (pageIndex >= 0)
                    {
                        if (pageIndex < _document.Pages.Count)
                        {
                            // The Page entry is removed before the annotation goes onto the page,
                            // which mirrors ExportFdf, where it is added.
                            annotation.Dictionary[PdfNames.Page] = null;
                            _document.Pages[pageIndex].Annotations.Add(annotation);
                        }
                    }
                }
			}
		}

		internal void ImportXfdfData(XfdfDocument data, PdfFormDataOptions importDataOptions)
		{
			if ((importDataOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
			{
                PdfXfdfFields xfdfFields = data.Fields;

                if (xfdfFields != null)
                {
                    for (int i = 0; i < xfdfFields.Count; i++)
                    {
                        // XFDF fields are looked up by the name that the XFDF reader reports for
                        // them.
                        PdfField field = _fields[xfdfFields[i].Name];

                        if (field != null)
                        {
                            try
                            {
                                field.ImportData(xfdfFields[i]);
                            }
                            catch
                            {

                            }
                        }
                    }
                }
			}

			if ((importDataOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
			{
                List<XmlNode> annotations = data.Annotations;

                if (annotations != null)
                {
                    // One name cache is shared by all annotations created from this XFDF document.
                    XmlNameCache nameCache = new XmlNameCache();
                    for (int i = 0; i < annotations.Count; i++)
                    {
                        PdfAnnotation annotation = PdfAnnotation.Create(annotations[i], nameCache);
                        int pageIndex = annotation.Dictionary.GetKeyValueAsInt(PdfNames.Page, -1);

                        if (pageIndex >= 0)
                        {
                            if (pageIndex < _document.Pages.Count)
                            {
                                annotation.Dictionary[PdfNames.Page] = null;
                                _document.Pages[pageIndex].Annotations.Add(annotation);
                            }
                        }
                    }			
                }
			}
		}

		private void ImportXmlData(Stream stream)
		{
			XmlDocument document = new XmlDocument();

			document.Load(stream);

			// The root element must carry the same name that ExportXml writes for its root, or the
			// import fails before any field changes.
			if (document.Root.Name.Value != StringTable.Get(136947))
			{
				throw new ArgumentException("XML data must have 'data' element at the root");
			}

			ImportXmlDataNodes(document.Root.ChildNodes);
		}

		/// <summary>
		/// Walks the XML tree and imports each node's data into the field whose dotted name is
		/// built from the node's position.
		/// </summary>
		private void ImportXmlDataNodes(List<XmlNode> nodes)
		{
            XmlName fieldAttribute = new XmlName("field");
			for (int i = 0; i < nodes.Count; i++)
			{
				bool isList = false;
				// By default a node supplies its own content as a single value.
				string[] fieldData = new string[] { nodes[i].Content };

				if (nodes[i].ChildNodes.Count > 0)
				{
					List<string> lines = new List<string>();

					for (int j = 0; j < nodes[i].ChildNodes.Count; j++)
					{
                        // Child elements with the list item name turn the node into a list, and
                        // their contents become the values. Those item children are then not
                        // descended into.
                        if (nodes[i].ChildNodes[j].Name.LocalName == StringTable.Get(12867))
						{
							lines.Add(nodes[i].ChildNodes[j].Content);
						}
					}

					if (lines.Count > 0)
					{
						fieldData = lines.ToArray();
						isList = true;
					}
				}

				XmlNode node = nodes[i].ParentNode;
				// The field name is built by walking up to the root. Each ancestor puts its field
				// attribute, or its element name, in front, joined with dots. A list node also
				// starts with its own local name. Example: a list node colors under prefs under
				// the root gives "prefs.colors".
				string fieldName = isList? nodes[i].Name.LocalName : "";

				while (node.Name.Value != StringTable.Get(136947))
				{
					if (fieldName.Length > 0)
					{
						fieldName = "." + fieldName;
					}

					if (node.Attributes.ContainsKey(fieldAttribute))
					{
						fieldName = node.Attributes[fieldAttribute] + fieldName;
					}
					else
					{
						fieldName = node.Name.Value + fieldName;
					}

					node = node.ParentNode;
				}
				
				PdfField field = _fields[fieldName];

				if (field != null)
				{
					try
					{
						field.ImportData(fieldData);
					}
					catch
					{
						// Ignore invalid fields
					}
				}

				// Nodes that are not lists are descended into, so nested elements are imported as
				// well.
				if (nodes[i].ChildNodes != null && !isList)
				{
 					ImportXmlDataNodes(nodes[i].ChildNodes);
				}
			}
		}

		public void ExportData(string fileName, PdfFormDataFormat format, string pdfFileName)
		{
			ExportData(fileName, format, pdfFileName, PdfFormDataOptions.FormData);
		}

		public void ExportData(string fileName, PdfFormDataFormat format, string pdfFileName, PdfFormDataOptions exportDataOptions)
		{
			FileStream stream = null;
			try
			{
				// The target file is created or overwritten, with no sharing, and is closed in the
				// finally block.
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

		public void ExportData(Stream stream, PdfFormDataFormat format, string pdfFileName, PdfFormDataOptions exportDataOptions)
		{
			if (format == PdfFormDataFormat.FDF)
			{
				ExportFdf(stream, pdfFileName, exportDataOptions);
			}

			if (format == PdfFormDataFormat.XFDF)
			{
				ExportXfdf(stream, pdfFileName, exportDataOptions);
			}

			if (format == PdfFormDataFormat.XML)
			{
				ExportXml(stream);
			}
		}

		/// <summary>
		/// Writes the form as an FDF file. A catalog holds an FDF dictionary with the PDF file
		/// name, the two halves of the document ID, and optionally the field values and
		/// annotations.
		/// </summary>
		private void ExportFdf(Stream stream, string pdfFileName, PdfFormDataOptions exportDataOptions)
		{
			PdfFileWriter writer = new PdfFileWriter(1, stream, new PdfObjectProvider(), false);

			writer.ObjectOffsets = new long[2];
			PdfStreamUtils.WriteText(stream, "FDF-1.2");

			// Numbering starts at 1, and the catalog takes the first number. Each assignment
			// returns the counter that the next object will use.
			long objectNumber = 1;
			
			PdfCosDictionaryContainer catalog = new PdfCosDictionaryContainer();
			objectNumber = catalog.AssignObjectNumber(writer, objectNumber);
			PdfCosDictionary fdfDictionary = new PdfCosDictionary();
			catalog[PdfNames.FDF] = fdfDictionary;			
			fdfDictionary[PdfNames.F] = new PdfCosString(pdfFileName);
            PdfCosArray fdfIDArray = new PdfCosArray();
            // The document ID bytes are split into two 16-byte halves. These become the two
            // entries of the FDF ID array.
            PdfCosHexString idString = new PdfCosHexString(CosConvert.ByteArrayToHex(_document.ID, 0, 16));
            fdfIDArray.Add(idString);
            idString = new PdfCosHexString(CosConvert.ByteArrayToHex(_document.ID, 16, 16));
            fdfIDArray.Add(idString);
            fdfDictionary[PdfNames.ID] = fdfIDArray;

			if ((exportDataOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
			{
				PdfCosArray fieldsArray = new PdfCosArray();
				fdfDictionary[PdfNames.Fields] = fieldsArray;

				
				// Only names, values and kids are copied, through ExportFieldDictionary. Widget
				// and appearance data of the source fields is not exported.
				PdfCosArray sourceFields = _formDictionary[PdfNames.Fields] as PdfCosArray;

				if (sourceFields != null)
				{
					for (int i = 0; i < sourceFields.Length; i++)
					{
						PdfCosDictionary fieldDictionary = sourceFields[i] as PdfCosDictionary;

						ExportFieldDictionary(fieldsArray, fieldDictionary);
					}
				}
			}

			if ((exportDataOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
			{
				PdfCosArray annotationArray = new PdfCosArray();
				fdfDictionary[PdfNames.Annots] = annotationArray;

				for (int i = 0; i < _document.Pages.Count; i++)
				{
					PdfPage page = _document.Pages[i];

					for(int j = 0; j < page.Annotations.Count; j++)
					{
						PdfAnnotation annotation = page.Annotations[j];
						PdfCosDictionary originalDictionary = annotation.Dictionary;

						string subType = originalDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
						
						// Annotations of these subtypes are left out of the export. Every other
						// subtype is exported.
						if (subType != "Link" && subType != "Popup" && subType != "Sound" && subType != "Widget" && subType != "TrapNet" && subType != "PrinterMark")
						{
							// A clone is edited, so the page's own annotation is not changed. The
							// page reference P is dropped, and the page index is recorded in Page,
							// which ImportFdfData reads back.
							PdfCosDictionary dictionary = annotation.Dictionary.CloneObject() as PdfCosDictionary;
							dictionary[PdfNames.P] = null;
							dictionary[PdfNames.Page] = new PdfCosNumber(i);
							annotationArray.Add(dictionary);
						}
					}
				}
			}

			// Every indirect object reachable from the catalog is gathered, numbered after the
			// catalog, and then written. objectNumber - 1 is therefore the highest number handed
			// out, and that count is reserved before any object is written.
			Dictionary<PdfIndirectObject, bool> allObjects = PdfObjectCollector.Collect(catalog);

			foreach (KeyValuePair<PdfIndirectObject, bool> pair in allObjects)
			{
				objectNumber = pair.Key.AssignObjectNumber(writer, objectNumber);
			}

			writer.ReserveObjects(objectNumber - 1);

			foreach (KeyValuePair<PdfIndirectObject, bool> pair in allObjects)
			{
				pair.Key.Write(writer, pair.Key.Number);
			}

			PdfStreamUtils.WriteText(stream, StringTable.Get(137081));
			stream.Flush();
		}

		/// <summary>
		/// Copies one field node into the FDF array, keeping only its T name, its V value and,
		/// recursively, its named kids. A dictionary without a T entry, such as a bare widget, is
		/// skipped.
		/// </summary>
		private void ExportFieldDictionary(PdfCosArray fieldArray, PdfCosDictionary fieldDictionary)
		{
            PdfCosObject fieldNameObj = fieldDictionary[PdfNames.T];
			if (fieldNameObj != null)
			{
				PdfCosDictionary fieldDict = new PdfCosDictionary();
                fieldDict[PdfNames.T] = fieldNameObj;

                PdfCosArray sourceFieldKids = fieldDictionary[PdfNames.Kids] as PdfCosArray;

                if (sourceFieldKids != null)
                {
                    PdfCosArray kidsArray = new PdfCosArray();
                    fieldDict[PdfNames.Kids] = kidsArray;

                    for (int i = 0; i < sourceFieldKids.Length; i++)
                    {
                        PdfCosDictionary kidDictionary = sourceFieldKids[i] as PdfCosDictionary;

                        ExportFieldDictionary(kidsArray, kidDictionary);
                    }
                }
                
				if (fieldDictionary[PdfNames.V] != null)
				{
					fieldDict[PdfNames.V] = fieldDictionary[PdfNames.V];
				}

				fieldArray.Add(fieldDict);
			}
		}

		/// <summary>
		/// Writes the form as XFDF with the PDF file reference and the document ID halves, then
		/// optionally a block of fields and an annots block.
		/// </summary>
		private void ExportXfdf(Stream stream, string pdfFileName, PdfFormDataOptions exportDataOptions)
		{
			System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
			settings.Encoding = System.Text.Encoding.UTF8;						
			
			System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(stream, settings);
			writer.WriteStartDocument();
			writer.WriteStartElement("", StringTable.Get(137130), "http://ns.adobe.com/xfdf/");
			writer.WriteAttributeString("xmlns", "http://ns.adobe.com/xfdf/");

			writer.WriteStartElement("f");
			writer.WriteAttributeString("href", pdfFileName);
			writer.WriteEndElement();
			
			writer.WriteStartElement("ids");			
			string idString1 = CosConvert.ByteArrayToHex(_document.ID, 0, 16);
			// The first and last characters of the hex conversion are removed, and only the inner
			// text is written as the attribute value.
			idString1 = idString1.Substring(1, idString1.Length - 2);
			writer.WriteAttributeString(StringTable.Get(137217), idString1);
			string idString2 = CosConvert.ByteArrayToHex(_document.ID, 16, 16);
			idString2 = idString2.Substring(1, idString2.Length - 2);
			writer.WriteAttributeString("modified", idString2);
			writer.WriteEndElement();
			
			if ((exportDataOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
			{
				writer.WriteStartElement(StringTable.Get(136947));
				
				PdfCosArray fields = _formDictionary[PdfNames.Fields] as PdfCosArray;

                if (fields != null)
	            {
                    for (int i = 0; i < fields.Length; i++)
                    {
                        PdfCosDictionary fieldDictionary = fields[i] as PdfCosDictionary;

                        ExportXfdfFieldDictionary(writer, fieldDictionary);
                    }
	            }

				writer.WriteEndElement();
			}

			if ((exportDataOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
			{
				writer.WriteStartElement("annots");						

				for (int i = 0; i < _document.Pages.Count; i++)
				{
					PdfPage page = _document.Pages[i];

					for(int j = 0; j < page.Annotations.Count; j++)
					{
						PdfAnnotation annotation = page.Annotations[j];

						// Each annotation writes its own XFDF element and receives its zero-based
						// page index.
						annotation.WriteXfdf(writer, i); 
					}
				}

				writer.WriteEndElement();
			}

			writer.WriteEndElement();
			writer.Flush();
		}

		/// <summary>
		/// Emits a field element when the node has a name or has kids, writes its kids first, and
		/// then writes its value. An array V becomes one item element per entry, and a string V
		/// becomes a single item element.
		/// </summary>
		private void ExportXfdfFieldDictionary(System.Xml.XmlWriter writer, PdfCosDictionary fieldDictionary)
		{
			string fieldName = fieldDictionary.GetTextValue("T", "");			
            string fieldValue = fieldDictionary.GetTextValue("V", "");

            PdfCosArray vArray = fieldDictionary[PdfNames.V] as PdfCosArray;
			PdfCosArray kidsArray = fieldDictionary[PdfNames.Kids] as PdfCosArray;

			if (fieldName != "" || kidsArray != null)
			{
				writer.WriteStartElement("field");
				writer.WriteAttributeString("name", fieldName);

				if (kidsArray != null)
				{
					for (int i = 0; i < kidsArray.Length; i++)
					{
						PdfCosDictionary kidDictionary = kidsArray[i] as PdfCosDictionary;						

						ExportXfdfFieldDictionary(writer, kidDictionary); 
					}
				}

                if (vArray != null)
                {
                    for (int i = 0; i < vArray.Length; i++)
                    {
                        writer.WriteStartElement(StringTable.Get(12867));
                        writer.WriteString(vArray[i].ToString());
                        writer.WriteEndElement();

                    }
                }
				else if (fieldValue != "")
				{
					writer.WriteStartElement(StringTable.Get(12867));
					// A value that starts with a space has the space removed and the rest passed
					// through IsoEncodingGetString before it is written.
					if (fieldValue.StartsWith(" "))
					{
						fieldValue = fieldValue.Substring(1);
						fieldValue = StringHelpers.IsoEncodingGetString(fieldValue);
					}

					writer.WriteString(fieldValue);
					writer.WriteEndElement();
				}

				writer.WriteEndElement();
			}
		}

        /// <summary>
        /// Writes field values as plain XML: the root element, then one element per named field,
        /// nested the same way as the field tree.
        /// </summary>
        private void ExportXml(Stream stream)
        {
            System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
            settings.Encoding = System.Text.Encoding.UTF8;

            System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(stream, settings);
            writer.WriteStartDocument();
            writer.WriteStartElement(StringTable.Get(136947));
            writer.WriteAttributeString(StringTable.Get(137130), "xfa", "http:////www.xfa.org/schema/xfa-data/1.0/");
            
            PdfCosArray fields = _formDictionary[PdfNames.Fields] as PdfCosArray;

            if (fields != null)
            {
                for (int i = 0; i < fields.Length; i++)
                {
                    PdfCosDictionary fieldDictionary = fields[i] as PdfCosDictionary;

                    ExportXmlFieldDictionary(writer, fieldDictionary);
                }
            }

            writer.WriteEndElement();
            writer.Flush();
        }
        
        private void ExportXmlFieldDictionary(System.Xml.XmlWriter writer, PdfCosDictionary fieldDictionary)
		{
            string fieldName = fieldDictionary.GetTextValue("T", "");
            string fieldValue = fieldDictionary.GetTextValue("V", "");

			PdfCosArray vArray = fieldDictionary[PdfNames.V] as PdfCosArray;
			PdfCosArray kidsArray = fieldDictionary[PdfNames.Kids] as PdfCosArray;

            // Unnamed fields are skipped together with all of their kids. The XFDF export, by
            // contrast, still descends into such fields.
            if (fieldName != "")
			{
                // Field names may not be valid XML element names. When cleaning changes the name,
                // the original name is kept in an attribute. When cleaning leaves nothing, a
                // generic field element is used instead.
                string elementName = RemoveUnicode(fieldName);

                if (elementName != fieldName)
                {
                    if (elementName == "")
                    {
                        writer.WriteStartElement("field");
                        writer.WriteAttributeString(StringTable.Get(137217), "http:////www.xfa.org/schema/xfa-data/1.0/", fieldName);
                    }
                    else
                    {
                        writer.WriteStartElement(elementName);
                        writer.WriteAttributeString(StringTable.Get(137217), "http:////www.xfa.org/schema/xfa-data/1.0/", fieldName);
                    }
                }
                else
                {
				    writer.WriteStartElement(fieldName);
                }

				if (kidsArray != null)
				{
					for (int i = 0; i < kidsArray.Length; i++)
					{
						PdfCosDictionary kidDictionary = kidsArray[i] as PdfCosDictionary;						

						ExportXmlFieldDictionary(writer, kidDictionary); 
					}
				}
				
				if (vArray != null)
				{
					for (int i = 0; i < vArray.Length; i++)
					{
						writer.WriteStartElement(StringTable.Get(12867));
						writer.WriteString(vArray[i].ToString());
						writer.WriteEndElement();

					}
				}
				else if (fieldValue != "")
				{
					if (fieldValue.StartsWith(" "))
					{
						fieldValue = fieldValue.Substring(1);
						fieldValue = StringHelpers.IsoEncodingGetString(fieldValue);
					}

					// Unlike the XFDF export, a single value is written as the element's text,
					// with no item element wrapped around it.
					writer.WriteString(fieldValue);
				}

				writer.WriteEndElement();
			}
		}

        /// <summary>
        /// Builds an element name by skipping any leading digits and then keeping only letters and
        /// digits. char.IsLetterOrDigit also accepts non-ASCII letters. Example: "2nd Name" becomes
        /// "ndName", and "123" becomes "".
        /// </summary>
        private string RemoveUnicode(string source)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int i = 0;
            while (i < source.Length && char.IsDigit(source[i]))
            {
                i++;
            }
            int j = i;
            while (j < source.Length)
            {
                if (char.IsLetterOrDigit(source[j]))
                {
                    sb.Append(source[j]);
                }
                j++;
            }
            return sb.ToString(); 
        }

		/// <summary>
		/// Every page flattens its form fields with background rendering turned off, and then
		/// CreateAcroForm leaves the document with an empty field list.
		/// </summary>
		public void FlattenFields()
		{
			bool renderFieldBackground = false;

			for (int i = 0; i < _document.Pages.Count; i++)
            {
				_document.Pages[i].FlattenFormFields(renderFieldBackground);
            }

			CreateAcroForm();
		}

		public void FlattenField(PdfField field)
		{
			FlattenField(field, null);
		}

		/// <summary>
		/// The widgets are flattened from the last to the first, and the given structure element,
		/// which may be null, is passed to each one.
		/// </summary>
		public void FlattenField(PdfField field, PdfStructureElement structureElement)
		{
			for (int i = field.Widgets.Count - 1; i >= 0; i--)
			{
				field.Widgets[i].Flatten(structureElement);
			}
		}
	}
}
