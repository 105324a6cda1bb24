/*
 * Opens a PDF from a seekable stream and builds its object model on demand. It checks the header,
 * follows the startxref pointer through classic xref tables and xref streams (including /XRefStm
 * and /Prev chains), and records one PdfXrefEntry per object number in _xref. ClearSelection
 * resolves an indirect reference by parsing the object at the entry's offset, or by unpacking it
 * from an object stream, and caches it in ReferencedObject so later lookups get the same instance.
 * EditBitmap, or the full-file scan in ShowEmulator, must run first; BuildActivator then wraps the
 * catalog, which the page, form, names, outline and page-extraction methods all read, and
 * SelectEmulator must set _pageCount before any page-number lookup. Every parse writes into the
 * one shared buffer, so each token value is taken out of it before the next lexer call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;

namespace MivaFen.Uwp
{
	internal class EditorScope
	{
		/// <summary>
		/// Scratch area of 5 × 1048576 bytes passed to every lexer and tokenizer call; token bytes
		/// land here and are read back at once (for example BuilderTree.FreeQueue(buffer, 0, x)),
		/// so nothing may be kept in it across another parse.
		/// </summary>
		private byte[] buffer = new byte[1048576 * 5];
		/// <summary>
		/// Wraps the caller's stream; the lexer is built on it, which is why every object read is
		/// preceded by a Seek to that object's offset.
		/// </summary>
		private SymbolStream stream;
		private ActionSerializer lexer;
		/// <summary>
		/// Starts as a PluginSerializer and is replaced by the standard handler only when the
		/// trailer has an Encrypt entry; every ClearSelection in this class passes it along.
		/// </summary>
		private PdfSecurityHandler securityHandler;
		/// <summary>
		/// Set by DeleteToolbox from the bytes right after the header tag; stays null when no tag
		/// is found.
		/// </summary>
		private string _workingCopyFileName = null;
		/// <summary>
		/// Offset read after the startxref tag by FindDisk; EditBitmap treats 0 or the -1 "not
		/// found" value as an unusable file.
		/// </summary>
		private long _workingCopyFileSize = 0;
		/// <summary>
		/// _isByteQueue latches on the first xref section AddStore parses, and
		/// _useManualAlternative then records whether that section was a stream (true) or a classic
		/// table (false); later sections do not change either.
		/// </summary>
		private bool _isByteQueue = false;
		private bool _useManualAlternative = false;

		/// <summary>
		/// Trailers in parse order: index 0 is the one reached from startxref and supplies Root,
		/// Encrypt, ID and Info to the rest of the class; ShowEmulator inserts rebuilt trailers at
		/// index 0 instead.
		/// </summary>
		private List<PdfCosDictionary> trailerDictionaries;

		/// <summary>
		/// Catalog wrapper set by BuildActivator or SearchSelection; every catalog-based method
		/// dereferences it, so one of those must run first.
		/// </summary>
		private MenuConverter documentCatalogDictionary;
		private PdfCosDictionary _acroForm = null;
		private PdfCosDictionary _documentOcProperties = null;
		private PdfCosDictionaryContainer _documentInfo = null;


		/// <summary>
		/// Indexed by object number. A slot is filled only while it is empty, so the first section
		/// parsed, the newest, decides each entry; EnableCondition is the only place that grows it.
		/// </summary>
		private PdfXrefEntry[] _xref = null;

		/// <summary>
		/// Leaf page containers in tree order, so index n is page n after ChangeView has filled it;
		/// rootPagesOffsets holds their OriginalObjectNumber values for CheckView.
		/// </summary>
		private List<PdfCosDictionaryContainer> _pages;
		private List<long> rootPagesOffsets;

		/// <summary>
		/// Count of the root Pages node as read by SelectEmulator; bounds every page-number
		/// argument.
		/// </summary>
		private int _pageCount = 0;

		/// <summary>
		/// Only sets up the lexer and empty lists; nothing is read from the stream until EditBitmap
		/// or ShowEmulator runs.
		/// </summary>
		internal EditorScope(Stream stream)
		{
			this.stream = new SymbolStream(stream);
			lexer = new ActionSerializer(this.stream);
			trailerDictionaries = new List<PdfCosDictionary>();

			_pages = new List<PdfCosDictionaryContainer>();
			rootPagesOffsets = new List<long>();
		}

		/// <summary>
		/// Picks the security handler from the first trailer: the plain PluginSerializer when there
		/// is no Encrypt entry, otherwise the standard handler made from the Encrypt dictionary,
		/// the first ID string and filter. Throws when no trailer was parsed.
		/// </summary>
		internal void OrderPage(string filter)
		{
			if (trailerDictionaries.Count == 0)
			{
				throw new PdfInvalidDataException("PDF file does not contain any trailer objects.");
			}

			PdfCosDictionary encryptDictionary = null;

			// The Encrypt dictionary is itself read through this plain handler, because the real
			// handler cannot exist before that dictionary is loaded.
			securityHandler = new PluginSerializer();

			// Encrypt may be an indirect reference or an inline dictionary; both are tried.
			PdfCosIndirectReference encryptDictReference = trailerDictionaries[0][PdfNames.Encrypt] as PdfCosIndirectReference;
			if (encryptDictReference != null)
			{
				encryptDictionary = ClearSelection(encryptDictReference, securityHandler, true, "") as PdfCosDictionary;
			}
			else
			{
				encryptDictionary = trailerDictionaries[0][PdfNames.Encrypt] as PdfCosDictionary;
			}

			if (encryptDictionary != null)
			{
				// Resolves references nested inside the Encrypt dictionary before the standard
				// handler reads its values.
				EnableRegistry(encryptDictionary, false, true);

				byte[] id = null;
				PdfCosArray idArray = trailerDictionaries[0][PdfNames.ID] as PdfCosArray;
				// Only the first ID string is used, and only when the array has at least two
				// elements; otherwise id stays null.
				if (idArray != null && idArray.Length > 1)
				{
					id = (idArray[0] as PdfCosString).BinaryValue;
				}

				securityHandler = PdfStandardSecurityHandler.EditPackage(encryptDictionary, id, filter);
				// The lexer gets the same handler, so what it reads afterwards uses it too.
				lexer.DeleteNetwork = securityHandler;
			}
		}

		/// <summary>
		/// Checks a password against the file's Encrypt dictionary. ViewFunction builds a standard
		/// handler and outputs user and owner password bytes; securityHandlerType 1 uses
		/// ToggleBuilder and 2 uses DisconnectDomain to decide the result. Returns true when
		/// Encrypt is not an indirect reference, when it does not resolve to a container, or for
		/// any other type value.
		/// </summary>
		internal bool SearchPlugin(string password, int securityHandlerType)
		{
			bool result = true;
			securityHandler = new PluginSerializer();

			// Only an indirect Encrypt entry is examined here; an inline one leaves the result
			// true.
			PdfCosIndirectReference encryptDictReference = trailerDictionaries[0][PdfNames.Encrypt] as PdfCosIndirectReference;
			if (encryptDictReference != null)
			{
				PdfCosDictionaryContainer encryptDictionaryContainer = ClearSelection(encryptDictReference, securityHandler, true, "") as PdfCosDictionaryContainer;
				if (encryptDictionaryContainer != null)
				{
					EnableRegistry(encryptDictionaryContainer, false, true);

					byte[] id = null;
					PdfCosArray idArray = trailerDictionaries[0][PdfNames.ID] as PdfCosArray;
					if (idArray != null && idArray.Length > 1)
					{
						id = (idArray[0] as PdfCosString).BinaryValue;
					}

					byte[] userPassword = null;
					byte[] ownerPassword = null;
					byte[] og = null;
					byte[] ug = null;
					byte[] oe = null;

					// securityHandler is replaced here whatever the later check returns.
					securityHandler = PdfStandardSecurityHandler.ViewFunction(encryptDictionaryContainer,
						id, password, out userPassword, out ownerPassword, out og, out ug, out oe);

					switch (securityHandlerType)
					{
						case 1:
							result = (securityHandler as PdfStandardSecurityHandler).ToggleBuilder(userPassword, ownerPassword);
							break;
						case 2:
							result = (securityHandler as PdfStandardSecurityHandler).DisconnectDomain(userPassword, ownerPassword);
							break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Resolves the trailer's Root reference and wraps the catalog in a MenuConverter, copying
		/// its object number and file offset. Throws when Root is not an indirect reference or does
		/// not resolve to a container. Must precede every method that reads
		/// documentCatalogDictionary.
		/// </summary>
		internal void BuildActivator()
		{
			PdfCosIndirectReference rootDictionaryReference = trailerDictionaries[0][PdfNames.Root] as PdfCosIndirectReference;
			if (rootDictionaryReference == null)
			{
				throw new PdfInvalidDataException("Root entry is missing in file trailer.");
			}

			PdfCosDictionaryContainer documentCatalogDictionaryContainer = ClearSelection(rootDictionaryReference, securityHandler, true, "") as PdfCosDictionaryContainer;
			if (documentCatalogDictionaryContainer == null)
			{
				throw new PdfInvalidDataException("Root object is missing in Pdf file.");
			}
			documentCatalogDictionary = new MenuConverter(documentCatalogDictionaryContainer);
			documentCatalogDictionary.DeleteToolbox = documentCatalogDictionaryContainer.DeleteToolbox;
			documentCatalogDictionary.OriginalObjectNumber = documentCatalogDictionaryContainer.DeleteToolbox;
			documentCatalogDictionary.FileOffset = documentCatalogDictionaryContainer.FileOffset;
			// Replaces the cached object, so any later ClearSelection of the Root reference
			// returns this wrapper rather than the raw container.
			_xref[documentCatalogDictionaryContainer.DeleteToolbox].ReferencedObject = documentCatalogDictionary;
		}

		/// <summary>
		/// Loads the optional-content properties and inlines their D dictionary and D's ON, OFF and
		/// Locked arrays, so callers can read them without resolving references. Each level may be
		/// inline or indirect; a missing or unresolvable level is left as it is.
		/// </summary>
		internal void UpdateFile()
		{
			// A resolved OCProperties is held only in the field; the catalog entry keeps its
			// reference, while D and its arrays are written back into their parents.
			_documentOcProperties = documentCatalogDictionary[PdfNames.OCProperties] as PdfCosDictionary;
			if (_documentOcProperties == null)
			{
				PdfCosIndirectReference ocPropertiesReference = documentCatalogDictionary[PdfNames.OCProperties] as PdfCosIndirectReference;
				if (ocPropertiesReference != null)
				{
					_documentOcProperties = ClearSelection(ocPropertiesReference, securityHandler, true, "") as PdfCosDictionary;
				}
			}

			if (_documentOcProperties != null)
			{
				PdfCosDictionary ocDefaultDictionary = _documentOcProperties[PdfNames.D] as PdfCosDictionary;
				if (ocDefaultDictionary == null)
				{
					PdfCosIndirectReference ocDefaultReference = _documentOcProperties[PdfNames.D] as PdfCosIndirectReference;
					if (ocDefaultReference != null)
					{
						ocDefaultDictionary = ClearSelection(ocDefaultReference, securityHandler, true, "") as PdfCosDictionary;
						if (ocDefaultDictionary != null)
						{
							_documentOcProperties[PdfNames.D] = ocDefaultDictionary;
						}
					}
				}

				// ON, OFF and Locked are handled the same way: kept if already arrays, otherwise
				// resolved and stored back only when they resolve to an array.
				if (ocDefaultDictionary != null)
				{
					PdfCosArray onArray = ocDefaultDictionary[PdfNames.ON] as PdfCosArray;
					if (onArray == null)
					{
						PdfCosIndirectReference refOn = ocDefaultDictionary[PdfNames.ON] as PdfCosIndirectReference;
						if (refOn != null)
						{
							onArray = ClearSelection(refOn, securityHandler, true, "") as PdfCosArray;
							if (onArray != null)
							{
								ocDefaultDictionary[PdfNames.ON] = onArray;
							}
						}
					}

					PdfCosArray offArray = ocDefaultDictionary[PdfNames.OFF] as PdfCosArray;
					if (offArray == null)
					{
						PdfCosIndirectReference refOff = ocDefaultDictionary[PdfNames.OFF] as PdfCosIndirectReference;
						if (refOff != null)
						{
							offArray = ClearSelection(refOff, securityHandler, true, "") as PdfCosArray;
							if (offArray != null)
							{
								ocDefaultDictionary[PdfNames.OFF] = offArray;
							}
						}
					}


					PdfCosArray lockedArray = ocDefaultDictionary[PdfNames.Locked] as PdfCosArray;
					if (lockedArray == null)
					{
						PdfCosIndirectReference refLock = ocDefaultDictionary[PdfNames.Locked] as PdfCosIndirectReference;
						if (refLock != null)
						{
							lockedArray = ClearSelection(refLock, securityHandler, true, "") as PdfCosArray;
							if (lockedArray != null)
							{
								ocDefaultDictionary[PdfNames.Locked] = lockedArray;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Same pattern for the interactive form: resolve the AcroForm dictionary, inline its DR
		/// dictionary and DR's Font dictionary, then resolve every reference below Font.
		/// </summary>
		internal void SelectFile()
		{
			_acroForm = documentCatalogDictionary[PdfNames.AcroForm] as PdfCosDictionary;
			if (_acroForm == null)
			{
				PdfCosIndirectReference acroFormReference = documentCatalogDictionary[PdfNames.AcroForm] as PdfCosIndirectReference;
				if (acroFormReference != null)
				{
					_acroForm = ClearSelection(acroFormReference, securityHandler, true, "") as PdfCosDictionary;
				}
			}

			if (_acroForm != null)
			{
				PdfCosDictionary drDictionary = _acroForm[PdfNames.DR] as PdfCosDictionary;
				if (drDictionary == null)
				{
					PdfCosIndirectReference drReference = _acroForm[PdfNames.DR] as PdfCosIndirectReference;
					if (drReference != null)
					{
						drDictionary = ClearSelection(drReference, securityHandler, true, "") as PdfCosDictionary;
						if (drDictionary != null)
						{
							_acroForm[PdfNames.DR] = drDictionary;
						}
					}
				}

				if (drDictionary != null)
				{
					PdfCosDictionary fontDictionary = drDictionary[PdfNames.Font] as PdfCosDictionary;
					if (fontDictionary == null)
					{
						PdfCosIndirectReference fontReference = drDictionary[PdfNames.Font] as PdfCosIndirectReference;
						if (fontReference != null)
						{
							fontDictionary = ClearSelection(fontReference, securityHandler, true, "") as PdfCosDictionary;
							if (fontDictionary != null)
							{
								drDictionary[PdfNames.Font] = fontDictionary;
							}
						}
					}

					if (fontDictionary != null)
					{
						// extractEmbedded false and decrypt true, so fonts are resolved and
						// decrypted but containers keep their object numbers.
						EnableRegistry(fontDictionary, false, true);
					}
				}
			}
		}

		/// <summary>
		/// Only an indirect Info entry is resolved; an inline Info dictionary, or one that is not a
		/// container, leaves _documentInfo null.
		/// </summary>
		internal void DisposeClient()
		{
			PdfCosIndirectReference documentInfoReference = trailerDictionaries[0][PdfNames.Info] as PdfCosIndirectReference;

			if (documentInfoReference != null)
			{
				_documentInfo = ClearSelection(documentInfoReference, securityHandler, true, "") as PdfCosDictionaryContainer;
			}
		}

		/// <summary>
		/// Rebuilds the page list. OrderReference first inlines kids across the tree and may add
		/// leaves to _pages as a side effect, so the list is cleared before ChangeView walks the
		/// tree again and collects every leaf in order.
		/// </summary>
		internal void OrderDevice()
		{
			// Expects Pages to already be a dictionary, as SelectEmulator leaves it; a plain
			// reference here gives null.
			PdfCosDictionary pageNode = documentCatalogDictionary[PdfNames.Pages] as PdfCosDictionary;
			OrderReference(pageNode);

			_pages.Clear();
			ChangeView(pageNode);
		}
		/// <summary>
		/// Resolves the catalog's Pages reference, stores the node back in the catalog and reads
		/// Count into _pageCount. Throws when Pages is not an indirect reference or does not
		/// resolve to a dictionary or container.
		/// </summary>
		internal PdfCosDictionary SelectEmulator()
		{
			PdfCosIndirectReference pagesReference = documentCatalogDictionary[PdfNames.Pages] as PdfCosIndirectReference;
			if (pagesReference == null)
			{
				throw new PdfInvalidDataException("Pages entry is missing in document catalog.");
			}

			PdfCosDictionaryContainer pagesNode = null;

			PdfCosObject pagesObject = ClearSelection(pagesReference, securityHandler, true, "");

			if (pagesObject == null || (pagesObject.Type != PdfCosObjectType.Dictionary && pagesObject.Type != PdfCosObjectType.Cos))
			{
				throw new PdfInvalidDataException("Pages object is missing in Pdf file.");
			}

			// A plain dictionary is wrapped in a container that carries the reference's object
			// number; a resolved container is used as it is.
			if (pagesObject.Type == PdfCosObjectType.Dictionary)
			{
				pagesNode = new PdfCosDictionaryContainer(pagesObject as PdfCosDictionary);
				pagesNode.DeleteToolbox = pagesReference.ObjectNumber;
				pagesNode.OriginalObjectNumber = pagesReference.ObjectNumber;
			}
			else
			{
				pagesNode = pagesObject as PdfCosDictionaryContainer;
			}

			documentCatalogDictionary[PdfNames.Pages] = pagesNode;


			if (pagesNode[PdfNames.Count] != null)
			{
				// An indirect Count is resolved and inlined so ReduceView below reads the number;
				// ReduceView is given 0 as its fallback.
				if (pagesNode[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
				{
					PdfCosObject countO = ClearSelection(pagesNode[PdfNames.Count] as PdfCosIndirectReference, securityHandler, true, "");
					pagesNode[PdfNames.Count] = countO;
				}
			}
			_pageCount = pagesNode.ReduceView(PdfNames.Count, 0);
			return pagesNode;
		}


		/// <summary>
		/// Depth-first pass over a Pages node. The "/Visited" key marks nodes on the current path,
		/// so Kids that point back at an ancestor do not recurse forever. Kids are resolved, given
		/// a Parent link to this node and stored in place, and the pass descends into them.
		/// </summary>
		private void OrderReference(PdfCosDictionary item)
		{
			if (item["/Visited"] != null)
			{
				return;
			}

			item["/Visited"] = PdfCosNull.SearchDockingPane;

			PdfCosArray kidsArray = item[PdfNames.Kids] as PdfCosArray;
			if (kidsArray == null)
			{
				PdfCosIndirectReference kidsReference = item[PdfNames.Kids] as PdfCosIndirectReference;
				if (kidsReference != null)
				{
					kidsArray = ClearSelection(kidsReference, securityHandler, true, "") as PdfCosArray;
				}
			}

			// Count decides the branch: a node with Count 3 and three kids takes its kids as leaf
			// pages, while a root with Count 10 and two kids treats them as intermediate nodes and
			// descends.
			int count = item.ReduceView(PdfNames.Count, 0);

			if (kidsArray != null)
			{
				if (kidsArray.Length != count)
				{
					// page node has kids elements that need to be changed from indirect references to dictionaries
					for (int i = 0; i < kidsArray.Length; i++)
					{
						PdfCosIndirectReference kidItemReference = kidsArray[i] as PdfCosIndirectReference;
						if (kidItemReference != null)
						{
							// Kids that are already dictionaries, or that fail to resolve, are
							// left in place and not visited.
							PdfCosDictionary kidDictionary = ClearSelection(kidItemReference, securityHandler, true, "") as PdfCosDictionary;
							if (kidDictionary != null)
							{
								kidDictionary[PdfNames.Parent] = item;
								kidsArray[i] = kidDictionary;
								OrderReference(kidDictionary);
							}
						}
					}
					kidsArray.ViewFunction = false;
				}
				else
				{
					// Leaf branch: every dictionary kid is linked to this node and appended to
					// _pages, wrapped in a container when it is not one already.
					for (int i = 0; i < kidsArray.Length; i++)
					{
						PdfCosDictionary page = kidsArray[i] as PdfCosDictionary;
						if (page != null)
						{
							page[PdfNames.Parent] = item;

							PdfCosDictionaryContainer pageContainer = page as PdfCosDictionaryContainer;
							if (pageContainer == null)
							{
								pageContainer = new PdfCosDictionaryContainer(page);
							}

							_pages.Add(pageContainer);
						}
					}
				}
			}

			item.BatchBuildNetwork("/Visited");
			item.ViewFunction = false;
		}

		/// <summary>
		/// Main page walk. Resolves Kids and the node's Parent, replaces each kid reference with
		/// its dictionary and recurses, and removes kids that do not resolve. A node without Kids
		/// is a leaf: it is wrapped in a container if needed, swapped into its parent's Kids and
		/// appended to _pages. ViewFunction ends true only when that swap happened.
		/// </summary>
		internal void ChangeView(PdfCosDictionary item)
		{
			if (item["/Visited"] != null)
			{
				return;
			}

			bool nodeDictionaryChanged = false;

			item["/Visited"] = PdfCosNull.SearchDockingPane;

			PdfCosArray kidsArray = item[PdfNames.Kids] as PdfCosArray;
			if (kidsArray == null)
			{
				PdfCosIndirectReference kidsReference = item[PdfNames.Kids] as PdfCosIndirectReference;
				if (kidsReference != null)
				{
					kidsArray = ClearSelection(kidsReference, securityHandler, true, "") as PdfCosArray;
				}
			}

			// Parent is inlined so the leaf branch can find the parent container and the count
			// loop below can climb.
			PdfCosIndirectReference itemParentReference = item[PdfNames.Parent] as PdfCosIndirectReference;
			if (itemParentReference != null)
			{
				item[PdfNames.Parent] = ClearSelection(itemParentReference, securityHandler, true, "");
			}


			if (kidsArray != null)
			{

				for (int i = 0; i < kidsArray.Length; i++)
				{
					PdfCosDictionary kidItem = kidsArray[i] as PdfCosDictionary;

					if (kidItem == null)
					{
						PdfCosIndirectReference kidItemReference = kidsArray[i] as PdfCosIndirectReference;
						if (kidItemReference != null)
						{
							kidItem = ClearSelection(kidItemReference, securityHandler, true, "") as PdfCosDictionary;
						}
					}

					if (kidItem != null)
					{
						kidsArray[i] = kidItem;
						ChangeView(kidItem);
					}
					else
					{
						// RemoveAt shifts the later kids down one place; i-- keeps the next kid
						// from being skipped.
						kidsArray.RemoveAt(i);
						i--;

						// reduce count of pages for Pages and all parents
						PdfCosDictionary count_node = item;

						// Climbs through Parent links taking one off each nonzero Count: a dropped
						// kid under a node with Count 4 whose parent has Count 10 leaves 3 and 9,
						// and a Count of 0 stays 0. An indirect Parent is resolved on the way.
						for (; count_node != null;)
						{
							int old_count = count_node.ReduceView(PdfNames.Count, 0);

							if (old_count != 0)
							{
								old_count--;
								count_node[PdfNames.Count] = new PdfCosNumber(old_count);
							}

							PdfCosDictionary parent_node = count_node[PdfNames.Parent] as PdfCosDictionary;

							if (parent_node == null)
							{
								PdfCosIndirectReference parentIndirectReference = count_node[PdfNames.Parent] as PdfCosIndirectReference;

								if (parentIndirectReference != null)
								{
									parent_node = ClearSelection(parentIndirectReference, securityHandler, true, "") as PdfCosDictionary;
								}
							}

							count_node = parent_node;
						}
					}
				}

				kidsArray.ViewFunction = false;
			}
			else
			{
				// Leaf branch: reached for any node without Kids, whatever its Type.
				PdfCosDictionaryContainer item_container = item as PdfCosDictionaryContainer;

				if (item_container == null)
				{
					item_container = new PdfCosDictionaryContainer(item);

					//replace item with item_container
					PdfCosDictionaryContainer parent_container = item_container[PdfNames.Parent] as PdfCosDictionaryContainer;
					// Only a parent that is itself a container is updated; the slot holding item
					// in its Kids gets the wrapper, so the tree and _pages share one object.
					if (parent_container != null)
					{
						PdfCosArray kidsOfParent = parent_container[PdfNames.Kids] as PdfCosArray;

						if (kidsOfParent != null)
						{
							int itemIndex = kidsOfParent.IndexOf(item);

							if (itemIndex != -1)
							{
								kidsOfParent[itemIndex] = item_container;

								// The wrapper is what later walks will meet in Kids, so the marker
								// key is passed to BatchBuildNetwork on it as well as on item
								// below.
								item_container.BatchBuildNetwork("/Visited");

								nodeDictionaryChanged = true;
							}
						}
					}
				}

				_pages.Add(item_container);

				if (item_container != null)
				{
					// The recorded object number lets CheckView map a page object back to its
					// index.
					rootPagesOffsets.Add(item_container.OriginalObjectNumber);
				}
			}

			item.BatchBuildNetwork("/Visited");

			item.ViewFunction = nodeDictionaryChanged;
		}

		/// <summary>
		/// Walks the tree from the catalog's Pages dictionary without clearing _pages first.
		/// </summary>
		internal void OpenMemory()
		{
			PdfCosDictionary pageNode = documentCatalogDictionary[PdfNames.Pages] as PdfCosDictionary;
			OpenMemory(pageNode);
		}

		/// <summary>
		/// Differs from ChangeView only at this node: kids that do not resolve are kept and no
		/// Count is adjusted; each resolved child is handed to ChangeView. A node without Kids is
		/// recorded in rootPagesOffsets but not added to _pages.
		/// </summary>
		private void OpenMemory(PdfCosDictionary item)
		{
			if (item["/Visited"] != null)
			{
				return;
			}

			item["/Visited"] = PdfCosNull.SearchDockingPane;

			PdfCosArray kidsArray = item[PdfNames.Kids] as PdfCosArray;
			if (kidsArray == null)
			{
				PdfCosIndirectReference kidsReference = item[PdfNames.Kids] as PdfCosIndirectReference;
				if (kidsReference != null)
				{
					kidsArray = ClearSelection(kidsReference, securityHandler, true, "") as PdfCosArray;
				}
			}

			if (kidsArray != null)
			{
				for (int i = 0; i < kidsArray.Length; i++)
				{

					PdfCosDictionary kidItem = kidsArray[i] as PdfCosDictionary;

					if (kidItem == null)
					{
						PdfCosIndirectReference kidItemReference = kidsArray[i] as PdfCosIndirectReference;
						if (kidItemReference != null)
						{
							kidItem = ClearSelection(kidItemReference, securityHandler, true, "") as PdfCosDictionary;
						}
					}

					if (kidItem != null)
					{
						kidsArray[i] = kidItem;
						ChangeView(kidItem);
					}
				}

				kidsArray.ViewFunction = false;
			}
			else
			{
				rootPagesOffsets.Add((item as PdfCosDictionaryContainer).OriginalObjectNumber);
			}

			item.BatchBuildNetwork("/Visited");

			item.ViewFunction = false;
		}

		/// <summary>
		/// Loads every entry that is not yet cached: 'n' entries are parsed at their offset, 'o'
		/// entries by unpacking their object stream, and 'f' entries get the shared null object.
		/// Entries with any other type character stay unloaded.
		/// </summary>
		internal void ConnectAspect()
		{
			for (int i = 0; i < _xref.Length; i++)
			{
				if (_xref[i] != null && _xref[i].ReferencedObject == null)
				{
					switch (_xref[i].Type)
					{
						case 'n':
							{
								// The shared stream must sit at the entry's offset, because
								// CheckEmulator parses from the current position.
								long p = stream.Seek(_xref[i].Offset, SeekOrigin.Begin);

								_xref[i].ReferencedObject = lexer.CheckEmulator(buffer, true, "");
								PdfCosStream pdfStream = _xref[i].ReferencedObject as PdfCosStream;
								// A stream with an indirect Length was parsed without its data;
								// the Length object is resolved now and that many bytes are read
								// from SearchTextFile.
								if (pdfStream != null && pdfStream.SearchTextFile > 0
									&& pdfStream.InternalStream == null
									&& pdfStream[PdfNames.Length] is PdfCosIndirectReference)
								{
									PdfCosIndirectReference refOnStreamLength = pdfStream[PdfNames.Length] as PdfCosIndirectReference;

                                    PdfCosNumber streamLengthContainer = ClearSelection(refOnStreamLength, securityHandler, true, "") as PdfCosNumber;

                                    if (streamLengthContainer == null)
									{
										// When the Length object cannot be resolved, Width ×
										// Height × 3 is used instead: Width 100 and Height 50 give
										// 15000 bytes, and a stream without Width or Height gives
										// 0.
										int width = pdfStream.ReduceView(PdfNames.Width, 0);
										int height = pdfStream.ReduceView(PdfNames.Height, 0);
										streamLengthContainer = new PdfCosNumber(width * height * 3);
									}

									if (streamLengthContainer != null)
									{
										long p1 = stream.Seek(pdfStream.SearchTextFile, SeekOrigin.Begin);

										int streamLength = (int)streamLengthContainer.Value;

										// Object-level decryption gets the stream's DeleteToolbox
										// and SequenceNumber values with the current handler.
										pdfStream.InternalStream = lexer.ExtractSelection(streamLength, (int)pdfStream.DeleteToolbox, (int)pdfStream.SequenceNumber, securityHandler, buffer);
									}
								}
								break;
							}
						case 'o':
							{
								// For 'o' entries Offset holds the number of the containing object
								// stream, not a byte position; the unchecked cast keeps its low 32
								// bits.
								PdfCosIndirectReference streamReference = new PdfCosIndirectReference(unchecked((int)_xref[i].Offset), 0);

								PdfCosStream pdfStream = ClearSelection(streamReference, securityHandler, true, "") as PdfCosStream;

								if (pdfStream != null)
								{
									// DisposeDevice fills every entry that names this object
									// stream, including entry i.
									DisposeDevice(pdfStream, i);
								}
								break;
							}
						case 'f':
							{
								// Free entries get the shared null object, so they count as loaded
								// and are skipped next time.
								_xref[i].ReferencedObject = PdfCosNull.SearchDockingPane;
								break;
							}

					}
				}
			}
		}

		/// <summary>
		/// Like ConnectAspect, but streams parsed without data are queued in affectedByL and filled
		/// afterwards by SortAssembly, which works out their length from neighbouring offsets.
		/// Object streams get their data through an indirect Length when missing, and are unpacked
		/// only once they have data.
		/// </summary>
		internal void SortPackage()
		{
			// Keyed by xref index, so SortAssembly can find each stream's own object offset.
			Dictionary<int, PdfCosStream> affectedByL = new Dictionary<int, PdfCosStream>();

			for (int i = 0; i < _xref.Length; i++)
			{
				if (_xref[i] != null && _xref[i].ReferencedObject == null)
				{
					switch (_xref[i].Type)
					{
						case 'n':
							{
								long p = stream.Seek(_xref[i].Offset, SeekOrigin.Begin);

								_xref[i].ReferencedObject = lexer.CheckEmulator(buffer, true, "");
								PdfCosStream pdfStream = _xref[i].ReferencedObject as PdfCosStream;
								// A stream counts as lacking data when it has a data position but
								// InternalStream is null or empty.
								if (pdfStream != null && pdfStream.SearchTextFile > 0
									&& (pdfStream.InternalStream == null || pdfStream.InternalStream.Length == 0))
								{
									affectedByL[i] = pdfStream;
								}
								break;
							}
						case 'o':
							{
								PdfCosIndirectReference streamReference = new PdfCosIndirectReference(unchecked((int)_xref[i].Offset), 0);

								PdfCosStream pdfStream = ClearSelection(streamReference, securityHandler, true, "") as PdfCosStream;

								if (pdfStream != null)
								{
									if (pdfStream.InternalStream == null)
									{
										// Only an indirect Length is handled here; an object
										// stream with no data and an inline Length keeps
										// InternalStream null and is not unpacked.
										PdfCosIndirectReference refOnStreamLength = pdfStream[PdfNames.Length] as PdfCosIndirectReference;
										if (refOnStreamLength != null)
										{
											PdfCosNumber streamLengthContainer = ClearSelection(refOnStreamLength, securityHandler, true, "") as PdfCosNumber;

											if (streamLengthContainer != null)
											{
												long p1 = stream.Seek(pdfStream.SearchTextFile, SeekOrigin.Begin);

												int streamLength = (int)streamLengthContainer.Value;

												pdfStream.InternalStream = lexer.ExtractSelection(streamLength, (int)pdfStream.DeleteToolbox, (int)pdfStream.SequenceNumber, securityHandler, buffer);



												//remove references to streams, that correctly set Length
												affectedByL.Remove(unchecked((int)pdfStream.OriginalObjectNumber));
											}
										}
									}

									// Object streams still without data are skipped, leaving their
									// 'o' entries unloaded.
									if (pdfStream.InternalStream != null)
									{
										DisposeDevice(pdfStream, i);
									}
								}
								break;
							}
						case 'f':
							{
								_xref[i].ReferencedObject = PdfCosNull.SearchDockingPane;
								break;
							}
					}
				}
			}

			// Repair runs once, after all entries are loaded, so every offset in the table is
			// available for working out lengths.
			if (affectedByL.Count > 0)
			{
				SortAssembly(affectedByL);
			}
		}

		/// <summary>
		/// Works out data for streams whose Length is missing, zero or too short. The next distinct
		/// object offset after the stream's own object bounds its data, and the file end bounds the
		/// last object. Data read this way is cut back at its last endstreamToken match and then
		/// decrypted with the current handler.
		/// </summary>
		private void SortAssembly(Dictionary<int, PdfCosStream> affectedByL)
		{
			// sort xrefs by offset
			long[] bs = ClearControl();

			foreach (KeyValuePair<int, PdfCosStream> streamItem in affectedByL)
			{
				PdfCosStream pdfStream = streamItem.Value;

				string subtype = pdfStream.ExitReference("/Subtype", "");

				PdfCosNumber streamLengthContainer = null;

				PdfCosIndirectReference refOnStreamLength = pdfStream[PdfNames.Length] as PdfCosIndirectReference;
				if (refOnStreamLength != null)
				{
					streamLengthContainer = ClearSelection(refOnStreamLength, securityHandler, true, "") as PdfCosNumber;
				}
				else
				{
					streamLengthContainer = pdfStream[PdfNames.Length] as PdfCosNumber;
				}
				// A missing or unreadable Length counts as 0, which makes the offset-derived
				// length the one used.
				if (streamLengthContainer == null)
				{
					streamLengthContainer = new PdfCosNumber(0);
				}

				bool autoDetermineLength = false;

				// correct file position for stream data
				long p = stream.Seek(pdfStream.SearchTextFile, SeekOrigin.Begin);


				int streamLength = (int)streamLengthContainer.Value;

				int suggestedSteamEndOffset = 0;


				long itemOffset = _xref[streamItem.Key].Offset;

				// Several slots share an offset (empty slots give 0, and 'o' entries give their
				// stream numbers), so the scan below moves past every copy to the next larger
				// value.
				int itemOffsetArrayIndex = Array.IndexOf<long>(bs, itemOffset);

				if (itemOffsetArrayIndex != -1)
				{
					while (itemOffsetArrayIndex < bs.Length && bs[itemOffsetArrayIndex] == itemOffset)
					{
						// find unique offset in array
						itemOffsetArrayIndex++;
					}

					// Example: sorted offsets [0, 0, 120, 900, 1500], the stream object at 900 and
					// its data at 950; the next distinct offset is 1500, so
					// suggestedSteamEndOffset is 550.
					if (itemOffsetArrayIndex == bs.Length)
					{
						// last stream
						suggestedSteamEndOffset = (int)((lexer.DisconnectProject.Length) - pdfStream.SearchTextFile);
					}
					else
					{

						suggestedSteamEndOffset = (int)(bs[itemOffsetArrayIndex] - pdfStream.SearchTextFile);
					}

					// With Length 0 the whole gap becomes the length: 550 in the example above.
					if (streamLength == 0)
					{
						streamLength = suggestedSteamEndOffset;

						autoDetermineLength = true;
					}
				}

				// Derived lengths are trimmed back to the end marker for every subtype except
				// /Image; an image is trimmed only if the gap check below fires.
				bool detReplaced = !(subtype == "/Image") && autoDetermineLength;

				if (streamLength > 0)
				{
					// Takes off the 18 characters of the closing keyword text, so a gap of 550
					// becomes 532; a stream whose offset was not found goes from 0 to -18.
					suggestedSteamEndOffset = suggestedSteamEndOffset - "\nendobj\nendstream\n".Length;

					// The gap must exceed Length by more than 8 bytes to override it: Length 100
					// with a gap of 532 switches to 532. A length taken from the gap stays 550
					// here, and the trimming below removes the trailing keywords.
					if (suggestedSteamEndOffset > streamLength + 8)
					{
						// ups!  stream length correct is larger than Length value, set correct value to Length determined by items offsets
						detReplaced = true;
						streamLength = suggestedSteamEndOffset;
					}

					// The adjusted gap is exactly 0 only when the keywords alone fill the space,
					// which yields an empty body; -18 still reads Length bytes the plain way.
					if (suggestedSteamEndOffset != 0)
					{
						if (detReplaced)
						{
							// Read with a fresh PluginSerializer so the raw bytes can be searched
							// for the end marker before any decryption is applied.
							pdfStream.InternalStream = lexer.ExtractSelection(streamLength, (int)pdfStream.DeleteToolbox, (int)pdfStream.SequenceNumber, new PluginSerializer(), buffer);

							byte[] endstreamToken = new byte[] { 101, 110, 100, 115, 116, 114, 101, 97, 109 };

							byte[] endstreamRead = new byte[endstreamToken.Length];

							if (pdfStream.InternalStream.Length > endstreamToken.Length) // really corrupted stream section
							{
								long position = pdfStream.InternalStream.Length - endstreamToken.Length;

								// Scans backward one byte at a time from the last possible start;
								// the first match from the end marks where the data stops.
								for (; position > 0; position--)
								{
									pdfStream.InternalStream.Position = position;

									pdfStream.InternalStream.Read(endstreamRead, 0, endstreamRead.Length);

									if (AssistantDesigner.IncreaseFunction(endstreamToken, 0, endstreamRead, 0, endstreamToken.Length)) // endstream postion is found
									{
										break;
									}
								}

								// A match truncates the data there, dropping the marker and
								// everything after it; with no match, data of at most 21 bytes is
								// emptied and longer data is kept whole.
								if (position > 0)
								{
									pdfStream.InternalStream.SetLength(position);
								}
								else if (pdfStream.InternalStream.Length <= 21)
								{
									// because endstream position is zero, the whole extracted section must be removed
									pdfStream.InternalStream.SetLength(0);
								}
							}
							else
							{
								// Data no longer than the marker cannot hold data plus marker, so
								// it is emptied.
								pdfStream.InternalStream.SetLength(0);
							}



							// apply security handler to newly determined stream data
							if (pdfStream.InternalStream.Length > 0 && !(securityHandler is PluginSerializer))
							{
								// Decryption runs only on non-empty data and only when
								// securityHandler is not the PluginSerializer; the result is cast
								// to PdfStream.
								pdfStream.InternalStream = securityHandler.ChangeView(pdfStream.InternalStream, (int)pdfStream.DeleteToolbox, (int)pdfStream.SequenceNumber) as PdfStream;
							}
						}
						else
						{
							// Length was accepted, so the data is read through the current handler
							// as in ordinary parsing.
							pdfStream.InternalStream = lexer.ExtractSelection(streamLength, (int)pdfStream.DeleteToolbox, (int)pdfStream.SequenceNumber, securityHandler, buffer);
						}
					}
					else
					{
						// An empty PdfBlockStream rather than null keeps ClearSelection from
						// queuing this stream for repair again.
						pdfStream.InternalStream = new PdfBlockStream();
					}
				}
				else
				{
					pdfStream.InternalStream = new PdfBlockStream();
				}
			}
		}

		/// <summary>
		/// Returns every slot's Offset in ascending order, one value per table index. Empty slots
		/// give 0 and 'o' entries give their object-stream numbers, so low duplicates are expected
		/// and SortAssembly skips them.
		/// </summary>
		private long[] ClearControl()
		{
			long[] array = new long[_xref.Length];

			for (int i = 0; i < _xref.Length; i++)
			{
				if (_xref[i] != null)
				{
					array[i] = _xref[i].Offset;
				}
			}

			Array.Sort(array);

			return array;
		}

		/// <summary>
		/// Resolves one catalog entry by key, or the same key in the Names dictionary when the
		/// catalog lacks it. The value is written back into whichever dictionary held it, and a
		/// dictionary or array has everything below it resolved as well.
		/// </summary>
		internal void ListFile(string key)
		{
			PdfCosDictionary names = documentCatalogDictionary;

			// The catalog is tried first; Names is resolved and inlined only when the key is
			// absent there.
			PdfCosObject nameValue = names[key];
			if (nameValue == null)
			{
				PdfCosDictionary namesDictionary = documentCatalogDictionary[PdfNames.Names] as PdfCosDictionary;
				if (namesDictionary == null)
				{
					PdfCosIndirectReference namesReference = documentCatalogDictionary[PdfNames.Names] as PdfCosIndirectReference;
					if (namesReference != null)
					{
						namesDictionary = ClearSelection(namesReference, securityHandler, true, "") as PdfCosDictionary;
						if (namesDictionary != null)
						{
							documentCatalogDictionary[PdfNames.Names] = namesDictionary;
						}
					}
				}

				if (namesDictionary != null)
				{
					names = namesDictionary;
					nameValue = names[key];
				}
			}

			if (nameValue != null)
			{
				if (nameValue.Type == PdfCosObjectType.IndirectReference)
				{
					nameValue = ClearSelection(nameValue as PdfCosIndirectReference, securityHandler, true, "");
				}
			}


			if (nameValue != null)
			{
				// Writing the value back replaces the reference, so later readers see the loaded
				// object.
				names[key] = nameValue;

				if (nameValue.Type == PdfCosObjectType.Cos || nameValue.Type == PdfCosObjectType.Dictionary || nameValue.Type == PdfCosObjectType.Array)
				{
					EnableRegistry(nameValue, false, true);
				}
			}
		}
		/// <summary>
		/// Inlines the page tree with OrderReference, then resolves the Outlines dictionary and
		/// everything below it. EnableRegistry puts references to /Page and /Pages containers back
		/// in dictionaries, so the outline walk does not spread into the page tree. Returns null
		/// when there are no outlines.
		/// </summary>
		internal PdfCosDictionary SearchAddin()
		{
			OrderReference(documentCatalogDictionary[PdfNames.Pages] as PdfCosDictionary);

			PdfCosDictionary outlineDictionary = documentCatalogDictionary[PdfNames.Outlines] as PdfCosDictionary;
			if (outlineDictionary == null)
			{
				PdfCosIndirectReference outlinesReference = documentCatalogDictionary[PdfNames.Outlines] as PdfCosIndirectReference;
				if (outlinesReference != null)
				{
					outlineDictionary = ClearSelection(outlinesReference, securityHandler, true, "") as PdfCosDictionary;
				}
			}

			if (outlineDictionary != null)
			{
				// extractEmbedded is true, so each container met gets DeleteToolbox 0 and
				// ViewFunction true.
				EnableRegistry(outlineDictionary, true, true);
			}

			return outlineDictionary;
		}

		/// <summary>
		/// Resolves and inlines the Names dictionary and its JavaScript entry, then resolves
		/// everything below it.
		/// </summary>
		internal void ExtractDrive()
		{
			PdfCosDictionary namesDictionary = documentCatalogDictionary[PdfNames.Names] as PdfCosDictionary;
			if (namesDictionary == null)
			{
				PdfCosIndirectReference namesDictionaryReference = documentCatalogDictionary[PdfNames.Names] as PdfCosIndirectReference;
				if (namesDictionaryReference != null)
				{
					namesDictionary = ClearSelection(namesDictionaryReference, securityHandler, true, "") as PdfCosDictionary;
					if (namesDictionary != null)
					{
						documentCatalogDictionary[PdfNames.Names] = namesDictionary;
					}
				}
			}

			// js scripts are stored in Root->Names->JavaScript
			if (namesDictionary != null)
			{
				PdfCosDictionary jsDictionary = namesDictionary[PdfNames.JavaScript] as PdfCosDictionary;
				if (jsDictionary == null)
				{
					PdfCosIndirectReference jsReference = namesDictionary[PdfNames.JavaScript] as PdfCosIndirectReference;
					if (jsReference != null)
					{
						jsDictionary = ClearSelection(jsReference, securityHandler, true, "") as PdfCosDictionary;
					}
				}

				if (jsDictionary != null)
				{
					namesDictionary[PdfNames.JavaScript] = jsDictionary;
					EnableRegistry(jsDictionary, true, true);
				}
			}
		}

		/// <summary>
		/// Same as ExtractDrive for the EmbeddedFiles entry; extractEmbedded is passed through and
		/// decides whether containers are renumbered.
		/// </summary>
		internal void DetachDirectory(bool extractEmbedded)
		{
			PdfCosDictionary namesDictionary = documentCatalogDictionary[PdfNames.Names] as PdfCosDictionary;
			if (namesDictionary == null)
			{
				PdfCosIndirectReference namesDictionaryReference = documentCatalogDictionary[PdfNames.Names] as PdfCosIndirectReference;
				if (namesDictionaryReference != null)
				{
					namesDictionary = ClearSelection(namesDictionaryReference, securityHandler, true, "") as PdfCosDictionary;
					if (namesDictionary != null)
					{
						documentCatalogDictionary[PdfNames.Names] = namesDictionary;
					}
				}
			}

			if (namesDictionary != null)
			{
				PdfCosDictionary embeddedFilesDictionary = namesDictionary[PdfNames.EmbeddedFiles] as PdfCosDictionary;
				if (embeddedFilesDictionary == null)
				{
					PdfCosIndirectReference embeddedFilesReference = namesDictionary[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
					if (embeddedFilesReference != null)
					{
						embeddedFilesDictionary = ClearSelection(embeddedFilesReference, securityHandler, true, "") as PdfCosDictionary;
					}
				}

				if (embeddedFilesDictionary != null)
				{
					namesDictionary[PdfNames.EmbeddedFiles] = embeddedFilesDictionary;
					// The inlined dictionary is walked with decrypt on, so file streams below are
					// decrypted as they are read.
					EnableRegistry(embeddedFilesDictionary, true, extractEmbedded);
				}
			}
		}

		/// <summary>
		/// Same pattern for named destinations.
		/// </summary>
		internal void DeployActivity()
		{
			PdfCosDictionary namesDictionary = documentCatalogDictionary[PdfNames.Names] as PdfCosDictionary;
			if (namesDictionary == null)
			{
				PdfCosIndirectReference namesDictionaryReference = documentCatalogDictionary[PdfNames.Names] as PdfCosIndirectReference;
				if (namesDictionaryReference != null)
				{
					namesDictionary = ClearSelection(namesDictionaryReference, securityHandler, true, "") as PdfCosDictionary;
					if (namesDictionary != null)
					{
						documentCatalogDictionary[PdfNames.Names] = namesDictionary;
					}
				}
			}

			// named destinations are stored in Root->Names->Dests
			if (namesDictionary != null)
			{
				PdfCosDictionary destinationsDictionary = namesDictionary[PdfNames.Dests] as PdfCosDictionary;
				if (destinationsDictionary == null)
				{
					PdfCosIndirectReference destinationsReference = namesDictionary[PdfNames.Dests] as PdfCosIndirectReference;
					if (destinationsReference != null)
					{
						destinationsDictionary = ClearSelection(destinationsReference, securityHandler, true, "") as PdfCosDictionary;
					}
				}

				if (destinationsDictionary != null)
				{
					namesDictionary[PdfNames.Dests] = destinationsDictionary;
					EnableRegistry(destinationsDictionary, true, true);
				}
			}
		}

		/// <summary>
		/// Returns page pageNumber with its entries inlined key by key. Annots and Group are fully
		/// resolved, Contents is reshaped when replaceContents is set, Resources and six of its
		/// subdictionaries are resolved one level, and any other indirect value is replaced by its
		/// target. Throws outside 0.._pageCount-1.
		/// </summary>
		internal PdfCosDictionary DetachActivator(int pageNumber, bool extractAnnotations, bool replaceContents)
		{
			if (pageNumber < 0 || pageNumber >= _pageCount)
			{
				throw new ArgumentOutOfRangeException("pageNumber");
			}

			// BatchBuildNetwork returns the page dictionary from the tree itself, so every change
			// below is made on the shared page object.
			PdfCosDictionary page = (PdfCosDictionary)BatchBuildNetwork(pageNumber);

			foreach (string key in page.Keys)
			{

				switch (key)
				{
					case "/Annots":
						{
							if (extractAnnotations)
							{
								EnableRegistry(page[PdfNames.Annots], false, true);
							}
							continue;
						}
					case "/Contents":
						{
							if (replaceContents)
							{

								PdfCosObject contentsObject = page[PdfNames.Contents];
								// Only an indirect Contents is reshaped; an inline stream or array
								// is left as it is.
								if (contentsObject is PdfCosIndirectReference)
								{
									PdfCosIndirectReference contentsReference = contentsObject as PdfCosIndirectReference;
									long objectNumber = contentsReference.ObjectNumber;

                                    contentsObject = ClearSelection(contentsReference, securityHandler, true, "");
                                    if (contentsObject.Type == PdfCosObjectType.Cos)
									{
										// Clearing the cached object makes the next resolution of
										// this content stream parse it again; the page then refers
										// to it through a one-element array holding the original
										// reference.
										_xref[objectNumber].ReferencedObject = null;

										PdfCosArray contentsArray = new PdfCosArray();
										contentsArray.Add(contentsReference);
										page[PdfNames.Contents] = contentsArray;
									}
									else if (contentsObject.Type == PdfCosObjectType.Array)
									{
										// An indirect array is inlined, and its cache entry is
										// cleared the same way.
										_xref[objectNumber].ReferencedObject = null;

										page[PdfNames.Contents] = contentsObject;
									}
								}
							}
							continue;
						}
					case "/Resources":
						{
							// update resources dictionary

							PdfCosObject resourcesObject = page[PdfNames.Resources];
							// An indirect Resources is resolved before its subentries are
							// examined.
							if (resourcesObject is PdfCosIndirectReference)
							{
								resourcesObject = ClearSelection(resourcesObject as PdfCosIndirectReference, securityHandler, true, "");
							}

							if (resourcesObject != null)
							{
								page[PdfNames.Resources] = resourcesObject;

								// Font, XObject, ColorSpace, Pattern, Shading and Properties are
								// resolved one level only; references inside them stay.
								PdfCosDictionary resourcesDictionary = resourcesObject as PdfCosDictionary;

								// update children items of resources
								PdfCosIndirectReference fontReference = resourcesDictionary[PdfNames.Font] as PdfCosIndirectReference;
								if (fontReference != null)
								{
									resourcesDictionary[PdfNames.Font] = ClearSelection(fontReference, securityHandler, true, "");
								}

								PdfCosIndirectReference xobjectReference = resourcesDictionary[PdfNames.XObject] as PdfCosIndirectReference;
								if (xobjectReference != null)
								{
									resourcesDictionary[PdfNames.XObject] = ClearSelection(xobjectReference, securityHandler, true, "");
								}

								PdfCosIndirectReference colorspaceReference = resourcesDictionary[PdfNames.ColorSpace] as PdfCosIndirectReference;
								if (colorspaceReference != null)
								{
									resourcesDictionary[PdfNames.ColorSpace] = ClearSelection(colorspaceReference, securityHandler, true, "");
								}

								PdfCosIndirectReference patternReference = resourcesDictionary[PdfNames.Pattern] as PdfCosIndirectReference;
								if (patternReference != null)
								{
									resourcesDictionary[PdfNames.Pattern] = ClearSelection(patternReference, securityHandler, true, "");
								}

								PdfCosIndirectReference shadingReference = resourcesDictionary[PdfNames.Shading] as PdfCosIndirectReference;
								if (shadingReference != null)
								{
									resourcesDictionary[PdfNames.Shading] = ClearSelection(shadingReference, securityHandler, true, "");
								}

								PdfCosIndirectReference propertiesReference = resourcesDictionary[PdfNames.Properties] as PdfCosIndirectReference;
								if (propertiesReference != null)
								{
									resourcesDictionary[PdfNames.Properties] = ClearSelection(propertiesReference, securityHandler, true, "");
								}

								resourcesDictionary.ViewFunction = false;
							}
							continue;
						}
					case "/Group":
						{
							EnableRegistry(page[PdfNames.Group], false, true);
							continue;
						}
					// Remaining keys are resolved one level; values already inline are left as
					// they are.
					default:
						{
							// in other cases references must be replaced with corresponding data
							PdfCosObject pageNodeItem = page[key];
							if (pageNodeItem is PdfCosIndirectReference)
							{
								pageNodeItem = ClearSelection(pageNodeItem as PdfCosIndirectReference, securityHandler, true, "");
								page[key] = pageNodeItem;
							}
							continue;
						}

				}
			}

			page.ViewFunction = false;

			return page;
		}

		/// <summary>
		/// Prepares several pages for output and returns them in the order of pageNumbers. With
		/// makeACopy and not renderReady, _xref is swapped for a table of new entries built from
		/// the current ones, so objects cached during this call land there, and the old table is
		/// restored before returning. Each page gets inherited Resources, boxes and Rotate.
		/// </summary>
		internal PdfCosDictionary[] ResolveAction(int[] pageNumbers, bool makeACopy, bool renderReady)
		{
			PdfXrefEntry[] xrefsBackup = _xref;

			if (makeACopy && !renderReady)
			{
				PdfXrefEntry[] xrefsCopy = new PdfXrefEntry[_xref.Length];

				for (int i = 0; i < xrefsCopy.Length; i++)
				{
					if (_xref[i] != null)
					{
						xrefsCopy[i] = new PdfXrefEntry(_xref[i]);
					}
				}

				_xref = xrefsCopy;
			}

			PdfCosDictionary[] result = new PdfCosDictionary[pageNumbers.Length];


			for (int i = 0; i < pageNumbers.Length; i++)
			{
				PdfCosDictionary page = null;

				// A number below the list length is taken from _pages; other numbers are looked up
				// in the tree.
				if (pageNumbers[i] < this._pages.Count)
				{
					// page was already processed
					page = this._pages[pageNumbers[i]];
				}

				if (page == null)
				{
					// page wasn't processed yet
					page = BatchBuildNetwork(pageNumbers[i]);
				}

				// Resources are merged from ancestors before any copy, so a copied page carries
				// them.
				BatchBuildDevice(page);

				if (makeACopy)
				{
					long origPageObjectNumber = (page as PdfCosDictionaryContainer).OriginalObjectNumber;
					// The copy made by JoinTemplate is used from here on and keeps the original
					// object number.
					page = FunctionList.JoinTemplate(page);
					(page as PdfCosDictionaryContainer).OriginalObjectNumber = origPageObjectNumber;

					// Fully resolves the copy, with extractEmbedded on.
					EnableRegistry(page, true, true);

					// prevent real annotations changes
					PdfCosArray annotsArray = page[PdfNames.Annots] as PdfCosArray;
					if (annotsArray != null)
					{
						// A fresh array with the same elements, so annotations added to or removed
						// from the result leave the source array unchanged.
						PdfCosArray annotsArrayCopy = new PdfCosArray();

						for (int index = 0; index < annotsArray.Length; index++)
						{
							annotsArrayCopy.Add(annotsArray[index]);
						}

						page[PdfNames.Annots] = annotsArrayCopy;
					}
				}

				// Each box is filled from the nearest ancestor only when the page lacks it.
				DeleteEditor(page, PdfNames.MediaBox);
				DeleteEditor(page, PdfNames.CropBox);
				DeleteEditor(page, PdfNames.TrimBox);
				DeleteEditor(page, PdfNames.BleedBox);
				DeleteEditor(page, PdfNames.ArtBox);


				RegisterPath(page);

				result[i] = page;
			}

			// Restored even without a copy, in which case it is the same array.
			_xref = xrefsBackup;

			return result;
		}

		/// <summary>
		/// Fills keyName on a page that lacks it, from the nearest ancestor holding an array under
		/// that key. Two Parent chains are tried: an indirect Parent followed through cached xref
		/// entries only, then an inline Parent, resolving indirect values on the way. Only array
		/// values are accepted.
		/// </summary>
		private void DeleteEditor(PdfCosDictionary activePage, PdfCosName keyName)
		{
			if (activePage[keyName] == null)
			{
				PdfCosArray pageArray = null;

				if (activePage[PdfNames.Parent] != null)
				{
					PdfCosIndirectReference parentReference = activePage[PdfNames.Parent] as PdfCosIndirectReference;
					while (parentReference != null)
					{
						// Only cached objects are used: an entry that is not loaded, or not a
						// dictionary, ends this climb.
						PdfXrefEntry entry = GetXrefEntry(parentReference.ObjectNumber);
						if (entry == null) { break; }

						PdfCosDictionary parentDictionary = entry.ReferencedObject as PdfCosDictionary;
						if (parentDictionary == null) { break; }

						pageArray = parentDictionary[keyName] as PdfCosArray;
						if (pageArray != null)
						{
							break;
						}

						parentReference = parentDictionary[PdfNames.Parent] as PdfCosIndirectReference;
					}


					// The inline chain remembers the nodes it has passed and stops on the first
					// repeat, so a Parent loop ends the search.
					HashSet<PdfCosDictionary> traversedSet = new HashSet<PdfCosDictionary>();

					PdfCosDictionary parent = activePage[PdfNames.Parent] as PdfCosDictionary;
					while (parent != null)
					{
						if (traversedSet.Contains(parent))
						{
							// prevent infinite loop in case of self reference in parent chain
							break;
						}

						bool addResult = traversedSet.Add(parent);

						pageArray = parent[keyName] as PdfCosArray;
						if (pageArray == null)
						{

							// An indirect value is resolved and cached in its entry; anything but
							// an array leaves the search climbing.
							PdfCosIndirectReference keyReference = parent[keyName] as PdfCosIndirectReference;
							if (keyReference != null)
							{
								PdfXrefEntry entry = GetXrefEntry(keyReference.ObjectNumber);
								if (entry == null) { break; }

								if (entry.ReferencedObject == null)
								{

									entry.ReferencedObject = ClearSelection(keyReference, securityHandler, true, "") as PdfCosArray;
								}

								pageArray = entry.ReferencedObject as PdfCosArray;
							}
						}

						if (pageArray != null)
						{
							break;
						}

						parent = parent[PdfNames.Parent] as PdfCosDictionary;
					}


				}

				// Nothing is set when no ancestor has the key; the page keeps no entry.
				if (pageArray != null)
				{
					activePage[keyName] = pageArray;
				}
			}
		}

		/// <summary>
		/// Same inheritance search as DeleteEditor for Rotate, accepting only a number.
		/// </summary>
		private void RegisterPath(PdfCosDictionary activePage)
		{
			if (activePage[PdfNames.Rotate] == null)
			{
				PdfCosNumber rotateNumber = null;

				if (activePage[PdfNames.Parent] != null)
				{
					PdfCosIndirectReference parentReference = activePage[PdfNames.Parent] as PdfCosIndirectReference;
					while (parentReference != null)
					{
						PdfXrefEntry entry = GetXrefEntry(parentReference.ObjectNumber);
						if (entry == null) { break; }

						PdfCosDictionary parentDictionary = entry.ReferencedObject as PdfCosDictionary;
						if (parentDictionary == null) { break; }

						rotateNumber = parentDictionary[PdfNames.Rotate] as PdfCosNumber;
						if (rotateNumber != null)
						{
							break;
						}

						parentReference = parentDictionary[PdfNames.Parent] as PdfCosIndirectReference;
					}


					// As in DeleteEditor, the visited set stops a Parent loop.
					HashSet<PdfCosDictionary> traversedSet = new HashSet<PdfCosDictionary>();

					PdfCosDictionary parent = activePage[PdfNames.Parent] as PdfCosDictionary;
					while (parent != null)
					{
						if (traversedSet.Contains(parent))
						{
							// prevent infinite loop in case of self reference in parent chain
							break;
						}

						bool addResult = traversedSet.Add(parent);

						rotateNumber = parent[PdfNames.Rotate] as PdfCosNumber;
						if (rotateNumber == null)
						{
							PdfCosIndirectReference rotateReference = parent[PdfNames.Rotate] as PdfCosIndirectReference;
							if (rotateReference != null)
							{
								PdfXrefEntry entry = GetXrefEntry(rotateReference.ObjectNumber);
								if (entry == null) { break; }

								if (entry.ReferencedObject == null)
								{
									entry.ReferencedObject = ClearSelection(rotateReference, securityHandler, true, "") as PdfCosNumber;
								}

								rotateNumber = entry.ReferencedObject as PdfCosNumber;
							}
						}

						if (rotateNumber != null)
						{
							break;
						}

						parent = parent[PdfNames.Parent] as PdfCosDictionary;
					}
				}

				if (rotateNumber != null)
				{
					activePage[PdfNames.Rotate] = rotateNumber;
				}
			}
		}

		/// <summary>
		/// Gives the page one Resources dictionary. The nearest ancestor Resources is found with
		/// the same two Parent chains as DeleteEditor; the page's and the ancestor's resources then
		/// have their seven subcategories resolved, and when both exist and differ they are
		/// combined by DockingPaneStream.NavigateEditor. A Cos-typed result is rebuilt as a plain
		/// PdfCosDictionary before it is stored on the page.
		/// </summary>
		private void BatchBuildDevice(PdfCosDictionary activePage)
		{
			PdfCosDictionary parentResource = null;

			if (activePage[PdfNames.Parent] != null)
			{
				PdfCosIndirectReference parentReference = activePage[PdfNames.Parent] as PdfCosIndirectReference;
				while (parentReference != null)
				{
					PdfXrefEntry entry = GetXrefEntry(parentReference.ObjectNumber);
					if (entry == null) { break; }

					PdfCosDictionary parentDictionary = entry.ReferencedObject as PdfCosDictionary;
					if (parentDictionary == null) { break; }

					parentResource = parentDictionary[PdfNames.Resources] as PdfCosDictionary;
					if (parentResource != null)
					{
						break;
					}

					parentReference = parentDictionary[PdfNames.Parent] as PdfCosIndirectReference;
				}

				// Inline chain with the visited set against Parent loops; an indirect Resources is
				// resolved and cached here.
				HashSet<PdfCosDictionary> traversedSet = new HashSet<PdfCosDictionary>();

				PdfCosDictionary parentDictionary1 = activePage[PdfNames.Parent] as PdfCosDictionary;
				while (parentDictionary1 != null)
				{
					// prevent infinite loop in case of self reference in parent chain
					if (traversedSet.Contains(parentDictionary1))
					{
						break;
					}

					bool addResult = traversedSet.Add(parentDictionary1);

					parentResource = parentDictionary1[PdfNames.Resources] as PdfCosDictionary;
					if (parentResource == null)
					{
						PdfCosIndirectReference parentReference1 = parentDictionary1[PdfNames.Resources] as PdfCosIndirectReference;
						if (parentReference1 != null)
						{
							PdfXrefEntry entry = GetXrefEntry(parentReference1.ObjectNumber);
							if (entry != null)
							{
								if (entry.ReferencedObject == null)
								{
									entry.ReferencedObject = ClearSelection(parentReference1, securityHandler, true, "");
								}

								parentResource = entry.ReferencedObject as PdfCosDictionary;
							}
						}
					}

					if (parentResource != null)
					{
						break;
					}

					parentDictionary1 = parentDictionary1[PdfNames.Parent] as PdfCosDictionary;
				}
			}


			// The page's own resources are loaded through the cache in the same way.
			PdfCosDictionary pageResource = activePage[PdfNames.Resources] as PdfCosDictionary;
			if (pageResource == null)
			{
				PdfCosIndirectReference pageResourcesReference = activePage[PdfNames.Resources] as PdfCosIndirectReference;
				if (pageResourcesReference != null)
				{
					PdfXrefEntry entry = GetXrefEntry(pageResourcesReference.ObjectNumber);
					if (entry != null)
					{
						if (entry.ReferencedObject == null)
						{
							entry.ReferencedObject = ClearSelection(pageResourcesReference, securityHandler, true, "");
						}

						pageResource = entry.ReferencedObject as PdfCosDictionary;

						if (pageResource != null)
						{
							// An indirectly referenced page Resources has its Type entry set to
							// null.
							pageResource[PdfNames.Type] = null;
						}
					}
				}
			}

			// Each subcategory is resolved by DeployGroup, which also sets AttachComponent on it.
			if (pageResource != null)
			{
				DeployGroup(PdfNames.Font, pageResource);
				DeployGroup(PdfNames.XObject, pageResource);
				DeployGroup(PdfNames.ExtGState, pageResource);
				DeployGroup(PdfNames.Shading, pageResource);
				DeployGroup(PdfNames.Pattern, pageResource);
				DeployGroup(PdfNames.Properties, pageResource);

				DeployGroup(PdfNames.ColorSpace, pageResource);
			}

			if (parentResource != null)
			{
				DeployGroup(PdfNames.Font, parentResource);
				DeployGroup(PdfNames.XObject, parentResource);
				DeployGroup(PdfNames.ExtGState, parentResource);
				DeployGroup(PdfNames.Shading, parentResource);
				DeployGroup(PdfNames.Pattern, parentResource);
				DeployGroup(PdfNames.Properties, parentResource);

				DeployGroup(PdfNames.ColorSpace, parentResource);
			}

			// Combining happens only when both exist and are different objects.
			if (pageResource != null && parentResource != null)
			{
				if (pageResource != parentResource)
				{
					pageResource = (PdfCosDictionary)DockingPaneStream.NavigateEditor(pageResource, parentResource);
				}
			}
			else
			{
				pageResource = parentResource;
			}

			if (pageResource != null)
			{
				// The rebuilt dictionary is built from SearchResource, so the page ends up with a
				// PdfCosDictionary rather than a container.
				if (pageResource.Type == PdfCosObjectType.Cos)
				{
					pageResource = new PdfCosDictionary(pageResource.SearchResource);
				}

				activePage[PdfNames.Resources] = pageResource;
			}
		}

		/// <summary>
		/// Resolves one resource subcategory given by an indirect reference, caches it in its entry
		/// and replaces the reference with the object. A resolved dictionary is flagged with
		/// AttachComponent, which makes EnableRegistry push it even when it would not otherwise be
		/// walked.
		/// </summary>
		private void DeployGroup(PdfCosName groupKeyName, PdfCosDictionary groupDictionary)
		{
			PdfCosIndirectReference groupRef = groupDictionary[groupKeyName] as PdfCosIndirectReference;
			if (groupRef != null)
			{
				PdfXrefEntry entry = GetXrefEntry(groupRef.ObjectNumber);
				if (entry != null)
				{
					if (entry.ReferencedObject == null)
					{
						entry.ReferencedObject = ClearSelection(groupRef, securityHandler, true, "");
					}

					PdfCosDictionary dictionaryInGroup = entry.ReferencedObject as PdfCosDictionary;
					if (dictionaryInGroup != null)
					{
						// The flag is set on the cached object, so every page sharing this
						// subcategory sees it.
						dictionaryInGroup.AttachComponent = true;
					}

					groupDictionary[groupKeyName] = entry.ReferencedObject;
				}
			}
		}

		/// <summary>
		/// Builds a new page-like dictionary holding only MediaBox, CropBox, Rotate, Contents,
		/// Resources, Group and Annots from page pageNumber after box inheritance, then fully
		/// resolves it. Throws outside 0.._pageCount-1.
		/// </summary>
		internal PdfCosDictionary DisconnectIcon(int pageNumber)
		{
			if (pageNumber < 0 || pageNumber >= _pageCount)
			{
				throw new ArgumentOutOfRangeException("pageNumber");
			}

			PdfCosDictionary page = (PdfCosDictionary)BatchBuildNetwork(pageNumber);


			// Boxes are inherited onto the source page first, so the copy picks them up below.
			DeleteEditor(page, PdfNames.MediaBox);
			DeleteEditor(page, PdfNames.CropBox);


			// create new image based dictionary without all content
			PdfCosDictionary image = new PdfCosDictionary();
			// Keys missing from the page are set from null lookups.
			image[PdfNames.MediaBox] = page[PdfNames.MediaBox];
			image[PdfNames.CropBox] = page[PdfNames.CropBox];
			image[PdfNames.Rotate] = page[PdfNames.Rotate];
			image[PdfNames.Contents] = page[PdfNames.Contents];
			image[PdfNames.Resources] = page[PdfNames.Resources];
			image[PdfNames.Group] = page[PdfNames.Group];
			image[PdfNames.Annots] = page[PdfNames.Annots];

			// Resolution happens on the new dictionary; the source page keeps its own references.
			EnableRegistry(image, true, true);


			DeleteEditor(image, PdfNames.MediaBox);
			DeleteEditor(image, PdfNames.CropBox);

			PdfCosArray annotArray = image[PdfNames.Annots] as PdfCosArray;
			if (annotArray != null)
			{
				// A fresh annotation array, so the result can be changed without touching the
				// page's array.
				PdfCosArray annotArrayCopy = new PdfCosArray();

				for (int i = 0; i < annotArray.Length; i++)
				{
					annotArrayCopy.Add(annotArray[i]);
				}

				image[PdfNames.Annots] = annotArrayCopy;
			}


			return image;
		}

		internal ActionSerializer EnablePane
		{
			get { return lexer; }
		}

		internal PdfSecurityHandler SortOptions
		{
			get { return securityHandler; }
		}

		internal string ExtractProject
		{
			get { return _workingCopyFileName; }
		}

		internal long ToggleBuilder
		{
			get { return _workingCopyFileSize; }
		}

		internal bool DisconnectDomain
		{
			get { return _useManualAlternative; }
		}

		internal MenuConverter EditPackage
		{
			get { return documentCatalogDictionary; }
		}

		internal PdfCosDictionary ViewFunction
		{
			get { return _documentOcProperties; }
		}

		internal PdfCosDictionary IncreaseGroup
		{
			get { return _acroForm; }
		}

		internal PdfCosDictionaryContainer SelectBookmark
		{
			get { return _documentInfo; }
		}

		internal PdfXrefEntry[] ChangeMethod
		{
			get
			{
				return _xref;
			}
		}

		internal List<PdfCosDictionaryContainer> RegisterDrive
		{
			get
			{
				return _pages;
			}
		}

		/// <summary>
		/// Settable, so callers can change the limit every page-number check uses.
		/// </summary>
		internal int UpdatePackage
		{
			get
			{
				return _pageCount;
			}
			set
			{
				_pageCount = value;
			}
		}
		/// <summary>
		/// Number of slots in _xref: one more than the highest object number the table can hold.
		/// </summary>
		internal long ChangeIcon
		{
			get
			{
				return _xref.Length;
			}
		}


		/// <summary>
		/// Checks the file and loads its cross-reference data: finds the header, reads the
		/// startxref offset, parses the xref chain, and rejects the file when an 'n' entry points
		/// outside the stream. Then sets the security handler and requires Root to resolve to a
		/// container whose Pages is an indirect reference. Returns false for these cases instead of
		/// throwing.
		/// </summary>
		internal bool EditBitmap(string filter, bool decrypt)
		{
			bool valid = false;
			// Zero or more is the header's index within the first 1024 bytes; a negative value
			// fails at once.
			int pdfHeaderIndex = DeleteToolbox();
			if (pdfHeaderIndex >= 0)
			{
				_workingCopyFileSize = FindDisk();
				// The header index is the keywordsLength: with 12 bytes before the header, a
				// failed parse at a startxref of 5000 is retried at 5012 and every offset read
				// gets 12 added.
				if (_workingCopyFileSize > 0 && SearchResource(buffer, _workingCopyFileSize, pdfHeaderIndex))
				{
					valid = true;

					// Only 'n' offsets are byte positions; 'o' and 'f' entries are not
					// range-checked.
					for (int i = 0; i < _xref.Length; i++)
					{
						if (_xref[i] != null)
						{
							if (_xref[i].Type == 'n')
							{
								if (_xref[i].Offset < 0 || _xref[i].Offset >= stream.Length)
								{
									valid = false;
									break;
								}
							}
						}
					}
				}
			}

			if (valid)
			{
				// With decrypt, OrderPage installs the standard handler when Encrypt is present;
				// otherwise the plain handler is used and encrypted strings stay undecoded.
				if (decrypt)
				{
					OrderPage(filter);
				}
				else
				{
					securityHandler = new PluginSerializer();
				}

				PdfCosDictionaryContainer rootDictionary = null;

				// Root must be indirect and resolve to a container; an inline Root fails the
				// check.
				PdfCosIndirectReference documentRefernece = trailerDictionaries[0][PdfNames.Root] as PdfCosIndirectReference;
				if (documentRefernece != null)
				{
					rootDictionary = ClearSelection(documentRefernece, securityHandler, true, "") as PdfCosDictionaryContainer;
				}

				valid = rootDictionary != null;

				if (valid)
				{
					PdfCosIndirectReference pagesRef = rootDictionary[PdfNames.Pages] as PdfCosIndirectReference;
					valid = pagesRef != null;
					// Pages is resolved only when decrypting; without decrypt only the presence of
					// the reference is checked.
					if (valid && decrypt)
					{
						valid = ClearSelection(pagesRef, securityHandler, true, "") is PdfCosDictionaryContainer;
					}
				}
			}
			return valid;
		}

		/// <summary>
		/// Lookup that returns null for a missing table, a negative number or one past the end, so
		/// the parent-chain walks can stop instead of throwing.
		/// </summary>
		private PdfXrefEntry GetXrefEntry(long objectNumber)
		{
			if (_xref == null || objectNumber < 0 || objectNumber >= _xref.Length)
			{
				return null;
			}

			return _xref[objectNumber];
		}

		/// <summary>
		/// Grows _xref to at least v slots, keeping existing entries, and never shrinks; holding
		/// object n needs v = n + 1.
		/// </summary>
		private void EnableCondition(long v)
		{
			if (this._xref == null)
			{
				_xref = new PdfXrefEntry[v];
			}
			else if (v > _xref.Length)
			{
				PdfXrefEntry[] tmp_xref = new PdfXrefEntry[v];

				Array.Copy(_xref, 0, tmp_xref, 0, _xref.Length);

				_xref = tmp_xref;
			}
		}

		/// <summary>
		/// Reads the first 1024 bytes into the shared buffer and returns the index of the five-byte
		/// header tag, or a negative value. When found, DomainSite.OpenMemory.SearchPlugin is
		/// called with the position just past the tag and 3, and its result goes to
		/// _workingCopyFileName.
		/// </summary>
		internal int DeleteToolbox()
		{
			long p = stream.Seek(0L, SeekOrigin.Begin);
			int x = stream.Read(buffer, 0, 1024);

			byte[] pdfTag = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2D };

			int result = AssistantDesigner.LoadDrive(buffer, 0, pdfTag);

			if (result >= 0)
			{
				_workingCopyFileName = DomainSite.OpenMemory.SearchPlugin(buffer, result + 5, 3);
			}

			return result;
		}

		internal long FindDisk()
		{
			byte[] endBuffer = new byte[4096];

			long result = -1;

			// Reads the last 4096 bytes, or the whole file when it is shorter, from position 0.
			long pos = stream.Length < endBuffer.Length ? 0 : stream.Length - endBuffer.Length;

			stream.Seek(pos, SeekOrigin.Begin);

			int x = stream.Read(endBuffer, 0, endBuffer.Length);

			if (x > 0)
			{
				byte[] startXrefstateTag = new byte[] { 0x73, 0x74, 0x61, 0x72, 0x74, 0x78, 0x72, 0x65, 0x66 };

				// Searches backward, so the last startxrefstateTag in the file wins.
				for (int i = x - startXrefstateTag.Length; i >= 0; i--)
				{
					if (AssistantDesigner.IncreaseFunction(endBuffer, i, startXrefstateTag, 0, startXrefstateTag.Length))
					{
						// Steps past the 9 tag bytes; bytes accepted by
						// AssistantDesigner.DisconnectProject are then skipped.
						i = i + 9;

						for (; i < x && AssistantDesigner.DisconnectProject(endBuffer[i]); i++) ;

						int p_0_1 = i;

						// The offset is the run of bytes 0x30 to 0x39 that follows; no digits
						// gives a zero-length run for FreeQueue.
						for (; i < x && (endBuffer[i] >= 0x30 && endBuffer[i] <= 0x39); i++) ;

						// Returns -1 when the tag is absent; EditBitmap then fails because it
						// needs a positive value.
						result = (long)BuilderTree.FreeQueue(endBuffer, p_0_1, i - p_0_1); // startxref area ok
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Parses the xref section at position, then follows the newest trailer's /XRefStm and
		/// /Prev recursively. Because slots are filled only while empty, the section parsed first
		/// overrides older ones. A /Prev equal to the current position or at or past the file end
		/// stops with false.
		/// </summary>
		internal bool SearchResource(byte[] initBuffer, long position, int keywordsLength)
		{
			if (AddStore(initBuffer, position, keywordsLength))
			{
				// trailer ok

				// hybrid file support for Xref table
				PdfCosDictionary trailer = trailerDictionaries[trailerDictionaries.Count - 1];
				// The last element is the trailer AddStore just appended; it is taken before the
				// /XRefStm recursion appends more.
				long xrefStmPosition = (long)trailer.DisposeDevice("/XRefStm", -1d);
				if (xrefStmPosition > 0)
				{
					if (!SearchResource(initBuffer, xrefStmPosition, keywordsLength))
					{
						return false;
					}
				}

				// corrupted file support for 'prev' trailer
				long prevPosition = (long)trailer.DisposeDevice("/Prev", -1d);
				if (prevPosition > 0)
				{
					// A /Prev pointing back at this same section would recurse without end.
					if (prevPosition == position || prevPosition >= this.stream.Length)
					{
						// stucked in loop
						return false;
					}

					if (!SearchResource(initBuffer, prevPosition, keywordsLength))
					{
						return false;
					}
				}

				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Parses one xref section at position, choosing the parser by its first byte after any
		/// skipped ones: 0x78 means a classic table and a digit means an xref stream object. On
		/// failure with a nonzero keywordsLength it retries once at position + keywordsLength,
		/// passing keywordsLength as the offset correction.
		/// </summary>
		internal bool AddStore(byte[] initBuffer, long position, int keywordsLength)
		{
			bool result = false;

			int i = 0;

			for (int j = 0; j < 2; j++)
			{
				long p = stream.Seek(position, SeekOrigin.Begin);
				int b = stream.ReadByte();

				while (AssistantDesigner.DisconnectProject(b))
				{
					b = stream.ReadByte();
				}

				// Steps back one byte so the parser starts on the byte just inspected.
				long q = stream.Seek(-1, SeekOrigin.Current);


				if (b == 0x78) // x
				{
					// Only the first section parsed sets these flags; later ones leave them.
					if (!_isByteQueue)
					{
						_isByteQueue = true;
						_useManualAlternative = false;
					}
					result = ShowTemplateKeyword(initBuffer, i);
				}
				else if (b >= 0x30 && b <= 0x39) // 0..9
				{
					if (!_isByteQueue)
					{
						_isByteQueue = true;
						_useManualAlternative = true;
					}
					result = ChangeServer(initBuffer, i);
				}

				// Any other leading byte leaves result false and uses up one attempt.
				if (result || keywordsLength == 0)
				{
					break;
				}

				position = position + keywordsLength;

				i = keywordsLength;
			}

			return result;
		}

		/// <summary>
		/// Parses a classic table: the first token must be IconCollection.captionLength, then each
		/// subsection gives a start number and a row count, followed by one row per object (offset,
		/// generation, type byte). New entries get bufferOffset added to their offset, and filled
		/// slots are kept. The trailer dictionary follows and is stored through ShowEmulator.
		/// </summary>
		private bool ShowTemplateKeyword(byte[] buffer, int bufferOffset)
		{
			IconCollection result;

			int x = lexer.SaveIcon.CheckEmulator(buffer, out result);
			if (result != IconCollection.captionLength)
			{
				return false;
			}
			// each xref section starts with line "xref" and at least one subsection header
			while (true)
			{
				// A subsection header must begin with a digit; any other next byte ends the
				// subsection loop.
				lexer.SaveIcon.SaveIcon(); // skip new line inserted by last read number

				// peek next char to determine new subsection start "startNumber rows"
				// all xref subsection starts with number describing start of xref subsection
				int nextChar = stream.Peek();

				if (nextChar < 0x30 || nextChar > 0x39) // 0...9
				{
					break;
				}

				x = lexer.SaveIcon.CheckEmulator(buffer, out result);
				if (result != IconCollection.BF_C_NUMBER)
				{
					return false;
				}

				int startNumber = (int)BuilderTree.FreeQueue(buffer, 0, x);

				x = lexer.SaveIcon.CheckEmulator(buffer, out result);
				if (result != IconCollection.BF_C_NUMBER)
				{
					return false;
				}

				int rows = (int)BuilderTree.FreeQueue(buffer, 0, x);

				// Rejects negative values, a row count larger than the bytes left, and a start
				// whose sum with rows would overflow int: start int.MaxValue - 5 with 10 rows is
				// refused.
				if (startNumber < 0 || rows < 0 || rows > stream.Length - stream.Position || startNumber > int.MaxValue - rows)
				{
					return false;
				}

				// Sized to start + rows, so object start + rows - 1 fits.
				EnableCondition((long)startNumber + rows);

				for (int i = startNumber; i < startNumber + rows; i++)
				{
					x = lexer.SaveIcon.CheckEmulator(buffer, out result);
					if (result != IconCollection.BF_C_NUMBER)
					{
						return false;
					}

					long offset = (long)BuilderTree.FreeQueue(buffer, 0, x);

					x = lexer.SaveIcon.CheckEmulator(buffer, out result);
					if (result != IconCollection.BF_C_NUMBER)
					{
						return false;
					}

					int generationNumberValue = (int)BuilderTree.FreeQueue(buffer, 0, x);

					x = lexer.SaveIcon.CheckEmulator(buffer, out result);

					// The type character is the first byte of the third token, for example 'n' or
					// 'f'.
					char freeCharacterValue = unchecked((char)buffer[0]);

					// Only the first row of a subsection starting at 1 can match this; the loop
					// bound moves with startNumber, so the same number of rows is still read, now
					// into slots 0 upward.
					if (offset == 0 && generationNumberValue == ushort.MaxValue && freeCharacterValue == 'f' && i == 1)
					{
						// the free head entry is written with object number 1 instead of 0,
						// so the subsection is numbered from 0
						i = 0;
						startNumber = 0;
					}

					// A slot already filled by a newer section keeps its entry; this row is read
					// and dropped.
					if (_xref[i] == null)
					{
						_xref[i] = new PdfXrefEntry(offset + bufferOffset, generationNumberValue, freeCharacterValue);
					}
				}
			}

			// _xref is still empty or missing only when no subsection was read in this or any
			// earlier section.
			if (_xref == null || _xref.Length == 0)
			{
				return false;
			}


			// The table must close with IconCollection.lastReason followed by
			// IconCollection.childCaption before the trailer dictionary is read.
			x = lexer.SaveIcon.CheckEmulator(buffer, out result);
			if (result != IconCollection.lastReason)
			{
				return false;
			}

			x = lexer.SaveIcon.CheckEmulator(buffer, out result);
			if (result != IconCollection.childCaption)
			{
				return false;
			}

			// read trailer dictionary
			PdfCosDictionary trailer = lexer.FreeQueue(buffer, 0, 0);
			if (trailer == null)
			{
				return false;
			}

			// What gets stored is the PdfCosStream returned by ShowEmulator on the trailer.
			PdfCosStream trailerStream = trailer.ShowEmulator();

			trailerDictionaries.Add(trailerStream);



			return true;
		}

		/// <summary>
		/// Parses an xref stream object at the current position, records it as a trailer, grows
		/// _xref to its /Size, and decodes its rows. A negative /Size fails. The stream is kept in
		/// trailerDictionaries even when decoding fails.
		/// </summary>
		internal bool ChangeServer(byte[] buffer, int bufferOffset)
		{
			bool result = false;

			PdfCosStream xrefStream = lexer.CheckEmulator(buffer, true, "") as PdfCosStream;
			if (xrefStream != null)
			{
				// set position to read already parsed data from sequential scanning
				trailerDictionaries.Add(xrefStream);

				int size = xrefStream.ReduceView("/Size", 0);

				if (size < 0)
				{
					return false;
				}

				EnableCondition(size);

				// An xref stream whose own number lies beyond /Size still gets a slot.
				if (xrefStream.DeleteToolbox >= _xref.Length)
				{
					EnableCondition(xrefStream.DeleteToolbox + 1);
				}

				result = ProcessReference(xrefStream, size, bufferOffset);
			}

			return result;
		}

		/// <summary>
		/// Reads the three /W field widths and decodes rows either as one run 0..size-1 or, with
		/// /Index, as the listed start/count pairs in order, with the decoded data read straight
		/// through across pairs. For example /W [1 2 1] means 4 bytes per row. Returns false
		/// without /W; with /Index the result is that of the last pair.
		/// </summary>
		internal bool ProcessReference(PdfCosStream pdfCosStream, int size, int bufferOffset)
		{
			bool valid = false;

			PdfCosArray wArray = pdfCosStream["/W"] as PdfCosArray;
			if (wArray != null)
			{
				int c1 = wArray.ChangeMethod(0);
				int c2 = wArray.ChangeMethod(1);
				int c3 = wArray.ChangeMethod(2);

				PdfBlockStream decodedStream = pdfCosStream.DecodedStream as PdfBlockStream;
				PdfCosArray indexArray = pdfCosStream["/Index"] as PdfCosArray;
				if (indexArray == null)
				{
					valid = ClearBitmap(decodedStream, 0, size, c1, c2, c3, bufferOffset);
				}
				else
				{
					// Pairs are read two at a time; an empty /Index leaves valid false.
					for (int i = 0; i < indexArray.Length; i = i + 2)
					{
						int indexStart = indexArray.ChangeMethod(i); // start object number
						int indexCount = indexArray.ChangeMethod(i + 1); // count object numbers

						valid = ClearBitmap(decodedStream, indexStart, indexCount, c1, c2, c3, bufferOffset);
					}
				}
			}

			return valid;
		}

		/// <summary>
		/// Decodes indexCount rows of big-endian fields with widths c1, c2 and c3, and creates
		/// entries for empty slots inside the table. Always returns true; rows for slots outside
		/// the table or already filled are still read so the following rows stay aligned.
		/// </summary>
		internal bool ClearBitmap(PdfBlockStream decodedStream, int indexStart, int indexCount, int c1, int c2, int c3, int bufferDelta)
		{
			int v;

			int type = 0;
			int field02 = 0;
			int field03 = 0;

			for (int i = indexStart; i < indexStart + indexCount; i++)
			{
				type = v = 0;
				field03 = v;
				field02 = v;

				// Big-endian: bytes 01 00 0F 00 with widths 1, 2, 1 give type 1, middle field 15
				// and last field 0.
				for (v = 0; v < c1; v++)
				{
					type = (type << 8) + decodedStream.ReadByte();
				}

				for (v = 0; v < c2; v++)
				{
					field02 = (field02 << 8) + decodedStream.ReadByte();
				}

				for (v = 0; v < c3; v++)
				{
					field03 = (field03 << 8) + decodedStream.ReadByte();
				}

				if (i >= 0 && i < _xref.Length && _xref[i] == null)
				{
					// A zero-width type field means type 1; types 0, 1 and 2 map to 'f', 'n' and
					// 'o', and any other value gives '\0'.
					int typeNumber = c1 != 0 ? type : 1;

					char typeChar = typeNumber == 0 ? 'f' : (typeNumber == 1 ? 'n' : (typeNumber == 2 ? 'o' : '\0'));

					// A zero-width field reads as 0. Only byte offsets of 'n' entries are shifted
					// by bufferDelta; for 'o' entries this field is the object-stream number and
					// the last field the index inside it.
					long offset = c2 != 0 ? field02 : 0;
					if (typeChar == 'n')
					{
						offset = offset + bufferDelta;
					}

					int number = c3 != 0 ? field03 : 0;

					_xref[i] = new PdfXrefEntry(offset, number, typeChar);
				}
			}

			return true;
		}

		/// <summary>
		/// Resolves an indirect reference through _xref and caches the result in its entry. Object
		/// number 0, a number outside the table or an empty slot gives null, and generation numbers
		/// are not compared. A cached object is returned as is, except a stream with DisablePlugin
		/// set when decrypt is requested, which is parsed again. A stream found without data is
		/// filled by SortAssembly before return.
		/// </summary>
		internal PdfCosObject ClearSelection(PdfCosIndirectReference reference, PdfSecurityHandler handler, bool decrypt = true, string filter = "")
		{
			PdfCosObject result = null;

			// Local repair set; at most this one object is ever queued.
			Dictionary<int, PdfCosStream> affectedByL = new Dictionary<int, PdfCosStream>();

			long objectNumber = reference.ObjectNumber;
			if (objectNumber > 0)
			{
				if (objectNumber < _xref.Length)
				{
					PdfXrefEntry pdfXrefEntry = _xref[objectNumber];
					if (pdfXrefEntry != null)
					{
						result = pdfXrefEntry.ReferencedObject;

						PdfCosStream pdfStream = result as PdfCosStream;
						// Re-parsing lets a stream read earlier in another mode be read again with
						// decryption.
						bool resetPreviouslyProcessedByFilter = pdfStream != null && pdfStream.DisablePlugin && decrypt;

						if ((result == null) || resetPreviouslyProcessedByFilter)
						{
							switch (pdfXrefEntry.Type)
							{
								case 'n':
									{
										// The lexer reads from the current position, so the seek
										// must come right before the parse.
										long p = stream.Seek(pdfXrefEntry.Offset, SeekOrigin.Begin);
										result = lexer.CheckEmulator(buffer, decrypt, filter);

										PdfCosDictionaryContainer containerDictionary = result as PdfCosDictionaryContainer;
										if (containerDictionary != null)
										{
											containerDictionary.FileOffset = pdfXrefEntry.Offset;
										}

										PdfCosStream pdfStream1 = result as PdfCosStream;
										// Queued only when decrypting, so reads with decrypt false
										// return the stream without data.
										if (pdfStream1 != null && pdfStream1.SearchTextFile > 0
											&& pdfStream1.InternalStream == null
											&& decrypt)
										{
											affectedByL[unchecked((int)objectNumber)] = pdfStream1;
										}

										break;
									}
								case 'o':
									{
										PdfCosIndirectReference streamReference = new PdfCosIndirectReference(unchecked((int)pdfXrefEntry.Offset), 0);

										// Recursion: the object stream itself is an 'n' entry and
										// is resolved and cached like any object.
										PdfCosStream objectStream = ClearSelection(streamReference, handler, true, "") as PdfCosStream;

										if (objectStream != null)
										{
											DisposeDevice(objectStream, (int)objectNumber);

											result = _xref[objectNumber].ReferencedObject; // fill items inside of stream


											PdfCosDictionary resultDictionary = result as PdfCosDictionary;
											if (resultDictionary != null)
											{
												// Compressed dictionaries are wrapped so they carry
												// their object number, like directly parsed
												// containers.
												PdfCosDictionaryContainer resultDictionaryContainer = new PdfCosDictionaryContainer(resultDictionary);
												resultDictionaryContainer.DeleteToolbox = objectNumber;
												resultDictionaryContainer.OriginalObjectNumber = objectNumber;
												_xref[objectNumber].ReferencedObject = resultDictionaryContainer;

												result = resultDictionaryContainer;
											}
										}
										break;
									}
								case 'f':
									{
										result = PdfCosNull.SearchDockingPane;
										break;
									}
							}

							// Storing a null result leaves the entry to be tried again on the next
							// call.
							pdfXrefEntry.ReferencedObject = result;
						}
					}
				}
			}

			// Runs after caching, and SortAssembly sets InternalStream on that same cached stream
			// object.
			if (affectedByL.Count > 0)
			{
				SortAssembly(affectedByL);
			}

			return result;
		}

		/// <summary>
		/// Unpacks an object stream: the first N number pairs of its decoded data are object
		/// numbers and relative offsets, and each object is parsed at First + offset. An object is
		/// stored only where its entry is 'o' and names this stream, and it replaces any object
		/// cached there. Example: N 3, First 20 and pair (12, 35) read object 12 at byte 55.
		/// </summary>
		private void DisposeDevice(PdfCosStream pdfStream, int objectNumber)
		{
			int N = pdfStream.ReduceView("/N", 0);

			int First = pdfStream.ReduceView("/First", 0);


			PdfBlockStream objectStreamDecoded = pdfStream.DecodedStream as PdfBlockStream;

			// N is clamped to 0..decoded length, which keeps the two arrays no larger than the
			// data.
			if (N < 0)
			{
				N = 0;
			}
			else if (objectStreamDecoded != null && N > objectStreamDecoded.Length)
			{
				N = (int)objectStreamDecoded.Length;
			}

			int[] objectStreamNumbers = new int[N];
			int[] objectStreamOffsets = new int[N];

			ActionSerializer objectStreamLexer = new ActionSerializer(objectStreamDecoded);

			IconCollection result = IconCollection.managerHandle;

			for (int i = 0; i < N; i++)
			{
				int x = objectStreamLexer.SaveIcon.CheckEmulator(buffer, out result);
				// A token that is not a number leaves 0 in the slot, and the second loop skips
				// object numbers below 1.
				if (result == IconCollection.BF_C_NUMBER)
				{
					objectStreamNumbers[i] = (int)BuilderTree.FreeQueue(buffer, 0, x);
				}

				x = objectStreamLexer.SaveIcon.CheckEmulator(buffer, out result);
				if (result == IconCollection.BF_C_NUMBER)
				{
					objectStreamOffsets[i] = (int)BuilderTree.FreeQueue(buffer, 0, x);
				}
			}

			for (int i = 0; i < N; i++)
			{
				if (objectStreamNumbers[i] >= 1 && objectStreamNumbers[i] < _xref.Length)
				{
					long p = objectStreamDecoded.Seek(First + objectStreamOffsets[i], SeekOrigin.Begin); // compressed object position

					// Read one compressed object
					PdfCosObject pdfCosObject = objectStreamLexer.CopyImage(buffer, objectStreamNumbers[i]);

					// The entry's Offset must equal this stream's DeleteToolbox, so an object
					// listed in a stream other than the one its entry names is ignored.
					if (_xref[objectStreamNumbers[i]] != null)
					{
						if (_xref[objectStreamNumbers[i]].Type == 'o') // defined in object stream
						{
							if (_xref[objectStreamNumbers[i]].Offset == pdfStream.DeleteToolbox)
							{
								_xref[objectStreamNumbers[i]].ReferencedObject = pdfCosObject;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Deep-resolves what is already cached: each loaded dictionary or array has its references
		/// replaced by their targets, recursively. Pages with OriginalObjectNumber 0 are then
		/// walked too, because no top-level entry holds them.
		/// </summary>
		internal void ReduceView()
		{
			// load indirect dictionaries
			for (int i = 0; i < _xref.Length; i++)
			{
				if (_xref[i] != null)
				{
					if (_xref[i].ReferencedObject != null)
					{
						switch (_xref[i].ReferencedObject.Type)
						{
							case PdfCosObjectType.Cos:
							case PdfCosObjectType.Dictionary:
								LoadDomain(_xref[i].ReferencedObject as PdfCosDictionary);
								break;
							case PdfCosObjectType.Array:
								ExitReference(_xref[i].ReferencedObject as PdfCosArray);
								break;
						}
					}
				}
			}

			// load dictionaries in streams
			for (int i = 0; i < _pages.Count; i++)
			{
				if (_pages[i].OriginalObjectNumber == 0)
				{
					// page is from stream
					LoadDomain(_pages[i]);
				}
			}
		}

		/// <summary>
		/// Replaces each indirect value in the dictionary with its target, or with the shared null
		/// object when it does not resolve, and recurses into nested dictionaries and arrays. A
		/// resolved target is stored but not walked here.
		/// </summary>
		internal void LoadDomain(PdfCosDictionary dictionary)
		{
			foreach (string key in dictionary.Keys)
			{
				switch (dictionary[key].Type)
				{
					// Cos-typed values are not matched by this switch and are left as they are.
					case PdfCosObjectType.IndirectReference:
						PdfCosObject referenced = ClearSelection(dictionary[key] as PdfCosIndirectReference, securityHandler, true, "");
						if (referenced == null)
						{
							referenced = PdfCosNull.SearchDockingPane;
						}
						dictionary[key] = referenced;
						break;
					case PdfCosObjectType.Dictionary:
						LoadDomain(dictionary[key] as PdfCosDictionary);
						break;
					case PdfCosObjectType.Array:
						ExitReference(dictionary[key] as PdfCosArray);
						break;
				}
			}
		}

		/// <summary>
		/// Array counterpart of LoadDomain, with the same replacement and recursion.
		/// </summary>
		private void ExitReference(PdfCosArray array)
		{
			for (int i = 0; i < array.Length; i++)
			{
				switch (array[i].Type)
				{
					case PdfCosObjectType.IndirectReference:
						PdfCosObject referenced = ClearSelection(array[i] as PdfCosIndirectReference, securityHandler, true, "");
						if (referenced == null)
						{
							referenced = PdfCosNull.SearchDockingPane;
						}
						array[i] = referenced;
						break;
					case PdfCosObjectType.Dictionary:
						LoadDomain(array[i] as PdfCosDictionary);
						break;
					case PdfCosObjectType.Array:
						ExitReference(array[i] as PdfCosArray);
						break;
				}
			}
		}

		/// <summary>
		/// The list holds OriginalObjectNumber values, so this maps an object number to the
		/// position where ChangeView or OpenMemory recorded it, or -1.
		/// </summary>
		internal int CheckView(long offset)
		{
			return rootPagesOffsets.IndexOf(offset);
		}

		/// <summary>
		/// Finds page pageNumber, counting from 0, by descending from the catalog's Pages
		/// dictionary. Throws outside 0.._pageCount-1; returns null when the tree runs out first.
		/// </summary>
		internal PdfCosDictionary BatchBuildNetwork(int pageNumber)
		{
			if (pageNumber < 0 || pageNumber >= _pageCount)
			{
				throw new ArgumentOutOfRangeException("pageNumber");
			}

			PdfCosDictionary pagesNode = documentCatalogDictionary[PdfNames.Pages] as PdfCosDictionary;

			int traverseIndex = 0;

			return BatchBuildNetwork(pagesNode, pageNumber, ref traverseIndex);
		}

		/// <summary>
		/// traverseIndex counts pages passed so far, and a node whose range does not hold the
		/// target is skipped by its Count. Example: root kids A (Count 5) and B (Count 3), target
		/// 6: A moves the index to 5, B covers 5..7, its first leaf moves the index to 6 and its
		/// second leaf is returned.
		/// </summary>
		private PdfCosDictionary BatchBuildNetwork(PdfCosDictionary pageNode, int pageNumber, ref int traverseIndex)
		{
			// A node of Type /Page, or any node without Kids, is a leaf and matches only when the
			// index has reached the target.
			if (pageNode.ExitReference("/Type", "") == "/Page" || pageNode[PdfNames.Kids] == null)
			{
				// count index of pages
				if (pageNumber == traverseIndex)
				{
					// if requested page was found
					return pageNode;
				}
			}

			// A missing Count counts as 1, which is how leaves advance the index.
			int currentCount = pageNode.ReduceView(PdfNames.Count, 1);
			if (pageNumber >= traverseIndex && pageNumber < traverseIndex + currentCount)
			{
				PdfCosArray kidsArray = pageNode[PdfNames.Kids] as PdfCosArray;
				if (kidsArray == null)
				{
					PdfCosIndirectReference kidsRef = pageNode[PdfNames.Kids] as PdfCosIndirectReference;
					if (kidsRef != null)
					{
						kidsArray = ClearSelection(kidsRef, securityHandler, true, "") as PdfCosArray;
					}
				}

				if (kidsArray == null)
				{
					return null;
				}

				PdfCosDictionary kid1 = null;

				for (int i = 0; i < kidsArray.Length; i++)
				{
					kid1 = kidsArray[i] as PdfCosDictionary;

					if (kid1 == null)
					{
						PdfCosIndirectReference ref1 = kidsArray[i] as PdfCosIndirectReference;
						if (ref1 != null)
						{
							kid1 = ClearSelection(ref1, securityHandler, true, "") as PdfCosDictionary;
						}
					}

					kid1 = BatchBuildNetwork(kid1, pageNumber, ref traverseIndex);
					if (kid1 != null)
					{
						return kid1;
					}
				}

				return null;
			}
			else
			{
				// Skipping adds the whole subtree's Count without resolving any of its kids.
				traverseIndex = traverseIndex + currentCount;
				return null;
			}
		}

		/// <summary>
		/// Uses an explicit stack instead of recursion to resolve every reference reachable from
		/// item in place, pushing nested dictionaries and arrays for later processing. References
		/// to containers typed /Page or /Pages stay references in dictionaries, and /Page
		/// containers stay references in arrays. decrypt is passed to each ClearSelection.
		/// </summary>
		internal void EnableRegistry(PdfCosObject item, bool extractEmbedded, bool decrypt)
		{
			Stack<PdfCosObject> items = new Stack<PdfCosObject>();
			items.Push(item);
			bool makeCopy = false;

			while (items.Count > 0)
			{
				PdfCosObject itemValue = items.Pop();
				switch (itemValue.Type)
				{
					case PdfCosObjectType.Cos:
					case PdfCosObjectType.Dictionary:
						{
							// With extractEmbedded, each Cos-typed object popped gets
							// DeleteToolbox 0 and ViewFunction true.
							if (itemValue.Type == PdfCosObjectType.Cos && extractEmbedded)
							{
								(itemValue as PdfCosDictionaryContainer).DeleteToolbox = 0;
								(itemValue as PdfCosDictionaryContainer).ViewFunction = true;
							}

							PdfCosDictionary itemValueDictionary = itemValue as PdfCosDictionary;

							string[] keys = itemValueDictionary.Keys;

							for (int i = 0; i < keys.Length; i++)
							{
								itemValue = itemValueDictionary[keys[i]];
								PdfCosObjectType objectType = itemValue.Type;
								// An object flagged AttachComponent, as DeployGroup sets, is
								// pushed whatever its type.
								makeCopy = itemValue.AttachComponent;

								if (objectType == PdfCosObjectType.IndirectReference)
								{
									itemValue = ClearSelection(itemValue as PdfCosIndirectReference, securityHandler, decrypt, "");
									if (itemValue != null)
									{
										// The original reference is kept so it can be restored for
										// page-tree objects.
										var itemValueNode = itemValueDictionary[keys[i]];
										objectType = itemValue.Type;

										itemValueDictionary[keys[i]] = itemValue;

										if (itemValue.Type == PdfCosObjectType.Cos)
										{
											itemValue = itemValue as PdfCosDictionaryContainer;
											objectType = PdfCosObjectType.Dictionary;

											PdfCosDictionary imageDictionary = itemValue as PdfCosDictionary;
											string imageType = imageDictionary.ExitReference("/Type", "");

											// A /Page or /Pages container goes back to being a
											// reference and is not pushed, which keeps the walk
											// out of the page tree.
											if (imageType == "/Page" || imageType == "/Pages")
											{
												objectType = PdfCosObjectType.IndirectReference;
												itemValueDictionary[keys[i]] = itemValueNode;
											}
										}

										makeCopy = itemValue.AttachComponent;
									}
								}

								if (objectType == PdfCosObjectType.Array || objectType == PdfCosObjectType.Dictionary || makeCopy)
								{
									items.Push(itemValue);
								}
							}

							itemValueDictionary.ViewFunction = false;
							break;
						}
					case PdfCosObjectType.Array:
						{
							PdfCosArray itemValueArray = itemValue as PdfCosArray;

							for (int i = 0; i < itemValueArray.Length; i++)
							{
								itemValue = itemValueArray[i];
								PdfCosObjectType objectType = itemValue.Type;

								if (objectType == PdfCosObjectType.IndirectReference)
								{
									itemValue = ClearSelection(itemValue as PdfCosIndirectReference, securityHandler, decrypt, "");

									if (itemValue != null)
									{
										if (itemValue.Type == PdfCosObjectType.Cos)
										{
											PdfCosDictionary imageDictionary = itemValue as PdfCosDictionary;
											string imageType = imageDictionary.ExitReference("/Type", "");

											// In arrays only /Page is held back; a /Pages
											// container is inlined and walked.
											if (imageType != "/Page")
											{
												itemValueArray[i] = itemValue;
												objectType = PdfCosObjectType.Dictionary;
											}
										}
										else
										{
											objectType = itemValue.Type;
											itemValueArray[i] = itemValue;
										}
									}
								}

								if (objectType == PdfCosObjectType.Array || objectType == PdfCosObjectType.Dictionary)
								{
									// An array that directly contains itself is not pushed again.
									if (itemValue != itemValueArray)
									{
										items.Push(itemValue);
									}
								}
							}

							itemValueArray.ViewFunction = false;
							break;
						}
				}

			}
		}

		/// <summary>
		/// Rebuilds the cross-reference data by scanning tokens from offset, or from just past the
		/// header tag when it appears in the first 1024 bytes, until IconCollection.childOutput.
		/// Every object header is recorded, each trailer or xref stream dictionary adds its Root,
		/// Encrypt, Info, Prev and ID to values gathered across the file, and a new trailer is
		/// inserted at index 0 each time. Always returns true.
		/// </summary>
		internal bool ShowEmulator(long offset)
		{
			stream.Position = offset;
			long position = stream.Position;


			// ** some pdf have garbage before %pdf-1.x token
			stream.Read(buffer, 0, 1024);

			stream.Position = position;

			byte[] _pdfHeader = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2D };

			int result = AssistantDesigner.LoadDrive(buffer, 0, _pdfHeader);

			if (result >= 0)
			{
				// 8 = %PDF-1.4"..length
				stream.Position = position + result + 8;
			}
			//end** some pdf have garbage before %pdf-1.x tag

			PdfCosObject pdfCosObject = null;
			PdfCosObject pdfCosObject2 = null;
			PdfCosObject pdfCosObject3 = null;
			PdfCosObject pdfCosObject4 = null;
			PdfCosObject pdfCosObject5 = null;

			// Only the last two numbers are kept: offsetValue ends up holding the object number,
			// freeCharacterValue the generation and num5 where the object number began.
			long num = 0L;
			long offsetValue = 0L;
			long maxObjectNumber = 0L;
			long freeCharacterValue = 0L;
			long generationNumberValue = 0L;
			long num5 = 0L;
			long num6 = 0L;

			List<long[]> xrefList = new List<long[]>();

			int x;

			IconCollection result2;

			do
			{
				// trailer start offset
				num = stream.Position;


				x = lexer.SaveIcon.CheckEmulator(buffer, out result2);
				// Each number shifts the window: for "12 0 obj" starting at byte 3400, the object
				// token sees offsetValue 12, freeCharacterValue 0 and num5 3400.
				if (result2 == IconCollection.BF_C_NUMBER)
				{
					num5 = num6;
					offsetValue = freeCharacterValue;
					num6 = num;

					freeCharacterValue = (int)BuilderTree.FreeQueue(buffer, 0, x);
				}

				// An object header: the triple is saved and maxObjectNumber tracks the highest
				// object number seen.
				if (result2 == IconCollection.captionMap)
				{
					long[] item = new long[]
					{
						offsetValue,
						freeCharacterValue,
						num5
					};
					xrefList.Add(item);

					if (offsetValue > maxObjectNumber)
					{
						maxObjectNumber = offsetValue;
					}

					// AssignIcon reads past the object body and returns its dictionary, if any.
					PdfCosDictionary trailer4 = AssignIcon(ref pdfCosObject, ref pdfCosObject2);
					if (trailer4 != null)
					{
						if (trailer4.GetKeyValueAsString(PdfNames.Type, "") == "/XRef")
						{
							if (trailer4[PdfNames.Encrypt] != null)
							{
								pdfCosObject = trailer4[PdfNames.Encrypt];
							}
							if (trailer4[PdfNames.ID] != null)
							{
								pdfCosObject2 = trailer4[PdfNames.ID];
							}
							if (trailer4[PdfNames.Root] != null)
							{
								pdfCosObject3 = trailer4[PdfNames.Root];
							}
							if (trailer4[PdfNames.Info] != null)
							{
								pdfCosObject4 = trailer4[PdfNames.Info];
							}
							if (trailer4[PdfNames.Prev] != null)
							{
								pdfCosObject5 = trailer4[PdfNames.Prev];
							}



							// Built from trailer4's SearchResource together with the gathered
							// values, so the decoding loop below finds its /W data; the stream
							// data is carried over when trailer4 is a stream.
							PdfCosStream pdfTrailerStream = new PdfCosStream((trailer4 as PdfCosDictionary).SearchResource);
							// /Size uses the highest object number seen so far in the scan, not
							// the final one.
							pdfTrailerStream[PdfNames.Size] = new PdfCosNumber((double)(maxObjectNumber + 1));
							if (trailer4 is PdfCosStream)
							{
								pdfTrailerStream.InternalStream = (trailer4 as PdfCosStream).InternalStream;
							}

							pdfTrailerStream[PdfNames.Root] = pdfCosObject3;
							pdfTrailerStream[PdfNames.Encrypt] = pdfCosObject;
							pdfTrailerStream[PdfNames.Info] = pdfCosObject4;
							pdfTrailerStream[PdfNames.Prev] = pdfCosObject5;
							pdfTrailerStream[PdfNames.ID] = pdfCosObject2;

							trailerDictionaries.Insert(0, pdfTrailerStream);
						}
					}
				}

				// Trailer dictionaries update the gathered values the same way; later trailers
				// override earlier ones.
				if (result2 == IconCollection.childCaption)
				{
					PdfCosDictionary trailer2 = lexer.FreeQueue(buffer, 0L, 0);
					if (trailer2[PdfNames.Encrypt] != null)
					{
						pdfCosObject = trailer2[PdfNames.Encrypt];
					}

					if (trailer2[PdfNames.ID] != null)
					{
						pdfCosObject2 = trailer2[PdfNames.ID];
					}

					if (trailer2[PdfNames.Root] != null)
					{
						pdfCosObject3 = trailer2[PdfNames.Root];
					}

					if (trailer2[PdfNames.Info] != null)
					{
						pdfCosObject4 = trailer2[PdfNames.Info];
					}

					if (trailer2[PdfNames.Prev] != null)
					{
						pdfCosObject5 = trailer2[PdfNames.Prev];
					}

					PdfCosDictionary newTrailerDictionary = new PdfCosDictionary();
					newTrailerDictionary[PdfNames.Size] = new PdfCosNumber((double)(maxObjectNumber + 1));
					newTrailerDictionary[PdfNames.Root] = pdfCosObject3;
					newTrailerDictionary[PdfNames.Encrypt] = pdfCosObject;
					newTrailerDictionary[PdfNames.Info] = pdfCosObject4;
					newTrailerDictionary[PdfNames.Prev] = pdfCosObject5;
					newTrailerDictionary[PdfNames.ID] = pdfCosObject2;
					trailerDictionaries.Insert(0, newTrailerDictionary);
				}

				// One more byte is consumed after IconCollection.pathID.
				if (result2 == IconCollection.pathID)
				{
					int num9 = stream.ReadByte();
				}
			} while (result2 != IconCollection.childOutput);

			// Sized from the highest object header, so every recorded number has a slot.
			EnableCondition(maxObjectNumber + 1);

			for (int i = 0; i < xrefList.Count; i++)
			{
				long[] item2 = xrefList[i];
				offsetValue = item2[0];
				freeCharacterValue = item2[1];
				generationNumberValue = item2[2];
				// Entries are written unconditionally, so the last header for a number in file
				// order wins.
				_xref[offsetValue] = new PdfXrefEntry(generationNumberValue, (int)freeCharacterValue, 'n');
			}

			foreach (PdfCosDictionary dictionary in trailerDictionaries)
			{
				PdfCosStream pdfCosStream = dictionary as PdfCosStream;
				if (pdfCosStream != null)
				{
					int size = pdfCosStream.ReduceView("/Size", 0);

					// Xref streams are decoded with no offset shift and fill only empty slots, so
					// headers found in the scan take priority over their rows.
					bool validTrailer = ProcessReference(pdfCosStream, size, 0);
				}
			}

			_xref[0] = new PdfXrefEntry(0L, 65536, 'f');


			return true;
		}

		/// <summary>
		/// Runs right after an object header. Parses a following dictionary, copies Encrypt and ID
		/// from an xref stream dictionary into the two ref parameters, and moves the stream past
		/// the object's stream data when there is any. Returns the dictionary, or a PdfCosStream
		/// holding the data for an xref stream.
		/// </summary>
		private PdfCosDictionary AssignIcon(ref PdfCosObject pdfCosObject, ref PdfCosObject pdfCosObject2)
		{
			IconCollection result;
			long num = 0L;
			long num2 = 0L;
			PdfCosDictionary dictionary = null;
			string text = null;
			int x = lexer.SaveIcon.CheckEmulator(buffer, out result);
			if (result == IconCollection.childCaption)
			{
				dictionary = lexer.FreeQueue(buffer, 0L, 0);
				if (dictionary == null)
				{
					throw new PdfInvalidDataException("Cannot parse dictionary.");
				}

				text = dictionary.ExitReference("/Type", "");
				if (text == "/XRef")
				{
					if (dictionary[PdfNames.Encrypt] != null)
					{
						pdfCosObject = dictionary[PdfNames.Encrypt];
					}

					if (dictionary[PdfNames.ID] != null)
					{
						pdfCosObject2 = dictionary[PdfNames.ID];
					}
				}

				string text2 = dictionary.ExitReference("/Subtype", "");
				num = dictionary.ReduceView("/Length", 0);
				// A Length of 0 becomes 1 when Length is indirect or the subtype is /Image, so the
				// stream handling below still runs.
				if (num == 0L && ((dictionary[PdfNames.Length] is PdfCosIndirectReference) || text2 == "/Image"))
				{
					num += 1;
				}
			}

			long position = lexer.DisconnectProject.Position;

			x = lexer.SaveIcon.CheckEmulator(buffer, out result);
			// A number right after the dictionary starts the next object; the position is restored
			// so the main loop reads it.
			if (result == IconCollection.BF_C_NUMBER && dictionary != null)
			{
				lexer.DisconnectProject.Position = position;
				return dictionary;
			}

			// Other tokens are skipped until a stream start or one of three ending tokens.
			while (result != IconCollection.generatorHeader && result != IconCollection.idAvailable &&
				   result != IconCollection.pathID && result != IconCollection.childOutput)
			{
				x = lexer.SaveIcon.CheckEmulator(buffer, out result);
			}

			// Consumes the byte after the stream keyword and also a 10 that follows a 13.
			if (result == IconCollection.generatorHeader)
			{
				int num3 = stream.ReadByte();
				if (num3 == 13)
				{
					num3 = stream.Peek();
					if (num3 == 10)
					{
						int num4 = stream.ReadByte();
					}
				}

				num2 = stream.Position;
				if (num > 0L)
				{
					if (text == "/XRef")
					{
						PdfCosStream pdfCosStream = new PdfCosStream(dictionary.SearchResource);
						// Clamped to the bytes left in the file and to at least 0.
						byte[] array = new byte[Math.Max(0L, Math.Min(num, stream.Length - stream.Position))];
						x = stream.Read(array, 0, array.Length);
						PdfBlockStream pdfBlockStream = new PdfBlockStream();
						pdfBlockStream.Write(array, 0, array.Length);
						pdfCosStream.InternalStream = pdfBlockStream;

						dictionary = pdfCosStream;
					}
					else
					{
						// Jumps to data start + Length and expects IconCollection.lockToken there;
						// otherwise the data end is searched for.
						stream.Position = num2 + num;
						int num7 = lexer.SaveIcon.CheckEmulator(buffer, out result);
						if (result != IconCollection.lockToken)
						{
							stream.Position = num2;
							byte[] array2 = new byte[]
							{
								101,
								110,
								100,
								115,
								116,
								114,
								101,
								97,
								109
							};
							byte[] array3 = new byte[]
							{
								101,
								110,
								100,
								111,
								98,
								106
							};
							int num8 = array3.Length;
							int num9 = stream.Read(buffer, 0, num8);
							// Six-byte window: each step shifts it left one byte and appends the
							// next, so every position is tested against the first six bytes of
							// array2 and array3; end of file stops the search.
							while (!AssistantDesigner.IncreaseFunction(buffer, 0, array2, 0, num8) && !AssistantDesigner.IncreaseFunction(buffer, 0, array3, 0, num8))
							{
								num3 = stream.ReadByte();
								if (num3 == -1)
								{
									break;
								}

								for (int i = 0; i < num8 - 1; i++)
								{
									buffer[i] = buffer[i + 1];
								}

								buffer[num8 - 1] = (byte)num3;
							}

							// Distance from data start to where the matched window begins.
							num = stream.Position - num2 - num8;
						}
					}
				}
			}

			return dictionary;
		}

		/// <summary>
		/// Wraps whatever is cached for Root in a MenuConverter without resolving it, so the Root
		/// entry must already be loaded; a Root that is not an indirect reference leaves the
		/// catalog unset.
		/// </summary>
		internal void SearchSelection()
		{
			PdfCosIndirectReference pdfCosIndirectReference = trailerDictionaries[0][PdfNames.Root] as PdfCosIndirectReference;
			if (pdfCosIndirectReference != null)
			{
				PdfXrefEntry pdfXrefEntry = _xref[pdfCosIndirectReference.ObjectNumber];
				documentCatalogDictionary = new MenuConverter(pdfXrefEntry.ReferencedObject as PdfCosDictionary);
			}
		}
	}
}
