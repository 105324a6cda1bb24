/*
 * Reads a PDF file from a stream and gives access to its objects. IncreaseActivator finds the
 * header and the cross-reference offset near the end of the file, then walks the chain of
 * cross-reference tables and streams so that nameSet holds one PdfXrefEntry per object number;
 * ExitDomain instead builds that table by scanning every object header in the file. SelectEditor
 * turns an indirect reference into an object by parsing it through keywordsDisposed and caching it
 * in the table entry, and almost every other method uses it to replace references with objects in
 * place. Trailers gather in lockID, and the first one supplies Root, Info and the data the
 * security handler is built from. GenerateXmlFile or LoadControl must set the catalog wrapper
 * valuesHandle, and UncheckVector must set the page count, before the page, outline, name-tree,
 * form and resource loaders are used. All token reads share the scratch buffer lockInitialized, so
 * its contents last only until the next read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;

namespace MivaFen.Wpf
{
	internal class ActivityDictionary
	{
		/// <summary>
		/// Source stream wrapped in an ActivatorSite. Raw reads such as the header, the file tail
		/// and cross-reference bytes go through it, and the code seeks it before asking
		/// keywordsDisposed to parse, so parsing starts wherever this stream was last positioned.
		/// </summary>
		private ActivatorSite activeName;
		/// <summary>
		/// Parser built over activeName. TestEmulator sets its ProcessReference to the security
		/// handler, and FindLine builds a second SolutionEventArgs over decoded object-stream data
		/// in the same way.
		/// </summary>
		private SolutionEventArgs keywordsDisposed;
		/// <summary>
		/// Shared scratch buffer of 1024 * 1024 * 5 = 5,242,880 bytes, handed to every token and
		/// object read. Its contents only mean something until the next read, so a token has to be
		/// converted, for example by MenuHelper.ExtractReference, before another is read.
		/// </summary>
		private byte[] lockInitialized = new byte[1024 * 1024 * 5];
		/// <summary>
		/// Security handler passed to every SelectEditor call. It is a new LineManager whenever no
		/// real handler has been built, and SelectMethod treats a LineManager as needing no second
		/// pass over raw data.
		/// </summary>
		private PdfSecurityHandler filterID;
		/// <summary>
		/// Three bytes following the header pattern, as text; set only when EditForm finds the
		/// pattern.
		/// </summary>
		private string cancelCollection;
		/// <summary>
		/// Cross-reference offset found by ShowServer; stays 0 until IncreaseActivator runs.
		/// </summary>
		private long handlerCollection;
		/// <summary>
		/// Set by the first section CloseMenuItem recognises, so lockCount records only the form of
		/// that first section.
		/// </summary>
		private bool activeVariable;
		/// <summary>
		/// true when the first section began with an ASCII digit and went to ChangeWindow, false
		/// when it began with 'x' and went to QuoteWindow.
		/// </summary>
		private bool lockCount;
		/// <summary>
		/// Trailer dictionaries and cross-reference streams in the order they were read; lockID[0]
		/// is the one Root, Info and the security data are taken from. EditControl reads the last
		/// element right after each section is parsed, while ExitDomain inserts its synthetic
		/// trailers at the front.
		/// </summary>
		private List<PdfCosDictionary> lockID;
		/// <summary>
		/// Catalog wrapper built by GenerateXmlFile or LoadControl; nearly every loader below
		/// dereferences it, so one of those two must run first.
		/// </summary>
		private AddinSite valuesHandle;
		/// <summary>
		/// Resolved PdfNames.OCProperties dictionary set by JoinPage, or null.
		/// </summary>
		private PdfCosDictionary address;
		/// <summary>
		/// Resolved PdfNames.AcroForm dictionary set by ListPane, or null.
		/// </summary>
		private PdfCosDictionary timerSet;
		/// <summary>
		/// Info dictionary container set by ExtractForm, or null.
		/// </summary>
		private PdfCosDictionaryContainer queryCollection;
		/// <summary>
		/// Entry table indexed by object number, each entry caching its parsed object in
		/// ReferencedObject. HideStore only ever grows it, and the section parsers fill a slot only
		/// while it is null, so the first section read for an object number decides its entry.
		/// </summary>
		private PdfXrefEntry[] nameSet;
		/// <summary>
		/// Leaf containers collected in tree order by ChangeNode and DisconnectBookmark;
		/// RegisterControl indexes it by page number.
		/// </summary>
		private List<PdfCosDictionaryContainer> userDataID;
		/// <summary>
		/// OriginalObjectNumber of each leaf in visiting order, so UnregisterTextFile can turn an
		/// object number into a position.
		/// </summary>
		private List<long> previousPath;
		/// <summary>
		/// Page count set by UncheckVector; CloseXmlFile, Increase and EnableAssembly reject any
		/// index outside 0 to this value minus one.
		/// </summary>
		private int currentCategory;

		/// <summary>
		/// Only sets up the reader and empty lists; nameSet stays null until a section parser calls
		/// HideStore, so members that use the table must wait for IncreaseActivator or ExitDomain.
		/// </summary>
		internal ActivityDictionary(Stream activeName)
		{
			this.activeName = new ActivatorSite(activeName);

			this.keywordsDisposed = new SolutionEventArgs(this.activeName);

			this.lockID = new List<PdfCosDictionary>();

			this.userDataID = new List<PdfCosDictionaryContainer>();

			this.previousPath = new List<long>();
		}

		/// <summary>
		/// Builds the security handler from the trailer entry it is built from, using the password
		/// in activeName. The entry in lockID[0] may be an indirect reference or an inline
		/// dictionary; with neither, the handler stays a LineManager and the parser is left as it
		/// was. Throws PdfInvalidDataException when no trailer has been read yet.
		/// </summary>
		internal void TestEmulator(string activeName)
		{
			if (this.lockID.Count == 0)
			{
				throw new PdfInvalidDataException(ToolboxDesigner.EnableMenuItem(448491));
			}

			PdfCosDictionary currentProject = null;

			// A LineManager is set first so the entry's own object is read through it, before any
			// real handler exists.
			this.filterID = new LineManager();

			PdfCosIndirectReference currentTrackStream = this.lockID[0][ToolboxDesigner.EnableMenuItem(448584)] as PdfCosIndirectReference;

			if (currentTrackStream != null)
			{
				currentProject = this.SelectEditor(currentTrackStream, this.filterID) as PdfCosDictionary;
			}
			else
			{
				currentProject = this.lockID[0][ToolboxDesigner.EnableMenuItem(448584)] as PdfCosDictionary;
			}

			if (currentProject != null)
			{
				// Replaces the references nested in the dictionary with their objects before the
				// handler is built from it.
				this.FreePlugin(currentProject, false, true);

				byte[] file = null;

				PdfCosArray idArray = this.lockID[0][ToolboxDesigner.EnableMenuItem(25440)] as PdfCosArray;

				// Only the first element of an array holding at least two elements is used; a
				// missing entry, a non-array or an array of one element leaves file null.
				if (idArray != null && idArray.Length > 1)
				{
					file = (idArray[0] as PdfCosString).BinaryValue;
				}

				// The new handler replaces the LineManager and is also handed to the parser as
				// ProcessReference.
				this.filterID = PdfStandardSecurityHandler.FreeReference(currentProject, file, activeName);

				this.keywordsDisposed.ProcessReference = this.filterID;

			}
		}

		/// <summary>
		/// Rebuilds the handler with PdfStandardSecurityHandler.SaveXmlFile and, by mode
		/// keywordsDisposed, runs one check on the key material it returns: 1 calls InsertProcess
		/// and 2 calls DisableRegistry with key and dictId. Any other mode, an inline or missing
		/// entry, or an entry that does not resolve to a container returns true. filterID ends as
		/// the handler built here, or as a LineManager when none was built.
		/// </summary>
		internal bool DeletePlugin(string activeName, int keywordsDisposed)
		{
			bool recoveredDecrypt = true;

			this.filterID = new LineManager();

			PdfCosIndirectReference currentTrackStream = this.lockID[0][ToolboxDesigner.EnableMenuItem(448584)] as PdfCosIndirectReference;

			if (currentTrackStream != null)
			{
				PdfCosDictionaryContainer tryPage = this.SelectEditor(currentTrackStream, this.filterID) as PdfCosDictionaryContainer;

				if (tryPage != null)
				{
					this.FreePlugin(tryPage, false, true);

					byte[] file = null;

					PdfCosArray idArray = this.lockID[0][ToolboxDesigner.EnableMenuItem(25440)] as PdfCosArray;

					if (idArray != null)
					{
						if (idArray.Length > 1)
						{
							file = (idArray[0] as PdfCosString).BinaryValue;
						}
					}

					byte[] key = null;

					byte[] dictId = null;

					byte[] orderNo = null;

					byte[] ordinal = null;

					byte[] streamId = null;

					// Of the five arrays SaveXmlFile fills, only key and dictId are used below.
					this.filterID = PdfStandardSecurityHandler.SaveXmlFile(tryPage, file, activeName, out key, out dictId, out orderNo, out ordinal, out streamId);

					switch (keywordsDisposed)
					{
						case 1:

							recoveredDecrypt = (this.filterID as PdfStandardSecurityHandler).InsertProcess(key, dictId);

							break;

						case 2:

							recoveredDecrypt = (this.filterID as PdfStandardSecurityHandler).DisableRegistry(key, dictId);

							break;
					}
				}
			}

			return recoveredDecrypt;
		}

		/// <summary>
		/// Loads the catalog named by the first trailer's PdfNames.Root and installs it as
		/// valuesHandle. The reference must be indirect and must resolve to a container, otherwise
		/// PdfInvalidDataException is thrown.
		/// </summary>
		internal void GenerateXmlFile()
		{
			PdfCosIndirectReference documentCatalogReference = this.lockID[0][PdfNames.Root] as PdfCosIndirectReference;

			if (documentCatalogReference == null)
			{
				throw new PdfInvalidDataException(ToolboxDesigner.EnableMenuItem(448601));
			}

			PdfCosDictionaryContainer documentCatalog = this.SelectEditor(documentCatalogReference, this.filterID) as PdfCosDictionaryContainer;

			if (documentCatalog == null)
			{
				throw new PdfInvalidDataException(ToolboxDesigner.EnableMenuItem(448678));
			}

			// The wrapper takes the container's OpenLine as both its number and its original
			// number, and replaces the cached object in the table, so a later SelectEditor for the
			// catalog returns this same AddinSite instead of the plain container.
			this.valuesHandle = new AddinSite(documentCatalog);

			this.valuesHandle.OpenLine = documentCatalog.OpenLine;

			this.valuesHandle.OriginalObjectNumber = documentCatalog.OpenLine;

			this.nameSet[documentCatalog.OpenLine].ReferencedObject = this.valuesHandle;
		}

		/// <summary>
		/// Loads PdfNames.OCProperties from the catalog into address and inlines its PdfNames.D
		/// dictionary and that dictionary's PdfNames.ON, PdfNames.OFF and PdfNames.Locked arrays.
		/// Each resolved part is written back in place of its reference so later readers find
		/// direct objects; address itself is not written back into the catalog. Missing or
		/// unresolvable parts are skipped without error.
		/// </summary>
		internal void JoinPage()
		{
			this.address = this.valuesHandle[PdfNames.OCProperties] as PdfCosDictionary;

			if (this.address == null)
			{
				PdfCosIndirectReference ocPropertiesReference = this.valuesHandle[PdfNames.OCProperties] as PdfCosIndirectReference;

				if (ocPropertiesReference != null)
				{
					this.address = this.SelectEditor(ocPropertiesReference, this.filterID) as PdfCosDictionary;
				}
			}

			if (this.address != null)
			{
				PdfCosDictionary configDictionary = this.address[PdfNames.D] as PdfCosDictionary;

				if (configDictionary == null)
				{
					PdfCosIndirectReference configDictionaryReference = this.address[PdfNames.D] as PdfCosIndirectReference;

					if (configDictionaryReference != null)
					{
						configDictionary = this.SelectEditor(configDictionaryReference, this.filterID) as PdfCosDictionary;

						if (configDictionary != null)
						{
							this.address[PdfNames.D] = configDictionary;
						}
					}
				}

				if (configDictionary != null)
				{
					PdfCosArray onArray = configDictionary[PdfNames.ON] as PdfCosArray;

					if (onArray == null)
					{
						PdfCosIndirectReference onArrayReference = configDictionary[PdfNames.ON] as PdfCosIndirectReference;

						if (onArrayReference != null)
						{
							onArray = this.SelectEditor(onArrayReference, this.filterID) as PdfCosArray;

							if (onArray != null)
							{
								configDictionary[PdfNames.ON] = onArray;
							}
						}
					}

					PdfCosArray offArray = configDictionary[PdfNames.OFF] as PdfCosArray;

					if (offArray == null)
					{
						PdfCosIndirectReference offArrayReference = configDictionary[PdfNames.OFF] as PdfCosIndirectReference;

						if (offArrayReference != null)
						{
							offArray = this.SelectEditor(offArrayReference, this.filterID) as PdfCosArray;

							if (offArray != null)
							{
								configDictionary[PdfNames.OFF] = offArray;
							}
						}
					}

					PdfCosArray lockedPT = configDictionary[PdfNames.Locked] as PdfCosArray;

					if (lockedPT == null)
					{
						PdfCosIndirectReference lockedPTReference = configDictionary[PdfNames.Locked] as PdfCosIndirectReference;

						if (lockedPTReference != null)
						{
							lockedPT = this.SelectEditor(lockedPTReference, this.filterID) as PdfCosArray;

							if (lockedPT != null)
							{
								configDictionary[PdfNames.Locked] = lockedPT;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Same pattern for the form data: PdfNames.AcroForm goes into timerSet, its PdfNames.DR is
		/// written back inline, and DR's PdfNames.Font is inlined and then fully resolved by
		/// FreePlugin without resetting container numbers.
		/// </summary>
		internal void ListPane()
		{
			this.timerSet = this.valuesHandle[PdfNames.AcroForm] as PdfCosDictionary;

			if (this.timerSet == null)
			{
				PdfCosIndirectReference acroFormReference = this.valuesHandle[PdfNames.AcroForm] as PdfCosIndirectReference;

				if (acroFormReference != null)
				{
					this.timerSet = this.SelectEditor(acroFormReference, this.filterID) as PdfCosDictionary;
				}
			}

			if (this.timerSet != null)
			{
				PdfCosDictionary dr = this.timerSet[PdfNames.DR] as PdfCosDictionary;

				if (dr == null)
				{
					PdfCosIndirectReference drReference = this.timerSet[PdfNames.DR] as PdfCosIndirectReference;

					if (drReference != null)
					{
						dr = this.SelectEditor(drReference, this.filterID) as PdfCosDictionary;

						if (dr != null)
						{
							this.timerSet[PdfNames.DR] = dr;
						}
					}
				}

				if (dr != null)
				{
					PdfCosDictionary fontDictionary = dr[PdfNames.Font] as PdfCosDictionary;

					if (fontDictionary == null)
					{
						PdfCosIndirectReference fontDictionaryReference = dr[PdfNames.Font] as PdfCosIndirectReference;

						if (fontDictionaryReference != null)
						{
							fontDictionary = this.SelectEditor(fontDictionaryReference, this.filterID) as PdfCosDictionary;

							if (fontDictionary != null)
							{
								dr[PdfNames.Font] = fontDictionary;
							}
						}
					}

					if (fontDictionary != null)
					{
						this.FreePlugin(fontDictionary, false, true);
					}
				}
			}
		}

		/// <summary>
		/// Reads the Info dictionary only when the first trailer holds it as an indirect reference;
		/// an inline entry, or a result that is not a container, leaves queryCollection null.
		/// </summary>
		internal void ExtractForm()
		{
			PdfCosIndirectReference informationDictionaryReference = this.lockID[0][PdfNames.Info] as PdfCosIndirectReference;

			if (informationDictionaryReference != null)
			{
				this.queryCollection = this.SelectEditor(informationDictionaryReference, this.filterID) as PdfCosDictionaryContainer;
			}
		}

		/// <summary>
		/// Rebuilds userDataID from the page tree. ChangeNode runs first to inline Kids and child
		/// references throughout the tree, and DisconnectBookmark then collects the leaves, also
		/// filling previousPath. The Pages entry must already be a direct dictionary, as
		/// UncheckVector leaves it, or the cast yields null.
		/// </summary>
		internal void FreeTemplate()
		{
			PdfCosDictionary pagesDictionary = this.valuesHandle[PdfNames.Pages] as PdfCosDictionary;

			this.ChangeNode(pagesDictionary);

			// Whatever ChangeNode added is discarded, so the list holds only what
			// DisconnectBookmark collects.
			this.userDataID.Clear();

			this.DisconnectBookmark(pagesDictionary);

		}

		/// <summary>
		/// Resolves the catalog's Pages reference, installs it as a container and sets
		/// currentCategory from it. Throws when the entry is not an indirect reference or does not
		/// resolve to a dictionary or container. Because the entry is then replaced by the
		/// container, a second call finds no reference and throws.
		/// </summary>
		internal PdfCosDictionary UncheckVector()
		{
			PdfCosIndirectReference pagesReference = this.valuesHandle[PdfNames.Pages] as PdfCosIndirectReference;

			if (pagesReference == null)
			{
				throw new PdfInvalidDataException(ToolboxDesigner.EnableMenuItem(448749));
			}

			PdfCosDictionaryContainer pagesContainer = null;

			PdfCosObject pages = this.SelectEditor(pagesReference, this.filterID);

			if (pages == null || pages.Type != PdfCosObjectType.Dictionary && pages.Type != PdfCosObjectType.Cos)
			{
				throw new PdfInvalidDataException(ToolboxDesigner.EnableMenuItem(448836));
			}

			// A plain dictionary gets a container numbered after the reference, so later code can
			// recover the object number through OpenLine and OriginalObjectNumber.
			if (pages.Type == PdfCosObjectType.Dictionary)
			{
				pagesContainer = new PdfCosDictionaryContainer(pages as PdfCosDictionary);

				pagesContainer.OpenLine = pagesReference.ObjectNumber;

				pagesContainer.OriginalObjectNumber = pagesReference.ObjectNumber;

			}
			else
			{
				pagesContainer = pages as PdfCosDictionaryContainer;
			}

			this.valuesHandle[PdfNames.Pages] = pagesContainer;

			// An indirect PdfNames.Count is resolved and stored inline so readers of that key find
			// the number itself.
			if (pagesContainer[PdfNames.Count] != null)
			{
				if (pagesContainer[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
				{
					PdfCosObject numPages = this.SelectEditor(pagesContainer[PdfNames.Count] as PdfCosIndirectReference, this.filterID);

					pagesContainer[PdfNames.Count] = numPages;
				}
			}

			// The integer entry read here, default 0, becomes the upper bound for every page
			// index.
			this.currentCategory = pagesContainer.ChangeWindow(ToolboxDesigner.EnableMenuItem(634), 0);

			return pagesContainer;
		}

		/// <summary>
		/// Recursively inlines a page-tree node's Kids and, at the level where kids are taken as
		/// leaves, collects them into userDataID. The marker key set on entry and passed to
		/// FindLine on exit makes a node that is already on the current path return at once, which
		/// stops a Kids cycle from recursing forever.
		/// </summary>
		private void ChangeNode(PdfCosDictionary activeName)
		{
			if (activeName[ToolboxDesigner.EnableMenuItem(448909)] != null)
			{
				return;
			}

			activeName[ToolboxDesigner.EnableMenuItem(448909)] = PdfCosNull.UpdateConfig;

			PdfCosArray kidsArray = activeName[PdfNames.Kids] as PdfCosArray;

			if (kidsArray == null)
			{
				PdfCosIndirectReference kidsThumbnail = activeName[PdfNames.Kids] as PdfCosIndirectReference;

				if (kidsThumbnail != null)
				{
					kidsArray = this.SelectEditor(kidsThumbnail, this.filterID) as PdfCosArray;
				}
			}

			// When the number of kids differs from the node's integer count entry (default 0) the
			// kids are treated as inner nodes: every indirect kid is resolved, stored inline and
			// visited. When they are equal the kids are collected as leaves. Example: 3 kids with
			// count 3 are collected, while 3 kids with count 7 are descended into.
			int actnum = activeName.ChangeWindow(ToolboxDesigner.EnableMenuItem(634), 0);

			if (kidsArray != null)
			{
				if (kidsArray.Length != actnum)
				{
					for (int i = 0; i < kidsArray.Length; i++)
					{
						PdfCosIndirectReference kidsItemThumbnail = kidsArray[i] as PdfCosIndirectReference;

						if (kidsItemThumbnail != null)
						{
							PdfCosDictionary tmpPage = this.SelectEditor(kidsItemThumbnail, this.filterID) as PdfCosDictionary;

							if (tmpPage != null)
							{
								kidsArray[i] = tmpPage;

								this.ChangeNode(tmpPage);
							}
						}
					}

					kidsArray.FreeReference = false;
				}
				else
				{
					// Only kids that are already direct dictionaries are collected; a kid still
					// held as a reference is skipped. A plain dictionary is wrapped in a new
					// container, which goes into the list but is not written back into Kids.
					for (int i = 0; i < kidsArray.Length; i++)
					{
						PdfCosDictionary kidDictionary = kidsArray[i] as PdfCosDictionary;

						if (kidDictionary != null)
						{
							PdfCosDictionaryContainer kidContainerDictionary = kidDictionary as PdfCosDictionaryContainer;

							if (kidContainerDictionary == null)
							{
								kidContainerDictionary = new PdfCosDictionaryContainer(kidDictionary);
							}

							this.userDataID.Add(kidContainerDictionary);
						}
					}
				}
			}

			activeName.FindLine(ToolboxDesigner.EnableMenuItem(448909));

			activeName.FreeReference = false;
		}

		/// <summary>
		/// Walks the tree below activeName, inlining Kids and Parent, pruning kids that cannot be
		/// resolved, and collecting leaf nodes as containers into userDataID with their original
		/// numbers in previousPath. It uses the same visit marker as ChangeNode to return early
		/// from a node already being visited; FreeTemplate and ResolvePath drive it from the page
		/// tree.
		/// </summary>
		internal void DisconnectBookmark(PdfCosDictionary activeName)
		{
			if (activeName[ToolboxDesigner.EnableMenuItem(448909)] != null)
			{
				return;
			}

			bool activeDone = false;

			activeName[ToolboxDesigner.EnableMenuItem(448909)] = PdfCosNull.UpdateConfig;

			PdfCosArray kidsArray = activeName[PdfNames.Kids] as PdfCosArray;

			if (kidsArray == null)
			{
				PdfCosIndirectReference kidsThumbnail = activeName[PdfNames.Kids] as PdfCosIndirectReference;

				if (kidsThumbnail != null)
				{
					kidsArray = this.SelectEditor(kidsThumbnail, this.filterID) as PdfCosArray;
				}
			}

			PdfCosIndirectReference parentThumbnail = activeName[PdfNames.Parent] as PdfCosIndirectReference;

			if (parentThumbnail != null)
			{
				// Parent is replaced by its resolved object, which the leaf branch below relies on
				// when it looks the parent up as a container.
				activeName[PdfNames.Parent] = this.SelectEditor(parentThumbnail, this.filterID);
			}

			if (kidsArray != null)
			{
				for (int i = 0; i < kidsArray.Length; i++)
				{
					PdfCosDictionary outline = kidsArray[i] as PdfCosDictionary;

					if (outline == null)
					{
						PdfCosIndirectReference outlineThumbnail = kidsArray[i] as PdfCosIndirectReference;

						if (outlineThumbnail != null)
						{
							outline = this.SelectEditor(outlineThumbnail, this.filterID) as PdfCosDictionary;
						}
					}

					// A kid that cannot be resolved is removed and the index stepped back so the
					// element that slid into its place is not skipped.
					if (outline == null)
					{
						kidsArray.RemoveAt(i);

						i--;

						// Every node from this one upward has its count reduced by one unless it
						// is already 0, keeping counts in step with the pruned array. Example:
						// this node with count 5 and its parent with count 12 become 4 and 11.
						// Parents held as references are resolved on the way up.
						PdfCosDictionary a = activeName;

						PdfCosDictionary b = activeName;

						while (a != null)
						{
							int count = a.ChangeWindow(PdfNames.Count, 0);

							if (count != 0)
							{
								count--;

								a[PdfNames.Count] = new PdfCosNumber(count);
							}

							b = a[PdfNames.Parent] as PdfCosDictionary;

							if (b == null)
							{
								PdfCosIndirectReference bThumbnail = a[PdfNames.Parent] as PdfCosIndirectReference;

								if (bThumbnail != null)
								{
									b = this.SelectEditor(bThumbnail, this.filterID) as PdfCosDictionary;
								}
							}

							a = b;
						}
					}
					else
					{
						// A resolved kid replaces its reference in the array before the recursion
						// visits it.
						kidsArray[i] = outline;

						this.DisconnectBookmark(outline);
					}
				}

				kidsArray.FreeReference = false;
			}
			else
			{
				// A node without Kids is a leaf. A leaf that is not yet a container is wrapped,
				// and if its parent is a container whose Kids array holds the original object, the
				// wrapper takes its place there, its marker is cleared, and activeDone makes
				// FreeReference true on the original instead of false.
				PdfCosDictionaryContainer outline = activeName as PdfCosDictionaryContainer;

				if (outline == null)
				{
					outline = new PdfCosDictionaryContainer(activeName);

					PdfCosDictionaryContainer outlineParent = outline[PdfNames.Parent] as PdfCosDictionaryContainer;

					if (outlineParent != null)
					{
						PdfCosArray outlineParentKidsArray = outlineParent[PdfNames.Kids] as PdfCosArray;

						if (outlineParentKidsArray != null)
						{
							int outlineIndex = outlineParentKidsArray.IndexOf(activeName);

							if (outlineIndex != -1)
							{
								outlineParentKidsArray[outlineIndex] = outline;

								outline.FindLine(ToolboxDesigner.EnableMenuItem(448909));

								activeDone = true;
							}
						}
					}
				}

				// The leaf goes into userDataID even when it could not be swapped into its parent,
				// and its OriginalObjectNumber is recorded for UnregisterTextFile.
				this.userDataID.Add(outline);

				if (outline != null)
				{
					this.previousPath.Add(outline.OriginalObjectNumber);
				}
			}

			activeName.FindLine(ToolboxDesigner.EnableMenuItem(448909));

			activeName.FreeReference = activeDone;
		}

		/// <summary>
		/// Starts leaf collection from the catalog's Pages dictionary; neither userDataID nor
		/// previousPath is cleared here, so entries are appended to whatever the lists already
		/// hold.
		/// </summary>
		internal void ResolvePath()
		{
			PdfCosDictionary pages = this.valuesHandle[PdfNames.Pages] as PdfCosDictionary;

			this.ResolvePath(pages);
		}

		/// <summary>
		/// Visits the root node: each kid is resolved, stored inline and handed to
		/// DisconnectBookmark. A root without Kids is itself recorded as a leaf, which requires it
		/// to be a container because its OriginalObjectNumber is read through a cast.
		/// </summary>
		private void ResolvePath(PdfCosDictionary activeName)
		{
			if (activeName[ToolboxDesigner.EnableMenuItem(448909)] != null)
			{
				return;
			}

			activeName[ToolboxDesigner.EnableMenuItem(448909)] = PdfCosNull.UpdateConfig;

			PdfCosArray kidsArray = activeName[PdfNames.Kids] as PdfCosArray;

			if (kidsArray == null)
			{
				PdfCosIndirectReference kidsThumbnail = activeName[PdfNames.Kids] as PdfCosIndirectReference;

				if (kidsThumbnail != null)
				{
					kidsArray = this.SelectEditor(kidsThumbnail, this.filterID) as PdfCosArray;
				}
			}

			if (kidsArray != null)
			{
				for (int i = 0; i < kidsArray.Length; i++)
				{
					PdfCosDictionary kid = kidsArray[i] as PdfCosDictionary;

					if (kid == null)
					{
						PdfCosIndirectReference kidThumbnail = kidsArray[i] as PdfCosIndirectReference;

						if (kidThumbnail != null)
						{
							kid = this.SelectEditor(kidThumbnail, this.filterID) as PdfCosDictionary;
						}
					}

					if (kid != null)
					{
						kidsArray[i] = kid;

						this.DisconnectBookmark(kid);
					}
				}

				kidsArray.FreeReference = false;
			}
			else
			{
				this.previousPath.Add((activeName as PdfCosDictionaryContainer).OriginalObjectNumber);
			}

			activeName.FindLine(ToolboxDesigner.EnableMenuItem(448909));

			activeName.FreeReference = false;
		}

		/// <summary>
		/// Loads every table entry whose object is not cached yet. In-use entries are parsed at
		/// their offset, object-stream entries are unpacked from their container stream, and free
		/// entries cache the null object. A continue inside the switch continues the for loop, so
		/// each rejection just moves on to the next entry.
		/// </summary>
		internal void RemoveSolution()
		{
			for (long i = 0; i < this.nameSet.Length; i++)
			{
				if (this.nameSet[i] != null)
				{
					if (this.nameSet[i].ReferencedObject == null)
					{
						switch (this.nameSet[i].Type)
						{
							case 'n':

								this.activeName.Seek(this.nameSet[i].Offset, SeekOrigin.Begin);

								this.nameSet[i].ReferencedObject = this.keywordsDisposed.FormatAssistant(this.lockInitialized, true, "");

								PdfCosStream stream = this.nameSet[i].ReferencedObject as PdfCosStream;

								// Stream data is read here only when the stream has a positive
								// data offset (AddImage), has no data yet, and has an indirect
								// Length; all other streams stay as parsed.
								if (stream == null || stream.AddImage <= 0)
								{
									continue;
								}

								if (stream.InternalStream != null)
								{
									continue;
								}

								PdfCosIndirectReference lengthThumbnail = stream[PdfNames.Length] as PdfCosIndirectReference;

								if (lengthThumbnail == null)
								{
									continue;
								}

								PdfCosNumber lengthObject = this.SelectEditor(lengthThumbnail, this.filterID) as PdfCosNumber;

								// When the Length object cannot be resolved the size is estimated
								// from the image dimensions at 3 bytes per pixel: Width 100 and
								// Height 50 give 100 * 50 * 3 = 15,000 bytes, and missing
								// dimensions give 0.
								if (lengthObject == null)
								{
									int w = stream.ChangeWindow(PdfNames.Width, 0);

									int h = stream.ChangeWindow(PdfNames.Height, 0);

									lengthObject = new PdfCosNumber(w * h * 3);
								}

								if (lengthObject == null)
								{
									continue;
								}

								// Data is read from the stream's data offset with filterID and the
								// object and generation numbers taken from the parsed stream.
								this.activeName.Seek(stream.AddImage, SeekOrigin.Begin);

								int decodedLength = (int)lengthObject.Value;

								stream.InternalStream = this.keywordsDisposed.UnregisterBitmap(decodedLength, (int)stream.OpenLine, (int)stream.SequenceNumber, this.filterID, this.lockInitialized);

								break;

							case 'o':

								// For an object-stream entry Offset holds the container stream's
								// object number, which is resolved like any other reference before
								// FindLine unpacks it.
								PdfCosIndirectReference objectStreamObjectReference = new PdfCosIndirectReference((int)this.nameSet[i].Offset, 0);

								PdfCosStream objectStream = this.SelectEditor(objectStreamObjectReference, this.filterID) as PdfCosStream;

								if (objectStream == null)
								{
									continue;
								}

								this.FindLine(objectStream, (int)i);

								break;

							case 'f':

								this.nameSet[i].ReferencedObject = PdfCosNull.UpdateConfig;

								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same full load as RemoveSolution, except that streams still missing data are gathered by
		/// object number and read together by SelectMethod at the end, where their sizes can be
		/// checked against the offsets of neighbouring objects.
		/// </summary>
		internal void AttachPartition()
		{
			Dictionary<int, PdfCosStream> streams = new Dictionary<int, PdfCosStream>();

			for (int i = 0; i < this.nameSet.Length; i++)
			{
				if (this.nameSet[i] != null)
				{
					if (this.nameSet[i].ReferencedObject == null)
					{
						switch (this.nameSet[i].Type)
						{
							case 'n':

								long tmpPosition = this.activeName.Seek(this.nameSet[i].Offset, SeekOrigin.Begin);

								this.nameSet[i].ReferencedObject = this.keywordsDisposed.FormatAssistant(this.lockInitialized, true, "");

								PdfCosStream stream = this.nameSet[i].ReferencedObject as PdfCosStream;

								if (stream == null)
								{
									continue;
								}

								// Streams with no data offset, or with data already present and
								// non-empty, are left alone; a stream whose data is empty is read
								// again.
								if (stream.AddImage <= 0 || stream.InternalStream != null && stream.InternalStream.Length != 0)
								{
									continue;
								}

								streams[i] = stream;

								break;

							case 'o':

								PdfCosIndirectReference objectStreamObjectReference = new PdfCosIndirectReference((int)this.nameSet[i].Offset, 0);

								PdfCosStream objectStream = this.SelectEditor(objectStreamObjectReference, this.filterID) as PdfCosStream;

								if (objectStream == null)
								{
									continue;
								}

								// A container stream whose data is not loaded yet is read here
								// when its Length resolves, because FindLine needs the data now;
								// it is then dropped from the pending set so SelectMethod does not
								// read it a second time.
								if (objectStream.InternalStream == null)
								{
									PdfCosIndirectReference lengthThumbnail = objectStream[PdfNames.Length] as PdfCosIndirectReference;

									if (lengthThumbnail != null)
									{
										PdfCosNumber lengthObject = this.SelectEditor(lengthThumbnail, this.filterID) as PdfCosNumber;

										if (lengthObject != null)
										{
											long tmpPosition2 = this.activeName.Seek(objectStream.AddImage, SeekOrigin.Begin);

											int decodedLength = (int)lengthObject.Value;

											objectStream.InternalStream = this.keywordsDisposed.UnregisterBitmap(decodedLength, (int)objectStream.OpenLine, (int)objectStream.SequenceNumber, this.filterID, this.lockInitialized);

											bool removeStmDone = streams.Remove((int)objectStream.OriginalObjectNumber);
										}
									}
								}

								// A container whose data is still missing is skipped, leaving its
								// objects unloaded.
								if (objectStream.InternalStream == null)
								{
									continue;
								}

								this.FindLine(objectStream, i);

								break;

							case 'f':

								this.nameSet[i].ReferencedObject = PdfCosNull.UpdateConfig;

								break;
						}
					}
				}
			}

			if (streams.Count > 0)
			{
				this.SelectMethod(streams);
			}
		}

		/// <summary>
		/// Reads the data of each pending stream, choosing its length from the declared Length and
		/// from the gap up to the next object offset in the file. A length taken from the gap can
		/// be read raw with a fresh LineManager, trimmed at the last occurrence of a nine-byte
		/// pattern and then passed through the real handler; otherwise the data is read directly
		/// with filterID.
		/// </summary>
		private void SelectMethod(Dictionary<int, PdfCosStream> activeName)
		{
			long[] offsetsSorted = this.ClonePane();

			foreach (KeyValuePair<int, PdfCosStream> pair in activeName)
			{
				PdfCosStream stream = pair.Value;

				// String entry compared below with a constant; when it differs and the gap was
				// used, the data is read raw and trimmed.
				string lengthKey = stream.IncreaseStream(ToolboxDesigner.EnableMenuItem(510), "");

				PdfCosNumber lengthObject = null;

				PdfCosIndirectReference lengthThumbnail = stream[PdfNames.Length] as PdfCosIndirectReference;

				if (lengthThumbnail != null)
				{
					lengthObject = this.SelectEditor(lengthThumbnail, this.filterID) as PdfCosNumber;
				}
				else
				{
					lengthObject = stream[PdfNames.Length] as PdfCosNumber;
				}

				// A missing or unresolvable Length counts as 0, which forces the gap-based length
				// when a gap is found and an empty stream otherwise.
				if (lengthObject == null)
				{
					lengthObject = new PdfCosNumber(0);
				}

				bool preLoad = false;

				long tmpPosition = this.activeName.Seek(stream.AddImage, SeekOrigin.Begin);

				int decodedLength = (int)lengthObject.Value;

				int nextLength = 0;

				long currentOffset = this.nameSet[pair.Key].Offset;

				// The stream's object offset is located among the sorted offsets and the index
				// moved past all equal values, so nextLength runs to the next larger offset, or to
				// the end of the file when none is larger. Example: data starting at 1,000 with
				// the next object at 1,600 gives a gap of 600.
				int index = Array.IndexOf(offsetsSorted, currentOffset);

				if (index != -1)
				{
					while (index < offsetsSorted.Length && offsetsSorted[index] == currentOffset) { index++; }

					if (index == offsetsSorted.Length)
					{
						nextLength = (int)(this.keywordsDisposed.LoadImage.Length - stream.AddImage);
					}
					else
					{
						nextLength = (int)(offsetsSorted[index] - stream.AddImage);
					}

					// The gap replaces the declared length when none was given or when the two
					// differ by at most 8: declared 596 against a gap of 600 differs by 4, so 600
					// bytes are read.
					if (decodedLength == 0 || (nextLength > 0 && Math.Abs(nextLength - decodedLength) <= 8))
					{
						decodedLength = nextLength;

						preLoad = true;
					}
				}

				bool skipFilters = lengthKey != ToolboxDesigner.EnableMenuItem(13389) && preLoad;

				if (decodedLength > 0)
				{
					// The length of a constant string is taken off the gap, and if what remains
					// still exceeds the chosen length by more than 8 the gap is used instead.
					// Example: declared 100, gap 600 and a constant of length L give 600 - L,
					// which is above 108, so 600 - L bytes are read raw.
					nextLength -= ToolboxDesigner.EnableMenuItem(448926).Length;

					if (nextLength > decodedLength + 8)
					{
						skipFilters = true;

						decodedLength = nextLength;
					}

					if (skipFilters)
					{
						stream.InternalStream = this.keywordsDisposed.UnregisterBitmap(decodedLength, (int)stream.OpenLine, (int)stream.SequenceNumber, new LineManager(), this.lockInitialized);

						// Scans backward from the end of the data for the byte pattern, one
						// position at a time down to position 1, and cuts the data at the match so
						// the pattern and everything after it are dropped.
						byte[] searchPattern = { 101, 110, 100, 115, 116, 114, 101, 97, 109 };

						byte[] buffer = new byte[searchPattern.Length];

						if (stream.InternalStream.Length > searchPattern.Length)
						{
							long n = stream.InternalStream.Length - searchPattern.Length;

							while (n > 0)
							{
								stream.InternalStream.Position = n;

								int countRead = stream.InternalStream.Read(buffer, 0, buffer.Length);

								if (DeploymentLayout.CloseAssistant(searchPattern, 0, buffer, 0, searchPattern.Length))
								{
									break;
								}

								n--;
							}

							// Without a match, data of at most 21 bytes is emptied and longer data
							// is kept whole; data no longer than the pattern is always emptied.
							if (n > 0)
							{
								stream.InternalStream.SetLength(n);
							}
							else if (stream.InternalStream.Length <= 21)
							{
								stream.InternalStream.SetLength(0);
							}
						}
						else
						{
							stream.InternalStream.SetLength(0);
						}

						// Non-empty raw data is passed through the handler's ChangeNode unless the
						// handler is a LineManager.
						if (stream.InternalStream.Length > 0 && !(this.filterID is LineManager))
						{
							stream.InternalStream = this.filterID.ChangeNode(stream.InternalStream, (int)stream.OpenLine, (int)stream.SequenceNumber) as PdfStream;
						}
					}
					else
					{
						stream.InternalStream = this.keywordsDisposed.UnregisterBitmap(decodedLength, (int)stream.OpenLine, (int)stream.SequenceNumber, this.filterID, this.lockInitialized);
					}
				}
				else
				{
					// A length of 0 or less gives an empty PdfBlockStream, so these streams never
					// end with null data.
					stream.InternalStream = new PdfBlockStream();
				}
			}
		}

		/// <summary>
		/// Returns every slot's Offset in ascending order, one value per slot; empty slots
		/// contribute 0 and duplicates are kept, which is why SelectMethod skips past equal values.
		/// </summary>
		private long[] ClonePane()
		{
			long[] offsetsSorted = new long[this.nameSet.Length];

			for (int i = 0; i < this.nameSet.Length; i++)
			{
				if (this.nameSet[i] != null)
				{
					offsetsSorted[i] = this.nameSet[i].Offset;
				}
			}

			Array.Sort(offsetsSorted);

			return offsetsSorted;
		}

		/// <summary>
		/// Resolves one named entry, looking first in the catalog and then in the PdfNames.Names
		/// dictionary, which is inlined into the catalog when it was a reference. The resolved
		/// value is stored back into whichever dictionary held it, and containers, dictionaries and
		/// arrays are then fully resolved by FreePlugin. A key found in neither does nothing.
		/// </summary>
		internal void DisconnectProject(string activeName)
		{
			PdfCosDictionary catalog = this.valuesHandle;

			PdfCosObject tp = catalog[activeName];

			if (tp == null)
			{
				PdfCosDictionary nameTree = catalog[PdfNames.Names] as PdfCosDictionary;

				if (nameTree == null)
				{
					PdfCosIndirectReference nameTreeReference = this.valuesHandle[PdfNames.Names] as PdfCosIndirectReference;

					if (nameTreeReference != null)
					{
						nameTree = this.SelectEditor(nameTreeReference, this.filterID) as PdfCosDictionary;

						if (nameTree != null)
						{
							this.valuesHandle[PdfNames.Names] = nameTree;
						}
					}
				}

				if (nameTree != null)
				{
					catalog = nameTree;

					tp = catalog[activeName];
				}
			}

			if (tp != null)
			{
				if (tp.Type == PdfCosObjectType.IndirectReference)
				{
					tp = this.SelectEditor(tp as PdfCosIndirectReference, this.filterID);
				}
			}

			if (tp != null)
			{
				catalog[activeName] = tp;

				if (tp.Type == PdfCosObjectType.Cos || tp.Type == PdfCosObjectType.Dictionary || tp.Type == PdfCosObjectType.Array)
				{
					this.FreePlugin(tp, false, true);
				}
			}
		}

		/// <summary>
		/// Inlines the page tree with ChangeNode, then loads the PdfNames.Outlines dictionary and
		/// resolves everything under it with container numbers reset to 0. The outlines are
		/// returned but not stored back into the catalog; the result is null when there are none.
		/// </summary>
		internal PdfCosDictionary RebuildMemory()
		{
			this.ChangeNode(this.valuesHandle[PdfNames.Pages] as PdfCosDictionary);

			PdfCosDictionary outlines = this.valuesHandle[PdfNames.Outlines] as PdfCosDictionary;

			if (outlines == null)
			{
				PdfCosIndirectReference outlinesReference = this.valuesHandle[PdfNames.Outlines] as PdfCosIndirectReference;

				if (outlinesReference != null)
				{
					outlines = this.SelectEditor(outlinesReference, this.filterID) as PdfCosDictionary;
				}
			}

			if (outlines != null)
			{
				this.FreePlugin(outlines, true, true);
			}

			return outlines;
		}

		/// <summary>
		/// Inlines the catalog's name dictionary and its PdfNames.JavaScript tree, then resolves
		/// that whole tree with container numbers reset; missing parts are skipped.
		/// </summary>
		internal void SortEmulator()
		{
			PdfCosDictionary nameTree = this.valuesHandle[PdfNames.Names] as PdfCosDictionary;

			if (nameTree == null)
			{
				PdfCosIndirectReference nameTreeReference = this.valuesHandle[PdfNames.Names] as PdfCosIndirectReference;

				if (nameTreeReference != null)
				{
					nameTree = this.SelectEditor(nameTreeReference, this.filterID) as PdfCosDictionary;

					if (nameTree != null)
					{
						this.valuesHandle[PdfNames.Names] = nameTree;
					}
				}
			}

			if (nameTree != null)
			{
				PdfCosDictionary javaScriptTree = nameTree[PdfNames.JavaScript] as PdfCosDictionary;

				if (javaScriptTree == null)
				{
					PdfCosIndirectReference javaScriptReference = nameTree[PdfNames.JavaScript] as PdfCosIndirectReference;

					if (javaScriptReference != null)
					{
						javaScriptTree = this.SelectEditor(javaScriptReference, this.filterID) as PdfCosDictionary;
					}
				}

				if (javaScriptTree != null)
				{
					nameTree[PdfNames.JavaScript] = javaScriptTree;

					this.FreePlugin(javaScriptTree, true, true);
				}
			}
		}

		/// <summary>
		/// Same for the PdfNames.EmbeddedFiles tree. activeName becomes FreePlugin's third argument
		/// and is passed on to SelectEditor, so false resolves the tree without queuing stream data
		/// for loading.
		/// </summary>
		internal void CheckFunction(bool activeName)
		{
			PdfCosDictionary nameTree = this.valuesHandle[PdfNames.Names] as PdfCosDictionary;

			if (nameTree == null)
			{
				PdfCosIndirectReference nameTreeReference = this.valuesHandle[PdfNames.Names] as PdfCosIndirectReference;

				if (nameTreeReference != null)
				{
					nameTree = this.SelectEditor(nameTreeReference, this.filterID) as PdfCosDictionary;

					if (nameTree != null)
					{
						this.valuesHandle[PdfNames.Names] = nameTree;
					}
				}
			}

			if (nameTree != null)
			{
				PdfCosDictionary embeddedFilesTree = nameTree[PdfNames.EmbeddedFiles] as PdfCosDictionary;

				if (embeddedFilesTree == null)
				{
					PdfCosIndirectReference embeddedFilesTreeReference = nameTree[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;

					if (embeddedFilesTreeReference != null)
					{
						embeddedFilesTree = this.SelectEditor(embeddedFilesTreeReference, this.filterID) as PdfCosDictionary;
					}
				}

				if (embeddedFilesTree != null)
				{
					nameTree[PdfNames.EmbeddedFiles] = embeddedFilesTree;

					this.FreePlugin(embeddedFilesTree, true, activeName);
				}
			}
		}

		/// <summary>
		/// Same for the PdfNames.Dests tree, with stream data loading on.
		/// </summary>
		internal void UncheckDisk()
		{
			PdfCosDictionary nameTree = this.valuesHandle[PdfNames.Names] as PdfCosDictionary;

			if (nameTree == null)
			{
				PdfCosIndirectReference nameTreeReference = this.valuesHandle[PdfNames.Names] as PdfCosIndirectReference;

				if (nameTreeReference != null)
				{
					nameTree = this.SelectEditor(nameTreeReference, this.filterID) as PdfCosDictionary;

					if (nameTree != null)
					{
						this.valuesHandle[PdfNames.Names] = nameTree;
					}
				}
			}

			if (nameTree != null)
			{
				PdfCosDictionary destsTree = nameTree[PdfNames.Dests] as PdfCosDictionary;

				if (destsTree == null)
				{
					PdfCosIndirectReference destsTreeReference = nameTree[PdfNames.Dests] as PdfCosIndirectReference;

					if (destsTreeReference != null)
					{
						destsTree = this.SelectEditor(destsTreeReference, this.filterID) as PdfCosDictionary;
					}
				}

				if (destsTree != null)
				{
					nameTree[PdfNames.Dests] = destsTree;

					this.FreePlugin(destsTree, true, true);
				}
			}
		}

		/// <summary>
		/// Returns page activeName with its entries resolved one level, plus optional deeper work;
		/// indexes outside 0 to currentCategory - 1 throw ArgumentOutOfRangeException. Keys are
		/// compared against three constants whose branches work on PdfNames.Annots,
		/// PdfNames.Contents and PdfNames.Resources, and any other key holding a reference gets the
		/// resolved object in its place.
		/// </summary>
		internal PdfCosDictionary Increase(int activeName, bool keywordsDisposed, bool filterID)
		{
			if (activeName < 0 || activeName >= this.currentCategory)
			{
				throw new ArgumentOutOfRangeException(ToolboxDesigner.EnableMenuItem(448963));
			}

			PdfCosDictionary page = this.CloseXmlFile(activeName);

			foreach (string key in page.Keys)
			{
				if (key == ToolboxDesigner.EnableMenuItem(15751))
				{
					// The PdfNames.Annots value is resolved in depth only when keywordsDisposed is
					// true; otherwise it keeps its reference.
					if (keywordsDisposed)
					{
						this.FreePlugin(page[PdfNames.Annots], false, true);
					}
				}
				else if (key == ToolboxDesigner.EnableMenuItem(448984))
				{
					// With filterID set, indirect contents are restructured: a container
					// (PdfCosObjectType.Cos) becomes a one-element array holding the original
					// reference, and an array replaces the reference. In both cases the cached
					// object in the table is cleared, so the next SelectEditor for it parses it
					// again.
					if (filterID)
					{
						PdfCosObject contents = page[PdfNames.Contents];

						if (contents.Type != PdfCosObjectType.IndirectReference)
						{
							continue;
						}

						PdfCosIndirectReference contentsReference = contents as PdfCosIndirectReference;

						long contentsObjectNumber = contentsReference.ObjectNumber;

						contents = this.SelectEditor(contentsReference, this.filterID);

						if (contents.Type == PdfCosObjectType.Cos)
						{
							this.nameSet[contentsObjectNumber].ReferencedObject = null;

							PdfCosArray ca = new PdfCosArray();

							ca.Add(contentsReference);

							page[PdfNames.Contents] = ca;
						}
						else if (contents.Type == PdfCosObjectType.Array)
						{
							this.nameSet[contentsObjectNumber].ReferencedObject = null;

							page[PdfNames.Contents] = contents;
						}
					}
				}
				else if (key == ToolboxDesigner.EnableMenuItem(449003))
				{
					// Resources are inlined together with six of their sub-dictionaries when those
					// are references; PdfNames.ExtGState is not among them here, unlike in
					// ViewMemory.
					PdfCosObject resources = page[PdfNames.Resources];

					if (resources.Type == PdfCosObjectType.IndirectReference)
					{
						resources = this.SelectEditor(resources as PdfCosIndirectReference, this.filterID);
					}

					if (resources == null)
					{
						continue;
					}

					page[PdfNames.Resources] = resources;

					PdfCosDictionary resourcesDictionary = resources as PdfCosDictionary;

					PdfCosIndirectReference resourcesFontDictRef = resourcesDictionary[PdfNames.Font] as PdfCosIndirectReference;

					if (resourcesFontDictRef != null)
					{
						resourcesDictionary[PdfNames.Font] = this.SelectEditor(resourcesFontDictRef, this.filterID);
					}

					PdfCosIndirectReference resourcesXObjectDictRef = resourcesDictionary[PdfNames.XObject] as PdfCosIndirectReference;

					if (resourcesXObjectDictRef != null)
					{
						resourcesDictionary[PdfNames.XObject] = this.SelectEditor(resourcesXObjectDictRef, this.filterID);
					}

					PdfCosIndirectReference resourcesColorSpaceDictRef = resourcesDictionary[PdfNames.ColorSpace] as PdfCosIndirectReference;

					if (resourcesColorSpaceDictRef != null)
					{
						resourcesDictionary[PdfNames.ColorSpace] = this.SelectEditor(resourcesColorSpaceDictRef, this.filterID);
					}

					PdfCosIndirectReference resourcesPatternDictRef = resourcesDictionary[PdfNames.Pattern] as PdfCosIndirectReference;

					if (resourcesPatternDictRef != null)
					{
						resourcesDictionary[PdfNames.Pattern] = this.SelectEditor(resourcesPatternDictRef, this.filterID);
					}

					PdfCosIndirectReference resourcesShadingDictRef = resourcesDictionary[PdfNames.Shading] as PdfCosIndirectReference;

					if (resourcesShadingDictRef != null)
					{
						resourcesDictionary[PdfNames.Shading] = this.SelectEditor(resourcesShadingDictRef, this.filterID);
					}

					PdfCosIndirectReference resourcesPropertiesDictRef = resourcesDictionary[PdfNames.Properties] as PdfCosIndirectReference;

					if (resourcesPropertiesDictRef != null)
					{
						resourcesDictionary[PdfNames.Properties] = this.SelectEditor(resourcesPropertiesDictRef, this.filterID);
					}

					resourcesDictionary.FreeReference = false;
				}
				else
				{
					// Other keys are resolved one level only; references nested inside the
					// resolved value stay as they are.
					PdfCosObject pco = page[key];

					if (pco.Type == PdfCosObjectType.IndirectReference)
					{
						pco = this.SelectEditor(pco as PdfCosIndirectReference, this.filterID);

						page[key] = pco;
					}
				}
			}

			page.FreeReference = false;

			return page;
		}

		/// <summary>
		/// Builds output page dictionaries for the requested page indexes, merging inherited
		/// resources, boxes and rotation into each. With keywordsDisposed, each page also goes
		/// through ResourceLayout.DisableSolution and a full FreePlugin resolve with container
		/// numbers reset, and its Annots array is replaced by a new array holding the same
		/// elements.
		/// </summary>
		internal PdfCosDictionary[] RegisterControl(int[] activeName, bool keywordsDisposed, bool filterID)
		{
			PdfXrefEntry[] refTable = this.nameSet;

			// With keywordsDisposed and not filterID, the table is swapped for one of new
			// PdfXrefEntry objects built from the current ones for the duration of the call.
			if (keywordsDisposed && !filterID)
			{
				long crossRefEntriesLength = this.nameSet.Length;

				PdfXrefEntry[] table = new PdfXrefEntry[crossRefEntriesLength];

				for (long i = 0; i < table.Length; i++)
				{
					if (this.nameSet[i] != null)
					{
						table[i] = new PdfXrefEntry(this.nameSet[i]);
					}
				}

				this.nameSet = table;
			}

			PdfCosDictionary[] outputPages = new PdfCosDictionary[activeName.Length];

			for (int index = 0; index < activeName.Length; index++)
			{
				PdfCosDictionary page = null;

				// Pages come from userDataID when the index falls inside it, so its order must
				// match page order, as the depth-first collection by DisconnectBookmark gives;
				// other indexes are found by walking the tree with CloseXmlFile, which also
				// range-checks them.
				if (activeName[index] < this.userDataID.Count)
				{
					page = this.userDataID[activeName[index]];
				}

				if (page == null)
				{
					page = this.CloseXmlFile(activeName[index]);
				}

				this.ViewMemory(page);

				if (keywordsDisposed)
				{
					// The OriginalObjectNumber is saved and put back around
					// ResourceLayout.DisableSolution so the returned page keeps its source object
					// number; both casts require the page to be a container.
					long tempOriginalObjectNumber = (page as PdfCosDictionaryContainer).OriginalObjectNumber;

					page = ResourceLayout.DisableSolution(page);

					(page as PdfCosDictionaryContainer).OriginalObjectNumber = tempOriginalObjectNumber;

					this.FreePlugin(page, true, true);

					PdfCosArray pageAnnotsArray = page[PdfNames.Annots] as PdfCosArray;

					if (pageAnnotsArray != null)
					{
						PdfCosArray tmp = new PdfCosArray();

						for (int i = 0; i < pageAnnotsArray.Length; i++)
						{
							tmp.Add(pageAnnotsArray[i]);
						}

						page[PdfNames.Annots] = tmp;
					}
				}

				// Boxes and rotation are inherited after the resources, so a page missing them
				// takes the nearest ancestor's value.
				this.ViewDevice(page, PdfNames.MediaBox);

				this.ViewDevice(page, PdfNames.CropBox);

				this.ViewDevice(page, PdfNames.TrimBox);

				this.ViewDevice(page, PdfNames.BleedBox);

				this.ViewDevice(page, PdfNames.ArtBox);

				this.BuildMethod(page);

				outputPages[index] = page;
			}

			// The original table array is put back, undoing the swap made at the start.
			this.nameSet = refTable;

			return outputPages;
		}

		/// <summary>
		/// Gives the page the nearest ancestor's value for box name keywordsDisposed when the page
		/// has none. The first walk follows Parent entries held as references and only looks at
		/// objects already cached in ListTemplate, never parsing; the second follows Parent entries
		/// that are direct dictionaries and may load an indirect box through the table or
		/// SelectEditor. Nothing is written when no ancestor has an array.
		/// </summary>
		private void ViewDevice(PdfCosDictionary activeName, PdfCosName keywordsDisposed)
		{
			if (activeName[keywordsDisposed] == null)
			{
				PdfCosArray pageMediaBoxArray = null;

				if (activeName[PdfNames.Parent] != null)
				{
					PdfCosIndirectReference parentObjectReference = activeName[PdfNames.Parent] as PdfCosIndirectReference;

					while (parentObjectReference != null)
					{
						PdfXrefEntry tmpCrossRef = this.ListTemplate[parentObjectReference.ObjectNumber];

						if (tmpCrossRef == null)
						{
							break;
						}

						PdfCosDictionary tmpParentDict = tmpCrossRef.ReferencedObject as PdfCosDictionary;

						if (tmpParentDict == null)
						{
							break;
						}

						pageMediaBoxArray = tmpParentDict[keywordsDisposed] as PdfCosArray;

						if (pageMediaBoxArray != null)
						{
							break;
						}

						parentObjectReference = tmpParentDict[PdfNames.Parent] as PdfCosIndirectReference;
					}

					PdfCosDictionary tmpParentDict2 = activeName[PdfNames.Parent] as PdfCosDictionary;

					while (tmpParentDict2 != null)
					{
						pageMediaBoxArray = tmpParentDict2[keywordsDisposed] as PdfCosArray;

						if (pageMediaBoxArray == null)
						{
							PdfCosIndirectReference pageMediaBoxReference = tmpParentDict2[keywordsDisposed] as PdfCosIndirectReference;

							if (pageMediaBoxReference != null)
							{
								PdfXrefEntry crossRef = this.ListTemplate[pageMediaBoxReference.ObjectNumber];

								if (crossRef == null)
								{
									break;
								}

								if (crossRef.ReferencedObject == null)
								{
									crossRef.ReferencedObject = this.SelectEditor(pageMediaBoxReference, this.filterID) as PdfCosArray;
								}

								pageMediaBoxArray = crossRef.ReferencedObject as PdfCosArray;
							}
						}

						if (pageMediaBoxArray != null)
						{
							break;
						}

						tmpParentDict2 = tmpParentDict2[PdfNames.Parent] as PdfCosDictionary;
					}
				}

				if (pageMediaBoxArray != null)
				{
					activeName[keywordsDisposed] = pageMediaBoxArray;
				}
			}
		}

		/// <summary>
		/// Inherits PdfNames.Rotate in the same two ways ViewDevice inherits boxes; a page that
		/// already has Rotate, or whose ancestors have none, is left unchanged.
		/// </summary>
		private void BuildMethod(PdfCosDictionary activeName)
		{
			if (activeName[PdfNames.Rotate] == null)
			{
				PdfCosNumber pageRotate = null;

				if (activeName[PdfNames.Parent] != null)
				{
					PdfCosIndirectReference parentObjectReference = activeName[PdfNames.Parent] as PdfCosIndirectReference;

					while (parentObjectReference != null)
					{
						PdfXrefEntry tmpCrossRef = this.ListTemplate[parentObjectReference.ObjectNumber];

						if (tmpCrossRef == null)
						{
							break;
						}

						PdfCosDictionary tmpParentDict = tmpCrossRef.ReferencedObject as PdfCosDictionary;

						if (tmpParentDict == null)
						{
							break;
						}

						pageRotate = tmpParentDict[PdfNames.Rotate] as PdfCosNumber;

						if (pageRotate != null)
						{
							break;
						}

						parentObjectReference = tmpParentDict[PdfNames.Parent] as PdfCosIndirectReference;
					}

					PdfCosDictionary tmpParentDict2 = activeName[PdfNames.Parent] as PdfCosDictionary;

					while (tmpParentDict2 != null)
					{
						pageRotate = tmpParentDict2[PdfNames.Rotate] as PdfCosNumber;

						if (pageRotate == null)
						{
							PdfCosIndirectReference pageRotateReference = tmpParentDict2[PdfNames.Rotate] as PdfCosIndirectReference;

							if (pageRotateReference != null)
							{
								PdfXrefEntry crossRef = this.ListTemplate[pageRotateReference.ObjectNumber];

								if (crossRef == null)
								{
									break;
								}

								if (crossRef.ReferencedObject == null)
								{
									crossRef.ReferencedObject = this.SelectEditor(pageRotateReference, this.filterID) as PdfCosArray;
								}

								pageRotate = crossRef.ReferencedObject as PdfCosNumber;
							}
						}

						if (pageRotate != null)
						{
							break;
						}

						tmpParentDict2 = tmpParentDict2[PdfNames.Parent] as PdfCosDictionary;
					}
				}

				if (pageRotate != null)
				{
					activeName[PdfNames.Rotate] = pageRotate;
				}
			}
		}

		/// <summary>
		/// Merges the page's own Resources with the nearest inherited ones and stores the result on
		/// the page. Each dictionary found has its sub-resource references inlined by CopyForm, and
		/// when both exist and differ they are combined with TextFileSettings.RebuildStore.
		/// </summary>
		private void ViewMemory(PdfCosDictionary activeName)
		{
			PdfCosDictionary pageResources = null;

			if (activeName[PdfNames.Parent] != null)
			{
				PdfCosIndirectReference parentIndirectReference = activeName[PdfNames.Parent] as PdfCosIndirectReference;

				while (parentIndirectReference != null)
				{
					PdfXrefEntry tmpCrossRef = this.ListTemplate[parentIndirectReference.ObjectNumber];

					if (tmpCrossRef == null)
					{
						break;
					}

					PdfCosDictionary tmpParentDict = tmpCrossRef.ReferencedObject as PdfCosDictionary;

					if (tmpParentDict == null)
					{
						break;
					}

					pageResources = tmpParentDict[PdfNames.Resources] as PdfCosDictionary;

					if (pageResources != null)
					{
						break;
					}

					parentIndirectReference = tmpParentDict[PdfNames.Parent] as PdfCosIndirectReference;
				}

				PdfCosDictionary tmpParentDict2 = activeName[PdfNames.Parent] as PdfCosDictionary;

				while (tmpParentDict2 != null)
				{
					pageResources = tmpParentDict2[PdfNames.Resources] as PdfCosDictionary;

					if (pageResources == null)
					{
						PdfCosIndirectReference pageResourcesReference = tmpParentDict2[PdfNames.Resources] as PdfCosIndirectReference;

						if (pageResourcesReference != null)
						{
							PdfXrefEntry crossRef = this.ListTemplate[pageResourcesReference.ObjectNumber];

							if (crossRef != null)
							{
								if (crossRef.ReferencedObject == null)
								{
									crossRef.ReferencedObject = this.SelectEditor(pageResourcesReference, this.filterID);
								}

								pageResources = crossRef.ReferencedObject as PdfCosDictionary;
							}
						}
					}

					if (pageResources != null)
					{
						break;
					}

					tmpParentDict2 = tmpParentDict2[PdfNames.Parent] as PdfCosDictionary;
				}
			}

			// An indirect page Resources is loaded through the table cache, and its PdfNames.Type
			// entry is set to null.
			PdfCosDictionary resources = activeName[PdfNames.Resources] as PdfCosDictionary;

			if (resources == null)
			{
				PdfCosIndirectReference resourcesReference = activeName[PdfNames.Resources] as PdfCosIndirectReference;

				if (resourcesReference != null)
				{
					PdfXrefEntry crossRef = this.ListTemplate[resourcesReference.ObjectNumber];

					if (crossRef != null)
					{
						if (crossRef.ReferencedObject == null)
						{
							crossRef.ReferencedObject = this.SelectEditor(resourcesReference, this.filterID);
						}

						resources = crossRef.ReferencedObject as PdfCosDictionary;

						if (resources != null)
						{
							resources[PdfNames.Type] = null;
						}
					}
				}
			}

			if (resources != null)
			{
				this.CopyForm(PdfNames.Font, resources);

				this.CopyForm(PdfNames.XObject, resources);

				this.CopyForm(PdfNames.ExtGState, resources);

				this.CopyForm(PdfNames.Shading, resources);

				this.CopyForm(PdfNames.Pattern, resources);

				this.CopyForm(PdfNames.Properties, resources);

				this.CopyForm(PdfNames.ColorSpace, resources);
			}

			if (pageResources != null)
			{
				this.CopyForm(PdfNames.Font, pageResources);

				this.CopyForm(PdfNames.XObject, pageResources);

				this.CopyForm(PdfNames.ExtGState, pageResources);

				this.CopyForm(PdfNames.Shading, pageResources);

				this.CopyForm(PdfNames.Pattern, pageResources);

				this.CopyForm(PdfNames.Properties, pageResources);

				this.CopyForm(PdfNames.ColorSpace, pageResources);
			}

			// When the page has its own resources but no ancestor does, resources becomes null
			// here and the page's existing entry is left as it is; when only an ancestor has them,
			// they are stored on the page.
			if (resources != null && pageResources != null)
			{
				if (resources != pageResources)
				{
					resources = TextFileSettings.RebuildStore(resources, pageResources);
				}
			}
			else
			{
				resources = pageResources;
			}

			if (resources != null)
			{
				// A container result is replaced by a new PdfCosDictionary built from its
				// ChangePlugin before it goes onto the page.
				if (resources.Type == PdfCosObjectType.Cos)
				{
					resources = new PdfCosDictionary(resources.ChangePlugin);
				}

				activeName[PdfNames.Resources] = resources;
			}
		}

		/// <summary>
		/// Replaces the reference under activeName in resource dictionary keywordsDisposed with its
		/// object, loading it into the table cache when needed, and marks a dictionary result with
		/// SplitTreeNode = true, which makes FreePlugin walk into it. An object number without a
		/// table entry leaves the reference in place.
		/// </summary>
		private void CopyForm(PdfCosName activeName, PdfCosDictionary keywordsDisposed)
		{
			PdfCosIndirectReference resourcesProcSetArrayThumbnail = keywordsDisposed[activeName] as PdfCosIndirectReference;

			if (resourcesProcSetArrayThumbnail != null)
			{
				PdfXrefEntry crossRef = this.ListTemplate[resourcesProcSetArrayThumbnail.ObjectNumber];

				if (crossRef != null)
				{
					if (crossRef.ReferencedObject == null)
					{
						crossRef.ReferencedObject = this.SelectEditor(resourcesProcSetArrayThumbnail, this.filterID);
					}

					PdfCosDictionary pcd = crossRef.ReferencedObject as PdfCosDictionary;

					if (pcd != null)
					{
						pcd.SplitTreeNode = true;
					}

					keywordsDisposed[activeName] = crossRef.ReferencedObject;
				}
			}
		}

		/// <summary>
		/// Builds a reduced page dictionary for page activeName holding only seven entries:
		/// MediaBox, CropBox, Rotate, Contents, Resources, Group and Annots, fully resolved with
		/// container numbers reset. The boxes are inherited before being taken over, because the
		/// new dictionary has no Parent to inherit through; the second pair of calls then finds
		/// them already present.
		/// </summary>
		internal PdfCosDictionary EnableAssembly(int activeName)
		{
			if (activeName < 0 || activeName >= this.currentCategory)
			{
				throw new ArgumentOutOfRangeException(ToolboxDesigner.EnableMenuItem(448963));
			}

			PdfCosDictionary pcd = this.CloseXmlFile(activeName);

			this.ViewDevice(pcd, PdfNames.MediaBox);

			this.ViewDevice(pcd, PdfNames.CropBox);

			PdfCosDictionary newPcd = new PdfCosDictionary();

			newPcd[PdfNames.MediaBox] = pcd[PdfNames.MediaBox];

			newPcd[PdfNames.CropBox] = pcd[PdfNames.CropBox];

			newPcd[PdfNames.Rotate] = pcd[PdfNames.Rotate];

			newPcd[PdfNames.Contents] = pcd[PdfNames.Contents];

			newPcd[PdfNames.Resources] = pcd[PdfNames.Resources];

			newPcd[PdfNames.Group] = pcd[PdfNames.Group];

			newPcd[PdfNames.Annots] = pcd[PdfNames.Annots];

			this.FreePlugin(newPcd, true, true);

			this.ViewDevice(newPcd, PdfNames.MediaBox);

			this.ViewDevice(newPcd, PdfNames.CropBox);

			// The Annots array is rebuilt as a new PdfCosArray with the same elements.
			PdfCosArray pageAnnotsArray = newPcd[PdfNames.Annots] as PdfCosArray;

			if (pageAnnotsArray != null)
			{
				PdfCosArray tmp = new PdfCosArray();

				for (int i = 0; i < pageAnnotsArray.Length; i++)
				{
					tmp.Add(pageAnnotsArray[i]);
				}

				newPcd[PdfNames.Annots] = tmp;
			}

			return newPcd;
		}

		internal SolutionEventArgs DetachLine
		{
			get { return this.keywordsDisposed; }
		}

		internal PdfSecurityHandler EnableAddin
		{
			get { return this.filterID; }
		}

		internal string InsertProcess
		{
			get { return this.cancelCollection; }
		}

		internal long DisableRegistry
		{
			get { return this.handlerCollection; }
		}

		internal bool FreeReference
		{
			get { return this.lockCount; }
		}

		internal AddinSite SaveXmlFile
		{
			get { return this.valuesHandle; }
		}

		internal PdfCosDictionary ConnectSelection
		{
			get { return this.address; }
		}

		internal PdfCosDictionary UncheckComponent
		{
			get { return this.timerSet; }
		}

		internal PdfCosDictionaryContainer FindWindow
		{
			get { return this.queryCollection; }
		}

		/// <summary>
		/// The live entry table; RegisterControl may swap it for a copy while it runs.
		/// </summary>
		internal PdfXrefEntry[] ListTemplate
		{
			get { return this.nameSet; }
		}

		internal List<PdfCosDictionaryContainer> BuildConnection
		{
			get { return this.userDataID; }
		}

		/// <summary>
		/// The setter changes the bound every page-index check uses.
		/// </summary>
		internal int ConnectToolbox
		{
			get { return this.currentCategory; }
			set { this.currentCategory = value; }
		}

		/// <summary>
		/// Number of table slots; only meaningful once a section has been read and the table
		/// exists.
		/// </summary>
		internal long ChangePlugin
		{
			get { return this.nameSet.Length; }
		}

		/// <summary>
		/// Opens the file in the usual way: header search, tail search for the cross-reference
		/// offset, parsing of the whole section chain, and a check that every in-use entry's offset
		/// lies inside the file. Then, with keywordsDisposed, the security handler is built from
		/// password activeName; otherwise a LineManager is used. The result is true only when the
		/// catalog resolves to a container with an indirect Pages entry, which with
		/// keywordsDisposed must itself resolve to a container; structural failures return false
		/// instead of throwing.
		/// </summary>
		internal bool IncreaseActivator(string activeName, bool keywordsDisposed)
		{
			bool result = false;

			// The header's position doubles as the shift CloseMenuItem tries when an offset does
			// not land on a section: a header at 0 allows no retry, one at 12 retries 12 bytes
			// further on.
			int startIndex = this.EditForm();

			if (startIndex >= 0)
			{
				this.handlerCollection = this.ShowServer();

				if (this.handlerCollection > 0)
				{
					if (this.EditControl(this.lockInitialized, this.handlerCollection, startIndex))
					{
						result = true;

						for (int i = 0; i < this.nameSet.Length; i++)
						{
							if (this.nameSet[i] != null)
							{
								if (this.nameSet[i].Type == 'n')
								{
									// Offsets must satisfy 0 <= Offset < stream length, and one
									// bad in-use entry fails the whole open; object-stream and
									// free entries are not checked.
									if (this.nameSet[i].Offset >= 0 && this.nameSet[i].Offset < this.activeName.Length)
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
				if (keywordsDisposed)
				{
					this.TestEmulator(activeName);
				}
				else
				{
					this.filterID = new LineManager();
				}

				PdfCosDictionaryContainer documentCatalog = null;

				PdfCosIndirectReference documentCatalogReference = this.lockID[0][PdfNames.Root] as PdfCosIndirectReference;

				if (documentCatalogReference != null)
				{
					documentCatalog = this.SelectEditor(documentCatalogReference, this.filterID) as PdfCosDictionaryContainer;
				}

				result = documentCatalog != null;

				if (result)
				{
					PdfCosIndirectReference pagesReference = documentCatalog[PdfNames.Pages] as PdfCosIndirectReference;

					result = pagesReference != null;

					if (result && keywordsDisposed)
					{
						result = this.SelectEditor(pagesReference, this.filterID) is PdfCosDictionaryContainer;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Creates the table or grows it to at least activeName slots, keeping existing entries; it
		/// never shrinks. Example: a 10-slot table asked for 25 becomes 25 slots with the first 10
		/// copied, and a later request for 5 changes nothing.
		/// </summary>
		private void HideStore(long activeName)
		{
			if (this.nameSet == null)
			{
				this.nameSet = new PdfXrefEntry[activeName];

				return;
			}

			if (activeName > this.nameSet.Length)
			{
				PdfXrefEntry[] tmp = new PdfXrefEntry[activeName];

				Array.Copy(this.nameSet, 0, tmp, 0, this.nameSet.Length);

				this.nameSet = tmp;
			}
		}

		/// <summary>
		/// Reads the first 1024 bytes into the scratch buffer and returns the index of the
		/// five-byte header pattern in them, or -1. When found, the three bytes right after the
		/// pattern become cancelCollection.
		/// </summary>
		internal int EditForm()
		{
			long originalPosition = this.activeName.Seek(0, SeekOrigin.Begin);

			int byteRead = this.activeName.Read(this.lockInitialized, 0, 1024);

			byte[] searchPattern = { 37, 80, 68, 70, 45 };

			int pos = DeploymentLayout.EnableMenuItem(this.lockInitialized, 0, searchPattern);

			if (pos >= 0)
			{
				this.cancelCollection = ClientSite.ExtractForm.CloneOptions(this.lockInitialized, pos + 5, 3);
			}

			return pos;
		}

		/// <summary>
		/// Finds the cross-reference offset from the tail of the file. Reads the last 4,096 bytes,
		/// or the whole file when it is smaller (a 3,000-byte file is read from 0), and scans
		/// backward for the nine-byte keyword pattern, so the last occurrence wins. After it, bytes
		/// for which DeploymentLayout.LoadImage is true are skipped, the run of ASCII digits is
		/// collected and converted by MenuHelper.ExtractReference; -1 is returned when the pattern
		/// is absent.
		/// </summary>
		internal long ShowServer()
		{
			byte[] searchBuffer = new byte[4096];

			long result = -1;

			long startPosNew = this.activeName.Length - searchBuffer.Length < 0 ? 0 : this.activeName.Length - searchBuffer.Length;

			long lastXrefPos = this.activeName.Seek(startPosNew, SeekOrigin.Begin);

			int readLength = this.activeName.Read(searchBuffer, 0, searchBuffer.Length);

			if (readLength > 0)
			{
				byte[] xrefKey = new byte[] { 115, 116, 97, 114, 116, 120, 114, 101, 102 };

				for (int i = readLength - xrefKey.Length; i >= 0; i--)
				{
					if (DeploymentLayout.CloseAssistant(searchBuffer, i, xrefKey, 0, xrefKey.Length))
					{
						// Moves past the nine pattern bytes to where the number may begin.
						i = i + 9;

						while (i < readLength && DeploymentLayout.LoadImage(searchBuffer[i])) { i++; }

						int offsetStart = i;

						while (i < readLength && (searchBuffer[i] >= '0' && searchBuffer[i] <= '9')) { i++; }

						int valueLength = i - offsetStart;

						result = (long)MenuHelper.ExtractReference(searchBuffer, offsetStart, valueLength);

						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Starts the section chain walk with a fresh visited set.
		/// </summary>
		internal bool EditControl(byte[] activeName, long keywordsDisposed, int filterID)
		{
			return this.EditControl(activeName, keywordsDisposed, filterID, new HashSet<long>());
		}

		/// <summary>
		/// Parses the section at offset keywordsDisposed, then follows two links in the trailer
		/// just added, both read with default -1: one to a further section that is parsed first,
		/// then one to the previous section. Only positive links are followed. Since entries only
		/// fill empty slots, sections reached earlier win: with the last section at 5,000 linking
		/// to 2,000, objects listed in both keep the 5,000 entry, and lockID holds the 5,000
		/// trailer before the 2,000 one.
		/// </summary>
		private bool EditControl(byte[] activeName, long keywordsDisposed, int filterID, HashSet<long> visited)
		{
			// An offset already seen in this walk fails the whole chain, which stops loops between
			// sections.
			if (!visited.Add(keywordsDisposed))
			{
				return false;
			}

			if (this.CloseMenuItem(activeName, keywordsDisposed, filterID))
			{
				PdfCosDictionary trailerDictionary = this.lockID[this.lockID.Count - 1];

				long xprefStreamPosition = (long)trailerDictionary.QuoteWindow(ToolboxDesigner.EnableMenuItem(449024), -1d);

				if (xprefStreamPosition > 0)
				{
					if (!this.EditControl(activeName, xprefStreamPosition, filterID, visited))
					{
						return false;
					}
				}

				long xrefPrevPosition = (long)trailerDictionary.QuoteWindow(ToolboxDesigner.EnableMenuItem(449041), -1d);

				if (xrefPrevPosition > 0)
				{
					// A previous link equal to the current offset, or at or past the end of the
					// file, also fails the chain.
					if (xrefPrevPosition == keywordsDisposed || xrefPrevPosition >= this.activeName.Length)
					{
						return false;
					}

					if (!this.EditControl(activeName, xrefPrevPosition, filterID, visited))
					{
						return false;
					}
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Parses one section at offset keywordsDisposed, trying at most twice. After skipping
		/// bytes for which DeploymentLayout.LoadImage is true, 'x' selects the table parser
		/// QuoteWindow and an ASCII digit selects the stream parser ChangeWindow; anything else
		/// fails that try. When the first try fails and filterID is not 0, the second starts
		/// filterID bytes further on and passes filterID as the amount added to entry offsets, so a
		/// section expected at 800 with filterID 12 is retried at 812.
		/// </summary>
		internal bool CloseMenuItem(byte[] activeName, long keywordsDisposed, int filterID)
		{
			bool result = false;

			int crossRefEntriesLength = 0;
			
			for (int index = 0; index < 2; index++)
			{
				long recoveryPosition = this.activeName.Seek(keywordsDisposed, SeekOrigin.Begin);

				int nextChar = this.activeName.ReadByte();

				while (DeploymentLayout.LoadImage(nextChar)) { nextChar = this.activeName.ReadByte(); }

				// Steps back one byte so the chosen parser starts on the byte just inspected.
				this.activeName.Seek(-1, SeekOrigin.Current);

				if (nextChar == 'x')
				{
					// Only the first recognised section sets lockCount; later sections leave it as
					// it is.
					if (!this.activeVariable)
					{
						this.activeVariable = true;

						this.lockCount = false;
					}
					result = this.QuoteWindow(activeName, crossRefEntriesLength);
				}
				else
				{
					if (nextChar >= '0' && nextChar <= '9')
					{
						if (!this.activeVariable)
						{
							this.activeVariable = true;

							this.lockCount = true;
						}
						result = this.ChangeWindow(activeName, crossRefEntriesLength);
					}
				}

				if (result || filterID == 0)
				{
					break;
				}

				keywordsDisposed += filterID;

				crossRefEntriesLength = filterID;
			}

			return result;
		}

		/// <summary>
		/// Parses a cross-reference table and its trailer dictionary. The first token must be of
		/// kind StubTable.nameSet; then each subsection, recognised by a digit at the peek
		/// position, gives a start number and a count followed by that many entries of offset,
		/// generation and a token whose first byte is the entry type. Any unexpected token kind
		/// returns false, leaving the entries already stored in place.
		/// </summary>
		private bool QuoteWindow(byte[] activeName, int keywordsDisposed)
		{
			StubTable memberID;

			int wordSize = this.keywordsDisposed.ResolveNode.FormatAssistant(activeName, out memberID);

			if (memberID != StubTable.nameSet)
			{
				return false;
			}

			while (true)
			{
				this.keywordsDisposed.ResolveNode.ResolveNode();

				int i = this.activeName.Peek();

				if (i < '0' || i > '9')
				{
					break;
				}

				wordSize = this.keywordsDisposed.ResolveNode.FormatAssistant(activeName, out memberID);

				if (memberID != StubTable.timerSet)
				{
					return false;
				}

				int sectionStart = (int)MenuHelper.ExtractReference(activeName, 0, wordSize);

				wordSize = this.keywordsDisposed.ResolveNode.FormatAssistant(activeName, out memberID);

				if (memberID != StubTable.timerSet)
				{
					return false;
				}

				int sectionSize = (int)MenuHelper.ExtractReference(activeName, 0, wordSize);

				// Rejects negative values, a count larger than the file length, and a start plus
				// count that would overflow int.
				if (sectionStart < 0 || sectionSize < 0 || sectionSize > this.activeName.Length || sectionStart > int.MaxValue - sectionSize)
				{
					return false;
				}

				// The table grows to cover the subsection's last number before any of its entries
				// are written.
				this.HideStore(sectionStart + sectionSize);

				for (int j = sectionStart; j < sectionStart + sectionSize; j++)
				{
					wordSize = this.keywordsDisposed.ResolveNode.FormatAssistant(activeName, out memberID);

					if (memberID != StubTable.timerSet)
					{
						return false;
					}

					long refOffset = (long)MenuHelper.ExtractReference(activeName, 0, wordSize);

					wordSize = this.keywordsDisposed.ResolveNode.FormatAssistant(activeName, out memberID);

					if (memberID != StubTable.timerSet)
					{
						return false;
					}

					int refGeneration = (int)MenuHelper.ExtractReference(activeName, 0, wordSize);

					wordSize = this.keywordsDisposed.ResolveNode.FormatAssistant(activeName, out memberID);

					// The type is the first byte of the third token, read from the scratch buffer.
					char refType = (char)activeName[0];

					// A free entry with offset 0 and generation 65535 met at slot 1 is stored in
					// slot 0 instead, and the loop carries on from slot 1.
					if (refOffset == 0 && refGeneration == 65535 && refType == 'f' && j == 1)
					{
						j = 0;
					}

					// Slots already filled by a section read earlier are kept; the offset shift
					// keywordsDisposed is added to every entry, free ones included.
					if (this.nameSet[j] == null)
					{
						this.nameSet[j] = new PdfXrefEntry(refOffset + keywordsDisposed, refGeneration, refType);
					}
				}
			}

			wordSize = this.keywordsDisposed.ResolveNode.FormatAssistant(activeName, out memberID);

			if (memberID != StubTable.activeVariable)
			{
				return false;
			}

			wordSize = this.keywordsDisposed.ResolveNode.FormatAssistant(activeName, out memberID);

			if (memberID != StubTable.lockInitialized)
			{
				return false;
			}

			// The trailer dictionary is parsed after the two expected tokens; a null result fails
			// the section.
			PdfCosDictionary trailerDictionary = this.keywordsDisposed.ExtractReference(activeName, 0, 0);

			if (trailerDictionary == null)
			{
				return false;
			}

			// What lockID receives is the result of IncreaseDeployment on the parsed dictionary.
			var reg = trailerDictionary.IncreaseDeployment();

			this.lockID.Add(reg);

			return true;
		}

		/// <summary>
		/// Parses a cross-reference stream at the current position. The table grows to the stream's
		/// integer count entry and also past the stream's own object number, and DetachQueue then
		/// fills entries from the decoded data; a negative count fails the section.
		/// </summary>
		internal bool ChangeWindow(byte[] activeName, int keywordsDisposed)
		{
			bool result = false;

			PdfCosStream streamContainingEntries = this.keywordsDisposed.FormatAssistant(activeName, true, "") as PdfCosStream;

			if (streamContainingEntries != null)
			{
				// The stream is added to lockID as soon as it parses, before its count is checked.
				this.lockID.Add(streamContainingEntries);

				int crossRefEntries = streamContainingEntries.ChangeWindow(ToolboxDesigner.EnableMenuItem(25314), 0);

				if (crossRefEntries < 0)
				{
					return false;
				}

				this.HideStore(crossRefEntries);

				if (streamContainingEntries.OpenLine >= this.nameSet.Length)
				{
					this.HideStore(streamContainingEntries.OpenLine + 1);
				}

				result = this.DetachQueue(streamContainingEntries, crossRefEntries, keywordsDisposed);
			}

			return result;
		}

		/// <summary>
		/// Reads three field widths from the first three elements of an array entry and decodes
		/// entries from the stream's decoded data. With an optional array of pairs of first object
		/// number and count, [0 5 10 3] fills slots 0 to 4 and 10 to 12; without it, slots 0 to
		/// keywordsDisposed - 1 are filled. Only the last range's result is returned, and false
		/// when the width array is missing.
		/// </summary>
		internal bool DetachQueue(PdfCosStream activeName, int keywordsDisposed, int filterID)
		{
			bool result = false;

			PdfCosArray widths = activeName[ToolboxDesigner.EnableMenuItem(13692)] as PdfCosArray;

			if (widths != null)
			{
				int type = widths.UncheckComponent(0);

				int offset = widths.UncheckComponent(1);

				int generation = widths.UncheckComponent(2);

				PdfBlockStream decoded = activeName.DecodedStream as PdfBlockStream;

				PdfCosArray indexArray = activeName[ToolboxDesigner.EnableMenuItem(449052)] as PdfCosArray;

				if (indexArray != null)
				{
					for (int index = 0; index < indexArray.Length; index += 2)
					{
						int from = indexArray.UncheckComponent(index);

						int count = indexArray.UncheckComponent(index + 1);

						result = this.IncreaseStream(decoded, from, count, type, offset, generation, filterID);
					}
				}
				else
				{
					result = this.IncreaseStream(decoded, 0, keywordsDisposed, type, offset, generation, filterID);
				}
			}

			return result;
		}

		/// <summary>
		/// Decodes filterID entries starting at object keywordsDisposed, each made of three
		/// big-endian fields of cancelCollection, handlerCollection and activeVariable bytes.
		/// Example: widths 1, 2, 1 and bytes 01 03 E8 00 give type 1, offset 0x03E8 = 1,000 and
		/// generation 0, stored as an 'n' entry at 1,000 + lockCount. A zero type width means type
		/// 1 and a zero offset or generation width means 0; an object number outside the table
		/// returns false with earlier entries already stored.
		/// </summary>
		internal bool IncreaseStream(PdfBlockStream activeName, int keywordsDisposed, int filterID, int cancelCollection, int handlerCollection, int activeVariable, int lockCount)
		{
			int type = 0;

			int offset = 0;

			int generation = 0;

			for (int i = keywordsDisposed; i < keywordsDisposed + filterID; i++)
			{
				if (i < 0 || i >= this.nameSet.Length)
				{
					return false;
				}

				type = 0;

				offset = 0;

				generation = 0;

				for (int j = 0; j < cancelCollection; j++)
				{
					type = (type << 8) + activeName.ReadByte();
				}

				for (int j = 0; j < handlerCollection; j++)
				{
					offset = (offset << 8) + activeName.ReadByte();
				}

				for (int j = 0; j < activeVariable; j++)
				{
					generation = (generation << 8) + activeName.ReadByte();
				}

				// The fields are read even for slots that stay untouched, which keeps the read
				// position aligned with the next entry.
				if (this.nameSet[i] == null)
				{
					int fieldOneTypeVal = cancelCollection != 0 ? type : 1;

					char refType;

					// Type 2 maps to 'o', 1 to 'n', 0 to 'f', and any other value to '\0'.
					switch (fieldOneTypeVal)
					{
						case 2:

							refType = 'o';

							break;

						case 1:

							refType = 'n';

							break;

						case 0:

							refType = 'f';

							break;

						default:

							refType = '\0';

							break;
					}

					long realOffset = handlerCollection != 0 ? offset : 0;

					if (refType == 'n')
					{
						realOffset += lockCount;
					}

					int refGeneration = activeVariable != 0 ? generation : 0;

					this.nameSet[i] = new PdfXrefEntry(realOffset, refGeneration, refType);
				}
			}

			return true;
		}

		/// <summary>
		/// Returns the object for a reference, parsing it at most once and caching it in its table
		/// entry. Object numbers of 0 or less, numbers beyond the table and missing entries give
		/// null. A cached stream is parsed again only when its RebuildEmulator flag is set and
		/// filterID is true; filterID and cancelCollection go to the parser, and keywordsDisposed
		/// is passed only to the container lookup for object-stream entries.
		/// </summary>
		internal PdfCosObject SelectEditor(PdfCosIndirectReference activeName, PdfSecurityHandler keywordsDisposed, bool filterID = true, string cancelCollection = "")
		{
			PdfCosObject newObject = null;

			Dictionary<int, PdfCosStream> streams = new Dictionary<int, PdfCosStream>();

			long objNum = activeName.ObjectNumber;

			if (objNum > 0 && objNum < this.nameSet.Length)
			{
				PdfXrefEntry crossRef = this.nameSet[objNum];

				if (crossRef != null)
				{
					newObject = crossRef.ReferencedObject;

					PdfCosStream stream = newObject as PdfCosStream;

					bool objStrmFiltersNotParsed = stream != null && stream.RebuildEmulator && filterID;

					if (newObject == null || objStrmFiltersNotParsed)
					{
						switch (crossRef.Type)
						{
							case 'n':

								long tmpPosition = this.activeName.Seek(crossRef.Offset, SeekOrigin.Begin);

								newObject = this.keywordsDisposed.FormatAssistant(this.lockInitialized, filterID, cancelCollection);

								PdfCosStream newObjectStream = newObject as PdfCosStream;

								// A parsed stream with a data offset and no data is queued when
								// filterID is true, and SelectMethod loads its data before this
								// call returns.
								if (newObjectStream != null && newObjectStream.AddImage > 0 && newObjectStream.InternalStream == null && filterID)
								{
									streams[(int)objNum] = newObjectStream;
								}

								break;

							case 'o':

								// For an object-stream entry Offset is the container's object
								// number; the container is resolved recursively with data loading
								// on, and FindLine unpacks all of its objects into their entries
								// at once.
								PdfCosIndirectReference objectStreamObjectReference = new PdfCosIndirectReference((int)crossRef.Offset, 0);

								PdfCosStream objectStream = this.SelectEditor(objectStreamObjectReference, keywordsDisposed, true) as PdfCosStream;

								if (objectStream != null)
								{
									this.FindLine(objectStream, (int)objNum);

									newObject = this.nameSet[objNum].ReferencedObject;

									PdfCosDictionary newObjectDictionary = newObject as PdfCosDictionary;

									// A dictionary taken from an object stream is wrapped in a
									// container numbered objNum, so it carries an object number
									// like one parsed directly.
									if (newObjectDictionary != null)
									{
										PdfCosDictionaryContainer newDictionary = new PdfCosDictionaryContainer(newObjectDictionary);

										newDictionary.OpenLine = objNum;

										newDictionary.OriginalObjectNumber = objNum;

										this.nameSet[objNum].ReferencedObject = newDictionary;

										newObject = newDictionary;
									}
								}

								break;

							case 'f':

								newObject = PdfCosNull.UpdateConfig;

								break;
						}

						// The cache is written even when the result is null, so an unresolved
						// object is parsed again on the next request.
						crossRef.ReferencedObject = newObject;
					}
				}
			}

			if (streams.Count > 0)
			{
				this.SelectMethod(streams);
			}

			return newObject;
		}

		/// <summary>
		/// Unpacks the objects stored in object stream activeName. Its header of number pairs,
		/// object number and offset relative to the first-object offset, is read with a second
		/// parser over the decoded data, with the count clamped to between 0 and the data length.
		/// Each object is parsed at first + offset and cached only in an entry of type 'o' whose
		/// Offset equals this stream's OpenLine, so objects another entry owns are parsed but not
		/// stored.
		/// </summary>
		private void FindLine(PdfCosStream activeName, int keywordsDisposed)
		{
			int objectStreamObjectCount = activeName.ChangeWindow(ToolboxDesigner.EnableMenuItem(15551), 0);

			int objectStreamOffsetFirst = activeName.ChangeWindow(ToolboxDesigner.EnableMenuItem(449065), 0);

			PdfBlockStream decodedActiveName = activeName.DecodedStream as PdfBlockStream;

			if (objectStreamObjectCount < 0)
			{
				objectStreamObjectCount = 0;
			}

			if (decodedActiveName != null && objectStreamObjectCount > decodedActiveName.Length)
			{
				objectStreamObjectCount = (int)decodedActiveName.Length;
			}

			int[] objectNumbers = new int[objectStreamObjectCount];

			int[] objectOffsets = new int[objectStreamObjectCount];

			SolutionEventArgs decodedActiveNameReader = new SolutionEventArgs(decodedActiveName);

			StubTable returnCode = StubTable.valuesHandle;

			for (int i = 0; i < objectStreamObjectCount; i++)
			{
				int wordSize = decodedActiveNameReader.ResolveNode.FormatAssistant(this.lockInitialized, out returnCode);

				// A token that is not a number leaves 0 in its slot, which the range check below
				// turns into a PdfInvalidDataException.
				if (returnCode == StubTable.timerSet)
				{
					objectNumbers[i] = (int)MenuHelper.ExtractReference(this.lockInitialized, 0, wordSize);
				}

				wordSize = decodedActiveNameReader.ResolveNode.FormatAssistant(this.lockInitialized, out returnCode);

				if (returnCode == StubTable.timerSet)
				{
					objectOffsets[i] = (int)MenuHelper.ExtractReference(this.lockInitialized, 0, wordSize);
				}
			}

			for (int i = 0; i < objectStreamObjectCount; i++)
			{
				// An object number below 1 or outside the table throws; the message gets the
				// number and the highest valid number.
				if (objectNumbers[i] < 1 || objectNumbers[i] >= this.nameSet.Length)
				{
					throw new PdfInvalidDataException(string.Format(ToolboxDesigner.EnableMenuItem(449078), objectNumbers[i], this.nameSet.Length - 1));
				}

				long actualPosition = decodedActiveName.Seek(objectStreamOffsetFirst + objectOffsets[i], SeekOrigin.Begin);

				PdfCosObject newObject = decodedActiveNameReader.EnableQueue(this.lockInitialized, objectNumbers[i]);

				// Entries of any other type, or pointing at a different container, keep their own
				// objects.
				if (this.nameSet[objectNumbers[i]] != null)
				{
					if (this.nameSet[objectNumbers[i]].Type == 'o')
					{
						if (this.nameSet[objectNumbers[i]].Offset == activeName.OpenLine)
						{
							this.nameSet[objectNumbers[i]].ReferencedObject = newObject;
						}
					}
				}
			}
		}

		/// <summary>
		/// Replaces references with objects inside every cached object: dictionaries, containers
		/// and arrays in the table have each referenced value resolved in place, and their direct
		/// nested dictionaries and arrays are walked. Objects loaded during the loop land in table
		/// slots that may still be visited later in it.
		/// </summary>
		internal void AttachTemplate()
		{
			for (int i = 0; i < this.nameSet.Length; i++)
			{
				if (this.nameSet[i] != null && this.nameSet[i].ReferencedObject != null)
				{
					switch (this.nameSet[i].ReferencedObject.Type)
					{
						case PdfCosObjectType.Cos:
						case PdfCosObjectType.Dictionary:

							this.IncreaseDeployment(this.nameSet[i].ReferencedObject as PdfCosDictionary);

							break;

						case PdfCosObjectType.Array:
							{
								this.OpenLine(this.nameSet[i].ReferencedObject as PdfCosArray);
								break;
							}
					}
				}
			}

			// Containers in userDataID whose OriginalObjectNumber is 0 get the same treatment.
			for (int i = 0; i < this.userDataID.Count; i++)
			{
				if (this.userDataID[i].OriginalObjectNumber == 0)
				{
					this.IncreaseDeployment(this.userDataID[i]);
				}
			}
		}

		/// <summary>
		/// Resolved values replace references one level deep, and an unresolvable reference becomes
		/// the null object so no reference remains in the dictionary. Direct dictionaries and
		/// arrays are recursed into; values just resolved are not.
		/// </summary>
		private void IncreaseDeployment(PdfCosDictionary activeName)
		{
			string[] keys = activeName.Keys;

			for (int j = 0; j < keys.Length; j++)
			{
				switch (activeName[keys[j]].Type)
				{
					case PdfCosObjectType.IndirectReference:

						PdfCosObject currentObject = this.SelectEditor(activeName[keys[j]] as PdfCosIndirectReference, this.filterID);

						if (currentObject == null)
						{
							currentObject = PdfCosNull.UpdateConfig;
						}

						activeName[keys[j]] = currentObject;

						break;

					case PdfCosObjectType.Dictionary:

						this.IncreaseDeployment(activeName[keys[j]] as PdfCosDictionary);

						break;

					case PdfCosObjectType.Array:

						this.OpenLine(activeName[keys[j]] as PdfCosArray);

						break;
				}
			}
		}

		/// <summary>
		/// Array counterpart of IncreaseDeployment, applying the same rules to each element.
		/// </summary>
		private void OpenLine(PdfCosArray activeName)
		{
			for (int j = 0; j < activeName.Length; j++)
			{
				switch (activeName[j].Type)
				{
					case PdfCosObjectType.IndirectReference:

						PdfCosObject currentObject = this.SelectEditor(activeName[j] as PdfCosIndirectReference, this.filterID);

						if (currentObject == null)
						{
							currentObject = PdfCosNull.UpdateConfig;
						}

						activeName[j] = currentObject;

						break;

					case PdfCosObjectType.Dictionary:

						this.IncreaseDeployment(activeName[j] as PdfCosDictionary);

						break;

					case PdfCosObjectType.Array:

						this.OpenLine(activeName[j] as PdfCosArray);

						break;
				}
			}
		}

		/// <summary>
		/// Position of an object number in previousPath, or -1 when it was not recorded.
		/// </summary>
		internal int UnregisterTextFile(long activeName)
		{
			return this.previousPath.IndexOf(activeName);
		}

		/// <summary>
		/// Finds page activeName by walking the page tree from the catalog's Pages dictionary,
		/// counting leaves from 0; indexes outside 0 to currentCategory - 1 throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		internal PdfCosDictionary CloseXmlFile(int activeName)
		{
			if (activeName < 0 || activeName >= this.currentCategory)
			{
				throw new ArgumentOutOfRangeException(ToolboxDesigner.EnableMenuItem(448963));
			}

			PdfCosDictionary pages = this.valuesHandle[PdfNames.Pages] as PdfCosDictionary;

			int index = 0;

			return CloseXmlFile(pages, activeName, ref index);
		}

		/// <summary>
		/// filterID carries the index of the first page under the current node. A node is a leaf
		/// when its type string equals a constant or it has no Kids, and it is returned when its
		/// index matches; otherwise its integer count (default 1) decides. A target inside the
		/// node's range is searched among its kids, and one outside skips the node by adding the
		/// count. Example: kids A with count 3 and B with count 2, target 4: A moves the index to
		/// 3, B's range 3 to 4 holds the target, its first leaf moves the index to 4 and its second
		/// leaf is returned.
		/// </summary>
		private PdfCosDictionary CloseXmlFile(PdfCosDictionary activeName, int keywordsDisposed, ref int filterID)
		{
			if (activeName.IncreaseStream(ToolboxDesigner.EnableMenuItem(23401), "") == ToolboxDesigner.EnableMenuItem(449149) || activeName[PdfNames.Kids] == null)
			{
				if (keywordsDisposed == filterID)
				{
					return activeName;
				}
			}

			int pageCount = activeName.ChangeWindow(ToolboxDesigner.EnableMenuItem(634), 1);

			if (keywordsDisposed >= filterID && keywordsDisposed < filterID + pageCount)
			{
				PdfCosArray kids = activeName[PdfNames.Kids] as PdfCosArray;

				if (kids == null)
				{
					PdfCosIndirectReference kidsReference = activeName[PdfNames.Kids] as PdfCosIndirectReference;

					if (kidsReference != null)
					{
						kids = this.SelectEditor(kidsReference, this.filterID) as PdfCosArray;
					}
				}

				// Kids that cannot be resolved make the search of this node give null.
				if (kids == null)
				{
					return null;
				}

				PdfCosDictionary currentKidDictionary = null;

				for (int i = 0; i < kids.Length; i++)
				{
					currentKidDictionary = kids[i] as PdfCosDictionary;

					if (currentKidDictionary == null)
					{
						PdfCosIndirectReference currentKidsLoaded = kids[i] as PdfCosIndirectReference;

						if (currentKidsLoaded != null)
						{
							currentKidDictionary = this.SelectEditor(currentKidsLoaded, this.filterID) as PdfCosDictionary;
						}
					}

					currentKidDictionary = CloseXmlFile(currentKidDictionary, keywordsDisposed, ref filterID);

					if (currentKidDictionary != null)
					{
						return currentKidDictionary;
					}
				}
			}
			else
			{
				filterID = filterID + pageCount;
			}

			return null;
		}

		/// <summary>
		/// Resolves every reference reachable from activeName with an explicit stack, writing
		/// resolved objects in place. keywordsDisposed sets the OpenLine of each container met to
		/// 0, and filterID is passed to SelectEditor to decide whether stream data is loaded. Every
		/// dictionary and array visited ends with FreeReference false.
		/// </summary>
		private void FreePlugin(PdfCosObject activeName, bool keywordsDisposed, bool filterID)
		{
			Stack<PdfCosObject> objectStack = new Stack<PdfCosObject>();

			objectStack.Push(activeName);

			bool splitTreeNode = false;

			while (objectStack.Count > 0)
			{
				PdfCosObject currentObject = objectStack.Pop();

				switch (currentObject.Type)
				{
					case PdfCosObjectType.Dictionary:
					case PdfCosObjectType.Cos:

						if (currentObject.Type == PdfCosObjectType.Cos && keywordsDisposed)
						{
							(currentObject as PdfCosDictionaryContainer).OpenLine = 0;

							(currentObject as PdfCosDictionaryContainer).FreeReference = true;
						}

						PdfCosDictionary currentDictionary = currentObject as PdfCosDictionary;

						string[] keys = currentDictionary.Keys;

						for (int i = 0; i < keys.Length; i++)
						{
							currentObject = currentDictionary[keys[i]];

							PdfCosObjectType currentObjectType = currentObject.Type;

							splitTreeNode = currentObject.SplitTreeNode;

							if (currentObjectType == PdfCosObjectType.IndirectReference)
							{
								currentObject = this.SelectEditor(currentObject as PdfCosIndirectReference, this.filterID, filterID);

								if (currentObject != null)
								{
									PdfCosObject preObject = currentDictionary[keys[i]];

									currentObjectType = currentObject.Type;

									currentDictionary[keys[i]] = currentObject;

									// A resolved container whose type string equals either of two
									// constants is not inlined: the original reference is put back
									// and the type treated as a reference, so the walk does not
									// enter those objects through this key.
									if (currentObject.Type == PdfCosObjectType.Cos)
									{
										currentObject = currentObject as PdfCosDictionaryContainer;

										currentObjectType = PdfCosObjectType.Dictionary;

										string s = (currentObject as PdfCosDictionary).IncreaseStream(ToolboxDesigner.EnableMenuItem(23401), "");

										if (s == ToolboxDesigner.EnableMenuItem(449149) || s == ToolboxDesigner.EnableMenuItem(449160))
										{
											currentObjectType = PdfCosObjectType.IndirectReference;

											currentDictionary[keys[i]] = preObject;
										}
									}

									splitTreeNode = currentObject.SplitTreeNode;
								}
							}

							// Dictionaries and arrays are pushed for a later visit, and so is any
							// value marked SplitTreeNode.
							if ((currentObjectType == PdfCosObjectType.Array || currentObjectType == PdfCosObjectType.Dictionary) || splitTreeNode)
							{
								objectStack.Push(currentObject);
							}
						}

						currentDictionary.FreeReference = false;

						break;

					case PdfCosObjectType.Array:

						PdfCosArray currentArray = currentObject as PdfCosArray;

						for (int j = 0; j < currentArray.Length; j++)
						{
							currentObject = currentArray[j];

							PdfCosObjectType currentObjectType = currentObject.Type;

							if (currentObjectType == PdfCosObjectType.IndirectReference)
							{
								currentObject = this.SelectEditor(currentObject as PdfCosIndirectReference, this.filterID, filterID);

								if (currentObject != null)
								{
									// In arrays, a resolved container replaces its reference only
									// when its type string differs from the first of those
									// constants; one that matches stays a reference and is not
									// walked. Other resolved objects always replace the reference.
									if (currentObject.Type == PdfCosObjectType.Cos)
									{
										if ((currentObject as PdfCosDictionary).IncreaseStream(ToolboxDesigner.EnableMenuItem(23401), "") != ToolboxDesigner.EnableMenuItem(449149))
										{
											currentArray[j] = currentObject;

											currentObjectType = PdfCosObjectType.Dictionary;
										}
									}
									else
									{
										currentObjectType = currentObject.Type;

										currentArray[j] = currentObject;
									}
								}
							}

							if (currentObjectType == PdfCosObjectType.Array || currentObjectType == PdfCosObjectType.Dictionary)
							{
								// An array holding itself is not pushed again.
								if (currentObject != currentArray)
								{
									objectStack.Push(currentObject);
								}
							}
						}

						currentArray.FreeReference = false;

						break;
				}
			}
		}

		/// <summary>
		/// Builds the table by scanning the file from position activeName, recording every object
		/// header found. Trailers are synthesised from the latest Root, Encrypt, Info, Prev and ID
		/// values seen, and cross-reference streams met along the way then fill the slots the scan
		/// left empty. Always returns true.
		/// </summary>
		internal bool ExitDomain(long activeName)
		{
			this.activeName.Position = activeName;

			long actualStartXref = this.activeName.Position;

			int byteRead = this.activeName.Read(this.lockInitialized, 0, 1024);

			this.activeName.Position = actualStartXref;

			byte[] searchPattern = { 37, 80, 68, 70, 45 };

			int offset = DeploymentLayout.EnableMenuItem(this.lockInitialized, 0, searchPattern);

			// When the header pattern lies in the 1024 bytes read, scanning starts 8 bytes past
			// its start, which is 3 bytes after the five-byte pattern.
			if (offset >= 0)
			{
				this.activeName.Position += offset + 8;
			}

			PdfCosObject encryptObject = null;

			PdfCosObject idObject = null;

			PdfCosObject rootObject = null;

			PdfCosObject locationObject = null;

			PdfCosObject prevObject = null;

			long tokenOffset = 0;

			long objectNumber = 0;

			long maxObjectNumber = 0;

			long lastNumber = 0;

			long objectOffset = 0;

			long lastNumberOffset = 0;

			List<long[]> xRefTable = new List<long[]>();

			int p = 0;

			StubTable memberID;

			do
			{
				tokenOffset = this.activeName.Position;

				p = this.keywordsDisposed.ResolveNode.FormatAssistant(this.lockInitialized, out memberID);

				// The last two number tokens and the offset of the earlier one are kept: after 12
				// at offset 500 and 0 at offset 503, objectNumber is 12, lastNumber is 0 and
				// objectOffset is 500.
				if (memberID == StubTable.timerSet)
				{
					objectOffset = lastNumberOffset;

					objectNumber = lastNumber;

					lastNumberOffset = tokenOffset;

					lastNumber = (int)MenuHelper.ExtractReference(this.lockInitialized, 0, p);
				}

				// A StubTable.lockCount token closes an object header, so that pair is recorded as
				// object number, generation and offset, and the highest object number is tracked
				// for sizing the table.
				if (memberID == StubTable.lockCount)
				{
					long[] xRefEntry = new[] { objectNumber, lastNumber, objectOffset };

					xRefTable.Add(xRefEntry);

					if (objectNumber > maxObjectNumber)
					{
						maxObjectNumber = objectNumber;
					}

					// SortBitmap parses what follows the header. For a dictionary whose type
					// matches a constant, the gathered trailer values are refreshed and a new
					// trailer stream is put at the front of lockID with Size set to the highest
					// number so far + 1, carrying the scanned object's data when it was a stream.
					PdfCosDictionary searchName = this.SortBitmap(ref encryptObject, ref idObject);

					if (searchName != null && searchName.GetKeyValueAsString(PdfNames.Type, "") == ToolboxDesigner.EnableMenuItem(449173))
					{
						if (searchName[PdfNames.Encrypt] != null)
						{
							encryptObject = searchName[PdfNames.Encrypt];
						}

						if (searchName[PdfNames.ID] != null)
						{
							idObject = searchName[PdfNames.ID];
						}

						if (searchName[PdfNames.Root] != null)
						{
							rootObject = searchName[PdfNames.Root];
						}

						if (searchName[PdfNames.Info] != null)
						{
							locationObject = searchName[PdfNames.Info];
						}

						if (searchName[PdfNames.Prev] != null)
						{
							prevObject = searchName[PdfNames.Prev];
						}

						var preParsedTrailerDictionaryStream = new PdfCosStream(searchName.ChangePlugin);

						preParsedTrailerDictionaryStream[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);

						var hybridXRefStream = searchName as PdfCosStream;

						if (hybridXRefStream != null)
						{
							preParsedTrailerDictionaryStream.InternalStream = hybridXRefStream.InternalStream;
						}

						preParsedTrailerDictionaryStream[PdfNames.Root] = rootObject;

						preParsedTrailerDictionaryStream[PdfNames.Encrypt] = encryptObject;

						preParsedTrailerDictionaryStream[PdfNames.Info] = locationObject;

						preParsedTrailerDictionaryStream[PdfNames.Prev] = prevObject;

						preParsedTrailerDictionaryStream[PdfNames.ID] = idObject;

						this.lockID.Insert(0, preParsedTrailerDictionaryStream);
					}
				}

				// A dictionary met outside any object is parsed and turned into a synthetic
				// trailer the same way; since each new one goes to the front, lockID[0] always
				// holds the values gathered so far.
				if (memberID == StubTable.lockInitialized)
				{
					var preParsedTrailerDictionary = this.keywordsDisposed.ExtractReference(this.lockInitialized, 0, 0);

					if (preParsedTrailerDictionary[PdfNames.Encrypt] != null)
					{
						encryptObject = preParsedTrailerDictionary[PdfNames.Encrypt];
					}

					if (preParsedTrailerDictionary[PdfNames.ID] != null)
					{
						idObject = preParsedTrailerDictionary[PdfNames.ID];
					}

					if (preParsedTrailerDictionary[PdfNames.Root] != null)
					{
						rootObject = preParsedTrailerDictionary[PdfNames.Root];
					}

					if (preParsedTrailerDictionary[PdfNames.Info] != null)
					{
						locationObject = preParsedTrailerDictionary[PdfNames.Info];
					}

					if (preParsedTrailerDictionary[PdfNames.Prev] != null)
					{
						prevObject = preParsedTrailerDictionary[PdfNames.Prev];
					}

					var preParsedTrailerDictionaryStream = new PdfCosDictionary();

					preParsedTrailerDictionaryStream[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);

					preParsedTrailerDictionaryStream[PdfNames.Root] = rootObject;

					preParsedTrailerDictionaryStream[PdfNames.Encrypt] = encryptObject;

					preParsedTrailerDictionaryStream[PdfNames.Info] = locationObject;

					preParsedTrailerDictionaryStream[PdfNames.Prev] = prevObject;

					preParsedTrailerDictionaryStream[PdfNames.ID] = idObject;

					this.lockID.Insert(0, preParsedTrailerDictionaryStream);
				}

				// A StubTable.currentCategory token is followed by skipping one byte.
				if (memberID == StubTable.currentCategory)
				{
					int c = this.activeName.ReadByte();
				}
			}
			while (memberID != StubTable.previousPath);

			// Entries from the scan are written unconditionally, so a later header for the same
			// object number overrides an earlier one; all of them get type 'n'.
			this.HideStore(maxObjectNumber + 1);

			for (int j = 0; j < xRefTable.Count; j++)
			{
				long[] xRefEntry = xRefTable[j];

				objectNumber = xRefEntry[0];

				lastNumber = xRefEntry[1];

				objectOffset = xRefEntry[2];

				this.nameSet[objectNumber] = new PdfXrefEntry(objectOffset, (int)lastNumber, 'n');
			}

			// Cross-reference streams among the trailers then fill only the slots the scan left
			// empty, with no offset shift.
			for (int i = 0; i < this.lockID.Count; i++)
			{
				PdfCosStream currentStream = this.lockID[i] as PdfCosStream;

				if (currentStream != null)
				{
					int entryGruopCount = currentStream.ChangeWindow(ToolboxDesigner.EnableMenuItem(25314), 0);

					this.DetachQueue(currentStream, entryGruopCount, 0);
				}
			}

			// Slot 0 is always set to a free entry with generation 65536.
			this.nameSet[0] = new PdfXrefEntry(0, 65536, 'f');

			return true;
		}

		/// <summary>
		/// Parses the body after an object header during the scan and leaves the stream positioned
		/// for the next header. When the next token is of kind StubTable.lockInitialized a
		/// dictionary is parsed, throwing if that fails, and for the constant type its Encrypt and
		/// ID values are copied to the two ref parameters. The data length comes from an integer
		/// entry and is forced to 1 when it is 0 but PdfNames.Length is a reference or the string
		/// entry matches a constant, so the data branch still runs. Returns the dictionary, a new
		/// stream holding read data, or null when no dictionary came first.
		/// </summary>
		private PdfCosDictionary SortBitmap(ref PdfCosObject activeName, ref PdfCosObject keywordsDisposed)
		{
			long lengthValue = 0;

			long streamStart = 0;

			PdfCosDictionary searchDictionary = null;

			string typeKey = null;

			StubTable memberID;

			int preParsedWordSize = this.keywordsDisposed.ResolveNode.FormatAssistant(this.lockInitialized, out memberID);

			if (memberID == StubTable.lockInitialized)
			{
				searchDictionary = this.keywordsDisposed.ExtractReference(this.lockInitialized, 0, 0);

				if (searchDictionary == null)
				{
					throw new PdfInvalidDataException(ToolboxDesigner.EnableMenuItem(449184));
				}

				typeKey = searchDictionary.IncreaseStream(ToolboxDesigner.EnableMenuItem(23401), "");

				if (typeKey == ToolboxDesigner.EnableMenuItem(449173))
				{
					if (searchDictionary[PdfNames.Encrypt] != null)
					{
						activeName = searchDictionary[PdfNames.Encrypt];
					}

					if (searchDictionary[PdfNames.ID] != null)
					{
						keywordsDisposed = searchDictionary[PdfNames.ID];
					}
				}

				string lengthKey = searchDictionary.IncreaseStream(ToolboxDesigner.EnableMenuItem(510), "");

				lengthValue = searchDictionary.ChangeWindow(ToolboxDesigner.EnableMenuItem(449233), 0);

				if (lengthValue == 0)
				{
					if (searchDictionary[PdfNames.Length] is PdfCosIndirectReference || lengthKey == ToolboxDesigner.EnableMenuItem(13389))
					{
						lengthValue++;
					}
				}
			}

			long tmpPos = this.keywordsDisposed.LoadImage.Position;

			int wordSize = this.keywordsDisposed.ResolveNode.FormatAssistant(this.lockInitialized, out memberID);

			// A number right after the dictionary means another object begins, so the parser
			// position is restored and the dictionary returned without looking for data.
			if (memberID == StubTable.timerSet && searchDictionary != null)
			{
				this.keywordsDisposed.LoadImage.Position = tmpPos;

				return searchDictionary;
			}

			// Otherwise tokens are skipped until one of four kinds; only StubTable.address leads
			// on to data handling.
			while (memberID != StubTable.address && memberID != StubTable.lockID && memberID != StubTable.currentCategory && memberID != StubTable.previousPath)
			{
				wordSize = this.keywordsDisposed.ResolveNode.FormatAssistant(this.lockInitialized, out memberID);
			}

			if (memberID == StubTable.address)
			{
				// One byte after that token is consumed, plus a following LF when that byte was
				// CR, so the data starts at the next byte.
				int wkc = this.activeName.ReadByte();

				if (wkc == 0x0D)
				{
					wkc = this.activeName.Peek();

					if (wkc == 0x0A)
					{
						this.activeName.ReadByte();
					}
				}

				streamStart = this.activeName.Position;

				if (lengthValue > 0)
				{
					// For the constant type, lengthValue bytes are read into a new PdfCosStream
					// built from the dictionary's ChangePlugin, and that stream replaces the
					// dictionary as the result.
					if (typeKey == ToolboxDesigner.EnableMenuItem(449173))
					{
						var rcDict = new PdfCosStream(searchDictionary.ChangePlugin);

						byte[] buffer = new byte[lengthValue];

						int bytesRead = this.activeName.Read(buffer, 0, buffer.Length);

						PdfBlockStream ms = new PdfBlockStream();

						ms.Write(buffer, 0, buffer.Length);

						rcDict.InternalStream = ms;

						searchDictionary = rcDict;
					}
					else
					{
						// For other objects the reader jumps over the data and expects a number.
						// When none follows, the bytes are rescanned from the data start with a
						// sliding six-byte window until it matches the first six bytes of the
						// nine-byte pattern or the six-byte pattern, or input ends, leaving the
						// stream just after the match.
						this.activeName.Position = streamStart + lengthValue;

						int wordSizeEnd = this.keywordsDisposed.ResolveNode.FormatAssistant(this.lockInitialized, out memberID);

						if (memberID != StubTable.timerSet)
						{
							this.activeName.Position = streamStart;

							byte[] streamKeyword = { 101, 110, 100, 115, 116, 114, 101, 97, 109 };

							byte[] endobjKeyword = { 101, 110, 100, 111, 98, 106 };

							int endSearchStringLength = endobjKeyword.Length;

							long n = this.activeName.Read(this.lockInitialized, 0, endSearchStringLength);

							while (!DeploymentLayout.CloseAssistant(this.lockInitialized, 0, streamKeyword, 0, endSearchStringLength) && !DeploymentLayout.CloseAssistant(this.lockInitialized, 0, endobjKeyword, 0, endSearchStringLength))
							{
								n = this.activeName.ReadByte();

								if (n == -1)
								{
									break;
								}

								for (int i = 0; i < endSearchStringLength - 1; i++)
								{
									this.lockInitialized[i] = this.lockInitialized[i + 1];
								}

								this.lockInitialized[endSearchStringLength - 1] = (byte)n;
							}

							lengthValue = (this.activeName.Position - streamStart - endSearchStringLength);
						}
					}
				}
			}

			return searchDictionary;
		}

		/// <summary>
		/// Installs the catalog wrapper from the object already cached for the first trailer's Root
		/// entry, without parsing anything; when that object is not loaded or is not a dictionary,
		/// AddinSite receives null. Unlike GenerateXmlFile, the wrapper is not numbered and not
		/// written back into the table.
		/// </summary>
		internal void LoadControl()
		{
			PdfCosIndirectReference documentCatalogReference = this.lockID[0][PdfNames.Root] as PdfCosIndirectReference;

			if (documentCatalogReference != null)
			{
				PdfXrefEntry crossRefEntry = this.ListTemplate[documentCatalogReference.ObjectNumber];

				this.valuesHandle = new AddinSite(crossRefEntry.ReferencedObject as PdfCosDictionary);
			}
		}
	}
}
