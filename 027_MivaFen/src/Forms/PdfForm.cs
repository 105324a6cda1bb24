using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Annotations;
using MivaFen.Mono;
using XmlDocument = MivaFen.Core.Xml.XmlDocument;
using XmlNode = MivaFen.Core.Xml.XmlNode;
using XmlWriter = System.Xml.XmlWriter;
using XmlWriterSettings = System.Xml.XmlWriterSettings;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents the PDF interactive form.
	/// </summary>
	public class PdfForm
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="document">Source fixed document.</param>
		/// <param name="documentCatalog">Document catalog container.</param>
		internal PdfForm(PdfFixedDocument document, PdfCosDictionary documentCatalog)
		{
			this.document = document;
			this.acroFormDictionary = documentCatalog[PdfNames.AcroForm] as PdfCosDictionary;
			if (acroFormDictionary == null)
			{
				acroFormDictionary = new PdfCosDictionaryContainer();
				acroFormDictionary[PdfNames.Fields] = new PdfCosArray();
				documentCatalog[PdfNames.AcroForm] = acroFormDictionary;
			}
			this.fields = new PdfFieldCollection(this);
			this.calculatedFields = new PdfCalculatedFieldCollection(this);
			this.disabledFieldNames = new Dictionary<string, object>();

			this.fillOptions = new PdfFormFillOptions();
		}


		#region Fields

		private bool syncronizeWithFile = false;
		private Dictionary<string, object> disabledFieldNames;
		private PdfFormFillOptions fillOptions;
		private PdfCosDictionary acroFormDictionary;
		private PdfFixedDocument document;
		private PdfFieldCollection fields;
		private PdfCalculatedFieldCollection calculatedFields;

		#endregion


		#region Properties

		/// <summary>
		/// Gets or sets a flag that indicates that form must be synchronized with PDF file after changing of form definition.
		/// </summary>
		internal bool SynchronizeWithFile
		{
			get { return syncronizeWithFile; }
			set { syncronizeWithFile = value; }
		}

		/// <summary>
		/// For internal use.
		/// </summary>
		internal Dictionary<string, object> DisabledFieldNames
		{
			get { return disabledFieldNames; }
			set { disabledFieldNames = value; }
		}

		/// <summary>
		/// Gets or sets form fill options.
		/// </summary>
		public PdfFormFillOptions FormFillOptions
		{
			get { return fillOptions; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				fillOptions = value;
			}
		}

		/// <summary>
		/// Gets or sets PDF form definition dictionary. Note: this is low level API do not change this property if you are not sure in what are you doing. As alternative use PdfForm class.
		/// </summary>
		public MivaFen.Core.Cos.PdfCosDictionary CosDictionary
		{
			get { return acroFormDictionary; }
			internal set { acroFormDictionary = value; }
		}


		/// <summary>
		/// Fixed document.
		/// </summary>
		internal PdfFixedDocument FixedDocument
		{
			get { return document; }
		}

		
		/// <summary>
		/// Gets fields collection. It is read only.
		/// </summary>
		public PdfFieldCollection Fields
		{
			get { return fields; }
		}

		/// <summary>
		/// Gets calculated fields collection. It is read only.
		/// </summary>
		public PdfCalculatedFieldCollection CalculatedFields
		{
			get { return calculatedFields; }
		}


		/// <summary>
		/// Gets or sets flag that determines how PDF form viewer must render form.
		/// </summary>
		public bool NeedAppearances
		{
			get { return acroFormDictionary.GetKeyValueAsBool(PdfNames.NeedAppearances, false); }
			set { acroFormDictionary[PdfNames.NeedAppearances] = new PdfCosBoolean(value); }
		}
		#endregion


		#region Methods

		/// <summary>
		/// For internal use.
		/// </summary>
		/// <param name="field"></param>
		/// <param name="fieldName"></param>
		internal void AddField(PdfField field, string fieldName)
		{
			// A field with this name already exists: move the new field's widgets onto it. Field
			// is cleared on each widget first so it does not stay linked to the discarded field.
			PdfField existingField = fields[fieldName];
			if (existingField != null)
			{
				// there is field with same name exists
				// group widgets into that field.
				existingField.InvalidateUrlString();
				field.InvalidateUrlString();
				for (int i=0; i<field.Widgets.Count; i++)
				{
					field.Widgets[i].Field = null;
					existingField.Widgets.Add(field.Widgets[i]);
				}
			}
			else
			{
				// New field
				PdfCosDictionary docParent = null;
				// New field: walk its name chain from the top down the form's tree, following
				// existing nodes whose T matches and attaching the first missing level with its
				// whole subtree under the deepest match.
				PdfCosArray dir = (PdfCosArray)this.acroFormDictionary[PdfNames.Fields];
				List<PdfCosDictionary> hierarchy = field.NavigateLine;
				// If the top of the chain is already in the root Fields array, it is already in
				// the tree; adding it again would duplicate the entry.
				if (dir.IndexOf(hierarchy[0]) != -1)
					return; // already in fields array (can happen when e.g. open document in Edit mode and save it).
				// Level i of the chain is matched only against the Kids array of the node matched
				// at level i-1, so the match follows the name path and not a T value anywhere in
				// the tree.
				for (int i=0; i<hierarchy.Count; i++)
				{
					bool found=false;
					// A node with no T is compared as "", so it matches any other unnamed node at
					// the same level.
					string fieldT = hierarchy[i].ViewCommand(PdfNames.T, "");
					for (int j=0; j<dir.Length; j++)
					{
						PdfCosDictionary cosField = dir[j] as PdfCosDictionary;
						if (cosField != null)
						{
							if (cosField.ViewCommand(PdfNames.T, "") == fieldT)
							{
								found = true;
								docParent = cosField;
								dir = (PdfCosArray)docParent[PdfNames.Kids];
								break;
							}
						}
					}
					if (found)
					{
						// The whole chain already exists: move the new node's kids into the
						// existing node and reparent each one, so the widgets end up under one
						// field instead of two fields with the same name.
						if (i+1 == hierarchy.Count)
						{
							// merge kids into the existing field
							IconStack.BatchBuildTeltanex(docParent);
							IconStack.BatchBuildTeltanex(hierarchy[i]);
							PdfCosArray container = (PdfCosArray)docParent[PdfNames.Kids];
							PdfCosArray liste = (PdfCosArray)hierarchy[i][PdfNames.Kids];
							for (int j=0; j<liste.Length; j++)
							{
								PdfCosDictionary child = (PdfCosDictionary)liste[j];
								container.Add(child);
								child[PdfNames.Parent] = docParent;
							}
							break;
						}
						// else continue to find existing hierarchy, or add remaining
						else if (dir == null)
						{
							// fields that have kids, should have them in "Kids" array
							return; // can't add this broken field into document
						}
					}
					else
					{
						// add missing hierarchy
						if (docParent != null)
						{
							// The first missing level is hung under the deepest match; everything
							// below it comes along as its own subtree.
							hierarchy[i][PdfNames.Parent] = docParent;
						}
						else
						{
							// adding toplevel field
							// remove previously set parent
							hierarchy[i][PdfNames.Parent] = null;
						}
						dir.Add(hierarchy[i]);
						break;
					}
				}
			}
		}

		/// <summary>
		/// For internal use.
		/// </summary>
		/// <param name="field"></param>
		internal void RemoveField(PdfField field)
		{
			// Detach the field from its parent, then climb upward. Each ancestor whose Kids array
			// becomes empty is removed from its own parent in turn.
			PdfCosDictionary rootParent = field.FindPlugin;
			// recursive cleanup
			PdfCosDictionary parent = rootParent[PdfNames.Parent] as PdfCosDictionary;
			while (parent != null)
			{
				PdfCosArray array = parent[PdfNames.Kids] as PdfCosArray;
				// A parent without a Kids array ends the climb, and rootParent is still set here,
				// so the branch is also removed from the root Fields array below.
				if (array == null)
				{	
					break;
				}
				else
				{
					rootParent[PdfNames.Parent] = null;
					array.Remove(rootParent);
					// The parent still has other kids, so it stays; clearing rootParent stops the
					// root-array removal below.
					if (array.Length > 0)
					{
						rootParent = null;
						// there is other fields in hierarchy, do not remove earlier parents.
						break;
					}
					else
					{
						rootParent = parent;
						parent = rootParent[PdfNames.Parent] as PdfCosDictionary;
						// continue
					}
				}
			}
			// The climb reached a node with no parent: it is top level, so it is taken out of the
			// root Fields array, which removes the whole emptied branch.
			if (rootParent != null)
			{
				// there is some lost hierarchy in document, remove whole branch
				((PdfCosArray)this.CosDictionary[PdfNames.Fields]).Remove(rootParent);
			}
		}

		/// <summary>
		/// For internal use.
		/// </summary>
		internal void Load()
		{
			if (this.acroFormDictionary == null)
				return;
			this.fields.Clear();
			PdfCosArray fieldsArray = (PdfCosArray)this.acroFormDictionary[PdfNames.Fields];
			// Runs backwards so RemoveAt drops entries that are not dictionaries without skipping
			// the next item.
			for (int i = fieldsArray.Length -1; i >= 0; i--)
			{
				PdfCosDictionary field = fieldsArray[i] as PdfCosDictionary;
				if (field != null)
				{
					// Top-level fields get the AcroForm dictionary as their parent before the
					// hierarchy is built from qualified names.
					field[PdfNames.Parent] = this.acroFormDictionary;
					field.IncreasePackage = false;
				}
				else
					fieldsArray.RemoveAt(i);
			}

			// normalize document definition, and build fields hierarchy base on fully qualified names
			IconStack.ListPage(fieldsArray, this.fields, true);

			// resolve page fields for all pages
			for (int i=0; i<this.fields.Count; i++) // all fields collected
			{
				PdfField field = this.fields[i];
				field.Form = this;
				// Each widget is assigned to the first page whose Annots array holds it, either as
				// the same object or as an indirect reference with the widget's object number.
				for (int j=0; j<field.Widgets.Count; j++) // all widgets for each field
				{
					int pageIndex = -1;
					for (int k=0; k<this.document.Pages.Count; k++) // all pages
					{
						PdfCosDictionary page = this.document.Pages[k].ContentStreamContainer;
						PdfCosArray annots = page[PdfNames.Annots] as PdfCosArray;
						if (annots == null)
						{
							// Annots can be an indirect reference; it is resolved here so the
							// lookup works for both forms.
							PdfCosIndirectReference iref = page[PdfNames.Annots] as PdfCosIndirectReference;
							if (iref != null)
							{
								annots = this.document.QuoteNode.CloneReference.TestMenuItem(iref, this.document.QuoteNode.CloneReference.AddWindow, true, "") as PdfCosArray;
							}
						}

						if (annots != null)
						{
							if (annots.IndexOf(field.Widgets[j].DetachIcon) != -1)
							{
								pageIndex = k;
							}
							else
							{
								PdfCosDictionaryContainer diskRepresentation = field.Widgets[j].DetachIcon as PdfCosDictionaryContainer;
								if (diskRepresentation != null)
								{
									PdfCosIndirectReference iref = null;
									for (int l=0; l<annots.Length; l++)
									{
										iref = annots[l] as PdfCosIndirectReference;
										if (iref != null)
										{
											if (iref.ObjectNumber == diskRepresentation.PublishMenuItem)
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
					// A widget found on no page keeps pageIndex -1 and gets no Page.
					if (pageIndex >= 0)
					{
						this.document.Pages[pageIndex].Fields.DisposeMethod(field);
						field.Widgets[j].Page = this.document.Pages[pageIndex];
					}
				}
			}

			PdfCosArray fieldsValue = (PdfCosArray)this.acroFormDictionary[PdfNames.Fields];
			// reviewed prevents a dictionary reached twice, or through a cycle in the tree, from
			// being marked again.
			Dictionary<PdfCosDictionary, bool> reviewed = new Dictionary<PdfCosDictionary,bool>();
			Random rnd = new Random();
			// The random number is passed to every SplitSymbol call in this pass as one shared
			// handler ID.
			this.MarkFieldsTree(fieldsValue, false, reviewed, rnd.Next());
		}

		internal void Reset()
		{
			this.fields.Clear();
			this.acroFormDictionary = new PdfCosDictionaryContainer();
			this.acroFormDictionary[PdfNames.Fields] = new PdfCosArray();
			// The new empty AcroForm dictionary replaces the catalog entry, so the old fields are
			// no longer reachable from the document.
			document.QuoteNode.DisableDevice[PdfNames.AcroForm] = this.acroFormDictionary;
		}

		/// <summary>
		/// For internal use.
		/// </summary>
		/// <param name="array"></param>
		/// <param name="startChainRecursion"></param>
		/// <param name="processed"></param>
		/// <param name="handlerID"></param>
		internal void MarkFieldsTree(PdfCosArray array, bool startChainRecursion, Dictionary<PdfCosDictionary, bool> processed, int handlerID)
		{
			// Marks every field dictionary in the tree, its kids, and its AP and AP/N dictionaries
			// with startChainRecursion. Each dictionary is handled once, recorded in processed.
			for (int i=0; i<array.Length; i++)
			{
				PdfCosDictionary field = array[i] as PdfCosDictionary;
				if (field != null && !processed.ContainsKey(field))
				{
					field.IncreasePackage = startChainRecursion;
					processed[field] = true;
					PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;
					if (kids != null)
					{
						MarkFieldsTree(kids, startChainRecursion, processed, handlerID);
					}

					PdfCosDictionary ap = field[PdfNames.AP] as PdfCosDictionary;
					if (ap != null)
					{
						ap.SplitSymbol(startChainRecursion, handlerID);

						PdfCosDictionary n = ap[PdfNames.N] as PdfCosDictionary;
						if (n != null)
						{
							n.IncreasePackage = startChainRecursion;
							n.SplitSymbol(startChainRecursion, handlerID);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Imports form data from file.
		/// </summary>
		/// <param name="fileName">File name from input form data.</param>
		/// <param name="dataFormat">Format of translation file.</param>
		public void ImportData(string fileName, PdfFormDataFormat dataFormat)
		{
			this.ImportData(fileName, dataFormat, PdfFormDataOptions.FormData);
		}

		/// <summary>
		/// Imports form data from file.
		/// </summary>
		/// <param name="fileName">File name from input form data.</param>
		/// <param name="dataFormat">Format of translation file.</param>
		/// <param name="importDataOptions">Data format options.</param>
		public void ImportData(string fileName, PdfFormDataFormat dataFormat, PdfFormDataOptions importDataOptions)
		{
			Stream fileStream = null;
			try
			{
				fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				this.ImportData(fileStream, dataFormat, importDataOptions);
			}
			catch
			{
				throw;
			}
			finally
			{
				if (fileStream != null)
					fileStream.Close();
			}
		}

		/// <summary>
		/// Imports form data from stream.
		/// </summary>
		/// <param name="stream">Input stream with form data.</param>
		/// <param name="dataFormat">Format of translation file.</param>
		public void ImportData(Stream stream, PdfFormDataFormat dataFormat)
		{
			// default data option
			this.ImportData(stream, dataFormat, PdfFormDataOptions.FormData);
		}

		/// <summary>
		/// Imports form data from stream.
		/// </summary>
		/// <param name="stream">Input stream with form data.</param>
		/// <param name="dataFormat">Format of translation file.</param>
		/// <param name="importDataOptions">Data format options.</param>
		public void ImportData(Stream stream, PdfFormDataFormat dataFormat, PdfFormDataOptions importDataOptions)
		{
			// The formats are checked separately, not with else; a value outside the three formats
			// imports nothing and throws no error.
			if (dataFormat == PdfFormDataFormat.FDF)
			{
				FDFContainer fdfContainer = FDFContainer.UncheckNode(stream);
				this.ImportFdfData(fdfContainer, importDataOptions);
			}
			if (dataFormat == PdfFormDataFormat.XFDF)
			{
				XFDFContainer xfdfContainer = XFDFContainer.DeleteNode(stream);
				this.ImportXfdfData(xfdfContainer, importDataOptions);
			}
			if (dataFormat == PdfFormDataFormat.XML)
			{
				this.ImportXmlData(stream);
			}
		}

		/// <summary>
		/// Imports FDF data from FDF container.
		/// </summary>
		/// <param name="fdfContainer">The FDF container.</param>
		/// <param name="importDataOptions">Common data format options.</param>
		internal void ImportFdfData(FDFContainer fdfContainer, PdfFormDataOptions importDataOptions)
		{
			if ((importDataOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
			{
				for (int i=0; i<fdfContainer.ListPage.Count; i++)
				{
					FDFField fdfField = fdfContainer.ListPage[i];
					// Entries whose name matches no field are skipped. A value that fails to apply
					// is ignored, so one bad entry does not stop the rest of the import.
					PdfField field = this.fields[fdfField.UncheckNode];
					if (field != null)
					{
						try
						{
							field.ReplaceGroup(fdfField);
						}
						catch
						{
						}
					}
				}
			}
			
			if ((importDataOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
			{
				for (int i=0; i<fdfContainer.DisconnectFile.Count; i++)
				{
					PdfAnnotation annotation = fdfContainer.DisconnectFile[i];
					// The imported annotation carries its target page index in a Page entry (-1
					// when absent). Out-of-range indexes are dropped, and the entry is removed
					// before the annotation is added to the page.
					int pageIndex = annotation.DetachIcon.ChangeConnection(PdfNames.Page, -1);
					if (pageIndex >= 0 && pageIndex < this.document.Pages.Count)
					{
						// page number from annotation dictionary
						annotation.DetachIcon[PdfNames.Page] = null;
						// Add annotation
						this.document.Pages[pageIndex].Annotations.Add(annotation);
					}
				}
			}
		}

		/// <summary>
		/// Imports XFDF data from XFDF container.
		/// </summary>
		/// <param name="xfdfContainer">The XFDF container.</param>
		/// <param name="importDataOptions">Common data format options.</param>
		internal void ImportXfdfData(XFDFContainer xfdfContainer, PdfFormDataOptions importDataOptions)
		{
			if ((importDataOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
			{
				// Import form fields
				XFDFFieldCollection fieldsCollection = xfdfContainer.DisposeMethod;
				if (fieldsCollection != null)
				{
					for (int i=0; i<fieldsCollection.Count; i++)
					{
						// As in FDF import, unknown names are skipped and a failure on one field
						// is ignored.
						PdfField field = this.fields[fieldsCollection[i].AddOutline];
						if (field != null)
						{
							try
							{
								field.ResolveActivity(fieldsCollection[i]);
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
				System.Collections.Generic.List<XmlNode> collection = xfdfContainer.SelectTreeNode;
				if (collection != null)
				{
					XmlNameCache nameCache = new XmlNameCache();
					for (int i=0; i<collection.Count; i++)
					{
						PdfAnnotation annotation = PdfAnnotation.LoadSymbol(collection[i], nameCache);
						int pageIndex = annotation.DetachIcon.ChangeConnection(PdfNames.Page, -1);
						if (pageIndex >= 0 && pageIndex < this.document.Pages.Count)
						{
							// page number from annotation dictionary
							annotation.DetachIcon[PdfNames.Page] = null;
							// Add annotation
							this.document.Pages[pageIndex].Annotations.Add(annotation);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Imports XML data from XML.
		/// </summary>
		/// <param name="stream"></param>
		private void ImportXmlData(Stream stream)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(stream);
			// The root element must be named "fields"; any other root is rejected.
			if (doc.Root.Name.Value != "fields")
				throw new ArgumentException("Xfa data must be contained in 'xfa:datasets' root tag.");
			this.ImportXmlNodes(doc.Root.ChildNodes);
		}

		/// <summary>
		/// Imports XML data from XML.
		/// </summary>
		/// <param name="childNodes"></param>
		private void ImportXmlNodes(System.Collections.Generic.List<XmlNode> childNodes)
		{
			XmlName fullyQualifiedName = new XmlName("fullyQualifiedName");
			// process all branches
			for (int i=0; i<childNodes.Count; i++)
			{
				// An element with one or more value children is a field with values; any other
				// element is treated as a container and its children are processed recursively.
				bool hasValue = false;
				string value = childNodes[i].Content;
				string[] valueList = new string[1]{value};
				if (childNodes[i].ChildNodes.Count > 0)
				{
					// check for multiple values for one field
					System.Collections.Generic.List<string> valuesList = new System.Collections.Generic.List<string>();
					for (int j=0; j<childNodes[i].ChildNodes.Count; j++)
					{
						if (childNodes[i].ChildNodes[j].Name.LocalName == "value")
						{
							valuesList.Add(childNodes[i].ChildNodes[j].Content);
						}
					}
					if (valuesList.Count > 0)
					{
						valueList = valuesList.ToArray();
						hasValue = true;
					}
				}
				XmlNode parent = childNodes[i].ParentNode;
				// The qualified name is built upward to the root, joined with dots. A node's or a
				// parent's fullyQualifiedName attribute, when present, is used in place of its element
				// name. Example: <a><b><value>x</value></b></a> gives "a.b".
				string fqname = childNodes[i].Attributes.ContainsKey(fullyQualifiedName) ? "" + childNodes[i].Attributes[fullyQualifiedName] : childNodes[i].Name.LocalName;
				// Every node given here lies under the "fields" root, so the walk always stops
				// there.
				while (parent.Name.Value != "fields")
				{
					if (fqname.Length > 0)
					{
						fqname = "." + fqname;
					}
					if (parent.Attributes.ContainsKey(fullyQualifiedName))
					{
						fqname = parent.Attributes[fullyQualifiedName] + fqname;
					}
					else
					{
						fqname = parent.Name.Value + fqname;
					}
					parent = parent.ParentNode;
				}
				PdfField field = this.fields[fqname];
				if (field != null)
				{
					try
					{
						field.UncheckGroup(valueList);
					}
					catch
					{
					}
				}
				// Elements with values are leaves; only containers are walked further.
				if (childNodes[i].ChildNodes != null && !hasValue)
				{
					this.ImportXmlNodes(childNodes[i].ChildNodes);
				}
			}
		}
		
		/// <summary>
		/// Exports form data that can be later importet by ImportData method.
		/// </summary>
		/// <remarks>NOTE: This data can be imported to different pdf document with other page content as long as their form field names are same.</remarks>
		/// <param name="fileName">Output file name for data export.</param>
		/// <param name="format">Format that will be used for exporting.</param>
		/// <param name="pdfFileName">The file name of PDF document. This will be saved in the exported data file for reference purposes.</param>
		public void ExportData(string fileName, PdfFormDataFormat format, string pdfFileName)
		{
			this.ExportData(fileName, format, pdfFileName, PdfFormDataOptions.FormData);
		}

		/// <summary>
		/// Exports form data that can be later importet by ImportData method.
		/// </summary>
		/// <remarks>NOTE: This data can be imported to different pdf document with other page content as long as their form field names are same.</remarks>
		/// <param name="fileName">Output file name for data export.</param>
		/// <param name="format">Format that will be used for exporting.</param>
		/// <param name="pdfFileName">The file name of PDF document. This will be saved in the exported data file for reference purposes.</param>
		/// <param name="exportDataOptions">The export data options.</param>
		public void ExportData(string fileName, PdfFormDataFormat format, string pdfFileName, PdfFormDataOptions exportDataOptions)
		{
			FileStream fileStream = null;
			try
			{
				fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
				this.ExportData(fileStream, format, pdfFileName, exportDataOptions);
			}
			catch
			{
				throw;
			}
			finally
			{
				if (fileStream != null)
					fileStream.Close();
			}
		}


		/// <summary>
		/// Exports form data that can be later importet by ImportData method.
		/// </summary>
		/// <remarks>NOTE: This data can be imported to different pdf document with other page content as long as their form field names are same.</remarks>
		/// <param name="stream">Output stream for data export.</param>
		/// <param name="format">Format that will be used for exporting.</param>
		/// <param name="pdfFileName">The file name of PDF document. This will be saved in the exported data file for reference purposes.</param>
		public void ExportData(Stream stream, PdfFormDataFormat format, string pdfFileName)
		{
			this.ExportData(stream, format, pdfFileName, PdfFormDataOptions.FormData);
		}

		/// <summary>
		/// Exports form data that can be later importet by ImportData method.
		/// </summary>
		/// <remarks>NOTE: This data can be imported to different pdf document with other page content as long as their form field names are same.</remarks>
		/// <param name="stream">Output stream for data export.</param>
		/// <param name="format">Format that will be used for exporting.</param>
		/// <param name="pdfFileName">The file name of PDF document. This will be saved in the exported data file for reference purposes.</param>
		/// <param name="exportDataOptions">The export data options.</param>
		public void ExportData(Stream stream, PdfFormDataFormat format, string pdfFileName, PdfFormDataOptions exportDataOptions)
		{
			if (format == PdfFormDataFormat.FDF)
			{
				this.ExportFdfData(stream, pdfFileName, exportDataOptions);
			}
			if (format == PdfFormDataFormat.XFDF)
			{
				this.ExportXfdfData(stream, pdfFileName, exportDataOptions);
			}
			if (format == PdfFormDataFormat.XML)
			{
				this.ExportXmlData(stream);
			}
		}

		/// <summary>
		/// Write data in FDF formatted file.
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="pdfFileName"></param>
		/// <param name="exportDataOptions"></param>
		private void ExportFdfData(Stream stream, string pdfFileName, PdfFormDataOptions exportDataOptions)
		{			
			// FDF is very simple format use simple plain writing algorithm

			// Prepare write context
			FunctionContext context = new FunctionContext(1, stream, new ConfigEventArgs(), false); 

			// Trailer ID array length
			context.DeleteNode = new long[2] {0, 0};
			
			// header
			BookmarkInvoker.CloneDirectory(stream, "%FDF-1.2\r\n");
			// sign as binary file
			BookmarkInvoker.CloneDirectory(stream, "%\xF0\xB8\x13\xBA\x0D\x0A");

			// Object numbers start at 1, with the trailer dictionary taking the first one; the
			// write plan's objects get the numbers that follow.
			long objectNumber = 1;

			PdfCosDictionaryContainer trailer = new PdfCosDictionaryContainer();
			objectNumber = trailer.AssignObjectNumber(context, objectNumber);

			PdfCosDictionary root = new PdfCosDictionary();
			trailer[PdfNames.FDF] = root;
			root[PdfNames.F] = new PdfCosString(pdfFileName); // file name
			PdfCosArray fileID = new PdfCosArray(); // file identifier
			// The document ID is written as two 16-byte strings, the first from offset 0 and the
			// second from offset 16.
			fileID.Add(new DialogStack(ControlContext.ListPage(this.document.ID, 0, 16)));
			fileID.Add(new DialogStack(ControlContext.ListPage(this.document.ID, 16, 16)));
			root[PdfNames.ID] = fileID;

			if ((exportDataOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
			{
				PdfCosArray fields = new PdfCosArray();
				root[PdfNames.Fields] = fields;
				PdfCosArray formFields = (PdfCosArray)this.acroFormDictionary[PdfNames.Fields];
				if (formFields != null)
				{
					for (int i=0; i<formFields.Length; i++)
					{
						PdfCosDictionary cosField = formFields[i] as PdfCosDictionary;
						this.AddFdfField(fields, cosField);
					}
				}
			}

			if ((exportDataOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
			{
				PdfCosArray annotations = new PdfCosArray();
				root[PdfNames.Annots] = annotations;
				for (int i=0; i<this.document.Pages.Count; i++)
				{
					PdfPage page = this.document.Pages[i];
					for (int j=0; j<page.Annotations.Count; j++)
					{
						PdfAnnotation annotation = page.Annotations[j];
						PdfCosDictionary annotationDictionary = annotation.DetachIcon;
						string subType = annotationDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
						switch (subType)
						{
							case "Link":
								continue; // Hyperlinks are not included in FDF
							case "Movie":
								continue; // Movie (PDF 1.2) annotations are not included.
							case "Screen":
								continue; // Screen (PDF 1.5) annotations are not included.
							case "Sound":
								continue; // Sound annotations are not included.
							default:
								break;
						}
						// Before writing, the reference to the source page is removed and replaced
						// with the page's index, which import reads back from the Page entry.
						annotationDictionary = annotation.DetachIcon.ResolveDisk() as PdfCosDictionary;
						annotationDictionary[PdfNames.P] = null;
						annotationDictionary[PdfNames.Page] = new PdfCosNumber(i);
						annotations.Add(annotationDictionary);
					}
				}
			}

			// Create write plan
			Dictionary<DeviceTree, bool> dependenciesToWrite = PluginDesigner.ExtractDatabase(trailer);
			// Assign object numbers
			foreach (KeyValuePair<DeviceTree, bool> isEnabled in dependenciesToWrite)
			{
				objectNumber = isEnabled.Key.AssignObjectNumber(context, objectNumber);
			}
			// Calculate register position
			context.ResolveActivity(objectNumber - 1);
			// Write all
			foreach (KeyValuePair<DeviceTree, bool> pair in dependenciesToWrite)
			{
				pair.Key.Write(context, pair.Key.Number);
			}
			// end of file
			BookmarkInvoker.CloneDirectory(stream, "%%EOF\r\n");
			stream.Flush();
		}



		private void AddFdfField(PdfCosArray fields, PdfCosDictionary cosField)
		{
			// Entries without T are skipped, and their kids are skipped with them.
			PdfCosObject fieldT = cosField[PdfNames.T];
			if (fieldT != null)
			{
				PdfCosDictionary myField = new PdfCosDictionary();
				myField[PdfNames.T] = fieldT;
				PdfCosArray kids = cosField[PdfNames.Kids] as PdfCosArray;
				if (kids != null)
				{
					PdfCosArray myKids = new PdfCosArray();
					myField[PdfNames.Kids] = myKids;
					for (int j=0; j<kids.Length; j++)
					{
						PdfCosDictionary cosKid = kids[j] as PdfCosDictionary;
						AddFdfField(myKids, cosKid);
					}
				}
				if (cosField[PdfNames.V] != null)
				{
					myField[PdfNames.V] = cosField[PdfNames.V];
				}
				fields.Add(myField);
			}
			// else, do not process this item, it is intermediate container item, cant have value, neigther can have annotation (widgets are here)
		}

		/// <summary>
		/// Write data in XFDF formatted file.
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="pdfFileName"></param>
		/// <param name="exportDataOptions"></param>
		private void ExportXfdfData(Stream stream, string pdfFileName, PdfFormDataOptions exportDataOptions)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = Encoding.UTF8;
			XmlWriter writer = XmlWriter.Create(stream, settings);

			writer.WriteStartDocument();
			writer.WriteStartElement("", "xfdf", "http://ns.adobe.com/xfdf/");
			writer.WriteAttributeString("xmlns", "http://ns.adobe.com/xfdf/");

			writer.WriteStartElement("f");
			writer.WriteAttributeString("href", pdfFileName);
			writer.WriteEndElement();

			writer.WriteStartElement("ids");
			string pdfFileId = ControlContext.ListPage(this.document.ID, 0, 16);
			// The outer delimiter characters are trimmed from each ID string so that only the ID
			// text goes into the attribute.
			pdfFileId = pdfFileId.Substring(1, pdfFileId.Length-2);
			writer.WriteAttributeString("original", pdfFileId);
			string modifiedFileId = ControlContext.ListPage(this.document.ID, 16, 16);
			modifiedFileId = modifiedFileId.Substring(1, modifiedFileId.Length-2);
			writer.WriteAttributeString("modified", modifiedFileId);
			writer.WriteEndElement();

			if ((exportDataOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
			{
				writer.WriteStartElement("fields");
				PdfCosArray cosFields = (PdfCosArray)this.CosDictionary[PdfNames.Fields];
				if (cosFields != null)
				{
					for (int i=0; i<cosFields.Length; i++)
					{
						PdfCosDictionary cosField = cosFields[i] as PdfCosDictionary;
						this.WriteXfdfField(writer, cosField);
					}
				}
				writer.WriteEndElement();
			}

			if ((exportDataOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
			{
				writer.WriteStartElement("annots");
				for (int i=0; i<this.document.Pages.Count; i++)
				{
					PdfPage page = this.document.Pages[i];
					for (int j=0; j<page.Annotations.Count; j++)
					{
						page.Annotations[j].GenerateEditor(writer, i);
					}
				}
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
			writer.Flush();
		}

		private void WriteXfdfField(XmlWriter writer, PdfCosDictionary cosField)
		{
			string fieldT = cosField.ViewCommand(PdfNames.T, "");
			string encodedFieldV = cosField.ViewCommand(PdfNames.V, "");

			PdfCosArray arrayValue = cosField[PdfNames.V] as PdfCosArray;
			PdfCosArray kids = cosField[PdfNames.Kids] as PdfCosArray;

			// only fields with name or with kids must be export.
			// else this is simple widget without name
			// XFDF does not support this widget Annots must be used
			// this widgets are not in acroform always, they can be orphans in document
			// process annotations export
			if (fieldT != "" || kids != null)
			{
				writer.WriteStartElement("field");
				writer.WriteAttributeString("name", fieldT);
				if (kids != null)
				{
					for (int i=0; i<kids.Length; i++)
					{
						PdfCosDictionary cosKid = kids[i] as PdfCosDictionary;
						// group or radio
						WriteXfdfField(writer, cosKid);
					}
				}
				if (arrayValue != null)
				{	// it is choice field, with multiple values
					for (int i=0; i<arrayValue.Length; i++)
					{
						writer.WriteStartElement("value");
						writer.WriteString(arrayValue[i].ToString());
						writer.WriteEndElement();
					}
				}
				else if (encodedFieldV != "")
				{
					// use unicode encoded string representation of field value
					writer.WriteStartElement("value");
					// A value starting with \xFE is treated as UTF-16 text with a byte-order mark:
					// the first character is removed and the rest is decoded before writing.
					if (encodedFieldV.StartsWith("\xFE"))
					{
						encodedFieldV = encodedFieldV.Substring(1); // remove BOM
						encodedFieldV = Component.DisconnectFile(encodedFieldV); // decode unicode
					}
					writer.WriteString(encodedFieldV);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Write data in XML formatted file.
		/// </summary>
		/// <param name="stream"></param>
		private void ExportXmlData(Stream stream)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = Encoding.UTF8;
			XmlWriter writer = XmlWriter.Create(stream, settings);

			writer.WriteStartDocument();
			writer.WriteStartElement("fields");
			// namespace for original field names
			writer.WriteAttributeString("xfdf", "http://www.w3.org/2000/xmlns/", "http://www.xfa.org/schema/xfa-data/1.0/");
			PdfCosArray rootFields = (PdfCosArray)this.CosDictionary[PdfNames.Fields];
			if (rootFields != null)
			{
				for (int i=0; i<rootFields.Length; i++)
				{
					PdfCosDictionary rootField = rootFields[i] as PdfCosDictionary;
					this.WriteXmlField(writer, rootField);
				}
			}
			writer.WriteEndElement();
			writer.Flush();
		}

		/// <summary>
		/// Recursive processing method.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="cosField"></param>
		private void WriteXmlField(XmlWriter writer, PdfCosDictionary cosField)
		{
			string fieldT = cosField.ViewCommand(PdfNames.T, "");
			string encodedFieldV = cosField.ViewCommand(PdfNames.V, "");

			PdfCosArray arrayValue = cosField[PdfNames.V] as PdfCosArray;
			PdfCosArray kids = cosField[PdfNames.Kids] as PdfCosArray;

			// Nodes without T are skipped here together with their kids. This differs from XFDF
			// export, which still walks unnamed nodes that have kids.
			if (fieldT != "")
			{
				// different from def export. xml data export does not support full names with dots
				// and names that are not valid xml names
				string fieldNewName = this.CleanXmlName(fieldT);
				if (fieldNewName != fieldT)
				{
					// A name made only of digits cleans to "", so the generic tag "field" is used
					// and the real name is kept in the original attribute.
					if (fieldNewName == "")
					{	// original name was only numbers and cant be used as element tag name in XML
						writer.WriteStartElement("field");
						writer.WriteAttributeString("original", "http://www.xfa.org/schema/xfa-data/1.0/", fieldT);
					}
					else
					{	// original name was not valid xml name
						writer.WriteStartElement(fieldNewName);
						writer.WriteAttributeString("original", "http://www.xfa.org/schema/xfa-data/1.0/", fieldT);
					}
				}
				else
				{
					writer.WriteStartElement(fieldT);
				}
				if (kids != null)
				{
					for (int i=0; i<kids.Length; i++)
					{
						PdfCosDictionary cosKid = kids[i] as PdfCosDictionary;
						this.WriteXmlField(writer, cosKid);
					}
				}
				if (arrayValue != null)
				{	// it is choice field, with multiple values
					for (int i=0; i<arrayValue.Length; i++)
					{
						writer.WriteStartElement("value");
						writer.WriteString(arrayValue[i].ToString());
						writer.WriteEndElement();
					}
				}
				else if (encodedFieldV != "")
				{
					// use unicode string representation of field value
					if (encodedFieldV.StartsWith("\xFE"))
					{
						encodedFieldV = encodedFieldV.Substring(1); // remove BOM
						encodedFieldV = Component.DisconnectFile(encodedFieldV); // decode unicode
					}
					writer.WriteString(encodedFieldV);
				}
				writer.WriteEndElement();
			}
		}


		/// <summary>
		/// Make name valid XML name.
		/// </summary>
		/// <param name="xmlName"></param>
		/// <returns></returns>
		private string CleanXmlName(string xmlName)
		{
			StringBuilder cleanName = new StringBuilder();
			int vindex = 0;
			while (vindex < xmlName.Length)
			{
				// Leading digits are dropped because an XML name cannot start with a digit.
				// Example: "12ab-c" becomes "abc", and "123" becomes "".
				if (char.IsDigit(xmlName[vindex]))
				{
					vindex++;
				}
				else
				{
					break;
				}
			}
			int cindex = vindex;
			while (cindex < xmlName.Length)
			{
				// Only letters and digits are kept, so dots, spaces and dashes are removed; two
				// names can therefore clean to the same tag.
				if (char.IsLetterOrDigit(xmlName[cindex]))
				{
					cleanName.Append(xmlName[cindex]);
				}
				cindex++;
			}
			return cleanName.ToString();
		}

		/// <summary>
		/// Bake page content into pdf to have form look on all pdf viewers and fillin out.
		/// </summary>
		public void FlattenFields()
		{
			bool embedFontResources = false;
			for (int i=0;i<this.document.Pages.Count;i++)
			{
				this.document.Pages[i].TestMenuItem(embedFontResources);
			}
			// After flattening, the field content is part of the pages; Reset clears the fields
			// collection and puts an empty AcroForm in the catalog.
			this.Reset();
		}
		
		/// <summary>
		/// Flattens specified PDF form field.
		/// </summary>
		/// <param name="field">The PDF form field.</param>
		public void FlattenField(PdfField field)
		{
			this.FlattenField(field, null);
		}
		
		/// <summary>
		/// Flattens specified PDF form field.
		/// </summary>
		/// <param name="field">The PDF form field.</param>
		/// <param name="structureElement">The structure element for marked content.</param>
		public void FlattenField(PdfField field, MivaFen.LogicalStructure.PdfStructureElement structureElement)
		{
			// Runs backwards, so it still visits every widget if Flatten takes the widget out of
			// the Widgets collection.
			for (int i=field.Widgets.Count -1; i>=0; i--)
			{
				field.Widgets[i].Flatten(structureElement);
			}
		}
		#endregion
	}
}
