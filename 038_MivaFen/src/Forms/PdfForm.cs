/*
 * Connects a document's AcroForm dictionary to an in-memory field collection and moves form data
 * in and out of it. The constructor finds or creates the AcroForm with a Fields array and stores
 * it in the catalog. ListDatabase rebuilds the field collection from that array and attaches each
 * widget to the page whose annotation array holds it; DisconnectCommand and DisconnectPlugin add
 * nodes to and remove nodes from the field tree. ImportData reads FDF, XFDF or XML and gives
 * values to fields found by full name, while ExportData walks the same tree to write those
 * formats. FlattenFields flattens every page and then replaces the AcroForm with an empty one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using XmlWriter = System.Xml.XmlWriter;
using XmlWriterSettings = System.Xml.XmlWriterSettings;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Xml;
using MivaFen.Xamarin.Mac;
using MivaFen.Annotations;
using MivaFen.LogicalStructure;

namespace MivaFen.Forms
{
	/// <summary>
	/// Manages relationship between PDF fields and their widgets.
	/// </summary>
	public class PdfForm
	{
		/// <summary>
		/// Exposed through ConnectActivity; nothing in this class reads it.
		/// </summary>
		private bool m_CacheDocumentForms;
		/// <summary>
		/// Created empty by the constructor and exposed through ProcessLine; this class does not
		/// otherwise read or fill it.
		/// </summary>
		private Dictionary <string, object> m_fieldCache;
		private PdfFormFillOptions m_formFillOptions;
		/// <summary>
		/// The live AcroForm dictionary, which every field walk reads its Fields array from.
		/// PrintActivity replaces it with a new, empty one.
		/// </summary>
		private PdfCosDictionary m_acroForm;
		private PdfFixedDocument m_doc;
		private PdfFieldCollection m_pdfFields;
		private PdfCalculatedFieldCollection m_pdfCalculatedFields;

		internal PdfForm (PdfFixedDocument doc, PdfCosDictionary docCatalog)
		{
			m_doc = doc;
			// The as-cast yields null when the catalog has no such entry or it is not a
			// dictionary; both cases fall into the creation branch below.
			m_acroForm = docCatalog [PdfNames.AcroForm] as PdfCosDictionary;
			if (m_acroForm == null) {
				// A new AcroForm gets an empty Fields array because later code casts that entry to
				// an array and indexes it without a null check. It is also stored back into the
				// catalog so the document refers to it.
				m_acroForm = new MivaFen.Core.Cos.PdfCosDictionaryContainer ();
				m_acroForm [PdfNames.Fields] = new PdfCosArray ();
				docCatalog [PdfNames.AcroForm] = m_acroForm;
			}

			m_pdfFields = new PdfFieldCollection (this);
			m_pdfCalculatedFields = new PdfCalculatedFieldCollection (this);
			m_fieldCache = new Dictionary<string, object> ();

			m_formFillOptions = new PdfFormFillOptions ();
		}

		internal bool ConnectActivity
		{
			get { return m_CacheDocumentForms; }
			set { m_CacheDocumentForms = value; }
		}

		internal Dictionary <string, object> ProcessLine
		{
			get { return m_fieldCache; }
			set { m_fieldCache = value; }
		}

		/// <summary>
		/// Gets or sets the form fill options.
		/// </summary>
		public PdfFormFillOptions FormFillOptions
		{
			get { return m_formFillOptions; }
			set
			{
				// Rejecting null means every reader of FormFillOptions can rely on a non-null
				// value.
				if (value == null)
					throw new ArgumentNullException (FileCollection.DetachQueue (136916));

				m_formFillOptions = value;
			}
		}

		/// <summary>
		/// Gets AcroForm.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get { return m_acroForm; }
			// Setting this only swaps the dictionary this form uses; the catalog entry is not
			// changed here.
			internal set { m_acroForm = value; }
		}

		internal PdfFixedDocument BuildActivity
		{
			get { return m_doc; }
		}

		/// <summary>
		/// Gets this forms <see cref="PdfField"/> collection.
		/// </summary>
		public PdfFieldCollection Fields
		{
			get { return m_pdfFields; }
		}

		/// <summary>
		/// Gets this forms <see cref="PdfCalculatedField"/> collection.
		/// </summary>
		public PdfCalculatedFieldCollection CalculatedFields
		{
			get { return m_pdfCalculatedFields; }
		}

		/// <summary>
		/// This flag indicates to the viewer application that it must construct appearance streams for form fields as they become visible.
		/// </summary>
		public bool NeedAppearances
		{
			// A missing key reads as false.
			get { return m_acroForm.GetKeyValueAsBool (PdfNames.NeedAppearances, false); }
			// Writing false stores an explicit boolean object; the key is not removed.
			set { m_acroForm [PdfNames.NeedAppearances] = new PdfCosBoolean (value); }
		}

		/// <summary>
		/// Adds a field to the form. If a field with the same full name exists, the new field's
		/// widgets move to it. Otherwise the field's node chain is matched level by level against
		/// the tree. Example: the tree holds a with kid b, and the new field has nodes [a', c]. At
		/// i=0, a' matches a, so parent becomes a and kids becomes a's Kids. At i=1, c is not
		/// found, so c gets Parent a and is appended to a's Kids.
		/// </summary>
		internal void DisconnectCommand (PdfField field, string fieldName)
		{
			PdfField originalField;

			if (m_pdfFields[fieldName] != null)
			{
				// Merge by name: both fields get CloseResource, then each widget is detached from
				// the new field (Field = null) before it is added to the existing one.
				originalField = m_pdfFields[fieldName];
				originalField.CloseResource ();
				field.CloseResource ();

				for (int i = 0; i < field.Widgets.Count; i++)
				{
					field.Widgets[i].Field = null;
					originalField.Widgets.Add (field.Widgets[i]);
				}
			}
			else
			{
				PdfCosDictionary parent = null;
				PdfCosArray kids = m_acroForm[PdfNames.Fields] as PdfCosArray;
				List<PdfCosDictionary> fieldNodes = field.EnableMemory;

				// If the first node of the chain is already a top-level entry in Fields, nothing
				// is inserted. fieldNodes must hold at least one node.
				if (kids.IndexOf (fieldNodes[0]) == -1)
				{
					for (int i = 0; i < fieldNodes.Count; i++)
					{
						bool found = false;
						// Levels are matched by comparing the string each node yields from
						// AddDomain under the same key, with an empty string when the key is
						// absent.
						string curFieldTName = fieldNodes[i].AddDomain (FileCollection.DetachQueue (24228), "");

						for (int j = 0; j < kids.Length; j++)
						{
							PdfCosDictionary curKidNode = kids[j] as PdfCosDictionary;

							if (curKidNode != null)
							{
								string curKidNodeTName = curKidNode.AddDomain (FileCollection.DetachQueue (24228), "");

								if (curKidNodeTName == curFieldTName)
								{
									found = true;
									parent = curKidNode;
									// Descend one level: later nodes of the chain are searched
									// among the matched node's Kids.
									kids = parent[PdfNames.Kids] as PdfCosArray;
									break;
								}
							}
						}

						if (found)
						{
							// The last node matched an existing node, so its children are merged
							// into that node. Each child gets the existing node as Parent, and the
							// new node's Kids array must be present because it is read without a
							// check.
							if ((i + 1) == fieldNodes.Count)
							{
								WindowScope.GeneratePlugin (parent);

								PdfCosDictionary fieldDict = WindowScope.GeneratePlugin (fieldNodes[i]);

								PdfCosArray children = parent[PdfNames.Kids] as PdfCosArray;
								PdfCosArray kidChildren = fieldNodes[i][PdfNames.Kids] as PdfCosArray;
								for (int j = 0; j < kidChildren.Length; j++)
								{
									PdfCosDictionary kidChildrenDict = kidChildren[j] as PdfCosDictionary;
									children.Add (kidChildrenDict);
									kidChildrenDict[PdfNames.Parent] = parent;
								}
							}
							else if (kids == null)
								return;
						}
						else
						{
							// First unmatched level: node i is attached here with the current
							// parent, or with no parent at top level, and the walk ends.
							if (parent != null)
								fieldNodes[i][PdfNames.Parent] = parent;
							else
								fieldNodes[i][PdfNames.Parent] = null;

							kids.Add (fieldNodes[i]);
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes a field's node from the tree and prunes ancestors that become empty. Example:
		/// top-level a holds only b, and b holds only the leaf. The leaf is removed from b's Kids,
		/// which is now empty, so b is removed from a's Kids, and then a is removed from Fields.
		/// </summary>
		internal void DisconnectPlugin (PdfField field)
		{
			PdfCosDictionary widget = field.AllocateResource;
			PdfCosDictionary widgetParent = widget[PdfNames.Parent] as PdfCosDictionary;

			while (widgetParent != null)
			{
				PdfCosArray widgetParentKids = widgetParent[PdfNames.Kids] as PdfCosArray;
				// A parent without a Kids array ends the climb. Top-level nodes reach this point,
				// because ListDatabase points their Parent at the AcroForm, which keeps its list
				// under Fields. The current node is then removed from Fields below.
				if (widgetParentKids == null)
					break;

				widget[PdfNames.Parent] = null;
				widgetParentKids.Remove (widget);

				// The parent still has other children, so it stays, and there is nothing left to
				// remove from Fields.
				if (widgetParentKids.Length > 0)
				{
					widget = null;
					break;
				}

				widget = widgetParent;
				widgetParent = widget[PdfNames.Parent] as PdfCosDictionary;
			}

			// widget is non-null only when the climb ran out of ancestors, so that node is treated
			// as a top-level entry in Fields.
			if (widget != null)
			{
				PdfCosArray formFields = CosDictionary[PdfNames.Fields] as PdfCosArray;
				formFields.Remove (widget);
			}
		}

		/// <summary>
		/// Rebuilds m_pdfFields from the AcroForm's Fields array, assigns each widget to a page,
		/// and resets the flags of the whole tree through TestStub.
		/// </summary>
		internal void ListDatabase ()
		{
			if (m_acroForm == null)
				return;

			m_pdfFields.Clear ();
			PdfCosArray formFields = m_acroForm[PdfNames.Fields] as PdfCosArray;

			// Walking backwards lets RemoveAt drop non-dictionary entries without shifting the
			// entries still to be visited.
			for (int i = formFields.Length - 1; i >= 0; i--)
			{
				PdfCosDictionary field = formFields[i] as PdfCosDictionary;

				if (field != null)
				{
					// Top-level nodes get the AcroForm as Parent; DisconnectPlugin depends on this
					// to stop its upward climb.
					field[PdfNames.Parent] = m_acroForm;
					field.ShowAspect = false;
				}
				else
				{
					formFields.RemoveAt (i);
				}
			}

			// After this call, m_pdfFields is read as the filled collection, and each field is
			// bound to this form.
			WindowScope.ChangeNode (formFields, m_pdfFields, true);

			for (int i = 0; i < m_pdfFields.Count; i++)
			{
				PdfField field = m_pdfFields[i];
				field.Form = this;
				for (int j = 0; j < field.Widgets.Count; j++)
				{
					int page = -1;

					// Pages are scanned in order and the first page that holds the widget wins. A
					// widget found on no page keeps page = -1 and gets no Page.
					for (int k = 0; k < m_doc.Pages.Count; k++)
					{
						PdfCosDictionary pageContainer = m_doc.Pages[k].ContentStreamContainer;
						PdfCosArray annots = pageContainer[PdfNames.Annots] as PdfCosArray;

						if (annots == null)
						{
							// Annots may be stored as an indirect reference instead of an inline
							// array. It is resolved through the document's NavigateConnection
							// before searching.
							PdfCosIndirectReference annotsRef = pageContainer[PdfNames.Annots] as PdfCosIndirectReference;
							if (annotsRef != null)
							{
								annots = m_doc.TestAssistant.NavigateConnection.FormatTeltanex (annotsRef, m_doc.TestAssistant.NavigateConnection.DeleteXmlFile, true, "") as PdfCosArray;
							}
						}

						if (annots != null)
						{
							// The widget dictionary is looked for by identity first. Failing that,
							// each indirect reference's ObjectNumber is compared with the widget's
							// AddProcess value, which needs the widget to be a
							// PdfCosDictionaryContainer.
							if (annots.IndexOf (field.Widgets[j].DetachDialog) != -1)
								page = k;
							else
							{
								MivaFen.Core.Cos.PdfCosDictionaryContainer widget = field.Widgets[j].DetachDialog as MivaFen.Core.Cos.PdfCosDictionaryContainer;

								if (widget != null)
								{
									PdfCosIndirectReference widgetRef = null;

									for (int widx = 0; widx < annots.Length; widx ++)
									{
										widgetRef = annots[widx] as PdfCosIndirectReference;

										if (widgetRef != null)
										{
											if (widgetRef.ObjectNumber == widget.AddProcess)
											page = k;
										}
									}
								}
							}

							if (page != -1)
								break;
						}
					}

					if (page >= 0)
					{
						// The field is registered with the page's field list, and the widget
						// records its page.
						m_doc.Pages[page].Fields.ConnectActivity (field);
						field.Widgets[j].Page = m_doc.Pages[page];
					}
				}
			}

			formFields = m_acroForm[PdfNames.Fields] as PdfCosArray;

			var processedFields = new Dictionary<PdfCosDictionary, bool>();
			var rnd = new Random ();
			// A fresh visited map and readOnly = false are passed. The random value is handed
			// unchanged to every Allocate call in the walk.
			TestStub (formFields, false, processedFields, rnd.Next ());
		}

		/// <summary>
		/// Clears the field collection and installs an empty AcroForm, with an empty Fields array,
		/// in the catalog. The old field dictionaries are no longer reachable through AcroForm, and
		/// page annotations are not touched here.
		/// </summary>
		internal void PrintActivity ()
		{
			// clear m_pdfFields
			m_pdfFields.Clear ();

			m_acroForm = new MivaFen.Core.Cos.PdfCosDictionaryContainer ();
			m_acroForm [PdfNames.Fields] = new PdfCosArray ();
			m_doc.TestAssistant.AllocateReference[PdfNames.AcroForm] = m_acroForm;
		}

		/// <summary>
		/// Recursive walk over a field array. processedFields guards against any dictionary reached
		/// twice through Kids. Each node gets ShowAspect = readOnly, its Kids are visited first,
		/// and then its AP dictionary and that dictionary's N entry are passed to Allocate.
		/// </summary>
		internal void TestStub (PdfCosArray formFields, bool readOnly, Dictionary <PdfCosDictionary, bool> processedFields, int domainColorMode)
		{
			for (int i = 0; i < formFields.Length; i++)
			{
				PdfCosDictionary field = formFields[i] as PdfCosDictionary;
				if (field != null)
				{
					if (!processedFields.ContainsKey (field))
					{
						field.ShowAspect = readOnly;
						processedFields[field] = true;

						PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;
						if (kids != null)
						{
							TestStub (kids, readOnly, processedFields, domainColorMode);
						}

						PdfCosDictionary appearanceStates = field[PdfNames.AP] as PdfCosDictionary;
						if (appearanceStates != null)
						{
							appearanceStates.Allocate (readOnly, domainColorMode);

							PdfCosDictionary normalAppearance = appearanceStates[PdfNames.N] as PdfCosDictionary;
							if (normalAppearance != null)
							{
								normalAppearance.ShowAspect = readOnly;
								normalAppearance.Allocate (readOnly, domainColorMode);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Imports the form data from the file.
		/// </summary>
		/// <param name="fileName">File name</param>
		/// <param name="dataFormat">Format data format</param>
		public void ImportData (string fileName, PdfFormDataFormat dataFormat)
		{
			// The short overloads import field values only, without annotations.
			ImportData (fileName, dataFormat, PdfFormDataOptions.FormData);
		}

		/// <summary>
		/// Imports data from the file.
		/// </summary>
		/// <param name="fileName">File name</param>
		/// <param name="dataFormat">Format data format</param>
		/// <param name="importDataOptions">Import data <see cref="PdfFormDataOptions"/></param>
		public void ImportData (string fileName, PdfFormDataFormat dataFormat, PdfFormDataOptions importDataOptions)
		{
			FileStream stream = null;
			try
			{
				// The file is opened read-only and shared for reading. The finally block closes it
				// whether the import succeeds or throws, and the exception still propagates.
				stream = new FileStream (fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				ImportData (stream, dataFormat, importDataOptions);
			}
			catch { throw; }
			finally
			{
				if (stream != null)
					stream.Close ();
			}
		}

		/// <summary>
		/// Imports data from the stream.
		/// </summary>
		/// <param name="stream">Stream</param>
		/// <param name="dataFormat">Format data format</param>
		public void ImportData (Stream stream, PdfFormDataFormat dataFormat)
		{
			ImportData (stream, dataFormat, PdfFormDataOptions.FormData);
		}

		/// <summary>
		/// Imports data from the stream.
		/// </summary>
		/// <param name="stream">Stream</param>
		/// <param name="dataFormat">Format data format</param>
		/// <param name="importDataOptions">Import data <see cref="PdfFormDataOptions"/></param>
		public void ImportData (Stream stream, PdfFormDataFormat dataFormat, PdfFormDataOptions importDataOptions)
		{
			// The three format checks are independent; a format matching none of them imports
			// nothing and raises no error.
			if (dataFormat == PdfFormDataFormat.FDF)
			{
				ActionStack formData = ActionStack.BuildActivity (stream);
				ToggleForm (formData, importDataOptions);
			}

			if (dataFormat == PdfFormDataFormat.XFDF)
			{
				ClientSite formData = ClientSite.DisconnectCommand (stream);
				ToggleForm (formData, importDataOptions);
			}

			if (dataFormat == PdfFormDataFormat.XML)
			{
				// The XML path ignores importDataOptions and takes field values only.
				AllocateResource (stream);
			}
		}

		/// <summary>
		/// Applies parsed FDF data. The options are flags, so field values and annotations can both
		/// be imported in one call.
		/// </summary>
		internal void ToggleForm (ActionStack formData, PdfFormDataOptions importFormOptions)
		{
			if ((importFormOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
			{
				for (int i = 0; i < formData.ChangeNode.Count; i++)
				{
					BookmarkStack fd = formData.ChangeNode[i];
					// Each entry is looked up by full field name, and names with no matching field
					// are skipped. An exception thrown while one field takes its value is
					// swallowed, so the remaining entries are still applied.
					PdfField field = m_pdfFields[fd.DisconnectCommand];

					if (field != null)
					{
						try
						{
							field.PrintActivity (fd);
						}
						catch
						{ }
					}
				}
			}

			if ((importFormOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
			{
				for (int i = 0; i < formData.PrintServer.Count; i++)
				{
					PdfAnnotation annotation = formData.PrintServer[i];
					// The target page comes from the annotation's Page entry, which the FDF export
					// writes as a zero-based index. Example: with 3 pages, 2 adds the annotation
					// to the last page, while 5 or a missing entry (-1) drops it. Page is cleared
					// before the annotation is added.
					int page = annotation.DetachDialog.OrderStub (PdfNames.Page, -1);
					if (page >= 0)
                    {
						if (page < m_doc.Pages.Count)
                        {
							annotation.DetachDialog[PdfNames.Page] = null;
							m_doc.Pages[page].Annotations.Add (annotation);
						}
					}
				}
			}
		}

		/// <summary>
		/// XFDF counterpart of the method above. Field entries are matched by name through
		/// PrintDockingPane, and annotations are built from XML nodes sharing one name cache.
		/// </summary>
		internal void ToggleForm (ClientSite formData, PdfFormDataOptions importFormOptions)
		{
			if ((importFormOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
			{
				VectorToken fds = formData.ConnectActivity;

				// Either parsed list may be null when the XFDF has no such section; that section
				// is then skipped.
				if (fds != null)
				{
					for (int i = 0; i < fds.Count; i++)
					{
						var fd = fds[i];
						PdfField field = m_pdfFields[fd.PrintDockingPane];

						if (field != null)
						{
							try
							{
								field.TestStub (fd);
							}
							catch
							{ }
						}
					}
				}
			}

			if ((importFormOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
			{
				List <XmlNode> annotations = formData.ProcessLine;

				if (annotations != null)
				{
					XmlNameCache nameCache = new XmlNameCache ();
					for (int i = 0; i < annotations.Count; i++)
					{
						PdfAnnotation annotation = PdfAnnotation.PublishDrive (annotations[i], nameCache);
						int page = annotation.DetachDialog.OrderStub (PdfNames.Page, -1);
						if (page >= 0)
						{
							if (page < m_doc.Pages.Count)
							{
								annotation.DetachDialog[PdfNames.Page] = null;
								m_doc.Pages[page].Annotations.Add (annotation);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Loads the XML and requires the root element to carry one fixed name, otherwise it throws
		/// ArgumentException. The root's children are then walked as field nodes.
		/// </summary>
		private void AllocateResource (Stream stream)
		{
			XmlDocument dataDoc = new XmlDocument ();
			dataDoc.Load (stream);

			if (dataDoc.Root.Name.Value != FileCollection.DetachQueue (136947))
				throw new ArgumentException (FileCollection.DetachQueue (136960));

			AllocateReference (dataDoc.Root.ChildNodes);
		}

		/// <summary>
		/// Builds a full field name for each node and assigns its value, recursing into children.
		/// </summary>
		private void AllocateReference (List <XmlNode> fieldNodes)
		{
			var fieldNameAttr = new XmlName (FileCollection.DetachQueue (137035));
			for (int i = 0; i < fieldNodes.Count; i++)
			{
				bool hasGroupOfValues = false;
				// By default a node supplies one value, its own content.
				string fieldVal = fieldNodes[i].Content;
				string[] fieldVals = new string[] { fieldVal };

				if (fieldNodes[i].ChildNodes.Count > 0)
				{
					List <string> vals = new List <string> ();
					for (int j = 0; j < fieldNodes[i].ChildNodes.Count; j ++)
					{
						// Child elements with one specific local name are collected as a list of
						// values; the node is then treated as a multi-value field, and its own
						// local name starts the field name.
						if (fieldNodes[i].ChildNodes[j].Name.LocalName == FileCollection.DetachQueue (12867))
						{
							vals.Add (fieldNodes[i].ChildNodes[j].Content);
						}
					}

					if (vals.Count > 0)
					{
						fieldVals = vals.ToArray ();
						hasGroupOfValues = true;
					}
				}

				XmlNode fieldNodeParent = fieldNodes[i].ParentNode;
				// For a node without grouped values the name starts empty, so it is built from the
				// ancestors alone. Example: a node under b under a under the root gives "" at b,
				// which becomes "b" without the joining string, and at a gives "a" + joining
				// string + "b".
				string curField = hasGroupOfValues ? fieldNodes[i].Name.LocalName : "";
				// The climb ends at the first ancestor named like the root, so every node must
				// have one; the root itself never contributes a part.
				for (;  fieldNodeParent.Name.Value != FileCollection.DetachQueue (136947); fieldNodeParent = fieldNodeParent.ParentNode)
				{
					if (curField.Length > 0)
						curField = FileCollection.DetachQueue (24617) + curField;

					// An ancestor carrying the name attribute contributes that attribute's value
					// instead of its element name.
					if (fieldNodeParent.Attributes.ContainsKey (fieldNameAttr))
						curField = fieldNodeParent.Attributes[fieldNameAttr] + curField;
					else
						curField = fieldNodeParent.Name.Value + curField;
					
				}

				PdfField field = m_pdfFields[curField];

				if (field != null)
				{
					try
					{
						// Unknown names are skipped, and a failure inside ToggleForm is swallowed
						// so that other nodes still import.
						field.ToggleForm (fieldVals);
					}
					catch
					{ }
				}

				if (fieldNodes[i].ChildNodes != null)
				{
					// Grouped nodes are not descended into, because their children were already
					// consumed as values.
					if (!hasGroupOfValues)
					{
						AllocateReference (fieldNodes[i].ChildNodes);
					}
				}
			}
		}

		/// <summary>
		/// Exports the form data to the file.
		/// </summary>
		/// <param name="fileName">File name</param>
		/// <param name="format">Format data format</param>
		/// <param name="pdfFileName">PDF file name</param>
		public void ExportData (string fileName, PdfFormDataFormat format, string pdfFileName)
		{
			// The short overloads export field values only, without annotations.
			ExportData (fileName, format, pdfFileName, PdfFormDataOptions.FormData);
		}

		/// <summary>
		/// Exports the form data to the file.
		/// </summary>
		/// <param name="fileName">File name</param>
		/// <param name="format">Format data format</param>
		/// <param name="pdfFileName">PDF file name</param>
		/// <param name="exportDataOptions">Export data <see cref="PdfFormDataOptions"/></param>
		/// <exception cref="ArgumentException">Pdf file name may not be defined</exception>
		public void ExportData (string fileName, PdfFormDataFormat format, string pdfFileName, PdfFormDataOptions exportDataOptions)
		{
			FileStream stream = null;
			try
			{
				// FileMode.Create truncates an existing file. FileShare.None blocks other access
				// while writing, and the finally block closes the file even if writing fails.
				stream = new FileStream (fileName, FileMode.Create, FileAccess.Write, FileShare.None);
				ExportData (stream, format, pdfFileName, exportDataOptions);
			}
			catch { throw; }
			finally
			{
				if (stream != null)
					stream.Close ();
			}
		}

		/// <summary>
		/// Exports the form data to the stream.
		/// </summary>
		/// <param name="stream">Stream</param>
		/// <param name="format">Format data format</param>
		/// <param name="pdfFileName">PDF file name</param>
		public void ExportData (Stream stream, PdfFormDataFormat format, string pdfFileName)
		{
			ExportData (stream, format, pdfFileName, PdfFormDataOptions.FormData);
		}

		/// <summary>
		/// Exports the form data to the stream.
		/// </summary>
		/// <param name="stream">Stream</param>
		/// <param name="format">Format data format</param>
		/// <param name="pdfFileName">PDF file name</param>
		/// <param name="exportDataOptions">Export data <see cref="PdfFormDataOptions"/></param>
		/// <exception cref="ArgumentException">Pdf file name may not be defined</exception>
		public void ExportData (Stream stream, PdfFormDataFormat format, string pdfFileName, PdfFormDataOptions exportDataOptions)
		{
			// As with import, the format checks are independent. XML output ignores pdfFileName
			// and the options.
			if (format == PdfFormDataFormat.FDF)
			{
				EnableMemory (stream, pdfFileName, exportDataOptions);
			}

			if (format == PdfFormDataFormat.XFDF)
			{
				NavigateConnection (stream, pdfFileName, exportDataOptions);
			}

			if (format == PdfFormDataFormat.XML)
			{
				ProcessMenu (stream);
			}
		}

		/// <summary>
		/// Writes an FDF file. The catalog takes object number 1 and holds an FDF dictionary with
		/// the PDF name, the document ID and the selected sections. All referenced objects are
		/// gathered and numbered in one pass, then written in a second pass, and the stream is
		/// flushed but left open for the caller.
		/// </summary>
		private void EnableMemory (Stream stream, string pdfFileName, PdfFormDataOptions exportFormOptions)
		{
			QueueInvoker doc = new QueueInvoker (1, stream, new BuilderLayout (), false);
			doc.DisconnectPlugin = new Int64[2];

			Resource.DetachQueue (stream, FileCollection.DetachQueue (137062));

			Int64 objNumber = 1;

			MivaFen.Core.Cos.PdfCosDictionaryContainer catalog = new MivaFen.Core.Cos.PdfCosDictionaryContainer ();

			objNumber = catalog.AssignObjectNumber (doc, objNumber);

			PdfCosDictionary formData = new PdfCosDictionary ();
			catalog [PdfNames.FDF] = formData;
			formData [PdfNames.F] = new PdfCosString (pdfFileName);

			PdfCosArray docId = new PdfCosArray ();
			// The ID array takes two slices of m_doc.ID, starting at offsets 0 and 16, each of
			// length 16.
			docId.Add (new ConfigStream (MivaFen.Xamarin.Mac.ResourceTable.ChangeNode (m_doc.ID, 0, 16)));
			docId.Add (new ConfigStream (MivaFen.Xamarin.Mac.ResourceTable.ChangeNode (m_doc.ID, 16, 16)));
			formData [PdfNames.ID] = docId;

			if ((exportFormOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
			{
				PdfCosArray fields = new PdfCosArray ();
				formData [PdfNames.Fields] = fields;

				PdfCosArray formFields = m_acroForm [PdfNames.Fields] as PdfCosArray;
				if (formFields != null)
				{
					for (int i = 0; i < formFields.Length; i++)
					{
						PdfCosDictionary field = formFields [i] as PdfCosDictionary;
						// Each top-level entry is reduced by BatchBuildTemplate to its name,
						// children and value.
						BatchBuildTemplate (fields, field);
					}
				}
			}

			if ((exportFormOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
			{
				PdfCosArray annots = new PdfCosArray ();
				formData [PdfNames.Annots] = annots;

				for (int pN = 0; pN < m_doc.Pages.Count; pN++)
				{
					PdfPage page = m_doc.Pages [pN];
					for (int aN = 0; aN < page.Annotations.Count; aN++)
					{
						PdfAnnotation annot = page.Annotations [aN];
						PdfCosDictionary annotDict = annot.DetachDialog;
						string aDMType = annotDict.GetKeyValueAsString (PdfNames.Subtype, "");
						// Annotations whose Subtype is one of six fixed values are left out. The
						// others are copied through ClearDisk, so the page's own dictionaries are
						// not edited.
						if (aDMType != FileCollection.DetachQueue (16881) && aDMType != FileCollection.DetachQueue (23662) && aDMType != FileCollection.DetachQueue (12772) && aDMType != FileCollection.DetachQueue (17069) && aDMType != FileCollection.DetachQueue (74210) && aDMType != FileCollection.DetachQueue (17094))
						{
							annotDict = annot.DetachDialog.ClearDisk() as PdfCosDictionary;
							annotDict[PdfNames.P] = null;
							// P is cleared, and Page holds the zero-based page index that
							// ToggleForm reads back on import.
							annotDict[PdfNames.Page] = new PdfCosNumber (pN);
							annots.Add (annotDict);
						}
					}
				}
			}

			Dictionary <ImageConverter, bool> resources = ReferenceLoader.UncheckWindow (catalog);

			foreach (KeyValuePair <ImageConverter, bool> drresp in resources)
			{
				objNumber = drresp.Key.AssignObjectNumber (doc, objNumber);
			}

			// objNumber is one past the last number handed out, so objNumber - 1 is passed.
			doc.TestStub (objNumber - 1);

			foreach (KeyValuePair <ImageConverter, bool> drresp in resources)
			{
				drresp.Key.Write (doc, drresp.Key.Number);
			}

			Resource.DetachQueue (stream, FileCollection.DetachQueue (137081));
			stream.Flush ();
		}

		/// <summary>
		/// Appends a reduced copy of a field to fields, keeping only T, a recursively reduced Kids
		/// array and V. A node without T is skipped together with all of its kids.
		/// </summary>
		private void BatchBuildTemplate (PdfCosArray fields, PdfCosDictionary field)
		{
			PdfCosObject Tvalue = field[PdfNames.T];
			if (Tvalue != null)
			{
				PdfCosDictionary fieldDict = new PdfCosDictionary ();
				fieldDict [PdfNames.T] = Tvalue;

				PdfCosArray fieldKids = field[PdfNames.Kids] as PdfCosArray;
				if (fieldKids != null)
				{
					PdfCosArray kids = new PdfCosArray ();
					fieldDict[PdfNames.Kids] = kids;
					for (int i = 0; i < fieldKids.Length; i++)
					{
						PdfCosDictionary _field = fieldKids[i] as PdfCosDictionary;
						BatchBuildTemplate (kids, _field);
					}
				}

				if (field[PdfNames.V] != null)
					fieldDict [PdfNames.V] = field[PdfNames.V];

				fields.Add (fieldDict);
			}
		}

		/// <summary>
		/// Writes an XFDF document: a root element with a namespace, an element carrying the PDF
		/// file name, an element holding the two halves of the document ID, and then the optional
		/// fields and annotations sections. The writer is flushed but not closed, so the stream
		/// stays open.
		/// </summary>
		private void NavigateConnection (Stream stream, string pdfFileName, PdfFormDataOptions exportFormOptions)
		{
			XmlWriterSettings xws = new XmlWriterSettings ();
			xws.Encoding = Encoding.UTF8;
			XmlWriter writer = XmlWriter.Create (stream, xws);
			writer.WriteStartDocument ();
			writer.WriteStartElement ("", FileCollection.DetachQueue (137130), FileCollection.DetachQueue (137139));
			writer.WriteAttributeString (FileCollection.DetachQueue (137190), FileCollection.DetachQueue (137139));

			writer.WriteStartElement (FileCollection.DetachQueue (14903));
			writer.WriteAttributeString (FileCollection.DetachQueue (137201), pdfFileName);
			writer.WriteEndElement ();

			writer.WriteStartElement (FileCollection.DetachQueue (137210));
			string docId = MivaFen.Xamarin.Mac.ResourceTable.ChangeNode (m_doc.ID, 0, 16);
			// The first and last characters are dropped; a string of length n keeps characters 1
			// through n-2.
			docId = docId.Substring (1, docId.Length - 2);
			writer.WriteAttributeString (FileCollection.DetachQueue (137217), docId);
			string docId2 = MivaFen.Xamarin.Mac.ResourceTable.ChangeNode (m_doc.ID, 16, 16);
			docId2 = docId2.Substring (1, docId2.Length - 2);
			writer.WriteAttributeString (FileCollection.DetachQueue (137234), docId2);
			writer.WriteEndElement ();

			if ((exportFormOptions & PdfFormDataOptions.FormData) == PdfFormDataOptions.FormData)
			{
				writer.WriteStartElement (FileCollection.DetachQueue (136947));
				PdfCosArray formFields = CosDictionary [PdfNames.Fields] as PdfCosArray;
				if (formFields != null)
				{
					for (int i = 0; i < formFields.Length; i++)
					{
						PdfCosDictionary field = formFields [i] as PdfCosDictionary;
						CloseResource (writer, field);
					}
				}
				writer.WriteEndElement ();
			}

			if ((exportFormOptions & PdfFormDataOptions.Annotations) == PdfFormDataOptions.Annotations)
			{
				writer.WriteStartElement (FileCollection.DetachQueue (137251));
				for (int pN = 0; pN < m_doc.Pages.Count; pN++)
				{
					PdfPage page = m_doc.Pages [pN];
					for (int aN = 0; aN < page.Annotations.Count; aN++)
					{
						// Each annotation writes itself, given its zero-based page index.
						page.Annotations [aN].CheckAddin (writer, pN);
					}
				}
				writer.WriteEndElement ();
			}

			writer.WriteEndElement ();

			writer.Flush ();
		}

		/// <summary>
		/// Writes one field element and recurses into its kids. A field with no name and no kids
		/// produces nothing, while a nameless field with kids still gets an element with an empty
		/// name. Nested field elements come before value elements.
		/// </summary>
		private void CloseResource (XmlWriter writer, PdfCosDictionary field)
		{
			string fieldName = field.AddDomain (FileCollection.DetachQueue (24228), "");
			string fieldValue = field.AddDomain (FileCollection.DetachQueue (26683), "");
			PdfCosArray fieldValues = field[PdfNames.V] as PdfCosArray;
			PdfCosArray fieldKids = field[PdfNames.Kids] as PdfCosArray;

			if (fieldName != "" || fieldKids != null)
			{
				writer.WriteStartElement (FileCollection.DetachQueue (137264));
				writer.WriteAttributeString (FileCollection.DetachQueue (14997), fieldName);

				if (fieldKids != null)
				{
					for (int i = 0; i < fieldKids.Length; i++)
					{
						PdfCosDictionary _field = fieldKids[i] as PdfCosDictionary;
						CloseResource (writer, _field);
					}
				}

				// An array V is written as one value element per item using ToString. Otherwise a
				// non-empty scalar string is written once.
				if (fieldValues != null)
				{
					for (int i = 0; i < fieldValues.Length; i++)
					{
						writer.WriteStartElement (FileCollection.DetachQueue (12867));
						writer.WriteString (fieldValues[i].ToString ());
						writer.WriteEndElement ();
					}
				}
				else if (fieldValue != "")
				{
					writer.WriteStartElement (FileCollection.DetachQueue (12867));
					// A value starting with one fixed prefix loses its first character and is
					// converted by ReferenceSite.PrintServer before being written.
					if (fieldValue.StartsWith (FileCollection.DetachQueue (131)))
					{
						fieldValue = fieldValue.Substring (1);
						fieldValue = MivaFen.Xamarin.Mac.ReferenceSite.PrintServer (fieldValue);
					}
					writer.WriteString (fieldValue);
					writer.WriteEndElement ();
				}
				writer.WriteEndElement ();
			}
		}

		/// <summary>
		/// Writes plain XML whose root element has the same name that AllocateResource requires on
		/// import. Each top-level field becomes a nested element, and the writer is flushed but not
		/// closed.
		/// </summary>
		private void ProcessMenu (Stream stream)
		{
			XmlWriterSettings xws = new XmlWriterSettings ();
			xws.Encoding = Encoding.UTF8;
			XmlWriter writer = XmlWriter.Create (stream, xws);
			writer.WriteStartDocument ();
			writer.WriteStartElement (FileCollection.DetachQueue (136947));
			writer.WriteAttributeString (FileCollection.DetachQueue (137130), FileCollection.DetachQueue (137275), FileCollection.DetachQueue (137334));

			PdfCosArray formFields = CosDictionary [PdfNames.Fields] as PdfCosArray;
			if (formFields != null)
			{
				for (int i = 0; i < formFields.Length; i++)
				{
					PdfCosDictionary field = formFields [i] as PdfCosDictionary;
					BuildConnection (writer, field);
				}
			}
			writer.WriteEndElement ();

			writer.Flush ();
		}

		/// <summary>
		/// Writes one field as an element named after the field itself. A field with an empty name
		/// is skipped together with all of its kids. Scalar values become the element's text
		/// directly, while array values are wrapped in value elements.
		/// </summary>
		private void BuildConnection (XmlWriter writer, PdfCosDictionary field)
		{
			string fieldName = field.AddDomain (FileCollection.DetachQueue (24228), "");
			string fieldValue = field.AddDomain (FileCollection.DetachQueue (26683), "");
			PdfCosArray fieldValues = field[PdfNames.V] as PdfCosArray;
			PdfCosArray fieldKids = field[PdfNames.Kids] as PdfCosArray;

			if (fieldName != "")
			{
				string s = ReduceMenu (fieldName);
				// When ReduceMenu changes the name, the element is named with the reduced string,
				// or with a fixed fallback name when nothing is left, and the original name is
				// kept in a namespaced attribute.
				if (s != fieldName)
				{
					if (s == "")
					{
						writer.WriteStartElement (FileCollection.DetachQueue (137264));
						writer.WriteAttributeString (FileCollection.DetachQueue (137217), FileCollection.DetachQueue (137334), fieldName);
					}
					else
					{
						writer.WriteStartElement (s);
						writer.WriteAttributeString (FileCollection.DetachQueue (137217), FileCollection.DetachQueue (137334), fieldName);
					}
				}
				else
				{
					writer.WriteStartElement (fieldName);
				}

				if (fieldKids != null)
				{
					for (int i = 0; i < fieldKids.Length; i++)
					{
						PdfCosDictionary _field = fieldKids[i] as PdfCosDictionary;
						BuildConnection (writer, _field);
					}
				}

				if (fieldValues != null)
				{
					for (int i = 0; i < fieldValues.Length; i++)
					{
						writer.WriteStartElement (FileCollection.DetachQueue (12867));
						writer.WriteString (fieldValues[i].ToString ());
						writer.WriteEndElement ();
					}
				}
				else if (fieldValue != "")
				{
					if (fieldValue.StartsWith (FileCollection.DetachQueue (131)))
					{
						fieldValue = fieldValue.Substring (1);
						fieldValue = MivaFen.Xamarin.Mac.ReferenceSite.PrintServer (fieldValue);
					}
					writer.WriteString (fieldValue);
				}
				writer.WriteEndElement ();
			}
		}

		/// <summary>
		/// Makes a string usable as an XML element name: leading digits are dropped, because XML
		/// names may not begin with a digit, and then any character that is not a letter or digit
		/// is removed. Example: "1st Name.Field" becomes "stNameField", and "123" becomes "", which
		/// the caller handles with a fallback name.
		/// </summary>
		private string ReduceMenu (string s)
		{
			StringBuilder sb = new StringBuilder ();
			int i = 0;
            while (i < s.Length && Char.IsDigit (s[i]))
            {
				i++;
			}

			for (; i < s.Length; i++)
			{
				if (char.IsLetterOrDigit (s[i]))
					sb.Append (s[i]);
			}

			return sb.ToString ();
		}

		/// <summary>
		/// Locks all form fields.
		/// </summary>
		public void FlattenFields ()
		{
			// Every page gets FormatTeltanex(false), and then PrintActivity discards the AcroForm.
			// Afterwards Fields is empty and the catalog holds an empty AcroForm.
			const bool flattenDocumentFormFields = false;

		    for (int pageIndex = 0; pageIndex < m_doc.Pages.Count; pageIndex++)
		    {
		        m_doc.Pages[pageIndex].FormatTeltanex(flattenDocumentFormFields);
		    }

		    PrintActivity ();
		}

		/// <summary>
		/// Locks specific form field. Also fields children will be locked, if exist.
		/// </summary>
		/// <param name="field">Flattened field</param>
		public void FlattenField (PdfField field)
		{
			FlattenField (field, null);
		}

		/// <summary>
		/// Locks specific form field. Also fields children will be locked, if exist.
		/// </summary>
		/// <param name="field">Flattened field</param>
		/// <param name="structureElement">Structure element with MCID into which field widget will be written</param>
		public void FlattenField (PdfField field, PdfStructureElement structureElement)
		{
			// Widgets are visited from last to first, so if Flatten removes a widget from
			// field.Widgets, the lower indices still to be visited stay valid. structureElement is
			// null when the one-argument overload is used.
			for (int i = field.Widgets.Count - 1; i >= 0; i--)
			{
				field.Widgets[i].Flatten (structureElement);
			}
		}
	}
}
