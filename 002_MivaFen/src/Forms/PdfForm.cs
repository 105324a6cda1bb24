/*
 * Wraps the document catalog's /AcroForm dictionary and keeps it in step with a
 * PdfFieldCollection, creating an AcroForm with an empty /Fields array when the catalog has none.
 * LoadFields builds the field objects from the /Fields tree and attaches each widget to the page
 * whose /Annots array holds it; AddField and RemoveField then edit that tree directly. Field
 * values move in and out through FDF, XFDF or a plain XML layout. Flattening works per widget, or
 * for the whole document, which then swaps in a fresh empty AcroForm through Reset. All members
 * share _formDictionary, and Reset replaces it, so dictionaries read earlier are no longer part of
 * the form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.LogicalStructure;
using MivaFen.NetCore;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents an implementation of PDF Form (Acroform).
	/// </summary>
	public class PdfForm
	{
		/// <summary>
		/// In-memory flag behind NeedsRegeneration; it is separate from the /NeedAppearances key
		/// that the NeedAppearances property reads and writes.
		/// </summary>
		private bool _needAppearances = false;
		private Dictionary<string, object> _options = null;
		private PdfFormFillOptions _pdfFormFillOptions = null;

		private PdfCosDictionary _formDictionary = null;

		private PdfFixedDocument _pdfFixedDocument = null;
		private PdfFieldCollection _fields = null;
		private PdfCalculatedFieldCollection _calculatedFields = null;

		internal PdfForm(PdfFixedDocument pdfDocument, PdfCosDictionary documentCatalog)
		{
			_pdfFixedDocument = pdfDocument;

			// A catalog entry that is missing or is not a dictionary leads to a new AcroForm,
			// which is also stored back into the catalog.
			_formDictionary = documentCatalog[PdfNames.AcroForm] as PdfCosDictionary;
			if (_formDictionary == null)
			{
				_formDictionary = new PdfCosDictionaryContainer();
				_formDictionary[PdfNames.Fields] = new PdfCosArray();
				documentCatalog[PdfNames.AcroForm] = _formDictionary;
			}
			_fields = new PdfFieldCollection(this);
			_calculatedFields = new PdfCalculatedFieldCollection(this);
			_options = new Dictionary<string, object>();
			_pdfFormFillOptions = new PdfFormFillOptions();
		}

		internal bool NeedsRegeneration
		{
			get { return _needAppearances; }
			set { _needAppearances = value; }
		}

		internal Dictionary<string, object> Options
		{
			get { return _options; }
			set { _options = value; }
		}

		/// <inheritdoc />
		public PdfFormFillOptions FormFillOptions
		{
			get { return _pdfFormFillOptions; }
			set
			{
				// Rejecting null means FormFillOptions never returns null, because the constructor
				// sets a default.
				if (value == null)
					throw new ArgumentNullException("FormFillOptions");
				_pdfFormFillOptions = value;
			}
		}

		/// <inheritdoc />
		public PdfCosDictionary CosDictionary
		{
			get { return _formDictionary; }

			internal set { _formDictionary = value; }
		}

		internal PdfFixedDocument Document
		{
			get { return _pdfFixedDocument; }
		}

		/// <inheritdoc />
		public PdfFieldCollection Fields
		{
			get { return _fields; }
		}

		/// <inheritdoc />
		public PdfCalculatedFieldCollection CalculatedFields
		{
			get { return _calculatedFields; }
		}

		/// <inheritdoc />
		public bool NeedAppearances
		{
			// Reads the key from the form dictionary and treats an absent key as false; the setter
			// stores a PdfCosBoolean there, so the value is saved with the document.
			get { return _formDictionary.GetKeyValueAsBool(PdfNames.NeedAppearances, false); }
			set { _formDictionary[PdfNames.NeedAppearances] = new PdfCosBoolean(value); }
		}

		/// <summary>
		/// Merges addField into the form. When a field with the same name already exists, the new
		/// widgets move under that field. Otherwise the method walks addField.Hierarchy from its
		/// top entry downward. At each level it looks for a node with the same /T and descends into
		/// that node's /Kids. At the first level with no match, it attaches that part there and
		/// returns. Nothing is done if the top entry is already in /Fields.
		/// </summary>
		internal void AddField(PdfField addField, string fieldName)
		{
			PdfField field;

			if (_fields[fieldName] != null)
			{
				field = _fields[fieldName];

				// Both fields are split into field and widget parts first, so each widget can be
				// moved on its own; clearing Widget.Field detaches it from addField before the
				// existing field takes it.
				field.SeparateWidget();
				addField.SeparateWidget();

				for (int i = 0; i < addField.Widgets.Count; i++)
				{
					addField.Widgets[i].Field = null;
					field.Widgets.Add(addField.Widgets[i]);
				}
			}
			else
			{
				PdfCosDictionary parent = null;
				PdfCosArray fields = _formDictionary[PdfNames.Fields] as PdfCosArray;
				List<PdfCosDictionary> fieldParts = addField.Hierarchy;

				if (fields.IndexOf(fieldParts[0]) == -1)
				{
					// Example: the hierarchy is "a","b" and only "a" exists at the top level. At
					// i=0 "a" matches, so fields becomes a's /Kids. At i=1 "b" has no match, so b
					// gets /Parent a and is added to a's kids.
					for (int i = 0; i < fieldParts.Count; i++)
					{
						bool found = false;
						string dictionaryName = fieldParts[i].GetKeyValueAsString("/T", "");

						for (int j = 0; j < fields.Length; j++)
						{
							PdfCosDictionary dic = fields[j] as PdfCosDictionary;

							if (dic.GetKeyValueAsString("/T", "") == dictionaryName)
							{
								found = true;
								parent = dic;
								fields = parent[PdfNames.Kids] as PdfCosArray;
								break;
							}
						}

						if (found)
						{
							if (i < fieldParts.Count - 1)
								continue;

							// When the last part matches an existing node, both sides are split
							// into field and widget, and the incoming node's kids are moved under
							// the existing node with /Parent set to it.
							FormFieldHelper.SplitFieldAndWidget(parent);

							PdfCosDictionary kidsParent = FormFieldHelper.SplitFieldAndWidget(fieldParts[i]);

							PdfCosArray kids = parent[PdfNames.Kids] as PdfCosArray;
							PdfCosArray addFieldKids = fieldParts[i][PdfNames.Kids] as PdfCosArray;

							for (int c = 0; c < addFieldKids.Length; c++)
							{
								PdfCosDictionary dic = addFieldKids[c] as PdfCosDictionary;
								kids.Add(dic);
								dic[PdfNames.Parent] = parent;
							}

							// The last part, once matched, absorbs all kids of the incoming part
							// and ends the merge; matched higher levels are walked through.
							return;
						}
						else
						{
							if (parent != null)
								fieldParts[i][PdfNames.Parent] = parent;
							else
								fieldParts[i][PdfNames.Parent] = (PdfCosObject)null;

							fields.Add(fieldParts[i]);

							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes the field's dictionary from its parent's /Kids and climbs upward while each
		/// parent is left with no kids. Example: "a.b" where b is a's only kid removes b from a,
		/// then removes a from /Fields. If a had other kids, the climb stops and /Fields is not
		/// touched.
		/// </summary>
		internal void RemoveField(PdfField field)
		{
			PdfCosDictionary dataDictionary = field.FieldDictionary;
			PdfCosDictionary parent = dataDictionary[PdfNames.Parent] as PdfCosDictionary;

			while (parent != null)
			{
				PdfCosArray kids = parent[PdfNames.Kids] as PdfCosArray;
				// A parent with no /Kids array ends the climb, and the current dictionary is then
				// removed from /Fields.
				if (kids == null)
					break;
				dataDictionary[PdfNames.Parent] = (PdfCosObject)null;
				kids.Remove(dataDictionary);
				if (kids.Length > 0)
				{
					dataDictionary = null;
					break;
				}
				dataDictionary = parent;
				parent = dataDictionary[PdfNames.Parent] as PdfCosDictionary;
			}

			if (dataDictionary != null)
			{
				(CosDictionary[PdfNames.Fields] as PdfCosArray).Remove(dataDictionary);
			}
		}

		/// <summary>
		/// Rebuilds _fields from /Fields, links each widget to its page, and then marks the field
		/// tree. It does nothing when there is no form dictionary.
		/// </summary>
		internal void LoadFields()
		{
			if (_formDictionary == null)
				return;

			_fields.Clear();

			PdfCosArray fieldsArray = _formDictionary[PdfNames.Fields] as PdfCosArray;

			for (int i = 0; fieldsArray != null && i < fieldsArray.Length; i++)
			{
				PdfCosDictionary fieldDictionary = fieldsArray[i] as PdfCosDictionary;
				if (fieldDictionary != null)
				{
					// Top-level fields get the form dictionary as /Parent for the duration of
					// loading; MayContainReferences is set false on them.
					if (fieldDictionary[PdfNames.Parent] == null)
					{
						fieldDictionary[PdfNames.Parent] = _formDictionary;
						fieldDictionary.MayContainReferences = false;
					}
				}
			}

			if (fieldsArray != null)
			{
				FormFieldHelper.AddFields(fieldsArray, _fields);
			}

			for (int i = 0; i < _fields.Count; i++)
			{
				PdfField field = _fields[i];
				field.Form = this;

				for (int k = 0; k < field.Widgets.Count; k++)
				{
					int pageIndex = -1;

					// Searches the pages in order and stops at the first page whose /Annots
					// contains the widget; a widget found on no page gets no Page and is not
					// attached.
					for (int j = 0; j < _pdfFixedDocument.Pages.Count; j++)
					{
						PdfCosDictionary pageDictionary = _pdfFixedDocument.Pages[j].ContentStreamContainer;

						PdfCosArray annotsArray = pageDictionary[PdfNames.Annots] as PdfCosArray;
						if (annotsArray == null)
						{
							// /Annots may be stored as an indirect reference, so it is read
							// through the file reader to get the array.
							PdfCosIndirectReference indirectReference = pageDictionary[PdfNames.Annots] as PdfCosIndirectReference;
							if (indirectReference != null)
							{
								annotsArray = _pdfFixedDocument.InternalFile.Reader.ReadIndirectObject(
									indirectReference, _pdfFixedDocument.InternalFile.Reader.SecurityHandler, true, "") as PdfCosArray;
							}
						}

						if (annotsArray != null)
						{
							if (annotsArray.IndexOf(field.Widgets[k].CosAnnotation) != -1)
							{
								pageIndex = j;
							}
							else
							{
								PdfCosDictionaryContainer annotDictionary = field.Widgets[k].CosAnnotation as PdfCosDictionaryContainer;
								if (annotDictionary != null)
								{
									PdfCosIndirectReference indirectReference = null;
									// If the annotation object is not in the array itself, it can
									// still match through an indirect reference whose object
									// number equals the annotation's CreatedFlag.
									for (int z = 0; z < annotsArray.Length; z++)
									{
										indirectReference = annotsArray[z] as PdfCosIndirectReference;
										if (indirectReference != null)
										{
											if (indirectReference.ObjectNumber == annotDictionary.CreatedFlag)
											{
												pageIndex = j;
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
						_pdfFixedDocument.Pages[pageIndex].Fields.AttachField(field);
						field.Widgets[k].Page = _pdfFixedDocument.Pages[pageIndex];
					}
				}
			}

			// Reads /Fields again before marking the tree, from the form dictionary.
			fieldsArray = _formDictionary[PdfNames.Fields] as PdfCosArray;

			Dictionary<PdfCosDictionary, bool> visited = new Dictionary<PdfCosDictionary, bool>();
			// Marks every field with createChildActions false, using a fresh visited set and a
			// random action number shared by the whole walk.
			Random random = new Random();
			if (fieldsArray != null)
				MarkFieldsTree(fieldsArray, false, visited, random.Next());
		}

		/// <summary>
		/// Empties the collection and installs a new AcroForm with an empty /Fields array in the
		/// catalog; the old field dictionaries are no longer reachable from the form.
		/// </summary>
		internal void Reset()
		{
			_fields.Clear();

			_formDictionary = new PdfCosDictionaryContainer();
			_formDictionary[PdfNames.Fields] = new PdfCosArray();

			this._pdfFixedDocument.InternalFile.Catalog[PdfNames.AcroForm] = _formDictionary;
		}

		/// <summary>
		/// Sets MayContainReferences to createChildActions on each field dictionary, recursing
		/// through /Kids, and on the /AP dictionary and its /N entry through
		/// SetMayContainReferencesInTree. The visited set ensures a dictionary reached more than
		/// once is handled only once, which also stops a cycle in /Kids.
		/// </summary>
		internal void MarkFieldsTree(PdfCosArray array, bool createChildActions, Dictionary<PdfCosDictionary, bool> visited, int action)
		{
			for (int i = 0; i < array.Length; i++)
			{
				PdfCosDictionary dic = array[i] as PdfCosDictionary;

				if (dic != null)
				{
					if (!visited.ContainsKey(dic))
					{
						dic.MayContainReferences = createChildActions;

						visited[dic] = true;

						PdfCosArray kids = dic[PdfNames.Kids] as PdfCosArray;
						if (kids != null)
						{
							MarkFieldsTree(kids, createChildActions, visited, action);
						}

						PdfCosDictionary appearanceDictionary = dic[PdfNames.AP] as PdfCosDictionary;
						if (appearanceDictionary != null)
						{
							appearanceDictionary.SetMayContainReferencesInTree(createChildActions, action);

							PdfCosDictionary nDictionary = appearanceDictionary[PdfNames.N] as PdfCosDictionary;
							if (nDictionary != null)
							{
								nDictionary.MayContainReferences = createChildActions;
								nDictionary.SetMayContainReferencesInTree(createChildActions, action);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Imports the form data from the specified stream.
		/// </summary>
		/// <param name="stream">The stream to import the form data from.</param>
		/// <param name="dataFormat">The PDF form data format.</param>
		public void ImportData(Stream stream, PdfFormDataFormat dataFormat)
		{
			// The format checks are independent; a format that matches none of the three imports
			// nothing.
			if (dataFormat == PdfFormDataFormat.FDF)
			{
				FdfDocument fdfData = FdfDocument.Open(stream);
				ImportFdfData(fdfData);
			}
			if (dataFormat == PdfFormDataFormat.XFDF)
			{
				XfdfDocument xfdfData = XfdfDocument.Load(stream);
				ImportXfdfData(xfdfData);
			}
			if (dataFormat == PdfFormDataFormat.XML)
			{
				ImportXmlData(stream);
			}
		}

		internal void ImportFdfData(FdfDocument xfdfData)
		{
			for (int i = 0; i < xfdfData.Fields.Count; i++)
			{
				FdfField fdfValue = xfdfData.Fields[i];
				// FDF entries are matched by name. Names with no field are skipped, and an
				// exception while applying one field is swallowed, so the remaining fields are
				// still imported.
				PdfField field = _fields[fdfValue.Name];

				if (field != null)
				{
					try
					{
						field.ApplyFieldFlags(fdfValue);
					}
					catch { }
				}
			}
		}

		internal void ImportXfdfData(XfdfDocument xfdfData)
		{
			XfdfFieldCollection xmlForms = xfdfData.Fields;

			if (xmlForms != null)
			{
				for (int i = 0; i < xmlForms.Count; i++)
				{
					PdfField field = _fields[xmlForms[i].Name];
					if (field != null)
					{
						try
						{
							field.ApplyImportedValue(xmlForms[i]);
						}
						catch { }
					}
				}
			}
		}
		
		private void ImportXmlData(Stream stream)
		{
			XmlDocument xml = new XmlDocument();
			xml.Load(stream);

			// Only a document whose root element is named "fields", the layout ExportXmlData
			// writes, is accepted.
			if (xml.Root.Name.Value != "fields")
			{
				throw new ArgumentException("The XML form data stream is not valid");
			}

			ImportXmlNodes(xml.Root.ChildNodes);
		}

		/// <summary>
		/// Each element maps to a field. Its value defaults to the element's own content; if it has
		/// child &lt;value&gt; elements, their contents become the values and its children are not
		/// treated as subfields.
		/// </summary>
		private void ImportXmlNodes(List<XmlNode> nodes)
		{
			XmlName xfdfOriginal = new XmlName("xfdf:original");

			for (int i = 0; i < nodes.Count; i++)
			{
				bool isValue = false;
				string fqn = nodes[i].Content;

				string[] value = new string[] { fqn };
				if (nodes[i].ChildNodes.Count > 0)
				{
					List<string> values = new List<string>();

					for (int k = 0; k < nodes[i].ChildNodes.Count; k++)
					{
						if (nodes[i].ChildNodes[k].Name.LocalName == "value")
							values.Add(nodes[i].ChildNodes[k].Content);
					}
					if (values.Count > 0)
					{
						value = values.ToArray();
						isValue = true;
					}
				}

				XmlNode parent = nodes[i].ParentNode;
				// The node's own name, or its xfdf:original attribute, is the last part of the name.
				string fullName = nodes[i].Attributes.ContainsKey(xfdfOriginal) ? "" + nodes[i].Attributes[xfdfOriginal] : nodes[i].Name.LocalName;

				while (parent.Name.Value != "fields")
				{
					// No dot is added while the name built so far is empty, for example after an
					// empty xfdf:original value.
					if (fullName.Length > 0)
						fullName = "." + fullName;
					if (parent.Attributes.ContainsKey(xfdfOriginal))
						fullName = parent.Attributes[xfdfOriginal] + fullName;
					else
						fullName = parent.Name.Value + fullName;
					parent = parent.ParentNode;
				}

				PdfField field = _fields[fullName];
				if (field != null)
				{
					try
					{
						field.ApplyImportedValues(value);
					}
					catch { }
				}

				// Elements without <value> children are treated as groups and their children are
				// imported as well; the group element itself has already been looked up under its
				// own name.
				if (nodes[i].ChildNodes != null && !isValue)
				{
					ImportXmlNodes(nodes[i].ChildNodes);
				}
			}
		}

		/// <summary>
		/// Exports form data to the specified stream.
		/// </summary>
		/// <param name="stream">The stream to export the form data to.</param>
		/// <param name="format">The PDF form data format.</param>
		/// <param name="pdfFileName">The associated PDF document.</param>
		public void ExportData(Stream stream, PdfFormDataFormat format, string pdfFileName)
		{
			if (format == PdfFormDataFormat.FDF)
			{
				ExportFdfData(stream, pdfFileName);
			}

			if (format == PdfFormDataFormat.XFDF)
			{
				ExportXfdfData(stream, pdfFileName);
			}

			if (format == PdfFormDataFormat.XML)
			{
				ExportXmlData(stream);
			}
		}

		private void ExportFdfData(Stream stream, string fileName)
		{
			// Writes a minimal FDF file: the header, one object numbered 1 holding the /FDF
			// dictionary, then a trailer whose /Root points to that object.
			SaveContext output = new SaveContext(1, stream, new PassThroughSecurityHandler(), false);
			output.Offsets = new long[2];

			ContentStreamWriter.WriteText(stream, "%FDF-1.2\n");

			PdfCosDictionaryContainer trailer = new PdfCosDictionaryContainer();

			trailer.AssignObjNum(output, 1);

			PdfCosDictionary root = new PdfCosDictionary();
			root[PdfNames.F] = new PdfCosString(fileName);

			PdfCosArray idArray = new PdfCosArray();
			// The document ID is written as the same hex string twice, filling both /ID entries.
			PdfCosRawString hexString = new PdfCosRawString(PdfStreamLiteralValue.ToHexString(_pdfFixedDocument.ID));
			idArray.Add(hexString);
			idArray.Add(hexString);
			root[PdfNames.ID] = idArray;

			PdfCosArray fields = new PdfCosArray();
			root[PdfNames.Fields] = fields;

			PdfCosArray formFields = _formDictionary[PdfNames.Fields] as PdfCosArray;
			if (formFields != null)
			{
				for (int i = 0; i < formFields.Length; i++)
				{
					PdfCosDictionary dic = formFields[i] as PdfCosDictionary;
					AddFdfField(fields, dic);
				}
			}

			trailer[PdfNames.FDF] = root;
			trailer.Save(output, 1);

			ContentStreamWriter.WriteText(stream, "trailer\n<</Root 1 0 R>>\n");
			stream.Flush();
		}

		/// <summary>
		/// Copies the /T, /Kids and /V structure into the FDF tree. A dictionary without /T is
		/// skipped along with all its kids, and /V is copied as the same object.
		/// </summary>
		private void AddFdfField(PdfCosArray fields, PdfCosDictionary dic)
		{
			PdfCosObject t = dic[PdfNames.T];
			if (t != null)
			{
				PdfCosDictionary field = new PdfCosDictionary();
				field[PdfNames.T] = t;

				PdfCosArray kids = dic[PdfNames.Kids] as PdfCosArray;
				if (kids != null)
				{
					PdfCosArray fdfKids = new PdfCosArray();
					field[PdfNames.Kids] = fdfKids;

					for (int i = 0; i < kids.Length; i++)
					{
						PdfCosDictionary kid = kids[i] as PdfCosDictionary;
						AddFdfField(fdfKids, kid);
					}
				}

				if (dic[PdfNames.V] != null)
				{
					field[PdfNames.V] = dic[PdfNames.V];
				}

				fields.Add(field);
			}
		}

		private void ExportXfdfData(Stream stream, string fileName)
		{
			System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
			settings.Encoding = System.Text.Encoding.UTF8;

			System.Xml.XmlWriter xml = System.Xml.XmlWriter.Create(stream, settings);
			xml.WriteStartDocument();

			// The root element is xfdf in its namespace, followed by the file reference, the ids
			// and the fields tree.
			xml.WriteStartElement("", "xfdf", "http://ns.adobe.com/xfdf/");
			xml.WriteAttributeString("xmlns", "http://ns.adobe.com/xfdf/");

			xml.WriteStartElement("f");
			xml.WriteAttributeString("href", fileName);
			xml.WriteEndElement();

			xml.WriteStartElement("ids");
			string hex = PdfStreamLiteralValue.ToHexString(_pdfFixedDocument.ID);
			// Drops the first and last characters of ToHexString's output, and writes the same
			// value as both original and modified.
			hex = hex.Substring(1, hex.Length - 2);
			xml.WriteAttributeString("original", hex);
			xml.WriteAttributeString("modified", hex);
			xml.WriteEndElement();

			xml.WriteStartElement("fields");
			PdfCosArray fields = CosDictionary[PdfNames.Fields] as PdfCosArray;
			if (fields != null)
			{
				for (int i = 0; i < fields.Length; i++)
				{
					PdfCosDictionary dic = fields[i] as PdfCosDictionary;
					WriteXfdfField(xml, dic);
				}
			}
			xml.WriteEndElement();

			xml.WriteEndElement();
			xml.Flush();
		}

		/// <summary>
		/// Writes a &lt;field name="..."&gt; element for a node that has a name or kids, so an
		/// unnamed node with kids is written with an empty name. Kids come before the node's own
		/// values. Array values give one &lt;value&gt; each, while a single value gives one
		/// &lt;value&gt; only when it is non-empty.
		/// </summary>
		private void WriteXfdfField(System.Xml.XmlWriter xml, PdfCosDictionary dic)
		{
			string t = dic.GetKeyValueAsString("/T", "");
			string v = dic.GetKeyValueAsString("/V", "");
			PdfCosArray arrayValue = dic[PdfNames.V] as PdfCosArray;
			PdfCosArray kidsArray = dic[PdfNames.Kids] as PdfCosArray;

			if (t != "" || kidsArray != null)
			{
				xml.WriteStartElement("field");
				xml.WriteAttributeString("name", t);

				if (kidsArray != null)
				{
					for (int i = 0; i < kidsArray.Length; i++)
					{
						PdfCosDictionary kid = kidsArray[i] as PdfCosDictionary;
						WriteXfdfField(xml, kid);
					}
				}

				if (arrayValue != null)
				{
					for (int i = 0; i < arrayValue.Length; i++)
					{
						xml.WriteStartElement("value");
						xml.WriteString(arrayValue[i].ToString());
						xml.WriteEndElement();
					}
				}
				else if (v != "")
				{
					xml.WriteStartElement("value");
					// Name-type values are written with the leading slash removed and passed
					// through PdfSyntaxHelper.DecodeName.
					if (v.StartsWith("/"))
					{
						v = v.Substring(1);
						v = PdfSyntaxHelper.DecodeName(v);
					}
					xml.WriteString(v);
					xml.WriteEndElement();
				}

				xml.WriteEndElement();
			}
		}

		private void ExportXmlData(Stream stream)
		{
			System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
			settings.Encoding = System.Text.Encoding.UTF8;

			System.Xml.XmlWriter xml = System.Xml.XmlWriter.Create(stream, settings);
			xml.WriteStartDocument();

			xml.WriteStartElement("fields");
			PdfCosArray fields = CosDictionary[PdfNames.Fields] as PdfCosArray;
			if (fields != null)
			{
				for (int i = 0; i < fields.Length; i++)
				{
					PdfCosDictionary dic = fields[i] as PdfCosDictionary;
					WriteXmlField(xml, dic);
				}
			}
			xml.WriteEndElement();

			xml.Flush();
		}

		/// <summary>
		/// Writes each named node as an element named after the field. A scalar value is written as
		/// the element's text, and array values as &lt;value&gt; children, which is the shape
		/// ImportXmlNodes reads back. Nodes without a name are skipped together with their kids.
		/// </summary>
		private void WriteXmlField(System.Xml.XmlWriter xml, PdfCosDictionary dic)
		{
			string t = dic.GetKeyValueAsString("/T", "");
			string v = dic.GetKeyValueAsString("/V", "");
			PdfCosArray arrayValue = dic[PdfNames.V] as PdfCosArray;
			PdfCosArray kidsArray = dic[PdfNames.Kids] as PdfCosArray;
			
			if (t != "")
			{
				if (char.IsDigit(t[0]))//if field name is number then xml element cannot starts with number so use original attribute for that
				{
					xml.WriteStartElement("field");
					xml.WriteAttributeString("xfdf:original", t);
				}
				else
				{
					xml.WriteStartElement(t);
				}
				

				if (kidsArray != null)
				{
					for (int i = 0; i < kidsArray.Length; i++)
					{
						PdfCosDictionary kid = kidsArray[i] as PdfCosDictionary;
						WriteXmlField(xml, kid);
					}
				}

				if (arrayValue != null)
				{
					for (int i = 0; i < arrayValue.Length; i++)
					{
						xml.WriteStartElement("value");
						xml.WriteString(arrayValue[i].ToString());
						xml.WriteEndElement();
					}
				}
				else if (v != "")
				{
					// Name-type values lose the leading slash and are decoded, as in the XFDF
					// writer.
					if (v.StartsWith("/"))
					{
						v = v.Substring(1);
						v = PdfSyntaxHelper.DecodeName(v);
					}
					xml.WriteString(v);
				}

				xml.WriteEndElement();
			}
		}

		/// <summary>
		/// Flattens the form fields.
		/// </summary>
		public void FlattenFields()
		{
			// Each page flattens its own fields, and then the AcroForm is replaced with an empty
			// one, so the form has no fields afterwards.
			for (int i = 0; i < _pdfFixedDocument.Pages.Count; i++)
				_pdfFixedDocument.Pages[i].FlattenFields();

			Reset();
		}

		/// <summary>
		/// Flattens the specified form field.
		/// </summary>
		/// <param name="field">The form field to be flattened.</param>
		public void FlattenField(PdfField field)
		{
			// Flattens with no structure element.
			FlattenField(field, null);
		}

		/// <summary>
		/// Flattens the specified form field including structure elements.
		/// </summary>
		/// <param name="field">The form field to be flattened.</param>
		/// <param name="structureElement">The structure element.</param>
		public void FlattenField(PdfField field, PdfStructureElement structureElement)
		{
			// Counting down keeps the indexes still to visit valid if flattening a widget removes
			// it from Widgets.
			for (int i = field.Widgets.Count - 1; i >= 0; i--)
			{
				field.Widgets[i].Flatten(structureElement);
			}
		}
	}
}//MivaFen.Forms
