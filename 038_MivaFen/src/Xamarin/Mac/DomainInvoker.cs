/*
 * Reads a PDF file from a stream by locating its cross-reference data and trailers, then fills
 * `address`, a table indexed by object number whose entries cache each object once it is parsed.
 * `EnableComponent` runs the normal path: header, `startxref`, then the chain of xref sections
 * through `HideStub`. `InsertWindow` instead builds the table by scanning every token in the file.
 * `ReduceStream` is the single resolver that the other methods use to turn an indirect reference
 * into an object and cache it. The other methods then walk the catalog, page tree, name trees,
 * form and optional-content dictionaries, replacing references with resolved objects in place. All
 * parsing shares one stream position and the `windowSet` buffer, so every call depends on where
 * earlier calls left the stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Methods that index `address` need `EnableComponent` or `InsertWindow` to have filled it
    /// first, and methods that read `nextVariable` need `DisableMethod` or `EnableServer` to have
    /// set it. Nearly every method seeks the shared stream without restoring its position.
    /// </summary>
    internal class DomainInvoker
    {
        /// <summary>
        /// Wrapper around the caller's stream. Every `Seek`, `Read` and `ReadByte` in this class
        /// moves this one position, so a method must seek before it parses.
        /// </summary>
        private AddinContext firstGenerator;
        /// <summary>
        /// Parser built over `firstGenerator`. Its `RebuildRegistry` yields tokens, `QuoteBookmark`
        /// parses an object at the current position, `OrderBuilder` parses a dictionary, and
        /// `EditDomain` reads stream data.
        /// </summary>
        private TextFileStack childData;
        /// <summary>
        /// Security handler passed to every `ReduceStream` call. It is reset to a `PathToken`
        /// before the encryption setup and replaced by the handler that
        /// `PdfStandardSecurityHandler` builds. `SplitMemory` skips the `ToggleTreeNode` pass when
        /// the handler is still a `PathToken`.
        /// </summary>
        private PdfSecurityHandler addressDisposed;
        /// <summary>
        /// Text taken from the three bytes after the header signature by `LoadPlugin`. It is
        /// exposed through `AddDomain`.
        /// </summary>
        private string sessionList;
        /// <summary>
        /// Offset of the first xref section, parsed from the number after the last `startxref` in
        /// the file tail by `ListPartition`.
        /// </summary>
        private long nextOptions;
        /// <summary>
        /// Set by the first `FormatPage` call that finds an xref section, so `childManager` records
        /// only the kind of that first section.
        /// </summary>
        private bool currentNames;
        /// <summary>
        /// True when the first xref section found starts with a digit (a stream object), false when
        /// it starts with 'x' (a table).
        /// </summary>
        private bool childManager;
        /// <summary>
        /// Trailer dictionaries, one per xref section read. `HideStub` appends them in the order it
        /// reads them, so index 0 is the section `startxref` points to. `InsertWindow` inserts at
        /// the front instead, so there index 0 is the last trailer the scan met.
        /// </summary>
        private List<PdfCosDictionary> rootMessage;
        /// <summary>
        /// Catalog wrapper. `DisableMethod` and `EnableServer` set it, and page, name-tree and form
        /// lookups all start from it.
        /// </summary>
        private XmlFileStream nextVariable;
        /// <summary>
        /// Dictionary found under `PdfNames.OCProperties` by `BatchBuildDatabase`. It is held here
        /// only and is not written back into the catalog.
        /// </summary>
        private PdfCosDictionary captionID;
        /// <summary>
        /// Dictionary found under `PdfNames.AcroForm` by `TestCondition`. It is held here only and
        /// is not written back into the catalog.
        /// </summary>
        private PdfCosDictionary lineToken;
        /// <summary>
        /// Dictionary resolved from the first trailer's `PdfNames.Info` reference by `PrintMemory`.
        /// It stays null when `Info` is missing or is not an indirect reference.
        /// </summary>
        private PdfCosDictionaryContainer parentOutput;
        /// <summary>
        /// Xref entries indexed by object number, with `Type` 'n' (offset in file), 'o' (inside the
        /// object stream whose number is held in `Offset`) or 'f' (free). `ReferencedObject` caches
        /// the parsed object, and null means not yet loaded. `ExtractStub` only grows this array
        /// and never shrinks it.
        /// </summary>
        private PdfXrefEntry[] address;
        /// <summary>
        /// Leaf page dictionaries collected, wrapped as containers, by the page-tree walks in the
        /// order they are met. `ReduceMemory` clears it between its two passes.
        /// </summary>
        private List<PdfCosDictionaryContainer> rootSession;
        /// <summary>
        /// `OriginalObjectNumber` values of leaf pages in the order `SplitToolbar` and
        /// `AddDockingPane` meet them. `ChangeCommand` turns an object number back into a position
        /// in this list.
        /// </summary>
        private List<long> categoryAvailable;
        /// <summary>
        /// Page count read by `OpenDatabase`. `CloseQueue`, `AddIcon` and `ShowAction` reject page
        /// indices outside `0..lineCount-1`.
        /// </summary>
        private int lineCount;
        /// <summary>
        /// 5 MB scratch buffer reused for tokens, object parsing and stream reads. Any parse call
        /// overwrites it, so its contents are only valid until the next call.
        /// </summary>
        private byte[] windowSet = new byte[5 * 1024 * 1024];

        /// <summary>
        /// `address` stays null here. It is allocated by `ExtractStub` during xref parsing, so
        /// `ReduceStream` and the table walks must not run before that.
        /// </summary>
        internal DomainInvoker(Stream firstGenerator)
        {
            this.firstGenerator = new AddinContext(firstGenerator);
            this.childData = new TextFileStack(this.firstGenerator);
            this.rootMessage = new List<PdfCosDictionary>();
            this.rootSession = new List<PdfCosDictionaryContainer>();
            this.categoryAvailable = new List<long>();
        }

        internal void PublishVector(string firstGenerator)
        {
            if (this.rootMessage.Count == 0)
            {
                // No trailer has been collected yet, which means the xref sections have not been
                // parsed.
                throw new PdfInvalidDataException(BookmarkSet.RegisterOutline(486032));
            }

            PdfCosDictionary cosDict = null;

            // Resets the handler to a `PathToken` before the dictionary stored under this key is
            // resolved, so that read does not go through any handler left from an earlier call.
            this.addressDisposed = new PathToken();

            // The trailer may hold this entry either as an indirect reference or as an inline
            // dictionary. Both forms are handled, and `cosDict` stays null when neither matches.
            PdfCosIndirectReference ref1 = this.rootMessage[0][BookmarkSet.RegisterOutline(453022)] as PdfCosIndirectReference;

            if (ref1 != null)
            {
                cosDict = this.ReduceStream(ref1, this.addressDisposed) as PdfCosDictionary;
            }
            else
            {
                cosDict = this.rootMessage[0][BookmarkSet.RegisterOutline(453022)] as PdfCosDictionary;
            }

            if (cosDict != null)
            {
                // Replaces nested indirect references inside the dictionary with their objects
                // before the handler reads it. A false second argument leaves container object
                // numbers unchanged.
                this.UpdateRegistry(cosDict, false, true);

                byte[] fileID = null;

                // The first element of the array found under the `RegisterOutline(26399)` key
                // becomes the file identifier, given as binary bytes.
                PdfCosArray idArray = this.rootMessage[0][BookmarkSet.RegisterOutline(26399)] as PdfCosArray;

                if (idArray != null)
                {
                    // An array with only one element leaves `fileID` null, and the handler is then
                    // built without it.
                    if (idArray.Length > 1)
                    {
                        fileID = (idArray[0] as PdfCosString).BinaryValue;
                    }
                }

                // Builds the handler from the dictionary, the identifier and the caller's string.
                // From here on, every `ReduceStream` call receives this handler.
                this.addressDisposed = PdfStandardSecurityHandler.DeployStub(cosDict, fileID, firstGenerator);

                // The parser keeps its own reference to the handler so that stream data it reads
                // later uses the same handler.
                this.childData.RemoveEditor = this.addressDisposed;
            }
        }

        /// <summary>
        /// Builds the same handler as `PublishVector`, then checks the caller's string with
        /// `AddDomain` when `childData` is 1, or with `LoadCondition` when it is 2. It returns true
        /// when the trailer entry is not an indirect reference, when it does not resolve to a
        /// container, or when `childData` is any other value. It expects at least one trailer in
        /// `rootMessage`. Unlike `PublishVector`, the handler is stored only in `addressDisposed`,
        /// and the parser's `RemoveEditor` is left unchanged.
        /// </summary>
        internal bool ListTeltanex(string firstGenerator, int childData)
        {
            bool result = true;
            this.addressDisposed = new PathToken();
            PdfCosIndirectReference reference = this.rootMessage[0][BookmarkSet.RegisterOutline(453022)] as PdfCosIndirectReference;

            if (reference != null)
            {
                // Only the indirect form is accepted here, and the target must be a
                // `PdfCosDictionaryContainer`. An inline dictionary skips the whole check.
                PdfCosDictionaryContainer cosDictionary = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionaryContainer;

                if (cosDictionary != null)
                {
                    this.UpdateRegistry(cosDictionary, false, true);
                    byte[] fileID = null;

                    PdfCosArray idArray = this.rootMessage[0][BookmarkSet.RegisterOutline(26399)] as PdfCosArray;

                    if (idArray != null)
                    {
                        if (idArray.Length > 1)
                        {
                            fileID = (idArray[0] as PdfCosString).BinaryValue;
                        }
                    }

                    byte[] encryptedVorderData;
                    byte[] vUserData;
                    byte[] eUserData;
                    byte[] vUserSaltData;
                    byte[] vUserKeySaltData;

                    // Besides the handler, this returns five byte arrays. The two checks below use
                    // only the first two.
                    this.addressDisposed = PdfStandardSecurityHandler.FormatVector(cosDictionary, fileID, firstGenerator, out encryptedVorderData, out vUserData, out eUserData, out vUserSaltData, out vUserKeySaltData);

                    switch (childData)
                    {
                        case 1:

                            result = (this.addressDisposed as PdfStandardSecurityHandler).AddDomain(encryptedVorderData, vUserData);
                            break;

                        case 2:
                            result = (this.addressDisposed as PdfStandardSecurityHandler).LoadCondition(encryptedVorderData, vUserData);
                            break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the catalog through the first trailer's `PdfNames.Root` reference and throws when
        /// the reference is missing or does not resolve to a container. `addressDisposed` must
        /// already be set, because it is passed to `ReduceStream`.
        /// </summary>
        internal void DisableMethod()
        {
            PdfCosIndirectReference rootRef = this.rootMessage[0][PdfNames.Root] as PdfCosIndirectReference;

            if (rootRef == null)
            {
                throw new PdfInvalidDataException(BookmarkSet.RegisterOutline(486125));
            }

            PdfCosDictionaryContainer rootDictionary = this.ReduceStream(rootRef, this.addressDisposed) as PdfCosDictionaryContainer;

            if (rootDictionary == null)
            {
                throw new PdfInvalidDataException(BookmarkSet.RegisterOutline(486202));
            }

            // Copies the container's object number into both number properties and keeps its file
            // offset, so the wrapper can stand in for the parsed object.
            this.nextVariable = new XmlFileStream(rootDictionary);

            this.nextVariable.LoadPlugin = rootDictionary.LoadPlugin;
            this.nextVariable.OriginalObjectNumber = rootDictionary.LoadPlugin;
            this.nextVariable.FileOffset = rootDictionary.FileOffset;

            // Overwrites the cached object for the catalog's number, so any later `ReduceStream`
            // on that reference returns `nextVariable` rather than the raw container.
            this.address[rootDictionary.LoadPlugin].ReferencedObject = this.nextVariable;
        }

        /// <summary>
        /// Follows `OCProperties` to its `D` dictionary, then to the `ON`, `OFF` and `Locked`
        /// arrays. Each one may be inline or an indirect reference. A resolved child is written
        /// back into its parent, so later reads find the object directly. Any missing level simply
        /// stops the walk.
        /// </summary>
        internal void BatchBuildDatabase()
        {
            // The inline form is tried first. The reference form is tried only when the value is
            // not a dictionary.
            this.captionID = this.nextVariable[PdfNames.OCProperties] as PdfCosDictionary;

            if (this.captionID == null)
            {
                PdfCosIndirectReference reference = this.nextVariable[PdfNames.OCProperties] as PdfCosIndirectReference;

                if (reference != null)
                {
                    this.captionID = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionary;
                }
            }

            if (this.captionID != null)
            {
                PdfCosDictionary ocgsDictionary = this.captionID[PdfNames.D] as PdfCosDictionary;

                if (ocgsDictionary == null)
                {
                    PdfCosIndirectReference reference = this.captionID[PdfNames.D] as PdfCosIndirectReference;

                    if (reference != null)
                    {
                        ocgsDictionary = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionary;

                        if (ocgsDictionary != null)
                        {
                            // Writing the resolved `D` back into `captionID` means the next call
                            // finds it inline and skips `ReduceStream`.
                            this.captionID[PdfNames.D] = ocgsDictionary;
                        }
                    }
                }

                if (ocgsDictionary != null)
                {
                    // `ON`, `OFF` and `Locked` follow the same pattern. Only arrays are accepted,
                    // so a reference to any other type leaves the entry as it was.
                    PdfCosArray onArray = ocgsDictionary[PdfNames.ON] as PdfCosArray;

                    if (onArray == null)
                    {
                        PdfCosIndirectReference reference = ocgsDictionary[PdfNames.ON] as PdfCosIndirectReference;

                        if (reference != null)
                        {
                            onArray = this.ReduceStream(reference, this.addressDisposed) as PdfCosArray;

                            if (onArray != null)
                            {
                                ocgsDictionary[PdfNames.ON] = onArray;
                            }
                        }
                    }

                    PdfCosArray offArray = ocgsDictionary[PdfNames.OFF] as PdfCosArray;

                    if (offArray == null)
                    {
                        PdfCosIndirectReference reference = ocgsDictionary[PdfNames.OFF] as PdfCosIndirectReference;

                        if (reference != null)
                        {
                            offArray = this.ReduceStream(reference, this.addressDisposed) as PdfCosArray;

                            if (offArray != null)
                            {
                                ocgsDictionary[PdfNames.OFF] = offArray;
                            }
                        }
                    }

                    PdfCosArray lockedArray = ocgsDictionary[PdfNames.Locked] as PdfCosArray;

                    if (lockedArray == null)
                    {
                        PdfCosIndirectReference reference = ocgsDictionary[PdfNames.Locked] as PdfCosIndirectReference;

                        if (reference != null)
                        {
                            lockedArray = this.ReduceStream(reference, this.addressDisposed) as PdfCosArray;

                            if (lockedArray != null)
                            {
                                ocgsDictionary[PdfNames.Locked] = lockedArray;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows `AcroForm` to `DR` to `Font`, writing each resolved child back into its parent.
        /// It then expands every reference inside the font dictionary.
        /// </summary>
        internal void TestCondition()
        {
            this.lineToken = this.nextVariable[PdfNames.AcroForm] as PdfCosDictionary;

            if (this.lineToken == null)
            {
                PdfCosIndirectReference reference = this.nextVariable[PdfNames.AcroForm] as PdfCosIndirectReference;

                if (reference != null)
                {
                    this.lineToken = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionary;
                }
            }

            // When `AcroForm` is missing or is not a dictionary, `lineToken` stays null and
            // nothing below runs.
            if (this.lineToken != null)
            {
                PdfCosDictionary drDictionary = this.lineToken[PdfNames.DR] as PdfCosDictionary;

                if (drDictionary == null)
                {
                    PdfCosIndirectReference reference = this.lineToken[PdfNames.DR] as PdfCosIndirectReference;

                    if (reference != null)
                    {
                        drDictionary = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionary;

                        if (drDictionary != null)
                        {
                            this.lineToken[PdfNames.DR] = drDictionary;
                        }
                    }
                }

                if (drDictionary != null)
                {
                    PdfCosDictionary fontDictionary = drDictionary[PdfNames.Font] as PdfCosDictionary;

                    if (fontDictionary == null)
                    {
                        PdfCosIndirectReference reference = drDictionary[PdfNames.Font] as PdfCosIndirectReference;

                        if (reference != null)
                        {
                            fontDictionary = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionary;

                            if (fontDictionary != null)
                            {
                                drDictionary[PdfNames.Font] = fontDictionary;
                            }
                        }
                    }

                    if (fontDictionary != null)
                    {
                        // Passes false and true: nested containers keep their object numbers, and
                        // referenced streams may be reloaded.
                        this.UpdateRegistry(fontDictionary, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Reads `Info` from `rootMessage[0]`, so the result comes from whichever trailer was
        /// parsed or inserted first.
        /// </summary>
        internal void PrintMemory()
        {
            // Only an indirect reference is followed. An inline `Info` dictionary leaves
            // `parentOutput` unchanged.
            PdfCosIndirectReference infoRef = this.rootMessage[0][PdfNames.Info] as PdfCosIndirectReference;

            if (infoRef != null)
            {
                this.parentOutput = this.ReduceStream(infoRef, this.addressDisposed) as PdfCosDictionaryContainer;
            }
        }

        /// <summary>
        /// Runs two passes over the page tree, each guarded by a temporary marker key that it
        /// removes again on the way out. `Pages` must already hold a dictionary, which
        /// `OpenDatabase` puts there, and not a reference.
        /// </summary>
        internal void ReduceMemory()
        {
            PdfCosDictionary pages = this.nextVariable[PdfNames.Pages] as PdfCosDictionary;
            // The first pass sets `Parent` links and resolves intermediate nodes. It may also add
            // leaves to `rootSession`.
            this.ToggleTreeNode(pages);
            // Clears what the first pass added, so `rootSession` lists each leaf once, in the
            // order the second pass meets it.
            this.rootSession.Clear();
            // The second pass collects every leaf into `rootSession` and `categoryAvailable`, and
            // drops children that cannot be resolved.
            this.SplitToolbar(pages);
        }

        /// <summary>
        /// Resolves the catalog's `Pages` reference, stores the result back into the catalog, and
        /// reads the page count. After this, `Pages` holds a dictionary and not a reference, so a
        /// second call throws.
        /// </summary>
        internal PdfCosDictionary OpenDatabase()
        {
            PdfCosIndirectReference pageRootRef = this.nextVariable[PdfNames.Pages] as PdfCosIndirectReference;

            if (pageRootRef == null)
            {
                throw new PdfInvalidDataException(BookmarkSet.RegisterOutline(486273));
            }

            PdfCosDictionaryContainer pageRootDict = null;

            // The result must be either a plain dictionary or a container
            // (`PdfCosObjectType.Cos`). Any other type, or null, throws.
            PdfCosObject pageRootObj = this.ReduceStream(pageRootRef, this.addressDisposed);

            if (pageRootObj == null || (pageRootObj.Type != PdfCosObjectType.Dictionary && pageRootObj.Type != PdfCosObjectType.Cos))
            {
                throw new PdfInvalidDataException(BookmarkSet.RegisterOutline(486360));
            }
            else if (pageRootObj.Type == PdfCosObjectType.Dictionary)
            {
                // A plain dictionary is wrapped so that it carries the reference's object number,
                // like objects that arrive already as containers.
                pageRootDict = new PdfCosDictionaryContainer(pageRootObj as PdfCosDictionary);
                pageRootDict.LoadPlugin = pageRootRef.ObjectNumber;
                pageRootDict.OriginalObjectNumber = pageRootRef.ObjectNumber;
            }
            else
            {
                pageRootDict = pageRootObj as PdfCosDictionaryContainer;
            }

            // Writing the container back lets `ShowAction`, `ReduceMemory` and `TestProcess` read
            // `Pages` as a dictionary.
            this.nextVariable[PdfNames.Pages] = pageRootDict;

            if (pageRootDict[PdfNames.Count] != null)
            {
                // An indirect `Count` is replaced by its resolved value, so the `ListEmulator`
                // read below can see a number.
                if (pageRootDict[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
                {
                    PdfCosObject count = this.ReduceStream(pageRootDict[PdfNames.Count] as PdfCosIndirectReference, this.addressDisposed);
                    pageRootDict[PdfNames.Count] = count;
                }
            }

            // Reads the value under the `RegisterOutline(14248)` key. An absent or non-numeric
            // value gives 0, which makes every page index out of range.
            this.lineCount = pageRootDict.ListEmulator(BookmarkSet.RegisterOutline(14248), 0);
            return pageRootDict;
        }

        /// <summary>
        /// Recursive first pass over a page-tree node. Whether its kids are treated as inner nodes
        /// or as leaves depends on comparing the number of kids with the value under the
        /// `RegisterOutline(14248)` key. For example, 3 kids with a count of 3 take the leaf
        /// branch, while 3 kids with a count of 10 take the recursive branch.
        /// </summary>
        private void ToggleTreeNode(PdfCosDictionary firstGenerator)
        {
            // The marker key means this node is already being visited. Returning here stops cycles
            // and repeated visits of shared nodes during this pass.
            if (firstGenerator[BookmarkSet.RegisterOutline(486433)] != null)
            {
                return;
            }

            // The marker stays set while the subtree is walked and is removed at the end of the
            // method, so a later pass can visit the node again.
            firstGenerator[BookmarkSet.RegisterOutline(486433)] = PdfCosNull.OpenBitmap;

            PdfCosArray kids = firstGenerator[PdfNames.Kids] as PdfCosArray;

            if (kids == null)
            {
                PdfCosIndirectReference reference = firstGenerator[PdfNames.Kids] as PdfCosIndirectReference;

                if (reference != null)
                {
                    kids = this.ReduceStream(reference, this.addressDisposed) as PdfCosArray;
                }
            }

            // A missing value gives 0. So any non-empty `Kids` array whose node has no count goes
            // to the recursive branch.
            int kidsCount = firstGenerator.ListEmulator(BookmarkSet.RegisterOutline(14248), 0);

            if (kids != null)
            {
                // A mismatch means some kid covers more than one page, so every kid is resolved
                // and visited as an inner node.
                if (kids.Length != kidsCount)
                {
                    // Only kids held as references are resolved. Each resolved kid replaces the
                    // reference in the array and gets this node as its `Parent`. A leaf reached
                    // this way has no `Kids`, so its own call does nothing and it is not added to
                    // `rootSession`.
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosIndirectReference reference = kids[i] as PdfCosIndirectReference;

                        if (reference != null)
                        {
                            PdfCosDictionary kidDict = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionary;

                            if (kidDict != null)
                            {
                                // Setting `Parent` to the dictionary itself, not a reference, lets
                                // `QuoteForm`, `ExtractIcon` and `ClearOptions` climb the tree
                                // without resolving.
                                kidDict[PdfNames.Parent] = firstGenerator;
                                kids[i] = kidDict;
                                this.ToggleTreeNode(kidDict);
                            }
                        }
                    }

                    kids.ProcessResource = false;
                }
                else
                {
                    // Leaf branch: only kids that are already dictionaries are kept. A kid still
                    // held as a reference is skipped and is not added to `rootSession`.
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosDictionary kidDict = kids[i] as PdfCosDictionary;

                        if (kidDict != null)
                        {
                            kidDict[PdfNames.Parent] = firstGenerator;

                            // A plain dictionary gets a new container for `rootSession`, but the
                            // `Kids` array keeps the original dictionary.
                            PdfCosDictionaryContainer kidDictContainer = kidDict as PdfCosDictionaryContainer;

                            if (kidDictContainer == null)
                            {
                                kidDictContainer = new PdfCosDictionaryContainer(kidDict);
                            }

                            this.rootSession.Add(kidDictContainer);
                        }
                    }
                }
            }

            // Removes the visit marker added above, so later passes and `ShowAction` do not
            // mistake this node for one being visited.
            firstGenerator.ShowAction(BookmarkSet.RegisterOutline(486433));
            firstGenerator.ProcessResource = false;
        }

        /// <summary>
        /// Second page-tree pass. It resolves `Kids` and `Parent`, recurses into every dictionary
        /// kid, and records each leaf in `rootSession` and `categoryAvailable`. It uses the same
        /// marker key as `ToggleTreeNode`, so re-entrant visits return at once. A kid that cannot
        /// be resolved is removed, and every ancestor's `Count` drops by one.
        /// </summary>
        internal void SplitToolbar(PdfCosDictionary firstGenerator)
        {
            if (firstGenerator[BookmarkSet.RegisterOutline(486433)] != null)
            {
                return;
            }

            // Becomes true only when a leaf is wrapped and swapped into its parent's `Kids` array.
            // It is then stored in `ProcessResource`.
            bool fixParent = false;
            firstGenerator[BookmarkSet.RegisterOutline(486433)] = PdfCosNull.OpenBitmap;

            PdfCosArray kids = firstGenerator[PdfNames.Kids] as PdfCosArray;

            if (kids == null)
            {
                PdfCosIndirectReference reference = firstGenerator[PdfNames.Kids] as PdfCosIndirectReference;

                if (reference != null)
                {
                    kids = this.ReduceStream(reference, this.addressDisposed) as PdfCosArray;
                }
            }

            // A `Parent` reference is replaced by its resolved object. The leaf branch below needs
            // the parent as a container object to find its `Kids` array.
            PdfCosIndirectReference parentRef = firstGenerator[PdfNames.Parent] as PdfCosIndirectReference;

            if (parentRef != null)
            {
                firstGenerator[PdfNames.Parent] = this.ReduceStream(parentRef, this.addressDisposed);
            }

            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    // Each kid may already be a dictionary from the first pass, or may still be a
                    // reference.
                    PdfCosDictionary kidDict = kids[i] as PdfCosDictionary;

                    if (kidDict == null)
                    {
                        PdfCosIndirectReference reference = kids[i] as PdfCosIndirectReference;

                        if (reference != null)
                        {
                            kidDict = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionary;
                        }
                    }

                    // A resolved kid is written back, so the tree holds objects from here on.
                    if (kidDict != null)
                    {
                        kids[i] = kidDict;
                        this.SplitToolbar(kidDict);
                    }
                    else
                    {
                        // Removing the unresolvable kid shifts the next one into slot `i`. `--i`
                        // makes the loop visit that slot again.
                        kids.RemoveAt(i);
                        --i;
                        PdfCosDictionary parentDict = firstGenerator;
                        PdfCosDictionary parentParentDict = firstGenerator;

                        // Walks from this node to the root through `Parent` and decrements each
                        // `Count`. For example, removing one kid under a node with `Count` 3 whose
                        // root has `Count` 12 leaves 2 and 11. A count of 0 or a missing count is
                        // left as it is, so it never goes negative.
                        while (parentDict != null)
                        {
                            int count = parentDict.ListEmulator(PdfNames.Count, 0);

                            if (count != 0)
                            {
                                --count;
                                parentDict[PdfNames.Count] = new PdfCosNumber(count);
                            }

                            // Each ancestor's `Parent` may be a dictionary or still a reference,
                            // so both forms are tried.
                            parentParentDict = parentDict[PdfNames.Parent] as PdfCosDictionary;

                            if (parentParentDict == null)
                            {
                                PdfCosIndirectReference reference = parentDict[PdfNames.Parent] as PdfCosIndirectReference;

                                if (reference != null)
                                {
                                    parentParentDict = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionary;
                                }
                            }

                            parentDict = parentParentDict;
                        }
                    }
                }

                kids.ProcessResource = false;
            }
            else
            {
                // No `Kids` means a leaf. A plain dictionary is wrapped so that it can go into
                // `rootSession` and report an `OriginalObjectNumber`.
                PdfCosDictionaryContainer kidDictContainer = firstGenerator as PdfCosDictionaryContainer;
                if (kidDictContainer == null)
                {
                    kidDictContainer = new PdfCosDictionaryContainer(firstGenerator);
                    PdfCosDictionaryContainer parentDictContainer = kidDictContainer[PdfNames.Parent] as PdfCosDictionaryContainer;

                    if (parentDictContainer != null)
                    {
                        PdfCosArray parentKids = parentDictContainer[PdfNames.Kids] as PdfCosArray;

                        if (parentKids != null)
                        {
                            // The wrapper replaces the original dictionary at the same position in
                            // the parent's `Kids` array, so the tree and `rootSession` hold the
                            // same object. If the original is not found there, the tree keeps the
                            // plain dictionary.
                            int itemIndex = parentKids.IndexOf(firstGenerator);

                            if (itemIndex != -1)
                            {
                                parentKids[itemIndex] = kidDictContainer;
                                // Clears the visit-marker key on the new container, which was
                                // built after `firstGenerator` received the marker.
                                kidDictContainer.ShowAction(BookmarkSet.RegisterOutline(486433));
                                fixParent = true;
                            }
                        }
                    }
                }

                // `rootSession` and `categoryAvailable` grow together here, so their positions
                // match for leaves that this branch records.
                this.rootSession.Add(kidDictContainer);

                if (kidDictContainer != null)
                {
                    this.categoryAvailable.Add(kidDictContainer.OriginalObjectNumber);
                }
            }

            // Removes the marker from the original node. `ProcessResource` is true only when the
            // node was swapped into its parent's `Kids`.
            firstGenerator.ShowAction(BookmarkSet.RegisterOutline(486433));
            firstGenerator.ProcessResource = fixParent;
        }

        /// <summary>
        /// Entry point for a third walk that records leaves. `Pages` must already be a dictionary,
        /// as `OpenDatabase` leaves it.
        /// </summary>
        internal void AddDockingPane()
        {
            PdfCosDictionary pages = this.nextVariable[PdfNames.Pages] as PdfCosDictionary;
            this.AddDockingPane(pages);
        }

        /// <summary>
        /// Marks and resolves only the root node itself. Each kid is handed to `SplitToolbar`,
        /// which walks the rest of the subtree and records leaves. A root without `Kids` is treated
        /// as the single leaf.
        /// </summary>
        private void AddDockingPane(PdfCosDictionary firstGenerator)
        {
            if (firstGenerator[BookmarkSet.RegisterOutline(486433)] != null)
            {
                return;
            }

            firstGenerator[BookmarkSet.RegisterOutline(486433)] = PdfCosNull.OpenBitmap;

            PdfCosArray kids = firstGenerator[PdfNames.Kids] as PdfCosArray;

            if (kids == null)
            {
                PdfCosIndirectReference reference = firstGenerator[PdfNames.Kids] as PdfCosIndirectReference;

                if (reference != null)
                {
                    kids = this.ReduceStream(reference, this.addressDisposed) as PdfCosArray;
                }
            }

            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary kidDict = kids[i] as PdfCosDictionary;

                    if (kidDict == null)
                    {
                        PdfCosIndirectReference reference = kids[i] as PdfCosIndirectReference;

                        if (reference != null)
                        {
                            kidDict = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionary;
                        }
                    }

                    if (kidDict != null)
                    {
                        kids[i] = kidDict;
                        // The recursion goes into `SplitToolbar`, not into this method, so
                        // unresolvable kids below the root are removed there with the `Count`
                        // adjustment. At the root level they are just skipped.
                        this.SplitToolbar(kidDict);
                    }
                }

                kids.ProcessResource = false;
            }
            else
            {
                // Records the root as the only page. This relies on the root being a
                // `PdfCosDictionaryContainer`, which `OpenDatabase` ensures.
                this.categoryAvailable.Add((firstGenerator as PdfCosDictionaryContainer).OriginalObjectNumber);
            }

            firstGenerator.ShowAction(BookmarkSet.RegisterOutline(486433));
            firstGenerator.ProcessResource = false;
        }

        /// <summary>
        /// Loads every entry that is not cached yet, working through the object numbers in order.
        /// For 'n' entries whose stream data is still missing, it reads the data using an indirect
        /// `Length`. For 'o' entries it unpacks the containing object stream. 'f' entries become
        /// the shared null object. Inside the `switch`, `continue` moves straight to the next
        /// entry.
        /// </summary>
        internal void ListVector()
        {
            for (int i = 0; i < this.address.Length; i++)
            {
                if (this.address[i] != null)
                {
                    if (this.address[i].ReferencedObject == null)
                    {
                        // Only empty cache slots are processed, so objects that `ReduceStream`
                        // already loaded are kept.
                        switch (this.address[i].Type)
                        {
                            // Seeks to the entry's offset and parses the object there. `true` is
                            // the same flag `ReduceStream` passes by default.
                            case 'n':
                                this.firstGenerator.Seek(this.address[i].Offset, SeekOrigin.Begin);
                                this.address[i].ReferencedObject = this.childData.QuoteBookmark(this.windowSet, true);
                                PdfCosStream stream = this.address[i].ReferencedObject as PdfCosStream;

                                if (stream == null)
                                {
                                    continue;
                                }

                                // A non-positive `CloneResource` means no data position was
                                // recorded for this stream, so there is nothing to read.
                                if (stream.CloneResource <= 0)
                                {
                                    continue;
                                }

                                if (stream.InternalStream != null)
                                {
                                    continue;
                                }

                                // Only streams whose `Length` is an indirect reference are
                                // completed here. Others stay as `QuoteBookmark` returned them.
                                PdfCosIndirectReference setRef = stream[PdfNames.Length] as PdfCosIndirectReference;

                                if (setRef == null)
                                {
                                    continue;
                                }

                                PdfCosNumber CryptLength = this.ReduceStream(setRef, this.addressDisposed) as PdfCosNumber;

                                // When the `Length` object cannot be resolved as a number, it is
                                // estimated as width times height times 3. For example, 100 by 50
                                // gives 15000 bytes, and a stream without those keys gives 0.
                                if (CryptLength == null)
                                {
                                    int width = stream.ListEmulator(PdfNames.Width, 0);
                                    int height = stream.ListEmulator(PdfNames.Height, 0);
                                    CryptLength = new PdfCosNumber(width * height * 3);
                                }

                                if (CryptLength == null)
                                {
                                    continue;
                                }

                                this.firstGenerator.Seek(stream.CloneResource, SeekOrigin.Begin);
                                // Reads `length` bytes from the stream's data position. The object
                                // number, generation and current handler are passed along for
                                // `EditDomain` to use.
                                int length = (int)CryptLength.Value;
                                stream.InternalStream = this.childData.EditDomain(length, (int)stream.LoadPlugin, (int)stream.SequenceNumber, this.addressDisposed, this.windowSet);
                                break;

                            case 'o':

                                // For an 'o' entry, `Offset` holds the containing stream's object
                                // number, so it is used as a reference with generation 0.
                                PdfCosIndirectReference streamReference = new PdfCosIndirectReference((int)this.address[i].Offset, 0);
                                PdfCosStream containerStream = this.ReduceStream(streamReference, this.addressDisposed) as PdfCosStream;

                                if (containerStream == null)
                                {
                                    continue;
                                }

                                // Parses every object in the container and fills each 'o' entry
                                // that points at it, not just entry `i`.
                                this.FreeClient(containerStream, i);
                                break;

                            // A free entry gets the shared null object, so later lookups return it
                            // without seeking.
                            case 'f':
                                this.address[i].ReferencedObject = PdfCosNull.OpenBitmap;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like `ListVector`, but streams with missing or empty data are not read right away. They
        /// are collected and handled together by `SplitMemory` after every other entry is loaded,
        /// so that their `Length` objects and the full offset table are available. Object streams
        /// found here are filled at once.
        /// </summary>
        internal void AddPackage()
        {
            // Maps object number to a stream still waiting for its data. Keys come from `i`, so
            // they match indices into `address`.
            Dictionary<int, PdfCosStream> crypt = new Dictionary<int, PdfCosStream>();

            for (int i = 0; i < this.address.Length; i++)
            {
                if (this.address[i] != null)
                {
                    if (this.address[i].ReferencedObject == null)
                    {
                        switch (this.address[i].Type)
                        {
                            case 'n':
                                this.firstGenerator.Seek(this.address[i].Offset, SeekOrigin.Begin);
                                this.address[i].ReferencedObject = this.childData.QuoteBookmark(this.windowSet, true);
                                PdfCosStream stream = this.address[i].ReferencedObject as PdfCosStream;

                                if (stream == null)
                                {
                                    continue;
                                }

                                if (stream.CloneResource <= 0)
                                {
                                    continue;
                                }

                                // A stream that already has data is skipped only when that data is
                                // non-empty. An empty data stream is queued again.
                                if (stream.InternalStream != null)
                                {
                                    if (stream.InternalStream.Length != 0)
                                    {
                                        continue;
                                    }
                                }

                                // Queued for `SplitMemory`, which works out each length from the
                                // declared value or from the gap to the next object's offset.
                                crypt[i] = stream;
                                break;

                            // The container's own data is loaded here before unpacking, because
                            // `FreeClient` reads its decoded bytes.
                            case 'o':
                                PdfCosIndirectReference objectStreamReference = new PdfCosIndirectReference((int)this.address[i].Offset, 0);
                                PdfCosStream containerStream = this.ReduceStream(objectStreamReference, this.addressDisposed) as PdfCosStream;

                                if (containerStream == null)
                                {
                                    continue;
                                }

                                // Only a container without data is loaded here, and only when its
                                // `Length` is an indirect reference that resolves to a number.
                                if (containerStream.InternalStream == null)
                                {
                                    PdfCosIndirectReference setRef = containerStream[PdfNames.Length] as PdfCosIndirectReference;

                                    if (setRef != null)
                                    {
                                        PdfCosNumber CryptLength = this.ReduceStream(setRef, this.addressDisposed) as PdfCosNumber;

                                        if (CryptLength != null)
                                        {
                                            this.firstGenerator.Seek(containerStream.CloneResource, SeekOrigin.Begin);
                                            int length = (int)CryptLength.Value;

                                            containerStream.InternalStream = this.childData.EditDomain(length, (int)containerStream.LoadPlugin, (int)containerStream.SequenceNumber, this.addressDisposed, this.windowSet);
                                            // The container now has data, so it is removed from
                                            // the pending set to stop `SplitMemory` reading it a
                                            // second time.
                                            crypt.Remove((int)containerStream.OriginalObjectNumber);
                                        }
                                    }
                                }

                                // A container that still has no data cannot be unpacked, so its
                                // members stay unloaded.
                                if (containerStream.InternalStream == null)
                                {
                                    continue;
                                }

                                this.FreeClient(containerStream, i);
                                break;

                            case 'f':
                                this.address[i].ReferencedObject = PdfCosNull.OpenBitmap;
                                break;
                        }
                    }
                }
            }

            // The pending streams are processed only after the whole table pass, so their length
            // objects and neighbouring offsets are already loaded.
            if (crypt.Count > 0)
            {
                this.SplitMemory(crypt);
            }
        }

        /// <summary>
        /// Works out how many bytes to read for each pending stream and loads them. The declared
        /// `Length` is compared with the gap between the stream's data start and the next higher
        /// object offset in the table, or the file end. When the declared length is zero, or is
        /// shorter than the gap by more than 8, the gap is read instead without the handler. The
        /// data is then cut at the last `endstream` found and passed through the handler.
        /// </summary>
        private void SplitMemory(Dictionary<int, PdfCosStream> firstGenerator)
        {
            // Sorted offsets of every table entry. Null slots give zeros, and 'o' entries add
            // their container numbers.
            long[] offsets = this.EditIcon();

            foreach (KeyValuePair<int, PdfCosStream> pair in firstGenerator)
            {
                PdfCosStream stream = pair.Value;
                // Reads the value under the `RegisterOutline(439)` key as text, with an empty
                // string when it is absent. It is compared below to decide on a manual read.
                string filter = stream.ListMemory(BookmarkSet.RegisterOutline(439), string.Empty);

                PdfCosNumber CryptLength = null;

                PdfCosIndirectReference setLength = stream[PdfNames.Length] as PdfCosIndirectReference;

                if (setLength != null)
                {
                    CryptLength = this.ReduceStream(setLength, this.addressDisposed) as PdfCosNumber;
                }
                else
                {
                    CryptLength = stream[PdfNames.Length] as PdfCosNumber;
                }

                // With no usable `Length`, the length starts at 0, and the offset gap decides the
                // size.
                if (CryptLength == null)
                {
                    CryptLength = new PdfCosNumber(0);
                }

                bool setZeroLength = false;

                // Moves the shared stream to the start of the stream data, which both read paths
                // below expect.
                this.firstGenerator.Seek(stream.CloneResource, SeekOrigin.Begin);
                int length = (int)CryptLength.Value;

                int deltaOffset = 0;
                // The stream object's own xref offset is the key for finding the next object in
                // the sorted list.
                long deltaPosition = this.address[pair.Key].Offset;
                // -1 means the offset is missing from the sorted list. `deltaOffset` then stays 0,
                // and only the declared length is used.
                int index = Array.IndexOf(offsets, deltaPosition);

                if (index != -1)
                {
                    // Skips every entry equal to this offset, so `index` stops at the first
                    // strictly larger one. That larger offset is where the next object starts.
                    for (; index < offsets.Length; index++)
                    {
                        if (offsets[index] != deltaPosition)
                        {
                            break;
                        }
                    }

                    // No larger offset exists, so the gap runs to the end of the parser's stream.
                    // For example, data at 1050 in a 5000-byte file gives 3950.
                    if (index == offsets.Length)
                    {
                        deltaOffset = (int)(this.childData.PrintBookmark.Length - stream.CloneResource);
                    }
                    else
                    {
                        deltaOffset = (int)(offsets[index] - stream.CloneResource);
                    }

                    // A zero length takes the whole gap. For example, xref offset 1000, data start
                    // 1050 and next object 1300 give 250 bytes.
                    if (length == 0)
                    {
                        length = deltaOffset;
                        setZeroLength = true;
                    }
                }

                // The non-short-circuit `&` makes a manual read needed only when the filter text
                // differs from `RegisterOutline(12840)` and the length came from the gap.
                bool shouldLoadManual = filter != BookmarkSet.RegisterOutline(12840) & setZeroLength;

                if (length > 0)
                {
                    // Subtracts the length of the `RegisterOutline(486450)` text from the gap,
                    // leaving room for what follows the data before the next object.
                    deltaOffset -= BookmarkSet.RegisterOutline(486450).Length;

                    // If the gap, after that subtraction, is more than 8 bytes longer than the
                    // declared length, the gap is used. For example, a declared length of 100 with
                    // a gap of 250 minus k reads 250 minus k bytes whenever k is under 142.
                    if (deltaOffset > length + 8)
                    {
                        shouldLoadManual = true;
                        length = deltaOffset;
                    }

                    // A gap of exactly 0 here means the stream gets an empty data block.
                    if (deltaOffset != 0)
                    {
                        if (shouldLoadManual)
                        {
                            // Reads with a fresh `PathToken` rather than the current handler. The
                            // handler is applied only after the data has been trimmed below.
                            stream.InternalStream = this.childData.EditDomain(length, (int)stream.LoadPlugin, (int)stream.SequenceNumber, new PathToken(), this.windowSet);
                            byte[] endStream = new byte[] { (byte)'e', (byte)'n', (byte)'d', (byte)'s', (byte)'t', (byte)'r', (byte)'e', (byte)'a', (byte)'m' };
                            byte[] testData = new byte[endStream.Length];

                            // Only data longer than the 9-byte marker is searched. Shorter data is
                            // cleared.
                            if (stream.InternalStream.Length > endStream.Length)
                            {
                                long p = stream.InternalStream.Length - endStream.Length;

                                // Searches backwards from the end for the last `endstream`.
                                // Stopping at p > 0 means a marker right at position 0 is not
                                // found.
                                for (; p > 0; p--)
                                {
                                    stream.InternalStream.Position = p;
                                    stream.InternalStream.Read(testData, 0, testData.Length);

                                    if (Component.PrintTextFile(endStream, 0, testData, 0, endStream.Length))
                                    {
                                        break;
                                    }
                                }

                                if (p > 0)
                                {
                                    // Truncates just before the marker, dropping the marker and
                                    // whatever was read after it.
                                    stream.InternalStream.SetLength(p);
                                }
                                else if (stream.InternalStream.Length <= ("endstream".Length + "\r\nendobj\r\n\r\n".Length))
                                {
                                    // No marker was found and the data is at most 21 bytes (9 +
                                    // 12). That is treated as no data, so the stream is cleared.
                                    stream.InternalStream.SetLength(0);
                                }
                            }
                            else
                            {
                                stream.InternalStream.SetLength(0);
                            }

                            // Empty data skips the handler pass.
                            if (stream.InternalStream.Length > 0)
                            {
                                // A `PathToken` handler leaves the data as read. Any other
                                // handler's `ToggleTreeNode` produces the stream that replaces it.
                                if (!(this.addressDisposed is PathToken))
                                {
                                    stream.InternalStream = this.addressDisposed.ToggleTreeNode(stream.InternalStream, (int)stream.LoadPlugin, (int)stream.SequenceNumber) as PdfStream;
                                }
                            }
                        }
                        else
                        {
                            // The declared length is used, and the current handler goes to
                            // `EditDomain` as in the other loaders.
                            stream.InternalStream = this.childData.EditDomain(length, (int)stream.LoadPlugin, (int)stream.SequenceNumber, this.addressDisposed, this.windowSet);
                        }
                    }
                    else
                    {
                        // A zero gap gives an empty data block instead of leaving the data null,
                        // so later loaders do not queue the stream again.
                        stream.InternalStream = new PdfBlockStream();
                    }
                }
                else
                {
                    // A non-positive length from every source also gives an empty block.
                    stream.InternalStream = new PdfBlockStream();
                }
            }
        }

        /// <summary>
        /// Copies every entry's `Offset` and sorts the result. `SplitMemory` looks up the next
        /// offset after an object in it with `Array.IndexOf`.
        /// </summary>
        private long[] EditIcon()
        {
            long[] result = new long[this.address.Length];

            for (int i = 0; i < this.address.Length; i++)
            {
                if (this.address[i] != null)
                {
                    // Null slots keep 0. After sorting they sit at the front, below every real
                    // file offset.
                    result[i] = this.address[i].Offset;
                }
            }

            Array.Sort<long>(result);
            return result;
        }

        /// <summary>
        /// Looks up the given key in the catalog, and falls back to the catalog's `Names`
        /// dictionary when the catalog lacks it. Whichever dictionary holds the key receives the
        /// resolved value, and containers, dictionaries and arrays also have their nested
        /// references resolved.
        /// </summary>
        internal void GenerateBuilder(string firstGenerator)
        {
            PdfCosDictionary d = this.nextVariable;

            // `d` records which dictionary held the key, so the resolved value is written back to
            // that same place.
            PdfCosObject obj = d[firstGenerator];

            // The `Names` fallback is tried only when the catalog has no entry at all. A catalog
            // entry of any type is used as it is.
            if (obj == null)
            {
                PdfCosDictionary names = this.nextVariable[PdfNames.Names] as PdfCosDictionary;

                if (names == null)
                {
                    PdfCosIndirectReference reference = this.nextVariable[PdfNames.Names] as PdfCosIndirectReference;

                    if (reference != null)
                    {
                        names = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionary;

                        if (names != null)
                        {
                            this.nextVariable[PdfNames.Names] = names;
                        }
                    }
                }

                // `Names` is used only as a dictionary, after the reference (if any) has been
                // resolved and stored in the catalog.
                if (names != null)
                {
                    d = names;
                    obj = d[firstGenerator];
                }
            }

            if (obj != null)
            {
                if (obj.Type == PdfCosObjectType.IndirectReference)
                {
                    obj = this.ReduceStream(obj as PdfCosIndirectReference, this.addressDisposed);
                }
            }

            if (obj != null)
            {
                // Replaces the reference with its object, so the next lookup skips `ReduceStream`.
                d[firstGenerator] = obj;

                // Only containers, dictionaries and arrays can hold further references, so scalars
                // are not expanded.
                if (obj.Type == PdfCosObjectType.Cos || obj.Type == PdfCosObjectType.Dictionary || obj.Type == PdfCosObjectType.Array)
                {
                    this.UpdateRegistry(obj, false, true);
                }
            }
        }

        /// <summary>
        /// Runs the first page-tree pass so that page nodes have `Parent` links. It then resolves
        /// the catalog's `Outlines` dictionary and expands its references. The resolved outline is
        /// returned to the caller and is not stored in the catalog.
        /// </summary>
        internal PdfCosDictionary TestProcess()
        {
            // `Pages` must already be a dictionary. A reference here gives null through `as`.
            this.ToggleTreeNode(this.nextVariable[PdfNames.Pages] as PdfCosDictionary);
            PdfCosDictionary output = this.nextVariable[PdfNames.Outlines] as PdfCosDictionary;

            if (output == null)
            {
                PdfCosIndirectReference reference = this.nextVariable[PdfNames.Outlines] as PdfCosIndirectReference;

                if (reference != null)
                {
                    output = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionary;
                }
            }

            // `true` for `childData` makes `UpdateRegistry` set every container it reaches to
            // `LoadPlugin` 0 and `ProcessResource` true.
            if (output != null)
            {
                this.UpdateRegistry(output, true, true);
            }

            return output;
        }

        /// <summary>
        /// Resolves `Names`, writes it back into the catalog, then resolves its `JavaScript` entry,
        /// writes that back, and expands it.
        /// </summary>
        internal void CheckOutline()
        {
            PdfCosDictionary nameTreeRoot = this.nextVariable[PdfNames.Names] as PdfCosDictionary;

            if (nameTreeRoot == null)
            {
                PdfCosIndirectReference reference = this.nextVariable[PdfNames.Names] as PdfCosIndirectReference;

                if (reference != null)
                {
                    nameTreeRoot = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionary;

                    if (nameTreeRoot != null)
                    {
                        this.nextVariable[PdfNames.Names] = nameTreeRoot;
                    }
                }
            }

            // Nothing is done when the catalog has no usable `Names` dictionary.
            if (nameTreeRoot != null)
            {
                PdfCosDictionary javaScript = nameTreeRoot[PdfNames.JavaScript] as PdfCosDictionary;

                if (javaScript == null)
                {
                    PdfCosIndirectReference reference = nameTreeRoot[PdfNames.JavaScript] as PdfCosIndirectReference;

                    if (reference != null)
                    {
                        javaScript = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionary;
                    }
                }

                // The resolved dictionary replaces the reference before the expansion, so the name
                // tree holds the object even if the walk throws.
                if (javaScript != null)
                {
                    nameTreeRoot[PdfNames.JavaScript] = javaScript;
                    this.UpdateRegistry(javaScript, true, true);
                }
            }
        }

        /// <summary>
        /// Same steps as `CheckOutline` for `EmbeddedFiles`. The argument is passed on as the flag
        /// `UpdateRegistry` forwards to `ReduceStream`.
        /// </summary>
        internal void UnregisterDirectory(bool firstGenerator)
        {
            PdfCosDictionary nameTreeRoot = this.nextVariable[PdfNames.Names] as PdfCosDictionary;

            if (nameTreeRoot == null)
            {
                PdfCosIndirectReference reference = this.nextVariable[PdfNames.Names] as PdfCosIndirectReference;

                if (reference != null)
                {
                    nameTreeRoot = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionary;

                    if (nameTreeRoot != null)
                    {
                        this.nextVariable[PdfNames.Names] = nameTreeRoot;
                    }
                }
            }

            if (nameTreeRoot != null)
            {
                PdfCosDictionary embeddedFiles = nameTreeRoot[PdfNames.EmbeddedFiles] as PdfCosDictionary;

                if (embeddedFiles == null)
                {
                    PdfCosIndirectReference reference = nameTreeRoot[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;

                    if (reference != null)
                    {
                        embeddedFiles = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionary;
                    }
                }

                if (embeddedFiles != null)
                {
                    nameTreeRoot[PdfNames.EmbeddedFiles] = embeddedFiles;
                    // A false argument means streams already cached are never reparsed while this
                    // tree is walked.
                    this.UpdateRegistry(embeddedFiles, true, firstGenerator);
                }
            }
        }

        /// <summary>
        /// Same steps as `CheckOutline`, applied to the `Dests` entry of the names dictionary.
        /// </summary>
        internal void AddActivity()
        {
            PdfCosDictionary nameTreeRoot = this.nextVariable[PdfNames.Names] as PdfCosDictionary;

            if (nameTreeRoot == null)
            {
                PdfCosIndirectReference reference = this.nextVariable[PdfNames.Names] as PdfCosIndirectReference;

                if (reference != null)
                {
                    nameTreeRoot = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionary;

                    if (nameTreeRoot != null)
                    {
                        this.nextVariable[PdfNames.Names] = nameTreeRoot;
                    }
                }
            }

            if (nameTreeRoot != null)
            {
                PdfCosDictionary dests = nameTreeRoot[PdfNames.Dests] as PdfCosDictionary;

                if (dests == null)
                {
                    PdfCosIndirectReference reference = nameTreeRoot[PdfNames.Dests] as PdfCosIndirectReference;

                    if (reference != null)
                    {
                        dests = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionary;
                    }
                }

                if (dests != null)
                {
                    nameTreeRoot[PdfNames.Dests] = dests;
                    this.UpdateRegistry(dests, true, true);
                }
            }
        }

        /// <summary>
        /// Finds page `firstGenerator` in tree order and prepares it in place. `childData` expands
        /// the annotations, `addressDisposed` turns an indirect page content into an array, and
        /// resources and other referenced values are inlined. The index must lie in
        /// `0..lineCount-1`.
        /// </summary>
        internal PdfCosDictionary CloseQueue(int firstGenerator, bool childData, bool addressDisposed)
        {
            if (firstGenerator < 0 || firstGenerator >= this.lineCount)
            {
                throw new ArgumentOutOfRangeException(BookmarkSet.RegisterOutline(486487));
            }

            // `ShowAction` returns null when the tree does not reach the index, and the key loop
            // then throws.
            PdfCosDictionary page = this.ShowAction(firstGenerator);

            // `Keys` is a `string[]` (see `UpdateRegistry`), so assigning values during this loop
            // does not affect the loop.
            foreach (string key in page.Keys)
            {
                // The branch taken depends on the key. The first branch expands the `Annots`
                // value, only when `childData` is set.
                if (key == BookmarkSet.RegisterOutline(16855))
                {
                    if (childData)
                    {
                        this.UpdateRegistry(page[PdfNames.Annots], false, true);
                    }
                }
                else if (key == BookmarkSet.RegisterOutline(452235))
                {
                    if (addressDisposed)
                    {
                        // Only the `addressDisposed` flag enables this rewrite of the page
                        // contents.
                        PdfCosObject contents = page[PdfNames.Contents];

                        // Inline content (already an array, for example) is left as it is.
                        if (contents.Type != PdfCosObjectType.IndirectReference)
                        {
                            continue;
                        }

                        PdfCosIndirectReference contentsRef = contents as PdfCosIndirectReference;
                        long contentsRefNumber = contentsRef.ObjectNumber;
                        contents = this.ReduceStream(contentsRef, this.addressDisposed);

                        // A single content stream is wrapped in a new one-element array holding
                        // the original reference. For example, `12 0 R` becomes `[12 0 R]`.
                        if (contents.Type == PdfCosObjectType.Cos)
                        {
                            // Clearing the cache slot means the next `ReduceStream` on that number
                            // parses the object again instead of reusing this one.
                            this.address[contentsRefNumber].ReferencedObject = null;
                            PdfCosArray tmp = new PdfCosArray();
                            tmp.Add(contentsRef);
                            page[PdfNames.Contents] = tmp;
                        }
                        else if (contents.Type == PdfCosObjectType.Array)
                        {
                            // A referenced array is inlined, and its cache slot is cleared in the
                            // same way.
                            this.address[contentsRefNumber].ReferencedObject = null;
                            page[PdfNames.Contents] = contents;
                        }
                    }
                }
                else if (key == BookmarkSet.RegisterOutline(456159))
                {
                    // The resource dictionary is resolved and inlined, then each referenced
                    // sub-dictionary in it is resolved and inlined as well.
                    PdfCosObject resources = page[PdfNames.Resources];

                    if (resources.Type == PdfCosObjectType.IndirectReference)
                    {
                        resources = this.ReduceStream(resources as PdfCosIndirectReference, this.addressDisposed);
                    }

                    // A reference that cannot be resolved leaves the page's `Resources` as it was.
                    if (resources == null)
                    {
                        continue;
                    }

                    page[PdfNames.Resources] = resources;

                    // `ExtGState` is not in the list below, so a referenced `ExtGState` stays a
                    // reference here.
                    PdfCosDictionary resourcesDict = resources as PdfCosDictionary;

                    PdfCosIndirectReference fontsIndRef = resourcesDict[PdfNames.Font] as PdfCosIndirectReference;

                    if (fontsIndRef != null)
                    {
                        resourcesDict[PdfNames.Font] = this.ReduceStream(fontsIndRef, this.addressDisposed);
                    }

                    PdfCosIndirectReference xobjectsIndRef = resourcesDict[PdfNames.XObject] as PdfCosIndirectReference;

                    if (xobjectsIndRef != null)
                    {
                        resourcesDict[PdfNames.XObject] = this.ReduceStream(xobjectsIndRef, this.addressDisposed);
                    }

                    PdfCosIndirectReference colorSpaceIndRef = resourcesDict[PdfNames.ColorSpace] as PdfCosIndirectReference;

                    if (colorSpaceIndRef != null)
                    {
                        resourcesDict[PdfNames.ColorSpace] = this.ReduceStream(colorSpaceIndRef, this.addressDisposed);
                    }

                    PdfCosIndirectReference patternIndRef = resourcesDict[PdfNames.Pattern] as PdfCosIndirectReference;

                    if (patternIndRef != null)
                    {
                        resourcesDict[PdfNames.Pattern] = this.ReduceStream(patternIndRef, this.addressDisposed);
                    }

                    PdfCosIndirectReference extGStateIndRef = resourcesDict[PdfNames.Shading] as PdfCosIndirectReference;

                    if (extGStateIndRef != null)
                    {
                        resourcesDict[PdfNames.Shading] = this.ReduceStream(extGStateIndRef, this.addressDisposed);
                    }

                    PdfCosIndirectReference extPorperties = resourcesDict[PdfNames.Properties] as PdfCosIndirectReference;

                    if (extPorperties != null)
                    {
                        resourcesDict[PdfNames.Properties] = this.ReduceStream(extPorperties, this.addressDisposed);
                    }

                    // Clears `ProcessResource` on the resource dictionary once its sub-entries are
                    // inlined.
                    resourcesDict.ProcessResource = false;
                }
                else if (key == BookmarkSet.RegisterOutline(453787))
                {
                    // The `Group` value gets its nested references expanded, not just itself
                    // inlined.
                    this.UpdateRegistry(page[PdfNames.Group], false, true);
                }
                else
                {
                    // Any other key holding a reference is resolved once and replaced. Nested
                    // references inside it are not expanded.
                    PdfCosObject testData = page[key];

                    if (testData.Type == PdfCosObjectType.IndirectReference)
                    {
                        testData = this.ReduceStream(testData as PdfCosIndirectReference, this.addressDisposed);
                        page[key] = testData;
                    }
                }
            }

            // Clears `ProcessResource` on the page after all keys are processed.
            page.ProcessResource = false;
            return page;
        }

        /// <summary>
        /// Prepares the pages at the given indices. For each page it merges inherited resources
        /// and, when `childData` is set, builds a fully expanded copy. It then inherits the box and
        /// rotation entries. With `childData` true and `addressDisposed` false, the xref table is
        /// swapped for new entry objects for the duration of the call.
        /// </summary>
        internal PdfCosDictionary[] RebuildXmlFile(int[] firstGenerator, bool childData, bool addressDisposed)
        {
            // Kept so that the table can be restored before returning, even when a different array
            // is used meanwhile.
            PdfXrefEntry[] originalEntry = this.address;

            if (childData)
            {
                if (!addressDisposed)
                {
                    // New `PdfXrefEntry` objects are built from each old one, so cache assignments
                    // made during this call land on them and not on the kept table.
                    PdfXrefEntry[] entries = new PdfXrefEntry[this.address.Length];

                    for (int i = 0; i < entries.Length; i++)
                    {
                        if (this.address[i] != null)
                        {
                            entries[i] = new PdfXrefEntry(this.address[i]);
                        }
                    }

                    this.address = entries;
                }
            }

            PdfCosDictionary[] result = new PdfCosDictionary[firstGenerator.Length];

            for (int i = 0; i < firstGenerator.Length; i++)
            {
                PdfCosDictionary page = null;

                // Pages already collected by the tree walks are used first. An index at or beyond
                // `rootSession.Count` is looked up in the tree.
                if (firstGenerator[i] < this.rootSession.Count)
                {
                    page = this.rootSession[firstGenerator[i]];
                }

                // `ShowAction` throws for an index outside `0..lineCount-1`.
                if (page == null)
                {
                    page = this.ShowAction(firstGenerator[i]);
                }

                // Resources are merged before the copy, so the copy carries them.
                this.ClearOptions(page);

                if (childData)
                {
                    // `ReplaceSelection` returns a different page object. The original number is
                    // saved here and put back so the copy keeps the page's identity.
                    long groupNum = (page as PdfCosDictionaryContainer).OriginalObjectNumber;
                    page = AddinList.ReplaceSelection(page);
                    (page as PdfCosDictionaryContainer).OriginalObjectNumber = groupNum;
                    // Expands every reference in the copy, including containers reset to
                    // `LoadPlugin` 0.
                    this.UpdateRegistry(page, true, true);
                    // A new `PdfCosArray` with the same elements is stored, so the returned page
                    // has its own annotation array.
                    PdfCosArray pageAnnotations = page[PdfNames.Annots] as PdfCosArray;

                    if (pageAnnotations != null)
                    {
                        PdfCosArray tmpArray = new PdfCosArray();

                        for (int j = 0; j < pageAnnotations.Length; j++)
                        {
                            tmpArray.Add(pageAnnotations[j]);
                        }

                        page[PdfNames.Annots] = tmpArray;
                    }
                }

                // Box inheritance runs after the copy, so only the returned page receives
                // inherited boxes.
                this.QuoteForm(page, PdfNames.MediaBox);
                this.QuoteForm(page, PdfNames.CropBox);
                this.QuoteForm(page, PdfNames.TrimBox);
                this.QuoteForm(page, PdfNames.BleedBox);
                this.QuoteForm(page, PdfNames.ArtBox);
                // Fills a missing `Rotate` from the nearest ancestor, the same way as the boxes.
                this.ExtractIcon(page);
                result[i] = page;
            }

            // Restores the kept table. Entries created for this call stop being reachable through
            // `address`.
            this.address = originalEntry;
            return result;
        }

        /// <summary>
        /// Copies the nearest ancestor's value for the box key `childData` onto a page that lacks
        /// it. Which of the two loops does the work depends on how `Parent` is held. A reference
        /// climbs through cached table entries, while a dictionary climbs the object links with a
        /// cycle check. For example, a page with no `MediaBox` under a `Pages` node with `[0 0 612
        /// 792]` receives that same array object.
        /// </summary>
        private void QuoteForm(PdfCosDictionary firstGenerator, PdfCosName childData)
        {
            // A page that already has the key keeps it.
            if (firstGenerator[childData] == null)
            {
                PdfCosArray box = null;

                // When `Parent` is a reference, the first loop runs and the second loop finds no
                // dictionary. When `Parent` is a dictionary, only the second loop runs.
                if (firstGenerator[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference reference = firstGenerator[PdfNames.Parent] as PdfCosIndirectReference;

                    // Uses only parents already cached in the table. The first ancestor that is
                    // not loaded ends the search.
                    while (reference != null)
                    {
                        // Indexes the table directly by the reference's object number.
                        PdfXrefEntry entry = this.EnableActivator[reference.ObjectNumber];

                        if (entry == null)
                        {
                            break;
                        }

                        PdfCosDictionary parent = entry.ReferencedObject as PdfCosDictionary;

                        if (parent == null)
                        {
                            break;
                        }

                        box = parent[childData] as PdfCosArray;

                        if (box != null)
                        {
                            break;
                        }

                        reference = parent[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    // Guards against `Parent` links that form a loop, since the first tree pass
                    // links nodes by object and not by reference.
                    HashSet<PdfCosDictionary> usedParents = new HashSet<PdfCosDictionary>();

                    PdfCosDictionary actualParent = firstGenerator[PdfNames.Parent] as PdfCosDictionary;

                    // Climbs while `Parent` is a resolved dictionary. The first box found ends the
                    // climb.
                    while (actualParent != null)
                    {
                        if (usedParents.Contains(actualParent))
                        {
                            break;
                        }

                        var add = usedParents.Add(actualParent);
                        // The box may be inline, or a reference resolved through the table and
                        // cached there.
                        box = actualParent[childData] as PdfCosArray;

                        if (box == null)
                        {
                            PdfCosIndirectReference boxReference = actualParent[childData] as PdfCosIndirectReference;

                            if (boxReference != null)
                            {
                                // An ancestor whose box reference has no table entry ends the
                                // search with no box.
                                PdfXrefEntry entry = this.EnableActivator[boxReference.ObjectNumber];

                                if (entry == null)
                                {
                                    break;
                                }

                                // Loads the box into the entry when it is not cached, so later
                                // pages that inherit it reuse the same object.
                                if (entry.ReferencedObject == null)
                                {
                                    entry.ReferencedObject = this.ReduceStream(boxReference, this.addressDisposed) as PdfCosArray;
                                }

                                box = entry.ReferencedObject as PdfCosArray;
                            }
                        }

                        if (box != null)
                        {
                            break;
                        }

                        actualParent = actualParent[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                // The inherited array object itself is set on the page, shared with the ancestor.
                if (box != null)
                {
                    firstGenerator[childData] = box;
                }
            }
        }

        /// <summary>
        /// Same two-loop inheritance as `QuoteForm`, applied to `Rotate` and accepting only
        /// numbers.
        /// </summary>
        private void ExtractIcon(PdfCosDictionary firstGenerator)
        {
            if (firstGenerator[PdfNames.Rotate] == null)
            {
                PdfCosNumber rotate = null;

                if (firstGenerator[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference reference = firstGenerator[PdfNames.Parent] as PdfCosIndirectReference;

                    // The reference form of `Parent` climbs through cached entries and stops at
                    // the first ancestor that is not loaded.
                    while (reference != null)
                    {
                        PdfXrefEntry entry = this.EnableActivator[reference.ObjectNumber];

                        if (entry == null)
                        {
                            break;
                        }

                        PdfCosDictionary parent = entry.ReferencedObject as PdfCosDictionary;

                        if (parent == null)
                        {
                            break;
                        }

                        rotate = parent[PdfNames.Rotate] as PdfCosNumber;

                        if (rotate != null)
                        {
                            break;
                        }

                        reference = parent[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    HashSet<PdfCosDictionary> usedParents = new HashSet<PdfCosDictionary>();

                    PdfCosDictionary actualParent = firstGenerator[PdfNames.Parent] as PdfCosDictionary;

                    // The dictionary form of `Parent` climbs with a visited set, resolving a
                    // referenced `Rotate` through the table.
                    while (actualParent != null)
                    {
                        if (usedParents.Contains(actualParent))
                        {
                            break;
                        }

                        usedParents.Add(actualParent);
                        rotate = actualParent[PdfNames.Rotate] as PdfCosNumber;

                        if (rotate == null)
                        {
                            PdfCosIndirectReference rotateReference = actualParent[PdfNames.Rotate] as PdfCosIndirectReference;

                            if (rotateReference != null)
                            {
                                PdfXrefEntry entry = this.EnableActivator[rotateReference.ObjectNumber];

                                if (entry == null)
                                {
                                    break;
                                }

                                if (entry.ReferencedObject == null)
                                {
                                    entry.ReferencedObject = this.ReduceStream(rotateReference, this.addressDisposed) as PdfCosArray;
                                }

                                rotate = entry.ReferencedObject as PdfCosNumber;
                            }
                        }

                        if (rotate != null)
                        {
                            break;
                        }

                        actualParent = actualParent[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                // The page gets the ancestor's number object. A page without an ancestor value
                // keeps no `Rotate`.
                if (rotate != null)
                {
                    firstGenerator[PdfNames.Rotate] = rotate;
                }
            }
        }

        /// <summary>
        /// Builds the page's effective resources. It finds the nearest ancestor's `Resources` and
        /// loads the page's own, inlines seven sub-dictionaries in each, and merges the two through
        /// `StubScope.RemoveEditor` when both exist and differ. When the page has no resources of
        /// its own, the inherited set is used.
        /// </summary>
        private void ClearOptions(PdfCosDictionary firstGenerator)
        {
            PdfCosDictionary inheritedResources = null;

            if (firstGenerator[PdfNames.Parent] != null)
            {
                PdfCosIndirectReference reference = firstGenerator[PdfNames.Parent] as PdfCosIndirectReference;

                // The reference form of `Parent` finds only ancestors whose objects and inline
                // `Resources` are already cached.
                while (reference != null)
                {
                    PdfXrefEntry entry = this.EnableActivator[reference.ObjectNumber];

                    if (entry == null)
                    {
                        break;
                    }

                    PdfCosDictionary parent = entry.ReferencedObject as PdfCosDictionary;

                    if (parent == null)
                    {
                        break;
                    }

                    inheritedResources = parent[PdfNames.Resources] as PdfCosDictionary;

                    if (inheritedResources != null)
                    {
                        break;
                    }

                    reference = parent[PdfNames.Parent] as PdfCosIndirectReference;
                }

                HashSet<PdfCosDictionary> usedParents = new HashSet<PdfCosDictionary>();

                PdfCosDictionary actualParent = firstGenerator[PdfNames.Parent] as PdfCosDictionary;

                // The dictionary form also resolves a referenced `Resources` through the table,
                // caching it in the entry.
                while (actualParent != null)
                {
                    if (usedParents.Contains(actualParent))
                    {
                        break;
                    }

                    var add = usedParents.Add(actualParent);
                    inheritedResources = actualParent[PdfNames.Resources] as PdfCosDictionary;

                    if (inheritedResources == null)
                    {
                        PdfCosIndirectReference resourcesReference = actualParent[PdfNames.Resources] as PdfCosIndirectReference;

                        if (resourcesReference != null)
                        {
                            PdfXrefEntry entry = this.EnableActivator[resourcesReference.ObjectNumber];

                            if (entry != null)
                            {
                                if (entry.ReferencedObject == null)
                                {
                                    entry.ReferencedObject = this.ReduceStream(resourcesReference, this.addressDisposed);
                                }

                                inheritedResources = entry.ReferencedObject as PdfCosDictionary;
                            }
                        }
                    }

                    if (inheritedResources != null)
                    {
                        break;
                    }

                    actualParent = actualParent[PdfNames.Parent] as PdfCosDictionary;
                }
            }

            // The page's own resources may be inline or a reference. The reference form goes
            // through the table cache.
            PdfCosDictionary resources = firstGenerator[PdfNames.Resources] as PdfCosDictionary;

            if (resources == null)
            {
                PdfCosIndirectReference reference = firstGenerator[PdfNames.Resources] as PdfCosIndirectReference;

                if (reference != null)
                {
                    // A reference with no table entry leaves `resources` null, and the inherited
                    // set then takes over.
                    PdfXrefEntry entry = this.EnableActivator[reference.ObjectNumber];

                    if (entry != null)
                    {
                        if (entry.ReferencedObject == null)
                        {
                            entry.ReferencedObject = this.ReduceStream(reference, this.addressDisposed);
                        }

                        resources = entry.ReferencedObject as PdfCosDictionary;

                        if (resources != null)
                        {
                            // Only a `Resources` dictionary reached through a reference has its
                            // `Type` entry set to null.
                            resources[PdfNames.Type] = null;
                        }
                    }
                }
            }

            // Each call below replaces a referenced sub-dictionary with its object and sets
            // `HideView` on it.
            if (resources != null)
            {
                this.IncreaseDomain(PdfNames.Font, resources);
                this.IncreaseDomain(PdfNames.XObject, resources);
                this.IncreaseDomain(PdfNames.ExtGState, resources);
                this.IncreaseDomain(PdfNames.Shading, resources);
                this.IncreaseDomain(PdfNames.Pattern, resources);
                this.IncreaseDomain(PdfNames.Properties, resources);
                this.IncreaseDomain(PdfNames.ColorSpace, resources);
            }

            // The inherited dictionary is shared with the ancestor, so inlining here changes it
            // for every page below that ancestor.
            if (inheritedResources != null)
            {
                this.IncreaseDomain(PdfNames.Font, inheritedResources);
                this.IncreaseDomain(PdfNames.XObject, inheritedResources);
                this.IncreaseDomain(PdfNames.ExtGState, inheritedResources);
                this.IncreaseDomain(PdfNames.Shading, inheritedResources);
                this.IncreaseDomain(PdfNames.Pattern, inheritedResources);
                this.IncreaseDomain(PdfNames.Properties, inheritedResources);
                this.IncreaseDomain(PdfNames.ColorSpace, inheritedResources);
            }

            // Merging happens only when both sets exist and are different objects. The same object
            // is used as it is.
            if (resources != null && inheritedResources != null)
            {
                if (resources != inheritedResources)
                {
                    resources = StubScope.RemoveEditor(resources, inheritedResources);
                }
            }
            else
            {
                // Either set is missing. When only the page has resources, `resources` becomes
                // null, and the page's own `Resources` entry is left unchanged.
                resources = inheritedResources;
            }

            if (resources != null)
            {
                // A container is replaced by a plain `PdfCosDictionary` built from its `HideStub`.
                if (resources.Type == PdfCosObjectType.Cos)
                {
                    resources = new PdfCosDictionary(resources.HideStub);
                }

                firstGenerator[PdfNames.Resources] = resources;
            }
        }

        /// <summary>
        /// When `childData[firstGenerator]` is a reference with a table entry, the entry's object
        /// (loaded into the cache if needed) replaces the reference. A dictionary so reached gets
        /// `HideView` set. Inline values are left untouched.
        /// </summary>
        private void IncreaseDomain(PdfCosName firstGenerator, PdfCosDictionary childData)
        {
            PdfCosIndirectReference reference = childData[firstGenerator] as PdfCosIndirectReference;

            if (reference != null)
            {
                // A reference without a table entry stays a reference.
                PdfXrefEntry entry = this.EnableActivator[reference.ObjectNumber];

                if (entry != null)
                {
                    if (entry.ReferencedObject == null)
                    {
                        entry.ReferencedObject = this.ReduceStream(reference, this.addressDisposed);
                    }

                    PdfCosDictionary dict = entry.ReferencedObject as PdfCosDictionary;

                    // `UpdateRegistry` pushes values with `HideView` set onto its work stack, so
                    // this makes that walk descend into these dictionaries.
                    if (dict != null)
                    {
                        dict.HideView = true;
                    }

                    // The cached object, which may be null when loading failed, replaces the
                    // reference.
                    childData[firstGenerator] = entry.ReferencedObject;
                }
            }
        }

        /// <summary>
        /// Builds a new page dictionary holding only seven entries of page `firstGenerator`, after
        /// the original inherits `MediaBox` and `CropBox`. It expands the new page's references and
        /// gives it its own annotation array. `Rotate` is copied only when the page itself has it,
        /// since no rotation inheritance runs here.
        /// </summary>
        internal PdfCosDictionary AddIcon(int firstGenerator)
        {
            if (firstGenerator < 0 || firstGenerator >= this.lineCount)
            {
                throw new ArgumentOutOfRangeException(BookmarkSet.RegisterOutline(486487));
            }

            // Throws for an index outside `0..lineCount-1`, as checked above and again inside
            // `ShowAction`.
            PdfCosDictionary orig = this.ShowAction(firstGenerator);

            // Runs on the original first, so the inherited boxes are present when they are copied
            // below.
            this.QuoteForm(orig, PdfNames.MediaBox);
            this.QuoteForm(orig, PdfNames.CropBox);

            // A fresh dictionary without `Parent` or `Type`. Only the entries copied below reach
            // the result.
            PdfCosDictionary page = new PdfCosDictionary();

            page[PdfNames.MediaBox] = orig[PdfNames.MediaBox];
            page[PdfNames.CropBox] = orig[PdfNames.CropBox];
            page[PdfNames.Rotate] = orig[PdfNames.Rotate];
            page[PdfNames.Contents] = orig[PdfNames.Contents];
            page[PdfNames.Resources] = orig[PdfNames.Resources];
            page[PdfNames.Group] = orig[PdfNames.Group];
            page[PdfNames.Annots] = orig[PdfNames.Annots];

            // Values shared with the original page are expanded in place. Any reference resolved
            // in them is also resolved for the original.
            this.UpdateRegistry(page, true, true);

            this.QuoteForm(page, PdfNames.MediaBox);
            this.QuoteForm(page, PdfNames.CropBox);

            // Gives the new page its own `Annots` array holding the same elements, so changing the
            // array does not affect the original.
            PdfCosArray pageAnnotations = page[PdfNames.Annots] as PdfCosArray;

            if (pageAnnotations != null)
            {
                PdfCosArray tmpArray = new PdfCosArray();

                for (int i = 0; i < pageAnnotations.Length; i++)
                {
                    tmpArray.Add(pageAnnotations[i]);
                }

                page[PdfNames.Annots] = tmpArray;
            }

            return page;
        }

        /// <summary>
        /// Exposes the parser, and through it the shared stream position and handler.
        /// </summary>
        internal TextFileStack LoadVector
        {
            get
            {
                return this.childData;
            }
        }

        /// <summary>
        /// The current handler, which stays null until `EnableComponent`, `PublishVector` or
        /// `ListTeltanex` sets it.
        /// </summary>
        internal PdfSecurityHandler FormatPlugin
        {
            get
            {
                return this.addressDisposed;
            }
        }

        internal string AddDomain
        {
            get
            {
                return this.sessionList;
            }
        }

        internal long LoadCondition
        {
            get
            {
                return this.nextOptions;
            }
        }

        internal bool DeployStub
        {
            get
            {
                return this.childManager;
            }
        }

        internal XmlFileStream FormatVector
        {
            get
            {
                return this.nextVariable;
            }
        }

        internal PdfCosDictionary ProcessResource
        {
            get
            {
                return this.captionID;
            }
        }

        internal PdfCosDictionary OpenStub
        {
            get
            {
                return this.lineToken;
            }
        }

        internal PdfCosDictionaryContainer SavePartition
        {
            get
            {
                return this.parentOutput;
            }
        }

        /// <summary>
        /// The live table array, not a copy. It is null before xref parsing. During
        /// `RebuildXmlFile` it is temporarily the new array built there.
        /// </summary>
        internal PdfXrefEntry[] EnableActivator
        {
            get
            {
                return this.address;
            }
        }

        /// <summary>
        /// The live list filled by the page-tree walks. Callers see later clears and additions.
        /// </summary>
        internal List<PdfCosDictionaryContainer> RebuildPath
        {
            get
            {
                return this.rootSession;
            }
        }

        /// <summary>
        /// Also writable, and every page-index range check uses this value.
        /// </summary>
        internal int ListDeployment
        {
            get
            {
                return this.lineCount;
            }

            set
            {
                this.lineCount = value;
            }
        }

        /// <summary>
        /// Reads the table length, so the table must be allocated first.
        /// </summary>
        internal long CloseTreeNode
        {
            get
            {
                return this.address.Length;
            }
        }

        /// <summary>
        /// Opens the file. It finds the header and `startxref`, parses the chain of xref sections,
        /// and checks that every 'n' offset lies inside the stream. It then sets up the handler
        /// (with `childData` true, the string goes to `PublishVector`) and checks that the catalog
        /// and its `Pages` reference resolve. It returns false at the first step that fails.
        /// </summary>
        internal bool EnableComponent(string firstGenerator, bool childData)
        {
            bool result = false;
            // The header's offset, or negative when no signature is in the first 1024 bytes. A
            // non-zero offset is also used as the shift for a second attempt at each xref section.
            int firstLineOffset = this.LoadPlugin();

            if (firstLineOffset >= 0)
            {
                // -1 when no `startxref` number is found. 0 is also rejected by the check below.
                this.nextOptions = this.ListPartition();

                if (this.nextOptions > 0)
                {
                    // Parses the section at `nextOptions` and every section it links to. Each
                    // section fills only slots that are still empty.
                    if (this.HideStub(this.windowSet, this.nextOptions, firstLineOffset))
                    {
                        result = true;

                        // Any 'n' entry whose offset is negative or at or beyond the stream length
                        // makes the whole load fail.
                        for (int i = 0; i < this.address.Length; i++)
                        {
                            if (this.address[i] != null)
                            {
                                if (this.address[i].Type == 'n')
                                {
                                    // For example, in a 10000-byte file an entry at offset 10000
                                    // fails, while one at 9999 passes.
                                    if (this.address[i].Offset >= 0 && this.address[i].Offset < this.firstGenerator.Length)
                                    {
                                        continue;
                                    }

                                    result = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (result)
            {
                // Encryption setup runs only when requested. It throws if `rootMessage` is empty,
                // which cannot happen once the xref chain has parsed.
                if (childData)
                {
                    this.PublishVector(firstGenerator);
                }
                else
                {
                    // Without a password step, a `PathToken` is used so that every later
                    // `ReduceStream` call has a handler.
                    this.addressDisposed = new PathToken();
                }

                PdfCosDictionaryContainer rootDictionary = null;
                // The newest trailer must hold `Root` as an indirect reference that resolves to a
                // container.
                PdfCosIndirectReference rootRef = this.rootMessage[0][PdfNames.Root] as PdfCosIndirectReference;

                if (rootRef != null)
                {
                    rootDictionary = this.ReduceStream(rootRef, this.addressDisposed) as PdfCosDictionaryContainer;
                }

                // Reaching here means parsing succeeded. From now on, the result reflects only the
                // catalog checks.
                result = rootDictionary != null;

                if (result)
                {
                    PdfCosIndirectReference pageRootRef = rootDictionary[PdfNames.Pages] as PdfCosIndirectReference;

                    result = pageRootRef != null;

                    // The non-short-circuit `&` still only matters when both are true: then the
                    // page root must also resolve to a container.
                    if (result & childData)
                    {
                        result = this.ReduceStream(pageRootRef, this.addressDisposed) is PdfCosDictionaryContainer;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Grows the table to hold at least `length` slots, keeping existing entries at their
        /// indices. For example, growing from 10 to 25 keeps slots 0 to 9 and adds 15 empty slots.
        /// A smaller or equal length leaves the table as it is.
        /// </summary>
        private void ExtractStub(long length)
        {
            if (this.address == null)
            {
                this.address = new PdfXrefEntry[length];
            }
            else if (length > this.address.Length)
            {
                // A longer array replaces the table. Existing entries are moved across by
                // reference, so their cached objects are kept.
                PdfXrefEntry[] newOffsets = new PdfXrefEntry[length];
                Array.Copy(this.address, 0, newOffsets, 0, this.address.Length);
                this.address = newOffsets;
            }
        }

        /// <summary>
        /// Searches the first 1024 bytes for the five-byte `%PDF-` signature, stores text built
        /// from the next three bytes, and returns where the signature starts. That offset is the
        /// shift `FormatPage` uses for a second attempt.
        /// </summary>
        internal int LoadPlugin()
        {
            this.firstGenerator.Seek(0, SeekOrigin.Begin);
            // A file shorter than 1024 bytes yields fewer bytes. Bytes beyond `length` are left
            // over from earlier reads.
            int length = this.firstGenerator.Read(this.windowSet, 0, 1024);

            byte[] testSignature = new byte[] { (byte)'%', (byte)'P', (byte)'D', (byte)'F', (byte)'-' };
            int foundOffset = Component.RegisterOutline(this.windowSet, 0, testSignature);

            if (foundOffset >= 0)
            {
                // Reads three bytes starting at the signature's offset plus 5, just past the
                // signature.
                this.sessionList = Server.AddDockingPane.ListTeltanex(this.windowSet, (foundOffset + 5), 3);
            }

            return foundOffset;
        }

        /// <summary>
        /// Reads the last 4096 bytes, or the whole stream when it is shorter, and finds the last
        /// `startxref` in them. It then returns the digits that follow, or -1 when the keyword is
        /// absent.
        /// </summary>
        internal long ListPartition()
        {
            byte[] data = new byte[4096];
            long result = -1;

            // For example, a 10000-byte stream starts reading at 5904, and a 3000-byte stream
            // starts at 0.
            long position = this.firstGenerator.Length < data.Length ? 0 : (this.firstGenerator.Length - data.Length);
            position = this.firstGenerator.Seek(position, SeekOrigin.Begin);
            int length = this.firstGenerator.Read(data, 0, data.Length);

            if (length > 0)
            {
                byte[] startXref = new byte[] { (byte)'s', (byte)'t', (byte)'a', (byte)'r', (byte)'t', (byte)'x', (byte)'r', (byte)'e', (byte)'f' };

                // Searches backwards from the latest position where the 9-byte keyword fits, so
                // the last occurrence in the tail wins.
                for (int i = length - startXref.Length; i >= 0; i--)
                {
                    if (Component.PrintTextFile(data, i, startXref, 0, startXref.Length))
                    {
                        // Skips past the keyword, then over every byte for which
                        // `Component.OpenDrive` returns true.
                        i += 9;

                        while (i < length && Component.OpenDrive(data[i]))
                        {
                            i++;
                        }

                        int start = i;

                        // Stops at the first non-digit. For a tail of `startxref\n4321\n%%EOF`,
                        // the digits span "4321", and the result is 4321.
                        for (; i < length && (data[i] >= (byte)'0' && data[i] <= (byte)'9'); i++)
                        {
                        }

                        // When no digit follows, a zero-length span is parsed. `EnableComponent`
                        // rejects any result not greater than 0.
                        result = (long)DialogInfo.ReplaceDockingPane(data, start, i - start);
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Starts the xref chain walk with an empty set of visited offsets.
        /// </summary>
        internal bool HideStub(byte[] firstGenerator, long childData, int addressDisposed)
        {
            return this.HideStub(firstGenerator, childData, addressDisposed, new HashSet<long>());
        }

        /// <summary>
        /// Parses the section at `childData`, then follows the two offsets its trailer may name,
        /// recursively. Table entries are only written into empty slots, so for each object number
        /// the section parsed first wins. The visited set stops loops, and any failure down the
        /// chain fails the whole walk.
        /// </summary>
        private bool HideStub(byte[] firstGenerator, long childData, int addressDisposed, HashSet<long> visited)
        {
            // An offset already parsed counts as a failure, so a looping chain makes the load
            // fail.
            if (!visited.Add(childData))
            {
                return false;
            }

            if (this.FormatPage(firstGenerator, childData, addressDisposed))
            {
                // Each successful section appends its trailer, so the last element belongs to the
                // section just parsed.
                PdfCosDictionary trailer = this.rootMessage[this.rootMessage.Count - 1];

                // The value under the `RegisterOutline(458150)` key, with -1 when absent. Only a
                // positive offset is followed.
                long prevOffset = (long)trailer.FreeClient(BookmarkSet.RegisterOutline(458150), -1);
                if (prevOffset > 0)
                {
                    if (!this.HideStub(firstGenerator, prevOffset, addressDisposed, visited))
                    {
                        return false;
                    }
                }

                // The second offset, under the `RegisterOutline(455792)` key, is checked before it
                // is followed.
                long xrefStmOffset = (long)trailer.FreeClient(BookmarkSet.RegisterOutline(455792), -1);
                if (xrefStmOffset > 0)
                {
                    // An offset pointing back to this section, or past the end of the stream,
                    // fails the walk.
                    if (xrefStmOffset == childData || xrefStmOffset >= this.firstGenerator.Length)
                    {
                        return false;
                    }

                    if (!this.HideStub(firstGenerator, xrefStmOffset, addressDisposed, visited))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Parses one xref section at `childData`. A section starting with 'x' is read as a table,
        /// and one starting with a digit as a stream object. When that fails and the header offset
        /// `addressDisposed` is not zero, it retries once at the offset shifted by the header
        /// offset and adds the same shift to every entry offset. For example, with the header at
        /// 100, a failed parse at 5000 is retried at 5100.
        /// </summary>
        internal bool FormatPage(byte[] firstGenerator, long childData, int addressDisposed)
        {
            bool result = false;
            int searchOffsetReductor = 0;

            // At most two attempts: the plain offset, then the shifted one.
            for (int i = 0; i < 2; i++)
            {
                long position = this.firstGenerator.Seek(childData, SeekOrigin.Begin);
                int dataByte = this.firstGenerator.ReadByte();

                // Skips bytes for which `Component.OpenDrive` is true, so whitespace before the
                // section is allowed.
                while (Component.OpenDrive(dataByte))
                {
                    dataByte = this.firstGenerator.ReadByte();
                }

                // `ReadByte` consumed the first significant byte. Stepping back one byte leaves
                // the parser positioned on it.
                this.firstGenerator.Seek(-1, SeekOrigin.Current);

                if (dataByte == (byte)'x')
                {
                    // Only the first section found sets the kind flags, so later sections of the
                    // other kind do not change `childManager`.
                    if (!this.currentNames)
                    {
                        this.currentNames = true;
                        this.childManager = false;
                    }

                    // `searchOffsetReductor` is 0 on the first attempt and the header offset on
                    // the retry. It is added to each offset read.
                    result = this.EditFunction(firstGenerator, searchOffsetReductor);
                }
                else if (dataByte >= (byte)'0' && dataByte <= '9')
                {
                    if (!this.currentNames)
                    {
                        this.currentNames = true;
                        this.childManager = true;
                    }

                    // For a stream-form section, the shift reaches the 'n' entries through
                    // `FreeStore` and `ToggleActivity`.
                    result = this.CloneMemory(firstGenerator, searchOffsetReductor);
                }

                // Stops after success, or after one failed attempt when the header sits at offset
                // 0.
                if (result || addressDisposed == 0)
                {
                    break;
                }

                // Shifts the section offset by the header offset for the second attempt.
                childData = childData + addressDisposed;
                searchOffsetReductor = addressDisposed;
            }

            return result;
        }

        /// <summary>
        /// Reads a table-form xref section followed by its trailer. It checks the keyword token,
        /// then reads each subsection's start and count followed by rows of offset, generation and
        /// type. After that it expects two more specific token kinds and a dictionary, which
        /// becomes the trailer. Offsets get `childData` added, and rows only fill empty table
        /// slots. Any unexpected token returns false, and slots filled before that point stay
        /// filled.
        /// </summary>
        private bool EditFunction(byte[] firstGenerator, int childData)
        {
            int b;
            DirectoryTree token;
            // The first token must be of kind `DirectoryTree.address`. Anything else means this
            // position does not hold a table section.
            int length = this.childData.RebuildRegistry.ToggleNode(firstGenerator, out token);

            if (token != DirectoryTree.address)
            {
                return false;
            }

            // Each pass reads one subsection. The loop ends when the next byte is not a digit.
            while (true)
            {
                this.childData.RebuildRegistry.PrintBookmark();
                b = this.firstGenerator.Peek();

                // Only the first byte is checked, so a subsection header must begin with a digit.
                if (b < (byte)'0' || b > '9')
                {
                    break;
                }

                length = this.childData.RebuildRegistry.ToggleNode(firstGenerator, out token);

                if (token != DirectoryTree.nextVariable)
                {
                    return false;
                }

                int startObject = (int)DialogInfo.ReplaceDockingPane(firstGenerator, 0, length);

                length = this.childData.RebuildRegistry.ToggleNode(firstGenerator, out token);

                if (token != DirectoryTree.nextVariable)
                {
                    return false;
                }

                int objectCount = (int)DialogInfo.ReplaceDockingPane(firstGenerator, 0, length);

                // Negative values, or a start plus count past the stream length, are rejected.
                // This caps the table size by the size of the stream.
                if (startObject < 0 || objectCount < 0 || (long)startObject + objectCount > this.firstGenerator.Length)
                {
                    return false;
                }

                // Allocates slots up to the end of this subsection before any row is stored.
                this.ExtractStub(startObject + objectCount);

                for (int i = startObject; i < startObject + objectCount; i++)
                {
                    length = this.childData.RebuildRegistry.ToggleNode(firstGenerator, out token);

                    if (token != DirectoryTree.nextVariable)
                    {
                        return false;
                    }

                    long offset = (long)DialogInfo.ReplaceDockingPane(firstGenerator, 0, length);

                    length = this.childData.RebuildRegistry.ToggleNode(firstGenerator, out token);

                    if (token != DirectoryTree.nextVariable)
                    {
                        return false;
                    }

                    int generation = (int)DialogInfo.ReplaceDockingPane(firstGenerator, 0, length);

                    // The type is taken from the first byte of the third token in each row.
                    length = this.childData.RebuildRegistry.ToggleNode(firstGenerator, out token);

                    // For example, "0000000000 65535 f" gives offset 0, generation 65535 and type
                    // 'f'.
                    char type = (char)firstGenerator[0];

                    // When the row for slot 1 is a free entry with offset 0 and generation 65535,
                    // it is treated as object 0. The rest of the subsection then moves down by
                    // one, so "1 3" fills slots 0, 1 and 2 instead of 1, 2 and 3.
                    if (offset == 0 && generation == 65535 && type == 'f' && i == 1)
                    {
                        i = 0;
                    }

                    // An existing entry from a section parsed earlier takes precedence over this
                    // row.
                    if (this.address[i] == null)
                    {
                        this.address[i] = new PdfXrefEntry(offset + childData, generation, type);
                    }
                }
            }

            // A section that stored nothing (for example, zero subsections on a fresh table)
            // fails.
            if (this.address == null || this.address.Length == 0)
            {
                return false;
            }

            // After the rows, a token of kind `DirectoryTree.currentNames` must follow, then one
            // of kind `DirectoryTree.windowSet`.
            length = this.childData.RebuildRegistry.ToggleNode(firstGenerator, out token);

            if (token != DirectoryTree.currentNames)
            {
                return false;
            }

            length = this.childData.RebuildRegistry.ToggleNode(firstGenerator, out token);

            if (token != DirectoryTree.windowSet)
            {
                return false;
            }

            // The trailer dictionary is parsed at the current position. Null fails the section.
            PdfCosDictionary trailer = this.childData.OrderBuilder(firstGenerator);

            if (trailer == null)
            {
                return false;
            }

            // The trailer is kept as the stream returned by `InsertWindow()`, so every element of
            // `rootMessage` can be read in the same way.
            PdfCosStream streamPart = trailer.InsertWindow();
            this.rootMessage.Add(streamPart);

            return true;
        }

        /// <summary>
        /// Reads a stream-form xref section. The object at the current position must parse as a
        /// stream, which is then kept as the trailer. The table grows to the size under the
        /// `RegisterOutline(26693)` key and to the stream's own number, and entries are then
        /// decoded from the stream data.
        /// </summary>
        internal bool CloneMemory(byte[] firstGenerator, int childData)
        {
            bool result = false;
            // Parses at the current position, which `FormatPage` left on the first digit of the
            // object header.
            PdfCosStream stream = this.childData.QuoteBookmark(firstGenerator, true) as PdfCosStream;

            if (stream != null)
            {
                // Stored as a trailer before decoding, so `HideStub` reads its offset links even
                // if decoding fails.
                this.rootMessage.Add(stream);
                // A missing size gives 0, and `FreeStore` then decodes nothing unless the stream
                // names explicit subsections.
                int length = stream.ListEmulator(BookmarkSet.RegisterOutline(26693), 0);
                this.ExtractStub(length);

                // Makes sure the stream's own object number has a slot, even when the declared
                // size is too small.
                if (stream.LoadPlugin >= this.address.Length)
                {
                    this.ExtractStub(stream.LoadPlugin + 1);
                }

                result = this.FreeStore(stream, length, childData);
            }

            return result;
        }

        /// <summary>
        /// Decodes the entries of a stream-form xref section. Field widths come from the
        /// three-element array under the `RegisterOutline(13143)` key. Subsections come from the
        /// `RegisterOutline(454115)` array taken in start-and-count pairs, or else one subsection
        /// from 0 with `childData` entries. The result is that of the last subsection, and false
        /// when the width array is absent.
        /// </summary>
        internal bool FreeStore(PdfCosStream firstGenerator, int childData, int addressDisposed)
        {
            bool success = false;
            // Without the width array, no entry is read, and the section fails.
            PdfCosArray entryFormat = firstGenerator[BookmarkSet.RegisterOutline(13143)] as PdfCosArray;

            if (entryFormat != null)
            {
                int typeFieldSize = entryFormat.EnableActivator(0);
                int offsetFieldSize = entryFormat.EnableActivator(1);
                int lenghFieldSize = entryFormat.EnableActivator(2);

                PdfBlockStream stream = firstGenerator.DecodedStream as PdfBlockStream;
                // For example, `[0 5 20 3]` gives objects 0 to 4, then 20 to 22, read in that
                // order from the same data stream.
                PdfCosArray indexArray = firstGenerator[BookmarkSet.RegisterOutline(454115)] as PdfCosArray;

                // Without explicit subsections, the whole section covers objects 0 up to the
                // declared size.
                if (indexArray == null)
                {
                    success = this.ToggleActivity(stream, 0, childData, typeFieldSize, offsetFieldSize, lenghFieldSize, addressDisposed);
                }
                else
                {
                    // Pairs are read two at a time. An odd-length array makes the last
                    // `EnableActivator(i + 1)` read past the end.
                    for (int i = 0; i < indexArray.Length; i += 2)
                    {
                        int subsectionStart = indexArray.EnableActivator(i);
                        int subsectionLenght = indexArray.EnableActivator(i + 1);
                        // Each subsection continues reading from where the previous one stopped in
                        // the decoded data.
                        success = this.ToggleActivity(stream, subsectionStart, subsectionLenght, typeFieldSize, offsetFieldSize, lenghFieldSize, addressDisposed);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Reads `addressDisposed` fixed-width rows for objects starting at `childData`. Each field
        /// is big-endian, with widths `sessionList`, `nextOptions` and `currentNames`. Types 0, 1
        /// and 2 become 'f', 'n' and 'o', and `childManager` is added to 'n' offsets. For example,
        /// widths 1, 2, 1 over bytes 01 02 0A 00 give an 'n' entry at 522 plus the shift,
        /// generation 0. Existing slots are left as they are, and the method always returns true.
        /// </summary>
        internal bool ToggleActivity(PdfBlockStream firstGenerator, int childData, int addressDisposed, int sessionList, int nextOptions, int currentNames, int childManager)
        {
            int i;
            int type = 0;
            int offset = 0;
            int gen = 0;

            // The loop also stops at the end of the table, so rows past it are never read.
            for (int j = childData; j < childData + addressDisposed && j < this.address.Length; j++)
            {
                type = offset = gen = 0;

                // Every field is read even when the slot is already filled, so the position stays
                // aligned with the next row.
                for (i = 0; i < sessionList; i++)
                {
                    type = (type << 8) + firstGenerator.ReadByte();
                }

                for (i = 0; i < nextOptions; i++)
                {
                    offset = (offset << 8) + firstGenerator.ReadByte();
                }

                for (i = 0; i < currentNames; i++)
                {
                    gen = (gen << 8) + firstGenerator.ReadByte();
                }

                // Only empty slots are written. Entries from sections parsed earlier keep
                // precedence.
                if (j >= 0 && this.address[j] == null)
                {
                    // A zero-width type field means type 1, so every row is then an in-use entry.
                    int typeInt = sessionList != 0 ? type : 1;

                    char entryType;

                    switch (typeInt)
                    {
                        case 2:
                            entryType = 'o';
                            break;

                        case 1:
                            entryType = 'n';
                            break;

                        case 0:
                            entryType = 'f';
                            break;

                        default:
                            entryType = '\0';
                            break;
                    }

                    // A zero-width offset field means offset 0.
                    long offEst = nextOptions != 0 ? offset : 0;

                    // Only 'n' offsets are file positions and get the header shift. For 'o', this
                    // field is a container object number.
                    if (entryType == 'n')
                    {
                        offEst += childManager;
                    }

                    // For 'o' entries, this field holds the index inside the container and not a
                    // generation.
                    int genInt = currentNames != 0 ? gen : 0;
                    this.address[j] = new PdfXrefEntry(offEst, genInt, entryType);
                }
            }

            return true;
        }

        /// <summary>
        /// Resolves an indirect reference to its object, parsing and caching it in the table on
        /// first use. Object numbers outside 1 to table length minus 1, or without an entry, give
        /// null. When `addressDisposed` is true, a cached stream with `AllocatePage` set is parsed
        /// again. Streams whose data still needs reading are loaded by `SplitMemory` after the
        /// entry is cached.
        /// </summary>
        internal PdfCosObject ReduceStream(PdfCosIndirectReference firstGenerator, PdfSecurityHandler childData, bool addressDisposed = true, string sessionList = "")
        {
            PdfCosObject result = null;

            // Streams found by this call only. It is filled only when `addressDisposed` is true.
            Dictionary<int, PdfCosStream> cryptedStreams = new Dictionary<int, PdfCosStream>();

            long objectNumber = firstGenerator.ObjectNumber;

            // Object 0 is never resolved, whatever its entry holds.
            if (objectNumber > 0 && objectNumber < this.address.Length)
            {
                PdfXrefEntry xrefEntry = this.address[objectNumber];

                if (xrefEntry != null)
                {
                    result = xrefEntry.ReferencedObject;
                    PdfCosStream s = result as PdfCosStream;
                    // The non-short-circuit operators combine the stream check with the caller's
                    // flag. Only a cached stream with `AllocatePage` set, and the flag true, is
                    // reparsed.
                    bool IsAccessable = (s != null && s.AllocatePage) & addressDisposed;

                    if (result == null | IsAccessable)
                    {
                        switch (xrefEntry.Type)
                        {
                            case 'n':
                                // Seeks the shared stream to the object's offset, so the caller's
                                // previous position is lost.
                                long position = this.firstGenerator.Seek(xrefEntry.Offset, SeekOrigin.Begin);

                                result = this.childData.QuoteBookmark(this.windowSet, addressDisposed, sessionList);
                                PdfCosDictionaryContainer dictContainer = result as PdfCosDictionaryContainer;

                                // Containers remember the file offset they were parsed from.
                                if (dictContainer != null)
                                {
                                    dictContainer.FileOffset = xrefEntry.Offset;
                                }

                                PdfCosStream stream = result as PdfCosStream;

                                // A stream with a data position but no data yet is queued. Reading
                                // it now could need its `Length` object, which this same method
                                // resolves.
                                if (stream != null)
                                {
                                    if (stream.CloneResource > 0)
                                    {
                                        if (stream.InternalStream == null)
                                        {
                                            if (addressDisposed)
                                            {
                                                cryptedStreams[(int)objectNumber] = stream;
                                            }
                                        }
                                    }
                                }

                                break;

                            // 'o': the object lives in the object stream whose number is held in
                            // `Offset`. The container is resolved first, then unpacked, and the
                            // requested object is taken from the table.
                            case 'o':

                                // The container is looked up with generation 0, whatever the entry
                                // holds.
                                PdfCosIndirectReference containterReference = new PdfCosIndirectReference((int)xrefEntry.Offset, 0);

                                PdfCosStream containerStream = this.ReduceStream(containterReference, childData) as PdfCosStream;

                                if (containerStream != null)
                                {
                                    // Fills every 'o' entry that points at this container, not
                                    // just `objectNumber`.
                                    this.FreeClient(containerStream, (int)objectNumber);
                                    result = this.address[objectNumber].ReferencedObject;

                                    PdfCosDictionary resultDictionary = result as PdfCosDictionary;

                                    // A dictionary from an object stream is wrapped so that it
                                    // carries its object number, like objects read directly from
                                    // the file.
                                    if (resultDictionary != null)
                                    {
                                        PdfCosDictionaryContainer resultDictionaryContainer = new PdfCosDictionaryContainer(resultDictionary);

                                        resultDictionaryContainer.LoadPlugin = objectNumber;
                                        resultDictionaryContainer.OriginalObjectNumber = objectNumber;

                                        this.address[objectNumber].ReferencedObject = resultDictionaryContainer;
                                        result = resultDictionaryContainer;
                                    }
                                }

                                break;

                            // A free entry resolves to the shared null object rather than to C#
                            // null.
                            case 'f':
                                result = PdfCosNull.OpenBitmap;
                                break;
                        }

                        // The result is cached even when null. A null cache slot is tried again on
                        // the next call.
                        xrefEntry.ReferencedObject = result;
                    }
                }
            }

            // Loads the queued stream data now that the entry is cached, so a `Length` reference
            // from the same object can resolve.
            if (cryptedStreams.Count > 0)
            {
                this.SplitMemory(cryptedStreams);
            }

            return result;
        }

        /// <summary>
        /// Unpacks an object stream. The header holds pairs of object number and offset, counted by
        /// the `RegisterOutline(16535)` key. Each object is parsed at the base from the
        /// `RegisterOutline(453356)` key plus its offset. A parsed object is stored only in an 'o'
        /// entry whose `Offset` names this container, so entries that point elsewhere are
        /// untouched. For example, header `12 0 13 45` with base 20 parses object 12 at 20 and
        /// object 13 at 65.
        /// </summary>
        private void FreeClient(PdfCosStream firstGenerator, int childData)
        {
            // A missing count gives 0, and the container then fills nothing.
            int length = firstGenerator.ListEmulator(BookmarkSet.RegisterOutline(16535), 0);

            int first = firstGenerator.ListEmulator(BookmarkSet.RegisterOutline(453356), 0);

            int[] objectNumbers = new int[length];
            int[] offsets = new int[length];

            PdfBlockStream stream = firstGenerator.DecodedStream as PdfBlockStream;
            // A separate parser over the decoded data, so reads here do not move the file stream's
            // position.
            TextFileStack childData2 = new TextFileStack(stream);
            DirectoryTree token = DirectoryTree.nextVariable;

            // A token of another kind leaves that pair at 0. Object number 0 is then skipped
            // below.
            for (int i = 0; i < length; i++)
            {
                int valueLength = childData2.RebuildRegistry.ToggleNode(this.windowSet, out token);

                if (token == DirectoryTree.nextVariable)
                {
                    objectNumbers[i] = (int)DialogInfo.ReplaceDockingPane(this.windowSet, 0, valueLength);
                }

                valueLength = childData2.RebuildRegistry.ToggleNode(this.windowSet, out token);

                if (token == DirectoryTree.nextVariable)
                {
                    offsets[i] = (int)DialogInfo.ReplaceDockingPane(this.windowSet, 0, valueLength);
                }
            }

            // All header pairs are read before any object, because objects are found by seeking
            // within the decoded data.
            for (int i = 0; i < length; i++)
            {
                // Object numbers outside 1 to table length minus 1 are skipped.
                if (objectNumbers[i] >= 1 && objectNumbers[i] < this.address.Length)
                {
                    // Positions are relative to the base value, which marks where object data
                    // starts after the header.
                    stream.Seek(first + offsets[i], SeekOrigin.Begin);

                    PdfCosObject value = childData2.ToggleNode(this.windowSet, objectNumbers[i]);

                    // Every matching entry is overwritten, even one already cached. `ReduceStream`
                    // wraps the requested object again afterwards.
                    if (this.address[objectNumbers[i]] != null)
                    {
                        if (this.address[objectNumbers[i]].Type == 'o')
                        {
                            if (this.address[objectNumbers[i]].Offset == firstGenerator.LoadPlugin)
                            {
                                this.address[objectNumbers[i]].ReferencedObject = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves every indirect reference inside every cached dictionary, container and array in
        /// the table. It then does the same for leaf pages that carry no object number. References
        /// are replaced with objects throughout, and a reference that cannot be resolved becomes
        /// the shared null object.
        /// </summary>
        internal void ListEmulator()
        {
            // `ReduceStream` may add entries to the cache during this loop. Slots at later indices
            // are then walked too.
            for (int i = 0; i < this.address.Length; i++)
            {
                if ((this.address[i] != null) && (this.address[i].ReferencedObject != null))
                {
                    PdfCosObjectType type = this.address[i].ReferencedObject.Type;

                    if ((type == PdfCosObjectType.Cos) || (type == PdfCosObjectType.Dictionary))
                    {
                        this.OpenActivator(this.address[i].ReferencedObject as PdfCosDictionary);
                    }
                    else if (type == PdfCosObjectType.Array)
                    {
                        this.ListMemory(this.address[i].ReferencedObject as PdfCosArray);
                    }
                }
            }

            // Leaves with `OriginalObjectNumber` 0 are not reached through the table, so they are
            // walked separately.
            for (int i = 0; i < this.rootSession.Count; i++)
            {
                if (this.rootSession[i].OriginalObjectNumber == 0)
                {
                    this.OpenActivator(this.rootSession[i]);
                }
            }
        }

        /// <summary>
        /// Replaces each reference value in the dictionary with its object, and descends into
        /// inline dictionaries and arrays. A value that was just resolved is not descended into, so
        /// reference loops do not recurse.
        /// </summary>
        internal void OpenActivator(PdfCosDictionary firstGenerator)
        {
            foreach (string key in firstGenerator.Keys)
            {
                switch (firstGenerator[key].Type)
                {
                    // `Keys` is a `string[]`, so replacing values here does not disturb the loop.
                    case PdfCosObjectType.IndirectReference:

                        PdfCosObject cosObject = this.ReduceStream(firstGenerator[key] as PdfCosIndirectReference, this.addressDisposed);

                        if (cosObject == null)
                        {
                            cosObject = PdfCosNull.OpenBitmap;
                        }

                        // Unresolvable references become the shared null object instead of C#
                        // null.
                        firstGenerator[key] = cosObject;
                        break;

                    case PdfCosObjectType.Dictionary:

                        this.OpenActivator(firstGenerator[key] as PdfCosDictionary);
                        break;

                    case PdfCosObjectType.Array:

                        this.ListMemory(firstGenerator[key] as PdfCosArray);
                        break;
                }
            }
        }

        /// <summary>
        /// Does for array elements what `OpenActivator` does for dictionary values.
        /// </summary>
        private void ListMemory(PdfCosArray firstGenerator)
        {
            for (int i = 0; i < firstGenerator.Length; i++)
            {
                switch (firstGenerator[i].Type)
                {
                    case PdfCosObjectType.IndirectReference:

                        PdfCosObject cosObject = this.ReduceStream(firstGenerator[i] as PdfCosIndirectReference, this.addressDisposed);

                        if (cosObject == null)
                        {
                            cosObject = PdfCosNull.OpenBitmap;
                        }

                        firstGenerator[i] = cosObject;
                        break;

                    case PdfCosObjectType.Dictionary:

                        this.OpenActivator(firstGenerator[i] as PdfCosDictionary);
                        break;

                    case PdfCosObjectType.Array:

                        this.ListMemory(firstGenerator[i] as PdfCosArray);
                        break;
                }
            }
        }

        /// <summary>
        /// Position of the object number in `categoryAvailable`, or -1 when absent. With
        /// duplicates, the first position wins.
        /// </summary>
        internal int ChangeCommand(long firstGenerator)
        {
            return this.categoryAvailable.IndexOf(firstGenerator);
        }

        /// <summary>
        /// Finds page `firstGenerator`, counting from 0 in tree order. The index must lie in
        /// `0..lineCount-1`, and `Pages` must already be a dictionary.
        /// </summary>
        internal PdfCosDictionary ShowAction(int firstGenerator)
        {
            if (firstGenerator < 0 || firstGenerator >= this.lineCount)
            {
                throw new ArgumentOutOfRangeException(BookmarkSet.RegisterOutline(486487));
            }

            PdfCosDictionary pages = this.nextVariable[PdfNames.Pages] as PdfCosDictionary;

            int pagesCount = 0;

            // `pagesCount` carries the number of pages counted so far through the recursion.
            return this.ShowAction(pages, firstGenerator, ref pagesCount);
        }

        /// <summary>
        /// Recursive search with a running count. A leaf whose position equals the target is
        /// returned. Any other node covers as many pages as its value under the
        /// `RegisterOutline(14248)` key, 1 when absent. The search goes into a node only when the
        /// target lies in its range, and otherwise adds that range to the count. For example, with
        /// kids A covering 3 pages and B covering 2, target 4 skips A (count 3), enters B, passes
        /// B's first leaf (count 4), and returns B's second leaf.
        /// </summary>
        private PdfCosDictionary ShowAction(PdfCosDictionary firstGenerator, int childData, ref int addressDisposed)
        {
            // A node counts as a leaf when its type key equals `RegisterOutline(455377)` or it has
            // no `Kids`.
            if (firstGenerator.ListMemory(BookmarkSet.RegisterOutline(24463), string.Empty) == BookmarkSet.RegisterOutline(455377) || (firstGenerator[PdfNames.Kids] == null))
            {
                if (childData == addressDisposed)
                {
                    return firstGenerator;
                }
            }

            // A leaf that is not the target normally lacks the key and counts as 1.
            int pagesCount = firstGenerator.ListEmulator(BookmarkSet.RegisterOutline(14248), 1);

            // The target lies in this node's range `[count, count + size)`, so its kids are
            // searched.
            if ((childData >= addressDisposed) && (childData < (addressDisposed + pagesCount)))
            {
                PdfCosArray kids = firstGenerator[PdfNames.Kids] as PdfCosArray;

                if (kids == null)
                {
                    PdfCosIndirectReference reference = firstGenerator[PdfNames.Kids] as PdfCosIndirectReference;

                    if (reference != null)
                    {
                        kids = this.ReduceStream(reference, this.addressDisposed) as PdfCosArray;
                    }
                }

                if (kids == null)
                {
                    return null;
                }

                PdfCosDictionary pageDict = null;

                for (int i = 0; i < kids.Length; i++)
                {
                    pageDict = kids[i] as PdfCosDictionary;

                    if (pageDict == null)
                    {
                        PdfCosIndirectReference reference = kids[i] as PdfCosIndirectReference;

                        if (reference != null)
                        {
                            pageDict = this.ReduceStream(reference, this.addressDisposed) as PdfCosDictionary;
                        }
                    }

                    // Each kid advances `addressDisposed` by its own size, so the next kid starts
                    // counting from the right position.
                    pageDict = this.ShowAction(pageDict, childData, ref addressDisposed);

                    if (pageDict != null)
                    {
                        return pageDict;
                    }
                }
            }
            else
            {
                // The whole subtree is skipped, so its page count is added without reading its
                // kids.
                addressDisposed += pagesCount;
            }

            return null;
        }

        /// <summary>
        /// Walks an object tree with an explicit stack. It replaces each indirect reference in
        /// dictionaries and arrays with its resolved object, and goes into arrays, dictionaries and
        /// values with `HideView` set. `childData` resets every container reached to `LoadPlugin` 0
        /// with `ProcessResource` true. `addressDisposed` is passed to `ReduceStream` as its reload
        /// flag.
        /// </summary>
        internal void UpdateRegistry(PdfCosObject firstGenerator, bool childData, bool addressDisposed)
        {
            // An explicit stack avoids deep recursion on large trees. Children are processed in
            // last-in, first-out order.
            Stack<PdfCosObject> objects = new Stack<PdfCosObject>();
            objects.Push(firstGenerator);
            bool hideView = false;

            while (objects.Count > 0)
            {
                PdfCosObject actualObject = objects.Pop();

                switch (actualObject.Type)
                {
                    case PdfCosObjectType.Cos:
                    case PdfCosObjectType.Dictionary:

                        // Container resets happen only when `childData` is set.
                        if ((actualObject.Type == PdfCosObjectType.Cos) & childData)
                        {
                            (actualObject as PdfCosDictionaryContainer).LoadPlugin = 0;
                            (actualObject as PdfCosDictionaryContainer).ProcessResource = true;
                        }

                        PdfCosDictionary dictionary = actualObject as PdfCosDictionary;

                        // The key snapshot lets values be replaced during the loop.
                        string[] keys = dictionary.Keys;

                        for (int i = 0; i < keys.Length; i++)
                        {
                            actualObject = dictionary[keys[i]];
                            PdfCosObjectType objectType = actualObject.Type;
                            // `HideView` is taken from the current value and then from its
                            // resolved object. Either can make the value be pushed.
                            hideView = actualObject.HideView;

                            if (objectType == PdfCosObjectType.IndirectReference)
                            {
                                // The reload flag is passed as `addressDisposed`. A cached stream
                                // with `AllocatePage` set is then parsed again.
                                actualObject = this.ReduceStream(actualObject as PdfCosIndirectReference, this.addressDisposed, addressDisposed);

                                if (actualObject != null)
                                {
                                    var prevObject = dictionary[keys[i]];
                                    objectType = actualObject.Type;
                                    dictionary[keys[i]] = actualObject;

                                    // A resolved container is treated as a dictionary unless its
                                    // type key names one of the two excluded kinds below.
                                    if (actualObject.Type == PdfCosObjectType.Cos)
                                    {
                                        actualObject = actualObject as PdfCosDictionaryContainer;
                                        objectType = PdfCosObjectType.Dictionary;
                                        string typeName = (actualObject as PdfCosDictionary).ListMemory(BookmarkSet.RegisterOutline(24463), string.Empty);

                                        // For those two type values, the original reference is put
                                        // back and the object is not walked, so traversal does not
                                        // go into those objects.
                                        if (typeName == BookmarkSet.RegisterOutline(455377) || typeName == BookmarkSet.RegisterOutline(455430))
                                        {
                                            objectType = PdfCosObjectType.IndirectReference;
                                            dictionary[keys[i]] = prevObject;
                                        }
                                    }

                                    hideView = actualObject.HideView;
                                }
                            }

                            // Arrays and dictionaries are pushed for processing. Any value with
                            // `HideView` set is pushed too, even if it is a scalar, and is then
                            // ignored by the `switch`.
                            if (((objectType == PdfCosObjectType.Array) || (objectType == PdfCosObjectType.Dictionary)) | hideView)
                            {
                                objects.Push(actualObject);
                            }
                        }

                        // Clears `ProcessResource` on every dictionary after its keys are done.
                        // For containers, this overrides the true set above when `childData` is
                        // set.
                        dictionary.ProcessResource = false;
                        break;

                    case PdfCosObjectType.Array:

                        PdfCosArray array = actualObject as PdfCosArray;

                        for (int i = 0; i < array.Length; i++)
                        {
                            actualObject = array[i];
                            PdfCosObjectType objectType = actualObject.Type;

                            // In arrays, only containers whose type key equals
                            // `RegisterOutline(455377)` keep the reference. All other resolved
                            // objects replace it.
                            if (objectType == PdfCosObjectType.IndirectReference)
                            {
                                actualObject = this.ReduceStream(actualObject as PdfCosIndirectReference, this.addressDisposed, addressDisposed);

                                if (actualObject != null)
                                {
                                    if (actualObject.Type == PdfCosObjectType.Cos)
                                    {
                                        PdfCosDictionary itemDict = actualObject as PdfCosDictionary;

                                        // A container of that one type is neither stored nor
                                        // pushed, so the walk does not go into it.
                                        if (itemDict.ListMemory(BookmarkSet.RegisterOutline(24463), string.Empty) != BookmarkSet.RegisterOutline(455377))
                                        {
                                            array[i] = actualObject;
                                            objectType = PdfCosObjectType.Dictionary;
                                        }
                                    }
                                    else
                                    {
                                        objectType = actualObject.Type;
                                        array[i] = actualObject;
                                    }
                                }
                            }

                            if ((objectType == PdfCosObjectType.Array) || (objectType == PdfCosObjectType.Dictionary))
                            {
                                // An array that contains itself is not pushed again.
                                if (actualObject != array)
                                {
                                    objects.Push(actualObject);
                                }
                            }
                        }

                        array.ProcessResource = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the xref table by scanning every token from `firstGenerator` to the end instead
        /// of trusting xref sections. Each number–number–`DirectoryTree.childManager` run records
        /// an object number, generation and start position. Trailers met along the way are merged
        /// and inserted at the front of `rootMessage`. After the scan, entries are created, any
        /// trailer streams are decoded into empty slots, and slot 0 becomes a free entry. It always
        /// returns true.
        /// </summary>
        internal bool InsertWindow(long firstGenerator)
        {
            // Scanning starts at the given position. The signature check below may move it
            // forward.
            this.firstGenerator.Position = firstGenerator;
            long startPosition = this.firstGenerator.Position;
            int ac = this.firstGenerator.Read(this.windowSet, 0, 1024);
            this.firstGenerator.Position = startPosition;
            // A five-byte marker searched for in the 1024 bytes read from the start position.
            byte[] marker = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2D };
            int offset = Component.RegisterOutline(this.windowSet, 0, marker);

            // When found, the scan starts 8 bytes past the marker's first byte.
            if (offset >= 0)
            {
                this.firstGenerator.Position = startPosition + offset + 8;
            }

            PdfCosObject enc = null;
            PdfCosObject id = null;
            PdfCosObject root = null;
            PdfCosObject info = null;
            PdfCosObject prev = null;

            long position = 0;
            long number = 0, length = 0, compressedLength = 0;

            long maxNumber = 0;
            long lastNumberPosition = 0;

            // Each recorded object is kept as object number, generation and start position.
            // Entries are built only after the scan, once the highest number is known.
            List<long[]> refs = new List<long[]>();

            int tokenLength;
            DirectoryTree token;

            // Runs until a token of kind `DirectoryTree.categoryAvailable` is read.
            do
            {
                position = this.firstGenerator.Position;
                tokenLength = this.childData.RebuildRegistry.ToggleNode(this.windowSet, out token);

                // Keeps the last two numbers and the position of the earlier one. For example,
                // "12" at 100 then "0" at 103 leaves `number` 12, `length` 0 and
                // `compressedLength` 100.
                if (token == DirectoryTree.nextVariable)
                {
                    compressedLength = lastNumberPosition;
                    number = length;
                    lastNumberPosition = position;
                    length = (int)DialogInfo.ReplaceDockingPane(this.windowSet, 0, tokenLength);
                }

                // A `DirectoryTree.childManager` token after two numbers records an object. In the
                // example, object 12, generation 0, starts at 100.
                if (token == DirectoryTree.childManager)
                {
                    long[] refData = new long[] { number, length, compressedLength };
                    refs.Add(refData);

                    if (number > maxNumber)
                    {
                        maxNumber = number;
                    }

                    // Parses the dictionary (and stream data, if any) that follows, updating the
                    // `enc` and `id` values as a side effect.
                    PdfCosDictionary trailer = this.SortDockingPane(ref enc, ref id);

                    if (trailer != null)
                    {
                        // Only an object whose `Type` equals `RegisterOutline(458139)` is treated
                        // as a trailer stream.
                        if (trailer.GetKeyValueAsString(PdfNames.Type, string.Empty) == BookmarkSet.RegisterOutline(458139))
                        {
                            if (trailer[PdfNames.Encrypt] != null)
                            {
                                enc = trailer[PdfNames.Encrypt];
                            }

                            if (trailer[PdfNames.ID] != null)
                            {
                                id = trailer[PdfNames.ID];
                            }

                            if (trailer[PdfNames.Root] != null)
                            {
                                root = trailer[PdfNames.Root];
                            }

                            if (trailer[PdfNames.Info] != null)
                            {
                                info = trailer[PdfNames.Info];
                            }

                            if (trailer[PdfNames.Prev] != null)
                            {
                                prev = trailer[PdfNames.Prev];
                            }

                            // A fresh stream built from the object's `HideStub` carries the merged
                            // values below and the object's data.
                            PdfCosStream trailerXRefStream = new PdfCosStream(trailer.HideStub);

                            // The size counts only object numbers seen so far in the scan. For
                            // example, a highest number of 40 gives 41.
                            trailerXRefStream[PdfNames.Size] = new PdfCosNumber(maxNumber + 1);
                            var xrefTrailerStream = trailer as PdfCosStream;

                            if (xrefTrailerStream != null)
                            {
                                trailerXRefStream.InternalStream = xrefTrailerStream.InternalStream;
                            }

                            trailerXRefStream[PdfNames.Root] = root;
                            trailerXRefStream[PdfNames.Encrypt] = enc;
                            trailerXRefStream[PdfNames.Info] = info;
                            trailerXRefStream[PdfNames.Prev] = prev;
                            trailerXRefStream[PdfNames.ID] = id;

                            // Inserting at the front means the last trailer found ends up at index
                            // 0, the one the other methods read.
                            this.rootMessage.Insert(0, trailerXRefStream);
                        }
                    }
                }

                // A token of kind `DirectoryTree.windowSet` outside any object starts a trailer
                // dictionary. The same merged values are gathered into a fresh dictionary.
                if (token == DirectoryTree.windowSet)
                {
                    PdfCosDictionary trailer = this.childData.OrderBuilder(this.windowSet);

                    if (trailer[PdfNames.Encrypt] != null)
                    {
                        enc = trailer[PdfNames.Encrypt];
                    }

                    if (trailer[PdfNames.ID] != null)
                    {
                        id = trailer[PdfNames.ID];
                    }

                    if (trailer[PdfNames.Root] != null)
                    {
                        root = trailer[PdfNames.Root];
                    }

                    if (trailer[PdfNames.Info] != null)
                    {
                        info = trailer[PdfNames.Info];
                    }

                    if (trailer[PdfNames.Prev] != null)
                    {
                        prev = trailer[PdfNames.Prev];
                    }

                    PdfCosDictionary trailerXRefStream = new PdfCosDictionary();
                    trailerXRefStream[PdfNames.Size] = new PdfCosNumber(maxNumber + 1);
                    trailerXRefStream[PdfNames.Root] = root;
                    trailerXRefStream[PdfNames.Encrypt] = enc;
                    trailerXRefStream[PdfNames.Info] = info;
                    trailerXRefStream[PdfNames.Prev] = prev;
                    trailerXRefStream[PdfNames.ID] = id;
                    // Later trailers overwrite the merged values only with entries they contain.
                    // Missing entries keep values from earlier trailers.
                    this.rootMessage.Insert(0, trailerXRefStream);
                }

                // Consumes one byte after this token kind so that the tokenizer moves past it.
                if (token == DirectoryTree.lineCount)
                {
                    this.firstGenerator.ReadByte();
                }
            }
            while (token != DirectoryTree.categoryAvailable);

            // Makes room for every object number seen in the scan.
            this.ExtractStub(maxNumber + 1);

            // Entries are written in the order found, so a number met again later replaces the
            // earlier entry.
            for (int i = 0; i < refs.Count; i++)
            {
                long[] refData = refs[i];

                number = refData[0];
                length = refData[1];
                compressedLength = refData[2];
                // Scanned entries are always 'n', with the start position taken from the scan.
                this.address[number] = new PdfXrefEntry(compressedLength, (int)length, 'n');
            }

            // Trailer streams are decoded with no offset shift. Since decoding only fills empty
            // slots, scanned entries take precedence.
            for (int i = 0; i < this.rootMessage.Count; i++)
            {
                PdfCosStream stream = this.rootMessage[i] as PdfCosStream;

                if (stream != null)
                {
                    int size = stream.ListEmulator(BookmarkSet.RegisterOutline(26693), 0);
                    bool success = this.FreeStore(stream, size, 0);
                }
            }

            // Slot 0 always ends as a free entry with generation 65536, replacing anything
            // recorded for object 0.
            this.address[0] = new PdfXrefEntry(0, 65536, 'f');

            return true;
        }

        /// <summary>
        /// Reads the body that follows an object header during the scan. A dictionary is parsed
        /// when one starts, and its values under the `PdfNames.Encrypt` and `PdfNames.ID` keys are
        /// copied out through the two ref parameters when its type equals
        /// `RegisterOutline(458139)`. Tokens are then skipped to the next boundary. When stream
        /// data follows, such a trailer object's data is read into a new stream, while for other
        /// objects the position is moved past the data.
        /// </summary>
        private PdfCosDictionary SortDockingPane(ref PdfCosObject firstGenerator, ref PdfCosObject childData)
        {
            DirectoryTree token;
            long availableLength = 0;
            long startOffset = 0;
            PdfCosDictionary dictionary = null;
            string filterName = null;
            int tokenLength = this.childData.RebuildRegistry.ToggleNode(this.windowSet, out token);

            // Only an object whose body starts with a dictionary is parsed. The returned
            // dictionary is otherwise null.
            if (token == DirectoryTree.windowSet)
            {
                dictionary = this.childData.OrderBuilder(this.windowSet);

                if (dictionary == null)
                {
                    throw new PdfInvalidDataException(BookmarkSet.RegisterOutline(486508));
                }

                // The value under the `RegisterOutline(24463)` key decides whether this object is
                // handled as a trailer stream.
                filterName = dictionary.ListMemory(BookmarkSet.RegisterOutline(24463), string.Empty);

                if (filterName == BookmarkSet.RegisterOutline(458139))
                {
                    if (dictionary[PdfNames.Encrypt] != null)
                    {
                        firstGenerator = dictionary[PdfNames.Encrypt];
                    }

                    if (dictionary[PdfNames.ID] != null)
                    {
                        childData = dictionary[PdfNames.ID];
                    }
                }

                // The data length comes from the `RegisterOutline(454410)` key, with 0 when
                // absent.
                string lengthName = dictionary.ListMemory(BookmarkSet.RegisterOutline(439), string.Empty);
                availableLength = dictionary.ListEmulator(BookmarkSet.RegisterOutline(454410), 0);

                // With no usable length but an indirect `Length`, or with the
                // `RegisterOutline(439)` value equal to `RegisterOutline(12840)`, the length is
                // set to 1. That makes the data step below run.
                if (availableLength == 0)
                {
                    if (dictionary[PdfNames.Length] is PdfCosIndirectReference || lengthName == BookmarkSet.RegisterOutline(12840))
                    {
                        ++availableLength;
                    }
                }
            }

            // The position is saved so that a number token read ahead can be put back for the scan
            // loop.
            long position = this.childData.PrintBookmark.Position;
            tokenLength = this.childData.RebuildRegistry.ToggleNode(this.windowSet, out token);

            // A number right after the dictionary means the next object has started, so the
            // position is restored and the dictionary returned.
            if (token == DirectoryTree.nextVariable && dictionary != null)
            {
                this.childData.PrintBookmark.Position = position;
                return dictionary;
            }

            // Skips tokens until one of four kinds. `DirectoryTree.captionID` leads to data, and
            // the others end the body.
            while (!(token == DirectoryTree.captionID || token == DirectoryTree.rootMessage || token == DirectoryTree.lineCount || token == DirectoryTree.categoryAvailable))
            {
                tokenLength = this.childData.RebuildRegistry.ToggleNode(this.windowSet, out token);
            }

            // Data follows. One line ending is skipped: a CR, plus an LF after it when present, or
            // whatever single byte comes first otherwise.
            if (token == DirectoryTree.captionID)
            {
                // Reads directly from `firstGenerator`, so the data start is taken from its
                // position.
                int data = this.firstGenerator.ReadByte();

                if (data == (byte)'\r')
                {
                    data = this.firstGenerator.Peek();

                    if (data == (byte)'\n')
                    {
                        var er = this.firstGenerator.ReadByte();
                    }
                }

                // The data start for both branches below.
                startOffset = this.firstGenerator.Position;

                if (availableLength > 0)
                {
                    // A trailer-type object has exactly `availableLength` bytes copied into a new
                    // data block. Its type key decides this, not the length source.
                    if (filterName == BookmarkSet.RegisterOutline(458139))
                    {
                        PdfCosStream stream = new PdfCosStream(dictionary.HideStub);
                        byte[] streamData = new byte[availableLength];
                        var rr = this.firstGenerator.Read(streamData, 0, streamData.Length);

                        PdfBlockStream streamPart = new PdfBlockStream();

                        streamPart.Write(streamData, 0, streamData.Length);

                        stream.InternalStream = streamPart;

                        dictionary = stream;
                    }
                    else
                    {
                        // Other objects jump past their declared length. They are accepted when
                        // the next token is of kind `DirectoryTree.lineToken`.
                        this.firstGenerator.Position = startOffset + availableLength;
                        tokenLength = this.childData.RebuildRegistry.ToggleNode(this.windowSet, out token);

                        // Otherwise, reading starts again at the data start and slides forward one
                        // byte at a time to find the end.
                        if (token != DirectoryTree.lineToken)
                        {
                            this.firstGenerator.Position = startOffset;
                            byte[] endStream = new byte[] { (byte)'e', (byte)'n', (byte)'d', (byte)'s', (byte)'t', (byte)'r', (byte)'e', (byte)'a', (byte)'m' };
                            byte[] endObj = new byte[] { (byte)'e', (byte)'n', (byte)'d', (byte)'o', (byte)'b', (byte)'j' };
                            int tempLength = endObj.Length;
                            int rz = this.firstGenerator.Read(this.windowSet, 0, tempLength);

                            // Compares six bytes each time, so only the first six bytes of the
                            // `endstream` marker are matched. The search also stops at end of
                            // stream.
                            while (!Component.PrintTextFile(this.windowSet, 0, endStream, 0, tempLength)
                                   && !Component.PrintTextFile(this.windowSet, 0, endObj, 0, tempLength))
                            {
                                data = this.firstGenerator.ReadByte();

                                if (data == -1)
                                {
                                    break;
                                }

                                // Shifts the six-byte window left by one and appends the new byte
                                // at the end.
                                for (int i = 0; i < tempLength - 1; i++)
                                {
                                    this.windowSet[i] = this.windowSet[i + 1];
                                }

                                this.windowSet[tempLength - 1] = (byte)data;
                            }

                            // The stream is left just after the match, so the scan loop resumes
                            // from there.
                            availableLength = this.firstGenerator.Position - startOffset - tempLength;
                        }
                    }
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Rebuilds the catalog wrapper from the `Root` object already cached in the table, without
        /// parsing. Unlike `DisableMethod`, it does not put the wrapper back into the table.
        /// </summary>
        internal void EnableServer()
        {
            PdfCosIndirectReference rootRef = this.rootMessage[0][PdfNames.Root] as PdfCosIndirectReference;

            if (rootRef != null)
            {
                // Expects `Root` to be an indirect reference with a table entry. An uncached entry
                // gives a wrapper around null.
                PdfXrefEntry entry = this.EnableActivator[rootRef.ObjectNumber];
                this.nextVariable = new XmlFileStream(entry.ReferencedObject as PdfCosDictionary);
            }
        }
    }
}
