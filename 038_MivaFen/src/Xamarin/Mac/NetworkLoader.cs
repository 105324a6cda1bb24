/*
 * Loads the object structure of a PDF file from a stream. It finds the header and the last
 * cross-reference offset, reads the chain of cross-reference tables or streams into
 * m_encodedManager and their trailers into m_configStore, then resolves objects on demand through
 * PublishDirectory, which caches each parsed object in its table entry. RemoveOutline is the usual
 * entry point, while BuildAddin rebuilds the table by scanning object headers from a given offset.
 * Once the table and a security handler exist, UncheckEmulator must run before any catalog-based
 * method, and DeleteQueue before the page-tree walks, because those read m_contractCatalog and its
 * Pages entry as a dictionary. The page-tree passes fill m_dispatcherDictionary and m_typeTable,
 * which PublishStore and ClosePackage read later.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Holds all parse state for one stream. The methods read and write the shared table, trailer
	/// list, catalog and scratch buffer, so calls on one instance must not overlap.
	/// </summary>
	internal class NetworkLoader
	{
		#region Private Fields

		/// <summary>
		/// Positioned stream over the input. Every read path seeks it before use, so its position
		/// is shared state between methods.
		/// </summary>
		private ProcessManager m_streamParser;

		/// <summary>
		/// Object parser over m_streamParser. ClearMenu sets its handler property, so objects
		/// parsed after that call see the document's security handler.
		/// </summary>
		private EmulatorSettings m_objectReader;

		/// <summary>
		/// Current security handler, passed to every resolution. It starts null and is set by
		/// RemoveOutline, ClearMenu or AddStub; OpenPane treats a TeltanexType instance as needing
		/// no separate decryption pass.
		/// </summary>
		private PdfSecurityHandler m_decryption;

		/// <summary>
		/// Scratch buffer of 5 × 1024 × 1024 = 5242880 bytes shared by every token and object read,
		/// so no two parses may use it at the same time.
		/// </summary>
		private byte[] m_readBuffer = new byte[5242880];

		/// <summary>
		/// Three characters that follow the header token, filled by TogglePage; null until then.
		/// </summary>
		private string m_version;

		/// <summary>
		/// Offset returned by PublishEditor while RemoveOutline runs; stays 0 otherwise.
		/// </summary>
		private long m_lastStartXref = 0;

		/// <summary>
		/// Set once, by the first section CopyImage reads, so m_IsBinary describes only the newest
		/// section.
		/// </summary>
		private bool m_baseVersionSet = false;

		/// <summary>
		/// True when that first section began with a digit and was parsed as a stream, false when
		/// it began with 'x' and was parsed as a table.
		/// </summary>
		private bool m_IsBinary = false;

		/// <summary>
		/// Trailer dictionaries. CopyImage appends them in reading order, newest first, and
		/// BuildAddin inserts at the front, so in both cases index 0 is the trailer that Root, Info
		/// and the security entries are taken from.
		/// </summary>
		private List<PdfCosDictionary> m_configStore = new List<PdfCosDictionary>();

		/// <summary>
		/// Catalog wrapper built by UncheckEmulator or HideRegistry; every method that reads it
		/// assumes one of these ran first.
		/// </summary>
		private QueueType m_contractCatalog;

		/// <summary>
		/// Resolved dictionary under PdfNames.OCProperties, set by DetachQueue; null when the
		/// catalog has none.
		/// </summary>
		private PdfCosDictionary m_provider;

		/// <summary>
		/// Resolved dictionary under PdfNames.AcroForm, set by ExtractFile; null when absent.
		/// </summary>
		private PdfCosDictionary m_identity;

		/// <summary>
		/// Info dictionary set by ReduceSymbol, only when the trailer holds it as an indirect
		/// reference.
		/// </summary>
		private PdfCosDictionaryContainer m_messageProcessor;

		/// <summary>
		/// Cross-reference entries indexed by object number; each entry's ReferencedObject caches
		/// the parsed object. It is grown only through ViewPackage and never shrunk, and
		/// PublishStore may swap it for a temporary copy.
		/// </summary>
		private PdfXrefEntry[] m_encodedManager;

		/// <summary>
		/// Value read from the root page node under SR.ContractHorizontally by DeleteQueue; page
		/// indices are checked against it.
		/// </summary>
		private int m_childStorage;

		/// <summary>
		/// Leaf page nodes as containers, in the order the tree walks reach them; PublishStore
		/// indexes it by page number.
		/// </summary>
		private List<PdfCosDictionaryContainer> m_dispatcherDictionary = new List<PdfCosDictionaryContainer>();

		/// <summary>
		/// OriginalObjectNumber of each leaf in visit order, so ClosePackage can turn an object
		/// number back into a position.
		/// </summary>
		private List<long> m_typeTable = new List<long>();
		#endregion


		#region Constructor

		/// <summary>
		/// Only wires the parser and object reader to the stream; nothing is read until
		/// RemoveOutline or BuildAddin runs.
		/// </summary>
		internal NetworkLoader(Stream dataStream)
		{
			m_streamParser = new ProcessManager(dataStream);
			m_objectReader = new EmulatorSettings(m_streamParser);
		}
		#endregion


		#region Internal Methods

		/// <summary>
		/// Builds the security handler from the encryption dictionary named in the first trailer
		/// and installs it on the object reader. It throws when no trailer was read; when the
		/// trailer has no such entry, m_decryption stays a TeltanexType.
		/// </summary>
		internal void ClearMenu(string userPassword)
		{
			if (m_configStore.Count == 0)
			{
				throw new PdfInvalidDataException(SR.VectorIndice11A);
			}

			PdfCosDictionary encryptDictionary = null;

			// The encryption dictionary itself is resolved with a fresh TeltanexType, because the
			// document handler cannot exist before this dictionary has been read.
			m_decryption = new TeltanexType();

			PdfCosIndirectReference encryptReference = m_configStore[0][SR.ContractInDrag] as PdfCosIndirectReference;
			if (encryptReference != null)
			{
				encryptDictionary = PublishDirectory(encryptReference, m_decryption) as PdfCosDictionary;
			}
			else
			{
				encryptDictionary = m_configStore[0][SR.ContractInDrag] as PdfCosDictionary;
			}

			if (encryptDictionary != null)
			{
				// Resolves every nested reference inside the dictionary now, while the
				// TeltanexType handler is still current, so those objects are cached before the
				// document handler replaces it.
				DetachFile(encryptDictionary, false, true);
				byte[] id = null;

				PdfCosArray idArray = m_configStore[0][SR.ContractVector] as PdfCosArray;
				// Only the first array element is used, and only when the array holds at least
				// two; with fewer, id stays null.
				if (idArray != null && idArray.Length > 1)
				{
					id = (idArray[0] as PdfCosString).BinaryValue;
				}

				m_decryption = PdfStandardSecurityHandler.AddMemory(encryptDictionary, id, userPassword);
				// The reader keeps this handler for objects parsed from here on; objects already
				// cached in the table are returned by PublishDirectory as they were.
				m_objectReader.OrderMenuItem = m_decryption;

			}
		}

		/// <summary>
		/// Checks a password against the encryption dictionary and returns whether it matched. It
		/// returns true without checking when the first trailer has no indirect encryption
		/// reference, and for any encryptionMode other than 1 or 2. Unlike ClearMenu it does not
		/// install the handler on the object reader, and it needs m_configStore to be non-empty.
		/// </summary>
		internal bool AddStub(string userPassword, int encryptionMode)
		{
			bool passwordCorrect = true;

			m_decryption = new TeltanexType();

			PdfCosIndirectReference encyptReference = m_configStore[0][SR.ContractInDrag] as PdfCosIndirectReference;
			if (encyptReference != null)
			{
				PdfCosDictionaryContainer encryptDictionary = PublishDirectory(encyptReference, m_decryption) as PdfCosDictionaryContainer;
				if (encryptDictionary != null)
				{
					DetachFile(encryptDictionary, false, true);
					byte[] id = null;

					PdfCosArray idArray = m_configStore[0][SR.ContractVector] as PdfCosArray;
					if (idArray != null)
					{
						if (idArray.Length > 1)
						{
							id = (idArray[0] as PdfCosString).BinaryValue;
						}
					}

					byte[] hash;
					byte[] vSaltString;
					byte[] kSaltString;
					byte[] U;
					byte[] UE;

					// FreeAddin builds the handler and hands back the computed hash and salt
					// values that the mode-specific check below compares.
					m_decryption = PdfStandardSecurityHandler.FreeAddin(encryptDictionary, id, userPassword, out hash, out vSaltString, out kSaltString,
						out U, out UE);

					// Mode 1 checks with SearchDevice and mode 2 with HideNode, both on the hash
					// and vSaltString returned above.
					switch (encryptionMode)
					{
						case 1:
							passwordCorrect = (m_decryption as PdfStandardSecurityHandler).SearchDevice(hash, vSaltString);
							break;
						case 2:
							passwordCorrect = (m_decryption as PdfStandardSecurityHandler).HideNode(hash, vSaltString);
							break;

					}
				}
			}
			return passwordCorrect;
		}

		/// <summary>
		/// Resolves the catalog from the first trailer's Root reference and throws when the
		/// reference or its dictionary is missing. The QueueType wrapper is stored back in the
		/// table entry, so any later resolution of that number returns the wrapper instead of the
		/// plain container.
		/// </summary>
		internal void UncheckEmulator()
		{
			PdfCosIndirectReference rootReference = m_configStore[0][PdfNames.Root] as PdfCosIndirectReference;
			if (rootReference == null)
			{
				throw new PdfInvalidDataException(SR.VectorIndice11B);
			}

			PdfCosDictionaryContainer rootDictionary = PublishDirectory(rootReference, m_decryption) as PdfCosDictionaryContainer;
			if (rootDictionary == null)
			{
				throw new PdfInvalidDataException(SR.VectorIndice11C);
			}

			m_contractCatalog = new QueueType(rootDictionary);
			// TogglePage carries a container's object number throughout this class, as the 'o'
			// branch of PublishDirectory and DeleteQueue show when they set it, so the wrapper
			// takes over the number, original number and file offset.
			m_contractCatalog.TogglePage = rootDictionary.TogglePage;
			m_contractCatalog.OriginalObjectNumber = rootDictionary.TogglePage;
			m_contractCatalog.FileOffset = rootDictionary.FileOffset;

			m_encodedManager[rootDictionary.TogglePage].ReferencedObject = m_contractCatalog;
		}

		/// <summary>
		/// Loads the optional-content dictionary and, inside its entry under PdfNames.D, the ON,
		/// OFF and Locked arrays, writing each resolved object back over its reference. Any missing
		/// level ends the descent without error.
		/// </summary>
		internal void DetachQueue()
		{
			m_provider = m_contractCatalog[PdfNames.OCProperties] as PdfCosDictionary;
			if (m_provider == null)
			{
				PdfCosIndirectReference ocPropertiesReference = m_contractCatalog[PdfNames.OCProperties] as PdfCosIndirectReference;
				if (ocPropertiesReference != null)
				{
					// The resolved m_provider is kept in the field only; the catalog still holds
					// the reference.
					m_provider = PublishDirectory(ocPropertiesReference, m_decryption) as PdfCosDictionary;
				}
			}

			if (m_provider != null)
			{
				PdfCosDictionary defaultConfigurationDictionary = m_provider[PdfNames.D] as PdfCosDictionary;
				if (defaultConfigurationDictionary == null)
				{
					PdfCosIndirectReference defConfigReference = m_provider[PdfNames.D] as PdfCosIndirectReference;
					if (defConfigReference != null)
					{
						defaultConfigurationDictionary = PublishDirectory(defConfigReference, m_decryption) as PdfCosDictionary;
						if (defaultConfigurationDictionary != null)
						{
							// Writing back means a second call finds a dictionary at the first
							// lookup and skips resolution.
							m_provider[PdfNames.D] = defaultConfigurationDictionary;
						}
					}
				}

				if (defaultConfigurationDictionary != null)
				{

					PdfCosArray onArray = defaultConfigurationDictionary[PdfNames.ON] as PdfCosArray;
					if (onArray == null)
					{
						PdfCosIndirectReference onReference = defaultConfigurationDictionary[PdfNames.ON] as PdfCosIndirectReference;
						if (onReference != null)
						{
							onArray = PublishDirectory(onReference, m_decryption) as PdfCosArray;
							if (onArray != null)
							{
								defaultConfigurationDictionary[PdfNames.ON] = onArray;
							}
						}
					}

					PdfCosArray offArray = defaultConfigurationDictionary[PdfNames.OFF] as PdfCosArray;
					if (offArray == null)
					{
						PdfCosIndirectReference offReference = defaultConfigurationDictionary[PdfNames.OFF] as PdfCosIndirectReference;
						if (offReference != null)
						{
							offArray = PublishDirectory(offReference, m_decryption) as PdfCosArray;
							if (offArray != null)
							{
								defaultConfigurationDictionary[PdfNames.OFF] = offArray;
							}
						}
					}

					PdfCosArray lockedArray = defaultConfigurationDictionary[PdfNames.Locked] as PdfCosArray;
					if (lockedArray == null)
					{
						PdfCosIndirectReference lockedReference = defaultConfigurationDictionary[PdfNames.Locked] as PdfCosIndirectReference;
						if (lockedReference != null)
						{
							lockedArray = PublishDirectory(lockedReference, m_decryption) as PdfCosArray;
							if (lockedArray != null)
							{
								defaultConfigurationDictionary[PdfNames.Locked] = lockedArray;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Loads the form dictionary, its PdfNames.DR dictionary and that one's font dictionary,
		/// writing each resolved object back in place, then resolves every reference under the font
		/// dictionary. The form dictionary itself stays referenced from the catalog.
		/// </summary>
		internal void ExtractFile()
		{
			m_identity = m_contractCatalog[PdfNames.AcroForm] as PdfCosDictionary;
			if (m_identity == null)
			{
				PdfCosIndirectReference acroFormReference = m_contractCatalog[PdfNames.AcroForm] as PdfCosIndirectReference;
				if (acroFormReference != null)
				{
					m_identity = PublishDirectory(acroFormReference, m_decryption) as PdfCosDictionary;
				}
			}

			if (m_identity != null)
			{
				PdfCosDictionary resourceDictionary = m_identity[PdfNames.DR] as PdfCosDictionary;
				if (resourceDictionary == null)
				{
					PdfCosIndirectReference resourceDictionaryReference = m_identity[PdfNames.DR] as PdfCosIndirectReference;
					if (resourceDictionaryReference != null)
					{
						resourceDictionary = PublishDirectory(resourceDictionaryReference, m_decryption) as PdfCosDictionary;
						if (resourceDictionary != null)
						{
							m_identity[PdfNames.DR] = resourceDictionary;
						}
					}
				}

				if (resourceDictionary != null)
				{
					PdfCosDictionary fontDictionary = resourceDictionary[PdfNames.Font] as PdfCosDictionary;
					if (fontDictionary == null)
					{
						PdfCosIndirectReference fontDictionaryReference = resourceDictionary[PdfNames.Font] as PdfCosIndirectReference;
						if (fontDictionaryReference != null)
						{
							fontDictionary = PublishDirectory(fontDictionaryReference, m_decryption) as PdfCosDictionary;
							if (fontDictionary != null)
							{
								resourceDictionary[PdfNames.Font] = fontDictionary;
							}
						}
					}
					if (fontDictionary != null)
					{
						// With false, containers keep their object numbers; with true,
						// PublishDirectory is called with load enabled.
						DetachFile(fontDictionary, false, true);
					}
				}
			}
		}

		/// <summary>
		/// A direct Info dictionary in the trailer is ignored; m_messageProcessor is set only from
		/// a reference that resolves to a container.
		/// </summary>
		internal void ReduceSymbol()
		{
			PdfCosIndirectReference infoReference = m_configStore[0][PdfNames.Info] as PdfCosIndirectReference;
			if (infoReference != null)
			{ 
				m_messageProcessor = PublishDirectory(infoReference, m_decryption) as PdfCosDictionaryContainer;
			}
		}

		/// <summary>
		/// Runs two passes over the page tree: UnregisterOptions links parents and resolves kids,
		/// then the leaf list is cleared, so it ends up holding only what OpenTreeNode registers.
		/// Pages must already be a dictionary, which DeleteQueue arranges.
		/// </summary>
		internal void UnregisterAddin()
		{
			PdfCosDictionary rootPagesDictionary = m_contractCatalog[PdfNames.Pages] as PdfCosDictionary;
			UnregisterOptions(rootPagesDictionary);
			m_dispatcherDictionary.Clear();
			OpenTreeNode(rootPagesDictionary);

		}

		/// <summary>
		/// Replaces the catalog's Pages reference with a resolved container, resolves an indirect
		/// PdfNames.Count, and stores the value under SR.ContractHorizontally in m_childStorage.
		/// Throws when Pages is not a reference or does not resolve to a dictionary or container.
		/// </summary>
		internal PdfCosDictionary DeleteQueue()
		{
			PdfCosIndirectReference rootPagesReference = m_contractCatalog[PdfNames.Pages] as PdfCosIndirectReference;
			if (rootPagesReference == null)
			{
				throw new PdfInvalidDataException(SR.VectorIndice11D);
			}

			PdfCosDictionaryContainer rootPagesDictionary = null;
			PdfCosObject spareCapacity = PublishDirectory(rootPagesReference, m_decryption);
			if (spareCapacity == null || (spareCapacity.Type != PdfCosObjectType.Dictionary &&
				spareCapacity.Type != PdfCosObjectType.Cos))
			{
				throw new PdfInvalidDataException(SR.VectorIndice11E);
			}

			// A plain dictionary is wrapped so that the node carries the object number taken from
			// the reference; a container already carries it.
			if (spareCapacity.Type == PdfCosObjectType.Dictionary)
			{
				rootPagesDictionary = new PdfCosDictionaryContainer(spareCapacity as PdfCosDictionary);
				rootPagesDictionary.TogglePage = rootPagesReference.ObjectNumber;
				rootPagesDictionary.OriginalObjectNumber = rootPagesReference.ObjectNumber;
			}
			else
			{
				rootPagesDictionary = spareCapacity as PdfCosDictionaryContainer;
			}

			m_contractCatalog[PdfNames.Pages] = rootPagesDictionary;


			if (rootPagesDictionary[PdfNames.Count] != null && rootPagesDictionary[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
			{
				PdfCosObject localNumer = PublishDirectory(rootPagesDictionary[PdfNames.Count] as PdfCosIndirectReference, m_decryption);
				rootPagesDictionary[PdfNames.Count] = localNumer;
			}

			// Read with default 0, so a tree without that entry makes every page index fail the
			// checks in ConnectDialog, IncreaseStore and UnregisterDatabase.
			m_childStorage = rootPagesDictionary.CloneActivity(SR.ContractHorizontally, 0);


			return rootPagesDictionary;
		}

		/// <summary>
		/// Recursive pass that sets each kid's Parent to the node object itself and resolves
		/// indirect kids in place. The node is marked with SR.CheckCombo on entry, and a node
		/// already carrying the mark returns at once, which stops cycles in malformed trees;
		/// ConnectDialog(SR.CheckCombo) is called on the way out.
		/// </summary>
		private void UnregisterOptions(PdfCosDictionary optionNode)
		{
			if (optionNode[SR.CheckCombo] != null)
			{
				return;
			}

			optionNode[SR.CheckCombo] = PdfCosNull.UpdateBookmark;

			PdfCosArray kids = optionNode[PdfNames.Kids] as PdfCosArray;
			if (kids == null)
			{
				PdfCosIndirectReference kidsReference = optionNode[PdfNames.Kids] as PdfCosIndirectReference;
				if (kidsReference != null)
				{
					kids = PublishDirectory(kidsReference, m_decryption) as PdfCosArray;
				}
			}
			int count = optionNode.CloneActivity(SR.ContractHorizontally, 0);


			if (kids != null)
			{
				// Compares the kid count with the number stored under SR.ContractHorizontally.
				// When they differ, for example 2 kids with a stored 5, each indirect kid is
				// resolved and descended into. When they match, for example 3 and 3, the kids are
				// taken as leaves: only kids that are already dictionaries get a Parent and are
				// added to m_dispatcherDictionary, and indirect ones are skipped.
				if (kids.Length != count)
				{
					for (int i = 0; i < kids.Length; ++i)
					{
						PdfCosIndirectReference kidReference = kids[i] as PdfCosIndirectReference;
						if (kidReference != null)
						{
							PdfCosDictionary kid = PublishDirectory(kidReference, m_decryption) as PdfCosDictionary;
							if (kid != null)
							{
								kid[PdfNames.Parent] = optionNode;
								kids[i] = kid;
								UnregisterOptions(kid);
							}
						}

					}
					kids.FreeAddin = false;
				}
				else
				{
					for (int i = 0; i < kids.Length; ++i)
					{
						PdfCosDictionary kid = kids[i] as PdfCosDictionary;
						if (kid != null)
						{
							kid[PdfNames.Parent] = optionNode;

							// convert to dictionary container
							PdfCosDictionaryContainer container = kid as PdfCosDictionaryContainer;
							if (container == null)
							{
								container = new PdfCosDictionaryContainer(kid);
							}

							m_dispatcherDictionary.Add(container);
						}
					}
				}
			}

			optionNode.ConnectDialog(SR.CheckCombo);
			optionNode.FreeAddin = false;
		}

		/// <summary>
		/// Recursive pass that resolves Kids and Parent, replaces resolved kids in place and
		/// registers every node without kids as a leaf in m_dispatcherDictionary and m_typeTable,
		/// in depth-first order. It uses the same SR.CheckCombo marker as UnregisterOptions, so a
		/// node already marked on entry is skipped.
		/// </summary>
		internal void OpenTreeNode(PdfCosDictionary optionNode)
		{
			if (optionNode[SR.CheckCombo] != null)
			{
				return;
			}

			bool leaf = false;


			optionNode[SR.CheckCombo] = PdfCosNull.UpdateBookmark;

			PdfCosArray kids = optionNode[PdfNames.Kids] as PdfCosArray;
			if (kids == null)
			{
				PdfCosIndirectReference kidsReference = optionNode[PdfNames.Kids] as PdfCosIndirectReference;
				if (kidsReference != null)
				{
					kids = PublishDirectory(kidsReference, m_decryption) as PdfCosArray;
				}
			}

			PdfCosIndirectReference parentReference = optionNode[PdfNames.Parent] as PdfCosIndirectReference;
			if (parentReference != null)
			{
				// Resolved before the children are visited, so the count walk below can follow
				// Parent links as objects.
				optionNode[PdfNames.Parent] = PublishDirectory(parentReference, m_decryption);
			}

			if (kids != null)
			{
				for (int i = 0; i < kids.Length; ++i)
				{
					PdfCosDictionary kid = kids[i] as PdfCosDictionary;
					if (kid == null)
					{
						PdfCosIndirectReference kidReference = kids[i] as PdfCosIndirectReference;
						if (kidReference != null)
						{
							kid = PublishDirectory(kidReference, m_decryption) as PdfCosDictionary;
						}
					}

					if (kid != null)
					{
						kids[i] = kid;
						OpenTreeNode(kid);
					}
					else
					{
						// A kid that cannot be resolved is dropped from the array; stepping i back
						// makes the loop visit the element that moved into slot i.
						kids.RemoveAt(i);
						--i;
						// update count.

						PdfCosDictionary cPage = optionNode;
						// Walks from this node up through its ancestors and lowers each nonzero
						// PdfNames.Count by one, so the counts match the shortened array. Example:
						// this node at 4 and its parent at 10 become 3 and 9; a count of 0 or a
						// missing count is left alone.
						PdfCosDictionary parentPage = optionNode;

						while (cPage != null)
						{
							int count = cPage.CloneActivity(PdfNames.Count, 0);
							if (count != 0)
							{
								--count;
								cPage[PdfNames.Count] = new PdfCosNumber(count);
							}

							parentPage = cPage[PdfNames.Parent] as PdfCosDictionary;

							if (parentPage == null)
							{
								PdfCosIndirectReference parentReferenceLocal = cPage[PdfNames.Parent] as PdfCosIndirectReference;
								if (parentReferenceLocal != null)
								{
									parentPage = PublishDirectory(parentReferenceLocal, m_decryption) as PdfCosDictionary;
								}
							}

							cPage = parentPage;
						}
					}
				}

				kids.FreeAddin = false;
			}
			else
			{
				// A leaf that is not yet a container is wrapped, and the wrapper replaces the node
				// in its parent's Kids array only when the parent is a container that lists it;
				// only then is leaf set true.
				PdfCosDictionaryContainer container = optionNode as PdfCosDictionaryContainer;
				if (container == null)
				{
					container = new PdfCosDictionaryContainer(optionNode);

					PdfCosDictionaryContainer parentContainer = container[PdfNames.Parent] as PdfCosDictionaryContainer;
					if (parentContainer != null)
					{
						PdfCosArray kidArray = parentContainer[PdfNames.Kids] as PdfCosArray;

						if (kidArray != null)
						{
							int index = kidArray.IndexOf(optionNode);

							if (index != -1)
							{
								kidArray[index] = container;
								container.ConnectDialog(SR.CheckCombo);
								leaf = true;
							}
						}

					}
				}

				// Every leaf is registered whether or not its parent was updated, so
				// m_dispatcherDictionary and m_typeTable grow in step, one element per leaf.
				m_dispatcherDictionary.Add(container);

				if (container != null)
				{
					m_typeTable.Add(container.OriginalObjectNumber);
				}
			}

			optionNode.ConnectDialog(SR.CheckCombo);
			// The original node, not the wrapper, receives the flag, and it ends true only for a
			// node that was freshly wrapped and swapped into its parent.
			optionNode.FreeAddin = leaf;

		}

		/// <summary>
		/// Starts the leaf-number pass at the catalog's Pages dictionary.
		/// </summary>
		internal void ReplaceBitmap()
		{
			PdfCosDictionary rootPagesDictionary = m_contractCatalog[PdfNames.Pages] as PdfCosDictionary;
			ReplaceBitmap(rootPagesDictionary);
		}

		/// <summary>
		/// Same marking as OpenTreeNode at this level, but resolved kids are handed to
		/// OpenTreeNode, so below this node the full registration pass runs. When this node itself
		/// has no kids, it must already be a PdfCosDictionaryContainer, because its
		/// OriginalObjectNumber is read through that cast, and nothing is added to
		/// m_dispatcherDictionary.
		/// </summary>
		private void ReplaceBitmap(PdfCosDictionary optionNode)
		{
			if (optionNode[SR.CheckCombo] != null)
			{
				return;
			}

			optionNode[SR.CheckCombo] = PdfCosNull.UpdateBookmark;

			PdfCosArray kids = optionNode[PdfNames.Kids] as PdfCosArray;
			if (kids == null)
			{
				PdfCosIndirectReference kidsReference = optionNode[PdfNames.Kids] as PdfCosIndirectReference;
				if (kidsReference != null)
				{
					kids = PublishDirectory(kidsReference, m_decryption) as PdfCosArray;
				}
			}

			if (kids != null)
			{
				for (int i = 0; i < kids.Length; ++i)
				{
					PdfCosDictionary kid = kids[i] as PdfCosDictionary;
					if (kid == null)
					{
						PdfCosIndirectReference kidReference = kids[i] as PdfCosIndirectReference;
						if (kidReference != null)
						{
							kid = PublishDirectory(kidReference, m_decryption) as PdfCosDictionary;
						}
					}

					if (kid != null)
					{
						kids[i] = kid;
						OpenTreeNode(kid);
					}
				}

				kids.FreeAddin = false;
			}
			else
			{
				m_typeTable.Add((optionNode as PdfCosDictionaryContainer).OriginalObjectNumber);
			}

			optionNode.ConnectDialog(SR.CheckCombo);
			optionNode.FreeAddin = false;
		}

		/// <summary>
		/// Loads every table entry that has no cached object yet: 'n' entries are parsed at their
		/// offset, 'o' entries are filled by unpacking the object stream whose number they store,
		/// and 'f' entries get the null object. Unlike PublishCommand it handles missing stream
		/// data at once, entry by entry.
		/// </summary>
		internal void SavePane()
		{
			for (int i = 0; i < m_encodedManager.Length; i++)
			{
				if (m_encodedManager[i] != null && m_encodedManager[i].ReferencedObject == null)
				{
					switch (m_encodedManager[i].Type)
					{
						case 'n':
							{
								m_streamParser.Seek(m_encodedManager[i].Offset, SeekOrigin.Begin);
								m_encodedManager[i].ReferencedObject = m_objectReader.RebuildSolution(m_readBuffer, true, "");

								PdfCosStream cosStream = m_encodedManager[i].ReferencedObject as PdfCosStream;
								if (cosStream == null)
								{
									continue;
								}

								// Only streams whose data start is known but whose data was not
								// read need work here; their length must come from an indirect
								// Length object, and a stream with a direct Length is left as
								// parsed.
								if (cosStream.ChangePlugin > 0 &&
									cosStream.InternalStream == null)
								{

									PdfCosIndirectReference fileReference = cosStream[PdfNames.Length] as PdfCosIndirectReference;
									if (fileReference == null)
									{
										continue;
									}

									PdfCosNumber numberToken = PublishDirectory(fileReference, m_decryption) as PdfCosNumber;

									// Fallback length for a damaged file: PdfNames.Width ×
									// PdfNames.Height × 3, so 100 × 50 gives 15000 bytes; with
									// either entry missing the product is 0.
									if (numberToken == null)
									{
										// length not found, this may happen in case of damaged document. 
										int width = cosStream.CloneActivity(PdfNames.Width, 0);
										int height = cosStream.CloneActivity(PdfNames.Height, 0);

										numberToken = new PdfCosNumber(width * height * 3);
									}

									if (numberToken == null)
									{
										continue;
									}

									m_streamParser.Seek(cosStream.ChangePlugin, SeekOrigin.Begin);

									// The data is read from ChangePlugin with the stream's object
									// and generation numbers and the current handler.
									int count = (int)numberToken.Value;
									cosStream.InternalStream = m_objectReader.DisableComponent(count, (int)cosStream.TogglePage, (int)cosStream.SequenceNumber, m_decryption, m_readBuffer);

								}

							}
							break;
						case 'o':
							{
								// For type 'o' the Offset field holds the number of the object
								// stream, which is resolved as a reference with generation 0.
								PdfCosIndirectReference fileReference = new PdfCosIndirectReference((int)m_encodedManager[i].Offset, 0);

								PdfCosStream cosStream = PublishDirectory(fileReference, m_decryption) as PdfCosStream;
								if (cosStream == null)
								{
									continue;
								}

								// SortBookmark parses the members of that object stream and stores
								// each in its own table entry, but only where that entry points at
								// this object stream.
								SortBookmark(cosStream, i);
							}
							break;
						case 'f':
							m_encodedManager[i].ReferencedObject = PdfCosNull.UpdateBookmark;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Same load-everything pass as SavePane, but 'n' streams whose data is missing or empty
		/// are gathered in dict, keyed by table index, and read together at the end by OpenPane,
		/// which sizes them from neighbouring offsets instead of relying on Length alone.
		/// </summary>
		internal void PublishCommand()
		{
			Dictionary<int, PdfCosStream> dict = new Dictionary<int, PdfCosStream>();


			for (int i = 0; i < m_encodedManager.Length; i++)
			{
				if (m_encodedManager[i] != null)
				{
					if (m_encodedManager[i].ReferencedObject == null)
					{
						switch (m_encodedManager[i].Type)
						{
							case 'n':
								{
									m_streamParser.Seek(m_encodedManager[i].Offset, SeekOrigin.Begin);
									m_encodedManager[i].ReferencedObject = m_objectReader.RebuildSolution(m_readBuffer, true, "");

									PdfCosStream cosStream = m_encodedManager[i].ReferencedObject as PdfCosStream;
									// Skipped when the object is not a stream or has no data
									// start; a stream with non-empty data is already complete.
									if (cosStream == null || cosStream.ChangePlugin <= 0)
									{
										continue;
									}

									if (cosStream.InternalStream != null)
									{
										if (cosStream.InternalStream.Length != 0)
										{
											continue;
										}
									}
									dict[i] = cosStream;

								}
								break;
							case 'o':
								{
									PdfCosIndirectReference fileReference = new PdfCosIndirectReference((int)m_encodedManager[i].Offset, 0);

									PdfCosStream cosStream = PublishDirectory(fileReference, m_decryption) as PdfCosStream;
									if (cosStream == null)
									{
										continue;
									}

									// An object stream needs its data before SortBookmark can
									// unpack it, so a missing body is read here using an indirect
									// Length.
									if (cosStream.InternalStream == null)
									{
										PdfCosIndirectReference fileRef = cosStream[PdfNames.Length] as PdfCosIndirectReference;
										if (fileRef != null)
										{

											PdfCosNumber numberToken = PublishDirectory(fileRef, m_decryption) as PdfCosNumber;

											if (numberToken != null)
											{
												m_streamParser.Seek(cosStream.ChangePlugin, SeekOrigin.Begin);

												int count = (int)numberToken.Value;
												cosStream.InternalStream = m_objectReader.DisableComponent(count, (int)cosStream.TogglePage, (int)cosStream.SequenceNumber, m_decryption, m_readBuffer);
												dict.Remove((int)cosStream.OriginalObjectNumber);
											}
										}
									}

									// An object stream whose data still could not be read is
									// skipped, which leaves its members unloaded.
									if (cosStream.InternalStream == null)
									{
										continue;
									}

									SortBookmark(cosStream, i);

								}
								break;
							case 'f':
								m_encodedManager[i].ReferencedObject = PdfCosNull.UpdateBookmark;
								break;
							default:
								break;
						}
					}
				}
			}

			if (dict.Count > 0)
			{
				OpenPane(dict);
			}
		}

		/// <summary>
		/// Reads the data of each collected stream, choosing a length from the declared Length and
		/// from the gap up to the next table offset. The sorted offsets are built once for all
		/// streams.
		/// </summary>
		private void OpenPane(Dictionary<int, PdfCosStream> dict)
		{
			long[] orderedOffsets = SearchDatabase();
			foreach (var it in dict)
			{
				PdfCosStream cosStream = it.Value;

				// String entry under SR.ContractEnglish; when it equals SR.TagInsidePane, a length
				// taken from the gap is read through the handler directly, without the marker
				// search below.
				string type = cosStream.SaveTeltanex(SR.ContractEnglish, "");
				PdfCosNumber numberToken = null;

				PdfCosIndirectReference fileReference = cosStream[PdfNames.Length] as PdfCosIndirectReference;
				if (fileReference != null)
				{
					numberToken = PublishDirectory(fileReference, m_decryption) as PdfCosNumber;
				}
				else
				{
					numberToken = cosStream[PdfNames.Length] as PdfCosNumber;
				}

				// A missing or unresolvable Length counts as 0, which leaves the choice to the
				// gap.
				if (numberToken == null)
				{
					numberToken = new PdfCosNumber(0);
				}

				bool lengthNotFound = false;

				m_streamParser.Seek(cosStream.ChangePlugin, SeekOrigin.Begin);

				int length = (int)numberToken.Value;

				int rightLength = 0;

				long currentOffset = m_encodedManager[it.Key].Offset;

				// Finds the first slot equal to this entry's offset; the loop then steps past all
				// equal values, so orderedOffsets[idx] is the next larger offset. Example: offsets
				// [0, 0, 15, 120, 400] and current 120 give idx 3, then 4, so the gap is 400 minus
				// the data start; for 400 itself the gap runs to the end of the file.
				int idx = Array.IndexOf(orderedOffsets, currentOffset);

				// An offset not found in the list leaves rightLength at 0, and the subtraction
				// below makes it negative, so only a positive declared length is read; otherwise
				// the stream ends up empty.
				if (idx != -1)
				{
					for (; idx < orderedOffsets.Length && orderedOffsets[idx] == currentOffset; ++idx)
					{
					}

					if (idx == orderedOffsets.Length)
					{
						rightLength = (int)(m_objectReader.IncreaseDevice.Length - cosStream.ChangePlugin);
					}
					else
					{
						rightLength = (int)(orderedOffsets[idx] - cosStream.ChangePlugin);
					}

					// With no usable declared length the gap becomes the length and lengthNotFound
					// is set.
					if (length == 0)
					{
						length = rightLength;
						lengthNotFound = true;
					}
				}

				bool useRightLength = (type != SR.TagInsidePane) & lengthNotFound;

				if (length > 0)
				{
					// The gap is shortened by the length of SR.VectorVisualate before comparing.
					// If it still exceeds the declared length by more than 8 bytes, the declared
					// length is taken as too short: a declared 100 with a shortened gap of 300
					// reads 300 bytes and trims afterwards.
					rightLength -= SR.VectorVisualate.Length;

					if (rightLength > length + 8)
					{
						useRightLength = true;
						length = rightLength;
					}

					// A shortened gap of exactly 0 means no bytes belong to the stream, which then
					// gets an empty block stream.
					if (rightLength != 0)
					{
						if (useRightLength)
						{
							// Read without decryption, because this byte range may run past the
							// real data; the end marker must be found in the raw bytes, and
							// decryption runs only after trimming.
							cosStream.InternalStream = m_objectReader.DisableComponent(length, (int)cosStream.TogglePage, (int)cosStream.SequenceNumber, new TeltanexType(), m_readBuffer);

							byte[] endstream = { 0x65, 0x6e, 0x64, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6d };
							byte[] endstreamT = new byte[endstream.Length];
							if (cosStream.InternalStream.Length > endstream.Length)
							{
								// Scans backward from the last position where the nine-byte marker
								// can start, stopping above position 0. A hit at idx1 truncates
								// the data there, dropping the marker and everything after it.
								long idx1 = cosStream.InternalStream.Length - endstream.Length;

								for (; idx1 > 0; idx1--)
								{
									cosStream.InternalStream.Position = idx1;
									cosStream.InternalStream.Read(endstreamT, 0, endstreamT.Length);
									if (WindowLayout.UpdateSelection(endstream, 0, endstreamT, 0, endstream.Length))
									{
										break;
									}
								}

								if (idx1 > 0)
								{
									cosStream.InternalStream.SetLength(idx1);
								}
								else if (cosStream.InternalStream.Length <= SR.VectorVisualate.Length + 9 + 2 + 2)
								{
									// No marker found: a stream no longer than
									// SR.VectorVisualate's length plus 9 + 2 + 2 = 13 bytes is
									// emptied, and a longer one is kept whole.
									cosStream.InternalStream.SetLength(0);
								}
							}
							else
							{
								// Data no longer than the marker itself cannot contain it and is
								// emptied.
								cosStream.InternalStream.SetLength(0);
							}


							// Decrypts the trimmed bytes only when the document has a handler
							// other than TeltanexType, using this object's number and generation.
							if (cosStream.InternalStream.Length > 0 && !(m_decryption is TeltanexType))
							{
								cosStream.InternalStream = m_decryption.OpenTreeNode(cosStream.InternalStream, (int)cosStream.TogglePage, (int)cosStream.SequenceNumber) as PdfStream;
							}
						}
						else
						{
							// Declared length kept: the data is read through the current handler
							// directly.
							cosStream.InternalStream = m_objectReader.DisableComponent(length, (int)cosStream.TogglePage, (int)cosStream.SequenceNumber, m_decryption, m_readBuffer);
						}

					}
					else
					{
						cosStream.InternalStream = new PdfBlockStream();
					}
				}
				else
				{
					cosStream.InternalStream = new PdfBlockStream();
				}
			}
		}

		/// <summary>
		/// Returns every slot's Offset sorted ascending; empty slots contribute 0, so the array
		/// always has one element per slot and equal values sit side by side for OpenPane's skip
		/// loop.
		/// </summary>
		private long[] SearchDatabase()
		{
			long[] orderedOffsets = new long[m_encodedManager.Length];
			for (int i = 0; i < m_encodedManager.Length; ++i)
			{
				if (m_encodedManager[i] != null)
				{
					orderedOffsets[i] = m_encodedManager[i].Offset;
				}
			}

			Array.Sort(orderedOffsets);

			return orderedOffsets;
		}


		/// <summary>
		/// Resolves the value under key, looking first in the catalog and then in the Names
		/// dictionary, writes the resolved value back into whichever dictionary held it, and
		/// resolves everything below it when it is a dictionary, container or array. A key found in
		/// neither place does nothing.
		/// </summary>
		internal void RemoveView(string key)
		{
			PdfCosDictionary currentDict = m_contractCatalog;

			PdfCosObject value = currentDict[key];
			if (value == null)
			{
				PdfCosDictionary namesDictionary = currentDict[PdfNames.Names] as PdfCosDictionary;
				if (namesDictionary == null)
				{
					PdfCosIndirectReference namesDictionaryReference = m_contractCatalog[PdfNames.Names] as PdfCosIndirectReference;
					if (namesDictionaryReference != null)
					{
						namesDictionary = PublishDirectory(namesDictionaryReference, m_decryption) as PdfCosDictionary;
						if (namesDictionary != null)
						{
							// The resolved Names dictionary replaces its reference in the catalog,
							// so Exit, DisconnectClient and AllocateClient find it already loaded.
							m_contractCatalog[PdfNames.Names] = namesDictionary;
						}
					}
				}

				if (namesDictionary != null)
				{
					currentDict = namesDictionary;
					value = currentDict[key];
				}
			}

			if (value != null && value.Type == PdfCosObjectType.IndirectReference)
			{
				value = PublishDirectory(value as PdfCosIndirectReference, m_decryption);
			}

			if (value != null)
			{
				currentDict[key] = value;
				if (value.Type == PdfCosObjectType.Cos || value.Type == PdfCosObjectType.Dictionary ||
					value.Type == PdfCosObjectType.Array)
				{
					DetachFile(value, false, true);
				}
			}
		}

		/// <summary>
		/// Links the page tree's parents first, then loads the outline tree and resolves it
		/// completely with removeIndrectRef true, so every container reached has its TogglePage
		/// reset to 0. Returns null when the catalog has no outlines.
		/// </summary>
		internal PdfCosDictionary CloseDialog()
		{
			// Pages must already be a dictionary here, as DeleteQueue leaves it.
			UnregisterOptions(m_contractCatalog[PdfNames.Pages] as PdfCosDictionary);
			PdfCosDictionary outlinesDictionary = m_contractCatalog[PdfNames.Outlines] as PdfCosDictionary;
			if (outlinesDictionary == null)
			{
				PdfCosIndirectReference outlinesDictionaryReference = m_contractCatalog[PdfNames.Outlines] as PdfCosIndirectReference;
				if (outlinesDictionaryReference != null)
				{
					outlinesDictionary = PublishDirectory(outlinesDictionaryReference, m_decryption) as PdfCosDictionary;
				}
			}

			if (outlinesDictionary != null)
			{
				DetachFile(outlinesDictionary, true, true);
			}
			return outlinesDictionary;
		}

		/// <summary>
		/// Loads the Names dictionary and its JavaScript entry, writes both back as direct objects
		/// and resolves the JavaScript tree fully, resetting the TogglePage of every container in
		/// it.
		/// </summary>
		internal void Exit()
		{
			PdfCosDictionary namesDictionary = m_contractCatalog[PdfNames.Names] as PdfCosDictionary;
			if (namesDictionary == null)
			{
				PdfCosIndirectReference namesDictionaryReference = m_contractCatalog[PdfNames.Names] as PdfCosIndirectReference;
				if (namesDictionaryReference != null)
				{
					namesDictionary = PublishDirectory(namesDictionaryReference, m_decryption) as PdfCosDictionary;
					if (namesDictionary != null)
					{
						m_contractCatalog[PdfNames.Names] = namesDictionary;
					}
				}
			}

			if (namesDictionary != null)
			{
				PdfCosDictionary javaScriptDictionary = namesDictionary[PdfNames.JavaScript] as PdfCosDictionary;
				if (javaScriptDictionary == null)
				{
					PdfCosIndirectReference javaScriptDictionaryReference = namesDictionary[PdfNames.JavaScript] as PdfCosIndirectReference;
					if (javaScriptDictionaryReference != null)
					{
						javaScriptDictionary = PublishDirectory(javaScriptDictionaryReference, m_decryption) as PdfCosDictionary;
					}
				}

				if (javaScriptDictionary != null)
				{
					namesDictionary[PdfNames.JavaScript] = javaScriptDictionary;
					DetachFile(javaScriptDictionary, true, true);
				}
			}
		}

		/// <summary>
		/// Same pattern for embedded files; deep is passed through DetachFile to PublishDirectory
		/// as its load argument.
		/// </summary>
		internal void DisconnectClient(bool deep)
		{
			PdfCosDictionary namesDictionary = m_contractCatalog[PdfNames.Names] as PdfCosDictionary;
			if (namesDictionary == null)
			{
				PdfCosIndirectReference namesDictionaryReference = m_contractCatalog[PdfNames.Names] as PdfCosIndirectReference;
				if (namesDictionaryReference != null)
				{
					namesDictionary = PublishDirectory(namesDictionaryReference, m_decryption) as PdfCosDictionary;
					if (namesDictionary != null)
					{
						m_contractCatalog[PdfNames.Names] = namesDictionary;
					}
				}
			}

			if (namesDictionary != null)
			{
				PdfCosDictionary filesDictionary = namesDictionary[PdfNames.EmbeddedFiles] as PdfCosDictionary;
				if (filesDictionary == null)
				{
					PdfCosIndirectReference filesDictionaryReference = namesDictionary[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
					if (filesDictionaryReference != null)
					{
						filesDictionary = PublishDirectory(filesDictionaryReference, m_decryption) as PdfCosDictionary;
					}
				}

				if (filesDictionary != null)
				{
					namesDictionary[PdfNames.EmbeddedFiles] = filesDictionary;
					DetachFile(filesDictionary, true, deep);
				}
			}
		}

		/// <summary>
		/// Same pattern for the named destinations tree, always resolved with load enabled.
		/// </summary>
		internal void AllocateClient()
		{
			PdfCosDictionary namesDictionary = m_contractCatalog[PdfNames.Names] as PdfCosDictionary;
			if (namesDictionary == null)
			{
				PdfCosIndirectReference namesDictionaryReference = m_contractCatalog[PdfNames.Names] as PdfCosIndirectReference;
				if (namesDictionaryReference != null)
				{
					namesDictionary = PublishDirectory(namesDictionaryReference, m_decryption) as PdfCosDictionary;
					if (namesDictionary != null)
					{
						m_contractCatalog[PdfNames.Names] = namesDictionary;
					}
				}
			}

			if (namesDictionary != null)
			{
				PdfCosDictionary destsDictionary = namesDictionary[PdfNames.Dests] as PdfCosDictionary;
				if (destsDictionary == null)
				{
					PdfCosIndirectReference destsDictionaryReference = namesDictionary[PdfNames.Dests] as PdfCosIndirectReference;
					if (destsDictionaryReference != null)
					{
						destsDictionary = PublishDirectory(destsDictionaryReference, m_decryption) as PdfCosDictionary;
					}
				}

				if (destsDictionary != null)
				{
					namesDictionary[PdfNames.Dests] = destsDictionary;
					DetachFile(destsDictionary, true, true);
				}
			}
		}

		/// <summary>
		/// Returns the page dictionary at pageIndex with its direct entries resolved one level,
		/// after checking the index against m_childStorage. Keys yields an array, as DetachFile's
		/// use of it shows, so values can be replaced inside the loop.
		/// </summary>
		internal PdfCosDictionary IncreaseStore(int pageIndex, bool deep, bool removeNonpublicEntries)
		{
			if (pageIndex < 0 || pageIndex >= m_childStorage)
			{
				throw new ArgumentOutOfRangeException(SR.VectorIndice10F);
			}

			PdfCosDictionary result = ConnectDialog(pageIndex);

			foreach (string key in result.Keys)
			{
				if (key == PdfNames.Annots)
				{
					// Annotations are resolved completely only when deep is set; otherwise they
					// stay as they are.
					if (!deep)
					{
						continue;
					}
					DetachFile(result[PdfNames.Annots], false, true);
				}
				else if (key == PdfNames.Contents)
				{
					// Contents is rewritten only with removeNonpublicEntries and only when it is a
					// reference.
					if (!removeNonpublicEntries)
					{
						continue;
					}

					PdfCosObject contentObject = result[PdfNames.Contents];
					if (contentObject.Type != PdfCosObjectType.IndirectReference)
					{
						continue;

					}

					// keep indirect reference
					PdfCosIndirectReference reference = contentObject as PdfCosIndirectReference;
					long number = reference.ObjectNumber;

					contentObject = PublishDirectory(reference, m_decryption);

					// When the resolved object is a container (type Cos), it is replaced by a new
					// one-element array that still holds the original reference, so the output
					// keeps pointing at that object number. Clearing the table cache makes the
					// next resolution of that number parse it again instead of returning this
					// instance.
					if (contentObject.Type == PdfCosObjectType.Cos)
					{

						m_encodedManager[number].ReferencedObject = null;


						PdfCosArray contentArray = new PdfCosArray();

						contentArray.Add(reference);
						result[PdfNames.Contents] = contentArray;
					}
					else if (contentObject.Type == PdfCosObjectType.Array)
					{
						// An array of contents replaces the reference directly, and its cache slot
						// is cleared the same way.
						m_encodedManager[number].ReferencedObject = null;
						result[PdfNames.Contents] = contentObject;
					}
				}
				else if (key == PdfNames.Resources)
				{
					// Resources is resolved and each of its six listed categories is resolved one
					// level; references deeper down remain. A non-null resource is expected to be
					// a dictionary.
					PdfCosObject resource = result[PdfNames.Resources];
					if (resource.Type == PdfCosObjectType.IndirectReference)
					{
						resource = PublishDirectory(resource as PdfCosIndirectReference, m_decryption);
					}
					if (resource == null)
					{
						continue;
					}


					result[PdfNames.Resources] = resource;

					PdfCosDictionary resourceDictionary = resource as PdfCosDictionary;

					PdfCosIndirectReference fontReference = resourceDictionary[PdfNames.Font] as PdfCosIndirectReference;
					if (fontReference != null)
					{
						resourceDictionary[PdfNames.Font] = PublishDirectory(fontReference, m_decryption);
					}

					PdfCosIndirectReference xObjectReference = resourceDictionary[PdfNames.XObject] as PdfCosIndirectReference;
					if (xObjectReference != null)
					{
						resourceDictionary[PdfNames.XObject] = PublishDirectory(xObjectReference, m_decryption);
					}

					PdfCosIndirectReference colorSpaceReference = resourceDictionary[PdfNames.ColorSpace] as PdfCosIndirectReference;
					if (colorSpaceReference != null)
					{
						resourceDictionary[PdfNames.ColorSpace] = PublishDirectory(colorSpaceReference, m_decryption);
					}

					PdfCosIndirectReference patternReference = resourceDictionary[PdfNames.Pattern] as PdfCosIndirectReference;
					if (patternReference != null)
					{
						resourceDictionary[PdfNames.Pattern] = PublishDirectory(patternReference, m_decryption);
					}

					PdfCosIndirectReference shadingReference = resourceDictionary[PdfNames.Shading] as PdfCosIndirectReference;
					if (shadingReference != null)
					{
						resourceDictionary[PdfNames.Shading] = PublishDirectory(shadingReference, m_decryption);
					}

					PdfCosIndirectReference propertiesReference = resourceDictionary[PdfNames.Properties] as PdfCosIndirectReference;
					if (propertiesReference != null)
					{
						resourceDictionary[PdfNames.Properties] = PublishDirectory(propertiesReference, m_decryption);
					}

					resourceDictionary.FreeAddin = false;
				}
				else if (key == PdfNames.Group)
				{
					DetachFile(result[PdfNames.Group], false, true);
				}
				else
				{
					// Any other indirect entry is replaced by its resolved object; direct values
					// are left as they are.
					PdfCosObject obj = result[key];
					if (obj.Type == PdfCosObjectType.IndirectReference)
					{
						obj = PublishDirectory(obj as PdfCosIndirectReference, m_decryption);
						result[key] = obj;
					}
				}
			}
			result.FreeAddin = false;
			return result;

		}

		/// <summary>
		/// Builds page dictionaries for the given indices, with inherited resources, boxes and
		/// rotation filled in. With deep set, each page is cloned and fully resolved so the result
		/// does not share nested objects with the loaded tree, and the annotation list is copied
		/// into a new array.
		/// </summary>
		internal PdfCosDictionary[] PublishStore(int[] pageIndices, bool deep, bool removeNonpublicEntries)
		{

			PdfXrefEntry[] actualCrossReferenceTable = m_encodedManager;

			// Deep without removeNonpublicEntries runs against a temporary table of new
			// PdfXrefEntry objects made from the current ones, so objects cached during the copy
			// are stored in the temporary entries; the original array is restored before
			// returning.
			if (deep && !removeNonpublicEntries)
			{
				PdfXrefEntry[] newCrossReferenceTable = new PdfXrefEntry[m_encodedManager.Length];
				for (int i = 0; i < newCrossReferenceTable.Length; ++i)
				{
					if (m_encodedManager[i] != null)
					{
						newCrossReferenceTable[i] = new PdfXrefEntry(m_encodedManager[i]);
					}
				}

				m_encodedManager = newCrossReferenceTable;
			}
			PdfCosDictionary[] result = new PdfCosDictionary[pageIndices.Length];

			for (int i = 0; i < pageIndices.Length; ++i)
			{
				PdfCosDictionary currentPage = null;
				// The leaf list filled by the tree passes is preferred; indices past its end fall
				// back to a walk from the root.
				if (pageIndices[i] < m_dispatcherDictionary.Count)
				{
					currentPage = m_dispatcherDictionary[pageIndices[i]];
				}

				if (currentPage == null)
				{
					currentPage = ConnectDialog(pageIndices[i]);
				}
				FindRegistry(currentPage);

				if (deep)
				{
					// The page's OriginalObjectNumber is copied onto the clone, which also
					// requires the page to be a PdfCosDictionaryContainer.
					long number = (currentPage as PdfCosDictionaryContainer).OriginalObjectNumber;
					currentPage = PaneEditor.OrderNetwork(currentPage);
					(currentPage as PdfCosDictionaryContainer).OriginalObjectNumber = number;

					DetachFile(currentPage, true, true);

					PdfCosArray annots = currentPage[PdfNames.Annots] as PdfCosArray;
					if (annots != null)
					{
						PdfCosArray annotsClone = new PdfCosArray();
						for (int j = 0; j < annots.Length; j++)
						{
							annotsClone.Add(annots[j]);
						}

						currentPage[PdfNames.Annots] = annotsClone;
					}
				}

				// Inheritable boxes and Rotate are filled from ancestors only where the page lacks
				// them.
				ViewMemory(currentPage, PdfNames.MediaBox);
				ViewMemory(currentPage, PdfNames.CropBox);
				ViewMemory(currentPage, PdfNames.TrimBox);
				ViewMemory(currentPage, PdfNames.BleedBox);
				ViewMemory(currentPage, PdfNames.ArtBox);
				JoinFile(currentPage);

				result[i] = currentPage;
			}

			m_encodedManager = actualCrossReferenceTable;

			return result;

		}

		/// <summary>
		/// Copies the nearest ancestor's array for key into a page that lacks it. Only one of the
		/// two loops can start, because the page's Parent is either a reference or a dictionary.
		/// The reference loop reads only objects already cached in the table and stops at the first
		/// uncached parent; the dictionary loop uses a visited set to stop at a cycle and resolves
		/// indirect arrays through the table cache.
		/// </summary>
		private void ViewMemory(PdfCosDictionary pageDictionary, PdfCosName key)
		{
			if (pageDictionary[key] == null)
			{
				PdfCosArray array = null;

				if (pageDictionary[PdfNames.Parent] != null)
				{
					PdfCosIndirectReference parentRef = pageDictionary[PdfNames.Parent] as PdfCosIndirectReference;
					while (parentRef != null)
					{
						PdfXrefEntry crossReferenceEntry = m_encodedManager[parentRef.ObjectNumber];
						if (crossReferenceEntry == null)
						{
							break;
						}

						PdfCosDictionary parent = crossReferenceEntry.ReferencedObject as PdfCosDictionary;

						if (parent == null)
						{
							break;
						}

						array = parent[key] as PdfCosArray;
						if (array != null)
						{
							break;
						}

						parentRef = parent[PdfNames.Parent] as PdfCosIndirectReference;

					}

					HashSet<PdfCosDictionary> loopCheck = new HashSet<PdfCosDictionary>();


					PdfCosDictionary parentDictionary = pageDictionary[PdfNames.Parent] as PdfCosDictionary;
					while (parentDictionary != null)
					{
						if (loopCheck.Contains(parentDictionary))
						{
							break;
						}

						bool added = loopCheck.Add(parentDictionary);

						array = parentDictionary[key] as PdfCosArray;

						if (array == null)
						{
							PdfCosIndirectReference arrayRef = parentDictionary[key] as PdfCosIndirectReference;
							if (arrayRef != null)
							{
								PdfXrefEntry crossReferenceEntry = m_encodedManager[arrayRef.ObjectNumber];

								if (crossReferenceEntry != null)
								{
									if (crossReferenceEntry.ReferencedObject == null)
									{
										crossReferenceEntry.ReferencedObject = PublishDirectory(arrayRef, m_decryption) as PdfCosArray;
									}

									array = crossReferenceEntry.ReferencedObject as PdfCosArray;
								}
								else
								{
									break;
								}
							}

						}

						if (array != null)
						{
							break;
						}
						parentDictionary = parentDictionary[PdfNames.Parent] as PdfCosDictionary;
					}
				}

				// The ancestor's array object itself is stored, so the page shares it with the
				// ancestor. Example: a page and its parent without the box, and a grandparent with
				// one, end with the grandparent's array on the page.
				if (array != null)
				{
					pageDictionary[key] = array;
				}
			}
		}

		/// <summary>
		/// Same inheritance walk as ViewMemory for PdfNames.Rotate, accepting only number values; a
		/// page that already has Rotate is left unchanged.
		/// </summary>
		private void JoinFile(PdfCosDictionary pageDictionary)
		{

			if (pageDictionary[PdfNames.Rotate] == null)
			{
				PdfCosNumber value = null;

				if (pageDictionary[PdfNames.Parent] != null)
				{
					PdfCosIndirectReference parentRef = pageDictionary[PdfNames.Parent] as PdfCosIndirectReference;
					while (parentRef != null)
					{
						PdfXrefEntry crossReferenceEntry = m_encodedManager[parentRef.ObjectNumber];
						if (crossReferenceEntry == null)
						{
							break;
						}

						PdfCosDictionary parent = crossReferenceEntry.ReferencedObject as PdfCosDictionary;

						if (parent == null)
						{
							break;
						}

						value = parent[PdfNames.Rotate] as PdfCosNumber;
						if (value != null)
						{
							break;
						}

						parentRef = parent[PdfNames.Parent] as PdfCosIndirectReference;

					}

					HashSet<PdfCosDictionary> loopCheck = new HashSet<PdfCosDictionary>();

					PdfCosDictionary parentDictionary = pageDictionary[PdfNames.Parent] as PdfCosDictionary;
					while (parentDictionary != null)
					{
						if (loopCheck.Contains(parentDictionary))
						{
							break;
						}

						loopCheck.Add(parentDictionary);

						value = parentDictionary[PdfNames.Rotate] as PdfCosNumber;

						if (value == null)
						{
							PdfCosIndirectReference rotateRef = parentDictionary[PdfNames.Rotate] as PdfCosIndirectReference;
							if (rotateRef != null)
							{
								PdfXrefEntry crossReferenceEntry = m_encodedManager[rotateRef.ObjectNumber];

								if (crossReferenceEntry != null)
								{
									if (crossReferenceEntry.ReferencedObject == null)
									{
										crossReferenceEntry.ReferencedObject = PublishDirectory(rotateRef, m_decryption) as PdfCosArray;
									}

									value = crossReferenceEntry.ReferencedObject as PdfCosNumber;
								}
								else
								{
									break;
								}
							}

						}

						if (value != null)
						{
							break;
						}
						parentDictionary = parentDictionary[PdfNames.Parent] as PdfCosDictionary;
					}
				}

				if (value != null)
				{
					pageDictionary[PdfNames.Rotate] = value;
				}
			}

		}

		/// <summary>
		/// Gives the page one resource dictionary that combines its own resources with the nearest
		/// ancestor's. Ancestors are found with the same two loops as ViewMemory; the page's own
		/// Resources, when it is a reference, is resolved through the table cache and has its
		/// PdfNames.Type entry set to null.
		/// </summary>
		private void FindRegistry(PdfCosDictionary pageDictionary)
		{

			PdfCosDictionary parentResources = null;

			if (pageDictionary[PdfNames.Parent] != null)
			{
				PdfCosIndirectReference parentRef = pageDictionary[PdfNames.Parent] as PdfCosIndirectReference;
				while (parentRef != null)
				{
					PdfXrefEntry crossReferenceEntry = m_encodedManager[parentRef.ObjectNumber];
					if (crossReferenceEntry == null)
					{
						break;
					}

					PdfCosDictionary parent = crossReferenceEntry.ReferencedObject as PdfCosDictionary;

					if (parent == null)
					{
						break;
					}

					parentResources = parent[PdfNames.Resources] as PdfCosDictionary;
					if (parentResources != null)
					{
						break;
					}

					parentRef = parent[PdfNames.Parent] as PdfCosIndirectReference;

				}

				HashSet<PdfCosDictionary> loopCheck = new HashSet<PdfCosDictionary>();

				PdfCosDictionary parentDictionary = pageDictionary[PdfNames.Parent] as PdfCosDictionary;
				while (parentDictionary != null)
				{
					if (loopCheck.Contains(parentDictionary))
					{
						break;
					}

					bool added = loopCheck.Add(parentDictionary);
					parentResources = parentDictionary[PdfNames.Resources] as PdfCosDictionary;

					if (parentResources == null)
					{
						PdfCosIndirectReference resourcesRef = parentDictionary[PdfNames.Resources] as PdfCosIndirectReference;
						if (resourcesRef != null)
						{
							PdfXrefEntry crossReferenceEntry = m_encodedManager[resourcesRef.ObjectNumber];

							if (crossReferenceEntry != null)
							{
								if (crossReferenceEntry.ReferencedObject == null)
								{
									crossReferenceEntry.ReferencedObject = PublishDirectory(resourcesRef, m_decryption);
								}
								parentResources = crossReferenceEntry.ReferencedObject as PdfCosDictionary;
							}
						}
					}

					if (parentResources != null)
					{
						break;
					}
					parentDictionary = parentDictionary[PdfNames.Parent] as PdfCosDictionary;
				}
			}

			PdfCosDictionary pageResources = pageDictionary[PdfNames.Resources] as PdfCosDictionary;
			if (pageResources == null)
			{
				PdfCosIndirectReference pageResourcesReference = pageDictionary[PdfNames.Resources] as PdfCosIndirectReference;
				if (pageResourcesReference != null)
				{
					PdfXrefEntry crossReferenceEntry = m_encodedManager[pageResourcesReference.ObjectNumber];

					if (crossReferenceEntry != null)
					{
						if (crossReferenceEntry.ReferencedObject == null)
						{
							crossReferenceEntry.ReferencedObject = PublishDirectory(pageResourcesReference, m_decryption);
						}
						pageResources = crossReferenceEntry.ReferencedObject as PdfCosDictionary;

						if (pageResources != null)
						{
							pageResources[PdfNames.Type] = null;
						}
					}
				}
			}
			// Each category that is still a reference is resolved and flagged by ConnectDomain, in
			// the page's own dictionary and in the ancestor's.
			if (pageResources != null)
			{
				ConnectDomain(PdfNames.Font, pageResources);
				ConnectDomain(PdfNames.XObject, pageResources);
				ConnectDomain(PdfNames.ExtGState, pageResources);
				ConnectDomain(PdfNames.Shading, pageResources);
				ConnectDomain(PdfNames.Pattern, pageResources);
				ConnectDomain(PdfNames.Properties, pageResources);
				ConnectDomain(PdfNames.ColorSpace, pageResources);
			}
			if (parentResources != null)
			{
				ConnectDomain(PdfNames.Font, parentResources);
				ConnectDomain(PdfNames.XObject, parentResources);
				ConnectDomain(PdfNames.ExtGState, parentResources);
				ConnectDomain(PdfNames.Shading, parentResources);
				ConnectDomain(PdfNames.Pattern, parentResources);
				ConnectDomain(PdfNames.Properties, parentResources);
				ConnectDomain(PdfNames.ColorSpace, parentResources);
			}

			// Both present and distinct: EditorCollection.BuildAspect combines them, with the page
			// dictionary as the first argument. When the ancestor has none, pageResources becomes
			// null here and the page's own entry is left as it was; when only the ancestor has
			// one, that one is used.
			if (pageResources != null && parentResources != null)
			{
				if (!ReferenceEquals(pageResources, parentResources))
				{
					pageResources = EditorCollection.BuildAspect(pageResources, parentResources);
				}
			}
			else
			{
				pageResources = parentResources;
			}

			if (pageResources != null)
			{
				// A container is rebuilt as a plain PdfCosDictionary from its PublishBitmap before
				// it is stored on the page.
				if (pageResources.Type == PdfCosObjectType.Cos)
				{
					pageResources = new PdfCosDictionary(pageResources.PublishBitmap);
				}

				pageDictionary[PdfNames.Resources] = pageResources;
			}
		}

		/// <summary>
		/// Replaces an indirect category entry with the cached or newly parsed object and, when
		/// that is a dictionary, sets RegisterActivator; DetachFile pushes any value with that flag
		/// onto its work stack, so the category will be walked. A reference with no table entry
		/// stays unresolved.
		/// </summary>
		private void ConnectDomain(PdfCosName key, PdfCosDictionary parentDictionary)
		{
			PdfCosIndirectReference fontsReference = parentDictionary[key] as PdfCosIndirectReference;
			if (fontsReference != null)
			{
				PdfXrefEntry crossReferenceEntry = m_encodedManager[fontsReference.ObjectNumber];

				if (crossReferenceEntry != null)
				{
					if (crossReferenceEntry.ReferencedObject == null)
					{
						crossReferenceEntry.ReferencedObject = PublishDirectory(fontsReference, m_decryption);
					}

					PdfCosDictionary fonts = crossReferenceEntry.ReferencedObject as PdfCosDictionary;

					if (fonts != null)
					{
						fonts.RegisterActivator = true;
					}

					parentDictionary[key] = crossReferenceEntry.ReferencedObject;
				}
			}
		}

		/// <summary>
		/// Returns a new dictionary holding only the page's boxes, rotation, contents, resources,
		/// group and annotations, fully resolved. Unlike PublishStore it inherits only the two
		/// boxes, not resources or rotation, and the annotation array is copied so it is not shared
		/// with the page.
		/// </summary>
		internal PdfCosDictionary UnregisterDatabase(int pageIndex)
		{

			if (pageIndex < 0 || pageIndex >= m_childStorage)
			{
				throw new ArgumentOutOfRangeException(SR.VectorIndice10F);
			}

			PdfCosDictionary result = ConnectDialog(pageIndex);
			ViewMemory(result, PdfNames.MediaBox);
			ViewMemory(result, PdfNames.CropBox);



			PdfCosDictionary cycle = new PdfCosDictionary();
			cycle[PdfNames.MediaBox] = result[PdfNames.MediaBox];
			cycle[PdfNames.CropBox] = result[PdfNames.CropBox];
			cycle[PdfNames.Rotate] = result[PdfNames.Rotate];
			cycle[PdfNames.Contents] = result[PdfNames.Contents];
			cycle[PdfNames.Resources] = result[PdfNames.Resources];
			cycle[PdfNames.Group] = result[PdfNames.Group];
			cycle[PdfNames.Annots] = result[PdfNames.Annots];

			// The walk starts at the new dictionary, so the page's own top-level entries keep
			// their references, while nested dictionaries shared with the page are resolved in
			// place.
			DetachFile(cycle, true, true);

			ViewMemory(cycle, PdfNames.MediaBox);
			ViewMemory(cycle, PdfNames.CropBox);

			PdfCosArray annots = cycle[PdfNames.Annots] as PdfCosArray;
			if (annots != null)
			{
				PdfCosArray annotsClone = new PdfCosArray();
				for (int i = 0; i < annots.Length; i++)
				{
					annotsClone.Add(annots[i]);
				}

				cycle[PdfNames.Annots] = annotsClone;
			}


			return cycle;
		}

		#endregion


		#region Internal Properties

		internal EmulatorSettings UncheckStore
		{
			get
			{
				return m_objectReader;
			}
		}

		internal PdfSecurityHandler UnregisterReference
		{
			get
			{
				return m_decryption;
			}
		}

		internal string ShowPage
		{
			get
			{
				return m_version;
			}
		}

		internal long SearchDevice
		{
			get
			{
				return m_lastStartXref;
			}
		}

		internal bool HideNode
		{
			get
			{
				return m_IsBinary;
			}
		}

		internal QueueType AddMemory
		{
			get
			{
				return m_contractCatalog;
			}
		}

		internal PdfCosDictionary FreeAddin
		{
			get
			{
				return m_provider;
			}
		}

		internal PdfCosDictionary CloseToolbox
		{
			get
			{
				return m_identity;
			}
		}

		internal PdfCosDictionaryContainer SearchMemory
		{
			get
			{
				return m_messageProcessor;
			}
		}

		/// <summary>
		/// The live table, not a copy; callers that write entries change what PublishDirectory
		/// returns.
		/// </summary>
		internal PdfXrefEntry[] LoadSelection
		{
			get
			{
				return m_encodedManager;
			}
		}

		internal List<PdfCosDictionaryContainer> GenerateRegistry
		{
			get
			{
				return m_dispatcherDictionary;
			}

		}

		/// <summary>
		/// Writable; the page range checks use whatever value is set here.
		/// </summary>
		internal int UnregisterDevice
		{
			get
			{
				return m_childStorage;
			}
			set
			{
				m_childStorage = value;
			}
		}

		/// <summary>
		/// Table length; throws if read before any table was built.
		/// </summary>
		internal long FormatGroup
		{
			get
			{
				return m_encodedManager.Length;
			}
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Main open sequence: find the header, find the last cross-reference offset, read the
		/// whole chain, and reject the table if any 'n' entry points outside the file. It then sets
		/// up the handler (ClearMenu with useOwnerPassword, otherwise TeltanexType) and returns
		/// true only when Root resolves to a container whose Pages entry is a reference, which must
		/// also resolve to a container when useOwnerPassword is set.
		/// </summary>
		internal bool RemoveOutline(string userPassword, bool useOwnerPassword)
		{

			bool retVal = false;

			// The header index also serves as the shift CopyImage applies when the recorded
			// offsets fail.
			int versionIndex = TogglePage();
			if (versionIndex >= 0)
			{
				m_lastStartXref = PublishEditor();
				// PublishEditor returns -1 when it finds nothing; 0 is rejected as well.
				if (m_lastStartXref > 0)
				{
					if (PublishBitmap(m_readBuffer, m_lastStartXref, versionIndex))
					{
						retVal = true;
						for (int i = 0; i < m_encodedManager.Length; ++i)
						{
							// Example: in a 2000-byte file, an 'n' entry at offset 2500 or -3
							// fails the whole load.
							if (m_encodedManager[i] != null &&
								(m_encodedManager[i].Type == 'n' &&
									(m_encodedManager[i].Offset < 0 ||
									 m_encodedManager[i].Offset >= m_streamParser.Length)))
							{
								retVal = false;
								break;

							}
						}
					}
				}
			}

			if (retVal)
			{
				if (useOwnerPassword)
				{
					ClearMenu(userPassword);
				}
				else
				{
					m_decryption = new TeltanexType();
				}


				PdfCosDictionaryContainer rootDictionary = null;
				PdfCosIndirectReference rootReference = m_configStore[0][PdfNames.Root] as PdfCosIndirectReference;

				if (rootReference != null)
				{
					rootDictionary = PublishDirectory(rootReference, m_decryption) as PdfCosDictionaryContainer;
				}

				retVal = rootDictionary != null;

				if (retVal)
				{
					PdfCosIndirectReference pageReference = rootDictionary[PdfNames.Pages] as PdfCosIndirectReference;
					retVal = pageReference != null;

					if (retVal && useOwnerPassword)
					{
						retVal = PublishDirectory(pageReference, m_decryption) is PdfCosDictionaryContainer;
					}
				}
			}




			return retVal;
		}

		/// <summary>
		/// Grows the table to size slots, never shrinks it, and keeps existing entries; negative
		/// sizes count as 0. Example: a 10-slot table asked for 25 gets a new 25-slot array with
		/// the first 10 copied, and asked for 5 it stays as it is.
		/// </summary>
		private void ViewPackage(long size)
		{
			if (size < 0)
			{
				size = 0;
			}

			if (m_encodedManager == null)
			{
				m_encodedManager = new PdfXrefEntry[size];
			}
			else if (size > m_encodedManager.Length)
			{
				PdfXrefEntry[] newArray = new PdfXrefEntry[size];
				Array.Copy(m_encodedManager, 0, newArray, 0, m_encodedManager.Length);

				m_encodedManager = newArray;
			}
		}

		/// <summary>
		/// Reads up to the first 1024 bytes and returns the index of the five-byte header token, or
		/// a negative value when it is absent. When found, the three characters after the token
		/// become m_version.
		/// </summary>
		internal int TogglePage()
		{
			long loaded = m_streamParser.Seek(0, SeekOrigin.Begin);

			int readed = m_streamParser.Read(m_readBuffer, 0, 1024);

			byte[] versionToken = { 0x25, 0x50, 0x44, 0x46, 0x2d };

			int versionIndex = WindowLayout.ClearVector(m_readBuffer, 0, versionToken);

			if (versionIndex >= 0)
			{
				m_version = TreeNodeProvider.ReplaceBitmap.AddStub(m_readBuffer, versionIndex + 5, 3);
			}

			return versionIndex;

		}

		/// <summary>
		/// Searches the last 4096 bytes, or the whole file when shorter, backward for the nine-byte
		/// token, so the last occurrence wins; it skips bytes for which WindowLayout.IncreaseDevice
		/// is true and parses the run of decimal digits that follows. Example: a 10000-byte file is
		/// searched from offset 5904. Returns -1 when the token is absent.
		/// </summary>
		internal long PublishEditor()
		{
			byte[] searchBuffer = new byte[4096];

			long startXRef = -1;
			long position = m_streamParser.Length < searchBuffer.Length ? 0 :
				m_streamParser.Length - searchBuffer.Length;

			m_streamParser.Seek(position, SeekOrigin.Begin);

			int readed = m_streamParser.Read(searchBuffer, 0, searchBuffer.Length);

			if (readed > 0)
			{

				byte[] tokenToSearch = { 0x73, 0x74, 0x61, 0x72, 0x74, 0x78, 0x72, 0x65, 0x66 };

				for (int i = readed - tokenToSearch.Length; i >= 0; i--)
				{
					if (WindowLayout.UpdateSelection(searchBuffer, i, tokenToSearch, 0, tokenToSearch.Length))
					{
						// Moves past the nine token bytes.
						i += 9;

						while (i < readed && WindowLayout.IncreaseDevice(searchBuffer[i]))
						{
							++i;
						}

						int numberStart = i;
						while (i < readed && searchBuffer[i] >= '0' && searchBuffer[i] <= '9')
						{
							++i;
						}

						startXRef = (long)EmulatorStream.CheckVector(searchBuffer, numberStart, i - numberStart);
						break;

					}
				}
			}

			return startXRef;
		}//PublishEditor






		/// <summary>
		/// Reads the section at lastStartXRef, then follows the offsets in its trailer: first the
		/// one under SR.ContractString, then the one under SR.ContractLogin. trailerDictionary is
		/// taken before recursing, so the second lookup still reads this section's trailer although
		/// recursion appends more. Any failed read fails the whole chain.
		/// </summary>
		internal bool PublishBitmap(byte[] seekBuffer, long lastStartXRef, int version)
		{

			if (CopyImage(seekBuffer, lastStartXRef, version))
			{
				// check xreftable.
				PdfCosDictionary trailerDictionary = m_configStore[m_configStore.Count - 1];

				long xRefStreamOffsetFromTrailer = (long)trailerDictionary.SortBookmark(SR.ContractString, -1);
				if (xRefStreamOffsetFromTrailer > 0)
				{
					if (!PublishBitmap(seekBuffer, xRefStreamOffsetFromTrailer, version))
					{
						return false;
					} // we couldn't read the stream pointed by xrefsmstm
				}

				// check Prev
				long PreOffset = (long)trailerDictionary.SortBookmark(SR.ContractLogin, -1);
				if (PreOffset > 0)
				{
					// A previous offset equal to the current one, or at or past the end of the
					// file, is refused, which stops an immediate loop.
					if (PreOffset == lastStartXRef ||
						PreOffset >= m_streamParser.Length)
					{
						// loop
						return false;
					}

					if (!PublishBitmap(seekBuffer, PreOffset, version))
					{
						return false;
					}
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads one cross-reference section at offset and returns whether it parsed. A section
		/// starting with 'x' goes to the table parser and one starting with a digit to the stream
		/// parser; anything else fails. If the first try fails and version is nonzero, it retries
		/// once at offset + version and passes version as readed, so every stored offset gets the
		/// same shift. Example: header at index 3 and a bad offset 1000 give a retry at 1003, and
		/// each entry's offset is raised by 3.
		/// </summary>
		internal bool CopyImage(byte[] readBuffer, long offset, int version)
		{
			bool retVal = false;

			int readed = 0;

			for (int i = 0; i < 2; i++)
			{
				long loaded = m_streamParser.Seek(offset, SeekOrigin.Begin);
				int token = m_streamParser.ReadByte();

				while (WindowLayout.IncreaseDevice(token))
				{
					token = m_streamParser.ReadByte();
				}


				// Steps back so the parser sees the first byte that was not skipped.
				m_streamParser.Seek(-1, SeekOrigin.Current);

				if (token == 'x')
				{
					if (!m_baseVersionSet)
					{
						m_baseVersionSet = true;
						m_IsBinary = false;
					}

					retVal = DisconnectAssistant(readBuffer, readed);
				}
				else if (token >= '0' && token <= '9')
				{
					if (!m_baseVersionSet)
					{
						m_baseVersionSet = true;
						m_IsBinary = true;
					}
					retVal = RegisterMenuItem(readBuffer, readed);

				}

				if (retVal || version == 0)
				{
					break;
				}
				offset = offset + version;
				readed = version;
			}

			return retVal;

		}

		/// <summary>
		/// Parses a classic table: a first token of kind queryToken, then subsections of a first
		/// number and a count followed by count entries of offset, generation and type, then tokens
		/// of kinds pathSet and uriCount and the dictionary parsed by CheckVector. That trailer is
		/// stored in m_configStore as the PdfCosStream its BuildAddin returns.
		/// </summary>
		private bool DisconnectAssistant(byte[] readBuffer, int readed)
		{

			ActivityType activityType;

			int length = m_objectReader.CheckNode.RebuildSolution(readBuffer, out activityType);

			if (activityType != ActivityType.queryToken)
			{
				return false;
			}


			while (true)
			{
				// we must check token to find out whether the actual token is keywords.
				m_objectReader.CheckNode.CheckNode();

				int token = m_streamParser.Peek();

				// Subsections continue while the next byte is a digit; anything else ends them.
				if (token < '0' || token > '9')
				{
					break;
				}

				length = m_objectReader.CheckNode.RebuildSolution(readBuffer, out activityType);

				if (activityType != ActivityType.VectorIndice128)
				{
					return false;
				}

				int firstLocalObjectNumber = (int)EmulatorStream.CheckVector(readBuffer, 0, length);


				length = m_objectReader.CheckNode.RebuildSolution(readBuffer, out activityType);

				if (activityType != ActivityType.VectorIndice128)
				{
					return false;
				}

				int objectCount = (int)EmulatorStream.CheckVector(readBuffer, 0, length);

				// every entry of a subsection occupies bytes of the file itself
				if (firstLocalObjectNumber < 0 || objectCount < 0 ||
					objectCount > m_streamParser.Length ||
					(long)firstLocalObjectNumber + objectCount > int.MaxValue)
				{
					return false;
				}

				// The table grows to first + count slots, so first 10 and count 5 give 15 slots.
				ViewPackage((long)firstLocalObjectNumber + objectCount);

				for (int i = firstLocalObjectNumber; i < firstLocalObjectNumber + objectCount; ++i)
				{
					length = m_objectReader.CheckNode.RebuildSolution(readBuffer, out activityType);
					if (activityType != ActivityType.VectorIndice128)
					{
						return false;
					}

					long offset = (long)EmulatorStream.CheckVector(readBuffer, 0, length);


					length = m_objectReader.CheckNode.RebuildSolution(readBuffer, out activityType);
					if (activityType != ActivityType.VectorIndice128)
					{
						return false;
					}

					int objectRevisionNumber = (int)EmulatorStream.CheckVector(readBuffer, 0, length);

					length = m_objectReader.CheckNode.RebuildSolution(readBuffer, out activityType);

					// The type is the first byte of the third token, such as 'n' or 'f'.
					char type = (char)readBuffer[0];

					// A subsection that claims to start at 1 but whose first entry is free, with
					// offset 0 and generation 65535, is renumbered from 0. Example: first 1 and
					// count 3 put the free entry in slot 0 and three more entries in slots 1 to 3,
					// so four entries are read in all.
					if (offset == 0 && objectRevisionNumber == 65535 && type == 'f' && i == 1)
					{
						i = 0;
					}
					// Slots already filled are kept; the chain is read newest section first, so
					// the newest entry for an object number stays.
					if (m_encodedManager[i] == null)
					{
						// readed shifts the offset when CopyImage is on its retry.
						m_encodedManager[i] = new PdfXrefEntry(offset + readed, objectRevisionNumber, type);
					}

				}
			}

			if (m_encodedManager == null || m_encodedManager.Length == 0)
			{
				return false;
			}

			length = m_objectReader.CheckNode.RebuildSolution(readBuffer, out activityType);
			if (activityType != ActivityType.pathSet)
			{
				return false;
			}


			length = m_objectReader.CheckNode.RebuildSolution(readBuffer, out activityType);
			if (activityType != ActivityType.uriCount)
			{
				return false;
			}

			PdfCosDictionary trailerDictionary = m_objectReader.CheckVector(readBuffer, 0, 0);

			if (trailerDictionary == null)
			{
				return false;
			}

			PdfCosStream trailerDictionaryStrm = trailerDictionary.BuildAddin();
			m_configStore.Add(trailerDictionaryStrm);

			return true;
		}

		/// <summary>
		/// Parses the object at the current position as a cross-reference stream; anything that is
		/// not a stream returns false. The stream is added to m_configStore as its trailer, the
		/// table is grown to the integer under PdfNames.Length and to cover the stream's own
		/// number, and its entries are decoded by ListTreeNode.
		/// </summary>
		internal bool RegisterMenuItem(byte[] buffer, int readed)
		{
			bool modified = false;
			PdfCosStream streamTrailer = m_objectReader.RebuildSolution(buffer, true, "") as PdfCosStream;
			if (streamTrailer != null)
			{

				m_configStore.Add(streamTrailer);
				int entryLength = streamTrailer.CloneActivity(PdfNames.Length, 0);

				{
					ViewPackage(entryLength);

					if (streamTrailer.TogglePage >= m_encodedManager.Length)
					{
						// Example: stream object 40 in a 30-slot table grows it to 41 slots.
						ViewPackage((long)streamTrailer.TogglePage + 1);
					}
				}

				modified = ListTreeNode(streamTrailer, entryLength, readed);
			}

			return modified;
		}

		/// <summary>
		/// Reads three field widths from the first three elements of the PdfNames.W array and
		/// decodes entries from the stream's data. Without PdfNames.Index the entries form one run
		/// from object 0 of entryLength objects; with it, each pair of elements gives a start
		/// number and a count. Returns false without the width array, otherwise the result of the
		/// last run.
		/// </summary>
		internal bool ListTreeNode(PdfCosStream streamTrailer, int entryLength, int readed)
		{
			bool modified = false;

			PdfCosArray widthArray = streamTrailer[PdfNames.W] as PdfCosArray;
			if (widthArray != null)
			{
				int type1Width = widthArray.LoadSelection(0);
				int field2Width = widthArray.LoadSelection(1);
				int field3Width = widthArray.LoadSelection(2);

				PdfBlockStream readableStream = streamTrailer.DecodedStream as PdfBlockStream;

				PdfCosArray indexArray = streamTrailer[PdfNames.Index] as PdfCosArray;
				if (indexArray == null)
				{
					modified = HideDeployment(readableStream, 0, entryLength, type1Width, field2Width, field3Width, readed);
				}
				else
				{
					for (int i = 0; i < indexArray.Length; i += 2)
					{
						int idx = indexArray.LoadSelection(i);
						int len = indexArray.LoadSelection(i + 1);

						modified = HideDeployment(readableStream, idx, len, type1Width, field2Width, field3Width, readed);
					}
				}
			}

			return modified;
		}

		/// <summary>
		/// Decodes countOfObjects fixed-width entries starting at startObjectNumber. Each field is
		/// read big-endian: with widths 1, 2, 1 the bytes 01 00 1F 00 give field1 = 1, field2 = 31
		/// and field3 = 0, an 'n' entry at offset 31 + readed with generation 0.
		/// </summary>
		internal bool HideDeployment(PdfBlockStream readableStream, int startObjectNumber, int countOfObjects,
			int type1FieldWidth, int field2Width, int field3Width, int readed)
		{

			int i = 0;
			int field3 = 0, field2 = 0, field1 = 0;
			for (int objectNumber = startObjectNumber; objectNumber < startObjectNumber + countOfObjects; ++objectNumber)
			{
				field1 = field2 = field3 = 0;

				for (i = 0; i < type1FieldWidth; ++i)
				{
					field1 = (field1 << 8) + readableStream.ReadByte();
				}

				for (i = 0; i < field2Width; ++i)
				{
					field2 = (field2 << 8) + readableStream.ReadByte();
				}

				for (i = 0; i < field3Width; ++i)
				{
					field3 = (field3 << 8) + readableStream.ReadByte();
				}

				// Checked after the fields are read, so an out-of-range number still consumes its
				// bytes and later entries stay aligned.
				if (objectNumber < 0 || objectNumber >= m_encodedManager.Length)
				{
					continue;
				}

				if (m_encodedManager[objectNumber] == null)
				{
					// A zero type width makes every entry type 1. Types 2, 1 and 0 map to 'o', 'n'
					// and 'f', and any other value gives type '\0'.
					int localConditionalCheck = (type1FieldWidth != 0 ? field1 : 1);

					char type;
					switch (localConditionalCheck)
					{
						case 2:
							type = 'o';
							break;
						case 1:
							type = 'n';
							break;
						case 0:
							type = 'f';
							break;
						default:
							type = '\0';
							break;
					}

					long offset = (field2Width != 0 ? field2 : 0);

					// Only 'n' offsets are byte positions and get the readed shift; for 'o' the
					// second field holds the number of the object stream.
					if (type == 'n')
					{
						offset += readed;
					}



					int revisionNumber = (field3Width != 0 ? field3 : 0);

					m_encodedManager[objectNumber] = new PdfXrefEntry(offset, revisionNumber, type);
				}
			}

			return true;
		}
		/// <summary>
		/// Central resolver: returns the object for a reference, parsing it on first use and
		/// caching it in the table entry. Numbers of 0 or less, numbers beyond the table, and
		/// numbers with no entry give null. A cached stream flagged ExitProcess is parsed again
		/// when load is true.
		/// </summary>
		internal PdfCosObject PublishDirectory(PdfCosIndirectReference objectReference, PdfSecurityHandler encryptionHandler,
			bool load = true, string path = "")
		{
			PdfCosObject result = null;
			Dictionary<int, PdfCosStream> dict = new Dictionary<int, PdfCosStream>();
			long objectNumber = objectReference.ObjectNumber;
			if (objectNumber > 0 &&
				objectNumber < m_encodedManager.Length)
			{
				PdfXrefEntry entry = m_encodedManager[objectNumber];

				if (entry != null)
				{
					result = entry.ReferencedObject;

					PdfCosStream comp = result as PdfCosStream;
					bool bl = comp != null && comp.ExitProcess && load;

					if (result == null || bl)
					{
						switch (entry.Type)
						{
							case 'n':
								{
									// 'n': the object is parsed at the entry's offset, and a
									// container remembers that offset in FileOffset.
									m_streamParser.Seek(entry.Offset, SeekOrigin.Begin);
									result = m_objectReader.RebuildSolution(m_readBuffer, load, path);

									PdfCosDictionaryContainer container = result as PdfCosDictionaryContainer;
									if (container != null)
									{
										container.FileOffset = entry.Offset;
									}

									PdfCosStream s = result as PdfCosStream;
									// Streams whose data start is known but whose data was not
									// read are collected and passed to OpenPane after the entry is
									// cached, which sizes them from neighbouring offsets.
									if (s != null &&
										s.ChangePlugin > 0 &&
										s.InternalStream == null &&
										load)
									{
										dict[(int)objectNumber] = s;
									}
								}
								break;
							case 'o':
								{
									// 'o': the object stream named by Offset is resolved
									// recursively, SortBookmark stores its members, and the
									// requested member is read back from its own entry. A
									// dictionary member is wrapped in a container numbered with
									// this object number and stored in place of the plain
									// dictionary. encryptionHandler is passed on only in this
									// branch.
									PdfCosIndirectReference fileReference = new PdfCosIndirectReference((int)entry.Offset, 0);

									PdfCosStream cosStream = PublishDirectory(fileReference, encryptionHandler) as PdfCosStream;
									if (cosStream != null)
									{
										SortBookmark(cosStream, (int)objectNumber);

										result = m_encodedManager[objectNumber].ReferencedObject;
										PdfCosDictionary dictionary = result as PdfCosDictionary;
										if (dictionary != null)
										{
											PdfCosDictionaryContainer cont =
												new PdfCosDictionaryContainer(dictionary);

											cont.TogglePage = objectNumber;
											cont.OriginalObjectNumber = objectNumber;

											m_encodedManager[objectNumber].ReferencedObject = cont;
											result = cont;
										}
									}
								}
								break;
							case 'f':
								result = PdfCosNull.UpdateBookmark;
								break;
						}

						// Whatever result holds is cached, so a failed parse is tried again only
						// while ReferencedObject stays null.
						entry.ReferencedObject = result;
					}
				}
			}

			if (dict.Count > 0)
			{
				OpenPane(dict);
			}
			return result;

		}

		/// <summary>
		/// Unpacks an object stream: reads PdfNames.N pairs of object number and relative offset
		/// from the start of its decoded data, then parses each object at PdfNames.First plus its
		/// offset. Example: N = 2, First = 12 and pairs 5 0 and 7 20 place object 5 at byte 12 and
		/// object 7 at byte 32.
		/// </summary>
		private void SortBookmark(PdfCosStream cosStream, int entryIndex)
		{
			int number = cosStream.CloneActivity(PdfNames.N, 0);
			int first = cosStream.CloneActivity(PdfNames.First, 0);


			int[] numbers = new int[number];
			int[] offsets = new int[number];

			PdfBlockStream readableStream = cosStream.DecodedStream as PdfBlockStream;

			EmulatorSettings decoder = new EmulatorSettings(readableStream);

			ActivityType activity = ActivityType.lastFilter;
			for (int i = 0; i < number; i++)
			{
				int loaded = decoder.CheckNode.RebuildSolution(m_readBuffer, out activity);
				// A pair token that is not a number leaves 0 in the array, and such pairs are
				// skipped below because object numbers start at 1.
				if (activity == ActivityType.VectorIndice128)
				{
					numbers[i] = (int)EmulatorStream.CheckVector(m_readBuffer, 0, loaded);

				}

				loaded = decoder.CheckNode.RebuildSolution(m_readBuffer, out activity);

				if (activity == ActivityType.VectorIndice128)
				{
					offsets[i] = (int)EmulatorStream.CheckVector(m_readBuffer, 0, loaded);

				}

			}


			for (int i = 0; i < number; i++)
			{

				if (numbers[i] < 1 || numbers[i] >= m_encodedManager.Length)
				{
					continue;
				}

				long position = readableStream.Seek(first + offsets[i], SeekOrigin.Begin);

				PdfCosObject obj = decoder.FindPane(m_readBuffer, numbers[i]);

				// The parsed object is stored only when the table says that number lives in an
				// object stream and that stream is this one, matched by TogglePage; otherwise a
				// newer version stored elsewhere would be replaced.
				if (m_encodedManager[numbers[i]] != null)
				{

					if (m_encodedManager[numbers[i]].Type == 'o')
					{
						if (m_encodedManager[numbers[i]].Offset == cosStream.TogglePage)
						{
							m_encodedManager[numbers[i]].ReferencedObject = obj;
						}
					}
				}
			}
		}

		/// <summary>
		/// Replaces every indirect reference inside every cached object, at any nesting depth, with
		/// the resolved object, then does the same for leaf containers whose OriginalObjectNumber
		/// is 0. References that do not resolve become the null object.
		/// </summary>
		internal void CloneActivity()
		{
			for (int i = 0; i < m_encodedManager.Length; ++i)
			{
				if (m_encodedManager[i] != null && m_encodedManager[i].ReferencedObject != null)
				{
					PdfCosObjectType type = m_encodedManager[i].ReferencedObject.Type;
					switch (type)
					{
						case PdfCosObjectType.Cos:
						case PdfCosObjectType.Dictionary:
							EnableAssembly(m_encodedManager[i].ReferencedObject as PdfCosDictionary);
							break;
						case PdfCosObjectType.Array:
							SaveTeltanex(m_encodedManager[i].ReferencedObject as PdfCosArray);
							break;
					}
				}
			}

			for (int i = 0; i < m_dispatcherDictionary.Count; ++i)
			{
				if (m_dispatcherDictionary[i].OriginalObjectNumber == 0)
				{
					EnableAssembly(m_dispatcherDictionary[i]);
				}
			}
		}

		/// <summary>
		/// Recursive resolver for a dictionary; nested dictionaries and arrays are walked, but an
		/// object just put in place of a reference is not walked by this call.
		/// </summary>
		internal void EnableAssembly(PdfCosDictionary container)
		{
			foreach (string key in container.Keys)
			{
				switch (container[key].Type)
				{
					case PdfCosObjectType.IndirectReference:
						PdfCosObject value = PublishDirectory(container[key] as PdfCosIndirectReference, m_decryption);
						if (value == null)
						{
							value = PdfCosNull.UpdateBookmark;
						}

						container[key] = value;
						break;
					case PdfCosObjectType.Dictionary:
						EnableAssembly(container[key] as PdfCosDictionary);
						break;
					case PdfCosObjectType.Array:
						SaveTeltanex(container[key] as PdfCosArray);
						break;
				}
			}
		}

		/// <summary>
		/// Array counterpart of EnableAssembly, with the same rules.
		/// </summary>
		private void SaveTeltanex(PdfCosArray array)
		{
			for (int i = 0; i < array.Length; i++)
			{
				switch (array[i].Type)
				{
					case PdfCosObjectType.IndirectReference:
						PdfCosObject value = PublishDirectory(array[i] as PdfCosIndirectReference, m_decryption);
						if (value == null)
						{
							value = PdfCosNull.UpdateBookmark;
						}
						array[i] = value;
						break;
					case PdfCosObjectType.Dictionary:
						EnableAssembly(array[i] as PdfCosDictionary);
						break;
					case PdfCosObjectType.Array:
						SaveTeltanex(array[i] as PdfCosArray);
						break;
				}
			}
		}

		/// <summary>
		/// Returns the position of the number in m_typeTable, or -1; since m_typeTable lists leaf
		/// OriginalObjectNumber values in visit order, this maps an object number to its page
		/// position.
		/// </summary>
		internal int ClosePackage(long offset)
		{
			return m_typeTable.IndexOf(offset);
		}
		#endregion

		#region Page Tree Methods


		/// <summary>
		/// Finds the page at pageIndex by walking from the catalog's Pages dictionary, after
		/// checking the index against m_childStorage.
		/// </summary>
		internal PdfCosDictionary ConnectDialog(int pageIndex)
		{
			if (pageIndex < 0 || pageIndex >= m_childStorage)
			{
				throw new ArgumentOutOfRangeException(SR.VectorIndice10F);
			}

			PdfCosDictionary rootPages = m_contractCatalog[PdfNames.Pages] as PdfCosDictionary;

			int index = 0;
			return ConnectDialog(rootPages, pageIndex, ref index);
		}

		/// <summary>
		/// index counts the leaves passed so far. A node is a leaf when its SR.VectorIndice10E
		/// value equals SR.ContractEngageOr or it has no Kids, and it is returned when index equals
		/// pageIndex. The number under SR.ContractHorizontally, 1 when missing, decides whether to
		/// descend or skip. Example: kids A with 4 and B with 6 and pageIndex 6: A covers 0 to 3,
		/// so index becomes 4; B covers 4 to 9 and is descended.
		/// </summary>
		private PdfCosDictionary ConnectDialog(PdfCosDictionary optionNode, int pageIndex, ref int index)
		{
			if (optionNode.SaveTeltanex(SR.VectorIndice10E, "") == SR.ContractEngageOr || optionNode[PdfNames.Kids] == null)
			{

				if (pageIndex == index)
				{
					return optionNode;
				}
			}

			int optionNodeCount = optionNode.CloneActivity(SR.ContractHorizontally, 1);

			if (pageIndex >= index && pageIndex < index + optionNodeCount)
			{


				PdfCosArray kids = optionNode[PdfNames.Kids] as PdfCosArray;
				if (kids == null)
				{
					PdfCosIndirectReference kidsReference = optionNode[PdfNames.Kids] as PdfCosIndirectReference;
					if (kidsReference != null)
					{
						kids = PublishDirectory(kidsReference, m_decryption) as PdfCosArray;
					}
				}
				if (kids == null)
				{
					return null;
				}

				PdfCosDictionary current = null;
				for (int i = 0; i < kids.Length; ++i)
				{
					current = kids[i] as PdfCosDictionary;
					if (current == null)
					{
						PdfCosIndirectReference kidReference = kids[i] as PdfCosIndirectReference;
						if (kidReference != null)
						{
							current = PublishDirectory(kidReference, m_decryption) as PdfCosDictionary;
						}
					}

					current = ConnectDialog(current, pageIndex, ref index);
					if (current != null)
					{
						return current;
					}
				}

			}
			else
			{
				// The subtree is skipped without loading its kids; a leaf that did not match adds
				// 1 here.
				index = index + optionNodeCount;
			}

			return null;
		}

		/// <summary>
		/// Iterative walk, using an explicit stack instead of recursion, that replaces references
		/// with resolved objects throughout container. deep is passed as PublishDirectory's load
		/// argument, and with removeIndrectRef every container reached has TogglePage set to 0 and
		/// FreeAddin set true.
		/// </summary>
		internal void DetachFile(PdfCosObject container, bool removeIndrectRef, bool deep)
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();

			stack.Push(container);
			bool lightWeight = false;
			while (stack.Count > 0)
			{
				container = stack.Pop();
				switch (container.Type)
				{
					case PdfCosObjectType.Cos:
					case PdfCosObjectType.Dictionary:
						{
							if (container.Type == PdfCosObjectType.Cos && removeIndrectRef)
							{
								((PdfCosDictionaryContainer)container).TogglePage = 0;
								((PdfCosDictionaryContainer)container).FreeAddin = true;
							}

							PdfCosDictionary dictionary = (PdfCosDictionary)container;

							string[] keys = dictionary.Keys;
							for (int i = 0; i < keys.Length; ++i)
							{
								container = dictionary[keys[i]];

								PdfCosObjectType value = container.Type;

								lightWeight = container.RegisterActivator;

								if (container.Type == PdfCosObjectType.IndirectReference)
								{
									container = PublishDirectory(container as PdfCosIndirectReference, m_decryption, deep);
									if (container != null)
									{
										PdfCosObject copuChangedIndirectValue = dictionary[keys[i]];
										value = container.Type;
										dictionary[keys[i]] = container;

										if (container.Type == PdfCosObjectType.Cos)
										{
											container = (PdfCosDictionaryContainer)container;
											value = PdfCosObjectType.Dictionary;


											string type = ((PdfCosDictionary)container).SaveTeltanex(SR.VectorIndice10E, "");
											// A resolved container whose SR.VectorIndice10E value
											// is SR.ContractEngageOr or SR.VectorIndice11F gets
											// its reference put back and is not walked, which
											// keeps the walk from entering those nodes and the
											// links leading on from them.
											if (type == SR.ContractEngageOr || type == SR.VectorIndice11F)
											{
												value = PdfCosObjectType.IndirectReference;
												dictionary[keys[i]] = copuChangedIndirectValue;
											}
										}
										lightWeight = container.RegisterActivator;

									}
								}

								// Pushed when the value is a dictionary or array, including
								// resolved containers, or when RegisterActivator is set; a
								// container held directly, not through a reference, is pushed only
								// through that flag.
								if ((value == PdfCosObjectType.Array || value == PdfCosObjectType.Dictionary) | lightWeight)
								{
									stack.Push(container);
								}

							}

							dictionary.FreeAddin = false;
						}
						break;
					case PdfCosObjectType.Array:
						{
							PdfCosArray array = (PdfCosArray)container;

							for (int i = 0; i < array.Length; ++i)
							{
								container = array[i];

								PdfCosObjectType type = container.Type;
								if (container.Type == PdfCosObjectType.IndirectReference)
								{
									container = PublishDirectory(container as PdfCosIndirectReference, m_decryption, deep);
									if (container != null)
									{
										if (container.Type == PdfCosObjectType.Cos)
										{
											// In arrays only the SR.ContractEngageOr case is kept
											// as a reference.
											if (((PdfCosDictionary)container).SaveTeltanex(SR.VectorIndice10E, "") != SR.ContractEngageOr)
											{
												array[i] = container;
												type = PdfCosObjectType.Dictionary;
											}
										}
										else
										{
											type = container.Type;
											array[i] = container;
										}

									}
								}

								if (type == PdfCosObjectType.Array || type == PdfCosObjectType.Dictionary)
								{
									// An array is not pushed again when it holds itself.
									if (!ReferenceEquals(container, array))
										stack.Push(container);
								}
							}

							array.FreeAddin = false;
						}
						break;
				}
			}

		}
		#endregion

        #region LoadFromStream
        /// <summary>
        /// Rebuilds the table by scanning the file from offset instead of reading cross-reference
        /// sections. Every object header found records an 'n' entry; dictionaries of type
        /// SR.VectorIndice136 and trailer dictionaries found along the way become trailers at the
        /// front of m_configStore; entries from stream trailers are added afterwards. Always
        /// returns true.
        /// </summary>
        internal bool BuildAddin(long offset)
		{
			m_streamParser.Position = offset;

			long position = m_streamParser.Position;
			int l = m_streamParser.Read(m_readBuffer, 0, 1024);
			m_streamParser.Position = position;

			byte[] versionToken = { 0x25, 0x50, 0x44, 0x46, 0x2d };
			int versionStartIndex = WindowLayout.ClearVector(m_readBuffer, 0, versionToken);
			if (versionStartIndex >= 0)
			{


				// Skips the five-byte header token and its three version characters, 5 + 3 = 8
				// bytes.
				m_streamParser.Position = position + versionStartIndex + 8;
			}

			PdfCosObject encryptObject = null;
			PdfCosObject idObject = null;
			PdfCosObject rootObject = null;
			PdfCosObject infoObject = null;
			PdfCosObject prevObject = null;
			long contentOffset = 0;
			long lengthToEndOfLine = 0;
			long prevContentOffset = 0;
			long prevLengthToEndOfLine = 0;
			long numberOffset = 0;
			long maxObjNum = 0;
			var entries = new List<long[]>();
			int length = 0;
			ActivityType activityType;



			do
			{
				contentOffset = m_streamParser.Position;
				length = m_objectReader.CheckNode.RebuildSolution(m_readBuffer, out activityType);
				// Keeps the last two numbers seen with the start position of the older one, so a
				// header token can take the object number from the older number and the generation
				// from the newer.
				if (activityType == ActivityType.VectorIndice128)
				{
					prevContentOffset = numberOffset;
					prevLengthToEndOfLine = lengthToEndOfLine;

					numberOffset = contentOffset;
					lengthToEndOfLine = (int)EmulatorStream.CheckVector(m_readBuffer, 0, length);
				}

				if (activityType == ActivityType.namesInstance)
				{
					// Example: numbers 12 at offset 500 and 0 at offset 503, then the header
					// token, record object 12, generation 0, offset 500.
					long[] entry = { prevLengthToEndOfLine, lengthToEndOfLine, prevContentOffset };
					entries.Add(entry);
					if (prevLengthToEndOfLine > maxObjNum)
					{
						maxObjNum = prevLengthToEndOfLine;
					}


					PdfCosDictionary dic = CheckActivator(ref encryptObject, ref idObject);

					if (dic != null)
					{
						// Trailer values accumulate across the scan, so a later trailer without
						// Root keeps the Root seen earlier.
						if (dic.GetKeyValueAsString(PdfNames.Type,"") == SR.VectorIndice136)
						{
							if (dic[PdfNames.Encrypt] != null)
							{
								encryptObject = dic[PdfNames.Encrypt];
							}

							if (dic[PdfNames.ID] != null)
							{
								idObject = dic[PdfNames.ID];
							}

							if (dic[PdfNames.Root] != null)
							{
								rootObject = dic[PdfNames.Root];
							}

							if (dic[PdfNames.Info] != null)
							{
								infoObject = dic[PdfNames.Info];
							}

							if (dic[PdfNames.Prev] != null)
							{
								prevObject = dic[PdfNames.Prev];
							}

							// Size is the highest object number seen so far plus 1.
							var newDictionary = new PdfCosStream(dic.PublishBitmap);
							newDictionary[PdfNames.Size] = new PdfCosNumber(maxObjNum + 1);

							// Copy data stream from old to new
							var stream = dic as PdfCosStream;
							if (stream != null)
							{
								newDictionary.InternalStream = stream.InternalStream;
							}

							newDictionary[PdfNames.Root] = rootObject;
							newDictionary[PdfNames.Encrypt] = encryptObject;
							newDictionary[PdfNames.Info] = infoObject;
							newDictionary[PdfNames.Prev] = prevObject;
							newDictionary[PdfNames.ID] = idObject;

							// Inserted at the front, so after the scan index 0 holds the last
							// trailer in file order.
							m_configStore.Insert(0, newDictionary);
						}
					}
				}

				if (activityType == ActivityType.uriCount)
				{
					PdfCosDictionary dic = m_objectReader.CheckVector(m_readBuffer, 0L, 0);
					if (dic[PdfNames.Encrypt] != null)
					{
						encryptObject = dic[PdfNames.Encrypt];
					}

					if (dic[PdfNames.ID] != null)
					{
						idObject = dic[PdfNames.ID];
					}

					if (dic[PdfNames.Root] != null)
					{
						rootObject = dic[PdfNames.Root];
					}

					if (dic[PdfNames.Info] != null)
					{
						infoObject = dic[PdfNames.Info];
					}

					if (dic[PdfNames.Prev] != null)
					{
						prevObject = dic[PdfNames.Prev];
					}

					var cosDic = new PdfCosDictionary();
					cosDic[PdfNames.Size] = new PdfCosNumber(maxObjNum + 1);

					cosDic[PdfNames.Root] = rootObject;
					cosDic[PdfNames.Encrypt] = encryptObject;
					cosDic[PdfNames.Info] = infoObject;
					cosDic[PdfNames.Prev] = prevObject;
					cosDic[PdfNames.ID] = idObject;
					m_configStore.Insert(0, cosDic);
				}

				if (activityType == ActivityType.currentNames)
				{
					// Consumes one byte after this token before the scan goes on.
					m_streamParser.ReadByte();
				}

			} while (activityType != ActivityType.variableHandle);



			ViewPackage(maxObjNum + 1);
			for (int i = 0; i < entries.Count; ++i)
			{
				long[] value = entries[i];
				// Entries are applied in file order, so a later header for the same number
				// overwrites an earlier one.
				offset = value[0];
				lengthToEndOfLine = value[1];
				prevContentOffset = value[2];

				if (offset < 0)
				{
					continue;
				}

				// offset, generation, free/inuse flag
				m_encodedManager[offset] = new PdfXrefEntry(prevContentOffset, (int)lengthToEndOfLine, 'n');

			}

			for (int i = 0; i < m_configStore.Count; ++i)
			{
				PdfCosStream trailer = m_configStore[i] as PdfCosStream;
				if (trailer != null)
				{
					int size = trailer.CloneActivity(PdfNames.Length, 0);
					// Stream entries fill only slots the scan left empty, with no offset shift.
					this.ListTreeNode(trailer, size, 0);
				}
			}


			// always free null object
			m_encodedManager[0] = new PdfXrefEntry(0, 65536, 'f');

			return true;
		}//LoadFromStream

		/// <summary>
		/// Parses what follows an object header and leaves the stream positioned for the scan to
		/// continue. A dictionary is parsed, and for type SR.VectorIndice136 its encryption and ID
		/// entries are copied out through the ref arguments. Throws when the dictionary cannot be
		/// parsed.
		/// </summary>
		private PdfCosDictionary CheckActivator(ref PdfCosObject encryptObject, ref PdfCosObject idObject)
		{
			ActivityType activityType;
			long length = 0;
			long result = 0;
			PdfCosDictionary dic = null;
			string type = null;

			int loaded = m_objectReader.CheckNode.RebuildSolution(m_readBuffer, out activityType);
			if (activityType == ActivityType.uriCount)
			{
				dic = m_objectReader.CheckVector(m_readBuffer, 0L, 0);

				if (dic == null)
				{
					throw new PdfInvalidDataException(SR.VectorIndice11E);
				}

                type = dic.SaveTeltanex(SR.VectorIndice10E, "");

				if (type == SR.VectorIndice136)
				{
					if (dic[PdfNames.Encrypt] != null)
					{
						encryptObject = dic[PdfNames.Encrypt];
					}

					if (dic[PdfNames.ID] != null)
					{
						idObject = dic[PdfNames.ID];
					}
				}

				string strLength = dic.SaveTeltanex(SR.ContractEnglish, "");
				length = dic.CloneActivity(PdfNames.Length, 0);

				// length 1 marks a stream whose length is unknown, used when PdfNames.Length is a
				// reference or the SR.ContractEnglish value equals SR.TagInsidePane.
				if (length == 0)
				{
					// length maybe indirect object
					if (dic[PdfNames.Length] is PdfCosIndirectReference ||
						strLength == SR.TagInsidePane)
					{
						// we need to find out a stream.
						++length;
					}
				}
			}

			long loaded1 = m_objectReader.IncreaseDevice.Position;
			this.m_objectReader.CheckNode.RebuildSolution(this.m_readBuffer, out activityType);
			// When the next token after the dictionary is a number, the position is restored to
			// before that token and the dictionary is returned without looking for data.
			if (activityType == ActivityType.VectorIndice128 && dic != null)
			{
				m_objectReader.IncreaseDevice.Position = loaded1;
				return dic;
			}

			// Otherwise tokens are skipped until one of four kinds; only activePropStore leads
			// into reading data.
			while (activityType != ActivityType.activePropStore && activityType != ActivityType.pathInitialized && activityType != ActivityType.currentNames && activityType != ActivityType.variableHandle)
			{
				loaded = this.m_objectReader.CheckNode.RebuildSolution(this.m_readBuffer, out activityType);
			}

			if (activityType == ActivityType.activePropStore)
			{
				int readed;
				var val = m_streamParser.ReadByte();
				// A carriage return may be followed by a line feed, and both are consumed so that
				// result is the first data byte.
				if (val == '\x0d')
				{
					val = m_streamParser.Peek();
					if (val == 10)
					{
						m_streamParser.ReadByte();
					}
				}

				result = m_streamParser.Position;

				if (length > 0)
				{
					// For type SR.VectorIndice136 the data is read into a new stream object that
					// replaces dic.
					if (type == SR.VectorIndice136)
					{

						var stream = new PdfCosStream(dic.PublishBitmap);
						var buffer = new byte[length];
						readed = m_streamParser.Read(buffer, 0, buffer.Length);
						var blockStream = new PdfBlockStream();
						blockStream.Write(buffer, 0, buffer.Length);
						stream.InternalStream = blockStream;
						dic = stream;
					}
					else
					{
						// Other streams are skipped by their declared length; if the token after
						// that is not userDataHeader, the data is scanned byte by byte from its
						// start instead.
						m_streamParser.Position = result + length;
						loaded = m_objectReader.CheckNode.RebuildSolution(m_readBuffer, out activityType);

						if (activityType != ActivityType.userDataHeader)
						{
							m_streamParser.Position = result;

							// try "endobj directly"

							byte[] endStream = { 0x65, 0x6e, 0x64, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6d };

							byte[] endObj = { 0x65, 0x6e, 0x64, 0x6f, 0x62, 0x6a };

							var endLength = endObj.Length;

							readed = m_streamParser.Read(m_readBuffer, 0, endLength);
							while (!WindowLayout.UpdateSelection(m_readBuffer, 0, endStream, 0, endLength) &&
								  !WindowLayout.UpdateSelection(m_readBuffer, 0, endObj, 0, endLength))
							{
								val = m_streamParser.ReadByte();
								if (val == -1)
								{
									break;
								}

								// Sliding window: the buffer shifts left by one byte and takes the
								// new byte at the end, then is compared with the first six bytes
								// of each marker table; the loop stops on a match or at the end of
								// the file, leaving the position just after the window.
								for (var i = 0; i < endLength - 1; ++i)
								{
									m_readBuffer[i] = m_readBuffer[i + 1];
								}
								m_readBuffer[endLength - 1] = (byte)val;
							}

							length = m_streamParser.Position - result - endLength;
						}
					}
				}
			}

			return dic;
		}

		/// <summary>
		/// Sets the catalog from the table entry of the first trailer's Root reference without
		/// parsing anything; that entry must exist, and only its cached object is used.
		/// </summary>
		internal void HideRegistry()
		{
			var rootReference = m_configStore[0][PdfNames.Root] as PdfCosIndirectReference;

			if (rootReference != null)
			{
				PdfXrefEntry entry = LoadSelection[rootReference.ObjectNumber];
				m_contractCatalog = new QueueType(entry.ReferencedObject as PdfCosDictionary);
			}
		}

		#endregion
	}
}
#pragma warning restore 1591
