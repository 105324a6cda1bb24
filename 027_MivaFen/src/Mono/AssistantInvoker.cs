/*
 * Reads the cross-reference data, trailers and object graph of a PDF file from a stream, and
 * resolves indirect references on demand for callers that inspect, decrypt, edit or import pages.
 * Setup runs through ChangeComponent, which finds the header and startxref, reads every
 * cross-reference section and trailer into xrefTable and trailerList, then builds the security
 * handler; PublishActivator builds the same state by scanning the file for objects instead. The
 * catalog helpers (ExitActivity, CleanSolution, NavigatePage and the name-tree methods) then
 * resolve parts of the document through TestMenuItem, which loads an object from its file offset
 * or from an object stream, caches it in its xref entry and hands pending stream data to
 * ResolveAspect. Every read seeks the one dataStream and overwrites the shared buffer, so calls
 * are not meant to run concurrently. Page lookups are bounded by pageCount, which CleanSolution or
 * the InsertEmulator setter must set first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;

namespace MivaFen.Mono
{
	/// <summary>
	/// Holds all per-document parse state; most members read or write xrefTable, so the object
	/// cache it holds is shared by every method below.
	/// </summary>
	internal class AssistantInvoker
	{
		/// <summary>
		/// Wraps the input stream; every read seeks it explicitly, so no method relies on the
		/// position another method left behind.
		/// </summary>
		private DeploymentQueue dataStream;
		/// <summary>
		/// Object and token parser over dataStream; DisableDevice gives it the security handler
		/// through ListPage so later parser reads use that handler.
		/// </summary>
		private SelectionContext parser;
		/// <summary>
		/// Handler passed to every TestMenuItem call; starts as a new ConfigEventArgs and is
		/// replaced by DisableDevice or NavigateLine. ResolveAspect skips its extra ClearServer
		/// pass when the handler is a ConfigEventArgs.
		/// </summary>
		private PdfSecurityHandler securityHandler;
		/// <summary>
		/// Three bytes taken right after the header marker by PublishMenuItem; stays null when no
		/// header was found.
		/// </summary>
		private string pdfVersion;
		/// <summary>
		/// Offset read after the startxrefSequence marker by JoinBookmark; -1 when that marker was
		/// not found.
		/// </summary>
		private long startXrefOffset;
		/// <summary>
		/// Set by the first section UpdateNetwork reads, so hasXrefStream reflects only the newest
		/// section: false for a table that starts with 'x', true for a stream object that starts
		/// with a digit.
		/// </summary>
		private bool xrefTypeDetected;
		private bool hasXrefStream;
		/// <summary>
		/// Trailer dictionaries or streams. UpdateNetwork appends, so index 0 is the section at
		/// startxref and later indexes are older sections; PublishActivator inserts at 0, so there
		/// index 0 is the last trailer found in the scan.
		/// </summary>
		private List<PdfCosDictionary> trailerList;
		/// <summary>
		/// Set by ExitActivity or UnregisterActivator; nearly every catalog helper reads it without
		/// a null check, so one of those must run first.
		/// </summary>
		private PluginDesigner catalog;
		private PdfCosDictionary ocProperties;
		private PdfCosDictionary acroForm;
		private PdfCosDictionaryContainer infoDictionary;
		/// <summary>
		/// Indexed by object number. ResolveToolbox grows it and never shrinks it, and section
		/// readers fill only null slots, so the first definition read for a number wins; since the
		/// newest section is read first, newer entries override older ones.
		/// </summary>
		private PdfXrefEntry[] xrefTable;
		/// <summary>
		/// Page dictionaries in document order, filled by SortBuilder or ClearServer;
		/// pageObjectNumbers holds the matching original object numbers for ViewDomain.
		/// </summary>
		private List<PdfCosDictionaryContainer> pageList;
		private List<long> pageObjectNumbers;
		/// <summary>
		/// Total page count from the page tree root, read by CleanSolution; CleanDockingPane,
		/// HideGroup and FindDeployment reject indexes outside 0 to pageCount - 1.
		/// </summary>
		private int pageCount;
		/// <summary>
		/// Shared scratch buffer of 5 * 1024 * 1024 bytes used for header reads, tokens and stream
		/// reads; any method that reads overwrites it.
		/// </summary>
		private byte[] buffer = new byte[5242880];

		/// <summary>
		/// Only wires the reader and empty lists; xrefTable stays null until ChangeComponent or
		/// PublishActivator has run ResolveToolbox, so other methods need one of those first.
		/// </summary>
		internal AssistantInvoker(Stream input)
		{
			dataStream = new DeploymentQueue(input);
			parser = new SelectionContext(dataStream);
			trailerList = new List<PdfCosDictionary>();
			pageList = new List<PdfCosDictionaryContainer>();
			pageObjectNumbers = new List<long>();
		}

		/// <summary>
		/// Builds the real security handler from the first trailer's entry keyed by
		/// ClientSettings.CloneDirectory(452715) and the password. When that entry is absent or
		/// resolves to no dictionary, securityHandler stays the new ConfigEventArgs instance.
		/// </summary>
		internal void DisableDevice(string password)
		{
			// An empty trailerList means no cross-reference section was parsed, so there is no
			// entry to build a handler from.
			if(trailerList.Count == 0)
				throw new PdfInvalidDataException(ClientSettings.CloneDirectory(485725));

			PdfCosDictionary trailerDictionay = null;

			// The handler dictionary is itself read with this ConfigEventArgs handler, since the
			// real handler is built only from that dictionary afterwards.
			securityHandler = new ConfigEventArgs();

			// The entry may be an indirect reference or a direct dictionary; both forms are
			// accepted.
			PdfCosIndirectReference rootDictionayReference = trailerList[0][ClientSettings.CloneDirectory(452715)] as PdfCosIndirectReference;
			if(rootDictionayReference != null)
				trailerDictionay = TestMenuItem(rootDictionayReference, securityHandler) as PdfCosDictionary;
			else
				trailerDictionay = trailerList[0][ClientSettings.CloneDirectory(452715)] as PdfCosDictionary;

			if(trailerDictionay != null)
			{
				// Resolves every reference nested in the handler dictionary before SaveMenu reads
				// it, so SaveMenu sees direct values only.
				DeleteDevice(trailerDictionay, false, true);

				byte[] documentId = null;
				// The first element of the trailer array keyed by CloneDirectory(26268) becomes
				// documentId; with fewer than two elements documentId stays null, e.g. a
				// two-element array [<a> <b>] yields the bytes of <a>.
				PdfCosArray idArray = trailerList[0][ClientSettings.CloneDirectory(26268)] as PdfCosArray;
				if(idArray != null)
				{
					if(idArray.Length > 1)
						documentId = (idArray[0] as PdfCosString).BinaryValue;
				}

				// Replaces the handler and gives it to the parser as well, so both TestMenuItem
				// callers and direct parser reads use the same instance.
				securityHandler = PdfStandardSecurityHandler.SaveMenu(trailerDictionay, documentId, password);
				parser.ListPage = securityHandler;
			}

		}

		/// <summary>
		/// Same handler setup as DisableDevice, but only for an indirect entry, and built through
		/// IncreasePackage, which also returns key material. Mode 1 passes currentkey and newKey to
		/// CopyTreeNode, mode 2 to EnableToolbox; any other mode, or a missing entry, returns true.
		/// </summary>
		internal bool NavigateLine(string password, int mode)
		{
			bool validated = true;
			securityHandler = new ConfigEventArgs();

			PdfCosIndirectReference trailerDictionayReference = trailerList[0][ClientSettings.CloneDirectory(452715)] as PdfCosIndirectReference;
			if(trailerDictionayReference != null)
			{
				PdfCosDictionaryContainer trailerDictionay = TestMenuItem(trailerDictionayReference, securityHandler) as PdfCosDictionaryContainer;
				if(trailerDictionay != null)
				{
					DeleteDevice(trailerDictionay, false, true);

					byte[] documentId = null;
					PdfCosArray idArray = trailerList[0][ClientSettings.CloneDirectory(26268)] as PdfCosArray;
					if(idArray != null)
					{
						if(idArray.Length > 1)
							documentId = (idArray[0] as PdfCosString).BinaryValue;
					}

					byte[] currentkey, newKey, currentOwnerKey, currentUserKey, documentID;
					// documentId and documentID are different variables: the first is taken from
					// the trailer, the second is an out value of IncreasePackage that this method
					// does not use.
					securityHandler = PdfStandardSecurityHandler.IncreasePackage(trailerDictionay, documentId, password,
						out currentkey, out newKey, out currentOwnerKey, out currentUserKey, out documentID);
					// The cast assumes IncreasePackage returned a PdfStandardSecurityHandler; the
					// result of that check decides the method's return value.
					switch(mode)
					{
						case 1:
							validated = (securityHandler as PdfStandardSecurityHandler).CopyTreeNode(currentkey, newKey);
							break;
						case 2:
							validated = (securityHandler as PdfStandardSecurityHandler).EnableToolbox(currentkey, newKey);
							break;
					}

				}
			}
			return validated;
		}

		/// <summary>
		/// Resolves the Root entry of the first trailer with the current securityHandler and wraps
		/// it in a PluginDesigner; throws when Root is not an indirect reference or does not
		/// resolve to a container.
		/// </summary>
		internal void ExitActivity()
		{
			PdfCosIndirectReference catalogDictionaryReference = trailerList[0][PdfNames.Root] as PdfCosIndirectReference;
			if(catalogDictionaryReference == null)
				throw new PdfInvalidDataException(ClientSettings.CloneDirectory(485818));

			PdfCosDictionaryContainer catalogDictionary = TestMenuItem(catalogDictionaryReference, securityHandler) as PdfCosDictionaryContainer;
			if(catalogDictionary == null)
				throw new PdfInvalidDataException(ClientSettings.CloneDirectory(485895));

			// The wrapper takes the object numbers and file offset of the loaded container so it
			// writes back as the same object.
			catalog = new PluginDesigner((PdfCosDictionary)catalogDictionary);
			catalog.PublishMenuItem = catalogDictionary.PublishMenuItem;
			catalog.OriginalObjectNumber = catalogDictionary.PublishMenuItem;
			catalog.FileOffset = catalogDictionary.FileOffset;

			// Putting the wrapper into the xref cache means any later TestMenuItem for the
			// catalog's object number returns this same catalog instance, not the original
			// container.
			xrefTable[catalogDictionary.PublishMenuItem].ReferencedObject = catalog;

		}

		/// <summary>
		/// Resolves the optional-content chain OCProperties, D, then ON, OFF and Locked, writing
		/// each resolved object back into its parent so later readers see direct objects. Any
		/// missing link ends the chain quietly; ocProperties stays null when the catalog has no
		/// OCProperties.
		/// </summary>
		internal void CloneReference()
		{
			ocProperties = catalog[PdfNames.OCProperties] as PdfCosDictionary;

			if(ocProperties == null)
			{
				PdfCosIndirectReference ocPropertiesReference = catalog[PdfNames.OCProperties] as PdfCosIndirectReference;
				if(ocPropertiesReference != null)
					ocProperties = TestMenuItem(ocPropertiesReference, securityHandler) as PdfCosDictionary;
			}

			if(ocProperties != null)
			{
				// Each entry below may be direct or an indirect reference; the direct form is
				// tried first and the reference form only when the cast fails.
				PdfCosDictionary dDictionary = ocProperties[PdfNames.D] as PdfCosDictionary;
				if(dDictionary == null)
				{
					PdfCosIndirectReference dDictionaryReference = ocProperties[PdfNames.D] as PdfCosIndirectReference;
					if(dDictionaryReference != null)
					{
						dDictionary = TestMenuItem(dDictionaryReference, securityHandler) as PdfCosDictionary;
						if(dDictionary != null)
							ocProperties[PdfNames.D] = dDictionary;
					}
				}

				if(dDictionary != null)
				{
					PdfCosArray onArray = dDictionary[PdfNames.ON] as PdfCosArray;
					if(onArray == null)
					{
						PdfCosIndirectReference onArrayReference = dDictionary[PdfNames.ON] as PdfCosIndirectReference;
						if(onArrayReference != null)
						{
							onArray = TestMenuItem(onArrayReference, securityHandler) as PdfCosArray;
							if(onArray != null)
								dDictionary[PdfNames.ON] = onArray;
						}
					}

					PdfCosArray offArray = dDictionary[PdfNames.OFF] as PdfCosArray;
					if(offArray == null)
					{
						PdfCosIndirectReference offArrayReference = dDictionary[PdfNames.OFF] as PdfCosIndirectReference;
						if(offArrayReference != null)
						{
							offArray = TestMenuItem(offArrayReference, securityHandler) as PdfCosArray;
							if(offArray != null)
								dDictionary[PdfNames.OFF] = offArray;
						}
					}

					PdfCosArray lockedArray = dDictionary[PdfNames.Locked] as PdfCosArray;
					if(lockedArray == null)
					{
						PdfCosIndirectReference lockedArrayRefernce = dDictionary[PdfNames.Locked] as PdfCosIndirectReference;
						if(lockedArrayRefernce != null)
						{
							lockedArray = TestMenuItem(lockedArrayRefernce, securityHandler) as PdfCosArray;
							if(lockedArray != null)
								dDictionary[PdfNames.Locked] = lockedArray;
						}
					}
				}
			}
		}

		/// <summary>
		/// Resolves the form chain AcroForm, DR, Font and writes resolved parts back; the font
		/// dictionary then goes through DeleteDevice so every font it names is loaded. A missing
		/// link stops the chain, leaving acroForm null or partly resolved.
		/// </summary>
		internal void TestAction()
		{
			acroForm = catalog[PdfNames.AcroForm] as PdfCosDictionary;
			if(acroForm == null)
			{
				PdfCosIndirectReference groupDictionaryReference = catalog[PdfNames.AcroForm] as PdfCosIndirectReference;
				if(groupDictionaryReference != null)
					acroForm = TestMenuItem(groupDictionaryReference, securityHandler) as PdfCosDictionary;
			}

			if(acroForm != null)
			{
				PdfCosDictionary drDictionary = acroForm[PdfNames.DR] as PdfCosDictionary;
				if(drDictionary == null)
				{
					PdfCosIndirectReference drDictionaryReference = acroForm[PdfNames.DR] as PdfCosIndirectReference;
					if(drDictionaryReference != null)
					{
						drDictionary = TestMenuItem(drDictionaryReference, securityHandler) as PdfCosDictionary;
						if(drDictionary != null)
							acroForm[PdfNames.DR] = drDictionary;
					}
				}

				if(drDictionary != null)
				{
					PdfCosDictionary fontDictionary = drDictionary[PdfNames.Font] as PdfCosDictionary;
					if(fontDictionary == null)
					{
						PdfCosIndirectReference fontDictionaryReference = drDictionary[PdfNames.Font] as PdfCosIndirectReference;
						if(fontDictionaryReference != null)
						{
							fontDictionary = TestMenuItem(fontDictionaryReference, securityHandler) as PdfCosDictionary;
							if(fontDictionary != null)
								drDictionary[PdfNames.Font] = fontDictionary;
						}
					}

					if(fontDictionary != null)
					{
						DeleteDevice(fontDictionary, false, true);
					}
				}
			}
		}

		/// <summary>
		/// Loads the Info dictionary only when the first trailer refers to it indirectly; a direct
		/// or missing entry leaves infoDictionary unchanged.
		/// </summary>
		internal void ListBuilder()
		{
			PdfCosIndirectReference infoDictionaryReference = trailerList[0][PdfNames.Info] as PdfCosIndirectReference;

			if(infoDictionaryReference != null)
			{
				infoDictionary = TestMenuItem(infoDictionaryReference, securityHandler) as PdfCosDictionaryContainer;
			}

		}

		/// <summary>
		/// Rebuilds pageList from the page tree; catalog Pages must already be a direct dictionary,
		/// as CleanSolution leaves it, because only the direct form is cast here.
		/// </summary>
		internal void NavigatePage()
		{
			//process page tree
			PdfCosDictionary pageTreeDictionary = catalog[PdfNames.Pages] as PdfCosDictionary;

			// SortBuilder links kids to their parent first, so the Parent chains ClearServer
			// follows are already direct dictionaries.
			SortBuilder(pageTreeDictionary);

			// SortBuilder may have added pages in its equal-count branch; clearing here leaves
			// ClearServer's depth-first order as the only content.
			pageList.Clear();

			ClearServer(pageTreeDictionary);
		}

		//prepare dictionary for edit
		internal PdfCosDictionary CleanSolution()
		{
			// Makes catalog Pages a direct container, resolves an indirect Count, and stores the
			// page count read through ChangeConnection with default 0. Throws when Pages is not
			// indirect or resolves to something other than a dictionary or stream container.
			PdfCosIndirectReference pageTreeReference = catalog[PdfNames.Pages] as PdfCosIndirectReference;
			if(pageTreeReference == null)
				throw new PdfInvalidDataException(ClientSettings.CloneDirectory(485966));

			PdfCosDictionaryContainer pageTreeDictionary = null;
			PdfCosObject pageTreeObject = TestMenuItem(pageTreeReference, securityHandler);
			// PdfCosObjectType.Cos marks the container type here; anything else, including null
			// from a missing or free entry, is rejected.
			if(pageTreeObject ==null || (pageTreeObject.Type != PdfCosObjectType.Dictionary && pageTreeObject.Type != PdfCosObjectType.Cos))
				throw new PdfInvalidDataException(ClientSettings.CloneDirectory(486053));

			// A plain dictionary is wrapped so it carries the object number of its reference; a
			// container already carries one and is used as is.
			if(pageTreeObject.Type == PdfCosObjectType.Dictionary){
				pageTreeDictionary = new PdfCosDictionaryContainer(pageTreeObject as PdfCosDictionary);
				pageTreeDictionary.PublishMenuItem = pageTreeReference.ObjectNumber;
				pageTreeDictionary.OriginalObjectNumber = pageTreeReference.ObjectNumber;
			}
			else {
				pageTreeDictionary = pageTreeObject as PdfCosDictionaryContainer;
			}

			catalog[PdfNames.Pages] = pageTreeDictionary;

			// Count is resolved and written back so the ChangeConnection read below finds a
			// number, not a reference.
			if(pageTreeDictionary[PdfNames.Count] != null && pageTreeDictionary[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
			{
				PdfCosObject pageTreeCount = TestMenuItem(pageTreeDictionary[PdfNames.Count] as PdfCosIndirectReference, securityHandler) as PdfCosObject;
				pageTreeDictionary[PdfNames.Count] = pageTreeCount;
			}

			// A missing or unreadable count gives 0, which makes every later page index fail the
			// range checks.
			pageCount = pageTreeDictionary.ChangeConnection(ClientSettings.CloneDirectory(14248), 0);

			return pageTreeDictionary;
		}

		/// <summary>
		/// First page-tree pass. A node whose Kids length differs from its count is treated as an
		/// inner node: every kid is resolved, linked back through Parent and walked. A node whose
		/// Kids length equals its count is treated as holding pages directly, and its direct kid
		/// dictionaries go into pageList. E.g. Count 5 with 2 kids recurses; Count 3 with 3 kids
		/// adds three pages.
		/// </summary>
		private void SortBuilder(PdfCosDictionary pageTreeNode)
		{
			// The key from CloneDirectory(486126) is a visit marker set on entry and removed on
			// exit; finding it means the node is already on the current path, so a cyclic tree
			// returns instead of recursing forever.
			if(pageTreeNode[ClientSettings.CloneDirectory(486126)] != null)
				return;

			// Set before recursing so a kid that points back to this node sees the marker.
			pageTreeNode[ClientSettings.CloneDirectory(486126)] = PdfCosNull.CleanAssembly;

			PdfCosArray kidsArray;
			PdfCosDictionary kidDictionary;
			int countValue;

			kidsArray = pageTreeNode[PdfNames.Kids] as PdfCosArray;
			if(kidsArray == null)
			{
				PdfCosIndirectReference kidsArrayReference = pageTreeNode[PdfNames.Kids] as PdfCosIndirectReference;
				if(kidsArrayReference != null)
					kidsArray = TestMenuItem(kidsArrayReference, securityHandler) as PdfCosArray;
			}

			countValue = pageTreeNode.ChangeConnection(ClientSettings.CloneDirectory(14248), 0);

			if(kidsArray != null)
			{
				// Only this branch resolves indirect kids; the equal-count branch below handles
				// only kids that are already direct dictionaries.
				if(kidsArray.Length != countValue)
				{
					for(int index = 0; index < kidsArray.Length; ++index)
					{
						PdfCosIndirectReference kidDictionaryReference = kidsArray[index] as PdfCosIndirectReference;
						if(kidDictionaryReference != null)
						{
							kidDictionary = TestMenuItem(kidDictionaryReference, securityHandler) as PdfCosDictionary;
							if(kidDictionary != null)
							{
								// Parent is replaced with the direct node so later walks up the
								// tree need no xref lookups.
								kidDictionary[PdfNames.Parent] = pageTreeNode;
								kidsArray[index] = kidDictionary;
								SortBuilder(kidDictionary);
							}
						}
					}
					kidsArray.IncreasePackage = false;
				}
				else
				{
					// Kids that are not containers are wrapped for pageList only; the Kids array
					// keeps the original dictionary.
					for(int index = 0; index < kidsArray.Length; ++index)
					{
						kidDictionary = kidsArray[index] as PdfCosDictionary;

						if(kidDictionary != null)
						{
							kidDictionary[PdfNames.Parent] = pageTreeNode;

							PdfCosDictionaryContainer cosContainer = kidDictionary as PdfCosDictionaryContainer;
							if(cosContainer == null)
							{
								cosContainer = new PdfCosDictionaryContainer(kidDictionary);
							}
							pageList.Add(cosContainer);
						}
					}
				}
			}
			// Removing the marker on exit lets later traversals, such as ClearServer right after
			// this, visit the node again.
			pageTreeNode.FindDeployment(ClientSettings.CloneDirectory(486126));
			pageTreeNode.IncreasePackage = false;
		}

		/// <summary>
		/// Second page-tree pass, depth first, so pageList and pageObjectNumbers come out in
		/// document order. Nodes with a Kids array are inner nodes; a node without one is a page.
		/// Kids that do not resolve to dictionaries are removed and the counts above them
		/// corrected.
		/// </summary>
		internal void ClearServer(PdfCosDictionary pageTreeNode)
		{
			// Same visit marker as SortBuilder; it guards against cycles within this walk only.
			if(pageTreeNode[ClientSettings.CloneDirectory(486126)] != null)
				return;

			bool hasKids = false;

			pageTreeNode[ClientSettings.CloneDirectory(486126)] = PdfCosNull.CleanAssembly;

			PdfCosArray kidsArray;
			PdfCosDictionary kidDictionary;
			int countValue;
			PdfCosIndirectReference valueReference;

			kidsArray = pageTreeNode[PdfNames.Kids] as PdfCosArray;
			if(kidsArray == null)
			{
				PdfCosIndirectReference kidsArrayReference = pageTreeNode[PdfNames.Kids] as PdfCosIndirectReference;
				if(kidsArrayReference != null)
					kidsArray = TestMenuItem(kidsArrayReference, securityHandler) as PdfCosArray;
			}

			// Resolving Parent here gives each node a direct parent, which the count correction
			// and the wrapper replacement below both rely on.
			valueReference = pageTreeNode[PdfNames.Parent] as PdfCosIndirectReference;
			if(valueReference != null)
			{
				pageTreeNode[PdfNames.Parent] = TestMenuItem(valueReference, securityHandler);
			}

			if(kidsArray != null)
			{
				//set parent and process descendent pages
				for(int index = 0; index < kidsArray.Length; ++index)
				{
					kidDictionary = kidsArray[index] as PdfCosDictionary;

					if(kidDictionary == null)
					{
						PdfCosIndirectReference kidDictionaryReference = kidsArray[index] as PdfCosIndirectReference;
						if(kidDictionaryReference != null)
							kidDictionary = TestMenuItem(kidDictionaryReference, securityHandler) as PdfCosDictionary;
					}

					if(kidDictionary != null)
					{
						kidsArray[index] = kidDictionary;
						ClearServer(kidDictionary);
					}
					else
					{
						// The loop index steps back so the kid that moves into this slot is not
						// skipped.
						kidsArray.RemoveAt(index);
						--index;
						//correct node count
						PdfCosDictionary tmpDictionary = pageTreeNode;
						PdfCosDictionary nextDictionary = pageTreeNode;

						// Walks from this node up through Parent, lowering each positive count by
						// one; e.g. dropping one dead kid under a node with count 4 whose parent
						// has count 10 leaves 3 and 9. A count already at 0 stays 0.
						while(tmpDictionary != null)
						{
							//change count
							countValue = tmpDictionary.ChangeConnection(PdfNames.Count, 0);
							// ChangeConnection with default 0 means a node with no readable count
							// is left without one.
							if(countValue != 0)
							{
								--countValue;
								tmpDictionary[PdfNames.Count] = new PdfCosNumber(countValue);
							}

							nextDictionary = tmpDictionary[PdfNames.Parent] as PdfCosDictionary;
							if(nextDictionary == null)
							{
								PdfCosIndirectReference parentReference = tmpDictionary[PdfNames.Parent] as PdfCosIndirectReference;
								if(parentReference != null)
									nextDictionary = TestMenuItem(parentReference, securityHandler) as PdfCosDictionary;
							}

							tmpDictionary = nextDictionary;
						}
					}
				}
				kidsArray.IncreasePackage = false;
			}
			else
			{
				//add page tree node to list
				PdfCosDictionaryContainer pageDictionaryContainer = pageTreeNode as PdfCosDictionaryContainer;
				// A page that is not yet a container is wrapped; the wrapper then replaces the
				// original in its parent's Kids so the tree and pageList share one object.
				if(pageDictionaryContainer == null)
				{
					pageDictionaryContainer = new PdfCosDictionaryContainer(pageTreeNode);

					PdfCosDictionaryContainer parentDictionary = pageDictionaryContainer[PdfNames.Parent] as PdfCosDictionaryContainer;
					if(parentDictionary != null)
					{
						PdfCosArray parentKidsArray = parentDictionary[PdfNames.Kids] as PdfCosArray;
						if(parentKidsArray != null)
						{
							// IndexOf finds the original dictionary in the parent's Kids; when it
							// is not there, the wrapper goes into pageList only and the tree keeps
							// the original.
							int kidIndex = parentKidsArray.IndexOf(pageTreeNode);
							if(kidIndex != -1)
							{
								parentKidsArray[kidIndex] = pageDictionaryContainer;

								// The wrapper was built after the visit marker was set on the
								// page, so the marker is removed from the wrapper too.
								pageDictionaryContainer.FindDeployment(ClientSettings.CloneDirectory(486126));
								hasKids = true;
							}
						}
					}
				}

				// pageObjectNumbers gets the wrapper's OriginalObjectNumber, so the two lists keep
				// the same order and ViewDomain indexes match pageList.
				pageList.Add(pageDictionaryContainer);
				if(pageDictionaryContainer != null)
					pageObjectNumbers.Add(pageDictionaryContainer.OriginalObjectNumber);
			}
			pageTreeNode.FindDeployment(ClientSettings.CloneDirectory(486126));
			// hasKids is true only when a wrapper replaced the page in its parent's Kids.
			pageTreeNode.IncreasePackage = hasKids;
		}

		/// <summary>
		/// Collects page object numbers starting at catalog Pages, which must already be a direct
		/// dictionary.
		/// </summary>
		internal void AttachConfig()
		{
			PdfCosDictionary pageTreeDictionary = catalog[PdfNames.Pages] as PdfCosDictionary;
			AttachConfig(pageTreeDictionary);
		}

		/// <summary>
		/// Resolves the root's kids and hands each to ClearServer, not to itself, so ClearServer
		/// appends to both pageList and pageObjectNumbers. When the root has no Kids array it is
		/// treated as the single page and must be a container, since its OriginalObjectNumber is
		/// read through a cast.
		/// </summary>
		private void AttachConfig(PdfCosDictionary pageTreeNode)
		{
			if(pageTreeNode[ClientSettings.CloneDirectory(486126)] != null)
				return;

			pageTreeNode[ClientSettings.CloneDirectory(486126)] = PdfCosNull.CleanAssembly;

			PdfCosArray kidsArray;

			kidsArray = pageTreeNode[PdfNames.Kids] as PdfCosArray;
			if(kidsArray == null)
			{
				PdfCosIndirectReference kidsArrayReference = pageTreeNode[PdfNames.Kids] as PdfCosIndirectReference;
				if(kidsArrayReference != null)
					kidsArray = TestMenuItem(kidsArrayReference, securityHandler) as PdfCosArray;
			}

			//if pages node has leaves
			if(kidsArray != null)
			{
				//set parent and process descendent pages
				for(int index = 0; index < kidsArray.Length; ++index)
				{
					PdfCosDictionary kidDictionary = kidsArray[index] as PdfCosDictionary;

					if(kidDictionary == null)
					{
						PdfCosIndirectReference kidDictionaryReference = kidsArray[index] as PdfCosIndirectReference;
						if(kidDictionaryReference != null)
							kidDictionary = TestMenuItem(kidDictionaryReference, securityHandler) as PdfCosDictionary;
					}

					if(kidDictionary != null)
					{
						kidsArray[index] = kidDictionary;
						// ClearServer checks the same visit marker, so a kid already on this path
						// is not walked again.
						ClearServer(kidDictionary);
					}
				}
				kidsArray.IncreasePackage = false;
			}
			else
			{
				//add page tree node to list
				pageObjectNumbers.Add((pageTreeNode as PdfCosDictionaryContainer).OriginalObjectNumber);
			}
			// Removes the visit marker so later traversals can enter this node.
			pageTreeNode.FindDeployment(ClientSettings.CloneDirectory(486126));
			pageTreeNode.IncreasePackage = false;
		}

		/// <summary>
		/// Loads every xref entry that has no cached object yet, in object-number order. In-use
		/// entries are parsed at their offset, compressed entries are unpacked from their object
		/// stream, and free entries get the shared null object. Already cached entries are left
		/// alone.
		/// </summary>
		internal void ReduceResource()
		{

			for(int index = 0; index < xrefTable.Length; ++index)
			{
				if(xrefTable[index] != null && xrefTable[index].ReferencedObject == null)
				{
					switch(xrefTable[index].Type)
					{
						// 'n' entries come from a cross-reference table or from DeleteIcon type 1
						// and hold a file offset.
						case 'n':
							long streamPosition = dataStream.Seek(xrefTable[index].Offset, SeekOrigin.Begin);
							xrefTable[index].ReferencedObject = parser.DeleteNode(buffer, true, "");
							PdfCosStream referencedStream = xrefTable[index].ReferencedObject as PdfCosStream;
							// Only streams with a positive GeneratePartition, which the code seeks
							// to as the data's file offset, and no data yet are read here.
							if(referencedStream != null && referencedStream.GeneratePartition > 0 && referencedStream.InternalStream == null)
							{
								PdfCosIndirectReference lengthReferencd = referencedStream[PdfNames.Length] as PdfCosIndirectReference;
								if(lengthReferencd != null)
								{
									PdfCosNumber lengthObject = TestMenuItem(lengthReferencd, securityHandler) as PdfCosNumber;

									int streamSize;
									// When the Length reference does not resolve to a number, the
									// size is estimated from the stream's Width and Height at
									// three bytes each; e.g. 100 by 50 gives 15000 bytes. Missing
									// Width or Height gives 0.
									if(lengthObject == null)
									{
										//guesstimate stream length from image information
										int imageWidth = referencedStream.ChangeConnection(PdfNames.Width, 0);
										int imageHeight = referencedStream.ChangeConnection(PdfNames.Height, 0);
										lengthObject = new PdfCosNumber(imageWidth * imageHeight * 3);
									}

									if(lengthObject != null)
									{
										streamPosition = dataStream.Seek(referencedStream.GeneratePartition, SeekOrigin.Begin);
										streamSize = (int)lengthObject.Value;

										// CloneTextFile reads streamSize bytes from the current
										// position using the object and generation numbers and the
										// current handler.
										referencedStream.InternalStream = parser.CloneTextFile(streamSize, (int)referencedStream.PublishMenuItem, (int)referencedStream.SequenceNumber, 
											securityHandler, buffer);
									}
								}
							}
							break;
						// For compressed entries Offset holds the object number of the containing
						// object stream, as DeleteIcon stores it, so a reference to that number
						// loads the stream.
						case 'o':
							// Object streams are addressed with generation 0.
							PdfCosIndirectReference objectReference = new PdfCosIndirectReference((int)xrefTable[index].Offset, 0);
							PdfCosStream objectStream = TestMenuItem(objectReference, securityHandler) as PdfCosStream;
							if(objectStream != null)
							{
								ToggleAssembly(objectStream, index);
							}
							break;
						// Free entries get the shared null object so later passes see them as
						// loaded and skip them.
						case 'f':
							xrefTable[index].ReferencedObject = PdfCosNull.CleanAssembly;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Same loading pass as ReduceResource, except that in-use streams lacking data are
		/// collected and their data read together by ResolveAspect after the loop, which can bound
		/// each stream by the offset of the next object. Compressed entries need their object
		/// stream's data before unpacking, so that data is read right away.
		/// </summary>
		internal void Enable()
		{
			// Keyed by object number, so each stream is queued at most once.
			Dictionary<int, PdfCosStream> decodeObjectCollection = new Dictionary<int, PdfCosStream>();

			for(int index = 0; index < xrefTable.Length; ++index)
			{
				if(xrefTable[index] != null)
				{
					if(xrefTable[index].ReferencedObject == null)
					{
						switch(xrefTable[index].Type)
						{
							case 'n':
								long streamPosition = dataStream.Seek(xrefTable[index].Offset, SeekOrigin.Begin);
								xrefTable[index].ReferencedObject = parser.DeleteNode(buffer, true, "");
								PdfCosStream referencedStream = xrefTable[index].ReferencedObject as PdfCosStream;
								if(referencedStream != null)
								{
									// A stream with no data offset has nothing to read; continue
									// moves on to the next xref entry.
									if(referencedStream.GeneratePartition <= 0)
										continue;

									// Streams that already hold data are not queued again.
									if(referencedStream.InternalStream != null && referencedStream.InternalStream.Length != 0)
										continue;

									decodeObjectCollection[index] = referencedStream;
								}

								break;
							case 'o':
								PdfCosIndirectReference objectReference = new PdfCosIndirectReference((int)xrefTable[index].Offset, 0);
								PdfCosStream objectStream = TestMenuItem(objectReference, securityHandler) as PdfCosStream;
								if(objectStream != null)
								{
									// The object stream's data is read here only when its Length
									// is an indirect reference that resolves to a number; other
									// object streams keep whatever TestMenuItem gave them.
									if(objectStream.InternalStream == null)
									{
										PdfCosIndirectReference lengthReferencd = objectStream[PdfNames.Length] as PdfCosIndirectReference;
										if(lengthReferencd != null)
										{
											PdfCosNumber lengthObject = TestMenuItem(lengthReferencd, securityHandler) as PdfCosNumber;
											if(lengthObject != null)
											{
												streamPosition = dataStream.Seek(objectStream.GeneratePartition, SeekOrigin.Begin);
												int streamSize = (int)lengthObject.Value;

												objectStream.InternalStream = parser.CloneTextFile(streamSize, (int)objectStream.PublishMenuItem,
													(int)objectStream.SequenceNumber, securityHandler, buffer);

												// The object stream was just read here, so it is
												// taken out of the collection to keep ResolveAspect
												// from reading its data a second time.
												decodeObjectCollection.Remove((int)objectStream.OriginalObjectNumber);
											}
										}
									}

									// Without data there is nothing to unpack; the compressed
									// entry stays uncached.
									if(objectStream.InternalStream == null)
										continue;

									ToggleAssembly(objectStream, index);
								}
								break;
							case 'f':
								xrefTable[index].ReferencedObject = PdfCosNull.CleanAssembly;
								break;
						}
					}
				}
			}

			//process decode filters on encoded streams
			if(decodeObjectCollection.Count > 0)
			{
				ResolveAspect(decodeObjectCollection);
			}
		}

		/// <summary>
		/// Reads the data of each queued stream, choosing the length from the declared Length or
		/// from the gap before the next object in the file. When the gap is clearly larger than the
		/// declared length, or no length is declared, the gap is read with the ConfigEventArgs
		/// handler, trimmed back to the last endStreamSequence, and then passed to the real
		/// handler's ClearServer. Otherwise exactly the declared length is read through the current
		/// handler.
		/// </summary>
		private void ResolveAspect(Dictionary<int, PdfCosStream> streams)
		{
			// Sorted offsets of all xref entries, used to find the first object that starts after
			// this one.
			long[] orderdOffset = CloseDockingPane();

			foreach(KeyValuePair<int, PdfCosStream> objectData in streams)
			{
				PdfCosStream objectStream = objectData.Value;

				string streamSubtype = objectStream.ViewCommand(ClientSettings.CloneDirectory(439), "");

				PdfCosNumber lengthValue = null;

				// Length may be direct or indirect; a missing or non-numeric value becomes 0,
				// which counts as no declared length.
				PdfCosIndirectReference lengthReference = objectStream[PdfNames.Length] as PdfCosIndirectReference;
				if(lengthReference != null)
				{
					lengthValue = TestMenuItem(lengthReference, securityHandler) as PdfCosNumber;
				}
				else
				{
					lengthValue = objectStream[PdfNames.Length] as PdfCosNumber;
				}

				if(lengthValue == null)
				{
					lengthValue = new PdfCosNumber(0);
				}

				bool guessLength = false;
				long streamLength = 0;

				// Data is always read from the stream's GeneratePartition offset, whichever length
				// is chosen below.
				dataStream.Seek(objectStream.GeneratePartition, SeekOrigin.Begin);
				int readSize = (int)lengthValue.Value;

				// Uses the object's own xref offset, not its data offset, to find where it sits in
				// the sorted list.
				long referencedOffset = xrefTable[objectData.Key].Offset;

				// Several entries can share this offset value, so the scan below moves past every
				// equal copy to the first strictly larger offset.
				int orderedOffsetIndex = Array.IndexOf(orderdOffset, referencedOffset);
				if(orderedOffsetIndex != -1)
				{
					//skip temporarily references
					for(; orderedOffsetIndex < orderdOffset.Length && orderdOffset[orderedOffsetIndex] == referencedOffset; ++orderedOffsetIndex);

					// When no larger offset exists, the object is the last one in the file and its
					// span runs to the end of the data.
					if(orderedOffsetIndex == orderdOffset.Length)
					{
						//last object in the document
						streamLength = parser.DeployDatabase.Length - objectStream.GeneratePartition;
					}
					else
					{
						// The span is the distance from the data start to the next object; e.g.
						// data at 5000 and next object at 5300 gives 300.
						streamLength = orderdOffset[orderedOffsetIndex] - objectStream.GeneratePartition;
					}

					// No declared length: the whole span is read and guessLength marks the result
					// for trimming.
					if(readSize == 0)
					{
						readSize = (int)streamLength;
						guessLength = true;
					}
				}

				// Decoding is forced only for a guessed length and a filter entry, keyed by
				// CloneDirectory(439), other than CloneDirectory(12840); the single & evaluates
				// both sides.
				bool decodeStream = streamSubtype != ClientSettings.CloneDirectory(12840) & guessLength;

				if(readSize > 0)
				{
					// Takes the length of the CloneDirectory(486143) string off the span so the
					// closing keyword is not counted as data.
					streamLength -= ClientSettings.CloneDirectory(486143).Length;

					// A span more than 8 bytes longer than the declared length means the Length
					// entry is treated as too small; e.g. declared 100 with a span of 300 minus
					// the keyword reads the larger amount and trims it.
					if(streamLength > readSize + 8)
					{
						decodeStream = true;
						readSize = (int)streamLength;
					}

					// A zero span gives an empty stream instead of a read.
					if(streamLength != 0)
					{
						if(decodeStream)
						{
							// Read raw with a fresh ConfigEventArgs handler, since the data is
							// trimmed first and decrypted afterwards.
							objectStream.InternalStream = parser.CloneTextFile(readSize, (int)objectStream.PublishMenuItem, (int)objectStream.SequenceNumber, new ConfigEventArgs(), buffer);

							//chop extra end of file
							byte[] endStreamSequence = { 0x65, 0x6e, 0x64, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6d };

							// Scratch window the same size as endStreamSequence for the backward
							// search.
							byte[] tmpBuffer = new byte[endStreamSequence.Length];

							// Data no longer than the marker cannot contain it plus content, so it
							// is emptied.
							if(objectStream.InternalStream.Length > endStreamSequence.Length)
							{
								// Searches backwards from the last position where the marker fits,
								// so the last occurrence wins; e.g. 50 bytes with the marker
								// starting at 40 leaves 40 bytes. Position 0 is never tested.
								long searchPosition = objectStream.InternalStream.Length - endStreamSequence.Length;
								for(; searchPosition > 0; --searchPosition)
								{
									objectStream.InternalStream.Position = searchPosition;
									int bytesCopied = objectStream.InternalStream.Read(tmpBuffer, 0, tmpBuffer.Length);
									if(ComponentTable.Register(endStreamSequence, 0, tmpBuffer, 0, endStreamSequence.Length))
										break;
								}

								// Without a match, data of 21 bytes or less is emptied; longer
								// data is kept untrimmed.
								if(searchPosition > 0)
								{
									objectStream.InternalStream.SetLength(searchPosition);
								}
								else if(objectStream.InternalStream.Length <= 21)
								{
									objectStream.InternalStream.SetLength(0);
								}
							}
							else
							{
								objectStream.InternalStream.SetLength(0);
							}

							// Decryption runs only after trimming, so the cut is made on the raw
							// bytes and not on decrypted output.
							if(objectStream.InternalStream.Length > 0 && !(securityHandler is ConfigEventArgs))
							{
								objectStream.InternalStream = securityHandler.ClearServer(objectStream.InternalStream, (int)objectStream.PublishMenuItem, (int)objectStream.SequenceNumber) as PdfStream;
							}
						}
						else
						{
							// Declared length is trusted here and read with the current handler in
							// one step.
							objectStream.InternalStream = parser.CloneTextFile(readSize, (int)objectStream.PublishMenuItem, (int)objectStream.SequenceNumber, 
								securityHandler, buffer);
						}
					}
					else
					{
						// A non-positive read size or zero span leaves the stream with empty data
						// rather than null, so later code does not read it again.
						objectStream.InternalStream = new PdfBlockStream();
					}
				}
				else
				{
					objectStream.InternalStream = new PdfBlockStream();
				}

			}
		}

		/// <summary>
		/// Collects every xref entry's Offset, with 0 for empty slots, and sorts ascending;
		/// duplicates stay, so ResolveAspect must skip repeats. Compressed entries contribute their
		/// object stream number as their Offset.
		/// </summary>
		private long[] CloseDockingPane()
		{
			long[] offsets = new long[xrefTable.Length];
			for(int index = 0; index < xrefTable.Length; ++index)
			{
				if(xrefTable[index] != null)
				{
					offsets[index] = xrefTable[index].Offset;
				}
			}

			Array.Sort(offsets);
			return offsets;
		}

		/// <summary>
		/// Resolves the entry named entryName, looking first in the catalog and then in the Names
		/// dictionary, and writes the resolved value back where it was found. Dictionaries, streams
		/// and arrays then go through DeleteDevice so everything they reach is loaded.
		/// </summary>
		internal void HideTeltanex(string entryName)
		{
			PdfCosDictionary documentDictionary;
			PdfCosObject dictionaryKey;

			//get names tree
			documentDictionary = catalog;
			// A catalog entry takes precedence; Names is read only when the catalog has no such
			// key.
			dictionaryKey = documentDictionary[entryName];

			// Resolving Names writes it back into the catalog even when entryName is then not
			// found there.
			if(dictionaryKey == null)
			{
				PdfCosDictionary namesDictionary = documentDictionary[PdfNames.Names] as PdfCosDictionary;

				if(namesDictionary == null)
				{
					PdfCosIndirectReference namesDictioanryReference = catalog[PdfNames.Names] as PdfCosIndirectReference;
					if(namesDictioanryReference != null)
					{
						namesDictionary = TestMenuItem(namesDictioanryReference, securityHandler) as PdfCosDictionary;

						if(namesDictionary != null)
							catalog[PdfNames.Names] = namesDictionary;
					}
				}

				if(namesDictionary != null)
				{
					documentDictionary = namesDictionary;
					dictionaryKey = documentDictionary[entryName];
				}
			}

			// A reference that resolves to null leaves dictionaryKey null, so nothing is written
			// back.
			if(dictionaryKey != null && dictionaryKey.Type == PdfCosObjectType.IndirectReference)
			{
				dictionaryKey = TestMenuItem(dictionaryKey as PdfCosIndirectReference, securityHandler);
			}

			if(dictionaryKey != null)
			{
				// Writing back into documentDictionary targets the catalog or Names, whichever
				// held the entry.
				documentDictionary[entryName] = dictionaryKey;
				if(dictionaryKey.Type == PdfCosObjectType.Cos || dictionaryKey.Type == PdfCosObjectType.Dictionary
					|| dictionaryKey.Type == PdfCosObjectType.Array)
					DeleteDevice(dictionaryKey, false, true);
			}
		}

		//prepare for outlines edit
		internal PdfCosDictionary AllocateMethod()
		{
			//prepare pages
			SortBuilder((catalog[PdfNames.Pages] as PdfCosDictionary));

			// Prepares the outline tree: runs SortBuilder on catalog Pages (which must be a direct
			// dictionary), then resolves Outlines and loads its whole graph with DeleteDevice,
			// zeroing stream object numbers so they are written as new objects. Returns null when
			// there is no outline tree; Outlines itself is not written back into the catalog.
			PdfCosDictionary outlinesDictionary = catalog[PdfNames.Outlines] as PdfCosDictionary;
			if(outlinesDictionary == null)
			{
				PdfCosIndirectReference outlinesDictionaryReference = catalog[PdfNames.Outlines] as PdfCosIndirectReference;
				if(outlinesDictionaryReference != null)
					outlinesDictionary = TestMenuItem(outlinesDictionaryReference, securityHandler) as PdfCosDictionary;
			}

			if(outlinesDictionary != null)
			{
				// resetObjectNumbers is true, so every stream reached gets PublishMenuItem 0 and
				// IncreasePackage true.
				DeleteDevice(outlinesDictionary, true, true);
			}

			return outlinesDictionary;
		}

		/// <summary>
		/// Resolves the JavaScript name tree under Names and loads it fully with stream object
		/// numbers reset; EnableAssembly, GenerateImage and AllocateCondition share this prelude,
		/// which writes a resolved Names back into the catalog.
		/// </summary>
		internal void EnableAssembly()
		{
			PdfCosDictionary namesDictionary = catalog[PdfNames.Names] as PdfCosDictionary;

			if(namesDictionary == null)
			{
				PdfCosIndirectReference namesDictioanryReference = catalog[PdfNames.Names] as PdfCosIndirectReference;
				if(namesDictioanryReference != null)
				{
					namesDictionary = TestMenuItem(namesDictioanryReference, securityHandler) as PdfCosDictionary;

					if(namesDictionary != null)
						catalog[PdfNames.Names] = namesDictionary;
				}
			}

			if(namesDictionary != null)
			{
				// The name tree may be direct or indirect; the resolved form is written back below
				// only when it is a dictionary.
				PdfCosDictionary javaScriptResources = namesDictionary[PdfNames.JavaScript] as PdfCosDictionary;
				if(javaScriptResources == null)
				{
					PdfCosIndirectReference javaScriptReference = namesDictionary[PdfNames.JavaScript] as PdfCosIndirectReference;
					if(javaScriptReference != null)
					{
						javaScriptResources = TestMenuItem(javaScriptReference, securityHandler) as PdfCosDictionary;
					}

				}

				if(javaScriptResources != null)
				{
					namesDictionary[PdfNames.JavaScript] = javaScriptResources;
					DeleteDevice(javaScriptResources, true, true);
				}
			}
		}

		/// <summary>
		/// Same as EnableAssembly for the EmbeddedFiles tree, except loadStreams decides whether
		/// TestMenuItem reads stream data during the walk.
		/// </summary>
		internal void GenerateImage(bool loadStreams)
		{
			PdfCosDictionary namesDictionary = catalog[PdfNames.Names] as PdfCosDictionary;

			if(namesDictionary == null)
			{
				PdfCosIndirectReference namesDictioanryReference = catalog[PdfNames.Names] as PdfCosIndirectReference;
				if(namesDictioanryReference != null)
				{
					namesDictionary = TestMenuItem(namesDictioanryReference, securityHandler) as PdfCosDictionary;

					if(namesDictionary != null)
						catalog[PdfNames.Names] = namesDictionary;
				}
			}

			if(namesDictionary != null)
			{
				PdfCosDictionary embeddedFilesResources = namesDictionary[PdfNames.EmbeddedFiles] as PdfCosDictionary;
				if(embeddedFilesResources == null)
				{
					PdfCosIndirectReference embeddedFilesReference = namesDictionary[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
					if(embeddedFilesReference != null)
					{
						embeddedFilesResources = TestMenuItem(embeddedFilesReference, securityHandler) as PdfCosDictionary;
					}

				}

				if(embeddedFilesResources != null)
				{
					namesDictionary[PdfNames.EmbeddedFiles] = embeddedFilesResources;
					// With loadStreams false, streams reached here are parsed without their data.
					DeleteDevice(embeddedFilesResources, true, loadStreams);
				}
			}
		}

		/// <summary>
		/// Same as EnableAssembly for the Dests name tree, loading it fully with stream object
		/// numbers reset.
		/// </summary>
		internal void AllocateCondition()
		{
			PdfCosDictionary namesDictionary = catalog[PdfNames.Names] as PdfCosDictionary;

			if(namesDictionary == null)
			{
				PdfCosIndirectReference namesDictioanryReference = catalog[PdfNames.Names] as PdfCosIndirectReference;
				if(namesDictioanryReference != null)
				{
					namesDictionary = TestMenuItem(namesDictioanryReference, securityHandler) as PdfCosDictionary;

					if(namesDictionary != null)
						catalog[PdfNames.Names] = namesDictionary;
				}
			}

			if(namesDictionary != null)
			{
				PdfCosDictionary destinationResources = namesDictionary[PdfNames.Dests] as PdfCosDictionary;
				if(destinationResources == null)
				{
					PdfCosIndirectReference destinationReference = namesDictionary[PdfNames.Dests] as PdfCosIndirectReference;
					if(destinationReference != null)
					{
						destinationResources = TestMenuItem(destinationReference, securityHandler) as PdfCosDictionary;
					}
				}

				if(destinationResources != null)
				{
					namesDictionary[PdfNames.Dests] = destinationResources;
					DeleteDevice(destinationResources, true, true);
				}
			}
		}

		/// <summary>
		/// Finds a page by index through the page tree and resolves its entries in place:
		/// annotations and content only when asked, resources one level deep, the group entry
		/// fully, and every other indirect entry one level. Throws ArgumentOutOfRangeException
		/// outside 0 to pageCount - 1.
		/// </summary>
		internal PdfCosDictionary CleanDockingPane(int pageIndex, bool resolveAnnotations, bool resolveContents)
		{
			if(pageIndex < 0 || pageIndex >= pageCount)
				throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(486180));

			// FindDeployment walks the tree by counts, so this works without pageList having been
			// built.
			PdfCosDictionary pageDictionary = FindDeployment(pageIndex);
			foreach(string dictionaryKey in pageDictionary.Keys)
			{
				// Keys are compared with strings from ClientSettings.CloneDirectory; a page key
				// matching none of them falls to the last branch.
				if(dictionaryKey == ClientSettings.CloneDirectory(16713))
				{
					//decrypt annotations
					if(resolveAnnotations)
						DeleteDevice(pageDictionary[PdfNames.Annots], false, true);
				}
				else if(dictionaryKey == ClientSettings.CloneDirectory(451928))
				{
					//decrypt content streams
					if(resolveContents)
					{
						// A direct contents value is left unchanged; only an indirect one is
						// resolved.
						PdfCosObject contentObject = pageDictionary[dictionaryKey];
						if(contentObject.Type == PdfCosObjectType.IndirectReference)
						{
							PdfCosIndirectReference contentObjectReference = contentObject as PdfCosIndirectReference;
							long objectNumber = contentObjectReference.ObjectNumber;
							contentObject = TestMenuItem(contentObjectReference, securityHandler);
							if(contentObject.Type == PdfCosObjectType.Cos)
							{
								// Clearing the cached object makes the next TestMenuItem for this
								// number read it from the file again, while the page now holds
								// either a one-element array of the original reference or the
								// resolved array.
								xrefTable[objectNumber].ReferencedObject = null;

								// The single content stream stays referenced, not embedded; e.g.
								// Contents 7 0 R becomes [7 0 R].
								PdfCosArray contentArray = new PdfCosArray();
								contentArray.Add(contentObjectReference);
								pageDictionary[PdfNames.Contents] = contentArray;
							}
							else if(contentObject.Type == PdfCosObjectType.Array)
							{
								xrefTable[objectNumber].ReferencedObject = null;
								pageDictionary[PdfNames.Contents] = contentObject;
							}
						}
					}
				}
				else if(dictionaryKey == ClientSettings.CloneDirectory(455852))
				{
					//decrypt fonts and images
					PdfCosObject resourceItem = pageDictionary[dictionaryKey];
					// A resources entry that does not resolve is skipped, leaving the reference on
					// the page.
					if(resourceItem.Type == PdfCosObjectType.IndirectReference)
					{
						resourceItem = TestMenuItem(resourceItem as PdfCosIndirectReference, securityHandler);
					}

					if(resourceItem == null)
						continue;

					// The resolved resources replace the reference so the six category lookups
					// below work on a direct dictionary.
					pageDictionary[dictionaryKey] = resourceItem;
					//decrypt resources
					PdfCosDictionary resourceDictionary = resourceItem as PdfCosDictionary;

					// Each category is resolved one level only; the objects inside, such as single
					// fonts or images, stay referenced.
					PdfCosIndirectReference fontReference = resourceDictionary[PdfNames.Font] as PdfCosIndirectReference;
					if(fontReference != null)
					{
						resourceDictionary[PdfNames.Font] = TestMenuItem(fontReference, securityHandler);
					}

					PdfCosIndirectReference imageReference = resourceDictionary[PdfNames.XObject] as PdfCosIndirectReference;
					if(imageReference != null)
					{
						resourceDictionary[PdfNames.XObject] = TestMenuItem(imageReference, securityHandler);
					}

					PdfCosIndirectReference colorspaceReference = resourceDictionary[PdfNames.ColorSpace] as PdfCosIndirectReference;
					if(colorspaceReference != null)
					{
						resourceDictionary[PdfNames.ColorSpace] = TestMenuItem(colorspaceReference, securityHandler);
					}

					PdfCosIndirectReference patternReference = resourceDictionary[PdfNames.Pattern] as PdfCosIndirectReference;
					if(patternReference != null)
					{
						resourceDictionary[PdfNames.Pattern] = TestMenuItem(patternReference, securityHandler);
					}

					PdfCosIndirectReference shadingReference = resourceDictionary[PdfNames.Shading] as PdfCosIndirectReference;
					if(shadingReference != null)
					{
						resourceDictionary[PdfNames.Shading] = TestMenuItem(shadingReference, securityHandler);
					}

					PdfCosIndirectReference propertiesReference = resourceDictionary[PdfNames.Properties] as PdfCosIndirectReference;
					if(propertiesReference != null)
					{
						resourceDictionary[PdfNames.Properties] = TestMenuItem(propertiesReference, securityHandler);
					}

					//optimize
					resourceDictionary.IncreasePackage = false;
				}
				else if(dictionaryKey == ClientSettings.CloneDirectory(453480))
				{
					DeleteDevice(pageDictionary[PdfNames.Group], false, true);
				}
				else
				{
					// Any other indirect entry is resolved one level and written back; direct
					// entries are left as they are.
					PdfCosObject dictionaryItem = pageDictionary[dictionaryKey];
					if(dictionaryItem.Type == PdfCosObjectType.IndirectReference)
					{
						dictionaryItem = TestMenuItem(dictionaryItem as PdfCosIndirectReference, securityHandler);
						pageDictionary[dictionaryKey] = dictionaryItem;
					}
				}
			}

			pageDictionary.IncreasePackage = false;

			return pageDictionary;
		}

		//retrieve pages to add to existing file
		internal PdfCosDictionary[] ResolveEmulator(int[] pageIndexes, bool isImport, bool shareXref)
		{
			// Returns the page dictionaries for the given indexes with inherited resources, boxes
			// and Rotate filled in. For an import each page is duplicated, fully resolved with
			// stream object numbers reset, and given its own annotation array. xrefTable is
			// swapped for a copy when importing without shareXref and restored before returning,
			// so objects loaded during the import are cached only in the copy.
			PdfXrefEntry[] xrefData = xrefTable;
			//if import, copy xref table to avoid affecting existing data
			if(isImport)
			{
				if(!shareXref)
				{
					// Each entry is copied with the PdfXrefEntry copy constructor; empty slots
					// stay null.
					PdfXrefEntry[] tmpXrefData = new PdfXrefEntry[xrefTable.Length];
					for(int index = 0; index < tmpXrefData.Length; ++index)
					{
						if(xrefTable[index] != null)
						{
							tmpXrefData[index] = new PdfXrefEntry(xrefTable[index]);
						}
					}
					xrefTable = tmpXrefData;
				}
			}

			PdfCosDictionary[] returnedPages = new PdfCosDictionary[pageIndexes.Length];

			for(int index = 0; index < pageIndexes.Length; ++index)
			{
				PdfCosDictionary pageDictionary = null;

				//lookup with page number index
				if(pageIndexes[index] < pageList.Count)
				{
					// pageList is used when it covers the index; otherwise the tree is walked,
					// which also range-checks the index against pageCount.
					pageDictionary = pageList[pageIndexes[index]];
				}

				if(pageDictionary == null)
				{
					pageDictionary = FindDeployment(pageIndexes[index]);
				}

				// Resources are merged before the page is duplicated, so the import copy already
				// holds the merged dictionary.
				ConnectIcon(pageDictionary);

				if(isImport)
				{
					// The duplicate from BatchBuildTeltanex gets the original object number back,
					// which the cast assumes is a container on both sides.
					long bakObjectNumber = (pageDictionary as PdfCosDictionaryContainer).OriginalObjectNumber;
					pageDictionary = WindowHelper.BatchBuildTeltanex(pageDictionary);
					(pageDictionary as PdfCosDictionaryContainer).OriginalObjectNumber = bakObjectNumber;

					// Loads everything the copy reaches and zeroes stream object numbers so those
					// streams are written as new objects.
					DeleteDevice(pageDictionary, true, true);

					//create a copy of annotation collection
					//in case it has been removed when merging form data
					PdfCosArray annotationCollection = pageDictionary[PdfNames.Annots] as PdfCosArray;
					if(annotationCollection != null)
					{
						// A new array holding the same elements, so later removals from the page's
						// annotation list do not change the source array.
						PdfCosArray copyArray = new PdfCosArray();
						for(int annotationIndex = 0; annotationIndex < annotationCollection.Length; ++annotationIndex)
						{
							copyArray.Add(annotationCollection[annotationIndex]);
						}
						pageDictionary[PdfNames.Annots] = copyArray;
					}
				}

				//connect properties
				SortTemplate(pageDictionary, PdfNames.MediaBox);
				// Each box is looked up separately, so a page may inherit MediaBox from one
				// ancestor and CropBox from another.
				SortTemplate(pageDictionary, PdfNames.CropBox);
				SortTemplate(pageDictionary, PdfNames.TrimBox);
				SortTemplate(pageDictionary, PdfNames.BleedBox);
				SortTemplate(pageDictionary, PdfNames.ArtBox);
				// Rotate is inherited after the boxes with the same ancestor walk.
				ConnectSymbol(pageDictionary);

				returnedPages[index] = pageDictionary;
			}
			// Puts the document's own table back even when the copy was used during the loop.
			xrefTable = xrefData;
			return returnedPages;
		}

		/// <summary>
		/// Fills a missing box entry on the page from the nearest ancestor that has it; a page that
		/// already has the entry is left alone. Only one of the two walks below does work: the
		/// first starts when Parent is an indirect reference, the second when Parent is a direct
		/// dictionary.
		/// </summary>
		private void SortTemplate(PdfCosDictionary pageDictionary, PdfCosName propertyName)
		{
			//if page doesn't haver mediabox property, get it from parent
			if(pageDictionary[propertyName] == null)
			{
				// Stays null when no ancestor has the box, in which case the page is not changed.
				PdfCosArray mediaBox = null;

				if(pageDictionary[PdfNames.Parent] != null)
				{
					//get indirect object
					PdfCosIndirectReference parentReference = pageDictionary[PdfNames.Parent] as PdfCosIndirectReference;
					// Follows Parent references through cached xref objects only; an uncached or
					// missing parent ends the walk without reading the file.
					while(parentReference != null)
					{
						PdfXrefEntry xrefEntry = HideQueue[parentReference.ObjectNumber];
						if(xrefEntry == null)
							break;

						PdfCosDictionary parentDictionary = xrefEntry.ReferencedObject as PdfCosDictionary;
						if(parentDictionary == null)
							break;

						mediaBox = parentDictionary[propertyName] as PdfCosArray;
						if(mediaBox != null)
							break;

						parentReference = parentDictionary[PdfNames.Parent] as PdfCosIndirectReference;
					}

					// The visited set stops the direct walk when Parent links form a loop.
					HashSet<PdfCosDictionary> visitedParents = new HashSet<PdfCosDictionary>();

					PdfCosDictionary parentDic = pageDictionary[PdfNames.Parent] as PdfCosDictionary;
					while(parentDic != null)
					{
						if(visitedParents.Contains(parentDic))
						{
							break;
						}
						else
						{
							bool added = visitedParents.Add(parentDic);
						}

						mediaBox = parentDic[propertyName] as PdfCosArray;
						if(mediaBox == null)
						{
							PdfCosIndirectReference mediaBoxReference = parentDic[propertyName] as PdfCosIndirectReference;
							if(mediaBoxReference != null)
							{
								PdfXrefEntry mediaBoxXref = HideQueue[mediaBoxReference.ObjectNumber];

								if(mediaBoxXref == null)
									break;

								// An indirect box value is loaded and cached in its xref entry; a
								// value that is not an array leaves the entry cached as null.
								if(mediaBoxXref.ReferencedObject == null)
								{
									mediaBoxXref.ReferencedObject = TestMenuItem(mediaBoxReference, securityHandler) as PdfCosArray;
								}

								mediaBox = mediaBoxXref.ReferencedObject as PdfCosArray;
							}
						}

						if(mediaBox != null)
							break;

						parentDic = parentDic[PdfNames.Parent] as PdfCosDictionary;
					}
				}

				// The found array is shared with the ancestor, not duplicated.
				if(mediaBox != null)
				{
					pageDictionary[propertyName] = mediaBox;
				}
			}
		}

		/// <summary>
		/// Fills a missing Rotate on the page from the nearest ancestor, with the same two walks as
		/// SortTemplate: cached references when Parent is indirect, direct dictionaries with a
		/// visited set when Parent is direct.
		/// </summary>
		private void ConnectSymbol(PdfCosDictionary pageDictionary)
		{
			if(pageDictionary[PdfNames.Rotate] == null)
			{
				PdfCosNumber rotateObject = null;
				if(pageDictionary[PdfNames.Parent] != null)
				{
					//get indirect object
					PdfCosIndirectReference parentReference = pageDictionary[PdfNames.Parent] as PdfCosIndirectReference;
					while(parentReference != null)
					{
						PdfXrefEntry xrefEntry = HideQueue[parentReference.ObjectNumber];
						if(xrefEntry == null)
							break;

						PdfCosDictionary parentDictionary = xrefEntry.ReferencedObject as PdfCosDictionary;
						if(parentDictionary == null)
							break;

						rotateObject = parentDictionary[PdfNames.Rotate] as PdfCosNumber;
						if(rotateObject != null)
							break;

						parentReference = parentDictionary[PdfNames.Parent] as PdfCosIndirectReference;
					}

					HashSet<PdfCosDictionary> visitedParents = new HashSet<PdfCosDictionary>();

					PdfCosDictionary parentDic = pageDictionary[PdfNames.Parent] as PdfCosDictionary;
					while(parentDic != null)
					{
						if(visitedParents.Contains(parentDic))
						{
							break;
						}
						else
						{
							visitedParents.Add(parentDic);
						}

						rotateObject = parentDic[PdfNames.Rotate] as PdfCosNumber;
						if(rotateObject == null)
						{
							PdfCosIndirectReference mediaBoxReference = parentDic[PdfNames.Rotate] as PdfCosIndirectReference;
							if(mediaBoxReference != null)
							{
								// An indirect Rotate value is loaded into its xref entry and read
								// back as a number; when the entry is missing the walk stops.
								PdfXrefEntry mediaBoxXref = HideQueue[mediaBoxReference.ObjectNumber];

								if(mediaBoxXref == null)
									break;

								if(mediaBoxXref.ReferencedObject == null)
								{
									mediaBoxXref.ReferencedObject = TestMenuItem(mediaBoxReference, securityHandler) as PdfCosArray;
								}

								rotateObject = mediaBoxXref.ReferencedObject as PdfCosNumber;
							}
						}

						if(rotateObject != null)
							break;

						parentDic = parentDic[PdfNames.Parent] as PdfCosDictionary;
					}
				}

				if(rotateObject != null)
				{
					pageDictionary[PdfNames.Rotate] = rotateObject;
				}
			}
		}

		/// <summary>
		/// Gives the page one Resources dictionary: the nearest ancestor's resources merged with
		/// the page's own through PathQueue.DisconnectFile. Each resource category in both
		/// dictionaries is resolved first through OpenMenuItem.
		/// </summary>
		private void ConnectIcon(PdfCosDictionary pageDictionary)
		{
			PdfCosDictionary parentResources = null;

			if(pageDictionary[PdfNames.Parent] != null)
			{
				//get indirect object
				PdfCosIndirectReference parentReference = pageDictionary[PdfNames.Parent] as PdfCosIndirectReference;
				// Walk through cached parent objects when Parent is an indirect reference; stops
				// at the first uncached or missing parent.
				while(parentReference != null)
				{
					PdfXrefEntry xrefEntry = HideQueue[parentReference.ObjectNumber];
					if(xrefEntry == null)
						break;

					PdfCosDictionary parentDictionary = xrefEntry.ReferencedObject as PdfCosDictionary;
					if(parentDictionary == null)
						break;

					parentResources = parentDictionary[PdfNames.Resources] as PdfCosDictionary;
					if(parentResources != null)
						break;

					parentReference = parentDictionary[PdfNames.Parent] as PdfCosIndirectReference;
				}

				// Walk through direct parents when Parent is a dictionary, guarded by a visited
				// set against loops.
				HashSet<PdfCosDictionary> visitedParents = new HashSet<PdfCosDictionary>();

				//process parent dictionaries
				PdfCosDictionary parentDic = pageDictionary[PdfNames.Parent] as PdfCosDictionary;
				while(parentDic != null)
				{
					if(visitedParents.Contains(parentDic))
					{
						break;
					}
					else
					{
						bool added = visitedParents.Add(parentDic);
					}

					parentResources = parentDic[PdfNames.Resources] as PdfCosDictionary;
					if(parentResources == null)
					{
						PdfCosIndirectReference parentResourceReference = parentDic[PdfNames.Resources] as PdfCosIndirectReference;
						if(parentResourceReference != null)
						{
							PdfXrefEntry parentResourceXref = HideQueue[parentResourceReference.ObjectNumber];

							if(parentResourceXref != null)
							{
								if(parentResourceXref.ReferencedObject == null)
								{
									parentResourceXref.ReferencedObject = TestMenuItem(parentResourceReference, securityHandler);
								}

								parentResources = parentResourceXref.ReferencedObject as PdfCosDictionary;
							}
						}
					}

					if(parentResources != null)
						break;

					//check for indirect object
					parentDic = parentDic[PdfNames.Parent] as PdfCosDictionary;
				}
			}

			// The page's own resources may be direct or indirect; indirect ones are loaded into
			// their xref entry first.
			PdfCosDictionary currentResources = pageDictionary[PdfNames.Resources] as PdfCosDictionary;
			if(currentResources == null)
			{
				PdfCosIndirectReference resourceReference = pageDictionary[PdfNames.Resources] as PdfCosIndirectReference;
				if(resourceReference != null)
				{
					PdfXrefEntry resourceXref = HideQueue[resourceReference.ObjectNumber];
					if(resourceXref != null)
					{
						if(resourceXref.ReferencedObject == null)
						{
							resourceXref.ReferencedObject = TestMenuItem(resourceReference, securityHandler);
						}

						currentResources = resourceXref.ReferencedObject as PdfCosDictionary;
						// Type is set to null on resources loaded from a reference.
						if(currentResources != null)
							currentResources[PdfNames.Type] = null;
					}
				}
			}

			// Categories in both dictionaries are resolved one level so the merge sees direct
			// category dictionaries.
			if(currentResources != null)
			{
				OpenMenuItem(PdfNames.Font, currentResources);
				OpenMenuItem(PdfNames.XObject, currentResources);
				OpenMenuItem(PdfNames.ExtGState, currentResources);
				OpenMenuItem(PdfNames.Shading, currentResources);
				OpenMenuItem(PdfNames.Pattern, currentResources);
				OpenMenuItem(PdfNames.Properties, currentResources);
				OpenMenuItem(PdfNames.ColorSpace, currentResources);
			}

			if(parentResources != null)
			{
				OpenMenuItem(PdfNames.Font, parentResources);
				OpenMenuItem(PdfNames.XObject, parentResources);
				OpenMenuItem(PdfNames.ExtGState, parentResources);
				OpenMenuItem(PdfNames.Shading, parentResources);
				OpenMenuItem(PdfNames.Pattern, parentResources);
				OpenMenuItem(PdfNames.Properties, parentResources);
				OpenMenuItem(PdfNames.ColorSpace, parentResources);
			}

			// Merges only distinct objects; when the page already uses the ancestor's dictionary
			// it is kept as is.
			if(currentResources != null && parentResources != null)
			{
				//merge
				if((object)currentResources != (object)parentResources)
				{
					currentResources = PathQueue.DisconnectFile(currentResources, parentResources);
				}
			}
			else
			{
				// When only the page has resources, currentResources becomes null here and the
				// page's Resources entry keeps whatever it held.
				currentResources = parentResources;
			}

			//set referenced object
			if(currentResources != null)
			{
				// A stream container is replaced by a plain dictionary built from its
				// UncheckDomain before being set on the page.
				if(currentResources.Type == PdfCosObjectType.Cos)
				{
					currentResources = new PdfCosDictionary(currentResources.UncheckDomain);

				}
				pageDictionary[PdfNames.Resources] = currentResources;
			}
		}

		/// <summary>
		/// Resolves one resource category through the xref cache, loading it when uncached, and
		/// writes it back; the result is flagged CheckQueue, which makes DeleteDevice push it even
		/// when it would not otherwise descend. A reference with no xref entry is left unchanged.
		/// </summary>
		void OpenMenuItem(PdfCosName resourceName, PdfCosDictionary resources)
		{
			PdfCosIndirectReference objectReference = resources[resourceName] as PdfCosIndirectReference;
			if(objectReference != null)
			{
				PdfXrefEntry objectXref = HideQueue[objectReference.ObjectNumber];
				if(objectXref != null)
				{
					if (objectXref.ReferencedObject == null)
					{
						objectXref.ReferencedObject = TestMenuItem(objectReference, securityHandler);
					}
					PdfCosDictionary objectDictionary = objectXref.ReferencedObject as PdfCosDictionary;
					// Non-dictionary results are written back without the flag.
					if(objectDictionary != null)
						objectDictionary.CheckQueue = true;
					resources[resourceName] = objectXref.ReferencedObject;
				}
			}
		}

		//retrieve page to add to existing file
		internal PdfCosDictionary HideGroup(int pageIndex)
		{
			// Builds a new page dictionary holding only the MediaBox, CropBox, Rotate, Contents,
			// Resources, Group and Annots of the given page after box inheritance, then resolves
			// everything it reaches with stream object numbers reset. Throws
			// ArgumentOutOfRangeException outside 0 to pageCount - 1.
			if(pageIndex < 0 || pageIndex >= pageCount)
				throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(486180));

			PdfCosDictionary tmpPageDictionary = FindDeployment(pageIndex);
			SortTemplate(tmpPageDictionary, PdfNames.MediaBox);
			SortTemplate(tmpPageDictionary, PdfNames.CropBox);
			// The new dictionary has no Parent, so it does not link back into this document's
			// tree.
			PdfCosDictionary pageDictionary = new PdfCosDictionary();
			pageDictionary[PdfNames.MediaBox] = tmpPageDictionary[PdfNames.MediaBox];
			pageDictionary[PdfNames.CropBox] = tmpPageDictionary[PdfNames.CropBox];
			pageDictionary[PdfNames.Rotate] = tmpPageDictionary[PdfNames.Rotate];
			pageDictionary[PdfNames.Contents] = tmpPageDictionary[PdfNames.Contents];
			pageDictionary[PdfNames.Resources] = tmpPageDictionary[PdfNames.Resources];
			pageDictionary[PdfNames.Group] = tmpPageDictionary[PdfNames.Group];
			pageDictionary[PdfNames.Annots] = tmpPageDictionary[PdfNames.Annots];

			//decrypt page dictionary
			DeleteDevice(pageDictionary, true, true);

			SortTemplate(pageDictionary, PdfNames.MediaBox);
			SortTemplate(pageDictionary, PdfNames.CropBox);

			//duplicate annotations in case the imported file is not saved
			//to a stream and read from there again, when changes were made to the form
			PdfCosArray annotationArray = pageDictionary[PdfNames.Annots] as PdfCosArray;
			// A new array with the same elements, so form changes that remove annotations do not
			// touch the source array.
			if(annotationArray != null)
			{
				PdfCosArray copyArray = new PdfCosArray();
				for(int index = 0; index < annotationArray.Length; ++index)
				{
					copyArray.Add(annotationArray[index]);
				}

				pageDictionary[PdfNames.Annots] = copyArray;
			}

			return pageDictionary;
		}

		/// <summary>
		/// Read-only views of the parse state; HideQueue exposes the live xrefTable array, so
		/// resolving through it changes the shared cache.
		/// </summary>
		internal SelectionContext ResolveDisk { get { return parser; } }
		internal PdfSecurityHandler AddWindow { get { return securityHandler; } }
		internal string FreeServer { get { return pdfVersion; } }
		internal long CopyTreeNode { get { return startXrefOffset; } }
		internal bool EnableToolbox { get { return hasXrefStream; } }
		internal PluginDesigner SaveMenu { get { return catalog; } }
		internal PdfCosDictionary IncreasePackage { get { return ocProperties; } }
		internal PdfCosDictionary SplitSymbol { get { return acroForm; } }
		internal PdfCosDictionaryContainer DisconnectToolbar { get { return infoDictionary; } }
		internal PdfXrefEntry[] HideQueue { get { return xrefTable; } }
		internal List<PdfCosDictionaryContainer> ClearControl { get { return pageList; } }
		/// <summary>
		/// The setter lets callers change the page bound used by the lookup methods without
		/// rebuilding the tree.
		/// </summary>
		internal int InsertEmulator { get { return pageCount; } set { pageCount = value; } }
        internal long UnregisterSymbol { get { return xrefTable.Length;  } }

		/// <summary>
		/// Checks that the file has a header, a startxref offset, readable cross-reference sections
		/// and in-use offsets inside the file, then builds the security handler and confirms that
		/// Root and Pages resolve. Returns false for a failed check; DisableDevice can still throw
		/// on an empty trailer list.
		/// </summary>
		internal bool ChangeComponent(string password, bool decrypt)
		{
			bool valid = false;
			int version;
			// The header index is also the number of bytes before the header, which UncheckDomain
			// uses to retry shifted offsets.
			version = PublishMenuItem();

			if(version >= 0)
			{
				// A missing startxref gives -1 and an offset of 0 is also rejected, so parsing
				// never starts at byte 0.
				startXrefOffset = JoinBookmark();

				if(startXrefOffset > 0)
				{
					// Reads the newest section and everything it chains to; after this xrefTable
					// holds entries for every number seen.
					if(UncheckDomain(buffer, startXrefOffset, version))
					{
						valid = true;

						for(int index = 0; index < xrefTable.Length; ++index)
						{
							if(xrefTable[index] != null)
							{
								if(xrefTable[index].Type == 'n')
								{
									// An in-use offset outside the data makes the whole file
									// invalid; free and compressed entries are not range-checked.
									if(xrefTable[index].Offset >= 0 && xrefTable[index].Offset < dataStream.Length)
										continue;

									valid = false;
									break;
								}
							}
						}
					}
				}
			}

			if(valid)
			{
				if(decrypt)
				{
					// Decryption needs the password now because the Root lookup below already goes
					// through the handler.
					DisableDevice(password);
				}
				else
				{
					// Without decryption, objects are read with a new ConfigEventArgs handler.
					securityHandler = new ConfigEventArgs();
				}

				PdfCosDictionaryContainer catalogDictionary = null;

				PdfCosIndirectReference catalogDictionaryReference = trailerList[0][PdfNames.Root] as PdfCosIndirectReference;
				if(catalogDictionaryReference != null)
				{
					catalogDictionary = TestMenuItem(catalogDictionaryReference, securityHandler) as PdfCosDictionaryContainer;
				}

				valid = catalogDictionary != null;

				if(valid)
				{
					//check reference to page tree root
					PdfCosIndirectReference rootPageTreeReference =
						catalogDictionary[PdfNames.Pages] as PdfCosIndirectReference;
					// Pages must be an indirect reference; it is only loaded and type-checked when
					// decrypting.
					valid = rootPageTreeReference != null;
					if(valid && decrypt)
					{
						valid = (TestMenuItem(rootPageTreeReference, securityHandler) is PdfCosDictionaryContainer);
					}
				}
			}
			return valid;
		}

		/// <summary>
		/// Grows xrefTable to size, copying existing entries; a size not larger than the current
		/// length changes nothing. E.g. a table of 10 asked for 15 becomes 15 long with slots 10 to
		/// 14 empty.
		/// </summary>
		private void ResolveToolbox(long size)
		{
			if(xrefTable == null)
			{
				xrefTable = new PdfXrefEntry[size];
			}
			else if(size > xrefTable.Length)
			{
				PdfXrefEntry[] tmpxrefTable = new PdfXrefEntry[size];
				Array.Copy(xrefTable, 0, tmpxrefTable, 0, xrefTable.Length);
				xrefTable = tmpxrefTable;
			}
		}

		/// <summary>
		/// Searches the first 1024 bytes for pdfIdentifier and returns its index, or a negative
		/// value when absent. When found, pdfVersion takes the three bytes that follow the
		/// five-byte marker.
		/// </summary>
		internal int PublishMenuItem()
		{
			long returnPos = dataStream.Seek(0, SeekOrigin.Begin);
			int bytesRead = dataStream.Read(buffer, 0, 1024);

			byte[] pdfIdentifier = { 0x25, 0x50, 0x44, 0x46, 0x2d };
			int headerIndex = ComponentTable.CloneDirectory(buffer, 0, pdfIdentifier);
			// pdfVersion keeps its previous value when the marker is missing.
			if(headerIndex >= 0)
				pdfVersion = DatabaseSerializer.AttachConfig.NavigateLine(buffer, headerIndex + 5, 3);

			return headerIndex;
		}

		/// <summary>
		/// Finds the last startxrefSequence in the final 4096 bytes, or in the whole file when it
		/// is shorter, and parses the decimal number after it. Returns -1 when the marker is not
		/// found.
		/// </summary>
		internal long JoinBookmark()
		{
			byte[] tmpBuffer = new byte[4096];
			long startxrefPos = -1;
			// For files under 4096 bytes the read starts at 0, so bytesRead can be less than the
			// buffer.
			long markerPos = dataStream.Length < tmpBuffer.Length ? 0 : dataStream.Length - tmpBuffer.Length;
			long returnPos = dataStream.Seek(markerPos, SeekOrigin.Begin);
			int bytesRead = dataStream.Read(tmpBuffer, 0, tmpBuffer.Length);
			if(bytesRead > 0)
			{
				byte[] startxrefSequence = { 0x73, 0x74, 0x61, 0x72, 0x74, 0x78, 0x72, 0x65, 0x66 };
				// Searching backwards returns the last occurrence, so after incremental updates
				// the newest offset is used.
				for(int keyIndex = bytesRead - startxrefSequence.Length; keyIndex >= 0; --keyIndex)
				{
					if(ComponentTable.Register(tmpBuffer, keyIndex, startxrefSequence, 0, startxrefSequence.Length))
					{
						keyIndex += startxrefSequence.Length;

						// Skips every byte ComponentTable.DeployDatabase accepts between the
						// marker and the digits.
						while(keyIndex < bytesRead && ComponentTable.DeployDatabase(tmpBuffer[keyIndex]))
							++keyIndex;

						int startPos = keyIndex;
						// Collects ASCII digits only; no digits leaves a zero-length token for
						// ControlContext.DisposeMethod.
						for(; keyIndex < bytesRead && (tmpBuffer[keyIndex] >= 0x30 && tmpBuffer[keyIndex] <= 0x39); ++keyIndex)
						{
						}

						startxrefPos = (long)ControlContext.DisposeMethod(tmpBuffer, startPos, keyIndex - startPos);
						break;
					}
				}
			}
			return startxrefPos;
		}

		/// <summary>
		/// Reads the section at xrefOffset and then, recursively, the sections its trailer names
		/// under CloneDirectory(457843) and CloneDirectory(455485). Because older sections are read
		/// after newer ones and slots are filled only when empty, the newest entries win. Any
		/// failing section makes the whole chain fail.
		/// </summary>
		internal bool UncheckDomain(byte[] tokenBuffer, long xrefOffset, int headerOffset)
		{
			if(UpdateNetwork(tokenBuffer, xrefOffset, headerOffset))
			{
				PdfCosDictionary trailerDictionary = trailerList[trailerList.Count - 1];

				//get update offset
				long prevValue = (long)trailerDictionary.ToggleAssembly(ClientSettings.CloneDirectory(457843), -1);

				// ToggleAssembly with default -1 means a missing offset is skipped.
				if(prevValue > 0)
				{
					// A section that names itself would recurse forever, so it makes the chain
					// invalid.
					if(prevValue == xrefOffset)
						return false;

					if(!UncheckDomain(tokenBuffer, prevValue, headerOffset))
						return false;
				}

				//get offset to previous document version
				long xrefStmValue = (long)trailerDictionary.ToggleAssembly(ClientSettings.CloneDirectory(455485), -1);

				if(xrefStmValue > 0)
				{
					// This offset is also rejected when it lies at or beyond the end of the data.
					if(xrefStmValue == xrefOffset || xrefStmValue >= dataStream.Length)
						return false;

					if(!UncheckDomain(tokenBuffer, xrefStmValue, headerOffset))
						return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads one cross-reference section at xrefOffset as a table when the first non-skipped
		/// byte is 'x', or as a stream object when it is a digit. When that fails and headerOffset
		/// is non-zero, a second attempt reads at xrefOffset + headerOffset and adds headerOffset
		/// to every in-use offset; e.g. a header at byte 10 and a failing offset 500 retries at
		/// 510.
		/// </summary>
		internal bool UpdateNetwork(byte[] tokenBuffer, long xrefOffset, int headerOffset)
		{
			//try to read xref table
			bool valided = false;
			int incrementValue = 0;

			//if xref table is damanged, retry shifted by the header offset
			for(int attempt = 0; attempt < 2; ++attempt)
			{
				// Each attempt seeks fresh, so the second attempt does not depend on where the
				// first stopped.
				dataStream.Seek(xrefOffset, SeekOrigin.Begin);
				int tmpValue = dataStream.ReadByte();
				while(ComponentTable.DeployDatabase(tmpValue))
					tmpValue = dataStream.ReadByte();

				// Steps back one byte so the parser starts on the first token character.
				long startingPoinnt = dataStream.Seek(-1, SeekOrigin.Current);

				// Any other first byte leaves valided false, which triggers the shifted retry.
				if(tmpValue == 'x')
				{
					if(!xrefTypeDetected)
					{
						xrefTypeDetected = true;
						hasXrefStream = false;
					}

					//check for index pointer to crossreference table start
					valided = RemoveDomain(tokenBuffer, incrementValue);
				}
				else if(tmpValue >= '0' && tmpValue <= '9')
				{
					// Only the first section read sets the type; later sections leave
					// hasXrefStream alone.
					if(!xrefTypeDetected)
					{
						xrefTypeDetected = true;
						hasXrefStream = true;
					}

					valided = GenerateContext(tokenBuffer, incrementValue);
				}

				// With headerOffset 0 a retry would read the same bytes, so one attempt is made.
				if(valided || headerOffset == 0)
					break;
				// incrementValue is passed to the readers so every stored in-use offset is shifted
				// by the same amount.
				xrefOffset += headerOffset;
				incrementValue = headerOffset;
			}

			return valided;
		}

		/// <summary>
		/// Parses a classic cross-reference table at the parser position: the keyword token, then
		/// subsections of start number and count, each followed by count lines of offset,
		/// generation and type, then the trailer keyword and trailer dictionary. Any unexpected
		/// token type returns false. The trailer is appended to trailerList as a stream.
		/// </summary>
		private bool RemoveDomain(byte[] tokenBuffer, int offsetAdjustment)
		{
			int tokenLength;
			NodeInfo tokenType;

			// NodeInfo.rootTimer is the token type required for the section keyword.
			tokenLength = parser.AddOutline.DeleteNode(tokenBuffer, out tokenType);

			if(tokenType != NodeInfo.rootTimer)
				return false;

			//start from the top
			while(true)
			{
				// Called before each subsection header; a following byte that is not an ASCII
				// digit ends the subsection list.
				parser.AddOutline.AddOutline();
				tokenLength = dataStream.Peek();
				if(tokenLength < '0' || tokenLength > '9')
				{
					break;
				}

				//read starting number
				tokenLength = parser.AddOutline.DeleteNode(tokenBuffer, out tokenType);

				if(tokenType != 0)
					return false;

				// Token type 0 is required for every numeric field in this method.
				int xrefOffset = (int)ControlContext.DisposeMethod(tokenBuffer, 0, tokenLength);

				//get number of objects in this xref section
				tokenLength = parser.AddOutline.DeleteNode(tokenBuffer, out tokenType);

				if(tokenType != 0)
					return false;

				// The check below rejects a negative start or count, or a section claiming more
				// entries than the file has bytes.
				int nodeCount = (int)ControlContext.DisposeMethod(tokenBuffer, 0, tokenLength);

				//each listed entry occupies bytes of the file, so a section cannot reach past its length
				if(xrefOffset < 0 || nodeCount < 0 || (long)xrefOffset + nodeCount > dataStream.Length)
					return false;

				// The table grows to cover the last number in this subsection; e.g. start 20 with
				// count 5 needs 25 slots.
				ResolveToolbox(xrefOffset + nodeCount);

				for(int keyIndex = xrefOffset; keyIndex < xrefOffset + nodeCount; ++keyIndex)
				{
					tokenLength = parser.AddOutline.DeleteNode(tokenBuffer, out tokenType);

					if(tokenType != 0)
						return false;

					long objectOffset = (long)ControlContext.DisposeMethod(tokenBuffer, 0, tokenLength);

					tokenLength = parser.AddOutline.DeleteNode(tokenBuffer, out tokenType);

					if(tokenType != 0)
						return false;

					int generationNumber = (int)ControlContext.DisposeMethod(tokenBuffer, 0, tokenLength);

					tokenLength = parser.AddOutline.DeleteNode(tokenBuffer, out tokenType);

					// The type is the first byte of the third token; the token's type is not
					// checked.
					char objectType = (char)tokenBuffer[0];

					//detect xref sections numbered from one instead of zero
					if(objectOffset == 0 && generationNumber == 65535 && objectType == 'f' && keyIndex == 1)
						keyIndex = 0;

					// Filling only empty slots keeps entries from newer sections that were read
					// earlier; offsetAdjustment is added for every entry type here.
					if(xrefTable[keyIndex] == null)
						xrefTable[keyIndex] = new PdfXrefEntry(objectOffset + offsetAdjustment, generationNumber, objectType);

				}
			}

			if(xrefTable == null || xrefTable.Length == 0)
				return false;

			// After the subsections the trailer keyword must appear with type
			// NodeInfo.lastCaption, then a dictionary opener with type NodeInfo.activeColor.
			tokenLength = parser.AddOutline.DeleteNode(tokenBuffer, out tokenType);

			if(tokenType != NodeInfo.lastCaption)
				return false;

			tokenLength = parser.AddOutline.DeleteNode(tokenBuffer, out tokenType);

			if(tokenType != NodeInfo.activeColor)
				return false;

			//Trailer
			PdfCosDictionary trailerDictionary = parser.DisposeMethod(tokenBuffer, 0, 0);
			// A trailer that fails to parse makes the section invalid even when its entries were
			// stored.
			if(trailerDictionary == null)
				return false;

			// PublishActivator on the dictionary gives a stream, so table and stream sections
			// share one list type.
			PdfCosStream trailerStream = trailerDictionary.PublishActivator();

			trailerList.Add(trailerStream);

			return true;
		}

		/// <summary>
		/// Parses a cross-reference stream object at the parser position, records it as a trailer,
		/// grows the table to its size entry and to its own object number, and decodes its entries
		/// through DeleteMethod.
		/// </summary>
		internal bool GenerateContext(byte[] tokenBuffer, int offsetAdjustment)
		{
			bool valid = false;

			PdfCosStream indexStream = parser.DeleteNode(tokenBuffer, true, "") as PdfCosStream;

			if(indexStream != null)
			{
				trailerList.Add(indexStream);

				// Size comes from the entry keyed by CloneDirectory(26562), default 0.
				int totalObjects = indexStream.ChangeConnection(ClientSettings.CloneDirectory(26562), 0);

				ResolveToolbox(totalObjects);

				// The stream's own number can exceed the declared size, so the table is grown to
				// hold it as well.
				if(indexStream.PublishMenuItem >= xrefTable.Length)
				{
					ResolveToolbox(indexStream.PublishMenuItem + 1);
				}

				// The trailer stays in trailerList even when decoding fails.
				valid = DeleteMethod(indexStream, totalObjects, offsetAdjustment);
			}
			return valid;
		}

		/// <summary>
		/// Decodes the entries of a cross-reference stream using the three field widths under
		/// CloneDirectory(13143) and the subsection pairs under CloneDirectory(453808). Without a
		/// pairs array one run from object 0 to totalObjects is read. A missing widths array
		/// returns false.
		/// </summary>
		internal bool DeleteMethod(PdfCosStream xrefStream, int totalObjects, int offsetAdjustment)
		{
			bool valid = false;

			// Field widths are read as integers at positions 0, 1 and 2.
			PdfCosArray fieldWidthsArray = xrefStream[ClientSettings.CloneDirectory(13143)] as PdfCosArray;

			if(fieldWidthsArray != null)
			{
				int fistFieldSize = fieldWidthsArray.HideQueue(0);
				int secondFieldSize = fieldWidthsArray.HideQueue(1);
				int thirdFieldSize = fieldWidthsArray.HideQueue(2);

				//get decoded index stream
				PdfBlockStream indexStream = xrefStream.DecodedStream as PdfBlockStream;

				//get indexarray or enumerate from zero to size
				PdfCosArray indexArray = xrefStream[ClientSettings.CloneDirectory(453808)] as PdfCosArray;
				// Runs are read in order from the one decoded stream, so their order must match
				// the data layout.
				if(indexArray == null)
				{
					valid = DeleteIcon(indexStream, 0, totalObjects, fistFieldSize, secondFieldSize, thirdFieldSize, offsetAdjustment);
				}
				else
				{
					// Pairs are (first object number, entry count); valid ends as the result of
					// the last pair only.
					for(int index = 0; index < indexArray.Length; index += 2)
					{
						int initialObjectNumber = indexArray.HideQueue(index);
						int numberOfEntries = indexArray.HideQueue(index + 1);

						// Each call continues reading where the previous run stopped.
						valid = DeleteIcon(indexStream, initialObjectNumber, numberOfEntries, fistFieldSize, secondFieldSize, thirdFieldSize, offsetAdjustment);
					}
				}
			}
			return valid;
		}

		/// <summary>
		/// Reads entryCount fixed-width binary entries for consecutive object numbers, each field
		/// big-endian; e.g. widths 1, 2, 1 with bytes 01 00 1F 00 give type 1, offset 31,
		/// generation 0. Bytes are consumed even for slots that are already filled, so later
		/// entries stay aligned. Returns false only for a negative or overflowing range.
		/// </summary>
		internal bool DeleteIcon(PdfBlockStream indexStream, int firstObjectNumber, int entryCount, int typeFieldSize, int offsetFieldSize, int generationFieldSize, int offsetAdjustment)
		{
			// The sum is computed in long so a start near int.MaxValue cannot wrap the loop bound.
			if(firstObjectNumber < 0 || entryCount < 0 || (long)firstObjectNumber + entryCount > int.MaxValue)
				return false;

			for(int objectnumber = firstObjectNumber; objectnumber < firstObjectNumber + entryCount; ++objectnumber)
			{
				int fieldIndex;
				int fieldValue1 = 0;
				int fieldValue2 = 0;
				int fieldValue3 = 0;

				// A width of 0 reads no bytes and leaves the field at 0.
				for(fieldIndex = 0; fieldIndex < typeFieldSize; ++fieldIndex)
				{
					fieldValue1 = (fieldValue1 << 8) + indexStream.ReadByte();
				}

				for(fieldIndex = 0; fieldIndex < offsetFieldSize; ++fieldIndex)
				{
					fieldValue2 = (fieldValue2 << 8) + indexStream.ReadByte();
				}

				for(fieldIndex = 0; fieldIndex < generationFieldSize; ++fieldIndex)
				{
					fieldValue3 = (fieldValue3 << 8) + indexStream.ReadByte();
				}

				// Numbers beyond the table, or slots filled by a newer section, are skipped.
				if(objectnumber < xrefTable.Length && xrefTable[objectnumber] == null)
				{
					// A zero type width means every entry counts as type 1.
					int typeValue = typeFieldSize != 0 ? fieldValue1 : 1;
					char fieldType;
					switch(typeValue)
					{
						case 0:
							fieldType = 'f';
							break;
						case 1:
							fieldType = 'n';
							break;
						case 2:
							fieldType = 'o';
							break;
						default:
							fieldType = '\0';
							break;
					}
					// For type 1 the second field is a file offset; for type 2 it is the object
					// stream number, and the third field is the index inside that stream.
					long offset = offsetFieldSize == 0 ? 0 : fieldValue2;
					// Only file offsets get offsetAdjustment; an object stream number must not be
					// shifted.
					if(fieldType == 'n')
						offset += offsetAdjustment;
					int generationNumberOrIndex = generationFieldSize == 0 ? 0 : fieldValue3;

					xrefTable[objectnumber] = new PdfXrefEntry(offset, generationNumberOrIndex, fieldType);
				}
			}
			return true;
		}

		/// <summary>
		/// Loads the object a reference points to, caching it in its xref entry. Object number 0,
		/// numbers past the table and empty slots give null. A cached object is returned unless it
		/// is a stream flagged FreeProject while loadStreams is true, which makes it read again.
		/// Stream data found pending is read through ResolveAspect before returning.
		/// </summary>
		internal PdfCosObject TestMenuItem(PdfCosIndirectReference reference, PdfSecurityHandler handler, bool loadStreams = true, string extraData = "")
		{
			PdfCosObject retObject = null;
			Dictionary<int, PdfCosStream> decodeObjectCollection = new Dictionary<int, PdfCosStream>();

			long objNumber = reference.ObjectNumber;
			// Object 0 is never loaded, even though PublishActivator stores a free entry there.
			if(objNumber > 0)
			{
				if(objNumber < xrefTable.Length)
				{
					PdfXrefEntry xrefItem = xrefTable[objNumber];

					if(xrefItem != null)
					{
						retObject = xrefItem.ReferencedObject;
						PdfCosStream retStream = retObject as PdfCosStream;
						// The handler parameter is used only for the object-stream case below; the
						// stream data read by ResolveAspect uses the securityHandler field.
						if(retObject == null || (retStream != null && retStream.FreeProject && loadStreams))
						{
							switch(xrefItem.Type)
							{
								case 'n':
									// Parses the object at its offset into the shared buffer;
									// extraData is passed to the parser unchanged.
									long returnPos = dataStream.Seek(xrefItem.Offset, SeekOrigin.Begin);
									retObject = parser.DeleteNode(buffer, loadStreams, extraData);

									PdfCosDictionaryContainer tempFilter = retObject as PdfCosDictionaryContainer;
									if(tempFilter != null)
									{
										tempFilter.FileOffset = xrefItem.Offset;
									}

									PdfCosStream tmpStream = retObject as PdfCosStream;
									if(tmpStream != null && tmpStream.GeneratePartition > 0 && tmpStream.InternalStream == null && loadStreams)
									{
										// Streams with a data offset but no data are queued;
										// ResolveAspect reads their data after the object is
										// cached, so a Length reference looked up there finds this
										// object already cached.
										decodeObjectCollection[(int)objNumber] = tmpStream;
									}
									break;
								case 'o':
									// Offset holds the containing stream's object number for
									// compressed entries.
									PdfCosIndirectReference objectReference = new PdfCosIndirectReference((int)xrefItem.Offset, 0);
									PdfCosStream objectStream = TestMenuItem(objectReference, handler) as PdfCosStream;
									if(objectStream != null)
									{
										// Unpacking stores objects directly into xrefTable, so the
										// result is read back from the entry rather than returned.
										ToggleAssembly(objectStream, (int)objNumber);
										retObject = xrefTable[objNumber].ReferencedObject;
										PdfCosDictionary tmpDictionary = retObject as PdfCosDictionary;
										if(tmpDictionary != null)
										{
											// Compressed dictionaries are wrapped so they carry
											// their object number like objects read from the file.
											PdfCosDictionaryContainer cosContainer = new PdfCosDictionaryContainer(tmpDictionary);
											cosContainer.PublishMenuItem = objNumber;
											cosContainer.OriginalObjectNumber = objNumber;
											xrefTable[objNumber].ReferencedObject = cosContainer;
											retObject = cosContainer;
										}
									}
									break;
								case 'f':
									retObject = PdfCosNull.CleanAssembly;
									break;
							}
							// Caches the result even when it is null, so a missing compressed
							// object leaves the entry null and a later call tries again.
							xrefItem.ReferencedObject = retObject;
						}
					}
				}
			}

			// Reads pending stream data only after caching, so recursive lookups from
			// ResolveAspect do not parse the same object twice.
			if(decodeObjectCollection.Count > 0)
			{
				ResolveAspect(decodeObjectCollection);
			}

			return retObject;
		}

		/// <summary>
		/// Unpacks an object stream: reads the count of number/offset pairs under
		/// CloneDirectory(16393) and the first-object offset under CloneDirectory(453049), parses
		/// the pairs from the decoded data, then parses each object at first offset + relative
		/// offset. E.g. first 40 and pair (12, 15) parses object 12 at byte 55. entryIndex is not
		/// read.
		/// </summary>
		private void ToggleAssembly(PdfCosStream objectStream, int entryIndex)
		{
			// Both values default to 0, so a stream without them unpacks nothing.
			int pairsSizePerPage = objectStream.ChangeConnection(ClientSettings.CloneDirectory(16393), 0);
			int firstObjectOffsetPerPage = objectStream.ChangeConnection(ClientSettings.CloneDirectory(453049), 0);

			int[] objectNumberArray = new int[pairsSizePerPage];
			int[] objectOffsetArray = new int[pairsSizePerPage];

			PdfBlockStream decodedStream = objectStream.DecodedStream as PdfBlockStream;

			SelectionContext simpleReader = new SelectionContext(decodedStream);

			NodeInfo tokenType = NodeInfo.nodePosition;

			//get object numbers and offsets
			for(int pairIndex = 0; pairIndex < pairsSizePerPage; ++pairIndex)
			{
				// A token that is not a number leaves the slot at 0, which the range check below
				// then skips.
				int tokenLength = simpleReader.AddOutline.DeleteNode(buffer, out tokenType);
				if(tokenType == 0)
				{
					objectNumberArray[pairIndex] = (int)ControlContext.DisposeMethod(buffer, 0, tokenLength);
				}

				tokenLength = simpleReader.AddOutline.DeleteNode(buffer, out tokenType);
				if(tokenType == 0)
				{
					objectOffsetArray[pairIndex] = (int)ControlContext.DisposeMethod(buffer, 0, tokenLength);
				}
			}

			//put pair objects into xref
			for(int pairIndex = 0; pairIndex < pairsSizePerPage; ++pairIndex)
			{
				// Object numbers outside 1 to the table length minus 1 are ignored.
				if(objectNumberArray[pairIndex] >= 1 && objectNumberArray[pairIndex] < xrefTable.Length)
				{
					// Positions are relative to the decoded data, not the file.
					long packOffset = decodedStream.Seek(firstObjectOffsetPerPage + objectOffsetArray[pairIndex], SeekOrigin.Begin);
					PdfCosObject contentObject = simpleReader.UncheckNode(buffer, objectNumberArray[pairIndex]);

					// An object is stored only when its entry is still a compressed entry pointing
					// at this stream, so a newer definition elsewhere is not overwritten; it is
					// parsed either way.
					if(xrefTable[objectNumberArray[pairIndex]] != null && xrefTable[objectNumberArray[pairIndex]].Type == 'o')
					{
						//do not set pair object value if xref table entry has been updated
						if(xrefTable[objectNumberArray[pairIndex]].Offset == objectStream.PublishMenuItem)
						{
							xrefTable[objectNumberArray[pairIndex]].ReferencedObject = contentObject;
						}
					}
				}
			}
		}

		/// <summary>
		/// Replaces indirect references with loaded objects in every cached object, then in pages
		/// created in memory, which have OriginalObjectNumber 0. Objects loaded during the pass
		/// land in their own slots, and are processed only if the loop has not yet passed that
		/// slot.
		/// </summary>
		internal void ChangeConnection()
		{
			//resolve all references in loaded objects
			for(int index = 0; index < xrefTable.Length; ++index)
			{
				if(xrefTable[index] != null && xrefTable[index].ReferencedObject != null)
				{
					switch(xrefTable[index].ReferencedObject.Type)
					{
						case PdfCosObjectType.Cos:
						case PdfCosObjectType.Dictionary:
							ResolveQueue(xrefTable[index].ReferencedObject as PdfCosDictionary);
							break;
						case PdfCosObjectType.Array:
							ViewCommand(xrefTable[index].ReferencedObject as PdfCosArray);
							break;
					}
				}
			}

			//process added content objects, appearance streams, annotations
			for(int index = 0; index < pageList.Count; ++index)
			{
				// Pages read from the file were already covered through their xref slots in the
				// first loop.
				if(pageList[index].OriginalObjectNumber == 0)
				{
					ResolveQueue(pageList[index]);
				}
			}
		}

		/// <summary>
		/// Replaces each indirect value in the dictionary with the loaded object, or with the
		/// shared null object when loading fails, and recurses into direct dictionaries and arrays.
		/// Newly loaded objects are not walked here, which keeps reference cycles from recursing
		/// without end.
		/// </summary>
		internal void ResolveQueue(PdfCosDictionary dictionary)
		{
			foreach(string keyValue in dictionary.Keys)
			{
				switch(dictionary[keyValue].Type)
				{
					case PdfCosObjectType.IndirectReference:
						// Uses the current securityHandler, so a handler must be set before
						// calling.
						PdfCosObject indirectObject = TestMenuItem(dictionary[keyValue] as PdfCosIndirectReference, securityHandler);
						if(indirectObject == null)
							indirectObject = PdfCosNull.CleanAssembly;
						dictionary[keyValue] = indirectObject;
						break;
					case PdfCosObjectType.Dictionary:
						ResolveQueue(dictionary[keyValue] as PdfCosDictionary);
						break;
					case PdfCosObjectType.Array:
						ViewCommand(dictionary[keyValue] as PdfCosArray);
						break;
				}
			}
		}

		/// <summary>
		/// Array counterpart of ResolveQueue with the same replacement and recursion rules.
		/// </summary>
		private void ViewCommand(PdfCosArray array)
		{
			//resolve indirect references, free objects become null
			for(int index = 0; index < array.Length; ++index)
			{
				switch(array[index].Type)
				{
					case PdfCosObjectType.IndirectReference:
						PdfCosObject arrayObject = TestMenuItem(array[index] as PdfCosIndirectReference, securityHandler);
						if(arrayObject == null)
							arrayObject = PdfCosNull.CleanAssembly;

						array[index] = arrayObject;
						break;
					case PdfCosObjectType.Dictionary:
						ResolveQueue(array[index] as PdfCosDictionary);
						break;
					case PdfCosObjectType.Array:
						ViewCommand(array[index] as PdfCosArray);
						break;
				}
			}
		}

		/// <summary>
		/// Maps an original object number to its page position; returns -1 when the number is not a
		/// page recorded by ClearServer or AttachConfig.
		/// </summary>
		internal int ViewDomain(long objectNumber)
		{
			return pageObjectNumbers.IndexOf(objectNumber);
		}

		/// <summary>
		/// Finds the page at a zero-based index by walking the page tree from catalog Pages, which
		/// must be a direct dictionary. Throws ArgumentOutOfRangeException outside 0 to pageCount -
		/// 1.
		/// </summary>
		internal PdfCosDictionary FindDeployment(int pageIndex)
		{
			if(pageIndex < 0 || pageIndex >= pageCount)
				throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(486180));

			// currentIndex counts pages passed so far, shared across the recursion by reference.
			PdfCosDictionary pageTreeDictionary = catalog[PdfNames.Pages] as PdfCosDictionary;

			int currentIndex = 0;
			return FindDeployment(pageTreeDictionary, pageIndex, ref currentIndex);
		}

		/// <summary>
		/// A node counts as a page when its CloneDirectory(24321) entry equals
		/// CloneDirectory(455070) or it has no Kids; it is returned when the running index matches.
		/// Other nodes are entered only when the target lies within their count, and skipped whole
		/// otherwise. E.g. target 7 under kids of count 5 and 4 skips the first, sets currentIndex
		/// to 5, and returns the third page of the second.
		/// </summary>
		private PdfCosDictionary FindDeployment(PdfCosDictionary pageTreeNode, int pageIndex, ref int currentIndex)
		{
			//process kids as these are the ones that matter
			if((pageTreeNode.ViewCommand(ClientSettings.CloneDirectory(24321), "") == ClientSettings.CloneDirectory(455070)
				|| pageTreeNode[PdfNames.Kids] == null) && pageIndex == currentIndex)
				return pageTreeNode;

			// Default 1 means a page without a count advances the index by one.
			int skipValue = pageTreeNode.ChangeConnection(ClientSettings.CloneDirectory(14248), 1);

			// Pages that fail the index match also reach this range test with skipValue 1: index 3
			// at currentIndex 3 was returned above, and any other index adds one.
			if(pageIndex >= currentIndex && pageIndex < currentIndex + skipValue)
			{
				//process page tree kids
				//get the kids array
				PdfCosArray pageTreeKidsArray = pageTreeNode[PdfNames.Kids] as PdfCosArray;

				//support scenario when /KIDS array is an indirect reference
				if(pageTreeKidsArray == null)
				{
					PdfCosIndirectReference pageTreeKidsArrayReference = pageTreeNode[PdfNames.Kids] as PdfCosIndirectReference;
					if(pageTreeKidsArrayReference != null)
						pageTreeKidsArray = TestMenuItem(pageTreeKidsArrayReference, securityHandler) as PdfCosArray;
				}

				if(pageTreeKidsArray == null)
					return null;

				PdfCosDictionary kid = null;
				// Kids are visited in order, each advancing currentIndex, until one returns a
				// page.
				for(int index = 0; index < pageTreeKidsArray.Length; ++index)
				{
					kid = pageTreeKidsArray[index] as PdfCosDictionary;

					//process indirectly referenced kid
					if(kid == null)
					{
						PdfCosIndirectReference kidReference = pageTreeKidsArray[index] as PdfCosIndirectReference;

						if(kidReference != null)
							kid = TestMenuItem(kidReference, securityHandler) as PdfCosDictionary;
					}

					// A kid that resolves to nothing is passed on as null.
					kid = FindDeployment(kid, pageIndex, ref currentIndex);
					if(kid != null)
					{
						return kid;
					}
				}
			}
			else
			{
				//skip the entire branch
				currentIndex += skipValue;
			}

			// Null means the target was not under this node, so the caller moves on to the next
			// sibling.
			return null;
		}

		/// <summary>
		/// Resolves every indirect reference reachable from rootObject in place, depth first with
		/// an explicit stack. Streams found through dictionary values are walked like dictionaries,
		/// except those whose CloneDirectory(24321) entry equals CloneDirectory(455070) or
		/// CloneDirectory(455123), which keep their reference. resetObjectNumbers gives each stream
		/// popped PublishMenuItem 0 and IncreasePackage true; loadStreams is passed to
		/// TestMenuItem.
		/// </summary>
		internal void DeleteDevice(PdfCosObject rootObject, bool resetObjectNumbers, bool loadStreams)
		{
			Stack<PdfCosObject> objectStack = new Stack<PdfCosObject>();

			objectStack.Push(rootObject);
			bool hasUndecodedStreams = false;

			while(objectStack.Count > 0)
			{
				// The stack avoids deep recursion on long chains; no visited set is kept, so each
				// object is handled as often as it is pushed.
				PdfCosObject txtObject = objectStack.Pop();

				switch(txtObject.Type)
				{
					case PdfCosObjectType.Cos:
					case PdfCosObjectType.Dictionary:

						//if stream, set CosObject.PublishMenuItem to zero
						if(txtObject.Type == PdfCosObjectType.Cos && resetObjectNumbers)
						{
							(txtObject as PdfCosDictionaryContainer).PublishMenuItem = 0;
							(txtObject as PdfCosDictionaryContainer).IncreasePackage = true;
						}

						// Streams reach this point as dictionaries, so their entries are walked
						// too.
						PdfCosDictionary txtDictionary = txtObject as PdfCosDictionary;

						string[] dictionaryKeys = txtDictionary.Keys;

						for(int index = 0; index < dictionaryKeys.Length; ++index)
						{
							txtObject = txtDictionary[dictionaryKeys[index]];
							PdfCosObjectType tagType = txtObject.Type;
							// CheckQueue, set by OpenMenuItem, makes a value be pushed even when
							// it is not a dictionary or array.
							hasUndecodedStreams = txtObject.CheckQueue;

							if(tagType == PdfCosObjectType.IndirectReference)
							{
								// References that do not resolve stay in the dictionary unchanged.
								txtObject = TestMenuItem(txtObject as PdfCosIndirectReference, securityHandler, loadStreams);
								if(txtObject != null)
								{
									PdfCosObject oldObject = txtDictionary[dictionaryKeys[index]];
									tagType = txtObject.Type;
									txtDictionary[dictionaryKeys[index]] = txtObject;

									// A resolved stream is treated as a dictionary for pushing, so
									// its entries are resolved as well.
									if(txtObject.Type == PdfCosObjectType.Cos)
									{
										txtObject = txtObject as PdfCosDictionaryContainer;
										tagType = PdfCosObjectType.Dictionary;
										//ignore sub-types
										string streamSubtype = (txtObject as PdfCosDictionary).ViewCommand(ClientSettings.CloneDirectory(24321), "");
										// For the excluded kinds the original reference is put
										// back and tagType set so the stream is not pushed.
										if(streamSubtype == ClientSettings.CloneDirectory(455070) || streamSubtype == ClientSettings.CloneDirectory(455123))
										{
											tagType = PdfCosObjectType.IndirectReference;
											txtDictionary[dictionaryKeys[index]] = oldObject;
										}
									}
									hasUndecodedStreams = txtObject.CheckQueue;
								}
							}

							// Scalars are not pushed; only containers and CheckQueue-flagged
							// values go on the stack.
							if((tagType == PdfCosObjectType.Array || tagType == PdfCosObjectType.Dictionary)
								|| hasUndecodedStreams)
							{
								objectStack.Push(txtObject);
							}
						}
						txtDictionary.IncreasePackage = false;
						break;
					case PdfCosObjectType.Array:

						PdfCosArray txtArray = txtObject as PdfCosArray;

						for(int index = 0; index < txtArray.Length; ++index)
						{
							txtObject = txtArray[index];
							PdfCosObjectType tagType = txtObject.Type;
							// Array elements follow the same resolution, with one excluded stream
							// kind instead of two.
							if(tagType == PdfCosObjectType.IndirectReference)
							{
								txtObject = TestMenuItem(txtObject as PdfCosIndirectReference, securityHandler, loadStreams);
								if(txtObject != null)
								{
									// Excluded streams keep their reference in the array and are
									// not walked.
									if(txtObject.Type == PdfCosObjectType.Cos)
									{
										//ignore stream keywords
										if((txtObject as PdfCosDictionary).ViewCommand(ClientSettings.CloneDirectory(24321), "") != ClientSettings.CloneDirectory(455070))
										{
											txtArray[index] = txtObject;
											tagType = PdfCosObjectType.Dictionary;
										}
									}
									else
									{
										tagType = txtObject.Type;
										txtArray[index] = txtObject;
									}
								}
							}

							if(tagType == PdfCosObjectType.Array || tagType == PdfCosObjectType.Dictionary)
							{
								// An array that contains itself is not pushed again.
								if((object)txtObject != (object)txtArray)
									objectStack.Push(txtObject);
							}
						}
						// Every dictionary and array walked ends with IncreasePackage false.
						txtArray.IncreasePackage = false;
						break;
				}
			}
		}

		/// <summary>
		/// Builds xrefTable and trailerList by scanning the file token by token from startOffset
		/// instead of trusting cross-reference sections. Each object header yields an in-use entry;
		/// each plain trailer or cross-reference stream yields a merged trailer inserted at the
		/// front. Compressed entries come from the streams' data afterwards, and slot 0 becomes a
		/// free entry. Always returns true.
		/// </summary>
		internal bool PublishActivator(long startOffset)
		{
			dataStream.Position = startOffset;
			// Previous trailers are dropped, so the scan's trailers are the only ones afterwards.
			trailerList.Clear();

			//retrieve trailer
			//set offset to file header
			long filePos = dataStream.Position;
			// Reads ahead only to find the header marker, then returns to startOffset.
			dataStream.Read(buffer, 0, 1024);
			dataStream.Position = filePos;

			byte[] pdfIdentifier = { 0x25, 0x50, 0x44, 0x46, 0x2d };
			int headerIndex = ComponentTable.CloneDirectory(buffer, 0, pdfIdentifier);

			// Scanning resumes 8 bytes past the marker start when the marker is within the first
			// 1024 bytes read.
			if(headerIndex >= 0)
				dataStream.Position = filePos + headerIndex + 8;

			PdfCosObject idObject = null;
			PdfCosObject encryptObject = null;
			PdfCosObject rootObject = null;
			PdfCosObject infoObect = null;
			PdfCosObject prevObject = null;
			long tokenStart = 0;
			long previousNumber = 0;
			long lastNumber = 0;
			long previousNumberOffset = 0;
			long lastNumberOffset = 0;
			long maxObjectNumber = 0;
			List<long[]> objectEntries = new List<long[]>();

			int tokenLength = 0;
			NodeInfo tokenType;
			do
			{
				// The position before each token is kept so a number's start can be used as its
				// object's offset.
				tokenStart = dataStream.Position;
				tokenLength = parser.AddOutline.DeleteNode(buffer, out tokenType);
				// The last two numbers seen are kept, so at an object keyword they are the object
				// and generation numbers; e.g. 12 0 obj at byte 900 records object 12, generation
				// 0, offset 900.
				if(tokenType == 0)
				{
					previousNumberOffset = lastNumberOffset;
					previousNumber = lastNumber;
					lastNumberOffset = tokenStart;
					lastNumber = (int)ControlContext.DisposeMethod(buffer, 0, tokenLength);
				}

				// NodeInfo.optionsLength marks the object keyword; each occurrence records one
				// entry.
				if(tokenType == NodeInfo.optionsLength)
				{
					long[] tmparray = new long[] { previousNumber, lastNumber, previousNumberOffset };
					objectEntries.Add(tmparray);

					if(previousNumber > maxObjectNumber)
					{
						maxObjectNumber = previousNumber;
					}

					//save xref stm dictionary
					PdfCosDictionary lastReference = QuoteNode(ref encryptObject, ref idObject);

					// QuoteNode returns null when no dictionary follows the keyword.
					if(lastReference != null)
					{
						// Only objects whose Type is CloneDirectory(457832) become trailers; they
						// carry the values gathered so far into a merged trailer.
						if(lastReference.GetKeyValueAsString(PdfNames.Type, "") == ClientSettings.CloneDirectory(457832))
						{

							if(lastReference[PdfNames.Encrypt] != null)
							{
								encryptObject = lastReference[PdfNames.Encrypt];
							}

							if(lastReference[PdfNames.ID] != null)
							{
								idObject = lastReference[PdfNames.ID];
							}

							if(lastReference[PdfNames.Root] != null)
							{
								rootObject = lastReference[PdfNames.Root];
							}

							if(lastReference[PdfNames.Info] != null)
							{
								infoObect = lastReference[PdfNames.Info];
							}

							if(lastReference[PdfNames.Prev] != null)
							{
								prevObject = lastReference[PdfNames.Prev];
							}

							// The merged trailer is a new stream built from the dictionary's
							// UncheckDomain, with Size one past the largest object number seen so
							// far.
							PdfCosStream trailerStream = new PdfCosStream(lastReference.UncheckDomain);
							trailerStream[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);

							//if this stream has data, use it
							PdfCosStream trailerDadta = lastReference as PdfCosStream;
							if(trailerDadta != null)
							{
								trailerStream.InternalStream = trailerDadta.InternalStream;
							}

							trailerStream[PdfNames.Root] = rootObject;
							trailerStream[PdfNames.Encrypt] = encryptObject;
							trailerStream[PdfNames.Info] = infoObect;
							trailerStream[PdfNames.Prev] = prevObject;
							trailerStream[PdfNames.ID] = idObject;

							// Inserting at 0 makes the last trailer in the file the first in the
							// list.
							trailerList.Insert(0, trailerStream);
						}
					}
				}

				// A plain trailer dictionary opener; its values are merged the same way into a
				// dictionary trailer.
				if(tokenType == NodeInfo.activeColor)
				{
					PdfCosDictionary trailer = parser.DisposeMethod(buffer, 0, 0);

					if(trailer[PdfNames.Encrypt] != null)
					{
						encryptObject = trailer[PdfNames.Encrypt];
					}

					if(trailer[PdfNames.ID] != null)
					{
						idObject = trailer[PdfNames.ID];
					}

					if(trailer[PdfNames.Root] != null)
					{
						rootObject = trailer[PdfNames.Root];
					}

					if(trailer[PdfNames.Info] != null)
					{
						infoObect = trailer[PdfNames.Info];
					}

					if(trailer[PdfNames.Prev] != null)
					{
						prevObject = trailer[PdfNames.Prev];
					}

					// Values found in any earlier trailer remain when this one lacks them, since
					// the locals are only overwritten.
					PdfCosDictionary pseudotrailer = new PdfCosDictionary();
					pseudotrailer[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);
					pseudotrailer[PdfNames.Root] = rootObject;
					pseudotrailer[PdfNames.Encrypt] = encryptObject;
					pseudotrailer[PdfNames.Info] = infoObect;
					pseudotrailer[PdfNames.Prev] = prevObject;
					pseudotrailer[PdfNames.ID] = idObject;

					trailerList.Insert(0, pseudotrailer);
				}

				// Consumes one extra byte after a NodeInfo.urlInstance token.
				if(tokenType == NodeInfo.urlInstance)
				{
					dataStream.ReadByte();
				}
			} while(tokenType != NodeInfo.childWrapper);

			// Sized from the largest object number found, so every recorded entry fits.
			ResolveToolbox(maxObjectNumber + 1);

			// Entries are written in file order without checking for existing ones, so a later
			// object with the same number replaces an earlier one.
			for(int index = 0; index < objectEntries.Count; ++index)
			{
				long[] tmpArray = objectEntries[index];
				// Each entry stores offset, generation and type 'n' in that order.
				xrefTable[tmpArray[0]] = new PdfXrefEntry(tmpArray[2], (int)tmpArray[1], 'n');
			}

			//process xref streams
			for(int index = 0; index < trailerList.Count; ++index)
			{
				// Cross-reference stream data fills only slots the scan left empty, mainly
				// compressed objects.
				PdfCosStream streamObject = trailerList[index] as PdfCosStream;
				if(streamObject != null)
				{
					int totalObjects = streamObject.ChangeConnection(ClientSettings.CloneDirectory(26562), 0);
					bool status = DeleteMethod(streamObject, totalObjects, 0);
				}
			}

			//add null object
			xrefTable[0] = new PdfXrefEntry(0, 65536, 'f');

			// The free entry at slot 0 is set after the stream pass, replacing anything stored
			// there.
			return true;
		}

		/// <summary>
		/// Reads the object body after an object keyword. When it starts with a dictionary, that
		/// dictionary is parsed; for Type CloneDirectory(457832) its Encrypt and ID are passed back
		/// through the ref arguments and its raw stream data is copied into a new stream. The
		/// parser is left after the object or after the stream data. Returns null when no
		/// dictionary follows.
		/// </summary>
		private PdfCosDictionary QuoteNode(ref PdfCosObject encryptObject, ref PdfCosObject idObject)
		{
			NodeInfo tokenType;
			long streamLength = 0;
			long startPosition = 0;
			PdfCosDictionary decryptingObject = null;
			string streamSubType = null;

			//decrypt the object 
			int tokenLength = parser.AddOutline.DeleteNode(buffer, out tokenType);
			// NodeInfo.activeColor marks a dictionary opener; any other first token means no
			// dictionary and no length.
			if(tokenType == NodeInfo.activeColor)
			{
				decryptingObject = parser.DisposeMethod(buffer, 0, 0);

				if(decryptingObject == null)
					throw new PdfInvalidDataException(ClientSettings.CloneDirectory(486201));

				streamSubType = decryptingObject.ViewCommand(ClientSettings.CloneDirectory(24321), "");

				// Encrypt and ID from this dictionary replace the caller's values.
				if(streamSubType == ClientSettings.CloneDirectory(457832))
				{
					if(decryptingObject[PdfNames.Encrypt] != null)
					{
						encryptObject = decryptingObject[PdfNames.Encrypt];
					}

					if(decryptingObject[PdfNames.ID] != null)
					{
						idObject = decryptingObject[PdfNames.ID];
					}
				}

				string streamFilter = decryptingObject.ViewCommand(ClientSettings.CloneDirectory(439), "");

				// The length comes from CloneDirectory(454103) with default 0.
				streamLength = decryptingObject.ChangeConnection(ClientSettings.CloneDirectory(454103), 0);

				// A length of 0 with an indirect Length, or a filter equal to
				// CloneDirectory(12840), becomes 1, which forces the keyword search below instead
				// of skipping stream handling.
				if(streamLength == 0)
				{
					//stream length is in referenced object
					if (decryptingObject[PdfNames.Length] is PdfCosIndirectReference || streamFilter == ClientSettings.CloneDirectory(12840))
						++streamLength;
				}
			}

			// Saved so a peeked number can be put back.
			long lParaPos = parser.DeployDatabase.Position;
			tokenLength = parser.AddOutline.DeleteNode(buffer, out tokenType);
			// A number right after the dictionary means the object has no stream, so the position
			// is restored and the dictionary returned.
			if(tokenType == 0 && decryptingObject != null)
			{
				parser.DeployDatabase.Position = lParaPos;
				return decryptingObject;
			}

			//read until stream keyword or end of object
			while(tokenType != NodeInfo.nodeAvailable && tokenType != NodeInfo.outputList
				&& tokenType != NodeInfo.urlInstance && tokenType != NodeInfo.childWrapper)
			{
				parser.AddOutline.DeleteNode(buffer, out tokenType);
			}

			// NodeInfo.nodeAvailable marks the stream keyword; the other end tokens leave the
			// object without data.
			if(tokenType == NodeInfo.nodeAvailable)
			{
				// One line ending after the keyword is skipped: a single byte, or a CR followed by
				// LF.
				int mainIndex = dataStream.ReadByte();
				if(mainIndex == '\r')
				{
					//check if next is LF
					mainIndex = dataStream.Peek();
					if(mainIndex == '\n')
					{
						dataStream.ReadByte();
					}
				}

				// Data start, used both for the jump and for measuring the searched length.
				startPosition = dataStream.Position;

				// A length of 0 means the data is neither read nor searched.
				if(streamLength > 0)
				{
					//set position to where stream should end
					//skip the read
					dataStream.Position = startPosition + streamLength;
					// After jumping over the data the next token must be NodeInfo.colorCount;
					// anything else means the stored length is wrong.
					tokenLength = parser.AddOutline.DeleteNode(buffer, out tokenType);

					if(tokenType != NodeInfo.colorCount)
					{
						//scenario : missing or wrong stream length
						//search for keyword endstream or endobj
						dataStream.Position = startPosition;

						byte[] endStreamSequence = { 0x65, 0x6e, 0x64, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6d };
						byte[] endObjectSequence = { 0x65, 0x6e, 0x64, 0x6f, 0x62, 0x6a };
						// The sliding window is the length of endObjectSequence, and only that
						// many leading bytes of each sequence are compared.
						int compareLength = endObjectSequence.Length;

						int bytesRead = dataStream.Read(buffer, 0, compareLength);

						// Slides the window one byte at a time until it matches either sequence or
						// the data ends.
						while(!ComponentTable.Register(buffer, 0, endStreamSequence, 0, compareLength)
							&& !ComponentTable.Register(buffer, 0, endObjectSequence, 0, compareLength))
						{
							mainIndex = dataStream.ReadByte();

							if(mainIndex == -1)
								break;

							// Shifts the window left by one so the new byte goes into the last
							// slot.
							for(int shiftIndex = 0; shiftIndex < compareLength - 1; ++shiftIndex)
							{
								buffer[shiftIndex] = buffer[shiftIndex + 1];
							}

							buffer[compareLength - 1] = (byte)mainIndex;
						}

						// The window has already passed the marker, so its length is taken off;
						// e.g. 100 data bytes give position start + 106, hence length 100.
						streamLength = dataStream.Position - startPosition - compareLength;
					}

					//decrypt xref stm data
					if(streamSubType == ClientSettings.CloneDirectory(457832))
					{
						//copy data
						PdfCosStream returnStream = new PdfCosStream(decryptingObject.UncheckDomain);
						// Raw bytes are copied as found, without decryption.
						byte[] tmpbuffer = new byte[streamLength];
						dataStream.Position = startPosition;
						int bytesCopied = dataStream.Read(tmpbuffer, 0, tmpbuffer.Length);
						PdfBlockStream inStream = new PdfBlockStream();
						inStream.Write(tmpbuffer, 0, tmpbuffer.Length);
						returnStream.InternalStream = inStream;

						// The returned object becomes the stream copy, and the caller reads its
						// dictionary entries the same way.
						decryptingObject = returnStream;
						//look for endstream after the data
						dataStream.Position = startPosition + streamLength;
					}
				}
			}

			return decryptingObject;
		}

		/// <summary>
		/// Builds the catalog wrapper from the cached object of the first trailer's Root reference;
		/// the object is taken from the xref cache as found and not loaded here.
		/// </summary>
		internal void UnregisterActivator()
		{
			//get document catalog
			PdfCosIndirectReference catalogReference = trailerList[0][PdfNames.Root] as PdfCosIndirectReference;
			if(catalogReference != null)
			{
				// Assumes an xref entry exists for the Root number, as PublishActivator creates
				// for each object it finds.
				PdfXrefEntry catalogXref = HideQueue[catalogReference.ObjectNumber];
				// Unlike ExitActivity, the wrapper is not put back into the xref entry, and object
				// numbers and file offset are not copied.
				catalog = new PluginDesigner(catalogXref.ReferencedObject as PdfCosDictionary);
			}
		}
	}
}
