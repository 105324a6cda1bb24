/*
 * Reads a PDF file's cross-reference data and resolves its objects on demand for the rest of the
 * loader. ExitVector finds the "%PDF-" header and the last startxref value, then follows the chain
 * of classic tables and cross-reference streams into crossRefTable and the trailers list.
 * RemoveEmulator builds the same state by scanning every object in the file instead.
 * TestDockingPane is the single resolver that parses an entry and caches the result on it, and
 * FreeNode, NavigateForm and the catalog, page-tree and names loaders build on it. The table must
 * exist, and PrintToolbar or ShowAssistant must set document, before the catalog-level methods
 * run. Every read moves the one shared stream and overwrites the shared vValidate buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
	/// <summary>
	/// All state for one input stream lives here, and nearly every method seeks the shared stream
	/// and reuses vValidate, so calls on one instance must not overlap.
	/// </summary>
	internal class SymbolSettings
	{
		/// <summary>
		/// Wrapper around the caller's stream; the parser below reads through the same wrapper, so
		/// a Seek here decides where the parser's next token comes from.
		/// </summary>
		private MenuItemAttribute stream;

		/// <summary>
		/// Parser over the same wrapper; UncheckDatabase sets its EnableNetwork handler once an
		/// encryption dictionary has been found.
		/// </summary>
		private StreamResolver mPdfParser;

		/// <summary>
		/// Replaced by a RegistryConverter or a standard handler before objects are resolved;
		/// DeployTreeNode skips its own decrypt step while this is a RegistryConverter.
		/// </summary>
		private Core.Security.PdfSecurityHandler securityHandler;

		/// <summary>
		/// The three characters after the "%PDF-" marker, set by ProcessVector; it stays null when
		/// no header is found in the first 1024 bytes.
		/// </summary>
		private string pdfVersion;

		/// <summary>
		/// Offset parsed after the last startxref keyword; ExitVector continues only when it is
		/// greater than zero.
		/// </summary>
		private long startxrefOffset;
		/// <summary>
		/// Records the kind of the first section HideView reads: true for a stream section that
		/// starts with a digit, false for a table that starts with 'x'.
		/// </summary>
		private bool crossRefTableRead = false;

		/// <summary>
		/// Offsets already visited by BatchBuildStore; a repeated offset fails the chain, which
		/// ends loops built from the chain-link keys.
		/// </summary>
		private readonly HashSet<long> readXrefOffsets = new HashSet<long>();

		/// <summary>
		/// Guard that lets only the first section read set crossRefTableRead.
		/// </summary>
		private bool loadingPagesAsCatalog = false;

		/// <summary>
		/// Trailer dictionaries in reading order, so index 0 is the section found at startxref;
		/// RemoveEmulator inserts its synthetic trailers at index 0 instead.
		/// </summary>
		private List<PdfCosDictionary> trailers;

		/// <summary>
		/// Catalog wrapper set by PrintToolbar or ShowAssistant; the catalog-level methods read it
		/// without a null check.
		/// </summary>
		private DriveSettings document;

		/// <summary>
		/// Holds the catalog's OCProperties dictionary once SortAction resolves it, or null.
		/// </summary>
		private PdfCosDictionary pCatalog;

		/// <summary>
		/// The AcroForm dictionary resolved by ReplaceBuilder, or null when the catalog has none.
		/// </summary>
		private PdfCosDictionary acroForm;

		/// <summary>
		/// Info dictionary, set only when the trailer's Info entry is an indirect reference.
		/// </summary>
		private PdfCosDictionaryContainer infoDict;

		/// <summary>
		/// Indexed by object number. Each entry holds an offset, a generation and a type: 'n' for
		/// an object at a file offset, 'o' for an object inside an object stream whose number sits
		/// in Offset, 'f' for free. ReferencedObject caches the parsed object.
		/// </summary>
		private PdfXrefEntry[] crossRefTable;

		/// <summary>
		/// Leaf page dictionaries in tree order, collected by BuildBuilder and InsertAction;
		/// DeleteBookmark takes pages from here before searching the tree.
		/// </summary>
		private List<PdfCosDictionaryContainer> pageDictionaries;
		/// <summary>
		/// OriginalObjectNumber of each leaf InsertAction collects; ListSymbol maps an object
		/// number back to its position in this list.
		/// </summary>
		private List<long> pageDictionariesObjectNumbers;

		/// <summary>
		/// Page count read from the root Pages node by IncreaseFunction; every page-index check
		/// compares against it.
		/// </summary>
		private int pagesCount;

		/// <summary>
		/// Scratch buffer shared by the tokenizer, header and trailer scans and object-stream
		/// parsing, so its contents are valid only until the next read.
		/// </summary>
		private readonly byte[] vValidate = new byte[1024 * 1024 * 5]; //5 Mb

		/// <summary>
		/// The table stays null until the first FreeCondition call, so TestDockingPane and the
		/// loaders must not run before a cross-reference section has been read.
		/// </summary>
		internal SymbolSettings(Stream stream)
		{
			this.stream = new MenuItemAttribute(stream);
			this.mPdfParser = new StreamResolver(this.stream);
			this.trailers = new List<PdfCosDictionary>();
			this.pageDictionaries = new List<PdfCosDictionaryContainer>();
			this.pageDictionariesObjectNumbers = new List<long>();
		}

		/// <summary>
		/// Installs the decryption handler. It needs at least one trailer and throws otherwise. The
		/// encryption entry of trailers[0] may be direct or indirect, and only a dictionary result
		/// turns decryption on.
		/// </summary>
		internal void UncheckDatabase(string userPassword)
		{
			if (this.trailers.Count == 0)
			{
				throw new Core.Exceptions.PdfInvalidDataException(VectorContext.CloneMenu(449191));
			}

			PdfCosDictionary encryptDict = null;

			// The placeholder handler is in place while the encryption dictionary itself is read,
			// because the real handler can only be built from that dictionary.
			this.securityHandler = new RegistryConverter();
			PdfCosIndirectReference encryptRef = this.trailers[0][VectorContext.CloneMenu(449284)] as PdfCosIndirectReference;
			if (encryptRef != null)
			{
				encryptDict = this.TestDockingPane(encryptRef, this.securityHandler, true) as PdfCosDictionary;
			}
			else
			{
				encryptDict = this.trailers[0][VectorContext.CloneMenu(449284)] as PdfCosDictionary;
			}

			if (encryptDict != null)
			{
				// Inlines every indirect value inside the encryption dictionary so the handler
				// factory below gets direct objects.
				this.FreeNode(encryptDict, false, true);

				byte[] fileId = null;
				PdfCosArray idArray = this.trailers[0][VectorContext.CloneMenu(25715)] as PdfCosArray;
				if (idArray != null)
				{
					// The file identifier is taken from the first element only when the array has
					// more than one element; otherwise fileId stays null.
					if (idArray.Length > 1)
					{
						fileId = (idArray[0] as PdfCosString).BinaryValue;
					}
				}

				this.securityHandler = Core.Security.PdfStandardSecurityHandler.GenerateRegistry(encryptDict, fileId, userPassword);

				// From here on every object the parser reads goes through the new handler.
				this.mPdfParser.EnableNetwork = this.securityHandler;
			}
		}

		/// <summary>
		/// Checks a password against a permission level. The result stays true when the encryption
		/// entry is not an indirect reference, when it does not resolve, or when desiredAccess is
		/// neither 1 nor 2.
		/// </summary>
		internal bool TestContext(string userPassword, int desiredAccess)
		{
			bool result = true;

			this.securityHandler = new RegistryConverter();
			PdfCosIndirectReference encryptRef = this.trailers[0][VectorContext.CloneMenu(449284)] as PdfCosIndirectReference;
			if (encryptRef != null)
			{
				PdfCosDictionaryContainer encryptDict = this.TestDockingPane(encryptRef, this.securityHandler, true) as PdfCosDictionaryContainer;
				if (encryptDict != null)
				{
					this.FreeNode(encryptDict, false, true);

					byte[] fileId = null;
					PdfCosArray idArray = this.trailers[0][VectorContext.CloneMenu(25715)] as PdfCosArray;
					if (idArray != null && idArray.Length > 1)
					{
						fileId = (idArray[0] as PdfCosString).BinaryValue;
					}

					byte[] permitUserKey;
					byte[] ownerKeyValue;
					byte[] encryptionKey;
					byte[] ownerUserKey;
					byte[] permitOwnerKey;
					// Of the five keys SelectToolbox returns, only permitUserKey and ownerKeyValue
					// feed the permission checks below.
					this.securityHandler = Core.Security.PdfStandardSecurityHandler.SelectToolbox(encryptDict, fileId, userPassword, out permitUserKey, out ownerKeyValue, out encryptionKey, out ownerUserKey, out permitOwnerKey);

					// 1 runs EnableTreeNode and 2 runs TestMemory on the standard handler, both
					// with the same pair of keys.
					switch (desiredAccess)
					{
						case 1:
							{
								result = ((Core.Security.PdfStandardSecurityHandler)this.securityHandler).EnableTreeNode(permitUserKey, ownerKeyValue);
								break;
							}
						case 2:
							{
								result = ((Core.Security.PdfStandardSecurityHandler)this.securityHandler).TestMemory(permitUserKey, ownerKeyValue);
								break;
							}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Loads the catalog through the trailer's Root reference and throws when Root is missing,
		/// direct, or does not resolve to a dictionary container.
		/// </summary>
		internal void PrintToolbar()
		{
			// get catalog reference
			PdfCosIndirectReference catalogRef = this.trailers[0][Core.PdfNames.Root] as PdfCosIndirectReference;
			if (catalogRef == null)
			{
				throw new Core.Exceptions.PdfInvalidDataException(VectorContext.CloneMenu(449301));
			}

			// Resolving through the current securityHandler means UncheckDatabase, or the
			// RegistryConverter assignment in ExitVector, must have run first.
			PdfCosDictionaryContainer catalogDict = this.TestDockingPane(catalogRef, this.securityHandler, true) as PdfCosDictionaryContainer;

			if (catalogDict == null)
			{
				throw new Core.Exceptions.PdfInvalidDataException(VectorContext.CloneMenu(449378));
			}

			// The wrapper takes over the container's object number, original object number and
			// file offset, so writers that check these fields treat it as the same object.
			this.document = new DriveSettings(catalogDict);
			this.document.FreeNode = catalogDict.FreeNode;
			this.document.OriginalObjectNumber = catalogDict.FreeNode;
			this.document.FileOffset = catalogDict.FileOffset;
			// Replacing the cached entry makes later lookups of the catalog's object number return
			// this DriveSettings instead of the plain container.
			this.crossRefTable[catalogDict.FreeNode].ReferencedObject = this.document;
		}

		/// <summary>
		/// Resolves the optional-content chain: the catalog's OCProperties, its D dictionary, and
		/// D's ON, OFF and Locked arrays. Each resolved D, ON, OFF or Locked value is written back
		/// over its reference.
		/// </summary>
		internal void SortAction()
		{
			// A resolved OCProperties dictionary is kept only in pCatalog; the catalog entry keeps
			// its original reference.
			this.pCatalog = this.document[Core.PdfNames.OCProperties] as PdfCosDictionary;
			if (this.pCatalog == null)
			{
				PdfCosIndirectReference oCPropertiesRef = this.document[Core.PdfNames.OCProperties] as PdfCosIndirectReference;
				if (oCPropertiesRef != null)
				{
					this.pCatalog = this.TestDockingPane(oCPropertiesRef, this.securityHandler, true) as PdfCosDictionary;
				}
			}
			if (this.pCatalog != null)
			{
				PdfCosDictionary dDict = this.pCatalog[Core.PdfNames.D] as PdfCosDictionary;
				if (dDict == null)
				{
					PdfCosIndirectReference dRef = pCatalog[Core.PdfNames.D] as PdfCosIndirectReference;
					if (dRef != null)
					{
						dDict = this.TestDockingPane(dRef, this.securityHandler, true) as PdfCosDictionary;
						if (dDict != null)
						{
							this.pCatalog[Core.PdfNames.D] = dDict;
						}
					}
				}
				// The three array lookups below are independent, so any of ON, OFF and Locked may
				// be missing without affecting the others.
				if (dDict != null)
				{
					PdfCosArray onArray = dDict[Core.PdfNames.ON] as PdfCosArray;
					if (onArray == null)
					{
						PdfCosIndirectReference onRef = dDict[Core.PdfNames.ON] as PdfCosIndirectReference;
						if (onRef != null)
						{
							onArray = this.TestDockingPane(onRef, this.securityHandler, true) as PdfCosArray;
							if (onArray != null)
							{
								dDict[Core.PdfNames.ON] = onArray;
							}
						}
					}
					PdfCosArray offArray = dDict[Core.PdfNames.OFF] as PdfCosArray;
					if (offArray == null)
					{
						PdfCosIndirectReference offRef = dDict[Core.PdfNames.OFF] as PdfCosIndirectReference;
						if (offRef != null)
						{
							offArray = this.TestDockingPane(offRef, this.securityHandler, true) as PdfCosArray;
							if (offArray != null)
							{
								dDict[Core.PdfNames.OFF] = offArray;
							}
						}
					}
					PdfCosArray lockedArray = dDict[Core.PdfNames.Locked] as PdfCosArray;
					if (lockedArray == null)
					{
						PdfCosIndirectReference lockedRef = dDict[Core.PdfNames.Locked] as PdfCosIndirectReference;
						if (lockedRef != null)
						{
							lockedArray = this.TestDockingPane(lockedRef, this.securityHandler, true) as PdfCosArray;
							if (lockedArray != null)
							{
								dDict[Core.PdfNames.Locked] = lockedArray;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Same resolve-and-replace pattern for the form dictionary: AcroForm, then its DR
		/// dictionary, then DR's Font dictionary. The Font dictionary is then fully inlined.
		/// </summary>
		internal void ReplaceBuilder()
		{
			// A resolved AcroForm is kept only in this field; the catalog entry is not replaced.
			this.acroForm = this.document[Core.PdfNames.AcroForm] as PdfCosDictionary;
			if (this.acroForm == null)
			{
				PdfCosIndirectReference acroFormRef = this.document[Core.PdfNames.AcroForm] as PdfCosIndirectReference;
				if (acroFormRef != null)
				{
					this.acroForm = this.TestDockingPane(acroFormRef, this.securityHandler, true) as PdfCosDictionary;
				}
			}
			if (this.acroForm != null)
			{
				PdfCosDictionary drDict = this.acroForm[Core.PdfNames.DR] as PdfCosDictionary;
				if (drDict == null)
				{
					PdfCosIndirectReference drRef = this.acroForm[Core.PdfNames.DR] as PdfCosIndirectReference;
					if (drRef != null)
					{
						drDict = this.TestDockingPane(drRef, this.securityHandler, true) as PdfCosDictionary;
						if (drDict != null)
						{
							this.acroForm[Core.PdfNames.DR] = drDict;
						}
					}
				}
				if (drDict != null)
				{
					PdfCosDictionary fontDict = drDict[Core.PdfNames.Font] as PdfCosDictionary;
					if (fontDict == null)
					{
						PdfCosIndirectReference fontRef = drDict[Core.PdfNames.Font] as PdfCosIndirectReference;
						if (fontRef != null)
						{
							fontDict = this.TestDockingPane(fontRef, this.securityHandler, true) as PdfCosDictionary;
							if (fontDict != null)
							{
								drDict[Core.PdfNames.Font] = fontDict;
							}
						}
					}
					if (fontDict != null)
					{
						// Walks the whole font subtree, resolving references without clearing
						// object numbers.
						this.FreeNode(fontDict, false, true);
					}
				}
			}
		}

		/// <summary>
		/// A direct Info dictionary in the trailer is not picked up; infoDict changes only when
		/// Info is an indirect reference.
		/// </summary>
		internal void FormatQueue()
		{
			PdfCosIndirectReference infoRef = this.trailers[0][Core.PdfNames.Info] as PdfCosIndirectReference;
			if (infoRef != null)
				this.infoDict = this.TestDockingPane(infoRef, this.securityHandler, true) as PdfCosDictionaryContainer;
		}

		/// <summary>
		/// Rebuilds the page list. It needs IncreaseFunction to have replaced the Pages reference
		/// with a dictionary; otherwise pagesDict is null and BuildBuilder fails on it.
		/// </summary>
		internal void SortPackage()
		{
			PdfCosDictionary pagesDict = this.document[Core.PdfNames.Pages] as PdfCosDictionary;
			this.BuildBuilder(pagesDict);

			// Discards the leaves BuildBuilder added, so only InsertAction's pass fills the list;
			// BuildBuilder's work that stays is the inlined Kids entries.
			this.pageDictionaries.Clear();
			this.InsertAction(pagesDict);
		}

		/// <summary>
		/// Resolves the root Pages node and returns it. Pages must still be an indirect reference,
		/// so once this has stored the container a second call throws.
		/// </summary>
		internal PdfCosDictionary IncreaseFunction()
		{
			// get pages reference
			PdfCosIndirectReference pagesRef = this.document[Core.PdfNames.Pages] as PdfCosIndirectReference;
			if (pagesRef == null)
				throw new Core.Exceptions.PdfInvalidDataException(VectorContext.CloneMenu(449449));

			PdfCosDictionaryContainer pagesDict = null;

			// get pages collection
			PdfCosObject pagesObj = this.TestDockingPane(pagesRef, this.securityHandler, true);
			// Only a plain dictionary or a container (type Cos) is accepted; anything else,
			// including an unresolvable reference, throws.
			if (pagesObj == null || (pagesObj.Type != PdfCosObjectType.Dictionary && pagesObj.Type != PdfCosObjectType.Cos))
				throw new Core.Exceptions.PdfInvalidDataException(VectorContext.CloneMenu(449536));

			// A plain dictionary is wrapped so it can carry the object number it was loaded from.
			if (pagesObj.Type == PdfCosObjectType.Dictionary)
			{
				pagesDict = new PdfCosDictionaryContainer(pagesObj as PdfCosDictionary);
				pagesDict.FreeNode = pagesRef.ObjectNumber;
				pagesDict.OriginalObjectNumber = pagesRef.ObjectNumber;
			}
			else
			{
				pagesDict = pagesObj as PdfCosDictionaryContainer;
			}

			// The resolved node replaces the reference in the catalog, which is what SortPackage,
			// CloneNetwork and UnregisterImage later read.
			this.document[Core.PdfNames.Pages] = pagesDict;

			// replace pages count number with direct number
			if (pagesDict[Core.PdfNames.Count] != null)
			{
				// An indirect Count is inlined so the numeric read below sees a number.
				if (pagesDict[Core.PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
				{
					var pagesCountObj = this.TestDockingPane(pagesDict[Core.PdfNames.Count] as PdfCosIndirectReference, this.securityHandler, true);
					pagesDict[Core.PdfNames.Count] = pagesCountObj;
				}
			}

			// get pages count
			this.pagesCount = pagesDict.TestDockingPane(VectorContext.CloneMenu(634), 0);

			// The count read above defaults to 0 when the entry is absent, and a zero count makes
			// every later page-index check fail.
			return pagesDict;
		}

		/// <summary>
		/// Walks the page tree under pagesDict. It marks each node with a temporary key and returns
		/// at once if the key is already present, so a node met twice is not walked twice.
		/// </summary>
		private void BuildBuilder(PdfCosDictionary pagesDict)
		{
			if (pagesDict[VectorContext.CloneMenu(449609)] != null) return;

			// The marker is set before any recursion, so a Kids cycle back to this node stops at
			// the check above.
			pagesDict[VectorContext.CloneMenu(449609)] = PdfCosNull.CopyPartition;

			PdfCosArray kidsArray = pagesDict[Core.PdfNames.Kids] as PdfCosArray;
			if (kidsArray == null)
			{
				PdfCosIndirectReference kidsRef = pagesDict[Core.PdfNames.Kids] as PdfCosIndirectReference;
				if (kidsRef != null)
					kidsArray = this.TestDockingPane(kidsRef, this.securityHandler, true) as PdfCosArray;
			}

			// Compared with the Kids length below to decide whether this node has only leaves
			// under it.
			int count = pagesDict.TestDockingPane(VectorContext.CloneMenu(634), 0);

			// Example: Kids [A B] with a count of 7 shows a deeper subtree, so A and B are
			// resolved, put in place and walked. Kids [A B] with a count of 2 treats them as
			// leaves, and only kids already held directly are collected.
			if (kidsArray != null)
			{
				// if count in pages dict don't equal /Kids array length
				// replace all object references in kids array with direct objects
				// set PublishForm property to false
				// this will prevent rewriting the array on save
				if (kidsArray.Length != count)
				{
					for (int i = 0; i < kidsArray.Length; ++i)
					{
						PdfCosIndirectReference kidDictRef = kidsArray[i] as PdfCosIndirectReference;
						if (kidDictRef != null)
						{
							PdfCosDictionary kidDict = this.TestDockingPane(kidDictRef, this.securityHandler, true) as PdfCosDictionary;
							if (kidDict != null)
							{
								kidsArray[i] = kidDict;
								this.BuildBuilder(kidDict);
							}
						}
					}
					// Cleared so the rewritten array, now holding direct objects, is not marked
					// for writing.
					kidsArray.PublishForm = false;
				}
				else
				{
					// Indirect kids are skipped on this path; only kids already held as
					// dictionaries are added.
					for (int i = 0; i < kidsArray.Length; ++i)
					{
						PdfCosDictionary kidDict = kidsArray[i] as PdfCosDictionary;
						if (kidDict != null)
						{
							PdfCosDictionaryContainer kidDictContainer = kidDict as PdfCosDictionaryContainer;
							if (kidDictContainer == null)
							{
								kidDictContainer = new PdfCosDictionaryContainer(kidDict);
							}
							// Plain dictionaries are wrapped before being added, so the list
							// always holds containers.
							this.pageDictionaries.Add(kidDictContainer);
						}
					}
				}
			}

			// Called with the marker key set on entry; InsertAction and CloneNetwork check the
			// same key before walking.
			pagesDict.TestConnection(VectorContext.CloneMenu(449609));
			pagesDict.PublishForm = false;
		}

		/// <summary>
		/// Depth-first walk that puts every kid in place as a resolved dictionary and collects
		/// leaves into pageDictionaries. A kid that cannot be resolved is dropped and the page
		/// counts above it are lowered.
		/// </summary>
		internal void InsertAction(PdfCosDictionary pagesDict)
		{
			// Same marker guard as BuildBuilder, so a node already being walked is skipped.
			if (pagesDict[VectorContext.CloneMenu(449609)] != null) return;

			bool objectPublished = false;

			pagesDict[VectorContext.CloneMenu(449609)] = PdfCosNull.CopyPartition;

			PdfCosArray kidsArray = pagesDict[Core.PdfNames.Kids] as PdfCosArray;
			if (kidsArray == null)
			{
				PdfCosIndirectReference kidsRef = pagesDict[Core.PdfNames.Kids] as PdfCosIndirectReference;
				if (kidsRef != null)
					kidsArray = this.TestDockingPane(kidsRef, this.securityHandler, true) as PdfCosArray;
			}

			// dereference
			PdfCosIndirectReference parentRef = pagesDict[Core.PdfNames.Parent] as PdfCosIndirectReference;
			if (parentRef != null)
			{
				// The parent is inlined so the count update below and the ancestor searches in
				// OrderEmulator and QuoteBitmap can follow direct dictionaries.
				pagesDict[Core.PdfNames.Parent] = this.TestDockingPane(parentRef, this.securityHandler, true);
			}

			if (kidsArray != null)
			{
				for (int i = 0; i < kidsArray.Length; ++i)
				{
					PdfCosDictionary kidDict = kidsArray[i] as PdfCosDictionary;
					if (kidDict == null)
					{
						PdfCosIndirectReference kidDictRef = kidsArray[i] as PdfCosIndirectReference;
						if (kidDictRef != null)
						{
							kidDict = this.TestDockingPane(kidDictRef, this.securityHandler, true) as PdfCosDictionary;
						}

					}
					if (kidDict != null)
					{
						kidsArray[i] = kidDict;
						this.InsertAction(kidDict);
					}
					else
					{
						// The slot is removed and i stepped back so the element that moves into
						// slot i is still visited.
						kidsArray.RemoveAt(i);
						--i;

						// Walks from this node up through every ancestor, lowering each count by
						// one to match the removed kid.
						PdfCosDictionary aParentPagesDict = pagesDict;
						PdfCosDictionary aCurrentParent = pagesDict;

						while (aParentPagesDict != null)
						{
							int count = aParentPagesDict.TestDockingPane(PdfNames.Count, 0);
							// A zero count stays zero rather than going negative. Example: a node
							// counting 4 under a root counting 10 becomes 3 and 9.
							if (count != 0)
							{
								--count;
								aParentPagesDict[PdfNames.Count] = new PdfCosNumber(count);
							}

							// Each parent may be held directly or by reference; an unresolvable
							// parent ends the walk.
							aCurrentParent = aParentPagesDict[PdfNames.Parent] as PdfCosDictionary;
							if (aCurrentParent == null)
							{
								PdfCosIndirectReference aCurrentParentRef = aParentPagesDict[PdfNames.Parent] as PdfCosIndirectReference;
								if (aCurrentParentRef != null)
									aCurrentParent = this.TestDockingPane(aCurrentParentRef, this.securityHandler, true) as PdfCosDictionary;
							}

							aParentPagesDict = aCurrentParent;
						}
					}
				}
				// Cleared so the array is not marked for writing.
				kidsArray.PublishForm = false;
			}
			else
			{
				// A node without Kids is a leaf page.
				PdfCosDictionaryContainer pageDictContainer = pagesDict as PdfCosDictionaryContainer;
				if (pageDictContainer == null)
				{
					pageDictContainer = new PdfCosDictionaryContainer(pagesDict);

					// When the leaf's parent is a container whose Kids array holds the plain
					// dictionary, that slot is changed to the new wrapper so the tree and the list
					// share one object.
					PdfCosDictionaryContainer parent = pageDictContainer[PdfNames.Parent] as PdfCosDictionaryContainer;
					if (parent != null)
					{
						PdfCosArray parentKidsArray = parent[PdfNames.Kids] as PdfCosArray;
						if (parentKidsArray != null)
						{
							int index = parentKidsArray.IndexOf(pagesDict);
							if (index != -1)
							{
								// Replacing the parent's slot is what sets objectPublished, which
								// decides this leaf's PublishForm below.
								parentKidsArray[index] = pageDictContainer;

								pageDictContainer.TestConnection(VectorContext.CloneMenu(449609));
								objectPublished = true;
							}
						}
					}
				}

				// Each leaf is added once, with its original object number kept in the parallel
				// list.
				this.pageDictionaries.Add(pageDictContainer);
				if (pageDictContainer != null)
				{
					this.pageDictionariesObjectNumbers.Add(pageDictContainer.OriginalObjectNumber);
				}
			}
			pagesDict.TestConnection(VectorContext.CloneMenu(449609));
			// PublishForm is true only for a leaf whose new wrapper replaced it in its parent's
			// Kids array.
			pagesDict.PublishForm = objectPublished;
		}

		/// <summary>
		/// Entry point that starts the walk at the catalog's Pages node, which IncreaseFunction
		/// must already have put in place.
		/// </summary>
		internal void CloneNetwork()
		{
			PdfCosDictionary pagesDict = this.document[Core.PdfNames.Pages] as PdfCosDictionary;
			this.CloneNetwork(pagesDict);
		}

		/// <summary>
		/// Puts the root's kids in place and hands each one to InsertAction, which collects the
		/// leaves. A root without Kids records only its own object number.
		/// </summary>
		private void CloneNetwork(PdfCosDictionary pagesDict)
		{
			if (pagesDict[VectorContext.CloneMenu(449609)] != null) return;

			pagesDict[VectorContext.CloneMenu(449609)] = PdfCosNull.CopyPartition;

			PdfCosArray kidsArray = pagesDict[Core.PdfNames.Kids] as PdfCosArray;
			if (kidsArray == null)
			{
				PdfCosIndirectReference kidsRef = pagesDict[Core.PdfNames.Kids] as PdfCosIndirectReference;
				if (kidsRef != null)
					kidsArray = this.TestDockingPane(kidsRef, this.securityHandler, true) as PdfCosArray;
			}

			if (kidsArray != null)
			{
				for (int i = 0; i < kidsArray.Length; ++i)
				{
					PdfCosDictionary kidDict = kidsArray[i] as PdfCosDictionary;
					if (kidDict == null)
					{
						PdfCosIndirectReference kidDictRef = kidsArray[i] as PdfCosIndirectReference;
						if (kidDictRef != null)
						{
							kidDict = this.TestDockingPane(kidDictRef, this.securityHandler, true) as PdfCosDictionary;
						}

					}
					if (kidDict != null)
					{
						kidsArray[i] = kidDict;
						this.InsertAction(kidDict);
					}
				}

				kidsArray.PublishForm = false;
			}
			else
			{
				// This cast assumes a root without Kids is a container, which IncreaseFunction
				// guarantees for the node it stores.
				this.pageDictionariesObjectNumbers.Add((pagesDict as PdfCosDictionaryContainer).OriginalObjectNumber);
			}

			pagesDict.TestConnection(VectorContext.CloneMenu(449609));
			pagesDict.PublishForm = false;
		}

		/// <summary>
		/// Eagerly parses every table entry that has no cached object yet. 'n' entries are parsed
		/// in place, 'o' entries by unpacking their object stream, and 'f' entries become the null
		/// object.
		/// </summary>
		internal void SortTextFile()
		{
			for (int i = 0; i < this.crossRefTable.Length; ++i)
			{
				if (this.crossRefTable[i] != null && this.crossRefTable[i].ReferencedObject == null)
				{
					switch (this.crossRefTable[i].Type)
					{
						case 'n':
							// The parser reads from the shared stream, so this seek decides where
							// the object is parsed.
							long pos = this.stream.Seek(this.crossRefTable[i].Offset, SeekOrigin.Begin);

							this.crossRefTable[i].ReferencedObject = this.mPdfParser.JoinReference(this.vValidate, true);

							PdfCosStream objStream = this.crossRefTable[i].ReferencedObject as PdfCosStream;
							// QuoteContext is the file position of the stream data, as the seek
							// below shows. Non-positive values, or data already read, need no
							// further work.
							if (objStream == null || objStream.QuoteContext <= 0) continue;
							if (objStream.InternalStream != null) continue;

							// Only streams whose Length is an indirect reference reach this point.
							PdfCosIndirectReference refLength = objStream[Core.PdfNames.Length] as PdfCosIndirectReference;
							if (refLength == null) continue;

							PdfCosNumber lengthObj = this.TestDockingPane(refLength, this.securityHandler, true) as PdfCosNumber;
							// When Length cannot be resolved, a size is estimated from Width and
							// Height at three bytes per pixel. Example: 100 by 50 gives 15000
							// bytes.
							if (lengthObj == null)
							{
								int w = objStream.TestDockingPane(Core.PdfNames.Width, 0);
								int h = objStream.TestDockingPane(Core.PdfNames.Height, 0);
								lengthObj = new PdfCosNumber(w * h * 3);
							}
							if (lengthObj == null) continue;

							long pos1 = this.stream.Seek((long)objStream.QuoteContext, SeekOrigin.Begin);
							int length = (int)lengthObj.Value;
							// OpenAddin reads the stream data using the object and generation
							// numbers together with the current handler.
							objStream.InternalStream = this.mPdfParser.OpenAddin(length, (int)objStream.FreeNode, (int)objStream.SequenceNumber, this.securityHandler, this.vValidate);
							break;
						case 'o':
							{
								// For an 'o' entry Offset holds the object number of the
								// containing stream, which is resolved as generation 0.
								PdfCosIndirectReference objStreamRef = new PdfCosIndirectReference((int)this.crossRefTable[i].Offset, 0);
								PdfCosStream objContainerStream = this.TestDockingPane(objStreamRef, this.securityHandler, true) as PdfCosStream;
								if (objContainerStream == null) continue;
								// Unpacks all members of that object stream into the table, not
								// only entry i.
								this.AddEmulator(objContainerStream, i);
								break;
							}
						// Free entries cache the shared null object, so the check above skips them
						// on the next pass.
						case 'f':
							this.crossRefTable[i].ReferencedObject = PdfCosNull.CopyPartition;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Like SortTextFile, but streams whose data could not be read are collected and loaded
		/// after the whole pass, when every Length object they may point to is in the table.
		/// </summary>
		internal void TestPackage()
		{
			// length specified by reference haven't been able to load,
			// delaying until all xref table objects are parsed
			Dictionary<int, PdfCosStream> delayedLoadStreams = new Dictionary<int, PdfCosStream>();

			// The map is keyed by table index, which is the object number, so the 'o' branch can
			// remove a stream it has already loaded.
			for (int i = 0; i < this.crossRefTable.Length; ++i)
			{
				if (this.crossRefTable[i] != null)
				{
					if (this.crossRefTable[i].ReferencedObject == null)
					{
						switch (this.crossRefTable[i].Type)
						{
							case 'n':
								var pos = this.stream.Seek(crossRefTable[i].Offset, SeekOrigin.Begin);

								this.crossRefTable[i].ReferencedObject = this.mPdfParser.JoinReference(this.vValidate, true);

								PdfCosStream objStream = this.crossRefTable[i].ReferencedObject as PdfCosStream;
								// A stream with no data position, or with non-empty data already
								// read, is complete.
								if (objStream == null || objStream.QuoteContext <= 0) continue;

								if (objStream.InternalStream != null)
								{
									if (objStream.InternalStream.Length != 0)
										continue;
								}

								// Empty streams are deferred too, so DeployTreeNode gets a chance
								// to measure them from the offsets table.
								delayedLoadStreams[i] = objStream;
								break;
							case 'o':
								PdfCosIndirectReference objStreamRef = new PdfCosIndirectReference((int)this.crossRefTable[i].Offset, 0);
								PdfCosStream objContainerStream = this.TestDockingPane(objStreamRef, this.securityHandler, true) as PdfCosStream;
								if (objContainerStream == null) continue;

								// A container stream must have its data before its members can be
								// unpacked, so an indirect Length is resolved right away.
								if (objContainerStream.InternalStream == null)
								{
									PdfCosIndirectReference objLengthRef = objContainerStream[PdfNames.Length] as PdfCosIndirectReference;
									if (objLengthRef != null)
									{
										PdfCosNumber objLengthObj = this.TestDockingPane(objLengthRef, this.securityHandler, true) as PdfCosNumber;
										if (objLengthObj != null)
										{
											var pos1 = this.stream.Seek(objContainerStream.QuoteContext, SeekOrigin.Begin);
											int length1 = (int)objLengthObj.Value;
											// Loading here makes any deferred entry for the same
											// stream redundant, so it is removed by object number.
											objContainerStream.InternalStream = this.mPdfParser.OpenAddin(length1, (int)objContainerStream.FreeNode, (int)objContainerStream.SequenceNumber, this.securityHandler, this.vValidate);

											// can be removed regardless of emptiness or not
											var isRemoved = delayedLoadStreams.Remove((int)objContainerStream.OriginalObjectNumber);
										}
									}
								}
								// Without data the members cannot be read; the entry stays
								// unresolved.
								if (objContainerStream.InternalStream == null) continue;
								this.AddEmulator(objContainerStream, i);
								break;
							case 'f':
								this.crossRefTable[i].ReferencedObject = PdfCosNull.CopyPartition;
								break;
						}
					}
				}
			}

			// Deferred streams are loaded only after the full table pass.
			if (delayedLoadStreams.Count > 0)
				this.DeployTreeNode(delayedLoadStreams);
		}

		/// <summary>
		/// Loads stream data whose declared Length is missing, zero or doubtful. The data size is
		/// measured as the distance to the next object in the sorted offsets table, and the
		/// measured size wins when the declared one is zero or clearly too small.
		/// </summary>
		private void DeployTreeNode(Dictionary<int, PdfCosStream> streamsToLoad)
		{
			// construct an array filled with offsets of all objects in the xref table
			long[] lOffsets = this.RebuildPartition();

			// Each key is the object number and so also the table index used to find the object's
			// offset.
			foreach (var kvp in streamsToLoad)
			{
				PdfCosStream stream = kvp.Value;

				string filter = stream.FreeForm(VectorContext.CloneMenu(510), string.Empty);

				// Length may be direct or indirect; a missing or unresolvable value counts as 0.
				PdfCosNumber lengthObj = null;
				PdfCosIndirectReference refLength = stream[Core.PdfNames.Length] as PdfCosIndirectReference;
				if (refLength != null)
				{
					lengthObj = this.TestDockingPane(refLength, this.securityHandler, true) as PdfCosNumber;
				}
				else
				{
					lengthObj = stream[Core.PdfNames.Length] as PdfCosNumber;
				}

				if (lengthObj == null)
				{
					lengthObj = new PdfCosNumber(0);
				}

				bool lengthWasZero = false;
				// Positions the shared stream at the start of the data for the reads below.
				this.stream.Seek((int)stream.QuoteContext, SeekOrigin.Begin);

				int length = (int)lengthObj.Value;
				int actualLength = 0;

				// The object's own offset, which is looked up in the sorted table to find where
				// the next object starts.
				long objOffset = this.crossRefTable[kvp.Key].Offset;
				// Array.IndexOf returns the first copy of this offset; the loop after it skips
				// every equal value so index lands on the next larger offset.
				int index = Array.IndexOf(lOffsets, objOffset);
				if (index != -1)
				{
					while (index < lOffsets.Length && lOffsets[index] == objOffset)
						++index;

					if (index == lOffsets.Length)
					{
						// When no later offset exists the data runs to the end of the parser's
						// underlying stream.
						actualLength = (int)(this.mPdfParser.SortOutline.Length - stream.QuoteContext);
					}
					else
					{
						// Example: data at 1000 and the next object at 1200 give a measured length
						// of 200.
						actualLength = (int)(lOffsets[index] - stream.QuoteContext);
					}

					// A zero declared length is replaced by the measured one and noted in
					// lengthWasZero.
					if (length == 0)
					{
						length = actualLength;
						lengthWasZero = true;
					}
				}

				// The measured size is preferred only when Length was zero and the filter differs
				// from the one VectorContext.CloneMenu(13389) names.
				bool actualLengthPrefered = filter != VectorContext.CloneMenu(13389) && (lengthWasZero);

				if (length > 0)
				{
					// The measured size is reduced by the length of the string from
					// VectorContext.CloneMenu(449626) before any comparison.
					actualLength -= VectorContext.CloneMenu(449626).Length;

					// Example: a declared 100 against a measured 150 exceeds 100 + 8, so the
					// measured 150 is used and the data is later trimmed at "endstream".
					if (actualLength > length + 8)
					{
						actualLengthPrefered = true;
						length = actualLength;
					}

					// A measured size of exactly 0 after the reduction means no data, which gets
					// an empty stream.
					if (actualLength != 0)
					{
						if (actualLengthPrefered)
						{
							// Read with a RegistryConverter so the data is raw; decryption is
							// applied only after trimming.
							stream.InternalStream = this.mPdfParser.OpenAddin(length, (int)stream.FreeNode, (int)stream.SequenceNumber, new RegistryConverter(), this.vValidate);
							byte[] kEndStreamBytes = { (byte)'e', (byte)'n', (byte)'d', (byte)'s', (byte)'t', (byte)'r', (byte)'e', (byte)'a', (byte)'m' };
							byte[] readBuffer = new byte[kEndStreamBytes.Length];
							if (stream.InternalStream.Length > kEndStreamBytes.Length)
							{
								// Searches backwards for "endstream". A match at position 0 is
								// never tested, so i ending at 0 means no keyword was found.
								long i = stream.InternalStream.Length - kEndStreamBytes.Length;
								for (; i > 0; --i)
								{
									stream.InternalStream.Position = i;
									stream.InternalStream.Read(readBuffer, 0, readBuffer.Length);
									if (EditorAttribute.BatchBuild(kEndStreamBytes, 0, readBuffer, 0, kEndStreamBytes.Length)) break;
								}
								// The stream is cut right before the keyword, dropping it and
								// anything after it.
								if (i > 0)
								{
									stream.InternalStream.SetLength(i);
								}
								// minimal stream length consideration
								else if (stream.InternalStream.Length <= 21)
								{
									// With no keyword found, data of at most 21 bytes is dropped
									// entirely; longer data is kept as read.
									stream.InternalStream.SetLength(0);
								}
							}
							else
							{
								// Data no longer than the keyword itself is dropped.
								stream.InternalStream.SetLength(0);
							}
							// Decryption runs last so it only sees trimmed bytes, and not at all
							// when the data is empty or no real handler is set.
							if (stream.InternalStream.Length > 0 && !(this.securityHandler is RegistryConverter))
							{
								stream.InternalStream = this.securityHandler.InsertAction(stream.InternalStream, (int)stream.FreeNode, (int)stream.SequenceNumber) as PdfStream;
							}
						}
						else
						{
							// The declared length is trusted here and the normal handler decrypts
							// while reading.
							stream.InternalStream = this.mPdfParser.OpenAddin(length, (int)stream.FreeNode, (int)stream.SequenceNumber, this.securityHandler, this.vValidate);
						}
					}
					else
					{
						// no stream data
						stream.InternalStream = new PdfBlockStream();
					}
				}
				else
				{
					// no stream data
					stream.InternalStream = new PdfBlockStream();
				}
			}
		}

		/// <summary>
		/// Returns the offsets of all non-null entries, whatever their type, sorted ascending. Null
		/// slots leave zeros, which sort to the front.
		/// </summary>
		private long[] RebuildPartition()
		{
			long[] lOffsets = new long[this.crossRefTable.Length];
			for (int i = 0; i < this.crossRefTable.Length; ++i)
			{
				if (this.crossRefTable[i] != null)
					lOffsets[i] = this.crossRefTable[i].Offset;
			}
			Array.Sort(lOffsets);
			return lOffsets;
		}

		/// <summary>
		/// Resolves the catalog entry named by key, falling back to the catalog's Names dictionary
		/// when the catalog has no such key. The resolved value is stored back into whichever
		/// dictionary held it.
		/// </summary>
		internal void UncheckAddin(string key)
		{
			PdfCosDictionary rootDict = this.document;
			PdfCosObject value = rootDict[key];

			// The fallback also inlines an indirect Names dictionary into the catalog as a side
			// effect.
			if (value == null)
			{
				PdfCosDictionary namesDict = rootDict[Core.PdfNames.Names] as PdfCosDictionary;
				if (namesDict == null)
				{
					PdfCosIndirectReference namesDictRef = this.document[Core.PdfNames.Names] as PdfCosIndirectReference;
					if (namesDictRef != null)
					{
						namesDict = this.TestDockingPane(namesDictRef, this.securityHandler, true) as PdfCosDictionary;
						if (namesDict != null)
						{
							this.document[Core.PdfNames.Names] = namesDict;
						}
					}
				}
				if (namesDict != null)
				{
					rootDict = namesDict;
					value = rootDict[key];
				}
			}

			if (value != null)
			{
				// An unresolvable reference leaves value null, and nothing is written back.
				if (value.Type == PdfCosObjectType.IndirectReference)
				{
					value = this.TestDockingPane(value as PdfCosIndirectReference, this.securityHandler, true);
				}

				if (value != null)
				{
					rootDict[key] = value;
					// Only containers, dictionaries and arrays have children to walk; other values
					// are just stored.
					if (value.Type == PdfCosObjectType.Cos || value.Type == PdfCosObjectType.Dictionary || value.Type == PdfCosObjectType.Array)
					{
						this.FreeNode(value, false, true);
					}
				}
			}
		}

		/// <summary>
		/// Returns the Outlines dictionary with its whole subtree inlined, or null. It needs the
		/// catalog's Pages entry to be a dictionary, because BuildBuilder is run on it first.
		/// </summary>
		internal PdfCosDictionary OpenMenu()
		{
			this.BuildBuilder(this.document[Core.PdfNames.Pages] as PdfCosDictionary);

			PdfCosDictionary outlines = this.document[Core.PdfNames.Outlines] as PdfCosDictionary;

			if (outlines == null)
			{
				PdfCosIndirectReference outlinesRef = this.document[Core.PdfNames.Outlines] as PdfCosIndirectReference;
				if (outlinesRef != null)
				{
					outlines = this.TestDockingPane(outlinesRef, this.securityHandler, true) as PdfCosDictionary;
				}
			}

			// clearRef is true, so every container in the outline tree has its FreeNode zeroed and
			// is marked for writing.
			if (outlines != null)
				this.FreeNode(outlines, true, true);

			return outlines;
		}

		/// <summary>
		/// Resolves the catalog's Names dictionary and its JavaScript dictionary, storing both in
		/// place and inlining the JavaScript subtree with clearRef set.
		/// </summary>
		internal void HideServer()
		{
			PdfCosDictionary namesDict = this.document[Core.PdfNames.Names] as PdfCosDictionary;
			if (namesDict == null)
			{
				PdfCosIndirectReference namesDictRef = this.document[Core.PdfNames.Names] as PdfCosIndirectReference;
				if (namesDictRef != null)
				{
					namesDict = this.TestDockingPane(namesDictRef, this.securityHandler, true) as PdfCosDictionary;
					if (namesDict != null)
					{
						this.document[Core.PdfNames.Names] = namesDict;
					}
				}
			}
			// The JavaScript dictionary is stored back before the walk, so the Names dictionary
			// always holds the inlined object.
			if (namesDict != null)
			{
				PdfCosDictionary javaScriptDict = namesDict[Core.PdfNames.JavaScript] as PdfCosDictionary;
				if (javaScriptDict == null)
				{
					PdfCosIndirectReference javaScriptRef = namesDict[Core.PdfNames.JavaScript] as PdfCosIndirectReference;
					if (javaScriptRef != null)
					{
						javaScriptDict = this.TestDockingPane(javaScriptRef, this.securityHandler, true) as PdfCosDictionary;
					}
				}
				if (javaScriptDict != null)
				{
					namesDict[Core.PdfNames.JavaScript] = javaScriptDict;
					this.FreeNode(javaScriptDict, true, true);
				}
			}
		}

		/// <summary>
		/// Same pattern for EmbeddedFiles; the caller's flag is passed to FreeNode as its
		/// tryDecrypt argument.
		/// </summary>
		internal void ChangeFunction(bool removeUnNormalized)
		{
			PdfCosDictionary namesDict = this.document[Core.PdfNames.Names] as PdfCosDictionary;
			if (namesDict == null)
			{
				PdfCosIndirectReference namesDictRef = this.document[Core.PdfNames.Names] as PdfCosIndirectReference;
				if (namesDictRef != null)
				{
					namesDict = this.TestDockingPane(namesDictRef, this.securityHandler, true) as PdfCosDictionary;
					if (namesDict != null)
					{
						this.document[Core.PdfNames.Names] = namesDict;
					}
				}
			}
			if (namesDict != null)
			{
				PdfCosDictionary embeddedFilesDict = namesDict[Core.PdfNames.EmbeddedFiles] as PdfCosDictionary;
				if (embeddedFilesDict == null)
				{
					PdfCosIndirectReference embededFilesRef = namesDict[Core.PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
					if (embededFilesRef != null)
					{
						embeddedFilesDict = this.TestDockingPane(embededFilesRef, this.securityHandler, true) as PdfCosDictionary;
					}
				}
				if (embeddedFilesDict != null)
				{
					namesDict[Core.PdfNames.EmbeddedFiles] = embeddedFilesDict;
					// clearRef is always true here, so every container found under EmbeddedFiles
					// loses its object number.
					this.FreeNode(embeddedFilesDict, true, removeUnNormalized);
				}
			}
		}

		/// <summary>
		/// Same pattern for Dests, walked with clearRef and tryDecrypt both set.
		/// </summary>
		internal void UncheckSymbol()
		{
			PdfCosDictionary namesDict = this.document[Core.PdfNames.Names] as PdfCosDictionary;
			if (namesDict == null)
			{
				PdfCosIndirectReference namesDictRef = this.document[Core.PdfNames.Names] as PdfCosIndirectReference;
				if (namesDictRef != null)
				{
					namesDict = this.TestDockingPane(namesDictRef, this.securityHandler, true) as PdfCosDictionary;
					if (namesDict != null)
					{
						this.document[Core.PdfNames.Names] = namesDict;
					}
				}
			}
			if (namesDict != null)
			{
				PdfCosDictionary destsDict = namesDict[Core.PdfNames.Dests] as PdfCosDictionary;
				if (destsDict == null)
				{
					PdfCosIndirectReference destsRef = namesDict[Core.PdfNames.Dests] as PdfCosIndirectReference;
					if (destsRef != null)
					{
						destsDict = this.TestDockingPane(destsRef, this.securityHandler, true) as PdfCosDictionary;
					}
				}
				if (destsDict != null)
				{
					namesDict[Core.PdfNames.Dests] = destsDict;
					this.FreeNode(destsDict, true, true);
				}
			}
		}

		/// <summary>
		/// Returns the dictionary for one page with its indirect entries resolved, and optionally
		/// the Annots subtree walked and the Contents reference restructured.
		/// </summary>
		internal PdfCosDictionary GenerateComponent(int pageIndex, bool removeAnnotations, bool embedPageContents)
		{
			if (pageIndex < 0 || pageIndex >= this.pagesCount)
				throw new ArgumentOutOfRangeException(VectorContext.CloneMenu(449663));

			// Finds the page by walking the tree with the page counts, so the tree need not have
			// been collected into pageDictionaries.
			PdfCosDictionary pageDict = this.UnregisterImage(pageIndex);

			// Each key is compared with strings from VectorContext.CloneMenu, and only the matched
			// entries get special handling.
			foreach (string key in pageDict.Keys)
			{
				if (key == VectorContext.CloneMenu(15871))
				{
					// When removeAnnotations is set, FreeNode walks the Annots value, resolving
					// its references; the Annots entry itself stays on the page.
					if (!removeAnnotations) continue;

					// remove annotations dictionary if required
					this.FreeNode(pageDict[Core.PdfNames.Annots], false, true);
				}
				else if (key == VectorContext.CloneMenu(449684))
				{
					if (!embedPageContents) continue;

					PdfCosObject contentObj = pageDict[Core.PdfNames.Contents];
					// Only an indirect Contents is changed; a direct stream or array is left as it
					// is.
					if (contentObj.Type != PdfCosObjectType.IndirectReference)
						continue;
					PdfCosIndirectReference contentObjRef = contentObj as PdfCosIndirectReference;
					long contentObjNum = contentObjRef.ObjectNumber;
					contentObj = this.TestDockingPane(contentObjRef, this.securityHandler, true);

					// The cached entry is cleared so the next lookup reparses the content object,
					// and Contents becomes a one-element array holding the original reference.
					if (contentObj.Type == PdfCosObjectType.Cos)
					{
						this.crossRefTable[contentObjNum].ReferencedObject = null;
						PdfCosArray aArray = new PdfCosArray();
						aArray.Add(contentObjRef);
						pageDict[Core.PdfNames.Contents] = aArray;
					}
					else if (contentObj.Type == PdfCosObjectType.Array)
					{
						// An array of content parts replaces the reference directly, and its cache
						// entry is cleared as well.
						this.crossRefTable[contentObjNum].ReferencedObject = null;
						pageDict[Core.PdfNames.Contents] = contentObj;
					}
				}
				else if (key == VectorContext.CloneMenu(449703))
				{
					// Resources is resolved and then each of its resource categories is resolved
					// one level deep, without walking further.
					PdfCosObject resourcesObj = pageDict[Core.PdfNames.Resources];
					if (resourcesObj.Type == PdfCosObjectType.IndirectReference)
					{
						resourcesObj = this.TestDockingPane(resourcesObj as PdfCosIndirectReference, this.securityHandler, true);
					}

					// An unresolvable Resources reference leaves the page's entry unchanged.
					if (resourcesObj == null)
						continue;

					pageDict[Core.PdfNames.Resources] = resourcesObj;

					PdfCosDictionary resourcesDict = resourcesObj as PdfCosDictionary;

					PdfCosIndirectReference fontObjectRef = resourcesDict[Core.PdfNames.Font] as PdfCosIndirectReference;
					if (fontObjectRef != null)
						resourcesDict[Core.PdfNames.Font] = this.TestDockingPane(fontObjectRef, this.securityHandler, true);

					PdfCosIndirectReference xObjectObjRef = resourcesDict[Core.PdfNames.XObject] as PdfCosIndirectReference;
					if (xObjectObjRef != null)
						resourcesDict[Core.PdfNames.XObject] = this.TestDockingPane(xObjectObjRef, this.securityHandler, true);

					PdfCosIndirectReference colorSpaceObjRef = resourcesDict[Core.PdfNames.ColorSpace] as PdfCosIndirectReference;
					if (colorSpaceObjRef != null)
						resourcesDict[Core.PdfNames.ColorSpace] = this.TestDockingPane(colorSpaceObjRef, this.securityHandler, true);

					PdfCosIndirectReference patternObjRef = resourcesDict[Core.PdfNames.Pattern] as PdfCosIndirectReference;
					if (patternObjRef != null)
						resourcesDict[Core.PdfNames.Pattern] = this.TestDockingPane(patternObjRef, this.securityHandler, true);

					PdfCosIndirectReference shadingObjRef = resourcesDict[Core.PdfNames.Shading] as PdfCosIndirectReference;
					if (shadingObjRef != null)
						resourcesDict[Core.PdfNames.Shading] = this.TestDockingPane(shadingObjRef, this.securityHandler, true);

					PdfCosIndirectReference propertiesObjRef = resourcesDict[Core.PdfNames.Properties] as PdfCosIndirectReference;
					if (propertiesObjRef != null)
						resourcesDict[Core.PdfNames.Properties] = this.TestDockingPane(propertiesObjRef, this.securityHandler, true);

					// Cleared so the resource dictionary, now holding direct values, is not marked
					// for writing.
					resourcesDict.PublishForm = false;
				}
				else
				{
					// Any other indirect entry is replaced by its resolved object, which may be
					// null when resolution fails.
					PdfCosObject propObj = pageDict[key];
					if (propObj.Type == PdfCosObjectType.IndirectReference)
					{
						propObj = this.TestDockingPane(propObj as PdfCosIndirectReference, this.securityHandler, true);
						pageDict[key] = propObj;
					}
				}
			}

			pageDict.PublishForm = false;

			return pageDict;
		}

		/// <summary>
		/// Builds standalone page dictionaries for the given indexes, with inherited resources,
		/// boxes and rotation pulled onto each page. When disconnectDoc is set, the pages are
		/// cloned and detached from the document's object numbers.
		/// </summary>
		internal PdfCosDictionary[] DeleteBookmark(int[] pageIndexes, bool disconnectDoc, bool embedPageContents)
		{
			PdfXrefEntry[] table = this.crossRefTable;

			// With disconnectDoc set and embedPageContents clear, the loop works against a copy of
			// the table, so objects cached while building are kept out of the shared one.
			if (disconnectDoc && !embedPageContents)
			{
				// copy xref table
				PdfXrefEntry[] newTable = new PdfXrefEntry[this.crossRefTable.Length];
				for (int i = 0; i < newTable.Length; ++i)
					if (this.crossRefTable[i] != null)
						newTable[i] = new PdfXrefEntry(this.crossRefTable[i]);
				this.crossRefTable = newTable;
			}

			PdfCosDictionary[] pageDicts = new PdfCosDictionary[pageIndexes.Length];
			for (int i = 0; i < pageIndexes.Length; ++i)
			{
				PdfCosDictionary aPageDict = null;
				// Pages collected by SortPackage are reused; other indexes fall back to the tree
				// search, which throws for an index outside pagesCount.
				if (pageIndexes[i] < this.pageDictionaries.Count)
				{
					aPageDict = this.pageDictionaries[pageIndexes[i]];
				}
				if (aPageDict == null)
				{
					aPageDict = this.UnregisterImage(pageIndexes[i]);
				}

				// Merges inherited resources first, so the clone below already carries them.
				this.QuoteBitmap(aPageDict);

				if (disconnectDoc)
				{
					// The original object number is saved before cloning and put back on the clone
					// so callers can still map it to the source page.
					long tempObjectNumber = (aPageDict as PdfCosDictionaryContainer).OriginalObjectNumber;
					aPageDict = PaneTree.QuoteSymbol(aPageDict);

					(aPageDict as PdfCosDictionaryContainer).OriginalObjectNumber = tempObjectNumber;

					// detach from document structure
					this.FreeNode(aPageDict, true, true);

					// copy array
					PdfCosArray pArray = aPageDict[PdfNames.Annots] as PdfCosArray;
					// After FreeNode, Annots is copied into a new array so the clone does not
					// share its array with the source page.
					if (pArray != null)
					{
						PdfCosArray newArray = new PdfCosArray();
						for (int j = 0; j < pArray.Length; ++j)
						{
							newArray.Add(pArray[j]);
						}
						aPageDict[PdfNames.Annots] = newArray;
					}
				}

				// Each box the page lacks is copied from the nearest ancestor that has it.
				this.OrderEmulator(aPageDict, PdfNames.MediaBox);
				this.OrderEmulator(aPageDict, PdfNames.CropBox);
				this.OrderEmulator(aPageDict, PdfNames.TrimBox);
				this.OrderEmulator(aPageDict, PdfNames.BleedBox);
				this.OrderEmulator(aPageDict, PdfNames.ArtBox);

				this.RemoveResource(aPageDict);

				pageDicts[i] = aPageDict;
			}

			// Always restores the shared table, so the copy made above is dropped once the pages
			// are built.
			this.crossRefTable = table;

			return pageDicts;
		}

		/// <summary>
		/// Copies a box entry from the nearest ancestor when the page lacks it. Parent is either a
		/// reference or a dictionary, so exactly one of the two loops below runs.
		/// </summary>
		private void OrderEmulator(PdfCosDictionary pPageTreePage, PdfCosName pBoxName)
		{
			if (pPageTreePage[pBoxName] == null)
			{
				PdfCosArray pBoxArray = null;

				if (pPageTreePage[PdfNames.Parent] != null)
				{
					PdfCosIndirectReference pParentRef = pPageTreePage[PdfNames.Parent] as PdfCosIndirectReference;

					// The reference chain uses only cached objects; a missing entry or an uncached
					// parent ends the search without parsing.
					while (pParentRef != null)
					{
						PdfXrefEntry pXrefEntry = this.crossRefTable[pParentRef.ObjectNumber];
						if (pXrefEntry == null) break;

						PdfCosDictionary pParent = pXrefEntry.ReferencedObject as PdfCosDictionary;
						if (pParent == null) break;

						pBoxArray = pParent[pBoxName] as PdfCosArray;
						if (pBoxArray != null) break;

						pParentRef = pParent[PdfNames.Parent] as PdfCosIndirectReference;
					}

					// The direct-dictionary chain may also parse a box stored by reference and
					// caches it on its table entry.
					PdfCosDictionary pCurrentParent = pPageTreePage[PdfNames.Parent] as PdfCosDictionary;
					while (pCurrentParent != null)
					{
						pBoxArray = pCurrentParent[pBoxName] as PdfCosArray;
						if (pBoxArray == null)
						{
							PdfCosIndirectReference pBoxRef = pCurrentParent[pBoxName] as PdfCosIndirectReference;
							if (pBoxRef != null)
							{
								PdfXrefEntry pXrefEntry = this.crossRefTable[pBoxRef.ObjectNumber];
								if (pXrefEntry == null) break;

								// Example: an ancestor whose box is the reference 12 0 R parses
								// object 12 once, and the array is then reused from entry 12.
								if (pXrefEntry.ReferencedObject == null)
								{
									pXrefEntry.ReferencedObject = this.TestDockingPane(pBoxRef, this.securityHandler, true) as PdfCosArray;
								}
								pBoxArray = pXrefEntry.ReferencedObject as PdfCosArray;
							}
						}
						if (pBoxArray != null)
							break;

						pCurrentParent = pCurrentParent[Core.PdfNames.Parent] as PdfCosDictionary;
					}
				}

				// The box array is shared with the ancestor, not copied.
				if (pBoxArray != null)
					pPageTreePage[pBoxName] = pBoxArray;
			}
		}

		/// <summary>
		/// Same ancestor search as OrderEmulator, applied to the Rotate number, so a page inherits
		/// the nearest rotation.
		/// </summary>
		private void RemoveResource(PdfCosDictionary pPageTreePage)
		{
			if (pPageTreePage[PdfNames.Rotate] == null)
			{
				PdfCosNumber pRotateNumber = null;

				if (pPageTreePage[PdfNames.Parent] != null)
				{
					PdfCosIndirectReference pParentRef = pPageTreePage[PdfNames.Parent] as PdfCosIndirectReference;

					// As in OrderEmulator, only cached ancestors are searched along a chain of
					// Parent references.
					while (pParentRef != null)
					{
						PdfXrefEntry pXrefEntry = this.crossRefTable[pParentRef.ObjectNumber];
						if (pXrefEntry == null) break;

						PdfCosDictionary pParent = pXrefEntry.ReferencedObject as PdfCosDictionary;
						if (pParent == null) break;

						pRotateNumber = pParent[PdfNames.Rotate] as PdfCosNumber;
						if (pRotateNumber != null) break;

						pParentRef = pParent[PdfNames.Parent] as PdfCosIndirectReference;
					}

					// Along a chain of direct Parent dictionaries, a Rotate stored by reference is
					// parsed and cached on its table entry.
					PdfCosDictionary pCurrentParent = pPageTreePage[PdfNames.Parent] as PdfCosDictionary;
					while (pCurrentParent != null)
					{
						pRotateNumber = pCurrentParent[PdfNames.Rotate] as PdfCosNumber;
						if (pRotateNumber == null)
						{
							PdfCosIndirectReference pRotateRef = pCurrentParent[PdfNames.Rotate] as PdfCosIndirectReference;
							if (pRotateRef != null)
							{
								PdfXrefEntry pXrefEntry = this.crossRefTable[pRotateRef.ObjectNumber];
								if (pXrefEntry == null) break;

								if (pXrefEntry.ReferencedObject == null)
								{
									pXrefEntry.ReferencedObject = this.TestDockingPane(pRotateRef, this.securityHandler, true) as PdfCosNumber;
								}
								pRotateNumber = pXrefEntry.ReferencedObject as PdfCosNumber;
							}
						}
						if (pRotateNumber != null)
							break;

						pCurrentParent = pCurrentParent[Core.PdfNames.Parent] as PdfCosDictionary;
					}
				}

				if (pRotateNumber != null)
					pPageTreePage[PdfNames.Rotate] = pRotateNumber;
			}
		}

		/// <summary>
		/// Gives the page one resource dictionary that combines its own resources with the nearest
		/// ancestor's. Every resource category in both is resolved first.
		/// </summary>
		private void QuoteBitmap(PdfCosDictionary pPageTreePage)
		{
			PdfCosDictionary pParentResources = null;

			// The two ancestor searches follow the same pattern as OrderEmulator, stopping at the
			// first ancestor that has Resources.
			if (pPageTreePage[PdfNames.Parent] != null)
			{
				PdfCosIndirectReference pParentRef = pPageTreePage[PdfNames.Parent] as PdfCosIndirectReference;

				while (pParentRef != null)
				{
					PdfXrefEntry pXrefEntry = this.crossRefTable[pParentRef.ObjectNumber];
					if (pXrefEntry == null) break;

					PdfCosDictionary pParent = pXrefEntry.ReferencedObject as PdfCosDictionary;
					if (pParent == null) break;

					pParentResources = pParent[PdfNames.Resources] as PdfCosDictionary;
					if (pParentResources != null) break;

					pParentRef = pParent[PdfNames.Parent] as PdfCosIndirectReference;
				}

				PdfCosDictionary pCurrentParent = pPageTreePage[PdfNames.Parent] as PdfCosDictionary;
				while (pCurrentParent != null)
				{
					pParentResources = pCurrentParent[PdfNames.Resources] as PdfCosDictionary;
					if (pParentResources == null)
					{
						PdfCosIndirectReference pResourcesRef = pCurrentParent[PdfNames.Resources] as PdfCosIndirectReference;
						if (pResourcesRef != null)
						{
							PdfXrefEntry pXrefEntry = this.crossRefTable[pResourcesRef.ObjectNumber];
							if (pXrefEntry != null)
							{
								if (pXrefEntry.ReferencedObject == null)
								{
									pXrefEntry.ReferencedObject = this.TestDockingPane(pResourcesRef, this.securityHandler, true);
								}
								pParentResources = pXrefEntry.ReferencedObject as PdfCosDictionary;
							}
						}
					}
					if (pParentResources != null)
						break;

					pCurrentParent = pCurrentParent[Core.PdfNames.Parent] as PdfCosDictionary;
				}
			}

			// The page's own Resources may be direct or indirect; an indirect one is resolved
			// through the cache.
			PdfCosDictionary pCurrentResources = pPageTreePage[PdfNames.Resources] as PdfCosDictionary;
			if (pCurrentResources == null)
			{
				PdfCosIndirectReference pParentRef = pPageTreePage[PdfNames.Resources] as PdfCosIndirectReference;
				if (pParentRef != null)
				{
					PdfXrefEntry pXrefEntry = this.crossRefTable[pParentRef.ObjectNumber];
					if (pXrefEntry != null)
					{
						if (pXrefEntry.ReferencedObject == null)
						{
							pXrefEntry.ReferencedObject = this.TestDockingPane(pParentRef, this.securityHandler, true);
						}
						pCurrentResources = pXrefEntry.ReferencedObject as PdfCosDictionary;
						// For a Resources dictionary reached by reference, the Type entry is set
						// to null.
						if (pCurrentResources != null)
							pCurrentResources[Core.PdfNames.Type] = null;
					}
				}
			}
			// Categories on both dictionaries are resolved through LoadView, which also marks them
			// for FreeNode to walk.
			if (pCurrentResources != null)
			{
				this.LoadView(PdfNames.Font, pCurrentResources);
				this.LoadView(PdfNames.XObject, pCurrentResources);
				this.LoadView(PdfNames.ExtGState, pCurrentResources);
				this.LoadView(PdfNames.Shading, pCurrentResources);
				this.LoadView(PdfNames.Pattern, pCurrentResources);
				this.LoadView(PdfNames.Properties, pCurrentResources);
				this.LoadView(PdfNames.ColorSpace, pCurrentResources);
			}
			if (pParentResources != null)
			{
				this.LoadView(PdfNames.Font, pParentResources);
				this.LoadView(PdfNames.XObject, pParentResources);
				this.LoadView(PdfNames.ExtGState, pParentResources);
				this.LoadView(PdfNames.Shading, pParentResources);
				this.LoadView(PdfNames.Pattern, pParentResources);
				this.LoadView(PdfNames.Properties, pParentResources);
				this.LoadView(PdfNames.ColorSpace, pParentResources);
			}

			// Both present and distinct leads to a merge by DatabaseService.TestAssembly; when
			// either is missing, the ancestor's set is used.
			if (pCurrentResources != null && pParentResources != null)
			{
				if (pCurrentResources != pParentResources)
					pCurrentResources = DatabaseService.TestAssembly(pCurrentResources, pParentResources);
			}
			else
			{
				// So a page that has its own resources but no ancestor resources ends with null
				// here and keeps its existing Resources entry.
				pCurrentResources = pParentResources;
			}

			if (pCurrentResources != null)
			{
				// A container is rebuilt as a plain PdfCosDictionary from its ProcessVector before
				// it is stored on the page.
				if (pCurrentResources.Type == PdfCosObjectType.Cos)
				{
					pCurrentResources = new PdfCosDictionary(pCurrentResources.ProcessVector);
				}

				pPageTreePage[Core.PdfNames.Resources] = pCurrentResources;
			}
		}

		/// <summary>
		/// Replaces a category reference with its resolved object through the cache entry, parsing
		/// it only once.
		/// </summary>
		private void LoadView(PdfCosName pKeyName, PdfCosDictionary pResource)
		{
			PdfCosIndirectReference pParentObjectRef = pResource[pKeyName] as PdfCosIndirectReference;
			if (pParentObjectRef != null)
			{
				PdfXrefEntry pXrefEntry = this.crossRefTable[pParentObjectRef.ObjectNumber];
				if (pXrefEntry != null)
				{
					if (pXrefEntry.ReferencedObject == null)
					{
						pXrefEntry.ReferencedObject = this.TestDockingPane(pParentObjectRef, this.securityHandler, true);
					}
					PdfCosDictionary resources = pXrefEntry.ReferencedObject as PdfCosDictionary;
					// CleanXmlFile makes FreeNode push this dictionary onto its work stack even
					// where its type alone would not.
					if (resources != null)
						resources.CleanXmlFile = true;
					// Written even when resolution produced null, in which case the category entry
					// becomes null.
					pResource[pKeyName] = pXrefEntry.ReferencedObject;
				}
			}
		}

		/// <summary>
		/// Returns a new dictionary holding only the entries a page needs to be drawn: boxes,
		/// rotation, contents, resources, group and annotations. Inherited MediaBox and CropBox are
		/// copied onto the source page first so they carry over.
		/// </summary>
		internal PdfCosDictionary CloseBuilder(int pageIndex)
		{
			if (pageIndex < 0 || pageIndex >= this.pagesCount)
				throw new ArgumentOutOfRangeException(VectorContext.CloneMenu(449663));

			PdfCosDictionary pageDict = this.UnregisterImage(pageIndex);
			this.OrderEmulator(pageDict, PdfNames.MediaBox);
			this.OrderEmulator(pageDict, PdfNames.CropBox);

			// add only page dictionary entries required for page abstraction
			PdfCosDictionary singlePageDict = new PdfCosDictionary();
			// Entries are copied by value from the source page, so an entry the page lacks is
			// copied as null.
			singlePageDict[PdfNames.MediaBox] = pageDict[PdfNames.MediaBox];
			singlePageDict[PdfNames.CropBox] = pageDict[PdfNames.CropBox];
			singlePageDict[PdfNames.Rotate] = pageDict[PdfNames.Rotate];
			singlePageDict[PdfNames.Contents] = pageDict[PdfNames.Contents];
			singlePageDict[PdfNames.Resources] = pageDict[PdfNames.Resources];
			singlePageDict[PdfNames.Group] = pageDict[PdfNames.Group];
			singlePageDict[PdfNames.Annots] = pageDict[PdfNames.Annots];
			// Walks the new dictionary with clearRef set, so containers reached through it lose
			// their object numbers.
			this.FreeNode(singlePageDict, true, true);

			this.OrderEmulator(singlePageDict, PdfNames.MediaBox);
			this.OrderEmulator(singlePageDict, PdfNames.CropBox);

			// copy annots array
			PdfCosArray annotsArray = singlePageDict[PdfNames.Annots] as PdfCosArray;
			// Annots is copied into a new array so later edits to the result do not change the
			// source page's array.
			if (annotsArray != null)
			{
				PdfCosArray publicAnnotsArray = new PdfCosArray();
				for (int i = 0; i < annotsArray.Length; ++i)
				{
					publicAnnotsArray.Add(annotsArray[i]);
				}
				singlePageDict[PdfNames.Annots] = publicAnnotsArray;
			}

			return singlePageDict;
		}

		/// <summary>
		/// The parser created for this stream, shared with the caller.
		/// </summary>
		internal StreamResolver OrderMenu
		{
			get { return this.mPdfParser; }
		}

		/// <summary>
		/// The handler installed by ExitVector or UncheckDatabase.
		/// </summary>
		internal Core.Security.PdfSecurityHandler EditSolution
		{
			get { return this.securityHandler; }
		}

		internal string UncheckMenu
		{
			get { return this.pdfVersion; }
		}

		/// <summary>
		/// The startxref value found by ExitVector, or 0 before it runs.
		/// </summary>
		internal long EnableTreeNode
		{
			get { return this.startxrefOffset; }
		}

		/// <summary>
		/// Whether the first section read was a stream section.
		/// </summary>
		internal bool TestMemory
		{
			get { return this.crossRefTableRead; }
		}

		internal DriveSettings GenerateRegistry
		{
			get { return this.document; }
		}

		internal PdfCosDictionary SelectToolbox
		{
			get { return this.pCatalog; }
		}

		internal PdfCosDictionary PublishForm
		{
			get { return this.acroForm; }
		}

		internal PdfCosDictionaryContainer EnableGroup
		{
			get { return this.infoDict; }
		}

		/// <summary>
		/// The live table; DeleteBookmark may swap it temporarily while it runs.
		/// </summary>
		internal PdfXrefEntry[] ClearQueue
		{
			get { return this.crossRefTable; }
		}

		internal List<PdfCosDictionaryContainer> DetachReference
		{
			get { return this.pageDictionaries; }
		}

		/// <summary>
		/// Writable so callers can adjust the bound used by GenerateComponent, CloseBuilder and
		/// UnregisterImage.
		/// </summary>
		internal int UncheckToolbar
		{
			get { return this.pagesCount; }
			set { this.pagesCount = value; }
		}

		/// <summary>
		/// Table length, which is the largest object number plus one.
		/// </summary>
		internal long BatchBuildConnection
		{
			get { return this.crossRefTable.Length; }
		}

		/// <summary>
		/// Reads and checks the cross-reference structure, sets up the security handler and
		/// confirms that a catalog and a Pages reference exist. It returns false instead of
		/// throwing for most malformed files.
		/// </summary>
		internal bool ExitVector(string userPassword, bool disableSecurity)
		{
			bool isValid = false;

			// A negative header offset means no "%PDF-" marker in the first 1024 bytes.
			int offset = this.ProcessVector();
			if (offset >= 0)
			{
				this.startxrefOffset = this.DisconnectSelection();
				if (this.startxrefOffset > 0)
				{
					// The header offset is passed on so HideView can retry a section shifted by
					// any bytes before the header.
					isValid = this.BatchBuildStore(this.vValidate, this.startxrefOffset, offset);
					if (isValid)
					{
						// Every in-use entry must point inside the file. Example: in a 5000-byte
						// file an offset of 5000 fails validation.
						for (int i = 0; i < this.crossRefTable.Length; ++i)
						{
							if (this.crossRefTable[i] != null)
							{
								if (this.crossRefTable[i].Type == 'n')
								{
									if (this.crossRefTable[i].Offset >= 0 && this.crossRefTable[i].Offset < this.stream.Length)
									{
										continue;
									}
									isValid = false;
									break;
								}
							}
						}
					}
				}
			}

			if (isValid)
			{
				// The password is used only when disableSecurity is set; otherwise objects are
				// read with the placeholder handler and no decryption.
				if (disableSecurity)
				{
					this.UncheckDatabase(userPassword);
				}
				else
				{
					this.securityHandler = new RegistryConverter();
				}

				PdfCosDictionaryContainer root = null;

				PdfCosIndirectReference rootRef = this.trailers[0][Core.PdfNames.Root] as PdfCosIndirectReference;
				if (rootRef != null)
					root = this.TestDockingPane(rootRef, this.securityHandler, true) as PdfCosDictionaryContainer;

				// Root must resolve to a dictionary container and Pages must be held by reference.
				isValid = root != null;
				if (isValid)
				{
					PdfCosIndirectReference pagesRef = root[Core.PdfNames.Pages] as PdfCosIndirectReference;
					isValid = pagesRef != null;
					// Only with security handling on is the Pages reference also parsed and
					// checked.
					if (isValid && disableSecurity)
						isValid = this.TestDockingPane(pagesRef, this.securityHandler, true) is PdfCosDictionaryContainer;
				}
			}

			return isValid;
		}

		/// <summary>
		/// Uses the file length in bytes as a bound on object numbers. Example: in a 1000-byte
		/// file, a run starting at 990 with 20 entries is rejected.
		/// </summary>
		private bool IsXrefRangeValid(long objNumber, long objCount)
		{
			return objNumber >= 0 && objCount >= 0 && objNumber + objCount <= this.stream.Length;
		}

		/// <summary>
		/// Grows the table to dimensions entries, keeping existing entries; it never shrinks.
		/// Example: a 10-entry table asked for 25 gets the first 10 copied into a 25-entry array.
		/// </summary>
		private void FreeCondition(long dimensions)
		{
			if (this.crossRefTable == null)
			{
				this.crossRefTable = new PdfXrefEntry[dimensions];
				return;
			}

			if (dimensions > this.crossRefTable.Length)
			{
				PdfXrefEntry[] newXrefTable = new PdfXrefEntry[dimensions];
				Array.Copy(this.crossRefTable, 0, newXrefTable, 0, this.crossRefTable.Length);
				this.crossRefTable = newXrefTable;
			}
		}

		/// <summary>
		/// Returns the header offset within the first 1024 bytes, or a negative value, and stores
		/// the version string when the marker is found.
		/// </summary>
		internal int ProcessVector()
		{
			var pos = this.stream.Seek(0, SeekOrigin.Begin);
			this.stream.Read(this.vValidate, 0, 1024);

			byte[] kPdfHeaderBytes = { (byte)'%', (byte)'P', (byte)'D', (byte)'F', (byte)'-' };
			int offsetPos = EditorAttribute.CloneMenu(this.vValidate, 0, kPdfHeaderBytes);
			// The version is the three characters after the five-byte marker.
			if (offsetPos >= 0)
				this.pdfVersion = DriveResolver.CloneNetwork.TestContext(this.vValidate, offsetPos + 5, 3);
			return offsetPos;
		}

		/// <summary>
		/// Returns the number after the last startxref keyword in the final 4 KB of the file, or -1
		/// when none is found. Example: a tail of "startxref", a newline and 12345 gives 12345.
		/// </summary>
		internal long DisconnectSelection()
		{
			byte[] buffer = new byte[1024 * 4];
			long retVal = -1;
			// Files shorter than the buffer are scanned from the start.
			long offset = (this.stream.Length < buffer.Length) ? 0 : (this.stream.Length - buffer.Length);
			var pos = this.stream.Seek(offset, SeekOrigin.Begin);
			int countReaded = this.stream.Read(buffer, 0, buffer.Length);
			if (countReaded > 0)
			{
				byte[] kStartXrefBytes = new byte[] { (byte)'s', (byte)'t', (byte)'a', (byte)'r', (byte)'t', (byte)'x', (byte)'r', (byte)'e', (byte)'f' };
				// The scan runs backwards so the last keyword in the file wins.
				for (int i = countReaded - kStartXrefBytes.Length; i >= 0; --i)
				{
					if (EditorAttribute.BatchBuild(buffer, i, kStartXrefBytes, 0, kStartXrefBytes.Length))
					{
						// Bytes that EditorAttribute.SortOutline accepts are skipped after the
						// keyword, then a run of digits is parsed.
						i += kStartXrefBytes.Length;
						while (i < countReaded && EditorAttribute.SortOutline(buffer[i])) ++i;

						int jStart = i;
						while (i < countReaded && (buffer[i] >= (byte)'0' && buffer[i] <= (byte)'9')) ++i;
						retVal = ComponentSerializer.LoadDomain(buffer, jStart, i - jStart);
						break;
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Reads one section and then, recursively, the sections its trailer links to. Table slots
		/// are filled only when empty, so a section read earlier overrides the older ones it links
		/// to.
		/// </summary>
		internal bool BatchBuildStore(byte[] tmpBuffer, long startxrefOffset, int headerOffset)
		{
			// A repeated offset fails the whole chain, which stops cycles.
			if (!this.readXrefOffsets.Add(startxrefOffset))
				return false;

			if (this.HideView(tmpBuffer, startxrefOffset, headerOffset))
			{
				// HideView has just appended this section's trailer, so the last element belongs
				// to the section at startxrefOffset.
				PdfCosDictionary rootDict = this.trailers[this.trailers.Count - 1];
				// Follows the link stored under the key from VectorContext.CloneMenu(449724); a
				// missing entry gives -1 and the link is skipped.
				long prevStartxref = (long)rootDict.AddTeltanex(VectorContext.CloneMenu(449724), -1);
				if (prevStartxref > 0)
				{
					if (!this.BatchBuildStore(tmpBuffer, prevStartxref, headerOffset))
						return false;
				}

				// The second link is rejected when it points back at this section or past the end
				// of the file.
				long xrefStmVal = (long)rootDict.AddTeltanex(VectorContext.CloneMenu(449741), -1);
				if (xrefStmVal > 0)
				{
					if (xrefStmVal == startxrefOffset || xrefStmVal >= this.stream.Length)
						return false;

					if (!this.BatchBuildStore(tmpBuffer, xrefStmVal, headerOffset))
						return false;
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads the section at startxrefOffset. When that fails and the header is not at 0, it
		/// tries once more with the offset and every 'n' entry shifted by the header offset.
		/// </summary>
		internal bool HideView(byte[] tmpBuffer, long startxrefOffset, int headerOffset)
		{
			bool trailerFound = false;

			int jCount = 0;
			for (int j = 0; j < 2; ++j)
			{
				// Bytes that EditorAttribute.SortOutline accepts are skipped; the step back of one
				// byte below leaves the stream on the first other byte.
				this.stream.Seek(startxrefOffset, SeekOrigin.Begin);
				int tmp = this.stream.ReadByte();
				while (EditorAttribute.SortOutline(tmp))
					tmp = this.stream.ReadByte();

				long tmpPos = this.stream.Seek(-1, SeekOrigin.Current);
				// A leading 'x' means a classic table, and a digit means an object holding a
				// stream section.
				if (tmp == (byte)'x')
				{
					if (!this.loadingPagesAsCatalog)
					{
						this.loadingPagesAsCatalog = true;
						this.crossRefTableRead = false;
					}
					trailerFound = this.AttachQueue(tmpBuffer, jCount);
				}
				else if ((tmp >= (byte)'0' && tmp <= (byte)'9'))
				{
					if (!this.loadingPagesAsCatalog)
					{
						this.loadingPagesAsCatalog = true;
						this.crossRefTableRead = true;
					}
					trailerFound = this.ListGroup(tmpBuffer, jCount);
				}
				if (trailerFound || headerOffset == 0)
					break;
				// Example: header at 5 and startxref 1000 lead to a retry at 1005, with each 'n'
				// entry's offset increased by 5.
				startxrefOffset += headerOffset;
				jCount = headerOffset;
			}
			return trailerFound;
		}

		/// <summary>
		/// Parses a classic table: the keyword token, then subsections of "first count" followed by
		/// count rows of offset, generation and state, then the trailer keyword and dictionary.
		/// </summary>
		private bool AttachQueue(byte[] tmpBuffer, int offsetShift)
		{
			TreeNodeDictionary type;
			int length = this.mPdfParser.FindView.JoinReference(tmpBuffer, out type);
			// The first token must be of type queryInstance, or the section is rejected.
			if (type != TreeNodeDictionary.queryInstance) return false;

			while (true)
			{
				this.mPdfParser.FindView.FindView();
				// The next byte is only peeked; anything other than a digit ends the list of
				// subsections.
				int tmpByte = this.stream.Peek();
				if (tmpByte < (byte)'0' || tmpByte > (byte)'9')
				{
					break;
				}

				length = this.mPdfParser.FindView.JoinReference(tmpBuffer, out type);
				if (type != TreeNodeDictionary.firstVersion) return false;
				int objNumber = (int)ComponentSerializer.LoadDomain(tmpBuffer, 0, length);

				length = this.mPdfParser.FindView.JoinReference(tmpBuffer, out type);
				if (type != TreeNodeDictionary.firstVersion) return false;
				int objCount = (int)ComponentSerializer.LoadDomain(tmpBuffer, 0, length);

				// Rejects runs whose numbers could not fit a file of this size, before the table
				// is grown.
				if (!this.IsXrefRangeValid(objNumber, objCount)) return false;

				this.FreeCondition((long)objNumber + objCount);

				for (int i = objNumber; i < objNumber + objCount; ++i)
				{
					length = this.mPdfParser.FindView.JoinReference(tmpBuffer, out type);
					if (type != TreeNodeDictionary.firstVersion) return false;
					long objOffset = (long)ComponentSerializer.LoadDomain(tmpBuffer, 0, length);

					length = this.mPdfParser.FindView.JoinReference(tmpBuffer, out type);
					if (type != TreeNodeDictionary.firstVersion) return false;
					int objGenLength = (int)ComponentSerializer.LoadDomain(tmpBuffer, 0, length);

					length = this.mPdfParser.FindView.JoinReference(tmpBuffer, out type);
					// The state is the first byte of the third token, expected to be 'n' or 'f'.
					char objState = (char)tmpBuffer[0];

					// A first row of offset 0, generation 65535 and state 'f' in a run that starts
					// at 1 is stored at slot 0, and numbering restarts from there.
					if (objOffset == 0 && objGenLength == 65535 && objState == 'f' && i == 1)
						i = 0;

					// Slots already filled by a newer section are left alone; every row, free ones
					// included, gets offsetShift added.
					if (this.crossRefTable[i] == null)
					{
						this.crossRefTable[i] = new PdfXrefEntry(objOffset + offsetShift, objGenLength, objState);
					}
				}
			}

			length = this.mPdfParser.FindView.JoinReference(tmpBuffer, out type);
			if (type != TreeNodeDictionary.activePath) return false;

			length = this.mPdfParser.FindView.JoinReference(tmpBuffer, out type);
			if (type != TreeNodeDictionary.activeName) return false;

			// After the trailer keyword, the dictionary that follows is parsed and converted to a
			// stream object before being appended.
			PdfCosDictionary trailerDict = this.mPdfParser.LoadDomain(tmpBuffer, 0, 0);
			if (trailerDict == null) return false;

			PdfCosStream trailerStream = trailerDict.UnregisterImage();

			this.trailers.Add(trailerStream);

			return true;
		}

		/// <summary>
		/// Parses an object holding a stream section at the current position and fills the table
		/// from its decoded data.
		/// </summary>
		internal bool ListGroup(byte[] tmpBuffer, int offsetShift)
		{
			bool trailerFound = false;

			PdfCosStream xrefDictStm = this.mPdfParser.JoinReference(tmpBuffer, true) as PdfCosStream;
			if (xrefDictStm != null)
			{
				// The stream is added to trailers before its size is checked, so it stays in the
				// list even when validation fails.
				this.trailers.Add(xrefDictStm);

				// get size
				int size = xrefDictStm.TestDockingPane(VectorContext.CloneMenu(25589), 0);
				// The size is read through the key from VectorContext.CloneMenu(25589) and must
				// fit the file-length bound before the table grows.
				if (!this.IsXrefRangeValid(0, size))
					return false;
				this.FreeCondition(size);

				// make sure cell count matches size
				if (xrefDictStm.FreeNode >= this.crossRefTable.Length)
				{
					// The table is also grown so the section's own object number has a slot.
					this.FreeCondition(xrefDictStm.FreeNode + 1);
				}

				trailerFound = this.EditEditor(xrefDictStm, size, offsetShift);
			}

			return trailerFound;
		}

		/// <summary>
		/// Reads the field widths from the array under the key from VectorContext.CloneMenu(13692),
		/// then decodes either one run from 0 to size or each first and count pair in the index
		/// array. The result reflects only the last run decoded.
		/// </summary>
		internal bool EditEditor(PdfCosStream xrefDictStream, int size, int offsetShift)
		{
			bool dataDecoded = false;

			PdfCosArray wArray = xrefDictStream[VectorContext.CloneMenu(13692)] as PdfCosArray;
			if (wArray != null)
			{
				// get the field size
				int type1FieldBytes = wArray.DetachReference(0);
				int type2FieldBytes = wArray.DetachReference(1);
				int type3FieldBytes = wArray.DetachReference(2);

				// Runs are decoded one after another from the same decoded stream, so each run
				// starts where the previous one ended.
				PdfBlockStream xrefDecodedStream = xrefDictStream.DecodedStream as PdfBlockStream;

				PdfCosArray indexArray = xrefDictStream[VectorContext.CloneMenu(449752)] as PdfCosArray;
				if (indexArray == null)
				{
					dataDecoded = this.AddTeltanex(xrefDecodedStream, 0, size, type1FieldBytes, type2FieldBytes, type3FieldBytes, offsetShift);
				}
				else
				{
					// Example: widths 1, 2 and 1 with pairs 0 5 and 20 3 read five 4-byte rows for
					// objects 0 to 4, then three for objects 20 to 22.
					for (int index = 0; index < indexArray.Length; index += 2)
					{
						int objNumber = indexArray.DetachReference(index);
						int objCount = indexArray.DetachReference(index + 1);

						// read xref entry data
						dataDecoded = this.AddTeltanex(xrefDecodedStream, objNumber, objCount, type1FieldBytes, type2FieldBytes, type3FieldBytes, offsetShift);
					}
				}
			}

			return dataDecoded;
		}

		/// <summary>
		/// Decodes pObjCount rows of big-endian fields into the table, filling only empty slots so
		/// newer sections keep precedence.
		/// </summary>
		internal bool AddTeltanex(Core.PdfBlockStream pStream, int pObjNumber, int pObjCount, int pFirst, int pSecond, int pThird, int pOffsetShift)
		{
			int first = 0;
			int second = 0;
			int third = 0;

			if (!this.IsXrefRangeValid(pObjNumber, pObjCount))
				return false;

			this.FreeCondition((long)pObjNumber + pObjCount);

			// loop over the entries
			for (int i = pObjNumber; i < pObjNumber + pObjCount; ++i)
			{
				// Fields reset per row; a width of 0 leaves the field at 0.
				third = second = first = 0;

				// read field data
				for (int j = 0; j < pFirst; j++)
					first = (first << 8) + pStream.ReadByte();

				for (int j = 0; j < pSecond; j++)
					second = (second << 8) + pStream.ReadByte();

				for (int j = 0; j < pThird; j++)
					third = (third << 8) + pStream.ReadByte();

				// add xref entry
				if (this.crossRefTable[i] == null)
				{
					// A missing type field means type 1. Types 0, 1 and 2 map to 'f', 'n' and 'o',
					// and any other value to '\0'.
					int type = (pFirst != 0) ? first : 1;
					char firstFieldCh = (type == 0) ? 'f' : ((type == 1) ? 'n' : ((type == 2) ? 'o' : '\0'));

					// Example: bytes 01 00 2A 00 with widths 1, 2 and 1 give an 'n' entry at
					// offset 42 with generation 0, or 47 with a shift of 5.
					long secondField = (pSecond != 0) ? second : 0;
					// Only in-use file offsets are shifted; for 'o' rows the second field is the
					// object stream's number and the third its index there.
					if (firstFieldCh == 'n')
						secondField += pOffsetShift;

					int thirdField = (pThird != 0) ? third : 0;

					this.crossRefTable[i] = new PdfXrefEntry(secondField, thirdField, firstFieldCh);
				}
			}
			return true;
		}

		/// <summary>
		/// Resolves a reference and caches the result on the table entry. It returns null for
		/// object 0, out-of-range numbers and missing entries, so callers must handle null.
		/// </summary>
		internal PdfCosObject TestDockingPane(PdfCosIndirectReference refer, Core.Security.PdfSecurityHandler securityHandler, bool tryDecrypt = true, string type = "")
		{
			PdfCosObject pResult = null;

			// Streams whose data cannot be read yet are gathered here and loaded after the entry
			// is cached.
			Dictionary<int, PdfCosStream> parseContainerStreams = new Dictionary<int, PdfCosStream>();

			// get reference object number
			long objectNumber = refer.ObjectNumber;

			if (objectNumber > 0 && objectNumber < this.crossRefTable.Length)
			{
				PdfXrefEntry entry = this.crossRefTable[objectNumber];
				if (entry != null)
				{
					// A cached object is returned as is, except a stream with DeleteOutline set
					// when tryDecrypt is requested, which is parsed again.
					pResult = entry.ReferencedObject;
					PdfCosStream objStream = pResult as PdfCosStream;
					bool resolveStream = objStream != null && objStream.DeleteOutline && tryDecrypt;

					if (pResult == null || resolveStream)
					{
						switch (entry.Type)
						{
							case 'n':
								var pos = this.stream.Seek(entry.Offset, SeekOrigin.Begin);

								// The type argument is passed to the parser along with tryDecrypt.
								pResult = this.mPdfParser.JoinReference(this.vValidate, tryDecrypt, type);
								PdfCosDictionaryContainer cosDict = pResult as PdfCosDictionaryContainer;
								if (cosDict != null)
								{
									// Containers remember their file offset, which PrintToolbar
									// copies onto the catalog wrapper.
									cosDict.FileOffset = entry.Offset;
								}

								PdfCosStream cosStream = pResult as PdfCosStream;
								// A stream with a data position but no data, usually because its
								// Length is itself a reference, is deferred.
								if (cosStream != null && cosStream.QuoteContext > 0 && cosStream.InternalStream == null && tryDecrypt)
								{
									// after parser reduction Length reference is not loaded
									// loading stream delayed until all objects are parsed
									parseContainerStreams[(int)objectNumber] = cosStream;
								}
								break;
							case 'o':
								PdfCosIndirectReference refSteamContainingObj = new PdfCosIndirectReference((int)entry.Offset, 0);
								// The containing stream is resolved recursively, then every member
								// it holds is unpacked into the table.
								PdfCosStream containingStream = this.TestDockingPane(refSteamContainingObj, securityHandler, true) as PdfCosStream;
								if (containingStream != null)
								{
									this.AddEmulator(containingStream, (int)objectNumber);
									pResult = this.crossRefTable[objectNumber].ReferencedObject;

									PdfCosDictionary cosDict1 = pResult as PdfCosDictionary;
									if (cosDict1 != null)
									{
										// A plain member dictionary is wrapped with its object
										// number and cached, so later lookups get the same
										// wrapper.
										PdfCosDictionaryContainer dictContainer = new PdfCosDictionaryContainer(cosDict1);

										// set FreeNode
										dictContainer.FreeNode = objectNumber;
										dictContainer.OriginalObjectNumber = objectNumber;
										this.crossRefTable[objectNumber].ReferencedObject = dictContainer;

										pResult = dictContainer;
									}
								}
								break;
							case 'f':
								pResult = PdfCosNull.CopyPartition;
								break;
						}
						// Caches the result, even when it is null, in which case the next call
						// tries again.
						entry.ReferencedObject = pResult;
					}
				}
			}

			// Deferred streams get their data after the object is cached, so the cached stream
			// object is the one that receives it.
			if (parseContainerStreams.Count > 0)
				this.DeployTreeNode(parseContainerStreams);

			return pResult;
		}

		/// <summary>
		/// Unpacks an object stream. Its decoded data starts with count pairs of object number and
		/// relative offset, and each member is parsed at first plus that offset.
		/// </summary>
		private void AddEmulator(PdfCosStream conatinerStm, int selectedObjectNumber)
		{
			// The count and first values come from keys returned by VectorContext.CloneMenu(15551)
			// and CloneMenu(449765), each defaulting to 0.
			int count = conatinerStm.TestDockingPane(VectorContext.CloneMenu(15551), 0);

			int first = conatinerStm.TestDockingPane(VectorContext.CloneMenu(449765), 0);

			int[] numbers = new int[count];
			int[] offsets = new int[count];

			PdfBlockStream stream = conatinerStm.DecodedStream as PdfBlockStream;
			StreamResolver parser = new StreamResolver(stream);
			TreeNodeDictionary tokenType = TreeNodeDictionary.firstVersion;
			// Example: first 30 with pairs 12 0 and 13 45 places object 12 at 30 and object 13 at
			// 75 in the decoded data.
			for (int i = 0; i < count; i++)
			{
				int length = parser.FindView.JoinReference(this.vValidate, out tokenType);
				if (tokenType == TreeNodeDictionary.firstVersion)
					numbers[i] = (int)ComponentSerializer.LoadDomain(this.vValidate, 0, length);
				length = parser.FindView.JoinReference(this.vValidate, out tokenType);
				if (tokenType == TreeNodeDictionary.firstVersion)
					offsets[i] = (int)ComponentSerializer.LoadDomain(this.vValidate, 0, length);
			}

			for (int i = 0; i < count; ++i)
			{
				// Numbers outside the table, and the zeros left by tokens that were not numbers,
				// are skipped.
				if (numbers[i] >= 1 && numbers[i] < this.crossRefTable.Length)
				{
					var pos = stream.Seek(first + offsets[i], SeekOrigin.Begin);
					PdfCosObject objFromStream = parser.ProcessBuilder(this.vValidate, numbers[i]);
					if (this.crossRefTable[numbers[i]] != null)
					{
						// A member is cached only when the table still says it lives in this
						// container, so entries replaced by a newer section are not overwritten.
						if (this.crossRefTable[numbers[i]].Type == 'o' && this.crossRefTable[numbers[i]].Offset == conatinerStm.FreeNode)
						{
							this.crossRefTable[numbers[i]].ReferencedObject = objFromStream;
						}
					}
				}
			}
		}

		/// <summary>
		/// Resolves references held inside every cached dictionary and array, then inside collected
		/// pages that have no original object number.
		/// </summary>
		internal void FreeForm()
		{
			for (int i = 0; i < this.crossRefTable.Length; ++i)
			{
				if (this.crossRefTable[i] != null && this.crossRefTable[i].ReferencedObject != null)
				{
					switch (this.crossRefTable[i].ReferencedObject.Type)
					{
						case PdfCosObjectType.Cos:
						case PdfCosObjectType.Dictionary:
							this.NavigateForm(this.crossRefTable[i].ReferencedObject as PdfCosDictionary);
							break;
						case PdfCosObjectType.Array:
							this.TestConnection(this.crossRefTable[i].ReferencedObject as PdfCosArray);
							break;
					}
				}
			}
			// Pages with OriginalObjectNumber 0 were not reached through the table, so the first
			// loop did not cover them.
			for (int i = 0; i < this.DetachReference.Count; ++i)
			{
				if (this.DetachReference[i].OriginalObjectNumber == 0)
				{
					NavigateForm(this.DetachReference[i]);
				}
			}
		}

		/// <summary>
		/// Replaces each indirect value in dict with its resolved object, or the null object when
		/// resolution fails. It recurses into direct dictionaries and arrays but not into objects
		/// it has just resolved.
		/// </summary>
		internal void NavigateForm(PdfCosDictionary dict)
		{
			foreach (string key in dict.Keys)
			{
				// Values of type Cos fall through the switch and are left as they are.
				switch (dict[key].Type)
				{
					case PdfCosObjectType.IndirectReference:
						PdfCosObject obj = this.TestDockingPane(dict[key] as PdfCosIndirectReference, this.securityHandler, true);
						if (obj == null)
							obj = PdfCosNull.CopyPartition;
						dict[key] = obj;
						break;
					case PdfCosObjectType.Dictionary:
						NavigateForm(dict[key] as PdfCosDictionary);
						break;
					case PdfCosObjectType.Array:
						this.TestConnection(dict[key] as PdfCosArray);
						break;
				}
			}
		}

		/// <summary>
		/// Array counterpart of NavigateForm with the same rules for references, dictionaries and
		/// nested arrays.
		/// </summary>
		private void TestConnection(PdfCosArray aArray)
		{
			for (int i = 0; i < aArray.Length; ++i)
			{
				switch (aArray[i].Type)
				{
					case PdfCosObjectType.IndirectReference:
						PdfCosObject aObject = this.TestDockingPane(aArray[i] as PdfCosIndirectReference, this.securityHandler, true);
						if (aObject == null)
							aObject = PdfCosNull.CopyPartition;
						aArray[i] = aObject;
						break;
					case PdfCosObjectType.Dictionary:
						NavigateForm(aArray[i] as PdfCosDictionary);
						break;
					case PdfCosObjectType.Array:
						this.TestConnection(aArray[i] as PdfCosArray);
						break;
				}
			}
		}

		/// <summary>
		/// Linear search of the object numbers InsertAction and CloneNetwork recorded; returns the
		/// list position or -1.
		/// </summary>
		internal int ListSymbol(long selectedObjectsNumbers)
		{
			for (int i = 0; i < this.pageDictionariesObjectNumbers.Count; ++i)
			{
				if (this.pageDictionariesObjectNumbers[i] == selectedObjectsNumbers)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Finds a page by index, counting leaves from 0 in tree order, after checking the index
		/// against pagesCount.
		/// </summary>
		internal PdfCosDictionary UnregisterImage(int pageIndex)
		{
			if (pageIndex < 0 || pageIndex >= this.pagesCount)
				throw new ArgumentOutOfRangeException(VectorContext.CloneMenu(449663));

			PdfCosDictionary rootPagesDict = this.document[Core.PdfNames.Pages] as PdfCosDictionary;
			int currentObjectIndex = 0;
			return this.UnregisterImage(rootPagesDict, pageIndex, ref currentObjectIndex);
		}

		/// <summary>
		/// A node is treated as a page when its type, read with the key from
		/// VectorContext.CloneMenu(23494), matches CloneMenu(449778), or when it has no Kids; it is
		/// returned when the running index equals the target.
		/// </summary>
		private PdfCosDictionary UnregisterImage(PdfCosDictionary aPage, int aPageIndex, ref int aCurrentObjectIndex)
		{
			// page
			if ((aPage.FreeForm(VectorContext.CloneMenu(23494), string.Empty) == VectorContext.CloneMenu(449778)) || (aPage[Core.PdfNames.Kids] == null))
			{
				if (aPageIndex == aCurrentObjectIndex) return aPage;
			}

			// The subtree size defaults to 1, so a leaf without a count advances the running index
			// by one.
			int dictsCount = aPage.TestDockingPane(VectorContext.CloneMenu(634), 1);

			// Example: root kids A with count 3 and B with count 2, target 4. A covers 0 to 2 and
			// is skipped, moving the index to 3; B covers 3 and 4, so its leaves are visited and
			// the second one matches.
			if (aPageIndex >= aCurrentObjectIndex && aPageIndex < aCurrentObjectIndex + dictsCount)
			{
				PdfCosArray kidsArray = aPage[Core.PdfNames.Kids] as PdfCosArray;
				if (kidsArray == null)
				{
					PdfCosIndirectReference kidsRef = aPage[Core.PdfNames.Kids] as PdfCosIndirectReference;
					if (kidsRef != null)
						kidsArray = this.TestDockingPane(kidsRef, this.securityHandler, true) as PdfCosArray;
				}

				// A node whose Kids cannot be found ends the search with null.
				if (kidsArray == null)
				{
					return null;
				}

				// search in kids
				PdfCosDictionary kidDict = null;
				for (int i = 0; i < kidsArray.Length; ++i)
				{
					kidDict = kidsArray[i] as PdfCosDictionary;
					if (kidDict == null)
					{
						PdfCosIndirectReference kidDictRef = kidsArray[i] as PdfCosIndirectReference;
						if (kidDictRef != null)
							kidDict = this.TestDockingPane(kidDictRef, this.securityHandler, true) as PdfCosDictionary;
					}
					// Each kid either returns the page or advances the shared running index past
					// its subtree.
					kidDict = this.UnregisterImage(kidDict, aPageIndex, ref aCurrentObjectIndex);
					if (kidDict != null) return kidDict;
				}
			}
			else
			{
				// The target is not under this node, so its whole count is skipped without reading
				// its kids.
				aCurrentObjectIndex += dictsCount;
				return null;
			}
			return null;
		}

		/// <summary>
		/// Iteratively walks the object graph under pObj, replacing references with their resolved
		/// objects. An explicit stack avoids deep recursion on large trees.
		/// </summary>
		internal void FreeNode(PdfCosObject pObj, bool clearRef, bool tryDecrypt)
		{
			Stack<PdfCosObject> objs = new Stack<PdfCosObject>();

			objs.Push(pObj);

			bool unNormalized = false;

			while (objs.Count > 0)
			{
				PdfCosObject obj = objs.Pop();

				switch (obj.Type)
				{
					case PdfCosObjectType.Cos:
					case PdfCosObjectType.Dictionary:
						// With clearRef set, each container visited loses its object number and
						// has PublishForm set.
						if (obj.Type == PdfCosObjectType.Cos && clearRef) // page dictionary, clear page ref
						{
							(obj as PdfCosDictionaryContainer).FreeNode = 0;
							(obj as PdfCosDictionaryContainer).PublishForm = true;
						}

						PdfCosDictionary objDict = obj as PdfCosDictionary;
						string[] keys = objDict.Keys;

						for (int i = 0; i < keys.Length; ++i)
						{
							obj = objDict[keys[i]];

							PdfCosObjectType type = obj.Type;
							// Objects marked with CleanXmlFile are pushed for traversal even when
							// their type alone would not qualify.
							unNormalized = obj.CleanXmlFile;

							if (type == PdfCosObjectType.IndirectReference)
							{
								obj = this.TestDockingPane(obj as PdfCosIndirectReference, this.securityHandler, tryDecrypt);
								if (obj != null)
								{
									PdfCosObject refObj = objDict[keys[i]];
									type = obj.Type;
									objDict[keys[i]] = obj;
									// A resolved container is walked as a dictionary unless its
									// subtype, read with the key from
									// VectorContext.CloneMenu(23494), matches CloneMenu(449778) or
									// CloneMenu(449789).
									if (obj.Type == PdfCosObjectType.Cos)
									{
										obj = obj as PdfCosDictionaryContainer;
										type = PdfCosObjectType.Dictionary;
										string subType = (obj as PdfCosDictionary).FreeForm(VectorContext.CloneMenu(23494), string.Empty);
										// For those two subtypes the reference is put back and the
										// child is not walked, so a walk never descends into them.
										if (subType == VectorContext.CloneMenu(449778) || subType == VectorContext.CloneMenu(449789))
										{
											type = PdfCosObjectType.IndirectReference;
											objDict[keys[i]] = refObj; // restore reverence to conserve memory
										}
									}
									unNormalized = obj.CleanXmlFile;
								}
							}
							// Direct children of type Cos are not pushed unless marked, so only
							// dictionaries, arrays and marked objects are visited.
							if ((type == PdfCosObjectType.Array || type == PdfCosObjectType.Dictionary) || unNormalized)
								objs.Push(obj);
						}
						// Cleared after the dictionary's children are processed.
						objDict.PublishForm = false;
						break;
					// Array entries follow the same rules, except that only the subtype from
					// CloneMenu(449778) keeps its reference.
					case PdfCosObjectType.Array:
						PdfCosArray objsArray = obj as PdfCosArray;
						for (int i = 0; i < objsArray.Length; ++i)
						{
							obj = objsArray[i];
							PdfCosObjectType type = obj.Type;
							if (type == PdfCosObjectType.IndirectReference)
							{
								obj = this.TestDockingPane(obj as PdfCosIndirectReference, this.securityHandler, tryDecrypt);
								if (obj != null)
								{
									if (obj.Type == PdfCosObjectType.Cos)
									{
										if ((obj as PdfCosDictionary).FreeForm(VectorContext.CloneMenu(23494), string.Empty) != VectorContext.CloneMenu(449778))
										{
											objsArray[i] = obj;
											type = PdfCosObjectType.Dictionary;
										}
									}
									else
									{
										type = obj.Type;
										objsArray[i] = obj;
									}
								}
							}
							if (type == PdfCosObjectType.Array || type == PdfCosObjectType.Dictionary)
							{
								// An array that holds itself is not pushed again, which stops that
								// one-step cycle.
								if (obj != objsArray)
									objs.Push(obj);
							}
						}
						objsArray.PublishForm = false;

						break;
				}
			}
		}

		/// <summary>
		/// Rebuilds the table by tokenizing the whole file from streamOffset, recording every
		/// object it finds and collecting trailer values into synthetic trailers placed at the
		/// front of trailers.
		/// </summary>
		internal bool RemoveEmulator(long streamOffset)
		{
			var pos = this.stream.Position = streamOffset;
			long posSave = this.stream.Position;
			int countReaded = this.stream.Read(this.vValidate, 0, 1024);
			this.stream.Position = posSave;

			byte[] kPdfHeaderBytes = { (byte)'%', (byte)'P', (byte)'D', (byte)'F', (byte)'-' };
			int offsetPos = EditorAttribute.CloneMenu(this.vValidate, 0, kPdfHeaderBytes);
			// When the header appears within the first 1024 bytes, scanning starts 8 bytes after
			// it, past the marker and the three version characters.
			if (offsetPos >= 0)
			{
				pos = this.stream.Position = posSave + offsetPos + 8;
			}

			PdfCosObject defEncryptDictRef = null;
			PdfCosObject defIdArrayRef = null;
			PdfCosObject catalogDictRef = null;
			PdfCosObject infoDictRef = null;
			PdfCosObject prevStartRef = null;

			long xrefOffset = 0;
			long trailerOffset = 0;
			long streamEnd = 0;

			long maxObjectNumber = 0;
			long refOffset = 0;
			long refGenNumber = 0;
			long refStreamEnd = 0;

			// Each element holds an object number, a generation and a file position, gathered from
			// the two numbers that come before a rootHandler token.
			List<long[]> liveEntriesList = new List<long[]>();

			int offset = 0;

			TreeNodeDictionary pdfTokenType;

			do
			{
				xrefOffset = this.stream.Position;
				offset = this.mPdfParser.FindView.JoinReference(this.vValidate, out pdfTokenType);
				// Each number token shifts the window: the previous number and its position move
				// back one slot, and this number becomes the newest.
				if (pdfTokenType == TreeNodeDictionary.firstVersion)
				{
					refStreamEnd = trailerOffset;
					refOffset = streamEnd;

					trailerOffset = xrefOffset;
					streamEnd = (int)ComponentSerializer.LoadDomain(this.vValidate, 0, offset);
				}

				// Example: the numbers 12 and 0 starting at position 500, followed by a
				// rootHandler token, record object 12, generation 0, offset 500.
				if (pdfTokenType == TreeNodeDictionary.rootHandler)
				{
					// The object number must fit the file-length bound to be recorded.
					if (this.IsXrefRangeValid(refOffset, 1))
					{
						long[] refs = { refOffset, streamEnd, refStreamEnd };

						liveEntriesList.Add(refs);
						if (refOffset > maxObjectNumber)
							maxObjectNumber = refOffset;
					}

					// Reads the dictionary after the object keyword; a dictionary whose type
					// matches the string from VectorContext.CloneMenu(449802) also updates the
					// trailer values collected so far.
					PdfCosDictionary trailerRef = this.ChangeToolbar(ref defEncryptDictRef, ref defIdArrayRef);
					if (trailerRef != null)
					{
						if (trailerRef.GetKeyValueAsString(Core.PdfNames.Type, string.Empty) == VectorContext.CloneMenu(449802))
						{
							if (trailerRef[Core.PdfNames.Encrypt] != null)
								defEncryptDictRef = trailerRef[Core.PdfNames.Encrypt];

							if (trailerRef[Core.PdfNames.ID] != null)
								defIdArrayRef = trailerRef[Core.PdfNames.ID];

							if (trailerRef[Core.PdfNames.Root] != null)
								catalogDictRef = trailerRef[Core.PdfNames.Root];

							if (trailerRef[Core.PdfNames.Info] != null)
								infoDictRef = trailerRef[Core.PdfNames.Info];

							if (trailerRef[Core.PdfNames.Prev] != null)
								prevStartRef = trailerRef[Core.PdfNames.Prev];

							// Such a dictionary becomes a synthetic trailer that keeps its stream
							// data, so EditEditor can decode it later.
							PdfCosStream pNewTrailerDict = new PdfCosStream(trailerRef.ProcessVector);

							// Size uses the largest object number seen so far, so objects found
							// later are not counted in this trailer.
							pNewTrailerDict[Core.PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);
							PdfCosStream pStreamObject = trailerRef as PdfCosStream;
							if (pStreamObject != null) pNewTrailerDict.InternalStream = pStreamObject.InternalStream;
							pNewTrailerDict[Core.PdfNames.Root] = catalogDictRef;
							pNewTrailerDict[Core.PdfNames.Encrypt] = defEncryptDictRef;
							pNewTrailerDict[Core.PdfNames.Info] = infoDictRef;
							pNewTrailerDict[Core.PdfNames.Prev] = prevStartRef;
							pNewTrailerDict[Core.PdfNames.ID] = defIdArrayRef;

							this.trailers.Insert(0, pNewTrailerDict);
						}
					}
				}
				// A token of type activeName outside an object is parsed as a trailer dictionary,
				// and its values also update the collected ones.
				if (pdfTokenType == TreeNodeDictionary.activeName)
				{
					// Construct a new trailer dictionary
					PdfCosDictionary pTrailerDict = this.mPdfParser.LoadDomain(this.vValidate, 0, 0);
					if (pTrailerDict[Core.PdfNames.Encrypt] != null)
						defEncryptDictRef = pTrailerDict[Core.PdfNames.Encrypt];

					if (pTrailerDict[Core.PdfNames.ID] != null)
						defIdArrayRef = pTrailerDict[Core.PdfNames.ID];

					if (pTrailerDict[Core.PdfNames.Root] != null)
						catalogDictRef = pTrailerDict[Core.PdfNames.Root];

					if (pTrailerDict[Core.PdfNames.Info] != null)
						infoDictRef = pTrailerDict[Core.PdfNames.Info];

					if (pTrailerDict[Core.PdfNames.Prev] != null)
						prevStartRef = pTrailerDict[Core.PdfNames.Prev];

					PdfCosDictionary pNewTrailerDict = new PdfCosDictionary();

					pNewTrailerDict[Core.PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);
					pNewTrailerDict[Core.PdfNames.Root] = catalogDictRef;
					pNewTrailerDict[Core.PdfNames.Encrypt] = defEncryptDictRef;
					pNewTrailerDict[Core.PdfNames.Info] = infoDictRef;
					pNewTrailerDict[Core.PdfNames.Prev] = prevStartRef;
					pNewTrailerDict[Core.PdfNames.ID] = defIdArrayRef;

					this.trailers.Insert(0, pNewTrailerDict);
				}
				// After a namesID token one more byte is consumed.
				if (pdfTokenType == TreeNodeDictionary.namesID)
				{
					int nextByte = this.stream.ReadByte();
				}
			}
			while (pdfTokenType != TreeNodeDictionary.optionsCount);

			// The table is grown once, after the full scan, to the largest object number plus one.
			this.FreeCondition(maxObjectNumber + 1);

			// Construct xrefEntries and add into xref table
			for (int i = 0; i < liveEntriesList.Count; ++i)
			{
				long[] refs = liveEntriesList[i];
				refOffset = refs[0];
				refGenNumber = refs[1];
				refStreamEnd = refs[2];
				// A later object with the same number overwrites an earlier one, so the last
				// definition in the file wins.
				this.crossRefTable[refOffset] = new PdfXrefEntry(refStreamEnd, (int)refGenNumber, 'n');
			}

			// Stream trailers are decoded with no shift; they fill only empty slots, so entries
			// found by the scan take precedence.
			for (int i = 0; i < this.trailers.Count; ++i)
			{
				PdfCosStream xrefDictStm = this.trailers[i] as PdfCosStream;
				if (xrefDictStm != null)
				{
					int size = xrefDictStm.TestDockingPane(VectorContext.CloneMenu(25589), 0);
					bool isLoaded = this.EditEditor(xrefDictStm, size, 0);
				}
			}

			// Slot 0 is always set to a free entry with generation 65536.
			this.crossRefTable[0] = new PdfXrefEntry(0, 65536, 'f');
			return true;
		}

		/// <summary>
		/// Reads the dictionary after an object keyword and, when that object has stream data,
		/// finds where the data ends. The read position is left after the data for RemoveEmulator's
		/// next token.
		/// </summary>
		private PdfCosDictionary ChangeToolbar(ref PdfCosObject defEncryptDictRef, ref PdfCosObject defIdArrayRef)
		{
			long trailerDictLen = 0;
			long actualLength = 0;
			PdfCosDictionary tmpDict = null;
			string type = null;

			TreeNodeDictionary kTmpTokenType;

			// Read trailer dictionary
			int length = this.mPdfParser.FindView.JoinReference(this.vValidate, out kTmpTokenType);
			// Only a token of type activeName starts a dictionary; otherwise tmpDict stays null
			// and only the keyword scan below runs.
			if (kTmpTokenType == TreeNodeDictionary.activeName)
			{
				tmpDict = this.mPdfParser.LoadDomain(this.vValidate, 0, 0);
				if (tmpDict == null)
					throw new Core.Exceptions.PdfInvalidDataException(VectorContext.CloneMenu(449813));

				type = tmpDict.FreeForm(VectorContext.CloneMenu(23494), string.Empty);
				if (type == VectorContext.CloneMenu(449802))
				{
					if (tmpDict[Core.PdfNames.Encrypt] != null)
						defEncryptDictRef = tmpDict[Core.PdfNames.Encrypt];

					if (tmpDict[Core.PdfNames.ID] != null)
						defIdArrayRef = tmpDict[Core.PdfNames.ID];
				}

				string filter = tmpDict.FreeForm(VectorContext.CloneMenu(510), string.Empty);
				// The length comes from the key returned by VectorContext.CloneMenu(449862). A
				// zero length becomes 1 when Length is indirect or the filter matches
				// CloneMenu(13389), so the data is still treated as present.
				trailerDictLen = tmpDict.TestDockingPane(VectorContext.CloneMenu(449862), 0);
				if (trailerDictLen == 0)
				{
					if (tmpDict[Core.PdfNames.Length] is PdfCosIndirectReference || filter == VectorContext.CloneMenu(13389))
						++trailerDictLen;
				}
			}

			long streamPos = this.mPdfParser.SortOutline.Position;

			// Read keyword
			length = this.mPdfParser.FindView.JoinReference(this.vValidate, out kTmpTokenType);
			// A number right after the dictionary means no data follows; the position is restored
			// so the caller reads that number itself.
			if (kTmpTokenType == TreeNodeDictionary.firstVersion && tmpDict != null)
			{
				this.mPdfParser.SortOutline.Position = streamPos;
				return tmpDict;
			}

			// Tokens are skipped until syncObjectID, urlMap, namesID or optionsCount.
			while (kTmpTokenType != TreeNodeDictionary.syncObjectID && kTmpTokenType != TreeNodeDictionary.urlMap && kTmpTokenType != TreeNodeDictionary.namesID && kTmpTokenType != TreeNodeDictionary.optionsCount)
				length = this.mPdfParser.FindView.JoinReference(this.vValidate, out kTmpTokenType);

			if (kTmpTokenType == TreeNodeDictionary.syncObjectID)
			{
				// One line end after the keyword is consumed, either CR, CR LF or another single
				// byte, so the data starts at actualLength.
				int ch = this.stream.ReadByte();
				if (ch == (byte)'\r')
				{
					ch = this.stream.Peek();
					if (ch == (byte)'\n')
					{
						this.stream.ReadByte();
					}
				}

				actualLength = this.stream.Position;

				if (trailerDictLen > 0)
				{
					// Load the stream from data, uncompress it, and cache it
					if (type == VectorContext.CloneMenu(449802))
					{
						// For the matching type exactly trailerDictLen bytes are copied into
						// memory and returned as a stream, which is how synthetic trailers get
						// their data.
						Core.Cos.PdfCosStream pDummyStream = new Core.Cos.PdfCosStream(tmpDict.ProcessVector);

						byte[] buffer = new byte[trailerDictLen];
						int bufferReadCount = this.stream.Read(buffer, 0, buffer.Length);
						Core.PdfBlockStream dummyMemStream = new Core.PdfBlockStream();
						dummyMemStream.Write(buffer, 0, buffer.Length);
						pDummyStream.InternalStream = dummyMemStream;
						tmpDict = pDummyStream;
					}
					else
					{
						// For other objects the data is skipped by its declared length and the
						// next token is checked to be wrapperSet.
						this.stream.Position = actualLength + trailerDictLen;
						this.mPdfParser.FindView.JoinReference(this.vValidate, out kTmpTokenType);
						if (kTmpTokenType != TreeNodeDictionary.wrapperSet)
						{
							// When that check fails, the data is rescanned from its start with a
							// six-byte sliding window until it matches the first six bytes of
							// "endstream" or "endobj", or the file ends.
							this.stream.Position = actualLength;
							byte[] stmEndStrTocks =
							{
								(byte)'e', (byte)'n', (byte)'d', (byte)'s',
								(byte)'t', (byte)'r', (byte)'e', (byte)'a', (byte)'m'
							};

							byte[] endObjTocks =
							{
								(byte)'e', (byte)'n', (byte)'d', (byte)'o', (byte)'b', (byte)'j'
							};
							int len = endObjTocks.Length;

							int bytesCountReaded = this.stream.Read(this.vValidate, 0, len);
							while (!EditorAttribute.BatchBuild(this.vValidate, 0, stmEndStrTocks, 0, len) && !EditorAttribute.BatchBuild(this.vValidate, 0, endObjTocks, 0, len))
							{
								ch = this.stream.ReadByte();
								if (ch == -1)
									break;
								for (int i = 0; i < len - 1; ++i)
									this.vValidate[i] = this.vValidate[i + 1];
								this.vValidate[len - 1] = (byte)ch;
							}
							trailerDictLen = this.stream.Position - actualLength - len;
						}
					}
				}
			}
			return tmpDict;
		}

		/// <summary>
		/// Sets the catalog from the Root entry's already-cached object without parsing; the cast
		/// yields null when that entry has not been resolved yet.
		/// </summary>
		internal void ShowAssistant()
		{
			PdfCosIndirectReference rootRef = this.trailers[0][Core.PdfNames.Root] as PdfCosIndirectReference;
			if (rootRef != null)
			{
				PdfXrefEntry entry = this.crossRefTable[rootRef.ObjectNumber];
				document = new DriveSettings(entry.ReferencedObject as PdfCosDictionary);
			}
		}
	}
}
