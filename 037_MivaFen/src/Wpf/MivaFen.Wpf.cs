/*
 * Reads a PDF-structured document from a seekable stream and resolves its objects on demand.
 * JoinForm finds the header and the start offset near the end of the file, follows the chain of
 * cross-reference sections into the urlList table (one entry per object number), and sets up the
 * security handler. RemoveServer then parses and caches each object the first time it is
 * referenced, and it uses uriMap for every stream it reads. After CopyDevice has wrapped the
 * catalog, the page-tree helpers flatten the tree, list the leaf pages, look pages up by index and
 * fill in inherited page attributes. When the recorded offsets cannot be used, BuildMethod
 * rebuilds the table by scanning the file's tokens from the header onward.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Wpf
{
	
	/// <summary>
	/// Holds all parse state for one input stream. The shared scratch buffer, the stream position
	/// and the cached objects in urlList are used by every method, so calls must not interleave.
	/// The usual order is JoinForm (or BuildMethod followed by JoinActivator), then CopyDevice,
	/// then BatchBuildXmlFile, and only after that the page, name-tree and outline helpers, which
	/// all read currentLine.
	/// </summary>
	internal class ConfigEventArgs
	{
		
		/// <summary>
		/// The wrapped input stream. Every seek and read in this class goes through it, and the
		/// parser in timerID is built on the same instance, so each parse starts wherever the last
		/// Seek left the position.
		/// </summary>
		private ClientStack handlerHeader;

		
		/// <summary>
		/// Parser over handlerHeader. It hands out objects from the current stream position, and
		/// ToggleAspect assigns the security handler to its ConnectPath.
		/// </summary>
		private TeltanexService timerID;

		
		/// <summary>
		/// The security handler passed to every RemoveServer call. It holds a plain ImageInvoker
		/// until ToggleAspect or HideDialog builds a PdfStandardSecurityHandler. SelectFunction
		/// checks for ImageInvoker to decide whether to run recovered stream bytes through
		/// ToggleSelection.
		/// </summary>
		private PdfSecurityHandler uriMap;

		
		/// <summary>
		/// Three characters taken from just after the header marker by QuoteSymbol, exposed as
		/// FindNetwork. It stays null when no marker is found.
		/// </summary>
		private string reasonHeader;

		
		/// <summary>
		/// Scratch buffer of 5242880 bytes shared by the header read, the token reader, trailer
		/// parsing and stream content reads. Every caller overwrites it, so nothing may rely on its
		/// contents surviving another call.
		/// </summary>
		private byte[] firstPath = new byte[5242880];

		
		/// <summary>
		/// Offset of the first cross-reference section, as found by ShowProcess during JoinForm and
		/// exposed as TestDisk. It is -1 when no offset was found.
		/// </summary>
		private long messageToken;

		
		/// <summary>
		/// Set by the first section ViewCommand reads. It ensures outputInstance records only the
		/// form of that first section, whatever form later sections in the chain use.
		/// </summary>
		private bool firstVersion;

		
		/// <summary>
		/// True when the first cross-reference section started with a digit (stream form). False
		/// when it started with byte value 120 (table form).
		/// </summary>
		private bool outputInstance;

		
		/// <summary>
		/// Trailer dictionaries in the order they were read. JoinForm's chain leaves the section
		/// found at the start offset at index 0. BuildMethod inserts at the front, so there the
		/// last trailer found in the file ends up at index 0. The security, Root and Info lookups
		/// all read index 0.
		/// </summary>
		private List<PdfCosDictionary> variableInstance;

		
		/// <summary>
		/// The catalog wrapper, created by CopyDevice or JoinActivator. Every page, form,
		/// optional-content and name-tree helper dereferences it without a null check.
		/// </summary>
		private StoreToken currentLine;

		
		/// <summary>
		/// The optional-content dictionary resolved by ToggleQueue, exposed as BatchBuildDomain. It
		/// is null when the catalog has no such entry.
		/// </summary>
		private PdfCosDictionary rootLog;

		
		/// <summary>
		/// The form dictionary resolved by CloneDevice, exposed as BuildAssembly.
		/// </summary>
		private PdfCosDictionary lastOutput;

		
		/// <summary>
		/// The Info container resolved by BuildPartition. It stays null when the trailer holds Info
		/// as a direct dictionary instead of a reference.
		/// </summary>
		private PdfCosDictionaryContainer rootUserData;

		
		/// <summary>
		/// The cross-reference table, indexed by object number. A null slot means no entry. Each
		/// entry's ReferencedObject caches the parsed object, so later lookups skip parsing.
		/// LoadGroup only ever grows it.
		/// </summary>
		private PdfXrefEntry[] urlList;

		
		/// <summary>
		/// Leaf page dictionaries in tree order, filled by ChangeEditor and ToggleSelection.
		/// SortConnection reads a page index from here before it falls back to walking the tree.
		/// </summary>
		private List<PdfCosDictionaryContainer> urlHeader;

		
		/// <summary>
		/// Original object numbers of the leaf pages, in the order ToggleSelection and ReduceDisk
		/// found them. RemoveContext uses it to map an object number back to a page position.
		/// </summary>
		private List<long> uriHeader;

		
		/// <summary>
		/// Page count taken from the page-tree root by BatchBuildXmlFile. It is the exclusive upper
		/// bound every page-index method checks against.
		/// </summary>
		private int rootGenerator;

		
		internal ConfigEventArgs(Stream handlerHeader)
		{
			// Assigned before the next line so that the parser is built over this ClientStack
			// wrapper and shares its position, not the raw stream passed in.
			this.handlerHeader = new ClientStack(handlerHeader);
			timerID = new TeltanexService(this.handlerHeader);
			variableInstance = new List<PdfCosDictionary>();
			urlHeader = new List<PdfCosDictionaryContainer>();
			uriHeader = new List<long>();
		}

		
		/// <summary>
		/// Builds the security handler from the first trailer, using the given password string. It
		/// throws when no trailer has been parsed. When the trailer lacks the security entry, it
		/// leaves uriMap as a fresh ImageInvoker.
		/// </summary>
		internal void ToggleAspect(string handlerHeader)
		{
			bool flag = variableInstance.Count == 0;
			if (flag)
			{
				throw new PdfInvalidDataException(MemoryInfo.BatchBuildMethod(449507));
			}
			PdfCosDictionary pdfCosDictionary = null;
			// The security dictionary has to be read before the real handler exists, so it is
			// resolved through a placeholder handler that leaves content as it is.
			uriMap = new ImageInvoker();
			PdfCosIndirectReference pdfCosIndirectReference = variableInstance[0][MemoryInfo.BatchBuildMethod(449600)] as PdfCosIndirectReference;
			bool flag2 = pdfCosIndirectReference != null;
			if (flag2)
			{
				pdfCosDictionary = (RemoveServer(pdfCosIndirectReference, uriMap, true, "") as PdfCosDictionary);
			}
			else
			{
				pdfCosDictionary = (variableInstance[0][MemoryInfo.BatchBuildMethod(449600)] as PdfCosDictionary);
			}
			bool flag3 = pdfCosDictionary != null;
			if (flag3)
			{
				// Resolves every reference nested in the security dictionary before the handler
				// reads it. False keeps container numbering unchanged.
				HideVector(pdfCosDictionary, false, true);
				byte[] array = null;
				PdfCosArray pdfCosArray = variableInstance[0][MemoryInfo.BatchBuildMethod(26031)] as PdfCosArray;
				// Only an array with more than one element supplies its first element as the
				// binary value. With zero or one element, JoinStore receives null.
				bool flag4 = pdfCosArray != null && pdfCosArray.Length > 1;
				if (flag4)
				{
					array = ((pdfCosArray[0] as PdfCosString).BinaryValue);
				}
				uriMap = PdfStandardSecurityHandler.JoinStore(pdfCosDictionary, array, handlerHeader);
				// From here on, objects the parser reads go through the new handler.
				timerID.ConnectPath = uriMap;
			}
		}

		
		/// <summary>
		/// Rebuilds the handler from the same trailer entries, then checks the password according
		/// to the mode. Mode 1 runs TestDisk and mode 2 runs AttachAssembly on the first two
		/// derived byte arrays. Any other mode, or a missing or non-container security entry,
		/// returns true. The trailer list must already hold an entry.
		/// </summary>
		internal bool HideDialog(string handlerHeader, int timerID)
		{
			bool result = true;
			uriMap = new ImageInvoker();
			PdfCosIndirectReference pdfCosIndirectReference = variableInstance[0][MemoryInfo.BatchBuildMethod(449600)] as PdfCosIndirectReference;
			bool flag = pdfCosIndirectReference != null;
			if (flag)
			{
				PdfCosDictionaryContainer pdfCosDictionaryContainer = RemoveServer(pdfCosIndirectReference, uriMap, true, "") as PdfCosDictionaryContainer;
				bool flag2 = pdfCosDictionaryContainer != null;
				if (flag2)
				{
					HideVector(pdfCosDictionaryContainer, false, true);
					byte[] array = null;
					PdfCosArray pdfCosArray = variableInstance[0][MemoryInfo.BatchBuildMethod(26031)] as PdfCosArray;
					bool flag3 = pdfCosArray != null;
					if (flag3)
					{
						bool flag4 = pdfCosArray.Length > 1;
						if (flag4)
						{
							array = ((pdfCosArray[0] as PdfCosString).BinaryValue);
						}
					}
					byte[] array2;
					byte[] array3;
					byte[] array4;
					byte[] array5;
					byte[] array6;
					// BatchBuildDomain hands back five derived byte arrays, and only the first two
					// feed the checks below. Unlike ToggleAspect, this does not assign the
					// parser's ConnectPath.
					uriMap = PdfStandardSecurityHandler.BatchBuildDomain(pdfCosDictionaryContainer, array, handlerHeader, out array2, out array3, out array4, out array5, out array6);
					if (timerID != 1)
					{
						bool flag5 = timerID == 2;
						if (flag5)
						{
							result = (uriMap as PdfStandardSecurityHandler).AttachAssembly(array2, array3);
						}
					}
					else
					{
						result = (uriMap as PdfStandardSecurityHandler).TestDisk(array2, array3);
					}
				}
			}
			return result;
		}

		
		internal void CopyDevice()
		{
			// The catalog is looked up through the first trailer's Root entry, which must be an
			// indirect reference. A direct dictionary there is rejected like a missing one.
			PdfCosIndirectReference pdfCosIndirectReference = variableInstance[0][PdfNames.Root] as PdfCosIndirectReference;
			bool flag = pdfCosIndirectReference == null;
			if (flag)
			{
				throw new PdfInvalidDataException(MemoryInfo.BatchBuildMethod(449617));
			}
			PdfCosDictionaryContainer pdfCosDictionaryContainer = RemoveServer(pdfCosIndirectReference, uriMap, true, "") as PdfCosDictionaryContainer;
			bool flag2 = pdfCosDictionaryContainer == null;
			if (flag2)
			{
				throw new PdfInvalidDataException(MemoryInfo.BatchBuildMethod(449694));
			}
			// The catalog is wrapped in a StoreToken that carries its object number and file
			// offset.
			currentLine = new StoreToken(pdfCosDictionaryContainer);
			currentLine.QuoteSymbol = pdfCosDictionaryContainer.QuoteSymbol;
			currentLine.OriginalObjectNumber = pdfCosDictionaryContainer.QuoteSymbol;
			currentLine.FileOffset = pdfCosDictionaryContainer.FileOffset;
			// Replaces the cached table entry with the wrapper. Later resolutions of the catalog's
			// number then return this same object, so changes made through currentLine are seen
			// everywhere.
			urlList[pdfCosDictionaryContainer.QuoteSymbol].ReferencedObject = currentLine;
		}

		
		/// <summary>
		/// Resolves the optional-content dictionary and, inside it, the default configuration with
		/// its ON, OFF and Locked arrays. Each nested value that was a reference is written back
		/// into its parent, so later readers find direct objects. The top dictionary itself is only
		/// stored in rootLog and is not written back into the catalog.
		/// </summary>
		internal void ToggleQueue()
		{
			rootLog = (currentLine[PdfNames.OCProperties] as PdfCosDictionary);
			bool flag = rootLog == null;
			if (flag)
			{
				PdfCosIndirectReference pdfCosIndirectReference = currentLine[PdfNames.OCProperties] as PdfCosIndirectReference;
				bool flag2 = pdfCosIndirectReference != null;
				if (flag2)
				{
					rootLog = (RemoveServer(pdfCosIndirectReference, uriMap, true, "") as PdfCosDictionary);
				}
			}
			bool flag3 = rootLog != null;
			if (flag3)
			{
				PdfCosDictionary pdfCosDictionary = rootLog[PdfNames.D] as PdfCosDictionary;
				bool flag4 = pdfCosDictionary == null;
				if (flag4)
				{
					PdfCosIndirectReference pdfCosIndirectReference2 = rootLog[PdfNames.D] as PdfCosIndirectReference;
					bool flag5 = pdfCosIndirectReference2 != null;
					if (flag5)
					{
						pdfCosDictionary = (RemoveServer(pdfCosIndirectReference2, uriMap, true, "") as PdfCosDictionary);
						bool flag6 = pdfCosDictionary != null;
						if (flag6)
						{
							rootLog[PdfNames.D] = pdfCosDictionary;
						}
					}
				}
				bool flag7 = pdfCosDictionary != null;
				if (flag7)
				{
					// ON, OFF and Locked are resolved only when a default configuration exists. A
					// value that does not resolve to an array is left as the original reference.
					PdfCosArray pdfCosArray = pdfCosDictionary[PdfNames.ON] as PdfCosArray;
					bool flag8 = pdfCosArray == null;
					if (flag8)
					{
						PdfCosIndirectReference pdfCosIndirectReference3 = pdfCosDictionary[PdfNames.ON] as PdfCosIndirectReference;
						bool flag9 = pdfCosIndirectReference3 != null;
						if (flag9)
						{
							pdfCosArray = (RemoveServer(pdfCosIndirectReference3, uriMap, true, "") as PdfCosArray);
							bool flag10 = pdfCosArray != null;
							if (flag10)
							{
								pdfCosDictionary[PdfNames.ON] = pdfCosArray;
							}
						}
					}
					PdfCosArray pdfCosArray2 = pdfCosDictionary[PdfNames.OFF] as PdfCosArray;
					bool flag11 = pdfCosArray2 == null;
					if (flag11)
					{
						PdfCosIndirectReference pdfCosIndirectReference4 = pdfCosDictionary[PdfNames.OFF] as PdfCosIndirectReference;
						bool flag12 = pdfCosIndirectReference4 != null;
						if (flag12)
						{
							pdfCosArray2 = (RemoveServer(pdfCosIndirectReference4, uriMap, true, "") as PdfCosArray);
							bool flag13 = pdfCosArray2 != null;
							if (flag13)
							{
								pdfCosDictionary[PdfNames.OFF] = pdfCosArray2;
							}
						}
					}
					PdfCosArray pdfCosArray3 = pdfCosDictionary[PdfNames.Locked] as PdfCosArray;
					bool flag14 = pdfCosArray3 == null;
					if (flag14)
					{
						PdfCosIndirectReference pdfCosIndirectReference5 = pdfCosDictionary[PdfNames.Locked] as PdfCosIndirectReference;
						bool flag15 = pdfCosIndirectReference5 != null;
						if (flag15)
						{
							pdfCosArray3 = (RemoveServer(pdfCosIndirectReference5, uriMap, true, "") as PdfCosArray);
							bool flag16 = pdfCosArray3 != null;
							if (flag16)
							{
								pdfCosDictionary[PdfNames.Locked] = pdfCosArray3;
							}
						}
					}
				}
			}
		}

		
		/// <summary>
		/// Resolves the form dictionary and its default resources down to the Font dictionary,
		/// writing each resolved level back into its parent. Then HideVector resolves every
		/// reference inside the Font dictionary. The form dictionary itself is only kept in
		/// lastOutput.
		/// </summary>
		internal void CloneDevice()
		{
			lastOutput = (currentLine[PdfNames.AcroForm] as PdfCosDictionary);
			bool flag = lastOutput == null;
			if (flag)
			{
				PdfCosIndirectReference pdfCosIndirectReference = currentLine[PdfNames.AcroForm] as PdfCosIndirectReference;
				bool flag2 = pdfCosIndirectReference != null;
				if (flag2)
				{
					lastOutput = (RemoveServer(pdfCosIndirectReference, uriMap, true, "") as PdfCosDictionary);
				}
			}
			bool flag3 = lastOutput != null;
			if (flag3)
			{
				PdfCosDictionary pdfCosDictionary = lastOutput[PdfNames.DR] as PdfCosDictionary;
				bool flag4 = pdfCosDictionary == null;
				if (flag4)
				{
					PdfCosIndirectReference pdfCosIndirectReference2 = lastOutput[PdfNames.DR] as PdfCosIndirectReference;
					bool flag5 = pdfCosIndirectReference2 != null;
					if (flag5)
					{
						pdfCosDictionary = (RemoveServer(pdfCosIndirectReference2, uriMap, true, "") as PdfCosDictionary);
						bool flag6 = pdfCosDictionary != null;
						if (flag6)
						{
							lastOutput[PdfNames.DR] = pdfCosDictionary;
						}
					}
				}
				bool flag7 = pdfCosDictionary != null;
				if (flag7)
				{
					PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.Font] as PdfCosDictionary;
					bool flag8 = pdfCosDictionary2 == null;
					if (flag8)
					{
						PdfCosIndirectReference pdfCosIndirectReference3 = pdfCosDictionary[PdfNames.Font] as PdfCosIndirectReference;
						bool flag9 = pdfCosIndirectReference3 != null;
						if (flag9)
						{
							pdfCosDictionary2 = (RemoveServer(pdfCosIndirectReference3, uriMap, true, "") as PdfCosDictionary);
							bool flag10 = pdfCosDictionary2 != null;
							if (flag10)
							{
								pdfCosDictionary[PdfNames.Font] = pdfCosDictionary2;
							}
						}
					}
					bool flag11 = pdfCosDictionary2 != null;
					if (flag11)
					{
						// False keeps container numbering. True lets RemoveServer re-read flagged
						// streams and queue streams whose length must be recovered.
						HideVector(pdfCosDictionary2, false, true);
					}
				}
			}
		}

		
		/// <summary>
		/// Resolves Info only when the first trailer holds it as a reference that parses to a
		/// container. Otherwise rootUserData keeps its previous value.
		/// </summary>
		internal void BuildPartition()
		{
			PdfCosIndirectReference pdfCosIndirectReference = variableInstance[0][PdfNames.Info] as PdfCosIndirectReference;
			bool flag = pdfCosIndirectReference != null;
			if (flag)
			{
				rootUserData = (RemoveServer(pdfCosIndirectReference, uriMap, true, "") as PdfCosDictionaryContainer);
			}
		}

		
		/// <summary>
		/// Needs BatchBuildXmlFile to have replaced the Pages reference with a direct dictionary
		/// first, because the cast below yields null for a reference. ChangeEditor may add leaves
		/// to urlHeader, so the list is cleared before ToggleSelection walks the tree again and
		/// builds it in order.
		/// </summary>
		internal void EnableContext()
		{
			PdfCosDictionary pdfCosDictionary = currentLine[PdfNames.Pages] as PdfCosDictionary;
			ChangeEditor(pdfCosDictionary);
			urlHeader.Clear();
			ToggleSelection(pdfCosDictionary);
		}

		
		/// <summary>
		/// Resolves the page-tree root and stores it back into the catalog as a container, then
		/// caches the page count. It only works once: after the first call, the Pages entry is no
		/// longer a reference and a second call throws.
		/// </summary>
		internal PdfCosDictionary BatchBuildXmlFile()
		{
			PdfCosIndirectReference pdfCosIndirectReference = currentLine[PdfNames.Pages] as PdfCosIndirectReference;
			bool flag = pdfCosIndirectReference == null;
			if (flag)
			{
				throw new PdfInvalidDataException(MemoryInfo.BatchBuildMethod(449765));
			}
			PdfCosDictionaryContainer pdfCosDictionaryContainer = null;
			PdfCosObject pdfCosObject = RemoveServer(pdfCosIndirectReference, uriMap, true, "");
			// Only a plain dictionary or a container is accepted. Any other object type, or a
			// failed resolution, is reported as invalid data.
			bool flag2 = pdfCosObject == null || (pdfCosObject.Type != PdfCosObjectType.Dictionary && pdfCosObject.Type != PdfCosObjectType.Cos);
			if (flag2)
			{
				throw new PdfInvalidDataException(MemoryInfo.BatchBuildMethod(449852));
			}
			bool flag3 = pdfCosObject.Type == PdfCosObjectType.Dictionary;
			if (flag3)
			{
				// A plain dictionary is wrapped so that it carries its object number like
				// containers returned by the parser.
				pdfCosDictionaryContainer = new PdfCosDictionaryContainer(pdfCosObject as PdfCosDictionary);
				pdfCosDictionaryContainer.QuoteSymbol = pdfCosIndirectReference.ObjectNumber;
				pdfCosDictionaryContainer.OriginalObjectNumber = pdfCosIndirectReference.ObjectNumber;
			}
			else
			{
				pdfCosDictionaryContainer = (pdfCosObject as PdfCosDictionaryContainer);
			}
			currentLine[PdfNames.Pages] = pdfCosDictionaryContainer;
			bool flag4 = pdfCosDictionaryContainer[PdfNames.Count] != null;
			if (flag4)
			{
				// An indirect Count is resolved in place so the integer lookup below can read it.
				bool flag5 = pdfCosDictionaryContainer[PdfNames.Count].Type == PdfCosObjectType.IndirectReference;
				if (flag5)
				{
					PdfCosObject pdfCosObject2 = RemoveServer(pdfCosDictionaryContainer[PdfNames.Count] as PdfCosIndirectReference, uriMap, true, "");
					pdfCosDictionaryContainer[PdfNames.Count] = pdfCosObject2;
				}
			}
			// A missing entry yields a page count of 0, which makes every later page-index call
			// throw ArgumentOutOfRangeException.
			rootGenerator = pdfCosDictionaryContainer.AddQueue(MemoryInfo.BatchBuildMethod(634), 0);
			return pdfCosDictionaryContainer;
		}

		
		/// <summary>
		/// First pass over the page tree. Each node gets a marker entry (key 449925) while it is
		/// being visited, so a node met again on its own path returns at once. Kids are resolved
		/// and given Parent links. The marker is removed at the end, so ToggleSelection can visit
		/// the same nodes afterwards.
		/// </summary>
		private void ChangeEditor(PdfCosDictionary handlerHeader)
		{
			bool flag = handlerHeader[MemoryInfo.BatchBuildMethod(449925)] != null;
			if (!flag)
			{
				handlerHeader[MemoryInfo.BatchBuildMethod(449925)] = PdfCosNull.DisableDrive;
				PdfCosArray pdfCosArray = handlerHeader[PdfNames.Kids] as PdfCosArray;
				bool flag2 = pdfCosArray == null;
				if (flag2)
				{
					PdfCosIndirectReference pdfCosIndirectReference = handlerHeader[PdfNames.Kids] as PdfCosIndirectReference;
					bool flag3 = pdfCosIndirectReference != null;
					if (flag3)
					{
						pdfCosArray = (RemoveServer(pdfCosIndirectReference, uriMap, true, "") as PdfCosArray);
					}
				}
				// The node's count entry (key 634) decides how its kids are treated. When the
				// count differs from the number of kids, the kids are treated as subtrees and
				// visited recursively. For example, a count of 5 with 2 kids recurses, while a
				// count of 3 with 3 kids treats all three as leaf pages.
				int num = handlerHeader.AddQueue(MemoryInfo.BatchBuildMethod(634), 0);
				bool flag4 = pdfCosArray != null;
				if (flag4)
				{
					bool flag5 = pdfCosArray.Length != num;
					if (flag5)
					{
						for (int i = 0; i < pdfCosArray.Length; i++)
						{
							// Only references are followed in this branch. A kid that is already a
							// direct dictionary is neither re-parented nor visited.
							PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosArray[i] as PdfCosIndirectReference;
							bool flag6 = pdfCosIndirectReference2 != null;
							if (flag6)
							{
								PdfCosDictionary pdfCosDictionary = RemoveServer(pdfCosIndirectReference2, uriMap, true, "") as PdfCosDictionary;
								bool flag7 = pdfCosDictionary != null;
								if (flag7)
								{
									pdfCosDictionary[PdfNames.Parent] = handlerHeader;
									// The resolved kid replaces its reference in the array, so the
									// tree becomes direct objects from here down.
									pdfCosArray[i] = pdfCosDictionary;
									ChangeEditor(pdfCosDictionary);
								}
							}
						}
						pdfCosArray.BatchBuildDomain = false;
					}
					else
					{
						// In this branch, only direct dictionaries are re-parented and listed.
						// Kids still held as references are skipped.
						for (int j = 0; j < pdfCosArray.Length; j++)
						{
							PdfCosDictionary pdfCosDictionary2 = pdfCosArray[j] as PdfCosDictionary;
							bool flag8 = pdfCosDictionary2 != null;
							if (flag8)
							{
								pdfCosDictionary2[PdfNames.Parent] = handlerHeader;
								PdfCosDictionaryContainer pdfCosDictionaryContainer = pdfCosDictionary2 as PdfCosDictionaryContainer;
								bool flag9 = pdfCosDictionaryContainer == null;
								if (flag9)
								{
									pdfCosDictionaryContainer = new PdfCosDictionaryContainer(pdfCosDictionary2);
								}
								urlHeader.Add(pdfCosDictionaryContainer);
							}
						}
					}
				}
				// Removes the visit marker, so both passes leave the tree free of it.
				handlerHeader.BuildActivator(MemoryInfo.BatchBuildMethod(449925));
				handlerHeader.BatchBuildDomain = false;
			}
		}

		
		/// <summary>
		/// Second pass over the page tree, using the same visit marker as ChangeEditor. It resolves
		/// each node's kids and Parent to direct objects and recurses into every kid. Kids that
		/// cannot be resolved are removed, and the counts above them are adjusted. Each leaf is
		/// appended to urlHeader as a container, and its original object number is appended to
		/// uriHeader.
		/// </summary>
		internal void ToggleSelection(PdfCosDictionary handlerHeader)
		{
			bool flag = handlerHeader[MemoryInfo.BatchBuildMethod(449925)] != null;
			if (!flag)
			{
				bool flag2 = false;
				handlerHeader[MemoryInfo.BatchBuildMethod(449925)] = PdfCosNull.DisableDrive;
				PdfCosArray pdfCosArray = handlerHeader[PdfNames.Kids] as PdfCosArray;
				bool flag3 = pdfCosArray == null;
				if (flag3)
				{
					PdfCosIndirectReference pdfCosIndirectReference = handlerHeader[PdfNames.Kids] as PdfCosIndirectReference;
					bool flag4 = pdfCosIndirectReference != null;
					if (flag4)
					{
						pdfCosArray = (RemoveServer(pdfCosIndirectReference, uriMap, true, "") as PdfCosArray);
					}
				}
				PdfCosIndirectReference pdfCosIndirectReference2 = handlerHeader[PdfNames.Parent] as PdfCosIndirectReference;
				bool flag5 = pdfCosIndirectReference2 != null;
				if (flag5)
				{
					// The Parent link becomes the resolved object, so the count-adjusting walk
					// below can climb through direct dictionaries.
					handlerHeader[PdfNames.Parent] = RemoveServer(pdfCosIndirectReference2, uriMap, true, "");
				}
				bool flag6 = pdfCosArray != null;
				if (flag6)
				{
					for (int i = 0; i < pdfCosArray.Length; i++)
					{
						PdfCosDictionary pdfCosDictionary = pdfCosArray[i] as PdfCosDictionary;
						bool flag7 = pdfCosDictionary == null;
						if (flag7)
						{
							PdfCosIndirectReference pdfCosIndirectReference3 = pdfCosArray[i] as PdfCosIndirectReference;
							bool flag8 = pdfCosIndirectReference3 != null;
							if (flag8)
							{
								pdfCosDictionary = (RemoveServer(pdfCosIndirectReference3, uriMap, true, "") as PdfCosDictionary);
							}
						}
						bool flag9 = pdfCosDictionary != null;
						if (flag9)
						{
							pdfCosArray[i] = pdfCosDictionary;
							ToggleSelection(pdfCosDictionary);
						}
						else
						{
							// Removing the element shifts the rest left, so i is stepped back to
							// look at the next kid in the same slot.
							pdfCosArray.RemoveAt(i);
							i--;
							PdfCosDictionary pdfCosDictionary2 = handlerHeader;
							PdfCosDictionary pdfCosDictionary3 = handlerHeader;
							// Lowers Count by one on this node and each ancestor whose Count is
							// not zero. For example, with counts 4 on this node and 10 on its
							// parent, they become 3 and 9. The walk ends when a Parent is missing
							// or does not resolve to a dictionary.
							while (pdfCosDictionary2 != null)
							{
								int num = pdfCosDictionary2.AddQueue(PdfNames.Count, 0);
								bool flag10 = num != 0;
								if (flag10)
								{
									num--;
									pdfCosDictionary2[PdfNames.Count] = new PdfCosNumber((double)num);
								}
								pdfCosDictionary3 = (pdfCosDictionary2[PdfNames.Parent] as PdfCosDictionary);
								bool flag11 = pdfCosDictionary3 == null;
								if (flag11)
								{
									PdfCosIndirectReference pdfCosIndirectReference4 = pdfCosDictionary2[PdfNames.Parent] as PdfCosIndirectReference;
									bool flag12 = pdfCosIndirectReference4 != null;
									if (flag12)
									{
										pdfCosDictionary3 = (RemoveServer(pdfCosIndirectReference4, uriMap, true, "") as PdfCosDictionary);
									}
								}
								pdfCosDictionary2 = pdfCosDictionary3;
							}
						}
					}
					pdfCosArray.BatchBuildDomain = false;
				}
				else
				{
					PdfCosDictionaryContainer pdfCosDictionaryContainer = handlerHeader as PdfCosDictionaryContainer;
					bool flag13 = pdfCosDictionaryContainer == null;
					if (flag13)
					{
						// A plain leaf dictionary is wrapped so that it has OriginalObjectNumber
						// and can go into urlHeader.
						pdfCosDictionaryContainer = new PdfCosDictionaryContainer(handlerHeader);
						PdfCosDictionaryContainer pdfCosDictionaryContainer2 = pdfCosDictionaryContainer[PdfNames.Parent] as PdfCosDictionaryContainer;
						bool flag14 = pdfCosDictionaryContainer2 != null;
						if (flag14)
						{
							PdfCosArray pdfCosArray2 = pdfCosDictionaryContainer2[PdfNames.Kids] as PdfCosArray;
							bool flag15 = pdfCosArray2 != null;
							if (flag15)
							{
								// When the parent's kid array still holds the plain dictionary,
								// the wrapper takes its place and has its own copy of the marker
								// removed. flag2 records this, and it becomes the node's
								// BatchBuildDomain value below.
								int num2 = pdfCosArray2.IndexOf(handlerHeader);
								bool flag16 = num2 != -1;
								if (flag16)
								{
									pdfCosArray2[num2] = pdfCosDictionaryContainer;
									pdfCosDictionaryContainer.BuildActivator(MemoryInfo.BatchBuildMethod(449925));
									flag2 = true;
								}
							}
						}
					}
					urlHeader.Add(pdfCosDictionaryContainer);
					bool flag17 = pdfCosDictionaryContainer != null;
					if (flag17)
					{
						// Always true at this point, since the container was either found or
						// created just above.
						uriHeader.Add(pdfCosDictionaryContainer.OriginalObjectNumber);
					}
				}
				handlerHeader.BuildActivator(MemoryInfo.BatchBuildMethod(449925));
				handlerHeader.BatchBuildDomain = flag2;
			}
		}

		
		/// <summary>
		/// Walks the tree from the catalog's Pages entry. It needs that entry to be a direct
		/// dictionary already.
		/// </summary>
		internal void ReduceDisk()
		{
			PdfCosDictionary pdfCosDictionary = currentLine[PdfNames.Pages] as PdfCosDictionary;
			ReduceDisk(pdfCosDictionary);
		}

		
		/// <summary>
		/// Marks and resolves only this node's kids and hands each one to ToggleSelection. So
		/// urlHeader and uriHeader are appended to, not rebuilt. A root without kids must already
		/// be a container, because the cast below is not checked.
		/// </summary>
		private void ReduceDisk(PdfCosDictionary handlerHeader)
		{
			bool flag = handlerHeader[MemoryInfo.BatchBuildMethod(449925)] != null;
			if (!flag)
			{
				handlerHeader[MemoryInfo.BatchBuildMethod(449925)] = PdfCosNull.DisableDrive;
				PdfCosArray pdfCosArray = handlerHeader[PdfNames.Kids] as PdfCosArray;
				bool flag2 = pdfCosArray == null;
				if (flag2)
				{
					PdfCosIndirectReference pdfCosIndirectReference = handlerHeader[PdfNames.Kids] as PdfCosIndirectReference;
					bool flag3 = pdfCosIndirectReference != null;
					if (flag3)
					{
						pdfCosArray = (RemoveServer(pdfCosIndirectReference, uriMap, true, "") as PdfCosArray);
					}
				}
				bool flag4 = pdfCosArray != null;
				if (flag4)
				{
					for (int i = 0; i < pdfCosArray.Length; i++)
					{
						PdfCosDictionary pdfCosDictionary = pdfCosArray[i] as PdfCosDictionary;
						bool flag5 = pdfCosDictionary == null;
						if (flag5)
						{
							PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosArray[i] as PdfCosIndirectReference;
							bool flag6 = pdfCosIndirectReference2 != null;
							if (flag6)
							{
								pdfCosDictionary = (RemoveServer(pdfCosIndirectReference2, uriMap, true, "") as PdfCosDictionary);
							}
						}
						bool flag7 = pdfCosDictionary != null;
						if (flag7)
						{
							pdfCosArray[i] = pdfCosDictionary;
							ToggleSelection(pdfCosDictionary);
						}
					}
					pdfCosArray.BatchBuildDomain = false;
				}
				else
				{
					uriHeader.Add((handlerHeader as PdfCosDictionaryContainer).OriginalObjectNumber);
				}
				handlerHeader.BuildActivator(MemoryInfo.BatchBuildMethod(449925));
				handlerHeader.BatchBuildDomain = false;
			}
		}

		
		/// <summary>
		/// Parses every table entry whose object is not cached yet. Type 'f' entries get the shared
		/// null object. Type 'n' entries are parsed at their offset, and streams without content
		/// whose Length is a reference get their bytes read. Type 'o' entries have their container
		/// stream resolved and unpacked.
		/// </summary>
		internal void ResolveSolution()
		{
			for (int i = 0; i < urlList.Length; i++)
			{
				bool flag = urlList[i] != null;
				if (flag)
				{
					bool flag2 = urlList[i].ReferencedObject == null;
					if (flag2)
					{
						char type = urlList[i].Type;
						if (type != 'f')
						{
							if (type != 'n')
							{
								if (type == 'o')
								{
									PdfCosIndirectReference n2 = new PdfCosIndirectReference((int)urlList[i].Offset, 0);
									PdfCosStream n3 = RemoveServer(n2, uriMap, true, "") as PdfCosStream;
									bool flag3 = n3 != null;
									if (flag3)
									{
										OrderView(n3, i);
									}
								}
							}
							else
							{
								// The parser reads from wherever the stream is positioned, so the
								// seek must come right before the parse.
								long offset = handlerHeader.Seek(urlList[i].Offset, SeekOrigin.Begin);
								urlList[i].ReferencedObject = timerID.ReplaceFile(firstPath, true, "");
								PdfCosStream pdfCosStream = urlList[i].ReferencedObject as PdfCosStream;
								bool flag4 = pdfCosStream == null;
								if (!flag4)
								{
									// SearchForm is the stream's data offset. Content is read here
									// only when that offset is positive, nothing has been read
									// yet, and Length is an indirect reference.
									bool flag5 = pdfCosStream.SearchForm > 0L && pdfCosStream.InternalStream == null;
									if (flag5)
									{
										PdfCosIndirectReference pdfCosIndirectReference = pdfCosStream[PdfNames.Length] as PdfCosIndirectReference;
										bool flag6 = pdfCosIndirectReference == null;
										if (!flag6)
										{
											PdfCosNumber pdfCosNumber = RemoveServer(pdfCosIndirectReference, uriMap, true, "") as PdfCosNumber;
											bool flag7 = pdfCosNumber == null;
											if (flag7)
											{
												// When Length does not resolve to a number, the size
												// is estimated as Width times Height times 3. For
												// example, 100 by 50 gives 15000 bytes.
												int num = pdfCosStream.AddQueue(PdfNames.Width, 0);
												int num2 = pdfCosStream.AddQueue(PdfNames.Height, 0);
												pdfCosNumber = new PdfCosNumber((double)(num * num2 * 3));
											}
											bool flag8 = pdfCosNumber == null;
											if (!flag8)
											{
												long offset2 = handlerHeader.Seek(pdfCosStream.SearchForm, SeekOrigin.Begin);
												int char_code = (int)pdfCosNumber.Value;
												// The content is read from the data offset with the
												// current handler into the shared buffer.
												pdfCosStream.InternalStream = timerID.ShowDockingPane(char_code, (int)pdfCosStream.QuoteSymbol, (int)pdfCosStream.SequenceNumber, uriMap, firstPath);
											}
										}
									}
								}
							}
						}
						else
						{
							urlList[i].ReferencedObject = PdfCosNull.DisableDrive;
						}
					}
				}
			}
		}

		
		/// <summary>
		/// Works like ResolveSolution, but a stream whose content is missing or empty is not read
		/// here. It is collected by its table index, and SelectFunction later works out its extent
		/// from the distance to the next object's offset.
		/// </summary>
		internal void UnregisterTreeNode()
		{
			Dictionary<int, PdfCosStream> dictionary = new Dictionary<int, PdfCosStream>();
			for (int i = 0; i < urlList.Length; i++)
			{
				bool flag = urlList[i] != null;
				if (flag)
				{
					bool flag2 = urlList[i].ReferencedObject == null;
					if (flag2)
					{
						char type = urlList[i].Type;
						if (type != 'f')
						{
							if (type != 'n')
							{
								if (type == 'o')
								{
									PdfCosIndirectReference n = new PdfCosIndirectReference((int)urlList[i].Offset, 0);
									PdfCosStream n2 = RemoveServer(n, uriMap, true, "") as PdfCosStream;
									bool flag3 = n2 != null;
									if (flag3)
									{
										bool flag4 = n2.InternalStream == null;
										if (flag4)
										{
											PdfCosIndirectReference pdfCosIndirectReference = n2[PdfNames.Length] as PdfCosIndirectReference;
											bool flag5 = pdfCosIndirectReference != null;
											if (flag5)
											{
												PdfCosNumber pdfCosNumber = RemoveServer(pdfCosIndirectReference, uriMap, true, "") as PdfCosNumber;
												bool flag6 = pdfCosNumber != null;
												if (flag6)
												{
													// Streams stored inside a container whose own Length
													// is a reference are read directly here.
													long offset = handlerHeader.Seek(n2.SearchForm, SeekOrigin.Begin);
													int char_code = (int)pdfCosNumber.Value;
													n2.InternalStream = timerID.ShowDockingPane(char_code, (int)n2.QuoteSymbol, (int)n2.SequenceNumber, uriMap, firstPath);
													// The dictionary is keyed by table index, and this
													// drops any pending entry under the stream's
													// original object number because its content has now
													// been read.
													dictionary.Remove((int)n2.OriginalObjectNumber);
												}
											}
										}
										bool flag7 = n2.InternalStream != null;
										if (flag7)
										{
											// The container is unpacked only once its content is
											// available, since OrderView reads objects out of the
											// decoded content.
											OrderView(n2, i);
										}
									}
								}
							}
							else
							{
								handlerHeader.Seek(urlList[i].Offset, SeekOrigin.Begin);
								urlList[i].ReferencedObject = timerID.ReplaceFile(firstPath, true, "");
								PdfCosStream pdfCosStream = urlList[i].ReferencedObject as PdfCosStream;
								bool flag8 = pdfCosStream == null;
								if (!flag8)
								{
									bool flag9 = pdfCosStream.SearchForm <= 0L;
									if (!flag9)
									{
										bool flag10 = pdfCosStream.InternalStream == null || pdfCosStream.InternalStream.Length == 0L;
										if (flag10)
										{
											dictionary[i] = pdfCosStream;
										}
									}
								}
							}
						}
						else
						{
							urlList[i].ReferencedObject = PdfCosNull.DisableDrive;
						}
					}
				}
			}
			// Streams are queued first and recovered together, because SelectFunction builds the
			// sorted offset array once per call.
			bool flag12 = dictionary.Count > 0;
			if (flag12)
			{
				SelectFunction(dictionary);
			}
		}
		/// <summary>
		/// Recovers the content of streams whose declared length is missing or unusable. It
		/// measures the gap from each stream's data offset to the next greater object offset in the
		/// table, or to the end of the file. When the gap is clearly larger than the declared
		/// length, or when the declared length is 0, it reads the gap instead and trims everything
		/// from the last end marker onward.
		/// </summary>
		private void SelectFunction(Dictionary<int, PdfCosStream> handlerHeader)
		{
			long[] array = SelectStore();
			foreach (KeyValuePair<int, PdfCosStream> keyValuePair in handlerHeader)
			{
				PdfCosStream value = keyValuePair.Value;
				// The filter entry (key 510) is compared with one specific value below to decide
				// whether trimming applies to a stream whose length was taken from the gap.
				string text = value.DetachIcon(MemoryInfo.BatchBuildMethod(510), "");
				PdfCosNumber pdfCosNumber = null;
				PdfCosIndirectReference pdfCosIndirectReference = value[PdfNames.Length] as PdfCosIndirectReference;
				bool flag = pdfCosIndirectReference != null;
				if (flag)
				{
					pdfCosNumber = (RemoveServer(pdfCosIndirectReference, uriMap, true, "") as PdfCosNumber);
				}
				else
				{
					pdfCosNumber = (value[PdfNames.Length] as PdfCosNumber);
				}
				bool flag3 = pdfCosNumber == null;
				if (flag3)
				{
					pdfCosNumber = new PdfCosNumber(0.0);
				}
				bool flag4 = false;
				long offset = this.handlerHeader.Seek(value.SearchForm, SeekOrigin.Begin);
				int num = (int)pdfCosNumber.Value;
				int num2 = 0;
				long offset2 = urlList[keyValuePair.Key].Offset;
				// Several entries can share an offset, so the loop below moves past every copy of
				// this offset to the next greater one.
				int num3 = Array.IndexOf<long>(array, offset2);
				bool flag5 = num3 != -1;
				if (flag5)
				{
					while (num3 < array.Length)
					{
						bool flag6 = array[num3] != offset2;
						if (flag6)
						{
							break;
						}
						num3++;
					}
					bool flag7 = num3 == array.Length;
					if (flag7)
					{
						// No greater offset exists, so the gap runs to the end of the parser's
						// underlying stream.
						num2 = (int)(timerID.AttachEmulator.Length - value.SearchForm);
					}
					else
					{
						num2 = (int)(array[num3] - value.SearchForm);
					}
					// A declared length of 0 is replaced by the gap, and flag4 records that the
					// length was derived.
					bool flag8 = num == 0;
					if (flag8)
					{
						num = num2;
						flag4 = true;
					}
				}
				bool flag9 = text != MemoryInfo.BatchBuildMethod(13389) & flag4;
				if (num > 0)
				{
					// The gap is reduced by the length of one fixed string. A gap more than 8
					// bytes over the declared length then wins. For example, with a declared
					// length of 100 and a raw gap of 500, any string shorter than 392 bytes leaves
					// the adjusted gap above 108, so that gap is read instead.
					num2 -= MemoryInfo.BatchBuildMethod(449942).Length;
					bool flag10 = num2 > num + 8;
					if (flag10)
					{
						flag9 = true;
						num = num2;
					}
					bool flag11 = num2 != 0;
					if (flag11)
					{
						if (flag9)
						{
							// Reads without the security handler so that the marker search below
							// sees raw bytes. The handler is applied afterwards, once the length
							// is final.
							value.InternalStream = timerID.ShowDockingPane(num, (int)value.QuoteSymbol, (int)value.SequenceNumber, new ImageInvoker(), firstPath);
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
							byte[] array3 = new byte[array2.Length];
							bool flag12 = value.InternalStream.Length > (long)array2.Length;
							if (flag12)
							{
								// Scans backwards one byte at a time for the 9-byte marker and
								// cuts the content at the first match found from the end. For
								// example, 200 bytes with the marker at position 190 are cut to
								// 190. Position 0 is never tested.
								long i = value.InternalStream.Length - (long)array2.Length;
								while (i > 0L)
								{
									value.InternalStream.Position = i;
									IndexRect.BatchBuildMethod(value.InternalStream, array3, 0, array3.Length);
									bool flag13 = PathSite.GenerateIcon(array2, 0, array3, 0, array2.Length);
									if (flag13)
									{
										break;
									}
									else
									{
										i -= 1L;
									}
								}
								bool flag14 = i > 0L;
								if (flag14)
								{
									value.InternalStream.SetLength(i);
								}
								else
								{
									// When no marker is found, content of 21 bytes or fewer is
									// discarded as empty, and longer content is kept as read.
									bool flag15 = value.InternalStream.Length <= 21L;
									if (flag15)
									{
										value.InternalStream.SetLength(0L);
									}
								}
							}
							else
							{
								value.InternalStream.SetLength(0L);
							}
							bool flag16 = value.InternalStream.Length > 0L && (!(uriMap is ImageInvoker));
							if (flag16)
							{
								// After trimming, the bytes go through the real handler. A
								// placeholder handler leaves them as read.
								value.InternalStream = (uriMap.ToggleSelection(value.InternalStream, (int)value.QuoteSymbol, (int)value.SequenceNumber) as PdfStream);
							}
						}
						else
						{
							value.InternalStream = timerID.ShowDockingPane(num, (int)value.QuoteSymbol, (int)value.SequenceNumber, uriMap, firstPath);
						}
					}
					else
					{
						// An adjusted gap of exactly 0 gives the stream empty content.
						value.InternalStream = new PdfBlockStream();
					}
				}
				else
				{
					value.InternalStream = new PdfBlockStream();
				}
			}
		}
		/// <summary>
		/// Returns every entry's offset, sorted ascending. Null slots contribute 0, so they collect
		/// at the front. The array always has the table's length, so positions in it do not line up
		/// with object numbers.
		/// </summary>
		private long[] SelectStore()
		{
			long[] array = new long[urlList.Length];
			for (int i = 0; i < urlList.Length; i++)
			{
				bool flag = urlList[i] != null;
				if (flag)
				{
					array[i] = urlList[i].Offset;
				}
			}
			Array.Sort<long>(array);
			return array;
		}
		/// <summary>
		/// Resolves the named catalog entry. When the catalog lacks it, the Names dictionary is
		/// tried instead, and that dictionary is resolved and written back into the catalog. The
		/// value is written back into whichever dictionary held it. Dictionaries, containers and
		/// arrays then have all nested references resolved.
		/// </summary>
		internal void UncheckDirectory(string handlerHeader)
		{
			PdfCosDictionary pdfCosDictionary = currentLine;
			PdfCosObject pdfCosObject = pdfCosDictionary[handlerHeader];
			bool flag = pdfCosObject == null;
			if (flag)
			{
				PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.Names] as PdfCosDictionary;
				bool flag2 = pdfCosDictionary2 == null;
				if (flag2)
				{
					PdfCosIndirectReference pdfCosIndirectReference = currentLine[PdfNames.Names] as PdfCosIndirectReference;
					bool flag3 = pdfCosIndirectReference != null;
					if (flag3)
					{
						pdfCosDictionary2 = (RemoveServer(pdfCosIndirectReference, uriMap, true, "") as PdfCosDictionary);
						bool flag4 = pdfCosDictionary2 != null;
						if (flag4)
						{
							currentLine[PdfNames.Names] = pdfCosDictionary2;
						}
					}
				}
				bool flag5 = pdfCosDictionary2 != null;
				if (flag5)
				{
					pdfCosDictionary = pdfCosDictionary2;
					pdfCosObject = pdfCosDictionary[handlerHeader];
				}
			}
			bool flag6 = pdfCosObject != null;
			if (flag6)
			{
				bool flag7 = pdfCosObject.Type == PdfCosObjectType.IndirectReference;
				if (flag7)
				{
					pdfCosObject = RemoveServer(pdfCosObject as PdfCosIndirectReference, uriMap, true, "");
				}
			}
			bool flag8 = pdfCosObject != null;
			if (flag8)
			{
				pdfCosDictionary[handlerHeader] = pdfCosObject;
				bool flag9 = pdfCosObject.Type == PdfCosObjectType.Cos || pdfCosObject.Type == PdfCosObjectType.Dictionary || pdfCosObject.Type == PdfCosObjectType.Array;
				if (flag9)
				{
					HideVector(pdfCosObject, false, true);
				}
			}
		}

		
		/// <summary>
		/// Flattens the page tree with ChangeEditor before resolving the outline root, so page
		/// dictionaries are direct objects by the time outline entries are resolved. The outline
		/// root is returned but not stored in the catalog. It is null when absent.
		/// </summary>
		internal PdfCosDictionary DisconnectNetwork()
		{
			ChangeEditor(currentLine[PdfNames.Pages] as PdfCosDictionary);
			PdfCosDictionary pdfCosDictionary = currentLine[PdfNames.Outlines] as PdfCosDictionary;
			bool flag = pdfCosDictionary == null;
			if (flag)
			{
				PdfCosIndirectReference pdfCosIndirectReference = currentLine[PdfNames.Outlines] as PdfCosIndirectReference;
				bool flag2 = pdfCosIndirectReference != null;
				if (flag2)
				{
					pdfCosDictionary = (RemoveServer(pdfCosIndirectReference, uriMap, true, "") as PdfCosDictionary);
				}
			}
			bool flag3 = pdfCosDictionary != null;
			if (flag3)
			{
				// Passing true resets every container met in the outline tree to number 0 and sets
				// its BatchBuildDomain flag.
				HideVector(pdfCosDictionary, true, true);
			}
			return pdfCosDictionary;
		}

		
		/// <summary>
		/// Resolves the JavaScript name tree under Names, writes both levels back, and resolves its
		/// nested references with container renumbering.
		/// </summary>
		internal void EditCommand()
		{
			PdfCosDictionary pdfCosDictionary = currentLine[PdfNames.Names] as PdfCosDictionary;
			bool flag = pdfCosDictionary == null;
			if (flag)
			{
				PdfCosIndirectReference pdfCosIndirectReference = currentLine[PdfNames.Names] as PdfCosIndirectReference;
				bool flag2 = pdfCosIndirectReference != null;
				if (flag2)
				{
					pdfCosDictionary = (RemoveServer(pdfCosIndirectReference, uriMap, true, "") as PdfCosDictionary);
					bool flag3 = pdfCosDictionary != null;
					if (flag3)
					{
						currentLine[PdfNames.Names] = pdfCosDictionary;
					}
				}
			}
			bool flag4 = pdfCosDictionary != null;
			if (flag4)
			{
				PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.JavaScript] as PdfCosDictionary;
				bool flag5 = pdfCosDictionary2 == null;
				if (flag5)
				{
					PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosDictionary[PdfNames.JavaScript] as PdfCosIndirectReference;
					bool flag6 = pdfCosIndirectReference2 != null;
					if (flag6)
					{
						pdfCosDictionary2 = (RemoveServer(pdfCosIndirectReference2, uriMap, true, "") as PdfCosDictionary);
					}
				}
				bool flag7 = pdfCosDictionary2 != null;
				if (flag7)
				{
					pdfCosDictionary[PdfNames.JavaScript] = pdfCosDictionary2;
					HideVector(pdfCosDictionary2, true, true);
				}
			}
		}
		
		/// <summary>
		/// Handles the EmbeddedFiles name tree the same way. The argument is passed to HideVector
		/// as the flag that lets RemoveServer re-read flagged streams and queue streams for length
		/// recovery.
		/// </summary>
		internal void AddBookmark(bool handlerHeader)
		{
			PdfCosDictionary pdfCosDictionary = currentLine[PdfNames.Names] as PdfCosDictionary;
			bool flag = pdfCosDictionary == null;
			if (flag)
			{
				PdfCosIndirectReference pdfCosIndirectReference = currentLine[PdfNames.Names] as PdfCosIndirectReference;
				bool flag2 = pdfCosIndirectReference != null;
				if (flag2)
				{
					pdfCosDictionary = (RemoveServer(pdfCosIndirectReference, uriMap, true, "") as PdfCosDictionary);
					bool flag3 = pdfCosDictionary != null;
					if (flag3)
					{
						currentLine[PdfNames.Names] = pdfCosDictionary;
					}
				}
			}
			bool flag4 = pdfCosDictionary != null;
			if (flag4)
			{
				PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.EmbeddedFiles] as PdfCosDictionary;
				bool flag5 = pdfCosDictionary2 == null;
				if (flag5)
				{
					PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosDictionary[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
					bool flag6 = pdfCosIndirectReference2 != null;
					if (flag6)
					{
						pdfCosDictionary2 = (RemoveServer(pdfCosIndirectReference2, uriMap, true, "") as PdfCosDictionary);
					}
				}
				bool flag7 = pdfCosDictionary2 != null;
				if (flag7)
				{
					pdfCosDictionary[PdfNames.EmbeddedFiles] = pdfCosDictionary2;
					HideVector(pdfCosDictionary2, true, handlerHeader);
				}
			}
		}

		
		/// <summary>
		/// Handles the Dests name tree the same way, with both flags true.
		/// </summary>
		internal void SortCommand()
		{
			PdfCosDictionary pdfCosDictionary = currentLine[PdfNames.Names] as PdfCosDictionary;
			bool flag = pdfCosDictionary == null;
			if (flag)
			{
				PdfCosIndirectReference pdfCosIndirectReference = currentLine[PdfNames.Names] as PdfCosIndirectReference;
				bool flag2 = pdfCosIndirectReference != null;
				if (flag2)
				{
					pdfCosDictionary = (RemoveServer(pdfCosIndirectReference, uriMap, true, "") as PdfCosDictionary);
					bool flag3 = pdfCosDictionary != null;
					if (flag3)
					{
						currentLine[PdfNames.Names] = pdfCosDictionary;
					}
				}
			}
			bool flag4 = pdfCosDictionary != null;
			if (flag4)
			{
				PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.Dests] as PdfCosDictionary;
				bool flag5 = pdfCosDictionary2 == null;
				if (flag5)
				{
					PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosDictionary[PdfNames.Dests] as PdfCosIndirectReference;
					bool flag6 = pdfCosIndirectReference2 != null;
					if (flag6)
					{
						pdfCosDictionary2 = (RemoveServer(pdfCosIndirectReference2, uriMap, true, "") as PdfCosDictionary);
					}
				}
				bool flag7 = pdfCosDictionary2 != null;
				if (flag7)
				{
					pdfCosDictionary[PdfNames.Dests] = pdfCosDictionary2;
					HideVector(pdfCosDictionary2, true, true);
				}
			}
		}

		
		/// <summary>
		/// Returns the page at the given zero-based index with its entries resolved as the flags
		/// ask. Annots is expanded only when timerID is true. Contents is normalized only when
		/// uriMap is true. Resources is resolved one level into its categories, Group fully, and
		/// any other reference one level.
		/// </summary>
		internal PdfCosDictionary DetachDeployment(int handlerHeader, bool timerID, bool uriMap)
		{
			bool flag = handlerHeader < 0 || handlerHeader >= rootGenerator;
			if (flag)
			{
				throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(449979));
			}
			PdfCosDictionary pdfCosDictionary = BuildActivator(handlerHeader);
			// Keys is an array snapshot, so replacing values inside the loop does not disturb the
			// iteration.
			foreach (string text in pdfCosDictionary.Keys)
			{
				bool flag2 = text == MemoryInfo.BatchBuildMethod(16187);
				if (flag2)
				{
					if (timerID)
					{
						HideVector(pdfCosDictionary[PdfNames.Annots], false, true);
					}
				}
				else if (text == MemoryInfo.BatchBuildMethod(450000))
				{
					// A Contents entry that resolves to a single stream is replaced by a
					// one-element array holding the original reference. A Contents entry that
					// resolves to an array replaces the reference with that array. Either way, the
					// cached entry is cleared so that the next resolution parses the object again.
					if (uriMap)
					{
						PdfCosObject pdfCosObject = pdfCosDictionary[PdfNames.Contents];
						bool flag3 = pdfCosObject.Type == PdfCosObjectType.IndirectReference;
						if (flag3)
						{
							PdfCosIndirectReference pdfCosIndirectReference = pdfCosObject as PdfCosIndirectReference;
							long objectNumber = pdfCosIndirectReference.ObjectNumber;
							pdfCosObject = RemoveServer(pdfCosIndirectReference, this.uriMap, true, "");
							bool flag4 = pdfCosObject.Type == PdfCosObjectType.Cos;
							if (flag4)
							{
								urlList[objectNumber].ReferencedObject = null;
								PdfCosArray pdfCosArray = new PdfCosArray();
								pdfCosArray.Add(pdfCosIndirectReference);
								pdfCosDictionary[PdfNames.Contents] = pdfCosArray;
							}
							else if (pdfCosObject.Type == PdfCosObjectType.Array)
							{
								urlList[objectNumber].ReferencedObject = null;
								pdfCosDictionary[PdfNames.Contents] = pdfCosObject;
							}
						}
					}
				}
				else if (text == MemoryInfo.BatchBuildMethod(450019))
				{
					// A resolved Resources value is cast to a dictionary without a check, and its
					// common categories are each resolved one level.
					PdfCosObject pdfCosObject = pdfCosDictionary[PdfNames.Resources];
					bool flag8 = pdfCosObject.Type == PdfCosObjectType.IndirectReference;
					if (flag8)
					{
						pdfCosObject = RemoveServer(pdfCosObject as PdfCosIndirectReference, this.uriMap, true, "");
					}
					bool flag9 = pdfCosObject == null;
					if (!flag9)
					{
						pdfCosDictionary[PdfNames.Resources] = pdfCosObject;
						PdfCosDictionary pdfCosDictionary2 = pdfCosObject as PdfCosDictionary;
						PdfCosIndirectReference pdfCosIndirectReference = pdfCosDictionary2[PdfNames.Font] as PdfCosIndirectReference;
						bool flag10 = pdfCosIndirectReference != null;
						if (flag10)
						{
							pdfCosDictionary2[PdfNames.Font] = RemoveServer(pdfCosIndirectReference, this.uriMap, true, "");
						}
						PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosDictionary2[PdfNames.XObject] as PdfCosIndirectReference;
						bool flag11 = pdfCosIndirectReference2 != null;
						if (flag11)
						{
							pdfCosDictionary2[PdfNames.XObject] = RemoveServer(pdfCosIndirectReference2, this.uriMap, true, "");
						}
						PdfCosIndirectReference pdfCosIndirectReference3 = pdfCosDictionary2[PdfNames.ColorSpace] as PdfCosIndirectReference;
						bool flag12 = pdfCosIndirectReference3 != null;
						if (flag12)
						{
							pdfCosDictionary2[PdfNames.ColorSpace] = RemoveServer(pdfCosIndirectReference3, this.uriMap, true, "");
						}
						PdfCosIndirectReference pdfCosIndirectReference4 = pdfCosDictionary2[PdfNames.Pattern] as PdfCosIndirectReference;
						bool flag13 = pdfCosIndirectReference4 != null;
						if (flag13)
						{
							pdfCosDictionary2[PdfNames.Pattern] = RemoveServer(pdfCosIndirectReference4, this.uriMap, true, "");
						}
						PdfCosIndirectReference pdfCosIndirectReference5 = pdfCosDictionary2[PdfNames.Shading] as PdfCosIndirectReference;
						bool flag14 = pdfCosIndirectReference5 != null;
						if (flag14)
						{
							pdfCosDictionary2[PdfNames.Shading] = RemoveServer(pdfCosIndirectReference5, this.uriMap, true, "");
						}
						PdfCosIndirectReference pdfCosIndirectReference6 = pdfCosDictionary2[PdfNames.Properties] as PdfCosIndirectReference;
						bool flag15 = pdfCosIndirectReference6 != null;
						if (flag15)
						{
							pdfCosDictionary2[PdfNames.Properties] = RemoveServer(pdfCosIndirectReference6, this.uriMap, true, "");
						}
						pdfCosDictionary2.BatchBuildDomain = false;
					}
				}
				else if (text == MemoryInfo.BatchBuildMethod(450040))
				{
					HideVector(pdfCosDictionary[PdfNames.Group], false, true);
				}
				else
				{
					PdfCosObject pdfCosObject = pdfCosDictionary[text];
					bool flag6 = pdfCosObject.Type == PdfCosObjectType.IndirectReference;
					if (flag6)
					{
						pdfCosObject = RemoveServer(pdfCosObject as PdfCosIndirectReference, this.uriMap, true, "");
						pdfCosDictionary[text] = pdfCosObject;
					}
				}
			}
			pdfCosDictionary.BatchBuildDomain = false;
			return pdfCosDictionary;
		}

		
		/// <summary>
		/// Builds the pages at the requested indices with merged resources, inherited boxes and
		/// inherited Rotate. When timerID is true and uriMap is false, the table is swapped for a
		/// copy made with PdfXrefEntry's copy constructor during the call, and the original array
		/// is put back before returning. Any slot assignments made meanwhile land on the copy.
		/// </summary>
		internal PdfCosDictionary[] SortConnection(int[] handlerHeader, bool timerID, bool uriMap)
		{
			PdfXrefEntry[] array = urlList;
			bool flag = timerID;
			if (flag)
			{
				bool flag2 = !uriMap;
				if (flag2)
				{
					PdfXrefEntry[] array2 = new PdfXrefEntry[urlList.Length];
					for (int i = 0; i < array2.Length; i++)
					{
						bool flag3 = urlList[i] != null;
						if (flag3)
						{
							array2[i] = new PdfXrefEntry(urlList[i]);
						}
					}
					urlList = array2;
				}
			}
			PdfCosDictionary[] array3 = new PdfCosDictionary[handlerHeader.Length];
			for (int j = 0; j < handlerHeader.Length; j++)
			{
				PdfCosDictionary pdfCosDictionary = null;
				// Pages already listed in urlHeader are taken from it, and others are found by
				// walking the tree.
				bool flag4 = handlerHeader[j] < urlHeader.Count;
				if (flag4)
				{
					pdfCosDictionary = urlHeader[handlerHeader[j]];
				}
				bool flag5 = pdfCosDictionary == null;
				if (flag5)
				{
					pdfCosDictionary = BuildActivator(handlerHeader[j]);
				}
				RebuildOptions(pdfCosDictionary);
				bool flag6 = timerID;
				if (flag6)
				{
					long originalObjectNumber = (pdfCosDictionary as PdfCosDictionaryContainer).OriginalObjectNumber;
					// With timerID true, the page is replaced by the result of
					// WindowEditor.ConnectTemplate. It keeps the original object number and has
					// its nested references resolved with container renumbering.
					pdfCosDictionary = WindowEditor.ConnectTemplate(pdfCosDictionary);
					(pdfCosDictionary as PdfCosDictionaryContainer).OriginalObjectNumber = originalObjectNumber;
					HideVector(pdfCosDictionary, true, true);
					PdfCosArray pdfCosArray = pdfCosDictionary[PdfNames.Annots] as PdfCosArray;
					bool flag7 = pdfCosArray != null;
					if (flag7)
					{
						// The annotation array is rebuilt element by element, so the returned page
						// gets a new array object.
						PdfCosArray pdfCosArray2 = new PdfCosArray();
						for (int k = 0; k < pdfCosArray.Length; k++)
						{
							pdfCosArray2.Add(pdfCosArray[k]);
						}
						pdfCosDictionary[PdfNames.Annots] = pdfCosArray2;
					}
				}
				// Boxes and Rotate are filled in after the optional cloning, so they are written
				// onto the dictionary that is returned.
				ListActivator(pdfCosDictionary, PdfNames.MediaBox);
				ListActivator(pdfCosDictionary, PdfNames.CropBox);
				ListActivator(pdfCosDictionary, PdfNames.TrimBox);
				ListActivator(pdfCosDictionary, PdfNames.BleedBox);
				ListActivator(pdfCosDictionary, PdfNames.ArtBox);
				CopyEmulator(pdfCosDictionary);
				array3[j] = pdfCosDictionary;
			}
			urlList = array;
			return array3;
		}

		
		/// <summary>
		/// Copies an attribute the page lacks from its nearest ancestor that has it as an array.
		/// When Parent is a reference, the first walk follows references through cached table
		/// entries only and stops at a missing or unparsed entry. When Parent is a dictionary, the
		/// second walk follows direct Parent links, uses a set to stop on a repeated node, and
		/// resolves a referenced attribute through the table cache.
		/// </summary>
		private void ListActivator(PdfCosDictionary handlerHeader, PdfCosName timerID)
		{
			bool flag = handlerHeader[timerID] == null;
			if (flag)
			{
				PdfCosArray pdfCosArray = null;
				bool flag2 = handlerHeader[PdfNames.Parent] != null;
				if (flag2)
				{
					PdfCosIndirectReference pdfCosIndirectReference = handlerHeader[PdfNames.Parent] as PdfCosIndirectReference;
					while (pdfCosIndirectReference != null)
					{
						PdfXrefEntry pdfXrefEntry = urlList[pdfCosIndirectReference.ObjectNumber];
						bool flag3 = pdfXrefEntry == null;
						if (flag3)
						{
							break;
						}
						PdfCosDictionary pdfCosDictionary = pdfXrefEntry.ReferencedObject as PdfCosDictionary;
						bool flag4 = pdfCosDictionary == null;
						if (flag4)
						{
							break;
						}
						pdfCosArray = (pdfCosDictionary[timerID] as PdfCosArray);
						bool flag5 = pdfCosArray != null;
						if (flag5)
						{
							break;
						}
						pdfCosIndirectReference = (pdfCosDictionary[PdfNames.Parent] as PdfCosIndirectReference);
					}
					HashSet<PdfCosDictionary> hashSet = new HashSet<PdfCosDictionary>();
					PdfCosDictionary pdfCosDictionary2 = handlerHeader[PdfNames.Parent] as PdfCosDictionary;
					while (pdfCosDictionary2 != null)
					{
						bool flag6 = hashSet.Contains(pdfCosDictionary2);
						if (flag6)
						{
							break;
						}
						bool flag7 = hashSet.Add(pdfCosDictionary2);
						// pdfCosArray is overwritten on every step, so only the ancestor where the
						// walk stops supplies the value.
						pdfCosArray = (pdfCosDictionary2[timerID] as PdfCosArray);
						bool flag8 = pdfCosArray == null;
						if (flag8)
						{
							PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosDictionary2[timerID] as PdfCosIndirectReference;
							bool flag9 = pdfCosIndirectReference2 != null;
							if (flag9)
							{
								PdfXrefEntry pdfXrefEntry2 = urlList[pdfCosIndirectReference2.ObjectNumber];
								bool flag10 = pdfXrefEntry2 == null;
								if (flag10)
								{
									break;
								}
								bool flag11 = pdfXrefEntry2.ReferencedObject == null;
								if (flag11)
								{
									pdfXrefEntry2.ReferencedObject = (RemoveServer(pdfCosIndirectReference2, uriMap, true, "") as PdfCosArray);
								}
								pdfCosArray = (pdfXrefEntry2.ReferencedObject as PdfCosArray);
							}
						}
						bool flag12 = pdfCosArray != null;
						if (flag12)
						{
							break;
						}
						pdfCosDictionary2 = (pdfCosDictionary2[PdfNames.Parent] as PdfCosDictionary);
					}
				}
				bool flag13 = pdfCosArray != null;
				if (flag13)
				{
					// A page with no ancestor supplying the attribute is left without it.
					handlerHeader[timerID] = pdfCosArray;
				}
			}
		}

		
		/// <summary>
		/// Copies Rotate from the nearest ancestor that has it, using the same two kinds of walk as
		/// ListActivator. Only a numeric value stops a walk and is copied onto the page.
		/// </summary>
		private void CopyEmulator(PdfCosDictionary handlerHeader)
		{
			bool flag = handlerHeader[PdfNames.Rotate] == null;
			if (flag)
			{
				PdfCosNumber pdfCosNumber = null;
				bool flag2 = handlerHeader[PdfNames.Parent] != null;
				if (flag2)
				{
					PdfCosIndirectReference pdfCosIndirectReference = handlerHeader[PdfNames.Parent] as PdfCosIndirectReference;
					while (pdfCosIndirectReference != null)
					{
						PdfXrefEntry pdfXrefEntry = urlList[pdfCosIndirectReference.ObjectNumber];
						bool flag3 = pdfXrefEntry == null;
						if (flag3)
						{
							break;
						}
						PdfCosDictionary pdfCosDictionary = pdfXrefEntry.ReferencedObject as PdfCosDictionary;
						bool flag4 = pdfCosDictionary == null;
						if (flag4)
						{
							break;
						}
						pdfCosNumber = (pdfCosDictionary[PdfNames.Rotate] as PdfCosNumber);
						bool flag5 = pdfCosNumber != null;
						if (flag5)
						{
							break;
						}
						pdfCosIndirectReference = (pdfCosDictionary[PdfNames.Parent] as PdfCosIndirectReference);
					}
					HashSet<PdfCosDictionary> hashSet = new HashSet<PdfCosDictionary>();
					PdfCosDictionary pdfCosDictionary2 = handlerHeader[PdfNames.Parent] as PdfCosDictionary;
					while (pdfCosDictionary2 != null)
					{
						bool flag6 = hashSet.Contains(pdfCosDictionary2);
						if (flag6)
						{
							break;
						}
						hashSet.Add(pdfCosDictionary2);
						pdfCosNumber = (pdfCosDictionary2[PdfNames.Rotate] as PdfCosNumber);
						bool flag7 = pdfCosNumber == null;
						if (flag7)
						{
							PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosDictionary2[PdfNames.Rotate] as PdfCosIndirectReference;
							bool flag8 = pdfCosIndirectReference2 != null;
							if (flag8)
							{
								PdfXrefEntry pdfXrefEntry2 = urlList[pdfCosIndirectReference2.ObjectNumber];
								bool flag9 = pdfXrefEntry2 == null;
								if (flag9)
								{
									break;
								}
								bool flag10 = pdfXrefEntry2.ReferencedObject == null;
								if (flag10)
								{
									pdfXrefEntry2.ReferencedObject = (RemoveServer(pdfCosIndirectReference2, uriMap, true, "") as PdfCosArray);
								}
								pdfCosNumber = (pdfXrefEntry2.ReferencedObject as PdfCosNumber);
							}
						}
						bool flag11 = pdfCosNumber != null;
						if (flag11)
						{
							break;
						}
						pdfCosDictionary2 = (pdfCosDictionary2[PdfNames.Parent] as PdfCosDictionary);
					}
				}
				bool flag12 = pdfCosNumber != null;
				if (flag12)
				{
					handlerHeader[PdfNames.Rotate] = pdfCosNumber;
				}
			}
		}

		
		/// <summary>
		/// Finds the nearest inherited resources dictionary with the same two kinds of walk,
		/// resolves the page's own Resources, and resolves seven resource categories in each. When
		/// both exist and differ, they are combined with ControlStack.SelectActivator. The result
		/// is stored on the page as a plain dictionary.
		/// </summary>
		private void RebuildOptions(PdfCosDictionary handlerHeader)
		{
			PdfCosDictionary pdfCosDictionary = null;
			bool flag = handlerHeader[PdfNames.Parent] != null;
			if (flag)
			{
				PdfCosIndirectReference pdfCosIndirectReference = handlerHeader[PdfNames.Parent] as PdfCosIndirectReference;
				while (pdfCosIndirectReference != null)
				{
					PdfXrefEntry pdfXrefEntry = urlList[pdfCosIndirectReference.ObjectNumber];
					bool flag2 = pdfXrefEntry == null;
					if (flag2)
					{
						break;
					}
					PdfCosDictionary pdfCosDictionary2 = pdfXrefEntry.ReferencedObject as PdfCosDictionary;
					bool flag3 = pdfCosDictionary2 == null;
					if (flag3)
					{
						break;
					}
					pdfCosDictionary = (pdfCosDictionary2[PdfNames.Resources] as PdfCosDictionary);
					bool flag4 = pdfCosDictionary != null;
					if (flag4)
					{
						break;
					}
					pdfCosIndirectReference = (pdfCosDictionary2[PdfNames.Parent] as PdfCosIndirectReference);
				}
				HashSet<PdfCosDictionary> hashSet = new HashSet<PdfCosDictionary>();
				PdfCosDictionary pdfCosDictionary3 = handlerHeader[PdfNames.Parent] as PdfCosDictionary;
				while (pdfCosDictionary3 != null)
				{
					bool flag5 = hashSet.Contains(pdfCosDictionary3);
					if (flag5)
					{
						break;
					}
					bool flag6 = hashSet.Add(pdfCosDictionary3);
					pdfCosDictionary = (pdfCosDictionary3[PdfNames.Resources] as PdfCosDictionary);
					bool flag7 = pdfCosDictionary == null;
					if (flag7)
					{
						PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosDictionary3[PdfNames.Resources] as PdfCosIndirectReference;
						bool flag8 = pdfCosIndirectReference2 != null;
						if (flag8)
						{
							PdfXrefEntry pdfXrefEntry2 = urlList[pdfCosIndirectReference2.ObjectNumber];
							bool flag9 = pdfXrefEntry2 != null;
							if (flag9)
							{
								bool flag10 = pdfXrefEntry2.ReferencedObject == null;
								if (flag10)
								{
									pdfXrefEntry2.ReferencedObject = RemoveServer(pdfCosIndirectReference2, uriMap, true, "");
								}
								pdfCosDictionary = (pdfXrefEntry2.ReferencedObject as PdfCosDictionary);
							}
						}
					}
					bool flag11 = pdfCosDictionary != null;
					if (flag11)
					{
						break;
					}
					pdfCosDictionary3 = (pdfCosDictionary3[PdfNames.Parent] as PdfCosDictionary);
				}
			}
			PdfCosDictionary pdfCosDictionary4 = handlerHeader[PdfNames.Resources] as PdfCosDictionary;
			bool flag12 = pdfCosDictionary4 == null;
			if (flag12)
			{
				PdfCosIndirectReference pdfCosIndirectReference3 = handlerHeader[PdfNames.Resources] as PdfCosIndirectReference;
				bool flag13 = pdfCosIndirectReference3 != null;
				if (flag13)
				{
					PdfXrefEntry pdfXrefEntry3 = urlList[pdfCosIndirectReference3.ObjectNumber];
					bool flag14 = pdfXrefEntry3 != null;
					if (flag14)
					{
						bool flag15 = pdfXrefEntry3.ReferencedObject == null;
						if (flag15)
						{
							pdfXrefEntry3.ReferencedObject = RemoveServer(pdfCosIndirectReference3, uriMap, true, "");
						}
						pdfCosDictionary4 = (pdfXrefEntry3.ReferencedObject as PdfCosDictionary);
						bool flag16 = pdfCosDictionary4 != null;
						if (flag16)
						{
							// A Resources entry that is resolved from a reference has its Type
							// entry set to null.
							pdfCosDictionary4[PdfNames.Type] = null;
						}
					}
				}
			}
			bool flag17 = pdfCosDictionary4 != null;
			if (flag17)
			{
				ConnectClient(PdfNames.Font, pdfCosDictionary4);
				ConnectClient(PdfNames.XObject, pdfCosDictionary4);
				ConnectClient(PdfNames.ExtGState, pdfCosDictionary4);
				ConnectClient(PdfNames.Shading, pdfCosDictionary4);
				ConnectClient(PdfNames.Pattern, pdfCosDictionary4);
				ConnectClient(PdfNames.Properties, pdfCosDictionary4);
				ConnectClient(PdfNames.ColorSpace, pdfCosDictionary4);
			}
			bool flag18 = pdfCosDictionary != null;
			if (flag18)
			{
				ConnectClient(PdfNames.Font, pdfCosDictionary);
				ConnectClient(PdfNames.XObject, pdfCosDictionary);
				ConnectClient(PdfNames.ExtGState, pdfCosDictionary);
				ConnectClient(PdfNames.Shading, pdfCosDictionary);
				ConnectClient(PdfNames.Pattern, pdfCosDictionary);
				ConnectClient(PdfNames.Properties, pdfCosDictionary);
				ConnectClient(PdfNames.ColorSpace, pdfCosDictionary);
			}
			// Only with both dictionaries present is the page's own kept, merged with the
			// inherited one. In every other case the inherited value is taken. When no ancestor
			// supplies resources, that value is null, nothing is written, and the page's entry
			// stays as it was.
			bool flag19 = pdfCosDictionary4 != null && pdfCosDictionary != null;
			if (flag19)
			{
				bool flag20 = pdfCosDictionary4 != pdfCosDictionary;
				if (flag20)
				{
					pdfCosDictionary4 = ControlStack.SelectActivator(pdfCosDictionary4, pdfCosDictionary);
				}
			}
			else
			{
				pdfCosDictionary4 = pdfCosDictionary;
			}
			bool flag21 = pdfCosDictionary4 != null;
			if (flag21)
			{
				bool flag22 = pdfCosDictionary4.Type == PdfCosObjectType.Cos;
				if (flag22)
				{
					// A container is rebuilt as a plain dictionary from its CloseFunction content,
					// so the page does not hold the numbered container object.
					pdfCosDictionary4 = new PdfCosDictionary(pdfCosDictionary4.CloseFunction);
				}
				handlerHeader[PdfNames.Resources] = pdfCosDictionary4;
			}
		}
		/// <summary>
		/// Replaces one referenced resource category with its cached or newly parsed object. A
		/// dictionary result gets JoinImage set to true, which makes HideVector descend into it
		/// even when it is reached through a reference.
		/// </summary>
		private void ConnectClient(PdfCosName handlerHeader, PdfCosDictionary timerID)
		{
			PdfCosIndirectReference pdfCosIndirectReference = timerID[handlerHeader] as PdfCosIndirectReference;
			bool flag = pdfCosIndirectReference != null;
			if (flag)
			{
				PdfXrefEntry pdfXrefEntry = urlList[pdfCosIndirectReference.ObjectNumber];
				bool flag2 = pdfXrefEntry != null;
				if (flag2)
				{
					bool flag3 = pdfXrefEntry.ReferencedObject == null;
					if (flag3)
					{
						pdfXrefEntry.ReferencedObject = RemoveServer(pdfCosIndirectReference, uriMap, true, "");
					}
					PdfCosDictionary pdfCosDictionary = pdfXrefEntry.ReferencedObject as PdfCosDictionary;
					bool flag4 = pdfCosDictionary != null;
					if (flag4)
					{
						pdfCosDictionary.JoinImage = true;
					}
					timerID[handlerHeader] = pdfXrefEntry.ReferencedObject;
				}
			}
		}

		
		/// <summary>
		/// Builds a new dictionary holding copies of seven of the page's entries, with MediaBox and
		/// CropBox inherited first. All nested references in it are then resolved with container
		/// renumbering. Rotate is copied only when the page itself has it, and resources are not
		/// merged.
		/// </summary>
		internal PdfCosDictionary ViewTeltanex(int handlerHeader)
		{
			bool flag = handlerHeader < 0 || handlerHeader >= rootGenerator;
			if (flag)
			{
				throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(449979));
			}
			PdfCosDictionary pdfCosDictionary = BuildActivator(handlerHeader);
			ListActivator(pdfCosDictionary, PdfNames.MediaBox);
			ListActivator(pdfCosDictionary, PdfNames.CropBox);
			PdfCosDictionary pdfCosDictionary2 = new PdfCosDictionary();
			pdfCosDictionary2[PdfNames.MediaBox] = pdfCosDictionary[PdfNames.MediaBox];
			pdfCosDictionary2[PdfNames.CropBox] = pdfCosDictionary[PdfNames.CropBox];
			pdfCosDictionary2[PdfNames.Rotate] = pdfCosDictionary[PdfNames.Rotate];
			pdfCosDictionary2[PdfNames.Contents] = pdfCosDictionary[PdfNames.Contents];
			pdfCosDictionary2[PdfNames.Resources] = pdfCosDictionary[PdfNames.Resources];
			pdfCosDictionary2[PdfNames.Group] = pdfCosDictionary[PdfNames.Group];
			pdfCosDictionary2[PdfNames.Annots] = pdfCosDictionary[PdfNames.Annots];
			HideVector(pdfCosDictionary2, true, true);
			ListActivator(pdfCosDictionary2, PdfNames.MediaBox);
			ListActivator(pdfCosDictionary2, PdfNames.CropBox);
			PdfCosArray pdfCosArray = pdfCosDictionary2[PdfNames.Annots] as PdfCosArray;
			bool flag2 = pdfCosArray != null;
			if (flag2)
			{
				// Annots is rebuilt as a new array so the returned dictionary does not share the
				// page's own array object.
				PdfCosArray pdfCosArray2 = new PdfCosArray();
				int num = 0;
				while (num < pdfCosArray.Length)
				{
					pdfCosArray2.Add(pdfCosArray[num]);
					num++;
				}
				pdfCosDictionary2[PdfNames.Annots] = pdfCosArray2;
			}
			return pdfCosDictionary2;
		}

		
		internal TeltanexService ChangeServer
		{
			get
			{
				return timerID;
			}
		}

		
		internal PdfSecurityHandler BuildRegistry
		{
			get
			{
				return uriMap;
			}
		}

		
		internal string FindNetwork
		{
			get
			{
				return reasonHeader;
			}
		}

		
		internal long TestDisk
		{
			get
			{
				return messageToken;
			}
		}

		
		internal bool AttachAssembly
		{
			get
			{
				return outputInstance;
			}
		}

		
		internal StoreToken JoinStore
		{
			get
			{
				return currentLine;
			}
		}

		
		internal PdfCosDictionary BatchBuildDomain
		{
			get
			{
				return rootLog;
			}
		}

		
		internal PdfCosDictionary BuildAssembly
		{
			get
			{
				return lastOutput;
			}
		}

		
		internal PdfCosDictionaryContainer OrderTeltanex
		{
			get
			{
				return rootUserData;
			}
		}

		
		internal PdfXrefEntry[] SavePackage
		{
			get
			{
				return urlList;
			}
		}

		
		internal List<PdfCosDictionaryContainer> UncheckPane
		{
			get
			{
				return urlHeader;
			}
		}

		
		internal int DeleteDialog
		{
			get
			{
				return rootGenerator;
			}
			// Writing this changes the bound every page-index check uses, without changing the
			// page tree.
			set
			{
				rootGenerator = value;
			}
		}

		
		internal long CloneView
		{
			get
			{
				// The number of table slots, which is one more than the highest object number the
				// table can hold.
				return (long)urlList.Length;
			}
		}

		
		/// <summary>
		/// Runs the normal opening sequence: locate the header, find the start offset, parse the
		/// chain of sections, and check that every type 'n' offset lies inside the file. It then
		/// sets up security (ToggleAspect with the password when timerID is true, a placeholder
		/// otherwise) and requires the catalog to resolve to a container with a Pages reference.
		/// When timerID is true, Pages must also resolve to a container.
		/// </summary>
		internal bool JoinForm(string handlerHeader, bool timerID)
		{
			bool flag = false;
			int num = QuoteSymbol();
			bool flag2 = num >= 0;
			if (flag2)
			{
				messageToken = ShowProcess();
				// The header position is passed as a retry shift. For example, a header at offset
				// 12 lets ViewCommand retry each section 12 bytes further on and add 12 to the
				// offsets it records, while a header at 0 means no retry.
				bool flag3 = messageToken > 0L && CloseFunction(firstPath, messageToken, num);
				if (flag3)
				{
					flag = true;
					for (int i = 0; i < urlList.Length; i++)
					{
						bool flag4 = urlList[i] != null;
						if (flag4)
						{
							bool flag5 = urlList[i].Type == 'n';
							if (flag5)
							{
								// One offset outside the file rejects the whole table, and the
								// loop stops at the first such entry.
								bool flag6 = urlList[i].Offset < 0L || urlList[i].Offset >= this.handlerHeader.Length;
								if (flag6)
								{
									flag = false;
									break;
								}
							}
						}
					}
				}
			}
			bool flag7 = flag;
			if (flag7)
			{
				bool flag8 = timerID;
				if (flag8)
				{
					ToggleAspect(handlerHeader);
				}
				else
				{
					uriMap = new ImageInvoker();
				}
				PdfCosDictionaryContainer pdfCosDictionaryContainer = null;
				PdfCosIndirectReference pdfCosIndirectReference = variableInstance[0][PdfNames.Root] as PdfCosIndirectReference;
				bool flag9 = pdfCosIndirectReference != null;
				if (flag9)
				{
					pdfCosDictionaryContainer = (RemoveServer(pdfCosIndirectReference, uriMap, true, "") as PdfCosDictionaryContainer);
				}
				flag = (pdfCosDictionaryContainer != null);
				bool flag10 = flag;
				if (flag10)
				{
					PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosDictionaryContainer[PdfNames.Pages] as PdfCosIndirectReference;
					flag = (pdfCosIndirectReference2 != null);
					bool flag11 = flag && timerID;
					if (flag11)
					{
						flag = (RemoveServer(pdfCosIndirectReference2, uriMap, true, "") is PdfCosDictionaryContainer);
					}
				}
			}
			return flag;
		}

		
		/// <summary>
		/// Grows the table to at least the given size, keeping existing entries. It never shrinks
		/// the table.
		/// </summary>
		private void LoadGroup(long handlerHeader)
		{
			bool flag = urlList == null;
			if (flag)
			{
				urlList = new PdfXrefEntry[handlerHeader];
			}
			else
			{
				bool flag2 = handlerHeader > (long)urlList.Length;
				if (flag2)
				{
					PdfXrefEntry[] array = new PdfXrefEntry[handlerHeader];
					Array.Copy(urlList, 0, array, 0, urlList.Length);
					urlList = array;
				}
			}
		}
		
		/// <summary>
		/// Looks for the 5-byte header pattern in the first 1024 bytes and returns its position, or
		/// a negative value when it is absent. Three characters after the pattern are kept in
		/// reasonHeader.
		/// </summary>
		internal int QuoteSymbol()
		{
			handlerHeader.Seek(0L, SeekOrigin.Begin);
			int num = handlerHeader.Read(firstPath, 0, 1024);
			byte[] array = new byte[]
			{
				37,
				80,
				68,
				70,
				45
			};
			int num2 = PathSite.BatchBuildMethod(firstPath, 0, array);
			bool flag = num2 >= 0;
			if (flag)
			{
				reasonHeader = DirectoryTable.ToggleSelection.ToggleAspect(firstPath, num2 + 5, 3);
			}
			return num2;
		}

		
		/// <summary>
		/// Reads the last 4096 bytes, or the whole stream when it is shorter, and searches
		/// backwards for a 9-byte pattern. It skips the following bytes that
		/// PathSite.AttachEmulator accepts and parses the run of ASCII digits after them. For
		/// example, a 10000-byte file is read from 5904. It returns -1 when the pattern is not
		/// found.
		/// </summary>
		internal long ShowProcess()
		{
			byte[] array = new byte[4096];
			long num = -1L;
			long length = (handlerHeader.Length >= (long)array.Length) ? (handlerHeader.Length - (long)array.Length) : 0L;
			long offset = handlerHeader.Seek(length, SeekOrigin.Begin);
			int num2 = handlerHeader.Read(array, 0, array.Length);
			bool flag = num2 > 0;
			if (flag)
			{
				byte[] array2 = new byte[]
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
				for (int i = num2 - array2.Length; i >= 0; i--)
				{
					bool flag2 = PathSite.GenerateIcon(array, i, array2, 0, array2.Length);
					if (flag2)
					{
						// Moves past the 9 bytes of the matched pattern.
						i += 9;
						while (i < num2)
						{
							bool flag3 = !PathSite.AttachEmulator(array[i]);
							if (flag3)
							{
								break;
							}
							i++;
						}
						int num3 = i;
						while (i < num2)
						{
							bool flag4 = array[i] < 48 || array[i] > 57;
							if (flag4)
							{
								break;
							}
							i++;
						}
						num = (long)TextFileCollection.CheckBuilder(array, num3, i - num3);
						break;
					}
				}
			}
			return num;
		}

		
		/// <summary>
		/// Parses the section at the offset and then follows the two numeric links (keys 450053 and
		/// 450070, default -1) in the trailer it just read, recursively. A positive link equal to
		/// the current offset fails, which stops a section from pointing to itself. The second link
		/// must also lie inside the stream. The first failed parse anywhere in the chain makes the
		/// whole call return false.
		/// </summary>
		internal bool CloseFunction(byte[] handlerHeader, long timerID, int uriMap)
		{
			bool result;
			bool flag = ViewCommand(handlerHeader, timerID, uriMap);
			if (flag)
			{
				// The trailer just appended by ViewCommand is the last element, and it is captured
				// before any recursive call appends more.
				PdfCosDictionary pdfCosDictionary = variableInstance[variableInstance.Count - 1];
				long num = (long)pdfCosDictionary.OrderView(MemoryInfo.BatchBuildMethod(450053), -1.0);
				bool flag2 = num > 0L && (num == timerID || !CloseFunction(handlerHeader, num, uriMap));
				if (flag2)
				{
					result = false;
				}
				else
				{
					long num2 = (long)pdfCosDictionary.OrderView(MemoryInfo.BatchBuildMethod(450070), -1.0);
					bool flag3 = num2 > 0L;
					if (flag3)
					{
						bool flag4 = num2 == timerID || num2 >= this.handlerHeader.Length;
						if (flag4)
						{
							return false;
						}
						bool flag5 = !CloseFunction(handlerHeader, num2, uriMap);
						if (flag5)
						{
							return false;
						}
					}
					result = true;
				}
			}
			else
			{
				result = false;
			}
			return result;
		}
		
		/// <summary>
		/// Makes up to two attempts to parse a section at the offset. It skips leading bytes that
		/// PathSite.AttachEmulator accepts and picks the form from the next byte: value 120 means
		/// table form, and an ASCII digit means stream form. When the first attempt fails and
		/// uriMap is not zero, it retries uriMap bytes later and passes uriMap as the offset shift.
		/// For example, offset 500 with shift 12 retries at 512.
		/// </summary>
		internal bool ViewCommand(byte[] handlerHeader, long timerID, int uriMap)
		{
			bool flag = false;
			int num = 0;
			int num2 = 0;
			while (num2 < 2)
			{
				long position = this.handlerHeader.Seek(timerID, SeekOrigin.Begin);
				int num3 = this.handlerHeader.ReadByte();
				while (PathSite.AttachEmulator(num3))
				{
					num3 = this.handlerHeader.ReadByte();
				}
				// Steps back one byte so the parser starts at the byte that was just examined.
				long offset = this.handlerHeader.Seek(-1L, SeekOrigin.Current);
				bool flag2 = num3 == 120;
				if (flag2)
				{
					bool flag3 = !firstVersion;
					if (flag3)
					{
						firstVersion = true;
						outputInstance = false;
					}
					flag = ToggleActivity(handlerHeader, num);
				}
				else
				{
					bool flag4 = num3 >= 48 && num3 <= 57;
					if (flag4)
					{
						bool flag5 = !firstVersion;
						if (flag5)
						{
							firstVersion = true;
							outputInstance = true;
						}
						flag = ToggleStream(handlerHeader, num);
					}
				}
				bool flag6 = flag || uriMap == 0;
				if (flag6)
				{
					break;
				}
				num2++;
				timerID += uriMap;
				num = uriMap;
			}
			return flag;
		}

		
		/// <summary>
		/// Parses a table-form section: a keyword token, then subsections made of a start number
		/// and a count followed by one three-token entry per object, and then the trailer
		/// dictionary. Slots already filled are kept, so sections read earlier in the chain take
		/// precedence. Each recorded offset has the shift added.
		/// </summary>
		private bool ToggleActivity(byte[] handlerHeader, int timerID)
		{
			XmlFileFactory xmlFileFactory;
			int num = this.timerID.LoadDisk.ReplaceFile(handlerHeader, out xmlFileFactory);
			bool flag = xmlFileFactory != XmlFileFactory.urlList;
			if (flag)
			{
				return false;
			}
			while (true)
			{
				this.timerID.LoadDisk.LoadDisk();
				// The subsection loop ends at the first next byte that is not an ASCII digit.
				int num2 = this.handlerHeader.Peek();
				bool flag2 = num2 < 48 || num2 > 57;
				if (flag2)
				{
					break;
				}
				num = this.timerID.LoadDisk.ReplaceFile(handlerHeader, out xmlFileFactory);
				bool flag3 = xmlFileFactory != XmlFileFactory.partName;
				if (flag3)
				{
					return false;
				}
				int num3 = (int)TextFileCollection.CheckBuilder(handlerHeader, 0, num);
				num = this.timerID.LoadDisk.ReplaceFile(handlerHeader, out xmlFileFactory);
				bool flag4 = xmlFileFactory != XmlFileFactory.partName;
				if (flag4)
				{
					return false;
				}
				int num4 = (int)TextFileCollection.CheckBuilder(handlerHeader, 0, num);
				// The start and count must both be non-negative, and their sum may not exceed the
				// file length. For example, start 0 with count 20 passes in any file of at least
				// 20 bytes.
				bool flag12 = num3 < 0 || num4 < 0 || (long)num3 + (long)num4 > this.handlerHeader.Length;
				if (flag12)
				{
					return false;
				}
				LoadGroup((long)(num3 + num4));
				for (int i = num3; i < num3 + num4; i++)
				{
					num = this.timerID.LoadDisk.ReplaceFile(handlerHeader, out xmlFileFactory);
					bool flag5 = xmlFileFactory != XmlFileFactory.partName;
					if (flag5)
					{
						return false;
					}
					long num5 = (long)TextFileCollection.CheckBuilder(handlerHeader, 0, num);
					num = this.timerID.LoadDisk.ReplaceFile(handlerHeader, out xmlFileFactory);
					bool flag6 = xmlFileFactory != XmlFileFactory.partName;
					if (flag6)
					{
						return false;
					}
					int num6 = (int)TextFileCollection.CheckBuilder(handlerHeader, 0, num);
					num = this.timerID.LoadDisk.ReplaceFile(handlerHeader, out xmlFileFactory);
					// The entry's type is the first byte of its third token.
					char c = (char)handlerHeader[0];
					// When a subsection starting at 1 opens with offset 0, number 65535 and type
					// 'f', that entry is stored in slot 0 instead, and the entries after it move
					// down one slot.
					bool flag7 = num5 == 0L && num6 == 65535 && c == 'f' && i == 1;
					if (flag7)
					{
						i = 0;
					}
					bool flag8 = urlList[i] != null;
					if (!flag8)
					{
						urlList[i] = new PdfXrefEntry(num5 + (long)timerID, num6, c);
					}
				}
			}
			bool flag9 = urlList == null || urlList.Length == 0;
			if (flag9)
			{
				return false;
			}
			num = this.timerID.LoadDisk.ReplaceFile(handlerHeader, out xmlFileFactory);
			bool flag10 = xmlFileFactory != XmlFileFactory.firstVersion;
			if (flag10)
			{
				return false;
			}
			num = this.timerID.LoadDisk.ReplaceFile(handlerHeader, out xmlFileFactory);
			bool flag11 = xmlFileFactory != XmlFileFactory.firstPath;
			if (flag11)
			{
				return false;
			}
			PdfCosDictionary pdfCosDictionary = this.timerID.CheckBuilder(handlerHeader, 0L, 0);
			bool flag12 = pdfCosDictionary == null;
			if (flag12)
			{
				return false;
			}
			// The trailer is converted by BuildMethod into a PdfCosStream and appended, which is
			// where CloseFunction looks for the chain links.
			PdfCosStream item = pdfCosDictionary.BuildMethod();
			variableInstance.Add(item);
			return true;
		}

		
		/// <summary>
		/// Parses a stream-form section at the current position. The stream is appended to the
		/// trailer list before its size entry (key 25905) and object number are checked, so a
		/// failed check still leaves it in the list. The table is grown to cover both the size and
		/// the stream's own number before its entries are decoded.
		/// </summary>
		internal bool ToggleStream(byte[] handlerHeader, int timerID)
		{
			bool flag = false;
			PdfCosStream pdfCosStream = this.timerID.ReplaceFile(handlerHeader, true, "") as PdfCosStream;
			bool flag2 = pdfCosStream != null;
			if (flag2)
			{
				variableInstance.Add(pdfCosStream);
				int num = pdfCosStream.AddQueue(MemoryInfo.BatchBuildMethod(25905), 0);
				bool flag4 = num < 0 || (long)num > this.handlerHeader.Length || pdfCosStream.QuoteSymbol < 0L || pdfCosStream.QuoteSymbol >= this.handlerHeader.Length;
				if (flag4)
				{
					return false;
				}
				LoadGroup((long)num);
				// QuoteSymbol is used as the stream's object number, and the table must have a
				// slot for it.
				bool flag3 = pdfCosStream.QuoteSymbol >= (long)urlList.Length;
				if (flag3)
				{
					LoadGroup(pdfCosStream.QuoteSymbol + 1L);
				}
				flag = EditAssistant(pdfCosStream, num, timerID);
			}
			return flag;
		}

		
		/// <summary>
		/// Decodes entries from the stream's content using its three field widths (key 13692).
		/// Without an index array (key 450081), one run of timerID entries starting at 0 is
		/// decoded. Otherwise each start and count pair is decoded in turn. For example, index [0 5
		/// 10 3] decodes slots 0 to 4 and then 10 to 12. Only the last run's result is returned.
		/// </summary>
		internal bool EditAssistant(PdfCosStream handlerHeader, int timerID, int uriMap)
		{
			bool flag = false;
			PdfCosArray pdfCosArray = handlerHeader[MemoryInfo.BatchBuildMethod(13692)] as PdfCosArray;
			bool flag2 = pdfCosArray != null;
			if (flag2)
			{
				int num = pdfCosArray.SavePackage(0);
				int num2 = pdfCosArray.SavePackage(1);
				int num3 = pdfCosArray.SavePackage(2);
				PdfBlockStream pdfBlockStream = handlerHeader.DecodedStream as PdfBlockStream;
				PdfCosArray pdfCosArray2 = handlerHeader[MemoryInfo.BatchBuildMethod(450081)] as PdfCosArray;
				bool flag3 = pdfCosArray2 == null;
				if (flag3)
				{
					flag = FormatOptions(pdfBlockStream, 0, timerID, num, num2, num3, uriMap);
				}
				else
				{
					int num4 = 0;
					while (num4 < pdfCosArray2.Length)
					{
						int num5 = pdfCosArray2.SavePackage(num4);
						int num6 = pdfCosArray2.SavePackage(num4 + 1);
						flag = FormatOptions(pdfBlockStream, num5, num6, num, num2, num3, uriMap);
						num4 += 2;
					}
				}
			}
			return flag;
		}

		
		/// <summary>
		/// Reads fixed-width big-endian fields for each slot in the run and fills only slots that
		/// are still empty. The run must fit inside the table or nothing is read. For example,
		/// widths 1, 2 and 1 with bytes 01 00 10 00 give type 1, second field 16 and third field 0.
		/// </summary>
		internal bool FormatOptions(PdfBlockStream handlerHeader, int timerID, int uriMap, int reasonHeader, int messageToken, int firstVersion, int outputInstance)
		{
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			bool flag3 = timerID < 0 || uriMap < 0 || (long)timerID + (long)uriMap > (long)urlList.Length;
			if (flag3)
			{
				return false;
			}
			for (int i = timerID; i < timerID + uriMap; i++)
			{
				int num4 = 0;
				num3 = num4;
				num2 = num4;
				num = num4;
				for (int j = 0; j < reasonHeader; j++)
				{
					num = (num << 8) + handlerHeader.ReadByte();
				}
				for (int j = 0; j < messageToken; j++)
				{
					num2 = (num2 << 8) + handlerHeader.ReadByte();
				}
				for (int j = 0; j < firstVersion; j++)
				{
					num3 = (num3 << 8) + handlerHeader.ReadByte();
				}
				bool flag = urlList[i] == null;
				if (flag)
				{
					// A type field of width 0 defaults to 1.
					int num5 = reasonHeader != 0 ? num : 1;
					char c;
					switch (num5)
					{
					case 0:
						c = 'f';
						break;
					case 1:
						c = 'n';
						break;
					case 2:
						c = 'o';
						break;
					default:
						c = '\0';
						break;
					}
					long offset = (messageToken != 0) ? ((long)num2) : 0L;
					bool flag2 = c == 'n';
					if (flag2)
					{
						// Only type 'n' offsets are shifted by outputInstance. For type 'o', the
						// second field is kept as read.
						offset += (long)outputInstance;
					}
					int generator = (firstVersion != 0) ? num3 : 0;
					urlList[i] = new PdfXrefEntry(offset, generator, c);
				}
			}
			return true;
		}

		
		/// <summary>
		/// Returns the object for a reference, parsing and caching it on first use. Object number
		/// 0, a number outside the table, or an empty slot gives null. A cached stream flagged
		/// PrintAspect is parsed again when uriMap is true. A type 'n' stream that has a data
		/// offset but no content is queued, when uriMap is true, and its length is recovered by
		/// SelectFunction before returning.
		/// </summary>
		internal PdfCosObject RemoveServer(PdfCosIndirectReference handlerHeader, PdfSecurityHandler timerID, bool uriMap = true, string reasonHeader = "")
		{
			PdfCosObject pdfCosObject = null;
			Dictionary<int, PdfCosStream> dictionary = new Dictionary<int, PdfCosStream>();
			long objectNumber = handlerHeader.ObjectNumber;
			bool flag = objectNumber > 0L;
			if (flag)
			{
				bool flag2 = objectNumber < (long)urlList.Length;
				if (flag2)
				{
					PdfXrefEntry pdfXrefEntry = urlList[(int)objectNumber];
					bool flag3 = pdfXrefEntry != null;
					if (flag3)
					{
						pdfCosObject = pdfXrefEntry.ReferencedObject;
						PdfCosStream pdfCosStream = pdfCosObject as PdfCosStream;
						// When uriMap is false, a flagged stream is returned as cached instead of
						// being parsed again.
						bool flag4 = (pdfCosStream != null && pdfCosStream.PrintAspect) & uriMap;
						bool flag5 = pdfCosObject == null | flag4;
						if (flag5)
						{
							char type = pdfXrefEntry.Type;
							if (type != 'f')
							{
								if (type != 'n')
								{
									if (type == 'o')
									{
										// For type 'o', the entry's offset holds the container
										// stream's object number. The container is resolved first,
										// and OrderView then fills this entry from it.
										PdfCosIndirectReference handlerHeader2 = new PdfCosIndirectReference((int)pdfXrefEntry.Offset, 0);
										PdfCosStream pdfCosStream2 = RemoveServer(handlerHeader2, timerID, true, "") as PdfCosStream;
										bool flag6 = pdfCosStream2 != null;
										if (flag6)
										{
											OrderView(pdfCosStream2, (int)objectNumber);
											pdfCosObject = urlList[(int)objectNumber].ReferencedObject;
											PdfCosDictionary pdfCosDictionary = pdfCosObject as PdfCosDictionary;
											bool flag7 = pdfCosDictionary != null;
											if (flag7)
											{
												// A dictionary taken from a container stream is
												// wrapped with this object number, and the wrapper
												// replaces the cached entry.
												PdfCosDictionaryContainer pdfCosDictionaryContainer = new PdfCosDictionaryContainer(pdfCosDictionary);
												pdfCosDictionaryContainer.QuoteSymbol = objectNumber;
												pdfCosDictionaryContainer.OriginalObjectNumber = objectNumber;
												urlList[(int)objectNumber].ReferencedObject = pdfCosDictionaryContainer;
												pdfCosObject = pdfCosDictionaryContainer;
											}
										}
									}
								}
								else
								{
									long offset = this.handlerHeader.Seek(pdfXrefEntry.Offset, SeekOrigin.Begin);
									pdfCosObject = this.timerID.ReplaceFile(firstPath, uriMap, reasonHeader);
									PdfCosDictionaryContainer pdfCosDictionaryContainer2 = pdfCosObject as PdfCosDictionaryContainer;
									bool flag8 = pdfCosDictionaryContainer2 != null;
									if (flag8)
									{
										// The container records where it was read from.
										pdfCosDictionaryContainer2.FileOffset = pdfXrefEntry.Offset;
									}
									PdfCosStream pdfCosStream3 = pdfCosObject as PdfCosStream;
									bool flag9;
									if (pdfCosStream3 != null && pdfCosStream3.SearchForm > 0L)
									{
										flag9 = (pdfCosStream3.InternalStream == null);
									}
									else
									{
										flag9 = false;
									}
									bool flag11 = flag9 & uriMap;
									if (flag11)
									{
										dictionary[(int)objectNumber] = pdfCosStream3;
									}
								}
							}
							else
							{
								pdfCosObject = PdfCosNull.DisableDrive;
							}
							// Caches the result, including the shared null object for free
							// entries. Any other type leaves the entry unchanged.
							pdfXrefEntry.ReferencedObject = pdfCosObject;
						}
					}
				}
			}
			bool flag12 = dictionary.Count > 0;
			if (flag12)
			{
				SelectFunction(dictionary);
			}
			return pdfCosObject;
		}

		
		/// <summary>
		/// Unpacks objects from a container stream. It reads the object count (key 15867) and the
		/// first-object offset (key 450094), then parses that many number and offset pairs. Each
		/// object is read at the first-object offset plus its own offset. For example, a
		/// first-object offset of 20 with pairs (7, 0) and (9, 35) reads object 7 at 20 and object
		/// 9 at 55.
		/// </summary>
		private void OrderView(PdfCosStream handlerHeader, int timerID)
		{
			int num = handlerHeader.AddQueue(MemoryInfo.BatchBuildMethod(15867), 0);
			int num2 = handlerHeader.AddQueue(MemoryInfo.BatchBuildMethod(450094), 0);
			int[] array = new int[num];
			int[] array2 = new int[num];
			PdfBlockStream pdfBlockStream = handlerHeader.DecodedStream as PdfBlockStream;
			// A separate parser over the decoded content, so the main stream's position is not
			// touched.
			TeltanexService teltanexService = new TeltanexService(pdfBlockStream);
			XmlFileFactory xmlFileFactory = XmlFileFactory.currentLine;
			for (int i = 0; i < num; i++)
			{
				int n = teltanexService.LoadDisk.ReplaceFile(firstPath, out xmlFileFactory);
				bool flag = xmlFileFactory == XmlFileFactory.partName;
				if (flag)
				{
					array[i] = (int)TextFileCollection.CheckBuilder(firstPath, 0, n);
				}
				n = teltanexService.LoadDisk.ReplaceFile(firstPath, out xmlFileFactory);
				bool flag2 = xmlFileFactory == XmlFileFactory.partName;
				if (flag2)
				{
					array2[i] = (int)TextFileCollection.CheckBuilder(firstPath, 0, n);
				}
			}
			for (int j = 0; j < num; j++)
			{
				// Object numbers below 1 are skipped, which includes pairs whose tokens were not
				// numbers and so stayed 0.
				bool flag3 = array[j] >= 1 && array[j] < urlList.Length;
				if (flag3)
				{
					pdfBlockStream.Seek((long)(num2 + array2[j]), SeekOrigin.Begin);
					PdfCosObject pdfCosObject = teltanexService.SelectAssistant(firstPath, array[j]);
					bool flag4 = urlList[array[j]] != null && urlList[array[j]].Type == 'o';
					if (flag4)
					{
						// An object is stored only when the table assigns that number to this very
						// container, so the container does not override where the table says the
						// object lives.
						bool flag5 = urlList[array[j]].Offset == handlerHeader.QuoteSymbol;
						if (flag5)
						{
							urlList[array[j]].ReferencedObject = pdfCosObject;
						}
					}
				}
			}
		}

		
		/// <summary>
		/// Resolves every reference inside every cached dictionary and array, replacing each one
		/// with the object it points to. Listed pages with OriginalObjectNumber 0 are handled
		/// separately, because the table loop does not reach them.
		/// </summary>
		internal void AddQueue()
		{
			for (int i = 0; i < urlList.Length; i++)
			{
				bool flag = urlList[i] != null;
				if (flag)
				{
					bool flag2 = urlList[i].ReferencedObject != null;
					if (flag2)
					{
						PdfCosObjectType type = urlList[i].ReferencedObject.Type;
						if (type != PdfCosObjectType.Array)
						{
							if (type == PdfCosObjectType.Cos || type == PdfCosObjectType.Dictionary)
							{
								ShowNode(urlList[i].ReferencedObject as PdfCosDictionary);
							}
						}
						else
						{
							DetachIcon(urlList[i].ReferencedObject as PdfCosArray);
						}
					}
				}
			}
			for (int j = 0; j < urlHeader.Count; j++)
			{
				bool flag3 = urlHeader[j].OriginalObjectNumber == 0L;
				if (flag3)
				{
					ShowNode(urlHeader[j]);
				}
			}
		}
		
		/// <summary>
		/// Replaces each reference value with the resolved object, or with the shared null object
		/// when resolution fails, and recurses into direct dictionaries and arrays. Newly resolved
		/// objects are not descended into here. AddQueue's table loop reaches them because they are
		/// now cached.
		/// </summary>
		internal void ShowNode(PdfCosDictionary handlerHeader)
		{
			foreach (string text in handlerHeader.Keys)
			{
				PdfCosObjectType type = handlerHeader[text].Type;
				if (type != PdfCosObjectType.IndirectReference)
				{
					if (type != PdfCosObjectType.Dictionary)
					{
						if (type == PdfCosObjectType.Array)
						{
							DetachIcon(handlerHeader[text] as PdfCosArray);
						}
					}
					else
					{
						ShowNode(handlerHeader[text] as PdfCosDictionary);
					}
				}
				else
				{
					PdfCosObject pdfCosObject = RemoveServer(handlerHeader[text] as PdfCosIndirectReference, uriMap, true, "");
					bool flag = pdfCosObject == null;
					if (flag)
					{
						pdfCosObject = PdfCosNull.DisableDrive;
					}
					handlerHeader[text] = pdfCosObject;
				}
			}
		}

		
		/// <summary>
		/// Does the same for the elements of an array.
		/// </summary>
		private void DetachIcon(PdfCosArray handlerHeader)
		{
			int num = 0;
			while (num < handlerHeader.Length)
			{
				PdfCosObjectType type = handlerHeader[num].Type;
				if (type != PdfCosObjectType.IndirectReference)
				{
					if (type != PdfCosObjectType.Dictionary)
					{
						if (type == PdfCosObjectType.Array)
						{
							DetachIcon(handlerHeader[num] as PdfCosArray);
						}
					}
					else
					{
						ShowNode(handlerHeader[num] as PdfCosDictionary);
					}
				}
				else
				{
					PdfCosObject pdfCosObject = RemoveServer(handlerHeader[num] as PdfCosIndirectReference, uriMap, true, "");
					bool flag = pdfCosObject == null;
					if (flag)
					{
						pdfCosObject = PdfCosNull.DisableDrive;
					}
					handlerHeader[num] = pdfCosObject;
				}
				num++;
			}
		}

		
		/// <summary>
		/// Returns the position of the object number in uriHeader, or -1 when it is absent.
		/// </summary>
		internal int RemoveContext(long handlerHeader)
		{
			return uriHeader.IndexOf(handlerHeader);
		}

		
		/// <summary>
		/// Finds a page by zero-based index by descending the tree and skipping whole subtrees by
		/// their count entry. The index must lie in [0, rootGenerator).
		/// </summary>
		internal PdfCosDictionary BuildActivator(int handlerHeader)
		{
			bool flag = handlerHeader < 0 || handlerHeader >= rootGenerator;
			if (flag)
			{
				throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(449979));
			}
			PdfCosDictionary handlerHeader2 = currentLine[PdfNames.Pages] as PdfCosDictionary;
			int num = 0;
			return BuildActivator(handlerHeader2, handlerHeader, ref num);
		}
		
		/// <summary>
		/// uriMap holds the index of the first page under the current node. A node counts as a leaf
		/// when its type entry (key 23810) equals one value or when it has no Kids. For example,
		/// with root kids A (count 3) and B (count 2), index 4 skips A to make the counter 3,
		/// enters B, passes B's first leaf to make the counter 4, and returns B's second leaf.
		/// </summary>
		private PdfCosDictionary BuildActivator(PdfCosDictionary handlerHeader, int timerID, ref int uriMap)
		{
			bool flag = handlerHeader.DetachIcon(MemoryInfo.BatchBuildMethod(23810), "") == MemoryInfo.BatchBuildMethod(450107) || handlerHeader[PdfNames.Kids] == null;
			if (flag)
			{
				bool flag2 = timerID == uriMap;
				if (flag2)
				{
					return handlerHeader;
				}
			}
			// A node without a count entry counts as 1, which is how a leaf that is not the target
			// advances the counter.
			int num = handlerHeader.AddQueue(MemoryInfo.BatchBuildMethod(634), 1);
			bool flag3 = timerID >= uriMap && timerID < uriMap + num;
			PdfCosDictionary result;
			if (flag3)
			{
				PdfCosArray pdfCosArray = handlerHeader[PdfNames.Kids] as PdfCosArray;
				bool flag4 = pdfCosArray == null;
				if (flag4)
				{
					PdfCosIndirectReference pdfCosIndirectReference = handlerHeader[PdfNames.Kids] as PdfCosIndirectReference;
					bool flag5 = pdfCosIndirectReference != null;
					if (flag5)
					{
						pdfCosArray = (RemoveServer(pdfCosIndirectReference, this.uriMap, true, "") as PdfCosArray);
					}
				}
				bool flag6 = pdfCosArray == null;
				if (flag6)
				{
					result = null;
				}
				else
				{
					PdfCosDictionary pdfCosDictionary = null;
					for (int i = 0; i < pdfCosArray.Length; i++)
					{
						pdfCosDictionary = (pdfCosArray[i] as PdfCosDictionary);
						bool flag7 = pdfCosDictionary == null;
						if (flag7)
						{
							PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosArray[i] as PdfCosIndirectReference;
							bool flag8 = pdfCosIndirectReference2 != null;
							if (flag8)
							{
								pdfCosDictionary = (RemoveServer(pdfCosIndirectReference2, this.uriMap, true, "") as PdfCosDictionary);
							}
						}
						// Every kid is passed down, including one that failed to resolve, and the
						// first non-null result ends the search.
						pdfCosDictionary = BuildActivator(pdfCosDictionary, timerID, ref uriMap);
						bool flag9 = pdfCosDictionary != null;
						if (flag9)
						{
							result = pdfCosDictionary;
							return result;
						}
					}
					result = null;
				}
			}
			else
			{
				uriMap += num;
				result = null;
			}
			return result;
		}
		
		/// <summary>
		/// Resolves references throughout an object graph using an explicit stack instead of
		/// recursion. timerID resets every container met to number 0 and sets its BatchBuildDomain
		/// flag. uriMap is passed to RemoveServer for stream re-reading and queuing. Arrays,
		/// dictionaries and values with JoinImage set are descended into. Other types are left
		/// alone.
		/// </summary>
		internal void HideVector(PdfCosObject handlerHeader, bool timerID, bool uriMap)
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
			stack.Push(handlerHeader);
			bool flag = false;
			while (stack.Count > 0)
			{
				PdfCosObject pdfCosObject = stack.Pop();
				PdfCosObjectType type = pdfCosObject.Type;
				switch (type)
				{
				case PdfCosObjectType.Cos:
				case PdfCosObjectType.Dictionary:
				{
					bool flag2 = pdfCosObject.Type == PdfCosObjectType.Cos;
					if (flag2)
					{
						bool flag3 = timerID;
						if (flag3)
						{
							(pdfCosObject as PdfCosDictionaryContainer).QuoteSymbol = 0L;
							(pdfCosObject as PdfCosDictionaryContainer).BatchBuildDomain = true;
						}
					}
					PdfCosDictionary pdfCosDictionary = pdfCosObject as PdfCosDictionary;
					string[] array = pdfCosDictionary.Keys;
					for (int i = 0; i < array.Length; i++)
					{
						pdfCosObject = pdfCosDictionary[array[i]];
						PdfCosObjectType pdfCosObjectType = pdfCosObject.Type;
						// JoinImage on the value, or on its resolved object below, forces a
						// descent even when the type would not.
						flag = pdfCosObject.JoinImage;
						bool flag4 = pdfCosObjectType == PdfCosObjectType.IndirectReference;
						if (flag4)
						{
							pdfCosObject = RemoveServer(pdfCosObject as PdfCosIndirectReference, this.uriMap, uriMap, "");
							bool flag5 = pdfCosObject != null;
							if (flag5)
							{
								PdfCosObject value = pdfCosDictionary[array[i]];
								pdfCosObjectType = pdfCosObject.Type;
								pdfCosDictionary[array[i]] = pdfCosObject;
								bool flag6 = pdfCosObject.Type == PdfCosObjectType.Cos;
								if (flag6)
								{
									pdfCosObject = (pdfCosObject as PdfCosDictionaryContainer);
									pdfCosObjectType = PdfCosObjectType.Dictionary;
									string text = (pdfCosObject as PdfCosDictionary).DetachIcon(MemoryInfo.BatchBuildMethod(23810), "");
									// A resolved container whose type entry matches either of two
									// values is not inlined: the original reference is restored
									// and the value is treated as a reference. This keeps the walk
									// from following links into those objects.
									bool flag7 = text == MemoryInfo.BatchBuildMethod(450107) || text == MemoryInfo.BatchBuildMethod(450118);
									if (flag7)
									{
										pdfCosObjectType = PdfCosObjectType.IndirectReference;
										pdfCosDictionary[array[i]] = value;
									}
								}
								flag = pdfCosObject.JoinImage;
							}
						}
						bool flag8 = (pdfCosObjectType == PdfCosObjectType.Array || pdfCosObjectType == PdfCosObjectType.Dictionary) | flag;
						if (flag8)
						{
							stack.Push(pdfCosObject);
						}
					}
					pdfCosDictionary.BatchBuildDomain = false;
					break;
				}
				case PdfCosObjectType.Array:
				{
					PdfCosArray pdfCosArray = pdfCosObject as PdfCosArray;
					int num = 0;
					while (num < pdfCosArray.Length)
					{
						pdfCosObject = pdfCosArray[num];
						PdfCosObjectType pdfCosObjectType = pdfCosObject.Type;
						bool flag9 = pdfCosObjectType == PdfCosObjectType.IndirectReference;
						if (flag9)
						{
							pdfCosObject = RemoveServer(pdfCosObject as PdfCosIndirectReference, this.uriMap, uriMap, "");
							bool flag10 = pdfCosObject != null;
							if (flag10)
							{
								bool flag11 = pdfCosObject.Type == PdfCosObjectType.Cos;
								if (flag11)
								{
									// In arrays, only the first of those two type values keeps a
									// reference in place. Other containers are inlined.
									bool flag12 = (pdfCosObject as PdfCosDictionary).DetachIcon(MemoryInfo.BatchBuildMethod(23810), "") != MemoryInfo.BatchBuildMethod(450107);
									if (flag12)
									{
										pdfCosArray[num] = pdfCosObject;
										pdfCosObjectType = PdfCosObjectType.Dictionary;
									}
								}
								else
								{
									pdfCosObjectType = pdfCosObject.Type;
									pdfCosArray[num] = pdfCosObject;
								}
							}
						}
						bool flag13 = pdfCosObjectType == PdfCosObjectType.Array || pdfCosObjectType == PdfCosObjectType.Dictionary;
						if (flag13)
						{
							// An array that contains itself is not pushed again.
							bool flag14 = pdfCosObject != pdfCosArray;
							if (flag14)
							{
								stack.Push(pdfCosObject);
							}
						}
						num++;
					}
					pdfCosArray.BatchBuildDomain = false;
					break;
				}
				}
			}
		}

		
		/// <summary>
		/// Rebuilds the table by scanning tokens from just after the header to the end. It records
		/// where each object starts and builds trailers from whatever trailer data it meets. Then
		/// it decodes stream-form sections into the slots that remain empty. It always returns
		/// true.
		/// </summary>
		internal bool BuildMethod(long handlerHeader)
		{
			this.handlerHeader.Position = handlerHeader;
			variableInstance.Clear();
			long position = this.handlerHeader.Position;
			this.handlerHeader.Read(firstPath, 0, 1024);
			this.handlerHeader.Position = position;
			byte[] array = new byte[]
			{
				37,
				80,
				68,
				70,
				45
			};
			int num = PathSite.BatchBuildMethod(firstPath, 0, array);
			bool flag = num >= 0;
			if (flag)
			{
				// Starts 8 bytes past the header position. When no header is found, scanning
				// starts at the position given.
				this.handlerHeader.Position = position + (long)num + 8L;
			}
			PdfCosObject pdfCosObject = null;
			PdfCosObject pdfCosObject2 = null;
			PdfCosObject pdfCosObject3 = null;
			PdfCosObject pdfCosObject4 = null;
			PdfCosObject pdfCosObject5 = null;
			long num2 = 0L;
			long num3 = 0L;
			long num4 = 0L;
			long num5 = 0L;
			long num6 = 0L;
			long num7 = 0L;
			List<long[]> list = new List<long[]>();
			XmlFileFactory xmlFileFactory;
			long[] array2;
			do
			{
				// The two most recent number tokens and their positions are kept. When an object
				// keyword token arrives, the earlier number is taken as the object number and its
				// position as the offset. For example, "12 0" starting at 500 records object 12,
				// second field 0, offset 500.
				num2 = this.handlerHeader.Position;
				int n = timerID.LoadDisk.ReplaceFile(firstPath, out xmlFileFactory);
				bool flag2 = xmlFileFactory == XmlFileFactory.partName;
				if (flag2)
				{
					num6 = num5;
					num3 = num4;
					num5 = num2;
					num4 = (long)((int)TextFileCollection.CheckBuilder(firstPath, 0, n));
				}
				bool flag4 = xmlFileFactory == XmlFileFactory.outputInstance;
				if (flag4)
				{
					array2 = new long[3];
					array2[0] = num3;
					array2[1] = num4;
					array2[2] = num6;
					list.Add(array2);
					// The highest object number seen so far sizes the table and the Size entries
					// of the trailers built below.
					bool flag6 = num3 > num7;
					if (flag6)
					{
						num7 = num3;
					}
					PdfCosDictionary pdfCosDictionary = ViewProcess(ref pdfCosObject, ref pdfCosObject2);
					bool flag7 = pdfCosDictionary != null;
					if (flag7)
					{
						// A parsed object whose Type entry equals one value is treated as a
						// stream-form section. Its trailer fields are merged with any found
						// earlier, and a new trailer stream carrying its content is placed at the
						// front.
						bool flag8 = pdfCosDictionary.GetKeyValueAsString(PdfNames.Type, "") == MemoryInfo.BatchBuildMethod(450131);
						if (flag8)
						{
							bool flag9 = pdfCosDictionary[PdfNames.Encrypt] != null;
							if (flag9)
							{
								pdfCosObject = pdfCosDictionary[PdfNames.Encrypt];
							}
							bool flag10 = pdfCosDictionary[PdfNames.ID] != null;
							if (flag10)
							{
								pdfCosObject2 = pdfCosDictionary[PdfNames.ID];
							}
							bool flag11 = pdfCosDictionary[PdfNames.Root] != null;
							if (flag11)
							{
								pdfCosObject3 = pdfCosDictionary[PdfNames.Root];
							}
							bool flag12 = pdfCosDictionary[PdfNames.Info] != null;
							if (flag12)
							{
								pdfCosObject4 = pdfCosDictionary[PdfNames.Info];
							}
							bool flag13 = pdfCosDictionary[PdfNames.Prev] != null;
							if (flag13)
							{
								pdfCosObject5 = pdfCosDictionary[PdfNames.Prev];
							}
							PdfCosStream pdfCosStream = new PdfCosStream(pdfCosDictionary.CloseFunction);
							pdfCosStream[PdfNames.Size] = new PdfCosNumber((double)(num7 + 1L));
							PdfCosStream value = pdfCosDictionary as PdfCosStream;
							bool flag14 = value != null;
							if (flag14)
							{
								pdfCosStream.InternalStream = value.InternalStream;
							}
							pdfCosStream[PdfNames.Root] = pdfCosObject3;
							pdfCosStream[PdfNames.Encrypt] = pdfCosObject;
							pdfCosStream[PdfNames.Info] = pdfCosObject4;
							pdfCosStream[PdfNames.Prev] = pdfCosObject5;
							pdfCosStream[PdfNames.ID] = pdfCosObject2;
							variableInstance.Insert(0, pdfCosStream);
						}
					}
				}
				// A trailer dictionary found in the scan also gets a new trailer at the front,
				// built from the fields collected so far.
				if (xmlFileFactory == XmlFileFactory.firstPath)
				{
					PdfCosDictionary pdfCosDictionary2 = timerID.CheckBuilder(firstPath, 0L, 0);
					bool flag15 = pdfCosDictionary2[PdfNames.Encrypt] != null;
					if (flag15)
					{
						pdfCosObject = pdfCosDictionary2[PdfNames.Encrypt];
					}
					bool flag16 = pdfCosDictionary2[PdfNames.ID] != null;
					if (flag16)
					{
						pdfCosObject2 = pdfCosDictionary2[PdfNames.ID];
					}
					bool flag17 = pdfCosDictionary2[PdfNames.Root] != null;
					if (flag17)
					{
						pdfCosObject3 = pdfCosDictionary2[PdfNames.Root];
					}
					bool flag18 = pdfCosDictionary2[PdfNames.Info] != null;
					if (flag18)
					{
						pdfCosObject4 = pdfCosDictionary2[PdfNames.Info];
					}
					bool flag19 = pdfCosDictionary2[PdfNames.Prev] != null;
					if (flag19)
					{
						pdfCosObject5 = pdfCosDictionary2[PdfNames.Prev];
					}
					PdfCosDictionary pdfCosDictionary3 = new PdfCosDictionary();
					pdfCosDictionary3[PdfNames.Size] = new PdfCosNumber((double)(num7 + 1L));
					pdfCosDictionary3[PdfNames.Root] = pdfCosObject3;
					pdfCosDictionary3[PdfNames.Encrypt] = pdfCosObject;
					pdfCosDictionary3[PdfNames.Info] = pdfCosObject4;
					pdfCosDictionary3[PdfNames.Prev] = pdfCosObject5;
					pdfCosDictionary3[PdfNames.ID] = pdfCosObject2;
					variableInstance.Insert(0, pdfCosDictionary3);
				}
				bool flag20 = xmlFileFactory == XmlFileFactory.rootGenerator;
				if (flag20)
				{
					this.handlerHeader.ReadByte();
				}
			}
			while (xmlFileFactory != XmlFileFactory.uriHeader);
			LoadGroup(num7 + 1L);
			int index = 0;
			while (index < list.Count)
			{
				array2 = list[index];
				num3 = array2[0];
				num4 = array2[1];
				num5 = array2[2];
				// Entries are written in file order, so a later definition of the same object
				// number overwrites an earlier one.
				urlList[(int)num3] = new PdfXrefEntry(num5, (int)num4, 'n');
				index++;
			}
			for (int j = 0; j < variableInstance.Count; j++)
			{
				PdfCosStream pdfCosStream2 = variableInstance[j] as PdfCosStream;
				bool flag21 = pdfCosStream2 != null;
				if (flag21)
				{
					int num9 = pdfCosStream2.AddQueue(MemoryInfo.BatchBuildMethod(25905), 0);
					// Stream-form sections are decoded with no offset shift. They fill only empty
					// slots, so offsets found by scanning take precedence.
					EditAssistant(pdfCosStream2, num9, 0);
				}
			}
			// Slot 0 always ends up as a free entry, whatever the scan found.
			urlList[0] = new PdfXrefEntry(0L, 65536, 'f');
			return true;
		}
		/// <summary>
		/// Parses the body of an object found by the scan. A dictionary body is returned, and when
		/// it is followed by stream data, that data is skipped, or, for a section stream, captured.
		/// Encryption and ID values from a section dictionary are passed back through the ref
		/// parameters.
		/// </summary>
		private PdfCosDictionary ViewProcess(ref PdfCosObject handlerHeader, ref PdfCosObject timerID)
		{
			long num = 0L;
			long position = 0L;
			PdfCosDictionary pdfCosDictionary = null;
			string text = null;
			XmlFileFactory xmlFileFactory;
			int n = this.timerID.LoadDisk.ReplaceFile(firstPath, out xmlFileFactory);
			bool flag = xmlFileFactory == XmlFileFactory.firstPath;
			if (flag)
			{
				pdfCosDictionary = (this.timerID.CheckBuilder(firstPath, 0L, 0) as PdfCosDictionary);
				bool flag2 = pdfCosDictionary == null;
				if (flag2)
				{
					throw new PdfInvalidDataException(MemoryInfo.BatchBuildMethod(450142));
				}
				text = pdfCosDictionary.DetachIcon(MemoryInfo.BatchBuildMethod(23810), "");
				bool flag3 = text == MemoryInfo.BatchBuildMethod(450131);
				if (flag3)
				{
					bool flag4 = pdfCosDictionary[PdfNames.Encrypt] != null;
					if (flag4)
					{
						handlerHeader = pdfCosDictionary[PdfNames.Encrypt];
					}
					bool flag5 = pdfCosDictionary[PdfNames.ID] != null;
					if (flag5)
					{
						timerID = pdfCosDictionary[PdfNames.ID];
					}
				}
				string text2 = pdfCosDictionary.DetachIcon(MemoryInfo.BatchBuildMethod(510), "");
				// A declared length of 0 becomes 1 when Length is a reference or the filter (key
				// 510) has one particular value. That makes the data-skipping branch below run and
				// search for the end instead.
				num = pdfCosDictionary.AddQueue(MemoryInfo.BatchBuildMethod(450191), 0);
				bool flag6 = num == 0L;
				if (flag6)
				{
					bool flag7 = pdfCosDictionary[PdfNames.Length] is PdfCosIndirectReference || text2 == MemoryInfo.BatchBuildMethod(13389);
					if (flag7)
					{
						num += 1L;
					}
				}
			}
			// Saves the parser's position so the lookahead token can be put back when the
			// dictionary is followed by a number.
			long position2 = this.timerID.AttachEmulator.Position;
			this.timerID.LoadDisk.ReplaceFile(firstPath, out xmlFileFactory);
			bool flag8 = xmlFileFactory == XmlFileFactory.partName && pdfCosDictionary != null;
			PdfCosDictionary result;
			if (flag8)
			{
				this.timerID.AttachEmulator.Position = position2;
				result = pdfCosDictionary;
			}
			else
			{
				while (xmlFileFactory != XmlFileFactory.rootLog && xmlFileFactory != XmlFileFactory.variableInstance && xmlFileFactory != XmlFileFactory.rootGenerator && xmlFileFactory != XmlFileFactory.uriHeader)
				{
					int n2 = this.timerID.LoadDisk.ReplaceFile(firstPath, out xmlFileFactory);
				}
				bool flag9 = xmlFileFactory == XmlFileFactory.rootLog;
				if (flag9)
				{
					// Consumes one carriage return and the line feed that follows it, so the data
					// starts at the next byte.
					int num2 = this.handlerHeader.ReadByte();
					bool flag10 = num2 == 13;
					if (flag10)
					{
						num2 = this.handlerHeader.Peek();
						bool flag11 = num2 == 10;
						if (flag11)
						{
							int num3 = this.handlerHeader.ReadByte();
						}
					}
					position = this.handlerHeader.Position;
					bool flag12 = num > 0L;
					if (flag12)
					{
						this.handlerHeader.Position = position + num;
						int n3 = this.timerID.LoadDisk.ReplaceFile(firstPath, out xmlFileFactory);
						// When the token at the declared end is not the expected kind, the length
						// is measured by sliding a 6-byte window forward until it matches the
						// first 6 bytes of either of two patterns. For example, data starting at
						// 1000 with the window matching once position 1106 is reached gives a
						// length of 100.
						bool flag13 = xmlFileFactory != XmlFileFactory.lastOutput;
						if (flag13)
						{
							this.handlerHeader.Position = position;
							byte[] array = new byte[]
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
							byte[] array2 = new byte[]
							{
								101,
								110,
								100,
								111,
								98,
								106
							};
							int length = array2.Length;
							int num4 = this.handlerHeader.Read(firstPath, 0, length);
							while (!PathSite.GenerateIcon(firstPath, 0, array, 0, length) && !PathSite.GenerateIcon(firstPath, 0, array2, 0, length))
							{
								num2 = this.handlerHeader.ReadByte();
								bool flag14 = num2 == -1;
								if (flag14)
								{
									break;
								}
								int num5 = 0;
								while (num5 < length - 1)
								{
									firstPath[num5] = firstPath[num5 + 1];
									num5++;
								}
								firstPath[length - 1] = (byte)num2;
							}
							num = this.handlerHeader.Position - position - (long)length;
						}
						bool flag15 = text == MemoryInfo.BatchBuildMethod(450131);
						if (flag15)
						{
							// A section stream keeps its raw data bytes as content, and the parser
							// is positioned just past them.
							PdfCosStream pdfCosStream = new PdfCosStream(pdfCosDictionary.CloseFunction);
							byte[] array3 = new byte[num];
							this.handlerHeader.Position = position;
							int bytesRead = this.handlerHeader.Read(array3, 0, array3.Length);
							PdfBlockStream pdfBlockStream = new PdfBlockStream();
							pdfBlockStream.Write(array3, 0, array3.Length);
							pdfCosStream.InternalStream = pdfBlockStream;
							pdfCosDictionary = pdfCosStream;
							this.handlerHeader.Position = position + num;
						}
					}
				}
				result = pdfCosDictionary;
			}
			return result;
		}

		
		/// <summary>
		/// Sets currentLine from the cached object of the first trailer's Root entry, without
		/// parsing. That entry must already be cached, for example by ResolveSolution after
		/// BuildMethod. Unlike CopyDevice, it does not replace the table entry with the wrapper.
		/// </summary>
		internal void JoinActivator()
		{
			PdfCosIndirectReference pdfCosIndirectReference = variableInstance[0][PdfNames.Root] as PdfCosIndirectReference;
			bool flag = pdfCosIndirectReference != null;
			if (flag)
			{
				PdfXrefEntry pdfXrefEntry = urlList[pdfCosIndirectReference.ObjectNumber];
				currentLine = new StoreToken(pdfXrefEntry.ReferencedObject as PdfCosDictionary);
			}
		}
	}
}
