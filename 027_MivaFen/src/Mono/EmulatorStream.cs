/*
 * Loads a PDF document from a seekable stream into an in-memory cross-reference table whose
 * entries cache each object once it has been parsed. ReplaceView finds the header marker and the
 * startxref offset, then PrintOutline walks every xref table or xref stream reachable through the
 * trailers' back-pointers into managerHandle and collects the trailers in uriPosition. SaveIcon is
 * the other route: it rebuilds both by scanning the whole file for objects. After that ViewAddin
 * or RebuildDrive sets the catalog, and the other methods pull objects on demand through
 * CopyServer, which parses uncompressed objects at their offsets, unpacks object streams and
 * caches each result in its entry. Page-tree methods walk Kids and Parent links with a marker key
 * against cycles, copy inherited boxes, Rotate and Resources into pages, and resolve nested
 * references in place; all of them share the parser, the byte buffer, the stream position and the
 * current security handler.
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
    /// Holds all state for reading one PDF source: the xref table, the trailer list, the catalog,
    /// the page lists and the current security handler. Nearly every method reads or replaces these
    /// fields, so call order matters. ReplaceView or SaveIcon runs first, then ViewAddin or
    /// RebuildDrive, then JoinPartition before any lookup by page index.
    /// </summary>
    class EmulatorStream
    {
        #region Private Fields

        /// <summary>
        /// Scratch buffer shared by the tokenizer, the object parser, the header reads and the
        /// stream reads. Every NavigateActivator.CloneProject call overwrites its start with the
        /// latest token, so a caller converts the token (with ServerOptions.FindContext or by
        /// reading buffer[0]) before it asks for the next one.
        /// </summary>
        private byte[] fontInstance = new byte[1024 * 1024 * 5]; //5Mb stream buffer
        /// <summary>
        /// Parser built over optionsCache in the constructor. Object reads through it follow a seek
        /// on optionsCache to the entry's offset. UnregisterSelection hands it the security handler
        /// through SplitReference.
        /// </summary>
        private ProjectToken previousSyncObject;
        /// <summary>
        /// Security handler passed to every CopyServer and DeleteToolbox call. It is a QueueInvoker
        /// until UnregisterSelection or EnablePlugin builds one from the encryption dictionary.
        /// CloseAssembly decrypts read-to-end streams only when it is something other than a
        /// QueueInvoker.
        /// </summary>
        private MivaFen.Core.Security.PdfSecurityHandler lineCache;
        /// <summary>
        /// Three bytes read by OpenAddin right after the header marker; stays null when the marker
        /// is not within the first 1024 bytes.
        /// </summary>
        private string currentLog;
        /// <summary>
        /// Offset that EditSolution parses after the startxref keyword; -1 when the keyword is not
        /// in the last 4096 bytes.
        /// </summary>
        private long reasonHeader;
        private bool versionDisposed; //indicates if document version evaluation was performed
        /// <summary>
        /// Both flags are written only the first time BuildDatabase recognizes a section.
        /// colorHandle therefore reports the form of the newest section, and sections reached later
        /// through back-pointers cannot change it.
        /// </summary>
        private bool colorHandle;     //true - xref stream, false - xref table
        /// <summary>
        /// Index 0 is the trailer of the section startxref points to, because PrintOutline appends
        /// that section's trailer before it follows any back-pointer. SaveIcon instead inserts each
        /// trailer it finds at the front, so the last one in the file becomes index 0. Methods that
        /// read uriPosition[0] need one of these loaders to have run.
        /// </summary>
        private List<PdfCosDictionary> uriPosition; //stores trailers
        /// <summary>
        /// Document catalog, set by ViewAddin or RebuildDrive. The page, name-tree,
        /// optional-content and form methods all dereference it and throw a NullReferenceException
        /// if neither has run.
        /// </summary>
        private DialogScope handlerID;
        /// <summary>
        /// Optional-content dictionary resolved by Register; null when the catalog has none.
        /// </summary>
        private PdfCosDictionary namesPosition;
        /// <summary>
        /// Form dictionary resolved by ResolveTeltanex; null when the catalog has none.
        /// </summary>
        private PdfCosDictionary messageList;
        /// <summary>
        /// Document information dictionary, set by DisconnectStream only when the trailer holds it
        /// as an indirect reference.
        /// </summary>
        private PdfCosDictionaryContainer categoryPosition;
        /// <summary>
        /// Cross-reference table indexed by object number. OrderForm only grows it and never
        /// shrinks it. Null slots are numbers no section described, and each entry's
        /// ReferencedObject caches the parsed object so CopyServer parses it only once.
        /// </summary>
        private MivaFen.Core.PdfXrefEntry[] managerHandle;
        /// <summary>
        /// Filled in document order by DeployOutline. ReplaceTeltanex indexes it directly by page
        /// number before it falls back to a tree walk.
        /// </summary>
        private List<PdfCosDictionaryContainer> activeName; //array contains page dictionaries from page tree
        /// <summary>
        /// DeployOutline appends the OriginalObjectNumber of every leaf it reaches, and
        /// UnregisterActivator appends that of a root without Kids. JoinView searches it. Nothing
        /// in this class ever clears it.
        /// </summary>
        private List<long> optionsEnabled; //list contains object numbers for orphaned pages - pages with Parent property set to dictionaries that are not present in original document page tree
        /// <summary>
        /// Set from the root Count by JoinPartition or through QuoteDockingPane. ProcessLine,
        /// ListRegistry and SplitOutline reject page indexes outside 0 to this value minus one.
        /// </summary>
        private int addressAvailable;        //number of pages in document controlled by this EmulatorStream object
        /// <summary>
        /// PrintOutline records each section offset it loads, so a back-pointer to an offset
        /// already loaded makes loading fail instead of looping.
        /// </summary>
        private HashSet<long> visitedXrefOffsets = new HashSet<long>(); //offsets of xref sections already followed by Prev

        /// <summary>
        /// Reader over the source stream; every Seek, Read, ReadByte and Peek in this class goes
        /// through it. The parser is built over it, so one position is shared by every reader.
        /// </summary>
        private MenuFactory optionsCache;

        #endregion

        #region Constructors

        /// <summary>
        /// Only wraps the stream. managerHandle stays null until the first xref section sizes it
        /// through OrderForm, so methods that use the table need a loader such as ReplaceView or
        /// SaveIcon first.
        /// </summary>
        internal EmulatorStream(Stream stream)
        {
            this.optionsCache = new MenuFactory(stream);
            this.previousSyncObject = new ProjectToken(this.optionsCache);
            uriPosition = new List<PdfCosDictionary>();
            activeName = new List<PdfCosDictionaryContainer>();
            optionsEnabled = new List<long>();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Builds the security handler from the newest trailer's encryption entry, which may be an
        /// indirect reference or a direct dictionary, and installs it on the parser. ReplaceView
        /// calls this when removePasswordProtection is set. With no encryption entry, lineCache
        /// stays a QueueInvoker and the parser keeps its handler.
        /// </summary>
        internal void UnregisterSelection(String a_user_password)
        {
            //Get document trailer
            if (uriPosition.Count == 0)
            {
                //cannot handle absence of trailer
                throw new PdfInvalidDataException(PathFactory.BatchBuildEditor(484709));
            }

            // Access the Encrypt dictionary to fetch document processor

            PdfCosDictionary encryptDictionary = null;

            // Reset before any lookup, so the encryption dictionary is fetched with a plain
            // QueueInvoker rather than with a handler left from an earlier call.
            lineCache = new QueueInvoker();

            PdfCosIndirectReference encryptReference = uriPosition[0][PathFactory.BatchBuildEditor(451699)] as PdfCosIndirectReference;
            if (encryptReference != null)
            {
                encryptDictionary = this.CopyServer(encryptReference, lineCache, true, "") as PdfCosDictionary;
            }
            else
            {
                encryptDictionary = uriPosition[0][PathFactory.BatchBuildEditor(451699)] as PdfCosDictionary;
            }

            if (encryptDictionary != null)
            {
                // With detach off, DeletePage resolves every reference nested inside the
                // encryption dictionary in place before the dictionary reaches the handler
                // factory.
                this.DeletePage(encryptDictionary, false, true); //important: calculate security handler using original core strings

                // Access the 'ID' array from document trailer (for rc4 and aes cryptographic filters)

                byte[] idFirstString = null;
                PdfCosArray idOriginal = uriPosition[0][PathFactory.BatchBuildEditor(25677)] as PdfCosArray;
                if (idOriginal != null)
                {
                    // The first ID element is used only when the array has at least two elements;
                    // a one-element or missing array passes null to the factory.
                    if (idOriginal.Length > 1)
                    {
                        idFirstString = (idOriginal[0] as PdfCosString).BinaryValue;
                    }
                }

                //create and initialize security handler object

                lineCache = PdfStandardSecurityHandler.FreeAspect(encryptDictionary, idFirstString, a_user_password);
                // Handing the handler to the parser through SplitReference lets object parsing
                // after this point use it; lineCache holds the same handler for CopyServer calls.
                this.previousSyncObject.SplitReference = this.lineCache;
            }
        }

        /// <summary>
        /// Rebuilds the handler from the encryption dictionary and tests a_password against it.
        /// With a_access 1 the check is LoadReference, with 2 it is UnregisterDeployment, each on
        /// the user and owner values computed by ToggleCommand. Unlike UnregisterSelection, this
        /// follows only an indirect encryption entry and does not install the handler on the
        /// parser.
        /// </summary>
        internal bool EnablePlugin(String a_password, int a_access)
        {
            // Access defaults to granted, so a document without an indirect encryption dictionary,
            // or an a_access other than 1 or 2, returns true.
            bool accessGranted = true;

            // Access trailer dictionary

            lineCache = new QueueInvoker();

            PdfCosIndirectReference encryptReference = uriPosition[0][PathFactory.BatchBuildEditor(451699)] as PdfCosIndirectReference;
            if (encryptReference != null)
            {
                // The resolved entry must be a PdfCosDictionaryContainer; any other result skips
                // the check and leaves access granted.
                PdfCosDictionaryContainer encryptDictionary = this.CopyServer(encryptReference, lineCache, true, "") as PdfCosDictionaryContainer;
                if (encryptDictionary != null)
                {
                    this.DeletePage(encryptDictionary, false, true);

                    // Access the 'ID' array from document trailer

                    byte[] idFirstString = null;
                    PdfCosArray idOriginal = uriPosition[0][PathFactory.BatchBuildEditor(25677)] as PdfCosArray;
                    if (idOriginal != null)
                    {
                        if (idOriginal.Length > 1)
                        {
                            idFirstString = (idOriginal[0] as PdfCosString).BinaryValue;
                        }
                    }

                    //create and initialize security handler object

                    byte[] userPassword;
                    byte[] ownerPassword;
                    byte[] userKey;
                    byte[] ownerKey;
                    byte[] computedUserKey;

                    // Of the out values, only userPassword and ownerPassword feed the check below.
                    // lineCache is replaced by the new handler whatever the check returns.
                    lineCache = PdfStandardSecurityHandler.ToggleCommand(encryptDictionary, idFirstString, a_password, out userPassword, out ownerPassword, out userKey, out ownerKey, out computedUserKey);

                    switch (a_access)
                    {
                        case 1:
                            accessGranted = (lineCache as PdfStandardSecurityHandler).LoadReference(userPassword, ownerPassword);
                            break;

                        case 2:
                            accessGranted = (lineCache as PdfStandardSecurityHandler).UnregisterDeployment(userPassword, ownerPassword);
                            break;
                    }
                }
            }

            return accessGranted;
        }

        /// <summary>
        /// Resolves the catalog from the newest trailer and wraps it in a DialogScope, which
        /// becomes handlerID. Throws PdfInvalidDataException when the trailer has no indirect Root
        /// reference or when it does not resolve to a dictionary container.
        /// </summary>
        internal void ViewAddin()
        {
            // Access the Root dictionary

            PdfCosIndirectReference rootDictionaryReference = uriPosition[0][PdfNames.Root] as PdfCosIndirectReference;
            if (rootDictionaryReference == null)
            {
                //document without a catalog dictionary, cannot handle this
                throw new PdfInvalidDataException(PathFactory.BatchBuildEditor(484802));
            }

            PdfCosDictionaryContainer rootDictionary = this.CopyServer(rootDictionaryReference, lineCache, true, "") as PdfCosDictionaryContainer;
            if (rootDictionary == null)
            {
                //catalog dictionary could not be fetched
                throw new PdfInvalidDataException(PathFactory.BatchBuildEditor(484879));
            }

            // The DialogScope takes the catalog's SplitOutline as both its numbers and is stored
            // in that xref slot. Any later CopyServer call for that number then returns this same
            // object, so edits made through handlerID and through references stay on one instance.
            this.handlerID = new DialogScope(rootDictionary);
            this.handlerID.SplitOutline = rootDictionary.SplitOutline;
            this.handlerID.OriginalObjectNumber = rootDictionary.SplitOutline;
            managerHandle[rootDictionary.SplitOutline].ReferencedObject = this.handlerID;
        }

        /// <summary>
        /// Resolves the optional-content dictionary, its default configuration D, and that
        /// configuration's ON, OFF and Locked arrays, writing each resolved D, ON, OFF and Locked
        /// back in place of its reference. The catalog's own entry is not rewritten; namesPosition
        /// keeps the resolved dictionary, which FreeAspect exposes.
        /// </summary>
        internal void Register()
        {
            // The '/OCProperties' entry can be represented by direct dictionary or indirect reference 
            namesPosition = handlerID[PdfNames.OCProperties] as PdfCosDictionary;
            if (namesPosition == null)
            {
                PdfCosIndirectReference ocPropertiesReference = handlerID[PdfNames.OCProperties] as PdfCosIndirectReference;
                if (ocPropertiesReference != null)
                {
                    namesPosition = this.CopyServer(ocPropertiesReference, lineCache, true, "") as PdfCosDictionary;
                }
            }

            if (namesPosition != null)
            {
                PdfCosDictionary defaultConfiguration = namesPosition[PdfNames.D] as PdfCosDictionary;
                if (defaultConfiguration == null)
                {
                    PdfCosIndirectReference defaultConfigurationReference = namesPosition[PdfNames.D] as PdfCosIndirectReference;
                    if (defaultConfigurationReference != null)
                    {
                        defaultConfiguration = this.CopyServer(defaultConfigurationReference, lineCache, true, "") as PdfCosDictionary;
                        if (defaultConfiguration != null)
                        {
                            namesPosition[PdfNames.D] = defaultConfiguration;
                        }
                    }
                }

                if (defaultConfiguration != null)
                {
                    // The '/ON' array can be represented by direct array or indirect reference
                    PdfCosArray onArray = defaultConfiguration[PdfNames.ON] as PdfCosArray;
                    // Each array is looked up first as a direct value, then through a reference.
                    // One that cannot be resolved leaves the original entry untouched.
                    if (onArray == null)
                    {
                        PdfCosIndirectReference onArrayReference = defaultConfiguration[PdfNames.ON] as PdfCosIndirectReference;
                        if (onArrayReference != null)
                        {
                            onArray = this.CopyServer(onArrayReference, lineCache, true, "") as PdfCosArray;
                            if (onArray != null)
                            {
                                defaultConfiguration[PdfNames.ON] = onArray;
                            }
                        }
                    }

                    // The '/OFF' array can be represented by direct array or indirect reference
                    PdfCosArray offArray = defaultConfiguration[PdfNames.OFF] as PdfCosArray;
                    if (offArray == null)
                    {
                        PdfCosIndirectReference offArrayReference = defaultConfiguration[PdfNames.OFF] as PdfCosIndirectReference;
                        if (offArrayReference != null)
                        {
                            offArray = this.CopyServer(offArrayReference, lineCache, true, "") as PdfCosArray;
                            if (offArray != null)
                            {
                                defaultConfiguration[PdfNames.OFF] = offArray;
                            }
                        }
                    }

                    // The '/Locked' array can be represented by direct array or indirect reference
                    PdfCosArray lockedArray = defaultConfiguration[PdfNames.Locked] as PdfCosArray;
                    if (lockedArray == null)
                    {
                        PdfCosIndirectReference lockedArrayReference = defaultConfiguration[PdfNames.Locked] as PdfCosIndirectReference;
                        if (lockedArrayReference != null)
                        {
                            lockedArray = this.CopyServer(lockedArrayReference, lineCache, true, "") as PdfCosArray;
                            if (lockedArray != null)
                            {
                                defaultConfiguration[PdfNames.Locked] = lockedArray;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the form dictionary, its DR dictionary and DR's Font dictionary, writing each
        /// resolved DR and Font back into its parent. It then resolves every reference nested in
        /// the fonts. messageList holds the resolved form dictionary, while the catalog entry keeps
        /// its original value.
        /// </summary>
        internal void ResolveTeltanex()
        {
            // The '/AcroForm' dictionary can be represented by direct dictionary or indirect reference 
            messageList = handlerID[PdfNames.AcroForm] as PdfCosDictionary;
            if (messageList == null)
            {
                PdfCosIndirectReference acroFormReference = handlerID[PdfNames.AcroForm] as PdfCosIndirectReference;
                if (acroFormReference != null)
                {
                    messageList = this.CopyServer(acroFormReference, lineCache, true, "") as PdfCosDictionary;
                }
            }


            if (messageList != null)
            {
                // The '/DR' dictionary can be represented by direct dictionary or indirect reference 
                PdfCosDictionary drDictionary = messageList[PdfNames.DR] as PdfCosDictionary;
                if (drDictionary == null)
                {
                    PdfCosIndirectReference drDictionaryReference = messageList[PdfNames.DR] as PdfCosIndirectReference;
                    if (drDictionaryReference != null)
                    {
                        drDictionary = this.CopyServer(drDictionaryReference, lineCache, true, "") as PdfCosDictionary;
                        if (drDictionary != null)
                        {
                            messageList[PdfNames.DR] = drDictionary;
                        }
                    }
                }

                if (drDictionary != null)
                {
                    PdfCosDictionary drFont = drDictionary[PdfNames.Font] as PdfCosDictionary;

                    if (drFont == null)
                    {
                        PdfCosIndirectReference drFontReference = drDictionary[PdfNames.Font] as PdfCosIndirectReference;
                        if (drFontReference != null)
                        {
                            drFont = this.CopyServer(drFontReference, lineCache, true, "") as PdfCosDictionary;
                            if (drFont != null)
                            {
                                drDictionary[PdfNames.Font] = drFont;
                            }
                        }
                    }

                    if (drFont != null)
                    {
                        // Detach is off here, so resolved containers keep their object numbers and
                        // are not flagged for forced saving.
                        this.DeletePage(drFont, false, true); 
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the information dictionary only when the trailer holds it as an indirect
        /// reference. A direct dictionary or a missing entry leaves categoryPosition as it was.
        /// </summary>
        internal void DisconnectStream()
        {
            //fetch info dictionary
            PdfCosIndirectReference infoReference = uriPosition[0][PdfNames.Info] as PdfCosIndirectReference;
            if (infoReference != null)
            {
                categoryPosition = this.CopyServer(infoReference, lineCache, true, "") as PdfCosDictionaryContainer;
            }
        }

        /// <summary>
        /// Needs the catalog's Pages entry to already be a dictionary, as JoinPartition leaves it.
        /// ClonePage runs first for its in-place changes to Kids arrays. Its page list is then
        /// discarded, and DeployOutline rebuilds activeName in document order.
        /// </summary>
        internal void BuildProcess()
        {
            //get page tree
            PdfCosDictionary pageTreeRoot = handlerID[PdfNames.Pages] as PdfCosDictionary;

            //collect information about all pages in document

            ClonePage(pageTreeRoot);

            //clear pages list, it may be filled by the call above
            activeName.Clear();

            // DeployOutline also resolves Parent links and drops kids that cannot be resolved,
            // lowering Count up the tree for each one.
            DeployOutline(pageTreeRoot);
        }

        //get updated document page tree from trailer dictionary
        internal PdfCosDictionary JoinPartition()
        {
            // Replaces the catalog's indirect Pages reference with the resolved root node and
            // records the page count. The entry must still be a reference, so a second call, made
            // after the entry was replaced, throws.
            PdfCosIndirectReference pageTreeReference = handlerID[PdfNames.Pages] as PdfCosIndirectReference;
            if (pageTreeReference == null)
            {
                //no reference to page tree - error in document
                throw new PdfInvalidDataException(PathFactory.BatchBuildEditor(484950));
            }

            PdfCosDictionaryContainer pageTreeRoot = null;

            PdfCosObject pageTreeCurrent = CopyServer(pageTreeReference, lineCache, true, "");
            // Accepts a plain dictionary or an already wrapped container. Anything else throws
            // PdfInvalidDataException, including null from a number with no table entry.
            if (pageTreeCurrent == null || (pageTreeCurrent.Type != PdfCosObjectType.Dictionary && pageTreeCurrent.Type != PdfCosObjectType.Cos))
            {
                //no page tree at indirect reference location - error in document
                throw new PdfInvalidDataException(PathFactory.BatchBuildEditor(485037));
            }

            if (pageTreeCurrent.Type == PdfCosObjectType.Dictionary)
            {
                // A plain dictionary is wrapped so that the root carries its object number as both
                // SplitOutline and OriginalObjectNumber, like the containers CopyServer builds.
                pageTreeRoot = new PdfCosDictionaryContainer(pageTreeCurrent as PdfCosDictionary);
                pageTreeRoot.SplitOutline = pageTreeReference.ObjectNumber;
                pageTreeRoot.OriginalObjectNumber = pageTreeReference.ObjectNumber;
            }
            else
            {
                pageTreeRoot = pageTreeCurrent as PdfCosDictionaryContainer;
            }

            //replace reference to page tree in document catalog with the page tree itself
            handlerID[PdfNames.Pages] = pageTreeRoot;

            // An indirect Count is resolved and stored back before the root's count (default 0)
            // becomes addressAvailable. A root without a count therefore yields zero pages, and
            // every later lookup by page index throws.
            if (pageTreeRoot[PdfNames.Count] != null)
            {
                if (pageTreeRoot[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
                {
                    PdfCosObject temp = CopyServer(pageTreeRoot[PdfNames.Count] as PdfCosIndirectReference, lineCache, true, "");
                    pageTreeRoot[PdfNames.Count] = temp;
                }
            }

            //remember total number of pages
            addressAvailable = pageTreeRoot.UncheckEmulator(PathFactory.BatchBuildEditor(13932), 0);

            return pageTreeRoot;
        }

        //collect all page dictionaries in page tree in m_Pages list
        private void ClonePage(PdfCosDictionary a_page_tree_node_parent)
        {
            // The key from BatchBuildEditor(485110) marks a node on the current path. Meeting it
            // again means the tree loops back, so the walk stops there.
            if (a_page_tree_node_parent[PathFactory.BatchBuildEditor(485110)] != null)
            {
                //prevent infinite recursion - some bad docs may reference parent as a kid too
                return;
            }

            // Set before Kids is touched, so a kid that points back at this node returns at once.
            // The key is handed to JoinDialog on exit, so a later walk of the same node is not
            // stopped by it.
            a_page_tree_node_parent[PathFactory.BatchBuildEditor(485110)] = PdfCosNull.HideTreeNode;

            // Kids may be a direct array or a reference to one. A reference that cannot be
            // resolved leaves kidsArray null, and the node is treated as having no kids.
            PdfCosArray kidsArray = a_page_tree_node_parent[PdfNames.Kids] as PdfCosArray;
            if (kidsArray == null)
            {
                PdfCosIndirectReference kidsReference = a_page_tree_node_parent[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsReference != null)
                {
                    kidsArray = this.CopyServer(kidsReference, lineCache, true, "") as PdfCosArray;
                }
            }

            // A missing Count reads as 0, so a node that has kids but no count always takes the
            // mismatch branch.
            int count = a_page_tree_node_parent.UncheckEmulator(PathFactory.BatchBuildEditor(13932), 0);

            if (kidsArray != null)
            {
                if (kidsArray.Length != count)
                {
                    //some documents can have corrupted page tree (incorrect number of items in Kids array), we need to fix this
                    for (int i = 0; i < kidsArray.Length; i++)
                    {
                        PdfCosIndirectReference kidReference = kidsArray[i] as PdfCosIndirectReference;
                        if (kidReference != null)
                        {
                            PdfCosDictionary kid = CopyServer(kidReference, lineCache, true, "") as PdfCosDictionary;
                            if (kid != null)
                            {
                                // The resolved kid replaces its reference, so later walks see the
                                // dictionary directly.
                                kidsArray[i] = kid;

                                ClonePage(kid);
                            }
                        }
                    }
                    kidsArray.FreeAspect = false; //this prevents decryption, because neccessary decryption already done
                }
                else
                {
                    for (int i = 0; i < kidsArray.Length; i++)
                    {
                        PdfCosDictionary kid = kidsArray[i] as PdfCosDictionary;
                        if (kid != null)
                        {
                            PdfCosDictionaryContainer kidDict = kid as PdfCosDictionaryContainer;
                            if (kidDict == null)
                            {
                                // Pages are listed as containers. A plain kid dictionary is
                                // wrapped, and activeName holds the wrapper, not the array
                                // element.
                                kidDict = new PdfCosDictionaryContainer(kid); //for pages
                            }
                            activeName.Add(kidDict);
                        }
                    }
                }
            }
            a_page_tree_node_parent.JoinDialog(PathFactory.BatchBuildEditor(485110));
            a_page_tree_node_parent.FreeAspect = false;
        }

        /// <summary>
        /// Walks the tree depth-first, resolving Kids entries and Parent links in place, and
        /// records every node without Kids as a page in activeName and its OriginalObjectNumber in
        /// optionsEnabled. A kid that cannot be resolved to a dictionary is removed from Kids, and
        /// the Count of every ancestor is lowered by one. A leaf that is a plain dictionary is
        /// wrapped in a container and, when found in its parent's Kids, swapped into that array.
        /// </summary>
        internal void DeployOutline(PdfCosDictionary a_page_tree_node_parent)
        {
            if (a_page_tree_node_parent[PathFactory.BatchBuildEditor(485110)] != null)
            {
                //prevent infinite recursion - some bad docs may reference parent as a kid too
                return;
            }

            bool parentChildSwitch = false;
            a_page_tree_node_parent[PathFactory.BatchBuildEditor(485110)] = PdfCosNull.HideTreeNode;

            PdfCosArray kidsArray = a_page_tree_node_parent[PdfNames.Kids] as PdfCosArray;
            if (kidsArray == null)
            {
                PdfCosIndirectReference kidsReference = a_page_tree_node_parent[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsReference != null)
                {
                    kidsArray = this.CopyServer(kidsReference, lineCache, true, "") as PdfCosArray;
                }
            }

            // Parent is replaced by the resolved object. The inheritance lookups in
            // UnregisterBitmap, ClearAddin and InsertTextFile then follow it through their
            // direct-dictionary walk instead of through the xref cache.
            PdfCosIndirectReference parentReference = a_page_tree_node_parent[PdfNames.Parent] as PdfCosIndirectReference;
            if (parentReference != null)
            {
                a_page_tree_node_parent[PdfNames.Parent] = this.CopyServer(parentReference, lineCache, true, "");
            }

            if (kidsArray != null)
            {
                for (int i = 0; i < kidsArray.Length; i++)
                {
                    PdfCosDictionary kid = kidsArray[i] as PdfCosDictionary;
                    if (kid == null)
                    {
                        PdfCosIndirectReference kidReference = kidsArray[i] as PdfCosIndirectReference;
                        if (kidReference != null)
                        {
                            kid = this.CopyServer(kidReference, lineCache, true, "") as PdfCosDictionary;
                        }
                    }

                    if (kid != null)
                    {
                        kidsArray[i] = kid;

                        // Recursing depth-first in Kids order is what puts activeName in document
                        // page order.
                        DeployOutline(kid);
                    }
                    else
                    {
                        // Removing at i and stepping i back keeps the loop on the element that
                        // slid into slot i.
                        kidsArray.RemoveAt(i);
                        --i;
                        PdfCosDictionary dictP = a_page_tree_node_parent;
                        PdfCosDictionary dictP1 = a_page_tree_node_parent;
                        //correct Count property in all page tree parents
                        while (dictP != null)
                        {
                            // Each ancestor with a nonzero Count loses one: removing a kid under a
                            // node with Count 3 whose parent has Count 10 leaves 2 and 9. A Count
                            // that is already 0 or missing is left alone. The walk stops at the
                            // first Parent that is neither a dictionary nor a reference that
                            // resolves.
                            int count = dictP.UncheckEmulator(PdfNames.Count, 0);
                            if (count != 0)
                            {
                                count -= 1;
                                dictP[PdfNames.Count] = new PdfCosNumber(count);
                            }

                            dictP1 = dictP[PdfNames.Parent] as PdfCosDictionary;
                            if (dictP1 == null)
                            {
                                PdfCosIndirectReference r = dictP[PdfNames.Parent] as PdfCosIndirectReference;
                                if (r != null)
                                {
                                    dictP1 = this.CopyServer(r, lineCache, true, "") as PdfCosDictionary;
                                }
                            }
                            dictP = dictP1;
                        }
                    }
                }
                //these changes don't require resaving
                kidsArray.FreeAspect = false;
            }
            else
            {
                // Leaf branch: a node without a usable Kids array is taken as a page.
                PdfCosDictionaryContainer container = a_page_tree_node_parent as PdfCosDictionaryContainer;
                if (container == null)
                {
                    // Wrapping creates a new object, so the parent's Kids array would still hold
                    // the unwrapped dictionary. When the parent is a container whose Kids array
                    // holds this node, the wrapper takes its place there.
                    container = new PdfCosDictionaryContainer(a_page_tree_node_parent);
                    PdfCosDictionaryContainer parent = container[PdfNames.Parent] as PdfCosDictionaryContainer;
                    if (parent != null && parent[PdfNames.Kids] is PdfCosArray)
                    {
                        PdfCosArray parentKids = (PdfCosArray)parent[PdfNames.Kids];
                        int idx = parentKids.IndexOf(a_page_tree_node_parent);
                        if (idx != -1)
                        {
                            parentKids[idx] = container;
                            // The marker key is also handed to JoinDialog on the wrapper, which is
                            // the object Kids now holds.
                            container.JoinDialog(PathFactory.BatchBuildEditor(485110));
                            parentChildSwitch = true;
                        }
                    }
                }

                activeName.Add(container);

                if (container != null)
                {
                    // Every leaf records its original object number here, in step with the
                    // activeName entry just added.
                    optionsEnabled.Add(container.OriginalObjectNumber);
                }
            }
            a_page_tree_node_parent.JoinDialog(PathFactory.BatchBuildEditor(485110));
            // FreeAspect ends true only for a node whose wrapper was swapped into its parent's
            // Kids. Every other node, including all inner nodes, ends with it false.
            a_page_tree_node_parent.FreeAspect = parentChildSwitch;
        }

        /// <summary>
        /// Like BuildProcess, but without the ClonePage pass and without clearing activeName. The
        /// catalog's Pages entry must already be a dictionary.
        /// </summary>
        internal void UnregisterActivator()
        {
            //get page tree
            PdfCosDictionary pageTreeRoot = handlerID[PdfNames.Pages] as PdfCosDictionary;

            //collect information about all pages in document
            UnregisterActivator(pageTreeRoot);
        }

        /// <summary>
        /// Resolves Kids and hands every kid that resolves to DeployOutline, which adds the leaves
        /// beneath to activeName and optionsEnabled. Kids that cannot be resolved stay in place,
        /// unlike in DeployOutline. When the node itself has no Kids, only its own object number is
        /// recorded, and the node must then be a container for the cast to succeed.
        /// </summary>
        private void UnregisterActivator(PdfCosDictionary a_page_tree_node_parent)
        {
            if (a_page_tree_node_parent[PathFactory.BatchBuildEditor(485110)] != null)
            {
                //prevent infinite recursion - some bad docs may reference parent as a kid too
                return;
            }

            a_page_tree_node_parent[PathFactory.BatchBuildEditor(485110)] = PdfCosNull.HideTreeNode;

            PdfCosArray kidsArray = a_page_tree_node_parent[PdfNames.Kids] as PdfCosArray;
            if (kidsArray == null)
            {
                PdfCosIndirectReference kidsReference = a_page_tree_node_parent[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsReference != null)
                {
                    kidsArray = this.CopyServer(kidsReference, lineCache, true, "") as PdfCosArray;
                }
            }

            if (kidsArray != null)
            {
                for (int i = 0; i < kidsArray.Length; i++)
                {
                    PdfCosDictionary kid = kidsArray[i] as PdfCosDictionary;
                    if (kid == null)
                    {
                        PdfCosIndirectReference kidReference = kidsArray[i] as PdfCosIndirectReference;
                        if (kidReference != null)
                        {
                            kid = this.CopyServer(kidReference, lineCache, true, "") as PdfCosDictionary;
                        }
                    }
                    if (kid != null)
                    {
                        kidsArray[i] = kid;

                        DeployOutline(kid);
                    }
                }
                kidsArray.FreeAspect = false;
            }
            else
            {
                optionsEnabled.Add((a_page_tree_node_parent as PdfCosDictionaryContainer).OriginalObjectNumber);
            }
            a_page_tree_node_parent.JoinDialog(PathFactory.BatchBuildEditor(485110));
            a_page_tree_node_parent.FreeAspect = false;
        }

        //fetch all document objects
        internal void BuildCondition()
        {
            // Parses every xref entry that has no cached object yet, straight through the table,
            // so afterwards each used slot holds an object. Uncompressed entries are parsed at
            // their offsets; for streams whose data was not read during parsing, the data is read
            // using a Length held as an indirect reference. Compressed entries are unpacked from
            // their object stream, and free entries cache the null object.
            for (int i = 0; i < managerHandle.Length; i++)
            {
                if (managerHandle[i] != null)
                {
                    if (managerHandle[i].ReferencedObject == null)
                    {
                        switch (managerHandle[i].Type)
                        {
                            case 'n': //non-compressed object
                                // The parser reads from the current position, so the seek to the
                                // entry's offset must come first; the returned position is not
                                // used.
                                long objOffset = optionsCache.Seek(managerHandle[i].Offset, SeekOrigin.Begin);

                                managerHandle[i].ReferencedObject = previousSyncObject.CloneProject(fontInstance, true, "");

                                PdfCosStream streamObject = managerHandle[i].ReferencedObject as PdfCosStream;
                                if (streamObject == null)
                                {
                                    break;
                                }
                                // A data offset of zero or below leaves nothing in the file to
                                // read for this stream.
                                if (streamObject.DisconnectControl <= 0)
                                {
                                    //seems that this is stream just created
                                    break;
                                }
                                // Data already attached during parsing is kept as it is.
                                if (streamObject.InternalStream != null)
                                {
                                    break;
                                }
                                //it is internally created stream, fetch it
                                PdfCosIndirectReference streamLengthReference = streamObject[PdfNames.Length] as PdfCosIndirectReference;
                                // Only an indirect Length is handled here; a stream with a direct
                                // Length and no data is left without data.
                                if (streamLengthReference == null)
                                {
                                    break;
                                }
                                PdfCosNumber streamLength = this.CopyServer(streamLengthReference, lineCache, true, "") as PdfCosNumber;
                                if (streamLength == null)
                                {
                                    // When the Length reference does not resolve to a number, the
                                    // size is taken as Width times Height times 3, with missing
                                    // values read as 0. For example, 100 by 50 gives 15000 bytes,
                                    // and a stream with no Width or Height gets length 0.
                                    int width = streamObject.UncheckEmulator(PdfNames.Width, 0);
                                    int height = streamObject.UncheckEmulator(PdfNames.Height, 0);
                                    streamLength = new PdfCosNumber(width * height * 3); //stream with uncompressed RGB image, size = width*height*3
                                }

                                if (streamLength == null)
                                {
                                    break;
                                }

                                long temp2 = optionsCache.Seek(streamObject.DisconnectControl, SeekOrigin.Begin);

                                // The length is narrowed to int for DeleteToolbox. DeleteToolbox
                                // reads that many bytes from the data offset and receives
                                // lineCache together with the stream's object and generation
                                // numbers.
                                int streamLengthValue = (int)streamLength.Value;

                                streamObject.InternalStream = previousSyncObject.DeleteToolbox(streamLengthValue, (int)streamObject.SplitOutline, (int)streamObject.SequenceNumber, lineCache, fontInstance);

                                break;

                            case 'o':   //compressed object
                                // For a compressed entry, Offset holds the object number of the
                                // containing object stream, which is referenced with generation 0.
                                PdfCosIndirectReference objRef = new PdfCosIndirectReference((int)managerHandle[i].Offset, 0);
                                //fetch object stream (possibly recursively)
                                PdfCosStream objStream = this.CopyServer(objRef, lineCache, true, "") as PdfCosStream;
                                if (objStream == null)
                                {
                                    break;
                                }

                                // ExtractAction fills every entry that lives in this object
                                // stream, not only slot i, so later slots may already be cached
                                // when the loop reaches them.
                                ExtractAction(objStream, i);

                                break;

                            case 'f': //free object
                                managerHandle[i].ReferencedObject = PdfCosNull.HideTreeNode; //'null'
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads every uncached xref entry like BuildCondition, except that uncompressed streams
        /// with missing or empty data are queued. CloseAssembly reads the queued streams together
        /// after the loop, checking their lengths against the offsets of neighbouring objects.
        /// Object streams whose data was not read on access are read here through their indirect
        /// Length before they are unpacked.
        /// </summary>
        internal void ExitDrive()
        {
            Dictionary<int, PdfCosStream> alwaysLoadedStreams = new Dictionary<int, PdfCosStream>();//some streams are always loaded for internal needs = contents, extract them afterwards

            for (int i = 0; i < managerHandle.Length; i++)
            {
                if (managerHandle[i] != null && managerHandle[i].ReferencedObject == null)
                {
                    switch (managerHandle[i].Type)
                    {
                        case 'n': //non-compressed object
                            long objOffset = optionsCache.Seek(managerHandle[i].Offset, SeekOrigin.Begin);
                            managerHandle[i].ReferencedObject = previousSyncObject.CloneProject(fontInstance, true, "");

                            PdfCosStream streamObject = managerHandle[i].ReferencedObject as PdfCosStream;
                            if (streamObject == null)
                            {
                                break;
                            }
                            if (streamObject.DisconnectControl <= 0)
                            {
                                //seems that this is stream just created
                                break;
                            }
                            // A stream whose attached data is empty is queued like one with none,
                            // so CloseAssembly can work out its length. The queue is keyed by xref
                            // slot, which CloseAssembly uses to find the stream's offset.
                            if (streamObject.InternalStream != null && streamObject.InternalStream.Length != 0)
                            {
                                break;
                            }

                            //it is internally created stream, fetch it
                            alwaysLoadedStreams[i] = streamObject;
                            break;


                        case 'o':   //compressed object
                            PdfCosIndirectReference objRef = new PdfCosIndirectReference((int)managerHandle[i].Offset, 0);
                            //fetch object stream (possibly recursively)
                            PdfCosStream objStream = this.CopyServer(objRef, lineCache, true, "") as PdfCosStream;
                            if (objStream == null)
                            {
                                break;
                            }
                            if (objStream.InternalStream == null)
                            {
                                //this stream was not created at first access - this is stream with uncompressed raw data (contents, for example) inside the object stream
                                PdfCosIndirectReference streamLengthReference = objStream[PdfNames.Length] as PdfCosIndirectReference;
                                // Only an indirect Length is followed; otherwise the object stream
                                // stays unread and is skipped below.
                                if (streamLengthReference != null)
                                {
                                    PdfCosNumber streamLength = this.CopyServer(streamLengthReference, lineCache, true, "") as PdfCosNumber;
                                    if (streamLength != null)
                                    {
                                        long this_objOffset = optionsCache.Seek(objStream.DisconnectControl, SeekOrigin.Begin);

                                        int streamLengthValue = (int)streamLength.Value;

                                        objStream.InternalStream = previousSyncObject.DeleteToolbox(streamLengthValue, (int)objStream.SplitOutline, (int)objStream.SequenceNumber, lineCache, fontInstance);

                                        // If that object stream was queued earlier in this loop as
                                        // an uncompressed entry, it is taken off the queue so its
                                        // data is not read twice.
                                        alwaysLoadedStreams.Remove((int)objStream.OriginalObjectNumber);
                                    }
                                }
                            }
                            // An object stream that still has no data cannot be unpacked, so its
                            // objects stay uncached.
                            if (objStream.InternalStream == null)
                            {
                                break;
                            }
                            ExtractAction(objStream, i);

                            break;

                        case 'f': //free object
                            managerHandle[i].ReferencedObject = PdfCosNull.HideTreeNode; //'null'
                            break;
                    }
                }
            }

            // The queued reads run only after every entry has been visited; CloseAssembly bounds
            // each one by the offsets of all entries.
            if (alwaysLoadedStreams.Count > 0)
            {
                CloseAssembly(alwaysLoadedStreams);
            }
        }

        //some streams are always loaded, extract their content once document loaded, due other processings
        private void CloseAssembly(Dictionary<int, PdfCosStream> a_streams)
        {
            // Reads data for each queued stream, using the declared Length when it is plausible
            // and otherwise the distance to the next object in the file. The next object's start
            // comes from the sorted offsets of all xref entries. The gap after the data, minus the
            // length of the endstream keyword, is compared with the declared length.
            long[] offsets = ExitBuilder();

            foreach (KeyValuePair<int, PdfCosStream> e in a_streams)
            {
                PdfCosStream stream = e.Value;

                // The value under the key from BatchBuildEditor(439) is compared with XRef and
                // ObjStm below; xref and object streams with no length are read up to the next
                // object.
                string type = stream.ExtractAction(PathFactory.BatchBuildEditor(439), PathFactory.BatchBuildEditor(12840));
                PdfCosNumber objectStreamLength = null;
                // Length may be indirect, in which case it is resolved with the string from
                // BatchBuildEditor(12840) as the empty-string argument, or it may be direct. A
                // missing or unresolvable length counts as 0.
                PdfCosIndirectReference lengthRef = stream[PdfNames.Length] as PdfCosIndirectReference;
                if (lengthRef != null)
                {
                    objectStreamLength = this.CopyServer(lengthRef, lineCache, true, PathFactory.BatchBuildEditor(12840)) as PdfCosNumber;
                }
                else
                {
                    objectStreamLength = stream[PdfNames.Length] as PdfCosNumber;
                }

                if (objectStreamLength == null)
                {
                    objectStreamLength = new PdfCosNumber(0);
                }

                bool zeroLength = false;
                long objpos2 = optionsCache.Seek(stream.DisconnectControl, SeekOrigin.Begin);

                int len = (int)objectStreamLength.Value;
                int afterLength = 0;
                // The stream's own object offset is located in the sorted offsets. The scan skips
                // entries sharing that offset to reach the next larger one, or uses the end of the
                // parser's stream when there is none. For offsets 0, 0, 120, 480, 900, a stream at
                // 480 whose data starts at 530 gets afterLength 900 - 530 = 370.
                long objpos = managerHandle[e.Key].Offset;
                int idx = Array.IndexOf <long>(offsets, objpos);
                if (idx != -1)
                {
                    for (; idx < offsets.Length && offsets[idx] == objpos; idx++)
                    {
                    }

                    if (idx == offsets.Length)
                    {
                        afterLength = (int)(this.previousSyncObject.TestSymbol.Length - stream.DisconnectControl);
                    }
                    else
                    {
                        afterLength = (int)(offsets[idx] - stream.DisconnectControl);
                    }

                    // A declared length of 0 falls back to the measured gap and is remembered as
                    // zeroLength.
                    if (len == 0)
                    {
                        len = afterLength;
                        zeroLength = true;
                    }
                }

                // Read-to-end starts true only for a zero-length xref or object stream. The check
                // below also turns it on when the gap is longer than the declared length.
                bool readToEnd = (type == PdfNames.XRef || type == PdfNames.ObjStm) & zeroLength;
                if (len > 0)
                {
                    // The gap minus the keyword length is compared with len + 8. For example, a
                    // declared 100 with a gap of 250 gives 241 > 108, so 241 bytes are read and
                    // trimmed below. A gap of 110 gives 101, which is not over 108, so the
                    // declared 100 is read.
                    afterLength -= "endstream".Length;
                    if (afterLength > (len + 8))
                    {
                        readToEnd = true;
                        len = afterLength;
                    }

                    if (readToEnd)
                    {
                        // Read-to-end data is read with a fresh QueueInvoker, then trimmed at the
                        // last occurrence of the terminator. Only after trimming is it passed to
                        // lineCache.UnregisterActivator for decryption, and only when the data is
                        // not empty and lineCache is not a QueueInvoker.
                        stream.InternalStream = previousSyncObject.DeleteToolbox(len, (int)stream.SplitOutline, (int)stream.SequenceNumber, new QueueInvoker(), fontInstance);

                        // end holds the nine-byte terminator searched for below; data holds each
                        // candidate window read from the stream.
                        byte[] end = new byte[] { 101, 110, 100, 115, 116, 114, 101, 97, 109 };
                        byte[] data = new byte[end.Length];

                        //increase actual length to account for white spaces
                        if (stream.InternalStream.Length > end.Length)
                        {
                            // Scans backwards one byte at a time from the last position where the
                            // terminator fits, and the first match from the end sets the cut point
                            // p. The loop stops at 1, so position 0 is never compared.
                            long p = stream.InternalStream.Length - end.Length;
                            for (; p > 0; p--)
                            {
                                stream.InternalStream.Position = p;
                                stream.InternalStream.Read(data, 0, data.Length);
                                if (DatabaseCollection.ViewCondition(end, 0, data, 0, end.Length))
                                {
                                    break;
                                }
                            }

                            // A match truncates the data to what comes before it. With no match,
                            // data of at most 9 + 4 = 13 bytes is emptied and longer data is kept
                            // whole.
                            if (p > 0)
                            {
                                stream.InternalStream.SetLength(p);
                            }
                            else
                            {
                                if (stream.InternalStream.Length <= ("endstream".Length + ("\r\n".Length * 2)))
                                {
                                    stream.InternalStream.SetLength(0);
                                }
                            }
                        }
                        else
                        {
                            // Data no longer than the terminator is emptied.
                            stream.InternalStream.SetLength(0);
                        }

                        //decrypt streams, if there are encrypted - except XRef streams
                        if (stream.InternalStream.Length > 0 && !(this.lineCache is QueueInvoker))
                        {
                            //reset speciality of the filters, use use standard cryptographic filters
                            stream.InternalStream = this.lineCache.UnregisterActivator(stream.InternalStream, (int)stream.SplitOutline, (int)stream.SequenceNumber) as PdfStream;
                        }
                    }
                    else
                    {
                        // The declared length is used here as it is, and the data is read with
                        // lineCache passed to DeleteToolbox.
                        stream.InternalStream = previousSyncObject.DeleteToolbox(len, (int)stream.SplitOutline, (int)stream.SequenceNumber, lineCache, fontInstance);
                    }
                }
                else
                {
                    //zero length,  we will fix this later
                    stream.InternalStream = new PdfBlockStream();
                }
            }
        }

        /// <summary>
        /// Returns the offsets of all table entries in ascending order, with 0 for empty slots; the
        /// stored values of free and compressed entries are included as they are. For example,
        /// entries at 480, 15 and 120 plus one empty slot give 0, 15, 120, 480. CloseAssembly needs
        /// only the smallest value above a stream's own offset.
        /// </summary>
        private long[] ExitBuilder() //used by CloseAssembly
        {
            long[] offsets = new long[managerHandle.Length];
            for (int i = 0; i < managerHandle.Length; i++)
            {
                if (managerHandle[i] != null)
                {
                    offsets[i] = managerHandle[i].Offset;
                }
            }

            Array.Sort <long>(offsets);

            return offsets;
        }

        /// <summary>
        /// Finds the name-tree root stored under a_name, first in the catalog and then in the Names
        /// dictionary. If Names was a reference, the resolved dictionary is written back into the
        /// catalog. The root is resolved if indirect, written back where it was found, and every
        /// reference nested in it is resolved without detaching.
        /// </summary>
        internal void IncreaseAddin(String a_name)
        {
            PdfCosDictionary dictToSearch = handlerID;
            PdfCosObject nameTreeRootCandidate = dictToSearch[a_name];
            if (nameTreeRootCandidate == null)
            {
                //search Names dictionary in Root or EmbeddedFiles dictionary

                PdfCosDictionary namesDictionary = handlerID[PdfNames.Names] as PdfCosDictionary;
                if (namesDictionary == null)
                {
                    PdfCosIndirectReference namesDictionaryReference = handlerID[PdfNames.Names] as PdfCosIndirectReference;
                    if (namesDictionaryReference != null)
                    {
                        namesDictionary = this.CopyServer(namesDictionaryReference, lineCache, true, "") as PdfCosDictionary;
                        if (namesDictionary != null)
                        {
                            handlerID[PdfNames.Names] = namesDictionary;
                        }
                    }
                }

                if (namesDictionary != null)
                {
                    dictToSearch = namesDictionary;
                    nameTreeRootCandidate = dictToSearch[a_name];
                }
            }

            if (nameTreeRootCandidate != null)
            {
                if (nameTreeRootCandidate.Type == PdfCosObjectType.IndirectReference)
                {
                    nameTreeRootCandidate = this.CopyServer(nameTreeRootCandidate as PdfCosIndirectReference, lineCache, true, "");
                }
            }

            if (nameTreeRootCandidate != null)
            {
                dictToSearch[a_name] = nameTreeRootCandidate; //possible indirect reference was resolved above
                // Only dictionaries, containers and arrays are walked; a resolved value of any
                // other type is written back but not walked.
                if (nameTreeRootCandidate.Type == PdfCosObjectType.Cos || nameTreeRootCandidate.Type == PdfCosObjectType.Dictionary || nameTreeRootCandidate.Type == PdfCosObjectType.Array)
                {
                    this.DeletePage(nameTreeRootCandidate, false, true);
                }
            }
        }

        /// <summary>
        /// Runs ClonePage on the page tree, which requires Pages to already be a dictionary. It
        /// then resolves the outline root and every reference beneath it with detach on, and
        /// returns the root, or null when there is none. The catalog's Outlines entry is not
        /// rewritten.
        /// </summary>
        internal PdfCosDictionary CleanProcess()
        {
            ClonePage(handlerID[PdfNames.Pages] as PdfCosDictionary);

            PdfCosDictionary outlines = handlerID[PdfNames.Outlines] as PdfCosDictionary;
            if (outlines == null)
            {
                PdfCosIndirectReference outlinesReference = handlerID[PdfNames.Outlines] as PdfCosIndirectReference;
                if (outlinesReference != null)
                {
                    outlines = this.CopyServer(outlinesReference, lineCache, true, "") as PdfCosDictionary;
                }
            }

            if (outlines != null)
            {
                // With detach on, every container reached is given SplitOutline 0 and flagged for
                // forced saving, while page and page-tree objects stay as references.
                this.DeletePage(outlines, true, true);
            }
            return outlines;
        }

        /// <summary>
        /// Resolves the Names dictionary and writes it into the catalog, then resolves its
        /// JavaScript tree, writes that back into Names, and resolves everything under it with
        /// detach on.
        /// </summary>
        internal void RemoveDialog()
        {
            PdfCosDictionary namesDictionary = handlerID[PdfNames.Names] as PdfCosDictionary;
            if (namesDictionary == null)
            {
                PdfCosIndirectReference namesDictionaryReference = handlerID[PdfNames.Names] as PdfCosIndirectReference;
                if (namesDictionaryReference != null)
                {
                    namesDictionary = this.CopyServer(namesDictionaryReference, lineCache, true, "") as PdfCosDictionary;
                    if (namesDictionary != null)
                    {
                        handlerID[PdfNames.Names] = namesDictionary;
                    }
                }
            }

            if (namesDictionary != null)
            {
                PdfCosDictionary jsDictionary = namesDictionary[PdfNames.JavaScript] as PdfCosDictionary;
                if (jsDictionary == null)
                {
                    PdfCosIndirectReference jsDictionaryReference = namesDictionary[PdfNames.JavaScript] as PdfCosIndirectReference;
                    if (jsDictionaryReference != null)
                    {
                        jsDictionary = this.CopyServer(jsDictionaryReference, lineCache, true, "") as PdfCosDictionary;
                    }
                }

                if (jsDictionary != null)
                {
                    namesDictionary[PdfNames.JavaScript] = jsDictionary; //possible indirect reference was resolved by CopyServer above
                    this.DeletePage(jsDictionary, true, true);
                }
            }
        }

        /// <summary>
        /// Same as RemoveDialog but for the EmbeddedFiles tree, except that removeDetachedStreams
        /// reaches CopyServer through DeletePage as its a_crypt_strings flag. When it is false,
        /// newly parsed streams are not queued for CloseAssembly, and cached streams flagged
        /// RebuildQueue are not parsed again.
        /// </summary>
        internal void SaveConnection(bool removeDetachedStreams)
        {
            PdfCosDictionary namesDictionary = handlerID[PdfNames.Names] as PdfCosDictionary;
            if (namesDictionary == null)
            {
                PdfCosIndirectReference namesDictionaryReference = handlerID[PdfNames.Names] as PdfCosIndirectReference;
                if (namesDictionaryReference != null)
                {
                    namesDictionary = this.CopyServer(namesDictionaryReference, lineCache, true, "") as PdfCosDictionary;
                    if (namesDictionary != null)
                    {
                        handlerID[PdfNames.Names] = namesDictionary;
                    }
                }
            }

            if (namesDictionary != null)
            {
                PdfCosDictionary efDictionary = namesDictionary[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if (efDictionary == null)
                {
                    PdfCosIndirectReference efDictionaryReference = namesDictionary[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
                    if (efDictionaryReference != null)
                    {
                        efDictionary = this.CopyServer(efDictionaryReference, lineCache, true, "") as PdfCosDictionary;
                    }
                }

                if (efDictionary != null)
                {
                    namesDictionary[PdfNames.EmbeddedFiles] = efDictionary; //possible indirect reference was resolved by CopyServer above
                    this.DeletePage(efDictionary, true, removeDetachedStreams);
                }
           }
       }

        /// <summary>
        /// Same pattern for the Dests tree, with detach on and stream data read.
        /// </summary>
        internal void RemoveConnection()
        {
            PdfCosDictionary namesDictionary = handlerID[PdfNames.Names] as PdfCosDictionary;
            if (namesDictionary == null)
            {
                PdfCosIndirectReference namesDictionaryReference = handlerID[PdfNames.Names] as PdfCosIndirectReference;
                if (namesDictionaryReference != null)
                {
                    namesDictionary = this.CopyServer(namesDictionaryReference, lineCache, true, "") as PdfCosDictionary;
                    if (namesDictionary != null)
                    {
                        handlerID[PdfNames.Names] = namesDictionary;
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
                        destsDictionary = this.CopyServer(destsDictionaryReference, lineCache, true, "") as PdfCosDictionary;
                    }
                }

                if (destsDictionary != null)
                {
                    namesDictionary[PdfNames.Dests] = destsDictionary; //possible indirect reference was resolved by CopyServer above
                    this.DeletePage(destsDictionary, true, true);
                }
            } 
        }

        //get page dictionary by page index (zero-based)
        internal PdfCosDictionary ProcessLine(int index, bool removeAnnotations, bool removeContents)
        {
            // Returns the page at index with its top-level references resolved in place. Resources
            // and its Font, XObject, ColorSpace, Pattern, Shading and Properties entries are
            // dereferenced; annotations are deep-resolved and Contents rewritten only on request.
            // Throws ArgumentOutOfRangeException outside 0 to addressAvailable minus one.
            if (index < 0 || index >= addressAvailable)
            {
                throw new ArgumentOutOfRangeException(PathFactory.BatchBuildEditor(485164));
            }

            // SplitOutline walks Kids and uses each node's Count to skip whole branches.
            PdfCosDictionary page = SplitOutline(index);

            foreach (String name in page.Keys)
            {
                // Three keys, compared with strings from BatchBuildEditor, get special handling.
                // Every other key just has an indirect value resolved at the end of the loop.
                if (name == PathFactory.BatchBuildEditor(16277))
                {
                    // The first special key leads to a deep resolution of the page's annotations
                    // only when removeAnnotations is set. Otherwise its value is left untouched,
                    // even if it is indirect.
                    if (removeAnnotations)
                    {
                        this.DeletePage(page[PdfNames.Annots], false, true);
                    }
                    continue;
                }

                if (name == PathFactory.BatchBuildEditor(450912))
                {
                    if (removeContents)
                    {
                        PdfCosObject contentsObject = page[PdfNames.Contents];
                        // Only an indirect Contents is rewritten; a direct array is left as it is.
                        if (contentsObject.Type == PdfCosObjectType.IndirectReference)
                        {
                            PdfCosIndirectReference contentsReference = contentsObject as PdfCosIndirectReference;
                            long contentsObjectNumber = contentsReference.ObjectNumber;
                            //(return type of CopyServer can be only PdfCosArray or PdfCosStream in this case
                            contentsObject = this.CopyServer(contentsReference, lineCache, true, ""); //dereference reference - PdfStream of PdfCosArray type
                            // A single stream is replaced by a one-element array that holds its
                            // reference, and its cached object is dropped from the xref slot. The
                            // stream is therefore parsed again from the file the next time the
                            // reference is resolved.
                            if (contentsObject.Type == PdfCosObjectType.Cos)
                            {
                                //single PdfStream object
                                this.managerHandle[contentsObjectNumber].ReferencedObject = null;
                                PdfCosArray contentsArray = new PdfCosArray();
                                contentsArray.Add(contentsReference); //only add contents references - make it by 'lazy load'
                                page[PdfNames.Contents] = contentsArray;
                            }
                            else if (contentsObject.Type == PdfCosObjectType.Array)
                            {
                                // An indirect array is stored directly on the page and its slot's
                                // cache is cleared, so the page no longer points at the array's
                                // object number.
                                this.managerHandle[contentsObjectNumber].ReferencedObject = null; //remove the reference to array to avoid its saving
                                page[PdfNames.Contents] = contentsObject;
                            }
                        }
                    }
                    continue;
                }


                if (name == PathFactory.BatchBuildEditor(454836))
                {
                    PdfCosObject resourceObject = page[PdfNames.Resources];
                    // Resources may be indirect; a value that does not resolve skips the rest of
                    // this key and leaves the original entry.
                    if (resourceObject.Type == PdfCosObjectType.IndirectReference)
                    {
                        resourceObject = this.CopyServer(resourceObject as PdfCosIndirectReference, lineCache, true, ""); //dereference reference
                    }

                    if (resourceObject == null)
                    {
                        continue;
                    }

                    page[PdfNames.Resources] = resourceObject;

                    PdfCosDictionary resourceDictionary = resourceObject as PdfCosDictionary;

                    // Only these six entries are dereferenced, one level deep; ExtGState and any
                    // deeper references stay as they are.
                    PdfCosIndirectReference fontsReference = resourceDictionary[PdfNames.Font] as PdfCosIndirectReference;
                    if (fontsReference != null)
                    {
                        resourceDictionary[PdfNames.Font] = this.CopyServer(fontsReference, lineCache, true, ""); //dereference reference
                    }

                    PdfCosIndirectReference xObjectsReference = resourceDictionary[PdfNames.XObject] as PdfCosIndirectReference;
                    if (xObjectsReference != null)
                    {
                        resourceDictionary[PdfNames.XObject] = this.CopyServer(xObjectsReference, lineCache, true, ""); //dereference reference
                    }


                    PdfCosIndirectReference colorSpacesReference = resourceDictionary[PdfNames.ColorSpace] as PdfCosIndirectReference;
                    if (colorSpacesReference != null)
                    {
                        resourceDictionary[PdfNames.ColorSpace] = this.CopyServer(colorSpacesReference, lineCache, true, ""); //dereference reference
                    }

                    PdfCosIndirectReference patternsReference = resourceDictionary[PdfNames.Pattern] as PdfCosIndirectReference;
                    if (patternsReference != null)
                    {
                        resourceDictionary[PdfNames.Pattern] = this.CopyServer(patternsReference, lineCache, true, ""); //dereference reference
                    }

                    PdfCosIndirectReference shadingsReference = resourceDictionary[PdfNames.Shading] as PdfCosIndirectReference;
                    if (shadingsReference != null)
                    {
                        resourceDictionary[PdfNames.Shading] = this.CopyServer(shadingsReference, lineCache, true, ""); //dereference reference
                    }

                    PdfCosIndirectReference propertiesReference = resourceDictionary[PdfNames.Properties] as PdfCosIndirectReference;
                    if (propertiesReference != null)
                    {
                        resourceDictionary[PdfNames.Properties] = this.CopyServer(propertiesReference, lineCache, true, ""); //dereference reference
                    }

                    resourceDictionary.FreeAspect = false; //set no need to recrypt flag for resource dictionary

                    continue;
                }

                // Any other key holding a reference is resolved and stored back; direct values are
                // kept.
                PdfCosObject obj = page[name];

                if (obj.Type == PdfCosObjectType.IndirectReference)
                {
                    obj = this.CopyServer(obj as PdfCosIndirectReference, lineCache, true, "");//dereference reference

                    page[name] = obj;
                }
            }

            page.FreeAspect = false; //set no need to recrypt flag for page dictionary

            return page;
        }

        //fetch array of page dictionaries by indexes, here is optimization - all page dictionaries are cloned at once
        internal PdfCosDictionary[] ReplaceTeltanex(int[] indexes, bool removeAnnotations, bool removeContents)
        {
            // Returns the pages for each requested index, each with inherited resources merged in
            // and any missing MediaBox, CropBox, TrimBox, BleedBox, ArtBox and Rotate copied from
            // ancestors. When removeAnnotations is set, each page is first cloned and
            // deep-resolved with detach on, and its Annots array is replaced by a fresh copy.
            PdfXrefEntry[] xrefTableTemp = this.managerHandle;

            // When removeAnnotations is set and removeContents is not, the table is replaced by
            // copies of its entries for the length of the call. Cache writes into entries during
            // resolution then go to the copies, and the original array is put back before
            // returning.
            if(removeAnnotations) //hack provided to clone whole page dictionaries
                if(removeContents == false) //hack provided to clone whole page dictionaries
                {
                    PdfXrefEntry[] newArray = new PdfXrefEntry[managerHandle.Length];
                    for(int i = 0; i < newArray.Length; i++)
                    {
                        if(managerHandle[i] != null)
                        {
                            newArray[i] = new PdfXrefEntry(managerHandle[i]);
                        }
                    }
                    this.managerHandle = newArray;
            }

            PdfCosDictionary[] pages = new PdfCosDictionary[indexes.Length];

            for (int i = 0; i < indexes.Length; i++)
            {
                PdfCosDictionary page = null;

                // activeName is used when it covers the index; an index beyond it falls back to
                // the tree walk in SplitOutline.
                if (indexes[i] < activeName.Count)
                {
                    page = activeName[indexes[i]];
                }

                if (page == null)
                {
                    page = SplitOutline(indexes[i]);
                }

                // Resources are merged into the page before any cloning, so the clone carries
                // them.
                this.InsertTextFile(page);

                if (removeAnnotations)
                {
                    //clone all page dictionary
                    long objOriginalPageNumber = (page as PdfCosDictionaryContainer).OriginalObjectNumber;
                    // The clone gets the original object number back, so callers can still tell
                    // which page it came from.
                    page = PaneCollection.GenerateFunction(page);
                    (page as PdfCosDictionaryContainer).OriginalObjectNumber = objOriginalPageNumber;

                    // With detach on, containers reached from the clone lose their object number
                    // and are flagged for forced saving, while page and page-tree objects stay
                    // referenced.
                    this.DeletePage(page, true, true);

                    PdfCosArray annotations = page[PdfNames.Annots] as PdfCosArray;
                    if(annotations != null)
                    {
                        // A new array holding the same elements, so the returned page's Annots is
                        // an array object of its own.
                        PdfCosArray a = new PdfCosArray();
                        for(int j = 0; j < annotations.Length; j++)
                        {
                            a.Add(annotations[j]);
                        }
                        page[PdfNames.Annots] = a;
                    }
                }

                //reach for MediaBox, CropBox and Rotate attributes - they may be missing on page level, but need it for rendering
                this.UnregisterBitmap(page, PdfNames.MediaBox);
                this.UnregisterBitmap(page, PdfNames.CropBox);
                this.UnregisterBitmap(page, PdfNames.TrimBox);
                this.UnregisterBitmap(page, PdfNames.BleedBox);
                this.UnregisterBitmap(page, PdfNames.ArtBox);
                // Rotate is inherited the same way, through ClearAddin.
                this.ClearAddin(page);

                pages[i] = page;
            }

            // Restored unconditionally; when no copied table was made, this is the same array.
            this.managerHandle = xrefTableTemp;

            return pages;
        }

        /// <summary>
        /// Copies the nearest ancestor's a_name array onto a page that has none. Only one of two
        /// walks runs. When Parent is a reference, the chain is followed through xref entries using
        /// only already cached objects and stops at the first missing or unloaded link. When Parent
        /// is a resolved dictionary, the chain is followed directly, and an indirect box on an
        /// ancestor is loaded into its entry on demand. Nothing is written when no ancestor holds
        /// an array.
        /// </summary>
        private void UnregisterBitmap(PdfCosDictionary a_page, PdfCosName a_name)
        {
            if (a_page[a_name] == null) //do not have own box
            {
                PdfCosArray bb = null;

                if (a_page[PdfNames.Parent] != null) //try to search up
                {
                    PdfCosIndirectReference parentRef = a_page[PdfNames.Parent] as PdfCosIndirectReference;

                    while (parentRef != null)
                    {
                        // RegisterAction returns managerHandle, so while ReplaceTeltanex has the
                        // copied table in place, these lookups hit the copies.
                        PdfXrefEntry xre = this.RegisterAction[parentRef.ObjectNumber];
                        if (xre == null)
                        {
                            break;
                        }
                        PdfCosDictionary parentDict = xre.ReferencedObject as PdfCosDictionary;
                        if (parentDict == null)
                        {
                            break;
                        }
                        bb = parentDict[a_name] as PdfCosArray;
                        if (bb != null)
                        {
                            break;
                        }
                        parentRef = parentDict[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    PdfCosDictionary parentD = a_page[PdfNames.Parent] as PdfCosDictionary; //in case when parent already fetched

                    while (parentD != null)
                    {
                        bb = parentD[a_name] as PdfCosArray;
                        if (bb == null)
                        {
                            PdfCosIndirectReference boxRef = parentD[a_name] as PdfCosIndirectReference;

                            if (boxRef != null)
                            {
                                PdfXrefEntry xre = this.RegisterAction[boxRef.ObjectNumber];
                                if (xre == null)
                                {
                                    break;
                                }
                                // An unloaded box is fetched and cached in its entry. A result
                                // that is not an array is stored as null by the cast, so it is
                                // fetched again next time.
                                if (xre.ReferencedObject == null) //not loaded yet
                                {
                                    xre.ReferencedObject = this.CopyServer(boxRef, lineCache, true, "") as PdfCosArray; //fetch the object
                                }
                                bb = xre.ReferencedObject as PdfCosArray;
                            }
                        }

                        if (bb != null)
                        {
                             break;
                        }

                        parentD = parentD[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (bb != null)
                {
                    a_page[a_name] = bb;
                }
            }
        }

        /// <summary>
        /// Same two-walk inheritance as UnregisterBitmap, applied to Rotate and accepting only a
        /// number. An unloaded indirect Rotate on an ancestor is fetched and cached without a cast.
        /// </summary>
        private void ClearAddin(PdfCosDictionary a_page)
        {
            if (a_page[PdfNames.Rotate] == null) //do not have own Rotate
            {
                PdfCosNumber rot = null;

                if (a_page[PdfNames.Parent] != null) //try to search up
                {
                    PdfCosIndirectReference parentRef = a_page[PdfNames.Parent] as PdfCosIndirectReference;

                    while (parentRef != null)
                    {
                        PdfXrefEntry xre = this.RegisterAction[parentRef.ObjectNumber];
                        if (xre == null)
                        {
                            break;
                        }
                        PdfCosDictionary parentDict = xre.ReferencedObject as PdfCosDictionary;
                        if (parentDict == null)
                        {
                            break;
                        }
                        rot = parentDict[PdfNames.Rotate] as PdfCosNumber;
                        if (rot != null)
                        {
                            break;
                        }
                        parentRef = parentDict[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    PdfCosDictionary parentD = a_page[PdfNames.Parent] as PdfCosDictionary; //in case when parent already fetched

                    while (parentD != null)
                    {
                        rot = parentD[PdfNames.Rotate] as PdfCosNumber;
                        if (rot == null)
                        {
                            PdfCosIndirectReference rotateRef = parentD[PdfNames.Rotate] as PdfCosIndirectReference;
                            if (rotateRef != null)
                            {
                                PdfXrefEntry xre = this.RegisterAction[rotateRef.ObjectNumber];
                                if (xre == null)
                                {
                                    break;
                                }
                                if (xre.ReferencedObject == null) //not loaded yet
                                {
                                    xre.ReferencedObject = this.CopyServer(rotateRef, lineCache, true, ""); //fetch the object
                                }
                                rot = xre.ReferencedObject as PdfCosNumber;
                            }
                        }

                        if (rot != null)
                        {
                            break;
                        }

                        parentD = parentD[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (rot != null)
                {
                    a_page[PdfNames.Rotate] = rot;
                }
            }
        }

        /// <summary>
        /// Gives the page one Resources dictionary that combines its own with the nearest
        /// ancestor's. Inherited resources are found with the same two walks as UnregisterBitmap,
        /// and local ones directly or through their xref entry. Each side's Font, XObject,
        /// ExtGState, Shading, Pattern, Properties and ColorSpace references are then resolved by
        /// PublishReference, and GroupManager.SortAddin combines the two.
        /// </summary>
        private void InsertTextFile(PdfCosDictionary a_page)
        {
            PdfCosDictionary inhertedResources = null; //inherited resources

            if (a_page[PdfNames.Parent] != null) //try to search up
            {
                PdfCosIndirectReference parentRef = a_page[PdfNames.Parent] as PdfCosIndirectReference;

                // A Parent chain held as references is walked over cached entries only and stops
                // at the first unloaded link.
                while (parentRef != null)
                {
                    PdfXrefEntry xre = this.RegisterAction[parentRef.ObjectNumber];
                    if (xre == null)
                    {
                        break;
                    }
                    PdfCosDictionary parentDict = xre.ReferencedObject as PdfCosDictionary;
                    if (parentDict == null)
                    {
                        break;
                    }
                    inhertedResources = parentDict[PdfNames.Resources] as PdfCosDictionary;
                    if (inhertedResources != null)
                    {
                        break;
                    }
                    parentRef = parentDict[PdfNames.Parent] as PdfCosIndirectReference;
                }

                PdfCosDictionary parentD = a_page[PdfNames.Parent] as PdfCosDictionary; //in case when parent already fetched

                while (parentD != null)
                {
                    inhertedResources = parentD[PdfNames.Resources] as PdfCosDictionary;
                    if (inhertedResources == null)
                    {
                        PdfCosIndirectReference resourcesRef = parentD[PdfNames.Resources] as PdfCosIndirectReference;

                        if (resourcesRef != null)
                        {
                            PdfXrefEntry xre = this.RegisterAction[resourcesRef.ObjectNumber];
                            if (xre != null)
                            {
                                if (xre.ReferencedObject == null) //not loaded yet
                                {
                                    xre.ReferencedObject = this.CopyServer(resourcesRef, lineCache, true, ""); //fetch the object
                                }
                                inhertedResources = xre.ReferencedObject as PdfCosDictionary;
                            }
                        }
                    }

                    if (inhertedResources != null)
                    {
                        break;
                    }

                    parentD = parentD[PdfNames.Parent] as PdfCosDictionary;
                }
            }


            PdfCosDictionary localResources = a_page[PdfNames.Resources] as PdfCosDictionary;

            if (localResources == null)
            {
                PdfCosIndirectReference localResourceReference = a_page[PdfNames.Resources] as PdfCosIndirectReference;
                if (localResourceReference != null)
                {
                    // A local Resources reference is loaded into its entry if needed, and a loaded
                    // dictionary has its Type entry set to null before merging.
                    PdfXrefEntry xre = this.RegisterAction[localResourceReference.ObjectNumber];
                    if (xre != null)
                    {
                        if (xre.ReferencedObject == null) //not loaded yet
                        {
                            xre.ReferencedObject = this.CopyServer(localResourceReference, lineCache, true, ""); //fetch the object
                        }
                        localResources = xre.ReferencedObject as PdfCosDictionary;
                        if (localResources != null)
                        {
                            localResources[PdfNames.Type] = null; //allow to insert some missing resources
                        }
                    }
                }
            }

            if (localResources != null)
            {
                // Sub-dictionaries are resolved on both sides before merging, so both sides hold
                // the dictionaries themselves, not references, when SortAddin receives them.
                this.PublishReference(PdfNames.Font, localResources);
                this.PublishReference(PdfNames.XObject, localResources);
                this.PublishReference(PdfNames.ExtGState, localResources);
                this.PublishReference(PdfNames.Shading, localResources);
                this.PublishReference(PdfNames.Pattern, localResources);
                this.PublishReference(PdfNames.Properties, localResources);
                this.PublishReference(PdfNames.ColorSpace, localResources);
            }

            if (inhertedResources != null)
            {
                this.PublishReference(PdfNames.Font, inhertedResources);
                this.PublishReference(PdfNames.XObject, inhertedResources);
                this.PublishReference(PdfNames.ExtGState, inhertedResources);
                this.PublishReference(PdfNames.Shading, inhertedResources);
                this.PublishReference(PdfNames.Pattern, inhertedResources);
                this.PublishReference(PdfNames.Properties, inhertedResources);
                this.PublishReference(PdfNames.ColorSpace, inhertedResources);
            }

            // When both are present and distinct they are merged, and when both are the same
            // object that object is kept. Otherwise the inherited one is taken, so a page with
            // only its own resources, or with none, keeps its original entry.
            if (localResources != null && inhertedResources != null)
            {
                if (localResources != inhertedResources)
                {
                    localResources = GroupManager.SortAddin(localResources, inhertedResources);
                }
            }
            else
            {
                localResources = inhertedResources;
            }

            if (localResources != null)
            {
                // A container result is copied into a plain dictionary through OrderForm before it
                // is stored on the page.
                if (localResources.Type == PdfCosObjectType.Cos)
                {
                    localResources = new PdfCosDictionary(localResources.OrderForm); //convert container to dictionary to avoid potential saving bug
                }
                a_page[PdfNames.Resources] = localResources;
            }
        }

        /// <summary>
        /// Replaces a reference held under a_ref_name in a_dictionary with the object cached in its
        /// xref entry, loading it first if needed, and sets FormatDirectory on a resulting
        /// dictionary. A direct value, or a reference whose table slot is null, is left as it is.
        /// </summary>
        private void PublishReference(PdfCosName a_ref_name, PdfCosDictionary a_dictionary)
        {
            if (a_dictionary[a_ref_name] != null)
            {
                PdfCosIndirectReference inheritedDictionaryReference = a_dictionary[a_ref_name] as PdfCosIndirectReference;
                if (inheritedDictionaryReference != null)
                {
                    PdfXrefEntry xre = this.RegisterAction[inheritedDictionaryReference.ObjectNumber];
                    if (xre != null)
                    {
                        if (xre.ReferencedObject == null) //not loaded yet
                        {
                            xre.ReferencedObject = this.CopyServer(inheritedDictionaryReference, lineCache, true, ""); //fetch the object
                        }
                        PdfCosDictionary l = xre.ReferencedObject as PdfCosDictionary;
                        if (l != null)
                        {
                            l.FormatDirectory = true; //signal to save this object additionally
                        }
                        a_dictionary[a_ref_name] = xre.ReferencedObject;//replace reference with object itself
                    }
                }
            }
        }

        //extract page dictionary from page tree and include inherited atributes
        internal PdfCosDictionary ListRegistry(int index)
        {
            // Builds a new page dictionary holding only MediaBox, CropBox, Rotate, Contents,
            // Resources, Group and Annots from the page at index, after MediaBox and CropBox were
            // copied down from ancestors. It then deep-resolves the new dictionary with detach on.
            // Annots ends up as a new array with the same elements.
            if (index < 0 || index >= addressAvailable)
            {
                throw new ArgumentOutOfRangeException(PathFactory.BatchBuildEditor(485164));
            }

            PdfCosDictionary page = SplitOutline(index);

            this.UnregisterBitmap(page, PdfNames.MediaBox);
            this.UnregisterBitmap(page, PdfNames.CropBox);

            //create new dictionary
            PdfCosDictionary reducedPage = new PdfCosDictionary();
            reducedPage[PdfNames.MediaBox] = page[PdfNames.MediaBox];
            reducedPage[PdfNames.CropBox] = page[PdfNames.CropBox];
            reducedPage[PdfNames.Rotate] = page[PdfNames.Rotate];
            reducedPage[PdfNames.Contents] = page[PdfNames.Contents];
            reducedPage[PdfNames.Resources] = page[PdfNames.Resources];
            reducedPage[PdfNames.Group] = page[PdfNames.Group];
            reducedPage[PdfNames.Annots] = page[PdfNames.Annots];

            this.DeletePage(reducedPage, true, true);

            this.UnregisterBitmap(reducedPage, PdfNames.MediaBox);
            this.UnregisterBitmap(reducedPage, PdfNames.CropBox);

            PdfCosArray annotations = reducedPage[PdfNames.Annots] as PdfCosArray;
            if (annotations != null)
            {
                PdfCosArray a = new PdfCosArray();
                for (int j = 0; j < annotations.Length; j++)
                {
                    a.Add(annotations[j]);
                }
                reducedPage[PdfNames.Annots] = a;
            }

            return reducedPage;
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// The parser shared with every read in this class, including its position and handler.
        /// </summary>
        internal ProjectToken ShowStub
        {
            get
            {
                return this.previousSyncObject;
            }
        }

        /// <summary>
        /// The handler currently in lineCache; a QueueInvoker until encryption has been handled.
        /// </summary>
        internal MivaFen.Core.Security.PdfSecurityHandler IncreaseAction
        {
            get
            {
                return this.lineCache;
            }
        }

        internal string ProcessDomain
        {
            get
            {
                return this.currentLog;
            }
        }

        internal long RemoveView
        {
            get
            {
                return this.reasonHeader;
            }
        }

        /// <summary>
        /// True when the first xref section recognized was an xref stream; false for a table, or
        /// when no section was recognized.
        /// </summary>
        internal bool LoadReference
        {
            get
            {
                return this.colorHandle;
            }
        }

        internal DialogScope UnregisterDeployment
        {
            get
            {
                return this.handlerID;
            }
        }

        internal PdfCosDictionary FreeAspect
        {
            get
            {
                return this.namesPosition;
            }
        }

        internal PdfCosDictionary ToggleCommand
        {
            get
            {
                return this.messageList;
            }
        }

        internal PdfCosDictionaryContainer FormatBitmap
        {
            get
            {
                return this.categoryPosition;
            }
        }

        /// <summary>
        /// The live table, not a copy; while ReplaceTeltanex runs with the copied table, it returns
        /// the copies.
        /// </summary>
        internal MivaFen.Core.PdfXrefEntry[] RegisterAction
        {
            get
            {
                return this.managerHandle;
            }
        }

        /// <summary>
        /// The live page list that DeployOutline fills.
        /// </summary>
        internal List<PdfCosDictionaryContainer> UncheckAspect
        {
            get
            {
                return this.activeName;
            }
        }

        /// <summary>
        /// The setter overrides the page count that bounds every lookup by page index.
        /// </summary>
        internal int QuoteDockingPane
        {
            get
            {
                return this.addressAvailable;
            }
            set
            {
                addressAvailable = value;
            }
        }


        #endregion

        #region Internal Fields

        /// <summary>
        /// Number of table slots, which is the largest size any loaded section required; a loader
        /// must have run first.
        /// </summary>
        internal long ConnectStub
        {
            get
            {
                return managerHandle.Length;
            }
        }

        #endregion

        #region Internal Methods

        //check document structure and load catalog
        internal bool ReplaceView(string a_user_password, bool removePasswordProtection)
        {
            // Validates the file and loads the table and catalog. Returns false when the header
            // marker is missing from the first 1024 bytes, no startxref offset is found, a section
            // cannot be parsed, or any uncompressed entry's offset lies outside the stream. It
            // also returns false when the newest trailer has no indirect Root resolving to a
            // container, or the catalog has no indirect Pages.
            bool state = false; //false -> bad document

            // headerPos is the number of bytes before the marker; it is later added to xref
            // offsets when they do not work as given.
            int headerPos = OpenAddin(); //this protect against inability to load document with garbage at the beginning of the source stream
            if (headerPos >= 0)
            {
                // A startxref value of 0 is rejected like a missing one.
                reasonHeader = EditSolution(); //locate position of xref
                if (reasonHeader > 0)
                {
                    if (PrintOutline(fontInstance, reasonHeader, headerPos))
                    {
                        state = true;

                        // Every uncompressed entry must point inside the stream, and one bad
                        // offset fails the whole load; compressed and free entries are not
                        // checked.
                        for (int i = 0; i < managerHandle.Length; i++)
                        {
                            if (managerHandle[i] != null)
                                if (managerHandle[i].Type == 'n')
                                {
                                    if (managerHandle[i].Offset >= 0 && managerHandle[i].Offset < optionsCache.Length)
                                    {
                                        continue;
                                    }
                                    state = false;
                                    break;
                                }
                        }
                    }
                }
            }

            if (state) //access to all required cross reference entries exists - proceed with document load
            {
                // Only with removePasswordProtection is the encryption dictionary read; otherwise
                // lineCache is reset to a QueueInvoker.
                if (removePasswordProtection)
                {
                    this.UnregisterSelection(a_user_password);
                }
                else
                {
                    lineCache = new QueueInvoker();
                }

                PdfCosDictionaryContainer catalog = null;
                // The catalog is resolved here only to check it; ViewAddin sets handlerID later.
                PdfCosIndirectReference rootReference = uriPosition[0][PdfNames.Root] as PdfCosIndirectReference;

                if (rootReference != null)
                {
                    catalog = this.CopyServer(rootReference, lineCache, true, "") as PdfCosDictionaryContainer;
                }

                state = catalog != null;
                if (state)
                {
                    PdfCosIndirectReference pageTreeReference = catalog[PdfNames.Pages] as PdfCosIndirectReference;
                    state = pageTreeReference != null;
                    if (state)
                    {
                        if (removePasswordProtection)
                        {
                            // With protection removed, the page tree root must also resolve to a
                            // container; otherwise only the presence of the reference is checked.
                            state = this.CopyServer(pageTreeReference, lineCache, true, "") is PdfCosDictionaryContainer;
                        }
                    }
                }
            }

            return state;
        }

        /// <summary>
        /// Grows managerHandle to a_new_size, copying existing entries into the same slots; a
        /// smaller or equal size leaves it unchanged. Growing 10 slots to 25 keeps slots 0 to 9 and
        /// adds 15 nulls.
        /// </summary>
        private void OrderForm(long a_new_size)
        {
            if (managerHandle == null)
            {
                managerHandle = new PdfXrefEntry[a_new_size];
            }
            else
            {
                if (a_new_size > managerHandle.Length) //expand the table
                {
                    PdfXrefEntry[] newXrefTable = new PdfXrefEntry[a_new_size];
                    Array.Copy(managerHandle, 0, newXrefTable, 0, managerHandle.Length);
                    managerHandle = newXrefTable;
                }
            }
        }

        /// <summary>
        /// Returns the index of the header marker within the first 1024 bytes, or -1, and stores
        /// the three bytes after it in currentLog. The index doubles as the header offset that
        /// BuildDatabase adds when xref offsets do not work as given.
        /// </summary>
        internal int OpenAddin()
        {
            optionsCache.Seek(0, SeekOrigin.Begin);
            int bytesRead = optionsCache.Read(fontInstance, 0, 1024);

            byte[] magicStartMarker = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2D };
            int markerIndex = DatabaseCollection.BatchBuildEditor(fontInstance, 0, magicStartMarker);

            if (markerIndex >= 0)
            {
                currentLog = BitmapQueue.ResolveTeltanex.CleanConnection(fontInstance, markerIndex + magicStartMarker.Length, 3);
            }

            return markerIndex;
        }

        /// <summary>
        /// Finds the last startxref keyword in the final 4096 bytes of the stream and parses the
        /// digits after it. A 10000-byte stream is read from offset 5904, and a shorter one from 0.
        /// Returns -1 when the keyword is not found.
        /// </summary>
        internal long EditSolution()
        {
            byte[] buffer = new byte[4096];
            long startxrefoffset = -1;

            long offset = (optionsCache.Length < buffer.Length) ? 0 : optionsCache.Length - buffer.Length;
            optionsCache.Seek(offset, SeekOrigin.Begin);
            int bytesRead = optionsCache.Read(buffer, 0, buffer.Length);

            if (bytesRead > 0)
            {
                byte[] magicStartXrefMarker = new byte[] { 0x73, 0x74, 0x61, 0x72, 0x74, 0x78, 0x72, 0x65, 0x66 }; //'startxref'
                // Scanning backwards from the last position where the keyword fits makes the last
                // occurrence win, which matters when incremental updates have appended further
                // keywords.
                for (int p = bytesRead - magicStartXrefMarker.Length; p >= 0; p--)
                {
                    if (DatabaseCollection.ViewCondition(buffer, p, magicStartXrefMarker, 0, magicStartXrefMarker.Length))
                    {
                        // 9 is the length of the keyword; skipping it lands on the whitespace and
                        // digits that follow.
                        p += 9;
                        while (p < bytesRead && DatabaseCollection.TestSymbol(buffer[p]))
                        {
                            p++;
                        }
                        int offsetStart = p;
                        while (p < bytesRead && (buffer[p] >= 0x30 && buffer[p] <= 0x39)) //digit
                        {
                            p++;
                        }

                        // With no digits after the whitespace, the length passed is 0.
                        startxrefoffset = ServerOptions.FindContext(buffer, offsetStart, p - offsetStart);
                        break;
                    }
                }

            }

            return startxrefoffset;
        }

        //get all xref tables as single xref map
        internal bool PrintOutline(byte[] a_buffer, long a_offset, int a_header_pos)
        {
            // Loads the section at a_offset, then recursively follows the trailer's back-pointer
            // to the previous section and its XRefStm offset, adding sections newest first.
            // Entries are created only in empty slots, so the newest definition of each object
            // number wins. Any failure along the chain fails the whole load.
            if (BuildDatabase(a_buffer, a_offset, a_header_pos))
            {
                //get trailer dictionary (either standard or from xref stream, find '/Prev' entry and continue loading on it, untill value less than zero
                PdfCosDictionary trailer = uriPosition[uriPosition.Count - 1];
                // The last element of uriPosition is the trailer that BuildDatabase just added for
                // this section; -1 means there is no back-pointer.
                long prevOffset = (long)trailer.SelectPath(PathFactory.BatchBuildEditor(456827), -1);
                // Recorded before recursing, so a chain that returns to this offset is caught.
                visitedXrefOffsets.Add(a_offset);
                if (prevOffset > 0)
                {
                    // A back-pointer to an offset already loaded fails the load rather than
                    // looping.
                    if (visitedXrefOffsets.Contains(prevOffset))
                    {
                        return false; //some wrong value
                    }
                    if (!PrintOutline(a_buffer, prevOffset, a_header_pos))
                    {
                        return false;
                    }
                }

                //check for XrefStm as well
                long xRefStm = (long)trailer.SelectPath(PathFactory.BatchBuildEditor(454469), -1);
                if (xRefStm > 0)
                {
                    // An XRefStm that points to this section's own offset or past the end of the
                    // stream fails the load.
                    if (xRefStm == a_offset || xRefStm >= this.optionsCache.Length)
                    {
                        return false; //some wrong value
                    }

                    // The XRefStm section is loaded after the previous sections, so its entries
                    // fill only the slots still empty after them.
                    if (!PrintOutline(a_buffer, xRefStm, a_header_pos))
                    {
                        return false;
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Parses one section at a_offset, recognizing a table by its first non-whitespace byte or
        /// an xref stream by a leading digit. If that fails and the file had bytes before the
        /// header, it retries once at a_offset + a_header_pos with entries shifted by the same
        /// amount. For example, a header at 3 and an offset of 1000 retries at 1003 and adds 3 to
        /// every uncompressed offset.
        /// </summary>
        internal bool BuildDatabase(byte[] a_buffer, long a_offset, int a_header_pos)
        {
            bool result = false;
            int pos = 0;

            int i = 0;
            for (; i < 2; i++)
            {
                //switch to given offset (where 'xref' or [n][c][>]<<dict>> must be located)
                this.optionsCache.Seek(a_offset, SeekOrigin.Begin);

                // Whitespace is skipped byte by byte, then the stream steps back one byte so the
                // parser starts on the first significant byte.
                int nextByte = this.optionsCache.ReadByte();

                while (DatabaseCollection.TestSymbol(nextByte))
                {
                    nextByte = this.optionsCache.ReadByte();
                }

                this.optionsCache.Seek(-1, SeekOrigin.Current);

                if (nextByte == 0x78) //traditional xref
                {
                    if (!versionDisposed)
                    {
                        versionDisposed = true;
                        this.colorHandle = false;
                    }
                    result = RegisterPane(a_buffer, pos);
                }
                else if (nextByte >= 0x30 && nextByte <= 0x39) //indirect object (xref stream, but some cases of hybrid references also possible)
                {
                    if (!versionDisposed)
                    {
                        versionDisposed = true;
                        this.colorHandle = true;
                    }
                    result = TestDisk(a_buffer, pos);
                }

                // A successful parse, or a file whose header starts at byte 0, ends the attempts;
                // otherwise one retry with the shifted offset follows. A first byte that is
                // neither a table start nor a digit leaves result false for that attempt.
                if (result || a_header_pos == 0)
                {
                    break;
                }

                a_offset += a_header_pos;
                pos = a_header_pos;
            }

            return result;
        }

        /// <summary>
        /// Reads a traditional table at the current position. Each subsection gives a first object
        /// number and a count, followed by that many offset, generation and type triples; entries
        /// are created only for empty slots, with pos added to the offset. The trailer keyword and
        /// dictionary that follow are parsed and stored in uriPosition. Any unexpected token state
        /// returns false.
        /// </summary>
        private bool RegisterPane(byte[] buffer, int pos)
        {
            //read xref table
            int temp_pos = this.previousSyncObject.NavigateActivator.CloneProject(buffer, out DomainAttribute temp_state);
            // The first token must be reported as DomainAttribute.managerHandle.
            if (temp_state != DomainAttribute.managerHandle)
            {
                return false; //unexpected data
            }

            int symbol;

            while (true)
            {
                this.previousSyncObject.NavigateActivator.NavigateActivator(); //skip whitespaces

                // A digit after whitespace starts another subsection; anything else ends the list
                // of subsections.
                symbol = this.optionsCache.Peek();
                if (symbol < 0x30 || symbol > 0x39) //not a digit
                {
                    break;
                }

                //read beginning object number and number of entries in current xref table
                temp_pos = this.previousSyncObject.NavigateActivator.CloneProject(buffer, out temp_state);
                if (temp_state != DomainAttribute.None)
                {
                    return false;
                }
                int objIndex = (int)ServerOptions.FindContext(buffer, 0, temp_pos);

                temp_pos = this.previousSyncObject.NavigateActivator.CloneProject(buffer, out temp_state);
                if (temp_state != DomainAttribute.None)
                {
                    return false;
                }
                int objCount = (int)ServerOptions.FindContext(buffer, 0, temp_pos);

                //increase xref table length if neccessary
                OrderForm(objIndex + objCount);

                // OrderForm has just grown the table so that slots objIndex to objIndex + objCount
                // - 1 exist. A subsection 5 3 covers slots 5, 6 and 7 and needs a size of 8.
                for (int i = objIndex; i < objIndex + objCount; i++)
                {
                    temp_pos = this.previousSyncObject.NavigateActivator.CloneProject(buffer, out temp_state);
                    if (temp_state != DomainAttribute.None)
                    {
                        return false;
                    }
                    long offset = (long)ServerOptions.FindContext(buffer, 0, temp_pos);
                    temp_pos = this.previousSyncObject.NavigateActivator.CloneProject(buffer, out temp_state);
                    if (temp_state != DomainAttribute.None)
                    {
                        return false;
                    }
                    int generation = (int)ServerOptions.FindContext(buffer, 0, temp_pos);
                    temp_pos = this.previousSyncObject.NavigateActivator.CloneProject(buffer, out temp_state);
                    // The entry type is the first byte of the third token in the shared buffer,
                    // read before the next token overwrites it; the token state is not checked.
                    char type = (char)buffer[0];

                    //This is special strange case, but sample files exists, when object entry '0' has not equivalent in xref table: 
                    // 0000000000 00002 f
                    // 0000000004 65535 f
                    // 0000099769 00000 n
                    // pages is '2', but '0 2' used in reference, rather than just object number - use this workaround
                    if (offset == 0 && generation == 65535 && type == 'f' && i == 1)
                    {
                        // Setting i to 0 moves this entry to slot 0. The loop then continues at 1,
                        // so the remaining entries land one slot lower and one more entry than the
                        // count is read.
                        i = 0;
                    }

                    // An existing slot is kept, so a newer section loaded earlier wins over this
                    // one.
                    if (managerHandle[i] == null)
                    {
                        // pos is 0 on the first attempt and the header offset on the retry,
                        // shifting offsets to match.
                        managerHandle[i] = new PdfXrefEntry(offset + pos, generation, type);
                    }
                }
            }

            temp_pos = this.previousSyncObject.NavigateActivator.CloneProject(buffer, out temp_state);
            // The keyword after the entries must be reported as DomainAttribute.versionDisposed,
            // followed by a dictionary start reported as DomainAttribute.fontInstance.
            if (temp_state != DomainAttribute.versionDisposed)
            {
                return false; //unexpected data
            }

            //read trailer dictionary
            temp_pos = this.previousSyncObject.NavigateActivator.CloneProject(buffer, out temp_state);
            if (temp_state != DomainAttribute.fontInstance)
            {
                return false; //unexpected data
            }

            // The trailer dictionary is parsed from the current position and converted with
            // JoinView before it is stored.
            PdfCosDictionary trailer = this.previousSyncObject.FindContext(buffer, 0, 0);
            if (trailer == null)
            {
                return false;
            }

            PdfCosStream stmtrailer = trailer.JoinView();
            uriPosition.Add(stmtrailer);

            return true;
        }

        //get all xref tables as single xref map, xref are in stream
        internal bool TestDisk(byte[] buffer, int pos)
        {
            // Reads an xref stream object at the current position and stores it as this section's
            // trailer. It grows the table to the declared size and to fit the stream's own number,
            // then decodes the entries. An object that is not a stream returns false without
            // adding a trailer.
            bool result = false;

            PdfCosStream streamObj = this.previousSyncObject.CloneProject(buffer, true, "") as PdfCosStream;

            if (streamObj != null)
            {
                uriPosition.Add(streamObj); //xref stream dictionary serves as trailer

                //determine xref table size from '/Size'
                int length = streamObj.UncheckEmulator(PathFactory.BatchBuildEditor(25971), 0);
                OrderForm(length); //make array large enough

                //determine object number of xref stream itself - may be required later
                if (streamObj.SplitOutline >= managerHandle.Length)
                {
                    // Grown so the xref stream's own number has a slot; for example, a stream
                    // numbered 40 in a table of size 30 grows it to 41.
                    OrderForm(streamObj.SplitOutline + 1);
                }

                //parse xref stream
                result = SelectPath(streamObj, length, pos);
            }
            return result;
        }

        /// <summary>
        /// Reads three field widths from the array under the key from BatchBuildEditor(13143).
        /// Entries are decoded either as one run from 0 to a_xref_table_size, or as the
        /// first-number and count pairs in the array under BatchBuildEditor(452792). With several
        /// pairs, only the last run's result is returned; a missing width array returns false.
        /// </summary>
        internal bool SelectPath(PdfCosStream stream, int a_xref_table_size, int a_pos)
        {
            bool result = false;
            PdfCosArray fmtab = stream[PathFactory.BatchBuildEditor(13143)] as PdfCosArray;
            if (fmtab != null)
            {
                //get xref stream entry description in number of bytes
                int fmcol0 = fmtab.RegisterAction(0);
                int fmcol1 = fmtab.RegisterAction(1);
                int fmcol2 = fmtab.RegisterAction(2);
                // The decoded data is read sequentially across all runs, so the runs are consumed
                // in the order the pairs list them.
                PdfBlockStream decoded = stream.DecodedStream as PdfBlockStream;
                PdfCosArray index = stream[PathFactory.BatchBuildEditor(452792)] as PdfCosArray;
                if (index == null)
                {
                    result = UncheckEmulator(decoded, 0, a_xref_table_size, fmcol0, fmcol1, fmcol2, a_pos); //xref stream captures just one xref table
                }
                else //can be several xref tables, described by pairs of first object number and count in 'Index' array
                {
                    // Pairs are read two at a time: for pairs 0 5 20 3, the runs cover slots 0 to
                    // 4 and then 20 to 22.
                    for (int i = 0; i < index.Length; i += 2)
                    {
                        int startIndex = index.RegisterAction(i);
                        int length = index.RegisterAction(i + 1);
                        result = UncheckEmulator(decoded, startIndex, length, fmcol0, fmcol1, fmcol2, a_pos);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Decodes length entries starting at slot start_idx. Each entry is three big-endian fields
        /// of fmcol0, fmcol1 and fmcol2 bytes. Field 0 gives the type (2 compressed, 1
        /// uncompressed, 0 free, default 1 when its width is 0), field 1 the offset or containing
        /// stream number, and field 2 the generation or index. With widths 1 2 1, bytes 01 00 2A 00
        /// give an uncompressed entry at 42 + pos with generation 0, and bytes 02 00 05 03 give a
        /// compressed entry in stream 5.
        /// </summary>
        internal bool UncheckEmulator(PdfBlockStream decoded, int start_idx, int length, int fmcol0, int fmcol1, int fmcol2, int pos)
        {
            int i;
            int field0 = 0, field1 = 0, field2 = 0;
            // The loop stops at the end of the table, leaving any remaining bytes unread.
            for (int c = start_idx; c < start_idx + length && c < managerHandle.Length; c++)
            {
                field0 = field1 = field2 = 0;

                for (i = 0; i < fmcol0; i++) field0 = (field0 << 8) + decoded.ReadByte();
                for (i = 0; i < fmcol1; i++) field1 = (field1 << 8) + decoded.ReadByte();
                for (i = 0; i < fmcol2; i++) field2 = (field2 << 8) + decoded.ReadByte();

                // The bytes for a negative slot are still consumed, so the next entry stays
                // aligned.
                if (c < 0)
                {
                    continue; //entry outside of the xref table
                }

                // Only empty slots are filled, so entries already set by a newer section are kept.
                if (managerHandle[c] == null)
                {
                    //create xref table entry
                    int e = (fmcol0 != 0) ? (int)field0 : 1; //if field 0 is missing, default value 1 is assumed
                    char type;
                    switch (e)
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
                    long f1 = (fmcol1 != 0) ? field1 : 0; //if field 1 is missing, default value 0 is assumed
                    if (type == 'n')
                    {
                        // Only uncompressed offsets are shifted by pos; field 1 of a compressed
                        // entry is an object number and stays as it is.
                        f1 += pos; //plus initial header offset if exists correction
                    }
                    int f2 = (fmcol2 != 0) ? (int)field2 : 0; //if field 2 is missing, default value 0 is assumed

                    managerHandle[c] = new PdfXrefEntry(f1, f2, type);
                }
            }
            return true;
        }

        //return cached PDF object or get it from inner PDF structures if not yet fetched
        internal PdfCosObject CopyServer(PdfCosIndirectReference a_ref, PdfSecurityHandler a_crypto_filter, bool a_crypt_strings = true, string a_empty_string = "")
        {
            // Returns the object for a reference from the table's cache, parsing it on first use.
            // Uncompressed entries are parsed at their offset. Compressed ones load their object
            // stream through a recursive call, unpack it with ExtractAction, and wrap a dictionary
            // result in a container that carries its object number. Free entries give the null
            // object. Numbers at or below 0, beyond the table, or in empty slots return null, and
            // each result is cached in its entry.
            PdfCosObject result = null;

            Dictionary<int, PdfCosStream> alwaysLoadedStreams = new Dictionary<int, PdfCosStream>();//some streams are always loaded for internal needs = contents, extract them afterwards

            long refNum = a_ref.ObjectNumber;
            if (refNum <= 0)
            {
                return null; //invalid reference number, prevents infinite loop
            }

            if (refNum < managerHandle.Length) //an xref table entry exists for referenced object
            {
                PdfXrefEntry xre = managerHandle[refNum];
                if (xre != null)
                {
                    //Have entry in Xref table.
                    result = xre.ReferencedObject; //maybe already fetched
                    PdfCosStream stm = result as PdfCosStream;

                    // A cached stream flagged RebuildQueue is parsed again when a_crypt_strings is
                    // set; otherwise the cached object is returned.
                    bool strmOpenLater = (stm != null && stm.RebuildQueue) & a_crypt_strings;

                    if (result == null || strmOpenLater)
                    {
                        switch (xre.Type)
                        {
                            case 'n': //non-compressed PDF object
                                long objOffset = this.optionsCache.Seek(xre.Offset, SeekOrigin.Begin);

                                result = this.previousSyncObject.CloneProject(fontInstance, a_crypt_strings, a_empty_string);

                                PdfCosStream streamObject = result as PdfCosStream;
                                // A freshly parsed stream with a data offset but no data is queued
                                // for CloseAssembly, but only when a_crypt_strings is set.
                                if (streamObject != null && streamObject.DisconnectControl > 0 && streamObject.InternalStream == null && a_crypt_strings)
                                {
                                    alwaysLoadedStreams[(int)refNum] = streamObject; //it is internally created stream, fetch it
                                }
                                break;

                            case 'o':   //PDF object, which stored in ObjectStream object (PdfStream)
                                PdfCosIndirectReference objRef = new PdfCosIndirectReference((int)xre.Offset, 0); //generation number SHOULD be 0 in object streams
                                PdfCosStream objStream = this.CopyServer(objRef, a_crypto_filter) as PdfCosStream; //stream object containing discussed object can also be reloaded (recursively)
                                if (objStream != null)
                                {
                                    // ExtractAction caches every object of this stream whose entry
                                    // points at it, including refNum, so the result is then read
                                    // back from the slot.
                                    ExtractAction(objStream, (int)refNum);

                                    result = this.managerHandle[refNum].ReferencedObject;
                                    PdfCosDictionary resultDict = result as PdfCosDictionary;
                                    if (resultDict != null)
                                    {
                                        // Dictionaries from object streams are wrapped so they
                                        // carry their object number as SplitOutline and
                                        // OriginalObjectNumber, the form that ViewAddin and
                                        // JoinPartition expect.
                                        PdfCosDictionaryContainer resultDictContainer = new PdfCosDictionaryContainer(resultDict);
                                        resultDictContainer.SplitOutline = refNum;
                                        resultDictContainer.OriginalObjectNumber = refNum;
                                        managerHandle[refNum].ReferencedObject = resultDictContainer;
                                        result = resultDictContainer;
                                    }

                                }
                                break;

                            case 'f': //free xref table entry
                                result = PdfCosNull.HideTreeNode;
                                break;
                        }

                        // The cache is written even when parsing gave null, and a null entry is
                        // parsed again on the next call.
                        xre.ReferencedObject = result; //cache PDF object
                    }
                }
            }

            // Queued streams are read after the cache write, so the CopyServer call CloseAssembly
            // makes for an indirect Length sees this object already cached.
            if (alwaysLoadedStreams.Count > 0)
            {
                CloseAssembly(alwaysLoadedStreams);
            }

            return result;
        }

        //PDF object, which stored in ObjectStream object (PdfStream)
        private void ExtractAction(PdfCosStream a_object_stream, int a_object_number)
        {
            //get number of objects and offset of first object number
            int objectsNumber = a_object_stream.UncheckEmulator(PathFactory.BatchBuildEditor(16077), 0);
            // Unpacks an object stream. It reads the object count and first-object offset under
            // the keys from BatchBuildEditor(16077) and (452033), then parses that many number and
            // offset pairs from the start of the decoded data. Each object is then parsed at first
            // plus its offset. A parsed object is cached only in an entry of type 'o' whose Offset
            // is this stream's SplitOutline, so objects superseded by newer sections are not
            // overwritten.
            int firstObjectOffset = a_object_stream.UncheckEmulator(PathFactory.BatchBuildEditor(452033), 0);

            PdfBlockStream decoded = a_object_stream.DecodedStream as PdfBlockStream;

            //every object needs at least one byte of header data in the decoded stream
            if (objectsNumber < 0)
            {
                objectsNumber = 0;
            }
            else if (objectsNumber > decoded.Length)
            {
                // A count of 1000 with 600 decoded bytes is cut to 600.
                objectsNumber = (int)decoded.Length;
            }

            int[] objectNumbers = new int[objectsNumber];
            int[] objectOffsets = new int[objectsNumber];

            ProjectToken se = new ProjectToken(decoded);

            DomainAttribute temp_state = DomainAttribute.handlerID;

            for (int i = 0; i < objectsNumber; i++)
            {
                // A pair whose token is not reported as DomainAttribute.None leaves that number or
                // offset at 0, and a number of 0 then throws below.
                int start = se.NavigateActivator.CloneProject(fontInstance, out temp_state);
                if (temp_state == DomainAttribute.None)
                {
                    objectNumbers[i] = (int)ServerOptions.FindContext(fontInstance, 0, start);
                }
                start = se.NavigateActivator.CloneProject(fontInstance, out temp_state);
                if (temp_state == DomainAttribute.None)
                {
                    objectOffsets[i] = (int)ServerOptions.FindContext(fontInstance, 0, start);
                }
            }

            for (int i = 0; i < objectsNumber; i++)
            {
                // Object numbers must lie between 1 and the table size minus one; anything else
                // throws PdfInvalidDataException naming the number and the limit.
                if(objectNumbers[i] < 1 || objectNumbers[i] >= this.managerHandle.Length)
                    throw new PdfInvalidDataException(String.Format(PathFactory.BatchBuildEditor(485185),objectNumbers[i], this.managerHandle.Length-1));

                // Offsets in the pairs are relative to the first-object offset: with first 40 and
                // offset 12, the object is parsed at byte 52 of the decoded data.
                decoded.Seek(firstObjectOffset + objectOffsets[i], SeekOrigin.Begin);
                PdfCosObject result = se.ListDevice(fontInstance, objectNumbers[i]);
                // Objects that have no table entry are parsed but discarded.
                if(this.managerHandle[objectNumbers[i]] == null)
                    continue;
                if(this.managerHandle[objectNumbers[i]].Type == 'o')
                    if(this.managerHandle[objectNumbers[i]].Offset == a_object_stream.SplitOutline)
                        this.managerHandle[objectNumbers[i]].ReferencedObject = result;
            }


        }

        /// <summary>
        /// Resolves every reference held inside every cached dictionary, container and array, in
        /// place, replacing those that do not resolve with the null object. It then does the same
        /// for pages that were not stored as objects of their own. Objects loaded during the sweep
        /// may land in later slots and are swept in turn; earlier slots are not revisited.
        /// </summary>
        internal void ShowRegistry()
        {
            int i;
            PdfCosObjectType t;
            for (i = 0; i < managerHandle.Length; i++)
            {
                if (managerHandle[i] != null)
                {
                    if (managerHandle[i].ReferencedObject != null)
                    {
                        t = managerHandle[i].ReferencedObject.Type;
                        switch (t)
                        {
                            case PdfCosObjectType.Dictionary:
                            case PdfCosObjectType.Cos:
                                this.JoinDialog(managerHandle[i].ReferencedObject as PdfCosDictionary);
                                break;
                            case PdfCosObjectType.Array:
                                this.CopyGroup(managerHandle[i].ReferencedObject as PdfCosArray);
                                break;
                        }
                    }
                }
            }

            int maxPages = activeName.Count;
            for (i = 0; i < maxPages; i++)
            {
                if (activeName[i].OriginalObjectNumber == 0) //page not stored as separate object in original document
                {
                    this.JoinDialog(activeName[i]);
                }
            }
        }

        /// <summary>
        /// Replaces each indirect value with its resolved object, or with the null object when it
        /// does not resolve, and recurses into direct dictionaries and arrays. Resolved objects are
        /// not descended into here; ShowRegistry reaches them through their own table slots.
        /// </summary>
        private void JoinDialog(PdfCosDictionary a_dictionary)
        {
            string[] keys = a_dictionary.Keys;

            foreach (string key in keys)
            {
                switch (a_dictionary[key].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        PdfCosObject c = this.CopyServer(a_dictionary[key] as PdfCosIndirectReference, lineCache, true, "");
                        if (c == null)
                        {
                            c = PdfCosNull.HideTreeNode;
                        }
                        a_dictionary[key] = c;
                        break;
                    case PdfCosObjectType.Dictionary:
                        JoinDialog(a_dictionary[key] as PdfCosDictionary);
                        break;
                    case PdfCosObjectType.Array:
                        this.CopyGroup(a_dictionary[key] as PdfCosArray);
                        break;
                }
            }
        }

        /// <summary>
        /// Array counterpart of JoinDialog, with the same replacement and recursion rules.
        /// </summary>
        private void CopyGroup(PdfCosArray array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                switch (array[i].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        PdfCosObject c = this.CopyServer(array[i] as PdfCosIndirectReference, lineCache, true, "");
                        if (c == null)
                        {
                            c = PdfCosNull.HideTreeNode;
                        }

                        array[i] = c;
                        break;
                    case PdfCosObjectType.Dictionary:
                        JoinDialog(array[i] as PdfCosDictionary);
                        break;
                    case PdfCosObjectType.Array:
                        this.CopyGroup(array[i] as PdfCosArray);
                        break;
                }
            }
        }

        /// <summary>
        /// Position of identifier in optionsEnabled, or -1 when it is absent.
        /// </summary>
        internal int JoinView(long identifier)
        {
            return optionsEnabled.IndexOf(identifier);
        }

        //get page dictionary by page index (zero-based) or kid dictionary
        internal PdfCosDictionary SplitOutline(int index)
        {
            // Finds the page at a zero-based index by walking the tree from the catalog's Pages
            // entry, which must already be a dictionary. Throws ArgumentOutOfRangeException
            // outside 0 to addressAvailable minus one, and returns null when the walk does not
            // reach the index.
            if (index < 0 || index >= addressAvailable)
            {
                throw new ArgumentOutOfRangeException(PathFactory.BatchBuildEditor(485164));
            }

            PdfCosDictionary root = this.handlerID[PdfNames.Pages] as PdfCosDictionary;

            int tempIndex = 0;

            return SplitOutline(root, index, ref tempIndex); //recursively search for required page and return it
        }

        /// <summary>
        /// Returns node when it is a leaf (its type value equals the string from
        /// BatchBuildEditor(454054), or it has no Kids) and the running counter page_index equals
        /// index. A node whose Count range covers index is searched through its kids; any other
        /// node has its Count added to the counter. With root Count 5 over A (Count 3) and B (Count
        /// 2), index 4 skips A, bringing the counter to 3, then skips B's first leaf (counter 4)
        /// and returns the second.
        /// </summary>
        private PdfCosDictionary SplitOutline(PdfCosDictionary node, int index, ref int page_index)
        {
            //process only leaf node (page) or all children
            if ((node.ExtractAction(PathFactory.BatchBuildEditor(23912), "") == PathFactory.BatchBuildEditor(454054) || node[PdfNames.Kids] == null) && index == page_index)
            {
                //search for leaf (page) node
                return node; //this is resulting page
            }

            //check whether the required page lies within the pages counted by this node
            int count = node.UncheckEmulator(PathFactory.BatchBuildEditor(13932), 1);
            // Count defaults to 1, so a leaf without one counts as a single page.
            if (index >= page_index && index < (page_index + count)) //number of pages in branch is greater, than left offset
            {
                PdfCosArray kidsArray = node[PdfNames.Kids] as PdfCosArray;
                if (kidsArray == null)
                {
                    PdfCosIndirectReference kidsReference = node[PdfNames.Kids] as PdfCosIndirectReference;
                    if (kidsReference != null)
                    {
                        kidsArray = this.CopyServer(kidsReference, lineCache, true, "") as PdfCosArray;
                    }
                }

                if (kidsArray == null)
                {
                    return null; //something wrong
                }

                PdfCosDictionary kid = null;

                for (int i = 0; i < kidsArray.Length; i++)
                {
                    kid = kidsArray[i] as PdfCosDictionary;

                    if (kid == null)
                    {
                        PdfCosIndirectReference kidRef = kidsArray[i] as PdfCosIndirectReference;
                        if (kidRef != null)
                        {
                            kid = this.CopyServer(kidRef, lineCache, true, "") as PdfCosDictionary;
                        }
                    }

                    kid = SplitOutline(kid, index, ref page_index);

                    if (kid != null)
                    {
                        return kid;
                    }
                }
            }
            else
            {
                // The whole branch is skipped by adding its Count to the running counter.
                page_index = page_index + count; //number of pages in 'left' branch - skip it
            }
            return null;
        }

        /// <summary>
        /// Resolves the references reachable from a_object in place, walking iteratively with an
        /// explicit stack. Dictionaries, arrays and values flagged FormatDirectory are pushed for
        /// walking, and every visited dictionary and array ends with FreeAspect cleared.
        /// a_remove_detached_streams is passed to CopyServer as its a_crypt_strings flag.
        /// </summary>
        private void DeletePage(PdfCosObject a_object, bool a_detach, bool a_remove_detached_streams)
        {
            Stack<PdfCosObject> s = new Stack<PdfCosObject>();
            s.Push(a_object);
            bool frFlag = false;
            while (s.Count > 0)
            {
                PdfCosObject o = s.Pop();

                switch (o.Type)
                {
                    case PdfCosObjectType.Dictionary:
                    case PdfCosObjectType.Cos:
                        // With a_detach, a container popped here gets SplitOutline 0 and has its
                        // container FreeAspect set.
                        if (o.Type == PdfCosObjectType.Cos && a_detach)
                        {
                            (o as PdfCosDictionaryContainer).SplitOutline = 0; //detach document structure
                            (o as PdfCosDictionaryContainer).FreeAspect = true; //signal to save this object by force 
                        }

                        PdfCosDictionary dictO = o as PdfCosDictionary;

                        string[] Keys = dictO.Keys;

                        for (int i = 0; i < Keys.Length; i++)
                        {
                            o = dictO[Keys[i]];
                            PdfCosObjectType ot = o.Type;

                            // frFlag starts from the raw value's FormatDirectory and is read again
                            // from the resolved object below.
                            frFlag = o.FormatDirectory;

                            if (ot == PdfCosObjectType.IndirectReference) //resolve second level reference
                            {
                                o = this.CopyServer(o as PdfCosIndirectReference, lineCache, a_remove_detached_streams, "");

                                if (o != null)
                                {
                                    // The original reference is kept so page and page-tree
                                    // containers can be put back as references.
                                    PdfCosObject temp = dictO[Keys[i]]; //save for case when this is reference to page or page tree object
                                    ot = o.Type;
                                    dictO[Keys[i]] = o;//save resolved reference - second level reference is not allowed by PDF standart

                                    if (o.Type == PdfCosObjectType.Cos)
                                    {
                                        PdfCosDictionaryContainer container = o as PdfCosDictionaryContainer;
                                        ot = PdfCosObjectType.Dictionary;
                                        string ObjType = (container as PdfCosDictionary).ExtractAction(PathFactory.BatchBuildEditor(23912), "");

                                        // A container whose type equals either string from
                                        // BatchBuildEditor is put back as its reference and is not
                                        // walked. Other containers are walked as dictionaries.
                                        if (ObjType == PathFactory.BatchBuildEditor(454054) || ObjType == PathFactory.BatchBuildEditor(454107))
                                        {
                                            ot = PdfCosObjectType.IndirectReference; //Page or PageTree always convert to indirect reference
                                            dictO[Keys[i]] = temp;
                                        }
                                    }

                                    frFlag = o.FormatDirectory;
                                }
                            }

                            // Anything flagged FormatDirectory is pushed even when it is neither a
                            // dictionary nor an array.
                            if (ot == PdfCosObjectType.Array || ot == PdfCosObjectType.Dictionary || frFlag)
                            {
                                s.Push(o);
                            }
                        }


                        dictO.FreeAspect = false; //no need to resave this dictionary because its references not modified
                        break;
                    case PdfCosObjectType.Array:
                        PdfCosArray arrayO = o as PdfCosArray;

                        for (int i = 0; i < arrayO.Length; i++)
                        {
                            o = arrayO[i];
                            PdfCosObjectType ot = o.Type;

                            if (ot == PdfCosObjectType.IndirectReference) //resolve second level reference
                            {
                                // Array elements are resolved the same way, except that only a
                                // container whose type equals the first of the two strings stays a
                                // reference; results that are not containers always replace their
                                // reference.
                                o = this.CopyServer(o as PdfCosIndirectReference, lineCache, a_remove_detached_streams, "");
                                if (o != null)
                                {
                                    if (o.Type == PdfCosObjectType.Cos)
                                    {
                                        if ((o as PdfCosDictionary).ExtractAction(PathFactory.BatchBuildEditor(23912), "") != PathFactory.BatchBuildEditor(454054))
                                                {
                                                    //page references stay indirect
                                                    arrayO[i] = o; //save resolved reference - second level reference is not allowed by PDF standart

                                                    ot = PdfCosObjectType.Dictionary;
                                                }
                                    } else
                                    {
                                        ot = o.Type; //save resolved reference - second level reference is not allowed by PDF standart
                                        arrayO[i] = o;
                                    }
                                }
                            }

                            if (ot == PdfCosObjectType.Array || ot == PdfCosObjectType.Dictionary)
                            {
                                // An array that contains itself is not pushed onto the stack
                                // again.
                                if (o != arrayO)
                            {
                                s.Push(o);
                            }
                        }
                    }

                        arrayO.FreeAspect = false; //no need to resave this array because its references not modified
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the table and trailers by scanning every token from a_pos. At each object start
        /// (DomainAttribute.colorHandle) it records the two numbers before it and the offset of the
        /// first, and the object's dictionary is read to skip its stream data. Each xref stream or
        /// trailer dictionary becomes a new trailer inserted at index 0. The table is then grown to
        /// the largest number plus one, the recorded objects entered as uncompressed, the xref
        /// streams fill remaining slots, and slot 0 is set free.
        /// </summary>
        internal bool SaveIcon(long a_pos) //rebuild cross-reference table by scanning objects in the file
        {
            this.optionsCache.Position = a_pos;

            long filePos = this.optionsCache.Position;

            //get document starting position
            int bytesRead = this.optionsCache.Read(fontInstance, 0, 1024);
            // The first 1024 bytes are read only to find the header, and the position is restored
            // before scanning.
            this.optionsCache.Position = filePos;

            byte[] magicStartMarker = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2D }; //'%PDF-'

            //it is required to skip possible garbage (white spaces, etc.)
            int markerIndex = DatabaseCollection.BatchBuildEditor(fontInstance, 0, magicStartMarker);
            if (markerIndex >= 0)
            {
                // When the marker is found, scanning starts past it and past the three bytes
                // OpenAddin also reads after it.
                this.optionsCache.Position = filePos + markerIndex + magicStartMarker.Length + 3;
            }

            // These keep the latest value seen for each entry, so a later trailer that lacks an
            // entry takes the earlier value in its copy.
            PdfCosObject encryptReference = null; //for original Encrypt entry in trailer stream
            PdfCosObject idReference = null; //for original ID entry in trailer stream
            PdfCosObject rootReference = null; //for original Root entry in trailer stream
            PdfCosObject infoReference = null; //for original Info entry in trailer stream
            PdfCosObject prevReference = null; //for original Prev entry in trailer stream
            #region Read cross-reference entries

            long xrefTableOffset = 0;
            long xrefEntryLength = 0;
            long maxObjectNumber = 0;
            long xrefEntryGenerationNumber = 0;

            long xrefGenerationNumberOffset = 0, xrefMaximumObjectNumber = 0;


            // Each element is object number, generation and start offset for one object found.
            List<long[]> multicols = new List<long[]>();//representation of xref table in memory

            int temp_pos = 0;
            DomainAttribute temp_state;

            do
            {
                xrefTableOffset = this.optionsCache.Position;
                temp_pos = previousSyncObject.NavigateActivator.CloneProject(fontInstance, out temp_state);
                // Numbers are kept in a two-deep window. The previous number's value and offset
                // move to xrefEntryLength and xrefGenerationNumberOffset, and the current one goes
                // to xrefEntryGenerationNumber and xrefMaximumObjectNumber. For an object header
                // whose first number 12 is read from position 500 and second number 0 from 503,
                // the object start records 12, 0, 500.
                if (temp_state == DomainAttribute.None)
                {
                    xrefGenerationNumberOffset = xrefMaximumObjectNumber;
                    xrefEntryLength = xrefEntryGenerationNumber;
                    xrefMaximumObjectNumber = xrefTableOffset;
                    xrefEntryGenerationNumber = (int)ServerOptions.FindContext(fontInstance, 0, temp_pos);
                }

                if (temp_state == DomainAttribute.colorHandle) //object start
                {
                    long[] a = new long[] { xrefEntryLength, xrefEntryGenerationNumber, xrefGenerationNumberOffset };

                    multicols.Add(a);

                    if (xrefEntryLength > maxObjectNumber)
                    {
                        maxObjectNumber = xrefEntryLength; //save the biggest object number for the trailer (/Size key)
                    }

                    // CloneIcon reads the object's dictionary and moves past its stream data,
                    // updating encryptReference and idReference for xref streams.
                    PdfCosDictionary objectDict = CloneIcon(ref encryptReference, ref idReference);

                    if (objectDict != null)
                    {
                        //xref stream dictionary becomes a trailer
                        if (objectDict.GetKeyValueAsString(PdfNames.Type, "") == PathFactory.BatchBuildEditor(456816))
                        {
                            if ((objectDict[PdfNames.Encrypt] != null))
                                encryptReference = objectDict[PdfNames.Encrypt];

                            if ((objectDict[PdfNames.ID] != null))
                                idReference = objectDict[PdfNames.ID];

                            if ((objectDict[PdfNames.Root] != null))
                                rootReference = objectDict[PdfNames.Root];

                            if ((objectDict[PdfNames.Info] != null))
                                infoReference = objectDict[PdfNames.Info];

                            if ((objectDict[PdfNames.Prev] != null))
                                prevReference = objectDict[PdfNames.Prev];

                            // The new trailer copies the xref stream's dictionary and data and
                            // sets Size to the largest object number seen so far plus one. It also
                            // takes the remembered Root, Encrypt, Info, Prev and ID values.
                            PdfCosStream streamToAdd = new PdfCosStream(objectDict.OrderForm);
                            streamToAdd[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);
                            PdfCosStream objectStream = objectDict as PdfCosStream;
                            if (objectStream != null)
                            {
                                streamToAdd.InternalStream = objectStream.InternalStream;
                            }
                            streamToAdd[PdfNames.Root] = rootReference;
                            streamToAdd[PdfNames.Encrypt] = encryptReference;
                            streamToAdd[PdfNames.Info] = infoReference;
                            streamToAdd[PdfNames.Prev] = prevReference;

                            streamToAdd[PdfNames.ID] = idReference;

                            uriPosition.Insert(0, streamToAdd); //insert as first trailer entry
                        }
                    }
                }

                if (temp_state == DomainAttribute.fontInstance) //traditional trailer dictionary, collect important entries
                {
                    // A trailer dictionary is parsed straight from the current position, its
                    // entries are remembered, and a plain trailer is built from them in the same
                    // way.
                    PdfCosDictionary objectDict = this.previousSyncObject.FindContext(fontInstance, 0L, 0);

                    if ((objectDict[PdfNames.Encrypt] != null))
                        encryptReference = objectDict[PdfNames.Encrypt];

                    if ((objectDict[PdfNames.ID] != null))
                        idReference = objectDict[PdfNames.ID];

                    if ((objectDict[PdfNames.Root] != null))
                        rootReference = objectDict[PdfNames.Root];

                    if ((objectDict[PdfNames.Info] != null))
                        infoReference = objectDict[PdfNames.Info];

                    if ((objectDict[PdfNames.Prev] != null))
                        prevReference = objectDict[PdfNames.Prev];

                    PdfCosDictionary streamToAdd = new PdfCosDictionary();
                    streamToAdd[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);
                    streamToAdd[PdfNames.Root] = rootReference;
                    streamToAdd[PdfNames.Encrypt] = encryptReference;
                    streamToAdd[PdfNames.Info] = infoReference;
                    streamToAdd[PdfNames.Prev] = prevReference;
                    streamToAdd[PdfNames.ID] = idReference;
                    uriPosition.Insert(0, streamToAdd);
                }

                // One byte is consumed, so the scan always moves forward.
                if (temp_state == DomainAttribute.addressAvailable)
                {
                    int c = this.optionsCache.ReadByte();
                }
            }
            while (temp_state != DomainAttribute.optionsEnabled);
            #endregion

            #region cross-reference table expanding
            // Size is the largest object number found plus one, so every recorded object has a
            // slot.
            OrderForm(maxObjectNumber + 1);

            //insert found objects to new xref
            for (int i = 0; i < multicols.Count; ++i)
            {
                long[] a = multicols[i];
                xrefEntryLength = (int)a[0];
                xrefEntryGenerationNumber = (int)a[1];
                xrefGenerationNumberOffset = (int)a[2];
                // Objects are entered in file order, so a number that appears twice ends with its
                // last occurrence, as after an incremental update.
                managerHandle[xrefEntryLength] = new PdfXrefEntry(xrefGenerationNumberOffset, (int)xrefEntryGenerationNumber, 'n');
            }
            #endregion

            //parse xref streams of collected trailers
            for (int i = 0; i < uriPosition.Count; ++i)
            {
                // Xref streams are decoded with pos 0. They fill only the slots still empty after
                // the scan, which is how compressed objects get their entries.
                PdfCosStream trailer = uriPosition[i] as PdfCosStream;
                if (trailer != null)
                {
                    int length = trailer.UncheckEmulator(PathFactory.BatchBuildEditor(25971), 0);
                    SelectPath(trailer, length, 0);
                }
            }

            //add entry for zero object
            managerHandle[0] = new PdfXrefEntry(0, 65536, 'f');//by force

            return true;
        }

        //reads object following 'obj' keyword and returns its dictionary, collects encryption and id entries of xref streams
        private PdfCosDictionary CloneIcon(ref PdfCosObject encrypt, ref PdfCosObject id)
        {
            // Reads what follows an object header: a dictionary if one is present, and for a
            // stream it skips the data so scanning resumes after it. For the xref stream type it
            // records Encrypt and ID through the ref parameters and returns a stream holding the
            // raw data bytes. Other streams are skipped by their length when the end keyword
            // follows there, or otherwise by sliding a window until an end marker is found.
            // Returns null when no dictionary follows.
            DomainAttribute temp_state;

            long dataLength = 0;
            long streamPos = 0;
            PdfCosDictionary trailerDictionary = null;
            string trailerType = null;
            int temp_pos = this.previousSyncObject.NavigateActivator.CloneProject(fontInstance, out temp_state);
            if (temp_state == DomainAttribute.fontInstance)
            {
                trailerDictionary = this.previousSyncObject.FindContext(fontInstance, 0L, 0);
                if (trailerDictionary == null)
                {
                    // A dictionary start that cannot be parsed throws PdfInvalidDataException.
                    throw new PdfInvalidDataException(PathFactory.BatchBuildEditor(485256));
                }
                trailerType = trailerDictionary.ExtractAction(PathFactory.BatchBuildEditor(23912), "");

                if (trailerType == PathFactory.BatchBuildEditor(456816)) //xref stream files has no trailer dictionary, but require a trailer after all
                {
                    if (trailerDictionary[PdfNames.Encrypt] != null)
                        encrypt = trailerDictionary[PdfNames.Encrypt];

                    if (trailerDictionary[PdfNames.ID] != null)
                        id = trailerDictionary[PdfNames.ID];
                }

                string isLengthReference = trailerDictionary.ExtractAction(PathFactory.BatchBuildEditor(439), "");
                dataLength = trailerDictionary.UncheckEmulator(PathFactory.BatchBuildEditor(453087), 0);

                // A zero length whose Length entry is indirect, or whose value under
                // BatchBuildEditor(439) equals the string from BatchBuildEditor(12840), is raised
                // to 1. The stream branch below then still runs and searches for the end marker.
                if (dataLength == 0)
                {
                    if ((trailerDictionary[PdfNames.Length] is PdfCosIndirectReference)
                        ||
                        isLengthReference == PathFactory.BatchBuildEditor(12840))
                    {
                        dataLength++; //zero length stream, correct it later
                    }
                }
            }

            // The position before the next token is kept, so a number that starts the next object
            // can be given back.
            long pp = this.previousSyncObject.TestSymbol.Position;

            temp_pos = this.previousSyncObject.NavigateActivator.CloneProject(fontInstance, out temp_state);

            // A number right after the dictionary means no stream keyword follows, so the position
            // is restored and the dictionary returned.
            if (temp_state == DomainAttribute.None && trailerDictionary != null) //maybe it is empty xref stream
            {
                this.previousSyncObject.TestSymbol.Position = pp;
                return trailerDictionary;
            }

            // Tokens are skipped until the tokenizer reports namesPosition, uriPosition,
            // addressAvailable or optionsEnabled; only namesPosition leads on to stream data.
            while (temp_state != DomainAttribute.namesPosition && temp_state != DomainAttribute.uriPosition &&
                   temp_state != DomainAttribute.addressAvailable && temp_state != DomainAttribute.optionsEnabled)
            {
                temp_pos = this.previousSyncObject.NavigateActivator.CloneProject(fontInstance, out temp_state);
            }

            if (temp_state == DomainAttribute.namesPosition) //calculated stream offsets can be not absolutely correct
            {
                //find stream keyword ending, maybe any whitespace there
                int symbol = this.optionsCache.ReadByte();
                //if symbol is '\r' then next MUST be '\n', else '\r' belongs to stream keyword
                if (symbol == 0x0D)
                {
                    symbol = this.optionsCache.Peek();
                    if (symbol == 0x0A)
                    {
                        this.optionsCache.ReadByte();
                    }
                }

                // streamPos is where the data begins once the line end after the keyword has been
                // consumed.
                streamPos = optionsCache.Position;

                if (dataLength > 0)
                {
                    if (trailerType == PathFactory.BatchBuildEditor(456816))
                    {
                        // For an xref stream, exactly dataLength raw bytes are copied into a new
                        // stream object, leaving the position just after them.
                        PdfCosStream cs = new PdfCosStream(trailerDictionary.OrderForm);

                        byte[] data = new byte[dataLength];
                        int db = this.optionsCache.Read(data, 0, data.Length);

                        PdfBlockStream pdfData = new PdfBlockStream();
                        pdfData.Write(data, 0, data.Length);

                        cs.InternalStream = pdfData;
                        trailerDictionary = cs;
                    }
                    else
                    {
                        // For other streams, the declared length is tried first. If the token
                        // found there is not reported as DomainAttribute.messageList, the position
                        // is rewound to the data start and the search below runs.
                        this.optionsCache.Position = streamPos + dataLength;

                        temp_pos = this.previousSyncObject.NavigateActivator.CloneProject(fontInstance, out temp_state);
                        if (temp_state != DomainAttribute.messageList)
                        {
                            this.optionsCache.Position = streamPos;

                            //search for endstream or endobj keyword
                            byte[] endstream = new byte[] { 0x65, 0x6E, 0x64, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6D }; //endstream
                            byte[] endobj = new byte[] { 0x65, 0x6E, 0x64, 0x6F, 0x62, 0x6A };                      //endobj

                            // The window is slen bytes long, the length of endobj, so only the
                            // first six bytes of endstream are compared.
                            int slen = endobj.Length;

                            int read = this.optionsCache.Read(fontInstance, 0, slen);

                            while (!DatabaseCollection.ViewCondition(fontInstance, 0, endstream, 0, slen) && !(DatabaseCollection.ViewCondition(fontInstance, 0, endobj, 0, slen)))
                            {
                                // Each step shifts the window left by one byte and appends the
                                // next byte; reaching the end of the stream stops the search.
                                symbol = this.optionsCache.ReadByte();
                                if (symbol == -1)
                                {
                                    break;
                                }
                                for (int i = 0; i < slen - 1; i++)
                                {
                                    fontInstance[i] = fontInstance[i + 1];
                                }

                                fontInstance[slen - 1] = (byte)symbol;
                            }
                            dataLength = this.optionsCache.Position - streamPos - slen;
                        }
                    }
                }
            }
            return trailerDictionary;
        }

        //create document catalog from first trailer's Root entry
        internal void RebuildDrive()
        {
            // Sets the catalog after SaveIcon from the first trailer's Root, using the object
            // already cached in its entry without calling CopyServer. That entry must therefore be
            // loaded first, as BuildCondition and ExitDrive do for every entry. A trailer without
            // an indirect Root leaves handlerID unchanged.
            PdfCosIndirectReference rootReference = uriPosition[0][PdfNames.Root] as PdfCosIndirectReference; //search document catalog
            if (rootReference != null)
            {
                PdfXrefEntry xre = this.RegisterAction[rootReference.ObjectNumber];
                this.handlerID = new DialogScope(xre.ReferencedObject as PdfCosDictionary);
            }
        }


        #endregion
    }

}
