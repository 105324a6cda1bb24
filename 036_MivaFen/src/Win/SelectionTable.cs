/*
 * Opens a PDF held in a stream and builds its object table lazily, resolving objects only when
 * asked. TestNetwork finds the header and the startxref offset, reads every chained
 * cross-reference table or stream into m_Entries, installs a security handler and checks that the
 * catalog and page tree root resolve. LoadConnection is an alternative that rebuilds the table by
 * scanning the file for object headers. After that, ListFile wraps the catalog, and the page-tree,
 * name-tree, form and flattener methods pull objects through UncheckSolution, which parses each
 * object once at its table offset and caches it in the entry. All readers share one stream
 * position, one scratch buffer and the m_Entries cache, so every read seeks first and each parsed
 * result is used before the next read overwrites the buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;

namespace MivaFen.Win
{
	internal class SelectionTable
	{
		/// <summary>
		/// Raw reader over the input stream; several methods seek it directly, so its position is
		/// only meaningful right after a Seek or a parse.
		/// </summary>
		private ConnectionInvoker mPdfReader;
		/// <summary>
		/// Parser over mPdfReader; it receives the real security handler in IncreaseControl, so
		/// objects parsed before that are not decrypted.
		/// </summary>
		private DirectoryInfo m_PdfScanner;
		/// <summary>
		/// Starts as a Memory instance, which every caller treats as the no-encryption placeholder,
		/// and is replaced by the standard handler once an Encrypt dictionary has been parsed.
		/// </summary>
		private PdfSecurityHandler m_SecurityHandler;

		/// <summary>
		/// Three bytes taken right after the versionKeyword match by AddAction; stays null when no
		/// header is found.
		/// </summary>
		private string m_ProducerVersion;
		/// <summary>
		/// Offset parsed after the last startxref keyword in the file tail; 0 or negative makes
		/// TestNetwork fail.
		/// </summary>
		private long m_InsertConnection;
		/// <summary>
		/// Latches after the first ConnectClient call, so m_SaveParsing reflects only the first
		/// section parsed, which is the one startxref points to.
		/// </summary>
		private bool m_SetOffset;
		/// <summary>
		/// True when that first section is a cross-reference stream (starts with a digit) and false
		/// when it is a table (starts with 'x').
		/// </summary>
		private bool m_SaveParsing;
		/// <summary>
		/// Trailers in the order they are parsed: the startxref section first, then older ones, so
		/// index 0 is the newest. LoadConnection inserts at index 0 instead, which puts the last
		/// trailer in the file first.
		/// </summary>
		private List<PdfCosDictionary> m_CosDictList;
		private PartitionProvider m_Catalog;
		private PdfCosDictionary m_OCProperties;
		private PdfCosDictionary m_AcroForm;
		private PdfCosDictionaryContainer m_PdfInfo;
		/// <summary>
		/// Indexed by object number. A null slot means the number has no entry, and
		/// ReferencedObject caches the parsed object so each one is read from the file only once.
		/// </summary>
		private PdfXrefEntry[] m_Entries;
		/// <summary>
		/// Leaf page containers collected during page tree traversal, in the order the tree is
		/// walked.
		/// </summary>
		private List<PdfCosDictionaryContainer> m_CosDictContainerList;
		private List<long> m_ProcessedObjects; //Handled object numbers - avoid recursion.

		/// <summary>
		/// Page count taken from the top page tree node by CleanDialog. Until then it is 0, so
		/// every index-based page lookup throws.
		/// </summary>
		private int m_SectionCount;

		/// <summary>
		/// Shared 5 MiB (5 * 1024 * 1024) scratch buffer used for tokens and object parsing; each
		/// parse overwrites it.
		/// </summary>
		private byte[] m_Buffer = new byte[5242880];

		/// <summary>
		/// Only wires the reader and parser to the stream; nothing is parsed here, so m_Entries
		/// stays null until a cross-reference method runs.
		/// </summary>
		internal SelectionTable(Stream stream)
		{
			mPdfReader = new ConnectionInvoker(stream);
			m_PdfScanner = new DirectoryInfo(mPdfReader);

			m_CosDictList = new List<PdfCosDictionary>();
			m_CosDictContainerList = new List<PdfCosDictionaryContainer>();
			m_ProcessedObjects = new List<long>();
		}
		/// <summary>
		/// Reads the Encrypt entry of the newest trailer, direct or indirect, and resolves it with
		/// the placeholder handler so the Encrypt dictionary itself is not decrypted. The first
		/// element of the ID array is passed along with the password to build the standard handler,
		/// which is then installed in the parser so all later reads decrypt.
		/// </summary>
		internal void IncreaseControl(string password)
		{
			// At least one trailer must have been parsed; otherwise there is nothing to look up
			// Encrypt in.
			if(m_CosDictList.Count == 0)
			throw new PdfInvalidDataException(@"WZ
");

			PdfCosDictionary pdfEncrypt = null;

			byte[] userPassword = null;

			m_SecurityHandler = new Memory();

			PdfCosIndirectReference encrRef = m_CosDictList[0][PdfNames.Encrypt] as PdfCosIndirectReference;

			if(encrRef != null)
			{
				pdfEncrypt = UncheckSolution(encrRef, m_SecurityHandler, true, @"

") as PdfCosDictionary;
			}
			else
			{
				pdfEncrypt = m_CosDictList[0][PdfNames.Encrypt] as PdfCosDictionary;
			}

			if(pdfEncrypt != null)
			{
				// Resolves every nested reference inside the Encrypt dictionary in place before
				// the handler reads its keys.
				CloseDatabase(pdfEncrypt, false, true);

				PdfCosArray idArray = m_CosDictList[0][PdfNames.ID] as PdfCosArray;

				// The array needs at least two elements, although only the first is used.
				if(idArray != null && idArray.Length > 1)
				{
					userPassword = (idArray[0] as PdfCosString).BinaryValue;
				}

				m_SecurityHandler = PdfStandardSecurityHandler.CleanTreeNode(pdfEncrypt, userPassword, password);

				// From here on the parser decrypts strings and streams with the new handler.
				m_PdfScanner.InsertOutline = m_SecurityHandler;
			}
		}
		/// <summary>
		/// Like IncreaseControl, but it only handles an indirect Encrypt entry that resolves to a
		/// container, and it does not install the handler in the parser. It returns true when there
		/// is no such dictionary. Otherwise encryptionType 1 or 2 selects which key check the
		/// standard handler runs on the owner and user keys it produced, and any other value leaves
		/// the result true.
		/// </summary>
		internal bool OrderOptions(string password, int encryptionType)
		{
			bool success = true;

			m_SecurityHandler = new Memory();

			// Throws ArgumentOutOfRangeException when no trailer has been parsed, because index 0
			// is read unguarded.
			PdfCosIndirectReference encrRef = m_CosDictList[0][PdfNames.Encrypt] as PdfCosIndirectReference;

			if(encrRef != null)
			{
				PdfCosDictionaryContainer pdfEncrypt = UncheckSolution(encrRef, m_SecurityHandler, true, @"

") as PdfCosDictionaryContainer;

				if(pdfEncrypt != null)
				{
					CloseDatabase(pdfEncrypt, false, true);

					byte[] userPassword = null;
					PdfCosArray idArray = m_CosDictList[0][PdfNames.ID] as PdfCosArray;

					if(idArray != null && idArray.Length > 1)
					{
						userPassword = (idArray[0] as PdfCosString).BinaryValue;
					}

					byte[] ownerKey = null;
					byte[] userKey = null;
					byte[] keyEntropy = null;
					byte[] permissions = null;
					byte[] version = null;

					m_SecurityHandler = PdfStandardSecurityHandler.FormatMethod(pdfEncrypt, userPassword,
						password, out ownerKey, out userKey, out keyEntropy, out permissions, out version);
		
					// Each case casts the handler, so FormatMethod must return a
					// PdfStandardSecurityHandler for these checks to run.
					switch(encryptionType)
					{
					case 1:
						success = (m_SecurityHandler as PdfStandardSecurityHandler).InsertConnection(ownerKey, userKey);
						break;
					case 2:
						success = (m_SecurityHandler as PdfStandardSecurityHandler).BatchBuildMemory(ownerKey, userKey);
						break;
					}
				}
			}

			return success;
		}
		/// <summary>
		/// Root must be an indirect reference that resolves to a container. The catalog is rebuilt
		/// as a PartitionProvider that keeps the object number and file offset, and it is stored
		/// back in the table so later lookups of the root return the catalog itself. For example,
		/// with root 1 0 R, m_Entries[1].ReferencedObject becomes m_Catalog.
		/// </summary>
		internal void ListFile()
		{
			PdfCosIndirectReference rootRef = m_CosDictList[0][PdfNames.Root] as PdfCosIndirectReference;
			if(rootRef == null)
				throw new PdfInvalidDataException(@"

");
			PdfCosDictionaryContainer root = UncheckSolution(rootRef, m_SecurityHandler, true, @"
") as PdfCosDictionaryContainer;
			if(root == null)
				throw new PdfInvalidDataException(@"		
");
			m_Catalog = new PartitionProvider(root);
			// RebuildImage holds the object number here, matching how UncheckSolution sets it on
			// containers taken from object streams.
			m_Catalog.RebuildImage = root.RebuildImage;
			m_Catalog.OriginalObjectNumber = root.RebuildImage;
			m_Catalog.FileOffset = root.FileOffset;

			// Indexes the table by the root's number, so m_Entries must already cover it, as it
			// does after a successful cross-reference parse.
			m_Entries[root.RebuildImage].ReferencedObject = m_Catalog;
		}
		/// <summary>
		/// Resolves OCProperties, its D configuration and the ON, OFF and Locked arrays of D. Each
		/// resolved value is written back into its parent so later readers see direct objects. The
		/// catalog's own OCProperties entry is left as it was, and the resolved dictionary is kept
		/// only in m_OCProperties.
		/// </summary>
		internal void ResolveConfig()
		{
			m_OCProperties = m_Catalog[PdfNames.OCProperties] as PdfCosDictionary;
			if(m_OCProperties == null)
			{
				PdfCosIndirectReference r = m_Catalog[PdfNames.OCProperties] as PdfCosIndirectReference;
				if(r != null)
				{
					m_OCProperties = UncheckSolution(r, m_SecurityHandler, true, @"

") as PdfCosDictionary;
				}
			}

			// Any level that is missing or fails to resolve stops the descent quietly; nothing
			// throws.
			if(m_OCProperties != null)
			{
				PdfCosDictionary defaultOCConfigDict = m_OCProperties[PdfNames.D] as PdfCosDictionary;
				if(defaultOCConfigDict == null)
				{
					PdfCosIndirectReference r = m_OCProperties[PdfNames.D] as PdfCosIndirectReference;
					if(r != null)
					{
						defaultOCConfigDict = UncheckSolution(r, m_SecurityHandler, true, @"

") as PdfCosDictionary;

						if(defaultOCConfigDict != null)
						{
							m_OCProperties[PdfNames.D] = defaultOCConfigDict;
						}
					}
				}

				if(defaultOCConfigDict != null)
				{
					PdfCosArray on = defaultOCConfigDict[PdfNames.ON] as PdfCosArray;
					if(on == null)
					{
						PdfCosIndirectReference r = defaultOCConfigDict[PdfNames.ON] as PdfCosIndirectReference;
						if(r != null)
						{
							on = UncheckSolution(r, m_SecurityHandler, true, @"
") as PdfCosArray;

							if(on != null)
							{
								defaultOCConfigDict[PdfNames.ON] = on;
							}
						}
					}

					PdfCosArray off = defaultOCConfigDict[PdfNames.OFF] as PdfCosArray;
					if(off == null)
					{
						PdfCosIndirectReference r = defaultOCConfigDict[PdfNames.OFF] as PdfCosIndirectReference;
						if(r != null)
						{
							off = UncheckSolution(r, m_SecurityHandler, true, @"
") as PdfCosArray;

							if(off != null)
							{
								defaultOCConfigDict[PdfNames.OFF] = off;
							}
						}
					}

					PdfCosArray read = defaultOCConfigDict[PdfNames.Locked] as PdfCosArray;
					if(read == null)
					{
						PdfCosIndirectReference r = defaultOCConfigDict[PdfNames.Locked] as PdfCosIndirectReference;
						if(r != null)
						{
							read = UncheckSolution(r, m_SecurityHandler, true, @"
") as PdfCosArray;

							if(read != null)
							{
								defaultOCConfigDict[PdfNames.Locked] = read;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Resolves AcroForm, then its DR resources, then the Font dictionary of DR, writing DR and
		/// Font back, and finally resolves every reference inside the fonts without detaching.
		/// AcroForm itself is kept in m_AcroForm and is not written back to the catalog.
		/// </summary>
		internal void FormatDisk()
		{
			m_AcroForm = m_Catalog[PdfNames.AcroForm] as PdfCosDictionary;
			if(m_AcroForm == null)
			{
				PdfCosIndirectReference r = m_Catalog[PdfNames.AcroForm] as PdfCosIndirectReference;
				if(r != null)
				{
					m_AcroForm = UncheckSolution(r, m_SecurityHandler, true, @"
") as PdfCosDictionary;
				}
			}

			if(m_AcroForm != null)
			{
				PdfCosDictionary dr = m_AcroForm[PdfNames.DR] as PdfCosDictionary;
				if(dr == null)
				{
					PdfCosIndirectReference r = m_AcroForm[PdfNames.DR] as PdfCosIndirectReference;
					if(r != null)
					{
						dr = UncheckSolution(r, m_SecurityHandler, true, @"	
") as PdfCosDictionary;

						if(dr != null)
						{
							m_AcroForm[PdfNames.DR] = dr;
						}
					}
				}

				if(dr != null)
				{
					PdfCosDictionary fonts = dr[PdfNames.Font] as PdfCosDictionary;
					if(fonts == null)
					{
						PdfCosIndirectReference r = dr[PdfNames.Font] as PdfCosIndirectReference;
						if(r != null)
						{
							fonts = UncheckSolution(r, m_SecurityHandler, true, @"	
") as PdfCosDictionary;

							if(fonts != null)
							{
								dr[PdfNames.Font] = fonts;
							}
						}
					}

					if(fonts != null)
					{
						CloseDatabase(fonts, false, true);
					}
				}
			}
		}
		/// <summary>
		/// Only an indirect Info entry is resolved, and it must resolve to a container; with a
		/// direct Info dictionary m_PdfInfo stays null.
		/// </summary>
		internal void ListClient()
		{
			PdfCosIndirectReference infoRef = m_CosDictList[0][PdfNames.Info] as PdfCosIndirectReference;

			if(infoRef != null)
			{
				m_PdfInfo = UncheckSolution(infoRef, m_SecurityHandler, true, @"	
") as PdfCosDictionaryContainer;
			}
		}
		/// <summary>
		/// Makes two passes over the page tree from the catalog's Pages. The first links kids to
		/// their parents and may collect pages, then the list is cleared so only the second,
		/// complete DeleteMenu pass decides which leaves are collected and in what order.
		/// </summary>
		internal void ResolveTeltanex()
		{
			PdfCosDictionary pages = m_Catalog[PdfNames.Pages] as PdfCosDictionary;

			ProcessDockingPane(pages);

			m_CosDictContainerList.Clear();

			DeleteMenu(pages);
		}
		/// <summary>
		/// Resolves the catalog's Pages reference. A plain dictionary is wrapped in a container
		/// carrying the reference's object number, and an existing container is used as is; the
		/// result replaces the reference in the catalog. An indirect Count is resolved in place.
		/// Must run before LoadPartition, CloneRegistry or DetachCondition, since they bound-check
		/// against m_SectionCount.
		/// </summary>
		internal PdfCosDictionary CleanDialog()
		{
			PdfCosIndirectReference pagesRef = m_Catalog[PdfNames.Pages] as PdfCosIndirectReference;
			// Only an indirect Pages entry is accepted; a direct one is rejected as invalid data.
			if(pagesRef == null)
				throw new PdfInvalidDataException(@"
");
			PdfCosDictionaryContainer pages = null;

			PdfCosObject pagesObj = UncheckSolution(pagesRef, m_SecurityHandler, true, @"
			");
			// A missing object, or anything other than a dictionary or container, is treated as
			// invalid data.
			if(pagesObj == null || (pagesObj.Type != PdfCosObjectType.Dictionary && pagesObj.Type != PdfCosObjectType.Cos))
				throw new PdfInvalidDataException(@"

");
			if(pagesObj.Type == PdfCosObjectType.Dictionary)
			{
				pages = new PdfCosDictionaryContainer(pagesObj as PdfCosDictionary);
				pages.RebuildImage = pagesRef.ObjectNumber;
				pages.OriginalObjectNumber = pagesRef.ObjectNumber;
			}
			else
			{
				pages = pagesObj as PdfCosDictionaryContainer;
			}

			m_Catalog[PdfNames.Pages] = pages;

			if(pages[PdfNames.Count] != null && pages[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
			{
				PdfCosObject pagesCount = UncheckSolution(pages[PdfNames.Count] as PdfCosIndirectReference, m_SecurityHandler, true, @"
		
");
				pages[PdfNames.Count] = pagesCount;
			}

			//set top most parent pages dictionary indexes
			m_SectionCount = pages.ConnectFile(@"	
", 0);

			return pages;
		}

		//a dictionary with kids is marked as processed, it must not be processed more than once,
		// and processing it again might be cyclic and cause stack overflow.
		private void ProcessDockingPane(PdfCosDictionary node)
		{
			// A node that already carries the marker key has been visited in this pass, so it
			// returns at once and a cyclic Kids chain cannot recurse forever.
			if(node[@"
"] != null)
				return;
			//mark dictionary as processed (marked dict will not be processed again)
			node[@"
"] = PdfCosNull.BuildPlugin;

			PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
			if(kids == null)
			{
				PdfCosIndirectReference r = node[PdfNames.Kids] as PdfCosIndirectReference;
				if(r != null)
				{
					kids = UncheckSolution(r, m_SecurityHandler, true, @"		
") as PdfCosArray;
				}
			}

			//page count kept by this page tree node
			int count = node.ConnectFile(@"	
", 0);

			// A node without Kids, or whose Kids fail to resolve, contributes nothing to the list
			// in this pass.
			if(kids != null)
			{
				// Compares the Kids length with the node's count. When they differ, the kids are
				// resolved and walked recursively as subtrees. When they match, every kid is taken
				// as a page and collected directly. For example, a node with Count 3 and three
				// kids collects three pages, while a node with Count 10 and two kids recurses into
				// both.
				if(kids.Length != count)
				{
					for(int i = 0; i < kids.Length; i++)
					{
						PdfCosIndirectReference r = kids[i] as PdfCosIndirectReference;
						if(r != null)
						{
							PdfCosDictionary kid = UncheckSolution(r, m_SecurityHandler, true, @"
   ") as PdfCosDictionary;

							if(kid != null)
							{
								// The kid's Parent becomes the resolved node object rather than a
								// reference, which the inheritance walks in DisposeFile,
								// ExtractOptions and QuoteWindow rely on.
								kid[PdfNames.Parent] = node;
								kids[i] = kid;
								ProcessDockingPane(kid);
							}
						}
					}

					kids.DeleteAddin = false;
				}
				else
				{
					for(int i = 0; i < kids.Length; i++)
					{
						// In the matching-count branch only kids that are already dictionaries are
						// collected; indirect references are skipped, not resolved.
						PdfCosDictionary kid = kids[i] as PdfCosDictionary;
						if(kid != null)
						{
							kid[PdfNames.Parent] = node;

							// A plain dictionary kid is wrapped in a new container for the list,
							// but the Kids array keeps the original dictionary.
							var dc = kid as PdfCosDictionaryContainer;
							if(dc == null)
								dc = new PdfCosDictionaryContainer(kid);

							m_CosDictContainerList.Add(dc);
						}
					}
				}
			}

			node.LoadConnection(@"
");
			node.DeleteAddin = false;
		}
		/// <summary>
		/// Walks the page tree depth first. It resolves Kids and Parent, drops kids that cannot be
		/// resolved, and wraps each leaf in a container that is collected into
		/// m_CosDictContainerList, with its original object number recorded in m_ProcessedObjects.
		/// Leaves are collected in document order.
		/// </summary>
		internal void DeleteMenu(PdfCosDictionary node)
		{
			if(node[@"
"] != null)
				return;

			// Set only when a leaf was swapped into its parent's Kids, and stored in DeleteAddin
			// at the end.
			bool removedChildItem = false;

			node[@"
"] = PdfCosNull.BuildPlugin;

			PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
			if(kids == null)
			{
				PdfCosIndirectReference r = node[PdfNames.Kids] as PdfCosIndirectReference;
				if(r != null)
				{
					kids = UncheckSolution(r, m_SecurityHandler, true, @"
") as PdfCosArray;
				}
			}

			PdfCosIndirectReference parentRef = node[PdfNames.Parent] as PdfCosIndirectReference;
			if(parentRef != null)
			{
				// Parent is replaced by the resolved object so the ancestor walk below and the
				// leaf branch can read it as a dictionary.
				node[PdfNames.Parent] = UncheckSolution(parentRef, m_SecurityHandler, true, @"

");
			}

			if(kids != null)
			{
				for(int i = 0; i < kids.Length; i++)
				{
					PdfCosDictionary kid = kids[i] as PdfCosDictionary;
					if(kid == null)
					{
						PdfCosIndirectReference r = kids[i] as PdfCosIndirectReference;
						if(r != null)
						{
							kid = UncheckSolution(r, m_SecurityHandler, true, @"		
") as PdfCosDictionary;
						}
					}

					if(kid != null)
					{
						kids[i] = kid;
						DeleteMenu(kid);
					}
					else
					{
						//remove null kid
						kids.RemoveAt(i);
						// Steps back so the element that moved into slot i after RemoveAt is not
						// skipped.
						--i;

						//decrease the count of the kid's ancestors
						PdfCosDictionary d = node;
						while(d != null)
						{
							int count = d.ConnectFile(PdfNames.Count, 0);
							// A count already at 0, or absent (read with default 0), is left
							// unchanged, so it never goes negative.
							if(count != 0)
							{
								--count;
								d[PdfNames.Count] = new PdfCosNumber(count);
							}

							PdfCosDictionary parent = d[PdfNames.Parent] as PdfCosDictionary;
							if(parent == null)
							{
								// The ancestor chain may still hold Parent as a reference; it is
								// resolved here only to keep climbing and is not written back.
								PdfCosIndirectReference r = d[PdfNames.Parent] as PdfCosIndirectReference;
								if(r != null)
								{
									parent = UncheckSolution(r, m_SecurityHandler, true, @"	
") as PdfCosDictionary;
								}
							}

							d = parent;
						}
					}
				}

				kids.DeleteAddin = false;
			}
			else
			{
				// No Kids means the node is treated as a page leaf.
				PdfCosDictionaryContainer pageContainer = node as PdfCosDictionaryContainer;

				if(pageContainer == null)
				{
					pageContainer = new PdfCosDictionaryContainer(node);

					// The swap into the parent's Kids happens only when the resolved Parent is
					// already a container; with a plain dictionary parent the Kids array keeps the
					// unwrapped node.
					PdfCosDictionaryContainer parentPageTreeNodeContainer = pageContainer[PdfNames.Parent]
						as PdfCosDictionaryContainer;
					if(parentPageTreeNodeContainer != null)
					{
						PdfCosArray parentKids = parentPageTreeNodeContainer[PdfNames.Kids] as PdfCosArray;
						if(parentKids != null)
						{
							// Locates the node in the parent's Kids; -1 means it is not there, and
							// then nothing is replaced.
							int localIndex = parentKids.IndexOf(node);
							if(localIndex != -1)
							{
								parentKids[localIndex] = pageContainer;
								pageContainer.LoadConnection(@"
");

								removedChildItem = true;
							}
						}
					}
				}

				m_CosDictContainerList.Add(pageContainer);
				if(pageContainer != null)
				{
					// OriginalObjectNumber is read from the container; for a freshly wrapped plain
					// dictionary it is whatever the new container starts with.
					m_ProcessedObjects.Add(pageContainer.OriginalObjectNumber);
				}
			}

			node.LoadConnection(@"
");
			node.DeleteAddin = removedChildItem;
		}
		/// <summary>
		/// Starts the traversal at the catalog's Pages entry, which must already be a resolved
		/// dictionary, as CleanDialog leaves it.
		/// </summary>
		internal void GeneratePackage() //add handled object number to processed list
		{
			PdfCosDictionary pages = m_Catalog[PdfNames.Pages] as PdfCosDictionary;

			GeneratePackage(pages);
		}
		/// <summary>
		/// Same traversal as DeleteMenu, but without removing kids or collecting containers; each
		/// leaf only adds its OriginalObjectNumber to m_ProcessedObjects. Leaves must already be
		/// containers, as DeleteMenu leaves them, or the cast yields null and the property access
		/// throws.
		/// </summary>
		private void GeneratePackage(PdfCosDictionary node)
		{
			if(node[@"
"] != null)
				return;

			node[@"
"] = PdfCosNull.BuildPlugin;

			// Kids may be direct or indirect; unresolvable kids are skipped, not removed.
			PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
			if(kids == null)
			{
				PdfCosIndirectReference r = node[PdfNames.Kids] as PdfCosIndirectReference;
				if(r != null)
				{
					kids = UncheckSolution(r, m_SecurityHandler, true, @"
") as PdfCosArray;
				}
			}

			if(kids != null)
			{
				for(int i = 0; i < kids.Length; i++)
				{
					PdfCosDictionary kid = kids[i] as PdfCosDictionary;
					if(kid == null)
					{
						PdfCosIndirectReference r = kids[i] as PdfCosIndirectReference;
						if(r != null)
						{
							kid = UncheckSolution(r, m_SecurityHandler, true, @"		
") as PdfCosDictionary;
						}
					}

					if(kid != null)
					{
						kids[i] = kid;
						GeneratePackage(kid);
					}
				}

				kids.DeleteAddin = false;
			}
			else
			{
				m_ProcessedObjects.Add((node as PdfCosDictionaryContainer).OriginalObjectNumber);
			}

			node.LoadConnection(@"
");
			node.DeleteAddin = false;
		}
		/// <summary>
		/// Eagerly loads every table entry not yet cached. In-use entries are parsed at their
		/// offset. Object streams unpack all their members through OpenTextFile. Free entries
		/// become the null object. A stream whose data was not read and whose Length is indirect
		/// gets its data loaded here, and a stream with a direct Length is left as the parser
		/// returned it.
		/// </summary>
		internal void AddVector()
		{
			for(int i = 0; i < m_Entries.Length; i++ )
			{
				if(m_Entries[i] != null)
				{
					if(m_Entries[i].ReferencedObject == null)
					{
						switch(m_Entries[i].Type)
						{
						case 'n':

							mPdfReader.Seek(m_Entries[i].Offset, SeekOrigin.Begin);
							// The stream position was just set explicitly because the shared
							// reader may have been moved by an earlier resolution.
							m_Entries[i].ReferencedObject = m_PdfScanner.ReplaceMenuItem(m_Buffer, true, @"	");

							PdfCosStream stream = m_Entries[i].ReferencedObject as PdfCosStream;

							// CloseFunction is used as the file offset of the stream data; 0 or
							// less means there is no data to read.
							if(stream != null && stream.CloseFunction > 0 &&
								stream.InternalStream == null)
							{
								PdfCosIndirectReference lengthRef = stream[PdfNames.Length] as PdfCosIndirectReference;
								if(lengthRef != null)
								{
									PdfCosNumber length = UncheckSolution(lengthRef, m_SecurityHandler, true, @"
") as PdfCosNumber;

									// When Length does not resolve to a number, the size is
									// estimated from Width * Height * 3; for example 100 x 50
									// gives 15000 bytes.
									if(length == null)
									{
										int width = stream.ConnectFile(PdfNames.Width, 0);
										int height = stream.ConnectFile(PdfNames.Height, 0);
										length = new PdfCosNumber(width * height * 3);
									}

									long p = mPdfReader.Seek(stream.CloseFunction, SeekOrigin.Begin);
									int l = (int)length.Value;

									stream.InternalStream = m_PdfScanner.PublishDatabase(l,
										(int)stream.RebuildImage, (int)stream.SequenceNumber,
										m_SecurityHandler, m_Buffer);
								}
							}

							break;
						case 'o':

							// For compressed entries Offset holds the object number of the
							// containing object stream, with generation 0.
							PdfCosIndirectReference osRef =
								new PdfCosIndirectReference((int)m_Entries[i].Offset, 0);

							PdfCosStream objStream = UncheckSolution(osRef, m_SecurityHandler, true, @"

") as PdfCosStream;

							if(objStream != null)
							{
								OpenTextFile(objStream, i);
							}

							break;
						case 'f':

							m_Entries[i].ReferencedObject = PdfCosNull.BuildPlugin;

							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Same eager pass as AddVector, but in-use streams whose data is missing or empty are
		/// gathered by object number and repaired together by RegisterMethod, using neighbouring
		/// object offsets instead of trusting Length. Object streams are loaded when their Length
		/// is indirect and resolves, then unpacked; object streams that still have no data are
		/// skipped.
		/// </summary>
		internal void FormatOutline()
		{
			Dictionary<int, PdfCosStream>  streams =
				new Dictionary<int, PdfCosStream>();

			for(int i = 0; i < m_Entries.Length; i++ )
			{
				if(m_Entries[i] != null)
				{
					if(m_Entries[i].ReferencedObject == null)
					{
						switch(m_Entries[i].Type)
						{
						case 'n':

							long p = mPdfReader.Seek(m_Entries[i].Offset, SeekOrigin.Begin);
							m_Entries[i].ReferencedObject = m_PdfScanner.ReplaceMenuItem(m_Buffer, true, @"	");

							PdfCosStream stream = m_Entries[i].ReferencedObject as PdfCosStream;
							if(stream == null)
							{
								// Inside the switch, continue moves the outer for loop to the next
								// entry, skipping the pending-stream registration.
								continue;
							}

							// Streams with no data offset, or whose data is already loaded and
							// non-empty, need no repair.
							if(stream.CloseFunction <= 0 || (stream.InternalStream != null &&
								stream.InternalStream.Length != 0))
							{
								continue;
							}

							streams[(int)i] = stream;

							break;
						case 'o':

							PdfCosIndirectReference osRef =
								new PdfCosIndirectReference((int)m_Entries[i].Offset, 0);

							PdfCosStream objStream = UncheckSolution(osRef, m_SecurityHandler, true, @"

") as PdfCosStream;

							if(objStream == null)
							{
								continue;
							}

							if(objStream.InternalStream == null)
							{
								PdfCosIndirectReference lengthRef = objStream[PdfNames.Length] as PdfCosIndirectReference;
								
								if(lengthRef != null)
								{
									PdfCosNumber length = UncheckSolution(lengthRef, m_SecurityHandler, true, @"
") as PdfCosNumber;

									if(length != null)
									{
										mPdfReader.Seek(objStream.CloseFunction, SeekOrigin.Begin);
										int l = (int)length.Value;

										objStream.InternalStream = m_PdfScanner.PublishDatabase(l,
											(int)objStream.RebuildImage, (int)objStream.SequenceNumber, m_SecurityHandler, m_Buffer);

										// An object stream loaded here no longer needs repair, so
										// it is dropped from the pending set, looked up by its
										// original object number.
										streams.Remove((int)objStream.OriginalObjectNumber);
									}
								}
							}

							if(objStream.InternalStream == null)
							{
								continue;
							}

							OpenTextFile(objStream, i);

							break;
						case 'f':

							m_Entries[i].ReferencedObject = PdfCosNull.BuildPlugin;

							break;
						}
					}
				}
			}

			if(streams.Count > 0)
			{
				RegisterMethod(streams);
			}
		}

		/// <summary>
		/// Repairs streams whose Length is missing, zero or suspect. The real data size is bounded
		/// by the next higher object offset in the file, or by the end of the file. When the gap is
		/// much larger than the declared length, the gap wins and the data is trimmed back to the
		/// last end pattern. Streams that cannot be sized become empty block streams.
		/// </summary>
		private void RegisterMethod(Dictionary<int, PdfCosStream> pendingStreams)
		{
			// Sorted copy of all entry offsets, used to find the object that follows each stream.
			long[] offsets = NavigateView();

			foreach(KeyValuePair<int, PdfCosStream> kvp in pendingStreams)
			{
				PdfCosStream s = kvp.Value;
			
				// The string compared below decides whether a missing length alone is enough to
				// treat the data as repairable.
				string t = s.CloneRegistry(@"
___", "");
				PdfCosNumber lengthNumber = null;
			
				PdfCosIndirectReference lengthReference = s[PdfNames.Length] as PdfCosIndirectReference;
				if(lengthReference != null)
				{
					lengthNumber = UncheckSolution(lengthReference, m_SecurityHandler, true, @"	


		
") as PdfCosNumber;
				}
				else
				{
					lengthNumber = s[PdfNames.Length] as PdfCosNumber;
				}

				// An unresolvable or absent Length is treated as 0, which forces the gap
				// measurement below.
				if(lengthNumber == null)
				{
					lengthNumber = new PdfCosNumber(0);
				}

				bool lengthInvalid = false;

				long p = mPdfReader.Seek(s.CloseFunction, SeekOrigin.Begin);
				int streamDataLength = (int)lengthNumber.Value;
				int seekedDataLength = 0;

				long offset = m_Entries[kvp.Key].Offset;
				// Array.IndexOf finds the first copy of the stream's own offset in the sorted
				// array, and the loop then skips duplicates, so index lands on the next larger
				// offset. Slots of every type contribute their Offset and null slots contribute 0,
				// so all of them take part in the ordering.
				int index = Array.IndexOf<long>(offsets, offset);
				if(index != -1)
				{
					for(; index < offsets.Length && offsets[index] == offset; index++);

					// No larger offset means the stream is the last object, and the file length
					// bounds its data.
					if(index == offsets.Length)
					{
						seekedDataLength = (int)(m_PdfScanner.CloneStore.Length - s.CloseFunction);
					}
					else
					{
						seekedDataLength = (int)(offsets[index] - s.CloseFunction);
					}
					// With a declared length of 0 the measured gap becomes the length, and the
					// length is flagged as untrusted.
					if(streamDataLength == 0)
					{
						streamDataLength = seekedDataLength;
						lengthInvalid = true;
					}
				}

				bool repariableData = t != @"
		" && lengthInvalid;

				//the stream length is a hint, the stream data ends at the next object in the file or at the end of the file
				if(streamDataLength > 0)
				{
					// The gap covers the data plus the end keyword, so the keyword length is
					// removed from it.
					seekedDataLength -= PdfConstants.EndStreamKeyword.Length;

					// Up to 8 bytes of slack are tolerated for line endings. For example, a
					// declared length of 100 with a measured gap of 460 exceeds 108, so the gap
					// replaces the declared length and the data is trimmed later.
					if(seekedDataLength > streamDataLength + 8)
					{
						repariableData = true;
						streamDataLength = seekedDataLength;
					}

					// Only a gap of exactly 0 gives an empty stream; a negative gap still reads
					// with the declared length.
					if(seekedDataLength != 0)
					{
						if(repariableData)
						{
							// The data is read with a fresh Memory handler, so it arrives
							// undecrypted and can be scanned for the byte pattern before
							// decryption.
							s.InternalStream = m_PdfScanner.PublishDatabase(streamDataLength, (int)s.RebuildImage,
								(int)s.SequenceNumber, new Memory(), m_Buffer);

							byte[] nearEndStream = new byte[]
							{(byte)101, (byte)110, (byte)100, (byte)115, (byte)116, (byte)114, (byte)101, (byte)97, (byte)109};
							byte[] buffer = new byte[nearEndStream.Length];

							if(s.InternalStream.Length > nearEndStream.Length)
							{
								// Scans backwards from the last possible start down to position 1;
								// position 0 is never tested.
								long i = s.InternalStream.Length - nearEndStream.Length;

								for(; i > 0; i--)
								{
									s.InternalStream.Position = i;
									s.InternalStream.Read(buffer, 0, buffer.Length);

									if(ActionQueue.SortTeltanex(nearEndStream, 0, buffer, 0, nearEndStream.Length))
									{
										break;
									}
								}
							
								// Found at i > 0: the data is cut right before the pattern. Not
								// found: data of 21 bytes or less is cleared, and longer data is
								// kept whole.
								if(i > 0)
								{
									s.InternalStream.SetLength(i);
								}
								else if(s.InternalStream.Length <= 21)
								{
									s.InternalStream.SetLength(0);
								}
							}
							else
							{
								s.InternalStream.SetLength(0);
							}

							// Decryption runs only after trimming and only when a real handler is
							// installed, so pattern matching worked on the raw bytes.
							if(s.InternalStream.Length > 0 && !(m_SecurityHandler is Memory))
							{
								s.InternalStream = m_SecurityHandler.DeleteMenu(s.InternalStream,
									(int)s.RebuildImage, (int)s.SequenceNumber) as MivaFen.Core.PdfStream;
							}
						}
						else
						{
							// A trusted length, or one derived from the gap, is read normally
							// through the installed handler.
							s.InternalStream = m_PdfScanner.PublishDatabase(streamDataLength, (int)s.RebuildImage,
								(int)s.SequenceNumber, m_SecurityHandler, m_Buffer);
						}
					}
					else
					{
						s.InternalStream = new PdfBlockStream();
					}
				}
				else
				{
					s.InternalStream = new PdfBlockStream();
				}
			}
		}
		/// <summary>
		/// Offsets of all slots, sorted ascending; empty slots contribute 0, so the array length
		/// always equals m_Entries.Length.
		/// </summary>
		private long[] NavigateView()
		{
			long[] result = new long[m_Entries.Length];

			for(int i = 0; i < m_Entries.Length; ++i)
			{
				if(m_Entries[i] != null)
				{
					result[i] = m_Entries[i].Offset;
				}
			}

			Array.Sort(result);

			return result;
		}
		/// <summary>
		/// Looks the key up in the catalog and, if it is absent there, in the Names dictionary,
		/// which is resolved and written back. An indirect value is resolved and stored back into
		/// whichever dictionary held it, and container, dictionary or array values then have all
		/// nested references resolved without detaching.
		/// </summary>
		internal void PrintMenu(string key)
		{
			PdfCosDictionary names = m_Catalog;
			PdfCosObject node = names[key];

			if(node == null)
			{
				PdfCosDictionary namesDict = names[PdfNames.Names] as PdfCosDictionary;
				if(namesDict == null)
				{
					PdfCosIndirectReference r = m_Catalog[PdfNames.Names] as PdfCosIndirectReference;
					if(r != null)
					{
						namesDict = UncheckSolution(r, m_SecurityHandler, true, @"	
") as PdfCosDictionary;

						if(namesDict != null)
						{
							m_Catalog[PdfNames.Names] = namesDict;
						}
					}
				}

				if(namesDict != null)
				{
					// From here on names points at the Names dictionary, so the write-back below
					// goes there and not into the catalog.
					names = namesDict;
					node = names[key];
				}
			}

			if(node != null)
			{
				if(node.Type == PdfCosObjectType.IndirectReference)
				{
					node = UncheckSolution(node as PdfCosIndirectReference, m_SecurityHandler, true, @"	
");
				}
			}

			if(node != null)
			{
				names[key] = node;

				if(node.Type == PdfCosObjectType.Cos || node.Type == PdfCosObjectType.Dictionary ||
					node.Type == PdfCosObjectType.Array)
					CloseDatabase(node, false, true);
			}
		}
		/// <summary>
		/// Walks the page tree first so page nodes are linked to their parents and marked. Outlines
		/// are then resolved and every reachable reference is resolved with detach, which zeroes
		/// RebuildImage and sets DeleteAddin on every container reached. Page and page tree
		/// references stay unresolved, so the outline walk does not pull in the page tree. Returns
		/// null when there are no outlines.
		/// </summary>
		internal PdfCosDictionary InsertBookmark()
		{
			ProcessDockingPane(m_Catalog[PdfNames.Pages] as PdfCosDictionary);

			PdfCosDictionary outlines = m_Catalog[PdfNames.Outlines] as PdfCosDictionary;
			// The resolved outline root is returned but is not written back into the catalog.
			if(outlines == null)
			{
				PdfCosIndirectReference r = m_Catalog[PdfNames.Outlines] as PdfCosIndirectReference;
				if(r != null)
				{
					outlines = UncheckSolution(r, m_SecurityHandler, true, @"
") as PdfCosDictionary;
				}
			}

			if(outlines != null)
			{
				CloseDatabase(outlines, true, true);
			}

			return outlines;
		}
		/// <summary>
		/// Resolves the Names dictionary, writing it back to the catalog, then its JavaScript name
		/// tree, which is written back into Names and fully resolved with detach.
		/// </summary>
		internal void ClearTemplate()
		{
			PdfCosDictionary names = m_Catalog[PdfNames.Names] as PdfCosDictionary;
			if(names == null)
			{
				PdfCosIndirectReference r = m_Catalog[PdfNames.Names] as PdfCosIndirectReference;
				if(r != null)
				{
					names = UncheckSolution(r, m_SecurityHandler, true, @"	
") as PdfCosDictionary;

					if(names != null)
					{
						m_Catalog[PdfNames.Names] = names;
					}
				}
			}

			if(names != null)
			{
				PdfCosDictionary javaScriptTree = names[PdfNames.JavaScript] as PdfCosDictionary;
				if(javaScriptTree == null)
				{
					PdfCosIndirectReference r = names[PdfNames.JavaScript] as PdfCosIndirectReference;
					if(r != null)
					{
						javaScriptTree = UncheckSolution(r, m_SecurityHandler, true, @"
		") as PdfCosDictionary;
					}
				}

				if(javaScriptTree != null)
				{
					names[PdfNames.JavaScript] = javaScriptTree;

					CloseDatabase(javaScriptTree, true, true);
				}
			}
		}
		/// <summary>
		/// Same resolution chain for the EmbeddedFiles name tree. loadStreams is passed through so
		/// callers can resolve the file tree without reading embedded stream data.
		/// </summary>
		internal void AttachPage(bool loadStreams)
		{
			PdfCosDictionary names = m_Catalog[PdfNames.Names] as PdfCosDictionary;
			if(names == null)
			{
				PdfCosIndirectReference r = m_Catalog[PdfNames.Names] as PdfCosIndirectReference;
				if(r != null)
				{
					names = UncheckSolution(r, m_SecurityHandler, true, @"	
") as PdfCosDictionary;

					if(names != null)
					{
						m_Catalog[PdfNames.Names] = names;
					}
				}
			}

			if(names != null)
			{
				PdfCosDictionary files = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
				if(files == null)
				{
					PdfCosIndirectReference r = names[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
					if(r != null)
					{
						files = UncheckSolution(r, m_SecurityHandler, true, @"

") as PdfCosDictionary;
					}
				}

				if(files != null)
				{
					names[PdfNames.EmbeddedFiles] = files;

					CloseDatabase(files, true, loadStreams);
				}
			}
		}
		/// <summary>
		/// Same resolution chain for the Dests name tree, with stream data loaded.
		/// </summary>
		internal void CloneClient()
		{
			PdfCosDictionary names = m_Catalog[PdfNames.Names] as PdfCosDictionary;
			if(names == null)
			{
				PdfCosIndirectReference r = m_Catalog[PdfNames.Names] as PdfCosIndirectReference;
				if(r != null)
				{
					names = UncheckSolution(r, m_SecurityHandler, true, @"	
") as PdfCosDictionary;

					if(names != null)
					{
						m_Catalog[PdfNames.Names] = names;
					}
				}
			}

			if(names != null)
			{
				PdfCosDictionary dests = names[PdfNames.Dests] as PdfCosDictionary;
				if(dests == null)
				{
					PdfCosIndirectReference r = names[PdfNames.Dests] as PdfCosIndirectReference;
					if(r != null)
					{
						dests = UncheckSolution(r, m_SecurityHandler, true, @"
	") as PdfCosDictionary;
					}
				}

				if(dests != null)
				{
					names[PdfNames.Dests] = dests;

					CloseDatabase(dests, true, true);
				}
			}
		}

		/// <summary>
		/// Returns PDF page by zero-based index.
		/// </summary>
		internal PdfCosDictionary LoadPartition(int index, bool loadAnnotations, bool loadContents)
		{
			// m_SectionCount is set by CleanDialog; before that, every index is rejected.
			if(index < 0 || index >= m_SectionCount)
				throw new ArgumentOutOfRangeException(@"		
");

			// CloneRegistry returns the node from the tree itself, not a copy, so every
			// replacement below changes the shared page object.
			PdfCosDictionary newPage = CloneRegistry(index);

			// Keys is taken as an array, as CloseDatabase shows, so replacing values inside the
			// loop does not disturb the iteration.
			foreach(string key in newPage.Keys)
			{
				if(key == @"
 ")
				{
					if(loadAnnotations)
					{
						// Annotations are resolved deeply in place, without detaching.
						CloseDatabase(newPage[PdfNames.Annots], false, true);
					}
				}
				else if(key == @"
	")
				{
					if(loadContents)
					{
						PdfCosObject contents =
							newPage[PdfNames.Contents];

						if(contents.Type == PdfCosObjectType.IndirectReference)
						{
							PdfCosIndirectReference r = contents as PdfCosIndirectReference;
							long objectNumber = r.ObjectNumber;
							contents = UncheckSolution(r, m_SecurityHandler, true, @"
");

							// When the contents resolve to a stream container, the cached entry is
							// cleared so the stream is read again on its next lookup, and Contents
							// is replaced by a one-element array holding the original reference.
							if(contents.Type == PdfCosObjectType.Cos)
							{
								m_Entries[objectNumber].ReferencedObject = null;

								PdfCosArray contentsArray = new PdfCosArray();
								contentsArray.Add(r);
								newPage[PdfNames.Contents] = contentsArray;
							}
							else if(contents.Type == PdfCosObjectType.Array)
							{
								// For an array of streams, the cache entry of the array object is
								// cleared and the resolved array becomes the page's Contents.
								m_Entries[objectNumber].ReferencedObject = null;

								newPage[PdfNames.Contents] = contents;
							}
						}
					}
				}
				else if(key == @"
 ")
				{
					PdfCosObject resources = newPage[PdfNames.Resources];

					if(resources.Type == PdfCosObjectType.IndirectReference)
					{
						
						resources = UncheckSolution(resources as PdfCosIndirectReference,
							m_SecurityHandler, true, @"
");
						
					}

					// A resource reference that does not resolve leaves the page without Resources
					// handling; continue moves on to the next key.
					if(resources == null)
						continue;

					newPage[PdfNames.Resources] = resources;

					PdfCosDictionary resourcesDictionary = resources as PdfCosDictionary;

					// Each resource category is resolved one level only; the entries inside Font,
					// XObject and the others stay references.
					PdfCosIndirectReference existing = resourcesDictionary[PdfNames.Font] as PdfCosIndirectReference;
					if(existing != null)
					{
						resourcesDictionary[PdfNames.Font] = UncheckSolution(existing, m_SecurityHandler, true, @"

			");
					}

					existing = resourcesDictionary[PdfNames.XObject] as PdfCosIndirectReference;
					if(existing != null)
					{
						resourcesDictionary[PdfNames.XObject] = UncheckSolution(existing, m_SecurityHandler, true, @"

			");
					}

					existing = resourcesDictionary[PdfNames.ColorSpace] as PdfCosIndirectReference;
					if(existing != null)
					{
						resourcesDictionary[PdfNames.ColorSpace] = UncheckSolution(existing, m_SecurityHandler, true, @"

			");
					}

					existing = resourcesDictionary[PdfNames.Pattern] as PdfCosIndirectReference;
					if(existing != null)
					{
						resourcesDictionary[PdfNames.Pattern] = UncheckSolution(existing, m_SecurityHandler, true, @"

			");
					}

					existing = resourcesDictionary[PdfNames.Shading] as PdfCosIndirectReference;
					if(existing != null)
					{
						resourcesDictionary[PdfNames.Shading] = UncheckSolution(existing, m_SecurityHandler, true, @"
			");
					}

					existing = resourcesDictionary[PdfNames.Properties] as PdfCosIndirectReference;
					if(existing != null)
					{
						resourcesDictionary[PdfNames.Properties] = UncheckSolution(existing, m_SecurityHandler, true, @"
		");
					}

					resourcesDictionary.DeleteAddin = false;
				}
				else if(key == @"
 ")
				{
					CloseDatabase(newPage[PdfNames.Group], false, true);
				}
				else
				{
					// Any other key gets a single-level resolution, and nested values are left
					// untouched.
					PdfCosObject localicity = newPage[key];
					if(localicity.Type == PdfCosObjectType.IndirectReference)
					{
						localicity = UncheckSolution(localicity as
							PdfCosIndirectReference, m_SecurityHandler, true, @"

");
						newPage[key] = localicity;
					}
				}
			}
			
			newPage.DeleteAddin = false;

			return newPage;
		}

		#region for pdf flattener
		/// <summary>
		/// Prepares pages for flattening. Inherited resources, page boxes and Rotate are copied
		/// onto each page. When clone is true, each page is a deep copy with references resolved
		/// and detached. With clone true and shareEntries false, the object table is swapped for a
		/// copy during the call, so objects cached while resolving go into the copy, and the
		/// original table is restored before returning.
		/// </summary>
		internal PdfCosDictionary[] ShowDockingPane(int[] pageIndexes, bool clone, bool shareEntries)
		{
			PdfXrefEntry[] previouseEntries = m_Entries;
			if(clone)
			{
				if(!shareEntries)
				{
					PdfXrefEntry[] newEntries = new PdfXrefEntry[m_Entries.Length];
					for(int i = 0; i < newEntries.Length; ++i)
					{
						if(m_Entries[i] != null)
						{
							newEntries[i] = new PdfXrefEntry(m_Entries[i]);
						}
					}
					m_Entries = newEntries;
				}
			}

			PdfCosDictionary[] pages = new PdfCosDictionary[pageIndexes.Length];

			for(int i = 0; i < pageIndexes.Length; i++)
			{
				PdfCosDictionary page = null;

				// Pages collected by ResolveTeltanex are reused when the index is within that
				// list; otherwise the page is located by index, which throws outside 0 to
				// m_SectionCount - 1.
				if(pageIndexes[i] < m_CosDictContainerList.Count)
				{
					page = m_CosDictContainerList[pageIndexes[i]];
				}
				if(page == null)
				{
					page = CloneRegistry(pageIndexes[i]);
				}

				// Resources are merged before cloning, so the copy carries the inherited resources
				// too.
				QuoteWindow(page);

				if(clone)
				{
					// The page must be a container here, which collected pages are; the copy gets
					// the original object number back after AttachEditor.
					long objectNumber =
					(page as PdfCosDictionaryContainer).OriginalObjectNumber;
					page = DeploymentInvoker.AttachEditor(page);
					(page as PdfCosDictionaryContainer).OriginalObjectNumber = objectNumber;

					CloseDatabase(page, true, true);

					PdfCosArray annots = page[PdfNames.Annots] as PdfCosArray;
					if(annots != null)
					{
						// Annots gets a fresh array holding the same items, so changes to the
						// copy's list do not reach the array shared with the source page.
						PdfCosArray arr = new PdfCosArray();
						for(int j = 0; j < annots.Length; ++j)
						{
							arr.Add(annots[j]);
						}
						page[PdfNames.Annots] = arr;
					}
				}

				// Boxes and rotation are inherited after cloning, so a cloned page holds its own
				// copies of these entries.
				DisposeFile(page, PdfNames.MediaBox);
				DisposeFile(page, PdfNames.CropBox);
				DisposeFile(page, PdfNames.TrimBox);
				DisposeFile(page, PdfNames.BleedBox);
				DisposeFile(page, PdfNames.ArtBox);

				ExtractOptions(page);

				pages[i] = page;
			}

			m_Entries = previouseEntries;

			return pages;
		}
		/// <summary>
		/// Fills a missing page box from the nearest ancestor that has it as an array. Exactly one
		/// of the two walks runs: the first when Parent is a reference and the second when Parent
		/// is a resolved dictionary.
		/// </summary>
		private void DisposeFile(PdfCosDictionary page, PdfCosName key)
		{
			if(page[key] == null)
			{
				PdfCosArray kMediaBox = null;
				if(page[PdfNames.Parent] != null)
				{
					PdfCosIndirectReference ir = page[PdfNames.Parent] as PdfCosIndirectReference;
					// Climbs through Parent references using only objects already cached in the
					// table, and stops at the first empty slot or uncached parent.
					while(ir != null)
					{
						PdfXrefEntry xe = m_Entries[ir.ObjectNumber];
       					if(xe == null)
							break;
						PdfCosDictionary p = xe.ReferencedObject as PdfCosDictionary;
       					if(p == null)
							break;
						kMediaBox = p[key] as PdfCosArray;
						if(kMediaBox != null)
							break;

						ir = p[PdfNames.Parent] as PdfCosIndirectReference;
					}

					// Climbs through resolved Parent dictionaries; the set stops the walk when a
					// node repeats, so a cyclic Parent chain ends.
					HashSet<PdfCosDictionary> loopBreaker = new HashSet<PdfCosDictionary>();
					PdfCosDictionary pageTreeNode = page[PdfNames.Parent] as PdfCosDictionary;
					while(pageTreeNode != null)
					{
						if(loopBreaker.Contains(pageTreeNode))
							break;
						bool whatever = loopBreaker.Add(pageTreeNode);
						kMediaBox = pageTreeNode[key] as PdfCosArray;
						if(kMediaBox == null)
						{
							PdfCosIndirectReference valueRef = pageTreeNode[key] as PdfCosIndirectReference;
							if(valueRef != null)
							{
								PdfXrefEntry xe = m_Entries[valueRef.ObjectNumber];
         						if(xe == null)
									break;
								if(xe.ReferencedObject == null)
								{
									// A value that does not resolve to an array is cached as null
									// and will be read again on the next lookup.
									xe.ReferencedObject =  UncheckSolution(valueRef, m_SecurityHandler, true, @"

") as PdfCosArray;
								}
								kMediaBox = xe.ReferencedObject as PdfCosArray;
							}
						}
						if(kMediaBox != null)
							break;
						pageTreeNode = pageTreeNode[PdfNames.Parent] as PdfCosDictionary;
					}
				}

				if(kMediaBox != null)
				{
					page[key] = kMediaBox;
				}
			}
		}
		/// <summary>
		/// Same inheritance walk as DisposeFile, for Rotate; only a number value is accepted, and
		/// indirect ones are resolved through the table.
		/// </summary>
		private void ExtractOptions(PdfCosDictionary page)
		{
			if(page[PdfNames.Rotate] == null)
			{
				PdfCosNumber kRotate = null;
				if(page[PdfNames.Parent] != null)
				{
					PdfCosIndirectReference ir = page[PdfNames.Parent] as PdfCosIndirectReference;
					while(ir != null)
					{
						PdfXrefEntry xe = m_Entries[ir.ObjectNumber];
       					if(xe == null)
							break;
						PdfCosDictionary p = xe.ReferencedObject as PdfCosDictionary;
       					if(p == null)
							break;
						kRotate = p[PdfNames.Rotate] as PdfCosNumber;
						if(kRotate != null)
							break;

						ir = p[PdfNames.Parent] as PdfCosIndirectReference;
					}

					HashSet<PdfCosDictionary> loopBreaker = new HashSet<PdfCosDictionary>();
					PdfCosDictionary pageTreeNode = page[PdfNames.Parent] as PdfCosDictionary;
					while(pageTreeNode != null)
					{
						if(loopBreaker.Contains(pageTreeNode))
							break;
						bool whatever = loopBreaker.Add(pageTreeNode);
						kRotate = pageTreeNode[PdfNames.Rotate] as PdfCosNumber;
						if(kRotate == null)
						{
							PdfCosIndirectReference valueRef = pageTreeNode[PdfNames.Rotate] as PdfCosIndirectReference;
							if(valueRef != null)
							{
								PdfXrefEntry xe = m_Entries[valueRef.ObjectNumber];
         						if(xe == null)
									break;
								if(xe.ReferencedObject == null)
								{
									xe.ReferencedObject =  UncheckSolution(valueRef, m_SecurityHandler, true, @"

") as PdfCosNumber;
								}
								kRotate = xe.ReferencedObject as PdfCosNumber;
							}
						}
						if(kRotate != null)
							break;
						pageTreeNode = pageTreeNode[PdfNames.Parent] as PdfCosDictionary;
					}
				}

				if(kRotate != null)
				{
					page[PdfNames.Rotate] = kRotate;
				}
			}
		}
		/// <summary>
		/// Builds the page's effective Resources. It first finds the nearest ancestor Resources
		/// dictionary, then the page's own, resolves the indirect categories of both, and merges
		/// the two when they differ. A page without its own Resources takes the inherited one.
		/// </summary>
		private void QuoteWindow(PdfCosDictionary page)
		{
			PdfCosDictionary pageResources = null;

			if(page[PdfNames.Parent] != null)
			{
				PdfCosIndirectReference ir = page[PdfNames.Parent] as PdfCosIndirectReference;
				while(ir != null)
				{
					PdfXrefEntry xe = m_Entries[ir.ObjectNumber];
     				if(xe == null)
						break;
					PdfCosDictionary p = xe.ReferencedObject as PdfCosDictionary;
     				if(p == null)
						break;
					// In the reference walk only an ancestor's direct Resources dictionary counts;
					// an indirect one is not resolved here.
					pageResources = p[PdfNames.Resources] as PdfCosDictionary;
					if(pageResources != null)
						break;

					ir = p[PdfNames.Parent] as PdfCosIndirectReference;
				}

				HashSet<PdfCosDictionary> loopBreaker = new HashSet<PdfCosDictionary>();
				PdfCosDictionary pageTreeNode = page[PdfNames.Parent] as PdfCosDictionary;
				while(pageTreeNode != null)
				{
					if(loopBreaker.Contains(pageTreeNode))
						break;
					bool whatever = loopBreaker.Add(pageTreeNode);
					pageResources = pageTreeNode[PdfNames.Resources] as PdfCosDictionary;
					if(pageResources == null)
					{
						PdfCosIndirectReference valueRef = pageTreeNode[PdfNames.Resources] as PdfCosIndirectReference;
						if(valueRef != null)
						{
							PdfXrefEntry xe = m_Entries[valueRef.ObjectNumber];
     						if(xe != null)
							{
								if(xe.ReferencedObject == null)
								{
									xe.ReferencedObject =  UncheckSolution(valueRef, m_SecurityHandler, true, @"

");
								}
								pageResources = xe.ReferencedObject as PdfCosDictionary;
							}
						}
					}
					if(pageResources != null)
						break;
					pageTreeNode = pageTreeNode[PdfNames.Parent] as PdfCosDictionary;
				}
			}

			PdfCosDictionary newResources = page[PdfNames.Resources] as PdfCosDictionary;
			if(newResources == null)
			{
				PdfCosIndirectReference ir = page[PdfNames.Resources] as PdfCosIndirectReference;
				if(ir != null)
				{
					PdfXrefEntry xe = m_Entries[ir.ObjectNumber];
     				if(xe != null)
					{
						if(xe.ReferencedObject == null)
						{
							xe.ReferencedObject =  UncheckSolution(ir, m_SecurityHandler, true, @"

");
						}
						newResources = xe.ReferencedObject as PdfCosDictionary;
						if(newResources != null)
						{
							// The Type entry is cleared on the cached resources object, which
							// other references to the same object number share.
							newResources[PdfNames.Type] = null;
						}
					}
				}
			}

			// Both dictionaries have their category references replaced in place by the cached
			// objects, so the merge works on resolved values.
			if(newResources != null)
			{
				FreeDatabase(PdfNames.Font, newResources);
				FreeDatabase(PdfNames.XObject, newResources);
				FreeDatabase(PdfNames.ExtGState, newResources);
				FreeDatabase(PdfNames.Shading, newResources);
				FreeDatabase(PdfNames.Pattern, newResources);
				FreeDatabase(PdfNames.Properties, newResources);
				FreeDatabase(PdfNames.ColorSpace, newResources);
			}

			if(pageResources != null)
			{
				FreeDatabase(PdfNames.Font, pageResources);
				FreeDatabase(PdfNames.XObject, pageResources);
				FreeDatabase(PdfNames.ExtGState, pageResources);
				FreeDatabase(PdfNames.Shading, pageResources);
				FreeDatabase(PdfNames.Pattern, pageResources);
				FreeDatabase(PdfNames.Properties, pageResources);
				FreeDatabase(PdfNames.ColorSpace, pageResources);
			}

			if(newResources != null && pageResources != null)
			{
				if(newResources != pageResources)
				{
					// Runs only for two distinct objects; if page and ancestor share one Resources
					// object, it is used unchanged.
					newResources = QueueService.IncreaseStream(newResources, pageResources);
				}
			}
			else if(newResources == null)
			{
				newResources = pageResources;
			}

			if(newResources != null)
			{
				// A container is turned into a plain dictionary built from its DisconnectTemplate,
				// so the page does not keep the container object from the table.
				if(newResources.Type == PdfCosObjectType.Cos)
				{
					newResources = new PdfCosDictionary(newResources.DisconnectTemplate);
				}

				page[PdfNames.Resources] = newResources;
			}
		}
		/// <summary>
		/// Replaces one resource category reference with its cached object, resolving it first if
		/// needed, and flags dictionaries with CopyStream so CloseDatabase pushes them onto its
		/// worklist. An empty slot leaves the reference in place, but a failed resolution stores
		/// the null result.
		/// </summary>
		private void FreeDatabase(PdfCosName key, PdfCosDictionary resources)
		{
			PdfCosIndirectReference existingIndirectRef = resources[key] as PdfCosIndirectReference;
			if(existingIndirectRef != null)
			{
				PdfXrefEntry xe = m_Entries[existingIndirectRef.ObjectNumber];
     			if(xe != null)
				{
					if(xe.ReferencedObject == null)
					{
						xe.ReferencedObject =  UncheckSolution(existingIndirectRef, m_SecurityHandler, true, @"

");
					}
					PdfCosDictionary d = xe.ReferencedObject as PdfCosDictionary;
					if(d != null)
					{
						d.CopyStream = true;
					}
					resources[key] = xe.ReferencedObject;
				}
			}
		}
		/// <summary>
		/// Builds a fresh page dictionary that holds only the boxes, rotation, contents, resources,
		/// group and annotations of the indexed page. Boxes and rotation are inherited first, then
		/// every reference in the new dictionary is resolved with detach, and Annots is copied into
		/// a new array so it is not shared with the source page.
		/// </summary>
		internal PdfCosDictionary DetachCondition(int index)
		{
			if(index < 0 || index >= m_SectionCount)
				throw new ArgumentOutOfRangeException(@"		
");

			PdfCosDictionary page = CloneRegistry(index);

			DisposeFile(page, PdfNames.MediaBox);
			DisposeFile(page, PdfNames.CropBox);
			//rotation may be inherited from an ancestor page tree node
			ExtractOptions(page);

			PdfCosDictionary newPage = new PdfCosDictionary();

			newPage[PdfNames.MediaBox] = page[PdfNames.MediaBox];
			newPage[PdfNames.CropBox] = page[PdfNames.CropBox];
			newPage[PdfNames.Rotate] = page[PdfNames.Rotate];

			newPage[PdfNames.Contents] = page[PdfNames.Contents];
			newPage[PdfNames.Resources] = page[PdfNames.Resources];
			newPage[PdfNames.Group] = page[PdfNames.Group];
			newPage[PdfNames.Annots] = page[PdfNames.Annots];

			CloseDatabase(newPage, true, true);

			DisposeFile(newPage, PdfNames.MediaBox);
			DisposeFile(newPage, PdfNames.CropBox);

			PdfCosArray annots = newPage[PdfNames.Annots] as PdfCosArray;
			if(annots != null)
			{
				PdfCosArray arr = new PdfCosArray();
				for(int j = 0; j < annots.Length; ++j)
				{
					arr.Add(annots[j]);
				}

				newPage[PdfNames.Annots] = arr;
			}

			return newPage;
		}
		#endregion

		#region accessors
		internal DirectoryInfo DeployBuilder
		{
			get
			{
				return m_PdfScanner;
			}
		}
		internal PdfSecurityHandler FindFunction
		{
			get
			{
				return m_SecurityHandler;
			}
		}
		internal string GenerateResource
		{
			get
			{
				return m_ProducerVersion;
			}
		}
		/// <summary>
		/// Offset parsed after the startxref keyword by HideCommand during TestNetwork.
		/// </summary>
		internal long InsertConnection
		{
			get
			{
				return m_InsertConnection;
			}
		}
		/// <summary>
		/// True when the section startxref points to is a cross-reference stream.
		/// </summary>
		internal bool BatchBuildMemory
		{
			get
			{
				return m_SaveParsing;
			}
		}
		internal PartitionProvider CleanTreeNode
		{
			get
			{
				return m_Catalog;
			}
		}
		internal PdfCosDictionary FormatMethod
		{
			get
			{
				return m_OCProperties;
			}
		}
		internal PdfCosDictionary DeployReference
		{
			get
			{
				return m_AcroForm;
			}
		}
		internal PdfCosDictionaryContainer DeleteAddin
		{
			get
			{
				return m_PdfInfo;
			}
		}
		internal PdfXrefEntry[] ShowProject
		{
			get
			{
				return m_Entries;
			}
		}
		internal List<PdfCosDictionaryContainer> PublishEditor
		{
			get
			{
				return m_CosDictContainerList;
			}
		}
		/// <summary>
		/// Page count; the setter lets callers override the bound used by the index-based page
		/// lookups.
		/// </summary>
		internal int InsertBuilder
		{
			get
			{
				return m_SectionCount;
			}
			set
			{
				m_SectionCount = value;
			}
		}
		/// <summary>
		/// Size of the object table, one past the highest object number; throws if no
		/// cross-reference data has been parsed yet.
		/// </summary>
		internal long EditBitmap
		{
			get
			{
				return m_Entries.Length;
			}
		}
		#endregion
		#region move to parser common base
		/// <summary>
		/// Full open sequence: header, startxref, cross-reference chain, a bounds check on every
		/// in-use offset, then the security handler, the catalog and the Pages reference. With
		/// fullCheck the real handler is built and the Pages root must resolve to a container;
		/// without it the placeholder handler is kept. Any failed step returns false, and steps
		/// already done stay done.
		/// </summary>
		internal bool TestNetwork(string password, bool fullCheck)
		{
			bool ok = false;

			int startXrefOffset = 0;
			// The header's position doubles as the offset correction; for example, 3 junk bytes
			// before the header make ConnectClient retry each section 3 bytes later and shift its
			// offsets by 3.
			startXrefOffset = AddAction();

			// A header that is not found gives a negative index, and nothing else is attempted.
			if(startXrefOffset >= 0)
			{
				m_InsertConnection = HideCommand();

				if(m_InsertConnection > 0)
				{
					if(RebuildImage(m_Buffer, m_InsertConnection, startXrefOffset))
					{
						ok = true;
						//verify offsets
						for(int i = 0; i < m_Entries.Length; ++i)
						{
							if(m_Entries[i] != null)
							{
								if(m_Entries[i].Type == 'n')
								{
									// Every in-use offset must lie inside the file; a single stray
									// entry fails the whole check.
									if(!(m_Entries[i].Offset >= 0 && m_Entries[i].Offset < mPdfReader.Length))
									{
										ok = false;
										break;
									}
								}
							}
						}
					}
				}
			}

			if(ok)
			{
				if(fullCheck)
				{
					IncreaseControl(password);
				}
				else
				{
					m_SecurityHandler = new Memory();
				}

				PdfCosDictionaryContainer catalog = null;

				PdfCosIndirectReference catalogRef = m_CosDictList[0][PdfNames.Root] as PdfCosIndirectReference;
				if(catalogRef != null)
				{
					catalog = UncheckSolution(catalogRef, m_SecurityHandler, true, @"
") as PdfCosDictionaryContainer;
				}

				ok = catalog != null;

				if(ok)
				{
					PdfCosIndirectReference topMostPageTreeNode = catalog[PdfNames.Pages] as PdfCosIndirectReference;

					// Pages must be an indirect reference; a direct Pages dictionary fails the
					// check.
					ok = topMostPageTreeNode != null;

					if(ok && fullCheck)
					{
						ok = UncheckSolution(topMostPageTreeNode, m_SecurityHandler, true, @"
") as
							PdfCosDictionaryContainer != null;
					}
				}
			}

			return ok;
		}
		/// <summary>
		/// Only grows the table, keeping existing entries in place. Because the cross-reference
		/// readers fill only empty slots, entries from sections parsed earlier, which are newer,
		/// are never overwritten by older ones.
		/// </summary>
		private void ListPartition(long size)
		{
			if(m_Entries == null)
			{
				m_Entries = new PdfXrefEntry[size]; //null by default
			}
			else
			{
				if(size > m_Entries.Length)
				{
					PdfXrefEntry[] oldEntries = m_Entries;
					m_Entries = new PdfXrefEntry[size];
					Array.Copy(oldEntries, 0, m_Entries, 0, oldEntries.Length);
				}
			}
		}
		/// <summary>
		/// Reads up to the first 1024 bytes and searches them for versionKeyword. The version is
		/// the 3 bytes after the 5-byte keyword. Returns the match position, or a negative value
		/// when the header is not found.
		/// </summary>
		internal int AddAction()
		{
			long p = mPdfReader.Seek(0, SeekOrigin.Begin);
			int i = mPdfReader.Read(m_Buffer, 0, 1024);

			//search the header version keyword
			byte[] versionKeyword = new byte[]{(byte)37, (byte)80, (byte)68, (byte)70, (byte)45};
			int indx = ActionQueue.JoinLine(m_Buffer, 0, versionKeyword);
			if(indx >= 0)
			{
				m_ProducerVersion = EditorEditor.ResolveTeltanex.ListFile(m_Buffer, indx + 5, 3);
			}

			return indx;
		}
		/// <summary>
		/// Reads the last 4096 bytes, or the whole file when it is shorter, and scans backwards so
		/// the last startxref keyword wins. It then skips whitespace and parses the following
		/// digits. For example, a 10000-byte file is read from offset 5904. Returns -1 when the
		/// keyword is absent.
		/// </summary>
		internal long HideCommand()
		{
			byte[] searchData = new byte[4096];

			long startXref = -1;

			long ss = mPdfReader.Length < searchData.Length ? 0 :
				mPdfReader.Length - searchData.Length;

			mPdfReader.Seek(ss, SeekOrigin.Begin);

			int i = mPdfReader.Read(searchData, 0, searchData.Length);
			if(i > 0)
			{
				//search backward for start xref
				byte[] startxrefKeyword = new byte[]{(byte)115, (byte)116, (byte)97, (byte)114, (byte)116, (byte)120, (byte)114, (byte)101, (byte)102};
				for(int j = i - startxrefKeyword.Length; j >= 0; --j)
				{
					if(ActionQueue.SortTeltanex(searchData, j, startxrefKeyword, 0, startxrefKeyword.Length))
					{
						j += 9; //skip keyword

						while(j < i && ActionQueue.CloneStore(searchData[j]))
						{
							++j; //skip white space
						}

						int k = j;

						while(j < i && (searchData[j] >= (byte)'0' && searchData[j] <= (byte)'9'))
							++j; //move past the digits

						startXref = (long)CommandEditor.ProcessResource(searchData, k, j - k);
						break;
					}
				}
			}

			return startXref;
		}
		/// <summary>
		/// Parses the section at position, then follows prevOffset and then xrefStmOffset from that
		/// section's trailer, recursing the same way. A chain that points back to the same position
		/// fails, as does an xrefStmOffset beyond the end of the file. Since slots fill only when
		/// empty, the current section wins over its predecessors, and the prevOffset chain fills
		/// before the xrefStmOffset section.
		/// </summary>
		internal bool RebuildImage(byte[] buffer, long position, int correction)
		{
			if(ConnectClient(buffer, position, correction))
			{
				// The trailer is taken right after ConnectClient adds it; the recursive calls
				// append more trailers, so it must be captured now.
				PdfCosDictionary trailer = m_CosDictList[m_CosDictList.Count - 1];

				long prevOffset = (long)trailer.UpdateMenu(@"

   ", -1);
				if(prevOffset > 0)
				{
					if(prevOffset == position)
						return false;
					if(!RebuildImage(buffer, prevOffset, correction))
						return false;
				}

				long xrefStmOffset = (long)trailer.UpdateMenu(@"
		", -1);
				if(xrefStmOffset > 0)
				{
					if(xrefStmOffset == position || xrefStmOffset >= mPdfReader.Length)
						return false;
					if(!RebuildImage(buffer, xrefStmOffset, correction))
						return false;
				}

				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Makes up to two attempts: first at position, then at position + correction with every
		/// offset read in that section shifted by correction. A correction of 0 allows only one
		/// attempt. Whitespace is skipped, and the reader steps back one byte so the parser starts
		/// on the first significant byte.
		/// </summary>
		internal bool ConnectClient(byte[] buffer, long position, int correction)
		{
			bool result = false;

			int offset = 0;

			for(int i = 0; i < 2; ++i)
			{
				long p = mPdfReader.Seek(position, SeekOrigin.Begin);

				int nextByte = mPdfReader.ReadByte();
				while(ActionQueue.CloneStore(nextByte))
					nextByte = mPdfReader.ReadByte();

				long np = mPdfReader.Seek(-1, SeekOrigin.Current);

				// A section starting with 'x' is parsed as a table, one starting with a digit as
				// an indirect stream object, and any other byte counts as a failed attempt.
				if(nextByte == (byte)'x')
				{
					if(!m_SetOffset)
					{
						m_SetOffset = true;
						m_SaveParsing = false;
					}
					result = DisconnectTemplate(buffer, offset);
				}
				else if(nextByte >= (byte)'0' && nextByte <= (byte)'9')
				{
					if(!m_SetOffset)
					{
						m_SetOffset = true;
						m_SaveParsing = true;
					}
					result = HidePartition(buffer, offset);
				}

				if(result || correction == 0)
					break;

				position += correction;
				offset = correction;
			}

			return result;
		}

		/// <summary>
		/// Parses a cross-reference table: the opening keyword token, then subsections of a first
		/// object number and a count followed by the entries, then the trailer keyword and the
		/// trailer dictionary. The trailer is appended to m_CosDictList as a stream. Any unexpected
		/// token state returns false and leaves the entries read so far.
		/// </summary>
		private bool DisconnectTemplate(byte[] buffer, int offsetCorrection)
		{
			EmulatorLoader validState;
			int tokenLength = m_PdfScanner.SearchQueue.ReplaceMenuItem(buffer, out validState);

			if(validState != EmulatorLoader.session)
				return false;

			//read xref subsections
			while(true)
			{
				m_PdfScanner.SearchQueue.SearchQueue();
				
				int nextByteOfFile = mPdfReader.Peek();

				// A subsection header starts with a digit; anything else ends the list of
				// subsections.
				if(nextByteOfFile < (byte)'0' || nextByteOfFile > (byte)'9')
					break;

				tokenLength = m_PdfScanner.SearchQueue.ReplaceMenuItem(buffer, out validState);
				if(validState != default(EmulatorLoader))
					return false;

				int firstObject = (int)CommandEditor.ProcessResource(buffer, 0, tokenLength);

				tokenLength = m_PdfScanner.SearchQueue.ReplaceMenuItem(buffer, out validState);
				if(validState != default(EmulatorLoader))
					return false;

				int objectCount = (int)CommandEditor.ProcessResource(buffer, 0, tokenLength);

				// Rejects negative values and sums that overflow; for example, first 2147483000
				// with count 1000 is refused before the table grows.
				if(firstObject < 0 || objectCount < 0 || firstObject > int.MaxValue - objectCount)
					return false;

				ListPartition(firstObject + objectCount);

				//read entries
				for(int i = firstObject; i < firstObject + objectCount; ++i)
				{
					tokenLength = m_PdfScanner.SearchQueue.ReplaceMenuItem(buffer, out validState);
					if(validState != default(EmulatorLoader))
						return false;
					long entryOffset = (long)CommandEditor.ProcessResource(buffer, 0, tokenLength);

					tokenLength = m_PdfScanner.SearchQueue.ReplaceMenuItem(buffer, out validState);
					if(validState != default(EmulatorLoader))
						return false;
					int generationNumber = (int)CommandEditor.ProcessResource(buffer, 0, tokenLength);

					tokenLength = m_PdfScanner.SearchQueue.ReplaceMenuItem(buffer, out validState);
					// The entry type is the first byte of the third token.
					char type = (char)buffer[0];

					//a subsection starting at 1 with the free head entry belongs to object 0
					if(entryOffset == 0 && generationNumber == 65535 &&
						type == 'f' && i == 1)
					{
						// The loop bound firstObject + objectCount also shrinks by one, so the
						// same number of entries is still read, now numbered from 0. For example,
						// a subsection "1 4" whose first entry is the free head stores entries 0
						// to 3.
						i = 0;
						firstObject = 0;
					}

					if(m_Entries[i] == null)
					{
						// An existing slot is kept, so newer sections win; the section's offset
						// correction is added to every stored offset.
						m_Entries[i] = new PdfXrefEntry(entryOffset + offsetCorrection, generationNumber, type);
					}
				}
			}

			// A table section with no entries at all counts as a failure.
			if(m_Entries == null || m_Entries.Length == 0)
				return false;

			//read trailer dictionary
			tokenLength = m_PdfScanner.SearchQueue.ReplaceMenuItem(buffer, out validState);
			if(validState != EmulatorLoader.dataPosition)
				return false;

			//dictionary keyword
			tokenLength = m_PdfScanner.SearchQueue.ReplaceMenuItem(buffer, out validState);
			if(validState != EmulatorLoader.currentCaption)
				return false;

			PdfCosDictionary dictionary = m_PdfScanner.ProcessResource(buffer, 0, 0);
			if(dictionary == null)
				return false;

			PdfCosStream stream = dictionary.HideProject();

			m_CosDictList.Add(stream);

			return true;
		}
		/// <summary>
		/// Parses the indirect object at the current position as a cross-reference stream, appends
		/// it to the trailer list, grows the table to the size it declares and decodes its entries.
		/// A non-stream object fails.
		/// </summary>
		internal bool HidePartition(byte[] buffer, int offsetCorrection)
		{
			bool result = false;

			PdfCosStream stream = m_PdfScanner.ReplaceMenuItem(buffer, true, "") as PdfCosStream;

			if(stream != null)
			{
				m_CosDictList.Add(stream);

				int indexCount = stream.ConnectFile(@"___", 0);
				ListPartition(indexCount);

				//the trailer of the last revision may reference an object number
				//which is not found in the last xref stream
				if(stream.RebuildImage >= m_Entries.Length)
				{
					ListPartition(stream.RebuildImage + 1);
				}

				result = HideStore(stream, indexCount, offsetCorrection);
			}

			return result;
		}
		/// <summary>
		/// Reads the three field widths from w and decodes either one run covering objects 0 to
		/// size - 1, or each pair in index as a first object and a count. The decoded data is read
		/// sequentially, so subsections consume it in order. With index present, the result
		/// reflects only the last pair, and without w it returns false.
		/// </summary>
		internal bool HideStore(PdfCosStream stream, int size, int offsetCorrection)
		{
			bool ok = false;

			PdfCosArray w = stream[@"  		"] as PdfCosArray;

			if(w != null)
			{
				int typeLen = w.InsertBuilder(0);
				int field2Len = w.InsertBuilder(1);
				int field3Len = w.InsertBuilder(2);

				PdfBlockStream data = stream.DecodedStream as PdfBlockStream;

				PdfCosArray index = stream[@"					"] as PdfCosArray;

				if(index == null)
				{
					ok = DeletePane(data, 0, size, typeLen, field2Len, field3Len, offsetCorrection);
				}
				else
				{
					for(int i = 0; i < index.Length; i += 2)
					{
						int firstIndex = index.InsertBuilder(i);
						int count = index.InsertBuilder(i + 1);

						ok = DeletePane(data, firstIndex, count, typeLen,
							field2Len, field3Len, offsetCorrection);
					}
				}
			}

			return ok;
		}
		/// <summary>
		/// Decodes count binary entries starting at firstIndex, each field as a big-endian number
		/// of the given width. For example, with widths 1, 2, 1 the bytes 01 00 9A 00 give type 1,
		/// field2 154, field3 0: an in-use entry at offset 154 plus the correction, with generation
		/// 0. Type 2 stores the object stream number and the index in the stream, and type 0 stores
		/// a free entry.
		/// </summary>
		internal bool DeletePane(PdfBlockStream data, int firstIndex, int count,
			int typeLength, int field2Length, int field3Length, int offsetCorrection)
		{
			int t = 0;
			int field2 = 0;
			int field3 = 0;

			for(int i = firstIndex; i < firstIndex + count; ++i)
			{
				t = field2 = field3 = 0;

				//no more than 32 bits are used in practice
				for(int j = 0; j < typeLength; ++j)
				{
					t = (t << 8) + data.ReadByte();
				}
				for(int j = 0; j < field2Length; ++j)
				{
					field2 = (field2 << 8) + data.ReadByte();
				}
				for(int j = 0; j < field3Length; ++j)
				{
					field3 = (field3 << 8) + data.ReadByte();
				}

				// The bytes are always consumed, even for numbers outside the table or already
				// filled, so later entries stay aligned with the data.
				if(i >= 0 && i < m_Entries.Length && m_Entries[i] == null)
				{
					//Default value of the first field if the number of bytes allocated is zero is 1:
					int default0 = typeLength == 0 ? 1 : t;

					// Types other than 0, 1 and 2 are stored with type '\0', which every switch on
					// entry types ignores.
					char type =
						default0 == 2 ? 'o' : default0 == 1 ? 'n' : default0 == 0 ? 'f' : '\0';

					long default1 = field2Length == 0 ? 0 : field2;

					// The correction applies only to real file offsets; for compressed entries
					// field2 is an object number and stays as it is.
					if(type == 'n')
						default1 += offsetCorrection;

					int default2 = field3Length == 0 ? 0 : field3;

					m_Entries[i] = new PdfXrefEntry(default1, default2, type);
				}
			}

			return true;
		}

		/// <summary>
		/// Gets specified indirect object.
		/// </summary>
		/// <param name="reference">Reference object that references object to find.</param>
		/// <param name="securityHandler">Security handler used for compressed objects.</param>
		internal PdfCosObject UncheckSolution(PdfCosIndirectReference reference, PdfSecurityHandler securityHandler,
			bool loadStream = true, string context = "")
		{
			// Returns the cached object for the reference's number, parsing it on first use.
			// Numbers of 0 or less, or beyond the table, and empty slots give null. The result,
			// even a null one, is cached in the entry, and streams that still lack data are
			// repaired through RegisterMethod before returning.
			PdfCosObject result = null;
			Dictionary<int, PdfCosStream> streams = new Dictionary<int, PdfCosStream>();

			long objectNumber = reference.ObjectNumber;

			if(objectNumber > 0)
			{
				if(objectNumber < m_Entries.Length)
				{
					PdfXrefEntry xref = m_Entries[objectNumber];

					if(xref != null)
					{
						result = xref.ReferencedObject;

						//check if we have pending length key
						PdfCosStream stream = result as PdfCosStream;
						// A cached stream is parsed again when its CleanSelection flag is set and
						// the caller wants stream data.
						bool verify = stream != null && stream.CleanSelection && loadStream;

						if(result == null || verify)
						{
							switch(xref.Type)
							{
							case 'n':

								//read object from file
								long p = mPdfReader.Seek(xref.Offset, SeekOrigin.Begin);
								// In-use objects are parsed by the shared parser, which decrypts
								// with the handler installed in IncreaseControl; the
								// securityHandler argument is only passed on in the compressed
								// case.
								result = m_PdfScanner.ReplaceMenuItem(m_Buffer, loadStream, context);

								PdfCosDictionaryContainer d = result as PdfCosDictionaryContainer;
								if(d != null)
								{
									d.FileOffset = xref.Offset;
								}

								PdfCosStream s = result as PdfCosStream;
								// Streams with a data offset but no data are queued for length
								// repair after caching.
								if(s != null && s.CloseFunction > 0 && s.InternalStream == null && loadStream)
								{
									streams[(int)objectNumber] = s;
								}

								break;
							case 'o':

								//objects of an object stream are decrypted with the stream itself

								PdfCosIndirectReference osRef = new PdfCosIndirectReference((int)xref.Offset, 0);

								// Resolves the containing object stream first, recursively and
								// cached like any other object, and then unpacks all its members
								// into the table.
								PdfCosStream objStm = UncheckSolution(osRef, securityHandler) as PdfCosStream;
								if(objStm != null)
								{
									OpenTextFile(objStm, (int)objectNumber);

									// Null when the object stream does not hold this number, which
									// then caches null.
									result = m_Entries[objectNumber].ReferencedObject;

									PdfCosDictionary dict = result as PdfCosDictionary;
									if(dict != null)
									{
										// A member dictionary is wrapped in a container carrying
										// its object number, and the wrapper replaces the cached
										// entry.
										PdfCosDictionaryContainer replace =
											new PdfCosDictionaryContainer(dict);

										replace.RebuildImage = objectNumber;
										replace.OriginalObjectNumber = objectNumber;

										m_Entries[objectNumber].ReferencedObject = replace;

										result = replace;
									}
								}

								break;
							case 'f':

								result = PdfCosNull.BuildPlugin;

								break;
							}

							//cache for later use
							xref.ReferencedObject = result;
						}
					}
				}
			}

			if(streams.Count > 0)
			{
				RegisterMethod(streams);
			}

			return result;
		}
		/// <summary>
		/// Unpacks every member of an object stream into the table. It reads the member count and
		/// the first-object offset from the stream dictionary, then a header of number and relative
		/// offset pairs, then parses each member at first + offset. For example, count 2, first 20
		/// and the pairs 5 0 6 45 put object 5 at byte 20 and object 6 at byte 65. A separate
		/// parser over the decoded data leaves the file reader's position untouched.
		/// </summary>
		private void OpenTextFile(PdfCosStream objectStream, int objectNumber)
		{
			int count = objectStream.ConnectFile(@" 	", 0);
			int first = objectStream.ConnectFile(@" 		", 0);

			int[] objects = new int[count];
			int[] seek = new int[count];

			PdfBlockStream data = objectStream.DecodedStream as PdfBlockStream;

			DirectoryInfo p = new DirectoryInfo(data);

			EmulatorLoader validState = EmulatorLoader.nodeSet;

			for(int i = 0; i < count; ++i)
			{
				int lng = p.SearchQueue.ReplaceMenuItem(m_Buffer, out validState);

				// A pair whose token has an unexpected state leaves 0 in the arrays, and the
				// number check below skips it.
				if(validState == default(EmulatorLoader))
				{
					objects[i] = (int)CommandEditor.ProcessResource(m_Buffer, 0, lng);
				}

				lng = p.SearchQueue.ReplaceMenuItem(m_Buffer, out validState);

				if(validState == default(EmulatorLoader))
				{
					seek[i] = (int)CommandEditor.ProcessResource(m_Buffer, 0, lng);
				}
			}

			for(int i = 0; i < count; ++i)
			{
				if(objects[i] >= 1 && objects[i] < m_Entries.Length)
				{
					data.Seek(first + seek[i], SeekOrigin.Begin);

					PdfCosObject cos = p.ReplaceEmulator(m_Buffer, objects[i]);

					if(m_Entries[objects[i]] != null)
					{
						if(m_Entries[objects[i]].Type == 'o')
						{
							// A member is stored only when its entry is compressed and points to
							// this same object stream, so another stream's copy of the number
							// never overwrites it.
							if(m_Entries[objects[i]].Offset == objectStream.RebuildImage)
							{
								m_Entries[objects[i]].ReferencedObject = cos;
							}
						}
					}
				}
			}
		}
		#endregion

		#region resolve references

		/// <summary>
		/// Replaces every reference inside each cached dictionary and array with its resolved
		/// object, recursing through direct nested values, then does the same for collected page
		/// containers that did not come from the file. Resolving can cache new entries further
		/// along the table, and the loop reaches them because it runs to the end.
		/// </summary>
		internal void ResolvePackage()
		{
			int i = 0;
			PdfCosObjectType t;
			for(; i < m_Entries.Length; ++i)
			{
				if(m_Entries[i] != null)
				{
					if(m_Entries[i].ReferencedObject != null)
					{
						t = m_Entries[i].ReferencedObject.Type;
						if(t == PdfCosObjectType.Cos || t == PdfCosObjectType.Dictionary)
						{
							UpdateMenu(m_Entries[i].ReferencedObject as PdfCosDictionary);
						}
						else if(t == PdfCosObjectType.Array)
						{
							ConnectFile(m_Entries[i].ReferencedObject as PdfCosArray);
						}
					}
				}
			}

			int j = 0;
			for(; j < m_CosDictContainerList.Count; ++j)
			{
				if(m_CosDictContainerList[j].OriginalObjectNumber == 0)
				{
					UpdateMenu(m_CosDictContainerList[j]);
				}
			}
		}
		/// <summary>
		/// Replaces every reference value with its resolved object, or with the null object when it
		/// cannot be resolved, and recurses into direct nested dictionaries and arrays. Resolved
		/// objects are not entered here; ResolvePackage covers them as cached entries.
		/// </summary>
		internal void UpdateMenu(PdfCosDictionary dictionary)
		{
			foreach(string key in dictionary.Keys)
			{
				PdfCosObjectType t = dictionary[key].Type;
				switch(t)
				{
				case PdfCosObjectType.IndirectReference:

					PdfCosObject localicity = UncheckSolution(dictionary[key] as
						PdfCosIndirectReference, m_SecurityHandler, true);
					if(localicity == null) //object may not exist
					{
						localicity = PdfCosNull.BuildPlugin;
					}
					dictionary[key] = localicity;

					break;
				case PdfCosObjectType.Dictionary:

					UpdateMenu(dictionary[key] as PdfCosDictionary);

					break;
				case PdfCosObjectType.Array:

					ConnectFile(dictionary[key] as PdfCosArray);

					break;
				}
			}
		}
		/// <summary>
		/// Array counterpart of UpdateMenu with the same rules: references become resolved objects
		/// or the null object, and direct nested values are recursed into.
		/// </summary>
		private void ConnectFile(PdfCosArray array)
		{
			for(int i = 0; i < array.Length; ++i)
			{
				PdfCosObjectType t = array[i].Type;
				switch(t)
				{
				case PdfCosObjectType.IndirectReference:

					PdfCosObject localicity = UncheckSolution(array[i] as
						PdfCosIndirectReference, m_SecurityHandler, true);
					if(localicity == null) //object may not exist
					{
						localicity = PdfCosNull.BuildPlugin;
					}
					array[i] = localicity;

					break;
				case PdfCosObjectType.Dictionary:

					UpdateMenu(array[i] as PdfCosDictionary);

					break;
				case PdfCosObjectType.Array:

					ConnectFile(array[i] as PdfCosArray);

					break;
				}
			}
		}
		#endregion

		#region for trailer revisioning
		/// <summary>
		/// Position of the number in m_ProcessedObjects, or -1 when the number was never recorded;
		/// the search is linear.
		/// </summary>
		internal int ExtractProcess(long objectNumber)
		{
			return m_ProcessedObjects.IndexOf(objectNumber);
		}

		/// <summary>
		/// Clone page on specified zero-based index.
		/// </summary>
		internal PdfCosDictionary CloneRegistry(int index)
		{
			// Finds the page at a zero-based index by descending from the catalog's Pages, which
			// must already be a resolved dictionary. The node found is returned as it sits in the
			// tree, not copied.
			if(index < 0 || index >= m_SectionCount)
				throw new ArgumentOutOfRangeException(@"		
");

			PdfCosDictionary topMostPageTreeNode = m_Catalog[PdfNames.Pages] as
				PdfCosDictionary;

			int position = 0;
			return CloneRegistry(topMostPageTreeNode, index, ref position);
		}
		/// <summary>
		/// A node is a leaf when its Type is Page or it has no Kids. A subtree whose count range
		/// does not contain the index is skipped by adding its count to position. For example, with
		/// kids A (Count 3) and B (Count 2), index 4 skips A to reach position 3, enters B, passes
		/// its first leaf (position becomes 4) and returns the second.
		/// </summary>
		private PdfCosDictionary CloneRegistry(PdfCosDictionary node, int index,
			ref int position)
		{
			if(node.CloneRegistry(PdfNames.Type, "") ==
				PdfNames.Page ||
				node[PdfNames.Kids] == null)
			{
				if(index == position)
				{
					return node;
				}
			}

			// A node without a count is counted as 1, which is what makes a plain leaf advance
			// position by one.
			int count = node.ConnectFile(@"	
", 1);
			if(index >= position && index < position + count)
			{
				PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;

				if(kids == null)
				{
					PdfCosIndirectReference r = node[PdfNames.Kids] as PdfCosIndirectReference;
					if(r != null)
					{
						kids = UncheckSolution(r, m_SecurityHandler, true, @"		
") as PdfCosArray;
					}
				}

				if(kids == null)
					return null;

				PdfCosDictionary page = null;

				for(int i = 0; i < kids.Length; ++i)
				{
					page = kids[i] as PdfCosDictionary;
					if(page == null)
					{
						PdfCosIndirectReference ir = kids[i] as PdfCosIndirectReference;
						if(ir != null)
						{
							page = UncheckSolution(ir, m_SecurityHandler, true, @"

") as PdfCosDictionary;
						}
					}

					page = CloneRegistry(page, index, ref position);

					if(page != null)
					{
						return page;
					}
				}
			}
			else
			{
				position += count;
			}

			return null;
		}
		/// <summary>
		/// Resolves every reference reachable from root in place. Page and page tree references are
		/// the exception and stay unresolved, which keeps Parent links from pulling in the whole
		/// page tree. With detach, every container reached gets RebuildImage 0 and DeleteAddin set.
		/// loadStreams is passed on to each resolution. References that do not resolve are left as
		/// they are.
		/// </summary>
		internal void CloseDatabase(PdfCosObject root, bool detach, bool loadStreams)
		{
			//the object graph may hold back references and cycles
			//(ex. one page object in multiple page tree nodes),
			//so an explicit stack is used instead of recursion

			Stack<PdfCosObject> parsing = new Stack<PdfCosObject>();
			//in case of array we iterate items

			parsing.Push(root);

			bool copyStreams = false;

			while(parsing.Count > 0)
			{
				PdfCosObject p = parsing.Pop();

				switch(p.Type)
				{
				case PdfCosObjectType.Dictionary:
				case PdfCosObjectType.Cos:

					if(p.Type == PdfCosObjectType.Cos && detach)
					{
						(p as PdfCosDictionaryContainer).RebuildImage = 0;

						(p as PdfCosDictionaryContainer).DeleteAddin = true;
					}

					PdfCosDictionary d = p as PdfCosDictionary;
					string[] keys = d.Keys;

					for(int i = 0; i < keys.Length; ++i)
					{
						p = d[keys[i]];
						PdfCosObjectType infs = p.Type;
						// Values flagged with CopyStream are pushed even when they are not arrays
						// or dictionaries.
						copyStreams = p.CopyStream;

						if(infs == PdfCosObjectType.IndirectReference)
						{
							p = UncheckSolution(p as PdfCosIndirectReference, m_SecurityHandler, loadStreams, "");
							if(p != null)
							{
								PdfCosObject o = d[keys[i]];
								infs = p.Type;
								d[keys[i]] = p;

								// A resolved container is walked as a dictionary unless its Type
								// is Page or Pages; in that case the original reference is put
								// back and not pushed.
								if(p.Type == PdfCosObjectType.Cos)
								{
									PdfCosDictionaryContainer dc = p as PdfCosDictionaryContainer;
									infs = PdfCosObjectType.Dictionary;
									var t = (dc as PdfCosDictionary).CloneRegistry(PdfNames.Type, "");

									if(t == PdfNames.Page || t == PdfNames.Pages)
									{
										infs = PdfCosObjectType.IndirectReference;
										d[keys[i]] = o; //page and page tree node references stay unresolved
									}
								}
								copyStreams = p.CopyStream;
							}
						}

						if((infs == PdfCosObjectType.Array || infs == PdfCosObjectType.Dictionary) | copyStreams)
						{
							parsing.Push(p);
						}
					}

					d.DeleteAddin = false;

					break;
				case PdfCosObjectType.Array:

					PdfCosArray arr = p as PdfCosArray;

					for(int i = 0; i < arr.Length; ++i)
					{
						p = arr[i];
						PdfCosObjectType t = p.Type;

						if(t == PdfCosObjectType.IndirectReference)
						{
							p = UncheckSolution(p as PdfCosIndirectReference, m_SecurityHandler, loadStreams, "");
							//a reference to a missing object is ignored
							if(p != null)
							{
								// In arrays only Page containers stay unresolved; a Pages
								// container is replaced and walked, unlike in dictionaries.
								if(p.Type == PdfCosObjectType.Cos)
								{
									var t1 = (p as PdfCosDictionary).CloneRegistry(PdfNames.Type, "");
									if(t1 != PdfNames.Page)
									{
										arr[i] = p;
										t = PdfCosObjectType.Dictionary;
									}
								}
								else
								{
									t = p.Type;
									arr[i] = p;
								}
							}
						}

						if(t == PdfCosObjectType.Array || t == PdfCosObjectType.Dictionary)
						{
							// An array containing itself is not pushed again, so it cannot loop on
							// itself.
							if(p != arr)
							{
								parsing.Push(p);
							}
						}
					}

					arr.DeleteAddin = false;

					break;
				}
			}
		}
		/// <summary>
		/// Rebuilds the object table by scanning tokens from startOffset to the end state, without
		/// trusting any cross-reference data. Every object header becomes an in-use entry, and
		/// trailer dictionaries and cross-reference stream dictionaries become trailers inserted at
		/// the front of m_CosDictList. Cross-reference streams are decoded afterwards, filling only
		/// slots the scan left empty. Object 0 is set to a free entry at the end.
		/// </summary>
		internal bool LoadConnection(long startOffset)
		{
			mPdfReader.Position = startOffset;

			long p = mPdfReader.Position;

			int r = mPdfReader.Read(m_Buffer, 0, 1024);

			mPdfReader.Position = p;

			byte[] versionKeyword = new byte[]{(byte)37, (byte)80, (byte)68, (byte)70, (byte)45};
			int indx = ActionQueue.JoinLine(m_Buffer, 0, versionKeyword);
			if(indx >= 0)
			{
				//skip the header
				mPdfReader.Position = p + indx + 8;
			}

			PdfCosObject encrypt = null;
			PdfCosObject id = null;
			PdfCosObject root = null;
			PdfCosObject info = null;
			PdfCosObject prev = null;

			long readOffset = 0;
			long objectNumber = 0;
			long maxObjectNumber = 0;
			long offset = 0;
			long streamOffset = 0;
			long lastOffset = 0;
			List<long[]> loadOrder = new List<long[]>();
			int i = 0;
			EmulatorLoader validState;
			do
			{
				readOffset = mPdfReader.Position;
				i = m_PdfScanner.SearchQueue.ReplaceMenuItem(m_Buffer, out validState);
				if(validState == default(EmulatorLoader))
				{
					// Keeps the last two number tokens and their positions. For example, for the
					// text 12 0 obj at offset 500, the keyword arrives with objectNumber 12,
					// offset 0 and lastOffset 500, so object 12 is recorded at offset 500 with
					// generation 0.
					lastOffset = streamOffset;
					objectNumber = offset;
					streamOffset = readOffset;
					offset =
					(int)CommandEditor.ProcessResource(m_Buffer, 0, i);
				}
				if(validState == EmulatorLoader.messageMap)
				{
					long[] entry = new long[]{objectNumber, offset, lastOffset};
					loadOrder.Add(entry);

					if(objectNumber > maxObjectNumber)
					{
						maxObjectNumber = objectNumber;
					}

					//we may see indirect object instead of trailer dictionary (lazy conformance)
					PdfCosDictionary dict = FreeTemplate(ref encrypt, ref id);
					if(dict != null)
					{
						if(dict.GetKeyValueAsString(PdfNames.Type, "") == PdfNames.xRef)
						{
							if(dict[PdfNames.Encrypt] != null)
							{
								encrypt = dict[PdfNames.Encrypt];
							}
							if(dict[PdfNames.ID] != null)
							{
								id = dict[PdfNames.ID];
							}
							if(dict[PdfNames.Root] != null)
							{
								root = dict[PdfNames.Root];
							}
							if(dict[PdfNames.Info] != null)
							{
								info = dict[PdfNames.Info];
							}
							if(dict[PdfNames.Prev] != null)
							{
								prev = dict[PdfNames.Prev];
							}

							// A cross-reference stream dictionary becomes a trailer stream with
							// Size set to one past the highest object number seen so far. Root,
							// Encrypt, Info, Prev and ID carry over from earlier trailers when
							// this one lacks them.
							PdfCosStream stm = new PdfCosStream(dict.DisconnectTemplate);
							stm[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);

							var cs = dict as PdfCosStream;
							if(cs != null)
							{
								stm.InternalStream = cs.InternalStream;
							}
							stm[PdfNames.Root] = root;
							stm[PdfNames.Encrypt] = encrypt;
							stm[PdfNames.Info] = info;
							stm[PdfNames.Prev] = prev;
							stm[PdfNames.ID] = id;

							m_CosDictList.Insert(0, stm);
						}
					}
				}
				// A plain trailer dictionary gives a trailer built the same way; since it is
				// inserted at index 0, the last trailer in the file ends up first.
				if(validState == EmulatorLoader.currentCaption)
				{
					PdfCosDictionary test = m_PdfScanner.ProcessResource(m_Buffer, 0, 0);

					if(test[PdfNames.Encrypt] != null)
					{
						encrypt = test[PdfNames.Encrypt];
					}
					if(test[PdfNames.ID] != null)
					{
						id = test[PdfNames.ID];
					}
					if(test[PdfNames.Root] != null)
					{
						root = test[PdfNames.Root];
					}
					if(test[PdfNames.Info] != null)
					{
						info = test[PdfNames.Info];
					}
					if(test[PdfNames.Prev] != null)
					{
						prev = test[PdfNames.Prev];
					}

					PdfCosDictionary trailerManual = new PdfCosDictionary();

					trailerManual[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);
					trailerManual[PdfNames.Root] = root;
					trailerManual[PdfNames.Encrypt] = encrypt;
					trailerManual[PdfNames.Info] = info;
					trailerManual[PdfNames.Prev] = prev;
					trailerManual[PdfNames.ID] = id;
					
					m_CosDictList.Insert(0, trailerManual);
				}

				if(validState == EmulatorLoader.rootLine)
				{
					mPdfReader.ReadByte();
				}
			}
			while(validState != EmulatorLoader.parentCaption);

			ListPartition(maxObjectNumber + 1);

			int i3 = 0;
			for(; i3 < loadOrder.Count; ++i3)
			{
				long[] entry = loadOrder[i3];

				objectNumber = entry[0];
				offset = entry[1];
				lastOffset = entry[2];

				// Later headers with the same object number overwrite earlier ones, so the last
				// definition in the file wins. The generation is stored from the second number
				// token.
				m_Entries[objectNumber] =
					new PdfXrefEntry(lastOffset, (int)offset, 'n');
			}

			//load all xref streams and combine them into a single table
			int ixx = 0;
			for(; ixx < m_CosDictList.Count; ++ixx)
			{
				PdfCosStream stm = m_CosDictList[ixx] as PdfCosStream;
				if(stm != null)
				{
					int index = stm.ConnectFile(@"___", 0);

					HideStore(stm, index, 0);
				}
			}

			// Object 0 is always the free list head, with generation 65536.
			m_Entries[0] = new PdfXrefEntry(0, 65536, 'f');
			return true;
		}
		/// <summary>
		/// Reads the body of an object whose header was just scanned. It parses a leading
		/// dictionary, recording Encrypt and ID for cross-reference streams, and then positions the
		/// reader past any stream data so the token scan can continue. Returns the dictionary, a
		/// stream holding the raw data of a cross-reference stream, or null when no dictionary was
		/// found.
		/// </summary>
		private PdfCosDictionary FreeTemplate(ref PdfCosObject encrypt, ref PdfCosObject id)
		{
			long length = 0;
			long offset = 0;
			PdfCosDictionary dictionary = null;
			string type = null;

			EmulatorLoader validState;
			int tokenLength = m_PdfScanner.SearchQueue.ReplaceMenuItem(m_Buffer, out validState);

			if(validState == EmulatorLoader.currentCaption)
			{
				dictionary = m_PdfScanner.ProcessResource(m_Buffer, 0, 0);
				if(dictionary == null)
				{
					throw new PdfInvalidDataException(@"
	... 
");
				}

				type = dictionary.CloneRegistry(PdfNames.Type, "");

				if(type == PdfNames.xRef)
				{
					if(dictionary[PdfNames.Encrypt] != null)
					{
						encrypt = dictionary[PdfNames.Encrypt] as PdfCosObject;
					}
					if(dictionary[PdfNames.ID] != null)
					{
						id = dictionary[PdfNames.ID] as PdfCosObject;
					}
				}

				string kind = dictionary.CloneRegistry(@"
___", "");
				length = dictionary.ConnectFile(PdfNames.Length, 0);

				//encrypted stream length may differ from the dictionary length
				if(length == 0)
				{
					if(dictionary[PdfNames.Length] is PdfCosIndirectReference ||
						kind == @"
		")
					{
						length++;
					}
				}
			}

			long curP = m_PdfScanner.CloneStore.Position;

			tokenLength = m_PdfScanner.SearchQueue.ReplaceMenuItem(m_Buffer, out validState);

			// A plain number right after the dictionary means no stream follows; the reader is
			// rewound so the number token is scanned again by the caller.
			if(validState == default(EmulatorLoader) && dictionary != null)
			{
				m_PdfScanner.CloneStore.Position = curP;

				return dictionary;
			}

			// Skips tokens until one of the four states that end an object body or the file.
			while(validState != EmulatorLoader.variableLength && validState != EmulatorLoader.rootLine
				&& validState != EmulatorLoader.parentCaption && validState != EmulatorLoader.colorToken)
			{
				tokenLength = m_PdfScanner.SearchQueue.ReplaceMenuItem(m_Buffer, out validState);
			}

			if(validState == EmulatorLoader.variableLength)
			{
				//skip the end of line before the stream data
				int eolc = mPdfReader.ReadByte();
				if(eolc == (int)'\r')
				{
					eolc = mPdfReader.Peek();
					if(eolc == (int)'\n')
					{
						mPdfReader.ReadByte();
					}
				}

				offset = mPdfReader.Position;

				if(length > 0)
				{
					// Cross-reference stream data is read raw, exactly length bytes, into a block
					// stream for later decoding by HideStore.
					if(type == PdfNames.xRef)
					{
						PdfCosStream s = new PdfCosStream(dictionary.DisconnectTemplate);

						byte[] streamData = new byte[length];
						int readCount = mPdfReader.Read(streamData, 0, streamData.Length);
						PdfBlockStream blockStream = new PdfBlockStream();
						blockStream.Write(streamData, 0, streamData.Length);

						s.InternalStream = blockStream;

						dictionary = s;
					}
					else
					{
						// Other streams are skipped by jumping length bytes ahead and checking
						// that the expected token follows.
						mPdfReader.Position = offset + length;

						tokenLength = m_PdfScanner.SearchQueue.ReplaceMenuItem(m_Buffer, out validState);

						// When that token is missing, the length was wrong, so the data is scanned
						// byte by byte from its start with a sliding window of bufferLength bytes,
						// compared against the start of each byte pattern. The reader is left just
						// after the match.
						if(validState != EmulatorLoader.keywordsSet)
						{
							mPdfReader.Position = offset;

							byte[] endStream = new byte[]{(byte)101, (byte)110, (byte)100, (byte)115, (byte)116, (byte)114, (byte)101, (byte)97, (byte)109}; //'endstream'
							byte[] endObj = new byte[]{(byte)101, (byte)110, (byte)100, (byte)111, (byte)98, (byte)106};

							int bufferLength = endObj.Length;

							mPdfReader.Read(m_Buffer, 0, bufferLength);

							while(!ActionQueue.SortTeltanex(m_Buffer, 0, endStream, 0, bufferLength) &&
								!ActionQueue.SortTeltanex(m_Buffer, 0, endObj, 0, bufferLength))
							{
								eolc = mPdfReader.ReadByte();

								if(eolc == -1)
									break;

								//shift the search window
								for(int i = 0; i < bufferLength - 1; ++i)
								{
									m_Buffer[i] = m_Buffer[i + 1];
								}
								m_Buffer[bufferLength - 1] = (byte)eolc;
							}

							//set stream data length
							length = mPdfReader.Position - offset - bufferLength;
						}
					}
				}
			}

			return dictionary;
		}
		/// <summary>
		/// Sets the catalog from whatever the table already caches for the Root entry of the newest
		/// trailer; nothing is read from the file. The root object therefore has to be cached
		/// first, for example by AddVector or FormatOutline.
		/// </summary>
		internal void HideProject()
		{
			PdfCosIndirectReference catalogRef = m_CosDictList[0][PdfNames.Root] as PdfCosIndirectReference;
			if(catalogRef != null)
			{
				PdfXrefEntry xref = m_Entries[catalogRef.ObjectNumber];

				m_Catalog = new PartitionProvider(xref.ReferencedObject as PdfCosDictionary);
			}
		}
		#endregion
	}
}
