/*
 * Reads a PDF file's structure from a seekable stream and builds COS objects on demand.
 * ReadCrossReference checks the header, finds the last startxref offset and walks every
 * cross-reference table or stream it links to, filling crossReferenceTable by object number and
 * collecting trailers newest first; RebuildCrossReference rebuilds both by scanning the whole
 * file. The Encrypt entry then sets up the security handler, ReadCatalog wraps the root, and the
 * other readers pull in pages, names, outlines and forms through ReadIndirectObject, which parses
 * each object once and caches it in its table entry. All reads share one stream position, one
 * parser and one buffer, so every method seeks before it reads.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;

namespace MivaFen.NetCore
{
    /// <summary>
    /// Represents class for parsing and reading PDF files.
    /// </summary>
    internal class PdfFileReader
    {
        /// <summary>
        /// Single buffered wrapper shared by this class and the parser; the parser and its lexer
        /// read from its current position, so any method that jumps elsewhere must seek back before
        /// reading further.
        /// </summary>
        private BufferedReadStream fileStream;
        /// <summary>
        /// Parses objects from fileStream; BatchBuildMemory hands it the security handler once an
        /// Encrypt dictionary is found.
        /// </summary>
        private PdfObjectParser parser;
        /// <summary>
        /// Starts as a pass-through handler and is replaced once the Encrypt dictionary is read; it
        /// is passed to every ReadIndirectObject call and stream data read.
        /// </summary>
        private PdfSecurityHandler securityHandler;
        /// <summary>
        /// One mebibyte scratch area reused by header and trailer scans, token reads, object
        /// parsing and stream data reads; each call overwrites it, so any token value must be
        /// parsed out before the next read.
        /// </summary>
        private byte[] buffer = new byte[1024 * 1024];
        private string pdfVersion;
        private long startXrefOffset;
        /// <summary>
        /// Set by the first cross-reference section read, which is the newest one; later sections
        /// in the chain do not change usesCrossReferenceStreams.
        /// </summary>
        private bool xrefFormatDetected; 
        private bool usesCrossReferenceStreams;
		/// <summary>
		/// Trailer dictionaries, each stored as a stream so that classic trailers and
		/// cross-reference streams share one type. Index 0 is the newest trailer: the chain appends
		/// starting from startxref, and RebuildCrossReference inserts each new one at the front.
		/// </summary>
		private List<PdfCosStream> trailers;
        private PdfCatalog catalog;
        private PdfCosDictionary optionalContent;
        private PdfCosDictionary acroForm;
        private PdfCosDictionaryContainer documentInformation;
        /// <summary>
        /// Indexed by object number; a null slot has no entry. Each entry caches its parsed object
        /// in ReferencedObject. Readers only fill empty slots, so the section read first (the
        /// newest) wins over older ones for the same object number.
        /// </summary>
        private PdfXrefEntry[] crossReferenceTable;
        /// <summary>
        /// Filled in page-tree order by the traversal methods; pageObjectNumbers holds the matching
        /// original object numbers and is what GetPageIndex searches.
        /// </summary>
        private List<PdfCosObject> pageDictionaries;
        private List<long> pageObjectNumbers;
        /// <summary>
        /// Upper bound for every page index check; set from the root /Count in GetPagesDictionary
        /// or through the PageCount setter.
        /// </summary>
        private int pageCount;

        
        /// <summary>
        /// Only wraps the stream; nothing is read until ReadCrossReference or RebuildCrossReference
        /// runs, and those must come before any other reader because all of them use trailers or
        /// crossReferenceTable.
        /// </summary>
        internal PdfFileReader(System.IO.Stream stream)
        {
            this.fileStream = new BufferedReadStream(stream);
            this.parser = new PdfObjectParser(this.fileStream);
            this.trailers = new List<PdfCosStream>();
            this.pageDictionaries = new List<PdfCosObject>();
            this.pageObjectNumbers = new List<long>();
        }
        
        
        /// <summary>
        /// Creates the security handler from the Encrypt entry of the newest trailer, using the
        /// given password, and installs it on the parser. With no Encrypt dictionary the field
        /// stays a pass-through handler and the parser is left untouched.
        /// </summary>
        internal void BatchBuildMemory(string password)
		{
            // Precondition: the cross-reference chain or a rebuild must have filled trailers
            // first.
            if (this.trailers.Count == 0)
            {
                throw new PdfInvalidDataException("PDF file does not contain any trailer objects.");
            }

            PdfCosDictionary fakeDict = null;
            this.securityHandler = new PassThroughSecurityHandler();
            // The Encrypt entry may be an indirect reference or a direct dictionary; both forms
            // are handled below.
            PdfCosIndirectReference encryptReference = this.trailers[0]["/Encrypt"] as PdfCosIndirectReference;			
			if (encryptReference != null)
			{
                // Read with the pass-through handler because no decryption key exists yet: the key
                // is derived from this very dictionary.
                fakeDict = this.ReadIndirectObject(encryptReference, this.securityHandler, true) as PdfCosDictionary;
			}
			else
			{
			    fakeDict = this.trailers[0]["/Encrypt"] as PdfCosDictionary;
			}

			if (fakeDict != null)
            {
                // Turns every reference inside the Encrypt dictionary into its object, so the
                // handler sees only direct values; detachContainers is false, so containers keep
                // their object numbers.
                ResolveReferences(fakeDict, false);
			    byte[] idBytes = null;
				// Only the first element of /ID is used, as raw bytes; without an /ID array null
				// is passed on to the handler.
				PdfCosArray idArray = this.trailers[0]["/ID"] as PdfCosArray;
				if (idArray != null)
				{
					idBytes = (idArray[0] as PdfCosString).BinaryValue;
                }

                // From here on the parser also holds the handler, so strings and streams it parses
                // are processed by it.
                this.securityHandler = PdfStandardSecurityHandler.CreateSecurityHandler(fakeDict, idBytes, password);
                this.parser.SecurityHandler = this.securityHandler;
            }
        }

        
        
        /// <summary>
        /// Checks a password against the Encrypt dictionary. permissionCheck 1 tests it as the user
        /// password, 2 as the owner password; any other value, or an unencrypted file, returns true
        /// without a check. Unlike BatchBuildMemory, the parser's handler is not changed here.
        /// </summary>
        internal bool ConnectQueue(string password, int permissionCheck)
        {
            var result = true;
			this.securityHandler = new PassThroughSecurityHandler();
			PdfCosObject encryptEntry = this.trailers[0]["/Encrypt"];
			PdfCosIndirectReference encryptReference = encryptEntry as PdfCosIndirectReference;
			// A direct Encrypt dictionary is taken as-is; an indirect one replaces it below after
			// being read with the pass-through handler.
			PdfCosDictionary encryptDictionaryContainer = encryptEntry as PdfCosDictionary;
			if (encryptReference != null)
			{
				encryptDictionaryContainer = this.ReadIndirectObject(encryptReference, this.securityHandler, true) as PdfCosDictionaryContainer;
			}
				
				if (encryptDictionaryContainer != null)
				{
                    ResolveReferences(encryptDictionaryContainer, false);
                    // The first /ID element supplies the file identifier bytes used by the key
                    // derivation.
                    byte[] idBytes = (((this.trailers[0]["/ID"] as PdfCosArray)[0]) as PdfCosString).BinaryValue;
                    byte[] ownerKey;
                    byte[] userKey;
                    byte[] ownerEncryptionKey;
                    byte[] userEncryptionKey;
                    byte[] encryptedPermissions;

                    // Besides the handler, this returns the owner and user values from the
                    // dictionary through out parameters; only ownerKey and userKey feed the checks
                    // below.
                    this.securityHandler = PdfStandardSecurityHandler.ReadEncryptDictionary(encryptDictionaryContainer, idBytes, password, out ownerKey, out userKey, out ownerEncryptionKey, out userEncryptionKey, out encryptedPermissions);
                    // Example: permissionCheck 2 runs CheckOwnerPassword with the two keys and
                    // returns its answer; permissionCheck 0 leaves result true.
                    switch (permissionCheck)
                    {
                        case 1:
                            result = (this.securityHandler as PdfStandardSecurityHandler).CheckUserPassword(ownerKey, userKey);
                            break;
                        case 2:
                            result = (this.securityHandler as PdfStandardSecurityHandler).CheckOwnerPassword(ownerKey, userKey);
                            break;
                    }
				}

            return result;
        }

        
        /// <summary>
        /// Builds the catalog from the /Root entry of the newest trailer. Security setup must come
        /// first so strings in the root object are read with the right handler; every catalog-based
        /// reader below needs this call to have run.
        /// </summary>
        internal void ReadCatalog()
        {
			PdfCosIndirectReference rootDictionaryReference = this.trailers[0][PdfNames.Root] as PdfCosIndirectReference;
			// Only an indirect /Root is accepted; a direct dictionary there also ends in this
			// exception.
			if (rootDictionaryReference == null)
			{
				throw new PdfInvalidDataException("Root entry is missing in file trailer.");
            }

            // The object must come back as a dictionary container; any other type, or a free or
            // missing entry, ends in the exception below.
            PdfCosDictionaryContainer rootDictionaryContainer = this.ReadIndirectObject(rootDictionaryReference, this.securityHandler, true) as PdfCosDictionaryContainer;
			if (rootDictionaryContainer == null)
			{
				throw new PdfInvalidDataException("Root object is missing in Pdf file.");
			}

			// CreatedFlag holds the object number here, as in ReadIndirectObject where containers
			// get CreatedFlag set to their number.
			this.catalog = new PdfCatalog(rootDictionaryContainer);
			this.catalog.CreatedFlag = rootDictionaryContainer.CreatedFlag;
			this.catalog.OriginalObjectNumber = rootDictionaryContainer.CreatedFlag;
			// Replaces the cached root in the table with the PdfCatalog, so later reads of the
			// same reference return this instance and see its edits.
			this.crossReferenceTable[rootDictionaryContainer.CreatedFlag].ReferencedObject = this.catalog;
		}
		
		/// <summary>
		/// Loads /OCProperties and its default configuration, then makes the ON, OFF and Locked
		/// arrays direct. Requires ReadCatalog to have run. An indirect /OCProperties is kept only
		/// in the field; the catalog still holds the reference.
		/// </summary>
		internal void ReadOptionalContent()
		{
			this.optionalContent = this.catalog[PdfNames.OCProperties] as PdfCosDictionary;
			if (this.optionalContent == null)
			{
				PdfCosIndirectReference optionalContentReference = this.catalog[PdfNames.OCProperties] as PdfCosIndirectReference;
				if (optionalContentReference != null)
				{
					this.optionalContent = this.ReadIndirectObject(optionalContentReference, this.securityHandler, true) as PdfCosDictionary;
				}
			}

			if (this.optionalContent != null)
			{
				// The default configuration /D may be direct or indirect; an indirect one is read
				// and written back into optionalContent so later lookups get the dictionary.
				PdfCosDictionary defaultConfigDictionary = this.optionalContent[PdfNames.D] as PdfCosDictionary;
				if (defaultConfigDictionary == null)
				{
					var defaultConfigReference = this.optionalContent[PdfNames.D] as PdfCosIndirectReference;
					if (defaultConfigReference != null)
					{
						defaultConfigDictionary = this.ReadIndirectObject(defaultConfigReference, this.securityHandler, true) as PdfCosDictionary;
						if (defaultConfigDictionary != null)
						{
							this.optionalContent[PdfNames.D] = defaultConfigDictionary;
						}
					}
				}
				// Each of the ON, OFF and Locked arrays follows the same rule: a direct array is
				// left as it is, an indirect one is read and stored back into the configuration
				// dictionary; a reference that does not resolve to an array stays in place.
				if (defaultConfigDictionary != null)
				{
					PdfCosArray onArray = defaultConfigDictionary[PdfNames.ON] as PdfCosArray;
					if (onArray == null)
					{
						PdfCosIndirectReference onArrayReference = defaultConfigDictionary[PdfNames.ON] as PdfCosIndirectReference;
						if (onArrayReference != null)
						{
							onArray = this.ReadIndirectObject(onArrayReference, this.securityHandler, true) as PdfCosArray;
							if (onArray != null)
							{
								defaultConfigDictionary[PdfNames.ON] = onArray;
							}
						}
					}
					
					PdfCosArray offArray = defaultConfigDictionary[PdfNames.OFF] as PdfCosArray;
					if (offArray == null)
					{
						var offArrayReference = defaultConfigDictionary[PdfNames.OFF] as PdfCosIndirectReference;
						if (offArrayReference != null)
						{
							offArray = this.ReadIndirectObject(offArrayReference, this.securityHandler, true) as PdfCosArray;
							if (offArray != null)
							{
								defaultConfigDictionary[PdfNames.OFF] = offArray;
							}
						}
					}
					
					PdfCosArray lockedArray = defaultConfigDictionary[PdfNames.Locked] as PdfCosArray;
					if (lockedArray == null)
					{
						PdfCosIndirectReference lockedArrayReference = defaultConfigDictionary[PdfNames.Locked] as PdfCosIndirectReference;
						if (lockedArrayReference != null)
						{
							lockedArray = this.ReadIndirectObject(lockedArrayReference, this.securityHandler, true) as PdfCosArray;
							if (lockedArray != null)
							{
								defaultConfigDictionary[PdfNames.Locked] = lockedArray;
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Loads the interactive form dictionary and makes its default resources and font
		/// dictionary direct, then resolves every reference under the fonts. An indirect /AcroForm
		/// is kept in the field only; the catalog keeps its reference.
		/// </summary>
		internal void ReadAcroForm()
		{
			this.acroForm = this.catalog[PdfNames.AcroForm] as PdfCosDictionary;
			if (this.acroForm == null)
			{
				PdfCosIndirectReference acroFormReference = this.catalog[PdfNames.AcroForm] as PdfCosIndirectReference;
				if (acroFormReference != null)
				{
					this.acroForm = this.ReadIndirectObject(acroFormReference, this.securityHandler, true) as PdfCosDictionary;
				}
			}

			if (this.acroForm != null)
			{
				// /DR is read and written back only when it is an indirect reference that resolves
				// to a dictionary.
				PdfCosDictionary acroFormResourcesDictionary = this.acroForm[PdfNames.DR] as PdfCosDictionary;
				if (acroFormResourcesDictionary == null)
				{
					PdfCosIndirectReference resourcesReference = this.acroForm[PdfNames.DR] as PdfCosIndirectReference;
					if (resourcesReference != null)
					{
						acroFormResourcesDictionary = this.ReadIndirectObject(resourcesReference, this.securityHandler, true) as PdfCosDictionary;
						if (acroFormResourcesDictionary != null)
						{
							this.acroForm[PdfNames.DR] = acroFormResourcesDictionary;
						}
					}
				}

				if (acroFormResourcesDictionary != null)
				{
					PdfCosDictionary fontDict = acroFormResourcesDictionary[PdfNames.Font] as PdfCosDictionary;
					if (fontDict == null)
					{
						var fontReference = acroFormResourcesDictionary[PdfNames.Font] as PdfCosIndirectReference;
						if (fontReference != null)
						{
							fontDict = this.ReadIndirectObject(fontReference, this.securityHandler, true) as PdfCosDictionary;
							if (fontDict != null)
							{
								acroFormResourcesDictionary[PdfNames.Font] = fontDict;
							}
						}
					}
					if (fontDict != null)
					{
						// Deep resolution of the font dictionary; detachContainers is false, so
						// resolved containers keep their object numbers.
						ResolveReferences(fontDict, false);
					}
				}
			}
		}
		
		/// <summary>
		/// Only an indirect /Info entry is read; a direct dictionary or a missing entry leaves
		/// documentInformation null.
		/// </summary>
		internal void ReadDocumentInformation()
		{
			var documentInformationReference = this.trailers[0][PdfNames.Info] as PdfCosIndirectReference;
			if (documentInformationReference != null)
			{
				this.documentInformation = this.ReadIndirectObject(documentInformationReference, this.securityHandler, true) as PdfCosDictionaryContainer;
			}
		}


        /// <summary>
        /// Requires GetPagesDictionary to have run, since it is what replaces the catalog's /Pages
        /// reference with a dictionary; otherwise topPagesDict is null. The kids pass runs first,
        /// then the list is cleared, because that pass may append kid entries that the full walk
        /// below would add again.
        /// </summary>
        internal void LoadPageDictionaries()
        {
            PdfCosDictionary topPagesDict = this.catalog[PdfNames.Pages] as PdfCosDictionary;
            this.ResolvePageTreeKids(topPagesDict);
            this.pageDictionaries.Clear();
            this.LoadPageDictionaries(topPagesDict);
        }

        /// <summary>
        /// Reads the root page-tree node, stores it back into the catalog as a container and sets
        /// pageCount from its /Count. A second call finds a dictionary where the reference was and
        /// throws, so this runs once per reader.
        /// </summary>
        internal PdfCosDictionary GetPagesDictionary()
        {
            PdfCosIndirectReference pagesReference = this.catalog[PdfNames.Pages] as PdfCosIndirectReference;
			if (pagesReference == null)
			{
                throw new PdfInvalidDataException("Pages entry is missing in document catalog.");
            }

            PdfCosDictionaryContainer pagesDictionaryContainer = null;
            PdfCosObject pagesObject = this.ReadIndirectObject(pagesReference, this.securityHandler, true);            
            // Cos is the type used by dictionary containers; any other result, or a missing
            // object, is rejected.
            if (pagesObject == null || (pagesObject.Type != PdfCosObjectType.Dictionary && pagesObject.Type != PdfCosObjectType.Cos))
            {
                throw new PdfInvalidDataException("Pages object is missing in Pdf file.");
            }

            // A plain dictionary is wrapped so the node carries its object number like objects
            // parsed as containers do.
            if (pagesObject.Type == PdfCosObjectType.Dictionary)
            {
                pagesDictionaryContainer = new PdfCosDictionaryContainer(pagesObject as PdfCosDictionary);
                pagesDictionaryContainer.CreatedFlag = pagesReference.ObjectNumber;
                pagesDictionaryContainer.OriginalObjectNumber = pagesReference.ObjectNumber;
            }
            else
            {
                pagesDictionaryContainer = pagesObject as PdfCosDictionaryContainer;
            }

            this.catalog[PdfNames.Pages] = pagesDictionaryContainer;
            
            if (pagesDictionaryContainer[PdfNames.Count] != null)
            {
                // An indirect /Count is replaced by its object so GetKeyValueAsInteger below can
                // read the number.
                if (pagesDictionaryContainer[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
                {
                    var countObject = this.ReadIndirectObject(pagesDictionaryContainer[PdfNames.Count] as PdfCosIndirectReference, this.securityHandler, true);
                    pagesDictionaryContainer[PdfNames.Count] = countObject;
                }
            }
            
            // A missing /Count gives zero, and then every page-index method rejects all indices.
            this.pageCount = pagesDictionaryContainer.GetKeyValueAsInteger("/Count", 0);
            return pagesDictionaryContainer;
        }
        
        #region Resolves page tree kids
        
        /// <summary>
        /// Walks the page tree replacing kid references with their objects. The /Visited key marks
        /// a node while it is on the current path, so a tree that loops back to an ancestor stops
        /// there; the mark is removed on the way out, so a node reached by two separate branches is
        /// walked twice.
        /// </summary>
        private void ResolvePageTreeKids(PdfCosDictionary pagesNode)
        {
            if (pagesNode["/Visited"] != null)
            {
                return;
            }

            pagesNode["/Visited"] = PdfCosNull.Instance;
            var kidsArray = pagesNode[PdfNames.Kids] as PdfCosArray;
            // An indirect /Kids array is read for this walk but not written back into the node.
            if (kidsArray == null)
            {
                var kidsReference = pagesNode[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsReference != null)
                {
                    kidsArray = this.ReadIndirectObject(kidsReference, this.securityHandler, true) as PdfCosArray;
                }
            }

            int count = pagesNode.GetKeyValueAsInteger("/Count", 0);

            if (kidsArray != null)
            {
                // When the number of kids differs from /Count the node is treated as having
                // intermediate nodes: each kid is resolved in place and walked. When they match,
                // the kids are taken as pages and appended to pageDictionaries as they stand,
                // references included. Example: /Count 3 with three kids adds three entries;
                // /Count 5 with two kids resolves and descends both.
                if (kidsArray.Length != count)
                {
                    for (int i = 0; i < kidsArray.Length; i++)
                    {
                        var indRef = kidsArray[i] as PdfCosIndirectReference;
                        if (indRef != null)
                        {
                            var kidCosObject = this.ReadIndirectObject(indRef, this.securityHandler, true);
                            if (kidCosObject != null)
                            {
                                kidsArray[i] = kidCosObject;
                                this.ResolvePageTreeKids(kidCosObject as PdfCosDictionaryContainer);
                            }
                        }
                    }

                    // All kid references that could be read are now objects, so the array is
                    // flagged as holding none.
                    kidsArray.MayContainReferences = false;
                }
                else
                {
                    for (int i = 0; i < kidsArray.Length; i++)
                    {
                        this.pageDictionaries.Add(kidsArray[i]);
                    }
                }
            }

            pagesNode.RemoveKey("/Visited");
            pagesNode.MayContainReferences = false;
        }
        
        #endregion
        
        #region Loads page dictionaries into pageDictionaries list
        
        /// <summary>
        /// Full page-tree walk: resolves /Parent and every kid, appends each leaf to
        /// pageDictionaries and its original object number to pageObjectNumbers in document order.
        /// Kids that cannot be read as dictionaries are removed and the page counts above them are
        /// lowered. /Visited guards cycles as in ResolvePageTreeKids.
        /// </summary>
        internal void LoadPageDictionaries(PdfCosDictionary pagesNode)
        {
            if (pagesNode["/Visited"] != null)
            {
                return;
            }

            pagesNode["/Visited"] = PdfCosNull.Instance;
            var kidsArray = pagesNode[PdfNames.Kids] as PdfCosArray;
            if (kidsArray == null)
            {
                var kidsReference = pagesNode[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsReference != null)
                {
                    kidsArray = this.ReadIndirectObject(kidsReference, this.securityHandler, true) as PdfCosArray;
                }
            }

            var parentReference = pagesNode[PdfNames.Parent] as PdfCosIndirectReference;
            if (parentReference != null)
            {
                // The upward link becomes the parent object itself, so later code can climb the
                // tree without table lookups.
                pagesNode[PdfNames.Parent] = this.ReadIndirectObject(parentReference, this.securityHandler, true);
			}
            
            if (kidsArray != null)
            {
                for (int i = 0; i < kidsArray.Length; i++)
                {
                    PdfCosDictionary kidDictionary = kidsArray[i] as PdfCosDictionary;
                    if (kidDictionary == null)
                    {
                        var kidReference = kidsArray[i] as PdfCosIndirectReference;
                        if (kidReference != null)
                        {
                            kidDictionary = this.ReadIndirectObject(kidReference, this.securityHandler, true) as PdfCosDictionary;
                        }
                    }

                    // A readable kid is written back in place and walked; a node without /Kids
                    // becomes a page below.
                    if (kidDictionary != null)
                    {
                        kidsArray[i] = kidDictionary;
                        this.LoadPageDictionaries(kidDictionary as PdfCosDictionaryContainer);
                    }
                    else
                    {
                        // Removing at i shifts the next kid into slot i, so the index steps back
                        // to avoid skipping it.
                        kidsArray.RemoveAt(i);
                        i--;

                        // Lowers /Count by one on this node and every ancestor reached through
                        // /Parent, whether the link is a dictionary or a reference. Example: this
                        // node at 4 and its parent at 10 become 3 and 9; a count already at 0
                        // stays 0. The climb ends at a node with no /Parent.
                        PdfCosDictionary parent = pagesNode;
                        PdfCosDictionary tmpParent = pagesNode;
                        while (parent != null)
                        {
                            int c = parent.GetKeyValueAsInteger(PdfNames.Count, 0);
                            if (c != 0)
                            {
                                c = c - 1;
                                parent[PdfNames.Count] = new PdfCosNumber(c);
                            }

                            tmpParent = parent[PdfNames.Parent] as PdfCosDictionary;
                            if (tmpParent == null)
                            {
                                var tmpParentRef = parent[PdfNames.Parent] as PdfCosIndirectReference;
                                if (tmpParentRef != null)
                                {
                                    tmpParent = this.ReadIndirectObject(tmpParentRef, this.securityHandler, true) as PdfCosDictionary;
                                }
                            }

                            parent = tmpParent;
                        }
                    }
                }
                
                kidsArray.MayContainReferences = false;
            }
            else
            {
                // A node without a kids array is treated as a page; its cast assumes a container,
                // which is what ReadIndirectObject produces for dictionaries.
                this.pageDictionaries.Add(pagesNode);
                this.pageObjectNumbers.Add((pagesNode as PdfCosDictionaryContainer).OriginalObjectNumber);
            }

            pagesNode.RemoveKey("/Visited");
            pagesNode.MayContainReferences = false;
        }
        #endregion


        /// <summary>
        /// Fills pageObjectNumbers from the page tree without touching pageDictionaries or /Count;
        /// the list is not cleared, so numbers from earlier calls stay in it.
        /// </summary>
        internal void LoadOriginalPageNumbers()
        {
            PdfCosDictionary topPagesDict = this.catalog[PdfNames.Pages] as PdfCosDictionary;
            this.LoadOriginalPageNumbers(topPagesDict);
        }
        
        
        #region Loads original page object numbers into pageObjectNumbers list
        
        /// <summary>
        /// Same depth-first walk and /Visited guard as LoadPageDictionaries, but unreadable kids
        /// are skipped rather than removed and /Parent is left as it is.
        /// </summary>
        private void LoadOriginalPageNumbers(PdfCosDictionary pagesNode)
        {
            if (pagesNode["/Visited"] != null)
            {
                return;
            }

            pagesNode["/Visited"] = PdfCosNull.Instance;
            var kidsArray = pagesNode[PdfNames.Kids] as PdfCosArray;
            if (kidsArray == null)
            {
                var kidsReference = pagesNode[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsReference != null)
                {
                    kidsArray = this.ReadIndirectObject(kidsReference, this.securityHandler, true) as PdfCosArray;
                }
            }

            if (kidsArray != null)
            {
                for (int i = 0; i < kidsArray.Length; i++)
                {
                    PdfCosDictionary kidDictionary = kidsArray[i] as PdfCosDictionary;
                    if (kidDictionary == null)
                    {
                        var kidReference = kidsArray[i] as PdfCosIndirectReference;
                        if (kidReference != null)
                        {
                            kidDictionary = this.ReadIndirectObject(kidReference, this.securityHandler, true) as PdfCosDictionary;
                        }
                    }

                    if (kidDictionary != null)
                    {
                        kidsArray[i] = kidDictionary;
                        this.LoadOriginalPageNumbers(kidDictionary as PdfCosDictionaryContainer);
                    }
                }
                
                kidsArray.MayContainReferences = false;
            }
            else
            {
                this.pageObjectNumbers.Add((pagesNode as PdfCosDictionaryContainer).OriginalObjectNumber);
            }

            pagesNode.RemoveKey("/Visited");
            pagesNode.MayContainReferences = false;
        }
        #endregion
        
        #region Reads all indirect objects
        
        /// <summary>
        /// Parses every object that is not cached yet, in object-number order. In-use objects are
        /// parsed at their offset; objects stored in object streams are read by parsing the whole
        /// containing stream; free entries cache the null object. Entries with any other type are
        /// left alone.
        /// </summary>
        internal void ReadAllObjects()
        {
            for (int i = 0; i < this.crossReferenceTable.Length; i++)
            {
                if (this.crossReferenceTable[i] != null)
                {
                    if (this.crossReferenceTable[i].ReferencedObject == null)
                    {
                        switch (this.crossReferenceTable[i].Type)
                        {
                            case 'n':
                                // Seek is required because the previous iteration, or a nested
                                // read, left the shared stream elsewhere.
                                var seekResult = this.fileStream.Seek(this.crossReferenceTable[i].Offset, System.IO.SeekOrigin.Begin);
                                this.crossReferenceTable[i].ReferencedObject = this.parser.ParseIndirectObject(this.buffer, true);                                
                                var stream = this.crossReferenceTable[i].ReferencedObject as PdfCosStream;
                                if (stream == null)
                                {
                                    continue;
                                }
                                // Only streams whose data was not loaded by the parser and that
                                // have a data offset are completed here.
                                if (stream.DataOffset <= 0 || stream.InternalStream != null)
                                {
                                    continue;
                                }

                                // A direct /Length is left to the parser; this path handles only
                                // an indirect length.
                                var lengthIndRef = stream[PdfNames.Length] as PdfCosIndirectReference;
                                if (lengthIndRef == null)
                                {
                                    continue;
                                }
                                
                                var lengthObj = this.ReadIndirectObject(lengthIndRef, this.securityHandler, true) as PdfCosNumber;
                                if (lengthObj == null)
                                {
                                    // When the length object cannot be read, the size is taken as
                                    // width times height times three. Example: /Width 100 and
                                    // /Height 50 give 15000 bytes.
                                    var width = stream.GetKeyValueAsInteger(PdfNames.Width, 0);
                                    var height = stream.GetKeyValueAsInteger(PdfNames.Height, 0);
                                    lengthObj = new PdfCosNumber(width * height * 3);
                                }
                                
                                if (lengthObj == null)
                                {
                                    continue;
                                }

                                // Reading the length object moved the shared stream, so it must
                                // return to the data start before ReadStreamData reads from the
                                // current position.
                                this.fileStream.Seek(stream.DataOffset, System.IO.SeekOrigin.Begin);
                                var bufferSize = (int)lengthObj.Value;
                                stream.InternalStream = this.parser.ReadStreamData(bufferSize, (int)stream.CreatedFlag, (int)stream.GenerationNumber, this.securityHandler, this.buffer);
                                continue;
                            case 'o':
                                // For object-stream entries the offset field holds the number of
                                // the containing stream, so it becomes the object number of a
                                // generation-0 reference.
                                PdfCosIndirectReference streamReference = new PdfCosIndirectReference((int)this.crossReferenceTable[i].Offset, 0);
                                PdfCosStream objectStream = this.ReadIndirectObject(streamReference, this.securityHandler, true) as PdfCosStream;
                                if (objectStream == null)
                                {
                                    continue;
                                }

                                // Parses every object held in that stream and caches those whose
                                // entries point to it, this one included.
                                this.ReadObjectStream(objectStream, i);
                                continue;
                            case 'f':
                                this.crossReferenceTable[i].ReferencedObject = PdfCosNull.Instance;
                                continue;
                        }
                    }
                }
            }
        }
        #endregion


        #region Reads all indirect objects, then the data of their streams

        /// <summary>
        /// Two passes: first every uncached object is parsed and streams still lacking data are
        /// collected by object number; then their data is read. By the second pass all objects are
        /// cached, so reading an indirect /Length only takes the cached number.
        /// </summary>
        internal void ReadAllObjectsAndStreams()
        {
            var streamToFix = new Dictionary<int, PdfCosStream>();
            for (int i = 0; i < this.crossReferenceTable.Length; i++)
            {
                if (this.crossReferenceTable[i] != null)
                {
                    if (this.crossReferenceTable[i].ReferencedObject == null)
                    {
                        switch (this.crossReferenceTable[i].Type)
                        {
                            case 'n':
                                var seekResult = this.fileStream.Seek(this.crossReferenceTable[i].Offset, System.IO.SeekOrigin.Begin);
                                this.crossReferenceTable[i].ReferencedObject = this.parser.ParseIndirectObject(this.buffer, true);
                                var stream = this.crossReferenceTable[i].ReferencedObject as PdfCosStream;
                                if (stream == null)
                                {
                                    continue;
                                }
                                
                                var subType = stream.GetKeyValueAsString("/Subtype", string.Empty);
                                // A stream without a data offset has nothing to read.
                                if (stream.DataOffset <= 0)
                                {
                                    continue;
                                }
                                // A stream that already has data is kept, unless the data is empty
                                // and its /Subtype is /Image; those are read again.
                                if (stream.InternalStream != null)
                                {
                                    if (stream.InternalStream.Length != 0)
                                    {
                                        continue;
                                    }

                                    if (subType != "/Image")
                                    {
                                        continue;
                                    }
                                }

                                streamToFix[i] = stream;
                                continue;
                            case 'o':
                                PdfCosIndirectReference streamReference = new PdfCosIndirectReference((int)this.crossReferenceTable[i].Offset, 0);
                                PdfCosStream objectStream = this.ReadIndirectObject(streamReference, this.securityHandler, true) as PdfCosStream;
                                if (objectStream == null)
                                {
                                    continue;
                                }

                                this.ReadObjectStream(objectStream, i);
                                continue;
                            case 'f':
                                this.crossReferenceTable[i].ReferencedObject = PdfCosNull.Instance;
                                continue;
                        }
                    }
                }
            }

            if (streamToFix.Count > 0)
            {
                foreach (var pair in streamToFix)
                {
                    var stream = pair.Value;
                    var objectType = stream.GetKeyValueAsString("/Subtype", string.Empty);
                    PdfCosNumber lengthObj = null;
                    // An indirect /Length that does not resolve to a number counts as zero; a
                    // direct number is used as given. Any other /Length, or none, leaves lengthObj
                    // null and the stream untouched.
                    var lengthIndRef = stream[PdfNames.Length] as PdfCosIndirectReference;
                    if(lengthIndRef != null)
                    {
                        lengthObj = this.ReadIndirectObject(lengthIndRef, this.securityHandler, true) as PdfCosNumber;
                        if (lengthObj == null)
                        {
                            lengthObj = new PdfCosNumber(0);
                        }
                    }
                    else
                    {
                        lengthObj = stream[PdfNames.Length] as PdfCosNumber;
                    }
                    
                    if (lengthObj != null)
                    {
                        this.fileStream.Seek(stream.DataOffset, System.IO.SeekOrigin.Begin);
                        var bufferSize = (int)lengthObj.Value;
                        // For a zero-length image the size is taken as the distance from this
                        // object's offset to the offset of the next non-null table entry, or to
                        // the end of the file if none follows. Example: object 7 at 1000, slot 8
                        // empty, slot 9 at 5000: offset ends at 2 and bufferSize at 4000.
                        if (bufferSize == 0)
                        {
                            if (objectType == "/Image")
                            {
                                int offset = 1;
                                while (pair.Key + offset < this.crossReferenceTable.Length && this.crossReferenceTable[pair.Key + offset] == null)
                                {
                                    offset++;
                                }
                                
                                if (pair.Key + offset == this.crossReferenceTable.Length)
                                {
                                    bufferSize = (int)(this.parser.Stream.Length - this.crossReferenceTable[pair.Key].Offset);
                                }
                                else
                                {
                                    bufferSize = (int)(this.crossReferenceTable[pair.Key + offset].Offset - this.crossReferenceTable[pair.Key].Offset);
                                }
                            }
                        }

                        // Any other zero length, or a negative result, gives an empty block
                        // stream.
                        if (bufferSize > 0)
                        {
                            stream.InternalStream = this.parser.ReadStreamData(bufferSize, (int)stream.CreatedFlag, (int)stream.GenerationNumber, this.securityHandler, this.buffer);
                        }
                        else
                        {
                            stream.InternalStream = new PdfBlockStream();
                        }
                    }
                }
            }
        }
        #endregion

        
        #region Reads name trees and outlines
        
        /// <summary>
        /// Finds entryName first directly on the catalog and, if absent, inside the /Names
        /// dictionary, making an indirect /Names direct in the catalog. A found value is resolved
        /// if indirect, written back where it was found and, if it is a dictionary, container or
        /// array, resolved throughout without detaching containers.
        /// </summary>
        internal void ReadNameTree(string entryName)
        {
			PdfCosDictionary namesDictionary = this.catalog;
			PdfCosObject embeddedFileObj = namesDictionary[entryName];
			if (embeddedFileObj == null)
			{
				var innerNamesDictionary = namesDictionary[PdfNames.Names] as PdfCosDictionary;
				if (innerNamesDictionary == null)
				{
					PdfCosIndirectReference innerNamesReference = this.catalog[PdfNames.Names] as PdfCosIndirectReference;
					if (innerNamesReference != null)
					{
						innerNamesDictionary = this.ReadIndirectObject(innerNamesReference, this.securityHandler, true) as PdfCosDictionary;
						if (innerNamesDictionary != null)
						{
							this.catalog[PdfNames.Names] = innerNamesDictionary;
						}
					}
				}

				// When /Names is missing, namesDictionary stays the catalog and the lookup result
				// stays null.
				if (innerNamesDictionary != null)
				{
					namesDictionary = innerNamesDictionary;
					embeddedFileObj = namesDictionary[entryName];
				}
			}

			if (embeddedFileObj != null)
			{
				if (embeddedFileObj.Type == PdfCosObjectType.IndirectReference)
				{
					embeddedFileObj = this.ReadIndirectObject(embeddedFileObj as PdfCosIndirectReference, this.securityHandler, true);
				}
			}

			if (embeddedFileObj != null)
			{
				namesDictionary[entryName] = embeddedFileObj;
				if (embeddedFileObj.Type == PdfCosObjectType.Cos || embeddedFileObj.Type == PdfCosObjectType.Dictionary || embeddedFileObj.Type == PdfCosObjectType.Array)
				{
					ResolveReferences(embeddedFileObj, false);
				}
			}
		}
		
		/// <summary>
		/// Returns the outline root with every reference under it resolved, detaching containers.
		/// The kids pass over the page tree runs first, so page-tree objects reached from outline
		/// destinations are already parsed and cached; it may also append to pageDictionaries.
		/// Needs /Pages to be a dictionary, as left by GetPagesDictionary. The catalog keeps its
		/// /Outlines entry unchanged.
		/// </summary>
		internal PdfCosDictionary ReadOutlines()
		{
			this.ResolvePageTreeKids(this.catalog[PdfNames.Pages] as PdfCosDictionary);
			PdfCosDictionary outlines = this.catalog[PdfNames.Outlines] as PdfCosDictionary;
			if (outlines == null)
			{
				PdfCosIndirectReference outlinesReference = this.catalog[PdfNames.Outlines] as PdfCosIndirectReference;
				if (outlinesReference != null)
				{
					outlines = this.ReadIndirectObject(outlinesReference, this.securityHandler, true) as PdfCosDictionary;
				}
			}

			if (outlines != null)
			{
				ResolveReferences(outlines, true);
			}

			return outlines;
		}
		
		/// <summary>
		/// Makes /Names direct in the catalog, then makes the JavaScript name tree direct in it and
		/// resolves the whole subtree, detaching containers so they get CreatedFlag zero.
		/// </summary>
		internal void ReadJavaScript()
		{
			PdfCosDictionary namesDict = this.catalog[PdfNames.Names] as PdfCosDictionary;
			if (namesDict == null)
			{
				PdfCosIndirectReference namesReference = this.catalog[PdfNames.Names] as PdfCosIndirectReference;
				if (namesReference != null)
				{
					namesDict = this.ReadIndirectObject(namesReference, this.securityHandler, true) as PdfCosDictionary;
					if (namesDict != null)
					{
						this.catalog[PdfNames.Names] = namesDict;
					}
				}
			}

			if (namesDict != null)
			{
				PdfCosDictionary javaScript = namesDict[PdfNames.JavaScript] as PdfCosDictionary;
				if (javaScript == null)
				{
					var javaScriptRef = namesDict[PdfNames.JavaScript] as PdfCosIndirectReference;
					if (javaScriptRef != null)
					{
						javaScript = this.ReadIndirectObject(javaScriptRef, this.securityHandler, true) as PdfCosDictionary;
					}
				}

				if (javaScript != null)
				{
					namesDict[PdfNames.JavaScript] = javaScript;
					this.ResolveReferences(javaScript, true);
				}
			}
		}

		/// <summary>
		/// Same steps as ReadJavaScript for the EmbeddedFiles name tree.
		/// </summary>
		internal void ReadEmbeddedFiles()
		{
			var namesDict = this.catalog[PdfNames.Names] as PdfCosDictionary;
			if (namesDict == null)
			{
				var namesDictReference = this.catalog[PdfNames.Names] as PdfCosIndirectReference;
				if (namesDictReference != null)
				{
					namesDict = this.ReadIndirectObject(namesDictReference, this.securityHandler, true) as PdfCosDictionary;
					if (namesDict != null)
					{
						this.catalog[PdfNames.Names] = namesDict;
					}
				}
			}

			if (namesDict != null)
			{
				var embeddedFilesObj = namesDict[PdfNames.EmbeddedFiles] as PdfCosDictionary;
				if (embeddedFilesObj == null)
				{
					var embeddedFilesObjRef = namesDict[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
					if (embeddedFilesObjRef != null)
					{
						embeddedFilesObj = this.ReadIndirectObject(embeddedFilesObjRef, this.securityHandler, true) as PdfCosDictionary;
					}
				}
				if (embeddedFilesObj != null)
				{
					namesDict[PdfNames.EmbeddedFiles] = embeddedFilesObj;
					this.ResolveReferences(embeddedFilesObj, true);
				}
			}
		}

		/// <summary>
		/// Same steps as ReadJavaScript for the Dests name tree.
		/// </summary>
		internal void ReadDests()
		{
			var namesDict = this.catalog[PdfNames.Names] as PdfCosDictionary;
			if (namesDict == null)
			{
				var namesDictReference = this.catalog[PdfNames.Names] as PdfCosIndirectReference;
				if (namesDictReference != null)
				{
					namesDict = this.ReadIndirectObject(namesDictReference, this.securityHandler, true) as PdfCosDictionary;
					if (namesDict != null)
					{
						this.catalog[PdfNames.Names] = namesDict;
					}
				}
			}
			if (namesDict != null)
			{
				PdfCosDictionary destsDicts = namesDict[PdfNames.Dests] as PdfCosDictionary;
				if (destsDicts == null)
				{
					var destsDictsRef = namesDict[PdfNames.Dests] as PdfCosIndirectReference;
					if (destsDictsRef != null)
					{
						destsDicts = this.ReadIndirectObject(destsDictsRef, this.securityHandler, true) as PdfCosDictionary;
					}
				}

				if (destsDicts != null)
				{
					namesDict[PdfNames.Dests] = destsDicts;
					this.ResolveReferences(destsDicts, true);
				}
			}
        }
        #endregion

        #region Reads content, resources, annots and other indirect references in interesting page dictionaries
        
        /// <summary>
        /// Returns the page at pageIndex with most of its indirect entries replaced by objects;
        /// loadAnnotations and loadContents decide whether /Annots and /Contents are touched. The
        /// page dictionary itself is changed in place.
        /// </summary>
        internal PdfCosDictionary ReadPage(int pageIndex, bool loadAnnotations, bool loadContents)
        {
            // pageIndex is zero-based and bounded by pageCount from GetPagesDictionary.
            if (pageIndex < 0 || pageIndex >= this.pageCount)
            {
                throw new System.ArgumentOutOfRangeException("pageNumber");
            }

            PdfCosDictionary pageDictionary = this.GetPageDictionary(pageIndex);
            foreach (string key in pageDictionary.Keys)
            {
				switch(key)
				{
					case "/Annots":
						if (loadAnnotations)
						{
							// Annotations are resolved deeply without detaching, so their
							// containers keep their object numbers.
							this.ResolveReferences(pageDictionary[PdfNames.Annots], false);
						}
						break;

					case "/Contents":
						if (loadContents)
						{
							PdfCosObject contentsObj = pageDictionary[PdfNames.Contents];
							// When an indirect /Contents resolves to a container, its cached
							// object is dropped from the table and /Contents becomes a one-element
							// array holding the original reference, so the next read of that
							// reference parses it again. Any other result leaves the reference in
							// place.
							if (contentsObj.Type == PdfCosObjectType.IndirectReference)
							{
								var reference = contentsObj as PdfCosIndirectReference;
								var objectNumber = reference.ObjectNumber;
								contentsObj = this.ReadIndirectObject(reference, this.securityHandler, true);
								if (contentsObj.Type == PdfCosObjectType.Cos)
								{
									this.crossReferenceTable[objectNumber].ReferencedObject = null;
									PdfCosArray contentsArr = new PdfCosArray();
									contentsArr.Add(reference);
									pageDictionary[PdfNames.Contents] = contentsArr;
								}
							}
						}
						break;

					case "/Resources":
						PdfCosObject resourcesObj = pageDictionary[PdfNames.Resources];
						// Resources are read one level deep: the dictionary itself and its Font,
						// XObject, ColorSpace, Pattern, Shading and Properties entries become
						// direct, but references inside those sub-dictionaries stay.
						if (resourcesObj.Type == PdfCosObjectType.IndirectReference)
						{
							resourcesObj = this.ReadIndirectObject(resourcesObj as PdfCosIndirectReference, this.securityHandler, true);
						}

						if (resourcesObj != null)
						{
							pageDictionary[PdfNames.Resources] = resourcesObj;
							PdfCosDictionary resourcesDict = resourcesObj as PdfCosDictionary;

							var fontObj = resourcesDict[PdfNames.Font] as PdfCosIndirectReference;
							if (fontObj != null)
							{
								resourcesDict[PdfNames.Font] = this.ReadIndirectObject(fontObj, this.securityHandler, true);
							}

							var xobjObj = resourcesDict[PdfNames.XObject] as PdfCosIndirectReference;
							if (xobjObj != null)
							{
								resourcesDict[PdfNames.XObject] = this.ReadIndirectObject(xobjObj, this.securityHandler, true);
							}

							var colorSpaceObj = resourcesDict[PdfNames.ColorSpace] as PdfCosIndirectReference;
							if (colorSpaceObj != null)
							{
								resourcesDict[PdfNames.ColorSpace] = this.ReadIndirectObject(colorSpaceObj, this.securityHandler, true);
							}

							var patternObj = resourcesDict[PdfNames.Pattern] as PdfCosIndirectReference;
							if (patternObj != null)
							{
								resourcesDict[PdfNames.Pattern] = this.ReadIndirectObject(patternObj, this.securityHandler, true);
							}

							var shadingObj = resourcesDict[PdfNames.Shading] as PdfCosIndirectReference;
							if (shadingObj != null)
							{
								resourcesDict[PdfNames.Shading] = this.ReadIndirectObject(shadingObj, this.securityHandler, true);
							}

							var propertiesObj = resourcesDict[PdfNames.Properties] as PdfCosIndirectReference;
							if (propertiesObj != null)
							{
								resourcesDict[PdfNames.Properties] = this.ReadIndirectObject(propertiesObj, this.securityHandler, true);
							}

							resourcesDict.MayContainReferences = false;
						}
						break;

					default:
						// Every other indirect entry, /Parent included, is replaced by its object.
						PdfCosObject cosObj = pageDictionary[key];
						if (cosObj.Type == PdfCosObjectType.IndirectReference)
						{
							cosObj = this.ReadIndirectObject(cosObj as PdfCosIndirectReference, this.securityHandler, true);
							pageDictionary[key] = cosObj;
						}
						break;
                }
			}

            pageDictionary.MayContainReferences = false;
            return pageDictionary;
        }
        #endregion


        #region Reads content, resources, annots and other indirect references in all interesting page dictionaries
        
        /// <summary>
        /// Returns one page dictionary per entry of pageIndices, in the same order, with inherited
        /// resources, page boxes and rotation copied onto it. With copyPages each page is copied
        /// and resolved deeply; otherwise the page dictionaries in the tree are changed in place.
        /// </summary>
        internal PdfCosDictionary[] ReadPages(int[] pageIndices, bool copyPages, bool shareObjects)
        {
            PdfXrefEntry[] originalCrossReferenceTable = this.crossReferenceTable;
            PdfXrefEntry[] cleanCrossReferenceTable;
            // With copyPages and no shareObjects, the loop runs against a separate table built
            // from copies of every entry, made with the PdfXrefEntry copy constructor; the
            // original array is put back before returning.
            if (copyPages)
            {
                if (!shareObjects)
                {
                    cleanCrossReferenceTable = new PdfXrefEntry[this.crossReferenceTable.Length];
                    for (int i = 0; i < cleanCrossReferenceTable.Length; i++)
                    {
                        if (this.crossReferenceTable[i] != null)
                        {
                            cleanCrossReferenceTable[i] = new PdfXrefEntry(this.crossReferenceTable[i]);
                        }
                    }

                    this.crossReferenceTable = cleanCrossReferenceTable;
                }
            }
            
            PdfCosDictionary[] pageDictionaries = new PdfCosDictionary[pageIndices.Length];
            for (int i = 0; i < pageIndices.Length; i++)
            {
                PdfCosDictionary pageDict = this.GetPageDictionary(pageIndices[i]);
                // Runs before any copy, so the copy starts with the merged resource dictionary.
                this.InheritPageResources(pageDict);
                if (copyPages)
                {
                    // The original object number is taken from the tree's page and set again on
                    // the copy, so the copy can still be matched to its source page.
                    var originalObjectNumber = (pageDict as PdfCosDictionaryContainer).OriginalObjectNumber;
                    pageDict = PageDictionaryCopier.CopyPage(pageDict);
                    (pageDict as PdfCosDictionaryContainer).OriginalObjectNumber = originalObjectNumber;
                    // Resolves the copy throughout and detaches its containers, setting their
                    // CreatedFlag to zero.
                    ResolveReferences(pageDict, true);
                    var pageAnnotsArray = pageDict[PdfNames.Annots] as PdfCosArray;
                    if (pageAnnotsArray != null)
                    {
                        // /Annots is replaced by a new array holding the same elements, so the
                        // copy's array is a separate object from the one it was resolved into.
                        var annotsArray = new PdfCosArray();
                        for (int j = 0; j < pageAnnotsArray.Length; j++)
                        {
                            annotsArray.Add(pageAnnotsArray[j]);
                        }

                        pageDict[PdfNames.Annots] = annotsArray;
                    }
                }

                // Boxes and rotation are inherited after copying, so they land on the dictionary
                // that is returned.
                this.InheritPageBox(pageDict, MivaFen.Core.PdfNames.MediaBox);
                this.InheritPageBox(pageDict, MivaFen.Core.PdfNames.CropBox);
                this.InheritPageBox(pageDict, MivaFen.Core.PdfNames.TrimBox);
                this.InheritPageBox(pageDict, MivaFen.Core.PdfNames.BleedBox);
                this.InheritPageBox(pageDict, MivaFen.Core.PdfNames.ArtBox);
                this.InheritPageRotation(pageDict);
                pageDictionaries[i] = pageDict;
            }

            this.crossReferenceTable = originalCrossReferenceTable;
            return pageDictionaries;
        }

        /// <summary>
        /// Gives the page the nearest ancestor's box when it has none. Which loop runs depends on
        /// /Parent: a reference uses only table entries already parsed, a dictionary climbs
        /// resolved parents and may read an indirect box. The found array is shared, not copied.
        /// Example: no /MediaBox on the page or its parent, [0 0 612 792] on the grandparent: the
        /// page gets that array.
        /// </summary>
        private void InheritPageBox(PdfCosDictionary pageDictionary, PdfCosName boxName)
        {
            if (pageDictionary[boxName] == null)
            {
                PdfCosArray boxArray = null;
                if (pageDictionary[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference parentReference = pageDictionary[PdfNames.Parent] as PdfCosIndirectReference;
                    // Only cached objects are used here; the climb stops at a missing table entry
                    // or at a parent not yet parsed.
                    while (parentReference != null)
                    {
                        var xrefEntry = this.crossReferenceTable[parentReference.ObjectNumber];
                        if (xrefEntry == null)
                        {
                            break;
                        }

                        PdfCosDictionary parentDictionary = xrefEntry.ReferencedObject as PdfCosDictionary;
                        if (parentDictionary == null)
                        {
                            break;
                        }
                        
                        boxArray = parentDictionary[boxName] as PdfCosArray;
                        if (boxArray != null)
                        {
                            break;
                        }

                        parentReference = parentDictionary[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    // When /Parent is a dictionary the loop above did not run, since
                    // parentReference was null; this one walks parents resolved by
                    // LoadPageDictionaries.
                    PdfCosDictionary immediateParent = pageDictionary[PdfNames.Parent] as PdfCosDictionary;
                    while (immediateParent != null)
                    {
                        boxArray = immediateParent[boxName] as PdfCosArray;
                        if (boxArray == null)
                        {
                            var boxReference = immediateParent[boxName] as PdfCosIndirectReference;
                            if (boxReference != null)
                            {
                                var xrefEntry = this.crossReferenceTable[boxReference.ObjectNumber];
                                if (xrefEntry == null)
                                {
                                    break;
                                }

                                // An indirect box is parsed only if its table entry has no cached
                                // object; a cached object that is not an array leaves boxArray
                                // null and the climb goes on.
                                if (xrefEntry.ReferencedObject == null)
                                {
                                    xrefEntry.ReferencedObject = this.ReadIndirectObject(boxReference, this.securityHandler, true) as PdfCosArray;
                                }
                                
                                boxArray = xrefEntry.ReferencedObject as PdfCosArray;
                            }
                        }

                        if (boxArray != null)
                        {
                            break;
                        }

                        immediateParent = immediateParent[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (boxArray != null)
                {
                    pageDictionary[boxName] = boxArray;
                }
            }
        }

        
        /// <summary>
        /// Same two climbs as InheritPageBox, looking for the nearest /Rotate number; the page
        /// keeps its own /Rotate when it has one.
        /// </summary>
        private void InheritPageRotation(PdfCosDictionary pageDictionary)
        {
            if (pageDictionary[PdfNames.Rotate] == null)
            {
                PdfCosNumber numberObj = null;
                if (pageDictionary[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference parentReference = pageDictionary[PdfNames.Parent] as PdfCosIndirectReference;
                    while (parentReference != null)
                    {
                        var xrefEntry = this.crossReferenceTable[parentReference.ObjectNumber];
                        if (xrefEntry == null)
                        {
                            break;
                        }

                        PdfCosDictionary parentDictionary = xrefEntry.ReferencedObject as PdfCosDictionary;
                        if (parentDictionary == null)
                        {
                            break;
                        }
                        
                        numberObj = parentDictionary[PdfNames.Rotate] as PdfCosNumber;
                        if (numberObj != null)
                        {
                            break;
                        }

                        parentReference = parentDictionary[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    PdfCosDictionary immediateParent = pageDictionary[PdfNames.Parent] as PdfCosDictionary;
                    while (immediateParent != null)
                    {
                        numberObj = immediateParent[PdfNames.Rotate] as PdfCosNumber;
                        if (numberObj == null)
                        {
                            var numberReference = immediateParent[PdfNames.Rotate] as PdfCosIndirectReference;
                            if (numberReference != null)
                            {
                                var xrefEntry = this.crossReferenceTable[numberReference.ObjectNumber];
                                if (xrefEntry == null)
                                {
                                    break;
                                }

                                if (xrefEntry.ReferencedObject == null)
                                {
                                    xrefEntry.ReferencedObject = this.ReadIndirectObject(numberReference, this.securityHandler, true) as PdfCosNumber;
                                }
                                
                                numberObj = xrefEntry.ReferencedObject as PdfCosNumber;
                            }
                        }

                        if (numberObj != null)
                        {
                            break;
                        }

                        immediateParent = immediateParent[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (numberObj != null)
                {
                    pageDictionary[PdfNames.Rotate] = numberObj;
                }
            }
        }

        /// <summary>
        /// Finds the nearest ancestor /Resources dictionary with the same two climbs as
        /// InheritPageBox, reads the page's own resources, and stores the merged result on the
        /// page. Example: page and ancestor both with resources, different objects: MergeResources
        /// combines them; page without resources: the ancestor's dictionary is used.
        /// </summary>
        private void InheritPageResources(PdfCosDictionary pageDictionary)
        {
            PdfCosDictionary resourceDict = null;
            if (pageDictionary[PdfNames.Parent] != null)
            {
                PdfCosIndirectReference parentReference = pageDictionary[PdfNames.Parent] as PdfCosIndirectReference;
                while (parentReference != null)
                {
                    var xrefEntry = this.crossReferenceTable[parentReference.ObjectNumber];
                    if (xrefEntry == null)
                    {
                        break;
                    }

                    PdfCosDictionary parentDictionary = xrefEntry.ReferencedObject as PdfCosDictionary;
                    if (parentDictionary == null)
                    {
                        break;
                    }
                    
                    resourceDict = parentDictionary[PdfNames.Resources] as PdfCosDictionary;
                    if (resourceDict != null)
                    {
                        break;
                    }

                    parentReference = parentDictionary[PdfNames.Parent] as PdfCosIndirectReference;
                }

                PdfCosDictionary immediateParent = pageDictionary[PdfNames.Parent] as PdfCosDictionary;
                while (immediateParent != null)
                {
                    resourceDict = immediateParent[PdfNames.Resources] as PdfCosDictionary;
                    if (resourceDict == null)
                    {
                        var resourceReference = immediateParent[PdfNames.Resources] as PdfCosIndirectReference;
                        if (resourceReference != null)
                        {
                            var xrefEntry = this.crossReferenceTable[resourceReference.ObjectNumber];
                            if (xrefEntry != null)
                            {
                                if (xrefEntry.ReferencedObject == null)
                                {
                                    xrefEntry.ReferencedObject = this.ReadIndirectObject(resourceReference, this.securityHandler, true);
                                }

                                resourceDict = xrefEntry.ReferencedObject as PdfCosDictionary;
                            }
                        }
                    }

                    if (resourceDict != null)
                    {
                        break;
                    }

                    immediateParent = immediateParent[PdfNames.Parent] as PdfCosDictionary;
                }
            }

            var pageResource = pageDictionary[PdfNames.Resources] as PdfCosDictionary;
            // An indirect page resource dictionary is taken from its table entry, parsed if not
            // yet cached, and its /Type key is assigned null.
            if (pageResource == null)
            {
                var pageResourceReference = pageDictionary[PdfNames.Resources] as PdfCosIndirectReference;
                if (pageResourceReference != null)
                {                    
                    var xrefEntry = this.crossReferenceTable[pageResourceReference.ObjectNumber];
                    if (xrefEntry != null)
                    {
                        if (xrefEntry.ReferencedObject == null)
                        {
                            xrefEntry.ReferencedObject = this.ReadIndirectObject(pageResourceReference, this.securityHandler, true);
                        }

                        pageResource = xrefEntry.ReferencedObject as PdfCosDictionary;
                        if (pageResource != null)
                        {
                            pageResource[PdfNames.Type] = null;
                        }
                    }
                }
            }

            if (pageResource != null && resourceDict != null)
            {
                // Comparison by object identity: when the page already refers to the very
                // dictionary found on an ancestor, no merge is done.
                if ((object)pageResource != (object)resourceDict)
                {
                    pageResource = PageHelper.MergeResources(pageResource, resourceDict);
                }
            }
            else
            {
                // This branch also runs when only the page has resources; pageResource then
                // becomes null and the page's /Resources entry is left as it was.
                pageResource = resourceDict;
            }

            if (pageResource != null)
            {
                // A container is unwrapped into a plain dictionary over the same entries before it
                // is stored on the page.
                if (pageResource.Type == PdfCosObjectType.Cos)
                {
                    pageResource = new PdfCosDictionary(pageResource.Objects);
                }

                pageDictionary[PdfNames.Resources] = pageResource;
            }
        }

        /// <summary>
        /// Builds a new page dictionary from seven entries of the page at pageIndex: MediaBox,
        /// CropBox, Rotate, Contents, Resources, Group and Annots. The original page first receives
        /// its inherited MediaBox, CropBox and Rotate, so those reach the copy. The values are
        /// shared with the original until ResolveReferences replaces references in the copy and
        /// detaches containers.
        /// </summary>
        internal PdfCosDictionary CopyPageDictionary(int pageIndex)
        {
            if (pageIndex < 0 || pageIndex >= this.pageCount)
            {
                throw new System.ArgumentOutOfRangeException("pageNumber");
            }

            PdfCosDictionary origPageDict = this.GetPageDictionary(pageIndex);
            this.InheritPageBox(origPageDict, MivaFen.Core.PdfNames.MediaBox);
            this.InheritPageBox(origPageDict, MivaFen.Core.PdfNames.CropBox);
            this.InheritPageRotation(origPageDict);
            PdfCosDictionary copyCleanPageDict = new PdfCosDictionary();
            copyCleanPageDict[PdfNames.MediaBox] = origPageDict[PdfNames.MediaBox];
            copyCleanPageDict[PdfNames.CropBox] = origPageDict[PdfNames.CropBox];
            copyCleanPageDict[PdfNames.Rotate] = origPageDict[PdfNames.Rotate];
            copyCleanPageDict[PdfNames.Contents] = origPageDict[PdfNames.Contents];
            copyCleanPageDict[PdfNames.Resources] = origPageDict[PdfNames.Resources];
            copyCleanPageDict[PdfNames.Group] = origPageDict[PdfNames.Group];
            copyCleanPageDict[PdfNames.Annots] = origPageDict[PdfNames.Annots];
            this.ResolveReferences(copyCleanPageDict, true);
            this.InheritPageBox(copyCleanPageDict, PdfNames.MediaBox);
            this.InheritPageBox(copyCleanPageDict, PdfNames.CropBox);
            return copyCleanPageDict;
        }
        #endregion

        #region Loads PDF file body

        internal long ObjectCount
        {
            // Counts table slots, which include slot 0 and empty slots, not only objects present
            // in the file.
            get { return this.crossReferenceTable.Length; }
        }
		
		internal PdfObjectParser Parser
        {
            get { return this.parser; }
        }

        internal PdfSecurityHandler SecurityHandler
        {
            get { return this.securityHandler; }
        }

        internal string PdfVersion
        {
            get { return this.pdfVersion; }
        }

        internal long StartXrefOffset
        {
            get { return this.startXrefOffset; }
        }

        internal bool UsesCrossReferenceStreams
        {
            get { return this.usesCrossReferenceStreams; }
        }

        internal PdfCatalog Catalog
        {
            get { return this.catalog; }
        }

        internal PdfCosDictionary OptionalContent
        {
            get { return this.optionalContent; }
        }

        internal PdfCosDictionary AcroForm
        {
            get { return this.acroForm; }
        }

        internal PdfCosDictionaryContainer DocumentInformation
        {
            get { return this.documentInformation; }
        }

        internal PdfXrefEntry[] CrossReferenceTable
        {
            get { return this.crossReferenceTable; }
        }

        internal List<PdfCosObject> PageDictionaries
        {
            get { return this.pageDictionaries; }
        }

        internal int PageCount
        {
            get { return this.pageCount; }
            // Lets a caller set the bound used by every page-index check, for example when /Count
            // is missing.
            set { this.pageCount = value; }
        }

        /// <summary>
        /// Returns true only when the header is found, startxref gives a positive offset, the whole
        /// chain reads, and every in-use entry's offset lies inside the file. On false, the table
        /// and trailers keep whatever was read so far.
        /// </summary>
        internal bool ReadCrossReference()
        {
            bool result = false;
            if (this.ReadHeader())
            {
                this.startXrefOffset = this.FindStartXrefOffset();
                if (this.startXrefOffset > 0)
                {
                    if (this.ReadCrossReferenceChain(this.buffer, this.startXrefOffset))
                    {
                        result = true;
                        for (int i = 0; i < this.crossReferenceTable.Length; i++)
                        {
                            if (this.crossReferenceTable[i] != null)
                            {
                                if (this.crossReferenceTable[i].Type == 'n')
                                {
                                    // Example: in a 5000-byte file an in-use entry at offset 5000
                                    // or above, or below zero, fails the check.
                                    if (this.crossReferenceTable[i].Offset < 0 || this.crossReferenceTable[i].Offset >= this.fileStream.Length)
                                    {
                                        result = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Object counts and table sizes are capped by the file length, which limits table
        /// allocation for sizes the file cannot hold. Example: /Size 1000000 in a 20000-byte file
        /// is rejected.
        /// </summary>
        private bool IsObjectCountInRange(long size)
        {
            return size >= 0 && size <= this.fileStream.Length;
        }

        /// <summary>
        /// Grows the table only, copying existing entries and their cached objects to the new
        /// array; a smaller size leaves it unchanged.
        /// </summary>
        private void EnsureCrossReferenceTableSize(long size)
        {
            if (this.crossReferenceTable == null)
            {
                this.crossReferenceTable = new PdfXrefEntry[size];
            }
            else
            {
                if (size > this.crossReferenceTable.Length)
                {
                    PdfXrefEntry[] tempTable = new PdfXrefEntry[size];
                    System.Array.Copy(this.crossReferenceTable, 0, tempTable, 0, this.crossReferenceTable.Length);
                    this.crossReferenceTable = tempTable;
                }
            }
        }

        /// <summary>
        /// The marker may appear anywhere in the first 1024 bytes, not only at offset 0; the three
        /// bytes after it are kept as the version. Example: a header of %PDF-1.7 gives "1.7".
        /// </summary>
        internal bool ReadHeader()
        {
            var seekResult = this.fileStream.Seek(0, System.IO.SeekOrigin.Begin);
            var readBytes = this.fileStream.Read(this.buffer, 0, 1024);
            byte[] magicBytes = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2d }; //%PDF-
            int findIndex = PdfSyntaxHelper.IndexOf(this.buffer, 0, magicBytes);
            if (findIndex >= 0)
            {
                this.pdfVersion = WinAnsiEncoding.Instance.GetString(this.buffer, findIndex + 5, 3);
            }

            return (findIndex >= 0);
        }

        /// <summary>
        /// Reads the last 4096 bytes, or the whole file if it is shorter, and searches backwards,
        /// so the last startxref in the file wins. Returns -1 when the keyword is absent. Example:
        /// a tail of "startxref\n1234\n%%EOF" gives 1234.
        /// </summary>
        internal long FindStartXrefOffset()
        {
            byte[] trailerBytes = new byte[4096];
            long result = -1;
            long seekPos = this.fileStream.Length < trailerBytes.Length ? 0 : this.fileStream.Length - trailerBytes.Length;
            var seekResult = this.fileStream.Seek(seekPos, System.IO.SeekOrigin.Begin);
            var readBytes = this.fileStream.Read(trailerBytes, 0, trailerBytes.Length);
            if (readBytes > 0)
            {
                byte[] xrefBytes = new byte[] { 0x73, 0x74, 0x61, 0x72, 0x74, 0x78, 0x72, 0x65, 0x66 }; //startxref
                for (int i = readBytes - xrefBytes.Length; i >= 0; i--)
                {
                    if (PdfSyntaxHelper.Matches(trailerBytes, i, xrefBytes, 0, xrefBytes.Length))
                    {
                        // Nine is the keyword's byte count; whitespace after it is skipped, then
                        // ASCII digits are collected.
                        i = i + 9;
                        while (PdfSyntaxHelper.IsWhiteSpace(trailerBytes[i]) && i < readBytes)
                        {
                            i++;
                        }
                        
                        int from = i;
                        while (trailerBytes[i] >= 48 && trailerBytes[i] <= 57 && i < readBytes)
                        {
                            i++;
                        }
                        
                        result = (long)PdfStreamLiteralValue.ParseNumber(trailerBytes, from, i - from);
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Starts the chain walk with an empty set of visited offsets.
        /// </summary>
        internal bool ReadCrossReferenceChain(byte[] tokenBuffer, long offset)
        {
            return this.ReadCrossReferenceChain(tokenBuffer, offset, new HashSet<long>());
        }

        /// <summary>
        /// Reads the section at offset, then follows its trailer's /XRefStm and then /Prev. Each
        /// section appends its trailer, so trailers stays newest first and, because only empty
        /// slots are filled, newer entries win over older ones. An offset seen before ends the walk
        /// with false, which stops loops.
        /// </summary>
        private bool ReadCrossReferenceChain(byte[] tokenBuffer, long offset, HashSet<long> visited)
        {
            if (!visited.Add(offset))
            {
                return false;
            }

            if (this.ReadCrossReferenceSection(tokenBuffer, offset))
            {
                // The trailer of the section just read is always the last one in the list; it is
                // captured before the recursive calls append more.
                PdfCosStream trailerStream = this.trailers[this.trailers.Count - 1];
                var xrefStm = (long)trailerStream.GetKeyValueAsNumber("/XRefStm", -1);
                // A hybrid file's extra cross-reference stream is read before the older section
                // named by /Prev.
                if (xrefStm > 0)
                {
                    if (!this.ReadCrossReferenceChain(tokenBuffer, xrefStm, visited))
                    {
                        return false;
                    }
                }

                var prev = (long)(trailerStream.GetKeyValueAsNumber("/Prev", -1));
                if (prev > 0)
                {
                    if (prev == offset)
                    {
                        return false;
                    }
                    if (!this.ReadCrossReferenceChain(tokenBuffer, prev, visited))
                    {
                        return false;
                    }
                }
                
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Skips whitespace at offset and decides the format from the first byte: "x" starts a
        /// classic table, a digit starts the object header of a cross-reference stream, anything
        /// else returns false.
        /// </summary>
        internal bool ReadCrossReferenceSection(byte[] tokenBuffer, long offset)
        {
            bool result = false;
            var seekResult = this.fileStream.Seek(offset, System.IO.SeekOrigin.Begin);
            int readByte = this.fileStream.ReadByte();
			while (PdfSyntaxHelper.IsWhiteSpace(readByte))
			{
                readByte = this.fileStream.ReadByte();
			}
			
			// Steps back one byte so the lexer reads the token from its first character.
			seekResult = this.fileStream.Seek(-1, System.IO.SeekOrigin.Current);
            if (readByte == 'x')
			{
				if (!this.xrefFormatDetected)
				{
					this.xrefFormatDetected = true;
					this.usesCrossReferenceStreams = false;
				}
				result = this.ReadCrossReferenceTable(tokenBuffer);
			}
			else if (readByte >= '0' && readByte <= '9')
			{
				if (!this.xrefFormatDetected)
				{
					this.xrefFormatDetected = true;
					this.usesCrossReferenceStreams = true;
				}
				result = this.ReadCrossReferenceStream(tokenBuffer);
			}

            return result;
        }

        /// <summary>
        /// Reads the xref keyword, then subsections, each a "first count" header followed by count
        /// lines of offset, generation and type. After the subsections it expects the trailer
        /// keyword and a dictionary, which is added to trailers as a stream.
        /// </summary>
        private bool ReadCrossReferenceTable(byte[] tokenBuffer)
        {
            PdfTokenType token;
            var operandResult = this.parser.Lexer.ReadToken(tokenBuffer, out token);
            if (token != PdfTokenType.XRef)
			{
				return false;
			}

            while (true)
            {
                int trimChar;
                this.parser.Lexer.SkipWhitespace();
                // Subsections continue while the next non-space byte is a digit; anything else,
                // normally the trailer keyword, ends the loop.
                trimChar = this.fileStream.Peek();
                if (trimChar >= '0' && trimChar <= '9')
                {
                    operandResult = this.parser.Lexer.ReadToken(tokenBuffer, out token);
					if (token != PdfTokenType.Integer)
					{
						return false;
					}

                    int from = (int)PdfStreamLiteralValue.ParseNumber(tokenBuffer, 0, operandResult);
                    operandResult = this.parser.Lexer.ReadToken(tokenBuffer, out token);
					if (token != PdfTokenType.Integer)
					{
						return false;
					}
					
                    int count = (int)PdfStreamLiteralValue.ParseNumber(tokenBuffer, 0, operandResult);
                    // Example: header "10 5" needs entries up to object 14, so the check tests 15
                    // against the file length.
                    if (from < 0 || count < 0 || !this.IsObjectCountInRange((long)from + count))
                    {
                        return false;
                    }

                    this.EnsureCrossReferenceTableSize(from + count);

                    for (int i = from; i < from + count; i++)
                    {
						operandResult = this.parser.Lexer.ReadToken(tokenBuffer, out token);
						if (token != PdfTokenType.Integer)
						{
							return false;
						}
						
						var offset = (long)PdfStreamLiteralValue.ParseNumber(tokenBuffer, 0, operandResult);
						operandResult = this.parser.Lexer.ReadToken(tokenBuffer, out token);
						if (token != PdfTokenType.Integer)
						{
							return false;
						}
						
						var revision = (int)PdfStreamLiteralValue.ParseNumber(tokenBuffer, 0, operandResult);
						operandResult = this.parser.Lexer.ReadToken(tokenBuffer, out token);
						// The type is the first byte of the third token, such as f or n.
						var type = (char)tokenBuffer[0];
						// A subsection that claims to start at 1 but whose first line has offset
						// 0, generation 65535 and type f matches the standard free-list head of
						// object 0, so numbering is shifted down by one. Example: "1 3" with that
						// first line stores entries in slots 0, 1 and 2.
						if (offset == 0 && revision == 65535 && type == 'f' && i == 1)
						{
							i = 0;
							from = 0;
                        }

                        // Slots already filled by a newer section are kept.
                        if (this.crossReferenceTable[i] == null)
                        {
                            this.crossReferenceTable[i] = new PdfXrefEntry(offset, revision, type);
                        }
                    }
                }
                else
                {
                    break;
				}
            }

            operandResult = this.parser.Lexer.ReadToken(tokenBuffer, out token);
            if (token != PdfTokenType.Trailer)
			{
				return false;
			}

            operandResult = this.parser.Lexer.ReadToken(tokenBuffer, out token);
            if (token != PdfTokenType.DictionaryStart)
			{
				return false;
			}

			PdfCosDictionary trailerDictionary = this.parser.ParseDictionary(tokenBuffer, 0, 0);
			if (trailerDictionary == null)
			{
                return false;
			}

			// Converted to a stream so classic trailers and cross-reference streams share one type
			// in trailers.
			PdfCosStream trailerStream = trailerDictionary.ConvertToStream();
			this.trailers.Add(trailerStream);
            return true;
        }

        /// <summary>
        /// Parses the cross-reference stream object at the current position and adds it to trailers
        /// before validation, so a later failure still leaves it there. Entries are decoded from
        /// its data using the /W widths over /Index ranges; without /Index the range is 0 to /Size.
        /// A missing /W leaves the result false.
        /// </summary>
        internal bool ReadCrossReferenceStream(byte[] tokenBuffer)
        {
            bool result = false;
			PdfCosStream xrefStream = this.parser.ParseIndirectObject(tokenBuffer, true) as PdfCosStream;
			if (xrefStream != null)
			{
                this.trailers.Add(xrefStream);
                int size = xrefStream.GetKeyValueAsInteger("/Size", 0);
                if (!this.IsObjectCountInRange(size))
                {
                    return false;
                }

                this.EnsureCrossReferenceTableSize(size);

                // The stream's own object number is made to fit the table as well, even when it
                // lies beyond /Size.
                if (xrefStream.CreatedFlag >= this.crossReferenceTable.Length)
                {
                    if (xrefStream.CreatedFlag < 0 || !this.IsObjectCountInRange(xrefStream.CreatedFlag + 1))
                    {
                        return false;
                    }

                    this.EnsureCrossReferenceTableSize(xrefStream.CreatedFlag + 1);
                }

                PdfCosArray wArr = xrefStream["/W"] as PdfCosArray;
                if (wArr != null)
                {
                    int field1Size = wArr.GetElementAsInteger(0);
                    int field2Size = wArr.GetElementAsInteger(1);
                    int field3Size = wArr.GetElementAsInteger(2);
                    PdfBlockStream decodedStream = xrefStream.DecodedStream as PdfBlockStream;
                    PdfCosArray indexArr = xrefStream["/Index"] as PdfCosArray;
                    if (indexArr == null)
                    {
                        result = this.ReadCrossReferenceStreamEntries(decodedStream, 0, size, field1Size, field2Size, field3Size);
                    }
					else
					{
                        // /Index holds pairs of first object number and count. Example: [0 5 10 3]
                        // covers objects 0 to 4 and 10 to 12. All ranges read from one decoded
                        // stream in sequence, and the result reflects the last pair.
                        for (int i = 0; i < indexArr.Length; i += 2)
                        {
                            int from = indexArr.GetElementAsInteger(i);
                            int count = indexArr.GetElementAsInteger(i + 1);
                            if (from < 0 || count < 0 || !this.IsObjectCountInRange((long)from + count))
                            {
                                return false;
                            }

                            this.EnsureCrossReferenceTableSize(from + count);
                            result = this.ReadCrossReferenceStreamEntries(decodedStream, from, count, field1Size, field2Size, field3Size);
                        }
					}
                }
			}

            return result;
        }

        /// <summary>
        /// Reads objectCount fixed-width records, each three big-endian fields, into table slots
        /// from firstObjectNumber. Example: widths 1, 2, 1 and bytes 01 00 0F 00 give type 1,
        /// offset 15, generation 0, an in-use entry at offset 15.
        /// </summary>
        internal bool ReadCrossReferenceStreamEntries(PdfBlockStream stream, int firstObjectNumber, int objectCount, int typeFieldSize, int offsetFieldSize, int generationFieldSize)
        {
            int field1 = 0; // entry type
            int field2 = 0; // byte offset or object stream number
            int field3 = 0; // generation number or index in object stream
            // The whole range must fit the table; callers grow it beforehand.
            if (firstObjectNumber < 0 || objectCount < 0 || (long)firstObjectNumber + objectCount > this.crossReferenceTable.Length)
            {
                return false;
            }

            for (int i = firstObjectNumber; i < firstObjectNumber + objectCount; i++)
            {
                field1 = field2 = field3 = 0;
                for (int j = 0; j < typeFieldSize; j++)
                {
                    field1 = (field1 << 8) + stream.ReadByte();
                }

                for (int j = 0; j < offsetFieldSize; j++)
                {
                    field2 = (field2 << 8) + stream.ReadByte();
                }

                for (int j = 0; j < generationFieldSize; j++)
                {
                    field3 = (field3 << 8) + stream.ReadByte();
                }

                // Each record is still read even when its slot is filled, so the stream stays
                // aligned with the next record.
                if (this.crossReferenceTable[i] == null)
                {
                    char entryType;
                    // A zero-width type field means every entry is in use; type 0 is free, 2 is
                    // inside an object stream, and any other type is stored as a null character,
                    // which the loaders skip.
                    switch (typeFieldSize == 0 ? 1 : field1)
                    {
                        case 0:
                            entryType = 'f';
                            break;
                        case 1:
                            entryType = 'n';
                            break;
                        case 2:
                            entryType = 'o';
                            break;
                        default:
                            entryType = '\0';
                            break;
                    }

                    long offset = offsetFieldSize == 0 ? 0 : field2;
                    int revision = generationFieldSize == 0 ? 0 : field3;
                    this.crossReferenceTable[i] = new PdfXrefEntry(offset, revision, entryType);
                }
            }

            return true;
        }

		/// <summary>
		/// Returns the object for reference, parsing it once and caching it in its table entry.
		/// Object number 0, numbers beyond the table and empty slots return null. A cached stream
		/// whose content is still pending is parsed again when decodeStream is true.
		/// </summary>
		internal PdfCosObject ReadIndirectObject(PdfCosIndirectReference reference, PdfSecurityHandler handler, bool decodeStream = true, string objectHint = "")
		{
            PdfCosObject resultObj = null;
            long objectNumber = reference.ObjectNumber;
            if (objectNumber > 0 && objectNumber < this.crossReferenceTable.Length)
            {
                PdfXrefEntry xRefEntry = this.crossReferenceTable[objectNumber];
                if (xRefEntry != null)
                {
                    resultObj = xRefEntry.ReferencedObject;
					PdfCosStream resultStreamObj = resultObj as PdfCosStream;
                    var mustReload = resultStreamObj != null && resultStreamObj.IsContentPending && decodeStream;
                    if (resultObj == null || mustReload)
                    {
                        switch (xRefEntry.Type)
                        {
                            case 'n':
                                long oldPos = this.fileStream.Seek(xRefEntry.Offset, System.IO.SeekOrigin.Begin);
                                resultObj = this.parser.ParseIndirectObject(this.buffer, decodeStream, objectHint);
                                var resultStream = resultObj as PdfCosStream;
                                // The parser leaves stream data unread when /Length is indirect,
                                // so the length object is read here and the data loaded
                                // afterwards.
                                if (resultStream != null && resultStream.DataOffset > 0 && resultStream.InternalStream == null && decodeStream)
                                {
                                    PdfCosIndirectReference lengthIndRef = resultStream[PdfNames.Length] as PdfCosIndirectReference;
                                    if (lengthIndRef != null)
                                    {
                                        PdfCosNumber lengthNum = this.ReadIndirectObject(lengthIndRef, handler, decodeStream, "number") as PdfCosNumber;
                                        if (lengthNum != null)
                                        {                                            
                                            // The nested read moved the shared stream position, so
                                            // it must go back to the data start before reading.
                                            long newPos = this.fileStream.Seek(resultStream.DataOffset, System.IO.SeekOrigin.Begin);
                                            resultStream.InternalStream = this.parser.ReadStreamData((int)lengthNum.Value, (int)resultStream.CreatedFlag, (int)resultStream.GenerationNumber, handler, this.buffer);
                                        }
                                    }
                                }

                                break;
                            case 'o':
                                // The offset field of an object-stream entry holds the containing
                                // stream's object number.
                                PdfCosIndirectReference streamReference = new PdfCosIndirectReference((int)xRefEntry.Offset, 0);
                                PdfCosStream objectStream = this.ReadIndirectObject(streamReference, handler) as PdfCosStream;
                                if (objectStream != null)
                                {
                                    // Parses every object in the stream; this object's table entry
                                    // is then filled if it points to this stream.
                                    this.ReadObjectStream(objectStream, (int)objectNumber);
                                    resultObj = this.crossReferenceTable[objectNumber].ReferencedObject;
                                    PdfCosDictionary resultDict = resultObj as PdfCosDictionary;
                                    if (resultDict != null)
                                    {
                                        // A dictionary from an object stream is wrapped as a
                                        // container carrying its object number, like objects
                                        // parsed from the file body.
                                        PdfCosDictionaryContainer resultContainer = new PdfCosDictionaryContainer(resultDict);
                                        resultContainer.CreatedFlag = objectNumber;
                                        resultContainer.OriginalObjectNumber = objectNumber;
                                        this.crossReferenceTable[objectNumber].ReferencedObject = resultContainer;
                                        resultObj = resultContainer;
                                    }
                                }

                                break;
                            case 'f':
                                resultObj = MivaFen.Core.Cos.PdfCosNull.Instance;
                                break;
                        }

                        // The result is cached even when null, for example for an unknown entry
                        // type.
                        xRefEntry.ReferencedObject = resultObj;
                    }
                }
            }

            return resultObj;
        }

        /// <summary>
        /// Parses all objects stored in an object stream. The header holds /N pairs of object
        /// number and offset, with offsets relative to /First. Example: /First 20 and header "12 0
        /// 13 35" put object 12 at byte 20 and object 13 at byte 55 of the decoded data.
        /// </summary>
        private void ReadObjectStream(PdfCosStream objectStream, int objectIndex)
        {
            int n = objectStream.GetKeyValueAsInteger("/N", 0);
            int first = objectStream.GetKeyValueAsInteger("/First", 0);
            int[] objectNumber = new int[n];
            int[] offset = new int[n];
            PdfBlockStream decodedStream = objectStream.DecodedStream as PdfBlockStream;
            PdfObjectParser opObjParser = new PdfObjectParser(decodedStream);
            PdfTokenType token = PdfTokenType.Null;
            for (int i = 0; i < n; i++)
            {
                var operandResult = opObjParser.Lexer.ReadToken(this.buffer, out token);
                // A token that is not an integer leaves zero, which the range check below then
                // rejects with an exception.
                if (token == PdfTokenType.Integer)
                {
                    objectNumber[i] = (int)PdfStreamLiteralValue.ParseNumber(this.buffer, 0, operandResult);
                }

                operandResult = opObjParser.Lexer.ReadToken(this.buffer, out token);
                if (token == PdfTokenType.Integer)
                {
                    offset[i] = (int)PdfStreamLiteralValue.ParseNumber(this.buffer, 0, operandResult);
                }
            }

            for (int i = 0; i < n; i++)
            {
                if (objectNumber[i] < 1 || objectNumber[i] >= this.crossReferenceTable.Length)
                {
                    throw new PdfInvalidDataException(string.Format("Object {0} is out of range (1..{1})", objectNumber[i], this.crossReferenceTable.Length - 1));
                }

                decodedStream.Seek(first + offset[i], System.IO.SeekOrigin.Begin);
                PdfCosObject indirectObject = opObjParser.ParseObject(this.buffer, objectNumber[i]);
                // A parsed object is cached only if its entry is of the object-stream type and
                // names this stream; otherwise, for example when a newer section moved the object,
                // it is discarded.
                if (this.crossReferenceTable[objectNumber[i]].Type == 'o')
                {
                    if (this.crossReferenceTable[objectNumber[i]].Offset == objectStream.CreatedFlag)
                    {
                        this.crossReferenceTable[objectNumber[i]].ReferencedObject = indirectObject;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces every indirect reference inside each cached dictionary, container or array with
        /// its object, looking through nested direct dictionaries and arrays. Unresolvable
        /// references become the null object. Objects parsed during the pass are only processed if
        /// their slot comes later in the loop.
        /// </summary>
        internal void ResolveAllReferences()
        {
            for (int xrefIndex = 0; xrefIndex < this.crossReferenceTable.Length; xrefIndex++)
            {
                if (this.crossReferenceTable[xrefIndex] != null)
                {
                    if (this.crossReferenceTable[xrefIndex].ReferencedObject != null)
                    {
                        var referencedObject = this.crossReferenceTable[xrefIndex].ReferencedObject;
                        switch (referencedObject.Type)
                        {
                            case PdfCosObjectType.Cos:
                            case PdfCosObjectType.Dictionary:
                                this.ResolveDictionaryReferences(referencedObject as PdfCosDictionary);
                                break;

                            case PdfCosObjectType.Array:
                                this.ResolveArrayReferences(referencedObject as PdfCosArray);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recurses only into direct values; replaced references are not entered, so reference
        /// cycles cannot recurse without end.
        /// </summary>
        private void ResolveDictionaryReferences(PdfCosDictionary dictionary)
        {
            foreach (string key in dictionary.Keys)
            {
                switch (dictionary[key].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        var cosObj = this.ReadIndirectObject(dictionary[key] as PdfCosIndirectReference, this.securityHandler);
                        if (cosObj == null)
                        {
                            cosObj = PdfCosNull.Instance;
                        }

                        dictionary[key] = cosObj;
                        break;

                    case PdfCosObjectType.Dictionary:
                        this.ResolveDictionaryReferences(dictionary[key] as PdfCosDictionary);
                        break;

                    case PdfCosObjectType.Array:
                        this.ResolveArrayReferences(dictionary[key] as PdfCosArray);
                        break;
                }
            }
        }

        private void ResolveArrayReferences(PdfCosArray array)
        {
            for (int arrIndex = 0; arrIndex < array.Length; arrIndex++)
            {
                switch (array[arrIndex].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        var cosObj = this.ReadIndirectObject(array[arrIndex] as PdfCosIndirectReference, this.securityHandler);
                        if (cosObj == null)
                        {
                            cosObj = PdfCosNull.Instance;
                        }

                        array[arrIndex] = cosObj;
                        break;

                    case PdfCosObjectType.Dictionary:
                        this.ResolveDictionaryReferences(array[arrIndex] as PdfCosDictionary);
                        break;

                    case PdfCosObjectType.Array:
                        this.ResolveArrayReferences(array[arrIndex] as PdfCosArray);
                        break;
                }
            }
        }
        #endregion

        #region Finds a page index for specified page object number
        
        /// <summary>
        /// Returns the zero-based position of the number in pageObjectNumbers, or -1 if absent.
        /// Example: numbers [4, 9, 12] and 12 give 2.
        /// </summary>
        internal int GetPageIndex(long objectNumber)
        {
            return this.pageObjectNumbers.IndexOf((long)objectNumber);
        }
        #endregion
        
        #region Finds PDF page dictionary from page index

        /// <summary>
        /// Starts a count-guided descent from the root node, which must already be a dictionary as
        /// left by GetPagesDictionary.
        /// </summary>
        internal PdfCosDictionary GetPageDictionary(int pageIndex)
        {
            if (pageIndex < 0 || pageIndex >= this.pageCount)
            {
                throw new System.ArgumentOutOfRangeException("pageNumber");
            }

            PdfCosDictionary pagesDict = this.catalog[PdfNames.Pages] as PdfCosDictionary;
            int index = 0;
            return this.FindPageDictionary(pagesDict, pageIndex, ref index);
        }
        
        /// <summary>
        /// currentIndex counts the pages passed so far. A node whose /Count range holds the target
        /// is descended; any other is skipped by adding its /Count. Example: root kids A (/Count 2)
        /// and B (/Count 3), target 3: A moves the count to 2, B is entered, its first page moves
        /// it to 3 and its second page is returned.
        /// </summary>
        private PdfCosDictionary FindPageDictionary(PdfCosDictionary node, int pageIndex, ref int currentIndex)
        {
            var type = node.GetKeyValueAsString("/Type", string.Empty);
            // A node with /Type /Page or without /Kids counts as a page, and its default /Count of
            // 1 advances the index past it.
            if ((type == "/Page") || (node[PdfNames.Kids] == null))
            {
                if (pageIndex == currentIndex)
                {
                    return node;
                }
            }
            
            int count = node.GetKeyValueAsInteger("/Count", 1);
            if (pageIndex >= currentIndex && pageIndex < currentIndex + count)
            {
                PdfCosArray kidsArray = node[PdfNames.Kids] as PdfCosArray;
				if (kidsArray == null)
				{
					var kidsReference = node[PdfNames.Kids] as PdfCosIndirectReference;
					if (kidsReference != null)
					{
						kidsArray = this.ReadIndirectObject(kidsReference, this.securityHandler, true) as PdfCosArray;
					}
				}

				// Kids that cannot be read give null, so the search finds no page.
				if (kidsArray == null)
				{
					return null;
				}

                PdfCosDictionary result = null;
                for (int i = 0; i < kidsArray.Length; i++)
                {
					result = kidsArray[i] as PdfCosDictionary;
					if (result == null)
					{
						var kidReference = kidsArray[i] as PdfCosIndirectReference;
						if (kidReference != null)
						{
							result = this.ReadIndirectObject(kidReference, this.securityHandler, true) as PdfCosDictionary;
						}
					}

					result = this.FindPageDictionary(result, pageIndex, ref currentIndex);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }
            else
            {
                currentIndex = currentIndex + count;
            }

            return null;
        }    
		#endregion


		/// <summary>
		/// Replaces references under root with their objects, walking with an explicit stack
		/// instead of recursion. Page and page-tree containers are kept as references and not
		/// entered, so a page does not pull in the tree. Only freshly resolved containers are
		/// walked, since values already holding a container have type Cos; this ends reference
		/// cycles. detachContainers zeroes each container's CreatedFlag.
		/// </summary>
		private void ResolveReferences(PdfCosObject root, bool detachContainers)
		{
			Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
			stack.Push(root);

            while (stack.Count > 0)
			{
				PdfCosObject obj = stack.Pop();
                switch (obj.Type)
                {
                    case PdfCosObjectType.Cos:
                    case PdfCosObjectType.Dictionary:
                        if(obj.Type == PdfCosObjectType.Cos && detachContainers)
                        {
                            (obj as PdfCosDictionaryContainer).CreatedFlag = 0;
                            (obj as PdfCosDictionaryContainer).MayContainReferences = true;
                        }

                        var dictObj = obj as PdfCosDictionary;
						var keys = dictObj.Keys;
						for (int i = 0; i < keys.Length; i++)
						{
							obj = dictObj[keys[i]];
							PdfCosObjectType objType = obj.Type;
							if (objType == PdfCosObjectType.IndirectReference)
							{
								obj = this.ReadIndirectObject(obj as PdfCosIndirectReference, this.securityHandler, true);
								if (obj != null)
								{
                                    // The reference is kept so it can be put back if the object is
                                    // a page-tree node.
                                    var refObj = dictObj[keys[i]];
                                    objType = obj.Type;
									dictObj[keys[i]] = obj;
                                    if (obj.Type == PdfCosObjectType.Cos)
                                    {
                                        // A container is walked as a dictionary unless its /Type
                                        // is /Page or /Pages, in which case the reference is
                                        // restored and it is not entered.
                                        obj = obj as PdfCosDictionaryContainer;
                                        objType = PdfCosObjectType.Dictionary;
                                        var objDict = obj as PdfCosDictionary;
                                        var type = objDict.GetKeyValueAsString("/Type", string.Empty);
                                        if (type == "/Page" || type == "/Pages")
                                        {
                                            objType = PdfCosObjectType.IndirectReference;
                                            dictObj[keys[i]] = refObj;
                                        }
                                    }
								}
							}

							// A reference that does not resolve keeps its IndirectReference type,
							// so it stays in place and nothing is pushed.
							if (objType == PdfCosObjectType.Array || objType == PdfCosObjectType.Dictionary)
							{
								stack.Push(obj);
							}
						}

                        dictObj.MayContainReferences = false;
                        break;

					case PdfCosObjectType.Array:
						var arrObj = obj as PdfCosArray;
						for (int i = 0; i < arrObj.Length; i++)
						{
							obj = arrObj[i];
							PdfCosObjectType objType = obj.Type;
							if (objType == PdfCosObjectType.IndirectReference)
							{
								obj = this.ReadIndirectObject(obj as PdfCosIndirectReference, this.securityHandler, true);
								if (obj != null)
								{
                                    // Inside arrays only /Page containers are left as references;
                                    // /Pages containers are replaced and walked.
                                    if (obj.Type == PdfCosObjectType.Cos)
                                    {
                                        var objDict = obj as PdfCosDictionary;
                                        var type = objDict.GetKeyValueAsString("/Type", string.Empty);
                                        if(type != "/Page")
                                        {
                                            arrObj[i] = obj;
                                            objType = PdfCosObjectType.Dictionary;
                                        }
                                    }
                                    else
                                    {
                                        objType = obj.Type;
                                        arrObj[i] = obj;
                                    }
								}
							}

							if (objType == PdfCosObjectType.Array || objType == PdfCosObjectType.Dictionary)
							{
								stack.Push(obj);
							}
						}
						arrObj.MayContainReferences = false;
						break;
				}
			}
		}


		/// <summary>
		/// Rebuilds trailers and the table by tokenizing the whole file from startPosition. Each
		/// "number generation obj" becomes an in-use entry at the object number's position; every
		/// top-level dictionary and every cross-reference stream adds a trailer built from the
		/// values seen so far, inserted at the front. Always returns true.
		/// </summary>
		internal bool RebuildCrossReference(long startPosition)
		{
			this.fileStream.Position = startPosition;
			long xrefPos = this.fileStream.Position;
			int readBytesCount = this.fileStream.Read(this.buffer, 0, 1024);
			this.fileStream.Position = xrefPos;
			byte[] magicBytes = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2d }; //%PDF-
			int findIndex = PdfSyntaxHelper.IndexOf(this.buffer, 0, magicBytes);
			if (findIndex >= 0)
			{
				// When the header is found, scanning starts after the marker and its three version
				// bytes, so the version number is not read as an integer token.
				this.fileStream.Position = xrefPos + findIndex + 8;
			}
			
			PdfCosObject encryptEntry = null;
			PdfCosObject idEntry = null;
			PdfCosObject rootEntry = null;
			PdfCosObject infoEntry = null;
            PdfCosObject prevEntry = null;

			long tokenPosition = 0;
			long previousNumber = 0;
			long maxObjectNumber = 0;
			long lastNumber = 0;
			long previousNumberPosition = 0;
			long lastNumberPosition = 0;
			List<long[]> xrefEntries = new List<long[]>();
			int operandResult = 0;

            PdfTokenType token;
            do
            {
				tokenPosition = this.fileStream.Position;
                operandResult = this.parser.Lexer.ReadToken(this.buffer, out token);
                // Keeps the last two integers and their positions; when obj arrives they are the
                // object number and generation.
                if (token == PdfTokenType.Integer)
                {
					previousNumberPosition = lastNumberPosition;
					previousNumber = lastNumber;
					lastNumberPosition = tokenPosition;
                    lastNumber = (int)PdfStreamLiteralValue.ParseNumber(this.buffer, 0, operandResult);
                }

                if (token == PdfTokenType.Obj)
                {
					// Example: "12 0 obj" at byte 500 records object 12, generation 0, offset 500.
					// Object numbers beyond the file length are dropped.
					if (previousNumber >= 0 && this.IsObjectCountInRange(previousNumber + 1))
					{
						long[] generalEntry = new long[] { previousNumber, lastNumber, previousNumberPosition };
						xrefEntries.Add(generalEntry);

						if (previousNumber > maxObjectNumber)
						{
							maxObjectNumber = previousNumber;
						}
					}

                    // Consumes the object body, including stream data, so its bytes are not
                    // scanned as tokens.
                    PdfCosDictionary streamDict = this.ReadObjectBody(ref encryptEntry, ref idEntry);
                    if (streamDict != null)
                    {
                        // A cross-reference stream supplies trailer values; the values persist, so
                        // a later trailer keeps earlier ones for any key it lacks.
                        if (streamDict.GetKeyValueAsString(PdfNames.Type, string.Empty) == "/XRef")
                        {
                            if (streamDict[PdfNames.Encrypt] != null)
                            {
                                encryptEntry = streamDict[PdfNames.Encrypt];
                            }

                            if (streamDict[PdfNames.ID] != null)
                            {
                                idEntry = streamDict[PdfNames.ID];
                            }
                            
                            if (streamDict[PdfNames.Root] != null)
                            {
                                rootEntry = streamDict[PdfNames.Root];
							}
							
                            if (streamDict[PdfNames.Info] != null)
                            {
                                infoEntry = streamDict[PdfNames.Info];
                            }

							if (streamDict[PdfNames.Prev] != null)
							{
                                prevEntry = streamDict[PdfNames.Prev];
							}

                            PdfCosStream trailerStreamDict = new PdfCosStream();
                            // /Size is the largest object number seen so far plus one.
                            trailerStreamDict[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);
                            trailerStreamDict[PdfNames.Root] = rootEntry;
                            trailerStreamDict[PdfNames.Encrypt] = encryptEntry;
                            trailerStreamDict[PdfNames.Info] = infoEntry;
                            trailerStreamDict[PdfNames.Prev] = prevEntry;
                            trailerStreamDict[PdfNames.ID] = idEntry;
                            this.trailers.Insert(0, trailerStreamDict);
                        }
                    }
                }

                // Dictionaries inside objects were consumed by ReadObjectBody, so one met here is
                // taken as a trailer.
                if (token == PdfTokenType.DictionaryStart) 
				{
					PdfCosDictionary trailerDictionary = this.parser.ParseDictionary(this.buffer, 0, 0);
					if (trailerDictionary[PdfNames.Encrypt] != null)
					{
						encryptEntry = trailerDictionary[PdfNames.Encrypt];
					}
					if (trailerDictionary[PdfNames.ID] != null)
					{
						idEntry = trailerDictionary[PdfNames.ID];
					}
					if (trailerDictionary[PdfNames.Root] != null)
					{
						rootEntry = trailerDictionary[PdfNames.Root];
					}
					if (trailerDictionary[PdfNames.Info] != null)
					{
						infoEntry = trailerDictionary[PdfNames.Info];
					}
					if (trailerDictionary[PdfNames.Prev] != null)
					{
						prevEntry = trailerDictionary[PdfNames.Prev];
					}

					PdfCosStream trailerStreamDict = new PdfCosStream();
					trailerStreamDict[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);
					trailerStreamDict[PdfNames.Root] = rootEntry;
					trailerStreamDict[PdfNames.Encrypt] = encryptEntry;
					trailerStreamDict[PdfNames.Info] = infoEntry;
					trailerStreamDict[PdfNames.Prev] = prevEntry;
					trailerStreamDict[PdfNames.ID] = idEntry;
					this.trailers.Insert(0, trailerStreamDict);
				}

                if (token == PdfTokenType.Invalid)
                {
                    // Skips one byte so an invalid token cannot stop the scan from moving forward.
                    int endOfLineMarker = this.fileStream.ReadByte();
                }
			}
			while (token != PdfTokenType.EndOfStream);

			this.EnsureCrossReferenceTableSize(maxObjectNumber + 1);
			
			// Entries are written in scan order, so when an object number appears more than once
			// the last occurrence in the file wins.
			for (int i = 0; i < xrefEntries.Count; i++)
			{
				long[] entry = xrefEntries[i];
				long objectNumber = entry[0];
				long generationNumber = entry[1];
				long objectPosition = entry[2];
				this.crossReferenceTable[objectNumber] = new PdfXrefEntry(objectPosition, (int)generationNumber, 'n');
			}

			this.crossReferenceTable[0] = new PdfXrefEntry(0, 65536, 'f');
			
            return true;
		}

        /// <summary>
        /// Reads from just after obj to the end of the object, skipping stream data. Returns the
        /// object's dictionary, or null when the body does not start with one. For cross-reference
        /// streams /Encrypt and /ID are also passed out through the ref parameters.
        /// </summary>
        private PdfCosDictionary ReadObjectBody(ref MivaFen.Core.Cos.PdfCosObject encryptEntry, ref MivaFen.Core.Cos.PdfCosObject idEntry)
        {
            long streamObjectLength = 0;
            long streamObjectPos = 0;
            PdfCosDictionary streamDict = null;
            PdfTokenType token;

            var operandResult = this.parser.Lexer.ReadToken(this.buffer, out token);
            if (token == PdfTokenType.DictionaryStart)
            {
                streamDict = this.parser.ParseDictionary(this.buffer, 0, 0);
                if (streamDict == null)
                {
                    throw new PdfInvalidDataException("Cannot parse dictionary.");
                }

                var dictType = streamDict.GetKeyValueAsString("/Type", string.Empty);
                if (dictType == "/XRef")
                {
                    if (streamDict[PdfNames.Encrypt] != null)
                    {
                        encryptEntry = streamDict[PdfNames.Encrypt];
                    }

                    if (streamDict[PdfNames.ID] != null)
                    {
                        idEntry = streamDict[PdfNames.ID];
                    }
                }

                var subType = streamDict.GetKeyValueAsString("/Subtype", string.Empty);
                streamObjectLength = streamDict.GetKeyValueAsInteger("/Length", 0);
                // A zero /Length that is indirect, or on an image, becomes 1, so the endstream
                // check below runs and, when it fails, the byte scan takes over.
                if (streamObjectLength == 0 && ((streamDict[PdfNames.Length] is PdfCosIndirectReference) || (subType == "/Image")))
                {
                    streamObjectLength = streamObjectLength + 1;
                }
            }

            // Skips tokens until the stream keyword, the end of the object, an invalid token or
            // the end of the file.
            while (token != PdfTokenType.Stream && token != PdfTokenType.EndObj && token != PdfTokenType.Invalid && token != PdfTokenType.EndOfStream)
            {
                operandResult = this.parser.Lexer.ReadToken(this.buffer, out token);
            }
            
            if (token == PdfTokenType.Stream)
            {
                // The line end after stream is consumed: CR and LF together, or any single byte.
                int peekByte = this.fileStream.ReadByte();
                if (peekByte == '\r')
                {
                    peekByte = this.fileStream.Peek();
                    if (peekByte == '\n')
                    {
                        peekByte = this.fileStream.ReadByte();
                    }
                }
				
                streamObjectPos = this.fileStream.Position;
				// With zero length nothing is skipped, and the outer scan tokenizes the stream
				// bytes itself.
				if (streamObjectLength > 0)
				{
					this.fileStream.Position = streamObjectPos + streamObjectLength;
					var operandResult2 = this.parser.Lexer.ReadToken(this.buffer, out token);
					if (token != PdfTokenType.EndStream)
					{
						this.fileStream.Position = streamObjectPos;
						byte[] endStreamBytes = new byte[] { 0x65, 0x6e, 0x64, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6d }; //endstream
						byte[] endObjBytes = new byte[] { 0x65, 0x6e, 0x64, 0x6f, 0x62, 0x6a }; //endobj
						int limit = endObjBytes.Length; 
						int tmpReadBytesCount = this.fileStream.Read(this.buffer, 0, limit);
						// Moves a six-byte window through the data one byte at a time until it
						// matches endobj or the first six bytes of endstream, or the file ends;
						// the stream is left just past the window.
						while (!PdfSyntaxHelper.Matches(this.buffer, 0, endStreamBytes, 0, limit) && !PdfSyntaxHelper.Matches(this.buffer, 0, endObjBytes, 0, limit))
						{
							int readByte = this.fileStream.ReadByte();
                            if (readByte == -1)
                            {
                                break;
                            }

							for (int i = 0; i < limit - 1; i++)
							{
								this.buffer[i] = this.buffer[i + 1];
							}
							
							this.buffer[limit - 1] = (byte)readByte;
						}

						streamObjectLength = this.fileStream.Position - streamObjectPos - limit;
					}
				}
            }
            
			return streamDict;
        }

        /// <summary>
        /// Rebuilds the catalog from the object already cached for an indirect /Root in the newest
        /// trailer; nothing is parsed here, so a Root not yet read gives a catalog over null.
        /// </summary>
        internal void ReloadCatalog()
        {
            PdfCosIndirectReference rootReference = this.trailers[0][PdfNames.Root] as PdfCosIndirectReference;
            if (rootReference != null)
            {
                PdfXrefEntry xrefEntry = this.crossReferenceTable[rootReference.ObjectNumber];
                this.catalog = new PdfCatalog(xrefEntry.ReferencedObject as PdfCosDictionary);
            }
        }
    }
}
