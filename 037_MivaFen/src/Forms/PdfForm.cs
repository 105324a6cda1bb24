/*
 * Wraps the AcroForm dictionary in a document's catalog and moves form data between that
 * dictionary and FDF, XFDF or plain XML. The constructor finds or creates the AcroForm dictionary.
 * GenerateFields then rebuilds the parsed field list from its Fields array, ties each widget to
 * the page whose Annots array lists it, and resets flush flags over the whole field tree. AddField
 * and RemoveField edit the field tree in the COS objects directly. Imports look fields up by full
 * name and skip names with no match, while exports walk the Fields array recursively. Flattening
 * hands the work to pages or widgets, and FlattenFields then installs an empty AcroForm.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.LogicalStructure;
using MivaFen.Wpf;
using System.Xml;
using XmlDocument = MivaFen.Core.Xml.XmlDocument;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Forms
{

	/// <summary>
	/// Represents PDF form.
	/// </summary>
	/// <remarks>
	/// Use this class for updating form fields.
	/// </remarks>
	public class PdfForm
	{
		#region Private Fields

		/// <summary>
		/// String-keyed table exposed through FormTable. It starts empty and can be replaced
		/// wholesale through the internal setter.
		/// </summary>
		private Dictionary<string, object> m_formHash;
		private PdfFormFillOptions m_formFillOptions;
		/// <summary>
		/// Despite its name, this holds the AcroForm dictionary taken from the document catalog,
		/// not the catalog itself. RemoveFields can replace it with a fresh dictionary.
		/// </summary>
		private PdfCosDictionary m_catalog;
		private PdfFixedDocument m_document;
		/// <summary>
		/// Parsed fields. GenerateFields clears and refills this collection, RemoveFields clears
		/// it, and the import paths look fields up in it by full name.
		/// </summary>
		private PdfFieldCollection m_fields;
		private PdfCalculatedFieldCollection m_calculatedFields;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes new instance of PdfForm class.
		/// </summary>
		/// <param name="document">PdfFixedDocument this form belong to.</param>
		/// <param name="catalog">PdfCatalog containing AcroForm info.</param>
		internal PdfForm(PdfFixedDocument document, PdfCosDictionary catalog)
		{
			// The document supplies the pages that GenerateFields searches for widgets, and the ID
			// used for the identifiers in exported files.
			m_document = document;

			// The cast yields null when the catalog has no AcroForm entry or the entry is not a
			// dictionary. Both cases fall through to creating a new one.
			object tempObject = (catalog[PdfNames.AcroForm] as PdfCosDictionary);
			m_catalog = (tempObject != null) ? (PdfCosDictionary)tempObject : null;
			// When the catalog has no AcroForm dictionary, an empty one with an empty Fields array
			// is created and stored back into the catalog. This means m_catalog is never null
			// after construction, and later code can index Fields without a check.
			if (m_catalog == null)
			{
				m_catalog = new PdfCosDictionaryContainer();
				m_catalog[PdfNames.Fields] = new PdfCosArray();
				catalog[PdfNames.AcroForm] = m_catalog;
			}

			// Both collections receive this form as their owner, so they are tied to this instance
			// rather than to the document.
			m_fields = new PdfFieldCollection(this);
			m_calculatedFields = new PdfCalculatedFieldCollection(this);
		  m_formHash = new Dictionary<string, object>();

			// Starts from default fill options. The property setter rejects null, so this field is
			// never null.
			m_formFillOptions = new PdfFormFillOptions();
		}
		#endregion

		#region Internal Properties

		internal bool NeedsRegeneration { get; set; }

		internal Dictionary<string, object> FormTable
		{
			get { return m_formHash; }
			set { m_formHash = value; }
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets FormFillOptions.
		/// </summary>
		/// <remarks>
		/// FormFillOptions altering interactive form behavior when a form is filled.
		/// </remarks>
		public
		PdfFormFillOptions FormFillOptions
		{
			get { return m_formFillOptions; }
			set
			{
				// Null is refused here, so code that reads FormFillOptions never has to test for a
				// missing options object.
				if (value == null)
					throw new ArgumentNullException(ExceptionMessages.FormFillOptions);

				m_formFillOptions = value;
			}
		}

		/// <summary>
		/// Gets PdfCosDictionary associated with the object.
		/// </summary>
		/// <remarks>
		/// Internal property that allows accessing the underlying cos dictionary.
		/// </remarks>
		public
		PdfCosDictionary CosDictionary
		{
			// Returns whatever dictionary m_catalog holds now. After RemoveFields, a reference
			// obtained earlier still points to the old AcroForm dictionary, which is no longer in
			// the catalog.
			get { return m_catalog; }
			internal set { m_catalog = value; }
		}

		/// <summary>
		/// Gets PdfFixedDocument associated with the object.
		/// </summary>
		internal
		PdfFixedDocument Document
		{
			get { return m_document; }
		}

		/// <summary>
		/// Gets PdfFieldCollection which represents a collection of PdfField.
		/// </summary>
		public
		PdfFieldCollection Fields
		{
			get { return m_fields; }
		}

		/// <summary>
		/// Gets PdfCalculatedFieldCollection which represents a collection of calculated fields.
		/// </summary>
		public
		PdfCalculatedFieldCollection CalculatedFields
		{
			get { return m_calculatedFields; }
		}

		/// <summary>
		/// Gets or sets a flag specifying whether appearance (Appearance in PdfField) streams need to be regenerated.
		/// </summary>
		public
		bool NeedAppearances
		{
			// A missing NeedAppearances key reads as false. The setter always writes an explicit
			// boolean, even for false.
			get { return m_catalog.GetKeyValueAsBool(PdfNames.NeedAppearances, false); }
			set { m_catalog[PdfNames.NeedAppearances] = new PdfCosBoolean(value); }
		}

		#endregion

	  /// <summary>
	  /// Inserts a field's dictionary chain into the Fields tree. If a field with the same full
	  /// name already exists, only the widgets are merged: each new widget has its Field cleared
	  /// and is appended to the existing field's widgets. Otherwise field.Hierarchy is walked from
	  /// its first (outermost) entry, descending through Kids by matching T names. For example,
	  /// with hierarchy [A, B] and Fields holding A, index 0 finds A and moves into A.Kids. Index 1
	  /// then finds no B, so B gets Parent = A and is appended to A.Kids.
	  /// </summary>
	  internal void AddField(PdfField field, string fullName)
	  {
      PdfField nodeField = this.Fields[fullName];
      if (nodeField != null)
      {
        nodeField.EnsureWidgets();
        field.EnsureWidgets();
        for (int i = 0; i < field.Widgets.Count; i++)
        {
          field.Widgets[i].Field = null;
          nodeField.Widgets.Add(field.Widgets[i]);
        }
      }
      else
      {
        PdfCosDictionary parentNodeDictionary = null;
        PdfCosArray fieldsArray = (m_catalog[PdfNames.Fields] as PdfCosArray);

        List<PdfCosDictionary> hierarchyWork = field.Hierarchy;
        // The tree walk runs only when the outermost dictionary of the hierarchy is not already an
        // entry of the top-level Fields array.
        if (fieldsArray.IndexOf(hierarchyWork[0]) == -1)
        {
          for (int index = 0; index < hierarchyWork.Count; index++)
          {
            bool found = false;

            // Matching is by partial name (T) alone. A missing T compares as the empty string.
            string name = hierarchyWork[index].GetKeyValueAsString(PdfNames.T, "");
            for (int j = 0; j < fieldsArray.Length; j++)
            {
              PdfCosDictionary childNodeDictionary = fieldsArray[j] as PdfCosDictionary;

              if (childNodeDictionary != null)
              {
								string currentName = childNodeDictionary.GetKeyValueAsString(PdfNames.T, "");
								if (currentName == name)
                {
                  found = true;
                  parentNodeDictionary = childNodeDictionary;
                  // Descends one level. This becomes null when the matched node has no Kids array,
                  // which the checks below use to stop the walk.
                  fieldsArray = parentNodeDictionary[PdfNames.Kids] as PdfCosArray;
                  break;
                }
              }
            }

            if (found)
            {
              // find last field.
              if (index + 1 == hierarchyWork.Count)
              {
                PdfCosDictionary copyFrom = PdfFormTools.CloneDictionary(parentNodeDictionary);
                PdfFormTools.CloneDictionary(hierarchyWork[index]);
                PdfCosArray toCopyTo = parentNodeDictionary[PdfNames.Kids] as PdfCosArray;

                PdfCosArray array = hierarchyWork[index][PdfNames.Kids] as PdfCosArray;
                for (int j = 0; j < array.Length; j++)
                {
                  PdfCosDictionary childNodeDictionary = array[j] as PdfCosDictionary;
                  toCopyTo.Add(childNodeDictionary);
                  childNodeDictionary[PdfNames.Parent] = parentNodeDictionary;
                }
              }
              else if (fieldsArray == null)
              {
                // An intermediate node matched but has no Kids to descend into, so nothing is
                // inserted.
                return;
              }
            }
            else
            {
              // At the first level with no name match, the new node is linked under the last
              // matched node, or gets no parent when it is a new top-level entry. The walk then
              // ends, because this node carries its own descendants.
              if (parentNodeDictionary != null)
              {
                hierarchyWork[index][PdfNames.Parent] = parentNodeDictionary;
              }
              else
              {
                hierarchyWork[index][PdfNames.Parent] = null;
              }

              fieldsArray.Add(hierarchyWork[index]);
              return;
            }
          }
        }
      }
		}

		/// <summary>
		/// Unlinks a field dictionary from its parent's Kids, climbing upward while parents become
		/// empty. For example, with Fields [A], A.Kids [B] and B.Kids [C], removing C empties B, so
		/// B is removed from A. That empties A, and A's parent (the AcroForm dictionary set by
		/// GenerateFields) has no Kids, so A is removed from Fields.
		/// </summary>
		internal void RemoveField(PdfField field)
		{
			PdfCosDictionary copyTo = field.FieldDictionary;
			PdfCosDictionary parent = copyTo[PdfNames.Parent] as PdfCosDictionary;
			while (parent != null)
			{
				PdfCosArray kidsToCopyTo = parent[PdfNames.Kids] as PdfCosArray;
				// Stops at a parent without Kids, such as the AcroForm dictionary that
				// GenerateFields assigns as the Parent of top-level fields. copyTo still holds the
				// node, so it is removed from Fields below.
				if (kidsToCopyTo == null)
					break;

				copyTo[PdfNames.Parent] = null;

				kidsToCopyTo.Remove(copyTo);
				// Siblings remain, so the tree above stays intact and nothing is removed from the
				// top-level Fields array.
				if (kidsToCopyTo.Length > 0)
				{
					copyTo = null;
					break;
				}
				else
				{
					copyTo = parent;
					parent = copyTo[PdfNames.Parent] as PdfCosDictionary;
				}
			}
			if (copyTo != null)
				(CosDictionary[PdfNames.Fields] as PdfCosArray).Remove(copyTo);

		}


		/// <summary>
		/// Parses form fields.
		/// </summary>
		internal
		void GenerateFields()
		{
			// don't initialize if no form.
			if (m_catalog == null)
				return;

			// start from scratch.
			m_fields.Clear();

			// read from structure.
			PdfCosArray fields = (m_catalog[PdfNames.Fields] as PdfCosArray);

			// check fields correctness.
			for (int i = fields.Length - 1; i >= 0; i--)
			{
				// The loop runs backwards so that RemoveAt does not shift entries that have not
				// been visited yet. Entries that are not dictionaries are dropped from the Fields
				// array itself.
				PdfCosDictionary field = fields[i] as PdfCosDictionary;
				if (field != null)
				{
					// Top-level fields get the AcroForm dictionary as Parent. RemoveField relies
					// on this, because the climb stops at a parent with no Kids.
					field[PdfNames.Parent] = m_catalog;

					field.NeedFlush = false;
				}
				else
				{
					fields.RemoveAt(i);
				}
			}

			// parse and find additional properties.
			PdfFormTools.ParseFormFields(fields, m_fields, true);

			// apply widget annotation properties and find page where located.
			for (int i = 0; i < m_fields.Count; i++)
			{
				// For each widget, pages are searched in order for the one whose Annots array
				// holds the widget. A match is either the same dictionary object, or an indirect
				// reference carrying the widget container's object number.
				PdfField field = this.m_fields[i];

				// to be able to obtain from the widget.
				field.Form = this;

				for (int j = 0; j < field.Widgets.Count; j++)
				{
					int targetNumber = -1;
					for (int k = 0; k < m_document.Pages.Count; k++)
					{
						// A page's Annots may be stored as an inline array or as an indirect
						// reference. The reference is resolved through the file body before
						// searching.
						PdfCosDictionary pageContentStreams = m_document.Pages[k].ContentStreamContainer;
						PdfCosArray annotList = pageContentStreams[PdfNames.Annots] as PdfCosArray;
						if (annotList == null)
						{
							PdfCosIndirectReference anArray = pageContentStreams[PdfNames.Annots] as PdfCosIndirectReference;
							if (anArray != null)
							{
								annotList = m_document.FileStructure.FileBody.GetObject(anArray, m_document.FileStructure.BuildRegistry, true, "") as PdfCosArray;
							}
						}
						if (annotList != null)
						{
							if (annotList.IndexOf(field.Widgets[j].AnnotationDictionary) != -1)
							{
								targetNumber = k;
							}
							else
							{
								PdfCosDictionaryContainer container = field.Widgets[j].AnnotationDictionary as PdfCosDictionaryContainer;
								if (container != null)
								{
									PdfCosIndirectReference currentWidgetRef = null;
									for (int itemIndex = 0; itemIndex < annotList.Length; itemIndex++)
									{
										currentWidgetRef = annotList[itemIndex] as PdfCosIndirectReference;
										if (currentWidgetRef != null)
										{
											if (currentWidgetRef.ObjectNumber == container.ObjectNumber)
											{
												targetNumber = k;
											}
										}
									}
								}
							}
							// Stops at the first page that lists the widget, so a widget listed on
							// several pages is assigned to the lowest page index.
							if (targetNumber != -1)
								break;
						}
					}

					// A widget found on no page is not assigned to any page and keeps whatever
					// Page value it already had.
					if (targetNumber >= 0)
					{
						m_document.Pages[targetNumber].Fields.AssignWidgetToField(field);
						field.Widgets[j].Page = m_document.Pages[targetNumber];
					}
				}
			}

			// Walks the whole Fields tree with requireFlush false, which clears NeedFlush on every
			// field dictionary and its appearance dictionaries. A fresh random number is passed on
			// as the update number.
			fields = (m_catalog[PdfNames.Fields] as PdfCosArray);
			Dictionary<PdfCosDictionary, bool> used = new Dictionary<PdfCosDictionary, bool>();
			Random rnd = new Random();
			RemoveUnusedFields(fields, false, used, rnd.Next());
		}

		/// <summary>
		/// Delete all form data, page annotations are not deleted.
		/// </summary>
		internal
		void RemoveFields()
		{
			// Drops all parsed fields and installs a new AcroForm dictionary with an empty Fields
			// array in the document catalog. The old dictionary is detached from the catalog, and
			// page Annots arrays are not touched.
			m_fields.Clear();

			m_catalog = new PdfCosDictionaryContainer();
			m_catalog[PdfNames.Fields] = new PdfCosArray();

			m_document.FileStructure.Catalog[PdfNames.AcroForm] = m_catalog;
		}

		/// <summary>
		/// Despite the name, nothing is removed. The method walks the field tree depth first and
		/// sets NeedFlush to requireFlush on each field dictionary and on its AP/N dictionary, and
		/// calls UpdateFlushStateIfNew on the AP and N dictionaries. The used map guards against
		/// visiting any dictionary twice, which also ends the recursion if Kids arrays point back
		/// to an ancestor.
		/// </summary>
		internal
		void RemoveUnusedFields(PdfCosArray childFields, bool requireFlush, Dictionary<PdfCosDictionary, bool> used, int updateNumber)
		{
			for (int i = 0; i < childFields.Length; i++)
			{
				PdfCosDictionary childField = childFields[i] as PdfCosDictionary;
				if (childField != null)
				{
					if (!used.ContainsKey(childField))
					{
						childField.NeedFlush = requireFlush;
						used[childField] = true;

						PdfCosArray kids = childField[PdfNames.Kids] as PdfCosArray;
						if (kids != null)
						{
							RemoveUnusedFields(kids, requireFlush, used, updateNumber);
						}

						PdfCosDictionary AP = childField[PdfNames.AP] as PdfCosDictionary;
						if (AP != null)
						{
							AP.UpdateFlushStateIfNew(requireFlush, updateNumber);

							// Only the N entry of AP is handled. Other appearance entries keep
							// their flush state apart from what UpdateFlushStateIfNew does on AP
							// itself.
							PdfCosDictionary N = AP[PdfNames.N] as PdfCosDictionary;
							{
								if (N != null)
								{
									N.NeedFlush = requireFlush;
									N.UpdateFlushStateIfNew(requireFlush, updateNumber);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Imports form data from a file.
		/// </summary>
		/// <param name="fileName">File to import form data from.</param>
		/// <param name="dataFormat">Format to import data from.</param>
		public
		void ImportData(string fileName, PdfFormDataFormat dataFormat)
		{
			ImportData(fileName, dataFormat, PdfFormDataOptions.FormData);
		}

		/// <summary>
		/// Imports form data or annotations from a file.
		/// </summary>
		/// <param name="fileName">File to import form data from.</param>
		/// <param name="dataFormat">Format to import data from.</param>
		/// <param name="importDataOptions">Allows specifying form data or annotations to be imported.</param>
		public
		void ImportData(string fileName, PdfFormDataFormat dataFormat, PdfFormDataOptions importDataOptions)
		{
			FileStream fileStream = null;
			try
			{
				// The file is opened read-only and other readers may share it. The finally block
				// closes it whether or not the import throws, and the catch passes exceptions on
				// unchanged.
				fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);

				ImportData(fileStream, dataFormat, importDataOptions);
			}
			catch
			{
				throw;
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
		}

		/// <summary>
		/// Imports form data from a stream.
		/// </summary>
		/// <param name="stream">Stream to import form data from.</param>
		/// <param name="dataFormat">Format to import data from.</param>
		public
		void ImportData(Stream stream, PdfFormDataFormat dataFormat)
		{
			ImportData(stream, dataFormat, PdfFormDataOptions.FormData);
		}

		/// <summary>
		/// Imports form data or annotations from a stream.
		/// </summary>
		/// <param name="stream">Stream to read data from.</param>
		/// <param name="dataFormat">Format to import data from.</param>
		/// <param name="importDataOptions">Allows specifying form data or annotations to be imported.</param>
		public
		void ImportData(Stream stream, PdfFormDataFormat dataFormat, PdfFormDataOptions importDataOptions)
		{
			// The three format checks are independent. A format that matches none of them returns
			// without reading the stream or raising an error. The stream is not closed here, so
			// the caller keeps ownership of it.
			if (dataFormat == PdfFormDataFormat.FDF)
			{
				FdfParser fdfParser = FdfParser.Parse(stream);

				ImportFdf(fdfParser, importDataOptions);
			}

			if (dataFormat == PdfFormDataFormat.XFDF)
			{
				XfdfParser xfdfParser = XfdfParser.Parse(stream);

				ImportFdf(xfdfParser, importDataOptions);
			}

			if (dataFormat == PdfFormDataFormat.XML)
			{
				ImportXml(stream);
			}
		}

		internal
		void ImportFdf(FdfParser parser, PdfFormDataOptions importDataOptions)
		{
			// FormData and Annotations are flags tested separately, so a single call can import
			// both.
			if ((importDataOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
			{
				for (int i = 0; i < parser.Fields.Count; i++)
				{
					FdfParserField fdfField = parser.Fields[i];

					// Field names from the FDF are looked up as full names. Names with no matching
					// field are skipped.
					PdfField field = this.m_fields[fdfField.Field];
					if (field != null)
					{
						// An exception from one field's import is caught so that the remaining
						// fields are still imported.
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
				for (int i = 0; i < parser.Annotations.Count; i++)
				{
					PdfAnnotation annotation = parser.Annotations[i];

					// The page index comes from the Page key via AddKeyAsInt, with -1 as the
					// default. A negative index or one past the last page leaves the annotation
					// unattached.
					int pageNumber = annotation.AnnotationDictionary.AddKeyAsInt(PdfNames.Page, -1);
					if (pageNumber >= 0)
					{
						if (pageNumber < Document.Pages.Count)
						{
							// The Page key only carries the target page through the exchange file.
							// It is cleared before the annotation is added to that page's
							// annotations.
							annotation.AnnotationDictionary[PdfNames.Page] = null;
							Document.Pages[pageNumber].Annotations.Add(annotation);
						}
					}
				}
			}
		}

		internal
		void ImportFdf(XfdfParser parser, PdfFormDataOptions importDataOptions)
		{
			if ((importDataOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
			{
				// A parser without a fields section returns null here, in which case no field data
				// is imported.
				XfdfFieldCollection xfdfFields = parser.Fields;
				if (xfdfFields != null)
				{
					for (int i = 0; i < xfdfFields.Count; i++)
					{
						PdfField docField = this.m_fields[xfdfFields[i].Name];
						if (docField != null)
						{
							try
							{
								docField.ImportData(xfdfFields[i]);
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
				List<XmlNode> annotationNodes = parser.AnnotationNodes;
				if (annotationNodes != null)
				{
					// One name cache is shared by every annotation node in this import.
					XmlNameCache nameCache = new XmlNameCache();
					for (int i = 0; i < annotationNodes.Count; i++)
					{
						PdfAnnotation annotation = PdfAnnotation.CreateFromXfdf(annotationNodes[i], nameCache);

						int pageNumber = annotation.AnnotationDictionary.AddKeyAsInt(PdfNames.Page, -1);
						// Uses the same rule as FDF: the annotation is added only when its Page
						// key gives an existing page index, and the key is cleared first.
						if (pageNumber >= 0 && pageNumber < Document.Pages.Count)
						{
							annotation.AnnotationDictionary[PdfNames.Page] = null;
							Document.Pages[pageNumber].Annotations.Add(annotation);
						}
					}
				}
			}
		}

		private void ImportXml(Stream stream)
		{
			XmlDocument document = new XmlDocument();
			// The whole stream is loaded before the root check, so a wrong root is only detected
			// after parsing.
			document.Load(stream);

			// Only a document whose root element is named fields is accepted. Any other root
			// raises ArgumentException.
			if (document.Root.Name.Value != "fields")
				throw new ArgumentException(ExceptionMessages.XmlRootElementMustHaveValue);

			// Just set values.
			AddFields(document.Root.ChildNodes);
		}

		/// <summary>
		/// Each node's text content is taken as a single value. If the node has child elements
		/// named value, their contents become the value list instead and the node counts as a leaf.
		/// The full name is built by climbing ancestors up to the fields root and joining them with
		/// dots. For example, in fields/a/b/value=1, node b gets values ["1"] and the name "b", and
		/// the climb turns this into "a.b".
		/// </summary>
		private void AddFields(List<XmlNode> siblingNodes)
		{
			XmlName fullyQualifiedNameName = new XmlName(PdfXmlConstants.FullyQualifiedName);

			for (int nodeIndex = 0; nodeIndex < siblingNodes.Count; nodeIndex++)
			{
				bool hasValues = false;
				string value = siblingNodes[nodeIndex].Content;
				string[] values = new string[] { value };
				if (siblingNodes[nodeIndex].ChildNodes.Count > 0)
				{
					List<string> valuesList = new List<string>();
					for (int childIndex = 0; childIndex < siblingNodes[nodeIndex].ChildNodes.Count; childIndex++)
					{
						if (siblingNodes[nodeIndex].ChildNodes[childIndex].Name.LocalName == "value")
						{
							valuesList.Add(siblingNodes[nodeIndex].ChildNodes[childIndex].Content);
						}
					}
					if (valuesList.Count > 0)
					{
						values = valuesList.ToArray();
						hasValues = true;
					}
				}

				// Generate field name...
				XmlNode parentNode = siblingNodes[nodeIndex].ParentNode;
				// Only nodes with value children start the name from their own element name. Any
				// other node starts from the empty string and is named by its ancestors alone.
				string fullName = (hasValues) ? siblingNodes[nodeIndex].Name.LocalName : "";
				while (parentNode.Name.Value != "fields")
				{
					if (fullName.Length > 0)
						fullName = "." + fullName;

					// FQN check
					if (parentNode.Attributes.ContainsKey(fullyQualifiedNameName) == true)
					{
						fullName = parentNode.Attributes[fullyQualifiedNameName] + fullName;
					}
					else
					{
						fullName = parentNode.Name.Value + fullName;
					}
					parentNode = parentNode.ParentNode;
				}

				PdfField field = this.Fields[fullName];
				if (field != null)
				{
					try
					{
						// Import errors for one field are caught so that the rest of the document
						// is still processed.
						field.ImportData(values);
					}
					catch
					{
						
					}
				}

				// recursive branch processing.
				if (siblingNodes[nodeIndex].ChildNodes != null && hasValues == false)
				{
					AddFields(siblingNodes[nodeIndex].ChildNodes);
				}
			}
		}

		/// <summary>
		/// Exports form data to the specified file.
		/// </summary>
		/// <param name="fileName">The file to export the data to.</param>
		/// <param name="format">The format of exported data.</param>
		/// <param name="pdfFileName">Specifying the PDF document which values are exported from.</param>
		public
		void ExportData(string fileName, PdfFormDataFormat format, string pdfFileName)
		{
			ExportData(fileName, format, pdfFileName, PdfFormDataOptions.FormData);
		}

		/// <summary>
		/// Initializes an exported data file with a PDF-specific structure.
		/// </summary>
		/// <param name="fileName">The file to export the data to.</param>
		/// <param name="format">The format of exported data.</param>
		/// <param name="pdfFileName">Specifying the PDF document which values are exported from.</param>
		/// <param name="exportDataOptions">Allows specifying form data or annotations to be exported.</param>
		public
		void ExportData(string fileName, PdfFormDataFormat format, string pdfFileName, PdfFormDataOptions exportDataOptions)
		{
			FileStream fileStream = null;
			try
			{
				// FileMode.Create creates the file or truncates an existing one. No other handle
				// may share it during the write, and the finally block closes it even when the
				// export throws.
				fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);

				ExportData(fileStream, format, pdfFileName, exportDataOptions);
			}
			catch
			{
				throw;
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
		}

		/// <summary>
		/// Exports form data to the specified stream.
		/// </summary>
		/// <param name="stream">The stream to export the data to.</param>
		/// <param name="format">The format of exported data.</param>
		/// <param name="pdfFileName">Specifying the PDF document which values are exported from.</param>
		public
		void ExportData(Stream stream, PdfFormDataFormat format, string pdfFileName)
		{
			ExportData(stream, format, pdfFileName, PdfFormDataOptions.FormData);
		}

		/// <summary>
		/// Initializes an exported data file with a PDF-specific structure.
		/// </summary>
		/// <param name="stream">The stream to export the data to.</param>
		/// <param name="format">The format of exported data.</param>
		/// <param name="pdfFileName">Specifying the PDF document which values are exported from.</param>
		/// <param name="exportDataOptions">Allows specifying form data or annotations to be exported.</param>
		public
		void ExportData(Stream stream, PdfFormDataFormat format, string pdfFileName, PdfFormDataOptions exportDataOptions)
		{
			// The format checks are independent. An unmatched format writes nothing to the stream.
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
		/// Builds an FDF file with the PDF object writer. A single root container holds an FDF
		/// dictionary with the source file name and two identifiers generated from Document.ID with
		/// the arguments (0, 16) and (16, 16). Optional Fields and Annots arrays follow. The header
		/// is written first and the end-of-file marker last.
		/// </summary>
		private void ExportFdf(Stream stream, string pdfFileName, PdfFormDataOptions exportDataOptions)
		{
			// fdf inside has the same structure as regular pdf.
			PdfLexicalWriter writer = new PdfLexicalWriter(1, stream, new PdfBinaryFileStructureBuilder(), false);
			writer.ObjectOffsets = new long[2];
			PdfFileStructure.Write(stream, PdfFileSpecificationConstants.FileStreamVersion);

			long objectNumber = 1;

			PdfCosDictionaryContainer container = new PdfCosDictionaryContainer();
			// The root container is numbered first, so it takes the starting number 1.
			// AssignObjectNumber returns the next number to use, which is why the last number in
			// use is objectNumber - 1 later.
			objectNumber = container.AssignObjectNumber(writer, objectNumber);

			PdfCosDictionary fdfDictionary = new PdfCosDictionary();
			container[PdfNames.FDF] = fdfDictionary;

			fdfDictionary[PdfNames.F] = new PdfCosString(pdfFileName);

			PdfCosArray identificationArray = new PdfCosArray();
			PdfCosRawObject uniqueID1 = new PdfCosRawObject(PdfUniqueIdTools.GenerateUniqueID(this.Document.ID, 0, 16));
			identificationArray.Add(uniqueID1);

			PdfCosRawObject uniqueID2 = new PdfCosRawObject(PdfUniqueIdTools.GenerateUniqueID(this.Document.ID, 16, 16));
			identificationArray.Add(uniqueID2);

			fdfDictionary[PdfNames.ID] = identificationArray;

			if ((exportDataOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
			{
				PdfCosArray fdfFields = new PdfCosArray();
				fdfDictionary[PdfNames.Fields] = fdfFields;

				PdfCosArray fields = (CosDictionary[PdfNames.Fields] as PdfCosArray);
				if (fields != null)
				{
					for (int i = 0; i < fields.Length; i++)
					{
						PdfCosDictionary field = fields[i] as PdfCosDictionary;
						// Only T, Kids and V are carried over from each field into the FDF copy.
						ExportFdfField(fdfFields, field);
					}
				}
			}

			if ((exportDataOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
			{
				PdfCosArray fdfAnnotations = new PdfCosArray();
				fdfDictionary[PdfNames.Annots] = fdfAnnotations;

				for (int i = 0; i < Document.Pages.Count; i++)
				{
					PdfPage page = Document.Pages[i];
					for (int j = 0; j < page.Annotations.Count; j++)
					{
						PdfAnnotation annotation = page.Annotations[j];

						PdfCosDictionary annotationDictionary = annotation.AnnotationDictionary;

						// Only annotations whose Subtype is outside the six listed names are
						// exported. Widgets are among the excluded ones, so form fields never
						// appear in Annots.
						string subType = annotationDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
						// exclude options with no specific appearances.
						if (subType != "Link"
						 && subType != "Popup"
						 && subType != "Text"
						 && subType != "FileAttachment"
						 && subType != "Widget"
						 && subType != "Unknown")
						{
							// The annotation is cloned so that clearing P and adding Page does not
							// alter the dictionary the page still uses. The page index written
							// here is what ImportFdf reads back to place the annotation.
							annotationDictionary = annotation.AnnotationDictionary.CloneContainer() as PdfCosDictionary;
							annotationDictionary[PdfNames.P] = null;
							annotationDictionary[PdfNames.Page] = new PdfCosNumber(i);
							fdfAnnotations.Add(annotationDictionary);
						}
					}
				}
			}

			// Every indirect object reachable from the container is numbered in a first pass
			// before any object is written. A reference written into one object can therefore name
			// an object that is written later.
			Dictionary<PdfCosIndirectObjectContainer, bool> indirectObjects = StoreUtils.GetIndirectObjects(container);
			foreach (KeyValuePair<PdfCosIndirectObjectContainer, bool> cosObjectPair in indirectObjects)
			{
				objectNumber = cosObjectPair.Key.AssignObjectNumber(writer, objectNumber);
			}

			writer.SetLastObjectNumber(objectNumber - 1);

			foreach (KeyValuePair<PdfCosIndirectObjectContainer, bool> cosObjectPair in indirectObjects)
			{
				cosObjectPair.Key.Write(writer, cosObjectPair.Key.Number);
			}

			PdfFileStructure.Write(stream, PdfFileSpecificationConstants.EofMarker);

			// flush stream.
			stream.Flush();
		}

		/// <summary>
		/// Nodes without a T entry are skipped together with their whole subtree. For the rest, the
		/// FDF node receives T, V when present, and recursively exported Kids.
		/// </summary>
		private
		void ExportFdfField(PdfCosArray fdfFields, PdfCosDictionary field)
		{
			PdfCosObject t = field[PdfNames.T];
			if (t != null)
			{
				PdfCosDictionary fdfField = new PdfCosDictionary();
				fdfField[PdfNames.T] = t;

				PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;
				if (kids != null)
				{
					PdfCosArray fdfKids = new PdfCosArray();
					fdfField[PdfNames.Kids] = fdfKids;

					for (int i = 0; i < kids.Length; i++)
					{
						PdfCosDictionary kid = kids[i] as PdfCosDictionary;
						ExportFdfField(fdfKids, kid);
					}
				}

				if (field[PdfNames.V] != null)
				{
					fdfField[PdfNames.V] = field[PdfNames.V];
				}

				fdfFields.Add(fdfField);
			}
		}

		private
		void ExportXfdf(Stream stream, string pdfFileName, PdfFormDataOptions exportDataOptions)
		{
			// The writer is flushed but not disposed, so the stream stays open for the caller.
			// Kids are written before values in each field element.
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = System.Text.Encoding.UTF8;
			XmlWriter writer = XmlWriter.Create(stream, settings);

			writer.WriteStartDocument();
			writer.WriteStartElement("", "xfdf", "http://ns.adobe.com/xfdf/");
			writer.WriteAttributeString("xmlns", "http://ns.adobe.com/xfdf/");

			writer.WriteStartElement("f");
			writer.WriteAttributeString("href", pdfFileName);
			writer.WriteEndElement();

			// Fill in unique id values.
			writer.WriteStartElement("ids");
			string uniqueID1 = PdfUniqueIdTools.GenerateUniqueID(this.Document.ID, 0, 16);
			// Drops the first and last characters of the generated identifier and keeps only the
			// inner text for the attribute. The FDF path writes the same string unchanged as a raw
			// object.
			uniqueID1 = uniqueID1.Substring(1, uniqueID1.Length - 2);
			writer.WriteAttributeString("original", uniqueID1);

			string uniqueID2 = PdfUniqueIdTools.GenerateUniqueID(this.Document.ID, 16, 16);
			uniqueID2 = uniqueID2.Substring(1, uniqueID2.Length - 2);
			writer.WriteAttributeString("modified", uniqueID2);
			writer.WriteEndElement();

			if ((exportDataOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
			{
				writer.WriteStartElement("fields");
				PdfCosArray fields = (CosDictionary[PdfNames.Fields] as PdfCosArray);
				if (fields != null)
				{
					for (int i = 0; i < fields.Length; i++)
					{
						PdfCosDictionary field = fields[i] as PdfCosDictionary;
						ExportXfdf(writer, field);
					}
				}
				writer.WriteEndElement();
			}

			if ((exportDataOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
			{
				writer.WriteStartElement("annots");
				for (int i = 0; i < Document.Pages.Count; i++)
				{
					PdfPage page = Document.Pages[i];
					for (int j = 0; j < page.Annotations.Count; j++)
					{
						page.Annotations[j].Export(writer, i);
					}
				}
				writer.WriteEndElement();
			}

			writer.WriteEndElement();

			writer.Flush();
		}

		/// <summary>
		/// A field element is written when the node has a name or Kids. A nameless node with Kids
		/// gets an empty name attribute. An array V becomes one value element per item using
		/// ToString. A non-empty scalar V becomes a single value element.
		/// </summary>
		private void ExportXfdf(XmlWriter writer, PdfCosDictionary field)
		{
			string fieldName = field.GetKeyValueAsString(PdfNames.T, "");
			string fieldValue = field.GetKeyValueAsString(PdfNames.V, "");
			PdfCosArray values = field[PdfNames.V] as PdfCosArray;
			PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;

			if (fieldName != "" || kids != null)
			{
				writer.WriteStartElement("field");
				writer.WriteAttributeString("name", fieldName);

				if (kids != null)
				{
					for (int i = 0; i < kids.Length; i++)
					{
						PdfCosDictionary kid = kids[i] as PdfCosDictionary;
						ExportXfdf(writer, kid);
					}
				}

				if (values != null)
				{
					for (int i = 0; i < values.Length; i++)
					{
						writer.WriteStartElement("value");
						writer.WriteString(values[i].ToString());
						writer.WriteEndElement();
					}
				}
				else if (fieldValue != "")
				{
					writer.WriteStartElement("value");

					// A V that renders with a leading slash is a name object. The slash is dropped
					// and the rest is converted with PdfToUnicodeConversion before writing.
					if (fieldValue.StartsWith("/"))
					{
						fieldValue = fieldValue.Substring(1);
						fieldValue = PdfTextTools.PdfToUnicodeConversion(fieldValue);
					}

					writer.WriteString(fieldValue);
					writer.WriteEndElement();
				}

				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Writes the plain XML layout that ImportXml reads back. There is a fields root with one
		/// element per named field, nested the same way as Kids.
		/// </summary>
		private
		void ExportXml(Stream stream)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = System.Text.Encoding.UTF8;
			XmlWriter writer = XmlWriter.Create(stream, settings);

			writer.WriteStartDocument();
			writer.WriteStartElement("fields");
			writer.WriteAttributeString("xfdf", "http://www.dratebex.com/pdf-form-data", "xmlns");

			PdfCosArray fields = (CosDictionary[PdfNames.Fields] as PdfCosArray);
			if (fields != null)
			{
				for (int i = 0; i < fields.Length; i++)
				{
					PdfCosDictionary field = fields[i] as PdfCosDictionary;
					ExportXml(writer, field);
				}
			}

			writer.WriteEndElement();

			writer.Flush();
		}

		/// <summary>
		/// Nodes with an empty T are skipped with their subtree. An array V is written as value
		/// children, while a scalar V becomes the element's text directly, which AddFields reads
		/// back from Content.
		/// </summary>
		private
		void ExportXml(XmlWriter writer, PdfCosDictionary field)
		{
			string fieldName = field.GetKeyValueAsString(PdfNames.T, "");
			string fieldValue = field.GetKeyValueAsString(PdfNames.V, "");
			PdfCosArray values = field[PdfNames.V] as PdfCosArray;
			PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;

			if (fieldName != "")
			{
				// Field names that are not usable as element names are replaced. For example, "1st
				// Name" becomes "stName", and a name with no letters left, such as "123", is
				// written as a field element. In both cases the raw name is kept in an attribute
				// named original.
				string correctFieldName = FixXmlFieldName(fieldName);

				if (correctFieldName != fieldName)
				{
					if (correctFieldName == "")
					{
						writer.WriteStartElement("field");
						writer.WriteAttributeString("original", "xmlns", fieldName);
					}
					else
					{
						writer.WriteStartElement(correctFieldName);
						writer.WriteAttributeString("original", "xmlns", fieldName);
					}
				}
				else
				{
					writer.WriteStartElement(fieldName);
				}

				if (kids != null)
				{
					for (int i = 0; i < kids.Length; i++)
					{
						PdfCosDictionary kid = kids[i] as PdfCosDictionary;
						ExportXml(writer, kid);
					}
				}

				if (values != null)
				{
					for (int i = 0; i < values.Length; i++)
					{
						writer.WriteStartElement("value");
						writer.WriteString(values[i].ToString());
						writer.WriteEndElement();
					}
				}
				else if (fieldValue != "")
				{
					if (fieldValue.StartsWith("/"))
					{
						fieldValue = fieldValue.Substring(1);
						fieldValue = PdfTextTools.PdfToUnicodeConversion(fieldValue);
					}
					writer.WriteString(fieldValue);
				}

				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Drops leading digits, then keeps only characters for which char.IsLetterOrDigit is true,
		/// including non-ASCII letters. Dots, underscores and hyphens are removed as well. An empty
		/// input or one made only of digits and symbols returns the empty string.
		/// </summary>
		private
		string FixXmlFieldName(string fieldName)
		{
			StringBuilder filtered = new StringBuilder();

			// does not start with numbers.
			int count = 0;
			while (count < fieldName.Length)
			{
				if (!char.IsDigit(fieldName[count]))
					break;

				count++;
			}

			// no spaces, no specific symbols.
			while (count < fieldName.Length)
			{
				if (char.IsLetterOrDigit(fieldName[count]))
				{
					filtered.Append(fieldName[count]);
				}

				count++;
			}

			return filtered.ToString();
		}

		/// <summary>
		/// Flatten form fields to page contents and removes them.
		/// </summary>
		public
		void FlattenFields()
		{
			// Each page removes its form fields with removeButtons set to false. RemoveFields then
			// replaces the AcroForm dictionary and clears the parsed fields after all pages are
			// done.
			bool removeButtons = false;
			for (int i = 0; i < m_document.Pages.Count; i++)
			{
				m_document.Pages[i].RemoveFormFields(removeButtons);
			}

			this.RemoveFields();
		}

		/// <summary>
		/// Flatten form field to the page contents and remove it.
		/// </summary>
		public
		void FlattenField(PdfField field)
		{
			// A null structure element is passed on to each widget's Flatten.
			FlattenField(field, null);
		}

		/// <summary>
		/// Flatten form field to the page contents and remove it.
		/// </summary>
		public
		void FlattenField(PdfField field, PdfStructureElement structureElement)
		{
			// Widgets are visited from last to first, so the indexes still to be visited stay
			// valid if Flatten removes a widget from field.Widgets. Unlike FlattenFields, this
			// does not reset the AcroForm dictionary.
			for (int i = field.Widgets.Count - 1; i >= 0; i--)
			{
				field.Widgets[i].Flatten(structureElement);
			}
		}
	}
}
