/*
 * Reads the object structure of a PDF file from a seekable stream and loads objects only when they
 * are asked for. EditCommand checks the file signature, finds the offset of the last
 * cross-reference section near the end of the file and follows the chain of sections, in table or
 * stream form. This fills variableEnabled with one entry per object number and namesInstance with
 * each section's trailer. SelectTreeNode can instead rebuild the table by scanning object headers
 * directly. Detach, UnregisterCondition, IncreaseStore and DisableToolbar then load the security
 * handler, catalog, page tree root and info dictionary, and later lookups go through DeleteStore,
 * which parses each object once and caches it in its table entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Win
{
	internal class StoreConverterAddinService
	{
		/// <summary>
		/// Wrapper around the input stream; every parse step seeks or reads it, so any method here
		/// moves the shared position and later reads must seek first.
		/// </summary>
		private ConfigEventArgsAddinService uriHeader;

		/// <summary>
		/// Object parser over uriHeader; its AddAddin tokenizer reads the single tokens used by the
		/// section and object-header scanners.
		/// </summary>
		private MemoryListAddinService keywordsCollection;

		/// <summary>
		/// 64 KiB scratch buffer shared by every token and object read; each read overwrites it, so
		/// its contents are only valid until the next parse call.
		/// </summary>
		private readonly byte[] activeManager = new byte[65536];

		/// <summary>
		/// Security handler passed to every DeleteStore call so object data can be decrypted; it
		/// stays null until Detach runs.
		/// </summary>
		private PdfSecurityHandler versionToken;

		/// <summary>
		/// Offset of the first cross-reference section, taken from the file tail by
		/// SplitDeployment; -1 when none was found.
		/// </summary>
		private long dataHeader;

		/// <summary>
		/// Set once any section in stream form has been parsed by ListBitmap.
		/// </summary>
		private bool currentCaption;

		/// <summary>
		/// Trailer dictionaries in the order their sections were parsed; index 0 belongs to the
		/// section at the starting offset and is what Detach, UnregisterCondition and
		/// DisableToolbar read.
		/// </summary>
		private List<PdfCosStream> namesInstance;

		/// <summary>
		/// Catalog wrapper built by UnregisterCondition or ExitEmulator; most page and name-tree
		/// methods index it, so they need it to be set first.
		/// </summary>
		private PluginSetAddinService currentName;

		/// <summary>
		/// Info dictionary loaded by DisableToolbar; stays null when the trailer has no usable Info
		/// entry.
		/// </summary>
		private PdfCosDictionaryContainer parentOutput;

		/// <summary>
		/// Object table indexed by object number. Each entry stores a location (AddAddin), a second
		/// number, a kind in FormatConfig ('n', 'o' or 'f') and the cached parsed object in
		/// EditNetwork. OpenDrive only ever grows it.
		/// </summary>
		private ToolbarDictionaryAddinService[] variableEnabled;

		/// <summary>
		/// Page list filled by the page-tree walks, in depth-first order of the Kids arrays.
		/// </summary>
		private List<PdfCosObject> currentOutput;

		/// <summary>
		/// Page count read by IncreaseStore; it bounds the index accepted by the page lookup
		/// methods, so they throw until IncreaseStore has run.
		/// </summary>
		private int propStoreInitialized;

		/// <summary>
		/// Section offsets already followed during one EditCommand run, so a chain of sections that
		/// loops back on itself ends instead of recursing forever.
		/// </summary>
		private readonly HashSet<long> visitedOffsets = new HashSet<long>();

		internal StoreConverterAddinService(Stream uriHeader)
		{
			// The parser is built over the wrapped stream, not the raw one, so both read through
			// the same position.
			this.uriHeader = new ConfigEventArgsAddinService(uriHeader);
			keywordsCollection = new MemoryListAddinService(this.uriHeader);
			namesInstance = new List<PdfCosStream>();
			currentOutput = new List<PdfCosObject>();
		}

		/// <summary>
		/// Sets up decryption from the first trailer. The default handler is installed first so the
		/// encryption dictionary itself can be resolved through DeleteStore, then the first byte
		/// string of the trailer array (key 112620) and the caller's password are passed to
		/// PdfStandardSecurityHandler.FindProject. If either the reference or the dictionary is
		/// missing, the default handler stays in place. The parser receives the new handler so
		/// later stream data is read with it.
		/// </summary>
		internal void Detach(string uriHeader)
		{
			versionToken = new DatabaseResolverAddinService();
			// namesInstance must already hold a trailer, so this needs a successful EditCommand or
			// SelectTreeNode beforehand; otherwise index 0 throws.
			TextFileTableAddinService textFileTableAddinService = namesInstance[0][VectorSiteAddinService.EditPlugin(112603)] as TextFileTableAddinService;
			if (textFileTableAddinService != null)
			{
				PdfCosDictionaryContainer pdfCosDictionaryContainer = DeleteStore(textFileTableAddinService, versionToken) as PdfCosDictionaryContainer;
				if (pdfCosDictionaryContainer != null)
				{
					PdfCosArray pdfCosArray = namesInstance[0][VectorSiteAddinService.EditPlugin(112620)] as PdfCosArray;
					byte[] binaryValue = (pdfCosArray[0] as PdfCosString).BinaryValue;
					versionToken = PdfStandardSecurityHandler.FindProject(pdfCosDictionaryContainer, binaryValue, uriHeader);
					keywordsCollection.ConnectPane = versionToken;
				}
			}
		}

		/// <summary>
		/// Loads the catalog from the first trailer's Root reference and throws
		/// ControlFactoryAddinService when the reference is missing or does not resolve to a
		/// dictionary container.
		/// </summary>
		internal void UnregisterCondition()
		{
			TextFileTableAddinService textFileTableAddinService = namesInstance[0][PdfNames.Root] as TextFileTableAddinService;
			if (textFileTableAddinService == null)
			{
				throw new ControlFactoryAddinService(VectorSiteAddinService.EditPlugin(112627));
			}
			PdfCosDictionaryContainer pdfCosDictionaryContainer = DeleteStore(textFileTableAddinService, versionToken) as PdfCosDictionaryContainer;
			if (pdfCosDictionaryContainer == null)
			{
				throw new ControlFactoryAddinService(VectorSiteAddinService.EditPlugin(112704));
			}
			// The wrapper keeps the catalog's object number and replaces the cached table entry,
			// so later DeleteStore calls for that number return this same wrapper.
			currentName = new PluginSetAddinService(pdfCosDictionaryContainer);
			currentName.DeleteStore = pdfCosDictionaryContainer.DeleteStore;
			variableEnabled[pdfCosDictionaryContainer.DeleteStore].EditNetwork = currentName;
		}

		/// <summary>
		/// Optional counterpart of UnregisterCondition for the Info entry; a missing or
		/// unresolvable entry leaves parentOutput null without an error.
		/// </summary>
		internal void DisableToolbar()
		{
			TextFileTableAddinService textFileTableAddinService = namesInstance[0][PdfNames.Info] as TextFileTableAddinService;
			if (textFileTableAddinService != null)
			{
				parentOutput = DeleteStore(textFileTableAddinService, versionToken) as PdfCosDictionaryContainer;
			}
		}

		/// <summary>
		/// Builds the page list. CheckMethod runs first because it can resolve kids and add entries
		/// to currentOutput, so the list is cleared before GenerateBookmark refills it with every
		/// leaf page in tree order.
		/// </summary>
		internal void ExtractQueue()
		{
			PdfCosDictionary pdfCosDictionary = currentName[MivaFen.Core.PdfNames.Pages] as PdfCosDictionary;
			CheckMethod(pdfCosDictionary);
			currentOutput.Clear();
			GenerateBookmark(pdfCosDictionary);
		}

		/// <summary>
		/// Resolves the page tree root and puts it back into the catalog as a dictionary container,
		/// so later walks find a resolved object under Pages. It throws when Pages is not a
		/// reference or resolves to anything but a dictionary.
		/// </summary>
		internal PdfCosDictionary IncreaseStore()
		{
			TextFileTableAddinService textFileTableAddinService = currentName[MivaFen.Core.PdfNames.Pages] as TextFileTableAddinService;
			if (textFileTableAddinService == null)
			{
				throw new ControlFactoryAddinService(VectorSiteAddinService.EditPlugin(112775));
			}
			PdfCosDictionaryContainer pdfCosDictionaryContainer = null;
			PdfCosObject pdfCosObject = DeleteStore(textFileTableAddinService, versionToken);
			if (pdfCosObject == null || (pdfCosObject.Type != PdfCosObjectType.Dictionary && pdfCosObject.Type != PdfCosObjectType.Cos))
			{
				throw new ControlFactoryAddinService(VectorSiteAddinService.EditPlugin(112862));
			}
			// A plain dictionary is wrapped here and given the reference's object number; a
			// container already carries its own number and is used as is.
			if (pdfCosObject.Type == PdfCosObjectType.Dictionary)
			{
				pdfCosDictionaryContainer = new PdfCosDictionaryContainer(pdfCosObject as PdfCosDictionary);
				pdfCosDictionaryContainer.DeleteStore = textFileTableAddinService.SelectTreeNode;
			}
			else
			{
				pdfCosDictionaryContainer = (pdfCosObject as PdfCosDictionaryContainer);
			}
			currentName[MivaFen.Core.PdfNames.Pages] = pdfCosDictionaryContainer;
			// An indirect Count is resolved and stored back so the EditCommand lookup below reads
			// a number rather than a reference.
			if (pdfCosDictionaryContainer[MivaFen.Core.PdfNames.Count] != null && pdfCosDictionaryContainer[MivaFen.Core.PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
			{
				PdfCosObject value = DeleteStore(pdfCosDictionaryContainer[MivaFen.Core.PdfNames.Count] as TextFileTableAddinService, versionToken);
				pdfCosDictionaryContainer[MivaFen.Core.PdfNames.Count] = value;
			}
			// The count read here sets propStoreInitialized, the upper bound for
			// UnregisterSolution, HideRegistry, DeleteDisk and RebuildCondition; a missing key
			// gives 0, and then every page index is rejected.
			propStoreInitialized = pdfCosDictionaryContainer.EditCommand(VectorSiteAddinService.EditPlugin(112935), 0);
			return pdfCosDictionaryContainer;
		}

		/// <summary>
		/// Walks the page tree and resolves kids only where a node's Kids length differs from its
		/// count (key 112935). Where they match, the kids are appended to currentOutput unresolved.
		/// The marker key 112948 is set to the null object while a node is being visited, so a node
		/// reached again through a cycle returns at once. It is removed on the way out.
		/// </summary>
		private void CheckMethod(PdfCosDictionary uriHeader)
		{
			if (uriHeader[VectorSiteAddinService.EditPlugin(112948)] != null)
			{
				return;
			}
			uriHeader[VectorSiteAddinService.EditPlugin(112948)] = PdfCosNull.UnregisterBuilder;
			PdfCosArray pdfCosArray = uriHeader[MivaFen.Core.PdfNames.Kids] as PdfCosArray;
			if (pdfCosArray == null && uriHeader[MivaFen.Core.PdfNames.Kids] is TextFileTableAddinService)
			{
				pdfCosArray = (DeleteStore(uriHeader[MivaFen.Core.PdfNames.Kids] as TextFileTableAddinService, versionToken) as PdfCosArray);
			}
			int value = uriHeader.EditCommand(VectorSiteAddinService.EditPlugin(112935), 0);
			if (pdfCosArray != null)
			{
				if (pdfCosArray.Length != value)
				{
					for (int i = 0; i < pdfCosArray.Length; i++)
					{
						TextFileTableAddinService textFileTableAddinService = pdfCosArray[i] as TextFileTableAddinService;
						if (textFileTableAddinService != null)
						{
							PdfCosObject pdfCosObject = DeleteStore(textFileTableAddinService, versionToken);
							if (pdfCosObject != null)
							{
								pdfCosArray[i] = pdfCosObject;
								CheckMethod(pdfCosObject as PdfCosDictionaryContainer);
							}
						}
					}
					// HideRegistry is reset on the kids array and the node after their entries are
					// replaced in place.
					pdfCosArray.HideRegistry = false;
				}
				else
				{
					for (int j = 0; j < pdfCosArray.Length; j++)
					{
						currentOutput.Add(pdfCosArray[j]);
					}
				}
			}
			uriHeader.SplitDeployment(VectorSiteAddinService.EditPlugin(112948));
			uriHeader.HideRegistry = false;
		}

		/// <summary>
		/// Depth-first collection of leaf pages. Each kid reference is resolved and stored back
		/// into its Kids array, and any node whose Kids entry is not an array, even after
		/// resolving, counts as a leaf and is appended to currentOutput. It uses the same visit
		/// marker as CheckMethod to stop on cycles.
		/// </summary>
		private void GenerateBookmark(PdfCosDictionary uriHeader)
		{
			if (uriHeader[VectorSiteAddinService.EditPlugin(112948)] != null)
			{
				return;
			}
			uriHeader[VectorSiteAddinService.EditPlugin(112948)] = PdfCosNull.UnregisterBuilder;
			PdfCosArray pdfCosArray = uriHeader[MivaFen.Core.PdfNames.Kids] as PdfCosArray;
			if (pdfCosArray == null && uriHeader[MivaFen.Core.PdfNames.Kids] is TextFileTableAddinService)
			{
				pdfCosArray = (DeleteStore(uriHeader[MivaFen.Core.PdfNames.Kids] as TextFileTableAddinService, versionToken) as PdfCosArray);
			}
			if (pdfCosArray != null)
			{
				for (int i = 0; i < pdfCosArray.Length; i++)
				{
					PdfCosDictionary pdfCosDictionary = pdfCosArray[i] as PdfCosDictionary;
					if (pdfCosDictionary == null && pdfCosArray[i] is TextFileTableAddinService)
					{
						pdfCosDictionary = (DeleteStore(pdfCosArray[i] as TextFileTableAddinService, versionToken) as PdfCosDictionary);
					}
					if (pdfCosDictionary != null)
					{
						pdfCosArray[i] = pdfCosDictionary;
						GenerateBookmark(pdfCosDictionary as PdfCosDictionaryContainer);
					}
				}
				pdfCosArray.HideRegistry = false;
			}
			else
			{
				currentOutput.Add(uriHeader);
			}
			uriHeader.SplitDeployment(VectorSiteAddinService.EditPlugin(112948));
			uriHeader.HideRegistry = false;
		}

		/// <summary>
		/// Loads every table entry that has no cached object yet. Entries already resolved, for
		/// example through DeleteStore, are skipped.
		/// </summary>
		internal void ProcessStream()
		{
			for (int i = 0; i < variableEnabled.Length; i++)
			{
				if (variableEnabled[i] == null || variableEnabled[i].EditNetwork != null)
				{
					continue;
				}
				switch (variableEnabled[i].FormatConfig)
				{
				case 'n':
				{
					// An 'n' entry stores a byte offset; the object is parsed there into the
					// shared buffer and cached.
					uriHeader.Seek(variableEnabled[i].AddAddin, SeekOrigin.Begin);
					variableEnabled[i].EditNetwork = keywordsCollection.ExitImage(activeManager);
					PdfCosStream pdfCosStream = variableEnabled[i].EditNetwork as PdfCosStream;
					// Stream data is read separately only when the stream has a data offset, no
					// data yet, and an indirect Length; the length reference is resolved first
					// because the parser could not know the size while reading the dictionary.
					if (pdfCosStream != null && pdfCosStream.AttachWindow > 0L && pdfCosStream.InternalStream == null && pdfCosStream[MivaFen.Core.PdfNames.Length] is TextFileTableAddinService)
					{
						PdfCosNumber pdfCosNumber = DeleteStore(pdfCosStream[MivaFen.Core.PdfNames.Length] as TextFileTableAddinService, versionToken) as PdfCosNumber;
						if (pdfCosNumber != null)
						{
							uriHeader.Seek(pdfCosStream.AttachWindow, SeekOrigin.Begin);
							pdfCosStream.InternalStream = keywordsCollection.ExtractDrive((int)pdfCosNumber.Value, (int)pdfCosStream.DeleteStore, (int)pdfCosStream.ReplaceAspect, versionToken, activeManager);
						}
					}
					break;
				}
				case 'o':
				{
					// For an 'o' entry AddAddin holds the number of the stream that contains the
					// object. That stream is resolved through DeleteStore and unpacked by
					// RemoveAssembly.
					TextFileTableAddinService uriHeader = new TextFileTableAddinService((int)variableEnabled[i].AddAddin, 0);
					PdfCosStream pdfCosStream = DeleteStore(uriHeader, versionToken) as PdfCosStream;
					RemoveAssembly(pdfCosStream, i);
					break;
				}
				case 'f':
					variableEnabled[i].EditNetwork = PdfCosNull.UnregisterBuilder;
					break;
				}
			}
		}

		/// <summary>
		/// Resolves one named entry of the catalog, looking first in the catalog itself and then in
		/// its Names dictionary. The Names dictionary is resolved and cached back into the catalog
		/// if needed. A found value is stored back where it was found, and dictionaries and arrays
		/// have their nested references resolved by RemoveBitmap without resetting container
		/// numbers.
		/// </summary>
		internal void ConnectOptions(string uriHeader)
		{
			PdfCosDictionary pdfCosDictionary = currentName;
			PdfCosObject pdfCosObject = pdfCosDictionary[uriHeader];
			if (pdfCosObject == null)
			{
				PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[MivaFen.Core.PdfNames.Names] as PdfCosDictionary;
				if (pdfCosDictionary2 == null)
				{
					TextFileTableAddinService textFileTableAddinService = currentName[MivaFen.Core.PdfNames.Names] as TextFileTableAddinService;
					if (textFileTableAddinService != null)
					{
						pdfCosDictionary2 = (DeleteStore(textFileTableAddinService, versionToken) as PdfCosDictionary);
						if (pdfCosDictionary2 != null)
						{
							currentName[MivaFen.Core.PdfNames.Names] = pdfCosDictionary2;
						}
					}
				}
				if (pdfCosDictionary2 != null)
				{
					pdfCosDictionary = pdfCosDictionary2;
					pdfCosObject = pdfCosDictionary[uriHeader];
				}
			}
			if (pdfCosObject != null && pdfCosObject.Type == PdfCosObjectType.IndirectReference)
			{
				pdfCosObject = DeleteStore(pdfCosObject as TextFileTableAddinService, versionToken);
			}
			if (pdfCosObject != null)
			{
				pdfCosDictionary[uriHeader] = pdfCosObject;
				if (pdfCosObject.Type == PdfCosObjectType.Cos || pdfCosObject.Type == PdfCosObjectType.Dictionary || pdfCosObject.Type == PdfCosObjectType.Array)
				{
					RemoveBitmap(pdfCosObject, false);
				}
			}
		}

		/// <summary>
		/// Runs CheckMethod on the page tree, then resolves the catalog's Outlines dictionary and
		/// walks it with container numbers reset. Returns null when there is no outline. The
		/// resolved outline is not written back into the catalog.
		/// </summary>
		internal PdfCosDictionary ClearBookmark()
		{
			CheckMethod(currentName[MivaFen.Core.PdfNames.Pages] as PdfCosDictionary);
			PdfCosDictionary pdfCosDictionary = currentName[MivaFen.Core.PdfNames.Outlines] as PdfCosDictionary;
			if (pdfCosDictionary == null && currentName[MivaFen.Core.PdfNames.Outlines] is TextFileTableAddinService)
			{
				pdfCosDictionary = (DeleteStore(currentName[MivaFen.Core.PdfNames.Outlines] as TextFileTableAddinService, versionToken) as PdfCosDictionary);
			}
			if (pdfCosDictionary != null)
			{
				RemoveBitmap(pdfCosDictionary, true);
			}
			return pdfCosDictionary;
		}

		/// <summary>
		/// Resolves Names, caching it in the catalog, then its JavaScript entry, caching it in
		/// Names, and walks the JavaScript tree with container numbers reset. Without a Names
		/// dictionary it returns at once.
		/// </summary>
		internal void AllocateVector()
		{
			PdfCosDictionary pdfCosDictionary = currentName[MivaFen.Core.PdfNames.Names] as PdfCosDictionary;
			if (pdfCosDictionary == null && currentName[MivaFen.Core.PdfNames.Names] is TextFileTableAddinService)
			{
				pdfCosDictionary = (DeleteStore(currentName[MivaFen.Core.PdfNames.Names] as TextFileTableAddinService, versionToken) as PdfCosDictionary);
				if (pdfCosDictionary != null)
				{
					currentName[MivaFen.Core.PdfNames.Names] = pdfCosDictionary;
				}
			}
			if (pdfCosDictionary == null)
			{
				return;
			}
			PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[MivaFen.Core.PdfNames.JavaScript] as PdfCosDictionary;
			if (pdfCosDictionary2 == null && pdfCosDictionary[MivaFen.Core.PdfNames.JavaScript] is TextFileTableAddinService)
			{
				pdfCosDictionary2 = (DeleteStore(pdfCosDictionary[MivaFen.Core.PdfNames.JavaScript] as TextFileTableAddinService, versionToken) as PdfCosDictionary);
			}
			if (pdfCosDictionary2 != null)
			{
				pdfCosDictionary[MivaFen.Core.PdfNames.JavaScript] = pdfCosDictionary2;
				RemoveBitmap(pdfCosDictionary2, true);
			}
		}

		/// <summary>
		/// Same steps as AllocateVector, applied to the EmbeddedFiles entry of the Names
		/// dictionary.
		/// </summary>
		internal void AddIcon()
		{
			PdfCosDictionary pdfCosDictionary = currentName[MivaFen.Core.PdfNames.Names] as PdfCosDictionary;
			if (pdfCosDictionary == null && currentName[MivaFen.Core.PdfNames.Names] is TextFileTableAddinService)
			{
				pdfCosDictionary = (DeleteStore(currentName[MivaFen.Core.PdfNames.Names] as TextFileTableAddinService, versionToken) as PdfCosDictionary);
				if (pdfCosDictionary != null)
				{
					currentName[MivaFen.Core.PdfNames.Names] = pdfCosDictionary;
				}
			}
			if (pdfCosDictionary != null)
			{
				PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[MivaFen.Core.PdfNames.EmbeddedFiles] as PdfCosDictionary;
				if (pdfCosDictionary2 == null && pdfCosDictionary[MivaFen.Core.PdfNames.EmbeddedFiles] is TextFileTableAddinService)
				{
					pdfCosDictionary2 = (DeleteStore(pdfCosDictionary[MivaFen.Core.PdfNames.EmbeddedFiles] as TextFileTableAddinService, versionToken) as PdfCosDictionary);
				}
				if (pdfCosDictionary2 != null)
				{
					pdfCosDictionary[MivaFen.Core.PdfNames.EmbeddedFiles] = pdfCosDictionary2;
					RemoveBitmap(pdfCosDictionary2, true);
				}
			}
		}

		/// <summary>
		/// Same steps as AllocateVector, applied to the Dests entry of the Names dictionary.
		/// </summary>
		internal void ListPage()
		{
			PdfCosDictionary pdfCosDictionary = currentName[MivaFen.Core.PdfNames.Names] as PdfCosDictionary;
			if (pdfCosDictionary == null && currentName[MivaFen.Core.PdfNames.Names] is TextFileTableAddinService)
			{
				pdfCosDictionary = (DeleteStore(currentName[MivaFen.Core.PdfNames.Names] as TextFileTableAddinService, versionToken) as PdfCosDictionary);
				if (pdfCosDictionary != null)
				{
					currentName[MivaFen.Core.PdfNames.Names] = pdfCosDictionary;
				}
			}
			if (pdfCosDictionary != null)
			{
				PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[MivaFen.Core.PdfNames.Dests] as PdfCosDictionary;
				if (pdfCosDictionary2 == null && pdfCosDictionary[MivaFen.Core.PdfNames.Dests] is TextFileTableAddinService)
				{
					pdfCosDictionary2 = (DeleteStore(pdfCosDictionary[MivaFen.Core.PdfNames.Dests] as TextFileTableAddinService, versionToken) as PdfCosDictionary);
				}
				if (pdfCosDictionary2 != null)
				{
					pdfCosDictionary[MivaFen.Core.PdfNames.Dests] = pdfCosDictionary2;
					RemoveBitmap(pdfCosDictionary2, true);
				}
			}
		}

		/// <summary>
		/// Loads a page by zero-based index and resolves its entries one level deep. The first flag
		/// decides whether the annotation tree is walked, and the second whether an indirect
		/// contents entry is turned into an array. Every other key has a reference replaced by its
		/// resolved object, and the returned dictionary has HideRegistry reset.
		/// </summary>
		internal PdfCosDictionary UnregisterSolution(int uriHeader, bool keywordsCollection, bool versionToken)
		{
			if (uriHeader < 0 || uriHeader >= propStoreInitialized)
			{
				throw new ArgumentOutOfRangeException(VectorSiteAddinService.EditPlugin(112965));
			}
			PdfCosDictionary pdfCosDictionary = RebuildCondition(uriHeader);
			// The key list is taken up front, so entries replaced inside the loop do not change
			// which keys are visited.
			string[] keys = pdfCosDictionary.Keys;
			foreach (string text in keys)
			{
				if (text == VectorSiteAddinService.EditPlugin(112986))
				{
					if (keywordsCollection)
					{
						RemoveBitmap(pdfCosDictionary[MivaFen.Core.PdfNames.Annots], false);
					}
					continue;
				}
				if (text == VectorSiteAddinService.EditPlugin(548))
				{
					if (versionToken && pdfCosDictionary[MivaFen.Core.PdfNames.Contents].Type == PdfCosObjectType.IndirectReference)
					{
						PdfCosObject pdfCosObject2 = pdfCosDictionary[MivaFen.Core.PdfNames.Contents];
						TextFileTableAddinService textFileTableAddinService7 = pdfCosObject2 as TextFileTableAddinService;
						long deleteStore = textFileTableAddinService7.SelectTreeNode;
						// Contents is resolved here only to learn its kind; the page keeps the
						// reference either way.
						pdfCosObject2 = DeleteStore(textFileTableAddinService7, this.versionToken);
						// When contents resolves to a container, the cached table entry is cleared
						// so a later lookup parses it again. Contents becomes a one-element array
						// holding the original reference.
						if (pdfCosObject2.Type == PdfCosObjectType.Cos)
						{
							variableEnabled[deleteStore].EditNetwork = null;
							PdfCosArray pdfCosArray = new PdfCosArray();
							pdfCosArray.Add(textFileTableAddinService7);
							pdfCosDictionary[MivaFen.Core.PdfNames.Contents] = pdfCosArray;
						}
					}
					continue;
				}
				if (text == VectorSiteAddinService.EditPlugin(113001))
				{
					PdfCosObject pdfCosObject = pdfCosDictionary[MivaFen.Core.PdfNames.Resources];
					if (pdfCosObject.Type == PdfCosObjectType.IndirectReference)
					{
						pdfCosObject = DeleteStore(pdfCosObject as TextFileTableAddinService, this.versionToken);
					}
					if (pdfCosObject == null)
					{
						continue;
					}
					pdfCosDictionary[MivaFen.Core.PdfNames.Resources] = pdfCosObject;
					PdfCosDictionary pdfCosDictionary2 = pdfCosObject as PdfCosDictionary;
					// Only these six resource categories are resolved, and only one level deep.
					// Their own entries stay as references.
					TextFileTableAddinService textFileTableAddinService = pdfCosDictionary2[MivaFen.Core.PdfNames.Font] as TextFileTableAddinService;
					if (textFileTableAddinService != null)
					{
						pdfCosDictionary2[MivaFen.Core.PdfNames.Font] = DeleteStore(textFileTableAddinService, this.versionToken);
					}
					TextFileTableAddinService textFileTableAddinService2 = pdfCosDictionary2[MivaFen.Core.PdfNames.XObject] as TextFileTableAddinService;
					if (textFileTableAddinService2 != null)
					{
						pdfCosDictionary2[MivaFen.Core.PdfNames.XObject] = DeleteStore(textFileTableAddinService2, this.versionToken);
					}
					TextFileTableAddinService textFileTableAddinService3 = pdfCosDictionary2[MivaFen.Core.PdfNames.ColorSpace] as TextFileTableAddinService;
					if (textFileTableAddinService3 != null)
					{
						pdfCosDictionary2[MivaFen.Core.PdfNames.ColorSpace] = DeleteStore(textFileTableAddinService3, this.versionToken);
					}
					TextFileTableAddinService textFileTableAddinService4 = pdfCosDictionary2[MivaFen.Core.PdfNames.Pattern] as TextFileTableAddinService;
					if (textFileTableAddinService4 != null)
					{
						pdfCosDictionary2[MivaFen.Core.PdfNames.Pattern] = DeleteStore(textFileTableAddinService4, this.versionToken);
					}
					TextFileTableAddinService textFileTableAddinService5 = pdfCosDictionary2[MivaFen.Core.PdfNames.Shading] as TextFileTableAddinService;
					if (textFileTableAddinService5 != null)
					{
						pdfCosDictionary2[MivaFen.Core.PdfNames.Shading] = DeleteStore(textFileTableAddinService5, this.versionToken);
					}
					TextFileTableAddinService textFileTableAddinService6 = pdfCosDictionary2[MivaFen.Core.PdfNames.Properties] as TextFileTableAddinService;
					if (textFileTableAddinService6 != null)
					{
						pdfCosDictionary2[MivaFen.Core.PdfNames.Properties] = DeleteStore(textFileTableAddinService6, this.versionToken);
					}
					pdfCosDictionary2.HideRegistry = false;
					continue;
				}
				PdfCosObject pdfCosObject3 = pdfCosDictionary[text];
				if (pdfCosObject3.Type == PdfCosObjectType.IndirectReference)
				{
					pdfCosObject3 = DeleteStore(pdfCosObject3 as TextFileTableAddinService, this.versionToken);
					pdfCosDictionary[text] = pdfCosObject3;
				}
			}
			pdfCosDictionary.HideRegistry = false;
			return pdfCosDictionary;
		}

		/// <summary>
		/// Loads a page by index and resolves its whole reachable object graph with RemoveBitmap,
		/// resetting the number and flag on each container met.
		/// </summary>
		internal PdfCosDictionary HideRegistry(int uriHeader)
		{
			if (uriHeader < 0 || uriHeader >= propStoreInitialized)
			{
				throw new ArgumentOutOfRangeException(VectorSiteAddinService.EditPlugin(112965));
			}
			PdfCosDictionary pdfCosDictionary = RebuildCondition(uriHeader);
			RemoveBitmap(pdfCosDictionary, true);
			return pdfCosDictionary;
		}

		/// <summary>
		/// Returns a new dictionary holding only the page's own MediaBox, CropBox, Rotate, Contents
		/// and Resources entries, with everything reachable from them resolved. Values are read
		/// from the page only, never from parent nodes, and keys missing on the page are copied as
		/// whatever the indexer returns.
		/// </summary>
		internal PdfCosDictionary DeleteDisk(int uriHeader)
		{
			if (uriHeader < 0 || uriHeader >= propStoreInitialized)
			{
				throw new ArgumentOutOfRangeException(VectorSiteAddinService.EditPlugin(112965));
			}
			PdfCosDictionary pdfCosDictionary = RebuildCondition(uriHeader);
			PdfCosDictionary pdfCosDictionary2 = new PdfCosDictionary();
			pdfCosDictionary2[MivaFen.Core.PdfNames.MediaBox] = pdfCosDictionary[MivaFen.Core.PdfNames.MediaBox];
			pdfCosDictionary2[MivaFen.Core.PdfNames.CropBox] = pdfCosDictionary[MivaFen.Core.PdfNames.CropBox];
			pdfCosDictionary2[MivaFen.Core.PdfNames.Rotate] = pdfCosDictionary[MivaFen.Core.PdfNames.Rotate];
			pdfCosDictionary2[MivaFen.Core.PdfNames.Contents] = pdfCosDictionary[MivaFen.Core.PdfNames.Contents];
			pdfCosDictionary2[MivaFen.Core.PdfNames.Resources] = pdfCosDictionary[MivaFen.Core.PdfNames.Resources];
			RemoveBitmap(pdfCosDictionary2, true);
			return pdfCosDictionary2;
		}

		internal MemoryListAddinService DisablePath => keywordsCollection;

		internal PdfSecurityHandler DetachDockingPane => versionToken;

		internal long GenerateProject => dataHeader;

		internal bool DeleteDevice => currentCaption;

		internal PluginSetAddinService SearchDirectory => currentName;

		internal PdfCosDictionaryContainer SaveStore => parentOutput;

		internal ToolbarDictionaryAddinService[] UnregisterEditor => variableEnabled;

		internal List<PdfCosObject> BatchBuildConnection => currentOutput;

		internal int RegisterLine => propStoreInitialized;

		/// <summary>
		/// Number of table slots, which is one more than the highest object number the table can
		/// hold.
		/// </summary>
		internal long FindProject => variableEnabled.Length;

		/// <summary>
		/// Runs the whole table load: checks the signature, finds the starting offset and follows
		/// the section chain. It succeeds only if every 'n' entry points inside the stream; an
		/// offset of -1 or 0, a failed section or a repeated offset gives false.
		/// </summary>
		internal bool EditCommand()
		{
			bool result = false;
			if (ReplaceAction())
			{
				dataHeader = SplitDeployment();
				// Cleared before each run so offsets from an earlier call do not count as already
				// visited.
				visitedOffsets.Clear();
				if (dataHeader > 0 && SortMethod(activeManager, dataHeader))
				{
					result = true;
					for (int i = 0; i < variableEnabled.Length; i++)
					{
						if (variableEnabled[i] != null && variableEnabled[i].FormatConfig == 'n' && (variableEnabled[i].AddAddin < 0 || variableEnabled[i].AddAddin >= uriHeader.Length))
						{
							result = false;
							break;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Creates or grows the object table to the given size, keeping existing entries through
		/// Array.Copy; a smaller size is ignored, so the table never shrinks. Example: a table of
		/// 10 slots asked for 25 gets 25 slots with entries 0 to 9 copied over.
		/// </summary>
		private void OpenDrive(long uriHeader)
		{
			if (variableEnabled == null)
			{
				variableEnabled = new ToolbarDictionaryAddinService[uriHeader];
			}
			else if (uriHeader > variableEnabled.Length)
			{
				ToolbarDictionaryAddinService[] array = new ToolbarDictionaryAddinService[uriHeader];
				Array.Copy(variableEnabled, 0, array, 0, variableEnabled.Length);
				variableEnabled = array;
			}
		}

		/// <summary>
		/// Reads up to 1024 bytes from the start and reports whether the five-byte signature
		/// pattern occurs anywhere in them, not only at offset 0.
		/// </summary>
		internal bool ReplaceAction()
		{
			uriHeader.Seek(0L, SeekOrigin.Begin);
			int i = uriHeader.Read(activeManager, 0, 1024);
			byte[] pattern = new byte[5]
			{
				37,
				80,
				68,
				70,
				45
			};
			return DiskProviderAddinService.OpenClient(activeManager, 0, pattern) >= 0;
		}

		/// <summary>
		/// Reads at most the last 1024 bytes of the stream and searches them backwards for the
		/// nine-byte keyword, so the last occurrence wins. It skips the bytes after the keyword
		/// that ActivatorDictionaryAddinService.EditPlugin accepts, then parses the ASCII digit run
		/// that follows. It returns -1 when the keyword is absent. Example: a tail ending with the
		/// keyword, a line break and the digits 4521 returns 4521.
		/// </summary>
		internal long SplitDeployment()
		{
			byte[] array = new byte[1024];
			long num = -1L;
			long offset = (uriHeader.Length >= array.Length) ? (uriHeader.Length - array.Length) : 0;
			uriHeader.Seek(offset, SeekOrigin.Begin);
			int num2 = uriHeader.Read(array, 0, array.Length);
			if (num2 > 0)
			{
				byte[] pattern = new byte[9]
				{
					115,
					116,
					97,
					114,
					116,
					120,
					114,
					101,
					102
				};
				for (int num3 = num2 - pattern.Length; num3 >= 0; num3--)
				{
					if (DiskProviderAddinService.EditPlugin(array, num3, pattern, 0, pattern.Length))
					{
						num3 += 9;
						while (num3 < num2 && ActivatorDictionaryAddinService.EditPlugin(array[num3]))
						{
							num3++;
						}
						int num4 = num3;
						while (num3 < num2 && array[num3] >= 48 && array[num3] <= 57)
						{
							num3++;
						}
						num = DomainTokenAddinService.DisconnectForm(array, num4, num3 - num4);
						break;
					}
				}
			}
			return num;
		}

		/// <summary>
		/// Parses the section at the given offset and then follows the two offsets (keys 113022 and
		/// 113039) stored in the trailer just added to namesInstance. The first chain must succeed
		/// before the second is tried. Revisiting an offset returns false, so a cyclic chain fails
		/// the load rather than looping.
		/// </summary>
		internal bool SortMethod(byte[] uriHeader, long keywordsCollection)
		{
			if (!visitedOffsets.Add(keywordsCollection))
			{
				return false;
			}
			if (ProcessQueue(uriHeader, keywordsCollection))
			{
				long num = (long)namesInstance[namesInstance.Count - 1].FindProject(VectorSiteAddinService.EditPlugin(113022), -1.0);
				if (num > 0)
				{
					if (!SortMethod(uriHeader, num))
					{
						return false;
					}
				}
				long num2 = (long)namesInstance[namesInstance.Count - 1].FindProject(VectorSiteAddinService.EditPlugin(113039), -1.0);
				if (num2 > 0)
				{
					return SortMethod(uriHeader, num2);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Skips leading bytes accepted by ActivatorDictionaryAddinService.EditPlugin, then steps
		/// back one byte so the parser sees the first significant byte. Byte value 120 selects the
		/// table form and an ASCII digit selects the stream form; anything else returns false.
		/// </summary>
		internal bool ProcessQueue(byte[] uriHeader, long keywordsCollection)
		{
			bool result = false;
			this.uriHeader.Seek(keywordsCollection, SeekOrigin.Begin);
			int num = this.uriHeader.ReadByte();
			while (ActivatorDictionaryAddinService.EditPlugin(num))
			{
				num = this.uriHeader.ReadByte();
			}
			this.uriHeader.Seek(-1L, SeekOrigin.Current);
			if (num == 120)
			{
				result = ClearBuilder(uriHeader);
			}
			else if (num >= 48 && num <= 57)
			{
				result = ListBitmap(uriHeader);
			}
			return result;
		}

		/// <summary>
		/// Parses a section in table form. Each subsection header gives a first object number and a
		/// count, followed by one line per object: an offset, a second number and a one-character
		/// kind. Entries are written only into empty slots, so the newest section, parsed first,
		/// wins over older ones reached later. The trailer dictionary after the table is appended
		/// to namesInstance.
		/// </summary>
		private bool ClearBuilder(byte[] uriHeader)
		{
			byte[] pattern = new byte[4]
			{
				120,
				114,
				101,
				102
			};
			int num = this.uriHeader.ExtractQueue(uriHeader);
			// The first token must contain the four-byte keyword pattern; otherwise this is not a
			// table section.
			if (DiskProviderAddinService.OpenClient(uriHeader, 0, pattern) == -1)
			{
				return false;
			}
			while (true)
			{
				keywordsCollection.AddAddin.FormatConfig();
				int num2 = this.uriHeader.Peek();
				// Subsections continue for as long as the next byte is an ASCII digit.
				if (num2 < 48 || num2 > 57)
				{
					break;
				}
				num = keywordsCollection.AddAddin.Detach(uriHeader, out PaneProviderAddinService tagName);
				if (tagName != 0)
				{
					return false;
				}
				int num3 = (int)DomainTokenAddinService.DisconnectForm(uriHeader, 0, num);
				num = keywordsCollection.AddAddin.Detach(uriHeader, out tagName);
				if (tagName != 0)
				{
					return false;
				}
				int num4 = (int)DomainTokenAddinService.DisconnectForm(uriHeader, 0, num);
				// Rejects negative values and a range ending past the stream length, which also
				// keeps the OpenDrive size below the file size. Example: first 0 with count 12
				// asks for 12 slots, numbered 0 to 11.
				if (num3 < 0 || num4 < 0 || (long)num3 + num4 > this.uriHeader.Length)
				{
					return false;
				}
				OpenDrive(num3 + num4);
				for (int i = num3; i < num3 + num4; i++)
				{
					num = keywordsCollection.AddAddin.Detach(uriHeader, out tagName);
					if (tagName != 0)
					{
						return false;
					}
					long num5 = (long)DomainTokenAddinService.DisconnectForm(uriHeader, 0, num);
					num = keywordsCollection.AddAddin.Detach(uriHeader, out tagName);
					if (tagName != 0)
					{
						return false;
					}
					int num6 = (int)DomainTokenAddinService.DisconnectForm(uriHeader, 0, num);
					num = keywordsCollection.AddAddin.Detach(uriHeader, out tagName);
					// The kind is the first byte of the third token, such as 'n' or 'f'.
					char c = (char)uriHeader[0];
					if (variableEnabled[i] == null)
					{
						variableEnabled[i] = new ToolbarDictionaryAddinService(num5, num6, c);
					}
				}
			}
			num = keywordsCollection.AddAddin.Detach(uriHeader, out PaneProviderAddinService tagName2);
			// The table must be followed by two specific tags before the trailer dictionary; any
			// other sequence fails the section.
			if (tagName2 != PaneProviderAddinService.namesInstance)
			{
				return false;
			}
			num = keywordsCollection.AddAddin.Detach(uriHeader, out tagName2);
			if (tagName2 != PaneProviderAddinService.timerCount)
			{
				return false;
			}
			PdfCosDictionary pdfCosDictionary = keywordsCollection.EditNetwork(uriHeader, 0L, 0);
			if (pdfCosDictionary == null)
			{
				return false;
			}
			PdfCosStream item = pdfCosDictionary.ProcessQueue();
			namesInstance.Add(item);
			return true;
		}

		/// <summary>
		/// Parses a section in stream form at the current position. The stream is added as a
		/// trailer, the table is sized from its key 113050, and the stream's own slot is registered
		/// as 'n' with the object cached. Its entries are decoded with the three field widths from
		/// the array under key 1451. They come from either the subsection pairs under key 113061 or
		/// a single range starting at 0 with the size as count. A parsed object that is not a
		/// stream returns false.
		/// </summary>
		internal bool ListBitmap(byte[] uriHeader)
		{
			bool result = false;
			if (keywordsCollection.ExitImage(uriHeader) is PdfCosStream pdfCosStream)
			{
				currentCaption = true;
				namesInstance.Add(pdfCosStream);
				long value = pdfCosStream.EditCommand(VectorSiteAddinService.EditPlugin(113050), 0);
				OpenDrive(value);
				// The stream's own object number may lie beyond the size it declares, so the table
				// is grown to hold it before the slot is written.
				if (pdfCosStream.DeleteStore >= variableEnabled.Length)
				{
					OpenDrive(pdfCosStream.DeleteStore + 1);
				}
				variableEnabled[pdfCosStream.DeleteStore] = new ToolbarDictionaryAddinService(1L, 0, 'n');
				variableEnabled[pdfCosStream.DeleteStore].EditNetwork = pdfCosStream;
				if (pdfCosStream[VectorSiteAddinService.EditPlugin(1451)] is PdfCosArray pdfCosArray)
				{
					int index = pdfCosArray.DetachDockingPane(0);
					int index2 = pdfCosArray.DetachDockingPane(1);
					int index3 = pdfCosArray.DetachDockingPane(2);
					TreeNodeLoaderAddinService treeNodeLoaderAddinService = pdfCosStream.DecodedStream as TreeNodeLoaderAddinService;
					if (pdfCosStream[VectorSiteAddinService.EditPlugin(113061)] is PdfCosArray pdfCosArray2)
					{
						for (int i = 0; i < pdfCosArray2.Length; i += 2)
						{
							int value2 = pdfCosArray2.DetachDockingPane(i);
							int value3 = pdfCosArray2.DetachDockingPane(i + 1);
							result = ReplaceAspect(treeNodeLoaderAddinService, value2, value3, index, index2, index3);
						}
					}
					else
					{
						result = ReplaceAspect(treeNodeLoaderAddinService, 0, (int)value, index, index2, index3);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Decodes count entries starting at object number keywordsCollection from the decoded
		/// stream. Each entry has three big-endian fields of the given byte widths. These parameter
		/// names shadow fields: versionToken is the count and dataHeader, currentCaption and
		/// namesInstance are the widths. Type 0 maps to 'f', 1 to 'n', 2 to 'o' and any other to
		/// '\0'. A zero first width means type 1, and a zero width for the other fields gives 0.
		/// Only empty slots are filled, and it always returns true.
		/// </summary>
		internal bool ReplaceAspect(TreeNodeLoaderAddinService uriHeader, int keywordsCollection, int versionToken, int dataHeader, int currentCaption, int namesInstance)
		{
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			for (int i = keywordsCollection; i < keywordsCollection + versionToken; i++)
			{
				num3 = (num2 = (num = 0));
				int num5 = 0;
				while (num5 < dataHeader)
				{
					// Example with widths 1, 2, 1 and bytes 01 00 0F 00: num is 1, num2 is 0x000F
					// = 15 and num3 is 0, giving an 'n' entry at offset 15 with second value 0.
					num = (num << 8) + uriHeader.ReadByte();
					num5++;
				}
				num5 = 0;
				while (num5 < currentCaption)
				{
					num2 = (num2 << 8) + uriHeader.ReadByte();
					num5++;
				}
				num5 = 0;
				while (num5 < namesInstance)
				{
					num3 = (num3 << 8) + uriHeader.ReadByte();
					num5++;
				}
				if (variableEnabled[i] == null)
				{
					int num6 = (dataHeader != 0) ? num : 1;
					char format;
					switch (num6)
					{
					case 0:
						format = 'f';
						break;
					case 1:
						format = 'n';
						break;
					case 2:
						format = 'o';
						break;
					default:
						format = '\0';
						break;
					}
					long num7 = (currentCaption != 0) ? num2 : 0;
					int num8 = (namesInstance != 0) ? num3 : 0;
					variableEnabled[i] = new ToolbarDictionaryAddinService(num7, num8, format);
				}
			}
			return true;
		}

		/// <summary>
		/// Resolves a reference through the object table and caches the result in the entry, so
		/// each object is parsed at most once. It returns null for numbers of zero or less, numbers
		/// past the table and empty slots. An entry whose kind is none of 'n', 'o' or 'f' caches
		/// null and is tried again on each call.
		/// </summary>
		internal PdfCosObject DeleteStore(TextFileTableAddinService uriHeader, PdfSecurityHandler keywordsCollection)
		{
			PdfCosObject pdfCosObject = null;
			long selectTreeNode = uriHeader.SelectTreeNode;
			if (selectTreeNode <= 0)
			{
				return null;
			}
			if (selectTreeNode >= variableEnabled.Length)
			{
				return null;
			}
			ToolbarDictionaryAddinService toolbarDictionaryAddinService = variableEnabled[selectTreeNode];
			if (toolbarDictionaryAddinService == null)
			{
				return null;
			}
			pdfCosObject = toolbarDictionaryAddinService.EditNetwork;
			if (pdfCosObject == null)
			{
				switch (toolbarDictionaryAddinService.FormatConfig)
				{
				case 'n':
				{
					// Parsing seeks the shared stream, so a caller in the middle of reading
					// elsewhere must seek back afterwards.
					this.uriHeader.Seek(toolbarDictionaryAddinService.AddAddin, SeekOrigin.Begin);
					pdfCosObject = this.keywordsCollection.ExitImage(activeManager);
					PdfCosStream pdfCosStream = pdfCosObject as PdfCosStream;
					if (pdfCosStream != null && pdfCosStream.AttachWindow > 0 && pdfCosStream.InternalStream == null && pdfCosStream[MivaFen.Core.PdfNames.Length] is TextFileTableAddinService)
					{
						// The length reference is resolved recursively with the same handler
						// before the stream data is read at AttachWindow.
						PdfCosNumber pdfCosNumber = DeleteStore(pdfCosStream[MivaFen.Core.PdfNames.Length] as TextFileTableAddinService, keywordsCollection) as PdfCosNumber;
						if (pdfCosNumber != null)
						{
							this.uriHeader.Seek(pdfCosStream.AttachWindow, SeekOrigin.Begin);
							pdfCosStream.InternalStream = this.keywordsCollection.ExtractDrive((int)pdfCosNumber.Value, (int)pdfCosStream.DeleteStore, (int)pdfCosStream.ReplaceAspect, keywordsCollection, activeManager);
						}
					}
					break;
				}
				case 'o':
				{
					TextFileTableAddinService uriHeader2 = new TextFileTableAddinService((int)toolbarDictionaryAddinService.AddAddin, 0);
					PdfCosStream pdfCosStream2 = DeleteStore(uriHeader2, keywordsCollection) as PdfCosStream;
					// RemoveAssembly writes the unpacked objects into their slots, including this
					// one when it belongs to that container, so the result is read back from the
					// table.
					RemoveAssembly(pdfCosStream2, (int)selectTreeNode);
					pdfCosObject = variableEnabled[selectTreeNode].EditNetwork;
					if (pdfCosObject is PdfCosDictionary pdfCosDictionary)
					{
						// Dictionaries unpacked from a container stream are wrapped so they carry
						// their object number, which the reference alone had given.
						PdfCosDictionaryContainer pdfCosDictionaryContainer2 = new PdfCosDictionaryContainer(pdfCosDictionary);
						pdfCosDictionaryContainer2.DeleteStore = selectTreeNode;
						variableEnabled[selectTreeNode].EditNetwork = pdfCosDictionaryContainer2;
						pdfCosObject = pdfCosDictionaryContainer2;
					}
					break;
				}
				case 'f':
					pdfCosObject = PdfCosNull.UnregisterBuilder;
					break;
				}
				toolbarDictionaryAddinService.EditNetwork = pdfCosObject;
			}
			return pdfCosObject;
		}

		/// <summary>
		/// Unpacks the objects stored in a container stream. It reads a count (key 183) and a base
		/// offset (key 113074). It then reads count pairs of object number and relative offset from
		/// the start of the decoded data, and parses each object at base plus relative offset. An
		/// object is cached only where the table lists it as 'o' inside this very stream, so slots
		/// that a newer section points elsewhere keep their entry.
		/// </summary>
		private void RemoveAssembly(PdfCosStream uriHeader, int keywordsCollection)
		{
			int num = uriHeader.EditCommand(VectorSiteAddinService.EditPlugin(183), 0);
			int num2 = uriHeader.EditCommand(VectorSiteAddinService.EditPlugin(113074), 0);
			int[] array = new int[num];
			int[] array2 = new int[num];
			TreeNodeLoaderAddinService uriHeader2 = uriHeader.DecodedStream as TreeNodeLoaderAddinService;
			MemoryListAddinService keywordsCollection2 = new MemoryListAddinService(uriHeader2);
			PaneProviderAddinService versionToken = PaneProviderAddinService.variableEnabled;
			for (int i = 0; i < num; i++)
			{
				int num3 = keywordsCollection2.AddAddin.Detach(activeManager, out versionToken);
				if (versionToken == PaneProviderAddinService.variableEnabled)
				{
					// A token that is not of the expected kind leaves the value at 0, and an
					// object number of 0 is then rejected by the range check below.
					array[i] = (int)DomainTokenAddinService.DisconnectForm(activeManager, 0, num3);
				}
				num3 = keywordsCollection2.AddAddin.Detach(activeManager, out versionToken);
				if (versionToken == PaneProviderAddinService.variableEnabled)
				{
					array2[i] = (int)DomainTokenAddinService.DisconnectForm(activeManager, 0, num3);
				}
			}
			for (int j = 0; j < num; j++)
			{
				// Object numbers must lie between 1 and the last table index; any other value
				// throws and stops the unpacking.
				if (array[j] < 1 || array[j] >= variableEnabled.Length)
				{
					throw new ControlFactoryAddinService(string.Format(VectorSiteAddinService.EditPlugin(113087), array[j], variableEnabled.Length - 1));
				}
				uriHeader2.Seek(num2 + array2[j], SeekOrigin.Begin);
				PdfCosObject pdfCosObject = keywordsCollection2.Unregister(activeManager, array[j]);
				if (pdfCosObject == null)
				{
					throw new ControlFactoryAddinService(string.Format(VectorSiteAddinService.EditPlugin(113158), array[j], uriHeader.DeleteStore, 0));
				}
				if (variableEnabled[array[j]].FormatConfig == 'o' && variableEnabled[array[j]].AddAddin == uriHeader.DeleteStore)
				{
					variableEnabled[array[j]].EditNetwork = pdfCosObject;
				}
			}
		}

		/// <summary>
		/// Resolves references inside every object already cached in the table, in place. Objects
		/// not yet loaded are skipped, and references are replaced but not descended into; their
		/// own table entries are handled when the loop reaches them, if loaded by then.
		/// </summary>
		internal void DisconnectClient()
		{
			for (int i = 0; i < variableEnabled.Length; i++)
			{
				if (variableEnabled[i] == null || variableEnabled[i].EditNetwork == null)
				{
					continue;
				}
				switch (variableEnabled[i].EditNetwork.Type)
				{
				case PdfCosObjectType.Cos:
				case PdfCosObjectType.Dictionary:
				{
					PdfCosDictionary pdfCosDictionary2 = variableEnabled[i].EditNetwork as PdfCosDictionary;
					AllocateAddin(pdfCosDictionary2);
					break;
				}
				case PdfCosObjectType.Array:
				{
					PdfCosArray pdfCosArray2 = variableEnabled[i].EditNetwork as PdfCosArray;
					CloseConfig(pdfCosArray2);
					break;
				}
				}
			}
		}

		/// <summary>
		/// Replaces each indirect value of the dictionary with its resolved object and recurses
		/// into nested dictionaries and arrays. A value already of type Cos is left as is.
		/// </summary>
		private void AllocateAddin(PdfCosDictionary uriHeader)
		{
			string[] keys = uriHeader.Keys;
			foreach (string key in keys)
			{
				switch (uriHeader[key].Type)
				{
				case PdfCosObjectType.IndirectReference:
					uriHeader[key] = DeleteStore(uriHeader[key] as TextFileTableAddinService, versionToken);
					break;
				case PdfCosObjectType.Dictionary:
				{
					PdfCosDictionary pdfCosDictionary = uriHeader[key] as PdfCosDictionary;
					AllocateAddin(pdfCosDictionary);
					break;
				}
				case PdfCosObjectType.Array:
				{
					PdfCosArray pdfCosArray = uriHeader[key] as PdfCosArray;
					CloseConfig(pdfCosArray);
					break;
				}
				}
			}
		}

		/// <summary>
		/// Array counterpart of AllocateAddin: references are resolved in place, nested
		/// dictionaries and arrays are walked recursively.
		/// </summary>
		private void CloseConfig(PdfCosArray uriHeader)
		{
			for (int i = 0; i < uriHeader.Length; i++)
			{
				switch (uriHeader[i].Type)
				{
				case PdfCosObjectType.IndirectReference:
					uriHeader[i] = DeleteStore(uriHeader[i] as TextFileTableAddinService, versionToken);
					break;
				case PdfCosObjectType.Dictionary:
				{
					PdfCosDictionary uriHeader2 = uriHeader[i] as PdfCosDictionary;
					AllocateAddin(uriHeader2);
					break;
				}
				case PdfCosObjectType.Array:
				{
					PdfCosArray uriHeader3 = uriHeader[i] as PdfCosArray;
					CloseConfig(uriHeader3);
					break;
				}
				}
			}
		}

		/// <summary>
		/// Returns the position in the page list of the page with the given object number, or -1.
		/// Entries may be plain references or containers; for a container a reference is built from
		/// its stored number so both kinds compare the same way.
		/// </summary>
		internal int OpenMemory(long uriHeader)
		{
			int result = -1;
			for (int i = 0; i < currentOutput.Count; i++)
			{
				TextFileTableAddinService textFileTableAddinService = currentOutput[i] as TextFileTableAddinService;
				if (textFileTableAddinService == null && currentOutput[i] is PdfCosDictionaryContainer pdfCosDictionaryContainer)
				{
					textFileTableAddinService = new TextFileTableAddinService((int)pdfCosDictionaryContainer.DeleteStore, 0);
				}
				if (textFileTableAddinService != null && textFileTableAddinService.SelectTreeNode == uriHeader)
				{
					result = i;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Finds a page by zero-based index by starting the count-based descent from the page tree
		/// root, wrapped in a one-element array.
		/// </summary>
		internal PdfCosDictionary RebuildCondition(int uriHeader)
		{
			if (uriHeader < 0 || uriHeader >= propStoreInitialized)
			{
				throw new ArgumentOutOfRangeException(VectorSiteAddinService.EditPlugin(112965));
			}
			PdfCosDictionary pdfCosDictionary = currentName[MivaFen.Core.PdfNames.Pages] as PdfCosDictionary;
			PdfCosArray pdfCosArray = new PdfCosArray();
			pdfCosArray.Add(pdfCosDictionary);
			return RebuildCondition(pdfCosArray, uriHeader);
		}

		/// <summary>
		/// Scans the kids in order, keeping in num the number of pages covered by the kids before
		/// this one. A kid whose count range holds the index is entered, and otherwise its count is
		/// added to num. Example: kids with counts 3 and 5 and index 4: 4 is not in 0..2, num
		/// becomes 3, 4 lies in 3..7, and the search continues with index 1. A kid without the
		/// count key counts as 0 and is never chosen at this level.
		/// </summary>
		private PdfCosDictionary RebuildCondition(PdfCosArray uriHeader, int keywordsCollection)
		{
			int num = 0;
			PdfCosDictionary pdfCosDictionary = null;
			for (int i = 0; i < uriHeader.Length; i++)
			{
				PdfCosDictionary pdfCosDictionary2 = uriHeader[i] as PdfCosDictionary;
				if (pdfCosDictionary2 == null && uriHeader[i] is TextFileTableAddinService)
				{
					pdfCosDictionary2 = (DeleteStore(uriHeader[i] as TextFileTableAddinService, versionToken) as PdfCosDictionary);
				}
				if (pdfCosDictionary2 == null)
				{
					continue;
				}
				int value = pdfCosDictionary2.EditCommand(VectorSiteAddinService.EditPlugin(112935), 0);
				if (keywordsCollection >= num && keywordsCollection < num + value)
				{
					PdfCosArray pdfCosArray = pdfCosDictionary2[MivaFen.Core.PdfNames.Kids] as PdfCosArray;
					// When the kids array is as long as the count, its elements are treated as one
					// page each and the element is picked directly by position.
					if (pdfCosArray.Length == value)
					{
						pdfCosDictionary = (pdfCosArray[keywordsCollection - num] as PdfCosDictionary);
						if (pdfCosDictionary == null && pdfCosArray[keywordsCollection - num] is TextFileTableAddinService)
						{
							pdfCosDictionary = (DeleteStore(pdfCosArray[keywordsCollection - num] as TextFileTableAddinService, versionToken) as PdfCosDictionary);
						}
						if (pdfCosDictionary != null && pdfCosDictionary[MivaFen.Core.PdfNames.Kids] != null)
						{
							pdfCosDictionary = RebuildCondition(pdfCosDictionary[MivaFen.Core.PdfNames.Kids] as PdfCosArray, keywordsCollection - num);
						}
					}
					else
					{
						pdfCosDictionary = RebuildCondition(pdfCosArray, keywordsCollection - num);
					}
				}
				else
				{
					num += value;
				}
				if (pdfCosDictionary != null)
				{
					break;
				}
			}
			return pdfCosDictionary;
		}

		/// <summary>
		/// Resolves every reference reachable from the given object, using an explicit stack and a
		/// visited map so shared or cyclic objects are processed once. When the flag is set, each
		/// container met has its number reset to 0 and HideRegistry set. A reference that resolves
		/// to null stays in place and is not descended into.
		/// </summary>
		private void RemoveBitmap(PdfCosObject uriHeader, bool keywordsCollection)
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
			stack.Push(uriHeader);
			Dictionary<PdfCosObject, bool> dictionary = new Dictionary<PdfCosObject, bool>();
			while (stack.Count > 0)
			{
				PdfCosObject pdfCosObject = stack.Pop();
				if (dictionary.ContainsKey(pdfCosObject))
				{
					continue;
				}
				dictionary[pdfCosObject] = true;
				switch (pdfCosObject.Type)
				{
				case PdfCosObjectType.Dictionary:
				case PdfCosObjectType.Cos:
				{
					if (pdfCosObject.Type == PdfCosObjectType.Cos && keywordsCollection)
					{
						(pdfCosObject as PdfCosDictionaryContainer).DeleteStore = 0L;
						(pdfCosObject as PdfCosDictionaryContainer).HideRegistry = true;
					}
					PdfCosDictionary pdfCosDictionary = pdfCosObject as PdfCosDictionary;
					string[] keys = pdfCosDictionary.Keys;
					PdfCosObjectType pdfCosObjectType;
					for (int i = 0; i < keys.Length; i++)
					{
						pdfCosObject = pdfCosDictionary[keys[i]];
						pdfCosObjectType = pdfCosObject.Type;
						if (pdfCosObjectType == PdfCosObjectType.IndirectReference)
						{
							pdfCosObject = DeleteStore(pdfCosObject as TextFileTableAddinService, versionToken);
							if (pdfCosObject != null)
							{
								PdfCosObject pdfCosObject2 = pdfCosDictionary[keys[i]];
								pdfCosObjectType = pdfCosObject.Type;
								pdfCosDictionary[keys[i]] = pdfCosObject;
								if (pdfCosObject.Type == PdfCosObjectType.Cos)
								{
									// A resolved container is walked as a dictionary, except that
									// one whose key 112154 string equals one of two specific
									// values gets its original reference put back and is not
									// descended into.
									pdfCosObject = (pdfCosObject as PdfCosDictionaryContainer);
									pdfCosObjectType = PdfCosObjectType.Dictionary;
									PdfCosDictionary pdfCosDictionary2 = pdfCosObject as PdfCosDictionary;
									string value = pdfCosDictionary2.OpenDrive(VectorSiteAddinService.EditPlugin(112154), "");
									if (value == VectorSiteAddinService.EditPlugin(112165) || value == VectorSiteAddinService.EditPlugin(112176))
									{
										pdfCosObjectType = PdfCosObjectType.IndirectReference;
										pdfCosDictionary[keys[i]] = pdfCosObject2;
									}
								}
							}
						}
						// Only arrays and dictionaries are pushed; a value already of type Cos in
						// place, not reached through a reference, is not walked.
						if (pdfCosObjectType == PdfCosObjectType.Array || pdfCosObjectType == PdfCosObjectType.Dictionary)
						{
							stack.Push(pdfCosObject);
						}
					}
					break;
				}
				case PdfCosObjectType.Array:
				{
					PdfCosArray pdfCosArray = pdfCosObject as PdfCosArray;
					for (int j = 0; j < pdfCosArray.Length; j++)
					{
						pdfCosObject = pdfCosArray[j];
						PdfCosObjectType type = pdfCosObject.Type;
						if (type == PdfCosObjectType.IndirectReference)
						{
							pdfCosObject = DeleteStore(pdfCosObject as TextFileTableAddinService, versionToken);
							if (pdfCosObject != null)
							{
								if (pdfCosObject.Type == PdfCosObjectType.Cos)
								{
									PdfCosDictionary pdfCosDictionary3 = pdfCosObject as PdfCosDictionary;
									// Inside arrays only the first of the two values blocks
									// replacement. A container with that value keeps its reference
									// but is still pushed and walked.
									if (pdfCosDictionary3.OpenDrive(VectorSiteAddinService.EditPlugin(112154), "") != VectorSiteAddinService.EditPlugin(112165))
									{
										pdfCosArray[j] = pdfCosObject;
										type = PdfCosObjectType.Dictionary;
									}
								}
								else
								{
									type = pdfCosObject.Type;
									pdfCosArray[j] = pdfCosObject;
								}
							}
						}
						if (type == PdfCosObjectType.Array || type == PdfCosObjectType.Dictionary)
						{
							stack.Push(pdfCosObject);
						}
					}
					break;
				}
				}
			}
			dictionary.Clear();
		}

		/// <summary>
		/// Rebuilds the object table by scanning the file token by token from the given offset,
		/// without using any cross-reference section. Every object header becomes an 'n' entry and
		/// the trailer values seen are collected into a new trailer. This runs until the end tag is
		/// reached and always returns true.
		/// </summary>
		internal bool SelectTreeNode(long uriHeader)
		{
			this.uriHeader.Position = uriHeader;
			long position = this.uriHeader.Position;
			this.uriHeader.Read(activeManager, 0, 1024);
			this.uriHeader.Position = position;
			byte[] pattern = new byte[5]
			{
				37,
				80,
				68,
				70,
				45
			};
			int num = DiskProviderAddinService.OpenClient(activeManager, 0, pattern);
			// When the five-byte signature is found in the first 1024 bytes, scanning resumes 8
			// bytes after it.
			if (num >= 0)
			{
				this.uriHeader.Position = position + num + 8;
			}
			PdfCosObject pdfCosObject = null;
			PdfCosObject pdfCosObject2 = null;
			PdfCosObject pdfCosObject3 = null;
			PdfCosObject pdfCosObject4 = null;
			long num2 = 0L;
			long num3 = 0L;
			long num4 = 0L;
			long num5 = 0L;
			long num6 = 0L;
			long num7 = 0L;
			List<long[]> list = new List<long[]>();
			while (true)
			{
				num2 = this.uriHeader.Position;
				int num8 = keywordsCollection.AddAddin.Detach(activeManager, out PaneProviderAddinService tagName);
				// The last two numbers and their start positions are kept in a sliding window. An
				// object-header tag therefore finds the object number in num4, the second number
				// in num3 and the header's start offset in num6.
				if (tagName == PaneProviderAddinService.variableEnabled)
				{
					num6 = num7;
					num4 = num3;
					num7 = num2;
					num3 = (int)DomainTokenAddinService.DisconnectForm(activeManager, 0, num8);
				}
				if (tagName == PaneProviderAddinService.currentName)
				{
					// UnregisterBuilder consumes the object's dictionary and any stream data, so
					// the scan resumes after the object; it may also pick up Encrypt and ID from
					// the object.
					UnregisterBuilder(ref pdfCosObject, ref pdfCosObject2);
					// Example: a header "12 0" starting at offset 500 records {12, 0, 500}, and
					// later becomes an 'n' entry for object 12 at offset 500.
					list.Add(new long[3]
					{
						num4,
						num3,
						num6
					});
					if (num4 > num5)
					{
						num5 = num4;
					}
				}
				if (tagName == PaneProviderAddinService.timerCount)
				{
					// Trailer dictionaries found during the scan overwrite earlier values, so the
					// last one in the file wins for each key that it has.
					PdfCosDictionary pdfCosDictionary = keywordsCollection.EditNetwork(activeManager, 0L, 0);
					if (pdfCosDictionary[MivaFen.Core.PdfNames.Encrypt] != null)
					{
						pdfCosObject = pdfCosDictionary[MivaFen.Core.PdfNames.Encrypt];
					}
					if (pdfCosDictionary[MivaFen.Core.PdfNames.ID] != null)
					{
						pdfCosObject2 = pdfCosDictionary[MivaFen.Core.PdfNames.ID];
					}
					if (pdfCosDictionary[MivaFen.Core.PdfNames.Root] != null)
					{
						pdfCosObject3 = pdfCosDictionary[MivaFen.Core.PdfNames.Root];
					}
					if (pdfCosDictionary[MivaFen.Core.PdfNames.Info] != null)
					{
						pdfCosObject4 = pdfCosDictionary[MivaFen.Core.PdfNames.Info];
					}
				}
				if (tagName == PaneProviderAddinService.activeCaption)
				{
					int num9 = this.uriHeader.ReadByte();
				}
				if (tagName == PaneProviderAddinService.handlerPosition)
				{
					break;
				}
			}
			// Entries are written in file order, so a later header for the same object number
			// replaces an earlier one.
			OpenDrive(num5 + 1);
			for (int i = 0; i < list.Count; i++)
			{
				long[] array = list[i];
				num4 = array[0];
				num3 = (int)array[1];
				long num10 = array[2];
				variableEnabled[num4] = new ToolbarDictionaryAddinService(num10, (int)num3, 'n');
			}
			// Slot 0 is always set to an 'f' entry with second value 65536.
			variableEnabled[0] = new ToolbarDictionaryAddinService(0L, 65536, 'f');
			// The built trailer is appended to namesInstance, so it is index 0 only when no
			// trailer was added before.
			PdfCosStream pdfCosStream = new PdfCosStream();
			pdfCosStream[MivaFen.Core.PdfNames.Size] = new PdfCosNumber(num5 + 1);
			pdfCosStream[MivaFen.Core.PdfNames.Root] = pdfCosObject3;
			pdfCosStream[MivaFen.Core.PdfNames.Encrypt] = pdfCosObject;
			pdfCosStream[MivaFen.Core.PdfNames.Info] = pdfCosObject4;
			pdfCosStream[MivaFen.Core.PdfNames.ID] = pdfCosObject2;
			namesInstance.Add(pdfCosStream);
			return true;
		}

		/// <summary>
		/// Consumes the body of one object after its header tag. When the body is a dictionary
		/// whose key 112154 value equals a specific string, its Encrypt and ID values are copied to
		/// the two ref parameters. Its length key 112525 is kept for skipping stream data, and
		/// tokens are then read until one of four stop tags.
		/// </summary>
		private void UnregisterBuilder(ref PdfCosObject uriHeader, ref PdfCosObject keywordsCollection)
		{
			long num = 0L;
			long num2 = 0L;
			int num3 = this.keywordsCollection.AddAddin.Detach(activeManager, out PaneProviderAddinService tagName);
			if (tagName == PaneProviderAddinService.timerCount)
			{
				PdfCosDictionary pdfCosDictionary = this.keywordsCollection.EditNetwork(activeManager, 0L, 0);
				if (pdfCosDictionary == null)
				{
					throw new ControlFactoryAddinService(VectorSiteAddinService.EditPlugin(113261));
				}
				string value = pdfCosDictionary.OpenDrive(VectorSiteAddinService.EditPlugin(112154), "");
				if (value == VectorSiteAddinService.EditPlugin(113310))
				{
					if (pdfCosDictionary[MivaFen.Core.PdfNames.Encrypt] != null)
					{
						uriHeader = pdfCosDictionary[MivaFen.Core.PdfNames.Encrypt];
					}
					if (pdfCosDictionary[MivaFen.Core.PdfNames.ID] != null)
					{
						keywordsCollection = pdfCosDictionary[MivaFen.Core.PdfNames.ID];
					}
				}
				num2 = pdfCosDictionary.EditCommand(VectorSiteAddinService.EditPlugin(112525), 0);
			}
			while (tagName != PaneProviderAddinService.currentOutput && tagName != PaneProviderAddinService.parentOutput && tagName != PaneProviderAddinService.activeCaption && tagName != PaneProviderAddinService.handlerPosition)
			{
				num3 = this.keywordsCollection.AddAddin.Detach(activeManager, out tagName);
			}
			if (tagName == PaneProviderAddinService.currentOutput)
			{
				// Exactly one byte after the stream tag is always consumed, plus a following line
				// feed when that byte was a carriage return, so num lands on the first data byte.
				int num4 = this.uriHeader.ReadByte();
				if (num4 == 13)
				{
					num4 = this.uriHeader.Peek();
					if (num4 == 10)
					{
						int num5 = this.uriHeader.ReadByte();
					}
				}
				num = this.uriHeader.Position;
				if (num2 > 0)
				{
					this.uriHeader.Position = num + num2;
					num3 = this.keywordsCollection.AddAddin.Detach(activeManager, out tagName);
					// The declared length is trusted only if the expected tag follows the skipped
					// data; otherwise the data is scanned for the nine-byte end pattern.
					if (tagName != PaneProviderAddinService.propStoreInitialized)
					{
						this.uriHeader.Position = num;
						byte[] pattern = new byte[9]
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
						this.uriHeader.Read(activeManager, 0, 9);
						// A nine-byte window slides forward one byte at a time through the shared
						// buffer until it matches the end pattern or the stream ends.
						while (!DiskProviderAddinService.EditPlugin(activeManager, 0, pattern, 0, 9))
						{
							num4 = this.uriHeader.ReadByte();
							if (num4 == -1)
							{
								break;
							}
							for (int i = 0; i < 8; i++)
							{
								activeManager[i] = activeManager[i + 1];
							}
							activeManager[8] = (byte)num4;
						}
						num2 = this.uriHeader.Position - num - 9;
					}
				}
			}
		}

		/// <summary>
		/// Builds the catalog wrapper from the cached table entry of the first trailer's Root
		/// reference without parsing anything. If that entry is not yet resolved the wrapper
		/// receives null. A Root number outside the table throws from the array access.
		/// </summary>
		internal void ExitEmulator()
		{
			PdfCosDictionary pdfCosDictionary = namesInstance[0];
			if (pdfCosDictionary[MivaFen.Core.PdfNames.Root] is TextFileTableAddinService textFileTableAddinService)
			{
				ToolbarDictionaryAddinService toolbarDictionaryAddinService = UnregisterEditor[textFileTableAddinService.SelectTreeNode];
				currentName = new PluginSetAddinService(toolbarDictionaryAddinService.EditNetwork as PdfCosDictionary);
			}
		}
	}
}
