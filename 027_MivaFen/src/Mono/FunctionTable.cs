/*
 * Parses a PDF file from a stream into a cross-reference table of lazily loaded objects, then
 * exposes the document catalog, the page tree, pages, the outline, name trees, form and layer data
 * to the rest of MivaFen. ProcessCondition locates the header and the last cross-reference
 * section, and follows the chain of earlier sections through DetachStub, PublishServer, TestDrive,
 * ViewGroup and ConnectProcess. If that fails, HidePath can rebuild the table by scanning the
 * whole file. Every later lookup goes through DeleteMethod, which resolves an indirect reference
 * through lineCollection and caches the parsed object on its entry. Encryption is set up by
 * AttachDialog or SplitLine, and the resulting handler is then passed to every resolution. Callers
 * must load the table, then the catalog (CloneAspect or ViewXmlFile), then the page tree
 * (UpdateNode) before any page access, because the page methods range-check against the page count
 * that UpdateNode stores.
 */
using System.IO;
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;
using System.Collections.Generic;

namespace MivaFen.Mono
{
    /// <summary>
    /// Holds one parsed PDF file: its trailers, its cross-reference entries and the catalog objects
    /// already resolved from them. Methods mutate the shared object graph in place, replacing
    /// indirect references with resolved objects so later readers see direct values.
    /// </summary>
    internal class FunctionTable
    {
        /// <summary>
        /// Seekable reader over the input; every offset in lineCollection is a position in this
        /// stream, and all seeks and reads go through it.
        /// </summary>
        private BuilderLoader wrapper;
        /// <summary>
        /// Scratch buffer of 5,242,880 bytes (5 × 1024 × 1024), shared by header and token reads
        /// and object parsing; whatever a read leaves in it is overwritten by the next read.
        /// </summary>
        private byte[] addressCache = new byte[5242880];
        /// <summary>
        /// Object parser built over the same reader as wrapper; once encryption is set up, its
        /// PublishBitmap holds the security handler so that later object reads go through it.
        /// </summary>
        private AssemblySettings pathEnabled;
        /// <summary>
        /// Security handler passed to every DeleteMethod call; a BookmarkAttribute instance is
        /// installed whenever the file is treated as unencrypted or before the encryption
        /// dictionary is read.
        /// </summary>
        private PdfSecurityHandler sessionSet;
        /// <summary>
        /// Three characters taken right after the header pattern, set by FormatMemory.
        /// </summary>
        private String managerHeader;
        /// <summary>
        /// Offset of the newest cross-reference section, as read by ClearBitmap.
        /// </summary>
        private long previousSession;
        /// <summary>
        /// Latch that makes urlList reflect only the first cross-reference section PublishServer
        /// reads.
        /// </summary>
        private Boolean previousVersion;
        /// <summary>
        /// True when the first section read began with a digit (stream form, parsed by ViewGroup),
        /// false when it began with byte 120 (table form, parsed by TestDrive).
        /// </summary>
        private bool urlList;
        /// <summary>
        /// Trailer dictionaries collected while reading the cross-reference chain; index 0 is the
        /// one consulted for Root, Info, the encryption entry and the file ID, so HidePath inserts
        /// at the front while PublishServer appends.
        /// </summary>
        private List<PdfCosDictionary> nodeToken;
        /// <summary>
        /// Catalog wrapper set by CloneAspect or ViewXmlFile; every catalog-level method reads
        /// Pages, Names, Outlines and the other entries from it.
        /// </summary>
        private DeploymentService lineInitialized;
        /// <summary>
        /// Optional-content properties dictionary cached by BatchBuildTemplate.
        /// </summary>
        private PdfCosDictionary firstQuery;
        /// <summary>
        /// Interactive form dictionary cached by InsertStore.
        /// </summary>
        private PdfCosDictionary versionAvailable;
        /// <summary>
        /// Document information dictionary cached by ProcessRegistry.
        /// </summary>
        private PdfCosDictionaryContainer userDataID;
        /// <summary>
        /// Cross-reference entries indexed by object number; each entry holds type 'n', 'o' or 'f',
        /// an offset, a generation and the parsed object once loaded. FreeResource only ever grows
        /// it.
        /// </summary>
        private PdfXrefEntry[] lineCollection;
        /// <summary>
        /// Leaf page dictionaries in page order, filled by the page-tree walks; HideAssembly reuses
        /// them by page index.
        /// </summary>
        private List<PdfCosDictionaryContainer> sessionHandle;
        /// <summary>
        /// Original object numbers of the leaves, in the same order as they were found, so
        /// SearchTeltanex can map an object number back to a page index.
        /// </summary>
        private List<long> propStoreInitialized;
        /// <summary>
        /// Page count read by UpdateNode; SortActivator, ExitVector and Show reject indexes outside
        /// [0, dataCache).
        /// </summary>
        private int dataCache;

        /// <summary>
        /// The parser must be built after the reader because it is constructed over this.wrapper;
        /// lineCollection stays null until the first section is read and FreeResource allocates it.
        /// </summary>
        internal FunctionTable(Stream wrapper)
        {
            this.wrapper = new BuilderLoader(wrapper);
            this.pathEnabled = new AssemblySettings(this.wrapper);
            this.nodeToken = new List<PdfCosDictionary>();
            this.sessionHandle = new List<PdfCosDictionaryContainer>();
            this.propStoreInitialized = new List<long>();
        }

        /// <summary>
        /// Builds the security handler from the encryption entry of the first trailer and installs
        /// it on the parser. It throws when no trailer has been read yet, so it must run after the
        /// cross-reference chain is loaded.
        /// </summary>
        internal void AttachDialog(String wrapper)
        {
            if (nodeToken.Count == 0)
            {
                // No trailer means the file's structure was never read, so there is nothing to
                // take the encryption entry from.
                throw new PdfInvalidDataException(BookmarkList.ProcessBookmark(485725));
            }
            PdfCosDictionary trailerDictionary = null;

            // A BookmarkAttribute handler is installed first so the encryption dictionary itself
            // is resolved without a real handler; that dictionary is stored unencrypted.
            this.sessionSet = new BookmarkAttribute();
            // The entry may be stored as an indirect reference or inline; both forms are handled
            // below.
            PdfCosIndirectReference encryptReference = nodeToken[0][BookmarkList.ProcessBookmark(452715)] as PdfCosIndirectReference;
            if (encryptReference != null)
            {
                trailerDictionary = DeleteMethod(encryptReference, this.sessionSet) as PdfCosDictionary;
            }
            else
            {
                trailerDictionary = nodeToken[0][BookmarkList.ProcessBookmark(452715)] as PdfCosDictionary;
            }

            if (trailerDictionary != null)
            {
                // Resolves every reference nested inside the encryption dictionary so the handler
                // sees direct values.
                FormatConnection(trailerDictionary, false, true);
                byte[] fileID = null;
                PdfCosArray fileIDArray = nodeToken[0][BookmarkList.ProcessBookmark(26268)] as PdfCosArray;
                if (fileIDArray != null)
                {
                    // The file ID is taken from the first element only when the array holds more
                    // than one element; otherwise null is passed on.
                    if (fileIDArray.Length > 1)
                    {
                        fileID = (fileIDArray[0] as PdfCosString).BinaryValue;
                    }
                }

                // The password string is handed to the handler factory along with the dictionary
                // and ID; the result replaces the placeholder handler for every later resolution.
                this.sessionSet = PdfStandardSecurityHandler.DeployPlugin(trailerDictionary, fileID, wrapper);
                // From here on the parser decrypts the strings and streams it reads.
                this.pathEnabled.PublishBitmap = this.sessionSet;
            }
        }

        /// <summary>
        /// Computes the password hashes for the encryption dictionary and checks them in the mode
        /// chosen by pathEnabled: 1 calls DeployMemory and 2 calls ResolvePartition. The result
        /// stays true when the encryption entry is absent, is inline rather than a reference, does
        /// not resolve to a container, or when pathEnabled is any other value.
        /// </summary>
        internal bool SplitLine(String wrapper, int pathEnabled)
        {
            bool userPasswordMatches = true;
            // The encryption dictionary is read with the BookmarkAttribute handler, as in
            // AttachDialog.
            this.sessionSet = new BookmarkAttribute();

            PdfCosIndirectReference encryptReference = nodeToken[0][BookmarkList.ProcessBookmark(452715)] as PdfCosIndirectReference;
            if (encryptReference != null)
            {
                PdfCosDictionaryContainer dic = DeleteMethod(encryptReference, this.sessionSet) as PdfCosDictionaryContainer;
                if (dic != null)
                {
                    this.FormatConnection(dic, false, true);

                    byte[] fileID = null;
                    PdfCosArray fileIDArray = nodeToken[0][BookmarkList.ProcessBookmark(26268)] as PdfCosArray;
                    if (fileIDArray != null)
                    {
                        if (fileIDArray.Length > 1)
                        {
                            // Same file-ID rule as AttachDialog: the first element, and only when
                            // the array has at least two elements.
                            fileID = (fileIDArray[0] as PdfCosString).BinaryValue;
                        }
                    }

                    byte[] computedUserPassword;
                    byte[] computedOwnerPassword;
                    byte[] computedUserPasswordLM;
                    byte[] computedOwnerPasswordLM;
                    byte[] managerData;
                    // TestMenuItem returns the handler and fills the computed user and owner
                    // values in both of their variants; the switch below compares only the first
                    // pair.
                    this.sessionSet = PdfStandardSecurityHandler.TestMenuItem(dic, fileID, wrapper, out computedUserPassword, out computedOwnerPassword, out computedUserPasswordLM, out computedOwnerPasswordLM, out managerData);
                    switch (pathEnabled)
                    {
                        case 1:
                            userPasswordMatches = (this.sessionSet as PdfStandardSecurityHandler).DeployMemory(computedUserPassword, computedOwnerPassword);
                            break;

                        case 2:
                            userPasswordMatches = (this.sessionSet as PdfStandardSecurityHandler).ResolvePartition(computedUserPassword, computedOwnerPassword);
                            break;
                    }
                }
            }

            return userPasswordMatches;
        }

        /// <summary>
        /// Resolves the Root reference of the first trailer and installs it as the catalog. Both a
        /// missing reference and a failed resolution throw, so callers get no half-built catalog.
        /// </summary>
        internal void CloneAspect()
        {
            PdfCosIndirectReference rootReference = nodeToken[0][MivaFen.Core.PdfNames.Root] as PdfCosIndirectReference;
            if (rootReference == null)
            {
                throw new PdfInvalidDataException(BookmarkList.ProcessBookmark(485818));
            }

            PdfCosDictionaryContainer rootDictionary = this.DeleteMethod(rootReference, this.sessionSet) as PdfCosDictionaryContainer;
            if (rootDictionary == null)
            {
                throw new PdfInvalidDataException(BookmarkList.ProcessBookmark(485895));
            }

            // The wrapper keeps the object number, the original number and the file offset of the
            // parsed catalog.
            this.lineInitialized = new DeploymentService(rootDictionary);
            this.lineInitialized.DetachStub = rootDictionary.DetachStub;
            this.lineInitialized.OriginalObjectNumber = rootDictionary.DetachStub;
            this.lineInitialized.FileOffset = rootDictionary.FileOffset;
            // Replaces the cached entry so that any later resolution of the catalog's number
            // returns this wrapper instead of the bare dictionary.
            this.lineCollection[rootDictionary.DetachStub].ReferencedObject = this.lineInitialized;
        }

        /// <summary>
        /// Resolves the optional-content properties and the ON, OFF and Locked arrays of its
        /// default configuration D, writing each resolved object back in place of its reference.
        /// The properties dictionary is only cached in firstQuery and is not written back into the
        /// catalog.
        /// </summary>
        internal void BatchBuildTemplate()
        {
            this.firstQuery = this.lineInitialized[PdfNames.OCProperties] as PdfCosDictionary;
            if (this.firstQuery == null)
            {
                PdfCosIndirectReference reference = this.lineInitialized[PdfNames.OCProperties] as PdfCosIndirectReference;
                if (reference != null)
                {
                    this.firstQuery = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionary;
                }
            }

            // Any missing level ends the walk silently; documents without layers leave firstQuery
            // null.
            if (this.firstQuery != null)
            {
                PdfCosDictionary ocgDefaultDictionary = this.firstQuery[PdfNames.D] as PdfCosDictionary;
                if (ocgDefaultDictionary == null)
                {
                    PdfCosIndirectReference reference = this.firstQuery[PdfNames.D] as PdfCosIndirectReference;
                    if (reference != null)
                    {
                        ocgDefaultDictionary = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionary;
                        if (ocgDefaultDictionary != null)
                        {
                            this.firstQuery[PdfNames.D] = ocgDefaultDictionary;
                        }
                    }
                }

                if (ocgDefaultDictionary != null)
                {
                    PdfCosArray onArray = ocgDefaultDictionary[PdfNames.ON] as PdfCosArray;
                    if (onArray == null)
                    {
                        PdfCosIndirectReference reference = ocgDefaultDictionary[PdfNames.ON] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            onArray = this.DeleteMethod(reference, this.sessionSet) as PdfCosArray;
                            if (onArray != null)
                            {
                                ocgDefaultDictionary[PdfNames.ON] = onArray;
                            }
                        }
                    }

                    PdfCosArray offArray = ocgDefaultDictionary[PdfNames.OFF] as PdfCosArray;
                    if (offArray == null)
                    {
                        PdfCosIndirectReference reference = ocgDefaultDictionary[PdfNames.OFF] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            offArray = this.DeleteMethod(reference, this.sessionSet) as PdfCosArray;
                            if (offArray != null)
                            {
                                ocgDefaultDictionary[PdfNames.OFF] = offArray;
                            }
                        }
                    }

                    PdfCosArray lockedArray = ocgDefaultDictionary[PdfNames.Locked] as PdfCosArray;
                    if (lockedArray == null)
                    {
                        PdfCosIndirectReference reference = ocgDefaultDictionary[PdfNames.Locked] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            lockedArray = this.DeleteMethod(reference, this.sessionSet) as PdfCosArray;
                            if (lockedArray != null)
                            {
                                ocgDefaultDictionary[PdfNames.Locked] = lockedArray;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the form dictionary, its default resources DR and DR's font dictionary, storing
        /// each resolved level back into its parent. It then resolves everything nested inside the
        /// font dictionary.
        /// </summary>
        internal void InsertStore()
        {
            this.versionAvailable = this.lineInitialized[PdfNames.AcroForm] as PdfCosDictionary;
            if (this.versionAvailable == null)
            {
                PdfCosIndirectReference reference = this.lineInitialized[PdfNames.AcroForm] as PdfCosIndirectReference;
                if (reference != null)
                {
                    this.versionAvailable = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionary;
                }
            }

            if (this.versionAvailable != null)
            {
                PdfCosDictionary defaultResourcesDictionary = this.versionAvailable[PdfNames.DR] as PdfCosDictionary;
                if (defaultResourcesDictionary == null)
                {
                    PdfCosIndirectReference reference = this.versionAvailable[PdfNames.DR] as PdfCosIndirectReference;
                    if (reference != null)
                    {
                        defaultResourcesDictionary = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionary;
                        if (defaultResourcesDictionary != null)
                        {
                            this.versionAvailable[PdfNames.DR] = defaultResourcesDictionary;
                        }
                    }
                }

                if (defaultResourcesDictionary != null)
                {
                    PdfCosDictionary fontsDictionary = defaultResourcesDictionary[PdfNames.Font] as PdfCosDictionary;
                    if (fontsDictionary == null)
                    {
                        PdfCosIndirectReference reference = defaultResourcesDictionary[PdfNames.Font] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            fontsDictionary = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionary;
                            if (fontsDictionary != null)
                            {
                                defaultResourcesDictionary[PdfNames.Font] = fontsDictionary;
                            }
                        }
                    }

                    if (fontsDictionary != null)
                    {
                        // Deep resolution without resetting object numbers; reload is true so
                        // streams marked by ToggleMethod are parsed again.
                        this.FormatConnection(fontsDictionary, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Caches the Info dictionary when the first trailer refers to it indirectly; an inline
        /// Info entry leaves userDataID unchanged.
        /// </summary>
        internal void ProcessRegistry()
        {
            PdfCosIndirectReference reference = this.nodeToken[0][PdfNames.Info] as PdfCosIndirectReference;
            if (reference != null)
            {
                this.userDataID = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionaryContainer;
            }
        }

        /// <summary>
        /// Links every page-tree node to its parent with CloseServer, then rebuilds the leaf list
        /// from scratch with GenerateWindow. Clearing in between drops whatever CloseServer added,
        /// so the list holds GenerateWindow's result alone.
        /// </summary>
        internal void SelectSolution()
        {
            PdfCosDictionary pageTreeNode = this.lineInitialized[PdfNames.Pages] as PdfCosDictionary;
            this.CloseServer(pageTreeNode);
            this.sessionHandle.Clear();
            this.GenerateWindow(pageTreeNode);
        }

        /// <summary>
        /// Resolves the catalog's Pages reference, wraps a plain dictionary into a numbered
        /// container, stores it back into the catalog and reads the page count into dataCache. It
        /// must run before any page lookup by index.
        /// </summary>
        internal PdfCosDictionary UpdateNode()
        {
            PdfCosIndirectReference reference = this.lineInitialized[PdfNames.Pages] as PdfCosIndirectReference;
            if (reference == null)
            {
                throw new PdfInvalidDataException(BookmarkList.ProcessBookmark(485966));
            }

            PdfCosDictionaryContainer resultDictionary = null;
            PdfCosObject obj2 = this.DeleteMethod(reference, this.sessionSet);
            // Only a Dictionary or a Cos object is accepted as the page tree root; anything else
            // is a structural error.
            if ((obj2 == null) || ((obj2.Type != PdfCosObjectType.Dictionary) && (obj2.Type != PdfCosObjectType.Cos)))
            {
                throw new PdfInvalidDataException(BookmarkList.ProcessBookmark(486053));
            }

            if (obj2.Type == PdfCosObjectType.Dictionary)
            {
                // The container records the object number from the reference so the root keeps its
                // identity after being wrapped.
                resultDictionary = new PdfCosDictionaryContainer(obj2 as PdfCosDictionary);
                resultDictionary.DetachStub = reference.ObjectNumber;
                resultDictionary.OriginalObjectNumber = reference.ObjectNumber;
            }
            else
            {
                resultDictionary = obj2 as PdfCosDictionaryContainer;
            }

            // Storing the resolved root back lets later readers cast Pages straight to a
            // dictionary instead of resolving it again.
            this.lineInitialized[PdfNames.Pages] = resultDictionary;
            if (resultDictionary[PdfNames.Count] != null)
            {
                // An indirect Count is resolved here so the integer read below sees a number
                // rather than a reference.
                if (resultDictionary[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
                {
                    PdfCosObject obj3 = this.DeleteMethod(resultDictionary[PdfNames.Count] as PdfCosIndirectReference, this.sessionSet);
                    resultDictionary[PdfNames.Count] = obj3;
                }
            }

            // The count key defaults to 0, so a tree with no count yields dataCache 0 and every
            // index check afterwards fails.
            dataCache = resultDictionary.ExtractToolbox(BookmarkList.ProcessBookmark(14248), 0);
            return resultDictionary;
        }

        /// <summary>
        /// Recursively resolves Kids and sets each child's Parent to its direct parent dictionary.
        /// The number of kids is compared with the node's count value: when they differ the kids
        /// are intermediate nodes and are descended into; when they match, the direct dictionary
        /// kids are taken as leaves and collected into sessionHandle.
        /// </summary>
        private void CloseServer(PdfCosDictionary wrapper)
        {
            // The marker key set just below is present only while a node is being visited, so
            // meeting it again means a cycle and the walk returns.
            if (wrapper[BookmarkList.ProcessBookmark(486126)] != null)
            {
                return;
            }

            // The marker is removed again at the end, so it never stays in the saved object.
            wrapper[BookmarkList.ProcessBookmark(486126)] = PdfCosNull.SelectPage;
            PdfCosArray kidsArray = wrapper[PdfNames.Kids] as PdfCosArray;
            if (kidsArray == null)
            {
                PdfCosIndirectReference reference = wrapper[PdfNames.Kids] as PdfCosIndirectReference;
                if (reference != null)
                {
                    kidsArray = this.DeleteMethod(reference, this.sessionSet) as PdfCosArray;
                }
            }

            // Example: a node whose count value is 5 with two kids goes to the recursive branch,
            // while a node whose count value is 3 with three kids treats each kid as a leaf.
            int num = wrapper.ExtractToolbox(BookmarkList.ProcessBookmark(14248), 0);
            if (kidsArray != null)
            {
                int index;
                if (kidsArray.Length != num)
                {
                    // Only indirect kids are resolved and descended into here; a kid that is
                    // already a direct dictionary is left alone in this branch.
                    for (index = 0; index < kidsArray.Length; index++)
                    {
                        PdfCosIndirectReference reference = kidsArray[index] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            PdfCosDictionary dictionary2 = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionary;
                            if (dictionary2 != null)
                            {
                                kidsArray[index] = dictionary2;
                                dictionary2[PdfNames.Parent] = wrapper;
                                this.CloseServer(dictionary2);
                            }
                        }
                    }

                    // Clearing SplitQueue on the array and node after the rewrite; GenerateWindow
                    // uses the same flag to mark a replaced leaf.
                    kidsArray.SplitQueue = false;
                }
                else
                {
                    // In this branch a kid that is still an indirect reference is skipped and no
                    // recursion happens.
                    for (index = 0; index < kidsArray.Length; index++)
                    {
                        PdfCosDictionary dictionary3 = kidsArray[index] as PdfCosDictionary;
                        if (dictionary3 != null)
                        {
                            dictionary3[PdfNames.Parent] = wrapper;
                            PdfCosDictionaryContainer dictionary4 = dictionary3 as PdfCosDictionaryContainer;
                            if (dictionary4 == null)
                            {
                                // A leaf that is a plain dictionary is wrapped so the list always
                                // holds containers.
                                dictionary4 = new PdfCosDictionaryContainer(dictionary3);
                            }

                            this.sessionHandle.Add(dictionary4);
                        }
                    }
                }
            }

            wrapper.HidePath(BookmarkList.ProcessBookmark(486126));
            wrapper.SplitQueue = false;
        }

        /// <summary>
        /// Recursively resolves the page tree below a node, removing kids that cannot be resolved
        /// and lowering Count along the whole ancestor chain for each one removed. Each leaf is
        /// appended to sessionHandle and its original object number to propStoreInitialized, in the
        /// tree's left-to-right order.
        /// </summary>
        internal void GenerateWindow(PdfCosDictionary wrapper)
        {
            // Same cycle guard as CloseServer: a node carrying the marker is already on the
            // current path.
            if (wrapper[BookmarkList.ProcessBookmark(486126)] != null)
            {
                return;
            }

            bool flag = false;

            wrapper[BookmarkList.ProcessBookmark(486126)] = PdfCosNull.SelectPage;
            PdfCosArray kidsArray = wrapper[PdfNames.Kids] as PdfCosArray;
            if (kidsArray == null)
            {
                PdfCosIndirectReference reference = wrapper[PdfNames.Kids] as PdfCosIndirectReference;
                if (reference != null)
                {
                    kidsArray = this.DeleteMethod(reference, this.sessionSet) as PdfCosArray;
                }
            }

            // An indirect Parent is replaced by the resolved object so the ancestor walk below can
            // follow direct links.
            PdfCosIndirectReference parentReference = wrapper[PdfNames.Parent] as PdfCosIndirectReference;
            if (parentReference != null)
            {
                wrapper[PdfNames.Parent] = DeleteMethod(parentReference, this.sessionSet);
            }

            if (kidsArray != null)
            {
                int i = 0;
                // A while loop is used because removing an unresolvable kid shifts the array left;
                // i-- followed by the i++ below revisits the same index. For kids [A, X, C] with X
                // unresolvable, X is removed at i = 1 and C is then visited at i = 1.
                while (i < kidsArray.Length)
                {
                    var dictionary = kidsArray[i] as PdfCosDictionary;
                    if (dictionary == null)
                    {
                        PdfCosIndirectReference reference = kidsArray[i] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            dictionary = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionary;
                        }
                    }

                    if (dictionary != null)
                    {
                        kidsArray[i] = dictionary;
                        this.GenerateWindow(dictionary);
                    }
                    else
                    {
                        kidsArray.RemoveAt(i);
                        i--;
                        PdfCosDictionary parent = wrapper;
                        PdfCosDictionary next = wrapper;
                        while (parent != null)
                        {
                            // Each ancestor with a nonzero Count is decreased by one, so totals
                            // still match the pages that remain; a Count of 0 is left as is.
                            int count = parent.ExtractToolbox(PdfNames.Count, 0);
                            if (count != 0)
                            {
                                count--;
                                parent[PdfNames.Count] = new PdfCosNumber(count);
                            }

                            // Climbs through Parent, resolving indirect links, until an ancestor
                            // has no parent.
                            next = parent[PdfNames.Parent] as PdfCosDictionary;
                            if (next == null)
                            {
                                PdfCosIndirectReference reference = parent[PdfNames.Parent] as PdfCosIndirectReference;
                                if (reference != null)
                                {
                                    next = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionary;
                                }
                            }

                            parent = next;
                        }
                    }

                    i++;
                }

                kidsArray.SplitQueue = false;
            }
            else
            {
                // No Kids means this node is a leaf page.
                PdfCosDictionaryContainer dictionary = wrapper as PdfCosDictionaryContainer;
                if (dictionary == null)
                {
                    // A plain dictionary leaf is wrapped, and the wrapper is swapped into the
                    // parent's Kids at the same position so the tree and the leaf list share one
                    // object.
                    dictionary = new PdfCosDictionaryContainer(wrapper);
                    PdfCosDictionaryContainer parent = dictionary[PdfNames.Parent] as PdfCosDictionaryContainer;
                    if (parent != null)
                    {
                        PdfCosArray kids = parent[PdfNames.Kids] as PdfCosArray;
                        if (kids != null)
                        {
                            int index = kids.IndexOf(wrapper);
                            if (index != -1)
                            {
                                kids[index] = dictionary;
                                // The wrapper carries the marker copied from the node, so it is
                                // removed from the wrapper as well.
                                dictionary.HidePath(BookmarkList.ProcessBookmark(486126));
                                flag = true;
                            }
                        }
                    }
                }

                this.sessionHandle.Add(dictionary);

                if (dictionary != null)
                {
                    this.propStoreInitialized.Add(dictionary.OriginalObjectNumber);
                }
            }

            wrapper.HidePath(BookmarkList.ProcessBookmark(486126));
            // SplitQueue is left true only on a leaf that was wrapped and swapped into its parent;
            // every other node ends with false.
            wrapper.SplitQueue = flag;
        }

        /// <summary>
        /// Appends the leaves of the whole page tree to sessionHandle and propStoreInitialized,
        /// starting at the catalog's Pages node. The lists are not cleared first.
        /// </summary>
        internal void SelectReference()
        {
            PdfCosDictionary pageTreeNode = this.lineInitialized[PdfNames.Pages] as PdfCosDictionary;
            this.SelectReference(pageTreeNode);
        }

        /// <summary>
        /// Resolves the kids of the given node and hands each one to GenerateWindow, which does the
        /// recursive work. When the node itself has no Kids, only its original object number is
        /// recorded.
        /// </summary>
        private void SelectReference(PdfCosDictionary wrapper)
        {
            if (wrapper[BookmarkList.ProcessBookmark(486126)] != null)
            {
                return;
            }

            wrapper[BookmarkList.ProcessBookmark(486126)] = PdfCosNull.SelectPage;
            PdfCosArray kidsArray = wrapper[PdfNames.Kids] as PdfCosArray;
            if (kidsArray == null)
            {
                PdfCosIndirectReference reference = wrapper[PdfNames.Kids] as PdfCosIndirectReference;
                if (reference != null)
                {
                    kidsArray = this.DeleteMethod(reference, this.sessionSet) as PdfCosArray;
                }
            }

            if (kidsArray != null)
            {
                for (int i = 0; i < kidsArray.Length; i++)
                {
                    var dictionary = kidsArray[i] as PdfCosDictionary;
                    if (dictionary == null)
                    {
                        PdfCosIndirectReference reference = kidsArray[i] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            dictionary = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionary;
                        }
                    }
                    if (dictionary != null)
                    {
                        kidsArray[i] = dictionary;
                        // GenerateWindow checks the marker, so a kid already being visited is not
                        // walked twice.
                        this.GenerateWindow(dictionary);
                    }
                }

                kidsArray.SplitQueue = false;
            }
            else
            {
                // The node is cast to a container here, so a leaf root must already be a
                // PdfCosDictionaryContainer.
                propStoreInitialized.Add((wrapper as PdfCosDictionaryContainer).OriginalObjectNumber);
            }

            wrapper.HidePath(BookmarkList.ProcessBookmark(486126));
            wrapper.SplitQueue = false;
        }

        /// <summary>
        /// Loads every cross-reference entry not loaded yet: 'n' objects are parsed at their
        /// offsets, 'o' entries are filled by unpacking their object stream, and 'f' entries become
        /// the shared null object. Stream data is read as well whenever the stream's Length is an
        /// indirect reference.
        /// </summary>
        internal void DeployPackage()
        {
            for (int i = 0; i < lineCollection.Length; i++)
            {
                if (lineCollection[i] != null)
                {
                    if (lineCollection[i].ReferencedObject == null)
                    {
                        switch (lineCollection[i].Type)
                        {
                            case 'n':
                                {
                                    wrapper.Seek(lineCollection[i].Offset, SeekOrigin.Begin);
                                    // The parser reads the object at the seeked offset using the
                                    // shared scratch buffer; reload is true and no name is passed.
                                    lineCollection[i].ReferencedObject = pathEnabled.SplitIcon(addressCache, true, "");
                                    var dictionary = lineCollection[i].ReferencedObject as PdfCosStream;
                                    if (dictionary == null)
                                    {
                                        break;
                                    }

                                    // Nothing to do when the stream has no data offset or its data
                                    // is already loaded.
                                    if (dictionary.ExtractStream <= 0L || dictionary.InternalStream != null)
                                    {
                                        break;
                                    }

                                    // A direct Length was already used when the object was parsed;
                                    // only an indirect one needs a second resolution here.
                                    var reference = dictionary[PdfNames.Length] as PdfCosIndirectReference;
                                    if (reference == null)
                                    {
                                        break;
                                    }

                                    var number = this.DeleteMethod(reference, this.sessionSet) as PdfCosNumber;
                                    if (number == null)
                                    {
                                        // When the length object cannot be resolved, the size is
                                        // derived from Width × Height × 3 taken from the stream
                                        // dictionary, with 0 for a missing key; for example 100 ×
                                        // 50 gives 15000 bytes, and a stream without these keys
                                        // gets length 0.
                                        int num2 = dictionary.ExtractToolbox(PdfNames.Width, 0);
                                        int num3 = dictionary.ExtractToolbox(PdfNames.Height, 0);
                                        number = new PdfCosNumber(num2 * num3 * 3);
                                    }

                                    if (number == null)
                                    {
                                        break;
                                    }

                                    // The data is read from the stream's data offset and decrypted
                                    // with the object's number and generation.
                                    wrapper.Seek(dictionary.ExtractStream, SeekOrigin.Begin);
                                    int count = (int)number.Value;
                                    dictionary.InternalStream = this.pathEnabled.ResolveAction(count, (int)dictionary.DetachStub, (int)dictionary.SequenceNumber, this.sessionSet, this.addressCache);
                                    break;
                                }

                            case 'o':
                                {
                                    // For an 'o' entry the offset field holds the object number of
                                    // the containing object stream, resolved with generation 0.
                                    var streamReference = new PdfCosIndirectReference((int)(lineCollection[i].Offset), 0);
                                    var stream = this.DeleteMethod(streamReference, this.sessionSet) as PdfCosStream;
                                    if (stream == null)
                                    {
                                        break;
                                    }

                                    // Unpacks the object stream; CleanDialog stores into entry i
                                    // only objects whose entry points back at this container.
                                    this.CleanDialog(stream, i);
                                    break;
                                }

                            case 'f':
                                lineCollection[i].ReferencedObject = PdfCosNull.SelectPage;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads every unloaded entry like DeployPackage, but collects 'n' streams whose data is
        /// missing or empty and recovers their lengths afterwards with HideDockingPane. It is
        /// intended for damaged files where lengths cannot be trusted.
        /// </summary>
        internal void CheckToolbar()
        {
            // Keyed by cross-reference index, because HideDockingPane looks up each entry's offset
            // through that index.
            Dictionary<int, PdfCosStream> _dictionaries_without_length = new Dictionary<int, PdfCosStream>();

            for (int index = 0; index < lineCollection.Length; ++index)
            {
                if (lineCollection[index] != null)
                {
                    if (lineCollection[index].ReferencedObject == null)
                    {
                        switch (lineCollection[index].Type)
                        {
                            case 'n':
                                {
                                    wrapper.Seek(lineCollection[index].Offset, SeekOrigin.Begin);
                                    lineCollection[index].ReferencedObject = pathEnabled.SplitIcon(addressCache, true, "");
                                    var attribute = lineCollection[index].ReferencedObject as PdfCosStream;
                                    if (attribute == null || attribute.ExtractStream <= 0L)
                                    {
                                        break;
                                    }

                                    // Streams that already have non-empty data are final; an empty
                                    // one is queued like a missing one.
                                    if (attribute.InternalStream != null)
                                    {
                                        if (attribute.InternalStream.Length != 0)
                                        {
                                            break;
                                        }
                                    }
                                    _dictionaries_without_length[index] = attribute;
                                    break;
                                }

                            case 'o':
                                {
                                    var attribute = new PdfCosIndirectReference((int)(lineCollection[index].Offset), 0);
                                    var attribute2 = this.DeleteMethod(attribute, this.sessionSet) as PdfCosStream;
                                    if (attribute2 == null)
                                    {
                                        break;
                                    }

                                    // An object stream's data must be present before it can be
                                    // unpacked; the indirect Length is resolved here if needed.
                                    if (attribute2.InternalStream == null)
                                    {
                                        var attribute3 = attribute2[PdfNames.Length] as PdfCosIndirectReference;
                                        if (attribute3 != null)
                                        {
                                            var attribute4 = this.DeleteMethod(attribute3, this.sessionSet) as PdfCosNumber;
                                            if (attribute4 != null)
                                            {
                                                wrapper.Seek(attribute2.ExtractStream, SeekOrigin.Begin);
                                                int count = (int)attribute4.Value;
                                                attribute2.InternalStream = this.pathEnabled.ResolveAction(count, (int)attribute2.DetachStub, (int)attribute2.SequenceNumber, this.sessionSet, this.addressCache);
                                                // Having loaded this object stream's data, any
                                                // pending copy of it queued under its own number is
                                                // dropped so HideDockingPane does not read it again.
                                                _dictionaries_without_length.Remove((int)attribute2.OriginalObjectNumber);
                                            }
                                        }
                                    }

                                    // Without data the container cannot be unpacked, so its member
                                    // objects stay unloaded.
                                    if (attribute2.InternalStream == null)
                                    {
                                        break;
                                    }

                                    this.CleanDialog(attribute2, index);
                                    break;
                                }

                            case 'f':
                                lineCollection[index].ReferencedObject = PdfCosNull.SelectPage;
                                break;
                        }
                    }
                }
            }

            if (_dictionaries_without_length.Count > 0)
            {
                this.HideDockingPane(_dictionaries_without_length);
            }
        }

        /// <summary>
        /// Recovers stream data whose length is unknown or unreliable by measuring from the data
        /// start to the next object offset in the file. Each stream's resulting data is either read
        /// as is, trimmed after a nine-byte pattern that is searched from the end, or set to empty.
        /// </summary>
        private void HideDockingPane(Dictionary<int, PdfCosStream> wrapper)
        {
            // Offsets of all entries sorted ascending; the next larger offset after an object
            // bounds how far its data can reach.
            long[] object_offsets = this.BuildNetwork();
            foreach (KeyValuePair<int, PdfCosStream> pair in wrapper)
            {
                var item = pair.Value;
                // This value is compared below with the name from
                // BookmarkList.ProcessBookmark(12840) to choose whether trimming applies.
                string keyValueAsName = item.SortActivator(BookmarkList.ProcessBookmark(439), null);
                PdfCosNumber count = null;
                var reference = item[PdfNames.Length] as PdfCosIndirectReference;
                if (reference != null)
                {
                    count = this.DeleteMethod(reference, this.sessionSet) as PdfCosNumber;
                }
                else
                {
                    count = item[PdfNames.Length] as PdfCosNumber;
                }

                // A missing or unresolvable length counts as 0 so the measured size is used.
                if (count == null)
                {
                    count = new PdfCosNumber(0.0);
                }

                bool flag = false;
                this.wrapper.Seek(item.ExtractStream, SeekOrigin.Begin);
                int num = (int)count.Value;
                int num2 = 0;
                long currentOffset = lineCollection[pair.Key].Offset;
                int index = Array.IndexOf<long>(object_offsets, currentOffset);
                if (index != -1)
                {
                    // Several entries can share one offset, so all equal offsets are skipped
                    // before taking the next boundary.
                    while ((index < object_offsets.Length) && (object_offsets[index] == currentOffset))
                    {
                        index++;
                    }

                    // The last object in the file is bounded by the total length of the parser's
                    // stream instead.
                    if (index == object_offsets.Length)
                    {
                        num2 = (int)(this.pathEnabled.PublishTeltanex.Length - item.ExtractStream);
                    }
                    else
                    {
                        num2 = (int)(object_offsets[index] - item.ExtractStream);
                    }

                    // A declared length of 0 is replaced by the measured distance, and flag marks
                    // that the measurement is being used.
                    if (num == 0)
                    {
                        num = num2;
                        flag = true;
                    }
                }

                bool flag2 = (keyValueAsName != BookmarkList.ProcessBookmark(12840)) & flag;
                if (num > 0)
                {
                    // The length of the string from BookmarkList.ProcessBookmark(486143) is
                    // subtracted from the gap before comparing.
                    num2 -= BookmarkList.ProcessBookmark(486143).Length;
                    // Example: data at 1000, next object at 1200 and a declared length of 100 give
                    // num2 = 200 − k, with k the subtracted length; when that is more than 108,
                    // the declared length is distrusted and the measured gap is used with
                    // trimming.
                    if (num2 > (num + 8))
                    {
                        flag2 = true;
                        num = num2;
                    }

                    if (num2 != 0)
                    {
                        if (flag2)
                        {
                            // The raw bytes are read with a new BookmarkAttribute handler so the
                            // trimming search sees undecrypted bytes; decryption, if any, is
                            // applied afterwards.
                            item.InternalStream = this.pathEnabled.ResolveAction(num, (int)item.DetachStub, (int)item.SequenceNumber, new BookmarkAttribute(), this.addressCache);
                            byte[] buffer = new byte[] { 0x65, 110, 100, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6d };
                            byte[] buffer2 = new byte[buffer.Length];
                            if (item.InternalStream.Length > buffer.Length)
                            {
                                long num3;
                                // Searches backward from the last possible start down to position
                                // 1 for the nine-byte pattern; position 0 is never tested.
                                for (num3 = item.InternalStream.Length - buffer.Length; num3 > 0L; num3--)
                                {
                                    item.InternalStream.Position = num3;
                                    item.InternalStream.Read(buffer2, 0, buffer2.Length);
                                    if (BuilderToken.SplitImage(buffer, 0, buffer2, 0, buffer.Length))
                                    {
                                        break;
                                    }
                                }

                                // Example: for 50 bytes with the pattern starting at 40, the data
                                // is cut to 40 bytes. When the pattern is not found, data of at
                                // most 21 bytes is emptied and longer data is kept whole.
                                if (num3 > 0L)
                                {
                                    item.InternalStream.SetLength(num3);
                                }
                                else if (item.InternalStream.Length <= 0x15L)
                                {
                                    item.InternalStream.SetLength(0L);
                                }
                            }
                            else
                            {
                                item.InternalStream.SetLength(0L);
                            }

                            // Decryption is skipped for empty data and when the session handler is
                            // a BookmarkAttribute.
                            if ((item.InternalStream.Length > 0L) && !(this.sessionSet is BookmarkAttribute))
                            {
                                item.InternalStream = this.sessionSet.GenerateWindow(item.InternalStream, (int)item.DetachStub, (int)item.SequenceNumber) as PdfStream;
                            }
                        }
                        else
                        {
                            // With a trusted length the bytes are read directly through the
                            // session handler.
                            item.InternalStream = this.pathEnabled.ResolveAction(num, (int)item.DetachStub, (int)item.SequenceNumber, this.sessionSet, this.addressCache);
                        }
                    }
                    else
                    {
                        // A measured gap of exactly 0 and a length of 0 or less both give an empty
                        // stream rather than leaving the data null.
                        item.InternalStream = new PdfBlockStream();
                    }
                }
                else
                {
                    item.InternalStream = new PdfBlockStream();
                }
            }
        }

        /// <summary>
        /// Copies every entry's offset and sorts them; empty slots count as 0, so they gather at
        /// the start and never come after a real offset.
        /// </summary>
        private long[] BuildNetwork()
        {
            long[] array = new long[lineCollection.Length];
            for (int i = 0; i < lineCollection.Length; i++)
            {
                if (lineCollection[i] != null)
                {
                    array[i] = lineCollection[i].Offset;
                }
            }

            Array.Sort(array);
            return array;
        }

        /// <summary>
        /// Looks up the named entry in the catalog and, if it is absent there, in the catalog's
        /// Names dictionary, then resolves it and writes it back into whichever dictionary held it.
        /// Dictionaries and arrays found this way are resolved deeply.
        /// </summary>
        internal void CopyConfig(String wrapper)
        {
            PdfCosDictionary dictionary = lineInitialized;
            PdfCosObject obj2 = dictionary[wrapper];
            if (obj2 == null)
            {
                PdfCosDictionary dictionary2 = dictionary[PdfNames.Names] as PdfCosDictionary;
                if (dictionary2 == null)
                {
                    PdfCosIndirectReference reference = lineInitialized[PdfNames.Names] as PdfCosIndirectReference;
                    if (reference != null)
                    {
                        dictionary2 = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionary;
                        if (dictionary2 != null)
                        {
                            // The resolved Names dictionary is cached in the catalog so later name
                            // lookups skip the reference.
                            lineInitialized[PdfNames.Names] = dictionary2;
                        }
                    }
                }

                if (dictionary2 != null)
                {
                    dictionary = dictionary2;
                    obj2 = dictionary[wrapper];
                }
            }

            if (obj2 != null)
            {
                if (obj2.Type == PdfCosObjectType.IndirectReference)
                {
                    obj2 = this.DeleteMethod(obj2 as PdfCosIndirectReference, this.sessionSet);
                }
            }

            if (obj2 != null)
            {
                dictionary[wrapper] = obj2;
                // Only containers, dictionaries and arrays can hold nested references; scalar
                // values need no walk.
                if (((obj2.Type == PdfCosObjectType.Cos) || (obj2.Type == PdfCosObjectType.Dictionary)) || (obj2.Type == PdfCosObjectType.Array))
                {
                    this.FormatConnection(obj2, false, true);
                }
            }
        }

        /// <summary>
        /// Links the page tree to its parents with CloseServer, then resolves the outline
        /// dictionary and every reference under it. It returns null when the catalog has no
        /// outline; the resolved outline is not stored back into the catalog.
        /// </summary>
        internal PdfCosDictionary CheckNetwork()
        {
            this.CloseServer(this.lineInitialized[PdfNames.Pages] as PdfCosDictionary);
            PdfCosDictionary dictionary = this.lineInitialized[PdfNames.Outlines] as PdfCosDictionary;
            if (dictionary == null)
            {
                PdfCosIndirectReference reference = this.lineInitialized[PdfNames.Outlines] as PdfCosIndirectReference;
                if (reference != null)
                {
                    dictionary = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionary;
                }
            }

            if (dictionary != null)
            {
                // resetNumbers is true, so each Cos container met in the outline gets its object
                // number cleared and is flagged through SplitQueue.
                this.FormatConnection(dictionary, true, true);
            }

            return dictionary;
        }

        /// <summary>
        /// Resolves the Names dictionary and its JavaScript tree, writes both back and
        /// deep-resolves the tree with object numbers reset.
        /// </summary>
        internal void DisconnectStub()
        {
            PdfCosDictionary dictionary = this.lineInitialized[PdfNames.Names] as PdfCosDictionary;
            if (dictionary == null)
            {
                PdfCosIndirectReference reference = this.lineInitialized[PdfNames.Names] as PdfCosIndirectReference;
                if (reference != null)
                {
                    dictionary = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionary;
                    if (dictionary != null)
                    {
                        this.lineInitialized[PdfNames.Names] = dictionary;
                    }
                }
            }

            if (dictionary != null)
            {
                PdfCosDictionary dictionary2 = dictionary[PdfNames.JavaScript] as PdfCosDictionary;
                if (dictionary2 == null)
                {
                    PdfCosIndirectReference reference = dictionary[PdfNames.JavaScript] as PdfCosIndirectReference;
                    if (reference != null)
                    {
                        dictionary2 = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionary;
                    }
                }

                if (dictionary2 != null)
                {
                    dictionary[PdfNames.JavaScript] = dictionary2;
                    this.FormatConnection(dictionary2, true, true);
                }
            }
        }

        /// <summary>
        /// Same as DisconnectStub for the EmbeddedFiles tree; the argument is passed as the reload
        /// flag, so false keeps already-cached streams instead of parsing them again.
        /// </summary>
        internal void ProcessOutline(bool wrapper)
        {
            PdfCosDictionary dictionary = this.lineInitialized[PdfNames.Names] as PdfCosDictionary;
            if (dictionary == null)
            {
                PdfCosIndirectReference reference = this.lineInitialized[PdfNames.Names] as PdfCosIndirectReference;
                if (reference != null)
                {
                    dictionary = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionary;
                    if (dictionary != null)
                    {
                        this.lineInitialized[PdfNames.Names] = dictionary;
                    }
                }
            }

            if (dictionary != null)
            {
                PdfCosDictionary dictionary2 = dictionary[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if (dictionary2 == null)
                {
                    PdfCosIndirectReference reference = dictionary[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
                    if (reference != null)
                    {
                        dictionary2 = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionary;
                    }
                }

                if (dictionary2 != null)
                {
                    dictionary[PdfNames.EmbeddedFiles] = dictionary2;
                    this.FormatConnection(dictionary2, true, wrapper);
                }
            }
        }

        /// <summary>
        /// Same as DisconnectStub for the Dests tree under Names.
        /// </summary>
        internal void FindIcon()
        {
            PdfCosDictionary dictionary = this.lineInitialized[PdfNames.Names] as PdfCosDictionary;
            if (dictionary == null)
            {
                PdfCosIndirectReference reference = this.lineInitialized[PdfNames.Names] as PdfCosIndirectReference;
                if (reference != null)
                {
                    dictionary = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionary;
                    if (dictionary != null)
                    {
                        this.lineInitialized[PdfNames.Names] = dictionary;
                    }
                }
            }

            if (dictionary != null)
            {
                PdfCosDictionary dictionary2 = dictionary[PdfNames.Dests] as PdfCosDictionary;
                if (dictionary2 == null)
                {
                    PdfCosIndirectReference reference = dictionary[PdfNames.Dests] as PdfCosIndirectReference;
                    if (reference != null)
                    {
                        dictionary2 = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionary;
                    }
                }

                if (dictionary2 != null)
                {
                    dictionary[PdfNames.Dests] = dictionary2;
                    this.FormatConnection(dictionary2, true, true);
                }
            }
        }

        /// <summary>
        /// Returns the page at the given index with its direct entries resolved: annotations deeply
        /// when pathEnabled is set, Contents normalised when sessionSet is set, and resources one
        /// level deep. Keys is an array snapshot, so values can be replaced while it is being
        /// iterated.
        /// </summary>
        internal MivaFen.Core.Cos.PdfCosDictionary ExitVector(int wrapper, bool pathEnabled, bool sessionSet)
        {
            if ((wrapper < 0) || (wrapper >= dataCache))
            {
                throw new ArgumentOutOfRangeException(BookmarkList.ProcessBookmark(486180));
            }

            PdfCosDictionary dictionary = SortActivator(wrapper);
            foreach (String str in dictionary.Keys)
            {
                if (str == BookmarkList.ProcessBookmark(16713))
                {
                    if (pathEnabled)
                    {
                        this.FormatConnection(dictionary[PdfNames.Annots], false, true);
                    }
                }
                else if (str == BookmarkList.ProcessBookmark(451928))
                {
                    if (sessionSet)
                    {
                        // An indirect Contents is resolved to see whether it is a single stream or
                        // an array. A single stream is kept as a reference wrapped in a new
                        // one-element array; an array replaces the reference. Either way the
                        // cached entry is cleared so the next resolution parses it again.
                        PdfCosObject contents = dictionary[PdfNames.Contents];
                        if (contents.Type == PdfCosObjectType.IndirectReference)
                        {
                            PdfCosIndirectReference reference = contents as PdfCosIndirectReference;
                            long objectNumber = reference.ObjectNumber;
                            contents = this.DeleteMethod(reference, this.sessionSet);
                            if (contents.Type == PdfCosObjectType.Cos)
                            {
                                lineCollection[objectNumber].ReferencedObject = null;
                                PdfCosArray array = new PdfCosArray();
                                array.Add(reference);
                                dictionary[PdfNames.Contents] = array;
                            }
                            else if (contents.Type == PdfCosObjectType.Array)
                            {
                                lineCollection[objectNumber].ReferencedObject = null;
                                dictionary[PdfNames.Contents] = contents;
                            }
                        }
                    }
                }
                else if (str == BookmarkList.ProcessBookmark(455852))
                {
                    // Resources may be inline or a reference; after resolution its Font, XObject,
                    // ColorSpace, Pattern, Shading and Properties entries are resolved one level.
                    PdfCosObject resourcesObject = dictionary[PdfNames.Resources];
                    if (resourcesObject.Type == PdfCosObjectType.IndirectReference)
                    {
                        resourcesObject = this.DeleteMethod(resourcesObject as PdfCosIndirectReference, this.sessionSet);
                    }

                    if (resourcesObject != null)
                    {
                        dictionary[PdfNames.Resources] = resourcesObject;
                        // A resources object that is not a dictionary makes this cast null.
                        PdfCosDictionary dictionary3 = resourcesObject as PdfCosDictionary;

                        var reference2 = dictionary3[PdfNames.Font] as PdfCosIndirectReference;
                        if (reference2 != null)
                        {
                            dictionary3[PdfNames.Font] = this.DeleteMethod(reference2, this.sessionSet);
                        }

                        var reference3 = dictionary3[PdfNames.XObject] as PdfCosIndirectReference;
                        if (reference3 != null)
                        {
                            dictionary3[PdfNames.XObject] = this.DeleteMethod(reference3, this.sessionSet);
                        }

                        var reference4 = dictionary3[PdfNames.ColorSpace] as PdfCosIndirectReference;
                        if (reference4 != null)
                        {
                            dictionary3[PdfNames.ColorSpace] = this.DeleteMethod(reference4, this.sessionSet);
                        }

                        var reference5 = dictionary3[PdfNames.Pattern] as PdfCosIndirectReference;
                        if (reference5 != null)
                        {
                            dictionary3[PdfNames.Pattern] = this.DeleteMethod(reference5, this.sessionSet);
                        }

                        var reference6 = dictionary3[PdfNames.Shading] as PdfCosIndirectReference;
                        if (reference6 != null)
                        {
                            dictionary3[PdfNames.Shading] = this.DeleteMethod(reference6, this.sessionSet);
                        }

                        var reference7 = dictionary3[PdfNames.Properties] as PdfCosIndirectReference;
                        if (reference7 != null)
                        {
                            dictionary3[PdfNames.Properties] = this.DeleteMethod(reference7, this.sessionSet);
                        }

                        dictionary3.SplitQueue = false;
                    }
                }
                else
                {
                    // Every other key has an indirect value resolved one level only, with no deep
                    // walk.
                    PdfCosObject obj2 = dictionary[str];
                    if (obj2.Type == PdfCosObjectType.IndirectReference)
                    {
                        obj2 = this.DeleteMethod(obj2 as PdfCosIndirectReference, this.sessionSet);
                        dictionary[str] = obj2;
                    }
                }
            }

            dictionary.SplitQueue = false;
            return dictionary;
        }

        /// <summary>
        /// Builds the page dictionaries for the given page indexes with inherited resources, boxes
        /// and rotation filled in. When pathEnabled is set each page is also rebuilt by
        /// MenuScope.RebuildXmlFile and deeply resolved. With pathEnabled set and sessionSet clear,
        /// the work runs on new entries built from the current ones, and the original array is put
        /// back at the end.
        /// </summary>
        internal PdfCosDictionary[] HideAssembly(int[] wrapper, bool pathEnabled, bool sessionSet)
        {
            PdfXrefEntry[] m_lineCollection = this.lineCollection;
            if (pathEnabled)
            {
                if (!sessionSet)
                {
                    // Each non-null entry gets a new PdfXrefEntry built from it; objects cached
                    // while the page is built are stored on these new entries.
                    PdfXrefEntry[] _cloned_line_collection = new PdfXrefEntry[this.lineCollection.Length];
                    for (int i = 0; i < _cloned_line_collection.Length; ++i)
                    {
                        if (this.lineCollection[i] != null)
                        {
                            _cloned_line_collection[i] = new PdfXrefEntry(this.lineCollection[i]);
                        }
                    }

                    this.lineCollection = _cloned_line_collection;
                }
            }

            PdfCosDictionary[] dictionaryArray = new PdfCosDictionary[wrapper.Length];
            for (int index = 0; index < wrapper.Length; index++)
            {
                PdfCosDictionary item = null;
                // Leaves already collected by a tree walk are reused by index; indexes past the
                // list fall back to a tree lookup.
                if (wrapper[index] < this.sessionHandle.Count)
                {
                    item = this.sessionHandle[wrapper[index]];
                }

                if (item == null)
                {
                    item = SortActivator(wrapper[index]);
                }

                // Resource inheritance must be settled before the page is rebuilt, so the rebuilt
                // copy carries the merged resources.
                UncheckPage(item);
                if (pathEnabled)
                {
                    long originalNumber = (item as PdfCosDictionaryContainer).OriginalObjectNumber;
                    // The rebuild can lose the original object number, so it is saved beforehand
                    // and put back on the result.
                    item = MenuScope.RebuildXmlFile(item);
                    (item as PdfCosDictionaryContainer).OriginalObjectNumber = originalNumber;
                    FormatConnection(item, true, true);
                    var array = item[PdfNames.Annots] as PdfCosArray;
                    if (array != null)
                    {
                        // The annotation list is copied into a new array so the returned page does
                        // not share the array instance with the source page.
                        var array2 = new PdfCosArray();
                        for (int num3 = 0; num3 < array.Length; num3++)
                        {
                            array2.Add(array[num3]);
                        }

                        item[PdfNames.Annots] = array2;
                    }
                }

                // Inheritable attributes are copied from the nearest ancestor that has them, for
                // every box kind and for Rotate.
                this.RebuildBitmap(item, PdfNames.MediaBox);
                this.RebuildBitmap(item, PdfNames.CropBox);
                this.RebuildBitmap(item, PdfNames.TrimBox);
                this.RebuildBitmap(item, PdfNames.BleedBox);
                this.RebuildBitmap(item, PdfNames.ArtBox);
                this.CopyTeltanex(item);
                dictionaryArray[index] = item;
            }

            // Puts the original entries back, so objects cached while building these pages stay on
            // the new entries alone.
            this.lineCollection = m_lineCollection;
            return dictionaryArray;
        }

        /// <summary>
        /// Copies an inheritable box array from the nearest ancestor when the page lacks that key.
        /// The first loop runs when Parent is an indirect reference and only consults objects
        /// already cached in the table; the second runs when Parent is a direct dictionary and
        /// resolves box references on demand. Exactly one of the two walks does any work for a
        /// given page.
        /// </summary>
        private void RebuildBitmap(PdfCosDictionary wrapper, PdfCosName pathEnabled)
        {
            if (wrapper[pathEnabled] == null)
            {
                PdfCosArray array = null;
                if (wrapper[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference parentReference = wrapper[PdfNames.Parent] as PdfCosIndirectReference;
                    while (parentReference != null)
                    {
                        // An ancestor that is not loaded yet stops this walk, because the loop
                        // does not resolve it.
                        PdfXrefEntry entry = this.DetachPlugin[parentReference.ObjectNumber];
                        if (entry == null)
                        {
                            break;
                        }

                        var dictionary = entry.ReferencedObject as PdfCosDictionary;
                        if (dictionary == null)
                        {
                            break;
                        }

                        array = dictionary[pathEnabled] as PdfCosArray;
                        if (array != null)
                        {
                            break;
                        }

                        parentReference = dictionary[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    // The visited set stops the walk if the Parent links form a cycle.
                    HashSet<PdfCosDictionary> parents = new HashSet<PdfCosDictionary>();
                    var parent = wrapper[PdfNames.Parent] as PdfCosDictionary;
                    while (parent != null)
                    {
                        if (parents.Contains(parent))
                        {
                            break;
                        }

                        parents.Add(parent);
                        array = parent[pathEnabled] as PdfCosArray;
                        if (array == null)
                        {
                            PdfCosIndirectReference reference = parent[pathEnabled] as PdfCosIndirectReference;
                            if (reference != null)
                            {
                                PdfXrefEntry entry = this.DetachPlugin[reference.ObjectNumber];
                                if (entry == null)
                                {
                                    break;
                                }

                                if (entry.ReferencedObject == null)
                                {
                                    // An indirect box is resolved through the entry's cache so
                                    // other pages with the same parent reuse it.
                                    entry.ReferencedObject = this.DeleteMethod(reference, this.sessionSet) as PdfCosArray;
                                }

                                array = entry.ReferencedObject as PdfCosArray;
                            }
                        }

                        if (array != null)
                        {
                            break;
                        }

                        parent = parent[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (array != null)
                {
                    wrapper[pathEnabled] = array;
                }
            }
        }

        /// <summary>
        /// Same inheritance as RebuildBitmap for the Rotate number: indirect parents are read from
        /// the cache only, and direct parents are climbed with cycle protection while indirect
        /// Rotate values are resolved.
        /// </summary>
        private void CopyTeltanex(PdfCosDictionary wrapper)
        {
            if (wrapper[PdfNames.Rotate] == null)
            {
                PdfCosNumber number = null;
                if (wrapper[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference parentReference = wrapper[PdfNames.Parent] as PdfCosIndirectReference;
                    while (parentReference != null)
                    {
                        PdfXrefEntry entry = this.DetachPlugin[parentReference.ObjectNumber];
                        if (entry == null)
                        {
                            break;
                        }

                        var dictionary = entry.ReferencedObject as PdfCosDictionary;
                        if (dictionary == null)
                        {
                            break;
                        }

                        number = dictionary[PdfNames.Rotate] as PdfCosNumber;
                        if (number != null)
                        {
                            break;
                        }

                        parentReference = dictionary[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    HashSet<PdfCosDictionary> parents = new HashSet<PdfCosDictionary>();
                    var parent = wrapper[PdfNames.Parent] as PdfCosDictionary;
                    while (parent != null)
                    {
                        if (parents.Contains(parent))
                        {
                            break;
                        }

                        parents.Add(parent);
                        number = parent[PdfNames.Rotate] as PdfCosNumber;
                        if (number == null)
                        {
                            PdfCosIndirectReference reference = parent[PdfNames.Rotate] as PdfCosIndirectReference;
                            if (reference != null)
                            {
                                PdfXrefEntry entry = this.DetachPlugin[reference.ObjectNumber];
                                if (entry == null)
                                {
                                    break;
                                }

                                if (entry.ReferencedObject == null)
                                {
                                    entry.ReferencedObject = this.DeleteMethod(reference, this.sessionSet);
                                }

                                number = entry.ReferencedObject as PdfCosNumber;
                            }
                        }

                        if (number != null)
                        {
                            break;
                        }

                        parent = parent[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (number != null)
                {
                    wrapper[PdfNames.Rotate] = number;
                }
            }
        }

        /// <summary>
        /// Settles the page's Resources: finds the nearest ancestor's resources, resolves the
        /// page's own resources, resolves the sub-dictionaries of both, and merges them when both
        /// exist and differ. When the page has none of its own, the inherited dictionary is used.
        /// </summary>
        private void UncheckPage(PdfCosDictionary wrapper)
        {
            PdfCosDictionary dictionary = null;				// page resources dictionaries
            if (wrapper[PdfNames.Parent] != null)
            {
                PdfCosIndirectReference parentReference = wrapper[PdfNames.Parent] as PdfCosIndirectReference;
                while (parentReference != null)
                {
                    // Walks an indirect Parent chain through cached objects only; an unloaded
                    // ancestor ends the search.
                    PdfXrefEntry entry = this.DetachPlugin[parentReference.ObjectNumber];
                    if (entry == null)
                    {
                        break;
                    }

                    var dictionary2 = entry.ReferencedObject as PdfCosDictionary;
                    if (dictionary2 == null)
                    {
                        break;
                    }

                    dictionary = dictionary2[PdfNames.Resources] as PdfCosDictionary;
                    if (dictionary != null)
                    {
                        break;
                    }

                    parentReference = dictionary2[PdfNames.Parent] as PdfCosIndirectReference;
                }

                // For a direct Parent chain each ancestor is visited once, and indirect Resources
                // are resolved through the entry cache.
                HashSet<PdfCosDictionary> parents = new HashSet<PdfCosDictionary>();
                var parent = wrapper[PdfNames.Parent] as PdfCosDictionary;
                while (parent != null)
                {
                    if (parents.Contains(parent))
                    {
                        break;
                    }

                    parents.Add(parent);
                    dictionary = parent[PdfNames.Resources] as PdfCosDictionary;
                    if (dictionary == null)
                    {
                        PdfCosIndirectReference reference = parent[PdfNames.Resources] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            PdfXrefEntry entry = this.DetachPlugin[reference.ObjectNumber];
                            if (entry != null)
                            {
                                if (entry.ReferencedObject == null)
                                {
                                    entry.ReferencedObject = this.DeleteMethod(reference, this.sessionSet);
                                }

                                dictionary = entry.ReferencedObject as PdfCosDictionary;
                            }
                        }
                    }

                    if (dictionary != null)
                    {
                        break;
                    }

                    parent = parent[PdfNames.Parent] as PdfCosDictionary;
                }
            }

            PdfCosDictionary wrapper2 = wrapper[PdfNames.Resources] as PdfCosDictionary;
            if (wrapper2 == null)
            {
                PdfCosIndirectReference parentReference = wrapper[PdfNames.Resources] as PdfCosIndirectReference;
                if (parentReference != null)
                {
                    PdfXrefEntry entry = this.DetachPlugin[parentReference.ObjectNumber];
                    if (entry != null)
                    {
                        if (entry.ReferencedObject == null)
                        {
                            entry.ReferencedObject = this.DeleteMethod(parentReference, this.sessionSet);
                        }

                        wrapper2 = entry.ReferencedObject as PdfCosDictionary;
                        if (wrapper2 != null)
                        {
                            // Type is removed from the page's own resolved resources dictionary
                            // before the merge.
                            wrapper2[PdfNames.Type] = null;
                        }
                    }
                }
            }

            if (wrapper2 != null)
            {
                // Each resource category is resolved and flagged through RegisterTemplate, so a
                // later FormatConnection walk descends into it.
                this.AttachToolbox(PdfNames.Font, wrapper2);
                this.AttachToolbox(PdfNames.XObject, wrapper2);
                this.AttachToolbox(PdfNames.ExtGState, wrapper2);
                this.AttachToolbox(PdfNames.Shading, wrapper2);
                this.AttachToolbox(PdfNames.Pattern, wrapper2);
                this.AttachToolbox(PdfNames.Properties, wrapper2);
                this.AttachToolbox(PdfNames.ColorSpace, wrapper2);
            }

            if (dictionary != null)
            {
                this.AttachToolbox(PdfNames.Font, dictionary);
                this.AttachToolbox(PdfNames.XObject, dictionary);
                this.AttachToolbox(PdfNames.ExtGState, dictionary);
                this.AttachToolbox(PdfNames.Shading, dictionary);
                this.AttachToolbox(PdfNames.Pattern, dictionary);
                this.AttachToolbox(PdfNames.Properties, dictionary);
                this.AttachToolbox(PdfNames.ColorSpace, dictionary);
            }

            // The page's own entries and the inherited ones are combined by
            // ActivitySerializer.SearchToolbox. When the page has its own resources but no
            // ancestor has any, the else branch sets wrapper2 to null and the page's Resources
            // entry is left as it was.
            if ((wrapper2 != null) && (dictionary != null))
            {
                if (wrapper2 != dictionary)
                {
                    wrapper2 = ActivitySerializer.SearchToolbox(wrapper2, dictionary);
                }
            }
            else
            {
                wrapper2 = dictionary;
            }

            if (wrapper2 != null)
            {
                // A Cos container is replaced by a plain PdfCosDictionary built from its TestDrive
                // before being stored on the page.
                if (wrapper2.Type == PdfCosObjectType.Cos)
                {
                    wrapper2 = new PdfCosDictionary(wrapper2.TestDrive);
                }

                wrapper[PdfNames.Resources] = wrapper2;
            }
        }

        /// <summary>
        /// Resolves one named resource category through the cross-reference cache, marks a resolved
        /// dictionary with RegisterTemplate and stores it back. Nothing happens when the value is
        /// absent, is already direct, or has no table entry.
        /// </summary>
        private void AttachToolbox(PdfCosName wrapper, PdfCosDictionary pathEnabled)
        {
            var reference = pathEnabled[wrapper] as PdfCosIndirectReference;
            if (reference != null)
            {
                PdfXrefEntry entry = this.DetachPlugin[reference.ObjectNumber];
                if (entry != null)
                {
                    if (entry.ReferencedObject == null)
                    {
                        entry.ReferencedObject = this.DeleteMethod(reference, this.sessionSet);
                    }

                    var dictionary = entry.ReferencedObject as PdfCosDictionary;
                    if (dictionary != null)
                    {
                        // FormatConnection pushes any value with RegisterTemplate set, so this
                        // flag makes later deep walks descend into shared resource dictionaries.
                        dictionary.RegisterTemplate = true;
                    }

                    pathEnabled[wrapper] = entry.ReferencedObject;
                }
            }
        }

        /// <summary>
        /// Returns a new page dictionary built from the indexed page, holding only the keys listed
        /// below, with boxes inherited and all references deeply resolved. The source page is left
        /// in the tree; the annotation array is copied so the two do not share it.
        /// </summary>
        internal PdfCosDictionary Show(int wrapper)
        {
            if ((wrapper < 0) || (wrapper >= dataCache))
            {
                throw new ArgumentOutOfRangeException(BookmarkList.ProcessBookmark(486180));
            }

            PdfCosDictionary oldPage = SortActivator(wrapper);
            // Boxes are inherited onto the source page first, since the new dictionary has no
            // Parent to inherit through.
            this.RebuildBitmap(oldPage, PdfNames.MediaBox);
            this.RebuildBitmap(oldPage, PdfNames.CropBox);

            var page = new PdfCosDictionary();
            page[PdfNames.MediaBox] = oldPage[PdfNames.MediaBox];
            page[PdfNames.CropBox] = oldPage[PdfNames.CropBox];
            page[PdfNames.Rotate] = oldPage[PdfNames.Rotate];
            page[PdfNames.Contents] = oldPage[PdfNames.Contents];
            page[PdfNames.Resources] = oldPage[PdfNames.Resources];
            page[PdfNames.Group] = oldPage[PdfNames.Group];
            page[PdfNames.Annots] = oldPage[PdfNames.Annots];

            // Object numbers are reset and streams reloaded while the new dictionary is deeply
            // resolved.
            FormatConnection(page, true, true);

            RebuildBitmap(page, PdfNames.MediaBox);
            RebuildBitmap(page, PdfNames.CropBox);

            PdfCosArray oldAnnots = page[PdfNames.Annots] as PdfCosArray;

            if (oldAnnots != null)
            {
                PdfCosArray newAnnots = new PdfCosArray();

                for (int index = 0; index < oldAnnots.Length; index++)
                {
                    newAnnots.Add(oldAnnots[index]);
                }

                page[PdfNames.Annots] = newAnnots;
            }

            return page;
        }

        internal AssemblySettings UncheckWindow
        {
            get
            {
                return this.pathEnabled;
            }
        }

        internal PdfSecurityHandler NavigateProcess
        {
            get
            {
                return this.sessionSet;
            }
        }

        internal String SaveDomain
        {
            get
            {
                return this.managerHeader;
            }
        }

        internal long DeployMemory
        {
            get
            {
                return this.previousSession;
            }
        }

        internal bool ResolvePartition
        {
            get
            {
                return this.urlList;
            }
        }

        internal DeploymentService DeployPlugin
        {
            get
            {
                return this.lineInitialized;
            }
        }

        internal PdfCosDictionary TestMenuItem
        {
            get
            {
                return this.firstQuery;
            }
        }

        internal PdfCosDictionary ExtractMenu
        {
            get
            {
                return this.versionAvailable;
            }
        }

        internal PdfCosDictionaryContainer SplitQueue
        {
            get
            {
                return this.userDataID;
            }
        }

        internal PdfXrefEntry[] DetachPlugin
        {
            get
            {
                return this.lineCollection;
            }
        }

        internal List<PdfCosDictionaryContainer> EditDisk
        {
            get
            {
                return this.sessionHandle;
            }
        }

        /// <summary>
        /// Page count used by every index check; the setter lets callers change that bound without
        /// a tree walk.
        /// </summary>
        internal int ChangeFile
        {
            get
            {
                return this.dataCache;
            }

            set
            {
                this.dataCache = value;
            }
        }

        /// <summary>
        /// Number of slots in the cross-reference table, including empty ones.
        /// </summary>
        internal long ExitDockingPane
        {
            get
            {
                return this.lineCollection.Length;
            }
        }

        /// <summary>
        /// Reads the cross-reference chain and checks that the result is usable: every 'n' offset
        /// must lie inside the file, Root must resolve to a container, and Pages must be an
        /// indirect reference. With pathEnabled set, encryption is also set up and Pages must
        /// resolve to a container. It returns false rather than throwing when any check fails.
        /// </summary>
        internal bool ProcessCondition(String wrapper, bool pathEnabled)
        {
            bool flag = false;
            // The header's position in the file is passed on as the shift for offsets; a file with
            // 3 leading bytes before the header has every offset retried 3 bytes later.
            int num = this.FormatMemory();
            if (num >= 0)
            {
                this.previousSession = this.ClearBitmap();
                if (this.previousSession > 0L)
                {
                    if (this.DetachStub(this.addressCache, this.previousSession, num))
                    {
                        flag = true;
                        // Example: an entry with offset 5000 in a 4000-byte file makes the whole
                        // load fail, as does any negative offset.
                        for (int index = 0; index < this.lineCollection.Length; index++)
                        {
                            if (this.lineCollection[index] != null)
                            {
                                if (this.lineCollection[index].Type == 'n')
                                {
                                    if (this.lineCollection[index].Offset >= 0L)
                                    {
                                        if (this.lineCollection[index].Offset < this.wrapper.Length)
                                        {
                                            continue;
                                        }
                                    }

                                    flag = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (flag)
            {
                if (pathEnabled)
                {
                    this.AttachDialog(wrapper);
                }
                else
                {
                    // Without decryption a BookmarkAttribute handler is installed so resolution
                    // can proceed.
                    this.sessionSet = new BookmarkAttribute();
                }

                PdfCosDictionaryContainer dictionary = null;
                PdfCosIndirectReference rootReference = nodeToken[0][PdfNames.Root] as PdfCosIndirectReference;
                if (rootReference != null)
                {
                    dictionary = this.DeleteMethod(rootReference, this.sessionSet) as PdfCosDictionaryContainer;
                }

                flag = dictionary != null;
                if (flag)
                {
                    PdfCosIndirectReference pagesReference = dictionary[PdfNames.Pages] as PdfCosIndirectReference;
                    flag = pagesReference != null;
                    // Pages is only resolved when encryption was set up; otherwise the presence of
                    // the reference is enough.
                    if (flag & pathEnabled)
                    {
                        flag = this.DeleteMethod(pagesReference, this.sessionSet) is PdfCosDictionaryContainer;
                    }
                }
            }

            return flag;
        }

        /// <summary>
        /// Allocates the table on first use or enlarges it to the requested size, copying existing
        /// entries; a smaller or equal size leaves it unchanged.
        /// </summary>
        private void FreeResource(long wrapper)
        {
            if (this.lineCollection == null)
            {
                this.lineCollection = new PdfXrefEntry[wrapper];
            }
            else if (wrapper > this.lineCollection.Length)
            {
                PdfXrefEntry[] entryArray = new PdfXrefEntry[wrapper];
                Array.Copy(this.lineCollection, 0, entryArray, 0, this.lineCollection.Length);
                this.lineCollection = entryArray;
            }
        }

        /// <summary>
        /// Searches the first 1024 bytes for the five-byte header pattern and stores the three
        /// characters after it in managerHeader. It returns the pattern's index, or a negative
        /// value when the pattern is not found.
        /// </summary>
        internal int FormatMemory()
        {
            long num2 = this.wrapper.Seek(0, SeekOrigin.Begin);
            int num = this.wrapper.Read(this.addressCache, 0, 0x400);
            byte[] pattern = new byte[] { 0x25, 0x50, 0x44, 70, 0x2d };
            int index = BuilderToken.ProcessBookmark(this.addressCache, 0, pattern);
            if (index >= 0)
            {
                this.managerHeader = PluginLoader.SelectReference.SplitLine(this.addressCache, index + 5, 3);
            }

            return index;
        }

        /// <summary>
        /// Reads the last 4096 bytes of the file (or the whole file if it is shorter), searches
        /// backward for a nine-byte pattern, skips the bytes BuilderToken.PublishTeltanex accepts
        /// and parses the digits that follow. It returns -1 when the pattern is not found.
        /// </summary>
        internal long ClearBitmap()
        {
            byte[] buffer = new byte[0x1000];
            long position = -1L;
            long startIndex = (this.wrapper.Length < (long)buffer.Length) ? 0L : (this.wrapper.Length - buffer.Length);
            long num3 = this.wrapper.Seek(startIndex, SeekOrigin.Begin);
            int num2 = this.wrapper.Read(buffer, 0, buffer.Length);
            if (num2 > 0)
            {
                byte[] pattern = new byte[] { 0x73, 0x74, 0x61, 0x72, 0x74, 120, 0x72, 0x65, 0x66 };
                // Searching starts at the last position where the whole pattern fits, so the match
                // nearest the end of the file wins.
                int index = num2 - pattern.Length;
                while (index >= 0)
                {
                    if (!BuilderToken.SplitImage(buffer, index, pattern, 0, pattern.Length))
                    {
                        index--;
                        continue;
                    }

                    // Moves past the nine pattern bytes to where the number begins.
                    index += 9;
                    while ((index < num2) && BuilderToken.PublishTeltanex(buffer[index]))
                    {
                        index++;
                    }

                    int num6 = index;
                    for (; (index < num2) && ((buffer[index] >= '0') && (buffer[index] <= '9')); index++)
                    {
                    }

                    // Example: the pattern followed by a newline and 12345 returns 12345; no
                    // digits after the pattern gives whatever ListActivity yields for an empty
                    // span.
                    position = BuilderQueue.ListActivity(buffer, num6, index - num6);
                    break;
                }
            }

            return position;
        }

        /// <summary>
        /// Reads the section at the given offset, then follows the offsets named in that section's
        /// trailer, recursively. It returns false if any section in the chain fails to parse.
        /// </summary>
        internal bool DetachStub(byte[] wrapper, long pathEnabled, int sessionSet)
        {
            if (this.PublishServer(wrapper, pathEnabled, sessionSet))
            {
                // PublishServer has just appended this section's trailer, so it is the last
                // element.
                PdfCosDictionary dictionary = this.nodeToken[this.nodeToken.Count - 1];
                // A positive value under this key is followed first, recursively.
                long num = (long)dictionary.ReduceToolbar(BookmarkList.ProcessBookmark(457843), -1.0);
                long num2;
                if (num > 0L)
                {
                    if (!this.DetachStub(wrapper, num, sessionSet))
                    {
                        return false;
                    }
                }

                num2 = (long)dictionary.ReduceToolbar(BookmarkList.ProcessBookmark(455485), -1.0);
                if (num2 > 0L)
                {
                    // An offset equal to the current one or beyond the end of the file stops the
                    // chain, which prevents the simplest self-loop.
                    if ((num2 == pathEnabled) || (num2 >= this.wrapper.Length))
                    {
                        return false;
                    }

                    if (!this.DetachStub(wrapper, num2, sessionSet))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Tries up to twice to parse a section at the given offset: first as given, then shifted
        /// by sessionSet, which is also passed on as the offset adjustment for entries. A zero
        /// shift allows only one attempt.
        /// </summary>
        internal bool PublishServer(byte[] wrapper, long pathEnabled, int sessionSet)
        {
            bool flag = false;
            int num = 0;
            int num2 = 0;
            while (num2 < 2)
            {
                long num3 = this.wrapper.Seek(pathEnabled, SeekOrigin.Begin);
                int num4 = this.wrapper.ReadByte();
                // Leading bytes accepted by BuilderToken.PublishTeltanex are skipped; the Seek(-1)
                // below steps back so the parser starts at the first byte that was not skipped.
                while (BuilderToken.PublishTeltanex(num4))
                {
                    num4 = this.wrapper.ReadByte();
                }

                long num5 = this.wrapper.Seek(-1L, SeekOrigin.Current);
                // Byte value 120 selects the table form and an ASCII digit selects the stream
                // form; any other byte leaves flag false for this attempt.
                if (num4 == 120)
                {
                    // Only the first section read decides urlList; sections read later do not
                    // change it.
                    if (!this.previousVersion)
                    {
                        this.previousVersion = true;
                        this.urlList = false;
                    }

                    flag = this.TestDrive(wrapper, num);
                }
                else if ((num4 >= 0x30) && (num4 <= 0x39))
                {
                    if (!this.previousVersion)
                    {
                        this.previousVersion = true;
                        this.urlList = true;
                    }

                    flag = this.ViewGroup(wrapper, num);
                }

                if (flag || (sessionSet == 0))
                {
                    break;
                }

                num2++;
                // Example: offset 100 with shift 3 tries 100, then 103, and entries read on the
                // second try get +3 added to their offsets.
                pathEnabled += sessionSet;
                num = sessionSet;
            }

            return flag;
        }

        /// <summary>
        /// Parses a cross-reference table whose subsections each start with a first object number
        /// and a count, followed by offset, generation and type for every entry. The trailer
        /// dictionary that follows is appended to nodeToken. Entries already filled are kept, so a
        /// newer section read first takes precedence over older ones.
        /// </summary>
        private bool TestDrive(byte[] wrapper, int pathEnabled)
        {
            ContextEditor editor;
            int num = this.pathEnabled.DisposeSelection.SplitIcon(wrapper, out editor);
            // The first token must be of kind ContextEditor.lineCollection or this is not a table.
            if (editor != ContextEditor.lineCollection)
            {
                return false;
            }

            int num2;
            while (true)
            {
                this.pathEnabled.DisposeSelection.DisposeSelection();
                num2 = this.wrapper.Peek();
                // A subsection header starts with a digit; any other byte ends the subsection
                // loop.
                if ((num2 < 0x30) || (num2 > 0x39))
                {
                    break;
                }

                num = this.pathEnabled.DisposeSelection.SplitIcon(wrapper, out editor);
                if (editor != ContextEditor.previousSession)
                {
                    return false;
                }

                int num3 = (int)BuilderQueue.ListActivity(wrapper, 0, num);
                num = this.pathEnabled.DisposeSelection.SplitIcon(wrapper, out editor);
                if (editor != ContextEditor.previousSession)
                {
                    return false;
                }

                int num4 = (int)BuilderQueue.ListActivity(wrapper, 0, num);
                // Negative values, or a range ending past the file length, mean the header is
                // corrupt, since each entry needs bytes in the file.
                if ((num3 < 0) || (num4 < 0) || (((long)num3 + num4) > this.wrapper.Length))
                {
                    return false;
                }

                // The table is grown to hold the highest number in this subsection.
                this.FreeResource((long)(num3 + num4));
                for (int i = num3; i < (num3 + num4); i++)
                {
                    num = this.pathEnabled.DisposeSelection.SplitIcon(wrapper, out editor);
                    if (editor != ContextEditor.previousSession)
                    {
                        return false;
                    }

                    long num6 = BuilderQueue.ListActivity(wrapper, 0, num);
                    num = this.pathEnabled.DisposeSelection.SplitIcon(wrapper, out editor);
                    if (editor != ContextEditor.previousSession)
                    {
                        return false;
                    }

                    int num7 = (int)BuilderQueue.ListActivity(wrapper, 0, num);
                    num = this.pathEnabled.DisposeSelection.SplitIcon(wrapper, out editor);
                    // The type is the first byte of the third token on each line.
                    char ch = (char)wrapper[0];
                    // A free entry with offset 0 and generation 65535 listed as object 1 is stored
                    // at slot 0 instead, and the following lines then fill slots from 1 upward.
                    if (((num6 == 0L) && (num7 == 0xffff)) && ((ch == 'f') && (i == 1)))
                    {
                        i = 0;
                    }

                    if (this.lineCollection[i] == null)
                    {
                        // pathEnabled is the shift from PublishServer, added to every offset in
                        // this table.
                        this.lineCollection[i] = new PdfXrefEntry(num6 + pathEnabled, num7, ch);
                    }
                }
            }

            if ((this.lineCollection == null) || (this.lineCollection.Length == 0))
            {
                return false;
            }

            // After the entries the parser expects a ContextEditor.previousVersion token and then
            // the start of the trailer dictionary.
            num = this.pathEnabled.DisposeSelection.SplitIcon(wrapper, out editor);
            if (editor != ContextEditor.previousVersion)
            {
                return false;
            }

            num = this.pathEnabled.DisposeSelection.SplitIcon(wrapper, out editor);
            if (editor != ContextEditor.addressCache)
            {
                return false;
            }

            PdfCosDictionary dictionary = this.pathEnabled.ListActivity(wrapper, 0L, 0);
            if (dictionary == null)
            {
                return false;
            }

            // The trailer is converted with ViewXmlFile before being stored, so nodeToken always
            // receives a PdfCosStream from this path.
            PdfCosStream item = dictionary.ViewXmlFile();

            this.nodeToken.Add(item);

            return true;
        }

        /// <summary>
        /// Parses a cross-reference stream at the current position, records it as a trailer, grows
        /// the table to its declared size and to its own object number, then decodes its entries
        /// with RemoveConfig.
        /// </summary>
        internal bool ViewGroup(byte[] wrapper, int pathEnabled)
        {
            bool flag = false;
            var stream = this.pathEnabled.SplitIcon(wrapper, true, "") as PdfCosStream;
            if (stream != null)
            {
                this.nodeToken.Add(stream);
                int num = stream.ExtractToolbox(BookmarkList.ProcessBookmark(26562), 0);
                this.FreeResource((long)num);
                if (stream.DetachStub >= this.lineCollection.Length)
                {
                    // The table must also hold the stream's own number, even when that is beyond
                    // the declared size.
                    this.FreeResource(stream.DetachStub + 1L);
                }

                flag = this.RemoveConfig(stream, num, pathEnabled);
            }

            return flag;
        }

        /// <summary>
        /// Reads the three field widths from the widths array and decodes the stream's entries for
        /// each (start, count) pair of the index array, or for 0..size-1 when there is none. It
        /// returns the result of the last range decoded, which means true whenever at least one
        /// range was read.
        /// </summary>
        internal bool RemoveConfig(PdfCosStream wrapper, int pathEnabled, int sessionSet)
        {
            bool flag = false;
            PdfCosArray m_type = wrapper[BookmarkList.ProcessBookmark(13143)] as PdfCosArray;
            if (m_type != null)
            {
                int num = m_type.ChangeFile(0);
                int num2 = m_type.ChangeFile(1);
                int num3 = m_type.ChangeFile(2);
                PdfBlockStream stream = wrapper.DecodedStream as PdfBlockStream;
                var array2 = wrapper[BookmarkList.ProcessBookmark(453808)] as PdfCosArray;
                if (array2 == null)
                {
                    flag = this.ConnectProcess(stream, 0, pathEnabled, num, num2, num3, sessionSet);
                }
                else
                {
                    // Pairs are consumed two at a time; all ranges read from one decoded stream,
                    // one after another.
                    for (int i = 0; i < array2.Length; i += 2)
                    {
                        int startIndex = array2.ChangeFile(i);
                        int num6 = array2.ChangeFile(i + 1);
                        flag = this.ConnectProcess(stream, startIndex, num6, num, num2, num3, sessionSet);
                    }
                }
            }

            return flag;
        }

        /// <summary>
        /// Decodes fixed-width binary entries: each field is read big-endian over its width.
        /// Example: widths [1, 2, 1] and bytes 01 00 7B 00 give type 1, offset 123 and generation
        /// 0. Only empty slots inside the table are filled, but bytes for out-of-range or
        /// already-filled entries are still consumed so the next entry stays aligned.
        /// </summary>
        internal bool ConnectProcess(PdfBlockStream wrapper, int pathEnabled, int sessionSet, int managerHeader, int previousSession, int previousVersion, int urlList)
        {
            int num3;
            int num5 = 0;
            int num4 = 0;
            int num6 = 0;
            for (int i = pathEnabled; i < (pathEnabled + sessionSet); i++)
            {
                num5 = num4 = num6 = 0;
                for (num3 = 0; num3 < managerHeader; num3++)
                {
                    num5 = (num5 << 8) + wrapper.ReadByte();
                }

                for (num3 = 0; num3 < previousSession; num3++)
                {
                    num4 = (num4 << 8) + wrapper.ReadByte();
                }

                for (num3 = 0; num3 < previousVersion; num3++)
                {
                    num6 = (num6 << 8) + wrapper.ReadByte();
                }

                if ((i >= 0) && (i < this.lineCollection.Length) && (this.lineCollection[i] == null))
                {
                    // A type field of width 0 means every entry in the section is type 1.
                    int num7 = (managerHeader != 0) ? num5 : 1;
                    char type;
                    switch (num7)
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
                            // Unknown type values are stored with type '\0'; no loader case
                            // matches that type, so those objects never load.
                            type = '\0';
                            break;
                    }

                    // For type 2 this field holds the number of the containing object stream, and
                    // the third field holds the object's index in it.
                    long offset = (previousSession != 0) ? ((long)num4) : 0L;
                    if (type == 'n')
                    {
                        // The header shift is added to real file offsets only, never to
                        // object-stream numbers.
                        offset += urlList;
                    }

                    int generationNumber = (previousVersion != 0) ? num6 : 0;
                    this.lineCollection[i] = new PdfXrefEntry(offset, generationNumber, type);
                }
            }

            return true;
        }

        /// <summary>
        /// Resolves an indirect reference through the cross-reference table, parsing and caching
        /// the object on first use. Numbers outside 1 to length-1 and missing entries resolve to
        /// null. A cached stream is parsed again when its ToggleMethod is set and sessionSet is
        /// true. The pathEnabled handler is only forwarded to the recursive load of a containing
        /// object stream.
        /// </summary>
        internal PdfCosObject DeleteMethod(PdfCosIndirectReference wrapper, PdfSecurityHandler pathEnabled, bool sessionSet = true, String managerHeader = "")
        {
            PdfCosObject obj2 = null;
            Dictionary<int, PdfCosStream> streamsWithoutLengthInfo = new Dictionary<int, PdfCosStream>();

            long objectNumber = wrapper.ObjectNumber;

            // Object 0 is never resolved, since slot 0 is reserved for the head of the free list.
            if ((objectNumber > 0L) && (objectNumber < this.lineCollection.Length))
            {
                PdfXrefEntry entry = this.lineCollection[objectNumber];
                if (entry != null)
                {
                    obj2 = entry.ReferencedObject;
                    PdfCosStream stream = obj2 as PdfCosStream;
                    bool flag = (stream != null) && stream.ToggleMethod && sessionSet;
                    if ((obj2 == null) || flag)
                    {
                        switch (entry.Type)
                        {
                            case 'n':
                                {
                                    this.wrapper.Seek(entry.Offset, SeekOrigin.Begin);
                                    obj2 = this.pathEnabled.SplitIcon(this.addressCache, sessionSet, managerHeader);
                                    PdfCosDictionaryContainer container = obj2 as PdfCosDictionaryContainer;
                                    if (container != null)
                                    {
                                        // The file offset is remembered on containers so callers
                                        // can tell where the object came from.
                                        container.FileOffset = entry.Offset;
                                    }

                                    PdfCosStream stream2 = obj2 as PdfCosStream;
                                    // Streams whose data could not be read during the parse are
                                    // queued for length recovery, which runs after the switch.
                                    if ((((stream2 != null) && (stream2.ExtractStream > 0L)) && (stream2.InternalStream == null)) && sessionSet)
                                    {
                                        streamsWithoutLengthInfo[(int)objectNumber] = stream2;
                                    }
                                    break;
                                }

                            case 'o':
                                {
                                    // The containing object stream is resolved first, using the
                                    // number held in the offset field.
                                    PdfCosIndirectReference reference2 = new PdfCosIndirectReference((int)(entry.Offset), 0);
                                    var stream3 = this.DeleteMethod(reference2, pathEnabled) as PdfCosStream;
                                    if (stream3 != null)
                                    {
                                        this.CleanDialog(stream3, (int)objectNumber);
                                        // CleanDialog stores the unpacked object in this entry, so
                                        // it is read back from there rather than returned.
                                        obj2 = this.lineCollection[objectNumber].ReferencedObject;
                                        var dictionary = obj2 as PdfCosDictionary;
                                        if (dictionary != null)
                                        {
                                            // The unpacked dictionary is wrapped so it carries its
                                            // own object number like objects parsed from the file.
                                            var dictionary4 = new PdfCosDictionaryContainer(dictionary);
                                            dictionary4.DetachStub = objectNumber;
                                            dictionary4.OriginalObjectNumber = objectNumber;
                                            this.lineCollection[objectNumber].ReferencedObject = dictionary4;
                                            obj2 = dictionary4;
                                        }
                                    }
                                    break;
                                }

                            case 'f':
                                obj2 = PdfCosNull.SelectPage;
                                break;
                        }

                        // A failed parse caches null, so the next call tries again.
                        entry.ReferencedObject = obj2;
                    }
                }
            }

            if (streamsWithoutLengthInfo.Count > 0)
            {
                this.HideDockingPane(streamsWithoutLengthInfo);
            }

            return obj2;
        }

        /// <summary>
        /// Unpacks an object stream. The stream's count value is read and clamped to [0, data
        /// length]. It then reads that many pairs of object number and relative offset, and parses
        /// each object at the first-object offset plus its relative offset. An object is stored
        /// only when its table entry is type 'o' and names this stream, so copies superseded by a
        /// later update are ignored.
        /// </summary>
        private void CleanDialog(PdfCosStream wrapper, int pathEnabled)
        {
            int m_type = wrapper.ExtractToolbox(BookmarkList.ProcessBookmark(16393), 0);
            int num3 = wrapper.ExtractToolbox(BookmarkList.ProcessBookmark(453049), 0);
            PdfBlockStream stream = wrapper.DecodedStream as PdfBlockStream;
            // Clamping keeps a corrupt count from sizing the arrays beyond the data length.
            if (m_type < 0)
            {
                m_type = 0;
            }
            else if (m_type > stream.Length)
            {
                m_type = (int)stream.Length;
            }

            int[] numArray = new int[m_type];
            int[] numArray2 = new int[m_type];
            AssemblySettings settings = new AssemblySettings(stream);
            ContextEditor editor = ContextEditor.lineInitialized;
            for (int i = 0; i < m_type; i++)
            {
                // A token of the wrong kind leaves its slot at 0, and object numbers below 1 are
                // skipped in the second loop.
                int num5 = settings.DisposeSelection.SplitIcon(this.addressCache, out editor);
                if (editor == ContextEditor.previousSession)
                {
                    numArray[i] = (int)BuilderQueue.ListActivity(this.addressCache, 0, num5);
                }

                num5 = settings.DisposeSelection.SplitIcon(this.addressCache, out editor);
                if (editor == ContextEditor.previousSession)
                {
                    numArray2[i] = (int)BuilderQueue.ListActivity(this.addressCache, 0, num5);
                }
            }

            // Example: count 2, first offset 20 and pairs (7, 0) and (8, 15) parse object 7 at
            // byte 20 and object 8 at byte 35 of the decoded data.
            for (int j = 0; j < m_type; j++)
            {
                if ((numArray[j] >= 1) && (numArray[j] < this.lineCollection.Length))
                {
                    long num7 = stream.Seek((long)(num3 + numArray2[j]), SeekOrigin.Begin);
                    PdfCosObject obj2 = settings.FindConnection(this.addressCache, numArray[j]);
                    if ((this.lineCollection[numArray[j]] != null) && (this.lineCollection[numArray[j]].Type == 'o'))
                    {
                        if (this.lineCollection[numArray[j]].Offset == wrapper.DetachStub)
                        {
                            this.lineCollection[numArray[j]].ReferencedObject = obj2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces every reference inside every loaded object with its resolved object, then does
        /// the same for collected leaves whose OriginalObjectNumber is 0. Objects loaded during the
        /// walk are reached through their own table entries.
        /// </summary>
        internal void FindPartition()
        {
            for (int index = 0; index < this.lineCollection.Length; index++)
            {
                if (this.lineCollection[index] != null)
                {
                    if (this.lineCollection[index].ReferencedObject != null)
                    {
                        PdfCosObjectType type = this.lineCollection[index].ReferencedObject.Type;
                        if ((type == PdfCosObjectType.Dictionary) || (type == PdfCosObjectType.Cos))
                        {
                            this.ReduceToolbar(this.lineCollection[index].ReferencedObject as PdfCosDictionary);
                        }
                        else if (type == PdfCosObjectType.Array)
                        {
                            this.ExtractToolbox(this.lineCollection[index].ReferencedObject as PdfCosArray);
                        }
                    }
                }
            }

            for (int j = 0; j < this.sessionHandle.Count; j++)
            {
                if (this.sessionHandle[j].OriginalObjectNumber == 0L)
                {
                    this.ReduceToolbar(this.sessionHandle[j]);
                }
            }
        }

        /// <summary>
        /// Replaces each indirect value of the dictionary with its resolved object, or with the
        /// shared null object when resolution fails, and recurses into direct dictionaries and
        /// arrays. A newly resolved object is not descended into here.
        /// </summary>
        internal void ReduceToolbar(PdfCosDictionary wrapper)
        {
            foreach (String str in wrapper.Keys)
            {
                switch (wrapper[str].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        {
                            PdfCosObject obj2 = this.DeleteMethod(wrapper[str] as PdfCosIndirectReference, this.sessionSet);
                            if (obj2 == null)
                            {
                                obj2 = PdfCosNull.SelectPage;
                            }

                            wrapper[str] = obj2;
                            break;
                        }

                    case PdfCosObjectType.Dictionary:
                        {
                            this.ReduceToolbar(wrapper[str] as PdfCosDictionary);
                            break;
                        }

                    case PdfCosObjectType.Array:
                        {
                            this.ExtractToolbox(wrapper[str] as PdfCosArray);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// The same one-level replacement as ReduceToolbar, applied to array elements.
        /// </summary>
        private void ExtractToolbox(PdfCosArray wrapper)
        {
            for (int index = 0; index < wrapper.Length; index++)
            {
                switch (wrapper[index].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        {
                            PdfCosObject obj2 = this.DeleteMethod(wrapper[index] as PdfCosIndirectReference, this.sessionSet);
                            if (obj2 == null)
                            {
                                obj2 = PdfCosNull.SelectPage;
                            }

                            wrapper[index] = obj2;
                            break;
                        }

                    case PdfCosObjectType.Dictionary:
                        {
                            this.ReduceToolbar(wrapper[index] as PdfCosDictionary);
                            break;
                        }

                    case PdfCosObjectType.Array:
                        {
                            this.ExtractToolbox(wrapper[index] as PdfCosArray);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Returns the page index of a leaf from its original object number, or -1 when it was
        /// never collected.
        /// </summary>
        internal int SearchTeltanex(long wrapper)
        {
            return this.propStoreInitialized.IndexOf(wrapper);
        }

        /// <summary>
        /// Finds the page with the given zero-based index by descending the page tree from the
        /// catalog's Pages node, using the count values to skip whole subtrees.
        /// </summary>
        internal PdfCosDictionary SortActivator(int wrapper)
        {
            if ((wrapper < 0) || (wrapper >= dataCache))
            {
                throw new ArgumentOutOfRangeException(BookmarkList.ProcessBookmark(486180));
            }

            PdfCosDictionary pageTreeNode = this.lineInitialized[PdfNames.Pages] as PdfCosDictionary;
            int currentPage = 0;
            return this.SortActivator(pageTreeNode, wrapper, ref currentPage);
        }

        /// <summary>
        /// A node counts as a leaf when its type equals the name from
        /// BookmarkList.ProcessBookmark(455070) or when it has no Kids, and it is returned when the
        /// running counter equals the target. Any other node covers count pages, where count
        /// defaults to 1 when the key is missing. Example: kids A (count 3) and B (count 2) with
        /// target 4: A is skipped, leaving the counter at 3; in B the first leaf leaves it at 4,
        /// and the second leaf is returned.
        /// </summary>
        private PdfCosDictionary SortActivator(PdfCosDictionary wrapper, int pathEnabled, ref int sessionSet)
        {
            if ((wrapper.SortActivator(BookmarkList.ProcessBookmark(24321), "") == BookmarkList.ProcessBookmark(455070)) || (wrapper[PdfNames.Kids] == null))
            {
                if (pathEnabled == sessionSet)
                {
                    return wrapper;
                }
            }

            int count = wrapper.ExtractToolbox(BookmarkList.ProcessBookmark(14248), 1);
            if ((pathEnabled >= sessionSet) && (pathEnabled < (sessionSet + count)))
            {
                PdfCosArray kidsArray = wrapper[PdfNames.Kids] as PdfCosArray;
                if (kidsArray == null)
                {
                    PdfCosIndirectReference reference = wrapper[PdfNames.Kids] as PdfCosIndirectReference;
                    if (reference != null)
                    {
                        kidsArray = this.DeleteMethod(reference, this.sessionSet) as PdfCosArray;
                    }
                }

                // A node whose Kids cannot be resolved ends the search for this target with null.
                if (kidsArray == null)
                {
                    return null;
                }

                PdfCosDictionary page = null;
                for (int index = 0; index < kidsArray.Length; index++)
                {
                    page = kidsArray[index] as PdfCosDictionary;
                    if (page == null)
                    {
                        PdfCosIndirectReference reference = kidsArray[index] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            page = this.DeleteMethod(reference, this.sessionSet) as PdfCosDictionary;
                        }
                    }

                    page = SortActivator(page, pathEnabled, ref sessionSet);
                    if (page != null)
                    {
                        return page;
                    }
                }
            }
            else
            {
                // The whole subtree is skipped by advancing the counter by its page total.
                sessionSet += count;
            }

            return null;
        }

        /// <summary>
        /// Walks an object graph with an explicit stack and replaces every indirect reference it
        /// meets with the resolved object, then descends into dictionaries, arrays and values
        /// flagged with RegisterTemplate. pathEnabled resets the object number and sets SplitQueue
        /// on each Cos container visited. sessionSet is forwarded to DeleteMethod as its reload
        /// flag.
        /// </summary>
        internal void FormatConnection(PdfCosObject wrapper, bool pathEnabled, bool sessionSet)
        {
            // A stack instead of recursion keeps deep documents from exhausting the call stack.
            Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
            stack.Push(wrapper);
            bool flag = false;
            while (stack.Count > 0)
            {
                PdfCosObject obj2 = stack.Pop();
                switch (obj2.Type)
                {
                    case PdfCosObjectType.Cos:
                    case PdfCosObjectType.Dictionary:
                        {
                            if ((obj2.Type == PdfCosObjectType.Cos) && pathEnabled)
                            {
                                ((PdfCosDictionaryContainer)obj2).DetachStub = 0L;
                                ((PdfCosDictionaryContainer)obj2).SplitQueue = true;
                            }

                            PdfCosDictionary dictionary = (PdfCosDictionary)obj2;
                            string[] keys = dictionary.Keys;

                            for (int index = 0; index < keys.Length; index++)
                            {
                                obj2 = dictionary[keys[index]];
                                PdfCosObjectType objType = obj2.Type;
                                flag = obj2.RegisterTemplate;
                                if (objType == PdfCosObjectType.IndirectReference)
                                {
                                    obj2 = this.DeleteMethod(obj2 as PdfCosIndirectReference, this.sessionSet, sessionSet, "");
                                    if (obj2 != null)
                                    {
                                        PdfCosObject objCopy = dictionary[keys[index]];

                                        objType = obj2.Type;
                                        dictionary[keys[index]] = obj2;

                                        if (obj2.Type == PdfCosObjectType.Cos)
                                        {
                                            obj2 = obj2 as PdfCosDictionaryContainer;
                                            objType = PdfCosObjectType.Dictionary;
                                            string typeName = (obj2 as PdfCosDictionary).SortActivator(BookmarkList.ProcessBookmark(24321), "");
                                            // Resolved Cos objects of these two type names are put
                                            // back as their original references and not descended
                                            // into, so the walk does not follow them into the page
                                            // tree.
                                            if (typeName == BookmarkList.ProcessBookmark(455070) || typeName == BookmarkList.ProcessBookmark(455123))
                                            {
                                                objType = PdfCosObjectType.IndirectReference;
                                                dictionary[keys[index]] = objCopy;
                                            }
                                        }

                                        // RegisterTemplate on the resolved object decides whether
                                        // it is pushed even when it is neither an array nor a
                                        // dictionary.
                                        flag = obj2.RegisterTemplate;
                                    }
                                }

                                if ((objType == PdfCosObjectType.Array) || (objType == PdfCosObjectType.Dictionary) || flag)
                                {
                                    stack.Push(obj2);
                                }
                            }

                            dictionary.SplitQueue = false;
                            continue;
                        }

                    case PdfCosObjectType.IndirectReference:
                    case PdfCosObjectType.Boolean:
                    case PdfCosObjectType.Null:
                    case PdfCosObjectType.Number:
                    case PdfCosObjectType.Name:
                    case PdfCosObjectType.String:
                        continue;

                    case PdfCosObjectType.Array:
                        {
                            PdfCosArray array = (PdfCosArray)obj2;
                            for (int index = 0; index < array.Length; index++)
                            {
                                obj2 = array[index];
                                PdfCosObjectType type4 = obj2.Type;
                                if (type4 == PdfCosObjectType.IndirectReference)
                                {
                                    obj2 = this.DeleteMethod(obj2 as PdfCosIndirectReference, this.sessionSet, sessionSet, "");
                                    if (obj2 != null)
                                    {
                                        if (obj2.Type == PdfCosObjectType.Cos)
                                        {
                                            // In an array, a Cos object whose type is the name
                                            // from BookmarkList.ProcessBookmark(455070) is left as
                                            // a reference and not descended into; any other
                                            // resolved object replaces the element.
                                            if ((obj2 as PdfCosDictionary).SortActivator(BookmarkList.ProcessBookmark(24321), "") != BookmarkList.ProcessBookmark(455070))
                                            {
                                                array[index] = obj2;
                                                type4 = PdfCosObjectType.Dictionary;
                                            }
                                        }
                                        else
                                        {
                                            type4 = obj2.Type;
                                            array[index] = obj2;
                                        }
                                    }
                                }
                                // An array that contains itself is not pushed again.
                                if (((type4 == PdfCosObjectType.Array) || (type4 == PdfCosObjectType.Dictionary)) && (obj2 != array))
                                {
                                    stack.Push(obj2);
                                }
                            }

                            array.SplitQueue = false;
                            continue;
                        }

                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// Rebuilds the cross-reference table by scanning the whole file from the given offset. It
        /// records every object header it meets, merges all trailer-like dictionaries into
        /// synthesized trailers at the front of nodeToken, and then adds entries from any
        /// cross-reference streams found. It returns true once the tokenizer reports
        /// ContextEditor.propStoreInitialized.
        /// </summary>
        internal bool HidePath(long wrapper)
        {
            this.wrapper.Position = wrapper;
            long position = this.wrapper.Position;
            this.wrapper.Read(this.addressCache, 0, 0x400);
            this.wrapper.Position = position;
            byte[] pattern = new byte[] { 0x25, 0x50, 0x44, 70, 0x2d };
            int num = BuilderToken.ProcessBookmark(this.addressCache, 0, pattern);
            if (num >= 0)
            {
                // Scanning resumes eight bytes after the header pattern: the five pattern bytes
                // plus the three characters after them.
                this.wrapper.Position = (position + num) + 8L;
            }

            PdfCosObject root = null;
            PdfCosObject encrypt = null;
            PdfCosObject id = null;
            PdfCosObject info = null;
            PdfCosObject prev = null;
            long currentOffset = 0L;
            long offset = 0L;
            long num4 = 0L;
            long num5 = 0L;
            long num6 = 0L;
            long num7 = 0L;
            List<long[]> recentOffsets = new List<long[]>();
            int tokenCharCount = 0;
            ContextEditor saveDomainToken;
            do
            {
                currentOffset = this.wrapper.Position;
                tokenCharCount = this.pathEnabled.DisposeSelection.SplitIcon(this.addressCache, out saveDomainToken);
                if (saveDomainToken == ContextEditor.previousSession)
                {
                    // The last two numbers and their positions are kept as a sliding window, so
                    // that when an object keyword token arrives the object number, generation and
                    // start position are known.
                    num6 = num7;
                    offset = num4;
                    num7 = currentOffset;
                    num4 = (int)BuilderQueue.ListActivity(this.addressCache, 0, tokenCharCount);
                }

                if (saveDomainToken == ContextEditor.urlList)
                {
                    // Stores the object number, the generation and the position where the object
                    // number began. For example, a header at 3000 for object 12 generation 0
                    // becomes {12, 0, 3000}.
                    long[] entryOffsets = new long[] { offset, num4, num6 };
                    recentOffsets.Add(entryOffsets);
                    // The highest object number seen sets the table size and the Size written into
                    // synthesized trailers.
                    if (offset > num5)
                    {
                        num5 = offset;
                    }

                    PdfCosDictionary dictionary = this.NavigateConnection(ref encrypt, ref id);
                    if (dictionary != null)
                    {
                        // Trailer keys are accumulated across the file so later definitions
                        // override earlier ones; each match inserts a fresh trailer built from the
                        // running values.
                        if (dictionary.GetKeyValueAsString(PdfNames.Type, "") == BookmarkList.ProcessBookmark(457832))
                        {
                            if (dictionary[PdfNames.Encrypt] != null)
                            {
                                encrypt = dictionary[PdfNames.Encrypt];
                            }

                            if (dictionary[PdfNames.ID] != null)
                            {
                                id = dictionary[PdfNames.ID];
                            }

                            if (dictionary[PdfNames.Root] != null)
                            {
                                root = dictionary[PdfNames.Root];
                            }

                            if (dictionary[PdfNames.Info] != null)
                            {
                                info = dictionary[PdfNames.Info];
                            }

                            if (dictionary[PdfNames.Prev] != null)
                            {
                                prev = dictionary[PdfNames.Prev];
                            }

                            // The synthesized trailer keeps the stream data of a cross-reference
                            // stream so RemoveConfig can decode it afterwards.
                            var item = new PdfCosStream(dictionary.TestDrive);
                            item[PdfNames.Size] = new PdfCosNumber(num5 + 1L);
                            var stream2 = dictionary as PdfCosStream;

                            if (stream2 != null)
                            {
                                item.InternalStream = stream2.InternalStream;
                            }

                            item[PdfNames.Root] = root;
                            item[PdfNames.Encrypt] = encrypt;
                            item[PdfNames.Info] = info;
                            item[PdfNames.Prev] = prev;
                            item[PdfNames.ID] = id;
                            this.nodeToken.Insert(0, item);
                        }
                    }
                }

                // A dictionary outside any object is taken as a classic trailer and merged the
                // same way.
                if (saveDomainToken == ContextEditor.addressCache)
                {
                    var dictionary = this.pathEnabled.ListActivity(this.addressCache, 0L, 0);
                    if (dictionary[PdfNames.Encrypt] != null)
                    {
                        encrypt = dictionary[PdfNames.Encrypt];
                    }

                    if (dictionary[PdfNames.ID] != null)
                    {
                        id = dictionary[PdfNames.ID];
                    }

                    if (dictionary[PdfNames.Root] != null)
                    {
                        root = dictionary[PdfNames.Root];
                    }

                    if (dictionary[PdfNames.Info] != null)
                    {
                        info = dictionary[PdfNames.Info];
                    }

                    if (dictionary[PdfNames.Prev] != null)
                    {
                        prev = dictionary[PdfNames.Prev];
                    }

                    var item = new PdfCosDictionary();
                    item[PdfNames.Size] = new PdfCosNumber(num5 + 1L);
                    item[PdfNames.Root] = root;
                    item[PdfNames.Encrypt] = encrypt;
                    item[PdfNames.Info] = info;
                    item[PdfNames.Prev] = prev;
                    item[PdfNames.ID] = id;
                    this.nodeToken.Insert(0, item);
                }

                if (saveDomainToken == ContextEditor.dataCache)
                {
                    // One byte is consumed after this token kind so the scan moves forward.
                    int num8 = this.wrapper.ReadByte();
                }
            }
            while (saveDomainToken != ContextEditor.propStoreInitialized);

            FreeResource(num5 + 1L);
            for (int index = 0; index < recentOffsets.Count; index++)
            {
                var recentOffset = recentOffsets[index];
                offset = recentOffset[0];
                num4 = (int)recentOffset[1];
                num6 = recentOffset[2];
                // Entries are written in file order, so a later definition of the same object
                // number replaces an earlier one.
                this.lineCollection[offset] = new PdfXrefEntry(num6, (int)num4, 'n');
            }

            // Entries from cross-reference streams only fill empty slots, so objects found by the
            // scan take precedence; the shift is 0 because scanned offsets are already absolute.
            for (int index = 0; index < this.nodeToken.Count; index++)
            {
                var item = this.nodeToken[index] as PdfCosStream;
                if (item != null)
                {
                    int num10 = item.ExtractToolbox(BookmarkList.ProcessBookmark(26562), 0);
                    bool flag = this.RemoveConfig(item, num10, 0);
                }
            }

            // Slot 0 is always reset to a free entry after the rebuild.
            this.lineCollection[0] = new PdfXrefEntry(0L, 65536, 'f');
            return true;
        }

        private PdfCosDictionary NavigateConnection(ref PdfCosObject wrapper, ref PdfCosObject pathEnabled)
        {
            ContextEditor editor;
            long num2 = 0L;
            long position2 = 0L;
            // NavigateConnection reads the object body after an object header during the scan. It
            // returns the parsed dictionary and moves the reader past any stream data, reading
            // that data when the object's type is the one compared against
            // BookmarkList.ProcessBookmark(457832). Encrypt and ID values from such a dictionary
            // are handed back through the ref parameters.
            PdfCosDictionary dictionary = null;
            String str = null;

            int num = this.pathEnabled.DisposeSelection.SplitIcon(this.addressCache, out editor);
            long position;
            if (editor == ContextEditor.addressCache)
            {
                dictionary = this.pathEnabled.ListActivity(this.addressCache, 0L, 0);
                if (dictionary == null)
                {
                    // A dictionary opener that does not parse into a dictionary aborts the
                    // rebuild.
                    throw new PdfInvalidDataException(BookmarkList.ProcessBookmark(486201));
                }

                str = dictionary.SortActivator(BookmarkList.ProcessBookmark(24321), "");
                if (str == BookmarkList.ProcessBookmark(457832))
                {
                    if (dictionary[PdfNames.Encrypt] != null)
                    {
                        wrapper = dictionary[PdfNames.Encrypt];
                    }

                    if (dictionary[PdfNames.ID] != null)
                    {
                        pathEnabled = dictionary[PdfNames.ID];
                    }
                }

                string str2 = dictionary.SortActivator(BookmarkList.ProcessBookmark(439), "");
                // num2 is the data length declared by the key from
                // BookmarkList.ProcessBookmark(454103), defaulting to 0.
                num2 = dictionary.ExtractToolbox(BookmarkList.ProcessBookmark(454103), 0);
                // A zero length with an indirect Length, or with the name from
                // BookmarkList.ProcessBookmark(12840), is raised to 1, so that the data handling
                // below still runs.
                if ((num2 == 0L) && ((dictionary[PdfNames.Length] is PdfCosIndirectReference) || (str2 == BookmarkList.ProcessBookmark(12840))))
                {
                    num2 += 1L;
                }
            }

            position = this.pathEnabled.PublishTeltanex.Position;
            int num3 = this.pathEnabled.DisposeSelection.SplitIcon(this.addressCache, out editor);
            // A number right after the dictionary means the next object header has started; the
            // reader is rewound so the caller's scan sees that number.
            if ((editor == ContextEditor.previousSession) && (dictionary != null))
            {
                this.pathEnabled.PublishTeltanex.Position = position;
                return dictionary;
            }

            // Skips tokens until one of the four kinds that ends an object body or starts stream
            // data.
            while (((editor != ContextEditor.dataCache) && (editor != ContextEditor.nodeToken)) && ((editor != ContextEditor.firstQuery) && (editor != ContextEditor.propStoreInitialized)))
            {
                this.pathEnabled.DisposeSelection.SplitIcon(this.addressCache, out editor);
            }

            if (editor == ContextEditor.firstQuery)
            {
                // One line break after the data keyword is consumed: a carriage return, plus a
                // following line feed if present.
                int num4 = this.wrapper.ReadByte();
                if (num4 == 13)
                {
                    num4 = this.wrapper.Peek();
                    if (num4 == 10)
                    {
                        int num5 = this.wrapper.ReadByte();
                    }
                }

                position2 = this.wrapper.Position;
                if (num2 > 0L)
                {
                    if (str == BookmarkList.ProcessBookmark(457832))
                    {
                        var stream = new PdfCosStream(dictionary.TestDrive);
                        long available = this.wrapper.Length - position2;
                        // The read is capped by the bytes left in the file. Example: a declared
                        // 500 with 200 bytes remaining reads 200 bytes.
                        byte[] buffer = new byte[Math.Min(num2, Math.Max(available, 0L))];
                        int num6 = this.wrapper.Read(buffer, 0, buffer.Length);
                        var stream2 = new PdfBlockStream();
                        stream2.Write(buffer, 0, buffer.Length);
                        stream.InternalStream = stream2;
                        dictionary = stream;
                    }
                    else
                    {
                        // For other streams the declared length is trusted when the token after
                        // the data is of kind ContextEditor.versionAvailable.
                        this.wrapper.Position = position2 + num2;
                        int num7 = this.pathEnabled.DisposeSelection.SplitIcon(this.addressCache, out editor);
                        if (editor != ContextEditor.versionAvailable)
                        {
                            this.wrapper.Position = position2;
                            byte[] buffer2 = new byte[] { 0x65, 110, 100, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6d };
                            byte[] pattern = new byte[] { 0x65, 110, 100, 0x6f, 0x62, 0x6a };
                            int count = pattern.Length;
                            this.wrapper.Read(this.addressCache, 0, count);
                            // Otherwise a six-byte window slides forward one byte at a time until
                            // it matches either the first six bytes of the nine-byte pattern, the
                            // six-byte pattern, or the end of the file, which leaves the reader
                            // past the data.
                            while ((!BuilderToken.SplitImage(this.addressCache, 0, buffer2, 0, count) && !BuilderToken.SplitImage(this.addressCache, 0, pattern, 0, count)) && ((num4 = this.wrapper.ReadByte()) != -1))
                            {
                                for (int index = 0; index < (count - 1); index++)
                                {
                                    this.addressCache[index] = this.addressCache[index + 1];
                                }

                                this.addressCache[count - 1] = (byte)num4;
                            }

                            num2 = ((this.wrapper.Position - position2) - count);
                        }
                    }
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Installs the catalog from the object already cached on the Root entry of the first
        /// trailer, without resolving it. The Root entry must already hold its parsed object, for
        /// example after DeployPackage or CheckToolbar.
        /// </summary>
        internal void ViewXmlFile()
        {
            PdfCosIndirectReference rootReference = this.nodeToken[0][PdfNames.Root] as PdfCosIndirectReference;
            if (rootReference != null)
            {
                PdfXrefEntry entry = this.lineCollection[rootReference.ObjectNumber];
                this.lineInitialized = new DeploymentService(entry.ReferencedObject as PdfCosDictionary);
            }
        }
    }
}
