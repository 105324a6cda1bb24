/*
 * Reads a PDF file lazily through a seekable reader. UncheckControl reads the header version and
 * the last startxref offset, then follows each cross-reference section and its trailer into an
 * object-number-indexed table (versionPosition) and a trailer list (nodeInstance). IncreaseAspect
 * is the shared resolver: it seeks to an entry's offset, parses the object through the
 * DriveFactory, and caches the result in the entry. The other methods load the catalog, page tree,
 * outlines, name trees, forms and single pages by walking dictionaries and replacing references
 * with resolved objects in place. Normal order is UncheckControl, then NavigateBuilder, then
 * SelectImage before any page-index method. InsertPage instead rebuilds the table by scanning the
 * whole file.
 */
namespace MivaFen.Wpf
{
	using MivaFen;
	using System.Collections.Generic;
	using System;
	using System.IO;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Exceptions;
	using MivaFen.Core.Security;
	
	/// <summary>
	/// Holds all parse state for one input stream. The reader position and the scratch buffer are
	/// shared by every method, so calls must not interleave.
	/// </summary>
	class EditorInfo
	{
		/// <summary>
		/// Reader over the input stream. Nearly every method seeks it, so its position after any
		/// call is unspecified.
		/// </summary>
		private EmulatorResolver generator;
		/// <summary>
		/// Parser built on the same reader. ConnectFile sets its OpenAssistant so that data it
		/// reads is decrypted with the document's handler.
		/// </summary>
		private DriveFactory currentManager;
		/// <summary>
		/// Security handler passed to every IncreaseAspect call. A DialogOptions instance is used
		/// until an encryption dictionary is applied, and UnregisterStore checks for that type
		/// before decrypting recovered data.
		/// </summary>
		private PdfSecurityHandler parentAddress;
		/// <summary>
		/// Three characters that follow "%PDF-" in the header, set by QuoteSymbol.
		/// </summary>
		private string syncObjectLength;
		/// <summary>
		/// Offset taken from the last startxref keyword, set by FreeStub inside UncheckControl.
		/// </summary>
		private long childName;
		/// <summary>
		/// Becomes true once the first cross-reference section has been classified, so
		/// rootGenerator keeps the kind of that first section only.
		/// </summary>
		private bool keywordsHandle;
		/// <summary>
		/// True when the first section read was a cross-reference stream (it begins with a digit),
		/// false when it was a classic table (it begins with 'x').
		/// </summary>
		private bool rootGenerator;
		/// <summary>
		/// Trailer dictionaries and cross-reference stream dictionaries in the order they were
		/// read. Many methods index element 0 without a check, so at least one must be present.
		/// </summary>
		private List<PdfCosDictionary> nodeInstance;
		/// <summary>
		/// Catalog wrapped as a BuilderTable. It stays null until NavigateBuilder or DisablePane
		/// runs, and every catalog-based method dereferences it.
		/// </summary>
		private BuilderTable syncObjectList;
		private PdfCosDictionary wrapperCount;
		private PdfCosDictionary reasonAvailable;
		private PdfCosDictionaryContainer namesHeader;
		/// <summary>
		/// Cross-reference table indexed by object number. CheckRegistry only ever grows it. Slots
		/// are filled only while null, so the first section read (the newest revision) wins over
		/// older ones.
		/// </summary>
		private PdfXrefEntry[] versionPosition;
		/// <summary>
		/// Leaf page containers collected by the page-tree walks in visiting order, so the list
		/// index is the page index used by AttachBuilder.
		/// </summary>
		private List<PdfCosDictionaryContainer> valuesLength;
		/// <summary>
		/// Original object numbers of the leaf pages, in the same order as valuesLength. SaveView
		/// maps an object number back to a page index through it.
		/// </summary>
		private List<long> caption;
		/// <summary>
		/// Page count read from the root page tree by SelectImage. Every method that takes a page
		/// index checks against it.
		/// </summary>
		private int urlList;
		/// <summary>
		/// Scratch buffer shared by the tokenizer, the parser and the raw reads. Its contents are
		/// valid only until the next parse.
		/// </summary>
		private byte[] parentWrapper = new byte[5242880];

		/// <summary>
		/// Only wires the reader and parser to the stream and allocates the empty lists. Nothing is
		/// read until UncheckControl or InsertPage is called.
		/// </summary>
		internal EditorInfo(Stream selection)
		{
			this.generator = new EmulatorResolver(selection);
			this.currentManager = new DriveFactory(this.generator);
			this.nodeInstance = new List<PdfCosDictionary>();
			this.valuesLength = new List<PdfCosDictionaryContainer>();
			this.caption = new List<long>();

		}
		/// <summary>
		/// Installs the decryption handler described by the first trailer. The generator argument
		/// is passed to the handler factory together with the file identifier.
		/// </summary>
		internal void ConnectFile(string generator)
		{
			// With no trailer read there is nothing to look up, so the method fails before any
			// indexing.
			if (this.nodeInstance.Count == 0)
			{
				throw new PdfInvalidDataException(ReferenceConverter.ShowStub(449507));
			}

			PdfCosDictionary resourceContainer = null;
			// A neutral handler is set first so that the encryption dictionary itself is resolved
			// without decryption.
			this.parentAddress = new DialogOptions();

			// The entry keyed by ShowStub(449600) may be an indirect reference or a direct
			// dictionary, and both forms are handled. If neither applies, the neutral handler
			// stays in place.
			var scriptReference = this.nodeInstance[0][ReferenceConverter.ShowStub(449600)] as PdfCosIndirectReference;
			if (scriptReference != null)
			{
				resourceContainer = this.IncreaseAspect(scriptReference, parentAddress) as PdfCosDictionary;
			}
			else
			{
				resourceContainer = this.nodeInstance[0][ReferenceConverter.ShowStub(449600)] as PdfCosDictionary;
			}

			if (resourceContainer != null)
			{
				// Resolves every nested reference inside the encryption dictionary before the
				// handler factory reads it.
				this.DeployDrive(resourceContainer, false, true);
				byte[] fileId = null;
				var fileIdArray = this.nodeInstance[0][ReferenceConverter.ShowStub(26031)] as PdfCosArray;
				if (fileIdArray != null)
				{
					// The identifier is taken only from an array with at least two elements. For a
					// two-string array, element 0's bytes are used; otherwise fileId stays null.
					if (fileIdArray.Length > 1)
					{
						fileId = (fileIdArray[0] as PdfCosString).BinaryValue;
					}
				}

				this.parentAddress = PdfStandardSecurityHandler.RebuildForm(resourceContainer, fileId, generator);
				// The parser gets the same handler, so stream data it reads later is decrypted the
				// same way as objects resolved here.
				this.currentManager.OpenAssistant = this.parentAddress;
			}
		}
		/// <summary>
		/// Checks a password against the encryption dictionary. It returns true when the first
		/// trailer has no indirect encryption reference, when that reference does not resolve to a
		/// container, and for any mode other than 1 or 2.
		/// </summary>
		internal bool HideWindow(string generator, int currentManager)
		{
			bool result = true;
			this.parentAddress = new DialogOptions();

			var managerWrapper = this.nodeInstance[0][ReferenceConverter.ShowStub(449600)] as PdfCosIndirectReference;
			if (managerWrapper != null)
			{
				var resourceContainer = this.IncreaseAspect(managerWrapper, this.parentAddress) as PdfCosDictionaryContainer;
				if (resourceContainer != null)
				{
					this.DeployDrive(resourceContainer, false, true);

					byte[] fileId = null;
					var fileIdArray = this.nodeInstance[0][ReferenceConverter.ShowStub(26031)] as PdfCosArray;
					if (fileIdArray != null)
					{
						if (fileIdArray.Length > 1)
						{
							fileId = (fileIdArray[0] as PdfCosString).BinaryValue;
						}
					}

					byte[] permissionPassword;
					byte[] userPassword;
					byte[] adminPassword;
					byte[] optionalData;
					byte[] permissions;
					// BuildDialog builds the handler and also returns five byte arrays through out
					// parameters. Only the first two are used by the checks below.
					this.parentAddress = PdfStandardSecurityHandler.BuildDialog(resourceContainer, fileId, generator, out permissionPassword, out userPassword, out adminPassword, out optionalData, out permissions);

					// Mode 1 checks the two arrays through CheckMenu and mode 2 through ShowForm.
					// The handler built here replaces parentAddress whichever mode is chosen.
					switch(currentManager)
					{
						case 1 :
						result = (this.parentAddress as PdfStandardSecurityHandler).CheckMenu(permissionPassword, userPassword);
						break;
						
						case 2 :
						result = (this.parentAddress as PdfStandardSecurityHandler).ShowForm(permissionPassword, userPassword);
						break;
					}
				}
			}

			return result;
		}
		/// <summary>
		/// Loads the catalog from the first trailer's Root reference. It must run before any method
		/// that reads syncObjectList.
		/// </summary>
		internal void NavigateBuilder()
		{
			var rootReference = this.nodeInstance[0][PdfNames.Root] as PdfCosIndirectReference;
			if (rootReference == null)
			{
				throw new PdfInvalidDataException(ReferenceConverter.ShowStub(449617));
			}

			// Resolution uses the current handler, so ConnectFile must already have run for
			// encrypted files.
			var rootCatalog = this.IncreaseAspect(rootReference, this.parentAddress) as PdfCosDictionaryContainer;
			if (rootCatalog == null)
			{
				throw new PdfInvalidDataException(ReferenceConverter.ShowStub(449694));
			}

			// The wrapper copies the container's object number and file offset so that it stands
			// in for the parsed catalog.
			this.syncObjectList = new BuilderTable(rootCatalog);
			this.syncObjectList.QuoteSymbol = rootCatalog.QuoteSymbol;
			this.syncObjectList.OriginalObjectNumber = rootCatalog.QuoteSymbol;
			this.syncObjectList.FileOffset = rootCatalog.FileOffset;
			// Replaces the cached object in the catalog's table slot, so any later resolution of
			// the Root reference returns this same wrapper.
			this.versionPosition[rootCatalog.QuoteSymbol].ReferencedObject = this.syncObjectList;
		}
		/// <summary>
		/// Loads the optional content properties and their default configuration. Each indirect ON,
		/// OFF and Locked array is resolved and written back, so later readers find direct arrays.
		/// </summary>
		internal void ReduceControl()
		{
			this.wrapperCount = this.syncObjectList[PdfNames.OCProperties] as PdfCosDictionary;
			if (this.wrapperCount == null)
			{
				var reference = this.syncObjectList[PdfNames.OCProperties] as PdfCosIndirectReference;
				if (reference != null)
				{
					// A resolved properties dictionary is kept only in wrapperCount and is not
					// written back into the catalog.
					this.wrapperCount = this.IncreaseAspect(reference, this.parentAddress) as PdfCosDictionary;
				}
			}

			if (this.wrapperCount != null)
			{
				var configurations = this.wrapperCount[PdfNames.D] as PdfCosDictionary;
				if (configurations == null)
				{
					var configurationsReference = this.wrapperCount[PdfNames.D] as PdfCosIndirectReference;
					if (configurationsReference != null)
					{
						configurations = this.IncreaseAspect(configurationsReference, this.parentAddress) as PdfCosDictionary;
						if (configurations != null)
						{
							this.wrapperCount[PdfNames.D] = configurations;
						}
					}
				}

				if (configurations != null)
				{
					var activeLayers = configurations[PdfNames.ON] as PdfCosArray;
					if (activeLayers == null)
					{
						var activeLayersReference = configurations[PdfNames.ON] as PdfCosIndirectReference;
						if (activeLayersReference != null)
						{
							activeLayers = this.IncreaseAspect(activeLayersReference, this.parentAddress) as PdfCosArray;
							if (activeLayers != null)
							{
								configurations[PdfNames.ON] = activeLayers;
							}
						}
					}

					var inactiveLayers = configurations[PdfNames.OFF] as PdfCosArray;
					if (inactiveLayers == null)
					{
						var layersReference = configurations[PdfNames.OFF] as PdfCosIndirectReference;
						if (layersReference != null)
						{
							inactiveLayers = this.IncreaseAspect(layersReference, this.parentAddress) as PdfCosArray;
							if (inactiveLayers != null)
							{
								configurations[PdfNames.OFF] = inactiveLayers;
							}
						}
					}

					var idleLocked = configurations[PdfNames.Locked] as PdfCosArray;
					if (idleLocked == null)
					{
						var idleLockedReference = configurations[PdfNames.Locked] as PdfCosIndirectReference;
						if (idleLockedReference != null)
						{
							idleLocked = this.IncreaseAspect(idleLockedReference, this.parentAddress) as PdfCosArray;
							if (idleLocked != null)
							{
								configurations[PdfNames.Locked] = idleLocked;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Loads the form dictionary and its default resources. The font dictionary found there is
		/// fully expanded by DeployDrive.
		/// </summary>
		internal void ClosePage()
		{
			this.reasonAvailable = this.syncObjectList[PdfNames.AcroForm] as PdfCosDictionary;
			if (this.reasonAvailable == null)
			{
				var reference = this.syncObjectList[PdfNames.AcroForm] as PdfCosIndirectReference;
				if (reference != null)
				{
					this.reasonAvailable = this.IncreaseAspect(reference, this.parentAddress) as PdfCosDictionary;
				}
			}

			if (this.reasonAvailable != null)
			{
				var resourceHolder = this.reasonAvailable[PdfNames.DR] as PdfCosDictionary;
				if (resourceHolder == null)
				{
					var resourceReference = this.reasonAvailable[PdfNames.DR] as PdfCosIndirectReference;
					if (resourceReference != null)
					{
						resourceHolder = this.IncreaseAspect(resourceReference, this.parentAddress) as PdfCosDictionary;
						if (resourceHolder != null)
						{
							this.reasonAvailable[PdfNames.DR] = resourceHolder;
						}
					}
				}

				if (resourceHolder != null)
				{
					var fontResourceDict = resourceHolder[PdfNames.Font] as PdfCosDictionary;
					if (fontResourceDict == null)
					{
						var fontReference = resourceHolder[PdfNames.Font] as PdfCosIndirectReference;
						if (fontReference != null)
						{
							fontResourceDict = this.IncreaseAspect(fontReference, this.parentAddress) as PdfCosDictionary;
							if (fontResourceDict != null)
							{
								resourceHolder[PdfNames.Font] = fontResourceDict;
							}
						}
					}

					if (fontResourceDict != null)
					{
						this.DeployDrive(fontResourceDict, false, true);
					}
				}
			}
		}
		/// <summary>
		/// Resolves the Info dictionary only when the first trailer holds it as an indirect
		/// reference. Otherwise namesHeader keeps its previous value.
		/// </summary>
		internal void SelectOutline()
		{
			var reference = nodeInstance[0][PdfNames.Info] as PdfCosIndirectReference;
			if (reference != null)
			{
				namesHeader = this.IncreaseAspect(reference, parentAddress) as PdfCosDictionaryContainer;
			}
		}
		/// <summary>
		/// SelectVector runs first to resolve Kids and set Parent links across the tree. The leaf
		/// list is then cleared so that only ClearPane's collection, which also fills caption,
		/// remains.
		/// </summary>
		internal void RebuildActivity()
		{
			var root = this.syncObjectList[PdfNames.Pages] as PdfCosDictionary;
			this.SelectVector(root);
			this.valuesLength.Clear();
			this.ClearPane(root);
		}
		/// <summary>
		/// Resolves the root page tree and stores it as a container in the catalog. It sets
		/// urlList, the page count that bounds every page-index method.
		/// </summary>
		internal PdfCosDictionary SelectImage()
		{
			var pageTreeReference = this.syncObjectList[PdfNames.Pages] as PdfCosIndirectReference;
			if (pageTreeReference == null)
			{
				throw new PdfInvalidDataException(ReferenceConverter.ShowStub(449765));
			}

			PdfCosDictionaryContainer pageTree = null;
			PdfCosObject pageTreeTmp = this.IncreaseAspect(pageTreeReference, parentAddress);
			// Only a plain dictionary or a parsed container is accepted. A missing or differently
			// typed object makes the file invalid.
			if ((pageTreeTmp == null) || ((pageTreeTmp.Type != PdfCosObjectType.Dictionary) && (pageTreeTmp.Type != PdfCosObjectType.Cos)))
			{
				throw new PdfInvalidDataException(ReferenceConverter.ShowStub(449852));
			}

			if (pageTreeTmp.Type == PdfCosObjectType.Dictionary)
			{
				// A plain dictionary is wrapped so that it carries the object number of the
				// reference it came from, like a container produced by the parser.
				pageTree = new PdfCosDictionaryContainer(pageTreeTmp as PdfCosDictionary);
				pageTree.QuoteSymbol = pageTreeReference.ObjectNumber;
				pageTree.OriginalObjectNumber = pageTreeReference.ObjectNumber;
			}
			else
			{
				pageTree = pageTreeTmp as PdfCosDictionaryContainer;
			}

			this.syncObjectList[PdfNames.Pages] = pageTree;

			if (pageTree[PdfNames.Count] != null)
			{
				// An indirect Count is replaced by its resolved value so that later readers see a
				// direct value.
				if (pageTree[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
				{
					var value = this.IncreaseAspect(pageTree[PdfNames.Count] as PdfCosIndirectReference, parentAddress);
					pageTree[PdfNames.Count] = value;
				}
			}

			// The page count is read from the entry keyed by ShowStub(634), and it is 0 when that
			// entry is absent.
			this.urlList = pageTree.PrintAddin(ReferenceConverter.ShowStub(634), 0);

			return pageTree;
		}
		/// <summary>
		/// Walks the page tree, resolves Kids and sets each child's Parent to the parent dictionary
		/// itself. The marker key ShowStub(449925) is set on entry, so a node reached twice through
		/// a cycle returns at once.
		/// </summary>
		private void SelectVector(PdfCosDictionary generator)
		{
			if (generator[ReferenceConverter.ShowStub(449925)] != null)
			{
				return;
			}
			generator[ReferenceConverter.ShowStub(449925)] = PdfCosNull.SaveDrive;

			var childrenArray = generator[PdfNames.Kids] as PdfCosArray;
			if (childrenArray == null)
			{
				var reference = generator[PdfNames.Kids] as PdfCosIndirectReference;
				if (reference != null)
				{
					childrenArray = this.IncreaseAspect(reference, parentAddress) as PdfCosArray;
				}
			}

			// The child count is compared with this node's ShowStub(634) integer to choose how the
			// children are handled.
			var pageCount = generator.PrintAddin(ReferenceConverter.ShowStub(634), 0);

			if (childrenArray != null)
			{
				// When the two differ, every child reference is resolved, linked to this node and
				// walked. For example, 2 kids under a value of 7 means the kids are intermediate
				// nodes.
				if (childrenArray.Length != pageCount)
				{
					for (var index = 0; index < childrenArray.Length; ++index)
					{
						var child = childrenArray[index] as PdfCosIndirectReference;
						if (child != null)
						{
							var value = this.IncreaseAspect(child, parentAddress) as PdfCosDictionary;
							if (value != null)
							{
								value[PdfNames.Parent] = generator;
								childrenArray[index] = value;
								this.SelectVector(value);
							}
						}
					}

					childrenArray.BuildDialog = false;
				}
				else
				{
					// When the two are equal, children that are already direct dictionaries are
					// collected as leaves without recursion, and indirect children are skipped in
					// this branch.
					for (var index = 0; index < childrenArray.Length; ++index)
					{
						var child = childrenArray[index] as PdfCosDictionary;
						if (child != null)
						{
							child[PdfNames.Parent] = generator;
							var childContainer = child as PdfCosDictionaryContainer;
							if (childContainer == null)
							{
								childContainer = new PdfCosDictionaryContainer(child);
							}

							this.valuesLength.Add(childContainer);
						}
					}
				}
			}

			// The marker key is passed to ProcessMenuItem once the node's children have been
			// handled.
			generator.ProcessMenuItem(ReferenceConverter.ShowStub(449925));

			generator.BuildDialog = false;
		}
		/// <summary>
		/// Walks the page tree depth first, resolves Kids and Parent, removes children that cannot
		/// be resolved, and records leaf pages in valuesLength and caption. It uses the same marker
		/// key as SelectVector to stop on revisits.
		/// </summary>
		internal void ClearPane(PdfCosDictionary generator)
		{
			if (generator[ReferenceConverter.ShowStub(449925)] != null)
			{
				return;
			}
			var remove = false;
			generator[ReferenceConverter.ShowStub(449925)] = PdfCosNull.SaveDrive;

			var children = generator[PdfNames.Kids] as PdfCosArray;
			if (children == null)
			{
				var reference = generator[PdfNames.Kids] as PdfCosIndirectReference;
				if (reference != null)
				{
					children = this.IncreaseAspect(reference, parentAddress) as PdfCosArray;
				}
			}

			var parent = generator[PdfNames.Parent] as PdfCosIndirectReference;
			if (parent != null)
			{
				// Parent is replaced by the resolved object, so ancestor walks below and in the
				// leaf branch can follow dictionaries directly.
				generator[PdfNames.Parent] = this.IncreaseAspect(parent, parentAddress);
			}

			if (children != null)
			{
				for (int index = 0; index < children.Length; ++index)
				{
					PdfCosDictionary child = children[index] as PdfCosDictionary;

					if (child == null)
					{
						var childReference = children[index] as PdfCosIndirectReference;
						if (childReference != null)
						{
							child = this.IncreaseAspect(childReference, parentAddress) as PdfCosDictionary;
						}
					}

					if (child != null)
					{
						// Storing the resolved child in place means later walks see a dictionary
						// rather than a reference.
						children[index] = child;
						this.ClearPane(child);
					}
					else
					{
						// An unresolvable child is removed and the index steps back, so the
						// element that shifted into this slot is visited next.
						children.RemoveAt(index);
						--index;

						// Decrements Count on this node and every ancestor, following Parent as a
						// dictionary or by resolution. For example, a node with Count 5 under a
						// root with Count 12 ends with 4 and 11. A Count of 0 is left unchanged.
						PdfCosDictionary currentParent = generator;
						PdfCosDictionary values = generator;
						while (currentParent != null)
						{
							var count = currentParent.PrintAddin(PdfNames.Count, 0);
							if (count != 0)
							{
								--count;
								currentParent[PdfNames.Count] = new PdfCosNumber((double)count);
							}

							values = currentParent[PdfNames.Parent] as PdfCosDictionary;
							if (values == null)
							{
								var parentReference = currentParent[PdfNames.Parent] as PdfCosIndirectReference;
								if (parentReference != null)
								{
									values = this.IncreaseAspect(parentReference, parentAddress) as PdfCosDictionary;
								}
							}

							currentParent = values;
						}
					}
				}

				children.BuildDialog = false;
			}
			else
			{
				// A node without Kids is a leaf page. A plain dictionary is wrapped in a container
				// and put back into its parent's Kids at the same position, so the tree holds the
				// container.
				var childContainer = generator as PdfCosDictionaryContainer;
				if (childContainer == null)
				{
					childContainer = new PdfCosDictionaryContainer(generator);

					var parentContainer = childContainer[PdfNames.Parent] as PdfCosDictionaryContainer;
					if (parentContainer != null)
					{
						var parentContainerChildren = parentContainer[PdfNames.Kids] as PdfCosArray;
						if (parentContainerChildren != null)
						{
							int index = parentContainerChildren.IndexOf(generator);

							if (index != -1)
							{
								parentContainerChildren[index] = childContainer;
								childContainer.ProcessMenuItem(ReferenceConverter.ShowStub(449925));
								// remove records that a replacement was made, and it is stored in
								// BuildDialog at the end of the method.
								remove = true;
							}
						}
					}
				}

				// The leaf list and caption are appended together, so the same index refers to the
				// same page in both.
				this.valuesLength.Add(childContainer);
				if (childContainer != null)
				{
					this.caption.Add(childContainer.OriginalObjectNumber);
				}
			}

			generator.ProcessMenuItem(ReferenceConverter.ShowStub(449925));
			generator.BuildDialog = remove;
		}
		/// <summary>
		/// Walks the page tree from the catalog's Pages entry through the overload below.
		/// </summary>
		internal void EditSolution()
		{
			var root = this.syncObjectList[PdfNames.Pages] as PdfCosDictionary;
			this.EditSolution(root);
		}
		/// <summary>
		/// Resolves the root's children and hands each one to ClearPane, which collects the leaves.
		/// Unlike ClearPane, children that cannot be resolved are left in place. A root without
		/// Kids is taken as a single page container, and its own number is recorded in caption.
		/// </summary>
		private void EditSolution(PdfCosDictionary generator)
		{
			if (generator[ReferenceConverter.ShowStub(449925)] != null)
			{
				return;
			}
			generator[ReferenceConverter.ShowStub(449925)] = PdfCosNull.SaveDrive;

			var children = generator[PdfNames.Kids] as PdfCosArray;
			if (children == null)
			{
				var reference = generator[PdfNames.Kids] as PdfCosIndirectReference;
				if (reference != null)
				{
					children = this.IncreaseAspect(reference, parentAddress) as PdfCosArray;
				}
			}

			if (children != null)
			{
				var childrenLength = children.Length;

				for (var index = 0; index < childrenLength; ++index)
				{
					var child = children[index] as PdfCosDictionary;
					if (child == null)
					{
						var childReference = children[index] as PdfCosIndirectReference;
						if (childReference != null)
						{
							child = this.IncreaseAspect(childReference, parentAddress) as PdfCosDictionary;
						}
					}

					if (child != null)
					{
						children[index] = child;
						this.ClearPane(child);
					}
				}

				children.BuildDialog = false;
			}
			else
			{
				var childContainer = generator as PdfCosDictionaryContainer;
				this.caption.Add(childContainer.OriginalObjectNumber);
			}

			generator.ProcessMenuItem(ReferenceConverter.ShowStub(449925));

			generator.BuildDialog = false;
		}

		/// <summary>
		/// Loads every table entry that has no cached object yet. In-use entries are parsed from
		/// their offsets, entries inside object streams are unpacked from their container, and free
		/// entries become the null object.
		/// </summary>
		internal void CleanPath()
		{
			for (int documentIndex = 0; documentIndex < this.versionPosition.Length; ++documentIndex)
			{
				if (this.versionPosition[documentIndex] != null)
				{
					if (this.versionPosition[documentIndex].ReferencedObject == null)
					{
						switch(this.versionPosition[documentIndex].Type)
						{
						case 'n' :
							{
								// The parser reads from the reader's current position, so the seek
								// must come before SplitAddin.
								var setupFilterCore = this.generator.Seek(this.versionPosition[documentIndex].Offset, SeekOrigin.Begin);

								this.versionPosition[documentIndex].ReferencedObject = this.currentManager.SplitAddin(this.parentWrapper, true, "");
								var stream = this.versionPosition[documentIndex].ReferencedObject as PdfCosStream;
								if (stream == null)
								{
									continue;
								}

								// A LoadDialog of zero or less means the stream has no data
								// position, and a stream whose data is already present is left
								// alone.
								if (stream.LoadDialog <= 0)
								{
									continue;
								}

								if (stream.InternalStream != null)
								{
									continue;
								}

								// Only streams with an indirect Length are completed here, and
								// streams with a direct Length are left as the parser returned
								// them.
								var lengthRef = stream[PdfNames.Length] as PdfCosIndirectReference;
								if (lengthRef == null)
								{
									continue;
								}

								var lengthTmp = this.IncreaseAspect(lengthRef, parentAddress) as PdfCosNumber;
								if (lengthTmp == null)
								{
									// When Length does not resolve to a number, width times height
									// times 3 is used. For example, 100 by 50 gives 15000 bytes.
									var width = stream.PrintAddin(PdfNames.Width, 0);
									var height = stream.PrintAddin(PdfNames.Height, 0);
									lengthTmp = new PdfCosNumber((double)(width * height * 3));
								}

								if (lengthTmp == null)
								{
									continue;
								}

								var setupFilterCoreLength = this.generator.Seek(stream.LoadDialog, SeekOrigin.Begin);

								var length = (int)lengthTmp.Value;
								// The data is read from LoadDialog with the object and generation
								// numbers, which the handler needs to decrypt it.
								stream.InternalStream = this.currentManager.ShowIcon(length, (int)stream.QuoteSymbol, (int)stream.SequenceNumber, parentAddress, this.parentWrapper);
							}
							break;
						case 'o' :
							{
								// For 'o' entries the Offset field holds the number of the object
								// stream that contains the object.
								var reference = new PdfCosIndirectReference((int)this.versionPosition[documentIndex].Offset, 0);
								var stream = this.IncreaseAspect(reference, parentAddress) as PdfCosStream;
								if (stream == null)
								{
									continue;
								}

								// Unpacking fills every table slot whose object lives in this
								// stream, including the current one.
								this.CopyAssembly(stream, documentIndex);
							}
							break;
						case 'f' :
							this.versionPosition[documentIndex].ReferencedObject = PdfCosNull.SaveDrive;
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Loads every uncached table entry like CleanPath, but collects in-use streams whose data
		/// is missing or empty, then recovers their data in one pass through UnregisterStore.
		/// </summary>
		internal void ListBitmap()
		{
			Dictionary<int, PdfCosStream> undisposedStreams = new Dictionary<int, PdfCosStream>();

			for (int documentIndex = 0; documentIndex < this.versionPosition.Length; ++documentIndex)
			{
				if (this.versionPosition[documentIndex] != null && this.versionPosition[documentIndex].ReferencedObject == null)
				{
					switch(this.versionPosition[documentIndex].Type)
					{
					case 'n' :
							{
								var pos = this.generator.Seek(this.versionPosition[documentIndex].Offset, SeekOrigin.Begin);

								this.versionPosition[documentIndex].ReferencedObject = this.currentManager.SplitAddin(this.parentWrapper, true, "");
								var stream = this.versionPosition[documentIndex].ReferencedObject as PdfCosStream;
								if (stream == null)
								{
									continue;
								}

								if (stream.LoadDialog <= 0)
								{
									continue;
								}

								if (stream.InternalStream != null)
								{
									if (stream.InternalStream.Length != 0)
									{
										continue;
									}
								}

								// The key is the table index, which UnregisterStore uses to find
								// the object's file offset.
								undisposedStreams[documentIndex] = stream;
							}
						break;
					case 'o' :
							{
								var reference = new PdfCosIndirectReference((int)this.versionPosition[documentIndex].Offset, 0);
								var stream = this.IncreaseAspect(reference, parentAddress) as PdfCosStream;
								if (stream == null)
								{
									continue;
								}

								// The data of an object stream is read here if it is missing,
								// because CopyAssembly needs it decoded.
								if (stream.InternalStream == null)
								{
									var lengthRef = stream[PdfNames.Length] as PdfCosIndirectReference;
									if (lengthRef != null)
									{
										var lengthTmp = this.IncreaseAspect(lengthRef, parentAddress) as PdfCosNumber;
										if (lengthTmp != null)
										{
											var pos = this.generator.Seek(stream.LoadDialog, SeekOrigin.Begin);

											var length = (int)lengthTmp.Value;
											stream.InternalStream = this.currentManager.ShowIcon(length, (int)stream.QuoteSymbol, (int)stream.SequenceNumber, parentAddress, this.parentWrapper);
											// An object stream parsed earlier in this loop as an
											// 'n' entry may already be queued. Its data is now
											// present, so it is taken out of the queue.
											undisposedStreams.Remove((int)stream.OriginalObjectNumber);
										}
									}
								}

								if (stream.InternalStream == null)
								{
									continue;
								}

								this.CopyAssembly(stream, documentIndex);
							}
						break;
					case 'f' :
							this.versionPosition[documentIndex].ReferencedObject = PdfCosNull.SaveDrive;
						break;
					}
				}
			}

			if (undisposedStreams.Count > 0)
			{
				this.UnregisterStore(undisposedStreams);
			}
		}
		/// <summary>
		/// Recovers data for streams whose declared length is missing or unreliable, using the gap
		/// between the object's offset and the next object's offset as the upper bound.
		/// </summary>
		private void UnregisterStore(Dictionary<int, PdfCosStream> undisposedStreams)
		{
			long[] objectOffsets = this.DetachDrive();

			var undisposedStreamsEnumerator = undisposedStreams.GetEnumerator();
			while (undisposedStreamsEnumerator.MoveNext())
			{
				var currentStreamPair = undisposedStreamsEnumerator.Current;
				PdfCosStream currentStream = currentStreamPair.Value;

				// The name under ShowStub(510) decides below whether the end-keyword search is
				// used when the length was guessed.
				var filterName = currentStream.Change(ReferenceConverter.ShowStub(510), "");
				PdfCosNumber currentLength = null;
				var reference = currentStream[PdfNames.Length] as PdfCosIndirectReference;
				if (reference != null)
				{
					currentLength = this.IncreaseAspect(reference, parentAddress) as PdfCosNumber;
				}
				else
				{
					currentLength = currentStream[PdfNames.Length] as PdfCosNumber;
				}
				// A missing or unresolvable length is treated as 0, which lets the offset gap
				// supply the length.
				if (currentLength == null)
				{
					currentLength = new PdfCosNumber(0);
				}
				
				bool fixLength = false;
				var pos = this.generator.Seek(currentStream.LoadDialog, SeekOrigin.Begin);

				var length = (int)currentLength.Value;

				int dataMax = 0;
				// Finds the next greater offset in the sorted list. For example, with offsets [0,
				// 0, 15, 400, 900], an object at 400 and data starting at 430, the bound is 900 -
				// 430 = 470 bytes.
				var objectOffset = this.versionPosition[currentStreamPair.Key].Offset;
				var indexOfOffset = Array.IndexOf(objectOffsets, objectOffset);
				if (indexOfOffset != -1)
				{
					while (indexOfOffset < objectOffsets.Length && objectOffsets[indexOfOffset] == objectOffset)
					{
						// Several objects may share the same offset; skip to the next distinct one.
						++indexOfOffset;
					}
					if (indexOfOffset == objectOffsets.Length)
					{
						// This is last object in document.
						dataMax = (int)(this.currentManager.SortImage.Length - currentStream.LoadDialog);
					}
					else
					{
						dataMax = (int)(objectOffsets[indexOfOffset] - currentStream.LoadDialog);
					}

					// A zero declared length is replaced by the whole gap, and fixLength marks
					// that the value was guessed.
					if (length == 0)
					{
						length = dataMax;
						fixLength = true;
					}
				}

				bool canFind = (filterName != ReferenceConverter.ShowStub(13389)) && fixLength;

				if (length > 0)
				{
					// The length of the text from ShowStub(449942) is taken off the gap. If what
					// remains is more than 8 bytes beyond the declared length, the gap is used
					// instead and the end-keyword search is forced. For example, 400 remaining
					// against a declared 100 reads 400 bytes.
					dataMax -= ReferenceConverter.ShowStub(449942).Length;
					if (dataMax > length + 8)
					{
						canFind = true;
						length = dataMax;
					}

					if (dataMax != 0)
					{
						if (canFind)
						{
							// The search path reads raw bytes with a neutral handler, so the end
							// keyword can still be found before any decryption.
							currentStream.InternalStream = this.currentManager.ShowIcon(length, (int)currentStream.QuoteSymbol, (int)currentStream.SequenceNumber, new DialogOptions(), this.parentWrapper);

							byte[] endstreamPattern = new byte[]{(byte)'e', (byte)'n', (byte)'d', (byte)'s', (byte)'t', (byte)'r', (byte)'e', (byte)'a', (byte)'m'};
							byte[] patternCopy = new byte[endstreamPattern.Length];

							if (currentStream.InternalStream.Length > endstreamPattern.Length)
							{
								// Searches backwards from the end of the data for "endstream" and
								// truncates at the match. Position 0 is never tested, so a match
								// there counts as not found.
								long pairPosition = currentStream.InternalStream.Length - endstreamPattern.Length;
								for (; pairPosition > 0; pairPosition--)
								{
									currentStream.InternalStream.Position = pairPosition;
									currentStream.InternalStream.Read(patternCopy, 0, patternCopy.Length);

									if (TemplateHelper.ConnectPath(endstreamPattern, 0, patternCopy, 0, endstreamPattern.Length))
									{
										break;
									}
								}

								if (pairPosition > 0)
								{
									currentStream.InternalStream.SetLength(pairPosition);
								}
								else if (currentStream.InternalStream.Length <= 21)
								{
									currentStream.InternalStream.SetLength(0);
								}
							}
							else
							{
								currentStream.InternalStream.SetLength(0);
							}

							// Decryption happens only after truncation and only when a real
							// handler is installed.
							if ((currentStream.InternalStream.Length > 0) && !(this.parentAddress is DialogOptions))
							{
								currentStream.InternalStream = this.parentAddress.ClearPane(currentStream.InternalStream, (int)currentStream.QuoteSymbol, (int)currentStream.SequenceNumber) as PdfStream;
							}
						}
						else
						{
							// When the declared length is believed, the data is read and decrypted
							// in a single step with the document's handler.
							currentStream.InternalStream = this.currentManager.ShowIcon(length, (int)currentStream.QuoteSymbol, (int)currentStream.SequenceNumber, this.parentAddress, this.parentWrapper);
						}
					}
					else
					{
						currentStream.InternalStream = new PdfBlockStream();
					}
				}
				else
				{
					currentStream.InternalStream = new PdfBlockStream();
				}
			}
		}
		/// <summary>
		/// Returns the offsets of all table entries in ascending order. Null slots contribute 0 and
		/// sort to the front.
		/// </summary>
		private long[] DetachDrive()
		{
			long[] objectOffsets = new long[this.versionPosition.Length];

			for (int referencedObjectIndex = 0; referencedObjectIndex < this.versionPosition.Length; ++referencedObjectIndex)
			{
				if (this.versionPosition[referencedObjectIndex] != null)
				{
					objectOffsets[referencedObjectIndex] = this.versionPosition[referencedObjectIndex].Offset;
				}
			}

			Array.Sort<long>(objectOffsets);

			return objectOffsets;
		}
		/// <summary>
		/// Finds the named entry first in the catalog and then in the Names dictionary, resolves
		/// it, writes it back where it was found, and fully expands it if it is a dictionary,
		/// container or array.
		/// </summary>
		internal void ReduceDirectory(string generator)
		{
			PdfCosDictionary root = this.syncObjectList;
			var nameTree = root[generator];
			if (nameTree == null)
			{
				var namesDictionary = root[PdfNames.Names] as PdfCosDictionary;
				if (namesDictionary == null)
				{
					var reference = this.syncObjectList[PdfNames.Names] as PdfCosIndirectReference;
					if (reference != null)
					{
						namesDictionary = this.IncreaseAspect(reference, parentAddress) as PdfCosDictionary;
						if (namesDictionary != null)
						{
							// The resolved Names dictionary is written into the catalog, so later
							// lookups skip resolution.
							root[PdfNames.Names] = namesDictionary;
						}
					}
				}

				if (namesDictionary != null)
				{
					root = namesDictionary;
					nameTree = root[generator];
				}
			}

			if (nameTree != null)
			{
				if (nameTree.Type == PdfCosObjectType.IndirectReference)
				{
					nameTree = this.IncreaseAspect(nameTree as PdfCosIndirectReference, parentAddress);
				}
			}

			if (nameTree != null)
			{
				// root is the Names dictionary when the entry came from there, so the value is
				// written back to its own holder.
				root[generator] = nameTree;
				if (nameTree.Type == PdfCosObjectType.Cos ||
					nameTree.Type == PdfCosObjectType.Dictionary ||
					nameTree.Type == PdfCosObjectType.Array)
				{
					this.DeployDrive(nameTree, false, true);
				}
			}
		}
		/// <summary>
		/// Prepares the page tree so that pages carry Parent links, then loads and fully expands
		/// the outline tree. It returns null when there is no outline.
		/// </summary>
		internal PdfCosDictionary DisableGroup()
		{
			var root = this.syncObjectList[PdfNames.Pages] as PdfCosDictionary;
			this.SelectVector(root);

			var outlines = this.syncObjectList[PdfNames.Outlines] as PdfCosDictionary;
			if (outlines == null)
			{
				var reference = this.syncObjectList[PdfNames.Outlines] as PdfCosIndirectReference;
				if (reference != null)
				{
					outlines = this.IncreaseAspect(reference, parentAddress) as PdfCosDictionary;
				}
			}

			if (outlines != null)
			{
				// Passing true marks every parsed container in the outline with object number 0
				// and BuildDialog true during expansion.
				this.DeployDrive(outlines, true, true);
			}

			return outlines;
		}
		/// <summary>
		/// Loads the JavaScript name tree from the Names dictionary and expands it with the
		/// container marking that DeployDrive applies when its second argument is true.
		/// </summary>
		internal void SaveConfig()
		{
			var names = this.syncObjectList[PdfNames.Names] as PdfCosDictionary;
			if (names == null)
			{
				var reference = this.syncObjectList[PdfNames.Names] as PdfCosIndirectReference;
				if (reference != null)
				{
					names = this.IncreaseAspect(reference, parentAddress) as PdfCosDictionary;
					if (names != null)
					{
						this.syncObjectList[PdfNames.Names] = names;
					}
				}
			}

			if (names != null)
			{
				var javascriptNames = names[PdfNames.JavaScript] as PdfCosDictionary;
				if (javascriptNames == null)
				{
					var reference = names[PdfNames.JavaScript] as PdfCosIndirectReference;
					if (reference != null)
					{
						javascriptNames = this.IncreaseAspect(reference, parentAddress) as PdfCosDictionary;
					}
				}

				if (javascriptNames != null)
				{
					names[PdfNames.JavaScript] = javascriptNames;
					this.DeployDrive(javascriptNames, true, true);
				}
			}
		}
		/// <summary>
		/// Loads the EmbeddedFiles name tree. The flag is forwarded to DeployDrive and then to
		/// IncreaseAspect, where it decides whether cached streams are reloaded and missing stream
		/// data is recovered.
		/// </summary>
		internal void JoinDisk(bool generator)
		{
			var names = this.syncObjectList[PdfNames.Names] as PdfCosDictionary;
			if (names == null)
			{
				var reference = this.syncObjectList[PdfNames.Names] as PdfCosIndirectReference;
				if (reference != null)
				{
					names = this.IncreaseAspect(reference, parentAddress) as PdfCosDictionary;
					if (names != null)
					{
						this.syncObjectList[PdfNames.Names] = names;
					}
				}
			}

			if (names != null)
			{
				var embeddedFilesNames = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
				if (embeddedFilesNames == null)
				{
					var reference = names[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
					if (reference != null)
					{
						embeddedFilesNames = this.IncreaseAspect(reference, parentAddress) as PdfCosDictionary;
					}
				}

				if (embeddedFilesNames != null)
				{
					names[PdfNames.EmbeddedFiles] = embeddedFilesNames;
					this.DeployDrive(embeddedFilesNames, true, generator);
				}
			}
		}
		/// <summary>
		/// Loads the Dests name tree from the Names dictionary in the same way as the JavaScript
		/// and EmbeddedFiles trees.
		/// </summary>
		internal void SearchToolbox()
		{
			var names = this.syncObjectList[PdfNames.Names] as PdfCosDictionary;
			if (names == null)
			{
				var reference = this.syncObjectList[PdfNames.Names] as PdfCosIndirectReference;
				if (reference != null)
				{
					names = this.IncreaseAspect(reference, parentAddress) as PdfCosDictionary;
					if (names != null)
					{
						this.syncObjectList[PdfNames.Names] = names;
					}
				}
			}

			if (names != null)
			{
				var destsNames = names[PdfNames.Dests] as PdfCosDictionary;
				if (destsNames == null)
				{
					var reference = names[PdfNames.Dests] as PdfCosIndirectReference;
					if (reference != null)
					{
						destsNames = this.IncreaseAspect(reference, parentAddress) as PdfCosDictionary;
					}
				}

				if (destsNames != null)
				{
					names[PdfNames.Dests] = destsNames;
					this.DeployDrive(destsNames, true, true);
				}
			}
		}
		/// <summary>
		/// Returns one page with its entries resolved selectively. The flags decide whether the
		/// annotations and the content entries are expanded.
		/// </summary>
		internal PdfCosDictionary ToggleAssistant(int generator, bool currentManager, bool parentAddress)
		{
			if ((generator < 0) || (generator >= this.urlList))
			{
				throw new ArgumentOutOfRangeException(ReferenceConverter.ShowStub(449979));
			}

			var page = this.ProcessMenuItem(generator);

			// Keys are compared with ShowStub values. The branch keyed by ShowStub(16187) expands
			// Annots, the one keyed by ShowStub(450000) handles Contents, the one keyed by
			// ShowStub(450019) handles Resources, and the one keyed by ShowStub(450040) expands
			// Group. Any other key is resolved one level.
			foreach (var pageEntry in page.Keys)
			{
				if (pageEntry == ReferenceConverter.ShowStub(16187))
				{
					if (!currentManager)
					{
						continue;
					}
					this.DeployDrive(page[PdfNames.Annots], false, true);
				}
				else if (pageEntry == ReferenceConverter.ShowStub(450000))
				{
					if (!parentAddress)
					{
						continue;
					}
					var contents = page[PdfNames.Contents];
					// Only an indirect Contents entry is handled, and direct arrays or streams are
					// left unchanged.
					if (contents.Type != PdfCosObjectType.IndirectReference)
					{
						continue;
					}

					var contentsReference = contents as PdfCosIndirectReference;
					var contentsObjectNumber = contentsReference.ObjectNumber;
					contents = this.IncreaseAspect(contentsReference, this.parentAddress);

					// A single content object is replaced by a one-element array that holds the
					// original reference. The cached object is dropped from its slot, so the next
					// resolution parses it again.
					if (contents.Type == PdfCosObjectType.Cos)
					{
						this.versionPosition[contentsObjectNumber].ReferencedObject = null;
						var contentsArray = new PdfCosArray();
						contentsArray.Add(contentsReference);
						page[PdfNames.Contents] = contentsArray;
					}
					else if (contents.Type == PdfCosObjectType.Array)
					{
						// An array of contents is stored directly, and its slot's cached array is
						// dropped in the same way.
						this.versionPosition[contentsObjectNumber].ReferencedObject = null;
						page[PdfNames.Contents] = contents;
					}
				}
				else if (pageEntry == ReferenceConverter.ShowStub(450019))
				{
					var resources = page[PdfNames.Resources];

					if (resources.Type == PdfCosObjectType.IndirectReference)
					{
						resources = this.IncreaseAspect(resources as PdfCosIndirectReference, this.parentAddress);
					}

					if (resources == null)
					{
						continue;
					}

					page[PdfNames.Resources] = resources;

					// Each of the six resource categories is resolved one level when it is an
					// indirect reference. Their own entries are not walked.
					var resourcesDict = resources as PdfCosDictionary;

					var fontResourceReference = resourcesDict[PdfNames.Font] as PdfCosIndirectReference;
					if (fontResourceReference != null)
					{
						resourcesDict[PdfNames.Font] = this.IncreaseAspect(fontResourceReference, this.parentAddress);
					}

					var xObjectResourceReference = resourcesDict[PdfNames.XObject] as PdfCosIndirectReference;
					if (xObjectResourceReference != null)
					{
						resourcesDict[PdfNames.XObject] = this.IncreaseAspect(xObjectResourceReference, this.parentAddress);
					}

					var colorSpaceResourceReference = resourcesDict[PdfNames.ColorSpace] as PdfCosIndirectReference;
					if (colorSpaceResourceReference != null)
					{
						resourcesDict[PdfNames.ColorSpace] = this.IncreaseAspect(colorSpaceResourceReference, this.parentAddress);
					}

					var patternResourceReference = resourcesDict[PdfNames.Pattern] as PdfCosIndirectReference;
					if (patternResourceReference != null)
					{
						resourcesDict[PdfNames.Pattern] = this.IncreaseAspect(patternResourceReference, this.parentAddress);
					}

					var shadingResourceReference = resourcesDict[PdfNames.Shading] as PdfCosIndirectReference;
					if (shadingResourceReference != null)
					{
						resourcesDict[PdfNames.Shading] = this.IncreaseAspect(shadingResourceReference, this.parentAddress);
					}

					var propertiesResourceReference = resourcesDict[PdfNames.Properties] as PdfCosIndirectReference;
					if (propertiesResourceReference != null)
					{
						resourcesDict[PdfNames.Properties] = this.IncreaseAspect(propertiesResourceReference, this.parentAddress);
					}

					resourcesDict.BuildDialog = false;
				}
				else if (pageEntry == ReferenceConverter.ShowStub(450040))
				{
					this.DeployDrive(page[PdfNames.Group], false, true);
				}
				else
				{
					var value = page[pageEntry];
					if (value.Type == PdfCosObjectType.IndirectReference)
					{
						value = this.IncreaseAspect(value as PdfCosIndirectReference, this.parentAddress);
						page[pageEntry] = value;
					}
				}
			}

			page.BuildDialog = false;

			return page;
		}
		/// <summary>
		/// Returns the page dictionaries for the given indices, with inherited resources, boxes and
		/// Rotate merged in. When copying (currentManager) without parentAddress, the work runs on
		/// a cloned table, and the original table is put back at the end.
		/// </summary>
		internal PdfCosDictionary[] AttachBuilder(int[] generator, bool currentManager, bool parentAddress)
		{
			// The original table is saved so that it can be restored whether or not a clone was
			// made.
			var cacheVersionTree = this.versionPosition;
			PdfXrefEntry[] cloneVersionTree;
			int pageIndex;

			if (currentManager)
			{
				if (!parentAddress)
				{
					cloneVersionTree = new PdfXrefEntry[this.versionPosition.Length];
					for (pageIndex = 0; pageIndex < cloneVersionTree.Length; pageIndex++)
					{
						if (this.versionPosition[pageIndex] != null)
						{
							cloneVersionTree[pageIndex] = new PdfXrefEntry(this.versionPosition[pageIndex]);
						}
					}
					this.versionPosition = cloneVersionTree;
				}
			}

			var resultArray = new PdfCosDictionary[generator.Length];

			for (int resultIndex = 0; resultIndex < generator.Length; ++resultIndex)
			{
				PdfCosDictionary page = null;
				// Leaf pages collected by the tree walks are used when the index is in range, and
				// otherwise the page is found by walking the tree.
				if (generator[resultIndex] < valuesLength.Count)
				{
					page = this.valuesLength[generator[resultIndex]];
				}

				if (page == null)
				{
					page = this.ProcessMenuItem(generator[resultIndex]);
				}

				// Resources must be merged before copying, so that the copy carries the inherited
				// entries.
				this.CloneXmlFile(page);

				if (currentManager)
				{
					// The copy keeps the source page's original object number, which the copy
					// itself would not carry.
					var orgOb = (page as PdfCosDictionaryContainer).OriginalObjectNumber;
					page = StubProvider.PrintForm(page);
					(page as PdfCosDictionaryContainer).OriginalObjectNumber = orgOb;

					this.DeployDrive(page, true, true);

					var annots = page[PdfNames.Annots] as PdfCosArray;
					if (annots != null)
					{
						// A fresh Annots array is built, so adding to or removing from the
						// returned page's list leaves the source array unchanged.
						var copyOfAnnots = new PdfCosArray();

						for (int index = 0; index < annots.Length; ++index)
						{
							copyOfAnnots.Add(annots[index]);
						}

						page[PdfNames.Annots] = copyOfAnnots;
					}
				}

				// Box and Rotate inheritance runs for every page, whether it was copied or not.
				this.SelectServer(page, PdfNames.MediaBox);
				this.SelectServer(page, PdfNames.CropBox);
				this.SelectServer(page, PdfNames.TrimBox);
				this.SelectServer(page, PdfNames.BleedBox);
				this.SelectServer(page, PdfNames.ArtBox);

				this.SaveBuilder(page);

				resultArray[resultIndex] = page;
			}

			this.versionPosition = cacheVersionTree;

			return resultArray;
		}
		/// <summary>
		/// Copies an inheritable array attribute from the nearest ancestor when the page lacks it.
		/// Only arrays are taken, and the page keeps its own value when present.
		/// </summary>
		private void SelectServer(PdfCosDictionary generator, PdfCosName currentManager)
		{
			if (generator[currentManager] == null)
			{
				PdfCosArray array = null;
				if (generator[PdfNames.Parent] != null)
				{
					// The first walk follows Parent references through cached table objects only
					// and stops at the first ancestor that is not loaded.
					var parentReference = generator[PdfNames.Parent] as PdfCosIndirectReference;
					while (parentReference != null)
					{
						var objInLoadedFile = this.HideVector[parentReference.ObjectNumber];
						if (objInLoadedFile == null)
						{
							break;
						}

						var parent = objInLoadedFile.ReferencedObject as PdfCosDictionary;
						if (parent == null)
						{
							break;
						}

						array = parent[currentManager] as PdfCosArray;
						if (array != null)
						{
							break;
						}

						parentReference = parent[PdfNames.Parent] as PdfCosIndirectReference;
					}

					// The second walk follows Parent stored as a dictionary, with a visited set.
					// Only one of the two walks runs, because Parent is either a reference or a
					// dictionary.
					HashSet<PdfCosDictionary> visitedObjects = new HashSet<PdfCosDictionary>();
					var currentParent = generator[PdfNames.Parent] as PdfCosDictionary;
					while (currentParent != null)
					{
						if (visitedObjects.Contains(currentParent))
						{
							// Circular reference!
							break;
						}
						else
						{
							var notUsed = visitedObjects.Add(currentParent);
						}

						array = currentParent[currentManager] as PdfCosArray;
						if (array == null)
						{
							// An indirect attribute on the ancestor is resolved and cached in its
							// table slot before the array check.
							var parentReference = currentParent[currentManager] as PdfCosIndirectReference;
							if (parentReference != null)
							{
								var objInLoadedFile = this.HideVector[parentReference.ObjectNumber];
								if (objInLoadedFile == null)
								{
									break;
								}

								if (objInLoadedFile.ReferencedObject == null)
								{
									objInLoadedFile.ReferencedObject = this.IncreaseAspect(parentReference, parentAddress) as PdfCosArray;
								}

								array = objInLoadedFile.ReferencedObject as PdfCosArray;
							}
						}

						if (array != null)
						{
							break;
						}

						currentParent = currentParent[PdfNames.Parent] as PdfCosDictionary;
					}
				}

				if (array != null)
				{
					generator[currentManager] = array;
				}
			}
		}
		/// <summary>
		/// Copies Rotate from the nearest ancestor when the page has none, using the same two walks
		/// as SelectServer but matching numbers.
		/// </summary>
		private void SaveBuilder(PdfCosDictionary generator)
		{
			if (generator[PdfNames.Rotate] == null)
			{
				PdfCosNumber number = null;
				if (generator[PdfNames.Parent] != null)
				{
					var parentReference = generator[PdfNames.Parent] as PdfCosIndirectReference;
					while (parentReference != null)
					{
						var objInLoadedFile = this.HideVector[parentReference.ObjectNumber];
						if (objInLoadedFile == null)
						{
							break;
						}

						var parent = objInLoadedFile.ReferencedObject as PdfCosDictionary;
						if (parent == null)
						{
							break;
						}

						number = parent[PdfNames.Rotate] as PdfCosNumber;
						if (number != null)
						{
							break;
						}

						parentReference = parent[PdfNames.Parent] as PdfCosIndirectReference;
					}

					HashSet<PdfCosDictionary> visitedObjects = new HashSet<PdfCosDictionary>();
					var currentParent = generator[PdfNames.Parent] as PdfCosDictionary;
					while (currentParent != null)
					{
						if (visitedObjects.Contains(currentParent))
						{
							// Circular reference!
							break;
						}
						else
						{
							var notUsed = visitedObjects.Add(currentParent);
						}

						number = currentParent[PdfNames.Rotate] as PdfCosNumber;
						if (number == null)
						{
							var parentReference = currentParent[PdfNames.Rotate] as PdfCosIndirectReference;
							if (parentReference != null)
							{
								var objInLoadedFile = this.HideVector[parentReference.ObjectNumber];
								if (objInLoadedFile == null)
								{
									break;
								}

								if (objInLoadedFile.ReferencedObject == null)
								{
									objInLoadedFile.ReferencedObject = this.IncreaseAspect(parentReference, parentAddress) as PdfCosArray;
								}

								number = objInLoadedFile.ReferencedObject as PdfCosNumber;
							}
						}

						if (number != null)
						{
							break;
						}

						currentParent = currentParent[PdfNames.Parent] as PdfCosDictionary;
					}
				}

				if (number != null)
				{
					generator[PdfNames.Rotate] = number;
				}
			}
		}
		/// <summary>
		/// Merges a page's resources with the nearest inherited Resources dictionary and resolves
		/// the seven resource categories in both, then writes the result back to the page.
		/// </summary>
		private void CloneXmlFile(PdfCosDictionary generator)
		{
			PdfCosDictionary parentuplBru = null;
			if (generator[PdfNames.Parent] != null)
			{
				// The ancestor lookup uses the same two walks as SelectServer, and either one can
				// set the inherited dictionary.
				var parentReference = generator[PdfNames.Parent] as PdfCosIndirectReference;
				while (parentReference != null)
				{
					var objInLoadedFile = this.HideVector[parentReference.ObjectNumber];
					if (objInLoadedFile == null)
					{
						break;
					}

					var parent = objInLoadedFile.ReferencedObject as PdfCosDictionary;
					if (parent == null)
					{
						break;
					}

					parentuplBru = parent[PdfNames.Resources] as PdfCosDictionary;
					if (parentuplBru != null)
					{
						break;
					}

					parentReference = parent[PdfNames.Parent] as PdfCosIndirectReference;
				}

				HashSet<PdfCosDictionary> visitedObjects = new HashSet<PdfCosDictionary>();
				var currentParent = generator[PdfNames.Parent] as PdfCosDictionary;
				while (currentParent != null)
				{
					if (visitedObjects.Contains(currentParent))
					{
						// Circular reference!
						break;
					}
					else
					{
						var notUsed = visitedObjects.Add(currentParent);
					}

					parentuplBru = currentParent[PdfNames.Resources] as PdfCosDictionary;
					if (parentuplBru == null)
					{
						var parentReference = currentParent[PdfNames.Resources] as PdfCosIndirectReference;
						if (parentReference != null)
						{
							var objInLoadedFile = this.HideVector[parentReference.ObjectNumber];
							if (objInLoadedFile != null)
							{
								if (objInLoadedFile.ReferencedObject == null)
								{
									objInLoadedFile.ReferencedObject = this.IncreaseAspect(parentReference, parentAddress);
								}

								parentuplBru = objInLoadedFile.ReferencedObject as PdfCosDictionary;
							}
						}
					}

					if (parentuplBru != null)
					{
						break;
					}

					currentParent = currentParent[PdfNames.Parent] as PdfCosDictionary;
				}
			}
			PdfCosDictionary bru = generator[PdfNames.Resources] as PdfCosDictionary;
			if (bru == null)
			{
				var reference = generator[PdfNames.Resources] as PdfCosIndirectReference;
				if (reference != null)
				{
					// The page's own Resources is resolved through the table cache, and its Type
					// entry is set to null.
					var objInLoadedFile = this.HideVector[reference.ObjectNumber];
					if (objInLoadedFile != null)
					{
						if (objInLoadedFile.ReferencedObject == null)
						{
							objInLoadedFile.ReferencedObject = this.IncreaseAspect(reference, parentAddress);
						}

						bru = objInLoadedFile.ReferencedObject as PdfCosDictionary;
						if (bru != null)
						{
							bru[PdfNames.Type] = null;
						}
					}
				}
			}
			if (bru != null)
			{
				this.ExitDevice(PdfNames.Font, bru);
				this.ExitDevice(PdfNames.XObject, bru);
				this.ExitDevice(PdfNames.ExtGState, bru);
				this.ExitDevice(PdfNames.Shading, bru);
				this.ExitDevice(PdfNames.Pattern, bru);
				this.ExitDevice(PdfNames.Properties, bru);
				this.ExitDevice(PdfNames.ColorSpace, bru);
			}

			if (parentuplBru != null)
			{
				this.ExitDevice(PdfNames.Font, parentuplBru);
				this.ExitDevice(PdfNames.XObject, parentuplBru);
				this.ExitDevice(PdfNames.ExtGState, parentuplBru);
				this.ExitDevice(PdfNames.Shading, parentuplBru);
				this.ExitDevice(PdfNames.Pattern, parentuplBru);
				this.ExitDevice(PdfNames.Properties, parentuplBru);
				this.ExitDevice(PdfNames.ColorSpace, parentuplBru);
			}

			if ((bru != null) && (parentuplBru != null))
			{
				// Two different dictionaries are combined by EmulatorInfo.RegisterSymbol, and the
				// same object seen twice is kept as it is.
				if (!ReferenceEquals(bru, parentuplBru))
				{
					bru = EmulatorInfo.RegisterSymbol(bru, parentuplBru);
				}
			}
			else
			{
				// When either side is missing, the inherited dictionary is used. Without one
				// nothing is written, and the page keeps its own entry.
				bru = parentuplBru;
			}

			if (bru != null)
			{
				if (bru.Type == PdfCosObjectType.Cos)
				{
					// A parsed container is turned into a plain dictionary built from its
					// FormatFunction before it is stored on the page.
					bru = new PdfCosDictionary(bru.FormatFunction);
				}
				generator[PdfNames.Resources] = bru;
			}
		}
		/// <summary>
		/// Resolves one resource category through the table cache, marks a resulting dictionary
		/// with ReplaceGroup, and writes the resolved object back under the same key.
		/// </summary>
		private void ExitDevice(PdfCosName generator, PdfCosDictionary currentManager)
		{
			var currentReference = currentManager[generator] as PdfCosIndirectReference;
			if (currentReference != null)
			{
				var entry = this.HideVector[currentReference.ObjectNumber];
				if (entry != null)
				{
					if (entry.ReferencedObject == null)
					{
						entry.ReferencedObject = this.IncreaseAspect(currentReference, this.parentAddress);
					}

					var current = entry.ReferencedObject as PdfCosDictionary;
					if (current != null)
					{
						// DeployDrive pushes entries flagged with ReplaceGroup onto its stack even
						// when their type alone would not cause it.
						current.ReplaceGroup = true;
					}

					currentManager[generator] = entry.ReferencedObject;
				}
			}
		}
		/// <summary>
		/// Builds a detached dictionary holding a page's boxes, Rotate, Contents, Resources, Group
		/// and Annots, and fully expands it. The source page keeps its own entries.
		/// </summary>
		internal PdfCosDictionary PublishDomain(int generator)
		{
			if ((generator < 0) || (generator >= this.urlList))
			{
				throw new ArgumentOutOfRangeException(ReferenceConverter.ShowStub(449979));
			}

			var page = this.ProcessMenuItem(generator);
			// Boxes are inherited onto the page before they are copied, so the detached dictionary
			// receives the inherited values.
			this.SelectServer(page, PdfNames.MediaBox);
			this.SelectServer(page, PdfNames.CropBox);
			var clone = new PdfCosDictionary();
			clone[PdfNames.MediaBox] = page[PdfNames.MediaBox];
			clone[PdfNames.CropBox] = page[PdfNames.CropBox];
			clone[PdfNames.Rotate] = page[PdfNames.Rotate];
			clone[PdfNames.Contents] = page[PdfNames.Contents];
			clone[PdfNames.Resources] = page[PdfNames.Resources];
			clone[PdfNames.Group] = page[PdfNames.Group];
			clone[PdfNames.Annots] = page[PdfNames.Annots];
			this.DeployDrive(clone, true, true);
			this.SelectServer(clone, PdfNames.MediaBox);
			this.SelectServer(clone, PdfNames.CropBox);
			var annots = clone[PdfNames.Annots] as PdfCosArray;
			if (annots != null)
			{
				// A shallow copy of Annots keeps the detached dictionary's list separate from the
				// page's list.
				var copyOfAnnots = new PdfCosArray();

				for (int index = 0; index < annots.Length; ++index)
				{
					copyOfAnnots.Add(annots[index]);
				}

				clone[PdfNames.Annots] = copyOfAnnots;
			}
			return clone;
		}
		internal DriveFactory ReduceComponent
		{
			get
			{
				return this.currentManager;
			}
		}
		internal PdfSecurityHandler ViewBookmark
		{
			get
			{
				return this.parentAddress;
			}
		}
		internal string FreeToolbox
		{
			get
			{
				return this.syncObjectLength;
			}
		}
		/// <summary>
		/// The startxref offset found when the file was opened.
		/// </summary>
		internal long CheckMenu
		{
			get
			{
				return this.childName;
			}
		}
		/// <summary>
		/// Whether the first cross-reference section was a stream.
		/// </summary>
		internal bool ShowForm
		{
			get
			{
				return this.rootGenerator;
			}
		}
		internal BuilderTable RebuildForm
		{
			get
			{
				return this.syncObjectList;
			}
		}
		internal PdfCosDictionary BuildDialog
		{
			get
			{
				return this.wrapperCount;
			}
		}
		internal PdfCosDictionary DisconnectPlugin
		{
			get
			{
				return this.reasonAvailable;
			}
		}
		internal PdfCosDictionaryContainer ToggleDockingPane
		{
			get
			{
				return this.namesHeader;
			}
		}
		/// <summary>
		/// The live table, so callers see later growth and cached objects.
		/// </summary>
		internal PdfXrefEntry[] HideVector
		{
			get
			{
				return this.versionPosition;
			}
		}
		internal List<PdfCosDictionaryContainer> ReplaceComponent
		{
			get
			{
				return this.valuesLength;
			}
		}
		/// <summary>
		/// Page count. The setter changes the bound used by every page-index check.
		/// </summary>
		internal int NavigateTeltanex
		{
			get
			{
				return this.urlList;
			}

			set
			{
				this.urlList = value;
			}
		}
		/// <summary>
		/// Number of table slots, which is one more than the highest object number the table can
		/// hold.
		/// </summary>
		internal long SelectNetwork
		{
			get
			{
				return this.versionPosition.Length;
			}
		}
		/// <summary>
		/// Opens the file: finds the header, reads every cross-reference section, checks that each
		/// in-use offset lies inside the file, installs decryption if asked, and confirms that the
		/// catalog and the page-tree reference exist. It returns false on any failure.
		/// </summary>
		internal bool UncheckControl(string generator, bool currentManager)
		{
			bool result = false;

			var major = this.QuoteSymbol();

			if (major >= 0)
			{
				this.childName = this.FreeStub();
				if (this.childName > 0)
				{
					// The header position is passed as the shift for a retry. For example, a
					// header found at byte 512 means a missing section at 10000 is looked for
					// again at 10512, with 512 added to every table offset.
					if (this.FormatFunction(this.parentWrapper, this.childName, major))
					{
						result = true;

						for (int index = 0; index < this.versionPosition.Length; ++index)
						{
							if (this.versionPosition[index] != null)
							{
								// Any in-use entry pointing before 0 or past the end makes the
								// open fail.
								if (this.versionPosition[index].Type == 'n')
								{
									if ((this.versionPosition[index].Offset >= 0) &&  (this.versionPosition[index].Offset < this.generator.Length))
									{
										continue;
									}

									result = false;
									break;
								}
							}
						}
					}
				}
			}

			if (result)
			{
				// The generator string is used only when currentManager asks for decryption, and
				// otherwise a neutral handler is installed.
				if (currentManager)
				{
					this.ConnectFile(generator);
				}
				else
				{
					this.parentAddress = new DialogOptions();
				}

				PdfCosDictionaryContainer baseObj = null;
				var baseRef = this.nodeInstance[0][PdfNames.Root] as PdfCosIndirectReference;
				if (baseRef != null)
				{
					baseObj = this.IncreaseAspect(baseRef, parentAddress) as PdfCosDictionaryContainer;
				}

				result = baseObj != null;

				if (result)
				{
					var pageTreeReference = baseObj[PdfNames.Pages] as PdfCosIndirectReference;
					result = pageTreeReference != null;

					// The page tree itself is resolved only when decryption was requested.
					if (result && currentManager)
					{
						result = this.IncreaseAspect(pageTreeReference, parentAddress) as PdfCosDictionaryContainer != null;
					}
				}
			}

			return result;
		}
		/// <summary>
		/// Grows the table to at least the given number of slots and keeps existing entries. For
		/// example, 10 slots grown to 25 copies slots 0 to 9. A smaller request changes nothing.
		/// </summary>
		private void CheckRegistry(long generator)
		{
			if (this.versionPosition == null)
			{
				this.versionPosition = new PdfXrefEntry[generator];
			}
			else
			{
				if (generator > this.versionPosition.Length)
				{
					PdfXrefEntry[] newLength = new PdfXrefEntry[generator];
					Array.Copy(this.versionPosition, 0, newLength, 0, this.versionPosition.Length);
					this.versionPosition = newLength;
				}
			}
		}
		/// <summary>
		/// Reads the first 1024 bytes and looks for "%PDF-". It returns that position, or -1, and
		/// stores the three characters that follow it.
		/// </summary>
		internal int QuoteSymbol()
		{
			var strd = this.generator.Seek(0, SeekOrigin.Begin);
			var read = this.generator.Read(this.parentWrapper, 0, 1024);

			byte[] pdfPtr = {(byte)'%', (byte)'P', (byte)'D', (byte)'F', (byte)'-'};
			var indexOfPDFVersion = TemplateHelper.ShowStub(this.parentWrapper, 0, pdfPtr);
			if (indexOfPDFVersion >= 0)
			{
				this.syncObjectLength = ViewLoader.EditSolution.HideWindow(this.parentWrapper, indexOfPDFVersion + 5, 3);
			}

			return indexOfPDFVersion;
		}
		/// <summary>
		/// Reads the last 4096 bytes, or the whole file when it is shorter, and parses the number
		/// after the last "startxref". For example, a tail of "startxref\n12345\n%%EOF" gives
		/// 12345, and -1 means the keyword was not found.
		/// </summary>
		internal long FreeStub()
		{
			var numRevToRead = 4096;
			var buffer = new byte[numRevToRead];

			long result = -1;

			var pos = Math.Max(0, this.generator.Length - numRevToRead);
			this.generator.Seek(pos, SeekOrigin.Begin);
			var read = this.generator.Read(buffer, 0, numRevToRead);

			if (read > 0)
			{
				byte[] startxref = { (byte)'s', (byte)'t', (byte)'a', (byte)'r', (byte)'t', (byte)'x', (byte)'r', (byte)'e', (byte)'f'};

				// Scanning backwards finds the last occurrence, which belongs to the newest
				// revision.
				for (var currentPtr = read - startxref.Length; currentPtr >= 0; currentPtr--)
				{
					if (TemplateHelper.ConnectPath(buffer, currentPtr, startxref, 0, startxref.Length))
					{
						// 9 is the keyword's length. Bytes for which TemplateHelper.SortImage is
						// true are skipped, then the digits that follow are collected.
						currentPtr += 9;

						while ((currentPtr < read) && (TemplateHelper.SortImage(buffer[currentPtr])))
						{
							currentPtr += 1;
						}

						var firstDigiPtr = currentPtr;

						for (; (currentPtr < read) && ((buffer[currentPtr] >= 48) && (buffer[currentPtr] <= 57)); currentPtr++)
						{
						}

						result = (long)NodeContext.RemoveStream(buffer, firstDigiPtr, currentPtr - firstDigiPtr);

						break;
					}
				}
			}

			return result;
		}
		/// <summary>
		/// Reads the section at the given offset, then recursively follows the pointers stored in
		/// that section's trailer. It fails when a pointer equals the current offset.
		/// </summary>
		internal bool FormatFunction(byte[] generator, long currentManager, int parentAddress)
		{
			if (this.ExtractView(generator, currentManager, parentAddress))
			{
				// The section just read added its trailer last, so the last element belongs to
				// this section even if earlier calls added others.
				var trailer = this.nodeInstance[this.nodeInstance.Count - 1];
				// The pointer under ShowStub(450053) is followed first, and then the pointer under
				// ShowStub(450070), which must also lie inside the file.
				long prev = (long)trailer.CopyAssembly(ReferenceConverter.ShowStub(450053), -1.0);
				if (prev > 0)
				{
					if (prev == currentManager)
					{
						return false;
					}
					if (!this.FormatFunction(generator, prev, parentAddress))
					{
						return false;
					}
				}

				long xref = (long)trailer.CopyAssembly(ReferenceConverter.ShowStub(450070), -1.0);
				if (xref > 0)
				{
					if ((xref == currentManager) || (xref >= this.generator.Length))
					{
						return false;
					}
					if (!this.FormatFunction(generator, xref, parentAddress))
					{
						return false;
					}
				}

				return true;
			}

			return false;
		}
		/// <summary>
		/// Reads one cross-reference section, choosing classic table or stream parsing from the
		/// first non-blank byte. It can retry once at offset plus shift.
		/// </summary>
		internal bool ExtractView(byte[] generator, long currentManager, int parentAddress)
		{
			bool foundXRef = false;
			int currentLength = 0;
			for (int copiesIndex = 0; copiesIndex < 2; ++copiesIndex)
			{
				var  tmp = this.generator.Seek(currentManager, SeekOrigin.Begin);
				int current = this.generator.ReadByte();
				while (TemplateHelper.SortImage(current))
				{
					current = this.generator.ReadByte();
				}
				// Steps back one byte so that the parser starts on the byte that was just
				// classified.
				var abc = this.generator.Seek(-1, SeekOrigin.Current);

				if (current == 'x')
				{
					// Only the first section read sets rootGenerator, so the flag reports the
					// newest section's kind.
					if (!this.keywordsHandle)
					{
						this.keywordsHandle = true;
						this.rootGenerator = false;
					}

					foundXRef = this.GenerateForm(generator, currentLength);
				}
				else if (current >= 48 && current <= 57)
				{
					if (!this.keywordsHandle)
					{
						this.keywordsHandle = true;
						this.rootGenerator = true;
					}

					foundXRef = this.CloseSelection(generator, currentLength);
				}

				if (foundXRef || parentAddress == 0)
				{
					break;
				}
				// On retry, currentLength carries the shift so that every offset in the table is
				// moved by the same amount.
				currentManager += parentAddress;
				currentLength = parentAddress;
			}

			return foundXRef;
		}
		/// <summary>
		/// Parses a classic table: a start token, then subsections of first number and count, each
		/// followed by offset, generation and type entries. It then expects a trailer dictionary,
		/// whose result it appends to nodeInstance.
		/// </summary>
		private bool GenerateForm(byte[] generator, int currentManager)
		{
			SymbolService index;
			var length = this.currentManager.FindVector.SplitAddin(generator, out index);
			if (index != SymbolService.versionPosition)
			{
				return false;
			}

			for (; ;)
			{
				this.currentManager.FindVector.FindVector();

				// Each subsection header begins with a digit, so any other byte ends the entry
				// list.
				var peek = this.generator.Peek();
				if ((peek < 48) || (peek > 57))
				{
					break;
				}

				length = this.currentManager.FindVector.SplitAddin(generator, out index);
				if (index != SymbolService.syncObjectList)
				{
					return false;
				}
				var fromObjNumber = (int)NodeContext.RemoveStream(generator, 0, length);

				length = this.currentManager.FindVector.SplitAddin(generator, out index);
				if (index != SymbolService.syncObjectList)
				{
					return false;
				}
				var loadedCount = (int)NodeContext.RemoveStream(generator, 0, length);

				// Rejects negative values, a number range that would overflow int, and counts
				// larger than the bytes left in the file.
				if ((fromObjNumber < 0) || (loadedCount < 0) || ((long)fromObjNumber + loadedCount > int.MaxValue) || (loadedCount > this.generator.Length - this.generator.Position))
				{
					return false;
				}

				this.CheckRegistry(fromObjNumber + loadedCount);

				for (int documentIndex = fromObjNumber; documentIndex < fromObjNumber + loadedCount; ++documentIndex)
				{
					length = this.currentManager.FindVector.SplitAddin(generator, out index);
					if (index != SymbolService.syncObjectList)
					{
						return false;
					}
					var offset = (long)NodeContext.RemoveStream(generator, 0, length);

					length = this.currentManager.FindVector.SplitAddin(generator, out index);
					if (index != SymbolService.syncObjectList)
					{
						return false;
					}
					var generation = (int)NodeContext.RemoveStream(generator, 0, length);

					length = this.currentManager.FindVector.SplitAddin(generator, out index);
					var type = (char)generator[0];

					// When the entry read for object 1 is free with offset 0 and generation 65535,
					// it is stored at 0 instead. The loop then continues from 1, so for a
					// subsection "1 4" entries land at 0 to 4.
					if ((offset == 0) && (generation == 65535) && (type == 'f') && (documentIndex == 1))
					{
						documentIndex = 0;
					}

					// Only empty slots are filled, so an entry already set by a newer section is
					// kept.
					if (this.versionPosition[documentIndex] == null)
					{
						this.versionPosition[documentIndex] = new PdfXrefEntry(offset + currentManager, generation, type);
					}
				}
			}

			if ((this.versionPosition == null) || (this.versionPosition.Length == 0))
			{
				return false;
			}

			// After the entries, SymbolService.keywordsHandle and then SymbolService.parentWrapper
			// must follow before the trailer dictionary is parsed.
			length = this.currentManager.FindVector.SplitAddin(generator, out index);
			if (index != SymbolService.keywordsHandle)
			{
				return false;
			}

			length = this.currentManager.FindVector.SplitAddin(generator, out index);
			if (index != SymbolService.parentWrapper)
			{
				return false;
			}

			var knownPrev = this.currentManager.RemoveStream(generator, 0, 0);
			if (knownPrev == null)
			{
				return false;
			}

			// The object returned by calling InsertPage on the parsed trailer is what gets
			// appended.
			var streamGenerator = knownPrev.InsertPage();
			this.nodeInstance.Add(streamGenerator);

			return true;
		}
		/// <summary>
		/// Parses a cross-reference stream object at the current position. The stream's dictionary
		/// also serves as that section's trailer.
		/// </summary>
		internal bool CloseSelection(byte[] generator, int currentManager)
		{
			bool foundXRef = false;
			var stream = this.currentManager.SplitAddin(generator, true, "") as PdfCosStream;

			if (stream != null)
			{
				this.nodeInstance.Add(stream);

				var size = stream.PrintAddin(ReferenceConverter.ShowStub(25905), 0);

				// The table is sized from the ShowStub(25905) entry, and grown further if the
				// stream's own object number lies beyond it.
				this.CheckRegistry(size);

				if (stream.QuoteSymbol >= this.versionPosition.Length)
				{
					this.CheckRegistry(stream.QuoteSymbol + 1);
				}

				foundXRef = this.TestCondition(stream, size, currentManager);

			}

			return foundXRef;
		}
		/// <summary>
		/// Decodes a cross-reference stream's entries using the three field widths in the
		/// ShowStub(13692) array. Without a ShowStub(450081) array there is one subsection from 0
		/// with currentManager entries; otherwise the array is read as pairs of first number and
		/// count.
		/// </summary>
		internal bool TestCondition(PdfCosStream generator, int currentManager, int parentAddress)
		{
			bool result = false;
			var indexArray = generator[ReferenceConverter.ShowStub(13692)] as PdfCosArray;
			if (indexArray != null)
			{
				var w1 = indexArray.HideVector(0);
				var w2 = indexArray.HideVector(1);
				var w3 = indexArray.HideVector(2);

				var data = generator.DecodedStream as PdfBlockStream;

				var indexArray2 = generator[ReferenceConverter.ShowStub(450081)] as PdfCosArray;
				if (indexArray2 == null)
				{
					result = this.EnableReference(data, 0, currentManager, w1, w2, w3, parentAddress);
				}
				else
				{
					int index = 0;
					while (index < indexArray2.Length)
					{
						int subSectionFirstObjNum = indexArray2.HideVector(index);
						int subSectionObjCount = indexArray2.HideVector(index + 1);
						// Each pair is decoded in turn, and the returned result is that of the
						// last pair.
						result = this.EnableReference(data, subSectionFirstObjNum, subSectionObjCount, w1, w2, w3, parentAddress);
						index += 2;
					}
				}
			}

			return result;
		}
		/// <summary>
		/// Decodes count entries of fixed-width big-endian fields into the table, starting at the
		/// given object number. rootGenerator is the shift added to in-use offsets.
		/// </summary>
		internal bool EnableReference(PdfBlockStream generator, int currentManager, int parentAddress, int syncObjectLength, int childName, int keywordsHandle, int rootGenerator)
		{
			var type = 0;
			var offset = 0;
			var generation = 0;

			if ((currentManager < 0) || (parentAddress < 0))
			{
				return false;
			}

			// The count is cut to the whole entries left in the data. For example, widths 1, 2 and
			// 1 make 4-byte entries, so 40 remaining bytes allow at most 10.
			var entryWidth = (long)syncObjectLength + childName + keywordsHandle;
			if (entryWidth > 0)
			{
				var availableEntries = Math.Max(0L, (generator.Length - generator.Position) / entryWidth);
				if (parentAddress > availableEntries)
				{
					parentAddress = (int)availableEntries;
				}
			}

			if ((long)currentManager + parentAddress > int.MaxValue)
			{
				return false;
			}

			this.CheckRegistry(currentManager + parentAddress);

			for (int documentIndex = currentManager; documentIndex < currentManager + parentAddress; ++documentIndex)
			{
				// Bytes are read even for slots that are already filled, which keeps the data
				// aligned with the next entry.
				type = generation = offset = 0;
				int temp = 0;
				for (; temp < syncObjectLength; ++temp)
				{
					type = (type << 8) + generator.ReadByte();
				}
				temp = 0;
				for (; temp < childName; ++temp)
				{
					offset = (offset << 8) + generator.ReadByte();
				}
				temp = 0;
				for (; temp < keywordsHandle; ++temp)
				{
					generation = (generation << 8) + generator.ReadByte();
				}

				if (this.versionPosition[documentIndex] == null)
				{
					// A type width of 0 means type 1. For example, the bytes 01 00 2A 00 give type
					// 1, offset 42 and generation 0, which becomes 'n' at 42 plus the shift.
					int i = syncObjectLength != 0 ? type : 1;
					char k;
					switch (i)
					{
					case 2 :
						k = 'o';
						break;
					case 1 :
						k = 'n';
						break;
					case 0 :
						k = 'f';
						break;
					default :
						k = '\0';
						break;
					}
					var type1 = k;
					long offset1 = childName != 0 ? offset : 0;
					if (type1 == 'n')
					{
						// Only in-use offsets are file positions, so only they get the shift. For
						// type 2 the offset field holds the containing stream's number.
						offset1 += (long)rootGenerator;
					}

					var generation1 = keywordsHandle != 0 ? generation : 0;
					this.versionPosition[documentIndex] = new PdfXrefEntry(offset1, generation1, type1);
				}
			}

			return true;
		}
		/// <summary>
		/// Resolves an indirect reference through the table and caches the result in the entry. It
		/// returns null for object 0 or less, for numbers beyond the table, and for empty slots.
		/// </summary>
		internal PdfCosObject IncreaseAspect(PdfCosIndirectReference generator, PdfSecurityHandler currentManager, bool parentAddress = true, string syncObjectLength = "")
		{
			PdfCosObject result = null;
			var undisposedStreams = new Dictionary<int, PdfCosStream>();

			var objRef = generator.ObjectNumber;
			if (objRef > 0)
			{
				if (objRef < this.versionPosition.Length)
				{
					var entry = this.versionPosition[objRef];
					if (entry != null)
					{
						result = entry.ReferencedObject;

						var prepareLoad = result as PdfCosStream;
						// A cached stream flagged BuildAspect is parsed again when parentAddress
						// is true, and any other cached object is returned as it is.
						var loadAgain = prepareLoad != null && prepareLoad.BuildAspect && parentAddress;

						if (result == null || loadAgain)
						{
							switch (entry.Type)
							{
								case 'n' :
									var pos = this.generator.Seek(entry.Offset, SeekOrigin.Begin);

									// parentAddress and syncObjectLength are passed through to the
									// parser unchanged.
									result = this.currentManager.SplitAddin(this.parentWrapper, parentAddress, syncObjectLength);

									var container = result as PdfCosDictionaryContainer;
									if (container != null)
									{
										container.FileOffset = entry.Offset;
									}

									var stream = result as PdfCosStream;
									// A stream that has a data position but no data is queued for
									// recovery, and only when parentAddress allows stream data to
									// be read.
									if (stream != null && stream.LoadDialog > 0 && stream.InternalStream == null && parentAddress)
									{
										undisposedStreams[(int)objRef] = stream;
									}

									break;
								case 'o' :
									var tmpEntryRef = new PdfCosIndirectReference((int)entry.Offset, 0);
									// The containing object stream is resolved recursively, and
									// then every object it holds is unpacked into its slot.
									var tmpStream = this.IncreaseAspect(tmpEntryRef, currentManager) as PdfCosStream;
									if (tmpStream != null)
									{
										this.CopyAssembly(tmpStream, (int)objRef);
										result = this.versionPosition[objRef].ReferencedObject;

										var resultTmpDict = result as PdfCosDictionary;
										if (resultTmpDict != null)
										{
											// A dictionary taken from an object stream is wrapped
											// so that it carries its own object number, as a
											// directly parsed container does.
											var resultContainer = new PdfCosDictionaryContainer(resultTmpDict);
											resultContainer.QuoteSymbol = objRef;
											resultContainer.OriginalObjectNumber = objRef;
											this.versionPosition[objRef].ReferencedObject = resultContainer;
											result = resultContainer;
										}
									}

									break;
								case 'f' :
									result = PdfCosNull.SaveDrive;
									break;
							}

							// The cache is filled before recovery runs, so references met during
							// recovery find this object already loaded.
							entry.ReferencedObject = result;
						}
					}
				}
			}

			if (undisposedStreams.Count > 0)
			{
				this.UnregisterStore(undisposedStreams);
			}

			return result;
		}
		/// <summary>
		/// Unpacks an object stream. The ShowStub(15867) entry gives the number of header pairs,
		/// and ShowStub(450094) gives where the object data starts in the decoded stream.
		/// </summary>
		private void CopyAssembly(PdfCosStream generator, int currentManager)
		{
			var patternCount = generator.PrintAddin(ReferenceConverter.ShowStub(15867), 0);
			var first = generator.PrintAddin(ReferenceConverter.ShowStub(450094), 0);
			var patObjNumbers = new int[patternCount];
			var patOffsets = new int[patternCount];

			var data = generator.DecodedStream as PdfBlockStream;

			// A separate parser over the decoded data leaves the file reader's position untouched.
			var scanDriver = new DriveFactory(data);
			SymbolService scanToken = SymbolService.syncObjectList;

			for (var index = 0; index < patternCount; ++index)
			{
				var length = scanDriver.FindVector.SplitAddin(this.parentWrapper, out scanToken);
				// A pair whose tokens are not numbers leaves zeros, which fail the object-number
				// check below.
				if (scanToken == SymbolService.syncObjectList)
				{
					patObjNumbers[index] = (int)NodeContext.RemoveStream(this.parentWrapper, 0, length);
				}

				length = scanDriver.FindVector.SplitAddin(this.parentWrapper, out scanToken);
				if (scanToken == SymbolService.syncObjectList)
				{
					patOffsets[index] = (int)NodeContext.RemoveStream(this.parentWrapper, 0, length);
				}
			}

			for (var index = 0; index < patternCount; ++index)
			{
				if ((patObjNumbers[index] >= 1) && (patObjNumbers[index] < this.versionPosition.Length))
				{
					// Each object is parsed at the data start plus its offset. For example, data
					// starting at 12 with header "5 0 6 20" puts object 5 at 12 and object 6 at
					// 32.
					var seekTmp = data.Seek(first + patOffsets[index], SeekOrigin.Begin);
					var valueFromStream = scanDriver.HideCommand(this.parentWrapper, patObjNumbers[index]);

					if (this.versionPosition[patObjNumbers[index]] != null)
					{
						if (this.versionPosition[patObjNumbers[index]].Type == 'o')
						{
							// The object is stored only if the table says it lives in this stream,
							// so an entry that a newer revision moved elsewhere is not
							// overwritten.
							if (this.versionPosition[patObjNumbers[index]].Offset == generator.QuoteSymbol)
							{
								this.versionPosition[patObjNumbers[index]].ReferencedObject = valueFromStream;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Replaces every reference inside every loaded dictionary and array with its resolved
		/// object, then does the same for leaf pages created in memory, whose original number is 0.
		/// </summary>
		internal void PrintAddin()
		{
			for (int referencedObjectIndex = 0; referencedObjectIndex < this.versionPosition.Length; ++referencedObjectIndex)
			{
				if (this.versionPosition[referencedObjectIndex] != null)
				{
					if (this.versionPosition[referencedObjectIndex].ReferencedObject != null)
					{
						var type = this.versionPosition[referencedObjectIndex].ReferencedObject.Type;

						switch (type)
						{
						case PdfCosObjectType.Dictionary :
						case PdfCosObjectType.Cos :
							this.QuoteGroup(this.versionPosition[referencedObjectIndex].ReferencedObject as PdfCosDictionary);
							break;
						case PdfCosObjectType.Array :
							this.Change(this.versionPosition[referencedObjectIndex].ReferencedObject as PdfCosArray);
							break;
						}
					}
				}
			}

			for (var referencedObjectIndex = 0; referencedObjectIndex < this.valuesLength.Count; ++referencedObjectIndex)
			{
				if (this.valuesLength[referencedObjectIndex].OriginalObjectNumber == 0)
				{
					this.QuoteGroup(this.valuesLength[referencedObjectIndex]);
				}
			}
		}
		/// <summary>
		/// Replaces each indirect value in a dictionary with its resolved object, using the null
		/// object when resolution fails, and recurses into nested dictionaries and arrays.
		/// </summary>
		internal void QuoteGroup(PdfCosDictionary generator)
		{
			foreach (var code in generator.Keys)
			{
				var type = generator[code].Type;

				switch (type)
				{
				case PdfCosObjectType.IndirectReference :
					var value = this.IncreaseAspect(generator[code] as PdfCosIndirectReference, parentAddress);
					if (value == null)
					{
						value = PdfCosNull.SaveDrive;
					}

					generator[code] = value;
					break;
				case PdfCosObjectType.Dictionary :
					this.QuoteGroup(generator[code] as PdfCosDictionary);
					break;
				case PdfCosObjectType.Array :
					this.Change(generator[code] as PdfCosArray);
					break;
				}
			}
		}
		/// <summary>
		/// Does for array elements what QuoteGroup does for dictionary values.
		/// </summary>
		private void Change(PdfCosArray generator)
		{
			for (int index = 0; index < generator.Length; ++index)
			{
				var type = generator[index].Type;

				switch (type)
				{
				case PdfCosObjectType.IndirectReference :
					var value = this.IncreaseAspect(generator[index] as PdfCosIndirectReference, parentAddress);
					if (value == null)
					{
						value = PdfCosNull.SaveDrive;
					}

					generator[index] = value;
					break;
				case PdfCosObjectType.Dictionary :
					this.QuoteGroup(generator[index] as PdfCosDictionary);
					break;
				case PdfCosObjectType.Array :
					this.Change(generator[index] as PdfCosArray);
					break;
				}
			}
		}
		/// <summary>
		/// Page index of an object number, or -1 if no leaf with that number was recorded.
		/// </summary>
		internal int SaveView(long generator)
		{
			return this.caption.IndexOf(generator);
		}
		/// <summary>
		/// Finds a page by index through the page tree, starting with a page counter of 0.
		/// </summary>
		internal PdfCosDictionary ProcessMenuItem(int generator)
		{
			if ((generator < 0) || (generator >= this.urlList))
			{
				throw new ArgumentOutOfRangeException(ReferenceConverter.ShowStub(449979));
			}

			var pageTree = this.syncObjectList[PdfNames.Pages] as PdfCosDictionary;
			var defaultArg = 0;

			return this.ProcessMenuItem(pageTree, generator, ref defaultArg);
		}
		/// <summary>
		/// parentAddress is a running count of pages already passed. A node is returned when it is
		/// a leaf, with a ShowStub(23810) entry equal to ShowStub(450107) or no Kids, and the
		/// counter equals the target.
		/// </summary>
		private PdfCosDictionary ProcessMenuItem(PdfCosDictionary generator, int currentManager, ref int parentAddress)
		{
			if ((generator.Change(ReferenceConverter.ShowStub(23810), "") == ReferenceConverter.ShowStub(450107) || generator[PdfNames.Kids] == null) && currentManager == parentAddress)
			{
				return generator;
			}

			// A subtree's size comes from its ShowStub(634) entry, and a missing entry counts as 1
			// page. For example, with kids A (3) and B (2) and target 4: A is skipped and the
			// counter becomes 3, B contains 4, B's first leaf adds 1 and the counter becomes 4,
			// and B's second leaf is returned.
			var count = generator.PrintAddin(ReferenceConverter.ShowStub(634), 1);
			if ((currentManager >= parentAddress) && (currentManager < parentAddress + count))
			{
				var kids = generator[PdfNames.Kids] as PdfCosArray;
				if (kids == null)
				{
					var reference = generator[PdfNames.Kids] as PdfCosIndirectReference;
					if (reference != null)
					{
						kids = this.IncreaseAspect(reference, this.parentAddress) as PdfCosArray;
					}
				}
				if (kids == null)
				{
					return null;
				}
				PdfCosDictionary result = null;

				for (int index = 0; index < kids.Length; ++index)
				{
					result = kids[index] as PdfCosDictionary;
					if (result == null)
					{
						var reference = kids[index] as PdfCosIndirectReference;
						if (reference != null)
						{
							result = this.IncreaseAspect(reference, this.parentAddress) as PdfCosDictionary;
						}
					}

					result = this.ProcessMenuItem(result, currentManager, ref parentAddress);
					if (result != null)
					{
						return result;
					}
				}
			}
			else
			{
				// A subtree that cannot contain the target is skipped whole by adding its size.
				parentAddress += count;
			}

			return null;
		}
		/// <summary>
		/// Expands an object graph depth first with an explicit stack, replacing references with
		/// resolved objects in dictionaries and arrays. When currentManager is true, every parsed
		/// container met is marked with object number 0 and BuildDialog true. parentAddress is
		/// passed through to IncreaseAspect.
		/// </summary>
		internal void DeployDrive(PdfCosObject generator, bool currentManager, bool parentAddress)
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
			stack.Push(generator);
			bool replaceGroup = false;

			while (stack.Count > 0)
			{
				var current = stack.Pop();

				var type = current.Type;
				if ((type == PdfCosObjectType.Cos) || (type == PdfCosObjectType.Dictionary))
				{
					if ((current.Type == PdfCosObjectType.Cos) && (currentManager))
					{
						(current as PdfCosDictionaryContainer).QuoteSymbol = 0;
						(current as PdfCosDictionaryContainer).BuildDialog = true;
					}

					var dictionary = current as PdfCosDictionary;
					var keys = dictionary.Keys;

					for (int index = 0; index < keys.Length; ++index)
					{
						current = dictionary[keys[index]];
						type = current.Type;
						replaceGroup = current.ReplaceGroup;

						if (type == PdfCosObjectType.IndirectReference)
						{
							// The reference is resolved with the reload flag, so streams needing
							// data are reloaded and their data recovered when it is set.
							current = this.IncreaseAspect(current as PdfCosIndirectReference, this.parentAddress, parentAddress);

							if (current != null)
							{
								var old = dictionary[keys[index]];
								type = current.Type;
								dictionary[keys[index]] = current;

								if (current.Type == PdfCosObjectType.Cos)
								{
									current = current as PdfCosDictionaryContainer;
									type = PdfCosObjectType.Dictionary;
									var flag = (current as PdfCosDictionary).Change(ReferenceConverter.ShowStub(23810), "");
									// A resolved container whose ShowStub(23810) entry equals
									// ShowStub(450107) or ShowStub(450118) is put back as the
									// original reference and is not walked.
									if (flag == ReferenceConverter.ShowStub(450107) || flag == ReferenceConverter.ShowStub(450118))
									{
										type = PdfCosObjectType.IndirectReference;
										dictionary[keys[index]] = old;
									}
								}

								replaceGroup = current.ReplaceGroup;
							}
						}

						// Entries flagged ReplaceGroup are walked too, whatever their type.
						if (((type == PdfCosObjectType.Array) || (type == PdfCosObjectType.Dictionary)) ||
							(replaceGroup))
						{
							stack.Push(current);
						}
					}

					dictionary.BuildDialog = false;
				}
				else if (type == PdfCosObjectType.Array)
				{
					var array = current as PdfCosArray;

					for (var arrayIndex = 0; arrayIndex < array.Length; ++arrayIndex)
					{
						current = array[arrayIndex];
						type = current.Type;

						if (type == PdfCosObjectType.IndirectReference)
						{
							current = this.IncreaseAspect(current as PdfCosIndirectReference, this.parentAddress, parentAddress);
							if (current != null)
							{
								if (current.Type == PdfCosObjectType.Cos)
								{
									var tmpUplNext = (current as PdfCosDictionary).Change(ReferenceConverter.ShowStub(23810), "");
									// In arrays, only containers whose ShowStub(23810) entry
									// equals ShowStub(450107) stay as references. Every other
									// resolved object replaces its element.
									if (tmpUplNext != ReferenceConverter.ShowStub(450107))
									{
										array[arrayIndex] = current;
										type = PdfCosObjectType.Dictionary;
									}
								}
								else
								{
									type = current.Type;
									array[arrayIndex] = current;
								}
							}
						}

						// An array that contains itself is not pushed again.
						if (((type == PdfCosObjectType.Array) || (type == PdfCosObjectType.Dictionary)) && (!ReferenceEquals(current, array)))
						{
							stack.Push(current);
						}
					}

					array.BuildDialog = false;
				}
			}
		}
		/// <summary>
		/// Rebuilds the table by scanning the file's tokens from the given position, recording each
		/// object header it finds and collecting trailers as it goes. It always returns true.
		/// </summary>
		internal bool InsertPage(long generator)
		{
			this.generator.Position = generator;
			var currentPos = this.generator.Position;
			var read = this.generator.Read(this.parentWrapper, 0, 1024);
			this.generator.Position = currentPos;

			byte[] pdfPtr = {(byte)'%', (byte)'P', (byte)'D', (byte)'F', (byte)'-'};
			var indexOfPDFVersion = TemplateHelper.ShowStub(this.parentWrapper, 0, pdfPtr);

			if (indexOfPDFVersion >= 0)
			{
				// When the header appears in the first 1024 bytes, scanning starts 8 bytes past
				// it.
				this.generator.Position = currentPos + indexOfPDFVersion + 8;
			}

			PdfCosObject encrypt = null;
			PdfCosObject id = null;
			PdfCosObject root = null;
			PdfCosObject info = null;
			PdfCosObject prev = null;

			long currentStart = 0;
			long maxObjectNumber = 0;
			long tmpObjNumber = 0;
			long tmpObjGeneration = 0;
			long tmpObjOffset = 0;
			long lastNumberStart = 0;

			var ofsList = new List<long[]>();

			int tmpLength = 0;

			SymbolService token;

			do
			{
				currentStart = this.generator.Position;

				tmpLength = this.currentManager.FindVector.SplitAddin(this.parentWrapper, out token);
				// Each SymbolService.syncObjectList token shifts the last two numbers. For "12 0"
				// at position 500 followed by SymbolService.rootGenerator, the recorded entry is
				// object 12, generation 0, offset 500.
				if (token == SymbolService.syncObjectList)
				{
					tmpObjOffset = lastNumberStart;
					tmpObjNumber = tmpObjGeneration;
					lastNumberStart = currentStart;

					tmpObjGeneration = (int)NodeContext.RemoveStream(this.parentWrapper, 0, tmpLength);
				}

				if (token == SymbolService.rootGenerator)
				{
					var ofst = new long[3] {tmpObjNumber, tmpObjGeneration, tmpObjOffset};
					ofsList.Add(ofst);
					if (tmpObjNumber > maxObjectNumber)
					{
						maxObjectNumber = tmpObjNumber;
					}

					// SaveComponent parses what follows the header. Only a dictionary whose Type
					// equals ShowStub(450131) is turned into a trailer here.
					var trTmp = this.SaveComponent(ref encrypt, ref id);
					if (trTmp != null)
					{
						if (trTmp.GetKeyValueAsString(PdfNames.Type, "") == ReferenceConverter.ShowStub(450131))
						{
							if (trTmp[PdfNames.Encrypt] != null)
							{
								encrypt = trTmp[PdfNames.Encrypt];
							}
							if (trTmp[PdfNames.ID] != null)
							{
								id = trTmp[PdfNames.ID];
							}
							if (trTmp[PdfNames.Root] != null)
							{
								root = trTmp[PdfNames.Root];
							}
							if (trTmp[PdfNames.Info] != null)
							{
								info = trTmp[PdfNames.Info];
							}
							if (trTmp[PdfNames.Prev] != null)
							{
								prev = trTmp[PdfNames.Prev];
							}

							var streamDict = new PdfCosStream(trTmp.FormatFunction);
							// Size is one more than the highest object number seen so far, so it
							// covers only the objects before this point.
							streamDict[PdfNames.Size] = new PdfCosNumber((double)(maxObjectNumber + 1));

							var trTmpStream = trTmp as PdfCosStream;
							if (trTmpStream != null)
							{
								streamDict.InternalStream = trTmpStream.InternalStream;
							}

							streamDict[PdfNames.Root] = root;
							streamDict[PdfNames.Encrypt] = encrypt;
							streamDict[PdfNames.Info] = info;
							streamDict[PdfNames.Prev] = prev;
							streamDict[PdfNames.ID] = id;
							// New trailers are inserted at the front, so the last one found in the
							// file ends up at index 0.
							this.nodeInstance.Insert(0, streamDict);
						}
					}
				}

				if (token == SymbolService.parentWrapper)
				{
					// A dictionary read directly at top level is also kept as a trailer, with the
					// keys it lacks taken from earlier ones.
					var trWithoutStream = this.currentManager.RemoveStream(this.parentWrapper, 0, 0);
					if (trWithoutStream[PdfNames.Encrypt] != null)
					{
						encrypt = trWithoutStream[PdfNames.Encrypt];
					}
					if (trWithoutStream[PdfNames.ID] != null)
					{
						id = trWithoutStream[PdfNames.ID];
					}
					if (trWithoutStream[PdfNames.Root] != null)
					{
						root = trWithoutStream[PdfNames.Root];
					}
					if (trWithoutStream[PdfNames.Info] != null)
					{
						info = trWithoutStream[PdfNames.Info];
					}
					if (trWithoutStream[PdfNames.Prev] != null)
					{
						prev = trWithoutStream[PdfNames.Prev];
					}

					var streamDict = new PdfCosDictionary();
					streamDict[PdfNames.Size] = new PdfCosNumber((double)(maxObjectNumber + 1));
					streamDict[PdfNames.Root] = root;
					streamDict[PdfNames.Encrypt] = encrypt;
					streamDict[PdfNames.Info] = info;
					streamDict[PdfNames.Prev] = prev;
					streamDict[PdfNames.ID] = id;
					this.nodeInstance.Insert(0, streamDict);
				}

				if (token == SymbolService.urlList)
				{
					// After a SymbolService.urlList token, one extra byte is consumed before
					// scanning continues.
					this.generator.ReadByte();
				}
			} while (token != SymbolService.caption);

			this.CheckRegistry(maxObjectNumber + 1);
			for (int index = 0; index < ofsList.Count; ++index)
			{
				var positions = ofsList[index];
				tmpObjNumber = positions[0];
				tmpObjGeneration = positions[1];
				tmpObjOffset = positions[2];
				// Unlike normal loading, later headers overwrite earlier ones, so the last copy of
				// a number in the file wins.
				this.versionPosition[tmpObjNumber] = new PdfXrefEntry(tmpObjOffset, (int)tmpObjGeneration, 'n');
			}

			for (int documentIndex = 0; documentIndex < this.nodeInstance.Count; ++documentIndex)
			{
				var stream = this.nodeInstance[documentIndex] as PdfCosStream;

				if (stream != null)
				{
					var size = stream.PrintAddin(ReferenceConverter.ShowStub(25905), 0);
					// Stream trailers found during the scan have their entries decoded with no
					// shift, filling only the slots still empty.
					bool foundXRef = this.TestCondition(stream, size, 0);
				}
			}

			this.versionPosition[0] = new PdfXrefEntry(0, 65536, 'f');

			return true;
		}
		/// <summary>
		/// Parses the part after an object header. It returns the dictionary, when there is one,
		/// and handles any stream data so that the caller's token scan continues past it. For a
		/// dictionary whose ShowStub(23810) equals ShowStub(450131), the Encrypt and ID values are
		/// passed back through the ref parameters.
		/// </summary>
		private PdfCosDictionary SaveComponent(ref PdfCosObject generator, ref PdfCosObject currentManager)
		{
			long length = 0;
			long streamStart = 0;

			PdfCosDictionary tr = null;
			string filter = null;

			SymbolService token;
			var read = this.currentManager.FindVector.SplitAddin(this.parentWrapper, out token);

			if (token == SymbolService.parentWrapper)
			{
				tr = this.currentManager.RemoveStream(this.parentWrapper, 0, 0);
				if (tr == null)
				{
					throw new PdfInvalidDataException(ReferenceConverter.ShowStub(450142));
				}

				filter = tr.Change(ReferenceConverter.ShowStub(23810), "");
				if (filter == ReferenceConverter.ShowStub(450131))
				{
					if (tr[PdfNames.Encrypt] != null)
					{
						generator = tr[PdfNames.Encrypt];
					}
					if (tr[PdfNames.ID] != null)
					{
						currentManager = tr[PdfNames.ID];
					}
				}

				var filterName = tr.Change(ReferenceConverter.ShowStub(510), "");
				// A zero ShowStub(450191) length becomes 1 when Length is indirect or the filter
				// equals ShowStub(13389), so that the data branch below still runs.
				length = tr.PrintAddin(ReferenceConverter.ShowStub(450191), 0);
				if (length == 0)
				{
					if ((tr[PdfNames.Length] is PdfCosIndirectReference) || filterName == ReferenceConverter.ShowStub(13389))
					{
						++length; // prevent ignoring case "length 0"
					}
				}
			}

			var sign = this.currentManager.SortImage.Position;
			read = this.currentManager.FindVector.SplitAddin(this.parentWrapper, out token);
			// A SymbolService.syncObjectList token right after the dictionary leads to a return,
			// with the reader moved back so the caller reads that token itself.
			if (token == SymbolService.syncObjectList && tr != null)
			{
				this.currentManager.SortImage.Position = sign;
				return tr;
			}

			// Tokens are skipped until one of four stop tokens appears.
			while (!(token == SymbolService.wrapperCount || token == SymbolService.nodeInstance || token == SymbolService.urlList || token == SymbolService.caption))
			{
				this.currentManager.FindVector.SplitAddin(this.parentWrapper, out token);
			}

			if (token == SymbolService.wrapperCount)
			{
				// One byte is consumed after SymbolService.wrapperCount. If that byte is CR and LF
				// follows, the LF is consumed too.
				int temp = this.generator.ReadByte();
				if (temp == 13) // \r
				{
					temp = this.generator.Peek();
					if (temp == 10) // \n
					{
						this.generator.ReadByte();
					}
				}

				streamStart = this.generator.Position;
				if (length > 0)
				{
					if (filter == ReferenceConverter.ShowStub(450131))
					{
						var trPart = new PdfCosStream(tr.FormatFunction);

						// For a ShowStub(450131) dictionary, the data is read as it is into memory
						// and returned as the stream's content.
						var trData = new byte[length];

						this.generator.Read(trData, 0, trData.Length);

						var mem = new PdfBlockStream();
						mem.Write(trData, 0, trData.Length);

						trPart.InternalStream = mem;

						tr = trPart;
					}
					else
					{
						this.generator.Position = streamStart + length;
						// Other data is skipped by its length. If SymbolService.reasonAvailable
						// does not follow, the reader goes back and the data is scanned for an end
						// keyword.
						var read1 = this.currentManager.FindVector.SplitAddin(this.parentWrapper, out token);
						if (token != SymbolService.reasonAvailable)
						{
							this.generator.Position = streamStart;
							// The declared stream length is wrong; scan forward for the end keywords.
							byte[] endstreamPattern = new byte[]{(byte)'e', (byte)'n', (byte)'d', (byte)'s', (byte)'t', (byte)'r', (byte)'e', (byte)'a', (byte)'m'};
							byte[] endobjPattern = new byte[]{(byte)'e', (byte)'n', (byte)'d', (byte)'o', (byte)'b', (byte)'j'};

							var patternLen = endobjPattern.Length;
							this.generator.Read(this.parentWrapper, 0, patternLen);

							// A six-byte window slides forward one byte at a time. Only the first
							// six bytes of each pattern are compared, and the scan stops at end of
							// file.
							while (!(TemplateHelper.ConnectPath(this.parentWrapper, 0, endstreamPattern, 0, patternLen) || TemplateHelper.ConnectPath(this.parentWrapper, 0, endobjPattern, 0, patternLen)))
							{
								temp = this.generator.ReadByte();

								if (temp == -1)
								{
									break;
								}

								for (int documentIndex = 0; documentIndex < patternLen - 1; ++documentIndex)
								{
									this.parentWrapper[documentIndex] = this.parentWrapper[documentIndex + 1];
								}

								this.parentWrapper[patternLen - 1] = (byte)temp;
							}

							length = this.generator.Position - streamStart - patternLen;
						}
					}
				}
			}

			return tr;
		}
		/// <summary>
		/// Rebuilds the catalog wrapper from the object already cached in the Root slot, without
		/// parsing. If that slot holds no dictionary, the wrapper is built from null.
		/// </summary>
		internal void DisablePane()
		{
			var baseRef = this.nodeInstance[0][PdfNames.Root] as PdfCosIndirectReference;
			if (baseRef != null)
			{
				var acceptCallback = this.HideVector[baseRef.ObjectNumber];

				this.syncObjectList = new BuilderTable(acceptCallback.ReferencedObject as PdfCosDictionary);
			}
		}
	}
}
