/*
 * Reads a PDF file's cross-reference data from the stream given to the constructor and resolves
 * its indirect objects on demand for the rest of the library. RemoveNetwork drives opening: it
 * finds the header, reads the startxref offset and walks every table or stream section along the
 * chain into m_fls and m_cds, then sets up the security handler and checks that the root and page
 * tree can be reached. Later calls such as ReduceIcon, RegisterWindow and the page-tree walks
 * replace references in the catalog and page tree with resolved objects, all through
 * RegisterConfig, which caches each object in its xref entry. Every read shares the positioned
 * stream m_prs and the 5 MB buffer m_aos, so calls must not interleave. ChangeSolution instead
 * builds the table by scanning objects from a given offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Holds one parse session whose methods depend on each other's results: m_fls and m_cds come
    /// from RemoveNetwork or ChangeSolution, m_dcs from ReduceIcon, m_lts from RegisterWindow, and
    /// page access by index needs all of them in that order.
    /// </summary>
    internal class DockingPaneOptions
    {
        #region Fields

        /// <summary>
        /// Source stream that every read seeks on. The tokenizer m_tls is built over it, so its
        /// position is shared state: each reader seeks before parsing, and nothing may run between
        /// the seek and the parse.
        /// </summary>
        private ImageQueue m_prs;
        /// <summary>
        /// Tokenizer and object parser over m_prs. SortResource hands it the security handler
        /// through ChangePage, and its ConnectServer member yields the raw tokens that the table
        /// and scan readers consume.
        /// </summary>
        private OutlineEventArgs m_tls;
        /// <summary>
        /// Security handler passed to every RegisterConfig call. It starts as an IconTree instance,
        /// which FreeTreeNode treats as the case that needs no ReducePackage pass, and is replaced
        /// in SortResource or CleanMethod from the newest trailer.
        /// </summary>
        private PdfSecurityHandler m_psh;
        /// <summary>
        /// The three characters after the %PDF- marker, read by ExtractCondition; null when the
        /// marker is not within the first 1024 bytes.
        /// </summary>
        private string m_ils;
        /// <summary>
        /// Offset found after the last startxref in the file tail, set by RemoveNetwork; -1 when
        /// none was found.
        /// </summary>
        private long m_eos;
        /// <summary>
        /// Set by the first FindOptions attempt that meets either section form, so m_emb records
        /// the form of the newest section only and later sections in the chain do not change it.
        /// </summary>
        private bool m_eol;
        /// <summary>
        /// True when the newest section begins with a digit and is read as a stream by
        /// NavigateFile; false when it begins with x and is read as a table by SaveSymbol.
        /// </summary>
        private bool m_emb;
        /// <summary>
        /// Trailers in the order read. RegisterDrive reads the newest section first, so index 0 is
        /// the trailer of the section startxref names, and ChangeSolution inserts its rebuilt
        /// trailers at 0; Root, Info and the handler keys are always taken from index 0.
        /// </summary>
        private List<PdfCosDictionary> m_cds;
        /// <summary>
        /// Catalog wrapper built by ReduceIcon or ListFile; most catalog-level methods dereference
        /// it without a null check, so it must be set first.
        /// </summary>
        private TemplateSettings m_dcs;
        /// <summary>
        /// Resolved dictionary under PdfNames.OCProperties, filled by ViewLine; null when the
        /// catalog has none.
        /// </summary>
        private PdfCosDictionary m_mps;
        /// <summary>
        /// AcroForm dictionary filled by SortClient; null when the catalog has none.
        /// </summary>
        private PdfCosDictionary m_rcs;
        /// <summary>
        /// Info dictionary filled by PrintTreeNode, only when the trailer holds it as a reference.
        /// </summary>
        private PdfCosDictionaryContainer m_rsn;
        /// <summary>
        /// Cross-reference entries indexed by object number. Slots never named by any section stay
        /// null, readers fill a slot only when it is empty so the newest section wins, and each
        /// entry's ReferencedObject caches the resolved object.
        /// </summary>
        private PdfXrefEntry[] m_fls;
        /// <summary>
        /// Leaf pages in the order the page-tree walks met them; FindToolbar indexes it directly by
        /// page number.
        /// </summary>
        private List<PdfCosDictionaryContainer> m_ofs;
        /// <summary>
        /// OriginalObjectNumber of each leaf page in walk order, so DetachStub can turn an object
        /// number into a page index.
        /// </summary>
        private List<long> m_lsx;
        /// <summary>
        /// Page count read from the Pages root by RegisterWindow; it bounds every page-index check.
        /// </summary>
        private int m_lts;
        /// <summary>
        /// Scratch buffer of 5 MB shared by the header search, tokenizer reads and stream data
        /// reads; its content is only valid until the next read.
        /// </summary>
        private byte[] m_aos = new byte[5242880];
        /// <summary>
        /// Section offsets on the current RegisterDrive path, used to stop loops in the section
        /// chain.
        /// </summary>
        private HashSet<long> m_vxo = new HashSet<long>();

        #endregion

        #region Ctor

        /// <summary>
        /// Only wires the stream to the tokenizer; m_fls stays null and m_cds empty until
        /// RemoveNetwork or ChangeSolution has read a table, so no resolving method may be called
        /// before that.
        /// </summary>
        internal DockingPaneOptions(Stream config)
        {
            m_prs = new ImageQueue(config);
            m_tls = new OutlineEventArgs(m_prs);
            m_cds = new List<PdfCosDictionary>();
            m_ofs = new List<PdfCosDictionaryContainer>();
            m_lsx = new List<long>();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the handler from m_cds[0], the newest trailer, using the value under the key from
        /// ShowDomain(453022). That value may be inline or a reference; with no such value m_psh
        /// stays a plain IconTree. The dictionary is fully resolved, the bytes of the first element
        /// of the array under ShowDomain(25746) become documentId, and the handler from
        /// PdfStandardSecurityHandler.DeployToolbar replaces m_psh and is handed to the tokenizer.
        /// </summary>
        internal void SortResource(string filePassword)
        {
            // Every later lookup uses m_cds[0], so an empty list means no section was read and the
            // file cannot be opened.
            if (m_cds.Count == 0)
            {
                throw new PdfInvalidDataException(TextFileStack.ShowDomain(486032));
            }

            PdfCosDictionary trailer = null;
            // The value must be fetched before any handler built from it exists, so RegisterConfig
            // gets a fresh IconTree for this fetch.
            m_psh = new IconTree();
            PdfCosIndirectReference trailerReference = m_cds[0][TextFileStack.ShowDomain(453022)] as PdfCosIndirectReference;
            if (trailerReference != null)
            {
                trailer = this.RegisterConfig(trailerReference, m_psh) as PdfCosDictionary;
            }
            else
            {
                trailer = m_cds[0][TextFileStack.ShowDomain(453022)] as PdfCosDictionary;
            }

            if (trailer != null)
            {
                // Nested references inside the dictionary are resolved in place, so the handler is
                // built from direct values.
                this.IncreaseBuilder(trailer, false, true);
                byte[] documentId = null;
                PdfCosArray documentIdArray = m_cds[0][TextFileStack.ShowDomain(25746)] as PdfCosArray;
                if (documentIdArray != null)
                {
                    // The first element is used only when the array has at least two entries; a
                    // shorter array leaves documentId null.
                    if (documentIdArray.Length > 1)
                    {
                        documentId = (documentIdArray[0] as PdfCosString).BinaryValue;
                    }
                }
                m_psh = PdfStandardSecurityHandler.DeployToolbar(trailer, documentId, filePassword);
                m_tls.ChangePage = m_psh;
            }
        }

        /// <summary>
        /// Variant of SortResource that reports a result. Only a reference under ShowDomain(453022)
        /// is handled; an inline value or none leaves result true and m_psh a plain IconTree. The
        /// handler comes from PublishFunction, which also returns five byte arrays; for
        /// versionNumber 1 the result is ReplaceAddin on the first two, for 2 it is SplitTreeNode
        /// on them, and any other number keeps true.
        /// </summary>
        internal bool CleanMethod(string password, int versionNumber)
        {
            bool result = true;
            m_psh = new IconTree();
            PdfCosIndirectReference trailerReference = this.m_cds[0][TextFileStack.ShowDomain(453022)] as PdfCosIndirectReference;
            if (trailerReference != null)
            {
                PdfCosDictionaryContainer trailer = this.RegisterConfig(trailerReference, m_psh) as PdfCosDictionaryContainer;
                if (trailer != null)
                {
                    this.IncreaseBuilder(trailer, false, true);
                    byte[] documentId = null;
                    PdfCosArray documentIdArray = m_cds[0][TextFileStack.ShowDomain(25746)] as PdfCosArray;
                    if (documentIdArray != null)
                    {
                        if (documentIdArray.Length > 1)
                        {
                            documentId = (documentIdArray[0] as PdfCosString).BinaryValue;
                        }
                    }
                    byte[] bts2;
                    byte[] bts3;
                    byte[] bts4;
                    byte[] bts5;
                    byte[] bts6;
                    this.m_psh = PdfStandardSecurityHandler.PublishFunction(trailer, documentId, password, out bts2, out bts3, out bts4, out bts5, out bts6);
                    if (versionNumber == 1)
                    {
                        result = (this.m_psh as PdfStandardSecurityHandler).ReplaceAddin(bts2, bts3);
                    }
                    else if (versionNumber == 2)
                    {
                        result = (this.m_psh as PdfStandardSecurityHandler).SplitTreeNode(bts2, bts3);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Resolves Root from the newest trailer and installs it as m_dcs. It needs m_fls and
        /// m_cds, so it runs after RemoveNetwork, and it throws when Root is missing, is not a
        /// reference, or does not resolve to a container.
        /// </summary>
        internal void ReduceIcon()
        {
            PdfCosIndirectReference rootReference = this.m_cds[0][PdfNames.Root] as PdfCosIndirectReference;

            if (rootReference == null)
            {
                throw new PdfInvalidDataException(TextFileStack.ShowDomain(486125));
            }
            
            PdfCosDictionaryContainer rootDictionary = this.RegisterConfig(rootReference, m_psh) as PdfCosDictionaryContainer;

            if (rootDictionary == null)
            {
                throw new PdfInvalidDataException(TextFileStack.ShowDomain(486202));
            }

            // The wrapper takes over the container's object number, original number and file
            // offset, so it can stand in for it wherever those are read.
            m_dcs = new TemplateSettings(rootDictionary);
            m_dcs.DeployOutline = rootDictionary.DeployOutline;
            m_dcs.OriginalObjectNumber = rootDictionary.DeployOutline;
            m_dcs.FileOffset = rootDictionary.FileOffset;
            // Putting the wrapper into the root's xref slot makes every later RegisterConfig on
            // the root number return m_dcs itself, so edits made through m_dcs are seen by every
            // holder of the reference.
            m_fls[rootDictionary.DeployOutline].ReferencedObject = m_dcs;
        }

        /// <summary>
        /// Resolves PdfNames.OCProperties, its D dictionary and D's ON, OFF and Locked arrays. Each
        /// level is accepted inline or as a reference; D, ON, OFF and Locked are written back into
        /// their parents once resolved, while the OCProperties dictionary is only held in m_mps. A
        /// missing level stops the descent without error.
        /// </summary>
        internal void ViewLine()
        {
            m_mps = m_dcs[PdfNames.OCProperties] as PdfCosDictionary;
            if (m_mps == null)
            {
                PdfCosIndirectReference propertiesReference = m_dcs[PdfNames.OCProperties] as PdfCosIndirectReference;
                if (propertiesReference != null)
                {
                    m_mps = this.RegisterConfig(propertiesReference, m_psh) as PdfCosDictionary;
                }
            }
            if (m_mps != null)
            {
                PdfCosDictionary defaultConfig = m_mps[PdfNames.D] as PdfCosDictionary;
                if (defaultConfig == null)
                {
                    PdfCosIndirectReference defaultConfigReference = m_mps[PdfNames.D] as PdfCosIndirectReference;
                    if (defaultConfigReference != null)
                    {
                        defaultConfig = this.RegisterConfig(defaultConfigReference, m_psh) as PdfCosDictionary;
                        if (defaultConfig != null)
                        {
                            m_mps[PdfNames.D] = defaultConfig;
                        }
                    }
                }
                if (defaultConfig != null)
                {
                    // ON, OFF and Locked are handled the same way and independently, so a missing
                    // one leaves the others unaffected.
                    PdfCosArray onArray = defaultConfig[PdfNames.ON] as PdfCosArray;
                    if (onArray == null)
                    {
                        PdfCosIndirectReference onReference = defaultConfig[PdfNames.ON] as PdfCosIndirectReference;
                        if (onReference != null)
                        {
                            onArray = this.RegisterConfig(onReference, m_psh) as PdfCosArray;
                            if (onArray != null)
                            {
                                defaultConfig[PdfNames.ON] = onArray;
                            }
                        }
                    }
                    PdfCosArray offArray = defaultConfig[PdfNames.OFF] as PdfCosArray;
                    if (offArray == null)
                    {
                        PdfCosIndirectReference offReference = defaultConfig[PdfNames.OFF] as PdfCosIndirectReference;
                        if (offReference != null)
                        {
                            offArray = this.RegisterConfig(offReference, m_psh) as PdfCosArray;
                            if (offArray != null)
                            {
                                defaultConfig[PdfNames.OFF] = offArray;
                            }
                        }
                    }
                    PdfCosArray lockedArray = defaultConfig[PdfNames.Locked] as PdfCosArray;
                    if (lockedArray == null)
                    {
                        PdfCosIndirectReference lockedReference = defaultConfig[PdfNames.Locked] as PdfCosIndirectReference;
                        if (lockedReference != null)
                        {
                            lockedArray = this.RegisterConfig(lockedReference, m_psh) as PdfCosArray;
                            if (lockedArray != null)
                            {
                                defaultConfig[PdfNames.Locked] = lockedArray;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Resolves the AcroForm dictionary into m_rcs, then its DR resources and their Font
        /// dictionary, writing DR and Font back once resolved. Font is fully resolved through
        /// IncreaseBuilder so every font object behind it is loaded; any missing level ends the
        /// walk quietly.
        /// </summary>
        internal void SortClient()
        {
            m_rcs = m_dcs[PdfNames.AcroForm] as PdfCosDictionary;
            if (m_rcs == null)
            {
                PdfCosIndirectReference acroFormReference = m_dcs[PdfNames.AcroForm] as PdfCosIndirectReference;
                if (acroFormReference != null)
                {
                    m_rcs = this.RegisterConfig(acroFormReference, m_psh) as PdfCosDictionary;
                }
            }
            if (m_rcs != null)
            {
                PdfCosDictionary resources = m_rcs[PdfNames.DR] as PdfCosDictionary;
                if (resources == null)
                {
                    PdfCosIndirectReference resourcesReference = m_rcs[PdfNames.DR] as PdfCosIndirectReference;
                    if (resourcesReference != null)
                    {
                        resources = this.RegisterConfig(resourcesReference, m_psh) as PdfCosDictionary;
                        if (resources != null)
                        {
                            m_rcs[PdfNames.DR] = resources;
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
                            fonts = this.RegisterConfig(fontsReference, m_psh) as PdfCosDictionary;
                            if (fonts != null)
                            {
                                resources[PdfNames.Font] = fonts;
                            }
                        }
                    }
                    if (fonts != null)
                    {
                        this.IncreaseBuilder(fonts, false, true);
                    }
                }
            }
        }
        /// <summary>
        /// Loads the Info dictionary into m_rsn. Only a reference is followed; an inline Info, or a
        /// result that is not a PdfCosDictionaryContainer, leaves m_rsn null.
        /// </summary>
        internal void PrintTreeNode()
        {
            PdfCosIndirectReference infoReference = m_cds[0][PdfNames.Info] as PdfCosIndirectReference;
            if (infoReference != null)
            {
                m_rsn = this.RegisterConfig(infoReference, m_psh) as PdfCosDictionaryContainer;
            }
        }
        /// <summary>
        /// Fills m_ofs afresh and appends to m_lsx. Pages must already be a dictionary in the
        /// catalog, as RegisterWindow stores it, or the cast yields null. RegisterContext links
        /// Parent entries first, then m_ofs is emptied so that only the full depth walk of
        /// PublishActivity decides the final page list and its order.
        /// </summary>
        internal void RebuildToolbox()
        {
            PdfCosDictionary pages = m_dcs[PdfNames.Pages] as PdfCosDictionary;
            this.RegisterContext(pages);
            m_ofs.Clear();
            this.PublishActivity(pages);
        }
        /// <summary>
        /// Resolves the Pages root, stores it in the catalog in place of its reference and returns
        /// it. It throws when Pages is not a reference, so it must run once, before RebuildToolbox
        /// and any page lookup. A plain dictionary is wrapped in a container numbered after the
        /// reference, a reference under PdfNames.Count is replaced by its value, and m_lts is read
        /// under ShowDomain(14248) with 0 as fallback.
        /// </summary>
        internal PdfCosDictionary RegisterWindow()
        {
            PdfCosIndirectReference indirectPages = m_dcs[PdfNames.Pages] as PdfCosIndirectReference;

            if (indirectPages == null)
            {
                throw new PdfInvalidDataException(TextFileStack.ShowDomain(486273));
            }
            PdfCosDictionaryContainer pages = null;
            PdfCosObject pagesObject = this.RegisterConfig(indirectPages, m_psh);

            // Only a plain dictionary or an existing container can be a page-tree root; anything
            // else, including a failed resolve, is rejected.
            if (pagesObject == null || (pagesObject.Type != PdfCosObjectType.Dictionary && pagesObject.Type != PdfCosObjectType.Cos))
            {
                throw new PdfInvalidDataException(TextFileStack.ShowDomain(486360));
            }

            if (pagesObject.Type == PdfCosObjectType.Dictionary)
            {
                pages = new PdfCosDictionaryContainer(pagesObject as PdfCosDictionary);
                pages.DeployOutline = indirectPages.ObjectNumber;
                pages.OriginalObjectNumber = indirectPages.ObjectNumber;
            }
            else
            {
                pages = pagesObject as PdfCosDictionaryContainer;
            }

            m_dcs[PdfNames.Pages] = pages;

            if (pages[PdfNames.Count] != null)
            {
                if (pages[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
                {
                    PdfCosObject pageCount = this.RegisterConfig(pages[PdfNames.Count] as PdfCosIndirectReference, m_psh);
                    pages[PdfNames.Count] = pageCount;
                }
            }

            m_lts = pages.NavigateXmlFile(TextFileStack.ShowDomain(14248), 0);

            return pages;
        }

        /// <summary>
        /// Pre-pass that links kids to their parent. The value under ShowDomain(14248), 0 as
        /// fallback, is compared with the Kids length: when they differ the node is treated as
        /// having subtrees, so referenced kids are resolved, given this node as Parent and walked;
        /// when they match, each kid already held as a dictionary is treated as a leaf, given
        /// Parent and added to m_ofs. Example: Kids of length 3 with a value of 3 takes the leaf
        /// branch; length 2 with a value of 10 descends.
        /// </summary>
        private void RegisterContext(PdfCosDictionary cosDictionary)
        {
            // A node already carrying the marker key is mid-walk or done, so a cycle in Kids ends
            // here instead of recursing forever.
            if (cosDictionary[TextFileStack.ShowDomain(486433)] != null)
            {
                return;
            }

            //Set flag to avoid treating same object few times.
            cosDictionary[TextFileStack.ShowDomain(486433)] = PdfCosNull.PublishServer;

            PdfCosArray kids = cosDictionary[PdfNames.Kids] as PdfCosArray;
            if (kids == null)
            {
                PdfCosIndirectReference indirectKids = cosDictionary[PdfNames.Kids] as PdfCosIndirectReference;
                if (indirectKids != null)
                {
                    kids = this.RegisterConfig(indirectKids, m_psh) as PdfCosArray;
                }
            }

            int count = cosDictionary.NavigateXmlFile(TextFileStack.ShowDomain(14248), 0);

            if (kids != null)
            {
                if (kids.Length != count)
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosIndirectReference indirectKid = kids[i] as PdfCosIndirectReference;
                        if (indirectKid != null)
                        {
                            PdfCosDictionary kid = this.RegisterConfig(indirectKid, m_psh) as PdfCosDictionary;
                            if (kid != null)
                            {
                                kid[PdfNames.Parent] = cosDictionary;
                                // The resolved kid replaces its reference in the array, so later
                                // walks see the dictionary directly.
                                kids[i] = kid;
                                this.RegisterContext(kid);
                            }
                        }
                    }
                    kids.PublishFunction = false;
                }
                else
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosDictionary kid = kids[i] as PdfCosDictionary;
                        if (kid != null)
                        {
                            kid[PdfNames.Parent] = cosDictionary;

                            // A kid that is not yet a container is wrapped, but the wrapper only
                            // goes into m_ofs, not back into Kids.
                            PdfCosDictionaryContainer pageContainer = kid as PdfCosDictionaryContainer;
                            if (pageContainer == null)
                            {
                                pageContainer = new PdfCosDictionaryContainer(kid);
                            }
                            m_ofs.Add(pageContainer);
                        }
                    }
                }
            }

            cosDictionary.IncreaseBuilder(TextFileStack.ShowDomain(486433));
            cosDictionary.PublishFunction = false;
        }

        /// <summary>
        /// Depth-first walk that produces the final page list. Each node's Kids and Parent
        /// references are resolved in place and every kid is walked. A kid that resolves to nothing
        /// usable is removed, and the Count of this node and of each ancestor above it drops by
        /// one. A node without Kids is a page: it is wrapped in a container if needed, added to
        /// m_ofs, and its OriginalObjectNumber is appended to m_lsx, so both lists follow document
        /// order.
        /// </summary>
        internal void PublishActivity(PdfCosDictionary cosDictionary) //depth search
        {
            if (cosDictionary[TextFileStack.ShowDomain(486433)] != null)
            {
                return;
            }

            bool needUpdate = false;

            cosDictionary[TextFileStack.ShowDomain(486433)] = PdfCosNull.PublishServer;

            PdfCosArray kids = cosDictionary[PdfNames.Kids] as PdfCosArray;
            if (kids == null)
            {
                PdfCosIndirectReference indirectKids = cosDictionary[PdfNames.Kids] as PdfCosIndirectReference;
                if (indirectKids != null)
                {
                    kids = this.RegisterConfig(indirectKids, m_psh) as PdfCosArray;
                }
            }

            PdfCosIndirectReference indirectParent = cosDictionary[PdfNames.Parent] as PdfCosIndirectReference;
            if (indirectParent != null)
            {
                cosDictionary[PdfNames.Parent] = this.RegisterConfig(indirectParent, m_psh);
            }

            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary kid = kids[i] as PdfCosDictionary;
                    if (kid == null)
                    {
                        PdfCosIndirectReference indirectKid = kids[i] as PdfCosIndirectReference;
                        if (indirectKid != null)
                        {
                            kid = this.RegisterConfig(indirectKid, m_psh) as PdfCosDictionary;
                        }
                    }
                    if (kid != null)
                    {
                        kids[i] = kid;
                        this.PublishActivity(kid);
                    }
                    else
                    {
                        // i steps back because RemoveAt shifts the next kid into this index.
                        // Example: Kids [5 0 R, 6 0 R, 7 0 R] where 6 is free resolves to
                        // PdfCosNull, is removed, 7 moves to index 1 and is checked next; a Count
                        // of 3 here becomes 2, and every ancestor with a nonzero Count loses one
                        // too.
                        kids.RemoveAt(i);
                        i--;

                        PdfCosDictionary parent = cosDictionary;
                        PdfCosDictionary child = cosDictionary;
                        // Climbs by Parent, taking the dictionary when direct and resolving it
                        // when still a reference; the loop ends at a node whose Parent yields
                        // nothing. A Count of 0 is left as it is.
                        while (parent != null)
                        {
                            int pageCount = parent.NavigateXmlFile(PdfNames.Count, 0);
                            if (pageCount != 0)
                            {
                                pageCount--;
                                parent[PdfNames.Count] = new PdfCosNumber(pageCount);
                            }
                            parent = parent[PdfNames.Parent] as PdfCosDictionary;
                            if (parent == null)
                            {
                                PdfCosIndirectReference @ref = child[PdfNames.Parent] as PdfCosIndirectReference;
                                if (@ref != null)
                                {
                                    parent = this.RegisterConfig(@ref, m_psh) as PdfCosDictionary;
                                }
                            }
                            child = parent;
                        }
                    }
                }
                kids.PublishFunction = false;
            }
            else
            {
                PdfCosDictionaryContainer pageContainer = cosDictionary as PdfCosDictionaryContainer;
                if (pageContainer == null)
                {
                    // A new wrapper must also replace the original in the parent's Kids, found by
                    // IndexOf, or the tree would keep pointing at the unwrapped dictionary; only
                    // then is needUpdate set, so PublishFunction ends true just for swapped
                    // leaves.
                    pageContainer = new PdfCosDictionaryContainer(cosDictionary);
                    PdfCosDictionaryContainer parent = pageContainer[PdfNames.Parent] as PdfCosDictionaryContainer;
                    if (parent != null)
                    {
                        PdfCosArray parentKids = parent[PdfNames.Kids] as PdfCosArray;
                        if (parentKids != null)
                        {
                            int index = parentKids.IndexOf(cosDictionary);
                            if (index != -1)
                            {
                                parentKids[index] = pageContainer;
                                pageContainer.IncreaseBuilder(TextFileStack.ShowDomain(486433));
                                needUpdate = true;
                            }
                        }
                    }
                }
                m_ofs.Add(pageContainer);

                if (pageContainer != null)
                {
                    m_lsx.Add(pageContainer.OriginalObjectNumber);
                }
            }

            cosDictionary.IncreaseBuilder(TextFileStack.ShowDomain(486433));

            cosDictionary.PublishFunction = needUpdate;
        }

        /// <summary>
        /// Walks the page tree from the catalog's Pages dictionary without clearing m_ofs, so it
        /// adds to whatever earlier walks collected; Pages must already be a dictionary.
        /// </summary>
        internal void ReducePackage()
        {
            PdfCosDictionary pages = m_dcs[PdfNames.Pages] as PdfCosDictionary;

            this.ReducePackage(pages);
        }

        /// <summary>
        /// Resolves the root's Kids and hands each kid to PublishActivity, so every level below the
        /// root gets the full walk with pruning and the m_ofs and m_lsx updates. A root without
        /// Kids is itself the only page and its OriginalObjectNumber goes into m_lsx, which
        /// requires it to be a PdfCosDictionaryContainer.
        /// </summary>
        private void ReducePackage(PdfCosDictionary cosDictionary)
        {
            if (cosDictionary[TextFileStack.ShowDomain(486433)] != null)
            {
                return;
            }

            cosDictionary[TextFileStack.ShowDomain(486433)] = PdfCosNull.PublishServer;

            PdfCosArray kids = cosDictionary[PdfNames.Kids] as PdfCosArray;
            if (kids == null)
            {
                PdfCosIndirectReference indirectKids = cosDictionary[PdfNames.Kids] as PdfCosIndirectReference;
                if (indirectKids != null)
                {
                    kids = this.RegisterConfig(indirectKids, m_psh) as PdfCosArray;
                }
            }

            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary kid = kids[i] as PdfCosDictionary;
                    if (kid == null)
                    {
                        PdfCosIndirectReference indirectKid = kids[i] as PdfCosIndirectReference;
                        if (indirectKid != null)
                        {
                            kid = this.RegisterConfig(indirectKid, m_psh) as PdfCosDictionary;
                        }
                    }
                    if (kid != null)
                    {
                        kids[i] = kid;
                        this.PublishActivity(kid);
                    }
                }
                kids.PublishFunction = false;
            }
            else
            {
                m_lsx.Add((cosDictionary as PdfCosDictionaryContainer).OriginalObjectNumber);
            }

            cosDictionary.IncreaseBuilder(TextFileStack.ShowDomain(486433));

            cosDictionary.PublishFunction = false;
        }

        /// <summary>
        /// Loads every xref entry not yet cached. In-use entries are read at their offset, and a
        /// stream whose data is still unread gets it read once its Length has been resolved as a
        /// separate object. Object-stream entries are filled by unpacking their containing stream
        /// with SearchMethod, and free entries become PdfCosNull. Entries already cached are left
        /// alone.
        /// </summary>
        internal void DisposeActivity()
        {
            for (int i = 0; i < m_fls.Length; i++)
            {
                if (m_fls[i] == null)
                {
                    continue;
                }

                if (m_fls[i].ReferencedObject == null)
                {
                    switch (m_fls[i].Type)
                    {
                        case 'n':
                            {
                                // The parse reads from the current m_prs position, so the seek has
                                // to come first.
                                long offset = m_prs.Seek(m_fls[i].Offset, SeekOrigin.Begin);
                                m_fls[i].ReferencedObject = m_tls.PrintImage(m_aos, true, "");

                                PdfCosStream stream = m_fls[i].ReferencedObject as PdfCosStream;
                                if (stream == null)
                                {
                                    continue;
                                }

                                // Only streams with a positive data position, no data yet and a
                                // Length held as a reference reach the read below; the others are
                                // left as parsed.
                                if (stream.ProcessAspect <= 0)
                                {
                                    continue;
                                }

                                if (stream.InternalStream != null)
                                {
                                    continue;
                                }

                                PdfCosIndirectReference lengthReference = stream[PdfNames.Length] as PdfCosIndirectReference;
                                if (lengthReference == null)
                                {
                                    continue;
                                }

                                PdfCosNumber length = this.RegisterConfig(lengthReference, m_psh) as PdfCosNumber;

                                // When the Length object cannot be resolved, the size is taken as
                                // Width × Height × 3; for example Width 100 and Height 50 give
                                // 15000 bytes.
                                if (length == null)
                                {
                                    int pxlWidth, pxlHeight;
                                    pxlWidth = stream.NavigateXmlFile(PdfNames.Width, 0);
                                    pxlHeight = stream.NavigateXmlFile(PdfNames.Height, 0);
                                    length = new PdfCosNumber(pxlWidth * pxlHeight * 3);
                                }

                                if (length == null)
                                {
                                    continue;
                                }

                                // TestAction is called right after seeking to ProcessAspect, so
                                // the data is read from there, with m_psh and the stream's own
                                // number and generation.
                                long position = m_prs.Seek(stream.ProcessAspect, SeekOrigin.Begin);
                                int count = (int)length.Value;
                                stream.InternalStream = m_tls.TestAction(count, (int)stream.DeployOutline, (int)stream.SequenceNumber, m_psh, m_aos);
                            }
                            continue;
                        case 'o':
                            // For an o entry, Offset holds the number of the object stream that
                            // contains it, so it is turned into a reference with generation 0 and
                            // resolved like any other object.
                            PdfCosIndirectReference indirectStream = new PdfCosIndirectReference((int)m_fls[i].Offset, 0);
                            PdfCosStream osStream = this.RegisterConfig(indirectStream, m_psh) as PdfCosStream;
                            if (osStream == null)
                            {
                                continue;
                            }
                            // SearchMethod stores every object of that stream whose entry points
                            // back to it, including this one, so the entry is not assigned here.
                            this.SearchMethod(osStream, i);
                            continue;
                        case 'f':
                            m_fls[i].ReferencedObject = PdfCosNull.PublishServer;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Like DisposeActivity, but in-use streams without data are not read on the spot: they are
        /// gathered in lengthUnknown, keyed by xref index, and read by FreeTreeNode after the loop,
        /// when the rest of the table, their Length objects included, has been loaded. Streams with
        /// non-empty data or no positive data position are skipped.
        /// </summary>
        internal void UncheckActivator()
        {
            Dictionary<int, PdfCosStream> lengthUnknown = new Dictionary<int, PdfCosStream>();
            for (int i = 0; i < m_fls.Length; i++)
            {
                if (m_fls[i] == null)
                {
                    continue;
                }

                if (m_fls[i].ReferencedObject == null)
                {
                    switch (m_fls[i].Type)
                    {
                        case 'n':
                            {
                                long offset = m_prs.Seek(m_fls[i].Offset, SeekOrigin.Begin);
                                m_fls[i].ReferencedObject = m_tls.PrintImage(m_aos, true, "");

                                PdfCosStream stream = m_fls[i].ReferencedObject as PdfCosStream;
                                if (stream == null)
                                {
                                    continue;
                                }

                                if (stream.ProcessAspect <= 0)
                                {
                                    continue;
                                }

                                if (stream.InternalStream != null && stream.InternalStream.Length > 0)
                                {
                                    continue;
                                }

                                lengthUnknown[i] = stream;
                            }
                            continue;
                        case 'o':
                            PdfCosIndirectReference indirectStream = new PdfCosIndirectReference((int)m_fls[i].Offset, 0);
                            PdfCosStream osStream = this.RegisterConfig(indirectStream, m_psh) as PdfCosStream;
                            if (osStream == null)
                            {
                                continue;
                            }

                            // An object stream must have data before it can be unpacked. If its
                            // Length is a reference that resolves, the data is read here and the
                            // stream is dropped from lengthUnknown, keyed by its
                            // OriginalObjectNumber, so FreeTreeNode does not read it again;
                            // without data the entry is skipped.
                            if (osStream.InternalStream == null)
                            {
                                PdfCosIndirectReference lengthReference = osStream[PdfNames.Length] as PdfCosIndirectReference;
                                if (lengthReference != null)
                                {
                                    PdfCosNumber length = this.RegisterConfig(lengthReference, m_psh) as PdfCosNumber;
                                    if (length != null)
                                    {
                                        long position = m_prs.Seek(osStream.ProcessAspect, SeekOrigin.Begin);
                                        int count = (int)length.Value;
                                        osStream.InternalStream = m_tls.TestAction(count, (int)osStream.DeployOutline, (int)osStream.SequenceNumber, m_psh, m_aos);
                                        lengthUnknown.Remove((int)osStream.OriginalObjectNumber);
                                    }
                                }
                            }
                            if (osStream.InternalStream == null)
                            {
                                continue;
                            }
                            this.SearchMethod(osStream, i);
                            continue;
                        case 'f':
                            m_fls[i].ReferencedObject = PdfCosNull.PublishServer;
                            break;
                    }
                }
            }

            // Deferred streams are only read once the whole table pass is done.
            if (lengthUnknown.Count > 0)
            {
                this.FreeTreeNode(lengthUnknown);
            }

        }

        /// <summary>
        /// Reads data for streams whose length is missing or not trusted. The stated Length,
        /// resolved if a reference and 0 if absent, is compared with the gap between the data start
        /// and the next larger xref offset, or the file end for the last object. A zero Length
        /// takes the gap, and a gap more than 8 bytes beyond Length also wins; in those cases the
        /// data is trimmed at the last endstream tag found and only then decrypted.
        /// </summary>
        private void FreeTreeNode(Dictionary<int, PdfCosStream> streams)
        {
            long[] orderedOffsets = this.ExitAssembly();
            foreach (var kvp in streams)
            {
                PdfCosStream cosStream = kvp.Value;
                // fType is read under ShowDomain(439); when it equals ShowDomain(12840), a zero
                // Length alone does not switch to the gap read, though a gap larger than Length
                // plus 8 still does.
                string fType = cosStream.DetachStub(TextFileStack.ShowDomain(439), "");
                PdfCosNumber length = null;
                PdfCosIndirectReference lengthReference = cosStream[PdfNames.Length] as PdfCosIndirectReference;
                if (lengthReference != null)
                {
                    length = this.RegisterConfig(lengthReference, m_psh) as PdfCosNumber;
                }
                else
                {
                    length = cosStream[PdfNames.Length] as PdfCosNumber;
                }
                if (length == null)
                {
                    length = new PdfCosNumber(0);
                }

                bool useEndSteam = false;

                long position = m_prs.Seek(cosStream.ProcessAspect, SeekOrigin.Begin);

                int size = (int)length.Value;
                int lengthUnknown = 0;
                long offset = m_fls[kvp.Key].Offset;
                // orderedOffsets is sorted, so the first value past every copy of this stream's
                // own offset is the next object's offset. Example: offsets [0, 0, 900, 1000, 1000,
                // 2000] with this stream at 1000 step to index 5, giving a gap of 2000 minus the
                // data start.
                int offsetIndex = Array.IndexOf(orderedOffsets, offset);
                // If this entry's offset is not found, the gap stays 0 and size comes from Length
                // alone; with Length also 0 the stream gets empty data.
                if (offsetIndex != -1)
                {
                    for (; offsetIndex < orderedOffsets.Length && orderedOffsets[offsetIndex] == offset; ++offsetIndex)
                        ;
                    if (offsetIndex == orderedOffsets.Length)
                    {
                        lengthUnknown = (int)(m_tls.ReduceOutline.Length - cosStream.ProcessAspect);
                    }
                    else
                    {
                        lengthUnknown = (int)(orderedOffsets[offsetIndex] - cosStream.ProcessAspect);
                    }
                    if (size == 0)
                    {
                        size = lengthUnknown;
                        useEndSteam = true;
                    }
                }

                useEndSteam = (fType != TextFileStack.ShowDomain(12840)) && useEndSteam;
                if (size > 0)
                {
                    // The gap is reduced by the length of the ShowDomain(486450) text before
                    // comparing. Example: Length 500 and a reduced gap of 900; since 900 > 508,
                    // 900 bytes are read and then cut back at the endstream tag. With Length 500
                    // and a reduced gap of 505, the Length is trusted.
                    lengthUnknown -= TextFileStack.ShowDomain(486450).Length;

                    if (lengthUnknown > size + 8)
                    {
                        useEndSteam = true;
                        size = lengthUnknown;
                    }

                    // A reduced gap of exactly 0 leaves no room for data, so the stream gets an
                    // empty PdfBlockStream.
                    if (lengthUnknown != 0)
                    {
                        if (useEndSteam)
                        {
                            // The oversize read goes through a fresh IconTree, not m_psh, because
                            // the end tag has to be found in the raw bytes; m_psh is applied
                            // afterwards to the trimmed data.
                            cosStream.InternalStream = m_tls.TestAction(size, (int)cosStream.DeployOutline, (int)cosStream.SequenceNumber, new IconTree(), m_aos);

                            //Need to detect stream end.
                            byte[] streamEndTag = new byte[] { 101, 110, 100, 115, 116, 114, 101, 97, 109 }; //endstream
                            byte[] streamEndCandidate = new byte[streamEndTag.Length];
                            if (cosStream.InternalStream.Length > streamEndTag.Length)
                            {
                                long seekToStreamEndPosition = cosStream.InternalStream.Length - streamEndTag.Length;

                                // Scans backward one byte at a time, so the last endstream in the
                                // read bytes is used. Position 0 is never tested; reaching it
                                // means no tag was found.
                                for (; seekToStreamEndPosition > 0; seekToStreamEndPosition--)
                                {
                                    cosStream.InternalStream.Position = seekToStreamEndPosition;
                                    int num1 = cosStream.InternalStream.Read(streamEndCandidate, 0, streamEndCandidate.Length);
                                    if (MemoryManager.JoinImage(streamEndTag, 0, streamEndCandidate, 0, streamEndTag.Length))
                                    {
                                        break;
                                    }
                                }
                                // Cuts at the tag start. When no tag was found, data of 21 bytes
                                // or less is dropped and larger data is kept whole.
                                if (seekToStreamEndPosition > 0)
                                {
                                    cosStream.InternalStream.SetLength(seekToStreamEndPosition); //need trim stream
                                }
                                else if (cosStream.InternalStream.Length <= 21)
                                {
                                    cosStream.InternalStream.SetLength(0);
                                }
                            }
                            else
                            {
                                cosStream.InternalStream.SetLength(0);
                            }

                            if (cosStream.InternalStream.Length > 0 && !(m_psh is IconTree))
                            {
                                cosStream.InternalStream = m_psh.ReducePackage(cosStream.InternalStream, (int)cosStream.DeployOutline, (int)cosStream.SequenceNumber) as PdfStream;
                            }
                        }
                        else
                        {
                            cosStream.InternalStream = m_tls.TestAction(size, (int)cosStream.DeployOutline, (int)cosStream.SequenceNumber, m_psh, m_aos);
                        }
                    }
                    else
                    {
                        cosStream.InternalStream = new PdfBlockStream();
                    }
                }
                else
                {
                    cosStream.InternalStream = new PdfBlockStream();
                }
            }
        }

        /// <summary>
        /// Returns every entry's Offset in ascending order. Slots with no entry stay 0, so the
        /// sorted array starts with a run of zeros; FreeTreeNode only uses values after a stream's
        /// own offset.
        /// </summary>
        private long[] ExitAssembly()
        {
            long[] usedOffsets = new long[m_fls.Length];
            for (int i = 0; i < m_fls.Length; i++)
            {
                if (m_fls[i] != null)
                {
                    usedOffsets[i] = m_fls[i].Offset;
                }
            }
            Array.Sort<long>(usedOffsets);
            return usedOffsets;
        }

        #region Internals

        /// <summary>
        /// Loads the value under keyName, looking first in the catalog and then in its Names
        /// dictionary, which is resolved and written back to the catalog if needed. A reference is
        /// resolved and stored back into whichever dictionary held it, and a dictionary or array
        /// value has all nested references resolved. Nothing happens when neither dictionary holds
        /// the key.
        /// </summary>
        internal void EditTeltanex(string keyName)
        {
            PdfCosDictionary currDictionary = m_dcs;
            PdfCosObject currObject = currDictionary[keyName];
            if (currObject == null)
            {
                PdfCosDictionary namesDictionary = m_dcs[PdfNames.Names] as PdfCosDictionary;
                if (namesDictionary == null)
                {
                    PdfCosIndirectReference namesReference = m_dcs[PdfNames.Names] as PdfCosIndirectReference;
                    if (namesReference != null)
                    {
                        namesDictionary = this.RegisterConfig(namesReference, m_psh) as PdfCosDictionary;
                        if (namesDictionary != null)
                        {
                            m_dcs[PdfNames.Names] = namesDictionary;
                        }
                    }
                }

                if (namesDictionary != null)
                {
                    currDictionary = namesDictionary;
                    currObject = currDictionary[keyName];
                }
            }
            if (currObject != null)
            {
                if (currObject.Type == PdfCosObjectType.IndirectReference)
                {
                    currObject = this.RegisterConfig(currObject as PdfCosIndirectReference, m_psh);
                }
            }

            if (currObject != null)
            {
                currDictionary[keyName] = currObject;
                if (currObject.Type == PdfCosObjectType.Cos || currObject.Type == PdfCosObjectType.Dictionary || currObject.Type == PdfCosObjectType.Array)
                {
                    this.IncreaseBuilder(currObject, false, true);
                }
            }
        }

        /// <summary>
        /// RegisterContext runs over the page tree first, so Parent links are in place before the
        /// Outlines dictionary is loaded in full with isOutlines set. The outlines are returned but
        /// not written back into the catalog; the result is null when there are none.
        /// </summary>
        internal PdfCosDictionary ExitSolution()
        {
            RegisterContext(m_dcs[PdfNames.Pages] as PdfCosDictionary);

            PdfCosDictionary outlines = m_dcs[PdfNames.Outlines] as PdfCosDictionary;
            if (outlines == null)
            {
                PdfCosIndirectReference outlinesReference = m_dcs[PdfNames.Outlines] as PdfCosIndirectReference;
                if (outlinesReference != null)
                {
                    outlines = this.RegisterConfig(outlinesReference, m_psh) as PdfCosDictionary;
                }
            }

            if (outlines != null)
            {
                this.IncreaseBuilder(outlines, true, true);
            }
            return outlines;
        }

        /// <summary>
        /// Loads the Names dictionary, stored back into the catalog, and the JavaScript name tree
        /// under it, resolving the whole tree with isOutlines set; missing levels end the call
        /// quietly.
        /// </summary>
        internal void RebuildGroup()
        {
            PdfCosDictionary names = m_dcs[PdfNames.Names] as PdfCosDictionary;
            if (names == null)
            {
                PdfCosIndirectReference namesReference = m_dcs[PdfNames.Names] as PdfCosIndirectReference;
                if (namesReference != null)
                {
                    names = this.RegisterConfig(namesReference, m_psh) as PdfCosDictionary;
                    if (names != null)
                    {
                        m_dcs[PdfNames.Names] = names;
                    }
                }
            }
            if (names != null)
            {
                PdfCosDictionary javaScript = names[PdfNames.JavaScript] as PdfCosDictionary;
                if (javaScript == null)
                {
                    PdfCosIndirectReference javaScriptReference = names[PdfNames.JavaScript] as PdfCosIndirectReference;
                    if (javaScriptReference != null)
                    {
                        javaScript = this.RegisterConfig(javaScriptReference, m_psh) as PdfCosDictionary;
                    }
                }
                if (javaScript != null)
                {
                    names[PdfNames.JavaScript] = javaScript;
                    this.IncreaseBuilder(javaScript, true, true);
                }
            }
        }

        /// <summary>
        /// Same pattern for EmbeddedFiles. enumerateNames is passed as IncreaseBuilder's editable
        /// argument, which reaches RegisterConfig as fetchValue, so false passes fetchValue false
        /// to the parser and leaves cached streams marked FindAspect as they are.
        /// </summary>
        internal void ViewResource(bool enumerateNames)
        {
            PdfCosDictionary names = m_dcs[PdfNames.Names] as PdfCosDictionary;
            if (names == null)
            {
                PdfCosIndirectReference namesReference = m_dcs[PdfNames.Names] as PdfCosIndirectReference;
                if (namesReference != null)
                {
                    names = this.RegisterConfig(namesReference, m_psh) as PdfCosDictionary;
                    if (names != null)
                    {
                        m_dcs[PdfNames.Names] = names;
                    }
                }
            }

            if (names != null)
            {
                PdfCosDictionary embeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if (embeddedFiles == null)
                {
                    PdfCosIndirectReference indirectEmbeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
                    if (indirectEmbeddedFiles != null)
                    {
                        embeddedFiles = this.RegisterConfig(indirectEmbeddedFiles, m_psh) as PdfCosDictionary;
                    }
                }
                if (embeddedFiles != null)
                {
                    names[PdfNames.EmbeddedFiles] = embeddedFiles;
                    this.IncreaseBuilder(embeddedFiles, true, enumerateNames);
                }
            }
        }

        /// <summary>
        /// Same pattern for the Dests name tree under Names, resolved in full with isOutlines set.
        /// </summary>
        internal void ToggleBookmark()
        {
            PdfCosDictionary namesDict = m_dcs[PdfNames.Names] as PdfCosDictionary;
            if (namesDict == null)
            {
                PdfCosIndirectReference namesDictReference = m_dcs[PdfNames.Names] as PdfCosIndirectReference;
                if (namesDictReference != null)
                {
                    namesDict = this.RegisterConfig(namesDictReference, m_psh) as PdfCosDictionary;
                    if (namesDict != null)
                    {
                        m_dcs[PdfNames.Names] = namesDict;
                    }
                }
            }

            if (namesDict != null)
            {
                PdfCosDictionary dests = namesDict[PdfNames.Dests] as PdfCosDictionary;
                if (dests == null)
                {
                    PdfCosIndirectReference destsReference = namesDict[PdfNames.Dests] as PdfCosIndirectReference;
                    if (destsReference != null)
                    {
                        dests = this.RegisterConfig(destsReference, m_psh) as PdfCosDictionary;
                    }
                }

                if (dests != null)
                {
                    namesDict[PdfNames.Dests] = dests;
                    this.IncreaseBuilder(dests, true, true);
                }
            }
        }

        /// <summary>
        /// Returns page pageIndex with its top-level entries resolved. The key matched by
        /// ShowDomain(16187) resolves PdfNames.Annots fully only when resolveAnnotations is set;
        /// the one matched by ShowDomain(452235) reshapes PdfNames.Contents only when
        /// resolveContent is set. The one matched by ShowDomain(456159) resolves Resources one
        /// level further, ShowDomain(453787) resolves Group fully, and every other reference value
        /// is replaced by its object.
        /// </summary>
        internal PdfCosDictionary ShowNetwork(int pageIndex, bool resolveAnnotations, bool resolveContent)
        {
            if (pageIndex < 0 || pageIndex >= m_lts)
            {
                throw new ArgumentOutOfRangeException(TextFileStack.ShowDomain(486487));
            }
            PdfCosDictionary page = this.ResolveTextFile(pageIndex);
            string[] names = page.Keys;
            foreach (string key in names)
            {
                if (key == TextFileStack.ShowDomain(16187))
                {
                    if (resolveAnnotations)
                    {
                        PdfCosObject pageAnnotations = page[PdfNames.Annots];
                        this.IncreaseBuilder(pageAnnotations, false, true);
                    }
                    continue;
                }

                if (key == TextFileStack.ShowDomain(452235))
                {
                    if (resolveContent)
                    {
                        PdfCosObject content = page[PdfNames.Contents];
                        if (content.Type != PdfCosObjectType.IndirectReference)
                        {
                            continue;
                        }

                        PdfCosIndirectReference contentReference = content as PdfCosIndirectReference;

                        long contentObjNumber = contentReference.ObjectNumber;

                        content = this.RegisterConfig(contentReference, m_psh);

                        // A single content stream is not stored inline: Contents becomes a
                        // one-element array holding the original reference, and the cache for that
                        // object is cleared so the next resolve reads it again. An array of
                        // streams replaces the reference, and its cache slot is cleared as well.
                        if (content.Type == PdfCosObjectType.Cos)
                        {
                            m_fls[contentObjNumber].ReferencedObject = null;
                            PdfCosArray contentArray = new PdfCosArray();
                            contentArray.Add(contentReference);
                            page[PdfNames.Contents] = contentArray;
                        }
                        else if (content.Type == PdfCosObjectType.Array)
                        {
                            m_fls[contentObjNumber].ReferencedObject = null;
                            page[PdfNames.Contents] = content;
                        }
                    }
                    continue;
                }

                if (key == TextFileStack.ShowDomain(456159))
                {
                    PdfCosObject resources = page[PdfNames.Resources];
                    if (resources.Type == PdfCosObjectType.IndirectReference)
                    {
                        resources = this.RegisterConfig(resources as PdfCosIndirectReference, m_psh);
                    }
                    if (resources == null)
                    {
                        continue;
                    }
                    page[PdfNames.Resources] = resources;

                    // Only the listed categories are resolved, and only one level down: the
                    // entries inside Font, XObject and the rest stay references.
                    PdfCosDictionary resourcesDictionary = resources as PdfCosDictionary;
                    PdfCosIndirectReference fonts = resourcesDictionary[PdfNames.Font] as PdfCosIndirectReference;
                    if (fonts != null)
                    {
                        resourcesDictionary[PdfNames.Font] = this.RegisterConfig(fonts, m_psh);
                    }
                    PdfCosIndirectReference xObject = resourcesDictionary[PdfNames.XObject] as PdfCosIndirectReference;
                    if (xObject != null)
                    {
                        resourcesDictionary[PdfNames.XObject] = this.RegisterConfig(xObject, m_psh);
                    }
                    PdfCosIndirectReference colorSpace = resourcesDictionary[PdfNames.ColorSpace] as PdfCosIndirectReference;
                    if (colorSpace != null)
                    {
                        resourcesDictionary[PdfNames.ColorSpace] = this.RegisterConfig(colorSpace, m_psh);
                    }
                    PdfCosIndirectReference pattern = resourcesDictionary[PdfNames.Pattern] as PdfCosIndirectReference;
                    if (pattern != null)
                    {
                        resourcesDictionary[PdfNames.Pattern] = this.RegisterConfig(pattern, m_psh);
                    }
                    PdfCosIndirectReference shading = resourcesDictionary[PdfNames.Shading] as PdfCosIndirectReference;
                    if (shading != null)
                    {
                        resourcesDictionary[PdfNames.Shading] = this.RegisterConfig(shading, m_psh);
                    }
                    PdfCosIndirectReference properties = resourcesDictionary[PdfNames.Properties] as PdfCosIndirectReference;
                    if (properties != null)
                    {
                        resourcesDictionary[PdfNames.Properties] = this.RegisterConfig(properties, m_psh);
                    }

                    resourcesDictionary.PublishFunction = false;

                    continue;
                }

                if (key == TextFileStack.ShowDomain(453787))
                {
                    this.IncreaseBuilder(page[PdfNames.Group], false, true);
                    continue;
                }
                PdfCosObject obj = page[key];
                if (obj.Type == PdfCosObjectType.IndirectReference)
                {
                    obj = this.RegisterConfig(obj as PdfCosIndirectReference, m_psh);
                    page[key] = obj;
                }
            }

            page.PublishFunction = false;

            return page;
        }

        /// <summary>
        /// Returns prepared page dictionaries for the given indices. When editable and not
        /// ignoreDocumentChanges, m_fls is swapped for a table of new PdfXrefEntry objects built
        /// from the old ones, so objects cached while preparing land in those new entries; the
        /// original table is put back before returning. Each page gets inherited Resources, boxes
        /// and Rotate copied onto it, and editable pages are also passed through
        /// StoreSettings.ConnectForm and fully resolved.
        /// </summary>
        internal PdfCosDictionary[] FindToolbar(int[] pages, bool editable, bool ignoreDocumentChanges)
        {
            var saveFls = m_fls;
            if (editable)
            {
                if (!ignoreDocumentChanges)
                {
                    PdfXrefEntry[] newXrefTable = new PdfXrefEntry[m_fls.Length];
                    for (int i = 0; i < newXrefTable.Length; i++)
                    {
                        if (m_fls[i] != null)
                        {
                            newXrefTable[i] = new PdfXrefEntry(m_fls[i]);
                        }
                    }
                    m_fls = newXrefTable;
                }
            }

            PdfCosDictionary[] pagesDictionary = new PdfCosDictionary[pages.Length];
            for (int pageIndex = 0; pageIndex < pages.Length; pageIndex++)
            {
                PdfCosDictionary page = null;

                // Pages already collected by the page-tree walks come from m_ofs; an index beyond
                // it falls back to a search from the root.
                if (pages[pageIndex] < m_ofs.Count)
                {
                    page = m_ofs[pages[pageIndex]];
                }

                if (page == null)
                {
                    page = this.ResolveTextFile(pages[pageIndex]);
                }

                this.SaveXmlFile(page);

                if (editable)
                {
                    // The original object number is saved before ConnectForm and put back on the
                    // result, so the returned page still maps to its source object.
                    long orObjNumber = (page as PdfCosDictionaryContainer).OriginalObjectNumber;
                    page = StoreSettings.ConnectForm(page);
                    (page as PdfCosDictionaryContainer).OriginalObjectNumber = orObjNumber;
                    this.IncreaseBuilder(page, true, true);

                    PdfCosArray pageAnnotations = page[PdfNames.Annots] as PdfCosArray;
                    if (pageAnnotations != null)
                    {
                        // Annots is replaced by a new array holding the same items, so adding or
                        // removing annotations on the returned page leaves the array the source
                        // page holds unchanged.
                        PdfCosArray newAnnotations = new PdfCosArray();
                        for (int i = 0; i < pageAnnotations.Length; i++)
                        {
                            newAnnotations.Add(pageAnnotations[i]);
                        }
                        page[PdfNames.Annots] = newAnnotations;
                    }
                }

                // Resources were merged above; now the five boxes and Rotate are copied down from
                // the nearest ancestor that has them, and values already on the page are kept.
                this.DeployBuilder(page, PdfNames.MediaBox);
                this.DeployBuilder(page, PdfNames.CropBox);
                this.DeployBuilder(page, PdfNames.TrimBox);
                this.DeployBuilder(page, PdfNames.BleedBox);
                this.DeployBuilder(page, PdfNames.ArtBox);
                this.ConnectActivator(page);
                pagesDictionary[pageIndex] = page;
            }

            m_fls = saveFls;

            return pagesDictionary;
        }

        /// <summary>
        /// Copies an inheritable box from the nearest ancestor when the page has none. If Parent is
        /// still a reference, the chain is followed through cached xref entries only, stopping at
        /// the first entry not yet loaded; if Parent is a dictionary, the direct chain is walked
        /// and a box held as a reference is loaded through its xref entry. Only one walk runs,
        /// since Parent is either one or the other.
        /// </summary>
        private void DeployBuilder(PdfCosDictionary page, PdfCosName box)
        {
            if (page[box] == null)
            {
                PdfCosArray parentBox = null;

                if (page[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference indirectParent = page[PdfNames.Parent] as PdfCosIndirectReference;
                    while (indirectParent != null)
                    {
                        PdfXrefEntry parentEntry = m_fls[indirectParent.ObjectNumber];
                        if (parentEntry == null)
                        {
                            break;
                        }
                        PdfCosDictionary parent = parentEntry.ReferencedObject as PdfCosDictionary;
                        if (parent == null)
                        {
                            break;
                        }
                        parentBox = parent[box] as PdfCosArray;
                        if (parentBox != null)
                        {
                            break;
                        }
                        indirectParent = parent[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    // previousLinks holds every ancestor seen, so a Parent loop ends the walk
                    // instead of spinning; no box is inherited in that case.
                    HashSet<PdfCosDictionary> previousLinks = new HashSet<PdfCosDictionary>();
                    PdfCosDictionary parentDifNumber = page[PdfNames.Parent] as PdfCosDictionary;
                    while (parentDifNumber != null)
                    {
                        if (previousLinks.Contains(parentDifNumber))
                        {
                            break;
                        }
                        bool added = previousLinks.Add(parentDifNumber);

                        parentBox = parentDifNumber[box] as PdfCosArray;

                        if (parentBox == null)
                        {
                            PdfCosIndirectReference parentReference = parentDifNumber[box] as PdfCosIndirectReference;
                            if (parentReference != null)
                            {
                                PdfXrefEntry parentEntry = m_fls[parentReference.ObjectNumber];
                                if (parentEntry == null)
                                {
                                    break;
                                }
                                if (parentEntry.ReferencedObject == null)
                                {
                                    parentEntry.ReferencedObject = this.RegisterConfig(parentReference, m_psh) as PdfCosArray;
                                }
                                parentBox = parentEntry.ReferencedObject as PdfCosArray;
                            }
                        }

                        if (parentBox != null)
                        {
                            break;
                        }
                        parentDifNumber = parentDifNumber[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (parentBox != null)
                {
                    page[box] = parentBox;
                }
            }
        }

        /// <summary>
        /// Same inheritance walk as DeployBuilder for PdfNames.Rotate: the nearest ancestor value,
        /// direct or loaded through its xref entry, is copied onto a page that has none.
        /// </summary>
        private void ConnectActivator(PdfCosDictionary page)
        {
            if (page[PdfNames.Rotate] == null)
            {
                PdfCosNumber rotate = null;

                if (page[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference indirectParent = page[PdfNames.Parent] as PdfCosIndirectReference;
                    while (indirectParent != null)
                    {
                        PdfXrefEntry parentEntry = m_fls[indirectParent.ObjectNumber];
                        if (parentEntry == null)
                        {
                            break;
                        }
                        PdfCosDictionary parent = parentEntry.ReferencedObject as PdfCosDictionary;
                        if (parent == null)
                        {
                            break;
                        }
                        rotate = parent[PdfNames.Rotate] as PdfCosNumber;
                        if (rotate != null)
                        {
                            break;
                        }
                        indirectParent = parent[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    HashSet<PdfCosDictionary> previousLinks = new HashSet<PdfCosDictionary>();
                    PdfCosDictionary parentDifNumber = page[PdfNames.Parent] as PdfCosDictionary;
                    while (parentDifNumber != null)
                    {
                        if (previousLinks.Contains(parentDifNumber))
                        {
                            break;
                        }
                        previousLinks.Add(parentDifNumber);

                        rotate = parentDifNumber[PdfNames.Rotate] as PdfCosNumber;

                        if (rotate == null)
                        {
                            PdfCosIndirectReference parentReference = parentDifNumber[PdfNames.Rotate] as PdfCosIndirectReference;
                            if (parentReference != null)
                            {
                                PdfXrefEntry parentEntry = m_fls[parentReference.ObjectNumber];
                                if (parentEntry == null)
                                {
                                    break;
                                }
                                if (parentEntry.ReferencedObject == null)
                                {
                                    parentEntry.ReferencedObject = this.RegisterConfig(parentReference, m_psh) as PdfCosArray;
                                }
                                rotate = parentEntry.ReferencedObject as PdfCosNumber;
                            }
                        }

                        if (rotate != null)
                        {
                            break;
                        }
                        parentDifNumber = parentDifNumber[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (rotate != null)
                {
                    page[PdfNames.Rotate] = rotate;
                }
            }
        }

        /// <summary>
        /// Gives the page its effective Resources. The nearest ancestor Resources dictionary is
        /// found with the same two-walk pattern as DeployBuilder, and the page's own Resources is
        /// loaded through the xref cache when it is a reference. Both have their categories loaded
        /// by ExitDialog; if both exist and differ they are merged with ViewStream.EditComponent,
        /// and if either is missing the ancestor's value is used, which leaves the page entry
        /// untouched when the ancestor has none.
        /// </summary>
        private void SaveXmlFile(PdfCosDictionary page)
        {
            PdfCosDictionary parentPageResources = null;

            if (page[PdfNames.Parent] != null)
            {
                PdfCosIndirectReference indirectParent = page[PdfNames.Parent] as PdfCosIndirectReference;
                while (indirectParent != null)
                {
                    PdfXrefEntry parentEntry = m_fls[indirectParent.ObjectNumber];
                    if (parentEntry == null)
                    {
                        break;
                    }
                    PdfCosDictionary parent = parentEntry.ReferencedObject as PdfCosDictionary;
                    if (parent == null)
                    {
                        break;
                    }
                    parentPageResources = parent[PdfNames.Resources] as PdfCosDictionary;
                    if (parentPageResources != null)
                    {
                        break;
                    }
                    indirectParent = parent[PdfNames.Parent] as PdfCosIndirectReference;
                }

                HashSet<PdfCosDictionary> previousLinks = new HashSet<PdfCosDictionary>();
                PdfCosDictionary parentDifNumber = page[PdfNames.Parent] as PdfCosDictionary;
                while (parentDifNumber != null)
                {
                    if (previousLinks.Contains(parentDifNumber))
                    {
                        break;
                    }
                    bool added = previousLinks.Add(parentDifNumber);

                    parentPageResources = parentDifNumber[PdfNames.Resources] as PdfCosDictionary;

                    if (parentPageResources == null)
                    {
                        PdfCosIndirectReference parentReference = parentDifNumber[PdfNames.Resources] as PdfCosIndirectReference;
                        if (parentReference != null)
                        {
                            PdfXrefEntry parentEntry = m_fls[parentReference.ObjectNumber];
                            if (parentEntry != null)
                            {
                                if (parentEntry.ReferencedObject == null)
                                {
                                    parentEntry.ReferencedObject = this.RegisterConfig(parentReference, m_psh);
                                }
                                parentPageResources = parentEntry.ReferencedObject as PdfCosDictionary;
                            }
                        }
                    }
                    if (parentPageResources != null)
                    {
                        break;
                    }
                    parentDifNumber = parentDifNumber[PdfNames.Parent] as PdfCosDictionary;
                }
            }

            PdfCosDictionary pageResources = page[PdfNames.Resources] as PdfCosDictionary;
            if (pageResources == null)
            {
                PdfCosIndirectReference indirectPageResources = page[PdfNames.Resources] as PdfCosIndirectReference;
                if (indirectPageResources != null)
                {
                    PdfXrefEntry resEntry = m_fls[indirectPageResources.ObjectNumber];
                    if (resEntry != null)
                    {
                        if (resEntry.ReferencedObject == null)
                        {
                            resEntry.ReferencedObject = this.RegisterConfig(indirectPageResources, m_psh);
                        }
                        pageResources = resEntry.ReferencedObject as PdfCosDictionary;
                        if (pageResources != null)
                        {
                            // Type is cleared on the cached xref object itself, so every holder of
                            // that resources object sees the change.
                            pageResources[PdfNames.Type] = null;
                        }
                    }
                }
            }

            if (pageResources != null)
            {
                ExitDialog(PdfNames.Font, pageResources);
                ExitDialog(PdfNames.XObject, pageResources);
                ExitDialog(PdfNames.ExtGState, pageResources);
                ExitDialog(PdfNames.Shading, pageResources);
                ExitDialog(PdfNames.Pattern, pageResources);
                ExitDialog(PdfNames.Properties, pageResources);
                ExitDialog(PdfNames.ColorSpace, pageResources);
            }
            if (parentPageResources != null)
            {
                ExitDialog(PdfNames.Font, parentPageResources);
                ExitDialog(PdfNames.XObject, parentPageResources);
                ExitDialog(PdfNames.ExtGState, parentPageResources);
                ExitDialog(PdfNames.Shading, parentPageResources);
                ExitDialog(PdfNames.Pattern, parentPageResources);
                ExitDialog(PdfNames.Properties, parentPageResources);
                ExitDialog(PdfNames.ColorSpace, parentPageResources);
            }

            if (pageResources != null && parentPageResources != null)
            {
                if (pageResources != parentPageResources)
                {
                    pageResources = ViewStream.EditComponent(pageResources, parentPageResources);
                }
            }
            else
            {
                pageResources = parentPageResources;
            }

            if (pageResources != null)
            {
                if (pageResources.Type == PdfCosObjectType.Cos) //fix wrongly created resources
                {
                    pageResources = new PdfCosDictionary(pageResources.FindOptions);
                }
                page[PdfNames.Resources] = pageResources;
            }
        }

        /// <summary>
        /// Loads one resource category through its xref entry when it is a reference, flags a
        /// dictionary result with DisposeView, which IncreaseBuilder checks when choosing what to
        /// push, and stores the object in place of the reference. A reference without an xref entry
        /// is left as is.
        /// </summary>
        private void ExitDialog(PdfCosName name, PdfCosDictionary resources)
        {
            PdfCosIndirectReference indirectResource = resources[name] as PdfCosIndirectReference;
            if (indirectResource != null)
            {
                PdfXrefEntry resEntry = m_fls[indirectResource.ObjectNumber];
                if (resEntry != null)
                {
                    if (resEntry.ReferencedObject == null)
                    {
                        resEntry.ReferencedObject = this.RegisterConfig(indirectResource, m_psh);
                    }
                    PdfCosDictionary resDictionary = resEntry.ReferencedObject as PdfCosDictionary;
                    if (resDictionary != null)
                    {
                        resDictionary.DisposeView = true;
                    }
                    resources[name] = resEntry.ReferencedObject;
                }
            }
        }

        /// <summary>
        /// Builds a new page dictionary holding only MediaBox, CropBox, Rotate, Contents,
        /// Resources, Group and Annots of page pageIndex, after MediaBox and CropBox have been
        /// inherited onto the source page. Everything under the new dictionary is resolved, and
        /// Annots gets a fresh array with the same items. Throws when pageIndex is outside 0 to
        /// m_lts - 1.
        /// </summary>
        internal PdfCosDictionary ListControl(int pageIndex)
        {
            if (pageIndex < 0 || pageIndex >= m_lts)
            {
                throw new ArgumentOutOfRangeException(TextFileStack.ShowDomain(486487));
            }

            PdfCosDictionary page = this.ResolveTextFile(pageIndex);

            this.DeployBuilder(page, PdfNames.MediaBox);
            this.DeployBuilder(page, PdfNames.CropBox);

            PdfCosDictionary newPage = new PdfCosDictionary();
            newPage[PdfNames.MediaBox] = page[PdfNames.MediaBox];
            newPage[PdfNames.CropBox] = page[PdfNames.CropBox];
            newPage[PdfNames.Rotate] = page[PdfNames.Rotate];
            newPage[PdfNames.Contents] = page[PdfNames.Contents];
            newPage[PdfNames.Resources] = page[PdfNames.Resources];
            newPage[PdfNames.Group] = page[PdfNames.Group];
            newPage[PdfNames.Annots] = page[PdfNames.Annots];

            this.IncreaseBuilder(newPage, true, true);

            this.DeployBuilder(newPage, PdfNames.MediaBox);
            this.DeployBuilder(newPage, PdfNames.CropBox);

            PdfCosArray annotations = newPage[PdfNames.Annots] as PdfCosArray;
            if (annotations != null)
            {
                PdfCosArray array = new PdfCosArray();
                for (int i = 0; i < annotations.Length; i++)
                {
                    array.Add(annotations[i]);
                }
                newPage[PdfNames.Annots] = array;
            }

            return newPage;
        }

        #endregion

        #endregion

        #region Public Properties

        /// <summary>
        /// The tokenizer over the source stream; readers that use it share m_prs's position with
        /// this class.
        /// </summary>
        internal OutlineEventArgs DeployStore
        {
            get
            {
                return m_tls;
            }
        }

        /// <summary>
        /// Current security handler: a plain IconTree until SortResource or CleanMethod replaces
        /// it.
        /// </summary>
        internal PdfSecurityHandler ToggleAddin
        {
            get
            {
                return m_psh;
            }
        }

        internal string PublishForm
        {
            get
            {
                return m_ils;
            }
        }

        internal long EnableVector
        {
            get
            {
                return m_eos;
            }
        }

        /// <summary>
        /// True when the newest cross-reference section is a stream rather than a table.
        /// </summary>
        internal bool ReplaceAddin
        {
            get
            {
                return m_emb;
            }
        }

        internal TemplateSettings SplitTreeNode
        {
            get
            {
                return m_dcs;
            }
        }

        internal PdfCosDictionary DeployToolbar
        {
            get
            {
                return m_mps;
            }
        }

        internal PdfCosDictionary PublishFunction
        {
            get
            {
                return m_rcs;
            }
        }

        internal PdfCosDictionaryContainer EditDirectory
        {
            get
            {
                return m_rsn;
            }
        }

        /// <summary>
        /// The live entry table; during FindToolbar with editable pages it is the temporary copy.
        /// </summary>
        internal PdfXrefEntry[] CloseSelection
        {
            get
            {
                return m_fls;
            }
        }

        internal List<PdfCosDictionaryContainer> BuildWindow
        {
            get
            {
                return m_ofs;
            }
        }

        /// <summary>
        /// Page count used by every page-index range check; setting it changes which indices
        /// ShowNetwork, ListControl and ResolveTextFile accept.
        /// </summary>
        internal int FindSolution
        {
            get
            {
                return m_lts;
            }
            set
            {
                m_lts = value;
            }
        }

        /// <summary>
        /// Table length, one more than the highest object number that has a slot.
        /// </summary>
        internal long EditImage
        {
            get
            {
                return m_fls.Length;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Opens the file: finds the header, reads the startxref offset and walks the whole section
        /// chain, then requires every in-use entry to point inside the file. On success, editable
        /// builds the security handler via SortResource and otherwise sets a plain IconTree; Root
        /// must then resolve to a container holding Pages as a reference, and for editable Pages
        /// must also resolve. Any failure returns false.
        /// </summary>
        internal bool RemoveNetwork(string password, bool editable)
        {
            bool result = false;

            int headerOffset = this.ExtractCondition();

            if (headerOffset >= 0)
            {
                m_eos = this.DeployOutline();
                if (m_eos > 0)
                {
                    if (this.RegisterDrive(m_aos, m_eos, headerOffset))
                    {
                        result = true;
                        for (int i = 0; i < m_fls.Length; i++)
                        {
                            if (m_fls[i] != null)
                            {
                                if (m_fls[i].Type == 'n')
                                {
                                    // One in-use entry outside 0 to the file length fails the
                                    // whole open.
                                    if (m_fls[i].Offset >= 0 && m_fls[i].Offset < m_prs.Length)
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
                if (editable)
                {
                    this.SortResource(password);
                }
                else
                {
                    m_psh = new IconTree();
                }
                PdfCosDictionaryContainer root = null;
                PdfCosIndirectReference rootReference = m_cds[0][PdfNames.Root] as PdfCosIndirectReference;
                if (rootReference != null)
                {
                    root = this.RegisterConfig(rootReference, m_psh) as PdfCosDictionaryContainer;
                }
                // result is overwritten here, so a missing Root fails the open even though the
                // table was valid.
                result = (root != null);
                if (result)
                {
                    PdfCosIndirectReference pagesReference = root[PdfNames.Pages] as PdfCosIndirectReference;
                    result = (pagesReference != null);
                    if (result)
                    {
                        if (editable)
                        {
                            PdfCosDictionary pages = this.RegisterConfig(pagesReference, m_psh) as PdfCosDictionaryContainer;
                            result = pages != null;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Grows m_fls to at least num slots, keeping entries at their object numbers; it never
        /// shrinks, so the table ends as large as the largest size any section asked for.
        /// </summary>
        private void AllocateProcess(long num)
        {
            if (m_fls == null)
            {
                m_fls = new PdfXrefEntry[num];
                return;
            }
            if (num > m_fls.Length)
            {
                PdfXrefEntry[] destinationArray = new PdfXrefEntry[num];
                Array.Copy(m_fls, 0, destinationArray, 0, m_fls.Length);
                m_fls = destinationArray;
            }
        }

        /// <summary>
        /// Searches only the first 1024 bytes for %PDF-; the returned index is the header's offset,
        /// which FindOptions later uses to retry offsets counted from the header. Returns -1 when
        /// the marker is absent.
        /// </summary>
        internal int ExtractCondition()
        {
            //find header offset. it could be non-zero
            this.m_prs.Seek(0, SeekOrigin.Begin);
            int bytesRead = this.m_prs.Read(m_aos, 0, 1024);
            byte[] searchBytes = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2D }; //"%PDF-"
            int headerOffset = MemoryManager.ShowDomain(m_aos, 0, searchBytes);

            if (headerOffset >= 0)
            {
                // The three bytes after the five marker bytes become m_ils.
                m_ils = DatabaseAttribute.PublishActivity.SortResource(m_aos, headerOffset + 5, 3);
            }

            return headerOffset;
        }
        /// <summary>
        /// Finds the last startxref in the final 4096 bytes, or the whole file when shorter, and
        /// returns the digits after it; -1 when the tag is absent. Example: a tail ending in
        /// startxref, a newline, 48213 and %%EOF yields 48213.
        /// </summary>
        internal long DeployOutline()
        {
            byte[] tail = new byte[4096];
            long offset = -1;

            long startOffset = this.m_prs.Length - tail.Length;
            m_prs.Seek(startOffset < 0 ? 0 : startOffset, SeekOrigin.Begin);

            int bytesRead = m_prs.Read(tail, 0, tail.Length);
            if (bytesRead > 0)
            {
                byte[] xrefTag = new byte[] { 0x73, 0x74, 0x61, 0x72, 0x74, 0x78, 0x72, 0x65, 0x66 }; //startxref
                // Scanning backward from the end makes the last occurrence win, which is the one
                // naming the newest section.
                for (int i = bytesRead - xrefTag.Length; i >= 0; i--)
                {
                    if (MemoryManager.JoinImage(tail, i, xrefTag, 0, xrefTag.Length))
                    {
                        i += xrefTag.Length;
                        // Bytes accepted by MemoryManager.ReduceOutline are skipped before the
                        // digits, and the digits run up to the first non-digit.
                        while (i < bytesRead && MemoryManager.ReduceOutline(tail[i]))
                        {
                            i++;
                        }
                        int valStart = i;
                        for (; i < bytesRead && tail[i] >= 48 && tail[i] <= 57; i++)
                        {
                        }
                        offset = (long)ActivityInvoker.PrintDockingPane(tail, valStart, i - valStart);
                        break;
                    }
                }
            }
            return offset;
        }

        /// <summary>
        /// Reads the section at offset and then, depth first, the sections its trailer points to:
        /// first the offset under ShowDomain(458150), then the one under ShowDomain(455792). The
        /// newest section is read first and SaveSymbol and ConnectMenu only fill empty slots, so
        /// newer entries win. m_vxo holds the offsets on the current path; revisiting one returns
        /// false, and the finally removes the offset again, so only a loop along the path is
        /// refused.
        /// </summary>
        internal bool RegisterDrive(byte[] buffer, long offset, int headerOffset)
        {
            if (!m_vxo.Add(offset))
            {
                return false;
            }
            try
            {
                if (this.FindOptions(buffer, offset, headerOffset))
                {
                    // The trailer this FindOptions call just appended is the last in m_cds; it is
                    // taken before the recursive calls append more.
                    PdfCosDictionary trailer = m_cds[m_cds.Count - 1];
                    long xrefTableOffset = (long)(trailer.DeletePartition(TextFileStack.ShowDomain(458150), -1));
                    if (xrefTableOffset > 0)
                    {
                        if (!this.RegisterDrive(buffer, xrefTableOffset, headerOffset))
                        {
                            return false;
                        }
                    }

                    long prevXRefTableOffset = (long)(trailer.DeletePartition(TextFileStack.ShowDomain(455792), -1));

                    if (prevXRefTableOffset > 0)
                    {
                        // A second offset that names this same section or lies past the end of the
                        // file ends the chain walk with false.
                        if (prevXRefTableOffset == offset || prevXRefTableOffset >= m_prs.Length)
                        {
                            return false;
                        }
                        if (!this.RegisterDrive(buffer, prevXRefTableOffset, headerOffset))
                        {
                            return false;
                        }
                    }
                    return true;
                }
                return false;
            }
            finally
            {
                m_vxo.Remove(offset);
            }
        }

        /// <summary>
        /// Reads one section at offset, trying at most twice. Whitespace is skipped; x starts a
        /// table read by SaveSymbol and a digit a stream read by NavigateFile, anything else fails.
        /// If the first try fails and the header is not at 0, offset is shifted by headerOffset and
        /// every entry offset read is shifted by the same delta. Example: header at 100, startxref
        /// 5000 fails, so 5100 is tried and an entry offset 700 becomes 800.
        /// </summary>
        internal bool FindOptions(byte[] buffer, long offset, int headerOffset)
        {
            bool result = false;
            int delta = 0;
            for (int i = 0; i < 2; i++)
            {
                long position = m_prs.Seek(offset, SeekOrigin.Begin);

                int value = m_prs.ReadByte();
                while (MemoryManager.ReduceOutline(value))
                {
                    value = m_prs.ReadByte();
                }
                // Steps back one byte so the parser starts on the first non-whitespace byte.
                long reversePosition = m_prs.Seek(-1, SeekOrigin.Current);

                if (value == 0x78) //x
                {
                    if (!m_eol)
                    {
                        m_eol = true;
                        m_emb = false;
                    }
                    result = this.SaveSymbol(buffer, delta);
                }
                else if (value >= 48 && value <= 57) //0 - 9
                {
                    if (!m_eol)
                    {
                        m_eol = true;
                        m_emb = true;
                    }
                    result = this.NavigateFile(buffer, delta);
                }

                if (result == true || headerOffset == 0)
                {
                    break;
                }
                offset += headerOffset;
                delta = headerOffset;
            }
            return result;
        }

        /// <summary>
        /// Parses a table section. The first token must be of type currentCategory; each subsection
        /// then starts with a start index and a size and holds size entries of offset, generation
        /// and type letter. A subsection may not start below 0, have a negative size or reach past
        /// the file length. Entries go only into empty slots with offsets shifted by headerOffset,
        /// and the trailer that follows, after nodeCache and valuesHeader tokens, is appended to
        /// m_cds through ExtractPlugin.
        /// </summary>
        private bool SaveSymbol(byte[] buffer, int headerOffset)
        {
            CommandAttribute cacheName;

            int count = m_tls.ConnectServer.PrintImage(buffer, out cacheName);
            if (cacheName != CommandAttribute.currentCategory)
            {
                return false;
            }

            //read cross reference subsections

            while (true)
            {
                // The subsection loop continues only while the next byte is a digit; anything else
                // leaves the trailer tokens to be read below.
                m_tls.ConnectServer.ConnectServer();
                int value = m_prs.Peek();
                if (value < 48 || value > 57)
                {
                    break;
                }

                count = m_tls.ConnectServer.PrintImage(buffer, out cacheName);
                if (cacheName != 0)
                {
                    return false;
                }
                int index = (int)ActivityInvoker.PrintDockingPane(buffer, 0, count);

                count = m_tls.ConnectServer.PrintImage(buffer, out cacheName);
                if (cacheName != 0)
                {
                    return false;
                }
                int size = (int)ActivityInvoker.PrintDockingPane(buffer, 0, count);

                if (index < 0 || size < 0 || (long)index + size > m_prs.Length)
                {
                    return false;
                }

                this.AllocateProcess(index + size);

                for (int i = index; i < index + size; i++)
                {
                    count = m_tls.ConnectServer.PrintImage(buffer, out cacheName);
                    if (cacheName != 0)
                    {
                        return false;
                    }
                    long objOffset = (long)(ActivityInvoker.PrintDockingPane(buffer, 0, count));
                    count = m_tls.ConnectServer.PrintImage(buffer, out cacheName);
                    if (cacheName != 0)
                    {
                        return false;
                    }
                    int generationNumber = (int)ActivityInvoker.PrintDockingPane(buffer, 0, count);
                    count = m_tls.ConnectServer.PrintImage(buffer, out cacheName);
                    // The type letter is the first byte of the third token; that token's type is
                    // not checked.
                    char dataType = (char)(buffer[0]);

                    // A subsection declared to start at 1 whose first entry is the free-list head
                    // (offset 0, generation 65535, type f) is re-based: i is reset to 0, so this
                    // entry lands in slot 0 and each following entry one slot lower than its
                    // declared number.
                    if (objOffset == 0 && generationNumber == 0xffff && dataType == 'f' && i == 1)
                    {
                        i = 0;
                    }

                    if (m_fls[i] == null)
                    {
                        m_fls[i] = new PdfXrefEntry(objOffset + headerOffset, generationNumber, dataType);
                    }
                }
            }

            if (m_fls == null || m_fls.Length == 0) //no xrefs?
            {
                return false;
            }

            count = m_tls.ConnectServer.PrintImage(buffer, out cacheName);
            if (cacheName != CommandAttribute.nodeCache)
            {
                return false;
            }
            count = m_tls.ConnectServer.PrintImage(buffer, out cacheName);
            if (cacheName != CommandAttribute.valuesHeader)
            {
                return false;
            }
            PdfCosDictionary trailer = m_tls.PrintDockingPane(buffer, 0, 0);

            if (trailer == null)
            {
                return false;
            }

            PdfCosStream cosStream = trailer.ExtractPlugin();
            m_cds.Add(cosStream as PdfCosDictionary);
            return true;
        }

        /// <summary>
        /// Parses a stream section at the current position. The count under ShowDomain(26040) must
        /// lie between 0 and the file length, and the stream's own number within the file length,
        /// or false is returned. The stream is added to m_cds as the section's trailer, the table
        /// is grown to the count and to hold the stream's own number, and DisconnectView decodes
        /// the entries and gives the result; a non-stream object returns false.
        /// </summary>
        internal bool NavigateFile(byte[] buffer, int headerOffset)
        {
            bool inconsistentState = false;
            PdfCosStream cosStream = m_tls.PrintImage(buffer, true, "") as PdfCosStream;

            if (cosStream != null)
            {
                int xrefRecordsCount = cosStream.NavigateXmlFile(TextFileStack.ShowDomain(26040), 0);
                if (xrefRecordsCount < 0 || xrefRecordsCount > m_prs.Length ||
                    cosStream.DeployOutline < 0 || cosStream.DeployOutline >= m_prs.Length)
                {
                    return false;
                }

                m_cds.Add(cosStream as PdfCosDictionary);

                this.AllocateProcess(xrefRecordsCount);

                if ((cosStream.DeployOutline >= m_fls.Length))
                {
                    this.AllocateProcess(cosStream.DeployOutline + 1);
                }
                inconsistentState = this.DisconnectView(cosStream, xrefRecordsCount, headerOffset);
            }
            return inconsistentState;
        }

        /// <summary>
        /// Decodes a stream section's binary entries. The array under ShowDomain(13143) gives three
        /// byte widths; the optional array under ShowDomain(454115) lists pairs of start number and
        /// size, and without it one run from 0 covers objectsNumber entries. Example: widths [1 2
        /// 1] and pairs [0 5 20 3] give objects 0 to 4 then 20 to 22, four bytes each. The result
        /// is that of the last run; false when the widths array is missing.
        /// </summary>
        internal bool DisconnectView(PdfCosStream stream, int objectsNumber, int headerOffset)
        {
            bool result = false;
            PdfCosArray fields = stream[TextFileStack.ShowDomain(13143)] as PdfCosArray;

            if (fields != null)
            {
                int field0Length = fields.BuildWindow(0);
                int field1Length = fields.BuildWindow(1);
                int field2Length = fields.BuildWindow(2);

                PdfBlockStream entries = stream.DecodedStream as PdfBlockStream;
                PdfCosArray index = stream[TextFileStack.ShowDomain(454115)] as PdfCosArray;

                if (index == null)
                {
                    result = this.ConnectMenu(entries, 0, objectsNumber, field0Length, field1Length, field2Length, headerOffset);
                }
                else
                {
                    for (int j = 0; j < index.Length; j += 2)
                    {
                        int startObjectNumber = index.BuildWindow(j);
                        int sectionSize = index.BuildWindow(j + 1);

                        result = this.ConnectMenu(entries, startObjectNumber, sectionSize, field0Length, field1Length, field2Length, headerOffset);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reads sectionSize fixed-width records into slots from startObjectNumber, refusing runs
        /// outside the table. Each field is big-endian: widths 1, 2, 1 and bytes 01 03 E8 00 give
        /// type 1, field1 1000, field2 0, an in-use entry at offset 1000 plus headerOffset with
        /// generation 0. A type width of 0 means type 1, other zero widths give 0, and types 2, 1,
        /// 0 map to o, n, f, any other value to the null character.
        /// </summary>
        internal bool ConnectMenu(PdfBlockStream entriesStream, int startObjectNumber, int sectionSize, int field0typeLength, int field1Length, int field2Length, int headerOffset)
        {
            if (startObjectNumber < 0 || sectionSize < 0 || (long)startObjectNumber + sectionSize > m_fls.Length)
            {
                return false;
            }

            int bit;
            int field0 = 0;
            int field1 = 0;
            int field2 = 0;
            for (int i = startObjectNumber; i < startObjectNumber + sectionSize; i++)
            {
                field2 = field1 = field0 = bit = 0;
                for (bit = 0; bit < field0typeLength; bit++)
                {
                    field0 = (field0 << 8) + entriesStream.ReadByte();
                }
                for (bit = 0; bit < field1Length; bit++)
                {
                    field1 = (field1 << 8) + entriesStream.ReadByte();
                }
                for (bit = 0; bit < field2Length; bit++)
                {
                    field2 = (field2 << 8) + entriesStream.ReadByte();
                }

                // Records are always consumed, but only empty slots are filled, so entries from
                // newer sections win.
                if (m_fls[i] == null)
                {
                    int type = (field0typeLength != 0 ? field0 : 1);

                    char field0type = (type == 2 ? 'o' : (type == 1 ? 'n' : (type == 0 ? 'f' : '\0')));

                    // For type 2 the standard puts the containing object stream's number in
                    // field1; only in-use entries get the header shift, since for the other types
                    // that value is not a file position.
                    long field1val = (field1Length != 0 ? field1 : 0);
                    if (field0type == 'n')
                    {
                        field1val += headerOffset;
                    }

                    long field2val = (field2Length != 0 ? field2 : 0);

                    m_fls[i] = new PdfXrefEntry(field1val, (int)field2val, field0type);
                }
            }
            return true;
        }

        /// <summary>
        /// Resolves an indirect reference through m_fls and caches the result in its entry. The
        /// generation is ignored, and numbers 0 or outside the table give null. A cached object is
        /// returned as is, except a stream marked FindAspect when fetchValue is true, which is read
        /// again. In-use entries are parsed at their offset, object-stream entries are unpacked
        /// from their stream, and free entries give PdfCosNull.
        /// </summary>
        internal PdfCosObject RegisterConfig(PdfCosIndirectReference reference, PdfSecurityHandler security, bool fetchValue = true, string filterName = "")
        {
            PdfCosObject referencedObject = null;

            Dictionary<int, PdfCosStream> lengthUnknown = new Dictionary<int, PdfCosStream>();

            long refNmb = reference.ObjectNumber;

            if (refNmb > 0 && refNmb < m_fls.Length)
            {
                PdfXrefEntry refEntry = m_fls[refNmb];

                if (refEntry != null)
                {
                    referencedObject = refEntry.ReferencedObject;

                    PdfCosStream cosStream = referencedObject as PdfCosStream;
                    bool needRegisterSection = (cosStream != null && cosStream.FindAspect && fetchValue);

                    if (referencedObject == null || needRegisterSection)
                    {
                        switch (refEntry.Type)
                        {
                            case 'n':
                                long offset = m_prs.Seek(refEntry.Offset, SeekOrigin.Begin);
                                referencedObject = m_tls.PrintImage(m_aos, fetchValue, filterName);
                                PdfCosDictionaryContainer pdfCosDictionaryContainer = referencedObject as PdfCosDictionaryContainer;
                                if (pdfCosDictionaryContainer != null)
                                {
                                    // FileOffset keeps where the object was read; ReduceIcon
                                    // copies it onto the catalog wrapper.
                                    pdfCosDictionaryContainer.FileOffset = refEntry.Offset;
                                }

                                PdfCosStream stream = referencedObject as PdfCosStream;

                                if (stream != null && stream.ProcessAspect > 0 && stream.InternalStream == null && fetchValue)
                                {
                                    lengthUnknown[(int)refNmb] = stream;
                                }

                                break;
                            case 'o':
                                PdfCosIndirectReference streamReference = new PdfCosIndirectReference((int)refEntry.Offset, 0);
                                // The containing stream is resolved through this same method, so
                                // it is cached once and shared by every object packed in it.
                                PdfCosStream osvalue = this.RegisterConfig(streamReference, security) as PdfCosStream;

                                if (osvalue != null)
                                {
                                    this.SearchMethod(osvalue, (int)refNmb);

                                    referencedObject = m_fls[refNmb].ReferencedObject;

                                    PdfCosDictionary cd = referencedObject as PdfCosDictionary;
                                    if (cd != null)
                                    {
                                        // A dictionary from an object stream is wrapped in a
                                        // container numbered refNmb, and the wrapper replaces the
                                        // value SearchMethod cached.
                                        PdfCosDictionaryContainer cdc = new PdfCosDictionaryContainer(cd);
                                        cdc.DeployOutline = refNmb;
                                        cdc.OriginalObjectNumber = refNmb;
                                        m_fls[refNmb].ReferencedObject = cdc;
                                        referencedObject = cdc;
                                    }
                                }
                                break;
                            case 'f':
                                referencedObject = PdfCosNull.PublishServer; //free entry
                                break;
                        }

                        // The entry is updated even when the result is null, so a later call on a
                        // null cache tries again.
                        refEntry.ReferencedObject = referencedObject;
                    }
                }
            }

            // A stream read without data is passed to FreeTreeNode only after its entry is cached,
            // so lookups made while reading the data find the stream already stored, and its data
            // is loaded before this returns.
            if (lengthUnknown.Count > 0)
            {
                this.FreeTreeNode(lengthUnknown);
            }

            return referencedObject;
        }

        /// <summary>
        /// Unpacks an object stream. The count under ShowDomain(15867) gives how many pairs of
        /// object number and relative offset open the decoded data, and the value under
        /// ShowDomain(453356) is where object data begins. Each valid object is parsed at that
        /// start plus its offset and stored only when its entry is of type o and points back to
        /// this stream, so objects a newer section placed elsewhere keep their own entry. Example:
        /// pair (12, 40) with a start of 200 is parsed at 240.
        /// </summary>
        private void SearchMethod(PdfCosStream information, int xrefIndex)
        {
            int intFieldsCount = information.NavigateXmlFile(TextFileStack.ShowDomain(15867), 0);
            int firstPosition = information.NavigateXmlFile(TextFileStack.ShowDomain(453356), 0);

            int[] objOrdNumbers = new int[intFieldsCount];
            int[] objOrdOffsets = new int[intFieldsCount];

            PdfBlockStream decodedStream = information.DecodedStream as PdfBlockStream;
            OutlineEventArgs tokenizer = new OutlineEventArgs(decodedStream);

            CommandAttribute tokenType = CommandAttribute.containerPosition;
            for (int i = 0; i < intFieldsCount; i++)
            {
                int count = tokenizer.ConnectServer.PrintImage(m_aos, out tokenType);
                // A pair token that is not a number leaves 0 in the array, and object number 0 is
                // skipped by the range check below.
                if (tokenType == 0)
                {
                    objOrdNumbers[i] = (int)ActivityInvoker.PrintDockingPane(m_aos, 0, count);
                }
                count = tokenizer.ConnectServer.PrintImage(m_aos, out tokenType);
                if (tokenType == 0)
                {
                    objOrdOffsets[i] = (int)ActivityInvoker.PrintDockingPane(m_aos, 0, count);
                }
            }

            for (int i = 0; i < intFieldsCount; i++)
            {
                if (objOrdNumbers[i] > 0 && objOrdNumbers[i] < m_fls.Length)
                {
                    long position = decodedStream.Seek(firstPosition + objOrdOffsets[i], SeekOrigin.Begin);
                    PdfCosObject readedObject = tokenizer.FindCommand(m_aos, objOrdNumbers[i]);

                    if (m_fls[objOrdNumbers[i]] != null && m_fls[objOrdNumbers[i]].Type == 'o')
                    {
                        if (m_fls[objOrdNumbers[i]].Offset == information.DeployOutline)
                        {
                            m_fls[objOrdNumbers[i]].ReferencedObject = readedObject;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves every reference inside every cached dictionary and array, replacing them in
        /// place, then does the same for collected pages with OriginalObjectNumber 0, which have no
        /// slot of their own. Slots are walked by index, so objects loaded into higher slots during
        /// the pass are visited too, while ones loaded into lower slots are not.
        /// </summary>
        internal void DeletePartition()
        {
            int i;
            for (i = 0; i < m_fls.Length; i++)
            {
                if (m_fls[i] == null)
                {
                    continue;
                }
                if (m_fls[i].ReferencedObject == null)
                {
                    continue;
                }
                PdfCosObjectType valueType = m_fls[i].ReferencedObject.Type;

                switch (valueType)
                {
                    case PdfCosObjectType.Dictionary:
                    case PdfCosObjectType.Cos:
                        this.NavigateXmlFile(m_fls[i].ReferencedObject as PdfCosDictionary);
                        break;
                    case PdfCosObjectType.Array:
                        this.IncreaseForm(m_fls[i].ReferencedObject as PdfCosArray);
                        break;
                }
            }
            for (i = 0; i < m_ofs.Count; i++)
            {
                if (m_ofs[i].OriginalObjectNumber == 0)
                {
                    this.NavigateXmlFile(m_ofs[i]);
                }
            }
        }

        /// <summary>
        /// Replaces every reference value in the dictionary with its object, PdfCosNull when it
        /// cannot be resolved, and recurses into direct dictionaries and arrays. Freshly resolved
        /// objects are not entered, so reference loops cannot make it recurse; their contents are
        /// handled when DeletePartition reaches their slot.
        /// </summary>
        internal void NavigateXmlFile(PdfCosDictionary dictionary)
        {
            string[] names = dictionary.Keys;
            foreach (string name in names)
            {
                switch (dictionary[name].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        // two integers (the object number and the generation number) 
                        // each followed by an R.
                        PdfCosObject value = this.RegisterConfig(dictionary[name] as PdfCosIndirectReference, m_psh);
                        if (value == null)
                        {
                            value = PdfCosNull.PublishServer;
                        }
                        dictionary[name] = value;
                        break;
                    case PdfCosObjectType.Dictionary:
                        this.NavigateXmlFile(dictionary[name] as PdfCosDictionary);
                        break;
                    case PdfCosObjectType.Array:
                        this.IncreaseForm(dictionary[name] as PdfCosArray);
                        break;
                }
            }
        }

        /// <summary>
        /// Array counterpart of NavigateXmlFile with the same rules: references replaced in place,
        /// PdfCosNull for failures, recursion only into direct children.
        /// </summary>
        private void IncreaseForm(PdfCosArray array)
        {
            for (int index = 0; index < array.Length; index++)
            {
                switch (array[index].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        // two integers (the object number and the generation number) 
                        // each followed by an R.
                        PdfCosObject value = this.RegisterConfig(array[index] as PdfCosIndirectReference, m_psh);
                        if (value == null)
                        {
                            value = PdfCosNull.PublishServer;
                        }

                        array[index] = value;
                        break;
                    case PdfCosObjectType.Dictionary:
                        this.NavigateXmlFile(array[index] as PdfCosDictionary);
                        break;
                    case PdfCosObjectType.Array:
                        this.IncreaseForm(array[index] as PdfCosArray);
                        break;
                }
            }
        }

        /// <summary>
        /// Index of the page with this original object number in walk order, or -1 when it is not
        /// in m_lsx; it relies on PublishActivity or ReducePackage having filled the list.
        /// </summary>
        internal int DetachStub(long objectNumber)
        {
            return m_lsx.IndexOf(objectNumber);
        }

        /// <summary>
        /// Finds page pageNumber, counting from 0, by descending from the catalog's Pages
        /// dictionary; throws when pageNumber is outside 0 to m_lts - 1.
        /// </summary>
        internal PdfCosDictionary ResolveTextFile(int pageNumber)
        {
            if (pageNumber < 0 || pageNumber >= m_lts)
            {
                throw new ArgumentOutOfRangeException(TextFileStack.ShowDomain(486487));
            }
            PdfCosDictionary topPages = m_dcs[PdfNames.Pages] as PdfCosDictionary;
            int pageIndex = 0;
            PdfCosDictionary page = this.ResolveTextFile(topPages, pageNumber, ref pageIndex);

            return page;
        }

        /// <summary>
        /// currentPageIndex is the page sought and pageIndex the number of pages passed so far. A
        /// node whose type under ShowDomain(23810) equals ShowDomain(455377), or that has no Kids,
        /// is returned when the counts match. Otherwise its total under ShowDomain(14248), 1 as
        /// fallback so a leaf counts once, decides whether to descend or skip it whole. Example:
        /// root kids A with 2 pages and B with 3, target 3: A is skipped, B is entered, its first
        /// leaf (2) is passed and the second returned.
        /// </summary>
        private PdfCosDictionary ResolveTextFile(PdfCosDictionary parent, int currentPageIndex, ref int pageIndex)
        {
            if (parent.DetachStub(TextFileStack.ShowDomain(23810), "") == TextFileStack.ShowDomain(455377) || parent[PdfNames.Kids] == null)
            {
                if (currentPageIndex == pageIndex)
                {
                    return parent;
                }
            }

            int kidsCount = parent.NavigateXmlFile(TextFileStack.ShowDomain(14248), 1);
            if (currentPageIndex >= pageIndex && currentPageIndex < pageIndex + kidsCount)
            {
                PdfCosArray kids = parent[PdfNames.Kids] as PdfCosArray;
                if (kids == null)
                {
                    PdfCosIndirectReference refr = parent[PdfNames.Kids] as PdfCosIndirectReference;
                    if (refr != null)
                    {
                        kids = this.RegisterConfig(refr, m_psh) as PdfCosArray;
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
                        PdfCosIndirectReference refr = kids[i] as PdfCosIndirectReference;
                        if (refr != null)
                        {
                            kid = this.RegisterConfig(refr, m_psh) as PdfCosDictionary;
                        }
                    }
                    kid = this.ResolveTextFile(kid, currentPageIndex, ref pageIndex);
                    if (kid != null)
                    {
                        return kid;
                    }
                }
            }
            else
            {
                pageIndex = pageIndex + kidsCount;
            }
            return null;
        }

        /// <summary>
        /// Resolves every reference reachable from obj without recursion, using a stack. Each
        /// reference value in a dictionary is resolved with editable passed as fetchValue and
        /// written back; containers are pushed for a later visit, as are values flagged
        /// DisposeView. A resolved container whose type under ShowDomain(23810) is
        /// ShowDomain(455377) or ShowDomain(455430) is put back as the reference and not walked.
        /// Arrays follow the same rules but keep only the first of those types unresolved.
        /// </summary>
        internal void IncreaseBuilder(PdfCosObject obj, bool isOutlines, bool editable)
        {
            Stack<PdfCosObject> dictReferencesStack = new Stack<PdfCosObject>();
            dictReferencesStack.Push(obj);
            bool changed = false;
            while (dictReferencesStack.Count > 0)
            {
                PdfCosObject currObject = dictReferencesStack.Pop();
                switch (currObject.Type)
                {
                    case PdfCosObjectType.Dictionary:
                    case PdfCosObjectType.Cos:
                        // With isOutlines set, each container met gets DeployOutline 0 and
                        // PublishFunction true.
                        if (currObject.Type == PdfCosObjectType.Cos && isOutlines)
                        {
                            (currObject as PdfCosDictionaryContainer).DeployOutline = 0;
                            (currObject as PdfCosDictionaryContainer).PublishFunction = true;
                        }

                        PdfCosDictionary currDictionary = currObject as PdfCosDictionary;
                        string[] names = currDictionary.Keys;

                        for (int i = 0; i < names.Length; i++)
                        {
                            currObject = currDictionary[names[i]];
                            PdfCosObjectType currObjectType = currObject.Type;
                            changed = currObject.DisposeView;

                            if (currObjectType == PdfCosObjectType.IndirectReference)
                            {
                                currObject = this.RegisterConfig(currObject as PdfCosIndirectReference, m_psh, editable);
                                if (currObject != null)
                                {
                                    PdfCosObject oldObject = currDictionary[names[i]];
                                    currObjectType = currObject.Type;
                                    currDictionary[names[i]] = currObject;
                                    if (currObject.Type == PdfCosObjectType.Cos)
                                    {
                                        currObject = currObject as PdfCosDictionaryContainer;
                                        currObjectType = PdfCosObjectType.Dictionary;

                                        PdfCosDictionary pd = currObject as PdfCosDictionary;
                                        string pdType = pd.DetachStub(TextFileStack.ShowDomain(23810), "");
                                        if (pdType == TextFileStack.ShowDomain(455377) || pdType == TextFileStack.ShowDomain(455430))
                                        {
                                            currObjectType = PdfCosObjectType.IndirectReference;
                                            currDictionary[names[i]] = oldObject; //special case to restore structure
                                        }
                                    }

                                    changed = currObject.DisposeView;
                                }
                            }

                            if ((currObjectType == PdfCosObjectType.Array ||
                                currObjectType == PdfCosObjectType.Dictionary) ||
                                changed)
                            {
                                dictReferencesStack.Push(currObject);
                            }
                        }

                        currDictionary.PublishFunction = false;
                        break;
                    case PdfCosObjectType.Array:
                        PdfCosArray array = currObject as PdfCosArray;
                        for (int i = 0; i < array.Length; i++)
                        {
                            currObject = array[i];

                            PdfCosObjectType currObjectType = currObject.Type;

                            if (currObjectType == PdfCosObjectType.IndirectReference)
                            {
                                currObject = this.RegisterConfig(currObject as PdfCosIndirectReference, m_psh, editable);

                                if (currObject != null)
                                {
                                    if (currObject.Type == PdfCosObjectType.Cos)
                                    {
                                        if ((currObject as PdfCosDictionary).DetachStub(TextFileStack.ShowDomain(23810), "") != TextFileStack.ShowDomain(455377))
                                        {
                                            array[i] = currObject;
                                            currObjectType = PdfCosObjectType.Dictionary;
                                        }
                                        //else reference will remain not resolved
                                    }
                                    else
                                    {
                                        currObjectType = currObject.Type;
                                        array[i] = currObject;
                                    }
                                }
                            }
                            if ((currObjectType == PdfCosObjectType.Array ||
                                currObjectType == PdfCosObjectType.Dictionary))
                            {
                                // An array that resolves to itself is not pushed again, which
                                // would otherwise loop forever.
                                if ((object)currObject != (object)array)
                                {
                                    dictReferencesStack.Push(currObject);
                                }
                            }
                        }
                        array.PublishFunction = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the table by scanning objects from offset instead of reading sections. Numbers
        /// are tracked two back: when a token of type lastWrapper arrives, the last two numbers are
        /// taken as object number and generation and the position of the first as its offset.
        /// Example: 12 at 3000, 0 at 3003, then that token records {12, 0, 3000}. Dictionaries of
        /// type ShowDomain(458139) and top-level valuesHeader dictionaries each insert a rebuilt
        /// trailer at the front of m_cds.
        /// </summary>
        internal bool ChangeSolution(long offset)
        {
            this.m_prs.Position = offset;
            long pos = this.m_prs.Position;

            this.m_prs.Read(m_aos, 0, 1024);
            this.m_prs.Position = pos;

            byte[] searchBytes = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x2D }; //"%PDF-"
            int headerOffset = MemoryManager.ShowDomain(m_aos, 0, searchBytes);

            if (headerOffset >= 0)
            {
                // When the header is found, the scan starts 8 bytes past it, skipping %PDF- and
                // the three characters after it.
                this.m_prs.Position = pos + headerOffset + 8;
            }

            PdfCosObject enc = null, id = null, root = null, info = null, prev = null;
            long position = 0, objNumber = 0, size = 0, objGen = 0, objOffset = 0, lastOffset = 0;
            List<long[]> resultedXrefSection = new List<long[]>();
            int bits;

            CommandAttribute objType;
            do
            {
                position = this.m_prs.Position;
                bits = m_tls.ConnectServer.PrintImage(m_aos, out objType);
                if (objType == 0)
                {
                    objOffset = lastOffset;
                    objNumber = objGen;
                    lastOffset = position;
                    objGen = (int)ActivityInvoker.PrintDockingPane(m_aos, 0, bits);
                }
                if (objType == CommandAttribute.lastWrapper)
                {
                    long[] addedObject = new long[] { objNumber, objGen, objOffset };
                    resultedXrefSection.Add(addedObject); //add to new xref section
                    // size keeps the highest object number seen; each trailer gets Size as size +
                    // 1 at the moment it is built.
                    if (objNumber > size)
                    {
                        size = objNumber;
                    }

                    PdfCosDictionary trailerDictionary = this.ExtractPlugin(ref enc, ref id);

                    if (trailerDictionary != null)
                    {
                        string type = trailerDictionary.GetKeyValueAsString(PdfNames.Type, "");
                        // Values found earlier persist in the locals, so each new trailer carries
                        // the latest Encrypt, ID, Root, Info and Prev seen so far.
                        if (type == TextFileStack.ShowDomain(458139))
                        {
                            if (trailerDictionary[PdfNames.Encrypt] != null)
                            {
                                enc = trailerDictionary[PdfNames.Encrypt];
                            }
                            if (trailerDictionary[PdfNames.ID] != null)
                            {
                                id = trailerDictionary[PdfNames.ID];
                            }
                            if (trailerDictionary[PdfNames.Root] != null)
                            {
                                root = trailerDictionary[PdfNames.Root];
                            }
                            if (trailerDictionary[PdfNames.Info] != null)
                            {
                                info = trailerDictionary[PdfNames.Info];
                            }
                            if (trailerDictionary[PdfNames.Prev] != null)
                            {
                                prev = trailerDictionary[PdfNames.Prev];
                            }
                            PdfCosStream newTrailer = new PdfCosStream(trailerDictionary.FindOptions);
                            newTrailer[PdfNames.Size] = new PdfCosNumber(size + 1);
                            PdfCosStream oldTrailer = trailerDictionary as PdfCosStream;
                            if (oldTrailer != null)
                            {
                                newTrailer.InternalStream = oldTrailer.InternalStream;
                            }
                            newTrailer[PdfNames.Root] = root;
                            newTrailer[PdfNames.Encrypt] = enc;
                            newTrailer[PdfNames.Info] = info;
                            newTrailer[PdfNames.Prev] = prev;
                            newTrailer[PdfNames.ID] = id;
                            // Inserting at 0 makes the last trailer found in the file the one
                            // every m_cds[0] lookup uses.
                            m_cds.Insert(0, newTrailer);
                        }
                    }
                }
                if (objType == CommandAttribute.valuesHeader)
                {
                    PdfCosDictionary trailerDictionary = m_tls.PrintDockingPane(m_aos, 0, 0);
                    if (trailerDictionary[PdfNames.Encrypt] != null)
                    {
                        enc = trailerDictionary[PdfNames.Encrypt];
                    }
                    if (trailerDictionary[PdfNames.ID] != null)
                    {
                        id = trailerDictionary[PdfNames.ID];
                    }
                    if (trailerDictionary[PdfNames.Root] != null)
                    {
                        root = trailerDictionary[PdfNames.Root];
                    }
                    if (trailerDictionary[PdfNames.Info] != null)
                    {
                        info = trailerDictionary[PdfNames.Info];
                    }
                    if (trailerDictionary[PdfNames.Prev] != null)
                    {
                        prev = trailerDictionary[PdfNames.Prev];
                    }
                    PdfCosDictionary newTrailer = new PdfCosDictionary();
                    newTrailer[PdfNames.Size] = new PdfCosNumber(size + 1);
                    newTrailer[PdfNames.Root] = root;
                    newTrailer[PdfNames.Encrypt] = enc;
                    newTrailer[PdfNames.Info] = info;
                    newTrailer[PdfNames.Prev] = prev;
                    newTrailer[PdfNames.ID] = id;
                    m_cds.Insert(0, newTrailer);
                }
                if (objType == CommandAttribute.windowPosition)
                {
                    // The byte after a windowPosition token is consumed and ignored.
                    int delimiterChar = this.m_prs.ReadByte();
                }
            }
            while (objType != CommandAttribute.idPosition);

            this.AllocateProcess(size + 1);

            int i = 0;
            while (i < resultedXrefSection.Count)
            {
                long[] addedObject = resultedXrefSection[i];
                objNumber = addedObject[0];
                objGen = addedObject[1];
                objOffset = addedObject[2];
                // Later copies of an object number overwrite earlier ones, so the last definition
                // in the file wins.
                m_fls[objNumber] = new PdfXrefEntry(objOffset, (int)objGen, 'n');
                i++;
            }

            int j = 0;
            while (j < m_cds.Count)
            {
                var stream = m_cds[j] as PdfCosStream;
                if (stream != null)
                {
                    int xrefRecordsCount = stream.NavigateXmlFile(TextFileStack.ShowDomain(26040), 0);
                    // Stream trailers then add their own entries with no header shift; ConnectMenu
                    // only fills empty slots, so scanned offsets take precedence.
                    bool result = this.DisconnectView(stream, xrefRecordsCount, 0);
                }

                j++;
            }
            
            // Slot 0 is always set to a free entry, whatever the scan found.
            m_fls[0] = new PdfXrefEntry(0, 65536, 'f');

            return true;
        }

        /// <summary>
        /// Reads the body of an object after its header. A leading dictionary is parsed; for type
        /// ShowDomain(458139) its Encrypt and ID values update enc and id. The value under
        /// ShowDomain(454410) is the data length, forced to 1 when 0 and Length is a reference or
        /// the ShowDomain(439) value is ShowDomain(12840), so the data handling below still runs. A
        /// dictionary followed by a number token has no data: the position is restored and the
        /// dictionary returned.
        /// </summary>
        private PdfCosDictionary ExtractPlugin(ref PdfCosObject enc, ref PdfCosObject id)
        {
            CommandAttribute ouCacheName;

            long extent = 0;
            long begin = 0;
            PdfCosDictionary lastReadedTrailer = null;
            string strType = null;

            int count = this.m_tls.ConnectServer.PrintImage(this.m_aos, out ouCacheName);
            if (ouCacheName == CommandAttribute.valuesHeader)
            {
                lastReadedTrailer = this.m_tls.PrintDockingPane(this.m_aos, 0, 0);

                if (lastReadedTrailer == null)
                {
                    // A dictionary token that does not parse aborts the scan with
                    // PdfInvalidDataException.
                    throw new PdfInvalidDataException(TextFileStack.ShowDomain(486508));
                }

                strType = lastReadedTrailer.DetachStub(TextFileStack.ShowDomain(23810), "");
                if (strType == TextFileStack.ShowDomain(458139))
                {
                    if (lastReadedTrailer[PdfNames.Encrypt] != null)
                    {
                        enc = lastReadedTrailer[PdfNames.Encrypt];
                    }
                    if (lastReadedTrailer[PdfNames.ID] != null)
                    {
                        id = lastReadedTrailer[PdfNames.ID];
                    }
                }

                string objType = lastReadedTrailer.DetachStub(TextFileStack.ShowDomain(439), "");
                extent = lastReadedTrailer.NavigateXmlFile(TextFileStack.ShowDomain(454410), 0);
                if (extent == 0)
                {
                    if (lastReadedTrailer[PdfNames.Length] is PdfCosIndirectReference || objType == TextFileStack.ShowDomain(12840))
                    {
                        extent += 1;
                    }
                }
            }

            //skip all till object
            long position = this.m_tls.ReduceOutline.Position;

            int num = this.m_tls.ConnectServer.PrintImage(this.m_aos, out ouCacheName);
            
            if (ouCacheName == 0 && lastReadedTrailer != null)
            {
                this.m_tls.ReduceOutline.Position = position;
                return lastReadedTrailer;
            }

            // Tokens are skipped up to one of four types; only messageHandle leads into the data
            // handling below.
            while (ouCacheName != CommandAttribute.messageHandle && ouCacheName != CommandAttribute.lineDisposed && ouCacheName != CommandAttribute.windowPosition && ouCacheName != CommandAttribute.idPosition)
            {
                num = this.m_tls.ConnectServer.PrintImage(this.m_aos, out ouCacheName);
            }

            if (ouCacheName == CommandAttribute.messageHandle)
            {
                // One byte after the token is always consumed; if it is a CR followed by LF, the
                // LF is consumed too, so begin is the first data byte.
                int val = this.m_prs.ReadByte();
                if (val == 13) //CR
                {
                    val = this.m_prs.Peek();
                    if (val == 10) //LF
                    {
                        this.m_prs.ReadByte();
                    }
                }
                begin = this.m_prs.Position;

                if (extent > 0)
                {
                    if (strType == TextFileStack.ShowDomain(458139))
                    {
                        // For the ShowDomain(458139) type, extent bytes are copied into a new
                        // PdfCosStream with the same options, which replaces the dictionary as the
                        // result.
                        PdfCosStream stream = new PdfCosStream(lastReadedTrailer.FindOptions);
                        byte[] fileBuffer = new byte[extent];
                        int bytesRead = this.m_prs.Read(fileBuffer, 0, fileBuffer.Length);
                        PdfBlockStream memStream = new PdfBlockStream();
                        memStream.Write(fileBuffer, 0, fileBuffer.Length);
                        stream.InternalStream = memStream;
                        lastReadedTrailer = stream;
                    }
                    else
                    {
                        // Other objects jump over extent bytes and expect a rootCancel token
                        // there; when it is missing, the data is scanned forward from begin
                        // instead.
                        this.m_prs.Position = begin + extent;
                        num = this.m_tls.ConnectServer.PrintImage(this.m_aos, out ouCacheName);
                        if (ouCacheName != CommandAttribute.rootCancel)
                        {
                            this.m_prs.Position = begin;
                            byte[] buffer = new byte[] { 0x65, 0x6e, 0x64, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6d };
                            byte[] streamEndTag = new byte[] { 0x65, 0x6E, 0x64, 0x6F, 0x62, 0x6A };
                            int winLength = streamEndTag.Length;
                            this.m_prs.Read(this.m_aos, 0, winLength);
                            // The window holds the last winLength bytes read and, after every
                            // byte, is compared with the first winLength bytes of each pattern;
                            // the scan ends on a match or at the end of the file.
                            while (!MemoryManager.JoinImage(this.m_aos, 0, buffer, 0, winLength) && !MemoryManager.JoinImage(this.m_aos, 0, streamEndTag, 0, winLength))
                            {
                                val = this.m_prs.ReadByte();
                                if (val == -1)
                                {
                                    break;
                                }
                                for (int i2 = 0; i2 < winLength - 1; i2++)
                                {
                                    m_aos[i2] = m_aos[i2 + 1]; //shift window
                                }
                                m_aos[winLength - 1] = (byte)val;
                            }
                            extent = this.m_prs.Position - begin - winLength;
                        }
                    }
                }
            }
            return lastReadedTrailer;
        }

        /// <summary>
        /// Sets m_dcs from the root entry's cached object without loading it, so the root must
        /// already have been resolved into m_fls.
        /// </summary>
        internal void ListFile()
        {
            PdfCosDictionary base_PdfCosDictionary = m_cds[0];
            PdfCosIndirectReference rootReference = base_PdfCosDictionary[PdfNames.Root] as PdfCosIndirectReference;
            if (rootReference != null)
            {
                PdfXrefEntry rootEntry = m_fls[rootReference.ObjectNumber];
                m_dcs = new TemplateSettings(rootEntry.ReferencedObject as PdfCosDictionary);
            }
        }

        #endregion
    }
}
