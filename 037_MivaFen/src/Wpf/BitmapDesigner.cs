/*
 * Reads a PDF stream into an in-memory object graph. It finds the version header and the last
 * cross-reference offset, then walks every cross-reference section, both tables and streams,
 * following back-links into one array indexed by object number. OpenPlugin then resolves indirect
 * references lazily and caches each parsed object in its table entry. ExtractPath must set the
 * catalog before the catalog-based loaders run, and FreeMemory must replace the page-tree root
 * reference before TestCommand, DeleteAssembly, AddToolbar or EnableClient. For damaged files,
 * TogglePane rebuilds the table by scanning for object headers, and RepairBrokenStreams
 * re-measures streams whose declared length does not fit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Core.Exceptions;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Holds all parse state for one document. Every method shares the input stream, the parser,
    /// the single large read buffer and the xref table, so calls on one instance are not
    /// independent: resolving an object moves the stream position and fills table caches that later
    /// calls read.
    /// </summary>
    internal class BitmapDesigner
    {
        #region Fields

        /// <summary>
        /// Wraps the caller's stream. The parser reads from it, and many methods seek it directly
        /// just before calling the parser, so its position only has a meaning right after such a
        /// seek.
        /// </summary>
        ActionHelper inputStream;  //document stream
        /// <summary>
        /// Parses tokens and objects from inputStream. DetachDomain hands it the security handler
        /// through ChangeGroup, so parses after that point use the handler.
        /// </summary>
        MenuEventArgs parser;  //parser
        /// <summary>
        /// Every load starts with a VectorProvider here. DetachDomain or ExitLine replace it with a
        /// PdfStandardSecurityHandler when the first trailer holds the entry they look up.
        /// RepairBrokenStreams skips ShowComponent while this is still a VectorProvider.
        /// </summary>
        PdfSecurityHandler securityHandler; //document security handler
        /// <summary>
        /// Holds the three bytes that follow the header tag, set by JoinDatabase. It stays null
        /// when no tag is found in the first 1024 bytes.
        /// </summary>
        string pdfVersion;   //pdf file version
        /// <summary>
        /// Holds the number after the last startxref keyword in the final 4096 bytes, or -1 when
        /// the keyword is not there; any value of 0 or less makes ResolveAction fail.
        /// </summary>
        long startXref;  // start xref index
        /// <summary>
        /// xrefTypeKnown latches on the first section DisableCondition parses. So usesXrefStream
        /// describes only the section at startXref, not the older sections reached through
        /// back-links.
        /// </summary>
        bool xrefTypeKnown;  //indicates that the type of the first cross-reference section is known.
        bool usesXrefStream;  //indicates that the first cross-reference section is a stream
        /// <summary>
        /// Stores trailers in parse order: index 0 is the section at startXref, which is the
        /// newest, and later indexes come from back-linked sections. TogglePane instead inserts at
        /// 0, so its last merged trailer ends up at index 0. Every document-level lookup in this
        /// class reads trailers[0].
        /// </summary>
        List<PdfCosDictionary> trailers; //trailer dictionaries
        /// <summary>
        /// Wraps the root dictionary. ExtractPath also stores it in the xref table, so references
        /// to the root resolve to this same instance.
        /// </summary>
        ComponentAttribute catalog;   //catalog dictionary
        PdfCosDictionary ocProperties;  // optional content properties dictionary
        PdfCosDictionary acroForm;  //interactive form dictionary
        PdfCosDictionaryContainer documentInfo;  // document information dictionary
        /// <summary>
        /// Indexed by object number, and a null slot means there is no entry. Each entry's
        /// ReferencedObject is the cache that OpenPlugin checks first. The table only grows, and
        /// the section parsers fill only null slots, so entries from newer sections, which are read
        /// first, are never overwritten.
        /// </summary>
        PdfXrefEntry[] xrefTable;  //document xref table
        /// <summary>
        /// ListDevice appends to pageDictionaries and pageObjectNumbers together, so the same index
        /// names the same page in both lists; ProcessDrive relies on this to turn an object number
        /// into a page index.
        /// </summary>
        List<PdfCosDictionaryContainer> pageDictionaries;  //parsed page dictionaries
        List<long> pageObjectNumbers;  //parsed page dictionaries id's
        /// <summary>
        /// FreeMemory sets this from the page-tree root, with 0 when the value is absent. Every
        /// index check in EnableClient, ReplaceAssistant and DeleteAssembly compares against it, so
        /// they throw for any index until FreeMemory or HideControl has set it.
        /// </summary>
        int pageCount;  //page tree page count
        /// <summary>
        /// A 5 MB token buffer shared by every parse in this class, including nested OpenPlugin
        /// calls. A token stays valid only until the next parse overwrites it, which is why each
        /// number is converted right after its ExitView call.
        /// </summary>
        byte[] readBuffer = new byte[bufferSize]; //reusable buffer		
        /// <summary>
        /// Guards DisableXmlFile against back-link cycles: an offset seen a second time makes that
        /// call return false instead of recursing forever. The set is never cleared, so loading
        /// again on the same instance would reject offsets already read.
        /// </summary>
        HashSet<long> visitedXrefOffsets = new HashSet<long>();  //offsets of the processed cross-reference sections
        /// <summary>
        /// Creates new instance of the document reader.
        /// </summary>
        /// <param name="stream">Document stream.</param>
        internal BitmapDesigner(Stream stream)
        {
            // The parser is built over the wrapper rather than the raw stream, so a seek done
            // through inputStream sets where the parser reads next.
            this.inputStream = new ActionHelper(stream);
            this.parser = new MenuEventArgs(this.inputStream);
            this.trailers = new List<PdfCosDictionary>();
            this.pageDictionaries = new List<PdfCosDictionaryContainer>();
            this.pageObjectNumbers = new List<long>();
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Sets up the security handler from the first trailer, and throws PdfInvalidDataException
        /// when no trailer exists. The dictionary is read under a fresh VectorProvider, because the
        /// real handler is built from that dictionary and cannot exist before it. The entry may sit
        /// in the trailer directly or behind a reference. When neither form is present,
        /// securityHandler stays a VectorProvider and the parser's ChangeGroup is left as it was.
        /// </summary>
        internal void DetachDomain(string password)
        {
            if (this.trailers.Count == 0)
                throw new PdfInvalidDataException(AssemblyDesigner.ViewDomain(449507));

            PdfCosDictionary trailer = null;

            this.securityHandler = new VectorProvider();

            PdfCosIndirectReference encryptReference = this.trailers[0][AssemblyDesigner.ViewDomain(449600)] as PdfCosIndirectReference;

            if (encryptReference != null)
            {
                // resolveObject is true, so references inside the dictionary are followed while it
                // is parsed.
                trailer = this.OpenPlugin(encryptReference, this.securityHandler, resolveObject: true) as PdfCosDictionary;
            }
            else
            {
                trailer = this.trailers[0][AssemblyDesigner.ViewDomain(449600)] as PdfCosDictionary;
            }

            // When a dictionary was found, CloneTemplate first replaces its nested references with
            // their objects, without marking containers direct, so the handler is built from
            // direct values.
            if (trailer != null)
            {

                //resolve encrypt dictionary					
                this.CloneTemplate(trailer, false, true);

                byte[] documentId = null;

                // The identifier array is used only when it has at least two elements. In that
                // case the bytes of its first element become documentId; otherwise documentId is
                // passed on as null.
                PdfCosArray idArray = this.trailers[0][AssemblyDesigner.ViewDomain(26031)] as PdfCosArray;

                if (idArray != null)
                {
                    if (idArray.Length > 1)
                    {
                        documentId = (idArray[0] as PdfCosString).BinaryValue;
                    }
                }

                // Builds the handler from the dictionary, the identifier and the password.
                // Assigning it to the parser afterwards makes every later parse through this
                // parser use it.
                this.securityHandler = PdfStandardSecurityHandler.SaveLine(trailer, documentId, password);

                this.parser.ChangeGroup = this.securityHandler;
            }
        }
        /// <summary>
        /// Checks a password against the encryption data. It replaces securityHandler but never
        /// assigns the parser's ChangeGroup. Unlike DetachDomain, it only acts when the entry is a
        /// reference, and it returns true when there is none. It needs trailers[0]; an empty list
        /// makes the indexer throw.
        /// </summary>
        internal bool ExitLine(string password, int validationMode)
        {

            bool isValid = true;

            this.securityHandler = new VectorProvider();

            PdfCosIndirectReference encryptReference = this.trailers[0][AssemblyDesigner.ViewDomain(449600)] as PdfCosIndirectReference;

            if (encryptReference != null)
            {
                PdfCosDictionaryContainer trailerDictionary = this.OpenPlugin(encryptReference, this.securityHandler, resolveObject: true) as PdfCosDictionaryContainer;

                if (trailerDictionary != null)
                {

                    //resolve encrypt dictionary
                    this.CloneTemplate(trailerDictionary, false, true);

                    byte[] documentId = null;

                    PdfCosArray idArray = this.trailers[0][AssemblyDesigner.ViewDomain(26031)] as PdfCosArray;

                    if (idArray != null)
                    {
                        if (idArray.Length > 1)
                        {
                            documentId = (idArray[0] as PdfCosString).BinaryValue;
                        }
                    }

                    byte[] keyData1, keyData2, keyData3, keyData4, keyData5;

                    this.securityHandler = PdfStandardSecurityHandler.ReduceDevice(trailerDictionary, documentId, password, out keyData1, out keyData2, out keyData3, out keyData4, out keyData5);

                    // Mode 1 checks the first two key buffers with SelectStub and mode 2 with
                    // ResolveStream. Any other mode leaves isValid true, so an unknown mode always
                    // reports success.
                    switch (validationMode)
                    {
                        case 1:
                            isValid = (this.securityHandler as PdfStandardSecurityHandler).SelectStub(keyData1, keyData2);
                            break;
                        case 2:
                            isValid = (this.securityHandler as PdfStandardSecurityHandler).ResolveStream(keyData1, keyData2);
                            break;
                    }
                }

            }

            return isValid;

        }

        /// <summary>
        /// Loads document catalog.
        /// </summary>		

        internal void ExtractPath()
        {

            // Loads the root object named by trailers[0]. A missing reference, or an object that
            // is not a PdfCosDictionaryContainer, throws PdfInvalidDataException. The current
            // securityHandler is used, so on encrypted files DetachDomain must already have run.
            PdfCosIndirectReference catalogReference = this.trailers[0][PdfNames.Root] as PdfCosIndirectReference;

            if (catalogReference == null)
            {
                throw new PdfInvalidDataException(AssemblyDesigner.ViewDomain(449617));
            }

            PdfCosDictionaryContainer catalogDictionary = this.OpenPlugin(catalogReference, this.securityHandler) as PdfCosDictionaryContainer;

            if (catalogDictionary == null)
            {
                throw new PdfInvalidDataException(AssemblyDesigner.ViewDomain(449694));
            }

            // The wrapper takes the object number as both ResolveAction and OriginalObjectNumber,
            // and keeps the file offset that OpenPlugin recorded when it parsed the dictionary.
            this.catalog = new ComponentAttribute(catalogDictionary);
            this.catalog.ResolveAction = catalogDictionary.ResolveAction;
            this.catalog.OriginalObjectNumber = catalogDictionary.ResolveAction;
            this.catalog.FileOffset = catalogDictionary.FileOffset;

            // Writing the wrapper into the xref slot means later OpenPlugin lookups of the root
            // find this instance in the cache, so edits made through catalog and through
            // references reach the same object.
            this.xrefTable[catalogDictionary.ResolveAction].ReferencedObject = this.catalog;
        }

        /// <summary>
        /// Loads the optional content properties from the catalog, then resolves, one level each,
        /// its default configuration and that configuration's ON, OFF and Locked arrays, writing
        /// each resolved value back in place of its reference. A missing or wrongly typed entry
        /// simply stops that branch. A properties dictionary reached through a reference is kept in
        /// ocProperties but is not written back into the catalog.
        /// </summary>
        internal void SortBuilder()
        {

            this.ocProperties = this.catalog[PdfNames.OCProperties] as PdfCosDictionary;

            if (this.ocProperties == null)
            {
                PdfCosIndirectReference properties = this.catalog[PdfNames.OCProperties] as PdfCosIndirectReference;
                if (properties != null)
                {
                    this.ocProperties = this.OpenPlugin(properties, this.securityHandler) as PdfCosDictionary;
                }
            }

            if (this.ocProperties != null)
            {
                PdfCosDictionary defaultOCConfig = this.ocProperties[PdfNames.D] as PdfCosDictionary;

                if (defaultOCConfig == null)
                {
                    PdfCosIndirectReference default_oc_config_ref = this.ocProperties[PdfNames.D] as PdfCosIndirectReference;

                    if (default_oc_config_ref != null)
                    {
                        defaultOCConfig = this.OpenPlugin(default_oc_config_ref, this.securityHandler) as PdfCosDictionary;
                        if (defaultOCConfig != null)
                        {
                            // Once the resolved configuration is written back, later readers of
                            // ocProperties see a direct dictionary, and a repeated call takes the
                            // first branch without parsing again.
                            this.ocProperties[PdfNames.D] = defaultOCConfig;
                        }
                    }
                }

                if (defaultOCConfig != null)
                {
                    PdfCosArray defaultOnArray = defaultOCConfig[PdfNames.ON] as PdfCosArray;
                    if (defaultOnArray == null)
                    {
                        PdfCosIndirectReference defaultOnArray_ref = defaultOCConfig[PdfNames.ON] as PdfCosIndirectReference;
                        if (defaultOnArray_ref != null)
                        {
                            defaultOnArray = this.OpenPlugin(defaultOnArray_ref, this.securityHandler) as PdfCosArray;
                            if (defaultOnArray != null)
                            {
                                defaultOCConfig[PdfNames.ON] = defaultOnArray;
                            }
                        }
                    }

                    PdfCosArray defaultOffArray = defaultOCConfig[PdfNames.OFF] as PdfCosArray;
                    if (defaultOffArray == null)
                    {
                        PdfCosIndirectReference default_off_array_ref = defaultOCConfig[PdfNames.OFF] as PdfCosIndirectReference;
                        if (default_off_array_ref != null)
                        {
                            defaultOffArray = this.OpenPlugin(default_off_array_ref, this.securityHandler) as PdfCosArray;
                            if (defaultOffArray != null)
                            {
                                defaultOCConfig[PdfNames.OFF] = defaultOffArray;
                            }
                        }
                    }

                    PdfCosArray lockedArray = defaultOCConfig[PdfNames.Locked] as PdfCosArray;
                    if (lockedArray == null)
                    {
                        PdfCosIndirectReference lockedArrayRef = defaultOCConfig[PdfNames.Locked] as PdfCosIndirectReference;
                        if (lockedArrayRef != null)
                        {
                            lockedArray = this.OpenPlugin(lockedArrayRef, this.securityHandler) as PdfCosArray;
                            if (lockedArray != null)
                            {
                                defaultOCConfig[PdfNames.Locked] = lockedArray;
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Loads the interactive form dictionary, then its default resources, then their font
        /// dictionary, replacing references with resolved objects along the way. Only the font
        /// dictionary is expanded in full by CloneTemplate, which resolves the references inside it
        /// without marking containers direct. Other resource categories are left as they are. As in
        /// SortBuilder, a form dictionary reached through a reference is not stored back into the
        /// catalog.
        /// </summary>
        internal void ShowLine()
        {

            this.acroForm = this.catalog[PdfNames.AcroForm] as PdfCosDictionary;

            if (this.acroForm == null)
            {
                PdfCosIndirectReference acroFormRef = this.catalog[PdfNames.AcroForm] as PdfCosIndirectReference;
                if (acroFormRef != null)
                {
                    this.acroForm = this.OpenPlugin(acroFormRef, this.securityHandler) as PdfCosDictionary;
                }
            }

            if (this.acroForm != null)
            {
                PdfCosDictionary defaultResources = this.acroForm[PdfNames.DR] as PdfCosDictionary;

                if (defaultResources == null)
                {
                    PdfCosIndirectReference default_resources_ref = this.acroForm[PdfNames.DR] as PdfCosIndirectReference;

                    if (default_resources_ref != null)
                    {
                        defaultResources = this.OpenPlugin(default_resources_ref, this.securityHandler) as PdfCosDictionary;
                        if (defaultResources != null)
                        {
                            this.acroForm[PdfNames.DR] = defaultResources;
                        }
                    }
                }

                if (defaultResources != null)
                {
                    PdfCosDictionary defaultFonts = defaultResources[PdfNames.Font] as PdfCosDictionary;

                    if (defaultFonts == null)
                    {
                        PdfCosIndirectReference default_fonts_ref = defaultResources[PdfNames.Font] as PdfCosIndirectReference;

                        if (default_fonts_ref != null)
                        {
                            defaultFonts = this.OpenPlugin(default_fonts_ref, this.securityHandler) as PdfCosDictionary;
                            if (defaultFonts != null)
                            {
                                defaultResources[PdfNames.Font] = defaultFonts;
                            }
                        }
                    }

                    if (defaultFonts != null)
                    {
                        this.CloneTemplate(defaultFonts, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// The information dictionary is loaded only when trailers[0] holds it as a reference. A
        /// direct dictionary there leaves documentInfo null, and so does an object that is not a
        /// PdfCosDictionaryContainer.
        /// </summary>
        internal void ReplaceProcess()
        {
            PdfCosIndirectReference info = this.trailers[0][PdfNames.Info] as PdfCosIndirectReference;

            if (info != null)
            {
                this.documentInfo = this.OpenPlugin(info, this.securityHandler) as PdfCosDictionaryContainer;
            }
        }
        /// <summary>
        /// Builds the ordered page list. The page-tree root is read as a dictionary, so FreeMemory
        /// must already have replaced the catalog's reference; otherwise a null root reaches
        /// ExpandPageTree. ExpandPageTree can append pages itself, so the list is cleared before
        /// ListDevice walks the tree again and appends every leaf in order. pageObjectNumbers is
        /// not cleared here.
        /// </summary>
        internal void TestCommand()
        {
            PdfCosDictionary pageTreeRoot = this.catalog[PdfNames.Pages] as PdfCosDictionary;
            this.ExpandPageTree(pageTreeRoot);
            this.pageDictionaries.Clear();
            this.ListDevice(pageTreeRoot);
        }

        /// <summary>
        /// Resolves the page-tree root and installs it in the catalog as a
        /// PdfCosDictionaryContainer. It throws PdfInvalidDataException unless the root is a
        /// reference to a Dictionary- or Cos-typed object. A plain dictionary is wrapped and given
        /// the reference's object number. A Cos-typed object is taken as already being a container.
        /// Returns the root after setting pageCount.
        /// </summary>
        internal PdfCosDictionary FreeMemory()
        {
            PdfCosIndirectReference pageTreeRootReference = this.catalog[PdfNames.Pages] as PdfCosIndirectReference;

            if (pageTreeRootReference == null)
            {
                throw new PdfInvalidDataException(AssemblyDesigner.ViewDomain(449765));
            }

            PdfCosDictionaryContainer pageTreeRootDictionary = null;
            PdfCosObject pageTreeRoot_obj = this.OpenPlugin(pageTreeRootReference, this.securityHandler);

            if (pageTreeRoot_obj == null || (pageTreeRoot_obj.Type != PdfCosObjectType.Dictionary && pageTreeRoot_obj.Type != PdfCosObjectType.Cos))
            {
                throw new PdfInvalidDataException(AssemblyDesigner.ViewDomain(449852));
            }

            if (pageTreeRoot_obj.Type == PdfCosObjectType.Dictionary)
            {
                pageTreeRootDictionary = new PdfCosDictionaryContainer(pageTreeRoot_obj as PdfCosDictionary);
                pageTreeRootDictionary.ResolveAction = pageTreeRootReference.ObjectNumber;
                pageTreeRootDictionary.OriginalObjectNumber = pageTreeRootReference.ObjectNumber;
            }
            else
            {
                pageTreeRootDictionary = pageTreeRoot_obj as PdfCosDictionaryContainer;
            }

            // Later page-tree code depends on this replacement: TestCommand, ShowDomain,
            // DeleteAssembly and AddToolbar read this entry as a dictionary and would get null
            // while it is still a reference.
            this.catalog[PdfNames.Pages] = pageTreeRootDictionary;

            if (pageTreeRootDictionary[PdfNames.Count] != null)
            {
                // An indirect count is resolved and stored directly before pageCount is read.
                // pageCount defaults to 0, so a root without that value puts every page index out
                // of range.
                if (pageTreeRootDictionary[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
                {
                    PdfCosObject countObj = this.OpenPlugin(pageTreeRootDictionary[PdfNames.Count] as PdfCosIndirectReference, this.securityHandler);
                    pageTreeRootDictionary[PdfNames.Count] = countObj;
                }
            }

            this.pageCount = pageTreeRootDictionary.OpenPlugin(AssemblyDesigner.ViewDomain(634), 0);

            return pageTreeRootDictionary;
        }

        /// <summary>
        /// Resolves /kids array.
        /// </summary>
        /// <param name="node">Pages dictionary to resolve kids to.</param>

        private void ExpandPageTree(PdfCosDictionary node)
        {

            // Expands the tree below node and sets each resolved kid's Parent to its direct parent
            // dictionary. A marker key is stored on entry and removed at the end. While node is on
            // the recursion path, a cyclic Kids chain meets the marker and returns instead of
            // recursing forever. Removing the marker lets later walks such as ListDevice visit the
            // node again.
            if (node[AssemblyDesigner.ViewDomain(449925)] != null)
            {
                return; //current dictionary is already processed.
            }

            node[AssemblyDesigner.ViewDomain(449925)] = PdfCosNull.RebuildResource;

            PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;

            if (kids == null)
            {
                PdfCosIndirectReference ref_kids = node[PdfNames.Kids] as PdfCosIndirectReference;
                if (ref_kids != null)
                {
                    kids = this.OpenPlugin(ref_kids, this.securityHandler) as PdfCosArray;
                }
            }

            //calculate number of node kids.
            int countNode = node.OpenPlugin(AssemblyDesigner.ViewDomain(634), 0);

            // Kids are handled according to whether their number equals the node's count. When the
            // two differ, as in an intermediate node with count 10 and two kids, each indirect kid
            // is resolved, stored direct and expanded recursively. When they match, as in count 3
            // with three kids, only direct dictionaries are taken: each is wrapped if needed and
            // appended to pageDictionaries without recursion, and entries still held as references
            // are skipped.
            if (kids != null)
            {
                if (kids.Length != countNode)
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosIndirectReference kidRef = kids[i] as PdfCosIndirectReference;

                        if (kidRef != null)
                        {
                            PdfCosDictionary kid = this.OpenPlugin(kidRef, this.securityHandler) as PdfCosDictionary;
                            if (kid != null)
                            {
                                //resolve kid's parent.
                                kid[PdfNames.Parent] = node;

                                // The resolved kid replaces its reference in Kids, and its Parent
                                // is now a direct dictionary. The ancestor walks in
                                // UpdateReference, UpdateRotate and MergeResources follow such
                                // direct Parent links.
                                kids[i] = kid;



                                this.ExpandPageTree(kid);
                            }
                        }
                    }

                    kids.SaveLine = false;
                }
                else
                {
                    //Kids array entries are all direct objects. Most probably this is result of repair operation,
                    //expand subtree dictionaries.


                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosDictionary kid = kids[i] as PdfCosDictionary;

                        if (kid != null)
                        {
                            //Set parent dictionary for this kid.
                            kid[PdfNames.Parent] = node;

                            PdfCosDictionaryContainer kid_container = kid as PdfCosDictionaryContainer;

                            if (kid_container == null)
                            {
                                kid_container = new PdfCosDictionaryContainer(kid);
                            }

                            this.pageDictionaries.Add(kid_container);
                        }
                    }
                }
            }

            // Removes the marker. The only early return happens before the marker is set, so every
            // path that sets it reaches this line.
            node.CloneSymbol(AssemblyDesigner.ViewDomain(449925));

            node.SaveLine = false;
        }
        /// <summary>
        /// Walks the tree depth-first and appends each leaf, meaning a node without resolvable
        /// Kids, to pageDictionaries, and its original object number to pageObjectNumbers, so pages
        /// are listed in document order. Kids and an indirect Parent are resolved in place. Kid
        /// entries that do not resolve to a dictionary are removed. The same marker key as in
        /// ExpandPageTree stops re-entry on a cyclic tree.
        /// </summary>
        internal void ListDevice(PdfCosDictionary node)
        {
            if (node[AssemblyDesigner.ViewDomain(449925)] != null)
            {
                return; //current node(branch) has already been processed
            }

            bool isChanged = false;
            //change indicating variable to true if nodes (array element dictionaries) are changed.
            node[AssemblyDesigner.ViewDomain(449925)] = PdfCosNull.RebuildResource; //mark to indicate that dictionary has already been processed
            PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;

            if (kids == null)
            {
                PdfCosIndirectReference kids_ref = node[PdfNames.Kids] as PdfCosIndirectReference;

                if (kids_ref != null)
                {
                    kids = this.OpenPlugin(kids_ref, this.securityHandler) as PdfCosArray;
                }
            }

            PdfCosIndirectReference parent_ref = node[PdfNames.Parent] as PdfCosIndirectReference;
            if (parent_ref != null)
            {
                // The Parent reference is replaced by the resolved object, so later ancestor walks
                // can follow a direct dictionary.
                node[PdfNames.Parent] = this.OpenPlugin(parent_ref, this.securityHandler);
            }

            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary kid = kids[i] as PdfCosDictionary;

                    if (kid == null)
                    {
                        //Kids array entry may be direct or indirect reference.
                        PdfCosIndirectReference kidRef = kids[i] as PdfCosIndirectReference;

                        if (kidRef != null)
                        {
                            kid = this.OpenPlugin(kidRef, this.securityHandler) as PdfCosDictionary;
                        }
                    }

                    if (kid != null)
                    {
                        // The resolved kid is written back before recursing, so afterwards the
                        // Kids array holds direct dictionaries.
                        kids[i] = kid;
                        ListDevice(kid);
                    }
                    else
                    {
                        //Null entry in Kids array, probably this entry is not set properly.
                        //Remove entry from array.
                        kids.RemoveAt(i);

                        //Recalculate pages count for this branch of tree.
                        PdfCosDictionary currentDictionary = node;

                        // After a bad kid is removed, this node's count and every ancestor's count
                        // drop by one. The walk follows Parent links and resolves references, and
                        // leaves counts that are already 0 unchanged. For example, a node with
                        // count 5 under a root with count 12 ends with 4 and 11. The walk stops at
                        // the first Parent that is missing or not a dictionary.
                        while (currentDictionary != null)
                        {
                            int countValue = currentDictionary.OpenPlugin(PdfNames.Count, 0);
                            if (countValue != 0)
                            {
                                countValue--;
                                currentDictionary[PdfNames.Count] = new PdfCosNumber(countValue);
                            }

                            PdfCosDictionary parentDictionary = currentDictionary[PdfNames.Parent] as PdfCosDictionary;
                            if (parentDictionary == null)
                            {
                                PdfCosIndirectReference parent_ref_current = currentDictionary[PdfNames.Parent] as PdfCosIndirectReference;
                                if (parent_ref_current != null)
                                {
                                    parentDictionary = this.OpenPlugin(parent_ref_current, this.securityHandler) as PdfCosDictionary;
                                }
                            }

                            currentDictionary = parentDictionary;
                        }

                        // Steps back so the loop examines the element that RemoveAt moved into
                        // slot i.
                        i--;
                    }
                }

                kids.SaveLine = false;
            }
            else
            {
                // A leaf is always listed as a PdfCosDictionaryContainer. When node was a plain
                // dictionary, a new container is made. If the parent is a container whose Kids
                // array holds node, the container is swapped into that slot. Only that swap sets
                // isChanged, so node's SaveLine ends true only when the parent's array was edited.
                PdfCosDictionaryContainer nodeContainer = node as PdfCosDictionaryContainer;

                if (nodeContainer == null)
                {
                    nodeContainer = new PdfCosDictionaryContainer(node);

                    //change data in parent entry of node(branch) parent array
                    PdfCosDictionaryContainer branchParentDictionary = nodeContainer[PdfNames.Parent] as PdfCosDictionaryContainer;

                    if (branchParentDictionary != null)
                    {
                        PdfCosArray branchParentArray = branchParentDictionary[PdfNames.Kids] as PdfCosArray;
                        if (branchParentArray != null)
                        {
                            int valueIndex = branchParentArray.IndexOf(node);
                            if (valueIndex != -1)
                            {
                                branchParentArray[valueIndex] = nodeContainer;
                                // The container is made while the marker is on node, so the marker
                                // is removed from the container here, as well as from node below.
                                nodeContainer.CloneSymbol(AssemblyDesigner.ViewDomain(449925));
                                isChanged = true;
                            }
                        }
                    }
                }

                // Both lists are appended together, so pageDictionaries[k] and
                // pageObjectNumbers[k] describe the same page. A container made here without a
                // swap is still the one that gets listed.
                this.pageDictionaries.Add(nodeContainer);

                if (nodeContainer != null)
                {
                    this.pageObjectNumbers.Add(nodeContainer.OriginalObjectNumber);
                }
            }

            node.CloneSymbol(AssemblyDesigner.ViewDomain(449925));
            node.SaveLine = isChanged;
        }

        /// <summary>
        /// Collects object numbers of the page dictionaries.
        /// </summary>		

        internal void ShowDomain()
        {
            // Starts from the catalog's page-tree root, which must already be a dictionary (see
            // FreeMemory).
            PdfCosDictionary pageTreeRoot = this.catalog[PdfNames.Pages] as PdfCosDictionary;
            this.CollectPageObjectNumbers(pageTreeRoot);

        }

        /// <summary>
        /// Collects object numbers of the page dictionaries below the node.
        /// </summary>
        /// <param name="node">Page tree node.</param>

        private void CollectPageObjectNumbers(PdfCosDictionary node)
        {
            // Marks node as ExpandPageTree does, resolves Kids in place, and passes each resolved
            // kid to ListDevice, which appends both the page container and its number. This method
            // appends a number itself only when node has no Kids, reading it from node as a
            // container.
            if (node[AssemblyDesigner.ViewDomain(449925)] != null)
            {
                return; //current dictionary is already processed.
            }

            node[AssemblyDesigner.ViewDomain(449925)] = PdfCosNull.RebuildResource;

            PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;

            if (kids == null)
            {
                PdfCosIndirectReference ref_kids = node[PdfNames.Kids] as PdfCosIndirectReference;
                if (ref_kids != null)
                {
                    kids = this.OpenPlugin(ref_kids, this.securityHandler) as PdfCosArray;
                }
            }

            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary kid = kids[i] as PdfCosDictionary;

                    if (kid == null)
                    {
                        PdfCosIndirectReference kidRef = kids[i] as PdfCosIndirectReference;

                        if (kidRef != null)
                        {
                            kid = this.OpenPlugin(kidRef, this.securityHandler) as PdfCosDictionary;
                        }
                    }

                    if (kid != null)
                    {
                        kids[i] = kid;
                        ListDevice(kid);
                    }
                }

                kids.SaveLine = false;
            }
            else
            {
                this.pageObjectNumbers.Add((node as PdfCosDictionaryContainer).OriginalObjectNumber);
            }

            node.CloneSymbol(AssemblyDesigner.ViewDomain(449925));

            node.SaveLine = false;
        }

        /// <summary>
        /// Resolves objects within xref entries.
        /// </summary>

        internal void JoinToolbox()
        {

            // Resolves every xref entry that has no cached object yet. In-body entries are parsed
            // at their offset. A stream whose data offset is known but whose data is not loaded
            // has its bytes read using an indirect length. Object-stream entries are filled by
            // parsing their containing stream, free entries get the shared null object, and null
            // slots are skipped.
            for (int i = 0; i < this.xrefTable.Length; i++)
            {
                //Ignore missing entries and entries that are already resolved.
                if (this.xrefTable[i] != null && this.xrefTable[i].ReferencedObject == null)
                {
                    switch (this.xrefTable[i].Type)
                    {
                        //Entry represents objects within document body. Parse the referenced object.
                        case 'n':
                            // Each entry seeks first, because resolutions earlier in this loop may
                            // have moved the shared stream.
                            long gs = this.inputStream.Seek(this.xrefTable[i].Offset, SeekOrigin.Begin);
                            this.xrefTable[i].ReferencedObject = this.parser.ExitView(this.readBuffer, true, string.Empty);

                            //Process object streams.
                            PdfCosStream objectStream = this.xrefTable[i].ReferencedObject as PdfCosStream;

                            // A stream's bytes are read here only when it has a positive data
                            // offset, no loaded data and an indirect length; a stream with a
                            // direct length is not read by this loop.
                            if (objectStream == null)
                            {
                                continue;
                            }
                            if (objectStream.ListDomain <= 0)
                            {
                                continue;
                            }

                            if (objectStream.InternalStream != null)
                            {
                                continue;
                            }

                            PdfCosIndirectReference lengthRef = objectStream[PdfNames.Length] as PdfCosIndirectReference;
                            if (lengthRef == null)
                            {
                                continue;
                            }

                            PdfCosNumber lengthObj = this.OpenPlugin(lengthRef, this.securityHandler) as PdfCosNumber;

                            // When the length reference does not resolve to a number, the length
                            // is estimated from Width and Height at three bytes per pixel, so 100
                            // by 50 gives 15000. Missing dimensions default to 0, which gives
                            // length 0.
                            if (lengthObj == null)
                            {
                                //some corrupted files does not contain stream length for page content streams.
                                //for alternative produce estimated conten length with the fallowing code. 

                                int w = objectStream.OpenPlugin(PdfNames.Width, 0);

                                int h = objectStream.OpenPlugin(PdfNames.Height, 0);

                                lengthObj = new PdfCosNumber(w * h * 3);
                            }

                            // This seek comes after the length lookup because OpenPlugin may parse
                            // other objects and move the stream away from the data.
                            long gs1 = this.inputStream.Seek(objectStream.ListDomain, SeekOrigin.Begin);
                            // The length is truncated to int. SelectGroup reads that many bytes,
                            // receiving the stream's object and generation numbers and the current
                            // handler.
                            int length = (int)lengthObj.Value;

                            objectStream.InternalStream = this.parser.SelectGroup(length, (int)objectStream.ResolveAction, (int)objectStream.SequenceNumber, this.securityHandler, this.readBuffer);

                            continue;
                        //Entry represents object stored within object stream.
                        case 'o':
                            //Resolve stream content.							
                            PdfCosIndirectReference objectStreamRef = new PdfCosIndirectReference((int)this.xrefTable[i].Offset, 0);
                            // For an object-stream entry, Offset holds the number of the
                            // containing stream, so a generation-0 reference to that number is
                            // resolved and its contents parsed. ParseObjectStream fills the cache
                            // of every entry that points at that stream, and the null check above
                            // then skips those entries when the loop reaches them.
                            PdfCosStream objStream = this.OpenPlugin(objectStreamRef, this.securityHandler) as PdfCosStream;

                            if (objStream == null)
                            {
                                continue;
                            }

                            //Process objects within stream.
                            this.ParseObjectStream(objStream, i);

                            continue;
                        //Entry represents free entry. Set it to null.
                        case 'f':
                            // A free entry caches the shared null object, so OpenPlugin and later
                            // passes treat it as resolved.
                            this.xrefTable[i].ReferencedObject = PdfCosNull.RebuildResource;
                            break;

                    }
                }
            }
        }

        /// <summary>
        /// Checks for broken streams and sets null to free entries.
        /// </summary>        
        internal void ExitProject()
        {
            // Resolves every unresolved entry as JoinToolbox does, with two differences. In-body
            // streams whose data is missing or empty are not read here; they are collected, keyed
            // by table index, and passed to RepairBrokenStreams at the end. For an object-stream
            // entry, the containing stream's data is loaded first when its length is an indirect
            // number, and its contents are parsed only once data is present.
            Dictionary<int, PdfCosStream> testForBrokenStreams = new Dictionary<int, PdfCosStream>();

            for (int i = 0; i < this.xrefTable.Length; i++)
            {
                if (this.xrefTable[i] != null)
                {
                    if (this.xrefTable[i].ReferencedObject == null)
                    {
                        switch (this.xrefTable[i].Type)
                        {
                            //Entry represents objects within document body. Parse the referenced object.
                            case 'n':
                                var gs = this.inputStream.Seek(this.xrefTable[i].Offset, SeekOrigin.Begin);
                                this.xrefTable[i].ReferencedObject = this.parser.ExitView(this.readBuffer, true, string.Empty);

                                //Process object streams.
                                PdfCosStream objectStream = this.xrefTable[i].ReferencedObject as PdfCosStream;

                                if (objectStream == null)
                                {
                                    continue;
                                }
                                if (objectStream.ListDomain <= 0)
                                {
                                    continue;
                                }

                                // A stream whose data was loaded and is not empty is accepted. A
                                // stream with null or zero-length data falls through and is
                                // recorded as broken.
                                if (objectStream.InternalStream != null)
                                {
                                    if (objectStream.InternalStream.Length != 0)
                                    {
                                        continue;
                                    }
                                }

                                testForBrokenStreams[i] = objectStream;

                                continue;
                            //Entry represents object stored within object stream.
                            case 'o':
                                //Resolve stream content.							
                                PdfCosIndirectReference objectStreamRef = new PdfCosIndirectReference((int)this.xrefTable[i].Offset, 0);
                                PdfCosStream objStream = this.OpenPlugin(objectStreamRef, this.securityHandler) as PdfCosStream;

                                if (objStream == null)
                                {
                                    continue;
                                }

                                if (objStream.InternalStream == null)
                                {
                                    PdfCosIndirectReference lengthRef = objStream[PdfNames.Length] as PdfCosIndirectReference;
                                    if (lengthRef != null)
                                    {
                                        PdfCosNumber lengthObj = this.OpenPlugin(lengthRef, this.securityHandler) as PdfCosNumber;

                                        if (lengthObj != null)
                                        {
                                            long streamPosition = this.inputStream.Seek(objStream.ListDomain, SeekOrigin.Begin);
                                            int length = (int)lengthObj.Value;

                                            objStream.InternalStream = this.parser.SelectGroup(length, (int)objStream.ResolveAction, (int)objStream.SequenceNumber, this.securityHandler, this.readBuffer);

                                            // Once the containing stream's data has been read, it
                                            // is taken off the broken list, keyed by its original
                                            // object number.
                                            testForBrokenStreams.Remove((int)objStream.OriginalObjectNumber);
                                        }
                                    }
                                }

                                if (objStream.InternalStream == null)
                                {
                                    continue;
                                }
                                //Process objects within stream.
                                this.ParseObjectStream(objStream, i);

                                continue;
                            //Entry represents free entry. Set it to null.
                            case 'f':
                                this.xrefTable[i].ReferencedObject = PdfCosNull.RebuildResource;
                                break;
                        }
                    }
                }
            }

            if (testForBrokenStreams.Count > 0)
            {

                this.RepairBrokenStreams(testForBrokenStreams);

            }
        }

        /// <summary>
        /// Resolve problems with streams, that are corrupted. 'length' entry exist, but actual stream data is not correct.
        /// </summary>
        /// <param name="brokenStreams">Broken streams by object number.</param>


        private void RepairBrokenStreams(Dictionary<int, PdfCosStream> brokenStreams)
        {
            // For each stream, measures the bytes from its data start to the next object's offset.
            // That distance is used when the declared length is missing, zero or well short of it.
            // Offsets come from the sorted table, so the next object is the first larger offset.
            // Past the last object, the end of the parser's ExtractIcon stream is used instead.
            long[] sortedOffsets = this.GetSortedOffsets();            

            foreach (var kvp in brokenStreams)
            {
                var objStream = kvp.Value;

                // Reads the stream's string under key 510, empty when absent. It is compared below
                // with a fixed value to decide whether a zero-length stream gets the raw read and
                // scan.
                var testobjectstreamtype = objStream.ListMemory(AssemblyDesigner.ViewDomain(510), string.Empty);

                //Get objectstream data length
                PdfCosNumber dataLength = null;
                // The length may be direct or a reference. If neither yields a number it counts as
                // 0, and the next-object distance then takes over.
                PdfCosIndirectReference lengthRef = objStream[PdfNames.Length] as PdfCosIndirectReference;
                if (lengthRef != null)
                {
                    dataLength = this.OpenPlugin(lengthRef, this.securityHandler) as PdfCosNumber;
                }
                else
                {
                    dataLength = objStream[PdfNames.Length] as PdfCosNumber;
                }

                if (dataLength == null)
                {
                    dataLength = new PdfCosNumber(0);
                }

                bool startStreamTag = false;
                var gs = this.inputStream.Seek(objStream.ListDomain, SeekOrigin.Begin);
                int length = (int)dataLength.Value;

                int _nextXRefoffset = 0;

                // The entry's own offset is found in the sorted array, and every equal offset is
                // stepped over, so a tie with another entry does not give a zero distance.
                // Example: sorted offsets 0, 0, 120, 480, 900, entry offset 480 and data start 520
                // give a next offset of 900 and a distance of 380.
                long highestobjectoffset = this.xrefTable[kvp.Key].Offset;

                int indexcurrentobjectoffset = Array.IndexOf(sortedOffsets, highestobjectoffset);

                //Find next object offset
                if (indexcurrentobjectoffset != -1)
                {
                    for (; indexcurrentobjectoffset < sortedOffsets.Length && sortedOffsets[indexcurrentobjectoffset] == highestobjectoffset; indexcurrentobjectoffset++) ;
                    if (indexcurrentobjectoffset == sortedOffsets.Length)
                    {
                        // When this entry has the highest offset, the distance runs to the end of
                        // the parser's ExtractIcon stream.
                        _nextXRefoffset = (int)(this.parser.ExtractIcon.Length - objStream.ListDomain);
                    }
                    else
                    {
                        _nextXRefoffset = (int)(sortedOffsets[indexcurrentobjectoffset] - objStream.ListDomain);
                    }


                    // A zero declared length takes the whole distance and sets startStreamTag,
                    // which feeds Conditions below.
                    if (length == 0)
                    {
                        length = _nextXRefoffset;
                        startStreamTag = true;
                    }
                }

                // Conditions starts true only for a zero declared length on a stream whose key-510
                // string differs from a fixed value. It also becomes true below when the distance
                // far exceeds the declared length.
                bool Conditions = (testobjectstreamtype != AssemblyDesigner.ViewDomain(13389) & startStreamTag);

                // A length of 0 or less after the distance step ends with an empty PdfBlockStream.
                // Otherwise the distance is first reduced by the length of a fixed closing-tag
                // string, so it measures up to where that tag would begin.
                if (length > 0)
                {
                    //remove closing tag length from the distance to the next object
                    _nextXRefoffset -= AssemblyDesigner.ViewDomain(449942).Length;

                    //next object is farther away than length value
                    if ((_nextXRefoffset > length + 8))
                    {
                        // A distance more than 8 bytes past the declared length replaces it. For
                        // example, a declared 100 with a distance of 4000 reads 4000 bytes, while
                        // a declared 100 with a distance of 105 keeps 100.
                        Conditions = true;
                        length = _nextXRefoffset;
                    }


                    // A distance of exactly zero gives an empty data stream instead of a read.
                    if (_nextXRefoffset != 0)
                    {
                        if (Conditions)
                        {
                            // The read uses a fresh VectorProvider, so the bytes are scanned for
                            // the closing keyword before securityHandler.ShowComponent is applied
                            // below.
                            objStream.InternalStream = this.parser.SelectGroup(length, (int)objStream.ResolveAction, (int)objStream.SequenceNumber, new VectorProvider(), this.readBuffer);

                            var _streamdata = new byte[] { 0x65, 0x6e, 0x64, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6d }; //endstream
                            var _checkstreamdata = new byte[_streamdata.Length];
                            if (objStream.InternalStream.Length > _streamdata.Length)
                            {
                                //Set Internal stream length to last occurrence of endstream keyword
                                //Search from end of buffer to see last pos of endstream.
                                long pos = objStream.InternalStream.Length - _streamdata.Length;
                                for (; pos > 0; pos--)
                                {
                                    objStream.InternalStream.Position = pos;
                                    objStream.InternalStream.Read(_checkstreamdata, 0, _checkstreamdata.Length);
                                    if (ProcessConverter.SearchTextFile(_streamdata, 0, _checkstreamdata, 0, _streamdata.Length))
                                    {
                                        break;
                                    }
                                }
                                // pos is where the last match starts, so SetLength(pos) drops the
                                // keyword and everything after it. The loop stops before position
                                // 0, so a match at the very start is never found. In that case,
                                // data of 21 bytes or less is emptied and longer data is kept
                                // whole. Data no longer than the keyword is emptied outright.
                                if (pos > 0)
                                {
                                    objStream.InternalStream.SetLength(pos);
                                }
                                else if (objStream.InternalStream.Length <= 21)
                                {
                                    objStream.InternalStream.SetLength(0);
                                }
                            }
                            else
                            {
                                objStream.InternalStream.SetLength(0);
                            }

                            // ShowComponent is applied only to non-empty data, and only when the
                            // document handler is not a VectorProvider; its result is cast to
                            // PdfStream.
                            if (objStream.InternalStream.Length > 0 && !((this.securityHandler) is VectorProvider))
                            {
                                objStream.InternalStream = this.securityHandler.ShowComponent(objStream.InternalStream, (int)objStream.ResolveAction, (int)objStream.SequenceNumber) as PdfStream;
                            }
                        }
                        else
                        {
                            // When neither condition holds, the declared length, possibly
                            // unchanged, is read normally with the document handler.
                            objStream.InternalStream = this.parser.SelectGroup(length, (int)objStream.ResolveAction, (int)objStream.SequenceNumber, this.securityHandler, this.readBuffer);
                        }
                    }
                    else
                    {
                        objStream.InternalStream = new PdfBlockStream();
                    }

                }
                else
                {
                    objStream.InternalStream = new PdfBlockStream();

                }

            }
        }

        /// <summary>
        /// Gets sorted offsets of the xref table entries.
        /// </summary>
        private long[] GetSortedOffsets()
        {
            // Slots without an entry leave 0, so the sorted array begins with those zeros. Entries
            // of every type contribute their Offset field, which for object-stream entries is a
            // stream number, not a byte position.
            long[] sortedOffsets = new long[xrefTable.Length];

            for (int i = 0; i < xrefTable.Length; i++)
            {
                if (xrefTable[i] != null)
                {
                    sortedOffsets[i] = xrefTable[i].Offset;
                }
            }
            Array.Sort(sortedOffsets);

            return sortedOffsets;
        }

        /// <summary>
        /// Finds the catalog entry called name. When the catalog lacks it, the Names dictionary is
        /// searched instead; a referenced Names dictionary is resolved and stored back in the
        /// catalog. The value found is resolved if it is a reference and written back into
        /// whichever dictionary held it. If it is a dictionary, container or array, CloneTemplate
        /// then expands it without marking containers direct.
        /// </summary>
        internal void ClearConnection(string name)
        {
            PdfCosDictionary containerDictionary = this.catalog;

            PdfCosObject templates = containerDictionary[name];

            //Some document contains indirect reference to Names, recover it, if it's indirect reference.
            if (templates == null)
            {
                PdfCosDictionary docTemplates = this.catalog[PdfNames.Names] as PdfCosDictionary;

                if (docTemplates == null)
                {
                    PdfCosIndirectReference ref_docTemplates = this.catalog[PdfNames.Names] as PdfCosIndirectReference;

                    if (ref_docTemplates != null)
                    {
                        docTemplates = this.OpenPlugin(ref_docTemplates, this.securityHandler) as PdfCosDictionary;

                        if (docTemplates != null)
                        {
                            this.catalog[PdfNames.Names] = docTemplates;
                        }
                    }
                }

                if (docTemplates != null)
                {
                    containerDictionary = docTemplates;
                    templates = containerDictionary[name];
                }
            }

            //recover object if referenced in pdf file.
            if (templates != null)
            {
                if (templates.Type == PdfCosObjectType.IndirectReference)
                {
                    templates = this.OpenPlugin(templates as PdfCosIndirectReference, this.securityHandler);
                }
            }

            //resolve container
            if (templates != null)
            {
                containerDictionary[name] = templates;

                if (templates.Type == PdfCosObjectType.Cos || templates.Type == PdfCosObjectType.Dictionary || templates.Type == PdfCosObjectType.Array)
                {
                    this.CloneTemplate(templates, false, true);
                }
            }
        }

        /// <summary>
        /// Runs ExpandPageTree on the page-tree root first, which requires FreeMemory to have
        /// replaced the reference. It then resolves the outline root and expands it with markDirect
        /// true, so every container popped during expansion gets ResolveAction 0 and SaveLine true.
        /// An outline root reached through a reference is not stored back in the catalog. Returns
        /// null when there is no outline root.
        /// </summary>
        internal PdfCosDictionary AddToolbar()
        {
            this.ExpandPageTree(this.catalog[PdfNames.Pages] as PdfCosDictionary);

            PdfCosDictionary outlines = this.catalog[PdfNames.Outlines] as PdfCosDictionary;

            if (outlines == null)
            {
                PdfCosIndirectReference outlinesRef = this.catalog[PdfNames.Outlines] as PdfCosIndirectReference;

                if (outlinesRef != null)
                {
                    outlines = this.OpenPlugin(outlinesRef, this.securityHandler) as PdfCosDictionary;
                }
            }

            if (outlines != null)
            {
                this.CloneTemplate(outlines, true, true);
            }

            return outlines;
        }

        /// <summary>
        /// Resolves the Names dictionary and stores it in the catalog, then resolves its JavaScript
        /// tree, writes it back and expands it with markDirect true. Any missing step ends the
        /// method silently.
        /// </summary>
        internal void EditRegistry()
        {
            PdfCosDictionary names = this.catalog[PdfNames.Names] as PdfCosDictionary;

            if (names == null)
            {
                PdfCosIndirectReference namesRef = this.catalog[PdfNames.Names] as PdfCosIndirectReference;
                if (namesRef != null)
                {
                    names = this.OpenPlugin(namesRef, this.securityHandler) as PdfCosDictionary;
                    if (names != null)
                    {
                        this.catalog[PdfNames.Names] = names;
                    }
                }
            }

            if (names != null)
            {
                PdfCosDictionary javaScript = names[PdfNames.JavaScript] as PdfCosDictionary;
                if (javaScript == null)
                {
                    PdfCosIndirectReference javaScript_ref = names[PdfNames.JavaScript] as PdfCosIndirectReference;
                    if (javaScript_ref != null)
                    {
                        javaScript = this.OpenPlugin(javaScript_ref, this.securityHandler) as PdfCosDictionary;
                    }
                }

                if (javaScript != null)
                {
                    names[PdfNames.JavaScript] = javaScript;
                    this.CloneTemplate(javaScript, true, true);
                }
            }
        }

        /// <summary>
        /// Follows the same chain for the embedded-files tree. resolveReferences becomes
        /// CloneTemplate's resolveObjects argument, which is forwarded to each OpenPlugin call made
        /// during expansion.
        /// </summary>
        internal void SearchTemplate(bool resolveReferences)
        {
            PdfCosDictionary names = this.catalog[PdfNames.Names] as PdfCosDictionary;

            if (names == null)
            {
                PdfCosIndirectReference namesRef = this.catalog[PdfNames.Names] as PdfCosIndirectReference;
                if (namesRef != null)
                {
                    names = this.OpenPlugin(namesRef, this.securityHandler) as PdfCosDictionary;
                    if (names != null)
                    {
                        this.catalog[PdfNames.Names] = names;
                    }
                }
            }


            if (names != null)
            {
                PdfCosDictionary embeddedFilesDict = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;

                if (embeddedFilesDict == null)
                {
                    PdfCosIndirectReference embeddedFilesRef = names[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;

                    if (embeddedFilesRef != null)
                    {
                        embeddedFilesDict = this.OpenPlugin(embeddedFilesRef, this.securityHandler) as PdfCosDictionary;

                    }
                }

                if (embeddedFilesDict != null)
                {
                    names[PdfNames.EmbeddedFiles] = embeddedFilesDict;
                    this.CloneTemplate(embeddedFilesDict, true, resolveReferences);
                }
            }
        }

        /// <summary>
        /// Follows the same chain for the named-destinations tree, expanding it with markDirect
        /// true and with references resolved.
        /// </summary>
        internal void DisposeSelection()
        {
            PdfCosDictionary names = this.catalog[PdfNames.Names] as PdfCosDictionary;

            if (names == null)
            {
                PdfCosIndirectReference  namesRef = this.catalog[PdfNames.Names] as PdfCosIndirectReference;

                if(namesRef != null)
                {
                    names = this.OpenPlugin(namesRef, this.securityHandler) as PdfCosDictionary;
                    if (names != null)
                    {
                        this.catalog[PdfNames.Names] = names;
                    }
                }
            }

            if (names != null)
            {
                PdfCosDictionary destsDict = names[PdfNames.Dests] as PdfCosDictionary;

                if (destsDict == null)
                {

                    PdfCosIndirectReference destsRef = names[PdfNames.Dests] as PdfCosIndirectReference;

                    if (destsRef != null)
                    {
                        destsDict = this.OpenPlugin(destsRef, this.securityHandler) as PdfCosDictionary;
                    }
                }

                if (destsDict != null)
                {
                    names[PdfNames.Dests] = destsDict;
                    this.CloneTemplate(destsDict, true, true);
                }
            }
        }

        /// <summary>
        /// Returns the page dictionary at pageIndex after resolving its top-level entries in place.
        /// Annotations are expanded and content references rewritten only when requested. Resources
        /// are always resolved one level, together with six of their categories. Any other entry
        /// that is a reference is replaced by its object. Throws ArgumentOutOfRangeException for
        /// indices outside 0 to pageCount-1.
        /// </summary>
        internal PdfCosDictionary EnableClient(int pageIndex, bool loadAnnotations, bool loadContents)
        {
            if (pageIndex < 0 || pageIndex >= this.pageCount)
                throw new ArgumentOutOfRangeException(AssemblyDesigner.ViewDomain(449979));

            PdfCosDictionary dict = this.DeleteAssembly(pageIndex);

            foreach (string key in dict.Keys)
            {
                // Each of the first four branches reads its entry through a PdfNames constant
                // rather than through key, and every key that matches none of the four falls to
                // the generic branch.
                if (key == AssemblyDesigner.ViewDomain(16187))
                {
                    //resolve annotations.
                    if (loadAnnotations)
                    {
                        this.CloneTemplate(dict[PdfNames.Annots], false, true);
                    }
                }
                else if (key == AssemblyDesigner.ViewDomain(450000))
                {
                    if (loadContents)
                    {
                        //Content stream is indirect reference in most cases,
                        //change it to direct data, resolve it and place to array object.

                        PdfCosObject content_obj = dict[PdfNames.Contents];

                        // A content reference is parsed with resolveObject true, and its cached
                        // object is then cleared from the xref slot, so a later OpenPlugin on that
                        // number parses it again. A single stream is replaced by a new array
                        // holding the original reference. An array is stored as it is. Any other
                        // type leaves the entry unchanged.
                        if (content_obj.Type == PdfCosObjectType.IndirectReference)
                        {
                            PdfCosIndirectReference ref_content = content_obj as PdfCosIndirectReference;

                            long refContent = ref_content.ObjectNumber;

                            content_obj = this.OpenPlugin(ref_content, this.securityHandler, true);
                            if (content_obj.Type == PdfCosObjectType.Cos)
                            {
                                this.xrefTable[refContent].ReferencedObject = null;

                                //Content are single stream
                                PdfCosArray contents = new PdfCosArray();

                                contents.Add(ref_content);
                                dict[PdfNames.Contents] = contents;
                            }
                            else if (content_obj.Type == PdfCosObjectType.Array)
                            {
                                this.xrefTable[refContent].ReferencedObject = null;
                                dict[PdfNames.Contents] = content_obj;
                            }
                        }

                    }
                }
                else if (key == AssemblyDesigner.ViewDomain(450019))
                {
                    // Resources are resolved if referenced and written back. Then Font, XObject,
                    // ColorSpace, Pattern, Shading and Properties are each resolved one level when
                    // they are references. ExtGState is not touched in this method.
                    PdfCosObject resources_obj = dict[PdfNames.Resources];
                    if (resources_obj.Type == PdfCosObjectType.IndirectReference)
                    {
                        resources_obj = this.OpenPlugin(resources_obj as PdfCosIndirectReference, this.securityHandler, true);
                    }

                    if (resources_obj != null)
                    {
                        dict[PdfNames.Resources] = resources_obj;

                        PdfCosDictionary resources = resources_obj as PdfCosDictionary;

                        // font
                        PdfCosIndirectReference ref_font = resources[PdfNames.Font] as PdfCosIndirectReference;
                        if (ref_font != null)
                        {
                            resources[PdfNames.Font] = this.OpenPlugin(ref_font, this.securityHandler, true);
                        }

                        // xobject
                        PdfCosIndirectReference ref_xobject = resources[PdfNames.XObject] as PdfCosIndirectReference;
                        if (ref_xobject != null)
                        {
                            resources[PdfNames.XObject] = this.OpenPlugin(ref_xobject, this.securityHandler, true);
                        }

                        // colorspace
                        PdfCosIndirectReference ref_colorspace = resources[PdfNames.ColorSpace] as PdfCosIndirectReference;
                        if (ref_colorspace != null)
                        {
                            resources[PdfNames.ColorSpace] = this.OpenPlugin(ref_colorspace, this.securityHandler, true);
                        }

                        // pattern
                        PdfCosIndirectReference ref_pattern = resources[PdfNames.Pattern] as PdfCosIndirectReference;
                        if (ref_pattern != null)
                        {
                            resources[PdfNames.Pattern] = this.OpenPlugin(ref_pattern, this.securityHandler, true);
                        }

                        // shading
                        PdfCosIndirectReference ref_shading = resources[PdfNames.Shading] as PdfCosIndirectReference;
                        if (ref_shading != null)
                        {
                            resources[PdfNames.Shading] = this.OpenPlugin(ref_shading, this.securityHandler, true);
                        }

                        // properties
                        PdfCosIndirectReference ref_properties = resources[PdfNames.Properties] as PdfCosIndirectReference;
                        if (ref_properties != null)
                        {
                            resources[PdfNames.Properties] = this.OpenPlugin(ref_properties, this.securityHandler, true);
                        }

                        resources.SaveLine = false;
                    }
                }
                else if (key == AssemblyDesigner.ViewDomain(450040))
                {
                    // Group is expanded with CloneTemplate; containers are not marked direct.
                    this.CloneTemplate(dict[PdfNames.Group], false, true);
                }
                else
                {
                    PdfCosObject o = dict[key];
                    // Replaces a referenced value with its object using the default resolveObject
                    // of true.
                    if (o.Type == PdfCosObjectType.IndirectReference)
                    {
                        o = this.OpenPlugin(o as PdfCosIndirectReference, this.securityHandler);
                        dict[key] = o;
                    }
                }
            }

            dict.SaveLine = false;

            return dict;
        }

        /// <summary>
        /// Returns the pages at pageIndices in the same order. Each page has inherited resources
        /// merged and the inheritable boxes and Rotate filled from its ancestors. With clonePages,
        /// each page is also rebuilt by Plugin.OrderMemory and fully expanded. With clonePages and
        /// no shareXrefTable, objects resolved during the loop are cached in copied entries, and
        /// the field points back at the original table before the method returns.
        /// </summary>
        internal PdfCosDictionary[] CleanQueue(int[] pageIndices, bool clonePages, bool shareXrefTable)
        {

            //Backup document xref table.
            var xrefTableBackup = this.xrefTable;

            if (clonePages)
            {
                if (!shareXrefTable)
                {
                    //Copy xref table while resolving objects.
                    var xrefTableCopy = new PdfXrefEntry[this.xrefTable.Length];
                    // Copies use PdfXrefEntry's copy constructor; null slots stay null.
                    for (int i = 0; i < xrefTableCopy.Length; i++)
                    {
                        if (this.xrefTable[i] != null)
                        {
                            xrefTableCopy[i] = new PdfXrefEntry(this.xrefTable[i]);
                        }
                    }

                    this.xrefTable = xrefTableCopy;
                }
            }

            PdfCosDictionary[] results = new PdfCosDictionary[pageIndices.Length];

            for (int i = 0; i < pageIndices.Length; i++)
            {
                PdfCosDictionary pageDictionary = null;
                // The cached page list is used when it reaches that index. Otherwise, or when the
                // slot holds null, the tree is searched through DeleteAssembly, which throws for
                // indices outside pageCount.
                if (pageIndices[i] < this.pageDictionaries.Count)
                {
                    pageDictionary = this.pageDictionaries[pageIndices[i]];
                }

                if (pageDictionary == null)
                {
                    pageDictionary = this.DeleteAssembly(pageIndices[i]);
                }

                // Merging comes before cloning, so the merged Resources entry is part of what
                // OrderMemory and CloneTemplate work on.
                this.MergeResources(pageDictionary); //resolve resources, resources are inherited

                if (clonePages)
                {
                    // The number is read before OrderMemory, whose result is a new dictionary, and
                    // is written onto that result afterwards.
                    long original_object_number = (pageDictionary as PdfCosDictionaryContainer).OriginalObjectNumber;

                    //create new page dictionary, remove all unnecessary entries.
                    pageDictionary = Plugin.OrderMemory(pageDictionary);

                    (pageDictionary as PdfCosDictionaryContainer).OriginalObjectNumber = original_object_number; //restore original object number, so that the object will not be written again, but old object will be removed from the file

                    this.CloneTemplate(pageDictionary, true, true); //resolve all objects inside

                    // Annots is replaced by a new PdfCosArray holding the same elements, so the
                    // returned page does not share its Annots array object with the expanded
                    // structure.
                    PdfCosArray annotationsArray = pageDictionary[PdfNames.Annots] as PdfCosArray;

                    if (annotationsArray != null)
                    {
                        PdfCosArray annotations = new PdfCosArray();

                        for (int j = 0; j < annotationsArray.Length; j++)
                        {
                            annotations.Add(annotationsArray[j]);
                        }

                        pageDictionary[PdfNames.Annots] = annotations;
                    }

                }

                // Each box missing on the page is filled from the nearest ancestor that has it;
                // Rotate is then filled the same way.
                this.UpdateReference(pageDictionary, PdfNames.MediaBox);
                this.UpdateReference(pageDictionary, PdfNames.CropBox);
                this.UpdateReference(pageDictionary, PdfNames.TrimBox);
                this.UpdateReference(pageDictionary, PdfNames.BleedBox);
                this.UpdateReference(pageDictionary, PdfNames.ArtBox);

                this.UpdateRotate(pageDictionary);
                results[i] = pageDictionary;
            }

            // Restoring the field means later calls on this reader see the original table again.
            this.xrefTable = xrefTableBackup;

            return results;
        }

        /// <summary>
        /// Copies an inheritable array, such as a page box, from the nearest ancestor that has it,
        /// but only when dict lacks key. There are two walks, one per form of Parent. When Parent
        /// is a reference, ancestors are looked up only in the xref cache, and an ancestor not yet
        /// parsed ends the walk. When Parent is a direct dictionary, as ExpandPageTree leaves it,
        /// direct links are followed with a guard set and referenced values are resolved. Only one
        /// walk can run, since Parent has one type.
        /// </summary>
        private void UpdateReference(PdfCosDictionary dict, PdfCosName key)
        {
            if (dict[key] == null)
            {
                PdfCosArray valueArray = null;

                //look up the parent chain (if present) for the entry; use
                //the value from the first object containing the entry				
                if (dict[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference nextAncestor = dict[PdfNames.Parent] as PdfCosIndirectReference;

                    while (nextAncestor != null)
                    {
                        PdfXrefEntry entry = this.GetXrefEntry(nextAncestor.ObjectNumber);
                        if (entry == null)
                        {
                            //Parent does not exist in xref table, need to repair xref table.
                            break;
                        }


                        var ancestorDict = entry.ReferencedObject as PdfCosDictionary;
                        if (ancestorDict == null)
                        {
                            break;
                        }

                        valueArray = ancestorDict[key] as PdfCosArray;

                        if (valueArray != null)
                        {
                            break;
                        }

                        nextAncestor = ancestorDict[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    HashSet<PdfCosDictionary> recursionGuard = new HashSet<PdfCosDictionary>();

                    var nextAncestorDict = dict[PdfNames.Parent] as PdfCosDictionary;
                    while (nextAncestorDict != null)
                    {
                        if (recursionGuard.Contains(nextAncestorDict))
                        {
                            //Make sure we do not fall into infinite loop because of corrupted file.
                            break;
                        }

                        bool isAdded = recursionGuard.Add(nextAncestorDict);

                        valueArray = nextAncestorDict[key] as PdfCosArray;

                        if (valueArray == null)
                        {
                            //Ancestor pages dictionary can be indirect reference.
                            var nextAncestorRef = nextAncestorDict[key] as PdfCosIndirectReference;
                            if (nextAncestorRef != null)
                            {
                                PdfXrefEntry entry = this.GetXrefEntry(nextAncestorRef.ObjectNumber);

                                if (entry == null)
                                {
                                    //Entry does not exist in xref table
                                    break;
                                }
                                else
                                {
                                    if (entry.ReferencedObject == null)
                                    {
                                        // A value that is not yet cached is parsed through
                                        // OpenPlugin before the type check below.
                                        entry.ReferencedObject = this.OpenPlugin(nextAncestorRef, this.securityHandler) as PdfCosArray;
                                    }

                                    valueArray = entry.ReferencedObject as PdfCosArray;
                                }
                            }
                        }

                        if (valueArray != null)
                        {
                            break;
                        }
                        nextAncestorDict = nextAncestorDict[PdfNames.Parent] as PdfCosDictionary;
                    }

                }

                if (valueArray != null)
                {
                    //we found inheritable attribute entry; update the dict
                    dict[key] = valueArray;
                }
            }
        }
        /// <summary>
        /// Resolves rotate entry inherited from ancestor pages dictionaries.
        /// </summary>
        /// <param name="dict">Page dictionary.</param>

        private void UpdateRotate(PdfCosDictionary dict)
        {
            // Uses the same two-walk search as UpdateReference, for Rotate, and accepts either a
            // direct number or a referenced one. A page that already has Rotate is left unchanged,
            // and nothing is set when no ancestor has one.
            if (dict[PdfNames.Rotate] == null)
            {
                PdfCosNumber rotateValue = null;

                //look up the parent chain (if present) for the entry; use
                //the value from the first object containing the entry
                if (dict[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference nextAncestor = dict[PdfNames.Parent] as PdfCosIndirectReference;

                    //Search ancestors through indirect references.
                    while (nextAncestor != null)
                    {
                        PdfXrefEntry entry = this.GetXrefEntry(nextAncestor.ObjectNumber);
                        if (entry == null)
                        {
                            //Parent does not exist in xref table.
                            break;
                        }
                        else
                        {
                            var nextDict = entry.ReferencedObject as PdfCosDictionary;
                            if (nextDict == null)
                            {
                                break;
                            }

                            rotateValue = nextDict[PdfNames.Rotate] as PdfCosNumber;
                            if (rotateValue != null)
                            {
                                break;
                            }

                            nextAncestor = nextDict[PdfNames.Parent] as PdfCosIndirectReference;
                        }
                    }

                    HashSet<PdfCosDictionary> recursionGuard = new HashSet<PdfCosDictionary>();

                    //Search parent directly, it could be corrupted file in which parent is direct dictionary.
                    var nextAncestorDict = dict[PdfNames.Parent] as PdfCosDictionary;
                    while (nextAncestorDict != null)
                    {
                        if (recursionGuard.Contains(nextAncestorDict))
                        {
                            //Make sure we do not fall into infinite loop because of corrupted file.
                            break;
                        }

                        bool isAdded = recursionGuard.Add(nextAncestorDict);

                        rotateValue = nextAncestorDict[PdfNames.Rotate] as PdfCosNumber;
                        if (rotateValue == null)
                        {
                            //Ancestor pages dictionary can be indirect reference.
                            var nextAncestorRef = nextAncestorDict[PdfNames.Rotate] as PdfCosIndirectReference;
                            if (nextAncestorRef != null)
                            {
                                PdfXrefEntry entry = this.GetXrefEntry(nextAncestorRef.ObjectNumber);

                                if (entry == null)
                                {
                                    //Entry does not exist in xref table
                                    break;
                                }

                                else
                                {
                                    if (entry.ReferencedObject == null)
                                    {
                                        entry.ReferencedObject = this.OpenPlugin(nextAncestorRef, this.securityHandler) as PdfCosArray;
                                    }

                                    rotateValue = entry.ReferencedObject as PdfCosNumber;
                                }
                            }
                        }

                        if (rotateValue != null)
                        {
                            break;
                        }

                        nextAncestorDict = nextAncestorDict[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (rotateValue != null)
                {
                    //we found inheritable attribute entry; update the dict
                    dict[PdfNames.Rotate] = rotateValue;
                }
            }
        }

        /// <summary>
        /// Builds the page's effective Resources from the nearest ancestor's Resources dictionary,
        /// found with the same two walks as UpdateReference, and the page's own. On both
        /// dictionaries, each category entry that is a reference is resolved first. When both exist
        /// and differ, FileProvider.CloneXmlFile combines them and the result becomes the page's
        /// entry. When the page has none, the inherited dictionary is used as it is.
        /// </summary>
        private void MergeResources(PdfCosDictionary pageDictionary)
        {
            PdfCosDictionary resources_dict = null;

            //look up the parent chain (if present) for the node; use
            //the value from the first object containing the entry
            if (pageDictionary[PdfNames.Parent] != null)
            {
                PdfCosIndirectReference nextAncestor = pageDictionary[PdfNames.Parent] as PdfCosIndirectReference;

                while (nextAncestor != null)
                {
                    PdfXrefEntry entry = this.GetXrefEntry(nextAncestor.ObjectNumber);
                    if (entry == null)
                    {
                        //parent does not exist in xref table, need to repair it.
                        break;
                    }

                    var nextDict = entry.ReferencedObject as PdfCosDictionary;
                    if (nextDict == null)
                    {
                        break;
                    }

                    // In the reference walk, only a direct Resources dictionary on a cached
                    // ancestor counts; a referenced one found there is not followed.
                    resources_dict = nextDict[PdfNames.Resources] as PdfCosDictionary;
                    if (resources_dict != null)
                    {
                        break;
                    }

                    nextAncestor = nextDict[PdfNames.Parent] as PdfCosIndirectReference;
                }

                // recursion guard in case of malformed parent dictionary containing loop
                HashSet<PdfCosDictionary> recursionGuard = new HashSet<PdfCosDictionary>();

                var nextAncestorDict = pageDictionary[PdfNames.Parent] as PdfCosDictionary;
                while (nextAncestorDict != null)
                {
                    if (recursionGuard.Contains(nextAncestorDict))
                    {
                        // Make sure we do not fall into infinite loop because of corrupted file
                        break;
                    }

                    bool added = recursionGuard.Add(nextAncestorDict);

                    resources_dict = nextAncestorDict[PdfNames.Resources] as PdfCosDictionary;

                    if (resources_dict == null)
                    {
                        // Ancestor pages dictionary can be indirect reference
                        var nextAncestorRef = nextAncestorDict[PdfNames.Resources] as PdfCosIndirectReference;
                        if (nextAncestorRef != null)
                        {
                            PdfXrefEntry entry = this.GetXrefEntry(nextAncestorRef.ObjectNumber);

                            if (entry != null)
                            {
                                if (entry.ReferencedObject == null)
                                {
                                    entry.ReferencedObject = this.OpenPlugin(nextAncestorRef, this.securityHandler);
                                }
                                resources_dict = entry.ReferencedObject as PdfCosDictionary;
                            }
                        }
                    }

                    if (resources_dict != null)
                    {
                        break;
                    }

                    nextAncestorDict = nextAncestorDict[PdfNames.Parent] as PdfCosDictionary;
                }

            }

            //The presence of the Resources entry is required
            //For some corrupted dict need to repair Resources entry even if not inheritable
            PdfCosDictionary pageDict = pageDictionary[PdfNames.Resources] as PdfCosDictionary;

            // A referenced Resources on the page itself is resolved through the xref cache, and
            // its Type entry is set to null.
            if (pageDict == null)
            {
                PdfCosIndirectReference pageDictRef = pageDictionary[PdfNames.Resources] as PdfCosIndirectReference;

                if (pageDictRef != null)
                {
                    PdfXrefEntry entry = this.GetXrefEntry(pageDictRef.ObjectNumber);
                    if (entry != null)
                    {
                        if (entry.ReferencedObject == null)
                        {
                            entry.ReferencedObject = this.OpenPlugin(pageDictRef, this.securityHandler);
                        }
                        pageDict = entry.ReferencedObject as PdfCosDictionary;

                        if (pageDict != null)
                        {
                            pageDict[PdfNames.Type] = null; //remove type entry

                        }
                    }
                }
            }

            if (pageDict != null)
            {
                ResolveResource(PdfNames.Font, pageDict);
                ResolveResource(PdfNames.XObject, pageDict);
                ResolveResource(PdfNames.ExtGState, pageDict);
                ResolveResource(PdfNames.Shading, pageDict);
                ResolveResource(PdfNames.Pattern, pageDict);
                ResolveResource(PdfNames.Properties, pageDict);
                ResolveResource(PdfNames.ColorSpace, pageDict);
            }

            if (resources_dict != null)
            {
                ResolveResource(PdfNames.Font, resources_dict);
                ResolveResource(PdfNames.XObject, resources_dict);
                ResolveResource(PdfNames.ExtGState, resources_dict);
                ResolveResource(PdfNames.Shading, resources_dict);
                ResolveResource(PdfNames.Pattern, resources_dict);
                ResolveResource(PdfNames.Properties, resources_dict);
                ResolveResource(PdfNames.ColorSpace, resources_dict);
            }

            // When the page's dictionary and the inherited one are the same object, no merge is
            // done.
            if (pageDict != null && resources_dict != null)
            {
                //recursively merge objects in resource dictionaries				

                if (pageDict != resources_dict)
                {
                    pageDict = FileProvider.CloneXmlFile(pageDict, resources_dict);
                }
            }
            else
            {
                pageDict = resources_dict;
                //no merging will be done
            }

            if (pageDict != null)
            {
                // A Cos-typed result is rebuilt as a plain PdfCosDictionary from its JoinDatabase
                // value before it is stored on the page.
                if (pageDict.Type == PdfCosObjectType.Cos)
                {
                    //Some objects may be assigned to /Cos type, convert them to dictionaries.
                    pageDict = new PdfCosDictionary(pageDict.JoinDatabase);
                }

                pageDictionary[PdfNames.Resources] = pageDict;
            }
        }

        /// <summary>
        /// Replaces a referenced category entry with its object, going through the xref cache and
        /// parsing only on a miss. Dictionaries resolved here get ResolvePath set; CloneTemplate
        /// reads that flag when deciding whether to push a value for expansion. A reference outside
        /// the table, or one with no entry, stays in place.
        /// </summary>
        private void ResolveResource(PdfCosName key, PdfCosDictionary resources)
        {
            PdfCosIndirectReference  ref_obj = resources[key] as PdfCosIndirectReference;

            if (ref_obj != null)
            {
                PdfXrefEntry entry = this.GetXrefEntry(ref_obj.ObjectNumber);
                if (entry != null)
                {
                    if (entry.ReferencedObject == null)
                    {
                        entry.ReferencedObject = this.OpenPlugin(ref_obj, this.securityHandler);
                    }

                    PdfCosDictionary fontResource = entry.ReferencedObject as PdfCosDictionary;
                    if (fontResource != null)
                    {
                        fontResource.ResolvePath = true;
                    }

                    resources[key] = entry.ReferencedObject;
                }
            }
        }

        /// <summary>
        /// Returns a reduced copy of one page. Inherited MediaBox and CropBox are filled in first.
        /// Then seven entries are copied into a fresh dictionary, which is expanded with markDirect
        /// true. Rotate is copied only when the page itself has it; it is not inherited here.
        /// Throws ArgumentOutOfRangeException for indices outside pageCount.
        /// </summary>
        internal PdfCosDictionary ReplaceAssistant(int pageIndex)
        {
            if (pageIndex < 0 || pageIndex >= this.pageCount)
                throw new ArgumentOutOfRangeException(AssemblyDesigner.ViewDomain(449979));

            PdfCosDictionary dict = this.DeleteAssembly(pageIndex);

            this.UpdateReference(dict, PdfNames.MediaBox);
            this.UpdateReference(dict, PdfNames.CropBox);

            //Make filtered dictionary.
            PdfCosDictionary filteredDict = new PdfCosDictionary();
            filteredDict[PdfNames.MediaBox] = dict[PdfNames.MediaBox];
            filteredDict[PdfNames.CropBox] = dict[PdfNames.CropBox];
            filteredDict[PdfNames.Rotate] = dict[PdfNames.Rotate];
            filteredDict[PdfNames.Contents] = dict[PdfNames.Contents];
            filteredDict[PdfNames.Resources] = dict[PdfNames.Resources];
            filteredDict[PdfNames.Group] = dict[PdfNames.Group];
            filteredDict[PdfNames.Annots] = dict[PdfNames.Annots];

            //clone all objects in dict.
            CloneTemplate(filteredDict, true, true);
            UpdateReference(filteredDict, PdfNames.MediaBox);
            UpdateReference(filteredDict, PdfNames.CropBox);

            // As in CleanQueue, Annots is replaced by a new array with the same elements.
            PdfCosArray annotsArray = filteredDict[PdfNames.Annots] as PdfCosArray;
            if (annotsArray != null)
            {
                PdfCosArray annots = new PdfCosArray();

                for (int i = 0; i < annotsArray.Length; i++)
                {
                    annots.Add(annotsArray[i]);
                }

                filteredDict[PdfNames.Annots] = annots;
            }

            return filteredDict;
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// Gets document reader.
        /// </summary>
        internal MenuEventArgs SplitDirectory
        {
            get
            {
                return this.parser;
            }
        }

        /// <summary>
        /// Gets document security handler.
        /// </summary>
        internal PdfSecurityHandler ChangeResource
        {
            get
            {
                return this.securityHandler;
            }
        }

        /// <summary>
        /// Gets document version.
        /// </summary>
        internal string SelectStub
        {
            get
            {
                return this.pdfVersion;
            }
        }

        /// <summary>
        /// Gets first xref start offset.
        /// </summary>
        internal long ResolveStream
        {
            get
            {
                return this.startXref;
            }
        }

        /// <summary>
        /// Gets whether the first cross-reference section is a cross-reference stream.
        /// </summary>
        internal bool SaveLine
        {
            get
            {
                return this.usesXrefStream;
            }
        }

        /// <summary>
        /// Gets document catalog dictionary.
        /// </summary>
        internal ComponentAttribute ReduceDevice
        {
            get
            {
                return this.catalog;
            }
        }

        /// <summary>
        /// Gets optional content properties dictionary.
        /// </summary>
        internal PdfCosDictionary DisposeStore
        {
            get
            {
                return this.ocProperties;
            }
        }

        /// <summary>
        /// Gets interactive form dictionary.
        /// </summary>
        internal PdfCosDictionary DisableConnection
        {
            get
            {
                return this.acroForm;
            }
        }

        /// <summary>
        /// Gets document information dictionary.
        /// </summary>
        internal PdfCosDictionaryContainer EnableDockingPane
        {
            get
            {
                return this.documentInfo;
            }
        }

        /// <summary>
        /// Returns the live table array, not a copy, so a caller that writes slots changes what
        /// OpenPlugin returns.
        /// </summary>
        internal PdfXrefEntry[] BuildReference
        {
            get
            {
                return this.xrefTable;
            }
        }

        /// <summary>
        /// Returns the live list that ListDevice fills and TestCommand clears and refills.
        /// </summary>
        internal List<PdfCosDictionaryContainer> CleanStore
        {
            get
            {
                return this.pageDictionaries;
            }
        }

        /// <summary>
        /// Setting this changes the bound used by every page-index check in this class.
        /// </summary>
        internal int HideControl
        {
            get
            {
                return this.pageCount;
            }

            set
            {
                this.pageCount = value;
            }
        }

        /// <summary>
        /// Returns the number of slots, empty ones included; it throws when no table has been built
        /// yet.
        /// </summary>
        internal long AddSymbol
        {
            get
            {
                return this.xrefTable.Length;
            }
        }

        #endregion

        #region Fileds

        /// <summary>
        /// Sets the size of readBuffer, which is allocated once for each reader instance.
        /// </summary>
        const int bufferSize = 1024 * 1024 * 5; //5 mb

        #endregion

        #region Internal methods

        /// <summary>
        /// Loads all necessary document data: trailer dictionary, xref table, security data.
        /// </summary>
        /// <param name="password">Password to access protected pdf document.</param>
        /// <param name="loadSecurity">Whether to load security data and validate page tree root.</param>
        internal bool ResolveAction(string password, bool loadSecurity)
        {
            // Returns true only when four things hold: a header tag was found, startxref leads to
            // sections that parse, every in-body offset lies inside the stream, and the root
            // reference resolves to a container whose page-tree root is a reference. The header
            // index from JoinDatabase also serves as the offset shift for DisableCondition's
            // second attempt. With loadSecurity false, the handler is a VectorProvider and the
            // page-tree root is not parsed.
            bool result = false;

            int xrefIndex = JoinDatabase();
            if (xrefIndex >= 0)
            {
                this.startXref = ProcessTreeNode();

                // A startXref of 0 or -1 fails the load without reading any section.
                if (this.startXref > 0)
                {
                    if (DisableXmlFile(this.readBuffer, this.startXref, xrefIndex))
                    {
                        result = true;
                        //Check whatever all offsets are resolved and returns false if not,
                        //because this method can report success even if not all offsets are resolved.
                        for (int i = 0; i < this.xrefTable.Length; i++)
                        {
                            // Only 'n' entries are checked, and each must lie in 0 to length-1.
                            // For example, a 10000-byte stream with an 'n' entry at offset 12000
                            // fails the load, while offsets 0 to 9999 pass.
                            if (this.xrefTable[i] != null)
                            {
                                if (this.xrefTable[i].Type == 'n')
                                {
                                    //all offsets must be lower than stream length.
                                    if (this.xrefTable[i].Offset >= 0 && this.xrefTable[i].Offset < this.inputStream.Length)
                                    {
                                        continue;
                                    }
                                    else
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

            if (result)
            {
                //if pdf file is corrupted we do not need to do next steps

                if (loadSecurity)
                {
                    this.DetachDomain(password);
                }
                else
                {

                    this.securityHandler = new VectorProvider();
                }

                //load catalog
                PdfCosDictionaryContainer catalogDictionary = null;

                // The root is resolved with whichever handler was chosen above, so with
                // loadSecurity false an encrypted file is parsed under a VectorProvider.
                PdfCosIndirectReference rootRef = this.trailers[0][PdfNames.Root] as PdfCosIndirectReference;
                if (rootRef != null)
                {
                    catalogDictionary = this.OpenPlugin(rootRef, this.securityHandler) as PdfCosDictionaryContainer;
                }

                result = (catalogDictionary != null);

                //check whatever trailer, xref table and catalog are valid to load document				
                if (result)
                {
                    PdfCosIndirectReference pageTreeRefObj = catalogDictionary[PdfNames.Pages] as PdfCosIndirectReference;

                    result = (pageTreeRefObj != null);

                    if (result && loadSecurity)
                    {
                        //conform that page tree root is valid
                        result = (this.OpenPlugin(pageTreeRefObj, this.securityHandler) is PdfCosDictionaryContainer);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Performs a bounds-checked lookup. It returns null for a missing table, a negative
        /// number, a number past the end or an empty slot, so callers treat every case as "no
        /// entry".
        /// </summary>
        private PdfXrefEntry GetXrefEntry(long objectNumber)
        {
            if (this.xrefTable == null || objectNumber < 0 || objectNumber >= this.xrefTable.Length)
            {
                return null;
            }

            return this.xrefTable[objectNumber];
        }

        /// <summary>
        /// Only grows the table: existing entries are copied into the new array and a smaller size
        /// is ignored. For example, a table of 10 asked for 25 becomes 25 slots with the first 10
        /// kept.
        /// </summary>
        private void EnsureXrefTableSize(long size)
        {
            if (this.xrefTable == null)
            {
                this.xrefTable = new PdfXrefEntry[size];
            }
            else if (size > this.xrefTable.Length)
            {
                PdfXrefEntry[] newTable = new PdfXrefEntry[size];
                Array.Copy(this.xrefTable, 0, newTable, 0, this.xrefTable.Length);

                this.xrefTable = newTable;
            }
        }

        /// <summary>
        /// Searches pdf version in the document.
        /// </summary>        
        internal int JoinDatabase()
        {
            //Pdf version must be in first 1024 bytes in accordance to PDF Specification
            var gs = this.inputStream.Seek(0, SeekOrigin.Begin);
            // Reads up to the first 1024 bytes and looks for the five-byte header tag; the version
            // is the three bytes after it, so a tag at index 0 gives bytes 5 to 7. The returned
            // index counts the bytes before the tag, and DisableCondition uses it as the shift for
            // its retry. -1 means no tag was found.
            int bytesRead = this.inputStream.Read(this.readBuffer, 0, 1024);

            byte[] pdfVersionTag = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2D };//%PDF-
            int index = ProcessConverter.ViewDomain(this.readBuffer, 0, pdfVersionTag);

            if (index >= 0)
            {
                this.pdfVersion = PackageLoader.ShowDomain.ExitLine(this.readBuffer, index + 5, 3);
            }

            return index;
        }

        /// <summary>
        /// Searches for 'startxref' location.
        /// </summary>        
        internal long ProcessTreeNode()
        {
            //startxref pdf file end mandatory, location is in last 1024 bytes of pdf file, also 16 bytes offset
            //is admitted in accordance to PDF Specification ISO 32000. Some corrupted files may have eol after EOF 
            //and may be larger that 1040 bytes. Therefore read 4096 bytes.

            byte[] fileEndBuffer = new byte[4096];

            // Scans the last 4096 bytes backwards, or the whole file when it is shorter, so the
            // last occurrence of the keyword wins. For example, a 10000-byte file is read from
            // offset 5904. After the keyword, bytes for which ProcessConverter.ExtractIcon is true
            // are skipped, and the ASCII digits that follow (48 to 57) are parsed. Returns -1 when
            // nothing was read or the keyword is absent.
            long start_xref = -1;

            //Seek to before at most 4096 bytes to end of file.
            long bufferOffset = this.inputStream.Length < fileEndBuffer.Length ? 0 : this.inputStream.Length - fileEndBuffer.Length;
            var gs = this.inputStream.Seek(bufferOffset, SeekOrigin.Begin);
            int read = this.inputStream.Read(fileEndBuffer, 0, fileEndBuffer.Length);

            if (read > 0)
            {
                byte[] startxref = new byte[] { 0x73, 0x74, 0x61, 0x72, 0x74, 0x78, 0x72, 0x65, 0x66 };//startxref

                // The search starts 9 bytes before the end of the data read, so the whole keyword
                // fits in the buffer at every position checked.
                for (int i = read - startxref.Length; i >= 0; i--)
                {
                    //Search for header in buffer.
                    if (ProcessConverter.SearchTextFile(fileEndBuffer, i, startxref, 0, startxref.Length))
                    {
                        i += 9;//skip startxref

                        //skip data till first number reached
                        while (i < read && ProcessConverter.ExtractIcon(fileEndBuffer[i]))
                        {
                            i++;
                        }

                        int indexPos = i;

                        //skip digits
                        for (; i < read && (fileEndBuffer[i] >= 48 && fileEndBuffer[i] <= 57); i++) ;

                        start_xref = QueueInfo.HideActivity(fileEndBuffer, indexPos, i - indexPos);

                        break;
                    }
                }
            }

            return start_xref;
        }

        /// <summary>
        /// Parses trailer dictionaries in pdf .
        /// </summary>
        /// <param name="data">Reusable buffer for read tokens.</param>
        /// <param name="offset">Position, where xref table or trailer dictionary has started.</param>
        /// <param name="headerOffset">Position of the pdf header.</param>
        /// <returns>Bool. Returns true, if data were processed successfullny.</returns>
        internal bool DisableXmlFile(byte[] data, long offset, int headerOffset)
        {
            // Reads one section at offset, then depth-first the section named by its back-link and
            // then its secondary stream offset; these are the two trailer values read below, each
            // defaulting to -1. A failing section fails the whole chain, and so does a repeated
            // offset. The newest section is read first and parsers fill only empty slots, so older
            // sections never overwrite newer entries.
            if (!this.visitedXrefOffsets.Add(offset))
                return false;

            if (DisableCondition(data, offset, headerOffset))
            {
                //Process this trailer dictionary until Prev in trailer dictionary is null
                PdfCosDictionary trailer = this.trailers[this.trailers.Count - 1];

                long prev = (long)trailer.FindLine(AssemblyDesigner.ViewDomain(450053), -1.0);
                if (prev > 0)
                {
                    if (!DisableXmlFile(data, prev, headerOffset))
                        return false;
                }

                long xrefStm = (long)trailer.FindLine(AssemblyDesigner.ViewDomain(450070), -1.0);
                if (xrefStm > 0)
                {
                    // A secondary offset equal to this section's offset, or beyond the end of the
                    // stream, is rejected outright.
                    if (xrefStm == offset || xrefStm >= this.inputStream.Length)
                        return false;

                    //process optional XRefStm dictionary
                    if (!DisableXmlFile(data, xrefStm, headerOffset))
                        return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Parses trailer dictionaries in document xref section.
        /// </summary>
        /// <param name="data">Reusable buffer for read tokens.</param>
        /// <param name="offset">Position, where xref table or trailer dictionary has started.</param>
        /// <param name="headerOffset">Position of the pdf header.</param>
        /// <returns>Bool. Returns true, if data were processed successfullny.</returns>
        internal bool DisableCondition(byte[] data, long offset, int headerOffset)
        {
            // After skipping whitespace, byte 0x78 starts a classic table, an ASCII digit starts
            // the object header of a cross-reference stream, and any other byte leaves result
            // false. If that fails and the header is not at 0, one retry is made at offset plus
            // headerOffset, with headerOffset passed as the shift added to in-body offsets. For
            // example, a header at 10 and a failing offset of 500 retry at 510, with entries
            // shifted by 10.
            bool result = false;
            int prevSeekOffset = 0;

            //Try search xref 2 times:
            //First time use start_xref value from startxref keyword at end of document.
            //Second time shift the xref offset by the position of the pdf header.
            for (int i = 0; i < 2; i++)
            {
                var gs = this.inputStream.Seek(offset, SeekOrigin.Begin);
                int b = this.inputStream.ReadByte();

                while (ProcessConverter.ExtractIcon(b))
                {
                    b = this.inputStream.ReadByte();
                }

                //Step back to the first non-whitespace byte.
                long gs1 = this.inputStream.Seek(-1, SeekOrigin.Current);

                if (b == 0x78)//x
                {
                    //Cross-reference table.
                    if (!this.xrefTypeKnown)
                    {
                        this.xrefTypeKnown = true;
                        this.usesXrefStream = false;
                    }

                    result = this.ParseXrefTable(data, prevSeekOffset);
                }
                else if (b >= 0x30 && b <= 0x39) //digit
                {
                    //Cross-reference stream.
                    if (!this.xrefTypeKnown)
                    {
                        this.xrefTypeKnown = true;
                        this.usesXrefStream = true;
                    }

                    result = this.DeployDialog(data, prevSeekOffset);
                }

                if (result || headerOffset == 0)
                {
                    //Found xref entries, or there is no header offset to shift by.
                    break;
                }

                //Next time search xref shifted by the header offset
                offset += headerOffset;
                prevSeekOffset = headerOffset;
            }

            return result;
        }


        /// <summary>
        /// Parses a classic table at the current position. The first token must be urlLength. Then
        /// come subsections, each a pair of numbers, first entry and count, followed by count rows
        /// of offset, generation and type, until the next byte is not a digit. The tokens
        /// parentFilter and colorAvailable must then follow, and the dictionary parsed there
        /// becomes a trailer. Any unexpected token returns false, leaving the rows already read in
        /// the table.
        /// </summary>
        private bool ParseXrefTable(byte[] data, int offsetShift)
        {
            DiskSettings token;

            int read = this.parser.AddDatabase.ExitView(data, out token);

            if (token != DiskSettings.urlLength)
            {
                return false;
            }

            //read xref table data
            while (true)
            {
                // AddDatabase is called on the tokenizer before each peek, and the peeked byte
                // then decides whether another subsection header follows.
                this.parser.AddDatabase.AddDatabase();

                int peekedByte = this.inputStream.Peek();
                if (peekedByte < 0x30 || peekedByte > 0x39)
                {
                    //next token is not integer, there are no more subsections.
                    break;
                }

                //xref subsection header
                read = this.parser.AddDatabase.ExitView(data, out token);

                if (token != default(DiskSettings))
                {
                    return false;
                }

                int firstEntryNumber = (int)QueueInfo.HideActivity(data, 0, read);

                read = this.parser.AddDatabase.ExitView(data, out token);

                if (token != default(DiskSettings))
                {
                    return false;
                }

                // The header is checked before the table grows. A negative value, a count larger
                // than the bytes left in the stream, or a range past int.MaxValue fails the
                // section, so a bad header cannot force a huge allocation. For example, first
                // 2147483640 with count 10 is rejected.
                int entriesCount = (int)QueueInfo.HideActivity(data, 0, read);

                //Every entry occupies bytes of the remaining data.
                if (firstEntryNumber < 0 || entriesCount < 0 ||
                    entriesCount > this.inputStream.Length - this.inputStream.Position ||
                    (long)firstEntryNumber + entriesCount > int.MaxValue)
                {
                    return false;
                }

                //Update xref table count.
                this.EnsureXrefTableSize((long)firstEntryNumber + entriesCount);

                //Read each subsection.
                for (int i = firstEntryNumber; i < firstEntryNumber + entriesCount; i++)
                {
                    read = this.parser.AddDatabase.ExitView(data, out token);

                    if (token != default(DiskSettings))
                    {
                        return false;
                    }

                    long offset = (long)QueueInfo.HideActivity(data, 0, read);

                    read = this.parser.AddDatabase.ExitView(data, out token);
                    if (token != default(DiskSettings))
                    {
                        return false;
                    }

                    int revisionNumber = (int)QueueInfo.HideActivity(data, 0, read);

                    read = this.parser.AddDatabase.ExitView(data, out token);

                    // The type is the first byte of the third token, so a row yields whatever
                    // letter the file holds there, usually 'n' or 'f'.
                    char deviceType = (char)data[0];

                    // For example, a subsection header of 1 3 whose first row is offset 0,
                    // generation 65535, type 'f' is numbered 0, 1, 2 instead of 1, 2, 3. The loop
                    // bound becomes 0+3. This only triggers on the first row of a subsection that
                    // starts at 1.
                    if (offset == 0 && revisionNumber == 65535 && deviceType == 'f' && i == 1)
                    {
                        //subsection starts at 1 although its first entry is the head of the free list,
                        //number the entries from 0.
                        i = 0;
                        firstEntryNumber = 0;
                    }

                    // Only empty slots are filled, so an entry from a newer section that was
                    // parsed earlier is kept. In-body offsets receive the shift from
                    // DisableCondition's retry.
                    if (this.xrefTable[i] == null)
                    {
                        this.xrefTable[i] = new PdfXrefEntry(offset + offsetShift, revisionNumber, deviceType);
                    }
                }
            }

            if (this.xrefTable == null || this.xrefTable.Length == 0)
            {
                return false;//xref table must contain at least one entry
            }


            //Read trailer key word.
            read = this.parser.AddDatabase.ExitView(data, out token);
            if (token != DiskSettings.parentFilter)
            {
                return false;
            }


            //Read trailer dictionary.
            read = this.parser.AddDatabase.ExitView(data, out token);
            if (token != DiskSettings.colorAvailable)
            {
                return false;
            }

            PdfCosDictionary trailerDictionary = this.parser.HideActivity(data, 0, 0);
            if (trailerDictionary == null)
            {
                return false;
            }

            // The dictionary is converted to a PdfCosStream with DeleteAssembly before it joins
            // trailers, so trailers from classic tables are held in that type.
            PdfCosStream trailer = trailerDictionary.DeleteAssembly();

            this.trailers.Add(trailer);

            return true;
        }

        /// <summary>
        /// Parses the cross-reference stream object at the current position and adds it to trailers
        /// before its rows are read. The table is sized from the stream's count, key 25905 with a
        /// default of 0, and grown further if needed to hold the stream's own object number. A
        /// negative count or object number fails.
        /// </summary>
        internal bool DeployDialog(byte[] data, int offsetShift)
        {
            bool result = false;
            PdfCosStream objStream = this.parser.ExitView(data, true, string.Empty) as PdfCosStream;

            if (objStream != null)
            {
                this.trailers.Add(objStream);

                int objectsCount = objStream.OpenPlugin(AssemblyDesigner.ViewDomain(25905), 0);

                if (objectsCount < 0 || objStream.ResolveAction < 0)
                {
                    return false;
                }

                //Update xref table count.
                this.EnsureXrefTableSize(objectsCount);

                if (objStream.ResolveAction >= this.xrefTable.Length)
                {
                    this.EnsureXrefTableSize(objStream.ResolveAction + 1);
                }

                result = CopyAspect(objStream, objectsCount, offsetShift);
            }

            return result;
        }

        /// <summary>
        /// Takes the three field widths from the array under key 13692 and reads rows from the
        /// decoded data. Without the array under key 450081, the rows cover objects 0 to size-1.
        /// With it, each pair of start and count is one run; for example, the pairs 0 5 20 3 read
        /// objects 0 to 4 and then 20 to 22 from consecutive rows. Returns false when the widths
        /// array is missing or the run array is empty, since FindLine itself always returns true.
        /// </summary>
        internal bool CopyAspect(PdfCosStream xrefStream, int size, int offsetShift)
        {
            bool result = false;

            PdfCosArray W = xrefStream[AssemblyDesigner.ViewDomain(13692)] as PdfCosArray;

            if (W != null)
            {
                int c1, c2, c3;

                c1 = W.DisableConnection(0);
                c2 = W.DisableConnection(1);
                c3 = W.DisableConnection(2);

                // The decoded data is taken as a PdfBlockStream, and every run reads from it in
                // sequence.
                PdfBlockStream uncompressedBuffer = xrefStream.DecodedStream as PdfBlockStream; //uncompressedBuffer;

                PdfCosArray Index = xrefStream[AssemblyDesigner.ViewDomain(450081)] as PdfCosArray;

                if (Index == null)
                {
                    result = FindLine(uncompressedBuffer, 0, size, c1, c2, c3, offsetShift);
                }
                else
                {
                    for (int i = 0; i < Index.Length; i += 2)
                    {
                        int start = Index.DisableConnection(i);
                        int count = Index.DisableConnection(i + 1);

                        result = FindLine(uncompressedBuffer, start, count, c1, c2, c3, offsetShift);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reads count rows of big-endian fields and stores entries in empty slots only. For
        /// example, widths 1, 2, 1 with row bytes 01 00 0F 00 give type 1 ('n'), value1 15 plus
        /// offsetShift, and value2 0. A type width of 0 means type 1, and types other than 0, 1 and
        /// 2 become '\0'. Rows with negative numbers are still consumed, so later rows stay
        /// aligned. Reading stops at the first number past the table.
        /// </summary>
        internal bool FindLine(PdfBlockStream stream, int firstObjectNumber, int count, int typeWidth, int field1Width, int field2Width, int offsetShift)
        {
            int xref_deviceType = 0;
            int xref_value1 = 0;
            int xref_value2 = 0;

            for (int object_number = firstObjectNumber; object_number < firstObjectNumber + count; object_number++)
            {
                //Read xref entry.
                xref_deviceType = xref_value2 = xref_value1 = 0;
                for (int j = 0; j < typeWidth; j++)
                {
                    xref_deviceType = (xref_deviceType << 8) + stream.ReadByte();
                }

                for (int j = 0; j < field1Width; j++)
                {
                    xref_value1 = (xref_value1 << 8) + stream.ReadByte();
                }

                for (int j = 0; j < field2Width; j++)
                {
                    xref_value2 = (xref_value2 << 8) + stream.ReadByte();
                }

                if (object_number < 0)
                {
                    continue;
                }

                if (object_number >= this.xrefTable.Length)
                {
                    //Remaining entries lie outside of the xref table.
                    break;
                }

                if (this.xrefTable[object_number] == null)
                {
                    int xrefDeviceTypeValue = typeWidth != 0 ? xref_deviceType : 1;
                    char deviceType;
                    switch (xrefDeviceTypeValue)
                    {
                        case 2:
                            deviceType = 'o';
                            break;
                        case 1:
                            deviceType = 'n';
                            break;
                        case 0:
                            deviceType = 'f';
                            break;
                        default:
                            deviceType = '\0';
                            break;
                    }

                    long value1 = field1Width != 0 ? xref_value1 : 0;

                    // Only in-body offsets are shifted, because for 'o' and 'f' rows the first
                    // field is not a byte position.
                    if (deviceType == 'n')
                    {
                        value1 += offsetShift;
                    }

                    int value2 = field2Width != 0 ? xref_value2 : 0;

                    this.xrefTable[object_number] = new PdfXrefEntry(value1, value2, deviceType);
                }

            }

            return true;
        }

        /// <summary>
        /// Resolves indirect reference. Parses indirect object. 
        /// </summary>
        /// <param name="reference">Reference to be resolved.</param>
        /// <param name="decryptionHandler">Security handler to decrypt data.</param>
        /// <param name="resolveObject">Whether to resolve included indirect references.</param>
        /// <param name="context">Value passed to the object parser.</param>
        /// <returns>PdfCosObject. Object referenced in reference.</returns>
        internal PdfCosObject OpenPlugin(PdfCosIndirectReference reference, PdfSecurityHandler decryptionHandler, bool resolveObject = true, string context = "")
        {
            // Checks the cache first. A cached object is returned as it is, unless it is a stream
            // flagged IncreaseView and resolveObject is true, in which case it is parsed again.
            // Numbers of 0 or below, numbers outside the table and empty slots return null. The
            // shared stream is seeked, so a caller reading sequentially must re-seek after calling
            // this.
            PdfCosObject result = null;

            Dictionary<int, PdfCosStream> testForBrokenStreams = new Dictionary<int, PdfCosStream>();

            long resObjectNumber = reference.ObjectNumber;

            if (resObjectNumber > 0)
            {
                if (resObjectNumber < this.xrefTable.Length)
                {
                    PdfXrefEntry objEntry = this.xrefTable[resObjectNumber];
                    if (objEntry != null)
                    {
                        result = objEntry.ReferencedObject;

                        PdfCosStream stream_obj = result as PdfCosStream;
                        bool resolveIndirectReferences = (stream_obj != null && stream_obj.IncreaseView) & resolveObject;

                        if (result == null || resolveIndirectReferences)
                        {
                            switch (objEntry.Type)
                            {
                                case 'n':
                                    //Parse object in document body.
                                    this.inputStream.Seek(objEntry.Offset, SeekOrigin.Begin);
                                    // context is passed to the parser unchanged.
                                    result = this.parser.ExitView(this.readBuffer, resolveObject, context);

                                    PdfCosDictionaryContainer resDict = result as PdfCosDictionaryContainer;
                                    if (resDict != null)
                                    {
                                        // A container records the offset it was parsed from;
                                        // ExtractPath copies it onto the catalog wrapper.
                                        resDict.FileOffset = objEntry.Offset;
                                    }

                                    //Process object streams.
                                    var stream = result as PdfCosStream;
                                    // A stream whose data offset is known but whose data was not
                                    // loaded is handed to RepairBrokenStreams at the end of this
                                    // call, but only when resolveObject is true.
                                    if (stream != null && stream.ListDomain > 0 && stream.InternalStream == null && resolveObject)
                                    {
                                        testForBrokenStreams[(int)resObjectNumber] = stream;
                                    }
                                    break;

                                case 'o':
                                    //Parse and object stored in object stream.
                                    PdfCosIndirectReference objectStreamRef = new PdfCosIndirectReference((int)objEntry.Offset, 0);
                                    // The containing stream is resolved by recursion, with
                                    // generation 0 and the default resolveObject. A dictionary
                                    // found inside it is wrapped in a container carrying its own
                                    // object number in both number fields, and the wrapper
                                    // replaces the cache entry.
                                    PdfCosStream objStream = this.OpenPlugin(objectStreamRef, decryptionHandler) as PdfCosStream;
                                    if (objStream != null)
                                    {
                                        this.ParseObjectStream(objStream, (int)resObjectNumber);

                                        result = this.xrefTable[resObjectNumber].ReferencedObject;

                                        PdfCosDictionary resultDict = result as PdfCosDictionary;
                                        if (resultDict != null)
                                        {
                                            PdfCosDictionaryContainer dict = new PdfCosDictionaryContainer(resultDict);
                                            dict.ResolveAction = resObjectNumber;
                                            dict.OriginalObjectNumber = resObjectNumber;

                                            this.xrefTable[resObjectNumber].ReferencedObject = dict;
                                            result = dict;
                                        }
                                    }

                                    break;

                                case 'f':
                                    result = PdfCosNull.RebuildResource;
                                    break;
                            }

                            // A null result is cached as well, but only a non-null cache
                            // short-circuits, so a later call for the same number tries to parse
                            // again.
                            objEntry.ReferencedObject = result;
                        }
                    }
                }
            }

            if (testForBrokenStreams.Count > 0)
            {
                RepairBrokenStreams(testForBrokenStreams);
            }

            return result;
        }

        /// <summary>
        /// Reads the header of N number pairs, each an object number and a relative offset, from
        /// the decoded data, then parses each object at First plus its offset. A negative N returns
        /// at once, and N is capped by the data length. A parsed object is stored only in an entry
        /// of type 'o' whose Offset names this stream (its ResolveAction), so a copy of the object
        /// held in another stream never replaces it.
        /// </summary>
        private void ParseObjectStream(PdfCosStream objectStream, int objectNumber)
        {
            int N = objectStream.OpenPlugin(AssemblyDesigner.ViewDomain(15867), 0);
            int First = objectStream.OpenPlugin(AssemblyDesigner.ViewDomain(450094), 0);

            //Process object stream. 
            PdfBlockStream buffer = objectStream.DecodedStream as PdfBlockStream;

            if (N < 0)
            {
                return;
            }

            //Every object header occupies bytes of the stream data.
            if (buffer != null && N > buffer.Length)
            {
                N = (int)buffer.Length;
            }

            int[] objectNumbers = new int[N];
            int[] offsets = new int[N];
            MenuEventArgs reader = new MenuEventArgs(buffer);

            DiskSettings token = DiskSettings.activeCategory;
            int read;

            // When a token is not a number, 0 stays in the arrays, and object number 0 is then
            // rejected by the range check below.
            for (int j = 0; j < N; j++)
            {
                read = reader.AddDatabase.ExitView(this.readBuffer, out token);
                if (token == default(DiskSettings))
                {
                    objectNumbers[j] = (int)QueueInfo.HideActivity(this.readBuffer, 0, read);
                }

                read = reader.AddDatabase.ExitView(this.readBuffer, out token);
                if (token == default(DiskSettings))
                {
                    offsets[j] = (int)QueueInfo.HideActivity(this.readBuffer, 0, read);
                }
            }

            //Find objects
            for (int j = 0; j < N; j++)
            {
                long objectOffset = (long)First + offsets[j];

                // Object numbers must lie in 1 to table length-1, and the position must fall
                // within the data. For example, First 40 with offset 17 parses at byte 57 of the
                // decoded data.
                if (objectNumbers[j] >= 1 && objectNumbers[j] < this.xrefTable.Length && objectOffset >= 0 && objectOffset <= buffer.Length)
                {
                    var gs = buffer.Seek(objectOffset, SeekOrigin.Begin);
                    PdfCosObject result = reader.Build(this.readBuffer, objectNumbers[j]);

                    //Set referenced object only if the entry points to this object stream.
                    if (this.xrefTable[objectNumbers[j]] != null)
                    {
                        if (this.xrefTable[objectNumbers[j]].Type == 'o')
                        {
                            if (this.xrefTable[objectNumbers[j]].Offset == objectStream.ResolveAction)
                            {
                                this.xrefTable[objectNumbers[j]].ReferencedObject = result;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A final pass over the table: every remaining reference inside a cached dictionary,
        /// Cos-typed object or array is replaced by its object, or by the null object when it does
        /// not resolve. Page dictionaries with no original object number get the same treatment
        /// afterwards.
        /// </summary>
        internal void ListMemory()
        {
            //Resolve all what's left

            //Resolve omitted dictionaries
            int i;
            for (i = 0; i < this.xrefTable.Length; i++)
            {
                if (this.xrefTable[i] != null)
                {
                    if (this.xrefTable[i].ReferencedObject != null)
                    {
                        switch (this.xrefTable[i].ReferencedObject.Type)
                        {
                            case PdfCosObjectType.Cos:
                            case PdfCosObjectType.Dictionary:
                                CheckXmlFile(this.xrefTable[i].ReferencedObject as PdfCosDictionary);
                                break;

                            case PdfCosObjectType.Array:
                                ResolveArray(this.xrefTable[i].ReferencedObject as PdfCosArray);
                                break;
                        }
                    }
                }
            }


            //Resolve omitted dictionaries.
            for (int j = 0; j < this.pageDictionaries.Count; j++)
            {
                if (this.pageDictionaries[j].OriginalObjectNumber == 0)//is direct
                {
                    CheckXmlFile(this.pageDictionaries[j]);
                }
            }
        }


        /// <summary>
        /// Resolved values are stored but not descended into; only entries already typed Dictionary
        /// or Array are descended. Recursion therefore follows direct nesting only, and Cos-typed
        /// values are left as they are.
        /// </summary>
        internal void CheckXmlFile(PdfCosDictionary dictionary)
        {
            //resolve all indirect references and remove broken references. Instead of broken references use null object.
            foreach (string keyName in dictionary.Keys)
            {
                var obj = dictionary[keyName];
                switch (obj.Type)
                {

                    case PdfCosObjectType.IndirectReference:

                        PdfCosObject xrefeeventryObj = this.OpenPlugin(obj as PdfCosIndirectReference, this.securityHandler);
                        if (xrefeeventryObj == null)
                        {
                            xrefeeventryObj = PdfCosNull.RebuildResource;
                        }

                        dictionary[keyName] = xrefeeventryObj;

                        break;

                    case PdfCosObjectType.Dictionary:
                        CheckXmlFile(dictionary[keyName] as PdfCosDictionary); //recursive call
                        break;

                    case PdfCosObjectType.Array:
                        ResolveArray(dictionary[keyName] as PdfCosArray); //recursive call
                        break;
                }
            }
        }

        /// <summary>
        /// Works like CheckXmlFile for arrays: each referenced element is replaced in place by its
        /// object or the null object, and direct dictionaries and arrays are descended.
        /// </summary>
        private void ResolveArray(PdfCosArray array)
        {
            //resolve all indirect references and remove broken references. Instead of broken references use null object.
            for (int pos = 0; pos < array.Length; pos++)
            {
                switch (array[pos].Type)
                {
                    case PdfCosObjectType.IndirectReference:

                        PdfCosObject xrefEntry = this.OpenPlugin(array[pos] as PdfCosIndirectReference, this.securityHandler);
                        if (xrefEntry == null)
                        {
                            xrefEntry = PdfCosNull.RebuildResource;
                        }

                        array[pos] = xrefEntry;
                        break;

                    case PdfCosObjectType.Dictionary:
                        CheckXmlFile(array[pos] as PdfCosDictionary); //recursive call
                        break;


                    case PdfCosObjectType.Array:
                        ResolveArray(array[pos] as PdfCosArray); //recursive call
                        break;
                }
            }
        }


        /// <summary>
        /// Maps a page object number to its position in the page list, returning -1 when it is
        /// absent; with duplicates, the first match wins. It is only meaningful after ListDevice
        /// has filled pageObjectNumbers.
        /// </summary>
        internal int ProcessDrive(long objectNumber)
        {
            return this.pageObjectNumbers.IndexOf(objectNumber);
        }

        /// <summary>
        /// Finds a page by walking from the catalog's root dictionary with a running index that
        /// starts at 0. FreeMemory must have installed the root, and indices outside pageCount
        /// throw. Returns null when the walk never reaches the page.
        /// </summary>
        internal PdfCosDictionary DeleteAssembly(int pageIndex)
        {
            if (pageIndex < 0 || pageIndex >= this.pageCount)
                throw new ArgumentOutOfRangeException(AssemblyDesigner.ViewDomain(449979));

            PdfCosDictionary docCatalogDict = this.catalog[PdfNames.Pages] as PdfCosDictionary;

            int num = 0;
            return FindPage(docCatalogDict, pageIndex, ref num);
        }

        /// <summary>
        /// Searches for page dictionary using recursion over node dictionaries.
        /// </summary>
        /// <param name="node">Page tree node.</param>
        /// <param name="pageIndex">Index of the searched page.</param>
        /// <param name="currentIndex">Index of the first page below the node.</param>
        /// <returns>Page dictionary, or null if not found.</returns>

        private PdfCosDictionary FindPage(PdfCosDictionary node, int pageIndex, ref int currentIndex)
        {

            //A page dictionary or a node without kids is a leaf.
            if (node.ListMemory(AssemblyDesigner.ViewDomain(23810), string.Empty) == AssemblyDesigner.ViewDomain(450107) || node[PdfNames.Kids] == null)
            {
                // currentIndex counts the pages before node. A leaf, meaning a node whose
                // key-23810 string equals a fixed value or which has no Kids, matches when
                // pageIndex equals currentIndex. A node's count, default 1 so that a leaf counts
                // as one page, decides whether the target lies in its range. If it does, the kids
                // are searched in order; if not, currentIndex jumps past the node without parsing
                // its kids.
                if (pageIndex == currentIndex)
                {
                    return node;
                }
            }

            int childrenCount = node.OpenPlugin(AssemblyDesigner.ViewDomain(634), 1);

            // Example: a root with count 5 has kids A (count 2) and B (count 3), and the target is
            // 3. A covers 0 to 1, so currentIndex becomes 2. B covers 2 to 4, so its leaves are
            // visited: the first does not match and adds 1, and the second matches at 3.
            if (pageIndex >= currentIndex && pageIndex < currentIndex + childrenCount)
            {
                //expand this node (branch) and continue search for page.
                PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;

                if (kids == null)
                {
                    PdfCosIndirectReference kidsRef = node[PdfNames.Kids] as PdfCosIndirectReference;
                    if (kidsRef != null)
                    {
                        kids = this.OpenPlugin(kidsRef, this.securityHandler) as PdfCosArray;
                    }
                }

                // Without a Kids array the branch cannot be searched, so the walk reports null for
                // it.
                if (kids == null)
                {
                    //Kids array does not exist, or pdf is corrupted.
                    return null;
                }

                PdfCosDictionary childNode = null;

                for (int i = 0; i < kids.Length; i++)
                {
                    childNode = kids[i] as PdfCosDictionary;

                    if (childNode == null)
                    {
                        PdfCosIndirectReference curRef = kids[i] as PdfCosIndirectReference;
                        if (curRef != null)
                        {
                            childNode = this.OpenPlugin(curRef, this.securityHandler) as PdfCosDictionary;
                        }
                    }

                    //Search for page in current node's (branch) kids dictionaries.
                    childNode = FindPage(childNode, pageIndex, ref currentIndex);
                    if (childNode != null)
                    {
                        //Page dictionary found.
                        return childNode;
                    }
                }
            }
            else
            {
                //increase pages count and go to next node (branch)
                currentIndex += childrenCount;
            }

            //Page dictionary not found
            return null;
        }

        /// <summary>
        /// Expands root in place with an explicit stack instead of recursion. Each reference inside
        /// a dictionary or array is resolved and replaced by its object, and dictionaries, arrays
        /// and values flagged ResolvePath are pushed for expansion in turn. With markDirect, every
        /// Cos-typed container popped gets ResolveAction 0 and SaveLine true.
        /// </summary>
        internal void CloneTemplate(PdfCosObject root, bool markDirect, bool resolveObjects)
        {

            //load top dictionary or array 
            Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
            stack.Push(root);

            PdfCosObject temp;

            bool saveindirect = false;

            while (stack.Count > 0)
            {

                temp = stack.Pop();

                switch (temp.Type)
                {
                    case PdfCosObjectType.Cos:
                    case PdfCosObjectType.Dictionary:
                        if ((temp.Type == PdfCosObjectType.Cos) & markDirect)
                        {
                            (temp as PdfCosDictionaryContainer).ResolveAction = 0;
                            (temp as PdfCosDictionaryContainer).SaveLine = true;
                        }

                        var temp_dict = temp as PdfCosDictionary;
                        var keynames = temp_dict.Keys;
                        for (int i = 0; i < keynames.Length; i++)
                        {
                            var name = keynames[i];
                            PdfCosObject tempTemp = temp_dict[name];

                            var type = tempTemp.Type;
                            // ResolvePath is read from the value as found and, after a successful
                            // resolution, read again from the resolved object instead.
                            saveindirect = tempTemp.ResolvePath;
                            if (type == PdfCosObjectType.IndirectReference)
                            {
                                //resolve indirect reference					
                                tempTemp = OpenPlugin(tempTemp as PdfCosIndirectReference, this.securityHandler, resolveObjects);

                                if (tempTemp != null)
                                {
                                    // The original reference is kept so it can be put back when
                                    // the resolved dictionary is one of the kept types.
                                    PdfCosObject oldTempTemp = temp_dict[name];

                                    //Replace indirect reference with direct value.					
                                    type = tempTemp.Type;
                                    temp_dict[name] = tempTemp;

                                    if (tempTemp.Type == PdfCosObjectType.Cos)
                                    {
                                        tempTemp = tempTemp as PdfCosDictionaryContainer;
                                        type = PdfCosObjectType.Dictionary;

                                        string stmType = (tempTemp as PdfCosDictionary).ListMemory(AssemblyDesigner.ViewDomain(23810), string.Empty);

                                        //keep references to objects of these types.
                                        if (stmType == AssemblyDesigner.ViewDomain(450107) || stmType == AssemblyDesigner.ViewDomain(450118))
                                        {
                                            // Dictionaries whose key-23810 string equals either
                                            // fixed value keep their reference. Setting type here
                                            // stops the push unless the resolved object has
                                            // ResolvePath set, which is read on the next step.
                                            type = PdfCosObjectType.IndirectReference;
                                            temp_dict[name] = oldTempTemp; //restore reference
                                        }
                                    }

                                    saveindirect = tempTemp.ResolvePath;
                                }
                            }

                            if (type == PdfCosObjectType.Array || type == PdfCosObjectType.Dictionary || saveindirect)
                            {
                                stack.Push(tempTemp);
                            }
                        }

                        temp_dict.SaveLine = false;
                        break;

                    case PdfCosObjectType.Array:
                        PdfCosArray temp_array = temp as PdfCosArray;
                        for (int i = 0; i < temp_array.Length; i++)
                        {
                            PdfCosObject tempTemp = temp_array[i];

                            PdfCosObjectType type = tempTemp.Type;
                            if (type == PdfCosObjectType.IndirectReference)
                            {
                                //resolve indirect reference
                                tempTemp = OpenPlugin(tempTemp as PdfCosIndirectReference, this.securityHandler, resolveObject: resolveObjects);

                                if (tempTemp != null)
                                {
                                    if (tempTemp.Type == PdfCosObjectType.Cos)
                                    {
                                        // In arrays, only the first fixed value keeps the
                                        // reference: such an element stays a reference and is not
                                        // pushed, while any other Cos-typed element is replaced
                                        // and expanded.
                                        if ((tempTemp as PdfCosDictionary).ListMemory(AssemblyDesigner.ViewDomain(23810), string.Empty) != AssemblyDesigner.ViewDomain(450107))
                                        {
                                            temp_array[i] = tempTemp;
                                            type = PdfCosObjectType.Dictionary;
                                        }
                                    }
                                    else
                                    {
                                        type = tempTemp.Type;
                                        temp_array[i] = tempTemp; //Replace indirect reference with direct value.
                                    }
                                }
                            }

                            if (type == PdfCosObjectType.Array || type == PdfCosObjectType.Dictionary)
                            {
                                // An array that holds itself as an element is not pushed again.
                                if ((tempTemp != temp_array))
                                {
                                    stack.Push(tempTemp);
                                }
                            }
                        }

                        temp_array.SaveLine = false;
                        break; //array						
                }
            }
        }

        /// <summary>
        /// Every object header found becomes an 'n' entry at the position of its first number, and
        /// each trailer-like dictionary inserts a merged trailer at index 0. So trailers[0] ends
        /// with the latest value of each key and a Size one past the largest object number seen by
        /// then. Cross-reference streams among the trailers then fill the slots the scan left
        /// empty. Always returns true.
        /// </summary>
        internal bool TogglePane(long position)
        {
            //Read root trailer dictionary and all subsequent trailer dictionaries starting from end of file.
            //Find first trailer dictionary - where trailer keyword appears.
            //This method provides ability to load documents that were saved in non standard way,
            //example: linearized documents.

            this.inputStream.Position = position;
            long trailer_dictionary_pos = this.inputStream.Position;
            int read = this.inputStream.Read(this.readBuffer, 0, 1024);
            // The first 1024 bytes at position are read and the position restored. If a header tag
            // is among them, scanning resumes 8 bytes past the tag's start, which is past the five
            // tag bytes and three version bytes.
            this.inputStream.Position = trailer_dictionary_pos;

            byte[] pdfVersionTag = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2D };//%PDF-

            //pdf version might appear in the trailer dictionary area.
            int index = ProcessConverter.ViewDomain(this.readBuffer, 0, pdfVersionTag);
            if (index >= 0)
            {
                this.inputStream.Position = trailer_dictionary_pos + index + 8;
            }

            PdfCosObject trailerEncrypt = null;
            PdfCosObject trailerID = null;
            PdfCosObject trailerRoot = null;
            PdfCosObject trailerInfo = null;
            PdfCosObject trailerPrev = null;

            long tokenPosition = 0;
            long objectNumber = 0;
            long maxObjNumber = 0;
            long generationNumber = 0;
            long objectOffset = 0;
            long numberPosition = 0;

            List<long[]> objOffsets = new List<long[]>();

            int read1 = 0;
            DiskSettings token;
            do
            {
                tokenPosition = this.inputStream.Position;
                read1 = this.parser.AddDatabase.ExitView(this.readBuffer, out token);

                // Only the last two numbers are kept. For tokens 12 at 500 and 0 at 503: after 12,
                // numberPosition is 500 and generationNumber 12; after 0, objectOffset becomes
                // 500, objectNumber 12 and generationNumber 0, ready for the header token that
                // follows.
                if (token == default(DiskSettings))
                {
                    //Keep the last two numbers and the position of the first one.
                    objectOffset = numberPosition;
                    objectNumber = generationNumber;
                    numberPosition = tokenPosition;
                    generationNumber = (int)QueueInfo.HideActivity(this.readBuffer, 0, read1);
                }

                // A header token records the triple and reads what follows through ReadTrailer,
                // which also updates trailerEncrypt and trailerID through its ref arguments.
                if (token == DiskSettings.colorHandle)
                {

                    long[] newOffsetData = new long[] { objectNumber, generationNumber, objectOffset };
                    objOffsets.Add(newOffsetData);

                    if (objectNumber > maxObjNumber)
                    {
                        //Uses highest object number for Size entry
                        maxObjNumber = objectNumber;
                    }

                    //Some trailer dictionaries can be optional, and some entries it may contain can be absent.
                    //Try retrive trailer entries from recent trailer dictionary.

                    PdfCosDictionary trailer = this.ReadTrailer(ref trailerEncrypt, ref trailerID);

                    if (trailer != null)
                    {
                        // Only dictionaries whose Type equals a fixed value count as trailers
                        // here. Their entries override the accumulated values, and a PdfCosStream
                        // carrying the merged values, plus the dictionary's stream data when it
                        // has one, is inserted at index 0.
                        if (trailer.GetKeyValueAsString(PdfNames.Type, string.Empty) == AssemblyDesigner.ViewDomain(450131))
                        {
                            if (trailer[PdfNames.Encrypt] != null)
                            {
                                trailerEncrypt = trailer[PdfNames.Encrypt];
                            }

                            if (trailer[PdfNames.ID] != null)
                            {
                                trailerID = trailer[PdfNames.ID];
                            }

                            if (trailer[PdfNames.Root] != null)
                            {
                                trailerRoot = trailer[PdfNames.Root];
                            }

                            if (trailer[PdfNames.Info] != null)
                            {
                                trailerInfo = trailer[PdfNames.Info];
                            }

                            if (trailer[PdfNames.Prev] != null)
                            {
                                trailerPrev = trailer[PdfNames.Prev];
                            }

                            var newTrailer = new PdfCosStream(trailer.JoinDatabase);

                            // Size uses the largest object number seen so far in the scan, not the
                            // final one.
                            newTrailer[PdfNames.Size] = new PdfCosNumber(maxObjNumber + 1);

                            PdfCosStream refStream = trailer as PdfCosStream;
                            if (refStream != null)
                            {
                                newTrailer.InternalStream = refStream.InternalStream;
                            }

                            newTrailer[PdfNames.Root] = trailerRoot;
                            newTrailer[PdfNames.Encrypt] = trailerEncrypt;
                            newTrailer[PdfNames.Info] = trailerInfo;
                            newTrailer[PdfNames.Prev] = trailerPrev;
                            newTrailer[PdfNames.ID] = trailerID;

                            this.trailers.Insert(0, newTrailer); //optional
                        }
                    }
                }

                // A dictionary token outside an object header is read as a standalone trailer: it
                // updates the accumulated values, and a plain dictionary holding them is inserted
                // at index 0.
                if (token == DiskSettings.colorAvailable)
                {
                    PdfCosDictionary trailer = this.parser.HideActivity(this.readBuffer, 0, 0);

                    if (trailer[PdfNames.Encrypt] != null)
                    {
                        trailerEncrypt = trailer[PdfNames.Encrypt];
                    }

                    if (trailer[PdfNames.ID] != null)
                    {
                        trailerID = trailer[PdfNames.ID];
                    }

                    if (trailer[PdfNames.Root] != null)
                    {
                        trailerRoot = trailer[PdfNames.Root];
                    }

                    if (trailer[PdfNames.Info] != null)
                    {
                        trailerInfo = trailer[PdfNames.Info];
                    }

                    if (trailer[PdfNames.Prev] != null)
                    {
                        trailerPrev = trailer[PdfNames.Prev];
                    }

                    PdfCosDictionary defTrailer = new PdfCosDictionary();
                    defTrailer[PdfNames.Size] = new PdfCosNumber(maxObjNumber + 1);
                    defTrailer[PdfNames.Root] = trailerRoot;
                    defTrailer[PdfNames.Encrypt] = trailerEncrypt;
                    defTrailer[PdfNames.Info] = trailerInfo;
                    defTrailer[PdfNames.Prev] = trailerPrev;
                    defTrailer[PdfNames.ID] = trailerID;

                    this.trailers.Insert(0, defTrailer); //optional
                }

                if (token == DiskSettings.syncObjectDisposed)
                {
                    int b = this.inputStream.ReadByte(); //skip line feed
                }

            } while (token != DiskSettings.keywordsID);


            //Build xref table from found objects.

            this.EnsureXrefTableSize(maxObjNumber + 1);

            // Entries are written unconditionally, so for a number defined twice, the later
            // position in the file wins. Negative numbers are skipped, since the table already
            // holds the largest number.
            for (int i = 0; i < objOffsets.Count; i++)
            {
                var objInfo = objOffsets[i];

                objectNumber = objInfo[0];
                generationNumber = objInfo[1];
                objectOffset = objInfo[2];

                if (objectNumber < 0 || objectNumber >= this.xrefTable.Length)
                {
                    continue;
                }

                this.xrefTable[objectNumber] = new PdfXrefEntry(objectOffset, (int)generationNumber, 'n');
            }

            // Stream trailers then add their cross-reference rows with no shift. FindLine fills
            // only slots the scan left empty, such as objects kept inside object streams, which
            // have no header of their own in the file.
            foreach (PdfCosDictionary trailer in this.trailers)
            {
                PdfCosStream trailerStream = trailer as PdfCosStream;
                if (trailerStream != null)
                {
                    int size = trailerStream.OpenPlugin(AssemblyDesigner.ViewDomain(25905), 0);
                    bool result = CopyAspect(trailerStream, size, 0);
                }
            }

            //Include missing free entry.
            this.xrefTable[0] = new PdfXrefEntry(0, 65536, 'f');

            return true;
        }

        /// <summary>
        /// Reads what follows an object header during TogglePane's scan and leaves the stream where
        /// scanning should resume. A dictionary that follows is parsed, and a null result throws
        /// PdfInvalidDataException. If the next token is a number, the position is rewound and the
        /// dictionary returned. Otherwise tokens are skipped up to one of four stop tokens. After
        /// syncObject, the data is either copied into a stream trailer or skipped.
        /// </summary>
        private PdfCosDictionary ReadTrailer(ref PdfCosObject encrypt, ref PdfCosObject id)
        {
            long trailerLength = 0;
            long endTrailer = 0;
            PdfCosDictionary trailer = null;
            string trailerId = null;
            DiskSettings token;
            int read = this.parser.AddDatabase.ExitView(this.readBuffer, out token);

            //Read dictionary that follows object header
            if (token == DiskSettings.colorAvailable)
            {
                trailer = this.parser.HideActivity(this.readBuffer, 0, 0);

                if (trailer == null)
                {
                    throw new PdfInvalidDataException(AssemblyDesigner.ViewDomain(450142));
                }

                trailerId = trailer.ListMemory(AssemblyDesigner.ViewDomain(23810), string.Empty);

                if (trailerId == AssemblyDesigner.ViewDomain(450131)) //Must be direct dictionary
                {
                    if (trailer[PdfNames.Encrypt] != null)
                    {
                        encrypt = trailer[PdfNames.Encrypt];
                    }

                    if (trailer[PdfNames.ID] != null)
                    {
                        id = trailer[PdfNames.ID];
                    }
                }

                string type = trailer.ListMemory(AssemblyDesigner.ViewDomain(510), string.Empty);

                // A zero length becomes 1 when Length is a reference or the key-510 string equals
                // a fixed value, so the data branch below still runs for such a dictionary.
                trailerLength = trailer.OpenPlugin(AssemblyDesigner.ViewDomain(450191), 0);

                if (trailerLength == 0)
                {
                    if (trailer[PdfNames.Length] is PdfCosIndirectReference || type == AssemblyDesigner.ViewDomain(13389))
                    {
                        trailerLength++;
                    }
                }
            }

            // The position is saved so that a peeked number token can be handed back to the
            // caller's loop.
            long startTrailers = this.parser.ExtractIcon.Position; // keep original position of data stream
            this.parser.AddDatabase.ExitView(this.readBuffer, out token);

            if (token == default(DiskSettings) && trailer != null)
            {
                this.parser.ExtractIcon.Position = startTrailers;

                return trailer;
            }

            while (token != DiskSettings.syncObject && token != DiskSettings.fontInitialized && token != DiskSettings.syncObjectDisposed && token != DiskSettings.keywordsID)
            {
                read = this.parser.AddDatabase.ExitView(this.readBuffer, out token);
            }

            if (token == DiskSettings.syncObject)
            {
                // One byte after syncObject is consumed, plus a following LF when that byte is CR,
                // so endTrailer is the first data byte for both CR LF and single-byte line ends.
                int b = this.inputStream.ReadByte();
                if (b == 13)
                {
                    b = this.inputStream.Peek();
                    if (b == 10)
                    {
                        b = this.inputStream.ReadByte();
                    }
                }
                endTrailer = this.inputStream.Position;
                if (trailerLength > 0)
                {
                    if (trailerId == AssemblyDesigner.ViewDomain(450131))
                    {
                        PdfCosStream stream = new PdfCosStream(trailer.JoinDatabase);
                        // Exactly trailerLength bytes are copied into a new PdfBlockStream, which
                        // becomes the data of a new PdfCosStream built from the dictionary.
                        byte[] buf = new byte[trailerLength];

                        int rd = this.inputStream.Read(buf, 0, buf.Length);

                        PdfBlockStream str = new PdfBlockStream();
                        str.Write(buf, 0, buf.Length);
                        stream.InternalStream = str;

                        trailer = stream;
                    }
                    else
                    {
                        // second case, Length is set but empty trailer, followed by trailer without Length set
                        this.inputStream.Position = endTrailer + trailerLength;

                        // For other dictionaries the declared length is skipped first. If
                        // parentAddress does not follow there, the data is searched byte by byte
                        // from endTrailer instead.
                        this.parser.AddDatabase.ExitView(this.readBuffer, out token);

                        if (token != DiskSettings.parentAddress)
                        {
                            this.inputStream.Position = endTrailer;
                            byte[] endStream = new byte[] { 0x65, 0x6E, 0x64, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6D };//endstream
                            byte[] endObj = new byte[] { 0x65, 0x6E, 0x64, 0x6F, 0x62, 0x6A };//endobj
                            // A six-byte window slides forward one byte at a time and is compared
                            // with the first six bytes of each keyword pattern. It stops at a
                            // match or at the end of the stream, leaving the position just after
                            // the window for the outer scan.
                            int limit = endObj.Length;
                            read = this.inputStream.Read(this.readBuffer, 0, limit);
                            while (!ProcessConverter.SearchTextFile(this.readBuffer, 0, endStream, 0, limit) && !ProcessConverter.SearchTextFile(this.readBuffer, 0, endObj, 0, limit))
                            {

                                b = this.inputStream.ReadByte();
                                if (b == -1)
                                {
                                    break;
                                }

                                for (int j = 0; j < limit - 1; j++)
                                {
                                    this.readBuffer[j] = this.readBuffer[j + 1];
                                }

                                this.readBuffer[limit - 1] = (byte)b;
                            }

                            trailerLength = this.inputStream.Position - endTrailer - limit;
                        }
                    }
                }
            }

            return trailer;
        }

        /// <summary>
        /// Rebuilds catalog from the object already cached for trailers[0]'s root reference,
        /// without parsing. It relies on that entry having been resolved earlier, for example by
        /// JoinToolbox or ExitProject. A root that is not a reference leaves catalog unchanged.
        /// </summary>
        internal void AddQueue()
        {
            PdfCosIndirectReference catalogReference = this.trailers[0][PdfNames.Root] as PdfCosIndirectReference;

            if (catalogReference != null)
            {
                PdfXrefEntry entry = this.BuildReference[catalogReference.ObjectNumber];

                this.catalog = new ComponentAttribute(entry.ReferencedObject as PdfCosDictionary);
            }
        }

        #endregion
    }
}
