/*
 * Opens a PDF held in a Stream and resolves its object graph on demand. The header and the
 * trailing startxref offset are found first. The chain of cross-reference tables or streams is
 * then parsed into the xref array, and NavigateForm resolves each indirect reference and caches
 * the result in its PdfXrefEntry. The members depend on being called in order: ReplaceCommand (or
 * CloseAspect when the tables are unusable) fills trailers and xref and sets the security handler,
 * DetachDomain wraps the catalog, IncreaseEditor wraps the page tree and sets the page count, and
 * AllocateRegistry fills the page list, before the loaders for optional content, forms, names,
 * outlines and single pages. All parsing shares one stream position, one scratch buffer and the
 * xref cache, so each reader seeks before parsing, and later calls see the objects that earlier
 * calls swapped in for references.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;

namespace MivaFen.Wpf
{
    /// <summary>
    /// One instance reads one stream. Every cached object, the trailer list and the page lists live
    /// in its fields, and apart from pages in AllocateRegistry nothing is reset between loads.
    /// </summary>
    internal class DiskHelper
    {
        /// <summary>
        /// The parser is built over this same wrapper, so a Seek on it positions the next parser
        /// read as well.
        /// </summary>
        private ProjectHelper stream;
        private OutlineDictionary parser;
        /// <summary>
        /// A 5,242,880-byte scratch area passed to the tokenizer, parser and ChangeActivity calls.
        /// Every read reuses it, so its contents are only meaningful until the next parse.
        /// </summary>
        private byte[] buffer = new byte[5242880];
        /// <summary>
        /// Stays null until OpenStore, CheckClient or ReplaceCommand assigns it. Every NavigateForm
        /// call in this class passes it along.
        /// </summary>
        private PdfSecurityHandler securityHandler;
        private string version;
        /// <summary>
        /// Set by ReplaceCommand from OrderPartition. A value of zero or below means no usable
        /// startxref was found.
        /// </summary>
        private long startXref;
        /// <summary>
        /// xrefKindKnown latches on the first section SelectEditor recognises. usesXrefStreams then
        /// records whether that first section was a stream (true) or a table (false); later
        /// sections never change it.
        /// </summary>
        private bool xrefKindKnown, usesXrefStreams;
        /// <summary>
        /// UpdateQueue appends the newest section's trailer first, and CloseAspect inserts each one
        /// at index 0. Either way trailers[0] is the trailer every Root, Info and encryption lookup
        /// reads.
        /// </summary>
        private List<PdfCosDictionary> trailers;
        private FormContext catalog;
        private PdfCosDictionary optionalContent, acroForm;
        private PdfCosDictionaryContainer info;
        /// <summary>
        /// Indexed by object number. ReferencedObject caches the resolved object, and a null slot
        /// means no section defined that number.
        /// </summary>
        private PdfXrefEntry[] xref;
        private List<PdfCosDictionaryContainer> pages;
        /// <summary>
        /// Holds OriginalObjectNumber for each leaf added by SavePartition and for a childless root
        /// reached by DisconnectProcess. JoinIcon searches it.
        /// </summary>
        private List<long> pageObjectNumbers;
        /// <summary>
        /// Set by IncreaseEditor or through SaveDisk. Every page index check uses this value rather
        /// than pages.Count.
        /// </summary>
        private int pageCount;
        internal DiskHelper(Stream stream)
        {
            // The wrapper and the parser share one read position over the caller's stream.
            this.stream = new ProjectHelper(stream);
            this.parser = new OutlineDictionary(this.stream);
            this.trailers = new List<PdfCosDictionary>();
            this.pages = new List<PdfCosDictionaryContainer>();
            this.pageObjectNumbers = new List<long>();
        }
        /// <summary>
        /// Sets up the security handler from the newest trailer and hands it to the parser.
        /// ReplaceCommand calls it before resolving Root, so all later object reads run under the
        /// chosen handler.
        /// </summary>
        internal void OpenStore(string password)
        {
            // An empty trailer list is reported as invalid data rather than failing later on an
            // index.
            if (this.trailers.Count == 0)
            {
                throw new PdfInvalidDataException(StubEventArgs.RebuildConfig(449191));
            }
            PdfCosDictionary encrypt = null;
            // Starts from a PluginManager so the dictionary read below is resolved before any
            // standard handler exists. If the trailer holds no such dictionary, this handler stays
            // in place and the parser's OrderAssistant is left untouched.
            this.securityHandler = new PluginManager();
            // The trailer value may be an indirect reference or an inline dictionary; the two
            // branches accept either form.
            PdfCosIndirectReference encryptReference = this.trailers[0][StubEventArgs.RebuildConfig(449284)] as PdfCosIndirectReference;
            if (encryptReference != null)
            {
                encrypt = this.NavigateForm(encryptReference, this.securityHandler, true, "") as PdfCosDictionary;
            }
            else
            {
                encrypt = this.trailers[0][StubEventArgs.RebuildConfig(449284)] as PdfCosDictionary;
            }
            if (encrypt != null)
            {
                // Resolves every reference nested in the dictionary without detaching containers,
                // so the handler builder below sees direct values only.
                this.ExtractStore(encrypt, false, true);
                byte[] documentId = null;
                // The identifier's first element is used only when the array holds more than one
                // element. Otherwise documentId stays null and is passed on as null.
                PdfCosArray ids = this.trailers[0][StubEventArgs.RebuildConfig(25715)] as PdfCosArray;
                if (ids != null)
                {
                    if (ids.Length > 1)
                    {
                        documentId = (ids[0] as PdfCosString).BinaryValue;
                    }
                }
                // The handler built from the password replaces the default one and is also given
                // to the parser, so every later parser read goes through it.
                this.securityHandler = PdfStandardSecurityHandler.ShowTextFile(encrypt, documentId, password);
                this.parser.OrderAssistant = this.securityHandler;
            }
        }
        /// <summary>
        /// Builds a standard handler from the password and asks it to check the first two derived
        /// byte arrays: mode 1 uses ReduceCondition and mode 2 uses HideNode. Any other mode
        /// returns true, as does a trailer without an indirect dictionary or one that does not
        /// resolve to a container. The handler built here replaces securityHandler but, unlike in
        /// OpenStore, is not given to the parser.
        /// </summary>
        internal bool CheckClient(string password, int mode)
        {
            bool result = true;
            this.securityHandler = new PluginManager();
            // Only the indirect form is looked at here. trailers[0] must exist, or the list
            // indexer throws ArgumentOutOfRangeException.
            PdfCosIndirectReference encryptReference = this.trailers[0][StubEventArgs.RebuildConfig(449284)] as PdfCosIndirectReference;
            if (encryptReference != null)
            {
                PdfCosDictionaryContainer encrypt = this.NavigateForm(encryptReference,
this.securityHandler, true, "") as PdfCosDictionaryContainer;
                if (encrypt != null)
                {
                    this.ExtractStore(encrypt, false, true);
                    byte[] documentId = null;
                    PdfCosArray ids = this.trailers[0][StubEventArgs.RebuildConfig(25715)] as PdfCosArray;
                    if (ids != null)
                    {
                        if (ids.Length > 1)
                        {
                            documentId = (ids[0] as PdfCosString).BinaryValue;
                        }
                    }
                    // RegisterTreeNode fills five arrays; only the first two take part in either
                    // check.
                    byte[] first, second, third, fourth, fifth;
                    this.securityHandler = PdfStandardSecurityHandler.
RegisterTreeNode(encrypt, documentId, password, out first, out second, out third, out fourth, out fifth);
                    switch (mode)
                    {
                        case 1:
                            result = (this.securityHandler as PdfStandardSecurityHandler).ReduceCondition(first, second);
                            break;
                        case 2:
                            result = (this.securityHandler as PdfStandardSecurityHandler).HideNode(first, second);
                            break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Resolves the trailer's Root into a FormContext and writes that wrapper back into the
        /// root's xref entry. Every later NavigateForm for the root number then returns the same
        /// catalog object that the loaders edit. A missing reference, or a target that is not a
        /// PdfCosDictionaryContainer, throws PdfInvalidDataException.
        /// </summary>
        internal void DetachDomain()
        {
            PdfCosIndirectReference rootReference = this.trailers[0][PdfNames.Root] as PdfCosIndirectReference;
            if (rootReference == null)
            {
                throw new PdfInvalidDataException(StubEventArgs.RebuildConfig(449301));
            }
            PdfCosDictionaryContainer root = this.NavigateForm(rootReference,
this.securityHandler, true, "") as PdfCosDictionaryContainer;
            if (root == null)
            {
                throw new PdfInvalidDataException(StubEventArgs.RebuildConfig(449378));
            }
            // The wrapper copies the root's ResolvePackage into both number fields and keeps its
            // file offset. That ResolvePackage value is also used as the xref index on the
            // following lines, so it must lie inside the array.
            this.catalog = new FormContext(root);
            this.catalog.ResolvePackage = root.ResolvePackage;
            this.catalog.OriginalObjectNumber = root.ResolvePackage;
            this.catalog.FileOffset = root.FileOffset;
            this.xref[root.ResolvePackage].ReferencedObject = this.catalog;
        }
        /// <summary>
        /// Loads optional content in four steps: the catalog's OCProperties value, its D
        /// dictionary, then D's ON, OFF and Locked arrays. Each level accepts an inline value or an
        /// indirect reference. Resolved D and arrays are written back into their parent, while a
        /// resolved OCProperties is kept only in optionalContent and the catalog keeps the
        /// reference. A missing level ends the descent without error, and DetachDomain must already
        /// have set catalog.
        /// </summary>
        internal void IncreaseDomain()
        {
            this.optionalContent = this.catalog[PdfNames.OCProperties] as PdfCosDictionary;
            if (this.optionalContent == null)
            {
                PdfCosIndirectReference optionalContentReference =
this.catalog[PdfNames.OCProperties] as PdfCosIndirectReference;
                if (optionalContentReference != null)
                {
                    this.optionalContent = this.NavigateForm(optionalContentReference,
this.securityHandler, true, "") as PdfCosDictionary;
                }
            }
            if (this.optionalContent != null)
            {
                PdfCosDictionary defaults = this.optionalContent[PdfNames.D] as PdfCosDictionary;
                if (defaults == null)
                {
                    PdfCosIndirectReference defaultsReference =
this.optionalContent[PdfNames.D] as PdfCosIndirectReference;
                    if (defaultsReference != null)
                    {
                        defaults = this.NavigateForm(defaultsReference,
this.securityHandler, true, "") as PdfCosDictionary;
                        if (defaults != null)
                        {
                            this.optionalContent[PdfNames.D] = defaults;
                        }
                    }
                }
                if (defaults != null)
                {
                    // ON, OFF and Locked are handled independently, so one missing or unresolvable
                    // array does not stop the other two.
                    PdfCosArray on = defaults[PdfNames.ON] as PdfCosArray;
                    if (on == null)
                    {
                        PdfCosIndirectReference onReference = defaults[PdfNames.ON] as PdfCosIndirectReference;
                        if (onReference != null)
                        {
                            on = this.NavigateForm(onReference,
this.securityHandler, true, "") as PdfCosArray;
                            if (on != null)
                            {
                                defaults[PdfNames.ON] = on;
                            }
                        }
                    }
                    PdfCosArray off = defaults[PdfNames.OFF] as PdfCosArray;
                    if (off == null)
                    {
                        PdfCosIndirectReference offReference = defaults[PdfNames.OFF] as PdfCosIndirectReference;
                        if (offReference != null)
                        {
                            off = this.NavigateForm(offReference,
this.securityHandler, true, "") as PdfCosArray;
                            if (off != null)
                            {
                                defaults[PdfNames.OFF] = off;
                            }
                        }
                    }
                    PdfCosArray locked = defaults[PdfNames.Locked] as PdfCosArray;
                    if (locked == null)
                    {
                        PdfCosIndirectReference lockedReference = defaults[PdfNames.Locked] as PdfCosIndirectReference;
                        if (lockedReference != null)
                        {
                            locked = this.NavigateForm(lockedReference,
this.securityHandler, true, "") as PdfCosArray;
                            if (locked != null)
                            {
                                defaults[PdfNames.Locked] = locked;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loads the interactive-form dictionary, the DR resources inside it and the font
        /// dictionary inside those, writing resolved DR and Font back into their parents. Only the
        /// font dictionary is then walked in full, so every font it names is resolved. The catalog
        /// keeps the AcroForm reference; acroForm holds the resolved dictionary.
        /// </summary>
        internal void ConnectPartition()
        {
            this.acroForm = this.catalog[PdfNames.AcroForm] as PdfCosDictionary;
            if (this.acroForm == null)
            {
                PdfCosIndirectReference formReference = this.catalog[PdfNames.AcroForm] as PdfCosIndirectReference;
                if (formReference != null)
                {
                    this.acroForm = this.NavigateForm(formReference,
this.securityHandler, true, "") as PdfCosDictionary;
                }
            }
            if (this.acroForm != null)
            {
                PdfCosDictionary resources = this.acroForm[PdfNames.DR] as PdfCosDictionary;
                if (resources == null)
                {
                    PdfCosIndirectReference resourcesReference =
this.acroForm[PdfNames.DR] as PdfCosIndirectReference;
                    if (resourcesReference != null)
                    {
                        resources = this.NavigateForm(resourcesReference,
this.securityHandler, true, "") as PdfCosDictionary;
                        if (resources != null)
                        {
                            this.acroForm[PdfNames.DR] = resources;
                        }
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
                            fonts = this.NavigateForm(fontsReference,
this.securityHandler, true, "") as PdfCosDictionary;
                            if (fonts != null)
                            {
                                resources[PdfNames.Font] = fonts;
                            }
                        }
                    }
                    if (fonts != null)
                    {
                        // detach is false here, so font containers keep their ResolvePackage
                        // numbers.
                        this.ExtractStore(fonts, false, true);
                    }
                }
            }
        }
        /// <summary>
        /// Fills info only when the trailer's Info entry is an indirect reference that resolves to
        /// a container. An inline dictionary, or a target of another type, leaves info as it was.
        /// </summary>
        internal void TestDialog()
        {
            PdfCosIndirectReference infoReference = this.trailers[0][PdfNames.Info] as PdfCosIndirectReference;
            if (infoReference != null)
            {
                this.info = this.NavigateForm(infoReference,
this.securityHandler, true, "") as PdfCosDictionaryContainer;
            }
        }
        /// <summary>
        /// Rebuilds the page list. IncreaseEditor must run first: Pages is read here as a
        /// dictionary, and it only becomes one after that method swaps out the reference.
        /// FreeBitmap links Kids and Parent across the tree, the Clear drops any pages it added,
        /// and SavePartition refills pages in tree order. pageObjectNumbers is not cleared, so each
        /// call appends to it.
        /// </summary>
        internal void AllocateRegistry()
        {
            PdfCosDictionary pageTree =
this.catalog[PdfNames.Pages] as PdfCosDictionary;
            this.FreeBitmap(pageTree);
            this.pages.Clear();
            this.SavePartition(pageTree);
        }
        /// <summary>
        /// Resolves the catalog's Pages reference and wraps a plain dictionary in a
        /// PdfCosDictionaryContainer numbered after that reference. The result is stored back into
        /// the catalog, so later loaders see the container. A missing reference, or a target that
        /// is neither a dictionary nor a container, throws PdfInvalidDataException.
        /// </summary>
        internal PdfCosDictionary IncreaseEditor()
        {
            PdfCosIndirectReference pagesReference = this.catalog[PdfNames.Pages] as PdfCosIndirectReference;
            if (pagesReference == null)
            {
                throw new PdfInvalidDataException(StubEventArgs.RebuildConfig(449449));
            }
            PdfCosDictionaryContainer pageTree = null;
            PdfCosObject pagesObject = this.NavigateForm(pagesReference,
this.securityHandler, true, "");
            if (pagesObject == null || (pagesObject.Type != PdfCosObjectType.Dictionary
&& pagesObject.Type != PdfCosObjectType.Cos))
            {
                throw new PdfInvalidDataException(StubEventArgs.RebuildConfig(449536));
            }
            if (pagesObject.Type == PdfCosObjectType.Dictionary)
            {
                pageTree = new PdfCosDictionaryContainer(pagesObject as PdfCosDictionary);
                pageTree.ResolvePackage = pagesReference.ObjectNumber;
                pageTree.OriginalObjectNumber = pagesReference.ObjectNumber;
            }
            else
            {
                pageTree = pagesObject as PdfCosDictionaryContainer;
            }
            this.catalog[PdfNames.Pages] = pageTree;
            // An indirect count on the tree root is resolved and stored inline, so the read below
            // sees a direct value.
            if (pageTree[PdfNames.Count] != null)
            {
                if (pageTree[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
                {
                    PdfCosObject count = this.NavigateForm(pageTree[PdfNames.Count] as PdfCosIndirectReference,
this.securityHandler, true, "");
                    pageTree[PdfNames.Count] = count;
                }
            }
            // The value under the RebuildConfig(634) key bounds every page index check. A tree
            // without it reports zero pages, and CopyMenu, JoinVector and DisconnectTeltanex then
            // reject every index.
            this.pageCount =
pageTree.OrderComponent(StubEventArgs.RebuildConfig(634), 0);
            return pageTree;
        }
        /// <summary>
        /// Walks the page tree to resolve Kids arrays and point every child's Parent at the
        /// in-memory parent object. The RebuildConfig(449609) key is a visit marker, set on entry
        /// and removed on exit, so a node met again through a cycle returns at once. When the
        /// number of kids differs from the node's own count, the node is treated as interior and
        /// each indirect kid is resolved, linked and walked. When they match, the kids are taken as
        /// leaves and inline dictionary kids are appended to pages without further descent.
        /// </summary>
        private void FreeBitmap(PdfCosDictionary node)
        {
            if (node[StubEventArgs.RebuildConfig(449609)] != null)
            {
                return;
            }
            node[StubEventArgs.RebuildConfig(449609)] = PdfCosNull.CloneDeployment;
            PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
            if (kids == null)
            {
                PdfCosIndirectReference kidsReference = node[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsReference != null)
                {
                    kids = this.NavigateForm(kidsReference,
this.securityHandler, true, "") as PdfCosArray;
                }
            }
            // Example: a node with count 5 and two kids takes the first branch and recurses. A
            // node with count 3 and three kids takes the second branch and adds its inline kids as
            // pages; indirect kids there are not resolved, so they are not added.
            int count = node.OrderComponent(StubEventArgs.RebuildConfig(634), 0);
            if (kids != null)
            {
                if (kids.Length != count)
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosIndirectReference kidReference = kids[i] as PdfCosIndirectReference;
                        if (kidReference != null)
                        {
                            PdfCosDictionary kid = this.NavigateForm(kidReference,
this.securityHandler, true, "") as PdfCosDictionary;
                            if (kid != null)
                            {
                                kid[PdfNames.Parent] = node;
                                // The kid replaces its reference inside the array, so later walks
                                // find the object directly.
                                kids[i] = kid;
                                this.FreeBitmap(kid);
                            }
                        }
                    }
                    kids.RegisterTreeNode = false;
                }
                else
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosDictionary child = kids[i] as PdfCosDictionary;
                        if (child != null)
                        {
                            child[PdfNames.Parent] = node;
                            PdfCosDictionaryContainer container = child as PdfCosDictionaryContainer;
                            if (container == null)
                            {
                                // A plain dictionary kid is wrapped for the page list; the wrapper
                                // is added to pages but is not written back into kids.
                                container = new PdfCosDictionaryContainer(child);
                            }
                            this.pages.Add(container);
                        }
                    }
                }
            }
            // Removing the marker before returning lets the next walk (SavePartition or
            // DisconnectProcess) enter this node again.
            node.DisconnectTeltanex(StubEventArgs.RebuildConfig(449609));
            node.RegisterTreeNode = false;
        }
        /// <summary>
        /// Walks the page tree depth first, resolving Kids and the node's own indirect Parent.
        /// Every leaf (a node with no Kids) is appended to pages, and its OriginalObjectNumber to
        /// pageObjectNumbers, so both lists follow document order. The marker key shared with
        /// FreeBitmap stops a cycle from revisiting a node. A kid that cannot be resolved to a
        /// dictionary is removed, and every ancestor's Count is lowered by one.
        /// </summary>
        internal void SavePartition(PdfCosDictionary node)
        {
            if (node[StubEventArgs.RebuildConfig(449609)] != null)
            {
                return;
            }
            bool modified = false;
            node[StubEventArgs.RebuildConfig(449609)] = PdfCosNull.CloneDeployment;
            PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
            if (kids == null)
            {
                PdfCosIndirectReference kidsReference = node[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsReference != null)
                {
                    kids = this.NavigateForm(kidsReference,
this.securityHandler, true, "") as PdfCosArray;
                }
            }
            PdfCosIndirectReference parentReference =
node[PdfNames.Parent] as PdfCosIndirectReference;
            if (parentReference != null)
            {
                // The Parent reference is replaced by the resolved object, so the ancestor walk
                // below and the leaf wrapping can follow it as a dictionary.
                node[PdfNames.Parent] = this.NavigateForm(parentReference, this.securityHandler, true, "");
            }
            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary kid = kids[i] as PdfCosDictionary;
                    if (kid == null)
                    {
                        PdfCosIndirectReference kidReference = kids[i] as PdfCosIndirectReference;
                        if (kidReference != null)
                        {
                            kid = this.NavigateForm(kidReference,
this.securityHandler, true, "") as PdfCosDictionary;
                        }
                    }
                    if (kid != null)
                    {
                        kids[i] = kid;
                        this.SavePartition(kid);
                    }
                    else
                    {
                        // RemoveAt shifts the later kids down, so the index is stepped back to
                        // examine the kid now at this position.
                        kids.RemoveAt(i);
                        i--;
                        // Example: dropping one kid from a node with Count 4 whose parent has
                        // Count 10 leaves 3 and 9, and a Count already at 0 stays 0. The walk
                        // follows inline or indirect Parent links until one resolves to nothing.
                        PdfCosDictionary ancestor = node;
                        PdfCosDictionary parent = node;
                        while (ancestor != null)
                        {
                            int count = ancestor.OrderComponent(PdfNames.Count, 0);
                            if (count != 0)
                            {
                                count--;
                                ancestor[PdfNames.Count] = new PdfCosNumber(count);
                            }
                            parent = ancestor[PdfNames.Parent] as PdfCosDictionary;
                            if (parent == null)
                            {
                                PdfCosIndirectReference ancestorParentReference = ancestor[PdfNames.Parent] as PdfCosIndirectReference;
                                if (ancestorParentReference != null)
                                {
                                    parent = this.NavigateForm(ancestorParentReference, this.securityHandler, true, "") as PdfCosDictionary;
                                }
                            }
                            ancestor = parent;
                        }
                    }
                }
                kids.RegisterTreeNode = false;
            }
            else
            {
                // A leaf that is not yet a container is wrapped. The wrapper replaces the original
                // inside its parent's Kids, so later lookups through the tree land on the same
                // object that pages holds.
                PdfCosDictionaryContainer page = node as
PdfCosDictionaryContainer;
                if (page == null)
                {
                    page = new PdfCosDictionaryContainer(node);
                    PdfCosDictionaryContainer parentNode =
page[PdfNames.Parent] as PdfCosDictionaryContainer;
                    if (parentNode != null)
                    {
                        PdfCosArray parentKids =
parentNode[PdfNames.Kids] as PdfCosArray;
                        if (parentKids != null)
                        {
                            int index = parentKids.IndexOf(node);
                            if (index != -1)
                            {
                                parentKids[index] = page;
                                // The wrapper also carries the node's marker key, so the marker is
                                // removed from it here as well as from the node below.
                                page.DisconnectTeltanex(StubEventArgs.RebuildConfig(449609));
                                modified = true;
                            }
                        }
                    }
                }
                this.pages.Add(page);
                if (page != null)
                {
                    this.pageObjectNumbers.Add(page.OriginalObjectNumber);
                }
            }
            node.DisconnectTeltanex(StubEventArgs.RebuildConfig(449609));
            // This is the only path in the walks that leaves RegisterTreeNode set, and only when a
            // wrapper was swapped into the parent's Kids.
            node.RegisterTreeNode = modified;
        }
        /// <summary>
        /// Records page object numbers for the tree the catalog's Pages entry points to. The
        /// overload below resolves each node's Kids as SavePartition does, but hands every kid to
        /// SavePartition, so the leaves also land in pages.
        /// </summary>
        internal void DisconnectProcess()
        {
            PdfCosDictionary pageTree = this.catalog[PdfNames.Pages] as PdfCosDictionary;
            this.DisconnectProcess(pageTree);
        }
        private void DisconnectProcess(PdfCosDictionary node)
        {
            if (node[StubEventArgs.RebuildConfig(449609)] != null)
            {
                return;
            }
            node[StubEventArgs.RebuildConfig(449609)] = PdfCosNull.CloneDeployment;
            PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
            if (kids == null)
            {
                PdfCosIndirectReference kidsReference = node[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsReference != null)
                {
                    kids = this.NavigateForm(kidsReference,
this.securityHandler, true, "") as PdfCosArray;
                }
            }
            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary kid = kids[i] as PdfCosDictionary;
                    if (kid == null)
                    {
                        PdfCosIndirectReference kidReference = kids[i] as PdfCosIndirectReference;
                        if (kidReference != null)
                        {
                            kid = this.NavigateForm(kidReference,
this.securityHandler, true, "") as PdfCosDictionary;
                        }
                    }
                    if (kid != null)
                    {
                        kids[i] = kid;
                        this.SavePartition(kid);
                    }
                }
                kids.RegisterTreeNode = false;
            }
            else
            {
                // Only a tree root with no Kids reaches here. It must be a
                // PdfCosDictionaryContainer, because its number is read through an as-cast.
                this.pageObjectNumbers.Add((node as PdfCosDictionaryContainer).OriginalObjectNumber);
            }
            node.DisconnectTeltanex(StubEventArgs.RebuildConfig(449609));
            node.RegisterTreeNode = false;
        }
        /// <summary>
        /// Eagerly loads every xref entry not yet cached. In-file objects are parsed at their
        /// offset, entries stored in object streams are loaded by parsing the whole containing
        /// stream, and free entries get PdfCosNull.CloneDeployment. A stream with a data offset, no
        /// data read yet and an indirect Length has its bytes read here through the current
        /// handler.
        /// </summary>
        internal void IncreaseComponent()
        {
            for (int i = 0; i < this.xref.Length; i++)
            {
                if (this.xref[i] != null)
                {
                    if (this.xref[i].ReferencedObject == null)
                    {
                        char entryType = this.xref[i].Type;
                        switch (entryType)
                        {
                            case 'n':
                                this.stream.Seek(this.xref[i].Offset, SeekOrigin.Begin);
                                this.xref[i].ReferencedObject = this.parser.JoinNode(this.buffer, true, "");
                                PdfCosStream streamObject = this.xref[i].ReferencedObject as PdfCosStream;
                                if (streamObject == null)
                                {
                                    break;
                                }
                                // Streams with no data offset, with data already present, or with
                                // a direct Length are left as the parser produced them.
                                if (streamObject.TestFile <= 0L)
                                {
                                    break;
                                }
                                if (streamObject.InternalStream != null)
                                {
                                    break;
                                }
                                PdfCosIndirectReference lengthReference = streamObject[PdfNames.Length] as PdfCosIndirectReference;
                                if (lengthReference == null)
                                {
                                    break;
                                }
                                PdfCosNumber length =
this.NavigateForm(lengthReference,
this.securityHandler, true, "") as PdfCosNumber;
                                if (length == null)
                                {
                                    // When the Length reference does not resolve to a number, the
                                    // size falls back to Width times Height times 3 from the
                                    // stream dictionary. Width 100 and Height 50 give 15000 bytes,
                                    // and missing keys give 0.
                                    int width = streamObject.OrderComponent(PdfNames.Width, 0);
                                    int height = streamObject.OrderComponent(PdfNames.Height, 0);
                                    length = new PdfCosNumber(width * height * 3);
                                }
                                this.stream.Seek(streamObject.TestFile, SeekOrigin.Begin);
                                int streamLength = (int)length.Value;
                                // The read starts at the data offset sought on the line above.
                                // ChangeActivity receives the object number and generation
                                // together with the handler.
                                streamObject.InternalStream = this.parser.ChangeActivity(streamLength, (int)streamObject.ResolvePackage, (int)streamObject.SequenceNumber, this.securityHandler, this.buffer);
                                break;
                            case 'o':
                                // For an 'o' entry the Offset field holds the containing object
                                // stream's number, which is turned into a reference with
                                // generation 0.
                                PdfCosIndirectReference objectStreamReference = new PdfCosIndirectReference((int)this.xref[i].Offset, 0);
                                PdfCosStream objectStream = this.NavigateForm(objectStreamReference,
this.securityHandler, true, "") as PdfCosStream;
                                if (objectStream == null)
                                {
                                    break;
                                }
                                // DisposeFile stores each object it finds into the xref entry that
                                // names this stream, which includes entry i.
                                this.DisposeFile(objectStream, i);
                                break;
                            case 'f':
                                this.xref[i].ReferencedObject = PdfCosNull.CloneDeployment;
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Performs the same eager load as IncreaseComponent, with one difference. Streams whose
        /// data is absent or empty are collected in pending, keyed by xref index, and FormatMenu
        /// reads them at the end, sizing each one from the gap to the next object when its Length
        /// cannot be used.
        /// </summary>
        internal void QuoteIcon()
        {
            Dictionary<int, PdfCosStream> pending = new Dictionary<int, PdfCosStream>();
            for (int i = 0; i < this.xref.Length; i++)
            {
                if (this.xref[i] != null && this.xref[i].ReferencedObject == null)
                {
                    char entryType = this.xref[i].Type;
                    switch (entryType)
                    {
                        case 'n':
                            this.stream.Seek(this.xref[i].Offset, SeekOrigin.Begin);
                            this.xref[i].ReferencedObject = this.parser.JoinNode(this.buffer, true, "");
                            PdfCosStream streamObject = this.xref[i].ReferencedObject as PdfCosStream;
                            if (streamObject == null || streamObject.TestFile <= 0L)
                            {
                                break;
                            }
                            // Only streams already holding non-empty data are skipped; an empty
                            // InternalStream is queued for another read.
                            if (streamObject.InternalStream != null)
                            {
                                if (streamObject.InternalStream.Length != 0L)
                                {
                                    break;
                                }
                            }
                            pending[i] = streamObject;
                            break;
                        case 'o':
                            PdfCosIndirectReference objectStreamReference = new PdfCosIndirectReference((int)this.xref[i].Offset, 0);
                            PdfCosStream objectStream = this.NavigateForm(objectStreamReference,
this.securityHandler, true, "") as PdfCosStream;
                            if (objectStream == null)
                            {
                                break;
                            }
                            // An object stream whose data is still missing is read here through
                            // its indirect Length, because DisposeFile needs its decoded contents
                            // now rather than after the loop.
                            if (objectStream.InternalStream == null)
                            {
                                PdfCosIndirectReference lengthReference = objectStream[PdfNames.Length] as PdfCosIndirectReference;
                                if (lengthReference != null)
                                {
                                    PdfCosNumber length = this.NavigateForm(lengthReference,
this.securityHandler, true, "") as PdfCosNumber;
                                    if (length != null)
                                    {
                                        this.stream.Seek(objectStream.TestFile, SeekOrigin.Begin);
                                        int streamLength = (int)length.Value;
                                        objectStream.InternalStream = this.parser.ChangeActivity(streamLength, (int)objectStream.ResolvePackage, (int)objectStream.SequenceNumber, this.securityHandler, this.buffer);
                                        // The stream may already have been queued in the 'n' case
                                        // under its own number. Removing it stops FormatMenu from
                                        // reading the same bytes again.
                                        pending.Remove((int)objectStream.OriginalObjectNumber);
                                    }
                                }
                            }
                            // An object stream whose data could not be read is not unpacked, so
                            // its member entries stay uncached.
                            if (objectStream.InternalStream == null)
                            {
                                break;
                            }
                            this.DisposeFile(objectStream, i);
                            break;
                        case 'f':
                            this.xref[i].ReferencedObject = PdfCosNull.CloneDeployment;
                            break;
                    }
                }
            }
            if (pending.Count > 0)
            {
                // Queued streams are read only after the loop, so the sorted offsets FormatMenu
                // builds reflect the full xref.
                this.FormatMenu(pending);
            }
        }
        /// <summary>
        /// Reads stream data whose declared Length is missing, zero or too short, using the gap
        /// between the stream's data start and the next object's offset in file order. When the
        /// length is guessed, or the gap is clearly larger than declared, the bytes are read
        /// without the handler, cut at the last endstream keyword and only then passed through the
        /// document's handler. Otherwise they are read through the handler at the declared size.
        /// </summary>
        private void FormatMenu(Dictionary<int, PdfCosStream> streams)
        {
            long[] offsets = this.JoinXmlFile();
            foreach (KeyValuePair<int, PdfCosStream> pair in streams)
            {
                PdfCosStream streamObject = pair.Value;
                string filter = streamObject.InsertStub(StubEventArgs.RebuildConfig(510), "");
                // The Length may be direct or indirect. A missing or unresolvable value is treated
                // as 0, which makes the gap below the only size source.
                PdfCosNumber length = null;
                PdfCosIndirectReference lengthReference = streamObject[PdfNames.Length] as
PdfCosIndirectReference;
                if (lengthReference != null)
                {
                    length = this.NavigateForm(lengthReference,
this.securityHandler, true, "") as PdfCosNumber;
                }
                else
                {
                    length = streamObject[PdfNames.Length] as PdfCosNumber;
                }
                if (length == null)
                {
                    length = new PdfCosNumber(0);
                }
                bool lengthGuessed = false;
                this.stream.Seek(streamObject.TestFile, SeekOrigin.Begin);
                int streamLength = (int)length.Value;
                int available = 0;
                // The object's own xref offset, not its data offset, is searched for among the
                // sorted offsets.
                long objectOffset = this.xref[pair.Key].Offset;
                int next = Array.IndexOf(offsets, objectOffset);
                if (next != -1)
                {
                    // Steps past equal offsets so next points at the first strictly greater one.
                    // If none remains, the data may run to the end of the parser's stream.
                    for (; next < offsets.Length && offsets[next]
== objectOffset; next++)
                    {
                    }
                    if (next == offsets.Length)
                    {
                        available = (int)(this.parser.DeleteBookmark.Length - streamObject.TestFile);
                    }
                    else
                    {
                        available = (int)(offsets[next] - streamObject.TestFile);
                    }
                    // A zero length is replaced by the whole gap and marked as guessed.
                    if (streamLength == 0)
                    {
                        streamLength = available;
                        lengthGuessed = true;
                    }
                }
                // trimEnd starts true only for a guessed length whose filter is something other
                // than the RebuildConfig(13389) value.
                bool trimEnd = (filter != StubEventArgs.RebuildConfig(13389)) && lengthGuessed;
                if (streamLength > 0)
                {
                    // The gap loses the length of the RebuildConfig(449626) text. If what remains
                    // is more than 8 bytes above the declared length, the gap is used and trimmed.
                    // Example: data at 1000, next object at 1500, declared length 100: the gap is
                    // 500 less that text's length, still above 108, so that many bytes are read
                    // and then cut at the keyword.
                    available -= StubEventArgs.RebuildConfig(449626).Length;
                    if (available > streamLength + 8)
                    {
                        trimEnd = true;
                        streamLength = available;
                    }
                    if (available != 0)
                    {
                        if (trimEnd)
                        {
                            // A fresh PluginManager is passed so the bytes arrive as stored, and
                            // the search below can match the literal endstream bytes.
                            streamObject.InternalStream = this.parser.ChangeActivity(streamLength, (int)streamObject.ResolvePackage, (int)streamObject.SequenceNumber, new PluginManager(), this.buffer);
                            byte[] endStream = new byte[9] { (byte)'e', (byte)'n', (byte)'d', (byte)'s', (byte)'t', (byte)'r', (byte)'e', (byte)'a', (byte)'m' };
                            byte[] tail = new byte[endStream.Length];
                            if (streamObject.InternalStream.Length > endStream.Length)
                            {
                                long position = streamObject.InternalStream.Length - endStream.Length;
                                // Searches backwards from the last full 9-byte window. Position 0
                                // is never tested, so a keyword at the very start counts as not
                                // found.
                                for (; position > 0; position--)
                                {
                                    streamObject.InternalStream.Position = position;
                                    streamObject.InternalStream.Read(tail, 0, tail.Length);
                                    if (ContextContext.DeployPartition(endStream, 0, tail, 0, endStream.Length))
                                    {
                                        break;
                                    }
                                }
                                if (position > 0)
                                {
                                    // Truncating at the match drops the keyword and anything after
                                    // it.
                                    streamObject.InternalStream.SetLength(position);
                                }
                                else
                                {
                                    // With no keyword found, data of 21 bytes or less is dropped,
                                    // and longer data is kept whole.
                                    if (streamObject.InternalStream.Length <= 21)
                                    {
                                        streamObject.InternalStream.SetLength(0);
                                    }
                                }
                            }
                            else
                            {
                                streamObject.InternalStream.SetLength(0);
                            }
                            // Data read raw is passed through the document's handler with the
                            // object number and generation, unless that handler is the
                            // PluginManager default or the data is empty.
                            if (streamObject.InternalStream.Length > 0 && !(this.securityHandler is PluginManager))
                            {
                                streamObject.InternalStream = this.securityHandler.SavePartition(streamObject.InternalStream, (int)streamObject.ResolvePackage, (int)streamObject.SequenceNumber) as PdfStream;
                            }
                        }
                        else
                        {
                            // Without trimming, the (possibly guessed) length is read straight
                            // through the handler.
                            streamObject.InternalStream = this.parser.ChangeActivity(streamLength, (int)streamObject.ResolvePackage, (int)streamObject.SequenceNumber, this.securityHandler, this.buffer);
                        }
                    }
                    else
                    {
                        // A gap that reduces to exactly zero gives an empty block stream instead
                        // of a read.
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
        /// Collects every entry's Offset and sorts the values ascending. Undefined numbers
        /// contribute 0 and 'o' entries contribute their object stream number; FormatMenu only
        /// compares against real file offsets of 'n' entries.
        /// </summary>
        private long[] JoinXmlFile()
        {
            long[] offsets = new long[this.xref.Length];
            for (int i = 0; i < this.xref.Length; i++)
            {
                if (this.xref[i] != null)
                {
                    offsets[i] = this.xref[i].Offset;
                }
            }
            Array.Sort<long>(offsets);
            return offsets;
        }
        /// <summary>
        /// Resolves the catalog entry named key. If the catalog lacks it, the entry is taken from
        /// the Names dictionary, which is resolved and cached into the catalog first. The resolved
        /// value is stored back into whichever dictionary held it, and a dictionary, container or
        /// array value is then walked so every reference nested in it is resolved.
        /// </summary>
        internal void ClearXmlFile(string key)
        {
            PdfCosDictionary container = this.catalog;
            PdfCosObject value = container[key];
            if (value == null)
            {
                PdfCosDictionary names = container[PdfNames.Names] as PdfCosDictionary;
                if (names == null)
                {
                    PdfCosIndirectReference namesReference = this.catalog[PdfNames.Names] as PdfCosIndirectReference;
                    if (namesReference != null)
                    {
                        names = this.NavigateForm(namesReference,
this.securityHandler, true, "") as PdfCosDictionary;
                        if (names != null)
                        {
                            this.catalog[PdfNames.Names] = names;
                        }
                    }
                }
                if (names != null)
                {
                    container = names;
                    value = container[key];
                }
            }
            if (value != null && value.Type == PdfCosObjectType.IndirectReference)
            {
                value = this.NavigateForm(value as PdfCosIndirectReference,
this.securityHandler, true, "");
            }
            if (value != null)
            {
                container[key] = value;
                if (value.Type == PdfCosObjectType.Cos || (value.Type == PdfCosObjectType.Dictionary || value.Type == PdfCosObjectType.Array))
                {
                    this.ExtractStore(value, false, true);
                }
            }
        }
        /// <summary>
        /// Loads the outline tree and returns it, or null when the catalog has none. FreeBitmap
        /// links the page tree first. The outline walk then runs with detach set, so containers
        /// reached from it get ResolvePackage 0 and the RegisterTreeNode flag, while page-tree
        /// nodes they point to stay as references. The resolved outline dictionary is returned but
        /// not written into the catalog.
        /// </summary>
        internal PdfCosDictionary ReplaceFunction()
        {
            this.FreeBitmap(this.catalog[PdfNames.Pages] as PdfCosDictionary);
            PdfCosDictionary outlines = this.catalog[PdfNames.Outlines] as PdfCosDictionary;
            if (outlines == null)
            {
                PdfCosIndirectReference outlinesReference = this.catalog[PdfNames.Outlines] as PdfCosIndirectReference;
                if (outlinesReference != null)
                {
                    outlines = this.NavigateForm(outlinesReference,
this.securityHandler, true, "") as PdfCosDictionary;
                }
            }
            if (outlines != null)
            {
                this.ExtractStore(outlines, true, true);
            }
            return outlines;
        }
        /// <summary>
        /// Resolves the catalog's Names dictionary, caches it in the catalog and then loads the
        /// JavaScript name tree inside it. The tree is written back into Names and walked with
        /// detach set.
        /// </summary>
        internal void TestCommand()
        {
            PdfCosDictionary names =
this.catalog[PdfNames.Names] as PdfCosDictionary;
            if (names == null)
            {
                PdfCosIndirectReference namesReference = this.catalog[PdfNames.Names] as PdfCosIndirectReference;
                if (namesReference != null)
                {
                    names = this.NavigateForm(namesReference,
this.securityHandler, true, "") as PdfCosDictionary;
                    if (names != null)
                    {
                        this.catalog[PdfNames.Names] = names;
                    }
                }
            }
            if (names != null)
            {
                PdfCosDictionary javaScript =
names[PdfNames.JavaScript] as PdfCosDictionary;
                if (javaScript == null)
                {
                    PdfCosIndirectReference javaScriptReference =
names[PdfNames.JavaScript] as PdfCosIndirectReference;
                    if (javaScriptReference != null)
                    {
                        javaScript = this.NavigateForm(javaScriptReference,
this.securityHandler, true, "") as PdfCosDictionary;
                    }
                }
                if (javaScript != null)
                {
                    names[PdfNames.JavaScript] = javaScript;
                    this.ExtractStore(javaScript, true, true);
                }
            }
        }
        /// <summary>
        /// Same path as TestCommand for the EmbeddedFiles tree. loadStreams is passed on to
        /// ExtractStore, so with false the walk resolves objects without asking NavigateForm to
        /// load stream data.
        /// </summary>
        internal void QuoteDialog(bool loadStreams)
        {
            PdfCosDictionary names =
this.catalog[PdfNames.Names] as PdfCosDictionary;
            if (names == null)
            {
                PdfCosIndirectReference namesReference = this.catalog[PdfNames.Names] as PdfCosIndirectReference;
                if (namesReference != null)
                {
                    names = this.NavigateForm(namesReference,
this.securityHandler, true, "") as PdfCosDictionary;
                    if (names != null)
                    {
                        this.catalog[PdfNames.Names] = names;
                    }
                }
            }
            if (names != null)
            {
                PdfCosDictionary embeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if (embeddedFiles == null)
                {
                    PdfCosIndirectReference embeddedFilesReference = names[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
                    if (embeddedFilesReference != null)
                    {
                        embeddedFiles = this.NavigateForm(embeddedFilesReference,
this.securityHandler, true, "") as PdfCosDictionary;
                    }
                }
                if (embeddedFiles != null)
                {
                    names[PdfNames.EmbeddedFiles] = embeddedFiles;
                    this.ExtractStore(embeddedFiles, true, loadStreams);
                }
            }
        }
        /// <summary>
        /// Same path as TestCommand for the Dests tree: resolved, written back into Names and
        /// walked with detach set and streams loaded.
        /// </summary>
        internal void ToggleConnection()
        {
            PdfCosDictionary names =
this.catalog[PdfNames.Names] as PdfCosDictionary;
            if (names == null)
            {
                PdfCosIndirectReference namesReference = this.catalog[PdfNames.Names] as PdfCosIndirectReference;
                if (namesReference != null)
                {
                    names = this.NavigateForm(namesReference,
this.securityHandler, true, "") as PdfCosDictionary;
                    if (names != null)
                    {
                        this.catalog[PdfNames.Names] = names;
                    }
                }
            }
            if (names != null)
            {
                PdfCosDictionary dests = names[PdfNames.Dests] as PdfCosDictionary;
                if (dests == null)
                {
                    PdfCosIndirectReference destsReference =
names[PdfNames.Dests] as PdfCosIndirectReference;
                    if (destsReference != null)
                    {
                        dests = this.NavigateForm(destsReference, this.securityHandler, true, "") as PdfCosDictionary;
                    }
                }
                if (dests != null)
                {
                    names[PdfNames.Dests] = dests;
                    this.ExtractStore(dests, true, true);
                }
            }
        }
        /// <summary>
        /// Finds page index through the tree and resolves its entries in place. Annotations are
        /// walked only when loadAnnotations is set, and contents are touched only when loadContents
        /// is set. Resources and the sub-dictionaries named below are resolved one level deep, and
        /// every other indirect value is replaced by its target. An index outside 0 to pageCount -
        /// 1 throws ArgumentOutOfRangeException.
        /// </summary>
        internal PdfCosDictionary CopyMenu(int index, bool loadAnnotations, bool loadContents)
        {
            if (index < 0 || index >= this.pageCount)
            {
                throw new ArgumentOutOfRangeException(StubEventArgs.RebuildConfig(449663));
            }
            PdfCosDictionary page = this.DisconnectTeltanex(index);
            foreach (string key in page.Keys)
            {
                if (key == StubEventArgs.RebuildConfig(15871))
                {
                    if (loadAnnotations)
                    {
                        this.ExtractStore(page[PdfNames.Annots], false, true);
                    }
                }
                else if (key == StubEventArgs.RebuildConfig(449684))
                {
                    if (loadContents)
                    {
                        PdfCosObject contents = page[PdfNames.Contents];
                        // Only an indirect Contents is changed; an inline array or stream is left
                        // as it is.
                        if (contents.Type == PdfCosObjectType.IndirectReference)
                        {
                            PdfCosIndirectReference contentsReference = contents as PdfCosIndirectReference;
                            long objectNumber = contentsReference.ObjectNumber;
                            contents = this.NavigateForm(contentsReference, this.securityHandler, true, "");
                            PdfCosArray contentsArray;
                            if (contents.Type == PdfCosObjectType.Cos)
                            {
                                // Clearing the cached object makes the next NavigateForm for this
                                // number parse it again instead of returning the object just read.
                                // The page keeps only the reference, wrapped in a new one-element
                                // array, so every Contents value leaving here with this shape is
                                // an array.
                                this.xref[objectNumber].ReferencedObject = null;
                                contentsArray = new PdfCosArray();
                                contentsArray.Add(contentsReference);
                                page[PdfNames.Contents] = contentsArray;
                            }
                            else if (contents.Type == PdfCosObjectType.Array)
                            {
                                // An indirect array of content parts is placed inline on the page,
                                // and its cache slot is cleared the same way.
                                this.xref[objectNumber].ReferencedObject = null;
                                page[PdfNames.Contents] = contents;
                            }
                        }
                    }
                }
                else if (key == StubEventArgs.RebuildConfig(449703))
                {
                    PdfCosObject resources = page[PdfNames.Resources];
                    if (resources.Type == PdfCosObjectType.IndirectReference)
                    {
                        resources = this.NavigateForm(resources as PdfCosIndirectReference, this.securityHandler, true, "");
                    }
                    if (resources != null)
                    {
                        page[PdfNames.Resources] = resources;
                        PdfCosDictionary resourceDictionary = resources as PdfCosDictionary;
                        // Only these six resource categories are resolved, one level deep; the
                        // entries inside them can still be references.
                        PdfCosIndirectReference fontReference = resourceDictionary[PdfNames.Font] as PdfCosIndirectReference;
                        if (fontReference != null)
                        {
                            resourceDictionary[PdfNames.Font] = this.NavigateForm(fontReference, this.securityHandler, true, "");
                        }
                        PdfCosIndirectReference xObjectReference = resourceDictionary[PdfNames.XObject] as PdfCosIndirectReference;
                        if (xObjectReference != null)
                        {
                            resourceDictionary[PdfNames.XObject] = this.NavigateForm(xObjectReference, this.securityHandler, true, "");
                        }
                        PdfCosIndirectReference colorSpaceReference = resourceDictionary[PdfNames.ColorSpace] as PdfCosIndirectReference;
                        if (colorSpaceReference != null)
                        {
                            resourceDictionary[PdfNames.ColorSpace] = this.NavigateForm(colorSpaceReference, this.securityHandler, true, "");
                        }
                        PdfCosIndirectReference patternReference = resourceDictionary[PdfNames.Pattern] as PdfCosIndirectReference;
                        if (patternReference != null)
                        {
                            resourceDictionary[PdfNames.Pattern] = this.NavigateForm(patternReference, this.securityHandler, true, "");
                        }
                        PdfCosIndirectReference shadingReference = resourceDictionary[PdfNames.Shading] as PdfCosIndirectReference;
                        if (shadingReference != null)
                        {
                            resourceDictionary[PdfNames.Shading] = this.NavigateForm(shadingReference, this.securityHandler, true, "");
                        }
                        PdfCosIndirectReference propertiesReference = resourceDictionary[PdfNames.Properties] as PdfCosIndirectReference;
                        if (propertiesReference != null)
                        {
                            resourceDictionary[PdfNames.Properties] = this.NavigateForm(propertiesReference, this.securityHandler, true, "");
                        }
                        // The RegisterTreeNode flag is cleared on the resource dictionary and,
                        // below, on the page after the resolution.
                        resourceDictionary.RegisterTreeNode = false;
                    }
                }
                else
                {
                    PdfCosObject value = page[key];
                    if (value.Type == PdfCosObjectType.IndirectReference)
                    {
                        value = this.NavigateForm(value as PdfCosIndirectReference, this.securityHandler, true, "");
                        page[key] = value;
                    }
                }
            }
            page.RegisterTreeNode = false;
            return page;
        }
        /// <summary>
        /// Returns one prepared page dictionary for each requested index, in request order. Each
        /// page gets its inherited resources merged in and its missing boxes and Rotate copied down
        /// from its ancestors. With clone set, each page is copied through StoreEventArgs.EditStore
        /// and walked with detach. When clone is set without keepXref, the walk runs against a
        /// copied xref, so resolutions cached during the call do not land in the document's own
        /// entries.
        /// </summary>
        internal PdfCosDictionary[] DisableComponent(int[] pageIndexes, bool clone, bool keepXref)
        {
            PdfXrefEntry[] savedXref = this.xref;
            if (clone)
            {
                if (!keepXref)
                {
                    // Each entry is rebuilt as a new PdfXrefEntry, and ChangeProject returns this
                    // copy until the original array is restored at the end. The caching done by
                    // IncreaseFile and the inheritance helpers therefore writes into the copies.
                    PdfXrefEntry[] xrefCopy = new PdfXrefEntry[this.xref.Length];
                    for (int i = 0; i < xrefCopy.Length; i++)
                    {
                        if (this.xref[i] != null)
                        {
                            xrefCopy[i] = new PdfXrefEntry(this.xref[i]);
                        }
                    }
                    this.xref = xrefCopy;
                }
            }
            PdfCosDictionary[] result = new
PdfCosDictionary[pageIndexes.Length];
            for (int i = 0; i < pageIndexes.Length; i++)
            {
                PdfCosDictionary page = null;
                // Indexes inside pages use the cached list; others go through DisconnectTeltanex,
                // which throws ArgumentOutOfRangeException at pageCount or beyond. A negative
                // index throws from the list indexer.
                if (pageIndexes[i] < this.pages.Count)
                {
                    page = this.pages[pageIndexes[i]];
                }
                if (page == null)
                {
                    page = this.DisconnectTeltanex(pageIndexes[i]);
                }
                // Resources are merged before cloning, so the clone carries the merged dictionary.
                this.IncreaseFile(page);
                if (clone)
                {
                    // EditStore's result is used as a container, and the source's number is
                    // carried over so the copy can still be matched to its source page.
                    long objectNumber = (page as PdfCosDictionaryContainer).OriginalObjectNumber;
                    page = StoreEventArgs.EditStore(page);
                    (page as PdfCosDictionaryContainer).OriginalObjectNumber = objectNumber;
                    this.ExtractStore(page, true, true);
                    PdfCosArray annots = page[PdfNames.Annots] as PdfCosArray;
                    if (annots != null)
                    {
                        // The annotation array is copied element by element, so the result page
                        // gets its own array while the entries stay the same objects.
                        PdfCosArray annotsCopy = new PdfCosArray();
                        for (int j = 0; j < annots.Length; j++)
                        {
                            annotsCopy.Add(annots[j]);
                        }
                        page[PdfNames.Annots] = annotsCopy;
                    }
                }
                // Each value is copied from an ancestor only when the page lacks it, so a page's
                // own value always wins.
                this.ReduceContext(page, PdfNames.MediaBox);
                this.ReduceContext(page, PdfNames.CropBox);
                this.ReduceContext(page, PdfNames.TrimBox);
                this.ReduceContext(page, PdfNames.BleedBox);
                this.ReduceContext(page, PdfNames.ArtBox);
                this.GenerateXmlFile(page);
                result[i] = page;
            }
            // Restoring the saved array also covers the case where no copy was made, since
            // savedXref is then the same array.
            this.xref = savedXref;
            return result;
        }
        /// <summary>
        /// Copies an inheritable box from the nearest ancestor that has one when page lacks key.
        /// Exactly one of the two loops does work, depending on whether the page's Parent is a
        /// reference or an inline dictionary. The reference loop reads parents only from the xref
        /// cache and stops at the first one not loaded. The inline loop follows Parent
        /// dictionaries, keeps a visited set so a cycle ends the search, and resolves an indirect
        /// box through the xref cache. Example: a page with no MediaBox whose parent holds [0 0 612
        /// 792] receives that same array.
        /// </summary>
        private void ReduceContext(PdfCosDictionary page, PdfCosName key)
        {
            if (page[key] == null)
            {
                PdfCosArray box = null;
                if (page[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference parentReference = page[PdfNames.Parent] as PdfCosIndirectReference;
                    while (parentReference != null)
                    {
                        PdfXrefEntry entry = this.ChangeProject[parentReference.ObjectNumber];
                        if (entry == null)
                        {
                            break;
                        }
                        PdfCosDictionary parent = entry.ReferencedObject as PdfCosDictionary;
                        if (parent == null)
                        {
                            break;
                        }
                        box = parent[key] as PdfCosArray;
                        if (box != null)
                        {
                            break;
                        }
                        parentReference = parent[PdfNames.Parent] as PdfCosIndirectReference;
                    }
                    HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
                    PdfCosDictionary ancestor = page[PdfNames.Parent] as PdfCosDictionary;
                    while (ancestor != null)
                    {
                        if (visited.Contains(ancestor))
                        {
                            break;
                        }
                        visited.Add(ancestor);
                        box = ancestor[key] as PdfCosArray;
                        if (box == null)
                        {
                            PdfCosIndirectReference boxReference = ancestor[key] as PdfCosIndirectReference;
                            if (boxReference != null)
                            {
                                PdfXrefEntry boxEntry = this.ChangeProject[boxReference.ObjectNumber];
                                if (boxEntry == null)
                                {
                                    break;
                                }
                                if (boxEntry.ReferencedObject == null)
                                {
                                    // Only a target that is an array is cached here; anything else
                                    // leaves the entry's ReferencedObject null and ends up as no
                                    // box.
                                    boxEntry.ReferencedObject = this.NavigateForm(boxReference, this.securityHandler, true, "") as PdfCosArray;
                                }
                                box = boxEntry.ReferencedObject as PdfCosArray;
                            }
                        }
                        if (box != null)
                        {
                            break;
                        }
                        ancestor = ancestor[PdfNames.Parent] as PdfCosDictionary;
                    }
                }
                if (box != null)
                {
                    page[key] = box;
                }
            }
        }
        /// <summary>
        /// Copies an inherited Rotate number onto a page that lacks one, using the same two-loop
        /// search as ReduceContext. Only PdfCosNumber values count, so a Rotate of another type on
        /// an ancestor is passed over and the search moves up.
        /// </summary>
        private void GenerateXmlFile(PdfCosDictionary page)
        {
            if (page[PdfNames.Rotate] == null)
            {
                PdfCosNumber rotate = null;
                if (page[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference parentReference = page[PdfNames.Parent] as PdfCosIndirectReference;
                    while (parentReference != null)
                    {
                        PdfXrefEntry entry = this.ChangeProject[parentReference.ObjectNumber];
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
                        parentReference = parent[PdfNames.Parent] as PdfCosIndirectReference;
                    }
                    HashSet<PdfCosDictionary> visited = new
HashSet<PdfCosDictionary>();
                    PdfCosDictionary ancestor = page[PdfNames.Parent] as
PdfCosDictionary;
                    while (ancestor != null)
                    {
                        if (visited.Contains(ancestor))
                        {
                            break;
                        }
                        visited.Add(ancestor);
                        rotate = ancestor[PdfNames.Rotate] as PdfCosNumber;
                        if (rotate == null)
                        {
                            PdfCosIndirectReference rotateReference = ancestor[PdfNames.Rotate] as PdfCosIndirectReference;
                            if (rotateReference != null)
                            {
                                PdfXrefEntry rotateEntry = this.ChangeProject[rotateReference.ObjectNumber];
                                if (rotateEntry == null)
                                {
                                    break;
                                }
                                if (rotateEntry.ReferencedObject == null)
                                {
                                    rotateEntry.ReferencedObject = this.NavigateForm(rotateReference, this.securityHandler, true, "") as PdfCosNumber;
                                }
                                rotate = rotateEntry.ReferencedObject as PdfCosNumber;
                            }
                        }
                        if (rotate != null)
                        {
                            break;
                        }
                        ancestor = ancestor[PdfNames.Parent] as PdfCosDictionary;
                    }
                }
                if (rotate != null)
                {
                    page[PdfNames.Rotate] = rotate;
                }
            }
        }
        /// <summary>
        /// Finds the nearest ancestor Resources dictionary with the same two-loop search as
        /// ReduceContext, and resolves the page's own Resources through the xref cache. In both,
        /// each of the seven resource categories is resolved and marked shared. The two are then
        /// combined: distinct dictionaries are merged by DiskSet.PrintResource, and otherwise the
        /// inherited one is used. When the page has its own resources but no ancestor does, the
        /// page's Resources entry is left exactly as it was, including a reference form.
        /// </summary>
        private void IncreaseFile(PdfCosDictionary page)
        {
            PdfCosDictionary inherited = null;
            if (page[PdfNames.Parent] != null)
            {
                PdfCosIndirectReference parentReference = page[PdfNames.Parent] as PdfCosIndirectReference;
                while (parentReference != null)
                {
                    PdfXrefEntry entry = this.ChangeProject[parentReference.ObjectNumber];
                    if (entry == null)
                    {
                        break;
                    }
                    PdfCosDictionary parent = entry.ReferencedObject as PdfCosDictionary;
                    if (parent == null)
                    {
                        break;
                    }
                    // In the reference loop an ancestor's Resources counts only if it is already a
                    // dictionary; an indirect value there is not resolved.
                    inherited = parent[PdfNames.Resources] as PdfCosDictionary;
                    if (inherited != null)
                    {
                        break;
                    }
                    parentReference = parent[PdfNames.Parent] as PdfCosIndirectReference;
                }
                HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
                PdfCosDictionary ancestor = page[PdfNames.Parent] as PdfCosDictionary;
                while (ancestor != null)
                {
                    if (visited.Contains(ancestor))
                    {
                        break;
                    }
                    visited.Add(ancestor);
                    inherited = ancestor[PdfNames.Resources] as PdfCosDictionary;
                    if (inherited == null)
                    {
                        PdfCosIndirectReference inheritedReference = ancestor[PdfNames.Resources] as PdfCosIndirectReference;
                        if (inheritedReference != null)
                        {
                            PdfXrefEntry inheritedEntry = this.ChangeProject[inheritedReference.ObjectNumber];
                            if (inheritedEntry != null)
                            {
                                if (inheritedEntry.ReferencedObject == null)
                                {
                                    inheritedEntry.ReferencedObject = this.NavigateForm(inheritedReference, this.securityHandler, true, "");
                                }
                                inherited = inheritedEntry.ReferencedObject as PdfCosDictionary;
                            }
                        }
                    }
                    if (inherited != null)
                    {
                        break;
                    }
                    ancestor = ancestor[PdfNames.Parent] as PdfCosDictionary;
                }
            }
            PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                PdfCosIndirectReference resourcesReference =
page[PdfNames.Resources] as PdfCosIndirectReference;
                if (resourcesReference != null)
                {
                    PdfXrefEntry resourcesEntry = this.ChangeProject[resourcesReference.ObjectNumber];
                    if (resourcesEntry != null)
                    {
                        if (resourcesEntry.ReferencedObject == null)
                        {
                            resourcesEntry.ReferencedObject = this.NavigateForm(resourcesReference,
this.securityHandler, true, "");
                        }
                        resources = resourcesEntry.ReferencedObject as PdfCosDictionary;
                        if (resources != null)
                        {
                            // A Resources dictionary reached through a reference has its Type
                            // entry assigned null before it is merged.
                            resources[PdfNames.Type] = null;
                        }
                    }
                }
            }
            if (resources != null)
            {
                this.DisposeProcess(PdfNames.Font, resources);
                this.DisposeProcess(PdfNames.XObject, resources);
                this.DisposeProcess(PdfNames.ExtGState, resources);
                this.DisposeProcess(PdfNames.Shading, resources);
                this.DisposeProcess(PdfNames.Pattern, resources);
                this.DisposeProcess(PdfNames.Properties, resources);
                this.DisposeProcess(PdfNames.ColorSpace, resources);
            }
            if (inherited != null)
            {
                this.DisposeProcess(PdfNames.Font, inherited);
                this.DisposeProcess(PdfNames.XObject, inherited);
                this.DisposeProcess(PdfNames.ExtGState, inherited);
                this.DisposeProcess(PdfNames.Shading, inherited);
                this.DisposeProcess(PdfNames.Pattern, inherited);
                this.DisposeProcess(PdfNames.Properties, inherited);
                this.DisposeProcess(PdfNames.ColorSpace, inherited);
            }
            if (resources != null && inherited != null)
            {
                // The same dictionary found on both levels is not merged with itself.
                if ((object)resources != (object)inherited)
                {
                    resources = DiskSet.PrintResource(resources, inherited);
                }
            }
            else
            {
                resources = inherited;
            }
            if (resources != null)
            {
                // A container result is replaced by a new plain PdfCosDictionary built from its
                // UpdateQueue before it goes onto the page.
                if (resources.Type == PdfCosObjectType.Cos)
                {
                    resources = new PdfCosDictionary(resources.UpdateQueue);
                }
                page[PdfNames.Resources] = resources;
            }
        }
        /// <summary>
        /// Resolves resources[key] through the xref cache when it is a reference, and stores the
        /// target back inline. A dictionary target is marked with UnregisterAssembly, which makes
        /// ExtractStore descend into it even when it is already inline. A reference to an undefined
        /// number is left in place.
        /// </summary>
        private void DisposeProcess(PdfCosName key, PdfCosDictionary resources)
        {
            PdfCosIndirectReference reference = resources[key] as PdfCosIndirectReference;
            if (reference != null)
            {
                PdfXrefEntry entry = this.ChangeProject[reference.ObjectNumber];
                if (entry != null)
                {
                    if (entry.ReferencedObject == null)
                    {
                        entry.ReferencedObject = this.NavigateForm(reference,
this.securityHandler, true, "");
                    }
                    PdfCosDictionary dictionary = entry.ReferencedObject as PdfCosDictionary;
                    if (dictionary != null)
                    {
                        dictionary.UnregisterAssembly = true;
                    }
                    resources[key] = entry.ReferencedObject;
                }
            }
        }
        /// <summary>
        /// Builds a detached snapshot of page index that holds only the seven keys copied below,
        /// taking MediaBox and CropBox from ancestors when the page lacks them. Rotate is copied as
        /// the page holds it, without inheritance. The snapshot is walked with detach set, and its
        /// annotation array is copied so later edits leave the source page's array alone. An index
        /// outside 0 to pageCount - 1 throws ArgumentOutOfRangeException.
        /// </summary>
        internal PdfCosDictionary JoinVector(int index)
        {
            if (index < 0 || index >= this.pageCount)
            {
                throw new ArgumentOutOfRangeException(StubEventArgs.RebuildConfig(449663));
            }
            PdfCosDictionary page = this.DisconnectTeltanex(index);
            this.ReduceContext(page, PdfNames.MediaBox);
            this.ReduceContext(page, PdfNames.CropBox);
            PdfCosDictionary copy = new PdfCosDictionary();
            copy[PdfNames.MediaBox] = page[PdfNames.MediaBox];
            copy[PdfNames.CropBox] = page[PdfNames.CropBox];
            copy[PdfNames.Rotate] = page[PdfNames.Rotate];
            copy[PdfNames.Contents] = page[PdfNames.Contents];
            copy[PdfNames.Resources] = page[PdfNames.Resources];
            copy[PdfNames.Group] = page[PdfNames.Group];
            copy[PdfNames.Annots] = page[PdfNames.Annots];
            this.ExtractStore(copy, true, true);
            this.ReduceContext(copy, PdfNames.MediaBox);
            this.ReduceContext(copy, PdfNames.CropBox);
            PdfCosArray annots = copy[PdfNames.Annots] as PdfCosArray;
            if (annots != null)
            {
                PdfCosArray annotsCopy = new PdfCosArray();
                for (int i = 0; i < annots.Length; i++)
                {
                    annotsCopy.Add(annots[i]);
                }
                copy[PdfNames.Annots] = annotsCopy;
            }
            return copy;
        }
        /// <summary>
        /// The parser over the shared stream; it carries the handler OpenStore assigned.
        /// </summary>
        internal OutlineDictionary NavigateDialog
        {
            get
            {
                return this.parser;
            }
        }
        /// <summary>
        /// The handler last built by OpenStore, CheckClient or ReplaceCommand.
        /// </summary>
        internal PdfSecurityHandler CloseTreeNode
        {
            get
            {
                return this.securityHandler;
            }
        }
        /// <summary>
        /// The three characters ResolvePackage read after the header marker, or null when no header
        /// was found.
        /// </summary>
        internal string RegisterContext
        {
            get
            {
                return this.version;
            }
        }
        internal long ReduceCondition
        {
            get
            {
                return this.startXref;
            }
        }
        /// <summary>
        /// Meaningful only once SelectEditor has parsed a section; false before that.
        /// </summary>
        internal bool HideNode
        {
            get
            {
                return this.usesXrefStreams;
            }
        }
        internal FormContext ShowTextFile
        {
            get
            {
                return this.catalog;
            }
        }
        /// <summary>
        /// Set by IncreaseDomain; null until then or when the catalog has no optional content.
        /// </summary>
        internal PdfCosDictionary RegisterTreeNode
        {
            get
            {
                return this.optionalContent;
            }
        }
        internal PdfCosDictionary LoadMemory
        {
            get
            {
                return this.acroForm;
            }
        }
        internal PdfCosDictionaryContainer CheckTeltanex
        {
            get
            {
                return this.info;
            }
        }
        /// <summary>
        /// Returns whichever array is current, which during DisableComponent with clone and no
        /// keepXref is the temporary copy.
        /// </summary>
        internal PdfXrefEntry[] ChangeProject
        {
            get
            {
                return this.xref;
            }
        }
        internal List<PdfCosDictionaryContainer> ShowMenu
        {
            get
            {
                return this.pages;
            }
        }
        /// <summary>
        /// The setter overrides the bound used by every page index check without touching the tree.
        /// </summary>
        internal int SaveDisk
        {
            set
            {
                this.pageCount = value;
            }
            get
            {
                return this.pageCount;
            }
        }
        /// <summary>
        /// The xref array's length, one more than the highest object number it can hold. Reading it
        /// before any section is parsed fails on the null array.
        /// </summary>
        internal long CleanForm
        {
            get
            {
                return this.xref.Length;
            }
        }
        /// <summary>
        /// Checks that the stream opens as a PDF, and leaves it ready for the other loaders when it
        /// does. The header must sit within the first 1024 bytes, startxref must be positive, the
        /// section chain must parse, and every 'n' entry must point inside the file. Root must then
        /// resolve to a container with an indirect Pages. With loadSecurity, OpenStore builds the
        /// handler from password and Pages must also resolve to a container; without it, a
        /// PluginManager is used and Pages is not resolved. Failures return false; only OpenStore
        /// can throw.
        /// </summary>
        internal bool ReplaceCommand(string password, bool loadSecurity)
        {
            bool valid = false;
            int headerOffset = this.ResolvePackage();
            if (headerOffset >= 0)
            {
                this.startXref = this.OrderPartition();
                if (this.startXref > 0 && this.UpdateQueue(this.buffer, this.startXref, headerOffset))
                {
                    valid = true;
                    for (int i = 0; i < this.xref.Length; i++)
                    {
                        if (this.xref[i] != null && this.xref[i].Type == 'n')
                        {
                            // A single in-file entry whose offset lies outside the stream marks
                            // the whole table as unusable.
                            if (this.xref[i].Offset >= 0 && this.xref[i].Offset < this.stream.Length)
                            {
                                continue;
                            }
                            valid = false;
                            break;
                        }
                    }
                }
            }
            if (valid)
            {
                if (loadSecurity)
                {
                    this.OpenStore(password);
                }
                else
                {
                    this.securityHandler = new PluginManager();
                }
                PdfCosDictionaryContainer root = null;
                PdfCosIndirectReference rootReference =
this.trailers[0][PdfNames.Root] as PdfCosIndirectReference;
                if (rootReference != null)
                {
                    root = this.NavigateForm(rootReference,
this.securityHandler, true, "") as PdfCosDictionaryContainer;
                }
                valid = root != null;
                if (valid)
                {
                    PdfCosIndirectReference pagesReference =
root[PdfNames.Pages] as PdfCosIndirectReference;
                    valid = pagesReference != null;
                    // The non-short-circuit & gives the same result as && here, because
                    // NavigateForm runs only inside the block.
                    if (valid & loadSecurity)
                    {
                        valid = this.NavigateForm(pagesReference, this.securityHandler, true,
"") is PdfCosDictionaryContainer;
                    }
                }
            }
            return valid;
        }
        /// <summary>
        /// Ensures xref has at least size slots, creating it or growing it while keeping existing
        /// entries; it never shrinks. Example: a first call with 10 and a later one with 25 leave
        /// 25 slots with the first 10 unchanged.
        /// </summary>
        private void OrderResource(long size)
        {
            if (this.xref == null)
            {
                this.xref = new PdfXrefEntry[size];
            }
            else
            {
                if (size > this.xref.Length)
                {
                    PdfXrefEntry[] grown = new PdfXrefEntry[size];
                    Array.Copy(this.xref, 0, grown, 0, this.xref.Length);
                    this.xref = grown;
                }
            }
        }
        /// <summary>
        /// Reads up to 1024 bytes from the start and returns the index of the header marker, or a
        /// negative value when it is absent. A non-zero result means bytes come before the header;
        /// SelectEditor and CloseAspect use it to shift file offsets. The three bytes after the
        /// marker become version.
        /// </summary>
        internal int ResolvePackage()
        {
            this.stream.Seek(0, SeekOrigin.Begin);
            this.stream.Read(this.buffer, 0, 1024);
            byte[] header = { (byte)'%', (byte)'P', (byte)'D', (byte)'F', (byte)'-' };
            int headerOffset = ContextContext.RebuildConfig(this.buffer, 0, header);
            if (headerOffset >= 0)
            {
                this.version = SymbolEditor.SavePartition.OpenStore(this.buffer, headerOffset + 5, 3);
            }
            return headerOffset;
        }
        /// <summary>
        /// Reads the last 4096 bytes (or the whole file if shorter) and scans backwards, so the
        /// last startxref keyword in that window wins. The bytes ContextContext.DeleteBookmark
        /// accepts are skipped after the keyword, and the following run of ASCII digits is
        /// converted by TemplateConverter.AllocateContext. When no keyword is found the result is
        /// -1.
        /// </summary>
        internal long OrderPartition()
        {
            byte[] tail = new byte[4096];
            long result = -1;
            long start = this.stream.Length < tail.Length ? 0 : this.stream.Length - tail.Length;
            this.stream.Seek(start, SeekOrigin.Begin);
            int read = this.stream.Read(tail, 0, tail.Length);
            if (read > 0)
            {
                byte[] keyword = { (byte)'s', (byte)'t', (byte)'a', (byte)'r',
(byte)'t', (byte)'x', (byte)'r', (byte)'e', (byte)'f' };
                for (int i = read - keyword.Length; i >= 0; i--)
                {
                    if (ContextContext.DeployPartition(tail, i, keyword, 0, keyword.Length))
                    {
                        // 9 is the keyword's length, so i now points just past it.
                        i += 9;
                        while (i < read && ContextContext.DeleteBookmark(tail[i]))
                        {
                            i++;
                        }
                        int numberStart = i;
                        for (; i < read && (tail[i] >= (byte)'0' && tail[i] <= (byte)'9'); i++)
                        {
                        }
                        result = (long)TemplateConverter.AllocateContext(tail, numberStart, i - numberStart);
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Parses the section at offset and then, recursively, the sections its trailer names under
        /// the RebuildConfig(449724) and RebuildConfig(449741) keys. Because section parsing fills
        /// only empty slots, the section parsed first keeps its entries. Example: the newest
        /// section at 9000 names one at 4000, which names none. 9000 is parsed first and its
        /// trailer stays trailers[0], then 4000 fills only the numbers 9000 left empty.
        /// </summary>
        internal bool UpdateQueue(byte[] workBuffer, long offset, int headerOffset)
        {
            if (this.SelectEditor(workBuffer, offset, headerOffset))
            {
                // The trailer just appended by SelectEditor is taken before recursing, since the
                // recursion appends more.
                PdfCosDictionary trailer = this.trailers[this.trailers.Count - 1];
                long previousOffset = (long)trailer.DisposeFile(StubEventArgs.RebuildConfig(449724), -1);
                if (previousOffset > 0)
                {
                    // A section naming itself as its predecessor ends the walk with failure rather
                    // than recursing without end.
                    if (previousOffset == offset)
                    {
                        return false;
                    }
                    if (!this.UpdateQueue(workBuffer, previousOffset, headerOffset))
                    {
                        return false;
                    }
                }
                long streamOffset = (long)trailer.DisposeFile(StubEventArgs.RebuildConfig(449741), -1);
                // The second offset is followed only after the whole first chain, so its section
                // fills only numbers that chain left empty. It must also lie inside the file.
                if (streamOffset > 0)
                {
                    if (streamOffset == offset || streamOffset >= this.stream.Length)
                    {
                        return false;
                    }
                    if (!this.UpdateQueue(workBuffer, streamOffset, headerOffset))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Parses one cross-reference section at offset: a table when the first byte after the
        /// skipped bytes is 'x', a stream object when it is a digit. If that fails and the header
        /// is not at byte 0, a second attempt reads at offset plus the header offset and shifts
        /// in-file positions by the same amount. Example: header at byte 12, section pointer 500:
        /// if nothing parses at 500, the retry reads at 512 and adds 12 to every 'n' offset.
        /// </summary>
        internal bool SelectEditor(byte[] workBuffer, long offset, int headerOffset)
        {
            bool found = false;
            int shift = 0;
            for (int attempt = 0; attempt < 2; attempt++)
            {
                this.stream.Seek(offset, SeekOrigin.Begin);
                int current = this.stream.ReadByte();
                while (ContextContext.DeleteBookmark(current))
                {
                    current = this.stream.ReadByte();
                }
                // Steps back one byte so the tokenizer starts at the first byte that was not
                // skipped.
                this.stream.Seek(-1, SeekOrigin.Current);
                if (current == 'x')
                {
                    if (!this.xrefKindKnown)
                    {
                        this.xrefKindKnown = true;
                        this.usesXrefStreams = false;
                    }
                    found = this.EditSelection(workBuffer, shift);
                }
                else if (current >= '0' && current <= '9')
                {
                    if (!this.xrefKindKnown)
                    {
                        this.xrefKindKnown = true;
                        this.usesXrefStreams = true;
                    }
                    found = this.DisconnectBitmap(workBuffer, shift);
                }
                if (found || headerOffset == 0)
                {
                    break;
                }
                offset += headerOffset;
                shift = headerOffset;
            }
            return found;
        }
        /// <summary>
        /// Parses a classic table at the current position into xref and appends its trailer. It
        /// expects a childId token, then subsections of a first number and a count, each followed
        /// by count entries of offset, generation and type byte. The table must be followed by a
        /// currentGenerator token, a uriSet token and a dictionary. Any unexpected token returns
        /// false, keeping the entries already stored.
        /// </summary>
        private bool EditSelection(byte[] workBuffer, int shift)
        {
            MemoryDictionary tokenType;
            int length = this.parser.DeleteConnection.JoinNode(workBuffer, out
tokenType);
            if (tokenType != MemoryDictionary.childId)
            {
                return false;
            }
            while (true)
            {
                this.parser.DeleteConnection.DeleteConnection();
                // A subsection header must start with a digit, so any other byte ends the table.
                int next = this.stream.Peek();
                if (next < '0' || next > '9')
                {
                    break;
                }
                length = this.parser.DeleteConnection.JoinNode(workBuffer, out
tokenType);
                if (tokenType != MemoryDictionary.lineLength)
                {
                    return false;
                }
                int first = (int)TemplateConverter.AllocateContext(workBuffer, 0, length);
                length = this.parser.DeleteConnection.JoinNode(workBuffer, out
tokenType);
                if (tokenType != MemoryDictionary.lineLength)
                {
                    return false;
                }
                int count = (int)TemplateConverter.AllocateContext(workBuffer, 0, length);
                // first + count is added in long arithmetic, and a subsection reaching past the
                // file's byte length is rejected before OrderResource allocates that many slots.
                if (first < 0 || count < 0 || (long)first + count > this.stream.Length)
                {
                    return false;
                }
                this.OrderResource(first + count);
                for (int objectNumber = first; objectNumber < first + count; objectNumber++)
                {
                    length = this.parser.DeleteConnection.JoinNode(workBuffer, out
tokenType);
                    if (tokenType != MemoryDictionary.lineLength)
                    {
                        return false;
                    }
                    long entryOffset = (long)TemplateConverter.AllocateContext(workBuffer, 0, length);
                    length = this.parser.DeleteConnection.JoinNode(workBuffer, out
tokenType);
                    if (tokenType != MemoryDictionary.lineLength)
                    {
                        return false;
                    }
                    int generation = (int)TemplateConverter.AllocateContext(workBuffer, 0, length);
                    length = this.parser.DeleteConnection.JoinNode(workBuffer, out
tokenType);
                    // The type is the first byte of the third token, such as 'n' or 'f'.
                    char entryType = (char)workBuffer[0];
                    // When a subsection that starts at 1 opens with an entry of offset 0,
                    // generation 65535 and type 'f', that entry is stored as object 0 and the
                    // following entries are numbered from 1.
                    if (entryOffset == 0 && generation == 65535 && entryType == 'f' && objectNumber == 1)
                    {
                        objectNumber = 0;
                    }
                    // Only empty slots are filled. UpdateQueue parses the newest section first, so
                    // a number keeps its latest entry and older sections cannot overwrite it.
                    if (this.xref[objectNumber] == null)
                    {
                        // shift is 0 on the first attempt and the header offset on the retry,
                        // turning positions counted from the header into file positions.
                        this.xref[objectNumber] = new PdfXrefEntry(entryOffset + shift, generation, entryType);
                    }
                }
            }
            if (this.xref == null || this.xref.Length == 0)
            {
                return false;
            }
            length = this.parser.DeleteConnection.JoinNode(workBuffer, out
tokenType);
            if (tokenType != MemoryDictionary.currentGenerator)
            {
                return false;
            }
            length = this.parser.DeleteConnection.JoinNode(workBuffer, out
tokenType);
            if (tokenType != MemoryDictionary.uriSet)
            {
                return false;
            }
            PdfCosDictionary trailer = this.parser.AllocateContext(workBuffer, 0, 0);
            if (trailer == null)
            {
                return false;
            }
            // The trailer dictionary is stored as the PdfCosStream that CloseAspect returns, like
            // the trailers from stream sections.
            PdfCosStream trailerStream = trailer.CloseAspect();
            this.trailers.Add(trailerStream);
            return true;
        }
        /// <summary>
        /// Parses a cross-reference stream object at the current position and decodes its entries.
        /// The object is added to trailers before its size is checked, so it stays there even when
        /// false is returned. Its size value and its ResolvePackage must lie between 0 and the
        /// file's byte length, and xref is grown to cover both.
        /// </summary>
        internal bool DisconnectBitmap(byte[] workBuffer, int shift)
        {
            bool found = false;
            PdfCosStream xrefStream = this.parser.JoinNode(workBuffer, true,
"") as PdfCosStream;
            if (xrefStream != null)
            {
                this.trailers.Add(xrefStream);
                int size = xrefStream.OrderComponent(StubEventArgs.RebuildConfig(25589), 0);
                if (size < 0 || size > this.stream.Length)
                {
                    return false;
                }
                if (xrefStream.ResolvePackage < 0 || xrefStream.ResolvePackage >= this.stream.Length)
                {
                    return false;
                }
                this.OrderResource(size);
                if (xrefStream.ResolvePackage >= this.xref.Length)
                {
                    this.OrderResource(xrefStream.ResolvePackage + 1);
                }
                found = this.CopyAspect(xrefStream, size, shift);
            }
            return found;
        }
        /// <summary>
        /// Decodes a cross-reference stream's binary rows using its widths array. Without the
        /// RebuildConfig(449752) array, one run of size entries starting at 0 is decoded. With it,
        /// each (first, count) pair is decoded in order, a trailing odd element is ignored, and the
        /// returned flag comes from the final pair.
        /// </summary>
        internal bool CopyAspect(PdfCosStream xrefStream, int size, int shift)
        {
            bool result = false;
            PdfCosArray widths = xrefStream[StubEventArgs.RebuildConfig(13692)] as PdfCosArray;
            if (widths != null)
            {
                int typeWidth = widths.ChangeProject(0);
                int offsetWidth = widths.ChangeProject(1);
                int generationWidth = widths.ChangeProject(2);
                PdfBlockStream data = xrefStream.DecodedStream as PdfBlockStream;
                PdfCosArray sections = xrefStream[StubEventArgs.RebuildConfig(449752)] as PdfCosArray;
                if (sections == null)
                {
                    result = this.CleanDialog(data, 0, size, typeWidth,
offsetWidth, generationWidth, shift);
                }
                else
                {
                    for (int i = 0; i + 1 < sections.Length; i += 2)
                    {
                        int first = sections.ChangeProject(i);
                        int count = sections.ChangeProject(i + 1);
                        result = this.CleanDialog(data, first, count, typeWidth, offsetWidth, generationWidth, shift);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Reads count rows of typeWidth, offsetWidth and generationWidth bytes, each field
        /// big-endian, and stores entries for first onward in empty slots only. Rows for filled
        /// slots are still read, which keeps the data position aligned with the next row. A zero
        /// type width means type 1. Example: widths [1 2 1] and bytes 01 00 1F 00 give type 1
        /// ('n'), offset 31 and generation 0.
        /// </summary>
        internal bool CleanDialog(PdfBlockStream data, int first, int count, int typeWidth, int offsetWidth, int generationWidth, int shift)
        {
            int type = 0;
            int offset = 0;
            int generation = 0;
            // The range check subtracts rather than adds, so a large first plus count cannot
            // overflow int.
            if (first < 0 || count < 0 || count > this.xref.Length - first)
            {
                return false;
            }
            for (int objectNumber = first; objectNumber < first + count;
objectNumber++)
            {
                type = offset = generation = 0;
                for (int j = 0; j < typeWidth; j++)
                {
                    type = (type << 8) + data.ReadByte();
                }
                for (int j = 0; j < offsetWidth; j++)
                {
                    offset = (offset << 8) + data.ReadByte();
                }
                for (int j = 0; j < generationWidth; j++)
                {
                    generation = (generation << 8) + data.ReadByte();
                }
                if (this.xref[objectNumber] == null)
                {
                    int typeValue = typeWidth != 0 ? type : 1;
                    char entryType;
                    switch (typeValue)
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
                    long entryOffset = offsetWidth != 0 ? offset : 0;
                    // Only in-file entries are shifted. For type 2 the offset field holds an
                    // object stream number, and for type 0 it is not a position.
                    if (entryType == 'n')
                    {
                        entryOffset += shift;
                    }
                    int entryGeneration = generationWidth != 0 ? generation : 0;
                    this.xref[objectNumber] = new PdfXrefEntry(entryOffset, entryGeneration, entryType);
                }
            }
            return true;
        }
        /// <summary>
        /// Resolves a reference through the xref cache and returns null for number 0, numbers
        /// outside the array and undefined slots. An uncached in-file object is parsed at its
        /// offset by this.parser, which uses the handler OpenStore gave it. A member of an object
        /// stream is found by resolving that stream, unpacking all its objects and wrapping a
        /// dictionary result as a numbered container. A cached stream flagged with BuildDialog is
        /// parsed again when loadStreams is set. Example: an 'o' entry for object 12 with Offset 7
        /// resolves object 7 and returns what DisposeFile stored in entry 12.
        /// </summary>
        internal PdfCosObject NavigateForm(PdfCosIndirectReference reference, PdfSecurityHandler handler, bool loadStreams = true, string context = "")
        {
            PdfCosObject result = null;
            Dictionary<int, PdfCosStream> pendingStreams = new Dictionary<int, PdfCosStream>();
            long objectNumber = reference.ObjectNumber;
            if (objectNumber > 0 && objectNumber < this.xref.Length)
            {
                PdfXrefEntry entry = this.xref[objectNumber];
                if (entry != null)
                {
                    result = entry.ReferencedObject;
                    PdfCosStream cachedStream = result as PdfCosStream;
                    bool reload = (cachedStream != null && cachedStream.BuildDialog) && loadStreams;
                    if (result == null || reload)
                    {
                        char entryType = entry.Type;
                        switch (entryType)
                        {
                            case 'n':
                                this.stream.Seek(entry.Offset, SeekOrigin.Begin);
                                result = this.parser.JoinNode(this.buffer, loadStreams, context);
                                PdfCosDictionaryContainer container = result as PdfCosDictionaryContainer;
                                if (container != null)
                                {
                                    container.FileOffset = entry.Offset;
                                }
                                PdfCosStream parsedStream = result as PdfCosStream;
                                // A stream with a data offset but no data read yet is queued, and
                                // FormatMenu reads it once parsing is done.
                                if (parsedStream != null && parsedStream.TestFile > 0 && parsedStream.InternalStream == null && loadStreams)
                                {
                                    pendingStreams[(int)objectNumber] = parsedStream;
                                }
                                break;
                            case 'o':
                                PdfCosIndirectReference objectStreamReference = new PdfCosIndirectReference((int)entry.Offset, 0);
                                // handler is only forwarded here; the in-file case above parses
                                // through this.parser regardless of the argument.
                                PdfCosStream objectStream = this.NavigateForm(objectStreamReference,
handler, true, "") as PdfCosStream;
                                if (objectStream != null)
                                {
                                    this.DisposeFile(objectStream, (int)objectNumber);
                                    result = this.xref[objectNumber].ReferencedObject;
                                    PdfCosDictionary dictionary = result as PdfCosDictionary;
                                    if (dictionary != null)
                                    {
                                        PdfCosDictionaryContainer wrapped = new PdfCosDictionaryContainer(dictionary);
                                        wrapped.ResolvePackage = objectNumber;
                                        wrapped.OriginalObjectNumber = objectNumber;
                                        this.xref[objectNumber].ReferencedObject = wrapped;
                                        result = wrapped;
                                    }
                                }
                                break;
                            case 'f':
                                result = PdfCosNull.CloneDeployment;
                                break;
                        }
                        // The result is cached even when it is null, which leaves the slot looking
                        // unloaded for the next call.
                        entry.ReferencedObject = result;
                    }
                }
            }
            if (pendingStreams.Count > 0)
            {
                this.FormatMenu(pendingStreams);
            }
            return result;
        }
        /// <summary>
        /// Unpacks an object stream's decoded data. The header holds count pairs of object number
        /// and offset, and each offset is added to the stream's first data position to locate the
        /// object. A parsed object is stored only when the target entry is type 'o' and names this
        /// same stream, so a copy left in an older object stream never overwrites a newer
        /// definition. count is clamped to between 0 and the decoded length, so a corrupt header
        /// cannot force a huge allocation.
        /// </summary>
        private void DisposeFile(PdfCosStream objectStream, int index)
        {
            int count = objectStream.OrderComponent(StubEventArgs.RebuildConfig(15551), 0);
            int first = objectStream.OrderComponent(StubEventArgs.RebuildConfig(449765), 0);
            PdfBlockStream data = objectStream.DecodedStream as PdfBlockStream;
            long available = data != null ? data.Length : 0L;
            if (count < 0)
            {
                count = 0;
            }
            else if (count > available)
            {
                count = (int)available;
            }
            int[] numbers = new int[count];
            int[] offsets = new int[count];
            OutlineDictionary objectParser = new OutlineDictionary(data);
            MemoryDictionary tokenType = MemoryDictionary.lineLength;
            for (int i = 0; i < count; i++)
            {
                // A separate parser over the decoded bytes reads the header, so the file position
                // used by this.parser is not moved. A token that is not a number leaves that slot
                // at 0.
                int length = objectParser.DeleteConnection.JoinNode(this.buffer, out tokenType);
                if (tokenType == MemoryDictionary.lineLength)
                {
                    numbers[i] = (int)TemplateConverter.AllocateContext(this.buffer, 0, length);
                }
                length = objectParser.DeleteConnection.JoinNode(this.buffer, out tokenType);
                if (tokenType == MemoryDictionary.lineLength)
                {
                    offsets[i] = (int)TemplateConverter.AllocateContext(this.buffer, 0, length);
                }
            }
            for (int i = 0; i < count; i++)
            {
                // Number 0, numbers outside xref, a negative first or a negative offset skip the
                // pair. Example: pairs 12 0 and 13 40 with first 20 place object 12 at decoded
                // byte 20 and object 13 at byte 60.
                if (numbers[i] >= 1 && numbers[i] < this.xref.Length && first >= 0 && offsets[i] >= 0)
                {
                    data.Seek((long)first + offsets[i], SeekOrigin.Begin);
                    PdfCosObject parsed = objectParser.FormatResource(this.buffer, numbers[i]);
                    if (this.xref[numbers[i]] != null)
                    {
                        if (this.xref[numbers[i]].Type == 'o')
                        {
                            if (this.xref[numbers[i]].Offset == objectStream.ResolvePackage)
                            {
                                this.xref[numbers[i]].ReferencedObject = parsed;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Resolves every reference inside every loaded object and inside pages that have no object
        /// number of their own. Unresolvable references become PdfCosNull.CloneDeployment. Objects
        /// loaded during the loop are themselves visited later if their number comes after the
        /// current index.
        /// </summary>
        internal void OrderComponent()
        {
            for (int i = 0; i < this.xref.Length; i++)
            {
                if (this.xref[i] != null && this.xref[i].ReferencedObject != null)
                {
                    PdfCosObjectType type = this.xref[i].ReferencedObject.Type;
                    switch (type)
                    {
                        case PdfCosObjectType.Dictionary:
                        case PdfCosObjectType.Cos:
                            this.FindAddin(this.xref[i].ReferencedObject as PdfCosDictionary);
                            continue;
                        case PdfCosObjectType.Array:
                            this.InsertStub(this.xref[i].ReferencedObject as PdfCosArray);
                            continue;
                    }
                }
            }
            for (int i = 0; i < this.pages.Count; i++)
            {
                if (this.pages[i].OriginalObjectNumber == 0)
                {
                    this.FindAddin(this.pages[i]);
                }
            }
        }
        /// <summary>
        /// Replaces each indirect value in dictionary with its target and descends into inline
        /// dictionaries and arrays. A freshly resolved target is not descended into in the same
        /// call, so reference cycles cannot recurse here.
        /// </summary>
        internal void FindAddin(PdfCosDictionary dictionary)
        {
            foreach (string key in dictionary.Keys)
            {
                PdfCosObjectType type = dictionary[key].Type;
                switch (type)
                {
                    case PdfCosObjectType.IndirectReference:
                        PdfCosObject resolved = this.NavigateForm(dictionary[key] as PdfCosIndirectReference, this.securityHandler, true, "");
                        if (resolved == null)
                        {
                            resolved = PdfCosNull.CloneDeployment;
                        }
                        dictionary[key] = resolved;
                        continue;
                    case PdfCosObjectType.Dictionary:
                        this.FindAddin(dictionary[key] as PdfCosDictionary);
                        continue;
                    case PdfCosObjectType.Array:
                        this.InsertStub(dictionary[key] as PdfCosArray);
                        continue;
                }
            }
        }
        /// <summary>
        /// The array counterpart of FindAddin, with the same rules: references are replaced by
        /// their targets, and only inline dictionaries and arrays are descended.
        /// </summary>
        private void InsertStub(PdfCosArray array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                PdfCosObjectType type = array[i].Type;
                switch (type)
                {
                    case PdfCosObjectType.IndirectReference:
                        PdfCosObject resolved = this.NavigateForm(array[i] as PdfCosIndirectReference, this.securityHandler, true, "");
                        if (resolved == null)
                        {
                            resolved = PdfCosNull.CloneDeployment;
                        }
                        array[i] = resolved;
                        break;
                    case PdfCosObjectType.Dictionary:
                        this.FindAddin(array[i] as PdfCosDictionary);
                        break;
                    case PdfCosObjectType.Array:
                        this.InsertStub(array[i] as PdfCosArray);
                        break;
                }
            }
        }
        /// <summary>
        /// Position of objectNumber in pageObjectNumbers, or -1 when absent.
        /// </summary>
        internal int JoinIcon(long objectNumber)
        {
            return this.pageObjectNumbers.IndexOf(objectNumber);
        }
        /// <summary>
        /// Finds page index by descending the tree and skipping whole subtrees by their counts,
        /// without resolving the kids of skipped subtrees. An index outside 0 to pageCount - 1
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        internal PdfCosDictionary DisconnectTeltanex(int index)
        {
            if (index < 0 || index >= this.pageCount)
            {
                throw new ArgumentOutOfRangeException(StubEventArgs.RebuildConfig(449663));
            }
            PdfCosDictionary pageTree = this.catalog[PdfNames.Pages] as PdfCosDictionary;
            int counter = 0;
            return this.DisconnectTeltanex(pageTree, index, ref counter);
        }
        /// <summary>
        /// counter holds how many pages lie before node. A node is a leaf when its type value
        /// equals the RebuildConfig(449778) text or it has no Kids, and it matches when counter
        /// equals index. Example: root kids A (count 3) and B (count 2), index 4. A covers 0 to 2
        /// and is skipped, so counter becomes 3. In B, the first leaf is at 3 and does not match,
        /// so counter becomes 4, and the second leaf matches.
        /// </summary>
        private PdfCosDictionary DisconnectTeltanex(PdfCosDictionary node, int index, ref int counter)
        {
            if (node.InsertStub(StubEventArgs.RebuildConfig(23494), "") == StubEventArgs.RebuildConfig(449778) || node[PdfNames.Kids] == null)
            {
                if (index == counter)
                {
                    return node;
                }
            }
            // A node without the count key counts as 1, which makes every leaf take one slot.
            int count = node.OrderComponent(StubEventArgs.RebuildConfig(634), 1);
            if (index >= counter && index < counter + count)
            {
                PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
                if (kids == null)
                {
                    PdfCosIndirectReference kidsReference = node[PdfNames.Kids] as PdfCosIndirectReference;
                    if (kidsReference != null)
                    {
                        kids = this.NavigateForm(kidsReference, this.securityHandler, true, "") as PdfCosArray;
                    }
                }
                if (kids == null)
                {
                    return null;
                }
                PdfCosDictionary kid = null;
                for (int i = 0; i < kids.Length; i++)
                {
                    kid = kids[i] as PdfCosDictionary;
                    if (kid == null)
                    {
                        PdfCosIndirectReference kidReference = kids[i] as PdfCosIndirectReference;
                        if (kidReference != null)
                        {
                            kid = this.NavigateForm(kidReference, this.securityHandler, true, "") as PdfCosDictionary;
                        }
                    }
                    kid = this.DisconnectTeltanex(kid, index, ref counter);
                    if (kid != null)
                    {
                        return kid;
                    }
                }
            }
            else
            {
                counter = counter + count;
            }
            return null;
        }
        /// <summary>
        /// Walks the graph below root with an explicit stack, replacing references with their
        /// targets so nested values become direct. A reference whose container target has the
        /// RebuildConfig(449778) type, or in dictionaries also the RebuildConfig(449789) type, is
        /// kept as a reference and not descended. Values already inline as containers are pushed
        /// only when UnregisterAssembly is set. A container is therefore walked when it is first
        /// swapped in for a reference, and this is what ends the walk on cyclic graphs. With
        /// detach, every container popped gets ResolvePackage 0 and the RegisterTreeNode flag.
        /// </summary>
        internal void ExtractStore(PdfCosObject root, bool detach, bool loadStreams)
        {
            Stack<PdfCosObject> pending = new Stack<PdfCosObject>();
            pending.Push(root);
            bool shared = false;
            while (pending.Count > 0)
            {
                PdfCosObject current = pending.Pop();
                PdfCosObjectType currentType = current.Type;
                switch (currentType)
                {
                    case PdfCosObjectType.Dictionary:
                    case PdfCosObjectType.Cos:
                        if (current.Type == PdfCosObjectType.Cos && detach)
                        {
                            ((PdfCosDictionaryContainer)current).ResolvePackage = 0;
                            ((PdfCosDictionaryContainer)current).RegisterTreeNode = true;
                        }
                        PdfCosDictionary dictionary = current as PdfCosDictionary;
                        string[] keys = dictionary.Keys;
                        for (int i = 0; i < keys.Length; i++)
                        {
                            current = dictionary[keys[i]];
                            currentType = current.Type;
                            // shared comes from the stored value, or from the resolved object once
                            // the reference is replaced, and forces a push whatever the type.
                            shared = current.UnregisterAssembly;
                            if (currentType == PdfCosObjectType.IndirectReference)
                            {
                                current = this.NavigateForm(current as PdfCosIndirectReference, this.securityHandler, loadStreams, "");
                                if (current != null)
                                {
                                    PdfCosObject original = dictionary[keys[i]];
                                    currentType = current.Type;
                                    dictionary[keys[i]] = current;
                                    if (current.Type == PdfCosObjectType.Cos)
                                    {
                                        current = current as PdfCosDictionaryContainer;
                                        currentType = PdfCosObjectType.Dictionary;
                                        string nodeType = (current as PdfCosDictionary).InsertStub(StubEventArgs.RebuildConfig(23494), "");
                                        if ((nodeType == StubEventArgs.RebuildConfig(449778))
|| (nodeType == StubEventArgs.RebuildConfig(449789)))
                                        {
                                            // Marking the type as a reference keeps this value off
                                            // the stack, and the original reference is put back in
                                            // the dictionary.
                                            currentType = PdfCosObjectType.IndirectReference;
                                            dictionary[keys[i]] = original;
                                        }
                                    }
                                    shared = current.UnregisterAssembly;
                                }
                            }
                            if ((currentType == PdfCosObjectType.Array || currentType == PdfCosObjectType.Dictionary) || shared)
                            {
                                pending.Push(current);
                            }
                        }
                        dictionary.RegisterTreeNode = false;
                        break;
                    case PdfCosObjectType.Array:
                        PdfCosArray array = current as PdfCosArray;
                        for (int i = 0; i < array.Length; i++)
                        {
                            current = array[i];
                            PdfCosObjectType itemType = current.Type;
                            if (itemType == PdfCosObjectType.IndirectReference)
                            {
                                current = this.NavigateForm(current as PdfCosIndirectReference, this.securityHandler, loadStreams, "");
                                if (current != null)
                                {
                                    if (current.Type == PdfCosObjectType.Cos)
                                    {
                                        if ((current as PdfCosDictionary).InsertStub(StubEventArgs.RebuildConfig(23494), "") != StubEventArgs.RebuildConfig(449778))
                                        {
                                            array[i] = current;
                                            itemType = PdfCosObjectType.Dictionary;
                                        }
                                    }
                                    else
                                    {
                                        itemType = current.Type;
                                        array[i] = current;
                                    }
                                }
                            }
                            if (itemType == PdfCosObjectType.Array || itemType == PdfCosObjectType.Dictionary)
                            {
                                // The identity check stops an array that contains itself from
                                // being pushed again.
                                if ((object)current != (object)array)
                                {
                                    pending.Push(current);
                                }
                            }
                        }
                        array.RegisterTreeNode = false;
                        break;
                }
            }
        }
        /// <summary>
        /// Rebuilds xref and trailers by scanning every token from offset to the end marker, for
        /// files whose cross-reference data cannot be used. Each pair of number tokens followed by
        /// a rootKeywords token records an object at the first number's position. Objects of the
        /// RebuildConfig(449802) type and uriSet dictionaries become trailers, inserted at index 0
        /// so the last one found is trailers[0]. Scanned positions overwrite earlier ones, so the
        /// last definition in the file wins. Streams among the trailers then supply entries only
        /// for numbers the scan did not find.
        /// </summary>
        internal bool CloseAspect(long offset)
        {
            this.stream.Position = offset;
            long start = this.stream.Position;
            this.stream.Read(this.buffer, 0, 1024);
            this.stream.Position = start;
            byte[] header = { (byte)'%', (byte)'P', (byte)'D', (byte)'F', (byte)'-' };
            int headerOffset = ContextContext.RebuildConfig(this.buffer, 0, header);
            if (headerOffset >= 0)
            {
                // Skipping 8 bytes passes the five-byte marker and the three version bytes.
                this.stream.Position = start + headerOffset + 8;
            }
            PdfCosObject encrypt = null;
            PdfCosObject id = null;
            PdfCosObject root = null;
            PdfCosObject info = null;
            PdfCosObject prev = null;
            long tokenPosition = 0;
            long previousNumber = 0;
            long maxObjectNumber = 0;
            long lastNumber = 0;
            long previousPosition = 0;
            long lastPosition = 0;
            List<long[]> objects = new List<long[]>();
            int length = 0;
            MemoryDictionary tokenType;
            do
            {
                tokenPosition = this.stream.Position;
                length = this.parser.DeleteConnection.JoinNode(this.buffer,
out tokenType);
                if (tokenType == MemoryDictionary.lineLength)
                {
                    previousPosition = lastPosition;
                    previousNumber = lastNumber;
                    lastPosition = tokenPosition;
                    // Only the last two numbers and their positions are kept. Example: 12 0 at
                    // positions 500 and 503 followed by rootKeywords record object 12, generation
                    // 0, offset 500.
                    lastNumber = (int)TemplateConverter.AllocateContext(this.buffer, 0, length);
                }
                if (tokenType == MemoryDictionary.rootKeywords)
                {
                    long[] entry =
{ previousNumber, lastNumber, previousPosition };
                    objects.Add(entry);
                    // The highest object number seen sizes xref and every trailer's Size, which is
                    // that number plus 1.
                    if (previousNumber > maxObjectNumber)
                    {
                        maxObjectNumber = previousNumber;
                    }
                    // GenerateRegistry consumes the object's dictionary and any stream data, so
                    // the scan resumes after it.
                    PdfCosDictionary dictionary = this.GenerateRegistry(ref encrypt,
ref id);
                    if (dictionary != null)
                    {
                        if (dictionary.GetKeyValueAsString(PdfNames.Type, "") == StubEventArgs.RebuildConfig(449802))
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
                            // The values collected so far carry over, so a later trailer without
                            // Root still receives the Root seen earlier.
                            PdfCosStream trailer = new PdfCosStream(dictionary.UpdateQueue);
                            trailer[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);
                            PdfCosStream xrefStream = dictionary as PdfCosStream;
                            if (xrefStream != null)
                            {
                                trailer.InternalStream = xrefStream.InternalStream;
                            }
                            trailer[PdfNames.Root] = root;
                            trailer[PdfNames.Encrypt] = encrypt;
                            trailer[PdfNames.Info] = info;
                            trailer[PdfNames.Prev] = prev;
                            trailer[PdfNames.ID] = id;
                            this.trailers.Insert(0, trailer);
                        }
                    }
                }
                if (tokenType == MemoryDictionary.uriSet)
                {
                    PdfCosDictionary dictionary = this.parser.AllocateContext(this.buffer, 0, 0);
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
                    PdfCosDictionary trailer = new PdfCosDictionary();
                    trailer[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);
                    trailer[PdfNames.Root] = root;
                    trailer[PdfNames.Encrypt] = encrypt;
                    trailer[PdfNames.Info] = info;
                    trailer[PdfNames.Prev] = prev;
                    trailer[PdfNames.ID] = id;
                    this.trailers.Insert(0, trailer);
                }
                if (tokenType == MemoryDictionary.reasonAvailable)
                {
                    // One byte is consumed after a reasonAvailable token before scanning
                    // continues.
                    this.stream.ReadByte();
                }
            } while (tokenType != MemoryDictionary.rootPath);
            this.OrderResource(maxObjectNumber + 1);
            for (int i = 0; i < objects.Count; i++)
            {
                long[] entry = objects[i];
                previousNumber = entry[0];
                lastNumber = entry[1];
                previousPosition = entry[2];
                // Assignment here is unconditional, so a later object with the same number
                // replaces an earlier one.
                this.xref[previousNumber] = new PdfXrefEntry(previousPosition, (int)lastNumber, 'n');
            }
            for (int i = 0; i < this.trailers.Count; i++)
            {
                PdfCosStream xrefStream = this.trailers[i] as PdfCosStream;
                if (xrefStream != null)
                {
                    int size = xrefStream.OrderComponent(StubEventArgs.RebuildConfig(25589), 0);
                    // CopyAspect fills only empty slots, so the scanned in-file entries are kept
                    // and the streams add the remaining entries.
                    this.CopyAspect(xrefStream, size, 0);
                }
            }
            // Object 0 always ends as a free entry, with offset 0 and generation 65536.
            this.xref[0] = new PdfXrefEntry(0, 65536, 'f');
            return true;
        }
        /// <summary>
        /// Parses the body after an object header during a CloseAspect scan and returns its
        /// dictionary, or null when the body is not a dictionary. Any stream data is skipped, or
        /// read when the object has the RebuildConfig(449802) type. The stream's size comes from
        /// the RebuildConfig(449862) key. A zero size becomes 1 when Length is indirect or the
        /// filter matches the RebuildConfig(13389) text, so the data branch below still runs. A
        /// null dictionary throws PdfInvalidDataException.
        /// </summary>
        private PdfCosDictionary GenerateRegistry(ref PdfCosObject encrypt, ref PdfCosObject id)
        {
            long streamLength = 0;
            long dataStart = 0;
            PdfCosDictionary dictionary = null;
            string type = null;
            MemoryDictionary tokenType;
            this.parser.DeleteConnection.JoinNode(this.buffer, out tokenType);
            if (tokenType == MemoryDictionary.uriSet)
            {
                dictionary = this.parser.AllocateContext(this.buffer, 0, 0);
                if (dictionary == null)
                {
                    throw new PdfInvalidDataException(StubEventArgs.RebuildConfig(449813));
                }
                type = dictionary.InsertStub(StubEventArgs.RebuildConfig(23494), "");
                if (type == StubEventArgs.RebuildConfig(449802))
                {
                    if (dictionary[PdfNames.Encrypt] != null)
                    {
                        encrypt = dictionary[PdfNames.Encrypt];
                    }
                    if (dictionary[PdfNames.ID] != null)
                    {
                        id = dictionary[PdfNames.ID];
                    }
                }
                string filter = dictionary.InsertStub(StubEventArgs.RebuildConfig(510), "");
                streamLength = dictionary.OrderComponent(StubEventArgs.RebuildConfig(449862), 0);
                if (streamLength == 0)
                {
                    if (dictionary[PdfNames.Length] is PdfCosIndirectReference || filter == StubEventArgs.RebuildConfig(13389))
                    {
                        streamLength++;
                    }
                }
            }
            long position = this.parser.DeleteBookmark.Position;
            this.parser.DeleteConnection.JoinNode(this.buffer, out tokenType);
            // A number token straight after the dictionary rewinds the parser's stream to before
            // that token and returns without looking for data.
            if (tokenType == MemoryDictionary.lineLength && dictionary != null)
            {
                this.parser.DeleteBookmark.Position = position;
                return dictionary;
            }
            // Other tokens are skipped until parentFilter, uriInstance, reasonAvailable or
            // rootPath appears.
            while (tokenType != MemoryDictionary.parentFilter && tokenType != MemoryDictionary.uriInstance && tokenType != MemoryDictionary.reasonAvailable && tokenType != MemoryDictionary.rootPath)
            {
                this.parser.DeleteConnection.JoinNode(this.buffer, out tokenType);
            }
            if (tokenType == MemoryDictionary.parentFilter)
            {
                int current = this.stream.ReadByte();
                // One line break after the keyword is consumed: a lone byte, or 13 followed by 10,
                // so the data starts at the next byte.
                if (current == 13)
                {
                    current = this.stream.Peek();
                    if (current == 10)
                    {
                        this.stream.ReadByte();
                    }
                }
                dataStart = this.stream.Position;
                if (streamLength > 0)
                {
                    if (type == StubEventArgs.RebuildConfig(449802))
                    {
                        // These objects keep their raw bytes inside a block stream on a
                        // PdfCosStream built from the dictionary, which CloseAspect turns into a
                        // trailer.
                        PdfCosStream xrefStream = new PdfCosStream(dictionary.UpdateQueue);
                        byte[] data = new byte[streamLength];
                        this.stream.Read(data, 0, data.Length);
                        PdfBlockStream block = new PdfBlockStream();
                        block.Write(data, 0, data.Length);
                        xrefStream.InternalStream = block;
                        dictionary = xrefStream;
                    }
                    else
                    {
                        this.stream.Position = dataStart + streamLength;
                        this.parser.DeleteConnection.JoinNode(this.buffer, out tokenType);
                        // When the declared size does not land on a propStoreHandle token, the
                        // code returns to the data start and slides a 6-byte window one byte at a
                        // time. The window stops when it matches the first six bytes of endstream
                        // or endobj, or at end of stream. With the placeholder size of 1 this
                        // search always runs.
                        if (tokenType != MemoryDictionary.propStoreHandle)
                        {
                            this.stream.Position = dataStart;
                            byte[] endStream = { (byte)'e', (byte)'n', (byte)'d', (byte)'s', (byte)'t', (byte)'r', (byte)'e', (byte)'a', (byte)'m' };
                            byte[] endObject = { (byte)'e', (byte)'n', (byte)'d', (byte)'o', (byte)'b', (byte)'j' };
                            int size = endObject.Length;
                            this.stream.Read(this.buffer, 0, size);
                            while (!ContextContext.DeployPartition(this.buffer, 0, endStream, 0, size) && !ContextContext.DeployPartition(this.buffer, 0, endObject, 0, size))
                            {
                                current = this.stream.ReadByte();
                                if (current == -1)
                                {
                                    break;
                                }
                                for (int i = 0; i < size - 1; i++)
                                {
                                    this.buffer[i] = this.buffer[i + 1];
                                }
                                this.buffer[size - 1] = (byte)current;
                            }
                        }
                    }
                }
            }
            return dictionary;
        }
        /// <summary>
        /// Rebuilds catalog from the cached xref entry of the trailer's Root without resolving
        /// anything. That entry must exist and already hold the loaded root, or the constructor
        /// call receives null or the entry lookup fails. A trailer without an indirect Root leaves
        /// catalog unchanged.
        /// </summary>
        internal void ViewComponent()
        {
            PdfCosIndirectReference rootReference =
this.trailers[0][PdfNames.Root] as PdfCosIndirectReference;
            if (rootReference != null)
            {
                PdfXrefEntry entry = this.ChangeProject[rootReference.ObjectNumber];
                this.catalog = new FormContext(entry.ReferencedObject as
PdfCosDictionary);
            }
        }
    }
}
