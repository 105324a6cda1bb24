using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Holds all parse state for one document. The constructor only creates empty lists, and no
    /// method clears the trailer list or the xref table, so loading twice with the same instance
    /// accumulates sections from both loads.
    /// </summary>
    internal class AddinProvider
    {
        /// <summary>
        /// Every seek in this class moves this wrapper, and _reader was built on it, so seeking
        /// _stream positions the parser for its next ExtractSelection call.
        /// </summary>
        private EmulatorStream _stream;
        /// <summary>
        /// Parser bound to _stream; methods set its position by seeking _stream and then ask it for
        /// the next token or object, reading into _buffer1.
        /// </summary>
        private MenuProvider _reader;
        /// <summary>
        /// Handler passed to every resolve. It is null until DeleteMenu, RemoveDrive or
        /// GenerateDevice assigns it, and LoadPendingStreams skips its decrypt step when it is a
        /// VectorManager.
        /// </summary>
        private PdfSecurityHandler _securityHandlerCore;

        /// <summary>
        /// Three characters taken after the header by DetachMenu; stays null if no header is found
        /// in the first 1024 bytes.
        /// </summary>
        private string _pdfVersion;
        /// <summary>
        /// Offset parsed after the startxref keyword by BatchBuildOptions; DeleteMenu uses it as
        /// the first section to read.
        /// </summary>
        private long _trailerPosition;
        /// <summary>
        /// Latched by the first LoadSelection call that recognises a section, so _positiveOffset
        /// records only the kind of that first section.
        /// </summary>
        private bool _xrefTablePos;
        /// <summary>
        /// False when the first section read was an xref table, true when it was an xref stream;
        /// exposed through ShowControl.
        /// </summary>
        private bool _positiveOffset;
        /// <summary>
        /// ReadXrefTable and OrderNode append, so index 0 is the section startxref points to and
        /// later indexes follow the previous-section chain. ShowQueue inserts at 0 instead, so the
        /// trailer scanned last ends up first. Most methods read only index 0.
        /// </summary>
        private List<PdfCosDictionary> _trailerDictionaries;
        /// <summary>
        /// Wrapped catalog set by InsertStub or FormatPlugin; every method that reads catalog
        /// entries dereferences it without a null check, so one of those must run first.
        /// </summary>
        private ConditionAttribute _rootDictionary;
        private PdfCosDictionary _ocPropertiesDictionary;
        private PdfCosDictionary _acroFormDictionary;
        /// <summary>
        /// Filled by CheckForm with whatever the trailer Info reference resolves to, and exposed as
        /// CopyMenu.
        /// </summary>
        private PdfCosDictionaryContainer _pageRootDictionary;
        /// <summary>
        /// Indexed by object number, grown only through EnsureXrefTableSize. A null slot means no
        /// section listed that number. Each entry caches its parsed object in ReferencedObject, and
        /// the first section read for a number keeps its entry.
        /// </summary>
        private PdfXrefEntry[] _xrefTable;
        /// <summary>
        /// Page dictionaries collected by ResolvePageTree and BatchBuildProject; ExitOptions
        /// indexes it by page number before falling back to JoinLine.
        /// </summary>
        private List<PdfCosDictionaryContainer> _pageLeafDictionaries;
        /// <summary>
        /// Original object numbers of leaf pages in traversal order; SearchSymbol maps an object
        /// number back to a page index through it.
        /// </summary>
        private List<long> _pageLeafObjectNumbers;
        /// <summary>
        /// Page count taken from the pages root by HideTextFile; JoinLine, EditDisk and
        /// DeployTeltanex reject page numbers outside 0 to _leafCount - 1.
        /// </summary>
        private int _leafCount;
        /// <summary>
        /// 5,242,880-byte (5 MiB) scratch buffer shared by every tokenizer call, object parse and
        /// stream read; a nested resolve overwrites it, so its contents are only valid until the
        /// next parse.
        /// </summary>
        private byte[] _buffer1 = new byte[5242880];

        internal AddinProvider(Stream stream)
        {
            // The caller's stream is wrapped once, and both the parser and all direct reads in
            // this class go through this wrapper.
            _stream = new EmulatorStream(stream);
            _reader = new MenuProvider(_stream);
            _trailerDictionaries = new List<PdfCosDictionary>();
            _pageLeafDictionaries = new List<PdfCosDictionaryContainer>();
            _pageLeafObjectNumbers = new List<long>();
        }

        /// <summary>
        /// Builds the security handler from the trailer entry under key
        /// QueueTree.EditDockingPane(453022) and gives it to the parser; DeleteMenu calls this when
        /// its removeKeywords flag is set.
        /// </summary>
        internal void RemoveDrive(string rootID)
        {
            // At least one trailer must have been read, so DeleteMenu or ShowQueue has to run
            // before this.
            if (_trailerDictionaries.Count == 0)
            {
                throw new PdfInvalidDataException(QueueTree.EditDockingPane(486032));
            }

            PdfCosDictionary rootDictionary = null;
            // A VectorManager is put in place before the entry is resolved, so that entry and the
            // objects it references are read through that handler rather than a handler left over
            // from earlier.
            _securityHandlerCore = new VectorManager();

            // The entry may be an indirect reference, which is resolved through the xref table, or
            // a direct dictionary, which is used as is.
            PdfCosIndirectReference rootObj = _trailerDictionaries[0][QueueTree.EditDockingPane(453022)] as PdfCosIndirectReference;
            if (rootObj != null)
            {
                rootDictionary = DeleteDrive(rootObj, _securityHandlerCore) as PdfCosDictionary;
            }
            else
            {
                rootDictionary = _trailerDictionaries[0][QueueTree.EditDockingPane(453022)] as PdfCosDictionary;
            }

            if (rootDictionary != null)
            {
                // Resolves every reference inside the dictionary in place, without the deep reset,
                // so the handler factory sees direct values only.
                SplitQueue(rootDictionary, false, true);
                byte[] ownerPassword = null;

                // When the array under key QueueTree.EditDockingPane(25746) has two or more
                // elements, its first element's bytes are passed on as the second factory
                // argument; with zero or one element, null is passed.
                PdfCosArray IDArr = _trailerDictionaries[0][QueueTree.EditDockingPane(25746)] as PdfCosArray;
                if (IDArr != null)
                {
                    if (IDArr.Length > 1)
                    {
                        // The cast assumes element 0 is a string; any other object type makes this
                        // line throw.
                        ownerPassword = (IDArr[0] as PdfCosString).BinaryValue;
                    }
                }

                // The handler returned here replaces the VectorManager and is handed to the
                // parser, so every later parse through _reader uses it.
                _securityHandlerCore = PdfStandardSecurityHandler.ViewDeployment(rootDictionary, ownerPassword, rootID);
                _reader.RemoveVector = _securityHandlerCore;
            }
        }

        /// <summary>
        /// Variant of RemoveDrive that also runs one check on the resulting standard handler. It
        /// returns true when the trailer entry is not an indirect reference, does not resolve to a
        /// dictionary container, or removeKeywords is neither 1 nor 2.
        /// </summary>
        internal bool GenerateDevice(string rootID, int removeKeywords)
        {
            bool res = true;

            // As in RemoveDrive, resolution of the trailer entry happens with a VectorManager in
            // place.
            _securityHandlerCore = new VectorManager();

            // Only the indirect form of the entry is handled here; a direct dictionary in the
            // trailer leaves res at true.
            PdfCosIndirectReference rootObj = _trailerDictionaries[0][QueueTree.EditDockingPane(453022)] as PdfCosIndirectReference;
            if (rootObj != null)
            {
                PdfCosDictionaryContainer rootDictionary = DeleteDrive(rootObj, _securityHandlerCore) as PdfCosDictionaryContainer;
                if (rootDictionary != null)
                {
                    SplitQueue(rootDictionary, false, true);
                    byte[] ownerPassword = null;

                    PdfCosArray IDArr = _trailerDictionaries[0][QueueTree.EditDockingPane(25746)] as PdfCosArray;
                    if (IDArr != null)
                    {
                        if (IDArr.Length > 1)
                        {
                            ownerPassword = (IDArr[0] as PdfCosString).BinaryValue;
                        }
                    }

                    byte[] fileKey1;
                    byte[] o;
                    byte[] fileKey2;
                    byte[] u;
                    byte[] userPassword;

                    // DisableCondition returns the handler and five byte arrays through out
                    // parameters; only fileKey1 and o are used below.
                    _securityHandlerCore = PdfStandardSecurityHandler.DisableCondition(rootDictionary, ownerPassword, rootID, out fileKey1, out o, out fileKey2, out u, out userPassword);

                    // removeKeywords selects which check to run on fileKey1 and o: 1 calls
                    // DeployActivator, 2 calls ShowControl, and any other value keeps res at true.
                    switch (removeKeywords)
                    {
                        case 1:
                            // The cast to PdfStandardSecurityHandler assumes DisableCondition
                            // returned that type; any other type leaves null here and the call
                            // throws.
                            res = (_securityHandlerCore as PdfStandardSecurityHandler).DeployActivator(fileKey1, o);
                            break;
                        case 2:
                            res = (_securityHandlerCore as PdfStandardSecurityHandler).ShowControl(fileKey1, o);
                            break;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Replaces the catalog with a ConditionAttribute wrapper and puts the wrapper into the
        /// xref table, so later resolves of the catalog's number return the wrapper rather than
        /// re-parsing.
        /// </summary>
        internal void InsertStub()
        {
            // Only an indirect Root entry is accepted; a direct catalog in the trailer makes this
            // throw.
            PdfCosIndirectReference catalogObj = _trailerDictionaries[0][PdfNames.Root] as PdfCosIndirectReference;
            if (catalogObj == null)
            {	// cannot find catalog dictionary
                throw new PdfInvalidDataException(QueueTree.EditDockingPane(486125));
            }

            // The catalog must resolve to a dictionary container; a plain dictionary or stream
            // fails the cast and throws below.
            PdfCosDictionaryContainer catalogDict = DeleteDrive(catalogObj, _securityHandlerCore) as PdfCosDictionaryContainer;
            if (catalogDict == null)
            {	//unable to resolve catalog dictionary
                throw new PdfInvalidDataException(QueueTree.EditDockingPane(486202));
            }

            //create copy with original object number
            _rootDictionary = new ConditionAttribute((PdfCosDictionary)catalogDict);
            // The wrapper keeps the original object number, which is also stored as
            // OriginalObjectNumber, and the file offset, so code that writes objects back can
            // still map it to its source.
            _rootDictionary.BatchBuildOptions = catalogDict.BatchBuildOptions;
            _rootDictionary.OriginalObjectNumber = catalogDict.BatchBuildOptions;
            _rootDictionary.FileOffset = catalogDict.FileOffset;
            // Indexing by BatchBuildOptions assumes it holds the catalog's object number, as set
            // when DeleteDrive parsed or wrapped it.
            _xrefTable[catalogDict.BatchBuildOptions].ReferencedObject = _rootDictionary;
        }

        /// <summary>
        /// Resolves the catalog's OCProperties entry and, inside its D configuration, the ON, OFF
        /// and Locked arrays, replacing indirect references with the resolved objects in place.
        /// </summary>
        internal void FreeDomain()
        {
            //optional content properties dictionary is property of catalog dictionary
            _ocPropertiesDictionary = _rootDictionary[PdfNames.OCProperties] as PdfCosDictionary;
            // When OCProperties is an indirect reference, the resolved dictionary is stored only
            // in the field; the catalog keeps the reference.
            if (_ocPropertiesDictionary == null)
            {	//document catalog oc properties entry can be indirect reference to dictionary
                PdfCosIndirectReference indirectObj = _rootDictionary[PdfNames.OCProperties] as PdfCosIndirectReference;
                if (indirectObj != null)
                {
                    _ocPropertiesDictionary = DeleteDrive(indirectObj, _securityHandlerCore) as PdfCosDictionary;
                }
            }

            //if ocProperties entry exists
            if (_ocPropertiesDictionary != null)
            {
                //the d entry may be indirect reference to dictionary
                PdfCosDictionary defaultConfigObj = _ocPropertiesDictionary[PdfNames.D] as PdfCosDictionary;
                // A D entry that is an indirect reference is resolved and written back into
                // OCProperties, so later readers of the dictionary see the direct value.
                if (defaultConfigObj == null)
                {	//the d entry may be indirect reference to dictionary
                    PdfCosIndirectReference indirectObj = _ocPropertiesDictionary[PdfNames.D] as PdfCosIndirectReference;
                    if (indirectObj != null)
                    {
                        defaultConfigObj = DeleteDrive(indirectObj, _securityHandlerCore) as PdfCosDictionary;
                        if (defaultConfigObj != null)
                        {
                            _ocPropertiesDictionary[PdfNames.D] = defaultConfigObj;
                        }
                    }
                }

                //if default ocg configuration dict exists
                if (defaultConfigObj != null)
                {
                    //the on entry may be indirect reference to array
                    PdfCosArray onArray = defaultConfigObj[PdfNames.ON] as PdfCosArray;
                    // ON, OFF and Locked are each handled the same way: a direct array is used as
                    // is, and a reference is resolved and written back only when it yields an
                    // array.
                    if (onArray == null)
                    {	//the on entry may be indirect reference to array
                        PdfCosIndirectReference indirectObj = defaultConfigObj[PdfNames.ON] as PdfCosIndirectReference;
                        if (indirectObj != null)
                        {
                            onArray = DeleteDrive(indirectObj, _securityHandlerCore) as PdfCosArray;
                            if (onArray != null)
                            {
                                defaultConfigObj[PdfNames.ON] = onArray;
                            }
                        }
                    }

                    //the off entry may be indirect reference to array
                    PdfCosArray offArray = defaultConfigObj[PdfNames.OFF] as PdfCosArray;
                    if (offArray == null)
                    {	//the off entry may be indirect reference to array
                        PdfCosIndirectReference indirectObj = defaultConfigObj[PdfNames.OFF] as PdfCosIndirectReference;
                        if (indirectObj != null)
                        {
                            offArray = DeleteDrive(indirectObj, _securityHandlerCore) as PdfCosArray;
                            if (offArray != null)
                            {
                                defaultConfigObj[PdfNames.OFF] = offArray;
                            }
                        }
                    }

                    //the Locked entry may be indirect reference to array
                    PdfCosArray lockedArray = defaultConfigObj[PdfNames.Locked] as PdfCosArray;
                    if (lockedArray == null)
                    {	//the Locked entry may be indirect reference to array
                        PdfCosIndirectReference indirectObj = defaultConfigObj[PdfNames.Locked] as PdfCosIndirectReference;
                        if (indirectObj != null)
                        {
                            lockedArray = DeleteDrive(indirectObj, _securityHandlerCore) as PdfCosArray;
                            if (lockedArray != null)
                            {
                                defaultConfigObj[PdfNames.Locked] = lockedArray;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the catalog AcroForm entry and, inside it, DR and the Font dictionary under DR,
        /// then resolves every reference inside that font dictionary with SplitQueue.
        /// </summary>
        internal void RemoveFunction()
        {
            //inteactive form dictionary is property of document catalog dictionary
            _acroFormDictionary = _rootDictionary[PdfNames.AcroForm] as PdfCosDictionary;
            // As with OCProperties, an indirect AcroForm entry is stored in _acroFormDictionary
            // but not written back into the catalog.
            if (_acroFormDictionary == null)
            {	//the acroform entry may be indirect reference to dictionary
                PdfCosIndirectReference indirectObj = _rootDictionary[PdfNames.AcroForm] as PdfCosIndirectReference;
                if (indirectObj != null)
                {
                    _acroFormDictionary = DeleteDrive(indirectObj, _securityHandlerCore) as PdfCosDictionary;
                }
            }

            if (_acroFormDictionary != null)
            {
                PdfCosDictionary drObj = _acroFormDictionary[PdfNames.DR] as PdfCosDictionary;
                if (drObj == null)
                {	//may be indirect reference 
                    PdfCosIndirectReference indirectObj = _acroFormDictionary[PdfNames.DR] as PdfCosIndirectReference;
                    if (indirectObj != null)
                    {
                        drObj = DeleteDrive(indirectObj, _securityHandlerCore) as PdfCosDictionary;
                        if (drObj != null)
                        {
                            // DR is written back only when the reference resolves to a dictionary;
                            // other results leave the reference in place and skip the font step.
                            _acroFormDictionary[PdfNames.DR] = drObj;
                        }
                    }
                }

                if (drObj != null)
                {
                    PdfCosDictionary fontObj = drObj[PdfNames.Font] as PdfCosDictionary;
                    if (fontObj == null)
                    {	//may be indirect reference 
                        PdfCosIndirectReference indirectObj = drObj[PdfNames.Font] as PdfCosIndirectReference;
                        if (indirectObj != null)
                        {
                            fontObj = DeleteDrive(indirectObj, _securityHandlerCore) as PdfCosDictionary;
                            if (fontObj != null)
                            {
                                drObj[PdfNames.Font] = fontObj;
                            }
                        }
                    }

                    if (fontObj != null)
                    {
                        // Non-deep pass, so dictionary containers inside the fonts keep their
                        // object numbers and are not marked for copying.
                        SplitQueue(fontObj, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the trailer Info reference into _pageRootDictionary; a direct Info dictionary,
        /// or one that is not a dictionary container, leaves the field unchanged or null.
        /// </summary>
        internal void CheckForm()
        {
            //trailer dictionary
            PdfCosIndirectReference infoDictIndirectObj = _trailerDictionaries[0][PdfNames.Info] as PdfCosIndirectReference;
            if (infoDictIndirectObj != null)
            {
                _pageRootDictionary = DeleteDrive(infoDictIndirectObj, _securityHandlerCore) as PdfCosDictionaryContainer;
            }
        }

        /// <summary>
        /// Runs the two page-tree passes: ResolvePageTree first, then BatchBuildProject on a
        /// cleared leaf list, so the list ends up holding only the leaves the second pass finds.
        /// </summary>
        internal void SplitActivator()
        {
            // Pages must already be a direct dictionary, which HideTextFile arranges; an indirect
            // entry makes the cast yield null and ResolvePageTree throws.
            PdfCosDictionary pageTreeRootObj = _rootDictionary[PdfNames.Pages] as PdfCosDictionary;
            ResolvePageTree(pageTreeRootObj);
            _pageLeafDictionaries.Clear();
            BatchBuildProject(pageTreeRootObj);
        }

        /// <summary>
        /// Resolves the catalog's Pages reference to a dictionary container, stores it back into
        /// the catalog, resolves an indirect Count, and sets _leafCount from that Count; every
        /// page-number method depends on this having run.
        /// </summary>
        internal PdfCosDictionary HideTextFile()
        {
            // Pages must still be an indirect reference here, so calling this a second time throws
            // once the entry has been replaced below.
            PdfCosIndirectReference rootPageObj = _rootDictionary[PdfNames.Pages] as PdfCosIndirectReference;
            if (rootPageObj == null)
            {
                throw new PdfInvalidDataException(QueueTree.EditDockingPane(486273));
            }

            PdfCosDictionaryContainer rootPageDict = null ;
            PdfCosObject rootPageDictObj = DeleteDrive(rootPageObj, _securityHandlerCore, true);
            // The resolved root must be a dictionary or a dictionary container; anything else,
            // including a null resolve, is rejected.
            if (rootPageDictObj == null || (rootPageDictObj.Type != PdfCosObjectType.Dictionary && rootPageDictObj.Type != PdfCosObjectType.Cos))
            {
                throw new PdfInvalidDataException(QueueTree.EditDockingPane(486360));
            }

            if (rootPageDictObj.Type == PdfCosObjectType.Dictionary)
            {
                // A plain dictionary is wrapped so it carries the reference's object number as
                // both its current and its original number.
                rootPageDict = new PdfCosDictionaryContainer(rootPageDictObj as PdfCosDictionary);
                rootPageDict.BatchBuildOptions = rootPageObj.ObjectNumber;
                rootPageDict.OriginalObjectNumber = rootPageObj.ObjectNumber;
            }
            else
            {
                rootPageDict = rootPageDictObj as PdfCosDictionaryContainer;
            }

            _rootDictionary[PdfNames.Pages] = rootPageDict;
            if (rootPageDict[PdfNames.Count] != null)
            {
                if (rootPageDict[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
                {
                    PdfCosObject pageCountObj = DeleteDrive(rootPageDict[PdfNames.Count] as PdfCosIndirectReference, _securityHandlerCore, true);
                    // The resolved Count is stored back directly, so the read of Count below can
                    // see a direct value instead of a reference.
                    rootPageDict[PdfNames.Count] = pageCountObj;
                }
            }

            // Count is read with a default of 0 under key QueueTree.EditDockingPane(14248); a
            // missing Count gives _leafCount 0, and then every page lookup is out of range.
            _leafCount = rootPageDict.OrderResource(QueueTree.EditDockingPane(14248), 0);
            return rootPageDict;
        }

        /// <summary>
        /// Walks the page tree from the given node, resolving Kids and fixing Parent links. Nodes
        /// whose Kids length differs from their count are rebuilt recursively, and nodes whose
        /// counts match have their direct kids appended to _pageLeafDictionaries.
        /// </summary>
        private void ResolvePageTree(PdfCosDictionary pageTreeRootDict)
        {
            // The node is marked with a null value under key QueueTree.EditDockingPane(486433)
            // while it is processed, so a tree that refers back to a node already on the recursion
            // path returns here instead of recursing again.
            if (pageTreeRootDict[QueueTree.EditDockingPane(486433)] != null)
            {
                return;
            }
            pageTreeRootDict[QueueTree.EditDockingPane(486433)] = PdfCosNull.ResolveGroup;

            PdfCosArray kidsArr = pageTreeRootDict[PdfNames.Kids] as PdfCosArray;
            if (kidsArr == null)
            {   // the kids array may be missing or may be indirect reference to array
                PdfCosIndirectReference kidsArrayObj = pageTreeRootDict[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsArrayObj != null)
                {
                    // An indirect Kids is resolved but not written back into the node.
                    kidsArr = DeleteDrive(kidsArrayObj, _securityHandlerCore) as PdfCosArray;
                }
            }

            int childCount = pageTreeRootDict.OrderResource( QueueTree.EditDockingPane(14248), 0);
            if (kidsArr != null)
            {
                // A count mismatch, for example 3 kids under a node whose count says 5, means the
                // count covers grandchildren, so each indirect kid is resolved, relinked and
                // descended into.
                if (kidsArr.Length != childCount)
                {	// actual leaf count does not match specified count
                    // need to rebuild pages tree
                    for (int i = 0; i < kidsArr.Length; i++)
                    {
                        PdfCosIndirectReference pageRefObj = kidsArr[i] as PdfCosIndirectReference;
                        if (pageRefObj != null)
                        {
                            PdfCosDictionary pageDict = DeleteDrive(pageRefObj, _securityHandlerCore) as PdfCosDictionary;
                            if (pageDict != null)
                            {
                                // The kid's Parent is pointed at this direct node and the Kids
                                // slot is replaced by the dictionary, so the tree becomes a graph
                                // of direct objects.
                                pageDict[PdfNames.Parent] = pageTreeRootDict;
                                kidsArr[i] = pageDict;

                                ResolvePageTree(pageDict);
                            }
                        }
                    }

                    // Kids arrays and nodes touched here get DisableAssembly cleared.
                    kidsArr.DisableAssembly = false;
                }
                else
                {
                    // With matching counts, only kids that are already direct dictionaries are
                    // processed; an indirect kid in this branch is skipped.
                    for (int i = 0; i < kidsArr.Length; i++)
                    {
                        PdfCosDictionary pageDict = kidsArr[i] as PdfCosDictionary;
                        if (pageDict != null)
                        {
                            // some buggy applications do not update 'parent' when inserting pages
                            // in Kids array, which could break page tree navigation
                            pageDict[PdfNames.Parent] = pageTreeRootDict;

                            PdfCosDictionaryContainer leafPageDict = pageDict as PdfCosDictionaryContainer;
                            if (leafPageDict == null)
                            {
                                // Kids that are plain dictionaries are wrapped before being
                                // listed, so every element of the leaf list is a container.
                                leafPageDict = new PdfCosDictionaryContainer(pageDict);
                            }

                            _pageLeafDictionaries.Add(leafPageDict);
                        }
                    }
                }
            }

            // Called with the same key as the marker set on entry, as the step paired with it
            // before the node is left.
            pageTreeRootDict.SplitQueue( QueueTree.EditDockingPane(486433));
            pageTreeRootDict.DisableAssembly = false;
        }

        /// <summary>
        /// Second page-tree pass. It resolves Kids and Parent, descends into every kid, removes
        /// kids that do not resolve to dictionaries while adjusting the counts above them, and
        /// records each node without Kids as a leaf in both leaf lists.
        /// </summary>
        internal void BatchBuildProject(PdfCosDictionary pageTreeRootDict)
        {
            // Same in-progress marker as ResolvePageTree, so a node reached twice during one walk
            // is processed only once.
            if (pageTreeRootDict[QueueTree.EditDockingPane(486433)] != null)
            {
                return;
            }

            // Becomes true only when a leaf is wrapped and swapped into its parent's Kids, and is
            // returned through DisableAssembly on that leaf at the end.
            bool replaced = false;

            // mark page tree node as processed
            pageTreeRootDict[QueueTree.EditDockingPane(486433)] = PdfCosNull.ResolveGroup;

            PdfCosArray kidsArr = pageTreeRootDict[PdfNames.Kids] as PdfCosArray;
            if (kidsArr == null)
            {	// the kids array may be missing or may be indirect reference to array
                PdfCosIndirectReference kidsArrayObj = pageTreeRootDict[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsArrayObj != null)
                {
                    kidsArr = DeleteDrive(kidsArrayObj, _securityHandlerCore) as PdfCosArray;
                }
            }

            // An indirect Parent is replaced by the resolved object; as the existing note says,
            // the reference form is lost.
            PdfCosIndirectReference parObj = pageTreeRootDict[PdfNames.Parent] as PdfCosIndirectReference;
            if (parObj != null)
            {
                // we lose /Parent reference, so we will not be able to walk up the page tree
                pageTreeRootDict[PdfNames.Parent] = DeleteDrive(parObj, _securityHandlerCore);
            }

            if (kidsArr != null)
            {
                for (int i = 0; i < kidsArr.Length; i++)
                {
                    PdfCosDictionary pageDict = kidsArr[i] as PdfCosDictionary;
                    if (pageDict == null)
                    {
                        PdfCosIndirectReference pageRefObj = kidsArr[i] as PdfCosIndirectReference;
                        if (pageRefObj != null)
                        {
                            pageDict = DeleteDrive(pageRefObj, _securityHandlerCore) as PdfCosDictionary;
                        }
                    }

                    if (pageDict != null)
                    {
                        // Every kid that resolves is written back as a direct dictionary before
                        // recursing, so the tree below this node holds no page references
                        // afterwards.
                        kidsArr[i] = pageDict;
                        BatchBuildProject(pageDict);
                    }
                    else
                    {
                        // remove invalid element from Kids array
                        kidsArr.RemoveAt(i);
                        i--;

                        // fix page count
                        PdfCosDictionary treeDict = pageTreeRootDict;
                        PdfCosDictionary parent = pageTreeRootDict;
                        // Walks from this node up through Parent links, resolving indirect
                        // parents, and lowers every nonzero count by one. For example, a node with
                        // count 3 under a root with count 10 ends with 2 and 9, while a count of 0
                        // is left alone.
                        while (treeDict != null)
                        {
                            int pageCount = treeDict.OrderResource(PdfNames.Count, 0);
                            if (pageCount != 0)
                            {
                                pageCount--;
                                treeDict[PdfNames.Count] = new PdfCosNumber(pageCount);
                            }

                            parent = treeDict[PdfNames.Parent] as PdfCosDictionary;
                            if (parent == null)
                            {
                                PdfCosIndirectReference parentRefObj = treeDict[PdfNames.Parent] as PdfCosIndirectReference;
                                if (parentRefObj != null)
                                {
                                    parent = DeleteDrive(parentRefObj, _securityHandlerCore) as PdfCosDictionary;
                                }
                            }
                            treeDict = parent;
                        }
                    }
                }

                kidsArr.DisableAssembly = false;
            }
            else
            {
                // page tree node didn't contain Kids array, so it is a leaf node
                PdfCosDictionaryContainer leafPage = pageTreeRootDict as PdfCosDictionaryContainer;
                // A leaf that is a plain dictionary is wrapped. The wrapper replaces the original
                // in the parent's Kids only when Parent is already a container holding a direct
                // Kids array that contains this exact dictionary.
                if (leafPage == null)
                {
                    leafPage = new PdfCosDictionaryContainer(pageTreeRootDict);
                    PdfCosDictionaryContainer parentDict = leafPage[PdfNames.Parent] as PdfCosDictionaryContainer;
                    if (parentDict != null)
                    {
                        PdfCosArray kidsArray = parentDict[PdfNames.Kids] as PdfCosArray;
                        if (kidsArray != null)
                        {
                            int index = kidsArray.IndexOf(pageTreeRootDict);
                            if (index != -1)
                            {
                                kidsArray[index] = leafPage;
                                // The wrapper is a new object and does not carry the node's
                                // marker, but this call uses the same marker key as the call made
                                // at the end of the method.
                                leafPage.SplitQueue(QueueTree.EditDockingPane(486433));
                                replaced = true;
                            }
                        }
                    }
                }

                // Leaves are recorded in depth-first order, which is the page order, so list index
                // n corresponds to page n.
                _pageLeafDictionaries.Add(leafPage);
                if (leafPage != null)
                {
                    _pageLeafObjectNumbers.Add(leafPage.OriginalObjectNumber);
                }
            }

            pageTreeRootDict.SplitQueue(QueueTree.EditDockingPane(486433));
            pageTreeRootDict.DisableAssembly = replaced;
        }
        /// <summary>
        /// Collects leaf object numbers starting from the direct Pages dictionary, which
        /// HideTextFile must have put in place.
        /// </summary>
        internal void EnableSymbol()
        {
            PdfCosDictionary pageTreeRootObj = _rootDictionary[PdfNames.Pages] as PdfCosDictionary;
            EnableSymbol(pageTreeRootObj);
        }


        /// <summary>
        /// Like BatchBuildProject at the top level: the root's kids are resolved and inlined, and
        /// each kid is then handed to BatchBuildProject, which appends to both leaf lists.
        /// </summary>
        private void EnableSymbol(PdfCosDictionary pageTreeRootDict)
        {
            if (pageTreeRootDict[QueueTree.EditDockingPane(486433)] != null)
            {
                return;
            }

            // mark page tree node as processed
            pageTreeRootDict[QueueTree.EditDockingPane(486433)] = PdfCosNull.ResolveGroup;

            PdfCosArray kidsArr = pageTreeRootDict[PdfNames.Kids] as PdfCosArray;
            if (kidsArr == null)
            {	// the kids array may be missing or may be indirect reference to array
                PdfCosIndirectReference kidsArrayObj = pageTreeRootDict[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsArrayObj != null)
                {
                    kidsArr = DeleteDrive(kidsArrayObj, _securityHandlerCore) as PdfCosArray;
                }
            }

            if (kidsArr != null)
            {
                for (int i = 0; i < kidsArr.Length; i++)
                {
                    PdfCosDictionary pageDict = kidsArr[i] as PdfCosDictionary;
                    if (pageDict == null)
                    {
                        PdfCosIndirectReference pageRefObj = kidsArr[i] as PdfCosIndirectReference;
                        if (pageRefObj != null)
                        {
                            pageDict = DeleteDrive(pageRefObj, _securityHandlerCore) as PdfCosDictionary;
                        }
                    }

                    if (pageDict != null)
                    {
                        kidsArr[i] = pageDict;
                        BatchBuildProject(pageDict);
                    }
                }

                kidsArr.DisableAssembly = false;
            }
            else
            {
                // A root without Kids is itself the only leaf; the cast assumes it is a dictionary
                // container, and a plain dictionary makes the cast yield null here.
                _pageLeafObjectNumbers.Add((pageTreeRootDict as PdfCosDictionaryContainer).OriginalObjectNumber);
            }

            pageTreeRootDict.SplitQueue(QueueTree.EditDockingPane(486433));
            pageTreeRootDict.DisableAssembly = false;
        }

        /// <summary>
        /// Parses every xref entry that has no cached object. Uncompressed objects are read at
        /// their offset, streams whose data is not loaded get their bytes read using an indirect
        /// Length, objects inside object streams are unpacked, and free entries get the null
        /// object.
        /// </summary>
        internal void CopyOutline()
        {
            for (int i = 0; i < _xrefTable.Length; i++)
            {
                // Null slots are object numbers that no section listed; they stay null.
                if (_xrefTable[i] == null)
                {	// this means that _xrefTable[i] == PdfCosNull but was not recovered from xref table
                    continue;
                }

                if (_xrefTable[i].ReferencedObject == null)
                {
                    switch (_xrefTable[i].Type)
                    {
                        case 'n': //uncompressed
                            _stream.Seek(_xrefTable[i].Offset, SeekOrigin.Begin);
                            // The object is parsed at its offset with loading enabled and cached
                            // immediately, so a failure later in this case still leaves the parsed
                            // dictionary in the table.
                            _xrefTable[i].ReferencedObject = _reader.ExtractSelection(_buffer1, true);

                            PdfCosStream objStm = _xrefTable[i].ReferencedObject as PdfCosStream;
                            // Only streams with a positive data position and no data yet are read
                            // here; a direct Length is not used by this path.
                            if ((objStm == null) || (objStm.PublishSolution <= 0L))
                                continue;

                            if (objStm.InternalStream != null)
                                continue;

                            PdfCosIndirectReference posLengthRef = objStm[PdfNames.Length] as PdfCosIndirectReference;
                            if (posLengthRef == null)
                                continue;

                            PdfCosNumber lengthObj = DeleteDrive(posLengthRef, _securityHandlerCore) as PdfCosNumber;
                            if (lengthObj == null)
                            {	// heuristic: this is abnormal condition
                                // probably broken document, assume uncompressed 
                                // try best guess - width * height * 3 if all else fails
                                int width = objStm.OrderResource(PdfNames.Width, 0);
                                int height = objStm.OrderResource(PdfNames.Height, 0);
                                lengthObj = new PdfCosNumber(width * height * 3);
                            }

                            if (lengthObj == null)
                                continue;

                            // The data is read from the stream's data position with the length,
                            // object number and generation, so the handler can work per object.
                            long oldPos = _stream.Seek(objStm.PublishSolution, SeekOrigin.Begin);
                            int len = (int)lengthObj.Value;
                            objStm.InternalStream = _reader.DisposeStub(
                                len,
                                (int)objStm.BatchBuildOptions,
                                (int)objStm.SequenceNumber,
                                _securityHandlerCore,
                                _buffer1);

                            continue;

                        case 'o': // object stream

                            // For an object-stream entry, Offset holds the object number of the
                            // containing stream, which is resolved like any other object.
                            PdfCosIndirectReference objIndRef = new PdfCosIndirectReference((int)_xrefTable[i].Offset, 0);
                            PdfCosStream ostm = DeleteDrive(objIndRef, _securityHandlerCore) as PdfCosStream;
                            if (ostm == null)
                                continue;

                            // Unpacking writes every object that belongs to this stream into its
                            // own xref slot, so later slots of the same stream are usually already
                            // cached when the loop reaches them.
                            ReadObjectStream(ostm, i);

                            continue;

                        case 'f':
                            // Free entries cache the shared null object, so they are not visited
                            // again.
                            _xrefTable[i].ReferencedObject = PdfCosNull.ResolveGroup;
                            continue;

                        default:
                            continue;
                    }
                }
            }

        }

        /// <summary>
        /// Same scan as CopyOutline, but streams without data are only queued and read together at
        /// the end by LoadPendingStreams, which can find their lengths from neighbouring object
        /// offsets. Object streams are read directly from their indirect Length.
        /// </summary>
        internal void FindSolution()
        {
            // Queued streams are keyed by object number, so a number can be queued only once.
            Dictionary<int, PdfCosStream> encryptedObjs = new Dictionary<int, PdfCosStream>();

            // scan the XREF table 
            for (int i = 0; i < _xrefTable.Length; i++)
            {
                if (_xrefTable[i] == null)
                {	// this means that _xrefTable[i] == PdfCosNull but was not recovered from xref table
                    continue;
                }

                if (_xrefTable[i].ReferencedObject == null)
                {
                    switch (_xrefTable[i].Type)
                    {
                        case 'n': //uncompressed

                            long objPos = _stream.Seek(_xrefTable[i].Offset, SeekOrigin.Begin);
                            _xrefTable[i].ReferencedObject = _reader.ExtractSelection(_buffer1, true);

                            PdfCosStream objStm = _xrefTable[i].ReferencedObject as PdfCosStream;
                            if (objStm == null)
                            {
                                continue;
                            }

                            if (objStm.PublishSolution <= 0L)
                            {
                                continue;
                            }

                            // A stream whose data is already present but empty is queued again, so
                            // it is re-read.
                            if (objStm.InternalStream != null)
                            {
                                if (objStm.InternalStream.Length != 0)
                                    continue;
                            }

                            // schedule stream for further processing
                            encryptedObjs[i] = objStm;

                            continue;

                        case 'o': // object stream

                            PdfCosIndirectReference objIndRef = new PdfCosIndirectReference((int)_xrefTable[i].Offset, 0);
                            PdfCosStream ostm = DeleteDrive(objIndRef, _securityHandlerCore) as PdfCosStream;
                            if (ostm == null)
                                continue;

                            // An object stream without data needs its bytes before it can be
                            // unpacked, so it is read here from an indirect Length instead of
                            // being queued.
                            if (ostm.InternalStream == null)
                            {   // looks like unoptimized document
                                // do decryption here
                                PdfCosIndirectReference lenRef = ostm[PdfNames.Length] as PdfCosIndirectReference;
                                if (lenRef != null)
                                {
                                    PdfCosNumber lenObj = DeleteDrive(lenRef, _securityHandlerCore) as PdfCosNumber;
                                    if (lenObj != null)
                                    {
                                        long oldPos = _stream.Seek(ostm.PublishSolution, SeekOrigin.Begin);
                                        int len = (int)lenObj.Value;
                                        ostm.InternalStream = _reader.DisposeStub(
                                            len,
                                            (int)ostm.BatchBuildOptions,
                                            (int)ostm.SequenceNumber,
                                            _securityHandlerCore,
                                            _buffer1);

                                        // Removed from the queue by its original number in case an
                                        // earlier iteration queued the same stream as a plain 'n'
                                        // entry.
                                        encryptedObjs.Remove((int)ostm.OriginalObjectNumber);
                                    }
                                }
                            }

                            // When the object stream still has no data, unpacking is skipped and
                            // the objects it holds stay unresolved.
                            if (ostm.InternalStream == null)
                            {	//unable to decode object stream == not getting loaded
                                continue;
                            }
                            ReadObjectStream(ostm, i);

                            continue;

                        case 'f':
                            _xrefTable[i].ReferencedObject = PdfCosNull.ResolveGroup;
                            continue;

                        default:
                            continue;
                    }
                }
            }

            if (encryptedObjs.Count > 0)
            {
                LoadPendingStreams(encryptedObjs);
            }
        }

        /// <summary>
        /// Fills in data for queued streams. The length comes from Length or, when that is missing,
        /// from the distance to the next object offset in the file. It can be corrected when the
        /// gap to the next object is much larger than declared, and cut at the last endstream
        /// marker before decrypting.
        /// </summary>
        private void LoadPendingStreams(Dictionary<int, PdfCosStream> encryptedObjs)
        {
            // encrypted objects may not have /Length entry and are normally encrypted to end of file
            // locate next object in file based on file offsets to determine how much data to decrypt
            long[] sortedOffsets = GetSortedOffsets();

            foreach (KeyValuePair<int, PdfCosStream> encryptedObjects in encryptedObjs)
            {
                PdfCosStream ostm = encryptedObjects.Value;
                // Key QueueTree.EditDockingPane(439) is read as the filter name, defaulting to
                // empty; it controls whether a missing length forces the adjustment below.
                string filterName = ostm.SearchSymbol(QueueTree.EditDockingPane(439), "");
                PdfCosNumber len = null;
                PdfCosIndirectReference lenRef = ostm[PdfNames.Length] as PdfCosIndirectReference;
                if (lenRef != null)
                {
                    len = DeleteDrive(lenRef, _securityHandlerCore) as PdfCosNumber;
                }
                else
                {
                    len = ostm[PdfNames.Length] as PdfCosNumber;
                }

                if (len == null)
                {	// heuristic: try to determine actual length
                    // A missing or non-numeric Length becomes 0, which the offset search below may
                    // replace with the gap to the next object.
                    len = new PdfCosNumber(0);
                }

                bool noLengthFound = false;

                long oldPos = _stream.Seek(ostm.PublishSolution, SeekOrigin.Begin);
                int objLen = (int)len.Value;

                int actualLen = 0;

                // The search starts from the object's own offset in the xref table, not from the
                // data position.
                long streamStartOffset = _xrefTable[encryptedObjects.Key].Offset;
                int offsetPos = Array.IndexOf<long>(sortedOffsets, streamStartOffset);
                if (offsetPos != -1)
                {   // stream offset was located at expected place
                    // Skips every sorted offset equal to this object's offset, so duplicates do
                    // not produce a zero gap; the first larger offset, if any, marks the next
                    // object.
                    for (; offsetPos < sortedOffsets.Length; offsetPos++)
                    {
                        if (sortedOffsets[offsetPos] != streamStartOffset)
                        {
                            break;
                        }
                    }

                    if (offsetPos == sortedOffsets.Length)
                    {	// end of file
                        // When no later offset exists, the data is taken to run to the end of the
                        // file. Example: data at 9000 in a 9500-byte file gives 500.
                        actualLen = (int)(_reader.ExitTreeNode.Length - ostm.PublishSolution);
                    }
                    else
                    {	// next object follows
                        actualLen = (int)(sortedOffsets[offsetPos] - ostm.PublishSolution);
                    }

                    // Only an unknown length is replaced here; a declared length is kept and only
                    // checked against actualLen below.
                    if (objLen == 0)
                    {	// no length found, recalculated
                        objLen = actualLen;
                        noLengthFound = true;
                    }
                }

                // A recalculated length forces raw reading and trimming unless the filter name
                // equals QueueTree.EditDockingPane(12840).
                bool forceLengthAdjustment = filterName != QueueTree.EditDockingPane(12840) && noLengthFound;

                if (objLen > 0)
                {
                    // Subtracts the length of the string from QueueTree.EditDockingPane(486450).
                    // If the offset was not found, actualLen starts at 0, so this leaves it
                    // negative and the declared length is used unchanged.
                    actualLen -= QueueTree.EditDockingPane(486450).Length;
                    // A declared length is trusted unless the gap exceeds it by more than 8 bytes.
                    // Example: declared 100, data at 1000, next object at 1200 gives 200 minus the
                    // string length; if that is above 108, it replaces the declared length and
                    // forces trimming.
                    if (actualLen > objLen + 8 /* endstream + EOL marker */)
                    {	// lengt encoded in stream dictionary is probably incorrect
                        forceLengthAdjustment = true;
                        objLen = actualLen;
                    }

                    if (actualLen != 0)
                    {
                        if (forceLengthAdjustment)
                        {   // read raw data first, without decrypting
                            // With forced adjustment, the bytes are first read through a new
                            // VectorManager, so the data can be trimmed before the real handler is
                            // applied.
                            ostm.InternalStream = _reader.DisposeStub(objLen,
                                (int)ostm.BatchBuildOptions,
                                (int)ostm.SequenceNumber,
                                new VectorManager(), _buffer1);

                            // cut off stream at the last 'endstream' marker to avoid
                            // garbage interfering with further decrypting
                            byte[] endStreamMarker = new byte[]{ 101, 110, 100, 115, 116, 114, 101, 97, 109 };	// endstream
                            byte[] buf = new byte[endStreamMarker.Length];

                            if (ostm.InternalStream.Length > endStreamMarker.Length)
                            {
                                long seekPos = ostm.InternalStream.Length - endStreamMarker.Length;
                                // Scans backwards one byte at a time from the last position where
                                // the marker fits, and stops at the first match, which is the last
                                // marker in the data.
                                while (seekPos > 0)
                                {
                                    ostm.InternalStream.Position = seekPos;
                                    int res = ostm.InternalStream.Read(buf, 0, buf.Length);
                                    if (BookmarkAttribute.ReplaceVector(endStreamMarker, 0, buf, 0, endStreamMarker.Length))
                                    {   // found endstream
                                        break;
                                    }

                                    seekPos--;
                                }

                                if (seekPos > 0)
                                {
                                    // Data is cut just before the marker found. If no marker is
                                    // found, data of 21 bytes or less is emptied and longer data
                                    // is kept whole.
                                    ostm.InternalStream.SetLength(seekPos);
                                }
                                else if (ostm.InternalStream.Length <= 21)
                                {
                                    ostm.InternalStream.SetLength(0);
                                }
                            }
                            else
                            {
                                // Data no longer than the marker cannot contain it, so it is
                                // emptied.
                                ostm.InternalStream.SetLength(0);
                            }

                            if (ostm.InternalStream.Length > 0)
                            {
                                // Decryption runs only on non-empty data and only when the current
                                // handler is not a VectorManager; the result replaces the raw
                                // data.
                                if (!(_securityHandlerCore is VectorManager))
                                {
                                    ostm.InternalStream = _securityHandlerCore.BatchBuildProject(ostm.InternalStream, (int)ostm.BatchBuildOptions, (int)ostm.SequenceNumber) as PdfStream;
                                }
                            }
                        }
                        else
                        {   // decrypt stream later when requested
                            // Without forced adjustment, the declared or computed length is read
                            // through the current handler in one step.
                            ostm.InternalStream = _reader.DisposeStub(objLen,
                                (int)ostm.BatchBuildOptions,
                                (int)ostm.SequenceNumber,
                                _securityHandlerCore, _buffer1);
                        }
                    }
                    else
                    {   // zero-length stream; create empty stream
                        // A non-positive computed gap leaves an empty stream rather than no
                        // stream, so the entry is not queued again by the emptiness checks
                        // elsewhere.
                        ostm.InternalStream = new PdfBlockStream();
                    }
                }
                else
                {   // zero-length stream; create empty stream
                    // A length of 0, with no offset to estimate from, also leaves an empty stream.
                    ostm.InternalStream = new PdfBlockStream();
                }
            }
        }

        /// <summary>
        /// Copies every entry's Offset into an array the size of the xref table and sorts it
        /// ascending; null slots contribute 0, so the array always has one value per slot.
        /// </summary>
        private long[] GetSortedOffsets()
        {
            long[] sortedOffsets = new long[_xrefTable.Length];

            for (int i = 0; i < _xrefTable.Length; i++)
            {
                if (_xrefTable[i] != null)
                {
                    sortedOffsets[i] = _xrefTable[i].Offset;
                }
            }
            Array.Sort(sortedOffsets);
            return sortedOffsets;
        }

        /// <summary>
        /// Looks up the named entry in the catalog, then falls back to the Names dictionary. It
        /// resolves an indirect value, writes it back into whichever dictionary held it, and
        /// resolves every reference inside a dictionary or array value.
        /// </summary>
        internal void PublishDirectory(string areaName)
        {
            PdfCosDictionary areaDict = _rootDictionary;
            PdfCosObject areaObj = areaDict[areaName];
            // Only a missing catalog entry triggers the Names lookup; an entry that is present but
            // null-like stays in the catalog.
            if (areaObj == null)// reference to area may be in names dictionary
            {
                PdfCosDictionary namesObj = _rootDictionary[PdfNames.Names] as PdfCosDictionary;
                if (namesObj == null)
                {	// name obj may be indirect reference to dictionary
                    PdfCosIndirectReference namesRefObj = _rootDictionary[PdfNames.Names] as PdfCosIndirectReference;
                    if (namesRefObj != null)
                    {
                        namesObj = DeleteDrive(namesRefObj, _securityHandlerCore) as PdfCosDictionary;
                        if (namesObj != null)
                        {	// link resolved dictionary
                            // The resolved Names dictionary is stored in the catalog, so the other
                            // name-tree methods find it direct next time.
                            _rootDictionary[PdfNames.Names] = namesObj;
                        }
                    }
                }

                if (namesObj != null)
                {
                    areaDict = namesObj;
                    areaObj = areaDict[areaName];
                }
            }

            if (areaObj != null)
            {
                if (areaObj.Type == PdfCosObjectType.IndirectReference)
                {	// fix unresolved reference
                    areaObj = DeleteDrive(areaObj as PdfCosIndirectReference, _securityHandlerCore);
                }
            }

            if (areaObj != null)
            {	// link resolved dictionary
                areaDict[areaName] = areaObj;
                if (areaObj.Type == PdfCosObjectType.Cos || areaObj.Type == PdfCosObjectType.Dictionary || areaObj.Type == PdfCosObjectType.Array)
                {
                    // Non-deep pass with full loading, so containers inside the entry keep their
                    // object numbers.
                    SplitQueue(areaObj, false, true);
                }
            }
        }

        /// <summary>
        /// Runs ResolvePageTree from the direct Pages dictionary, then resolves the catalog
        /// Outlines entry and runs a deep pass over it; returns the outline dictionary or null.
        /// </summary>
        internal PdfCosDictionary ClearQueue()
        {
            PdfCosDictionary pageTreeRootDict = _rootDictionary[PdfNames.Pages] as PdfCosDictionary;
            ResolvePageTree(pageTreeRootDict);

            PdfCosDictionary outlineObj = _rootDictionary[PdfNames.Outlines] as PdfCosDictionary;
            if (outlineObj == null)
            {	// outline collection dictionary may be indirect reference to dictionary
                PdfCosIndirectReference outlineRefObj = _rootDictionary[PdfNames.Outlines] as PdfCosIndirectReference;
                if (outlineRefObj != null)
                {
                    outlineObj = DeleteDrive(outlineRefObj, _securityHandlerCore) as PdfCosDictionary;
                }
            }

            if (outlineObj != null)
            {
                // The deep pass resets the object numbers of dictionary containers it meets to 0
                // and sets their DisableAssembly, marking the outline objects as new objects.
                SplitQueue(outlineObj, true, true);
            }

            return outlineObj;
        }

        /// <summary>
        /// Resolves the Names dictionary and its JavaScript entry, writing both back, then runs a
        /// deep pass over the JavaScript tree.
        /// </summary>
        internal void ExitCondition()
        {
            PdfCosDictionary namesDictObj = _rootDictionary[PdfNames.Names] as PdfCosDictionary;
            if (namesDictObj == null)
            {	//name dictionary may be indirect reference to dictionary
                PdfCosIndirectReference namesRefObj = _rootDictionary[PdfNames.Names] as PdfCosIndirectReference;
                if (namesRefObj != null)
                {
                    namesDictObj = DeleteDrive(namesRefObj, _securityHandlerCore) as PdfCosDictionary;
                    if (namesDictObj != null)
                    {	// link resolved dictionary
                        _rootDictionary[PdfNames.Names] = namesDictObj;
                    }
                }
            }

            if (namesDictObj != null)
            {
                PdfCosDictionary javascriptObj = namesDictObj[PdfNames.JavaScript] as PdfCosDictionary;
                if (javascriptObj == null)
                {	//name dictionary may be indirect reference to dictionary
                    PdfCosIndirectReference javascriptRefObj = namesDictObj[PdfNames.JavaScript] as PdfCosIndirectReference;
                    if (javascriptRefObj != null)
                    {
                        javascriptObj = DeleteDrive(javascriptRefObj, _securityHandlerCore) as PdfCosDictionary;
                    }
                }
                if (javascriptObj != null)
                {	// link resolved dictionary
                    // The resolved tree is stored back into Names before the pass, so the pass
                    // works on the object the document now holds.
                    namesDictObj[PdfNames.JavaScript] = javascriptObj;
                    SplitQueue(javascriptObj, true, true);
                }
            }
        }

        /// <summary>
        /// Same pattern for EmbeddedFiles; all is passed to SplitQueue as the load flag for every
        /// reference it resolves.
        /// </summary>
        internal void BatchBuildDirectory(bool all)
        {
            PdfCosDictionary namesDictObj = _rootDictionary[PdfNames.Names] as PdfCosDictionary;
            if (namesDictObj == null)
            {	//names dictionary may be indirect reference to dictionary
                PdfCosIndirectReference namesRefObj = _rootDictionary[PdfNames.Names] as PdfCosIndirectReference;
                if (namesRefObj != null)
                {
                    namesDictObj = DeleteDrive(namesRefObj, _securityHandlerCore) as PdfCosDictionary;
                    if (namesDictObj != null)
                    {	// link resolved dictionary
                        _rootDictionary[PdfNames.Names] = namesDictObj;
                    }
                }
            }

            if (namesDictObj != null)
            {
                PdfCosDictionary eFilesObj = namesDictObj[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if (eFilesObj == null)
                {	//names dictionary may be indirect reference to dictionary
                    PdfCosIndirectReference eFilesRefObj = namesDictObj[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
                    if (eFilesRefObj != null)
                    {
                        eFilesObj = DeleteDrive(eFilesRefObj, _securityHandlerCore) as PdfCosDictionary;
                    }
                }
                if (eFilesObj != null)
                {	// link resolved dictionary
                    namesDictObj[PdfNames.EmbeddedFiles] = eFilesObj;
                    SplitQueue(eFilesObj, true, all);
                }
            }
        }

        /// <summary>
        /// Same pattern for the Dests name tree, with a deep pass and full loading.
        /// </summary>
        internal void ResolveNode()
        {
            PdfCosDictionary namesDictObj = _rootDictionary[PdfNames.Names] as PdfCosDictionary;
            if (namesDictObj == null)
            {	//names dictionary may be indirect reference to dictionary
                PdfCosIndirectReference namesRefObj = _rootDictionary[PdfNames.Names] as PdfCosIndirectReference;
                if (namesRefObj != null)
                {
                    namesDictObj = DeleteDrive(namesRefObj, _securityHandlerCore) as PdfCosDictionary;
                    if (namesDictObj != null)
                    {	// link resolved dictionary
                        _rootDictionary[PdfNames.Names] = namesDictObj;
                    }
                }
            }

            if (namesDictObj != null)
            {
                PdfCosDictionary destsObj = namesDictObj[PdfNames.Dests] as PdfCosDictionary;
                if (destsObj == null)
                {	//names dictionary may be indirect reference to dictionary
                    PdfCosIndirectReference destsRefObj = namesDictObj[PdfNames.Dests] as PdfCosIndirectReference;
                    if (destsRefObj != null)
                    {
                        destsObj = DeleteDrive(destsRefObj, _securityHandlerCore) as PdfCosDictionary;
                    }
                }

                if (destsObj != null)
                {	// link resolved dictionary
                    namesDictObj[PdfNames.Dests] = destsObj;
                    SplitQueue(destsObj, true, true);
                }
            }
        }

        /// <summary>
        /// Returns the page at the index after resolving its direct entries in place. Annotations
        /// and contents are handled only when the flags ask for them. Resource sub-dictionaries are
        /// inlined, and every other indirect value is replaced by its object.
        /// </summary>
        internal PdfCosDictionary EditDisk(int pageNumber, bool removeAnnotations, bool removeContent)
        {
            if (pageNumber < 0 || pageNumber >= _leafCount)
            {
                throw new ArgumentOutOfRangeException(QueueTree.EditDockingPane(486487));
            }

            PdfCosDictionary page = JoinLine(pageNumber);
            // The keys are copied before the loop, so writing values back during the loop does not
            // disturb the iteration.
            string[] keys = page.Keys;
            foreach (string key in keys)
            {
                // For the key matched by QueueTree.EditDockingPane(16187), the Annots entry is
                // resolved only when removeAnnotations is set.
                if (key == QueueTree.EditDockingPane(16187))
                {
                    if (!removeAnnotations)
                    {
                        continue;
                    }

                    // resolve annotations
                    SplitQueue(page[PdfNames.Annots], false, true);
                }
                else if (key == QueueTree.EditDockingPane(452235))
                {
                    if (!removeContent)
                    {
                        continue;
                    }

                    // resolve contents
                    PdfCosObject contents = page[PdfNames.Contents];
                    if (contents.Type != PdfCosObjectType.IndirectReference)
                    {
                        continue;
                    }

                    PdfCosIndirectReference contentsRef = contents as PdfCosIndirectReference;
                    long contentObjectNumber = contentsRef.ObjectNumber;
                    contents = DeleteDrive(contentsRef, _securityHandlerCore);
                    // A single content object is not inlined: its cached object is dropped from
                    // the xref slot and Contents becomes a one-element array holding the original
                    // reference, so the next resolve of that number parses it again.
                    if (contents.Type == PdfCosObjectType.Cos)
                    {
                        _xrefTable[contentObjectNumber].ReferencedObject = null;	// drop content object
                        PdfCosArray contentArr = new PdfCosArray();
                        contentArr.Add(contentsRef);

                        page[PdfNames.Contents] = contentArr;
                    }
                    else if (contents.Type == PdfCosObjectType.Array)
                    {	// drop content object, including contents specified as indirect references to arraies
                        // When the reference pointed to an array, the array is inlined and the
                        // cached copy is dropped from the xref slot.
                        _xrefTable[contentObjectNumber].ReferencedObject = null;
                        page[PdfNames.Contents] = contents;
                    }
                }
                else if (key == QueueTree.EditDockingPane(456159))
                {
                    PdfCosObject resourcesObj = page[PdfNames.Resources];
                    if (resourcesObj.Type == PdfCosObjectType.IndirectReference)
                    {
                        resourcesObj = DeleteDrive(resourcesObj as PdfCosIndirectReference, _securityHandlerCore);
                    }

                    if (resourcesObj == null)
                    {
                        continue;
                    }

                    page[PdfNames.Resources] = resourcesObj;
                    // The cast assumes the resolved resources are a dictionary; any other object
                    // type leaves null and the next line throws.
                    PdfCosDictionary resDict = resourcesObj as PdfCosDictionary;
                    PdfCosIndirectReference childRef;
                    childRef = resDict[PdfNames.Font] as PdfCosIndirectReference;
                    if (childRef != null)
                    {
                        resDict[PdfNames.Font] = DeleteDrive(childRef, _securityHandlerCore);
                    }

                    childRef = resDict[PdfNames.XObject] as PdfCosIndirectReference;
                    if (childRef != null)
                    {
                        resDict[PdfNames.XObject] = DeleteDrive(childRef, _securityHandlerCore);
                    }

                    childRef = resDict[PdfNames.ColorSpace] as PdfCosIndirectReference;
                    if (childRef != null)
                    {
                        resDict[PdfNames.ColorSpace] = DeleteDrive(childRef, _securityHandlerCore);
                    }

                    childRef = resDict[PdfNames.Pattern] as PdfCosIndirectReference;
                    if (childRef != null)
                    {
                        resDict[PdfNames.Pattern] = DeleteDrive(childRef, _securityHandlerCore);
                    }

                    childRef = resDict[PdfNames.Shading] as PdfCosIndirectReference;
                    if (childRef != null)
                    {
                        resDict[PdfNames.Shading] = DeleteDrive(childRef, _securityHandlerCore);
                    }

                    childRef = resDict[PdfNames.Properties] as PdfCosIndirectReference;
                    if (childRef != null)
                    {
                        resDict[PdfNames.Properties] = DeleteDrive(childRef, _securityHandlerCore);
                    }

                    resDict.DisableAssembly = false;
                }
                else
                {
                    // Any other key whose value is an indirect reference is replaced by the
                    // resolved object; direct values are left alone.
                    PdfCosObject itemObj = page[key];
                    if (itemObj.Type == PdfCosObjectType.IndirectReference)
                    {	// fix unresolved reference
                        itemObj = DeleteDrive(itemObj as PdfCosIndirectReference, _securityHandlerCore);
                        page[key] = itemObj;
                    }
                }
            }

            page.DisableAssembly = false;
            return page;
        }

        /// <summary>
        /// Returns page dictionaries for the given indexes with resources, boxes and rotation
        /// inherited from their ancestors. With resetResources, each page is replaced by the result
        /// of XmlFileCollection.ExtractActivator and given a deep pass.
        /// </summary>
        internal PdfCosDictionary[] ExitOptions(int[] pageNumbers, bool resetResources, bool inheritAttributes)
        {
            // The live table is saved and restored at the end. With resetResources on and
            // inheritAttributes off, the loop works on copies of every entry, so objects it caches
            // or replaces go into the copies and the live table keeps its entries.
            PdfXrefEntry[] xrefTableClone = _xrefTable;
            //we need to clone reference array ONLY if we are resetting resources
            if ((true == resetResources) && (false == inheritAttributes))
            {
                PdfXrefEntry[] xrefTableClone1 = new PdfXrefEntry[_xrefTable.Length];

                for (int counter = 0; counter < xrefTableClone1.Length; counter++)
                {
                    if (_xrefTable[counter] != null)
                    {
                        // Null slots stay null, and every other slot gets a new entry built from
                        // the old one.
                        xrefTableClone1[counter] = new PdfXrefEntry(_xrefTable[counter]);
                    }
                }

                _xrefTable = xrefTableClone1;
            }

            PdfCosDictionary[] res = new PdfCosDictionary[pageNumbers.Length];
            for (int i = 0; i < pageNumbers.Length; i++)
            {
                PdfCosDictionary page = null;
                // The leaf list is used when it is long enough; otherwise JoinLine walks the tree.
                // An index of _leafCount or more makes JoinLine throw.
                if (pageNumbers[i] < _pageLeafDictionaries.Count)
                {
                    page = _pageLeafDictionaries[pageNumbers[i]];
                }

                if (page == null)
                {
                    page = JoinLine(pageNumbers[i]);
                }
                // Resources are inherited before a possible reset, so the replaced page starts
                // from the merged resources.
                InheritResources(page);
                if (resetResources)
                {
                    // The cast assumes the page is a dictionary container; leaves taken from the
                    // list always are, while pages found by JoinLine may not be.
                    long origOffs = (page as PdfCosDictionaryContainer).OriginalObjectNumber;
                    page = XmlFileCollection.ExtractActivator(page);
                    (page as PdfCosDictionaryContainer).OriginalObjectNumber = origOffs;	// preserve original object number
                    // The deep pass marks all reachable containers as new objects; the Annots copy
                    // below then drops the array object that came from the file.
                    SplitQueue(page, true, true);

                    // strip Annots reference to parent, 
                    // otherwise it would reference parent dictionary in original file 
                    // and force copy of page tree during save
                    PdfCosArray annots = page[PdfNames.Annots] as PdfCosArray;
                    if (annots != null)
                    {
                        PdfCosArray newAnnots = new PdfCosArray();
                        for (int j = 0; j < annots.Length; j++)
                        {
                            newAnnots.Add(annots[j]);
                        }
                        page[PdfNames.Annots] = newAnnots;
                    }
                }

                // Boxes and rotation are filled only when the page has no value of its own;
                // existing values always win.
                InheritBox(page, PdfNames.MediaBox);
                InheritBox(page, PdfNames.CropBox);
                InheritBox(page, PdfNames.TrimBox);
                InheritBox(page, PdfNames.BleedBox);
                InheritBox(page, PdfNames.ArtBox);
                InheritPageRotation(page);
                res[i] = page;
            }
            // Restores the live table whether or not it was replaced above.
            _xrefTable = xrefTableClone;
            return res;
        }

        /// <summary>
        /// Copies the named box from the nearest ancestor that has one when the page lacks it. An
        /// indirect Parent is followed through cached xref objects only, and a direct Parent chain
        /// is followed with a visited set, resolving an indirect box value when needed.
        /// </summary>
        private void InheritBox(PdfCosDictionary pageDict, PdfCosName boxName)
        {
            if (pageDict[boxName] == null)
            {
                // inherit [box] from parent
                PdfCosArray boxVal = null;
                if (pageDict[PdfNames.Parent] != null)
                {
                    // When Parent is a reference, this loop runs and the direct-chain loop below
                    // finds nothing; when Parent is direct, the reverse holds, so only one walk
                    // contributes a value.
                    PdfCosIndirectReference parentRef = pageDict[PdfNames.Parent] as PdfCosIndirectReference;
                    // the tree may be inherited through multiple hops
                    while (parentRef != null)
                    {	// locate page tree root entry
                        // Uses NavigateEditor, so inside ExitOptions it reads whichever table is
                        // current.
                        PdfXrefEntry xrefEntry = NavigateEditor[parentRef.ObjectNumber];
                        if (xrefEntry == null)
                        {	// this should not happen
                            break;
                        }

                        // Only ancestors already parsed are consulted; an uncached ancestor ends
                        // the walk without resolving it.
                        PdfCosDictionary parentDict = xrefEntry.ReferencedObject as PdfCosDictionary;
                        if (parentDict == null)
                        {	// this should not happen
                            break;
                        }

                        // Only a direct array counts here; a box stored as a reference in this
                        // chain is not followed.
                        boxVal = parentDict[boxName] as PdfCosArray;
                        if (boxVal != null)
                        {	// found it
                            break;
                        }

                        parentRef = parentDict[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    // the tree may be a direct dictionary inside of the parent page
                    // recursive definition of trees is disallowed, but it is better to be safe
                    HashSet<PdfCosDictionary> visitedParents = new HashSet<PdfCosDictionary>();
                    PdfCosDictionary par = pageDict[PdfNames.Parent] as PdfCosDictionary;
                    while (par != null)
                    {
                        if (visitedParents.Contains(par))
                        {   // protect against recursion
                            break;
                        }
                        visitedParents.Add(par);

                        boxVal = par[boxName] as PdfCosArray;
                        if (boxVal == null)
                        {	// may by indirect reference to array
                            PdfCosIndirectReference boxRef = par[boxName] as PdfCosIndirectReference;
                            if (boxRef != null)
                            {	// locate referenced entry
                                PdfXrefEntry xrefEntry = NavigateEditor[boxRef.ObjectNumber];
                                if (xrefEntry == null)
                                {	// this should not happen
                                    break;
                                }
                                if (xrefEntry.ReferencedObject == null)
                                {	// resolve referenced object
                                    // An uncached box reference is resolved and cached, and the
                                    // cache holds the result only if it is an array.
                                    xrefEntry.ReferencedObject = DeleteDrive(boxRef, _securityHandlerCore) as PdfCosArray;
                                }
                                boxVal = xrefEntry.ReferencedObject as PdfCosArray;
                            }
                        }

                        if (boxVal != null)
                        {	// found it
                            break;
                        }

                        par = par[PdfNames.Parent] as PdfCosDictionary;
                    }

                }

                if (boxVal != null)
                {
                    pageDict[boxName] = boxVal;
                }
            }
        }

        /// <summary>
        /// Same walk as InheritBox, for the Rotate number: a direct number on an ancestor, or one
        /// behind a reference in the direct-parent chain, is copied to a page that has none.
        /// </summary>
        private void InheritPageRotation(PdfCosDictionary pageDict)
        {
            if (pageDict[PdfNames.Rotate] == null)
            {   // inherit /Rotate from parent
                PdfCosNumber rotateVal = null;
                if (pageDict[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference parentRef = pageDict[PdfNames.Parent] as PdfCosIndirectReference;
                    // the tree may be inherited through multiple hops
                    while (parentRef != null)
                    {	// locate page tree root entry
                        PdfXrefEntry xrefEntry = NavigateEditor[parentRef.ObjectNumber];
                        if (xrefEntry == null)
                        {	// this should not happen
                            break;
                        }

                        PdfCosDictionary parentDict = xrefEntry.ReferencedObject as PdfCosDictionary;
                        if (parentDict == null)
                        {	// this should not happen
                            break;
                        }

                        // Only a direct number is accepted on an ancestor reached through
                        // references; a Rotate of 0 still counts as found and stops the walk.
                        rotateVal = parentDict[PdfNames.Rotate] as PdfCosNumber;
                        if (rotateVal != null)
                        {	// found it
                            break;
                        }

                        parentRef = parentDict[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    // the tree may be a direct dictionary inside of the parent page
                    // recursive definition of trees is disallowed, but it is better to be safe
                    HashSet<PdfCosDictionary> visitedParents = new HashSet<PdfCosDictionary>();
                    PdfCosDictionary parentTreeRoot = pageDict[PdfNames.Parent] as PdfCosDictionary;
                    while (parentTreeRoot != null)
                    {
                        if (visitedParents.Contains(parentTreeRoot))
                        {   // protect against recursion
                            break;
                        }
                        else
                        {   // remember visited dictionaries
                            visitedParents.Add(parentTreeRoot);
                        }

                        rotateVal = parentTreeRoot[PdfNames.Rotate] as PdfCosNumber;
                        if (rotateVal == null)
                        {	// may be indirect reference to number
                            PdfCosIndirectReference rootRef = parentTreeRoot[PdfNames.Rotate] as PdfCosIndirectReference;
                            if (rootRef != null)
                            {	// locate referenced entry
                                PdfXrefEntry xrefEntry = NavigateEditor[rootRef.ObjectNumber];
                                if (xrefEntry == null)
                                {	// this should not happen
                                    break;
                                }
                                if (xrefEntry.ReferencedObject == null)
                                {	// resolve referenced object
                                    xrefEntry.ReferencedObject = DeleteDrive(rootRef, _securityHandlerCore) as PdfCosNumber;
                                }
                                rotateVal = xrefEntry.ReferencedObject as PdfCosNumber;
                            }
                        }

                        if (rotateVal != null)
                        {	// found it
                            break;
                        }

                        parentTreeRoot = parentTreeRoot[PdfNames.Parent] as PdfCosDictionary;
                    }

                }

                if (rotateVal != null)
                {	// link to page tree root obj
                    pageDict[PdfNames.Rotate] = rotateVal;
                }
            }
        }

        /// <summary>
        /// Finds the nearest ancestor resources and the page's own resources, resolves their
        /// category sub-entries, merges the two when both exist and differ, and stores the result
        /// on the page.
        /// </summary>
        private void InheritResources(PdfCosDictionary page)
        {
            // inherit resources from parent
            PdfCosDictionary parentRes = null;
            if (page[PdfNames.Parent] != null)
            {
                PdfCosIndirectReference parentRef = page[PdfNames.Parent] as PdfCosIndirectReference;
                // the tree may be inherited through multiple hops
                while (parentRef != null)
                {	// locate page tree node entry
                    // The reference walk only reads ancestors already cached, and stops at the
                    // first one whose Resources is a direct dictionary.
                    PdfXrefEntry xrefEntry = NavigateEditor[parentRef.ObjectNumber];
                    if (xrefEntry == null)
                    {	// this should not happen
                        break;
                    }

                    PdfCosDictionary parentDict = xrefEntry.ReferencedObject as PdfCosDictionary;
                    if (parentDict == null)
                    {	// this should not happen
                        break;
                    }

                    parentRes = parentDict[PdfNames.Resources] as PdfCosDictionary;
                    if (parentRes != null)
                    {	// found it
                        break;
                    }

                    parentRef = parentDict[PdfNames.Parent] as PdfCosIndirectReference;
                }

                // the tree may be a direct dictionary inside of the parent page
                // recursive definition of trees is disallowed, but it is better to be safe
                HashSet<PdfCosDictionary> visitedParents = new HashSet<PdfCosDictionary>();
                PdfCosDictionary par = page[PdfNames.Parent] as PdfCosDictionary;
                while (par != null)
                {
                    if (visitedParents.Contains(par))
                    {   // protect against recursion
                        break;
                    }

                    visitedParents.Add(par);

                    // In the direct chain, an indirect Resources is resolved and cached in its
                    // xref slot so the next page sharing the ancestor finds it ready.
                    parentRes = par[PdfNames.Resources] as PdfCosDictionary;
                    if (parentRes == null)
                    {	// may be indirect reference to dictionary
                        PdfCosIndirectReference resRef = par[PdfNames.Resources] as PdfCosIndirectReference;
                        if (resRef != null)
                        {	// locate page tree node entry
                            PdfXrefEntry xrefEntry = NavigateEditor[resRef.ObjectNumber];
                            if (xrefEntry != null)
                            {
                                if (xrefEntry.ReferencedObject == null)
                                {	// resolve page tree root object
                                    xrefEntry.ReferencedObject = DeleteDrive(resRef, _securityHandlerCore);
                                }
                                parentRes = xrefEntry.ReferencedObject as PdfCosDictionary;
                            }
                        }
                    }

                    if (parentRes != null)
                    {	// found it
                        break;
                    }

                    par = par[PdfNames.Parent] as PdfCosDictionary;
                }
            }

            // The page's own Resources may be direct or a reference; only the reference form is
            // resolved here.
            PdfCosDictionary pageRes = page[PdfNames.Resources] as PdfCosDictionary;
            if (pageRes == null)
            {	// resources dictionary may be indirect reference to dictionary
                PdfCosIndirectReference resRef = page[PdfNames.Resources] as PdfCosIndirectReference;
                if (resRef != null)
                {	// locate page tree root entry
                    PdfXrefEntry xrefEntry = NavigateEditor[resRef.ObjectNumber];
                    if (xrefEntry != null)
                    {
                        if (xrefEntry.ReferencedObject == null)
                        {	// resolve page tree root object
                            xrefEntry.ReferencedObject = DeleteDrive(resRef, _securityHandlerCore);
                        }
                        pageRes = xrefEntry.ReferencedObject as PdfCosDictionary;
                        if (pageRes != null)
                        {	// strip 'type' entry, since it is not allowed for resources
                            // Only resources that come through a reference lose their Type entry;
                            // direct resources keep it.
                            pageRes[PdfNames.Type] = null;
                        }
                    }
                }
            }

            if (pageRes != null)
            {
                // Each category reference in the page resources is replaced by the resolved
                // object, and resolved dictionaries are flagged so SplitQueue descends into them.
                ResolveResourceEntry(PdfNames.Font, pageRes);
                ResolveResourceEntry(PdfNames.XObject, pageRes);
                ResolveResourceEntry(PdfNames.ExtGState, pageRes);
                ResolveResourceEntry(PdfNames.Shading, pageRes);
                ResolveResourceEntry(PdfNames.Pattern, pageRes);
                ResolveResourceEntry(PdfNames.Properties, pageRes);
                ResolveResourceEntry(PdfNames.ColorSpace, pageRes);
            }

            // The inherited resources get the same treatment, so a merge below works on resolved
            // category dictionaries from both sides.
            if (parentRes != null)
            {
                ResolveResourceEntry(PdfNames.Font, parentRes);
                ResolveResourceEntry(PdfNames.XObject, parentRes);
                ResolveResourceEntry(PdfNames.ExtGState, parentRes);
                ResolveResourceEntry(PdfNames.Shading, parentRes);
                ResolveResourceEntry(PdfNames.Pattern, parentRes);
                ResolveResourceEntry(PdfNames.Properties, parentRes);
                ResolveResourceEntry(PdfNames.ColorSpace, parentRes);
            }

            if (pageRes != null && parentRes != null)
            {
                if (pageRes != parentRes)
                {	// merge resource dictionaries
                    // The page and inherited dictionaries are combined by
                    // TemplateProvider.ViewServer only when they are different objects; a page
                    // that points at its ancestor's dictionary is used as is.
                    pageRes = TemplateProvider.ViewServer(pageRes, parentRes);
                }
            }
            else
            {
                // When either side is missing, the inherited value is taken, so a page whose
                // ancestors have no resources ends with pageRes null here and its Resources entry
                // is not rewritten.
                pageRes = parentRes;
            }

            if (pageRes != null)
            {
                // A container is copied into a plain dictionary through LoadSelection before it is
                // stored, so the page holds a dictionary rather than the container.
                if (pageRes.Type == PdfCosObjectType.Cos)
                {
                    pageRes = new PdfCosDictionary(pageRes.LoadSelection);
                }
                // link to page tree root obj
                page[PdfNames.Resources] = pageRes;
            }
        }

        /// <summary>
        /// Replaces one indirect resource category with its resolved object, caching it in the xref
        /// slot. A resolved dictionary gets UnregisterView set, which SplitQueue treats as a reason
        /// to descend into it. References to numbers outside the table are left in place.
        /// </summary>
        private void ResolveResourceEntry(PdfCosName resType, PdfCosDictionary resDict)
        {
            PdfCosIndirectReference resources = resDict[resType] as PdfCosIndirectReference;
            if (resources != null)
            {
                // Indexing the table with an object number outside its bounds throws here, before
                // the null check runs.
                PdfXrefEntry he = NavigateEditor[resources.ObjectNumber];
                if (he != null)
                {
                    if (he.ReferencedObject == null)
                    {
                        he.ReferencedObject = DeleteDrive(resources, _securityHandlerCore);
                    }
                    PdfCosDictionary resDictObj = he.ReferencedObject as PdfCosDictionary;
                    if (resDictObj != null)
                    {
                        resDictObj.UnregisterView = true;
                    }
                    resDict[resType] = he.ReferencedObject;
                }
            }
        }

        /// <summary>
        /// Builds a new page dictionary with only MediaBox, CropBox, Rotate, Contents, Resources,
        /// Group and Annots taken from the page, with inherited boxes filled in, and gives it a
        /// deep pass so every reference inside is resolved.
        /// </summary>
        internal PdfCosDictionary DeployTeltanex(int pageNumber)
        {
            if (pageNumber < 0 || pageNumber >= _leafCount)
            {
                throw new ArgumentOutOfRangeException(QueueTree.EditDockingPane(486487));
            }

            PdfCosDictionary page = JoinLine(pageNumber);
            // Boxes are inherited on the original page first, since the new dictionary gets no
            // Parent entry and so cannot inherit on its own.
            InheritBox(page, PdfNames.MediaBox);
            InheritBox(page, PdfNames.CropBox);

            // strip unnecessary dictionary items
            PdfCosDictionary newPage = new PdfCosDictionary();
            newPage[PdfNames.MediaBox] = page[PdfNames.MediaBox];
            newPage[PdfNames.CropBox] = page[PdfNames.CropBox];
            newPage[PdfNames.Rotate] = page[PdfNames.Rotate];
            newPage[PdfNames.Contents] = page[PdfNames.Contents];
            newPage[PdfNames.Resources] = page[PdfNames.Resources];
            newPage[PdfNames.Group] = page[PdfNames.Group];
            newPage[PdfNames.Annots] = page[PdfNames.Annots];

            SplitQueue(newPage, true, true);
            InheritBox(newPage, PdfNames.MediaBox);
            InheritBox(newPage, PdfNames.CropBox);

            // A fresh Annots array replaces the one from the file, so the resolved annotations are
            // held by a new array object.
            PdfCosArray annots = newPage[PdfNames.Annots] as PdfCosArray;
            if (annots != null)
            {
                PdfCosArray newAnnots = new PdfCosArray();
                for (int j = 0; j < annots.Length; j++)
                {
                    newAnnots.Add(annots[j]);
                }
                newPage[PdfNames.Annots] = newAnnots;
            }

            return newPage;
        }

        /// <summary>
        /// Parser bound to the document stream, shared with callers.
        /// </summary>
        internal MenuProvider GeneratePlugin
        {
            get { return _reader; }
        }
        /// <summary>
        /// Current security handler; null before a load.
        /// </summary>
        internal PdfSecurityHandler SearchStream
        {
            get { return _securityHandlerCore; }
        }
        internal string DisconnectTreeNode
        {
            get { return _pdfVersion; }
        }
        /// <summary>
        /// Offset read from after startxref; 0 until DeleteMenu runs.
        /// </summary>
        internal long DeployActivator
        {
            get { return _trailerPosition; }
        }
        /// <summary>
        /// Kind of the first section read; false when it was an xref table.
        /// </summary>
        internal bool ShowControl
        {
            get { return _positiveOffset; }
        }
        internal ConditionAttribute ViewDeployment
        {
            get { return _rootDictionary; }
        }
        internal PdfCosDictionary DisableCondition
        {
            get { return _ocPropertiesDictionary; }
        }
        internal PdfCosDictionary DisableAssembly
        {
            get { return _acroFormDictionary; }
        }
        internal PdfCosDictionaryContainer CopyMenu
        {
            get { return _pageRootDictionary; }
        }
        /// <summary>
        /// Live xref table; ExitOptions swaps the field temporarily, so callers that keep the array
        /// may hold a different one.
        /// </summary>
        internal PdfXrefEntry[] NavigateEditor
        {
            get { return _xrefTable; }
        }
        internal List<PdfCosDictionaryContainer> BatchBuildDeployment
        {
            get { return _pageLeafDictionaries; }
        }
        /// <summary>
        /// Setter lets callers adjust the bound used by page lookups; JoinLine, EditDisk and
        /// DeployTeltanex check against it.
        /// </summary>
        internal int ShowFunction
        {
            get { return _leafCount; }
            set { _leafCount = value; }
        }
        /// <summary>
        /// Number of xref slots, that is the highest object number plus one.
        /// </summary>
        internal long IncreaseServer
        {
            get 
            { 
                return _xrefTable.Length; 
            }
        }
        /// <summary>
        /// Main load path. It finds the header and the startxref offset, reads every xref section,
        /// checks that every uncompressed entry offset lies inside the file, sets up the security
        /// handler, and checks that Root resolves to a container whose Pages is a reference.
        /// Returns false at the first failed step.
        /// </summary>
        internal bool DeleteMenu(string reportID, bool removeKeywords)
        {
            bool res = false;

            // The header position becomes the shift tried when a section cannot be read at its
            // stated offset; -1 means no header was found in the first 1024 bytes, and the load
            // fails.
            int startXrefPos = DetachMenu();

            if (startXrefPos >= 0)
            {
                _trailerPosition = BatchBuildOptions();
                // BatchBuildOptions returns -1 when the keyword is missing, and 0 is rejected too.
                if (_trailerPosition > 0)
                {	// seek to last xref section

                    // read trailer and full xref table
                    if (ReplaceNode(_buffer1, _trailerPosition, startXrefPos))
                    {
                        res = true;

                        // evaluate incomplete file errors
                        for (int i = 0; i < _xrefTable.Length; i++)
                        {
                            // Any 'n' entry with a negative offset or an offset at or past the
                            // stream length marks the file as incomplete and stops the check.
                            if (_xrefTable[i] != null)
                            {
                                if (_xrefTable[i].Type == 'n')
                                {    // normal uncompressed object, check the offset
                                    if (_xrefTable[i].Offset >= 0 && _xrefTable[i].Offset < _stream.Length)
                                    {   // do nothing, this is normal behavior
                                    }
                                    else
                                    {   // invalid offset
                                        res = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (res)
            {
                // removeKeywords set builds the real handler from the trailer; otherwise a
                // VectorManager is used and nothing is decrypted.
                if (removeKeywords)
                {
                    RemoveDrive(reportID);
                }
                else
                {
                    _securityHandlerCore = new VectorManager();
                }

                PdfCosDictionaryContainer catalogDict = null;
                PdfCosIndirectReference rootRef = _trailerDictionaries[0][PdfNames.Root] as PdfCosIndirectReference;
                if (rootRef != null)
                {
                    catalogDict = DeleteDrive(rootRef, _securityHandlerCore) as PdfCosDictionaryContainer;
                }

                res = catalogDict != null;

                if (res)
                {
                    // Pages is accepted only as an indirect reference; with removeKeywords set, it
                    // must also resolve to a dictionary container.
                    PdfCosIndirectReference pageRootRef = catalogDict[PdfNames.Pages] as PdfCosIndirectReference;
                    res = pageRootRef != null;
                    if (res && removeKeywords)
                    {
                        PdfCosDictionary pageRootDict = DeleteDrive(pageRootRef, _securityHandlerCore) as PdfCosDictionaryContainer;
                        res = pageRootDict != null;
                    }
                }
            }

            return res;
        }
        /// <summary>
        /// An xref range is accepted only when both values are non-negative and start + count does
        /// not exceed the file length. Example: with a 1000-byte file, 990 + 20 = 1010 is rejected,
        /// while 0 + 1000 passes.
        /// </summary>
        private bool IsValidXrefRange(long start, long count)
        {
            // object numbers cannot exceed the number of bytes in the file
            return start >= 0 && count >= 0 && start + count <= _stream.Length;
        }
        /// <summary>
        /// Creates the table on first use and otherwise only grows it, copying existing entries; a
        /// smaller size leaves the table unchanged.
        /// </summary>
        private void EnsureXrefTableSize(long newSize)
        {
            if (_xrefTable == null)
            {
                _xrefTable = new PdfXrefEntry[newSize];
            }
            else
            {
                if (newSize > _xrefTable.Length)
                {
                    PdfXrefEntry[] newTable = new PdfXrefEntry[newSize];
                    Array.Copy(_xrefTable, 0, newTable, 0, _xrefTable.Length);
                    _xrefTable = newTable;
                }
            }
        }
        /// <summary>
        /// Searches the first 1024 bytes for the header marker and returns its position, or a
        /// negative value when it is absent; the three bytes after the 5-byte marker become
        /// _pdfVersion.
        /// </summary>
        internal int DetachMenu()
        {
            long pos = _stream.Seek(0, SeekOrigin.Begin);
            int readBytes = _stream.Read(_buffer1, 0, 1024);
            byte[] pdfHeader = {37,80 , 68, 70, 45 }; // %PDF-
            int pos1 = BookmarkAttribute.EditDockingPane(_buffer1, 0, pdfHeader);
            if (pos1 >= 0)
            {
                // Example: a header at position 0 gives the version from bytes 5 to 7.
                _pdfVersion = BookmarkStack.EnableSymbol.GenerateDevice(_buffer1, pos1 + 5, 3); // Major.minor version (see paragraph 7.5.2)
            }

            return pos1;
        }
        /// <summary>
        /// Reads the last 4096 bytes of the file, or the whole file when it is shorter, and scans
        /// backwards for the startxref keyword. It then skips white space and parses the digits
        /// after it; returns -1 when the keyword is not found.
        /// </summary>
        internal long BatchBuildOptions()
        {
            byte[] perfBuf = new byte[4096];
            long res = -1;
            long perfOff = 0;
            if (_stream.Length >= perfBuf.Length)
            {
                perfOff = _stream.Length - perfBuf.Length;
            }

            _stream.Seek(perfOff, SeekOrigin.Begin);
            int readBytes = _stream.Read(perfBuf, 0, perfBuf.Length);
            if (readBytes > 0)
            {
                byte[] startxref = { 115, 116, 97, 114, 116, 120, 114, 101, 102 }; // startxref
                // Scanning backwards finds the last occurrence first, which belongs to the most
                // recent revision.
                for (int i = readBytes - startxref.Length; i >= 0; i--)
                {
                    if (BookmarkAttribute.ReplaceVector(perfBuf, i, startxref, 0, startxref.Length) == true)
                    {
                        i += 9;	// size of startxref keyword
                        // skip white space
                        while (i < readBytes && BookmarkAttribute.ExitTreeNode(perfBuf[i]))
                        {
                            i++;
                        }
                        int s1 = i;
                        while (i < readBytes && (perfBuf[i] >= 48 && perfBuf[i] <= 57))
                        {	// 0 to 9
                            i++;
                        }
                        // Example: a buffer ending in the keyword, a newline and 1234 yields 1234.
                        // An empty digit run is passed to the parser with length 0.
                        res = DomainConverter.SearchImage(perfBuf, s1, i - s1);
                        break;
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Reads the section at pos, then recursively the xref stream it names under key
        /// QueueTree.EditDockingPane(458150) and the previous section under key
        /// QueueTree.EditDockingPane(455792). Because entries already filled are never overwritten,
        /// the newest section read first wins for each object number.
        /// </summary>
        internal bool ReplaceNode(byte[] buffer, long pos, int prevOffs)
        {
            if (LoadSelection(buffer, pos, prevOffs))
            {
                // The trailer just appended by LoadSelection is the last element of the list.
                PdfCosDictionary trailer = _trailerDictionaries[_trailerDictionaries.Count - 1];
                long xrefStmOff = (long)trailer.CloseMethod(QueueTree.EditDockingPane(458150), -1);
                if (xrefStmOff > 0)
                {	// read offsets from xref stream 
                    if (!ReplaceNode(buffer, xrefStmOff, prevOffs))
                    {	// unable to read offsets from xref stream, 
                        // document is unreadable
                        return false;
                    }
                }

                long prevRef = (long)trailer.CloseMethod(QueueTree.EditDockingPane(455792), -1);
                if (prevRef > 0)
                {
                    // A previous offset equal to the current one, or at or past the end of the
                    // file, ends the load as unreadable; longer cycles through other offsets are
                    // not detected here.
                    if (prevRef == pos || prevRef >= _stream.Length)
                    {	// infinite loop protection or invalid reference
                        return false;
                    }

                    if (!ReplaceNode(buffer, prevRef, prevOffs))
                    {	// unable to read prev refs, document is unreadable
                        return false;
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads one xref section at pos, choosing the table parser when the first non-white byte
        /// is 'x' and the stream parser when it is a digit. On failure it retries once at pos +
        /// prevOffs and shifts every entry offset by prevOffs. Example: a header at byte 10 makes
        /// the retry read at pos + 10 and add 10 to each offset.
        /// </summary>
        internal bool LoadSelection(byte[] buffer, long pos, int prevOffs)
        {
            bool res = false;
            int offsetShift = 0;
            int tryCount = 0;
            while (tryCount < 2)
            {	// try at requested offset or further behind on failure
                // skip white space
                long stmPos = _stream.Seek(pos, SeekOrigin.Begin);
                int n = _stream.ReadByte();
                while (BookmarkAttribute.ExitTreeNode(n))
                {
                    n = _stream.ReadByte();
                }
                // The byte that ended the white-space loop is given back, so the parser starts at
                // the section's first character.
                long tmpPos = _stream.Seek(-1, SeekOrigin.Current);	// move back to non-white space
                if (n == 120)
                {	// 'x' character -- xref table
                    if (!_xrefTablePos)
                    {
                        _xrefTablePos = true;
                        _positiveOffset = false;
                    }

                    res = ReadXrefTable(buffer, offsetShift);
                }
                else if (n >= 48 && n <= 57)
                {	// number -- object number of xref stream
                    if (!_xrefTablePos)
                    {
                        _xrefTablePos = true;
                        _positiveOffset = true;
                    }

                    res = OrderNode(buffer, offsetShift);
                }

                // Without a header shift there is nothing different to retry, so a single attempt
                // is made.
                if (res || prevOffs == 0)
                {
                    break;
                }

                tryCount++;
                pos += prevOffs;
                offsetShift = prevOffs;
            }

            return res;
        }

        /// <summary>
        /// Parses an xref table: the keyword, then subsections of start and count followed by count
        /// entries of offset, generation and type, then two required tokens and the trailer
        /// dictionary. Each entry offset is increased by xrefLength, and any token of an unexpected
        /// kind fails the whole section.
        /// </summary>
        private bool ReadXrefTable(byte[] buffer, int xrefLength)
        {	// read xref table
            int objStart = 0;
            int token;
            TemplateStream stok;
            token = _reader.ProcessVector.ExtractSelection(buffer, out stok);
            if (stok != TemplateStream.versionSet)
            {   // failed reading 'xref' keyword
                return false;	// this is unrecoverable error
            }
            while (true)
            {   // read Xref sections
                // White space is skipped before peeking, so the digit test sees the first
                // character of the next subsection header.
                _reader.ProcessVector.ProcessVector();
                int c = _stream.Peek();
                if (c < 48 || c > 57)
                    break;	// next token is not a number

                token = _reader.ProcessVector.ExtractSelection(buffer, out stok);
                if (stok != TemplateStream.Number)
                {   // failed reading object start index, cannot recover
                    return false;
                }
                objStart = (int)DomainConverter.SearchImage(buffer, 0, token);
                token = _reader.ProcessVector.ExtractSelection(buffer, out stok);
                if (stok != TemplateStream.Number)
                {   // failed reading number of entries in xref table, cannot recover
                    return false;
                }
                int objCount2 = (int)DomainConverter.SearchImage(buffer, 0, token);
                // Rejects subsections whose bounds cannot fit the file, before the table is grown,
                // so a huge count cannot force a huge allocation.
                if (!IsValidXrefRange(objStart, objCount2))
                {   // section bounds do not fit the file, cannot recover
                    return false;
                }
                EnsureXrefTableSize((long)objStart + objCount2);

                for (int i = objStart; i < objStart + objCount2; i++)
                {
                    token = _reader.ProcessVector.ExtractSelection(buffer, out stok);
                    if (stok != TemplateStream.Number)
                    {   // corrupted xref table
                        return false;
                    }
                    long offset = DomainConverter.SearchImage(buffer, 0, token);
                    token = _reader.ProcessVector.ExtractSelection(buffer, out stok);
                    if (stok != TemplateStream.Number)
                    {   // corrupted xref table
                        return false;
                    }
                    int genNum = (int)DomainConverter.SearchImage(buffer, 0, token);
                    token = _reader.ProcessVector.ExtractSelection(buffer, out stok);
                    // The entry type is the first byte of the third token.
                    char type = (char)buffer[0];	// may be 'n' or 'f'

                    // hack for buggy documents:
                    // presume that 0:65535 f xref should be at index 0
                    // however some buggy products may make it offset _1:65535 f
                    if (offset == 0 && genNum == 65535 && type == 'f' && i == 1)
                        i = 0;

                    // Slots already filled by a more recent section keep their entries, so older
                    // revisions only fill gaps.
                    if (_xrefTable[i] == null)
                    {	// do not override entries used by more recent revisions
                        _xrefTable[i] = new PdfXrefEntry(offset + xrefLength, genNum, type);
                    }	// else maintain xref table from latest revision
                }
            }

            // got xreftable
            if (_xrefTable == null || _xrefTable.Length == 0)
            {
                return false;
            }

            token = _reader.ProcessVector.ExtractSelection(buffer, out stok);
            if (stok != TemplateStream.idPosition)
            {
                return false;
            }

            token = _reader.ProcessVector.ExtractSelection(buffer, out stok);
            if (stok != TemplateStream.dataCount)
            {
                return false;
            }

            // The trailer is parsed as a dictionary and converted with DisposeProject before being
            // added, so every trailer in the list is a stream.
            PdfCosDictionary trailerDict = _reader.SearchImage(buffer, 0, 0);
            if (trailerDict == null)
            {
                return false;
            }

            PdfCosStream trailerStm = trailerDict.DisposeProject();
            _trailerDictionaries.Add(trailerStm);

            return true;
        }
        /// <summary>
        /// Parses the object at the current position as an xref stream, checks its Size key
        /// (QueueTree.EditDockingPane(26040)) and its own object number against the file length,
        /// records it as a trailer, grows the table, and decodes its entries.
        /// </summary>
        internal bool OrderNode(byte[] buffer, int xrefLength)
        {
            bool res = false;
            PdfCosStream xrefStm = _reader.ExtractSelection(buffer, true) as PdfCosStream;
            if (xrefStm != null)
            {
                int objCount = xrefStm.OrderResource(QueueTree.EditDockingPane(26040), 0);
                // Both the declared entry count and the stream's own object number must fit the
                // file length, which bounds the table growth below.
                if (!IsValidXrefRange(0, objCount) || !IsValidXrefRange(xrefStm.BatchBuildOptions, 1))
                {
                    return false;
                }

                _trailerDictionaries.Add(xrefStm);

                EnsureXrefTableSize(objCount);
                // make room for the xref stream object itself
                if (xrefStm.BatchBuildOptions >= _xrefTable.Length)
                    EnsureXrefTableSize(xrefStm.BatchBuildOptions + 1);

                res = OrderMenu(xrefStm, objCount, xrefLength);
            }
            return res;
        }
        /// <summary>
        /// Reads the three field widths from the array under key QueueTree.EditDockingPane(13143)
        /// and decodes the entries from the decoded stream data. It uses the start and count pairs
        /// under key QueueTree.EditDockingPane(454115) when present, and the range 0 to objCount -
        /// 1 otherwise. Returns false when the widths are missing or a subsection fails.
        /// </summary>
        internal bool OrderMenu(PdfCosStream xrefStm, int objCount, int xrefLength)
        {
            bool res = false;
            PdfCosArray widthArr = xrefStm[QueueTree.EditDockingPane(13143)] as PdfCosArray;
            if (widthArr != null)
            {
                int type1Width = widthArr.BatchBuildDeployment(0);
                int offsetWidth = widthArr.BatchBuildDeployment(1);
                int genWidth = widthArr.BatchBuildDeployment(2);
                PdfBlockStream ds = xrefStm.DecodedStream as PdfBlockStream;

                // read start:count pairs from index -- see 7.5.8.2
                PdfCosArray indexArr = xrefStm[QueueTree.EditDockingPane(454115)] as PdfCosArray;
                if (indexArr == null)
                {	// entries from 0 to Size - 1
                    res = ListTextFile(ds, 0, objCount, type1Width, offsetWidth, genWidth, xrefLength);
                }
                else
                {
                    // Pairs are read two at a time from the start of the array, so an odd trailing
                    // element is read together with an index past the end.
                    for (int i = 0; i < indexArr.Length; i += 2)
                    {
                        int start = indexArr.BatchBuildDeployment(i);
                        int count = indexArr.BatchBuildDeployment(i + 1);
                        res = ListTextFile(ds, start, count, type1Width, offsetWidth, genWidth, xrefLength);
                        if (!res)
                        {
                            break;
                        }
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Decodes count entries starting at object number start. Each field is read as a
        /// big-endian number of the given width from ds, which is shared across calls, so
        /// consecutive subsections continue reading where the previous one stopped.
        /// </summary>
        internal bool ListTextFile(
            PdfBlockStream ds,
            int start,
            int count,
            int type1Width,
            int type2Width,
            int type3Width,
            int objStmOffs)
        {	// read 7.5.8.3 Cross-Reference Stream Data

            if (!IsValidXrefRange(start, count))
            {
                return false;
            }
            EnsureXrefTableSize((long)start + count);

            for (int i = start; i < start + count; i++)
            {
                int type = 0;
                int offset = 0;
                int genNbr = 0;
                int j;
                for (j = 0; j < type1Width; j++)
                {
                    // Example: widths 1, 2, 1 and bytes 01 00 1F 00 give type 1, offset 31 and
                    // generation 0.
                    type = (type << 8) + ds.ReadByte();
                }

                for (j = 0; j < type2Width; j++)
                {
                    offset = (offset << 8) + ds.ReadByte();
                }

                for (j = 0; j < type3Width; j++)
                {
                    genNbr = (genNbr << 8) + ds.ReadByte();
                }

                // Bytes are always consumed, even for slots already filled by a newer section, so
                // later entries stay aligned.
                if (_xrefTable[i] == null)
                {	// this	is the first recovered entry for this objnum
                    // see 7.5.8.3
                    int objType = type1Width != 0 ? type : 1;
                    char srType;	// serialization type
                    switch (objType)
                    {
                        case 0:
                            srType = 'f';	// free
                            break;
                        case 1:
                            srType = 'n';	// uncompressed
                            break;
                        case 2:
                            srType = 'o';	// object stream
                            break;
                        default:
                            srType = '\0';	// unknown
                            break;
                    }

                    long offsetP = type2Width != 0 ? offset : 0;
                    // Only uncompressed entries get the header shift; for type 2 the offset field
                    // is kept as stored, since DeleteDrive uses it as the number of the containing
                    // object stream.
                    if (srType == 'n')
                        offsetP += objStmOffs;

                    int generation = type3Width != 0 ? genNbr : 0;
                    _xrefTable[i] = new PdfXrefEntry(offsetP, generation, srType);
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the object for a reference, parsing it on first use and caching it in its xref
        /// slot. It returns null for object number 0 or below, for numbers outside the table and
        /// for null slots. Loaded streams without data are passed to LoadPendingStreams before
        /// returning.
        /// </summary>
        internal PdfCosObject DeleteDrive(PdfCosIndirectReference indRef, PdfSecurityHandler secHandler, bool force = true, string secMethod = "")
        {
            PdfCosObject res = null;

            Dictionary<int, PdfCosStream> encryptedObjs = new Dictionary<int, PdfCosStream>();

            long objNum = indRef.ObjectNumber;
            if (objNum > 0)
            {
                if (objNum < _xrefTable.Length)
                {
                    PdfXrefEntry xrefElem = _xrefTable[objNum];
                    if (xrefElem != null)
                    {
                        res = xrefElem.ReferencedObject;
                        PdfCosStream strm = res as PdfCosStream;
                        // A cached stream is parsed again when its flag OrderTemplate is set and
                        // force is true; otherwise the cached object is returned.
                        bool stmNotLoaded = (null != strm) && strm.OrderTemplate && force;
                        if ((res == null) || stmNotLoaded)
                        {
                            switch (xrefElem.Type)
                            {
                                case 'n': //uncompressed
                                    _stream.Seek(xrefElem.Offset, SeekOrigin.Begin);
                                    // force and secMethod are passed to the parser, which reads at
                                    // the entry's offset.
                                    res = _reader.ExtractSelection(_buffer1, force, secMethod);

                                    // store file offset
                                    PdfCosDictionaryContainer container = res as PdfCosDictionaryContainer;
                                    if (container != null)
                                        container.FileOffset = xrefElem.Offset;

                                    PdfCosStream strm2 = res as PdfCosStream;
                                    if ((null != strm2) && (strm2.PublishSolution > 0L) && (null == strm2.InternalStream) && force)
                                    {
                                        // A stream with a data position but no data is queued;
                                        // with force off, its data stays unloaded.
                                        encryptedObjs[(int)objNum] = strm2;	// queue for decrypting
                                    }

                                    break;

                                case 'o': // object stream

                                    // The containing object stream is resolved by recursion with
                                    // the same handler; its own slot caches the stream, so other
                                    // objects in it reuse that parse.
                                    PdfCosIndirectReference objIndRef = new PdfCosIndirectReference((int)xrefElem.Offset, 0);
                                    PdfCosStream ostm = DeleteDrive(objIndRef, secHandler) as PdfCosStream;
                                    if (ostm != null)
                                    {
                                        ReadObjectStream(ostm, (int)objNum);
                                        res = _xrefTable[objNum].ReferencedObject;

                                        PdfCosDictionary resNative = res as PdfCosDictionary;
                                        if (resNative != null)
                                        {   // wrap dictionary to keep its object number
                                            PdfCosDictionaryContainer resStm = new PdfCosDictionaryContainer(resNative);
                                            resStm.BatchBuildOptions = objNum;
                                            resStm.OriginalObjectNumber = objNum;
                                            _xrefTable[objNum].ReferencedObject = resStm;
                                            res = resStm;
                                        }
                                    }

                                    break;

                                case 'f':
                                    res = PdfCosNull.ResolveGroup;
                                    break;
                            }
                            // Written back even when null, so a failed parse leaves the slot empty
                            // and the next resolve tries again.
                            xrefElem.ReferencedObject = res;
                        }
                    }
                }
            }

            if (encryptedObjs.Count > 0)
            {
                LoadPendingStreams(encryptedObjs);
            }

            return res;
        }

        /// <summary>
        /// Unpacks an object stream: reads the object count from key
        /// QueueTree.EditDockingPane(15867), the data start from key
        /// QueueTree.EditDockingPane(453356), and the number and relative offset pairs from the
        /// header. It then parses each object into its xref slot when that slot says the object
        /// lives in this stream. indexNumber is not used in the shown code.
        /// </summary>
        private void ReadObjectStream(PdfCosStream objStm, int indexNumber)
        {
            int numObjs = objStm.OrderResource(QueueTree.EditDockingPane(15867), 0);
            int firstPos = objStm.OrderResource(QueueTree.EditDockingPane(453356), 0);

            int[] objNums = new int[numObjs];
            int[] objPoss = new int[numObjs];

            PdfBlockStream ds = objStm.DecodedStream as PdfBlockStream;
            // A separate parser over the decoded data is used, so positions here do not disturb
            // the main stream.
            MenuProvider osr = new MenuProvider(ds);

            TemplateStream tok = TemplateStream.keywordsSet;

            for (int i = 0; i < numObjs; i++)
            {
                int token = osr.ProcessVector.ExtractSelection(_buffer1, out tok);
                // A token that is not a number leaves that pair at 0, and object 0 is skipped
                // below.
                if (tok == TemplateStream.Number)
                {
                    objNums[i] = (int)DomainConverter.SearchImage(_buffer1, 0, token);
                }

                token = osr.ProcessVector.ExtractSelection(_buffer1, out tok);
                if (tok == TemplateStream.Number)
                {
                    objPoss[i] = (int)DomainConverter.SearchImage(_buffer1, 0, token);
                }
            }

            for (int i = 0; i < numObjs; i++)
            {
                if (objNums[i] >= 1 && objNums[i] < _xrefTable.Length)
                {	// == 0, references to free objects, otherwise -- corrupted file
                    // Example: with data start 20 and header pairs 12 0 and 13 25, object 12 is
                    // read at 20 and object 13 at 45.
                    ds.Seek(firstPos + objPoss[i], SeekOrigin.Begin);
                    PdfCosObject obj = osr.CheckBookmark(_buffer1, objNums[i]);
                    if (_xrefTable[objNums[i]] != null)
                    {
                        if (_xrefTable[objNums[i]].Type == 'o')
                        {
                            // The object is cached only when its slot is type 'o' and names this
                            // stream's number, so a stale copy in an older object stream does not
                            // replace the current one.
                            if (_xrefTable[objNums[i]].Offset == objStm.BatchBuildOptions)
                            {
                                // this object stream contains object with object number objNums[i]
                                _xrefTable[objNums[i]].ReferencedObject = obj;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves every reference held by every cached object in the table, and then by leaf
        /// pages that came from no xref slot. After it runs, cached dictionaries and arrays hold
        /// direct values or the null object.
        /// </summary>
        internal void CloseMethod()
        {  // read pages objects and objects they reference
            // The bound is read on each pass, and resolves inside the loop can fill later slots,
            // which the loop then visits too.
            for (int i = 0; i < _xrefTable.Length; i++)
            {
                if (_xrefTable[i] != null && _xrefTable[i].ReferencedObject != null)
                {
                    switch (_xrefTable[i].ReferencedObject.Type)
                    {
                        case PdfCosObjectType.Dictionary:
                        case PdfCosObjectType.Cos:
                            OrderResource(_xrefTable[i].ReferencedObject as PdfCosDictionary);
                            break;
                        case PdfCosObjectType.Array:
                            ResolveArray(_xrefTable[i].ReferencedObject as PdfCosArray);
                            break;
                        default:
                            break;
                    }
                }
            }

            for (int i = 0; i < _pageLeafDictionaries.Count; i++)
            {	// leaf pages that are not registered in the xref table
                if (_pageLeafDictionaries[i].OriginalObjectNumber == 0)
                {
                    OrderResource(_pageLeafDictionaries[i]);
                }
            }
        }
        /// <summary>
        /// Replaces each indirect value in the dictionary with its resolved object, using the null
        /// object when resolution fails, and recurses into direct nested dictionaries and arrays.
        /// Resolved objects are not descended into, since CloseMethod reaches them through their
        /// own slots.
        /// </summary>
        internal void OrderResource(PdfCosDictionary dict)
        {
            // Keys are copied first, so replacing values during the loop is allowed.
            string[] keys = dict.Keys;
            foreach (string key in keys)
            {
                switch (dict[key].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        PdfCosObject obj = DeleteDrive(dict[key] as PdfCosIndirectReference, _securityHandlerCore);
                        if (obj == null)
                        {
                            obj = PdfCosNull.ResolveGroup;
                        }

                        dict[key] = obj;
                        break;
                    case PdfCosObjectType.Dictionary:
                        OrderResource(dict[key] as PdfCosDictionary);
                        break;
                    case PdfCosObjectType.Array:
                        ResolveArray(dict[key] as PdfCosArray);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Same rules as OrderResource for array elements, replacing each element in its slot.
        /// </summary>
        private void ResolveArray(PdfCosArray arr)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                switch (arr[i].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        PdfCosObject obj = DeleteDrive(arr[i] as PdfCosIndirectReference, _securityHandlerCore);
                        if (obj == null)
                        {
                            obj = PdfCosNull.ResolveGroup;
                        }

                        arr[i] = obj;
                        break;
                    case PdfCosObjectType.Dictionary:
                        OrderResource(arr[i] as PdfCosDictionary);
                        break;
                    case PdfCosObjectType.Array:
                        ResolveArray(arr[i] as PdfCosArray);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the page index whose leaf has the given original object number, or -1 when no
        /// leaf has it.
        /// </summary>
        internal int SearchSymbol(long index)
        {
            return _pageLeafObjectNumbers.IndexOf(index);
        }

        /// <summary>
        /// Finds the page at a zero-based index by walking from the direct Pages dictionary; the
        /// range check uses _leafCount, so HideTextFile must have run.
        /// </summary>
        internal PdfCosDictionary JoinLine(int pageNumber)
        {
            if (pageNumber < 0 || pageNumber >= _leafCount)
            {
                throw new ArgumentOutOfRangeException(QueueTree.EditDockingPane(486487));
            }

            PdfCosDictionary rootPageObj = _rootDictionary[PdfNames.Pages] as PdfCosDictionary;

            int pageCtr = 0;
            PdfCosDictionary page = JoinLine(rootPageObj, pageNumber, ref pageCtr);

            return page;
        }

        /// <summary>
        /// Depth-first walk that advances curPageNumber past whole subtrees whose counts do not
        /// cover the target. Example: a root over node A with count 2 and node B with count 3,
        /// asked for page 3: A moves the counter to 2, and B's third leaf matches when the counter
        /// reaches 3.
        /// </summary>
        private PdfCosDictionary JoinLine(PdfCosDictionary pageTreeRootObj, int pageNumber, ref int curPageNumber)
        {	// traverse page tree in order to find specified page
            // A node is treated as a page when the value under key
            // QueueTree.EditDockingPane(23810) equals QueueTree.EditDockingPane(455377), or when
            // it has no Kids.
            if (
                pageTreeRootObj.SearchSymbol(QueueTree.EditDockingPane(23810), "") == QueueTree.EditDockingPane(455377)
                ||
                (
                pageTreeRootObj[PdfNames.Kids] == null
                )
                )
            {
                if (pageNumber == curPageNumber)
                    return pageTreeRootObj;
            }

            // Count defaults to 1, so a page that is not the target moves the counter by one in
            // the else branch.
            int pageCount = pageTreeRootObj.OrderResource(QueueTree.EditDockingPane(14248), 1);
            if (pageNumber >= curPageNumber && pageNumber < curPageNumber + pageCount)
            {
                PdfCosArray kidsArr = pageTreeRootObj[PdfNames.Kids] as PdfCosArray;
                if (kidsArr == null)
                {	// kid array may be an indirect reference to array
                    PdfCosIndirectReference kidsRef = pageTreeRootObj[PdfNames.Kids] as PdfCosIndirectReference;
                    if (kidsRef != null)
                    {
                        kidsArr = DeleteDrive(kidsRef, _securityHandlerCore) as PdfCosArray;
                    }
                }

                if (kidsArr == null)
                {	// impossible: tree is broken
                    return null;
                }

                PdfCosDictionary res = null;
                for (int i = 0; i < kidsArr.Length; i++)
                {
                    res = kidsArr[i] as PdfCosDictionary;
                    if (res == null)
                    {	// may be indirect reference to dictionary
                        PdfCosIndirectReference kidsRef = kidsArr[i] as PdfCosIndirectReference;
                        if (kidsRef != null)
                        {
                            res = DeleteDrive(kidsRef, _securityHandlerCore) as PdfCosDictionary;
                        }
                    }

                    // A kid that does not resolve is passed on as null, and the recursive call
                    // dereferences it.
                    res = JoinLine(res, pageNumber, ref curPageNumber);
                    if (res != null)
                    {
                        return res;
                    }
                }
            }
            else
            {
                curPageNumber += pageCount;
            }

            return null;
        }
        /// <summary>
        /// Iteratively resolves every reference reachable from obj and writes the results in place,
        /// using an explicit stack instead of recursion. With deep set, dictionary containers it
        /// meets get object number 0 and DisableAssembly set. all is passed as the load flag for
        /// every resolve.
        /// </summary>
        internal void SplitQueue(PdfCosObject obj, bool deep, bool all)
        {
            Stack<PdfCosObject> stack = new Stack<PdfCosObject>();

            stack.Push(obj);
            bool force = false;

            while (stack.Count > 0)
            {
                PdfCosObject peekObj = stack.Pop();

                switch (peekObj.Type)
                {
                    case PdfCosObjectType.Cos:
                    case PdfCosObjectType.Dictionary:
                        // The deep reset applies to every container popped, including ones reached
                        // through references.
                        if (peekObj.Type == PdfCosObjectType.Cos && deep)
                        {
                            (peekObj as PdfCosDictionaryContainer).BatchBuildOptions = 0;
                            (peekObj as PdfCosDictionaryContainer).DisableAssembly = true;
                        }
                        PdfCosDictionary peekDict = peekObj as PdfCosDictionary;
                        string[] keys = peekDict.Keys;
                        for (int i = 0; i < keys.Length; i++)
                        {
                            peekObj = peekDict[keys[i]];
                            PdfCosObjectType peekObjType = peekObj.Type;
                            // UnregisterView, set by ResolveResourceEntry, forces a push even when
                            // the value's type would not be pushed.
                            force = peekObj.UnregisterView;
                            if (peekObjType == PdfCosObjectType.IndirectReference)
                            {
                                peekObj = DeleteDrive(peekObj as PdfCosIndirectReference, _securityHandlerCore, all);
                                if (peekObj != null)
                                {
                                    PdfCosObject oldValue = peekDict[keys[i]];
                                    peekObjType = peekObj.Type;
                                    peekDict[keys[i]] = peekObj;	// resolve reference
                                    // A resolved container is kept inline and walked as a
                                    // dictionary, except when the value under key
                                    // QueueTree.EditDockingPane(23810) equals
                                    // QueueTree.EditDockingPane(455377) or
                                    // QueueTree.EditDockingPane(455430). In that case the original
                                    // reference is put back and the object is not walked, so the
                                    // walk does not climb through those links into the tree above.
                                    if (peekObj.Type == PdfCosObjectType.Cos)
                                    {	// do not allow cos objects to get into cross references
                                        peekObj = peekObj as PdfCosDictionaryContainer;
                                        peekObjType = PdfCosObjectType.Dictionary;
                                        PdfCosDictionary peekObjDict = peekObj as PdfCosDictionary;
                                        string parentType = peekObjDict.SearchSymbol(QueueTree.EditDockingPane(23810), "");
                                        if (parentType == QueueTree.EditDockingPane(455377) || parentType == QueueTree.EditDockingPane(455430))
                                        {   // allow links to parent pages
                                            peekObjType = PdfCosObjectType.IndirectReference;
                                            peekDict[keys[i]] = oldValue;
                                        }
                                    }
                                    force = peekObj.UnregisterView;
                                }
                            }
                            // The non-short-circuit | evaluates both sides; either a composite
                            // type or the force flag pushes the value.
                            if ((peekObjType == PdfCosObjectType.Array || peekObjType == PdfCosObjectType.Dictionary) | force)
                            {
                                stack.Push(peekObj);
                            }
                        }

                        peekDict.DisableAssembly = false;
                        break;
                    case PdfCosObjectType.Array:
                        PdfCosArray arr = (peekObj as PdfCosArray);
                        for (int i = 0; i < arr.Length; i++)
                        {
                            peekObj = arr[i];
                            PdfCosObjectType peekObjType = peekObj.Type;
                            if (peekObjType == PdfCosObjectType.IndirectReference)
                            {
                                peekObj = DeleteDrive(peekObj as PdfCosIndirectReference, _securityHandlerCore, all);
                                if (peekObj != null)
                                {
                                    // In arrays, a resolved container replaces the reference
                                    // unless the value under key QueueTree.EditDockingPane(23810)
                                    // equals QueueTree.EditDockingPane(455377). In that case the
                                    // reference stays and the object is not pushed.
                                    if (peekObj.Type == PdfCosObjectType.Cos)
                                    {	// do not allow cos objects to get into cross references
                                        // must resolve 'Parent' links
                                        if ((peekObj as PdfCosDictionary).SearchSymbol(QueueTree.EditDockingPane(23810), "") != QueueTree.EditDockingPane(455377))
                                        {
                                            arr[i] = peekObj;
                                            peekObjType = PdfCosObjectType.Dictionary;
                                        }
                                    }
                                    else
                                    {
                                        peekObjType = peekObj.Type;
                                        arr[i] = peekObj;
                                    }
                                }
                            }
                            if (peekObjType == PdfCosObjectType.Array || peekObjType == PdfCosObjectType.Dictionary)
                            {
                                // An array that contains itself is not pushed again.
                                if (!ReferenceEquals(peekObj, arr))
                                    stack.Push(peekObj);
                            }
                        }

                        arr.DisableAssembly = false;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the xref table by scanning every token from prevOffs to the end of file. Each
        /// occurrence of the token kind activeOptions records the two numbers before it as object
        /// number and generation, at the first number's position. Trailers are gathered from two
        /// token kinds, and the last-seen Root, Info, Encrypt, ID and Prev values are carried into
        /// each new trailer.
        /// </summary>
        internal bool ShowQueue(long prevOffs)
        {
            _stream.Position = prevOffs;
            long startPos = _stream.Position;
            int readBytes = _stream.Read(_buffer1, 0, 1024);

            _stream.Position = startPos;
            byte[] pdfHeader = {37,80 , 68, 70, 45 }; // %PDF-
            int pos1 = BookmarkAttribute.EditDockingPane(_buffer1, 0, pdfHeader);
            if (pos1 >= 0)
            {
                // Skips 8 bytes past the start of the header marker, that is the 5-byte marker and
                // three version bytes; without a header, the scan starts at prevOffs.
                _stream.Position = startPos + pos1 + 8;	// skip PDF header
            }

            // save this trailer
            PdfCosObject encryptObj = null;
            PdfCosObject idObj = null;
            PdfCosObject rootObj = null;
            PdfCosObject infoObj = null;
            PdfCosObject prevObj = null;

            long pos = 0;
            long objNumber = 0;
            long objCount = 0;
            long genNumber = 0;
            long objOffset = 0;
            long numberPos = 0;

            List<long[]> xrefItms = new List<long[]>();

            int token;
            TemplateStream tok;
            do
            {
                pos = _stream.Position;
                token = _reader.ProcessVector.ExtractSelection(_buffer1, out tok);
                if (tok == TemplateStream.Number)
                {	// remember the last two numbers and their positions
                    // Only the last two numbers are kept. Example: a number 12 at 500 then a
                    // number 0 at 503 leave objNumber 12, genNumber 0 and objOffset 500 when the
                    // object token follows.
                    objOffset = numberPos;
                    objNumber = genNumber;
                    numberPos = pos;
                    genNumber = (int)DomainConverter.SearchImage(_buffer1, 0, token);
                }

                if (tok == TemplateStream.activeOptions)
                {	// standard format, process
                    // Object numbers are bounded by the file length as in the xref parsers, and
                    // the highest one sets the table size.
                    if (IsValidXrefRange(objNumber, 1))
                    {
                        long[] xrefItm = new long[3];
                        xrefItm[0] = objNumber;
                        xrefItm[1] = genNumber;
                        xrefItm[2] = objOffset;
                        xrefItms.Add(xrefItm);
                        if (objNumber > objCount)
                        {
                            objCount = objNumber;
                        }
                    }

                    // After an object header, the object body is read to look for a
                    // cross-reference stream. A match has its keys merged into the running values
                    // and is inserted at the front as a stream trailer, with its data copied.
                    PdfCosDictionary prevTrailerDict = ReadTrailerObject(ref encryptObj, ref idObj);
                    if (prevTrailerDict != null && prevTrailerDict.GetKeyValueAsString(PdfNames.Type, "") == QueueTree.EditDockingPane(458139))
                    {
                        if (prevTrailerDict[PdfNames.Encrypt] != null)
                            encryptObj = prevTrailerDict[PdfNames.Encrypt];
                        if (prevTrailerDict[PdfNames.ID] != null)
                            idObj = prevTrailerDict[PdfNames.ID];
                        if (prevTrailerDict[PdfNames.Root] != null)
                            rootObj = prevTrailerDict[PdfNames.Root];
                        if (prevTrailerDict[PdfNames.Info] != null)
                            infoObj = prevTrailerDict[PdfNames.Info];
                        if (prevTrailerDict[PdfNames.Prev] != null)
                            prevObj = prevTrailerDict[PdfNames.Prev];

                        PdfCosStream strm = new PdfCosStream(prevTrailerDict.LoadSelection);
                        // Size is the highest object number seen so far plus one.
                        strm[PdfNames.Size] = new PdfCosNumber(objCount + 1);
                        PdfCosStream strm2 = prevTrailerDict as PdfCosStream;
                        if (strm2 != null)
                            strm.InternalStream = strm2.InternalStream;

                        strm[PdfNames.Root] = rootObj;
                        strm[PdfNames.Encrypt] = encryptObj;
                        strm[PdfNames.Info] = infoObj;
                        strm[PdfNames.Prev] = prevObj;
                        strm[PdfNames.ID] = idObj;

                        // trailer dict is in the end of file, so new one should be added to the top
                        _trailerDictionaries.Insert(0, strm);
                    }
                }

                if (tok == TemplateStream.dataCount)
                {
                    // trailer dictionary
                    PdfCosDictionary trailerDict = _reader.SearchImage(_buffer1, 0, 0);
                    if (trailerDict[PdfNames.Encrypt] != null)
                    {
                        encryptObj = trailerDict[PdfNames.Encrypt];
                    }

                    if (trailerDict[PdfNames.ID] != null)
                    {
                        idObj = trailerDict[PdfNames.ID];
                    }

                    if (trailerDict[PdfNames.Root] != null)
                    {
                        rootObj = trailerDict[PdfNames.Root];
                    }

                    if (trailerDict[PdfNames.Info] != null)
                    {
                        infoObj = trailerDict[PdfNames.Info];
                    }

                    if (trailerDict[PdfNames.Prev] != null)
                    {
                        prevObj = trailerDict[PdfNames.Prev];
                    }

                    // Values absent from this trailer keep the last ones seen, so a trailer
                    // missing Root still carries Root from an earlier one.
                    PdfCosDictionary trailerDict2 = new PdfCosDictionary();
                    trailerDict2[PdfNames.Size] = new PdfCosNumber(objCount + 1);
                    trailerDict2[PdfNames.Root] = rootObj;
                    trailerDict2[PdfNames.Encrypt] = encryptObj;
                    trailerDict2[PdfNames.Info] = infoObj;
                    trailerDict2[PdfNames.Prev] = prevObj;
                    trailerDict2[PdfNames.ID] = idObj;

                    // trailer dict is in the end of file, so new one should be added to the top
                    _trailerDictionaries.Insert(0, trailerDict2);
                }

                if (tok == TemplateStream.messageID)
                {
                    _stream.ReadByte();	// we already have it
                }
            }
            while (tok != TemplateStream.activeReason);	// read up to EOF

            // The table gets one slot per object number up to the highest seen; slots filled by an
            // earlier load stay as they were unless overwritten below.
            EnsureXrefTableSize(objCount + 1);

            // Every object header becomes an uncompressed entry, and a later header for the same
            // number overwrites an earlier one, so the last copy in the file wins.
            foreach (long[] xrefItm in xrefItms)
            {
                objNumber = xrefItm[0];
                genNumber = xrefItm[1];
                objOffset = xrefItm[2];
                _xrefTable[objNumber] = new PdfXrefEntry(objOffset, (int)genNumber, 'n');
            }

            // read object streams used by linearized files
            int objStrPos;
            PdfCosStream objStm;
            // Stream trailers found in the scan also have their entries decoded with no offset
            // shift; OrderMenu fills only slots still empty.
            for (int i = 0; i < _trailerDictionaries.Count; i++)
            {
                objStm = _trailerDictionaries[i] as PdfCosStream;
                if (objStm != null)
                {	// may still not be loaded
                    objStrPos = objStm.OrderResource(QueueTree.EditDockingPane(26040), 0);
                    OrderMenu(objStm, objStrPos, 0);
                }
            }

            // reset the entry for object 0
            _xrefTable[0] = new PdfXrefEntry(0, 65536, 'f');

            return true;
        }

        /// <summary>
        /// Reads what follows an object header. When a dictionary comes next and its type value
        /// equals QueueTree.EditDockingPane(458139), its data is loaded. Otherwise the dictionary
        /// is returned with the position left after it, so the main scan continues from there.
        /// Encrypt and ID are copied into the ref parameters for that type.
        /// </summary>
        private PdfCosDictionary ReadTrailerObject(ref PdfCosObject encryptObj, ref PdfCosObject idObj)
        {
            TemplateStream stok;
            long streamLen = 0;
            long streamStartPos = 0;
            PdfCosDictionary trailerDict = null;
            String trailerDictType = null;

            _reader.ProcessVector.ExtractSelection(_buffer1, out stok);
            if (stok == TemplateStream.dataCount)
            {	// object dictionary follows
                trailerDict = _reader.SearchImage(_buffer1, 0, 0);
                if (trailerDict == null)
                {	// cross section must be a dictionary
                    // A dictionary token that does not parse to a dictionary aborts the whole scan
                    // with an exception.
                    throw new PdfInvalidDataException(QueueTree.EditDockingPane(486508));
                }
                trailerDictType = trailerDict.SearchSymbol(QueueTree.EditDockingPane(23810), "");

                if (trailerDictType == QueueTree.EditDockingPane(458139))
                {
                    if (trailerDict[PdfNames.Encrypt] != null)
                        encryptObj = trailerDict[PdfNames.Encrypt];
                    if (trailerDict[PdfNames.ID] != null)
                        idObj = trailerDict[PdfNames.ID];
                }

                string subDictType = trailerDict.SearchSymbol(QueueTree.EditDockingPane(439), "");
                // Length is read with key QueueTree.EditDockingPane(454410) and a default of 0.
                streamLen = trailerDict.OrderResource(QueueTree.EditDockingPane(454410), 0);
                if (streamLen == 0)
                {
                    // heuristic: calculate stream length:
                    // 1. /length may be reference to object after xref - a.k.a. deferred
                    // 2. encode'd stream missing /length element 
                    if (trailerDict[PdfNames.Length] is PdfCosIndirectReference || subDictType == QueueTree.EditDockingPane(12840))
                    {
                        streamLen++;
                    }
                }
            }

            long streamPosition = _reader.ExitTreeNode.Position;
            int alias = _reader.ProcessVector.ExtractSelection(_buffer1, out stok);
            // A number right after the dictionary means no stream follows, so the number is pushed
            // back for the main scan by restoring the position.
            if (stok == TemplateStream.Number && trailerDict != null)
            {   // do not strip this dictionary token because they were read elsewhere
                _reader.ExitTreeNode.Position = streamPosition;
                return trailerDict;
            }
            // should be stream content here
            while (stok != TemplateStream.dataList &&         // "stream"
                   stok != TemplateStream.sessionDisposed &&
                   stok != TemplateStream.messageID &&
                   stok != TemplateStream.activeReason)       // eof
            {
                alias = _reader.ProcessVector.ExtractSelection(_buffer1, out stok);
            }

            // this must be 'stream'
            if (stok == TemplateStream.dataList)
            {
                int nextChar = _stream.ReadByte();

                // One end-of-line after the keyword is consumed, either a carriage return
                // optionally followed by a line feed, or the single byte read.
                if (nextChar == 13)
                {	// \r may be followed by \n
                    if ((nextChar = _stream.Peek()) == 10)
                    {
                        _stream.ReadByte();
                    }
                }

                streamStartPos = _stream.Position;	// streamStartPos is start of stream data

                if (streamLen > 0)
                {
                    // Only the matched type has its data copied into memory; with a placeholder
                    // length of 1, a single byte is copied.
                    if (trailerDictType == QueueTree.EditDockingPane(458139))
                    {
                        PdfCosStream strm = new PdfCosStream(trailerDict.LoadSelection);
                        byte[] cipherBytes = new byte[streamLen];
                        _stream.Read(cipherBytes, 0, cipherBytes.Length);
                        PdfBlockStream ds = new PdfBlockStream();
                        ds.Write(cipherBytes, 0, cipherBytes.Length);
                        strm.InternalStream = ds;
                        trailerDict = strm;
                    }
                    else
                    {	// be forgiving here
                        // Other streams are skipped by length; when the token there is not the
                        // expected one, the data is searched for the end markers.
                        _stream.Position = streamStartPos + streamLen;
                        _reader.ProcessVector.ExtractSelection(_buffer1, out stok);
                        if (stok != TemplateStream.filterToken)
                        {	// invalid /Length? unavailable=incremental update?
                            // search for end of stream / end of obj
                            _stream.Position = streamStartPos;
                            byte[] endStreamMarker = { 101, 110, 100, 115, 116, 114, 101, 97, 109 }; // endstream
                            byte[] endObjMarker = { 101, 110, 100, 111, 98, 106 }; // endobj
                            // The sliding window is as long as the second marker, and each
                            // comparison uses that many leading bytes of both markers.
                            int markerLength = endObjMarker.Length;
                            _stream.Read(_buffer1, 0, markerLength);
                            while (
                                   (false == BookmarkAttribute.ReplaceVector(_buffer1, 0, endStreamMarker, 0, markerLength)) &&
                                   (false == BookmarkAttribute.ReplaceVector(_buffer1, 0, endObjMarker, 0, markerLength))
                                  )
                            {
                                // Shifts the window by one byte per step; end of file ends the
                                // search with the window unmatched.
                                nextChar = _stream.ReadByte();
                                if (nextChar == -1)
                                {
                                    break;
                                }
                                for (int i = 0; i < markerLength - 1; i++)
                                {
                                    _buffer1[i] = _buffer1[i + 1];
                                }
                                _buffer1[markerLength - 1] = (byte)nextChar;
                            }

                            streamLen = _stream.Position - streamStartPos - markerLength;
                        }
                    }
                }
            }
            return trailerDict;
        }
        /// <summary>
        /// Builds _rootDictionary from the object already cached for the trailer Root reference,
        /// without resolving it. This path is used after ShowQueue, when no catalog has been parsed
        /// yet by DeleteDrive.
        /// </summary>
        internal void FormatPlugin()
        {
            PdfCosDictionary tailDict = _trailerDictionaries[0];

            PdfCosIndirectReference rootDictIndRef = tailDict[PdfNames.Root] as PdfCosIndirectReference;
            if (rootDictIndRef != null)
            {
                // The slot must exist, and the cached object should be a dictionary, since the
                // wrapper is built directly from it; an indirect Root outside the table throws
                // here.
                PdfXrefEntry he = NavigateEditor[rootDictIndRef.ObjectNumber];
                _rootDictionary = new ConditionAttribute(he.ReferencedObject as PdfCosDictionary);
            }
        }
    }
}
