/*
 * Reads a PDF file's cross-reference data and resolves its objects on demand, caching each parsed
 * object on its entry. The constructor wraps the stream in a reader and a parser. AllocateBuilder
 * then finds the header, follows startxref through classic tables and xref streams and the offsets
 * each trailer names, and checks that Root and Pages resolve; CleanMemory instead rebuilds the
 * entries by scanning every token of the file. OrderContext wraps the catalog, and the page-tree,
 * name-tree, outline, form and resource methods resolve through GenerateCommand, which parses at
 * an entry's offset or unpacks an object stream. The trailer list, the entry array, the security
 * handler, the page lists and one scratch buffer are shared by all of them, so a load path has to
 * run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Represents a PDF file cross reference table.
    /// </summary>
    internal class WindowCollection
    {
        /// <summary>
        /// Reader over the input stream. Every Seek here also sets where the parser in
        /// managerInitialized reads next, which is why each parse call below is preceded by a Seek
        /// to the object's offset.
        /// </summary>
        private ActionFactory logPosition;
        /// <summary>
        /// Parser created over the same reader. Its ShowCondition receives the security handler
        /// once UncheckGroup builds one, and its tokenizer, ProcessSelection, drives the table,
        /// trailer and recovery scans.
        /// </summary>
        private IconProvider managerInitialized;
        /// <summary>
        /// Security handler passed to every GenerateCommand call. It is null until a load step
        /// assigns a DatabaseCollection, and UncheckGroup or CleanContext replace that with a
        /// PdfStandardSecurityHandler built from the document. DetachOutline skips the handler's
        /// PrintDrive pass only while it is a DatabaseCollection.
        /// </summary>
        private MivaFen.Core.Security.PdfSecurityHandler pathHeader;
        /// <summary>
        /// Three characters following the header marker, read by RebuildMenu; stays null when no
        /// header is found.
        /// </summary>
        private string firstWindow;
        /// <summary>
        /// Offset parsed after the startxref keyword by ConnectMemory; -1 when the keyword is
        /// absent.
        /// </summary>
        private long lockMap;
        /// <summary>
        /// Set by the first cross-reference section ExitComponent reads and never reset, so
        /// nextPath records the kind of that first section only: true for an xref stream object,
        /// false for a classic table.
        /// </summary>
        private bool generatorDisposed;
        private bool nextPath;
        /// <summary>
        /// Trailers in reading order. In the normal path the section at startxref is read first, so
        /// index 0 is the trailer the Root, ID and Info lookups use. CleanMemory inserts each
        /// rebuilt trailer at index 0, so there the last one found in the file comes first.
        /// </summary>
        private System.Collections.Generic.List<MivaFen.Core.Cos.PdfCosDictionary> addressInstance;
        /// <summary>
        /// Catalog wrapper built by OrderContext or CopyXmlFile; the page, names, outline and form
        /// methods all read from it, so one of those has to run before them.
        /// </summary>
        private VectorHelper filterMap;
        /// <summary>
        /// nextReason, nextHandler and keywordsList are filled by CleanBuilder, BuildResource and
        /// FindPage respectively, and each stays null when the catalog or trailer has no such
        /// entry.
        /// </summary>
        private MivaFen.Core.Cos.PdfCosDictionary nextReason;
        private MivaFen.Core.Cos.PdfCosDictionary nextHandler;
        private MivaFen.Core.Cos.PdfCosDictionaryContainer keywordsList;
        /// <summary>
        /// Entries indexed by object number, each caching its parsed object in ReferencedObject.
        /// UpdateStub grows the array and never shrinks it. FormatDrive and DeletePane fill only
        /// empty slots, so the section read first, the one at startxref, wins over older sections
        /// reached through the trailers' offsets.
        /// </summary>
        private MivaFen.Core.PdfXrefEntry[] currentNames;
        /// <summary>
        /// Page containers collected by ReduceMenuItem and PrintDrive; AttachBitmap uses the slot
        /// at a page index when the list is long enough.
        /// </summary>
        private System.Collections.Generic.List<MivaFen.Core.Cos.PdfCosDictionaryContainer> valuesDisposed;
        /// <summary>
        /// OriginalObjectNumber of each leaf page in tree order, appended by PrintDrive or
        /// ViewXmlFile; ReduceStore turns an object number back into a page index with it.
        /// </summary>
        private System.Collections.Generic.List<long> caption;
        /// <summary>
        /// Page count cached by ReduceNode from the Count of the Pages node. CheckPath,
        /// NavigateReference and ViewGroup reject indexes outside 0 to pathHandle - 1, so every
        /// index is out of range until ReduceNode runs.
        /// </summary>
        private int pathHandle;
        /// <summary>
        /// Scratch buffer shared by every parse, header search and token read. Each call overwrites
        /// it, so its contents are only meaningful until the next read into it.
        /// </summary>
        private byte[] lineSet = new byte[5242880]; // 5M

        /// <summary>
        /// The entry array stays null here until a load path calls UpdateStub, so AllocateBuilder
        /// or CleanMemory has to run before any method that walks currentNames.
        /// </summary>
        internal WindowCollection(Stream logPosition)
        {
            this.logPosition = new ActionFactory(logPosition);
            this.managerInitialized = new IconProvider(this.logPosition);
            this.addressInstance = new List<PdfCosDictionary>();
            this.valuesDisposed = new List<PdfCosDictionaryContainer>();
            this.caption = new List<long>();
        }

        /// <summary>
        /// Builds the security handler from the first trailer and throws when no trailer has been
        /// read yet.
        /// </summary>
        internal void UncheckGroup(string logPosition)
        {
            if (this.addressInstance.Count == 0)
                throw new PdfInvalidDataException(Res.GetString(nameof (PdfInvalidDataException)));

            PdfCosDictionary dictionary = null;
            // The default handler is installed before anything is resolved, because resolving
            // needs some handler and the document's own one does not exist yet.
            this.pathHeader = new DatabaseCollection();
            // The object under PdfNames.Root may be held as a reference or inline; both forms are
            // accepted, and anything that is not a dictionary leaves the handler at the default.
            PdfCosIndirectReference reference = this.addressInstance[0][PdfNames.Root] as PdfCosIndirectReference;
            if (reference != null)
                dictionary = this.GenerateCommand(reference, pathHeader) as PdfCosDictionary;
            else
                dictionary = this.addressInstance[0][PdfNames.Root] as PdfCosDictionary;

            if (dictionary != null)
            {
                // Resolves every nested reference in that dictionary before SavePlugin reads it,
                // without resetting container numbers.
                this.ClearConnection(dictionary, false, true);
                byte[] documentId = null;
                // The first ID string is used only when the ID array has more than one element;
                // otherwise documentId stays null and is passed on as null.
                PdfCosArray keywords = this.addressInstance[0][PdfNames.ID] as PdfCosArray;
                if (keywords != null)
                {
                    if (keywords.Length > 1)
                        documentId = (keywords[0] as PdfCosString).BinaryValue;
                }
                // The string argument goes to SavePlugin together with the dictionary and the ID.
                // The returned handler replaces the default for every later resolve, and the next
                // line hands it to the parser so streams parsed afterwards use it too.
                this.pathHeader = PdfStandardSecurityHandler.SavePlugin(dictionary, documentId, logPosition);
                this.managerInitialized.ShowCondition = this.pathHeader;
            }
        }

        /// <summary>
        /// Same handler setup as UncheckGroup, followed by a check chosen by the int argument: 1
        /// runs IncreaseToolbar and 2 runs DisposeResource, each on the first two byte arrays
        /// ListStream outputs. Any other value, a Root that is not a reference, or one that does
        /// not resolve to a container returns true without a check. Index 0 of the trailer list is
        /// read without a count check, so at least one trailer must already be loaded.
        /// </summary>
        internal bool CleanContext(string logPosition, int managerInitialized)
        {
            bool result = true; 
            this.pathHeader = new DatabaseCollection();
            PdfCosIndirectReference reference = this.addressInstance[0][PdfNames.Root] as PdfCosIndirectReference;
            if (reference != null)
            {
                PdfCosDictionaryContainer dictionary = this.GenerateCommand(reference, pathHeader) as PdfCosDictionaryContainer;
                if (dictionary != null)
                {
                    this.ClearConnection(dictionary, false, true);
                    byte[] documentId = null;
                    PdfCosArray keywords = this.addressInstance[0][PdfNames.ID] as PdfCosArray;
                    if (keywords != null)
                    {
                        if (keywords.Length > 1)
                            documentId = (keywords[0] as PdfCosString).BinaryValue;
                    }
                    // ListStream returns the handler plus five byte arrays; only path and
                    // serialNumber feed the checks below.
                    this.pathHeader = PdfStandardSecurityHandler.ListStream(dictionary, documentId, logPosition, out byte[] path, out byte[] serialNumber, out byte[] objectStream, out byte[] runningApps, out byte[] user);
                    switch(Convert.ToInt32(managerInitialized))
                    {
                        case 1:
                            result = ((PdfStandardSecurityHandler)this.pathHeader).IncreaseToolbar(path, serialNumber);
                            break;
                        case 2:
                            result = ((PdfStandardSecurityHandler)this.pathHeader).DisposeResource(path, serialNumber);
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Wraps the catalog in a VectorHelper carrying its object number and file offset and
        /// stores the wrapper on the catalog's entry, so a later resolve of the Root reference
        /// returns the same object filterMap holds. Throws when Root is not a reference or does not
        /// resolve to a container.
        /// </summary>
        internal void OrderContext()
        {
            PdfCosIndirectReference reference = this.addressInstance[0][PdfNames.Root] as PdfCosIndirectReference;
            if (reference == null)
                throw new PdfInvalidDataException(Res.GetString(nameof (PdfInvalidDataException)));

            PdfCosDictionaryContainer catalog = this.GenerateCommand(reference, this.pathHeader) as PdfCosDictionaryContainer;
            if (catalog == null)
                throw new PdfInvalidDataException(Res.GetString(nameof (PdfInvalidDataException)));

            this.filterMap = new VectorHelper(catalog);
            this.filterMap.ConnectMemory = catalog.ConnectMemory;
            this.filterMap.OriginalObjectNumber = catalog.ConnectMemory;
            this.filterMap.FileOffset = catalog.FileOffset;
            // ConnectMemory serves as the object number here, the same role GenerateCommand gives
            // it on the wrappers it creates.
            this.currentNames[catalog.ConnectMemory].ReferencedObject = this.filterMap;
        }

        /// <summary>
        /// Loads the optional-content dictionary into nextReason, then resolves its D configuration
        /// and the ON, OFF and Locked arrays, writing each resolved object back in place of its
        /// reference so later readers find direct objects. Any missing or wrongly typed level stops
        /// the descent without an error. The resolved dictionary itself is kept in the field but
        /// not written back into the catalog.
        /// </summary>
        internal void CleanBuilder()
        {
            this.nextReason = this.filterMap[PdfNames.OCProperties] as PdfCosDictionary;
            if (this.nextReason == null)
            {
                PdfCosIndirectReference reference = this.filterMap[PdfNames.OCProperties] as PdfCosIndirectReference;
                if (reference != null)
                    this.nextReason = this.GenerateCommand(reference, this.pathHeader) as PdfCosDictionary;
            }

            if (this.nextReason != null)
            {
                PdfCosDictionary configuration = this.nextReason[PdfNames.D] as PdfCosDictionary;
                if (configuration == null)
                {
                    PdfCosIndirectReference reference = this.nextReason[PdfNames.D] as PdfCosIndirectReference;
                    if (reference != null)
                    {
                        configuration = this.GenerateCommand(reference, this.pathHeader) as PdfCosDictionary;
                        if (configuration != null)
                            this.nextReason[PdfNames.D] = configuration;
                    }
                }
                if (configuration != null)
                {
                    PdfCosArray onArray = configuration[PdfNames.ON] as PdfCosArray;
                    if (onArray == null)
                    {
                        PdfCosIndirectReference onReference = configuration[PdfNames.ON] as PdfCosIndirectReference;
                        if (onReference != null)
                        {
                            onArray = this.GenerateCommand(onReference, this.pathHeader) as PdfCosArray;
                            if (onArray != null)
                                configuration[PdfNames.ON] = onArray;
                        }
                    }

                    PdfCosArray offArray = configuration[PdfNames.OFF] as PdfCosArray;
                    if (offArray == null)
                    {
                        PdfCosIndirectReference offReference = configuration[PdfNames.OFF] as PdfCosIndirectReference;
                        if (offReference != null)
                        {
                            offArray = this.GenerateCommand(offReference, this.pathHeader) as PdfCosArray;
                            if (offArray != null)
                                configuration[PdfNames.OFF] = offArray;
                        }
                    }

                    PdfCosArray lockedArray = configuration[PdfNames.Locked] as PdfCosArray;
                    if (lockedArray == null)
                    {
                        PdfCosIndirectReference lockedReference = configuration[PdfNames.Locked] as PdfCosIndirectReference;
                        if (lockedReference != null)
                        {
                            lockedArray = this.GenerateCommand(lockedReference, this.pathHeader) as PdfCosArray;
                            if (lockedArray != null)
                                configuration[PdfNames.Locked] = lockedArray;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for the interactive form: AcroForm goes to nextHandler, its DR resources
        /// and their Font dictionary are resolved in place, and ClearConnection then resolves the
        /// references inside the fonts without resetting container numbers.
        /// </summary>
        internal void BuildResource()
        {
            this.nextHandler = this.filterMap[PdfNames.AcroForm] as PdfCosDictionary;
            if (this.nextHandler == null)
            {
                PdfCosIndirectReference reference = this.filterMap[PdfNames.AcroForm] as PdfCosIndirectReference;
                if (reference != null)
                    this.nextHandler = this.GenerateCommand(reference, this.pathHeader) as PdfCosDictionary;
            }

            if (this.nextHandler != null)
            {
                PdfCosDictionary resources = this.nextHandler[PdfNames.DR] as PdfCosDictionary;
                if (resources == null)
                {
                    PdfCosIndirectReference reference = this.nextHandler[PdfNames.DR] as PdfCosIndirectReference;
                    if (reference != null)
                    {
                        resources = this.GenerateCommand(reference, this.pathHeader) as PdfCosDictionary;
                        if (resources != null)
                            this.nextHandler[PdfNames.DR] = resources;
                    }
                }
                if (resources != null)
                {
                    PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
                    if (fonts == null)
                    {
                        PdfCosIndirectReference fontsReference = resources[PdfNames.Font] as PdfCosIndirectReference;
                        if (fontsReference != null)
                        {
                            fonts = this.GenerateCommand(fontsReference, this.pathHeader) as PdfCosDictionary;
                            if (fonts != null)
                                resources[PdfNames.Font] = fonts;
                        }
                    }

                    if (fonts != null)
                        this.ClearConnection(fonts, false, true);
                }
            }
        }

        /// <summary>
        /// Only an indirect Info entry is loaded; an inline one leaves keywordsList null, and a
        /// result that is not a container is dropped by the cast.
        /// </summary>
        internal void FindPage()
        {
            PdfCosIndirectReference reference = this.addressInstance[0][PdfNames.Info] as PdfCosIndirectReference;
            if (reference != null)
            {
                this.keywordsList = this.GenerateCommand(reference, this.pathHeader) as PdfCosDictionaryContainer;
            }
        }

        /// <summary>
        /// Runs two walks over the page tree. ReduceMenuItem links each kid to its parent and may
        /// already add containers, so the list is cleared before PrintDrive refills valuesDisposed
        /// and caption in page order and removes unreadable kids. Pages must be held as a
        /// dictionary in the catalog, as ReduceNode leaves it.
        /// </summary>
        internal void UncheckEditor()
        {
            PdfCosDictionary pages = this.filterMap[PdfNames.Pages] as PdfCosDictionary;

            this.ReduceMenuItem(pages);
            this.valuesDisposed.Clear();
            this.PrintDrive(pages);
        }

        /// <summary>
        /// Resolves the catalog's Pages reference and stores the result back into the catalog so
        /// the page walks find a direct object. Throws when Pages is not a reference or resolves to
        /// anything but a dictionary or container.
        /// </summary>
        internal PdfCosDictionary ReduceNode()
        {
            PdfCosIndirectReference reference = this.filterMap[PdfNames.Pages] as PdfCosIndirectReference;
            if (reference == null)
                throw new PdfInvalidDataException(Res.GetString(nameof (PdfInvalidDataException)));

            PdfCosDictionaryContainer pages = null;
            PdfCosObject resolved = this.GenerateCommand(reference, this.pathHeader);
            if (resolved == null || (resolved.Type != PdfCosObjectType.Dictionary && resolved.Type != PdfCosObjectType.Cos))
                throw new PdfInvalidDataException(Res.GetString(nameof (PdfInvalidDataException)));

            if (resolved.Type == PdfCosObjectType.Dictionary)
            {
                pages = new PdfCosDictionaryContainer(resolved as PdfCosDictionary);
                // A plain dictionary is wrapped in a container numbered after the reference, so it
                // carries the same object number as objects GenerateCommand wraps.
                pages.ConnectMemory = reference.ObjectNumber;
                pages.OriginalObjectNumber = reference.ObjectNumber;
            }
            else
                pages = resolved as PdfCosDictionaryContainer;

            this.filterMap[PdfNames.Pages] = pages;

            // An indirect Count is resolved and stored inline so the GenerateIcon read below sees
            // a number. A missing Count gives a page count of 0, which puts every page index out
            // of range.
            if (pages[PdfNames.Count] != null)
            {
                if (pages[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
                {
                    PdfCosObject count = this.GenerateCommand(pages[PdfNames.Count] as PdfCosIndirectReference, this.pathHeader);
                    pages[PdfNames.Count] = count;
                }
            }

            this.pathHandle = pages.GenerateIcon("Count", 0);
            return pages;
        }

        /// <summary>
        /// Sets each kid's Parent to the node that lists it and collects page containers. The entry
        /// under the resource key "selectionLayout" is a visit marker: it is placed on the node
        /// before descending and removed at the end, so a Kids cycle back to a node still being
        /// walked returns at the first check instead of recursing forever.
        /// </summary>
        private void ReduceMenuItem(PdfCosDictionary logPosition)
        {
            if (logPosition[Res.GetString("selectionLayout")] != null)
                return;

            // The marker has to be set before the kids are walked, or the cycle check at the top
            // would never see it.
            logPosition[Res.GetString("selectionLayout")] = PdfCosNull.SelectQueue;
            PdfCosArray kids = logPosition[PdfNames.Kids] as PdfCosArray;
            if (kids == null)
            {
                PdfCosIndirectReference reference = logPosition[PdfNames.Kids] as PdfCosIndirectReference;
                if (reference != null)
                    kids = this.GenerateCommand(reference, this.pathHeader) as PdfCosArray;
            }

            // The node's Count, 0 when missing, is compared with the number of kids to choose how
            // the kids are treated.
            int count = logPosition.GenerateIcon(Res.GetString("Count"), 0);

            if (kids != null)
            {
                // A node whose Kids length differs from its Count is treated as intermediate: each
                // kid reference is resolved, stored in the array and walked. When they match, for
                // example three kids and Count 3, the kids are taken as pages, linked and
                // collected without descending, and only kids already held as dictionaries are
                // handled there.
                if (kids.Length != count)
                {
                    for (int pi = 0; pi < kids.Length; pi++)
                    {
                        PdfCosIndirectReference reference = kids[pi] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            PdfCosDictionary kid = this.GenerateCommand(reference, this.pathHeader) as PdfCosDictionary;
                            if (kid != null)
                            {
                                // Parent becomes the dictionary itself rather than a reference,
                                // which lets PrintDrive and the box, Rotate and resource
                                // inheritance climb ancestors directly.
                                kid[PdfNames.Parent] = logPosition;
                                kids[pi] = kid;
                                this.ReduceMenuItem(kid);
                            }
                        }
                    }
                    kids.ToggleDevice = false;
                }
                else
                {
                    for (int pi = 0; pi < kids.Length; pi++)
                    {
                        PdfCosDictionary kid = kids[pi] as PdfCosDictionary;
                        if (kid != null)
                        {
                            kid[PdfNames.Parent] = logPosition;
                            PdfCosDictionaryContainer container = kid as PdfCosDictionaryContainer;
                            if (container == null)
                                container = new PdfCosDictionaryContainer(kid);

                            // Containers are appended in Kids order, which keeps valuesDisposed
                            // aligned with page indexes for a flat tree.
                            this.valuesDisposed.Add(container);
                        }
                    }
                }
            }

            logPosition.ClearConnection(Res.GetString("selectionLayout"));
            logPosition.ToggleDevice = false;
        }


        /// <summary>
        /// Second page-tree walk: resolves Kids and the Parent reference, replaces references with
        /// objects, and for each leaf collects a container and its OriginalObjectNumber, giving
        /// valuesDisposed and caption in page order. It uses the same visit marker as
        /// ReduceMenuItem.
        /// </summary>
        internal void PrintDrive(PdfCosDictionary logPosition)
        {
            if (logPosition[Res.GetString("selectionLayout")] != null)
                return;

            bool retVal = false;
            logPosition[Res.GetString("selectionLayout")] = PdfCosNull.SelectQueue;
            PdfCosArray kids = logPosition[PdfNames.Kids] as PdfCosArray;
            if (kids == null)
            {
                PdfCosIndirectReference reference = logPosition[PdfNames.Kids] as PdfCosIndirectReference;
                if (reference != null)
                    kids = this.GenerateCommand(reference, this.pathHeader) as PdfCosArray;
            }

            // Parent is resolved here so the Count repair below can climb ancestors through
            // dictionaries.
            PdfCosIndirectReference parentReference = logPosition[PdfNames.Parent] as PdfCosIndirectReference;
            if (parentReference != null)
                logPosition[PdfNames.Parent] = this.GenerateCommand(parentReference, this.pathHeader);

            if (kids != null)
            {
                for (int pi = 0; pi < kids.Length; pi++)
                {
                    PdfCosDictionary kid = kids[pi] as PdfCosDictionary;
                    if (kid == null)
                    {
                        PdfCosIndirectReference reference = kids[pi] as PdfCosIndirectReference;
                        if (reference != null)
                            kid = this.GenerateCommand(reference, this.pathHeader) as PdfCosDictionary;
                    }

                    if (kid != null)
                    {
                        // The resolved kid is stored back in the array so later walks and
                        // ViewGroup find the object, not the reference.
                        kids[pi] = kid;
                        this.PrintDrive(kid);
                    }
                    else
                    {
                        // the kid cannot be read, remove it from the array
                        kids.RemoveAt(pi);
                        // Stepping back one keeps the index on the element that moved into the
                        // removed slot, so no kid is skipped.
                        pi--;

                        // each ancestor Count property which counts this kid is decreased
                        PdfCosDictionary ancestor = logPosition;
                        // Trace: a missing kid under a node with Count 4 whose parent has Count 10
                        // leaves them at 3 and 9. A Count already at 0 is left as it is, and the
                        // climb stops when Parent neither is a dictionary nor resolves to one.
                        PdfCosDictionary parent = logPosition;
                        for (; ancestor != null; ancestor = parent)
                        {
                            int count = ancestor.GenerateIcon(PdfNames.Count, 0);
                            if (count != 0)
                            {
                                count--;
                                ancestor[PdfNames.Count] = new PdfCosNumber(count);
                            }
                            parent = ancestor[PdfNames.Parent] as PdfCosDictionary;
                            if (parent == null)
                            {
                                PdfCosIndirectReference ancestorReference = ancestor[PdfNames.Parent] as PdfCosIndirectReference;
                                if (ancestorReference != null)
                                    parent = this.GenerateCommand(ancestorReference, this.pathHeader) as PdfCosDictionary;
                            }
                        }
                    }
                }
                kids.ToggleDevice = false;
            }
            else
            {
                // page info
                PdfCosDictionaryContainer container = logPosition as PdfCosDictionaryContainer;
                // A leaf still held as a plain dictionary is wrapped. The wrapper replaces the
                // page in its parent's Kids only when that parent is itself a container listing
                // the page, and then retVal makes the node's ToggleDevice true at the end.
                if (container == null)
                {
                    container = new PdfCosDictionaryContainer(logPosition);

                    // the container replaces the page in the Kids array of its parent
                    PdfCosDictionaryContainer parent = container[PdfNames.Parent] as PdfCosDictionaryContainer;
                    if (parent != null)
                    {
                        PdfCosArray siblings = parent[PdfNames.Kids] as PdfCosArray;
                        if (siblings != null)
                        {
                            int index = siblings.IndexOf(logPosition);
                            if (index != -1)
                            {
                                siblings[index] = container;
                                // The wrapper was built while the marker was on the page, so the
                                // marker is removed from the wrapper as well.
                                container.ClearConnection(Res.GetString("selectionLayout"));
                                retVal = true;
                            }
                        }
                    }
                }
                // Leaves are appended in walk order, so caption index equals page index for a tree
                // whose kids all resolve.
                this.valuesDisposed.Add(container);
                if (container != null)
                    this.caption.Add(container.OriginalObjectNumber);
            }

            logPosition.ClearConnection(Res.GetString("selectionLayout"));
            logPosition.ToggleDevice = retVal;
        }

        /// <summary>
        /// Third, lighter walk from the catalog's Pages node: it resolves Kids in place and appends
        /// each leaf's OriginalObjectNumber to caption, without repairing counts or collecting
        /// containers. Leaves are read through a cast to PdfCosDictionaryContainer, so they must
        /// already be containers, as PrintDrive leaves them.
        /// </summary>
        internal void ViewXmlFile()
        {
            PdfCosDictionary logPosition = this.filterMap[PdfNames.Pages] as PdfCosDictionary;

            this.ViewXmlFile(logPosition);
        }

        /// <summary>
        /// Uses the same visit marker as the other walks; unreadable kids are left in the array.
        /// </summary>
        private void ViewXmlFile(PdfCosDictionary logPosition)
        {
            if (logPosition[Res.GetString("selectionLayout")] != null)
                return;

            logPosition[Res.GetString("selectionLayout")] = PdfCosNull.SelectQueue;
            PdfCosArray kids = logPosition[PdfNames.Kids] as PdfCosArray;
            if (kids == null)
            {
                PdfCosIndirectReference reference = logPosition[PdfNames.Kids] as PdfCosIndirectReference;
                if (reference != null)
                    kids = this.GenerateCommand(reference, this.pathHeader) as PdfCosArray;
            }

            if (kids != null)
            {
                for (int pi = 0; pi < kids.Length; pi++)
                {
                    PdfCosDictionary kid = kids[pi] as PdfCosDictionary;
                    if (kid == null)
                    {
                        PdfCosIndirectReference reference = kids[pi] as PdfCosIndirectReference;
                        if (reference != null)
                            kid = this.GenerateCommand(reference, this.pathHeader) as PdfCosDictionary;
                    }

                    if (kid != null)
                    {
                        kids[pi] = kid;
                        this.ViewXmlFile(kid);
                    }
                }
                kids.ToggleDevice = false;
            }
            else
            {
                // page info
                this.caption.Add((logPosition as PdfCosDictionaryContainer).OriginalObjectNumber);
            }

            logPosition.ClearConnection(Res.GetString("selectionLayout"));
            logPosition.ToggleDevice = false;
        }

        /// <summary>
        /// Parses every entry that has no cached object yet. Uncompressed entries are parsed at
        /// their offset; compressed ones load their object stream, whose object number the entry's
        /// Offset holds, and UnregisterXmlFile spreads its members into their entries; free entries
        /// get PdfCosNull. Entries of any other type stay empty.
        /// </summary>
        internal void ViewAspect()
        {
            for (int pi = 0; pi < this.currentNames.Length; pi++)
            {
                if (this.currentNames[pi] != null)
                {
                    if (this.currentNames[pi].ReferencedObject == null)
                    {
                        switch (this.currentNames[pi].Type)
                        {
                            case 'n':
                                {
                                    this.logPosition.Seek(this.currentNames[pi].Offset, SeekOrigin.Begin);
                                    // PrintDisk gets true and an empty string, the same arguments
                                    // GenerateCommand passes by default.
                                    this.currentNames[pi].ReferencedObject = this.managerInitialized.PrintDisk(lineSet, true, "");
                                    PdfCosStream stream = this.currentNames[pi].ReferencedObject as PdfCosStream;
                                    // Only a stream with a data offset and no data read yet goes
                                    // on; anything else is already complete.
                                    if (stream is null)
                                        continue;

                                    if (stream.DetachOptions <= 0)
                                        continue;

                                    if (stream.InternalStream != null)
                                        continue;

                                    // Data whose Length is a reference is read here; a stream with
                                    // a direct Length is not handled further in this branch.
                                    PdfCosIndirectReference lengthReference = stream[PdfNames.Length] as PdfCosIndirectReference;
                                    if (lengthReference is null)
                                        continue;

                                    PdfCosNumber length = this.GenerateCommand(lengthReference, this.pathHeader) as PdfCosNumber;
                                    if (length is null)
                                    {
                                        // When the Length object cannot be resolved, the size
                                        // becomes Width times Height times 3: a 100 by 50 stream
                                        // reads 15000 bytes, and a missing Width or Height gives
                                        // 0.
                                        int width = stream.GenerateIcon(PdfNames.Width, 0);
                                        int height = stream.GenerateIcon(PdfNames.Height, 0);
                                        length = new PdfCosNumber(width * height * 3);
                                    }

                                    this.logPosition.Seek(stream.DetachOptions, SeekOrigin.Begin);
                                    int streamLength = (int)length.Value;
                                    // DeployOutline gets the object and generation numbers along
                                    // with the handler and reads into the shared buffer.
                                    stream.InternalStream = this.managerInitialized.DeployOutline(streamLength,
                                        (int)stream.ConnectMemory, (int)stream.SequenceNumber, this.pathHeader, this.lineSet);

                                    continue;
                                }

                            case 'o':
                                // For compressed entries Offset holds the object stream's number,
                                // and the stream is addressed with generation 0.
                                PdfCosIndirectReference reference = new PdfCosIndirectReference((int)this.currentNames[pi].Offset, 0);
                                PdfCosStream objectStream = this.GenerateCommand(reference, this.pathHeader) as PdfCosStream;
                                if (objectStream is null)
                                    continue;

                                this.UnregisterXmlFile(objectStream, pi);
                                continue;

                            case 'f':
                                // Free entries are cached as PdfCosNull, so later passes treat
                                // them as loaded.
                                this.currentNames[pi].ReferencedObject = PdfCosNull.SelectQueue;
                                continue;

                            default:
                                continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like ViewAspect, but streams that come back with no data or empty data are
        /// gathered by entry index and handed to DetachOutline at the end, which measures their
        /// length from the file layout. For compressed entries the object stream's own data is read
        /// here when its Length is a reference that resolves, and that stream is dropped from the
        /// pending set; an object stream still without data is skipped.
        /// </summary>
        internal void FindSymbol()
        {
            Dictionary<int, PdfCosStream> pendingStreams = new Dictionary<int, PdfCosStream>();
            for (int pi = 0; pi < this.currentNames.Length; pi++)
            {
                if (this.currentNames[pi] != null)
                {
                    if (this.currentNames[pi].ReferencedObject == null)
                    {
                        switch (this.currentNames[pi].Type)
                        {
                            case 'n':
                                this.logPosition.Seek(this.currentNames[pi].Offset, SeekOrigin.Begin);
                                this.currentNames[pi].ReferencedObject = this.managerInitialized.PrintDisk(lineSet, true, "");
                                PdfCosStream stream = this.currentNames[pi].ReferencedObject as PdfCosStream;
                                if (stream == null)
                                    continue;

                                if (stream.DetachOptions <= 0)
                                    continue;

                                // successful read
                                if (stream.InternalStream != null)
                                {
                                    if (stream.InternalStream.Length != 0)
                                        continue;
                                }

                                // Keyed by entry index, which DetachOutline uses to look up the
                                // stream object's offset.
                                pendingStreams[pi] = stream;
                                continue;

                            case 'o':
                                PdfCosIndirectReference reference = new PdfCosIndirectReference((int)this.currentNames[pi].Offset, 0);
                                PdfCosStream objectStream = this.GenerateCommand(reference, this.pathHeader) as PdfCosStream;
                                if (objectStream == null)
                                    continue;

                                if (objectStream.InternalStream == null)
                                {
                                    PdfCosIndirectReference lengthReference = objectStream[PdfNames.Length] as PdfCosIndirectReference;
                                    if (lengthReference is PdfCosIndirectReference)
                                    {
                                        PdfCosNumber length = this.GenerateCommand(lengthReference, this.pathHeader) as PdfCosNumber;
                                        if (length != null)
                                        {
                                            this.logPosition.Seek(objectStream.DetachOptions, SeekOrigin.Begin);
                                            int streamLength = (int)length.Value;
                                            objectStream.InternalStream = this.managerInitialized.DeployOutline(streamLength,
                                                (int)objectStream.ConnectMemory, (int)objectStream.SequenceNumber, this.pathHeader, this.lineSet);
                                            pendingStreams.Remove((int)objectStream.OriginalObjectNumber);
                                        }
                                    }
                                }

                                if (objectStream.InternalStream == null)
                                    continue;

                                this.UnregisterXmlFile(objectStream, pi);
                                continue;

                            case 'f':
                                this.currentNames[pi].ReferencedObject = PdfCosNull.SelectQueue;
                                continue;

                            default:
                                continue;
                        }
                    }
                }
            }

            // streams without a usable length
            if (pendingStreams.Count > 0)
                this.DetachOutline(pendingStreams);
        }

        // to support some pdf without length property
        private void DetachOutline(Dictionary<int, PdfCosStream> logPosition)
        {
            long[] offsets = this.DisablePackage();
            foreach (KeyValuePair<int, PdfCosStream> keyValuePair in logPosition)
            {
                PdfCosStream stream = keyValuePair.Value;
                string filter = stream.ReduceStore("Filter", "");

                PdfCosNumber length = null;
                PdfCosIndirectReference lengthReference = stream[PdfNames.Length] as PdfCosIndirectReference;
                if (lengthReference != null)
                {
                    length = this.GenerateCommand(lengthReference, this.pathHeader) as PdfCosNumber;
                }
                else
                    length = stream[PdfNames.Length] as PdfCosNumber;
                // A missing or unresolvable Length counts as 0, which lets the offset gap decide
                // below.
                if (length == null)
                    length = new PdfCosNumber(0);

                bool lengthGuessed = false;
                this.logPosition.Seek(stream.DetachOptions, SeekOrigin.Begin);
                int streamLength = (int)length.Value;

                int requiredCount = 0;
                // This is the offset of the stream object itself, as stored in the entry, not of
                // its data.
                long offset = this.currentNames[keyValuePair.Key].Offset;
                int index = ((IList<long>)offsets).IndexOf(offset);
                if (index != -1)
                {
                    // Equal offsets are skipped so the bound is the next distinct offset, not the
                    // entry itself.
                    while (index < offsets.Length && offsets[index] == offset)
                        index++;
                    if (index == offsets.Length)
                        requiredCount = (int)(this.managerInitialized.CopyAddin.Length - stream.DetachOptions);
                    else
                        requiredCount = (int)(offsets[index] - stream.DetachOptions);

                    if (streamLength == 0)
                    {
                        streamLength = requiredCount;
                        lengthGuessed = true;
                    }
                }

                // The end marker is searched for when the length was guessed and the filter
                // differs from the resource string under "XX", or when the gap turns out more than
                // 8 bytes longer than the declared length; in that case the gap replaces the
                // declared length.
                bool searchEnd = filter != Res.GetString("XX") && lengthGuessed;
                if (streamLength > 0)
                {
                    // The length of the string looked up under "endstream" is taken off the gap.
                    // Example: declared 100 and a gap of 500 leave well over 108, so the gap is
                    // used and the marker is searched for.
                    requiredCount -= Res.GetString("endstream").Length;
                    if (requiredCount > streamLength + 8)
                    {
                        searchEnd = true;
                        streamLength = requiredCount;
                    }
                    if (requiredCount != 0)
                    {
                        if (searchEnd)
                        {
                            // The bytes are read with a fresh DatabaseCollection so they can be
                            // trimmed before the document's handler sees them; that handler is
                            // applied afterwards, below.
                            stream.InternalStream = this.managerInitialized.DeployOutline(streamLength,
                                (int)stream.ConnectMemory, (int)stream.SequenceNumber, new DatabaseCollection(), this.lineSet);

                            byte[] endStream = new byte[] { 0x65, 0x6e, 0x64, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6d }; //endstream
                            byte[] buffer = new byte[endStream.Length];
                            // remove all invalid extra bytes
                            if (stream.InternalStream.Length > endStream.Length)
                            {
                                // Scans backward from the last possible position for the marker
                                // and truncates at the last match, dropping whatever followed the
                                // data. Without a match the data is kept whole unless it is 21
                                // bytes or shorter, in which case it is emptied; data no longer
                                // than the marker is emptied as well.
                                long position = stream.InternalStream.Length - endStream.Length;
                                for (; position > 0; position--)
                                {
                                    stream.InternalStream.Position = position;
                                    stream.InternalStream.Read(buffer, 0, buffer.Length);
                                    if (SelectionLayout.SortAddin(endStream, 0, buffer, 0, endStream.Length))
                                        break;
                                }
                                if (position > 0)
                                    stream.InternalStream.SetLength(position);
                                else if (stream.InternalStream.Length <= 21)
                                    stream.InternalStream.SetLength(0);
                            }
                            else
                                stream.InternalStream.SetLength(0);

                            // Only non-empty data goes through the handler's PrintDrive, and only
                            // when a handler other than the default DatabaseCollection is in
                            // place.
                            if (stream.InternalStream.Length > 0)
                            {
                                if (!(this.pathHeader is DatabaseCollection))
                                    stream.InternalStream = this.pathHeader.PrintDrive(stream.InternalStream, (int)stream.ConnectMemory, (int)stream.SequenceNumber) as PdfStream;
                            }
                        }
                        else
                        {
                            stream.InternalStream = this.managerInitialized.DeployOutline(streamLength,
                                (int)stream.ConnectMemory, (int)stream.SequenceNumber, this.pathHeader, this.lineSet);
                        }
                    }
                    else
                        stream.InternalStream = new PdfBlockStream(); 
                }
                else
                    stream.InternalStream = new PdfBlockStream();
            }
        }

        /// <summary>
        /// Sorted Offset of every non-null entry whatever its type, so compressed entries
        /// contribute their object-stream numbers and null slots contribute zeros; DetachOutline
        /// only uses it to find the next larger value after an entry's own offset.
        /// </summary>
        private long[] DisablePackage()
        {
            long[] offsets = new long[this.currentNames.Length];
            for (int index = 0; index < this.currentNames.Length; index++)
            {
                if (this.currentNames[index] != null)
                    offsets[index] = this.currentNames[index].Offset;
            }
            System.Array.Sort(offsets);
            return offsets;
        }

        /// <summary>
        /// Resolves one catalog entry by key, looking first in the catalog and then in its Names
        /// dictionary, which is resolved and written back into the catalog if it was a reference.
        /// The value found is resolved, stored back into whichever dictionary held it, and when it
        /// is a dictionary, container or array its nested references are resolved too.
        /// </summary>
        internal void ResolveSelection(string logPosition)
        {
            // try to find common names dictionary
            PdfCosDictionary dictionary = this.filterMap;
            PdfCosObject value = dictionary[logPosition];
            if (value == null)
            {
                PdfCosDictionary names = dictionary[PdfNames.Names] as PdfCosDictionary;
                if (names == null)
                {
                    PdfCosIndirectReference namesReference = this.filterMap[PdfNames.Names] as PdfCosIndirectReference;
                    if (namesReference != null)
                    {
                        names = this.GenerateCommand(namesReference, this.pathHeader) as PdfCosDictionary;
                        if (names != null)
                            this.filterMap[PdfNames.Names] = names;
                    }
                }
                if (names != null)
                {
                    dictionary = names;
                    value = dictionary[logPosition];
                }
            }

            // important to extract all objects from indirect reference pointers
            if (value != null)
            {
                if (value.Type == PdfCosObjectType.IndirectReference)
                {
                    value = this.GenerateCommand(value as PdfCosIndirectReference, this.pathHeader);
                }
            }

            if (value != null)
            {
                // Writing back keeps the resolved object in the tree, so later readers do not
                // resolve it again.
                dictionary[logPosition] = value;
                if (value.Type == PdfCosObjectType.Cos || value.Type == PdfCosObjectType.Dictionary || value.Type == PdfCosObjectType.Array)
                    this.ClearConnection(value, false, true);
            }
        }

        /// <summary>
        /// Links page parents, then resolves the outline tree. ClearConnection's first flag is true
        /// here, so containers met in the walk get ConnectMemory 0 and ToggleDevice true. Returns
        /// null when the catalog has no outline.
        /// </summary>
        internal PdfCosDictionary UncheckMethod()
        {
            PdfCosDictionary pages = this.filterMap[PdfNames.Pages] as PdfCosDictionary;

            this.ReduceMenuItem(pages);
            PdfCosDictionary outlines = this.filterMap[PdfNames.Outlines] as PdfCosDictionary;
            if (outlines == null)
            {
                PdfCosIndirectReference reference = this.filterMap[PdfNames.Outlines] as PdfCosIndirectReference;
                if (reference != null)
                    outlines = this.GenerateCommand(reference, this.pathHeader) as PdfCosDictionary;
            }
            if (outlines != null)
                this.ClearConnection(outlines, true, true);

            return outlines;
        }

        /// <summary>
        /// Resolves the JavaScript name tree under the catalog's Names dictionary, stores both the
        /// Names dictionary and the tree back in resolved form, and walks the tree with container
        /// numbers reset.
        /// </summary>
        internal void ToggleToolbar()
        {
            // Javascript can be serialized in Pdf file as a name tree or as a direct action for annotation or outlines

            // Check name trees
            PdfCosDictionary names = this.filterMap[PdfNames.Names] as PdfCosDictionary;
            if (names == null)
            {
                PdfCosIndirectReference namesReference = this.filterMap[PdfNames.Names] as PdfCosIndirectReference;
                if (namesReference != null)
                {
                    names = this.GenerateCommand(namesReference, this.pathHeader) as PdfCosDictionary;
                    if (names != null)
                        this.filterMap[PdfNames.Names] = names;
                }
            }
            if (names != null)
            {
                PdfCosDictionary tree = names[PdfNames.JavaScript] as PdfCosDictionary;
                if (tree == null)
                {
                    PdfCosIndirectReference treeReference = names[PdfNames.JavaScript] as PdfCosIndirectReference;
                    if (treeReference != null)
                        tree = this.GenerateCommand(treeReference, this.pathHeader) as PdfCosDictionary;
                }
                if (tree != null)
                {
                    names[PdfNames.JavaScript] = tree;
                    this.ClearConnection(tree, true, true);
                }
            }
        }

        /// <summary>
        /// Same steps for EmbeddedFiles. The argument becomes ClearConnection's second flag, which
        /// GenerateCommand uses to decide whether cached streams marked PrintToolbox are parsed
        /// again and whether missing stream data is recovered.
        /// </summary>
        internal void RebuildTeltanex(bool logPosition)
        {
            // Embedded files can be serialized in Pdf file as a name tree or as a annotations or outlines 

            // Check for name trees first
            PdfCosDictionary names = this.filterMap[PdfNames.Names] as PdfCosDictionary;
            if (names == null)
            {
                PdfCosIndirectReference namesReference = this.filterMap[PdfNames.Names] as PdfCosIndirectReference;
                if (namesReference != null)
                {
                    names = this.GenerateCommand(namesReference, this.pathHeader) as PdfCosDictionary;
                    if (names != null)
                        this.filterMap[PdfNames.Names] = names;
                }
            }
            if (names != null)
            {
                PdfCosDictionary tree = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if (tree == null)
                {
                    PdfCosIndirectReference treeReference = names[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
                    if (treeReference != null)
                        tree = this.GenerateCommand(treeReference, this.pathHeader) as PdfCosDictionary;
                }
                if (tree != null)
                {
                    names[PdfNames.EmbeddedFiles] = tree;
                    this.ClearConnection(tree, true, logPosition);
                }
            }
        }

        /// <summary>
        /// Same steps for the Dests name tree.
        /// </summary>
        internal void HideAddin()
        {
            // try to find common names dictionary
            PdfCosDictionary names = this.filterMap[PdfNames.Names] as PdfCosDictionary;
            if (names == null)
            {
                PdfCosIndirectReference namesReference = this.filterMap[PdfNames.Names] as PdfCosIndirectReference;
                if (namesReference != null)
                {
                    names = this.GenerateCommand(namesReference, this.pathHeader) as PdfCosDictionary;
                    if (names != null)
                        this.filterMap[PdfNames.Names] = names;
                }
            }
            if (names != null)
            {
                PdfCosDictionary tree = names[PdfNames.Dests] as PdfCosDictionary;
                if (tree == null)
                {
                    PdfCosIndirectReference treeReference = names[PdfNames.Dests] as PdfCosIndirectReference;
                    if (treeReference != null)
                        tree = this.GenerateCommand(treeReference, this.pathHeader) as PdfCosDictionary;
                }
                if (tree != null)
                {
                    names[PdfNames.Dests] = tree;
                    this.ClearConnection(tree, true, true);
                }
            }
        }

        /// <summary>
        /// Returns the page at an index with its entries resolved by key. Annots are walked only
        /// when the first flag is true and Contents rewritten only when the second is true;
        /// Resources are always resolved one level down for six categories, Group fully, and every
        /// other key one level. Throws for an index outside the page count.
        /// </summary>
        internal PdfCosDictionary CheckPath(int logPosition, bool managerInitialized, bool pathHeader)
        {
            if (logPosition < 0 || logPosition >= this.pathHandle)
                throw new ArgumentOutOfRangeException(Res.GetString(nameof (logPosition)));

            PdfCosDictionary page = this.ViewGroup(logPosition);
            foreach (string key in page.Keys)
            {
                switch (key)
                {
                    case "Annots":
                        if (!managerInitialized)
                            continue;

                        // The annotation array is walked with container numbers kept, so
                        // annotation objects stay tied to their entries.
                        this.ClearConnection(page[PdfNames.Annots], false, true);
                        continue;
                    case "Contents":
                        if (!pathHeader)
                            continue;

                        PdfCosObject contents = page[PdfNames.Contents];
                        // Only an indirect Contents is rewritten; an inline array is left as it
                        // is.
                        if (contents.Type != PdfCosObjectType.IndirectReference)
                            continue;

                        PdfCosIndirectReference contentsReference = contents as PdfCosIndirectReference;
                        // The entry's cached object is cleared once read, so the next resolve of
                        // that number parses it again. A single content stream becomes a
                        // one-element array that still holds the reference; an array is stored
                        // inline.
                        long objectNumber = contentsReference.ObjectNumber;
                        contents = this.GenerateCommand(contentsReference, this.pathHeader);
                        if (contents.Type == PdfCosObjectType.Cos)
                        {
                            this.currentNames[objectNumber].ReferencedObject = null;
                            PdfCosArray contentsArray = new PdfCosArray();
                            contentsArray.Add(contentsReference);
                            page[PdfNames.Contents] = contentsArray;
                        }
                        else if (contents.Type == PdfCosObjectType.Array)
                        {
                            this.currentNames[objectNumber].ReferencedObject = null;
                            page[PdfNames.Contents] = contents;
                        }
                        continue;

                    case "Resources":
                        PdfCosObject resources = page[PdfNames.Resources];
                        if (resources.Type == PdfCosObjectType.IndirectReference)
                            resources = this.GenerateCommand(resources as PdfCosIndirectReference, this.pathHeader);
                        if (resources == null)
                            continue;

                        page[PdfNames.Resources] = resources;
                        PdfCosDictionary resourcesDictionary = resources as PdfCosDictionary;

                        PdfCosIndirectReference fontReference = resourcesDictionary[PdfNames.Font] as PdfCosIndirectReference;
                        if (fontReference != null)
                            resourcesDictionary[PdfNames.Font] = this.GenerateCommand(fontReference, this.pathHeader);
                        PdfCosIndirectReference xObjectReference = resourcesDictionary[PdfNames.XObject] as PdfCosIndirectReference;
                        if (xObjectReference != null)
                            resourcesDictionary[PdfNames.XObject] = this.GenerateCommand(xObjectReference, this.pathHeader);
                        PdfCosIndirectReference colorSpaceReference = resourcesDictionary[PdfNames.ColorSpace] as PdfCosIndirectReference;
                        if (colorSpaceReference != null)
                            resourcesDictionary[PdfNames.ColorSpace] = this.GenerateCommand(colorSpaceReference, this.pathHeader);
                        PdfCosIndirectReference patternReference = resourcesDictionary[PdfNames.Pattern] as PdfCosIndirectReference;
                        if (patternReference != null)
                            resourcesDictionary[PdfNames.Pattern] = this.GenerateCommand(patternReference, this.pathHeader);
                        PdfCosIndirectReference shadingReference = resourcesDictionary[PdfNames.Shading] as PdfCosIndirectReference;
                        if (shadingReference != null)
                            resourcesDictionary[PdfNames.Shading] = this.GenerateCommand(shadingReference, this.pathHeader);
                        PdfCosIndirectReference propertiesReference = resourcesDictionary[PdfNames.Properties] as PdfCosIndirectReference;
                        if (propertiesReference != null)
                            resourcesDictionary[PdfNames.Properties] = this.GenerateCommand(propertiesReference, this.pathHeader);
                        resourcesDictionary.ToggleDevice = false;
                        continue;

                    case "Group":
                        // Group is resolved completely, with container numbers kept.
                        this.ClearConnection(page[PdfNames.Group], false, true);
                        continue;

                    default:
                        PdfCosObject value = page[key];
                        if (value.Type == PdfCosObjectType.IndirectReference)
                        {
                            value = this.GenerateCommand(value as PdfCosIndirectReference, this.pathHeader);
                            page[key] = value;
                        }
                        continue;
                }
            }
            page.ToggleDevice = false;
            return page;
        }

        /// <summary>
        /// Builds page dictionaries for a list of page indexes. When copying, first flag true and
        /// second false, the entry array is swapped for cloned entries during the call, so objects
        /// cached while preparing these pages land on the clones, and the original array is put
        /// back before returning. Each page gets merged resources and its inherited boxes and
        /// Rotate.
        /// </summary>
        internal PdfCosDictionary[] AttachBitmap(int[] logPosition, bool managerInitialized, bool pathHeader)
        {
            PdfXrefEntry[] savedEntries = this.currentNames;
            if (managerInitialized && !pathHeader)
            {
                PdfXrefEntry[] entries = new PdfXrefEntry[this.currentNames.Length];
                for (int pi = 0; pi < entries.Length; pi++)
                {
                    if (this.currentNames[pi] != null)
                        entries[pi] = new PdfXrefEntry(this.currentNames[pi]);
                }
                // From here until the restore below, every resolve reads and caches through the
                // cloned entries.
                this.currentNames = entries;
            }

            PdfCosDictionary[] pages = new PdfCosDictionary[logPosition.Length];
            for (int pi = 0; pi < logPosition.Length; pi++)
            {
                PdfCosDictionary page = null;
                // A page collected by the tree walks is used by index; otherwise ViewGroup finds
                // it and throws for an index out of range.
                if (logPosition[pi] < this.valuesDisposed.Count)
                    page = this.valuesDisposed[logPosition[pi]];
                if (page == null)
                    page = this.ViewGroup(logPosition[pi]);

                // Resources are merged before the copy is made, so the copy carries the merged
                // dictionary.
                this.SelectSolution(page);

                // making a copy of potential edited items to save
                if (managerInitialized)
                {
                    // The copy from QuoteAction gets the source's OriginalObjectNumber so it still
                    // maps to the source page; the page must be a container for this cast.
                    long originalObjectNumber = (page as PdfCosDictionaryContainer).OriginalObjectNumber;
                    page = ProcessInfo.QuoteAction(page);
                    (page as PdfCosDictionaryContainer).OriginalObjectNumber = originalObjectNumber;
                    this.ClearConnection(page, true, true);

                    // clone Annots array
                    PdfCosArray annots = page[PdfNames.Annots] as PdfCosArray;
                    if (annots != null)
                    {
                        // The new array holds the same annotation objects, so adding or removing
                        // elements on the copy leaves the source array unchanged.
                        PdfCosArray annotsCopy = new PdfCosArray();
                        for (int index = 0; index < annots.Length; index++)
                            annotsCopy.Add(annots[index]);
                        page[PdfNames.Annots] = annotsCopy;
                    }
                }

                // MediaBox and the other boxes are inheritable attributes
                this.ChangeVector(page, PdfNames.MediaBox);
                this.ChangeVector(page, PdfNames.CropBox);
                this.ChangeVector(page, PdfNames.TrimBox);
                this.ChangeVector(page, PdfNames.BleedBox);
                this.ChangeVector(page, PdfNames.ArtBox);

                // Rotate is an inheritable attribute too
                this.CopyForm(page);
                pages[pi] = page;
            }
            // Restores the shared entry array, discarding the clones along with anything cached on
            // them.
            this.currentNames = savedEntries;
            return pages;
        }

        /// <summary>
        /// Fills a missing box entry from the nearest ancestor that has one. Which walk runs
        /// depends on how Parent is held: as a reference, ancestors are followed only through
        /// objects already cached on entries, never parsed; as a dictionary, ancestors are followed
        /// directly and an indirect box value is resolved and cached on its entry. Nothing is
        /// written when the page already has the box or no ancestor has it.
        /// </summary>
        private void ChangeVector(PdfCosDictionary logPosition, PdfCosName managerInitialized)
        {
            if (logPosition[managerInitialized] == null)
            {
                PdfCosArray value = null;
                if (logPosition[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference parentReference = logPosition[PdfNames.Parent] as PdfCosIndirectReference;
                    while (parentReference != null)
                    {
                        // A null entry, or one whose cached object is missing or not a dictionary,
                        // ends the walk.
                        PdfXrefEntry entry = this.QuoteCommand[parentReference.ObjectNumber];
                        if (entry == null)
                            break;
                        PdfCosDictionary parent = entry.ReferencedObject as PdfCosDictionary;
                        if (parent == null)
                            break;
                        value = parent[managerInitialized] as PdfCosArray;
                        if (value != null)
                            break;
                        parentReference = parent[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    // Circular references check
                    HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
                    PdfCosDictionary ancestor = logPosition[PdfNames.Parent] as PdfCosDictionary;
                    while (ancestor != null)
                    {
                        if (visited.Contains(ancestor))
                            break;

                        visited.Add(ancestor);

                        value = ancestor[managerInitialized] as PdfCosArray;
                        if (value == null)
                        {
                            PdfCosIndirectReference valueReference = ancestor[managerInitialized] as PdfCosIndirectReference;
                            if (valueReference != null)
                            {
                                PdfXrefEntry valueEntry = this.QuoteCommand[valueReference.ObjectNumber];
                                if (valueEntry == null)
                                    break;
                                // A box value resolved here is cached on its entry, so later pages
                                // inheriting the same box reuse it.
                                if (valueEntry.ReferencedObject == null)
                                    valueEntry.ReferencedObject = this.GenerateCommand(valueReference, this.pathHeader) as PdfCosArray;
                                value = valueEntry.ReferencedObject as PdfCosArray;
                            }
                        }
                        if (value != null)
                            break;

                        ancestor = ancestor[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (value != null)
                    logPosition[managerInitialized] = value;
            }
        }

        /// <summary>
        /// Same inheritance lookup as ChangeVector for Rotate, accepting only number values.
        /// </summary>
        private void CopyForm(PdfCosDictionary logPosition)
        {
            if (logPosition[PdfNames.Rotate] == null)
            {
                PdfCosNumber value = null;
                if (logPosition[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference parentReference = logPosition[PdfNames.Parent] as PdfCosIndirectReference;
                    while (parentReference != null)
                    {
                        PdfXrefEntry entry = this.QuoteCommand[parentReference.ObjectNumber];
                        if (entry == null)
                            break;
                        PdfCosDictionary parent = entry.ReferencedObject as PdfCosDictionary;
                        if (parent == null)
                            break;
                        value = parent[PdfNames.Rotate] as PdfCosNumber;
                        if (value != null)
                            break;
                        parentReference = parent[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    // Circular references check
                    HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
                    PdfCosDictionary ancestor = logPosition[PdfNames.Parent] as PdfCosDictionary;
                    while (ancestor != null)
                    {
                        if (visited.Contains(ancestor))
                            break;

                        visited.Add(ancestor);

                        value = ancestor[PdfNames.Rotate] as PdfCosNumber;
                        if (value == null)
                        {
                            PdfCosIndirectReference valueReference = ancestor[PdfNames.Rotate] as PdfCosIndirectReference;
                            if (valueReference != null)
                            {
                                PdfXrefEntry valueEntry = this.QuoteCommand[valueReference.ObjectNumber];
                                if (valueEntry == null)
                                    break;

                                if (valueEntry.ReferencedObject == null)
                                    valueEntry.ReferencedObject = this.GenerateCommand(valueReference, this.pathHeader) as PdfCosNumber;
                                value = valueEntry.ReferencedObject as PdfCosNumber;
                            }
                        }
                        if (value != null)
                            break;

                        ancestor = ancestor[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (value != null)
                    logPosition[PdfNames.Rotate] = value;
            }
        }

        /// <summary>
        /// Gives the page one Resources dictionary. The nearest ancestor Resources, found by the
        /// two walks ChangeVector uses, and the page's own Resources are each prepared by
        /// ToggleActivator, then merged by DockingPaneSet.ProcessAssistant when both exist and are
        /// different objects. Otherwise the inherited one is used; when that is null the page's
        /// entry is not touched by the final step.
        /// </summary>
        private void SelectSolution(PdfCosDictionary logPosition)
        {
            PdfCosDictionary inherited = null;
            if (logPosition[PdfNames.Parent] != null)
            {
                PdfCosIndirectReference parentReference = logPosition[PdfNames.Parent] as PdfCosIndirectReference;
                while (parentReference != null)
                {
                    PdfXrefEntry entry = this.QuoteCommand[parentReference.ObjectNumber];
                    if (entry == null)
                        break;
                    PdfCosDictionary parent = entry.ReferencedObject as PdfCosDictionary;
                    if (parent == null)
                        break;
                    inherited = parent[PdfNames.Resources] as PdfCosDictionary;
                    if (inherited != null)
                        break;
                    parentReference = parent[PdfNames.Parent] as PdfCosIndirectReference;
                }

                // Circular references check
                HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
                PdfCosDictionary ancestor = logPosition[PdfNames.Parent] as PdfCosDictionary;
                while (ancestor != null)
                {
                    if (visited.Contains(ancestor))
                        break;

                    visited.Add(ancestor);

                    inherited = ancestor[PdfNames.Resources] as PdfCosDictionary;
                    if (inherited == null)
                    {
                        PdfCosIndirectReference valueReference = ancestor[PdfNames.Resources] as PdfCosIndirectReference;
                        if (valueReference != null)
                        {
                            PdfXrefEntry valueEntry = this.QuoteCommand[valueReference.ObjectNumber];
                            if (valueEntry != null)
                            {
                                if (valueEntry.ReferencedObject == null)
                                    valueEntry.ReferencedObject = this.GenerateCommand(valueReference, this.pathHeader);
                                inherited = valueEntry.ReferencedObject as PdfCosDictionary;
                            }
                        }
                    }
                    if (inherited != null)
                        break;

                    ancestor = ancestor[PdfNames.Parent] as PdfCosDictionary;
                }
            }

            PdfCosDictionary resources = logPosition[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                PdfCosIndirectReference reference = logPosition[PdfNames.Resources] as PdfCosIndirectReference;
                if (reference != null)
                {
                    PdfXrefEntry entry = this.QuoteCommand[reference.ObjectNumber];
                    if (entry != null)
                    {
                        if (entry.ReferencedObject == null)
                            entry.ReferencedObject = this.GenerateCommand(reference, this.pathHeader);

                        resources = entry.ReferencedObject as PdfCosDictionary;
                        if (resources != null)
                            resources[PdfNames.Type] = null;
                    }
                }
            }
            if (resources != null)
            {
                this.ToggleActivator(PdfNames.Font, resources);
                this.ToggleActivator(PdfNames.XObject, resources);
                this.ToggleActivator(PdfNames.ExtGState, resources);
                this.ToggleActivator(PdfNames.Shading, resources);
                this.ToggleActivator(PdfNames.Pattern, resources);
                this.ToggleActivator(PdfNames.Properties, resources);
                this.ToggleActivator(PdfNames.ColorSpace, resources);
            }
            if (inherited != null)
            {
                this.ToggleActivator(PdfNames.Font, inherited);
                this.ToggleActivator(PdfNames.XObject, inherited);
                this.ToggleActivator(PdfNames.ExtGState, inherited);
                this.ToggleActivator(PdfNames.Shading, inherited);
                this.ToggleActivator(PdfNames.Pattern, inherited);
                this.ToggleActivator(PdfNames.Properties, inherited);
                this.ToggleActivator(PdfNames.ColorSpace, inherited);
            }

            if (resources != null && inherited != null)
            {
                // Comparing as objects keeps a page that shares its ancestor's Resources
                // dictionary from merging it with itself.
                if ((object)resources != (object)inherited)
                    resources = DockingPaneSet.ProcessAssistant(resources, inherited);
            }
            else
                resources = inherited;

            if (resources != null)
            {
                // A container is replaced by a plain dictionary built from its ExitComponent, so
                // the page holds a direct dictionary rather than a numbered container.
                if (resources.Type == PdfCosObjectType.Cos)
                    resources = new PdfCosDictionary(resources.ExitComponent);

                logPosition[PdfNames.Resources] = resources;
            }
        }

        /// <summary>
        /// Resolves one resource category through its entry's cache and stores the object in place
        /// of the reference, even when it is not a dictionary. A dictionary result is marked
        /// QuoteProject, which makes ClearConnection walk into it even when it is a container.
        /// </summary>
        private void ToggleActivator(PdfCosName logPosition, PdfCosDictionary managerInitialized)
        {
            PdfCosIndirectReference reference = managerInitialized[logPosition] as PdfCosIndirectReference;
            if (reference != null)
            {
                PdfXrefEntry entry = this.QuoteCommand[reference.ObjectNumber];
                if (entry != null)
                {
                    if (entry.ReferencedObject == null)
                        entry.ReferencedObject = this.GenerateCommand(reference, this.pathHeader);

                    PdfCosDictionary dictionary = entry.ReferencedObject as PdfCosDictionary;
                    if (dictionary != null)
                        dictionary.QuoteProject = true;

                    managerInitialized[logPosition] = entry.ReferencedObject;
                }
            }
        }

        /// <summary>
        /// Builds a detached view of one page: a new dictionary holding MediaBox, CropBox, Rotate,
        /// Contents, Resources, Group and Annots, with the boxes first inherited from ancestors.
        /// The copy is fully resolved with container numbers reset, and its Annots array is
        /// replaced by a shallow copy so the page's own array is left untouched. Throws for an
        /// index outside the page count.
        /// </summary>
        internal PdfCosDictionary NavigateReference(int logPosition)
        {
            if (logPosition < 0 || logPosition >= this.pathHandle)
                throw new ArgumentOutOfRangeException(Res.GetString(nameof (logPosition)));

            PdfCosDictionary page = this.ViewGroup(logPosition);

            this.ChangeVector(page, PdfNames.MediaBox);
            this.ChangeVector(page, PdfNames.CropBox);

            // copy of the page entries
            PdfCosDictionary copy = new PdfCosDictionary();
            // Values are shared with the page, not cloned; only the Annots array gets its own copy
            // below.
            copy[PdfNames.MediaBox] = page[PdfNames.MediaBox];
            copy[PdfNames.CropBox] = page[PdfNames.CropBox];
            copy[PdfNames.Rotate] = page[PdfNames.Rotate];
            copy[PdfNames.Contents] = page[PdfNames.Contents];
            copy[PdfNames.Resources] = page[PdfNames.Resources];
            copy[PdfNames.Group] = page[PdfNames.Group];
            copy[PdfNames.Annots] = page[PdfNames.Annots];

            this.ClearConnection(copy, true, true);
            this.ChangeVector(copy, PdfNames.MediaBox);
            this.ChangeVector(copy, PdfNames.CropBox);

            // clone Annots array
            PdfCosArray annots = copy[PdfNames.Annots] as PdfCosArray;
            if (annots != null)
            {
                PdfCosArray annotsCopy = new PdfCosArray();
                for (int pi = 0; pi < annots.Length; pi++)
                    annotsCopy.Add(annots[pi]);
                copy[PdfNames.Annots] = annotsCopy;
            }

            return copy;
        }



        internal IconProvider RebuildOptions
        {
            get
            {
                return this.managerInitialized;
            }
        }

        /// <summary>
        /// Null until AllocateBuilder, UncheckGroup or CleanContext assign a handler.
        /// </summary>
        internal MivaFen.Core.Security.PdfSecurityHandler ProcessRegistry
        {
            get
            {
                return this.pathHeader;
            }
        }

        /// <summary>
        /// Null when RebuildMenu found no header.
        /// </summary>
        internal string ExitFunction
        {
            get
            {
                return this.firstWindow;
            }
        }

        /// <summary>
        /// 0 before AllocateBuilder runs, -1 when no startxref keyword was found in the last 4096
        /// bytes.
        /// </summary>
        internal long IncreaseToolbar
        {
            get
            {
                return this.lockMap;
            }
        }

        /// <summary>
        /// Meaningful only after a section has been read: true when the first one was an xref
        /// stream.
        /// </summary>
        internal bool DisposeResource
        {
            get
            {
                return this.nextPath;
            }
        }

        /// <summary>
        /// Null until OrderContext or CopyXmlFile has run.
        /// </summary>
        internal VectorHelper SavePlugin
        {
            get
            {
                return this.filterMap;
            }
        }

        /// <summary>
        /// These three return the caches filled by CleanBuilder, BuildResource and FindPage.
        /// </summary>
        internal PdfCosDictionary ListStream
        {
            get
            {
                return this.nextReason;
            }
        }

        internal PdfCosDictionary ToggleDevice
        {
            get
            {
                return this.nextHandler;
            }
        }

        internal PdfCosDictionaryContainer EnableTextFile
        {
            get
            {
                return this.keywordsList;
            }
        }

        /// <summary>
        /// Returns the live array, not a copy, and AttachBitmap swaps it temporarily while it runs.
        /// </summary>
        internal PdfXrefEntry[] QuoteCommand
        {
            get
            {
                return this.currentNames;
            }
        }

        /// <summary>
        /// The live list, refilled by UncheckEditor.
        /// </summary>
        internal List<PdfCosDictionaryContainer> SplitSelection
        {
            get
            {
                return this.valuesDisposed;
            }
        }

        /// <summary>
        /// The setter moves the bound used by every page-index range check in this class.
        /// </summary>
        internal int DeployBuilder
        {
            get
            {
                return this.pathHandle;
            }

            set
            {
                this.pathHandle = value;
            }
        }

        /// <summary>
        /// The highest Size or object number plus one that any section or the scan asked UpdateStub
        /// for.
        /// </summary>
        internal long OpenEmulator
        {
            get
            {
                return this.currentNames.Length;
            }
        }

        /// <summary>
        /// Normal load path. Finds the header, reads startxref and the whole chain of sections, and
        /// fails when any uncompressed entry points outside the file. The security handler then
        /// comes from the document when the flag is true, otherwise the default is used. Finally
        /// the trailer's Root must resolve to a container holding a Pages reference, and with the
        /// flag set Pages must resolve as well. Every failure here returns false; only UncheckGroup
        /// can throw.
        /// </summary>
        internal bool AllocateBuilder(string logPosition, bool managerInitialized) 
        {
            bool result = false;
            int headerOffset = this.RebuildMenu();
            if (headerOffset >= 0)
            {
                this.lockMap = this.ConnectMemory();
                // A startxref offset of 0 or -1 fails before any section is read.
                if (this.lockMap > 0L && this.CleanWindow(this.lineSet, this.lockMap, headerOffset))
                {
                    result = true;
                    for (int pi = 0; pi < this.currentNames.Length; pi++)
                        if (this.currentNames[pi] != null)
                            if (this.currentNames[pi].Type == 'n')
                            {
                                // Offsets must lie in 0 to the file length minus one; free and
                                // compressed entries are not checked.
                                if (this.currentNames[pi].Offset >= 0 && this.currentNames[pi].Offset < this.logPosition.Length)
                                    continue;
                                else
                                {
                                    result = false;
                                    break;
                                }
                            }
                }
            }

            if (result) 
            { 
                // The handler is built before the Root check, because resolving Root in an
                // encrypted file already needs it.
                if (managerInitialized)
                    this.UncheckGroup(logPosition);
                else
                    this.pathHeader = new DatabaseCollection();

                // check to make sure trailer is valid
                PdfCosDictionaryContainer catalog = null;
                PdfCosIndirectReference rootReference = this.addressInstance[0][PdfNames.Root] as PdfCosIndirectReference;
                if (rootReference != null)
                    catalog = this.GenerateCommand(rootReference, this.pathHeader) as PdfCosDictionaryContainer;

                result = (catalog != null);
                if (result)
                {
                    PdfCosIndirectReference pagesReference = catalog[PdfNames.Pages] as PdfCosIndirectReference;
                    result = (pagesReference != null);
                    // another check for root page
                    if (result && managerInitialized)
                        result = (this.GenerateCommand(pagesReference, this.pathHeader) as PdfCosDictionaryContainer != null);
                }
            }

            return result;
        }

        /// <summary>
        /// Grows the entry array to at least the given size, copying the existing entries; a
        /// smaller size does nothing. Example: 10 slots grown to 25 keep slots 0 to 9 and add 15
        /// empty ones.
        /// </summary>
        private void UpdateStub(long logPosition)
        {
            if (currentNames == null)
                this.currentNames = new PdfXrefEntry[logPosition];
            else if (logPosition > this.currentNames.Length)
            {
                PdfXrefEntry[] entries = new PdfXrefEntry[logPosition];
                System.Array.Copy(this.currentNames, 0, entries, 0, this.currentNames.Length);
                this.currentNames = entries;
            }
        }

        /// <summary>
        /// Example: a file starting with the marker returns 0 and the version is read from bytes 5
        /// to 7. A negative result means no header within the first 1024 bytes, which
        /// AllocateBuilder treats as failure.
        /// </summary>
        internal int RebuildMenu()
        {
            // the header may be preceded by junk bytes, up to 1024
            this.logPosition.Seek(0, SeekOrigin.Begin);
            this.logPosition.Read(lineSet, 0, 1024);

            int headerOffset = SelectionLayout.SearchEditor(this.lineSet, 0,
                                    new byte[] { Convert.ToByte('%'), Convert.ToByte('P'), Convert.ToByte('D'), Convert.ToByte('F'), Convert.ToByte('-') });

            if (headerOffset >= 0)
                this.firstWindow = XmlFileSite.ViewXmlFile.CleanContext(this.lineSet, headerOffset + 5, 3);
            return headerOffset;
        }

        /// <summary>
        /// Scans the window backward, so the last keyword in it is the one used. Trace: a tail
        /// ending in startxref, a line break and 12345 returns 12345. Bytes accepted by
        /// SelectionLayout.CopyAddin are skipped before the digits, and -1 is returned when the
        /// keyword is absent.
        /// </summary>
        internal long ConnectMemory()
        {
            // the startxref keyword is searched for in the last bytes of the file
            byte[] buffer = new byte[4096];
            long offset = -1;
            // A file shorter than the buffer is read from offset 0.
            long start = (this.logPosition.Length < buffer.Length) ? 0 : this.logPosition.Length - buffer.Length;
            this.logPosition.Seek(start, SeekOrigin.Begin);

            int bytesRead = this.logPosition.Read(buffer, 0, buffer.Length);
            if (bytesRead > 0)
            {
                byte[] keyword = new byte[] { Convert.ToByte('s'), Convert.ToByte('t'), Convert.ToByte('a'), Convert.ToByte('r'), Convert.ToByte('t'), Convert.ToByte('x'), Convert.ToByte('r'), Convert.ToByte('e'), Convert.ToByte('f') };
                for (int pi = bytesRead - keyword.Length; pi >= 0; pi--)
                {
                    if (SelectionLayout.SortAddin(buffer, pi, keyword, 0, keyword.Length))
                    {
                        // Moves past the nine keyword bytes to where the number starts.
                        pi += 9;

                        while (pi < bytesRead && SelectionLayout.CopyAddin(buffer[pi]))
                            pi++;

                        int digitsStart = pi;
                        while (pi < bytesRead && (buffer[pi] >= '0' && buffer[pi] <= '9'))
                            pi++;

                        offset = (long)AssistantEditor.PublishComponent(buffer, digitsStart, pi - digitsStart);
                        break;
                    }
                }
            }

            return offset;
        }

        /// <summary>
        /// Reads the section at the offset, then follows the trailer it appended: first its
        /// previous-section offset, then its xref-stream offset, each recursively with the same
        /// header shift. Trace: startxref 5000 whose trailer names 2000 reads 5000 and then 2000,
        /// so the entries from 5000 win. An offset equal to the current one, or a stream offset
        /// past the file end, stops the load with false.
        /// </summary>
        internal bool CleanWindow(byte[] logPosition, long managerInitialized, int pathHeader)
        {
            if (this.ExitComponent(logPosition, managerInitialized, pathHeader))
            {
                PdfCosDictionary trailer = this.addressInstance[this.addressInstance.Count - 1];

                long previousOffset = (long)trailer.ClonePane(Res.GetString("prev"), -1);
                if (previousOffset > 0)
                {
                    // A trailer naming its own section as the previous one would recurse without
                    // end.
                    if (previousOffset == managerInitialized)
                        return false;

                    if (!this.CleanWindow(logPosition, previousOffset, pathHeader))
                        return false;
                }

                // xref stream support
                long streamOffset = (long)trailer.ClonePane(Res.GetString("xrefStm"), -1);
                if (streamOffset > 0)
                {
                    // Prevent recursion deadlock
                    if (streamOffset == managerInitialized || streamOffset >= this.logPosition.Length)
                        return false;

                    if (!this.CleanWindow(logPosition, streamOffset, pathHeader))
                        return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Decides the section kind from its first significant byte: 'x' starts a classic table, a
        /// digit an xref stream object. When that fails and the header sat after leading bytes, the
        /// read is retried once at the offset moved by the header offset, with every stored offset
        /// shifted by it. Trace: 100 bytes before the header and startxref 5000 give a second try
        /// at 5100, and entries gain 100.
        /// </summary>
        internal bool ExitComponent(byte[] logPosition, long managerInitialized, int pathHeader)
        {
            bool result = false;
            int offsetShift = 0;
            for (int pi = 0; pi < 2; pi++)
            {
                this.logPosition.Seek(managerInitialized, SeekOrigin.Begin);
                int firstByte = this.logPosition.ReadByte();

                while (SelectionLayout.CopyAddin(firstByte))
                {
                    firstByte = this.logPosition.ReadByte();
                }

                // Steps back over the byte just read so the parser starts on it.
                this.logPosition.Seek(-1, SeekOrigin.Current);

                if (firstByte == 'x')
                {
                    if (!this.generatorDisposed)
                    {
                        this.generatorDisposed = true;
                        this.nextPath = false;
                    }

                    result = this.FormatDrive(logPosition, offsetShift);
                }
                else if ((firstByte >= '0' && firstByte <= '9'))
                {
                    if (!this.generatorDisposed)
                    {
                        this.generatorDisposed = true;
                        this.nextPath = true;
                    }

                    result = this.RebuildTextFile(logPosition, offsetShift);
                }

                // A header at offset 0 leaves nothing to shift, so no second try is made.
                if (result || pathHeader == 0)
                    break;
                else
                {
                    // retry with the offsets shifted by the bytes preceding the header
                    managerInitialized += pathHeader;
                    offsetShift = pathHeader;
                }
            }
            return result;
        }

        /// <summary>
        /// Parses a classic table at the current position: the keyword token, then subsections of a
        /// first object number and count followed by one line per object of offset, generation and
        /// type letter, then the trailer keyword and dictionary. Offsets are stored with the header
        /// shift added, and the trailer becomes a stream object via AddAssembly and is appended to
        /// the trailer list.
        /// </summary>
        private bool FormatDrive(byte[] logPosition, int managerInitialized)
        {
            ProcessSite tokenType;
            int length = this.managerInitialized.ProcessSelection.PrintDisk(logPosition, out tokenType);
            if (tokenType != ProcessSite.currentNames)
                return false;

            while (true)
            {
                this.managerInitialized.ProcessSelection.ProcessSelection();
                // A digit starts another subsection; anything else ends the entries.
                int next = this.logPosition.Peek();
                if (!(next >= '0' && next <= '9'))
                    break;

                length = this.managerInitialized.ProcessSelection.PrintDisk(logPosition, out tokenType);
                if (tokenType != ProcessSite.UNCOMPRESSED_TOKEN)
                    return false;

                int firstObject = (int)AssistantEditor.PublishComponent(logPosition, 0, length);
                length = this.managerInitialized.ProcessSelection.PrintDisk(logPosition, out tokenType);
                if (tokenType != ProcessSite.UNCOMPRESSED_TOKEN)
                    return false;

                int count = (int)AssistantEditor.PublishComponent(logPosition, 0, length);
                // A negative value, or a range ending past the file's byte length, fails the whole
                // section.
                if (firstObject < 0 || count < 0 || (long)firstObject + count > this.logPosition.Length)
                    return false;

                this.UpdateStub(firstObject + count);
                for (int objectNumber = firstObject; objectNumber < firstObject + count; objectNumber++)
                {
                    length = this.managerInitialized.ProcessSelection.PrintDisk(logPosition, out tokenType);
                    if (tokenType != ProcessSite.UNCOMPRESSED_TOKEN)
                        return false;

                    long offset = (long)AssistantEditor.PublishComponent(logPosition, 0, length);

                    length = this.managerInitialized.ProcessSelection.PrintDisk(logPosition, out tokenType);
                    if (tokenType != ProcessSite.UNCOMPRESSED_TOKEN)
                        return false;

                    int generation = (int)AssistantEditor.PublishComponent(logPosition, 0, length);
                    length = this.managerInitialized.ProcessSelection.PrintDisk(logPosition, out tokenType);

                    // Trace for the rule below: a subsection declared as 1 3 whose first line is
                    // that free entry stores it at object 0, the loop then steps back to 1, and
                    // four lines are read for objects 0 to 3.
                    char type = (char)logPosition[0];
                    // a free entry 65535 numbered 1 is the entry of object 0
                    if (offset == 0 && generation == 65535 && type == 'f' && objectNumber == 1)
                        objectNumber = 0;

                    // fill entries only if they are empty
                    if (this.currentNames[objectNumber] == null)
                        this.currentNames[objectNumber] = new PdfXrefEntry(offset + managerInitialized, generation, type);
                }
            }

            if (this.currentNames == null || this.currentNames.Length == 0)
                return false;

            length = this.managerInitialized.ProcessSelection.PrintDisk(logPosition, out tokenType);
            if (tokenType != ProcessSite.generatorDisposed)
                return false;

            length = this.managerInitialized.ProcessSelection.PrintDisk(logPosition, out tokenType);
            if (tokenType != ProcessSite.lineSet)
                return false;

            // The trailer dictionary is parsed from the scratch buffer after the trailer token; a
            // parse failure fails the section.
            PdfCosDictionary trailer = this.managerInitialized.PublishComponent(logPosition, 0, 0);
            if (trailer == null)
                return false;

            PdfCosStream trailerStream = trailer.AddAssembly();
            this.addressInstance.Add(trailerStream);
            return true;
        }

        /// <summary>
        /// Parses the xref stream object at the current position. When its Size and object number
        /// fit inside the file's byte length, it is appended to the trailers, the entries grow to
        /// cover both Size and the stream's own number, and its rows are decoded.
        /// </summary>
        internal bool RebuildTextFile(byte[] logPosition, int managerInitialized)
        {
            bool result = false;

            PdfCosStream xrefStream = this.managerInitialized.PrintDisk(logPosition, true, "") as PdfCosStream;
            if (xrefStream != null)
            {
                int size = xrefStream.GenerateIcon(Res.GetString("Size"), 0);
                if (size < 0 || size > this.logPosition.Length
                    || xrefStream.ConnectMemory < 0 || xrefStream.ConnectMemory >= this.logPosition.Length)
                    return result;

                this.addressInstance.Add(xrefStream);

                this.UpdateStub(size);

                // The stream's own number can lie past Size, and it still needs a slot.
                if (xrefStream.ConnectMemory >= this.currentNames.Length)
                    this.UpdateStub(xrefStream.ConnectMemory + 1);

                result = this.FindDeployment(xrefStream, size, managerInitialized);
            }

            return result;
        }

        /// <summary>
        /// Reads the three field widths and the optional Index pairs; without Index the rows cover
        /// objects 0 to Size - 1. With Index, the pairs are decoded in order from one data stream,
        /// each continuing where the previous stopped, and the result reported is the last pair's.
        /// </summary>
        internal bool FindDeployment(PdfCosStream logPosition, int managerInitialized, int pathHeader)
        {
            bool result = false;
            PdfCosArray widths = logPosition[PdfNames.W] as PdfCosArray;
            if (widths != null)
            {
                int firstWidth = widths.SplitSelection(0);
                int secondWidth = widths.SplitSelection(1);
                int thirdWidth = widths.SplitSelection(2);
                PdfBlockStream data = logPosition.DecodedStream as PdfBlockStream;

                // Index is optional
                PdfCosArray index = logPosition[PdfNames.Index] as PdfCosArray;
                if (index == null)
                    result = this.DeletePane(data, 0, managerInitialized,
                        firstWidth, secondWidth, thirdWidth, pathHeader);
                else
                {
                    for (int pi = 0; pi < index.Length; pi += 2)
                    {
                        int firstObject = index.SplitSelection(pi);
                        int count = index.SplitSelection(pi + 1);

                        result = this.DeletePane(data, firstObject, count, firstWidth, secondWidth, thirdWidth, pathHeader);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Decodes count rows from the first object on, each row holding three big-endian fields of
        /// the given byte widths. Trace with widths 1, 2 and 1: bytes 01 03 E8 00 give type 1,
        /// offset 1000 and generation 0, stored as 'n' at 1000 plus the shift; type 2 gives an 'o'
        /// entry whose offset is the object stream's number.
        /// </summary>
        internal bool DeletePane(PdfBlockStream logPosition, int managerInitialized, int pathHeader, int firstWindow, int lockMap, int generatorDisposed, int nextPath)
        {
            int first = 0;
            int second = 0;
            int third = 0;

            // The range must fit the entry array, which RebuildTextFile has already grown to Size.
            if (managerInitialized < 0 || pathHeader < 0 || (long)managerInitialized + pathHeader > this.currentNames.Length)
                return false;

            for (int pii = managerInitialized; pii < (managerInitialized + pathHeader); pii++)
            {
                third = second = first = 0;

                // Rows for entries already filled are still read, which keeps the data aligned
                // with the following rows.
                for (int piii = 0; piii < firstWindow; piii++)
                    first = (first << 8) + logPosition.ReadByte();

                for (int piii = 0; piii < lockMap; piii++)
                    second = (second << 8) + logPosition.ReadByte();

                for (int piii = 0; piii < generatorDisposed; piii++)
                    third = (third << 8) + logPosition.ReadByte();

                if (this.currentNames[pii] == null)
                {
                    int entryType = firstWindow != 0 ? first : 1; // "If the first field is absent, its default value is 1."
                    // Type codes other than 0, 1 and 2 give an entry of type '\0', which the load
                    // switches skip.
                    char type = entryType == 2 ? 'o' : (entryType == 1 ? 'n' : (entryType == 0 ? 'f' : '\0'));
                    long offset = lockMap != 0 ? second : 0;

                    // Only uncompressed offsets are file positions, so only they get the shift.
                    if (type == 'n')
                        offset += nextPath;

                    int generation = generatorDisposed != 0 ? third : 0;
                    this.currentNames[pii] = new PdfXrefEntry(offset, generation, type);
                }
            }
            return true;
        }

        /// <summary>
        /// Resolves an indirect reference through its entry. Object numbers of 0 or less, past the
        /// array or without an entry give null. A cached object is returned unless it is a stream
        /// marked PrintToolbox and the reload flag is true; otherwise the object is parsed by entry
        /// type and cached. The flag and the string go to the parser for uncompressed objects.
        /// </summary>
        internal PdfCosObject GenerateCommand(PdfCosIndirectReference logPosition, PdfSecurityHandler managerInitialized, bool pathHeader = true, string firstWindow = "")
        {
            PdfCosObject result = null;
            Dictionary<int, PdfCosStream> pendingStreams = new Dictionary<int, PdfCosStream>();

            long objectNumber = logPosition.ObjectNumber;
            if (objectNumber > 0)
            {
                if (objectNumber < this.currentNames.Length)
                {
                    PdfXrefEntry entry = this.currentNames[objectNumber];
                    if (entry != null)
                    {
                        result = entry.ReferencedObject;
                        PdfCosStream stream = result as PdfCosStream;
                        // With the flag false, a cached stream is returned even when PrintToolbox
                        // is set.
                        bool reload = (stream != null && stream.PrintToolbox) && pathHeader;

                        if (result == null || reload)
                        {
                            switch (entry.Type)
                            {
                                case 'n':
                                    this.logPosition.Seek(entry.Offset, SeekOrigin.Begin);
                                    result = this.managerInitialized.PrintDisk(lineSet, pathHeader, firstWindow);

                                    PdfCosDictionaryContainer container = result as PdfCosDictionaryContainer;
                                    if (container != null)
                                        container.FileOffset = entry.Offset;

                                    PdfCosStream parsedStream = result as PdfCosStream;
                                    // Streams parsed without their data are passed to
                                    // DetachOutline after the switch, once the result is already
                                    // cached on the entry.
                                    if (parsedStream != null && parsedStream.DetachOptions > 0 && parsedStream.InternalStream == null && pathHeader)
                                        pendingStreams[(int)objectNumber] = parsedStream;

                                    break;

                                case 'o':
                                    PdfCosIndirectReference streamReference = new PdfCosIndirectReference((int)entry.Offset, 0);
                                    // The object stream is resolved recursively with default
                                    // arguments, and all its members, this one included, are
                                    // unpacked into their entries.
                                    PdfCosStream objectStream = this.GenerateCommand(streamReference, managerInitialized) as PdfCosStream;
                                    if (!(objectStream is null))
                                    {
                                        this.UnregisterXmlFile(objectStream, (int)objectNumber);
                                        result = this.currentNames[objectNumber].ReferencedObject;
                                        PdfCosDictionary dictionary = result as PdfCosDictionary;
                                        if (dictionary != null)
                                        {
                                            // A dictionary member is wrapped in a container
                                            // carrying its object number, like objects parsed
                                            // directly, and the wrapper replaces the member on the
                                            // entry.
                                            PdfCosDictionaryContainer wrapper = new PdfCosDictionaryContainer(dictionary);
                                            wrapper.ConnectMemory = objectNumber;
                                            wrapper.OriginalObjectNumber = objectNumber;
                                            this.currentNames[objectNumber].ReferencedObject = wrapper;
                                            result = wrapper;
                                        }
                                    }

                                    break;
                                case 'f':
                                    result = PdfCosNull.SelectQueue;
                                    break;
                            }
                            // Caching the result means the next resolve of this number returns the
                            // same object without reading the file.
                            entry.ReferencedObject = result;
                        }
                    }
                }
            }

            // to support some pdf without length property
            if (pendingStreams.Count > 0)
                this.DetachOutline(pendingStreams);

            return result;
        }

        /// <summary>
        /// Unpacks an object stream whose header holds N pairs of object number and offset relative
        /// to First. Trace: First 20 and the pair 12, 35 parse object 12 at byte 55 of the decoded
        /// data. Pairs whose tokens are not numbers keep 0 and are skipped by the range check.
        /// </summary>
        private void UnregisterXmlFile(PdfCosStream logPosition, int managerInitialized)
        {
            int count = logPosition.GenerateIcon(Res.GetString("Type"), 0);
            int first = logPosition.GenerateIcon(Res.GetString("First"), 0);
            int[] objectNumbers = new int[count];
            int[] offsets = new int[count];

            PdfBlockStream data = logPosition.DecodedStream as PdfBlockStream;
            IconProvider parser = new IconProvider(data);
            ProcessSite tokenType = ProcessSite.filterMap;
            for (int pi = 0; pi < count; pi++)
            {
                int length = parser.ProcessSelection.PrintDisk(this.lineSet, out tokenType);
                if (tokenType == ProcessSite.UNCOMPRESSED_TOKEN)
                    objectNumbers[pi] = (int)AssistantEditor.PublishComponent(this.lineSet, 0, length);
                length = parser.ProcessSelection.PrintDisk(this.lineSet, out tokenType);
                if (tokenType == ProcessSite.UNCOMPRESSED_TOKEN)
                    offsets[pi] = (int)AssistantEditor.PublishComponent(this.lineSet, 0, length);
            }

            for (int pi = 0; pi < count; pi++)
            {
                if (objectNumbers[pi] >= 1 && objectNumbers[pi] < this.currentNames.Length)
                {
                    // Each member is parsed at its own offset, so pairs may be listed in any
                    // order.
                    data.Seek(first + offsets[pi], SeekOrigin.Begin);
                    PdfCosObject value = parser.SelectControl(this.lineSet, objectNumbers[pi]);

                    // A member is stored only when its entry is compressed and names this stream,
                    // so an entry a newer section points elsewhere is left alone; an object
                    // already cached there is replaced.
                    if (this.currentNames[objectNumbers[pi]] != null)
                        if (this.currentNames[objectNumbers[pi]].Type == 'o')
                            if (this.currentNames[objectNumbers[pi]].Offset == logPosition.ConnectMemory)
                                this.currentNames[objectNumbers[pi]].ReferencedObject = value;
                }
            }
        }

        /// <summary>
        /// Replaces references with objects inside every cached dictionary, container and array,
        /// then does the same for collected page containers whose OriginalObjectNumber is 0, which
        /// have no entry of their own. Unresolvable references become PdfCosNull.
        /// </summary>
        internal void ClonePane()
        {
            for (int pi = 0; pi < this.currentNames.Length; pi++)
            {
                if (this.currentNames[pi] != null)
                {
                    if (this.currentNames[pi].ReferencedObject != null)
                    {
                        switch (this.currentNames[pi].ReferencedObject.Type)
                        {
                            case PdfCosObjectType.Cos:
                            case PdfCosObjectType.Dictionary:
                                this.GenerateIcon(this.currentNames[pi].ReferencedObject as PdfCosDictionary);
                                continue;

                            case PdfCosObjectType.Array:
                                this.DisconnectAspect(this.currentNames[pi].ReferencedObject as PdfCosArray);
                                continue;
                        }
                    }
                }
            }

            for (int pi = 0; pi < this.valuesDisposed.Count; pi++)
            {
                if (this.valuesDisposed[pi].OriginalObjectNumber == 0)
                    this.GenerateIcon(this.valuesDisposed[pi]);
            }
        }

        /// <summary>
        /// Recursive resolution for a dictionary: each reference value is replaced by its object,
        /// or by PdfCosNull when it cannot be resolved, and nested dictionaries and arrays are
        /// walked. Containers reached as values are not descended into.
        /// </summary>
        internal void GenerateIcon(PdfCosDictionary logPosition)
        {
            foreach (string key in logPosition.Keys)
            {
                PdfCosObjectType type = logPosition[key].Type;
                switch (type)
                {
                    case PdfCosObjectType.IndirectReference:
                        PdfCosObject value = this.GenerateCommand(logPosition[key] as PdfCosIndirectReference, this.pathHeader);
                        if (value == null)
                            value = PdfCosNull.SelectQueue;

                        logPosition[key] = value;
                        continue;

                    case PdfCosObjectType.Dictionary:
                        this.GenerateIcon(logPosition[key] as PdfCosDictionary);
                        continue;

                    case PdfCosObjectType.Array:
                        this.DisconnectAspect(logPosition[key] as PdfCosArray);
                        continue;
                }
            }
        }

        /// <summary>
        /// Array counterpart of GenerateIcon, with the same replacement and recursion rules.
        /// </summary>
        private void DisconnectAspect(PdfCosArray logPosition)
        {
            for (int pi = 0; pi < logPosition.Length; pi++)
            {
                PdfCosObjectType type = logPosition[pi].Type;
                switch (type)
                {
                    case PdfCosObjectType.IndirectReference:
                        PdfCosObject value = this.GenerateCommand(logPosition[pi] as PdfCosIndirectReference, this.pathHeader);
                        if (value == null)
                            value = PdfCosNull.SelectQueue;

                        logPosition[pi] = value;
                        continue;

                    case PdfCosObjectType.Dictionary:
                        this.GenerateIcon(logPosition[pi] as PdfCosDictionary);
                        continue;

                    case PdfCosObjectType.Array:
                        this.DisconnectAspect(logPosition[pi] as PdfCosArray);
                        continue;
                }
            }
        }

        /// <summary>
        /// Page index of an object number, taken from the order PrintDrive or ViewXmlFile recorded;
        /// -1 when the number is not a collected page.
        /// </summary>
        internal int ReduceStore(long logPosition)
        {
            return this.caption.IndexOf(logPosition);
        }

        /// <summary>
        /// Finds the page at a zero-based index, starting at the catalog's Pages node with a page
        /// counter of 0.
        /// </summary>
        internal PdfCosDictionary ViewGroup(int logPosition)
        {
            if (logPosition < 0 || logPosition >= this.pathHandle)
                throw new ArgumentOutOfRangeException(Res.GetString(nameof (logPosition)));

            PdfCosDictionary pages = this.filterMap[PdfNames.Pages] as PdfCosDictionary;

            int pageIndex = 0;
            return this.ViewGroup(pages, logPosition, ref pageIndex);
        }

        /// <summary>
        /// Depth-first search with the third argument counting the pages passed so far. A node
        /// typed Page or without Kids is a leaf and matches when the counter equals the target.
        /// Otherwise the node's Count, 1 when absent, decides whether the target lies inside it:
        /// target 5 under kids A with Count 3 and B with Count 4 skips A, moving the counter to 3,
        /// and searches B, which covers 3 to 6.
        /// </summary>
        private PdfCosDictionary ViewGroup(PdfCosDictionary logPosition, int managerInitialized, ref int pathHeader)
        {
            if (logPosition.ReduceStore(Res.GetString("typeName"), "") == Res.GetString("Page") || logPosition[PdfNames.Kids] == null)
            {
                if (managerInitialized == pathHeader)
                    return logPosition;
            }

            // the Count property lets whole subtrees be skipped
            int count = logPosition.GenerateIcon(Res.GetString("Count"), 1);
            // A leaf that did not match has no Count, counts as 1 and only moves the counter on.
            if (managerInitialized >= pathHeader && managerInitialized < pathHeader + count)
            {
                PdfCosArray kids = logPosition[PdfNames.Kids] as PdfCosArray;
                if (kids == null)
                {
                    PdfCosIndirectReference reference = logPosition[PdfNames.Kids] as PdfCosIndirectReference;
                    if (reference != null)
                        kids = this.GenerateCommand(reference, this.pathHeader) as PdfCosArray;
                }

                if (kids == null)
                    return null;

                PdfCosDictionary kid = null;
                for (int pi = 0; pi < kids.Length; pi++)
                {
                    kid = kids[pi] as PdfCosDictionary;
                    if (kid == null)
                    {
                        PdfCosIndirectReference kidReference = kids[pi] as PdfCosIndirectReference;
                        if (kidReference != null)
                            kid = this.GenerateCommand(kidReference, this.pathHeader) as PdfCosDictionary;
                    }

                    kid = this.ViewGroup(kid, managerInitialized, ref pathHeader);
                    if (kid != null)
                        return kid;
                }
            }
            else
                pathHeader = pathHeader + count;

            return null;
        }

        /// <summary>
        /// Resolves references throughout an object graph with an explicit stack instead of
        /// recursion. First flag: containers popped from the stack get ConnectMemory 0 and
        /// ToggleDevice true. Second flag: passed to GenerateCommand as its reload flag. References
        /// resolving to containers typed Page, or in dictionaries also Dest, stay references and
        /// are not walked, so the walk does not spread through the page tree.
        /// </summary>
        internal void ClearConnection(PdfCosObject logPosition, bool managerInitialized, bool pathHeader)
        {
            System.Collections.Generic.Stack<PdfCosObject> pending = new System.Collections.Generic.Stack<PdfCosObject>();
            pending.Push(logPosition);
            bool tracked = false;
            while (pending.Count > 0)
            {
                PdfCosObject item = pending.Pop();
                PdfCosObjectType type = item.Type;
                switch (type)
                {
                    case PdfCosObjectType.Cos:
                    case PdfCosObjectType.Dictionary:
                        if (item.Type == PdfCosObjectType.Cos && managerInitialized)
                        {   // important to deallocate
                            (item as PdfCosDictionaryContainer).ConnectMemory = 0;
                            (item as PdfCosDictionaryContainer).ToggleDevice = true;
                        }

                        PdfCosDictionary dictionary = item as PdfCosDictionary;
                        string[] keys = dictionary.Keys;
                        for (int pi = 0; pi < keys.Length; pi++)
                        {
                            item = dictionary[keys[pi]];
                            type = item.Type;
                            tracked = item.QuoteProject;
                            if (type == PdfCosObjectType.IndirectReference)
                            {
                                // The resolved object replaces the reference before the type
                                // check, and is swapped back below when it must stay indirect.
                                item = this.GenerateCommand(item as PdfCosIndirectReference, this.pathHeader, pathHeader);
                                if (item != null)
                                {
                                    PdfCosObject original = dictionary[keys[pi]];
                                    type = item.Type;
                                    dictionary[keys[pi]] = item;

                                    // pages and destinations stay indirect references
                                    if (item.Type == PdfCosObjectType.Cos)
                                    {
                                        // A resolved container is walked like a dictionary.
                                        type = PdfCosObjectType.Dictionary;

                                        string typeName = (item as PdfCosDictionary).ReduceStore(Res.GetString("typeName"), "");
                                        if (typeName == Res.GetString("Page") || typeName == Res.GetString("Dest"))
                                        {
                                            type = PdfCosObjectType.IndirectReference;
                                            dictionary[keys[pi]] = original;
                                        }
                                    }
                                    // tracking other objects
                                    tracked = item.QuoteProject;
                                }
                            }
                            if (type == PdfCosObjectType.Array || type == PdfCosObjectType.Dictionary || tracked)
                            {
                                pending.Push(item);
                            }
                        }
                        dictionary.ToggleDevice = false;
                        continue;

                    case PdfCosObjectType.Array:
                        PdfCosArray array = item as PdfCosArray;
                        for (int pi = 0; pi < array.Length; pi++)
                        {
                            item = array[pi];
                            type = item.Type;
                            if (type == PdfCosObjectType.IndirectReference)
                            {
                                item = this.GenerateCommand(item as PdfCosIndirectReference, this.pathHeader, pathHeader);
                                if (item != null)
                                {
                                    // pages stay indirect references
                                    if (item.Type == PdfCosObjectType.Cos)
                                    {
                                        // In arrays only Page containers stay as references; a
                                        // Page reference keeps its type and is not walked.
                                        if ((item as PdfCosDictionary).ReduceStore(Res.GetString("typeName"), "") != Res.GetString("Page"))
                                        {
                                            array[pi] = item;
                                            type = PdfCosObjectType.Dictionary;
                                        }
                                    }
                                    else
                                    {
                                        type = item.Type;
                                        array[pi] = item;
                                    }
                                }
                            }
                            if (type == PdfCosObjectType.Array || type == PdfCosObjectType.Dictionary)
                            {
                                // An array holding itself is not pushed again.
                                if ((object)item != (object)array)
                                {
                                    pending.Push(item);
                                }
                            }
                        }
                        array.ToggleDevice = false;
                        continue;

                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// Builds the entry table by scanning every token from the given position instead of
        /// reading stored sections. Each ProcessSite.nextPath token records the two numbers before
        /// it as object and generation, at the first number's offset, and each trailer or xref
        /// stream dictionary becomes a rebuilt trailer at index 0 carrying the latest Root,
        /// Encrypt, Info, previous and ID values seen. Afterwards the recorded objects fill the
        /// entries, xref streams fill remaining slots and object 0 is set free. Always returns
        /// true.
        /// </summary>
        internal bool CleanMemory(long logPosition)
        {
            // the header is searched for in the first 1024 bytes
            this.logPosition.Position = logPosition;
            long initialPosition = this.logPosition.Position;

            this.logPosition.Read(lineSet, 0, 1024);
            this.logPosition.Position = initialPosition;

            int headerOffset = SelectionLayout.SearchEditor(this.lineSet, 0,
                                    new byte[] { Convert.ToByte('%'), Convert.ToByte('P'), Convert.ToByte('D'), Convert.ToByte('F'), Convert.ToByte('-') });
            if (headerOffset >= 0)
            {   // add %PDF-x.x size
                // When no header is found in the first 1024 bytes, the scan starts at the given
                // position.
                this.logPosition.Position = initialPosition + headerOffset + 8;
            }

            PdfCosObject encrypt = null;
            PdfCosObject documentId = null;
            PdfCosObject root = null;
            PdfCosObject info = null;
            PdfCosObject previous = null;
            long tokenStart = 0;
            long previousNumber = 0;
            long lastNumber = 0;
            long previousOffset = 0;
            long lastOffset = 0;
            long maxObjectNumber = 0;
            List<long[]> objects = new List<long[]>();
            int length;
            ProcessSite tokenType;
            
            do
            {
                tokenStart = this.logPosition.Position;
                length = this.managerInitialized.ProcessSelection.PrintDisk(this.lineSet, out tokenType);
                // Trace: numbers 12 at 3000 and 0 at 3003 before the object token shift through
                // the pair so that previousNumber 12, lastNumber 0 and previousOffset 3000 are
                // recorded as object 12, generation 0, at 3000.
                if (tokenType == ProcessSite.UNCOMPRESSED_TOKEN)
                {
                    previousOffset = lastOffset;
                    previousNumber = lastNumber;
                    lastOffset = tokenStart;
                    lastNumber = (int)AssistantEditor.PublishComponent(this.lineSet, 0, length);
                }

                if (tokenType == ProcessSite.nextPath)
                {
                    // The object number is bounded by the file's byte length before it is
                    // recorded.
                    if (previousNumber >= 0 && previousNumber < this.logPosition.Length)
                    {
                        objects.Add(new long[] { previousNumber, lastNumber, previousOffset });
                        if (previousNumber > maxObjectNumber)
                            maxObjectNumber = previousNumber;
                    }
                    // AddAssembly also moves the reader past any stream data, so the token loop
                    // resumes after the object.
                    PdfCosDictionary dictionary = this.AddAssembly(ref encrypt, ref documentId);
                    if (dictionary != null)
                    {
                        if (dictionary.GetKeyValueAsString(PdfNames.Type, "") == Res.GetString("XRef"))
                        {
                            if (dictionary[PdfNames.Encrypt] != null)
                                encrypt = dictionary[PdfNames.Encrypt];
                            if (dictionary[PdfNames.ID] != null)
                                documentId = dictionary[PdfNames.ID];

                            if (dictionary[PdfNames.Root] != null)
                                root = dictionary[PdfNames.Root];
                            if (dictionary[PdfNames.Info] != null)
                                info = dictionary[PdfNames.Info];
                            if (dictionary[PdfNames.Prev] != null)
                                previous = dictionary[PdfNames.Prev];

                            PdfCosStream xrefStream = new PdfCosStream(dictionary.ExitComponent);
                            // Size is the largest object number seen so far plus one, so a trailer
                            // rebuilt early in the file covers fewer objects than one rebuilt
                            // later.
                            xrefStream[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);
                            if (dictionary as PdfCosStream != null)
                                xrefStream.InternalStream = (dictionary as PdfCosStream).InternalStream;
                            xrefStream[PdfNames.Root] = root;
                            xrefStream[PdfNames.Encrypt] = encrypt;
                            xrefStream[PdfNames.Info] = info;
                            xrefStream[PdfNames.Prev] = previous;
                            xrefStream[PdfNames.ID] = documentId;
                            this.addressInstance.Insert(0, xrefStream);
                        }
                    }
                }

                if (tokenType == ProcessSite.lineSet)
                {
                    // A trailer dictionary updates the carried values, keeping earlier ones for
                    // keys it lacks.
                    PdfCosDictionary trailer = this.managerInitialized.PublishComponent(this.lineSet, 0, 0);
                    if (trailer[PdfNames.Encrypt] != null)
                        encrypt = trailer[PdfNames.Encrypt];
                    if (trailer[PdfNames.ID] != null)
                        documentId = trailer[PdfNames.ID];

                    if (trailer[PdfNames.Root] != null)
                        root = trailer[PdfNames.Root];
                    if (trailer[PdfNames.Info] != null)
                        info = trailer[PdfNames.Info];
                    if (trailer[PdfNames.Prev] != null)
                        previous = trailer[PdfNames.Prev];

                    PdfCosDictionary rebuiltTrailer = new PdfCosDictionary();
                    rebuiltTrailer[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);
                    rebuiltTrailer[PdfNames.Root] = root;
                    rebuiltTrailer[PdfNames.Encrypt] = encrypt;
                    rebuiltTrailer[PdfNames.Info] = info;
                    rebuiltTrailer[PdfNames.Prev] = previous;
                    rebuiltTrailer[PdfNames.ID] = documentId;
                    this.addressInstance.Insert(0, rebuiltTrailer);
                }

                if (tokenType == ProcessSite.pathHandle)
                {
                    this.logPosition.ReadByte();
                }
            } while (tokenType != ProcessSite.caption);
            // Grows the entries to cover every recorded object before they are stored.
            this.UpdateStub(maxObjectNumber + 1);
            for (int index = 0; index < objects.Count; index++)
            {
                long[] entry = objects[index];
                previousNumber = entry[0];
                lastNumber = entry[1];
                previousOffset = entry[2];
                // Objects are stored in file order, so a later definition of the same number
                // overwrites an earlier one.
                this.currentNames[previousNumber] = new PdfXrefEntry(previousOffset, (int)lastNumber, 'n');
            }
            for (int index = 0; index < this.addressInstance.Count; index++)
            {
                PdfCosStream xrefStream = this.addressInstance[index] as PdfCosStream;
                if (xrefStream != null)
                {
                    int size = xrefStream.GenerateIcon("Size", 0);
                    // DeletePane fills only empty slots, so positions found by the scan take
                    // precedence over the xref streams' rows.
                    this.FindDeployment(xrefStream, size, 0);
                }
            }
            // Object 0 is always set free after the scan, whatever the scan recorded for it.
            this.currentNames[0] = new PdfXrefEntry(0, 65536, 'f');

            return true;
        }

        /// <summary>
        /// Reads the object after a ProcessSite.nextPath token and moves the reader past its stream
        /// data so the scan can continue. For a dictionary whose type name matches the resource
        /// string under "XRef", Encrypt and ID are passed out through the ref arguments and the
        /// stream data is read into a block stream and returned as a PdfCosStream. For other
        /// streams the reader is placed after the data, searching for the end markers when the
        /// declared length does not reach the end token.
        /// </summary>
        private PdfCosDictionary AddAssembly(ref PdfCosObject logPosition, ref PdfCosObject managerInitialized)
        {
            long length = 0;
            long dataStart = 0;
            PdfCosDictionary dictionary = null;
            string typeName = null;
            this.managerInitialized.ProcessSelection.PrintDisk(this.lineSet, out ProcessSite tokenType);
            if (tokenType == ProcessSite.lineSet)
            {
                dictionary = this.managerInitialized.PublishComponent(this.lineSet, 0, 0);
                if (dictionary == null)
                    throw new PdfInvalidDataException(Res.GetString(nameof(PdfInvalidDataException)));

                typeName = dictionary.ReduceStore(Res.GetString("typeName"), "");
                if (typeName == Res.GetString("XRef"))
                {
                    if (dictionary[PdfNames.Encrypt] != null)
                        logPosition = dictionary[PdfNames.Encrypt];

                    if (dictionary[PdfNames.ID] != null)
                        managerInitialized = dictionary[PdfNames.ID];
                }

                string filter = dictionary.ReduceStore(Res.GetString("Filter"), "");
                length = dictionary.GenerateIcon(Res.GetString("length"), 0);
                // A zero length with an indirect Length, or with the filter matching the resource
                // string under "XX", becomes 1 so the data is still reached and measured by the
                // marker search below.
                if (length == 0)
                {   // without a usable length property the end of the stream is searched for
                    if (dictionary[PdfNames.Length] is PdfCosIndirectReference || filter == Res.GetString("XX"))
                        length = 1;
                }
            }
            long position = this.managerInitialized.CopyAddin.Position;
            this.managerInitialized.ProcessSelection.PrintDisk(this.lineSet, out tokenType);
            // When the next token is a number, the position before it is restored and the
            // dictionary returned, leaving that number for the scan loop.
            if (tokenType == ProcessSite.UNCOMPRESSED_TOKEN && dictionary != null)
            {
                this.managerInitialized.CopyAddin.Position = position;
                return dictionary;
            }
            // Other tokens are skipped until the stream token or one of the three ending token
            // types.
            while (tokenType != ProcessSite.nextReason && tokenType != ProcessSite.addressInstance &&
                tokenType != ProcessSite.pathHandle && tokenType != ProcessSite.caption)
                this.managerInitialized.ProcessSelection.PrintDisk(this.lineSet, out tokenType);
            if (tokenType == ProcessSite.nextReason)
            {
                // One line ending after the stream keyword is skipped: a single byte, plus a line
                // feed when that byte was a carriage return.
                int pi = this.logPosition.ReadByte();
                if (pi == '\x0D')
                {
                    pi = this.logPosition.Peek();
                    if (pi == '\x0A')
                        this.logPosition.ReadByte();
                }
                dataStart = this.logPosition.Position;
                if (length > 0)
                {
                    // The data of a cross-reference stream is kept, because CleanMemory later
                    // decodes its rows through FindDeployment.
                    if (typeName == Res.GetString("XRef"))
                    {
                        PdfCosStream stream = new PdfCosStream(dictionary.ExitComponent);
                        byte[] data = new byte[length];
                        this.logPosition.Read(data, 0, data.Length);
                        PdfBlockStream block = new PdfBlockStream();
                        block.Write(data, 0, data.Length);
                        stream.InternalStream = block;
                        dictionary = stream;
                    }
                    else
                    {
                        // The reader jumps to the declared end, and a token other than the
                        // end-of-stream one there means the length was wrong.
                        this.logPosition.Position = dataStart + length;
                        this.managerInitialized.ProcessSelection.PrintDisk(this.lineSet, out tokenType);
                        // the length property may be wrong, then the end of the stream is searched for
                        if (tokenType != ProcessSite.nextHandler)
                        {
                            this.logPosition.Position = dataStart;
                            byte[] endStream = new byte[] { 0x65, 0x6e, 0x64, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6d }; //endstream
                            byte[] endObject = new byte[] { 0x65, 0x6e, 0x64, 0x6f, 0x62, 0x6a }; //endobj

                            // The window is as wide as the shorter marker, so both markers are
                            // matched on their first six bytes; the loop stops at a match or at
                            // end of file, leaving the reader just past the match.
                            int bytesEndStream = endObject.Length;
                            this.logPosition.Read(lineSet, 0, bytesEndStream);
                            while (!SelectionLayout.SortAddin(lineSet, 0, endStream, 0, bytesEndStream)
                                    && !SelectionLayout.SortAddin(lineSet, 0, endObject, 0, bytesEndStream))
                            {
                                pi = this.logPosition.ReadByte();
                                if (pi == -1)
                                    break;
                                for (int index = 0; index < bytesEndStream - 1; index++)
                                    lineSet[index] = lineSet[index + 1];

                                lineSet[bytesEndStream - 1] = (byte)pi;//store current read
                            }
                            length = this.logPosition.Position - dataStart - bytesEndStream;
                        }
                    }
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Rebuilds the catalog wrapper from whatever object is already cached on the Root entry,
        /// without parsing, so the Root object must have been resolved earlier.
        /// </summary>
        internal void CopyXmlFile()
        {
            PdfCosIndirectReference reference = this.addressInstance[0][PdfNames.Root] as PdfCosIndirectReference;
            if (reference != null)
            {
                PdfXrefEntry entry = this.QuoteCommand[reference.ObjectNumber];
                this.filterMap = new VectorHelper(entry.ReferencedObject as PdfCosDictionary);
            }
        }
    }
}
