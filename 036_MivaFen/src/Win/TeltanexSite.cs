/*
 * Reads a PDF file through reader and cosParser. SortSymbol finds the header and the startxref
 * offset, follows the chain of cross reference tables or streams into xrefTable and trailers, and
 * checks that Root and Pages resolve; SplitConnection instead rebuilds both by tokenizing every
 * object in the file. ReduceEmulator turns an indirect reference into an object, either by seeking
 * to the entry's file offset or by unpacking the object stream that holds it, and caches the
 * result in that xrefTable slot so later lookups of the number reuse it. The other methods run
 * once the table exists and work outward from trailers[0]: PrintToolbar installs the security
 * handler that later reads use, ResolveSelection and InsertTemplate must come before the page
 * tree, form, outline and name tree loaders, and those loaders replace references in place with
 * the resolved objects. One large readBuffer is scratch space for every parse, so no caller may
 * keep data in it across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core.Cos;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Security;
using MivaFen.Core.Exceptions;
using System.Collections;
using System.Text.RegularExpressions;

namespace MivaFen.Win
{
    /// <summary>
    /// Reads objects and cross reference data from a PDF document.
    /// </summary>
    internal class TeltanexSite
    {
        /// <summary>
        /// Wraps the document stream. cosParser is built over it, so methods seek the reader and
        /// then call cosParser, and a parse starts wherever the last seek or read left the
        /// position.
        /// </summary>
        private BookmarkResolver reader;
        private StubFactory cosParser;
        /// <summary>
        /// Replaced by PrintToolbar, DisposeAddin or SortSymbol and passed to every ReduceEmulator
        /// call; objects cached in xrefTable before it changes keep whatever they were read with.
        /// </summary>
        private PdfSecurityHandler securityHandler;

        /// <summary>
        /// Three characters that follow the header pattern, set by FormatDeployment; stays null
        /// when no header is found in the first 1024 bytes.
        /// </summary>
        private string headerVersion;
        /// <summary>
        /// Offset parsed after the startxref keyword near the end of the file; SortSymbol gives up
        /// unless it is positive.
        /// </summary>
        private long startXref;
        /// <summary>
        /// Scratch buffer of 5242880 bytes (5 MiB) shared by the tokenizer, header search, object
        /// parsing and stream reads; nested calls overwrite it, so data read into it must be used
        /// before the next parse.
        /// </summary>
        private byte[] readBuffer = new byte[5242880];
        /// <summary>
        /// Trailer dictionaries in the order they were read. Index 0 is the one consulted for Root,
        /// Info and the security entries, and both QuoteDeployment and SplitConnection arrange for
        /// it to be the newest trailer.
        /// </summary>
        private List<PdfCosDictionary> trailers;
        /// <summary>
        /// Set only by the first section RegisterCondition reads, because xrefTypeKnown is raised
        /// at the same time; later sections of the other kind do not change it.
        /// </summary>
        private bool isXrefStream;
        private bool xrefTypeKnown;
        /// <summary>
        /// Set by ResolveSelection or JoinPath; the page tree, form, optional content and name tree
        /// methods all read from it, so one of those must run first.
        /// </summary>
        private DirectoryEventArgs catalog;
        private PdfCosDictionary ocProperties;
        private PdfCosDictionary acroForm;
        private PdfCosDictionaryContainer infoDictionary;
        /// <summary>
        /// Indexed by object number and grown by AddCondition, never shrunk. Each entry carries a
        /// type character ('n' file offset, 'o' in an object stream, 'f' free), its Offset, a
        /// generation and the cached parsed object.
        /// </summary>
        private PdfXrefEntry[] xrefTable;
        /// <summary>
        /// Offsets of sections QuoteDeployment has already read; a repeated offset ends the
        /// recursion, so a cycle of back pointers cannot loop forever.
        /// </summary>
        private HashSet<long> visitedXrefOffsets = new HashSet<long>();
        /// <summary>
        /// Page leaf containers in document order, filled by OrderConnection and by ChangeAddin
        /// through it; AllocateResource prefers these to walking the tree.
        /// </summary>
        private List<PdfCosDictionaryContainer> pageContainers;
        /// <summary>
        /// Original object numbers of the page leaves in the same order, searched by ReduceControl
        /// to map an object number to a page index.
        /// </summary>
        private List<long> pageObjectNumbers;
        /// <summary>
        /// Page count read from the tree root by InsertTemplate or set through SplitToolbox;
        /// PublishMenu, ReplaceResource and NavigateStore reject indexes outside 0 to pageCount -
        /// 1.
        /// </summary>
        private int pageCount;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="document">Stream from where document must be parsed.</param>
        internal TeltanexSite(Stream document)
        {
            // The table stays null until a cross reference section is read or SplitConnection
            // rebuilds it, so ReduceEmulator cannot be used before one of those.
            reader = new BookmarkResolver(document);
            cosParser = new StubFactory(reader);
            trailers = new List<PdfCosDictionary>();
            pageContainers = new List<PdfCosDictionaryContainer>();
            pageObjectNumbers = new List<long>();
        }

        /// <summary>
        /// Sets up the security handler of the document.
        /// </summary>
        /// <param name="password">User password for document or null / empty if document does not require password to be opened.</param>
        internal void PrintToolbar(string password)
        {
            // Needs at least one trailer, so SortSymbol, QuoteDeployment or SplitConnection must
            // have run; only the newest trailer at index 0 is consulted.
            if (trailers.Count == 0) throw new PdfInvalidDataException(ImageEditor.HideConnection(482773));
            PdfCosDictionary encrypt = null;

            // A ContextTree is installed first so the encryption dictionary itself is read through
            // it; it is replaced below only when that dictionary is found.
            securityHandler = new ContextTree();

            // The entry named by HideConnection(482866) may be an indirect reference or a direct
            // dictionary; the reference form is resolved lazily with the handler just installed.
            PdfCosIndirectReference encRef = trailers[0][ImageEditor.HideConnection(482866)] as PdfCosIndirectReference;
            if (encRef != null)
                encrypt = ReduceEmulator(encRef, securityHandler, true, "") as PdfCosDictionary;
            else
                encrypt = trailers[0][ImageEditor.HideConnection(482866)] as PdfCosDictionary;

            if (encrypt != null)
            {
                // Resolves every reference reachable inside the dictionary, without container
                // reset, before the handler is built from its values.
                FormatWindow(encrypt, false, true);

                byte[] id0 = null;

                // The first element of the array under HideConnection(24757) is used as bytes only
                // when the array holds more than one element; otherwise id0 stays null and is
                // passed on as null.
                PdfCosArray idArr = trailers[0][ImageEditor.HideConnection(24757)] as PdfCosArray;

                if (idArr != null && idArr.Length > 1)
                    id0 = (idArr[0] as PdfCosString).BinaryValue;

                // The new handler is also handed to cosParser through RemoveFunction, so strings
                // and streams parsed after this point use it; objects already cached in xrefTable
                // were read before it existed.
                securityHandler = PdfStandardSecurityHandler.ChangeXmlFile(encrypt, id0, password);
                cosParser.RemoveFunction = securityHandler;
            }
        }

        /// <summary>
        /// Checks a password against the security settings of the document.
        /// </summary>
        /// <param name="ownerPassword">Owner password for document password must be set / apply to document.</param>
        /// <param name="checkType">Kind of check to perform.</param>
        internal bool DisposeAddin(string ownerPassword, int checkType)
        {
            // Starts as true, so the method also returns true when the trailer has no indirect
            // entry under HideConnection(482866), when it does not resolve to a container, or when
            // checkType is neither 1 nor 2; a direct dictionary in the trailer is not examined
            // here, unlike PrintToolbar.
            bool ok = true;
            // This replaces the field for good: afterwards it holds either this ContextTree or the
            // handler built from the owner password below, whatever the method returns.
            securityHandler = new ContextTree();

            PdfCosIndirectReference encRef = trailers[0][ImageEditor.HideConnection(482866)] as PdfCosIndirectReference;

            if (encRef != null)
            {
                PdfCosDictionaryContainer encrypt = ReduceEmulator(encRef, securityHandler, true, "") as PdfCosDictionaryContainer;

                if (encrypt != null)
                {
                    FormatWindow(encrypt, false, true);

                    byte[] id0 = null;

                    PdfCosArray idArr = trailers[0][ImageEditor.HideConnection(24757)] as PdfCosArray;

                    if (idArr != null)
                    {
                        if (idArr.Length > 1)
                        {
                            id0 = (idArr[0] as PdfCosString).BinaryValue;
                        }
                    }

                    byte[] EString;
                    byte[] UString;
                    byte[] OEString;
                    byte[] UEString;
                    byte[] sig;

                    // RegisterWindow builds the handler from the dictionary, id0 and the owner
                    // password and fills the five out values; checkType 1 passes EString and
                    // UString to DeleteTemplate and checkType 2 passes them to UpdateProject.
                    securityHandler = PdfStandardSecurityHandler.RegisterWindow(encrypt, id0, ownerPassword, out EString, out UString, out OEString, out UEString, out sig);

                    switch (checkType)
                    {
                        case 1:
                            ok = (securityHandler as PdfStandardSecurityHandler).DeleteTemplate(EString, UString);
                            break;

                        case 2:
                            ok = (securityHandler as PdfStandardSecurityHandler).UpdateProject(EString, UString);
                            break;
                    }
                }
            }

            return ok;
        }

        /// <summary>
        /// Loads the document catalog.
        /// </summary>
        internal void ResolveSelection()
        {
            // Root must be an indirect reference in the newest trailer; a direct dictionary there
            // is rejected with an exception.
            PdfCosIndirectReference rootRef = trailers[0][PdfNames.Root] as PdfCosIndirectReference;
            if (rootRef == null) throw new PdfInvalidDataException(ImageEditor.HideConnection(482883));

            PdfCosDictionaryContainer rootObj = ReduceEmulator(rootRef, securityHandler) as PdfCosDictionaryContainer;

            if (rootObj == null) throw new PdfInvalidDataException(ImageEditor.HideConnection(482960));

            // The resolved root is wrapped in a DirectoryEventArgs, copying HideStream (the object
            // number here), OriginalObjectNumber and FileOffset so the wrapper can be located like
            // the parsed object.
            catalog = new DirectoryEventArgs(rootObj);

            catalog.HideStream = rootObj.HideStream;
            catalog.OriginalObjectNumber = rootObj.HideStream;
            catalog.FileOffset = rootObj.FileOffset;

            // The wrapper replaces the parsed root in its table slot, so later resolutions of the
            // root's number return the catalog instance rather than the inner container.
            xrefTable[rootObj.HideStream].ReferencedObject = catalog;
        }

        /// <summary>
        /// Loads the optional content properties.
        /// </summary>
        internal void DisconnectIcon()
        {
            // Each level below may be direct or an indirect reference. Resolved values for D, ON,
            // OFF and Locked are written back into their parent so later reads see the object
            // itself; ocProperties is only kept in the field, and the catalog keeps whatever it
            // held.
            ocProperties = catalog[PdfNames.OCProperties] as PdfCosDictionary;

            if (ocProperties == null)
            {
                PdfCosIndirectReference ocpropertiesRef = catalog[PdfNames.OCProperties] as PdfCosIndirectReference;
                if (ocpropertiesRef != null)
                    ocProperties = ReduceEmulator(ocpropertiesRef, securityHandler) as PdfCosDictionary;

            }

            if (ocProperties != null)
            {
                PdfCosDictionary d = ocProperties[PdfNames.D] as PdfCosDictionary;

                if (d == null)
                {
                    PdfCosIndirectReference dRef = ocProperties[PdfNames.D] as PdfCosIndirectReference;

                    if (dRef != null)
                    {
                        d = ReduceEmulator(dRef, securityHandler) as PdfCosDictionary;

                        if (d != null)
                            ocProperties[PdfNames.D] = d;
                    }
                }

                if (d != null)
                {
                    // ON, OFF and Locked are handled the same way; a reference that does not
                    // resolve to an array leaves the original entry untouched.
                    PdfCosArray on = d[PdfNames.ON] as PdfCosArray;

                    if (on == null)
                    {
                        PdfCosIndirectReference onRef = d[PdfNames.ON] as PdfCosIndirectReference;

                        if (onRef != null)
                        {
                            on = ReduceEmulator(onRef, securityHandler) as PdfCosArray;

                            if (on != null)
                                d[PdfNames.ON] = on;
                        }
                    }


                    PdfCosArray off = d[PdfNames.OFF] as PdfCosArray;

                    if (off == null)
                    {
                        PdfCosIndirectReference offRef = d[PdfNames.OFF] as PdfCosIndirectReference;

                        if (offRef != null)
                        {
                            off = ReduceEmulator(offRef, securityHandler) as PdfCosArray;

                            if (off != null)
                                d[PdfNames.OFF] = off;
                        }
                    }

                    PdfCosArray locked = d[PdfNames.Locked] as PdfCosArray;

                    if (locked == null)
                    {
                        PdfCosIndirectReference lockedRef = d[PdfNames.Locked] as PdfCosIndirectReference;

                        if (lockedRef != null)
                        {
                            locked = ReduceEmulator(lockedRef, securityHandler) as PdfCosArray;

                            if (locked != null)
                                d[PdfNames.Locked] = locked;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the interactive form dictionary.
        /// </summary>
        internal void ListMethod()
        {
            // Same pattern as DisconnectIcon: the form dictionary is only kept in the field, while
            // DR and its Font entry are written back into their parents once resolved.
            acroForm = catalog[PdfNames.AcroForm] as PdfCosDictionary;

            if (acroForm == null)
            {
                PdfCosIndirectReference acroformRef = catalog[PdfNames.AcroForm] as PdfCosIndirectReference;
                if (acroformRef != null)
                    acroForm = ReduceEmulator(acroformRef, securityHandler) as PdfCosDictionary;
            }

            if (acroForm != null)
            {
                PdfCosDictionary dr = acroForm[PdfNames.DR] as PdfCosDictionary;

                if (dr == null)
                {
                    PdfCosIndirectReference drRef = acroForm[PdfNames.DR] as PdfCosIndirectReference;

                    if (drRef != null)
                    {
                        dr = ReduceEmulator(drRef, securityHandler) as PdfCosDictionary;

                        if (dr != null)
                            acroForm[PdfNames.DR] = dr;
                    }
                }

                if (dr != null)
                {
                    PdfCosDictionary font = dr[PdfNames.Font] as PdfCosDictionary;

                    if (font == null)
                    {
                        PdfCosIndirectReference fontRef = dr[PdfNames.Font] as PdfCosIndirectReference;

                        if (fontRef != null)
                        {
                            font = ReduceEmulator(fontRef, securityHandler) as PdfCosDictionary;

                            if (font != null)
                                dr[PdfNames.Font] = font;
                        }
                    }

                    // FormatWindow walks every dictionary and array reachable from the font
                    // dictionary and replaces references in place; recurse is false, so containers
                    // met on the way are not reset.
                    if (font != null)
                        FormatWindow(font, false, true);
                }
            }
        }

        /// <summary>
        /// Loads the document information dictionary.
        /// </summary>
        internal void AttachForm()
        {
            // Info is loaded only when it is an indirect reference; a missing or direct entry, or
            // a result that is not a container, leaves infoDictionary null.
            PdfCosIndirectReference infoRef = trailers[0][PdfNames.Info] as PdfCosIndirectReference;

            if (infoRef != null)
            {
                infoDictionary = ReduceEmulator(infoRef, securityHandler) as PdfCosDictionaryContainer;
            }
        }

        /// <summary>
        /// Loads the page tree.
        /// </summary>
        internal void SaveSolution()
        {
            // Casts the catalog's Pages entry to a dictionary, so InsertTemplate must already have
            // replaced the reference stored there.
            PdfCosDictionary pages = catalog[PdfNames.Pages] as PdfCosDictionary;

            // AttachSolution first links kids to their parent objects; any leaves it collects are
            // then discarded and OrderConnection rebuilds pageContainers in tree order and appends
            // to pageObjectNumbers.
            AttachSolution(pages);

            pageContainers.Clear();
            OrderConnection(pages);
        }

        /// <summary>
        /// Loads the root of the page tree.
        /// </summary>
        /// <returns>Returns new dictionary.</returns>
        internal PdfCosDictionary InsertTemplate()
        {
            PdfCosIndirectReference pagesRef = catalog[PdfNames.Pages] as PdfCosIndirectReference;
            // Pages must be an indirect reference, and the check that follows requires it to
            // resolve to a plain dictionary or a container.
            if (pagesRef == null) throw new PdfInvalidDataException(ImageEditor.HideConnection(483031));

            PdfCosDictionaryContainer pages = null;

            PdfCosObject o1 = ReduceEmulator(pagesRef, securityHandler);

            if (o1 == null || (o1.Type != PdfCosObjectType.Dictionary && o1.Type != PdfCosObjectType.Cos)) throw new PdfInvalidDataException(ImageEditor.HideConnection(483118));

            // A plain dictionary is wrapped in a container stamped with the reference's object
            // number; a container is used as parsed.
            if (o1.Type == PdfCosObjectType.Dictionary)
            {
                pages = new PdfCosDictionaryContainer(o1 as PdfCosDictionary);
                pages.HideStream = pagesRef.ObjectNumber;
                pages.OriginalObjectNumber = pagesRef.ObjectNumber;
            }
            else
            {
                pages = o1 as PdfCosDictionaryContainer;
            }

            // The reference in the catalog is replaced by the object, which SaveSolution,
            // UpdateAddin, ChangeAddin and NavigateStore rely on when they cast this entry to a
            // dictionary.
            catalog[PdfNames.Pages] = pages;

            if (pages[PdfNames.Count] != null)
            {
                // An indirect Count is resolved and stored back before any count is read from the
                // node.
                if (pages[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
                {
                    PdfCosObject o = ReduceEmulator(pages[PdfNames.Count] as PdfCosIndirectReference, securityHandler);
                    pages[PdfNames.Count] = o;
                }
            }

            // The key defaults to 0 when missing, after which every page index is rejected by the
            // range checks.
            pageCount = pages.CleanActivator(ImageEditor.HideConnection(653), 0);

            return pages;
        }

        /// <summary>
        /// Walks the page tree, pointing each kid's Parent at its parent node object and replacing
        /// kid references with dictionaries; a temporary marker key guards against revisiting a
        /// node. A node whose Kids length equals its value under HideConnection(653) is treated as
        /// holding leaves directly: those kids are collected without descending. Any other node is
        /// treated as intermediate and each resolved kid is visited in turn. For example a value of
        /// 3 with three kids collects three pages, while 10 with two kids recurses into both.
        /// </summary>
        private void AttachSolution(PdfCosDictionary pages)
        {
            // A node already carrying the marker is being or has been visited in this walk, so it
            // returns at once.
            if (pages[ImageEditor.HideConnection(483191)] != null) return;
            //provide protection against circular references
            pages[ImageEditor.HideConnection(483191)] = PdfCosNull.DeleteDialog;

            PdfCosArray kids = pages[PdfNames.Kids] as PdfCosArray;

            if (kids == null)
            {
                PdfCosIndirectReference kidsRef = pages[PdfNames.Kids] as PdfCosIndirectReference;

                if (kidsRef != null)
                    kids = ReduceEmulator(kidsRef, securityHandler) as PdfCosArray;
            }

            // Defaults to 0, so a node that has at least one kid but lacks the key always takes
            // the intermediate branch.
            int count = pages.CleanActivator(ImageEditor.HideConnection(653), 0);

            if (kids != null)
            {
                if (kids.Length != count)
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosIndirectReference kidIndRef = kids[i] as PdfCosIndirectReference;

                        if (kidIndRef != null)
                        {
                            PdfCosDictionary kid = ReduceEmulator(kidIndRef, securityHandler) as PdfCosDictionary;

                            if (kid != null)
                            {
                                // Parent is set to the node object, replacing any reference, so
                                // ChangeToolbox, CloneDeployment and SaveXmlFile can later climb
                                // by object links instead of table lookups.
                                kid[PdfNames.Parent] = pages;

                                kids[i] = kid;

                                AttachSolution(kid);
                            }
                        }
                    }

                    kids.RegisterWindow = false;
                }
                else
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        // In this branch only kids that are already dictionaries are collected;
                        // references are left as they are and are not collected.
                        PdfCosDictionary kid = kids[i] as PdfCosDictionary;

                        if (kid != null)
                        {
                            kid[PdfNames.Parent] = pages;

                            PdfCosDictionaryContainer kidCont = kid as PdfCosDictionaryContainer;

                            if (kidCont == null)
                                kidCont = new PdfCosDictionaryContainer(kid);

                            pageContainers.Add(kidCont);
                        }
                    }
                }
            }

            // Hands the marker key to the node's FormatWindow once its kids are done; SaveSolution
            // and UpdateAddin walk the same nodes again with the same marker key afterwards.
            pages.FormatWindow(ImageEditor.HideConnection(483191));
            pages.RegisterWindow = false;
        }

        /// <summary>
        /// Resolves the page tree nodes and collects the pages.
        /// </summary>
        internal void OrderConnection(PdfCosDictionary pages)
        {
            // Returns at once for a node already marked in this walk, which stops cycles in the
            // Kids graph.
            if (pages[ImageEditor.HideConnection(483191)] != null) return;
            bool registerWindow = false;
            //provide protection against circular references
            pages[ImageEditor.HideConnection(483191)] = PdfCosNull.DeleteDialog;

            PdfCosArray kids = pages[PdfNames.Kids] as PdfCosArray;

            if (kids == null)
            {
                PdfCosIndirectReference kidsRef = pages[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsRef != null)
                    kids = ReduceEmulator(kidsRef, securityHandler) as PdfCosArray;
            }


            // A Parent reference is resolved and stored so ancestors can be climbed as objects,
            // both here and by the inheritance helpers.
            PdfCosIndirectReference parentRef = pages[PdfNames.Parent] as PdfCosIndirectReference;
            if (parentRef != null)
            {
                pages[PdfNames.Parent] = ReduceEmulator(parentRef, securityHandler);
            }

            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary kid = kids[i] as PdfCosDictionary;
                    if (kid == null)
                    {
                        PdfCosIndirectReference kidIndRef = kids[i] as PdfCosIndirectReference;

                        if (kidIndRef != null)
                        {
                            kid = ReduceEmulator(kidIndRef, securityHandler) as PdfCosDictionary;
                        }
                    }

                    if (kid != null)
                    {
                        kids[i] = kid;

                        OrderConnection(kid);
                    }
                    else
                    {
                        // A kid that cannot be resolved to a dictionary is dropped; i is stepped
                        // back so the element that slides into this index is not skipped.
                        kids.RemoveAt(i);

                        i--;

                        // Every ancestor's count is then lowered by one along the Parent chain,
                        // resolving references on the way, so counts match the pages that remain.
                        // Example: removing a kid under a node with count 5 whose parent has count
                        // 12 leaves 4 and 11; a count of 0 stays 0.
                        PdfCosDictionary currentNode = pages;
                        PdfCosDictionary parent = pages;

                        while (currentNode != null)
                        {
                            int currentCount = currentNode.CleanActivator(PdfNames.Count, 0);

                            if (currentCount != 0)
                            {
                                currentCount--;

                                currentNode[PdfNames.Count] = new PdfCosNumber(currentCount);
                            }

                            parent = currentNode[PdfNames.Parent] as PdfCosDictionary;
                            if (parent == null)
                            {
                                PdfCosIndirectReference parentRefCurrent = currentNode[PdfNames.Parent] as PdfCosIndirectReference;

                                if (parentRefCurrent != null)
                                {
                                    parent = ReduceEmulator(parentRefCurrent, securityHandler) as PdfCosDictionary;
                                }
                            }

                            currentNode = parent;
                        }
                    }
                }

                kids.RegisterWindow = false;
            }
            else
            {
                // A node without Kids is a leaf. If it is not yet a container it is wrapped, and
                // when the wrapper's Parent is a container whose Kids contains the plain
                // dictionary, that slot is swapped for the wrapper so the tree and pageContainers
                // hold one object.
                PdfCosDictionaryContainer pageCont = pages as PdfCosDictionaryContainer;

                if (pageCont == null)
                {
                    pageCont = new PdfCosDictionaryContainer(pages);

                    PdfCosDictionaryContainer parentCont = pageCont[PdfNames.Parent] as PdfCosDictionaryContainer;

                    if (parentCont != null)
                    {
                        PdfCosArray kidsOfParenCont = parentCont[PdfNames.Kids] as PdfCosArray;

                        if (kidsOfParenCont != null)
                        {
                            int index = kidsOfParenCont.IndexOf(pages);

                            if (index != -1)
                            {
                                kidsOfParenCont[index] = pageCont;
                                // The wrapper receives the marker key the same way the node does
                                // at the end, and registerWindow is set to true for the node
                                // itself.
                                pageCont.FormatWindow(ImageEditor.HideConnection(483191));
                                registerWindow = true;
                            }
                        }
                    }
                }
                pageContainers.Add(pageCont);

                if (pageCont != null)
                {
                    // OriginalObjectNumber is recorded in page order; ReduceControl later returns
                    // the position of a number in this list.
                    pageObjectNumbers.Add(pageCont.OriginalObjectNumber);
                }
            }

            pages.FormatWindow(ImageEditor.HideConnection(483191));
            pages.RegisterWindow = registerWindow;
        }

        /// <summary>
        /// Collects the object numbers of the pages.
        /// </summary>
        internal void ChangeAddin()
        {
            // Reads the catalog's Pages entry as a dictionary, so InsertTemplate must have run;
            // the walk appends to pageObjectNumbers and, through OrderConnection, to
            // pageContainers.
            PdfCosDictionary pages = catalog[PdfNames.Pages] as PdfCosDictionary;


            ChangeAddin(pages);
        }

        /// <summary>
        /// Handles only the root node itself: each resolved kid is handed to OrderConnection, which
        /// collects the leaves and their numbers. A root without Kids is recorded as a single page,
        /// which requires it to be a container because its OriginalObjectNumber is read.
        /// </summary>
        private void ChangeAddin(PdfCosDictionary pages)
        {
            if (pages[ImageEditor.HideConnection(483191)] != null) return;

            //provide protection against circular references
            pages[ImageEditor.HideConnection(483191)] = PdfCosNull.DeleteDialog;

            PdfCosArray kids = pages[PdfNames.Kids] as PdfCosArray;

            if (kids == null)
            {
                PdfCosIndirectReference kidsRef = pages[PdfNames.Kids] as PdfCosIndirectReference;

                if (kidsRef != null)
                    kids = ReduceEmulator(kidsRef, securityHandler) as PdfCosArray;
            }

            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary kid = kids[i] as PdfCosDictionary;

                    if (kid == null)
                    {
                        PdfCosIndirectReference kidIndRef = kids[i] as PdfCosIndirectReference;

                        if (kidIndRef != null)
                        {
                            kid = ReduceEmulator(kidIndRef, securityHandler) as PdfCosDictionary;
                        }
                    }

                    if (kid != null)
                    {
                        kids[i] = kid;

                        OrderConnection(kid);
                    }
                }

                kids.RegisterWindow = false;
            }
            else
            {
                pageObjectNumbers.Add((pages as PdfCosDictionaryContainer).OriginalObjectNumber);
            }

            pages.FormatWindow(ImageEditor.HideConnection(483191));
            pages.RegisterWindow = false;
        }

        /// <summary>
        /// Loads all objects listed in the cross reference table.
        /// </summary>
        internal void BatchBuildAction()
        {
            // Parses every entry whose slot holds no object yet, in object number order; slots
            // filled earlier, for example by FreeNode while unpacking an object stream, are
            // skipped.
            for (int i = 0; i < xrefTable.Length; i++)
            {
                if (xrefTable[i] != null)
                {
                    if (xrefTable[i].ReferencedObject == null)
                    {
                        char c = xrefTable[i].Type;
                        switch (c)
                        {

                            //uncompressed
                            case 'n':
                                // Seek first, then parse: cosParser reads at the reader's
                                // position, which is now the entry's file offset.
                                long oldPos = reader.Seek(xrefTable[i].Offset, SeekOrigin.Begin);

                                xrefTable[i].ReferencedObject = cosParser.TestProcess(readBuffer, true, "");

                                PdfCosStream streamObject = xrefTable[i].ReferencedObject as PdfCosStream;



                                // A stream whose data start is known but whose data has not been
                                // read needs a length. Only an indirect Length is handled here; a
                                // direct one ends this case with the stream left as parsed.
                                if (streamObject != null && streamObject.ExitDatabase > 0 && streamObject.InternalStream == null)
                                {
                                    PdfCosIndirectReference streamLengthRef = streamObject[PdfNames.Length] as PdfCosIndirectReference;
                                    if (streamLengthRef == null) break;

                                    PdfCosNumber streamLengthObj = ReduceEmulator(streamLengthRef, securityHandler) as PdfCosNumber;
                                    //when stream length is not defined the length is calculated as a full number of bytes needed to store 8 bit unpacked image.
                                    if (streamLengthObj == null)
                                    {
                                        // Worked example: Width 100 and Height 50 give 100 * 50 *
                                        // 3 = 15000 bytes; missing keys give 0.
                                        int w = streamObject.CleanActivator(PdfNames.Width, 0);
                                        int h = streamObject.CleanActivator(PdfNames.Height, 0);

                                        streamLengthObj = new PdfCosNumber(w * h * 3);
                                    }

                                    if (streamLengthObj == null) break;

                                    // Moves to the data start and reads streamLength bytes through
                                    // ExitStub, passing the stream's object number and generation
                                    // together with the handler.
                                    long oldPos2 = reader.Seek(streamObject.ExitDatabase, SeekOrigin.Begin);

                                    int streamLength = (int)streamLengthObj.Value;

                                    streamObject.InternalStream = cosParser.ExitStub(streamLength, (int)streamObject.HideStream, (int)streamObject.SequenceNumber, securityHandler, readBuffer);
                                }

                                break;

                            //in stream
                            case 'o':
                                // For an 'o' entry the Offset field holds the number of the
                                // containing object stream, not a file position, and generation 0
                                // is assumed for it.
                                PdfCosIndirectReference indStreamRef = new PdfCosIndirectReference((int)xrefTable[i].Offset, 0);

                                PdfCosStream objStream = ReduceEmulator(indStreamRef, securityHandler, true, "") as PdfCosStream;

                                if (objStream != null)
                                {
                                    // FreeNode parses every object packed in that stream and
                                    // stores those whose entries point back to it, normally
                                    // including slot i.
                                    FreeNode(objStream, i);
                                }

                                break;

                            //free
                            case 'f':
                                // Free entries are marked with the shared null object so they are
                                // not parsed again by a later pass.
                                xrefTable[i].ReferencedObject = PdfCosNull.DeleteDialog;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads all objects listed in the cross reference table and their streams.
        /// </summary>
        internal void DeleteDeployment()
        {
            // Streams whose data still has to be read are collected here by object number and read
            // only after the loop, when every object, including indirect Length values, has been
            // parsed.
            Dictionary<int, PdfCosStream> streamObjectsDict = new Dictionary<int, PdfCosStream>();

            for (int i = 0; i < xrefTable.Length; i++)
            {
                if (xrefTable[i] != null)
                {
                    if (xrefTable[i].ReferencedObject == null)
                    {
                        char c = xrefTable[i].Type;
                        switch (c)
                        {

                            //uncompressed
                            case 'n':
                                long oldPos = reader.Seek(xrefTable[i].Offset, SeekOrigin.Begin);

                                xrefTable[i].ReferencedObject = cosParser.TestProcess(readBuffer, true, "");

                                PdfCosStream streamObject = xrefTable[i].ReferencedObject as PdfCosStream;

                                // continue inside the switch moves on to the next table entry, so
                                // non-streams and streams without a data start are simply left as
                                // parsed.
                                if (streamObject == null) continue;

                                //if this is really a stream
                                if (streamObject.ExitDatabase <= 0) continue;

                                if (streamObject.InternalStream != null)
                                {
                                    // A stream that already has data is kept; an empty one is
                                    // queued to be read again.
                                    if (streamObject.InternalStream.Length != 0) continue;
                                }

                                streamObjectsDict[i] = streamObject;

                                break;

                            //in stream
                            case 'o':
                                PdfCosIndirectReference indStreamRef = new PdfCosIndirectReference((int)xrefTable[i].Offset, 0);

                                PdfCosStream objStream = ReduceEmulator(indStreamRef, securityHandler, true, "") as PdfCosStream;

                                if (objStream == null) continue;

                                // Object streams without data are read at once when their Length
                                // is indirect, because FreeNode needs the decoded data; the stream
                                // is then taken out of the queue if it was collected under its
                                // OriginalObjectNumber.
                                if (objStream.InternalStream == null)
                                {
                                    PdfCosIndirectReference streamLengthRef = objStream[PdfNames.Length] as PdfCosIndirectReference;
                                    if (streamLengthRef != null)
                                    {
                                        PdfCosNumber streamLengthObj = ReduceEmulator(streamLengthRef, securityHandler) as PdfCosNumber;
                                        if (streamLengthObj != null)
                                        {
                                            reader.Seek(objStream.ExitDatabase, SeekOrigin.Begin);

                                            int streamLength = (int)streamLengthObj.Value;

                                            objStream.InternalStream = cosParser.ExitStub(streamLength, (int)objStream.HideStream, (int)objStream.SequenceNumber, securityHandler, readBuffer);

                                            bool removed = streamObjectsDict.Remove((int)objStream.OriginalObjectNumber);
                                        }
                                    }
                                }

                                // An object stream still without data is skipped, leaving its
                                // packed objects unloaded.
                                if (objStream.InternalStream == null) continue;

                                FreeNode(objStream, i);

                                break;

                            //free
                            case 'f':
                                xrefTable[i].ReferencedObject = PdfCosNull.DeleteDialog;
                                break;
                        }
                    }
                }
            }

            // All deferred streams are read in one pass by LoadImage.
            if (streamObjectsDict.Count > 0) LoadImage(streamObjectsDict);
        }

        /// <summary>
        /// Reads the data of each queued stream, choosing its length from the declared Length and
        /// from the gap between the stream data and the next object in the file.
        /// </summary>
        private void LoadImage(Dictionary<int, PdfCosStream> streamObjectsDict)
        {
            // Sorted offsets of all table entries; empty slots contribute 0 and 'o' entries
            // contribute their object stream numbers, because both live in the Offset field.
            long[] offsetsSortedTable = OpenPackage();

            foreach (KeyValuePair<int, PdfCosStream> kvp in streamObjectsDict)
            {
                PdfCosStream streamObject = kvp.Value;

                string filter = streamObject.ReduceControl(ImageEditor.HideConnection(1103), "");

                PdfCosNumber streamLengthObj = null;

                PdfCosIndirectReference streamLengthRef = streamObject[PdfNames.Length] as PdfCosIndirectReference;

                if (streamLengthRef != null)
                {
                    streamLengthObj = ReduceEmulator(streamLengthRef, securityHandler) as PdfCosNumber;
                }
                else
                {
                    streamLengthObj = streamObject[PdfNames.Length] as PdfCosNumber;
                }

                // A missing or unresolvable Length counts as 0, which is treated below as unknown.
                if (streamLengthObj == null)
                {
                    streamLengthObj = new PdfCosNumber(0);
                }

                bool lengthWasUnknown = false;

                long oldPos2 = reader.Seek(streamObject.ExitDatabase, SeekOrigin.Begin);

                int declaredStreamLength = (int)streamLengthObj.Value;



                int lengthFromNext = 0;

                // Looks up the object's own offset in the sorted table and steps past every equal
                // value, landing on the next larger offset; with none left the file end is used.
                // Example: object at 1000, data at 1040 and next object at 1500 give
                // lengthFromNext 460; in a 2000-byte file with no later object it would be 960.
                long startOfStream = xrefTable[kvp.Key].Offset;

                int i = Array.IndexOf(offsetsSortedTable, startOfStream);

                if (i != -1)
                {
                    while (i < offsetsSortedTable.Length && offsetsSortedTable[i] == startOfStream)
                    {
                        i++;
                    }

                    if (i == offsetsSortedTable.Length)
                    {
                        lengthFromNext = (int)(cosParser.CheckPath.Length - streamObject.ExitDatabase);
                    }
                    else
                    {
                        lengthFromNext = (int)(offsetsSortedTable[i] - streamObject.ExitDatabase);
                    }

                    // Only when nothing was declared does the gap become the length, and
                    // lengthWasUnknown records that.
                    if (declaredStreamLength == 0)
                    {
                        declaredStreamLength = lengthFromNext;
                        lengthWasUnknown = true;
                    }
                }

                // A declared length may fall short of the gap by up to 8 bytes before it is
                // distrusted.
                const int maximalAllowedAdvantage = 8;

                // Starts true only for a guessed length combined with a filter other than the one
                // named by HideConnection(13389); the non-short-circuit & evaluates both sides
                // either way.
                bool shouldReCreateStream = filter != ImageEditor.HideConnection(13389) & lengthWasUnknown;

                if (declaredStreamLength > 0)
                {
                    // The gap is reduced by the length of the string from HideConnection(483208)
                    // before comparison. Example: declared 400, so any reduced gap above 408
                    // replaces the declared length and forces the stream to be re-created.
                    lengthFromNext -= ImageEditor.HideConnection(483208).Length;

                    if (lengthFromNext > declaredStreamLength + maximalAllowedAdvantage)
                    {
                        shouldReCreateStream = true;

                        declaredStreamLength = lengthFromNext;
                    }

                    if (lengthFromNext != 0)
                    {
                        if (shouldReCreateStream)
                        {
                            // The data is first read with a fresh ContextTree so the raw bytes can
                            // be trimmed before any decryption is applied.
                            streamObject.InternalStream = cosParser.ExitStub(declaredStreamLength, (int)streamObject.HideStream, (int)streamObject.SequenceNumber, new ContextTree(), readBuffer);
                            // The search runs backwards from the last position where the whole
                            // pattern fits down to position 1 and stops at the first match;
                            // position 0 is never tested.
                            byte[] pattern = new byte[] { (byte)'e', (byte)'n', (byte)'d', (byte)'s', (byte)'t', (byte)'r', (byte)'e', (byte)'a', (byte)'m' };
                            byte[] buffer = new byte[pattern.Length];


                            if (streamObject.InternalStream.Length > pattern.Length)
                            {
                                long i1 = streamObject.InternalStream.Length - pattern.Length;

                                for (; i1 > 0; i1--)
                                {
                                    streamObject.InternalStream.Position = i1;

                                    streamObject.InternalStream.Read(buffer, 0, buffer.Length);

                                    if (AssistantLoader.CloseView(pattern, 0, buffer, 0, pattern.Length))
                                    {
                                        break;
                                    }
                                }

                                // Found: the stream is cut at the keyword, dropping it and
                                // everything after it. Not found: streams of at most 21 bytes are
                                // emptied and longer ones are kept whole; streams not longer than
                                // the pattern are emptied in the else branch.
                                if (i1 > 0)
                                {
                                    streamObject.InternalStream.SetLength(i1);
                                }
                                else if (streamObject.InternalStream.Length <= 0x15) //check whether stream is at most 21 bytes
                                {
                                    streamObject.InternalStream.SetLength(0);
                                }
                            }
                            else
                            {
                                streamObject.InternalStream.SetLength(0);
                            }

                            //necessary for decryption
                            if (streamObject.InternalStream.Length > 0 && (securityHandler is ContextTree == false))
                            {
                                // Only trimmed, non-empty data passes through the real handler's
                                // ChangeAddin with the object's number and generation; with a
                                // ContextTree in place the raw bytes stay as read.
                                streamObject.InternalStream = securityHandler.ChangeAddin(streamObject.InternalStream, (int)streamObject.HideStream, (int)streamObject.SequenceNumber) as PdfStream;
                            }
                        }
                        else
                        {
                            // The length is trusted here, so the data is read directly through the
                            // current handler.
                            streamObject.InternalStream = cosParser.ExitStub(declaredStreamLength, (int)streamObject.HideStream, (int)streamObject.SequenceNumber, securityHandler, readBuffer);
                        }
                    }
                    else
                    {
                        // A reduced gap of exactly zero gives an empty block stream, and so does a
                        // length that is not positive in the outer else.
                        streamObject.InternalStream = new PdfBlockStream();
                    }
                }
                else
                {
                    streamObject.InternalStream = new PdfBlockStream();
                }
            }
        }

        /// <summary>
        /// Copies each entry's Offset into an array as long as xrefTable and sorts it ascending;
        /// null slots stay 0, so the sorted array starts with one zero per empty slot.
        /// </summary>
        private long[] OpenPackage()
        {
            long[] offsetsSortedTable = new long[xrefTable.Length];

            for (int i = 0; i < xrefTable.Length; i++)
            {
                if (xrefTable[i] != null)
                {
                    offsetsSortedTable[i] = xrefTable[i].Offset;
                }
            }

            Array.Sort<long>(offsetsSortedTable);

            return offsetsSortedTable;
        }

        /// <summary>
        /// Loads an entry of the catalog or of its name dictionary.
        /// </summary>
        /// <param name="name">Key of the entry to load.</param>
        internal void IncreaseReference(string name)
        {
            // Looks for name in the catalog first and, only when it is absent there, in the Names
            // dictionary, which is resolved and stored into the catalog if it was a reference.
            PdfCosDictionary rootObj = catalog;

            PdfCosObject obj = rootObj[name];

            if (obj == null)
            {
                PdfCosDictionary namesDict = rootObj[PdfNames.Names] as PdfCosDictionary;
                if (namesDict == null)
                {
                    PdfCosIndirectReference namesRef = catalog[PdfNames.Names] as PdfCosIndirectReference;

                    if (namesRef != null)
                    {
                        namesDict = ReduceEmulator(namesRef, securityHandler) as PdfCosDictionary;

                        if (namesDict != null)
                            catalog[PdfNames.Names] = namesDict;
                    }
                }

                //tree exists
                if (namesDict != null)
                {
                    rootObj = namesDict;

                    obj = rootObj[name];
                }
            }

            // A reference is resolved once; the result is stored back into whichever dictionary
            // the search ended on, and dictionaries, containers and arrays then have their
            // contents resolved by FormatWindow without container reset.
            if (obj != null)
            {
                if (obj.Type == PdfCosObjectType.IndirectReference)
                {
                    obj = ReduceEmulator(obj as PdfCosIndirectReference, securityHandler);
                }
            }

            if (obj != null)
            {
                //remember it
                rootObj[name] = obj;

                if (obj.Type == PdfCosObjectType.Cos || obj.Type == PdfCosObjectType.Dictionary || obj.Type == PdfCosObjectType.Array)
                    FormatWindow(obj, false, true);
            }
        }

        /// <summary>
        /// Loads the document outlines.
        /// </summary>
        internal PdfCosDictionary UpdateAddin()
        {
            // AttachSolution runs first so page kids are dictionaries with object Parent links
            // before the outline tree is walked; it needs the catalog's Pages entry to be a
            // dictionary already.
            AttachSolution(catalog[PdfNames.Pages] as PdfCosDictionary);

            PdfCosDictionary outlines = catalog[PdfNames.Outlines] as PdfCosDictionary;

            if (outlines == null)
            {
                PdfCosIndirectReference outlinesRef = catalog[PdfNames.Outlines] as PdfCosIndirectReference;

                if (outlinesRef != null)
                    outlines = ReduceEmulator(outlinesRef, securityHandler) as PdfCosDictionary;
            }

            // With recurse true, FormatWindow resets HideStream to 0 and sets RegisterWindow on
            // every container it meets in the outline tree.
            if (outlines != null)
                FormatWindow(outlines, true, true);

            return outlines;
        }

        /// <summary>
        /// Loads the document level JavaScript name tree.
        /// </summary>
        internal void QuoteAssembly()
        {
            // Resolves the Names dictionary into the catalog, then its JavaScript entry into
            // Names, and walks that tree with container reset; ReplaceServer and ListActivity
            // repeat these steps for EmbeddedFiles and Dests.
            PdfCosDictionary names = catalog[PdfNames.Names] as PdfCosDictionary;

            if (names == null)
            {
                PdfCosIndirectReference namesRef = catalog[PdfNames.Names] as PdfCosIndirectReference;

                if (namesRef != null)
                {
                    names = ReduceEmulator(namesRef, securityHandler) as PdfCosDictionary;

                    if (names != null)
                        catalog[PdfNames.Names] = names;
                }
            }

            if (names != null)
            {
                PdfCosDictionary js = names[PdfNames.JavaScript] as PdfCosDictionary;

                if (js == null)
                {
                    PdfCosIndirectReference jsRef = names[PdfNames.JavaScript] as PdfCosIndirectReference;

                    if (jsRef != null)
                        js = ReduceEmulator(jsRef, securityHandler) as PdfCosDictionary;
                }

                if (js != null)
                {
                    names[PdfNames.JavaScript] = js;

                    FormatWindow(js, true, true);
                }
            }
        }

        /// <summary>
        /// Same steps as QuoteAssembly for EmbeddedFiles, except that the recurse argument is
        /// passed on as FormatWindow's lazy flag while container reset is always on.
        /// </summary>
        internal void ReplaceServer(bool recurse)
        {
            PdfCosDictionary names = catalog[PdfNames.Names] as PdfCosDictionary;

            if (names == null)
            {
                PdfCosIndirectReference namesRef = catalog[PdfNames.Names] as PdfCosIndirectReference;

                if (namesRef != null)
                {
                    names = ReduceEmulator(namesRef, securityHandler) as PdfCosDictionary;

                    if (names != null)
                        catalog[PdfNames.Names] = names;
                }
            }

            if (names != null)
            {
                PdfCosDictionary efd = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;

                if (efd == null)
                {
                    PdfCosIndirectReference efdRef = names[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;

                    if (efdRef != null)
                        efd = ReduceEmulator(efdRef, securityHandler) as PdfCosDictionary;
                }

                if (efd != null)
                {
                    names[PdfNames.EmbeddedFiles] = efd;

                    FormatWindow(efd, true, recurse);
                }
            }
        }

        /// <summary>
        /// Loads the named destinations tree.
        /// </summary>
        internal void ListActivity()
        {
            // Same steps as QuoteAssembly for the Dests tree, walked with container reset and lazy
            // resolution.
            PdfCosDictionary names = catalog[PdfNames.Names] as PdfCosDictionary;

            if (names == null)
            {
                PdfCosIndirectReference namesRef = catalog[PdfNames.Names] as PdfCosIndirectReference;

                if (namesRef != null)
                {
                    names = ReduceEmulator(namesRef, securityHandler) as PdfCosDictionary;

                    if (names != null)
                        catalog[PdfNames.Names] = names;
                }
            }

            if (names != null)
            {
                PdfCosDictionary dests = names[PdfNames.Dests] as PdfCosDictionary;

                if (dests == null)
                {
                    PdfCosIndirectReference destsRef = names[PdfNames.Dests] as PdfCosIndirectReference;

                    if (destsRef != null)
                        dests = ReduceEmulator(destsRef, securityHandler) as PdfCosDictionary;
                }

                if (dests != null)
                {
                    names[PdfNames.Dests] = dests;

                    FormatWindow(dests, true, true);
                }
            }
        }

        /// <summary>
        /// Loads a page object.
        /// </summary>
        /// <returns>Page dictionary.</returns>
        internal PdfCosDictionary PublishMenu(int pageIndex, bool loadAnnotations, bool lazy)
        {
            // Range check against pageCount, which InsertTemplate or SplitToolbox must have set.
            if (pageIndex < 0 || pageIndex >= pageCount) throw new ArgumentOutOfRangeException(ImageEditor.HideConnection(482752));

            PdfCosDictionary pageObject = NavigateStore(pageIndex);

            // Keys yields a string array and the loop only replaces values of existing keys, so
            // the dictionary can be updated while iterating.
            foreach (string pageObjectKey in pageObject.Keys)
            {
                if (pageObjectKey == ImageEditor.HideConnection(16187))
                {
                    //annotation load
                    if (loadAnnotations)
                    {
                        // With loadAnnotations, FormatWindow walks the Annots structure and
                        // resolves its references, without container reset.
                        FormatWindow(pageObject[PdfNames.Annots], false, true);
                    }
                }
                else if (pageObjectKey == ImageEditor.HideConnection(483245))
                {
                    //content stream
                    if (lazy)
                    {
                        // Only an indirect Contents is processed, and only when lazy is set; a
                        // direct value is left alone.
                        PdfCosObject contents = pageObject[PdfNames.Contents];

                        if (contents.Type != PdfCosObjectType.IndirectReference) continue;

                        PdfCosIndirectReference objRef = contents as PdfCosIndirectReference;

                        // oldPos holds the object number of the reference, used to index
                        // xrefTable.
                        long oldPos = objRef.ObjectNumber;

                        contents = ReduceEmulator(objRef, securityHandler);

                        // An object of type Cos is replaced by a one-element array holding the
                        // original reference, and an array is installed directly. In both cases
                        // the table slot is cleared, so a later ReduceEmulator parses the object
                        // again rather than reusing this instance.
                        if (contents.Type == PdfCosObjectType.Cos)
                        {
                            xrefTable[oldPos].ReferencedObject = null;

                            PdfCosArray contentsArray = new PdfCosArray();

                            contentsArray.Add(objRef);

                            pageObject[PdfNames.Contents] = contentsArray;
                        }
                        else if (contents.Type == PdfCosObjectType.Array)
                        {
                            xrefTable[oldPos].ReferencedObject = null;

                            pageObject[PdfNames.Contents] = contents;
                        }
                    }
                }
                else if (pageObjectKey == ImageEditor.HideConnection(483264))
                {
                    //resource
                    PdfCosObject resources = pageObject[PdfNames.Resources];
                    // Resources is resolved if indirect and stored back; each of the six
                    // categories below that is an indirect reference is then resolved one level,
                    // leaving its own entries untouched.
                    if (resources.Type == PdfCosObjectType.IndirectReference)
                        resources = ReduceEmulator(resources as PdfCosIndirectReference, securityHandler);

                    if (resources == null) continue;

                    pageObject[PdfNames.Resources] = resources;

                    PdfCosDictionary resourceDict = resources as PdfCosDictionary;

                    PdfCosIndirectReference indRef;

                    indRef = resourceDict[PdfNames.Font] as PdfCosIndirectReference;
                    if (indRef != null)
                        resourceDict[PdfNames.Font] = ReduceEmulator(indRef, securityHandler);

                    indRef = resourceDict[PdfNames.XObject] as PdfCosIndirectReference;
                    if (indRef != null)
                        resourceDict[PdfNames.XObject] = ReduceEmulator(indRef, securityHandler);

                    indRef = resourceDict[PdfNames.ColorSpace] as PdfCosIndirectReference;
                    if (indRef != null)
                        resourceDict[PdfNames.ColorSpace] = ReduceEmulator(indRef, securityHandler);

                    indRef = resourceDict[PdfNames.Pattern] as PdfCosIndirectReference;
                    if (indRef != null)
                        resourceDict[PdfNames.Pattern] = ReduceEmulator(indRef, securityHandler);

                    indRef = resourceDict[PdfNames.Shading] as PdfCosIndirectReference;
                    if (indRef != null)
                        resourceDict[PdfNames.Shading] = ReduceEmulator(indRef, securityHandler);

                    indRef = resourceDict[PdfNames.Properties] as PdfCosIndirectReference;
                    if (indRef != null)
                        resourceDict[PdfNames.Properties] = ReduceEmulator(indRef, securityHandler);

                    resourceDict.RegisterWindow = false;
                }
                else if (pageObjectKey == ImageEditor.HideConnection(483285))
                {
                    // Group is walked by FormatWindow and all its references are resolved.
                    FormatWindow(pageObject[PdfNames.Group], false, true);
                }
                else
                {
                    // Any other key holding an indirect reference is resolved once and stored
                    // back.
                    PdfCosObject attObj = pageObject[pageObjectKey];
                    if (attObj.Type == PdfCosObjectType.IndirectReference)
                    {
                        attObj = ReduceEmulator(attObj as PdfCosIndirectReference, securityHandler);

                        pageObject[pageObjectKey] = attObj;
                    }
                }
            }

            // we need to handle nulls for index keys
            pageObject.RegisterWindow = false;

            return pageObject;
        }

        /// <summary>
        /// Loads the page objects with the given indexes.
        /// </summary>
        /// <param name="pageIndexes">Indexes of the pages to load.</param>
        /// <param name="clonePages">Whether the page objects are cloned.</param>
        /// <param name="lazy">Whether objects are loaded lazily.</param>
        internal PdfCosDictionary[] AllocateResource(int[] pageIndexes, bool clonePages, bool lazy)
        {
            // The live table is saved so it can be restored after the loop, whatever happens to
            // xrefTable in between.
            PdfXrefEntry[] oldCrossReferenceTable = xrefTable;

            //we need to lock cross reference table and preventing replacing object's bytes with streams for streams.
            //streams have needed informations only on encrypted documents in which remained undecoded streams for current
            //time needed on encrypted documents if encryption has not been removed.

            if (clonePages)
            {
                // Eager cloning swaps in a table of copied entries made with the PdfXrefEntry copy
                // constructor; objects resolved while cloning are cached in those copies and
                // dropped when the original is restored.
                if (!lazy)
                {
                    PdfXrefEntry[] newCrossReferenceTable = new PdfXrefEntry[xrefTable.Length];

                    for (int i = 0; i < newCrossReferenceTable.Length; i++)
                    {
                        if (xrefTable[i] != null)
                            newCrossReferenceTable[i] = new PdfXrefEntry(xrefTable[i]);
                    }

                    xrefTable = newCrossReferenceTable;
                }
            }

            PdfCosDictionary[] arr = new PdfCosDictionary[pageIndexes.Length];

            for (int i = 0; i < pageIndexes.Length; i++)
            {
                PdfCosDictionary pageDict = null;

                // A cached page container is used when the index lies inside pageContainers;
                // otherwise the page tree is walked from the root.
                if (pageIndexes[i] < pageContainers.Count)
                {
                    pageDict = pageContainers[pageIndexes[i]];
                }

                if (pageDict == null)
                {
                    pageDict = NavigateStore(pageIndexes[i]);
                }

                // Inherited and own resources are merged into the page before any cloning, so a
                // clone carries them.
                SaveXmlFile(pageDict);

                if (clonePages)
                {
                    // ImageFactory.CleanFunction returns a new dictionary; the original object
                    // number is copied onto it, which requires both the page and the clone to be
                    // containers.
                    long tmpObjectNumber = (pageDict as PdfCosDictionaryContainer).OriginalObjectNumber;

                    pageDict = ImageFactory.CleanFunction(pageDict);

                    (pageDict as PdfCosDictionaryContainer).OriginalObjectNumber = tmpObjectNumber;

                    // The clone's whole structure is resolved with container reset.
                    FormatWindow(pageDict, true, true);

                    PdfCosArray annots = pageDict[PdfNames.Annots] as PdfCosArray;
                    if (annots != null)
                    {
                        // Annots is replaced by a new array holding the same elements, so the
                        // clone's list can be changed without touching the source page's array.
                        PdfCosArray ngAnnots = new PdfCosArray();
                        for (int j = 0; j < annots.Length; j++)
                        {
                            ngAnnots.Add(annots[j]);
                        }

                        pageDict[PdfNames.Annots] = ngAnnots;
                    }
                }

                // Boxes and Rotate that are missing on the page are copied from the nearest
                // ancestor that has them.
                ChangeToolbox(pageDict, PdfNames.MediaBox);
                ChangeToolbox(pageDict, PdfNames.CropBox);
                ChangeToolbox(pageDict, PdfNames.TrimBox);
                ChangeToolbox(pageDict, PdfNames.BleedBox);
                ChangeToolbox(pageDict, PdfNames.ArtBox);
                CloneDeployment(pageDict);

                arr[i] = pageDict;
            }

            // Restores the live table whether or not a copy was used.
            xrefTable = oldCrossReferenceTable;

            return arr;
        }

        /// <summary>
        /// Fills a missing box attribute from the nearest ancestor. Only one of the two walks can
        /// apply: the first runs when Parent is an indirect reference and climbs through table
        /// objects already loaded, without loading any; the second runs when Parent is a dictionary
        /// and climbs by object links, loading an indirect attribute value into its slot, with the
        /// HashSet stopping it at a repeated node.
        /// </summary>
        private void ChangeToolbox(PdfCosDictionary pageDict, PdfCosName pageAttribute)
        {
            if (pageDict[pageAttribute] == null)
            {
                PdfCosArray pageAttributeValue = null;
                if (pageDict[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference parentRef = pageDict[PdfNames.Parent] as PdfCosIndirectReference;
                    while (parentRef != null)
                    {
                        // The first walk stops at a parent missing from the table or not yet
                        // loaded, leaving the attribute unset.
                        PdfXrefEntry xrefParent = xrefTable[parentRef.ObjectNumber];
                        if (xrefParent == null) break;

                        PdfCosDictionary parentObj = xrefParent.ReferencedObject as PdfCosDictionary;
                        if (parentObj == null) break;

                        pageAttributeValue = parentObj[pageAttribute] as PdfCosArray;
                        if (pageAttributeValue != null) break;

                        parentRef = parentObj[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    //if not found in references search through resources
                    HashSet<PdfCosDictionary> nodes = new HashSet<PdfCosDictionary>();

                    PdfCosDictionary parent = pageDict[PdfNames.Parent] as PdfCosDictionary;

                    while (parent != null)
                    {
                        if (nodes.Contains(parent)) break;

                        nodes.Add(parent);

                        pageAttributeValue = parent[pageAttribute] as PdfCosArray;

                        if (pageAttributeValue == null)
                        {
                            PdfCosIndirectReference parentRefOfPage = parent[pageAttribute] as PdfCosIndirectReference;

                            if (parentRefOfPage != null)
                            {
                                PdfXrefEntry xref = xrefTable[parentRefOfPage.ObjectNumber];
                                if (xref == null) break;

                                if (xref.ReferencedObject == null)
                                {
                                    // An indirect value is loaded into its slot only when the slot
                                    // is empty; if the slot then holds no array, nothing is found
                                    // at this level and the walk moves upward.
                                    xref.ReferencedObject = ReduceEmulator(parentRefOfPage, securityHandler) as PdfCosArray;
                                }

                                pageAttributeValue = xref.ReferencedObject as PdfCosArray;
                            }
                        }

                        if (pageAttributeValue != null) break;

                        parent = parent[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (pageAttributeValue != null)
                {
                    // The value object is shared with the ancestor, not copied.
                    pageDict[pageAttribute] = pageAttributeValue;
                }
            }
        }

        /// <summary>
        /// Same two alternative walks as ChangeToolbox, for Rotate, accepting only numbers.
        /// </summary>
        private void CloneDeployment(PdfCosDictionary pageDict)
        {
            if (pageDict[PdfNames.Rotate] == null)
            {
                PdfCosNumber rotateValue = null;
                if (pageDict[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference parentRef = pageDict[PdfNames.Parent] as PdfCosIndirectReference;
                    while (parentRef != null)
                    {
                        PdfXrefEntry xrefParent = xrefTable[parentRef.ObjectNumber];
                        if (xrefParent == null) break;

                        PdfCosDictionary parentObj = xrefParent.ReferencedObject as PdfCosDictionary;
                        if (parentObj == null) break;

                        rotateValue = parentObj[PdfNames.Rotate] as PdfCosNumber;
                        if (rotateValue != null) break;

                        parentRef = parentObj[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    //if not found in references search through resources
                    HashSet<PdfCosDictionary> nodes = new HashSet<PdfCosDictionary>();

                    PdfCosDictionary parent = pageDict[PdfNames.Parent] as PdfCosDictionary;

                    while (parent != null)
                    {
                        if (nodes.Contains(parent)) break;

                        nodes.Add(parent);

                        rotateValue = parent[PdfNames.Rotate] as PdfCosNumber;

                        if (rotateValue == null)
                        {
                            PdfCosIndirectReference parentRefOfPage = parent[PdfNames.Rotate] as PdfCosIndirectReference;

                            if (parentRefOfPage != null)
                            {
                                PdfXrefEntry xref = xrefTable[parentRefOfPage.ObjectNumber];
                                if (xref == null) break;

                                if (xref.ReferencedObject == null)
                                {
                                    xref.ReferencedObject = ReduceEmulator(parentRefOfPage, securityHandler) as PdfCosNumber;
                                }

                                rotateValue = xref.ReferencedObject as PdfCosNumber;
                            }
                        }

                        if (rotateValue != null) break;

                        parent = parent[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (rotateValue != null)
                {
                    pageDict[PdfNames.Rotate] = rotateValue;
                }
            }
        }

        /// <summary>
        /// Combines the page's own resources with those inherited from the nearest ancestor and
        /// stores the result in the page; the ancestor search uses the same two alternative walks
        /// as ChangeToolbox.
        /// </summary>
        private void SaveXmlFile(PdfCosDictionary pageDict)
        {
            PdfCosDictionary resources = null;
            if (pageDict[PdfNames.Parent] != null)
            {
                PdfCosIndirectReference parentRef = pageDict[PdfNames.Parent] as PdfCosIndirectReference;
                while (parentRef != null)
                {
                    PdfXrefEntry xrefParent = xrefTable[parentRef.ObjectNumber];
                    if (xrefParent == null) break;

                    PdfCosDictionary parentObj = xrefParent.ReferencedObject as PdfCosDictionary;
                    if (parentObj == null) break;

                    resources = parentObj[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null) break;

                    parentRef = parentObj[PdfNames.Parent] as PdfCosIndirectReference;
                }

                //if not found in references search through resources
                HashSet<PdfCosDictionary> nodes = new HashSet<PdfCosDictionary>();

                PdfCosDictionary parent = pageDict[PdfNames.Parent] as PdfCosDictionary;

                while (parent != null)
                {
                    if (nodes.Contains(parent)) break;

                    nodes.Add(parent);

                    resources = parent[PdfNames.Resources] as PdfCosDictionary;

                    if (resources == null)
                    {
                        PdfCosIndirectReference parentRefOfPage = parent[PdfNames.Resources] as PdfCosIndirectReference;

                        if (parentRefOfPage != null)
                        {
                            PdfXrefEntry xref = xrefTable[parentRefOfPage.ObjectNumber];
                            if (xref != null)
                            {
                                if (xref.ReferencedObject == null)
                                {
                                    xref.ReferencedObject = ReduceEmulator(parentRefOfPage, securityHandler);
                                }

                                resources = xref.ReferencedObject as PdfCosDictionary;
                            }
                        }
                    }
                    if (resources != null) break;

                    parent = parent[PdfNames.Parent] as PdfCosDictionary;
                }
            }

            // The page's own Resources is resolved through its table slot when it is an indirect
            // reference.
            PdfCosDictionary resourcesFromAttribs = pageDict[PdfNames.Resources] as PdfCosDictionary;

            if (resourcesFromAttribs == null)
            {
                PdfCosIndirectReference parentRefOfPage = pageDict[PdfNames.Resources] as PdfCosIndirectReference;

                if (parentRefOfPage != null)
                {
                    PdfXrefEntry xref = xrefTable[parentRefOfPage.ObjectNumber];
                    if (xref != null)
                    {
                        if (xref.ReferencedObject == null)
                        {
                            xref.ReferencedObject = ReduceEmulator(parentRefOfPage, securityHandler);
                        }

                        resourcesFromAttribs = xref.ReferencedObject as PdfCosDictionary;

                        //calling this to let know dictionary that should not be cloned
                        if (resourcesFromAttribs != null)
                            resourcesFromAttribs[PdfNames.Type] = null;
                    }
                }
            }

            if (resourcesFromAttribs != null)
            {
                // In each dictionary found, every indirect category is resolved in place and any
                // dictionary value is flagged with CloneBookmark.
                EnableMenu(PdfNames.Font, resourcesFromAttribs);
                EnableMenu(PdfNames.XObject, resourcesFromAttribs);
                EnableMenu(PdfNames.ExtGState, resourcesFromAttribs);
                EnableMenu(PdfNames.Shading, resourcesFromAttribs);
                EnableMenu(PdfNames.Pattern, resourcesFromAttribs);
                EnableMenu(PdfNames.Properties, resourcesFromAttribs);
                EnableMenu(PdfNames.ColorSpace, resourcesFromAttribs);
            }


            if (resources != null)
            {
                EnableMenu(PdfNames.Font, resources);
                EnableMenu(PdfNames.XObject, resources);
                EnableMenu(PdfNames.ExtGState, resources);
                EnableMenu(PdfNames.Shading, resources);
                EnableMenu(PdfNames.Pattern, resources);
                EnableMenu(PdfNames.Properties, resources);
                EnableMenu(PdfNames.ColorSpace, resources);
            }

            // Two different dictionaries are merged by DirectorySerializer.RemoveFunction. When
            // one side is missing the inherited value is taken, so a page with only its own
            // resources keeps its original entry unchanged.
            if (resourcesFromAttribs != null && resources != null)
            {
                if (resourcesFromAttribs != resources)
                    resourcesFromAttribs = DirectorySerializer.RemoveFunction(resourcesFromAttribs, resources);
            }
            else
            {
                resourcesFromAttribs = resources;
            }

            if (resourcesFromAttribs != null)
            {
                // A container result is replaced by a plain dictionary built from its
                // RegisterCondition before it is stored in the page.
                if (resourcesFromAttribs.Type == PdfCosObjectType.Cos)
                {
                    resourcesFromAttribs = new PdfCosDictionary(resourcesFromAttribs.RegisterCondition);
                }

                pageDict[PdfNames.Resources] = resourcesFromAttribs;
            }
        }

        /// <summary>
        /// Resolves one resource category when it is an indirect reference, caching the object in
        /// its slot, and replaces the reference with the object. A dictionary value is flagged with
        /// CloneBookmark, which makes FormatWindow push it for traversal whatever its type.
        /// </summary>
        private void EnableMenu(PdfCosName resourceName, PdfCosDictionary resources)
        {
            PdfCosIndirectReference objRef = resources[resourceName] as PdfCosIndirectReference;

            if (objRef != null)
            {
                PdfXrefEntry xref = xrefTable[objRef.ObjectNumber];

                if (xref != null)
                {
                    if (xref.ReferencedObject == null)
                    {
                        xref.ReferencedObject = ReduceEmulator(objRef, securityHandler);
                    }

                    PdfCosDictionary dict = xref.ReferencedObject as PdfCosDictionary;
                    if (dict != null) dict.CloneBookmark = true;

                    resources[resourceName] = xref.ReferencedObject;
                }
            }
        }

        //builds a new page dictionary with the attributes needed to draw the page
        internal PdfCosDictionary ReplaceResource(int pageIndex)
        {
            // Range check against pageCount, as in PublishMenu.
            if (pageIndex < 0 || pageIndex >= pageCount) throw new ArgumentOutOfRangeException(ImageEditor.HideConnection(482752));

            PdfCosDictionary pageObject = NavigateStore(pageIndex);

            //set MediaBox in case is not set
            ChangeToolbox(pageObject, PdfNames.MediaBox);
            ChangeToolbox(pageObject, PdfNames.CropBox);

            // The new dictionary has no Parent and takes only the seven entries listed, as they
            // stand on the page, including any boxes just inherited; Rotate is copied only if the
            // page itself has it.
            PdfCosDictionary pageDictNew = new PdfCosDictionary();
            pageDictNew[PdfNames.MediaBox] = pageObject[PdfNames.MediaBox];
            pageDictNew[PdfNames.CropBox] = pageObject[PdfNames.CropBox];
            pageDictNew[PdfNames.Rotate] = pageObject[PdfNames.Rotate];
            pageDictNew[PdfNames.Contents] = pageObject[PdfNames.Contents];
            pageDictNew[PdfNames.Resources] = pageObject[PdfNames.Resources];
            pageDictNew[PdfNames.Group] = pageObject[PdfNames.Group];
            pageDictNew[PdfNames.Annots] = pageObject[PdfNames.Annots];

            // Top-level references are replaced in the new dictionary only, but nested
            // dictionaries and arrays are shared with the page and resolved in place.
            FormatWindow(pageDictNew, true, true);

            ChangeToolbox(pageDictNew, PdfNames.MediaBox);
            ChangeToolbox(pageDictNew, PdfNames.CropBox);

            //clone annotations
            PdfCosArray annots = pageDictNew[PdfNames.Annots] as PdfCosArray;

            if (annots != null)
            {
                // The copied Annots array holds the same elements, so the returned dictionary's
                // list can change without touching the page's array.
                PdfCosArray ngAnnots = new PdfCosArray();
                for (int i = 0; i < annots.Length; i++)
                {
                    ngAnnots.Add(annots[i]);
                }

                pageDictNew[PdfNames.Annots] = ngAnnots;
            }

            return pageDictNew;
        }

        /// <summary>
        /// The parser that reads through the same reader as this class.
        /// </summary>
        internal StubFactory ClearDisk
        {
            get { return cosParser; }
        }

        internal PdfSecurityHandler SearchBuilder
        {
            get { return securityHandler; }
        }

        /// <summary>
        /// Version text after the header pattern, or null when no header was found.
        /// </summary>
        internal string SearchRegistry
        {
            get { return headerVersion; }
        }

        /// <summary>
        /// Offset read after startxref; 0 until SortSymbol runs.
        /// </summary>
        internal long UnregisterGroup
        {
            get { return startXref; }
        }

        /// <summary>
        /// True when the first cross reference section read was a stream.
        /// </summary>
        internal bool DeleteTemplate
        {
            get { return isXrefStream; }
        }


        internal DirectoryEventArgs UpdateProject
        {
            get { return catalog; }
        }

        internal PdfCosDictionary ChangeXmlFile
        {
            get { return ocProperties; }
        }

        internal PdfCosDictionary RegisterWindow
        {
            get { return acroForm; }
        }

        internal PdfCosDictionaryContainer HideBookmark
        {
            get { return infoDictionary; }
        }

        /// <summary>
        /// The live table array; AllocateResource may swap it for a copy while it runs.
        /// </summary>
        internal PdfXrefEntry[] TestImage
        {
            get { return xrefTable; }
        }

        internal List<PdfCosDictionaryContainer> RebuildDomain
        {
            get { return pageContainers; }
        }

        /// <summary>
        /// Setting this changes the bound used by every page range check.
        /// </summary>
        internal int SplitToolbox
        {
            get { return pageCount; }
            set { pageCount = value; }
        }

        /// <summary>
        /// Number of table slots, one more than the highest object number the table can hold.
        /// </summary>
        internal long JoinSelection
        {
            get { return xrefTable.Length; }
        }

        /// <summary>
        /// Reads the cross reference data and checks that the document can be opened.
        /// </summary>
        /// <param name="password">Password for the document.</param>
        /// <param name="recurse">Whether the security handler and the page tree root are loaded.</param>
        internal bool SortSymbol(string password, bool recurse)
        {
            bool retVal = false;

            // The header position is both the success test and the offset correction, since bytes
            // before the header shift every offset. Example: 20 bytes before the header give
            // xrefStart 20, and a section expected at 500 is retried at 520 if reading at 500
            // fails.
            int xrefStart = FormatDeployment();

            if (xrefStart >= 0)
            {
                startXref = HideStream();

                if (startXref > 0)
                {
                    // Reads the chain of sections; on success every 'n' offset must also lie
                    // inside the file, or the whole result becomes false.
                    if (QuoteDeployment(readBuffer, startXref, xrefStart))
                    {
                        retVal = true;

                        for (int i = 0; i < xrefTable.Length; i++)
                        {
                            if (xrefTable[i] != null)
                            {
                                if (xrefTable[i].Type == 'n')
                                {
                                    if (xrefTable[i].Offset >= 0 && xrefTable[i].Offset < reader.Length) continue;
                                    retVal = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (retVal)
            {
                // With recurse the security handler is built from the trailer and password;
                // otherwise reads go through a ContextTree.
                if (recurse)
                {
                    PrintToolbar(password);
                }
                else
                {
                    securityHandler = new ContextTree();
                }

                PdfCosDictionaryContainer rootObj = null;

                PdfCosIndirectReference rootRef = trailers[0][PdfNames.Root] as PdfCosIndirectReference;

                if (rootRef != null)
                {
                    rootObj = ReduceEmulator(rootRef, securityHandler) as PdfCosDictionaryContainer;
                }

                // Root must resolve to a container and hold Pages as an indirect reference; with
                // recurse, Pages must also resolve to a container.
                retVal = rootObj != null;

                if (retVal)
                {
                    PdfCosIndirectReference pagesRef = rootObj[PdfNames.Pages] as PdfCosIndirectReference;
                    retVal = pagesRef != null;

                    if (retVal && recurse)
                    {
                        retVal = ReduceEmulator(pagesRef, securityHandler) is PdfCosDictionaryContainer;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Ensures the table has at least cnSize slots, keeping existing entries; smaller requests
        /// leave it unchanged. Example: a 10-slot table asked for 25 becomes 25 slots with the
        /// first 10 copied.
        /// </summary>
        private void AddCondition(long cnSize)
        {
            if (xrefTable == null)
            {
                xrefTable = new PdfXrefEntry[cnSize];
            }
            else if (cnSize > xrefTable.Length)
            {
                PdfXrefEntry[] newCnArray = new PdfXrefEntry[cnSize];
                Array.Copy(xrefTable, 0, newCnArray, 0, xrefTable.Length);

                xrefTable = newCnArray;
            }
        }

        /// <summary>
        /// Finds the PDF header and reads the version.
        /// </summary>
        /// <returns>Returns position of the header or -1 if it cannot be found.</returns>
        internal int FormatDeployment()
        {
            // Only the first 1024 bytes are searched, so a header starting later is not found and
            // -1 is returned.
            long oldPosition = reader.Seek(0, SeekOrigin.Begin);
            int bytesToRead = reader.Read(readBuffer, 0, 1024);
            byte[] headerPattern = new byte[] { (byte)'%', (byte)'P', (byte)'D', (byte)'F', (byte)'-' };
            int xrefStart = AssistantLoader.HideConnection(readBuffer, 0, headerPattern);
            // The version is the three bytes after the five-byte pattern, so '%PDF-1.7' gives
            // '1.7'.
            if (xrefStart >= 0) headerVersion = PathList.SaveSolution.ResolveSelection(readBuffer, xrefStart + 5, 3);
            return xrefStart;
        }

        /// <summary>
        /// Finds location of cross reference table
        /// </summary>
        /// <returns>Offset of  a cross reference table.</returns>
        internal long HideStream()
        {
            byte[] findBeginingBuffer = new byte[4096];
            long location = -1;
            // Only the last 4096 bytes are scanned, or the whole file when it is shorter.
            long pos = (reader.Length < findBeginingBuffer.Length) ? 0 : reader.Length - findBeginingBuffer.Length;

            reader.Seek(pos, SeekOrigin.Begin);

            int bytesToRead = reader.Read(findBeginingBuffer, 0, findBeginingBuffer.Length);

            if (bytesToRead > 0)
            {
                byte[] eofPattern = new byte[] { (byte)'s', (byte)'t', (byte)'a', (byte)'r', (byte)'t', (byte)'x', (byte)'r', (byte)'e', (byte)'f' };

                //search backwards: from end to beginning
                for (int i = bytesToRead - eofPattern.Length; i >= 0; i--)
                {
                    // The scan runs backwards, so when the tail holds more than one keyword the
                    // last one is used.
                    if (AssistantLoader.CloseView(findBeginingBuffer, i, eofPattern, 0, eofPattern.Length))
                    {
                        // Skips the nine-character keyword, then whitespace, then takes the run of
                        // ASCII digits 48 to 57. Example: "startxref\n12345\n" yields 12345.
                        i += 9;

                        for (; i < bytesToRead && AssistantLoader.CheckPath(findBeginingBuffer[i]); i++) ; //pass whitespace characters

                        int startOfStartxref = i;

                        for (; i < bytesToRead && (findBeginingBuffer[i] >= 48 && findBeginingBuffer[i] <= 57); i++) ;

                        location = (long)SelectionConverter.ExtractOutline(findBeginingBuffer, startOfStartxref, i - startOfStartxref);

                        break;
                    }
                }
            }

            return location;
        }

        /// <summary>
        /// Reads a cross reference section and the sections it points to.
        /// </summary>
        /// <param name="buffer">Work buffer.</param>
        /// <param name="xrefOffset">Offset of cross reference table.</param>
        /// <param name="diff">Offset correction for shifted files.</param>
        /// <returns>Success status.</returns>
        internal bool QuoteDeployment(byte[] buffer, long xrefOffset, int diff)
        {
            // HashSet.Add returns false for an offset seen before, which ends cycles in the back
            // pointers.
            if (!visitedXrefOffsets.Add(xrefOffset)) return false;

            if (RegisterCondition(buffer, xrefOffset, diff))
            {
                // The trailer RegisterCondition just added is the last in the list. The offsets
                // under HideConnection(483298) and HideConnection(483315) are followed only when
                // positive, and any failure further down the chain fails the whole read.
                PdfCosDictionary trailerDict = trailers[trailers.Count - 1];

                long prev = (long)trailerDict.FormatAddin(ImageEditor.HideConnection(483298), -1);
                if ((long)prev > 0)
                {
                    // Older sections are read after this one and only fill empty slots, so entries
                    // from the newest section take precedence and trailers[0] stays the newest
                    // trailer.
                    if (!QuoteDeployment(buffer, prev, diff)) return false;
                }

                long xRefStm = (long)trailerDict.FormatAddin(ImageEditor.HideConnection(483315), -1);
                if ((long)xRefStm > 0)
                {
                    // The second offset is rejected when it points back at this section or past
                    // the end of the file.
                    if (xRefStm == xrefOffset || xRefStm >= reader.Length) return false;
                    if (!QuoteDeployment(buffer, xRefStm, diff)) return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads a cross reference table or stream at the given location.
        /// </summary>
        internal bool RegisterCondition(byte[] buffer, long location, int diff)
        {
            bool retVal = false;
            int maxIterations = 0;

            //at most two attempts: at the given location and at the location corrected by diff
            for (int tableCount = 0; tableCount < 2; tableCount++)
            {
                // Seeks to the candidate offset, skips whitespace and steps back one byte so the
                // parser starts on the first significant character.
                long oldPos = reader.Seek(location, SeekOrigin.Begin);
                int read = reader.ReadByte();

                while (AssistantLoader.CheckPath(read)) read = reader.ReadByte(); //skip possible whitespace characters

                long peekPos = reader.Seek(-1, SeekOrigin.Current);

                // 'x' starts a classic table; a digit starts an indirect object, which is read as
                // a cross reference stream.
                if (read == 'x') //start of pattern "xref"
                {
                    if (!xrefTypeKnown)
                    {
                        xrefTypeKnown = true;
                        isXrefStream = false; //if we have classic xref table we have to continue reading xref sections
                    }

                    // maxIterations is 0 on the first attempt and diff on the second, and is
                    // passed on as the offset correction for the entries read.
                    retVal = ToggleMenu(buffer, maxIterations);
                }
                else if (read >= '0' && read <= '9')
                {
                    if (!xrefTypeKnown)
                    {
                        xrefTypeKnown = true;
                        isXrefStream = true; //if we have xref stream we do not need to continue reading xref sections
                    }

                    retVal = SearchAssistant(buffer, maxIterations);
                }

                if (retVal) break;

                // With no correction there is no second attempt; otherwise the next try uses
                // location + diff.
                if (diff == 0) break;

                location += diff; //needed in case of corrupted files
                maxIterations = diff;
            }

            return retVal;
        }

        /// <summary>
        /// Reads a classic cross reference table and its trailer.
        /// </summary>
        /// <param name="buffer">Work buffer.</param>
        /// <param name="diff">Offset correction for shifted files.</param>
        /// <returns>Success status.</returns>
        private bool ToggleMenu(byte[] buffer, int diff)
        {
            AssemblyEditor token;

            // The first token must come back as AssemblyEditor.userDataID; anything else fails the
            // table.
            int read = cosParser.GeneratePane.TestProcess(buffer, out token); //start of xref;

            //we need to do this until we got /Root
            //we need to be very carefull here since PDF might be corrupted
            if (token != AssemblyEditor.userDataID) return false;
            //parse xref sections
            while (true)
            {
                cosParser.GeneratePane.GeneratePane(); //pass eol characters

                int peek = reader.Peek();

                // Subsections continue while the next byte is a digit; anything else ends the
                // entry list.
                if (peek < '0' || peek > '9') break;

                read = cosParser.GeneratePane.TestProcess(buffer, out token);
                // Each header value must come back with the default token kind and is then parsed
                // by ExtractOutline; any other kind aborts with false.
                if (token != default(AssemblyEditor)) return false;
                int objId = (int)SelectionConverter.ExtractOutline(buffer, 0, read);

                read = cosParser.GeneratePane.TestProcess(buffer, out token);
                if (token != default(AssemblyEditor)) return false;
                int count = (int)SelectionConverter.ExtractOutline(buffer, 0, read);

                //every object number has an entry somewhere in the file, so a section cannot reach beyond the file length
                if (objId < 0 || count < 0 || (long)objId + count > reader.Length) return false;

                // Grows the table to cover the whole subsection before its entries are stored.
                AddCondition(objId + count);

                for (int i = objId; i < objId + count; i++)
                {
                    read = cosParser.GeneratePane.TestProcess(buffer, out token);
                    if (token != default(AssemblyEditor)) return false;
                    long offset = (long)SelectionConverter.ExtractOutline(buffer, 0, read);

                    read = cosParser.GeneratePane.TestProcess(buffer, out token);
                    if (token != default(AssemblyEditor)) return false;
                    int gen = (int)SelectionConverter.ExtractOutline(buffer, 0, read);

                    read = cosParser.GeneratePane.TestProcess(buffer, out token);
                    // The status is the first byte of the third token, taken without checking the
                    // token kind. When a subsection starting at 1 opens with offset 0, generation
                    // 65535 and status f, that entry goes to slot 0 and numbering restarts, so the
                    // following entries land at 1, 2 and so on and one entry more than the count
                    // is read.
                    char status = (char)buffer[0];

                    //index 0 should be with information:  f,65535
                    if (offset == 0 && gen == 65535 && status == 'f' && i == 1)
                        i = 0;
                    //when xref section is defined more times
                    if (xrefTable[i] == null)
                        xrefTable[i] = new PdfXrefEntry(offset + diff, gen, status);
                }
            }

            // Fails when no subsection created any slot.
            if (xrefTable == null || xrefTable.Length == 0) return false;

            // After the entries come the trailer token (AssemblyEditor.@lock) and the dictionary
            // opener (AssemblyEditor.urlHandle); cosParser.ExtractOutline then yields the trailer
            // dictionary.
            read = cosParser.GeneratePane.TestProcess(buffer, out token); //trailer
            if (token != AssemblyEditor.@lock) return false;
            //this is needed because of setting properties for secucurity handler
            read = this.cosParser.GeneratePane.TestProcess(buffer, out token); //<<
            if (token != AssemblyEditor.urlHandle) return false;

            PdfCosDictionary trailerDict = this.cosParser.ExtractOutline(buffer, 0, 0) as PdfCosDictionary;

            if (trailerDict == null) return false;

            // The trailer is converted by ProcessMenuItem and added as a PdfCosStream;
            // QuoteDeployment reads it back as the last element of trailers.
            PdfCosStream newTrailerDict = trailerDict.ProcessMenuItem() as PdfCosStream;

            trailers.Add(newTrailerDict);

            return true;
        }

        /// <summary>
        /// Reads a cross reference stream.
        /// </summary>
        /// <param name="buffer">Work buffer.</param>
        /// <param name="diff">Offset correction for shifted files.</param>
        /// <returns>Success status.</returns>
        internal bool SearchAssistant(byte[] buffer, int diff)
        {
            bool retVal = false;

            // Parses the whole object at the current position lazily; anything other than a stream
            // fails.
            PdfCosStream xrefStreamObj = cosParser.TestProcess(buffer, true, "") as PdfCosStream;

            if (xrefStreamObj != null)
            {
                // The stream is added to trailers before the checks below, so it stays in the list
                // even when they fail.
                trailers.Add(xrefStreamObj);

                // The value under HideConnection(25056) must lie between 0 and the file length,
                // and the stream's own number (HideStream) must be below the file length.
                int sizeValue = xrefStreamObj.CleanActivator(ImageEditor.HideConnection(25056), 0);

                if (sizeValue < 0 || sizeValue > reader.Length) return false;
                if (xrefStreamObj.HideStream < 0 || xrefStreamObj.HideStream >= reader.Length) return false;

                AddCondition(sizeValue);

                //adjust array size if /Size is incorrect
                if (xrefStreamObj.HideStream >= xrefTable.Length)
                {
                    // Widens the table to hold the stream's own number when the size value is too
                    // small for it.
                    AddCondition(xrefStreamObj.HideStream + 1);
                }

                retVal = ExitStream(xrefStreamObj, sizeValue, diff);
            }

            return retVal;
        }

        internal bool ExitStream(PdfCosStream xrefStreamObj, int sizeValue, int diff)
        {
            bool retVal = false;

            // The array under HideConnection(13692) gives the byte widths of the three fields of
            // each entry; RebuildDomain reads its integers by index.
            PdfCosArray W = xrefStreamObj[ImageEditor.HideConnection(13692)] as PdfCosArray;

            if (W != null)
            {
                int w1 = W.RebuildDomain(0);
                int w2 = W.RebuildDomain(1);
                int w3 = W.RebuildDomain(2);

                PdfBlockStream internalXRefStreamObj = xrefStreamObj.DecodedStream as PdfBlockStream;

                //Index select objects according to table
                PdfCosArray I = xrefStreamObj[ImageEditor.HideConnection(483326)] as PdfCosArray;

                // Without the array under HideConnection(483326), one run covers objects 0 to
                // sizeValue - 1. With it, the array is read in (first, count) pairs, each
                // consuming the next entries of the decoded data in order, and only the last
                // pair's result is returned.
                if (I == null)
                {
                    retVal = ConnectAspect(internalXRefStreamObj, 0, sizeValue, w1, w2, w3, diff);
                }
                else
                {
                    for (int i = 0; i < I.Length; i += 2)
                    {
                        int firstobjId = I.RebuildDomain(i);
                        int count = I.RebuildDomain(i + 1);

                        retVal = ConnectAspect(internalXRefStreamObj, firstobjId, count, w1, w2, w3, diff);
                    }
                }
            }

            return retVal;
        }

        internal bool ConnectAspect(PdfBlockStream internalXRefStreamObj, int first, int count, int w1, int w2, int w3, int diff)
        {
            // Rejects negative values and runs whose end exceeds the file length, matching the
            // check in ToggleMenu.
            if (first < 0 || count < 0 || (long)first + count > reader.Length) return false;

            AddCondition(first + count);

            for (int i = first; i < first + count; i++)
            {
                // Fields are big-endian, each byte shifted in from the right. Example: widths 1,
                // 2, 1 and bytes 01 00 1F 00 give type 1, offset 31, generation 0.
                int f1 = 0, f2 = 0, f3 = 0;
                for (int j = 0; j < w1; j++)
                {
                    f1 = (f1 << 8) + internalXRefStreamObj.ReadByte();
                }
                for (int j = 0; j < w2; j++)
                {
                    f2 = (f2 << 8) + internalXRefStreamObj.ReadByte();
                }
                for (int j = 0; j < w3; j++)
                {
                    f3 = (f3 << 8) + internalXRefStreamObj.ReadByte();
                }

                // All bytes of the entry are consumed before this check, so an entry already
                // filled by a newer section is skipped without losing alignment.
                if (xrefTable[i] == null)
                {
                    // A zero first width makes every entry default to type 1.
                    int type = w1 == 0 ? 1 : f1;

                    char entryType;

                    // Type 2 becomes 'o', 1 becomes 'n' and 0 becomes 'f'; any other value yields
                    // '\0', which has no case in ReduceEmulator or BatchBuildAction.
                    switch (type)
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

                    // For type 2 the second field is the object stream number and the third its
                    // index in that stream; they land in Offset and generation, and only 'n'
                    // offsets get the diff correction.
                    long entryOffset = (w2 != 0) ? f2 : 0;

                    if (entryType == 'n') entryOffset += diff;

                    int gen = w3 != 0 ? f3 : 0;

                    xrefTable[i] = new PdfXrefEntry(entryOffset, gen, entryType);
                }
            }

            return true;
        }

        /// <summary>
        /// Resolves an indirect reference.
        /// </summary>
        /// <param name="reference">Reference to convert to object.</param>
        /// <param name="securityHandler">Security handler used for decryption.</param>
        /// <param name="lazy">Whether streams are loaded lazily.</param>
        /// <param name="docType">Type hint passed to the object parser.</param>
        /// <returns>Object resolved from reference if object exists, PdfCosNull otherwise.</returns>
        internal PdfCosObject ReduceEmulator(PdfCosIndirectReference reference, PdfSecurityHandler securityHandler, bool lazy = true, string docType = "")
        {
            PdfCosObject obj = null;

            Dictionary<int, PdfCosStream> streamObjectsDict = new Dictionary<int, PdfCosStream>();

            long objNum = reference.ObjectNumber;

            // Object number 0, negative numbers, numbers beyond the table and empty slots all
            // return null.
            if (objNum > 0)
            {
                if (objNum < xrefTable.Length)
                {
                    PdfXrefEntry xref = xrefTable[objNum];

                    if (xref != null)
                    {
                        obj = xref.ReferencedObject;

                        PdfCosStream streamObj = obj as PdfCosStream;

                        // A cached object is reused unless it is a stream whose ToggleCondition is
                        // set while lazy is requested, in which case it is parsed again.
                        bool streamNotDecoded = streamObj != null && streamObj.ToggleCondition;

                        if (obj == null || (streamNotDecoded && lazy))
                        {
                            char c = xref.Type;
                            switch (c)
                            {

                                //uncompressed
                                case 'n':
                                    // Parses at the entry's offset with the caller's lazy flag and
                                    // docType, and records that offset on containers as
                                    // FileOffset.
                                    long oldPos = reader.Seek(xref.Offset, SeekOrigin.Begin);

                                    obj = cosParser.TestProcess(readBuffer, lazy, docType);

                                    PdfCosDictionaryContainer dictForXref = obj as PdfCosDictionaryContainer;
                                    if (dictForXref != null)
                                        dictForXref.FileOffset = xref.Offset;

                                    PdfCosStream tempStreamObj = obj as PdfCosStream;
                                    // A lazily parsed stream with a data start but no data is
                                    // queued; LoadImage reads its data once this call's parsing is
                                    // finished.
                                    if (tempStreamObj != null && tempStreamObj.ExitDatabase > 0 && tempStreamObj.InternalStream == null && lazy)
                                    {
                                        streamObjectsDict[(int)objNum] = tempStreamObj;
                                    }

                                    break;

                                //in stream
                                case 'o':
                                    //retrieve stream first 
                                    PdfCosIndirectReference indRefStm = new PdfCosIndirectReference((int)xref.Offset, 0);

                                    // Resolves the containing object stream first, through this
                                    // same method, lets FreeNode fill the slots of its members and
                                    // then reads this number's slot.
                                    PdfCosStream objStream = ReduceEmulator(indRefStm, securityHandler, true, "") as PdfCosStream;

                                    if (objStream != null)
                                    {
                                        FreeNode(objStream, (int)objNum);

                                        obj = xrefTable[objNum].ReferencedObject;

                                        PdfCosDictionary compressedDict = obj as PdfCosDictionary;
                                        if (compressedDict != null)
                                        {
                                            // A plain dictionary from an object stream is wrapped
                                            // in a container stamped with its object number and
                                            // cached, so it behaves like a parsed indirect object.
                                            PdfCosDictionaryContainer dictionaryContainer = new PdfCosDictionaryContainer(compressedDict);
                                            dictionaryContainer.HideStream = objNum;
                                            dictionaryContainer.OriginalObjectNumber = objNum;

                                            xrefTable[objNum].ReferencedObject = dictionaryContainer;

                                            obj = dictionaryContainer;
                                        }
                                    }

                                    break;

                                //free
                                case 'f':
                                    obj = PdfCosNull.DeleteDialog;
                                    break;
                            }

                            // The result, which may be null, is cached in the slot; for 'o' this
                            // repeats the value just read from it.
                            xref.ReferencedObject = obj;
                        }
                    }
                }
            }

            //load streams - length references were causing deadlocks
            if (streamObjectsDict.Count > 0) LoadImage(streamObjectsDict);

            return obj;
        }

        /// <summary>
        /// Unpacks an object stream: reads the count under HideConnection(15867) and the data start
        /// under HideConnection(483339), then that many pairs of object number and relative offset
        /// from the decoded data. Example: count 2, start 12 and pairs 5 0 and 6 30 parse object 5
        /// at position 12 and object 6 at 42.
        /// </summary>
        private void FreeNode(PdfCosStream objStream, int number)
        {
            int n = objStream.CleanActivator(ImageEditor.HideConnection(15867), 0);
            int first = objStream.CleanActivator(ImageEditor.HideConnection(483339), 0);

            int[] ns = new int[n];
            int[] offs = new int[n];

            PdfBlockStream internalXRefStreamObj = objStream.DecodedStream as PdfBlockStream;

            // A second StubFactory over the decoded data parses these objects independently of the
            // file reader; readBuffer is reused as its token buffer.
            StubFactory ch = new StubFactory(internalXRefStreamObj);

            AssemblyEditor token = AssemblyEditor.activeColor;

            for (int i = 0; i < n; i++)
            {
                int read = ch.GeneratePane.TestProcess(readBuffer, out token);
                // A pair value whose token is not of the default kind stays 0, and object number 0
                // is skipped below.
                if (token == default(AssemblyEditor))
                    ns[i] = (int)SelectionConverter.ExtractOutline(readBuffer, 0, read);

                read = ch.GeneratePane.TestProcess(readBuffer, out token);
                if (token == default(AssemblyEditor))
                    offs[i] = (int)SelectionConverter.ExtractOutline(readBuffer, 0, read);
            }

            for (int i = 0; i < n; i++)
            {
                // Numbers outside 1 to table length - 1 are skipped.
                if (ns[i] >= 1 && ns[i] < xrefTable.Length)
                {
                    internalXRefStreamObj.Seek(first + offs[i], SeekOrigin.Begin);

                    PdfCosObject o = ch.DisconnectControl(readBuffer, ns[i]);
                    if (xrefTable[ns[i]] != null)
                    {
                        // An object is stored only when its entry still names this stream, so an
                        // entry superseded by an 'n' entry or another stream keeps its own source.
                        if (xrefTable[ns[i]].Type == 'o' && xrefTable[ns[i]].Offset == objStream.HideStream)
                            xrefTable[ns[i]].ReferencedObject = o;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the indirect references of all loaded objects.
        /// </summary>
        internal void FormatAddin()
        {
            // Resolves references one level deep in every cached dictionary, container and array,
            // then in page containers whose OriginalObjectNumber is 0.
            for (int i = 0; i < xrefTable.Length; i++)
            {
                if (xrefTable[i] != null)
                {
                    if (xrefTable[i].ReferencedObject != null)
                    {
                        PdfCosObjectType type = xrefTable[i].ReferencedObject.Type;
                        switch (type)
                        {
                            case PdfCosObjectType.Dictionary:
                            case PdfCosObjectType.Cos:
                                CleanActivator(xrefTable[i].ReferencedObject as PdfCosDictionary);
                                break;
                            case PdfCosObjectType.Array:
                                UnregisterBuilder(xrefTable[i].ReferencedObject as PdfCosArray);
                                break;
                        }
                    }
                }
            }

            for (int i = 0; i < pageContainers.Count; i++)
            {
                if (pageContainers[i].OriginalObjectNumber == 0)
                    CleanActivator(pageContainers[i]);
            }
        }

        /// <summary>
        /// Resolves the indirect references of a dictionary.
        /// </summary>
        /// <param name="dict">Dictionary to resolve.</param>
        internal void CleanActivator(PdfCosDictionary dict)
        {
            // Replaces each indirect value with the resolved object, or with the shared null
            // object when it does not resolve, and recurses into direct nested dictionaries and
            // arrays; resolved objects and nested values of type Cos are not descended into.
            foreach (string key in dict.Keys)
            {
                PdfCosObjectType type = dict[key].Type;

                switch (type)
                {
                    case PdfCosObjectType.IndirectReference:

                        PdfCosObject obj = ReduceEmulator(dict[key] as PdfCosIndirectReference, securityHandler);

                        if (obj == null)
                            obj = PdfCosNull.DeleteDialog;

                        dict[key] = obj;

                        break;

                    case PdfCosObjectType.Dictionary:

                        CleanActivator(dict[key] as PdfCosDictionary);

                        break;

                    case PdfCosObjectType.Array:

                        UnregisterBuilder(dict[key] as PdfCosArray);

                        break;
                }
            }
        }

        /// <summary>
        /// Does for array elements what CleanActivator does for dictionary values.
        /// </summary>
        private void UnregisterBuilder(PdfCosArray array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                PdfCosObjectType type = array[i].Type;

                switch (type)
                {
                    case PdfCosObjectType.IndirectReference:

                        PdfCosObject obj = ReduceEmulator(array[i] as PdfCosIndirectReference, securityHandler);

                        if (obj == null)
                            obj = PdfCosNull.DeleteDialog;

                        array[i] = obj;

                        break;

                    case PdfCosObjectType.Dictionary:

                        CleanActivator(array[i] as PdfCosDictionary);

                        break;

                    case PdfCosObjectType.Array:

                        UnregisterBuilder(array[i] as PdfCosArray);

                        break;

                }
            }
        }

        internal int ReduceControl(long firstPageObject)
        {
            // Returns the page index of an object number, or -1 when it is not a page leaf
            // recorded by OrderConnection or ChangeAddin.
            return pageObjectNumbers.IndexOf(firstPageObject);
        }

        /// <summary>
        /// Finds a page object in the page tree.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <returns>Page object.</returns>
        internal PdfCosDictionary NavigateStore(int pageIndex)
        {
            if (pageIndex < 0 || pageIndex >= pageCount) throw new ArgumentOutOfRangeException(ImageEditor.HideConnection(482752));

            // Walks from the catalog's Pages object, which must already be a dictionary, counting
            // leaves from 0.
            PdfCosDictionary pagesNode = catalog[PdfNames.Pages] as PdfCosDictionary;

            int pageCounter = 0;

            return NavigateStore(pagesNode, pageIndex, ref pageCounter);
        }

        /// <summary>
        /// Depth-first search that skips whole subtrees by their count. A node is a leaf when its
        /// value under HideConnection(24746) equals HideConnection(483352) or it has no Kids, and a
        /// leaf whose position equals the counter is returned. Otherwise the count under
        /// HideConnection(653), default 1, decides: if index lies in [pageCounter, pageCounter +
        /// count) the kids are searched, else pageCounter advances by count. Example: index 7 under
        /// kids A with count 5 and B with count 4: A moves the counter to 5, B covers 5 to 8, and
        /// its third leaf is returned.
        /// </summary>
        private PdfCosDictionary NavigateStore(PdfCosDictionary pagesNode, int index, ref int pageCounter)
        {
            if ((pagesNode.ReduceControl(ImageEditor.HideConnection(24746), "") == ImageEditor.HideConnection(483352)) || pagesNode[PdfNames.Kids] == null)
            {
                if (index == pageCounter)
                {
                    return pagesNode;
                }
            }

            int count = pagesNode.CleanActivator(ImageEditor.HideConnection(653), 1);
            if (index >= pageCounter && ((index) < (pageCounter + count)))
            {
                PdfCosArray kids = pagesNode[PdfNames.Kids] as PdfCosArray;
                if (kids == null)
                {
                    PdfCosIndirectReference kidsRef = pagesNode[PdfNames.Kids] as PdfCosIndirectReference;

                    if (kidsRef != null)
                        kids = ReduceEmulator(kidsRef, securityHandler) as PdfCosArray;
                }

                if (kids == null)
                {
                    // Returns null when Kids is missing or does not resolve to an array, and,
                    // after the loop, when no kid holds the index.
                    return null;
                }

                PdfCosDictionary pageNode = null;

                for (int i = 0; i < kids.Length; i++)
                {
                    pageNode = kids[i] as PdfCosDictionary;

                    if (pageNode == null)
                    {
                        PdfCosIndirectReference indRef = kids[i] as PdfCosIndirectReference;
                        if (indRef != null)
                            pageNode = ReduceEmulator(indRef, securityHandler) as PdfCosDictionary;
                    }

                    pageNode = NavigateStore(pageNode, index, ref pageCounter);
                    if (pageNode != null)
                        return pageNode;
                }
            }
            else
            {
                pageCounter = pageCounter + count;
            }

            return null;
        }


        /// <summary>
        /// Walks every dictionary and array reachable from obj with an explicit stack, replacing
        /// indirect references by resolved objects in place. recurse only decides whether
        /// containers met on the way get HideStream reset to 0 and RegisterWindow set; lazy is
        /// passed to ReduceEmulator.
        /// </summary>
        internal void FormatWindow(PdfCosObject obj, bool recurse, bool lazy)
        {
            Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
            stack.Push(obj);

            bool doIndirect = false;

            while (stack.Count > 0)
            {
                PdfCosObject o = stack.Pop();

                switch (o.Type)
                {
                    case PdfCosObjectType.Dictionary:
                    case PdfCosObjectType.Cos:

                        if ((o.Type == PdfCosObjectType.Cos) && recurse)
                        {
                            (o as PdfCosDictionaryContainer).HideStream = 0;
                            (o as PdfCosDictionaryContainer).RegisterWindow = true;
                        }

                        PdfCosDictionary dict = o as PdfCosDictionary;
                        string[] keys = dict.Keys;

                        for (int i = 0; i < keys.Length; i++)
                        {
                            o = dict[keys[i]];

                            PdfCosObjectType oType = o.Type;
                            // A value flagged with CloneBookmark is pushed whatever its type;
                            // EnableMenu sets that flag on resource dictionaries.
                            doIndirect = o.CloneBookmark;

                            if (oType == PdfCosObjectType.IndirectReference)
                            {
                                o = ReduceEmulator(o as PdfCosIndirectReference, securityHandler, lazy, "");

                                if (o != null)
                                {
                                    PdfCosObject temp = dict[keys[i]];
                                    oType = o.Type;
                                    dict[keys[i]] = o;
                                    // A resolved container is walked as a dictionary, except when
                                    // its value under HideConnection(24746) equals
                                    // HideConnection(483352) or HideConnection(483363): then the
                                    // reference is put back and the object is walked only if
                                    // flagged.
                                    if (o.Type == PdfCosObjectType.Cos)
                                    {
                                        o = o as PdfCosDictionaryContainer;
                                        oType = PdfCosObjectType.Dictionary;
                                        string t = (o as PdfCosDictionary).ReduceControl(ImageEditor.HideConnection(24746), "");
                                        if (t == ImageEditor.HideConnection(483352) || t == ImageEditor.HideConnection(483363))
                                        {
                                            oType = PdfCosObjectType.IndirectReference;
                                            dict[keys[i]] = temp;
                                        }
                                    }
                                    doIndirect = o.CloneBookmark;
                                }
                            }

                            if (((oType == PdfCosObjectType.Array)
                                || (oType == PdfCosObjectType.Dictionary)) || doIndirect)
                            {
                                stack.Push(o);
                            }
                        }

                        dict.RegisterWindow = false;

                        break;

                    case PdfCosObjectType.Array:

                        PdfCosArray a = o as PdfCosArray;

                        for (int i = 0; i < a.Length; i++)
                        {
                            o = a[i];

                            PdfCosObjectType oType = o.Type;

                            if (oType == PdfCosObjectType.IndirectReference)
                            {
                                o = ReduceEmulator(o as PdfCosIndirectReference, securityHandler, lazy, "");

                                if (o != null)
                                {
                                    if (o.Type == PdfCosObjectType.Cos)
                                    {
                                        // In arrays only the first of those two values keeps the
                                        // reference in place; any other resolved container
                                        // replaces it and is walked.
                                        string t = (o as PdfCosDictionary).ReduceControl(ImageEditor.HideConnection(24746), "");
                                        if (t != ImageEditor.HideConnection(483352))
                                        {
                                            a[i] = o;

                                            oType = PdfCosObjectType.Dictionary;
                                        }
                                    }
                                    else
                                    {
                                        oType = o.Type;

                                        a[i] = o;
                                    }
                                }
                            }

                            if (((oType == PdfCosObjectType.Array)
                                || (oType == PdfCosObjectType.Dictionary)))
                            {
                                // An array that contains itself is not pushed again.
                                if ((object)o != (object)a)
                                {
                                    stack.Push(o);
                                }
                            }
                        }

                        a.RegisterWindow = false;

                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the cross reference table by scanning the whole file.
        /// </summary>
        /// <param name="position">Position where scanning starts.</param>
        /// <returns>Success status.</returns>
        internal bool SplitConnection(long position)
        {
            // Rebuilds the table and trailers by tokenizing the file from position. A header found
            // in the first 1024 bytes from there is skipped together with its eight characters, as
            // in '%PDF-1.7'.
            reader.Position = position;

            long prevPos = reader.Position;

            int mayBeHeaderPos = reader.Read(readBuffer, 0, 1024);

            reader.Position = prevPos;

            byte[] headerPattern = new byte[] { (byte)'%', (byte)'P', (byte)'D', (byte)'F', (byte)'-' };

            int start = AssistantLoader.HideConnection(readBuffer, 0, headerPattern);
            if (start >= 0)
            {
                reader.Position = prevPos + start + 8;
            }

            PdfCosObject enc = null;
            PdfCosObject id = null;
            PdfCosObject root = null;
            PdfCosObject info = null;
            PdfCosObject prev = null;

            long start1 = 0;
            long number = 0;
            long offset = 0;
            long objectstm = 0;
            long xrefphp = 0;
            long xrefPosCurrent = 0;

            // buff keeps (object number, generation, start offset) triples; offset tracks the
            // largest object number seen.
            List<long[]> buff = new List<long[]>();
            int read = 0;

            AssemblyEditor token;

            do
            {
                start1 = reader.Position;

                read = cosParser.GeneratePane.TestProcess(readBuffer, out token);
                
                //direct objects are supported since they are possible in corrupted files
                if (token == default(AssemblyEditor))
                {
                    // Every number token shifts a short history: xrefphp takes the start of the
                    // previous number, number the previous number, objectstm the new one. Example:
                    // '12 0' at offsets 500 and 503 leaves number 12, objectstm 0 and xrefphp 500
                    // when the next token arrives.
                    xrefphp = xrefPosCurrent;
                    number = objectstm;
                    xrefPosCurrent = start1;
                    objectstm = (int)SelectionConverter.ExtractOutline(readBuffer, 0, read);
                }

                //found object
                if (token == AssemblyEditor.parentReason)
                {
                    // An object header records the triple; ProcessMenuItem then reads the object
                    // body so the scan continues after it, stream data included.
                    long[] elements = new long[] { number, objectstm, xrefphp };
                    buff.Add(elements);

                    //find max number of objects
                    if (number > offset)
                        offset = number;

                    PdfCosDictionary currDict = ProcessMenuItem(ref enc, ref id);
                    if (currDict != null)
                    {
                        // An object of this type also acts as a trailer: its values update the
                        // running enc, id, root, info and prev, and a new trailer stream carrying
                        // its data, with Size one above the largest number seen so far, is
                        // inserted at index 0.
                        if (currDict.GetKeyValueAsString(PdfNames.Type, "") == ImageEditor.HideConnection(483376)) // Xref Stream
                        {
                            if (currDict[PdfNames.Encrypt] != null)
                                enc = currDict[PdfNames.Encrypt];

                            if (currDict[PdfNames.ID] != null)
                                id = currDict[PdfNames.ID];

                            if (currDict[PdfNames.Root] != null)
                                root = currDict[PdfNames.Root];

                            if (currDict[PdfNames.Info] != null)
                                info = currDict[PdfNames.Info];

                            if (currDict[PdfNames.Prev] != null)
                                prev = currDict[PdfNames.Prev];

                            PdfCosStream trailerObj = new PdfCosStream(currDict.RegisterCondition);

                            trailerObj[PdfNames.Size] = new PdfCosNumber((double)(offset + 1));

                            PdfCosStream pdfTrailerStream = currDict as PdfCosStream;
                            if (pdfTrailerStream != null)
                            {
                                trailerObj.InternalStream = pdfTrailerStream.InternalStream;
                            }

                            trailerObj[PdfNames.Root] = root;
                            trailerObj[PdfNames.Encrypt] = enc;
                            trailerObj[PdfNames.Info] = info;
                            trailerObj[PdfNames.Prev] = prev;
                            trailerObj[PdfNames.ID] = id;

                            trailers.Insert(0, trailerObj);
                        }
                    }
                }

                //found new line of trailer dictionary
                if (token == AssemblyEditor.urlHandle)
                {
                    // A dictionary met outside an object is treated as a trailer dictionary; its
                    // values update the running ones, which later trailers inherit when they lack
                    // a key.
                    PdfCosDictionary currDict = cosParser.ExtractOutline(readBuffer, 0, 0) as PdfCosDictionary;

                    if (currDict[PdfNames.Encrypt] != null)
                        enc = currDict[PdfNames.Encrypt];

                    if (currDict[PdfNames.ID] != null)
                        id = currDict[PdfNames.ID];

                    if (currDict[PdfNames.Root] != null)
                        root = currDict[PdfNames.Root];

                    if (currDict[PdfNames.Info] != null)
                        info = currDict[PdfNames.Info];

                    if (currDict[PdfNames.Prev] != null)
                        prev = currDict[PdfNames.Prev];


                    //newly creted trailer dictionary
                    PdfCosDictionary trailerObj = new PdfCosDictionary();

                    //copy object values of trailer dictionary found to a new dictionary
                    trailerObj[PdfNames.Size] = new PdfCosNumber((double)(offset + 1));
                    trailerObj[PdfNames.Root] = root;
                    trailerObj[PdfNames.Encrypt] = enc;
                    trailerObj[PdfNames.Info] = info;
                    trailerObj[PdfNames.Prev] = prev;
                    trailerObj[PdfNames.ID] = id;

                    // Inserting at 0 keeps the last trailer found in the file at trailers[0].
                    trailers.Insert(0, trailerObj);
                }

                if (token == AssemblyEditor.fontMap)
                {
                    int isPDF = reader.ReadByte();
                }

                //we iterate through all objects until we find either xref table or trailer
                //it is possible to have both xref table and trailer in order to keep consistent order of trailers
                //this is generaly not recomended

            } while (token != AssemblyEditor.pathMap);

            // The table is sized for the largest number; a number defined more than once keeps its
            // last occurrence, since later triples overwrite earlier ones, and offsets are used as
            // scanned without correction.
            AddCondition(offset + 1);

            for (int i = 0; i < buff.Count; i++)
            {
                long[] elements = buff[i];

                number = elements[0];
                objectstm = elements[1];
                xrefphp = elements[2];

                xrefTable[number] = new PdfXrefEntry(xrefphp, (int)objectstm, 'n');
            }

            //resolve all object
            for (int i = 0; i < trailers.Count; i++)
            {
                // Entries from trailer streams fill only slots left empty by the scan, because
                // ConnectAspect never overwrites a filled slot.
                PdfCosStream streamDict = trailers[i] as PdfCosStream;
                if (streamDict != null)
                {
                    int size = streamDict.CleanActivator(ImageEditor.HideConnection(25056), 0);

                    bool success = ExitStream(streamDict, size, 0);
                }
            }

            // Slot 0 is reset to a free entry regardless of what the scan found.
            xrefTable[0] = new PdfXrefEntry(0, 65536, 'f');

            return true;
        }

        /// <summary>
        /// Reads the body of an object whose header was just consumed and leaves the reader after
        /// it. Returns the object's dictionary, or null when the body does not start with one; for
        /// a dictionary of the type named by HideConnection(483376) it also captures the Encrypt
        /// and ID values and returns a copy holding the stream data.
        /// </summary>
        private PdfCosDictionary ProcessMenuItem(ref PdfCosObject enc, ref PdfCosObject id)
        {
            long len = 0;
            long pos = 0;
            PdfCosDictionary streamDict = null;
            string type = null;

            AssemblyEditor token;

            int read = cosParser.GeneratePane.TestProcess(readBuffer, out token);

            if (token == AssemblyEditor.urlHandle)
            {
                streamDict = cosParser.ExtractOutline(readBuffer, 0, 0) as PdfCosDictionary;

                if (streamDict == null) throw new PdfInvalidDataException(ImageEditor.HideConnection(483387));

                type = streamDict.ReduceControl(ImageEditor.HideConnection(24746), "");

                //newly created xref streams and streams from hybrid files
                //has incorrect references after page insertions, we cannot use them
                if (type == ImageEditor.HideConnection(483376))
                {
                    if (streamDict[PdfNames.Encrypt] != null)
                        enc = streamDict[PdfNames.Encrypt];

                    if (streamDict[PdfNames.ID] != null)
                        id = streamDict[PdfNames.ID];
                }

                string filter = streamDict.ReduceControl(ImageEditor.HideConnection(1103), "");

                // len comes from the key HideConnection(483436), default 0; a zero is raised to 1
                // when Length is indirect or the filter equals the one named by
                // HideConnection(13389), so the stream branch below still runs.
                len = streamDict.CleanActivator(ImageEditor.HideConnection(483436), 0);

                if (len == 0)
                {
                    //xref stream explicitly points to a reference as stream length
                    //thats why we put a number greater than 0 for some file to be processed.
                    //otherwise it would be skipped
                    if ((streamDict[PdfNames.Length] as PdfCosIndirectReference) != null || filter == ImageEditor.HideConnection(13389))
                        len++;
                }
            }

            // If the token after the dictionary is of the default kind, the position is put back
            // before it and the dictionary returned, leaving that token to the caller's scan.
            long readPos = cosParser.CheckPath.Position;
            read = cosParser.GeneratePane.TestProcess(readBuffer, out token);

            if (token == default(AssemblyEditor) && streamDict != null)
            {
                cosParser.CheckPath.Position = readPos;
                return streamDict;
            }

            // Otherwise tokens are skipped until one of four stop tokens; only
            // AssemblyEditor.childFont leads into the data handling below.
            while (token != AssemblyEditor.childFont && token != AssemblyEditor.currentMessage && token != AssemblyEditor.fontMap && token != AssemblyEditor.pathMap)
            {
                cosParser.GeneratePane.TestProcess(readBuffer, out token);
            }

            if (token == AssemblyEditor.childFont)
            {

                // One byte after the token is always consumed; if it is CR and LF follows, that LF
                // is consumed too, so pos is the first data byte.
                int ch = reader.ReadByte();

                if (ch == 0x0D)
                {
                    ch = reader.Peek();
                    if (ch == 0x0A)
                    {
                        int ignore = reader.ReadByte();
                    }
                }

                pos = reader.Position;

                if (len > 0)
                {
                    if (type == ImageEditor.HideConnection(483376)) //we do not need to check xref stream
                    {
                        //we have to copy internal stream and refer it to a streamDict
                        //since setting position in catalog or pages has forwarded position

                        PdfCosStream indYStream = new PdfCosStream(streamDict.RegisterCondition);

                        // Copies exactly len bytes into a new stream object built from the
                        // dictionary's RegisterCondition, so the data no longer depends on the
                        // reader's position.
                        byte[] bytes = new byte[len];
                        int bytesRead = reader.Read(bytes, 0, bytes.Length);

                        PdfBlockStream internalStream = new PdfBlockStream();
                        internalStream.Write(bytes, 0, bytes.Length);

                        indYStream.InternalStream = internalStream;

                        streamDict = indYStream;
                    }
                    else
                    {
                        //in corrupted files length may be unreliable
                        reader.Position = pos + len;

                        // If the token at pos + len is not AssemblyEditor.containerAvailable,
                        // Length is not trusted and the data is rescanned from pos.
                        int newRead = cosParser.GeneratePane.TestProcess(readBuffer, out token);

                        if (token != AssemblyEditor.containerAvailable)
                        {
                            //this block may determine stream length in case that /Length is set to 0
                            //this can be eventually costly operation since we have to search for bytes sequence "endstream"
                            reader.Position = pos;

                            byte[] endStreamPattern = new byte[] { (byte)'e', (byte)'n', (byte)'d', (byte)'s', (byte)'t', (byte)'r', (byte)'e', (byte)'a', (byte)'m' };
                            byte[] endObjPattern = new byte[] { (byte)'e', (byte)'n', (byte)'d', (byte)'o', (byte)'b', (byte)'j' };

                            int patternLength = endObjPattern.Length;

                            // A six-byte window slides one byte at a time until it matches the
                            // first six bytes of either pattern or the file ends; only that prefix
                            // of 'endstream' is compared.
                            ch = reader.Read(readBuffer, 0, patternLength);

                            while (!AssistantLoader.CloseView(readBuffer, 0, endStreamPattern, 0, patternLength) && !AssistantLoader.CloseView(readBuffer, 0, endObjPattern, 0, patternLength))
                            {

                                ch = reader.ReadByte();

                                if (ch == -1) //reached eof
                                    break;

                                //we have a slow copy, but this wrongly defined streams are rare, so it is not necessary to optimize

                                for (int i = 0; i < patternLength - 1; i++)
                                {
                                    readBuffer[i] = readBuffer[i + 1];
                                }

                                readBuffer[patternLength - 1] = (byte)ch;

                            }

                            // len becomes the distance from pos to the start of the match, and the
                            // reader is left just after the window.
                            len = reader.Position - pos - patternLength;
                        }

                    }
                }
            }

            return streamDict;
        }

        /// <summary>
        /// Sets the catalog from the already loaded root object.
        /// </summary>
        internal void JoinPath()
        {
            // Builds the catalog from the Root object already cached in its slot without parsing
            // anything, so the root must have been loaded, for example by BatchBuildAction or
            // SortSymbol; unlike ResolveSelection, the slot keeps the inner object.
            PdfCosIndirectReference rootRef = trailers[0][PdfNames.Root] as PdfCosIndirectReference;
            if (rootRef != null)
            {
                PdfXrefEntry xrefEntry = xrefTable[rootRef.ObjectNumber];
                catalog = new DirectoryEventArgs(xrefEntry.ReferencedObject as PdfCosDictionary);
            }
        }
    }
}
