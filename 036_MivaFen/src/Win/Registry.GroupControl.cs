/*
 * Reads the structure of a PDF file from a seekable stream and resolves its objects on demand.
 * Loading starts at the last startxref offset. It follows each cross-reference table or stream
 * through XRefStm and Prev, filling a sparse entry array indexed by object number and a list of
 * trailers. AttachGroup later turns an indirect reference into an object, either by parsing it at
 * its offset or by unpacking it from an object stream, and caches it on the entry. The usual order
 * is UncheckAction, then ReduceCondition for the catalog and UnregisterDisk for the page-tree
 * root, then page collection and the optional parts; IncreaseStream rebuilds the entries by
 * scanning the whole file when the offsets cannot be used. Resolved objects replace references
 * inside the dictionaries and arrays that held them, and every read moves one shared stream
 * position and reuses one scratch buffer, so calls must run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Security;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;

namespace MivaFen.Win
{
	/// <summary>
	/// One instance per stream; it owns the entry array and trailer list and hands out the cached
	/// objects themselves, so callers and later calls see each other's edits.
	/// </summary>
	internal class RegistryStream
	{
		/// <summary>
		/// Wraps the caller's stream; the parser reads from it too, so every seek made here decides
		/// where the next parse starts.
		/// </summary>
		private ActivatorResolver _stream;
		/// <summary>
		/// Built over _stream in the constructor; its tokenizer (FormatGroup) and object readers
		/// consume bytes from wherever _stream was last positioned.
		/// </summary>
		private DomainContext _parser;
		/// <summary>
		/// A StoreStream until AddDomain or UpdateTreeNode builds a handler from the Encrypt
		/// dictionary; it is passed to every AttachGroup call and to DeployDirectory when stream
		/// data is read.
		/// </summary>
		private PdfSecurityHandler _securityHandler;

		/// <summary>
		/// The three characters right after "%PDF-", as read by HideDomain; null until a header is
		/// found.
		/// </summary>
		private string _pdfVersion;
		/// <summary>
		/// Offset parsed after the last startxref keyword; a value of 0 or less makes UncheckAction
		/// reject the file.
		/// </summary>
		private long _startXrefOffset;
		/// <summary>
		/// Set by the first section ToggleLine recognises, so _isXrefStream reports the kind of the
		/// newest section only; later sections in the Prev chain do not change it.
		/// </summary>
		private bool _isXrefKindKnown;
		private bool _isXrefStream;
		/// <summary>
		/// Trailers in read order: the section at startxref is added first, so index 0 is the
		/// newest and the one every lookup of Root, Encrypt, ID and Info uses. IncreaseStream
		/// inserts rebuilt trailers at index 0 instead.
		/// </summary>
		private List<PdfCosDictionary?> _trailers;
		/// <summary>
		/// Set by ReduceCondition or FormatVector; most methods below dereference it with the
		/// null-forgiving operator, so one of those must run first.
		/// </summary>
		private TreeNode? _catalog;
		private PdfCosDictionary _ocProperties;
		private PdfCosDictionary _acroForm;
		private PdfCosDictionaryContainer? _info;
		/// <summary>
		/// Indexed by object number; a slot stays null when no section described that number. Only
		/// EditAddin allocates or grows it, and each entry caches its resolved object in
		/// ReferencedObject.
		/// </summary>
		private PdfXrefEntry?[] _xref;
		/// <summary>
		/// Page containers in page-tree order, filled by JoinForm and reused by DisposeStore to
		/// skip the tree walk.
		/// </summary>
		private List<PdfCosDictionaryContainer> _pages;
		/// <summary>
		/// Original object numbers of collected pages in the same order, so BuildDrive can turn an
		/// object number into a page index.
		/// </summary>
		private List<long>? _pageObjectNumbers;

		/// <summary>
		/// Count of the page-tree root read by UnregisterDisk; every page-index range check
		/// compares against it through CloneDevice.
		/// </summary>
		private int _pageCount;

		/// <summary>
		/// 5,242,880 bytes (5 MiB) of scratch space reused for tokens, header and tail reads, and
		/// as the copy buffer handed to DeployDirectory.
		/// </summary>
		private byte[] _buffer = new byte[5242880];

		/// <summary>
		/// Only wires the objects together; nothing is read and _xref stays null until
		/// UncheckAction or IncreaseStream reads a section.
		/// </summary>
		internal RegistryStream(Stream stream)
		{
			_stream = new ActivatorResolver(stream);
			_parser = new DomainContext(_stream);
			_trailers = new List<PdfCosDictionary?>();
			_pages = new List<PdfCosDictionaryContainer>();
			_pageObjectNumbers = new List<long>();
		}

		/// <summary>
		/// Installs the security handler for the newest trailer's Encrypt entry. The value may be
		/// written inline or as a reference; a reference is resolved while the StoreStream handler
		/// is current, before any password-derived handler exists. With no Encrypt entry the
		/// StoreStream handler stays in place. Throws when no trailer has been read.
		/// </summary>
		internal void AddDomain(string password)
		{
			if (_trailers.Count == 0)
			{
				throw new PdfInvalidDataException(DeploymentList.DeleteControl(482457));
			}

			PdfCosDictionary? dictionary = null;

			// Reset first so a handler left from an earlier call is not used to load the
			// encryption dictionary.
			_securityHandler = new StoreStream();

			PdfCosIndirectReference? reference = _trailers[0][PdfNames.Encrypt] as PdfCosIndirectReference;

			if (reference != null)
			{
				dictionary = AttachGroup(reference, _securityHandler) as PdfCosDictionary;
			}
			else
			{
				dictionary = _trailers[0][PdfNames.Encrypt] as PdfCosDictionary;
			}

			if (dictionary != null)
			{
				// Resolves references nested inside the encryption dictionary so the handler
				// factory receives direct values; detach false leaves their object numbers alone.
				OpenSolution(dictionary, false, true);

				byte[]? documentId = null;

				PdfCosArray? idArray = _trailers[0][PdfNames.ID] as PdfCosArray;

				// The ID array needs at least two elements; only the first is passed on as the
				// document identifier, and without it null is passed.
				if (idArray != null && idArray.Length > 1)
				{
					documentId = (idArray[0] as PdfCosString)!.BinaryValue;
				}

				_securityHandler = PdfStandardSecurityHandler.ExtractDialog(dictionary, documentId, password);
				// The parser gets the same handler, so objects it parses from here on are read
				// with it.
				_parser.ViewForm = _securityHandler;
			}
		}

		/// <summary>
		/// Checks a password against an indirect Encrypt dictionary and leaves the handler built
		/// from it in _securityHandler. DeleteRegistry derives buffers from the dictionary, ID and
		/// password; passwordKind 1 checks them with OpenBookmark and 2 with DisableFile. Any other
		/// kind, an inline or absent Encrypt entry, or one that does not resolve to a container
		/// returns true. At least one trailer must already have been read.
		/// </summary>
		internal bool UpdateTreeNode(string password, int passwordKind)
		{
			bool result = true;

			_securityHandler = new StoreStream();

			PdfCosIndirectReference? reference = _trailers[0][PdfNames.Encrypt] as PdfCosIndirectReference;

			if (reference != null)
			{
				PdfCosDictionaryContainer? dictionary = AttachGroup(reference, _securityHandler) as PdfCosDictionaryContainer;

				if (dictionary != null)
				{
					OpenSolution(dictionary, false, true);

					byte[]? documentId = null;

					PdfCosArray? idArray = _trailers[0][PdfNames.ID] as PdfCosArray;

					if (idArray != null)
					{
						if (idArray.Length > 1)
						{
							documentId = (idArray[0] as PdfCosString)!.BinaryValue;
						}
					}

					byte[] buffer0;
					byte[] buffer1;
					byte[] buffer2;
					byte[] buffer3;
					byte[] buffer4;

					_securityHandler = PdfStandardSecurityHandler.DeleteRegistry(dictionary, documentId, password, out buffer0, out buffer1, out buffer2, out buffer3, out buffer4);

					// Both checks are given only buffer0 and buffer1 of the derived buffers.
					switch (passwordKind)
					{
						case 1:
							{
								result = (_securityHandler as PdfStandardSecurityHandler)!.OpenBookmark(buffer0, buffer1);
								break;
							}
						case 2:
							{
								result = (_securityHandler as PdfStandardSecurityHandler)!.DisableFile(buffer0, buffer1);
								break;
							}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Resolves the newest trailer's Root into the catalog and throws when Root is not an
		/// indirect reference or does not resolve to a container.
		/// </summary>
		internal void ReduceCondition()
		{
			PdfCosIndirectReference? rootReference = _trailers[0][PdfNames.Root] as PdfCosIndirectReference;

			if (rootReference == null)
			{
				throw new PdfInvalidDataException(DeploymentList.DeleteControl(482567));
			}

			PdfCosDictionaryContainer? root = AttachGroup(rootReference, _securityHandler) as PdfCosDictionaryContainer;

			if (root == null)
			{
				throw new PdfInvalidDataException(DeploymentList.DeleteControl(482644));
			}

			// The TreeNode takes the container's object number, as both current and original
			// number, and its file offset, so it keeps the identity of the object it replaces; the
			// entry update below makes later AttachGroup calls for that number return this
			// TreeNode.
			_catalog = new TreeNode(root);
			_catalog.DisableSymbol = root.DisableSymbol;
			_catalog.OriginalObjectNumber = root.DisableSymbol;
			_catalog.FileOffset = root.FileOffset;

			// replace reference with actual object
			_xref![root.DisableSymbol].ReferencedObject = _catalog;
		}

		/// <summary>
		/// Loads the catalog's OCProperties, then its D configuration and that configuration's ON,
		/// OFF and Locked arrays, accepting each either inline or as a reference. Resolved D and
		/// arrays are written back into their parent so later readers meet direct objects. The
		/// OCProperties dictionary itself is kept only in _ocProperties, and absent or mistyped
		/// entries are left as they are.
		/// </summary>
		internal void EnableDevice()
		{
			_ocProperties = _catalog![PdfNames.OCProperties] as PdfCosDictionary;

			if (_ocProperties == null)
			{
				PdfCosIndirectReference? ocPropertiesReference = _catalog![PdfNames.OCProperties] as PdfCosIndirectReference;

				if (ocPropertiesReference != null)
				{
					_ocProperties = AttachGroup(ocPropertiesReference, _securityHandler) as PdfCosDictionary;
				}
			}

			if (_ocProperties != null)
			{
				PdfCosDictionary? defaultConfig = _ocProperties[PdfNames.D] as PdfCosDictionary;

				if (defaultConfig == null)
				{
					PdfCosIndirectReference? defaultConfigReference = _ocProperties[PdfNames.D] as PdfCosIndirectReference;

					if (defaultConfigReference != null)
					{
						defaultConfig = AttachGroup(defaultConfigReference, _securityHandler) as PdfCosDictionary;

						if (defaultConfig != null)
						{
							_ocProperties[PdfNames.D] = defaultConfig;
						}
					}
				}

				if (defaultConfig != null)
				{
					PdfCosArray? onArray = defaultConfig[PdfNames.ON] as PdfCosArray;
					PdfCosIndirectReference? onReference;

					if (onArray == null)
					{
						onReference = defaultConfig[PdfNames.ON] as PdfCosIndirectReference;

						if (onReference != null)
						{
							onArray = AttachGroup(onReference, _securityHandler) as PdfCosArray;

							if (onArray != null)
							{
								defaultConfig[PdfNames.ON] = onArray;
							}
						}
					}

					PdfCosArray? offArray = defaultConfig[PdfNames.OFF] as PdfCosArray;
					PdfCosIndirectReference? offReference;

					if (offArray == null)
					{
						offReference = defaultConfig[PdfNames.OFF] as PdfCosIndirectReference;

						if (offReference != null)
						{
							offArray = AttachGroup(offReference, _securityHandler) as PdfCosArray;

							if (offArray != null)
							{
								defaultConfig[PdfNames.OFF] = offArray;
							}
						}
					}

					PdfCosArray? lockedArray = defaultConfig[PdfNames.Locked] as PdfCosArray;

					if (lockedArray == null)
					{
						PdfCosIndirectReference? lockedReference = defaultConfig[PdfNames.Locked] as PdfCosIndirectReference;

						if (lockedReference != null)
						{
							lockedArray = AttachGroup(lockedReference, _securityHandler) as PdfCosArray;

							if (lockedArray != null)
							{
								defaultConfig[PdfNames.Locked] = lockedArray;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Same pattern for the interactive form: AcroForm, then its DR dictionary, then DR's Font
		/// dictionary, writing resolved DR and Font back into their parents. The AcroForm
		/// dictionary is kept only in _acroForm.
		/// </summary>
		internal void AttachResource()
		{
			_acroForm = _catalog![PdfNames.AcroForm] as PdfCosDictionary;

			if (_acroForm == null)
			{
				PdfCosIndirectReference? acroFormReference = _catalog![PdfNames.AcroForm] as PdfCosIndirectReference;

				if (acroFormReference != null)
				{
					_acroForm = AttachGroup(acroFormReference, _securityHandler) as PdfCosDictionary;
				}
			}

			if (_acroForm != null)
			{
				PdfCosDictionary? defaultResources = _acroForm[PdfNames.DR] as PdfCosDictionary;

				if (defaultResources == null)
				{
					PdfCosIndirectReference? defaultResourcesReference = _acroForm[PdfNames.DR] as PdfCosIndirectReference;

					if (defaultResourcesReference != null)
					{
						defaultResources = AttachGroup(defaultResourcesReference, _securityHandler) as PdfCosDictionary;

						if (defaultResources != null)
						{
							_acroForm[PdfNames.DR] = defaultResources;
						}
					}
				}

				if (defaultResources != null)
				{
					PdfCosDictionary? fonts = defaultResources[PdfNames.Font] as PdfCosDictionary;

					if (fonts == null)
					{
						PdfCosIndirectReference? fontsReference = defaultResources[PdfNames.Font] as PdfCosIndirectReference;

						if (fontsReference != null)
						{
							fonts = AttachGroup(fontsReference, _securityHandler) as PdfCosDictionary;

							if (fonts != null)
							{
								defaultResources[PdfNames.Font] = fonts;
							}
						}
					}

					if (fonts != null)
					{
						// The font dictionary is walked to the end so every font object it names
						// is loaded, with object numbers kept.
						OpenSolution(fonts, false, true);
					}
				}
			}
		}

		/// <summary>
		/// Only an Info entry given as an indirect reference is loaded; an inline one, or one that
		/// resolves to something other than a container, leaves _info unchanged.
		/// </summary>
		internal void DeployTextFile()
		{
			PdfCosIndirectReference? infoReference = _trailers[0][PdfNames.Info] as PdfCosIndirectReference;

			if (infoReference != null)
			{
				_info = AttachGroup(infoReference, _securityHandler) as PdfCosDictionaryContainer;
			}
		}

		/// <summary>
		/// Collects the pages into _pages, and needs Pages already replaced by a dictionary, which
		/// UnregisterDisk does. AttachEditor runs first to resolve kids across the tree; because it
		/// also appends to _pages wherever a kids array's length equals its Count, the list is
		/// cleared before JoinForm builds the final one.
		/// </summary>
		internal void LoadPath()
		{
			PdfCosDictionary? kids = _catalog![PdfNames.Pages] as PdfCosDictionary;

			AttachEditor(kids);

			_pages.Clear();

			JoinForm(kids);
		}

		/// <summary>
		/// Replaces the catalog's Pages reference with the root page-tree container and sets
		/// _pageCount from its Count. Throws when Pages is not a reference, or resolves to
		/// something other than a dictionary or container. A plain dictionary is wrapped in a
		/// container carrying the reference's object number. An indirect Count is resolved and
		/// stored so the read below sees a number, and an absent Count gives 0 pages.
		/// </summary>
		internal PdfCosDictionary UnregisterDisk()
		{
			PdfCosIndirectReference? pagesReference = _catalog![PdfNames.Pages] as PdfCosIndirectReference;

			if (pagesReference == null)
			{
				throw new PdfInvalidDataException(DeploymentList.DeleteControl(482715));
			}

			PdfCosDictionaryContainer? pages = null;
			PdfCosObject? pagesObject = AttachGroup(pagesReference, _securityHandler);

			if (pagesObject == null || (pagesObject.Type != PdfCosObjectType.Dictionary && pagesObject.Type != PdfCosObjectType.Cos))
			{
				throw new PdfInvalidDataException(DeploymentList.DeleteControl(482802));
			}

			if (pagesObject.Type == PdfCosObjectType.Dictionary)
			{
				pages = new PdfCosDictionaryContainer((pagesObject as PdfCosDictionary)!);
				pages.DisableSymbol = pagesReference.ObjectNumber;
				pages.OriginalObjectNumber = pagesReference.ObjectNumber;
			}
			else
			{
				pages = pagesObject as PdfCosDictionaryContainer;
			}

			_catalog[PdfNames.Pages] = pages;

			if (pages![PdfNames.Count] != null)
			{
				if (pages[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
				{
					PdfCosObject? count = AttachGroup((pages[PdfNames.Count] as PdfCosIndirectReference)!, _securityHandler);
					pages[PdfNames.Count] = count;
				}
			}

			_pageCount = pages.AttachGroup(PdfNames.Count, 0);

			return pages;
		}

		/// <summary>
		/// First page-tree pass. The Temp key marks a node as being visited: a node already
		/// carrying it returns at once, which stops cycles, and the mark is removed on the way out.
		/// When the kids array length differs from Count, the node is treated as holding subtrees,
		/// and each referenced kid is resolved, stored in place and visited. When they are equal,
		/// the kids are taken as leaves and appended to _pages. Example: three kids with Count 3
		/// append three pages; two kids with Count 10 are both descended into.
		/// </summary>
		private void AttachEditor(PdfCosDictionary? node)
		{
			if (node![PdfNames.Temp] != null)
			{
				return;
			}

			node[PdfNames.Temp] = PdfCosNull.LoadClient;

			PdfCosArray? kidsArray = node[PdfNames.Kids] as PdfCosArray;

			if (kidsArray == null)
			{
				PdfCosIndirectReference? kids = node[PdfNames.Kids] as PdfCosIndirectReference;

				if (kids != null)
				{
					kidsArray = AttachGroup(kids, _securityHandler) as PdfCosArray;
				}
			}

			// An absent Count reads as 0, so an empty kids array also takes the equal branch and
			// appends nothing.
			int count = node.AttachGroup(PdfNames.Count, 0);

			if (kidsArray != null)
			{
				if (kidsArray.Length != count)
				{
					for (int i = 0; i < kidsArray.Length; i++)
					{
						PdfCosIndirectReference? referenceItem = kidsArray[i] as PdfCosIndirectReference;

						if (referenceItem != null)
						{
							PdfCosDictionary? referenceItemObject = AttachGroup(referenceItem, _securityHandler) as PdfCosDictionary;

							if (referenceItemObject != null)
							{
								kidsArray[i] = referenceItemObject;

								AttachEditor(referenceItemObject);
							}
						}
					}

					kidsArray.InsertDeployment = false;
				}
				else
				{
					// Only kids already stored as direct dictionaries are appended here; kids
					// still given as references are skipped in this branch.
					for (int i = 0; i < kidsArray.Length; i++)
					{
						PdfCosDictionary? referenceItemObject = kidsArray[i] as PdfCosDictionary;

						if (referenceItemObject != null)
						{
							PdfCosDictionaryContainer? referenceItemObjectContainer = referenceItemObject as PdfCosDictionaryContainer;

							if (referenceItemObjectContainer == null)
							{
								referenceItemObjectContainer = new PdfCosDictionaryContainer(referenceItemObject);
							}

							_pages.Add(referenceItemObjectContainer);
						}
					}
				}
			}

			node.FormatAddin(PdfNames.Temp);
			node.InsertDeployment = false;
		}

		/// <summary>
		/// Main page-tree pass, depth first, with the same Temp visited mark as AttachEditor. Kids
		/// and Parent references are resolved, and each kid reference is replaced by its dictionary
		/// before the walk descends into it. Kids that cannot be resolved are removed and Count is
		/// lowered on every ancestor. A node without a kids array is a leaf: it is wrapped in a
		/// container if needed, swapped into its parent's kids array, and appended to _pages
		/// together with its original object number.
		/// </summary>
		internal void JoinForm(PdfCosDictionary? node)
		{
			if (node![PdfNames.Temp] != null)
			{
				return;
			}

			bool isDetached = false;

			node[PdfNames.Temp] = PdfCosNull.LoadClient;

			PdfCosArray? kidsArray = node[PdfNames.Kids] as PdfCosArray;

			if (kidsArray == null)
			{
				PdfCosIndirectReference? kidsArrayReference = node[PdfNames.Kids] as PdfCosIndirectReference;

				if (kidsArrayReference != null)
				{
					kidsArray = AttachGroup(kidsArrayReference, _securityHandler) as PdfCosArray;
				}
			}

			// Resolving Parent here gives the Count repair below, and the leaf swap further down,
			// a direct parent dictionary to work with.
			PdfCosIndirectReference? parent = node[PdfNames.Parent] as PdfCosIndirectReference;

			if (parent != null)
			{
				node[PdfNames.Parent] = AttachGroup(parent, _securityHandler);
			}

			if (kidsArray != null)
			{
				for (int i = 0; i < kidsArray.Length; i++)
				{
					PdfCosDictionary? item = kidsArray[i] as PdfCosDictionary;

					if (item == null)
					{
						PdfCosIndirectReference? itemReference = kidsArray[i] as PdfCosIndirectReference;

						if (itemReference != null)
						{
							item = AttachGroup(itemReference, _securityHandler) as PdfCosDictionary;
						}
					}

					if (item != null)
					{
						kidsArray[i] = item;

						JoinForm(item);
					}
					else
					{
						//remove invalid reference
						kidsArray.RemoveAt(i);
						// RemoveAt shifted the next kid into slot i, so stepping back makes the
						// loop test that slot again.
						--i;

						//update Count
						PdfCosDictionary? parentDictionary = node;
						PdfCosDictionary? grandParentDictionary = node;

						// Walks from this node up through Parent links, inline or resolved from a
						// reference, and lowers each nonzero Count by one. Example: removing a kid
						// under a node with Count 5 whose parent has Count 12 leaves 4 and 11; a
						// Count of 0 stays 0.
						while (parentDictionary != null)
						{
							int count = parentDictionary.AttachGroup(PdfNames.Count, 0);

							if (count != 0)
							{
								count--;
								parentDictionary[PdfNames.Count] = new PdfCosNumber(count);
							}

							grandParentDictionary = parentDictionary[PdfNames.Parent] as PdfCosDictionary;

							if (grandParentDictionary == null)
							{
								PdfCosIndirectReference? parentReference = parentDictionary[PdfNames.Parent] as PdfCosIndirectReference;

								if (parentReference != null)
								{
									grandParentDictionary = AttachGroup(parentReference, _securityHandler) as PdfCosDictionary;
								}
							}

							parentDictionary = grandParentDictionary;
						}
					}
				}

				kidsArray.InsertDeployment = false;
			}
			else
			{
				// A leaf that is not yet a container is wrapped so it can carry object numbers;
				// the wrapper replaces the plain dictionary in the parent's kids array only when
				// the parent is itself a container that holds this exact object.
				PdfCosDictionaryContainer? nodeContainer = node as PdfCosDictionaryContainer;

				if (nodeContainer == null)
				{
					nodeContainer = new PdfCosDictionaryContainer(node);

					// Read from the new container, so this is the parent stored on the leaf,
					// already resolved by the Parent step above.
					PdfCosDictionaryContainer? parentContainer = nodeContainer[PdfNames.Parent] as PdfCosDictionaryContainer;

					if (parentContainer != null)
					{
						PdfCosArray? parentContainerKids = parentContainer[PdfNames.Kids] as PdfCosArray;

						if (parentContainerKids != null)
						{
							int index = parentContainerKids.IndexOf(node);

							if (index != -1)
							{
								parentContainerKids[index] = nodeContainer;

								// The wrapper was built after the leaf got its visited mark, so
								// the mark is removed from it too and none is left behind.
								nodeContainer.FormatAddin(PdfNames.Temp);

								isDetached = true;
							}
						}
					}
				}

				// Appended even when the swap did not happen, so _pages and _pageObjectNumbers
				// stay in step.
				_pages.Add(nodeContainer);

				if (nodeContainer != null)
				{
					_pageObjectNumbers!.Add(nodeContainer.OriginalObjectNumber);
				}
			}

			node.FormatAddin(PdfNames.Temp);
			// isDetached is true only for a leaf that was swapped into its parent; every other
			// node ends with InsertDeployment false.
			node.InsertDeployment = isDetached;
		}

		/// <summary>
		/// Runs the second page-tree pass from the catalog's Pages entry, which must already be a
		/// dictionary.
		/// </summary>
		internal void UncheckResource()
		{
			PdfCosDictionary? kids = _catalog![PdfNames.Pages] as PdfCosDictionary;

			UncheckResource(kids);
		}

		/// <summary>
		/// Resolves the kids of this node and hands each one to JoinForm, so pages are collected
		/// there. Unlike JoinForm, kids that cannot be resolved are left in place and no Count
		/// changes. A node without kids records only its original object number and must be a
		/// container.
		/// </summary>
		private void UncheckResource(PdfCosDictionary? node)
		{
			if (node![PdfNames.Temp] != null)
			{
				return;
			}

			node[PdfNames.Temp] = PdfCosNull.LoadClient;

			PdfCosArray? kidsArray = node[PdfNames.Kids] as PdfCosArray;

			if (kidsArray == null)
			{
				PdfCosIndirectReference? kidsArrayReference = node[PdfNames.Kids] as PdfCosIndirectReference;

				if (kidsArrayReference != null)
				{
					kidsArray = AttachGroup(kidsArrayReference, _securityHandler) as PdfCosArray;
				}
			}

			if (kidsArray != null)
			{
				for (int i = 0; i < kidsArray.Length; i++)
				{
					PdfCosDictionary? item = kidsArray[i] as PdfCosDictionary;

					if (item == null)
					{
						PdfCosIndirectReference? itemReference = kidsArray[i] as PdfCosIndirectReference;

						if (itemReference != null)
						{
							item = AttachGroup(itemReference, _securityHandler) as PdfCosDictionary;
						}
					}

					if (item != null)
					{
						kidsArray[i] = item;

						JoinForm(item);
					}
				}

				kidsArray.InsertDeployment = false;
			}
			else
			{
				_pageObjectNumbers!.Add((node as PdfCosDictionaryContainer)!.OriginalObjectNumber);
			}

			node.FormatAddin(PdfNames.Temp);
			node.InsertDeployment = false;
		}

		/// <summary>
		/// Loads every entry not loaded yet, in object-number order. In-use entries are parsed at
		/// their offset, and a parsed stream without data gets it here only when its Length is an
		/// indirect reference. An 'o' entry's Offset holds the number of the object stream
		/// containing it, so that stream is loaded and each member pointing back to it is filled in
		/// at once; the null check then skips those members later in the loop. Free entries get the
		/// null object.
		/// </summary>
		internal void FindProcess()
		{
			//load all objects that are not loaded yet
			for (int i = 0; i < _xref!.Length; i++)
			{
				if (_xref[i] != null && _xref[i]!.ReferencedObject == null)
				{
					switch (_xref[i]!.Type)
					{
						case 'n':
							{
								_stream.Seek(_xref[i]!.Offset, SeekOrigin.Begin);
								_xref[i]!.ReferencedObject = _parser.UncheckConnection(_buffer, true, "");

								//read and decode the whole stream
								PdfCosStream? imageStream = _xref[i]!.ReferencedObject as PdfCosStream;

								// The stream's data is read from the position in SelectBookmark,
								// so a value of 0 or less, or data already attached, leaves it
								// alone.
								if (imageStream != null && imageStream.SelectBookmark > 0 && imageStream.InternalStream == null)
								{
									PdfCosIndirectReference? lengthReference = imageStream[PdfNames.Length] as PdfCosIndirectReference;

									if (lengthReference != null)
									{
										PdfCosNumber? length = AttachGroup(lengthReference, _securityHandler) as PdfCosNumber;

										if (length == null)
										{
											//try to calculate length
											int width = imageStream.AttachGroup(PdfNames.Width, 0);
											int height = imageStream.AttachGroup(PdfNames.Height, 0);

											// Estimate of three bytes per pixel when Length cannot
											// be resolved: a 100 by 50 image gives 15000 bytes. An
											// absent Width or Height reads as 0 and gives length
											// 0.
											length = new PdfCosNumber(width * height * 3);
										}

										_ = _stream.Seek(imageStream.SelectBookmark, SeekOrigin.Begin);

										// DeployDirectory reads intLength bytes from the current
										// position, given the current handler and the stream's
										// object and generation numbers.
										int intLength = (int)length.Value;
										imageStream.InternalStream = _parser.DeployDirectory(intLength, (int)imageStream.DisableSymbol, (int)imageStream.SequenceNumber, _securityHandler, _buffer);
									}
								}

								break;
							}
						case 'o':
							{
								// The object stream's number comes from the Offset field, and
								// generation 0 is assumed for it.
								PdfCosIndirectReference reference = new PdfCosIndirectReference((int)_xref[i]!.Offset, 0);

								PdfCosStream? objectStream = AttachGroup(reference, _securityHandler) as PdfCosStream;

								if (objectStream != null)
								{
									SearchDeployment(objectStream, i);
								}

								break;
							}
						case 'f':
							{
								_xref[i]!.ReferencedObject = PdfCosNull.LoadClient;
								break;
							}
					}
				}
			}
		}

		/// <summary>
		/// Loads every entry not yet loaded and then repairs streams whose data is absent. Unlike
		/// FindProcess, stream data for in-use entries is not read here. Any parsed stream with a
		/// data position but no or empty data is queued by object number, and ViewMemory recovers
		/// the queue after the loop, once all entries and their offsets are known.
		/// </summary>
		internal void PublishVector()
		{
			Dictionary<int, PdfCosStream> streams = new Dictionary<int, PdfCosStream>();

			for (int i = 0; i < _xref!.Length; i++)
			{
				if (_xref[i] != null)
				{
					if (_xref[i]!.ReferencedObject == null)
					{
						switch (_xref[i]!.Type)
						{
							case 'n':
								{
									_stream.Seek(_xref[i]!.Offset, SeekOrigin.Begin);
									_xref[i]!.ReferencedObject = _parser.UncheckConnection(_buffer, true, "");

									PdfCosStream? imageStream = _xref[i]!.ReferencedObject as PdfCosStream;

									if (imageStream != null && imageStream.SelectBookmark > 0)
									{
										if (imageStream.InternalStream == null || imageStream.InternalStream.Length == 0)
										{
											streams[i] = imageStream;
										}
									}

									break;
								}
							// An object stream without data is read here when it has an indirect
							// Length. One that still has no data cannot be unpacked, and the break
							// leaves only the switch, so the loop goes on with the next entry.
							case 'o':
								{
									PdfCosIndirectReference reference = new PdfCosIndirectReference((int)_xref[i]!.Offset, 0);

									PdfCosStream? objectStream = AttachGroup(reference, _securityHandler) as PdfCosStream;

									if (objectStream != null)
									{
										if (objectStream.InternalStream == null)
										{
											PdfCosIndirectReference? lengthReference = objectStream[PdfNames.Length] as PdfCosIndirectReference;

											if (lengthReference != null)
											{
												PdfCosNumber? length = AttachGroup(lengthReference, _securityHandler) as PdfCosNumber;

												if (length != null)
												{
													//read and decode
													_stream.Seek(objectStream.SelectBookmark, SeekOrigin.Begin);

													int intLength = (int)length.Value;
													objectStream.InternalStream = _parser.DeployDirectory(intLength, (int)objectStream.DisableSymbol, (int)objectStream.SequenceNumber, _securityHandler, _buffer);

													// Reading it here takes the object stream off the
													// recovery queue, in case it was queued earlier as
													// an in-use stream.
													_ = streams.Remove((int)objectStream.OriginalObjectNumber);
												}
											}
										}

										if (objectStream.InternalStream == null)
										{
											break;
										}

										SearchDeployment(objectStream, i);
									}

									break;
								}
							case 'f':
								{
									_xref[i]!.ReferencedObject = PdfCosNull.LoadClient;
									break;
								}
						}
					}
				}
			}

			if (streams.Count > 0)
			{
				ViewMemory(streams);
			}
		}

		/// <summary>
		/// Recovers the data of queued streams by measuring them against the file layout. The
		/// sorted entry offsets give each stream an upper bound: the next larger object offset, or
		/// the end of the file for the last object. A declared length of 0, or one that cannot be
		/// resolved, is replaced by that bound, and so is one that falls more than 8 bytes short of
		/// the bound once the object keyword length is taken off. Streams rebuilt this way are read
		/// with a fresh StoreStream, cut at the last "endstream", then passed through the current
		/// handler.
		/// </summary>
		private void ViewMemory(Dictionary<int, PdfCosStream> streams)
		{
			long[] offsetList = FreePartition();

			foreach (KeyValuePair<int, PdfCosStream> item in streams)
			{
				PdfCosStream value = item.Value;
				// An absent Subtype reads as an empty string, so such a stream counts as a
				// non-image below.
				string subtypeName = value.UnregisterTextFile(PdfNames.Subtype, "")!;

				PdfCosNumber? lengthObject = null;
				PdfCosIndirectReference? lengthReference = value[PdfNames.Length] as PdfCosIndirectReference;

				if (lengthReference != null)
				{
					lengthObject = AttachGroup(lengthReference, _securityHandler) as PdfCosNumber;
				}
				else
				{
					lengthObject = value[PdfNames.Length] as PdfCosNumber;
				}

				if (lengthObject == null)
				{
					lengthObject = new PdfCosNumber(0);
				}

				bool lengthIsUndefined = false;

				_stream.Seek(value.SelectBookmark, SeekOrigin.Begin);

				//get declared length
				int declaredLength = (int)lengthObject.Value;
				int maxLength = 0;
				// The entry's offset, not the data position, locates the object in the sorted
				// list.
				long objectPosition = _xref[item.Key]!.Offset;

				// When the offset is not in the list the bound stays 0, and the declared length is
				// used as it is.
				int index = Array.IndexOf(offsetList, objectPosition);

				if (index != -1)
				{
					// Several entries can share an offset, and empty slots all sit at 0, so equal
					// values are skipped until index reaches the next larger one. Example: offsets
					// [0, 0, 15, 120, 900] and an object at 120 give index 4, and a bound of 900
					// minus the data position.
					while (index < offsetList.Length && offsetList[index] == objectPosition)
					{
						index++;
					}

					if (index == offsetList.Length) //last object
					{
						maxLength = (int)(_parser.JoinIcon.Length - value.SelectBookmark);
					}
					else
					{
						maxLength = (int)(offsetList[index] - value.SelectBookmark);
					}

					// Example: data starting at 1040 with the next object at 1600 gives a bound of
					// 560, which becomes the length when none was declared.
					if (declaredLength == 0)
					{
						declaredLength = maxLength;
						lengthIsUndefined = true;
					}
				}

				// An image whose length came from the bound is read normally with that length; any
				// other stream whose length came from the bound is rebuilt.
				bool recreateStream = subtypeName != PdfNames.Image && lengthIsUndefined;

				if (declaredLength > 0)
				{
					// The object keyword length is taken off the bound before it is compared with
					// the declared length.
					maxLength -= PdfConstants.ObjectKeyword.Length;

					// Up to 8 bytes of slack between the declared length and the reduced bound is
					// accepted; beyond that the bound wins and the stream is rebuilt.
					if (maxLength > declaredLength + 8)
					{
						//length is probably wrong
						recreateStream = true;
						declaredLength = maxLength;
					}

					// A bound of exactly 0 after the reduction yields an empty stream without
					// reading.
					if (maxLength == 0)
					{
						value.InternalStream = new PdfBlockStream();
					}
					else if (recreateStream)
					{
						// Read with a new StoreStream rather than the document handler; the
						// document handler is applied only after the trimming below.
						value.InternalStream = _parser.DeployDirectory(declaredLength, (int)value.DisableSymbol, (int)value.SequenceNumber, new StoreStream(), _buffer);

						byte[] endstream = Encoding.ASCII.GetBytes("endstream");
						byte[] readBytes = new byte[endstream.Length];

						if (value.InternalStream.Length > endstream.Length)
						{
							// Searches backward from the last position where all nine bytes of
							// "endstream" fit, down to position 1; position 0 is never tested.
							long j = value.InternalStream.Length - endstream.Length;

							//search for last endstream
							for (; j > 0; j--)
							{
								value.InternalStream.Position = j;
								_ = value.InternalStream.Read(readBytes, 0, readBytes.Length);

								if (PluginInvoker.SelectConnection(endstream, 0, readBytes, 0, endstream.Length))
								{
									break;
								}
							}

							// A match truncates the data just before the keyword; with no match,
							// data of 21 bytes or less is emptied and longer data is kept whole.
							if (j > 0)
							{
								value.InternalStream.SetLength(j);
							}
							else if (value.InternalStream.Length <= 21)
							{
								value.InternalStream.SetLength(0);
							}
						}
						else
						{
							// Data no longer than the keyword itself is dropped.
							value.InternalStream.SetLength(0);
						}

						//decrypt the recovered data
						if (value.InternalStream.Length > 0 && (_securityHandler is not StoreStream))
						{
							value.InternalStream = _securityHandler.JoinForm(value.InternalStream, (int)value.DisableSymbol, (int)value.SequenceNumber) as PdfStream;
						}
					}
					else
					{
						// Normal case: exactly the declared length is read through the document
						// handler.
						value.InternalStream = _parser.DeployDirectory(declaredLength, (int)value.DisableSymbol, (int)value.SequenceNumber, _securityHandler, _buffer);
					}
				}
				else
				{
					// A declared length of 0 or less yields an empty stream.
					value.InternalStream = new PdfBlockStream();
				}
			}
		}

		/// <summary>
		/// Returns every entry's offset, sorted ascending, for ViewMemory's bound search. Null
		/// slots add 0, and 'o' entries add the object-stream number held in their Offset. Example:
		/// slots [null, 15, 900, 120] give [0, 15, 120, 900].
		/// </summary>
		private long[] FreePartition()
		{
			long[] offsetArray = new long[_xref!.Length];

			for (int i = 0; i < _xref.Length; i++)
			{
				if (_xref[i] != null)
				{
					offsetArray[i] = _xref[i]!.Offset;
				}
			}

			Array.Sort(offsetArray);

			return offsetArray;
		}

		/// <summary>
		/// Resolves one named entry of the catalog, falling back to the Names dictionary when the
		/// catalog lacks the key; Names is resolved and written back into the catalog on the way. A
		/// reference found under the key is resolved and stored back in whichever dictionary held
		/// it. A dictionary, container or array result is then walked with OpenSolution, so
		/// everything below it is loaded. A key found in neither place changes nothing.
		/// </summary>
		internal void SaveEmulator(string key)
		{
			PdfCosDictionary owner = _catalog!;
			PdfCosObject entry = owner[key];

			if (entry == null) //search for name inside Names dictionary
			{
				PdfCosDictionary? names = owner[PdfNames.Names] as PdfCosDictionary;

				if (names == null)
				{
					PdfCosIndirectReference? namesReference = _catalog![PdfNames.Names] as PdfCosIndirectReference;

					if (namesReference != null)
					{
						names = AttachGroup(namesReference, _securityHandler) as PdfCosDictionary;

						if (names != null)
						{
							_catalog![PdfNames.Names] = names;
						}
					}
				}

				if (names != null)
				{
					owner = names;
					entry = owner[key];
				}
			}

			if (entry != null)
			{
				if (entry.Type == PdfCosObjectType.IndirectReference)
				{
					entry = AttachGroup((entry as PdfCosIndirectReference)!, _securityHandler);
				}
			}

			if (entry != null)
			{
				owner[key] = entry;

				if (entry.Type is PdfCosObjectType.Cos or PdfCosObjectType.Dictionary or PdfCosObjectType.Array)
				{
					OpenSolution(entry, false, true);
				}
			}
		}

		/// <summary>
		/// Runs the first page-tree pass so the tree's kid references are resolved, then loads the
		/// Outlines dictionary and walks it with detach set. Returns null when the catalog has no
		/// Outlines; the outline root is not written back into the catalog.
		/// </summary>
		internal PdfCosDictionary? NavigateBuilder()
		{
			AttachEditor(_catalog![PdfNames.Pages] as PdfCosDictionary);

			PdfCosDictionary? outlines = _catalog![PdfNames.Outlines] as PdfCosDictionary;

			if (outlines == null)
			{
				PdfCosIndirectReference? outlinesReference = _catalog![PdfNames.Outlines] as PdfCosIndirectReference;

				if (outlinesReference != null)
				{
					outlines = AttachGroup(outlinesReference, _securityHandler) as PdfCosDictionary;
				}
			}

			if (outlines != null)
			{
				// With detach true, every container the walk reaches has its DisableSymbol set to
				// 0 and InsertDeployment set to true.
				OpenSolution(outlines, true, true);
			}

			return outlines;
		}

		/// <summary>
		/// Loads the JavaScript name tree from the Names dictionary. Names and the tree are both
		/// written back as direct dictionaries, and the tree is walked with detach set and stream
		/// data loaded.
		/// </summary>
		internal void RemoveAssistant()
		{
			PdfCosDictionary? names = _catalog![PdfNames.Names] as PdfCosDictionary;

			if (names == null)
			{
				PdfCosIndirectReference? namesReference = _catalog![PdfNames.Names] as PdfCosIndirectReference;

				if (namesReference != null)
				{
					names = AttachGroup(namesReference, _securityHandler) as PdfCosDictionary;

					if (names != null)
					{
						_catalog![PdfNames.Names] = names;
					}
				}
			}

			if (names != null)
			{
				PdfCosDictionary? javascriptNames = names[PdfNames.JavaScript] as PdfCosDictionary;

				if (javascriptNames == null)
				{
					PdfCosIndirectReference? javascriptNamesReference = names[PdfNames.JavaScript] as PdfCosIndirectReference;

					if (javascriptNamesReference != null)
					{
						javascriptNames = AttachGroup(javascriptNamesReference, _securityHandler) as PdfCosDictionary;
					}
				}

				if (javascriptNames != null)
				{
					names[PdfNames.JavaScript] = javascriptNames;

					OpenSolution(javascriptNames, true, true);
				}
			}
		}

		/// <summary>
		/// Same pattern for the EmbeddedFiles name tree. loadStreams is passed through, so with
		/// false, referenced streams are parsed with loadStreams false and are not queued for
		/// recovery.
		/// </summary>
		internal void QuoteForm(bool loadStreams)
		{
			PdfCosDictionary? names = _catalog![PdfNames.Names] as PdfCosDictionary;

			if (names == null)
			{
				PdfCosIndirectReference? namesReference = _catalog![PdfNames.Names] as PdfCosIndirectReference;

				if (namesReference != null)
				{
					names = AttachGroup(namesReference, _securityHandler) as PdfCosDictionary;

					if (names != null)
					{
						_catalog![PdfNames.Names] = names;
					}
				}
			}

			if (names != null)
			{
				PdfCosDictionary? filesNames = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;

				if (filesNames == null)
				{
					PdfCosIndirectReference? filesNamesReference = names[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;

					if (filesNamesReference != null)
					{
						filesNames = AttachGroup(filesNamesReference, _securityHandler) as PdfCosDictionary;
					}
				}

				if (filesNames != null)
				{
					names[PdfNames.EmbeddedFiles] = filesNames;

					OpenSolution(filesNames, true, loadStreams);
				}
			}
		}

		/// <summary>
		/// Same pattern for the Dests name tree, always loading stream data.
		/// </summary>
		internal void RegisterGroup()
		{
			PdfCosDictionary? names = _catalog![PdfNames.Names] as PdfCosDictionary;

			if (names == null)
			{
				PdfCosIndirectReference? namesReference = _catalog![PdfNames.Names] as PdfCosIndirectReference;

				if (namesReference != null)
				{
					names = AttachGroup(namesReference, _securityHandler) as PdfCosDictionary;

					if (names != null)
					{
						_catalog![PdfNames.Names] = names;
					}
				}
			}

			if (names != null)
			{
				PdfCosDictionary? destsNames = names[PdfNames.Dests] as PdfCosDictionary;

				if (destsNames == null)
				{
					PdfCosIndirectReference? destsNamesReference = names[PdfNames.Dests] as PdfCosIndirectReference;

					if (destsNamesReference != null)
					{
						destsNames = AttachGroup(destsNamesReference, _securityHandler) as PdfCosDictionary;
					}
				}

				if (destsNames != null)
				{
					names[PdfNames.Dests] = destsNames;

					OpenSolution(destsNames, true, true);
				}
			}
		}

		/// <summary>
		/// Returns the page at pageIndex after resolving its entries in place, and throws
		/// ArgumentOutOfRangeException outside 0 to CloneDevice minus 1. Annots is walked only when
		/// resolveAnnotations is set, and Contents is touched only when resolveContents is set.
		/// Resources is always resolved together with its Font, XObject, ColorSpace, Pattern,
		/// Shading and Properties entries, one level deep. Every other referenced value is replaced
		/// by its object.
		/// </summary>
		internal PdfCosDictionary ShowControl(int pageIndex, bool resolveAnnotations, bool resolveContents)
		{
			if (pageIndex < 0 || pageIndex >= CloneDevice)
			{
				throw new ArgumentOutOfRangeException(ExceptionMessages.PdfExpectedPageIndexWithinPageCountRange);
			}

			// Found by walking the page tree rather than from _pages, so this works before the
			// pages are collected.
			PdfCosDictionary page = CloneCondition(pageIndex);

			foreach (string key in page.Keys)
			{
				if (key == PdfNames.Annots)
				{
					//process annotations
					if (resolveAnnotations)
					{
						OpenSolution(page[PdfNames.Annots], false, true);
					}
				}
				else if (key == PdfNames.Contents)
				{
					//process content
					if (resolveContents)
					{
						PdfCosObject contents = page[PdfNames.Contents];

						// replace content reference with actual stream
						if (contents.Type == PdfCosObjectType.IndirectReference)
						{
							// A content stream reached through a reference stays a reference,
							// inside a new one-element array, and its cache slot is cleared so a
							// later AttachGroup of that number parses it from the file again. An
							// array of contents is stored inline after the same clearing. Any
							// other result leaves Contents unchanged.
							PdfCosIndirectReference reference = (contents as PdfCosIndirectReference)!;
							long contentStreamNumber = reference.ObjectNumber;
							contents = AttachGroup(reference, _securityHandler);

							if (contents!.Type == PdfCosObjectType.Cos)
							{
								_xref![contentStreamNumber]!.ReferencedObject = null;

								PdfCosArray contentArray = new PdfCosArray();
								contentArray.Add(reference);
								page[PdfNames.Contents] = contentArray;
							}
							else if (contents.Type == PdfCosObjectType.Array)
							{
								_xref![contentStreamNumber]!.ReferencedObject = null;
								page[PdfNames.Contents] = contents;
							}
						}
					}
				}
				else if (key == PdfNames.Resources)
				{
					PdfCosObject resourcesObject = page[PdfNames.Resources];

					// replace resources reference with actual dictionary
					if (resourcesObject.Type == PdfCosObjectType.IndirectReference)
					{
						resourcesObject = AttachGroup((resourcesObject as PdfCosIndirectReference)!, _securityHandler);
					}

					if (resourcesObject != null)
					{
						page[PdfNames.Resources] = resourcesObject;

						// The resolved Resources value is treated as a dictionary from here on.
						PdfCosDictionary resourcesDictionary = (resourcesObject as PdfCosDictionary)!;

						PdfCosIndirectReference? fontReference = resourcesDictionary[PdfNames.Font] as PdfCosIndirectReference;

						if (fontReference != null)
						{
							resourcesDictionary[PdfNames.Font] = AttachGroup(fontReference, _securityHandler);
						}

						PdfCosIndirectReference? xObjectReference = resourcesDictionary[PdfNames.XObject] as PdfCosIndirectReference;

						if (xObjectReference != null)
						{
							resourcesDictionary[PdfNames.XObject] = AttachGroup(xObjectReference, _securityHandler);
						}

						PdfCosIndirectReference? colorSpaceReference = resourcesDictionary[PdfNames.ColorSpace] as PdfCosIndirectReference;

						if (colorSpaceReference != null)
						{
							resourcesDictionary[PdfNames.ColorSpace] = AttachGroup(colorSpaceReference, _securityHandler);
						}

						PdfCosIndirectReference? patternReference = resourcesDictionary[PdfNames.Pattern] as PdfCosIndirectReference;

						if (patternReference != null)
						{
							resourcesDictionary[PdfNames.Pattern] = AttachGroup(patternReference, _securityHandler);
						}

						PdfCosIndirectReference? shadingReference = resourcesDictionary[PdfNames.Shading] as PdfCosIndirectReference;

						if (shadingReference != null)
						{
							resourcesDictionary[PdfNames.Shading] = AttachGroup(shadingReference, _securityHandler);
						}

						PdfCosIndirectReference? propertiesReference = resourcesDictionary[PdfNames.Properties] as PdfCosIndirectReference;

						if (propertiesReference != null)
						{
							resourcesDictionary[PdfNames.Properties] = AttachGroup(propertiesReference, _securityHandler);
						}

						resourcesDictionary.InsertDeployment = false;
					}
				}
				else
				{
					// AttachGroup returns null for a number outside the entry array or a slot with
					// no entry, and that null is what gets stored under the key.
					PdfCosObject entry = page[key];

					if (entry.Type == PdfCosObjectType.IndirectReference)
					{
						entry = AttachGroup((entry as PdfCosIndirectReference)!, _securityHandler)!;
						page[key] = entry;
					}
				}
			}

			page.InsertDeployment = false;

			return page;
		}

		/// <summary>
		/// Returns the pages at the given indexes with inherited resources, boxes and rotation
		/// copied onto them. With detach, each page is replaced by the Emulator.ReduceConnection
		/// result, keeps its original object number, and is walked with detach set. With keepXref
		/// false this runs against a fresh set of entries built from the current ones, so
		/// ReferencedObject writes land on those. The original array is restored before returning.
		/// </summary>
		internal PdfCosDictionary[] DisposeStore(int[] pageIndexes, bool detach, bool keepXref)
		{
			PdfXrefEntry[] crossReferences = _xref!;

			if (detach)
			{
				if (!keepXref)
				{
					PdfXrefEntry[] xrefCopy = new PdfXrefEntry[_xref.Length];

					for (int i = 0; i < xrefCopy.Length; i++)
					{
						if (_xref[i] != null)
						{
							xrefCopy[i] = new PdfXrefEntry(_xref[i]!);
						}
					}

					_xref = xrefCopy;
				}
			}

			PdfCosDictionary[] pages = new PdfCosDictionary[pageIndexes.Length];

			for (int i = 0; i < pageIndexes.Length; i++)
			{
				PdfCosDictionary? page = null;

				// An index beyond the collected pages falls back to the tree walk below, which
				// throws for an index outside the page count.
				if (pageIndexes[i] < _pages.Count)
				{
					page = _pages[pageIndexes[i]];
				}

				if (page == null)
				{
					page = CloneCondition(pageIndexes[i]);
				}

				// Resources are merged first, so the page handed to Emulator.ReduceConnection
				// already holds them.
				BuildFunction(page);

				if (detach)
				{
					long xrefObjectNumber = (page as PdfCosDictionaryContainer)!.OriginalObjectNumber;

					page = Emulator.ReduceConnection(page);

					(page as PdfCosDictionaryContainer)!.OriginalObjectNumber = xrefObjectNumber;

					OpenSolution(page, true, true);

					// The Annots array is replaced by a new array holding the same items in the
					// same order.
					PdfCosArray? annotsArray = page[PdfNames.Annots] as PdfCosArray;

					if (annotsArray != null)
					{
						PdfCosArray newArray = new PdfCosArray();

						for (int j = 0; j < annotsArray.Length; j++)
						{
							newArray.Add(annotsArray[j]!);
						}

						page[PdfNames.Annots] = newArray;
					}
				}

				// Each box is filled only when the page lacks it, by searching the ancestors.
				EnableOutline(page, PdfNames.MediaBox);
				EnableOutline(page, PdfNames.CropBox);
				EnableOutline(page, PdfNames.TrimBox);
				EnableOutline(page, PdfNames.BleedBox);
				EnableOutline(page, PdfNames.ArtBox);

				FreeContext(page);

				pages[i] = page;
			}

			// Restored before returning, whether or not a copy was made.
			_xref = crossReferences;

			return pages;
		}

		/// <summary>
		/// Copies an inheritable box from the nearest ancestor that has one, when the page lacks
		/// it. Parent is either a reference or a dictionary, so only one of the two walks runs. The
		/// reference walk looks only at entries already cached and stops at the first slot that is
		/// absent or not a loaded dictionary. The dictionary walk loads a box given as a reference.
		/// Only arrays are accepted.
		/// </summary>
		private void EnableOutline(PdfCosDictionary page, PdfCosName boxName)
		{
			if (page[boxName] == null)
			{
				PdfCosArray? box = null;

				if (page[PdfNames.Parent] != null)
				{
					PdfCosIndirectReference? parent = page[PdfNames.Parent] as PdfCosIndirectReference;

					while (parent != null)
					{
						PdfXrefEntry? parentEntry = BuildToolbar[parent.ObjectNumber];

						if (parentEntry == null)
						{
							break;
						}

						PdfCosDictionary? parentDictionary = parentEntry.ReferencedObject as PdfCosDictionary;

						if (parentDictionary == null)
						{
							break;
						}

						box = parentDictionary[boxName] as PdfCosArray;

						if (box != null)
						{
							break;
						}

						parent = parentDictionary[PdfNames.Parent] as PdfCosIndirectReference;
					}

					PdfCosDictionary? pageParent = page[PdfNames.Parent] as PdfCosDictionary;

					while (pageParent != null)
					{
						box = pageParent[boxName] as PdfCosArray;

						if (box == null)
						{
							//try to get from indirect reference
							PdfCosIndirectReference? boxReference = pageParent[boxName] as PdfCosIndirectReference;

							if (boxReference != null)
							{
								// A box reference with no entry ends the search without a box.
								PdfXrefEntry? boxEntry = BuildToolbar[boxReference.ObjectNumber];

								if (boxEntry == null)
								{
									break;
								}

								if (boxEntry.ReferencedObject == null)
								{
									boxEntry.ReferencedObject = AttachGroup(boxReference, _securityHandler) as PdfCosArray;
								}

								box = boxEntry.ReferencedObject as PdfCosArray;
							}
						}

						if (box != null)
						{
							break;
						}

						pageParent = pageParent[PdfNames.Parent] as PdfCosDictionary;
					}
				}

				if (box != null)
				{
					page[boxName] = box;
				}
			}
		}

		/// <summary>
		/// Same search for Rotate, accepting only numbers; a page with its own Rotate keeps it.
		/// </summary>
		private void FreeContext(PdfCosDictionary page)
		{
			if (page[PdfNames.Rotate] == null)
			{
				PdfCosNumber? rotate = null;

				if (page[PdfNames.Parent] != null)
				{
					PdfCosIndirectReference? parent = page[PdfNames.Parent] as PdfCosIndirectReference;

					while (parent != null)
					{
						PdfXrefEntry? parentEntry = BuildToolbar[parent.ObjectNumber];

						if (parentEntry == null)
						{
							break;
						}

						PdfCosDictionary? parentDictionary = parentEntry.ReferencedObject as PdfCosDictionary;

						if (parentDictionary == null)
						{
							break;
						}

						rotate = parentDictionary[PdfNames.Rotate] as PdfCosNumber;

						if (rotate != null)
						{
							break;
						}

						parent = parentDictionary[PdfNames.Parent] as PdfCosIndirectReference;
					}

					PdfCosDictionary? pageParent = page[PdfNames.Parent] as PdfCosDictionary;

					while (pageParent != null)
					{
						rotate = pageParent[PdfNames.Rotate] as PdfCosNumber;

						if (rotate == null)
						{
							//try to get from indirect reference
							PdfCosIndirectReference? rotateReference = pageParent[PdfNames.Rotate] as PdfCosIndirectReference;

							if (rotateReference != null)
							{
								PdfXrefEntry? rotateEntry = BuildToolbar[rotateReference.ObjectNumber];

								if (rotateEntry == null)
								{
									break;
								}

								if (rotateEntry.ReferencedObject == null)
								{
									rotateEntry.ReferencedObject = AttachGroup(rotateReference, _securityHandler) as PdfCosArray;
								}

								rotate = rotateEntry.ReferencedObject as PdfCosNumber;
							}
						}

						if (rotate != null)
						{
							break;
						}

						pageParent = pageParent[PdfNames.Parent] as PdfCosDictionary;
					}
				}

				if (rotate != null)
				{
					page[PdfNames.Rotate] = rotate;
				}
			}
		}

		/// <summary>
		/// Builds the effective Resources of a page. The nearest ancestor's Resources is found by
		/// the same two walks as EnableOutline, loading it through the entry cache when given as a
		/// reference, and the page's own Resources is loaded the same way. Referenced
		/// sub-dictionaries of both are resolved with BuildDialog, and when both exist and differ
		/// they are merged with ClientAttribute.SearchContext. With no inherited dictionary, the
		/// page's Resources entry is left as it was.
		/// </summary>
		private void BuildFunction(PdfCosDictionary page)
		{
			PdfCosDictionary? inheritedResources = null;

			if (page[PdfNames.Parent] != null)
			{
				PdfCosIndirectReference? parent = page[PdfNames.Parent] as PdfCosIndirectReference;

				while (parent != null)
				{
					PdfXrefEntry? parentEntry = BuildToolbar[parent.ObjectNumber];

					if (parentEntry == null)
					{
						break;
					}

					PdfCosDictionary? parentDictionary = parentEntry.ReferencedObject as PdfCosDictionary;

					if (parentDictionary == null)
					{
						break;
					}

					inheritedResources = parentDictionary[PdfNames.Resources] as PdfCosDictionary;

					if (inheritedResources != null)
					{
						break;
					}

					parent = parentDictionary[PdfNames.Parent] as PdfCosIndirectReference;
				}

				PdfCosDictionary? pageParent = page[PdfNames.Parent] as PdfCosDictionary;

				while (pageParent != null)
				{
					inheritedResources = pageParent[PdfNames.Resources] as PdfCosDictionary;

					if (inheritedResources == null)
					{
						//try to get from Resources indirect reference
						PdfCosIndirectReference? referenceResources = pageParent[PdfNames.Resources] as PdfCosIndirectReference;

						if (referenceResources != null)
						{
							PdfXrefEntry? referenceResourcesEntry = BuildToolbar[referenceResources.ObjectNumber];

							if (referenceResourcesEntry != null)
							{
								if (referenceResourcesEntry.ReferencedObject == null)
								{
									referenceResourcesEntry.ReferencedObject = AttachGroup(referenceResources, _securityHandler);
								}

								inheritedResources = referenceResourcesEntry.ReferencedObject as PdfCosDictionary;
							}
						}
					}

					if (inheritedResources != null)
					{
						break;
					}

					pageParent = pageParent[PdfNames.Parent] as PdfCosDictionary;
				}
			}

			PdfCosDictionary? resources = page[PdfNames.Resources] as PdfCosDictionary;

			if (resources == null)
			{
				//try to get from Resources indirect reference
				PdfCosIndirectReference? referenceResources = page[PdfNames.Resources] as PdfCosIndirectReference;

				if (referenceResources != null)
				{
					PdfXrefEntry? referenceResourcesEntry = BuildToolbar[referenceResources.ObjectNumber];

					if (referenceResourcesEntry != null)
					{
						if (referenceResourcesEntry.ReferencedObject == null)
						{
							referenceResourcesEntry.ReferencedObject = AttachGroup(referenceResources, _securityHandler);
						}

						resources = referenceResourcesEntry.ReferencedObject as PdfCosDictionary;

						if (resources != null)
						{
							// A Resources dictionary loaded through a reference has its Type entry
							// cleared.
							resources[PdfNames.Type] = null;
						}
					}
				}
			}

			if (resources != null)
			{
				BuildDialog(PdfNames.Font, resources);
				BuildDialog(PdfNames.XObject, resources);
				BuildDialog(PdfNames.ExtGState, resources);
				BuildDialog(PdfNames.Shading, resources);
				BuildDialog(PdfNames.Pattern, resources);
				BuildDialog(PdfNames.Properties, resources);
				BuildDialog(PdfNames.ColorSpace, resources);
			}

			if (inheritedResources != null)
			{
				BuildDialog(PdfNames.Font, inheritedResources);
				BuildDialog(PdfNames.XObject, inheritedResources);
				BuildDialog(PdfNames.ExtGState, inheritedResources);
				BuildDialog(PdfNames.Shading, inheritedResources);
				BuildDialog(PdfNames.Pattern, inheritedResources);
				BuildDialog(PdfNames.Properties, inheritedResources);
				BuildDialog(PdfNames.ColorSpace, inheritedResources);
			}

			// The same object on both sides is not merged with itself.
			if (resources != null && inheritedResources != null)
			{
				if (!ReferenceEquals(resources, inheritedResources))
				{
					resources = ClientAttribute.SearchContext(resources, inheritedResources);
				}
			}
			else
			{
				// With no own Resources, the inherited dictionary is used as it is.
				resources = inheritedResources;
			}

			if (resources != null)
			{
				// A container result is rebuilt as a plain dictionary from its HideDomain before
				// it is stored on the page.
				if (resources.Type == PdfCosObjectType.Cos)
				{
					resources = new PdfCosDictionary(resources.HideDomain);
				}

				page[PdfNames.Resources] = resources;
			}
		}

		/// <summary>
		/// Resolves one resource category given as a reference, through the entry cache, and stores
		/// the result in place. A dictionary result gets PublishIcon set, which makes OpenSolution
		/// descend into it even when it is stored directly as a container. A reference with no
		/// entry is left untouched.
		/// </summary>
		private void BuildDialog(PdfCosName resourceName, PdfCosDictionary resources)
		{
			PdfCosIndirectReference? referenceResources = resources[resourceName] as PdfCosIndirectReference;

			if (referenceResources != null)
			{
				PdfXrefEntry? referenceResourcesEntry = BuildToolbar[referenceResources.ObjectNumber];

				if (referenceResourcesEntry != null)
				{
					if (referenceResourcesEntry.ReferencedObject == null)
					{
						referenceResourcesEntry.ReferencedObject = AttachGroup(referenceResources, _securityHandler);
					}

					PdfCosDictionary? referenceResourcesDictionary = referenceResourcesEntry.ReferencedObject as PdfCosDictionary;

					if (referenceResourcesDictionary != null)
					{
						referenceResourcesDictionary.PublishIcon = true;
					}

					resources[resourceName] = referenceResourcesEntry.ReferencedObject;
				}
			}
		}

		/// <summary>
		/// Builds a fresh dictionary holding only the page's MediaBox, CropBox, Rotate, Contents,
		/// Resources, Group and Annots, after copying inherited MediaBox and CropBox onto the page.
		/// The copy is walked with detach set so everything under it is loaded, and its Annots
		/// array is replaced by a new array of the same items. Rotate is not inherited here.
		/// </summary>
		internal PdfCosDictionary HideRegistry(int pageIndex)
		{
			if (pageIndex < 0 || pageIndex >= CloneDevice)
			{
				throw new ArgumentOutOfRangeException(ExceptionMessages.PdfExpectedPageIndexWithinPageCountRange);
			}

			PdfCosDictionary page = CloneCondition(pageIndex);

			EnableOutline(page, PdfNames.MediaBox);
			EnableOutline(page, PdfNames.CropBox);

			PdfCosDictionary pageCopy = new PdfCosDictionary();

			pageCopy[PdfNames.MediaBox] = page[PdfNames.MediaBox];
			pageCopy[PdfNames.CropBox] = page[PdfNames.CropBox];
			pageCopy[PdfNames.Rotate] = page[PdfNames.Rotate];
			pageCopy[PdfNames.Contents] = page[PdfNames.Contents];
			pageCopy[PdfNames.Resources] = page[PdfNames.Resources];
			pageCopy[PdfNames.Group] = page[PdfNames.Group];
			pageCopy[PdfNames.Annots] = page[PdfNames.Annots];

			OpenSolution(pageCopy, true, true);

			EnableOutline(pageCopy, PdfNames.MediaBox);
			EnableOutline(pageCopy, PdfNames.CropBox);

			PdfCosArray? annotsArray = pageCopy[PdfNames.Annots] as PdfCosArray;

			if (annotsArray != null)
			{
				PdfCosArray newArray = new PdfCosArray();

				for (int j = 0; j < annotsArray.Length; j++)
				{
					newArray.Add(annotsArray[j]!);
				}

				pageCopy[PdfNames.Annots] = newArray;
			}

			return pageCopy;
		}

		/// <summary>
		/// The parser shares _stream, so reading through it moves the same position this class
		/// uses.
		/// </summary>
		internal DomainContext SearchImage
		{
			get
			{
				return _parser;
			}
		}

		/// <summary>
		/// The handler currently in use: a StoreStream until an Encrypt dictionary has been
		/// processed.
		/// </summary>
		internal PdfSecurityHandler IncreaseVector
		{
			get
			{
				return _securityHandler;
			}
		}

		internal string SaveConfig
		{
			get
			{
				return _pdfVersion;
			}
		}

		internal long OpenBookmark
		{
			get
			{
				return _startXrefOffset;
			}
		}

		/// <summary>
		/// True when the first section read was a cross-reference stream, false for a table, and
		/// also false before any section is read.
		/// </summary>
		internal bool DisableFile
		{
			get
			{
				return _isXrefStream;
			}
		}

		internal TreeNode? ExtractDialog
		{
			get
			{
				return _catalog;
			}
		}

		internal PdfCosDictionary? DeleteRegistry
		{
			get
			{
				return _ocProperties;
			}
		}

		internal PdfCosDictionary? InsertDeployment
		{
			get
			{
				return _acroForm;
			}
		}

		internal PdfCosDictionaryContainer? ShowDirectory
		{
			get
			{
				return _info;
			}
		}

		/// <summary>
		/// Returns the live array, so writes through it change this reader's entries; it is null
		/// before any section has been read.
		/// </summary>
		internal PdfXrefEntry?[] BuildToolbar
		{
			get
			{
				return _xref!;
			}
		}

		internal List<PdfCosDictionaryContainer> BuildSolution
		{
			get
			{
				return _pages;
			}
		}

		/// <summary>
		/// The setter replaces the count that ShowControl, HideRegistry and CloneCondition check
		/// page indexes against.
		/// </summary>
		internal int CloneDevice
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
		/// Number of entry slots, one more than the highest object number described.
		/// </summary>
		internal long BatchBuildForm
		{
			get
			{
				return _xref!.Length;
			}
		}

		/// <summary>
		/// Checks that the stream is a readable PDF and prepares security. It needs a header within
		/// the first 1024 bytes, a positive startxref offset, a complete xref chain, and every
		/// in-use offset inside the file. It then loads security from the password or installs a
		/// StoreStream, and requires Root to resolve to a container whose Pages entry is a
		/// reference; with loadSecurity, Pages must also resolve to a container. These failures
		/// return false rather than throw, though AddDomain can still throw.
		/// </summary>
		internal bool UncheckAction(string password, bool loadSecurity)
		{
			bool isDocumentOk = false;
			int headerOffset = HideDomain();

			// The header position doubles as the shift ToggleLine tries when offsets do not match,
			// which covers bytes placed before the header.
			if (headerOffset >= 0)
			{
				_startXrefOffset = SelectEditor();

				if (_startXrefOffset > 0)
				{
					if (ExtractTemplate(_buffer, _startXrefOffset, headerOffset))
					{
						isDocumentOk = true;

						//validate offsets of objects in use
						for (int i = 0; i < _xref!.Length; i++)
						{
							if (_xref[i] != null && _xref[i]!.Type == 'n')
							{
								if (_xref[i]!.Offset < 0 || _xref[i]!.Offset >= _stream.Length)
								{
									isDocumentOk = false;
									break;
								}
							}
						}
					}
				}
			}

			if (isDocumentOk)
			{
				if (loadSecurity)
				{
					AddDomain(password);
				}
				else
				{
					_securityHandler = new StoreStream();
				}

				PdfCosDictionaryContainer? catalog = null;
				PdfCosIndirectReference rootRef = (_trailers[0][PdfNames.Root] as PdfCosIndirectReference)!;

				if (rootRef != null)
				{
					catalog = AttachGroup(rootRef, _securityHandler) as PdfCosDictionaryContainer;
				}

				isDocumentOk = catalog != null;

				if (isDocumentOk)
				{
					PdfCosIndirectReference pages = (catalog![PdfNames.Pages] as PdfCosIndirectReference)!;
					isDocumentOk = pages != null;

					if (isDocumentOk && loadSecurity)
					{
						isDocumentOk = AttachGroup(pages!, _securityHandler) is PdfCosDictionaryContainer;
					}
				}
			}

			return isDocumentOk;
		}

		/// <summary>
		/// Creates the entry array, or grows it to size while keeping existing entries; it never
		/// shrinks. Example: 10 slots and size 25 give 25 slots with the first 10 kept.
		/// </summary>
		private void EditAddin(long size)
		{
			if (_xref == null)
			{
				_xref = new PdfXrefEntry[size];
			}
			else
			{
				if (size > _xref.Length)
				{
					PdfXrefEntry?[] resizedXref = new PdfXrefEntry[size];
					Array.Copy(_xref, 0, resizedXref, 0, _xref.Length);
					_xref = resizedXref;
				}
			}
		}

		/// <summary>
		/// Finds "%PDF-" in the first 1024 bytes and records the three characters after it as the
		/// version. Returns the header position, negative when absent, so a file that starts with
		/// the header returns 0.
		/// </summary>
		internal int HideDomain()
		{
			_ = _stream.Seek(0L, SeekOrigin.Begin);
			_ = _stream.Read(_buffer, 0, 1024);
			byte[] header = Encoding.ASCII.GetBytes("%PDF-");
			int headerPosition = PluginInvoker.DeleteControl(_buffer, 0, header);

			if (headerPosition >= 0)
			{
				_pdfVersion = PaneOptions.LoadPath.ReduceCondition(_buffer, headerPosition + 5, 3);
			}

			return headerPosition;
		}

		/// <summary>
		/// Scans backward through the last 4096 bytes, or the whole file when it is shorter, for
		/// the final "startxref". It skips whitespace after it and parses the run of decimal digits
		/// that follows. Example: a tail ending "startxref\n1234\n%%EOF" returns 1234. Returns -1
		/// when the keyword is absent.
		/// </summary>
		internal long SelectEditor()
		{
			byte[] tail = new byte[4096];

			long lastXrefOffset = -1;
			long position = _stream.Length < tail.Length ? 0 : (_stream.Length - tail.Length);
			_ = _stream.Seek(position, SeekOrigin.Begin);
			int readBytes = _stream.Read(tail, 0, tail.Length);

			if (readBytes > 0)
			{
				byte[] startxref = Encoding.ASCII.GetBytes("startxref");

				// Starting from the end finds the last occurrence, which belongs to the newest
				// update.
				for (int i = readBytes - startxref.Length; i >= 0; i--)
				{
					if (PluginInvoker.SelectConnection(tail, i, startxref, 0, startxref.Length))
					{
						i += 9; //pass startxref

						//skip whitespaces
						while (i < readBytes && PluginInvoker.JoinIcon(tail[i]))
						{
							i++;
						}

						// Digits are ASCII 48 to 57; when none follow, a zero-length slice is
						// passed to ResourceHelper.Allocate.
						int offsetStart = i;

						//read offset
						while (i < readBytes && tail[i] is >= 48 and <= 57)
						{
							i++;
						}

						lastXrefOffset = (long)ResourceHelper.Allocate(tail, offsetStart, i - offsetStart);

						break;
					}
				}
			}

			return lastXrefOffset;
		}

		/// <summary>
		/// Reads the section at offset and then, recursively, the XRefStm section and the Prev
		/// chain of the trailer it produced. Both section readers fill only empty slots, so the
		/// first definition read for an object number wins: newer sections override older ones, and
		/// the XRefStm section overrides the older Prev sections. A Prev equal to the current
		/// offset, or past the end of the file, fails the whole chain.
		/// </summary>
		internal bool ExtractTemplate(byte[] buffer, long offset, int headerOffset)
		{
			bool isStreamFound = ToggleLine(buffer, offset, headerOffset);

			if (isStreamFound)
			{
				// The section reader has just appended the trailer for this section at the end of
				// the list.
				PdfCosDictionary currentTrailer = _trailers[_trailers.Count - 1];

				// Absent entries read as -1 and are skipped by the positive check.
				long xrefStreamOffset = (long)currentTrailer.UnregisterToolbox(PdfNames.XRefStm, -1d);

				if (xrefStreamOffset > 0)
				{
					if (!ExtractTemplate(buffer, xrefStreamOffset, headerOffset))
					{
						return false;
					}
				}

				long prevOffset = (long)currentTrailer.UnregisterToolbox(PdfNames.Prev, -1d);

				if (prevOffset > 0)
				{
					//current offset and prevOffset must differ
					if (prevOffset == offset)
					{
						return false;
					}

					//prevOffset must be smaller than file length
					if (prevOffset >= _stream.Length)
					{
						return false;
					}

					if (!ExtractTemplate(buffer, prevOffset, headerOffset))
					{
						return false;
					}
				}

				return true;
			}

			return false;
		}

		//reads the cross reference section at the offset, retrying once shifted by the header offset
		internal bool ToggleLine(byte[] buffer, long offset, int headerOffset)
		{
			// Skips whitespace at the offset; an 'x' starts a table and a digit starts a stream
			// object. When nothing valid is found and the header is not at 0, the retry at offset
			// plus headerOffset adds that shift to every offset it records. Example: header at 16,
			// startxref 500 fails, 516 succeeds, and an entry listing 700 is stored as 716.
			bool isStreamFound = false;

			int attempt = 0;
			int deltaAttempt = 0;

			while (attempt < 2)
			{
				_stream.Seek(offset, SeekOrigin.Begin);

				int firstByte = _stream.ReadByte();

				while (PluginInvoker.JoinIcon(firstByte))
				{
					firstByte = _stream.ReadByte();
				}

				// Steps back over the first non-whitespace byte so the section reader starts on
				// it.
				_stream.Seek(-1, SeekOrigin.Current);

				if (firstByte == 'x')
				{
					if (!_isXrefKindKnown)
					{
						_isXrefKindKnown = true;
						_isXrefStream = false;
					}

					isStreamFound = RegisterEmulator(buffer, deltaAttempt);
				}
				else if (firstByte is >= 48 and <= 57)
				{
					if (!_isXrefKindKnown)
					{
						_isXrefKindKnown = true;
						_isXrefStream = true;
					}

					isStreamFound = QuoteTeltanex(buffer, deltaAttempt);
				}

				if (isStreamFound || headerOffset == 0)
				{
					break;
				}

				attempt++;
				offset = offset + headerOffset;
				deltaAttempt = headerOffset;
			}

			return isStreamFound;
		}

		//cross reference table
		private bool RegisterEmulator(byte[] buffer, int offsetDelta)
		{
			// Reads a classic cross-reference table at the current position and appends its
			// trailer. The first token must be Database.fontList. Subsections follow while the
			// next byte is a digit: each has a start and a count given as Database.colorMap
			// tokens, then count entries of offset, generation and a type character. Only empty
			// slots are filled, and offsetDelta is added to each stored offset. After the
			// subsections, a Database.containerSet token and a Database.uriCollection token must
			// come before the trailer dictionary, and any unexpected token returns false.
			Database token;
			int tokenLength = _parser.FormatGroup.UncheckConnection(buffer, out token);

			if (token != Database.fontList)
			{
				return false;
			}

			while (true)
			{
				//skip white separators
				_parser.FormatGroup.FormatGroup();

				int nextByte = _stream.Peek();
				if (nextByte is < 48 or > 57)
				{
					break;
				}

				tokenLength = _parser.FormatGroup.UncheckConnection(buffer, out token);
				if (token != Database.colorMap)
				{
					return false;
				}

				int startObject = (int)ResourceHelper.Allocate(buffer, 0, tokenLength);

				tokenLength = _parser.FormatGroup.UncheckConnection(buffer, out token);
				if (token != Database.colorMap)
				{
					return false;
				}

				int countObjects = (int)ResourceHelper.Allocate(buffer, 0, tokenLength);

				//a section cannot describe more objects than the file can hold
				if (startObject < 0 || countObjects < 0 || (long)startObject + countObjects > _stream.Length)
				{
					return false;
				}

				//resize xref to accommodate new cross references entries
				EditAddin(startObject + countObjects);

				for (int i = startObject; i < startObject + countObjects; i++)
				{
					tokenLength = _parser.FormatGroup.UncheckConnection(buffer, out token);

					if (token != Database.colorMap)
					{
						return false;
					}

					long objectOffset = (long)ResourceHelper.Allocate(buffer, 0, tokenLength);

					tokenLength = _parser.FormatGroup.UncheckConnection(buffer, out token);

					if (token != Database.colorMap)
					{
						return false;
					}

					int objectGeneration = (int)ResourceHelper.Allocate(buffer, 0, tokenLength);

					tokenLength = _parser.FormatGroup.UncheckConnection(buffer, out token);
					// The type character is the first byte of the third token.
					char objectType = (char)buffer[0];

					//a section starting at 1 with a free first entry is renumbered from 0
					if (objectOffset == 0 && objectGeneration == 65535 && objectType == 'f' && i == 1)
					{
						// Example: a subsection "1 4" whose first entry has offset 0, generation
						// 65535 and type f stores that entry at 0 and the remaining three at 1 to
						// 3.
						i = 0;
						startObject = 0;
					}

					// A section read earlier already defined this number, so its entry is kept.
					if (_xref![i] == null)
					{
						_xref[i] = new PdfXrefEntry(objectOffset + offsetDelta, objectGeneration, objectType);
					}
				}
			}

			tokenLength = _parser.FormatGroup.UncheckConnection(buffer, out token);

			if (token != Database.containerSet)
			{
				return false;
			}

			tokenLength = _parser.FormatGroup.UncheckConnection(buffer, out token);

			if (token != Database.uriCollection)
			{
				return false;
			}

			//read trailer and set as current trailer
			PdfCosDictionary? trailer = _parser.Allocate(buffer, 0L, 0);

			if (trailer == null)
			{
				return false;
			}

			// The trailer is kept as the stream returned by CloneCondition, not as the parsed
			// dictionary.
			PdfCosStream trailerCopy = trailer.CloneCondition();
			_trailers.Add(trailerCopy);

			return true;
		}

		/// <summary>
		/// Reads a cross-reference stream object at the current position. The stream is appended to
		/// _trailers before its checks run, so it stays there even when false is returned. Size and
		/// the stream's own object number must lie between 0 and the file length; the entry array
		/// then grows to Size and, when needed, far enough to cover the stream's own number.
		/// </summary>
		internal bool QuoteTeltanex(byte[] buffer, int offsetDelta)
		{
			bool isStreamFound = false;

			PdfCosStream? streamObject = _parser.UncheckConnection(buffer, true, "") as PdfCosStream;

			if (streamObject != null)
			{
				_trailers.Add(streamObject);

				//resize table to necessary size
				int size = streamObject.AttachGroup(PdfNames.Size, 0);

				if (size < 0 || size > _stream.Length || streamObject.DisableSymbol < 0 || streamObject.DisableSymbol >= _stream.Length)
				{
					return false;
				}

				EditAddin(size);

				if (streamObject.DisableSymbol >= _xref!.Length)
				{
					EditAddin(streamObject.DisableSymbol + 1);
				}

				isStreamFound = TestComponent(streamObject, size, offsetDelta);
			}

			return isStreamFound;
		}

		/// <summary>
		/// Decodes the stream's entries using the three byte widths in W. Without Index, one
		/// subsection covers objects 0 to Size minus 1; with Index, each start and count pair is
		/// read in turn. Example: Index [0 5 12 3] reads objects 0 to 4 and then 12 to 14 from
		/// consecutive rows. Returns false without W, and otherwise the result of the last
		/// subsection.
		/// </summary>
		internal bool TestComponent(PdfCosStream xrefStream, int size, int offsetDelta)
		{
			bool isOk = false;

			PdfCosArray? widths = xrefStream[PdfNames.W] as PdfCosArray;

			if (widths != null)
			{
				int byteWidth0 = widths.BuildSolution(0);
				int byteWidth1 = widths.BuildSolution(1);
				int byteWidth2 = widths.BuildSolution(2);

				// Rows are read from the decoded data in order across all subsections, so one
				// stream position carries over between calls.
				PdfBlockStream streamData = (xrefStream.DecodedStream as PdfBlockStream)!;

				PdfCosArray? indexArray = xrefStream[PdfNames.Index] as PdfCosArray;

				if (indexArray == null)
				{
					isOk = UnregisterToolbox(streamData, 0, size, byteWidth0, byteWidth1, byteWidth2, offsetDelta);
				}
				else
				{
					for (int i = 0; i < indexArray.Length; i += 2)
					{
						int startObject = indexArray.BuildSolution(i);
						int countObjects = indexArray.BuildSolution(i + 1);

						isOk = UnregisterToolbox(streamData, startObject, countObjects, byteWidth0, byteWidth1, byteWidth2, offsetDelta);
					}
				}
			}

			return isOk;
		}

		//read values from cross reference stream
		internal bool UnregisterToolbox(PdfBlockStream data, int startObject, int countObjects, int width0, int width1, int width2, int offsetDelta)
		{
			// Reads countObjects rows of width0 + width1 + width2 bytes, each field big-endian.
			// Example: widths 1, 2, 1 and bytes 01 02 0A 00 give type 1, fields 522 and 0, an
			// in-use entry at offset 522 plus offsetDelta. Type 0 is free, 1 in use, and 2 stored
			// in an object stream, with the stream number in the offset field and the index in the
			// third field; a zero-width type field means type 1. Rows stop early when the data
			// runs out, and slots outside the array or already set are skipped after their bytes
			// are read.
			int field0 = 0;
			int field1 = 0;
			int field2 = 0;

			if (startObject < 0 || countObjects < 0)
			{
				return false;
			}

			for (int i = startObject; i < startObject + countObjects; i++)
			{
				// With all widths 0 no bytes are read, so the end-of-data check is skipped and
				// every row yields the same default entry.
				if (width0 + width1 + width2 > 0 && data.Position >= data.Length)
				{
					break;
				}

				field2 = field1 = field0 = 0;

				for (int j = 0; j < width0; j++)
				{
					field0 = (field0 << 8) + data.ReadByte();
				}

				for (int j = 0; j < width1; j++)
				{
					field1 = (field1 << 8) + data.ReadByte();
				}

				for (int j = 0; j < width2; j++)
				{
					field2 = (field2 << 8) + data.ReadByte();
				}

				if (i < _xref!.Length && _xref[i] == null)
				{
					int entryType = width0 == 0 ? 1 : field0;

					char objectType = entryType switch
					{
						0 => 'f',
						1 => 'n',
						2 => 'o',
						_ => '\0',
					};

					long offset = width1 == 0 ? 0 : field1;

					// Only in-use offsets are shifted, since the field of an 'o' entry is an
					// object-stream number; unknown types store '\0'.
					if (objectType == 'n')
					{
						offset += offsetDelta;
					}

					int generationOrObjectStreamIndex = width2 == 0 ? 0 : field2;

					_xref[i] = new PdfXrefEntry(offset, generationOrObjectStreamIndex, objectType);
				}
			}

			return true;
		}

		/// <summary>
		/// Resolves a reference to its object, using the cached object on the entry when there is
		/// one. Object number 0, numbers outside the array and empty slots give null. A cached
		/// stream flagged RemoveStream is parsed again when loadStreams is set. In-use entries are
		/// parsed at their offset, with key passed on to the parser. 'o' entries load their object
		/// stream, unpack it, and wrap a dictionary result in a container carrying the object
		/// number. Free entries give the null object, and whatever results is cached on the entry.
		/// </summary>
		internal PdfCosObject? AttachGroup(PdfCosIndirectReference reference, PdfSecurityHandler securityHandler, bool loadStreams = true, string key = "")
		{
			PdfCosObject? result = null;

			Dictionary<int, PdfCosStream> streams = new Dictionary<int, PdfCosStream>();

			long objectNumber = reference.ObjectNumber;

			if (objectNumber > 0 && objectNumber < _xref!.Length)
			{
				PdfXrefEntry? entry = _xref[objectNumber];

				if (entry != null)
				{
					result = entry.ReferencedObject;

					PdfCosStream? loadedStream = result as PdfCosStream;
					bool reloadStream = (loadedStream != null && loadedStream.RemoveStream) && loadStreams;

					if (result == null || reloadStream)
					{
						switch (entry.Type)
						{
							case 'n':
								{
									_ = _stream.Seek(entry.Offset, SeekOrigin.Begin);

									result = _parser.UncheckConnection(_buffer, loadStreams, key);

									PdfCosDictionaryContainer? container = result as PdfCosDictionaryContainer;

									if (container != null)
									{
										// Containers record the offset they were parsed from.
										container.FileOffset = entry.Offset;
									}

									PdfCosStream? imageStream = result as PdfCosStream;

									// A stream whose data was not attached is queued and recovered
									// by ViewMemory before returning, and only when loadStreams is
									// set.
									if (imageStream != null && imageStream.SelectBookmark > 0 && imageStream.InternalStream == null)
									{
										if (loadStreams)
										{
											streams[(int)objectNumber] = imageStream;
										}
									}

									break;
								}
							case 'o':
								{
									PdfCosIndirectReference objectStreamReference = new PdfCosIndirectReference((int)entry.Offset, 0);

									// The object stream is resolved through this same method with
									// generation 0, so it is cached on its own entry too.
									PdfCosStream? objectStream = AttachGroup(objectStreamReference, securityHandler) as PdfCosStream;

									if (objectStream != null)
									{
										SearchDeployment(objectStream, (int)objectNumber);
										// Read back from the entry, because SearchDeployment
										// stores unpacked objects there; it stays null when the
										// member is not listed or its entry does not point at this
										// stream.
										result = _xref[objectNumber]!.ReferencedObject;

										if (result is PdfCosDictionary referencedDictionary)
										{
											PdfCosDictionaryContainer container1 = new PdfCosDictionaryContainer(referencedDictionary);
											container1.DisableSymbol = objectNumber;
											container1.OriginalObjectNumber = objectNumber;
											_xref[objectNumber]!.ReferencedObject = container1;
											result = container1;
										}
									}

									break;
								}
							case 'f':
								{
									result = PdfCosNull.LoadClient;
									break;
								}
						}

						entry.ReferencedObject = result;
					}
				}
			}

			if (streams.Count > 0)
			{
				ViewMemory(streams);
			}

			return result;
		}

		/// <summary>
		/// Unpacks an object stream: N pairs of object number and relative offset come first in the
		/// decoded data, and each object is parsed at First plus its offset. Example: N 2, First 12
		/// and the header "7 0 9 15" place object 7 at 12 and object 9 at 27. A parsed object is
		/// stored only when its entry is an 'o' entry naming this stream, so a newer definition of
		/// the same number elsewhere is not replaced.
		/// </summary>
		private void SearchDeployment(PdfCosStream objectStream, int objectNumber)
		{
			//get objects count
			int countObjects = objectStream.AttachGroup(PdfNames.N, 0);

			//get offset of first object
			int firstOffset = objectStream.AttachGroup(PdfNames.First, 0);

			//read object numbers and offsets
			int[] objectNumbers = new int[countObjects];
			int[] objectOffsets = new int[countObjects];

			PdfBlockStream streamData = (objectStream.DecodedStream as PdfBlockStream)!;
			// A separate parser reads from the decoded data, leaving _stream's position untouched.
			DomainContext objectParser = new DomainContext(streamData);
			Database token = Database.colorMap;

			// A pair whose tokens are not numbers leaves 0 in its slot, which the number check
			// below skips.
			for (int i = 0; i < countObjects; i++)
			{
				int tokenLength = objectParser.FormatGroup.UncheckConnection(_buffer, out token);

				if (token == Database.colorMap)
				{
					objectNumbers[i] = (int)ResourceHelper.Allocate(_buffer, 0, tokenLength);
				}

				tokenLength = objectParser.FormatGroup.UncheckConnection(_buffer, out token);

				if (token == Database.colorMap)
				{
					objectOffsets[i] = (int)ResourceHelper.Allocate(_buffer, 0, tokenLength);
				}
			}

			for (int i = 0; i < countObjects; i++)
			{
				if (objectNumbers[i] >= 1 && objectNumbers[i] < _xref!.Length)
				{
					_ = streamData.Seek(firstOffset + objectOffsets[i], SeekOrigin.Begin);

					// Every listed object in range is parsed, even one that is not stored.
					PdfCosObject? obj = objectParser.CloseTextFile(_buffer, objectNumbers[i]);

					if (_xref[objectNumbers[i]] != null && _xref[objectNumbers[i]]!.Type == 'o' && _xref[objectNumbers[i]]!.Offset == objectStream.DisableSymbol)
					{
						_xref[objectNumbers[i]]!.ReferencedObject = obj;
					}
				}
			}
		}

		/// <summary>
		/// Resolves references inside every loaded object, then inside collected pages that have no
		/// original object number. Objects loaded during the pass at a later slot are visited by
		/// the same loop.
		/// </summary>
		internal void UnregisterTextFile()
		{
			//resolve indirect references inside loaded objects
			for (int i = 0; i < _xref!.Length; i++)
			{
				if (_xref[i] != null && _xref[i]!.ReferencedObject != null)
				{
					switch (_xref[i]!.ReferencedObject!.Type)
					{
						case PdfCosObjectType.Cos:
						case PdfCosObjectType.Dictionary:
							{
								ShowTemplate((_xref[i]!.ReferencedObject as PdfCosDictionary)!);

								break;
							}
						case PdfCosObjectType.Array:
							{
								FormatAddin((_xref[i]!.ReferencedObject as PdfCosArray)!);
								break;
							}
					}
				}
			}

			//resolve object references inside pages
			for (int i = 0; i < _pages.Count; i++)
			{
				if (_pages[i].OriginalObjectNumber == 0)
				{
					ShowTemplate(_pages[i]!);
				}
			}
		}

		/// <summary>
		/// Replaces every referenced value of the dictionary with its object, or with the null
		/// object when resolution fails, and recurses into values that are direct dictionaries or
		/// arrays. Resolved values are not walked further by this call, and containers stored
		/// directly are not entered either.
		/// </summary>
		internal void ShowTemplate(PdfCosDictionary dictionary)
		{
			foreach (string key in dictionary.Keys)
			{
				switch (dictionary[key]!.Type)
				{
					case PdfCosObjectType.IndirectReference:
						{
							PdfCosObject? resolved = AttachGroup((dictionary[key] as PdfCosIndirectReference)!, _securityHandler);

							if (resolved == null)
							{
								resolved = PdfCosNull.LoadClient;
							}

							dictionary[key] = resolved;
							break;
						}
					case PdfCosObjectType.Dictionary:
						{
							ShowTemplate((dictionary[key] as PdfCosDictionary)!);
							break;
						}
					case PdfCosObjectType.Array:
						{
							FormatAddin((dictionary[key] as PdfCosArray)!);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Same as ShowTemplate, applied to the items of an array.
		/// </summary>
		private void FormatAddin(PdfCosArray array)
		{
			for (int i = 0; i < array.Length; i++)
			{
				switch (array[i]!.Type)
				{
					case PdfCosObjectType.IndirectReference:
						{
							PdfCosObject? resolved = AttachGroup((array[i] as PdfCosIndirectReference)!, _securityHandler);

							if (resolved == null)
							{
								resolved = PdfCosNull.LoadClient;
							}

							array[i] = resolved;
							break;
						}
					case PdfCosObjectType.Dictionary:
						{
							ShowTemplate((array[i] as PdfCosDictionary)!);
							break;
						}
					case PdfCosObjectType.Array:
						{
							FormatAddin((array[i] as PdfCosArray)!);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Position of a page object number in the list built by JoinForm and UncheckResource; -1
		/// when absent.
		/// </summary>
		internal int BuildDrive(long objectNumber)
		{
			return _pageObjectNumbers!.IndexOf(objectNumber);
		}

		/// <summary>
		/// Finds a page by index by walking the page tree from the catalog's Pages dictionary,
		/// which UnregisterDisk must have stored. Throws when the index is outside the page count.
		/// </summary>
		internal PdfCosDictionary CloneCondition(int pageIndex)
		{
			if (pageIndex < 0 || pageIndex >= CloneDevice)
			{
				throw new ArgumentOutOfRangeException(ExceptionMessages.PdfExpectedPageIndexWithinPageCountRange);
			}

			PdfCosDictionary? pages = _catalog![PdfNames.Pages] as PdfCosDictionary;

			int currentIndex = 0;

			return CloneCondition(pages!, pageIndex, ref currentIndex)!;
		}

		/// <summary>
		/// Counts leaves in tree order. A node with Type Page, or without Kids, is a leaf and
		/// matches when currentIndex reaches pageIndex. Count, 1 when absent, tells whether
		/// pageIndex falls in this subtree: if it does, the kids are searched in order; otherwise
		/// the subtree is skipped by adding Count. Example: root kids A with Count 2 and B with
		/// Count 3, pageIndex 3: A is skipped, making currentIndex 2, then inside B the first leaf
		/// raises it to 3 and the second leaf is returned.
		/// </summary>
		private PdfCosDictionary? CloneCondition(PdfCosDictionary node, int pageIndex, ref int currentIndex)
		{
			//found it
			if (node.UnregisterTextFile(PdfNames.Type, "") == PdfNames.Page || node[PdfNames.Kids] == null)
			{
				if (pageIndex == currentIndex)
				{
					return node;
				}
			}

			int pagesCount = node.AttachGroup(PdfNames.Count, 1);

			if (pageIndex >= currentIndex && pageIndex < (currentIndex + pagesCount))
			{
				PdfCosArray? kidsArray = node[PdfNames.Kids] as PdfCosArray;

				if (kidsArray == null)
				{
					PdfCosIndirectReference? kidsArrayReference = node[PdfNames.Kids] as PdfCosIndirectReference;

					if (kidsArrayReference != null)
					{
						kidsArray = AttachGroup(kidsArrayReference, _securityHandler) as PdfCosArray;
					}
				}

				// A node in range without a usable kids array ends this branch of the search with
				// null.
				if (kidsArray == null)
				{
					return null;
				}

				PdfCosDictionary? kidsArrayItemDictionary = null;

				for (int i = 0; i < kidsArray.Length; i++)
				{
					kidsArrayItemDictionary = kidsArray[i] as PdfCosDictionary;

					if (kidsArrayItemDictionary == null)
					{
						PdfCosIndirectReference? kidsArrayItemReference = kidsArray[i] as PdfCosIndirectReference;

						if (kidsArrayItemReference != null)
						{
							kidsArrayItemDictionary = AttachGroup(kidsArrayItemReference, _securityHandler) as PdfCosDictionary;
						}
					}

					kidsArrayItemDictionary = CloneCondition(kidsArrayItemDictionary!, pageIndex, ref currentIndex);

					if (kidsArrayItemDictionary != null)
					{
						return kidsArrayItemDictionary;
					}
				}
			}
			else
			{
				currentIndex = currentIndex + pagesCount;
			}

			return null;
		}

		/// <summary>
		/// Loads everything reachable from root, using an explicit stack instead of recursion.
		/// References in dictionaries and arrays are resolved, with loadStreams passed on, and
		/// replaced by their objects. Dictionaries, arrays and values flagged PublishIcon are then
		/// pushed and walked. Page containers reached through a reference, and in dictionaries also
		/// object-stream containers, keep the reference and are not entered. With detach, every
		/// container popped gets DisableSymbol 0 and InsertDeployment true.
		/// </summary>
		internal void OpenSolution(PdfCosObject root, bool detach, bool loadStreams)
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();

			stack.Push(root);
			bool hasPublishIcon = false;

			while (stack.Count > 0)
			{
				PdfCosObject current = stack.Pop();
				PdfCosObjectType currentType = current.Type;

				if (currentType == PdfCosObjectType.Cos || currentType == PdfCosObjectType.Dictionary)
				{
					if (currentType == PdfCosObjectType.Cos && detach)
					{
						PdfCosDictionaryContainer container = (current as PdfCosDictionaryContainer)!;
						container.DisableSymbol = 0;
						container.InsertDeployment = true;
					}

					PdfCosDictionary dictionary = (current as PdfCosDictionary)!;
					string[] keys = dictionary.Keys;

					for (int i = 0; i < keys.Length; i++)
					{
						current = dictionary[keys[i]];
						PdfCosObjectType type = current!.Type;
						hasPublishIcon = current.PublishIcon;

						if (type == PdfCosObjectType.IndirectReference)
						{
							current = AttachGroup((current as PdfCosIndirectReference)!, _securityHandler, loadStreams);

							if (current != null)
							{
								// The original reference is held so it can be put back for page
								// and object-stream containers.
								PdfCosObject dictItem = dictionary[keys[i]];
								type = current.Type;
								dictionary[keys[i]] = current;

								if (current.Type == PdfCosObjectType.Cos)
								{
									current = (current as PdfCosDictionaryContainer)!;
									type = PdfCosObjectType.Dictionary;

									// pages and object streams keep their references
									string? dictType = (current as PdfCosDictionary)!.UnregisterTextFile(PdfNames.Type, "");

									if (dictType == PdfNames.Page || dictType == PdfNames.ObjStm)
									{
										type = PdfCosObjectType.IndirectReference;
										dictionary[keys[i]] = dictItem;
									}
								}

								hasPublishIcon = current.PublishIcon;
							}
						}

						// A value flagged PublishIcon is pushed even when it is a container stored
						// directly, whose type would not be walked otherwise.
						if ((type == PdfCosObjectType.Array || type == PdfCosObjectType.Dictionary) || hasPublishIcon)
						{
							stack.Push(current);
						}
					}

					dictionary.InsertDeployment = false;
				}
				else if (currentType == PdfCosObjectType.Array)
				{
					PdfCosArray array = (current as PdfCosArray)!;

					for (int i = 0; i < array.Length; i++)
					{
						current = array[i];
						PdfCosObjectType type = current!.Type;

						if (type == PdfCosObjectType.IndirectReference)
						{
							current = AttachGroup((current as PdfCosIndirectReference)!, _securityHandler, loadStreams);

							if (current != null)
							{
								// In arrays only Page containers keep their reference; an
								// unresolvable reference stays in place and is not walked.
								if (current.Type == PdfCosObjectType.Cos)
								{
									//pages keep their references
									string? dictType = (current as PdfCosDictionary)!.UnregisterTextFile(PdfNames.Type, "");

									if (dictType != PdfNames.Page)
									{
										array[i] = current;
										type = PdfCosObjectType.Dictionary;
									}
								}
								else
								{
									type = current.Type;
									array[i] = current;
								}
							}
						}

						if (type == PdfCosObjectType.Array || type == PdfCosObjectType.Dictionary)
						{
							if (current != array) // avoid potential infinite loop
							{
								stack.Push(current);
							}
						}
					}

					array.InsertDeployment = false;
				}
			}
		}

		/// <summary>
		/// Rebuilds the entries by scanning the file from offset when the cross-reference data
		/// cannot be used. After an optional header it tokenizes to the end and records every
		/// object it meets together with its position. Trailer values from trailer dictionaries and
		/// XRef-typed objects go into rebuilt trailers inserted at the front of _trailers. It then
		/// fills the entry array, decodes any cross-reference streams into slots still empty, sets
		/// entry 0 as free, and always returns true.
		/// </summary>
		internal bool IncreaseStream(long offset)
		{
			//try to find the file header
			_stream.Position = offset;
			long begin = _stream.Position;

			_ = _stream.Read(_buffer, 0, 1024);

			_stream.Position = begin;

			byte[] header = Encoding.ASCII.GetBytes("%PDF-");
			int headerPosition = PluginInvoker.DeleteControl(_buffer, 0, header);

			if (headerPosition >= 0)
			{
				// Skips the five header bytes and the three version characters after them.
				_stream.Position = begin + headerPosition + 8;
			}

			//collect trailer entries while scanning the objects
			PdfCosObject? trailerEncrypt = null;
			PdfCosObject? trailerID = null;
			PdfCosObject? trailerRoot = null;
			PdfCosObject? trailerInfo = null;
			PdfCosObject? trailerPrev = null;

			long position = 0;
			// A two-number window: each numeric token shifts lastNumber into previousNumber, with
			// their positions, so when a Database.activeVariable token follows, previousNumber is
			// the object number, lastNumber the generation and previousNumberOffset where the
			// object begins. Example: numbers 12 at 400 and 0 at 403 record object 12, generation
			// 0, offset 400.
			long previousNumber = 0;
			long lastNumber = 0;
			long maxObjectNumber = 0;
			long previousNumberOffset = 0;
			long lastNumberOffset = 0;

			List<long[]> objects = new List<long[]>();
			int tokenLength = 0;
			Database token;

			do
			{
				position = _stream.Position;
				tokenLength = _parser.FormatGroup.UncheckConnection(_buffer, out token);

				if (token == Database.colorMap)
				{
					previousNumberOffset = lastNumberOffset;
					previousNumber = lastNumber;
					lastNumberOffset = position;
					lastNumber = (int)ResourceHelper.Allocate(_buffer, 0, tokenLength);
				}

				if (token == Database.activeVariable)
				{
					long[] objectInfo = new long[3] { previousNumber, lastNumber, previousNumberOffset };

					objects.Add(objectInfo);

					if (previousNumber > maxObjectNumber)
					{
						maxObjectNumber = previousNumber;
					}

					// EnableReference reads the object body and leaves the stream after it; its
					// result is the object's dictionary, or null when the body did not open with
					// one.
					PdfCosDictionary? objectDictionary = EnableReference(ref trailerEncrypt, ref trailerID);

					if (objectDictionary != null)
					{
						if (objectDictionary.GetKeyValueAsString(PdfNames.Type, "") == PdfNames.XRef)
						{
							if (objectDictionary[PdfNames.Encrypt] != null)
							{
								trailerEncrypt = objectDictionary[PdfNames.Encrypt];
							}

							if (objectDictionary[PdfNames.ID] != null)
							{
								trailerID = objectDictionary[PdfNames.ID];
							}

							if (objectDictionary[PdfNames.Root] != null)
							{
								trailerRoot = objectDictionary[PdfNames.Root];
							}

							if (objectDictionary[PdfNames.Info] != null)
							{
								trailerInfo = objectDictionary[PdfNames.Info];
							}

							if (objectDictionary[PdfNames.Prev] != null)
							{
								trailerPrev = objectDictionary[PdfNames.Prev];
							}

							PdfCosStream rebuildTrailer = new PdfCosStream(objectDictionary.HideDomain);

							// Size reflects only the objects seen so far: one more than the
							// highest number.
							rebuildTrailer[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);

							if (objectDictionary is PdfCosStream trailerStream)
							{
								rebuildTrailer.InternalStream = trailerStream.InternalStream;
							}

							rebuildTrailer[PdfNames.Root] = trailerRoot;
							rebuildTrailer[PdfNames.Encrypt] = trailerEncrypt;
							rebuildTrailer[PdfNames.Info] = trailerInfo;
							rebuildTrailer[PdfNames.Prev] = trailerPrev;
							rebuildTrailer[PdfNames.ID] = trailerID;

							// Inserting at the front makes the last trailer found in the file the
							// one every later lookup uses.
							_trailers.Insert(0, rebuildTrailer);
						}
					}
				}

				if (token == Database.uriCollection)
				{
					PdfCosDictionary? trailer = _parser.Allocate(_buffer, 0L, 0);

					if (trailer[PdfNames.Encrypt] != null)
					{
						trailerEncrypt = trailer[PdfNames.Encrypt];
					}

					if (trailer[PdfNames.ID] != null)
					{
						trailerID = trailer[PdfNames.ID];
					}

					if (trailer[PdfNames.Root] != null)
					{
						trailerRoot = trailer[PdfNames.Root];
					}

					if (trailer[PdfNames.Info] != null)
					{
						trailerInfo = trailer[PdfNames.Info];
					}

					if (trailer[PdfNames.Prev] != null)
					{
						trailerPrev = trailer[PdfNames.Prev];
					}

					PdfCosDictionary rebuildTrailer = new PdfCosDictionary();

					rebuildTrailer[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);
					rebuildTrailer[PdfNames.Root] = trailerRoot;
					rebuildTrailer[PdfNames.Encrypt] = trailerEncrypt;
					rebuildTrailer[PdfNames.Info] = trailerInfo;
					rebuildTrailer[PdfNames.Prev] = trailerPrev;
					rebuildTrailer[PdfNames.ID] = trailerID;

					_trailers.Insert(0, rebuildTrailer);
				}

				// After a Database.idCount token one byte is skipped.
				if (token == Database.idCount)
				{
					_ = _stream.ReadByte();
				}
			} while (token != Database.activeId);

			EditAddin(maxObjectNumber + 1);

			// Scanned objects are written in file order, so a number that appears twice keeps its
			// last occurrence.
			for (int i = 0; i < objects.Count; i++)
			{
				long[] objectInfo = objects[i];

				_xref![objectInfo[0]] = new PdfXrefEntry(objectInfo[2], (int)objectInfo[1], 'n');
			}

			//read cross reference streams
			for (int i = 0; i < _trailers.Count; i++)
			{
				PdfCosStream? trailer = _trailers[i] as PdfCosStream;

				if (trailer != null)
				{
					int trailerSize = trailer.AttachGroup(PdfNames.Size, 0);
					// Only slots still empty are filled, so scanned objects take precedence over
					// the stream's entries, and offsets are used without a shift.
					_ = TestComponent(trailer, trailerSize, 0);
				}
			}

			// Entry 0 is always replaced by a free entry, whatever the scan or the streams put
			// there.
			_xref![0] = new PdfXrefEntry(0, 65536, 'f');
			return true;
		}

		/// <summary>
		/// Reads the body of an object whose numbers and keyword have just been consumed, and
		/// leaves the stream where the next top-level token starts. When the body opens with
		/// Database.uriCollection the dictionary is parsed, throwing if that fails, and for
		/// XRef-typed objects Encrypt and ID are copied into the caller's trailer values. If a
		/// number follows, the object has no stream: the position is rewound to that number and the
		/// dictionary returned. Otherwise tokens are skipped up to one of four stopping kinds, and
		/// stream data is handled after Database.pathInitialized.
		/// </summary>
		private PdfCosDictionary? EnableReference(ref PdfCosObject? trailerEncrypt, ref PdfCosObject? trailerID)
		{
			long length = 0;
			long streamOffset = 0;
			PdfCosDictionary? objectDictionary = null;
			string? typeName = null;

			Database token;
			_ = _parser.FormatGroup.UncheckConnection(_buffer, out token);

			if (token == Database.uriCollection)
			{
				objectDictionary = _parser.Allocate(_buffer, 0, 0);

				if (objectDictionary == null)
				{
					throw new PdfInvalidDataException(DeploymentList.DeleteControl(483058));
				}

				typeName = objectDictionary.UnregisterTextFile(PdfNames.Type, "");

				if (typeName == PdfNames.XRef)
				{
					if (objectDictionary[PdfNames.Encrypt] != null)
					{
						trailerEncrypt = objectDictionary[PdfNames.Encrypt];
					}

					if (objectDictionary[PdfNames.ID] != null)
					{
						trailerID = objectDictionary[PdfNames.ID];
					}
				}

				string? subtypeName = objectDictionary.UnregisterTextFile(PdfNames.Subtype, "");

				length = objectDictionary.AttachGroup(PdfNames.Length, 0);

				// A length of 0 with an indirect Length or an Image subtype is raised to 1, so the
				// stream branch below still runs and finds the data's end by search.
				if (length == 0)
				{
					// streams with indirect length and images are measured in the file
					if (objectDictionary[PdfNames.Length] is PdfCosIndirectReference || subtypeName == PdfNames.Image)
					{
						length++;
					}
				}
			}

			//an object without stream is followed by the next object number
			long checkpoint = _parser.JoinIcon.Position;

			_ = _parser.FormatGroup.UncheckConnection(_buffer, out token);

			if (token == Database.colorMap && objectDictionary != null)
			{
				_parser.JoinIcon.Position = checkpoint;
				return objectDictionary;
			}

			while (token != Database.pathInitialized && token != Database.currentQuery && token != Database.idCount && token != Database.activeId)
			{
				_ = _parser.FormatGroup.UncheckConnection(_buffer, out token);
			}

			if (token == Database.pathInitialized)
			{
				//skip CR, LF or CRLF
				int nextByte = _stream.ReadByte();

				// Skips one line end after the keyword: a lone CR, a CR LF pair, or any other
				// single byte.
				if (nextByte == '\r')
				{
					nextByte = _stream.Peek();

					if (nextByte == '\n')
					{
						_ = _stream.ReadByte();
					}
				}

				streamOffset = _stream.Position;

				if (length > 0)
				{
					// A cross-reference stream's raw bytes of the declared length are copied into
					// a new stream object, so the later TestComponent call can decode them.
					if (typeName == PdfNames.XRef)
					{
						PdfCosStream streamObject = new PdfCosStream(objectDictionary!.HideDomain);

						byte[] data = new byte[length];
						_ = _stream.Read(data, 0, data.Length);

						PdfBlockStream streamData = new PdfBlockStream();

						streamData.Write(data, 0, data.Length);

						streamObject.InternalStream = streamData;

						objectDictionary = streamObject;
					}
					else
					{
						//check whether the declared length ends at the end of the stream
						_stream.Position = streamOffset + length;
						// If the token at the declared end is not Database.filterCollection, the
						// declared length is not trusted and the data's end is found by search
						// instead.
						_ = _parser.FormatGroup.UncheckConnection(_buffer, out token);

						if (token != Database.filterCollection)
						{
							_stream.Position = streamOffset;

							byte[] endstream = Encoding.ASCII.GetBytes("endstream");
							byte[] endobj = Encoding.ASCII.GetBytes("endobj");
							// The window is six bytes, the length of "endobj", so "endstream" is
							// matched by its first six bytes; the scan moves one byte at a time
							// and stops at the end of the file.
							int size = endobj.Length;

							_ = _stream.Read(_buffer, 0, size);

							while (!PluginInvoker.SelectConnection(_buffer, 0, endstream, 0, size) && !PluginInvoker.SelectConnection(_buffer, 0, endobj, 0, size))
							{
								int readByte = _stream.ReadByte();

								if (readByte == -1)
								{
									break;
								}

								for (int i = 0; i < size - 1; i++)
								{
									_buffer[i] = _buffer[i + 1];
								}

								_buffer[size - 1] = (byte)readByte;
							}
						}
					}
				}
			}

			return objectDictionary;
		}

		/// <summary>
		/// After IncreaseStream, sets the catalog from the entry named by the newest trailer's
		/// Root. It wraps the object already cached there in a TreeNode without loading it, and a
		/// missing Root reference leaves _catalog unchanged.
		/// </summary>
		internal void FormatVector()
		{
			PdfCosIndirectReference? rootReference = _trailers[0][PdfNames.Root] as PdfCosIndirectReference;

			if (rootReference != null)
			{
				PdfXrefEntry? rootEntry = BuildToolbar[rootReference.ObjectNumber];
				_catalog = new TreeNode(rootEntry!.ReferencedObject as PdfCosDictionary);
			}
		}
	}
}
