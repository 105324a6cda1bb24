/*
 * Reads a PDF document from a stream into an object graph. It finds the header and the final
 * cross-reference offset, loads every cross-reference section into addressHandle (classic tables
 * or xref streams), and then resolves indirect references on demand through DisposeTextFile.
 * DisposeTextFile parses an object at its recorded offset, or unpacks it from an object stream,
 * and caches it in the table entry. Trailer dictionaries gathered in rootSyncObject feed the
 * security setup and the catalog lookup, and the catalog in captionInitialized is the starting
 * point for the page tree, outline, name tree, form and optional-content loaders. The expected
 * order is AllocateTreeNode, then EditComponent, then FormatConnection and a page-tree pass before
 * any page lookup, while CloneSolution rebuilds the table by scanning the whole file.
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
    /// <summary>
    /// One instance holds the state of a single open document. Its methods change cached
    /// dictionaries and arrays in place, so an object returned by one call can be altered by later
    /// calls.
    /// </summary>
    internal class ProcessManager
    {
        // Fields
        private EditorList dataSet;
        /// <summary>
        /// Parser built over the same EditorList as dataSet. Its reads start wherever dataSet was
        /// last positioned, which is why the code seeks this.dataSet immediately before calling
        /// ExtractMemory or TestControl.
        /// </summary>
        private ConditionLayout keywordsList;
        /// <summary>
        /// Handler passed into every DisposeTextFile call. It is null until AllocateTreeNode,
        /// OrderComponent or CheckActivity sets it. NavigateLine checks whether it is an
        /// IconFactory to decide if repaired stream data gets a second FindMenuItem pass.
        /// </summary>
        private PdfSecurityHandler lineList;
        /// <summary>
        /// The three bytes that follow the header pattern, turned into a string by DisposeNode and
        /// exposed through ListStream.
        /// </summary>
        private string valuesHandle;
        /// <summary>
        /// Offset returned by JoinMemory during AllocateTreeNode, kept for the SaveAspect property.
        /// </summary>
        private long previousQuery;
        /// <summary>
        /// Becomes true when JoinVector meets its first section, so outputDisposed records the form
        /// of that first section only.
        /// </summary>
        private bool managerCache;
        /// <summary>
        /// True when the first section loaded began with an ASCII digit and was parsed by
        /// ExitOutline. False when it began with byte 120 and was parsed by ReplaceFile. Read
        /// through AttachMethod.
        /// </summary>
        private bool outputDisposed;
        /// <summary>
        /// Trailer dictionaries. QuoteEditor appends them in load order, so index 0 is the section
        /// at the starting offset, while CloneSolution inserts at the front. Every lookup of Root,
        /// Info and the security entries reads index 0.
        /// </summary>
        private List<PdfCosDictionary> rootSyncObject;
        /// <summary>
        /// Catalog wrapper set by EditComponent or CloseEditor. Most catalog-level methods index it
        /// directly, so one of those calls must come first.
        /// </summary>
        private LineLoader captionInitialized;
        /// <summary>
        /// Optional-content dictionary loaded by RegisterPage, null when the catalog has none.
        /// </summary>
        private PdfCosDictionary activeContainer;
        /// <summary>
        /// Form dictionary loaded by DeleteOptions, null when the catalog has none.
        /// </summary>
        private PdfCosDictionary fontCache;
        private PdfCosDictionaryContainer idCache;
        /// <summary>
        /// Cross-reference table indexed by object number. DisconnectPane only ever grows it.
        /// Section loaders fill a slot only while it is empty, and each entry's ReferencedObject
        /// caches the parsed object.
        /// </summary>
        private PdfXrefEntry[] addressHandle;
        /// <summary>
        /// Leaf page containers in page-tree order, filled by FindMenuItem and DeleteConfig.
        /// UnregisterContext reads page i from position i.
        /// </summary>
        private List<PdfCosDictionaryContainer> colorMap;
        /// <summary>
        /// OriginalObjectNumber of each leaf page in the same order, so ConnectToolbox can turn an
        /// object number back into a page index.
        /// </summary>
        private List<long> childNode;
        /// <summary>
        /// Page count read by FormatConnection from the page-tree root. QuoteToolbox, CheckBitmap
        /// and FormatCommand reject indexes outside 0 to dataLength - 1.
        /// </summary>
        private int dataLength;
        /// <summary>
        /// 5 MiB scratch buffer (5 × 1024 × 1024 bytes) shared by the header search, the tokenizer
        /// and object parsing. Each read overwrites it, so a token's bytes must be used before the
        /// next read.
        /// </summary>
        private byte[] pathPosition = new byte[5242880];
        /// <summary>
        /// Offsets of xref sections already visited by QuoteEditor. A repeated offset makes
        /// QuoteEditor fail instead of looping through a cyclic chain.
        /// </summary>
        private HashSet<long> sectionOffsets = new HashSet<long>();

        // Methods
        internal ProcessManager(Stream dataSet)
        {
            // The caller's stream is wrapped once, and the parser on the next line receives the
            // wrapper rather than the raw stream, so both see one position.
            this.dataSet = new EditorList(dataSet);
            this.keywordsList = new ConditionLayout(this.dataSet);
            // The lists start empty. OrderComponent throws while rootSyncObject is empty, and
            // repeated page-tree passes keep appending to colorMap and childNode.
            this.rootSyncObject = new List<PdfCosDictionary>();
            this.colorMap = new List<PdfCosDictionaryContainer>();
            this.childNode = new List<long>();
        }

        /// <summary>
        /// Builds the security handler from the first trailer, so it must run after the xref
        /// sections are loaded (AllocateTreeNode calls it when its keywordsList flag is set). When
        /// the first trailer has no dictionary under key 0x75BC2, lineList stays the IconFactory
        /// set below.
        /// </summary>
        internal void OrderComponent(string dataSet)
        {
            // An empty list means no section was loaded. Throwing here keeps rootSyncObject[0]
            // below from failing with an index error.
            if (this.rootSyncObject.Count == 0)
            {
                throw new PdfInvalidDataException(ConditionToken.NavigateActivity(0x75B65));
            }
            PdfCosDictionary dictionary = null;
            // A handler has to be in place before DisposeTextFile runs, because this.lineList is
            // passed into it while the configuring dictionary itself is read.
            this.lineList = new IconFactory();
            PdfCosIndirectReference reference = this.rootSyncObject[0][ConditionToken.NavigateActivity(0x75BC2)] as PdfCosIndirectReference;
            // The value may be stored as a reference or inline, so both forms are tried. A value
            // of any other type leaves dictionary null, and the method ends without changing the
            // parser.
            if (reference != null)
            {
                dictionary = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosDictionary;
            }
            else
            {
                dictionary = this.rootSyncObject[0][ConditionToken.NavigateActivity(0x75BC2)] as PdfCosDictionary;
            }
            if (dictionary != null)
            {
                // Resolves every reference nested in the dictionary before it is handed to
                // ShowDirectory, so the handler receives direct values.
                this.OpenOptions(dictionary, false, true);
                byte[] passwordBuffer = null;
                PdfCosArray array = this.rootSyncObject[0][ConditionToken.NavigateActivity(0x5F79)] as PdfCosArray;
                if (array != null)
                {
                    // Only an array with at least two elements supplies passwordBuffer, taken from
                    // its first element, and a one-element array leaves it null. If that first
                    // element is not a PdfCosString, the cast yields null and reading BinaryValue
                    // throws NullReferenceException.
                    if (array.Length > 1)
                    {
                        passwordBuffer = (array[0] as PdfCosString).BinaryValue;
                    }
                }
                // The result replaces the temporary handler. Setting AllocateRegistry makes the
                // parser use it for objects read afterwards.
                this.lineList = PdfStandardSecurityHandler.ShowDirectory(dictionary, passwordBuffer, dataSet);
                this.keywordsList.AllocateRegistry = this.lineList;
            }
        }

        /// <summary>
        /// Like OrderComponent, but the handler comes from RemoveToolbar, which also returns five
        /// buffers, and then a check chosen by keywordsList runs: 1 calls SaveAspect and 2 calls
        /// AttachMethod on the first two buffers. It returns true when the first trailer's entry is
        /// not an indirect reference to a container, or when keywordsList is any other value.
        /// rootSyncObject is indexed without a count check, so it must hold a trailer.
        /// </summary>
        internal bool CheckActivity(string dataSet, int keywordsList)
        {
            bool flag = true;
            this.lineList = new IconFactory();
            PdfCosIndirectReference reference = this.rootSyncObject[0][ConditionToken.NavigateActivity(0x75BC2)] as PdfCosIndirectReference;
            if (reference != null)
            {
                // Unlike OrderComponent, an inline dictionary under this key is not considered.
                // Only a referenced container leads to a check.
                PdfCosDictionaryContainer container = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosDictionaryContainer;
                if (container != null)
                {
                    this.OpenOptions(container, false, true);
                    byte[] passwordBuffer = null;
                    PdfCosArray array = this.rootSyncObject[0][ConditionToken.NavigateActivity(0x5F79)] as PdfCosArray;
                    if (array != null)
                    {
                        if (array.Length > 1)
                        {
                            passwordBuffer = (array[0] as PdfCosString).BinaryValue;
                        }
                    }
                    byte[] buffer3;
                    byte[] buffer4;
                    byte[] buffer5;
                    byte[] buffer6;
                    byte[] buffer7;
                    this.lineList = PdfStandardSecurityHandler.RemoveToolbar(container, passwordBuffer, dataSet, out buffer3, out buffer4, out buffer5, out buffer6, out buffer7);
                    switch (keywordsList)
                    {
                        case 1:
                            flag = (this.lineList as PdfStandardSecurityHandler).SaveAspect(buffer3, buffer4);
                            break;

                        case 2:
                            flag = (this.lineList as PdfStandardSecurityHandler).AttachMethod(buffer3, buffer4);
                            break;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Loads the catalog from the first trailer's Root reference and installs a LineLoader
        /// wrapper around it. Throws PdfInvalidDataException when Root is not an indirect reference
        /// or does not resolve to a container.
        /// </summary>
        internal void EditComponent()
        {
            PdfCosIndirectReference reference = this.rootSyncObject[0][PdfNames.Root] as PdfCosIndirectReference;
            if (reference == null)
            {
                throw new PdfInvalidDataException(ConditionToken.NavigateActivity(0x75BD3));
            }
            PdfCosDictionaryContainer container = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosDictionaryContainer;
            if (container == null)
            {
                throw new PdfInvalidDataException(ConditionToken.NavigateActivity(0x75C20));
            }
            this.captionInitialized = new LineLoader(container);
            this.captionInitialized.SortAssistant = container.SortAssistant;
            // Both numbers are copied from the container, so the wrapper is addressed by the same
            // object number as the object it wraps.
            this.captionInitialized.OriginalObjectNumber = container.SortAssistant;
            this.captionInitialized.FileOffset = container.FileOffset;
            // Replacing the cached object in the entry means later DisposeTextFile calls for this
            // number return the wrapper, not the plain container. SortAssistant must lie inside
            // the table, or the index throws.
            this.addressHandle[container.SortAssistant].ReferencedObject = this.captionInitialized;
        }

        /// <summary>
        /// Loads the catalog's OCProperties dictionary into activeContainer. Inside its PdfNames.D
        /// dictionary it loads the arrays under PdfNames.ON, PdfNames.OFF and PdfNames.Locked. Each
        /// nested value may be direct or indirect, and resolved nested values are written back into
        /// their parent so later readers see direct objects. activeContainer itself is not stored
        /// back in the catalog and stays null when the catalog has no such entry.
        /// </summary>
        internal void RegisterPage()
        {
            this.activeContainer = this.captionInitialized[PdfNames.OCProperties] as PdfCosDictionary;
            if (this.activeContainer == null)
            {
                PdfCosIndirectReference reference = this.captionInitialized[PdfNames.OCProperties] as PdfCosIndirectReference;
                if (reference != null)
                {
                    this.activeContainer = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosDictionary;
                }
            }
            if (this.activeContainer != null)
            {
                PdfCosDictionary v = this.activeContainer[PdfNames.D] as PdfCosDictionary;
                if (v == null)
                {
                    PdfCosIndirectReference reference2 = this.activeContainer[PdfNames.D] as PdfCosIndirectReference;
                    if (reference2 != null)
                    {
                        v = this.DisposeTextFile(reference2, this.lineList, true, "") as PdfCosDictionary;
                        if (v != null)
                        {
                            this.activeContainer[PdfNames.D] = v;
                        }
                    }
                }
                if (v != null)
                {
                    PdfCosArray array = v[PdfNames.ON] as PdfCosArray;
                    PdfCosIndirectReference reference3;
                    if (array == null)
                    {
                        reference3 = v[PdfNames.ON] as PdfCosIndirectReference;
                        if (reference3 != null)
                        {
                            array = this.DisposeTextFile(reference3, this.lineList, true, "") as PdfCosArray;
                            if (array != null)
                            {
                                // A reference that resolves to something other than an array
                                // leaves the original reference in place.
                                v[PdfNames.ON] = array;
                            }
                        }
                    }
                    PdfCosArray array2 = v[PdfNames.OFF] as PdfCosArray;
                    if (array2 == null)
                    {
                        reference3 = v[PdfNames.OFF] as PdfCosIndirectReference;
                        if (reference3 != null)
                        {
                            array2 = this.DisposeTextFile(reference3, this.lineList, true, "") as PdfCosArray;
                            if (array2 != null)
                            {
                                v[PdfNames.OFF] = array2;
                            }
                        }
                    }
                    PdfCosArray array3 = v[PdfNames.Locked] as PdfCosArray;
                    if (array3 == null)
                    {
                        PdfCosIndirectReference reference4 = v[PdfNames.Locked] as PdfCosIndirectReference;
                        if (reference4 != null)
                        {
                            array3 = this.DisposeTextFile(reference4, this.lineList, true, "") as PdfCosArray;
                            if (array3 != null)
                            {
                                v[PdfNames.Locked] = array3;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for form data: AcroForm goes into fontCache, its DR dictionary and the Font
        /// dictionary inside it are resolved and written back, and the fonts are then deep-resolved
        /// with keywordsList false so their containers keep their SortAssistant values.
        /// </summary>
        internal void DeleteOptions()
        {
            this.fontCache = this.captionInitialized[PdfNames.AcroForm] as PdfCosDictionary;
            if (this.fontCache == null)
            {
                PdfCosIndirectReference reference = this.captionInitialized[PdfNames.AcroForm] as PdfCosIndirectReference;
                if (reference != null)
                {
                    this.fontCache = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosDictionary;
                }
            }
            if (this.fontCache != null)
            {
                PdfCosDictionary v = this.fontCache[PdfNames.DR] as PdfCosDictionary;
                if (v == null)
                {
                    PdfCosIndirectReference reference2 = this.fontCache[PdfNames.DR] as PdfCosIndirectReference;
                    if (reference2 != null)
                    {
                        v = this.DisposeTextFile(reference2, this.lineList, true, "") as PdfCosDictionary;
                        if (v != null)
                        {
                            this.fontCache[PdfNames.DR] = v;
                        }
                    }
                }
                if (v != null)
                {
                    PdfCosDictionary dictionary2 = v[PdfNames.Font] as PdfCosDictionary;
                    if (dictionary2 == null)
                    {
                        PdfCosIndirectReference reference3 = v[PdfNames.Font] as PdfCosIndirectReference;
                        if (reference3 != null)
                        {
                            dictionary2 = this.DisposeTextFile(reference3, this.lineList, true, "") as PdfCosDictionary;
                            if (dictionary2 != null)
                            {
                                v[PdfNames.Font] = dictionary2;
                            }
                        }
                    }
                    if (dictionary2 != null)
                    {
                        this.OpenOptions(dictionary2, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the first trailer's Info entry into idCache. Only an indirect reference is
        /// followed. A reference that does not resolve to a container sets idCache to null, and an
        /// inline Info dictionary leaves idCache unchanged.
        /// </summary>
        internal void SplitContext()
        {
            PdfCosIndirectReference reference = this.rootSyncObject[0][PdfNames.Info] as PdfCosIndirectReference;
            if (reference != null)
            {
                this.idCache = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosDictionaryContainer;
            }
        }

        /// <summary>
        /// Runs the two page-tree passes in order: DeleteConfig resolves intermediate Kids, then
        /// FindMenuItem collects leaves, drops kids that do not resolve and fixes counts. Pages
        /// must already be a dictionary, which FormatConnection ensures; otherwise null is passed
        /// on.
        /// </summary>
        internal void CloneXmlFile()
        {
            PdfCosDictionary dictionary = this.captionInitialized[PdfNames.Pages] as PdfCosDictionary;
            this.DeleteConfig(dictionary);
            // Clearing between the passes drops the leaves DeleteConfig appended, so colorMap ends
            // with FindMenuItem's list only. childNode is not cleared here.
            this.colorMap.Clear();
            this.FindMenuItem(dictionary);
        }

        /// <summary>
        /// Resolves the catalog's Pages reference into a container, stores it back into the
        /// catalog, and reads the page count into dataLength. Throws when Pages is not an indirect
        /// reference or resolves to neither a dictionary nor a container. A second call therefore
        /// throws, because the first one replaced the reference with the container.
        /// </summary>
        internal PdfCosDictionary FormatConnection()
        {
            PdfCosIndirectReference reference = this.captionInitialized[PdfNames.Pages] as PdfCosIndirectReference;
            if (reference == null)
            {
                throw new PdfInvalidDataException(ConditionToken.NavigateActivity(0x75C67));
            }
            PdfCosDictionaryContainer container = null;
            PdfCosObject obj2 = this.DisposeTextFile(reference, this.lineList, true, "");
            if ((obj2 == null) || ((obj2.Type != PdfCosObjectType.Dictionary) && (obj2.Type != PdfCosObjectType.Cos)))
            {
                throw new PdfInvalidDataException(ConditionToken.NavigateActivity(0x75CBE));
            }
            if (obj2.Type == PdfCosObjectType.Dictionary)
            {
                // A plain dictionary is wrapped so the tree root carries the reference's object
                // number in both SortAssistant and OriginalObjectNumber.
                container = new PdfCosDictionaryContainer(obj2 as PdfCosDictionary);
                container.SortAssistant = reference.ObjectNumber;
                container.OriginalObjectNumber = reference.ObjectNumber;
            }
            else
            {
                container = obj2 as PdfCosDictionaryContainer;
            }
            this.captionInitialized[PdfNames.Pages] = container;
            // An indirect Count is replaced by its resolved value so that RegisterMemory below
            // reads a number.
            if ((container[PdfNames.Count] != null) && (container[PdfNames.Count].Type == PdfCosObjectType.IndirectReference))
            {
                PdfCosObject obj3 = this.DisposeTextFile(container[PdfNames.Count] as PdfCosIndirectReference, this.lineList, true, "");
                container[PdfNames.Count] = obj3;
            }
            // dataLength becomes the integer under key 0x28D, or 0 when that key is absent. Every
            // index-based page lookup is bounded by it.
            this.dataLength = container.RegisterMemory(ConditionToken.NavigateActivity(0x28D), 0);
            return container;
        }

        /// <summary>
        /// First page-tree pass. The node's Kids are resolved and their length is compared with the
        /// node's count under key 0x28D. When they differ, each kid stored as a reference is
        /// resolved, stored in place and descended into. When they are equal, every direct
        /// dictionary kid is taken as a leaf and appended to colorMap, wrapped in a container if
        /// needed. Example: a node with count 5 and two kids is descended, while a node with count
        /// 3 and three kids has its kids listed as leaves.
        /// </summary>
        private void DeleteConfig(PdfCosDictionary dataSet)
        {
            if (dataSet[ConditionToken.NavigateActivity(0x75D07)] != null)
            {
                return;
            }
            // The marker under key 0x75D07 is set before any recursion, so a Kids cycle that leads
            // back to this node returns at the check above instead of recursing without end.
            dataSet[ConditionToken.NavigateActivity(0x75D07)] = PdfCosNull.InsertMemory;
            PdfCosArray array = dataSet[PdfNames.Kids] as PdfCosArray;
            if (array == null)
            {
                PdfCosIndirectReference reference = dataSet[PdfNames.Kids] as PdfCosIndirectReference;
                if (reference != null)
                {
                    // A Kids reference is resolved but not stored back on the node, unlike the kid
                    // entries below.
                    array = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosArray;
                }
            }
            int num = dataSet.RegisterMemory(ConditionToken.NavigateActivity(0x28D), 0);
            if (array != null)
            {
                if (array.Length != num)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        PdfCosIndirectReference reference2 = array[i] as PdfCosIndirectReference;
                        if (reference2 != null)
                        {
                            PdfCosDictionary dictionary = this.DisposeTextFile(reference2, this.lineList, true, "") as PdfCosDictionary;
                            if (dictionary != null)
                            {
                                array[i] = dictionary;
                                this.DeleteConfig(dictionary);
                            }
                        }
                    }
                    array.RemoveToolbar = false;
                }
                else
                {
                    for (int j = 0; j < array.Length; j++)
                    {
                        PdfCosDictionary instance = array[j] as PdfCosDictionary;
                        if (instance != null)
                        {
                            PdfCosDictionaryContainer container = instance as PdfCosDictionaryContainer;
                            if (container == null)
                            {
                                container = new PdfCosDictionaryContainer(instance);
                            }
                            this.colorMap.Add(container);
                        }
                    }
                }
            }
            dataSet.FreeWindow(ConditionToken.NavigateActivity(0x75D07));
            dataSet.RemoveToolbar = false;
        }

        /// <summary>
        /// Second page-tree pass, started at the root by CloneXmlFile and applied to each kid by
        /// GenerateMemory. It resolves Kids and Parent on each node, recurses into every kid that
        /// resolves to a dictionary, and removes kids that do not. A node with no Kids array is a
        /// leaf: it goes to colorMap as a container and its OriginalObjectNumber goes to childNode,
        /// so both lists follow depth-first order.
        /// </summary>
        internal void FindMenuItem(PdfCosDictionary dataSet)
        {
            if (dataSet[ConditionToken.NavigateActivity(0x75D07)] != null)
            {
                return;
            }
            bool flag = false;
            dataSet[ConditionToken.NavigateActivity(0x75D07)] = PdfCosNull.InsertMemory;
            PdfCosArray array = dataSet[PdfNames.Kids] as PdfCosArray;
            if (array == null)
            {
                PdfCosIndirectReference reference = dataSet[PdfNames.Kids] as PdfCosIndirectReference;
                if (reference != null)
                {
                    array = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosArray;
                }
            }
            // Parent is replaced by the resolved object, so later walks up the tree in
            // BuildNetwork, ReduceBookmark and DisableImage take their dictionary branch.
            PdfCosIndirectReference reference2 = dataSet[PdfNames.Parent] as PdfCosIndirectReference;
            if (reference2 != null)
            {
                dataSet[PdfNames.Parent] = this.DisposeTextFile(reference2, this.lineList, true, "");
            }
            if (array != null)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    PdfCosDictionary v = array[i] as PdfCosDictionary;
                    if (v == null)
                    {
                        PdfCosIndirectReference reference3 = array[i] as PdfCosIndirectReference;
                        if (reference3 != null)
                        {
                            v = this.DisposeTextFile(reference3, this.lineList, true, "") as PdfCosDictionary;
                        }
                    }
                    if (v != null)
                    {
                        // The resolved kid replaces its reference before the recursion, leaving
                        // the tree with direct child dictionaries.
                        array[i] = v;
                        this.FindMenuItem(v);
                        continue;
                    }
                    // A kid that is neither a dictionary nor a reference resolving to one is
                    // dropped. Decrementing i makes the next iteration look at the element that
                    // moved into this slot.
                    array.RemoveAt(i);
                    i--;
                    PdfCosDictionary dictionary2 = dataSet;
                    PdfCosDictionary dictionary3 = dataSet;
                    // Every ancestor, starting with this node, has a nonzero PdfNames.Count
                    // lowered by one, resolving Parent references along the way. The walk ends
                    // when a Parent is missing or does not resolve to a dictionary. Example: Kids
                    // [a, bad, c] with Count 3 under a root with Count 10 leaves Kids [a, c],
                    // Count 2 here and Count 9 at the root.
                    while (dictionary2 != null)
                    {
                        int num3 = dictionary2.RegisterMemory(PdfNames.Count, 0);
                        if (num3 != 0)
                        {
                            num3--;
                            dictionary2[PdfNames.Count] = new PdfCosNumber((double) num3);
                        }
                        dictionary3 = dictionary2[PdfNames.Parent] as PdfCosDictionary;
                        if (dictionary3 == null)
                        {
                            PdfCosIndirectReference reference4 = dictionary2[PdfNames.Parent] as PdfCosIndirectReference;
                            if (reference4 != null)
                            {
                                dictionary3 = this.DisposeTextFile(reference4, this.lineList, true, "") as PdfCosDictionary;
                            }
                        }
                        dictionary2 = dictionary3;
                    }
                }
                array.RemoveToolbar = false;
            }
            else
            {
                // A leaf that is a plain dictionary is wrapped. When its parent is already a
                // container whose Kids array holds this dictionary, the wrapper takes the
                // dictionary's place there, and flag makes the node's RemoveToolbar true at the
                // end.
                PdfCosDictionaryContainer container2 = dataSet as PdfCosDictionaryContainer;
                if (container2 == null)
                {
                    container2 = new PdfCosDictionaryContainer(dataSet);
                    PdfCosDictionaryContainer container3 = container2[PdfNames.Parent] as PdfCosDictionaryContainer;
                    if (container3 != null)
                    {
                        PdfCosArray array2 = container3[PdfNames.Kids] as PdfCosArray;
                        if (array2 != null)
                        {
                            int index = array2.IndexOf(dataSet);
                            if (index != -1)
                            {
                                array2[index] = container2;
                                container2.FreeWindow(ConditionToken.NavigateActivity(0x75D07));
                                flag = true;
                            }
                        }
                    }
                }
                this.colorMap.Add(container2);
                if (container2 != null)
                {
                    this.childNode.Add(container2.OriginalObjectNumber);
                }
            }
            dataSet.FreeWindow(ConditionToken.NavigateActivity(0x75D07));
            // RemoveToolbar ends false for inner nodes and for leaves that needed no swap.
            dataSet.RemoveToolbar = flag;
        }

        /// <summary>
        /// Walks the page tree from the catalog's Pages value, which must already be a dictionary
        /// and not a reference.
        /// </summary>
        internal void GenerateMemory()
        {
            PdfCosDictionary dictionary = this.captionInitialized[PdfNames.Pages] as PdfCosDictionary;
            this.GenerateMemory(dictionary);
        }

        /// <summary>
        /// Root-level variant of FindMenuItem. It uses the same marker and resolves Kids, but hands
        /// each kid that resolves to a dictionary to FindMenuItem and leaves unresolvable kids in
        /// place. If the root has no Kids, its OriginalObjectNumber goes to childNode, which
        /// requires the root to be a PdfCosDictionaryContainer. Nothing is cleared first, so
        /// repeated calls append again to childNode and colorMap.
        /// </summary>
        private void GenerateMemory(PdfCosDictionary dataSet)
        {
            if (dataSet[ConditionToken.NavigateActivity(0x75D07)] != null)
            {
                return;
            }
            dataSet[ConditionToken.NavigateActivity(0x75D07)] = PdfCosNull.InsertMemory;
            PdfCosArray array = dataSet[PdfNames.Kids] as PdfCosArray;
            if (array == null)
            {
                PdfCosIndirectReference reference = dataSet[PdfNames.Kids] as PdfCosIndirectReference;
                if (reference != null)
                {
                    array = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosArray;
                }
            }
            if (array != null)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    PdfCosDictionary dictionary = array[i] as PdfCosDictionary;
                    if (dictionary == null)
                    {
                        PdfCosIndirectReference reference2 = array[i] as PdfCosIndirectReference;
                        if (reference2 != null)
                        {
                            dictionary = this.DisposeTextFile(reference2, this.lineList, true, "") as PdfCosDictionary;
                        }
                    }
                    if (dictionary != null)
                    {
                        array[i] = dictionary;
                        this.FindMenuItem(dictionary);
                    }
                }
                array.RemoveToolbar = false;
            }
            else
            {
                this.childNode.Add((dataSet as PdfCosDictionaryContainer).OriginalObjectNumber);
            }
            dataSet.FreeWindow(ConditionToken.NavigateActivity(0x75D07));
            dataSet.RemoveToolbar = false;
        }

        /// <summary>
        /// Loads every table entry that has no cached object yet. 'n' entries are parsed at their
        /// offset, 'o' entries make their object stream load and unpack, and 'f' entries get the
        /// null object. For 'n' streams, data is read here only when Length is an indirect
        /// reference; a direct Length is not handled by this method.
        /// </summary>
        internal void CloneResource()
        {
            for (int i = 0; i < this.addressHandle.Length; i++)
            {
                if ((this.addressHandle[i] != null) && (this.addressHandle[i].ReferencedObject == null))
                {
                    PdfCosStream stream;
                    switch (this.addressHandle[i].Type)
                    {
                        case 'n':
                            // Each parse seeks first because the parser reads from the shared
                            // stream position.
                            this.dataSet.Seek(this.addressHandle[i].Offset, SeekOrigin.Begin);
                            this.addressHandle[i].ReferencedObject = this.keywordsList.ExtractMemory(this.pathPosition, true, "");
                            stream = this.addressHandle[i].ReferencedObject as PdfCosStream;
                            // A positive RegisterProject, the position the data is later read
                            // from, combined with no InternalStream, marks a stream whose data has
                            // not been read.
                            if ((stream != null) && ((stream.RegisterProject > 0L) && (stream.InternalStream == null)))
                            {
                                PdfCosIndirectReference reference = stream[PdfNames.Length] as PdfCosIndirectReference;
                                if (reference != null)
                                {
                                    PdfCosNumber number = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosNumber;
                                    if (number == null)
                                    {
                                        // When Length does not resolve to a number, a size is
                                        // estimated as Width × Height × 3. A 100 × 50 stream gives
                                        // 15000 bytes, and a missing Width or Height gives 0.
                                        int num3 = stream.RegisterMemory(PdfNames.Width, 0);
                                        int num2 = stream.RegisterMemory(PdfNames.Height, 0);
                                        number = new PdfCosNumber((double) ((num3 * num2) * 3));
                                    }
                                    if (number != null)
                                    {
                                        long num = this.dataSet.Seek(stream.RegisterProject, SeekOrigin.Begin);
                                        int length = (int) number.Value;
                                        // TestControl reads length bytes from the current
                                        // position. It is given the object and generation numbers
                                        // along with this.lineList and the scratch buffer.
                                        stream.InternalStream = this.keywordsList.TestControl(length, (int) stream.SortAssistant, (int) stream.SequenceNumber, this.lineList, this.pathPosition);
                                    }
                                }
                            }
                            break;

                        case 'o':
                        {
                            // For an 'o' entry, the Offset field holds the number of the object
                            // stream. That stream is resolved as an ordinary reference and then
                            // unpacked.
                            PdfCosIndirectReference reference2 = new PdfCosIndirectReference((int) this.addressHandle[i].Offset, 0);
                            PdfCosStream ics = this.DisposeTextFile(reference2, this.lineList, true, "") as PdfCosStream;
                            if (ics != null)
                            {
                                this.EnableComponent(ics, i);
                            }
                            break;
                        }
                        case 'f':
                            this.addressHandle[i].ReferencedObject = PdfCosNull.InsertMemory;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Like CloneResource, but data for ordinary streams is not read object by object. Each
        /// parsed 'n' stream with missing or empty data is queued in dict under its object number,
        /// and NavigateLine handles the queue at the end, sizing data from the gaps between sorted
        /// object offsets. Object streams still load their own data when Length is indirect, so
        /// they can be unpacked at once.
        /// </summary>
        internal void IncreaseAssembly()
        {
            Dictionary<int, PdfCosStream> dict = new Dictionary<int, PdfCosStream>();
            for (int i = 0; i < this.addressHandle.Length; i++)
            {
                if (this.addressHandle[i] != null)
                {
                    if (this.addressHandle[i].ReferencedObject != null)
                    {
                        continue;
                    }
                    PdfCosStream stream;
                    switch (this.addressHandle[i].Type)
                    {
                        case 'n':
                            this.dataSet.Seek(this.addressHandle[i].Offset, SeekOrigin.Begin);
                            this.addressHandle[i].ReferencedObject = this.keywordsList.ExtractMemory(this.pathPosition, true, "");
                            stream = this.addressHandle[i].ReferencedObject as PdfCosStream;
                            if ((stream != null) && (stream.RegisterProject > 0L) && ((stream.InternalStream == null) || (stream.InternalStream.Length == 0L)))
                            {
                                dict[i] = stream;
                            }
                            continue;

                        case 'o':
                        {
                            PdfCosIndirectReference reference = new PdfCosIndirectReference((int) this.addressHandle[i].Offset, 0);
                            PdfCosStream ics = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosStream;
                            if (ics != null)
                            {
                                if (ics.InternalStream == null)
                                {
                                    PdfCosIndirectReference reference2 = ics[PdfNames.Length] as PdfCosIndirectReference;
                                    if (reference2 != null)
                                    {
                                        PdfCosNumber number = this.DisposeTextFile(reference2, this.lineList, true, "") as PdfCosNumber;
                                        if (number != null)
                                        {
                                            long num2 = this.dataSet.Seek(ics.RegisterProject, SeekOrigin.Begin);
                                            int length = (int) number.Value;
                                            ics.InternalStream = this.keywordsList.TestControl(length, (int) ics.SortAssistant, (int) ics.SequenceNumber, this.lineList, this.pathPosition);
                                            // Once an object stream's data is read here, it is
                                            // removed from the queue in case an earlier 'n'
                                            // iteration queued it, so NavigateLine does not read
                                            // it a second time.
                                            dict.Remove((int) ics.OriginalObjectNumber);
                                        }
                                    }
                                }
                                // An object stream with no data is not unpacked, and its members
                                // keep no cached object.
                                if (ics.InternalStream != null)
                                {
                                    this.EnableComponent(ics, i);
                                }
                            }
                            continue;
                        }
                        case 'f':
                            this.addressHandle[i].ReferencedObject = PdfCosNull.InsertMemory;
                            continue;
                    }
                }
            }
            if (dict.Count > 0)
            {
                this.NavigateLine(dict);
            }
        }

        /// <summary>
        /// Reads data for queued streams whose Length is missing, zero or too small. The stream's
        /// object offset is found in the sorted offsets from CopyPath, and the gap b runs from the
        /// data start to the next larger offset, or to the end of the parser's stream. With L the
        /// length of the string for key 0x75D18, the gap is trusted when b - L exceeds the declared
        /// length by more than 8. Example: data start 1000, next object 1500, Length 100 gives b =
        /// 500 - L, used whenever it exceeds 108.
        /// </summary>
        private void NavigateLine(Dictionary<int, PdfCosStream> dataSet)
        {
            long[] numArray = this.CopyPath();
            foreach (KeyValuePair<int, PdfCosStream> pair in dataSet)
            {
                PdfCosStream stream = pair.Value;
                // Together with flag, the value under key 0x44f decides whether trimming is
                // needed. flag2 starts true only when that value differs from the string for key
                // 0x344D and the gap replaced a zero Length.
                string keyValueAsString = stream.EnableComponent(ConditionToken.NavigateActivity(0x44f), "");
                PdfCosNumber number = null;
                PdfCosIndirectReference reference = stream[PdfNames.Length] as PdfCosIndirectReference;
                if (reference != null)
                {
                    number = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosNumber;
                }
                else
                {
                    number = stream[PdfNames.Length] as PdfCosNumber;
                }
                if (number == null)
                {
                    number = new PdfCosNumber(0.0);
                }
                bool flag = false;
                long num3 = this.dataSet.Seek(stream.RegisterProject, SeekOrigin.Begin);
                int num2 = (int) number.Value;
                int b = 0;
                // If the object's offset is not in the array, b stays 0 and becomes -L below. That
                // is nonzero, so the declared length is read with the current handler.
                long x = this.addressHandle[pair.Key].Offset;
                int num5 = Array.IndexOf<long>(numArray, x);
                if (num5 != -1)
                {
                    // Equal offsets are skipped so the gap is measured to the next distinct,
                    // larger value; the sorted array can hold repeats, including zeros from empty
                    // slots.
                    while ((num5 < numArray.Length) && (numArray[num5] == x))
                    {
                        num5++;
                    }
                    if (num5 == numArray.Length)
                    {
                        b = (int) (this.keywordsList.ReduceNetwork.Length - stream.RegisterProject);
                    }
                    else
                    {
                        b = (int) (numArray[num5] - stream.RegisterProject);
                    }
                    // A Length of 0 with a known gap takes the gap, and flag records that the
                    // length was inferred.
                    if (num2 == 0)
                    {
                        num2 = b;
                        flag = true;
                    }
                }
                bool flag2 = (keyValueAsString != ConditionToken.NavigateActivity(0x344D)) & flag;
                if (num2 > 0)
                {
                    b -= ConditionToken.NavigateActivity(0x75D18).Length;
                    if (b > (num2 + 8))
                    {
                        flag2 = true;
                        num2 = b;
                    }
                    if (b != 0)
                    {
                        if (flag2)
                        {
                            // Data on this branch is read with a fresh IconFactory instead of the
                            // document handler. It is trimmed first and only then passed through
                            // the handler's FindMenuItem.
                            stream.InternalStream = this.keywordsList.TestControl(num2, (int) stream.SortAssistant, (int) stream.SequenceNumber, new IconFactory(), this.pathPosition);
                            byte[] searchPattern = new byte[] { 0x65, 0x6e, 100, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6d };
                            byte[] buffer2 = new byte[searchPattern.Length];
                            // The data is searched backwards for the nine-byte pattern, from the
                            // last position where it fits down to position 1, and the first match
                            // truncates the data there. Without a match, the data is cut to zero
                            // only when it is at most 0x15 (21) bytes. Data no longer than the
                            // pattern always becomes empty.
                            if (stream.InternalStream.Length > searchPattern.Length)
                            {
                                long j = stream.InternalStream.Length - searchPattern.Length;
                                for (; j > 0L; j -= 1L)
                                {
                                    stream.InternalStream.Position = j;
                                    int num7 = stream.InternalStream.Read(buffer2, 0, buffer2.Length);
                                    if (DiskAttribute.AttachFile(searchPattern, 0, buffer2, 0, searchPattern.Length))
                                    {
                                        break;
                                    }
                                }
                                if (j > 0L)
                                {
                                    stream.InternalStream.SetLength(j);
                                }
                                else if (stream.InternalStream.Length <= 0x15L)
                                {
                                    stream.InternalStream.SetLength(0L);
                                }
                            }
                            else
                            {
                                stream.InternalStream.SetLength(0L);
                            }
                            // The handler pass is skipped when the handler is an IconFactory and
                            // when the trimmed data is empty.
                            if ((stream.InternalStream.Length > 0L) && !(this.lineList is IconFactory))
                            {
                                stream.InternalStream = this.lineList.FindMenuItem(stream.InternalStream, (int) stream.SortAssistant, (int) stream.SequenceNumber) as PdfStream;
                            }
                        }
                        else
                        {
                            stream.InternalStream = this.keywordsList.TestControl(num2, (int) stream.SortAssistant, (int) stream.SequenceNumber, this.lineList, this.pathPosition);
                        }
                    }
                    else
                    {
                        // A gap that is exactly zero after the subtraction gives an empty
                        // PdfBlockStream, as does a non-positive length below, so InternalStream
                        // is not left null on these paths.
                        stream.InternalStream = new PdfBlockStream();
                    }
                }
                else
                {
                    stream.InternalStream = new PdfBlockStream();
                }
            }
        }

        /// <summary>
        /// Collects the Offset of every table entry, with 0 for empty slots, and sorts the values
        /// ascending. Entries of every type contribute, so the array mixes 'n' file offsets with
        /// the values held by 'o' and 'f' entries. NavigateLine only searches it for the next value
        /// above a known offset.
        /// </summary>
        private long[] CopyPath()
        {
            long[] numArray = new long[this.addressHandle.Length];
            for (int i = 0; i < this.addressHandle.Length; i++)
            {
                if (this.addressHandle[i] != null)
                {
                    numArray[i] = this.addressHandle[i].Offset;
                }
            }
            Array.Sort<long>(numArray);
            return numArray;
        }

        /// <summary>
        /// Resolves the catalog value under the caller's key, falling back to the Names dictionary
        /// when the catalog has none; Names is resolved and cached in the catalog if it was a
        /// reference. A found reference is resolved and written back into whichever dictionary held
        /// it, and dictionaries, containers and arrays are then deep-resolved by OpenOptions. A key
        /// found in neither place changes nothing.
        /// </summary>
        internal void TestMemory(string dataSet)
        {
            PdfCosDictionary dictionary = this.captionInitialized;
            PdfCosObject obj2 = dictionary[dataSet];
            if (obj2 == null)
            {
                PdfCosDictionary v = this.captionInitialized[PdfNames.Names] as PdfCosDictionary;
                if (v == null)
                {
                    PdfCosIndirectReference reference = this.captionInitialized[PdfNames.Names] as PdfCosIndirectReference;
                    if (reference != null)
                    {
                        v = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosDictionary;
                        if (v != null)
                        {
                            this.captionInitialized[PdfNames.Names] = v;
                        }
                    }
                }
                if (v != null)
                {
                    dictionary = v;
                    obj2 = dictionary[dataSet];
                }
            }
            if ((obj2 != null) && (obj2.Type == PdfCosObjectType.IndirectReference))
            {
                obj2 = this.DisposeTextFile(obj2 as PdfCosIndirectReference, this.lineList, true, "");
            }
            if (obj2 != null)
            {
                dictionary[dataSet] = obj2;
                if ((obj2.Type == PdfCosObjectType.Cos) || ((obj2.Type == PdfCosObjectType.Dictionary) || (obj2.Type == PdfCosObjectType.Array)))
                {
                    this.OpenOptions(obj2, false, true);
                }
            }
        }

        /// <summary>
        /// Runs DeleteConfig over the page tree, then loads the catalog's Outlines dictionary and
        /// deep-resolves it with keywordsList true, which sets SortAssistant to 0 and RemoveToolbar
        /// to true on every container reached. Returns the outline root, or null when there is
        /// none. The resolved root is not stored back in the catalog, and Pages must already be a
        /// dictionary.
        /// </summary>
        internal PdfCosDictionary NavigateEditor()
        {
            this.DeleteConfig(this.captionInitialized[PdfNames.Pages] as PdfCosDictionary);
            PdfCosDictionary v = this.captionInitialized[PdfNames.Outlines] as PdfCosDictionary;
            if (v == null)
            {
                PdfCosIndirectReference reference = this.captionInitialized[PdfNames.Outlines] as PdfCosIndirectReference;
                if (reference != null)
                {
                    v = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosDictionary;
                }
            }
            if (v != null)
            {
                this.OpenOptions(v, true, true);
            }
            return v;
        }

        /// <summary>
        /// Loads Names, caching it in the catalog, and then its JavaScript entry. The resolved
        /// dictionary is stored back into Names before it is deep-resolved with keywordsList true.
        /// </summary>
        internal void ConnectSymbol()
        {
            PdfCosDictionary v = this.captionInitialized[PdfNames.Names] as PdfCosDictionary;
            if (v == null)
            {
                PdfCosIndirectReference reference = this.captionInitialized[PdfNames.Names] as PdfCosIndirectReference;
                if (reference != null)
                {
                    v = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosDictionary;
                    if (v != null)
                    {
                        this.captionInitialized[PdfNames.Names] = v;
                    }
                }
            }
            if (v != null)
            {
                PdfCosDictionary dictionary = v[PdfNames.JavaScript] as PdfCosDictionary;
                if (dictionary == null)
                {
                    PdfCosIndirectReference reference2 = v[PdfNames.JavaScript] as PdfCosIndirectReference;
                    if (reference2 != null)
                    {
                        dictionary = this.DisposeTextFile(reference2, this.lineList, true, "") as PdfCosDictionary;
                    }
                }
                if (dictionary != null)
                {
                    v[PdfNames.JavaScript] = dictionary;
                    this.OpenOptions(dictionary, true, true);
                }
            }
        }

        /// <summary>
        /// Same as ConnectSymbol for EmbeddedFiles, except that the caller's flag becomes the
        /// lineList passed on to DisposeTextFile. With false, cached streams are not parsed again
        /// and newly parsed streams do not have their data queued for NavigateLine.
        /// </summary>
        internal void AllocateDevice(bool dataSet)
        {
            PdfCosDictionary v = this.captionInitialized[PdfNames.Names] as PdfCosDictionary;
            if (v == null)
            {
                PdfCosIndirectReference reference = this.captionInitialized[PdfNames.Names] as PdfCosIndirectReference;
                if (reference != null)
                {
                    v = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosDictionary;
                    if (v != null)
                    {
                        this.captionInitialized[PdfNames.Names] = v;
                    }
                }
            }
            if (v != null)
            {
                PdfCosDictionary dictionary = v[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if (dictionary == null)
                {
                    PdfCosIndirectReference reference2 = v[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
                    if (reference2 != null)
                    {
                        dictionary = this.DisposeTextFile(reference2, this.lineList, true, "") as PdfCosDictionary;
                    }
                }
                if (dictionary != null)
                {
                    v[PdfNames.EmbeddedFiles] = dictionary;
                    this.OpenOptions(dictionary, true, dataSet);
                }
            }
        }

        /// <summary>
        /// Same as ConnectSymbol for the Dests entry of Names.
        /// </summary>
        internal void SelectFunction()
        {
            PdfCosDictionary v = this.captionInitialized[PdfNames.Names] as PdfCosDictionary;
            if (v == null)
            {
                PdfCosIndirectReference reference = this.captionInitialized[PdfNames.Names] as PdfCosIndirectReference;
                if (reference != null)
                {
                    v = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosDictionary;
                    if (v != null)
                    {
                        this.captionInitialized[PdfNames.Names] = v;
                    }
                }
            }
            if (v != null)
            {
                PdfCosDictionary dictionary = v[PdfNames.Dests] as PdfCosDictionary;
                if (dictionary == null)
                {
                    PdfCosIndirectReference reference2 = v[PdfNames.Dests] as PdfCosIndirectReference;
                    if (reference2 != null)
                    {
                        dictionary = this.DisposeTextFile(reference2, this.lineList, true, "") as PdfCosDictionary;
                    }
                }
                if (dictionary != null)
                {
                    v[PdfNames.Dests] = dictionary;
                    this.OpenOptions(dictionary, true, true);
                }
            }
        }

        /// <summary>
        /// Returns page dataSet with its entries resolved one level. Key 0x3DFF deep-resolves
        /// Annots when keywordsList is set. Key 0x75D3D handles Contents when lineList is set: an
        /// indirect value that resolves to a container-type object becomes a one-element array
        /// holding the reference, and one that resolves to an array replaces the value; in both
        /// cases the entry's cache is cleared. Key 0x75D50 resolves Resources and six of its
        /// categories. For any other key, a reference value is resolved in place.
        /// </summary>
        internal PdfCosDictionary CheckBitmap(int dataSet, bool keywordsList, bool lineList)
        {
            if ((dataSet < 0) || (dataSet >= this.dataLength))
            {
                throw new ArgumentOutOfRangeException(ConditionToken.NavigateActivity(0x75B50));
            }
            PdfCosDictionary instance = this.QuoteToolbox(dataSet);
            foreach (string str in instance.Keys)
            {
                if (str == ConditionToken.NavigateActivity(0x3DFF))
                {
                    if (keywordsList)
                    {
                        this.OpenOptions(instance[PdfNames.Annots], false, true);
                    }
                }
                else if (str == ConditionToken.NavigateActivity(0x75D3D))
                {
                    if (lineList)
                    {
                        PdfCosObject obj3 = instance[PdfNames.Contents];
                        if (obj3.Type == PdfCosObjectType.IndirectReference)
                        {
                            PdfCosIndirectReference reference = obj3 as PdfCosIndirectReference;
                            long objectNumber = reference.ObjectNumber;
                            obj3 = this.DisposeTextFile(reference, this.lineList, true, "");
                            if (obj3.Type == PdfCosObjectType.Cos)
                            {
                                // Clearing ReferencedObject discards the cached copy, so the next
                                // DisposeTextFile for this number parses the object again at its
                                // offset.
                                this.addressHandle[objectNumber].ReferencedObject = null;
                                PdfCosArray array = new PdfCosArray();
                                array.Add(reference);
                                instance[PdfNames.Contents] = array;
                            }
                            else if (obj3.Type == PdfCosObjectType.Array)
                            {
                                this.addressHandle[objectNumber].ReferencedObject = null;
                                instance[PdfNames.Contents] = obj3;
                            }
                        }
                    }
                }
                else if (str == ConditionToken.NavigateActivity(0x75D50))
                {
                    PdfCosObject obj4 = instance[PdfNames.Resources];
                    if (obj4.Type == PdfCosObjectType.IndirectReference)
                    {
                        obj4 = this.DisposeTextFile(obj4 as PdfCosIndirectReference, this.lineList, true, "");
                    }
                    if (obj4 != null)
                    {
                        instance[PdfNames.Resources] = obj4;
                        PdfCosDictionary dictionary2 = obj4 as PdfCosDictionary;
                        PdfCosIndirectReference reference2 = dictionary2[PdfNames.Font] as PdfCosIndirectReference;
                        if (reference2 != null)
                        {
                            dictionary2[PdfNames.Font] = this.DisposeTextFile(reference2, this.lineList, true, "");
                        }
                        PdfCosIndirectReference reference3 = dictionary2[PdfNames.XObject] as PdfCosIndirectReference;
                        if (reference3 != null)
                        {
                            dictionary2[PdfNames.XObject] = this.DisposeTextFile(reference3, this.lineList, true, "");
                        }
                        PdfCosIndirectReference reference4 = dictionary2[PdfNames.ColorSpace] as PdfCosIndirectReference;
                        if (reference4 != null)
                        {
                            dictionary2[PdfNames.ColorSpace] = this.DisposeTextFile(reference4, this.lineList, true, "");
                        }
                        PdfCosIndirectReference reference5 = dictionary2[PdfNames.Pattern] as PdfCosIndirectReference;
                        if (reference5 != null)
                        {
                            dictionary2[PdfNames.Pattern] = this.DisposeTextFile(reference5, this.lineList, true, "");
                        }
                        PdfCosIndirectReference reference6 = dictionary2[PdfNames.Shading] as PdfCosIndirectReference;
                        if (reference6 != null)
                        {
                            dictionary2[PdfNames.Shading] = this.DisposeTextFile(reference6, this.lineList, true, "");
                        }
                        PdfCosIndirectReference reference7 = dictionary2[PdfNames.Properties] as PdfCosIndirectReference;
                        if (reference7 != null)
                        {
                            dictionary2[PdfNames.Properties] = this.DisposeTextFile(reference7, this.lineList, true, "");
                        }
                        dictionary2.RemoveToolbar = false;
                    }
                }
                else
                {
                    PdfCosObject obj5 = instance[str];
                    if (obj5.Type == PdfCosObjectType.IndirectReference)
                    {
                        obj5 = this.DisposeTextFile(obj5 as PdfCosIndirectReference, this.lineList, true, "");
                        instance[str] = obj5;
                    }
                }
            }
            instance.RemoveToolbar = false;
            return instance;
        }

        /// <summary>
        /// Builds page dictionaries for the requested zero-based indexes, preferring colorMap
        /// entries and falling back to QuoteToolbox. DisableImage merges inherited resources into
        /// each page, and BuildNetwork and ReduceBookmark copy inherited boxes and rotation. With
        /// keywordsList true, each page is replaced by the result of EmulatorCollection.ListClient,
        /// deep-resolved, and given a new Annots array holding the same elements. That path reads
        /// OriginalObjectNumber through a container cast, so the page must be a
        /// PdfCosDictionaryContainer.
        /// </summary>
        internal PdfCosDictionary[] UnregisterContext(int[] dataSet, bool keywordsList, bool lineList)
        {
            PdfXrefEntry[] addressHandle = this.addressHandle;
            // With keywordsList set and lineList clear, the table is swapped for one made of new
            // PdfXrefEntry objects built from the originals, so objects cached during this call go
            // into those entries. The original array is put back after the loop.
            if (keywordsList && !lineList)
            {
                PdfXrefEntry[] entryArray2 = new PdfXrefEntry[this.addressHandle.Length];
                for (int i = 0; i < entryArray2.Length; i++)
                {
                    if (this.addressHandle[i] != null)
                    {
                        entryArray2[i] = new PdfXrefEntry(this.addressHandle[i]);
                    }
                }
                this.addressHandle = entryArray2;
            }
            PdfCosDictionary[] dictionaryArray = new PdfCosDictionary[dataSet.Length];
            for (int j = 0; j < dataSet.Length; j++)
            {
                PdfCosDictionary dictionary = null;
                // colorMap entries are never null, so QuoteToolbox is used only for indexes past
                // the end of colorMap. A negative index makes the list access throw.
                if (dataSet[j] < this.colorMap.Count)
                {
                    dictionary = this.colorMap[dataSet[j]];
                }
                if (dictionary == null)
                {
                    dictionary = this.QuoteToolbox(dataSet[j]);
                }
                this.DisableImage(dictionary);
                if (keywordsList)
                {
                    // The original object number is read before ListClient and set again on its
                    // result, which then stands in for the page.
                    long originalObjectNumber = (dictionary as PdfCosDictionaryContainer).OriginalObjectNumber;
                    dictionary = EmulatorCollection.ListClient(dictionary);
                    (dictionary as PdfCosDictionaryContainer).OriginalObjectNumber = originalObjectNumber;
                    this.OpenOptions(dictionary, true, true);
                    PdfCosArray array = dictionary[PdfNames.Annots] as PdfCosArray;
                    if (array != null)
                    {
                        // Copying Annots into a fresh array means changes to the returned page's
                        // list do not reach the array held by the source page.
                        PdfCosArray array2 = new PdfCosArray();
                        for (int m = 0; m < array.Length; m++)
                        {
                            array2.Add(array[m]);
                        }
                        dictionary[PdfNames.Annots] = array2;
                    }
                }
                this.BuildNetwork(dictionary, PdfNames.MediaBox);
                this.BuildNetwork(dictionary, PdfNames.CropBox);
                this.BuildNetwork(dictionary, PdfNames.TrimBox);
                this.BuildNetwork(dictionary, PdfNames.BleedBox);
                this.BuildNetwork(dictionary, PdfNames.ArtBox);
                this.ReduceBookmark(dictionary);
                dictionaryArray[j] = dictionary;
            }
            // Restores the table. When no copy was made, this assigns the same array.
            this.addressHandle = addressHandle;
            return dictionaryArray;
        }

        /// <summary>
        /// Copies an inheritable array value, such as a page box, from the nearest ancestor when
        /// the page lacks it. Parent is either a reference or a dictionary, so only one of the two
        /// walks below does anything. The reference walk reads only ancestors already cached in the
        /// table and stops at the first entry that is missing or not a loaded dictionary. The
        /// dictionary walk also resolves an indirect value on an ancestor through its entry,
        /// caching it there. Nothing changes when no ancestor has an array under the key.
        /// </summary>
        private void BuildNetwork(PdfCosDictionary dataSet, PdfCosName keywordsList)
        {
            if (dataSet[keywordsList] == null)
            {
                PdfCosArray array = null;
                if (dataSet[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference reference = dataSet[PdfNames.Parent] as PdfCosIndirectReference;
                    while (reference != null)
                    {
                        // Reading through UpdateBookmark means this walk sees the temporary table
                        // while UnregisterContext has its copy in place.
                        PdfXrefEntry entry = this.UpdateBookmark[reference.ObjectNumber];
                        if (entry == null)
                        {
                            break;
                        }
                        PdfCosDictionary referencedObject = entry.ReferencedObject as PdfCosDictionary;
                        if (referencedObject == null)
                        {
                            break;
                        }
                        array = referencedObject[keywordsList] as PdfCosArray;
                        if (array != null)
                        {
                            break;
                        }
                        reference = referencedObject[PdfNames.Parent] as PdfCosIndirectReference;
                    }
                    PdfCosDictionary dictionary2 = dataSet[PdfNames.Parent] as PdfCosDictionary;
                    while (dictionary2 != null)
                    {
                        array = dictionary2[keywordsList] as PdfCosArray;
                        if (array == null)
                        {
                            PdfCosIndirectReference reference2 = dictionary2[keywordsList] as PdfCosIndirectReference;
                            if (reference2 != null)
                            {
                                PdfXrefEntry entry2 = this.UpdateBookmark[reference2.ObjectNumber];
                                if (entry2 == null)
                                {
                                    break;
                                }
                                if (entry2.ReferencedObject == null)
                                {
                                    entry2.ReferencedObject = this.DisposeTextFile(reference2, this.lineList, true, "") as PdfCosArray;
                                }
                                array = entry2.ReferencedObject as PdfCosArray;
                            }
                        }
                        if (array != null)
                        {
                            break;
                        }
                        dictionary2 = dictionary2[PdfNames.Parent] as PdfCosDictionary;
                    }
                }
                if (array != null)
                {
                    dataSet[keywordsList] = array;
                }
            }
        }

        /// <summary>
        /// Same two inheritance walks as BuildNetwork, for the PdfNames.Rotate number. The page
        /// takes the first value found up its ancestry, and a page that already has Rotate is left
        /// alone.
        /// </summary>
        private void ReduceBookmark(PdfCosDictionary dataSet)
        {
            if (dataSet[PdfNames.Rotate] == null)
            {
                PdfCosNumber number = null;
                if (dataSet[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference reference = dataSet[PdfNames.Parent] as PdfCosIndirectReference;
                    while (reference != null)
                    {
                        PdfXrefEntry entry = this.UpdateBookmark[reference.ObjectNumber];
                        if (entry == null)
                        {
                            break;
                        }
                        PdfCosDictionary referencedObject = entry.ReferencedObject as PdfCosDictionary;
                        if (referencedObject == null)
                        {
                            break;
                        }
                        number = referencedObject[PdfNames.Rotate] as PdfCosNumber;
                        if (number != null)
                        {
                            break;
                        }
                        reference = referencedObject[PdfNames.Parent] as PdfCosIndirectReference;
                    }
                    PdfCosDictionary dictionary2 = dataSet[PdfNames.Parent] as PdfCosDictionary;
                    while (dictionary2 != null)
                    {
                        number = dictionary2[PdfNames.Rotate] as PdfCosNumber;
                        if (number == null)
                        {
                            PdfCosIndirectReference reference2 = dictionary2[PdfNames.Rotate] as PdfCosIndirectReference;
                            if (reference2 != null)
                            {
                                PdfXrefEntry entry2 = this.UpdateBookmark[reference2.ObjectNumber];
                                if (entry2 == null)
                                {
                                    break;
                                }
                                if (entry2.ReferencedObject == null)
                                {
                                    entry2.ReferencedObject = this.DisposeTextFile(reference2, this.lineList, true, "") as PdfCosArray;
                                }
                                number = entry2.ReferencedObject as PdfCosNumber;
                            }
                        }
                        if (number != null)
                        {
                            break;
                        }
                        dictionary2 = dictionary2[PdfNames.Parent] as PdfCosDictionary;
                    }
                }
                if (number != null)
                {
                    dataSet[PdfNames.Rotate] = number;
                }
            }
        }

        /// <summary>
        /// Gives the page one Resources dictionary built from its own and the nearest ancestor's.
        /// The ancestor is found with the same two walks as BuildNetwork. The page's own Resources,
        /// if indirect, is resolved through its entry and has its Type entry set to null.
        /// ViewActivator then resolves each category of both dictionaries. When both exist and
        /// differ, they are merged by CommandToken.LoadRegistry. Otherwise dictionary3 takes the
        /// inherited value, and nothing is written when that is null.
        /// </summary>
        private void DisableImage(PdfCosDictionary dataSet)
        {
            PdfCosDictionary dictionary = null;
            if (dataSet[PdfNames.Parent] != null)
            {
                PdfCosIndirectReference reference = dataSet[PdfNames.Parent] as PdfCosIndirectReference;
                while (reference != null)
                {
                    PdfXrefEntry entry = this.UpdateBookmark[reference.ObjectNumber];
                    if (entry == null)
                    {
                        break;
                    }
                    PdfCosDictionary referencedObject = entry.ReferencedObject as PdfCosDictionary;
                    if (referencedObject == null)
                    {
                        break;
                    }
                    dictionary = referencedObject[PdfNames.Resources] as PdfCosDictionary;
                    if (dictionary != null)
                    {
                        break;
                    }
                    reference = referencedObject[PdfNames.Parent] as PdfCosIndirectReference;
                }
                PdfCosDictionary dictionary2 = dataSet[PdfNames.Parent] as PdfCosDictionary;
                while (dictionary2 != null)
                {
                    dictionary = dictionary2[PdfNames.Resources] as PdfCosDictionary;
                    if (dictionary == null)
                    {
                        PdfCosIndirectReference reference2 = dictionary2[PdfNames.Resources] as PdfCosIndirectReference;
                        if (reference2 != null)
                        {
                            PdfXrefEntry entry2 = this.UpdateBookmark[reference2.ObjectNumber];
                            if (entry2 != null)
                            {
                                if (entry2.ReferencedObject == null)
                                {
                                    entry2.ReferencedObject = this.DisposeTextFile(reference2, this.lineList, true, "");
                                }
                                dictionary = entry2.ReferencedObject as PdfCosDictionary;
                            }
                        }
                    }
                    if (dictionary != null)
                    {
                        break;
                    }
                    dictionary2 = dictionary2[PdfNames.Parent] as PdfCosDictionary;
                }
            }
            PdfCosDictionary dictionary3 = dataSet[PdfNames.Resources] as PdfCosDictionary;
            if (dictionary3 == null)
            {
                PdfCosIndirectReference reference3 = dataSet[PdfNames.Resources] as PdfCosIndirectReference;
                if (reference3 != null)
                {
                    PdfXrefEntry entry3 = this.UpdateBookmark[reference3.ObjectNumber];
                    if (entry3 != null)
                    {
                        if (entry3.ReferencedObject == null)
                        {
                            entry3.ReferencedObject = this.DisposeTextFile(reference3, this.lineList, true, "");
                        }
                        dictionary3 = entry3.ReferencedObject as PdfCosDictionary;
                        if (dictionary3 != null)
                        {
                            dictionary3[PdfNames.Type] = null;
                        }
                    }
                }
            }
            if (dictionary3 != null)
            {
                this.ViewActivator(PdfNames.Font, dictionary3);
                this.ViewActivator(PdfNames.XObject, dictionary3);
                this.ViewActivator(PdfNames.ExtGState, dictionary3);
                this.ViewActivator(PdfNames.Shading, dictionary3);
                this.ViewActivator(PdfNames.Pattern, dictionary3);
                this.ViewActivator(PdfNames.Properties, dictionary3);
                this.ViewActivator(PdfNames.ColorSpace, dictionary3);
            }
            if (dictionary != null)
            {
                this.ViewActivator(PdfNames.Font, dictionary);
                this.ViewActivator(PdfNames.XObject, dictionary);
                this.ViewActivator(PdfNames.ExtGState, dictionary);
                this.ViewActivator(PdfNames.Shading, dictionary);
                this.ViewActivator(PdfNames.Pattern, dictionary);
                this.ViewActivator(PdfNames.Properties, dictionary);
                this.ViewActivator(PdfNames.ColorSpace, dictionary);
            }
            if ((dictionary3 != null) && (dictionary != null))
            {
                if (dictionary3 != dictionary)
                {
                    dictionary3 = CommandToken.LoadRegistry(dictionary3, dictionary);
                }
            }
            else
            {
                dictionary3 = dictionary;
            }
            if (dictionary3 != null)
            {
                // A container-type result is rebuilt as a plain PdfCosDictionary from its
                // DisconnectPane before being stored, so the page holds a new dictionary object
                // rather than the cached container.
                if (dictionary3.Type == PdfCosObjectType.Cos)
                {
                    dictionary3 = new PdfCosDictionary(dictionary3.DisconnectPane);
                }
                dataSet[PdfNames.Resources] = dictionary3;
            }
        }

        /// <summary>
        /// Resolves one resource category stored as a reference, through the entry's cache, and
        /// replaces the reference with the object. A dictionary result gets ClearActivity set,
        /// which makes OpenOptions push it for traversal. Nothing happens when the entry is
        /// missing. If resolution yields null, null is stored under the key.
        /// </summary>
        private void ViewActivator(PdfCosName dataSet, PdfCosDictionary keywordsList)
        {
            PdfCosIndirectReference reference = keywordsList[dataSet] as PdfCosIndirectReference;
            if (reference != null)
            {
                PdfXrefEntry entry = this.UpdateBookmark[reference.ObjectNumber];
                if (entry != null)
                {
                    if (entry.ReferencedObject == null)
                    {
                        entry.ReferencedObject = this.DisposeTextFile(reference, this.lineList, true, "");
                    }
                    PdfCosDictionary referencedObject = entry.ReferencedObject as PdfCosDictionary;
                    if (referencedObject != null)
                    {
                        referencedObject.ClearActivity = true;
                    }
                    keywordsList[dataSet] = entry.ReferencedObject;
                }
            }
        }

        /// <summary>
        /// Returns a reduced copy of page dataSet holding only its boxes, Rotate, Contents,
        /// Resources, Group and Annots, deep-resolved with keywordsList true. Rotate is copied only
        /// from the page itself, since ReduceBookmark is not called here. The copy's Annots gets a
        /// new array with the same elements, so edits to it leave the source page's array alone.
        /// </summary>
        internal PdfCosDictionary FormatCommand(int dataSet)
        {
            if ((dataSet < 0) || (dataSet >= this.dataLength))
            {
                throw new ArgumentOutOfRangeException(ConditionToken.NavigateActivity(0x75B50));
            }
            PdfCosDictionary dictionary = this.QuoteToolbox(dataSet);
            // The boxes are inherited on the source page, which has the Parent link that the copy
            // lacks.
            this.BuildNetwork(dictionary, PdfNames.MediaBox);
            this.BuildNetwork(dictionary, PdfNames.CropBox);
            PdfCosDictionary dictionary2 = new PdfCosDictionary();
            dictionary2[PdfNames.MediaBox] = dictionary[PdfNames.MediaBox];
            dictionary2[PdfNames.CropBox] = dictionary[PdfNames.CropBox];
            dictionary2[PdfNames.Rotate] = dictionary[PdfNames.Rotate];
            dictionary2[PdfNames.Contents] = dictionary[PdfNames.Contents];
            dictionary2[PdfNames.Resources] = dictionary[PdfNames.Resources];
            dictionary2[PdfNames.Group] = dictionary[PdfNames.Group];
            dictionary2[PdfNames.Annots] = dictionary[PdfNames.Annots];
            this.OpenOptions(dictionary2, true, true);
            this.BuildNetwork(dictionary2, PdfNames.MediaBox);
            this.BuildNetwork(dictionary2, PdfNames.CropBox);
            PdfCosArray array = dictionary2[PdfNames.Annots] as PdfCosArray;
            if (array != null)
            {
                PdfCosArray array2 = new PdfCosArray();
                for (int i = 0; i < array.Length; i++)
                {
                    array2.Add(array[i]);
                }
                dictionary2[PdfNames.Annots] = array2;
            }
            return dictionary2;
        }

        /// <summary>
        /// Opens the document. It finds the header, reads the final xref offset, loads all xref
        /// sections and checks that every 'n' entry's offset lies inside the file; any failure
        /// returns false before security is touched. With keywordsList true, the handler comes from
        /// OrderComponent using the caller's string; otherwise an IconFactory is used. Success also
        /// requires Root to resolve to a container whose Pages is an indirect reference.
        /// </summary>
        internal bool AllocateTreeNode(string dataSet, bool keywordsList)
        {
            bool flag = false;
            int num2 = this.DisposeNode();
            if (num2 >= 0)
            {
                this.previousQuery = this.JoinMemory();
                if (this.previousQuery > 0L)
                {
                    // The header position num2 becomes the retry shift. If a section does not
                    // parse at its stated offset, JoinVector tries again that many bytes later and
                    // shifts entry offsets by the same amount. Example: header at byte 12 and xref
                    // offset 5000 gives a second attempt at 5012.
                    if (this.QuoteEditor(this.pathPosition, this.previousQuery, num2))
                    {
                        flag = true;
                        for (int i = 0; i < this.addressHandle.Length; i++)
                        {
                            if (this.addressHandle[i] != null)
                            {
                                if (this.addressHandle[i].Type != 'n')
                                {
                                    continue;
                                }
                                if ((this.addressHandle[i].Offset < 0L) || (this.addressHandle[i].Offset >= this.dataSet.Length))
                                {
                                    flag = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            if (!flag)
            {
                return flag;
            }
            if (keywordsList)
            {
                this.OrderComponent(dataSet);
            }
            else
            {
                this.lineList = new IconFactory();
            }
            PdfCosDictionaryContainer container = null;
            PdfCosIndirectReference reference = this.rootSyncObject[0][PdfNames.Root] as PdfCosIndirectReference;
            if (reference != null)
            {
                container = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosDictionaryContainer;
            }
            // With keywordsList true, the Pages reference is actually resolved, so the result is
            // true only when the new handler lets the page-tree root be read as a container.
            return (((container != null) && (container[PdfNames.Pages] as PdfCosIndirectReference) != null) && (!keywordsList || (this.DisposeTextFile(container[PdfNames.Pages] as PdfCosIndirectReference, this.lineList, true, "") is PdfCosDictionaryContainer)));
        }

        /// <summary>
        /// Makes the table hold at least dataSet entries, keeping existing entries at their
        /// indexes; it never shrinks, and a negative size counts as 0. Example: a table of 10 asked
        /// for 25 becomes 25 slots with the first 10 copied over.
        /// </summary>
        private void DisconnectPane(long dataSet)
        {
            if (dataSet < 0L)
            {
                dataSet = 0L;
            }
            if (this.addressHandle == null)
            {
                this.addressHandle = new PdfXrefEntry[dataSet];
            }
            else if (dataSet > this.addressHandle.Length)
            {
                PdfXrefEntry[] entryArray = new PdfXrefEntry[dataSet];
                Array.Copy(this.addressHandle, 0, entryArray, 0, this.addressHandle.Length);
                this.addressHandle = entryArray;
            }
        }

        /// <summary>
        /// Reads the first 0x400 (1024) bytes into the scratch buffer and searches them for the
        /// five-byte pattern. Returns the match position, or a negative value when the pattern is
        /// absent, which AllocateTreeNode treats as failure.
        /// </summary>
        internal int DisposeNode()
        {
            this.dataSet.Seek(0L, SeekOrigin.Begin);
            int length = this.dataSet.Read(this.pathPosition, 0, 0x400);
            byte[] pattern = new byte[] { 0x25, 80, 0x44, 0x46, 0x2d };
            int num2 = DiskAttribute.NavigateActivity(this.pathPosition, 0, pattern);
            if (num2 >= 0)
            {
                // num2 + 5 steps over the five-byte pattern, so valuesHandle gets the three bytes
                // that follow it.
                this.valuesHandle = ClientManager.RegisterPage.UpdateMenuItem(this.pathPosition, num2 + 5, 3);
            }
            return num2;
        }

        /// <summary>
        /// Finds the last occurrence of the nine-byte marker in the final 4096 bytes, or in the
        /// whole stream when it is shorter. It then skips bytes for which
        /// DiskAttribute.ReduceNetwork is true and parses the run of ASCII digits that follows with
        /// QueueContext.AddOutline. The scan runs backwards, so with several markers in the tail
        /// the last one wins. Returns -1 when no marker is found.
        /// </summary>
        internal long JoinMemory()
        {
            byte[] buffer = new byte[0x1000];
            long num2 = -1L;
            long position = (this.dataSet.Length < buffer.Length) ? 0L : (this.dataSet.Length - ((long) buffer.Length));
            this.dataSet.Seek(position, SeekOrigin.Begin);
            int length = this.dataSet.Read(buffer, 0, buffer.Length);
            if (length > 0)
            {
                byte[] searchPattern = new byte[] { 0x73, 0x74, 0x61, 0x72, 0x74, 120, 0x72, 0x65, 0x66 };
                for (int j = length - searchPattern.Length; j >= 0; j--)
                {
                    if (DiskAttribute.AttachFile(buffer, j, searchPattern, 0, searchPattern.Length))
                    {
                        // 9 is the marker's length, so j then points just past it.
                        j += 9;
                        while ((j < length) && DiskAttribute.ReduceNetwork(buffer[j]))
                        {
                            j++;
                        }
                        int num5 = j;
                        // The number ends at the first non-digit or at the end of the bytes read.
                        while ((j < length) && ((buffer[j] >= 0x30) && (buffer[j] <= 0x39)))
                        {
                            j++;
                        }
                        num2 = (long) QueueContext.AddOutline(buffer, num5, j - num5);
                        break;
                    }
                }
            }
            return num2;
        }

        /// <summary>
        /// Loads the xref section at keywordsList and then, depth first, the sections its trailer
        /// links to. The integer under key 0x75D65 is followed before the one under key 0x75D76.
        /// Because sections only fill empty slots, entries from the section read earlier take
        /// precedence. A revisited offset, a failed section, or a second link equal to the current
        /// offset or beyond the stream's end returns false.
        /// </summary>
        internal bool QuoteEditor(byte[] dataSet, long keywordsList, int lineList)
        {
            // HashSet.Add returns false for an offset already present, which ends a cycle in the
            // chain.
            if (!this.sectionOffsets.Add(keywordsList))
            {
                return false;
            }
            if (this.JoinVector(dataSet, keywordsList, lineList))
            {
                // The trailer is taken right after JoinVector appended it, before recursion
                // appends more.
                PdfCosDictionary dictionary = this.rootSyncObject[this.rootSyncObject.Count - 1];
                long num = (long) dictionary.ClearMemory(ConditionToken.NavigateActivity(0x75D65), -1.0);
                if ((num > 0L) && !this.QuoteEditor(dataSet, num, lineList))
                {
                    return false;
                }
                long num2 = (long) dictionary.ClearMemory(ConditionToken.NavigateActivity(0x75D76), -1.0);
                if (num2 > 0L)
                {
                    if ((num2 == keywordsList) || (num2 >= this.dataSet.Length))
                    {
                        return false;
                    }
                    if (!this.QuoteEditor(dataSet, num2, lineList))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tries to parse an xref section at keywordsList, at most twice. The first byte that
        /// DiskAttribute.ReduceNetwork does not skip decides the form: byte 120 goes to
        /// ReplaceFile, an ASCII digit to ExitOutline, and any other byte fails. If the first try
        /// fails and lineList is nonzero, the second try starts lineList bytes later and passes
        /// lineList as the offset shift for the entries it reads.
        /// </summary>
        internal bool JoinVector(byte[] dataSet, long keywordsList, int lineList)
        {
            bool flag = false;
            int num = 0;
            for (int i = 0; i < 2; i++)
            {
                this.dataSet.Seek(keywordsList, SeekOrigin.Begin);
                int num3 = this.dataSet.ReadByte();
                while (DiskAttribute.ReduceNetwork(num3))
                {
                    num3 = this.dataSet.ReadByte();
                }
                // Stepping back one byte leaves the stream on the byte just tested, so the parser
                // sees it as the start of its first token.
                this.dataSet.Seek(-1L, SeekOrigin.Current);
                if (num3 == 120)
                {
                    // Only the first section sets outputDisposed; later sections keep its value.
                    if (!this.managerCache)
                    {
                        this.managerCache = true;
                        this.outputDisposed = false;
                    }
                    flag = this.ReplaceFile(dataSet, num);
                }
                else if ((num3 >= 0x30) && (num3 <= 0x39))
                {
                    if (!this.managerCache)
                    {
                        this.managerCache = true;
                        this.outputDisposed = true;
                    }
                    flag = this.ExitOutline(dataSet, num);
                }
                if (flag || (lineList == 0))
                {
                    break;
                }
                keywordsList += lineList;
                num = lineList;
            }
            return flag;
        }

        /// <summary>
        /// Parses a classic table at the current position. After a first token of kind
        /// NetworkSet.addressHandle, it reads subsections, each headed by a start number and a
        /// count and followed by count entries of offset, generation and a one-character type. A
        /// non-digit ends the subsections and must be followed by tokens of kinds managerCache and
        /// pathPosition and then a dictionary, which is appended to rootSyncObject. Entries fill
        /// only empty slots and have keywordsList added to their offsets. Any unexpected token
        /// returns false.
        /// </summary>
        private bool ReplaceFile(byte[] dataSet, int keywordsList)
        {
            NetworkSet set;
            int length = this.keywordsList.DisconnectComponent.ExtractMemory(dataSet, out set);
            if (set != NetworkSet.addressHandle)
            {
                return false;
            }
            while (true)
            {
                this.keywordsList.DisconnectComponent.DisconnectComponent();
                // Peeking without consuming tells a subsection header, which starts with a digit,
                // from the end of the table.
                int num2 = this.dataSet.Peek();
                if ((num2 < 0x30) || (num2 > 0x39))
                {
                    length = this.keywordsList.DisconnectComponent.ExtractMemory(dataSet, out set);
                    if (set != NetworkSet.managerCache)
                    {
                        return false;
                    }
                    length = this.keywordsList.DisconnectComponent.ExtractMemory(dataSet, out set);
                    if (set != NetworkSet.pathPosition)
                    {
                        return false;
                    }
                    PdfCosDictionary dictionary = this.keywordsList.AddOutline(dataSet, 0L, 0);
                    if (dictionary == null)
                    {
                        return false;
                    }
                    // The trailer dictionary is stored through ConnectToolbox as a PdfCosStream,
                    // the same type the xref-stream trailers have.
                    PdfCosStream item = dictionary.ConnectToolbox();
                    this.rootSyncObject.Add(item);
                    return true;
                }
                length = this.keywordsList.DisconnectComponent.ExtractMemory(dataSet, out set);
                if (set != NetworkSet.captionInitialized)
                {
                    return false;
                }
                int num3 = (int) QueueContext.AddOutline(dataSet, 0, length);
                length = this.keywordsList.DisconnectComponent.ExtractMemory(dataSet, out set);
                if (set != NetworkSet.captionInitialized)
                {
                    return false;
                }
                int num = (int) QueueContext.AddOutline(dataSet, 0, length);
                // Rejects a negative start or count, a start plus count beyond int.MaxValue, and a
                // count larger than the bytes left in the stream, which bounds the table growth
                // below. Example: start 0 and count 10 with only 5 bytes left fails.
                if ((num3 < 0) || (num < 0) || (((long) num3 + num) > int.MaxValue) || ((long) num > (this.dataSet.Length - this.dataSet.Position)))
                {
                    return false;
                }
                this.DisconnectPane((long) num3 + num);
                for (int i = num3; i < (num3 + num); i++)
                {
                    length = this.keywordsList.DisconnectComponent.ExtractMemory(dataSet, out set);
                    if (set != NetworkSet.captionInitialized)
                    {
                        return false;
                    }
                    long num5 = (long) QueueContext.AddOutline(dataSet, 0, length);
                    length = this.keywordsList.DisconnectComponent.ExtractMemory(dataSet, out set);
                    if (set != NetworkSet.captionInitialized)
                    {
                        return false;
                    }
                    int num4 = (int) QueueContext.AddOutline(dataSet, 0, length);
                    length = this.keywordsList.DisconnectComponent.ExtractMemory(dataSet, out set);
                    // The entry type is the first byte of the third token; the rest of that token
                    // is ignored.
                    char ch = (char) dataSet[0];
                    // A subsection that starts at 1 but whose first entry is offset 0, generation
                    // 0xffff (65535), type 'f' is read as starting at 0. This entry goes to slot 0
                    // and the next one to slot 1. The loop still ends at start + count, so one
                    // more entry is read than the header states.
                    if (((num5 == 0L) && ((num4 == 0xffff) && (ch == 'f'))) && (i == 1))
                    {
                        i = 0;
                    }
                    // Slots already filled by a section read earlier are left alone.
                    if (this.addressHandle[i] == null)
                    {
                        this.addressHandle[i] = new PdfXrefEntry(num5 + ((long) keywordsList), num4, ch);
                    }
                }
            }
        }

        /// <summary>
        /// Parses the object at the current position as an xref stream and appends it to
        /// rootSyncObject before its entries are decoded, so the trailer is kept even if decoding
        /// fails. The table is grown to the size under key 0x60A4, and further if needed to hold
        /// the stream's own number. ClearMemory then decodes the entries with keywordsList as the
        /// offset shift. Anything other than a PdfCosStream returns false.
        /// </summary>
        internal bool ExitOutline(byte[] dataSet, int keywordsList)
        {
            bool flag = false;
            PdfCosStream instance = this.keywordsList.ExtractMemory(dataSet, true, "") as PdfCosStream;
            if (instance != null)
            {
                this.rootSyncObject.Add(instance);
                int index = instance.RegisterMemory(ConditionToken.NavigateActivity(0x60A4), 0);
                this.DisconnectPane((long) index);
                if (instance.SortAssistant >= this.addressHandle.Length)
                {
                    this.DisconnectPane(instance.SortAssistant + 1L);
                }
                flag = this.ClearMemory(instance, index, keywordsList);
            }
            return flag;
        }

        /// <summary>
        /// Reads the three field widths from the array under key 0x357C and decodes rows with
        /// RegisterMemory. Without an array under key 0x75D81, the rows cover objects 0 to
        /// keywordsList - 1. Otherwise that array is read as (start, count) pairs, one run per
        /// pair. The result is that of the last run, and false when the widths array is missing.
        /// </summary>
        internal bool ClearMemory(PdfCosStream dataSet, int keywordsList, int lineList)
        {
            bool flag = false;
            PdfCosArray array = dataSet[ConditionToken.NavigateActivity(0x357C)] as PdfCosArray;
            if (array != null)
            {
                int num = array.UpdateBookmark(0);
                int num2 = array.UpdateBookmark(1);
                int num3 = array.UpdateBookmark(2);
                PdfBlockStream decodedStream = dataSet.DecodedStream as PdfBlockStream;
                PdfCosArray array2 = dataSet[ConditionToken.NavigateActivity(0x75D81)] as PdfCosArray;
                if (array2 == null)
                {
                    flag = this.RegisterMemory(decodedStream, 0, keywordsList, num, num2, num3, lineList);
                    return flag;
                }
                for (int i = 0; i < array2.Length; i += 2)
                {
                    int num5 = array2.UpdateBookmark(i);
                    int num6 = array2.UpdateBookmark(i + 1);
                    flag = this.RegisterMemory(decodedStream, num5, num6, num, num2, num3, lineList);
                }
            }
            return flag;
        }

        /// <summary>
        /// Decodes count rows of big-endian fixed-width fields starting at object number
        /// keywordsList. The first field gives the type: 1 is 'n', 2 is 'o', 0 is 'f', anything
        /// else '\0', and a width of 0 means type 1. The second field is the offset or
        /// object-stream number and the third is the generation or index; only 'n' offsets get the
        /// outputDisposed shift. Example: widths 1, 2, 1 and row bytes 01 00 10 00 give an 'n'
        /// entry at offset 16 plus the shift, with third field 0.
        /// </summary>
        internal bool RegisterMemory(PdfBlockStream dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery, int managerCache, int outputDisposed)
        {
            int num3 = 0;
            int num2 = 0;
            int num = 0;
            if ((keywordsList < 0) || (lineList < 0) || (((long) keywordsList + lineList) > int.MaxValue))
            {
                return false;
            }
            if ((valuesHandle < 0) || (previousQuery < 0) || (managerCache < 0))
            {
                return false;
            }
            long width = (long) valuesHandle + previousQuery + managerCache;
            // When width and count are both nonzero, rows needing more bytes than remain after the
            // current position fail before the table is grown. Example: 100 rows of width 4 need
            // 400 bytes.
            if ((width > 0L) && (lineList > 0) && (((long) lineList * width) > (dataSet.Length - dataSet.Position)))
            {
                return false;
            }
            this.DisconnectPane((long) keywordsList + lineList);
            for (int i = keywordsList; i < (keywordsList + lineList); i++)
            {
                num = num2 = num3 = 0;
                for (int j = 0; j < valuesHandle; j++)
                {
                    num3 = (num3 << 8) + dataSet.ReadByte();
                }
                for (int k = 0; k < previousQuery; k++)
                {
                    num2 = (num2 << 8) + dataSet.ReadByte();
                }
                for (int m = 0; m < managerCache; m++)
                {
                    num = (num << 8) + dataSet.ReadByte();
                }
                // Only empty slots are filled, so rows for numbers already set by an earlier
                // section are read and discarded.
                if (this.addressHandle[i] == null)
                {
                    int num6 = (valuesHandle != 0) ? num3 : 1;
                    char ch = (num6 == 1) ? 'n' : ((num6 == 2) ? 'o' : ((num6 == 0) ? 'f' : '\0'));
                    long num7 = (previousQuery != 0) ? ((long) num2) : 0L;
                    if (ch == 'n')
                    {
                        num7 += (long) outputDisposed;
                    }
                    int num8 = (managerCache != 0) ? num : 0;
                    this.addressHandle[i] = new PdfXrefEntry(num7, num8, ch);
                }
            }
            return true;
        }

        /// <summary>
        /// Resolves a reference through the table and caches the result in the entry. Object
        /// numbers below 1 or beyond the table, and empty slots, give null. A cached object is
        /// returned unchanged, except a stream with QuoteTextFile set when lineList is true, which
        /// is parsed again. 'n' entries are parsed at their offset, 'o' entries unpack the object
        /// stream whose number sits in Offset, and 'f' entries give the null object. The handler
        /// argument is only forwarded to the recursive call for the object stream.
        /// </summary>
        internal PdfCosObject DisposeTextFile(PdfCosIndirectReference dataSet, PdfSecurityHandler keywordsList, bool lineList = true, string valuesHandle = "")
        {
            PdfCosObject obj2 = null;
            // Each call has its own queue, so NavigateLine at the end repairs only the stream
            // parsed by this call.
            Dictionary<int, PdfCosStream> dict = new Dictionary<int, PdfCosStream>();
            long objectNumber = dataSet.ObjectNumber;
            if (objectNumber > 0L)
            {
                if (objectNumber < this.addressHandle.Length)
                {
                    PdfXrefEntry entry = this.addressHandle[objectNumber];
                    if (entry != null)
                    {
                        obj2 = entry.ReferencedObject;
                        PdfCosStream stream = obj2 as PdfCosStream;
                        bool flag = (stream != null) && (stream.QuoteTextFile && lineList);
                        if ((obj2 == null) || flag)
                        {
                            switch (entry.Type)
                            {
                                case 'n':
                                {
                                    long num2 = this.dataSet.Seek(entry.Offset, SeekOrigin.Begin);
                                    obj2 = this.keywordsList.ExtractMemory(this.pathPosition, lineList, valuesHandle);
                                    PdfCosDictionaryContainer container = obj2 as PdfCosDictionaryContainer;
                                    if (container != null)
                                    {
                                        container.FileOffset = entry.Offset;
                                    }
                                    PdfCosStream stream2 = obj2 as PdfCosStream;
                                    // With lineList true, a stream whose data was not read during
                                    // parsing is queued, so NavigateLine reads it using gap
                                    // sizing.
                                    if (((stream2 != null) && (stream2.RegisterProject > 0L)) && ((stream2.InternalStream == null) && lineList))
                                    {
                                        dict[(int) objectNumber] = stream2;
                                    }
                                    break;
                                }
                                case 'o':
                                {
                                    PdfCosIndirectReference reference = new PdfCosIndirectReference((int) entry.Offset, 0);
                                    // The object stream is resolved through this same method, so
                                    // it is parsed once and cached under its own number.
                                    PdfCosStream ics = this.DisposeTextFile(reference, keywordsList, true, "") as PdfCosStream;
                                    if (ics != null)
                                    {
                                        this.EnableComponent(ics, (int) objectNumber);
                                        // EnableComponent stores unpacked members directly in
                                        // their entries, so the wanted object is read back from
                                        // the table.
                                        obj2 = this.addressHandle[objectNumber].ReferencedObject;
                                        PdfCosDictionary dictionary = obj2 as PdfCosDictionary;
                                        if (dictionary != null)
                                        {
                                            // A dictionary from an object stream is wrapped in a
                                            // container carrying this object number in
                                            // SortAssistant and OriginalObjectNumber, and the
                                            // wrapper replaces the cached plain dictionary.
                                            PdfCosDictionaryContainer container3 = new PdfCosDictionaryContainer(dictionary);
                                            container3.SortAssistant = objectNumber;
                                            container3.OriginalObjectNumber = objectNumber;
                                            this.addressHandle[objectNumber].ReferencedObject = container3;
                                            obj2 = container3;
                                        }
                                    }
                                    break;
                                }
                                case 'f':
                                    obj2 = PdfCosNull.InsertMemory;
                                    break;
                            }
                            // Whatever was found, including null, becomes the cached object. For
                            // an entry type other than 'n', 'o' or 'f', the value read before the
                            // switch is written back.
                            entry.ReferencedObject = obj2;
                        }
                    }
                }
            }
            if (dict.Count > 0)
            {
                this.NavigateLine(dict);
            }
            return obj2;
        }

        /// <summary>
        /// Unpacks an object stream. From the decoded data it reads as many (object number,
        /// relative offset) pairs as the value under key 0x3CBF. For each number from 1 up to the
        /// table size, it seeks to the first-object offset under key 0x75D8E plus the relative
        /// offset and parses with JoinBuilder. The object is cached only when that number's entry
        /// is type 'o' and its Offset equals this stream's SortAssistant. Example: pairs (12, 0)
        /// and (13, 40) with first offset 20 put object 12 at byte 20 and 13 at byte 60.
        /// </summary>
        private void EnableComponent(PdfCosStream dataSet, int keywordsList)
        {
            int count = dataSet.RegisterMemory(ConditionToken.NavigateActivity(0x3CBF), 0);
            int index = dataSet.RegisterMemory(ConditionToken.NavigateActivity(0x75D8E), 0);
            int[] numArray = new int[count];
            int[] numArray2 = new int[count];
            PdfBlockStream behaviorContext = dataSet.DecodedStream as PdfBlockStream;
            ConditionLayout layout = new ConditionLayout(behaviorContext);
            NetworkSet set = NetworkSet.captionInitialized;
            for (int i = 0; i < count; i++)
            {
                int num5 = layout.DisconnectComponent.ExtractMemory(this.pathPosition, out set);
                // A token of any other kind leaves that slot 0, and object number 0 is skipped by
                // the range test below.
                if (set == NetworkSet.captionInitialized)
                {
                    numArray[i] = (int) QueueContext.AddOutline(this.pathPosition, 0, num5);
                }
                num5 = layout.DisconnectComponent.ExtractMemory(this.pathPosition, out set);
                if (set == NetworkSet.captionInitialized)
                {
                    numArray2[i] = (int) QueueContext.AddOutline(this.pathPosition, 0, num5);
                }
            }
            for (int j = 0; j < count; j++)
            {
                if ((numArray[j] >= 1) && (numArray[j] < this.addressHandle.Length))
                {
                    behaviorContext.Seek((long) (index + numArray2[j]), SeekOrigin.Begin);
                    PdfCosObject obj2 = layout.JoinBuilder(this.pathPosition, numArray[j]);
                    if (this.addressHandle[numArray[j]] != null)
                    {
                        if (this.addressHandle[numArray[j]].Type == 'o')
                        {
                            if (this.addressHandle[numArray[j]].Offset == dataSet.SortAssistant)
                            {
                                this.addressHandle[numArray[j]].ReferencedObject = obj2;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces references found in every cached dictionary or array, and in their nested
        /// direct dictionaries and arrays, using FreeWindow and RegisterImage. Afterwards, colorMap
        /// entries whose OriginalObjectNumber is 0 are walked the same way. Objects loaded during
        /// the loop are visited too when their index comes later.
        /// </summary>
        internal void PrintDialog()
        {
            int index = 0;
            while (index < this.addressHandle.Length)
            {
                if ((this.addressHandle[index] != null) && (this.addressHandle[index].ReferencedObject != null))
                {
                    switch (this.addressHandle[index].ReferencedObject.Type)
                    {
                        case PdfCosObjectType.Dictionary:
                        case PdfCosObjectType.Cos:
                            this.FreeWindow(this.addressHandle[index].ReferencedObject as PdfCosDictionary);
                            break;

                        case PdfCosObjectType.Array:
                            this.RegisterImage(this.addressHandle[index].ReferencedObject as PdfCosArray);
                            break;
                    }
                }
                index++;
            }
            for (int i = 0; i < this.colorMap.Count; i++)
            {
                if (this.colorMap[i].OriginalObjectNumber == 0L)
                {
                    this.FreeWindow(this.colorMap[i]);
                }
            }
        }

        /// <summary>
        /// Replaces every reference value in the dictionary with its resolved object, or with the
        /// null object when resolution fails. It recurses into direct values of type Dictionary and
        /// into arrays. Resolved objects are stored but not walked, so a reference cycle cannot
        /// make this recurse without end; container-type values are not walked either.
        /// </summary>
        internal void FreeWindow(PdfCosDictionary dataSet)
        {
            foreach (string str in dataSet.Keys)
            {
                PdfCosObject obj3;
                switch (dataSet[str].Type)
                {
                    case PdfCosObjectType.Dictionary:
                        this.FreeWindow(dataSet[str] as PdfCosDictionary);
                        break;

                    case PdfCosObjectType.Array:
                        this.RegisterImage(dataSet[str] as PdfCosArray);
                        break;

                    case PdfCosObjectType.IndirectReference:
                        obj3 = this.DisposeTextFile(dataSet[str] as PdfCosIndirectReference, this.lineList, true, "");
                        if (obj3 == null)
                        {
                            obj3 = PdfCosNull.InsertMemory;
                        }
                        dataSet[str] = obj3;
                        break;
                }
            }
        }

        /// <summary>
        /// Array counterpart of FreeWindow, applying the same rules to each element.
        /// </summary>
        private void RegisterImage(PdfCosArray dataSet)
        {
            for (int i = 0; i < dataSet.Length; i++)
            {
                switch (dataSet[i].Type)
                {
                    case PdfCosObjectType.Dictionary:
                        this.FreeWindow(dataSet[i] as PdfCosDictionary);
                        break;

                    case PdfCosObjectType.Array:
                        this.RegisterImage(dataSet[i] as PdfCosArray);
                        break;

                    case PdfCosObjectType.IndirectReference:
                    {
                        PdfCosObject obj2 = this.DisposeTextFile(dataSet[i] as PdfCosIndirectReference, this.lineList, true, "");
                        if (obj2 == null)
                        {
                            obj2 = PdfCosNull.InsertMemory;
                        }
                        dataSet[i] = obj2;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Maps an object number to its zero-based page index through childNode. Returns -1 when
        /// absent and the first position when the number repeats.
        /// </summary>
        internal int ConnectToolbox(long dataSet)
        {
            return this.childNode.IndexOf(dataSet);
        }

        /// <summary>
        /// Finds page dataSet, zero-based, by walking the tree from the catalog's Pages dictionary
        /// with a running counter. Indexes outside 0 to dataLength - 1 throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal PdfCosDictionary QuoteToolbox(int dataSet)
        {
            if ((dataSet < 0) || (dataSet >= this.dataLength))
            {
                throw new ArgumentOutOfRangeException(ConditionToken.NavigateActivity(0x75B50));
            }
            PdfCosDictionary dictionary = this.captionInitialized[PdfNames.Pages] as PdfCosDictionary;
            int num = 0;
            return this.QuoteToolbox(dictionary, dataSet, ref num);
        }

        /// <summary>
        /// Depth-first search for page keywordsList, with lineList counting the pages before the
        /// current node. A node whose value under key 0x5F6E equals the string for key 0x75D9B, or
        /// that has no Kids, is returned when the counter matches. Otherwise its count under key
        /// 0x28D, defaulting to 1, decides: a target within [lineList, lineList + count) makes the
        /// search descend, and any other target skips the subtree by adding count. Example: kids A
        /// (count 3) and B (count 2) with target 4 skip A, enter B, pass its first leaf and return
        /// the second.
        /// </summary>
        private PdfCosDictionary QuoteToolbox(PdfCosDictionary dataSet, int keywordsList, ref int lineList)
        {
            if (((dataSet.EnableComponent(ConditionToken.NavigateActivity(0x5F6E), "") == ConditionToken.NavigateActivity(0x75D9B)) || (dataSet[PdfNames.Kids] == null)) && (keywordsList == lineList))
            {
                return dataSet;
            }
            int num3 = dataSet.RegisterMemory(ConditionToken.NavigateActivity(0x28D), 1);
            if ((keywordsList >= lineList) && (keywordsList < (lineList + num3)))
            {
                PdfCosArray array = dataSet[PdfNames.Kids] as PdfCosArray;
                if (array == null)
                {
                    PdfCosIndirectReference reference = dataSet[PdfNames.Kids] as PdfCosIndirectReference;
                    if (reference != null)
                    {
                        array = this.DisposeTextFile(reference, this.lineList, true, "") as PdfCosArray;
                    }
                }
                // A node whose Kids cannot be resolved to an array returns null without advancing
                // the counter.
                if (array == null)
                {
                    return null;
                }
                PdfCosDictionary dictionary = null;
                for (int i = 0; i < array.Length; i++)
                {
                    dictionary = array[i] as PdfCosDictionary;
                    if (dictionary == null)
                    {
                        PdfCosIndirectReference reference2 = array[i] as PdfCosIndirectReference;
                        if (reference2 != null)
                        {
                            dictionary = this.DisposeTextFile(reference2, this.lineList, true, "") as PdfCosDictionary;
                        }
                    }
                    dictionary = this.QuoteToolbox(dictionary, keywordsList, ref lineList);
                    if (dictionary != null)
                    {
                        return dictionary;
                    }
                }
                return null;
            }
            lineList += num3;
            return null;
        }

        /// <summary>
        /// Resolves every reference reachable from dataSet, replacing references in place, using an
        /// explicit stack instead of recursion. Dictionaries, containers, arrays and any value with
        /// ClearActivity set are traversed. In a dictionary, a reference resolving to a container
        /// whose value under key 0x5F6E equals the string for key 0x75D9B or 0x75DA6 keeps its
        /// reference and is not traversed; in an array, only the first string stops it.
        /// keywordsList true resets SortAssistant to 0 and sets RemoveToolbar on containers, and
        /// lineList is passed to DisposeTextFile.
        /// </summary>
        internal void OpenOptions(PdfCosObject dataSet, bool keywordsList, bool lineList)
        {
            Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
            stack.Push(dataSet);
            bool flag = false;
            while (stack.Count > 0)
            {
                PdfCosObject obj2 = stack.Pop();
                switch (obj2.Type)
                {
                    case PdfCosObjectType.Dictionary:
                    case PdfCosObjectType.Cos:
                    {
                        if ((obj2.Type == PdfCosObjectType.Cos) && keywordsList)
                        {
                            (obj2 as PdfCosDictionaryContainer).SortAssistant = 0L;
                            (obj2 as PdfCosDictionaryContainer).RemoveToolbar = true;
                        }
                        PdfCosDictionary dictionary = obj2 as PdfCosDictionary;
                        foreach (string str in dictionary.Keys)
                        {
                            PdfCosObject obj3;
                            string str2;
                            obj2 = dictionary[str];
                            PdfCosObjectType type = obj2.Type;
                            // The flag is read for each value, so a value with ClearActivity set
                            // is pushed even when its type alone would not be.
                            flag = obj2.ClearActivity;
                            if (obj2.Type == PdfCosObjectType.IndirectReference)
                            {
                                obj2 = this.DisposeTextFile(obj2 as PdfCosIndirectReference, this.lineList, lineList, "");
                                if (obj2 != null)
                                {
                                    obj3 = dictionary[str];
                                    type = obj2.Type;
                                    dictionary[str] = obj2;
                                    if (obj2.Type == PdfCosObjectType.Cos)
                                    {
                                        obj2 = obj2 as PdfCosDictionaryContainer;
                                        type = PdfCosObjectType.Dictionary;
                                        str2 = (obj2 as PdfCosDictionary).EnableComponent(ConditionToken.NavigateActivity(0x5F6E), "");
                                        if ((str2 == ConditionToken.NavigateActivity(0x75D9B)) || (str2 == ConditionToken.NavigateActivity(0x75DA6)))
                                        {
                                            type = PdfCosObjectType.IndirectReference;
                                            dictionary[str] = obj3;
                                        }
                                    }
                                    flag = obj2.ClearActivity;
                                }
                            }
                            if (((type == PdfCosObjectType.Array) || (type == PdfCosObjectType.Dictionary)) || flag)
                            {
                                stack.Push(obj2);
                            }
                        }
                        dictionary.RemoveToolbar = false;
                        break;
                    }
                    case PdfCosObjectType.Array:
                    {
                        PdfCosArray array = obj2 as PdfCosArray;
                        for (int i = 0; i < array.Length; i++)
                        {
                            obj2 = array[i];
                            PdfCosObjectType type2 = obj2.Type;
                            if (obj2.Type == PdfCosObjectType.IndirectReference)
                            {
                                obj2 = this.DisposeTextFile(obj2 as PdfCosIndirectReference, this.lineList, lineList, "");
                                if (obj2 != null)
                                {
                                    if (obj2.Type == PdfCosObjectType.Cos)
                                    {
                                        string str3 = (obj2 as PdfCosDictionary).EnableComponent(ConditionToken.NavigateActivity(0x5F6E), "");
                                        if (str3 != ConditionToken.NavigateActivity(0x75D9B))
                                        {
                                            array[i] = obj2;
                                            type2 = PdfCosObjectType.Dictionary;
                                        }
                                    }
                                    else
                                    {
                                        type2 = obj2.Type;
                                        array[i] = obj2;
                                    }
                                }
                            }
                            // An array that contains itself is not pushed again.
                            if (((type2 == PdfCosObjectType.Array) || (type2 == PdfCosObjectType.Dictionary)) && !ReferenceEquals(obj2, array))
                            {
                                stack.Push(obj2);
                            }
                        }
                        array.RemoveToolbar = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the table by scanning the stream from position dataSet rather than trusting
        /// xref sections. At each object-start token, the two preceding integers are recorded as
        /// object number and generation, with the first one's position as the offset, and
        /// ConnectQueue reads the body. Dictionaries of the type named by key 0x75DB3, and bare
        /// dictionaries between objects, become trailers at the front of rootSyncObject, carrying
        /// Root, Encrypt, Info, Prev and ID forward, with Size one above the highest number seen.
        /// The result is always true.
        /// </summary>
        internal bool CloneSolution(long dataSet)
        {
            this.dataSet.Position = dataSet;
            long position = this.dataSet.Position;
            int length = this.dataSet.Read(this.pathPosition, 0, 0x400);
            // The header search only peeks. The position is restored, then moved 8 bytes past the
            // pattern's start only when the pattern is found, covering the five pattern bytes and
            // three more.
            this.dataSet.Position = position;
            byte[] pattern = new byte[] { 0x25, 80, 0x44, 0x46, 0x2d };
            int num2 = DiskAttribute.NavigateActivity(this.pathPosition, 0, pattern);
            if (num2 >= 0)
            {
                this.dataSet.Position = (position + num2) + 8L;
            }
            PdfCosObject obj5 = null;
            PdfCosObject obj4 = null;
            PdfCosObject obj3 = null;
            PdfCosObject obj2 = null;
            PdfCosObject obj = null;
            long num3 = 0L;
            long num4 = 0L;
            long num5 = 0L;
            long num6 = 0L;
            long num7 = 0L;
            long num8 = 0L;
            List<long[]> list = new List<long[]>();
            int num10 = 0;
            NetworkSet set;
            do
            {
                num3 = this.dataSet.Position;
                num10 = this.keywordsList.DisconnectComponent.ExtractMemory(this.pathPosition, out set);
                if (set == NetworkSet.captionInitialized)
                {
                    // The last two integer tokens slide along: num4 and num7 hold the earlier
                    // integer and the position read before it, num6 and num8 the latest. Example:
                    // tokens 7 and 0 starting at 1200, then the object-start token, record object
                    // 7, generation 0, offset 1200. Positions are taken before each token, so they
                    // can include leading whitespace.
                    num7 = num8;
                    num4 = num6;
                    num8 = num3;
                    num6 = (int) QueueContext.AddOutline(this.pathPosition, 0, num10);
                }
                if (set == NetworkSet.outputDisposed)
                {
                    long[] item = new long[] { num4, num6, num7 };
                    list.Add(item);
                    // num5 tracks the highest object number seen, which sets Size in the trailers
                    // and the table size after the scan.
                    if (num4 > num5)
                    {
                        num5 = num4;
                    }
                    PdfCosDictionary dictionary = this.ConnectQueue(ref obj5, ref obj4);
                    if (dictionary != null)
                    {
                        if (dictionary.GetKeyValueAsString(PdfNames.Type, "") == ConditionToken.NavigateActivity(0x75DB3))
                        {
                            if (dictionary[PdfNames.Encrypt] != null)
                            {
                                obj5 = dictionary[PdfNames.Encrypt];
                            }
                            if (dictionary[PdfNames.ID] != null)
                            {
                                obj4 = dictionary[PdfNames.ID];
                            }
                            if (dictionary[PdfNames.Root] != null)
                            {
                                obj3 = dictionary[PdfNames.Root];
                            }
                            if (dictionary[PdfNames.Info] != null)
                            {
                                obj2 = dictionary[PdfNames.Info];
                            }
                            if (dictionary[PdfNames.Prev] != null)
                            {
                                obj = dictionary[PdfNames.Prev];
                            }
                            PdfCosStream stream3 = new PdfCosStream(dictionary.DisconnectPane);
                            stream3[PdfNames.Size] = new PdfCosNumber((double) (num5 + 1L));
                            PdfCosStream stream = dictionary as PdfCosStream;
                            if (stream != null)
                            {
                                stream3.InternalStream = stream.InternalStream;
                            }
                            stream3[PdfNames.Root] = obj3;
                            stream3[PdfNames.Encrypt] = obj5;
                            stream3[PdfNames.Info] = obj2;
                            stream3[PdfNames.Prev] = obj;
                            stream3[PdfNames.ID] = obj4;
                            // Inserting at the front makes the trailer found last in the file
                            // rootSyncObject[0], the one every later lookup reads.
                            this.rootSyncObject.Insert(0, stream3);
                        }
                    }
                }
                if (set == NetworkSet.pathPosition)
                {
                    // A dictionary token between objects is read as a trailer. Its values override
                    // those carried from earlier trailers only where they are present.
                    PdfCosDictionary dictionary2 = this.keywordsList.AddOutline(this.pathPosition, 0L, 0);
                    if (dictionary2[PdfNames.Encrypt] != null)
                    {
                        obj5 = dictionary2[PdfNames.Encrypt];
                    }
                    if (dictionary2[PdfNames.ID] != null)
                    {
                        obj4 = dictionary2[PdfNames.ID];
                    }
                    if (dictionary2[PdfNames.Root] != null)
                    {
                        obj3 = dictionary2[PdfNames.Root];
                    }
                    if (dictionary2[PdfNames.Info] != null)
                    {
                        obj2 = dictionary2[PdfNames.Info];
                    }
                    if (dictionary2[PdfNames.Prev] != null)
                    {
                        obj = dictionary2[PdfNames.Prev];
                    }
                    PdfCosDictionary local2 = new PdfCosDictionary();
                    local2[PdfNames.Size] = new PdfCosNumber((double) (num5 + 1L));
                    local2[PdfNames.Root] = obj3;
                    local2[PdfNames.Encrypt] = obj5;
                    local2[PdfNames.Info] = obj2;
                    local2[PdfNames.Prev] = obj;
                    local2[PdfNames.ID] = obj4;
                    this.rootSyncObject.Insert(0, local2);
                }
                if (set == NetworkSet.dataLength)
                {
                    int num11 = this.dataSet.ReadByte();
                }
            }
            while (set != NetworkSet.childNode);
            this.DisconnectPane(num5 + 1L);
            for (int i = 0; i < list.Count; i++)
            {
                long[] numArray2 = list[i];
                num4 = numArray2[0];
                num6 = numArray2[1];
                num7 = numArray2[2];
                // Entries are assigned unconditionally in scan order, so for an object number that
                // appears more than once, the last occurrence in the file wins.
                this.addressHandle[num4] = new PdfXrefEntry(num7, (int) num6, 'n');
            }
            for (int j = 0; j < this.rootSyncObject.Count; j++)
            {
                PdfCosStream stream2 = this.rootSyncObject[j] as PdfCosStream;
                if (stream2 != null)
                {
                    int index = stream2.RegisterMemory(ConditionToken.NavigateActivity(0x60A4), 0);
                    // ClearMemory with shift 0 only fills slots the scan left empty.
                    this.ClearMemory(stream2, index, 0);
                }
            }
            // Slot 0 is always set free with generation 0x10000 (65536), overriding any object 0
            // found by the scan.
            this.addressHandle[0] = new PdfXrefEntry(0L, 0x10000, 'f');
            return true;
        }

        /// <summary>
        /// Reads one object body after its start token. A dictionary is parsed, and when its type
        /// matches the string for key 0x75DB3, its Encrypt and ID values go back through the ref
        /// arguments. If the next token is an integer, the object has no data and the parser is
        /// rewound. Otherwise tokens are skipped until one of four kinds. At kind activeContainer,
        /// the line end is consumed, and with a data length a matching dictionary becomes a new
        /// PdfCosStream holding that many bytes; for other dictionaries the stream moves past the
        /// data.
        /// </summary>
        private PdfCosDictionary ConnectQueue(ref PdfCosObject dataSet, ref PdfCosObject keywordsList)
        {
            long num2 = 0L;
            long position = 0L;
            PdfCosDictionary dictionary = null;
            string val = null;
            NetworkSet set;
            int num4 = this.keywordsList.DisconnectComponent.ExtractMemory(this.pathPosition, out set);
            if (set == NetworkSet.pathPosition)
            {
                dictionary = this.keywordsList.AddOutline(this.pathPosition, 0L, 0);
                if (dictionary == null)
                {
                    throw new PdfInvalidDataException(ConditionToken.NavigateActivity(0x75DBE));
                }
                val = dictionary.EnableComponent(ConditionToken.NavigateActivity(0x5F6E), "");
                if (val == ConditionToken.NavigateActivity(0x75DB3))
                {
                    if (dictionary[PdfNames.Encrypt] != null)
                    {
                        dataSet = dictionary[PdfNames.Encrypt];
                    }
                    if (dictionary[PdfNames.ID] != null)
                    {
                        keywordsList = dictionary[PdfNames.ID];
                    }
                }
                string str2 = dictionary.EnableComponent(ConditionToken.NavigateActivity(0x44f), "");
                // The data length is the integer under key 0x75DEF. A value of 0 becomes 1 when
                // Length is indirect or the value under key 0x44f equals the string for key
                // 0x344D, so the code below then looks for the data's end.
                if ((num2 = dictionary.RegisterMemory(ConditionToken.NavigateActivity(0x75DEF), 0)) == 0)
                {
                    if (((dictionary[PdfNames.Length] is PdfCosIndirectReference) || (str2 == ConditionToken.NavigateActivity(0x344D))) && (num2 == 0L))
                    {
                        num2 += 1L;
                    }
                }
            }
            position = this.keywordsList.ReduceNetwork.Position;
            num4 = this.keywordsList.DisconnectComponent.ExtractMemory(this.pathPosition, out set);
            if ((set == NetworkSet.captionInitialized) && (dictionary != null))
            {
                // Restoring the position lets the caller's loop read this integer token again as
                // the next object's number.
                this.keywordsList.ReduceNetwork.Position = position;
                return dictionary;
            }
            while (((set != NetworkSet.activeContainer) && (set != NetworkSet.rootSyncObject)) && ((set != NetworkSet.dataLength) && (set != NetworkSet.childNode)))
            {
                num4 = this.keywordsList.DisconnectComponent.ExtractMemory(this.pathPosition, out set);
            }
            if (set == NetworkSet.activeContainer)
            {
                int num5 = this.dataSet.ReadByte();
                // Byte 13, optionally followed by byte 10, is consumed so the saved position lands
                // on the first data byte.
                if (num5 == 13)
                {
                    num5 = this.dataSet.Peek();
                    if (num5 == 10)
                    {
                        this.dataSet.ReadByte();
                    }
                }
                position = this.dataSet.Position;
                if (num2 > 0L)
                {
                    if (val == ConditionToken.NavigateActivity(0x75DB3))
                    {
                        PdfCosStream stream3 = new PdfCosStream(dictionary.DisconnectPane);
                        byte[] buffer = new byte[num2];
                        // The buffer has num2 bytes, and a shorter read leaves its tail zero; the
                        // whole buffer becomes the stream data.
                        int ll = this.dataSet.Read(buffer, 0, (int) num2);
                        PdfBlockStream stream = new PdfBlockStream();
                        stream.Write(buffer, 0, buffer.Length);
                        stream3.InternalStream = stream;
                        dictionary = stream3;
                    }
                    else
                    {
                        this.dataSet.Position = position + num2;
                        int end = this.keywordsList.DisconnectComponent.ExtractMemory(this.pathPosition, out set);
                        // When the token after the assumed data is not of kind fontCache, the
                        // stream goes back to the data start and is scanned forward for either
                        // pattern.
                        if (set != NetworkSet.fontCache)
                        {
                            this.dataSet.Position = position;
                            byte[] searchPattern = new byte[] { 0x65, 0x6e, 100, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6d };
                            byte[] buffer3 = new byte[] { 0x65, 0x6e, 100, 0x6f, 0x62, 0x6a };
                            int count = buffer3.Length;
                            int num7 = this.dataSet.Read(this.pathPosition, 0, count);
                            // A six-byte window slides one byte at a time, both patterns are
                            // compared on their first six bytes only, and the end of the stream
                            // stops the scan.
                            while (!DiskAttribute.AttachFile(this.pathPosition, 0, searchPattern, 0, count) && !DiskAttribute.AttachFile(this.pathPosition, 0, buffer3, 0, count))
                            {
                                num5 = this.dataSet.ReadByte();
                                if (num5 == -1)
                                {
                                    break;
                                }
                                for (int i = 0; i < (count - 1); i++)
                                {
                                    this.pathPosition[i] = this.pathPosition[i + 1];
                                }
                                this.pathPosition[count - 1] = (byte) num5;
                            }
                            num2 = (this.dataSet.Position - position) - count;
                        }
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Rebuilds captionInitialized from the object already cached for the first trailer's Root
        /// entry, without parsing. An unloaded entry gives a LineLoader around null, and a missing
        /// entry throws NullReferenceException.
        /// </summary>
        internal void CloseEditor()
        {
            PdfCosIndirectReference reference = this.rootSyncObject[0][PdfNames.Root] as PdfCosIndirectReference;
            if (reference != null)
            {
                PdfXrefEntry entry = this.UpdateBookmark[reference.ObjectNumber];
                this.captionInitialized = new LineLoader(entry.ReferencedObject as PdfCosDictionary);
            }
        }

        // Properties
        internal ConditionLayout ReplaceStream
        {
            // Exposes the shared parser, whose position follows every Seek made in this class.
            get
            {
                return this.keywordsList;
            }
        }

        internal PdfSecurityHandler ReduceControl
        {
            // Current handler: null before the open sequence, then an IconFactory or the handler
            // from the security setup.
            get
            {
                return this.lineList;
            }
        }

        internal string ListStream
        {
            get
            {
                return this.valuesHandle;
            }
        }

        internal long SaveAspect
        {
            get
            {
                return this.previousQuery;
            }
        }

        internal bool AttachMethod
        {
            get
            {
                return this.outputDisposed;
            }
        }

        internal LineLoader ShowDirectory
        {
            get
            {
                return this.captionInitialized;
            }
        }

        internal PdfCosDictionary RemoveToolbar
        {
            get
            {
                return this.activeContainer;
            }
        }

        internal PdfCosDictionary OpenAssembly
        {
            get
            {
                return this.fontCache;
            }
        }

        internal PdfCosDictionaryContainer ViewXmlFile
        {
            get
            {
                return this.idCache;
            }
        }

        internal PdfXrefEntry[] UpdateBookmark
        {
            // Returns the live table, not a copy. While UnregisterContext has its copy in place,
            // this is the temporary array.
            get
            {
                return this.addressHandle;
            }
        }

        internal List<PdfCosDictionaryContainer> GeneratePane
        {
            // The same list CloneXmlFile clears and refills, so a caller holding it sees later
            // passes.
            get
            {
                return this.colorMap;
            }
        }

        internal int ReduceTextFile
        {
            get
            {
                return this.dataLength;
            }
            // Setting this moves the bound used by QuoteToolbox, CheckBitmap and FormatCommand
            // without touching the page tree.
            set
            {
                this.dataLength = value;
            }
        }

        internal long ReplaceBuilder
        {
            get
            {
                // The table size, one above the highest object number it can hold. Reading it
                // throws while the table is still null.
                return (long) this.addressHandle.Length;
            }
        }
    }
}
