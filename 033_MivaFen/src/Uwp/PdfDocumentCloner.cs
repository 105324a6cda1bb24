/*
 * Loads a PDF from a seekable stream and gives lazy access to its objects. LoadDocument finds the
 * header, follows the startxref offset back through chained cross-reference tables or streams, and
 * fills xRefEntries and trailers. An Encrypt dictionary is then handled and the root's Pages
 * reference is checked. DereferenceObject is the hub that every other loader uses: it resolves an
 * indirect reference through xRefEntries, parses plain objects at their offsets, expands
 * compressed object streams, re-reads streams whose length was indirect, and caches the result in
 * the entry. LoadRoot and GetPages must run before the page-tree and catalog loaders, which
 * replace references with live objects in place and inherit missing page attributes from
 * ancestors. ExpandXRef rebuilds the table by scanning the whole file token by token. All readers
 * share one wrapped stream and one scratch buffer, so each read seeks explicitly before parsing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;

namespace MivaFen.Uwp
{
	internal class PdfDocumentCloner
	{
		#region Private fields

		/// <summary>
		/// Wraps the caller's stream; the parser and every helper here read from it, so each method
		/// sets its position itself before reading.
		/// </summary>
		private PdfOffsetSeekingStream stream;
		/// <summary>
		/// Reads from the same wrapped stream. LoadInfo replaces its security handler once an
		/// Encrypt dictionary is found, so objects parsed later are decrypted.
		/// </summary>
		private PdfCosParser parser;
		/// <summary>
		/// Null until LoadDocument, LoadInfo or AuthenticatePassword sets it; passed to every
		/// DereferenceObject call in this class.
		/// </summary>
		private PdfSecurityHandler securityHandler;
		/// <summary>
		/// The three bytes that follow the header marker found by ReadHeader; stays null when no
		/// marker is found.
		/// </summary>
		private string version = null;
		private long startXRefOffset = 0;
		/// <summary>
		/// Only the first cross-reference section read sets usesXRefStreams; sections reached later
		/// through /Prev or /XRefStm leave it unchanged.
		/// </summary>
		private bool xrefTypeDetected = false;
		private bool usesXRefStreams = false;
		/// <summary>
		/// ReadXRefs appends trailers in reading order, and reading starts at the last startxref,
		/// so index 0 is the newest; ExpandXRef inserts at index 0. Root, Info, Encrypt and ID are
		/// always read from index 0.
		/// </summary>
		private List<PdfCosDictionary> trailers;
		private PdfCatalog rootCatalog;
		private PdfCosDictionary ocPropertiesDictionary;
		private PdfCosDictionary acroFormDictionary;
		private PdfCosDictionaryContainer documentInfo;
		/// <summary>
		/// Indexed by object number and grown by EnsureXrefCapacity. Slots are filled only while
		/// null, so rows from sections read earlier take precedence over rows from /Prev sections.
		/// An entry of type 'o' holds the number of its containing object stream in Offset.
		/// </summary>
		private PdfXrefEntry[] xRefEntries = null;
		/// <summary>
		/// Filled by the page-tree walks; LoadPages clears it between its two passes so it ends in
		/// document order.
		/// </summary>
		private List<PdfCosDictionaryContainer> pageEntries;
		/// <summary>
		/// Original object numbers of leaf pages in visit order; ContainsPageReference searches it.
		/// </summary>
		private List<long> pageObjectNumbers;
		/// <summary>
		/// Upper bound for LoadPage, FindPage and NormalizePage; set from the root /Count by
		/// GetPages or through PageCount.
		/// </summary>
		private int rootPageCount;
		/// <summary>
		/// Scratch space of 5 * 1024 * 1024 = 5,242,880 bytes, shared by token reads, stream reads
		/// and object-stream parsing.
		/// </summary>
		private byte[] buffer;
		#endregion

		#region Internal constructors

		/// <summary>
		/// Only allocates; nothing is read until LoadDocument.
		/// </summary>
		internal PdfDocumentCloner(Stream stream)
		{
			this.stream = new PdfOffsetSeekingStream(stream);
			this.parser = new PdfCosParser(this.stream);
			this.buffer = new byte[1024 * 1024 * 5];
			this.trailers = new List<PdfCosDictionary>();
			this.pageEntries = new List<PdfCosDictionaryContainer>();
			this.pageObjectNumbers = new List<long>();
		}
		#endregion

		#region Internal properties

		internal PdfCosParser Parser
		{
			get
			{
				return parser;
			}
		}

		internal PdfSecurityHandler SecurityHandler
		{
			get
			{
				return securityHandler;
			}
		}

		internal string Version
		{
			get
			{
				return version;
			}
		}

		internal long StartXRefOffset
		{
			get
			{
				return startXRefOffset;
			}
		}

		internal bool UsesXRefStreams
		{
			get
			{
				return usesXRefStreams;
			}
		}

		internal PdfCatalog Catalog
		{
			get
			{
				return rootCatalog;
			}
		}

		internal PdfCosDictionary OCProperties
		{
			get
			{
				return ocPropertiesDictionary;
			}
		}

		internal PdfCosDictionary AcroForm
		{
			get
			{
				return acroFormDictionary;
			}
		}

		internal PdfCosDictionaryContainer DocumentInfo
		{
			get
			{
				return documentInfo;
			}
		}

		internal PdfXrefEntry[] XRefEntries
		{
			get
			{
				return xRefEntries;
			}
		}

		internal List<PdfCosDictionaryContainer> PageEntries
		{
			get
			{
				return pageEntries;
			}
		}

		internal int PageCount
		{
			get
			{
				return rootPageCount;
			}
			set
			{
				rootPageCount = value;
			}
		}

		/// <summary>
		/// Reads xRefEntries.Length, so it throws NullReferenceException until a cross-reference
		/// section has been loaded.
		/// </summary>
		internal long XRefEntriesCount
		{
			get
			{
				return xRefEntries.Length;
			}
		}
		#endregion

		#region Internal methods

		/// <summary>
		/// Requires at least one trailer. It starts with a null handler so that the Encrypt object
		/// itself is parsed without decryption, then builds the standard handler from it. Finally
		/// it hands that handler to the parser, so that later parses decrypt.
		/// </summary>
		internal void LoadInfo(string masterPassword)
		{
			if (trailers.Count == 0)
			{
				throw new PdfInvalidDataException("PDF file does not contain any trailer objects.");
			}
			PdfCosDictionary encryptDictionary = null;
			this.securityHandler = new PdfNullSecurityHandler();
			// Encrypt may be an indirect reference or a direct dictionary; both forms are
			// accepted.
			var encryptRef = trailers[0][PdfNames.Encrypt] as PdfCosIndirectReference;
			if (encryptRef != null)
			{
				encryptDictionary = DereferenceObject(encryptRef, this.securityHandler, true, "") as PdfCosDictionary;
			}
			else
			{
				encryptDictionary = trailers[0][PdfNames.Encrypt] as PdfCosDictionary;
			}
			if (encryptDictionary != null)
			{
				// Resolves every reference inside the Encrypt dictionary in place, without
				// detaching, before the handler reads it.
				TraverseTrailerObject(encryptDictionary, false, true);
				byte[] fileID = null;
				var idArray = trailers[0][PdfNames.ID] as PdfCosArray;
				if (idArray != null)
				{
					// Only the first ID element is used, and only when the array has at least two
					// elements; otherwise fileID stays null.
					if (idArray.Length > 1)
					{
						fileID = (idArray[0] as PdfCosString).BinaryValue;
					}
				}
				// From here on the parser decrypts with this handler; objects already cached in
				// xRefEntries are not reparsed.
				this.securityHandler = PdfStandardSecurityHandler.Create(encryptDictionary, fileID, masterPassword);
				this.parser.SecurityHandler = this.securityHandler;
			}
		}

		/// <summary>
		/// Checks a password without changing the parser's handler. passwordType 1 tests it as the
		/// user password and 2 as the owner password. Any other value, or a file with no Encrypt
		/// entry, returns true.
		/// </summary>
		internal bool AuthenticatePassword(string masterPassword, int passwordType)
		{
			bool result = true;
			this.securityHandler = new PdfNullSecurityHandler();
			var encryptRef = trailers[0][PdfNames.Encrypt] as PdfCosIndirectReference;
			PdfCosDictionaryContainer encryptDictionary = null;
			if (encryptRef != null)
			{
				encryptDictionary = DereferenceObject(encryptRef, this.securityHandler, true, "") as PdfCosDictionaryContainer;
			}
			else if (trailers[0][PdfNames.Encrypt] is PdfCosDictionary directEncrypt)
			{
				// A direct dictionary that is not already a container is wrapped so that
				// TraverseTrailerObject and the handler factory get the same type as in the
				// indirect case.
				encryptDictionary = directEncrypt as PdfCosDictionaryContainer ?? new PdfCosDictionaryContainer(directEncrypt);
			}
				if (encryptDictionary != null)
				{
					TraverseTrailerObject(encryptDictionary, false, true);
					byte[] fileID = null;
					var idArray = trailers[0][PdfNames.ID] as PdfCosArray;
					if (idArray != null)
					{
						if (idArray.Length > 1)
						{
							fileID = (idArray[0] as PdfCosString).BinaryValue;
						}
					}
					byte[] userHash;
					byte[] ownerHash;
					byte[] encryptionKey;
					byte[] userKey;
					byte[] ownerKey;
					// Derives hashes and keys from the password; only userHash and ownerHash are
					// passed to the authentication call below.
					this.securityHandler = PdfStandardSecurityHandler.GenerateSecurityProperties(encryptDictionary, fileID, masterPassword, out userHash, out ownerHash, out encryptionKey, out userKey, out ownerKey);
					switch (passwordType)
					{
						case 1:
							result = (this.securityHandler as PdfStandardSecurityHandler).AuthenticateUserPassword(userHash, ownerHash);
							break;
						case 2:
							result = (this.securityHandler as PdfStandardSecurityHandler).AuthenticateOwnerPassword(userHash, ownerHash);
							break;
					}
				}
			return result;
		}

		/// <summary>
		/// Requires the trailer's /Root to be an indirect reference whose target parses as a
		/// container; a direct root dictionary throws.
		/// </summary>
		internal void LoadRoot()
		{
			var rootRef = this.trailers[0][PdfNames.Root] as PdfCosIndirectReference;
			if (rootRef == null)
			{
				throw new PdfInvalidDataException("Root entry is missing in file trailer.");
			}
			var root = DereferenceObject(rootRef, this.securityHandler, true, "") as PdfCosDictionaryContainer;
			if (root == null)
			{
				throw new PdfInvalidDataException("Root object is missing in Pdf file.");
			}
			// Wraps the root in a PdfCatalog and copies its object number and file offset, so the
			// catalog can stand in for the parsed object.
			rootCatalog = new PdfCatalog(root);
			rootCatalog.ObjectNumber = root.ObjectNumber;
			rootCatalog.OriginalObjectNumber = root.ObjectNumber;
			rootCatalog.FileOffset = root.FileOffset;
			// Puts the catalog back into the cache, so that later dereferences of the root object
			// number return this same instance.
			xRefEntries[root.ObjectNumber].ReferencedObject = rootCatalog;
		}

		/// <summary>
		/// Resolves /OCProperties and its default configuration /D. It then resolves the /ON, /OFF
		/// and /Locked arrays, writing each resolved value back into its owner so later readers see
		/// direct objects. An /OCProperties dictionary reached through a reference is kept in the
		/// field but not written back into the catalog.
		/// </summary>
		internal void LoadOCProperties()
		{
			ocPropertiesDictionary = this.rootCatalog[PdfNames.OCProperties] as PdfCosDictionary;
			if (ocPropertiesDictionary == null)
			{
				var ocPropertiesRef = this.rootCatalog[PdfNames.OCProperties] as PdfCosIndirectReference;
				if (ocPropertiesRef != null)
				{
					ocPropertiesDictionary = DereferenceObject(ocPropertiesRef, this.securityHandler, true, "") as PdfCosDictionary;
				}
			}
			if (ocPropertiesDictionary != null)
			{
				var defaultConfig = ocPropertiesDictionary[PdfNames.D] as PdfCosDictionary;
				if (defaultConfig == null)
				{
					var defaultConfigRef = ocPropertiesDictionary[PdfNames.D] as PdfCosIndirectReference;
					if (defaultConfigRef != null)
					{
						defaultConfig = DereferenceObject(defaultConfigRef, this.securityHandler, true, "") as PdfCosDictionary;
						if (defaultConfig != null)
						{
							// Replaces the reference with the resolved dictionary, so the ON, OFF
							// and Locked lookups below and later readers of /D see it directly.
							ocPropertiesDictionary[PdfNames.D] = defaultConfig;
						}
					}
				}

				if (defaultConfig != null)
				{
					var onArray = defaultConfig[PdfNames.ON] as PdfCosArray;
					if (onArray == null)
					{
						var onRef = defaultConfig[PdfNames.ON] as PdfCosIndirectReference;
						if (onRef != null)
						{
							onArray = DereferenceObject(onRef, this.securityHandler, true, "") as PdfCosArray;
							if (onArray != null)
							{
								defaultConfig[PdfNames.ON] = onArray;
							}
						}
					}

					var offArray = defaultConfig[PdfNames.OFF] as PdfCosArray;
					if (offArray == null)
					{
						var offRef = defaultConfig[PdfNames.OFF] as PdfCosIndirectReference;
						if (offRef != null)
						{
							offArray = DereferenceObject(offRef, this.securityHandler, true, "") as PdfCosArray;
							if (offArray != null)
							{
								defaultConfig[PdfNames.OFF] = offArray;
							}
						}
					}

					var lockedArray = defaultConfig[PdfNames.Locked] as PdfCosArray;
					if (lockedArray == null)
					{
						var lockedRef = defaultConfig[PdfNames.Locked] as PdfCosIndirectReference;
						if (lockedRef != null)
						{
							lockedArray = DereferenceObject(lockedRef, this.securityHandler, true, "") as PdfCosArray;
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
		/// Same pattern as LoadOCProperties, for /AcroForm, its /DR and the /Font dictionary inside
		/// it. The fonts are then traversed, so every reference below them is resolved.
		/// </summary>
		internal void ResolveAcroForm()
		{
			acroFormDictionary = this.rootCatalog[PdfNames.AcroForm] as PdfCosDictionary;
			if (acroFormDictionary == null)
			{
				var acroFormRef = this.rootCatalog[PdfNames.AcroForm] as PdfCosIndirectReference;
				if (acroFormRef != null)
				{
					acroFormDictionary = DereferenceObject(acroFormRef, this.securityHandler, true, "") as PdfCosDictionary;
				}
			}
			if (acroFormDictionary != null)
			{
				// A /DR that is neither a dictionary nor a reference leaves dr null, and the font
				// step is skipped.
				var dr = acroFormDictionary[PdfNames.DR] as PdfCosDictionary;
				if (dr == null)
				{
					var drRef = acroFormDictionary[PdfNames.DR] as PdfCosIndirectReference;
					if (drRef != null)
					{
						dr = DereferenceObject(drRef, this.securityHandler, true, "") as PdfCosDictionary;
						if (dr != null)
						{
							acroFormDictionary[PdfNames.DR] = dr;
						}
					}
				}

				if (dr != null)
				{
					var fonts = dr[PdfNames.Font] as PdfCosDictionary;
					if (fonts == null)
					{
						var fontsRef = dr[PdfNames.Font] as PdfCosIndirectReference;
						if (fontsRef != null)
						{
							fonts = DereferenceObject(fontsRef, this.securityHandler, true, "") as PdfCosDictionary;
							if (fonts != null)
							{
								dr[PdfNames.Font] = fonts;
							}
						}
					}

					if (fonts != null)
					{
						// Resolves references under the font dictionary without detaching
						// (detachObjects false) and with decryption on.
						TraverseTrailerObject(fonts, false, true);
					}
				}
			}
		}

		/// <summary>
		/// Only an indirect /Info is loaded; a direct dictionary, or a target that does not parse
		/// as a container, leaves documentInfo null.
		/// </summary>
		internal void LoadInfoDictionary()
		{
			var infoRef = this.trailers[0][PdfNames.Info] as PdfCosIndirectReference;
			if (infoRef != null)
			{
				this.documentInfo = DereferenceObject(infoRef, this.securityHandler, true, "") as PdfCosDictionaryContainer;
			}
		}

		/// <summary>
		/// Needs GetPages to have run first, because it reads /Pages as a dictionary; a reference
		/// there gives null and the traversal throws. Two passes: the first resolves kids and sets
		/// Parent back-links, the second collects leaves.
		/// </summary>
		internal void LoadPages()
		{
			var pages = this.rootCatalog[PdfNames.Pages] as PdfCosDictionary;
			TraversePageTreeNode(pages);
			// The first pass can add entries for nodes whose kid count matches /Count; clearing
			// leaves only the ordered leaves from VisitPageTreeNode.
			this.pageEntries.Clear();
			VisitPageTreeNode(pages);
		}

		/// <summary>
		/// Resolves the catalog's /Pages reference and stores the result in the catalog in place of
		/// the reference, which the page-tree walkers need. It also sets rootPageCount.
		/// </summary>
		internal PdfCosDictionary GetPages()
		{
			var pagesRef = this.rootCatalog[PdfNames.Pages] as PdfCosIndirectReference;
			if (pagesRef == null)
			{
				throw new PdfInvalidDataException("Pages entry is missing in document catalog.");
			}
			PdfCosDictionaryContainer pages = null;
			PdfCosObject maybePages = DereferenceObject(pagesRef, this.securityHandler, true, "");
			// A Dictionary result is a plain dictionary; a Cos result is already a container with
			// object numbers. Anything else is rejected.
			if (maybePages == null || (maybePages.Type != PdfCosObjectType.Dictionary && maybePages.Type != PdfCosObjectType.Cos))
			{
				throw new PdfInvalidDataException("Pages object is missing in Pdf file.");
			}
			// A plain dictionary is wrapped and given the reference's object number, so it keeps
			// its identity like a parsed container.
			if (maybePages.Type == PdfCosObjectType.Dictionary)
			{
				pages = new PdfCosDictionaryContainer(maybePages as PdfCosDictionary);
				pages.ObjectNumber = pagesRef.ObjectNumber;
				pages.OriginalObjectNumber = pagesRef.ObjectNumber;
			}
			else
			{
				pages = maybePages as PdfCosDictionaryContainer;
			}
			this.rootCatalog[PdfNames.Pages] = pages;
			if (pages[PdfNames.Count] != null)
			{
				if (pages[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
				{
					var maybeInt = DereferenceObject(pages[PdfNames.Count] as PdfCosIndirectReference, this.securityHandler, true, "");
					pages[PdfNames.Count] = maybeInt;
				}
			}
			// An absent or unreadable /Count yields 0, which makes every page index out of range
			// for LoadPage and FindPage.
			this.rootPageCount = pages.ContainsCountKey("/Count", 0);
			return pages;
		}

		/// <summary>
		/// Walks the tree recursively. A temporary /Visited key guards against cycles, since a node
		/// already on the recursion path returns at once.
		/// </summary>
		private void TraversePageTreeNode(PdfCosDictionary pageNode)
		{
			// A cycle in /Kids returns here instead of recursing without end.
			if (pageNode["/Visited"] != null)
			{
				return;
			}
			pageNode["/Visited"] = PdfCosNull.Instance;
			PdfCosArray kids = pageNode[PdfNames.Kids] as PdfCosArray;
			if (kids == null)
			{
				var refKids = pageNode[PdfNames.Kids] as PdfCosIndirectReference;
				if (refKids != null)
				{
					kids = DereferenceObject(refKids, this.securityHandler, true, "") as PdfCosArray;
				}
			}
			int count = pageNode.ContainsCountKey("/Count", 0);
			if (kids != null)
			{
				// When the number of kids differs from /Count, the node is treated as an
				// intermediate node and its referenced kids are resolved and recursed into. When
				// they match, the kids are taken as pages and registered, but only those that are
				// already dictionaries. Example: /Count 5 with two kids recurses into both; /Count
				// 2 with two kids registers them directly.
				if (kids.Length != count)
				{
					for (int i = 0; i < kids.Length; i++)
					{
						var kidCollectionReference = kids[i] as PdfCosIndirectReference;
						if (kidCollectionReference != null)
						{
							var kidCollection = DereferenceObject(kidCollectionReference, this.securityHandler, true, "") as PdfCosDictionary;
							if (kidCollection != null)
							{
								// The Parent link becomes the live parent dictionary, which
								// VisitPageTreeNode and the inheritance walkers in NormalizePages
								// follow.
								kidCollection[PdfNames.Parent] = pageNode;
								kids[i] = kidCollection;
								TraversePageTreeNode(kidCollection);
							}
						}
					}
					// Replacing references with resolved kids is not meant to show as a change, so
					// the flag is reset.
					kids.IsModified = false;
				}
				else
				{
					// Kids that are still references are skipped in this branch; VisitPageTreeNode
					// resolves them later.
					for (int i = 0; i < kids.Length; i++)
					{
						var kidCollection = kids[i] as PdfCosDictionary;
						if (kidCollection != null)
						{
							kidCollection[PdfNames.Parent] = pageNode;
							var kidDictionaryCollection = kidCollection as PdfCosDictionaryContainer;
							if (kidDictionaryCollection == null)
							{
								kidDictionaryCollection = new PdfCosDictionaryContainer(kidCollection);
							}
							this.pageEntries.Add(kidDictionaryCollection);
						}
					}
				}
			}

			// The marker is removed on the way out, and the flag set by adding it is cleared.
			pageNode.RemoveKey("/Visited");
			pageNode.IsModified = false;
		}

		/// <summary>
		/// Depth-first walk that appends leaves to pageEntries and pageObjectNumbers in document
		/// order. Kids that cannot be resolved to a dictionary are removed, and /Count is lowered
		/// on this node and on every ancestor.
		/// </summary>
		internal void VisitPageTreeNode(PdfCosDictionary pageNode)
		{
			if (pageNode["/Visited"] != null)
			{
				return;
			}
			bool isModified = false;
			pageNode["/Visited"] = PdfCosNull.Instance;
			var kids = pageNode[PdfNames.Kids] as PdfCosArray;
			if (kids == null)
			{
				var refKids = pageNode[PdfNames.Kids] as PdfCosIndirectReference;
				if (refKids != null)
				{
					kids = DereferenceObject(refKids, this.securityHandler, true, "") as PdfCosArray;
				}
			}
			// Replaces an indirect Parent with its resolved object, so the upward /Count walk
			// below can follow Parent as a dictionary.
			var parentRef = pageNode[PdfNames.Parent] as PdfCosIndirectReference;
			if (parentRef != null)
			{
				pageNode[PdfNames.Parent] = DereferenceObject(parentRef, this.securityHandler, true, "");
			}
			if (kids != null)
			{
				for (int i = 0; i < kids.Length; i++)
				{
					var kid = kids[i] as PdfCosDictionary;
					if (kid == null)
					{
						var kidRef = kids[i] as PdfCosIndirectReference;
						if (kidRef != null)
						{
							kid = DereferenceObject(kidRef, this.securityHandler, true, "") as PdfCosDictionary;
						}
					}
					// Resolved kids are written back before recursing, so the tree ends up holding
					// dictionaries rather than references.
					if (kid != null)
					{
						kids[i] = kid;
						VisitPageTreeNode(kid);
					}
					else
					{
						// The kid is dropped, and i is stepped back so the element that moved into
						// slot i is not skipped.
						kids.RemoveAt(i);
						i--;
						PdfCosDictionary node = pageNode;
						PdfCosDictionary parentNode = pageNode;
						// Walks from this node up through Parent, which may be a dictionary or a
						// reference, lowering each non-zero /Count by one. Example: with /Count 4
						// here and /Count 10 at the root, they become 3 and 9. The walk ends when
						// a node has no resolvable Parent.
						for (; node != null; node = parentNode)
						{
							int count = node.ContainsCountKey(PdfNames.Count, 0);
							if (count != 0)
							{
								count--;
								node[PdfNames.Count] = new PdfCosNumber(count);
							}
							parentNode = node[PdfNames.Parent] as PdfCosDictionary;
							if (parentNode == null)
							{
								var parentNodeRef = node[PdfNames.Parent] as PdfCosIndirectReference;
								if (parentNodeRef != null)
								{
									parentNode = DereferenceObject(parentNodeRef, this.securityHandler, true, "") as PdfCosDictionary;
								}
							}
						}
					}
				}
				kids.IsModified = false;
			}
			else
			{
				// A leaf without a container is wrapped. The wrapper replaces the original in the
				// parent's /Kids when the parent is a container that holds it, and the node is
				// then reported as modified.
				var page = pageNode as PdfCosDictionaryContainer;
				if (page == null)
				{
					page = new PdfCosDictionaryContainer(pageNode);
					var parent = page[PdfNames.Parent] as PdfCosDictionaryContainer;
					if (parent != null)
					{
						var parentKids = parent[PdfNames.Kids] as PdfCosArray;
						if (parentKids != null)
						{
							// The position is found by comparing against the unwrapped node, so
							// the slot that held it receives the wrapper.
							int pageIndex = parentKids.IndexOf(pageNode);
							if (pageIndex != -1)
							{
								parentKids[pageIndex] = page;
								page.RemoveKey("/Visited");
								isModified = true;
							}
						}
					}
				}
				this.pageEntries.Add(page);
				// Recorded even for wrappers created just above, using whatever original number
				// the wrapper carries.
				this.pageObjectNumbers.Add(page.OriginalObjectNumber);
			}
			pageNode.RemoveKey("/Visited");
			// The flag is true only when a wrapper replaced this node in its parent's /Kids.
			pageNode.IsModified = isModified;
		}

		/// <summary>
		/// Starts at the catalog's /Pages, which must already be a dictionary, as GetPages leaves
		/// it.
		/// </summary>
		internal void CollectPageObjectNumbers()
		{
			var pagesNode = rootCatalog[PdfNames.Pages] as PdfCosDictionary;
			CollectPageObjectNumbers(pagesNode);
		}

		/// <summary>
		/// Each resolved kid goes to VisitPageTreeNode, which also appends to pageEntries. Only a
		/// /Pages node with no /Kids adds its own number here.
		/// </summary>
		private void CollectPageObjectNumbers(PdfCosDictionary pageNode)
		{
			if (pageNode["/Visited"] != null)
			{
				return;
			}
			pageNode["/Visited"] = PdfCosNull.Instance;
			var kids = pageNode[PdfNames.Kids] as PdfCosArray;
			if (kids == null)
			{
				var refKids = pageNode[PdfNames.Kids] as PdfCosIndirectReference;
				if (refKids != null)
				{
					kids = DereferenceObject(refKids, this.securityHandler, true, "") as PdfCosArray;
				}
			}
			if (kids != null)
			{
				for (int i = 0; i < kids.Length; i++)
				{
					var collectionPdf = kids[i] as PdfCosDictionary;
					if (collectionPdf == null)
					{
						var collectionPdfRef = kids[i] as PdfCosIndirectReference;
						if (collectionPdfRef != null)
						{
							collectionPdf = DereferenceObject(collectionPdfRef, this.securityHandler, true, "") as PdfCosDictionary;
						}
					}

					if (collectionPdf != null)
					{
						kids[i] = collectionPdf;
						VisitPageTreeNode(collectionPdf);
					}
				}
				kids.IsModified = false;
			}
			else
			{
				// Uses an `as` cast, so a leaf that is not a container throws
				// NullReferenceException at this point.
				this.pageObjectNumbers.Add((pageNode as PdfCosDictionaryContainer).OriginalObjectNumber);
			}
			pageNode.RemoveKey("/Visited");
			pageNode.IsModified = false;
		}

		/// <summary>
		/// Parses every entry not yet cached, in object-number order, so later code can rely on a
		/// complete cache.
		/// </summary>
		internal void LoadAllObjects()
		{
			for (int i = 0; i < this.xRefEntries.Length; i++)
			{
				var xref = xRefEntries[i];
				if (xref != null && xref.ReferencedObject == null)
				{
					switch (xref.Type)
					{
						// Stream bodies that the parser could not read inline, because /Length is
						// indirect, are read here once the length is resolved. A direct /Length
						// with no inline data is left as it is.
						case 'n':
							{
								stream.Seek(xref.Offset, SeekOrigin.Begin);
								xref.ReferencedObject = parser.CreateCosObjectFromStream(buffer, true, "");
								var xrefObject = xref.ReferencedObject as PdfCosStream;
								// StreamOffset > 0 means the parser found the stream keyword and
								// recorded where the data starts.
								if (xrefObject != null && xrefObject.StreamOffset > 0 && xrefObject.InternalStream == null)
								{
									var streamLengthRef = xrefObject[PdfNames.Length] as PdfCosIndirectReference;
									if (streamLengthRef != null)
									{
										var streamLength = DereferenceObject(streamLengthRef, this.securityHandler, true, "") as PdfCosNumber;
										if (streamLength == null)
										{
											// Fallback when the length reference does not resolve
											// to a number: width * height * 3. Example: /Width 100
											// and /Height 50 give 15,000 bytes.
											int width = xrefObject.ContainsCountKey(PdfNames.Width, 0);
											int height = xrefObject.ContainsCountKey(PdfNames.Height, 0);

											streamLength = new PdfCosNumber(width * height * 3);
										}
										stream.Seek(xrefObject.StreamOffset, SeekOrigin.Begin);
										int length = (int)streamLength.Value;
										xrefObject.InternalStream = parser.ReadStreamData(length, (int)xrefObject.ObjectNumber, (int)xrefObject.GenerationNumber, this.securityHandler, buffer);
									}
								}
								break;
							}
						// For a compressed entry, Offset holds the object number of the containing
						// stream. Expanding that stream fills every entry that still points to it,
						// including this one.
						case 'o':
							{
								var streamRef = new PdfCosIndirectReference((int)xref.Offset, 0);
								var objectStream = DereferenceObject(streamRef, this.securityHandler, true, "") as PdfCosStream;
								if (objectStream != null)
								{
									this.CacheObjectStreamOffsets(objectStream, i);
								}
								break;
							}
						// Free entries are cached as the shared null object, so they are not
						// visited again.
						case 'f':
							{
								xref.ReferencedObject = PdfCosNull.Instance;
								break;
							}
					}
				}
			}
		}

		/// <summary>
		/// Same walk as LoadAllObjects, but it collects stream objects that are missing data, keyed
		/// by entry index. Object streams are read eagerly when their /Length is indirect. Whatever
		/// is still collected at the end is handed to ReadXRefStreams, which works out lengths from
		/// the positions of neighbouring objects.
		/// </summary>
		internal void RemoveIncrementalUpdatesData()
		{
			var streamsWithoutData = new Dictionary<int, PdfCosStream>();

			for (int i = 0; i < this.xRefEntries.Length; i++)
			{
				var xref = xRefEntries[i];
				if (xref != null && xref.ReferencedObject == null)
				{
					switch (xref.Type)
					{
						case 'n':
							{
								stream.Seek(xref.Offset, SeekOrigin.Begin);
								xref.ReferencedObject = parser.CreateCosObjectFromStream(buffer, true, "");
								var xrefObject = xref.ReferencedObject as PdfCosStream;
								// Both a missing body and an empty one count as missing data.
								if (xrefObject != null && xrefObject.StreamOffset > 0)
								{
									if (xrefObject.InternalStream == null || xrefObject.InternalStream.Length == 0)
									{
										streamsWithoutData[i] = xrefObject;
									}
								}
								break;
							}
						case 'o':
							{
								var streamRef = new PdfCosIndirectReference((int)xref.Offset, 0);
								var objectStream = DereferenceObject(streamRef, this.securityHandler, true, "") as PdfCosStream;
								if (objectStream != null)
								{
									if (objectStream.InternalStream == null)
									{
										var streamLengthRef = objectStream[PdfNames.Length] as PdfCosIndirectReference;
										if (streamLengthRef != null)
										{
											var streamLength = DereferenceObject(streamLengthRef, this.securityHandler, true, "") as PdfCosNumber;
											if (streamLength != null)
											{
												stream.Seek(objectStream.StreamOffset, SeekOrigin.Begin);
												int length = (int)streamLength.Value;
												objectStream.InternalStream = parser.ReadStreamData(length, (int)objectStream.ObjectNumber, (int)objectStream.GenerationNumber, this.securityHandler, buffer);
												// An object stream read here is dropped from the
												// pending set by its original object number.
												streamsWithoutData.Remove((int)objectStream.OriginalObjectNumber);
											}
										}
									}
									if (objectStream.InternalStream != null)
									{
										this.CacheObjectStreamOffsets(objectStream, i);
									}
								}
								break;
							}
						case 'f':
							{
								xref.ReferencedObject = PdfCosNull.Instance;
								break;
							}
					}
				}
			}

			// Runs after the loop, so every offset is already in xRefEntries when
			// CreateSortedXRefOffsets needs it.
			if (streamsWithoutData.Count > 0)
			{
				ReadXRefStreams(streamsWithoutData);
			}
		}

		/// <summary>
		/// Reads stream bodies whose length is missing or suspect, using the gap to the next
		/// object's offset as a bound. Each key is an xRefEntries index and each value the stream
		/// object parsed at that entry.
		/// </summary>
		private void ReadXRefStreams(Dictionary<int, PdfCosStream> xRefStreams)
		{
			long[] sortedXREfOffsets = CreateSortedXRefOffsets();
			using (var subTrailerEnumerator = xRefStreams.GetEnumerator())
			{
				while (subTrailerEnumerator.MoveNext())
				{
					var item = subTrailerEnumerator.Current;
					var xrefStream = item.Value;
					// Image streams are excluded from the estimated-length trimming below.
					string streamTypeName = xrefStream.GetKeyValueAsString("/Subtype", "");
					PdfCosNumber length = null;
					PdfCosIndirectReference lengthRef = xrefStream[PdfNames.Length] as PdfCosIndirectReference;
					if (lengthRef != null)
					{
						length = DereferenceObject(lengthRef, this.securityHandler, true, "") as PdfCosNumber;
					}
					else
					{
						length = xrefStream[PdfNames.Length] as PdfCosNumber;
					}
					if (length == null)
					{
						length = new PdfCosNumber(0);
					}
					bool lengthEstimated = false;
					stream.Seek(xrefStream.StreamOffset, SeekOrigin.Begin);
					// A missing or unresolvable /Length counts as 0, which makes the next-object
					// gap the length.
					int streamLength = (int)length.Value;
					int nextObjectStartOffset = 0;
					long xrefOffset = xRefEntries[item.Key].Offset;
					// The sorted offsets give the next object that starts after this one;
					// duplicate equal offsets are skipped first.
					int nextStreamOffsetIdx = Array.IndexOf(sortedXREfOffsets, xrefOffset);
					if (nextStreamOffsetIdx != -1)
					{
						// Moves past every entry with the same offset, including this object's
						// own.
						for (; nextStreamOffsetIdx < sortedXREfOffsets.Length && sortedXREfOffsets[nextStreamOffsetIdx] == xrefOffset; nextStreamOffsetIdx++) ;
						if (nextStreamOffsetIdx == sortedXREfOffsets.Length)
						{
							nextObjectStartOffset = (int)(this.parser.BaseStream.Length - xrefStream.StreamOffset);
						}
						else
						{
							nextObjectStartOffset = (int)(sortedXREfOffsets[nextStreamOffsetIdx] - xrefStream.StreamOffset);
						}

						// With no usable /Length, the whole gap up to the next object, or to the
						// end of the file, is taken as the length.
						if (streamLength == 0)
						{
							streamLength = nextObjectStartOffset;
							lengthEstimated = true;
						}
					}
					// Estimated lengths for non-image streams are read raw and trimmed at the last
					// endstream marker below.
					bool fix = streamTypeName != "/Image" && lengthEstimated;
					if (streamLength > 0)
					{
						// Subtracts the 18 characters of the newline, endobj and endstream text
						// from the gap.
						nextObjectStartOffset -= "\nendobj\nendstream\n".Length;
						// A declared length more than 8 bytes shorter than the gap is replaced by
						// the gap. Example: data at 1000, next object at 1600 and /Length 100 give
						// a gap of 600 - 18 = 582, which exceeds 108, so 582 bytes are read. A
						// /Length of 580 would be kept.
						if (nextObjectStartOffset > streamLength + 8)
						{
							fix = true;
							streamLength = nextObjectStartOffset;
						}
						// With no neighbour found the gap is -18 and not zero, so the declared
						// length is read as normal.
						if (nextObjectStartOffset != 0)
						{
							if (fix == true)
							{
								// Read with a null handler so the bytes stay raw while the
								// endstream marker is searched for; decryption happens afterwards.
								xrefStream.InternalStream = parser.ReadStreamData(streamLength, (int)xrefStream.ObjectNumber, (int)xrefStream.GenerationNumber, new PdfNullSecurityHandler(), buffer);
								byte[] endstreammarker = new byte[] { (byte)'e', (byte)'n', (byte)'d', (byte)'s', (byte)'t', (byte)'r', (byte)'e', (byte)'a', (byte)'m' };
								byte[] temp = new byte[endstreammarker.Length];
								if (xrefStream.InternalStream.Length > endstreammarker.Length)
								{
									long i = xrefStream.InternalStream.Length - endstreammarker.Length;

									// Searches backwards for the marker. Position 0 is never
									// tested, so a marker found only at the start counts as not
									// found.
									for (; i > 0; i--)
									{
										xrefStream.InternalStream.Position = i;
										xrefStream.InternalStream.Read(temp, 0, temp.Length);
										if (ArrayExtensions.ArrayEqual(endstreammarker, 0, temp, 0, endstreammarker.Length))
										{
											break;
										}
									}
									// A match truncates the data just before the marker.
									if (i > 0)
									{
										xrefStream.InternalStream.SetLength(i);
									}
									else
									{
										// With no marker, data of up to 21 bytes is emptied and
										// longer data is kept whole.
										if (xrefStream.InternalStream.Length <= 21)
										{
											xrefStream.InternalStream.SetLength(0);
										}
									}
								}
								else
								{
									xrefStream.InternalStream.SetLength(0);
								}
								// Only non-empty data is decrypted, with the object's own number
								// and generation.
								if (xrefStream.InternalStream.Length > 0 && !(this.securityHandler is PdfNullSecurityHandler))
								{
									xrefStream.InternalStream = this.securityHandler.DecryptStream(xrefStream.InternalStream, (int)xrefStream.ObjectNumber, (int)xrefStream.GenerationNumber) as PdfStream;
								}
							}
							else
							{
								xrefStream.InternalStream = parser.ReadStreamData(streamLength, (int)xrefStream.ObjectNumber, (int)xrefStream.GenerationNumber, this.securityHandler, buffer);
							}
						}
						else
						{
							xrefStream.InternalStream = new PdfBlockStream();
						}
					}
					else
					{
						xrefStream.InternalStream = new PdfBlockStream();
					}
				}
			}
		}

		/// <summary>
		/// Every non-null entry adds its Offset whatever its type, and null slots add 0, so the
		/// sorted array begins with zeros.
		/// </summary>
		private long[] CreateSortedXRefOffsets()
		{
			long[] result = new long[xRefEntries.Length];
			for (int i = 0; i < xRefEntries.Length; i++)
			{
				if (xRefEntries[i] != null)
				{
					result[i] = this.xRefEntries[i].Offset;
				}
			}
			Array.Sort(result);
			return result;
		}

		/// <summary>
		/// Looks for the key first in the catalog and then in /Names, resolving /Names and writing
		/// it back when needed. A resolved value is stored in whichever dictionary held it, and
		/// containers, dictionaries and arrays are traversed without detaching.
		/// </summary>
		internal void LoadCatalogEntry(string key)
		{
			PdfCosDictionary owner = rootCatalog;
			PdfCosObject entry = owner[key];
			if (entry == null)
			{
				// Reached only when the catalog has no entry for the key.
				var names = rootCatalog[PdfNames.Names] as PdfCosDictionary;
				if (names == null)
				{
					var namesRef = rootCatalog[PdfNames.Names] as PdfCosIndirectReference;
					if (namesRef != null)
					{
						names = DereferenceObject(namesRef, this.securityHandler, true, "") as PdfCosDictionary;
						if (names != null)
						{
							rootCatalog[PdfNames.Names] = names;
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
					entry = DereferenceObject(entry as PdfCosIndirectReference, this.securityHandler, true, "");
				}
			}
			if (entry != null)
			{
				// Written back to the owner where it was found, so the entry now holds the
				// resolved object instead of a reference.
				owner[key] = entry;
				if (entry.Type == PdfCosObjectType.Cos || entry.Type == PdfCosObjectType.Dictionary || entry.Type == PdfCosObjectType.Array)
				{
					TraverseTrailerObject(entry, false, true);
				}
			}
		}

		/// <summary>
		/// Returns the outline root with every reference below it resolved and detached, or null
		/// when /Outlines is absent or cannot be resolved. An outline root reached through a
		/// reference is not written back into the catalog.
		/// </summary>
		internal PdfCosDictionary LoadOutlines()
		{
			// Resolves page-tree kids and Parent links first. TraverseTrailerObject keeps
			// references to /Page and /Pages containers, so destinations keep pointing at the page
			// tree instead of copying it.
			TraversePageTreeNode(rootCatalog[PdfNames.Pages] as PdfCosDictionary);
			var outlines = rootCatalog[PdfNames.Outlines] as PdfCosDictionary;
			if (outlines == null)
			{
				var outlinesRef = rootCatalog[PdfNames.Outlines] as PdfCosIndirectReference;
				if (outlinesRef != null)
				{
					outlines = DereferenceObject(outlinesRef, this.securityHandler, true, "") as PdfCosDictionary;
				}
			}
			if (outlines != null)
			{
				// detachObjects true clears the object number of every container reached and marks
				// it modified.
				TraverseTrailerObject(outlines, true, true);
			}
			return outlines;
		}

		/// <summary>
		/// Shared by the JavaScript, embedded-file and destination loaders; the resolved /Names
		/// replaces its reference in the catalog.
		/// </summary>
		private PdfCosDictionary LoadNamesDictionary()
		{
			var names = rootCatalog[PdfNames.Names] as PdfCosDictionary;
			if (names == null)
			{
				var namesRef = rootCatalog[PdfNames.Names] as PdfCosIndirectReference;
				if (namesRef != null)
				{
					names = DereferenceObject(namesRef, this.securityHandler, true, "") as PdfCosDictionary;
					if (names != null)
					{
						rootCatalog[PdfNames.Names] = names;
					}
				}
			}
			return names;
		}

		internal void LoadJavaScript()
		{
			var names = LoadNamesDictionary();
			if (names != null)
			{
				var javaScript = names[PdfNames.JavaScript] as PdfCosDictionary;
				if (javaScript == null)
				{
					var javaScriptRef = names[PdfNames.JavaScript] as PdfCosIndirectReference;
					if (javaScriptRef != null)
					{
						javaScript = DereferenceObject(javaScriptRef, this.securityHandler, true, "") as PdfCosDictionary;
					}
				}
				if (javaScript != null)
				{
					names[PdfNames.JavaScript] = javaScript;
					TraverseTrailerObject(javaScript, true, true);
				}
			}
		}

		/// <summary>
		/// decryptStreamsAndStrings applies only while the embedded-file tree is traversed; the
		/// tree root itself is always resolved with decryption.
		/// </summary>
		internal void LoadEmbeddedFiles(bool decryptStreamsAndStrings)
		{
			var names = LoadNamesDictionary();
			if (names != null)
			{
				var embeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
				if (embeddedFiles == null)
				{
					var embeddedFilesRef = names[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
					if (embeddedFilesRef != null)
					{
						embeddedFiles = DereferenceObject(embeddedFilesRef, this.securityHandler, true, "") as PdfCosDictionary;
					}
				}
				if (embeddedFiles != null)
				{
					names[PdfNames.EmbeddedFiles] = embeddedFiles;
					TraverseTrailerObject(embeddedFiles, true, decryptStreamsAndStrings);
				}
			}
		}

		internal void LoadDestinations()
		{
			var names = LoadNamesDictionary();
			if (names != null)
			{
				var dests = names[PdfNames.Dests] as PdfCosDictionary;
				if (dests == null)
				{
					var destsRef = names[PdfNames.Dests] as PdfCosIndirectReference;
					if (destsRef != null)
					{
						dests = DereferenceObject(destsRef, this.securityHandler, true, "") as PdfCosDictionary;
					}
				}
				if (dests != null)
				{
					names[PdfNames.Dests] = dests;
					TraverseTrailerObject(dests, true, true);
				}
			}
		}

		/// <summary>
		/// pageNumber is zero-based and must be below rootPageCount. Keys is an array
		/// (DecryptDictionary indexes it with Length), so the values can be replaced inside the
		/// loop.
		/// </summary>
		internal PdfCosDictionary LoadPage(int pageNumber, bool loadAnnotations, bool loadContents)
		{
			if (pageNumber < 0 || pageNumber >= rootPageCount)
			{
				throw new ArgumentOutOfRangeException("pageNumber");
			}
			PdfCosDictionary page = FindPage(pageNumber);
			// Keys other than the four named cases only have indirect values resolved, which
			// includes /Parent.
			foreach (string key in page.Keys)
			{
				switch (key)
				{
					case "/Annots":
						{
							if (loadAnnotations)
							{
								TraverseTrailerObject(page[PdfNames.Annots], false, true);
							}
							break;
						}
					// A single content stream is turned into a one-element array that holds the
					// original reference, and an indirect array is inlined. In both cases the
					// cache entry for that object number is cleared, so a later dereference parses
					// the object again.
					case "/Contents":
						{
							if (loadContents)
							{
								var contents = page[PdfNames.Contents];
								if (contents.Type == PdfCosObjectType.IndirectReference)
								{
									var contentsRef = contents as PdfCosIndirectReference;
									long contentsObjectNumber = contentsRef.ObjectNumber;
									contents = DereferenceObject(contentsRef, this.securityHandler, true, "");
									// Assumes the dereference succeeded; a null result throws at
									// the Type access.
									if (contents.Type == PdfCosObjectType.Cos)
									{
										xRefEntries[contentsObjectNumber].ReferencedObject = null;
										var contentsArray = new PdfCosArray();
										contentsArray.Add(contentsRef);
										page[PdfNames.Contents] = contentsArray;
									}
									else if (contents.Type == PdfCosObjectType.Array)
									{
										xRefEntries[contentsObjectNumber].ReferencedObject = null;
										page[PdfNames.Contents] = contents;
									}
								}
							}
							break;
						}
					// The six listed resource categories are resolved in place when they are
					// references; other categories are left as they are.
					case "/Resources":
						{
							var resources = page[PdfNames.Resources];
							if (resources.Type == PdfCosObjectType.IndirectReference)
							{
								resources = DereferenceObject(resources as PdfCosIndirectReference, this.securityHandler, true, "");
							}
							if (resources != null)
							{
								page[PdfNames.Resources] = resources;
								var resourcesDictionary = resources as PdfCosDictionary;
								// The resolved resources object is assumed to be a dictionary; the
								// cast result is used without a null check.
								var resourceNames = new PdfCosName[] { PdfNames.Font, PdfNames.XObject, PdfNames.ColorSpace, PdfNames.Pattern, PdfNames.Shading, PdfNames.Properties };
								for (int i = 0; i < resourceNames.Length; i++)
								{
									var resourceRef = resourcesDictionary[resourceNames[i]] as PdfCosIndirectReference;
									if (resourceRef != null)
									{
										resourcesDictionary[resourceNames[i]] = DereferenceObject(resourceRef, this.securityHandler, true, "");
									}
								}
								resourcesDictionary.IsModified = false;
							}
							break;
						}
					// Traverses the transparency group with decryption on and without detaching.
					case "/Group":
						{
							TraverseTrailerObject(page[PdfNames.Group], false, true);
							break;
						}
					// The resolved value replaces the reference, so the page holds direct objects
					// for these keys.
					default:
						{
							var value = page[key];
							if (value.Type == PdfCosObjectType.IndirectReference)
							{
								value = DereferenceObject(value as PdfCosIndirectReference, this.securityHandler, true, "");
								page[key] = value;
							}
							break;
						}
				}
			}
			page.IsModified = false;
			return page;
		}

		/// <summary>
		/// Returns one dictionary per requested zero-based page index, with resources, page boxes
		/// and Rotate inherited from ancestors. With clonePages, each page is deep-cloned and
		/// detached. When shareLoadedObjects is also false, xRefEntries is swapped for copied
		/// entries during the work, so cache writes go to the copies; the original array is
		/// restored before returning.
		/// </summary>
		internal PdfCosDictionary[] NormalizePages(int[] pageNumbers, bool clonePages, bool shareLoadedObjects)
		{
			var previousXrefEntries = xRefEntries;
			if (clonePages)
			{
				// Each copy is made with PdfXrefEntry's copy constructor; null slots stay null.
				if (!shareLoadedObjects)
				{
					PdfXrefEntry[] normalizedXrefEntries = new PdfXrefEntry[xRefEntries.Length];
					for (int i = 0; i < normalizedXrefEntries.Length; i++)
					{
						if (xRefEntries[i] != null)
						{
							normalizedXrefEntries[i] = new PdfXrefEntry(xRefEntries[i]);
						}
					}
					xRefEntries = normalizedXrefEntries;
				}
			}
			PdfCosDictionary[] result = new PdfCosDictionary[pageNumbers.Length];

			for (int i = 0; i < pageNumbers.Length; i++)
			{
				PdfCosDictionary page = null;
				// Uses the ordered list from LoadPages when it covers the index and falls back to
				// walking the tree.
				if (pageNumbers[i] < pageEntries.Count)
				{
					page = pageEntries[pageNumbers[i]];
				}
				if (page == null)
				{
					page = FindPage(pageNumbers[i]);
				}
				// Merges inherited resources into the page before any cloning, so the clone
				// carries the merged set.
				FindPageResources(page);

				// The clone keeps the source page's original object number; TraverseTrailerObject
				// then resolves and detaches everything beneath it.
				if (clonePages)
				{
					long originalObjectNumber = (page as PdfCosDictionaryContainer).OriginalObjectNumber;
					page = PdfCosObjectCloner.CloneDictionary(page);
					(page as PdfCosDictionaryContainer).OriginalObjectNumber = originalObjectNumber;
					TraverseTrailerObject(page, true, true);
					// A fresh /Annots array holds the same elements, so the clone does not share
					// the array instance with the source page.
					var annots = page[PdfNames.Annots] as PdfCosArray;
					if (annots != null)
					{
						PdfCosArray newAnnots = new PdfCosArray();
						for (int j = 0; j < annots.Length; j++)
						{
							newAnnots.Add(annots[j]);
						}
						page[PdfNames.Annots] = newAnnots;
					}
				}
				// Missing boxes are copied from the nearest ancestor that has them; pages that
				// have their own boxes are left alone.
				DecacheMediaBox(page, PdfNames.MediaBox);
				DecacheMediaBox(page, PdfNames.CropBox);
				DecacheMediaBox(page, PdfNames.TrimBox);
				DecacheMediaBox(page, PdfNames.BleedBox);
				DecacheMediaBox(page, PdfNames.ArtBox);
				UpdateMissingInheritedElements(page);
				result[i] = page;
			}
			// The original cache comes back even when copies were used, so the copied entries are
			// dropped.
			xRefEntries = previousXrefEntries;
			return result;
		}

		/// <summary>
		/// Sets a missing page box to the same array instance held by the nearest ancestor. Only
		/// one of the two walks below runs: the first when /Parent is still a reference, the second
		/// when it has become a live dictionary.
		/// </summary>
		private void DecacheMediaBox(PdfCosDictionary pageObject, PdfCosName mediaresources)
		{
			if (pageObject[mediaresources] == null)
			{
				PdfCosArray resources = null;
				if (pageObject[PdfNames.Parent] != null)
				{
					// Follows Parent references through cache entries only; an ancestor that is
					// not yet cached stops the walk.
					var parentRef = pageObject[PdfNames.Parent] as PdfCosIndirectReference;
					while (parentRef != null)
					{
						var parentEntry = xRefEntries[parentRef.ObjectNumber];
						if (parentEntry == null)
						{
							break;
						}
						var parent = parentEntry.ReferencedObject as PdfCosDictionary;
						if (parent == null)
						{
							break;
						}
						resources = parent[mediaresources] as PdfCosArray;
						if (resources != null)
						{
							break;
						}
						parentRef = parent[PdfNames.Parent] as PdfCosIndirectReference;
					}

					// Walks live Parent dictionaries, with a set that stops the walk if an
					// ancestor repeats. An indirect box value is resolved through its cache entry.
					var chain = new HashSet<PdfCosDictionary>();
					var maybeParent = pageObject[PdfNames.Parent] as PdfCosDictionary;
					while (maybeParent != null)
					{
						if (chain.Contains(maybeParent)) break;
						chain.Add(maybeParent);
						resources = maybeParent[mediaresources] as PdfCosArray;
						if (resources == null)
						{
							var resourcesParentReference = maybeParent[mediaresources] as PdfCosIndirectReference;
							if (resourcesParentReference != null)
							{
								var resourcesEntry = xRefEntries[resourcesParentReference.ObjectNumber];
								if (resourcesEntry == null)
								{
									break;
								}
								if (resourcesEntry.ReferencedObject == null)
								{
									resourcesEntry.ReferencedObject = DereferenceObject(resourcesParentReference, this.securityHandler, true, "") as PdfCosArray;
								}
								resources = resourcesEntry.ReferencedObject as PdfCosArray;
							}
						}
						if (resources != null)
						{
							break;
						}
						maybeParent = maybeParent[PdfNames.Parent] as PdfCosDictionary;
					}
				}
				if (resources != null)
				{
					// The array is shared with the ancestor, not copied.
					pageObject[mediaresources] = resources;
				}
			}
		}

		/// <summary>
		/// Same two-walk inheritance as DecacheMediaBox, for /Rotate; only a number value is taken,
		/// so an ancestor whose /Rotate resolves to something else does not end the search.
		/// </summary>
		private void UpdateMissingInheritedElements(PdfCosDictionary pageObject)
		{
			if (pageObject[PdfNames.Rotate] == null)
			{
				PdfCosNumber rotate = null;
				if (pageObject[PdfNames.Parent] != null)
				{
					var parentRef = pageObject[PdfNames.Parent] as PdfCosIndirectReference;
					while (parentRef != null)
					{
						var parentEntry = xRefEntries[parentRef.ObjectNumber];
						if (parentEntry == null)
						{
							break;
						}
						var parent = parentEntry.ReferencedObject as PdfCosDictionary;
						if (parent == null)
						{
							break;
						}
						rotate = parent[PdfNames.Rotate] as PdfCosNumber;
						if (rotate != null)
						{
							break;
						}
						parentRef = parent[PdfNames.Parent] as PdfCosIndirectReference;
					}

					var chain = new HashSet<PdfCosDictionary>();
					var maybeParent = pageObject[PdfNames.Parent] as PdfCosDictionary;
					while (maybeParent != null)
					{
						if (chain.Contains(maybeParent)) break;
						chain.Add(maybeParent);
						rotate = maybeParent[PdfNames.Rotate] as PdfCosNumber;
						if (rotate == null)
						{
							var rotateParentReference = maybeParent[PdfNames.Rotate] as PdfCosIndirectReference;
							if (rotateParentReference != null)
							{
								var rotateEntry = xRefEntries[rotateParentReference.ObjectNumber];
								if (rotateEntry == null)
								{
									break;
								}
								if (rotateEntry.ReferencedObject == null)
								{
									rotateEntry.ReferencedObject = DereferenceObject(rotateParentReference, this.securityHandler, true, "");
								}
								rotate = rotateEntry.ReferencedObject as PdfCosNumber;
							}
						}
						if (rotate != null)
						{
							break;
						}
						maybeParent = maybeParent[PdfNames.Parent] as PdfCosDictionary;
					}
				}
				if (rotate != null)
				{
					pageObject[PdfNames.Rotate] = rotate;
				}
			}
		}

		/// <summary>
		/// Finds the nearest ancestor's /Resources (named resources here) and the page's own (named
		/// parentDictionary here), and resolves seven resource categories in each. It then stores
		/// the merged or inherited dictionary in the page.
		/// </summary>
		private void FindPageResources(PdfCosDictionary pageObject)
		{
			PdfCosDictionary resources = null;
			PdfCosDictionary parentDictionary;
			if (pageObject[PdfNames.Parent] != null)
			{
				var parentRef = pageObject[PdfNames.Parent] as PdfCosIndirectReference;
				while (parentRef != null)
				{
					var parentEntry = xRefEntries[parentRef.ObjectNumber];
					if (parentEntry == null)
					{
						break;
					}
					var parent = parentEntry.ReferencedObject as PdfCosDictionary;
					if (parent == null)
					{
						break;
					}
					resources = parent[PdfNames.Resources] as PdfCosDictionary;
					if (resources != null)
					{
						break;
					}
					parentRef = parent[PdfNames.Parent] as PdfCosIndirectReference;
				}

				// Walks live Parent dictionaries with cycle protection; an indirect /Resources is
				// resolved through its cache entry, and ancestors whose entry is null are passed
				// over.
				var chain = new HashSet<PdfCosDictionary>();
				var maybeParent = pageObject[PdfNames.Parent] as PdfCosDictionary;
				while (maybeParent != null)
				{
					if (chain.Contains(maybeParent)) break;
					chain.Add(maybeParent);
					resources = maybeParent[PdfNames.Resources] as PdfCosDictionary;
					if (resources == null)
					{
						var resourcesParentReference = maybeParent[PdfNames.Resources] as PdfCosIndirectReference;
						if (resourcesParentReference != null)
						{
							var resourcesEntry = xRefEntries[resourcesParentReference.ObjectNumber];
							if (resourcesEntry != null)
							{
								if (resourcesEntry.ReferencedObject == null)
								{
									resourcesEntry.ReferencedObject = DereferenceObject(resourcesParentReference, this.securityHandler, true, "");
								}
								resources = resourcesEntry.ReferencedObject as PdfCosDictionary;
							}
						}
					}
					if (resources != null)
					{
						break;
					}
					maybeParent = maybeParent[PdfNames.Parent] as PdfCosDictionary;
				}
			}

			// Here parentDictionary takes the page's own /Resources; a reference is resolved
			// through the cache entry.
			parentDictionary = pageObject[PdfNames.Resources] as PdfCosDictionary;
			if (parentDictionary == null)
			{
				var parentRef1 = pageObject[PdfNames.Resources] as PdfCosIndirectReference;
				if (parentRef1 != null)
				{
					var pageResourcesEntry = xRefEntries[parentRef1.ObjectNumber];
					if (pageResourcesEntry != null)
					{
						if (pageResourcesEntry.ReferencedObject == null)
						{
							pageResourcesEntry.ReferencedObject = DereferenceObject(parentRef1, this.securityHandler, true, "");
						}
						parentDictionary = pageResourcesEntry.ReferencedObject as PdfCosDictionary;
						if (parentDictionary != null)
						{
							// Assigns null to /Type on the page's resolved resource dictionary.
							parentDictionary[PdfNames.Type] = null;
						}
					}
				}
			}

			if (parentDictionary != null)
			{
				DecryptDictionaryAndClass(PdfNames.Font, parentDictionary);
				DecryptDictionaryAndClass(PdfNames.XObject, parentDictionary);
				DecryptDictionaryAndClass(PdfNames.ExtGState, parentDictionary);
				DecryptDictionaryAndClass(PdfNames.Shading, parentDictionary);
				DecryptDictionaryAndClass(PdfNames.Pattern, parentDictionary);
				DecryptDictionaryAndClass(PdfNames.Properties, parentDictionary);
				DecryptDictionaryAndClass(PdfNames.ColorSpace, parentDictionary);
			}

			if (resources != null)
			{
				DecryptDictionaryAndClass(PdfNames.Font, resources);
				DecryptDictionaryAndClass(PdfNames.XObject, resources);
				DecryptDictionaryAndClass(PdfNames.ExtGState, resources);
				DecryptDictionaryAndClass(PdfNames.Shading, resources);
				DecryptDictionaryAndClass(PdfNames.Pattern, resources);
				DecryptDictionaryAndClass(PdfNames.Properties, resources);
				DecryptDictionaryAndClass(PdfNames.ColorSpace, resources);
			}

			// When both exist and differ, the two are concatenated. When either is missing,
			// parentDictionary becomes the inherited one, which may be null. A page with only its
			// own resources therefore keeps its entry untouched.
			if (parentDictionary != null && resources != null)
			{
				if (parentDictionary != resources)
				{
					parentDictionary = PdfCosDictionary.ConcatenateResources(parentDictionary, resources);
				}
			}
			else
			{
				parentDictionary = resources;
			}
			if (parentDictionary != null)
			{
				// A container is rebuilt as a plain dictionary from its raw value, so the page
				// holds a dictionary rather than the numbered object.
				if (parentDictionary.Type == PdfCosObjectType.Cos)
				{
					parentDictionary = new PdfCosDictionary(parentDictionary.RawValue);
				}
				pageObject[PdfNames.Resources] = parentDictionary;
			}
		}

		/// <summary>
		/// Resolves one indirect resource category through its cache entry and inlines it. Resolved
		/// dictionaries are flagged IsVisited, which makes TraverseTrailerObject push them. A
		/// reference whose cache slot is null stays as it is.
		/// </summary>
		private void DecryptDictionaryAndClass(PdfCosName cosName, PdfCosDictionary dictionary)
		{
			var refResourceType = dictionary[cosName] as PdfCosIndirectReference;

			if (refResourceType != null)
			{
				var fetchedKeyDictionary = xRefEntries[refResourceType.ObjectNumber];
				if (fetchedKeyDictionary != null)
				{
					if (fetchedKeyDictionary.ReferencedObject == null)
					{
						fetchedKeyDictionary.ReferencedObject = DereferenceObject(refResourceType, this.securityHandler, true, "");
					}
					var dictRef = fetchedKeyDictionary.ReferencedObject as PdfCosDictionary;
					if (dictRef != null)
					{
						// TraverseTrailerObject pushes any value with this flag set onto its work
						// stack.
						dictRef.IsVisited = true;
					}
					dictionary[cosName] = fetchedKeyDictionary.ReferencedObject;
				}
			}
		}

		/// <summary>
		/// Builds a new dictionary that holds only the seven listed keys, taken from the page after
		/// MediaBox and CropBox have been inherited. The copy is then resolved and detached, and
		/// its /Annots array is copied. The source page itself is not cloned; only its values are
		/// shared.
		/// </summary>
		internal PdfCosDictionary NormalizePage(int pageNumber)
		{
			if (pageNumber < 0 || pageNumber >= rootPageCount)
			{
				throw new ArgumentOutOfRangeException("pageNumber");
			}
			PdfCosDictionary pageObject = FindPage(pageNumber);
			DecacheMediaBox(pageObject, PdfNames.MediaBox);
			DecacheMediaBox(pageObject, PdfNames.CropBox);
			// The new dictionary has no /Parent, so the box inheritance calls made on it below
			// find no ancestor.
			PdfCosDictionary updatedPageObject = new PdfCosDictionary();
			updatedPageObject[PdfNames.MediaBox] = pageObject[PdfNames.MediaBox];
			updatedPageObject[PdfNames.CropBox] = pageObject[PdfNames.CropBox];
			updatedPageObject[PdfNames.Rotate] = pageObject[PdfNames.Rotate];
			updatedPageObject[PdfNames.Contents] = pageObject[PdfNames.Contents];
			updatedPageObject[PdfNames.Resources] = pageObject[PdfNames.Resources];
			updatedPageObject[PdfNames.Group] = pageObject[PdfNames.Group];
			updatedPageObject[PdfNames.Annots] = pageObject[PdfNames.Annots];
			TraverseTrailerObject(updatedPageObject, true, true);
			DecacheMediaBox(updatedPageObject, PdfNames.MediaBox);
			DecacheMediaBox(updatedPageObject, PdfNames.CropBox);
			PdfCosArray annotations = updatedPageObject[PdfNames.Annots] as PdfCosArray;
			if (annotations != null)
			{
				PdfCosArray newAnnotations = new PdfCosArray();
				for (int j = 0; j < annotations.Length; j++)
				{
					newAnnotations.Add(annotations[j]);
				}
				updatedPageObject[PdfNames.Annots] = newAnnotations;
			}
			return updatedPageObject;
		}

		/// <summary>
		/// Returns true only when the header, the startxref, every cross-reference section and the
		/// root are valid. Every in-use offset must lie inside the file, and /Pages must be an
		/// indirect reference; with loadSecurity it must also resolve to a container. It does not
		/// set rootCatalog, so LoadRoot must follow.
		/// </summary>
		internal bool LoadDocument(string masterPassword, bool loadSecurity)
		{
			bool result = false;
			int headerOffset = ReadHeader();
			if (headerOffset >= 0)
			{
				startXRefOffset = LoadLastTrailer();
				if (startXRefOffset > 0)
				{
					// Passes the shared buffer as the token buffer; a header found after position
					// 0 lets ReadXRefs retry with shifted offsets.
					if (LoadTrailer(buffer, startXRefOffset, headerOffset))
					{
						result = true;
						// Rejects the file if any in-use entry points before the start or past the
						// end of the stream.
						for (int i = 0; i < xRefEntries.Length; i++)
						{
							if (xRefEntries[i] != null && xRefEntries[i].Type == 'n')
							{
								if (xRefEntries[i].Offset < 0 || xRefEntries[i].Offset >= this.stream.Length)
								{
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
				if (loadSecurity)
				{
					LoadInfo(masterPassword);
				}
				else
				{
					this.securityHandler = new PdfNullSecurityHandler();
				}
				// Without loadSecurity the null handler is used, so encrypted objects are parsed
				// without decryption.
				PdfCosDictionaryContainer root = null;
				var rootRef = trailers[0][PdfNames.Root] as PdfCosIndirectReference;
				if (rootRef != null)
				{
					root = DereferenceObject(rootRef, this.securityHandler, true, "") as PdfCosDictionaryContainer;
				}
				result = root != null;
				if (result)
				{
					var pagesRef = root[PdfNames.Pages] as PdfCosIndirectReference;
					result = pagesRef != null;
					// With loadSecurity the Pages object is also parsed and cached as a check.
					if (result && loadSecurity)
					{
						result = DereferenceObject(pagesRef, this.securityHandler, true, "") is PdfCosDictionaryContainer;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Only grows the table, copying existing entries; a request that is not larger than the
		/// current length does nothing.
		/// </summary>
		private void EnsureXrefCapacity(long newSize)
		{
			if (xRefEntries == null)
			{
				xRefEntries = new PdfXrefEntry[newSize];
			}
			else if (newSize > xRefEntries.Length)
			{
				var expandedXrefTabe = new PdfXrefEntry[newSize];
				Array.Copy(xRefEntries, 0, expandedXrefTabe, 0, xRefEntries.Length);
				xRefEntries = expandedXrefTabe;
			}
		}

		/// <summary>
		/// Searches the first 1024 bytes for the five-byte marker and returns its index, or a
		/// negative value when it is missing. A positive index means bytes precede the header, and
		/// ReadXRefs uses it to shift offsets.
		/// </summary>
		internal int ReadHeader()
		{
			var headerMarker = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2D };

			this.stream.Seek(0, SeekOrigin.Begin);

			//'version check 
			this.stream.Read(buffer, 0, 1024);
			int fileVersionIndex = ArrayExtensions.IndexOfPattern(buffer, 0, headerMarker);
			if (fileVersionIndex >= 0)
			{
				// Takes the three ASCII bytes that directly follow the five-byte marker.
				this.version = Encoding.ASCII.GetString(buffer, fileVersionIndex + 5, 3);
			}
			return fileVersionIndex;
		}

		/// <summary>
		/// Reads up to the last 4096 bytes (into last1k) and searches them backwards for the
		/// nine-byte marker. It returns the number that follows it, or -1 when there is none.
		/// Example: a 10,000-byte file is read from offset 5,904.
		/// </summary>
		internal long LoadLastTrailer()
		{
			byte[] last1k = new byte[4096];
			long trailerOffset = -1;
			// Files shorter than the window are read from the start.
			var lastOffset = (this.stream.Length > last1k.Length) ? this.stream.Length - last1k.Length : 0;
			this.stream.Seek(lastOffset, SeekOrigin.Begin);
			int readc = this.stream.Read(last1k, 0, last1k.Length);

			if (readc > 0)
			{
				var startxrefMarker = new byte[] { 0x73, 0x74, 0x61, 0x72, 0x74, 0x78, 0x72, 0x65, 0x66 };

				for (int i = readc - startxrefMarker.Length; i >= 0; i--)
				{
					if (ArrayExtensions.ArrayEqual(last1k, i, startxrefMarker, 0, startxrefMarker.Length))
					{
						i += startxrefMarker.Length;
						// Skips whitespace after the marker, then takes the run of digits as the
						// offset.
						for (; i < readc && ArrayExtensions.IsWhiteSpace(last1k[i]); i++)
						{
						}
						int numStart = i;
						for (; i < readc && char.IsDigit((char)last1k[i]); i++)
						{
						}
						trailerOffset = (long)PdfNumberParser.Parse(last1k, numStart, i - numStart);
						break;
					}
				}

			}
			return trailerOffset;
		}

		/// <summary>
		/// Reads one cross-reference section and then, recursively, the /XRefStm section and the
		/// /Prev chain of the trailer it produced. Since slots are filled only while null, older
		/// sections add only missing objects.
		/// </summary>
		internal bool LoadTrailer(byte[] tokenBuffer, long trailerOffset, int headerOffset)
		{
			var result = false;
			if (ReadXRefs(tokenBuffer, trailerOffset, headerOffset))
			{
				result = true;
				// Captured before recursing, so trailers appended by the /XRefStm load do not
				// change which /Prev is followed.
				var lastTrailer = trailers[trailers.Count - 1];
				long xrefStmOffset = (long)lastTrailer.GetNumberValue("/XRefStm", -1);
				if (xrefStmOffset > 0)
				{
					if (LoadTrailer(tokenBuffer, xrefStmOffset, headerOffset) == false)
					{
						return false;
					}
				}
				long prevTrailerOffset = (long)lastTrailer.GetNumberValue("/Prev", -1);
				if (prevTrailerOffset > 0)
				{
					// A /Prev equal to the current offset or past the end of the file fails the
					// load instead of recursing.
					if (prevTrailerOffset == trailerOffset || prevTrailerOffset >= this.stream.Length)
					{
						return false;
					}
					if (LoadTrailer(tokenBuffer, prevTrailerOffset, headerOffset) == false)
					{
						return false;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Reads the section at offset and tries at most twice. If the first try fails and the
		/// header was not at 0, it retries at offset + headerOffset and adds headerOffset to the
		/// in-use offsets it records. Example: header at 12 and startxref 5000 give a retry at
		/// 5012.
		/// </summary>
		internal bool ReadXRefs(byte[] tokenBuffer, long offset, int headerOffset)
		{
			bool result = false;
			int offsetDelta = 0;
			for (int attempt = 0; attempt < 2; attempt++)
			{
				this.stream.Seek(offset, SeekOrigin.Begin);
				int currentByte = this.stream.ReadByte();
				while (ArrayExtensions.IsWhiteSpace(currentByte))
				{
					currentByte = this.stream.ReadByte();
				}
				// Steps back one byte so the first non-whitespace byte is read again by the
				// parser.
				this.stream.Seek(-1, SeekOrigin.Current);
				if (currentByte == 0x78)
				{
					if (!xrefTypeDetected)
					{
						xrefTypeDetected = true;
						usesXRefStreams = false;
					}
					result = LoadXRefMarker(tokenBuffer, offsetDelta);
				}
				else if (currentByte >= 0x30 && currentByte <= 0x39)
				{
					if (!xrefTypeDetected)
					{
						xrefTypeDetected = true;
						usesXRefStreams = true;
					}
					result = LoadObjectStreams(tokenBuffer, offsetDelta);
				}
				// A header at position 0 leaves nothing to shift by, so there is no second try.
				if (result || headerOffset == 0)
				{
					break;
				}
				offset += headerOffset;
				offsetDelta = headerOffset;
			}
			return result;
		}

		/// <summary>
		/// Parses a classic table: the Xref keyword, then subsections for as long as the next byte
		/// passes the range check, then the Trailer keyword and a dictionary. Each row fills only
		/// an empty slot.
		/// </summary>
		private bool LoadXRefMarker(byte[] tokenBuffer, int offsetDelta)
		{
			PluginScope state;
			int tokenLength = parser.TokenProcessor.ExtractTokenObject(tokenBuffer, out state);
			if (state != PluginScope.Xref)
			{
				return false;
			}

			while (true)
			{
				parser.TokenProcessor.SkipWhiteSpace();
				int nextChar = this.stream.Peek();
				if (nextChar < 0x30 || nextChar > 0x39)
				{
					break;
				}
				tokenLength = parser.TokenProcessor.ExtractTokenObject(tokenBuffer, out state);
				if (state != PluginScope.Number)
				{
					return false;
				}
				int firstObjNumber = (int)PdfNumberParser.Parse(tokenBuffer, 0, tokenLength);
				tokenLength = parser.TokenProcessor.ExtractTokenObject(tokenBuffer, out state);
				if (state != PluginScope.Number)
				{
					return false;
				}
				int rows = (int)PdfNumberParser.Parse(tokenBuffer, 0, tokenLength);
				// Bounds the subsection by the file length before the table is grown, so a corrupt
				// count cannot allocate a huge array.
				if (firstObjNumber < 0 || rows < 0 || (long)firstObjNumber + rows > this.stream.Length)
				{
					return false;
				}
				EnsureXrefCapacity((long)firstObjNumber + rows);
				for (int i = firstObjNumber; i < firstObjNumber + rows; i++)
				{
					tokenLength = parser.TokenProcessor.ExtractTokenObject(tokenBuffer, out state);
					if (state != PluginScope.Number)
					{
						return false;
					}
					long offset = (long)PdfNumberParser.Parse(tokenBuffer, 0, tokenLength);
					tokenLength = parser.TokenProcessor.ExtractTokenObject(tokenBuffer, out state);
					if (state != PluginScope.Number)
					{
						return false;
					}
					int generation = (int)PdfNumberParser.Parse(tokenBuffer, 0, tokenLength);
					tokenLength = parser.TokenProcessor.ExtractTokenObject(tokenBuffer, out state);
					// The entry type is the first byte of the third token in each row.
					char type = (char)tokenBuffer[0];
					// A free row with offset 0 and generation 65535 read at index 1 is stored at
					// index 0 instead, and the following rows fill from index 1.
					if (offset == 0 && generation == 65535 && type == 'f' && i == 1)
					{
						i = 0;
					}
					// Newer sections are read first, so an existing entry is kept.
					if (xRefEntries[i] == null)
					{
						xRefEntries[i] = new PdfXrefEntry(offset + offsetDelta, generation, type);
					}
				}
			}
			if (xRefEntries == null || xRefEntries.Length == 0)
			{
				return false;
			}
			// The trailer must follow the last subsection directly.
			tokenLength = parser.TokenProcessor.ExtractTokenObject(tokenBuffer, out state);
			if (state != PluginScope.Trailer)
			{
				return false;
			}
			tokenLength = parser.TokenProcessor.ExtractTokenObject(tokenBuffer, out state);
			if (state != PluginScope.DictionaryStart)
			{
				return false;
			}
			var trailer = parser.CreateDictionaryFromStream(tokenBuffer, 0L, 0);
			if (trailer == null)
			{
				return false;
			}
			// The trailer is stored in stream form so that trailers has one element type for
			// classic and stream sections alike.
			PdfCosStream trailerStream = trailer.TryConvertToStream();
			trailers.Add(trailerStream);
			return true;
		}

		/// <summary>
		/// Parses a cross-reference stream object at the current position and fills xRefEntries
		/// from its rows.
		/// </summary>
		internal bool LoadObjectStreams(byte[] tokenBuffer, int offsetDelta)
		{
			bool result = false;
			var trailerObjectStream = parser.CreateCosObjectFromStream(tokenBuffer, true, "") as PdfCosStream;
			if (trailerObjectStream != null)
			{
				// The stream joins trailers before the /Size check, so it stays in the list even
				// when the check fails.
				trailers.Add(trailerObjectStream);

				//Get size from trailer stream
				int trailerSize = trailerObjectStream.ContainsCountKey("/Size", 0);
				// /Size is bounded by the file length before the table grows to it.
				if (trailerSize < 0 || trailerSize > this.stream.Length)
				{
					return false;
				}
				EnsureXrefCapacity(trailerSize);

				// The table also has to hold the stream's own object number, which may lie at or
				// beyond /Size.
				if (trailerObjectStream.ObjectNumber >= xRefEntries.Length)
				{
					if (trailerObjectStream.ObjectNumber >= this.stream.Length)
					{
						return false;
					}
					EnsureXrefCapacity(trailerObjectStream.ObjectNumber + 1);
				}

				result = LoadXRefHeader(trailerObjectStream, trailerSize, offsetDelta);
			}
			return result;
		}

		/// <summary>
		/// Reads the three /W field widths and decodes rows for either 0 to Size - 1 or each /Index
		/// pair. With /Index, the result reflects only the last pair, and an empty /Index or a
		/// missing /W returns false.
		/// </summary>
		internal bool LoadXRefHeader(PdfCosStream trailerObjectStream, int trailerSize, int offsetDelta)
		{
			bool result = false;
			PdfCosArray wArray = trailerObjectStream["/W"] as PdfCosArray;
			if (wArray != null)
			{
				int wArray0 = wArray.ContainsCountKey(0);
				int wArray1 = wArray.ContainsCountKey(1);
				int wArray2 = wArray.ContainsCountKey(2);
				var decodedStream = trailerObjectStream.DecodedStream as PdfBlockStream;
				PdfCosArray indexArray = trailerObjectStream["/Index"] as PdfCosArray;
				// Without /Index, all rows from object 0 are read in one run.
				if (indexArray == null)
				{
					result = ParseXRefRows(decodedStream, 0, trailerSize, wArray0, wArray1, wArray2, offsetDelta);
				}
				else
				{
					// Each pair is a first object number and a count, read in order from the same
					// decoded stream.
					for (int i = 0; i < indexArray.Length; i += 2)
					{
						var firstIndex = indexArray.ContainsCountKey(i);
						var total = indexArray.ContainsCountKey(i + 1);
						result = ParseXRefRows(decodedStream, firstIndex, total, wArray0, wArray1, wArray2, offsetDelta);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Decodes fixed-width rows, each field read big-endian over its /W width. Example: widths
		/// [1 2 1] with bytes 01 03 E8 00 give type 1, offset 1000, generation 0. Rows past the end
		/// of the table stop the loop early.
		/// </summary>
		internal bool ParseXRefRows(PdfBlockStream decodedStream, int firstIndex, int total, int wArray0, int wArray1, int wArray2, int offsetDelta)
		{
			int f0;
			int f1;
			int f2;
			if (firstIndex < 0 || total < 0)
			{
				return false;
			}
			// The bound is computed in long, so firstIndex + total cannot overflow int.
			for (int i = firstIndex; i < (long)firstIndex + total; i++)
			{
				if (i >= xRefEntries.Length)
				{
					break;
				}
				// Bytes are consumed even for slots that are already filled, which keeps later
				// rows aligned.
				f2 = f1 = f0 = 0;
				int v;
				for (v = 0; v < wArray0; v++)
				{
					f0 = (f0 << 8) + decodedStream.ReadByte();
				}
				for (v = 0; v < wArray1; v++)
				{
					f1 = (f1 << 8) + decodedStream.ReadByte();
				}
				for (v = 0; v < wArray2; v++)
				{
					f2 = (f2 << 8) + decodedStream.ReadByte();
				}
				if (xRefEntries[i] == null)
				{
					//xref_type 
					var xrefType = wArray0 != 0 ? f0 : 1;
					// A type field of width 0 defaults to type 1. 2 maps to 'o', 1 to 'n', 0 to
					// 'f', and anything else to '\0', which DereferenceObject resolves to null.
					char xrefTypeChar;
					switch (xrefType)
					{
						case 2:
							xrefTypeChar = 'o';
							break;
						case 1:
							xrefTypeChar = 'n';
							break;
						case 0:
							xrefTypeChar = 'f';
							break;
						default:
							xrefTypeChar = '\0';
							break;
					}
					//xref_offset
					long xrefOffset = wArray1 != 0 ? f1 : 0;
					// Only in-use file offsets are shifted; for 'o' rows the second field is a
					// stream number and is left as it is.
					if (xrefTypeChar == 'n')
					{
						xrefOffset += offsetDelta;
					}
					//xref_generation 
					int xrefGeneration = wArray2 != 0 ? f2 : 0;

					xRefEntries[i] = new PdfXrefEntry(xrefOffset, xrefGeneration, xrefTypeChar);
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the cached object for the reference, parsing it on first use. It returns null
		/// for object numbers ≤ 0, beyond the table, or with no entry. The securityHandler argument
		/// is passed only to the nested lookup of an object stream; the parse itself uses the
		/// parser's handler.
		/// </summary>
		internal PdfCosObject DereferenceObject(PdfCosIndirectReference cosReference, PdfSecurityHandler securityHandler, bool decryptStreamsAndStrings = true, string replacementAdditional = "")
		{
			PdfCosObject result = null;
			var objectsWithIndirectLength = new Dictionary<int, PdfCosStream>();
			long streamIndex = cosReference.ObjectNumber;
			// Object 0 and negative numbers never resolve.
			if (streamIndex <= 0)
			{
				return result;
			}
			if (streamIndex >= xRefEntries.Length)
			{
				return result;
			}
			var entry = xRefEntries[streamIndex];
			if (entry == null)
			{
				return result;
			}
			// A cached metadata stream is parsed again when decryption is requested; every other
			// cached object is returned as it is.
			result = entry.ReferencedObject;
			var isReferencedObjectStreamAndNeedsDecoding = result as PdfCosStream;
			bool decodeMetadata = isReferencedObjectStreamAndNeedsDecoding != null
				&& isReferencedObjectStreamAndNeedsDecoding.IsMetadata
				&& decryptStreamsAndStrings;
			// A new parse replaces any cached object, including a metadata stream cached without
			// decryption.
			if (result == null || decodeMetadata)
			{
				switch (entry.Type)
				{
					case 'n':
						{
							stream.Seek(entry.Offset, SeekOrigin.Begin);
							result = parser.CreateCosObjectFromStream(buffer, decryptStreamsAndStrings, replacementAdditional);
							var resultdictionaryContainer = result as PdfCosDictionaryContainer;
							if (resultdictionaryContainer != null)
							{
								resultdictionaryContainer.FileOffset = entry.Offset;
							}
							// A stream whose body was not read inline is queued for
							// ReadXRefStreams, which runs after the object is cached.
							var resultStream = result as PdfCosStream;
							if (resultStream != null && resultStream.StreamOffset > 0 && resultStream.InternalStream == null && decryptStreamsAndStrings)
							{
								objectsWithIndirectLength[(int)streamIndex] = resultStream;
							}
							break;
						}
					case 'o':
						{
							// The entry's Offset names the containing object stream, which is
							// resolved, and cached, through this same method.
							var streamRef = new PdfCosIndirectReference((int)entry.Offset, 0);

							var objectStream = DereferenceObject(streamRef, securityHandler, true, "") as PdfCosStream;
							if (objectStream != null)
							{
								this.CacheObjectStreamOffsets(objectStream, (int)streamIndex);
								// The member was parsed from the object stream, and a plain
								// dictionary is wrapped in a container that carries this object
								// number.
								result = xRefEntries[streamIndex].ReferencedObject;
								var maybeDictionary = result as PdfCosDictionary;
								if (maybeDictionary != null)
								{
									var dictionaryContainer = new PdfCosDictionaryContainer(maybeDictionary);
									dictionaryContainer.ObjectNumber = streamIndex;
									dictionaryContainer.OriginalObjectNumber = streamIndex;
									xRefEntries[streamIndex].ReferencedObject = dictionaryContainer;
									result = dictionaryContainer;
								}
							}
							break;
						}
					case 'f':
						{
							result = PdfCosNull.Instance;
							break;
						}
				}
				// Cached before the length reads below, so a nested dereference of this number
				// returns this object instead of parsing again.
				entry.ReferencedObject = result;
			}
			//Pull object length from indirect object at end of file
			if (objectsWithIndirectLength.Count > 0)
			{
				ReadXRefStreams(objectsWithIndirectLength);
			}
			return result;
		}

		/// <summary>
		/// Parses the /N pairs of object number and relative offset from the decoded object stream.
		/// It then parses each object at /First + offset and caches it in its entry. Example:
		/// /First 20 and the pair (12, 35) give object 12 parsed at decoded position 55.
		/// </summary>
		private void CacheObjectStreamOffsets(PdfCosStream objectStream, int baseObjectNumber)
		{
			int idxLength = objectStream.ContainsCountKey("/N", 0);
			int startPosition = objectStream.ContainsCountKey("/First", 0);

			var decodedStream = objectStream.DecodedStream as PdfBlockStream;
			// /N is clamped to between 0 and the decoded length in bytes, so the arrays stay
			// bounded.
			if (idxLength < 0)
			{
				idxLength = 0;
			}
			if (decodedStream != null && idxLength > decodedStream.Length)
			{
				idxLength = (int)decodedStream.Length;
			}
			int[] objectNumbersArray = new int[idxLength];
			int[] positions = new int[idxLength];

			var streamParser = new PdfCosParser(decodedStream);

			PluginScope state = PluginScope.None;

			for (int j = 0; j < idxLength; j++)
			{
				int result = streamParser.TokenProcessor.ExtractTokenObject(this.buffer, out state);
				if (state == PluginScope.Number)
				{
					objectNumbersArray[j] = (int)PdfNumberParser.Parse(this.buffer, 0, result);
				}
				result = streamParser.TokenProcessor.ExtractTokenObject(this.buffer, out state);
				if (state == PluginScope.Number)
				{
					positions[j] = (int)PdfNumberParser.Parse(this.buffer, 0, result);
				}
			}
			for (int j = 0; j < idxLength; j++)
			{
				// Pairs whose number token did not parse stay 0 and are skipped here, as are
				// numbers beyond the table.
				if (objectNumbersArray[j] < 1 || objectNumbersArray[j] >= this.xRefEntries.Length)
				{
					continue;
				}
				decodedStream.Seek(startPosition + positions[j], SeekOrigin.Begin);
				var cosObject = streamParser.CreateCosObject(this.buffer, objectNumbersArray[j]);
				// Make sure we're referencing the object stream,
				// Because maybe this object has been overwritten by a newer version somewhere else (in cross-ref table or other obj stream)
				if (this.xRefEntries[objectNumbersArray[j]] != null && this.xRefEntries[objectNumbersArray[j]].Type == 'o' && this.xRefEntries[objectNumbersArray[j]].Offset == objectStream.ObjectNumber)
				{
					this.xRefEntries[objectNumbersArray[j]].ReferencedObject = cosObject;
				}
			}
		}

		/// <summary>
		/// Replaces every reference inside cached dictionaries and arrays with its resolved object,
		/// using PdfCosNull for references that do not resolve. Page wrappers with original number
		/// 0 are then handled separately.
		/// </summary>
		internal void ResolveAllReferences()
		{
			for (int i = 0; i < xRefEntries.Length; i++)
			{
				if (xRefEntries[i] != null && xRefEntries[i].ReferencedObject != null)
				{
					var objectType = xRefEntries[i].ReferencedObject.Type;
					if (objectType == PdfCosObjectType.Dictionary || objectType == PdfCosObjectType.Cos)
					{
						DecryptDictionary(xRefEntries[i].ReferencedObject as PdfCosDictionary);
					}
					else if (objectType == PdfCosObjectType.Array)
					{
						DecryptArray(xRefEntries[i].ReferencedObject as PdfCosArray);
					}
				}
			}
			// Wrappers created by VisitPageTreeNode may not be cached in any entry, so they are
			// processed here.
			for (int i = 0; i < pageEntries.Count; i++)
			{
				if (pageEntries[i].OriginalObjectNumber == 0)
				{
					DecryptDictionary(pageEntries[i]);
				}
			}
		}

		/// <summary>
		/// Recurses into direct dictionaries and arrays and replaces references with resolved
		/// objects. A resolved object is stored but not descended into by this call.
		/// </summary>
		internal void DecryptDictionary(PdfCosDictionary dict)
		{
			var keys = dict.Keys;
			for (int i = 0; i < keys.Length; i++)
			{
				var item = dict[keys[i]];
				switch (item.Type)
				{
					case PdfCosObjectType.IndirectReference:
						{
							var tmp = DereferenceObject(item as PdfCosIndirectReference, this.securityHandler, true, "");
							if (tmp == null)
							{
								tmp = PdfCosNull.Instance;
							}
							dict[keys[i]] = tmp;
							break;
						}
					case PdfCosObjectType.Dictionary:
						{
							DecryptDictionary(item as PdfCosDictionary);
							break;
						}
					case PdfCosObjectType.Array:
						{
							DecryptArray(item as PdfCosArray);
							break;
						}
				}
			}
		}

		private void DecryptArray(PdfCosArray array)
		{
			for (int i = 0; i < array.Length; i++)
			{
				var item = array[i];
				switch (item.Type)
				{
					case PdfCosObjectType.IndirectReference:
						{
							var tmp = DereferenceObject(item as PdfCosIndirectReference, this.securityHandler, true, "");
							if (tmp == null)
							{
								tmp = PdfCosNull.Instance;
							}
							array[i] = tmp;
							break;
						}
					case PdfCosObjectType.Dictionary:
						{
							DecryptDictionary(item as PdfCosDictionary);
							break;
						}
					case PdfCosObjectType.Array:
						{
							DecryptArray(item as PdfCosArray);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Returns the position in pageObjectNumbers of the first match, or -1.
		/// </summary>
		internal int ContainsPageReference(long objReference)
		{
			return pageObjectNumbers.IndexOf(objReference);
		}

		/// <summary>
		/// Zero-based lookup that descends from the catalog's /Pages, using /Count to skip whole
		/// subtrees.
		/// </summary>
		internal PdfCosDictionary FindPage(int desiredPage)
		{
			if (desiredPage < 0 || desiredPage >= rootPageCount)
			{
				throw new ArgumentOutOfRangeException("pageNumber");
			}
			var pages = rootCatalog[PdfNames.Pages] as PdfCosDictionary;
			int pageCounter = 0;
			return FindPage(pages, desiredPage, ref pageCounter);
		}

		/// <summary>
		/// A node counts as a leaf when /Type is /Page or it has no /Kids. A subtree whose range
		/// [pageCounter, pageCounter + count) holds the target is entered; any other subtree is
		/// skipped by adding its count. Example: root kids A (/Count 3) and B (/Count 2), target 4:
		/// A is skipped, so the counter becomes 3, then inside B the second leaf matches.
		/// </summary>
		private PdfCosDictionary FindPage(PdfCosDictionary pageNode, int desiredPage, ref int pageCounter)
		{
			if (pageNode.GetKeyValueAsString("/Type", "") == "/Page" || pageNode[PdfNames.Kids] == null)
			{
				if (desiredPage == pageCounter)
				{
					return pageNode;
				}
			}
			// A missing /Count counts as 1, so a leaf advances the counter by one.
			int count = pageNode.ContainsCountKey("/Count", 1);
			if (desiredPage >= pageCounter && desiredPage < pageCounter + count)
			{
				PdfCosArray kids = pageNode[PdfNames.Kids] as PdfCosArray;
				if (kids == null)
				{
					var kidsRef = pageNode[PdfNames.Kids] as PdfCosIndirectReference;
					if (kidsRef != null)
					{
						kids = DereferenceObject(kidsRef, this.securityHandler, true, "") as PdfCosArray;
					}
				}
				if (kids == null)
				{
					return null;
				}
				PdfCosDictionary foundPage = null;
				for (int i = 0; i < kids.Length; i++)
				{
					foundPage = kids[i] as PdfCosDictionary;
					if (foundPage == null)
					{
						var proposedRef = kids[i] as PdfCosIndirectReference;
						if (proposedRef != null)
						{
							foundPage = DereferenceObject(proposedRef, this.securityHandler, true, "") as PdfCosDictionary;
						}
					}
					foundPage = FindPage(foundPage, desiredPage, ref pageCounter);
					if (foundPage != null)
					{
						return foundPage;
					}
				}
			}
			else
			{
				// A non-matching leaf lands here as well, because its one-page range cannot hold
				// the target once the equality test above has failed.
				pageCounter += count;
			}
			return null;
		}

		/// <summary>
		/// Walks everything reachable from cosObject with an explicit stack, replacing references
		/// with resolved objects. References to /Page or /Pages containers are kept as references
		/// and not descended into. With detachObjects, each container reached has its object number
		/// cleared and is marked modified.
		/// </summary>
		internal void TraverseTrailerObject(PdfCosObject cosObject, bool detachObjects, bool decryptStreamsAndStrings)
		{
			var cosObjectsStack = new Stack<PdfCosObject>();
			cosObjectsStack.Push(cosObject);
			bool isVisited = false;
			while (cosObjectsStack.Count > 0)
			{
				var currentCosObject = cosObjectsStack.Pop();
				var cosObjectType = currentCosObject.Type;
				if (cosObjectType == PdfCosObjectType.Dictionary || cosObjectType == PdfCosObjectType.Cos)
				{
					// Detaching applies only to containers that carry object numbers, not to plain
					// dictionaries.
					if (currentCosObject.Type == PdfCosObjectType.Cos && detachObjects)
					{
						var dictTemplate = currentCosObject as PdfCosDictionaryContainer;
						dictTemplate.ObjectNumber = 0;
						dictTemplate.IsModified = true;
					}
					var dict = currentCosObject as PdfCosDictionary;
					string[] keys = dict.Keys;
					for (int i = 0; i < keys.Length; i++)
					{
						currentCosObject = dict[keys[i]];
						cosObjectType = currentCosObject.Type;
						isVisited = currentCosObject.IsVisited;

						if (cosObjectType == PdfCosObjectType.IndirectReference)
						{
							currentCosObject = DereferenceObject(currentCosObject as PdfCosIndirectReference, this.securityHandler, decryptStreamsAndStrings, "");
							if (currentCosObject != null)
							{
								PdfCosObject tempDictObject = dict[keys[i]];
								cosObjectType = currentCosObject.Type;
								dict[keys[i]] = currentCosObject;
								// A resolved container is treated as a dictionary, unless it is a
								// page-tree node; then the reference is put back and its type left
								// as a reference, so it is not pushed.
								if (currentCosObject.Type == PdfCosObjectType.Cos)
								{
									cosObjectType = PdfCosObjectType.Dictionary;
									string nextType = (currentCosObject as PdfCosDictionary).GetKeyValueAsString("/Type", "");

									if (nextType == "/Page" || nextType == "/Pages")
									{
										cosObjectType = PdfCosObjectType.IndirectReference;

										dict[keys[i]] = tempDictObject;
									}
								}
								isVisited = currentCosObject.IsVisited;
							}
						}
						// Dictionaries, arrays and anything flagged IsVisited are pushed to be
						// processed later.
						if ((cosObjectType == PdfCosObjectType.Array || cosObjectType == PdfCosObjectType.Dictionary) || isVisited)
						{
							cosObjectsStack.Push(currentCosObject);
						}
					}
					dict.IsModified = false;
				}
				else if (cosObjectType == PdfCosObjectType.Array)
				{
					var array = (PdfCosArray)currentCosObject;
					for (int i = 0; i < array.Length; i++)
					{
						currentCosObject = array[i];
						cosObjectType = currentCosObject.Type;
						if (cosObjectType == PdfCosObjectType.IndirectReference)
						{
							currentCosObject = DereferenceObject(currentCosObject as PdfCosIndirectReference, this.securityHandler, decryptStreamsAndStrings, "");

							if (currentCosObject != null)
							{
								// Inside arrays only /Page containers stay as references; /Pages
								// containers and all other resolved values are inlined.
								if (currentCosObject.Type == PdfCosObjectType.Cos)
								{
									if ((currentCosObject as PdfCosDictionary).GetKeyValueAsString("/Type", "") != "/Page")
									{
										array[i] = currentCosObject;
										cosObjectType = PdfCosObjectType.Dictionary;
									}
								}
								else
								{
									cosObjectType = currentCosObject.Type;
									array[i] = currentCosObject;
								}
							}
						}
						if (cosObjectType == PdfCosObjectType.Array || cosObjectType == PdfCosObjectType.Dictionary)
						{
							// An array that contains itself is not pushed again.
							if ((object)currentCosObject != (object)array)
							{
								cosObjectsStack.Push(currentCosObject);
							}
						}
					}
					array.IsModified = false;
				}
			}
		}

		/// <summary>
		/// Rebuilds the table by scanning the file token by token from objReference. It records
		/// every "number number obj" header as an in-use entry and turns each trailer dictionary or
		/// /XRef stream into a trailer at index 0. Later scans overwrite earlier ones, so the last
		/// definition in the file wins.
		/// </summary>
		internal bool ExpandXRef(long objReference)
		{
			this.stream.Position = objReference;
			long offset = this.stream.Position;
			this.stream.Read(buffer, 0, 1024);
			this.stream.Position = offset;
			var headerMarker = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2D };

			int fileVersionIndex = ArrayExtensions.IndexOfPattern(buffer, 0, headerMarker);

			// Scanning starts 8 bytes past the marker, which skips the five marker bytes and the
			// three version bytes.
			if (fileVersionIndex >= 0)
			{
				this.stream.Position = offset + fileVersionIndex + 8;
			}
			PdfCosObject encrypt = null, id = null;
			PdfCosObject root = null, info = null, prev = null;
			long tokenStart = 0;
			long previousNumber = 0;
			long maxObjectNumber = 0;
			long lastNumber = 0;
			long previousNumberOffset = 0;
			long lastNumberOffset = 0;
			var objectEntries = new List<long[]>();
			PluginScope n;
			do
			{
				// The last two numbers and their start offsets are kept, so that an Obj keyword
				// can take the object number, the generation and the object's start position.
				tokenStart = this.stream.Position;
				int result = parser.TokenProcessor.ExtractTokenObject(this.buffer, out n);
				if (n == PluginScope.Number)
				{
					previousNumberOffset = lastNumberOffset;
					previousNumber = lastNumber;
					lastNumberOffset = tokenStart;
					lastNumber = (int)PdfNumberParser.Parse(this.buffer, 0, result);
				}

				// Example: "12 0 obj" starting at 3400 records object 12, generation 0, offset
				// 3400. Object numbers that are negative or beyond the file length are not
				// recorded.
				if (n == PluginScope.Obj)
				{
					if (previousNumber >= 0 && previousNumber < this.stream.Length)
					{
						var xrefInformation = new long[3] { previousNumber, lastNumber, previousNumberOffset };
						objectEntries.Add(xrefInformation);
						//Set xref array size
						if (previousNumber > maxObjectNumber)
						{
							maxObjectNumber = previousNumber;
						}
					}
					var dict = ReadRecoveredObject(ref encrypt, ref id);
					//Always use the root and Info from the last XRef stream in the file
					if (dict != null)
					{
						if (dict.GetKeyValueAsString(PdfNames.Type, "") == "/XRef")
						{
							if (dict[PdfNames.Encrypt] != null)
							{
								encrypt = dict[PdfNames.Encrypt];
							}
							if (dict[PdfNames.ID] != null)
							{
								id = dict[PdfNames.ID];
							}
							if (dict[PdfNames.Root] != null)
							{
								root = dict[PdfNames.Root];
							}
							if (dict[PdfNames.Info] != null)
							{
								info = dict[PdfNames.Info];
							}
							if (dict[PdfNames.Prev] != null)
							{
								prev = dict[PdfNames.Prev];
							}

							// Encrypt, ID, Root, Info and Prev accumulate across the scan, so each
							// trailer carries the latest non-null values seen so far; /Size is the
							// highest object number so far + 1.
							var rebornDictionary = new PdfCosStream(dict.RawValue);
							rebornDictionary[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);
							PdfCosStream cosObjectStream = dict as PdfCosStream;
							if (cosObjectStream != null)
							{
								rebornDictionary.InternalStream = cosObjectStream.InternalStream;
							}
							rebornDictionary[PdfNames.Root] = root;
							rebornDictionary[PdfNames.Encrypt] = encrypt;
							rebornDictionary[PdfNames.Info] = info;
							rebornDictionary[PdfNames.Prev] = prev;
							rebornDictionary[PdfNames.ID] = id;
							trailers.Insert(0, rebornDictionary);
						}
					}
				}
				// A dictionary at top level, outside any object, is taken as a trailer and gets
				// the same accumulated keys.
				if (n == PluginScope.DictionaryStart)
				{
					var dict = parser.CreateDictionaryFromStream(buffer, 0L, 0);
					if (dict[PdfNames.Encrypt] != null)
					{
						encrypt = dict[PdfNames.Encrypt];
					}
					if (dict[PdfNames.ID] != null)
					{
						id = dict[PdfNames.ID];
					}
					if (dict[PdfNames.Root] != null)
					{
						root = dict[PdfNames.Root];
					}
					if (dict[PdfNames.Info] != null)
					{
						info = dict[PdfNames.Info];
					}
					if (dict[PdfNames.Prev] != null)
					{
						prev = dict[PdfNames.Prev];
					}
					var catalog = new PdfCosDictionary();
					catalog[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);
					catalog[PdfNames.Root] = root;
					catalog[PdfNames.Encrypt] = encrypt;
					catalog[PdfNames.Info] = info;
					catalog[PdfNames.Prev] = prev;
					catalog[PdfNames.ID] = id;
					trailers.Insert(0, catalog);
				}
				// An unrecognised token advances one byte, so the scan cannot stall.
				if (n == PluginScope.Unknown)
				{
					this.stream.ReadByte();
				}
			} while (n != PluginScope.EndOfFile);
			//Set xref array size
			EnsureXrefCapacity(maxObjectNumber + 1);

			// Entries are assigned, not filled while null, so a later object with the same number
			// replaces an earlier one.
			for (int i = 0; i < objectEntries.Count; i++)
			{
				var xrefInformation = objectEntries[i];
				long objectNumber = xrefInformation[0];
				long generation = xrefInformation[1];
				long objectOffset = xrefInformation[2];
				// Every scanned object becomes in-use with its header offset and no header shift.
				xRefEntries[objectNumber] = new PdfXrefEntry(objectOffset, (int)generation, 'n');
			}
			// Parse TrailerStreams 
			for (int i = 0; i < trailers.Count; i++)
			{
				// Stream trailers then fill the slots that are still null, for example compressed
				// objects, from their rows.
				var c = trailers[i] as PdfCosStream;
				if (c != null)
				{
					int size = c.ContainsCountKey("/Size", 0);

					LoadXRefHeader(c, size, 0);
				}
			}

			// Slot 0 is always reset to a free entry.
			xRefEntries[0] = new PdfXrefEntry(0, 65536, 'f');
			return true;
		}

		/// <summary>
		/// Reads the body after an Obj keyword found by ExpandXRef and leaves the stream positioned
		/// for the next token. It returns the object's dictionary, as a stream object for /XRef
		/// types, or null when the body is not a dictionary.
		/// </summary>
		private PdfCosDictionary ReadRecoveredObject(ref PdfCosObject encrypt, ref PdfCosObject id)
		{
			PluginScope t;
			long streamLength = 0;
			long recoveryPosition;
			PdfCosDictionary dict = null;
			string type = null;
			// Every token here is read into the shared buffer, overwriting whatever it held.
			parser.TokenProcessor.ExtractTokenObject(this.buffer, out t);

			// A dictionary that cannot be parsed throws and ends the recovery scan.
			if (t == PluginScope.DictionaryStart)
			{
				dict = parser.CreateDictionaryFromStream(this.buffer, 0L, 0);
				if (dict == null)
				{
					throw new PdfInvalidDataException("Cannot parse dictionary.");
				}
				type = dict.GetKeyValueAsString("/Type", "");
				if (type == "/XRef")
				{
					if (dict[PdfNames.Encrypt] != null)
					{
						encrypt = dict[PdfNames.Encrypt];
					}
					if (dict[PdfNames.ID] != null)
					{
						id = dict[PdfNames.ID];
					}
				}
				// A direct /Length is used. An indirect /Length, or an image with length 0, is
				// bumped to 1 so that the endstream scan below still runs.
				string streamSubType = dict.GetKeyValueAsString("/Subtype", "");
				streamLength = dict.ContainsCountKey("/Length", 0);
				// A /Length that is 0 but not indirect, on a non-image, leaves the stream data
				// unread.
				if (streamLength == 0)
				{
					if (dict[PdfNames.Length] is PdfCosIndirectReference
						|| streamSubType == "/Image")
					{
						streamLength++;
					}
				}
			}

			// A number directly after the dictionary means the dictionary had no stream; the
			// position is restored so the caller reads that number again.
			recoveryPosition = parser.BaseStream.Position;
			parser.TokenProcessor.ExtractTokenObject(this.buffer, out t);
			if (t == PluginScope.Number && dict != null)
			{
				parser.BaseStream.Position = recoveryPosition;
				return dict;
			}
			// Skips tokens up to the stream keyword, the end of the object, an unknown token or
			// the end of the file.
			while ((t != PluginScope.Stream)
				&& (t != PluginScope.EndObj)
				&& (t != PluginScope.Unknown)
				&& (t != PluginScope.EndOfFile))
			{
				parser.TokenProcessor.ExtractTokenObject(this.buffer, out t);
			}
			// The byte after the stream keyword is consumed, and a following line feed too when
			// that byte was a carriage return, so objectStart is the first data byte.
			if (t == PluginScope.Stream)
			{
				int nextChar = this.stream.ReadByte();
				// make sure it returns CR/LF pattern...
				if (nextChar == 13)
				{
					nextChar = this.stream.Peek();
					if (nextChar == 10)
					{
						this.stream.ReadByte();
					}
				}

				long objectStart = this.stream.Position;

				// With no length to trust, nothing past the keyword is consumed here, and the
				// caller's scan continues through the stream data.
				if (streamLength > 0)
				{
					if (type == "/XRef")
					{
						//Special case so that we can get an instance of PdfStream class
						var streamCossObject = new PdfCosStream(dict.RawValue);
						byte[] streamData = new byte[streamLength];
						this.stream.Read(streamData, 0, streamData.Length);
						var blockStream = new PdfBlockStream();
						blockStream.Write(streamData, 0, streamData.Length);
						streamCossObject.InternalStream = blockStream;
						dict = streamCossObject;
					}
					else
					{
						//Use length key to find streamEnd
						this.stream.Position = objectStart + streamLength;
						// When the token at objectStart + length is not EndStream, the declared
						// length is distrusted and the data is scanned from its start.
						parser.TokenProcessor.ExtractTokenObject(this.buffer, out t);
						if (t != PluginScope.EndStream)
						{
							//Seek through stream for "endobj" or "endstream"
							this.stream.Position = objectStart;
							byte[] endstream = new byte[] { (byte)'e', (byte)'n', (byte)'d', (byte)'s', (byte)'t', (byte)'r', (byte)'e', (byte)'a', (byte)'m' };
							byte[] endobj = new byte[] { (byte)'e', (byte)'n', (byte)'d', (byte)'o', (byte)'b', (byte)'j' };
							// The sliding window is six bytes, the length of endobj, so only the
							// first six bytes of the endstream marker are compared. The scan stops
							// at either match or at the end of the file.
							int streamEndTagLength = endobj.Length;
							this.stream.Read(buffer, 0, streamEndTagLength);
							while (!ArrayExtensions.ArrayEqual(buffer, 0, endstream, 0, streamEndTagLength) && !ArrayExtensions.ArrayEqual(buffer, 0, endobj, 0, streamEndTagLength))
							{
								nextChar = this.stream.ReadByte();
								if (nextChar == -1)
								{
									break;
								}
								//'shift them left by one letter
								for (int i = 0; i < streamEndTagLength - 1; i++)
								{
									buffer[i] = buffer[i + 1];
								}
								buffer[streamEndTagLength - 1] = (byte)nextChar;
							}
						}
					}
				}
			}
			return dict;
		}

		/// <summary>
		/// Rebuilds rootCatalog from the object already cached for the trailer's /Root, without
		/// parsing. Unlike LoadRoot it does not copy object numbers or the file offset into the
		/// catalog.
		/// </summary>
		internal void ReloadCatalog()
		{
			var rootRef = trailers[0][PdfNames.Root] as PdfCosIndirectReference;
			if (rootRef != null)
			{
				var rootEntry = xRefEntries[rootRef.ObjectNumber];
				this.rootCatalog = new PdfCatalog(rootEntry.ReferencedObject as PdfCosDictionary);
			}
		}
		#endregion
	}
}
