/*
 * Reads a PDF from a Stream and turns it into objects. PublishToolbox finds the header and the
 * startxref offset, then loads cross-reference sections, either classic tables or streams, and
 * follows their chained sections into the _xref array. EditForm instead rebuilds that array by
 * scanning the body object by object. ReduceWindow then resolves indirect references on demand and
 * caches each result in its PdfXrefEntry. The catalog methods (ConnectDeployment, DisposeServer,
 * then the page, outline, name-tree and resource helpers) walk from _trailers[0] through that
 * cache. All of them share _stream's position, _buffer and _securityHandler, so calls must not be
 * interleaved on other threads. Tree walks mark each visited dictionary with a temporary key to
 * stop at cycles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Represents PDF document reader.
	/// </summary>
	internal class ProcessCollection
	{
		#region Private fields
	
		/// <summary>
		/// Wraps the caller's stream; _parser reads from this same wrapper, so every Seek here
		/// moves the position the next parse starts from.
		/// </summary>
		private DialogCollection _stream;
		
		/// <summary>
		/// Tokenizer and object parser over _stream; ChangeResource hands it the security handler
		/// through DeleteAddin so later object reads can decrypt.
		/// </summary>
		private RegistryConverter _parser;
		
		/// <summary>
		/// Starts as a ClientOptions instance and becomes a PdfStandardSecurityHandler once an
		/// encryption dictionary is processed; it is passed to every ReduceWindow call, and
		/// _processBrokenStreams skips its decryption step while it is still a ClientOptions.
		/// </summary>
		private PdfSecurityHandler _securityHandler;
		
		/// <summary>
		/// Three bytes following the header marker, set by PublishLine; stays null when the header
		/// is not found in the first 1024 bytes.
		/// </summary>
		private string _version;
		
		/// <summary>
		/// Offset parsed after the last startxref keyword by JoinView, or -1 when none was found.
		/// </summary>
		private long _xrefStart;
		
		/// <summary>
		/// Set by the first section UpdateVector reads, so _isXrefStream describes the newest
		/// section even after older chained sections are loaded.
		/// </summary>
		private bool _xrefTypeDetected;
		
		/// <summary>
		/// True when the first section read began with a digit (an object header) rather than with
		/// 'x'.
		/// </summary>
		private bool _isXrefStream;
		
		/// <summary>
		/// Trailer dictionaries in load order; both loaders arrange for index 0 to be the one the
		/// catalog methods use, and most methods assume at least one entry.
		/// </summary>
		private List<PdfCosDictionary> _trailers;
		
		/// <summary>
		/// Catalog wrapper set by ConnectDeployment or DisconnectEditor; nearly every later method
		/// dereferences it without a null check.
		/// </summary>
		private ToolboxQueue _catalog;
		
		/// <summary>
		/// Resolved optional content properties, filled by NavigateForm and exposed through
		/// JoinQueue.
		/// </summary>
		private PdfCosDictionary _ocProperties;
		
		/// <summary>
		/// Resolved AcroForm dictionary, filled by InsertWindow and exposed through SplitCommand.
		/// </summary>
		private PdfCosDictionary _acroForm;
		
		/// <summary>
		/// Info dictionary, set by ViewTreeNode only when the trailer holds it as an indirect
		/// reference.
		/// </summary>
		private PdfCosDictionaryContainer _info;
		
		/// <summary>
		/// Indexed by object number. For type 'n' the Offset is a file position, for 'o' it is the
		/// number of the object stream holding the object, and 'f' marks a free slot;
		/// ReferencedObject caches the parsed object.
		/// </summary>
		private PdfXrefEntry[] _xref;
		
		/// <summary>
		/// Offsets of cross-reference sections already read; CloneDatabase refuses a second visit,
		/// which ends loops in chained sections.
		/// </summary>
		private HashSet<long> _visitedXrefStarts = new HashSet<long>();
		
		/// <summary>
		/// Page dictionaries in traversal order, rebuilt by CopyPartition and appended to by the
		/// tree walks.
		/// </summary>
		private List<PdfCosDictionaryContainer> _pages;
		
		/// <summary>
		/// Original object numbers of leaf pages in traversal order; ReplaceContext returns a
		/// position in this list as a page index.
		/// </summary>
		private List<long> _pageObjectNumbers;
		
		/// <summary>
		/// Page count read from the page tree root by DisposeServer; page accessors reject indexes
		/// outside 0..count-1.
		/// </summary>
		private int _pageCount;
		
		/// <summary>
		/// Buffer used to read headers and tokens.
		/// </summary>
		private byte[] _buffer = new byte[1024 * 1024 * 5];

		#endregion

		#region Constructors

		/// <summary>
		/// Creates PdfReader class instance.
		/// </summary>
		/// <param name="stream"></param>
		internal ProcessCollection(Stream stream)
		{
			// Every read below goes through this wrapper, which also supplies Peek used when
			// skipping end-of-line bytes after stream keywords.
			this._stream = new DialogCollection(stream);
			// Parser and reader share one position: seeking _stream before calling
			// _parser.UpdateOptions selects the object that gets parsed.
			this._parser = new RegistryConverter(this._stream);

			// Collections start empty; loaders and tree walks append to them, so a reader instance
			// is meant for one document.
			this._trailers = new List<PdfCosDictionary>();
			this._pages = new List<PdfCosDictionaryContainer>();
			this._pageObjectNumbers = new List<long>();
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Creates the security handler from the trailer's encryption dictionary.
		/// </summary>
		/// <param name="password"></param>
		internal void ChangeResource(string password)
		{
			// Encryption setup needs a loaded trailer, so calling this before PublishToolbox or
			// EditForm throws.
			if (this._trailers.Count == 0)
			{
				throw new PdfInvalidDataException(SelectionResolver.NavigateProcess(486032));
			}

			PdfCosDictionary encryption = null;

			// The encryption dictionary itself is read with the default handler, because under the
			// PDF standard its own strings are not encrypted.
			this._securityHandler = new ClientOptions();

			// iText generates indirect Encryption object within Trailer dictionary, so we need to dereference it.
			PdfCosIndirectReference indRef = this._trailers[0][SelectionResolver.NavigateProcess(453022)] as PdfCosIndirectReference;

			// The entry may be a direct dictionary or an indirect reference; both forms lead to
			// the same handler setup.
			if (indRef != null)
			{
                // Resolving through ReduceWindow also caches the encryption dictionary in its xref
                // entry.
                encryption = this.ReduceWindow(indRef, this._securityHandler, true, "") as PdfCosDictionary;
			}
			else
			{
				encryption = this._trailers[0][SelectionResolver.NavigateProcess(453022)] as PdfCosDictionary;
			}

			// Without an encryption dictionary the handler stays the default ClientOptions and the
			// parser is left unchanged.
			if (encryption != null)
			{
				// Resolves references nested in the encryption dictionary in place, so the handler
				// factory below sees direct values.
				this.RegisterLine(encryption, false, true);

				byte[] id = null;
				// The document identifier array is optional; id stays null when it is missing or
				// holds fewer than two elements.
				PdfCosArray idArray = this._trailers[0][SelectionResolver.NavigateProcess(26399)] as PdfCosArray;

				if (idArray != null && idArray.Length > 1)
				{
					// Only the first identifier is passed on; the cast assumes that element is a
					// string object.
					id = (idArray[0] as PdfCosString).BinaryValue;
				}

                // FindLine builds the handler from the encryption dictionary, the identifier and
                // the password; whatever it throws for a wrong password reaches the caller.
                this._securityHandler = PdfStandardSecurityHandler.FindLine(encryption, id, password);

                // From here on the parser receives the handler, so objects parsed later are
                // decrypted as they are read.
                this._parser.DeleteAddin = this._securityHandler;
            }
		}

        /// <summary>
        /// Checks password and calculates decryption key.
        /// </summary>
        /// <param name="password">Password.</param>
        /// <param name="standardRevision">Standard revision.</param>
        /// <returns>True, if password is correct. Otherwise returns false.</returns>
        internal bool FreeAddin(string password, int standardRevision)
		{
			// Stays true when the trailer has no encryption entry or when standardRevision is
			// neither 1 nor 2, so an unencrypted file always reports a correct password.
			bool passwordCorrect = true;
			
			this._securityHandler = new ClientOptions();

			// iText generates indirect Encryption object within Trailer dictionary, so we need to dereference it.
			PdfCosObject encryptEntry = this._trailers[0][SelectionResolver.NavigateProcess(453022)];
			// The entry is tried both as a reference and as a direct dictionary; one of the two
			// casts yields null.
			PdfCosIndirectReference indRef = encryptEntry as PdfCosIndirectReference;
			PdfCosDictionary directEncryption = encryptEntry as PdfCosDictionary;

			// Requires _trailers[0] to exist; the trailer indexer is used before any count check.
			if (indRef != null || directEncryption != null)
			{
                // A referenced encryption object must resolve to a container type to be used;
                // anything else leaves passwordCorrect true.
                PdfCosDictionary encryption = indRef != null ? this.ReduceWindow(indRef, this._securityHandler, true, "") as PdfCosDictionaryContainer : directEncryption;

				if (encryption != null)
				{
					// Nested references in the encryption dictionary are resolved in place before
					// key derivation reads them.
					this.RegisterLine(encryption, false, true);

					byte[] id = null;
					PdfCosArray idArray = this._trailers[0][SelectionResolver.NavigateProcess(26399)] as PdfCosArray;

					// The identifier is taken only when the array has at least two elements,
					// matching ChangeResource.
					if (idArray != null)
					{
						if (idArray.Length > 1)
						{
							id = (idArray[0] as PdfCosString).BinaryValue;
						}
					}

					byte[] key;
					byte[] reservedBlock;
					byte[] encodedOwnerPassword;
					byte[] encodedUserPassword;
					byte[] encodedAdditionalField;

					// JoinQueue returns the handler and, through out parameters, the derived key
					// and the encoded blocks the checks below compare against.
					this._securityHandler = PdfStandardSecurityHandler.JoinQueue(encryption, id, password, out key, out reservedBlock, out encodedOwnerPassword, out encodedUserPassword, out encodedAdditionalField);

					// standardRevision picks the check: 1 calls IncreaseProcess and 2 calls
					// FreeToolbar, both with the derived key and reserved block.
					switch (standardRevision)
					{
						case 1:
                            passwordCorrect = (this._securityHandler as PdfStandardSecurityHandler).IncreaseProcess(key, reservedBlock);
							break;
						case 2:
                            passwordCorrect = (this._securityHandler as PdfStandardSecurityHandler).FreeToolbar(key, reservedBlock);
							break;
					}
				}
			}

			// Unlike ChangeResource, the parser's handler is not replaced here, so this call only
			// checks the password and keeps the new handler in _securityHandler.
			return passwordCorrect;
		}

        /// <summary>
        /// Loads the document catalog.
        /// </summary>
        internal void ConnectDeployment()
		{
			// The catalog must be an indirect reference in trailer 0; a direct Root dictionary is
			// rejected by the throw below.
			PdfCosIndirectReference rootRef = this._trailers[0][PdfNames.Root] as PdfCosIndirectReference;

			if (rootRef == null)
			{
				throw new PdfInvalidDataException(SelectionResolver.NavigateProcess(486125));
			}

            // Resolution must give a container type, which ReduceWindow produces for objects held
            // in object streams and which the parser produces for plain objects.
            PdfCosDictionaryContainer rootDict = this.ReduceWindow(rootRef, this._securityHandler, true, "") as PdfCosDictionaryContainer;

			if (rootDict == null)
			{
				throw new PdfInvalidDataException(SelectionResolver.NavigateProcess(486202));
			}

			// The catalog is wrapped in a ToolboxQueue, and its object number, original number and
			// file offset are copied from the parsed container.
			this._catalog = new ToolboxQueue(rootDict);
			this._catalog.JoinView = rootDict.JoinView;
			this._catalog.OriginalObjectNumber = rootDict.JoinView;
			this._catalog.FileOffset = rootDict.FileOffset;
			// Replacing the cached xref object makes later ReduceWindow calls on the Root
			// reference return this same wrapper rather than the unwrapped container.
			this._xref[rootDict.JoinView].ReferencedObject = this._catalog;
		}
				
		/// <summary>
		/// Optimize OCG 
		/// </summary>
		internal void NavigateForm()
		{
			// OCProperties may be direct or indirect; a resolved indirect one is kept in
			// _ocProperties but not written back into the catalog.
			this._ocProperties = this._catalog[PdfNames.OCProperties] as PdfCosDictionary;

			if (this._ocProperties == null)
			{
				PdfCosIndirectReference ocgRef = this._catalog[PdfNames.OCProperties] as PdfCosIndirectReference;

				if (ocgRef != null)
				{
					this._ocProperties = this.ReduceWindow(ocgRef, this._securityHandler, true, "") as PdfCosDictionary;
				}
			}

			if (this._ocProperties != null)
			{
				// The default configuration is resolved and written back so later writers see a
				// direct dictionary.
				PdfCosDictionary defaultConfig = this._ocProperties[PdfNames.D] as PdfCosDictionary;

				if (defaultConfig == null)
				{
					PdfCosIndirectReference defaultConfigRef = this._ocProperties[PdfNames.D] as PdfCosIndirectReference;
					
					if (defaultConfigRef != null)
					{
						defaultConfig = this.ReduceWindow(defaultConfigRef, this._securityHandler, true, "") as PdfCosDictionary;

						if (defaultConfig != null)
						{
							this._ocProperties[PdfNames.D] = defaultConfig;
						}
					}
				}

				if (defaultConfig != null)
				{
					// The ON, OFF and Locked arrays follow one pattern: a referenced array is
					// resolved and stored directly in the default configuration, while a non-array
					// target is left as the reference.
					PdfCosArray array = defaultConfig[PdfNames.ON] as PdfCosArray;

					if (array == null)
					{
						PdfCosIndirectReference arrayRef = defaultConfig[PdfNames.ON] as PdfCosIndirectReference;
						
						if (arrayRef != null)
						{
							array = this.ReduceWindow(arrayRef, this._securityHandler, true, "") as PdfCosArray;

							if (array != null)
							{
								defaultConfig[PdfNames.ON] = array;
							}
						}
					}

					// The same local is reused for the OFF array; it is reassigned first, so the
					// earlier value plays no part.
					array = defaultConfig[PdfNames.OFF] as PdfCosArray;
					
					if (array == null)
					{
						PdfCosIndirectReference arrayRef = defaultConfig[PdfNames.OFF] as PdfCosIndirectReference;
						
						if (arrayRef != null)
						{
							array = this.ReduceWindow(arrayRef, this._securityHandler, true, "") as PdfCosArray;

							if (array != null)
							{
								defaultConfig[PdfNames.OFF] = array;
							}
						}
					}
					
					// Locked is handled exactly like ON and OFF.
					array = defaultConfig[PdfNames.Locked] as PdfCosArray;
					
					if (array == null)
					{
						PdfCosIndirectReference arrayRef = defaultConfig[PdfNames.Locked] as PdfCosIndirectReference;
						
						if (arrayRef != null)
						{
							array = this.ReduceWindow(arrayRef, this._securityHandler, true, "") as PdfCosArray;

							if (array != null)
							{
								defaultConfig[PdfNames.Locked] = array;
							}
						}
					}
				}
			}
		}		
		/// <summary>
		/// Optimize AcroForm
		/// </summary>
		internal void InsertWindow()
		{
			// AcroForm may be direct or indirect; like OCProperties, the resolved object is not
			// stored back into the catalog.
			this._acroForm = this._catalog[PdfNames.AcroForm] as PdfCosDictionary;

			if (this._acroForm == null)
			{
				PdfCosIndirectReference dictRef = this._catalog[PdfNames.AcroForm] as PdfCosIndirectReference;

				if (dictRef != null)
				{
					this._acroForm = this.ReduceWindow(dictRef, this._securityHandler, true, "") as PdfCosDictionary;
				}
			}

			if (this._acroForm != null)
			{
				// The default resources dictionary is resolved and written back into the AcroForm
				// so callers see it directly.
				PdfCosDictionary resources = this._acroForm[PdfNames.DR] as PdfCosDictionary;

                if (resources == null)
                {
                    PdfCosIndirectReference resourcesRef = this._acroForm[PdfNames.DR] as PdfCosIndirectReference;
                    
                    if (resourcesRef != null)
                    {
                        resources = this.ReduceWindow(resourcesRef, this._securityHandler, true, "") as PdfCosDictionary;

                        if (resources != null)
                        {
                            this._acroForm[PdfNames.DR] = resources;
                        }
                    }
                }

				if (resources != null)
				{
					// The font dictionary inside the default resources is resolved the same way.
					PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;

					if (fonts == null)
					{
						PdfCosIndirectReference fontsRef = resources[PdfNames.Font] as PdfCosIndirectReference;
						
						if (fontsRef != null)
						{
							fonts = this.ReduceWindow(fontsRef, this._securityHandler, true, "") as PdfCosDictionary;

							if (fonts != null)
							{
								resources[PdfNames.Font] = fonts;
							}
						}
					}

					if (fonts != null)
					{
						// Resolves every reference reachable from the fonts dictionary in place,
						// without resetting object numbers because registerObject is false.
						this.RegisterLine(fonts, false, true);
					}
				}
			}
		}

		internal void ViewTreeNode()
		{
			// Only an indirect Info entry is loaded; a direct Info dictionary leaves _info null.
			PdfCosIndirectReference infoRef = this._trailers[0][PdfNames.Info] as PdfCosIndirectReference;
			
			if (infoRef != null)
			{
                this._info = this.ReduceWindow(infoRef, this._securityHandler, true, "") as PdfCosDictionaryContainer;
			}
		}

		// Optimize Page Object
		internal void CopyPartition()
		{
			// Relies on DisposeServer having replaced the indirect Pages entry with a dictionary;
			// otherwise the cast yields null.
			PdfCosDictionary pageTreeRoot = this._catalog[PdfNames.Pages] as PdfCosDictionary;

			// This first walk links kids to their parents and also appends some pages to _pages;
			// those entries are discarded by the Clear below.
			this._optimizeAttachDocument(pageTreeRoot);

			this._pages.Clear();
			// SortContext walks the tree again and refills _pages and _pageObjectNumbers in
			// document order.
			this.SortContext(pageTreeRoot); // Resolve each page 
		}

		internal PdfCosDictionary DisposeServer()
		{
			// Pages must be an indirect reference; DisposeServer replaces it with the resolved
			// dictionary, so it is meant to be called once, before the methods that read Pages as
			// a dictionary.
			PdfCosIndirectReference pageTreeRootRef = this._catalog[PdfNames.Pages] as PdfCosIndirectReference;

			if (pageTreeRootRef == null)
			{
				throw new PdfInvalidDataException(SelectionResolver.NavigateProcess(486273));
			}


			PdfCosDictionaryContainer pageTreeRoot = null;
			
			// The resolved root must be a plain dictionary or a container; any other type or a
			// null result throws.
			PdfCosObject obj = this.ReduceWindow(pageTreeRootRef, this._securityHandler, true, "");

			if (obj == null || (obj.Type != PdfCosObjectType.Dictionary && obj.Type != PdfCosObjectType.Cos))
			{
				throw new PdfInvalidDataException(SelectionResolver.NavigateProcess(486360));
			}
			
			// A plain dictionary is wrapped in a container that takes its object number from the
			// reference, keeping it tied to its xref slot for writing.
			if (obj.Type == PdfCosObjectType.Dictionary)
			{
                pageTreeRoot = new PdfCosDictionaryContainer(obj as PdfCosDictionary);
				pageTreeRoot.JoinView = pageTreeRootRef.ObjectNumber;
				pageTreeRoot.OriginalObjectNumber = pageTreeRootRef.ObjectNumber;
			}
			else
			{
				pageTreeRoot = obj as PdfCosDictionaryContainer;
			}
		    // Storing the container in the catalog is what later calls such as CopyPartition,
		    // EnableForm and ResolveAssistant read.
		    this._catalog[PdfNames.Pages] = pageTreeRoot;

			// Determine pages count.
			//
			if (pageTreeRoot[PdfNames.Count] != null && pageTreeRoot[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
			{
                PdfCosObject indexParameter = this.ReduceWindow(pageTreeRoot[PdfNames.Count] as PdfCosIndirectReference, this._securityHandler, true, "");
				pageTreeRoot[PdfNames.Count] = indexParameter;
			}

            // The page count is read with a default of 0, so a root without that entry makes every
            // page index out of range.
            this._pageCount = pageTreeRoot.ListActivator(SelectionResolver.NavigateProcess(14248), 0);

			
			return pageTreeRoot;
		}

		/// <summary>
		/// Recursive optimize document structure.
		/// </summary>
		/// <param name="start"></param>
		private void _optimizeAttachDocument(PdfCosDictionary start)
		{
			// A present marker means this node is already on the current walk, so a Kids chain
			// that loops back to an ancestor returns here.
			if (start[SelectionResolver.NavigateProcess(486433)] != null)
			{
				// Document structure has direct or indirect recursive link, so we need to break it manually.
				//
				return;
			}
			// The marker is set on entry; RegisterLine is called with the same key on exit, so it
			// is present only while this node's subtree is being walked.
			start[SelectionResolver.NavigateProcess(486433)] = PdfCosNull.DisposeActivator;

			// Kids may be stored directly or by reference; a referenced array is resolved for use
			// but not written back into this node.
			PdfCosArray array = start[PdfNames.Kids] as PdfCosArray;

			if (array == null)
			{
				PdfCosIndirectReference arrayRef = start[PdfNames.Kids] as PdfCosIndirectReference;
				
				if (arrayRef != null)
				{
					array = this.ReduceWindow(arrayRef, this._securityHandler, true, "") as PdfCosArray;
				}
			}

			// The same count key that DisposeServer reads, defaulting to 0, decides which branch
			// below runs.
			int kidsCount = start.ListActivator(SelectionResolver.NavigateProcess(14248), 0);

			if (array != null)
			{
				// When the stored count differs from the number of kids, the node is treated as
				// inner: each referenced kid is resolved, linked back, stored directly and walked.
				// For example, Count 10 with two kids takes this branch.
				if (array.Length != kidsCount)
				{
					for (int i = 0; i < array.Length; i++)
					{
						PdfCosIndirectReference itemRef = array[i] as PdfCosIndirectReference;

						if (itemRef != null)
						{
							PdfCosDictionary item = this.ReduceWindow(itemRef, this._securityHandler, true, "") as PdfCosDictionary;

							if (item != null)
							{
								// The Parent entry becomes the direct parent dictionary, which the
								// dictionary walks in _inheritDocumentInfo, _inheritRotation and
								// _inheritResources follow.
								item[PdfNames.Parent] = start;
								array[i] = item;

								this._optimizeAttachDocument(item);
							}
						}
					}

					// Cleared once every kid has been handled, as the other walks do.
					array.SplitCommand = false;
				}
				else
				{
					// We are in the lowest branch of the page tree.
					for (int i = 0; i < array.Length; i++)
					{
						// Count equal to the kid count, such as Count 3 with three kids, is taken
						// as the lowest level; only kids already stored as dictionaries are
						// collected, and referenced kids are skipped here.
						PdfCosDictionary item = array[i] as PdfCosDictionary;

						if (item != null)
						{
							item[PdfNames.Parent] = start;

							PdfCosDictionaryContainer itemContainer = item as PdfCosDictionaryContainer;
							if (itemContainer == null)
							{
								// Pages are stored as containers, so a plain dictionary is
								// wrapped; the wrapper is added to _pages but not put back into
								// the Kids array.
								itemContainer = new PdfCosDictionaryContainer(item);
							}

							this._pages.Add(itemContainer);
						}
					}
				}
			}

			// Ends the visit begun with the marker assignment above.
			start.RegisterLine(SelectionResolver.NavigateProcess(486433));

			// Cleared after the subtree has been processed.
			start.SplitCommand = false; 
		}

		/// <summary>
		/// Recursive resolve each page.
		/// </summary>
		/// <param name="start"></param>
		internal void SortContext(PdfCosDictionary start)
		{
			// Same cycle guard as _optimizeAttachDocument, using the same marker key.
			if (start[SelectionResolver.NavigateProcess(486433)] != null)
			{
				// Document structure has direct or indirect recursive link, so we need to break it manually.
				//
				return;
			}
			start[SelectionResolver.NavigateProcess(486433)] = PdfCosNull.DisposeActivator;

			// Becomes true only when a plain leaf dictionary is swapped for a container inside its
			// parent's Kids array.
			bool attached = false;

			PdfCosArray array = start[PdfNames.Kids] as PdfCosArray;

			if (array == null)
			{
				PdfCosIndirectReference arrayRef = start[PdfNames.Kids] as PdfCosIndirectReference;
				
				if (arrayRef != null)
				{
					// A referenced Kids array is resolved for this walk but not stored back into
					// the node.
					array = this.ReduceWindow(arrayRef, this._securityHandler, true, "") as PdfCosArray;
				}
			}

			// Resolving Parent here makes the container lookup of the parent in the leaf branch
			// below work, since it expects a direct object.
			PdfCosIndirectReference parentRef = start[PdfNames.Parent] as PdfCosIndirectReference;

			if (parentRef != null)
			{
				start[PdfNames.Parent] = this.ReduceWindow(parentRef, this._securityHandler, true, "");
			}

			if (array != null)
			{
				// Kids are resolved, stored directly and walked depth first, so leaves reach
				// _pages in document order.
				for (int i = 0; i < array.Length; i++)
				{
					PdfCosDictionary kid = array[i] as PdfCosDictionary;

					if (kid == null)
					{
						PdfCosIndirectReference kidRef = array[i] as PdfCosIndirectReference;

						if (kidRef != null)
						{
							kid = this.ReduceWindow(kidRef, this._securityHandler, true, "") as PdfCosDictionary;
						}
					}

					if (kid != null)
					{
						array[i] = kid;
						this.SortContext(kid);
					}
					else
					{
						// We need to remove missing kid.
						array.RemoveAt(i);
						// RemoveAt shifts later kids down one place, so the index steps back to
						// visit the element that now sits at i.
						i--;

						// Walks up from this node, lowering each non-zero Count by one so page
						// counts still match after the removal. Example: a missing kid under a
						// node with Count 5 whose parent has Count 12 leaves them at 4 and 11.
						PdfCosDictionary parent = start;
						PdfCosDictionary parentParent = start;

						while (parent != null)
						{
							int childCount = parent.ListActivator(PdfNames.Count, 0);

							if (childCount != 0)
							{
								childCount--;
								parent[PdfNames.Count] = new PdfCosNumber((double)childCount);
							}

							// Parent may be direct or a reference; a referenced parent is resolved
							// for the walk but not written back, and the walk ends when Parent is
							// missing or unresolvable.
							parentParent = parent[PdfNames.Parent] as PdfCosDictionary;

							if (parentParent == null)
							{
								PdfCosIndirectReference parentParentRef = parent[PdfNames.Parent] as PdfCosIndirectReference;

								if (parentParentRef != null)
								{
									parentParent = this.ReduceWindow(parentParentRef, this._securityHandler, true, "") as PdfCosDictionary;
								}
							}

							parent = parentParent;
						}
					}
				}

				array.SplitCommand = false;
			}
			else
			{
				// A node without Kids is a leaf page; plain dictionaries are wrapped in a
				// container so pages keep object numbers.
				PdfCosDictionaryContainer dict = start as PdfCosDictionaryContainer;
				if (dict == null)
				{
					dict = new PdfCosDictionaryContainer(start);

					// The parent lookup only succeeds when Parent already holds a container, which
					// the resolution above provides for objects the parser returns as containers.
					PdfCosDictionaryContainer parent = dict[PdfNames.Parent] as PdfCosDictionaryContainer;

					if (parent != null)
					{
						PdfCosArray kids = parent[PdfNames.Kids] as PdfCosArray;

						if (kids != null)
						{
							// The wrapper replaces the original dictionary in the parent's Kids
							// array, so later walks and writers see the container.
							int pos = kids.IndexOf(start);

							if (pos != -1)
							{
								kids[pos] = dict;
								// The wrapper carries the visit marker copied from the original,
								// so it is cleared on the wrapper here.
								dict.RegisterLine(SelectionResolver.NavigateProcess(486433));
								attached = true;
							}
						}
					}
				}
	
				this._pages.Add(dict);

				if (dict != null)
				{
					// Recorded in the same order as _pages, so a position in _pageObjectNumbers is
					// the page index ReplaceContext returns.
					this._pageObjectNumbers.Add(dict.OriginalObjectNumber);
				}
			}

			start.RegisterLine(SelectionResolver.NavigateProcess(486433));

			// The flag on the original node is true only when it was swapped for a wrapper in its
			// parent.
			start.SplitCommand = attached; 
		}

		/// <summary>
		/// Optimize Outline
		/// </summary>
		internal void ReduceOutline()
		{
			// Walks the page tree from the Pages root, not the Outlines entry, and appends the
			// leaf numbers it finds to _pageObjectNumbers.
			PdfCosDictionary pageTreeRoot = this._catalog[PdfNames.Pages] as PdfCosDictionary;
			this.ReduceOutline(pageTreeRoot);
		}

		/// <summary>
		/// Recursive optimize document structure.
		/// </summary>
		/// <param name="start"></param>
		private void ReduceOutline(PdfCosDictionary start)
		{
			// Same visit marker and cycle guard as the other page tree walks.
			if (start[SelectionResolver.NavigateProcess(486433)] != null)
			{
				// Document structure has direct or indirect recursive link, so we need to break it manually.
				//
				return;
			}
			start[SelectionResolver.NavigateProcess(486433)] = PdfCosNull.DisposeActivator;

			PdfCosArray array = start[PdfNames.Kids] as PdfCosArray;

			if (array == null)
			{
				PdfCosIndirectReference arrayRef = start[PdfNames.Kids] as PdfCosIndirectReference;
				
				if (arrayRef != null)
				{
					// A referenced Kids array is resolved for this walk only.
					array = this.ReduceWindow(arrayRef, this._securityHandler, true, "") as PdfCosArray;
				}
			}

			if (array != null)
			{
				for (int i = 0; i < array.Length; i++)
				{
					PdfCosDictionary item = array[i] as PdfCosDictionary;

					if (item == null)
					{
						PdfCosIndirectReference itemRef = array[i] as PdfCosIndirectReference;

						if (itemRef != null)
						{
							item = this.ReduceWindow(itemRef, this._securityHandler, true, "") as PdfCosDictionary;
						}
					}

					if (item != null)
					{
						array[i] = item;
						// Kids are handed to SortContext, so below the root this walk also appends
						// to _pages and _pageObjectNumbers.
						this.SortContext(item);
					}
				}

				array.SplitCommand = false;
			}
			else
			{
				// A root without Kids is itself a page; the cast requires it to be a container.
				this._pageObjectNumbers.Add((start as PdfCosDictionaryContainer).OriginalObjectNumber);
			}

			start.RegisterLine(SelectionResolver.NavigateProcess(486433));

			start.SplitCommand = false; 
		}



		/// <summary>
		/// Explore objects and load stream data if needed.
		/// </summary>
		internal void OpenPath()
		{
			// Parses every xref entry that has no cached object, so after this call most slots
			// hold their object.
			for (int i = 0; i < this._xref.Length; i++)
			{
				if (this._xref[i] != null)
				{
					if (this._xref[i].ReferencedObject == null)
					{
						switch (this._xref[i].Type)
						{
							// Type 'n': the object is parsed at its file offset and cached in the
							// entry.
							case 'n':
                                this._stream.Seek(this._xref[i].Offset, SeekOrigin.Begin);
								this._xref[i].ReferencedObject = this._parser.UpdateOptions(this._buffer, true, "");
                                PdfCosStream registerStream = this._xref[i].ReferencedObject as PdfCosStream;

                                // A stream whose data start is known but whose data is not loaded
                                // yet can only have an indirect Length, which is resolved here.
                                if ((registerStream != null) && (registerStream.DetachStub > 0) && (registerStream.InternalStream == null))
                                {
                                    PdfCosIndirectReference registerLength = registerStream[PdfNames.Length] as PdfCosIndirectReference;

                                    if (registerLength != null)
                                    {
                                        PdfCosNumber length = this.ReduceWindow(registerLength, this._securityHandler, true, "") as PdfCosNumber;
                                        // When the referenced Length is not a number, the data
                                        // size is estimated as Width x Height x 3; for example a
                                        // 100 x 50 image gives 15000 bytes.
                                        if (length == null)
                                        {
                                            int width = registerStream.ListActivator(PdfNames.Width, 0);
                                            int height = registerStream.ListActivator(PdfNames.Height, 0);
                                            length = new PdfCosNumber((double)(width * height * 3));
                                        }

                                        if (length != null)
                                        {
											// The position is moved to the stream's data start
											// before DisableDrive reads registerLimit bytes,
											// decrypting with the object and generation numbers.
											this._stream.Seek(registerStream.DetachStub, SeekOrigin.Begin);
                                            int registerLimit = (int)length.Value;
                                            registerStream.InternalStream = this._parser.DisableDrive(registerLimit, (int)registerStream.JoinView, (int)registerStream.SequenceNumber, this._securityHandler, this._buffer);
                                        }
                                    }

                                }

                                break;
							// Type 'o': Offset holds the number of the containing object stream,
							// which is resolved and unpacked; _readObjectStream fills every member
							// entry of that stream at once.
							case 'o':
                                PdfCosIndirectReference cloneLength = new PdfCosIndirectReference((int)this._xref[i].Offset, 0);
                                PdfCosStream indexLength = this.ReduceWindow(cloneLength, this._securityHandler, true, "") as PdfCosStream;
                                if (indexLength == null)
                                {
                                    // An unresolvable object stream leaves this entry empty and
                                    // moves on to the next slot.
                                    continue;
                                }
                                this._readObjectStream(indexLength, i);
                                break;
							case 'f':
								// Free slots cache the shared null object, so ReduceWindow and
								// later passes do not revisit them.
								this._xref[i].ReferencedObject = PdfCosNull.DisposeActivator;
								break;
						}
					}
				}
			}
		}



		/// <summary>
		/// Explore objects and load stream data if needed.
		/// </summary>
		internal void RemoveCommand()
		{
            // Collects, keyed by object number, streams whose data failed to load or came back
            // empty, for repair after the pass.
            Dictionary<int, PdfCosStream> brokenStreams = new Dictionary<int, PdfCosStream>();

			for (int i = 0; i < this._xref.Length; i++)
			{
				if (this._xref[i] != null && this._xref[i].ReferencedObject == null)
				{
					switch (this._xref[i].Type)
					{
						// Type 'n' objects are parsed at their offsets; non-streams, and streams
						// with no known data start, are kept as parsed.
						case 'n':
                            this._stream.Seek(this._xref[i].Offset, SeekOrigin.Begin);
							this._xref[i].ReferencedObject = this._parser.UpdateOptions(this._buffer, true, "");
							PdfCosStream cosStream = this._xref[i].ReferencedObject as PdfCosStream;

							if (cosStream == null)
							{
								continue;
							}

                            if (cosStream.DetachStub <= 0)
                            {
                                continue;
                            }

							// Streams that already hold data are kept; only a missing or
							// zero-length body is queued below.
							if (cosStream.InternalStream != null)
							{
								if (cosStream.InternalStream.Length != 0)
								{
									continue;
								}
							}

							brokenStreams[i] = cosStream;

							break;
						// Object streams are resolved through ReduceWindow before unpacking; their
						// own body is loaded from an indirect Length when needed.
						case 'o':
                            PdfCosIndirectReference indirectReference = new PdfCosIndirectReference((int)this._xref[i].Offset, 0);
                            PdfCosStream streamObj = this.ReduceWindow(indirectReference, this._securityHandler, true, "") as PdfCosStream;
							
							if (streamObj == null)
							{
								continue;
							}

							if (streamObj.InternalStream == null)
							{
                                PdfCosIndirectReference lengthRef = streamObj[PdfNames.Length] as PdfCosIndirectReference;

                                if (lengthRef != null)
                                {
                                    PdfCosNumber length = this.ReduceWindow(lengthRef, this._securityHandler, true, "") as PdfCosNumber;

                                    if (length != null)
                                    {
										this._stream.Seek(streamObj.DetachStub, SeekOrigin.Begin);
                                        int registerLimit = (int)length.Value;
                                        streamObj.InternalStream = this._parser.DisableDrive(registerLimit, (int)streamObj.JoinView, (int)streamObj.SequenceNumber, this._securityHandler, this._buffer);
										// The object stream may have been queued as broken when
										// the loop passed its own slot earlier; having just loaded
										// it, that queued entry is dropped.
										bool value = brokenStreams.Remove((int)streamObj.OriginalObjectNumber);    
                                    }
                                }
							}

							// An object stream without data cannot be unpacked, so its members
							// stay unresolved.
							if (streamObj.InternalStream == null)
							{
								continue;
							}

							this._readObjectStream(streamObj, i);
							
							break;
						// Free slots cache the shared null object, as in OpenPath.
						case 'f':
							this._xref[i].ReferencedObject = PdfCosNull.DisposeActivator;
							break;
					}
				}
			}

			if (brokenStreams.Count > 0)
			{
				// Repairs run after the loop, once every object's offset is known.
				this._processBrokenStreams(brokenStreams);
			}
		}

		/// <summary>
		/// Process broken length for streams.
		/// </summary>
		/// <param name="brokenStreams"></param>
		private void _processBrokenStreams(Dictionary<int, PdfCosStream> brokenStreams)
		{
            // Sorted offsets of all entries let each broken stream find where the next object
            // begins.
            long[] xRefOffsetsSet = this._getSortedOffsets();

			foreach (KeyValuePair<int, PdfCosStream> item in brokenStreams)
			{
				PdfCosStream str = item.Value;
                // Read with default "" and compared later to decide whether the measured gap may
                // replace the stored length.
                string typeName = str.ReplaceContext(SelectionResolver.NavigateProcess(439), "");
                PdfCosNumber length = null;

                // Length may be indirect or direct; a missing or non-numeric Length is treated as
                // 0.
                PdfCosIndirectReference lengthRef = str[PdfNames.Length] as PdfCosIndirectReference;

                if (lengthRef != null)
                {
                    length = this.ReduceWindow(lengthRef, this._securityHandler, true, "") as PdfCosNumber;
                }
                else
                {
                    length = str[PdfNames.Length] as PdfCosNumber;
                }
				
				if (length == null)
				{
					length = new PdfCosNumber(0);
				}

				bool streamLengthDetected = false;
				// Position moves to the start of the stream data; the reads below start here.
				this._stream.Seek(str.DetachStub, SeekOrigin.Begin);

				int lengthValue = (int)length.Value;

				// Search for 'endstream' keyword.
				int dataLength = 0;
				// The stream's own entry offset is located in the sorted list, then equal values
				// are skipped so setIndex lands on the next larger offset.
				long xrefOffset = this._xref[item.Key].Offset;
				int setIndex = Array.IndexOf(xRefOffsetsSet, xrefOffset);

				if (setIndex != -1)
				{
					while (setIndex < xRefOffsetsSet.Length && xRefOffsetsSet[setIndex] == xrefOffset)
					{
						setIndex++;
					}

					// With no later offset the data is taken to run to the end of the source;
					// otherwise it runs to the next object. Example: data starting at 1050 with
					// the next object at 1400 gives 350 bytes.
					if (setIndex == xRefOffsetsSet.Length)
					{
						dataLength = (int)(this._parser.ResolveServer.Length - str.DetachStub); // There is no other index objects, so read data from current object to the end of the stream.
					}
					else
					{
						dataLength = (int)(xRefOffsetsSet[setIndex] - str.DetachStub);
					}

					// A zero length is replaced by the measured gap, and that is recorded so the
					// data may be trimmed below.
					if (lengthValue == 0)
					{
						lengthValue = dataLength;
						streamLengthDetected = true;
					}
				}

				// Trimming is used only when the length was measured and the type value differs
				// from the compared string; the oversize check below can also turn it on.
				bool findDataLength = typeName != SelectionResolver.NavigateProcess(12840) & streamLengthDetected;

				if (lengthValue > 0)
				{
                    // The gap is reduced by the length of the string from NavigateProcess(486450).
                    // When the own offset was not found, dataLength stays 0 before this, so it
                    // goes negative and the stored length is read as is.
                    dataLength -= SelectionResolver.NavigateProcess(486450).Length;

					// A gap more than 8 bytes larger than the stored length is trusted instead.
					// Example: Length 200 and a reduced gap of 340 give lengthValue 340, since 340
					// > 208.
					if (dataLength > lengthValue + 8) 
					{
						findDataLength = true;
						lengthValue = dataLength;
					}

					if (dataLength != 0)
					{
						if (findDataLength)
						{
							// The bytes are read with a fresh ClientOptions so the scan below sees
							// raw data; decryption is applied only after trimming.
							str.InternalStream = this._parser.DisableDrive(lengthValue, (int)str.JoinView, (int)str.SequenceNumber, new ClientOptions(), this._buffer);

							byte[] endstream = new byte[] { (byte)'e', (byte)'n', (byte)'d', (byte)'s', (byte)'t', (byte)'r', (byte)'e', (byte)'a', (byte)'m' };
							byte[] arr = new byte[endstream.Length];

							// The scan starts at the last possible keyword position and moves
							// toward the start, so the final occurrence wins.
							if (str.InternalStream.Length > endstream.Length)
							{
								long position = str.InternalStream.Length - endstream.Length;

								for (; position > 0; position--)
								{
									str.InternalStream.Position = position;
                                    int bytesRead = str.InternalStream.Read(arr, 0, arr.Length);

                                    if (ImageSettings.DisconnectForm(endstream, 0, arr, 0, endstream.Length))
									{
										break;
									}
								}

								// Truncating at the keyword's start drops the keyword and
								// everything after it.
								if (position > 0)
								{
									str.InternalStream.SetLength(position);
								}
								else
								{
                                    // When no keyword is found above position zero, a body of at
                                    // most 21 bytes is emptied; longer bodies are kept whole.
                                    if (str.InternalStream.Length <= 21) 
									{
										str.InternalStream.SetLength(0);
									}
								}
							}
							else
							{
								// A body no longer than the keyword cannot hold data plus keyword,
								// so it becomes empty.
								str.InternalStream.SetLength(0);
							}

							if (str.InternalStream.Length > 0)
							{
                                // Only a real security handler decrypts; the result replaces the
                                // body and must be a PdfStream.
                                if (!(this._securityHandler is ClientOptions))
                                {
                                    str.InternalStream = this._securityHandler.SortContext(str.InternalStream, (int)str.JoinView, (int)str.SequenceNumber) as PdfStream;
                                }
							}
						}
						else
						{
							// With a trusted length the data is read with the document handler,
							// which decrypts during the read.
							str.InternalStream = this._parser.DisableDrive(lengthValue, (int)str.JoinView, (int)str.SequenceNumber, this._securityHandler, this._buffer);
						}
					}
					else
					{
						// A zero gap or a non-positive length gives an empty body, so the stream
						// is never left without data.
						str.InternalStream = new PdfBlockStream();
					}
				}
				else
				{
					str.InternalStream = new PdfBlockStream();
				}
			}
		}
		
		private long[] _getSortedOffsets()
		{
			// One slot per xref entry; null entries keep 0, so the sorted result starts with zeros
			// and includes 'o' entries, whose Offset is an object stream number.
			long[] setArray = new long[this._xref.Length];
			
			for (int i = 0; i < this._xref.Length; i++)
			{
				if (this._xref[i] != null)
				{
					setArray[i] = this._xref[i].Offset;
				}
			}
			
			Array.Sort<long>(setArray);
			
			return setArray;
		}


        internal void AttachIcon(string name)
		{
			PdfCosDictionary dict = this._catalog;
			// The name is looked up in the catalog first and then in the Names dictionary;
			// whichever holds it receives the resolved value.
			PdfCosObject item = dict[name];

			if (item == null)
			{
				// Check Names Dictionary
				//
				PdfCosDictionary namesDict = dict[PdfNames.Names] as PdfCosDictionary;

				if (namesDict == null)
				{
					// A referenced Names dictionary is resolved and stored in the catalog, so the
					// next lookup finds it directly.
					PdfCosIndirectReference namesDictRef = this._catalog[PdfNames.Names] as PdfCosIndirectReference;
					
					if (namesDictRef != null)
					{
						namesDict = this.ReduceWindow(namesDictRef, this._securityHandler, true, "") as PdfCosDictionary;

						if (namesDict != null)
						{
							this._catalog[PdfNames.Names] = namesDict;
						}
					}
				}

				if (namesDict != null)
				{
					dict = namesDict;
					item = dict[name];
				}
			}

			if (item != null)
			{
				// One level of reference is resolved; a null result leaves the stored entry
				// unchanged.
				if (item.Type == PdfCosObjectType.IndirectReference)
				{
					item = this.ReduceWindow(item as PdfCosIndirectReference, this._securityHandler, true, "");
				}
			}
			
			if (item != null)
			{
				dict[name] = item;

				if (item.Type == PdfCosObjectType.Cos || item.Type == PdfCosObjectType.Dictionary || item.Type == PdfCosObjectType.Array)
				{
					// Container values have their nested references resolved in place.
					this.RegisterLine(item, false, true);
				}
			}
		}

		internal PdfCosDictionary EnableForm()
		{
			// Process Each Page
			//
			PdfCosDictionary pageTreeRoot = this._catalog[PdfNames.Pages] as PdfCosDictionary;

			// Links kids to parents and appends pages, as in CopyPartition; it requires Pages to
			// be a dictionary already.
			this._optimizeAttachDocument(pageTreeRoot);


			// Explore Outlines if any

			PdfCosDictionary outlinesDict = this._catalog[PdfNames.Outlines] as PdfCosDictionary;
			
			if (outlinesDict == null)
			{
				PdfCosIndirectReference outlinesDictRef = this._catalog[PdfNames.Outlines] as PdfCosIndirectReference;
				
				if (outlinesDictRef != null)
				{
					// A referenced Outlines dictionary is resolved for processing but not stored
					// back into the catalog.
					outlinesDict = this.ReduceWindow(outlinesDictRef, this._securityHandler, true, "") as PdfCosDictionary;
				}
			}

			if (outlinesDict != null)
			{
				// registerObject true resets container object numbers while resolving, so the
				// outline tree can be written out as new objects.
				this.RegisterLine(outlinesDict, true, true);
			}
	
			// Returns null when the catalog has no Outlines entry.
			return outlinesDict;
		}
		
		/// <summary>
		/// Optimize JavaScript.
		/// </summary>
		internal void ProcessNetwork()
		{
			// Same Names resolution as AttachIcon, with the result cached in the catalog.
			PdfCosDictionary namesDict = this._catalog[PdfNames.Names] as PdfCosDictionary;
			if (namesDict == null)
			{
				PdfCosIndirectReference namesDictRef = this._catalog[PdfNames.Names] as PdfCosIndirectReference;

				if (namesDictRef != null)
				{
					namesDict = this.ReduceWindow(namesDictRef, this._securityHandler, true, "") as PdfCosDictionary;

					if (namesDict != null)
					{
						this._catalog[PdfNames.Names] = namesDict;
					}
				}
			}

			if (namesDict != null)
			{
				// The JavaScript name tree is resolved, stored directly, and all of its nested
				// references resolved with object numbers reset.
				PdfCosDictionary javascriptEntries = namesDict[PdfNames.JavaScript] as PdfCosDictionary;
				if (javascriptEntries == null)
				{
					PdfCosIndirectReference javascriptEntriesRef = namesDict[PdfNames.JavaScript] as PdfCosIndirectReference;

					if (javascriptEntriesRef != null)
					{
						javascriptEntries = this.ReduceWindow(javascriptEntriesRef, this._securityHandler, true, "") as PdfCosDictionary;
					}
				}

				if (javascriptEntries != null)
				{
					namesDict[PdfNames.JavaScript] = javascriptEntries;
					this.RegisterLine(javascriptEntries, true, true);
				}
			}
		}

		/// <summary>
		///Optimize EmbeddedFiles.
		/// </summary>
         /// <param name="optimizeAttachedFiles"></param>
        internal void EditActivity(bool optimizeAttachedFiles)
		{
			// Names is resolved and cached in the catalog, as in ProcessNetwork.
			PdfCosDictionary namesDict = this._catalog[PdfNames.Names] as PdfCosDictionary;
			if (namesDict == null)
			{
				PdfCosIndirectReference namesDictRef = this._catalog[PdfNames.Names] as PdfCosIndirectReference;

				if (namesDictRef != null)
				{
					namesDict = this.ReduceWindow(namesDictRef, this._securityHandler, true, "") as PdfCosDictionary;

					if (namesDict != null)
					{
						this._catalog[PdfNames.Names] = namesDict;
					}
				}
			}

			if (namesDict != null)
			{
				PdfCosDictionary embeddedFilesNames = namesDict[PdfNames.EmbeddedFiles] as PdfCosDictionary;
				if (embeddedFilesNames == null)
				{
					PdfCosIndirectReference embeddedFilesNamesRef = namesDict[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;

					if (embeddedFilesNamesRef != null)
					{
						embeddedFilesNames = this.ReduceWindow(embeddedFilesNamesRef, this._securityHandler, true, "") as PdfCosDictionary;
					}
				}

				if (embeddedFilesNames != null)
				{
					namesDict[PdfNames.EmbeddedFiles] = embeddedFilesNames;
					// optimizeAttachedFiles is passed as isInlineObjRef; when false, ReduceWindow
					// does not reparse cached streams and does not queue unloaded stream data for
					// repair.
					this.RegisterLine(embeddedFilesNames, true, optimizeAttachedFiles);
				}
			}
		}

		/// <summary>
		/// Optimize Dests for Go-To actions in outlines and link annotations.
		/// </summary>
		internal void DeleteEmulator()
		{
			// Names is resolved and cached in the catalog, as in the other name-tree helpers.
			PdfCosDictionary namesDict = this._catalog[PdfNames.Names] as PdfCosDictionary;
			if (namesDict == null)
			{
				PdfCosIndirectReference namesDictRef = this._catalog[PdfNames.Names] as PdfCosIndirectReference;

				if (namesDictRef != null)
				{
					namesDict = this.ReduceWindow(namesDictRef, this._securityHandler, true, "") as PdfCosDictionary;

					if (namesDict != null)
					{
						this._catalog[PdfNames.Names] = namesDict;
					}
				}
			}

			if (namesDict != null)
			{
				PdfCosDictionary dests = namesDict[PdfNames.Dests] as PdfCosDictionary;
				if (dests == null)
				{
					PdfCosIndirectReference destsRef = namesDict[PdfNames.Dests] as PdfCosIndirectReference;

					if (destsRef != null)
					{
						dests = this.ReduceWindow(destsRef, this._securityHandler, true, "") as PdfCosDictionary;
					}
				}

				if (dests != null)
				{
					namesDict[PdfNames.Dests] = dests;
					// Named destinations are resolved recursively with object numbers reset, like
					// the JavaScript tree.
					this.RegisterLine(dests, true, true);
				}
			}
		}

		/// <summary>
		/// Read document page.
		/// </summary>
		/// <param name="pageIndex"></param>
        /// <param name="optimizeAnnotations"></param>
        /// <param name="optimizeContents"></param>
        internal PdfCosDictionary JoinProject(int pageIndex, bool optimizeAnnotations, bool optimizeContents)
		{
			// Bounded by the count from DisposeServer, so that call must come first.
			if (pageIndex < 0 || pageIndex >= this._pageCount)
			{
				throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(486487));
			}
			// Walks the page tree from the root each time rather than using _pages.
			PdfCosDictionary page = this.ResolveAssistant(pageIndex);


			// Keys returns a string array, as used at 2973, so replacing values inside the loop
			// does not disturb the iteration.
			foreach (string key in page.Keys)
			{
				// The branch for this key processes page[PdfNames.Annots] only when
				// optimizeAnnotations is set.
				if (key == SelectionResolver.NavigateProcess(16855))
				{
					if (optimizeAnnotations)
					{
						// Resolve each annotation content.
                        this.RegisterLine(page[PdfNames.Annots], false, true);
					}
				}
				else if (key == SelectionResolver.NavigateProcess(452235))
				{
					if (optimizeContents)
					{
						// Contents are touched only when optimizeContents is set; direct values
						// are left as they are.
						PdfCosObject cosContents = page[PdfNames.Contents];
						// Try to resolve stream value directly, 
						// so we can create Streams class instance.
						//
						if (cosContents.Type == PdfCosObjectType.IndirectReference)
						{
							// The object number is kept so the cache entry can be cleared after
							// resolution.
							PdfCosIndirectReference cosContentsIndRef = cosContents as PdfCosIndirectReference;
							long contentStreamObjNum = cosContentsIndRef.ObjectNumber;
							// A referenced object that fails to resolve leaves cosContents null,
							// and the Type checks below then read a null reference.
							cosContents = this.ReduceWindow(cosContentsIndRef, this._securityHandler, true, "");

							if (cosContents.Type == PdfCosObjectType.Cos)
							{
								// needed to register obj of cos type if it is reread from stream object;
								this._xref[contentStreamObjNum].ReferencedObject = null;
								PdfCosArray array = new PdfCosArray();
								array.Add(cosContentsIndRef);
								// A single content stream is kept as its reference but wrapped in
								// a one-element array, so callers always find an array here;
								// clearing the cache forces the next read to reparse.
								page[PdfNames.Contents] = array;
							}
							else if (cosContents.Type == PdfCosObjectType.Array)
							{
								// needed to register obj of cos type if it is reread from stream object;
								this._xref[contentStreamObjNum].ReferencedObject = null;
								// A referenced array of streams replaces the reference directly,
								// and its cache entry is cleared so it is parsed again when next
								// resolved.
								page[PdfNames.Contents] = cosContents;
							}
						}
					}
				}
				else if (key == SelectionResolver.NavigateProcess(456159))
				{
					// Resources are resolved one level, then six of their categories are resolved
					// one level each; ExtGState is left as stored here, unlike in
					// _inheritResources.
					PdfCosObject cosResources = page[PdfNames.Resources];
					// Try to resolve stream value directly, 
					// so we can create Streams class instance.
					//
					if (cosResources.Type == PdfCosObjectType.IndirectReference)
					{
						PdfCosIndirectReference cosResourcesIndRef = cosResources as PdfCosIndirectReference;
						cosResources = this.ReduceWindow(cosResourcesIndRef, this._securityHandler, true, "");
					}
					// Unresolvable resources are skipped and the entry keeps its reference.
					if (cosResources == null)
					{
						continue;
					}
					page[PdfNames.Resources] = cosResources;

					PdfCosDictionary resources = cosResources as PdfCosDictionary;

					PdfCosIndirectReference dictRef = resources[PdfNames.Font] as PdfCosIndirectReference;
					if (dictRef != null)
					{
						resources[PdfNames.Font] = this.ReduceWindow(dictRef, this._securityHandler, true, "");
					}
					dictRef = resources[PdfNames.XObject] as PdfCosIndirectReference;
					if (dictRef != null)
					{
						resources[PdfNames.XObject] = this.ReduceWindow(dictRef, this._securityHandler, true, "");
					}
					dictRef = resources[PdfNames.ColorSpace] as PdfCosIndirectReference;
					if (dictRef != null)
					{
						resources[PdfNames.ColorSpace] = this.ReduceWindow(dictRef, this._securityHandler, true, "");
					}
					dictRef = resources[PdfNames.Pattern] as PdfCosIndirectReference;
					if (dictRef != null)
					{
						resources[PdfNames.Pattern] = this.ReduceWindow(dictRef, this._securityHandler, true, "");
					}
					dictRef = resources[PdfNames.Shading] as PdfCosIndirectReference;
					if (dictRef != null)
					{
						resources[PdfNames.Shading] = this.ReduceWindow(dictRef, this._securityHandler, true, "");
					}
                    dictRef = resources[PdfNames.Properties] as PdfCosIndirectReference;
                    if (dictRef != null)
                    {
                        resources[PdfNames.Properties] = this.ReduceWindow(dictRef, this._securityHandler, true, "");
                    }

					resources.SplitCommand = false;
				}
				else if (key == SelectionResolver.NavigateProcess(453787))
				{
					// Resolve transparency group.
					this.RegisterLine(page[PdfNames.Group], false, true);
				}
				else
				{
					// Every other key has one level of reference resolved and stored directly.
					PdfCosObject obj = page[key];

					if (obj.Type == PdfCosObjectType.IndirectReference)
					{
						obj = this.ReduceWindow(obj as PdfCosIndirectReference, this._securityHandler, true, "");
						page[key] = obj;
					}
				}
			}

			page.SplitCommand = false;
			
			return page;
		}
				
		/// <summary>
        /// Read document pages.
        /// </summary>
        /// <param name="pageIndexes">Array of page indexes.</param>
        /// <param name="optimizeResources">Whether to copy the pages and resolve their content.</param>
        /// <param name="optimizeAnnotations">Whether to keep the cross-reference table changes made while copying.</param>
        /// <returns>PdfCosDictionary.</returns>
        internal PdfCosDictionary[] SelectVector(int[] pageIndexes, bool optimizeResources, bool optimizeAnnotations)
		{
            // The live table is saved and restored at the end, so whatever array is used while
            // copying, callers keep the original.
            PdfXrefEntry[] xRef = this._xref;

			// When resources are copied but annotations are not kept, the work runs on a new array
			// holding a new PdfXrefEntry built from each existing entry, and that array is dropped
			// afterwards.
			if (optimizeResources && !optimizeAnnotations)
			{
				PdfXrefEntry[] newXRef = new PdfXrefEntry[this._xref.Length];
				
				// Prepare clear xRef.
				for (int i = 0; i < newXRef.Length; i++)
				{
					if (this._xref[i] != null)
					{
						newXRef[i] = new PdfXrefEntry(this._xref[i]);
					}
				}

				this._xref = newXRef;
			}

            PdfCosDictionary[] pageArray = new PdfCosDictionary[pageIndexes.Length];
			
			for (int i = 0; i < pageIndexes.Length; i++)
			{
				PdfCosDictionary page = null;

                // Cached pages from the tree walks are used when present; an index past _pages
                // falls back to the tree search.
                if (pageIndexes[i] < this._pages.Count)
				{
					page = this._pages[pageIndexes[i]];
				}

				if (page == null)
				{
                    page = this.ResolveAssistant(pageIndexes[i]);
				}

				// Inherited and own resources are merged into the page before it is copied.
				this._inheritResources(page);

				if (optimizeResources)
				{
					// The original object number is read before copying and restored on the copy,
					// keeping ReplaceContext lookups and writers tied to the source page.
					long objNum = (page as PdfCosDictionaryContainer).OriginalObjectNumber;

					page = SolutionInvoker.BatchBuildLine(page);
					(page as PdfCosDictionaryContainer).OriginalObjectNumber = objNum;
					// Resolves every reference in the copy and resets container object numbers so
					// nested objects can be written as new ones.
					this.RegisterLine(page, true, true);


					// A fresh array holding the same annotation elements replaces the page's
					// Annots array.
					PdfCosObject xAnnots = page[PdfNames.Annots];
					if ((xAnnots as PdfCosArray) != null)
					{
						PdfCosArray cosAnnotationsArr = new PdfCosArray();
						for (int j = 0; j < (xAnnots as PdfCosArray).Length; j++)
						{
							cosAnnotationsArr.Add((xAnnots as PdfCosArray)[j]);
						}
						page[PdfNames.Annots] = cosAnnotationsArr;
					}
				}

				// Pass down inheritable page objects

				this._inheritDocumentInfo(page, PdfNames.MediaBox);
				// MediaBox and the other boxes, then Rotate, are copied from the nearest ancestor
				// only when the page lacks them.
				this._inheritDocumentInfo(page, PdfNames.CropBox);
				this._inheritDocumentInfo(page, PdfNames.TrimBox);
				this._inheritDocumentInfo(page, PdfNames.BleedBox);
				this._inheritDocumentInfo(page, PdfNames.ArtBox);

				// Rotate
				this._inheritRotation(page);

                // Each result slot matches the order of pageIndexes, including repeated indexes.
                pageArray[i] = page;
			}

            // Restores the table saved at the start.
            this._xref = xRef;

            return pageArray;
		}

		/// <summary>
		/// Pass down inheritable attribute.
		/// </summary>
        /// <param name="page">Page dictionary.</param>
        /// <param name="boxName">Box name.</param>
        private void _inheritDocumentInfo(PdfCosDictionary page, PdfCosName boxName)
        {
            // Nothing happens when the page already has the box.
            if (page[boxName] == null)
            {
                PdfCosArray box = null;

                if (page[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference parentRef = page[PdfNames.Parent] as PdfCosIndirectReference;

                    // Runs when Parent is a reference: it climbs cached xref objects only and
                    // stops at the first missing entry or uncached parent, without parsing
                    // anything.
                    while (parentRef != null)
                    {
                        PdfXrefEntry parentXRef = this._xref[parentRef.ObjectNumber];

                        if (parentXRef == null)
                        {
                            break;
                        }

                        PdfCosDictionary parent = parentXRef.ReferencedObject as PdfCosDictionary;
                        if (parent == null)
                        {
                            break;
                        }

                        box = parent[boxName] as PdfCosArray;

                        if (box != null)
                        {
                            break;
                        }

                        parentRef = parent[PdfNames.Parent] as PdfCosIndirectReference;
                    }

		
                    // Runs when Parent is a direct dictionary, as the tree walks leave it; exactly
                    // one of the two loops does work, so this one does not overwrite the first
                    // loop's result.
                    HashSet<PdfCosDictionary> referenceSet = new HashSet<PdfCosDictionary>();
                    PdfCosDictionary parentDict = page[PdfNames.Parent] as PdfCosDictionary;

                    while (parentDict != null)
                    {
                        // The visited set ends the climb if the Parent chain loops.
                        if (referenceSet.Contains(parentDict))
                        {
                            break;
                        }

                        referenceSet.Add(parentDict);
                        box = parentDict[boxName] as PdfCosArray;

                        if (box == null)
                        {
                            PdfCosIndirectReference boxRef = parentDict[boxName] as PdfCosIndirectReference;

                            if (boxRef != null)
                            {
                                // A referenced box is resolved through its xref entry and cached
                                // there; a missing entry ends the climb.
                                PdfXrefEntry boxXRef = this._xref[boxRef.ObjectNumber];
                                if (boxXRef == null)
                                {
                                    break;
                                }

                                if (boxXRef.ReferencedObject == null)
                                {
                                    boxXRef.ReferencedObject = this.ReduceWindow(boxRef, this._securityHandler, true, "") as PdfCosArray;
                                }

                                box = boxXRef.ReferencedObject as PdfCosArray;
                            }
                        }

                        if (box != null)
                        {
                            break;
                        }

                        parentDict = parentDict[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (box != null)
                {
                    // The ancestor's array object is stored on the page as is, so the page and the
                    // ancestor share it.
                    page[boxName] = box;
                }
            }
        }
				
		
		private void _inheritRotation(PdfCosDictionary page)
        {
            // Same two-loop climb as _inheritDocumentInfo, looking for a numeric Rotate.
            if (page[PdfNames.Rotate] == null)
            {
                PdfCosNumber rotation = null;

                if (page[PdfNames.Parent] != null)
                {
                    // Used when Parent is a reference; only cached parents are read.
                    PdfCosIndirectReference parentRef = page[PdfNames.Parent] as PdfCosIndirectReference;

                    while (parentRef != null)
                    {
                        PdfXrefEntry parentXRef = this._xref[parentRef.ObjectNumber];

                        if (parentXRef == null)
                        {
                            break;
                        }

                        PdfCosDictionary parent = parentXRef.ReferencedObject as PdfCosDictionary;
                        if (parent == null)
                        {
                            break;
                        }

                        rotation = parent[PdfNames.Rotate] as PdfCosNumber;

                        if (rotation != null)
                        {
                            break;
                        }

                        parentRef = parent[PdfNames.Parent] as PdfCosIndirectReference;
                    }


					// Used when Parent is a direct dictionary, with a visited set against loops.
					HashSet<PdfCosDictionary> referenceSet = new HashSet<PdfCosDictionary>();
                    PdfCosDictionary parentDict = page[PdfNames.Parent] as PdfCosDictionary;

                    while (parentDict != null)
                    {
                        if (referenceSet.Contains(parentDict))
                        {
                            break;
                        }

                        bool add = referenceSet.Add(parentDict);

                        rotation = parentDict[PdfNames.Rotate] as PdfCosNumber;

                        if (rotation == null)
                        {
                            PdfCosIndirectReference boxRef = parentDict[PdfNames.Rotate] as PdfCosIndirectReference;

                            if (boxRef != null)
                            {
                                PdfXrefEntry boxXRef = this._xref[boxRef.ObjectNumber];
                                if (boxXRef == null)
                                {
                                    break;
                                }

                                if (boxXRef.ReferencedObject == null)
                                {
                                    // A referenced Rotate is resolved and cached in its own entry,
                                    // then accepted only if it is a number.
                                    boxXRef.ReferencedObject = this.ReduceWindow(boxRef, this._securityHandler, true, "");
                                }

                                rotation = boxXRef.ReferencedObject as PdfCosNumber;
                            }
                        }

                        if (rotation != null)
                        {
                            break;
                        }

                        parentDict = parentDict[PdfNames.Parent] as PdfCosDictionary;
                    }
                }
                

                if (rotation != null)
                {
                    // The ancestor's number object is stored on the page unchanged.
                    page[PdfNames.Rotate] = rotation;
                }
            }
        }


		/// <summary>
		/// Attach inherited and own resources to the page.
		/// </summary>
		private void _inheritResources(PdfCosDictionary page)
		{
		    // Will hold the nearest ancestor's resources dictionary, found by the same two-form
		    // Parent climb used for boxes.
		    PdfCosDictionary parentPage = null;
            
            if (page[PdfNames.Parent] != null)
            {
                // Reference form of Parent: only cached ancestors are inspected.
                PdfCosIndirectReference parentRef = page[PdfNames.Parent] as PdfCosIndirectReference;
                while (parentRef != null)
                {
					PdfXrefEntry parentXRef = this._xref[parentRef.ObjectNumber];
                    if (parentXRef == null)
                    {
                        break;
                    }

                    PdfCosDictionary parent = parentXRef.ReferencedObject as PdfCosDictionary;
                    if (parent == null)
                    {
                        break;
                    }

                    parentPage = parent[PdfNames.Resources] as PdfCosDictionary;
                    if (parentPage != null)
                    {
                        break;
                    }

                    parentRef = parent[PdfNames.Parent] as PdfCosIndirectReference;
                }

			
                // Direct form of Parent, with a visited set that ends the climb on loops.
                HashSet<PdfCosDictionary> referenceSet = new HashSet<PdfCosDictionary>();
                PdfCosDictionary parentDict = page[PdfNames.Parent] as PdfCosDictionary;

                while (parentDict != null)
                {
                    if (referenceSet.Contains(parentDict))
                    {
                        break;
                    }

                    bool add = referenceSet.Add(parentDict);

                    parentPage = parentDict[PdfNames.Resources] as PdfCosDictionary;
                    
					if (parentPage == null)
                    {
                        PdfCosIndirectReference resourcesRef = parentDict[PdfNames.Resources] as PdfCosIndirectReference;

						if (resourcesRef != null)
						{
							// A referenced ancestor Resources is resolved through its xref entry
							// and cached there.
							PdfXrefEntry resourcesXRef = this._xref[resourcesRef.ObjectNumber];

							if (resourcesXRef != null)
							{
								if (resourcesXRef.ReferencedObject == null)
								{
									resourcesXRef.ReferencedObject = this.ReduceWindow(resourcesRef, this._securityHandler, true, "");
								}

								parentPage = resourcesXRef.ReferencedObject as PdfCosDictionary;
							}

						}
                    }
                    
					if (parentPage != null)
                    {
                        break;
                    }

                    parentDict = parentDict[PdfNames.Parent] as PdfCosDictionary;
                }
			}
        
			// The page's own Resources may be direct or referenced.
			PdfCosDictionary pageDict = page[PdfNames.Resources] as PdfCosDictionary;
			
			// Attach inherited Resources to the page if any.
			if (pageDict == null)
			{
				PdfCosIndirectReference pageRef = page[PdfNames.Resources] as PdfCosIndirectReference;

				if (pageRef != null)
				{
					PdfXrefEntry pageXRef = this._xref[pageRef.ObjectNumber];

					if (pageXRef != null)
					{
						if (pageXRef.ReferencedObject == null)
						{
							pageXRef.ReferencedObject = this.ReduceWindow(pageRef, this._securityHandler, true, "");
						}

						pageDict = pageXRef.ReferencedObject as PdfCosDictionary;

						if (pageDict != null)
						{
							// Only a Resources object reached through a reference has its Type
							// entry set to null here.
							pageDict[PdfNames.Type] = null;
						}
					}
				}
			}

			if (pageDict != null)
			{
				// Each resource category is resolved one level in place and its dictionary flagged
				// through DeployStore, which RegisterLine treats as a reason to descend.
				this._resolveResourceEntry(PdfNames.Font, pageDict);
				this._resolveResourceEntry(PdfNames.XObject, pageDict);
				this._resolveResourceEntry(PdfNames.ExtGState, pageDict);
				this._resolveResourceEntry(PdfNames.Shading, pageDict);
				this._resolveResourceEntry(PdfNames.Pattern, pageDict);
				this._resolveResourceEntry(PdfNames.Properties, pageDict);
				this._resolveResourceEntry(PdfNames.ColorSpace, pageDict);
			}

			// The ancestor's categories are resolved the same way; that shared dictionary is
			// modified in place.
			if (parentPage != null)
			{
				this._resolveResourceEntry(PdfNames.Font, parentPage);
				this._resolveResourceEntry(PdfNames.XObject, parentPage);
				this._resolveResourceEntry(PdfNames.ExtGState, parentPage);
				this._resolveResourceEntry(PdfNames.Shading, parentPage);
				this._resolveResourceEntry(PdfNames.Pattern, parentPage);
				this._resolveResourceEntry(PdfNames.Properties, parentPage);
				this._resolveResourceEntry(PdfNames.ColorSpace, parentPage);
			}

			if (pageDict != null && parentPage != null)
			{
				// When the page and an ancestor have different resource dictionaries,
				// FormProvider.BuildPage produces the combined result; the same object on both
				// sides is kept as is.
				if (pageDict != parentPage)
				{
                    // resource dicts for page and its parents are not null
                    pageDict = FormProvider.BuildPage(pageDict, parentPage);
				}
			}
			else
			{
				// This branch also runs when only the page has resources: pageDict then takes the
				// null parentPage, and the page's Resources entry is not reassigned below.
				pageDict = parentPage;
			}

			if (pageDict != null)
			{
				// A container is replaced by a plain dictionary built from its UpdateVector, so
				// the page holds a plain dictionary.
				if (pageDict.Type == PdfCosObjectType.Cos)
				{
					pageDict = new PdfCosDictionary(pageDict.UpdateVector);
				}

				page[PdfNames.Resources] = pageDict;
			}
		}

		private void _resolveResourceEntry(PdfCosName name, PdfCosDictionary dict)
		{
			// Only referenced entries change; direct values and references with no xref entry stay
			// as they are.
			PdfCosIndirectReference itemRef = dict[name] as PdfCosIndirectReference;
			if (itemRef != null)
			{
				PdfXrefEntry itemXRef = this._xref[itemRef.ObjectNumber];

				if (itemXRef != null)
				{
					if (itemXRef.ReferencedObject == null)
					{
						// The result is cached in the xref entry, so pages sharing a resource
						// resolve it once.
						itemXRef.ReferencedObject = this.ReduceWindow(itemRef, this._securityHandler, true, "");
					}

					PdfCosDictionary itemDict = itemXRef.ReferencedObject as PdfCosDictionary;
					if (itemDict != null)
					{
						// This flag makes RegisterLine push the dictionary for traversal even
						// where the item's type alone would not.
						itemDict.DeployStore = true;
					}
					// The entry is replaced by the cached object, even when resolution produced
					// null.
					dict[name] = itemXRef.ReferencedObject;
				}
			}
		}

		/// <summary>
		/// Get page based on zero-based page index.
		/// </summary>
		/// <param name="pageIndex"></param>
		/// <returns></returns>
		internal PdfCosDictionary ExtractDockingPane(int pageIndex)
		{
			// Bounded by the page count from DisposeServer.
			if (pageIndex < 0 || pageIndex >= this._pageCount)
			{
				throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(486487));
			}
            PdfCosDictionary page = this.ResolveAssistant(pageIndex);

			// Boxes are inherited onto the tree page first so the copies below carry the ancestor
			// values.
			this._inheritDocumentInfo(page, PdfNames.MediaBox);
			this._inheritDocumentInfo(page, PdfNames.CropBox);

			// The new dictionary holds only the entries needed to draw the page, sharing values
			// with the source page.
			PdfCosDictionary singlePage = new PdfCosDictionary();

			singlePage[PdfNames.MediaBox] = page[PdfNames.MediaBox];
			singlePage[PdfNames.CropBox] = page[PdfNames.CropBox];
			singlePage[PdfNames.Rotate] = page[PdfNames.Rotate];
			singlePage[PdfNames.Contents] = page[PdfNames.Contents];
			singlePage[PdfNames.Resources] = page[PdfNames.Resources];
			singlePage[PdfNames.Group] = page[PdfNames.Group];

			singlePage[PdfNames.Annots] = page[PdfNames.Annots];
			// Resolves all references in the new dictionary and resets container object numbers,
			// so it can be written without the source tree.
			this.RegisterLine(singlePage, true, true);

			this._inheritDocumentInfo(singlePage, PdfNames.MediaBox);
			this._inheritDocumentInfo(singlePage, PdfNames.CropBox);

			// A new array holding the same annotation elements replaces the shared Annots array.
			PdfCosArray annots = singlePage[PdfNames.Annots] as PdfCosArray;

			if (annots != null)
			{
				PdfCosArray newAnnots = new PdfCosArray();

				for (int i = 0; i < annots.Length; i++)
				{
					newAnnots.Add(annots[i]);
				}

				singlePage[PdfNames.Annots] = newAnnots;
			}

			return singlePage;
		}

		#endregion

		#region Object resolvers

		/// <summary>
		/// Scans the file body object by object and rebuilds the cross-reference table.
		/// </summary>
		/// <param name="start">File offset.</param>
		/// <returns></returns>
        internal bool EditForm(long start)
		{
			// Starts scanning from the given offset; the first 1024 bytes are read only to locate
			// the header, then the position is restored.
			this._stream.Position = start;

			long tempStart = this._stream.Position;

			int chars = this._stream.Read(this._buffer, 0, 1024);

			this._stream.Position = tempStart;

			byte[] TrailerHeader = { (byte)'%', (byte)'P', (byte)'D', (byte)'F', (byte)'-' };

			int num = ImageSettings.NavigateProcess(this._buffer, 0, TrailerHeader);
			
			// When the header marker is found, scanning skips it plus the three-byte version: 5 +
			// 3 = 8 bytes past the marker.
			if (num >=0)
                this._stream.Position = tempStart + num + 8; // Move to version number

			PdfCosObject encrypt = null;
			PdfCosObject id = null;
			PdfCosObject root = null;
			PdfCosObject info = null;
			PdfCosObject prev = null;
            
			// The names differ from the roles: lineLength holds the last number read, lineOffset
			// the one before it, objGenNumber the last number's position and lineGenNumber the
			// previous number's position.
			long lineOffset = 0;
			long lineLength = 0;
			long maxObjectNumber = 0;
			long lineGenNumber = 0;
			long objGenNumber = 0;

			// Each element is {object number, generation, file offset}, collected during the scan
			// and turned into xref entries once the table size is known.
			List<long[]> objects = new List<long[]>();

			int num2 = 0;
            long pos;
            PluginStack token;

			do
			{
				pos = this._stream.Position;

				num2 = this._parser.EditAspect.UpdateOptions(this._buffer, out token);
				
				// A number token shifts the two-number window. For "12 0" at positions P1 and P2,
				// the window ends as lineOffset 12, lineLength 0, lineGenNumber P1.
				if (token == 0)
				{
					lineGenNumber = objGenNumber;
					lineOffset = lineLength;

					objGenNumber = pos;
														
					lineLength = (int)ConditionTable.SplitBookmark(this._buffer, 0, num2);
				}
				
				// This token closes an object header, so the window from the example is stored as
				// {12, 0, P1}: object 12, generation 0, found at offset P1.
				if (token == PluginStack.userDataHeader)
				{
					// An object number cannot exceed the number of bytes in the file.
					if (lineOffset >= 0 && lineOffset < this._stream.Length)
					{
						// maxObjectNumber grows to the largest accepted object number, which later
						// sizes the table.
						long[] newObject = { lineOffset, lineLength, lineGenNumber };
						objects.Add(newObject);

						if (lineOffset > maxObjectNumber)
						{
							maxObjectNumber = lineOffset;
						}
					}

					// Reads the dictionary and stream after the header; the encrypt and id
					// arguments are also updated inside when that dictionary has the compared
					// type.
					PdfCosDictionary temp = this.DisableConfig(ref encrypt, ref id);

					if (temp != null)
					{
						// Dictionaries whose Type matches the compared value also supply trailer
						// entries; a key missing here keeps the value seen in an earlier one.
						if (temp.GetKeyValueAsString(PdfNames.Type, "") == SelectionResolver.NavigateProcess(458139))
						{
							if (temp[PdfNames.Encrypt] != null)
							{
								encrypt = temp[PdfNames.Encrypt];
							}

							if (temp[PdfNames.ID] != null)
							{
								id = temp[PdfNames.ID];
							}

							if (temp[PdfNames.Root] != null)
							{
								root = temp[PdfNames.Root];
							}

							if (temp[PdfNames.Info] != null)
							{
								info = temp[PdfNames.Info];
							}

							if (temp[PdfNames.Prev] != null)
							{
								prev = temp[PdfNames.Prev];
							}

                            // The trailer is rebuilt as a stream carrying any decoded body, so
                            // ExitWindow can decode its entries after the scan.
                            PdfCosStream trailer = new PdfCosStream(temp.UpdateVector);
							// Size is one more than the largest object number seen so far, for
							// example 41 when object 40 is the highest.
							trailer[PdfNames.Size] = new PdfCosNumber((double)(maxObjectNumber + 1));
							PdfCosStream stream = temp as PdfCosStream;
							if (stream != null)
							{
								trailer.InternalStream = stream.InternalStream;
							}
							trailer[PdfNames.Root] = root;
							trailer[PdfNames.Encrypt] = encrypt;
							trailer[PdfNames.Info] = info;
							trailer[PdfNames.Prev] = prev;
							trailer[PdfNames.ID] = id;
							// Inserting at the front makes the last one found during the scan
							// become _trailers[0].
							this._trailers.Insert(0, trailer);
						}
					}
				}

                // A dictionary token that is not preceded by an object header contributes its
                // entries the same way as the typed dictionaries above.
                if (token == PluginStack.lineHandle)
				{
					PdfCosDictionary dict = this._parser.SplitBookmark(this._buffer, 0L, 0);
					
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

					PdfCosDictionary trailer = new PdfCosDictionary();
					trailer[PdfNames.Size] = new PdfCosNumber((double)(maxObjectNumber + 1));
					trailer[PdfNames.Root] = root;
					trailer[PdfNames.Encrypt] = encrypt;
					trailer[PdfNames.Info] = info;
					trailer[PdfNames.Prev] = prev;
					trailer[PdfNames.ID] = id;

					// This trailer is a plain dictionary, so the decoding loop below skips it.
					this._trailers.Insert(0, trailer);
				}

                if (token == PluginStack.rootNames)
				{
                    // One byte after this token is consumed before scanning continues.
                    int readVar = this._stream.ReadByte();
				}
			}
			while (token != PluginStack.logID);

			// Sized to hold every object number found, keeping any existing slots.
			this.TestPackage(maxObjectNumber + 1);
						
			for (int i = 0; i < objects.Count; i++)
			{
				long[] dat = objects[i];

                lineOffset = dat[0];
				lineLength = dat[1];
				lineGenNumber = dat[2];

				// Entries from the scan are written first and unconditionally, so they take
				// precedence over the stream-based entries added next, which only fill empty
				// slots.
				this._xref[lineOffset] = new PdfXrefEntry(lineGenNumber, (int)lineLength, 'n');
			}

			// Stream-based trailers are decoded with no offset shift, filling slots the scan did
			// not find.
			for (int j = 0; j < this._trailers.Count; j++)
			{
				PdfCosStream trailer = this._trailers[j] as PdfCosStream;

				if (trailer != null)
				{
					int maxRefNum = trailer.ListActivator(SelectionResolver.NavigateProcess(26693), 0);
					this.ExitWindow(trailer, maxRefNum, 0);
				}
			}

			// Need to set xRef free entry to offset 0.
			//
			this._xref[0] = new PdfXrefEntry(0, 65536, 'f');

			return true;
		}

        /// <summary>
        /// Read dictionary object declaration to PdfCosDictionary.
        /// </summary>
        /// <param name="encrypt"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private PdfCosDictionary DisableConfig(ref PdfCosObject encrypt, ref PdfCosObject id)
        {
            PluginStack token;
            long streamLength = 0;
            long dataStart = 0;
            PdfCosDictionary dict = null;
            string type = null;

            // Reads one token; only a dictionary opening leads to parsing, otherwise dict stays
            // null.
            this._parser.EditAspect.UpdateOptions(this._buffer, out token);

            if (token == PluginStack.lineHandle)
            {
                dict = this._parser.SplitBookmark(this._buffer, 0L, 0);                 
                
                // An unparsable dictionary after an object header aborts the whole scan with an
                // exception.
                if (dict == null)
                {
                    throw new PdfInvalidDataException(SelectionResolver.NavigateProcess(486508));
                }

                // Dictionaries whose Type matches the compared value pass their Encrypt and ID
                // entries back through the ref parameters.
                type = dict.ReplaceContext(SelectionResolver.NavigateProcess(24463), "");

                if (type == SelectionResolver.NavigateProcess(458139))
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

                string str = dict.ReplaceContext(SelectionResolver.NavigateProcess(439), "");

                // A zero length with an indirect Length, or with the compared type value, is set
                // to 1 so the stream is still processed and its end found by scanning.
                streamLength = dict.ListActivator(SelectionResolver.NavigateProcess(454410), 0);

                if (streamLength == 0)
                {
                    // Try to check indirect reference Length. 
                    // If it is reference then there are more chances to determine
                    // length of the stream data automatically
                    if (dict[PdfNames.Length] is PdfCosIndirectReference || str == SelectionResolver.NavigateProcess(12840))
                    {
                        streamLength = 1;
                    }
                }
            }

            // Saved so the position can be restored if the next token turns out to be a number.
            long pos = this._parser.ResolveServer.Position;

            // Find the start of the stream data.  This should be the first non-whitespace character after the
            // stream keyword.
            int __dummyPropertyGet = this._parser.EditAspect.UpdateOptions(this._buffer, out token);

            // A number right after the dictionary means no stream follows; the position is
            // restored so the caller's loop reads that number as the next object header.
            if (token == 0 && dict != null)
            {
                this._parser.ResolveServer.Position = pos;
                return dict;
            }

            // Skips tokens until one of four stop tokens appears, ending at end of input at the
            // latest.
            while (token != PluginStack.parentAddress && token != PluginStack.valuesEnabled && token != PluginStack.rootNames && token != PluginStack.logID) // Move to the 'stream' token
            {
                __dummyPropertyGet = this._parser.EditAspect.UpdateOptions(this._buffer, out token);
            }

            if (token == PluginStack.parentAddress)
            {
                // One end-of-line byte after the keyword is consumed, two when it is CR followed
                // by LF, so dataStart is the first data byte.
                int ch = this._stream.ReadByte();

                if (ch == /*cr*/13)
                {
                    ch = this._stream.Peek();

                    if (ch == /*lf*/10)
                    {
                        int __dummyPropertyGet2 = this._stream.ReadByte();
                    }
                }

                dataStart = this._stream.Position; // This should be the start of the data in the stream

                if (streamLength > 0)
                {
                    // Dictionaries of the compared type have their body read into memory at once,
                    // since the scan needs their decoded entries.
                    if (type == SelectionResolver.NavigateProcess(458139))
                    {
                        PdfCosStream xrefStream = new PdfCosStream(dict.UpdateVector);

                        // The stream data cannot extend past the end of the file.
                        long available = this._stream.Length - dataStart;
                        // The length is clamped to the bytes left in the source, or 0 when
                        // dataStart is past the end.
                        if (streamLength > available)
                        {
                            streamLength = available < 0 ? 0 : available;
                        }

                        // Read directly for XRef streams
                        byte[] bytes = new byte[streamLength];
                        // The bytes are copied into a PdfBlockStream and attached to a new stream
                        // object that replaces the dictionary returned to the caller.
                        int bytesRead = this._stream.Read(bytes, 0, bytes.Length);

                        PdfBlockStream stream = new PdfBlockStream();
                        stream.Write(bytes, 0, bytes.Length);

                        xrefStream.InternalStream = stream;

                        dict = xrefStream;
                    }
                    else
                    {
                        // Other streams are skipped by jumping past their declared length and
                        // checking that the expected end token follows.
                        this._stream.Position = dataStart + streamLength;
                        int __dummyPropertyGet1 = this._parser.EditAspect.UpdateOptions(this._buffer, out token);

                        if (token != PluginStack.filterAvailable) // If endstream is not here then indeed we have wrong StreamLength. 
                        {
                            this._stream.Position = dataStart;
                            byte[] streamEnd = { (byte)'e', (byte)'n', (byte)'d', (byte)'s', (byte)'t', (byte)'r', (byte)'e', (byte)'a', (byte)'m' };
                            byte[] endobj = { (byte)'e', (byte)'n', (byte)'d', (byte)'o', (byte)'b', (byte)'j' };

                            int expectedLen = endobj.Length;
                            
							// A six-byte window is filled from the data start and slid one byte at
							// a time.
							this._stream.Read(this._buffer, 0, expectedLen);

							while (true)
							{
								// Each comparison uses expectedLen bytes, so only the first six
								// bytes of streamEnd take part; the loop also ends at end of
								// input.
								if (ImageSettings.DisconnectForm(this._buffer, 0, streamEnd, 0, expectedLen) || ImageSettings.DisconnectForm(this._buffer, 0, endobj, 0, expectedLen))
								{
									break;
								}

								ch = this._stream.ReadByte();
								if (ch == -1)
								{
									break;
								}

								for (int i = 0; i < expectedLen - 1; i++)
								{
									// Shifting left and appending the new byte keeps the window on
									// the last six bytes read.
									this._buffer[i] = this._buffer[i+1];
								}
								this._buffer[expectedLen - 1] = (byte)ch;
							}

                            streamLength = this._stream.Position - dataStart - expectedLen;
                        }
                    }
                }
            }

            // For skipped streams the source position now sits just past the matched keyword,
            // where the caller's scan resumes.
            return dict;
        }

		/// <summary>
		/// Read document default object.
		/// </summary>
		internal void DisconnectEditor()
		{
			// Takes the catalog from the cached xref object without parsing, so the object must
			// already be loaded, for example by OpenPath.
			PdfCosIndirectReference rootRef = this._trailers[0][PdfNames.Root] as PdfCosIndirectReference;

			if (rootRef != null)
			{
                PdfXrefEntry rootXRef = this._xref[rootRef.ObjectNumber];

				this._catalog = new ToolboxQueue(rootXRef.ReferencedObject as PdfCosDictionary);
			}
		}


        #endregion

        #region Document status

        /// <summary>
        /// Exposes the shared parser; reads through it move the same position this reader uses.
        /// </summary>
        internal RegistryConverter DeployEmulator
        {
            get { return this._parser; }
        }

        /// <summary>
        /// Returns the current handler, which ChangeResource, FreeAddin and PublishToolbox replace.
        /// </summary>
        internal PdfSecurityHandler DisconnectSolution
        {
            get { return this._securityHandler; }
        }

        internal string Deploy
        {
            get { return this._version; }
        }

        internal long IncreaseProcess
        {
            get { return this._xrefStart; }
        }

        internal bool FreeToolbar
        {
            get { return this._isXrefStream; }
        }

        internal ToolboxQueue FindLine
        {
            get { return this._catalog; }
        }

        internal PdfCosDictionary JoinQueue
        {
            get { return this._ocProperties; }
        }

        internal PdfCosDictionary SplitCommand
        {
            get { return this._acroForm; }
        }

        internal PdfCosDictionaryContainer SortCondition
        {
            get { return this._info; }
        }

        /// <summary>
        /// Returns the live table; during SelectVector it can be a temporary array.
        /// </summary>
        internal PdfXrefEntry[] OpenNetwork
        {
            get { return this._xref; }
        }

        internal List<PdfCosDictionaryContainer> ExtractDirectory
        {
            get { return this._pages; }
        }

        /// <summary>
        /// Reads the table length, so it needs a loaded table.
        /// </summary>
        internal long CheckFunction
        {
            get { return this._xref.Length; }
		}

        /// <summary>
        /// Gets or sets the number of pages.
        /// </summary>
        internal int UncheckGroup
        {
            // The setter changes the bound used by page lookups without touching the page tree.
            get { return this._pageCount; }
            set { this._pageCount = value; }
        }
        
        #endregion
        #region Load Document

        internal bool PublishToolbox(string password, bool optimizeAttachedFiles)
        {
            bool retVal = false;
            // The header offset, 0 for a normal file, serves both as a success check and as the
            // shift retried on misplaced section offsets.
            int rescueXRefStart = this.PublishLine();

            if (rescueXRefStart >= 0)
            {
                // A missing startxref gives -1 and a value of 0 is also rejected, so both lead to
                // a false result.
                this._xrefStart = this.JoinView();
                
                if (this._xrefStart > 0)
                {
                    // Loads the newest section and, recursively, every chained one.
                    if (this.CloneDatabase(this._buffer, this._xrefStart, rescueXRefStart))
                    {
                        retVal = true;

                        // Check XRef loaded successfully...
                        for (int i = 0; i < this._xref.Length; i++)
                        {
                            if (this._xref[i] != null)
                            {
                                // Any 'n' entry pointing outside the source marks the table as
                                // unusable, so the caller can fall back to EditForm.
                                if (this._xref[i].Type == 'n')
                                {
                                    // Loaded offsets surpass the file size. Failed to load the table properly.
                                    if (this._xref[i].Offset < 0 || this._xref[i].Offset >= this._stream.Length)
                                    {
                                        retVal = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (retVal)
            {
				// The flag decides whether encryption is set up; without it every object is read
				// with the default handler.
				if (optimizeAttachedFiles)
				{
					this.ChangeResource(password);
				}
				else
				{
					this._securityHandler = new ClientOptions();
				}

                PdfCosDictionaryContainer rootDict = null;
                // The catalog must be an indirect reference that resolves to a container; anything
                // else returns false.
                PdfCosIndirectReference rootObjRef = this._trailers[0][PdfNames.Root] as PdfCosIndirectReference;
                
                if (rootObjRef != null)
                {
                    rootDict = this.ReduceWindow(rootObjRef, this._securityHandler, true, "") as PdfCosDictionaryContainer;
                }

                retVal = rootDict != null;

                if (retVal)
                {
                    // Pages must be an indirect reference; with the flag set it must also resolve
                    // to a container.
                    PdfCosIndirectReference pagesRef = rootDict[PdfNames.Pages] as PdfCosIndirectReference;
                    
					retVal = pagesRef != null;

					if (retVal && optimizeAttachedFiles)
					{
						retVal = this.ReduceWindow(pagesRef, this._securityHandler, true, "") is PdfCosDictionaryContainer;
					}
                }
            }

            return retVal;
        }

        private void TestPackage(long size)
        {
            // The table only grows; existing entries keep their indexes when it is enlarged.
            if (this._xref == null)
            {
                this._xref = new PdfXrefEntry[size];
            }
            else if (size > this._xref.Length)
            {
                PdfXrefEntry[] temp = new PdfXrefEntry[size];
                Array.Copy(this._xref, 0, temp, 0, this._xref.Length);
                this._xref = temp;
            }
        }

        internal int PublishLine()
        {
            // Reading always starts at the beginning of the source.
            long savedPos = this._stream.Seek(0, SeekOrigin.Begin);

            int chars = this._stream.Read(this._buffer, 0, 1024);

            byte[] TrailerHeader = { (byte)'%', (byte)'P', (byte)'D', (byte)'F', (byte)'-'};

            // The header marker is searched only in the first 1024 bytes; -1 means not found.
            int num = ImageSettings.NavigateProcess(this._buffer, 0, TrailerHeader);
			
			// The version is the three bytes right after the marker; with the marker at offset 0
			// those are bytes 5 to 7.
			if (num >= 0)
                this._version = ImageInfo.ReduceOutline.FreeAddin(this._buffer, num + TrailerHeader.Length, 3); // Version
		
            // Returns the marker offset; for example 12 when 12 bytes precede the header, and that
            // value is later added to section positions on a retry.
            return num;
        }

        internal long JoinView() 
		{
            byte[] buf = new byte[4096];
			long retVal = -1;
			// Reads the last 4096 bytes, or the whole source when it is shorter.
			long location = this._stream.Length - buf.Length < 0 ? 0 : this._stream.Length - buf.Length;

			long locationValue = this._stream.Seek(location, SeekOrigin.Begin);
			int chars = this._stream.Read(buf, 0, buf.Length);

			if (chars > 0)
			{
                // Search Start xRef backwards
				byte[] startxref = { (byte)'s', (byte)'t', (byte)'a', (byte)'r', (byte)'t', (byte)'x', (byte)'r', (byte)'e', (byte)'f' };
				// The search runs backwards so the last startxref in the file wins.
				for (int i = chars - startxref.Length; i >= 0; i--)
				{
                    if (ImageSettings.DisconnectForm(buf, i, startxref, 0, startxref.Length))
					{
						// Moves past the nine keyword bytes to the value.
						i += 9; // Add 9 for the size of 'startxref'

						// Skips whitespace as tested by ImageSettings.ResolveServer, the same test
						// UpdateVector uses.
						for (; i < chars && ImageSettings.ResolveServer(buf[i]); i++)
						{
						}

						int num = i;
						// Collects the run of digits that follows.
						for (; i < chars && (buf[i] >= '0' && buf[i] <= '9'); i++)
						{
						}

                        // For a tail of "startxref\n116\n" this parses the digits "116" and
                        // returns 116.
                        retVal = ConditionTable.SplitBookmark(buf, num, i - num); // startXRefStart

						break;
					}
				}
			}

			return retVal;
		}

        internal bool CloneDatabase(byte[] buf, long xRefStart, int rescueXRefStart)
        {
            // A second visit to the same offset returns false, ending a chain that loops back on
            // itself.
            if (!this._visitedXrefStarts.Add(xRefStart))
            {
                return false;
            }

            // A true result means a section and its trailer were read, and that trailer is the
            // last one added.
            if (this.UpdateVector(buf, xRefStart, rescueXRefStart))
            {
                PdfCosDictionary newTrailer = this._trailers[this._trailers.Count - 1];
                
                // A positive value under the key from NavigateProcess(458150) is loaded before the
                // older chained section. Since loaders only fill empty slots, sections read
                // earlier win over later ones.
                long miXrefStream = (long)newTrailer.UpdateAssistant(SelectionResolver.NavigateProcess(458150), -1);
                //Check and read XRefStm
                if (miXrefStream > 0)
                {
                    if (!this.CloneDatabase(buf, miXrefStream, rescueXRefStart))
                    {
                        return false;
                    }
                }

                // Get the value of Prev.
                long miLinearRefStart = (long)newTrailer.UpdateAssistant(SelectionResolver.NavigateProcess(455792), -1);
				
				// Older sections are loaded recursively; a failure anywhere fails the whole chain.
				if (miLinearRefStart > 0)
                {
                    //  Prev value must not be equal to xrefStart
                    // and it cannot exceed file length
                    if (miLinearRefStart == xRefStart || miLinearRefStart >= this._stream.Length)
                    {
                        return false;
                    }

                    // Recursive call
                    if (!this.CloneDatabase(buf, miLinearRefStart, rescueXRefStart))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        internal bool UpdateVector(byte[] buf, long position, int rescueXRefStart)
        {
            bool hasFormatError = false;
            int addToStrtaxref = 0;

            // Up to two attempts: at the given position, and when that fails and the header was
            // not at 0, again shifted by the header offset.
            for (int i = 0; i < /*secondary attempt if rescueXRefStart != 0*/2; i++)
            {
                long loc = this._stream.Seek(position, SeekOrigin.Begin);

                // Move past whitespace
                int peek = this._stream.ReadByte();
                // Skips whitespace before the section.
                while (ImageSettings.ResolveServer(peek))
                {
                    peek = this._stream.ReadByte();
                }
                // Steps back one byte so the section parser starts at the first non-whitespace
                // character.
                this._stream.Seek(-1L, SeekOrigin.Current);

                // 'x' starts a classic table and a digit starts a stream object header; anything
                // else leaves the result false.
                if (peek == 'x')
                {
                    // Only the first section read sets the type flags; later sections keep them.
                    if (!this._xrefTypeDetected)
                    {
                        this._xrefTypeDetected = true;
                        this._isXrefStream = false;
                    }
                    hasFormatError = this.ReplaceStore(buf, addToStrtaxref);
                }
                else if (peek >= '0' && peek <= '9')
                {
                    if (!this._xrefTypeDetected)
                    {
                        this._xrefTypeDetected = true;
                        this._isXrefStream = true;
                    }

                    hasFormatError = this.FindTreeNode(buf, addToStrtaxref);
                }

                // The variable's name aside, a true value means the section was read, so success
                // or a zero shift ends the attempts.
                if (hasFormatError || rescueXRefStart == 0)
                {
                    break;
                }

                // The retry uses a position shifted by the header offset, and the same shift is
                // added to each loaded offset. Example: header at 12 and startxref 1000 retry at
                // 1012.
                position += rescueXRefStart;
                addToStrtaxref = rescueXRefStart;
            }

            // True when the section was read; false when both attempts failed or the first
            // character matched neither form.
            return hasFormatError;
        }

        /// <summary>
        /// Read table XRef
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="zero"></param>
        /// <returns></returns>
        private bool ReplaceStore(byte[] buf, int zero)
        {
            int peek;
            PluginStack token;
            // The first token must be the table keyword token, otherwise this is not a classic
            // table.
            int num = this._parser.EditAspect.UpdateOptions(buf, out token);

            if (token != PluginStack.valuesList)
            {
                return false;
            }

            while (true)
            {
                this._parser.EditAspect.EditAspect();
                peek = this._stream.Peek();

                // Subsections continue while the next byte is a digit; anything else leads to the
                // trailer.
                if (peek < '0' || peek > '9')
                {
                    break;
                }

                num = this._parser.EditAspect.UpdateOptions(buf, out token);

                if (token != 0)
                {
                    return false;
                }

                // Each subsection header gives the first object number and the number of entries.
                int xrefStart = (int)ConditionTable.SplitBookmark(buf, 0, num);

                num = this._parser.EditAspect.UpdateOptions(buf, out token);

                if (token != 0)
                {
                    return false;
                }

                int size = (int)ConditionTable.SplitBookmark(buf, 0, num);

                // A subsection cannot describe more objects than the file has bytes.
                if (xrefStart < 0 || size < 0 || (long)xrefStart + size > this._stream.Length)
                {
                    return false;
                }

                // Enlarges the table to cover the subsection before entries are stored.
                this.TestPackage(xrefStart + size);

                for (int i = xrefStart; i < (xrefStart + size); i++)
                {
                    num = this._parser.EditAspect.UpdateOptions(buf, out token);

                    if (token != 0)
                    {
                        return false;
                    }

                    // Each entry is an offset, a generation, and a one-letter type taken from the
                    // first byte of the third token.
                    long pos = ConditionTable.SplitBookmark(buf, 0, num);

                    num = this._parser.EditAspect.UpdateOptions(buf, out token);

                    if (token != 0)
                    {
                        return false;
                    }

                    int genNum = (int)ConditionTable.SplitBookmark(buf, 0, num);

                    num = this._parser.EditAspect.UpdateOptions(buf, out token);

                    // Handle wrong XRef object 0.
                    // Sometimes object 0 has incorrect xref entry.
                    char type = (char)buf[0];
                    // A subsection that claims to start at 1 but whose first line looks like
                    // object 0's free entry is renumbered: this line goes to slot 0 and the loop
                    // continues from 1, reading one line more than the count.
                    if (pos == 0 && genNum == 65535 && type == 'f' && i == 1)
                    {
                        i = 0;
                    }

                    // Slots filled by a newer section are kept; only empty ones take this entry.
                    if (this._xref[i] == null)
                    {
                        // Offsets get the retry shift from UpdateVector, which is 0 on the first
                        // attempt.
                        this._xref[i] = new PdfXrefEntry(pos + zero, genNum, type);
                    }
                }
            }

            if (this._xref == null || this._xref.Length == 0)
            {
                return false;
            }

            // Skip 'trailer'
            num = this._parser.EditAspect.UpdateOptions(buf, out token);

            // After the entries, the next token must be the trailer keyword token and then a
            // dictionary opening.
            if (token != PluginStack.syncObjectSet)
            {
                return false;
            }

            num = this._parser.EditAspect.UpdateOptions(buf, out token);

            if (token != PluginStack.lineHandle)
            {
                return false;
            }

            // Read Trailer here.
            PdfCosDictionary dict = this._parser.SplitBookmark(buf, 0L, 0);

            if (dict == null)
            {
                return false;
            }

            // The trailer is converted to a stream object and appended, so CloneDatabase can read
            // its chained offsets.
            PdfCosStream newTrailer = dict.DisableConfig();
            this._trailers.Add(newTrailer);

            return true;
        }

        /// <summary>
        /// Read table XRef
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        internal bool FindTreeNode(byte[] buf, int position)
        {
            bool retVal = false;

            // A stream section is parsed as an ordinary object at the current position.
            PdfCosStream trailer = this._parser.UpdateOptions(buf, true, "") as PdfCosStream;

            if (trailer != null)
            {
                // The entry count from the key NavigateProcess(26693) sizes the table.
                int fileXRefSize = trailer.ListActivator(SelectionResolver.NavigateProcess(26693), 0);

                // The table cannot describe more objects than the file has bytes.
                if (fileXRefSize < 0 || fileXRefSize > this._stream.Length || trailer.JoinView < 0 || trailer.JoinView >= this._stream.Length)
                {
                    return false;
                }

                // Appended before decoding, so CloneDatabase finds it as the last trailer even if
                // decoding returns false.
                this._trailers.Add(trailer);

                // The table must also cover the stream's own object number, which can exceed the
                // stated count.
                this.TestPackage(fileXRefSize);

                if (trailer.JoinView >= this._xref.Length)
                {
                    this.TestPackage(trailer.JoinView + 1);
                }
                
                // The shift applies only to 'n' offsets inside QuoteCondition.
                retVal = this.ExitWindow(trailer, fileXRefSize, position);
            }

            return retVal;
        }

        internal bool ExitWindow(PdfCosStream trailer, int fileXRefSize, int rescueXRefStart)
        {
            bool retVal = false;

            // The array under key NavigateProcess(13143) gives the byte widths of the three
            // fields; without it nothing is decoded and the result is false.
            PdfCosArray arrW = trailer[SelectionResolver.NavigateProcess(13143)] as PdfCosArray;

            if (arrW != null)
            {
                int fieldlength1 = arrW.ExtractDirectory(0);
                int fieldlength2 = arrW.ExtractDirectory(1);
                int fieldlength3 = arrW.ExtractDirectory(2);

                // Load decompressed data for xRef streams.
                PdfBlockStream rawStream = trailer.DecodedStream as PdfBlockStream;

                // Without the index array the body covers objects 0 to size-1; with it, each pair
                // is a start and a count, for example [0 5 20 3] covers 0-4 and 20-22.
                PdfCosArray arrIndex = trailer[SelectionResolver.NavigateProcess(454115)] as PdfCosArray;

                if (arrIndex == null)
                {
                    retVal = this.QuoteCondition(rawStream, 0, fileXRefSize, fieldlength1, fieldlength2, fieldlength3, rescueXRefStart);
                }
                else
                {
                    for (int i = 0; i < arrIndex.Length; i += /*Skip obj number.*/ 2)
                    {
                        int start = arrIndex.ExtractDirectory(i);
                        int range = arrIndex.ExtractDirectory(i + 1);

                        // The result reflects only the last range decoded.
                        retVal = this.QuoteCondition(rawStream, start, range, fieldlength1, fieldlength2, fieldlength3, rescueXRefStart);
                    }
                }
            }

            return retVal;
        }

        internal bool QuoteCondition(PdfBlockStream rawStream, int start, int range, int fieldlength1, 
            int fieldlength2, int fieldlength3, int rescueXRefStart)
        {
            int i;
            int temp1 = 0;
            int temp2 = 0;
            int temp3 = 0;

            // A range reaching past the table ends decoding, so entries for it are never stored.
            if (start < 0 || range < 0 || (long)start + range > this._xref.Length)
            {
                return false;
            }

            for (int obj = start; obj < (start + range); obj++)
            {
                i = 0;
                temp3 = 0;
                temp2 = 0;
                temp1 = 0;
                // Fields are read big-endian; with widths 1, 2, 1 the bytes 01 03 E8 00 give type
                // 1, value 1000, and 0.
                for (; i < fieldlength1; i++)
                {
                    temp1 = (temp1 << 8) + rawStream.ReadByte();

                }
                i = 0;
                for (; i < fieldlength2; i++)
                {
                    temp2 = (temp2 << 8) + rawStream.ReadByte();

                }
                i = 0;
                for (; i < fieldlength3; i++)
                {
                    temp3 = (temp3 << 8) + rawStream.ReadByte();
                }

                // All fields are read even for slots already filled, keeping the read position
                // aligned with the next entry.
                if (this._xref[obj] == null)
                {
                    // A zero-width type field counts as type 1, an in-use object.
                    int type1 = (fieldlength1 != 0 ? temp1 : 1);

                    char type;

                    switch (type1)
                    {
                        case 0:
                            type = 'f';
                            break;
                        case 1:
                            type = 'n'; 
                            break;
                        case 2:
                            type = 'o'; 
                            break;
                        default:
                            // Other type values get a '\0' type that no later switch handles, so
                            // those slots never resolve.
                            type = new char();
                            break;
                    }

                    long col2 = (fieldlength2 != 0 ? temp2 : 0);
                    // Only in-use offsets are shifted; for 'o' the second field is the containing
                    // object stream's number.
                    if (type == 'n')
                        col2 += rescueXRefStart;

                    int col3 = (fieldlength3 != 0 ? temp3 : 0);

                    // The third field is the generation for 'n' entries and the index within the
                    // object stream for 'o' entries.
                    this._xref[obj] = new PdfXrefEntry(col2, col3, type);
                }
            }

            return true;
        }
        #endregion

        #region Object reader

        /// <summary>
        /// Read object to PdfCosObject
        /// </summary>
        /// <param name="reference">The ObjectID</param>
        /// <param name="cosObjectCreator"></param>
        /// <param name="isInlineObjRef"></param>
        /// <param name="checkType"></param>
        /// <returns></returns>
        internal PdfCosObject ReduceWindow(PdfCosIndirectReference reference, PdfSecurityHandler cosObjectCreator, bool isInlineObjRef = true, string checkType = "")
        {
            PdfCosObject retVal = null;
            // Unloaded stream bodies found during this call are repaired before it returns.
            Dictionary<int, PdfCosStream> brokenStreams = new Dictionary<int, PdfCosStream>();
            long offset = (long)reference.ObjectNumber;

            // Object 0 and numbers outside the table resolve to null.
            if ((offset > 0) && (offset < this._xref.Length))
            {
                PdfXrefEntry entry = this._xref[offset];

                if ((entry != null))
                {
                    retVal = entry.ReferencedObject;

                    // A cached stream whose ShowQueue is set is parsed again when inline
                    // references are requested; other cached objects are returned as is.
                    var changeParent = retVal is PdfCosStream cosStr && cosStr.ShowQueue && isInlineObjRef;
                    if ((retVal == null) || changeParent)
                    {
                        switch (entry.Type)
                        {
                            case 'n':
                                // The object is parsed at its file offset, and containers record
                                // that offset.
                                this._stream.Seek(entry.Offset, SeekOrigin.Begin); // Move to object position
                                retVal = this._parser.UpdateOptions(this._buffer, isInlineObjRef, checkType);
                                var container = retVal as PdfCosDictionaryContainer;
                                if (container != null)
                                {
                                    container.FileOffset = entry.Offset;
                                }
                                // A stream parsed with a known data start but no body is queued
                                // for the length repair below.
                                if (retVal is PdfCosStream tStr && tStr.DetachStub > 0 && tStr.InternalStream == null && isInlineObjRef)
                                {
                                    brokenStreams[(int)offset] = tStr;
                                }
                                break;
                            case 'o':
                                PdfCosIndirectReference streamIndirectReference = new PdfCosIndirectReference((int)entry.Offset, 0);
                                // The containing object stream is resolved recursively, then
                                // unpacked so the member's xref slot receives its object.
                                PdfCosStream objectStreamStream = this.ReduceWindow(streamIndirectReference, cosObjectCreator, true, "") as PdfCosStream;
                                if (objectStreamStream != null)
                                {
									this._readObjectStream(objectStreamStream, (int)offset);
                                    retVal = this._xref[offset].ReferencedObject;
                                    if (retVal is PdfCosDictionary dict)
                                    {
                                        // Dictionaries from object streams are wrapped in a
                                        // container numbered after this object, matching what the
                                        // parser produces for plain objects.
                                        PdfCosDictionaryContainer dc = new PdfCosDictionaryContainer(dict);
                                        dc.JoinView = offset;
                                        dc.OriginalObjectNumber = offset;
                                        this._xref[offset].ReferencedObject = dc;
                                        retVal = dc;
                                    }
                                }
                                break;
                            case 'f':
                                retVal = PdfCosNull.DisposeActivator;
                                break;
                        }
                        // The result is cached in the entry, null included, so a failed 'o' lookup
                        // is retried on the next call.
                        entry.ReferencedObject = retVal;
                    }

                }
            }

			if (brokenStreams.Count > 0)
			{
                // Repair runs after caching, on the same stream object the cache now holds.
                this._processBrokenStreams(brokenStreams);
            }
            return retVal;
		}

		/// <summary>
		/// Read objects from object stream
		/// </summary>
        /// <param name="objectStream"></param>
        /// <param name="caller"></param>
        private void _readObjectStream(PdfCosStream objectStream, int caller)
		{
            // The number of entries and the offset of the first object inside the decoded body.
            int pairs = objectStream.ListActivator(SelectionResolver.NavigateProcess(16535), 0);
            int baseOffset = objectStream.ListActivator(SelectionResolver.NavigateProcess(453356), 0);

			int[] objNums = new int[pairs];
			int[] offsets = new int[pairs];

            PdfBlockStream mainStream = objectStream.DecodedStream as PdfBlockStream;
            // A separate parser over the decoded body leaves the main source position untouched.
            RegistryConverter mainReader = new RegistryConverter(mainStream);
            PluginStack token = PluginStack.parentCancel;

			for (int i = 0; i < pairs; i++)
			{
                // The header is read as object-number and offset pairs; a non-number token leaves
                // a 0 in that slot.
                int num = mainReader.EditAspect.UpdateOptions(this._buffer, out token);

                if (token == 0)
					objNums[i] = (int)ConditionTable.SplitBookmark(this._buffer, 0, num);

                num = mainReader.EditAspect.UpdateOptions(this._buffer, out token);

                if (token == 0)
					offsets[i] = (int)ConditionTable.SplitBookmark(this._buffer, 0, num);
			}
			
			for (int i = 0; i < pairs; i++)
			{
                // Numbers below 1 or past the table are skipped, which also drops header slots
                // that could not be read.
                if (objNums[i] < 1 || objNums[i] >= this._xref.Length)
				{
					// Incorrect object number in object stream.
                    continue;
                }

                // Each member starts at the base offset plus its relative offset.
                mainStream.Seek(baseOffset + offsets[i], SeekOrigin.Begin);

                PdfCosObject cosObject = mainReader.BatchBuildTreeNode(this._buffer, objNums[i]);

                if (this._xref[objNums[i]] != null)
				{
					// The object is cached only when the xref places it in this very stream, so
					// stale copies in older object streams are ignored.
					if (this._xref[objNums[i]].Type == 'o')
					{
						if (this._xref[objNums[i]].Offset == objectStream.JoinView)
						{
							this._xref[objNums[i]].ReferencedObject = cosObject;
						}
					}
				}
            }
        }
		
        internal void UpdateAssistant()
		{
			// Replaces every reference inside each cached dictionary or array with its resolved
			// object; resolving may add new objects to the cache while the loop runs.
			for (int i = 0; i < this._xref.Length; i++)
			{
				if (this._xref[i] != null)
				{
					if (this._xref[i].ReferencedObject != null)
					{
						switch (this._xref[i].ReferencedObject.Type)
						{
							case (PdfCosObjectType.Cos):
							case (PdfCosObjectType.Dictionary):
								this.ListActivator(this._xref[i].ReferencedObject as PdfCosDictionary);
								break;
							case (PdfCosObjectType.Array):
								this.InsertOptions(this._xref[i].ReferencedObject as PdfCosArray);
								break;
						}
					}
				}
			}

            // Pages wrapped by the tree walks have number 0 and are absent from the table, so they
            // are processed separately.
            for (int i = 0; i < this._pages.Count; i++)
            {
                if (this._pages[i].OriginalObjectNumber == 0)
                {
                    this.ListActivator(this._pages[i]);
                }
            }
        }
        
        /// <summary>
        /// Resolves references in a dictionary in place; nested dictionaries and arrays are walked,
        /// while resolved objects are not descended into here.
        /// </summary>
        internal void ListActivator(PdfCosDictionary dict)
        {
            string[] keys = dict.Keys;

            for (int i = 0; i < keys.Length; i++)
            {
                switch (dict[keys[i]].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        PdfCosObject cosObj = this.ReduceWindow(dict[keys[i]] as PdfCosIndirectReference, this._securityHandler, true, "");
                        if (cosObj == null)
                        {
                            // An unresolvable reference becomes the shared null object, so every
                            // key keeps a value.
                            cosObj = PdfCosNull.DisposeActivator;
                        }
                        dict[keys[i]] = cosObj;
                        break;
                    case PdfCosObjectType.Dictionary:
                        this.ListActivator(dict[keys[i]] as PdfCosDictionary);
                        break;
                    case PdfCosObjectType.Array:
                        this.InsertOptions(dict[keys[i]] as PdfCosArray);
                        break;
                }
            }
        }

		private void InsertOptions(PdfCosArray array)
		{
			// Array counterpart of ListActivator, with the same null replacement.
			for (int i = 0; i < array.Length; i++)
			{
				switch (array[i].Type)
				{
					case PdfCosObjectType.IndirectReference:
						PdfCosObject cosObj = this.ReduceWindow(array[i] as PdfCosIndirectReference, this._securityHandler, true, "");
                        if (cosObj == null)
                        {
                            cosObj = PdfCosNull.DisposeActivator;
                        }
                        array[i] = cosObj;
						break;
					case PdfCosObjectType.Dictionary:
						this.ListActivator(array[i] as PdfCosDictionary);
						break;
					case PdfCosObjectType.Array:
						this.InsertOptions(array[i] as PdfCosArray);
						break;
				}
			}
		}
		
		internal int ReplaceContext(long offset)
		{
			// Positions follow the order leaf pages were visited in, so they match page indexes
			// when the tree walks ran once.
			return this._pageObjectNumbers.IndexOf(offset); // If offset not found return -1
		}
				
		internal PdfCosDictionary ResolveAssistant(int pageIndex)
        {
			// Bounded by the page count from DisposeServer.
			if (pageIndex < 0 || pageIndex >= this._pageCount) 
			{
				throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(486487));
			}

            PdfCosDictionary pageTreeRoot = this._catalog[PdfNames.Pages] as PdfCosDictionary;
            // Counts the pages that come before the subtree being searched.
            int currRootIndex = 0;

            return this.ResolveAssistant(pageTreeRoot, pageIndex, ref currRootIndex);
		}

        private PdfCosDictionary ResolveAssistant(PdfCosDictionary parent, int pageIndex, ref int currRootIndex)
        {
            // A node with the compared Type value, or without Kids, is a page; it is returned when
            // its position equals the target index.
            if ((parent.ReplaceContext(SelectionResolver.NavigateProcess(24463), "") == SelectionResolver.NavigateProcess(455377)) || parent[PdfNames.Kids] == null)
            {
                if (pageIndex == currRootIndex)
                {
                    // The page is detected.
                    return parent;
                }
            }

            // A node without a count counts as one page, so leaves that do not match advance the
            // running index by one.
            int parentPageCount = parent.ListActivator(SelectionResolver.NavigateProcess(14248), 1); // This count could be missing in structurally damaged files.
                                                                                     // in such cases return default val 1

            // Compare the page index to detect whether the page is in this root.

            if (pageIndex >= currRootIndex && pageIndex < (currRootIndex + parentPageCount))
            {
                // Set new environment for search
                PdfCosArray kidsArray = parent[PdfNames.Kids] as PdfCosArray;

                // Only the subtree containing the index is searched. Example: with kids of Count 3
                // and 2, index 4 skips the first (running index 3), then inside the second the
                // first leaf moves it to 4 and the next leaf matches.
                if (kidsArray == null)
                {
                    PdfCosIndirectReference kidsRef = parent[PdfNames.Kids] as PdfCosIndirectReference;

                    if (kidsRef != null)
                    {
                        kidsArray = this.ReduceWindow(kidsRef, this._securityHandler, true, "") as PdfCosArray;
                    }
                }

                if (kidsArray == null)
                {
                    // A node that should hold the page but has no usable Kids ends the search with
                    // null.
                    return null;
                }

                PdfCosDictionary pageKid = null;

                for (int i = 0; i < kidsArray.Length; i++)
                {
                    pageKid = kidsArray[i] as PdfCosDictionary;

                    if (pageKid == null)
                    {
                        PdfCosIndirectReference kidRef = kidsArray[i] as PdfCosIndirectReference;

                        if (kidRef != null)
                        {
                            pageKid = this.ReduceWindow(kidRef, this._securityHandler, true, "") as PdfCosDictionary;
                        }
                    }

                    pageKid = this.ResolveAssistant(pageKid, pageIndex, ref currRootIndex);

                    if (pageKid != null)
                    {
                        return pageKid;
                    }
                }
            }
            else
            {
                // There is no need to search the sub-tree.
                currRootIndex += parentPageCount;
            }

            return null;
        }

				
		/// <summary>
		/// Register cos object declarations. ReferencedObject property of each reference cos object
		/// is loaded from the physical source stream.
		/// </summary>
		/// <param name="value"></param>
        /// <param name="registerObject"></param>
        /// <param name="isInlineObjRef"></param>
        internal void RegisterLine(PdfCosObject value, bool registerObject, bool isInlineObjRef)
		{
			// An explicit stack replaces recursion, so deep object graphs do not grow the call
			// stack.
			Stack<PdfCosObject> containers = new Stack<PdfCosObject>();
			containers.Push(value);

			bool deployStore = false;
			while (containers.Count > 0) 
			{
				PdfCosObject container = containers.Pop();

				switch (container.Type)
				{
					case (PdfCosObjectType.Cos):
					case (PdfCosObjectType.Dictionary):

						// With registerObject set, containers get object number 0 and the flag
						// set, so they are treated as new objects.
						if (container.Type == PdfCosObjectType.Cos && registerObject)
						{
							(container as PdfCosDictionaryContainer).JoinView = 0;
							(container as PdfCosDictionaryContainer).SplitCommand = true;
						}

						PdfCosDictionary dict = container as PdfCosDictionary;
						string[] keys = dict.Keys;

						for (int i = 0; i < keys.Length; i++)
						{
							container = dict[keys[i]];

							PdfCosObjectType itemType = container.Type;
							// The flag on the item itself, or later on the resolved object, can
							// force a push even for non-container types.
							deployStore = container.DeployStore;

							if (itemType == PdfCosObjectType.IndirectReference)
							{
								// Each reference is resolved with the caller's isInlineObjRef and
								// replaced by the resolved object.
								container = this.ReduceWindow(container as PdfCosIndirectReference, this._securityHandler, isInlineObjRef, "");

								if (container != null)
								{
									PdfCosObject savedObject = dict[keys[i]];
									itemType = container.Type;

									dict[keys[i]] = container;

									// A resolved container is walked as a dictionary, except when
									// its Type matches either of the two compared values; then the
									// original reference is restored and the object is not walked.
									if (container.Type == PdfCosObjectType.Cos)
									{
										container = container as PdfCosDictionaryContainer;
										itemType = PdfCosObjectType.Dictionary;

										string containerType = (container as PdfCosDictionary).ReplaceContext(SelectionResolver.NavigateProcess(24463), "");

										if (containerType == SelectionResolver.NavigateProcess(455377) || containerType == SelectionResolver.NavigateProcess(455430))
										{
											itemType = PdfCosObjectType.IndirectReference;

											dict[keys[i]] = savedObject;
										}
									}
									deployStore = container.DeployStore;
								}
							}

							// Arrays, dictionaries and flagged items are pushed; resolved objects
							// whose Type matched above are not.
							if ((itemType == PdfCosObjectType.Array || itemType == PdfCosObjectType.Dictionary) || deployStore)
							{
								containers.Push(container);
							}
						}
						// Cleared once every key of this dictionary has been handled.
						dict.SplitCommand = false;

						break;
					case (PdfCosObjectType.Array):
						PdfCosArray array = container as PdfCosArray;

						for (int i = 0; i < array.Length; i++)
						{
							container = array[i];

							PdfCosObjectType itemType = container.Type;

							if (itemType == PdfCosObjectType.IndirectReference)
							{
								container = this.ReduceWindow(container as PdfCosIndirectReference, this._securityHandler, isInlineObjRef, "");

								if (container != null)
								{
									// In arrays, resolved containers replace the reference unless
									// their Type matches the first compared value; then the
									// reference stays and the object is not walked.
									if (container.Type == PdfCosObjectType.Cos)
									{
										string containerType = (container as PdfCosDictionary).ReplaceContext(SelectionResolver.NavigateProcess(24463), "");

										if (containerType != SelectionResolver.NavigateProcess(455377))
										{
											array[i] = container;
											itemType = PdfCosObjectType.Dictionary;
										}
									}
									else
									{
										// Non-container results always replace the reference.
										itemType = container.Type;
										array[i] = container;
									}
								}
							}

							if (itemType == PdfCosObjectType.Array || itemType == PdfCosObjectType.Dictionary)
							{
								// An array that contains itself is not pushed again.
								if ((object)container != (object)array)
								{
									containers.Push(container);
								}
							}
						}
						// Cleared once every element of this array has been handled.
						array.SplitCommand = false;

						break;
				}
			}
		}
		#endregion
	}
}
